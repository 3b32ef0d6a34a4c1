/*
 * Shows the garrison panel of the group building: attack, defence, crit and destroy-reduction
 * stats with their bonuses, HP and garrison bars, and a countdown. SetData reads GroupBuildingInfo
 * once and stores the end time. Update then ticks the countdown against server time and re-enables
 * the call-back button when it reaches zero. Garrison opens a confirm box that calls
 * SendGarrisonMsg on this object by name. Close raises command 20011, which
 * GroupBuildingAnchorUI.UpdateProtocol answers with Reset.
 */
using UnityEngine;

public class GarrisonAnchor : MonoBehaviour {

	public UILabel fireLabel;
	public UILabel dfsLabel;
	public UILabel critLabel;
	public UILabel destroyReduceLabel;

	public UILabel hpLabel;
	public UILabel garrisonNumberlabel;
	public UIProgressBar GarrisonNumberProgressbar;
	public UIProgressBar hpProgressbar;

	public UILabel timeLabel;

	public GameObject callBackOBJ;
	public GameObject garrsionOBJ;

	/// <summary>
	/// Server time in milliseconds at which the garrison ends; 0 means no countdown is running and
	/// Update does nothing.
	/// </summary>
	private long endingTime;
	
	void Start () 
	{	
	}
	
	void Update () 
	{
		if(endingTime>0)
		{
			// Integer division turns milliseconds into whole seconds, e.g. 65,500 ms left gives
			// 65. The label is written before the check, so the last value shown can be 0 before
			// the label hides.
			long remainTime=(endingTime-GroupFightData.GetInstance().CurrServerMiliTime)/1000;
			timeLabel.text=Common.GetTimeFormat(remainTime);
			if(remainTime<=0)
			{
				endingTime=0;
				timeLabel.gameObject.SetActive(false);
				Common.EnableUIButton(callBackOBJ,true);
			}
		}
	}

	public void Garrison()
	{
		MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
		// The string is the method called on gameObject when the player confirms, so renaming
		// SendGarrisonMsg breaks this box.
		MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL,GameObject.Find("UICamera"),
		                                        "SendGarrisonMsg",gameObject,
		                                        GameLangrage.GetCharactor("1058"));
	}

	public void SendGarrisonMsg()
	{
		MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
		Common.ShowConnectUI(true);
		GameServerNetProcess.GetInstance().SendGVGGarrisonRequest();
	}

	public void CallBack()
	{
		MainUI.GetInstance().groupFightSceneUI.PlayConfirmAudio();
		Common.ShowConnectUI(true);
		GameServerNetProcess.GetInstance().SendGVGGarrisonRequest();
	}

	public void SetData()
	{
		GroupBuildingInfo buildingInfo=GroupFightData.GetInstance().GetGroupBuildingInfo();
		if(buildingInfo!=null)
		{
			fireLabel.text=string.Format("{0}[ffffff]{1}[-][5FF9E6] (+{2})",GameLangrage.GetCharactor("77"),buildingInfo.atk,buildingInfo.addAtk);
			dfsLabel.text=string.Format("{0}[ffffff]{1}[-][5FF9E6] (+{2})",GameLangrage.GetCharactor("104"),buildingInfo.dfs,buildingInfo.addDfs);
			// Rates are fractions shown as percent, e.g. 0.15 becomes 15.
			critLabel.text=string.Format("{0}:[ffffff]{1}[-]%[5FF9E6] (+{2}%)",GameLangrage.GetCharactor("305"),buildingInfo.critialRate*100,buildingInfo.addCritialRate*100);
			hpLabel.text=string.Format("{0}/{1}",buildingInfo.Hp,buildingInfo.maxHp);
			// This is float division, so a maxHp of 0 gives infinity or NaN rather than an
			// exception.
			hpProgressbar.value=(float)buildingInfo.Hp/(float)buildingInfo.maxHp;
			garrisonNumberlabel.text=string.Format("{0}/{1}",buildingInfo.garrisonNumber,buildingInfo.maxGarrisonNumber);
			GarrisonNumberProgressbar.value=(float)buildingInfo.garrisonNumber/(float)buildingInfo.maxGarrisonNumber;
			destroyReduceLabel.text=string.Format("{0}{1}%",GameLangrage.GetCharactor("1055"),buildingInfo.destroyReduceRate*100);
			endingTime=buildingInfo.gassisonEndTime;
			if(endingTime>0)
			{
				timeLabel.text=Common.GetTimeFormat((endingTime-GroupFightData.GetInstance().CurrServerMiliTime)/1000);
				timeLabel.gameObject.SetActive(true);
				Common.EnableUIButton(callBackOBJ,false);
			}
			else
			{
				timeLabel.gameObject.SetActive(false);
				Common.EnableUIButton(callBackOBJ,true);
			}

			if(GroupFightData.GetInstance().IsGarrsion)
			{
				callBackOBJ.SetActive(true);
				garrsionOBJ.SetActive(false);
			}
			else
			{
				callBackOBJ.SetActive(false);
				garrsionOBJ.SetActive(true);
			}
		}
	}

	public void Close()
	{
		MainUI.GetInstance().groupFightSceneUI.PlayCancelAudio();
		Game.GetInstance().gameReflective.CMD = 20011;
		ProtocolMessage.GetInstance().Notice(Game.GetInstance().gameReflective);
	}

	public void ShowExplain()
	{
		MainUI.GetInstance().groupFightSceneUI.ShowExplain(7);
	}
}
