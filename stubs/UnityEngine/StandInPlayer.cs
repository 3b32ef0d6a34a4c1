// Stand-in for the Unity engine's player loop and UnityEngine.Time. StandInPlayer is NOT an engine type: it is the host the player
// program and the tests use to register scenes (builders), run frames and set where data lives. Time advances by a fixed step.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class StandInPlayer
    {
        /// <summary>Seconds of game time per frame (Time.deltaTime before timeScale).</summary>
        public const float FrameTime = 1f / 30f;
        /// <summary>Folder holding persistent/, streaming/, data/, cache/ and the PlayerPrefs file.</summary>
        public static string DataRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "PlayerData");
        /// <summary>Folder read by Resources.Load (the game ships it as src/Resources).</summary>
        public static string ResourcesRoot { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>When true, frames are paced to the wall clock (Time still advances by FrameTime each frame).</summary>
        public static bool RealTime { get; set; }
        /// <summary>Application.version.</summary>
        public static string Version { get; set; } = "1.0.0";
        /// <summary>Raised at the start of every frame, before any script runs: the player's own work between frames.</summary>
        public static event Action BetweenFrames;
        /// <summary>Which of a prefab view's variant lines ("?<variant> ...") apply: set by a scene's builder for the objects made in
        /// that scene (the PVP battles' units carry the PVP scripts), none on each scene load.</summary>
        public static string ViewVariant { get; set; }
        /// <summary>True once Application.Quit was called.</summary>
        public static bool QuitRequested { get; private set; }

        static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<AsyncOperation> s_LoadOps = new List<AsyncOperation>();
        static string s_PendingScene;
        static Stopwatch s_Clock = Stopwatch.StartNew();
        internal static string s_LoadedScene = "";
        internal static int s_LoadedIndex = -1;

        public static void RegisterScene(string name, Action builder)
        {
            s_Scenes.RemoveAll(s => s.Key == name);
            s_Scenes.Add(new KeyValuePair<string, Action>(name, builder));
        }

        /// <summary>Loads the first scene now (builder, then Awake/OnEnable); null loads none.</summary>
        public static void Start(string firstScene)
        {
            s_Clock.Restart();
            if (firstScene != null) LoadNow(firstScene);
        }

        /// <summary>One frame: BetweenFrames (a finger it puts down is down from this frame), Start, FixedUpdate, the trigger pass, Update, animation events, Invoke, coroutines, LateUpdate, end-of-frame coroutines,
        /// due Destroy calls, then a pending LoadLevel.</summary>
        public static void Step()
        {
            if (Time.s_FrameCount > 0)
            {
                Time.s_UnscaledTime += FrameTime;
                Time.s_Time += FrameTime * Time.timeScale;
            }
            Time.s_FrameCount++;
            if (RealTime)
            {
                double wait = Time.s_UnscaledTime - s_Clock.Elapsed.TotalSeconds;
                if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            try { BetweenFrames?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            Input.NextFrame();
            World.RunStarts();
            World.CallAll("FixedUpdate");
            Physics.StepTriggers();
            World.CallAll("Update");
            Animator.SendEvents();
            Coroutines.TickInvokes();
            Coroutines.Tick(false);
            World.RunStarts();
            World.CallAll("LateUpdate");
            Coroutines.Tick(true);
            World.ProcessDestroys(false);
            if (s_PendingScene != null) { string s = s_PendingScene; s_PendingScene = null; LoadNow(s); }
        }

        /// <summary>Start(firstScene), then Step() until Application.Quit or stop() returns true; on Quit sends OnApplicationQuit.</summary>
        public static void Run(string firstScene, Func<bool> stop = null)
        {
            Start(firstScene);
            while (!QuitRequested && (stop == null || !stop())) Step();
            if (QuitRequested) foreach (var mb in World.Behaviours.ToArray()) if (!mb.m_Destroyed) Messages.Invoke(mb, "OnApplicationQuit", null);
        }

        /// <summary>Sends OnApplicationPause(paused) and OnApplicationFocus(!paused) to every script, as a device would.</summary>
        public static void SetPaused(bool paused)
        {
            foreach (var mb in World.Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_GameObject.IsLive) { Messages.Invoke(mb, "OnApplicationPause", paused); Messages.Invoke(mb, "OnApplicationFocus", !paused); }
        }

        /// <summary>Forgets every object, scene, coroutine, time, PlayerPrefs held in memory and cached resource (for tests).
        /// DataRoot, ResourcesRoot, RealTime and Version are kept.</summary>
        public static void Reset()
        {
            foreach (var go in World.Objects) { go.m_Destroyed = true; foreach (var c in go.m_Components) c.m_Destroyed = true; }
            World.Clear(); Coroutines.Clear(); Resources.Clear(); PlayerPrefs.Clear(); Camera.ClearAll();
            s_Scenes.Clear(); s_LoadOps.Clear(); s_PendingScene = null; s_LoadedScene = ""; s_LoadedIndex = -1;
            BetweenFrames = null; QuitRequested = false;
            Time.Reset(); Input.Reset(); Random.ResetState(); s_Clock.Restart();
        }

        internal static void RequestQuit() => QuitRequested = true;
        internal static double RealSeconds => s_Clock.Elapsed.TotalSeconds;

        internal static AsyncOperation RequestLoad(string name)
        {
            s_PendingScene = name;
            var op = new AsyncOperation();
            s_LoadOps.Add(op);
            return op;
        }

        static void LoadNow(string name)
        {
            int index = s_Scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            foreach (var go in World.Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy) go.DestroyNow();
            s_LoadedScene = name; s_LoadedIndex = index;
            Time.s_LevelLoadTime = Time.s_Time;
            World.LoadingScene = true;
            ViewVariant = null;
            try { s_Scenes[index].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { World.LoadingScene = false; }
            var roots = new List<GameObject>();
            foreach (var go in World.Objects) { if (go.m_Loading) go.m_Loading = false; if (go.m_Transform.m_Parent == null) roots.Add(go); }
            foreach (var r in roots) World.Refresh(r);
            foreach (var mb in World.Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_GameObject.IsLive) Messages.Invoke(mb, "OnLevelWasLoaded", index);
            foreach (var op in s_LoadOps) op.m_Done = true;
            s_LoadOps.Clear();
        }
    }

    public static class Time
    {
        internal static float s_Time, s_UnscaledTime, s_LevelLoadTime;
        internal static int s_FrameCount;
        static float s_TimeScale = 1f;
        internal static void Reset() { s_Time = s_UnscaledTime = s_LevelLoadTime = 0f; s_FrameCount = 0; s_TimeScale = 1f; }

        public static float time => s_Time;
        public static float deltaTime => StandInPlayer.FrameTime * s_TimeScale;
        public static float unscaledDeltaTime => StandInPlayer.FrameTime;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }
        public static int frameCount => s_FrameCount;
        public static float timeSinceLevelLoad => s_Time - s_LevelLoadTime;
        public static float realtimeSinceStartup => StandInPlayer.RealTime ? (float)StandInPlayer.RealSeconds : s_UnscaledTime;
    }
}
