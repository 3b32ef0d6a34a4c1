/*
 * Fills one army card from the nature table with name, icon and star pips. For units not yet
 * owned, it also shows a progress bar of the unlock item held against the count required. IsLock
 * mirrors unitInfo.hasOwn, and NatureItem exposes the row read by the last SetData, which Reset
 * reruns.
 */
using System;
using UnityEngine;

/// <summary>
/// 解锁兵种
/// </summary>
public class UnlockArmy : MonoBehaviour
{
	public UISprite armySprite;
	public UILabel nameLabel;
	public GameObject EvenOBJ;
	public GameObject oddOBJ;
	public GameObject canLockOBJ;
	public UIProgressBar unlockProgressBar;
	public UILabel progressLabel;
	public bool IsLock
	{
		get{return isLock;}
	}
	public NatureItem NatureItem
	{
		get{return natureItem;}
	}
	private bool isLock = false;
	private NatureItem natureItem;

	void Start()
	{
	}

	void Update ()
	{
	}

	public void Reset()
	{
		// Needs an earlier SetData, since it reuses the stored row's SolderID.
		SetData(natureItem.SolderID);
	}

	public void SetData(int unitTID)
	{
		Table.GetNatureTableInfo(unitTID, out natureItem);
		nameLabel.text = natureItem.SoliderName;

		UnitRes pUnitRes = ResourceLoadManage.GetInstance().GetUnitRes(unitTID);
		armySprite.spriteName = pUnitRes.IconID.ToString();

		//单数
		if(natureItem.StarWr % 2 == 1)
		{
			if(null != oddOBJ)
			{
				oddOBJ.gameObject.SetActive(true);
				for(int i = 0; i < natureItem.StarWr; ++i)
				{
					oddOBJ.transform.GetChild(i).gameObject.SetActive(true);
				}
			}		
		}
		else//偶数
		{
			if(null != EvenOBJ)
			{
				EvenOBJ.gameObject.SetActive(true);
				for(int i = 0; i < natureItem.StarWr; ++i)
				{
					EvenOBJ.transform.GetChild(i).gameObject.SetActive(true);
				}
			}
		}
		UnitInfo unitInfo = CampBuildingData.GetInstance().GetUnitInfo(unitTID);
		// When the camp has no info for this unit, isLock and the lock widgets keep their previous
		// state.
		if(null != unitInfo)
		{
			isLock = unitInfo.hasOwn;
			ArmyResearchItem item = CampData.GetInstance().GetArmyItem(unitTID);
			if( !isLock )
			{
				Item temp = ItemData.GetInstance().GetItem(item.item_id);
				bool canlock = false;
				if(null != temp)
				{
					if(temp.Count >= item.item_cnt)
					{
						canlock = true;
					}
					// The float cast avoids integer division; for example, 3 of 5 items sets the
					// bar to 0.6 and the label to 3/5.
					unlockProgressBar.value = (float)temp.Count / item.item_cnt;
					progressLabel.text = string.Format("{0}/{1}",temp.Count,item.item_cnt);
				}
				else
				{
					unlockProgressBar.value = 0;
					progressLabel.text = string.Format("{0}/{1}",0,item.item_cnt);
				}
				unlockProgressBar.gameObject.SetActive(true);
				// The icon is shown in full color only when enough items are held; otherwise it is
				// tinted black.
				if(canlock)
				{
					armySprite.color = Color.white;
					canLockOBJ.SetActive(true);
				}
				else
				{
					armySprite.color = Color.black;
					canLockOBJ.SetActive(false);
				}
			}
			else
			{
				armySprite.color = Color.white;
				canLockOBJ.SetActive(false);
				unlockProgressBar.gameObject.SetActive(false);
			}
		}
	}
}
