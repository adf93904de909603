/*
 * Models a function block in a logic diagram. It keeps the block's input and output pin counts,
 * per-pin array flags and data counts, saves them to a binary stream, draws the box with its pin
 * labels, and compiles the block into either a one-line text call or a series of stack-based
 * commands. Input pin 0 is EN and output pin 0 is ENO; the other pins are the real parameters. All
 * parts share one slot layout: inputs come first, outputs start at index nInputCount, and a pin's
 * variable position is nFunctionVarPos plus the data counts of the pins before it.
 * SetParamDataCount fills those counts, and GetFunctionVarPos, GetResultDataCount and both Compile
 * methods read them.
 */
using CommonLib;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Media;
using System.IO;

namespace MideZa.Logic
{
    [Serializable]
    public class DrawFunction : DrawObj
    {
        /// <summary>
        /// Capacity of paramDataCount. Every pin index up to nInputCount + nOutputCount - 1 must
        /// stay below it, because SetParamDataCount and GetFunctionVarPos index that array
        /// directly.
        /// </summary>
        static readonly int MAX_PARAM_COUNT = 20;

        public short nFunctionNumber;
        /// <summary>
        /// Size of the external data area for functions that need one. SetExtDataCount sets it to
        /// 10 when it is still 0 for those functions, and to 0 for all others.
        /// </summary>
        public short nExtDataCount = 0;
        public string strName = "";
        /// <summary>
        /// Pin label and type table, used for user functions only. The layout is inputs then
        /// outputs, with EN at 0 and ENO at nInputCount. SetFunctionTmpl builds it, and it stays
        /// null until then.
        /// </summary>
        FunctionTmplData[] functionTmplDatas;
        /// <summary>
        /// Bit masks that mark array parameters: bit k set means input (or output) pin k+1 is an
        /// array, since pin 0 is EN or ENO. In the file they are stored in the upper 16 bits of the
        /// count words.
        /// </summary>
        int nInputArrayPos = 0;
        int nOutputArrayPos = 0;
        /// <summary>
        /// Copied from the function table. In the binary Compile it makes output values move as
        /// FloatType.
        /// </summary>
        bool bResultFloat = false;

        public FunctionTmplCode tmplCode = FunctionTmplCode.None;
        /// <summary>
        /// Number of data slots each pin occupies, indexed like the template table.
        /// </summary>
        public int[] paramDataCount = new int[MAX_PARAM_COUNT];
        /// <summary>
        /// Number of extra stack arguments the call gets: 0 for none, 1 for the external data start
        /// address, 2 for that address plus nExtDataCount.
        /// </summary>
        public short nExtDataParamCount = 0;

        /////////////////////////////////////////////////////////////
        // バイナリファイルの入出力
        /////////////////////////////////////////////////////////////
        public DrawFunction()
        {
            SetInfo();

            // Counts of 1 keep variable positions contiguous until SetParamDataCount measures the
            // connected data.
            for (int i = 0; i < MAX_PARAM_COUNT; i++) paramDataCount[i] = 1;
        }

        /// <summary>
        /// Reads the fields in the same order Write emits them, then lets the base class read its
        /// part, so this order is the file format. Each count word holds the pin count in its low
        /// 16 bits and the array mask in its high 16 bits; 0x00020003 gives 3 pins with mask 0b10,
        /// meaning pin 2 is an array.
        /// </summary>
        public override void Read(BinaryReader file)
        {
            nFunctionNumber = file.ReadInt16();
            nExtDataCount = file.ReadInt16();
            strName = file.ReadString();

            int temp;
            temp = file.ReadInt32();
            int temp2 = file.ReadInt32();
            nInputCount = temp & 0xffff;
            nOutputCount = temp2 & 0xffff;
            nInputArrayPos = (temp >> 16) & 0xffff;
            nOutputArrayPos = (temp2 >> 16) & 0xffff;

            // When the table knows this function number, its counts, masks, template code and
            // float flag replace the values from the file. The file values therefore count only
            // for numbers the table lacks.
            FunctionInfoData functionInfo = FunctionInfo.GetFunction(nFunctionNumber);
            if (functionInfo != null)
            {
                nInputCount = functionInfo.inputNum & 0xffff;
                nOutputCount = functionInfo.outputNum & 0xffff;
                nInputArrayPos = (functionInfo.inputNum >> 16) & 0xffff;
                nOutputArrayPos = (functionInfo.outputNum >> 16) & 0xffff;
                tmplCode = functionInfo.tmplCode;
                bResultFloat = functionInfo.bResultFloat;
            }
            // The ext data settings depend on nFunctionNumber and the template lookup depends on
            // strName, so both calls must come after those fields are read.
            SetExtDataCount();
            SetFunctionTmpl();
            base.Read(file);
        }

        public override void Write(BinaryWriter file)
        {
            file.Write(nFunctionNumber);
            file.Write(nExtDataCount);
            file.Write(strName);
            // Packs count and mask back into one word, the inverse of the split in Read.
            int temp = nInputCount | (nInputArrayPos << 16);
            file.Write(temp);
            temp = nOutputCount | (nOutputArrayPos << 16);
            file.Write(temp);
            base.Write(file);
        }

        /////////////////////////////////////////////////////////////
        // 情報セット
        /////////////////////////////////////////////////////////////
        public override void SetInfo()
        {
            // The block is two units wide; Draw uses this width for the right edge of the box.
            nUnitCountX = 2;
        }
        public override bool IsOutObj()
        {
            return false;
        }
        public override bool IsInObj()
        {
            return false;
        }
        /// <summary>
        /// Sets the block up from a function table entry. Links to neighbours are cleared. The
        /// given nExtDataCount is kept only when positive, so 0 leaves the current value for
        /// SetExtDataCount to default.
        /// </summary>
        public void SetInfo(FunctionInfoData functionInfo, int nExtDataCount)
        {
            nUnitCountX = 2;
            nInputCount = functionInfo.inputNum & 0xffff;
            nOutputCount = functionInfo.outputNum & 0xffff;
            nInputArrayPos = (functionInfo.inputNum >> 16) & 0xffff;
            nOutputArrayPos = (functionInfo.outputNum >> 16) & 0xffff;
            strName = functionInfo.name;
            nFunctionNumber = functionInfo.function_no;
            tmplCode = functionInfo.tmplCode;
            bResultFloat = functionInfo.bResultFloat;
            nextObjs = null;
            beforeObjs = null;
            if (0 < nExtDataCount) this.nExtDataCount = (short)nExtDataCount;
            SetExtDataCount();
            // ファンクションテンプレート
            if (functionInfo.kind == FunctionKind.UserFunction)
            {
                // Only user functions get a template built from their local variables; other kinds
                // look theirs up by tmplCode.
                drawKind = DrawKind.UserFunction;
                SetFunctionTmpl();
            }
            else drawKind = DrawKind.Function;
        }
        /// <summary>
        /// Builds a minimal table entry for this block, filling only the input count (without the
        /// array mask), the name and the number. The out parameter receives nExtDataCount only for
        /// functions with two ext arguments, and 0 otherwise.
        /// </summary>
        public FunctionInfoData GetInfo(ref int nExtDataCount)
        {
            FunctionInfoData functionInfo = new FunctionInfoData();
            functionInfo.inputNum = nInputCount;
            functionInfo.name = strName;
            functionInfo.function_no = nFunctionNumber;
            if (nExtDataParamCount == 2)
                nExtDataCount = this.nExtDataCount;
            else
                nExtDataCount = 0;
            return functionInfo;
        }
        private string GetInString(int nPos)
        {
            // With only EN and one real input, that input is labelled IN; otherwise inputs are
            // numbered, e.g. IN2.
            if (nInputCount == 2) return "IN";
            else return "IN" + nPos.ToString();
        }
        private string GetOutString(int nPos)
        {
            string str;
            // A single real output is labelled OUT; with more, outputs are numbered O1, O2 and so
            // on.
            if (nOutputCount == 2) str = "OUT";
            else str = "O" + nPos.ToString();
            return str;
        }
        /// <summary>
        /// Returns an output pin label, taking the template label first. Without a template, pin 0
        /// falls back to ENO. Template outputs start at index nInputCount.
        /// </summary>
        public string GetOutStringFinal(int nPos)
        {
            string str = "";
            FunctionTmplData[] functionTmpl = GetFunctionTmpl();
            if (functionTmpl == null)
            {
                if (nPos == 0) str = "ENO";
                else str = GetOutString(nPos);
            }
            else str = functionTmpl[nInputCount + nPos].strName;
            return str;
        }
        /// <summary>
        /// Rebuilds pin counts, labels and array masks from a user function's local variables.
        /// Input and InOut variables become inputs, and Output and InOut variables become outputs,
        /// so an InOut appears on both sides; each side also gets one pin for EN or ENO. Example: a
        /// (Input), b (InOut, count 3) and c (Output) give 3 inputs and 3 outputs, table
        /// EN,a,b,ENO,b,c, input mask 0b10 and output mask 0b1.
        /// </summary>
        public void SetFunctionTmpl(LocalVarData localVar)
        {
            if (drawKind != DrawKind.UserFunction) return;
            nInputCount = 0;
            nOutputCount = 0;
            LocalVarObj localVarObj;
            for (int i = 0; i < localVar.Count; i++)
            {
                localVarObj = localVar.Get(i);
                if (localVarObj.nVarKind == (int)VarKind.Input || localVarObj.nVarKind == (int)VarKind.InOut)
                    nInputCount++;
                if (localVarObj.nVarKind == (int)VarKind.Output || localVarObj.nVarKind == (int)VarKind.InOut)
                    nOutputCount++;
            }
            nInputCount++;
            nOutputCount++;

            functionTmplDatas
                = new FunctionTmplData[Math.Max(1, nInputCount + nOutputCount)];
            functionTmplDatas[0].strType = "BOOL";
            functionTmplDatas[0].strName = "EN";
            functionTmplDatas[nInputCount].strType = "BOOL";
            functionTmplDatas[nInputCount].strName = "ENO";
            // Real pins start at 1 on each side because 0 is EN or ENO. The mask bit for pin p is
            // p-1, which matches the bit test in the binary Compile.
            int nInputPos = 1;
            int nOutputPos = 1;
            int nPos = 0;
            nInputArrayPos = 0;
            nOutputArrayPos = 0;
            for (int i = 0; i < localVar.Count; i++)
            {
                localVarObj = localVar.Get(i);
                if (localVarObj.nVarKind == (int)VarKind.Input || localVarObj.nVarKind == (int)VarKind.InOut)
                {
                    nPos = nInputPos;
                    // The type label is the UnitKind name; arrays get their element count
                    // appended, e.g. a suffix [3] for a count of 3.
                    functionTmplDatas[nPos].strType = ((UnitKind)localVarObj.nUnit).ToString();
                    if (1 < localVarObj.nCount)
                    {
                        functionTmplDatas[nPos].strType += "[" + localVarObj.nCount.ToString() + "]";
                        nInputArrayPos |= (1 << (nInputPos - 1));
                    }
                    functionTmplDatas[nPos].strName = localVarObj.strName;
                    nInputPos++;
                }
                if (localVarObj.nVarKind == (int)VarKind.Output || localVarObj.nVarKind == (int)VarKind.InOut)
                {
                    // Outputs are stored after all inputs, so the first real output goes to index
                    // nInputCount + 1.
                    nPos = nInputCount + nOutputPos;
                    functionTmplDatas[nPos].strType = ((UnitKind)localVarObj.nUnit).ToString();
                    if (1 < localVarObj.nCount)
                    {
                        functionTmplDatas[nPos].strType += "[" + localVarObj.nCount.ToString() + "]";
                        nOutputArrayPos |= (1 << (nOutputPos - 1));
                    }
                    functionTmplDatas[nPos].strName = localVarObj.strName;
                    nOutputPos++;
                }
            }
        }
        /// <summary>
        /// Finds the user function with this block's name in the main model and builds the template
        /// from its local variables. Without a main model or a matching function it does nothing
        /// and leaves the previous template in place.
        /// </summary>
        public void SetFunctionTmpl()
        {
            if (App.MainModel == null) return;
            ArrayList userFunctionList = App.MainModel.logicData.userFunctionList;
            DrawObjList objList = App.MainModel.logicData.GetUserFunction(strName);
            if (objList != null)
            {
                SetFunctionTmpl(objList.varData);
            }
        }
        /// <summary>
        /// User functions return their own table; other kinds return a shared one by tmplCode. A
        /// null result makes callers fall back to the default EN, IN, ENO and OUT labels.
        /// </summary>
        public FunctionTmplData[] GetFunctionTmpl()
        {
            if (drawKind == DrawKind.UserFunction) return functionTmplDatas;
            else return FunctionTmpl.GetFunctionTmpl(tmplCode);
        }

        /////////////////////////////////////////////////////////////
        // 描画
        /////////////////////////////////////////////////////////////
        public override void Draw(DrawingContext dc, Point pointMove,
            int lColor, Point scrollPos)
        {
            // Draws the box, the title and one label per pin. Label rows start at the first left
            // connector and step down by UnitHeight, with inputs left-aligned and outputs
            // right-aligned.
            DrawBackground(dc, pointMove, scrollPos);

            double tx1 = 0.2;
            double ty1 = 0.1;
            Point pt1 = GetPoint(GetDrawPos(tx1, ty1, false, scrollPos), pointMove);
            tx1 = nUnitCountX - 1 + 0.8;
            // The box spans from (0.2, 0.1) to the right edge and the bottom of the taller pin
            // column. With nUnitCountX 2, 3 inputs and 2 outputs, it reaches (1.8, 2.9) in unit
            // coordinates; Math.Max keeps at least one row.
            ty1 = Math.Max(1, Math.Max(nInputCount, nOutputCount)) - 1 + 0.9;
            Point pt2 = GetPoint(GetDrawPos(tx1, ty1, false, scrollPos), pointMove);
            Rect rect = new Rect(pt1, pt2);

            // 四角
            WPFDrawTools.DrawRectangle(dc, rect, lColor, LINE_THICK, false);

            // 関数名
            rect.Height = DRAW_TITLE_HEIGHT;
            int size = FontSize;
            DrawName(dc, rect, lColor, true);

            // 入出力仮引数
            rect.X += 1;
            // The label area is inset one pixel on each side from the frame.
            rect.Width -= 2;

            FunctionTmplData[] functionTmpl = GetFunctionTmpl();

            pt1 = GetPoint(GetLeftPos(0, scrollPos), pointMove);
            // Centres the first label row vertically on the first connector.
            rect.Y = pt1.Y - DRAW_TITLE_HEIGHT / 2;

            // 開始入力
            rect.Height = DRAW_TITLE_HEIGHT;
            string str;
            for (int i = 0; i < nInputCount; i++)
            {
                if (functionTmpl == null)
                {
                    if (i == 0) str = "EN";
                    else str = GetInString(i);
                }
                else str = functionTmpl[i].strName;
                WPFDrawTools.DrawText(dc, rect, str, lColor, size, TextAlignment.Left, false);
                rect.Y += UnitHeight;
            }
            // 開始出力
            rect.Y = pt1.Y - DRAW_TITLE_HEIGHT / 2;
            // Output labels restart at the same top row as the inputs.
            for (int i = 0; i < nOutputCount; i++)
            {
                if (functionTmpl == null)
                {
                    if (i == 0) str = "ENO";
                    else str = GetOutString(i);
                }
                else str = functionTmpl[nInputCount + i].strName;
                WPFDrawTools.DrawText(dc, rect, str, lColor, size, TextAlignment.Right, false);
                rect.Y += UnitHeight;

            }

            base.Draw(dc, pointMove, lColor, scrollPos);

            base.Draw(dc, pointMove, lColor, scrollPos);
        }
        public override void DrawShape(DrawingContext dc, Point pointMove,
            bool bConnect, Point scrollPos)
        {
            // Draws the block in blue. The extra rectangle over GetRectPos is added only when not
            // connecting and when the move offset is zero.
            int lColor = Rgb.RGB(0, 0, 255);
            Draw(dc, pointMove, lColor, scrollPos);

            if (bConnect) return;
            if (!((pointMove.X == 0 && pointMove.Y == 0))) return;

            Rect rect = GetRect(GetRectPos(scrollPos), pointMove);
            WPFDrawTools.DrawRectangle(dc, rect, lColor, LINE_THICK, false);
        }

        /////////////////////////////////////////////////////////////
        // コンパイル
        /////////////////////////////////////////////////////////////
        public override bool Compile(TextWriter file)
        {
            // Writes one call statement. EN and ENO are left out, and only the first real output
            // is used as the assigned result; for a user function F with inputs x and y and output
            // z the line is "z = F(x, y);".
            string str = "";
            string[] inputArg = new string[nInputCount - 1];
            string[] outputArg = new string[nOutputCount - 1];
            // With all data counts at 1, argument i maps to slot nFunctionVarPos + i + 1, which
            // skips EN.
            for (int i = 0; i < nInputCount - 1; i++)
                inputArg[i] = GetVarString(GetFunctionVarPos(i) + 1, true, true);
            // Likewise, output argument i maps to the slot after ENO's at nInputCount when all
            // counts are 1.
            for (int i = 0; i < nOutputCount - 1; i++)
                outputArg[i] = GetVarString(GetFunctionVarPos(nInputCount + i) + 1, true, true);
            if (drawKind == DrawKind.UserFunction)
            {
                if (0 < outputArg.Length) str = outputArg[0] + " = " + Name + "(";
                else str = Name + "(";
            }
            else
            {
                // Numbers from outside callAdd up to FunctionCode.Count have no code name, so
                // nothing is written and false is returned.
                if (nFunctionNumber < (int)FunctionCode.callAdd || (int)FunctionCode.Count <= nFunctionNumber) return false;
                if (0 < outputArg.Length) str = outputArg[0] + " = " + ((FunctionCode)nFunctionNumber).ToString() + "(";
                else str = ((FunctionCode)nFunctionNumber).ToString() + "(";
            }
            for (int i = 0; i < inputArg.Length; i++)
            {
                if (i == inputArg.Length - 1) str += inputArg[i] + ")";
                else str += inputArg[i] + ", ";
            }
            // Without real inputs the loop never closes the parenthesis, so it is closed here,
            // giving e.g. "F();".
            if (inputArg.Length == 0) str += ")";
            str += ";";
            file.WriteLine(str);
            return true;
        }
        /// <summary>
        /// Emits the call sequence. First comes a Je that compares the EN slot with 0 and targets
        /// the end of the block. Then it pushes the return position, the base register, the
        /// arguments and the ext data, adjusts the stack, and calls the function or jumps into the
        /// user function. Finally it moves EN to ENO and moves the returned values into the output
        /// slots. The jump targets are computed from line counts before anything is written, so
        /// adding or removing a command here means adjusting those counts.
        /// </summary>
        public override bool Compile(BinaryWriter fileDat, TextWriter fileAsm,
            DrawObjList objList, int nLogicPos, int nStartLocalMemPos)
        {
            int nCompileLine;
            LogicObj logicObj = null;

            nCompileLine = 4 + nInputCount; // EN引数 + 入力引数 + PUSH SP(2) + PUSH mem + SUB SP, 4*n
            if (0 < nExtDataParamCount)
            {
                nCompileLine += nExtDataParamCount; // 開始アドレス, データ配列個数
            }
            if (drawKind == DrawKind.UserFunction)
            {   // 入力引数（PUSH_SP)
                nCompileLine += (nInputCount - 1); // 入力変数展開
                nCompileLine += 1; // JMP
            }
            // Target line of the Je: the commands counted above plus three, plus two per output
            // beyond two pins, one per extra right connection, one for a user function, and one
            // when something follows on the right of pin 0. Example: 3 inputs, no ext data, 2
            // outputs and a single right link give linePos + 10.
            int nCompileLines = LogicObj.linePos + nCompileLine + 3;
            if (2 < nOutputCount) nCompileLines += (nOutputCount - 2) * 2; // SUB SP2       出力引数
            if (bMultiConnectRight) nCompileLines += nMultiRightCount - 1; // Copy END
            DrawObjList function = null;
            if (drawKind == DrawKind.UserFunction)
            {
                function = App.MainModel.logicData.GetUserFunction(strName);
                nCompileLines += 1;
            }
            if (GetNextObj(0, DrawPoint.RR) != null) nCompileLines++; // JMP
            // The type of the EN slot sets the operand type of the Je comparison.
            VarType varType = objList.GetFunctionVarType(nFunctionVarPos);
            logicObj = LogicObj.MakeCommand(Opcode.Je, RefMode.DataMemory, varType,
                objList.GetVarAddr(nFunctionVarPos, VarAddrType.FunctionVar), RefMode.Immediate,
                varType, 0, RefMode.Immediate, VarType.IntType, nCompileLines);
            logicObj.Write(fileDat, fileAsm, "");
            // Position just after the call sequence; user functions push it below as their return
            // address.
            int nReturnPos = LogicObj.linePos + nCompileLine;

            if (drawKind == DrawKind.UserFunction)
            {
                // User functions get two extra immediates ahead of the base register: a return
                // line and the start of their local memory.
                logicObj = LogicObj.MakePush(RefMode.Immediate, VarType.IntType, (LogicObj.linePos + nCompileLine));
                logicObj.Write(fileDat, fileAsm, "");
                logicObj = LogicObj.MakePush(RefMode.Immediate, VarType.IntType, nStartLocalMemPos);
            }
            else
                logicObj = LogicObj.MakePush(RefMode.Immediate, VarType.IntType, (LogicObj.linePos + nCompileLine - 1));
            logicObj.Write(fileDat, fileAsm, "");
            logicObj = LogicObj.MakePush(RefMode.REG, VarType.ByteType, (float)RegisterID.RBP);
            logicObj.Write(fileDat, fileAsm, "");
            RefMode refMode = RefMode.DataMemory;
            float init;
            // Outputs are moved as FloatType when the function returns floats or the old firmware
            // flag is set, and as DWordType otherwise.
            bool bRealAddr = bResultFloat;
            if (LogicData.bOldFirmware) bRealAddr = true;

            // Pushes each real input in pin order. Pin i is an array when bit i-1 of the input
            // mask is set; its address is then adjusted by the last used array count, and the
            // operand mode becomes DataArray.
            for (int i = 1; i < nInputCount; i++)
            {
                refMode = RefMode.DataMemory;
                init = objList.GetVarAddr(GetFunctionVarPos(i), VarAddrType.FunctionVar);
                if (((nInputArrayPos >> (i - 1)) & 1) == 1)
                {
                    LogicObj.ModifyArrayCount(ref init, objList.nLastUseArrayCount);
                    refMode = RefMode.DataArray;
                }
                varType = objList.GetFunctionVarType(GetFunctionVarPos(i));
                // For a user function, the argument is first converted in place to the callee's
                // parameter type, and that converted value is then pushed.
                if (function != null)
                {
                    // 他ROMユーザファンクションは、引数のタイプを変えて渡す
                    VarType varType2 = function.GetUserFunctionVarType(i - 1, true);
                    logicObj = LogicObj.MakeCommand(Opcode.Move, refMode,
                        varType, init, refMode, varType2, init);
                    logicObj.Write(fileDat, fileAsm, "");
                    logicObj = LogicObj.MakePush(refMode, varType2, init);
                    logicObj.Write(fileDat, fileAsm, "");
                }
                else
                {
                    logicObj = LogicObj.MakePush(refMode, varType, init);
                    logicObj.Write(fileDat, fileAsm, "");
                }
            }
            // nAlign counts the inputs plus the ext arguments, and the stack pointer is lowered by
            // (nAlign-2)*4. For example, 3 inputs with both ext arguments give 5 and 12.
            int nAlign = nInputCount;
            if (0 < nExtDataParamCount)
            {
                logicObj = LogicObj.MakePush(RefMode.Immediate, VarType.FloatType, objList.GetVarAddr(nDataPos, VarAddrType.ExtVar));
                logicObj.Write(fileDat, fileAsm, "");
                nAlign++;
            }
            if (1 < nExtDataParamCount)
            {
                logicObj = LogicObj.MakePush(RefMode.Immediate, VarType.FloatType, nExtDataCount);
                logicObj.Write(fileDat, fileAsm, "");
                nAlign++;
            }
            if (drawKind == DrawKind.UserFunction)
            {
                logicObj = LogicObj.MakePush(RefMode.Immediate, VarType.IntType, nReturnPos);
                logicObj.Write(fileDat, fileAsm, "");
            }
            logicObj = LogicObj.MakeSub(RefMode.REG, VarType.ByteType, (float)RegisterID.RSP, RefMode.Immediate,
                VarType.IntType, (nAlign - 2) * 4, RefMode.REG, VarType.ByteType, (float)RegisterID.RBP);
            logicObj.Write(fileDat, fileAsm, "");

            if (drawKind == DrawKind.UserFunction)
            {
                // When the named user function is missing, no jump is written and no function is
                // marked as used.
                function = App.MainModel.logicData.GetUserFunction(strName);
                if (function != null)
                {
                    logicObj = LogicObj.MakeCommand(Opcode.Jmp, RefMode.Immediate, VarType.IntType,
                        function.userFunctionStartLinePos[nLogicPos]);
                    logicObj.Write(fileDat, fileAsm, "Call " + Name);
                    function.bUserFunctionUsed = true;
                }
            }
            else
            {
                logicObj = LogicObj.MakeCallFunction((FunctionCode)nFunctionNumber);
                logicObj.Write(fileDat, fileAsm, "");
            }

            // The ENO slot takes EN's type and a copy of EN's value.
            varType = objList.GetFunctionVarType(nFunctionVarPos);
            objList.SetFunctionVarType(GetFunctionVarPos(nInputCount), varType);
            logicObj = LogicObj.MakeMove(RefMode.DataMemory, varType,
                objList.GetVarAddr(nFunctionVarPos, VarAddrType.FunctionVar),
                RefMode.DataMemory, varType, objList.GetVarAddr(
                GetFunctionVarPos(nInputCount), VarAddrType.FunctionVar));
            logicObj.Write(fileDat, fileAsm, "");

            varType = VarType.DWordType;
            if (bRealAddr || bResultFloat) varType = VarType.FloatType;

            // Return values are read from consecutive 4-byte words starting at 0, and each output
            // advances by its data count. For example, output counts 3 and 1 read from offsets 0
            // and 12.
            int nOutputVarPos = 0;
            for (int i = 1; i < nOutputCount; i++)
            {
                refMode = RefMode.DataMemory;
                init = objList.GetVarAddr(GetFunctionVarPos(nInputCount + i), VarAddrType.FunctionVar);
                if (((nOutputArrayPos >> (i - 1)) & 1) == 1)
                {
                    LogicObj.ModifyArrayCount(ref init, objList.nLastUseArrayCount);
                    refMode = RefMode.DataArray;
                }
                // User functions give each output its declared type; other functions keep the
                // DWord or Float type chosen above. The type is recorded on the output slot before
                // the move.
                if (function != null)
                    varType = function.GetUserFunctionVarType(i - 1, false);
                objList.SetFunctionVarType(GetFunctionVarPos(nInputCount + i), varType);

                logicObj = LogicObj.MakeMove(RefMode.DataMemory, varType,
                    nOutputVarPos * 4, refMode, varType, init);
                logicObj.Write(fileDat, fileAsm, "");
                nOutputVarPos += paramDataCount[(nInputCount + i)];
            }
            return true;
        }

        /////////////////////////////////////////////////////////////
        // その他
        /////////////////////////////////////////////////////////////
        public override string Name
        {
            get
            {
                return strName;
            }
            set
            {
                strName = value;
            }
        }
        /// <summary>
        /// Decides the extra call arguments from the function number. Functions flagged by
        /// FunctionInfo get two, with the count defaulting to 10 when unset; the listed codes get
        /// one; all others get none. The count is cleared whenever fewer than two arguments are
        /// used.
        /// </summary>
        void SetExtDataCount()
        {
            if (FunctionInfo.IsNeedSetExtDataCount(nFunctionNumber))
            {
                if (nExtDataCount == 0) nExtDataCount = 10;
                nExtDataParamCount = 2;
            }
            else
            {
                if (nFunctionNumber == (int)FunctionCode.callTmrOld ||
                    nFunctionNumber == (int)FunctionCode.callTmr ||
                    nFunctionNumber == (int)FunctionCode.callTof ||
                    nFunctionNumber == (int)FunctionCode.callTon ||
                    nFunctionNumber == (int)FunctionCode.callTp ||
                    nFunctionNumber == (int)FunctionCode.callCtd ||
                    nFunctionNumber == (int)FunctionCode.callCtu ||
                    nFunctionNumber == (int)FunctionCode.callCtr)
                {
                    nExtDataParamCount = 1;
                }
                else
                    nExtDataParamCount = 0;
                nExtDataCount = 0;
            }
        }
        /// <summary>
        /// Reports each real pin that is wired directly to another function block; EN and ENO are
        /// not checked. Every offending pin is added to errorList before returning, and false means
        /// at least one error was found.
        /// </summary>
        public bool CheckDirectConnectFunction(ref ArrayList errorList,
            int nLogicPos, int nObjPos, System.Windows.Point scrollPos, DrawObjList objList)
        {
            DrawObj linkedObj;
            bool bSuccess = true;
            int i;
            for (i = 1; i < nInputCount; i++)
            {
                linkedObj = GetBeforeObj(i, DrawPoint.RR);
                if (linkedObj == null) continue;             // 未使用
                if (linkedObj.IsFunction())
                {
                    string mes = string.Format(Resource.DirectConnectFunctionError, GetInString(i));
                    objList.AddErrorList(ref errorList, mes, nLogicPos, nObjPos, objList.bUserFunction);
                    bSuccess = false;
                }
            }
            for (i = 1; i < nOutputCount; i++)
            {
                linkedObj = GetNextObj(i, DrawPoint.RR);
                if (linkedObj == null) continue;             // 未使用
                if (linkedObj.IsFunction())
                {
                    DrawObj nextObj = GetNextObj(i, 1);
                    // On the output side, a link to a function is an error only when
                    // GetFunctionConnectorPos returns 0.
                    if (GetFunctionConnectorPos(linkedObj, i, DrawPoint.RR, scrollPos) == 0)
                    {
                        string mes = string.Format(Resource.DirectConnectFunctionError, GetOutString(i));
                        objList.AddErrorList(ref errorList, mes, nLogicPos, nObjPos, objList.bUserFunction);
                        bSuccess = false;
                    }
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// Returns true only for function numbers from 56 upward.
        /// </summary>
        public bool IsUseNewVersionFunction()
        {
            // 0-55
            if (55 < nFunctionNumber) return true;
            return false;
        }
        /// <summary>
        /// Measures how many data slots each pin needs from the tag of the object wired to it.
        /// Unconnected pins and pins without value info get 1, and no count goes below 1. It stores
        /// each count per pin and returns the total; inputs EN, x(3), y and outputs ENO, z give
        /// counts 1,3,1,1,1 and a total of 7.
        /// </summary>
        public int SetParamDataCount(LocalVarData varData)
        {
            int nCount = 0;
            int paramCount;
            DrawObj obj;

            for (int i = 0; i < nInputCount; i++)
            {
                paramCount = 1;
                obj = GetBeforeObj(i, DrawPoint.RR);
                if (obj != null)
                {
                    if (obj.valueInfo != null)
                        paramCount = obj.valueInfo.GetTagDataCount(varData);
                }
                paramCount = Math.Max(paramCount, 1);
                paramDataCount[i] = paramCount;
                nCount += paramCount;
            }
            for (int i = 0; i < nOutputCount; i++)
            {
                paramCount = 1;
                obj = GetNextObj(i, DrawPoint.RR);
                if (obj != null)
                {
                    if (obj.valueInfo != null)
                        paramCount = obj.valueInfo.GetTagDataCount(varData);
                }
                paramCount = Math.Max(paramCount, 1);
                paramDataCount[nInputCount + i] = paramCount;
                nCount += paramCount;
            }
            return nCount;
        }
        /// <summary>
        /// Reads the counts stored by SetParamDataCount, so ENO's count is included.
        /// </summary>
        public override int GetResultDataCount(LocalVarData varData)
        {
            int nCount = 0;

            for (int i = 0; i < nOutputCount; i++)
            {
                // The counts of all outputs are summed, so the result is the total data count of
                // the outputs.
                nCount += paramDataCount[nInputCount + i];
            }
            return nCount;
        }
        /// <summary>
        /// Finds which of this block's slots a neighbour connects to. It follows the neighbour
        /// chain through pin 0 until it reaches the object linked directly to this block. It then
        /// matches that object's connector point against this block's output connectors (bRight) or
        /// input connectors. Returns -1 if the chain ends or no connector coincides.
        /// </summary>
        public int GetFunctionVarPos(DrawObj obj, bool bRight)
        {
            // A zero scroll offset puts both connector positions in the same unscrolled
            // coordinates, so they can be compared exactly.
            Point scroll = new Point();
            Point ptBefore, ptNext;

            if (bRight)
            {
                while (true)
                {
                    if (obj == null) return -1;
                    if (obj.GetBeforeObj(0, 1) == this)
                    {
                        break;
                    }
                    obj = obj.GetBeforeObj(0, 1);
                }
                ptBefore = obj.GetLeftPos(0, scroll);
                for (int i = 0; i < nOutputCount; i++)
                {
                    ptNext = GetRightPos(i, scroll);
                    if (ptBefore.X == ptNext.X && ptBefore.Y == ptNext.Y)
                    {
                        return GetFunctionVarPos(i + nInputCount);
                    }
                }
            }
            else
            {
                while (true)
                {
                    if (obj == null) return -1;
                    if (obj.GetNextObj(0, 1) == this)
                    {
                        break;
                    }
                    obj = obj.GetNextObj(0, 1);
                }
                ptBefore = obj.GetRightPos(0, scroll);
                for (int i = 0; i < nInputCount; i++)
                {
                    ptNext = GetLeftPos(i, scroll);
                    if (ptBefore.X == ptNext.X && ptBefore.Y == ptNext.Y)
                        return GetFunctionVarPos(i);
                }
            }
            return -1;
        }
        /// <summary>
        /// Slot position of pin nPos: nFunctionVarPos plus the data counts of all earlier pins. For
        /// example, base 10 with counts 1 and 3 before pin 2 gives 14.
        /// </summary>
        public int GetFunctionVarPos(int nPos)
        {
            int nCount = nFunctionVarPos;
            for (int i = 0; i < nPos; i++)
                nCount += paramDataCount[i];
            return nCount;
        }
    }
}
