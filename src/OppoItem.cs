/*
 * Shows one DuoQi opponent and lets the player challenge them. SetData stores the opponent's pid
 * and fills the labels. ShowLineUp requests that pid's team info. The fight button runs Fighting,
 * which checks its conditions in order and sends the challenge only if all pass.
 */
using UnityEngine;

public class OppoItem : MonoBehaviour 
{
    public UILabel levelLabel;
    public UILabel nameLabel;
    public UILabel rankLabel;
    public UILabel fightValueLabel;
    public UISprite protraitIcon;

    public GameObject fightBtn;

    private string pid;

	// Use this for initialization
	void Start () 
    {
        // The fight button is wired in code, so Fighting receives the clicked object, which it
        // does not use.
        UIEventListener.Get(fightBtn).onClick = Fighting;
	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    public void ShowLineUp()
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        MainUI.GetInstance().mainScene.EnableMainCamera(true);
        GameServerNetProcess.GetInstance().SendGetTeamInfoRequest(pid);
    }

    public void Fighting(GameObject Obj)
    {
        AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
        // A check of the PVP centre room blocks the challenge first, with message 1473.
        if (PVPCenterData.GetInstance().CheckMyRoom())
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1473"));
            return;
        }

        // With no attempts left, it hands over to DuoQiUI.AddFightNumber on the DuoQi anchor
        // instead of challenging.
        if ((int)GameData.GetInstance().DuoQiNumber <= 0)
        {
            MainUI.GetInstance().mainScene.duoqiAnchor.GetComponent<DuoQiUI>().AddFightNumber(null);
            return;
        }

        // Any active cooldown blocks the challenge with message 1208.
        if (DuoQiData.GetInstance().NextFightTime > 0)
        {
            Message.ShowMessage(GameLangrage.GetCharactor("1208"));
            return;
        }

        // The pid is stored in DuoQiData first and read back for the request, so it stays
        // available after the call.
        DuoQiData.GetInstance().FightPid = pid;
        
        // The panel type is set before the request is sent.
        Game.SetOpenPanel(Game.OpenPanelType.StadiumPanel);
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendGrabFlagBattleChallengeRequest(DuoQiData.GetInstance().FightPid);
    }

    public void SetData(string id, int level, string playerName,int rank, int fightValue,string iconName)
    {
        pid = id;
        levelLabel.text = Common.GetLVString() + level.ToString();
        nameLabel.text = playerName;
        rankLabel.text = GameLangrage.GetCharactor("464") + ": [F5F036]" + rank.ToString();
        fightValueLabel.text = GameLangrage.GetCharactor("98") + ": [F5F036]" + fightValue.ToString();
        protraitIcon.spriteName = iconName;
    }
}
