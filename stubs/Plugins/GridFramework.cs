/*
 * Stand-in for the grid asset (GFGrid, GFPolarGrid, GridFramework.GridPlane): a polar grid in its
 * object's local XY plane (the one plane the layouts use), `radius` apart from ring to ring,
 * `sectors` around. GridToWorld turns (rings, sectors, height) into a world point; AlignVector3
 * snaps a world point to the nearest cell centre.
 */
using UnityEngine;

namespace GridFramework
{
    public enum GridPlane { YZ, XZ, XY }
}

public abstract class GFGrid : MonoBehaviour
{
    public Vector3 size = new Vector3(5, 5, 5);
    public GridFramework.GridPlane gridPlane = GridFramework.GridPlane.XY;

    public abstract Vector3 GridToWorld(Vector3 gridPoint);
    public abstract Vector3 AlignVector3(Vector3 pos, Vector3 scale);
}

public class GFPolarGrid : GFGrid
{
    public float radius = 1f;
    public int sectors = 8;
    public int smoothness = 5;

    private float SectorAngle { get { return 2f * Mathf.PI / sectors; } }

    // Local point from (distance, angle, height) in the XY plane.
    private Vector3 Local(float distance, float angle, float height)
    {
        return new Vector3(distance * Mathf.Cos(angle), distance * Mathf.Sin(angle), height);
    }

    public override Vector3 GridToWorld(Vector3 gridPoint)
    {
        return transform.TransformPoint(Local(gridPoint.x * radius, gridPoint.y * SectorAngle, gridPoint.z));
    }

    public override Vector3 AlignVector3(Vector3 pos, Vector3 scale)
    {
        Vector3 l = transform.InverseTransformPoint(pos);
        float a = l.x, b = l.y, h = l.z;
        float ring = Mathf.Floor(Mathf.Sqrt(a * a + b * b) / radius) + 0.5f;
        float angle = Mathf.Atan2(b, a);
        if (angle < 0) angle += 2f * Mathf.PI;
        float sector = Mathf.Floor(angle / SectorAngle) + 0.5f;
        return GridToWorld(new Vector3(ring, sector, h));
    }
}
