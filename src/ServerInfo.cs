/// <summary>A game server of the server list: address, name and state.</summary>
public class ServerInfo
{
    public int serverid;
    public string servername;
    public int status;
    public string dns;
    public int port;
    public string url;
    public string version;
}

/// <summary>The client version a.b.c.d (Game.SetGameVersion).</summary>
public struct GameVersion
{
    public int v1;
    public int v2;
    public int v3;
    public int v4;
}
