/*
 * Throttles flag-point searches to about once per second. OnAwake reads side and group id from
 * ArmyData, and for armyType 1 it reads leadership from Actor; any other type counts as a leader.
 * Only leaders ask DuoQi for the next grab-flag point, and the task succeeds every tick.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Tank")]
public class FindFlag : Action
{
    /// <summary>
    /// Starts at 1, so the first search comes about one second after the task starts ticking.
    /// </summary>
    private float interTime = 1;
    private bool isEmeny;
    private bool isLeader;
    private int groupID;
	public FindFlag()
	{

	}

    public override void OnAwake()
    {
        ArmyData data = gameObject.GetComponent<ArmyData>();
        if (data.armyType == 1)
        {
            Actor actor = gameObject.GetComponent<Actor>();
            isLeader = actor.IsLeader();
            isEmeny = data.isEmney;
            groupID = data.id;
        }
        else
        {
            isLeader = true;
            isEmeny = data.isEmney;
            groupID = data.id;
        }
    }

    public override TaskStatus OnUpdate()
    {
        if(interTime<=0)
        {
            if (isLeader)
            {
                DuoQi.GetInstance().FindNextGrabFlagPoint(groupID, transform, isEmeny);
            }
            interTime = 1;
        }
        interTime -= Time.deltaTime;
        return TaskStatus.Success;
    }
}
