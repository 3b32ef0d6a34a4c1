/*
 * Shows one entry of a ranking list and, when tapped, asks the server for that player's details.
 * SetData fills the labels and stores the player's pid and the ranking type. ShowPlayerInfoPanel
 * reads that pid, so SetData must run first.
 */
using UnityEngine;

public class RankItem : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel groupNameLabel;
    public UILabel contentLabel;
    public UILabel levelLabel;
    public UISprite IconSprite;
    public UISprite rankIcon;

    private string pid;
    private RankType rankType;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowPlayerInfoPanel()
    {
        // Does nothing on the local player's own row. For other rows it sets PlayerInfoType to 1
        // and shows the connect UI before sending the request.
        if (!pid.Equals(Game.GetInstance().Pid))
        {
            AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
            MainUI.GetInstance().mainScene.PlayerInfoType = 1;
            Common.ShowConnectUI(true, false);
            GameServerNetProcess.GetInstance().SendShowPlayerRequest(pid);
        }

    }

    public void SetData(string id, int rank, string name, string gName, string content, int level, string iconName, RankType type)
    {
        // Ranks of 3 or less hide the number label and show an icon whose sprite name is the rank,
        // such as "1".
        if (rank <= 3)
        {
            this.rankLabel.gameObject.SetActive(false);
            this.rankIcon.gameObject.SetActive(true);
            this.rankIcon.spriteName = rank.ToString();
        }
        else
        {
            rankLabel.gameObject.SetActive(true);
            rankIcon.gameObject.SetActive(false);
            this.rankLabel.text = rank.ToString();
        }
        nameLabel.text = name;
        // An empty group name falls back to text 280 after the same caption.
        if (gName != string.Empty)
            groupNameLabel.text = GameLangrage.GetCharactor("40") + ": " + gName;
        else
            groupNameLabel.text = GameLangrage.GetCharactor("40") + ": " + GameLangrage.GetCharactor("280");

        levelLabel.text = Common.GetLVString() + level.ToString();
        IconSprite.spriteName = iconName;
        rankType = type;

        // The type picks the content caption: FIGHTVALUE and DIKANGQIANXIAN each use their own
        // prefix, while UNLOCKSCORE and ZHOUCHANG share format 686. DUOQI and any other type hide
        // the content label.
        if (rankType.Equals(RankType.FIGHTVALUE))
        {
            this.contentLabel.gameObject.SetActive(true);
            this.contentLabel.text = GameLangrage.GetCharactor("140") + ": " + content;
        }
        else if (rankType.Equals(RankType.DIKANGQIANXIAN))
        {
            this.contentLabel.gameObject.SetActive(true);
            this.contentLabel.text = GameLangrage.GetCharactor("468") + ": " + content;
        }
        else if (rankType.Equals(RankType.DUOQI))
        {
            this.contentLabel.gameObject.SetActive(false);
        }
        else if (rankType.Equals(RankType.UNLOCKSCORE))
        {
            this.contentLabel.gameObject.SetActive(true);
            this.contentLabel.text = string.Format(GameLangrage.GetCharactor("686"), content);
        }
        else if (rankType.Equals(RankType.ZHOUCHANG))
        {
            this.contentLabel.gameObject.SetActive(true);
            this.contentLabel.text = string.Format(GameLangrage.GetCharactor("686"), content);
        }
        else
        {
            this.contentLabel.gameObject.SetActive(false);
        }

        this.pid = id;
        // Rows are reused across lists, so the toggle is set both ways: on only for the local
        // player's entry, off otherwise.
        if (pid == Game.GetInstance().Pid)
        {
            this.gameObject.GetComponent<UIToggle>().value = true;
        }
        else
        {
            this.gameObject.GetComponent<UIToggle>().value = false;
        }
    }
}
