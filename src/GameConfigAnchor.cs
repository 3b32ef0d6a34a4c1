/*
 * Game menu panel whose buttons play the confirm sound, open another screen or SDK feature, and in
 * most cases hide this panel. The account screen is built lazily from a prefab on first use,
 * attached under the UICamera object and reused afterwards, and it receives this panel's audio
 * source before it opens.
 */
using UnityEngine;

public class GameConfigAnchor : MonoBehaviour {
    private const string ACCOUNTUIPATH = "Art/UI/Conf/AccountConfUI";

    public UISprite BK;

    private AudioSource audioEffectSource;
    /// <summary>
    /// Created on the first Account call and kept for later calls.
    /// </summary>
    private AccountConfUI accountConfUI;

	// Use this for initialization
	void Start () {
        SetBKTextureAspect();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        BK.height = Mathf.CeilToInt(ConstValue.ART_ASPECTHEIGHT / (float)Screen.height * Screen.height / aspect);
        BK.width = Mathf.CeilToInt(ConstValue.ART_ASPECTWIDTH / (float)Screen.width * Screen.width);
    }

    public void Close()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        gameObject.SetActive(false);
    }

    public void Account()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // The clone is parented and stored only when an object named UICamera exists.
        if (accountConfUI == null)
        {
            GameObject obj = ResourceLoadManage.GetInstance().CloneResource(ACCOUNTUIPATH, Vector3.zero, Quaternion.identity) as GameObject;

            GameObject uiRootObj = GameObject.Find("UICamera");

            if (uiRootObj != null)
            {
                obj.transform.parent = uiRootObj.transform;
                this.accountConfUI = obj.GetComponent<AccountConfUI>();
                accountConfUI.transform.localPosition = Vector3.zero;
                accountConfUI.transform.localScale = Vector3.one;
            }
        }

        // The audio source is passed on every call, before Open clears the account screen's
        // selection and shows it.
        accountConfUI.SetAudioEffectSource(audioEffectSource);

        accountConfUI.Open();
        gameObject.SetActive(false);
    }

    public void Language()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        MainUI.GetInstance().mainScene.ShowLanguageAnchor();
        gameObject.SetActive(false);
    }

    public void FaceBook()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // Opens an external page in the browser and, unlike the other buttons, leaves this panel
        // open.
        Application.OpenURL("https://www.facebook.com/ExampleGamePage");
    }

    public void Config()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        MainUI.GetInstance().mainScene.OpenConfigAnchor();
        gameObject.SetActive(false);
    }

    public void FacebookShare()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        SDKManager.GetInstance().FacebookShare();
        gameObject.SetActive(false);
    }

    public void CustomerService()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        SDKManager.GetInstance().EnterCustomerService();
        gameObject.SetActive(false);
    }

    //设置特殊音效播放器
    public void SetAudioEffectSource(AudioSource AS)
    {
        audioEffectSource = AS;
    }
}
