// Stand-in for the cocosocket4unity socket library (USocket): a TCP client that connects and reads on
// its own thread and hands each frame, cut by its Protocal, to its SocketListner on that thread.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace cocosocket4unity
{
    public class USocket
    {
        /// <summary>Seconds without incoming data before the listener's OnIdle.</summary>
        public const int IdleSeconds = 30;

        readonly SocketListner listner;
        readonly Protocal protocal;
        readonly object sync = new object();
        readonly List<byte[]> pending = new List<byte[]>();
        Socket socket;
        NetworkStream stream;
        bool closed;
        bool asyc;
        Task sending = Task.CompletedTask;

        public USocket(SocketListner listner, Protocal protocal)
        {
            this.listner = listner;
            this.protocal = protocal;
        }

        public void Connect(string host, int port)
        {
            Connect(host, port, false);
        }

        /// <summary>Starts connecting over IPv6 or IPv4; the listener hears OnOpen or OnError.</summary>
        public void Connect(string host, int port, bool ipv6)
        {
            Thread reader = new Thread(() => Run(host, port, ipv6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork));
            reader.IsBackground = true;
            reader.Name = "USocket " + host + ":" + port;
            reader.Start();
        }

        /// <summary>true: Send returns at once and frames are written in order on a worker; false: Send writes before it returns.</summary>
        public void SetAsyc(bool asyc)
        {
            this.asyc = asyc;
        }

        /// <summary>Sends content as one frame. Frames sent before the connection is up go out once it is.</summary>
        public void Send(byte[] content)
        {
            byte[] frame = protocal.Frame(content);
            lock (sync)
            {
                if (closed)
                    return;
                if (stream == null)
                {
                    pending.Add(frame);
                    return;
                }
                if (asyc)
                {
                    sending = sending.ContinueWith(t => Write(frame));
                    return;
                }
            }
            Write(frame);
        }

        /// <summary>Ends the connection. The listener hears OnClose(true) when the peer closed it, else OnError "interrupted".</summary>
        public void Close(bool fromRemote)
        {
            if (!Shut())
                return;
            if (fromRemote)
                listner.OnClose(this, true);
            else
                listner.OnError(this, "interrupted");
        }

        bool Shut()
        {
            lock (sync)
            {
                if (closed)
                    return false;
                closed = true;
                if (socket != null)
                    socket.Close();
                return true;
            }
        }

        void Write(byte[] frame)
        {
            try
            {
                NetworkStream s = stream;
                lock (s)
                    s.Write(frame, 0, frame.Length);
            }
            catch (Exception e)
            {
                if (Shut())
                    listner.OnError(this, e.Message);
            }
        }

        void Run(string host, int port, AddressFamily family)
        {
            try
            {
                IPAddress[] addresses = Dns.GetHostAddresses(host);
                IPAddress address = Array.Find(addresses, a => a.AddressFamily == family) ?? addresses[0];
                Socket s = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                s.NoDelay = true;
                lock (sync)
                {
                    if (closed)
                        return;
                    socket = s;
                }
                s.Connect(address, port);
                lock (sync)
                {
                    if (closed)
                        return;
                    stream = new NetworkStream(s);
                    foreach (byte[] frame in pending)
                        stream.Write(frame, 0, frame.Length);
                    pending.Clear();
                }
                listner.OnOpen(this);
                while (true)
                {
                    if (!s.Poll(IdleSeconds * 1000000, SelectMode.SelectRead))
                    {
                        listner.OnIdle(this);
                        continue;
                    }
                    byte[] content = protocal.TranslateFrame(stream);
                    if (content == null)
                    {
                        Close(true);
                        return;
                    }
                    listner.OnMessage(this, content);
                }
            }
            catch (Exception e)
            {
                if (Shut())
                    listner.OnError(this, e.Message);
            }
        }
    }
}
