/*
 * Holds an ordered list of M-memory mapping entries, each a MemoryObj with an address, a source
 * address string, an output flag, a save kind and an optional initial value. Read, Init and
 * LoadCsv replace the whole list, from a binary stream, from device defaults and system memory, or
 * from a CSV file. VersionConvert instead adds entries for variable definitions that no existing
 * entry covers. Write, SaveCsv and GetBytes all output the entries in list order.
 */
using NetTools;
using System;
using System.Collections;
using System.IO;
using System.Windows;

namespace MideZa.Logic
{
    [Serializable]
    public class MemoryData
    {
        /// <summary>
        /// Holds MemoryObj items only; Get, Write and GetBytes cast each item back to MemoryObj.
        /// </summary>
        public ArrayList memoryList = new ArrayList();
        public ushort nMAddr = 0;
        public string strSrcAddr = "";
        public bool bOutput = false;
        public bool bSave = false;
        public bool bUseInitValue = false;
        public float fInitValue = 0.0f;

        public MemoryData() { }

        /// <summary>
        /// Replaces the contents with a 32-bit count followed by that many MemoryObj records, the
        /// layout Write produces. A zero or negative count leaves the list empty. A truncated
        /// stream throws from the reader after the earlier records were already added.
        /// </summary>
        public bool Read(BinaryReader file)
        {
            RemoveAll();
            int nMemoryCount = file.ReadInt32();
            for (int i = 0; i < nMemoryCount; ++i)
            {
                MemoryObj memoryObj = new MemoryObj();
                if (memoryObj == null)
                    continue;
                memoryObj.Read(file);
                memoryList.Add(memoryObj);
            }

            return true;
        }

        /// <summary>
        /// Writes the entry count as a 32-bit integer, then each entry in list order, so Read
        /// restores the same sequence.
        /// </summary>
        public bool Write(BinaryWriter file)
        {
            MemoryObj memory;

            int nMemoryCount = memoryList.Count;
            file.Write(nMemoryCount);
            for (int i = 0; i < nMemoryCount; i++)
            {
                memory = (MemoryObj)memoryList[i];
                memory.Write(file);
            }

            return true;
        }

        public void Add(MemoryObj obj)
        {
            memoryList.Add(obj);
        }

        /// <summary>
        /// A position outside 0..Count-1 appends instead of throwing, so both Insert(Count, obj)
        /// and Insert(-1, obj) add at the end.
        /// </summary>
        public void Insert(int nPos, MemoryObj obj)
        {
            if (nPos < 0 || nPos >= this.memoryList.Count)
                memoryList.Add(obj);
            else
                memoryList.Insert(nPos, obj);
        }

        public void Clear()
        {
            memoryList.Clear();
        }

        public void RemoveAll()
        {
            this.Clear();
        }

        /// <summary>
        /// Out-of-range positions are ignored. Removal is by value, so if the same object instance
        /// is also stored at an earlier index, that earlier occurrence is the one removed.
        /// </summary>
        public void Delete(int nPos)
        {
            MemoryObj obj = this.Get(nPos);
            if (obj == null)
                return;
            memoryList.Remove(obj);
        }

        public int Count
        {
            get { if (memoryList == null) return 0; return memoryList.Count; }
        }

        /// <summary>
        /// Returns null for an out-of-range position instead of throwing.
        /// </summary>
        public MemoryObj Get(int nPos)
        {
            if (nPos < 0 || nPos >= this.Count)
                return null;
            if (memoryList == null)
                return null;
            return (MemoryObj)memoryList[nPos];
        }

        void Add(ushort nMAddr, string strSrcAddr, bool bOutput, SaveKind saveKind)
        {
            MemoryObj memObj = new MemoryObj();
            memObj.nMAddr = nMAddr;
            memObj.strSrcAddr = strSrcAddr;
            memObj.bOutput = bOutput;
            memObj.saveKind = saveKind;

            this.Add(memObj);
        }

        /// <summary>
        /// Rebuilds the default list for a device model. It adds one saved output entry per AO
        /// point, using the point number as the address and a source such as %AO0003 for point 3.
        /// It then adds nine unsaved system entries taken from SystemMemory starting at SYNC_YEAR.
        /// </summary>
        public void Init(EnumModel deviceKind)
        {
            this.RemoveAll();

            string strSrcAddr;
            int nCount = DeviceModel.GetPointCount(deviceKind, PointKind.AO);
            for (int i = 0; i < nCount; i++)
            {
                strSrcAddr = "%AO" + i.ToString("0000");
                this.Add((ushort)i, strSrcAddr, true, SaveKind.Yes);
            }

            nCount = 9;
            for (int i = 0; i < nCount; i++)
            {
                InfoStringItem infoItem = SystemMemory.Get((int)SystemData.SYNC_YEAR + i);

                strSrcAddr = "%" + infoItem.info;
                bool bOutput = true;
                if (infoItem.pos == (int)SystemData.TIME_SYNCED)
                    bOutput = false;
                // System entries use fixed addresses 10 to 18 whatever the AO count; in this loop,
                // only the entry at TIME_SYNCED is marked as not output.
                this.Add((ushort)(i + 10), strSrcAddr, bOutput, SaveKind.No);
            }
        }

        /// <summary>
        /// Concatenates every entry's bytes into one buffer sized as Count times the per-entry size
        /// for the chosen format; with 10 entries of 6 bytes that is 60 bytes. A null entry is
        /// skipped without advancing the offset, so its unused bytes remain zero at the end.
        /// </summary>
        public byte[] GetBytes(bool bOldVersion) // m정보 저장시, 1(word)->2(Byte)로 하여 저장되므로 그에 맞게 데이타 생성됨
        {
            int nSize = this.Count * MemoryObj.GetByteSize(bOldVersion);
            byte[] ret = new byte[nSize];

            int nOffset = 0;
            MemoryObj obj;
            byte[] objByteArray;
            for (int index = 0; index < this.Count; index++)
            {
                obj = this.Get(index);
                if (obj == null)
                    continue;

                objByteArray = obj.GetBytes(bOldVersion);

                Buffer.BlockCopy(objByteArray, 0x00, ret, nOffset, objByteArray.Length);
                nOffset += objByteArray.Length;
            }

            return ret;
        }

        public int GetByteSize(bool bOldVersion)
        {
            return (this.Count * MemoryObj.GetByteSize(bOldVersion));
        }


        /// <summary>
        /// Returns the first M address past all entries, counting two addresses for entries whose
        /// source parses as DWord, Int or Float. Entries are taken in list order, and an entry
        /// whose address is below the running result is skipped, width included. Example: a word
        /// entry at 0 gives 1, then a DWord entry at 5 gives 6 and then 7, so the result is 7.
        /// </summary>
        public int GetUnssignedMAddr()
        {
            int unUsedUx = 0;
            MemoryObj memObj;
            TagData memData;

            int count = Count;
            for (int index = 0; index < count; index++)
            {
                memObj = this.Get(index);
                if (memObj == null) continue;
                if (memObj.nMAddr < unUsedUx) continue;

                unUsedUx = memObj.nMAddr + 1;
                // An entry whose source fails to parse still counts its own address; only the
                // second address is left out.
                memData = ValueInfo.ParseMemory(0, memObj.strSrcAddr, UnitKind.Auto);
                if (memData == null) continue;
                if (memData.nUnit != (int)UnitKind.DWord &&
                    memData.nUnit != (int)UnitKind.Int &&
                    memData.nUnit != (int)UnitKind.Float)
                    continue;

                unUsedUx += 1;
            }

            return unUsedUx;

        }

        /// <summary>
        /// Replaces the list with the rows of a CSV file in the SaveCsv layout. A missing file
        /// leaves the list untouched. The first line is discarded as a header. Each later line
        /// gives the address, the source with backquotes turned back into commas, and an output
        /// flag that is true when nonzero. Save kind and initial value are not read. On any
        /// exception a message box names the file, and rows read before the failure stay in the
        /// list.
        /// </summary>
        public void LoadCsv(string strPathFile)
        {
            CommaBlockString objLineComma = new CommaBlockString();

            if (!File.Exists(strPathFile))
                return;

            try
            {
                TextReader reader = new StreamReader(strPathFile);
                if (reader == null)
                    return;

                this.RemoveAll();

                string strLine;
                strLine = reader.ReadLine();
                while ((strLine = reader.ReadLine()) != null)
                {
                    objLineComma.Set(strLine);

                    MemoryObj memObj = new MemoryObj();
                    memObj.nMAddr = (ushort)(objLineComma.GetInt());
                    memObj.strSrcAddr = objLineComma.GetString();
                    memObj.strSrcAddr = memObj.strSrcAddr.Replace('`', ',');
                    memObj.bOutput = false;
                    if (objLineComma.GetInt() != 0)
                        memObj.bOutput = true;
                    this.Add(memObj);
                }
                reader.Close();
            }
            catch
            {
                MessageBox.Show(strPathFile + Resource.CsvFileReadError, "MideZa");
            }
        }

        /// <summary>
        /// Writes a header line and then one address, source, flag row per entry, e.g. 3, %AO0003,
        /// 1. Commas inside the source are stored as backquotes so they are not taken as field
        /// separators on reload.
        /// </summary>
        public void SaveCsv(string strPathFile)
        {
            try
            {
                TextWriter writer = new StreamWriter(strPathFile);
                if (writer == null)
                    return;

                writer.WriteLine(";M address, Source address, In Out");

                for (int i = 0; i < Count; i++)
                {
                    MemoryObj obj = Get(i);
                    if (obj == null) continue;

                    string sz = obj.strSrcAddr.Replace(',', '`');
                    writer.WriteLine("{0}, {1}, {2}", obj.nMAddr, sz, ((obj.bOutput) ? 1 : 0));
                }

                writer.Close();
            }
            catch
            {
                MessageBox.Show(strPathFile + Resource.CsvFileSaveError, "MideZa");
            }
        }

        /// <summary>
        /// Merges one M-memory tag into the list. An existing entry matches when all of these hold:
        /// it is saved or has an initial value; its save kind is No or equals saveKind; it has no
        /// initial value, or strInitValue is not empty; its parsed source starts and ends at the
        /// tag's addresses; any initial value it has equals the one parsed from strInitValue. The
        /// first match just takes saveKind and the method returns. Without a match, one new entry
        /// per tag element, at least one, is appended.
        /// </summary>
        void CheckExistAndAppend(TagData tagData, SaveKind saveKind, string strInitValue)
        {
            MemoryObj memoryObj;
            TagData parsedTagData;
            float fInitValue;
            int nSingleMemoryWordCount;

            ushort nLastUx = 0;
            int nTagWordCount = ValueInfo.GetWordCount((UnitKind)tagData.nUnit);

            for (int i = 0; i < Count; i++)
            {
                memoryObj = Get(i);
                nLastUx = (ushort)System.Math.Max(memoryObj.nMAddr + 1, (int)nLastUx);

                if (memoryObj.saveKind == SaveKind.No && !memoryObj.bUseInitValue)
                    continue;

                if (memoryObj.saveKind != SaveKind.No && saveKind != memoryObj.saveKind)
                    continue;

                if (memoryObj.bUseInitValue && string.IsNullOrEmpty(strInitValue))
                    continue;

                parsedTagData = ValueInfo.ParseMemory(0, memoryObj.strSrcAddr, UnitKind.Auto);
                if (parsedTagData == null)
                    continue;

                nSingleMemoryWordCount = ValueInfo.GetWordCount((UnitKind)parsedTagData.nUnit);
                // Both the start address and the end address (start plus word count) must agree,
                // so a one-word entry does not match a two-word tag at the same address.
                if (tagData.nAddress != parsedTagData.nAddress || tagData.nAddress + nTagWordCount != parsedTagData.nAddress + nSingleMemoryWordCount)
                    continue;

                if (memoryObj.bUseInitValue)
                {
                    // The offset passed here is always 0, because the check above requires both
                    // start addresses to be equal.
                    fInitValue = VarObj.GetInitValue(strInitValue, tagData.nAddress - parsedTagData.nAddress);
                    if (fInitValue != memoryObj.fInitValue)
                        continue;

                    memoryObj.fInitValue = fInitValue;
                }
                memoryObj.saveKind = saveKind;

                return;
            }

            bool bUseInitValue = false;
            if (!string.IsNullOrEmpty(strInitValue))
                bUseInitValue = true;

            // Appended entries step by the tag's word count, and each takes its own element of the
            // initial-value string. A tag at address 100 with 3 elements of w words gives
            // addresses 100, 100+w and 100+2w. A count of 0 still adds one entry.
            for (int i = 0; i < System.Math.Max(1, (int)tagData.nCount); i++)
            {
                memoryObj = new MemoryObj();
                memoryObj.nMAddr = (ushort)(tagData.nAddress + i * nTagWordCount);
                memoryObj.strSrcAddr = "%N" + ValueInfo.UnitMemoryForm[tagData.nUnit];
                memoryObj.saveKind = saveKind;
                memoryObj.bUseInitValue = bUseInitValue;
                if (bUseInitValue)
                    memoryObj.fInitValue = VarObj.GetInitValue(strInitValue, i);

                this.Add(memoryObj);
            }
        }

        /// <summary>
        /// Carries variable definitions into this list without removing existing entries. Each
        /// variable that is saved or has an initial value, and whose memory string parses to an
        /// M-table address, is passed to CheckExistAndAppend.
        /// </summary>
        public void VersionConvert(VarData varData)
        {
            VarObj varObj;
            TagData tagData;

            int nVarCount = varData.Count;
            for (int i = 0; i < nVarCount; i++)
            {
                varObj = varData.Get(i);
                if (varObj.saveKind == SaveKind.No && string.IsNullOrEmpty(varObj.strInitValue))
                    continue;

                tagData = ValueInfo.ParseMemory(0, varObj.strMemory, UnitKind.Auto);
                if (tagData == null)
                    continue;

                if (tagData.nTableNo != (byte)PointKind.M)
                    continue;

                CheckExistAndAppend(tagData, varObj.saveKind, varObj.strInitValue);
            }
        }
    }
}
