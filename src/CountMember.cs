/// <summary>How many legion members hold an office, and how many of them are online.</summary>
public class CountMember
{
    public int count;
    public int countOnline;
}
