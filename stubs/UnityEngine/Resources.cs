/*
 * Stand-in for the Unity engine's Resources and its asset types: loads from the Resources folder
 * beside the build, by path without extension. A *.xml whose root is <GameObject> is a prefab; any
 * other *.xml is deserialized with XmlSerializer into the asked ScriptableObject type;
 * Sprites/**.txt is a sprite sheet ("name width height" a line); *.wav, *.png and *.controller
 * are empty placeholders named by their files. Loaded assets are cached, as the engine does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The Resources folder; the build copies it beside the output.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Sprite[]> sheets = new Dictionary<string, Sprite[]>();
        private static readonly string[] extensions = { ".xml", ".wav", ".png", ".controller" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            string file = extensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            if (file == null) return null;
            string key = file + "|" + (file.EndsWith(".xml") ? type.FullName : "");
            if (cache.TryGetValue(key, out Object cached)) return type.IsInstanceOfType(cached) ? cached : null;
            Object asset = LoadFile(file, type);
            if (asset != null)
            {
                asset.name = Path.GetFileNameWithoutExtension(file);
                cache[key] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object LoadFile(string file, Type type)
        {
            switch (Path.GetExtension(file))
            {
                // These assets are bare objects with no content in this stub, unlike Unity's,
                // whose clip, texture and controller carry the imported audio, pixels and states.
                case ".wav": return new AudioClip();
                case ".png": return new Texture2D();
                case ".controller": return new RuntimeAnimatorController();
            }
            using (XmlReader reader = XmlReader.Create(file))
            {
                reader.MoveToContent();
                if (reader.LocalName == "GameObject") return Layout.BuildPrefab(file);
                // Here a non-prefab XML asset requested as Object or ScriptableObject gives null,
                // while Unity's Resources.Load returns the asset whatever its concrete type.
                if (type == typeof(Object) || type == typeof(ScriptableObject)) return null;
                return (Object)new XmlSerializer(type).Deserialize(reader);
            }
        }

        private static Sprite[] LoadSheet(string file)
        {
            if (sheets.TryGetValue(file, out Sprite[] sprites)) return sprites;
            sprites = File.ReadAllLines(file)
                .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(p => p.Length >= 3)
                .Select(p => new Sprite { name = p[0], rect = new Rect(0, 0, float.Parse(p[1]), float.Parse(p[2])) })
                .ToArray();
            sheets[file] = sprites;
            return sprites;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        public static Object[] LoadAll(string path, Type type)
        {
            string sheet = Path.Combine(Root, path + ".txt");
            if (File.Exists(sheet)) return LoadSheet(sheet).Where(type.IsInstanceOfType).ToArray<Object>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            var all = new List<Object>();
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(Root, file);
                rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).Replace('\\', '/');
                Object o = Load(rel, type);
                if (o != null) all.Add(o);
            }
            return all.ToArray();
        }
    }

    public class ScriptableObject : Object { }

    public class Sprite : Object
    {
        public Rect rect;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public class RuntimeAnimatorController : Object { }
}
