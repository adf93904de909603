using System;
using System.IO;
using System.Text;

namespace Galvefen.Comm
{
    /// <summary>
    /// The wire format of the controller link, defined here once for the client and the stand-in
    /// controller. One frame:
    ///   STX(02) station(1) command(2 ASCII letters) length(2, high byte first) data(length) sum(1) ETX(03)
    /// sum is the low byte of the sum of every byte from station to the end of data.
    /// A reply repeats the station and command of its request; its data starts with a status byte
    /// (an EnumProtocolReturnCode value, 0 = done) followed by the result, or by an ASCII message
    /// when the status is not 0. Multi-byte numbers in data are high byte first.
    /// </summary>
    public class ProtocolFrame
    {
        public const byte STX = 0x02;
        public const byte ETX = 0x03;

        // Command letters. ReadBlock's kind argument ("RW", "RD", "RF") is the command itself.
        public const string CMD_INFORMATION = "RI";       // item(1) -> text
        public const string CMD_READ_WORD = "RW";         // table(1) address(4) count(2) -> count x 2 bytes
        public const string CMD_READ_DWORD = "RD";        // same, count x 4 bytes
        public const string CMD_READ_FLOAT = "RF";        // same, count x 4 bytes (IEEE single)
        public const string CMD_READ_SPECIFIC = "RS";     // start(2) count(2) count x 8 tag bytes -> monitoring reply
        public const string CMD_USER_ZI = "ZI";           // arg(1) -> console text
        public const string CMD_GET_CONFIG = "RC";        // item(1) -> item bytes
        public const string CMD_SET_CONFIG = "WC";        // item(1) bytes
        public const string CMD_CPU = "CC";               // command(1) value(1)
        public const string CMD_RESET = "RT";             // mode(1)
        public const string CMD_CALIBRATION = "AC";       // point(1) high(1) -> raw value(2)
        public const string CMD_WRITE_BIT = "WB";         // table(1) word(4) bit(1) value(1)
        public const string CMD_WRITE_WORD = "WW";        // table(1) address(4) value(2)
        public const string CMD_WRITE_DWORD = "WD";       // table(1) address(4) value(4)
        public const string CMD_WRITE_FLOAT = "WF";       // table(1) address(4) value(4)
        public const string CMD_DOWNLOAD_START = "DS";    // (none): drops the files kept so far
        public const string CMD_DOWNLOAD_BLOCK = "DB";    // kind(1) offset(4) bytes
        public const string CMD_DOWNLOAD_END = "DE";      // (none)
        public const string CMD_UPLOAD_START = "US";      // kind(1) -> size(4), or status NoData
        public const string CMD_UPLOAD_BLOCK = "UB";      // kind(1) offset(4) count(2) -> bytes

        public byte nStation;
        public string sCommand;
        public byte[] data;

        public ProtocolFrame(int nStation, string sCommand, byte[] data)
        {
            this.nStation = (byte)nStation;
            this.sCommand = sCommand;
            this.data = data ?? new byte[0];
        }

        public byte[] GetBytes()
        {
            byte[] frame = new byte[data.Length + 8];
            frame[0] = STX;
            frame[1] = nStation;
            frame[2] = (byte)sCommand[0];
            frame[3] = (byte)sCommand[1];
            PutU16(frame, 4, data.Length);
            Buffer.BlockCopy(data, 0, frame, 6, data.Length);
            frame[6 + data.Length] = Sum(frame, 1, data.Length + 5);
            frame[7 + data.Length] = ETX;
            return frame;
        }

        /// <summary>
        /// Reads one frame. Throws InvalidDataException for a bad frame and IOException when the
        /// stream ends; a read timeout comes out as the stream's own exception.
        /// </summary>
        public static ProtocolFrame Read(Stream stream)
        {
            byte[] head = ReadExact(stream, 6);
            if (head[0] != STX)
                throw new InvalidDataException("frame does not start with STX");
            int nLength = GetU16(head, 4);
            byte[] rest = ReadExact(stream, nLength + 2);
            if (rest[nLength + 1] != ETX)
                throw new InvalidDataException("frame does not end with ETX");
            byte nSum = (byte)(Sum(head, 1, 5) + Sum(rest, 0, nLength));
            if (rest[nLength] != nSum)
                throw new InvalidDataException("frame checksum error");
            byte[] data = new byte[nLength];
            Buffer.BlockCopy(rest, 0, data, 0, nLength);
            return new ProtocolFrame(head[1], Encoding.ASCII.GetString(head, 2, 2), data);
        }

        static byte[] ReadExact(Stream stream, int nCount)
        {
            byte[] buf = new byte[nCount];
            int nPos = 0;
            while (nPos < nCount)
            {
                int n = stream.Read(buf, nPos, nCount - nPos);
                if (n <= 0)
                    throw new IOException("link closed");
                nPos += n;
            }
            return buf;
        }

        static byte Sum(byte[] buf, int nPos, int nCount)
        {
            int nSum = 0;
            for (int i = 0; i < nCount; i++)
                nSum += buf[nPos + i];
            return (byte)nSum;
        }

        public static void PutU16(byte[] buf, int nPos, int nValue)
        {
            buf[nPos] = (byte)(nValue >> 8);
            buf[nPos + 1] = (byte)nValue;
        }
        public static void PutU32(byte[] buf, int nPos, uint nValue)
        {
            PutU16(buf, nPos, (int)(nValue >> 16));
            PutU16(buf, nPos + 2, (int)(nValue & 0xFFFF));
        }
        public static ushort GetU16(byte[] buf, int nPos)
        {
            return (ushort)(buf[nPos] << 8 | buf[nPos + 1]);
        }
        public static uint GetU32(byte[] buf, int nPos)
        {
            return (uint)GetU16(buf, nPos) << 16 | GetU16(buf, nPos + 2);
        }
        public static uint FloatBits(float f)
        {
            return BitConverter.ToUInt32(BitConverter.GetBytes(f), 0);
        }
        public static float BitsFloat(uint n)
        {
            return BitConverter.ToSingle(BitConverter.GetBytes(n), 0);
        }

        /// <summary>Text form of a frame for the traffic log, e.g. "TX 02 FF 52 49 00 01 01 53 03".</summary>
        public static string ToText(string sDirection, byte[] frame)
        {
            return sDirection + " " + BitConverter.ToString(frame).Replace('-', ' ');
        }
    }
}
