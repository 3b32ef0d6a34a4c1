/*
 * Fills one row of a level-based growth reward list. ShowItem writes the level, the first resource
 * reward's count and the button state, and stores id, type, tag and level for the claim request in
 * ReceiveGet. The bothChong argument decides whether claiming is possible at all.
 */
using UnityEngine;

public class GrowUpItem : MonoBehaviour
{
    public UILabel levelLabel;
    public UILabel levelGetlabel;
    public UILabel diomaGetLabel;
    public UILabel countLabel;
    
    public UILabel btnLabel;
    public UIButton GetOnBtn;
    int id;
    int type;
    int level;
    int Tag;
    public int ID
    {
        get { return id; }
    }
    public int TYPE
    {
        get { return type; }
    }
    public int Level
    {
        get { return level; }
    }
    public int TAG
    {
        get { return Tag; }
    }
    /// <summary>
    /// 显示条目
    /// </summary>
    public void ShowItem(ActivitInfo temp, int typeTemp, int tag, bool bothChong)
    {
        id = temp.id; 
        type = typeTemp; 
        Tag = tag; 
        level = temp.level;

        levelLabel.text = string.Format(GameLangrage.GetCharactor("777"), temp.level);
        
        // resItems[0] is read only when the reward has a resource item; otherwise the count is left empty.
        countLabel.text = (temp.reward != null && temp.reward.resItems != null && temp.reward.resItems.Count > 0) ? "x" + temp.reward.resItems[0].count.ToString() : string.Empty;

        // The level is wrapped in NGUI colour markup and reset to white afterwards: level 30 gives
        // "[33cc33]30[ffffff]", which is inserted into format key 795.
        string color = "[33cc33]" + temp.level.ToString() + "[ffffff]";
        levelGetlabel.text = string.Format(GameLangrage.GetCharactor("795"),color);
        

        // Only the first resource item is described. A null reward, a null list or an empty list
        // leaves the label empty.
        if (temp.reward!=null)
        {
            if (temp.reward.resItems!=null)
            {
                if (temp.reward.resItems.Count>0)
                {
                    diomaGetLabel.text = GameLangrage.GetCharactor("233") +" [ffcc00]"+ temp.reward.resItems[0].count + "[-] " + GameLangrage.GetCharactor("312");
                }
                else
                {
                    diomaGetLabel.text = string.Empty;
                }               
            }
            else
            {
                diomaGetLabel.text = string.Empty;
            }
        }
        else
        {
            diomaGetLabel.text = string.Empty;
        }
        // When bothChong is false, the button shows key 768 but stays disabled whatever the claim
        // state or level.
        if (bothChong)
        {
            if (temp.received)
            {
                btnLabel.text = GameLangrage.GetCharactor("780");
                GetOnBtn.isEnabled = false;
            }
            else
            {
                btnLabel.text = GameLangrage.GetCharactor("768");
                if (GameData.GetInstance().Level >= temp.level)
                {
                    GetOnBtn.isEnabled = true;
                }
                else
                {
                    GetOnBtn.isEnabled = false;
                }
            }
        }
        else
        {
            btnLabel.text = GameLangrage.GetCharactor("768");
            GetOnBtn.isEnabled = false;
        }
       
    }
    /// <summary>
    /// 处理领取请求
    /// </summary>
    public void ReceiveGet()
    {
        // The sound plays before the level check, so it also plays when no request is sent.
        AudioManager.GetInstance().PlayGetItemAudio(MainUI.GetInstance().mainScene.audioEffectSource);
        if (GameData.GetInstance().Level >= this.Level)
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendReceiveActivityRewardRequest(TYPE, ID, TAG);
        }
    }
}
