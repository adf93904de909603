/*
 * Describes one operand of a logic object: its kind, its name and its unit. The operand is read
 * and written in a binary layout, and older file versions are converted when loaded. GetTagData
 * turns the operand into a TagData (table, address, unit, element count, array index) by looking
 * it up in the global variables, the local variables, system memory, or a typed "%..." address
 * that ParseMemory parses; GetAddress turns a TagData back into that text. Compile then emits
 * either a text statement of getValue/setValue calls, or binary and assembly instructions through
 * MakeCommand. Check produces the message shown when a name cannot be found.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using CommonLib;
using System.Windows.Controls;

namespace MideZa.Logic
{
    [Serializable]
    public class ValueInfo
    {
        /// <summary>
        /// These tables are indexed by the numeric enum values. For example, UnitMemoryForm[nUnit]
        /// gives the unit letter used in "%..." addresses, which ParseMemory maps back to a unit,
        /// and KindForm[nTableNo] is used by GetKindString.
        /// </summary>
        [NonSerialized]
        public static string[] KindForm = new string[] { "NONE", "I", "Q", "AI", "AO", "SYSTEM", "M" };
        [NonSerialized]
        public static string[] UnitForm = new string[] { "Auto", "Bool", "Byte", "Word", "Short", "DWord", "Int", "Float" };
        [NonSerialized]
        public static string[] UnitMemoryForm = new string[] { "W", "X", "B", "W", "S", "D", "I", "F" };
        [NonSerialized]
        public static string[] OutputForm = new string[] { "->M", "M->" };
        [NonSerialized]
        public static string[] SaveKindForm = new string[] { Resource.NotSave, Resource.Save, Resource.ImmediateSave };
        [NonSerialized]
        public static string[] OXForm = new string[] { "X", "O" };
        [NonSerialized]
        public static string[] VarKind = new string[] { "Internal", "Input", "Output", "InOut" };

        /// <summary>
        /// 이 로직 오브젝트의 번호 (로직 파일 내의 ID)
        /// 우리가 통상적으로 부르는 로직스텝번호와는 관계가 없습니다.
        /// 
        /// 이 번호를 주로 로직 검증 오류 발생 시 오류 발생원인 제시에 사용하는 오브젝트 식별용 ID.
        /// </summary>
        public int nLogicPos = 0;

        public DataKind dataKind = DataKind.GLOBAL;

        public string strName = "";

        public UnitKind unitKind = UnitKind.Auto;

        /// <summary>
        /// For file version 2.0 and later the fields are read in the same order Write uses. Older
        /// files store five fields, and this method converts them into a name, a kind and a unit.
        /// </summary>
        public void Read(BinaryReader file)
        {
            if (DrawObjList.fileVersion >= 2.0)
            {
                dataKind = (DataKind)file.ReadInt32();
                strName = file.ReadString();
                unitKind = (UnitKind)file.ReadInt32();

                // Only files of exactly version 2.0 get this one legacy name replaced with
                // "Reset".
                if (DrawObjList.fileVersion == 2.0)
                {
                    if (strName == "리셋") strName = "Reset";
                }
            }
            else
            {
                DataKind1_0 value1 = (DataKind1_0)file.ReadInt32();
                PointKind1_0 pointKind = (PointKind1_0)file.ReadInt32();
                UnitKind1_0 unitKind1 = (UnitKind1_0)file.ReadInt32();
                int nAddress = file.ReadInt32();
                double nValue = file.ReadDouble();

                strName = "";
                // Builds I/O names from the point kind and address. Addresses at or beyond the
                // kind's size become virtual names counted from that size. Example: DO at 20 with
                // size 16 gives "VDO0004", and AI at 3 with size 8 gives "AI0003".
                if (value1 == DataKind1_0.IO)
                {
                    int size = 16;
                    strName = "DI";
                    if (pointKind == PointKind1_0.DO)
                        strName = "DO";
                    else if (pointKind == PointKind1_0.AI)
                    {
                        strName = "AI";
                        size = 8;
                    }
                    else if (pointKind == PointKind1_0.AO)
                    {
                        strName = "AO";
                        size = 8;
                    }

                    if (nAddress < size)
                        strName = strName + nAddress.ToString("0000");
                    else
                        strName = "V" + strName + (nAddress - size).ToString("0000");

                    dataKind = DataKind.GLOBAL;
                }
                else if (value1 == DataKind1_0.VALUE)
                {
                    strName = nValue.ToString();
                    dataKind = DataKind.VALUE;
                }

                // Word is the fallback unit. Only Short, DWord and Float carry over from the old
                // unit enum.
                unitKind = UnitKind.Word;
                if (unitKind1 == UnitKind1_0.Short)
                    unitKind = UnitKind.Short;
                else if (unitKind1 == UnitKind1_0.DWord)
                    unitKind = UnitKind.DWord;
                else if (unitKind1 == UnitKind1_0.Float)
                    unitKind = UnitKind.Float;
            }

            // Renames AI/AO names at or above the thresholds to virtual names: "AI0009" becomes
            // "VAI0001" and "AO0003" becomes "VAO0001". A name built above as "VAI..." does not
            // start with "AI", so it is left unchanged.
            if (DrawObjList.fileVersion <= 2.0)
            {
                if (strName.Length < 2) return;
                if (strName.Substring(0, 2) == "AI")
                {
                    string strAddr = strName.Substring(2);
                    int nAddr = Number.StringToInt(strAddr);
                    if (nAddr >= 8)
                        strName = "VAI" + (nAddr - 8).ToString("0000");
                }
                else if (strName.Substring(0, 2) == "AO")
                {
                    string strAddr = strName.Substring(2);
                    int nAddr = Number.StringToInt(strAddr);
                    if (nAddr >= 2)
                        strName = "VAO" + (nAddr - 2).ToString("0000");
                }
            }

            return;
        }

        public void Write(BinaryWriter file)
        {
            file.Write((int)dataKind);
            file.Write(strName);
            file.Write((int)unitKind);
        }

        /// <summary>
        /// Returns the element count, which is 0 for a scalar, and copies out the array index. If
        /// the operand cannot be resolved it returns 0 and leaves nArrayRefPos as it was.
        /// </summary>
        public int GetTagDataCount(LocalVarData varData, ref int nArrayRefPos)
        {
            TagData tagData = GetTagData(varData);
            if (tagData == null) return 0;
            nArrayRefPos = tagData.nArrayRefPos;
            return tagData.nCount;
        }

        public int GetTagDataCount(LocalVarData varData)
        {
            int nDummy = -1;
            return GetTagDataCount(varData, ref nDummy);
        }

        /// <summary>
        /// Writes one text statement. A read produces, for example, "X = getValue(1, 5);", where X
        /// is the object's variable text. A write produces "setValue(1, 5, X);". Arrays switch to
        /// getValues/setValues with the count added as a third argument. Edge contacts wrap the
        /// read in RiseEdge or FailEdge. Returns false, writing nothing, when the tag cannot be
        /// resolved.
        /// </summary>
        public bool Compile(DrawObjList objList, TextWriter file, DrawObj obj, bool bInObj, DrawKind drawKind)
        {
            bool bIsReturnBool = false;

            string strCommand = "";
            string strFunction = "";

            int nCount = GetTagDataCount(objList.varData);

            if (bInObj)
            {
                strCommand = obj.GetVarString(obj.VarPos, false, false);
                strCommand += " = ";
                if (drawKind == DrawKind.Contact)
                    strFunction = "getValue(";
                else if (drawKind == DrawKind.ContactNC)
                    strFunction = "!getValue(";
                else if (drawKind == DrawKind.ContactNTS)
                {
                    strFunction = "FailEdge(getValue(";
                    bIsReturnBool = true;
                }
                else if (drawKind == DrawKind.ContactPTS)
                {
                    strFunction = "RiseEdge(getValue(";
                    bIsReturnBool = true;
                }
                else
                {
                    if (nCount > 0)
                        strFunction = "getValues(";
                    else
                        strFunction = "getValue(";    
                }
            }
            else
            {
                if (nCount > 0)
                    strFunction = "setValues(";
                else    
                    strFunction = "setValue(";
            }
            // A constant operand has no call built around it; its literal name is appended
            // directly after whatever prefix exists.
            if (dataKind != DataKind.VALUE)
            {
                TagData tagData = GetTagData(objList.varData);
                if (tagData == null) return false;

                strCommand += strFunction + tagData.nTableNo + ", " + tagData.nAddress;

                if (nCount > 0)
                    strCommand += ", " + nCount;

                if (bInObj)
                    strCommand += ")";
                else
                {
                    strCommand += ", ";
                    strCommand += obj.GetVarString(obj.VarPos, false, false);
                    strCommand += ")";
                }

                // Closes the outer RiseEdge/FailEdge call that was opened around getValue.
                if (bIsReturnBool)
                    strCommand += ")";
            }
            else
                strCommand += strName;
            strCommand += ";";
            file.WriteLine(strCommand);
            return true;
        }

        /// <summary>
        /// Emits the instructions that read or write a tag and returns the data address that holds
        /// the value read. The function-call branch returns 0.
        /// </summary>
        public int MakeCommand(DrawObjList objList, BinaryWriter fileDat, TextWriter fileAsm, TagData tagData, int nVarPos, bool bInObj)
		{
			LogicObj codeObj;

            int nEdgeMem = 0;

            int nAddress = tagData.nAddress;
            // The element index is added in word units to the tag address, for example address 100
            // with index 2 gives 102.
            if (tagData.nArrayRefPos > 0)
                nAddress += tagData.nArrayRefPos;

            bool bExtFunction = IsExtFunction(tagData);
            if (objList.bUserFunction)
                bExtFunction = true;

            if (bExtFunction)
            {
                // This matches the number of instructions emitted below: five pushes, an optional
                // count push, an extra value push for writes, then Sub and the call. That gives 7
                // for a scalar read and 8 for a scalar write. The pushed value is therefore
                // linePos advanced past the call.
                int nRetValueSize = 8;
                if (bInObj) nRetValueSize = 7;

                if (tagData.nCount > 0) nRetValueSize++;

                codeObj = LogicObj.MakePush(RefMode.Immediate, VarType.IntType, LogicObj.linePos + nRetValueSize);
                codeObj.Write(fileDat, fileAsm, "");

				codeObj = LogicObj.MakePush(RefMode.REG, VarType.ByteType, (float)RegisterID.RBP);
				codeObj.Write(fileDat, fileAsm, "");
	
                codeObj = LogicObj.MakePush(RefMode.Immediate, VarType.IntType, tagData.nTableNo);
				codeObj.Write(fileDat, fileAsm, "");

                // In user functions the address is pushed through PushAdd together with a variable
                // base address, instead of as a plain immediate.
                if (!objList.bUserFunction)
                    codeObj = LogicObj.MakePush(RefMode.Immediate, VarType.IntType, nAddress);
                else
                    codeObj = LogicObj.MakeCommand(Opcode.PushAdd, RefMode.Immediate, VarType.IntType, nAddress, RefMode.DataMemory, VarType.IntType, objList.GetVarAddr(1, VarAddrType.Var));

				codeObj.Write(fileDat, fileAsm, "");

                codeObj = LogicObj.MakePush(RefMode.Immediate, VarType.IntType, tagData.nUnit);
				codeObj.Write(fileDat, fileAsm, "");

                if (tagData.nCount > 0)
                {
                    codeObj = LogicObj.MakePush(RefMode.Immediate, VarType.IntType, tagData.nCount);
                    codeObj.Write(fileDat, fileAsm, "");
                }

                int nRetCodeSize;

                if (bInObj)
                {
                    // The size grows by 4 for each extra argument pushed: the count for arrays,
                    // and the value for writes.
                    nRetCodeSize = 8;
                    if (tagData.nCount > 0) nRetCodeSize = 12;

                    codeObj = LogicObj.MakeSub(RefMode.REG, VarType.ByteType, (float)RegisterID.RSP, RefMode.Immediate, VarType.IntType, nRetCodeSize, RefMode.REG, VarType.ByteType, (float)RegisterID.RBP);
                    codeObj.Write(fileDat, fileAsm, "");

                    if (tagData.nCount > 0)
                        codeObj = LogicObj.MakeCallFunction(FunctionCode.getTags);
                    else
                        codeObj = LogicObj.MakeCallFunction(FunctionCode.getTag);

                    codeObj.Write(fileDat, fileAsm, "");
                }
                else
                {
                    if (tagData.nCount > 0)
                        codeObj = LogicObj.MakePush(RefMode.Immediate, VarType.IntType, objList.GetVarAddr(nVarPos, VarAddrType.ArrayVar));
                    else
                    {
                        // For a scalar write the element index is applied in 4-byte steps here,
                        // unlike the word steps used for the tag address.
                        int nAddress2 = objList.GetVarAddr(nVarPos, VarAddrType.Var);
                        if (tagData.nArrayRefPos > 0)
                            nAddress2 += tagData.nArrayRefPos * 4;
                        
                        codeObj = LogicObj.MakePush(RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), nAddress2);
                    }
                    codeObj.Write(fileDat, fileAsm, "");

                    nRetCodeSize = 12;
                    if (tagData.nCount > 0) nRetCodeSize = 16;

                    codeObj = LogicObj.MakeSub(RefMode.REG, VarType.ByteType, (float)RegisterID.RSP, RefMode.Immediate, VarType.IntType, nRetCodeSize, RefMode.REG, VarType.ByteType, (float)RegisterID.RBP);
                    codeObj.Write(fileDat, fileAsm, "");

                    if (tagData.nCount > 0)
                        codeObj = LogicObj.MakeCallFunction(FunctionCode.setTags);
                    else
                        codeObj = LogicObj.MakeCallFunction(FunctionCode.setTag);

                    codeObj.Write(fileDat, fileAsm, "");
                }
			}
			else
			{
                // Tags that need no conversion use a single GetTag/SetTag instruction that copies
                // directly between the tag and the variable's data memory.
                if (bInObj)
                    codeObj = LogicObj.MakeCommand(Opcode.GetTag, RefMode.Immediate, VarType.IntType, tagData.nTableNo, RefMode.Immediate, VarType.IntType, nAddress, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true));
                else
					codeObj = LogicObj.MakeCommand(Opcode.SetTag, RefMode.Immediate, VarType.IntType, tagData.nTableNo, RefMode.Immediate, VarType.IntType, nAddress, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true));

                nEdgeMem = objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true);

                codeObj.Write(fileDat, fileAsm, "");
			}

            return nEdgeMem;
		}

        /// <summary>
        /// Only Bool points in the I/Q tables and Word points in the other tables use the direct
        /// opcode. Any other unit, and any array, goes through the library call path.
        /// </summary>
        private bool IsExtFunction(TagData tagData)
        {
            bool bExtFunction = true;

            if (tagData.nTableNo == (byte)PointKind.I || tagData.nTableNo == (byte)PointKind.Q)
            {
                if (tagData.nUnit == (byte)UnitKind.Bool) bExtFunction = false;
            }
            else
            {
                if (tagData.nUnit == (byte)UnitKind.Word) bExtFunction = false;
            }
            
            if (tagData.nCount > 0)
                bExtFunction = true;

            return bExtFunction;
        }

		public bool Compile(DrawObjList objList, BinaryWriter fileDat, TextWriter fileAsm, DrawObj obj, bool bInObj, DrawKind drawKind, bool bOnlyEdge)
		{
			return Compile(objList, fileDat, fileAsm, obj.nVarPos, obj.nDataPos, bInObj, drawKind, bOnlyEdge);
        }

        /// <summary>
        /// Emits binary and assembly code for this operand. Constants become a move into the
        /// variable. Tags are read or written through MakeCommand, after which contacts are
        /// post-processed: NC is negated into the variable, PTS/NTS get rising or falling edge
        /// detection, and other reads get a final move. When bOnlyEdge is set, the tag access and
        /// the constant move are skipped and only the edge logic runs on the variable's current
        /// value.
        /// </summary>
        public bool Compile(DrawObjList objList, BinaryWriter fileDat, TextWriter fileAsm, int nVarPos, int nDataPos, bool bInObj, DrawKind drawKind, bool bOnlyEdge)
		{
			LogicObj codeObj;

			int nAddress;

			TagData tagData;

            bool bExtFunction;

            if (dataKind == DataKind.VALUE)
            {
                float fValue = (float)Number.StringToDouble(strName);

                VarType varType = VarType.FloatType;
                if (!bOnlyEdge)
                {
					if (!LogicData.bOldFirmware)
					{
						// On newer firmware an integer-looking literal such as "12" moves as
						// DWord, while "1.5" or "-3" stay Float.
						if (strName.IndexOf(".") < 0 && strName.IndexOf("-") < 0)
							varType = VarType.DWordType;
						codeObj = objList.MakeMove(RefMode.Immediate, varType, fValue, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true));
					}
					else
						codeObj = LogicObj.MakeCommand(Opcode.Move, RefMode.Immediate, varType, fValue, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true));

					codeObj.Write(fileDat, fileAsm, "");
				}
				return true;
			}

            int nEdgeMem = 0;

			// Returns false when the name cannot be resolved, after nothing has been emitted for
			// it.
			tagData = GetTagData(objList.varData);
            if (tagData == null) return false;

            bExtFunction = IsExtFunction(tagData);
            if (objList.bUserFunction)
                bExtFunction = true;

            if (!bOnlyEdge)
			{
                nAddress = tagData.nAddress;
                if (tagData.nTableNo == (byte)PointKind.LOCAL)
                    nAddress += objList.nStartLocalMemPos;

                nEdgeMem = MakeCommand(objList, fileDat, fileAsm, tagData, nVarPos, bInObj);
			}
            else
                nEdgeMem = objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true);

			if (bInObj)
			{
                int nEdgeAddr = nEdgeMem;
                bool bUsedEdge = true;
                VarType valueVarType = VarType.FloatType;
                // Values read through a function call are treated as Float on old firmware or for
                // Float tags, and as DWord otherwise.
                if (!LogicData.bOldFirmware && !(tagData.nUnit == (byte)UnitKind.Float))
                    valueVarType = VarType.DWordType;
                VarType resultVarType = objList.varMap.GetVarType(nVarPos);

				if (drawKind == DrawKind.ContactNC)
				{
                    // The negated value goes straight into the variable, so no final move follows.
                    if (bExtFunction)
                        codeObj = LogicObj.MakeNot(RefMode.DataMemory, valueVarType, nEdgeMem, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true));
                    else
                        codeObj = LogicObj.MakeNot(RefMode.DataMemory, resultVarType, nEdgeMem, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true));
                    codeObj.Write(fileDat, fileAsm, "");

                    return true;
				}

				if (drawKind == DrawKind.ContactPTS)
				{
                    nEdgeAddr = 4;

                    // A function-call read leaves its value at nEdgeMem, which is 0 from
                    // MakeCommand. It is first copied into the variable, and the edge then reads
                    // the variable.
                    if (bExtFunction)
                    {
                        if (!bOnlyEdge)
                        {
                            codeObj = LogicObj.MakeMove(RefMode.DataMemory, valueVarType, nEdgeMem, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true));
                            codeObj.Write(fileDat, fileAsm, "");
                        }
                        nEdgeMem = objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true);
                    }

					// REdge works on the ExtVar slot of nDataPos, the current value at nEdgeMem
					// and address 4. The Add that follows writes the value at nEdgeMem plus 1 into
					// that same ExtVar slot.
					codeObj = LogicObj.MakeCommand(Opcode.REdge, RefMode.DataMemory, resultVarType, objList.GetVarAddr(this, nDataPos, VarAddrType.ExtVar, true), RefMode.DataMemory, resultVarType, nEdgeMem, RefMode.DataMemory, resultVarType, nEdgeAddr);
					codeObj.Write(fileDat, fileAsm, "");

					codeObj = LogicObj.MakeAdd(RefMode.DataMemory, resultVarType, nEdgeMem, RefMode.Immediate, VarType.IntType, (float)1, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), objList.GetVarAddr(this, nDataPos, VarAddrType.ExtVar, true));
                    codeObj.Write(fileDat, fileAsm, "");

                    // Clearing bOnlyEdge makes the final move below run even in edge-only mode, so
                    // the edge result always reaches the variable.
                    bOnlyEdge = false;
                }

				else if (drawKind == DrawKind.ContactNTS)
				{
                    nEdgeAddr = 4;

                    if (bExtFunction)
                    {
                        if (!bOnlyEdge)
                        {
                            codeObj = LogicObj.MakeMove(RefMode.DataMemory, valueVarType, nEdgeMem, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true));
                            codeObj.Write(fileDat, fileAsm, "");
                        }
                        nEdgeMem = objList.GetVarAddr(this, nVarPos, VarAddrType.Var, true);
                    }

                    codeObj = LogicObj.MakeCommand(Opcode.FEdge, RefMode.DataMemory, resultVarType, objList.GetVarAddr(this, nDataPos, VarAddrType.ExtVar, true), RefMode.DataMemory, resultVarType, nEdgeMem, RefMode.DataMemory, resultVarType, nEdgeAddr);
                    codeObj.Write(fileDat, fileAsm, "");

                    codeObj = LogicObj.MakeAdd(RefMode.DataMemory, resultVarType, nEdgeMem, RefMode.Immediate, VarType.IntType, (float)1, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), objList.GetVarAddr(this, nDataPos, VarAddrType.ExtVar, true));
                    codeObj.Write(fileDat, fileAsm, "");

                    bOnlyEdge = false;
                }
                else
				{
                    bUsedEdge = false;

                    if (LogicData.bOldFirmware)
                        resultVarType = VarType.FloatType;
				}

                // Copies the edge result or function-call result into the variable, offset by the
                // array index in 4-byte steps. A direct plain read already wrote the variable and
                // skips this.
                if ((bExtFunction || bUsedEdge) && !bOnlyEdge)
                {
                    int nAddr = objList.GetVarAddr(this, nVarPos, VarAddrType.Var, false);
                    if (tagData.nArrayRefPos > 0)
                    {
                        nAddr += tagData.nArrayRefPos * 4;
                    }

                    codeObj = LogicObj.MakeMove(RefMode.DataMemory, resultVarType, nEdgeAddr, RefMode.DataMemory, objList.varMap.GetVarType(nVarPos), nAddr);
                    codeObj.Write(fileDat, fileAsm, "");
                }
			}

			return true;
        }

        /// <summary>
        /// DWord, Int and Float occupy two words; every other unit occupies one.
        /// </summary>
        private static int GetWordCount(byte nUnit)
        {
            if (nUnit == (byte)UnitKind.DWord || nUnit == (byte)UnitKind.Int || nUnit == (byte)UnitKind.Float)
                return 2;
            return 1;
        }
        /// <summary>
        /// Formats a TagData as address text, reversing ParseMemory. Example: table M, unit DWord,
        /// address 10, count 3 gives "%MD0010~0014", because the last element starts at 10 + (3 -
        /// 1) * 2. AI/AO omit the unit letter. SYSTEM uses the entry's name, or "" when it is
        /// unknown.
        /// </summary>
        public static string GetAddress(TagData tagData)
        {
            short nAddr = tagData.nAddress;
            if (tagData.nArrayRefPos >= 0)
                nAddr += tagData.nArrayRefPos;

            PointKind pointKind = (PointKind)tagData.nTableNo;
            string strKind = pointKind.ToString();
            if (pointKind == PointKind.NONE)
                return "%N" + UnitMemoryForm[tagData.nUnit];
            else if (pointKind == PointKind.AI || pointKind == PointKind.AO)
                return "%" + strKind + nAddr.ToString("0000");
            else if (pointKind == PointKind.SYSTEM)
            {
                InfoStringItem infoString = SystemMemory.Get(nAddr);
                if (infoString == null)
                    return "";
                return "%" + infoString.info;
            }
            else
            {
                string strText = "%" + strKind + UnitMemoryForm[tagData.nUnit] + nAddr.ToString("0000");

                if (tagData.nCount > 0)
                {
                    int nAddr2 = nAddr + (tagData.nCount - 1) * GetWordCount(tagData.nUnit);
                    strText = strText + "~" + nAddr2.ToString("0000");
                }
                return strText;
            }
        }

        /// <summary>
        /// SYSTEM addresses are given by name and resolve to the entry's position, or 0 if unknown.
        /// Every other table takes the number as written.
        /// </summary>
        public static int GetAddress(int nTableNo, string strAddr)
        {
            if (nTableNo == (int)PointKind.SYSTEM)
            {
                InfoStringItem infoString = SystemMemory.Get(strAddr);
                if (infoString == null)
                    return 0;
                return infoString.pos;
            }

            return Number.StringToInt(strAddr);
        }

        /// <summary>
        /// Accepts a single number such as "12" or a range such as "12~20" with numbers on both
        /// sides. A leading "~" is checked as a plain number.
        /// </summary>
        private static bool IsAddressAndCount(string strData)
        {
            int nPos = strData.IndexOf("~");
            if (nPos <= 0)
            {
                if (Number.IsNumber(strData) == false)
                    return false;
            }
            else
            {
                try
                {
                    if (Number.IsNumber(strData.Substring(0, nPos)) == false)
                        return false;
                    if (Number.IsNumber(strData.Substring(nPos + 1, strData.Length - nPos - 1)) == false)
                        return false;
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets nAddr to the start and returns the element count, using the unit's word size.
        /// Example: "10~14" with DWord gives (14 - 10) / 2 + 1 = 3. A single address, or an end
        /// that is not after the start, gives 0.
        /// </summary>
        private static ushort GetAddressAndCount(string strData, UnitKind unit, ref short nAddr)
        {
            int nPos = strData.IndexOf("~");
            if (nPos <= 0)
            {
                nAddr = (short)Number.StringToInt(strData);
                return 0;
            }

            short nAddr2 = 0;
            try
            {
                nAddr = (short)Number.StringToInt(strData.Substring(0, nPos));
                nAddr2 = (short)Number.StringToInt(strData.Substring(nPos + 1, strData.Length - nPos - 1));
            }
            catch
            {
                return 0;
            }
            if (nAddr >= nAddr2)
                return 0;
            int nUnitSize = GetWordCount(unit);
            return (ushort)((nAddr2 - nAddr) / nUnitSize + 1);
        }

        public static int GetWordCount(UnitKind unit)
        {
            if (unit == UnitKind.DWord || unit == UnitKind.Int || unit == UnitKind.Float)
                return 2;
            return 1;
        }

        /// <summary>
        /// Parses "%" address text into a TagData: "%" plus I/Q/M/N, then a unit letter and an
        /// address or range; "%AI"/"%AO" plus an address or range; "%NONE"; or a system name. It
        /// returns null for anything it cannot parse, including text too short for the Substring
        /// calls, which throw and are caught below.
        /// </summary>
        public static TagData ParseMemory(int nLogicPos, string strMemory, UnitKind unitKind = UnitKind.Auto)
        {
            TagData tagData = new TagData(nLogicPos);

            try
            {
                strMemory = strMemory.Trim();

                if (strMemory.Substring(0, 1) != "%") return null;

                string strKind = strMemory.Substring(1, 1);
                if (strKind == "I")
                    tagData.nTableNo = (byte)PointKind.I;
                else if (strKind == "Q")
                    tagData.nTableNo = (byte)PointKind.Q;
                else if (strKind == "M")
                    tagData.nTableNo = (byte)PointKind.M;
                else if (strKind == "N")
                {
                    tagData.nTableNo = (byte)PointKind.NONE;
                    strKind = strMemory.Substring(1);
                    if (strKind.Length >= 4)
                    {
                        if (strKind.Substring(0, 4) == "NONE")
                        {
                            tagData.nTableNo = (byte)PointKind.NONE;
                            tagData.nAddress = 0;
                            tagData.nUnit = (byte)UnitKind.Word;
                            tagData.nCount = 0;
                            return tagData;
                        }
                    }
                }
                else
                {
                    if (strKind == "A")
                    {
                        strKind = strMemory.Substring(2, 1);
                        if (strKind == "I")
                            tagData.nTableNo = (byte)PointKind.AI;
                        else if (strKind == "O")
                            tagData.nTableNo = (byte)PointKind.AO;
                        else
                            return null;

                        strKind = strMemory.Substring(3);
                        if (IsAddressAndCount(strKind) == false)
                            return null;

                        // AI/AO are always Word, and they return before the unitKind override is
                        // applied.
                        tagData.nUnit = (byte)UnitKind.Word;
                        tagData.nAddress = (short)Number.StringToInt(strKind);
                        tagData.nCount = GetAddressAndCount(strKind, (UnitKind)tagData.nUnit, ref tagData.nAddress);
                        return tagData;
                    }
                    else
                    {
                        // System names are looked up with a single leading "%", so "%%NAME" is
                        // reduced to "%NAME".
                        if (strMemory.Substring(0, 2) == "%%")
                            strKind = strMemory.Substring(1);
                        else
                            strKind = strMemory.Substring(0);

                        InfoStringItem infoString = SystemMemory.Get(strKind);
                        if (infoString == null)
                        {
                            return null;
                        }

                        tagData.nTableNo = (byte)PointKind.SYSTEM;
                        tagData.nAddress = (short)infoString.pos;
                        tagData.nUnit = (byte)UnitKind.Word;
                        tagData.nCount = 0;
                        return tagData;
                    }
                }

                // -1 marks that the address still needs parsing. NONE keeps address 0 and parses
                // nothing after its unit letter.
                tagData.nAddress = -1;
                if (tagData.nTableNo == (short)PointKind.NONE) tagData.nAddress = 0;

                strKind = strMemory.Substring(2, 1);
                tagData.nUnit = (byte)UnitKind.Word;
                if (strKind == "W")
                {
                    if (tagData.nTableNo != (short)PointKind.NONE)
                    {
                        // A dotted Word address selects a bit: "%MW10.3" becomes a Bool at address
                        // 10 * 16 + 3 = 163.
                        int nPos = strMemory.IndexOf('.');
                        if (nPos < 0)
                        {
                            strKind = strMemory.Substring(3);
                            if (IsAddressAndCount(strKind) == false) return null;
                            tagData.nAddress = (short)Number.StringToInt(strKind);
                            // Undotted Word addresses return here, so the unitKind override below
                            // does not apply to them.
                            tagData.nCount = GetAddressAndCount(strKind, (UnitKind)tagData.nUnit, ref tagData.nAddress);
                            return tagData;
                        }
                        else
                        {
                            if (nPos < 3) return null;
                            if (nPos >= strMemory.Length - 1) return null;
                            strKind = strMemory.Substring(3, nPos - 3);
                            if (Number.IsNumber(strKind) == false) return null;
                            int nAddr1 = Number.StringToInt(strKind);
                            strKind = strMemory.Substring(nPos + 1);
                            if (Number.IsNumber(strKind) == false) return null;
                            tagData.nUnit = (byte)UnitKind.Bool;
                            int nAddr2 = Number.StringToInt(strKind);
                            tagData.nAddress = (short)(nAddr1 * 16 + nAddr2);
                        }
                    }
                }
                else if (strKind == "X")
                    tagData.nUnit = (byte)UnitKind.Bool;
                else if (strKind == "B")
                    tagData.nUnit = (byte)UnitKind.Byte;
                else if (strKind == "S")
                    tagData.nUnit = (byte)UnitKind.Short;
                else if (strKind == "D")
                    tagData.nUnit = (byte)UnitKind.DWord;
                else if (strKind == "I")
                    tagData.nUnit = (byte)UnitKind.Int;
                else if (strKind == "F")
                    tagData.nUnit = (byte)UnitKind.Float;
                else
                    return null;

                // A caller's unit replaces the parsed one unless the address is a bit.
                if (unitKind != UnitKind.Auto)
                {
                    if (tagData.nUnit != (byte)UnitKind.Bool)
                        tagData.nUnit = (byte)unitKind;
                }

                if (tagData.nAddress == -1)
                {
                    strKind = strMemory.Substring(3);
                    if (IsAddressAndCount(strKind) == false) return null;
                    tagData.nAddress = (short)Number.StringToInt(strKind);
                    tagData.nCount = GetAddressAndCount(strKind, (UnitKind)tagData.nUnit, ref tagData.nAddress);
                }
            }
            catch (Exception)
            {
                return null;
            }

            return tagData;
        }

        /// <summary>
        /// Splits "name[index]" into "name" and sets nPos to the index. It returns "" when "[" is
        /// first or missing, or when "]" is not the last character. nPos is left untouched when the
        /// index is not numeric.
        /// </summary>
        public static string CheckAndGetArrayVar(string strName, ref int nPos)
        {
            string strReturn = "";
            int left = strName.IndexOf("[");
            int right = strName.IndexOf("]");
            if ((left > 0) && (right == (strName.Length - 1)))
            {
                strReturn = strName.Substring(0, left);
                string strArrayIndex = strName.Substring(left + 1, right - left - 1);
                if (Number.IsNumber(strArrayIndex))
                {
                    nPos = Number.StringToInt(strArrayIndex);
                }
            }
            return strReturn;
        }
        /// <summary>
        /// Resolves the operand according to dataKind. Global names parse their variable's memory
        /// text. Local names get their word offset from LocalVarData. System names use their memory
        /// position. Manual input is parsed as written. Any other kind, including VALUE, yields
        /// null.
        /// </summary>
        public TagData GetTagData(LocalVarData varData)
        {
            TagData tagData = new TagData(nLogicPos);
            string strMemory = "";
            if (dataKind == DataKind.GLOBAL)
            {
                VarData varDataGlobal = App.MainModel.logicData.varData;
                VarObj varObj = varDataGlobal.Get(strName);
                if (varObj == null)
                {
                    // Starting at -1 makes a missing name without an index fail the range check.
                    // An element must satisfy 0 <= index < nCount, so "arr[2]" on "%MW100~104"
                    // (count 5) resolves to address 100 with nArrayRefPos 2, while any index on a
                    // scalar fails.
                    int arrayRefPos = -1;
                    string strVarName = CheckAndGetArrayVar(strName, ref arrayRefPos);
                    varObj = varDataGlobal.Get(strVarName);

                    if (varObj == null) return null;

                    tagData = ParseMemory(nLogicPos, varObj.strMemory);
                    if (tagData == null) return null;

                    if (arrayRefPos < 0 || arrayRefPos >= tagData.nCount) return null;

                    tagData.nArrayRefPos = (short)arrayRefPos;
                    strMemory = GetAddress(tagData);

                    return tagData;
                }
                strMemory = varObj.strMemory;
            }
            else if (dataKind == DataKind.LOCAL)
            {
                // The lookup resets the address to 0 before searching, so the second lookup below
                // is not affected by the total left behind by a failed first one.
                LocalVarObj localVarObj = varData.Get(strName, ref tagData.nAddress);
                if (localVarObj == null)
                {
                    int arrayRefPos = 0;
                    string strVarName = CheckAndGetArrayVar(strName, ref arrayRefPos);
                    localVarObj = varData.Get(strVarName, ref tagData.nAddress);

                    if (localVarObj == null) return null;

                    // A local element keeps the element count at its TagData default and records
                    // only the index, so it is handled as a single value.
                    tagData.nArrayRefPos = (short)arrayRefPos;
                }
                else
                    tagData.nCount = localVarObj.nCount;

                tagData.nTableNo = (byte)PointKind.LOCAL;
                tagData.nUnit = localVarObj.nUnit;

                return tagData;
            }
            else if (dataKind == DataKind.SYSTEM)
            {
                InfoStringItem infoString = SystemMemory.Get(strName);
                if (infoString == null)
                    return null;

                tagData.nTableNo = (byte)PointKind.SYSTEM;
                tagData.nAddress = (short)infoString.pos;
                tagData.nUnit = (byte)UnitKind.Word;
                return tagData;
            }
            else if (dataKind == DataKind.MANUALINPUT)
                strMemory = strName;
            else
                return null;

            return ParseMemory(nLogicPos, strMemory);
        }

        /// <summary>
        /// Returns "" when the operand resolves, or a message naming it. The message parts are
        /// ordered differently for Korean and other languages. A global or local name written as
        /// base[index] passes here without a lookup; GetTagData resolves it later.
        /// </summary>
        public string Check(LocalVarData varData)
        {
            string retString = "";
            if (dataKind == DataKind.GLOBAL)
            {
                VarData varDataGlobal = App.MainModel.logicData.varData;
                VarObj varObj = varDataGlobal.Get(strName);
                if (varObj == null)
                {
                    int arrayRefPos = 0;
                    string strVarName = CheckAndGetArrayVar(strName, ref arrayRefPos);
                    
                    if (string.IsNullOrEmpty(strVarName))
                    {
                        if (App.bKorean)
                            retString = Resource.InGloablVariable + strName + Resource.NotExist;
                        else
                            retString = Resource.NotExist + strName + Resource.InGloablVariable;
                        return retString;
                    }
                }
            }
            else if (dataKind == DataKind.LOCAL)
            {
                LocalVarObj localVarObj = varData.Get(strName, false);
                if (localVarObj == null)
                {
                    int arrayRefPos = 0;
                    string strVarName = CheckAndGetArrayVar(strName, ref arrayRefPos);

                    if (string.IsNullOrEmpty(strVarName))
                    {
                        if (App.bKorean)
                            retString = Resource.InLocalVariable + strName + Resource.NotExist;
                        else
                            retString = Resource.NotExist + strName + Resource.InLocalVariable;
                        return retString;
                    }
                }
            }
            else if (dataKind == DataKind.SYSTEM)
            {
                InfoStringItem infoString = SystemMemory.Get(strName);
                if (infoString == null)
                {
                    if (App.bKorean)
                        retString = Resource.InSystemVariable + strName + Resource.NotExist;
                    else
                        retString = Resource.NotExist + strName + Resource.InSystemVariable;
                    return retString;
                }
            }
            return retString;
        }
        /// <summary>
        /// LOCAL has no entry in KindForm. Any other table number must be a valid index into
        /// KindForm.
        /// </summary>
        public static string GetKindString(int nTableNo)
        {
            string strResult;

            if (nTableNo == (int)PointKind.LOCAL)
                strResult = "LOCAL";
            else
                strResult = KindForm[nTableNo];

            return strResult;
        }
    }
}
