using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Music and sound-effect volumes, the callbacks that apply them to the scenes' audio sources, the
/// interface sounds, and a cache of loaded clips. Volumes start from the values ConfigUI saved in
/// GameSetting. Created on first use on its own GameObject, which survives scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public enum AudioType
    {
        MUSIC,
        AUDIOCLIP,
    }

    public delegate void SetMute(bool mute);
    public delegate void SetVolume(float volume);

    /// <summary>
    /// Folder of the interface sounds played by the Play methods.
    /// </summary>
    private const string AUDIO_PATH = "Art/Audio/";

    private static AudioManager audioManager;
    private Dictionary<AudioType, List<SetMute>> muteFuncs = new Dictionary<AudioType, List<SetMute>>();
    private Dictionary<AudioType, List<SetVolume>> volumeFuncs = new Dictionary<AudioType, List<SetVolume>>();
    private Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();

    public static AudioManager GetInstance()
    {
        if (audioManager == null)
        {
            GameObject go = new GameObject("AudioManager");
            DontDestroyOnLoad(go);
            audioManager = go.AddComponent<AudioManager>();
            audioManager.MusicVolume = ReadVolume("MusicVolume");
            audioManager.AudioClipVolume = ReadVolume("AudioClipVolume");
        }
        return audioManager;
    }

    /// <summary>
    /// Full volume until the player has moved the slider in the settings.
    /// </summary>
    private static float ReadVolume(string key)
    {
        GameSetting setting = GameSetting.GetInstance();
        if (setting != null && setting.HasKey(key))
        {
            return setting.GetUserData3(key);
        }
        return 1f;
    }

    public float MusicVolume { get; set; }
    public float AudioClipVolume { get; set; }

    public void ResigerMuteFunc(SetMute func, AudioType type)
    {
        Register(muteFuncs, func, type);
    }

    public void RegisterVolumeFunc(SetVolume func, AudioType type)
    {
        Register(volumeFuncs, func, type);
    }

    /// <summary>
    /// Scenes register again each time they load; a callback is kept once, and callbacks of
    /// destroyed objects are dropped.
    /// </summary>
    private void Register<T>(Dictionary<AudioType, List<T>> funcs, T func, AudioType type) where T : System.Delegate
    {
        List<T> list;
        if (!funcs.TryGetValue(type, out list))
        {
            list = new List<T>();
            funcs[type] = list;
        }
        list.RemoveAll(a => a.Equals(func) || IsDead(a));
        list.Add(func);
    }

    private static bool IsDead(System.Delegate func)
    {
        Object target = func.Target as Object;
        return (object)target != null && target == null;
    }

    /// <summary>
    /// Nothing keeps a channel muted for good, so this applies the unmuted state, undoing any
    /// temporary mute.
    /// </summary>
    public void UseMute()
    {
        CallMute(AudioType.MUSIC, false);
        CallMute(AudioType.AUDIOCLIP, false);
    }

    public void UseVolume()
    {
        CallVolume(AudioType.MUSIC, MusicVolume);
        CallVolume(AudioType.AUDIOCLIP, AudioClipVolume);
    }

    private void CallMute(AudioType type, bool mute)
    {
        List<SetMute> list;
        if (muteFuncs.TryGetValue(type, out list))
        {
            list.RemoveAll(IsDead);
            foreach (SetMute func in list.ToArray())
            {
                func(mute);
            }
        }
    }

    private void CallVolume(AudioType type, float volume)
    {
        List<SetVolume> list;
        if (volumeFuncs.TryGetValue(type, out list))
        {
            list.RemoveAll(IsDead);
            foreach (SetVolume func in list.ToArray())
            {
                func(volume);
            }
        }
    }

    /// <summary>
    /// Silences the music while a guide voice of this length plays, then restores the saved
    /// volume; UseVolume restores it early when the guide step is left sooner.
    /// </summary>
    public IEnumerator MuteMusicForSeconds(float seconds)
    {
        CallVolume(AudioType.MUSIC, 0f);
        yield return new WaitForSeconds(seconds);
        UseVolume();
    }

    /// <summary>
    /// A clip name is looked up in the resource table first and is otherwise taken as the path.
    /// </summary>
    public AudioClip AddAudioClip(string name)
    {
        string path;
        int isABFile;
        Table.GetResourceTableInfo(name, out path, out isABFile);
        AudioClip clip = Resources.Load(path == string.Empty ? name : path, typeof(AudioClip)) as AudioClip;
        if (clip != null)
        {
            audioClips[name] = clip;
        }
        return clip;
    }

    public AudioClip GetAudioClip(string name)
    {
        AudioClip clip;
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        if (audioClips.TryGetValue(name, out clip) && clip != null)
        {
            return clip;
        }
        return AddAudioClip(name);
    }

    public void PlayConfirm(AudioSource source)
    {
        Play(source, "Confirm");
    }

    public void PlayCancel(AudioSource source)
    {
        Play(source, "Cancel");
    }

    public void PlayGetItemAudio(AudioSource source)
    {
        Play(source, "GetItem");
    }

    public void PlayGetUnitAudio(AudioSource source)
    {
        Play(source, "GetUnit");
    }

    public void PlayOpenBoxAudio(AudioSource source)
    {
        Play(source, "OpenBox");
    }

    public void PlayScienceYanAudio(AudioSource source)
    {
        Play(source, "ScienceYan");
    }

    public void PlayUnitLevelup(AudioSource source)
    {
        Play(source, "UnitLevelup");
    }

    public void PlayUnitWeaponLevelup(AudioSource source)
    {
        Play(source, "UnitWeaponLevelup");
    }

    /// <summary>
    /// Panels opened before their audio source was handed over pass null; they stay silent.
    /// </summary>
    private void Play(AudioSource source, string clipName)
    {
        if (source == null)
        {
            return;
        }
        source.clip = GetAudioClip(AUDIO_PATH + clipName);
        source.loop = false;
        source.volume = AudioClipVolume;
        source.Play();
    }
}
