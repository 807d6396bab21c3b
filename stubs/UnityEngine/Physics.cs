/*
 * Stand-in for the Unity engine's camera and physics: an orthographic camera (one world unit a
 * pixel, a 1334x750 screen centred on the camera, looking along its +z), box and mesh colliders,
 * Physics.Raycast and Collider.Raycast, and OnTriggerEnter/OnTriggerExit when trigger boxes start
 * or stop overlapping. Also the renderer types that hold meshes, materials and textures.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1334f;
        public const float ScreenHeight = 750f;

        public static Camera main
        {
            get
            {
                return Engine.AllLiveObjects()
                    .Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>())
                    .FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.position + transform.rotation * new Vector3(p.x - ScreenWidth / 2, p.y - ScreenHeight / 2, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(local.x + ScreenWidth / 2, local.y + ScreenHeight / 2, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || !gameObject.activeInHierarchy || !Hit(ray, out float d) || d > maxDistance) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
            return true;
        }

        /// <summary>World-space bounds as an axis-aligned box, for trigger checks.</summary>
        internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        private IEnumerable<Vector3> Corners()
        {
            for (int i = 0; i < 8; i++)
            {
                var c = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                yield return transform.TransformPoint(center + Vector3.Scale(c, size));
            }
        }

        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            List<Vector3> cs = Corners().ToList();
            min = new Vector3(cs.Min(c => c.x), cs.Min(c => c.y), cs.Min(c => c.z));
            max = new Vector3(cs.Max(c => c.x), cs.Max(c => c.y), cs.Max(c => c.z));
            return true;
        }

        internal override bool Hit(Ray ray, out float distance)
        {
            // Slab test in the box's local space.
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9)
                {
                    if (os[i] < -hs[i] || os[i] > hs[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // A ray whose origin lies inside the box hits at distance 0 here, whereas Unity's
            // raycasts do not report colliders that contain the origin.
            distance = Math.Max(0, tmin);
            if (tmax < Math.Max(0, tmin)) return false;
            distance = Vector3.Distance(ray.origin, transform.TransformPoint(center + o + d * distance));
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        internal override bool Hit(Ray ray, out float distance)
        {
            distance = float.PositiveInfinity;
            if (sharedMesh == null) return false;
            Vector3[] v = sharedMesh.vertices.Select(transform.TransformPoint).ToArray();
            int[] t = sharedMesh.triangles;
            for (int i = 0; i + 2 < t.Length; i++)
            {
                if (i % 3 != 0) continue;
                if (Triangle(ray, v[t[i]], v[t[i + 1]], v[t[i + 2]], out float d) && d < distance) distance = d;
            }
            return !float.IsPositiveInfinity(distance);
        }

        private static bool Triangle(Ray r, Vector3 a, Vector3 b, Vector3 c, out float t)
        {
            t = 0;
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(r.direction, e2);
            float det = Vector3.Dot(e1, p);
            // Only near-parallel rays are rejected, so triangles are hit from either side, where
            // Unity by default ignores back faces of mesh colliders.
            if (Math.Abs(det) < 1e-9f) return false;
            Vector3 s = r.origin - a;
            float u = Vector3.Dot(s, p) / det;
            if (u < 0 || u > 1) return false;
            Vector3 q = Vector3.Cross(s, e1);
            float w = Vector3.Dot(r.direction, q) / det;
            if (w < 0 || u + w > 1) return false;
            t = Vector3.Dot(e2, q) / det;
            return t >= 0;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (GameObject go in Engine.AllLiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.Raycast(ray, out RaycastHit h, maxDistance) && h.distance < best)
                    {
                        best = h.distance;
                        hitInfo = h;
                    }
                }
            }
            return !float.IsPositiveInfinity(best);
        }

        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void CheckTriggers()
        {
            List<Collider> all = Engine.AllLiveObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // No Rigidbody is needed for trigger messages here; Unity sends them only when
                    // one of the pair has a Rigidbody.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    // MeshCollider keeps the base Bounds, which returns false, so mesh colliders
                    // never take part in triggers.
                    if (!a.Bounds(out Vector3 amin, out Vector3 amax) || !b.Bounds(out Vector3 bmin, out Vector3 bmax)) continue;
                    // Overlap is tested on world-space axis-aligned bounds rather than the real
                    // shapes, so rotated boxes can touch here where Unity finds a gap; z uses <=,
                    // so two flat boxes at the same z still overlap.
                    bool overlap = amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
                    if (overlap) now.Add((a, b));
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
            {
                pair.Item1.SendMessage("OnTriggerEnter", pair.Item2, SendMessageOptions.DontRequireReceiver);
                pair.Item2.SendMessage("OnTriggerEnter", pair.Item1, SendMessageOptions.DontRequireReceiver);
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (pair.Item1.destroyed || pair.Item2.destroyed) continue;
                pair.Item1.SendMessage("OnTriggerExit", pair.Item2, SendMessageOptions.DontRequireReceiver);
                pair.Item2.SendMessage("OnTriggerExit", pair.Item1, SendMessageOptions.DontRequireReceiver);
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
        /// <summary>
        /// Empty: the stub stores no normals or bounds.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, where Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = { new Material(Shader.Find("Standard")) };

        [NonSerialized] private bool ownMaterials;

        // As in the engine, reading material or materials gives this renderer its own copies.
        private Material[] Own()
        {
            if (!ownMaterials) sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
            ownMaterials = true;
            return sharedMaterials;
        }

        public Material material
        {
            get { return Own().FirstOrDefault(); }
            set { sharedMaterials = new[] { value }; ownMaterials = true; }
        }

        public Material[] materials
        {
            get { return Own().ToArray(); }
            set { sharedMaterials = value.ToArray(); ownMaterials = true; }
        }
    }

    public class MeshRenderer : Renderer { }
}
