// Stand-in for the Unity engine (UnityEngine.Object): names, the "destroyed object equals null" rule, Instantiate (deep clone with
// references into the cloned hierarchy remapped), Destroy at the end of the frame, DestroyImmediate, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{

    public class Object
    {
        static int s_NextId;
        int m_Id = System.Threading.Interlocked.Increment(ref s_NextId);
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
        internal virtual bool IsAlive => !m_Destroyed;

        static bool Same(Object a, Object b)
        {
            bool an = (object)a == null || !a.IsAlive, bn = (object)b == null || !b.IsAlive;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Same(a, b);
        public static bool operator !=(Object a, Object b) => !Same(a, b);
        public static implicit operator bool(Object o) => !Same(o, null);
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return Same(this, other as Object);
        }
        public override int GetHashCode() => m_Id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---- destruction ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.m_Destroyed) return;
            World.PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored here, so an asset is destroyed as readily as a
            // scene object. Unity refuses to destroy an asset unless that argument is true.
            if ((object)obj == null || obj.m_Destroyed) return;
            obj.DestroyNow();
        }
        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        // ---- finding ----
        public static Object[] FindObjectsOfType(Type type) => World.FindAll(type).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => World.FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray();
        public static Object FindObjectOfType(Type type) { var l = World.FindAll(type); return l.Count > 0 ? l[0] : null; }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        // ---- cloning ----
        public static Object Instantiate(Object original) => Clone(original, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, false, default, default);

        // Plain assets (materials, text...) are copied field by field.
        internal virtual Object CloneAsset()
        {
            var c = (Object)MemberwiseClone();
            c.m_Id = System.Threading.Interlocked.Increment(ref s_NextId);
            return c;
        }

        static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) { var a = original.CloneAsset(); a.name = original.name + "(Clone)"; return a; }

            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(srcGo, map);
            root.name = srcGo.name + "(Clone)";
            Transform st = srcGo.transform, rt = root.transform;
            rt.m_LocalPosition = place ? pos : st.position;
            rt.m_LocalRotation = place ? rot : st.rotation;
            foreach (var kv in map)
                if (kv.Key is Component sc && !(sc is Transform)) Serialization.CopyFields(sc, (Component)kv.Value, map);
            foreach (var kv in map) if (kv.Value is GameObject g) g.m_Loading = false;
            World.Refresh(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true);
            go.m_ActiveSelf = src.m_ActiveSelf; go.layer = src.layer; go.tag = src.tag; go.isStatic = src.isStatic; go.isPlaceholder = src.isPlaceholder; go.m_ViewScriptsOnly = src.m_ViewScriptsOnly;
            map[src] = go; map[src.transform] = go.transform;
            Transform s = src.transform, d = go.transform;
            d.m_LocalPosition = s.m_LocalPosition; d.m_LocalRotation = s.m_LocalRotation; d.m_LocalScale = s.m_LocalScale;
            foreach (var c in src.m_Components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go; go.m_Components.Add(nc);
                if (nc is MonoBehaviour mb) World.Behaviours.Add(mb);
                map[c] = nc;
            }
            foreach (var child in s.m_Children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentRaw(d);
                cc.transform.m_LocalPosition = child.m_LocalPosition; cc.transform.m_LocalRotation = child.m_LocalRotation; cc.transform.m_LocalScale = child.m_LocalScale;
            }
            return go;
        }
    }

    // Copies serialized state the way the engine serializer does: public or [SerializeField] fields of serializable types;
    // engine-side components copy all their own fields. Object references found in `map` are replaced by their clones.
    internal static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static bool IsSerialized(FieldInfo f, bool engine)
        {
            if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (engine) return true;
            if (f.IsInitOnly) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsGenericType) return false;
            if (t.Assembly == s_Engine && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
        }

        internal static List<FieldInfo> Fields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var list)) return list;
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerialized(f, t.Assembly == s_Engine)) list.Add(f);
                s_Fields[type] = list;
                return list;
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null here stays null in the clone, even for a field whose type is a [Serializable]
            // class. Unity's serializer has no null for such fields and gives the clone a fresh
            // instance instead.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 7) return v;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (t.IsValueType && t.Assembly == s_Engine) return v;
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object n;
            try { n = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true); } catch { return v; }
            foreach (var f in Fields(t)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
            return n;
        }
    }
}
