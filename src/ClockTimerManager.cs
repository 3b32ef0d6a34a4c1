using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Server time and named alarm clocks. The server time is the last value a pong brought, plus the
/// time passed on this device since. Clocks made by CreateClock fire at an absolute server second
/// (looping ones again every step seconds until removed); clocks made by CreateClock2 fire once,
/// a number of seconds from now. Created on first use on its own GameObject, which survives scene
/// loads, so its Update runs the clocks every frame.
/// </summary>
public class ClockTimerManager : MonoBehaviour
{
    private class Clock
    {
        public string name;
        public long endTime;
        public bool loop;
        public long step;
        public ClockItem.changeData func;
        public ClockItem2.changeData func2;
    }

    private static ClockTimerManager clockTimerManager;
    private List<Clock> clockList = new List<Clock>();
    private List<Clock> clockList2 = new List<Clock>();

    // Server seconds and milliseconds at the last update, and the device time they were taken at.
    private long serverSeconds;
    private float secondsTakenAt;
    private long serverMiliSeconds;
    private float miliSecondsTakenAt;

    public static ClockTimerManager GetInstance()
    {
        if (clockTimerManager == null)
        {
            GameObject go = new GameObject("ClockTimerManager");
            DontDestroyOnLoad(go);
            clockTimerManager = go.AddComponent<ClockTimerManager>();
            // Until the first pong, the device clock is the best guess of the server time.
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            clockTimerManager.UpdateInterViewTime(now / 1000);
            clockTimerManager.UpdateInterViewMiliTime(now);
        }
        return clockTimerManager;
    }

    /// <summary>
    /// The current server time in seconds; setting it sets the server time of this moment.
    /// </summary>
    public long ServerTime
    {
        get { return GetCurrentServerTime(); }
        set { UpdateInterViewTime(value); }
    }

    public void UpdateInterViewTime(long seconds)
    {
        serverSeconds = seconds;
        secondsTakenAt = Time.realtimeSinceStartup;
    }

    public void UpdateInterViewMiliTime(long miliSeconds)
    {
        serverMiliSeconds = miliSeconds;
        miliSecondsTakenAt = Time.realtimeSinceStartup;
    }

    public long GetCurrentServerTime()
    {
        return serverSeconds + (long)(Time.realtimeSinceStartup - secondsTakenAt);
    }

    public long GetCurrentServerMiliTime()
    {
        return serverMiliSeconds + (long)((Time.realtimeSinceStartup - miliSecondsTakenAt) * 1000f);
    }

    /// <summary>
    /// func gets the server second the clock was set for. Several clocks may share a name.
    /// </summary>
    public void CreateClock(long endTime, bool loop, ClockItem.changeData func, long step, string name)
    {
        Clock clock = new Clock();
        clock.name = name;
        clock.endTime = endTime;
        clock.loop = loop && step > 0;
        clock.step = step;
        clock.func = func;
        clockList.Add(clock);
    }

    /// <summary>
    /// Fires func(name) once, seconds from now; a clock of the same name is replaced.
    /// </summary>
    public void CreateClock2(long seconds, ClockItem2.changeData func, string name)
    {
        RemoveClock2(name);
        Clock clock = new Clock();
        clock.name = name;
        clock.endTime = GetCurrentServerTime() + seconds;
        clock.func2 = func;
        clockList2.Add(clock);
    }

    public bool HasClock(string name)
    {
        return clockList.Exists(a => a.name == name);
    }

    public void RemoveClock(string name)
    {
        clockList.RemoveAll(a => a.name == name);
    }

    public void RemoveClock2(string name)
    {
        clockList2.RemoveAll(a => a.name == name);
    }

    /// <summary>
    /// Seconds until the first clock of this name fires, 0 when there is none.
    /// </summary>
    public long GetNextClockTime(string name)
    {
        Clock clock = clockList.Find(a => a.name == name);
        if (clock == null)
        {
            return 0;
        }
        return Math.Max(0, clock.endTime - GetCurrentServerTime());
    }

    /// <summary>
    /// Back at the login screen: no clock of the last session may fire.
    /// </summary>
    public void ClearClockList()
    {
        clockList.Clear();
        clockList2.Clear();
    }

    /// <summary>
    /// After a reconnect the looping clocks start their period again from the new server time;
    /// one-shot clocks keep their absolute time and fire if it has passed.
    /// </summary>
    public void ResetClockList()
    {
        long now = GetCurrentServerTime();
        foreach (Clock clock in clockList)
        {
            if (clock.loop)
            {
                clock.endTime = now + clock.step;
            }
        }
    }

    void Update()
    {
        long now = GetCurrentServerTime();
        // Callbacks may create or remove clocks, so the due ones are listed first, and one removed
        // by an earlier callback does not fire.
        foreach (Clock clock in clockList.FindAll(a => a.endTime <= now))
        {
            if (!clockList.Contains(clock))
            {
                continue;
            }
            if (clock.loop)
            {
                long time = clock.endTime;
                while (clock.endTime <= now)
                {
                    clock.endTime += clock.step;
                }
                clock.func(time);
            }
            else
            {
                clockList.Remove(clock);
                clock.func(clock.endTime);
            }
        }
        foreach (Clock clock in clockList2.FindAll(a => a.endTime <= now))
        {
            if (clockList2.Remove(clock))
            {
                clock.func2(clock.name);
            }
        }
    }
}
