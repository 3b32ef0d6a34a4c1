/*
 * Fills one row of the group list and sends the join request for it. Refresh stores the GroupInfo
 * and sets the labels and button text from passed and needConfire. SendRequest reads that stored
 * info to refuse full groups locally.
 */
using UnityEngine;

public class GroupListItem : MonoBehaviour
{
    public UILabel rankS;
    public UILabel name;
    public UILabel level;
    public UILabel magerNamel;
    public UILabel members;
    public UILabel content;//战队简介
    public UILabel btnLabel;//按钮
    public GameObject conOBj;
    GroupInfo infotem = new GroupInfo();
    private string id;
    private bool isChange = false;
    public bool IsChange
    {
        get { return isChange; }
        set { isChange = value; }
    }
    public string ID
    {
        get { return id; }
    }
    public void Refresh(int rank, GroupInfo info)
    {
        infotem = info;
        rankS.text = rank.ToString();
        this.id = info.id;
        name.text = info.name;
        level.text = info.level.ToString();
        members.text = info.count.ToString() + " / " + info.maxCount.ToString();

        // For a passed group, the button text is 651 and conOBj is hidden; otherwise conOBj is
        // shown and the button text depends on needConfire.
        if (info.passed)//是自己的军团
        {
            btnLabel.text = GameLangrage.GetCharactor("651");
            conOBj.SetActive(false);
        }
        else
        {

            conOBj.SetActive(true);
            if (info.needConfire) //需要验证
            {
                btnLabel.text = GameLangrage.GetCharactor("571");
            }
            else
            {
                btnLabel.text = GameLangrage.GetCharactor("1421");
            }
        }
        // The content text follows needConfire alone, whether or not passed is set.
        if (info.needConfire)
            content.text = GameLangrage.GetCharactor("1419");
        else
            content.text = GameLangrage.GetCharactor("1420");

        magerNamel.text = info.leaderName;
    }

    public void SendRequest()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // A full group, e.g. 30 of 30 members, gets message 1422 and no request; otherwise an
        // apply request goes out with this row's id and no name.
        if (infotem.count >= infotem.maxCount)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1422"));
        }
        else
        {
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendApplyPartyRequest(ID, null);
        }
    }
}
