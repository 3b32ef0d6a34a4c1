/*
 * Redeems a gift code typed by the player. SenPost trims the input, refuses an empty code with a
 * prompt, and otherwise posts pid, server id and code to the login host. The SendPost coroutine
 * shows a connecting overlay, polls the request, parses the JSON reply into CDKeyRecvResult and
 * either reports a rejection or hands the returned items and resources to the main scene.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class CDKey : MonoBehaviour
{
    private const string URL = "/cdkey/recv/";

    public UITexture uiTexture;
    public UIInput input;

    private AudioSource audioEffectSource;
    /// <summary>
    /// Polling time counted in 0.1 s steps, reset at the start of each SendPost.
    /// </summary>
    float elapseTime = 0.0f;//经过的时间

    void Start()
    {
        Common.AdjustScreenAspect(transform);
        SetBKTextureAspect();
    }

    private void SetBKTextureAspect()
    {
        float aspect = Common.GetScreenAspect();

        if ((float)Screen.width / (float)Screen.height < 1.5f)
        {
            // Screen sizes cancel out: height is ceil(ART_ASPECTHEIGHT / aspect) and width is
            // ceil(ART_ASPECTWIDTH) in both branches.
            uiTexture.height = Mathf.CeilToInt(ConstValue.ART_ASPECTHEIGHT / (float)Screen.height * Screen.height / aspect);
            uiTexture.width = Mathf.CeilToInt(ConstValue.ART_ASPECTWIDTH / (float)Screen.width * Screen.width);
        }
        else
        {
            uiTexture.height = Mathf.CeilToInt(ConstValue.ART_ASPECTHEIGHT / (float)Screen.height * Screen.height / aspect);
            uiTexture.width = Mathf.CeilToInt(ConstValue.ART_ASPECTWIDTH / (float)Screen.width * Screen.width);
        }
    }

    public void ShowAnchor()
    {
        input.enabled = true;
    }

    public void SenPost()
    {
        string cdkey = input.value.Trim();
        string pid = Game.GetInstance().Pid;
        int gamesort = Game.GetInstance().ServerID;

        // After Trim a code made only of spaces has length 0 and is rejected here without any
        // request.
        if (cdkey.Length <= 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1356"));
        }
        else
        {
            WWWForm form = new WWWForm();
            form.AddField("pid", pid);
            form.AddField("sid", gamesort);
            form.AddField("cdkey", cdkey);
            string Url = Game.GetInstance().loginInIP + URL;
            StartCoroutine(SendPost(Url, form));
        }
    }

    IEnumerator SendPost(string _url, WWWForm _wForm)
    {
        bool isDown = false;
        elapseTime = 0.0f;
        Common.ShowConnectUI(true, false);
        WWW www = new WWW(_url, _wForm);

        // The first check comes after a fixed 1 s wait; then the request is checked every 0.1 s
        // until it is done or about 200 checks (20 s of counted time) have passed.
        yield return new WaitForSeconds(1.0f);
        while (!isDown && elapseTime < 20.0f)
        {
            yield return new WaitForSeconds(0.1f);
            elapseTime += 0.1f;
            if (www.isDone)
            {
                // Setting isDown ends the loop after this pass whether parsing succeeds, throws or
                // the code is rejected.
                isDown = true;
                Common.ShowConnectUI(false, false);

                Debug.Log("============");
                try
                {
                    string html = www.text;
                    print(html.Length);
                    print(html);

                    CDKeyRecvResult recvData = JsonMapper.ToObject<CDKeyRecvResult>(html);
                    Debug.Log(recvData.result);

                    int errorcode = (int)recvData.result;

                    // A positive result is a rejection; zero or below counts as success and the
                    // rewards are passed on. Both paths clear the input.
                    if (errorcode > 0)
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("1355"));
                        input.value = null;
                        break;
                    }
                    else
                    {
                        Message.ShowMessage(GameLangrage.GetCharactor("1360"));

                        MainUI.GetInstance().mainScene.SetRewardData(recvData.items, recvData.ress);
                        input.value = null;
                    }
                }
                catch (System.Exception e)
                {
                    // A parse failure is only logged; the overlay is already hidden and no message
                    // reaches the player.
                    Debug.Log(e);
                    Debug.LogError(e);
                }             
            }
        }
        // On timeout the overlay is hidden with no message to the player, and the request object
        // is not disposed here.
        if (elapseTime >= 20.0f && !isDown)
        {
            Common.ShowConnectUI(false, false);
        }


    }

    public void CloseUI()
    {
        AudioManager.GetInstance().PlayConfirm(audioEffectSource);
        gameObject.SetActive(false);
    }

    //设置特殊音效播放器
    public void SetAudioEffectSource(AudioSource AS)
    {
        audioEffectSource = AS;
    }
}
