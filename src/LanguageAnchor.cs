/*
 * Language settings panel: OpenUI matches the toggles to GameLangrage.languageType and copies it
 * into a pending field, and the Select methods change only that field. ChangeLanguage asks for
 * confirmation; Save stores the pending choice in user data and quits. Close plays a confirm sound
 * on the source given through SetAudioEffectSource, sends a reflective command and hides the
 * panel. Start resizes the background sprite once.
 */
using UnityEngine;

public class LanguageAnchor : MonoBehaviour
{
    public UIToggle chineseJian;
    public UIToggle english;

    public UISprite BK;

    private AudioSource audioEffectSource;

    private GameLangrage.LanguageType languageType;
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        SetBKTextureAspect();
    }
    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {

    }

    /// <summary>
    /// Sets the audio effect source.
    /// </summary>
    /// <param name="AS">A.</param>
    public void SetAudioEffectSource(AudioSource AS)
    {
        audioEffectSource = AS;
    }

    /// <summary>
    /// Sets the BKT exture aspect.
    /// </summary>
    void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();

        // The Screen.height factors cancel, so the height is 720 divided by the aspect and rounded
        // up; an aspect of 1.5 gives 480.
        BK.height = Mathf.CeilToInt(720f / Screen.height * Screen.height / aspect);
        // The Screen.width factors cancel, so the width is always 1280.
        BK.width = Mathf.CeilToInt(1280f / Screen.width * Screen.width);
    }

    public void OpenUI()
    {
        // Only the simplified Chinese and English types set toggles; any other current type leaves
        // both toggles unchanged.
        if (GameLangrage.languageType == GameLangrage.LanguageType.CHANESEJIAN)
        {
            chineseJian.value = true;
            english.value = false;
        }
        else if (GameLangrage.languageType == GameLangrage.LanguageType.ENGLISH)
        {
            english.value = true;
            chineseJian.value = false;
        }

        // Seeding the pending type from the current language means Save without a new selection
        // writes the current language back.
        languageType = GameLangrage.languageType;
    }

    public void ChangeLanguage()
    {
        // The string "Save" matches the Save method below and is passed together with this
        // gameObject.
        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "Save", gameObject, GameLangrage.GetCharactor("1116"));

    }

    public void Save()
    {


        GameSetting.GetInstance().WriteUserData("Language", languageType.ToString(), "string");
        // Quitting right after the write means the running session never switches language itself.
        Application.Quit();

    }

    /// <summary>
    /// Close this instance.
    /// </summary>
    public void Close()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // CMD is set on the shared gameReflective object before Notice passes it on.
        Game.GetInstance().gameReflective.CMD = CommandID.GAME_Reflective_10034;
        ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
        gameObject.SetActive(false);
    }

    public void SelectChineseJian()
    {
        languageType = GameLangrage.LanguageType.CHANESEJIAN;
    }

    public void SelectChineseFan()
    {
        languageType = GameLangrage.LanguageType.CHANESEJFAN;
    }

    public void SelectEnglish()
    {
        languageType = GameLangrage.LanguageType.ENGLISH;
    }

}
