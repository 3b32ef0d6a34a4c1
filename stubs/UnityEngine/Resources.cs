// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset, ScriptableObject): assets are read from files under
// StandInPlayer.ResourcesRoot; a prefab is a blank placeholder GameObject with the children its view file (<path>.prefab)
// names, other missing art a blank instance.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public TextAsset() { }
        public string text => Encoding.UTF8.GetString(m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? m_Bytes.AsSpan(3) : m_Bytes);
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        internal static void Clear() => s_Cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            Object o = type.IsAssignableFrom(typeof(TextAsset)) ? Cached(path, typeof(TextAsset)) : null;
            return o ?? Cached(path, type == typeof(Object) ? typeof(GameObject) : type);
        }
        static Object Cached(string path, Type type)
        {
            string key = type.FullName + ":" + path + ":" + StandInPlayer.ViewVariant;
            if (s_Cache.TryGetValue(key, out var hit) && hit != null) return hit;
            Object o = type == typeof(TextAsset) ? LoadFile(path) : Blank(path, type);
            if (o != null) s_Cache[key] = o;
            return o;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);
        public static Object[] LoadAll(string path, Type type)
        {
            var l = new List<Object>();
            string dir = Path.Combine(StandInPlayer.ResourcesRoot, path ?? "");
            if (!type.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return l.ToArray();
            foreach (var f in Directory.GetFiles(dir))
            {
                if (f.EndsWith(".meta")) continue;
                string rel = (path.Trim('/') + "/" + Path.GetFileNameWithoutExtension(f)).Trim('/');
                var o = Load(rel, type);
                if (o != null) l.Add(o);
            }
            return l.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_Done = true };

        static readonly string[] s_NotText = { ".meta", ".png", ".jpg", ".tga", ".psd", ".wav", ".mp3", ".ogg", ".prefab", ".mat", ".anim", ".controller" };
        static Object LoadFile(string path)
        {
            string full = Path.Combine(StandInPlayer.ResourcesRoot, path);
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, file + ".*"))
                if (Path.GetFileNameWithoutExtension(f) == file && Array.IndexOf(s_NotText, Path.GetExtension(f).ToLowerInvariant()) < 0)
                    return new TextAsset { name = file, m_Bytes = File.ReadAllBytes(f) };
            return null;
        }

        // A prefab's view: ResourcesRoot/<path>.prefab, one line per object, "<child path> <Component> ...",
        // "." for the root, '#' for a comment, "+<field>" adds the object to a list of a script above it, "=<field>" links it to a field of a script elsewhere in it ("^<field>" of the nearest script above it), "-" saves the object switched off, "@<layer>" puts it on that layer. Children are made in the order given; the rest stays blank.
        // "<Component>:<path>" also sets the component's `asset` field (a behaviour's tree, an animator's clip events); "@<number>" is a layer by its number
        // (2 "Ignore Raycast"); "!" makes the object carry only the scripts its view gives it (an ask for another finds none); "~" makes its colliders
        // triggers; a line that starts "?<variant>" applies only while StandInPlayer.ViewVariant is that variant.
        static GameObject View(string path, GameObject root)
        {
            string file = Path.Combine(StandInPlayer.ResourcesRoot, path + ".prefab");
            if (!File.Exists(file)) return root;
            foreach (string raw in File.ReadAllLines(file))
            {
                string[] parts = raw.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
                if (parts[0].StartsWith("?"))
                {
                    if (parts[0].Substring(1) != StandInPlayer.ViewVariant || parts.Length == 1) continue;
                    parts = parts[1..];
                }
                Transform t = parts[0] == "." ? root.transform : root.transform.Find(parts[0]);
                for (int i = 1; i < parts.Length; i++)
                {
                    if (parts[i].StartsWith("+")) { AddToList(root, parts[i].Substring(1), t.gameObject); continue; }
                    if (parts[i].StartsWith("=")) { Link(root.transform, parts[i].Substring(1), t.gameObject); continue; }
                    if (parts[i].StartsWith("^")) { Link(Above(t, parts[i].Substring(1)), parts[i].Substring(1), t.gameObject); continue; }
                    if (parts[i] == "-") { t.gameObject.SetActive(false); continue; }
                    if (parts[i].StartsWith("@")) { t.gameObject.layer = int.TryParse(parts[i].Substring(1), out int n) ? n : LayerMask.NameToLayer(parts[i].Substring(1)); continue; }
                    if (parts[i] == "!") { t.gameObject.m_ViewScriptsOnly = true; continue; }
                    if (parts[i] == "~") { foreach (Collider cl in t.gameObject.GetComponents<Collider>()) cl.isTrigger = true; continue; }
                    string[] named = parts[i].Split(':', 2);
                    Type c = ComponentType(named[0]);
                    if (c == null) { Debug.LogError("prefab view " + path + ": no component " + parts[i]); continue; }
                    Component added = t.gameObject.GetComponentNoAdd(c) ?? t.gameObject.AddComponent(c);
                    if (named.Length == 2) added.GetType().GetField("asset")?.SetValue(added, named[1]);
                }
            }
            return root;
        }
        // "=<field>": the object (or its component of the field's type) is what the field of that name holds on the scripts of the prefab that have it (an inspector link to another branch).
        static void Link(Transform t, string field, GameObject go)
        {
            foreach (Component c in t.gameObject.m_Components.ToArray())
                if (c.GetType().GetField(field) is System.Reflection.FieldInfo f)
                    f.SetValue(c, f.FieldType == typeof(GameObject) ? go : (object)go.GetComponent(f.FieldType));
            for (int i = 0; i < t.childCount; i++) Link(t.GetChild(i), field, go);
        }
        // "^<field>": as "=", for the nearest script above the object that has the field alone (a slot of several alike).
        static Transform Above(Transform t, string field)
        {
            for (t = t.parent; !t.gameObject.m_Components.Exists(c => c.GetType().GetField(field) != null); t = t.parent) { }
            return t;
        }
        // "+<field>": the object (or its component of the list's type) goes into the List field of that name on the nearest script above it (the inspector's list).
        static void AddToList(GameObject root, string field, GameObject go)
        {
            for (Transform t = go.transform.parent ?? root.transform; t != null; t = t.parent)
            foreach (Component c in t.gameObject.m_Components)
                if (c.GetType().GetField(field)?.GetValue(c) is System.Collections.IList list && list.GetType().IsGenericType)
                {
                    Type e = list.GetType().GetGenericArguments()[0];
                    list.Add(e == typeof(GameObject) ? go : (object)go.GetComponent(e));
                    return;
                }
            Debug.LogError("prefab view: no list " + field + " above " + go.name);
        }
        static Type ComponentType(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException) { continue; }
                foreach (var t in types)
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }

        static Object Blank(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject)) return View(path, new GameObject(name, false, true) { isPlaceholder = true });
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)) return null;
            try { var o = (Object)Activator.CreateInstance(type, true); o.name = name; return o; } catch { return null; }
        }
    }
}
