using UnityEngine;

/// <summary>
/// 战场好友组成
/// </summary>
public class FieldFriendItem : MonoBehaviour {

    #region Public Fields

    public UISprite protraitSprite;

    public UILabel nameLabel;

    public UILabel lvLabel;

    public UILabel fightValueLabel;

    public GameObject selectOBJ;

    public UILabel selectLabel;

    public UILabel findTeamLabel;

    #endregion

    #region Private Fields

    private string pid;

    /// <summary>
    /// This single payload object is reused on every Select, so listeners must copy PID rather than
    /// keep the object.
    /// </summary>
    private FieldFriendItemReflctive fieldFriendItemReflctive;

    #endregion

    #region Methods

    void Start()
    {
        selectLabel.text = GameLangrage.GetCharactor("719");
        findTeamLabel.text = GameLangrage.GetCharactor("465");

        fieldFriendItemReflctive = new FieldFriendItemReflctive();
    }

    void Update()
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// 显示队伍
    /// </summary>
    public void ShowTeam()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendGetTeamInfoRequest(pid);
    }

    /// <summary>
    /// 好友选择
    /// </summary>
    public void Select()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // The choice is stored globally so that rows bound later mark themselves through SetData.
        CrowdCooperationData.GetInstance().SelectFriendPid = pid;

        fieldFriendItemReflctive.CMD = 10015;
        fieldFriendItemReflctive.PID = pid;

        // Each listener reacts to 10015, for example by calling Selected on its rows.
        ProtocolMessage.GetInstance().Notice(fieldFriendItemReflctive);
    }

    /// <summary>
    /// 好友选择
    /// </summary>
    /// <param name="sPid">S pid.</param>
    public void Selected(string sPid)
    {
        // This throws if SetData has not yet assigned pid.
        if (pid.Equals(sPid))
        {
            selectOBJ.SetActive(true);
        }
        else
        {
            selectOBJ.SetActive(false);
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="friendDataItem">Friend data item.</param>
    public void SetData(FriendsDateItem friendDataItem)
    {
        protraitSprite.spriteName = friendDataItem.icon;
        nameLabel.text = friendDataItem.name;
        lvLabel.text = Common.GetLVString() + friendDataItem.level.ToString();
        fightValueLabel.text = string.Format(GameLangrage.GetCharactor("718"), friendDataItem.fireCont.ToString());
        pid = friendDataItem.id;
        // A row's highlight is restored from the stored choice every time data is bound.
        Selected(CrowdCooperationData.GetInstance().SelectFriendPid);
    }

    #endregion
}
