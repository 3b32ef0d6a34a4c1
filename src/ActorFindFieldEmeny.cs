/*
 * Behavior tree action that runs the actor's FindFieldEmenyPosition search on every tick,
 * succeeding when it returns true and failing otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskCategory("Actor")]
public class ActorFindFieldEmeny : Action
{
    private Actor actor;
    public ActorFindFieldEmeny() { }

    public override void OnAwake()
    {
        actor = gameObject.GetComponent<Actor>();
    }

    public override TaskStatus OnUpdate()
    {
        bool isFind = actor.FindFieldEmenyPosition();
        return isFind ? TaskStatus.Success : TaskStatus.Failure;
    }
}
