/*
 * Assigns runtime slot positions to the variables referenced by drawing objects and remembers each
 * slot's data type. GetVarPos looks a variable up by a key built from its name and contact kind
 * and, on a miss, allocates a new slot and registers it through Add, which records both the
 * key-to-slot entry and the slot-to-type entry. Scalars take positions from the nVarPos counter
 * while arrays take runs from a separate counter flagged with VarType.IsArray. Clear resets both
 * maps and both counters, so positions are only consistent within one allocation pass.
 */
namespace MideZa.Logic
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using CommonLib;
    using NetTools;

    /// <summary>
    /// Variable Map Data  
    /// </summary>
    public class VarMapData
    {
        /// <summary>
        /// Slot position assigned to one key; array slots have VarType.IsArray set in this value.
        /// </summary>
        public int nVarPos = 0;

        public UnitKind unitKind = UnitKind.Word;

        public VarMapData()
        { }
    }

    /// <summary>
    /// Variable mapping
    /// </summary> 
    public class VarMap
    {
        /// <summary>
        /// Passed to ValueInfo.GetTagData so variable names can be resolved to memory data.
        /// </summary>
        LocalVarData varData;
        /// <summary>
        /// Variable Mapping
        /// </summary>
        private Dictionary<string, VarMapData> varMap = new Dictionary<string, VarMapData>();

        /// <summary>
        /// Slot position to data type; the first type registered for a position is kept.
        /// </summary>
        private Dictionary<int, VarType> varTypeMap = new Dictionary<int, VarType>();

        /// <summary>
        /// Variable Position
        /// </summary>
        public int nVarPos = 0;

        /// <summary>
        /// Next free position for arrays, advanced by each array's element count.
        /// </summary>
        int nArrayVarPos = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        public VarMap(LocalVarData varData)
        {
            this.varData = varData;
        }

        public static string GetKeyName(string strName, DrawKind drawKind, bool bIgnoreNot = false)
        {
            string strResult = strName;
            // Contact kinds get distinct prefixes so each kind maps to its own slot: variable X on
            // a ContactNC gives N_X, or X when bIgnoreNot is set; ContactPTS gives R_X and
            // ContactNTS gives F_X.
            if (drawKind == DrawKind.ContactNC && !bIgnoreNot)
                strResult = "N_" + strResult;
            else if (drawKind == DrawKind.ContactPTS)
                strResult = "R_" + strResult;
            else if (drawKind == DrawKind.ContactNTS)
                strResult = "F_" + strResult;

            return strResult;
        }

        /// <summary>
        /// Variable Position to Obtain
        /// </summary>
        /// <param name="nVarPos">Variable position</param>
        /// <param name="obj">Drawing object</param>
        /// <param name="bAdd">Added flag if there is no variable in the map</param>
        /// <returns>Work mapping result values</returns>
        public bool GetVarPos(ref int nVarPos, DrawObj obj, bool bAdd = true, bool bIgnoreNot = false)
        { 
            ValueInfo valueInfo = obj.valueInfo;
            // No value to map counts as success with nothing allocated.
            if (valueInfo == null)
                return true;

            TagData tagData = valueInfo.GetTagData(varData);
            if (tagData == null)
            {
                // A name that resolves to no memory data is only mapped when it is a literal
                // VALUE; other unresolved names are left without a slot.
                if (valueInfo.dataKind != DataKind.VALUE)
                    return true;
            }

            string strKey = valueInfo.strName;
            VarMapData varMapData;
            try
            {
                if (tagData != null)
                {
                    if (tagData.nArrayRefPos >= 0)
                    {
                        int n = 0;
                        // The array-stripped key is used below, so all elements of the same
                        // array share one map key for a given contact kind.
                        strKey = ValueInfo.CheckAndGetArrayVar(strKey, ref n);
                        obj.nArrayRefPos = tagData.nArrayRefPos;
                    }
                }

                strKey = GetKeyName(strKey, obj.drawKind, bIgnoreNot);
                // A missing key throws, and the catch block below handles that as the allocation
                // path.
                varMapData = varMap[strKey];
                nVarPos = varMapData.nVarPos;
                obj.nVarPos = varMapData.nVarPos;
                // False means an existing slot was reused, true below means a new slot was added
                // or nothing needed mapping.
                return false;
            }
            catch
            {
                // With bAdd false a miss returns true without touching nVarPos or obj.nVarPos.
                if (bAdd)
                {
                    varMapData = new VarMapData();

                    bool bArray = false;
                    if (tagData != null)
                    {
                        if (tagData.nCount > 1)
                            bArray = true;
                    }

                    if (bArray)
                    {
                        // Arrays with more than one element get a run from the array counter: with
                        // nArrayVarPos 0 an 8-element array gets 0 with the IsArray flag and the
                        // counter moves to 8.
                        varMapData.nVarPos = nArrayVarPos | (int)VarType.IsArray;
                        nArrayVarPos += tagData.nCount;
                    }
                    else
                    {
                        // A scalar takes the current counter; when bMultiConnectRight is set one
                        // extra slot is skipped, so from 5 the object gets 5 and the counter moves
                        // to 7.
                        varMapData.nVarPos = this.nVarPos++;

                        if (obj.bMultiConnectRight)
                            this.nVarPos++;
                    }

                    if (obj.valueInfo != null)
                    {
                        // The unit from the value is overridden by the parsed tag unit when one
                        // exists.
                        varMapData.unitKind = obj.valueInfo.unitKind;
                        if (tagData != null)
                            varMapData.unitKind = (UnitKind)tagData.nUnit;

                        if (obj.valueInfo.dataKind == DataKind.VALUE)
                        {
                            // Literal constants are typed by their text: "3.5" becomes Float, "10"
                            // becomes DWord, and a text with a minus but no dot such as "-2" keeps
                            // the earlier unit.
                            if (obj.valueInfo.strName.IndexOf(".") >= 0)
                                varMapData.unitKind = UnitKind.Float;
                            else if (obj.valueInfo.strName.IndexOf("-") < 0)
                                varMapData.unitKind = UnitKind.DWord;
                        }
                    }

                    obj.nVarPos = varMapData.nVarPos;

                    Add(strKey, varMapData);
                }
                return true;
            }
        }

        public void Add(string strKey, int nVarPos, UnitKind unitKind)
        {
            VarMapData varMapData = new VarMapData();
            varMapData.nVarPos = nVarPos;
            varMapData.unitKind = unitKind;

            Add(strKey, varMapData);
        }

        public void Add(string strKey, VarMapData varMapData)
        {
            // A key already present makes Dictionary.Add throw to the caller; only the type map
            // below swallows duplicates.
            varMap.Add(strKey, varMapData);

            AddVarTypeMap(varMapData.nVarPos, varMapData.unitKind);
        }

        public void AddVarTypeMap(int nVarPos, UnitKind unitKind)
        {
            VarType varType = ConvertUnitKind(unitKind);
            try
            {
                // A position already in the map keeps its first type; the exception from a
                // duplicate key is ignored.
                varTypeMap.Add(nVarPos, varType);
            }
            catch { }
        }

        public VarMapData Get(string strKey)
        {
            VarMapData result;

            try
            {
                result = varMap[strKey];
            }
            catch
            {
                result = null;
            }

            return result;
        }

        public static VarType ConvertUnitKind(UnitKind unitKind)
        {
            // Word and Short both map to WordType, and every unit not listed here, such as Float
            // or Auto, maps to FloatType.
            if (unitKind == UnitKind.Bool)
                return VarType.BitType;
            else if (unitKind == UnitKind.Byte)
                return VarType.ByteType;
            else if (unitKind == UnitKind.Word)
                return VarType.WordType;
            else if (unitKind == UnitKind.Short)
                return VarType.WordType;
            else if (unitKind == UnitKind.DWord)
                return VarType.DWordType;
            else if (unitKind == UnitKind.Int)
                return VarType.IntType;
            else
                return VarType.FloatType;
        }

        public VarType GetVarType(int nVarPos)
        {
            try
            {
                return varTypeMap[nVarPos];
            }
            catch
            {
                // An unregistered position falls back to FloatType, the same default
                // ConvertUnitKind uses.
                return VarType.FloatType;
            }
        }

        /// <summary>
        /// Emptying the variable
        /// </summary>
        public void Clear()
        {
            varMap.Clear();
            varTypeMap.Clear();
            // Both counters restart at 0, so slots allocated after Clear reuse the positions
            // handed out before.
            nVarPos = 0;
            nArrayVarPos = 0;
        }

        /// <summary>
        /// Delete All Variables
        /// </summary>
        public void RemoveAll()
        {
            Clear();
        }
    }
}
