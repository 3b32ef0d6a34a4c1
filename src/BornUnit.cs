using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Enemy spawn point of a battle task. Each trigger spawns the ID list of the current spawn
/// (index = spawns done so far, or always list 0 for a repeater) until bornTimes spawns are done.
/// While armed with SetCanBorn(true) it also triggers itself every bornDeltaTime seconds.
/// </summary>
public class BornUnit : MonoBehaviour
{
    public float bornDeltaTime;
    public int bornUnitID;
    public bool isBack;
    public bool isRepeater;

    private int bornTimes;
    private int currentTimes;
    private bool canBorn;
    private float elapse;
    private Dictionary<int, List<int>> idLists = new Dictionary<int, List<int>>();

    /// <summary>
    /// All spawns are done. A repeater with no spawn limit (bornTimes 0) is never over.
    /// </summary>
    public bool IsOver
    {
        get { return bornTimes > 0 ? currentTimes >= bornTimes : !isRepeater; }
    }

    public void SetBornTimes(int times)
    {
        bornTimes = times;
        currentTimes = 0;
    }

    public void SetIDList(int index, List<int> idList)
    {
        idLists[index] = idList;
    }

    public void SetCanBorn(bool born)
    {
        canBorn = born;
        elapse = 0;
    }

    public void ClearBornUnit()
    {
        idLists.Clear();
        currentTimes = 0;
        canBorn = false;
    }

    public void BornTrigger()
    {
        if (IsOver)
        {
            return;
        }
        List<int> ids;
        if (idLists.TryGetValue(isRepeater ? 0 : currentTimes, out ids))
        {
            FightTask.TaskEmenyType emenyType = FightTask.TaskEmenyType.Attack;
            if (FightLevel.GetInstance() != null && FightLevel.GetInstance().task != null)
            {
                emenyType = FightLevel.GetInstance().task.taskEmenyType;
            }
            for (int i = 0; i < ids.Count; i++)
            {
                MainUI.GetInstance().fightUI.BornUnit(ids[i], 2, transform.position, transform.rotation, emenyType,
                    DefenseBuilding.DefenseBuildingType.NULL, false, null, isBack, false, string.Empty, null, true);
            }
        }
        currentTimes++;
    }

    void Update()
    {
        if (!canBorn || IsOver)
        {
            return;
        }
        elapse += Time.deltaTime;
        if (elapse >= bornDeltaTime)
        {
            elapse = 0;
            BornTrigger();
        }
    }
}
