/*
 * The example host: plays the engine player's part. It starts scene Black, runs frames, takes the
 * player's commands (tap, touch, drag, wait, show, quit) and prints what a player would see and
 * hear through Engine.Output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
    /// <summary>
    /// Receives every line the host prints; after Reset the constructor also makes it
    /// Engine.Output, so engine messages come out the same way.
    /// </summary>
    private readonly Action<string> output;

    public GameHost(string saveFolder, Action<string> output)
    {
        this.output = output;
        // The previous world's teardown is not part of this play.
        Engine.Output = null;
        Engine.Reset();
        Engine.Output = output;
        // Set before the first scene loads, so anything that reads persistentDataPath while Black
        // starts already sees the chosen folder.
        Application.persistentDataPath = saveFolder;
        Engine.LoadSceneNow("Black");
        Engine.Step();
    }

    /// <summary>Runs one command line; false when the player quits.</summary>
    public bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                // wait with no argument throws IndexOutOfRangeException; this is the one command
                // besides quit that adds no Step of its own after its work.
                Engine.Run(Number(words[1]));
                break;
            case "tap":
                // Words are rejoined with single spaces so a path may hold spaces, and trailing
                // slashes are trimmed, so "tap Menu/Start/" looks up Menu/Start.
                Tap(string.Join(" ", words.Skip(1)).TrimEnd('/'));
                Engine.Step();
                break;
            case "touch":
                // Press, Step, Release, Step at one unchanged point: IT_Gesture sees no movement,
                // so the press ends as a tap rather than a drag.
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                Input.Press();
                Engine.Step();
                Input.Release();
                Engine.Step();
                break;
            case "drag":
                // The sixth word is the frame count, 10 when left out; the int cast truncates a
                // value such as 2.7 to 2.
                Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), words.Length > 5 ? (int)Number(words[5]) : 10);
                break;
            case "show":
                Show(words.Length > 1 ? string.Join(" ", words.Skip(1)).TrimEnd('/') : null);
                Engine.Step();
                break;
            default:
                output("unknown command: " + words[0]);
                Engine.Step();
                break;
        }
        return true;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under every locale; malformed text throws
    /// FormatException.
    /// </summary>
    private static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // A gesture starts a drag once the pointer has moved past a small threshold, so the first move
    // is a short step toward the end; then the pointer moves there over the given frames.
    private const float DragStartStep = 2f;

    /// <summary>
    /// Example: drag 0 0 100 0 5 has length 100, so after the press the pointer goes to (2,0), then
    /// to x = 20, 40, 60, 80 and 100, one Step each, and releases there. With frames 0 or less the
    /// loop is skipped and the release follows the short first move.
    /// </summary>
    private void Drag(float x0, float y0, float x1, float y1, int frames)
    {
        Vector3 from = new Vector3(x0, y0, 0), to = new Vector3(x1, y1, 0);
        float length = Vector3.Distance(from, to);
        Input.mousePosition = from;
        Input.Press();
        Engine.Step();
        // A drag no longer than DragStartStep goes straight to the end, which also keeps a
        // zero-length drag from dividing by zero.
        Input.mousePosition = from + (to - from) * (length > DragStartStep ? DragStartStep / length : 1f);
        Engine.Step();
        for (int i = 1; i <= frames; i++)
        {
            Input.mousePosition = from + (to - from) * ((float)i / frames);
            Engine.Step();
        }
        Input.Release();
        Engine.Step();
    }

    // A click: the button's onClick where the event system would take it, else the tap gesture.
    private void Tap(string path)
    {
        // GameObject.Find returns only active objects, so a path under an inactive parent is
        // reported as missing.
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            output("tap: no active object " + path);
            return;
        }
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            // A click lands only if some active object in Engine.Subtree(go) has an enabled
            // Graphic with raycastTarget on.
            bool hasGraphic = Engine.Subtree(go).Any(g => g.activeInHierarchy && g.GetComponents<Graphic>().Any(x => x.enabled && x.raycastTarget));
            if (!button.enabled) output("tap: the button " + path + " is disabled");
            else if (!button.interactable) output("tap: the button " + path + " is not interactable");
            else if (!hasGraphic) output("tap: the button " + path + " has no graphic that takes clicks");
            else button.onClick.Invoke();
            return;
        }
        // Reached only when there is no Button: if both exist, a refused button click never falls
        // through to the gesture.
        TapGesture gesture = go.GetComponent<TapGesture>();
        if (gesture == null)
        {
            output("tap: " + path + " has neither a button nor a tap gesture");
            return;
        }
        Collider collider = go.GetComponent<Collider>();
        // An object with no collider still takes the tap; only a collider that exists and is
        // disabled blocks it.
        if (collider != null && !collider.enabled)
        {
            output("tap: the collider of " + path + " is disabled");
            return;
        }
        gesture.Tap();
    }

    private void Show(string path)
    {
        if (path == null)
        {
            foreach (GameObject root in Engine.Roots().Where(r => r.activeInHierarchy)) Show(root, 0);
            return;
        }
        GameObject go = GameObject.Find(path);
        if (go == null) output("show: no active object " + path);
        else Show(go, 0);
    }

    private void Show(GameObject go, int depth)
    {
        // Two spaces per depth level; a depth-1 object named Label with text "A", newline, "B"
        // prints as   Label "A\nB".
        var sb = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        Text text = go.GetComponent<Text>();
        if (text != null && text.text.Length > 0) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        Image image = go.GetComponent<Image>();
        // A disabled Image still lists its sprite, followed by " off"; a non-interactable Button
        // adds another " off", so it can appear twice.
        if (image != null && image.sprite != null) sb.Append(" [").Append(image.sprite.name).Append(']').Append(image.enabled ? "" : " off");
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable) sb.Append(" off");
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null)
        {
            string textures = string.Join(",", renderer.sharedMaterials.Where(m => m != null && m.mainTexture != null).Select(m => m.mainTexture.name));
            if (textures.Length > 0) sb.Append(" <").Append(textures).Append('>');
        }
        foreach (AudioSource source in go.GetComponents<AudioSource>().Where(s => s.isPlaying)) sb.Append(" playing ").Append(source.clip.name);
        output(sb.ToString());
        foreach (Transform child in go.transform)
        {
            // An inactive child is left out together with its whole subtree.
            if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
        }
    }
}
