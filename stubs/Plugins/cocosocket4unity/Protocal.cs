// Stand-in for the cocosocket4unity socket library (Protocal, Varint32HeaderProtocol): how a frame is
// cut from the TCP stream and how an outgoing frame is wrapped.
using System.IO;

namespace cocosocket4unity
{
    /// <summary>Frames messages on a stream.</summary>
    public abstract class Protocal
    {
        /// <summary>Reads one whole frame and returns its content, or null when the stream ends.</summary>
        public abstract byte[] TranslateFrame(Stream input);

        /// <summary>Returns the content wrapped as one frame.</summary>
        public abstract byte[] Frame(byte[] content);
    }

    /// <summary>Each frame is its content's length as a protobuf varint32, then the content.</summary>
    public class Varint32HeaderProtocol : Protocal
    {
        public override byte[] TranslateFrame(Stream input)
        {
            int length = 0;
            for (int shift = 0; ; shift += 7)
            {
                int b = input.ReadByte();
                if (b < 0)
                    return null;
                if (shift > 28)
                    throw new IOException("bad frame length");
                length |= (b & 0x7f) << shift;
                if ((b & 0x80) == 0)
                    break;
            }
            byte[] content = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = input.Read(content, read, length - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            return content;
        }

        public override byte[] Frame(byte[] content)
        {
            MemoryStream frame = new MemoryStream(content.Length + 5);
            uint length = (uint)content.Length;
            while (length >= 0x80)
            {
                frame.WriteByte((byte)(length | 0x80));
                length >>= 7;
            }
            frame.WriteByte((byte)length);
            frame.Write(content, 0, content.Length);
            return frame.ToArray();
        }
    }
}
