/*
 * Describes up to ten Modbus master transfers. ModbusMasterEle holds one entry's write flag, port,
 * start, count and address, and ModbusMasterObj keeps a station number plus a fixed array of
 * entries. The array is filled so no slot is null, and then the first four entries are given their
 * own settings.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel; // INotifyPropertyChanged
using System.Windows;

namespace MideZa
{
    public class ModbusMasterEle
    {
        public byte bWrite;
        public byte nPort;
        public ushort nStart;
        public ushort nCount;
        public ushort nAddress;

        public ModbusMasterEle()
        {
            bWrite = 0;
            nPort = 0;
            nStart = 0;
            nCount = 0;
            nAddress = 0;
        }
        /// <summary>
        /// Copies every field from ele. All five fields are value types, so the two objects stay
        /// independent afterward. A null ele throws NullReferenceException.
        /// </summary>
        public void Copy(ModbusMasterEle ele)
        {
            bWrite = ele.bWrite;
            nPort = ele.nPort;
            nStart = ele.nStart;
            nCount = ele.nCount;
            nAddress = ele.nAddress;
        }
    }

    public class ModbusMasterObj
    {
        public static readonly int MAX_DATA_COUNT = 10;

        public UInt16 nStation;
        public UInt16 nCount;
        /// <summary>
        /// The array length is always MAX_DATA_COUNT (ten), whatever nCount holds.
        /// </summary>
        public ModbusMasterEle[] data = new ModbusMasterEle[MAX_DATA_COUNT];

        public ModbusMasterObj()
        {
            nStation = 1;
            // Four matches the number of entries given individual settings below. The other six
            // keep the loop defaults.
            nCount = 4;
            for (int i = 0; i < MAX_DATA_COUNT; i++)
            {
                data[i] = new ModbusMasterEle();
                data[i].bWrite = 0;
                data[i].nPort = 2;
                data[i].nCount = 16;
                data[i].nAddress = 0;
            }
            // nStart stays 0 in every entry because nothing here sets it.
            data[0].bWrite = 0;
            data[0].nPort = 2;
            data[0].nCount = 8;
            data[0].nAddress = 16;

            data[1].bWrite = 1;
            data[1].nPort = 15;
            data[1].nCount = 7;
            data[1].nAddress = 16;

            data[2].bWrite = 0;
            data[2].nPort = 4;
            data[2].nCount = 2;
            data[2].nAddress = 10;

            data[3].bWrite = 1;
            data[3].nPort = 16;
            data[3].nCount = 2;
            data[3].nAddress = 10;
        }
    }
}
