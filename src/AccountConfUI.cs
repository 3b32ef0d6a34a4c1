/*
 * Lets the player pick a different game server from a list fetched over HTTP and switch to it.
 * ChangeServer starts a coroutine that posts the game and channel ids, parses the JSON reply and
 * fills a pooled list of ServerItem rows, then swaps the main account panel for the server-select
 * panel. Clicking a row calls back into SendChangeServer, which keeps one selected item, and
 * SwitchServer sends that item's Sid to the main scene. Close restores the main account panel, and
 * Open clears the selection so a row picked in an earlier session is not sent.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System.Text;

public class AccountConfUI : MonoBehaviour {
    private const string SERVERITEMPATH = "Art/UI/Conf/ServerItem";
    public UISprite BK;
    public UIScrollView scrollView;
    public UIGrid grid;
    public GameObject MainAccountObj;
    public GameObject ServerSelectObj;
    public Transform parent;

    private AudioSource audioEffectSource;

    /// <summary>
    /// Pool of row components; it only grows, and rows beyond the current list length are kept
    /// hidden rather than destroyed.
    /// </summary>
    private List<ServerItem> serverItemList;
    /// <summary>
    /// Row currently highlighted; null after Open until a row is clicked.
    /// </summary>
    private ServerItem thisItem;

    void Awake()
    {
        serverItemList = new List<ServerItem>();
    }
    // Use this for initialization
    void Start() {
        SetBKTextureAspect();
    }

    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();
        // Screen.height and Screen.width cancel out, so the height is ceil(ART_ASPECTHEIGHT /
        // aspect) and the width is ceil(ART_ASPECTWIDTH); e.g. a height constant of 640 with
        // aspect 1.25 gives 512.
        BK.height = Mathf.CeilToInt(ConstValue.ART_ASPECTHEIGHT / (float)Screen.height * Screen.height / aspect);
        BK.width = Mathf.CeilToInt(ConstValue.ART_ASPECTWIDTH / (float)Screen.width * Screen.width);
    }

    public void Open()
    {
        thisItem = null;
        gameObject.SetActive(true);
    }

    public void Close() {

        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        gameObject.SetActive(false);

        MainAccountObj.SetActive(true);
        ServerSelectObj.SetActive(false);
    }

    public void ShowUserCenter()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        SDKManager.GetInstance().EnterUserCenter();
        Close();
    }

    public void StartNewGame()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
    }

    public void ChangeAccount()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        SDKManager.GetInstance().Logout();
    }

    public void ChangeServer()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        // The coroutine runs only up to its first yield here, so the scroll view is reset before
        // the new rows exist.
        StartCoroutine(SendHWServerListMsg());
        scrollView.ResetPosition(true);
    }

    public void SwitchServer()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);

        // Without a clicked row there is no Sid to send, so only a prompt is shown and the panel
        // stays open.
        if (thisItem == null)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1160"));
        }
        else
        {
            // Sends the selected row's server id with the SDK user id and channel id; Close then
            // brings back the main account panel for the next Open.
            MainUI.GetInstance().mainScene.SendChangeServer(this.thisItem.Sid, SDKManager.Uid, Game.GAME_CHANNELID);
            Close();
        }

    }

    private IEnumerator SendHWServerListMsg()
    {
        WWWForm form = new WWWForm();
        form.AddField("gameid", Game.GAMEID);
        form.AddField("channelid", Game.GAME_CHANNELID);

        string url = string.Empty;
        url = Game.GetInstance().loginInIP + "/ocean/serverlist.pf";
        WWW www = new WWW(url, form);
        // Suspends until the POST finishes; a transport error goes to ShowError and no rows are
        // touched.
        yield return www;
        if (www.error != null)
        {
			ShowError(www.error);
        }
        else
        {
            string recvMsg = Encoding.UTF8.GetString(www.bytes);
            LitJson.JsonData recvData = JsonMapper.ToObject(recvMsg);
            // The reply must carry a boolean successFlag; when it is false, the message field is
            // shown instead.
            bool success = (bool)recvData["successFlag"];
            if (success)
            {
                JsonData serverlist = recvData["totalList"];
                int count = serverlist.Count;
                // Only the shortfall is instantiated: e.g. 4 pooled rows and 6 servers create 2;
                // if the list is shorter than the pool the value is negative and the loop does
                // nothing.
                int maxcount = (count - serverItemList.Count);
                for (int i = 0; i < maxcount; i++)
                {
                    GameObject obj = ResourceLoadManage.GetInstance().CloneResource(AccountConfUI.SERVERITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
                    obj.transform.parent = parent;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;

                    ServerItem serverItem = obj.GetComponent<ServerItem>();
                    serverItemList.Add(serverItem);
                }

                // Every pooled row is hidden first so rows left over from a longer earlier list
                // stay hidden.
                for(int i = 0; i < serverItemList.Count; ++i)
                {
                    serverItemList[i].gameObject.SetActive(false);
                }

                for (int i = 0; i < count; i++)
                {
                    ServerInfo serverinfo = new ServerInfo();
                    string address = (string)serverlist[i]["address"];
                    // The address is expected as host:port and is split at the first colon, e.g.
                    // "name:8080" gives dns "name" and port 8080; int.Parse throws if the part
                    // after the colon is not a number.
                    serverinfo.dns = address.Substring(0, address.IndexOf(":"));
                    serverinfo.port = int.Parse(address.Substring(address.IndexOf(":") + 1, address.Length - address.IndexOf(":") - 1));
                    serverinfo.serverid = (int)serverlist[i]["serverId"];
                    serverinfo.servername = (string)serverlist[i]["name"];
                    serverinfo.status = (int)serverlist[i]["status"];
                    serverinfo.url = (string)serverlist[i]["ladderSiteUrl"];

                    // Marks the row matching the server the game is on now, which the row shows
                    // through its current label.
                    bool isCurrent = (Game.GetInstance().ServerID == serverinfo.serverid ? true : false);
                    // Rows are filled by index, so row i shows server i of the reply.
                    serverItemList[i].SetData(serverinfo.serverid, isCurrent, serverinfo.servername, this);
                    serverItemList[i].gameObject.SetActive(true);
                }

                grid.Reposition();

                // The select panel is shown only after a successful reply; on any error the main
                // account panel stays visible.
                ServerSelectObj.SetActive(true);
                MainAccountObj.SetActive(false);
            }
            else
            {
                ShowError((string)recvData["message"]);
            }
        }
    }

	public void ShowError(string error)
	{
		Message.ShowMessage(error);
	}

    public void SendChangeServer(ServerItem item)
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);

        // Keeps at most one highlighted row: the previous one is unhighlighted before the new one
        // is stored, and the new row turns on its own highlight in ServerItem.Selected.
        if (thisItem != null)
        {
            thisItem.CanelSelected();
        }
        this.thisItem = item;
    }

    public void SetAudioEffectSource(AudioSource AS)
    {
        audioEffectSource = AS;
    }

}
