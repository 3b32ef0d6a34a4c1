// Stand-in for the Behavior Designer runtime (BehaviorDesigner.Runtime.Tasks): the task base classes the project's AI tasks
// derive from, their status, the Sequence and Selector the trees are built of, and the editor category attribute.
// A task is run by the Behavior that holds it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Inactive, Failure, Success, Running }

    public abstract class Task
    {
        public GameObject gameObject;
        public Transform transform;
        public Behavior Owner;
        bool mStarted;

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
        public virtual void OnEnd() { }

        // One tick: OnStart when the task begins, OnUpdate, OnEnd once it answers Success or Failure.
        internal TaskStatus Tick()
        {
            if (!mStarted) { mStarted = true; OnStart(); }
            TaskStatus s = OnUpdate();
            if (s != TaskStatus.Running) { mStarted = false; OnEnd(); }
            return s;
        }

        internal virtual void Abort()
        {
            if (mStarted) { mStarted = false; OnEnd(); }
        }
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }

    public abstract class ParentTask : Task
    {
        public List<Task> children = new List<Task>();
        protected int current;

        public override void OnStart() { current = 0; }

        // Runs the children from the current one on: `stop` ends the run with that answer, the other goes on to the next child.
        protected TaskStatus Run(TaskStatus stop, TaskStatus end)
        {
            for (; current < children.Count; current++)
            {
                TaskStatus s = children[current].Tick();
                if (s == TaskStatus.Running || s == stop) return s;
            }
            return end;
        }

        internal override void Abort()
        {
            foreach (Task child in children) child.Abort();
            base.Abort();
        }
    }

    /// <summary>Runs its children in order until one fails.</summary>
    public class Sequence : ParentTask
    {
        public override TaskStatus OnUpdate() { return Run(TaskStatus.Failure, TaskStatus.Success); }
    }

    /// <summary>Runs its children in order until one succeeds.</summary>
    public class Selector : ParentTask
    {
        public override TaskStatus OnUpdate() { return Run(TaskStatus.Success, TaskStatus.Failure); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public readonly string Category;
        public TaskCategoryAttribute(string category) { Category = category; }
    }
}
