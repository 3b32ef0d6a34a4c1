using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the escort battle (scene "battle_yunshu02"): the scene's supply trucks drive to the goal
/// while waves attack them. The fight is settled once no truck is still on the way, or when all
/// player units are lost; it is won if at least one truck arrived.
/// </summary>
public class TransformFight : MonoBehaviour
{
    private const int TruckCount = 3;

    private static TransformFight transformFight;

    public List<Transport> truckList;

    // The route's spawners: its one wave of the monster table's monsters.
    public List<GameObject> bornUnitList;

    private bool sendEndingMsg;

    public static TransformFight GetInstance()
    {
        return transformFight;
    }

    void Awake()
    {
        transformFight = this;
    }

    void Start()
    {
        GameObject group = new GameObject("Transport");
        FriendActorManager.GetInstance().AddActor("FriendActor", group.name, group, General.TYPE_TANK, false);
        for (int i = 0; i < truckList.Count; i++)
        {
            FriendActorManager.GetInstance().AddActor(group.name, truckList[i].name, truckList[i].gameObject, General.TYPE_TANK, true);
            HurtCalculate.GetInstance().AddHp(truckList[i].name, truckList[i].GetComponent<ArmyData>().hp);
        }
        FightLevel.GetInstance().MonsterAbilityList = Table.GetMonsterAbility();
        BornUnitManager.GetInstance().SetBoCount(1);
        BornUnitManager.GetInstance().SetBoBornUnitList(0, bornUnitList);
        MiniMap.GetInstance().CreateTransportPosSprite(truckList.Count);
        Run();
    }

    /// <summary>
    /// A wave is cleared: the trucks drive on and the next wave is started.
    /// </summary>
    public void Run()
    {
        for (int i = 0; i < truckList.Count; i++)
        {
            truckList[i].Run(true);
        }
        if (BornUnitManager.GetInstance() != null)
        {
            BornUnitManager.GetInstance().NextBorn();
        }
    }

    /// <summary>
    /// The player's units are all lost: the fight ends with what has arrived so far.
    /// </summary>
    public void ReachNumber()
    {
        FightRes(ReachedCount() > 0);
    }

    /// <summary>
    /// Called by a truck that arrived or was destroyed.
    /// </summary>
    public void TruckOver()
    {
        for (int i = 0; i < truckList.Count; i++)
        {
            if (!truckList[i].IsDie && !truckList[i].Reached)
            {
                return;
            }
        }
        FightRes(ReachedCount() > 0);
    }

    public Vector3 GetAliveTruckPosition()
    {
        for (int i = 0; i < truckList.Count; i++)
        {
            if (!truckList[i].IsDie && !truckList[i].Reached)
            {
                return truckList[i].transform.position;
            }
        }
        return Vector3.zero;
    }

    private int ReachedCount()
    {
        int count = 0;
        for (int i = 0; i < truckList.Count; i++)
        {
            if (truckList[i].Reached && !truckList[i].IsDie)
            {
                count++;
            }
        }
        return count;
    }

    private void FightRes(bool win)
    {
        if (sendEndingMsg)
        {
            return;
        }
        sendEndingMsg = true;
        // The server takes the remaining hp of three trucks; trucks that did not arrive count 0.
        List<int> hpList = new List<int>();
        for (int i = 0; i < TruckCount; i++)
        {
            bool arrived = i < truckList.Count && truckList[i].Reached && !truckList[i].IsDie;
            hpList.Add(arrived ? truckList[i].GetComponent<ArmyData>().currentHP : 0);
        }
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendEndTransportRequest(win, ActorManager.GetInstance().GetOnFightArmyServerIDList(),
            ActorManager.GetInstance().GetOnFightArmyDeadList(), hpList);
    }
}
