using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using MideZa;
using MideZa.Logic;
using Xunit;

namespace MideZa.Tests
{
    /// <summary>C user function bodies through ExpParser and CCompiler, called as a sheet compile calls them.</summary>
    [Collection("LogicObj.linePos")]    // with the other tests that write instructions, which number them
    public class CCompilerTests
    {
        const int START = 100;

        /// <summary>Compiles code with globals IN1 (int at 100) and OUT1 (int at 108), statics from staticAddr; the code starts at line START.</summary>
        static CCompiler Compile(string code, out FuncDef fdef, out int result, int staticAddr = 0)
        {
            CCompiler cc = new CCompiler();
            cc.CreateDefaultVariable();
            cc.AddVarDef("IN1", 0, 0, "int", 1, 100);
            cc.AddVarDef("OUT1", 0, 0, "int", 1, 108);
            cc.nStaticAddr = staticAddr;
            fdef = new FuncDef();
            result = cc.CompileCFunction(code, fdef, 0, START, 3);
            return cc;
        }

        static LogicObj[] Code(string code)
        {
            FuncDef fdef;
            int result;
            CCompiler cc = Compile(code, out fdef, out result);
            Assert.Equal(0, result);
            Assert.Empty(cc.arrayErrors);
            return fdef.FuncCode.Cast<LogicObj>().ToArray();
        }

        static Opcode[] Ops(LogicObj[] code)
        {
            return code.Select(o => o.opcode).ToArray();
        }

        static readonly Opcode[] Epilogue = { Opcode.Sub, Opcode.Pop, Opcode.Return };

        [Fact]
        public void DeclarationsArithmeticAndIfElse()
        {
            LogicObj[] code = Code("int a, b = 3;\na = IN1 + b * 2;\nif (a > 10) OUT1 = a;\nelse OUT1 = -a;");
            Assert.Equal(new[] { Opcode.Add, Opcode.Move, Opcode.Mul, Opcode.Add, Opcode.Move, Opcode.CmpGT, Opcode.BRF,
                Opcode.Move, Opcode.BR, Opcode.Mul, Opcode.Move }.Concat(Epilogue).ToArray(), Ops(code));
            Assert.Equal(8u, code[0].opr2.i);                   // frame: two ints
            Assert.Equal(3u, code[1].opr1.i);                   // b = 3 into b's frame slot 4
            Assert.Equal(4u, code[1].opr2.i);
            Assert.Equal(2u, code[2].opr2.i);                   // b * 2 before IN1 + ...
            Assert.Equal(100u, code[3].opr1.i);
            Assert.Equal(START + 9u, code[6].opr2.i);           // BRF to the else branch
            Assert.Equal(START + 11u, code[8].opr1.i);          // BR past it
            Assert.Equal(108u, code[10].opr2.i);

            // a negative constant keeps its value, and "//" in a block comment does not hide the code after it
            code = Code("OUT1 = -5; /* a // b */ OUT1 = IN1;");
            Assert.Equal(unchecked((uint)-5), code[1].opr1.i);
            Assert.Equal(100u, code[2].opr1.i);
            // a string operand is typed as the other types are
            Assert.Equal(Opcode.Add, Code("string s;\nOUT1 = s + 1;")[1].opcode);
        }

        [Fact]
        public void LoopsBreakAndContinue()
        {
            LogicObj[] code = Code("int i, s;\nfor (i = 0; i < 10; i = i + 1) { if (i == 3) continue; if (i == 7) break; s = s + i; }\n" +
                "while (s > 0) { s = s - 1; if (s == 2) break; }\ndo s = s + 1; while (s < 5);");
            // for: the condition at 2, continue to the step at 12, break and the failed test to 15
            Assert.Equal(Opcode.BRF, code[3].opcode);
            Assert.Equal(START + 15u, code[3].opr2.i);
            Assert.Equal(START + 12u, code[6].opr1.i);
            Assert.Equal(START + 15u, code[9].opr1.i);
            Assert.Equal(Opcode.BR, code[14].opcode);
            Assert.Equal(START + 2u, code[14].opr1.i);
            // while: the test at 15, break and exit at 23, the loop back to 15
            Assert.Equal(START + 23u, code[16].opr2.i);
            Assert.Equal(START + 23u, code[21].opr1.i);
            Assert.Equal(START + 15u, code[22].opr1.i);
            // do: BRT back to the body at 23
            Assert.Equal(Opcode.BRT, code[26].opcode);
            Assert.Equal(START + 23u, code[26].opr2.i);
            Assert.Equal(Epilogue, Ops(code).Skip(27).ToArray());

            // continue from a switch goes to the for step at 8, and in a do loop to the condition at 17
            code = Code("int i;\nfor (i = 0; i < IN1; i = i + 1) { switch (i) { case 1: continue; } OUT1 = i; }\n" +
                "do { i = i - 1; if (i == 3) continue; OUT1 = i; } while (i > 0);");
            Assert.Equal(START + 8u, code[6].opr1.i);
            Assert.Equal(START + 17u, code[15].opr1.i);
        }

        [Fact]
        public void StaticLocalsFollowOneAnotherFromTheGivenAddress()
        {
            FuncDef fdef;
            int result;
            CCompiler cc = Compile("static int s;\nstatic word t[3];\nstatic int u;\ns = IN1;\nu = s;", out fdef, out result, 200);
            LogicObj[] code = fdef.FuncCode.Cast<LogicObj>().ToArray();
            Assert.Equal(200u, code[1].opr2.i);                 // s
            Assert.Equal(210u, code[2].opr2.i);                 // u, after t's three words
            Assert.Equal(214, cc.nStaticAddr);                  // where the function's data now ends
        }

        [Fact]
        public void LocalNamedLikeAGlobalIsReportedAndNotDeclared()
        {
            FuncDef fdef;
            int result;
            CCompiler cc = Compile("int a;\nint IN1[3];\na = 1;", out fdef, out result);
            Assert.Contains("[IN1]", Assert.Single(cc.arrayErrors.Cast<ResultData>()).strError);
            Assert.Equal(4u, ((LogicObj)fdef.FuncCode[0]).opr2.i);     // the frame holds a alone
        }

        [Fact]
        public void BuiltInCallAndReturn()
        {
            LogicObj[] code = Code("return Max(IN1, 3);");
            Assert.Equal(new[] { Opcode.Add, Opcode.PCPush, Opcode.Push, Opcode.Push, Opcode.Push, Opcode.Sub, Opcode.Call,
                Opcode.Move }.Concat(Epilogue).ToArray(), Ops(code).Take(11).ToArray());
            Assert.Equal(START + 7u, code[1].opr1.i);           // return point after the call
            Assert.Equal(100u, code[3].opr1.i);                 // arguments left to right
            Assert.Equal(3u, code[4].opr1.i);
            Assert.Equal((uint)FunctionCode.callMax, code[6].opr1.i);
            Assert.Equal((byte)0x77, code[6].opt1);             // external function
        }

        [Fact]
        public void SwitchComparesTheValueWithEachCase()
        {
            LogicObj[] code = Code("switch (IN1) {\ncase 1: OUT1 = 10; break;\ncase 2: OUT1 = 20; break;\ndefault: OUT1 = 0;\n}");
            LogicObj[] compares = code.Where(o => o.opcode == Opcode.CmpEQ).ToArray();
            Assert.Equal(new[] { 100u, 100u }, compares.Select(o => o.opr1.i));
            Assert.Equal(new[] { 1u, 2u }, compares.Select(o => o.opr2.i));

            // an if in a case keeps the value for the next case, and its break leaves the case test to the case's own break
            code = Code("switch (IN1) {\ncase 1: if (OUT1 > 3) break;\nOUT1 = 10; break;\ncase 2: OUT1 = 20; break;\n}");
            Assert.Equal(new[] { 100u, 100u }, code.Where(o => o.opcode == Opcode.CmpEQ).Select(o => o.opr1.i));
            Assert.Equal(START + 8u, code[2].opr2.i);           // case 1 not met: to case 2's test
        }

        [Fact]
        public void ConditionalLeavesEitherBranchOnTheStack()
        {
            LogicObj[] code = Code("int m;\nOUT1 = m > 0 ? m : -m;");
            // CmpGT, CmpNE, BRF, the true branch moved to the stack, BR, then the false branch's Mul onto the stack
            Assert.Equal(new[] { Opcode.Move, Opcode.BR, Opcode.Mul, Opcode.Move }, Ops(code).Skip(4).Take(4).ToArray());
            Assert.Equal(code[4].opt2, code[6].opt3);
            Assert.Equal(code[6].opt3, code[7].opt1);           // OUT1 reads where both branches left their value
            Assert.Equal(108u, code[7].opr2.i);
        }

        [Theory]
        [InlineData("int a;\na = 1\nOUT1 = a;", 1)]                                 // ';' missing where line 2 ends
        [InlineData("int a; /* one\n two\n three */\na = (IN1 + 2;\nOUT1 = a;", 3)]  // after a comment of three lines
        public void SyntaxErrorReportsItsLine(string text, int line)
        {
            FuncDef fdef;
            int result;
            CCompiler cc = Compile(text, out fdef, out result);
            Assert.Equal(-1, result);
            ResultData error = Assert.Single(cc.arrayErrors.Cast<ResultData>());
            Assert.Equal(line, error.nLinePos);
            Assert.Equal(3, error.nLogicPos);
            Assert.True(error.bUserFunction);
            Assert.EndsWith("(line : " + (line + 1) + ")", error.strError);
        }

        [Fact]
        public void EmptyBodyReportsNoCode()
        {
            FuncDef fdef;
            int result;
            CCompiler cc = Compile(" // nothing yet\n", out fdef, out result);
            Assert.Equal(Resource.ErrNotExistCompileCode, Assert.Single(cc.arrayErrors.Cast<ResultData>()).strError);
            Assert.Equal(new[] { Opcode.Add }.Concat(Epilogue).ToArray(), Ops(fdef.FuncCode.Cast<LogicObj>().ToArray()));
        }

        /// <summary>
        /// A C user function (position 2 in the user function list) with input IN (int) and output OUT (word).
        /// DrawObjList's layout pass touches WPF types, so the slots it gives a C function's variables
        /// (2 and 3, data addresses 92 and 96) are set here, and its private CompileCLanguage is called.
        /// </summary>
        static bool CompileC(string code, BinaryWriter dat, TextWriter asm, ArrayList errors, string inName = "IN")
        {
            DrawObjList list = new DrawObjList { bUserFunction = true, userFunctionKind = UserFunctionKind.C, strCLanguage = code };
            list.varData.Add(new LocalVarObj { strName = inName, nUnit = (byte)UnitKind.Int, nVarKind = (byte)VarKind.Input, nVarPos = 2 });
            list.varData.Add(new LocalVarObj { strName = "OUT", nUnit = (byte)UnitKind.Word, nVarKind = (byte)VarKind.Output, nVarPos = 3 });
            list.varMap = new VarMap(list.varData);
            list.varMap.AddVarTypeMap(2, UnitKind.Int);
            list.varMap.AddVarTypeMap(3, UnitKind.Word);
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(DrawObjList).GetField("inputVarPos", flags).SetValue(list, new[] { 2 });
            typeof(DrawObjList).GetField("outputVarPos", flags).SetValue(list, new[] { 3 });
            return (bool)typeof(DrawObjList).GetMethod("CompileCLanguage", flags).Invoke(list, new object[] { dat, asm, 2, errors });
        }

        [Fact]
        public void UserFunctionRunsInItsOwnFrameBetweenTheLadderEntryAndEnd()
        {
            StringWriter asm = new StringWriter();
            LogicObj.linePos = START;
            Assert.True(CompileC("if (IN > 5) return;\nOUT = IN * 2;", new BinaryWriter(Stream.Null), asm, null));
            string[] lines = asm.ToString().Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
            Assert.Equal(START + lines.Length, LogicObj.linePos);
            // The entry pops the call into slot 0, the input's slot, RBP and slot 1, with no copy to local memory.
            Assert.Equal("000101 : POP  (int,D)92;", lines[1]);
            Assert.Equal("000104 : POP  (int,D)84;", lines[4]);
            // The code's frame: its returns (113, 118) lead to the end, at 119, where OUT goes to address 0 for the caller.
            Assert.Equal(new[] { "000105 : PUSH  (int,I)119;", "000106 : PUSH  (byte,R)BP;", "000107 : ADD  (byte,R)SP, (int,I)4, (byte,R)BP;" }, lines.Skip(5).Take(3));
            Assert.StartsWith("000109 : CMPGT  (int,D)92", lines[9]);
            Assert.Equal("000110 : BRF  (bit,S)0, (int,I)114;", lines[10]);
            Assert.Equal("000115 : MOVE  (int,S)0, (word,D)96;", lines[15]);
            Assert.Equal(new[] { "000119 : MOVE  (word,D)96, (word,D)0;", "000120 : PUSH  (int,D)84;", "000121 : RETURN;" }, lines.Skip(19));
        }

        [Fact]
        public void UserFunctionCheckHandsErrorsOnWithTheirLine()
        {
            ArrayList errors = new ArrayList();
            LogicObj.linePos = START;
            Assert.False(CompileC("OUT = 1;\nOUT = Active", null, null, errors, "Active"));
            Assert.Equal(START, LogicObj.linePos);
            ResultData[] results = errors.Cast<ResultData>().ToArray();
            Assert.Equal(2, results.Length);
            Assert.All(results, r => Assert.True(r.nLogicPos == 2 && r.nObjPos == -1 && r.bUserFunction));
            Assert.Contains("Active", results[0].strError);     // a variable named like a constant
            Assert.Equal(1, results[1].nLinePos);               // the missing ';' on the second line
        }
    }
}
