/*
 * Runs the chapter and level selection screen in two modes, normal and hard, and selectNormal
 * picks which mode every method reads. Refresh loads the level table records for the selected
 * chapter into LevelTableRecordList, fills the chapter header, and starts the UpdateLevelItem
 * coroutine, which rebuilds the grid of level items and picks a default level. Clicking an item
 * fills the detail labels. The SaoDang, fight, star-reward and reset buttons check local LevelData
 * and GameData, then send server requests. Responses come back through UpdateProtocol, which Start
 * registers, and they refresh the matching part of the screen. LevelTableRecordList must hold the
 * current chapter before the selection, SaoDang and reset methods search it by level ID.
 */
using UnityEngine;
using System.Collections;
using CSProtoData;
using System.Collections.Generic;

/// <summary>
/// MonoBehaviour behind the level panel. Its public methods are wired to UI buttons, and its public
/// fields are assigned in the scene. It implements ISystemInterfaceUI through the SystemName
/// property.
/// </summary>
public class Level : MonoBehaviour, ISystemInterfaceUI {
	/// <summary>
	/// Root transform that Awake scales with Common.AdjustScreenAspect.
	/// </summary>
	public Transform Container;
	/// <summary>
	/// Grid that parents the cloned level items. Awake scales its cellHeight by the screen aspect
	/// so rows match the aspect-scaled items.
	/// </summary>
	public UIGrid grid;
	/// <summary>
	/// Scroll panel around the grid. UpdateLevelItem shifts it 10000 units along x while
	/// rebuilding, and selection moves it back to penalLocationPos before scrolling.
	/// </summary>
	public Transform Panel;
	//SaoDangAnchor Control
	private const string SAODANGAWARDITEMPATH = "Art/UI/Level/SaoDangContainer";
	/// <summary>
	/// Prefab path used for levels whose LevelInfo.isOpen is true.
	/// </summary>
	private const string LEVELPATH = "Art/UI/Level/LevelBK";
	/// <summary>
	/// Prefab path used for levels that are not open yet. These items are built with a star count
	/// of 0.
	/// </summary>
	private const string LEVELPATH2 = "Art/UI/Level/LevelBK2";
	/// <summary>
	/// Panel that OpenSaoDang shows only when the level has fights left and three stars.
	/// </summary>
	public GameObject saoDangAnchor;
	/// <summary>
	/// Result popup activated by SetSaoDangAwardList and hidden by CloseSaoDangComplete.
	/// </summary>
	public GameObject saoDangCompleteAnchor;
	public Transform saoDangAwardList;
	public UIGrid saoDangAwardGrid;
	public UIPanel saoDangAwardPanel;
	/// <summary>
	/// Written by Refresh. Chinese languages wrap the number in two localized strings, and other
	/// languages use "{suffix} {number}".
	/// </summary>
	public UILabel chapterNumber;
	public UILabel chapterName;
	/// <summary>
	/// Shows earned stars over three per level in the chapter. For example, 8 records with 14 stars
	/// earned give "14/24".
	/// </summary>
	public UILabel starsInfo;
	
	/// <summary>
	/// Detail labels from here to awardExpCount are filled by SelectLevel and SelectLevel2 for the
	/// clicked level.
	/// </summary>
	public UILabel levelName;
	public UILabel levelDesc;
	public UILabel oilCost;
	public UILabel fightCount;
	public UILabel commandForce;
	public UILabel threestarsCondition;
	public UILabel twostarsCondition;
	public UILabel onestarsCondition;
	public UILabel awardGoldCount;
	public UILabel awardExpCount;
	
	/// <summary>
	/// Refresh shows this button only while the current chapter is below the maximum chapter
	/// unlocked for the mode.
	/// </summary>
	public GameObject nextChapterBtn;
	/// <summary>
	/// Refresh hides this button on chapter 1.
	/// </summary>
	public GameObject foreChapterBtn;
	public UILabel saodangLevelName;
	public UILabel saodangSpriteLevelName;
	public UISprite saodangSprite;
	public UISprite saodangSpriteStar1;
	public UISprite saodangSpriteStar2;
	public UISprite saodangSpriteStar3;
	/// <summary>
	/// Shows "remaining/max" fights. OpenSaoDang sets it, and SetSaoDangAwardList lowers it after
	/// each response.
	/// </summary>
	public UILabel saodangFightCount;
	/// <summary>
	/// Text is set in OpenSaoDang (10 for normal levels, 3 for hard levels), and
	/// SetSaoDangAwardList copies it into continueRaidLabel after a multi-count request.
	/// </summary>
	public UILabel levelSaoDangCount;
	
	/// <summary>
	/// Kept in step with selectNormal by UpdateUI, Refresh, SelectHard and SelectNormal.
	/// </summary>
	public UIToggle hardBtn;
	public UIToggle normalBtn;
	
	/// <summary>
	/// Purchase panel that ShowBuyFightTimeAnthor activates and refreshes.
	/// </summary>
	public GameObject buyFightTimeAnthor;
	
	/// <summary>
	/// Disabled and greyed by the selection methods when the level has no LevelInfo.
	/// </summary>
	public UIButton saoDangBtn;
	public UILabel saoDangOilCost;
	
	/// <summary>
	/// Slid in from the right by MoveLevelInfo. Refresh hides it when needMove is false.
	/// </summary>
	public Transform levelInfoHint;
	
	/// <summary>
	/// Both maximums come from LevelData.GetMaxSection in Refresh and only drive the next-chapter
	/// button.
	/// </summary>
	private int maxNormlChapter = 1;
	private int maxHardChapter = 1;
	
	//ÕäÎïÁÐ±í
	public UISprite item1;
	/// <summary>
	/// Reward icon slots filled by ShowLevelItems in order. item1 is set in the field declared just
	/// above.
	/// </summary>
	public UISprite item2;
	public UISprite item3;
	public UISprite item4;
	
	//Ó¢ÐÛÐÇ¼¶
	public UISprite star1;
	/// <summary>
	/// Star display set by SetStar. star1 is declared just above.
	/// </summary>
	public UISprite star2;
	public UISprite star3;
	public UISprite star4;
	public UISprite star5;
	public UISprite star6;
	
	/// <summary>
	/// true for normal levels, false for hard levels. Almost every method branches on it to choose
	/// the chapter, selected level and LevelType.
	/// </summary>
	private bool selectNormal = true;
	/// <summary>
	/// Chapter and selected level IDs are kept per mode so that switching modes restores each
	/// mode's own position.
	/// </summary>
	private int normalSelectChapter;
	private int hardSelectChapter;
	private int selectNormalLevelID;
	private int selectHardLevelID;
	/// <summary>
	/// Shared scratch count. OpenSaoDang caps it at 10, SaoDangOneTime reloads it from LevelInfo,
	/// and SaoDangNTime overwrites it with the mode's MAXCOUNT before using it as the request
	/// count.
	/// </summary>
	private int reserveFightCount;
	/// <summary>
	/// Set only in OpenSaoDang. SaoDangOneTime and SaoDangNTime compare the player's Oil against
	/// it, so those buttons depend on OpenSaoDang having run for the same level.
	/// </summary>
	private int selectLevelOilCost;
	
	//É¨µ´Ïà¹Ø
	public UIGrid saodanggrid;
	public UIPanel saodangpanel;
	public UIScrollView saodangScaleView;
	/// <summary>
	/// Grid position captured in Awake before anything is added to saodanggrid.
	/// </summary>
	private Vector3 saodanggridpos = Vector3.zero;
	
	//¹¥Ë÷
	public GameObject obtainDimObj1;
	public GameObject obtainDimObj2;
	public GameObject obtainDimObj3;
	
	/// <summary>
	/// Reward amounts written by UpdateObtainDimInfo and parsed back as integers in ObtainDim's
	/// messages.
	/// </summary>
	public UILabel obtainDimNumberLabel1;
	public UILabel obtainDimNumberLabel2;
	public UILabel obtainDimNumberLabel3;
	
	public UISprite obtainDimSprite1;
	public UISprite obtainDimSprite2;
	public UISprite obtainDimSprite3;
	
	/// <summary>
	/// Star thresholds written by UpdateObtainDimInfo with int.ToString. ObtainDim parses them with
	/// int.Parse, so they must hold plain integers.
	/// </summary>
	public UILabel needStarCountLabel1;
	public UILabel needStarCountLabel2;
	public UILabel needStarCountLabel3;
	
	/// <summary>
	/// Index 0..2 is the reward tier minus one. An active label marks a tier as already claimed,
	/// and ObtainDim reads that to refuse a second claim.
	/// </summary>
	public List<GameObject> obtainDimLabelObjList;
	public List<GameObject> needStarObjList;
	
	//¾­Ñé½±Àø
	public UILabel expLabel;
	/// <summary>
	/// Sprite name is chosen in Start per language.
	/// </summary>
	public UISprite saodangCompleteSprite;
	
	/// <summary>
	/// Replaced through the out parameter of Table.GetLevelList in Refresh. Record order is the
	/// order the grid items are built in.
	/// </summary>
	private List<LevelTableRecord> LevelTableRecordList = new List<LevelTableRecord>();
	/// <summary>
	/// Multiplier on displayed gold. At 1 the gold shown equals LevelInfo.gold.
	/// </summary>
	private float goldAdd = 1;
	
	/// <summary>
	/// Scroll panel position captured in Start, used to put Panel back before ScrollViewMove.
	/// </summary>
	private Vector3 penalLocationPos;
	/// <summary>
	/// Player level needed for hard mode, read from the function-open table in Start.
	/// </summary>
	private int hardLevelOpenLevel = 0;

	/// <summary>
	/// Duration of the hint slide, measured in MoveLevelInfo's fixed 0.033-second steps.
	/// </summary>
	private float MoveTime = 0.2f;					//¹ýÆøÅÝ³öÏÖÄÑ¶ÈÒÆ¶¯Ê±¼ä
	/// <summary>
	/// Horizontal slide distance, multiplied by the screen aspect in Awake.
	/// </summary>
	private float LevelInfoPanelMoveDistance = 700;
	
	/// <summary>
	/// Parallel to obtainDimLabelObjList by tier index. UpdateObtainDimInfo hides an effect when
	/// its tier is claimed or not yet reached.
	/// </summary>
	public List<GameObject> effectList;
	
	/// <summary>
	/// Shown by the selection methods only for open hard levels with no fights left.
	/// </summary>
	public GameObject resetLevelBTNOBJ;					//ÖØÖÃ°´Å¥
	public UILabel resetPriceLabel;						//Ê¯Í·±Ê¼Û¸ñ
	public UILabel resetTimesLabel;						//ÖØÖÃ´ÎÊý
	
	/// <summary>
	/// Reset confirmation popup opened by OpenResetLevelContainer and closed by UpdateResetLevel or
	/// CloseResetLevelContainer.
	/// </summary>
	public GameObject resetLevelContainer;	
	public UILabel continueRaidLabel;
	
	/// <summary>
	/// Remembers whether the last SaoDang request was for one run. SaoDangAgain repeats the same
	/// kind, and SetSaoDangAwardList picks the continue label from it.
	/// </summary>
	private bool isSaoDangOneTime = false;
    /// <summary>
    /// Final on-screen position of levelInfoHint, captured in Awake before any slide moves it.
    /// </summary>
    private Vector3 endLevelHintPanelPos;

    private string systemName;

	/// <summary>
	/// Reward rows from the previous SaoDang result. They are destroyed before new ones are cloned.
	/// </summary>
	private List<GameObject> saodangAwardItemlist = new List<GameObject>();
	/// <summary>
	/// Level items currently under grid. UpdateLevelItem destroys them on every rebuild.
	/// </summary>
	private List<GameObject> levelItemList = new List<GameObject>();

    /// <summary>
    /// Set once in Start from a localized string.
    /// </summary>
    public string SystemName
    {
        get { return systemName; }
        set { systemName = value; }       
    }

	/// <summary>
	/// Applies aspect scaling and records positions before Start and before any coroutine moves the
	/// objects. endLevelHintPanelPos and saodanggridpos would be wrong if captured after a slide.
	/// </summary>
	void Awake(){
		Common.AdjustScreenAspect(Container);
		LevelInfoPanelMoveDistance *= Common.GetScreenAspect();
		endLevelHintPanelPos = levelInfoHint.localPosition;

		grid.cellHeight *= Common.GetScreenAspect();
		saodanggridpos = saodanggrid.gameObject.transform.localPosition;
	}
	
	//ÒÆ¶¯½±Àø¹ýÆøÅÝ
	IEnumerator MoveLevelInfo(){
		float elapseTime = 0;
		// Offsets the current position by endLevelHintPanelPos.x plus the slide distance. For
		// example, with end x 0 and a distance of 700, the hint starts 700 units to the right.
		levelInfoHint.localPosition += new Vector3(endLevelHintPanelPos.x + LevelInfoPanelMoveDistance, 0, 0);
		Vector3 startPos = levelInfoHint.localPosition;
		levelInfoHint.gameObject.SetActive(true);
		while(elapseTime < MoveTime)
		{
			elapseTime += 33 * 0.001f;
			float p = Mathf.InverseLerp(0, MoveTime, elapseTime);
			Vector3 currPos = Vector3.Lerp(startPos, endLevelHintPanelPos, p);
			levelInfoHint.localPosition = currPos;

			// Yielding a non-null value resumes the loop on the next frame.
			yield return 1;
		}
	}
	
	// Use this for initialization
	void Start () {
		SystemName = GameLangrage.GetCharactor("175");
		penalLocationPos = Panel.localPosition;
		hardLevelOpenLevel = Table.GetFuncOpenTableData((int)FuncOpenType.EN_FUNCOPEN_HARD_FIGHT);
		hardBtn.value = false;
		// Common.ResetScrollView is given the scroll panel, the grid and the value 2.
		Common.ResetScrollView(Panel.GetComponent<UIPanel>(), grid, 2);

		// Without this registration, none of the FB responses handled in UpdateProtocol would
		// refresh the screen.
		ProtocolMessage.GetInstance().Register(this.gameObject, new UpdateProtocol(this.UpdateProtocol));
		
		UIEventListener.Get(obtainDimObj1).onClick = ObtainDim;
		UIEventListener.Get(obtainDimObj2).onClick = ObtainDim;
		UIEventListener.Get(obtainDimObj3).onClick = ObtainDim;
		
		expLabel.text = Common.GetEXPString();
		// Simplified and traditional Chinese get their own sprites. Every other language falls
		// back to the English sprite.
		if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN))
		{
			saodangCompleteSprite.spriteName = "saodangwancheng";
		}
		else if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN))
		{
			saodangCompleteSprite.spriteName = "saodangwancheng(fan)";
		}
		else
		{
			saodangCompleteSprite.spriteName = "saodangwancheng(En)";
		}
	}
	
	//¹Ø±ÕÉ¨µ´½çÃæ
	public void CloseSaoDang(){
		saoDangAnchor.SetActive(false);
	}
	
	//ÏÔÊ¾¹ºÂòÌåÁ¦½çÃæ£¨ºÍÆäÏàÓ¦²Ù×÷£©
	public void ShowBuyFightTimeAnthor(int reserveBuyTimes, int levelID){
		if(reserveBuyTimes > 0){
			buyFightTimeAnthor.SetActive(true);
			buyFightTimeAnthor.GetComponent<BuyLevelFightTime>().Refresh(100, reserveBuyTimes, levelID);
		}
		else{
			Message.ShowMessage(GameLangrage.GetCharactor("258"));
		}
	}
	
	//ÏÔÊ¾É¨µ´½çÃæ
	public void OpenSaoDang() {
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		
		int openGradeSaoDang = Table.GetFuncOpenTableData((int)FuncOpenType.EN_FUNCOPEN_SAODANG);		
		if (GameData.GetInstance().Level < openGradeSaoDang)
		{
			Message.ShowMessage(string.Format(GameLangrage.GetCharactor("560"), openGradeSaoDang));
			return;
		}
		
		int selectLevelID = 0;
		if(selectNormal){
			selectLevelID = selectNormalLevelID;
		}
		else{
			selectLevelID = selectHardLevelID;
		}
		for(int i = 0; i < LevelTableRecordList.Count; i++){
			if(LevelTableRecordList[i].LevelID.Equals(selectLevelID)){
				LevelInfo levelInfo = LevelData.GetInstance().GetLevelInfo(LevelTableRecordList[i].SectionID, selectLevelID,
				                                                           LevelTableRecordList[i].LevelType);
				if (levelInfo.reserveFightCount <= 0)
				{
					ShowBuyFightTimeAnthor(levelInfo.reserveBuyFightCount, selectLevelID);
				}
				else if (levelInfo.starCount < 3) {
					Message.ShowMessage(GameLangrage.GetCharactor("334"));
				}
				else {
					saoDangAnchor.SetActive(true);
					// The index within the chapter gives names like "3-5 Name" for section 3,
					// level 5. The sprite label below uses the same text without the space.
					int levelIndex = LevelData.GetInstance().GetLevelIndex(LevelTableRecordList[i].LevelType, LevelTableRecordList[i].SectionID, LevelTableRecordList[i].LevelID);
					saodangLevelName.text = LevelTableRecordList[i].SectionID.ToString() + "-" + levelIndex.ToString() + " " + LevelTableRecordList[i].LevelName;
					saodangSpriteLevelName.text = LevelTableRecordList[i].SectionID.ToString() + "-" + levelIndex.ToString() + LevelTableRecordList[i].LevelName;
					//¼ÆËã¼´½«É¨µ´µÄ´ÎÊý
					if(levelInfo != null){
						if(levelInfo.starCount == 1){
							saodangSpriteStar1.spriteName = "star";
							saodangSpriteStar2.spriteName = "star_huidi";
							saodangSpriteStar3.spriteName = "star_huidi";
						}
						else if(levelInfo.starCount == 2){
							saodangSpriteStar1.spriteName = "star";
							saodangSpriteStar2.spriteName = "star";
							saodangSpriteStar3.spriteName = "star_huidi";
						}
						else{
							saodangSpriteStar1.spriteName = "star";
							saodangSpriteStar2.spriteName = "star";
							saodangSpriteStar3.spriteName = "star";
						}
						// Seeds the counter that SetSaoDangAwardList decrements when each wipe
						// response arrives.
						saodangLevelReserveTimes = levelInfo.reserveFightCount;
						reserveFightCount = levelInfo.reserveFightCount;
						saodangFightCount.text = reserveFightCount + "/" + LevelTableRecordList[i].FightCount;
					}
					else{
						reserveFightCount = LevelTableRecordList[i].FightCount;
						saodangFightCount.text = reserveFightCount + "/" + reserveFightCount;
					}
					
					// Caps the displayed candidate count. For example, 14 remaining fights become
					// 10 here.
					if(reserveFightCount > 10){
					    reserveFightCount = 10;
					}
					//ÉèÖÃ°´Å¥ÐÅÏ¢
					if(LevelTableRecordList[i].LevelType == (int)LevelType.LEVELTYPE_NORMAL)
						levelSaoDangCount.text = string.Format(GameLangrage.GetCharactor("173"), 10);
					else
						levelSaoDangCount.text = string.Format(GameLangrage.GetCharactor("173"), 3);
					
					saoDangOilCost.text = LevelTableRecordList[i].OilCost.ToString();
					// Stores the per-run cost that both SaoDang request methods check against the
					// player's Oil.
					selectLevelOilCost = LevelTableRecordList[i].OilCost;
					saodangSprite.spriteName = LevelTableRecordList[i].LevelIcon;
				}
				break;
			}
		}
	}
	
	//É¨µ´Ò»´Î
	public void SaoDangOneTime(){
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		
		int selectLevelID = 0;
		int selectChapterID = 0;
		int levelType = 0;
		if(selectNormal){
			selectLevelID = selectNormalLevelID;
			selectChapterID = normalSelectChapter;
			LevelData.GetInstance().FightLevelID = selectNormalLevelID;
			LevelData.GetInstance().NormalSelectChapterID = normalSelectChapter;
			levelType = (int)LevelType.LEVELTYPE_NORMAL;
		}
		else{
			selectLevelID = selectHardLevelID;
			selectChapterID = hardSelectChapter;
			LevelData.GetInstance().FightLevelID = selectHardLevelID;
			LevelData.GetInstance().HardSelectChapterID = hardSelectChapter;
			levelType = (int)LevelType.LEVELTYPE_DYNAMIC;
		}
		LevelInfo levelInfo = LevelData.GetInstance().GetLevelInfo(selectChapterID, selectLevelID,
		                                                           levelType);
		reserveFightCount = levelInfo.reserveFightCount;
		if(reserveFightCount <= 0){
			ShowBuyFightTimeAnthor(levelInfo.reserveBuyFightCount, selectLevelID);
		}
		else if(GameData.GetInstance().Oil < selectLevelOilCost){
			MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYOIL, 0);
		}
		else{
			for(int i = 0; i < LevelTableRecordList.Count; i++){
				if(LevelTableRecordList[i].LevelID.Equals(selectLevelID)){
					// Common.ShowConnectUI(true, false) is raised before each server request in
					// this class. The FBInfoResponse branch of UpdateProtocol lowers it with
					// (false, false).
					Common.ShowConnectUI(true, false);
					LevelData.GetInstance().FightLevelID = selectLevelID;
					GameServerNetProcess.GetInstance().SendFBWipeRequest(levelInfo.FID, 1);
					// Makes SaoDangAgain repeat a single run and selects the single-run continue
					// label.
					isSaoDangOneTime = true;
					break;
				}
			}
		}
	}
	
	//¹Ø±Õ¹ºÂòÌåÁ¦½çÃæ
	public void CloseBuyFightTimeAnthor(){
		AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
		
		buyFightTimeAnthor.SetActive(false);
	}
	
	//É¨µ´Ê®´Î
	public void SaoDangNTime(){
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		
		int selectLevelID = 0;
		int selectChapterID = 0;
		int levelType = 0;
		if(selectNormal){
			selectLevelID = selectNormalLevelID;
			selectChapterID = normalSelectChapter;
			reserveFightCount = (int)SaodangMaxCount.MAXCOUNT;
			levelType = (int)LevelType.LEVELTYPE_NORMAL;
		}
		else{
			selectLevelID = selectHardLevelID;
			selectChapterID = hardSelectChapter;
			reserveFightCount = (int)SaodangHardMaxCount.MAXCOUNT;
			levelType = (int)LevelType.LEVELTYPE_DYNAMIC;
		}
		LevelInfo levelInfo = LevelData.GetInstance().GetLevelInfo(selectChapterID, selectLevelID,
		                                                           levelType);
		if(levelInfo.reserveFightCount < reserveFightCount){
			ShowBuyFightTimeAnthor(levelInfo.reserveBuyFightCount, selectLevelID);
		}
		else if(GameData.GetInstance().Oil < (reserveFightCount * selectLevelOilCost)){
			MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYOIL, 0);
		}
		else{
			for(int i = 0; i < LevelTableRecordList.Count; i++){
				if(LevelTableRecordList[i].LevelID.Equals(selectLevelID)){
					Common.ShowConnectUI(true, false);
					LevelData.GetInstance().FightLevelID = selectLevelID;
					// reserveFightCount here is the MAXCOUNT value set above, not the level's
					// remaining fights.
					GameServerNetProcess.GetInstance().SendFBWipeRequest(levelInfo.FID, reserveFightCount);
					isSaoDangOneTime = false;
					break;
				}
			}
		}
	}
	
	//ÔÙÕ¶Ò»´Î
	public void SaoDangAgain(){
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		
		if(isSaoDangOneTime){
			SaoDangOneTime();
		}
		else{
			SaoDangNTime();
		}
	}
	
	/// <summary>
	/// Copies the mode stored in LevelData so that a following UpdateUI rebuilds the mode the
	/// player last used.
	/// </summary>
	public void SetSelectNormal()
	{
		selectNormal = LevelData.GetInstance().SelectNormalLevel;
	}
	
	/// <summary>
	/// Local running count of fights left for the level shown in the SaoDang panel. It is set in
	/// OpenSaoDang and lowered here by each response.
	/// </summary>
	private int saodangLevelReserveTimes = 0;
	
	/// <summary>
	/// Coroutine that shows a wipe result. It subtracts the response count from the running total;
	/// for example, 10 left with a count of 3 shows 7/count. It then destroys the old reward rows,
	/// waits a frame, opens the result popup, and clones one numbered row per reward. count is the
	/// table FightCount that UpdateProtocol passes in. With a null reward list, the popup opens
	/// with no rows.
	/// </summary>
	public IEnumerator SetSaoDangAwardList(FBWipeResponse fbWipeResponse, int count, int needSaoDangPoint){
		saodangLevelReserveTimes -= fbWipeResponse.count;
		fightCount.text = string.Format ("[FFD781]{0}[-]{1}/{2}", GameLangrage.GetCharactor("163"), saodangLevelReserveTimes, count);
		saodangFightCount.text = saodangLevelReserveTimes + "/" + count;
		
		for(int i = 0; i < saodangAwardItemlist.Count; i++){
			Destroy(saodangAwardItemlist[i]);
			saodangAwardItemlist[i] = null;
		}
		saodangAwardItemlist.Clear();
		// Unity destroys objects at the end of the frame, so waiting one frame keeps the old rows
		// out of the grid layout.
		yield return 1;
		
		saoDangCompleteAnchor.SetActive(true);
		if(isSaoDangOneTime){
			continueRaidLabel.text = GameLangrage.GetCharactor("172");
		}
		else{
			continueRaidLabel.text = levelSaoDangCount.text;
		}
		if(fbWipeResponse.rewards != null){
			for(int i = 0; i < fbWipeResponse.rewards.Count; i++){
				GameObject awardItem = ResourceLoadManage.GetInstance().CloneResource(SAODANGAWARDITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
				// Rows are numbered from 1 in reward order.
				awardItem.GetComponent<SaoDangAward>().UpdateAward(i + 1, fbWipeResponse.rewards[i]);
				awardItem.transform.parent = saodanggrid.gameObject.transform;
				awardItem.transform.localScale = Vector3.one;
				saodangAwardItemlist.Add(awardItem);
			}
			Common.SetPanelFillRange(saodangpanel, saodanggrid, 1, fbWipeResponse.rewards.Count, false);
		}
		// Reposition lays out the new rows, and ResetPosition moves the scroll view back to its
		// start.
		saodanggrid.Reposition();
		saodangScaleView.ResetPosition();
	}
	
	/// <summary>
	/// Resets the scroll view before hiding the popup, so the next result opens at the top.
	/// </summary>
	public void CloseSaoDangComplete(){
		AudioManager.GetInstance().PlayCancel(MainUI.GetInstance().mainScene.audioEffectSource);
		
		saodangScaleView.ResetPosition();
		saoDangCompleteAnchor.SetActive(false);
	}
	
	//¸üÐÂUI
	public void UpdateUI() {
		if(selectNormal){
			normalSelectChapter = LevelData.GetInstance().NormalSelectChapterID;
			hardBtn.value = false;
			normalBtn.value = true;
			Refresh();
		}
		else{
			hardSelectChapter = LevelData.GetInstance().HardSelectChapterID;
			normalBtn.value = false;
			hardBtn.value = true;
			LevelData.GetInstance().SelectNormalLevel = false;
			Refresh();
		}
	}
	
	//Ñ¡Ôñ°´Å¥¶¯»­
	public void SelectNormal(){
		if(!selectNormal){
			selectNormal = true;
			LevelData.GetInstance().SelectNormalLevel = true;
			Panel.GetComponent<UIScrollView>().DisableSpring();
			Panel.GetComponent<UIScrollView>().ResetPosition();
			UpdateUI();
		}
	}
	
	//Ñ¡Ôñ°´Å¥¶¯»­
	public void SelectHard(){        
		if(selectNormal){
			if (GameData.GetInstance().Level < hardLevelOpenLevel) {

				if (GameLangrage.languageType == GameLangrage.LanguageType.ENGLISH)
				{
					Message.ShowMessage(string.Format(GameLangrage.GetCharactor("260"), hardLevelOpenLevel));
				}
				else
				{
					Message.ShowMessage(GameLangrage.GetCharactor("260") + hardLevelOpenLevel.ToString() + GameLangrage.GetCharactor("261") + GameLangrage.GetCharactor("262"));
				}
				normalBtn.value = true;
				hardBtn.value = false;
			}else if(LevelData.GetInstance().HardSelectChapterID == 0){
				Message.ShowMessage(GameLangrage.GetCharactor("443"));
				normalBtn.value = true;
				hardBtn.value = false;
			}
			else{
				selectNormal = false;
				LevelData.GetInstance().SelectNormalLevel = false;
				Panel.GetComponent<UIScrollView>().DisableSpring();
				Panel.GetComponent<UIScrollView>().ResetPosition();
				UpdateUI();
			}
		}
	}
	
	/// <summary>
	/// Returns true only when at least one hard chapter is unlocked (GetMaxSection is not 0). When
	/// none is unlocked it returns false. It shows the level message if the player level is too
	/// low, or the no-chapter message if no hard chapter is selected; if neither holds, it shows
	/// nothing.
	/// </summary>
	public bool CanGoChaper() {
		
		int Level = LevelData.GetInstance().GetMaxSection((int)LevelType.LEVELTYPE_DYNAMIC);
		if (Level == 0)
		{
			if (GameData.GetInstance().Level < hardLevelOpenLevel)
			{
				if (GameLangrage.languageType == GameLangrage.LanguageType.ENGLISH)
				{
					Message.ShowMessage(string.Format(GameLangrage.GetCharactor("260"), hardLevelOpenLevel));
				}
				else
				{
					Message.ShowMessage(GameLangrage.GetCharactor("260") + hardLevelOpenLevel.ToString() + GameLangrage.GetCharactor("261") + GameLangrage.GetCharactor("262"));
				}
			}
			else if(LevelData.GetInstance().HardSelectChapterID == 0)
			{
				Message.ShowMessage(GameLangrage.GetCharactor("443"));
			}

			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Jumps to a chapter. type 1 uses the normal section maximum and type 2 the hard one, and
	/// other types do nothing. A requested section above the maximum is clamped; for example, 8
	/// with a maximum of 5 becomes 5. If LevelData has no level info for that section, the method
	/// requests it and returns, and the FBInfoResponse then triggers Refresh(true). Otherwise it
	/// refreshes right away.
	/// </summary>
	public void GotoChaper(int sectionID,int type)
	{
		int temp = 0;
		
		if(type == 1){
			if(LevelData.GetInstance().GetMaxSection((int)LevelType.LEVELTYPE_NORMAL) < sectionID){
				temp = LevelData.GetInstance().GetMaxSection((int)LevelType.LEVELTYPE_NORMAL);
			}
			else{
				temp = sectionID;
			}
			normalSelectChapter = temp;
			if(!LevelData.GetInstance().HasSectionLevelInfo(temp, type)){
				Common.ShowConnectUI(true, false);
				GameServerNetProcess.GetInstance().SendFBInfoRequest(temp, type);
				// Set together with every FBInfoRequest in this class.
				LevelData.GetInstance().NeedRefreshLevelPanel = true;
				return;
			}
			Refresh(true);
			// The chosen chapter is written to LevelData only on this cached path. On the request
			// path, only the local field has changed.
			LevelData.GetInstance().NormalSelectChapterID = normalSelectChapter;
		}else if(type == 2){
			int Section = LevelData.GetInstance().GetMaxSection((int)LevelType.LEVELTYPE_DYNAMIC);
			if(Section < sectionID){
				temp = LevelData.GetInstance().GetMaxSection((int)LevelType.LEVELTYPE_DYNAMIC);
			}
			else{
				temp = sectionID;
			}
			hardSelectChapter = temp;
			if(!LevelData.GetInstance().HasSectionLevelInfo(temp, type)){
				Common.ShowConnectUI(true, false);
				GameServerNetProcess.GetInstance().SendFBInfoRequest(temp, type);
				LevelData.GetInstance().NeedRefreshLevelPanel = true;
				return;
			}
			Refresh(true);
			LevelData.GetInstance().HardSelectChapterID = hardSelectChapter;
		}
	}
	
	//ÏÂÒ»Õ 
	public void NextChapter() {
		if (MainUI.GetInstance().mainScene.CanShowPanel())
		{    		
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
    	
			if(selectNormal){
				normalSelectChapter++;
				if(!LevelData.GetInstance().HasSectionLevelInfo(normalSelectChapter, (int)LevelType.LEVELTYPE_NORMAL)){
					Common.ShowConnectUI(true, false);
					GameServerNetProcess.GetInstance().SendFBInfoRequest(normalSelectChapter, (int)LevelType.LEVELTYPE_NORMAL);
					LevelData.GetInstance().NeedRefreshLevelPanel = true;
					return;
				}

				LevelData.GetInstance().NormalSelectChapterID = normalSelectChapter;
			}
			else{
				hardSelectChapter++;
				if(!LevelData.GetInstance().HasSectionLevelInfo(hardSelectChapter, (int)LevelType.LEVELTYPE_DYNAMIC)){
					Common.ShowConnectUI(true, false);
					GameServerNetProcess.GetInstance().SendFBInfoRequest(hardSelectChapter, (int)LevelType.LEVELTYPE_DYNAMIC);
					LevelData.GetInstance().NeedRefreshLevelPanel = true;
					return;
				}
				LevelData.GetInstance().HardSelectChapterID = hardSelectChapter;
			}
			Refresh(true);
		}
    }
    
	//ÉÏÒ»Õ 
	public void ForeChapter() {
		if (MainUI.GetInstance().mainScene.CanShowPanel())
    	{
			AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
    	
			if(selectNormal){
    			normalSelectChapter--;
				if(!LevelData.GetInstance().HasSectionLevelInfo(normalSelectChapter, (int)LevelType.LEVELTYPE_NORMAL)){
					Common.ShowConnectUI(true, false);
					LevelData.GetInstance().NeedRefreshLevelPanel = true;
					GameServerNetProcess.GetInstance().SendFBInfoRequest(normalSelectChapter, (int)LevelType.LEVELTYPE_NORMAL);
					return;
				}
				LevelData.GetInstance().NormalSelectChapterID = normalSelectChapter;
			}
			else{
    			hardSelectChapter--;
				if(!LevelData.GetInstance().HasSectionLevelInfo(hardSelectChapter, (int)LevelType.LEVELTYPE_DYNAMIC)){
					Common.ShowConnectUI(true, false);
					LevelData.GetInstance().NeedRefreshLevelPanel = true;
					GameServerNetProcess.GetInstance().SendFBInfoRequest(hardSelectChapter, (int)LevelType.LEVELTYPE_DYNAMIC);
					return;
				}
				LevelData.GetInstance().HardSelectChapterID = hardSelectChapter;
			}
    		Refresh(true);
    	}
	}        
	
	/// <summary>
	/// Claims a chapter star reward tier for the clicked object. The tier comes from its name: D1,
	/// D2, and anything else for the third. A tier whose claimed label is active only shows a
	/// message. Otherwise the chapter's star count is compared with the threshold parsed from the
	/// label; for example, 12 stars against a need of 15 shows a message with 15 and the reward
	/// amount, while 15 or more sends FBGetStarRewardRequest for the current mode and chapter.
	/// </summary>
	public void ObtainDim(GameObject obj){
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		
		//»ñÈ¡×îÐÂ¸üÐÂÊý¾Ý
		int obtainDimLevel = 0;
		if (selectNormal)
		{
			obtainDimLevel = LevelData.GetInstance().GetChapterStarCount((int)LevelType.LEVELTYPE_NORMAL, normalSelectChapter);//»ñÈ¡Ç°¶ËÊý¾Ý
		}
		else
		{
			obtainDimLevel = LevelData.GetInstance().GetChapterStarCount((int)LevelType.LEVELTYPE_DYNAMIC, hardSelectChapter);//»ñÈ¡Ç°¶ËÊý¾Ý
		}
		
		if (obj.name.Equals("D1"))
		{
			if (obtainDimLabelObjList[0].activeSelf)
			{
				//ÒÑÁìÈ¡
				Message.ShowMessage(GameLangrage.GetCharactor("608"));
			}
			else
			{
				// This relies on UpdateObtainDimInfo having written a plain integer into the
				// label. int.Parse throws on anything else.
				if (obtainDimLevel >= int.Parse(needStarCountLabel1.text))
				{
					Common.ShowConnectUI(true, false);
					if (selectNormal)
					{
						GameServerNetProcess.GetInstance().SendFBGetStarRewardRequest(normalSelectChapter, (int)LevelType.LEVELTYPE_NORMAL, (int)ObtainDimLevel.OBTAINDIMLEVEL_FIRST);
					}
					else
					{
						GameServerNetProcess.GetInstance().SendFBGetStarRewardRequest(hardSelectChapter, (int)LevelType.LEVELTYPE_DYNAMIC, (int)ObtainDimLevel.OBTAINDIMLEVEL_FIRST);
					}
				}
				else//²»»ñÈ¡
				{
					Message.ShowMessage(string.Format(GameLangrage.GetCharactor("609"), int.Parse(needStarCountLabel1.text), int.Parse(obtainDimNumberLabel1.text)));
					return;
				}
			}
		}
		else if (obj.name.Equals("D2"))
		{
			if (obtainDimLabelObjList[1].activeSelf)
			{
				//ÒÑ»ñÈ¡
				Message.ShowMessage(GameLangrage.GetCharactor("608"));
			}
			else
			{
				if (obtainDimLevel >= int.Parse(needStarCountLabel2.text))
				{
					Common.ShowConnectUI(true, false);
					if (selectNormal)
					{
						GameServerNetProcess.GetInstance().SendFBGetStarRewardRequest(normalSelectChapter, (int)LevelType.LEVELTYPE_NORMAL, (int)ObtainDimLevel.OBTAINDIMLEVEL_SECOND);
					}
					else
					{
						GameServerNetProcess.GetInstance().SendFBGetStarRewardRequest(hardSelectChapter, (int)LevelType.LEVELTYPE_DYNAMIC, (int)ObtainDimLevel.OBTAINDIMLEVEL_SECOND);
					}
				}
				else//²»»ñÈ¡
				{
					Message.ShowMessage(string.Format(GameLangrage.GetCharactor("609"), int.Parse(needStarCountLabel2.text), int.Parse(obtainDimNumberLabel2.text)));
					return;
				}
			}
		}
		else
		{
			if (obtainDimLabelObjList[2].activeSelf)
			{
				//ÒÑ»ñÈ¡
				Message.ShowMessage(GameLangrage.GetCharactor("608"));
			}
			else
			{
				if (obtainDimLevel >= int.Parse(needStarCountLabel3.text))
				{
					Common.ShowConnectUI(true, false);
					if (selectNormal)
					{
						GameServerNetProcess.GetInstance().SendFBGetStarRewardRequest(normalSelectChapter, (int)LevelType.LEVELTYPE_NORMAL, (int)ObtainDimLevel.OBTAINDIMLEVEL_THIRD);
					}
					else
					{
						GameServerNetProcess.GetInstance().SendFBGetStarRewardRequest(hardSelectChapter, (int)LevelType.LEVELTYPE_DYNAMIC, (int)ObtainDimLevel.OBTAINDIMLEVEL_THIRD);
					}
				}
				else//²»»ñÈ¡
				{
					Message.ShowMessage(string.Format(GameLangrage.GetCharactor("609"), int.Parse(needStarCountLabel3.text), int.Parse(obtainDimNumberLabel3.text)));
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the three star reward tiers for the current chapter. Amounts and thresholds come
	/// from the chapter award table, and every tier is reset to unclaimed. Tiers listed in the
	/// section info are marked claimed, then sprite colours and effects follow the star count. The
	/// colour branches assume awardStar1 ≤ awardStar2 ≤ awardStar3.
	/// </summary>
	private void UpdateObtainDimInfo(){
		int starCount = 0;
		List<DataTableData> dataTableList = null;
		SectionInfo sectionInfo = null;
		ChapterAward chapterAward;
		//»ñÈ¡Ç°¶ËÐÇ¼¶Êý¾Ý
		if (selectNormal)
		{
			starCount = LevelData.GetInstance().GetLevelStarCount((int)LevelType.LEVELTYPE_NORMAL, normalSelectChapter);//»ñÈ¡Ç°¶ËÊý¾Ý
			chapterAward = Table.GetAwardResCount((int)ChapterAwardType.CHAPTER_AWARD_TYPE_NORMAL, normalSelectChapter);//»ñÈ¡±í¸ñÊý¾Ý
			sectionInfo = LevelData.GetInstance().GetSection((int)LevelType.LEVELTYPE_NORMAL, normalSelectChapter);//»ñÈ¡Ç°¶Ë¸ù¾ÝÕÂ½Ú»ñÈ¡·¢·ÅÈÎÎñ
		}
		else
		{
			starCount = LevelData.GetInstance().GetLevelStarCount((int)LevelType.LEVELTYPE_DYNAMIC, hardSelectChapter);//»ñÈ¡Ç°¶ËÊý¾Ý
			chapterAward = Table.GetAwardResCount((int)ChapterAwardType.CHAPTER_AWARD_TYPE_HARD, hardSelectChapter);//»ñÈ¡±í¸ñÊý¾Ý
			sectionInfo = LevelData.GetInstance().GetSection((int)LevelType.LEVELTYPE_DYNAMIC, hardSelectChapter);//»ñÈ¡Ç°¶Ë¸ù¾ÝÕÂ½Ú»ñÈ¡·¢·ÅÈÎÎñ
		}
		
		obtainDimNumberLabel1.text = chapterAward.awardNumber1.ToString();//·¢·ÅÊýÁ¿
		obtainDimNumberLabel2.text = chapterAward.awardNumber2.ToString();//·¢·ÅÊýÁ¿
		obtainDimNumberLabel3.text = chapterAward.awardNumber3.ToString();//·¢·ÅÊýÁ¿
		
		needStarCountLabel1.text = chapterAward.awardStar1.ToString();//ÐèÒªµÄÐÇ¼¶
		needStarCountLabel2.text = chapterAward.awardStar2.ToString();//ÐèÒªµÄÐÇ¼¶
		needStarCountLabel3.text = chapterAward.awardStar3.ToString();//ÐèÒªµÄÐÇ¼¶

        
		//³õÊ¼»¯UI,ÉèÖÃ³É¶¼Ã»»ñÈ¡×´Ì¬
		for (int i = 0; i < obtainDimLabelObjList.Count; i++)
		{
			obtainDimLabelObjList[i].SetActive(false);
			needStarObjList[i].SetActive(true);
			effectList[i].SetActive(true);
		}
		//²éÕÒÀÛ¼Æ»ñµÃË­
		if (sectionInfo != null)
		{
			// Values in obtainDimList are 1-based tier numbers, so tier 1 marks index 0.
			for (int i = 0; i < sectionInfo.obtainDimList.Count; i++)
			{
				obtainDimLabelObjList[sectionInfo.obtainDimList[i] - 1].SetActive(true);
				needStarObjList[sectionInfo.obtainDimList[i] - 1].SetActive(false);
				effectList[sectionInfo.obtainDimList[i] - 1].SetActive(false);
			}
		}
		
		//ÉèÖÃ¹ýÆøÅÝµÄÏÔÊ¾
		if (starCount >= chapterAward.awardStar1 && starCount < chapterAward.awardStar2)
		{
			obtainDimSprite1.color = Color.white;
			obtainDimSprite2.color = Color.black;
			obtainDimSprite3.color = Color.black;

			effectList[1].SetActive(false);
			effectList[2].SetActive(false);
		}
		else if (starCount >= chapterAward.awardStar2 && starCount < chapterAward.awardStar3)
		{
			obtainDimSprite1.color = Color.white;
			obtainDimSprite2.color = Color.white;
			obtainDimSprite3.color = Color.black;

			effectList[2].SetActive(false);
		}
		else if (starCount >= chapterAward.awardStar3)
		{
			obtainDimSprite1.color = Color.white;
			obtainDimSprite2.color = Color.white;
			obtainDimSprite3.color = Color.white;
		}
		else
		{
			obtainDimSprite1.color = Color.black;
			obtainDimSprite2.color = Color.black;
			obtainDimSprite3.color = Color.black;

			effectList[0].SetActive(false);
			effectList[1].SetActive(false);
			effectList[2].SetActive(false);
		}
	}
	
	/// <summary>
	/// Rewrites the item's LevelName child as "section-index" plus the name with no space, and
	/// turns on the Star1..Star3 children up to starCount. A missing LevelInfo, or a star count
	/// outside 1–3, leaves the stars untouched.
	/// </summary>
	private void ResetLevelItemInfo(GameObject levelItem, int tableIndex, int levelIndex, int id){
		Common.GetChild(levelItem.transform, "LevelName", false).gameObject.GetComponent<UILabel>().text = (
			LevelTableRecordList[tableIndex].SectionID.ToString() + "-" + levelIndex.ToString() + LevelTableRecordList[tableIndex].LevelName);
		LevelInfo levelInfo = LevelData.GetInstance().GetLevelInfo(LevelTableRecordList[tableIndex].SectionID, id, 
		                                                           LevelTableRecordList[tableIndex].LevelType);
		if(levelInfo != null){
			if(levelInfo.starCount == 1){
				Common.GetChild(levelItem.transform, "Star1", false).gameObject.SetActive(true);
			}
			else if(levelInfo.starCount == 2){
				Common.GetChild(levelItem.transform, "Star1", false).gameObject.SetActive(true);
				Common.GetChild(levelItem.transform, "Star2", false).gameObject.SetActive(true);
			}
			else if(levelInfo.starCount == 3){
				Common.GetChild(levelItem.transform, "Star1", false).gameObject.SetActive(true);
				Common.GetChild(levelItem.transform, "Star2", false).gameObject.SetActive(true);
				Common.GetChild(levelItem.transform, "Star3", false).gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Same detail fill as SelectLevel, minus the sound and the hint slide. UpdateLevelItem uses it
	/// when rebuilding without needMove. The level ID is parsed from the item's GameObject name,
	/// which UpdateLevelItem sets to the LevelID. If no record matches, only the toggle and the
	/// selected ID are updated.
	/// </summary>
	private void SelectLevel2(GameObject levelItem){
		int levelID = System.Convert.ToInt32(levelItem.name);
		for(int i = 0; i < LevelTableRecordList.Count; i++){
			LevelTableRecord levelTableRecord = LevelTableRecordList[i];
			if(levelID.Equals(levelTableRecord.LevelID)){
				resetLevelBTNOBJ.SetActive(false);
				LevelInfo levelInfo = LevelData.GetInstance().GetLevelInfo(LevelTableRecordList[i].SectionID, levelID,
				                                                           LevelTableRecordList[i].LevelType);
				int levelIndex = LevelData.GetInstance().GetLevelIndex(LevelTableRecordList[i].LevelType, LevelTableRecordList[i].SectionID, LevelTableRecordList[i].LevelID);
				levelName.text = LevelTableRecordList[i].SectionID.ToString() + "-" + levelIndex.ToString() + " " + LevelTableRecordList[i].LevelName;
				levelDesc.text = LevelTableRecordList[i].LevelDesc;//mô tả
				oilCost.text = string.Format ("[FFD781]{0}[-]{1}", GameLangrage.GetCharactor("162"),LevelTableRecordList[i].OilCost);
				if (levelInfo != null)
				{
					fightCount.text = string.Format ("[FFD781]{0}[-]{1}/{2}", GameLangrage.GetCharactor("163"), levelInfo.reserveFightCount, LevelTableRecordList[i].FightCount);
					saoDangBtn.enabled = true;
					saoDangBtn.UpdateColor(true, true);
					// The reset button appears only for open hard levels with zero or fewer fights
					// left.
					if ((LevelTableRecordList[i].LevelType == (int)LevelType.LEVELTYPE_DYNAMIC) 
					    && (levelInfo.isOpen) 
					    && (levelInfo.reserveFightCount <= 0))
						resetLevelBTNOBJ.SetActive(true);
				}
				else
				{
					fightCount.text = string.Format ("[FFD781]{0}[-]{1}/{2}", GameLangrage.GetCharactor("163"), LevelTableRecordList[i].FightCount, LevelTableRecordList[i].FightCount);
					saoDangBtn.enabled = false;
					saoDangBtn.UpdateColor(false, true);
				}
				commandForce.text = string.Format ("[FFD781]{0}[-]{1}", GameLangrage.GetCharactor("164"), LevelTableRecordList[i].NeedForce);
				threestarsCondition.text = GameLangrage.GetCharactor("496");
				twostarsCondition.text = GameLangrage.GetCharactor("497");
				onestarsCondition.text = GameLangrage.GetCharactor("330");
				string itemListStr = LevelTableRecordList[i].ItemIDList;
				ShowLevelItems(itemListStr);
				// Once the level has at least one star, the exp label shows the Count of the first
				// row returned by Table.GetDataTableData(25, 1) instead of the level's own exp.
				if (levelInfo != null && levelInfo.starCount>0) {
					List<DataTableData> dList = Table.GetDataTableData(25,1);//É¨µ´µÄ¾­ÑéÌØÊâ×ö´¦Àí
					awardExpCount.text = dList[0].Count.ToString();
				}else{
					awardExpCount.text = levelInfo != null ? levelInfo.exp.ToString() : string.Empty;
				}
				awardGoldCount.text = levelInfo != null ? (levelInfo.gold*goldAdd).ToString() : string.Empty;
				SetStar(levelInfo != null ? levelInfo.starCount : 0);
				break;
			}
		}
		
		// Marks this item's toggle as the active one in its group.
		levelItem.GetComponent<UIToggle>().startsActive = true;		
		
		// Stores the choice per mode. OpenSaoDang, Fight and the SaoDang methods read these IDs.
		if(selectNormal){
			selectNormalLevelID = levelID;
		}
		else{
			selectHardLevelID = levelID;
		}
		
	}
	
	
	/// <summary>
	/// Resets all four icon slots to sprite "0" and clears registered tips, then fills slot i from
	/// item i of the parsed ID list. Slot i follows list position, so an item whose table ID comes
	/// back 0 leaves its slot at "0" and later items keep their own slots. Each filled sprite's
	/// GameObject is renamed to the item ID, and the tip is registered under that name.
	/// </summary>
	private void ShowLevelItems(string itemListStr){
		item1.spriteName = "0";
		item2.spriteName = "0";
		item3.spriteName = "0";
		item4.spriteName = "0";
		
		UISprite[] itemSpriteList = new UISprite[(int)ItemPartLength.LEVELLEN];
		itemSpriteList[0] = item1;
		itemSpriteList[1] = item2;
		itemSpriteList[2] = item3;
		itemSpriteList[3] = item4;
		
		Tips.GetInstance().Clear();

		List<int> itemList = Common.GetListIntData(itemListStr);
		if(itemList != null){
			for(int i = 0; i < itemList.Count; i++){
				ItemInfo itemInfo = new ItemInfo();
				Table.GetItemInfo(itemList[i], out itemInfo);
				if(itemInfo.ID != 0){
					itemSpriteList[i].spriteName = itemInfo.Icon.ToString();
					itemSpriteList[i].gameObject.name = itemList[i].ToString();
					Tips.GetInstance().Register(itemSpriteList[i].gameObject.name);
				}
			}
		}
	}
	
	//ÉèÖÃÐÇ¼¶
	private void SetStar(int starCount){
		if(starCount == 0){
			star1.spriteName = "star_huidi";
			star2.spriteName = "star_huidi";
			star3.spriteName = "star_huidi";
			star4.spriteName = "star_huidi";
			star5.spriteName = "star_huidi";
			star6.spriteName = "star_huidi";
		}
		else if(starCount == 1){
			star1.spriteName = "star";
			star2.spriteName = "star_huidi";
			star3.spriteName = "star_huidi";
			star4.spriteName = "star_huidi";
			star5.spriteName = "star_huidi";
			star6.spriteName = "star_huidi";
		}
		else if(starCount == 2){
			star1.spriteName = "star";
			star2.spriteName = "star";
			star3.spriteName = "star";
			star4.spriteName = "star_huidi";
			star5.spriteName = "star_huidi";
			star6.spriteName = "star_huidi";
		}
		else if(starCount == 3){
			star1.spriteName = "star";
			star2.spriteName = "star";
			star3.spriteName = "star";
			star4.spriteName = "star";
			star5.spriteName = "star";
			star6.spriteName = "star";
		}
	}
	
	//Ñ¡Ôñ¹Ø¿¨
	private void SelectLevel(GameObject levelItem) {
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		
		int levelID = System.Convert.ToInt32(levelItem.name);
		StartCoroutine(MoveLevelInfo());
		for(int i = 0; i < LevelTableRecordList.Count; i++){
			LevelTableRecord levelTableRecord = LevelTableRecordList[i];
			if(levelID.Equals(levelTableRecord.LevelID)) {
				resetLevelBTNOBJ.SetActive(false);
				LevelInfo levelInfo = LevelData.GetInstance().GetLevelInfo(LevelTableRecordList[i].SectionID, levelID,
				                                                           LevelTableRecordList[i].LevelType);
				int levelIndex = LevelData.GetInstance().GetLevelIndex(LevelTableRecordList[i].LevelType, LevelTableRecordList[i].SectionID, LevelTableRecordList[i].LevelID);
				levelName.text = LevelTableRecordList[i].SectionID.ToString() + "-" + levelIndex.ToString() + " " + LevelTableRecordList[i].LevelName;
				levelDesc.text = LevelTableRecordList[i].LevelDesc;//mô tả
				oilCost.text = string.Format ("[FFD781]{0}[-]{1}", GameLangrage.GetCharactor("162"),LevelTableRecordList[i].OilCost);
				if(levelInfo != null){
					fightCount.text = string.Format ("[FFD781]{0}[-]{1}/{2}", GameLangrage.GetCharactor("163"), levelInfo.reserveFightCount, LevelTableRecordList[i].FightCount);
					saoDangBtn.enabled = true;
					saoDangBtn.UpdateColor(true, true);
					if ((LevelTableRecordList[i].LevelType == (int)LevelType.LEVELTYPE_DYNAMIC) 
					    && (levelInfo.isOpen) 
					    && (levelInfo.reserveFightCount <= 0))
						resetLevelBTNOBJ.SetActive(true);
				}
				else{
					fightCount.text = string.Format ("[FFD781]{0}[-]{1}/{2}", GameLangrage.GetCharactor("163"), LevelTableRecordList[i].FightCount, LevelTableRecordList[i].FightCount);
					saoDangBtn.enabled = false;
					saoDangBtn.UpdateColor(false, true);
				}
				commandForce.text = string.Format ("[FFD781]{0}[-]{1}", GameLangrage.GetCharactor("164"), LevelTableRecordList[i].NeedForce);
				threestarsCondition.text = GameLangrage.GetCharactor("496");
				twostarsCondition.text = GameLangrage.GetCharactor("497");
				onestarsCondition.text = GameLangrage.GetCharactor("330");
				if (levelInfo != null && levelInfo.starCount>0) {
					List<DataTableData> dList = Table.GetDataTableData(25,1);
					awardExpCount.text = dList[0].Count.ToString();
				}else{
					awardExpCount.text = levelInfo != null ? levelInfo.exp.ToString() : string.Empty;
				}
				awardGoldCount.text = levelInfo != null ? (levelInfo.gold*goldAdd).ToString() : string.Empty;
				string itemListStr = LevelTableRecordList[i].ItemIDList;
				ShowLevelItems(itemListStr);
				SetStar(levelInfo != null ? levelInfo.starCount : 0);
				break;
			}
		}
		
		levelItem.GetComponent<UIToggle>().startsActive = true;		
		
		if(selectNormal){
			selectNormalLevelID = levelID;
		}
		else{
			selectHardLevelID = levelID;
		}
	}
	
	/// <summary>
	/// Coroutine that rebuilds the level grid for one mode. It updates the star reward tiers, moves
	/// Panel 10000 units aside, and waits. It then destroys the old items and waits again, so the
	/// deferred destroys finish before new items are added. One item is cloned per table record,
	/// open or locked, and a default level is selected. Finally it repositions the grid and shifts
	/// Panel back by 10000. needMove chooses SelectLevel (with the slide) or SelectLevel2 for that
	/// default.
	/// </summary>
	private IEnumerator UpdateLevelItem(int type, bool needMove=false){
		UpdateObtainDimInfo();
		
		//ÏÂÃæµÄÒÆ¶¯ÊÇÎªÁËÃâ³ýÔÚ ·´¸´ ÇÐ»»³¡¾°Ê±£¬×Ó¶ÔÏó¶¼·ÅÒÆ¶¯´ý grid¸üÐÂÍêÔÙÒÆ»ØÀ´
		Vector3 pos=Panel.localPosition;
		pos.x=pos.x+10000;
		Panel.localPosition=pos;
		yield return new WaitForSeconds(0.033f);
		
		//É¾³ý¾É°æ±¾µØÍ¼
		for(int i = 0; i < levelItemList.Count; i++){
			Destroy(levelItemList[i]);
			levelItemList[i]=null;
		}
		levelItemList.Clear();
		yield return new WaitForSeconds(0.033f);
		
		List<LevelInfo> levelInfoList = null;
		// LevelInfo entries are paired with table records by position, so both lists must be in
		// the same level order.
		if(type == (int)LevelType.LEVELTYPE_NORMAL){
			levelInfoList = LevelData.GetInstance().GetLevelInfoList(normalSelectChapter, type);
		}
		else{
			levelInfoList = LevelData.GetInstance().GetLevelInfoList(hardSelectChapter, type);
		}
		// isSelect becomes true at the level to select, and isSelected stops any later level from
		// also being selected.
		bool isSelect = false;
		bool isSelected = false;
		if(type == (int)LevelType.LEVELTYPE_NORMAL){
			for(int i = 0; i < LevelTableRecordList.Count; i++){
				int levelIndex = LevelData.GetInstance().GetLevelIndex(LevelTableRecordList[i].LevelType, LevelTableRecordList[i].SectionID, LevelTableRecordList[i].LevelID);
				// In normal mode, records beyond the LevelInfo list are skipped and get no item.
				if(i < levelInfoList.Count){
					GameObject levelItem;
					if(levelInfoList[i].isOpen){//ÒÑ¿ª·ÅLevel
						levelItem = ResourceLoadManage.GetInstance().CloneResource(LEVELPATH, Vector3.zero, Quaternion.identity) as GameObject;
						
						levelItem.name = LevelTableRecordList[i].LevelID.ToString();
						levelItem.GetComponent<LevelItem>().UpdateLevelItem(
							LevelTableRecordList[i].SectionID.ToString() + "-" + levelIndex.ToString() + " " + LevelTableRecordList[i].LevelName,
							levelInfoList[i].starCount,
							LevelTableRecordList[i].LevelIcon);
						levelItemList.Add(levelItem);
						
						UIEventListener.Get(levelItem).onClick = SelectLevel;
						
						// Auto-selection here runs only when LevelData already holds a normal
						// level choice (non-zero).
						if (LevelData.GetInstance().NormalSelectLevelID != 0)
						{
							
							// A saved choice that matches wins. Before any match, the last record,
							// or an open record followed by a locked one or by the end of the info
							// list, is taken. For example, with levels 1–4 open, level 5 locked
							// and no match yet, level 4 is selected.
							if (LevelTableRecordList[i].LevelID == LevelData.GetInstance().NormalSelectLevelID)
							{//¼ÇÂ¼ÉÏ´ÎÑ¡ÔñµÄLevel
								isSelect = true;
							}
							else if ( !isSelect )
							{//Ñ¡Ôñ×î½üµÄÒ»¸ö¹Ø¿¨
								if ( i == LevelTableRecordList.Count-1 )
								{
									isSelect = true;
									
								}else if ( i + 1 >= levelInfoList.Count || !levelInfoList[ i + 1 ].isOpen )
								{
									isSelect = true;
								}
							}
							if ( isSelect && !isSelected )
							{
								if (needMove)
								{
									SelectLevel(levelItem);	
								}
								else
								{
									SelectLevel2(levelItem);
								}
								Panel.localPosition = penalLocationPos;
								// The scroll target is pulled one step inward at the ends: the
								// last of 10 levels (i = 9) scrolls to 8, and the first scrolls to
								// 1.
								if (i == LevelTableRecordList.Count - 1) {
									Common.ScrollViewMove(Panel, grid, i - 1, 2);
								}
								else if (i == 0) {
									Common.ScrollViewMove(Panel, grid, i + 1, 2);
								}
								else {
									Common.ScrollViewMove(Panel, grid, i, 2);
								}
								isSelected = true;
							}
						}      
					}
					else{//Î´¿ª·ÅLevel
						levelItem = ResourceLoadManage.GetInstance().CloneResource(LEVELPATH2, Vector3.zero, Quaternion.identity) as GameObject;
						
						levelItem.name = LevelTableRecordList[i].LevelID.ToString();
						levelItem.GetComponent<LevelItem>().UpdateLevelItem(
							LevelTableRecordList[i].SectionID.ToString() + "-" + levelIndex.ToString() + " " + LevelTableRecordList[i].LevelName,
							0,
							LevelTableRecordList[i].LevelIcon);
						levelItemList.Add(levelItem);
						
						// A locked first level is still selected, so the details are never empty
						// when the whole chapter is locked.
						if (i == 0) {
							if (needMove)
							{
								SelectLevel(levelItem);
							}
							else
							{
								SelectLevel2(levelItem);
							}
							Panel.localPosition = penalLocationPos;
							Common.ScrollViewMove(Panel, grid, i + 1, 2);
						}
						UIEventListener.Get(levelItem).onClick = SelectLevel;
					}
					levelItem.transform.parent = grid.gameObject.transform;
					// Scales each new item like the rest of the screen, matching the cellHeight
					// scaling done in Awake.
					Common.AdjustScreenAspect(levelItem.transform);
					
					ResetLevelItemInfo(levelItem, i, levelIndex, LevelTableRecordList[i].LevelID);
				}
			}
			grid.Reposition();
		}
		else if(type == (int)LevelType.LEVELTYPE_DYNAMIC){
			bool firstLvl = true;
			for(int i = 0; i < LevelTableRecordList.Count; i++){
				int levelIndex = LevelData.GetInstance().GetLevelIndex(LevelTableRecordList[i].LevelType, LevelTableRecordList[i].SectionID, LevelTableRecordList[i].LevelID);
				GameObject levelItem;
				if(levelInfoList[i].isOpen){//ÒÑ¿ª·ÅLevel
					levelItem = ResourceLoadManage.GetInstance().CloneResource(LEVELPATH, Vector3.zero, Quaternion.identity) as GameObject;
					
					levelItem.name = LevelTableRecordList[i].LevelID.ToString();
					levelItem.GetComponent<LevelItem>().UpdateLevelItem(
						LevelTableRecordList[i].SectionID.ToString() + "-" + levelIndex.ToString() + " " + LevelTableRecordList[i].LevelName,
						levelInfoList[i].starCount,
						LevelTableRecordList[i].LevelIcon);
					levelItemList.Add(levelItem);
					
					// Hard-mode selection follows the same rules as normal mode, using
					// HardSelectLevelID.
					if (LevelData.GetInstance().HardSelectLevelID != 0 )
					{
						if (LevelTableRecordList[i].LevelID == LevelData.GetInstance().HardSelectLevelID)
						{
							isSelect = true;
						}
						else if ( !isSelect )
						{//Ñ¡Ôñ×î½üµÄÒ»¸ö¹Ø¿¨
							if ( i == LevelTableRecordList.Count-1 )
							{
								isSelect = true;
								
							}else if ( !levelInfoList[ i + 1 ].isOpen )
							{
								isSelect = true;
							}
						}
						if ( isSelect && !isSelected )
						{
							if (needMove)
							{
								SelectLevel(levelItem);	
							}
							else
							{
								SelectLevel2(levelItem);
							}
							Panel.localPosition = penalLocationPos;
							if (i == LevelTableRecordList.Count - 1) {
								Common.ScrollViewMove(Panel, grid, i - 1, 2);
							}
							else if (i == 0) {
								Common.ScrollViewMove(Panel, grid, i + 1, 2);
							}
							else {
								Common.ScrollViewMove(Panel, grid, i, 2);
							}
							isSelected = true;
						}
					}           
				}
				else{//Î´¿ª·ÅLevel
					levelItem = ResourceLoadManage.GetInstance().CloneResource(LEVELPATH2, Vector3.zero, Quaternion.identity) as GameObject;
					
					levelItem.name = LevelTableRecordList[i].LevelID.ToString();
					levelItem.GetComponent<LevelItem>().UpdateLevelItem(
						LevelTableRecordList[i].SectionID.ToString() + "-" + levelIndex.ToString() + " " + LevelTableRecordList[i].LevelName,
						0,
						LevelTableRecordList[i].LevelIcon);
					levelItemList.Add(levelItem);
					
					if (i == 0) {
						if (needMove)
						{
							SelectLevel(levelItem);
						}
						else
						{
							SelectLevel2(levelItem);
						}
						Panel.localPosition = penalLocationPos;
						Common.ScrollViewMove(Panel, grid, i + 1, 2);
						
					}
				}
				
				levelItem.transform.parent = grid.gameObject.transform;
				Common.AdjustScreenAspect(levelItem.transform);
				
				// In hard mode every item, open or locked, gets the SelectLevel click handler
				// after it is parented.
				UIEventListener.Get(levelItem).onClick = SelectLevel;
				
				ResetLevelItemInfo(levelItem, i, levelIndex, LevelTableRecordList[i].LevelID);
			}
			grid.Reposition();
		}	
		
		
		pos=Panel.localPosition;
		pos.x=pos.x-10000;
		Panel.localPosition=pos;
	}
	
	//³ö±ø¹¥´ò
	public void Fight(){
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		
		LevelTableRecord levelTableRecord;
		LevelInfo levelInfo;
		
		//¼ì²éÊÇ·ñÓÐÉÏÕóµÄ¶ÓÎé
		
		List<string> armyList = ArmyListData.GetInstance().GetSelectedArmyList();
		bool isHaveNoneArmy = true;
		bool isHavePeopleNumberExp = false;
		bool fullArmyNumber = true;
		bool notFullArmyNumber = false;
		
		// The out parameters overwrite the three initial flag values above.
		Common.GetArmyFightNumberInfo(out isHavePeopleNumberExp, out fullArmyNumber, out notFullArmyNumber);
		
		for (int i = 0; i < armyList.Count; i++)
		{
			if (armyList[i] != string.Empty)
			{
				isHaveNoneArmy = false;
				break;
			}
		}
		if (isHaveNoneArmy)
		{
			Message.ShowMessage(GameLangrage.GetCharactor("337"));
			return;
		}
		
		if(selectNormal){
			Table.GetLevelInfo(selectNormalLevelID, out levelTableRecord);
			levelInfo = LevelData.GetInstance().GetLevelInfo(levelTableRecord.SectionID, selectNormalLevelID,
			                                                 levelTableRecord.LevelType);
		}
		else{
			Table.GetLevelInfo(selectHardLevelID, out levelTableRecord);
			levelInfo = LevelData.GetInstance().GetLevelInfo(levelTableRecord.SectionID, selectHardLevelID,
			                                                 levelTableRecord.LevelType);
		}
		
		if(!levelInfo.isOpen){
			Message.ShowMessage(GameLangrage.GetCharactor("329"));
			return;
		}
		if(levelTableRecord.LevelID != 0){
			if(GameData.GetInstance().Oil < levelTableRecord.OilCost){
				MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYOIL, 0);
			}
			else{
				if(GameData.GetInstance().Level < levelTableRecord.PlayerLevel){
					Message.ShowMessage(GameLangrage.GetCharactor("333") + levelTableRecord.PlayerLevel.ToString() + GameLangrage.GetCharactor("261"));
					return;
				}
				if(levelInfo.reserveFightCount == 0){
					ShowBuyFightTimeAnthor(levelInfo.reserveBuyFightCount, levelInfo.levelID);
					return;
				}
				else{
					// A level with no stars yet is flagged as a new level in LevelData.
					if(levelInfo.starCount == 0){
						LevelData.GetInstance().FightNewLevel = true;
					}
					else{
						LevelData.GetInstance().FightNewLevel = false;
					}
					if(selectNormal){
						LevelData.GetInstance().FightLevelID = selectNormalLevelID;
						LevelData.GetInstance().NormalSelectChapterID = levelTableRecord.SectionID;
						LevelData.GetInstance().NormalSelectLevelID = selectNormalLevelID;
						LevelData.GetInstance().SelectNormalLevel = true;
					}
					else{
						LevelData.GetInstance().FightLevelID = selectHardLevelID;
						LevelData.GetInstance().HardSelectChapterID = levelTableRecord.SectionID;
						LevelData.GetInstance().HardSelectLevelID = selectHardLevelID;
						LevelData.GetInstance().SelectNormalLevel = false;
					}
				}
				
				// These boxes receive this GameObject and the method names ShowCampBuildingUI and
				// FightLevel. When none of the flags is set, FightLevel runs directly.
				if (fullArmyNumber)
				{
					MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, GameObject.Find("UICamera"), "ShowCampBuildingUI", this.gameObject, 
						GameLangrage.GetCharactor("410"), null, string.Empty, GameLangrage.GetCharactor("407"), string.Empty, SpeckalMessageBoxType.NULL);
				}
				else if (isHavePeopleNumberExp)
				{
					MessageBox.GetInstance().ShowMessageBoxFunc(GameObject.Find("UICamera"), "ShowCampBuildingUI", "FightLevel", this.gameObject, 
						GameLangrage.GetCharactor("407"), GameLangrage.GetCharactor("408"), GameLangrage.GetCharactor("409"));
				}
				else if (notFullArmyNumber)
				{
					MessageBox.GetInstance().ShowMessageBoxFunc(GameObject.Find("UICamera"), "ShowCampBuildingUI", "FightLevel", this.gameObject, 
						GameLangrage.GetCharactor("407"), GameLangrage.GetCharactor("408"), GameLangrage.GetCharactor("914"));
				}
				else 
				{
					this.FightLevel();
				}
			}
		}
	}

	/// <summary>
	/// Hides this panel and shows the main scene's rest anchor.
	/// </summary>
	public void ShowCampBuildingUI()
	{
		gameObject.SetActive(false);
		MainUI.GetInstance().mainScene.ShowRestAnchor();
	}
	
	/// <summary>
	/// Refused while PVPCenterData.CheckMyRoom is true. Otherwise it records the level panel as the
	/// open panel and requests monster info for the FID from LevelData, after Fight has stored the
	/// level and chapter there.
	/// </summary>
	public void FightLevel()
	{
		if (PVPCenterData.GetInstance().CheckMyRoom()){
			Message.ShowMessage(GameLangrage.GetCharactor("1473"));
			return;
		}
		Game.SetOpenPanel(Game.OpenPanelType.LevelPanel);
		Common.ShowConnectUI(true, false);
		GameServerNetProcess.GetInstance().SendFBMonsterInfoRequest(LevelData.GetInstance().GetFID());
	}
	
	/// <summary>
	/// Reloads the current chapter's records and rebuilds the screen. With needMove true the hint
	/// is hidden first, so SelectLevel's slide can bring it in. A chapter of 0 keeps the previous
	/// record list. In normal mode the header and grid rebuild only when records exist, while the
	/// hard branch reads LevelTableRecordList[0] directly.
	/// </summary>
	public void Refresh(bool needMove=false) {
		levelInfoHint.gameObject.SetActive(!needMove);
		
		if(selectNormal){
			if(normalSelectChapter != 0){
				Table.GetLevelList((int)LevelType.LEVELTYPE_NORMAL, normalSelectChapter, out LevelTableRecordList);
			}
			maxNormlChapter = LevelData.GetInstance().GetMaxSection((int)LevelType.LEVELTYPE_NORMAL);
			if(LevelTableRecordList.Count > 0){
				
				if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN) ||
					GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN)) 
				{
					chapterNumber.text = GameLangrage.GetCharactor("155") + normalSelectChapter.ToString() + GameLangrage.GetCharactor("156");
				} 
				else 
				{
					chapterNumber.text = string.Format("{0} {1}", GameLangrage.GetCharactor("156"), normalSelectChapter);
				}
				
				chapterName.text = LevelTableRecordList[0].SectionName;
				starsInfo.text = LevelData.GetInstance().GetChapterStarCount(1, normalSelectChapter).ToString() + "/" + (LevelTableRecordList.Count * 3).ToString();
				StartCoroutine(UpdateLevelItem((int)LevelType.LEVELTYPE_NORMAL, needMove));
			}
			
			
			// Navigation buttons: foreChapterBtn is hidden only on chapter 1, and nextChapterBtn
			// shows while the maximum is above the current chapter. For example, chapter 3 of 3
			// shows only the back button.
			if(normalSelectChapter == 1){
				foreChapterBtn.SetActive(false);
				if(maxNormlChapter > 1){
					nextChapterBtn.SetActive(true);
				}
				else{
					nextChapterBtn.SetActive(false);
				}
			}
			else{
				foreChapterBtn.SetActive(true);
				if(maxNormlChapter > normalSelectChapter){
					nextChapterBtn.SetActive(true);
				}
				else{
					nextChapterBtn.SetActive(false);
				}
			}
			
			normalBtn.value = true;
			hardBtn.value = false;
		}
		else{
			if(hardSelectChapter != 0){
				Table.GetLevelList((int)LevelType.LEVELTYPE_DYNAMIC, hardSelectChapter, out LevelTableRecordList);
			}
			maxHardChapter = LevelData.GetInstance().GetMaxSection((int)LevelType.LEVELTYPE_DYNAMIC);
			
			if (GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJFAN) ||
				GameLangrage.languageType.Equals(GameLangrage.LanguageType.CHANESEJIAN)) 
			{
				chapterNumber.text = GameLangrage.GetCharactor("155") + hardSelectChapter.ToString() + GameLangrage.GetCharactor("156");
			} 
			else 
			{
				chapterNumber.text = string.Format("{0} {1}", GameLangrage.GetCharactor("156"), hardSelectChapter);
			}
			
			chapterName.text = LevelTableRecordList[0].SectionName;
			starsInfo.text = LevelData.GetInstance().GetChapterStarCount(2, hardSelectChapter).ToString() + "/" + (LevelTableRecordList.Count * 3).ToString();
			StartCoroutine(UpdateLevelItem((int)LevelType.LEVELTYPE_DYNAMIC, needMove));
			
			if(hardSelectChapter == 1){
				foreChapterBtn.SetActive(false);
				if(maxHardChapter > 1){
					nextChapterBtn.SetActive(true);
				}
				else{
					nextChapterBtn.SetActive(false);
				}
			}
			else{
				foreChapterBtn.SetActive(true);
				if(maxHardChapter > hardSelectChapter){
					nextChapterBtn.SetActive(true);
				}
				else{
					nextChapterBtn.SetActive(false);
				}
			}
			
			normalBtn.value = false;
			hardBtn.value = true;
		}
	}
	
	/// <summary>
	/// Enables the main camera only when ShowLineUp2 reports that the lineup opened.
	/// </summary>
	public void OpenLineupAnthor(){
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		
		if(MainUI.GetInstance().mainScene.ShowLineUp2())
		{
			MainUI.GetInstance().mainScene.EnableMainCamera(true);
		}
	}
	
	/// <summary>
	/// Opens the reset popup for the selected hard level. Used resets are the VIP total minus
	/// remainResetTime; for example, a total of 5 with 3 remaining shows 2, and the price shown is
	/// GetResetPrice(2). With no resets left it shows a message instead.
	/// </summary>
	public void OpenResetLevelContainer()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		
		int selectLevelID = selectHardLevelID;
		for (int i = 0; i < LevelTableRecordList.Count; i++)
		{
			LevelTableRecord levelTableRecord = LevelTableRecordList[i];
			if (levelTableRecord.LevelID.Equals(selectLevelID))
			{
                LevelInfo levelInfo = LevelData.GetInstance().GetLevelInfo(LevelTableRecordList[i].SectionID, selectLevelID, LevelTableRecordList[i].LevelType);
				if (levelInfo.remainResetTime > 0)
				{
					resetLevelContainer.SetActive(true);
					resetTimesLabel.text = string.Format(GameLangrage.GetCharactor("1366"),
						VIPData.GetInstance().GetTotalResetTimes() - levelInfo.remainResetTime);
					resetPriceLabel.text = string.Format(GameLangrage.GetCharactor("1365"), 
						VIPData.GetInstance().GetResetPrice(VIPData.GetInstance().GetTotalResetTimes() - levelInfo.remainResetTime));
				}
				else
				{
					Message.ShowMessage(GameLangrage.GetCharactor("1367"));
				
				}
				
			}
		}
	}
	
	// ÖØÐÂÌôÕ½
	public void ResetLevel()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		
		int selectLevelID = selectHardLevelID;
		for (int i = 0; i < LevelTableRecordList.Count; i++)
		{
			LevelTableRecord levelTableRecord = LevelTableRecordList[i];
			if (levelTableRecord.LevelID.Equals(selectLevelID))
			{
                LevelInfo levelInfo = LevelData.GetInstance().GetLevelInfo(LevelTableRecordList[i].SectionID, selectLevelID, LevelTableRecordList[i].LevelType);
				
				int priceNeedDiamond = VIPData.GetInstance().GetResetPrice(VIPData.GetInstance().GetTotalResetTimes() - levelInfo.remainResetTime);
				if (GameData.GetInstance().Diamond >= priceNeedDiamond)
				{
					Common.ShowConnectUI(true, false);
					GameServerNetProcess.GetInstance().SendFBResetRequest(levelInfo.FID);
				}
				else
				{
					MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI, 0);
				}
				break;
				
			}
		}
		
	}
	
	/// <summary>
	/// Hides the reset popup without sending anything.
	/// </summary>
	public void CloseResetLevelContainer()
	{
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		resetLevelContainer.SetActive(false);
	}
	
	// ÖØÖÃÌôÕ½
	public void UpdateResetLevel()
	{
		int selectLevelID = selectHardLevelID;
		for (int i = 0; i < LevelTableRecordList.Count; i++)
		{
			LevelTableRecord levelTableRecord = LevelTableRecordList[i];
			if (levelTableRecord.LevelID.Equals(selectLevelID))
			{
                LevelInfo levelInfo = LevelData.GetInstance().GetLevelInfo(LevelTableRecordList[i].SectionID, selectLevelID, LevelTableRecordList[i].LevelType);        
				
				levelInfo.remainResetTime = LevelData.GetInstance().fbResetResponse.remainNumb;
				levelInfo.reserveFightCount = LevelData.GetInstance().fbResetResponse.fight_times;
				fightCount.text = string.Format ("[FFD781]{0}[-]{1}/{2}", GameLangrage.GetCharactor("163"), levelInfo.reserveFightCount, LevelTableRecordList[i].FightCount);
				
				break;
			}
		}
		resetLevelBTNOBJ.SetActive(false);
		resetLevelContainer.SetActive(false);
	}
	
	/// <summary>
	/// Passes straight to UserGride's GotoNextStage.
	/// </summary>
	public void GoToNextStage()
	{       
    	UserGride.GetInstance().GotoNextStage();
	
	}	
	
	/// <summary>
	/// Routes server responses registered in Start. Chapter info lowers the connect UI and
	/// refreshes with the slide. A wipe shows the reward popup, and for hard mode it also re-checks
	/// whether the reset button should show. A reset response shows a message and applies the new
	/// counts. A role info change redraws the star reward tiers. Any other command is ignored.
	/// </summary>
	public void UpdateProtocol(IMessageReflectiveParaInterface para) {
		switch (para.CMD) {
		case (int)CSProtoData.ProtocolCMD.FBInfoResponseCMD://ÆÕÍ¨£ºÏêÏ¸Êý¾Ý 
			Common.ShowConnectUI(false, false);
			Refresh(true);
			break;
		case (int)CSProtoData.ProtocolCMD.FBWipeResponseCMD://É¨µ´ 
			LevelTableRecord levelTableRecord;
			if(selectNormal){
				Table.GetLevelInfo(selectNormalLevelID, out levelTableRecord);
			}
			else{
				Table.GetLevelInfo(selectHardLevelID, out levelTableRecord);
				LevelInfo levelInfo = LevelData.GetInstance().GetLevelInfo(levelTableRecord.SectionID, levelTableRecord.LevelID, levelTableRecord.LevelType);
				
				if ((levelTableRecord.LevelType == (int)LevelType.LEVELTYPE_DYNAMIC) 
				    && (levelInfo.isOpen) 
				    && (levelInfo.reserveFightCount <= 0))
					resetLevelBTNOBJ.SetActive(true);
				
			}
		
			// The level's table FightCount becomes the denominator of the "left/max" fight labels.
			StartCoroutine(SetSaoDangAwardList(((LevelDataReflctive)para).fbWipeResponse, levelTableRecord.FightCount, levelTableRecord.NeedSaoDangPoint));//É¨µ´Ò»´Î½±Àø
			break;
		case (int)CSProtoData.ProtocolCMD.FBResetResponseCMD:
			Message.ShowMessage(GameLangrage.GetCharactor("1398"));
			UpdateResetLevel();
			break;
		case (int)CSProtoData.ProtocolCMD.UserRoleInfoChangeRequestCMD:
            UpdateObtainDimInfo();
			break;
		}
	}
}
