using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CommonLib;
using System.Windows;
using System.Diagnostics;
using System.Windows.Controls;

namespace MideZa.Logic
{
    /// <summary>
    /// 메모리 구조체.
    /// </summary>
    [Serializable]
    public class MemoryObj
    {
        /// <summary>
        /// 파일에서 구조체 읽기.
        /// </summary>
        /// <param name="file">파일 객체.</param>
        public void Read(BinaryReader file)
        {
            if (DrawObjList.fileVersion == 2)
            {
                // Version 2 files store a string in place of nMAddr, which is read and discarded,
                // leaving nMAddr at its default of zero.
                file.ReadString();
                strSrcAddr = file.ReadString();
                bOutput = file.ReadBoolean();
            }
            else if (DrawObjList.fileVersion >= 3)
            {
                nMAddr = file.ReadUInt16();
                strSrcAddr = file.ReadString();
                // Count exists only from version 3.5 on; older files keep the default of one.
                if(DrawObjList.fileVersion>=3.5)
                    nCount = (ushort)file.ReadInt16();
                bOutput = file.ReadBoolean();
                // Versions from 3 up to but not including 3.5 also carry save kind and initial
                // value, which are no longer stored in later files.
                if (DrawObjList.fileVersion < 3.5)
                {
                    saveKind = (SaveKind)file.ReadByte();
                    bUseInitValue = file.ReadBoolean();
                    fInitValue = file.ReadSingle();
                }
            }
        }
        /// <summary>
        /// 파일에 구조체 저장.
        /// </summary>
        /// <param name="file">파일 객체.</param>
        public void Write(BinaryWriter file)
        {
            // Write always emits the 3.5+ layout, so files saved here are read back only through
            // the version 3.5 branch, and save kind and initial value are not persisted.
            file.Write(nMAddr);
            file.Write(strSrcAddr);
            // nCount goes out as ushort while Read takes it as Int16 and casts back, which keeps
            // the same 16 bits.
            file.Write(nCount);
            file.Write(bOutput);
        }
        /// <summary>
        /// 객체 복사.
        /// </summary>
        /// <param name="obj">복사할 객체.</param>
        public void Copy(MemoryObj obj)
        {
            // Every field, including the ones Write leaves out, is copied so an in-memory
            // duplicate keeps save kind and initial value.
            nMAddr = obj.nMAddr;
            strSrcAddr = obj.strSrcAddr;
            nCount = obj.nCount;
            bOutput = obj.bOutput;
            saveKind = obj.saveKind;
            bUseInitValue = obj.bUseInitValue;
            fInitValue = obj.fInitValue;
        }
        /// <summary>
        /// 바이트값 반환.
        /// </summary>
        /// <returns>바이트값.</returns>
        public byte[] GetBytes(bool bOldVersion)
        {
            // The source address is parsed on every call; its table number, address and unit are
            // what the device gets, not the raw string.
            TagData tag = ValueInfo.ParseMemory(0, strSrcAddr, UnitKind.Auto);
            // The buffer is sized from GetByteSize, so any field added below must also be counted
            // there or the copies overrun the array.
            byte[] memory = new byte[GetByteSize(bOldVersion)];
            int nPos = 0;
            byte[] data;
            // 저장할 시작 주소
            data = BytesData.Get(nMAddr, true);
            Buffer.BlockCopy(data, 0, memory, nPos, data.Length);
            nPos += data.Length;
            // 출력할 메모리 타입.
            memory[nPos++] = tag.nTableNo;
            // 출력할 메모리 번호.
            int nAddr = tag.nAddress;
            data = BytesData.Get(nAddr, true);
            Buffer.BlockCopy(data, 0, memory, nPos, data.Length);
            nPos += data.Length;
            // 출력할 메모리 단위.
            memory[nPos++] = tag.nUnit;
            byte temp = 0;
            // 메모리 갯수(0일 경우 1개).
            if (!bOldVersion)
            {
                // A stored count of zero is sent as one, so the device always receives at least
                // one element.
                data = BytesData.Get(Math.Max(nCount, (ushort)1), true);
                Buffer.BlockCopy(data, 0, memory, nPos, data.Length);
                nPos += data.Length;
            }
            // 출력 여부.
            if (bOutput) temp = 1;
            memory[nPos++] = temp;
            // out 버전 확인.
            if (bOldVersion)
            {
                // 저장 타입.
                temp = (byte)saveKind;
                memory[nPos++] = temp;
                temp = 0;
                // 초기화 설정 여부.
                if (bUseInitValue) temp = 1;
                memory[nPos++] = temp;
                // 초기화할 값.
                data = BytesData.Get(fInitValue, true);
                Buffer.BlockCopy(data, 0, memory, nPos, data.Length);
                nPos += data.Length;
            }
            return memory;
        }
        // -------------------------------------------------------------
        // 멤버 변수.
        /// <summary>
        /// 메모리 넘버.
        /// </summary>
        public ushort nMAddr = 0;
        /// <summary>
        /// 메모리 주소.
        /// </summary>
        public string strSrcAddr = "";
        /// <summary>
        /// 메모리 갯수.
        /// </summary>
        public ushort nCount = 1;
        /// <summary>
        /// 상태 출력 여부.
        /// </summary>
        public bool bOutput = false;
        /// <summary>
        /// 저장 타입.
        /// </summary>
        public SaveKind saveKind = SaveKind.No;
        /// <summary>
        /// 초기화할 값의 설정 여부.
        /// </summary>
        public bool bUseInitValue = false;
        /// <summary>
        /// 초기화할 값.
        /// </summary>
        public float fInitValue = 0f;
        // -------------------------------------------------------------
        // 함수.
        /// <summary>
        /// 바이트 사이즈 반환.
        /// </summary>
        /// <param name="bOldVersion">이전 버전일 경우 true.</param>
        /// <returns>바이트 사이즈</returns>
        static public int GetByteSize(bool bOldVersion)
        {
            // Old layout is 2+1+2+1+1 + save kind 1 + init flag 1 + float 4 = 15 bytes; the new
            // layout drops those last six and adds a 2-byte count, giving 2+1+2+1+2+1 = 11.
            if(bOldVersion) return 15;
            return 11;
        }        
    }

    /// <summary>
    /// Holds where an error was found, as logic, object, line and column positions, along with its
    /// message.
    /// </summary>
    public class ResultData
    {
        public string strError = "";
        public int nLogicPos = 0;
        public int nObjPos = 0;
        public bool bUserFunction = false;
        public int nLinePos = 0;
        public int nColumnPos = 0;
    }

    /// <summary>
    /// 시스템 메모리 정보 구조체.
    /// </summary>
    public class InfoStringItem
    {
        /// <summary>
        /// 테이블 번호.
        /// </summary>
        public int table_no;
        /// <summary>
        /// 메모리 타입.
        /// </summary>
        public EnumMemoryType memory_type;
        /// <summary>
        /// 메모리 상 위치.
        /// </summary>
        public int pos;
        /// <summary>
        /// 정보 문자열(표현).
        /// </summary>
        public string info;
        /// <summary>
        /// 설명 문자열.
        /// </summary>
        public string description;
    }

    /// <summary>
    /// 시스템 메모리 정보 관리.
    /// </summary>
    public static class SystemMemory
    {
        /// <summary>
        /// 데이터 구조체 배열.
        /// </summary>
        static List<InfoStringItem> arrayInfo;
        /// <summary>
        /// 정적 생성자.
        /// </summary>
        static SystemMemory()
        {
            arrayInfo = new List<InfoStringItem>();
            // Each entry's pos matches its list index, so Get(int) by index and the word position
            // in table 5 line up; new items must keep that order.
            AddInfo(5, EnumMemoryType.WORD, 0, "%Uptime0", Resource.UpTime + " 0");
            AddInfo(5, EnumMemoryType.WORD, 1, "%Uptime1", Resource.UpTime + " 1");
            AddInfo(5, EnumMemoryType.WORD, 2, "%Uptime2", Resource.UpTime + " 2");
            AddInfo(5, EnumMemoryType.WORD, 3, "%Uptime3", Resource.UpTime + " 3");
            AddInfo(5, EnumMemoryType.WORD, 4, "%TCPCount", Resource.TcpConnections);
            AddInfo(5, EnumMemoryType.WORD, 5, "%CPUStatus", Resource.CpuStatus);
            AddInfo(5, EnumMemoryType.WORD, 6, "%DebugChannel", "Debug " + Resource.Channel);
            AddInfo(5, EnumMemoryType.WORD, 7, "%Year", Resource.Year);
            AddInfo(5, EnumMemoryType.WORD, 8, "%Month", Resource.Month);
            AddInfo(5, EnumMemoryType.WORD, 9, "%Day", Resource.Day);
            AddInfo(5, EnumMemoryType.WORD, 10, "%Hour", Resource.Hour);
            AddInfo(5, EnumMemoryType.WORD, 11, "%Minute", Resource.Minute);
            AddInfo(5, EnumMemoryType.WORD, 12, "%Second", Resource.Second);
            AddInfo(5, EnumMemoryType.WORD, 13, "%SyncYear", Resource.SyncYear);
            AddInfo(5, EnumMemoryType.WORD, 14, "%SyncMonth", Resource.SyncMonth);
            AddInfo(5, EnumMemoryType.WORD, 15, "%SyncDay", Resource.SyncDay);
            AddInfo(5, EnumMemoryType.WORD, 16, "%SyncHour", Resource.SyncHour);
            AddInfo(5, EnumMemoryType.WORD, 17, "%SyncMinute", Resource.SyncMinute);
            // Index lookups depend on this list staying in sequence; entries are added once in the
            // static constructor and never removed.
            AddInfo(5, EnumMemoryType.WORD, 18, "%SyncSecond", Resource.SyncMinute);
            AddInfo(5, EnumMemoryType.WORD, 19, "%TimeSync", Resource.TimeSync);
            AddInfo(5, EnumMemoryType.WORD, 20, "%TimeSynced", Resource.TimeSysnced);
            AddInfo(5, EnumMemoryType.WORD, 21, "%Reset", Resource.Reset);
            AddInfo(5, EnumMemoryType.WORD, 22, "%DiCount", "DI " + Resource.PointCount);
            AddInfo(5, EnumMemoryType.WORD, 23, "%DoCount", "DO " + Resource.PointCount);
            AddInfo(5, EnumMemoryType.WORD, 24, "%AiCount", "AI " + Resource.PointCount);
            AddInfo(5, EnumMemoryType.WORD, 25, "%AoCount", "AO " + Resource.PointCount);
        }
        /// <summary>
        /// 정보 추가.
        /// </summary>
        /// <param name="table_no">테이블 번호.</param>
        /// <param name="memory_type">메모리 타입.</param>
        /// <param name="pos">위치.</param>
        /// <param name="info">정보 문자열.</param>
        /// <param name="strDes">설명.</param>
        static void AddInfo(int table_no, EnumMemoryType memory_type, int pos, string info, string strDes)
        {
            InfoStringItem item = new InfoStringItem();
            item.table_no = table_no;
            item.memory_type = memory_type;
            item.pos = pos;
            item.info = info;
            item.description = strDes;
            arrayInfo.Add(item);
        }
        /// <summary>
        /// 개수.
        /// </summary>
        public static int Count
        {
            get
            {
                return arrayInfo.Count;
            }
        }
        /// <summary>
        /// 구조체 찾기.
        /// </summary>
        /// <param name="nPos">위치.</param>
        /// <returns>구조체.</returns>
        public static InfoStringItem Get(int nPos)
        {
            // Out-of-range positions yield null instead of throwing, so callers must check the
            // result.
            if (nPos < 0 || nPos >= Count) return null;
            return arrayInfo[nPos];
        }
        /// <summary>
        /// 구조체 찾기.
        /// </summary>
        /// <param name="strName">이름.</param>
        /// <returns>구조체.</returns>
        public static InfoStringItem Get(string strName)
        {
            for (int i=0; i<Count; i++)
            {
                // Name matching is exact and case-sensitive, and the first match wins; an unknown
                // name returns null.
                if (arrayInfo[i].info == strName)
                    return arrayInfo[i];
            }
            return null;
        }
    }

    /// <summary>
    /// 수식 태그 정보.
    /// </summary>
    public class TagData
    {
        /// <summary>
        /// 태그의 논리 주소.
        /// </summary>
        public ushort nLogicPos = 0;
        /// <summary>
        /// 대상 테이블 번호.
        /// </summary>
        public byte nTableNo = 0;
        /// <summary>
        /// 대상 주소.
        /// </summary>
        public short nAddress = 0;
        /// <summary>
        /// 배열 갯수.
        /// </summary>
        public ushort nCount = 0;
        /// <summary>
        /// 숫자 크기.
        /// </summary>
        public byte nUnit = 0;
        /// <summary>
        /// 숫자.
        /// </summary>
        public double dValue = 0;
        /// <summary>
        /// 배열 인덱스 위치(로직 객체의 태그의 표시를 편하게 하기 위해서 존재하는 변수).
        /// </summary>
        public short nArrayRefPos = -1;
        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="nLogicPos">논리 주소.</param>
        public TagData(int nLogicPos)
        {
            // Values above 65535 or below zero are truncated to 16 bits by the cast.
            this.nLogicPos = (ushort)nLogicPos;
        }
        /// <summary>
        /// 바이트 반환.
        /// </summary>
        /// <param name="data">복사할 곳.</param>
        /// <param name="nPos">위치.</param>
        public void GetBytes(byte[] data, int nPos)
        {
            byte[] temp;
            temp = BytesData.Get(nLogicPos, true);
            Buffer.BlockCopy(temp, 0, data, nPos, temp.Length);
            nPos += temp.Length;
            data[nPos++] = nTableNo;
            // The two bytes after the table number are always written as zero; only the logical
            // position, table, index and unit carry data, giving 2+1+2+2+1 = 8 bytes, matching
            // BYTE_SIZE.
            temp = BytesData.Get((ushort)0, true);
            Buffer.BlockCopy(temp, 0, data, nPos, temp.Length);
            nPos += temp.Length;
            short nIndex = nAddress;
            if (nArrayRefPos >= 0)
            {
                // An array reference offsets the base address by element index times the word
                // count of the unit, so element 3 of a two-word unit lands 6 words past nAddress.
                int nWordCount = ValueInfo.GetWordCount((UnitKind)nUnit);
                // The product is cast to short, so a large index times word count can wrap to a
                // negative address without any error.
                nIndex += (short)(nArrayRefPos * nWordCount);
            }
            temp = BytesData.Get(nIndex, true);
            Buffer.BlockCopy(temp, 0, data, nPos, temp.Length);
            nPos += temp.Length;
            data[nPos++] = nUnit;
        }
        /// <summary>
        /// 바이트 수.
        /// </summary>
        static public int BYTE_SIZE = 8;
    }
}
