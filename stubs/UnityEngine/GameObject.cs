// Stand-in for the Unity engine (UnityEngine.GameObject, SendMessageOptions): hierarchy node holding components,
// activation, Find by name/path, GetComponent* / AddComponent, SendMessage/BroadcastMessage by reflection, blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Objects register in World.Objects when made, except prefab assets, and always hold their
    /// Transform as the first component. Activity, lookups and messages walk the Transform parent
    /// and child links. An added MonoBehaviour is registered with World, filled when under a
    /// placeholder, and refreshed for its lifecycle calls.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;      // not in any scene: a blank prefab handed out by Resources
        internal bool m_Loading;      // being built (scene load / Instantiate): lifecycle waits until done
        internal bool m_DontDestroy;
        /// <summary>Stand-in field (not in the engine API): marks a blank placeholder for a missing prefab or scene object.
        /// On it and its descendants, Transform.Find creates missing children, GetComponent adds missing components, and scripts added to it
        /// get their null serialized fields filled with placeholders, as the inspector would have wired them.</summary>
        public bool isPlaceholder;
        internal bool m_ViewScriptsOnly;  // its prefab's view lists all the scripts it carries
        /// <summary>
        /// Any int is stored here, unlike Unity, which allows only layers 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be assigned here, unlike Unity, whose tag setter throws for a tag that is
        /// not defined.
        /// </summary>
        public string tag = "Untagged";
        public bool isStatic;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, World.LoadingScene) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool loading, bool asset = false)
        {
            this.name = name;
            m_Loading = loading; m_IsAsset = asset;
            m_Transform = new Transform { m_GameObject = this };
            m_Components.Add(m_Transform);
            if (!asset) World.Objects.Add(this);
        }
        internal static GameObject Placeholder(string name, Transform parent)
        {
            bool asset = parent != null && parent.gameObject.m_IsAsset;
            var go = new GameObject(name, parent != null ? parent.gameObject.m_Loading : World.LoadingScene, asset) { isPlaceholder = true };
            if (parent != null) go.m_Transform.SetParentRaw(parent);
            return go;
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy);
        internal bool IsLive => activeInHierarchy && !m_IsAsset && !LoadingInHierarchy;
        internal bool InPlaceholder { get { for (var t = m_Transform; t != null; t = t.m_Parent) if (t.gameObject.isPlaceholder) return true; return false; } }
        bool LoadingInHierarchy { get { for (var t = m_Transform; t != null; t = t.m_Parent) if (t.gameObject.m_Loading) return true; return false; } }
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed) return;
            m_ActiveSelf = value;
            World.Refresh(this);
        }
        /// <summary>
        /// An undefined tag simply gives false here, unlike Unity, which logs an error.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => AddComponent(type, 1);
        internal Component AddComponent(Type type, int fillDepth)
        {
            if (m_Destroyed) return null;
            if (type == typeof(Transform)) return m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && GetComponentNoAdd(rt) == null && World.IsAddable(rt)) AddComponent(rt, fillDepth);
            // A second instance of a type marked DisallowMultipleComponent is still added here,
            // unlike Unity, which refuses it.
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                World.Behaviours.Add(mb);
                if (InPlaceholder) Placeholders.Fill(mb, fillDepth);
                World.RefreshBehaviour(mb);
            }
            return c;
        }

        internal Component GetComponentNoAdd(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        // Under placeholders, a component asked for and not there is added (as a wired prefab would have carried it), but for a script
        // on an object whose view lists the scripts it carries.
        public Component GetComponent(Type type)
        {
            var c = GetComponentNoAdd(type);
            if (c == null && InPlaceholder && World.IsAddable(type) && !(m_ViewScriptsOnly && typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(GameObject).Assembly))
                c = AddComponent(type);
            return c;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(string type)
        {
            Type t = World.FindComponentType(type);
            return t == null ? null : GetComponent(t);
        }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>(); Collect(this, type, includeInactive, l, true);
            return l.Count > 0 ? l[0] : null;
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public Component GetComponentInParent(Type type)
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (t.gameObject.activeInHierarchy || t == m_Transform) { var c = t.gameObject.GetComponentNoAdd(type); if (c != null) return c; }
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component[] GetComponents(Type type) => m_Components.FindAll(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray();
        public T[] GetComponents<T>() => m_Components.FindAll(c => c is T && !c.m_Destroyed).ConvertAll(c => (T)(object)c).ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var l = new List<Component>(); Collect(this, type, includeInactive, l, false); return l.ToArray();
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);

        static void Collect(GameObject go, Type type, bool inactive, List<Component> l, bool first)
        {
            if (!inactive && !go.activeInHierarchy && !go.m_IsAsset) return;
            foreach (var c in go.m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) { l.Add(c); if (first) return; }
            foreach (var ch in go.m_Transform.m_Children)
            {
                Collect(ch.gameObject, type, inactive, l, first);
                if (first && l.Count > 0) return;
            }
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!World.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (var t = m_Transform; t != null; t = t.m_Parent) any |= World.Send(t.gameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(GameObject go, string m, object p)
        {
            bool any = World.Send(go, m, p);
            foreach (var c in go.m_Transform.m_Children.ToArray()) any |= Broadcast(c.gameObject, m, p);
            return any;
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in World.Objects)
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                Transform t = go.m_Transform; bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.m_Parent; ok = t != null && t.name == parts[i]; }
                if (ok && (!rooted || t.m_Parent == null)) return go;
            }
            return null;
        }

        internal override void DestroyNow() => World.DestroyGameObject(this);
    }
}
