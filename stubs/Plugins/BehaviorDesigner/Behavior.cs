// Stand-in for the Behavior Designer runtime (BehaviorDesigner.Runtime.Behavior, BehaviorTree): a behaviour runs the tree its
// prefab's view names (`BehaviorTree:<Resources path>`): a text asset, one task per line by its class name, the children of a
// Sequence or Selector indented under it, '#' for a comment. The tree is ticked once per frame while it is enabled and active;
// a task that answers Running is resumed on the next frame, a finished tree starts over on the next frame.
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class Behavior : MonoBehaviour
    {
        /// <summary>Stand-in field (the inspector's tree): the Resources path of the tree's text, set by the prefab's view.</summary>
        public string asset;

        Task mRoot;
        bool mRunning;

        void OnEnable() { EnableBehavior(); }
        void OnDisable() { DisableBehavior(true); }

        public void EnableBehavior()
        {
            mRunning = true;
            if (!enabled) enabled = true;
        }

        public void DisableBehavior() { DisableBehavior(false); }

        // Stops the running tasks (their OnEnd); the tree starts over when enabled again.
        public void DisableBehavior(bool pause)
        {
            mRunning = false;
            if (mRoot != null) mRoot.Abort();
        }

        void Update()
        {
            if (!mRunning) return;
            if (mRoot == null)
            {
                if (string.IsNullOrEmpty(asset)) return;
                mRoot = Load(asset);
                if (mRoot == null) { asset = null; return; }
            }
            mRoot.Tick();
        }

        Task Load(string path)
        {
            TextAsset text = Resources.Load<TextAsset>(path);
            if (text == null) { Debug.LogError("behaviour tree " + path + " not found"); return null; }
            var stack = new List<KeyValuePair<int, Task>>();
            Task root = null;
            foreach (string raw in text.text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                string name = line.Trim();
                if (name.Length == 0 || name.StartsWith("#")) continue;
                int indent = line.Length - line.TrimStart().Length;
                Type type = TaskType(name);
                if (type == null) { Debug.LogError("behaviour tree " + path + ": no task " + name); return null; }
                var task = (Task)Activator.CreateInstance(type);
                task.gameObject = gameObject; task.transform = transform; task.Owner = this;
                while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent) stack.RemoveAt(stack.Count - 1);
                if (stack.Count == 0) root = task;
                else if (stack[stack.Count - 1].Value is ParentTask parent) parent.children.Add(task);
                else { Debug.LogError("behaviour tree " + path + ": " + name + " under a task"); return null; }
                stack.Add(new KeyValuePair<int, Task>(indent, task));
            }
            if (root != null) AwakeTasks(root);
            return root;
        }

        static void AwakeTasks(Task task)
        {
            task.OnAwake();
            if (task is ParentTask parent) foreach (Task child in parent.children) AwakeTasks(child);
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static Type TaskType(string name)
        {
            lock (s_Types)
            {
                if (s_Types.TryGetValue(name, out Type hit)) return hit;
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && t.Name == name && typeof(Task).IsAssignableFrom(t) && !t.IsAbstract) return s_Types[name] = t;
                }
                return null;
            }
        }
    }

    public class BehaviorTree : Behavior { }
}
