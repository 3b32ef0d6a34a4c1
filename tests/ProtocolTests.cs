// The protocol layer end to end: GameServerNetProcess connects over GameListner/USocket to a listener in this test, which
// checks the frame the client writes and answers with a reply the client must dispatch to the handler its switch names.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CSProtoData;
using UnityEngine;
using Xunit;

// Every test drives the one static stand-in player (World, Time), so test classes must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProtocolTests : IDisposable
{
    readonly string dataRoot = Path.Combine(Path.GetTempPath(), "protocol-test-" + Guid.NewGuid().ToString("N"));
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    TcpClient peer;
    GameServerNetProcess net;

    public ProtocolTests()
    {
        StandInPlayer.Reset();
        StandInPlayer.DataRoot = dataRoot;
        // As the player sets it before the first scene: the frames' Game.Update makes GroupFightData, which reads
        // its map layouts once, for the whole process.
        StandInPlayer.ResourcesRoot = StandInHost.Program.FindResources();
        // Frames at 30 per second of wall time, so the client's connect timeout (20 s of game time) cannot pass early.
        StandInPlayer.RealTime = true;
        listener.Start();
    }

    public void Dispose()
    {
        if (net != null) net.ClearSocket();
        peer?.Close();
        listener.Stop();
        StandInPlayer.Reset();
        StandInPlayer.RealTime = false;
        try { Directory.Delete(dataRoot, true); } catch (IOException) { }
    }

    [Fact]
    public void AuthReplyIsDispatchedToAuthStoC()
    {
        NetworkStream s = ConnectAndCheckAuthRequest();
        byte[] reply = Frame(-(short)MessageCmdConstant.S2CAUTH, new AuthResponse { success = true, pid = "pid-42" });
        s.Write(reply, 0, reply.Length);
        CheckResRequestFollows(s);
    }

    [Fact]
    public void ReplySplitAcrossTwoReadsIsOneMessage()
    {
        NetworkStream s = ConnectAndCheckAuthRequest();
        byte[] reply = Frame(-(short)MessageCmdConstant.S2CAUTH, new AuthResponse { success = true, pid = "pid-42" });
        // The cut falls inside the command id: the length byte and the command's high byte go first.
        s.Write(reply, 0, 2);
        s.Flush();
        Thread.Sleep(200);
        s.Write(reply, 2, reply.Length - 2);
        CheckResRequestFollows(s);
    }

    // Game and GameServerNetProcess as the first scene holds them; the client connects to the listener, pings, then sends
    // the auth request: varint32 length, 2-byte big-endian command id, protobuf AuthRequest.
    NetworkStream ConnectAndCheckAuthRequest()
    {
        Game game = new GameObject("Game").AddComponent<Game>();
        game.loginID = "login-42";
        game.ServerID = 7;
        net = new GameObject("GameServerNetProcess").AddComponent<GameServerNetProcess>();
        StandInPlayer.Step();
        System.Threading.Tasks.Task<TcpClient> accept = listener.AcceptTcpClientAsync();
        Assert.True(net.InitNetWork("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
        Assert.True(accept.Wait(5000), "client did not connect");
        peer = accept.Result;
        peer.NoDelay = true;
        NetworkStream s = peer.GetStream();
        s.ReadTimeout = 10000;

        byte[] body = Await(s, (short)MessageCmdConstant.CAUTH);
        AuthRequest auth = ProtoBuf.Serializer.Deserialize<AuthRequest>(new MemoryStream(body));
        Assert.Equal("login-42", auth.loginid);
        Assert.Equal(7, auth.serverid);
        return s;
    }

    // AuthStoC, reached through the S2CAUTH case of DealWithMessageList, stores the pid and asks for the player's resources.
    void CheckResRequestFollows(NetworkStream s)
    {
        byte[] body = Await(s, (short)MessageCmdConstant.C2SGETRESREQUEST);
        Assert.Equal("pid-42", ProtoBuf.Serializer.Deserialize<ResRequest>(new MemoryStream(body)).pid);
        Assert.Equal("pid-42", Game.GetInstance().Pid);
    }

    // Runs frames until a frame with the wanted command arrives (others, such as pings, are skipped) and returns its body.
    static byte[] Await(NetworkStream s, short cmd)
    {
        System.Threading.Tasks.Task<byte[]> read = System.Threading.Tasks.Task.Run(() =>
        {
            while (true)
            {
                byte[] content = ReadFrame(s);
                if ((short)((content[0] << 8) | content[1]) == cmd)
                    return content[2..];
            }
        });
        var watch = Stopwatch.StartNew();
        while (!read.IsCompleted && watch.Elapsed.TotalSeconds < 10)
            StandInPlayer.Step();
        Assert.True(read.IsCompletedSuccessfully, "no frame with command " + cmd + " arrived");
        return read.Result;
    }

    static byte[] ReadFrame(Stream s)
    {
        int length = 0;
        for (int shift = 0; ; shift += 7)
        {
            int b = s.ReadByte();
            if (b < 0) throw new EndOfStreamException();
            length |= (b & 0x7f) << shift;
            if ((b & 0x80) == 0) break;
        }
        byte[] content = new byte[length];
        for (int read = 0; read < length; )
        {
            int n = s.Read(content, read, length - read);
            if (n <= 0) throw new EndOfStreamException();
            read += n;
        }
        return content;
    }

    // One frame as the server writes it: varint32 length of the content, then the command id (big-endian) and the body.
    static byte[] Frame<T>(int cmd, T message)
    {
        var content = new MemoryStream();
        content.WriteByte((byte)(cmd >> 8));
        content.WriteByte((byte)cmd);
        ProtoBuf.Serializer.Serialize(content, message);
        var frame = new MemoryStream();
        for (uint n = (uint)content.Length; ; n >>= 7)
        {
            if (n < 0x80) { frame.WriteByte((byte)n); break; }
            frame.WriteByte((byte)(n | 0x80));
        }
        content.WriteTo(frame);
        return frame.ToArray();
    }
}
