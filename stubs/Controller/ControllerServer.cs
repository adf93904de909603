// Stand-in for the controller device that the program talks to through Galvefen.Comm
// (MyProtocolAobClient over a CommDevice). It listens on a loopback TCP port and answers every
// request in the wire format of Galvefen.Comm.ProtocolFrame from its own state: information
// strings, the status block, configuration items, memory tables, CPU state, console text,
// analog readings, and the downloaded files, which it keeps for upload.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Galvefen.Comm;

namespace ControllerStandIn
{
    public class ControllerServer
    {
        public string sModelName = "STANDIN-PL8-E";
        public string sFirmwareVersion = "2.1.1.0";
        public string sFirmwareDate = "2024-03-05";

        TcpListener listener = null;
        Thread acceptThread = null;
        readonly List<TcpClient> clients = new List<TcpClient>();

        readonly object lockState = new object();
        Stopwatch uptime = Stopwatch.StartNew();
        long nLastTickMs = 0;
        long nScanCount = 0;
        int nCpuState = MyProtocolAobClient.CPU_STATUS_CLEAR;
        int nDebugChannel = 0;
        long nLastConsoleMs = -1;
        readonly Dictionary<int, byte[]> config = new Dictionary<int, byte[]>();
        readonly Dictionary<int, ushort[]> tables = new Dictionary<int, ushort[]>();
        readonly Dictionary<int, List<byte>> files = new Dictionary<int, List<byte>>();
        bool bDownloading = false;

        public int Port { get; private set; }

        /// <summary>Listens on 127.0.0.1 at nPort (0 picks a free port; Port tells which).</summary>
        public void Start(int nPort)
        {
            listener = new TcpListener(IPAddress.Loopback, nPort);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            InitConfig();
            acceptThread = new Thread(AcceptLoop) { IsBackground = true };
            acceptThread.Start();
        }

        public void Stop()
        {
            if (listener == null)
                return;
            listener.Stop();
            lock (clients)
            {
                foreach (TcpClient c in clients)
                    c.Close();
                clients.Clear();
            }
            acceptThread.Join(2000);
            listener = null;
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients)
                        clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {   // The listener was stopped.
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    ProtocolFrame request = ProtocolFrame.Read(stream);
                    byte[] reply;
                    lock (lockState)
                        reply = Answer(request);
                    byte[] frame = new ProtocolFrame(request.nStation, request.sCommand, reply).GetBytes();
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {   // The program closed the link, sent a bad frame, or Stop closed it.
            }
            client.Close();
            lock (clients)
                clients.Remove(client);
        }

        /// <summary>Initial configuration items, with the payload sizes the settings forms read.</summary>
        void InitConfig()
        {
            config[1] = new byte[] { 127, 0, 0, 1 };                   // IP
            config[2] = new byte[] { 255, 0, 0, 0 };                   // subnet mask
            config[3] = new byte[] { 127, 0, 0, 1 };                   // gateway
            config[4] = U16(Port);                                     // TCP port
            config[5] = new byte[] { 0x02, 0, 0, 0, 0, 0x01 };         // MAC
            config[6] = U16(0);                                        // LAN protocol: AOB Auto
            config[7] = U16(0);                                        // IP block list: no entries
            config[10] = new byte[] { 1 };                             // station
            config[11] = new byte[] { 0, 1, 0xC2, 0, 0, 8, 1, 0 };     // 115200 bps, no parity, 8 data, 1 stop
            config[12] = U16(0);                                       // serial protocol: AOB Auto
            config[13] = new byte[] { 0, 32, 0, 32, 0, 16, 0, 8 };     // DI 32, DO 32, AI 16, AO 8
            config[14] = new byte[8];                                  // crypto off
            config[15] = new byte[16];                                 // crypto key
            config[16] = new byte[16];                                 // crypto IV
            config[17] = new byte[] { 0, 0x1D, 0x5C, 0 };              // TCP-1 setting off, port 7516
            config[18] = new byte[] { 2 };                             // max TCP connections
            config[19] = new byte[] { 0, 2, 0, 0, 0, 0x0F, 0xFF, 0, 0, 0, 0x0F, 0xFF }; // 2 inputs, 0..4095, off
            byte[] wifi = new byte[202];
            wifi[0] = 1;                                               // DHCP on
            Encoding.ASCII.GetBytes("standin").CopyTo(wifi, 2);        // network name
            for (int i = 0; i < 3; i++)
                ProtocolFrame.PutU16(wifi, 196 + i * 2, Port);         // ports
            config[20] = wifi;
            config[21] = new byte[] { 0, 0, 0, 100 };                  // Modbus master: no stations, wait 100
        }

        static byte[] U16(int nValue)
        {
            byte[] b = new byte[2];
            ProtocolFrame.PutU16(b, 0, nValue);
            return b;
        }

        static byte[] Ok(byte[] data)
        {
            byte[] reply = new byte[1 + (data == null ? 0 : data.Length)];
            if (data != null)
                Buffer.BlockCopy(data, 0, reply, 1, data.Length);
            return reply;
        }

        static byte[] Error(EnumProtocolReturnCode code, string sMessage)
        {
            byte[] text = Encoding.UTF8.GetBytes(sMessage);
            byte[] reply = new byte[1 + text.Length];
            reply[0] = (byte)code;
            Buffer.BlockCopy(text, 0, reply, 1, text.Length);
            return reply;
        }

        /// <summary>Status code and data of the reply to one request.</summary>
        byte[] Answer(ProtocolFrame request)
        {
            Advance();
            byte[] d = request.data;
            try
            {
                switch (request.sCommand)
                {
                    case ProtocolFrame.CMD_INFORMATION:
                        if (d[0] == 1) return Ok(Encoding.UTF8.GetBytes(sModelName));
                        if (d[0] == 2) return Ok(Encoding.UTF8.GetBytes(sFirmwareDate));
                        if (d[0] == 3) return Ok(Encoding.UTF8.GetBytes(sFirmwareVersion));
                        return Error(EnumProtocolReturnCode.Refused, "no information item " + d[0]);
                    case ProtocolFrame.CMD_GET_CONFIG:
                        if (!config.ContainsKey(d[0]))
                            return Error(EnumProtocolReturnCode.Refused, "no configuration item " + d[0]);
                        return Ok(config[d[0]]);
                    case ProtocolFrame.CMD_SET_CONFIG:
                        if (!config.ContainsKey(d[0]))
                            return Error(EnumProtocolReturnCode.Refused, "no configuration item " + d[0]);
                        config[d[0]] = CommonLib.BytesData.GetData(d, 1, d.Length - 1);
                        return Ok(null);
                    case ProtocolFrame.CMD_READ_WORD:
                    case ProtocolFrame.CMD_READ_DWORD:
                    case ProtocolFrame.CMD_READ_FLOAT:
                        return ReadBlock(request.sCommand, d[0], (int)ProtocolFrame.GetU32(d, 1), ProtocolFrame.GetU16(d, 5));
                    case ProtocolFrame.CMD_READ_SPECIFIC:
                        return ReadSpecific(d);
                    case ProtocolFrame.CMD_USER_ZI:
                        return Ok(Encoding.UTF8.GetBytes(ConsoleText()));
                    case ProtocolFrame.CMD_CPU:
                        return CpuCommand(d[0], d[1]);
                    case ProtocolFrame.CMD_RESET:
                        uptime = Stopwatch.StartNew();
                        nLastTickMs = 0;
                        nDebugChannel = 0;
                        return Ok(null);
                    case ProtocolFrame.CMD_CALIBRATION:
                        if (d[0] >= ProtocolFrame.GetU16(config[13], 4))
                            return Error(EnumProtocolReturnCode.Refused, "no analog input " + d[0]);
                        // The raw value the input reads now (AI table), whichever reference is applied.
                        return Ok(U16(Table(3)[d[0]]));
                    case ProtocolFrame.CMD_WRITE_BIT:
                        {
                            ushort[] t = Table(d[0]);
                            int nWord = (int)ProtocolFrame.GetU32(d, 1);
                            if (d[6] != 0)
                                t[nWord] |= (ushort)(1 << d[5]);
                            else
                                t[nWord] &= (ushort)~(1 << d[5]);
                            return Ok(null);
                        }
                    case ProtocolFrame.CMD_WRITE_WORD:
                        Table(d[0])[ProtocolFrame.GetU32(d, 1)] = ProtocolFrame.GetU16(d, 5);
                        return Ok(null);
                    case ProtocolFrame.CMD_WRITE_DWORD:
                    case ProtocolFrame.CMD_WRITE_FLOAT:
                        SetDWord(Table(d[0]), (int)ProtocolFrame.GetU32(d, 1), ProtocolFrame.GetU32(d, 5));
                        return Ok(null);
                    case ProtocolFrame.CMD_DOWNLOAD_START:
                        files.Clear();
                        nCpuState = MyProtocolAobClient.CPU_STATUS_CLEAR;
                        bDownloading = true;
                        return Ok(null);
                    case ProtocolFrame.CMD_DOWNLOAD_BLOCK:
                        return DownloadBlock(d);
                    case ProtocolFrame.CMD_DOWNLOAD_END:
                        if (!bDownloading)
                            return Error(EnumProtocolReturnCode.Refused, "no download started");
                        bDownloading = false;
                        return Ok(null);
                    case ProtocolFrame.CMD_UPLOAD_START:
                        if (!files.ContainsKey(d[0]) || bDownloading)
                            return Error(EnumProtocolReturnCode.NoData, "no data");
                        byte[] size = new byte[4];
                        ProtocolFrame.PutU32(size, 0, (uint)files[d[0]].Count);
                        return Ok(size);
                    case ProtocolFrame.CMD_UPLOAD_BLOCK:
                        {
                            if (!files.ContainsKey(d[0]))
                                return Error(EnumProtocolReturnCode.NoData, "no data");
                            List<byte> file = files[d[0]];
                            int nOffset = (int)ProtocolFrame.GetU32(d, 1);
                            int nCount = Math.Min(ProtocolFrame.GetU16(d, 5), file.Count - nOffset);
                            return Ok(file.GetRange(nOffset, nCount).ToArray());
                        }
                }
                return Error(EnumProtocolReturnCode.Refused, "unknown command " + request.sCommand);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException)
            {
                return Error(EnumProtocolReturnCode.Refused, request.sCommand + ": bad table, address or length");
            }
        }

        /// <summary>Moves the running state on: one scan per millisecond while the CPU runs.</summary>
        void Advance()
        {
            long nNow = uptime.ElapsedMilliseconds;
            if (nCpuState == MyProtocolAobClient.CPU_STATUS_RUN)
                nScanCount += nNow - nLastTickMs;
            nLastTickMs = nNow;
        }

        /// <summary>Word memory of a table: I 1, Q 2, AI 3, AO 4, SYSTEM 5, M 6, LOCAL 100.</summary>
        ushort[] Table(int nTable)
        {
            if (nTable < 1 || nTable > 6 && nTable != 100)
                throw new ArgumentException("table");
            if (!tables.ContainsKey(nTable))
                tables[nTable] = new ushort[65536];
            return tables[nTable];
        }

        /// <summary>
        /// Table 0, all channels: the DI, DO, AI and AO words in turn, as many of each as
        /// configuration item 13 counts (DI and DO in points, 16 a word).
        /// </summary>
        ushort[] AllChannels()
        {
            List<ushort> all = new List<ushort>();
            for (int i = 0; i < 4; i++)
            {
                int nWords = ProtocolFrame.GetU16(config[13], i * 2);
                if (i < 2)
                    nWords /= 16;
                all.AddRange(new ArraySegment<ushort>(Table(i + 1), 0, nWords));
            }
            return all.ToArray();
        }

        static uint GetDWord(ushort[] t, int nAddress)
        {
            return (uint)t[nAddress + 1] << 16 | t[nAddress];
        }

        static void SetDWord(ushort[] t, int nAddress, uint nValue)
        {
            t[nAddress] = (ushort)nValue;
            t[nAddress + 1] = (ushort)(nValue >> 16);
        }

        /// <summary>
        /// Status block (table 255): w0 temperature x 100, w1..w3 uptime in ms (high word first),
        /// w5 CPU state, the other words 0.
        /// </summary>
        ushort[] StatusBlock()
        {
            long ms = uptime.ElapsedMilliseconds;
            ushort[] s = new ushort[10];
            s[0] = (ushort)(3000 + (nScanCount / 1000) % 200);
            s[1] = (ushort)(ms >> 32);
            s[2] = (ushort)(ms >> 16);
            s[3] = (ushort)ms;
            s[5] = (ushort)nCpuState;
            return s;
        }

        byte[] ReadBlock(string sKind, int nTable, int nAddress, int nCount)
        {
            int nSize = sKind == ProtocolFrame.CMD_READ_WORD ? 2 : 4;
            if (nTable == 255 && nSize != 2)
                return Error(EnumProtocolReturnCode.Refused, "status block is read as words");
            ushort[] t = nTable == 255 ? StatusBlock() : nTable == 0 ? AllChannels() : Table(nTable);
            byte[] data = new byte[nCount * nSize];
            for (int i = 0; i < nCount; i++)
            {
                if (nSize == 2)
                    ProtocolFrame.PutU16(data, i * 2, t[nAddress + i]);
                else
                    ProtocolFrame.PutU32(data, i * 4, GetDWord(t, nAddress + i * 2));
            }
            return Ok(data);
        }

        /// <summary>
        /// Monitoring read. Each tag (as TagData.GetBytes writes it, low byte first): logic
        /// position(2), table(1), 0(2), address(2), unit(1). The reply, in the same byte order as
        /// CommonLib.BytesData: count(2), start(2), then one 4-byte slot per tag: Word/Short as 2
        /// bytes, DWord/Int as 4, the others (Bool, Byte, Float, Auto) as a float. A Bool address is
        /// a bit number (word = address/16) except in the LOCAL table, where, as in a point write,
        /// it is the word (logic position << 12 | address) and its bit 0.
        /// </summary>
        byte[] ReadSpecific(byte[] d)
        {
            int nStart = ProtocolFrame.GetU16(d, 0);
            int nCount = ProtocolFrame.GetU16(d, 2);
            byte[] data = new byte[4 + nCount * 4];
            int nPos = 0;
            CommonLib.BytesData.SetData(data, CommonLib.BytesData.Get((ushort)nCount, true), ref nPos);
            CommonLib.BytesData.SetData(data, CommonLib.BytesData.Get((ushort)nStart, true), ref nPos);
            for (int i = 0; i < nCount; i++)
            {
                int nTag = 4 + i * MyProtocolAobClient.TAG_BYTE_SIZE;
                int nLogicPos = CommonLib.BytesData.GetUshort(d, nTag);
                int nTable = d[nTag + 2];
                int nAddress = CommonLib.BytesData.GetUshort(d, nTag + 5);
                int nUnit = d[nTag + 7];
                byte[] slot = new byte[0];
                if (nTable != 0)
                {
                    ushort[] t = Table(nTable);
                    if (nTable == 100)
                        nAddress = nLogicPos << 12 | nAddress;
                    if (nUnit == 3 || nUnit == 4)           // Word, Short
                        slot = CommonLib.BytesData.Get(t[nAddress], true);
                    else if (nUnit == 5 || nUnit == 6)      // DWord, Int
                        slot = CommonLib.BytesData.Get(GetDWord(t, nAddress), true);
                    else if (nUnit == 7)                    // Float
                        slot = CommonLib.BytesData.Get(ProtocolFrame.BitsFloat(GetDWord(t, nAddress)), true);
                    else if (nUnit == 1)                    // Bool
                    {
                        int nWord = nTable == 100 ? nAddress : nAddress / 16;
                        int nBit = nTable == 100 ? 0 : nAddress % 16;
                        slot = CommonLib.BytesData.Get((float)((t[nWord] >> nBit) & 1), true);
                    }
                    else if (nUnit == 2)                    // Byte
                        slot = CommonLib.BytesData.Get((float)(t[nAddress] & 0xFF), true);
                    else
                        slot = CommonLib.BytesData.Get((float)t[nAddress], true);
                }
                Buffer.BlockCopy(slot, 0, data, 4 + i * 4, slot.Length);
            }
            return Ok(data);
        }

        /// <summary>
        /// Text of the selected debug channel: one line a second while a channel (1..4) is chosen,
        /// the first at once after the choice. Channel 0 gives "".
        /// </summary>
        string ConsoleText()
        {
            long ms = uptime.ElapsedMilliseconds;
            if (nDebugChannel == 0 || (nLastConsoleMs >= 0 && ms - nLastConsoleMs < 1000))
                return "";
            nLastConsoleMs = ms;
            string sState = nCpuState == MyProtocolAobClient.CPU_STATUS_RUN ? "RUN" : nCpuState == MyProtocolAobClient.CPU_STATUS_PAUSE ? "PAUSE" : "STOP";
            int nProgram = 0;
            foreach (List<byte> f in files.Values)
                nProgram += f.Count;
            return "CH" + nDebugChannel + " " + sState + " uptime " + ms + " ms, scans " + nScanCount + ", program " + nProgram + " bytes\r\n";
        }

        byte[] CpuCommand(int nCommand, int nValue)
        {
            if (nCommand == MyProtocolAobClient.CC_CPU_STATUS && nValue <= MyProtocolAobClient.CPU_STATUS_PAUSE)
            {
                if (nValue == MyProtocolAobClient.CPU_STATUS_CLEAR)
                    tables.Clear();
                nCpuState = nValue;
                return Ok(null);
            }
            if (nCommand == MyProtocolAobClient.CC_CHANNEL_DEBUG && nValue <= 4)
            {
                nDebugChannel = nValue;
                nLastConsoleMs = -1;
                return Ok(null);
            }
            return Error(EnumProtocolReturnCode.Refused, "bad CPU command " + nCommand + "," + nValue);
        }

        byte[] DownloadBlock(byte[] d)
        {
            if (!bDownloading)
                return Error(EnumProtocolReturnCode.Refused, "no download started");
            if (!files.ContainsKey(d[0]))
                files[d[0]] = new List<byte>();
            List<byte> file = files[d[0]];
            int nOffset = (int)ProtocolFrame.GetU32(d, 1);
            if (nOffset != file.Count)
                return Error(EnumProtocolReturnCode.Refused, "block at " + nOffset + ", expected " + file.Count);
            file.AddRange(CommonLib.BytesData.GetData(d, 5, d.Length - 5));
            return Ok(null);
        }
    }
}
