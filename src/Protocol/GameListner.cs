using System.IO;
using cocosocket4unity;

/// <summary>
/// Listener of a game-server socket: type 1 is the main connection, 2 the guild-war one. It runs on
/// the socket's thread. Each frame is a 2-byte big-endian command id and a protobuf body; the body
/// goes into that connection's queue of GameServerNetProcess, which handles it in Update.
/// </summary>
public class GameListner : SocketListner
{
    GameServerNetProcess gnp;
    int type;

    public GameListner(GameServerNetProcess gnp, int type)
    {
        this.gnp = gnp;
        this.type = type;
    }

    public override void OnOpen(USocket us)
    {
        if (type == 1)
            gnp.Connected();
        else
            gnp.GvGConnected();
    }

    public override void OnMessage(USocket us, byte[] data)
    {
        if (data.Length < 2)
            return;
        int cmd = (short)((data[0] << 8) | data[1]);
        MemoryStream stream = new MemoryStream(data, 2, data.Length - 2, false);
        if (type == 1)
            gnp.PutMessage(cmd, stream);
        else
            gnp.PutGroupFightMessage(cmd, stream);
    }

    public override void OnClose(USocket us, bool fromRemote)
    {
        gnp.Error("closed by server");
    }

    public override void OnError(USocket us, string err)
    {
        gnp.Error(err);
    }
}
