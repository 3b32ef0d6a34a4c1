/*
 * Shows one entry of the ladder battle history. The local player is on one side, with portrait and
 * nickname taken from GameData and the other fields from the entry. The enemy is on the other
 * side, with each side's score change and the fight result. SetData stores the battle end time, so
 * UpdateFightTime can later refresh the relative time text without the entry; called before
 * SetData, UpdateFightTime uses the default of zero.
 */
#region Using Libraries

using CSProtoData;
using UnityEngine;

#endregion

public class TianTiHsiItem : MonoBehaviour
{
		public UISprite selfProtraitSprite;
		public UILabel selfVIPLabel;
		public UILabel selfLVLabel;
		public UILabel selfNameLabel;
		public UILabel selfServerLabel;
		public UILabel selfAddPointLabel;

		public UISprite otherProtraitSprite;
		public UILabel otherVIPLabel;
		public UILabel otherLVLabel;
		public UILabel otherNameLabel;
		public UILabel otherServerLabel;
		public UILabel otherAddPointLabel;

		public UILabel timeLabel;
		public UISprite resSprite;


		public long fightTime = 0;

		private void Start ()
		{

		}

		private void Update ()
		{

		}

		public void SetData (LadderBattleInfo labberBattleInfo)
		{
				selfProtraitSprite.spriteName = GameData.GetInstance ().IconName;
				if (labberBattleInfo.myVIP > 0) {
						selfVIPLabel.text = "VIP " + labberBattleInfo.myVIP.ToString ();
				} else {
						selfVIPLabel.text = string.Empty;
				}
				selfLVLabel.text = Common.GetLVString () + labberBattleInfo.myLevel.ToString ();
				selfNameLabel.text = GameData.GetInstance ().NickName;
				selfServerLabel.text = string.Format (GameLangrage.GetCharactor ("683"), labberBattleInfo.mySerName);
				// The change is the score after minus the score before. For example, 1200 before
				// and 1230 after gives 30, which is passed with a color tag and sign prefix into
				// format text 684.
				int add = labberBattleInfo.myLadderScoreAfter - labberBattleInfo.myLadderScoreBefore;
				if (add > 0) {
						selfAddPointLabel.text = string.Format (GameLangrage.GetCharactor ("684"), "[72FF90]+", add);
				} else {
						selfAddPointLabel.text = string.Format (GameLangrage.GetCharactor ("684"), "[FB2A2A]-", add);
				}

				otherProtraitSprite.spriteName = labberBattleInfo.enemyIcon;
				if (labberBattleInfo.enemyVIP > 0) {
						otherVIPLabel.text = "VIP " + labberBattleInfo.enemyVIP.ToString ();
						// Only the enemy VIP label is explicitly activated when shown; the self
						// label is only given text.
						otherVIPLabel.gameObject.SetActive (true);
				} else {
						otherVIPLabel.text = string.Empty;
				}
				otherLVLabel.text = Common.GetLVString () + labberBattleInfo.enemyLevel.ToString ();
				otherNameLabel.text = labberBattleInfo.enemyName;
				otherServerLabel.text = string.Format (GameLangrage.GetCharactor ("683"), labberBattleInfo.enemySerName);
				add = labberBattleInfo.enemyLadderScoreAfter - labberBattleInfo.enemyLadderScoreBefore;
				if (add > 0) {
						otherAddPointLabel.text = string.Format (GameLangrage.GetCharactor ("684"), "[72FF90]+", add);
				} else {
						otherAddPointLabel.text = string.Format (GameLangrage.GetCharactor ("684"), "[FB2A2A]-", add);
				}

				if (labberBattleInfo.win) {
						resSprite.spriteName = "WIN";
				} else {
						resSprite.spriteName = "lose";
				}

				this.fightTime = labberBattleInfo.battleOverTime;
				timeLabel.text = Common.GetAgoTimebefore (fightTime);

		}

		public void UpdateFightTime ()
		{
				// Recomputes the text from the stored time on each call; fightTime itself is not
				// changed.
				timeLabel.text = Common.GetAgoTimebefore (fightTime);
		}
}
