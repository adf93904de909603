/*
 * Represents one named variable with its memory address text, description, initial values and save
 * kind, and handles its binary record and its download bytes. Read accepts several older layouts
 * keyed on DrawObjList.fileVersion while Write always writes the newest. GetBytes parses strMemory
 * and emits either one fixed-size save record or one initial-value record per element, sized by
 * GetByteSize, and uses GetInitValue to pull each element's value from the comma or semicolon
 * separated strInitValue.
 */
namespace MideZa.Logic
{
    using System;
    using System.IO;
    using CommonLib;
    using NetTools;

    /// <summary>
    /// Variable Data
    /// </summary>
    [Serializable]
    public class VarObj
    {
        #region Attribute

        /// <summary>
        /// Bytes per initial-value record: table number 1, address 4, unit 1, float value 4, save
        /// kind 1, in the order GetBytes writes them.
        /// </summary>
        public static int INIT_VALUE_BYTE_SIZE = 11;
        /// <summary>
        /// Bytes per save record: table number 1, address 4, unit 1, element count 2, save kind 1,
        /// which assumes BytesData.Get yields 4 bytes for an int and 2 for a ushort.
        /// </summary>
        public static int SAVE_DATA_BYTE_SIZE = 1 + 4 + 1 + 2 + 1;

        public string strName = "";
        public string strMemory = "";
        public string strDescription = "";
        public string strInitValue = "";
        public SaveKind saveKind = SaveKind.No;

        #endregion

        #region Constructor


        #endregion

        #region Method

        /// <summary>
        /// File Reading
        /// </summary>
        /// <param name="file">Binary file</param>
        public void Read(BinaryReader file)
        {
            strName = file.ReadString();

            // Files up to 2.0 hold two extra integers after the name; they are read only to
            // advance the stream.
            if (DrawObjList.fileVersion <= 2.0)
            {
                file.ReadInt32();
                file.ReadInt32();
            }
            strMemory = file.ReadString();
            if (DrawObjList.fileVersion <= 2.0)
            {
                // Files up to 2.0 also hold a flag and a double after the memory text, which are
                // discarded.
                file.ReadBoolean();
                file.ReadDouble();
            }

            if (DrawObjList.fileVersion < 3.5)
            {
                // Files older than 3.5 carry an integer before the description that is read and
                // not used.
                int nCheckInitValue = file.ReadInt32();
            }

            strDescription = file.ReadString();

            if (DrawObjList.fileVersion >= 3.5)
            {
                // Only 3.5 and later store the initial value and save kind; older files keep the
                // field defaults, which VarData.VersionConvert can fill in later.
                strInitValue = file.ReadString();
                saveKind = (SaveKind)file.ReadByte();
            }
        }

        /// <summary>
        /// File Writing
        /// </summary>
        /// <param name="file">Binary file</param>
        public void Write(BinaryWriter file)
        {
            file.Write(strName);
            file.Write(strMemory);
            file.Write(strDescription);

            // These two fields are always written, so output matches the 3.5+ read layout.
            file.Write(strInitValue);
            file.Write((byte)saveKind);
        }

        /// <summary>
        /// copy method
        /// </summary>
        public void Copy(VarObj obj)
        {
            strName = obj.strName;
            strMemory = obj.strMemory;
            strDescription = obj.strDescription;
            saveKind = obj.saveKind;
            strInitValue = obj.strInitValue;
        }

        /// <summary>
        /// Comparison method
        /// </summary>
        /// <param name="obj">compare object</param>
        /// <returns>result</returns>
        public bool IsSame(VarObj obj)
        {
            // Strings compare by ordinal value, so names differing only in case are not the same.
            if (strName != obj.strName)
                return false;
            if (strMemory != obj.strMemory)
                return false;
            if (strDescription != obj.strDescription)
                return false;
            if (saveKind != obj.saveKind)
                return false;
            if (strInitValue != obj.strInitValue)
                return false;

            return true;
        }

        /// <summary>
        /// Check the number of initial values
        /// </summary>
        /// <param name="strInitValues">separated by commas numeric string</param>
        /// <returns>number</returns>
        public static int GetInitValueCount(string strInitValues)
        {
            int nPos = 0;
            if (string.IsNullOrEmpty(strInitValues))
                return 0;
            // Commas and semicolons both count as separators; a trailing one is added so the last
            // value is counted.
            strInitValues = strInitValues.Replace(',', ';');
            if (strInitValues.Substring(strInitValues.Length - 1, 1) != ";")
                strInitValues = strInitValues + ";"; 
            int nCount = 0;
            while (true)
            {
                // Counts separators after normalizing, so "1,2;3" becomes "1;2;3;" and gives 3,
                // and "1,,2" gives 3 because an empty entry still counts.
                nPos = strInitValues.IndexOf(';', nPos);
                if (nPos < 0)
                    return nCount;
                nPos++;
                nCount++;
            }
        }

        /// <summary>
        /// Check initial values
        /// </summary>
        /// <param name="strInitValues">Strings separated by commas</param>
        /// <param name="nPos">Data Position</param>
        /// <returns>value</returns>
        public static float GetInitValue(string strInitValues, int nPos)
        {
            int nStart = 0;
            if (string.IsNullOrEmpty(strInitValues))
                return 0;
            strInitValues = strInitValues.Replace(',', ';');
            if (strInitValues.Substring(strInitValues.Length - 1, 1) != ";")
                strInitValues = strInitValues + ";"; 

            // Skips nPos separators to reach the start of the wanted entry: for "1,2,3" and nPos 1
            // the text becomes "1;2;3;", nStart lands on 2 and nEnd on 3, so "2" is parsed.
            for (int i = 0; i < nPos; i++)
            {
                nStart = strInitValues.IndexOf(';', nStart);
                // An index past the last entry returns 0 instead of throwing.
                if (nStart < 0)
                    return 0.0f;
                nStart++;
            }

            int nEnd = strInitValues.IndexOf(';', nStart);
            if (nEnd < 0)
                return 0.0f;

            String strValue = strInitValues.Substring(nStart, nEnd - nStart);

            return (float)Number.StringToDouble(strValue);
        }

        /// <summary>
        /// Convert byte array
        /// </summary>
        /// <param name="bInitValue">Initial value flag</param>
        /// <returns>byte array</returns>
        public byte[] GetBytes(bool bInitValue)
        {
            byte[] result = new byte[GetByteSize(bInitValue)];

            // strMemory must parse, since tagData is used below without a null check.
            TagData tagData = ValueInfo.ParseMemory(0, strMemory, UnitKind.Auto);
            int i = 0;
            float fValue;

            byte[] temp;
            int nCount = 1;
            // Only initial-value mode writes one record per element; save mode writes a single
            // record for the whole variable.
            if (bInitValue)
                nCount = Math.Max((int)tagData.nCount, 1);

            int nWordCount = ValueInfo.GetWordCount((UnitKind)tagData.nUnit);
            for (int j = 0; j < nCount; j++)
            { 
                result[i++] = tagData.nTableNo;

                // Element j sits nWordCount words after the base address: if GetWordCount returns
                // 2 for the unit, element 3 of an array at 100 is written with address 106.
                int nAddress = tagData.nAddress + (nWordCount * j);
                temp = BytesData.Get(nAddress, true);
                Buffer.BlockCopy(temp, 0, result, i, temp.Length);
                i += temp.Length;

                result[i++] = tagData.nUnit;

                if (bInitValue)
                {
                    // Missing entries in strInitValue yield 0 from GetInitValue, so a short list
                    // pads the remaining elements with zero.
                    fValue = GetInitValue(strInitValue, j);
                    temp = BytesData.Get(fValue, true);
                    Buffer.BlockCopy(temp, 0, result, i, temp.Length);
                    i += temp.Length;
                }
                else
                {
                    // Scalars report a count of 1 so the reader always sees at least one element.
                    temp = BytesData.Get(Math.Max(tagData.nCount, (ushort)1), true);
                    Buffer.BlockCopy(temp, 0, result, i, temp.Length);
                    i += temp.Length;
                }

                result[i++] = (byte)saveKind;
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
            if (bInitValue)
            {
                TagData tagData = ValueInfo.ParseMemory(0, strMemory, UnitKind.Auto);
                // One 11-byte record per element with a scalar counted as one, so a memory with
                // element count 4 needs 44 bytes.
                return Math.Max((int)tagData.nCount, 1) * INIT_VALUE_BYTE_SIZE;
            }
            else
                return SAVE_DATA_BYTE_SIZE;
        }

        #endregion
    }
}
