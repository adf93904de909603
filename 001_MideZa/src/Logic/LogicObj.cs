/*
 * Builds instruction records, each holding an opcode, three option bytes and three operand values,
 * and writes them both as binary records and as a numbered assembly-style listing. The static
 * Make* factories pack a ref mode into the low nibble and a var type into the high nibble of each
 * option byte. They then pass everything through Make, which can switch a data-memory operand to
 * array mode when its value carries an element count in its upper 16 bits. Write emits the listing
 * line before the binary record, and only WriteDat advances the shared static linePos counter. So
 * each listing number equals the count of records already written. Copy duplicates a record field
 * by field.
 */
using System.IO;
using CommonLib;

namespace MideZa.Logic
{
    public class LogicObj
    {
        /// <summary>
        /// Shared by all instances: the number of binary records written through WriteDat so far,
        /// printed at the start of each listing line. Nothing in this class resets it, so a caller
        /// that wants numbering to restart must set it back to 0 before a new output run.
        /// </summary>
        public static int linePos = 0;//writeDat

        public LogicObj()
        {
        }

        /// <summary>
        /// Scales a position by 4, e.g. 3 becomes 12; the argument is passed by value, so the
        /// caller's variable keeps its old value.
        /// </summary>
        public static int AdjustVarDataStartPos(int nPos)
        {
            nPos = nPos * 4;

            return nPos;
        }

        /// <summary>
        /// Each option byte packs the ref mode in bits 0-3 and the var type in bits 4-7, as
        /// assembled by the Make* factories; the listing reads bit 3 of the ref mode as an indirect
        /// flag.
        /// </summary>
        public Opcode opcode;
        public byte opt1; /*type & ref mode*/
        public byte opt2; /*type & ref mode*/
        public byte opt3; /*type & ref mode*/

        /// <summary>
        /// Operand values, read according to the matching option byte; in DataArray mode the value
        /// holds a position in its low 16 bits and an element count in its high 16 bits.
        /// </summary>
        public ValueUnion opr1 = new ValueUnion();
        public ValueUnion opr2 = new ValueUnion();
        public ValueUnion opr3 = new ValueUnion();

        /// <summary>
        /// Resets the record to a NOP with all operand modes 0 and zero operands, reusing the
        /// existing operand objects.
        /// </summary>
        public void Init()
        {
            opcode = Opcode.Nop;
            opt1 = 0;
            opt2 = 0;
            opt3 = 0;
            opr1.f = 0;
            opr2.f = 0;
            opr3.f = 0;
        }

        /// <summary>
        /// Decides whether an operand is an array reference and, if so, rewrites its ref-mode
        /// nibble to DataArray while keeping the type nibble. An operand already in DataArray mode
        /// returns true unchanged. Otherwise only a DataMemory operand whose value has bits set
        /// above bit 15 is converted, unless bAlways forces conversion for any mode. Example:
        /// DataMemory with opr 131077 (0x00020005) has upper word 2, so it becomes DataArray and
        /// true is returned; opr 5 stays DataMemory and returns false.
        /// </summary>
        protected static bool ModifyVarType(ref byte opt, float opr, bool bAlways = false)
        {
            RefMode refMode = (RefMode)(opt & 0x0F);
            if (refMode == RefMode.DataArray)
                return true;	// 데이터값 참조모드면 바꾸지 않는다.
            if (refMode != RefMode.DataMemory && bAlways == false)
                return false;	// 데이터 메모리값 참조모드가 아니면 바꾸지 않는다.

            // The float is truncated to an unsigned integer so its upper word can be tested as a
            // bit field.
            uint nPos = (uint)opr;
            if ((nPos & 0xffff0000) != 0x0 || bAlways)
            {
                // Clearing only the low nibble keeps the var type bits while the ref mode is
                // replaced.
                opt = (byte)(opt & 0xf0);
                opt = (byte)(opt | (byte)RefMode.DataArray);	// 워드 참조를 더블워드 참조형으로 바꾼다.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps the lower 16-bit position of the operand and replaces its upper word with nCount.
        /// Example: opr 20 with nCount 4 gives 20 | 0x40000 = 262164.
        /// </summary>
        public static void ModifyArrayCount(ref float opr, int nCount)
        {
            opr = (float)(uint)((int)((uint)opr & 0x0000ffff) | (nCount << 16));	// 배열을 사용했을때 배열요소 개수는 상위 워드값을 사용한다.	
        }

        /// <summary>
        /// Common builder behind every factory. Each option byte first goes through ModifyVarType,
        /// so a DataMemory operand carrying an element count is stored as DataArray. Each operand
        /// is then converted by LogicValue.SetValue using its final option byte. Unused operands
        /// default to option 0 and value 0.
        /// </summary>
        protected static LogicObj Make(Opcode opcode, byte opt1 = 0x00, byte opt2 = 0x00, byte opt3 = 0x00, float opr1 = 0, float opr2 = 0, float opr3 = 0)
        {
            LogicObj logicObj = new LogicObj();
            logicObj.opcode = opcode;

            ModifyVarType(ref opt1, opr1);
            ModifyVarType(ref opt2, opr2);
            ModifyVarType(ref opt3, opr3);

            logicObj.opt1 = opt1;
            logicObj.opt2 = opt2;
            logicObj.opt3 = opt3;

            logicObj.opr1 = LogicValue.SetValue(opt1, opr1);
            logicObj.opr2 = LogicValue.SetValue(opt2, opr2);
            logicObj.opr3 = LogicValue.SetValue(opt3, opr3);

            return logicObj;
        }

        /// <summary>
        /// Pushes a single operand; operands 2 and 3 keep mode 0, which the listing treats as
        /// absent.
        /// </summary>
        public static LogicObj MakePush(RefMode refMode, VarType varType, float dValue)
        {
            // Shift binds tighter than OR, so this is refMode | (varType << 4); for example ref
            // mode 3 with type 7 gives 0x73.
            byte opt1 = (byte)((byte)refMode | (byte)varType << 4);

            return Make(Opcode.Push, opt1, 0x00, 0x00, dValue, 0, 0);
        }

        /// <summary>
        /// Builds a CALL whose only operand is an External int holding the function number.
        /// </summary>
        public static LogicObj MakeCallFunction(FunctionCode nFunctionNumber)
        {
            RefMode refMode1 = RefMode.External;
            VarType varType1 = VarType.IntType;
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);

            // The function number travels as a float like every other operand, converted through
            // int so the enum's numeric value is stored.
            return Make(Opcode.Call, opt1, 0x00, 0x00, (float)(int)nFunctionNumber, 0f, 0f);
        }

        /// <summary>
        /// Builds a MOVE and keeps array moves consistent. When exactly one side is an array
        /// reference (DataArray mode, or DataMemory with a count in its upper word), the other side
        /// is forced into DataArray mode and given the same element count. Example: destination
        /// DataMemory 20 and source 262160 (position 16, count 4) give destination 262164 (position
        /// 20, count 4). When both sides or neither side are arrays, the operands stay as given.
        /// </summary>
        public static LogicObj MakeMove(RefMode refMode1, VarType varType1, float dValue1, RefMode refMode2, VarType varType2, float dValue2)
        {
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);
            byte opt2 = (byte)((byte)refMode2 | (byte)varType2 << 4);

            // These calls already rewrite the option bytes; the second pass inside Make sees
            // DataArray and leaves them alone.
            bool bOutReference1 = ModifyVarType(ref opt1, dValue1);
            bool bOutReference2 = ModifyVarType(ref opt2, dValue2);

            if (!bOutReference1 && bOutReference2)
            {
                // 배열을 사용했을때 배열요소 개수는 상위 워드값을 사용한다.
                ModifyVarType(ref opt1, dValue1, true);
                // The count is bits 16-31 of the array side's value after truncating it to int.
                ModifyArrayCount(ref dValue1, ((int)dValue2 >> 16) & 0xFFFF);
            }
            if (bOutReference1 && !bOutReference2)
            {
                // 배열을 사용했을때 배열요소 개수는 상위 워드값을 사용한다.
                ModifyVarType(ref opt2, dValue2, true);
                ModifyArrayCount(ref dValue2, ((int)dValue1 >> 16) & 0xFFFF);
            }

            return Make(Opcode.Move, opt1, opt2, 0x00, dValue1, dValue2, 0);
        }

        /// <summary>
        /// Two-operand logical NOT; like the OR, AND and arithmetic builders below, it only packs
        /// each mode/type pair and defers to Make.
        /// </summary>
        public static LogicObj MakeNot(RefMode refMode1, VarType varType1, float dValue1, RefMode refMode2, VarType varType2, float dValue2)
        {
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);
            byte opt2 = (byte)((byte)refMode2 | (byte)varType2 << 4);

            return Make(Opcode.LogNot, opt1, opt2, 0x00, dValue1, dValue2, 0);
        }

        public static LogicObj MakeOr(RefMode refMode1, VarType varType1, float dValue1,
            RefMode refMode2, VarType varType2, float dValue2,
            RefMode refMode3, VarType varType3, float dValue3)
        {
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);
            byte opt2 = (byte)((byte)refMode2 | (byte)varType2 << 4);
            byte opt3 = (byte)((byte)refMode3 | (byte)varType3 << 4);

            return Make(Opcode.LogOr, opt1, opt2, opt3, dValue1, dValue2, dValue3);
        }

        public static LogicObj MakeAnd(RefMode refMode1, VarType varType1, float dValue1,
            RefMode refMode2, VarType varType2, float dValue2,
            RefMode refMode3, VarType varType3, float dValue3)
        {
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);
            byte opt2 = (byte)((byte)refMode2 | (byte)varType2 << 4);
            byte opt3 = (byte)((byte)refMode3 | (byte)varType3 << 4);

            return Make(Opcode.LogAnd, opt1, opt2, opt3, dValue1, dValue2, dValue3);
        }

        public static LogicObj MakeAdd(RefMode refMode1, VarType varType1, float dValue1,
            RefMode refMode2, VarType varType2, float dValue2,
            RefMode refMode3, VarType varType3, float dValue3)
        {
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);
            byte opt2 = (byte)((byte)refMode2 | (byte)varType2 << 4);
            byte opt3 = (byte)((byte)refMode3 | (byte)varType3 << 4);

            return Make(Opcode.Add, opt1, opt2, opt3, dValue1, dValue2, dValue3);
        }

        public static LogicObj MakeSub(RefMode refMode1, VarType varType1, float dValue1,
            RefMode refMode2, VarType varType2, float dValue2,
            RefMode refMode3, VarType varType3, float dValue3)
        {
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);
            byte opt2 = (byte)((byte)refMode2 | (byte)varType2 << 4);
            byte opt3 = (byte)((byte)refMode3 | (byte)varType3 << 4);

            return Make(Opcode.Sub, opt1, opt2, opt3, dValue1, dValue2, dValue3);
        }

        public static LogicObj MakeMul(RefMode refMode1, VarType varType1, float dValue1,
            RefMode refMode2, VarType varType2, float dValue2,
            RefMode refMode3, VarType varType3, float dValue3)
        {
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);
            byte opt2 = (byte)((byte)refMode2 | (byte)varType2 << 4);
            byte opt3 = (byte)((byte)refMode3 | (byte)varType3 << 4);

            return Make(Opcode.Mul, opt1, opt2, opt3, dValue1, dValue2, dValue3);
        }

        public static LogicObj MakeDiv(RefMode refMode1, VarType varType1, float dValue1,
            RefMode refMode2, VarType varType2, float dValue2,
            RefMode refMode3, VarType varType3, float dValue3)
        {
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);
            byte opt2 = (byte)((byte)refMode2 | (byte)varType2 << 4);
            byte opt3 = (byte)((byte)refMode3 | (byte)varType3 << 4);

            return Make(Opcode.Div, opt1, opt2, opt3, dValue1, dValue2, dValue3);
        }

        /// <summary>
        /// Generic builders for opcodes without a dedicated factory, taking zero to three operands;
        /// unused operands get option byte 0 and are left out of the listing.
        /// </summary>
        public static LogicObj MakeCommand(Opcode opcode)
        {
            return Make(opcode, 0x00, 0x00, 0x00, 0, 0, 0);
        }

        public static LogicObj MakeCommand(Opcode opcode, RefMode refMode, VarType varType, float dValue)
        {
            byte opt1 = (byte)((byte)refMode | (byte)varType << 4);

            return Make(opcode, opt1, 0x00, 0x00, dValue, 0, 0);
        }

        public static LogicObj MakeCommand(Opcode opcode, RefMode refMode1, VarType varType1, float dValue1, RefMode refMode2, VarType varType2, float dValue2)
        {
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);
            byte opt2 = (byte)((byte)refMode2 | (byte)varType2 << 4);

            return Make(opcode, opt1, opt2, 0x00, dValue1, dValue2, 0);
        }

        public static LogicObj MakeCommand(Opcode opcode, RefMode refMode1, VarType varType1, float dValue1, RefMode refMode2, VarType varType2, float dValue2, RefMode refMode3, VarType varType3, float dValue3)
        {
            byte opt1 = (byte)((byte)refMode1 | (byte)varType1 << 4);
            byte opt2 = (byte)((byte)refMode2 | (byte)varType2 << 4);
            byte opt3 = (byte)((byte)refMode3 | (byte)varType3 << 4);

            return Make(opcode, opt1, opt2, opt3, dValue1, dValue2, dValue3);
        }
        
        // write
        public void WriteDat(BinaryWriter file)
        {
            // Writes a 4-byte header, the opcode and then the three option bytes, followed by each
            // operand; the opcode is cast to a byte, so only its low 8 bits are stored.
            file.Write((byte)opcode);
            file.Write(opt1);
            file.Write(opt2);
            file.Write(opt3);

            byte[] b;
            // An operand is serialized from its float field for float, real and double types and
            // from its l field for every other type, including unused operands; Copy applies the
            // same rule.
            VarType varType = (VarType)((opt1 >> 4) & 0x0F);
            if (varType == VarType.FloatType ||
                varType == VarType.RealType ||	// 실수는 리틀 엔디안(Little Ednian) 방식 으로 저장한다.
                varType == VarType.DoubleType)
            {
                b = BytesData.Get(this.opr1.f, true);
            }
            else
            {
                b = BytesData.Get(opr1.l, true);
            }
            file.Write(b);

            varType = (VarType)((opt2 >> 4) & 0x0F);
            if (varType == VarType.FloatType ||
                varType == VarType.RealType ||	// 실수는 리틀 엔디안(Little Ednian) 방식 으로 저장한다.
                varType == VarType.DoubleType)
            {
                b = BytesData.Get(opr2.f, true);
            }
            else
            {
                b = BytesData.Get(opr2.l, true);
            }
            file.Write(b);

            varType = (VarType)((opt3 >> 4) & 0x0F);
            if (varType == VarType.FloatType ||
                varType == VarType.RealType ||	// 실수는 리틀 엔디안(Little Ednian) 방식 으로 저장한다.
                varType == VarType.DoubleType)
            {
                b = BytesData.Get(opr3.f, true);
            }
            else
            {
                b = BytesData.Get(opr3.l, true);
            }
            file.Write(b);

            // Counting happens only here, so a record sent through WriteAsm alone does not advance
            // the numbering.
            ++linePos;
        }

        /// <summary>
        /// Writes one listing line such as 000012 : PUSH  (int,I)5; for an immediate with type
        /// nibble 7. A tab-separated comment follows when one is given. The number is linePos
        /// formatted to six digits, read before WriteDat increments it.
        /// </summary>
        public void WriteAsm(TextWriter file, string strComment = "")
        {
            string s = LogicObj.linePos.ToString("000000") + " : " + MakeInst();
            if (strComment != null && !string.IsNullOrEmpty(strComment))
                s += ("\t\t;" + strComment);
            file.WriteLine(s);
        }

        public void Write(BinaryWriter fileDat, TextWriter fileAsm, string strComment = "")
        {
            // Listing first, then binary: the reverse order would label each listing line with the
            // number of the following record.
            WriteAsm(fileAsm, strComment);
            WriteDat(fileDat);
        }

        /// <summary>
        /// Assembles the listing text from the opcode mnemonic and, for each operand whose ref mode
        /// is not 0, a (type,mode) prefix and the operand text, bracketed when bit 0x08 is set.
        /// Example: operand 1 in mode D with value 5 and operand 2 in mode A with 262164 give MOVE
        /// (int,D)5, (int,A)20:4; for int types. The first operand is preceded by two spaces and
        /// later ones by a comma, so an absent first operand leaves the second starting with a
        /// comma.
        /// </summary>
        string MakeInst()
        {
            string opcodeString;
            string typeString1, typeString2, typeString3;
            string operandString1, operandString2, operandString3;
            string refModeString1;
            string refModeString2;
            string refModeString3;
            string instString = "";
            int i1 = 0;
            int i2 = 0;
            int i3 = 0;

            opcodeString = Opcode2String(this.opcode);
            instString = opcodeString;

            refModeString1 = RefMode2String(opt1 & 0x0F, ref i1);

            if (refModeString1 != "N") // "Nothing"
            {
                typeString1 = "(" + Type2String(opt1 >> 4) + "," + refModeString1 + ")";
                operandString1 = Operand2String(opt1, ref this.opr1);
                if (i1 == 1)
                    operandString1 = "[" + operandString1 + "]";
                instString += ("  " + typeString1 + operandString1);
            }

            refModeString2 = RefMode2String(opt2 & 0x0F, ref i2);
            if (refModeString2 != "N")	// "Nothing"
            {
                typeString2 = "(" + Type2String(opt2 >> 4) + "," + refModeString2 + ")";
                operandString2 = Operand2String(opt2, ref this.opr2);
                if (i2 == 1)
                    operandString2 = "[" + operandString2 + "]";
                instString += (", " + typeString2 + operandString2);
            }

            refModeString3 = RefMode2String(opt3 & 0x0F, ref i3);
            if (refModeString3 != "N")	// "Nothing"
            {
                typeString3 = "(" + Type2String(opt3 >> 4) + "," + refModeString3 + ")";
                operandString3 = Operand2String(opt3, ref this.opr3);
                if (i3 == 1)
                    operandString3 = "[" + operandString3 + "]";
                instString += (", " + typeString3 + operandString3);
            }

            return (instString + ";");
        }

        /// <summary>
        /// Maps each opcode to its mnemonic; an opcode not listed yields a single space.
        /// </summary>
        private string Opcode2String(Opcode opcode)
        {
            if (opcode == Opcode.Nop)
                return "NOP";
            else if (opcode == Opcode.Add)
                return "ADD";
            else if (opcode == Opcode.Sub)
                return "SUB";
            else if (opcode == Opcode.Mul)
                return "MUL";
            else if (opcode == Opcode.Div)
                return "DIV";
            else if (opcode == Opcode.Mod)
                return "MOD";
            else if (opcode == Opcode.BitAnd)
                return "BITAND";
            else if (opcode == Opcode.BitOr)
                return "BITOR";
            else if (opcode == Opcode.BitXor)
                return "BITXOR";
            else if (opcode == Opcode.BitNot)
                return "NOT";
            else if (opcode == Opcode.LeftShift)
                return "LSHIFT";
            else if (opcode == Opcode.RightShift)
                return "RSHIFT";
            else if (opcode == Opcode.LogNot)
                return "NOT";
            else if (opcode == Opcode.LogAnd)
                return "AND";
            else if (opcode == Opcode.LogOr)
                return "OR";
            else if (opcode == Opcode.LogXor)
                return "XOR";
            else if (opcode == Opcode.CmpGT)
                return "CMPGT";
            else if (opcode == Opcode.CmpGE)
                return "CMPGE";
            else if (opcode == Opcode.CmpLT)
                return "CMPLT";
            else if (opcode == Opcode.CmpLE)
                return "CMPLE";
            else if (opcode == Opcode.CmpEQ)
                return "CMPEQ";
            else if (opcode == Opcode.CmpNE)
                return "CMPNE";
            else if (opcode == Opcode.Cmp)
                return "CMP";
            else if (opcode == Opcode.BR)
                return "BR";
            else if (opcode == Opcode.BRT)
                return "BRT";
            else if (opcode == Opcode.BRF)
                return "BRF";
            else if (opcode == Opcode.Push)
                return "PUSH";
            else if (opcode == Opcode.PCPush)
                return "PCPUSH";
            else if (opcode == Opcode.AddrPush)
                return "ADDRPUSH";
            else if (opcode == Opcode.Pop)
                return "POP";
            else if (opcode == Opcode.Call)
                return "CALL";
            else if (opcode == Opcode.Move)
                return "MOVE";
            else if (opcode == Opcode.BlockCopy)
                return "BLOCKCOPY";
            else if (opcode == Opcode.BlockInit)
                return "BLOCKINIT";
            else if (opcode == Opcode.Exit)
                return "EXIT";
            else if (opcode == Opcode.Return)
                return "RETURN";
            else if (opcode == Opcode.REdge)
                return "REDGE";
            else if (opcode == Opcode.FEdge)
                return "FEDGE";
            else if (opcode == Opcode.GetTag)
                return "GETTAG";
            else if (opcode == Opcode.SetTag)
                return "SETTAG";
            else if (opcode == Opcode.Je)
                return "JE";
            else if (opcode == Opcode.Jmp)
                return "JMP";
            else if (opcode == Opcode.PushAdd)
                return "PUSHADD";
            else if (opcode == Opcode.End)
                return "END";

            return " ";
        }

        /// <summary>
        /// Splits a ref-mode nibble: bits 0-2 pick the mode letter and bit 3 sets indirect to 1,
        /// otherwise 0. Example: 0x0B gives indirect 1 and letter D. Letter N marks an unused
        /// operand, which MakeInst skips.
        /// </summary>
        private string RefMode2String(int refmode, ref int indirect)
        {
            byte tmp = (byte)(refmode & 0x07);
            if ((refmode & 8) > 0)
                indirect = 1;
            else
                indirect = 0;

            if (tmp == 0x00)        //OperandNoApply
                return "N";
            else if (tmp == 0x01)   //Immediate
                return "I";
            else if (tmp == 0x02)   //REG
                return "R";
            else if (tmp == 0x03)   //DataMemory
                return "D";
            else if (tmp == 0x04)   //StackPointer
                return "S";
            else if (tmp == 0x05)   //BasePointer
                return "B";
            else if (tmp == 0x06)   //DataMemory (BIT or WORD)
                return "A";
            else if (tmp == 0x07)   //External
                return "E";

            return " ";
        }

        /// <summary>
        /// Maps a type number to its listing name; a number not handled yields an empty string, so
        /// the prefix prints as, for example, (,D).
        /// </summary>
        private string Type2String(int type1)
        {
            string typeString;

            if (type1 == 0)	// NoUseType
                typeString = "void";
            else if (type1 == 1)
                typeString = "bit";
            else if (type1 == 2)
                typeString = "byte";
            else if (type1 == 3)
                typeString = "char";
            else if (type1 == 4)
                typeString = "word";
            else if (type1 == 5)
                typeString = "dword";
            else if (type1 == 6)
                typeString = "lword";
            else if (type1 == 7)
                typeString = "int";
            else if (type1 == 8)
                typeString = "real";
            else if (type1 == 9)
                typeString = "float";
            else if (type1 == 10)
                typeString = "long";
            else if (type1 == 11)
                typeString = "time";
            else if (type1 == 12)
                typeString = "double";
            else if (type1 == 14)
                typeString = "string";
            else if (type1 == 37)
                typeString = "STEP";
            else if (type1 == 15)
                typeString = "pointer";
            else
                typeString = "";

            return typeString;
        }

        /// <summary>
        /// Formats an operand value for the listing from its option byte. Only bits 0-2 select the
        /// mode, so the indirect bit does not change the text. Immediates are read through the
        /// union field that matches the type; any other type goes through the float field, cast to
        /// int and printed with two decimals. DataArray values print as position:count, e.g. 262164
        /// as 20:4, and External values as FNum:n. A register other than SP, BP or PC, like any
        /// unmatched mode, prints as three spaces.
        /// </summary>
        private string Operand2String(byte opt, ref ValueUnion val)
        {
            VarType varType = (VarType)(opt >> 4);
            RefMode refMode = (RefMode)(opt & 0x07);

            if (refMode == RefMode.NoUseOperand)
                return " x ";
            else if (refMode == RefMode.Immediate)
            {
                if (varType == VarType.BitType || varType == VarType.ByteType || varType == VarType.CharType)
                    return (val.b).ToString();
                else if (varType == VarType.WordType)
                    return (val.w).ToString();
                else if (varType == VarType.IntType || varType == VarType.DWordType || varType == VarType.LWordType)
                    return ((int)val.i).ToString();
                else if (varType == VarType.LongType || varType == VarType.PointerType)
                    return ((int)val.l).ToString();
                else
                    return ((int)val.f).ToString("#0.00");
            }
            else if (refMode == RefMode.REG)
            {
                // A register operand keeps its register ID in the byte view of the value.
                RegisterID regID = (RegisterID)val.b;
                if (regID == RegisterID.RSP)
                    return "SP";
                else if (regID == RegisterID.RBP)
                    return "BP";
                else if (regID == RegisterID.RPC)
                    return "PC";
            }
            else if (refMode == RefMode.DataMemory ||
                       refMode == RefMode.StackPointer ||
                       refMode == RefMode.BasePointer)
            {
                int nPos = (int)val.i;
                return nPos.ToString();
            }
            else if (refMode == RefMode.DataArray)
            {
                int nPos = (int)val.i & 0xffff;
                int nCount = ((int)val.i >> 16) & 0xffff;
                return nPos.ToString() + ":" + nCount.ToString();
            }
            else if (refMode == RefMode.External)
            {
                int FuncNumber = (int)val.i;
                return "FNum:" + FuncNumber.ToString();
            }

            return "   ";
        }

        /// <summary>
        /// Copies another record into this one field by field, writing into this object's own
        /// operand values rather than taking obj's operand objects. Each operand is copied through
        /// the float field for float, real and double types and through the l field otherwise, as
        /// in WriteDat; linePos is untouched.
        /// </summary>
        public void Copy(LogicObj obj)
        {
            opcode = obj.opcode;
            opt1 = obj.opt1;
            opt2 = obj.opt2;
            opt3 = obj.opt3;

            VarType varType = (VarType)((opt1 >> 4) & 0x0F);
            if (varType == VarType.FloatType ||
                varType == VarType.RealType ||	// 실수는 리틀 엔디안(Little Ednian) 방식 으로 저장한다.
                varType == VarType.DoubleType)
            {
                opr1.f = obj.opr1.f;
            }
            else
            {
                opr1.l = obj.opr1.l;
            }

            varType = (VarType)((opt2 >> 4) & 0x0F);
            if (varType == VarType.FloatType ||
                varType == VarType.RealType ||	// 실수는 리틀 엔디안(Little Ednian) 방식 으로 저장한다.
                varType == VarType.DoubleType)
            {
                opr2.f = obj.opr2.f;
            }
            else
            {
                opr2.l = obj.opr2.l;
            }

            varType = (VarType)((opt3 >> 4) & 0x0F);
            if (varType == VarType.FloatType ||
                varType == VarType.RealType ||	// 실수는 리틀 엔디안(Little Ednian) 방식 으로 저장한다.
                varType == VarType.DoubleType)
            {
                opr3.f = obj.opr3.f;
            }
            else
            {
                opr3.l = obj.opr3.l;
            }
        }
    }
}
