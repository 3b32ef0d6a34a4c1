/*
 * Fills a ladder battle result screen from the per-player entries of a fight, plus the reward
 * shown to the local player. SetData walks the entry list and sends each entry to the self side
 * when its pid matches the game's own Pid, and to the opponent side otherwise. Both sides show
 * portrait, VIP, level, name, server, rank icon, score change and a grid of cloned unit cards.
 * Only the self branch writes the new rank and ladder score into GameData and fills the reward
 * slots. OpenUI resets both scroll views and repositions the grids, so calling it after SetData
 * lays out the cards just cloned.
 */
using CSProtoData;
using System.Collections.Generic;
using UnityEngine;

public class TianTiFightWin : MonoBehaviour
{
		/// <summary>
		/// Resource path of the unit card prefab, cloned once per unit into either army grid.
		/// </summary>
		private const string ARMYITEMPATH = "Art/UI/Army/ArmyInfo8";
		public UISprite selfProtraitSprite;
		public UILabel selfVIPLabel;
		public UILabel selfLVLabel;
		public UILabel selfNameLabel;
		public UILabel selfServerLabel;

		public UISprite selfRankSprite;
		public UILabel selfAddPointLabel;

		public UIGrid selfArmysGrid;
		public UIScrollView selfArmyScrollView;
		public UIPanel selfArmyPanel;

		public UISprite otherProtraitSprite;
		public UILabel otherVIPLabel;
		public UILabel otherLVLabel;
		public UILabel otherNameLabel;
		public UILabel otherServerLabel;

		public UISprite otherRankSprite;
		public UILabel otherAddPointLabel;

		public UIGrid otherArmysGrid;
		public UIScrollView otherArmyScrollView;
		public UIPanel otherArmyPanel;

		public UILabel rankPointLabel;

		public UISprite fightResSprite;

		public List<UILabel> fightAwardItemNumberList;

		public List<UISprite> fightAwardItemSpriteList;

		/// <summary>
		/// Clones made by the last SetData for each side. They are kept so the next call can
		/// destroy them before building new ones, which stops cards from piling up when the screen
		/// is reused.
		/// </summary>
		private List<GameObject> selfArmyOBJs = new List<GameObject> ();
		private List<GameObject> OtherArmyOBJs = new List<GameObject> ();

		private void Awake ()
		{
				
		}

		private void Start ()
		{
		
		}

		private void Update ()
		{
		
		}

		/// <summary>
		/// Entries are handled in list order, so if two entries fall into the same branch, the
		/// later one overwrites the labels and army grid of the earlier one. rewardInfo is only
		/// read in the self branch and may be null, which leaves every reward slot hidden.
		/// </summary>
		public void SetData (List<LadderPlayerBattleInfo> playerInfos, CSProtoData.RewardInfo rewardInfo)
		{
				for (int i = 0; i < playerInfos.Count; i++) {
						LadderPlayerBattleInfo p = playerInfos [i];
						// The local player's entry is found by matching pid against the running
						// game's Pid; every entry that does not match goes to the opponent side.
						if (p.pid.Equals (Game.GetInstance ().Pid)) {

								selfProtraitSprite.spriteName = p.icon;
								// A VIP level of zero or less clears the label rather than showing
								// VIP 0.
								if (p.vip > 0) {
										selfVIPLabel.text = "VIP " + p.vip.ToString ();
								} else {
										selfVIPLabel.text = string.Empty;
								}

								selfLVLabel.text = Common.GetLVString () + p.level.ToString ();
								selfNameLabel.text = p.name;
								// Localized text 683 is a format string that receives the server
								// name as its only argument.
								selfServerLabel.text = string.Format (GameLangrage.GetCharactor ("683"), p.serName);

								selfRankSprite.spriteName = PVPData.GetInstance ().GetTianTiIcon (p.militaryRank);
								// The point label shows the ladder score after this fight; the
								// change goes to selfAddPointLabel.
								rankPointLabel.text = p.ladderScore.ToString ();
								if (p.win) {
										fightResSprite.spriteName = "WIN";
								} else {
										fightResSprite.spriteName = "lose";
								}
								// Stores the new rank and score in shared GameData so other
								// screens read the post-fight values; the opponent branch does not
								// do this.
								GameData.GetInstance ().MilitaryRank = p.militaryRank;
								GameData.GetInstance ().TianTiPoint = p.ladderScore;
								// A positive change gets one NGUI color tag and an explicit plus
								// sign. Zero and negative changes use the other tag and the number
								// as printed, so -15 shows as -15 and 0 shows as 0.
								if (p.deltaScore > 0) {
										selfAddPointLabel.text = "[72FF90]+" + p.deltaScore.ToString ();
								} else {
										selfAddPointLabel.text = "[FB2A2A]" + p.deltaScore.ToString ();
								}
								if (null != selfArmyOBJs) {
										for (int j = 0; j < selfArmyOBJs.Count; j++) {
												// Unity's Destroy takes effect at the end of the
												// frame, so the old cards stay in the grid until
												// then. Clearing the list afterwards leaves it
												// holding only the cards built below.
												Destroy (selfArmyOBJs [j]);
										}
										selfArmyOBJs.Clear ();
								}
								if (null != p.units) {
										for (int j = 0; j < p.units.Count; j++) {
												// A failed clone is skipped, so the grid can end up
												// with fewer cards than p.units has entries.
												GameObject go = ResourceLoadManage.GetInstance ().CloneResource (ARMYITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
												if (go != null) {
														go.transform.parent = selfArmysGrid.gameObject.transform;
														Common.ObjectReSet (go);
														if (null == selfArmyOBJs) {
																selfArmyOBJs = new List<GameObject> ();
														}
														selfArmyOBJs.Add (go);
														// Each unit id is looked up twice: in the unit
														// resources for its icon, and in the nature table
														// for its display name and star count.
														UnitRes unitRes = ResourceLoadManage.GetInstance ().GetUnitRes (p.units [j]);
														go.GetComponent<UISprite> ().spriteName = unitRes.IconID.ToString ();
														NatureItem itemInfo;
														Table.GetNatureTableInfo (p.units [j], out itemInfo);
														UILabel nameLabel = Common.GetChild (go.transform, "name", false).gameObject.GetComponent<UILabel> ();
														nameLabel.text = itemInfo.SoliderName;
														// Odd star counts light stars under the odd child
														// and even counts under the Even child; in both
														// cases the first StarWr children are switched on.
														// For example, StarWr 3 activates children 0, 1 and
														// 2 of odd, and StarWr 0 activates the Even parent
														// with no stars.
														if (itemInfo.StarWr % 2 == 1) {
																Transform starParent = Common.GetChild (go.transform, "odd", false);
																starParent.gameObject.SetActive (true);
																for (int f = 0; f < itemInfo.StarWr; f++) {
																		starParent.transform.GetChild (f).gameObject.SetActive (true);
																}
														} else {
																Transform starParent = Common.GetChild (go.transform, "Even", false);
																starParent.gameObject.SetActive (true);
																for (int f = 0; f < itemInfo.StarWr; f++) {
																		starParent.transform.GetChild (f).gameObject.SetActive (true);
																}
														}
												}
										}
										// Only short lists of fewer than four units adjust the
										// panel fill range. If every clone failed to load, the
										// list is empty here and the count passed is zero.
										if (p.units.Count < 4) {
												Common.SetPanelFillRange (selfArmyPanel, selfArmysGrid, selfArmyOBJs.Count, 1, false);
										}
								}
								// Every reward slot is hidden first, so slots left over from an
								// earlier call do not stay visible when this reward has fewer
								// entries.
								for (int j = 0; j < fightAwardItemSpriteList.Count; j++) {
										fightAwardItemSpriteList [j].gameObject.SetActive (false);
								}
								if (null != rewardInfo) {
										// c is the next free slot. Experience takes slot 0 when
										// present, then resources, then items, and the checks
										// below stop filling once three slots are used.
										int c = 0;
										if (rewardInfo.exp > 0) {
												fightAwardItemSpriteList [c].spriteName = "13000";
												fightAwardItemNumberList [c].text = Common.GetNumberText (rewardInfo.exp);
												fightAwardItemSpriteList [c].gameObject.SetActive (true);
												c++;
										}
										if (null != rewardInfo.res) {
												for (int j = 0; j < rewardInfo.res.Count; j++) {
														if (c >= 3) {
																break;
														}
														// Resource sprites and Tips keys come from the
														// resource type by fixed offsets. For example, type
														// 2 gives sprite 13002 and object name 41990002, and
														// that name is then registered with Tips.
														fightAwardItemSpriteList [c].spriteName = (rewardInfo.res [j].type + 13000).ToString ();
														fightAwardItemNumberList [c].text = "x" + Common.GetNumberText (rewardInfo.res [j].count);
														fightAwardItemSpriteList [c].gameObject.SetActive (true);
														fightAwardItemSpriteList [c].gameObject.name = (41990000 + rewardInfo.res [j].type).ToString ();
														Tips.GetInstance ().Register (fightAwardItemSpriteList [c].gameObject.name);
														c++;
												}
										}
										if (null != rewardInfo.items) {
												for (int j = 0; j < rewardInfo.items.Count; j++) {
														if (c >= 3) {
																break;
														}
														// Items use their own icon for the sprite and their
														// id as the object name registered with Tips.
														fightAwardItemSpriteList [c].spriteName = rewardInfo.items [j].icon.ToString ();
														fightAwardItemNumberList [c].text = "x" + Common.GetNumberText (rewardInfo.items [j].count);
														fightAwardItemSpriteList [c].gameObject.SetActive (true);
														fightAwardItemSpriteList [c].gameObject.name = rewardInfo.items [j].id.ToString ();
														Tips.GetInstance ().Register (fightAwardItemSpriteList [c].gameObject.name);
														c++;
												}
										}
								}
						} else {
								// Opponent branch: it fills the same fields as the self side, but
								// not the ladder score label, the win or lose sprite, GameData or
								// the rewards.
								otherProtraitSprite.spriteName = p.icon;
								if (p.vip > 0) {
										otherVIPLabel.text = "VIP " + p.vip.ToString ();
								} else {
										otherVIPLabel.text = string.Empty;
								}
								otherLVLabel.text = Common.GetLVString () + p.level.ToString ();
								otherNameLabel.text = p.name;
								otherServerLabel.text = string.Format (GameLangrage.GetCharactor ("683"), p.serName);
								otherRankSprite.spriteName = PVPData.GetInstance ().GetTianTiIcon (p.militaryRank);
								if (p.deltaScore > 0) {
										otherAddPointLabel.text = "[72FF90]+" + p.deltaScore.ToString ();
								} else {
										otherAddPointLabel.text = "[FB2A2A]" + p.deltaScore.ToString ();
								}
								if (null != OtherArmyOBJs) {
										for (int j = 0; j < OtherArmyOBJs.Count; j++) {
												Destroy (OtherArmyOBJs [j]);
										}
										OtherArmyOBJs.Clear ();
								}
								if (null != p.units) {
										for (int j = 0; j < p.units.Count; j++) {
												GameObject go = ResourceLoadManage.GetInstance ().CloneResource (ARMYITEMPATH, Vector3.zero, Quaternion.identity) as GameObject;
												if (go != null) {
														go.transform.parent = otherArmysGrid.gameObject.transform;
														Common.ObjectReSet (go);
														if (null == OtherArmyOBJs) {
																OtherArmyOBJs = new List<GameObject> ();
														}
														OtherArmyOBJs.Add (go);
														UnitRes unitRes = ResourceLoadManage.GetInstance ().GetUnitRes (p.units [j]);
														go.GetComponent<UISprite> ().spriteName = unitRes.IconID.ToString ();
														NatureItem itemInfo;
														Table.GetNatureTableInfo (p.units [j], out itemInfo);
														UILabel nameLabel = Common.GetChild (go.transform, "name", false).gameObject.GetComponent<UILabel> ();
														nameLabel.text = itemInfo.SoliderName;
														if (itemInfo.StarWr % 2 == 1) {
																Transform starParent = Common.GetChild (go.transform, "odd", false);
																starParent.gameObject.SetActive (true);
																for (int f = 0; f < itemInfo.StarWr; f++) {
																		starParent.transform.GetChild (f).gameObject.SetActive (true);
																}
														} else {
																Transform starParent = Common.GetChild (go.transform, "Even", false);
																starParent.gameObject.SetActive (true);
																for (int f = 0; f < itemInfo.StarWr; f++) {
																		starParent.transform.GetChild (f).gameObject.SetActive (true);
																}
														}
												}
										}
										if (p.units.Count < 4) {
												// Same rule as the self side: only fewer than four
												// units adjust the fill range, using the number of
												// cards actually created.
												Common.SetPanelFillRange (otherArmyPanel, otherArmysGrid, OtherArmyOBJs.Count, 1, false);
										}
								}
						}
				}
		}

		public void Close ()
		{
				// Closing goes through the main UI's fight screen instead of hiding this object
				// directly.
				MainUI.GetInstance ().fightUI.Close ();
		}

		public void OpenUI ()
		{
				// Call this after SetData. Resetting the scroll views and repositioning the grids
				// arranges the cards cloned there inside each grid.
				selfArmyScrollView.ResetPosition ();
				selfArmysGrid.Reposition ();
				otherArmyScrollView.ResetPosition ();
				otherArmysGrid.Reposition ();
		}
}
