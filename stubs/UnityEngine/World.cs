// Stand-in for the Unity engine: the internal object registry and script lifecycle (Awake/OnEnable/OnDisable/OnDestroy by reflection),
// message dispatch and the blank-placeholder wiring rule. Not an engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        internal static readonly List<KeyValuePair<Object, float>> PendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static bool LoadingScene;

        internal static void Clear()
        {
            Objects.Clear(); Behaviours.Clear(); PendingStart.Clear(); PendingDestroy.Clear(); LoadingScene = false;
        }

        // Brings every script under `go` in line with its object's state: Awake once live, OnEnable/OnDisable as it changes.
        internal static void Refresh(GameObject go)
        {
            if (go == null) return;
            foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            foreach (var ch in go.m_Transform.m_Children.ToArray()) Refresh(ch.gameObject);
            if (!go.activeInHierarchy) Coroutines.StopInactive();
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            var go = mb.m_GameObject;
            if (mb.m_Destroyed || go == null) return;
            if (!mb.m_Awoken)
            {
                if (!go.IsLive) return;
                mb.m_Awoken = true;
                Messages.Invoke(mb, "Awake", null);
                if (mb.m_Destroyed) return;
            }
            bool want = go.IsLive && mb.m_Enabled;
            if (want && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                if (!mb.m_Started && !mb.m_StartQueued) { mb.m_StartQueued = true; PendingStart.Add(mb); }
                Messages.Invoke(mb, "OnEnable", null);
            }
            else if (!want && mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Messages.Invoke(mb, "OnDisable", null);
            }
        }

        internal static void RunStarts()
        {
            for (int guard = 0; PendingStart.Count > 0 && guard < 100; guard++)
            {
                var list = PendingStart.ToArray(); PendingStart.Clear();
                foreach (var mb in list)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Started || mb.m_Destroyed) continue;
                    if (!mb.m_EnableCalled) continue;   // queued again when enabled
                    mb.m_Started = true;
                    if (Messages.Invoke(mb, "Start", null) is IEnumerator e && mb.m_GameObject.activeInHierarchy) Coroutines.Start(mb, e, "Start");
                }
            }
        }

        internal static void CallAll(string method)
        {
            foreach (var mb in Behaviours.ToArray())
                if (mb.m_Started && mb.m_EnableCalled && !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject.IsLive) Messages.InvokeIfDefined(mb, method);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            var all = new List<GameObject>();
            Gather(go, all);
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_EnableCalled) { mb.m_EnableCalled = false; Messages.Invoke(mb, "OnDisable", null); }
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Messages.Invoke(mb, "OnDestroy", null);
            foreach (var g in all)
            {
                foreach (var c in g.m_Components) Forget(c);
                g.m_Destroyed = true;
                Objects.Remove(g);
            }
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            Coroutines.StopInactive();
        }
        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var c in go.m_Transform.m_Children) Gather(c.gameObject, all);
        }
        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb) { Behaviours.Remove(mb); Coroutines.Stop(mb, x => true); Coroutines.CancelInvoke(mb, null); }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnableCalled) { mb.m_EnableCalled = false; Messages.Invoke(mb, "OnDisable", null); }
                if (mb.m_Awoken) Messages.Invoke(mb, "OnDestroy", null);
            }
            Forget(c);
            c.m_GameObject?.m_Components.Remove(c);
        }

        internal static void ProcessDestroys(bool all)
        {
            var due = PendingDestroy.FindAll(p => all || p.Value <= Time.time);
            PendingDestroy.RemoveAll(p => all || p.Value <= Time.time);
            foreach (var p in due) if (!p.Key.m_Destroyed) p.Key.DestroyNow();
        }

        internal static List<Object> FindAll(Type type)
        {
            var r = new List<Object>();
            foreach (var go in Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (var c in go.m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) r.Add(c);
            }
            return r;
        }

        internal static bool IsAddable(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && t != typeof(Transform) &&
            t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

        static readonly Dictionary<string, Type> s_TypeByName = new Dictionary<string, Type>();
        internal static Type FindComponentType(string name)
        {
            lock (s_TypeByName)
            {
                if (s_TypeByName.TryGetValue(name, out var t)) return t;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (var x in types)
                        if (x != null && (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x)) { s_TypeByName[name] = x; return x; }
                }
                return null;
            }
        }

        // Calls `method` on every script of `go` that has it (disabled scripts too, as the engine does); false if none has it.
        internal static bool Send(GameObject go, string method, object value)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                var m = Messages.Find(mb.GetType(), method, value);
                if (m == null) continue;
                any = true;
                Messages.Call(mb, m, value);
            }
            return any;
        }
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] All(Type type, string name)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((type, name), out var found)) return found;
                var l = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) l.Add(m);
                return s_Cache[(type, name)] = l.ToArray();
            }
        }

        // The method to call for a message: one taking the value if it fits, else one taking nothing.
        internal static MethodInfo Find(Type type, string name, object value)
        {
            MethodInfo none = null, one = null;
            foreach (var m in All(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; }
                else if (one == null && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null || ps[0].HasDefaultValue : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
            }
            return value != null ? one ?? none : none ?? one;
        }

        internal static object Call(MonoBehaviour target, MethodInfo m, object value)
        {
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
            catch (Exception e) { Debug.LogException(e, target); }
            return null;
        }

        internal static object Invoke(MonoBehaviour target, string name, object value)
        {
            var m = Find(target.GetType(), name, value);
            return m == null ? null : Call(target, m, value);
        }
        internal static void InvokeIfDefined(MonoBehaviour target, string name)
        {
            var ms = All(target.GetType(), name);
            foreach (var m in ms) if (m.GetParameters().Length == 0) { Call(target, m, null); return; }
        }
    }

    // The placeholder rule: a script added to a placeholder gets its null serialized fields wired to blank objects.
    internal static class Placeholders
    {
        internal static void Fill(MonoBehaviour mb, int depth)
        {
            if (depth > 2) return;
            Transform t = mb.transform;
            for (Type type = mb.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialization.IsSerialized(f, false) || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(mb) != null) continue;
                    object v = Blank(f.FieldType, f.Name, t, depth);
                    if (v != null) f.SetValue(mb, v);
                }
        }

        static object Blank(Type ft, string name, Transform parent, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            // For GameObject, Transform, component and other Object fields this stub creates
            // blanks (a child named after the field, or a new object), where Unity leaves an
            // unassigned reference null.
            if (ft == typeof(GameObject)) return Child(parent, name).gameObject;
            if (ft == typeof(Transform)) return Child(parent, name);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (!World.IsAddable(ft)) return null;
                var go = Child(parent, name).gameObject;
                return go.GetComponentNoAdd(ft) ?? go.AddComponent(ft, depth + 1);
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract || ft == typeof(Object)) return null;
                try { var o = (Object)Activator.CreateInstance(ft, true); o.name = name; return o; } catch { return null; }
            }
            if (!ft.IsValueType && ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsAbstract && Serialization.IsSerializableType(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(ft);
            return null;
        }

        static Transform Child(Transform parent, string name)
        {
            foreach (var c in parent.m_Children) if (c.name == name && !c.m_Destroyed) return c;
            var go = GameObject.Placeholder(name, parent);
            World.Refresh(go);
            return go.transform;
        }
    }
}
