/*
 * Succeeds when a Field exists for this unit's side: enemies look theirs up by fieldID through
 * EmenyManager, and others take ActorManager's field.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Tank")]
public class HasField : Action
{
    private ArmyData armyData;
    public HasField()
    {

    }

    public override void OnAwake()
    {
        armyData = gameObject.GetComponent<ArmyData>();
    }

    public override TaskStatus OnUpdate()
    {
        Field field = null;
        if (armyData.isEmney)
        {
            // An enemy with an empty fieldID skips the lookup, leaving field null so the task
            // fails.
            if (armyData.fieldID != string.Empty)
                field = EmenyManager.GetInstance().GetField(armyData.fieldID);
        }
        else
            field = ActorManager.GetInstance().GetField();
        if (field != null)
            return TaskStatus.Success;
        return TaskStatus.Failure;
    }
}
