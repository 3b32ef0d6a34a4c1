/*
 * Displays one member row and opens that member's detail view. Refresh stores the member id and
 * sets the labels, and ShowGroupMemInfo looks the member up again by that id.
 */
using UnityEngine;

public class GroupMemItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel careerLabel;
    public UILabel fireLabel;

    public UILabel contrilabel;
    public UILabel nowLabel;

    string pid;
    bool isChange = true;
    public bool IsChange
    {
        get { return isChange; }
        set { isChange = value; }
    }

    public string Pid
    {
        get { return pid; }
    }
    public void Refresh(GroupMemInfo infoMem)
    {
        pid = infoMem.id;
        // IsChange turns true on every refresh; GroupMem's sort views set it back to false.
        isChange = true;
        nameLabel.text = infoMem.nickName;
        levelLabel.text = infoMem.level.ToString();
        // Careers 1 to 4 map to role names. Keys 577, 578 and 568 are the same ones GroupMem and
        // GroupInfor use for the elite, deputy and leader headings. Any other career leaves the
        // label text from this pooled item's previous use.
        if (infoMem.career == 1)
        {
            careerLabel.text = GameLangrage.GetCharactor("576");

        }
        else if (infoMem.career == 2)
        {
            careerLabel.text = GameLangrage.GetCharactor("577");
        }
        else if (infoMem.career == 3)
        {
            careerLabel.text = GameLangrage.GetCharactor("578");
        }
        else if (infoMem.career == 4)
        {
            careerLabel.text = GameLangrage.GetCharactor("568");
        }

        fireLabel.text = infoMem.power.ToString();

        contrilabel.text = infoMem.contrib.ToString();
        nowLabel.text = Common.GetAgoTimebefore(infoMem.time);
    }

    public void ShowGroupMemInfo()
    {
        GroupMemInfo menInfo = ArmyGroupData.GetInstance().GetMenInfpartyDetailInfo(pid);
        // A member no longer in the data opens nothing.
        if (menInfo != null)
        {
            MainUI.GetInstance().mainScene.ShowGroupMemInfo(menInfo);
        }
    }
}
