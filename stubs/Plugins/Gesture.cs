/*
 * Stand-in for the gesture asset (IT_Gesture, DragInfo, Tap): reads the mouse each frame. A press
 * that moves is a drag (onDraggingStartE, onDraggingE each frame it moves, onDraggingEndE at the
 * release); a press and release without a drag is a tap (onMultiTapE).
 */
using UnityEngine;

public class DragInfo
{
    public Vector2 pos;
    public Vector2 delta;
    public bool isMouse;
    public int index;

    public DragInfo(Vector2 pos, Vector2 delta)
    {
        this.pos = pos;
        this.delta = delta;
        isMouse = true;
        index = 0;
    }
}

public class Tap
{
    public Vector2 pos;

    public Tap(Vector2 pos) { this.pos = pos; }
}

public static class IT_Gesture
{
    public delegate void DraggingHandler(DragInfo dragInfo);
    public delegate void MultiTapHandler(Tap tap);

    public static event DraggingHandler onDraggingStartE;
    public static event DraggingHandler onDraggingE;
    public static event DraggingHandler onDraggingEndE;
    public static event MultiTapHandler onMultiTapE;

    private static bool pressed, dragging;
    private static Vector2 last;

    static IT_Gesture()
    {
        Engine.BeforeUpdate += Tick;
        Engine.ResetStatics += () => { pressed = dragging = false; };
    }

    private static void Tick()
    {
        Vector2 pos = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            pressed = true;
            dragging = false;
            last = pos;
            return;
        }
        if (!pressed) return;
        if (Input.GetMouseButton(0))
        {
            if (pos == last) return;
            Vector2 delta = pos - last;
            if (!dragging)
            {
                dragging = true;
                onDraggingStartE?.Invoke(new DragInfo(last, Vector2.zero));
            }
            last = pos;
            onDraggingE?.Invoke(new DragInfo(pos, delta));
            return;
        }
        pressed = false;
        if (dragging) onDraggingEndE?.Invoke(new DragInfo(pos, Vector2.zero));
        else onMultiTapE?.Invoke(new Tap(pos));
        dragging = false;
    }
}
