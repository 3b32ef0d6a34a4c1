using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Goal area of a battle task ("EndingField"). Every unit of the watched side (or, when special
/// targets are set, every listed unit) that enters it counts once on the task's number trigger;
/// with needDisappear the unit then leaves the battle.
/// </summary>
public class TransformEndingPoint : MonoBehaviour
{
    public enum ReachType
    {
        SELF,
        FRIEND,
        EMENY
    }

    public ReachType reachType;
    public NumberTrigger numberTrigger;
    public bool needDisappear;

    private List<GameObject> specialTargets = new List<GameObject>();
    private List<GameObject> reachedList = new List<GameObject>();

    public void AddSpecialTarget(GameObject target)
    {
        if (!specialTargets.Contains(target))
        {
            specialTargets.Add(target);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        GameObject unit = other.gameObject;
        ArmyData armyData = unit.GetComponent<ArmyData>();
        if (armyData == null || armyData.IsDie() || reachedList.Contains(unit))
        {
            return;
        }
        if (specialTargets.Count > 0 ? !specialTargets.Contains(unit) : !unit.CompareTag(GetTag()))
        {
            return;
        }
        reachedList.Add(unit);
        if (needDisappear)
        {
            unit.SetActive(false);
        }
        if (numberTrigger != null)
        {
            numberTrigger.AddNumber();
        }
    }

    private string GetTag()
    {
        if (reachType == ReachType.FRIEND)
        {
            return "Friend";
        }
        return reachType == ReachType.EMENY ? "Emeny" : "Player";
    }
}
