using System.IO;

/// <summary>
/// One received message waiting in a GameServerNetProcess queue: its command id as it came off the
/// wire (replies are negative) and its protobuf body.
/// </summary>
public class NetMsg
{
    public int cmd;
    public MemoryStream stream;
}
