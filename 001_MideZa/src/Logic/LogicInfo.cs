/*
 * Holds the values of a fixed 48-byte program header and serializes them. The setters adjust the
 * code, data and period fields. GetBytes writes twelve UInt32 fields in a fixed order, each
 * converted by BytesData.Get with its second argument true.
 */
using System;
using CommonLib;

namespace MideZa.Logic
{
    public class LogicInfo
    {
        #region -- Variables --

        /// <summary>
        /// By default bp and sp sit at the end of the data region, and dataSize covers data plus
        /// stack: 2200 + 800 = 3000.
        /// </summary>
        public static readonly UInt32 DATA_MEMORY_SIZE = 2200;
        public static readonly UInt32 STACK_MEMORY_SIZE = 800;

        private UInt32 memSize = 0;
        private UInt32 dsize = 0;
        private UInt32 period = 0;
        private UInt32 priority = 5;
        private UInt32 bp = DATA_MEMORY_SIZE;
        private UInt32 sp = DATA_MEMORY_SIZE;
        private UInt32 pc = 0;
        public UInt32 dataSize = DATA_MEMORY_SIZE + STACK_MEMORY_SIZE;
        private UInt32 stackSize = STACK_MEMORY_SIZE;
        private UInt32 codeSize = 0;
        private UInt32 iniHdrCount = 0;
        private UInt32 initHdrs = 0;

        /// <summary>
        /// 48 is twelve fields of four bytes each, matching the writes in GetBytes.
        /// </summary>
        public int Length
        {
            get
            {
                return 48;
            }
        }

        #endregion -- Variables --

        #region -- Public Methods --

        /// <summary>
        /// dsize is the header length plus the code size; nSize is zero, so its term adds nothing.
        /// For example, codeSize 100 gives 148. initHdrs takes the code size as well.
        /// </summary>
        public void SetCodeSize(UInt32 codeSize, UInt32 memSize)
        {
            this.codeSize = codeSize;
            initHdrs = codeSize;
            int nSize = 0;

            dsize = (UInt32) (Length + codeSize + (nSize * 16));

            this.memSize = memSize;
        }

        public void SetDataSize(UInt32 dataSize)
        {
            // The stack size is added on top: an argument of 1000 stores 1800, while bp and sp
            // both start at 1000.
            this.dataSize = dataSize + STACK_MEMORY_SIZE;

            bp = dataSize;
            sp = dataSize;
        }

        public void SetPeriod(UInt32 nPeriod)
        {
            period = nPeriod;
        }

        public byte[] GetBytes()
        {
            // The offset advances by four after each copy, so the layout relies on every
            // BytesData.Get result being exactly four bytes long.
            byte[] bytes = new byte[Length];

            int nOffset = 0;
            byte[] temps = BytesData.Get(memSize, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(dsize, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(period, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(priority, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(bp, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(sp, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(pc, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(dataSize, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(stackSize, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(codeSize, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(iniHdrCount, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            temps = BytesData.Get(initHdrs, true);
            Buffer.BlockCopy(temps, 0, bytes, nOffset, temps.Length);
            nOffset += 4;

            return bytes;
        }

        #endregion -- Public Methods --
    }
}
