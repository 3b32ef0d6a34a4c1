// Stand-in for the cocosocket4unity socket library (SocketListner): the callbacks a USocket raises on
// its receive thread, and the project's SendMessage that writes a command id and a body.

namespace cocosocket4unity
{
    public abstract class SocketListner
    {
        /// <summary>The connection is up.</summary>
        public abstract void OnOpen(USocket us);

        /// <summary>One frame arrived; data is its content.</summary>
        public abstract void OnMessage(USocket us, byte[] data);

        /// <summary>The peer closed the connection (fromRemote true).</summary>
        public abstract void OnClose(USocket us, bool fromRemote);

        /// <summary>Connecting, reading or writing failed, or Close(false) ended the connection ("interrupted").</summary>
        public abstract void OnError(USocket us, string err);

        /// <summary>Nothing arrived for USocket.IdleSeconds.</summary>
        public virtual void OnIdle(USocket us)
        {
        }

        /// <summary>Sends one frame whose content is cmd as a 2-byte big-endian short, then body.</summary>
        public void SendMessage(short cmd, byte[] body, USocket socket)
        {
            byte[] content = new byte[body.Length + 2];
            content[0] = (byte)(cmd >> 8);
            content[1] = (byte)cmd;
            System.Buffer.BlockCopy(body, 0, content, 2, body.Length);
            socket.Send(content);
        }
    }
}
