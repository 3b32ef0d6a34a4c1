/// <summary>
/// Plain data holder for a skill trigger's type, value, interval and timing.
/// </summary>
public class SkillTrigger
{
	public int skillID;

	public int triggerType;

	public float triggerValue;

	public float interval;

	public bool affectSelf;

	public float elapseTime;
}
