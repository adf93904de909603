/*
 * Holds named variables in a dictionary keyed by variable name and moves them between a binary
 * project stream, a CSV file and flat byte images. Read and LoadCsv both empty the map first and
 * then pass each parsed VarObj through Add, which drops entries with empty or duplicate names.
 * Most scans (SaveCsv, GetBytes, GetByteSize, Check and others) step through variables by position
 * with Get(int), so they follow the dictionary's enumeration order. GetBytes sizes its buffer with
 * GetByteSize, so the two must apply identical filters. Init builds a default set of physical and
 * virtual I/O variables for a device model.
 */
namespace MideZa.Logic
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.IO;
    using CommonLib;
    using NetTools;

    /// <summary>
    /// Variable data
    /// </summary>
    [Serializable]
    public class VarData
    {
        #region Attribute

        /// <summary>
        /// Variable Mapping
        /// </summary>
        private Dictionary<string, VarObj> varMap = new Dictionary<string, VarObj>();

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public VarData()
        {
        }

        #endregion

        #region Method

        /// <summary>
        /// File Reading
        /// </summary>
        /// <param name="file">Binary file</param>
        /// <returns>successful completion</returns>
        public bool Read(BinaryReader file)
        {
            int nCount;
            VarObj obj;

            // Existing variables are discarded before reading, so a stream holding zero entries
            // leaves the map empty rather than unchanged.
            Clear();
            // The stored count drives how many VarObj records are read; each record's own layout
            // depends on DrawObjList.fileVersion inside VarObj.Read.
            nCount = file.ReadInt32();
            for (int i = 0; i < nCount; i++)
            {
                obj = new VarObj();
                if (obj != null)
                {
                    obj.Read(file);
                    // The result of Add is ignored, so a record with an empty or repeated name is
                    // read from the stream but silently dropped, and Count can end up smaller than
                    // the stored count.
                    Add(obj);
                }
            }

            // Always true; a truncated stream surfaces as an exception from the reader, not as
            // false.
            return true;
        }

        /// <summary>
        /// File Writing
        /// </summary>
        /// <param name="file">Binary file</param>
        /// <returns>successful completion</returns>
        public bool Write(BinaryWriter file)
        {
            VarObj obj;
            int nCount = varMap.Count;

            // The count is written first so Read knows how many records follow; VarObj.Write
            // always emits the layout that VarObj.Read parses when DrawObjList.fileVersion is at
            // least 3.5.
            file.Write(nCount);
            foreach (KeyValuePair<string, VarObj> item in varMap)
            {
                obj = item.Value;
                obj.Write(file);
            }

            return true;
        }

        /// <summary>
        /// Add Variable
        /// </summary>
        /// <param name="obj">Variable object</param>
        /// /// <returns>successful completion</returns>
        public bool Add(VarObj obj)
        {
            try
            {
                // Names are the dictionary keys, so an unnamed variable could not be looked up and
                // is rejected.
                if (string.IsNullOrEmpty(obj.strName))
                    return false;
                // Dictionary.Add throws on a name already present; the catch below turns that (and
                // a null obj) into a false result instead of replacing the existing entry.
                varMap.Add(obj.strName, obj);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Emptying the variable
        /// </summary>
        public void Clear()
        {
            varMap.Clear();
        }

        /// <summary>
        /// Delete All Variables
        /// </summary>
        public void RemoveAll()
        {
            Clear();
        }

        /// <summary>
        /// Delete Variables
        /// </summary>
        /// <param name="strName">string name</param>
        /// <returns>successful completion</returns>
        public bool Remove(string strName)
        {
            if (string.IsNullOrEmpty(strName))
                return false;
            // Returns false both for an empty name and for a name that is not in the map.
            return varMap.Remove(strName);
        }

        /// <summary>
        /// Delete Variables
        /// </summary>
        /// <param name="strName">string name</param>
        /// <returns>successful completion</returns>
        public bool Delete(string strName)
        {
            return Remove(strName);
        }

        /// <summary>
        /// Get the variable count
        /// </summary>
        public int Count
        {
            get
            {
                if (varMap == null)
                    return 0;
                return varMap.Count;
            }
        }

        /// <summary>
        /// Get variables
        /// </summary>
        /// <param name="nPos">index pos</param>
        /// <returns>Variable object</returns>
        public VarObj Get(int nPos)
        {
            if ((nPos < 0) || (nPos >= Count))
                return null;

            if (varMap == null)
                return null;

            // The values are copied into a new array on every call, so nPos indexes the
            // dictionary's enumeration order and positions shift after Remove or Clear.
            VarObj[] temp = varMap.Values.ToArray();
            return temp[nPos];
        }

        /// <summary>
        /// Get variables
        /// </summary>
        /// <param name="strKey">Key string</param>
        /// <param name="bCheckArray">Array Flag</param>
        /// <returns>Variable object</returns>
        public VarObj Get(string strKey, bool bCheckArray = false)
        {
            try
            {
                // A missing or null key makes the indexer throw, which is used here as the
                // not-found signal.
                return varMap[strKey];
            }
            catch
            {
                if (bCheckArray)
                {
                    int nPos = 0;
                    // Only on a miss with bCheckArray set, the key is reduced by
                    // ValueInfo.CheckAndGetArrayVar and looked up once more; the position it
                    // writes into nPos is not used.
                    string strNewKey = ValueInfo.CheckAndGetArrayVar(strKey, ref nPos);
                    try
                    {
                        return varMap[strNewKey];
                    }
                    catch
                    {
                        return null;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Add Variable
        /// </summary>
        /// <param name="strName">string name</param>
        /// <param name="strMemory">memory string</param>
        /// <param name="strDescription">description string</param>
        void Add(string strName, string strMemory, string strDescription)
        {
            VarObj obj = new VarObj();
            obj.strName = strName;
            obj.strMemory = strMemory;
            obj.strDescription = strDescription;

            // The bool from Add is discarded, so a duplicate default name is skipped without
            // notice.
            Add(obj);
        }

        /// <summary>
        /// Get memory size
        /// </summary>
        /// <returns>memory size</returns>
        public int GetMemSize()
        {
            int nMemSize = 0;
            TagData tagData;
            foreach (KeyValuePair<string, VarObj> item in varMap)
            {
                // Each variable is counted by its parsed unit: units at or above DWord take two,
                // smaller ones take one, and memory strings that fail to parse add nothing. For
                // example one DWord and two Word variables give 4.
                tagData = ValueInfo.ParseMemory(0, item.Value.strMemory, UnitKind.Auto);
                if (tagData == null)
                {
                }
                else if (tagData.nUnit >= (byte)UnitKind.DWord)
                    nMemSize += 2;
                else
                    nMemSize++;
            }
            return nMemSize;
        }

        /// <summary>
        /// Variable initialization
        /// </summary>
        public void Init(EnumModel deviceKind)
        {
            // Init replaces the whole set; any user variables present before are lost.
            RemoveAll();

            string strName, strDesc;
            // Each point kind yields names and addresses from the loop index padded to four
            // digits, e.g. i = 3 gives DI0003 mapped to %IX0003 with the localized description
            // followed by 0003.
            int nCount = DeviceModel.GetPointCount(deviceKind, PointKind.I);
            for (int i = 0; i < nCount; i++)
            {
                strName = "DI" + i.ToString("0000");
                strDesc = Resource.DigitalInputPoint + " " + i.ToString("0000");
                Add(strName, "%IX" + i.ToString("0000"), strDesc);
            }

            nCount = DeviceModel.GetPointCount(deviceKind, PointKind.Q);
            for (int i = 0; i < nCount; i++)
            {
                strName = "DO" + i.ToString("0000");
                strDesc = Resource.DigitalOutputPoint + " " + i.ToString("0000");
                Add(strName, "%QX" + i.ToString("0000"), strDesc);
            }

            nCount = DeviceModel.GetPointCount(deviceKind, PointKind.AI);
            for (int i = 0; i < nCount; i++)
            {
                strName = "AI" + i.ToString("0000");
                strDesc = Resource.AnalogInputPoint + " " + i.ToString("0000");
                Add(strName, "%AI" + i.ToString("0000"), strDesc);
            }

            nCount = DeviceModel.GetPointCount(deviceKind, PointKind.AO);
            for (int i = 0; i < nCount; i++)
            {
                strName = "AO" + i.ToString("0000");
                strDesc = Resource.AnalogOutputPoint + " " + i.ToString("0000");
                Add(strName, "%AO" + i.ToString("0000"), strDesc);
            }

            nCount = DeviceModel.GetPointCount(deviceKind, PointKind.I);
            for (int i = 0; i < nCount; i++)
            {
                strName = "VDI" + i.ToString("0000");
                strDesc = Resource.VirtualDigitalInputPoint + " " + i.ToString("0000");
                // Virtual digital inputs reuse the DI count but are shifted 16 addresses up, so
                // VDI0003 maps to %IX0019.
                Add(strName, "%IX" + (i + 16).ToString("0000"), strDesc);
            }

            nCount = DeviceModel.GetPointCount(deviceKind, PointKind.Q);
            for (int i = 0; i < nCount; i++)
            {
                strName = "VDO" + i.ToString("0000");
                strDesc = Resource.VirtualDigitalOutputPoint + " " + i.ToString("0000");
                Add(strName, "%QX" + (i + 16).ToString("0000"), strDesc);
            }

            nCount = DeviceModel.GetPointCount(deviceKind, PointKind.AI);
            for (int i = 0; i < nCount; i++)
            {
                strName = "VAI" + i.ToString("0000");
                strDesc = Resource.VirtualAnalogInputPoint + " " + i.ToString("0000");
                // Virtual analog inputs are shifted by 10, so VAI0000 maps to %AI0010.
                Add(strName, "%AI" + (i + 10).ToString("0000"), strDesc);
            }

            nCount = DeviceModel.GetPointCount(deviceKind, PointKind.AO);
            // This loop runs a fixed ten times, producing VAO0000 to VAO0009 on %MW0020 to
            // %MW0029, independent of nCount.
            for (int i = 0; i < 10; i++)
            {
                strName = "VAO" + i.ToString("0000");
                strDesc = Resource.VirtualAnalogOutputPoint + " " + i.ToString("0000");
                Add(strName, "%MW" + (i + 20).ToString("0000"), strDesc);
            }
        }

        /// <summary>
        /// Load CSV
        /// </summary>
        /// <param name="strPathFile">path file</param>
        public void LoadCsv(string strPathFile)
        {
            CommaBlockString blockString = new CommaBlockString();

            // A missing file returns before RemoveAll, so the current variables are kept.
            if (!File.Exists(strPathFile))
                return;

            string strBuf = null;
            TextReader textReader = new StreamReader(strPathFile);
            if (textReader == null)
                return;

            RemoveAll();

            // The first line is read and thrown away as the header that SaveCsv writes.
            strBuf = textReader.ReadLine();
            while (true)
            {
                strBuf = textReader.ReadLine();
                if (strBuf == null)
                    break;

                blockString.Set(strBuf);

                VarObj obj = new VarObj();
                obj.strName = blockString.GetString();
                // SaveCsv stores commas inside a field as backticks; they are turned back here so
                // a value such as 1`2`3 becomes the multi-value initial value 1,2,3 again.
                obj.strName = obj.strName.Replace('`', ',');
                obj.strDescription = blockString.GetString();
                obj.strDescription = obj.strDescription.Replace('`', ',');
                obj.strMemory = blockString.GetString();
                obj.strMemory = obj.strMemory.Replace('`', ',');
                obj.strInitValue = blockString.GetString();
                obj.strInitValue = obj.strInitValue.Replace('`', ',');
                // Columns are taken in the fixed order name, description, memory, initial value,
                // save kind, matching the header SaveCsv writes.
                obj.saveKind = (SaveKind)blockString.GetInt();

                // Rows with empty or repeated names are dropped by Add without stopping the load.
                Add(obj);
            }

            textReader.Close();
        }

        /// <summary>
        /// Save as CSV
        /// </summary>
        /// <param name="strPathFile">path file</param>
        public void SaveCsv(string strPathFile)
        {
            int nCount;
            VarObj obj;
            string strName, strDescription, strMemory, strInitValue;

            TextWriter textWriter = new StreamWriter(strPathFile);
            if (textWriter == null)
                return;

            // This header is skipped by position on load, not by its leading semicolon.
            textWriter.WriteLine(";Name, Description, Memory, InitValue, SaveKind");

            nCount = 0;
            while (nCount < Count)
            {
                obj = Get(nCount);
                if (obj == null)
                {
                    nCount++;
                    continue;
                }

                // Commas inside a field would split it into extra CSV columns, so they are stored
                // as backticks and restored by LoadCsv.
                strName = obj.strName.Replace(',', '`');
                strDescription = obj.strDescription.Replace(',', '`');
                strMemory = obj.strMemory.Replace(',', '`');
                strInitValue = obj.strInitValue.Replace(',', '`');

                // Save kind is written as its integer value, which LoadCsv casts back to SaveKind.
                textWriter.WriteLine("{0}, {1}, {2}, {3}, {4}", strName, strDescription, strMemory, strInitValue, (int)obj.saveKind);
                nCount++;
            }

            textWriter.Close();
        }

        /// <summary>
        /// Check New Function Use
        /// </summary>
        /// <returns>bool</returns>
        public bool IsUseNewVersionFunction()
        {
            VarObj obj;
            TagData tagData;
            int nCount = 0;

            while (nCount < Count)
            {
                obj = Get(nCount);
                if (obj == null)
                {
                    nCount++;
                    continue;
                }

                tagData = ValueInfo.ParseMemory(0, obj.strMemory, UnitKind.Auto);
                if (tagData == null)
                {
                    nCount++;
                    continue;
                }

                // Returns true as soon as any variable's memory string parses with a nonzero
                // element count; unparsable entries are skipped.
                if (tagData.nCount > 0)
                    return true;

                nCount++;
            }

            return false;
        }

        /// <summary>
        /// Convert byte array
        /// </summary>
        /// <param name="bInitValue">Initial value flag</param>
        /// <returns>byte array</returns>
        public byte[] GetBytes(bool bInitValue)
        {
            // The buffer is sized up front from GetByteSize with the same flag, so each skip rule
            // below must match the one there or BlockCopy would overrun or leave unused zero bytes
            // at the end.
            int nByteSize = GetByteSize(bInitValue);
            byte[] result = new byte[nByteSize];
            
            int nCount = 0;
            VarObj obj;
            int nInsertPos = 0;
            byte[] temp;
            while (nCount < Count)
            {
                obj = Get(nCount);
                if (obj == null)
                {
                    nCount++;
                    continue;
                }

                // In initial-value mode only variables with an initial value contribute; in save
                // mode only those whose save kind is not No.
                if (bInitValue)
                {
                    if (string.IsNullOrEmpty(obj.strInitValue))
                    {
                        nCount++;
                        continue;
                    }
                }
                else
                {
                    if (obj.saveKind == SaveKind.No)
                    {
                        nCount++;
                        continue;
                    }
                }

                temp = obj.GetBytes(bInitValue);
                // Each variable's bytes are appended right after the previous ones, so the image
                // is the plain concatenation in positional order.
                Buffer.BlockCopy(temp, 0, result, nInsertPos, temp.Length);

                nInsertPos += temp.Length;

                nCount++;
            }

            return result;
        }

        /// <summary>
        /// Get byte size
        /// </summary>
        /// <param name="bInitValue">Initial value flag</param>
        /// <returns>byte size</returns>
        public int GetByteSize(bool bInitValue)
        {
            VarObj obj;
            int nByteSize = 0;
            int nCount = 0;
            while (nCount < Count)
            {
                obj = Get(nCount);
                if (obj == null)
                {
                    nCount++;
                    continue;
                }

                if (bInitValue)
                {
                    if (string.IsNullOrEmpty(obj.strInitValue))
                    {
                        nCount++;
                        continue;
                    }
                }
                else
                {
                    if (obj.saveKind == SaveKind.No)
                    {
                        nCount++;
                        continue;
                    }
                }

                // Sizes are summed with the same per-variable skips GetBytes uses, which keeps the
                // two in step.
                nByteSize += obj.GetByteSize(bInitValue);

                nCount++;
            }

            return nByteSize;
        }

        /// <summary>
        /// Get the variable object
        /// </summary>
        /// <param name="nMMemoryPos">M memory position</param>
        /// <returns>Variable object</returns>
        VarObj GetObj(int nMMemoryPos)
        {
            VarObj obj;
            TagData tagData;

            int nCount = 0;
            while (nCount < Count)
            {
                obj = Get(nCount);
                // Get(int) cannot return null here because the loop keeps nCount below Count.
                tagData = ValueInfo.ParseMemory(0, obj.strMemory, UnitKind.Auto);
                if (tagData == null)
                {
                    nCount++;
                    continue;
                }

                // Only variables that parse to the M table with exactly the requested address
                // match; the first such variable in positional order is returned.
                if (tagData.nTableNo != (byte)PointKind.M)
                {
                    nCount++;
                    continue;
                }

                if (tagData.nAddress != nMMemoryPos)
                {
                    nCount++;
                    continue;
                }

                return obj;
            }

            return null;
        }

        /// <summary>
        /// Version conversion
        /// </summary>
        /// <param name="memoryData">Memory Data</param>
        public void VersionConvert(MemoryData memoryData)
        {
            // Conversion only applies to files older than 3.5, whose variable records carry no
            // initial value or save kind of their own.
            if (DrawObjList.fileVersion >= 3.5)
                return;

            MemoryObj obj;
            VarObj varObj;
            TagData tagData;
            int nCount = memoryData.Count;

            // Walking from the end lets Delete(i) remove an entry without shifting the indexes
            // still to be visited.
            for (int i = nCount - 1; i >= 0; i--)
            {
                obj = memoryData.Get(i);
                // Memory entries that neither persist nor set an initial value carry nothing to
                // move and stay as they are.
                if ((obj.saveKind == SaveKind.No) && (obj.bUseInitValue == false))
                {
                    continue;
                }

                // The variable is located by the entry's M address; entries with no matching
                // variable are left in memoryData.
                varObj = GetObj(obj.nMAddr);
                if (varObj == null)
                    continue;
                
                // The save kind is always copied, and the initial value only when the entry used
                // one, formatted with two decimals, so 1.5 becomes "1.50".
                varObj.saveKind = obj.saveKind;
                if (obj.bUseInitValue)
                    varObj.strInitValue = obj.fInitValue.ToString("0.00");

                // Entries whose source address fails to parse are kept even after their settings
                // were copied.
                tagData = ValueInfo.ParseMemory(0, obj.strSrcAddr, UnitKind.Auto);
                if (tagData == null)
                    continue;

                // An entry is deleted only when its source address parses to the NONE table;
                // entries with any other table are kept.
                if (tagData.nTableNo != (byte)PointKind.NONE)
                    continue;

                memoryData.Delete(i);
            }
        }

        /// <summary>
        /// Check Data
        /// </summary>
        /// <returns>successful completion</returns>
        public bool Check(ref ArrayList errorList)
        {
            VarObj varObj;
            TagData tagData;

            int nInitCount, nMaxCount;
            ResultData result;
            bool bResult = true;

            int nCount = 0;
            while (nCount < Count)
            {
                varObj = Get(nCount);
                if (varObj == null)
                {
                    nCount++;
                    continue;
                }

                // Variables without an initial value are not checked, since they have nothing to
                // count.
                if (string.IsNullOrEmpty(varObj.strInitValue))
                {
                    nCount++;
                    continue;
                }

                tagData = ValueInfo.ParseMemory(0, varObj.strMemory, UnitKind.Auto);
                if (tagData == null)
                {
                    nCount++;
                    continue;
                }

                // nMaxCount treats a scalar (element count 0) as one slot, so a memory with count
                // 4 and initial value "1,2" gives 2 against 4 and is reported.
                nInitCount = VarObj.GetInitValueCount(varObj.strInitValue);
                nMaxCount = Math.Max((int)tagData.nCount, 1);
                if (nMaxCount != nInitCount)
                {
                    result = new ResultData();
                    result.nObjPos = -1;
                    result.strError = Resource.InitValueCountError1 + varObj.strName + Resource.InitValueCountError2
                        + nInitCount.ToString() + Resource.InitValueCountError3 + nMaxCount.ToString() + Resource.InitValueCountError4;
                    // Errors are appended with object position -1 and the scan continues, so every
                    // mismatching variable is listed and the result is false if any was found;
                    // errorList must already exist.
                    errorList.Add(result);
                    bResult = false;
                }

                nCount++;
            }

            return bResult;
        }

        #endregion
    }

}
