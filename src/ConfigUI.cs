/*
 * Settings panel for music volume, effect volume and input sensitivity. Each slider handler writes
 * its value to GameSetting and applies it at once: volumes go to AudioManager, while sensitivity
 * is scaled into a fixed range and broadcast through ProtocolMessage using one shared
 * ConfigReflctive. OpenUI loads stored values back into the sliders, and ClosePanel broadcasts a
 * closing signal before hiding the panel a frame later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Message payload carrying a command id and a sensitivity value for ProtocolMessage listeners.
/// </summary>
public class ConfigReflctive : IMessageReflectiveParaInterface
{
    private int cmd;
    private float sv;

    public int CMD { get { return cmd; } set { cmd = value; } }
    public float SV { get { return sv; } set { sv = value; } }
}

public class ConfigUI : MonoBehaviour {
	private const float MinSensitivity = 0.27f;
	private const float MaxSensitivity = 2.7f;

    public UISlider musicVolumeSlider;
    public UISlider audioClipVolumeSlider;
	public UISlider SensitivitySlider;
    public UISprite BK;

    public GameObject changeAccountOBJ;

    private AudioSource audioEffectSource;
    /// <summary>
    /// One payload is reused for every notice, so SV keeps the last sensitivity even when the close
    /// signal is sent.
    /// </summary>
    private ConfigReflctive configReflctive = new ConfigReflctive();
	
    // Use this for initialization
	void Start () {
        SetBKTextureAspect();
    }

    //设置音效播放器
    public void SetAudioEffectSource(AudioSource AS)
    {
        audioEffectSource = AS;
    }

    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        BK.height = Mathf.CeilToInt(ConstValue.ART_ASPECTHEIGHT / (float)Screen.height * Screen.height / aspect);
        BK.width = Mathf.CeilToInt(ConstValue.ART_ASPECTWIDTH / (float)Screen.width * Screen.width);
    }

    public void UpdateMusicVolume()
    {
        float volume = this.musicVolumeSlider.value;
        GameSetting.GetInstance().WriteUserData("MusicVolume", volume.ToString(), "float");
        AudioManager.GetInstance().MusicVolume = volume;
        AudioManager.GetInstance().UseVolume();
    }

    public void UpdateAudioClipVolume()
    {
        float volume = this.audioClipVolumeSlider.value;
        GameSetting.GetInstance().WriteUserData("AudioClipVolume", volume.ToString(), "float");
        AudioManager.GetInstance().AudioClipVolume = volume;
        AudioManager.GetInstance().UseVolume();
    }

	public void UpdateSensitivity()
	{
		//更新灵敏度
		float SensitivityValue = this.SensitivitySlider.value;
		// Maps slider 0..1 linearly onto 0.27..2.7, e.g. 0.5 gives 1.485; Lerp clamps the slider
		// value to 0..1.
		SensitivityValue = Mathf.Lerp(MinSensitivity, MaxSensitivity, SensitivityValue);
		GameSetting.GetInstance().WriteUserData("Sensitivity", SensitivityValue.ToString(), "float");
		this.configReflctive.CMD = (int)ProtocolMessage.ConfigSignal.ConfigSignal_Sensitivity;
		this.configReflctive.SV = SensitivityValue;
        ProtocolMessage.GetInstance().Notice(this.configReflctive);
	}

    public void OpenUI()
    {
        //读取设置
        if (GameSetting.GetInstance().HasKey("MusicVolume"))
        {
            // A key that was never written leaves its slider at the current value.
            this.musicVolumeSlider.value = GameSetting.GetInstance().GetUserData3("MusicVolume");
        }

        if (GameSetting.GetInstance().HasKey("AudioClipVolume"))
        {
            this.audioClipVolumeSlider.value = GameSetting.GetInstance().GetUserData3("AudioClipVolume");
        }

		if (GameSetting.GetInstance().HasKey("Sensitivity"))
		{
			float sen = GameSetting.GetInstance().GetUserData3("Sensitivity");
			//把sen从估值缩放区间映射到0->1:a
			float a = Mathf.InverseLerp(MinSensitivity, MaxSensitivity, sen);
			this.SensitivitySlider.value = a;
		}
    }

    public void ChangeAccount()
    {
		// Returns to the sign-in scene, then drops both socket connections and resets the
		// open-panel state.
		GameServerNetProcess.GetInstance().ReturnSignScene();
		GameServerNetProcess.GetInstance().ClearSocket();
		GameServerNetProcess.GetInstance().ClearGroupFightSocket();
		Game.SetOpenPanel(Game.OpenPanelType.NullOpenPanel);
    }

    public void ClosePanel()
    {
        AudioManager.GetInstance().PlayCancel(audioEffectSource);
		configReflctive.CMD = (int)ProtocolMessage.ConfigSignal.ConfigSignal_UnUsed;
        ProtocolMessage.GetInstance().Notice(configReflctive);
        StartCoroutine(ActualClosePanel());
    }

    IEnumerator ActualClosePanel()
    {
        // Yielding a plain value waits one frame, so the panel is deactivated only after the close
        // notice has gone out and the frame ends.
        yield return (int)1;
        gameObject.SetActive(false);
    }

    public void UnShowChangeAccountOBJ()
    {
        changeAccountOBJ.SetActive(false);
    }
	// Update is called once per frame
	void Update () {
	
	}

}
