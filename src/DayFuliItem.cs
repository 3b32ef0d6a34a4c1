/*
 * Drives one daily task row of a welfare activity. ShowItem stores the task in infoTemp and builds
 * three things from it: the title with progress, the claim button state and the reward icons.
 * GoFinisTask and GetReaward act on that stored task later, so ShowItem must run first. Both
 * handlers compare the task's id with ActivityData's Actually_day, so only today's row can start
 * its task or send a claim. Claims go through GameServerNetProcess after the connect UI is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ionic.Zlib;

public class DayFuliItem : MonoBehaviour 
{
   
    public UILabel titleLabel;
    public UILabel goLabel;
    public UILabel getBtnLabel;
    public UIButton getBtn;
    public List<UISprite> iconList = new List<UISprite>();
    public List<UILabel> iconLableList = new List<UILabel>();
    /// <summary>
    /// Holds the task from the last ShowItem; the button handlers read it instead of querying
    /// ActivityData again.
    /// </summary>
    QiRIWaleInfo infoTemp = new QiRIWaleInfo();
	public void ShowItem(QiRIWaleInfo info)
    {
        infoTemp = info;
        // Each listed mission_type picks a title key and appends now/target progress. For example,
        // now_process 1 and process 3 give the key's text followed by "1/3". An unlisted type
        // keeps the previous title.
        if (info.mission_type == 0)
        {
            titleLabel.text = GameLangrage.GetCharactor("1254") + info.now_process.ToString() + "/" + info.process.ToString(); 
        }else if(info.mission_type == 29)
        {
            titleLabel.text = GameLangrage.GetCharactor("1261") + info.now_process.ToString() + "/" + info.process.ToString(); 
        }
        else if (info.mission_type == 19)
        {
            titleLabel.text = GameLangrage.GetCharactor("1262") + info.now_process.ToString() + "/" + info.process.ToString(); 
        }
        else if (info.mission_type == 16)
        {
            titleLabel.text = GameLangrage.GetCharactor("1263") + info.now_process.ToString() + "/" + info.process.ToString(); 
        }
        else if (info.mission_type == 11)
        {
            titleLabel.text = GameLangrage.GetCharactor("1264") + info.now_process.ToString() + "/" + info.process.ToString(); 
        }
        else if (info.mission_type == 31)
        {
            titleLabel.text = GameLangrage.GetCharactor("1265") + info.now_process.ToString() + "/" + info.process.ToString(); 
        }
        else if (info.mission_type == 32)
        {
            titleLabel.text = GameLangrage.GetCharactor("1266") + info.now_process.ToString() + "/" + info.process.ToString(); 
        }
        // The button states are checked in this order. Already received shows key 608, disabled.
        // An earlier day shows 1267, disabled. Today shows 233, enabled by the rule below. A later
        // day shows 233, disabled.
        if (info.reveived)
        {      
            getBtnLabel.text = GameLangrage.GetCharactor("608");
            getBtn.isEnabled = false;
        }
        else if (info.id < ActivityData.GetInstance().Actually_day)
        {
            getBtnLabel.text = GameLangrage.GetCharactor("1267");
            getBtn.isEnabled = false;
        }
        else if (info.id == ActivityData.GetInstance().Actually_day)
        {
            getBtnLabel.text = GameLangrage.GetCharactor("233");
            // On day 2 the button ignores the progress counters and depends only on JoinedGroup.
            // On other days it needs now_process to reach process.
            if (ActivityData.GetInstance().Actually_day == 2)
            {
                if (ActivityData.GetInstance().JoinedGroup)
                {
                    getBtn.isEnabled = true;
                }
                else
                {
                    getBtn.isEnabled = false;
                }
            }
            else
            {
                if (info.now_process >= info.process)
                {
                    getBtn.isEnabled = true;
                }
                else
                {
                    getBtn.isEnabled = false;
                }
            }
        }
        else
        {
            getBtnLabel.text = GameLangrage.GetCharactor("233");
            getBtn.isEnabled = false;
        }
        // All icon slots are hidden first, so slots left over from a larger previous reward do not
        // stay visible.
        for (int i = 0; i < iconList.Count; i++)
        {
            iconList[i].gameObject.SetActive(false);
        }
        if (info.reward != null)
        {
            // Resource rewards fill the first slots and item rewards continue after them. With 2
            // resource entries and 3 items, the items land in slots 2, 3 and 4. iconList and
            // iconLableList need at least as many entries as both lists combined, or the indexer
            // throws.
            int ekkkk = 0;
            if (info.reward.resItems != null && info.reward.resItems.Count > 0)
            {
                ekkkk = info.reward.resItems.Count;
                for (int i = 0; i < info.reward.resItems.Count; i++)
                {
                    string str = "x" + Common.GetNumberText(info.reward.resItems[i].count, true, false);
                    iconList[i].gameObject.SetActive(true);
                    // Sprite and object names are derived from the resource type by addition. For
                    // example, type 5 gives sprite "13005" and object name "41990005", and that
                    // name is registered with Tips.
                    iconList[i].spriteName = (13000 + info.reward.resItems[i].type).ToString();
                    iconList[i].gameObject.name = (41990000 + info.reward.resItems[i].type).ToString();
                    iconLableList[i].text = str;
                    Tips.GetInstance().Register((41990000 + info.reward.resItems[i].type).ToString());
                }
            }
            if (info.reward.items != null)
            {
                for (int i = 0; i < info.reward.items.Count; i++)
                {
                    iconList[i + ekkkk].gameObject.SetActive(true);
                    iconList[i + ekkkk].spriteName = info.reward.items[i].icon.ToString();
                    iconList[i + ekkkk].gameObject.name = info.reward.items[i].id.ToString();
                    Tips.GetInstance().Register(info.reward.items[i].id.ToString());
                    iconLableList[i + ekkkk].text = "x" + info.reward.items[i].count.ToString();
                }
            }
            
        }
    }
    public void GoFinisTask()
    {
        if (infoTemp.id == ActivityData.GetInstance().Actually_day)
        {           
            // Mission type 0 opens an external page through Application.OpenURL and reports
            // progress to ActivityData. It then enables the button and rewrites the title as 1 out
            // of process locally, without waiting for fresh data.
            if (infoTemp.mission_type == 0)
            {
                if (!infoTemp.reveived)
                {
                    string cc = "https://play.google.com/store/apps/details?id=com.special.command";
                    Application.OpenURL(cc);                                            
                    ActivityData.GetInstance().SetQiRiItemProcess(infoTemp.id, infoTemp.type);
                    getBtn.isEnabled = true;
                    titleLabel.text = GameLangrage.GetCharactor("1254") + "1/" + infoTemp.process.ToString();
                }
                  
            }
            else if (infoTemp.mission_type == 29)
            {
                // Type 29 only jumps while the player has not joined the group. Once joined, the
                // task is claimed through GetReaward, which requires JoinedGroup for this type.
                if (!ActivityData.GetInstance().JoinedGroup)
                {
                    if (!infoTemp.reveived)
                    {
                        StartCoroutine(GoOpenJumpAnchor());
                        
                    }
                }
            }
            else
            {
                if (!infoTemp.reveived)
                {
                    StartCoroutine(GoOpenJumpAnchor());                                              
                }
            }
        }
     
    }
    IEnumerator GoOpenJumpAnchor()
    {

        // After the 0.2 second wait, the main scene hides the active anchor, enables the main
        // camera and opens the task panel. The task's jump value is passed both as a string and as
        // the raw value.
        yield return new WaitForSeconds(0.2f);
        MainUI.GetInstance().mainScene.activeAnchor.SetActive(false);
        MainUI.GetInstance().mainScene.EnableMainCamera(true);
        MainUI.GetInstance().mainScene.OpenTaskPanelUI(infoTemp.jump.ToString(),true, infoTemp.jump);
    }
    public void GetReaward()
    {
        // Type 29 additionally needs JoinedGroup. For every type, the task must carry today's id
        // and be unclaimed before the request is sent.
        if (infoTemp.mission_type == 29)
        {
            if (ActivityData.GetInstance().JoinedGroup)
            {
                if (infoTemp.id == ActivityData.GetInstance().Actually_day)
                {
                    if (!infoTemp.reveived)
                    {
                        Common.ShowConnectUI(true,false);
                        GameServerNetProcess.GetInstance().SendReceiveWalfareRequest(infoTemp.type, infoTemp.id);
                    }
                }
            }
        }
        else
        {
            if (infoTemp.id == ActivityData.GetInstance().Actually_day)
            {
                if (!infoTemp.reveived)
                {
                    Common.ShowConnectUI(true,false);
                    GameServerNetProcess.GetInstance().SendReceiveWalfareRequest(infoTemp.type, infoTemp.id);
                }
            }
        }
    }

}
