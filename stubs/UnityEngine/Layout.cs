/*
 * Stand-in for the Unity engine's serialized scenes and prefabs (not a Unity API): builds a
 * GameObject tree from a plain XML layout. <GameObject name active tag> nests children; any other
 * element is a component named by its type's simple name, whose attributes set its fields or
 * properties (the types the layouts use: bool, int, float, string, enums, Vector3, List<int>).
 * Object fields take a path from the layout's root (or, in a scene, from a root object's name),
 * a Sprite "SHEET:NAME", a Shader a name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
    public static class Layout
    {
        /// <summary>The folder that holds the scene layouts; the host sets it.</summary>
        public static string ScenesRoot = Path.Combine(AppContext.BaseDirectory, "Scenes");

        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Type FindType(string simpleName)
        {
            if (types.TryGetValue(simpleName, out Type found)) return found;
            try { Assembly.Load("Game"); } catch (IOException) { }
            found = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => t.Name == simpleName || t.FullName == simpleName)
                .OrderBy(t => typeof(Object).IsAssignableFrom(t) ? 0 : 1)
                .FirstOrDefault();
            types[simpleName] = found;
            return found;
        }

        internal static GameObject BuildPrefab(string file)
        {
            XElement root = XDocument.Load(file).Root;
            var fixups = new List<Action<Func<string, GameObject>>>();
            GameObject go = Build(root, null, fixups);
            Func<string, GameObject> resolve = path => path == "." ? go : go.transform.Find(path)?.gameObject;
            foreach (var f in fixups) f(resolve);
            return go;
        }

        internal static void BuildScene(string sceneName)
        {
            string file = Path.Combine(ScenesRoot, sceneName + ".xml");
            XElement scene = XDocument.Load(file).Root;
            var fixups = new List<Action<Func<string, GameObject>>>();
            List<GameObject> built = scene.Elements("GameObject").Select(e => Build(e, null, fixups)).ToList();
            Func<string, GameObject> resolve = path =>
            {
                string[] parts = path.Split(new[] { '/' }, 2);
                GameObject r = built.FirstOrDefault(b => b.name == parts[0]);
                if (r == null || parts.Length == 1) return r;
                return r.transform.Find(parts[1])?.gameObject;
            };
            foreach (var f in fixups) f(resolve);
            foreach (GameObject r in built)
            {
                foreach (GameObject g in Engine.Subtree(r)) g.isTemplate = false;
                Engine.RegisterRoot(r);
            }
            foreach (GameObject r in built)
            {
                if (r.activeInHierarchy) Engine.Activate(r);
            }
        }

        private static GameObject Build(XElement e, Transform parent, List<Action<Func<string, GameObject>>> fixups)
        {
            var go = new GameObject((string)e.Attribute("name") ?? "GameObject", true);
            go.activeSelfFlag = (string)e.Attribute("active") != "false";
            go.tag = (string)e.Attribute("tag") ?? "Untagged";
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            foreach (XElement child in e.Elements())
            {
                if (child.Name.LocalName == "GameObject")
                {
                    Build(child, go.transform, fixups);
                    continue;
                }
                Type type = FindType(child.Name.LocalName);
                if (type == null) throw new InvalidDataException("No component type " + child.Name.LocalName);
                // A second element of a type the object already has sets fields on the existing
                // component instead of adding another, whereas a Unity scene can hold several
                // components of one type.
                Component c = go.GetComponent(type);
                if (c == null || c.GetType() != type && !(c is Transform))
                {
                    c = (Component)Activator.CreateInstance(type, true);
                    c.owner = go;
                    go.components.Add(c);
                }
                foreach (XAttribute a in child.Attributes()) Set(c, a.Name.LocalName, a.Value, fixups);
            }
            return go;
        }

        private static void Set(object target, string member, string text, List<Action<Func<string, GameObject>>> fixups)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Any field, public or private and serialized or not, and any writable property can be
            // set here; Unity's loader fills only serialized fields and never runs property
            // setters.
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, flags | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    Assign(f.FieldType, text, v => f.SetValue(target, v), fixups, f.GetValue(target));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite)
                {
                    Assign(p.PropertyType, text, v => p.SetValue(target, v), fixups, p.CanRead ? p.GetValue(target) : null);
                    return;
                }
            }
            throw new InvalidDataException("No member " + member + " on " + target.GetType().Name);
        }

        private static void Assign(Type type, string text, Action<object> set, List<Action<Func<string, GameObject>>> fixups, object current)
        {
            if (current is UI.UnityEventBase ev)
            {
                foreach (string call in text.Split(';').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    int colon = call.IndexOf(':');
                    string path = call.Substring(0, colon);
                    var pc = new UI.PersistentCall(call.Substring(colon + 1));
                    ev.persistentCalls.Add(pc);
                    fixups.Add(resolve => pc.target = resolve(path) ?? throw new InvalidDataException("No object " + path));
                    Type argType = pc.argument == null ? null : pc.Method(FindType(pc.typeName)).GetParameters()[0].ParameterType;
                    if (argType != null && IsSceneReference(argType)) fixups.Add(resolve => pc.argumentObject = (Object)Reference(argType, pc.argument, resolve));
                }
                return;
            }
            if (IsSceneReference(type))
            {
                fixups.Add(resolve => set(Reference(type, text, resolve)));
                return;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (string item in text.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0)) list.Add(Parse(type.GetGenericArguments()[0], item));
                set(list);
                return;
            }
            set(Parse(type, text));
        }

        private static bool IsSceneReference(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        private static object Reference(Type type, string path, Func<string, GameObject> resolve)
        {
            if (path.Length == 0) return null;
            GameObject go = resolve(path);
            if (go == null) throw new InvalidDataException("No object " + path);
            if (type == typeof(GameObject)) return go;
            return go.GetComponent(type) ?? throw new InvalidDataException("No " + type.Name + " on " + path);
        }

        private static float F(string s) { return float.Parse(s.Trim(), CultureInfo.InvariantCulture); }

        internal static object Parse(Type type, string text)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return F(text);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Vector3))
            {
                float[] n = text.Split(',').Select(F).ToArray();
                return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            }
            if (text.Length == 0) return null;
            if (type == typeof(Sprite))
            {
                string[] parts = text.Split(':');
                return Resources.LoadAll<Sprite>("Sprites/" + parts[0]).FirstOrDefault(s => s.name == parts[1])
                    ?? throw new InvalidDataException("No sprite " + text);
            }
            if (type == typeof(Shader)) return Shader.Find(text);
            throw new InvalidDataException("Cannot set a " + type.Name + " from a layout");
        }
    }
}
