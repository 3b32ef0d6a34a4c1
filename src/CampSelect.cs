/*
 * Drives character creation. A camp panel picks camp 1 or 2, then a nickname panel collects a name
 * and a portrait choice. Start sets defaults and requests a random nickname. CreatePlayer
 * validates the name and sends the create request while the connecting UI shows.
 * CreatePlayerResponse hides that UI and, on success, stores the player id and requests resources.
 * Each portrait choice also sets sex, which GetNickName sends with the nickname request.
 */
using System.IO;
using UnityEngine;
using CSProtoData;
using LitJson;
using ProtoBuf;

public class CampSelect : MonoBehaviour
{
    public GameObject campPanel;
    public GameObject nickPanel;
    public UIInput nickNameInput;
    public UISprite camp1Widget;
    public UISprite camp2Widget;

    /// <summary>
    /// Start sets this to 1, and only SelectCamp1 and SelectCamp2 change it.
    /// </summary>
    private int campSelect;
    private string iconName;

    private int sex;

    private AudioSource audioEffectSource;

    // Use this for initialization
    void Start ()
	{
	    iconName = "touxiang1";
	    campSelect = 1;
	    sex = 0;

	    // The same AudioSource is handed to MessageBox and used for every confirm sound in this
	    // class.
	    audioEffectSource = GetComponent<AudioSource>();
        MessageBox.GetInstance().SetAudioSource(audioEffectSource);

	    Common.AdjustScreenAspect(campPanel.transform);
	    Common.AdjustScreenAspect(nickPanel.transform);

        camp1Widget.depth = 3;
	    camp2Widget.depth = 3;

	    // Requests a random nickname for the default sex 0 at startup; SetNickNameResponse is the
	    // handler that writes a returned name into the input.
	    GetNickName();
	}

    public void SelectCamp1()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        campSelect = 1;
    }

    public void SelectCamp2()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        campSelect = 2;
    }

    public void SelectCamp()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        campPanel.SetActive(false);
        nickPanel.SetActive(true);
    }

    public void Back()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        campPanel.SetActive(true);
        nickPanel.SetActive(false);
    }

    public void IconSelect1()
    {
        iconName = "touxiang1";
        sex = 0;
    }

    public void IconSelect2()
    {
        iconName = "touxiang2";
        sex = 0;
    }

    public void IconSelect3()
    {
        iconName = "touxiang3";
        sex = 0;
    }

    public void IconSelect4()
    {
        iconName = "touxiang4";
        sex = 0;
    }

    /// <summary>
    /// Icons 5 to 8 set sex to 1 and icons 1 to 4 set it to 0; in this class only GetNickName reads
    /// it.
    /// </summary>
    public void IconSelect5()
    {
        iconName = "touxiang5";
        sex = 1;
    }

    public void IconSelect6()
    {
        iconName = "touxiang6";
        sex = 1;
    }

    public void IconSelect7()
    {
        iconName = "touxiang7";
        sex = 1;
    }

    public void IconSelect8()
    {
        iconName = "touxiang8";
        sex = 1;
    }

    public void CreatePlayer()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // The checks run in order: empty name, then fewer than 3 characters, then no icon. Only a
        // name of 3 or more characters with an icon set reaches the server request.
        if (nickNameInput.value.Length == 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("128"));
        }
        else if (nickNameInput.value.Length < 3 && nickNameInput.value.Length >= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("129"));
        }
        else if (iconName == string.Empty)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("125"));
        }
        else
        {
            GameServerNetProcess.GetInstance().SendCreatePlayerMessage();
            Common.ShowConnectUI(true);
        }
    }

    public void CreatePlayerResponse(MemoryStream stream)
    {
        // The connecting UI is hidden first, so it is cleared on both success and failure.
        Common.ShowConnectUI(false);
        CreatePlayerResponse response = Serializer.Deserialize<CreatePlayerResponse>(stream);
        string json = JsonMapper.ToJson(response);
        Debug.Log(json);
        if(response.success)
        {
            Game.GetInstance().Pid = response.pid;
            GameServerNetProcess.GetInstance().SendResRequestMessage();
        }
        else
        {
            // The response's info code is looked up in the error code table and shown in a
            // closable message box under the UICamera object.
            string text = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, text);
        }
    }

    public void SetNickNameResponse(MemoryStream stream)
    {
        RandomNickyNameResponse response = Serializer.Deserialize<RandomNickyNameResponse>(stream);
        string json = JsonMapper.ToJson(response);
        Debug.Log(json);
        if (response.success)
        {
            nickNameInput.value = response.nickyName;
        }
        else
        {
            string text = Table.GetErrorCodeTableData(response.info);
            MessageBox.GetInstance().ShowMessageBox(MessageBoxType.CLOSE, GameObject.Find("UICamera"), string.Empty, null, text);
        }
    }

    public void GetNickName()
    {
        if(sex == -1)
        {
            return;
        }

        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        GameServerNetProcess.GetInstance().SendGetNickNameMessage(sex);
    }
}
