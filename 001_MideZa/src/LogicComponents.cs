/*
 * Builds the byte packets that carry downloads to a device and gives fixed facts about the
 * supported device models. One Make overload puts a 4-byte kind header in front of a payload. The
 * other puts a 32-byte task name and a LogicInfo header in front of compiled code. DeviceModel
 * maps each EnumModel to its I/O point counts and display name, with 0 and an empty string for any
 * model it does not list.
 */
using System;

namespace MideZa
{
    public class DownloadData
    {
        /// <summary>
        /// Kind code used as the 4-byte header by the first Make when the payload is source.
        /// </summary>
        public static int DOWNLOAD_KIND_SRCFILE = 0;
        public static string Version = "01";
        /// <summary>
        /// Layout is kind then payload; for example, a 10-byte payload gives 14 bytes, with the
        /// kind at offsets 0-3 and the data at 4-13.
        /// </summary>
        public static byte[] Make(int nDlKind, byte[] data)
        {
            int nDLDataLength = 4 + data.Length;
            byte[] btrData = new byte[nDLDataLength];
            int nOffset = 0;

            byte[] bAr;
            bAr = CommonLib.BytesData.Get(nDlKind, true);
            Buffer.BlockCopy(bAr, 0, btrData, nOffset, bAr.Length);
            nOffset += 4;
            Buffer.BlockCopy(data, 0, btrData, nOffset, data.Length);
            return btrData;
        }
        /// <summary>
        /// Layout is 32 bytes of task name, then the LogicInfo bytes, then the code, and the total
        /// is sized as 32 + logicInfo.Length + data.Length. SetData advances nOffset past each
        /// block it copies.
        /// </summary>
        public static byte[] Make(uint nLocalMemSize, uint nDataSize, string strTaskName, uint nPeriod, byte[] data)
        {
            Logic.LogicInfo logicInfo = new Logic.LogicInfo();
            
            int nLength = 32 + logicInfo.Length + data.Length;
            byte[] btrData = new byte[nLength];
            int nOffset = 0;

            byte[] bAr = CommonLib.BytesData.Get(strTaskName, 32);
            CommonLib.BytesData.SetData(btrData, bAr, ref nOffset);
            
            // The code size recorded in the header is the length of the data passed in, together
            // with the local memory size.
            logicInfo.SetCodeSize((uint)data.Length, nLocalMemSize);
            logicInfo.SetDataSize(nDataSize);
            logicInfo.SetPeriod(nPeriod);
            bAr = logicInfo.GetBytes();
            CommonLib.BytesData.SetData(btrData, bAr, ref nOffset);
            CommonLib.BytesData.SetData(btrData, data, ref nOffset);
               
            return btrData;
        }
    }
    public class DeviceModel
    {
        /// <summary>
        /// Returns how many points of a kind a model has; for example, PL17 has 8 I, 7 Q and 2 AI.
        /// PL42 returns 2 for every kind other than I, Q and AI, whereas the other listed models
        /// return 0 for those kinds.
        /// </summary>
        public static int GetPointCount(EnumModel deviceKind, Logic.PointKind pointKind)
        {
            if (deviceKind == EnumModel.DIO32R)
            {
                if (pointKind == Logic.PointKind.I || pointKind == Logic.PointKind.Q)
                    return 16;
                else
                    return 0;
            }
            else if (deviceKind == EnumModel.PL42)
            {
                if (pointKind == Logic.PointKind.I || pointKind == Logic.PointKind.Q)
                    return 16;
                else if (pointKind == Logic.PointKind.AI)
                    return 8;
                else
                    return 2;
            }
            else if (deviceKind == EnumModel.PL17)
            {
                if (pointKind == Logic.PointKind.I)
                    return 8;
                else if (pointKind == Logic.PointKind.Q)
                    return 7;
                else if (pointKind == Logic.PointKind.AI)
                    return 2;
                else
                    return 0;
            }
            else if (deviceKind == EnumModel.PL8)
            {
                if (pointKind == Logic.PointKind.I)
                    return 4;
                else if (pointKind == Logic.PointKind.Q)
                    return 2;
                else if (pointKind == Logic.PointKind.AI)
                    return 2;
                else
                    return 0;
            }
            else
                return 0;
        }
        /// <summary>
        /// Any model not listed here gets an empty name.
        /// </summary>
        public static string GetDeviceName(EnumModel deviceKind)
        {
            if (deviceKind == EnumModel.DIO32R)
            {
                return "ALRATRA-DIO32R";
            }
            else if (deviceKind == EnumModel.PL42)
            {
                return "ALRATRA-PL42";
            }
            else if (deviceKind == EnumModel.PL17)
            {
                return "ALRATRA-PL17";
            }
            else if (deviceKind == EnumModel.PL8)
            {
                return "ALRATRA-PL8";
            }
            else
                return "";

        }
    }
}
