/*
 * Keeps a level's spawners in two groups: timed spawners, which StartBorn re-enables on every
 * call, and one list of spawners per wave, of which each StartBorn or NextBorn call triggers the
 * next and then advances currentBoCount. Wave lists are built either by SetBoCount followed by
 * SetBoBornUnitList, or at Start from the inspector test lists when the fight UI is in test mode.
 * Clear empties both groups and resets the wave counter before a new setup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BornUnitManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; GetInstance returns null until an instance has woken.
	/// </summary>
	private static BornUnitManager bornUnitManager;

	public List<GameObject> timeBornUnitList; 
	public List<List<GameObject>> boBornUnitList;

	/// <summary>
	/// Waves to run; SetTestData copies this many test lists, so above 10 the array index there
	/// throws.
	/// </summary>
	public int boCount;     //波数
	/// <summary>
	/// Index of the next wave to trigger; only Clear sets it back to 0.
	/// </summary>
	private int currentBoCount;  

	/////////以下为测试数据/////////
	public List<GameObject> testbo1BornUnitList;
	public List<GameObject> testbo2BornUnitList;
	public List<GameObject> testbo3BornUnitList;
	public List<GameObject> testbo4BornUnitList;
	public List<GameObject> testbo5BornUnitList;
	public List<GameObject> testbo6BornUnitList;
	public List<GameObject> testbo7BornUnitList;
	public List<GameObject> testbo8BornUnitList;
	public List<GameObject> testbo9BornUnitList;
	public List<GameObject> testbo10BornUnitList;

	public static BornUnitManager GetInstance()
	{
		return bornUnitManager;
	}

	void Awake()
	{
		bornUnitManager = this;
		boBornUnitList = new List<List<GameObject>>();
	}

	public void SetTestData()
	{
		List<GameObject>[] boBornUnitArray = new List<GameObject>[10];
		boBornUnitArray[0] = testbo1BornUnitList;
		boBornUnitArray[1] = testbo2BornUnitList;
		boBornUnitArray[2] = testbo3BornUnitList;
		boBornUnitArray[3] = testbo4BornUnitList;
		boBornUnitArray[4] = testbo5BornUnitList;
		boBornUnitArray[5] = testbo6BornUnitList;
		boBornUnitArray[6] = testbo7BornUnitList;
		boBornUnitArray[7] = testbo8BornUnitList;
		boBornUnitArray[8] = testbo9BornUnitList;
		boBornUnitArray[9] = testbo10BornUnitList;
		// Appends, so with boCount 3 only the first three test lists become waves 0 to 2.
		for ( int i = 0;i < boCount;i ++)
		{
			boBornUnitList.Add(boBornUnitArray[i]);
		}
	}

//	// Use this for initialization
	void Start () 
	{
		// Runs after every Awake, so boBornUnitList already exists when test data is appended to
		// it.
		if ( MainUI.GetInstance().fightUI.testFightUI == true)
		{
			SetTestData();
		}
	}

	public void SetBoBornUnitList(int index,List<GameObject> unitList)
	{
		// Out-of-range indexes are ignored, so SetBoCount must create the slots first; the old
		// list object is emptied before its slot is replaced.
		if ( index < boBornUnitList.Count)
		{
			boBornUnitList[index].Clear();
			boBornUnitList[index] = unitList;
		}
	}

	public void SetTimeBornUnitList(List<GameObject> unitList)
	{
		// Copies the items, so later changes to unitList do not reach timeBornUnitList; does
		// nothing if no list was assigned.
		if ( timeBornUnitList != null)
		{
			timeBornUnitList.Clear();
			for ( int i = 0;i < unitList.Count;i ++)
			{
				timeBornUnitList.Add(unitList[i]);
			}
		}
	}

	public void AddTimeBornUnit(GameObject unit)
	{
		timeBornUnitList.Add(unit);
	}
	

	public void SetBoCount(int count)
	{
		boCount = count;
		// Appends count empty slots without clearing, so without a prior Clear older waves stay in
		// front.
		for ( int i = 0; i < count;i ++)
		{
			List<GameObject> unitList = new List<GameObject>();
			boBornUnitList.Add(unitList);
		}
	}
	
	public void  StartBorn() 
	{
		//重置敌军群
		EmenyManager.GetInstance().Clear();
		//复活定时出生的单位
		if ( timeBornUnitList.Count > 0)
		{
			for ( int j = 0;j < timeBornUnitList.Count;j ++)
			{
				BornUnit tmpBornUnit = timeBornUnitList[j].GetComponent<BornUnit>();
				tmpBornUnit.SetCanBorn(true);;
			}
		}

		// One wave per call; once every wave has fired, only the timed spawners are re-enabled.
		if ( currentBoCount < boCount )
		{
			List<GameObject> unitList = boBornUnitList[currentBoCount];
			for ( int i = 0;i < unitList.Count;i ++)
			{
				BornUnit bornUnit = unitList[i].GetComponent<BornUnit>();
				if ( bornUnit != null)
				{
					bornUnit.BornTrigger();
				}
			}

			currentBoCount ++;
		}
	}

	/// <summary>
	/// 返回是否有刷新的怪物
	/// </summary>
	/// <returns></returns>
	public bool NextBorn()
	{
		// True when a timed spawner is not over or a wave was just triggered; unlike StartBorn,
		// timed spawners are only checked here, not re-enabled.
		bool canBorn = false;
		EmenyManager.GetInstance().Clear();
		MiniMap.GetInstance().ClearEmenyPosSprite();
		if ( timeBornUnitList.Count > 0)
		{
			for ( int i = 0;i < timeBornUnitList.Count;i ++)
			{
				BornUnit tmpBornUnit = timeBornUnitList[i].GetComponent<BornUnit>();
				if ( tmpBornUnit != null && tmpBornUnit.IsOver == false)
				{
					canBorn = true;
				}
			}
		}

		if ( currentBoCount < boCount )
		{
			List<GameObject> unitList = boBornUnitList[currentBoCount];
			for ( int i = 0;i < unitList.Count;i ++)
			{
				BornUnit bornUnit = unitList[i].GetComponent<BornUnit>();
				if ( bornUnit != null)
				{
					bornUnit.BornTrigger();
				}
			}
			currentBoCount ++;
			canBorn = true;
		}

		return canBorn;
	}

	public void Clear()
	{
		timeBornUnitList.Clear();
		boBornUnitList.Clear();
		// boCount is kept, so the next setup must call SetBoCount again to recreate the slots.
		currentBoCount = 0;
	}

	//	// Update is called once per frame
	void Update () 
	{
	}

}
