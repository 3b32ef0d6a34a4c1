using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawn plan of one battle task: the spawn points of each wave and the timed spawn points. The
/// fight UI hands it to BornUnitManager when the task starts.
/// </summary>
public class BornUnitInfo : MonoBehaviour
{
    private List<List<GameObject>> boList = new List<List<GameObject>>();
    private List<GameObject> timeList = new List<GameObject>();

    public void Init(int boCount)
    {
        boList.Clear();
        timeList.Clear();
        for (int i = 0; i < boCount; i++)
        {
            boList.Add(new List<GameObject>());
        }
    }

    /// <summary>
    /// isTime marks a timed spawn point, which ignores the wave index.
    /// </summary>
    public void AddBornUnit(int boIndex, GameObject bornUnit, bool isTime)
    {
        if (isTime)
        {
            if (!timeList.Contains(bornUnit))
            {
                timeList.Add(bornUnit);
            }
        }
        else if (boIndex < boList.Count)
        {
            boList[boIndex].Add(bornUnit);
        }
    }

    public void SetToManager()
    {
        BornUnitManager manager = BornUnitManager.GetInstance();
        if (manager.timeBornUnitList == null)
        {
            manager.timeBornUnitList = new List<GameObject>();
        }
        manager.Clear();
        manager.SetBoCount(boList.Count);
        for (int i = 0; i < boList.Count; i++)
        {
            manager.SetBoBornUnitList(i, new List<GameObject>(boList[i]));
        }
        for (int i = 0; i < timeList.Count; i++)
        {
            manager.AddTimeBornUnit(timeList[i]);
        }
    }
}
