// Stand-in for the Unity engine (UnityEngine.AudioClip, AudioSource): plain state, nothing is heard.
// A source "plays" for its clip's length of game time (blank clips have length 0), or until stopped when looping.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_Start;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        public bool isPlaying => m_Playing && (loop || clip == null || Time.time - m_Start < clip.length);
        public void Play() { m_Playing = true; m_Start = Time.time; }
        public void Stop() { m_Playing = false; }
    }
}
