// Stand-in for the game server's TCP side (main, guild-war and battle connections, 127.0.0.1 only).
// Wire layout of every frame: varint32 length of the rest, the command id as a 2-byte big-endian
// signed short, then the protobuf body. The battle connection's first frame is command 0 with
// body = conv (4-byte big-endian uint) + UTF-8 token. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace StandIn
{
    /// <summary>
    /// Each listener accepts loopback clients in an endless loop and serves every connection on its
    /// own task. A battle connection must first send the command-0 conv/token frame. After that,
    /// frames are read one at a time and handed to OnFrame, and a handler exception is only logged.
    /// On end of stream or a read error, OnClose runs before the socket is closed.
    /// </summary>
    enum Link { Main, Gvg, Battle }

    static class Links
    {
        public static readonly Dictionary<Link, string> All = new Dictionary<Link, string>
        {
            { Link.Main, "game" }, { Link.Gvg, "gvg" }, { Link.Battle, "battle" },
        };
    }

    /// <summary>One client connection; Pid is set once the connection is tied to a player.</summary>
    sealed class Conn
    {
        public readonly Link Link;
        public string Pid;
        public uint Conv;
        public string Token;
        readonly TcpClient client;
        readonly Stream stream;

        public Conn(Link link, TcpClient c)
        {
            Link = link;
            client = c;
            stream = c.GetStream();
        }

        public void Send(short cmd, byte[] body)
        {
            var frame = new MemoryStream();
            uint len = (uint)(body.Length + 2);
            while (len >= 0x80)
            {
                frame.WriteByte((byte)(len | 0x80));
                len >>= 7;
            }
            frame.WriteByte((byte)len);
            frame.WriteByte((byte)(cmd >> 8));
            frame.WriteByte((byte)cmd);
            frame.Write(body, 0, body.Length);
            lock (this)
            {
                try
                {
                    frame.WriteTo(stream);
                }
                catch (Exception e)
                {
                    Log.Line(Link + " send failed: " + e.Message);
                }
            }
        }

        public void Close()
        {
            client.Close();
        }

        /// <summary>Reads one frame; false at the end of the stream.</summary>
        public bool Read(out short cmd, out byte[] body)
        {
            cmd = 0;
            body = null;
            uint len = 0;
            for (int shift = 0; ; shift += 7)
            {
                int b = stream.ReadByte();
                if (b < 0) return false;
                if (shift > 28) throw new InvalidDataException("bad varint32 length");
                len |= (uint)(b & 0x7f) << shift;
                if ((b & 0x80) == 0) break;
            }
            if (len < 2 || len > 16 * 1024 * 1024) throw new InvalidDataException("bad frame length " + len);
            byte[] frame = new byte[len];
            stream.ReadExactly(frame, 0, frame.Length);
            cmd = (short)((frame[0] << 8) | frame[1]);
            body = new byte[len - 2];
            Array.Copy(frame, 2, body, 0, body.Length);
            return true;
        }
    }

    static partial class TcpServer
    {
        /// <summary>Handles one request frame; set by the game part (Game.cs).</summary>
        public static Action<Conn, short, byte[]> OnFrame = (c, cmd, body) => Log.Line(c.Link + " cmd " + cmd + " (" + body.Length + " bytes) not handled");
        public static Action<Conn> OnClose = c => { };

        public static void Start(int port, Link link)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            System.Threading.Tasks.Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client = await listener.AcceptTcpClientAsync();
                    client.NoDelay = true;
                    _ = System.Threading.Tasks.Task.Run(() => Serve(new Conn(link, client)));
                }
            });
        }

        static void Serve(Conn conn)
        {
            Log.Line(conn.Link + " connection opened");
            try
            {
                short cmd;
                byte[] body;
                if (conn.Link == Link.Battle)
                {
                    // The battle connection opens with command 0: conv (big-endian uint) + token.
                    if (!conn.Read(out cmd, out body) || cmd != 0 || body.Length < 4)
                    {
                        Log.Line("battle: first frame is not the conv/token frame");
                        return;
                    }
                    conn.Conv = (uint)((body[0] << 24) | (body[1] << 16) | (body[2] << 8) | body[3]);
                    conn.Token = Encoding.UTF8.GetString(body, 4, body.Length - 4);
                }
                while (conn.Read(out cmd, out body))
                {
                    try
                    {
                        OnFrame(conn, cmd, body);
                    }
                    catch (Exception e)
                    {
                        Log.Line(conn.Link + " cmd " + cmd + " failed: " + e);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is InvalidDataException || e is EndOfStreamException)
            {
                Log.Line(conn.Link + " connection: " + e.Message);
            }
            finally
            {
                OnClose(conn);
                conn.Close();
                Log.Line(conn.Link + " connection closed");
            }
        }
    }

    static class Log
    {
        public static void Line(string s)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + s);
        }
    }
}
