/*
 * Drives a panel for upgrading one of a unit's equipment slots. UpdateEquiUpdate fills the labels
 * with the slot level, the material and resource cost, and the current and next stat values; at
 * level 100 it shows only the final stat. The two send methods recheck unit level, item count and
 * resource stock against the same level-up table, then send the upgrade request with a false or
 * true flag. Server replies arrive through UpdateProtocol, which is registered in Awake. A
 * level-up reply starts the effect and redraws the panel, a refresh recolors the resource cost,
 * and a dialogue teardown hides the drop panel. Unitid and equipType are stored by
 * UpdateEquiUpdate and read by all later calls, so it must run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EquipUpgrade : MonoBehaviour
{
	/// <summary>
	/// NGUI color prefix placed in front of the next-level value.
	/// </summary>
	private const string GREEN_COLOR = "[76F16C]";
	public GameObject LevelUpTex;
	public UISprite IconSprite;
	public UILabel nextUpName;
	public UILabel NowLabel;
	public UILabel lableLevel;
	public UILabel propLable;
	public UISprite ItemID;
	public UILabel itemcount;
	public UILabel resLabel;
	public UISprite resSprite;
	public GameObject nextObj;
	public GameObject maxLevelObj;
	public GameObject diaoluoObj;
	public DiaoLuo diaoluo;
	public UIToggle itemBtn;
	public GameObject itemOBJ;
	public UISprite BK;
	public Transform BKOBJ;
	public UISprite icon1;
	public UILabel nextValueLabel;
	public GameObject currValueSpriteOBJ;
	/// <summary>
	/// Id of the displayed unit, set by UpdateEquiUpdate; used to look the unit up again when
	/// sending requests or handling replies.
	/// </summary>
	private string Unitid = string.Empty;
	/// <summary>
	/// Time.time at which the level-up effect started; 0 means no effect is running, which is what
	/// Update checks.
	/// </summary>
	private float delatetime = 0f;
	/// <summary>
	/// Whether the drop panel is open; OpenDiaoLuo toggles it and CloseDiaoLuo clears it.
	/// </summary>
	private bool showDiaoLuo = false;
	/// <summary>
	/// Material info for the next upgrade. It is filled only below level 100 and read by
	/// OpenDiaoLuo for the drop panel.
	/// </summary>
	private ItemInfo itemInfo;
	private int dimondCount = 0;
	/// <summary>
	/// 1-based slot number; the branches handle 1 to 6, and it indexes arrays as equipType - 1.
	/// </summary>
	private int equipType;
	void Start()
	{
		// Clicking the material item opens or closes the drop panel.
		UIEventListener.Get(itemOBJ).onClick = OpenDiaoLuo;
	}

	void Awake()
	{
		// Routes incoming server messages to UpdateProtocol for as long as this object exists.
		ProtocolMessage.GetInstance().Register(gameObject, UpdateProtocol);
	}
	
	void Update()
	{
		// Hides the effect 1.2 seconds after UpdateProtocol stamped delatetime. For example, an
		// effect started at 10.0 clears on the first frame after 11.2, and resetting to 0 stops
		// the check from repeating.
		if(delatetime > 0f && (Time.time - delatetime > 1.2f))
		{
			LevelUpTex.GetComponent<UISpriteAnimation>().Reset();
			delatetime = 0f;
			LevelUpTex.SetActive(false);
			CampData.GetInstance().LevelUpEquip = false;
		}
	}

	public void UpdateEquiUpdate(Unit unit, int equipType)
	{
		// Units with army_type 1 use icons offset by 6 and the other resource sprite. For example,
		// equipType 2 gives icon "8" for them and "2" otherwise.
		if(unit.army_type == 1)
		{
			icon1.spriteName = (6+equipType).ToString();
			resSprite.spriteName = "13001";
		}
		else
		{
			icon1.spriteName = equipType.ToString();
			resSprite.spriteName = "13002";
		}
		Unitid = unit.id;
		this.equipType = equipType;
		EquitInfo equipe = unit.equitInfo[equipType - 1];
		// Level 100 acts as the cap. The next-level and cost widgets are hidden, and only the
		// current stat is shown, right-aligned.
		if(equipe.level >= 100)
		{
			nextObj.SetActive(false);
			maxLevelObj.SetActive(true);
			currValueSpriteOBJ.SetActive(false);
			NowLabel.gameObject.SetActive(false);
			nextValueLabel.pivot = UIWidget.Pivot.Right;
			if(equipType == 1)
			{
				nextUpName.text = GameLangrage.GetCharactor("77");

				// Attack, defence and hp are stored encrypted on the unit. They are decrypted with
				// the game key and IV, then parsed and formatted with thousands separators; a
				// non-numeric result would make int.Parse throw.
				string att = Common.Decrypt(unit.att, Game.GetInstance().key, Game.GetInstance().IV);
				nextValueLabel.text = int.Parse(att).ToString("N0");
			}
			else if(equipType == 2)
			{
				nextUpName.text = GameLangrage.GetCharactor("104");

				string dfs = Common.Decrypt(unit.defence, Game.GetInstance().key, Game.GetInstance().IV);
				nextValueLabel.text = int.Parse(dfs).ToString("N0");
			}
			else if(equipType == 3)
			{
				nextUpName.text = GameLangrage.GetCharactor("102");

				string hp = Common.Decrypt(unit.hp, Game.GetInstance().key, Game.GetInstance().IV);
				nextValueLabel.text = int.Parse(hp).ToString("N0");
			}
            else if (equipType == 4)
            {
                nextUpName.text = GameLangrage.GetCharactor("305") + ":";
                nextValueLabel.text = unit.critValue.ToString();
            }
            else if (equipType == 5)
            {
                nextUpName.text = GameLangrage.GetCharactor("316") + ":";
                nextValueLabel.text = unit.hurtAddinValue.ToString();
            }
            else if (equipType == 6)
            {
                nextUpName.text = GameLangrage.GetCharactor("317") + ":";
                nextValueLabel.text = unit.hurtReduceValue.ToString();
            }
        }
		else
		{
			nextObj.SetActive(true);
			maxLevelObj.SetActive(false);
			currValueSpriteOBJ.SetActive(true);
			NowLabel.gameObject.SetActive(true);
			nextValueLabel.pivot = UIWidget.Pivot.Left;
			// The cost of the next level comes from the level-up table for this unit and slot. The
			// item info is kept in the itemInfo field for the drop panel.
			EquipLevelupInfo equipInfo = Table.GetEquipLevelUpInfo(unit, equipType);
			Item item = ItemData.GetInstance().GetItem(equipInfo.itemID);

			Table.GetItemInfo(equipInfo.itemID, out itemInfo);
			ItemID.spriteName = itemInfo.Icon.ToString();
			// The required count shows in white when the owned stack covers itemNumber, and in red
			// when it is short or the item is not owned at all.
			if (null != item)
			{
				if (item.Count >= equipInfo.itemNumber)
				{
					itemcount.text = "[ffffff]x" + equipInfo.itemNumber.ToString();
				}
				else
				{
					itemcount.text = "[ff0000]x" + equipInfo.itemNumber.ToString();
				}
			}
			else
			{
				itemcount.text = "[ff0000]x" + equipInfo.itemNumber.ToString();
			}
			// Units with army_type 1 are checked against Military stock and all others against
			// Iron, with the same white and red coloring.
			if (unit.army_type == 1)
			{
				//需要战争资源
				if(GameData.GetInstance().Military >= equipInfo.resCount)
				{
					resLabel.text = "[ffffff]x" + Common.GetNumberText(equipInfo.resCount);
				}
				else
				{
					resLabel.text = "[ff0000]x" + Common.GetNumberText(equipInfo.resCount);
				}
			}
			else
			{//需要建设资源
				if(GameData.GetInstance().Iron >= equipInfo.resCount)
				{
					resLabel.text = "[ffffff]x" + Common.GetNumberText(equipInfo.resCount);
				}
				else
				{
					resLabel.text = "[ff0000]x" + Common.GetNumberText(equipInfo.resCount);
				}
			}

            // value is the table stat for this equipment at its current level. For slots 4 to 6
            // the next value is the current value plus value, floored; for example, critValue 120
            // with value 15.6 shows 135.
            int equipId = unit.equipIDList[equipType -1];
			float value = Table.GetEquipValue(equipId, equipe.level );
			//当前攻击力
			if (equipType == 1)
			{
				nextUpName.text = GameLangrage.GetCharactor("77");
				// Slots 1 to 3 take their next value from Common.GetUnitUpgradeInfo with 2 and a
				// stat index of 0, 1 or 2, reading atk, dfs or hp from the result.
				UnitUpgradeInfo uuInfo = Common.GetUnitUpgradeInfo(unit, 2, 0);
				string att = Common.Decrypt(unit.att, Game.GetInstance().key, Game.GetInstance().IV);
				NowLabel.text = int.Parse(att).ToString("N0");
				nextValueLabel.text = GREEN_COLOR + uuInfo.atk.ToString("N0");
			}
			else if (equipType == 2)
			{
				nextUpName.text = GameLangrage.GetCharactor("104");
				UnitUpgradeInfo uuInfo = Common.GetUnitUpgradeInfo(unit, 2, 1);
				string dfs = Common.Decrypt(unit.defence, Game.GetInstance().key, Game.GetInstance().IV);
				NowLabel.text = int.Parse(dfs).ToString("N0");
				nextValueLabel.text = GREEN_COLOR + uuInfo.dfs.ToString("N0");
			}
			else if(equipType == 3)
			{
				nextUpName.text = GameLangrage.GetCharactor("102");
				UnitUpgradeInfo uuInfo = Common.GetUnitUpgradeInfo(unit, 2, 2);
				string hp = Common.Decrypt(unit.hp, Game.GetInstance().key, Game.GetInstance().IV);
				NowLabel.text = int.Parse(hp).ToString("N0");
				nextValueLabel.text = GREEN_COLOR + uuInfo.hp.ToString("N0");
			}
			else if(equipType == 4)		//暴击伤害
			{	nextUpName.text = GameLangrage.GetCharactor("305") + ":";
				NowLabel.text = unit.critValue.ToString("N0");
				nextValueLabel.text = GREEN_COLOR + Mathf.FloorToInt(unit.critValue + value).ToString("N0");
			}
			else if(equipType == 5)		//伤害增加
			{	nextUpName.text = GameLangrage.GetCharactor("316") + ":";
				NowLabel.text = unit.hurtAddinValue.ToString("N0");
                nextValueLabel.text = GREEN_COLOR + Mathf.FloorToInt(unit.hurtAddinValue + value).ToString("N0");
			}
			else if(equipType == 6)		//伤害减免
			{	nextUpName.text = GameLangrage.GetCharactor("317") + ":";
				NowLabel.text = unit.hurtReduceValue.ToString("N0");
                nextValueLabel.text = GREEN_COLOR + Mathf.FloorToInt(unit.hurtReduceValue + value).ToString("N0");
			}

		}
		// The level label is the shared level prefix followed by the equipment level.
		lableLevel.text = Common.GetLVString() + Convert.ToDecimal(equipe.level).ToString();
		propLable.text = GameLangrage.GetCharactor("617");
	}
	
	/// <summary>
	/// Checks run in this order: unit level above equipment level, material owned and sufficient,
	/// then Military or Iron depending on army_type. Each failure shows its own message. Only when
	/// all checks pass does it show the connecting UI and send the request with false. The effect
	/// is reset first, so a running effect is cleared before a new request.
	/// </summary>
	public void SendMessageUpdate()
	{
		ResetTeXiao();
		//播放装备升级音效
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		Unit userUnit = CampData.GetInstance().GetUnitInfo2(Unitid);
		EquitInfo equipe = userUnit.equitInfo[equipType - 1];
		EquipLevelupInfo equipInfo = Table.GetEquipLevelUpInfo(userUnit, equipType);
		ItemInfo pvalue = new ItemInfo();
		Table.GetItemInfo(equipInfo.itemID, out pvalue);

        // Equipment cannot go past the unit's own level; for example, a level 30 unit with level
        // 30 equipment is refused.
        if (userUnit.level > equipe.level)
		{
			Item item = ItemData.GetInstance().GetItem(equipInfo.itemID);
			if (null != item)
			{
				if (item.Count >= equipInfo.itemNumber)
				{
					if (userUnit.army_type == 1)
					{
						if (GameData.GetInstance().Military >= equipInfo.resCount)
						{
                            Common.ShowConnectUI(true,false);
							GameServerNetProcess.GetInstance().SendLevelupEquipRequest(userUnit.id, equipe.id, false);
						}
						else
						{
							MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.SUPPLY, 0);
						}
					}
					else
					{
						if (GameData.GetInstance().Iron >= equipInfo.resCount)
						{
                            Common.ShowConnectUI(true,false);
							GameServerNetProcess.GetInstance().SendLevelupEquipRequest(userUnit.id, equipe.id, false);
						}
						else
						{
							MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.IRON, 0);
						}
					}
				}
				else
				{
					Message.ShowMessage(pvalue.ItemName + GameLangrage.GetCharactor("314"));
				}
			}
			else
			{
                Message.ShowMessage(pvalue.ItemName + GameLangrage.GetCharactor("314"));
			}
		}
		else
		{
			Message.ShowMessage(GameLangrage.GetCharactor("325"));
		}
	}
	/// <summary>
	/// Runs the same checks as SendMessageUpdate; the only difference is the true flag passed to
	/// SendLevelupEquipRequest.
	/// </summary>
	public void SendMessageUpdateAll()
	{
		ResetTeXiao();
		//播放装备升级音效
		AudioManager.GetInstance().PlayConfirm(MainUI.GetInstance().mainScene.audioEffectSource);
		Unit userUnit = CampData.GetInstance().GetUnitInfo2(Unitid);
		EquitInfo equipe = userUnit.equitInfo[equipType - 1];
		EquipLevelupInfo equipInfo = Table.GetEquipLevelUpInfo(userUnit, equipType);
		ItemInfo pvalue = new ItemInfo();
		Table.GetItemInfo(equipInfo.itemID, out pvalue);
		
		if (userUnit.level > equipe.level)
		{
			Item item = ItemData.GetInstance().GetItem(equipInfo.itemID);
			if (null != item)
			{
				if (item.Count >= equipInfo.itemNumber)
				{
					if (userUnit.army_type == 1)
					{
						if (GameData.GetInstance().Military >= equipInfo.resCount)
						{
                            Common.ShowConnectUI(true,false);
							GameServerNetProcess.GetInstance().SendLevelupEquipRequest(userUnit.id, equipe.id, true);
						}
						else
						{
							MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.SUPPLY, 0);
						}
					}
					else
					{
						if (GameData.GetInstance().Iron >= equipInfo.resCount)
						{
                            Common.ShowConnectUI(true,false);
							GameServerNetProcess.GetInstance().SendLevelupEquipRequest(userUnit.id, equipe.id, true);
						}
						else
						{
							MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.IRON, 0);
						}
					}
				}
				else
				{
					Message.ShowMessage(pvalue.ItemName + GameLangrage.GetCharactor("314"));
				}
			}
			else
			{
                Message.ShowMessage(pvalue.ItemName + GameLangrage.GetCharactor("314"));
			}
		}
		else
		{
			Message.ShowMessage(GameLangrage.GetCharactor("325"));
		}
	}

	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		// The unit is fetched again by Unitid, so each branch works from the current CampData
		// entry.
		Unit unit = CampData.GetInstance().GetUnitInfo2(Unitid);
		switch (para.CMD)
		{
		case (short)PROTOCAL.LevelUpEquip://装备升级
			// Stamping delatetime starts the 1.2-second timer in Update.
			delatetime = Time.time;
			LevelUpTex.SetActive(true);
			AudioManager.GetInstance().PlayUnitWeaponLevelup(MainUI.GetInstance().mainScene.audioEffectSource);
			UpdateEquiUpdate(unit,equipType);
			
			break;
		case (short)PROTOCAL.RefreshGame:	
			// A refresh recolors only the resource cost label; item counts and stats are left
			// unchanged.
			EquipLevelupInfo equipInfo = Table.GetEquipLevelUpInfo(unit, equipType);
			if(unit.army_type == 1)
			{//需要战争资源
				if(GameData.GetInstance().Military >= equipInfo.resCount)
				{
					resLabel.text = "[ffffff]x" + Common.GetNumberText(equipInfo.resCount);
				}
				else
				{
					resLabel.text = "[ff0000]x" + Common.GetNumberText(equipInfo.resCount);
				}
			}
			else
			{//需要建设资源
				if(GameData.GetInstance().Iron >= equipInfo.resCount)
				{
					resLabel.text = "[ffffff]x" + Common.GetNumberText(equipInfo.resCount);
				}
				else
				{
					resLabel.text = "[ff0000]x" + Common.GetNumberText(equipInfo.resCount);
				}
			}
			break;
		case (short)PROTOCAL.DestroyDialogue:
			CloseDiaoLuo();
            break;
		}
	}
	
	/// <summary>
	/// Stops and hides the level-up effect and clears the shared CampData.LevelUpEquip flag, the
	/// same steps Update takes when the timer expires.
	/// </summary>
	public void ResetTeXiao()
	{
		LevelUpTex.GetComponent<UISpriteAnimation>().Reset();
		delatetime = 0f;
		LevelUpTex.SetActive(false);
		CampData.GetInstance().LevelUpEquip = false;
	}
	
	public void CloseDiaoLuo()
	{
		diaoluoObj.SetActive(false);
		showDiaoLuo = false;
	}
	
	/// <summary>
	/// When opening, the non-empty output strings of the current itemInfo are passed in order 1 to
	/// 3. Null replaces an empty list when none are set. This relies on itemInfo having been filled
	/// by UpdateEquiUpdate below level 100.
	/// </summary>
	public void OpenDiaoLuo(GameObject obj)
	{
		if(showDiaoLuo)
		{
			diaoluoObj.SetActive(false);
			showDiaoLuo = false;
		}
		else
		{
			List<string> dropItems = new List<string>();
            if (itemInfo.OutputLevel1 != string.Empty)
			{
                dropItems.Add(itemInfo.OutputLevel1);
			}
            if(itemInfo.OutputLevel2 != string.Empty)
			{
                dropItems.Add(itemInfo.OutputLevel2);
			}
            if(itemInfo.OutputLevel3 != string.Empty)
			{
                dropItems.Add(itemInfo.OutputLevel3);
			}
			if(dropItems.Count > 0)
			{
                diaoluo.SetData(itemInfo.Icon.ToString(), itemInfo.ItemName, dropItems);
			}
			else
			{
                diaoluo.SetData(itemInfo.Icon.ToString(), itemInfo.ItemName, null);
			}
			diaoluoObj.SetActive(true);
			showDiaoLuo = true;
		}
	}
}
