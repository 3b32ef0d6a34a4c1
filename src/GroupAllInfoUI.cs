/*
 * Fills a read-only detail panel for the player's own group. SetData takes the group id from
 * GroupFightData's getMyGuildDetailInfoResponse and looks up its GroupBaseInfo for the short and
 * full name. It then writes each statistic as a pair: a caption label with text fetched by key
 * from GameLangrage plus ": ", and a value label with the number from the same response. Values
 * are only written in SetData, so the panel shows whatever the response held at that call.
 */
using UnityEngine;

public class GroupAllInfoUI : MonoBehaviour {

	public UILabel levelLabel;
	public UILabel nameLabel;

	public UILabel groupMemberNumberTxtLabel;
	public UILabel groupMemberNumberLabel;
	public UILabel rankTxtLabel;
	public UILabel rankLabel;
	public UILabel groupLevelTxtLabel;
	public UILabel groupLevelLabel;
	public UILabel historyRankTxtLabel;
	public UILabel historyRankLabel;
	public UILabel groupGloryTxtLabel;
	public UILabel groupGloryLabel;
	public UILabel attackResPointNumberTxtLabel;
	public UILabel attackResPointNumberLabel;
	public UILabel attackGroupNumberTxtLabel;
	public UILabel attackGroupNumberLabel;
	public UILabel defenseWinNumberTxtLabel;
	public UILabel defenseWinNumberlabel;
	public UILabel destroyOtherGroupNumberTxtLabel;
	public UILabel destroyOtherGroupNumberLabel;
	public UILabel dfsFallNumberTxtLabel;
	public UILabel dfsFallNumberLabel;

	void Start () 
	{	
	}
	
	void Update () 
	{	
	}

	public void Close()
	{
		MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
		// Only hides the panel; the labels keep their old text until the next SetData.
		this.gameObject.SetActive(false);
	}

	public void SetData()
	{
		// The name line below reads groupBaseInfo without a null check, so the own group must
		// already be known to GroupFightData.
		GroupBaseInfo groupBaseInfo=GroupFightData.GetInstance().GetGroupBaseinfo(GroupFightData.GetInstance().getMyGuildDetailInfoResponse.gid);
		levelLabel.text="Lv "+GroupFightData.GetInstance().getMyGuildDetailInfoResponse.cityLv.ToString();
		nameLabel.text=string.Format("[{0}] {1}",groupBaseInfo.contractionName,groupBaseInfo.name);

		groupMemberNumberTxtLabel.text=GameLangrage.GetCharactor("832")+": ";
		groupMemberNumberLabel.text=GroupFightData.GetInstance().getMyGuildDetailInfoResponse.playerCnt.ToString();
		rankTxtLabel.text=GameLangrage.GetCharactor("944")+": ";
		rankLabel.text=GroupFightData.GetInstance().getMyGuildDetailInfoResponse.curRank.ToString();
		groupLevelTxtLabel.text=GameLangrage.GetCharactor("630")+": ";
		groupLevelLabel.text=GroupFightData.GetInstance().getMyGuildDetailInfoResponse.guildLv.ToString();
		historyRankTxtLabel.text=GameLangrage.GetCharactor("945")+": ";
		historyRankLabel.text=GroupFightData.GetInstance().getMyGuildDetailInfoResponse.maxRank.ToString();
		groupGloryTxtLabel.text=GameLangrage.GetCharactor("941")+": ";
		// "N0" adds group separators and drops decimals, e.g. 1234567 becomes "1,234,567" under an
		// English culture.
		groupGloryLabel.text=GroupFightData.GetInstance().getMyGuildDetailInfoResponse.glory.ToString("N0");
		attackResPointNumberTxtLabel.text=GameLangrage.GetCharactor("942")+": ";
		attackResPointNumberLabel.text=GroupFightData.GetInstance().getMyGuildDetailInfoResponse.attackResPointCnt.ToString();
		attackGroupNumberTxtLabel.text=GameLangrage.GetCharactor("943")+": ";
		attackGroupNumberLabel.text=GroupFightData.GetInstance().getMyGuildDetailInfoResponse.attackGuildCnt.ToString();
		defenseWinNumberTxtLabel.text=GameLangrage.GetCharactor("938")+": ";
		defenseWinNumberlabel.text=GroupFightData.GetInstance().getMyGuildDetailInfoResponse.defendWin.ToString();
		destroyOtherGroupNumberTxtLabel.text=GameLangrage.GetCharactor("946")+": ";
		destroyOtherGroupNumberLabel.text=GroupFightData.GetInstance().getMyGuildDetailInfoResponse.destoryGuildCnt.ToString();
		dfsFallNumberTxtLabel.text=GameLangrage.GetCharactor("939")+": ";
		dfsFallNumberLabel.text=GroupFightData.GetInstance().getMyGuildDetailInfoResponse.defendLose.ToString();
	}
}
