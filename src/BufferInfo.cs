/*
 * Holds one buff's settings and timing as a value type, and reports its remaining time from the
 * server clock.
 */
using System.Collections.Generic;

public struct BufferInfo
{
	public int bufferID;

	public int bufferType;

	public int duration;

	public int interval;

	public List<Common.PropName> affecttype;

	public List<float> affectvalue;

	public List<float> addinPropValue;

	public string buffeffectname;

	public string buffeffectsolidername;

	public string bufferPID;

	public int bufferSkillID;

	public bool needBindEffect;

	public long startTime;

	public long endTime;

	public float currInterval;

	public float GetRestTime()
	{
		long currentServerMiliTime = ClockTimerManager.GetInstance().GetCurrentServerMiliTime();
		// Milliseconds become seconds, so 2500 ms left gives 2.5; once endTime has passed the
		// result is negative.
		return (float)(this.endTime - currentServerMiliTime) / 1000f;
	}
}
