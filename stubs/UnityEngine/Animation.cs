// Stand-in for the Unity engine (UnityEngine.Animation, AnimationState, AnimationClip, WrapMode, Animator, RuntimeAnimatorController,
// AnimatorStateInfo, AnimatorClipInfo): plain state - which clip/state is playing and since when; nothing is animated. An animator
// sends the events of a state's clip (its `asset`: one line "<state or trigger> <message>" per event at the clip's start) on the
// frame after the state is played or its trigger set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Clip and state timing comes only from Time.time minus a stored start time. Animators find a
    /// state's clip by a clip name equal to the state name, and queue the events from asset for
    /// SendEvents.
    /// </summary>
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    [Serializable]
    public sealed class AnimationState
    {
        internal float m_Start;
        internal bool m_Playing;
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float speed = 1f;
        public WrapMode wrapMode;
        public float length => clip != null ? clip.length : 0f;
        public float time { get => m_Playing ? (Time.time - m_Start) * speed : 0f; set => m_Start = Time.time - (speed != 0f ? value / speed : 0f); }
        internal bool Running => m_Playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length);
    }

    public sealed class Animation : Behaviour
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;

        public AnimationState this[string name] => m_States.Find(s => s.name == name) ?? (clip != null && clip.name == name ? Add(clip, name) : null);
        AnimationState Add(AnimationClip c, string n) { var s = new AnimationState { clip = c, name = n, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode }; m_States.Add(s); return s; }
        public void AddClip(AnimationClip c, string newName) { m_States.RemoveAll(s => s.name == newName); Add(c, newName); }
        public bool isPlaying => m_States.Exists(s => s.Running);
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string n)
        {
            var s = this[n];
            if (s == null) return false;
            foreach (var o in m_States) o.m_Playing = false;
            s.m_Playing = true; s.m_Start = Time.time;
            return true;
        }
        public void Stop() { foreach (var s in m_States) s.m_Playing = false; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) => m_Name == name || (m_Name != null && name != null && name.EndsWith("." + m_Name));
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        readonly HashSet<string> m_Triggers = new HashSet<string>();
        string m_State;
        float m_StateStart;
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        /// <summary>
        /// The hash is turned into its decimal text and used as the state name, unlike Unity, which
        /// resolves the hash to a state of the controller.
        /// </summary>
        public void Play(int stateNameHash) => Play(stateNameHash.ToString(), -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        /// <summary>
        /// The layer argument is ignored here, unlike Unity, which plays the state on that layer.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Enter(stateName);
            m_State = stateName;
            float len = Clip(stateName)?.length ?? 1f;
            m_StateStart = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * len);
        }
        AnimationClip Clip(string n) => runtimeAnimatorController == null ? null : Array.Find(runtimeAnimatorController.animationClips, c => c != null && c.name == n);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len = Clip(m_State)?.length ?? 1f;
            return new AnimatorStateInfo { m_Name = m_State, length = len, normalizedTime = len > 0f ? (Time.time - m_StateStart) * speed / len : 0f };
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var c = Clip(m_State);
            return c == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = c } };
        }
        /// <summary>
        /// A trigger here causes no transition, unlike Unity. It only queues the events listed
        /// under its name and stays recorded until ResetTrigger.
        /// </summary>
        public void SetTrigger(string name) { m_Triggers.Add(name); Enter(name); }

        /// <summary>Stand-in field (the controller's clips): the Resources path of the text naming each state's clip events.</summary>
        public string asset;
        string[] m_Events;
        readonly List<string> m_Due = new List<string>();

        void Enter(string state)
        {
            if (string.IsNullOrEmpty(asset)) return;
            if (m_Events == null) m_Events = (Resources.Load<TextAsset>(asset)?.text ?? "").Split('\n');
            foreach (string line in m_Events)
            {
                string[] e = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (e.Length == 2 && e[0] == state) m_Due.Add(e[1]);
            }
        }

        // The animation step (after Update): each animator sends the events that came due to its object's scripts.
        internal static void SendEvents()
        {
            foreach (Animator a in World.FindAll(typeof(Animator)))
            {
                if (a.m_Due.Count == 0 || !a.gameObject.IsLive) continue;
                string[] due = a.m_Due.ToArray(); a.m_Due.Clear();
                foreach (string m in due) a.gameObject.SendMessage(m, SendMessageOptions.DontRequireReceiver);
            }
        }
        public void ResetTrigger(string name) => m_Triggers.Remove(name);
    }
}
