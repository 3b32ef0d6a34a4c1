/*
 * Drives the class-advancement panel for one unit. Refresh shows the current and next-class stats
 * and colours the material and gold costs by whether they are affordable. It also caches unitID
 * and itemInfo, which JinJie and OpenDiaoLuo read later, so Refresh must run first. JinJie checks
 * the class cap, the material, the upgrade-effect flag and the gold, then sends the request. Start
 * routes ARMY_JINJIE replies to UpdateProtocol, which refreshes the same unit. Clicks on itemOBJ
 * toggle a panel listing where the material drops.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// One cost row, fetched by unit type and target class. goldCost is compared against GameData Gold,
/// itemId names the required material and itemCost is compared against how many of it the player
/// holds.
/// </summary>
public class UnitClazCostData{
	public int tid;
	public int claz; 
	public int goldCost;
	public int itemId;
	public int itemCost;
	public string eqiupLevelList;
}
public class ArmyJinJie : MonoBehaviour {
	
	public UILabel levelLabel;
	
	public UILabel hpLabel;
	
	public UILabel atkLabel;

	public UILabel dfsLabel;

	public UILabel nextlevelLabel;
	
	public UILabel nexthpLabel;
	
	public UILabel nextatkLabel;
	
	public UILabel nextdfsLabel;

	public GameObject currValueContainerOBJ;

	public UISprite needMat1;

	public UILabel NeedCount;

	public UILabel GoldCount;
	
	public UILabel Mat1HasCount;

	public Transform unitContainerOBJ;

	public GameObject xiaohaoContainerOBJ;

	public UIButton jinjieBtn;

	public GameObject ItemObject;

	public GameObject nextJinjObj;

	public GameObject TopJnjieObj;

	public List<UILabel> propertyTextList;

	public List<UILabel> sourcePropertyTextList;

	public UILabel addinJinJieLable;

	public UILabel addinJinJieInfoLabel;

	public GameObject jinJieInfoAnchor;

	public UIToggle itemBtn;

	public GameObject diaoluoObj;

	public DiaoLuo diaoluo;

	public UISprite BK;

	public Transform BKOBJ;

	public GameObject itemOBJ;

	public GameObject addinInfoConatiner;

	public GameObject maxLVContainer;

	public GameObject lvContainer;

	public UILabel maxLVLabel;

	private float delateTime;

	private string unitID;

	private bool showDiaoLuo = false;

	private  ItemInfo itemInfo; 

	/// <summary>
	/// JinJie and Refresh both treat claz &gt;= 9 as maxed, so the cost table is only asked for
	/// target classes up to 9. For example, claz 8 looks up the row for 9, while claz 9 takes the
	/// max branch.
	/// </summary>
	private const int UnitMaxClaze = 9; // 最大进阶等级

	private const string GREEN_COLOR = "[76F16C]"; // 增加部分的颜色

	
	public void JinJie()
	{
		// When CanShowPanel is false the tap is ignored entirely, without sound or message.
		if (MainUI.GetInstance().mainScene.CanShowPanel()) {
			AudioManager.GetInstance().PlayConfirm (MainUI.GetInstance ().mainScene.audioEffectSource);
			Unit unit = CampData.GetInstance ().GetUnitInfo2 (unitID);

			if (unit.claz >= UnitMaxClaze) {
				Message.ShowMessage (GameLangrage.GetCharactor ("310"));//已达最大进阶等级
			} else {

				// This is the row for the next class: a unit at claz 3 reads row (tid, 4).
				UnitClazCostData claxData = Table.GetUnitClazTableData(unit.tid, unit.claz+1);
				

				Item item = ItemData.GetInstance().GetItem(claxData.itemId);
				
				// The material being absent and having too few of it both show the same message
				// "827".
				if(item != null)
				{
					// While the upgrade effect is flagged as showing, the tap does nothing and
					// shows no message.
					if (!CampUpdateTeX.GetInstance().IsShow)
					{
					
						// Equal counts pass: itemCost 5 with Count 5 continues to the gold check.
						if(item.Count >= claxData.itemCost)
						{
							
							// Gold is checked only after the material, so a player short of both
							// sees only the material message.
							if(claxData.goldCost > GameData.GetInstance().Gold)
							{
								MessageBox.GetInstance().ShowSpecialMsgBox(SpeckalMessageBoxType.BUYGOLD);
							}
							else
							{
								
								Common.ShowConnectUI(true, false);
								// IsShow is set before the request goes out, so a second tap
								// before the reply stops at the IsShow gate above;
								// CampUpdateTeX.CloseMsgBox clears it.
								CampUpdateTeX.GetInstance().IsShow = true;
								GameServerNetProcess.GetInstance().SendUnitClazupRequest(unit.id,false);
							}
						}
						else
						{
							Message.ShowMessage(GameLangrage.GetCharactor("827"));
						}
					}
				}
				else
				{
					Message.ShowMessage(GameLangrage.GetCharactor("827"));
				}
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		// Registers this object so that protocol notices reach UpdateProtocol, which reacts only
		// to ARMY_JINJIE.
		ProtocolMessage.GetInstance().Register(this.gameObject, new UpdateProtocol(this.UpdateProtocol));

		UIEventListener.Get (itemOBJ).onClick = this.OpenDiaoLuo;

	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void Refresh(Unit unit)
	{
		// An id of "0" means no unit, and the panel is left as it was.
		if (unit.id != "0") {
			this.unitID = unit.id;

			// The drop panel is closed on every refresh so it never lists sources for the previous
			// material.
			diaoluoObj.SetActive(false);
			showDiaoLuo = false;

			maxLVLabel.text = UnitMaxClaze.ToString();

			UnitRes unitRes = ResourceLoadManage.GetInstance ().GetUnitRes (unit.tid);

			// Stats are stored encrypted as strings; int.Parse below throws if the decrypted text
			// is not an integer.
			string HealthValue = Common.Decrypt(unit.hp, Game.GetInstance().key, Game.GetInstance().IV);
			string ATTValue = Common.Decrypt(unit.att, Game.GetInstance().key, Game.GetInstance().IV);
			string DFSValue = Common.Decrypt(unit.defence, Game.GetInstance().key, Game.GetInstance().IV);

			// At the cap the current-value column is hidden and the "next" labels are
			// right-aligned to show the final stats in a single column. levelLabel and the cost
			// labels are not updated in this branch.
			if(unit.claz >= UnitMaxClaze)	// 最大进阶等级
			{
				TopJnjieObj.SetActive(true);
				ItemObject.SetActive(false);
				// 当前
				int na = int.Parse(ATTValue);
				int nd = int.Parse(DFSValue);
				int nh =  int.Parse(HealthValue);

				lvContainer.SetActive(false);
				maxLVContainer.SetActive(true);

				currValueContainerOBJ.SetActive(false);
				nexthpLabel.pivot = UIWidget.Pivot.Right;
				nextatkLabel.pivot = UIWidget.Pivot.Right;
				nextdfsLabel.pivot = UIWidget.Pivot.Right;

				nextlevelLabel.text = unit.claz.ToString();
				// "N0" adds group separators and no decimals, for example 12345 becomes "12,345"
				// under an en-US culture.
				nexthpLabel.text = Convert.ToDecimal(nh).ToString("N0");
				nextatkLabel.text =  Convert.ToDecimal(na).ToString("N0");
				nextdfsLabel.text = Convert.ToDecimal(nd).ToString("N0");
			}
			else
			{
				TopJnjieObj.SetActive(false);
				ItemObject.SetActive(true);

				lvContainer.SetActive(true);
				maxLVContainer.SetActive(false);

				currValueContainerOBJ.SetActive(true);
				nexthpLabel.pivot = UIWidget.Pivot.Left;
				nextatkLabel.pivot = UIWidget.Pivot.Left;
				nextdfsLabel.pivot = UIWidget.Pivot.Left;
			
				UnitClazCostData claxData = Table.GetUnitClazTableData(unit.tid, (unit.claz+1));
				UnitUpgradeInfo unitU = Common.GetUnitUpgradeInfo (unit, (int)EnhanceRes.UpgradeClaz);

				int na = int.Parse(ATTValue);
				int nd = int.Parse(DFSValue);
				int nh =  int.Parse(HealthValue);
				
				
				levelLabel.text = unit.claz.ToString();
				// Next-class values are prefixed with the green colour markup so the gain stands
				// out.
				nextlevelLabel.text = GREEN_COLOR + (unit.claz + 1).ToString();

				hpLabel.text = Convert.ToDecimal(nh).ToString("N0");
				nexthpLabel.text = GREEN_COLOR + unitU.hp.ToString("N0");
				
				atkLabel.text = Convert.ToDecimal(na).ToString("N0");
				nextatkLabel.text = GREEN_COLOR + unitU.atk.ToString("N0");
				
				dfsLabel.text = Convert.ToDecimal(nd).ToString("N0");
				nextdfsLabel.text = GREEN_COLOR + unitU.dfs.ToString("N0");

				Item item = ItemData.GetInstance().GetItem(claxData.itemId);

				// itemInfo is cached here for the material icon below and for OpenDiaoLuo, which
				// has no other source for it.
				Table.GetItemInfo(claxData.itemId,out itemInfo);
					
				if(item != null)
				{
					// The count is white when there is enough (cost 5, held 7) and red otherwise,
					// including when the player holds none.
					if(claxData.itemCost <= item.Count)
					{
						NeedCount.text = "[ffffff]x" + claxData.itemCost.ToString();
					}
					else
					{
						NeedCount.text = "[ff0000]x" + claxData.itemCost.ToString();
					}
	
				}
				else
				{
					NeedCount.text ="[ff0000]x" + claxData.itemCost.ToString();
				
				}

				needMat1.spriteName = itemInfo.Icon.ToString();


				// Red only when the cost exceeds Gold; an equal amount is shown as affordable,
				// matching the check in JinJie.
				if(claxData.goldCost > GameData.GetInstance().Gold)
				{
					GoldCount.text = "[ff0000]x" + Common.GetNumberText(claxData.goldCost,true, false);
				}
				else
				{
					GoldCount.text = "[ffffff]x" + Common .GetNumberText(claxData.goldCost,true, false);
				}
				
			}

		}
	}
	
	public void UpdateProtocol(IMessageReflectiveParaInterface para)
	{
		int cmd = para.CMD;
		switch(cmd)
		{

		case CmdEventCode.ARMY_JINJIE://进阶
			{
				// Only ARMY_JINJIE reaches this cast, so para is expected to be a
				// CampDataReflctive.
				CampDataReflctive rData = (CampDataReflctive)para;
				
				// The unit is re-read by the id from the reply, so the panel shows the
				// post-upgrade data.
				Unit unit = CampData.GetInstance().GetUnitInfo2(rData.id);

				Refresh(unit);

				break;
			}
		}
	}

	public void OpenDiaoLuo(GameObject obj)
	{
	
		// Each call toggles the panel; showDiaoLuo tracks its state and Refresh resets it.
		if (showDiaoLuo) {
		
			diaoluoObj.SetActive(false);
			showDiaoLuo = false;
		} else {

			List<String> list = new List<string>();

			// Empty source slots are skipped, so the list holds zero to three entries in slot
			// order.
			if(itemInfo.OutputLevel1!=String.Empty)
			{
				list.Add(itemInfo.OutputLevel1);
			}
			
			if(itemInfo.OutputLevel2!=String.Empty)
			{
				list.Add(itemInfo.OutputLevel2);
			}
			
			if(itemInfo.OutputLevel3!=String.Empty)
			{
				list.Add(itemInfo.OutputLevel3);
			}

			// When there are no sources, null is passed rather than an empty list.
			if(list.Count > 0)
			{
				diaoluo.SetData(itemInfo.Icon.ToString(),itemInfo.ItemName,list);
			}
			else
			{
				diaoluo.SetData(itemInfo.Icon.ToString(),itemInfo.ItemName,null);
			}
			diaoluoObj.SetActive(true);
			showDiaoLuo = true;
		}
	}
}
