/// <summary>Callback of a ClockTimerManager clock made by CreateClock; gets the clock's server time.</summary>
public class ClockItem
{
    public delegate void changeData(long ticket);
}

/// <summary>Callback of a ClockTimerManager clock made by CreateClock2; gets the clock's name.</summary>
public class ClockItem2
{
    public delegate void changeData(string name);
}
