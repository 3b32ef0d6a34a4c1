// Stand-in for the Behavior Designer runtime (BehaviorDesigner.Runtime.Tasks): the task base classes the project's AI tasks
// derive from, their status and the editor category attribute. A task is run by the Behavior that holds it.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        public GameObject gameObject;
        public Transform transform;
        public Behavior Owner;
        internal bool awoken;

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnEnd() { }
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public readonly string Category;
        public TaskCategoryAttribute(string category) { Category = category; }
    }
}
