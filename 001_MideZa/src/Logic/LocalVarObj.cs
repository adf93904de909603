/*
 * Holds one local variable's settings and moves them to and from a binary stream. Read and Write
 * handle the same six fields in the same order, so the two methods must change together. IsSame
 * compares those six fields, and GetValueInfo turns the variable into a local reference by name
 * and unit. nVarPos is not read, written, compared or copied by any of them.
 */
namespace MideZa.Logic
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using CommonLib;
    using NetTools;

    /// <summary>
    /// Local variable Data
    /// </summary>
    [Serializable]
    public class LocalVarObj
    {
        #region Attribute

        /// <summary>
        /// Bit 0x01 of nFlag; a new variable starts with only this bit set.
        /// </summary>
        public static byte FLAG_USE = 0x01;

        public string strName = "";
        public byte nUnit = (byte)UnitKind.Auto;
        public byte nFlag = FLAG_USE;
        public byte nVarKind = (byte)VarKind.Reserved;
        public ushort nCount = 0;
        public string strDescription = "";
        public int nVarPos = 0;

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
            // Fields are read back in the exact order Write wrote them; each ReadString takes the
            // length-prefixed string that BinaryWriter.Write(string) produced.
            strName = file.ReadString();
            nUnit = file.ReadByte();
            nFlag = file.ReadByte();
            nVarKind = file.ReadByte();
            nCount = file.ReadUInt16();
            strDescription = file.ReadString();
        }

        /// <summary>
        /// File Writing
        /// </summary>
        /// <param name="file">Binary file</param>
        public void Write(BinaryWriter file)
        {
            file.Write(strName);
            file.Write(nUnit);
            file.Write(nFlag);
            file.Write(nVarKind);
            file.Write(nCount);
            file.Write(strDescription);
        }

        /// <summary>
        /// Comparison method
        /// </summary>
        /// <param name="obj">compare object</param>
        /// <returns>result</returns>
        public bool IsSame(LocalVarObj obj)
        {
            // obj must not be null; the first differing field ends the comparison.
            if (strName != obj.strName)
                return false;
            if (nUnit != obj.nUnit)
                return false;
            if (nFlag != obj.nFlag)
                return false;
            if (nVarKind != obj.nVarKind)
                return false;
            if (nCount != obj.nCount)
                return false;
            if (strDescription != obj.strDescription)
                return false;

            return true;
        }

        /// <summary>
        /// Value information acquisition
        /// </summary>
        /// <returns>value information</returns>
        public ValueInfo GetValueInfo()
        {
            ValueInfo valueInfo = new ValueInfo();
            // Only the name and unit are carried over; the count, kind, flag and description stay
            // out of the value information.
            valueInfo.nLogicPos = 0;
            valueInfo.dataKind = DataKind.LOCAL;
            valueInfo.strName = strName;
            valueInfo.unitKind = (UnitKind)nUnit;

            return valueInfo;
        }

        #endregion
    }
}
