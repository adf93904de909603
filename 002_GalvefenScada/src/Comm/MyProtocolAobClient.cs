using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Galvefen.Comm
{
    /// <summary>
    /// Client of the controller (App.MainModel.myProtocol), over a CommDevice in the wire format of
    /// ProtocolFrame. Each call sends one request and waits for its reply under the device's lock,
    /// so the UI thread and the polling thread can share the link. Calls never throw: they return a code,
    /// and on success the result is in ReturnData, otherwise the reason is in sErrorMessage.
    /// ReturnData and sErrorMessage belong to the calling thread, so a poll on another thread
    /// cannot replace a result before its caller reads it.
    /// </summary>
    public class MyProtocolAobClient
    {
        // First argument of a CPU command, then its values.
        public const int CC_CPU_STATUS = 1;
        public const int CC_CHANNEL_DEBUG = 2;
        public const int CPU_STATUS_CLEAR = 0;
        public const int CPU_STATUS_RUN = 1;
        public const int CPU_STATUS_PAUSE = 2;

        /// <summary>Bytes one monitoring tag takes in a ReadSpecificData request (TagData.GetBytes).</summary>
        public const int TAG_BYTE_SIZE = 8;

        readonly CommDevice device;
        readonly ThreadLocal<object> returnData = new ThreadLocal<object>();
        readonly ThreadLocal<string> errorMessage = new ThreadLocal<string>(() => "");

        /// <summary>
        /// Each frame sent ("TX ...") and received ("RX ..."), as hex text; raised on the calling
        /// thread after the request has released the link.
        /// </summary>
        public event Action<string> Traffic;

        public MyProtocolAobClient(CommDevice device)
        {
            this.device = device;
        }

        public object ReturnData
        {
            get { return returnData.Value; }
        }

        public string sErrorMessage
        {
            get { return errorMessage.Value; }
        }

        /// <summary>Information item as text: 1 model name, 2 firmware date, 3 firmware version.</summary>
        public EnumProtocolReturnCode SystemGetInformation(int nStation, int nItem)
        {
            byte[] result;
            EnumProtocolReturnCode ret = Request(nStation, ProtocolFrame.CMD_INFORMATION, new byte[] { (byte)nItem }, out result);
            if (ret == EnumProtocolReturnCode.Success)
                returnData.Value = Encoding.UTF8.GetString(result);
            return ret;
        }

        /// <summary>Configuration item as byte[].</summary>
        public EnumProtocolReturnCode SystemGetConfiguration(int nStation, int nItem)
        {
            byte[] result;
            EnumProtocolReturnCode ret = Request(nStation, ProtocolFrame.CMD_GET_CONFIG, new byte[] { (byte)nItem }, out result);
            if (ret == EnumProtocolReturnCode.Success)
                returnData.Value = result;
            return ret;
        }

        /// <summary>Writes the first nLength bytes of data as configuration item nItem.</summary>
        public EnumProtocolReturnCode SystemSetConfiguration(int nStation, int nItem, int nLength, byte[] data)
        {
            byte[] request = new byte[1 + nLength];
            request[0] = (byte)nItem;
            Buffer.BlockCopy(data, 0, request, 1, nLength);
            byte[] result;
            return Request(nStation, ProtocolFrame.CMD_SET_CONFIG, request, out result);
        }

        /// <summary>
        /// Reads nCount values from a memory table (255 = the status block). sKind: "RW" gives
        /// UInt16[], "RD" UInt32[], "RF" float[].
        /// </summary>
        public EnumProtocolReturnCode ReadBlock(int nStation, int nTable, int nAddress, int nCount, string sKind)
        {
            byte[] request = new byte[7];
            request[0] = (byte)nTable;
            ProtocolFrame.PutU32(request, 1, (uint)nAddress);
            ProtocolFrame.PutU16(request, 5, nCount);
            byte[] result;
            EnumProtocolReturnCode ret = Request(nStation, sKind, request, out result);
            if (ret != EnumProtocolReturnCode.Success)
                return ret;
            if (sKind == ProtocolFrame.CMD_READ_WORD)
            {
                UInt16[] values = new UInt16[result.Length / 2];
                for (int i = 0; i < values.Length; i++)
                    values[i] = ProtocolFrame.GetU16(result, i * 2);
                returnData.Value = values;
            }
            else if (sKind == ProtocolFrame.CMD_READ_DWORD)
            {
                UInt32[] values = new UInt32[result.Length / 4];
                for (int i = 0; i < values.Length; i++)
                    values[i] = ProtocolFrame.GetU32(result, i * 4);
                returnData.Value = values;
            }
            else
            {
                float[] values = new float[result.Length / 4];
                for (int i = 0; i < values.Length; i++)
                    values[i] = ProtocolFrame.BitsFloat(ProtocolFrame.GetU32(result, i * 4));
                returnData.Value = values;
            }
            return ret;
        }

        /// <summary>
        /// Monitoring read of tags[nStart .. nStart+nCount-1]. Each tag is sent as the 8 bytes its
        /// own GetBytes(byte[] data, int nPos) writes (the program's TagData; this library cannot
        /// name that type, so the method is found by name); a null tag is sent as zeros. ReturnData
        /// is the reply as byte[]: count(2), start(2), then count 4-byte value slots.
        /// </summary>
        public EnumProtocolReturnCode ReadSpecificData(int nStation, object[] tags, int nStart, int nCount)
        {
            byte[] request = new byte[4 + nCount * TAG_BYTE_SIZE];
            ProtocolFrame.PutU16(request, 0, nStart);
            ProtocolFrame.PutU16(request, 2, nCount);
            try
            {
                for (int i = 0; i < nCount; i++)
                {
                    object tag = tags[nStart + i];
                    if (tag != null)
                        tag.GetType().GetMethod("GetBytes", new Type[] { typeof(byte[]), typeof(int) })
                            .Invoke(tag, new object[] { request, 4 + i * TAG_BYTE_SIZE });
                }
            }
            catch (Exception e)
            {
                returnData.Value = null;
                return Fail(EnumProtocolReturnCode.FrameError, "tags cannot be sent: " + e.Message);
            }
            byte[] result;
            EnumProtocolReturnCode ret = Request(nStation, ProtocolFrame.CMD_READ_SPECIFIC, request, out result);
            if (ret == EnumProtocolReturnCode.Success)
                returnData.Value = result;
            return ret;
        }

        /// <summary>Console text of the selected debug channel since the last call ("" if none).</summary>
        public EnumProtocolReturnCode UserCommandZI(int nStation, int nArg)
        {
            byte[] result;
            EnumProtocolReturnCode ret = Request(nStation, ProtocolFrame.CMD_USER_ZI, new byte[] { (byte)nArg }, out result);
            if (ret == EnumProtocolReturnCode.Success)
                returnData.Value = Encoding.UTF8.GetString(result);
            return ret;
        }

        /// <summary>CC_CPU_STATUS with CPU_STATUS_CLEAR/RUN/PAUSE, or CC_CHANNEL_DEBUG with channel 0..4 (0 = off).</summary>
        public EnumProtocolReturnCode CommandCPU(int nStation, int nCommand, int nValue)
        {
            byte[] result;
            return Request(nStation, ProtocolFrame.CMD_CPU, new byte[] { (byte)nCommand, (byte)nValue }, out result);
        }

        /// <summary>Restarts the controller.</summary>
        public EnumProtocolReturnCode Reset(int nStation, int nMode)
        {
            byte[] result;
            return Request(nStation, ProtocolFrame.CMD_RESET, new byte[] { (byte)nMode }, out result);
        }

        /// <summary>Raw reading of analog input nPoint while its low (nHigh 0) or high reference is applied; ReturnData is ushort.</summary>
        public EnumProtocolReturnCode ReadCalibration(int nStation, int nPoint, int nHigh)
        {
            byte[] result;
            EnumProtocolReturnCode ret = Request(nStation, ProtocolFrame.CMD_CALIBRATION, new byte[] { (byte)nPoint, (byte)nHigh }, out result);
            if (ret == EnumProtocolReturnCode.Success)
            {
                if (result.Length < 2)
                    return Fail(EnumProtocolReturnCode.FrameError, "calibration reply too short");
                returnData.Value = ProtocolFrame.GetU16(result, 0);
            }
            return ret;
        }

        /// <summary>Sets or clears bit nBit of word nWord in a table.</summary>
        public EnumProtocolReturnCode WriteBit(int nStation, int nTable, int nWord, int nBit, bool bValue)
        {
            byte[] request = new byte[7];
            request[0] = (byte)nTable;
            ProtocolFrame.PutU32(request, 1, (uint)nWord);
            request[5] = (byte)nBit;
            request[6] = (byte)(bValue ? 1 : 0);
            byte[] result;
            return Request(nStation, ProtocolFrame.CMD_WRITE_BIT, request, out result);
        }

        public EnumProtocolReturnCode WriteWord(int nStation, int nTable, int nAddress, ushort nValue)
        {
            return WriteValue(nStation, ProtocolFrame.CMD_WRITE_WORD, nTable, nAddress, nValue, 2);
        }

        /// <summary>Two words from nAddress, low word first (as ReadBlock "RD" and monitoring read them).</summary>
        public EnumProtocolReturnCode WriteDWord(int nStation, int nTable, int nAddress, uint nValue)
        {
            return WriteValue(nStation, ProtocolFrame.CMD_WRITE_DWORD, nTable, nAddress, nValue, 4);
        }

        public EnumProtocolReturnCode WriteFloat(int nStation, int nTable, int nAddress, float fValue)
        {
            return WriteValue(nStation, ProtocolFrame.CMD_WRITE_FLOAT, nTable, nAddress, ProtocolFrame.FloatBits(fValue), 4);
        }

        EnumProtocolReturnCode WriteValue(int nStation, string sCommand, int nTable, int nAddress, uint nValue, int nSize)
        {
            byte[] request = new byte[5 + nSize];
            request[0] = (byte)nTable;
            ProtocolFrame.PutU32(request, 1, (uint)nAddress);
            if (nSize == 2)
                ProtocolFrame.PutU16(request, 5, (int)nValue);
            else
                ProtocolFrame.PutU32(request, 5, nValue);
            byte[] result;
            return Request(nStation, sCommand, request, out result);
        }

        /// <summary>Starts a download: the controller stops and drops every file it kept.</summary>
        public EnumProtocolReturnCode DownloadStart(int nStation)
        {
            byte[] result;
            return Request(nStation, ProtocolFrame.CMD_DOWNLOAD_START, null, out result);
        }

        /// <summary>
        /// Sends data as file nKind (0 = the source, DownloadData.DOWNLOAD_KIND_SRCFILE; other
        /// numbers are the caller's) in blocks of nBlockSize bytes (at least 1, at most 60000).
        /// </summary>
        public EnumProtocolReturnCode DownloadFile(int nStation, int nKind, byte[] data, int nBlockSize)
        {
            EnumProtocolReturnCode ret = EnumProtocolReturnCode.Success;
            int nOffset = 0;
            do
            {
                int n = Math.Min(nBlockSize, data.Length - nOffset);
                byte[] request = new byte[5 + n];
                request[0] = (byte)nKind;
                ProtocolFrame.PutU32(request, 1, (uint)nOffset);
                Buffer.BlockCopy(data, nOffset, request, 5, n);
                byte[] result;
                ret = Request(nStation, ProtocolFrame.CMD_DOWNLOAD_BLOCK, request, out result);
                nOffset += n;
            } while (ret == EnumProtocolReturnCode.Success && nOffset < data.Length);
            return ret;
        }

        /// <summary>Ends a download.</summary>
        public EnumProtocolReturnCode DownloadEnd(int nStation)
        {
            byte[] result;
            return Request(nStation, ProtocolFrame.CMD_DOWNLOAD_END, null, out result);
        }

        /// <summary>
        /// Reads file nKind back in blocks of nBlockSize bytes; ReturnData is the whole file as
        /// byte[]. NoData when the controller holds no such file.
        /// </summary>
        public EnumProtocolReturnCode UploadFile(int nStation, int nKind, int nBlockSize)
        {
            byte[] result;
            EnumProtocolReturnCode ret = Request(nStation, ProtocolFrame.CMD_UPLOAD_START, new byte[] { (byte)nKind }, out result);
            if (ret != EnumProtocolReturnCode.Success)
                return ret;
            if (result.Length < 4)
                return Fail(EnumProtocolReturnCode.FrameError, "upload size missing");
            byte[] file = new byte[ProtocolFrame.GetU32(result, 0)];
            int nOffset = 0;
            while (nOffset < file.Length)
            {
                byte[] request = new byte[7];
                request[0] = (byte)nKind;
                ProtocolFrame.PutU32(request, 1, (uint)nOffset);
                ProtocolFrame.PutU16(request, 5, Math.Min(nBlockSize, file.Length - nOffset));
                ret = Request(nStation, ProtocolFrame.CMD_UPLOAD_BLOCK, request, out result);
                if (ret != EnumProtocolReturnCode.Success)
                    return ret;
                if (result.Length == 0 || nOffset + result.Length > file.Length)
                    return Fail(EnumProtocolReturnCode.FrameError, "upload block does not fit");
                Buffer.BlockCopy(result, 0, file, nOffset, result.Length);
                nOffset += result.Length;
            }
            returnData.Value = file;
            return ret;
        }

        /// <summary>
        /// Sends one request and reads its reply under the link lock. On success result holds the
        /// reply data after the status byte.
        /// </summary>
        EnumProtocolReturnCode Request(int nStation, string sCommand, byte[] data, out byte[] result)
        {
            result = null;
            returnData.Value = null;
            List<string> log = new List<string>();
            EnumProtocolReturnCode ret;
            string sMessage = "";
            lock (device)
            {
                ret = Exchange(new ProtocolFrame(nStation, sCommand, data), log, ref result, ref sMessage);
            }
            Action<string> traffic = Traffic;
            if (traffic != null)
                foreach (string s in log)
                    traffic(s);
            if (ret != EnumProtocolReturnCode.Success)
                return Fail(ret, sMessage);
            errorMessage.Value = "";
            return ret;
        }

        EnumProtocolReturnCode Exchange(ProtocolFrame request, List<string> log, ref byte[] result, ref string sMessage)
        {
            if (!device.Connected)
            {
                sMessage = "not connected" + (device.sErrorMessage != "" ? ": " + device.sErrorMessage : "");
                return EnumProtocolReturnCode.NotConnected;
            }
            ProtocolFrame reply;
            try
            {
                device.DiscardInput();
                byte[] frame = request.GetBytes();
                log.Add(ProtocolFrame.ToText("TX", frame));
                device.Stream.Write(frame, 0, frame.Length);
                reply = ProtocolFrame.Read(device.Stream);
                log.Add(ProtocolFrame.ToText("RX", reply.GetBytes()));
            }
            catch (InvalidDataException e)
            {
                sMessage = e.Message;
                return EnumProtocolReturnCode.FrameError;
            }
            catch (Exception e)
            {
                // A read timeout: TimeoutException on a serial port; on a socket TimedOut, which
                // Mono reports as WouldBlock.
                SocketException se = e.InnerException as SocketException;
                if (e is TimeoutException || (se != null && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock)))
                    sMessage = "no reply within " + device.nReceiveTimeout + " ms";
                else
                {   // The link is gone: close it so that Connected tells the polling thread.
                    sMessage = "link lost: " + e.Message;
                    device.Close();
                }
                return EnumProtocolReturnCode.Timeout;
            }
            if (reply.sCommand != request.sCommand || reply.nStation != request.nStation || reply.data.Length < 1)
            {
                sMessage = "reply does not match the request " + request.sCommand;
                return EnumProtocolReturnCode.FrameError;
            }
            if ((EnumProtocolReturnCode)reply.data[0] != EnumProtocolReturnCode.Success)
            {
                sMessage = Encoding.UTF8.GetString(reply.data, 1, reply.data.Length - 1);
                return (EnumProtocolReturnCode)reply.data[0];
            }
            result = new byte[reply.data.Length - 1];
            Buffer.BlockCopy(reply.data, 1, result, 0, result.Length);
            return EnumProtocolReturnCode.Success;
        }

        EnumProtocolReturnCode Fail(EnumProtocolReturnCode ret, string sMessage)
        {
            returnData.Value = null;
            errorMessage.Value = sMessage;
            return ret;
        }
    }
}
