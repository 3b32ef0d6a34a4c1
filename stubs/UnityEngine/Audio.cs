// Stand-in for the Unity engine (UnityEngine.AudioClip, AudioSource, AudioListener): plain state, nothing is heard.
// A source "plays" for its clip's length of game time (blank clips have length 0) or until stopped when looping.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples => (int)(length * frequency);
        public int channels => 1;
        public int frequency => 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_Start;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        public bool ignoreListenerVolume;
        public bool isPlaying => m_Playing && (loop || clip == null || Time.time - m_Start < clip.length);
        public float time { get => isPlaying ? Time.time - m_Start : 0f; set => m_Start = Time.time - value; }
        public void Play() { m_Playing = true; m_Start = Time.time; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = true; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
