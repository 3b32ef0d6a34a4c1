// Stand-in for the Unity engine (UnityEngine.Animation, AnimationState, AnimationClip, WrapMode, Animator, RuntimeAnimatorController,
// AnimatorStateInfo, AnimatorClipInfo): plain state - which clip/state is playing and since when; nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationClip : Object
    {
        public float length = 1f, frameRate = 30f;
        public WrapMode wrapMode;
        public bool legacy = true;
    }

    [Serializable]
    public sealed class AnimationState
    {
        internal float m_Start;
        internal bool m_Playing;
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public bool enabled;
        public float speed = 1f, weight = 1f;
        public WrapMode wrapMode;
        public int layer;
        public float length => clip != null ? clip.length : 0f;
        public float time { get => m_Playing ? (Time.time - m_Start) * speed : 0f; set => m_Start = Time.time - (speed != 0f ? value / speed : 0f); }
        public float normalizedTime { get => length > 0f ? time / length : 1f; set => time = value * length; }
        internal bool Running => m_Playing && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever || time < length);
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true, animatePhysics;
        public WrapMode wrapMode;

        public AnimationState this[string name] => m_States.Find(s => s.name == name) ?? (clip != null && clip.name == name ? Add(clip, name) : null);
        AnimationState Add(AnimationClip c, string n) { var s = new AnimationState { clip = c, name = n, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode }; m_States.Add(s); return s; }
        public void AddClip(AnimationClip c, string newName) { m_States.RemoveAll(s => s.name == newName); Add(c, newName); }
        public void RemoveClip(string n) => m_States.RemoveAll(s => s.name == n);
        public AnimationClip GetClip(string n) => this[n]?.clip;
        public int GetClipCount() => m_States.Count;
        public bool isPlaying => m_States.Exists(s => s.Running);
        public bool IsPlaying(string n) => this[n]?.Running ?? false;
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string n) => Play(n, PlayMode.StopSameLayer);
        public bool Play(string n, PlayMode mode)
        {
            var s = this[n];
            if (s == null) return false;
            foreach (var o in m_States) o.m_Playing = false;
            s.m_Playing = true; s.enabled = true; s.m_Start = Time.time;
            return true;
        }
        public void CrossFade(string n) => Play(n);
        public void CrossFade(string n, float fadeLength) => Play(n);
        public void CrossFade(string n, float fadeLength, PlayMode mode) => Play(n);
        public AnimationState PlayQueued(string n) { Play(n); return this[n]; }
        public void Stop() { foreach (var s in m_States) s.m_Playing = false; }
        public void Stop(string n) { var s = this[n]; if (s != null) s.m_Playing = false; }
        public void Rewind() { foreach (var s in m_States) s.m_Start = Time.time; }
        public void Rewind(string n) { var s = this[n]; if (s != null) s.m_Start = Time.time; }
        public void Sample() { }
        public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();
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
        public bool loop { get; internal set; }
        public int fullPathHash => Animator.StringToHash(m_Name ?? "");
        public int shortNameHash => Animator.StringToHash(m_Name ?? "");
        public int nameHash => shortNameHash;
        public bool IsName(string name) => m_Name == name || (m_Name != null && name != null && name.EndsWith("." + m_Name));
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        string m_State;
        float m_StateStart;
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;

        public static int StringToHash(string name) { unchecked { int h = 23; foreach (char c in name) h = h * 31 + c; return h; } }
        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(int stateNameHash) => Play(stateNameHash.ToString(), -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            float len = Clip(stateName)?.length ?? 1f;
            m_StateStart = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * len);
        }
        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName, layer);
        AnimationClip Clip(string n) => runtimeAnimatorController == null ? null : Array.Find(runtimeAnimatorController.animationClips, c => c != null && c.name == n);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len = Clip(m_State)?.length ?? 1f;
            return new AnimatorStateInfo { m_Name = m_State, length = len, normalizedTime = len > 0f ? (Time.time - m_StateStart) * speed / len : 0f };
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var c = Clip(m_State);
            return c == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = c, weight = 1f } };
        }
        public void SetTrigger(string name) => m_Params[name] = true;
        public void ResetTrigger(string name) => m_Params.Remove(name);
        public void SetBool(string name, bool value) => m_Params[name] = value;
        public bool GetBool(string name) => m_Params.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => m_Params[name] = value;
        public float GetFloat(string name) => m_Params.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => m_Params[name] = value;
        public int GetInteger(string name) => m_Params.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void Rebind() { }
    }
}
