/*
 * Drives the unit level-up panel. Refresh shows current and next stats and the exp bar, and caches
 * id and the gold and diamond costs. UpgradeLevelGold and UpgradeLevelDiamond check those cached
 * values and send SendLevelupUnitRequest with mode 1 or 2, so Refresh must come first. The
 * level-up effect object appears when CampData.CampLeveup is set at refresh or when an ARMY_LEVEU
 * notice arrives. Update hides it one second later, or ResetTeX hides it at once.
 */
using UnityEngine;
using System;

public class ArmyUpgrade : MonoBehaviour
{
	public GameObject texiaoObject;
	
	public GameObject teXiaoObject;
	
	public UILabel currentLevel;
	
	public UILabel currentHealth;
	
	public UILabel currentAtt;
	
	public UILabel currentDfs;
	
	public UILabel nextLevel;
	
	public UILabel nextHealth;
	
	public UILabel nextAtt;
	
	public UILabel nextDfs;
	
	public GameObject unitContainerOBJ;

	public GameObject upgradeBtn;

	public GameObject upgradeAllBtn;

	public GameObject nextLevelContainer;

	public GameObject UpLeveObj;

	public GameObject ItemObj;

	public UIProgressBar expBar;

	public UILabel expLabel;

	public UILabel goldLabel;

	public UILabel diamondLabel;

	public UISprite BK;

	public Transform BKOBJ;

	public GameObject currentParaContainerOBJ;

	public UILabel expHintLabel;
	
	/// <summary>
	/// Holds the time the effect started; 0 means no effect is pending.
	/// </summary>
	private float delateTime;
	
	private string campID = string.Empty;

	private string id =  string.Empty;

	private int costType;

	private int cost;
	
	private const string GREEN_COLOR = "[76F16C]"; // 增加部分的颜色

	private bool showDiaoLuo = false;

	private  ItemInfo item; 

	private int dimondCount;

	private int goldCount;

	private void Start()
	{

	}
	
	private void Update()
	{
		// If the effect started at 10.0, it is torn down on the first frame after 11.0. This is
		// the same teardown as ResetTeX.
		if (delateTime > 0 && Time.time - delateTime > 1)
		{
			CampData.GetInstance().CampLeveup = false;
			delateTime = 0;
			texiaoObject.GetComponent<UISpriteAnimation>().Reset();
			texiaoObject.gameObject.SetActive(false);
		}
		
	}
	
	public void Refresh(Unit unit)
	{

		if (unit.id != "0") {

			// A pending CampLeveup flag plays the effect and sound whenever the panel refreshes;
			// the flag is cleared only on teardown.
			if(CampData.GetInstance().CampLeveup)
			{
				texiaoObject.SetActive(true);
				delateTime = Time.time;
				AudioManager.GetInstance().PlayUnitLevelup(MainUI.GetInstance().mainScene.audioEffectSource);
			}
		
			id = unit.id;
			UnitRes unitRes = ResourceLoadManage.GetInstance().GetUnitRes(unit.tid);

			Common.SetArmyItem(unitRes.IconID.ToString(),unit.name,unit.level,unit.star,unitContainerOBJ.transform,unit.nation,unit.claz);

			// At or above GameData maxLevel the costs and exp bar are hidden, and the final stats
			// are shown right-aligned in the "next" column.
			if(unit.level >= GameData.GetInstance().maxLevel)
			{
				ItemObj.SetActive(false);
				UpLeveObj.SetActive(true);
				currentParaContainerOBJ.SetActive(false);
			
				nextLevel.text = unit.level.ToString();
				nextHealth.text = Convert.ToDecimal(Common.Decrypt(unit.hp, Game.GetInstance().key, Game.GetInstance().IV)).ToString("N0");
				nextAtt.text = Convert.ToDecimal(Common.Decrypt(unit.att, Game.GetInstance().key, Game.GetInstance().IV)).ToString("N0");
				nextDfs.text = Convert.ToDecimal(Common.Decrypt(unit.defence, Game.GetInstance().key, Game.GetInstance().IV)).ToString("N0");

				nextLevel.pivot = UIWidget.Pivot.Right;
				nextHealth.pivot = UIWidget.Pivot.Right;
				nextAtt.pivot = UIWidget.Pivot.Right;
				nextDfs.pivot = UIWidget.Pivot.Right;

				expBar.gameObject.SetActive(false);
			}
			else
			{
				nextLevelContainer.SetActive(true);
				UpLeveObj.SetActive(false);
				ItemObj.SetActive(true);
				currentParaContainerOBJ.SetActive(true);
				expBar.gameObject.SetActive(true);

				NextLevelInfo levleData = Table.GetLevelInfo(unit.tid, unit.level, unit.star);

				// These cached costs are what the upgrade buttons check against the player's
				// balances.
				dimondCount = levleData.nextDiamond;
				goldCount = levleData.nextGold;
			
				// The bar fraction is exp over nextExp, so 150 exp out of 600 gives 0.25.
				expBar.value = ((float)unit.exp)/((float)levleData.nextExp);

				expHintLabel.text = string.Format(GameLangrage.GetCharactor("1218"),levleData.getExp);

				UnitUpgradeInfo upInfo = Common.GetUnitUpgradeInfo(unit, (int)EnhanceRes.UpgradeLevel);
				currentLevel.text = unit.level.ToString();
				nextLevel.text = GREEN_COLOR + (unit.level + 1).ToString();

				currentHealth.text = Convert.ToDecimal(Common.Decrypt(unit.hp, Game.GetInstance().key, Game.GetInstance().IV)).ToString("N0");
				nextHealth.text = GREEN_COLOR + upInfo.hp.ToString("N0");

				currentAtt.text = Convert.ToDecimal(Common.Decrypt(unit.att, Game.GetInstance().key, Game.GetInstance().IV)).ToString("N0");
				nextAtt.text = GREEN_COLOR + upInfo.atk.ToString("N0");

				currentDfs.text = Convert.ToDecimal(Common.Decrypt(unit.defence, Game.GetInstance().key, Game.GetInstance().IV)).ToString("N0");
				nextDfs.text = GREEN_COLOR + upInfo.dfs.ToString("N0");


				nextLevel.pivot = UIWidget.Pivot.Left;
				nextHealth.pivot = UIWidget.Pivot.Left;
				nextAtt.pivot = UIWidget.Pivot.Left;
				nextDfs.pivot = UIWidget.Pivot.Left;
	
				expLabel.text = String.Format ("{0}/{1}", unit.exp,levleData.nextExp);
				goldLabel.text = levleData.nextGold.ToString();
				diamondLabel.text = levleData.nextDiamond.ToString();
			}
		}
		
	}
	
	// 钻石升级
	public void UpgradeLevelDiamond()
	{
		// Only the diamond balance is checked here before mode 2 is sent, and an equal balance is
		// allowed.
		if(dimondCount > GameData.GetInstance().Diamond )
		{
			MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.CHONGZHI);
		}
		else
		{
			Common.ShowConnectUI (true, false);
			GameServerNetProcess.GetInstance().SendLevelupUnitRequest(this.id , 2);
		}
	}
	
	// 金币升级
	public void UpgradeLevelGold()
	{
		// Any running effect is cleared before a new request, so the reply can start it fresh.
		ResetTeX ();

		if(goldCount > GameData.GetInstance().Gold )
		{
			MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD);
		}
		else
		{
			Unit unit = CampData.GetInstance().GetUnitInfo2(this.id);
			
			// A unit cannot level past the player's Level: with both at 30, message 326 is shown
			// and no request is sent.
			if(unit.level >= GameData.GetInstance().Level)
			{
				Message.ShowMessage (GameLangrage.GetCharactor("326"));

			}
			else
			{
				Common.ShowConnectUI (true, false);
				GameServerNetProcess.GetInstance().SendLevelupUnitRequest(this.id , 1);
			}
			

		}
	}
	
	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		
		int cmd = para.CMD;
		
		switch(cmd)
		{
		case CmdEventCode.ARMY_LEVEU:
			{
				// This restarts the one-second timer in Update without touching CampLeveup.
				delateTime = Time.time;
				
				texiaoObject.SetActive(true);

				break;
			}
		}
	}

	public void ResetTeX()
	{
		// Clearing CampLeveup stops the next Refresh from replaying the effect.
		CampData.GetInstance().CampLeveup = false;
		delateTime = 0;
		texiaoObject.GetComponent<UISpriteAnimation>().Reset();
		texiaoObject.gameObject.SetActive(false);	
	}
}
