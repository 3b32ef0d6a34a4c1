// Stand-in for the ReplayKitBridge plug-in (screen recording and sharing on iOS): the singleton exists, nothing is recorded.
public class ReplayKitBridge
{
    public static readonly ReplayKitBridge Instance = new ReplayKitBridge();
}
