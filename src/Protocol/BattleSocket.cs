using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ProtoBuf;
using UnityEngine;

namespace BattleClient
{
    /// <summary>
    /// The connection to a battle server. Open connects over TCP to the host and port a match
    /// notification names and first sends a frame with command 0 whose body is conv (4 bytes,
    /// big-endian) followed by the UTF-8 token. Every frame, both ways, is a varint32 length, then
    /// the command id as a 2-byte big-endian short, then the protobuf body. Received frames go to
    /// the callback on the receive thread. Messages sent while the connection is still being made
    /// go out right after the greeting.
    /// </summary>
    public class BattleSocket
    {
        public delegate void ReceiveHandler(BattleSocket socket, short cmd, byte[] data, int offset, int length);

        readonly ReceiveHandler onReceive;
        readonly int maxFrame;
        readonly int connectTimeout;
        readonly object sync = new object();
        TcpClient client;
        NetworkStream stream;
        List<byte[]> pending = new List<byte[]>();

        /// <param name="onReceive">Gets each received frame (on the receive thread).</param>
        /// <param name="maxFrame">Largest frame accepted, in bytes.</param>
        /// <param name="connectTimeout">Seconds allowed for connecting.</param>
        public BattleSocket(ReceiveHandler onReceive, int maxFrame, int connectTimeout)
        {
            this.onReceive = onReceive;
            this.maxFrame = maxFrame;
            this.connectTimeout = connectTimeout;
        }

        /// <summary>Drops any earlier connection and connects to host:port.</summary>
        public void Open(string token, uint conv, string host, ushort port)
        {
            Close();
            TcpClient c = new TcpClient();
            c.NoDelay = true;
            byte[] tokenBytes = Encoding.UTF8.GetBytes(token ?? string.Empty);
            byte[] hello = new byte[4 + tokenBytes.Length];
            hello[0] = (byte)(conv >> 24);
            hello[1] = (byte)(conv >> 16);
            hello[2] = (byte)(conv >> 8);
            hello[3] = (byte)conv;
            Buffer.BlockCopy(tokenBytes, 0, hello, 4, tokenBytes.Length);
            lock (sync)
            {
                client = c;
                pending = new List<byte[]>();
                pending.Add(Frame(0, hello));
            }
            Thread reader = new Thread(() => Run(c, host, port));
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>Serialises data with protobuf-net and sends it under cmd.</summary>
        public void Send<T>(T data, short cmd)
        {
            MemoryStream body = new MemoryStream();
            Serializer.Serialize(body, data);
            byte[] frame = Frame(cmd, body.ToArray());
            NetworkStream s;
            lock (sync)
            {
                if (client == null)
                    return;
                if (stream == null)
                {
                    pending.Add(frame);
                    return;
                }
                s = stream;
            }
            try
            {
                lock (s)
                    s.Write(frame, 0, frame.Length);
            }
            catch (Exception e)
            {
                Debug.Log("battle socket send: " + e.Message);
            }
        }

        public void Close()
        {
            lock (sync)
            {
                if (client != null)
                    client.Close();
                client = null;
                stream = null;
            }
        }

        static byte[] Frame(short cmd, byte[] body)
        {
            MemoryStream frame = new MemoryStream(body.Length + 7);
            uint length = (uint)body.Length + 2;
            while (length >= 0x80)
            {
                frame.WriteByte((byte)(length | 0x80));
                length >>= 7;
            }
            frame.WriteByte((byte)length);
            frame.WriteByte((byte)(cmd >> 8));
            frame.WriteByte((byte)cmd);
            frame.Write(body, 0, body.Length);
            return frame.ToArray();
        }

        void Run(TcpClient c, string host, ushort port)
        {
            try
            {
                if (!c.ConnectAsync(host, port).Wait(connectTimeout * 1000))
                    throw new TimeoutException("battle server did not answer");
                NetworkStream s = c.GetStream();
                lock (sync)
                {
                    if (client != c)
                        return;
                    foreach (byte[] frame in pending)
                        s.Write(frame, 0, frame.Length);
                    pending.Clear();
                    stream = s;
                }
                byte[] buffer = new byte[maxFrame];
                while (true)
                {
                    int length = ReadLength(s);
                    if (length < 0)
                        break;
                    if (length < 2 || length > maxFrame)
                        throw new IOException("bad battle frame length " + length);
                    ReadFully(s, buffer, length);
                    short cmd = (short)((buffer[0] << 8) | buffer[1]);
                    onReceive(this, cmd, buffer, 2, length - 2);
                }
            }
            catch (Exception e)
            {
                lock (sync)
                {
                    if (client != c)
                        return;
                }
                Debug.Log("battle socket: " + e.Message);
            }
            lock (sync)
            {
                if (client == c)
                {
                    c.Close();
                    client = null;
                    stream = null;
                }
            }
        }

        /// <summary>Reads a varint32 frame length; -1 when the server closed the connection.</summary>
        static int ReadLength(NetworkStream s)
        {
            int length = 0;
            for (int shift = 0; shift < 35; shift += 7)
            {
                int b = s.ReadByte();
                if (b < 0)
                    return -1;
                length |= (b & 0x7f) << shift;
                if ((b & 0x80) == 0)
                    return length;
            }
            throw new IOException("bad battle frame length");
        }

        static void ReadFully(NetworkStream s, byte[] buffer, int length)
        {
            int read = 0;
            while (read < length)
            {
                int n = s.Read(buffer, read, length - read);
                if (n <= 0)
                    throw new IOException("battle server closed the connection");
                read += n;
            }
        }
    }
}
