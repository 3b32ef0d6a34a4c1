// Stand-in for the Behavior Designer runtime (BehaviorDesigner.Runtime.Behavior, BehaviorTree): the tree assets are editor data
// and are not loaded; a behaviour runs the tasks put in `tasks` as one sequence, one step per frame while it is enabled and active.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        // Run in order: a Success goes on to the next task, Running resumes the same task next frame, a Failure or the end of
        // the list starts the sequence over on the next frame. Each task gets OnAwake once, then OnStart ... OnUpdate ... OnEnd.
        public List<Task> tasks = new List<Task>();

        bool mRunning;
        int mIndex;
        Task mStarted;

        void OnEnable() { EnableBehavior(); }
        void OnDisable() { DisableBehavior(true); }

        public void EnableBehavior()
        {
            mRunning = true;
            if (!enabled) enabled = true;
        }

        public void DisableBehavior() { DisableBehavior(false); }

        // pause keeps the place in the sequence for the next EnableBehavior; otherwise it starts over.
        public void DisableBehavior(bool pause)
        {
            mRunning = false;
            if (mStarted != null) { Task t = mStarted; mStarted = null; t.OnEnd(); }
            if (!pause) mIndex = 0;
        }

        void Update()
        {
            for (int steps = 0; mRunning && steps < tasks.Count; steps++)
            {
                if (mIndex >= tasks.Count) mIndex = 0;
                Task t = tasks[mIndex];
                if (t == null) { mIndex++; continue; }
                if (mStarted != t)
                {
                    if (!t.awoken) { t.gameObject = gameObject; t.transform = transform; t.Owner = this; t.awoken = true; t.OnAwake(); }
                    mStarted = t;
                    t.OnStart();
                }
                TaskStatus s = t.OnUpdate();
                if (s == TaskStatus.Running) return;
                mStarted = null;
                t.OnEnd();
                if (s == TaskStatus.Failure || ++mIndex >= tasks.Count) { mIndex = 0; return; }
            }
        }
    }

    public class BehaviorTree : Behavior { }
}
