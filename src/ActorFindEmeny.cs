/*
 * Looks for an enemy only when the actor has no selected target, and succeeds if FindEmeny finds
 * one; an actor that already has a target makes the task fail.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Actor")]
public class ActorFindEmeny : Action
{
    private Actor actor;
    public ActorFindEmeny() { }

    public override void OnAwake()
    {
        actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
        if (actor.GetSelectTarget() == null)
        {
            bool isFind = actor.FindEmeny();
            return isFind ? TaskStatus.Success : TaskStatus.Failure;
        }
        return TaskStatus.Failure;
    }
}
