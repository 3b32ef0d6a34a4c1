/*
 * Runs the startup version check and, if needed, downloads a patch before handing off to the
 * landing scene. Start clears protocol and resource state and then runs GetVersion. GetVersion
 * compares the server's reply with the installed app version and with the patch version stored in
 * a local XML file. Depending on the result it goes straight to CloseNotice, downloads and unpacks
 * a patch zip through Wait_LoadDown, or asks the player to open the store page. Any network or
 * unpack failure shows a message box whose confirm button restarts the check through ReConnect.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using UnityEngine;
using LitJson;

public class ResourceIdentify : MonoBehaviour 
{
	public GameObject notice;
	public UILabel titleLabel;
	public UILabel contentLabel;
    public GameObject uiCamera;
	public GameObject updateObj;
    /// <summary>
    /// Store page opened by GoToGooglePlay when the server reports an app version newer than the
    /// installed one.
    /// </summary>
    private string gpUrl = "https://play.google.com/store/apps/details?id=com.special.command";

	// Use this for initialization
	void Awake () 
	{
	}
	
	// Use this for initialization
	void Start () 
	{
	  // Protocol registrations and loaded resources are cleared before the check, so a fresh pass
	  // starts from empty state.
	  ProtocolMessage.GetInstance().Reset();
      ResourceLoadManage.GetInstance().ClearResource();
      // The whole startup flow starts here. Every later step (patching, store prompt, scene
      // change) is reached only from this coroutine.
      StartCoroutine(GetVersion());
      Debug.Log(Application.version);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Final step of a successful check. It builds the data tables, loads unit resources, preloads
	/// the main scene and then switches to the landing scene.
	/// </summary>
	public void CloseNotice()
	{
		Table.GetInstance();
        ResourceLoadManage.GetInstance().LoadUnitRes();
        Common.PreLoadingRes("MainSceneDay");
        Application.LoadLevel("Landing");
        // Keeps the object named "Game" alive across the scene change that was just requested.
        DontDestroyOnLoad(GameObject.Find("Game"));
    }

    /// <summary>
    /// Posts the channel id to the bulletin endpoint and shows the first bulletin in the notice
    /// panel.
    /// </summary>
    private IEnumerator GetNotice()
    {
        WWWForm form = new WWWForm();
        form.AddField("channelid", Game.GAME_CHANNELID);
        string url = string.Empty;
        // Channel 1 uses the live login host. Every other channel uses the test host on port 8080.
        if (Game.GAME_CHANNELID != 1)
        {
            url = Game.GetInstance().testLoginInIP + ":8080/ocean/bulletin.pf";
        }
        else
        {
            url = Game.GetInstance().loginInIP + "/ocean/bulletin.pf";
        }  

        WWW www = new WWW(url, form);
        yield return www;

        string recvMsg = System.Text.Encoding.UTF8.GetString(www.bytes);
        JsonData recvData = JsonMapper.ToObject(recvMsg);
        // Expects a JSON array. Only the first entry is shown because of the break, and an empty
        // array leaves the notice hidden.
        for(int i = 0; i < recvData.Count; i++)
        {
            string title = (string)recvData[i]["title"];
            string content = (string)recvData[i]["content"];

            // The bracketed hex prefix is an NGUI colour tag applied to the title text.
            titleLabel.text = "[FFCF88]" + title;
            contentLabel.text = content;
            // Resizes the content label to the height of its printed text so long bulletins are
            // not clipped.
            contentLabel.height = (int)contentLabel.printedSize.y;

            notice.SetActive(true);

            break;
        }
    }

    private IEnumerator GetVersion()
    {
        // The server replies either "patch" or "patch,appVersion". The part before the comma is
        // compared with the local patch file, and the optional second part with
        // Application.version.
        string url = Game.GetInstance().loginInIP + "/version";
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if(www.error == null)//说明连接服务器成功
            {

                // Null when the patch file is missing, so a first install never equals the server
                // patch and always downloads it.
                string version = LoadFile();
                Debug.Log("ClientVersion:" + version);
                Debug.Log("ServerVersion:" + www.text);
                string[] verArray = www.text.Split(',');
                if (verArray.Length > 1)
                {
                    string[] nums = verArray[1].Split('.');
                    string[] vers = Application.version.Split('.');
                    bool isNeedUpdate = false;
                    // Walks the dot-separated parts from left to right and stops at the first
                    // difference. For example, server 1.3.0 against client 1.2.5 stops at 3>2 and
                    // leaves the flag false. Client 1.2.0 against server 1.1.9 sets it true at
                    // 1<2. Fully equal versions set it true on the last part.
                    for (int i = 0; i < nums.Length; i++)
                    {
                        if (int.Parse(nums[i]) > int.Parse(vers[i]))
                        {
                            break;
                        }
                        else
                        {
                            if (int.Parse(nums[i]) == int.Parse(vers[i]))
                            {
                                if (i == nums.Length - 1)
                                {
                                    isNeedUpdate = true;
                                }
                                else
                                {
                                    continue;
                                }

                            }
                            else
                            {
                                isNeedUpdate = true;
                                break;
                            }
                        }
                    }

                    // True means the installed app is at least the server's app version, so only
                    // the patch version still matters. False falls through to the store prompt.
                    if (isNeedUpdate)
                    {
                        if (verArray[0].Equals(version))
                        {
                            CloseNotice();
                        }
                        else
                        {
                            string dir = "StreamingAssets";
                            // The patch archive is named after the server's patch version. For
                            // example, "12,1.2.0" fetches downUrl + "upload/12.zip".
                            string down = Game.GetInstance().downUrl + "upload/" + verArray[0] + ".zip";
                            updateObj.SetActive(true);
                            // updateObj is shown while the download coroutine runs.
                            StartCoroutine(Wait_LoadDown(dir, down));
                        }
                    }
                    else
                    {
                        // The installed app is older than the server's version, so the game does
                        // not continue. The confirm button opens the store page.
                        MessageBox.GetInstance().ShowMessageBox2(MessageBoxType.ENTER,
                                    GameObject.Find("UICamera"),
                                    new UIEventListener.VoidDelegate(GoToGooglePlay), null,
                                    GameLangrage.GetCharactor("1411"));
                    }
                }
                else
                {
                    // Reached when the reply has no app version part, so only the patch version is
                    // checked.
                    if (verArray[0].Equals(version))//判断当前玩家补丁版本与服务端补丁版本是否一致
                    {
                        CloseNotice();
                    }
                    else //更新补丁
                    {
                        string dir = "StreamingAssets";
                        string down = Game.GetInstance().downUrl + "upload/" + verArray[0] + ".zip";
                        updateObj.SetActive(true);
                        StartCoroutine(Wait_LoadDown(dir, down));
                    }
                  
                }
            }
            else
            {
                // Connection failure. Confirming the box runs ReConnect, which repeats the whole
                // version check.
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTER,
                           GameObject.Find("UICamera"),
                           new UIEventListener.VoidDelegate(ReConnect), null,
                           GameLangrage.GetCharactor("1330"));

                Debug.Log(www.error);
            }

        }
    }

	/// <summary>
	/// Downloads the archive at url and passes its bytes to Common.SaveZip with the first argument,
	/// which the callers set to "StreamingAssets". On success it continues to CloseNotice. Download
	/// or unpack failure shows the same retry box as GetVersion.
	/// </summary>
	private IEnumerator Wait_LoadDown(string zipName, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if(www.isDone)
        {
            if (www.error == null)//说明连接服务器成功
            {
                Debug.Log("下载成功");
                string dir = Application.persistentDataPath;
                Debug.Log(dir);
                // Creates the persistent data folder if it does not exist yet, before the archive
                // is written there.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // Waits one frame, after the update panel has been shown, before the archive is
                // written.
                yield return new WaitForEndOfFrame();
                // Returns false on failure, which leads to the retry prompt instead of the scene
                // change.
                bool bl = Common.SaveZip(zipName, url, www.bytes);
                if (bl)
                {
                    Debug.Log("解压成功");
                    CloseNotice();
                }
                else
                {
                    MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTER,
                               GameObject.Find("UICamera"),
                               new UIEventListener.VoidDelegate(ReConnect), null,
                               GameLangrage.GetCharactor("1330"));

                    Debug.Log("解压失败");
                }
            }
            else
            {
                MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTER,
                             GameObject.Find("UICamera"),
                             new UIEventListener.VoidDelegate(ReConnect), null,
                             GameLangrage.GetCharactor("1330"));
                Debug.Log(www.error);
            }
               
        }
    }

    /// <summary>
    /// Reads the installed patch version from persistentDataPath/StreamingAssets/version.xml,
    /// taking the text of Data/version. Returns null when the folder or the file is missing.
    /// </summary>
    private string LoadFile()
    {
        string filePath = Application.persistentDataPath;
        string path = filePath + "/StreamingAssets/version.xml";
        if (!Directory.Exists(filePath))
        {
            return null;
        }
        if (!File.Exists(path))
        {
            return null;
        }
        
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs or entities referenced by the file are not fetched while
        // it loads.
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(path);
        XmlNode xn = xmlDoc.SelectSingleNode("Data");
        string clientVersion = xn.SelectSingleNode("version").InnerText;//文件更新的版本号
        return clientVersion;
    }

    /// <summary>
    /// Confirm callback of the failure boxes. It restarts GetVersion without resetting the state
    /// Start cleared.
    /// </summary>
    private void ReConnect(GameObject go)
    {
        Debug.Log("ReConnecting");
        StartCoroutine(GetVersion());
    }

    private void GoToGooglePlay(GameObject go)
    {
        Debug.Log("Go to GooglePlay");
        Application.OpenURL(gpUrl);
    }


}
