/**************************************************/
/*													*/
/*													*/
/*		標準関数情報定義							*/
/*													*/
/*													*/
/**************************************************/

using System.Collections;
using System.Collections.Generic;

namespace MideZa.Logic
{
    /// <summary>
    /// One row of the standard-function table. AddInfo fills every field for built-in entries,
    /// while GetFunction(string) builds a row for a user function with only name, classfy,
    /// description and kind set, leaving function_no, inputNum and outputNum at 0 and bResultFloat
    /// false.
    /// </summary>
    [System.Serializable]
    public class FunctionInfoData
    {
        /// <summary>
        /// Held as Int16 because AddInfo casts its int argument down; every number registered in
        /// AddInfos fits, and GetFunction(int) compares it to an int after widening.
        /// </summary>
        public System.Int16 function_no;
        public FunctionKind kind;
        public string classfy;
        public string name;
        public string description;
        /// <summary>
        /// Most entries store small values, for example ADD with 3 and 2, but the array operations
        /// and LOOKUP store values above 0xFFFF such as 0x10004 and 0x60004, so code reading
        /// inputNum or outputNum has to handle those wider values and not assume a plain pin count.
        /// </summary>
        public int inputNum;
        public int outputNum;
        /// <summary>
        /// Defaults to true in AddInfo; entries that pass false include every bit operation, bit
        /// move, data operation, counter and timer.
        /// </summary>
        public bool bResultFloat;
        /// <summary>
        /// Selects the pin layout through FunctionTmpl.GetFunctionTmpl; FunctionTmplCode.None, the
        /// AddInfo default, yields no layout.
        /// </summary>
        public FunctionTmplCode tmplCode;
    }

    /// <summary>
    /// Static registry of the built-in functions and function blocks, built once on first access
    /// through GetInfoList and then searched linearly by name or by number.
    /// </summary>
    internal class FunctionInfo
    {
        public static readonly int EXT_DATA_BASE_COUNT = 4;

        /// <summary>
        /// Shared cache for the table; stays null until GetInfoList runs, and AddInfo appends
        /// straight into it.
        /// </summary>
        private static List<FunctionInfoData> arrayInfo = null;
        public static List<FunctionInfoData> GetInfoList()
        {
            // The list is assigned before AddInfos runs because each AddInfo appends to this
            // field; calling AddInfos first would dereference null.
            if (arrayInfo == null)
            {
                arrayInfo = new List<FunctionInfoData>();
                AddInfos();
            }
            return arrayInfo;
        }
        /// <summary>
        /// Copies its arguments into a new row and appends it; omitted trailing arguments give
        /// bResultFloat true and no template.
        /// </summary>
        private static void AddInfo(FunctionKind kind, int function_no, string classfy, string name,
            string description, int inputNum, int outputNum, bool bResultFloat = true, FunctionTmplCode tmplCode = FunctionTmplCode.None)
        {
            FunctionInfoData info = new FunctionInfoData();
            info.kind = kind;
            info.function_no = (System.Int16)function_no;
            info.classfy = classfy;
            info.name = name;
            info.description = description;
            info.inputNum = inputNum;
            info.outputNum = outputNum;
            info.tmplCode = tmplCode;
            info.bResultFloat = bResultFloat;
            arrayInfo.Add(info);
        }
        /// <summary>
        /// Registers entries grouped by category, not in number order. Being public, it appends a
        /// second copy of every row if called after the list exists, and throws from AddInfo if
        /// called while the list is still null; lookups return the first match, so row order
        /// decides which row wins for a repeated name or number.
        /// </summary>
        public static void AddInfos()
        {

            // 数値演算
            AddInfo(FunctionKind.Function, 19, Resource.NumericalCalculation, "ADD", Resource.Addition, 3, 2);
            AddInfo(FunctionKind.Function, 20, Resource.NumericalCalculation, "SUB", Resource.Subtract, 3, 2);
            AddInfo(FunctionKind.Function, 21, Resource.NumericalCalculation, "MUL", Resource.Multiply, 3, 2);
            AddInfo(FunctionKind.Function, 22, Resource.NumericalCalculation, "DIV", Resource.Division, 3, 2);
            // Unary entries such as ABS take 2 inputs and binary ones such as ADD take 3, each
            // with 2 outputs.
            AddInfo(FunctionKind.Function, 37, Resource.NumericalCalculation, "ABS", Resource.AbsoluteValue, 2, 2);
            AddInfo(FunctionKind.Function, 38, Resource.NumericalCalculation, "COS", "Cosine " + Resource.Operation, 2, 2);
            AddInfo(FunctionKind.Function, 39, Resource.NumericalCalculation, "SIN", "Sine " + Resource.Operation, 2, 2);
            AddInfo(FunctionKind.Function, 40, Resource.NumericalCalculation, "TAN", "Tangent " + Resource.Operation, 2, 2);
            AddInfo(FunctionKind.Function, 41, Resource.NumericalCalculation, "ACOS", "Arc Cosine " + Resource.Operation, 2, 2);
            AddInfo(FunctionKind.Function, 42, Resource.NumericalCalculation, "ASIN", "Arc Sine " + Resource.Operation, 2, 2);
            AddInfo(FunctionKind.Function, 43, Resource.NumericalCalculation, "ATAN", "Arc Tangent " + Resource.Operation, 2, 2);
            AddInfo(FunctionKind.Function, 44, Resource.NumericalCalculation, "EXP", "EXP " + Resource.Operation, 2, 2);
            AddInfo(FunctionKind.Function, 45, Resource.NumericalCalculation, "EXPT", Resource.Exponential + " " + Resource.Operation, 3, 2);
            AddInfo(FunctionKind.Function, 46, Resource.NumericalCalculation, "LN", "LN " + Resource.Operation, 2, 2);
            AddInfo(FunctionKind.Function, 47, Resource.NumericalCalculation, "LOG", "LOG " + Resource.Operation, 2, 2);
            AddInfo(FunctionKind.Function, 48, Resource.NumericalCalculation, "MOD", Resource.Remainder, 3, 2);
            AddInfo(FunctionKind.Function, 49, Resource.NumericalCalculation, "MOVE", Resource.DataCopy, 2, 2);
            AddInfo(FunctionKind.Function, 50, Resource.NumericalCalculation, "SQRT", "SQRT " + Resource.Operation, 2, 2);
            // 比較
            AddInfo(FunctionKind.Function, 23, Resource.Compare, "EQ", Resource.Equal, 3, 2);
            AddInfo(FunctionKind.Function, 24, Resource.Compare, "GE", Resource.GreaterOrEqual, 3, 2);
            AddInfo(FunctionKind.Function, 25, Resource.Compare, "GT", Resource.Greater, 3, 2);
            AddInfo(FunctionKind.Function, 26, Resource.Compare, "LE", Resource.LessOrEqual, 3, 2);
            AddInfo(FunctionKind.Function, 27, Resource.Compare, "LT", Resource.Less, 3, 2);
            AddInfo(FunctionKind.Function, 28, Resource.Compare, "NE", Resource.NotEqual, 3, 2);
            // ビット演算
            AddInfo(FunctionKind.Function, 29, Resource.BitOperation, "AND", "AND " + Resource.Operation, 3, 2, false);
            AddInfo(FunctionKind.Function, 30, Resource.BitOperation, "NOT", "NOT " + Resource.Operation, 2, 2, false);
            AddInfo(FunctionKind.Function, 31, Resource.BitOperation, "OR", "OR " + Resource.Operation, 3, 2, false);
            AddInfo(FunctionKind.Function, 32, Resource.BitOperation, "NOR", "NOR " + Resource.Operation, 3, 2, false);
            AddInfo(FunctionKind.Function, 33, Resource.BitOperation, "XOR", "XOR " + Resource.Operation, 3, 2, false);
            // XNR has number 56, outside the 29 to 33 run of its neighbours; lookups by number do
            // not depend on table order, so the gap has no effect.
            AddInfo(FunctionKind.Function, 56, Resource.BitOperation, "XNR", "XNR " + Resource.Operation, 3, 2, false);
            // ビット移動
            AddInfo(FunctionKind.Function, 51, Resource.BitMove, "ROL", Resource.RotateLeft, 3, 2, false);
            AddInfo(FunctionKind.Function, 52, Resource.BitMove, "ROR", Resource.RotateRight, 3, 2, false);
            AddInfo(FunctionKind.Function, 53, Resource.BitMove, "SHL", Resource.ShiftLeft, 3, 2, false);
            AddInfo(FunctionKind.Function, 54, Resource.BitMove, "SHR", Resource.ShiftRight, 3, 2, false);
            // 選択
            AddInfo(FunctionKind.Function, 34, Resource.Select, "MAX", Resource.Maximum, 3, 2);
            AddInfo(FunctionKind.Function, 35, Resource.Select, "MIN", Resource.Minimum, 3, 2);
            // SEL and LIMIT take 4 inputs and are the first rows in the table with a pin template,
            // Sel and Limit.
            AddInfo(FunctionKind.Function, 36, Resource.Select, "SEL", Resource.Selection, 4, 2, true, FunctionTmplCode.Sel);
            AddInfo(FunctionKind.Function, 72, Resource.Select, "LIMIT", Resource.Limit, 4, 2, true, FunctionTmplCode.Limit);
            // 角度変換
            AddInfo(FunctionKind.Function, 57, Resource.ChangeDegree, "DEG", Resource.ConvertRadianToDegree, 2, 2);
            AddInfo(FunctionKind.Function, 58, Resource.ChangeDegree, "RAD", Resource.ConvertDegreeToRadian, 2, 2);
            // データ入れ替え
            AddInfo(FunctionKind.Function, 59, Resource.ExchangeData, "SWAP", Resource.Swap, 2, 2, false, FunctionTmplCode.Swap);
            // XCHG is the only row in this group with 3 outputs and no template, while SWAP just
            // above uses FunctionTmplCode.Swap.
            AddInfo(FunctionKind.Function, 60, Resource.ExchangeData, "XCHG", Resource.Exchange, 3, 3);
            // データ演算
            AddInfo(FunctionKind.Function, 63, Resource.DataOperation, "BIT_BYTE", Resource.BitEightToByte, 9, 2, false, FunctionTmplCode.BitByte);
            AddInfo(FunctionKind.Function, 64, Resource.DataOperation, "BYTE_BIT", Resource.ByteToBitEight, 2, 9, false, FunctionTmplCode.ByteBit);
            // BSUM shares FunctionTmplCode.Swap with SWAP, so GetFunctionTmpl hands both the same
            // pin layout.
            AddInfo(FunctionKind.Function, 65, Resource.DataOperation, "BSUM", Resource.OnCount, 2, 2, false, FunctionTmplCode.Swap);
            AddInfo(FunctionKind.Function, 66, Resource.DataOperation, "BYTE_WORD", Resource.ByteTwoToWord, 3, 2, false, FunctionTmplCode.ByteWord);
            AddInfo(FunctionKind.Function, 67, Resource.DataOperation, "WORD_BYTE", Resource.WordToByteTwo, 2, 3, false, FunctionTmplCode.WordByte);
            AddInfo(FunctionKind.Function, 68, Resource.DataOperation, "WORD_DWORD", Resource.WordTwoToDword, 3, 2, false, FunctionTmplCode.WordDword);
            AddInfo(FunctionKind.Function, 69, Resource.DataOperation, "DWORD_WORD", Resource.DwordToWordTwo, 2, 3, false, FunctionTmplCode.DwordWord);
            AddInfo(FunctionKind.Function, 70, Resource.DataOperation, "DEC", Resource.Decrease, 2, 2, false);
            AddInfo(FunctionKind.Function, 71, Resource.DataOperation, "INC", Resource.Increase, 2, 2, false);
            // 配列演算
            AddInfo(FunctionKind.Function, 73, Resource.ArrayOperation, "ARRAY_AVERAGE", Resource.ArrayAverageValue, 0x10004, 2, true, FunctionTmplCode.ArrayAverage);
            // The array rows carry the wider values noted on FunctionInfoData; ARRAY_SWAP,
            // ARRAY_FILL, ARRAY_MOVE and ARRAY_SET widen outputNum as well, while ARRAY_AVERAGE,
            // ARRAY_ISEQUAL, ARRAY_SEARCH and ARRAY_GET keep a small outputNum.
            AddInfo(FunctionKind.Function, 74, Resource.ArrayOperation, "ARRAY_SWAP", Resource.ArraySwap, 0x10004, 0x10002, false, FunctionTmplCode.ArraySwap);
            AddInfo(FunctionKind.Function, 75, Resource.ArrayOperation, "ARRAY_ISEQUAL", Resource.ArrayCompare, 0x50006, 2, true, FunctionTmplCode.ArrayIsEqual);
            AddInfo(FunctionKind.Function, 76, Resource.ArrayOperation, "ARRAY_FILL", Resource.ArrayFill, 0x10005, 0x10003, true, FunctionTmplCode.ArrayFill);
            AddInfo(FunctionKind.Function, 77, Resource.ArrayOperation, "ARRAY_MOVE", Resource.ArrayMove, 0x10005, 0x10002, true, FunctionTmplCode.ArrayMove);
            AddInfo(FunctionKind.Function, 78, Resource.ArrayOperation, "ARRAY_SEARCH", Resource.ArraySearch, 0x10003, 4, true, FunctionTmplCode.ArraySearch);
            AddInfo(FunctionKind.Function, 89, Resource.ArrayOperation, "ARRAY_GET", Resource.ArrayGet, 0x10003, 2, true, FunctionTmplCode.ArrayGet);
            AddInfo(FunctionKind.Function, 90, Resource.ArrayOperation, "ARRAY_SET", Resource.ArraySet, 0x10004, 0x10002, true, FunctionTmplCode.ArraySet);
            // カウンタ
            AddInfo(FunctionKind.FunctionBlock, 80, Resource.Counter, "CTD", Resource.DecreaseCounter, 5, 3, false, FunctionTmplCode.Counter);
            // Counters are FunctionKind.FunctionBlock, not Function, and CTD, CTU and CTR all
            // share the Counter template with 5 inputs and 3 outputs.
            AddInfo(FunctionKind.FunctionBlock, 81, Resource.Counter, "CTU", Resource.IncreaseCounter, 5, 3, false, FunctionTmplCode.Counter);
            AddInfo(FunctionKind.FunctionBlock, 82, Resource.Counter, "CTR", Resource.RingCounter, 5, 3, false, FunctionTmplCode.Counter);
            // タイマ
            AddInfo(FunctionKind.FunctionBlock, 55, Resource.Timer, "TMR", Resource.Timer, 3, 3, false, FunctionTmplCode.TmrOld);
            // A second TMR row, number 83 with 4 inputs, follows the number-55 row with 3 inputs;
            // GetFunction(string) skips the row whose number equals FunctionCode.callTmrOld, so a
            // name lookup for TMR returns whichever TMR row is not skipped, while GetFunction(int)
            // still reaches both.
            AddInfo(FunctionKind.FunctionBlock, 83, Resource.Timer, "TMR", Resource.AccTimer, 4, 3, false, FunctionTmplCode.Tmr);
            // TOF, TON and TP share the TmrEtc template and the same 3 inputs and 3 outputs.
            AddInfo(FunctionKind.FunctionBlock, 84, Resource.Timer, "TOF", "OFF " + Resource.Timer, 3, 3, false, FunctionTmplCode.TmrEtc);
            AddInfo(FunctionKind.FunctionBlock, 85, Resource.Timer, "TON", "ON " + Resource.Timer, 3, 3, false, FunctionTmplCode.TmrEtc);
            AddInfo(FunctionKind.FunctionBlock, 86, Resource.Timer, "TP", Resource.Pulse + " " + Resource.Timer, 3, 3, false, FunctionTmplCode.TmrEtc);
            // 制御・監視
            AddInfo(FunctionKind.Function, 79, Resource.ControlAndSupervision, "SCALE", Resource.Scale, 6, 3, true, FunctionTmplCode.Scale);
            // SCALE above is registered as a Function, while AVG_MOVE and LOOKUP are
            // FunctionBlocks; all three keep bResultFloat true, unlike the counters and timers.
            AddInfo(FunctionKind.FunctionBlock, 87, Resource.ControlAndSupervision, "AVG_MOVE", Resource.AverageMove, 3, 2, true, FunctionTmplCode.AvgMove);
            // LOOKUP is the only row outside the array group whose inputNum is above 0xFFFF.
            AddInfo(FunctionKind.FunctionBlock, 88, Resource.ControlAndSupervision, "LOOKUP", Resource.Lookup, 0x60004, 3, true, FunctionTmplCode.Lookup);
        }
        /// <summary>
        /// Resolves a name in two stages: a linear, case-sensitive search of the built-in table,
        /// then a user function from App.MainModel.logicData. A built-in name therefore hides a
        /// user function of the same name, a miss in both returns null, and each user-function hit
        /// builds a new FunctionInfoData instead of caching one.
        /// </summary>
        public static FunctionInfoData GetFunction(string strName)
        {
            // The local list shadows the static field; going through GetInfoList ensures the table
            // is built before the search.
            List<FunctionInfoData> arrayInfo = GetInfoList();
            int nFuncNum = arrayInfo.Count;
            FunctionInfoData data;
            for (int i = 0; i < nFuncNum; i++)
            {
                data = arrayInfo[i];
                // The row numbered FunctionCode.callTmrOld is never returned by name, so a name it
                // shares resolves to another row.
                if (data.function_no == (int)FunctionCode.callTmrOld)//旧TMR
                    continue;
                if (data.name == strName)
                {
                    return data;
                }
            }
            // Reached only when no built-in row matches; a user function found here gets kind
            // UserFunction and its description from strDescription.
            DrawObjList userFunction = App.MainModel.logicData.GetUserFunction(strName);
            if (userFunction == null)
                return null;
            data = new FunctionInfoData();
            data.name = strName;
            data.classfy = Resource.UserFunctionClassfy;
            data.description = userFunction.strDescription;
            data.kind = FunctionKind.UserFunction;
            return data;
        }
        /// <summary>
        /// Returns the first row whose number matches, with no skip for the old TMR row, or null
        /// when none does; user functions are never found this way because they are not in the
        /// table.
        /// </summary>
        public static FunctionInfoData GetFunction(int nFunctionNum)
        {
            List<FunctionInfoData> arrayInfo = GetInfoList();
            int nFuncNum = arrayInfo.Count;
            FunctionInfoData data;
            for (int i = 0; i < nFuncNum; i++)
            {
                data = arrayInfo[i];
                if (data.function_no == nFunctionNum)
                {
                    return data;
                }
            }
            return null;
        }
        /// <summary>
        /// True only for FunctionCode.callAvgMove; every other number, including unknown ones,
        /// gives false.
        /// </summary>
        public static bool IsNeedSetExtDataCount(int nFunctionNumber)
        {
            return (nFunctionNumber == (int)FunctionCode.callAvgMove);
        }
    }

    /// <summary>
    /// One pin in a layout: a type label such as BOOL, INT or ARRAY, and the pin name.
    /// </summary>
    [System.Serializable]
    public struct FunctionTmplData
    {
        public string strType;
        public string strName;
        public FunctionTmplData(string strType, string strName)
        {
            this.strType = strType;
            this.strName = strName;
        }
    }

    /// <summary>
    /// Lazily built table of pin layouts. Each array lists EN first, then the remaining inputs,
    /// then a BOOL ENO or EN0 pin, then the outputs. GetFunctionTmpl reads position tmplCode minus
    /// 1, so the order of the Add calls is tied to the numeric values of FunctionTmplCode:
    /// inserting or reordering a layout shifts every later code onto the wrong one.
    /// </summary>
    public class FunctionTmpl
    {
        /// <summary>
        /// Shared cache; stays null until GetTmplList first runs.
        /// </summary>
        private static List<FunctionTmplData[]> arrayInfo = null;
        public static List<FunctionTmplData[]> GetTmplList()
        {
            if (arrayInfo == null)
            {
                arrayInfo = new List<FunctionTmplData[]>();
                // Position 0, reached by the code whose value is 1: 4 inputs and 2 outputs, ending
                // in an ANY OUT.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ARRAY", "IN"),
                        new FunctionTmplData("INT", "INDX"),
                        new FunctionTmplData("INT", "LEN"),
                        new FunctionTmplData("BOOL", "ENO"),
                        new FunctionTmplData("ANY", "OUT") });
                // Same four inputs as the previous layout, but OUT is an ARRAY.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ARRAY", "IN"),
                        new FunctionTmplData("INT", "INDX"),
                        new FunctionTmplData("INT", "LEN"),
                        new FunctionTmplData("BOOL", "ENO"),
                        new FunctionTmplData("ARRAY", "OUT") });
                // Two array and index pairs plus LEN give 6 inputs; 2 outputs.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ARRAY", "IN1"),
                        new FunctionTmplData("INT", "INDX1"),
                        new FunctionTmplData("ARRAY", "IN2"),
                        new FunctionTmplData("INT", "INDX2"),
                        new FunctionTmplData("INT", "LEN"),
                        new FunctionTmplData("BOOL", "ENO"),
                        new FunctionTmplData("ANY", "OUT") });
                // 5 inputs; the outputs after ENO are an ARRAY OUT and an INT ERR.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ARRAY", "IN"),
                        new FunctionTmplData("INT", "INDX"),
                        new FunctionTmplData("INT", "LEN"),
                        new FunctionTmplData("ANY", "DATA"),
                        new FunctionTmplData("BOOL", "ENO"),
                        new FunctionTmplData("ARRAY", "OUT"),
                        new FunctionTmplData("INT", "ERR") });
                // Two indexes into one array: 5 inputs, 2 outputs.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ARRAY", "IN"),
                        new FunctionTmplData("INT", "INDX1"),
                        new FunctionTmplData("INT", "INDX2"),
                        new FunctionTmplData("INT", "LEN"),
                        new FunctionTmplData("BOOL", "ENO"),
                        new FunctionTmplData("ARRAY", "OUT") });
                // 3 inputs and 4 outputs: EN0, OUT, ST and NUM.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ARRAY", "IN"),
                        new FunctionTmplData("ANY", "DATA"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("ANY", "OUT"),
                        new FunctionTmplData("ANY", "ST"),
                        new FunctionTmplData("ANY", "NUM") });
                // 6 inputs including the four range bounds, and 3 outputs ending in ERR.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("INT", "X"),
                        new FunctionTmplData("ANY", "XMAX"),
                        new FunctionTmplData("ANY", "XMIN"),
                        new FunctionTmplData("ANY", "YMAX"),
                        new FunctionTmplData("ANY", "YMIN"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("ANY", "Y"),
                        new FunctionTmplData("INT", "ERR") });
                // 3 inputs with no IN pin; the next layout adds IN before PT.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("INT", "PT"),
                        new FunctionTmplData("BOOL", "RST"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("BOOL", "Q"),
                        new FunctionTmplData("INT", "ET") });
                // 4 inputs, EN, IN, PT and RST, with outputs Q and ET after EN0.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("BOOL", "IN"),
                        new FunctionTmplData("INT", "PT"),
                        new FunctionTmplData("BOOL", "RST"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("BOOL", "Q"),
                        new FunctionTmplData("INT", "ET") });
                // The previous layout without RST: 3 inputs, 3 outputs.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("BOOL", "IN"),
                        new FunctionTmplData("INT", "PT"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("BOOL", "Q"),
                        new FunctionTmplData("INT", "ET") });
                // 5 inputs and 3 outputs.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("BOOL", "PULSE"),
                        new FunctionTmplData("BOOL", "LD"),
                        new FunctionTmplData("INT", "SV"),
                        new FunctionTmplData("INT", "LIMIT"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("INT", "CT"),
                        new FunctionTmplData("BOOL", "Q") });
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("BOOL", "SEL"),
                        new FunctionTmplData("ANY", "IN1"),
                        new FunctionTmplData("ANY", "IN2"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("ANY", "OUT") });
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ANY", "IN"),
                        new FunctionTmplData("ANY", "MAX"),
                        new FunctionTmplData("ANY", "MIN"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("ANY", "OUT") });
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("INT", "IN"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("INT", "OUT") });
                // 9 inputs, EN plus eight BOOL pins, and 2 outputs; the following layout mirrors
                // it with 2 inputs and 9 outputs.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("BOOL", "IN1"),
                        new FunctionTmplData("BOOL", "IN2"),
                        new FunctionTmplData("BOOL", "IN3"),
                        new FunctionTmplData("BOOL", "IN4"),
                        new FunctionTmplData("BOOL", "IN5"),
                        new FunctionTmplData("BOOL", "IN6"),
                        new FunctionTmplData("BOOL", "IN7"),
                        new FunctionTmplData("BOOL", "IN8"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("BYTE", "OUT") });
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("BYTE", "IN"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("BOOL", "O1"),
                        new FunctionTmplData("BOOL", "O2"),
                        new FunctionTmplData("BOOL", "O3"),
                        new FunctionTmplData("BOOL", "O4"),
                        new FunctionTmplData("BOOL", "O5"),
                        new FunctionTmplData("BOOL", "O6"),
                        new FunctionTmplData("BOOL", "O7"),
                        new FunctionTmplData("BOOL", "O8") });
                // 3 inputs and 2 outputs; the next layout reverses them, and the DWORD pair after
                // it repeats the pattern with WORD halves.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("BYTE", "LOW"),
                        new FunctionTmplData("BYTE", "HIGH"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("WORD", "OUT") });
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("WORD", "IN"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("BYTE", "LOW"),
                        new FunctionTmplData("BYTE", "HIGH") });
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("WORD", "LOW"),
                        new FunctionTmplData("WORD", "HIGH"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("DWORD", "OUT") });
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("DWORD", "IN"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("WORD", "LOW"),
                        new FunctionTmplData("WORD", "HIGH") });
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ANY", "X"),
                        new FunctionTmplData("INT", "CYCLE"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("ANY", "Y") });
                // 4 inputs with two ARRAY reference pins, and 3 outputs ending in ERR.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ANY", "X"),
                        new FunctionTmplData("ARRAY", "REF_X"),
                        new FunctionTmplData("ARRAY", "REF_Y"),
                        new FunctionTmplData("BOOL", "EN0"),
                        new FunctionTmplData("ANY", "Y"),
                        new FunctionTmplData("INT", "ERR") });
                // The last two layouts give 3 inputs with 2 outputs and 4 inputs with 2 outputs;
                // new layouts appended after them leave every existing position unchanged.
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ARRAY", "IN"),
                        new FunctionTmplData("INT", "INDX"),
                        new FunctionTmplData("BOOL", "ENO"),
                        new FunctionTmplData("ANY", "OUT") });
                arrayInfo.Add(new FunctionTmplData[] {
                        new FunctionTmplData("BOOL", "EN"),
                        new FunctionTmplData("ARRAY", "IN"),
                        new FunctionTmplData("INT", "INDX"),
                        new FunctionTmplData("ANY", "DATA"),
                        new FunctionTmplData("BOOL", "ENO"),
                        new FunctionTmplData("ARRAY", "OUT") });
            }
            return arrayInfo;
        }
        /// <summary>
        /// Maps a code to its layout: None gives null, a value of n gives the entry at n minus 1
        /// (value 1 gives position 0), and a value past the end gives null. The array returned is
        /// the cached one, so writing into its elements changes the layout for every later caller.
        /// </summary>
        public static FunctionTmplData[] GetFunctionTmpl(FunctionTmplCode tmplCode)
        {
            if (tmplCode == FunctionTmplCode.None)
                return null;
            int index = (int)tmplCode - 1;
            List<FunctionTmplData[]> list = GetTmplList();
            if (index >= list.Count)
                return null;
            return list[index];
        }
    }

    /// <summary>
    /// Collects DrawObj successors in an untyped ArrayList alongside lastObj and two flags; nothing
    /// here sets lastObj or the flags, so they keep their defaults until outside code assigns them.
    /// </summary>
    public class LogicalOperationObj
    {
        public ArrayList nextObjs = new ArrayList();
        public DrawObj lastObj = null;

        public bool bCheckEnded = false;
        public bool bNeedMakeAnd = false;
        /// <summary>
        /// Appends without checking for null or duplicates, keeping insertion order.
        /// </summary>
        public void AddNextObj(DrawObj obj)
        {
            nextObjs.Add(obj);
        }
    }
}
