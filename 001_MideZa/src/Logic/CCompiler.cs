/*
 * Compiles the body of one C-like function into LogicObj instructions appended to a FuncDef's
 * FuncCode list. CompileCFunction blanks comments, registers the built-in library functions, emits
 * a prologue, parses the text with ExpParser and walks the parse tree through the PTN methods
 * (roughly one per grammar rule), then patches the local data size into the prologue and appends a
 * return sequence. Expressions are evaluated onto varStack, a compile-time operand stack whose
 * entries describe an immediate, a variable address or a slot on the runtime value stack;
 * operations on two immediates are folded at compile time, others emit instructions. Forward
 * branches are emitted with target 0 and patched later through pc, with breakStack and
 * forcontinueStack holding the pending break, case and continue branches. Calls and value returns
 * use the __retvar module variable that CreateDefaultVariable adds, so that method has to run
 * before compiling.
 */
using System;
using System.Text;
using System.Collections;

namespace MideZa.Logic
{
    /// <summary>
    /// CompileCFunction resets pc, level, sp, VarStackCount and StatementLevel on each call, but
    /// not breakcount or forcontinuecount. Constants, type definitions, module variables and the
    /// function list are kept across calls, so one instance can compile several functions against
    /// the same tables.
    /// </summary>
    public class CCompiler
    {
        #region Local definition
        //
        // local variable
        //
        private const int Max_Break_Count = 200;
        /// <summary>
        /// Capacity of forcontinueStack. It counts one entry per open for or do loop plus one per
        /// continue inside one, with no bounds check.
        /// </summary>
        private const int Max_For_Continue_Count = 100;

        /// <summary>
        /// Absolute address of the next instruction. It starts at linePos, so an instruction
        /// emitted when pc is p sits at FuncCode index p - startLinePos; every patch of a forward
        /// branch uses that subtraction, and every emit is followed by pc++ to keep the two in
        /// step.
        /// </summary>
        private int pc = 0;
        private int level = 0;
        private int sp = 0;
        /// <summary>
        /// Depth of if statements inside the innermost switch (0 outside one). A break at depth 0
        /// ends its case; a deeper one leaves the case tests to it.
        /// </summary>
        private int StatementLevel = 0;

        /// <summary>
        /// Incremented by every AddError call, including calls whose message IsExistError kept out
        /// of arrayErrors as a duplicate, so it can exceed the list's count.
        /// </summary>
        private int Errors = 0;


        /// <summary>
        /// Declaration state built up while one declaration is walked: storage class, type
        /// specifier, qualifier, pointer level, array level and array sizes. PTNdeclarationlist and
        /// PTNinitdeclarator reset parts of it before each declaration and declarator,
        /// Variable_Registration reads it, and casts and sizeof reuse it for their type names.
        /// </summary>
        private CurrentDeclaOption DecOpt = new CurrentDeclaOption();

        /// <summary>
        /// Number of used entries in forcontinueStack, frame markers included.
        /// </summary>
        private int forcontinuecount = 0;

        /// <summary>
        /// Kind of each entry in breakStack: GCASE for a case test's pending BRF, or the construct
        /// kind (GSWITCH, GWHILE, GDO, GFOR) for a frame marker or for a break recorded inside that
        /// construct.
        /// </summary>
        private int[] breakCase = new int[Max_Break_Count];
        /// <summary>
        /// Pc of the branch to patch for each entry, or -1 for the frame marker that a switch or
        /// loop pushes when it opens. Closing the construct patches its entries down to the marker
        /// and pops them together with the marker.
        /// </summary>
        private int[] breakStack = new int[Max_Break_Count];
        /// <summary>
        /// Pcs of continue branches inside for and do loops, with -1 marking each loop's frame. The
        /// for handler patches them to its step expression, the do handler to its condition.
        /// </summary>
        private int[] forcontinueStack = new int[Max_For_Continue_Count];

        /// <summary>
        /// Capacity of varStack; AddVarStack and GetConstantValue refuse to push past it.
        /// </summary>
        private const int MaxVarStackSize = 100;
        /// <summary>
        /// Compile-time operand stack. Each expression method leaves its result as the top entry,
        /// which records whether the value is an immediate (nBase 1), a module or static address
        /// (3), a slot on the runtime value stack (4) or a frame address (5), with bit 8 marking
        /// indirection. Binary operators consume two entries and leave one.
        /// </summary>
        private VarStack[] varStack = new VarStack[MaxVarStackSize];
        /// <summary>
        /// Depth of varStack. Slots hold objects created on first use and reused afterwards, so a
        /// pushed entry keeps any field that its pusher does not set.
        /// </summary>
        private int VarStackCount = 0;
        /// <summary>
        /// 1 while the declarator of a declaration with an initializer is compiled.
        /// Variable_Registration then pushes the new variable as an operand, so PTNinitdeclarator
        /// can move the initial value into it.
        /// </summary>
        private int ExistInitial = 0;
        /// <summary>
        /// LVar index of the most recently registered local. PTNdirectdeclarator writes array sizes
        /// there, because the identifier is registered before its brackets are read.
        /// </summary>
        private int varindex = 0;
        private int argumentCount = 0;

        /// <summary>
        /// Number of used entries in breakCase and breakStack.
        /// </summary>
        private int breakcount = 0;
        /// <summary>
        /// Kind of the innermost switch or loop. A break is recorded under it, so the construct
        /// that owns that kind patches the branch to its own exit. Each construct saves this field
        /// on entry and restores it on exit.
        /// </summary>
        private int currentBreakCase = 0;
        /// <summary>
        /// Target written into a continue branch when it is emitted: the condition of the innermost
        /// while or for loop, or the start of a do body. for and do loops later repatch their own
        /// continue branches through forcontinueStack.
        /// </summary>
        private int currentContinuePC = 0;

        /// <summary>
        /// Indexed by the int overloads of AddFuncDefFuncCode and FindFuncDefLVar.
        /// </summary>
        private ArrayList arrayFuncDef = new ArrayList();
        /// <summary>
        /// Functions callable by name. AddFuncDef appends to it, and IdentifierToVar resolves a
        /// name that is neither a local nor a module variable through FindFuncDef and
        /// FindFuncDefIndex over this list.
        /// </summary>
        private ArrayList arrayExtFunc = new ArrayList();

        /// <summary>
        /// Function being compiled: its FuncCode receives the instructions, its LVar the locals,
        /// and FuncCode[0] the local data size patched at the end.
        /// </summary>
        public FuncDef funcDef = null;
        /// <summary>
        /// Scratch instruction filled field by field before AddFuncDefFuncCode stores a copy of it;
        /// MIClearInst replaces it with a fresh object before each new instruction.
        /// </summary>
        private LogicObj Inst = new LogicObj();

        /// <summary>
        /// Named constants. An identifier matching one is compiled as its value, an immediate, and
        /// SizeOF treats a constant's value as a size when a type name matches a constant.
        /// </summary>
        private ArrayList ConstDef = new ArrayList();
        /// <summary>
        /// Set by each Find method to whether its last search hit.
        /// </summary>
        private bool found = false;

        /// <summary>
        /// Module-level variables, including __retvar, __retvartemp and Q from
        /// CreateDefaultVariable and the __static globals that back static locals. Local
        /// declarations may not reuse their names.
        /// </summary>
        private ArrayList VarDef = new ArrayList();
        /// <summary>
        /// Named types with byte sizes and members; SizeOF, FindTypeDef and the member lookup of
        /// '.' and '-&gt;' read it.
        /// </summary>
        private ArrayList arrayTypeDef = new ArrayList();
        /// <summary>
        /// PTNdeclarator reports a declarator whose array level reaches this value, so ten or more
        /// dimensions are refused.
        /// </summary>
        public static readonly int Max_Array_Dimension = 10;


        /// <summary>
        /// Suffix for the next __static global, so each static local gets its own backing name,
        /// __static0, __static1 and so on.
        /// </summary>
        private int StaticCount = 0;
        /// <summary>
        /// Data memory address of the next static local. The caller sets it to the end of the
        /// function's data; each static moves it past itself, so afterwards it is the new end.
        /// </summary>
        public int nStaticAddr = 0;
        /// <summary>
        /// Alignment applied to computed addresses and type sizes: WordAlign rounds up to a
        /// multiple of 2, LongAlign to a multiple of 4, and any other value, including the initial
        /// 0, leaves them unchanged.
        /// </summary>
        private int AlignMem = 0;

        /// <summary>
        /// Error list of this compiler. CompileCFunction hands the same list to ExpParser, so parse
        /// errors land here too, and the result checks there look at its count to avoid adding a
        /// generic message after a specific one.
        /// </summary>
        public ArrayList arrayErrors = new ArrayList();
        /// <summary>
        /// Address of the function's first instruction; subtracting it from a pc gives that
        /// instruction's index in FuncCode.
        /// </summary>
        private int startLinePos = 0;

        /// <summary>
        /// Copied into every error record and passed to ExpParser, so errors identify the logic
        /// object being compiled.
        /// </summary>
        public int nLogicPos = 0;

        // definition
        private const int VSconstant = 0;
        /// <summary>
        /// Values of VarStack.classify: an immediate constant, a name pushed but not yet resolved,
        /// a resolved variable and a type name. VSfuncidentifier marks a name resolved to a
        /// function, which a call checks its argument count against.
        /// </summary>
        private const int VSidentifier = 1;
        private const int VSvar = 2;
        private const int VStypedef = 3;

        private const int VSfuncidentifier = 100;

        /// <summary>
        /// Alignment modes compared with AlignMem; the value is also the modulus used for rounding.
        /// </summary>
        private const int ByteAlign = 1;
        private const int WordAlign = 2;
        private const int LongAlign = 4;

        /// <summary>
        /// Pointer levels given to built-in function parameters; mPointer (1) makes a parameter a
        /// pointer, which ILTypeSize sizes as 4 bytes.
        /// </summary>
        private const int mNormal = 0;
        private const int mPointer = 1;


        /// <summary>
        /// Storage flags in TypeMember.mFlag. mParamVar is only an input to AddFuncDefLVar, which
        /// stores parameters as mAutoVar.
        /// </summary>
        private const int mAutoVar = 1;
        private const int mStaticVar = 2;
        private const int mParamVar = 3;

        /// <summary>
        /// Values of FuncDef.Flag. A call to an mPou or mClib function uses operand mode 9, any
        /// other mode 7, and the address of an mExternal function cannot be taken.
        /// </summary>
        private const int mPou = 1;
        private const int mClib = 2;
        private const int mExternal = 3;

        private const int FuncLineType = 10;
        private const int VarLineType = 11;
        private const int StatementLineType = 12;

        /// <summary>
        /// ParmType (20) and LVarType (21) are also passed as the opcode numbers for == and != in
        /// BinaryCodeGen.
        /// </summary>
        private const int ParmType = 20;
        private const int LVarType = 21;

        private const int ReplaceMode = 1;
        private const int InsertMode = 2;

        /// <summary>
        /// Ids returned by GetReservedWordID; a name with any id here cannot be declared as a local
        /// or module variable.
        /// </summary>
        private const int ElseWordType = 100;
        private const int ForWordType = 101;
        private const int DoWordType = 102;
        private const int WhileWordType = 103;
        private const int GotoWordType = 104;
        private const int SwitchWordType = 105;
        private const int SizeofWordType = 106;
        private const int DefaultWordType = 107;
        private const int ReturnWordType = 108;
        private const int CaseWordType = 109;
        private const int BreakWordType = 110;
        private const int ContinueWordType = 111;
        private const int IfWordType = 112;
        private const int ExternWordType = 113;
        private const int RegisterWordType = 114;
        private const int TypedefWordType = 115;
        private const int StructWordType = 116;
        private const int UnionWordType = 117;
        private const int EntryWordType = 118;
        private const int AutoWordType = 119;
        private const int ShortWordType = 120;
        private const int UnsignedWordType = 121;
        private const int StaticWordType = 122;


        /// <summary>
        /// Bytes per runtime stack element. The return sequence subtracts it, and a call's argument
        /// area is (parameter count - 1) times it.
        /// </summary>
        private const int Stack_Element_Size = 4;



        /// <summary>
        /// Type codes used in VarStack.type and in the high nibble of operand descriptors. MIopmake
        /// clamps codes of 16 or more to 7, so a larger code such as SFCStepType (37) ends up as
        /// IntType in an operand.
        /// </summary>
        private const int VoidType = 0;
        private const int BitType = 1;
        private const int ByteType = 2;
        private const int CharType = 3;
        private const int WordType = 4;
        private const int DWordType = 5;

        private const int LWordType = 6;

        private const int IntType = 7;
        private const int RealType = 8;
        private const int FloatType = 9;

        private const int LongType = 10;
        private const int TimeType = 11;
        private const int DoubleType = 12;

        private const int StringType = 14;

        private const int PointerType = 15;

        private const int LadderType = 0;
        private const int OperatorType = 1;
        private const int FuncType = 2;
        private const int FBType = 3;


        private const int FBDLDType = 35;
        private const int SFCType = 36;
        private const int SFCStepType = 37;
        private const int STType = 38;
        private const int ILType = 39;
        /// <summary>
        /// Its value 40 is also the character code of '(', and the call and function-declarator
        /// checks compare parse tokens against CType for that reason.
        /// </summary>
        private const int CType = 40;
        private const int ActionType = 41;
        private const int TransitionType = 42;
        private const int TaskType = 50;
        private const int ProgramType = 51;
        private const int ProjectType = 52;
        private const int NoneType = 99;



        /// <summary>
        /// Token codes from ExpParser for keywords and multi-character operators. They start at
        /// 258, above any single-character token, which this code compares by character code, for
        /// example 91 for '[' or 61 for '='.
        /// </summary>
        private const int GIDENTIFIER = 258;
        private const int GCONSTANT = 259;
        private const int GSTRING_LITERAL = 260;
        private const int GSIZEOF = 261;
        private const int GADDR = 262;
        private const int GPTR_OP = 263;
        private const int GINC_OP = 264;
        private const int GDEC_OP = 265;
        private const int GLEFT_OP = 266;
        private const int GRIGHT_OP = 267;
        private const int GLE_OP = 268;
        private const int GGE_OP = 269;
        private const int GEQ_OP = 270;
        private const int GNE_OP = 271;
        private const int GAND_OP = 272;
        private const int GOR_OP = 273;
        private const int GMUL_ASSIGN = 274;
        private const int GDIV_ASSIGN = 275;
        private const int GMOD_ASSIGN = 276;
        private const int GADD_ASSIGN = 277;
        private const int GSUB_ASSIGN = 278;
        private const int GLEFT_ASSIGN = 279;
        private const int GRIGHT_ASSIGN = 280;
        private const int GAND_ASSIGN = 281;
        private const int GXOR_ASSIGN = 282;
        private const int GOR_ASSIGN = 283;
        private const int GBIT = 284;
        private const int GBYTE = 285;
        private const int GWORD = 286;
        private const int GDWORD = 287;
        private const int GLWORD = 288;
        private const int GREAL = 289;
        private const int GTIME = 290;
        private const int GSTRING = 291;
        private const int GPOINTER = 292;
        private const int GSTEP = 293;
        private const int GTYPEDEF = 294;
        private const int GEXTERN = 295;
        private const int GSTATIC = 296;
        private const int GAUTO = 297;
        private const int GREGISTER = 298;
        private const int GCHAR = 299;
        private const int GSHORT = 300;
        private const int GINT = 301;
        private const int GLONG = 302;
        private const int GSIGNED = 303;
        private const int GUNSIGNED = 304;
        private const int GFLOAT = 305;
        private const int GDOUBLE = 306;
        private const int GCONST = 307;
        private const int GVOLATILE = 308;
        private const int GVOID = 309;
        private const int GSTRUCT = 310;
        private const int GUNION = 311;
        private const int GENUM = 312;
        private const int GELLIPSIS = 313;
        private const int GCASE = 314;
        private const int GDEFAULT = 315;
        private const int GIF = 316;
        private const int GELSE = 317;
        private const int GSWITCH = 318;
        private const int GWHILE = 319;
        private const int GDO = 320;
        private const int GFOR = 321;
        private const int GGOTO = 322;
        private const int GCONTINUE = 323;
        private const int GBREAK = 324;
        private const int GRETURN = 325;

        #endregion 

        /// <summary>
        /// 컴파일 함수
        /// </summary>
        public int CompileCFunction(string CCode, FuncDef fdef, int isEntryPoint, int linePos, int nLogicPos)
        {
            int i;
            int s, prog_size;

            int errorcount = 0;
            string stmp;
            char ttype;
            int opm = 0;

            int tmp = 0;
            int ntype;

            LogicObj ttt = new LogicObj();
            this.nLogicPos = nLogicPos;


            // Comments become blanks first, keeping every line break, so line and column numbers
            // in parse errors still match the source text.
            RemoveComment(ref CCode);

            // Appends the built-in functions to arrayExtFunc on every call; FindFuncDef and
            // FindFuncDefIndex return the first entry with a given name, so repeated entries are
            // not reached.
            RegCLibFuncNReservedWord();


            // pc counts absolute addresses from linePos; every later FuncCode[x - startLinePos]
            // lookup relies on these two starting equal and on FuncCode being empty at this point.
            startLinePos = linePos;
            pc = linePos;
            funcDef = fdef;

            level = 0;
            sp = 0;
            VarStackCount = 0;


            opm = 0;
            tmp = 0;

            // Prologue: an Add of operand 2 and an immediate into operand 1, both registers
            // written in MIopmake(2,2) form. The immediate is the size of the function's local
            // data, unknown until all locals are declared, so it starts at 0 and is patched
            // through FuncCode[0] after code generation.
            MIClearInst(Inst);
            Inst.opcode = Opcode.Add;
            Inst.opt1 = 2;
            Inst.opr1.b = 2;
            Inst.opt2 = MIopmake(7, 1);
            s = 0;
            Inst.opr2.i = (uint)s;
            Inst.opt3 = MIopmake(2, 2);
            Inst.opr3.b = 1;


            AddFuncDefFuncCode(funcDef, Inst);
            pc++;

            prog_size = 0;
            level = 1;
            StatementLevel = 0;




            string PLCFType = "";

            ExpParseTreeNode Top = new ExpParseTreeNode();

            // The parser gets the comment-free text and writes its messages into this compiler's
            // arrayErrors.
            ExpParser exp = new ExpParser(CCode, PLCFType);
            exp.arrayErrors = this.arrayErrors;
            exp.nLogicPos = this.nLogicPos;
            try
            {
                //
                //	ParseTree To Code Gen.
                //
                exp.StrParse(ref Top, ref errorcount);

                // A null tree means nothing to compile. If the parser reported nothing, an error
                // is added and a return sequence appended after the prologue; either way the
                // method returns 0, not -1.
                if (Top == null)
                {
                    if (this.arrayErrors.Count == 0)
                    {
                        this.AddError(Resource.ErrNotExistCompileCode);
                        InputReturnAsmCode(this.funcDef);
                    }
                    return 0;
                }


                // Syntax errors stop before code generation, so no instruction past the prologue
                // is emitted and -1 is returned.
                if (errorcount > 0)
                {
                    if (this.arrayErrors.Count == 0)
                    {
                        this.AddError(Resource.ErrInCCode);
                    }
                    return -1;
                }

                // Walks the tree and emits the body; a negative result means a semantic error was
                // hit and, unless something more specific is already listed, a generic one is
                // added.
                s = PCodeGen(Top);
                if (s < 0)
                {
                    if (this.arrayErrors.Count == 0)
                    {
                        this.AddError(Resource.ErrInIntermediateCode);
                    }
                    return -1;
                }

                // Patches the prologue with the end address of the last local that is not static;
                // static locals live in module memory and take no frame space. Example: int a at 0
                // with size 4 and char s[3] at 4 give 4 + 1*3 = 7, rounded to 8 under LongAlign.
                if (this.funcDef.LVarCount > 0)
                {
                    int lastID;
                    int elementcount = 1;

                    lastID = this.funcDef.LVarCount - 1;
                    // Walks back over trailing static locals to the last frame local; lastID
                    // becomes -1 when every local is static.
                    while (lastID >= 0)
                    {
                        if (((TypeMember)this.funcDef.LVar[lastID]).mFlag != CCompiler.mStaticVar)
                            break;
                        lastID--;
                    }
                    if (lastID >= 0)
                    {
                        // An array's byte length is its element size times the product of all
                        // dimensions, so elementcount gathers that product first.
                        if (((TypeMember)this.funcDef.LVar[lastID]).arrCount > 0)
                        {
                            for (int k = 0; k < ((TypeMember)this.funcDef.LVar[lastID]).arrCount; k++)
                                elementcount *= ((TypeMember)this.funcDef.LVar[lastID]).arrVal[k];
                        }

                        s = ((TypeMember)this.funcDef.LVar[lastID]).mSAddr + ((TypeMember)this.funcDef.LVar[lastID]).mSize * elementcount;
                        if (this.AlignMem == CCompiler.WordAlign)
                        {
                            if (s % CCompiler.WordAlign > 0)
                                s = s + (CCompiler.WordAlign - s % CCompiler.WordAlign);
                        }
                        else if (this.AlignMem == CCompiler.LongAlign)
                        {
                            if (s % CCompiler.LongAlign > 0)
                                s = s + (CCompiler.LongAlign - s % CCompiler.LongAlign);
                        }
                    }
                    else
                        s = 0;
                    ((LogicObj)this.funcDef.FuncCode[0]).opr2.i = (uint)s;
                }

                // An entry point ends by moving -1 into the location built with MIopmake(2,2) and
                // operand 3. No return sequence is appended in this case. Any other function gets
                // the return sequence appended unless its last instruction is a Pop of operand 3.
                if (isEntryPoint == 1)
                {
                    MIClearInst(Inst);
                    Inst.opcode = Opcode.Move;
                    int tt = -1;
                    Inst.opt1 = MIopmake(7, 1);
                    Inst.opr1.i = (uint)tt;
                    Inst.opt2 = MIopmake(2, 2);
                    Inst.opr2.b = 3;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                }
                else
                {
                    if (((LogicObj)this.funcDef.FuncCode[this.funcDef.FuncCodeCount - 1]).opcode == Opcode.Pop &&
                        ((LogicObj)this.funcDef.FuncCode[this.funcDef.FuncCodeCount - 1]).opr1.b == 3)
                    {
                    }
                    else
                    {
                        InputReturnAsmCode(this.funcDef);
                    }
                }

            }
            finally
            {
                // Parse-tree nodes are released on every path out of the try block, including the
                // early returns and an exception during code generation.
                exp.NodeFreeAll();
            }

            return 0;
        }



        private void RemoveComment(ref string strCCode)
        {
            string tmps, tmps2;
            int pos1 = 0, pos2 = 0, i = 0;

            while (true)
            {
                pos1 = strCCode.IndexOf("//", pos1);
                if (pos1 < 0)
                {
                    break;
                }

                // A "//" inside a block comment is left to the block comment.
                int nOpen = strCCode.LastIndexOf("/*", pos1);
                int nClose = nOpen < 0 ? -1 : strCCode.IndexOf("*/", nOpen + 2);
                if (nOpen >= 0 && (nClose < 0 || nClose > pos1))
                {
                    pos1 += 2;
                    continue;
                }

                // The comment ends before the newline, and before a \r that precedes it, so the
                // line break itself survives.
                pos2 = strCCode.IndexOf("\n", pos1);
                if (pos2 < 0)
                    pos2 = strCCode.Length;
                else
                {
                    if (strCCode.Substring(pos2 - 1, 1) == "\r")
                        pos2--;
                }

                // String.Replace blanks every occurrence of this comment text in the code, not
                // only this one; equal length keeps all positions valid, so the search can resume
                // at pos2.
                tmps = strCCode.Substring(pos1, pos2 - pos1);
                tmps2 = "";
                for (i = 0; i < tmps.Length; i++)
                    tmps2 += " ";

                strCCode = strCCode.Replace(tmps, tmps2);
                pos1 = pos2;
            }


            pos1 = 0;
            while (true)
            {
                pos1 = strCCode.IndexOf("/*", pos1);
                if (pos1 < 0)
                    return;

                pos2 = strCCode.IndexOf("*/", pos1);
                if (pos2 < 0)
                    pos2 = strCCode.Length;
                else
                    pos2 += 2;

                tmps = strCCode.Substring(pos1, pos2 - pos1);

                // Every character except CR and LF becomes a space, so a comment spanning several
                // lines keeps its line count.
                tmps2 = "";
                for (i = 0; i < tmps.Length; i++)
                    tmps2 += tmps[i] == '\r' || tmps[i] == '\n' ? tmps[i] : ' ';

                strCCode = strCCode.Replace(tmps, tmps2);
                pos1 = pos2;
            }

        }

        /// <summary>
        /// Appends the return sequence: Sub of Stack_Element_Size from operand 2 into operand 1,
        /// Pop of operand 2, Return. A return statement without a value writes the same three
        /// instructions inline, and CompileCFunction appends this sequence at the end of a function
        /// unless it already ends in a Pop of operand 3.
        /// </summary>
        private int InputReturnAsmCode(FuncDef funcDef)
        {
            MIClearInst(Inst);
            Inst.opcode = Opcode.Sub;
            Inst.opt1 = MIopmake(2, 2);
            Inst.opr1.b = 2;
            Inst.opt2 = MIopmake(7, 1);
            Inst.opr2.i = Stack_Element_Size;
            Inst.opt3 = MIopmake(2, 2);
            Inst.opr3.b = 1;
            AddFuncDefFuncCode(funcDef, this.Inst);
            pc++;


            MIClearInst(Inst);
            Inst.opcode = Opcode.Pop;
            Inst.opt1 = MIopmake(2, 2);
            Inst.opr1.b = 2;
            AddFuncDefFuncCode(funcDef, this.Inst);
            pc++;


            MIClearInst(Inst);
            Inst.opcode = Opcode.Return;
            AddFuncDefFuncCode(funcDef, this.Inst);
            pc++;



            return 0;
        }

        /// <summary>
        /// Entry of the tree walk. The root must be a function body; any other node gives -1
        /// without adding an error.
        /// </summary>
        private int PCodeGen(ExpParseTreeNode Top)
        {
            int out1;
            if (Top.nodetype != ExpParser.PTN_function_body)
                return -1;


            out1 = PTNfunctionbody(Top);
            if (out1 < 0)
                return -1;

            return 0;
        }
        /// <summary>
        /// Statement lists are left-recursive: d holds the list of earlier statements and d.next
        /// the last statement, so recursing on d first emits the statements in source order. A node
        /// that is not a list is compiled as a single statement.
        /// </summary>
        private int PTNstatementlist(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_statement_list)
            {
                return PTNstatement(myP);
            }


            int out1;
            NodeData ptn;


            ptn = myP.d;
            out1 = PTNstatementlist((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;
            return 0;
        }
        /// <summary>
        /// Dispatches on node type. A node type of 0 is also compiled as an expression statement;
        /// any type not listed returns -1 without an error message.
        /// </summary>
        private int PTNstatement(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;
            if (myP.nodetype == ExpParser.PTN_labeled_statement)
                return PTNlabeledstatement(myP);
            else if (myP.nodetype == ExpParser.PTN_compound_statement)
                return PTNcompoundstatement(myP);
            else if (myP.nodetype == ExpParser.PTN_selection_statement)
                return PTNselectionstatement(myP);
            else if (myP.nodetype == ExpParser.PTN_iteration_statement)
                return PTNiterationstatement(myP);
            else if (myP.nodetype == ExpParser.PTN_jump_statement)
                return PTNjumpstatement(myP);
            else if (myP.nodetype == ExpParser.PTN_expression_statement || myP.nodetype == 0)
                return PTNexpressionstatement(myP);
            return -1;
        }



        /// <summary>
        /// Pops nCount operand entries. With fewer entries present it refuses, leaves the count
        /// unchanged and returns false; callers ignore the result.
        /// </summary>
        private bool MinusVarStackCount(int nCount = 1)
        {
            if (VarStackCount < nCount)
                return false;

            VarStackCount -= nCount;
            return true;
        }



        /// <summary>
        /// True when an error with the same logic position, line, column and text is already
        /// listed; AddError uses it to keep one copy of a message per spot.
        /// </summary>
        private bool IsExistError(ResultData resultData)
        {
            foreach (ResultData rdata in this.arrayErrors)
            {
                if (rdata.nLogicPos != resultData.nLogicPos)
                    continue;
                if (rdata.nLinePos != resultData.nLinePos)
                    continue;
                if (rdata.nColumnPos != resultData.nColumnPos)
                    continue;
                if (rdata.strError != resultData.strError)
                    continue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records an error at a parse node. The message shows a 1-based line (linenumber + 1),
        /// while nLinePos keeps the 0-based value. Column is fixed at 0, so the same message twice
        /// on one line is listed once, though Errors still counts both.
        /// </summary>
        private void AddError(ExpParseTreeNode myP, String strError)
        {
            String strMessage = strError + "(line : " + IntToStr(myP.linenumber + 1) + ")";

            ResultData resultData = new ResultData();
            resultData.strError = strMessage;
            resultData.nLogicPos = nLogicPos;
            resultData.nLinePos = myP.linenumber;
            resultData.nColumnPos = 0; // 열의 위치는 제외하고 하나의 라인에 에러가 걸리면 기록안되게 처리함
            resultData.nObjPos = -1;
            resultData.bUserFunction = true;
            if (IsExistError(resultData) == false)
                arrayErrors.Add(resultData);

            this.Errors++;
        }

        /// <summary>
        /// Records an error without a node. Line and column keep ResultData's defaults, so equal
        /// texts for one logic object are listed once.
        /// </summary>
        private void AddError(String strError)
        {
            ResultData resultData = new ResultData();
            resultData.strError = strError;
            resultData.nLogicPos = nLogicPos;
            resultData.nObjPos = -1;
            resultData.bUserFunction = true;
            if (IsExistError(resultData) == false)
                arrayErrors.Add(resultData);

            this.Errors++;

        }
        /// <summary>
        /// Case label: compares the switch value (second from top) with the case constant (top)
        /// into a bit result. A BRF that skips the case body is recorded as a GCASE entry with its
        /// target left at 0. The next break outside an if, or the end of the switch, patches that
        /// target. Labels are rejected because goto is not supported.
        /// </summary>
        private int PTNlabeledstatement(ExpParseTreeNode myP)
        {
            int out1;
            NodeData ptn = myP.d;

            if (ptn.e_type == ExpParser.PTN_IDENTIFIER)
            {
                AddError(myP, Resource.ErrNotSupportGoto);
                return -1;
            }
            else if (ptn.e_type == GCASE)
            {
                ptn = ptn.next;
                // Pushes the case constant; the switch value pushed by the switch handler is still
                // on the operand stack just below it.
                out1 = PTNconstantexpression((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;


                MIClearInst(Inst);
                Inst.opcode = Opcode.CmpEQ;
                Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 2].type, (byte)varStack[VarStackCount - 2].nBase);
                Inst.opr1 = varStack[VarStackCount - 2].val;
                Inst.opt2 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
                Inst.opr2 = varStack[VarStackCount - 1].val;
                Inst.opt3 = MIopmake(1, 4);
                Inst.opr3.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
                // Pops the constant; the switch value stays for the next case label.
                MinusVarStackCount(1);


                // breakStack gets pc before the BRF is emitted, which is the BRF's own address,
                // the one a later patch of opr2 has to reach.
                breakCase[breakcount] = GCASE;
                breakStack[breakcount] = pc;
                breakcount++;

                MIClearInst(Inst);
                Inst.opcode = Opcode.BRF;
                Inst.opt1 = MIopmake(1, 4);
                Inst.opr1.i = 0;
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                ptn = ptn.next;
                out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;
                return 0;
            }
            else
            {
                // default emits no test: its statement runs when control reaches it. A failed test
                // of the case before it jumps to just after that case's break, which is where
                // default's body starts when it follows directly.
                if (ptn.e_type == GDEFAULT)
                {
                    ptn = ptn.next;
                    out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
                    if (out1 < 0)
                        return -1;
                }
                return 0;
            }
        }
        /// <summary>
        /// Appends to the function at index k of arrayFuncDef.
        /// </summary>
        private int AddFuncDefFuncCode(int k, LogicObj mm)
        {
            return AddFuncDefFuncCode((FuncDef)this.arrayFuncDef[k], mm);
        }
        /// <summary>
        /// Stores a copy made with LogicObj.Copy and returns the new instruction's index in
        /// FuncCode, keeping FuncCodeCount in step with the list. Callers advance pc themselves
        /// after each call.
        /// </summary>
        private int AddFuncDefFuncCode(FuncDef fdef, LogicObj mm)
        {
            LogicObj logicObj = new LogicObj();

            logicObj.Copy(mm);
            fdef.FuncCode.Add(logicObj);
            int out1 = (int)fdef.FuncCodeCount;
            fdef.FuncCodeCount++;
            return out1;
        }
        /// <summary>
        /// Registers a callable function in arrayExtFunc and returns its index there, which
        /// AddFuncDefParam and AddFuncDefLVar take to reach it. The count is read before the
        /// append, so it is the new entry's position.
        /// </summary>
        private int AddFuncDef(int Flag, int retgtype, string retvType, string name, FunctionCode functionCode)
        {
            int out1 = this.arrayExtFunc.Count;

            FuncDef funcDef = new FuncDef();

            funcDef.Flag = Flag;
            funcDef.Name = name;
            funcDef.Ret.mGType = retgtype;
            funcDef.Ret.mVType = retvType;
            funcDef.functionCode = (int)functionCode;
            funcDef.Param = new System.Collections.ArrayList();
            this.arrayExtFunc.Add(funcDef);
            return out1;
        }
        /// <summary>
        /// An index past the end of arrayExtFunc is ignored and returns 0, the same value as
        /// success.
        /// </summary>
        private int AddFuncDefParam(int index, string name, int gtype, string vtype)
        {
            if (index >= this.arrayExtFunc.Count)
                return 0;
            return AddFuncDefParam((FuncDef)this.arrayExtFunc[index], name, gtype, vtype);
        }
        /// <summary>
        /// The parameter list only describes the function; a call compares its argument count with
        /// the number of entries here.
        /// </summary>
        private int AddFuncDefParam(FuncDef fdef, string name, int gtype, string vtype)
        {

            ParamMember parmMember = new ParamMember();
            parmMember.mName = name;
            parmMember.mGType = gtype;
            parmMember.mVType = vtype;
            fdef.Param.Add(parmMember);

            return 0;
        }
        /// <summary>
        /// Packs an operand descriptor byte: type in the high nibble, reference mode in the low
        /// one, after clamping a type of 16 or more to 7. Example: MIopmake(7, 1) gives 0x71 and
        /// MIopmake(2, 5) gives 0x25.
        /// </summary>
        private byte MIopmake(byte type1, byte ref_mode)
        {
            if (type1 >= 0x10)
                type1 = 7;

            return (byte)((type1 << 4) + ref_mode);
        }
        /// <summary>
        /// Case labels and array sizes are compiled as conditional expressions; a literal leaves an
        /// immediate on the operand stack, which the callers read and pop.
        /// </summary>
        private int PTNconstantexpression(ExpParseTreeNode myP)
        {
            return PTNconditionalexpression(myP);
        }
        /// <summary>
        /// Compiles an expression for its effect and drops its result entry. The entry object stays
        /// in slot varStack[VarStackCount], which the for loop reads to build its exit test.
        /// </summary>
        private int PTNexpressionstatement(ExpParseTreeNode myP)
        {
            int out1;
            NodeData ptn = myP.d;


            out1 = PTNexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;


            MinusVarStackCount();
            return 0;
        }
        /// <summary>
        /// Child 0 is '{'. count 3 means a single list between the braces, count 4 means
        /// declarations followed by statements; any other shape emits nothing and returns 0.
        /// </summary>
        private int PTNcompoundstatement(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            NodeData ptn = myP.d;
            ptn = ptn.next;

            if (ptn.e_type == ExpParser.PTN_statement_list)
                return PTNstatementlist((ExpParseTreeNode)ptn.e_val);
            else if (ptn.e_type == ExpParser.PTN_declaration_list && myP.count == 3)
                return PTNdeclarationlist((ExpParseTreeNode)ptn.e_val);
            else if (ptn.e_type == ExpParser.PTN_declaration_list && myP.count == 4)
            {
                out1 = PTNdeclarationlist((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                ptn = ptn.next;
                out1 = PTNstatementlist((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;
            }
            return 0;
        }
        /// <summary>
        /// Left-recursive like statement lists. Storage class and type are reset to auto and
        /// unknown before each declaration. A failed declaration still returns 0, so later
        /// declarations are processed and only arrayErrors shows the failure.
        /// </summary>
        private int PTNdeclarationlist(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;

            if (myP.nodetype != ExpParser.PTN_declaration_list)
            {
                DecOpt.storage = CCompiler.mAutoVar;
                DecOpt.typespecifier = -1;
                DecOpt.typequalifier = -1;

                out1 = PTNdeclaration(myP);
                if (out1 < 0)
                {
                    return 0;
                }
                return 0;
            }

            NodeData ptn = myP.d;

            out1 = PTNdeclarationlist((ExpParseTreeNode)ptn.e_val);

            ptn = ptn.next;

            DecOpt.storage = CCompiler.mAutoVar;
            DecOpt.typespecifier = -1;
            DecOpt.typequalifier = -1;

            out1 = PTNdeclaration((ExpParseTreeNode)ptn.e_val);

            if (out1 < 0)
                return 0;


            return 0;
        }
        /// <summary>
        /// The specifiers fill DecOpt, then each declarator registers a variable with them. A node
        /// that is only specifiers declares nothing.
        /// </summary>
        private int PTNdeclaration(ExpParseTreeNode myP)
        {

            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_declaration)
            {
                return PTNdeclarationspecifiers(myP);
            }

            int out1;
            NodeData ptn = myP.d;


            out1 = PTNdeclarationspecifiers((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;

            out1 = PTNinitdeclaratorlist((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            return 0;
        }
        /// <summary>
        /// Walks a chain of storage class, type specifier and qualifier nodes, the head of each
        /// link before the rest. A later specifier of the same kind overwrites the earlier one in
        /// DecOpt.
        /// </summary>
        private int PTNdeclarationspecifiers(ExpParseTreeNode myP)
        {

            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_declaration_specifiers)
            {
                if (myP.nodetype == ExpParser.PTN_storage_class_specifier)
                    return PTNstorageclassspecifier(myP);
                else if (myP.nodetype == ExpParser.PTN_type_specifier)
                    return PTNtypespecifier(myP);
                else if (myP.nodetype == ExpParser.PTN_type_qualifier)
                    return PTNtypequalifier(myP);
                return -1;
            }

            int out1;
            NodeData ptn = myP.d;

            if (ptn.e_type == ExpParser.PTN_storage_class_specifier)
            {
                out1 = PTNstorageclassspecifier((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;
                ptn = ptn.next;

                out1 = PTNdeclarationspecifiers((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;
                return 0;
            }
            else if (ptn.e_type == ExpParser.PTN_type_specifier)
            {
                out1 = PTNtypespecifier((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;
                ptn = ptn.next;
                out1 = PTNdeclarationspecifiers((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;
                return 0;
            }
            else if (ptn.e_type == ExpParser.PTN_type_qualifier)
            {
                out1 = PTNtypequalifier((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                ptn = ptn.next;
                out1 = PTNdeclarationspecifiers((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;
                return 0;
            }

            return 0;
        }
        /// <summary>
        /// Left-recursive list of declarators that share the declaration's specifiers in DecOpt,
        /// compiled in source order.
        /// </summary>
        private int PTNinitdeclaratorlist(ExpParseTreeNode myP)
        {

            if (myP == null)
                return 0;


            int out1;
            if (myP.nodetype != ExpParser.PTN_init_declarator_list)
            {
                out1 = PTNinitdeclarator(myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }
            NodeData ptn;
            ptn = myP.d;

            out1 = PTNinitdeclaratorlist((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;
            ptn = ptn.next;
            out1 = PTNinitdeclarator((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;
            return 0;
        }
        /// <summary>
        /// pointerlevel and arraylevel restart at 0 for each declarator, so in 'int *p, q' only p
        /// is a pointer.
        /// </summary>
        private int PTNinitdeclarator(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_init_declarator)
            {
                ExistInitial = 0;
                DecOpt.pointerlevel = 0;
                DecOpt.arraylevel = 0;

                return PTNdeclarator(myP);
            }

            int out1;
            NodeData ptn = myP.d;
            // With ExistInitial set, Variable_Registration pushes the new variable as the move
            // target; it is cleared as soon as the declarator is done.
            ExistInitial = 1;
            DecOpt.pointerlevel = 0;
            DecOpt.arraylevel = 0;

            out1 = PTNdeclarator((ExpParseTreeNode)ptn.e_val);
            ExistInitial = 0;
            if (out1 < 0)
                return -1;

            ptn = ptn.next;

            // The initializer pushes its value on top of the variable, so at least two entries
            // must be present for the move.
            out1 = PTNinitializer((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0 || VarStackCount <= 1)
                return -1;


            // Assignment Expression initializer
            MIClearInst(Inst);
            Inst.opcode = Opcode.Move;
            // Source is the initializer (top entry), destination the variable below it. Pointer
            // operands use type code 7, IntType, instead of the pointed-to type, as BinaryCodeGen
            // does for '='.
            if (varStack[VarStackCount - 1].pointerlevel > 0)
                Inst.opt1 = MIopmake(7, (byte)varStack[VarStackCount - 1].nBase);
            else
                Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
            Inst.opr1 = varStack[VarStackCount - 1].val;

            if (varStack[VarStackCount - 2].pointerlevel > 0)
                Inst.opt2 = MIopmake(7, (byte)varStack[VarStackCount - 2].nBase);
            else
                Inst.opt2 = MIopmake((byte)varStack[VarStackCount - 2].type, (byte)varStack[VarStackCount - 2].nBase);
            Inst.opr2 = varStack[VarStackCount - 2].val;
            AddFuncDefFuncCode(funcDef, Inst);
            pc++;





            // Drops both entries, so a declaration leaves the operand stack as it found it.
            VarStackCount -= 2;
            return 0;
        }
        /// <summary>
        /// static is kept as mStaticVar; auto and any other accepted specifier become mAutoVar.
        /// typedef, extern and register are reported and make the declaration fail.
        /// </summary>
        private int PTNstorageclassspecifier(ExpParseTreeNode myP)
        {

            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_storage_class_specifier)
                return -1;


            NodeData ptn = myP.d;
            DecOpt.storage = ptn.e_type;

            if (DecOpt.storage == CCompiler.GTYPEDEF)
            {
                AddError(myP, Resource.ErrNotSupportTypedef);
                return -1;
            }
            else if (DecOpt.storage == CCompiler.GEXTERN)
            {
                AddError(myP, Resource.ErrNotSupportExtern);
                return -1;
            }
            else if (DecOpt.storage == CCompiler.GREGISTER)
            {
                AddError(myP, Resource.ErrNotSupportRegister);
                return -1;
            }

            if (DecOpt.storage == CCompiler.GSTATIC)
                DecOpt.storage = CCompiler.mStaticVar;
            else if (DecOpt.storage == CCompiler.GAUTO)
                DecOpt.storage = CCompiler.mAutoVar;
            else
                DecOpt.storage = CCompiler.mAutoVar;
            return 0;
        }
        /// <summary>
        /// A node other than a type specifier here is a struct, union or enum specifier, which is
        /// rejected.
        /// </summary>
        private int PTNtypespecifier(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_type_specifier)
            {
                AddError(myP, Resource.ErrNotSupportStructEnum);
                return -1;
            }



            NodeData ptn = myP.d;

            // short, double, signed and unsigned are reported; on any failure typespecifier is set
            // to -1, which Type2String turns into an empty type name.
            if (ptn.e_type == CCompiler.GSHORT || ptn.e_type == CCompiler.GDOUBLE || ptn.e_type == CCompiler.GSIGNED ||
                ptn.e_type == CCompiler.GUNSIGNED)
            {
                AddError(myP, Resource.ErrTypeSpec);
                DecOpt.typespecifier = -1;
                return -1;

            }

            int otype = getLex2CType(ptn.e_type);
            if (otype == -1)
            {
                AddError(myP, Resource.ErrTypeSpec);
                DecOpt.typespecifier = -1;
                return -1;
            }
            else
                DecOpt.typespecifier = otype;

            return 0;
        }
        /// <summary>
        /// Maps a type keyword token to a type code, or -1 for any other token. GSTEP maps to
        /// SFCStepType and GPOINTER to PointerType.
        /// </summary>
        private int getLex2CType(int type1)
        {
            int tmp = -1;

            if (type1 == CCompiler.GVOID)
                tmp = CCompiler.VoidType;
            else if (type1 == CCompiler.GBIT)
                tmp = CCompiler.BitType;
            else if (type1 == CCompiler.GBYTE)
                tmp = CCompiler.ByteType;
            else if (type1 == CCompiler.GCHAR)
                tmp = CCompiler.CharType;
            else if (type1 == CCompiler.GWORD)
                tmp = CCompiler.WordType;
            else if (type1 == CCompiler.GDWORD)
                tmp = CCompiler.DWordType;
            else if (type1 == CCompiler.GLWORD)
                tmp = CCompiler.LWordType;
            else if (type1 == CCompiler.GINT)
                tmp = CCompiler.IntType;
            else if (type1 == CCompiler.GREAL)
                tmp = CCompiler.RealType;
            else if (type1 == CCompiler.GFLOAT)
                tmp = CCompiler.FloatType;
            else if (type1 == CCompiler.GLONG)
                tmp = CCompiler.LongType;
            else if (type1 == CCompiler.GTIME)
                tmp = CCompiler.TimeType;
            else if (type1 == CCompiler.GSTRING)
                tmp = CCompiler.StringType;
            else if (type1 == CCompiler.GSTEP)
                tmp = CCompiler.SFCStepType;
            else if (type1 == CCompiler.GPOINTER)
                tmp = CCompiler.PointerType;

            return tmp;

        }
        /// <summary>
        /// const and volatile are accepted and have no effect.
        /// </summary>
        private int PTNtypequalifier(ExpParseTreeNode myP)
        {
            return 0;
        }
        /// <summary>
        /// The pointer part raises DecOpt.pointerlevel first, then the direct declarator registers
        /// the name with that level. Ten or more dimensions are reported, but the declarator still
        /// returns 0.
        /// </summary>
        private int PTNdeclarator(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_declarator)
            {
                DecOpt.arraylevel = 0;

                out1 = PTNdirectdeclarator(myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }

            NodeData ptn = myP.d;
            out1 = PTNpointer((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;


            DecOpt.arraylevel = 0;

            out1 = PTNdirectdeclarator((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;
            else if (DecOpt.arraylevel >= CCompiler.Max_Array_Dimension)
            {
                AddError(myP, Resource.ErrExceedMaxDimension + IntToStr(CCompiler.Max_Array_Dimension));
                return 0;
            }
            return 0;
        }
        /// <summary>
        /// For 'int a[3][4]' the tree nests the identifier innermost: recursion reaches it first
        /// and registers a without dimensions, then each bracket on the way out adds one, arrCount
        /// 1 with 3, then arrCount 2 with 4.
        /// </summary>
        private int PTNdirectdeclarator(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;

            NodeData ptn, ptn3;
            if (myP.nodetype == CCompiler.GIDENTIFIER)
            {
                // The identifier node's d.e_val holds the name as bytes.
                String tmp = CommonLib.BytesData.GetString((byte[])myP.d.e_val);
                out1 = Variable_Registration(tmp, myP.linenumber, myP.column);
                return out1;
            }


            if (myP.nodetype == ExpParser.PTN_declarator)
            {
                return PTNdeclarator(myP);
            }

            ptn = myP.d;

            out1 = PTNdirectdeclarator((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn3 = ptn.next;



            // CType's value 40 is the code of '(', so a parameter list marks a function
            // declarator, which is reported.
            if (ptn3.e_type == CCompiler.CType)
            {
                AddError(myP, Resource.ErrNotSupportFunctionPrototype);
                return 0;
            }
            else if (myP.count == 2)
            {
                // count 2 means empty brackets, an array without a size.
                AddError(myP, Resource.ErrNotSupportBlankArray);
                return 0;
            }


            ptn3 = ptn3.next;

            DecOpt.arraylevel++;


            // The size must fold to an immediate; its value is read from the union member matching
            // its type and popped afterwards.
            out1 = PTNconstantexpression((ExpParseTreeNode)ptn3.e_val);
            if (out1 < 0 || VarStackCount < 1)
                return -1;

            int varType = varStack[VarStackCount - 1].type;
            if (varType == CCompiler.BitType)
            {
                AddError(myP, Resource.ErrArrayIndexCannotConditionValue);
                return 0;
            }

            if (varType == CCompiler.ByteType || varType == CCompiler.CharType)
                DecOpt.arrayindex[DecOpt.arraylevel - 1] = (int)varStack[VarStackCount - 1].val.b;
            else if (varType == CCompiler.WordType)
                DecOpt.arrayindex[DecOpt.arraylevel - 1] = (int)varStack[VarStackCount - 1].val.w;
            else if (varType == CCompiler.IntType || varType == CCompiler.DWordType || varType == CCompiler.LWordType)
                DecOpt.arrayindex[DecOpt.arraylevel - 1] = (int)varStack[VarStackCount - 1].val.i;
            else if (varType == CCompiler.LongType || varType == CCompiler.PointerType)
                DecOpt.arrayindex[DecOpt.arraylevel - 1] = (int)varStack[VarStackCount - 1].val.l;
            else
            {
                AddError(myP, Resource.ErrArrayIndexCannotFloatingValue);
                return 0;
            }



            ((TypeMember)this.funcDef.LVar[this.varindex]).arrCount = DecOpt.arraylevel;
            ((TypeMember)this.funcDef.LVar[this.varindex]).arrVal[DecOpt.arraylevel - 1] = DecOpt.arrayindex[DecOpt.arraylevel - 1];

            // mTemp is the VarDef index of the backing global for a static local and -1 otherwise;
            // a static array gets each dimension there too. For an auto local the stored
            // dimensions are what the next AddFuncDefLVar reads to place the following local after
            // all elements.
            int gindex = ((TypeMember)this.funcDef.LVar[this.varindex]).mTemp;
            if (gindex >= 0)
            {
                ((TypeMember)this.VarDef[gindex]).arrCount = DecOpt.arraylevel;
                ((TypeMember)this.VarDef[gindex]).arrVal[DecOpt.arraylevel - 1] = DecOpt.arrayindex[DecOpt.arraylevel - 1];
                // A static array ends after all its elements.
                int elementcount = 1;
                for (int k = 0; k < DecOpt.arraylevel; k++)
                    elementcount *= ((TypeMember)this.VarDef[gindex]).arrVal[k];
                // Example: a static int array of 5 placed at 100 moves nStaticAddr to 100 + 4*5 =
                // 120; AddFuncDefLVar had only moved it past one element, to 104.
                this.nStaticAddr = ((TypeMember)this.VarDef[gindex]).mSAddr + ((TypeMember)this.VarDef[gindex]).mSize * elementcount;
            }


            // Drops the size constant.
            MinusVarStackCount();



            return 0;
        }
        /// <summary>
        /// Adds a local with the type, pointer level and storage in DecOpt. A name already local is
        /// reported, but the existing entry is still used when an initializer follows. With
        /// ExistInitial set, pushes the variable as an operand so the initializer can be moved into
        /// it.
        /// </summary>
        private int Variable_Registration(string vardef, int line, int col)
        {
            int var = 0;
            TypeMember mtemp;

            string tmpname = vardef;

            TypeMember fd = FindFuncDefLVar(this.funcDef, tmpname);

            if (fd == null)
            {
                // During normal declarators arraylevel is still 0 here, since the dimensions are
                // read after the identifier.
                if (DecOpt.arraylevel <= 0)
                    var = AddFuncDefLVar(funcDef, tmpname, 0, DecOpt.pointerlevel, Type2String(DecOpt.typespecifier), DecOpt.storage);
                else
                {

                    var = AddFuncDefLVar(funcDef, tmpname, DecOpt.arrayindex[0], DecOpt.pointerlevel, Type2String(DecOpt.typespecifier), DecOpt.storage);
                }
                // A name that clashes was reported and is not declared.
                if (var < 0)
                    return -1;
                varindex = var;
                mtemp = (TypeMember)funcDef.LVar[var];

            }
            else
            {
                mtemp = fd;
                AddError(Resource.ErrVarAlreadyExist + " [" + tmpname + "]");
            }


            //
            //	setting initial value
            //
            if (ExistInitial == 1)
            {
                // Reuses the slot object if one exists; tsp and name are not set here and keep
                // earlier values.
                if (varStack[VarStackCount] == null)
                    varStack[VarStackCount] = new VarStack();

                varStack[VarStackCount].classify = CCompiler.VSvar;
                varStack[VarStackCount].type = String2Type(mtemp.mVType);
                // mGType holds the declared pointer level.
                varStack[VarStackCount].pointerlevel = mtemp.mGType;
                varStack[VarStackCount].count = mtemp.arrCount;
                for (int i = 0; i < mtemp.arrCount; i++)
                    varStack[VarStackCount].arrval[i] = mtemp.arrVal[i];

                if (mtemp.mFlag == CCompiler.mStaticVar)
                    varStack[VarStackCount].nBase = 3; // var addr
                else
                    varStack[VarStackCount].nBase = 5; // local var addr

                varStack[VarStackCount].val.i = (uint)mtemp.mSAddr;
                varStack[VarStackCount].size = mtemp.mSize;
                varStack[VarStackCount].bigo = mtemp.mFlag;
                varStack[VarStackCount].ptype = FindTypeDef(mtemp.mVType);

                VarStackCount++;
            }

            return 0;
        }





        /// <summary>
        /// Adds a local to entry k of arrayExtFunc, which describes the built-in functions'
        /// parameters. An out-of-range k returns 0, the same as index 0.
        /// </summary>
        private int AddFuncDefLVar(int k, string mName1, int mCount1, int mGType1, string mVType1, int mFlag1)
        {
            if (k >= this.arrayExtFunc.Count)
                return 0;
            return AddFuncDefLVar((FuncDef)this.arrayExtFunc[k], mName1, mCount1, mGType1, mVType1, mFlag1);
        }
        /// <summary>
        /// Appends a local and returns its index, or -1 after reporting a clash with a local,
        /// module variable, constant, type name or reserved word. Auto locals are laid out one
        /// after another: the new one starts where the last auto local before it ends. Example: int
        /// a at 0, char s[10] at 4, then int b at 14.
        /// </summary>
        private int AddFuncDefLVar(FuncDef fdef, string mName1, int mCount1, int mGType1, string mVType1, int mFlag1)
        {
            int i = 0;
            for (; i < fdef.LVar.Count; i++)
                if (((TypeMember)fdef.LVar[i]).mName == mName1)
                {
                    AddError("Variable already Exist in Local vars, varname[" + mName1 + "]");
                    return -1;
                }
            for (i = 0; i < this.VarDef.Count; i++)
                if (((TypeMember)this.VarDef[i]).mName == mName1)
                {
                    AddError("Variable already Exist in Module var, varname[" + mName1 + "]");
                    return -1;
                }

            int index;
            int temp;

            ConstMember cTemp = FindConstDef(mName1);
            if (cTemp != null)
            {
                AddError("Variable already Exist in Const Definition, varname[" + mName1 + "]");
                return -1;
            }
            TypeDef tTemp = FindTypeDef2(mName1);
            if (tTemp != null)
            {
                AddError("Variable already Exist in Type Definition, varname[" + mName1 + "]");
                return -1;
            }



            index = GetReservedWordID(mName1);
            if (index >= 0)
            {
                AddError("Variable is a reserved word, varname[" + mName1 + "]");
                return -1;
            }


            // LVarCount is kept in step with the list.
            index = fdef.LVar.Count;
            fdef.LVar.Add(new TypeMember());
            fdef.LVarCount++;

            ((TypeMember)fdef.LVar[index]).mName = mName1;
            if (mCount1 > 0)
            {
                ((TypeMember)fdef.LVar[index]).arrCount = 1;
                ((TypeMember)fdef.LVar[index]).arrVal[0] = mCount1;
            }
            else
                ((TypeMember)fdef.LVar[index]).arrCount = 0;
            ((TypeMember)fdef.LVar[index]).mGType = mGType1;
            ((TypeMember)fdef.LVar[index]).mVType = mVType1;
            ((TypeMember)fdef.LVar[index]).mFlag = mFlag1;


            // i stays 0 when no earlier auto local exists, so the first one starts at 0.
            i = 0;
            if (index > 0)
            {
                int lastindex = index - 1;
                while (lastindex >= 0)
                {
                    // Static locals are skipped; they take no frame space.
                    if (((TypeMember)fdef.LVar[lastindex]).mFlag == CCompiler.mAutoVar)
                    {
                        // For an array, elementcount becomes element size times every dimension,
                        // the byte length.
                        int elementcount = ((TypeMember)fdef.LVar[lastindex]).mSize;
                        if (((TypeMember)fdef.LVar[lastindex]).arrCount > 0)
                        {
                            for (int k = 0; k < ((TypeMember)fdef.LVar[lastindex]).arrCount; k++)
                                elementcount *= ((TypeMember)fdef.LVar[lastindex]).arrVal[k];
                            i = ((TypeMember)fdef.LVar[lastindex]).mSAddr + elementcount;
                        }
                        else
                            i = ((TypeMember)fdef.LVar[lastindex]).mSAddr + ((TypeMember)fdef.LVar[lastindex]).mSize;

                        if (this.AlignMem == CCompiler.WordAlign)
                        {
                            if (i % CCompiler.WordAlign > 0)
                                i = i + (CCompiler.WordAlign - i % CCompiler.WordAlign);
                        }
                        else if (this.AlignMem == CCompiler.LongAlign)
                        {
                            if (i % CCompiler.LongAlign > 0)
                                i = i + (CCompiler.LongAlign - i % CCompiler.LongAlign);
                        }
                        break;
                    }
                    lastindex--;
                }
            }

            // Parameters take 4 bytes each and are stored as ordinary auto locals from here on.
            if (mFlag1 == CCompiler.mParamVar)
            {
                ((TypeMember)fdef.LVar[index]).mSAddr = i;
                ((TypeMember)fdef.LVar[index]).mSize = 4;
                ((TypeMember)fdef.LVar[index]).mTemp = -1;
                ((TypeMember)fdef.LVar[index]).mFlag = CCompiler.mAutoVar;
            }
            else if (mFlag1 == CCompiler.mAutoVar)
            {
                ((TypeMember)fdef.LVar[index]).mSAddr = i;
                ((TypeMember)fdef.LVar[index]).mSize = ILTypeSize((TypeMember)fdef.LVar[index]);
                ((TypeMember)fdef.LVar[index]).mTemp = -1;
            }
            else if (mFlag1 == CCompiler.mStaticVar)
            {
                // A static local is backed by a global named "__static<n>" at nStaticAddr. mTemp
                // keeps its VarDef index, and the local takes the global's address and size.
                String strTemp = "__static";
                temp = AddVarDef(strTemp + this.StaticCount++, 0, mGType1, mVType1, mFlag1, this.nStaticAddr);
                // nStaticAddr moves past one element here; PTNdirectdeclarator extends it once the
                // dimensions are read.
                this.nStaticAddr += ((TypeMember)this.VarDef[temp]).mSize;
                ((TypeMember)fdef.LVar[index]).mSAddr = ((TypeMember)this.VarDef[temp]).mSAddr;
                ((TypeMember)fdef.LVar[index]).mSize = ((TypeMember)this.VarDef[temp]).mSize;
                ((TypeMember)fdef.LVar[index]).mTemp = temp;
            }

            return index;
        }



        /// <summary>
        /// Adds a module variable at the caller's address nVarAddr and returns its index, or -1
        /// after reporting a name clash. Its size comes from ILTypeSize: 4 for a pointer, otherwise
        /// the size found for its type name. mCount1 above 0 makes a one-dimensional array of that
        /// length.
        /// </summary>
        public int AddVarDef(string mName1, int mCount1, int mGType1, string mVType1, int mFlag1, int nVarAddr)
        {
            int temp;
            int i = 0;
            for (; i < this.VarDef.Count; i++)
                if (((TypeMember)this.VarDef[i]).mName == mName1)
                {
                    AddError("Variable already Exist, varname[" + mName1 + "]");
                    return -1;
                }

            ConstMember cTemp = FindConstDef(mName1);
            if (cTemp != null)
            {
                AddError("Variable already Exist in Const Definition, varname[" + mName1 + "]");
                return -1;
            }
            TypeDef tTemp = FindTypeDef2(mName1);
            if (tTemp != null)
            {
                AddError("Variable already Exist in Type Definition, varname[" + mName1 + "]");
                return -1;
            }


            int index = GetReservedWordID(mName1);
            if (index >= 0)
            {
                AddError("Variable is a reserved word, varname[" + mName1 + "]");
                return -1;
            }

            index = this.VarDef.Count;
            this.VarDef.Add(new TypeMember());

            ((TypeMember)this.VarDef[index]).mName = mName1;
            if (mCount1 > 0)
            {
                ((TypeMember)this.VarDef[index]).arrCount = 1;
                ((TypeMember)this.VarDef[index]).arrVal[0] = mCount1;
            }
            else
                ((TypeMember)this.VarDef[index]).arrCount = 0;

            ((TypeMember)this.VarDef[index]).mGType = mGType1;
            ((TypeMember)this.VarDef[index]).mVType = mVType1;
            ((TypeMember)this.VarDef[index]).mFlag = mFlag1;
            ((TypeMember)this.VarDef[index]).mSAddr = 0;

            //
            //	memory allocating
            //
            if (index > 0)
            {
                int elementcount = ((TypeMember)this.VarDef[index - 1]).mSize;
                if (((TypeMember)this.VarDef[index - 1]).arrCount > 0)
                {
                    for (int k = 0; k < ((TypeMember)this.VarDef[index - 1]).arrCount; k++)
                        elementcount *= ((TypeMember)this.VarDef[index - 1]).arrVal[k];
                    temp = elementcount;
                }
                else
                    temp = ((TypeMember)this.VarDef[index - 1]).mSize;
                temp = ((TypeMember)this.VarDef[index - 1]).mSAddr + temp;

                if (this.AlignMem == CCompiler.WordAlign)
                {
                    if (temp % CCompiler.WordAlign > 0)
                        temp = temp + (CCompiler.WordAlign - temp % CCompiler.WordAlign);
                }
                else if (this.AlignMem == CCompiler.LongAlign)
                {
                    if (temp % CCompiler.LongAlign > 0)
                        temp = temp + (CCompiler.LongAlign - temp % CCompiler.LongAlign);
                }
            }

            ((TypeMember)this.VarDef[index]).mSAddr = nVarAddr;
            ((TypeMember)this.VarDef[index]).mSize = ILTypeSize((TypeMember)this.VarDef[index]);

            return index;
        }

        /// <summary>
        /// Element size of a member: the pointer size, 4, when mGType marks a pointer, else SizeOF
        /// of its type name, which is -1 for a name with no type entry.
        /// </summary>
        private int ILTypeSize(TypeMember ptm)
        {
            int t = 0;
            int tmp = 0;

            if (ptm.mGType > 0)
            {
                t = TypeSize(CCompiler.PointerType);
            }
            else
            {
                t = SizeOF(ptm.mVType);
            }
            return t;
        }

        /// <summary>
        /// Byte size of a type code; -1 for codes not listed, such as SFCStepType.
        /// </summary>
        private int TypeSize(int type1)
        {
            int t;
            if (type1 == CCompiler.VoidType)
                t = 0;
            else if (type1 == CCompiler.BitType)
                t = 1;
            else if (type1 == CCompiler.ByteType)
                t = 1;
            else if (type1 == CCompiler.CharType)
                t = 1;
            else if (type1 == CCompiler.WordType)
                t = 2;
            else if (type1 == CCompiler.DWordType)
                t = 4;
            else if (type1 == CCompiler.LWordType)
                t = 4;
            else if (type1 == CCompiler.IntType)
                t = 4;
            else if (type1 == CCompiler.RealType)
                t = 4;
            else if (type1 == CCompiler.FloatType)
                t = 4;
            else if (type1 == CCompiler.LongType)
                t = 4;
            else if (type1 == CCompiler.TimeType)
                t = 4;
            else if (type1 == CCompiler.DoubleType)
                t = 8;
            else if (type1 == CCompiler.StringType)
                t = 4;
            else if (type1 == CCompiler.PointerType)
                t = 4;
            else
                t = -1;
            return t;
        }

        /// <summary>
        /// A type name that matches a constant takes the constant's value as its size; otherwise
        /// the named type's size from arrayTypeDef is used.
        /// </summary>
        private int SizeOF(string t1)
        {
            int t;
            String tmp = GetConstDefVal(t1);
            if (tmp == "")
                t = GetTypeDefSize(t1);
            else
                t = int.Parse(tmp);
            return t;
        }

        private String GetConstDefVal(string mName1)
        {
            for (int i = 0; i <= this.ConstDef.Count - 1; i++)
                if (((ConstMember)this.ConstDef[i]).mName == mName1)
                {
                    return ((ConstMember)this.ConstDef[i]).mVal;
                }
            return "";
        }

        /// <summary>
        /// Built-in type names are compared in lower case, other names exactly; -1 when absent.
        /// Example: 'INT' finds 'int' with size 4.
        /// </summary>
        private int GetTypeDefSize(string mName1)
        {
            for (int i = 0; i <= this.arrayTypeDef.Count - 1; i++)
                if (((TypeDef)this.arrayTypeDef[i]).Name == String2TypeString(mName1))
                {
                    return ((TypeDef)this.arrayTypeDef[i]).size;
                }
            return -1;
        }
        private TypeMember FindFuncDefLVar(int funcindex, string varname)
        {
            FuncDef fdef = (FuncDef)this.arrayFuncDef[funcindex];
            return FindFuncDefLVar(fdef, varname);
        }
        /// <summary>
        /// Searches the function's locals by exact name; a null fdef counts as not found.
        /// </summary>
        private TypeMember FindFuncDefLVar(FuncDef fdef, string varname)
        {
            if (fdef == null)
            {
                this.found = false;
                return null;
            }
            for (int i = 0; i <= fdef.LVar.Count - 1; i++)
            {
                if (((TypeMember)fdef.LVar[i]).mName == varname)
                {
                    this.found = true;
                    return (TypeMember)fdef.LVar[i];
                }
            }
            this.found = false;
            return null;
        }
        /// <summary>
        /// Looks up a type, matching built-in names case-insensitively. VarStack.ptype holds the
        /// result, and member access and pointer stepping require it to be non-null.
        /// </summary>
        private TypeDef FindTypeDef(string mname)
        {
            for (int i = 0; i <= this.arrayTypeDef.Count - 1; i++)
            {
                if (((TypeDef)this.arrayTypeDef[i]).Name == String2TypeString(mname))
                {
                    this.found = true;
                    return (TypeDef)this.arrayTypeDef[i];
                }
            }
            this.found = false;
            return null;
        }

        /// <summary>
        /// Maps a type name in any case to a type code, accepting aliases such as 'integer',
        /// 'boolean' and 'single'; -1 for any other name, including user-defined types.
        /// </summary>
        private int String2Type(string ss)
        {
            int tmp;
            string s2 = ss.ToLower();
            if (s2 == "void")
                tmp = CCompiler.VoidType;
            else if (s2 == "bool" || s2 == "boolean")
                tmp = CCompiler.BitType;
            else if (s2 == "bit")
                tmp = CCompiler.BitType;
            else if (s2 == "byte")
                tmp = CCompiler.ByteType;
            else if (s2 == "char")
                tmp = CCompiler.CharType;
            else if (s2 == "word")
                tmp = CCompiler.WordType;
            else if (s2 == "dword")
                tmp = CCompiler.DWordType;
            else if (s2 == "lword")
                tmp = CCompiler.LWordType;
            else if (s2 == "int" || s2 == "integer")
                tmp = CCompiler.IntType;
            else if (s2 == "single" || s2 == "real")
                tmp = CCompiler.RealType;
            else if (s2 == "float")
                tmp = CCompiler.FloatType;
            else if (s2 == "long")
                tmp = CCompiler.LongType;
            else if (s2 == "time")
                tmp = CCompiler.TimeType;
            else if (s2 == "double")
                tmp = CCompiler.DoubleType;
            else if (s2 == "string")
                tmp = CCompiler.StringType;
            else if (s2 == "pointer")
                tmp = CCompiler.PointerType;
            else if (s2 == "step")
                tmp = CCompiler.SFCStepType;
            else
                tmp = -1;

            return tmp;


        }

        /// <summary>
        /// Lower-cases only the built-in type names listed, leaving other names, such as user type
        /// names, as written.
        /// </summary>
        private string String2TypeString(string ss)
        {
            string ss2 = ss.ToLower();
            if (ss2 == "void" || ss2 == "bit" || ss2 == "byte" || ss2 == "char" || ss2 == "word" ||
               ss2 == "dword" || ss2 == "lword" || ss2 == "int" || ss2 == "real" || ss2 == "float" ||
               ss2 == "long" || ss2 == "time" || ss2 == "double" || ss2 == "any" || ss2 == "string" || ss2 == "pointer")
                return ss2;
            else
                return ss;
        }
        /// <summary>
        /// Inverse of String2Type for declared types; SFCStepType gives 'STEP' and an unknown code
        /// an empty string.
        /// </summary>
        public string Type2String(int type1)
        {
            string tmp;
            if (type1 == CCompiler.VoidType)
                tmp = "void";
            else if (type1 == CCompiler.BitType)
                tmp = "bit";
            else if (type1 == CCompiler.ByteType)
                tmp = "byte";
            else if (type1 == CCompiler.CharType)
                tmp = "char";
            else if (type1 == CCompiler.WordType)
                tmp = "word";
            else if (type1 == CCompiler.DWordType)
                tmp = "dword";
            else if (type1 == CCompiler.LWordType)
                tmp = "lword";
            else if (type1 == CCompiler.IntType)
                tmp = "int";
            else if (type1 == CCompiler.RealType)
                tmp = "real";
            else if (type1 == CCompiler.FloatType)
                tmp = "float";
            else if (type1 == CCompiler.LongType)
                tmp = "long";
            else if (type1 == CCompiler.TimeType)
                tmp = "time";
            else if (type1 == CCompiler.DoubleType)
                tmp = "double";
            else if (type1 == CCompiler.StringType)
                tmp = "string";
            else if (type1 == CCompiler.SFCStepType)
                tmp = "STEP";
            else if (type1 == CCompiler.PointerType)
                tmp = "pointer";
            else tmp = "";
            return tmp;

        }
        /// <summary>
        /// Returns the id of a reserved word, compared case-sensitively, or -1 for any other name.
        /// </summary>
        private int GetReservedWordID(string name)
        {
            if (name == "else")
                return CCompiler.ElseWordType;
            else if (name == "for")
                return CCompiler.ForWordType;
            else if (name == "do")
                return CCompiler.DoWordType;
            else if (name == "while")
                return CCompiler.WhileWordType;
            else if (name == "goto")
                return CCompiler.GotoWordType;
            else if (name == "switch")
                return CCompiler.SwitchWordType;
            else if (name == "sizeof")
                return CCompiler.SizeofWordType;
            else if (name == "default")
                return CCompiler.DefaultWordType;
            else if (name == "return")
                return CCompiler.ReturnWordType;
            else if (name == "case")
                return CCompiler.CaseWordType;
            else if (name == "break")
                return CCompiler.BreakWordType;
            else if (name == "continue")
                return CCompiler.ContinueWordType;
            else if (name == "if")
                return CCompiler.IfWordType;
            else if (name == "extern")
                return CCompiler.ExternWordType;
            else if (name == "register")
                return CCompiler.RegisterWordType;
            else if (name == "typedef")
                return CCompiler.TypedefWordType;
            else if (name == "struct")
                return CCompiler.StructWordType;
            else if (name == "union")
                return CCompiler.UnionWordType;
            else if (name == "entry")
                return CCompiler.EntryWordType;
            else if (name == "auto")
                return CCompiler.AutoWordType;
            else if (name == "short")
                return CCompiler.ShortWordType;
            else if (name == "unsigned")
                return CCompiler.UnsignedWordType;
            else if (name == "static")
                return CCompiler.StaticWordType;
            else
                return -1;


        }

        private TypeMember FindTypeDefMem(TypeDef t, string mname)
        {
            for (int i = 0; i < t.memCount; i++)
            {
                if (((TypeMember)t.mem[i]).mName == mname)
                {
                    this.found = true;
                    return (TypeMember)t.mem[i];
                }
            }
            this.found = false;
            return null;
        }
        /// <summary>
        /// Exact-name type search, used by the name-clash checks when variables are added.
        /// </summary>
        private TypeDef FindTypeDef2(string mname)
        {
            for (int i = 0; i <= this.arrayTypeDef.Count - 1; i++)
            {
                if (((TypeDef)this.arrayTypeDef[i]).Name == mname)
                {
                    this.found = true;
                    return (TypeDef)this.arrayTypeDef[i];
                }
            }
            this.found = false;
            return null;
        }
        /// <summary>
        /// Each '*' adds one pointer level: count 1 is a lone '*', count 2 a '*' followed by
        /// another pointer node. A qualifier after '*' is reported.
        /// </summary>
        private int PTNpointer(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_pointer)
            {
                AddError(myP, "PTNpointer nodetype error ");
                return -1;
            }

            if (myP.count == 1)
            {
                DecOpt.pointerlevel++;
                return 0;
            }

            NodeData ptn;
            ptn = myP.d;
            ptn = ptn.next;
            if (myP.count == 2 && ptn.e_type == ExpParser.PTN_pointer)
            {
                DecOpt.pointerlevel++;
                int out2 = PTNpointer((ExpParseTreeNode)ptn.e_val);
                if (out2 < 0)
                    return -1;
                return 0;
            }

            AddError(myP, "PTNpointer, Not supported type_qualifier  ");
            return -1;
        }
        /// <summary>
        /// Only a single-expression initializer is compiled; a braced list arrives as an
        /// initializer node and is reported.
        /// </summary>
        private int PTNinitializer(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_initializer)
            {
                int out1 = PTNassignmentexpression(myP);

                if (out1 < 0)
                    return -1;
                return 0;
            }

            AddError(myP, "PTNinitializer, Not supported array initializer ");
            return -1;
        }
        /// <summary>
        /// Struct and union declarations emit nothing here; these return 0.
        /// </summary>
        private int PTNstructorunionspecifier(ExpParseTreeNode myP)
        {
            return 0;
        }
        private int PTNstructorunion(ExpParseTreeNode myP)
        {
            return 0;
        }
        private int PTNstructdeclarationlist(ExpParseTreeNode myP)
        {
            return 0;
        }
        /// <summary>
        /// Compiles if, if-else and switch. Forward branches are emitted with target 0 and patched
        /// once the code they skip exists, indexing FuncCode by the saved pc minus startLinePos.
        /// Each if body raises StatementLevel, so a break inside it does not close the enclosing
        /// case.
        /// </summary>
        private int PTNselectionstatement(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            NodeData ptn;
            ptn = myP.d;

            // count below 4 is 'if ( expr ) statement' without an else.
            if (ptn.e_type == CCompiler.GIF && myP.count < 4)
            {
                ptn = ptn.next;
                out1 = PTNexpression((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                // t3 is the BRF's address, saved before it is emitted.
                int t3 = this.pc;
                MIClearInst(Inst);
                Inst.opcode = Opcode.BRF;
                Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
                Inst.opr1 = varStack[VarStackCount - 1].val;
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                // Pops the condition; the BRF has already read its operand.
                MinusVarStackCount(1);

                ptn = ptn.next;
                StatementLevel++;
                out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
                StatementLevel--;

                if (out1 < 0)
                    return -1;

                ((LogicObj)funcDef.FuncCode[t3 - this.startLinePos]).opr2.i = (uint)pc;
            }
            else if (ptn.e_type == CCompiler.GIF && !(myP.count < 4))
            {
                ptn = ptn.next;
                out1 = PTNexpression((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                // Example with the condition ending at 100: BRF at 101 (t5), then-part 102 to 104,
                // BR at 105 (t6). The BRF is patched to 106, the start of the else-part, and after
                // an else-part of two instructions the BR is patched to 108.
                int t5 = this.pc;
                MIClearInst(Inst);
                Inst.opcode = Opcode.BRF;
                Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
                Inst.opr1 = varStack[VarStackCount - 1].val;
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
                MinusVarStackCount(1);

                ptn = ptn.next;
                StatementLevel++;
                out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                int t6 = this.pc;
                MIClearInst(Inst);
                Inst.opcode = Opcode.BR;
                Inst.opt1 = MIopmake(7, 1);
                Inst.opr1.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;


                ((LogicObj)funcDef.FuncCode[t5 - this.startLinePos]).opr2.i = (uint)this.pc;

                // Skips the 'else' token to reach its statement.
                ptn = ptn.next;
                ptn = ptn.next;

                out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
                StatementLevel--;

                if (out1 < 0)
                    return -1;

                ((LogicObj)funcDef.FuncCode[t6 - this.startLinePos]).opr1.i = (uint)pc;
            }
            else if (ptn.e_type == CCompiler.GSWITCH)
            {
                ptn = ptn.next;
                // The switch value stays on the operand stack through the whole body so each case
                // label can compare against it, and is popped after the body.
                out1 = PTNexpression((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                // Frame marker for this switch; the break unwinding below stops at it.
                breakCase[this.breakcount] = CCompiler.GSWITCH;
                breakStack[this.breakcount] = -1;
                this.breakcount++;

                ptn = ptn.next;

                // Saves the outer break kind and if depth; a switch inside an if body starts its
                // own case scope at StatementLevel 0.
                int tmpBreakCase = this.currentBreakCase;
                int tmpStatementLevel = this.StatementLevel;
                this.currentBreakCase = CCompiler.GSWITCH;
                this.StatementLevel = 0;
                out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;
                MinusVarStackCount(1);
                // At the end, case tests still pending, such as that of the last case when it has
                // no break, jump here. Then breaks recorded under this switch are patched to here,
                // down to the frame marker, which is popped too.
                if (breakcount > 0)
                {
                    for (int i = breakcount - 1; i >= 0; i--)
                    {
                        if (!(breakCase[i] == CCompiler.GCASE))
                            break;

                        ((LogicObj)funcDef.FuncCode[breakStack[i] - this.startLinePos]).opr2.i = (uint)this.pc;
                        breakcount--;
                    }
                    for (int i = breakcount - 1; i >= 0; i--)
                    {
                        if (!(breakCase[i] == CCompiler.GSWITCH))
                            break;
                        if (!(breakStack[i] == -1))
                        {
                            ((LogicObj)funcDef.FuncCode[breakStack[i] - this.startLinePos]).opr1.i = (uint)this.pc;
                            breakcount--;
                            continue;
                        }
                        breakcount--;
                        break;
                    }
                }
                this.currentBreakCase = tmpBreakCase;
                this.StatementLevel = tmpStatementLevel;
            }
            else
                return 0;
            return 0;
        }
        /// <summary>
        /// Comma expression: left part, then right part. Nothing is popped between them, so 'a, b'
        /// leaves two entries and callers use the top one, b's. A node that is not a comma
        /// expression is an assignment expression.
        /// </summary>
        private int PTNexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_expression)
            {
                return PTNassignmentexpression(myP);
            }

            int out1;
            NodeData ptn;
            ptn = myP.d;
            out1 = PTNexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;


            ptn = ptn.next;
            out1 = PTNassignmentexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
            {
                return -1;
            }



            return 0;
        }
        /// <summary>
        /// Compiles while, do and for loops. Each pushes a frame marker on the break stack and, for
        /// do and for, on forcontinueStack, saves currentBreakCase and currentContinuePC, and
        /// restores them at the end after patching its pending breaks to the loop exit.
        /// </summary>
        private int PTNiterationstatement(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            NodeData ptn;
            ptn = myP.d;
            if (ptn.e_type == CCompiler.GWHILE)
            {
                int tmpBreakCase = this.currentBreakCase;
                int tmpContinuePC = this.currentContinuePC;

                this.currentBreakCase = CCompiler.GWHILE;
                // continue in a while goes straight to the condition, which starts at this pc.
                this.currentContinuePC = this.pc;
                breakCase[this.breakcount] = CCompiler.GWHILE;
                breakStack[this.breakcount] = -1;
                this.breakcount++;

                // t3 is the start of the condition, the target of the back branch.
                int t3 = this.pc;
                ptn = ptn.next;
                out1 = PTNexpression((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                int t4 = this.pc;
                MIClearInst(Inst);
                Inst.opcode = Opcode.BRF;
                Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
                Inst.opr1 = varStack[VarStackCount - 1].val;
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
                MinusVarStackCount(1);

                ptn = ptn.next;
                out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;
                // Back branch to the condition after the body.
                MIClearInst(Inst);
                Inst.opcode = Opcode.BR;
                Inst.opt1 = MIopmake(7, 1);
                Inst.opr1.i = (uint)t3;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                ((LogicObj)funcDef.FuncCode[t4 - this.startLinePos]).opr2.i = (uint)this.pc;
                // Pops this loop's breaks, patching each to the exit, then its marker. The scan
                // stops at the first entry of another kind, such as a case test still open in an
                // enclosing switch. Example: condition 200 to 201, BRF at 202, body 203 to 205, BR
                // 200 at 206; the BRF and the breaks target 207.
                if (this.breakcount > 0)
                {
                    for (int i = this.breakcount - 1; i >= 0; i--)
                    {
                        if (!(breakCase[i] == CCompiler.GWHILE))
                        {
                            break;
                        }
                        if (!(breakStack[i] == -1))
                        {
                            ((LogicObj)funcDef.FuncCode[breakStack[i] - this.startLinePos]).opr1.i = (uint)this.pc;
                            this.breakcount--;
                        }
                        else
                        {
                            this.breakcount--;
                            break;
                        }
                    }
                }
                this.currentBreakCase = tmpBreakCase;
                this.currentContinuePC = tmpContinuePC;
                return 0;
            }
            else if (ptn.e_type == CCompiler.GDO)
            {
                int tmpBreakCase = this.currentBreakCase;
                int tmpContinuePC = this.currentContinuePC;

                this.currentBreakCase = CCompiler.GDO;
                // Provisional continue target, the start of the body; continues here are also
                // recorded and repatched to the condition below.
                this.currentContinuePC = this.pc;
                breakCase[this.breakcount] = CCompiler.GDO;
                breakStack[this.breakcount] = -1;
                this.breakcount++;
                // Frame marker for this loop's continue branches.
                forcontinueStack[this.forcontinuecount] = -1;
                this.forcontinuecount++;

                int t9 = this.pc;
                ptn = ptn.next;
                out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                // continue branches recorded in the body go to the condition, which starts here.
                for (this.forcontinuecount--; forcontinueStack[this.forcontinuecount] != -1; this.forcontinuecount--)
                    ((LogicObj)funcDef.FuncCode[forcontinueStack[this.forcontinuecount] - this.startLinePos]).opr1.i = (uint)this.pc;


                ptn = ptn.next;
                out1 = PTNexpression((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                // BRT jumps back to the body while the condition holds; falling through leaves the
                // loop.
                MIClearInst(Inst);
                Inst.opcode = Opcode.BRT;
                Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
                Inst.opr1 = varStack[VarStackCount - 1].val;
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = (uint)t9;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                MinusVarStackCount(1);
                // Same break unwinding as the while loop, with the exit just after the BRT.
                if (breakcount > 0)
                {
                    for (int i = breakcount - 1; i >= 0; i--)
                    {
                        if (!(breakCase[i] == CCompiler.GDO))
                        {
                            break;
                        }
                        if (!(breakStack[i] == -1))
                        {
                            ((LogicObj)funcDef.FuncCode[breakStack[i] - this.startLinePos]).opr1.i = (uint)this.pc;
                            this.breakcount--;
                        }
                        else
                        {
                            this.breakcount--;
                            break;
                        }
                    }
                }

                this.currentBreakCase = tmpBreakCase;
                this.currentContinuePC = tmpContinuePC;
                return 0;
            }
            else if (ptn.e_type == CCompiler.GFOR)
            {
                int tmpBreakCase = this.currentBreakCase;
                int tmpContinuePC = this.currentContinuePC;

                // currentContinuePC is set only after the init code, to the start of the
                // condition.
                this.currentBreakCase = CCompiler.GFOR;
                breakCase[this.breakcount] = CCompiler.GFOR;
                breakStack[this.breakcount] = -1;
                this.breakcount++;
                forcontinueStack[this.forcontinuecount] = -1;
                this.forcontinuecount++;
                // for (a ; b ; c) d


                ptn = ptn.next; // move 'a'

                // An absent init, condition, step or body has a null e_val and emits nothing.
                if (ptn.e_val != null)
                {
                    out1 = PTNexpressionstatement((ExpParseTreeNode)ptn.e_val);
                    if (out1 < 0)
                        return -1;
                }

                currentContinuePC = pc;

                // Start of the condition: target of the back branch and, without a step, of
                // continue.
                int tmpContinueStatementPC = pc;
                ptn = ptn.next;
                if (ptn.e_val != null)
                {
                    // PTNexpressionstatement pops the condition's entry, which stays in slot
                    // varStack[VarStackCount]; the BRF below reads it from there.
                    out1 = PTNexpressionstatement((ExpParseTreeNode)ptn.e_val);
                    if (out1 < 0)
                        return -1;
                }

                int pc2 = pc;
                // A BRF is emitted only when the condition produced instructions; pc2 is its
                // address, patched to the exit after the back branch.
                if (tmpContinueStatementPC < pc2)
                {
                    MIClearInst(Inst);
                    Inst.opcode = Opcode.BRF;
                    Inst.opt1 = MIopmake((byte)varStack[VarStackCount].type, (byte)varStack[VarStackCount].nBase);
                    Inst.opr1 = varStack[VarStackCount].val;
                    Inst.opt2 = MIopmake(7, 1);
                    Inst.opr2.i = 0;

                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                }

                int t12, pc3;
                // count above 4 means a step expression: the body is compiled first, then the step
                // at pc3, since the step runs after each pass. The step's operand entries are
                // discarded by restoring VarStackCount.
                if (myP.count > 4)
                {
                    NodeData ptn2 = ptn.next;
                    ptn = ptn2.next;
                    out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
                    if (out1 < 0)
                        return -1;


                    t12 = VarStackCount;
                    pc3 = this.pc;
                    if (ptn2.e_val != null)
                    {
                        out1 = PTNexpression((ExpParseTreeNode)ptn2.e_val);
                        if (out1 < 0)
                            return -1;
                    }
                    VarStackCount = t12;
                }
                else
                {
                    // No step: pc3 stays 0, which tells the continue patch below to keep the
                    // condition as target.
                    pc3 = 0;

                    ptn = ptn.next;
                    if (ptn.e_val != null)
                    {
                        out1 = PTNstatement((ExpParseTreeNode)ptn.e_val);
                        if (out1 < 0)
                            return -1;
                    }
                }

                // Back branch to the condition.
                MIClearInst(Inst);
                Inst.opcode = Opcode.BR;
                Inst.opt1 = MIopmake(7, 1);
                Inst.opr1.i = (uint)tmpContinueStatementPC;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;


                if (tmpContinueStatementPC < pc2)
                    ((LogicObj)funcDef.FuncCode[pc2 - this.startLinePos]).opr2.i = (uint)pc;

                // Pops this loop's continues down to its marker, pointing each at the step when
                // there is one. Example: marker at index 2, one continue at 3, count 4: count goes
                // to 3, index 3 is patched, count goes to 2, the marker stops the loop, and slot 2
                // is free again.
                if (this.forcontinuecount > 1)
                {
                    this.forcontinuecount--;
                    while (forcontinueStack[this.forcontinuecount] != -1 && this.forcontinuecount > 0)
                    {
                        if (pc3 != 0)
                        {
                            ((LogicObj)funcDef.FuncCode[forcontinueStack[this.forcontinuecount] - this.startLinePos]).opr1.i = (uint)pc3;
                        }
                        this.forcontinuecount--;
                    }
                }


                // Same break unwinding as the other loops, with the exit just after the back
                // branch.
                if (breakcount > 0)
                {
                    for (int i = breakcount - 1; i >= 0; i--)
                    {
                        if (!(breakCase[i] == CCompiler.GFOR))
                        {
                            break;
                        }
                        if (!(breakStack[i] == -1))
                        {
                            ((LogicObj)funcDef.FuncCode[breakStack[i] - this.startLinePos]).opr1.i = (uint)pc;
                            this.breakcount--;
                        }
                        else
                        {
                            this.breakcount--;
                            break;
                        }
                    }
                }

                this.currentBreakCase = tmpBreakCase;
                this.currentContinuePC = tmpContinuePC;

                return 0;
            }
            else
                return 0;
        }
        /// <summary>
        /// goto is rejected. continue, break and return emit their branches or the return sequence
        /// directly; break and continue rely on the stacks set up by the enclosing loop or switch.
        /// </summary>
        private int PTNjumpstatement(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            NodeData ptn = myP.d;
            if (ptn.e_type == CCompiler.GGOTO)
            {
                AddError(myP, "Not supported 'goto' statement  ");
                return -1;
            }
            // Inside a for or do loop, also from a switch in it, the branch pc is recorded so the
            // loop can patch it to the step code or the condition. Elsewhere it jumps directly to
            // currentContinuePC.
            if (ptn.e_type == CCompiler.GCONTINUE)
            {
                int loopCase = this.currentBreakCase;
                // Inside a switch, the walk down the break stack skips switch and case entries to
                // find the kind of the loop around the switch.
                for (int i = this.breakcount - 1; i >= 0 && loopCase == CCompiler.GSWITCH; i--)
                    if (breakCase[i] != CCompiler.GSWITCH && breakCase[i] != CCompiler.GCASE) loopCase = breakCase[i];
                if (loopCase == CCompiler.GFOR || loopCase == CCompiler.GDO)
                {
                    forcontinueStack[this.forcontinuecount] = pc;
                    this.forcontinuecount++;
                }

                MIClearInst(Inst);
                Inst.opcode = Opcode.BR;
                Inst.opt1 = MIopmake(7, 1);
                Inst.opr1.i = (uint)this.currentContinuePC;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
                return 0;
            }
            // The break branch is emitted with target 0. Any GCASE branches directly below it are
            // patched to just after the break, so the next case test is reached, unless the break
            // sits in an if of the case body: the case's own break does that, and this break goes
            // beneath those open case tests. The break is then recorded under the enclosing
            // construct, which patches it to its exit.
            if (ptn.e_type == CCompiler.GBREAK)
            {

                MIClearInst(Inst);
                Inst.opcode = Opcode.BR;
                Inst.opt1 = MIopmake(7, 1);
                Inst.opr1.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                for (int i = this.breakcount - 1; i >= 0 && this.StatementLevel == 0; i--)
                {
                    if (!(breakCase[i] == CCompiler.GCASE))
                    {
                        break;
                    }

                    ((LogicObj)funcDef.FuncCode[breakStack[i] - this.startLinePos]).opr2.i = (uint)this.pc;
                    this.breakcount--;
                }
                int nPos = this.breakcount;
                // Example: a break in an if of a case body, with the case test at index 4 and
                // breakcount 5: the case entry moves to index 5 and the break goes in at 4, so the
                // case's own break later finds the test on top.
                for (; this.StatementLevel > 0 && nPos > 0 && breakCase[nPos - 1] == CCompiler.GCASE; nPos--)
                {
                    breakCase[nPos] = breakCase[nPos - 1];
                    breakStack[nPos] = breakStack[nPos - 1];
                }
                breakCase[nPos] = this.currentBreakCase;
                breakStack[nPos] = this.pc - 1;
                this.breakcount++;
                return 0;
            }

            // A bare return writes the same Sub, Pop and Return as InputReturnAsmCode, inline.
            if (ptn.e_type == CCompiler.GRETURN && myP.count < 2)
            {
                MIClearInst(Inst);
                Inst.opcode = Opcode.Sub;
                Inst.opt1 = MIopmake(2, 2);
                Inst.opr1.b = 2;
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = Stack_Element_Size;
                Inst.opt3 = MIopmake(2, 2);
                Inst.opr3.b = 1;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                MIClearInst(Inst);
                Inst.opcode = Opcode.Pop;
                Inst.opt1 = MIopmake(2, 2);
                Inst.opr1.b = 2;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                MIClearInst(Inst);
                Inst.opcode = Opcode.Return;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
                return 0;
            }
            else if (ptn.e_type == CCompiler.GRETURN && !(myP.count < 2))
            {
                // The value is moved, with type 7 and mode 3 (the mode used for module variables),
                // to the address of __retvar, where a caller reads it after the call;
                // CreateDefaultVariable must have added that variable.
                ptn = ptn.next;
                out1 = PTNexpression((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                MIClearInst(Inst);
                Inst.opcode = Opcode.Move;
                Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
                Inst.opr1 = varStack[VarStackCount - 1].val;
                Inst.opt2 = MIopmake(7, 3);
                TypeMember TempTypeMember = FindVarDef("__retvar");
                Inst.opr2.i = (byte)TempTypeMember.mSAddr;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                MinusVarStackCount(1);

                MIClearInst(Inst);
                Inst.opcode = Opcode.Sub;
                Inst.opt1 = MIopmake(2, 2);
                Inst.opr1.b = 2;
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = Stack_Element_Size;
                Inst.opt3 = MIopmake(2, 2);
                Inst.opr3.b = 1;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                MIClearInst(Inst);
                Inst.opcode = Opcode.Pop;
                Inst.opt1 = MIopmake(2, 2);
                Inst.opr1.b = 2;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                MIClearInst(Inst);
                Inst.opcode = Opcode.Return;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
                return 0;
            }
            else
                return 0;
        }
        /// <summary>
        /// Exact-name search of module variables, including __retvar.
        /// </summary>
        private TypeMember FindVarDef(string mname)
        {
            for (int i = 0; i <= this.VarDef.Count - 1; i++)
            {
                if (((TypeMember)this.VarDef[i]).mName == mname)
                {
                    this.found = true;
                    return (TypeMember)this.VarDef[i];
                }
            }
            this.found = false;
            return null;
        }

        /// <summary>
        /// Pushes one operand. A name that is not a constant is pushed unresolved, so the caller
        /// decides whether it is a variable, a function or a member name; a constant name is
        /// replaced by its value. Anything else that is not a literal is compiled as an expression,
        /// such as a parenthesized one.
        /// </summary>
        private int PTNprimaryexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            NodeData ptn = myP.d;
            int out1;
            if (myP.nodetype == CCompiler.GIDENTIFIER)
            {
                String tmp = CommonLib.BytesData.GetString((byte[])ptn.e_val);
                ConstMember cTemp = FindConstDef(tmp);

                if (cTemp == null)
                    AddVarStack(CCompiler.VSidentifier, tmp, CCompiler.IntType, 0, null);
                else
                {
                    if (GetConstantValue(cTemp.mVal) == -1)
                    {
                        AddError(myP, "Constant definition error ");
                        return -1;
                    }
                }
                return 0;
            }

            if (myP.nodetype == CCompiler.GCONSTANT)
            {
                String tmp = CommonLib.BytesData.GetString((byte[])ptn.e_val);
                if (GetConstantValue(tmp) == -1)
                {
                    AddError(myP, "Constant error ");
                    return -1;
                }
                else
                    return 0;
            }

            if (myP.nodetype == CCompiler.GSTRING_LITERAL)
            {
                AddError(myP, Resource.ErrNotSupportStringVar);
                return -1;
            }


            out1 = PTNexpression(myP);
            if (out1 < 0)
                return -1;

            return 0;

        }
        /// <summary>
        /// Pushes a new entry, reusing the slot object. Text after a NUL in the name is dropped.
        /// nBase and bigo are set to -1 until resolution, and val is replaced only when one is
        /// given. Returns -1 when the stack is full.
        /// </summary>
        private int AddVarStack(int classify1, string name1, int type1, int pointerlevel, ValueUnion val)
        {
            if (VarStackCount < 0 || VarStackCount >= MaxVarStackSize)
                return -1;

            if (varStack[VarStackCount] == null)
                varStack[VarStackCount] = new VarStack();

            varStack[VarStackCount].classify = classify1;

            int nNulPos = name1.IndexOf("\0");
            if (nNulPos >= 0)
                name1 = name1.Substring(0, nNulPos);

            varStack[VarStackCount].name = name1;
            varStack[VarStackCount].type = type1;
            varStack[VarStackCount].pointerlevel = pointerlevel;
            varStack[VarStackCount].nBase = -1;
            varStack[VarStackCount].bigo = -1;
            if (val != null)
                varStack[VarStackCount].val = val;

            VarStackCount++;
            return 0;
        }

        /// <summary>
        /// Pushes a literal as an immediate (nBase 1). Character constants become bytes and support
        /// only \0, \t and \n. Digit-only strings become int, or long when they are longer than 9
        /// characters, for example "1234567890". Digits with '.', 'e' or 'E' become float. Other
        /// strings are tried as 0x hex or 0b binary. Any exception, such as an empty string, yields
        /// -1, and so does a text that fits none of these forms.
        /// </summary>
        private int GetConstantValue(string data)
        {
            int out1;
            int pos1 = 0;
            int result;
            int type = 0;

            string s2 = "";

            // A full stack refuses the constant with -1.
            if (VarStackCount >= MaxVarStackSize)
                return -1;

            try
            {
                if (varStack[VarStackCount] == null)
                    varStack[VarStackCount] = new VarStack();
                varStack[VarStackCount].classify = CCompiler.VSconstant;
                varStack[VarStackCount].pointerlevel = 0;
                varStack[VarStackCount].count = 0;
                varStack[VarStackCount].bigo = -1;

                //
                // character constant processing - "'"
                //
                if (data[0] == '\'')
                {
                    if (data[1] == '\\')
                    {
                        if (data[2] == '0')
                            varStack[VarStackCount].val.b = 0;
                        else if (data[2] == 't')
                            varStack[VarStackCount].val.b = 9;
                        else if (data[2] == 'n')
                            varStack[VarStackCount].val.b = 10;
                        else
                            return -1;
                    }
                    else
                        varStack[VarStackCount].val.b = (byte)data[1];

                    varStack[VarStackCount].nBase = 1;
                    varStack[VarStackCount].type = CCompiler.ByteType;
                    VarStackCount++;
                    return 0;
                }



                //
                // Decimal constant processing
                //
                if (IsCharType(data[data.Length - 1]) != 2)
                {
                    if (data[data.Length - 1] == 'l' || data[data.Length - 1] == 'L')
                        type = 10;
                    if (data[data.Length - 1] == 'f' || data[data.Length - 1] == 'F')
                        type = 9;
                    if (data[data.Length - 1] == 'u' || data[data.Length - 1] == 'U')
                        type = 7;
                }

                // Decimal: every character is a digit. Example: "42" gives the int 42.
                result = 1;

                for (pos1 = 0; pos1 < data.Length; pos1++)
                    if (IsCharType(data[pos1]) != 2)
                        result = 2;

                if(result == 1)
                { 
                    varStack[VarStackCount].nBase = 1;
                    if (type == 10)
                    {
                        varStack[VarStackCount].type = CCompiler.LongType;
                        varStack[VarStackCount].val.l = (uint)StrToInt64(data);
                    }
                    else if (data.Length > 9)
                    {
                        varStack[VarStackCount].type = CCompiler.LongType;
                        varStack[VarStackCount].val.l = (uint)StrToInt64(data);
                    }
                    else
                    {
                        varStack[VarStackCount].type = CCompiler.IntType;
                        varStack[VarStackCount].val.i = (uint)StrToInt(data);
                    }

                    VarStackCount++;
                    return 0;
                }



                //
                //	floating constant processing.
                //
                result = 1;
                pos1 = 0;
                while (pos1 < data.Length)
                {
                    if (IsCharType(data[pos1]) == 2)
                    {
                    }
                    else if (data[pos1] != '.' && data[pos1] != 'E' && data[pos1] != 'e')
                    {
                        result = 2;
                        break;
                    }
                    pos1++;
                }
                if (result == 1)
                {
                    varStack[VarStackCount].nBase = 1;
                    varStack[VarStackCount].type = CCompiler.FloatType;
                    varStack[VarStackCount].val.f = (float)StrToFloat(data);
                    VarStackCount++;
                    return 0;
                }

                //
                //	hexa or binary constant processing
                //
                out1 = GetHexaOrBinaryString(ref s2, data, 0);
                if (out1 != -1)
                {
                    varStack[VarStackCount].nBase = 1;
                    if (s2.Length > 9 || type == 10)
                    {
                        varStack[VarStackCount].type = CCompiler.LongType;
                        varStack[VarStackCount].val.l = (uint)StrToInt64(s2);
                    }
                    else
                    {
                        varStack[VarStackCount].type = CCompiler.IntType;
                        varStack[VarStackCount].val.i = (uint)StrToInt(s2);
                    }
                    VarStackCount++;
                    return 0;
                }

            }
            catch
            {
                return -1;
            }
            return -1;
        }


        /// <summary>
        /// Reads the character after p as the base marker: x or X for hex, b or B for binary.
        /// Collects the following letters and digits for hex, or digits for binary, converts them
        /// to decimal text in t, and returns the index after them; -1 without a marker or when
        /// conversion fails.
        /// </summary>
        private int GetHexaOrBinaryString(ref string t, string s1, int p)
        {
            int c1;
            string myBuffer = "";
            string myBuffer2 = "";

            p++;
            if (s1[p] == 'x' || s1[p] == 'X')
            {
                p++;
                while (p < s1.Length)
                {
                    c1 = IsCharType(s1[p]);
                    // Letters are collected too, so a non-hex letter reaches ConvertHex2Decimal,
                    // which reports it.
                    if (c1 == 1 || c1 == 2)
                    {
                        myBuffer += s1[p].ToString();
                    }
                    else
                        break;
                    p++;
                }

                c1 = ConvertHex2Decimal(myBuffer, ref myBuffer2);
                if (c1 == 0)
                {
                    t = myBuffer2;
                    return p;
                }
            }
            else if (s1[p] == 'b' || s1[p] == 'B')
            {
                p++;
                while (p < s1.Length)
                {
                    c1 = IsCharType(s1[p]);
                    if (c1 == 2)
                    {
                        myBuffer += s1[p].ToString();
                    }
                    else
                        break;
                    p++;
                }

                c1 = ConvertBinary2Decimal(myBuffer, ref myBuffer2);
                if (c1 == 0)
                {
                    t = myBuffer2;
                    return p;
                }
            }
            return -1;


        }

        /// <summary>
        /// Accumulates base-16 digits in an int and writes the decimal text. Example: "1F" is 1*16
        /// + 15 = 31, giving "31". An invalid digit adds an error and returns -1 with Decimal
        /// unchanged.
        /// </summary>
        private int ConvertHex2Decimal(string ss, ref string Decimal)
        {
            int result = 0;
            for (int pos1 = 0; pos1 < ss.Length; pos1++)
            {
                if (ss[pos1] >= '0' && ss[pos1] <= '9')
                {
                    result = result * 16 + StrToInt(ss.Substring(pos1, 1));
                }
                else if (ss[pos1] == 'A' || ss[pos1] == 'a')
                {
                    result = result * 16 + 10;
                }
                else if (ss[pos1] == 'B' || ss[pos1] == 'b')
                {
                    result = result * 16 + 11;
                }
                else if (ss[pos1] == 'C' || ss[pos1] == 'c')
                {
                    result = result * 16 + 12;
                }
                else if (ss[pos1] == 'D' || ss[pos1] == 'd')
                {
                    result = result * 16 + 13;
                }
                else if (ss[pos1] == 'E' || ss[pos1] == 'e')
                {
                    result = result * 16 + 14;
                }
                else if (ss[pos1] == 'F' || ss[pos1] == 'f')
                {
                    result = result * 16 + 15;
                }
                else
                {
                    AddError("Hexadecimal value Error , 0x" + ss);
                    return -1;
                }
            }
            Decimal = IntToStr(result);
            return 0;
        }
        /// <summary>
        /// Accumulates base-2 digits; "101" goes 1, 2, 5 and gives "5". Any other character adds an
        /// error and returns -1.
        /// </summary>
        private int ConvertBinary2Decimal(string ss, ref string Decimal)
        {
            int result = 0;
            for (int pos1 = 0; pos1 < ss.Length; pos1++)
            {
                if (ss[pos1] == '0')
                {
                    result *= 2;
                }
                else if (ss[pos1] == '1')
                {
                    result = result * 2 + 1;
                }
                else
                {
                    AddError("Binary  value Error , 0b" + ss);
                    return -1;
                }
            }
            Decimal = IntToStr(result);
            return 0;
        }
        /// <summary>
        /// Parse failure, including overflow and empty text, yields 0 rather than an error.
        /// </summary>
        private Int64 StrToInt64(string strData)
        {
            try
            {
                return Int64.Parse(strData);
            }
            catch
            {
                return 0;
            }
        }

        private int StrToInt(string strData)
        {
            try
            {
                return Int32.Parse(strData);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Parses with the invariant culture, so '.' is the decimal separator whatever the system
        /// locale; a failure yields 0.
        /// </summary>
        private float StrToFloat(string strData)
        {
            try
            {
                return float.Parse(strData, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0;
            }
        }

        private string IntToStr(int nValue)
        {
            return nValue.ToString();
        }

        /// <summary>
        /// Character classes: 0 for a blank (space, tab, CR), 1 for a letter or underscore, 2 for a
        /// digit, 4 for a newline and 3 for anything else.
        /// </summary>
        private int IsCharType(char c)
        {
            if (c == ' ' || c == '\t' || c == '\r')
                return 0;
            if (c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z' || c == '_')
                return 1;
            if (c >= '0' && c <= '9')
                return 2;
            if (c == '\n')
                return 4;
            return 3;
        }

        /// <summary>
        /// Exact-name constant search; the first match wins.
        /// </summary>
        private ConstMember FindConstDef(string mname)
        {
            for (int i = 0; i <= this.ConstDef.Count - 1; i++)
            {
                ConstMember constMember = (ConstMember)this.ConstDef[i];
                if (constMember.mName == mname)
                {
                    this.found = true;
                    return constMember;
                }
            }
            this.found = false;
            return null;
        }

        /// <summary>
        /// Compiles the base, then one postfix operation on it: '[' (91) subscript, '(' call
        /// (CType, 40), '.' (46) or '-&gt;' member access. ++ and -- are reported. A base that
        /// folded to a constant is refused without a message.
        /// </summary>
        private int PTNpostfixexpression(ExpParseTreeNode myP)
        {
            int out1;
            NodeData ptn;
            int t6;

            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_postfix_expression)
            {
                out1 = PTNprimaryexpression(myP);
                if (out1 < 0)
                    return -1;

                return 0;
            }

            ptn = myP.d;
            out1 = PTNpostfixexpression((ExpParseTreeNode)ptn.e_val);
            if (VarStackCount < 1)
                return -1;

            if (out1 < 0 || varStack[VarStackCount - 1].classify == CCompiler.VSconstant)
                return -1;

            // Resolves the base, so its address, type and dimensions are known before the
            // operation.
            IdentifierToVar(myP, VarStackCount - 1);
            ptn = ptn.next;
            if (ptn.e_type == 91)
            {
                ptn = ptn.next;
                out1 = PTNexpression((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                IdentifierToVar(myP, VarStackCount - 1);

                if (arrayAddressing(varStack[VarStackCount - 2], varStack[VarStackCount - 1], myP) == -1)
                    return -1;

                MinusVarStackCount(1);
                // tsp counts the subscripts applied so far: a[1][2] brings it from 0 to 2.
                // UnaryCodeGen and BinaryCodeGen reject an entry whose tsp is below its dimension
                // count.
                varStack[VarStackCount - 1].tsp++;
                return 0;
            }
            else if (ptn.e_type == CCompiler.CType)
            {
                int parcnt = 0;
                varStack[VarStackCount - 1].tsp = 0;
                ptn = ptn.next;

                // t6 is the PCPush's address; that PCPush is patched below to the pc right after
                // the call, where execution resumes.
                t6 = this.pc;
                funcCallPrepare();


                if (ptn.e_type == ExpParser.PTN_argument_expression_list)
                {
                    out1 = PTNargumentexpressionlist((ExpParseTreeNode)ptn.e_val, ref parcnt);
                    if (out1 < 0)
                        return -1;
                }



                // A resolved function checks the argument count against its parameter count; a
                // callee held in a variable takes the count from the arguments.
                if (varStack[VarStackCount - 1].classify == CCompiler.VSfuncidentifier)
                {
                    if (parcnt < varStack[VarStackCount - 1].count)
                    {
                        AddError(myP, "Parameter too few ");
                        return -1;
                    }
                    if (parcnt > varStack[VarStackCount - 1].count)
                    {
                        AddError(myP, "Parameter too many ");
                        return -1;
                    }
                }
                else
                {
                    // (arguments - 1) * 4, e.g. 8 for three arguments; for a resolved function
                    // IdentifierToVar already set size from the parameter count.
                    varStack[VarStackCount - 1].size = (parcnt - 1) * Stack_Element_Size;
                }


                // Before the call: Sub of the argument size from operand 1 into operand 2.
                MIClearInst(Inst);
                Inst.opcode = Opcode.Sub;
                Inst.opt1 = MIopmake(2, 2);
                Inst.opr1.b = 1;
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = (uint)varStack[VarStackCount - 1].size;
                Inst.opt3 = MIopmake(2, 2);
                Inst.opr3.b = 2;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;


                MIClearInst(Inst);
                if (varStack[VarStackCount - 1].classify == CCompiler.VSfuncidentifier)
                {

                    // A named function is called by the index or function code in val; mPou and
                    // mClib functions use operand mode 9, others mode 7.
                    Inst.opcode = Opcode.Call;
                    if (varStack[VarStackCount - 1].bigo == CCompiler.mPou || varStack[VarStackCount - 1].bigo == CCompiler.mClib)
                    {
                        Inst.opt1 = MIopmake(7, 9);
                        Inst.opr1.i = varStack[VarStackCount - 1].val.i;
                    }
                    else
                    {
                        Inst.opt1 = MIopmake(7, 7);
                        Inst.opr1.i = varStack[VarStackCount - 1].val.i;
                    }
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                }
                else
                {
                    // A callee held in a variable is moved into operand 3 in MIopmake(2,2) form
                    // instead of a Call.
                    Inst.opcode = Opcode.Move;
                    Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
                    Inst.opr1 = varStack[VarStackCount - 1].val;
                    Inst.opt2 = MIopmake(2, 2);
                    Inst.opr2.b = 3;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                }

                ((LogicObj)funcDef.FuncCode[t6 - this.startLinePos]).opr1.i = (uint)pc;

                // The result is read from __retvar: the entry becomes that module variable, with
                // no dimensions and no pointer level.
                varStack[VarStackCount - 1].nBase = 3;
                varStack[VarStackCount - 1].classify = CCompiler.VSvar;

                TypeMember fd = FindVarDef("__retvar");
                varStack[VarStackCount - 1].val.i = (uint)fd.mSAddr;
                varStack[VarStackCount - 1].tsp = 0;
                varStack[VarStackCount - 1].count = 0;
                varStack[VarStackCount - 1].pointerlevel = 0;
                return 0;
            }
            else if (ptn.e_type == 46)
            {
                // The member name is pushed unresolved and popped after the access; the base entry
                // is rewritten in place to describe the member. A member name equal to a constant
                // arrives as a constant and is reported.
                varStack[VarStackCount - 1].tsp = 0;

                ptn = ptn.next;
                out1 = PTNIDENTIFIER((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                out1 = postfixexpressPointer(varStack[VarStackCount - 2], varStack[VarStackCount - 1], 46, myP);

                MinusVarStackCount(1);
                if (out1 < 0)
                    return -1;
                return 0;
            }
            else if (ptn.e_type == CCompiler.GPTR_OP)
            {
                varStack[VarStackCount - 1].tsp = 0;

                ptn = ptn.next;
                out1 = PTNIDENTIFIER((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                out1 = postfixexpressPointer(varStack[VarStackCount - 2], varStack[VarStackCount - 1], CCompiler.GPTR_OP, myP);

                MinusVarStackCount(1);
                if (out1 < 0)
                    return -1;
                return 0;
            }
            else if (ptn.e_type == CCompiler.GINC_OP || ptn.e_type == CCompiler.GDEC_OP)
            {
                varStack[VarStackCount - 1].tsp = 0;


                AddError(myP, "Not supported postfix++ or postfix-- , That cannot implements because this compiler dont has a register ");
                return -1;
            }
            else
                return 0;
        }
        /// <summary>
        /// Rewrites the base entry vs1 into the member named by vs2. With '.', a base held at an
        /// address (nBase 3 or 5) adds the member offset to that address at compile time, while a
        /// base on the value stack gets an Add. With '-&gt;', the pointer's value plus the offset
        /// is computed onto the value stack and the entry becomes indirect (nBase 12). vs1.ptype
        /// must be a type with that member.
        /// </summary>
        private int postfixexpressPointer(VarStack vs1, VarStack vs2, int op, ExpParseTreeNode myP)
        {
            MIClearInst(Inst);
            if (vs2.classify != CCompiler.VSidentifier)
            {
                AddError(myP, "Identifier required. ");
                return -1;
            }
            if (vs1.ptype == null)
            {
                AddError(myP, "Variable is not structure or it is not contained this member.vs1.ptype==null ");
                return -1;
            }


            int found1, i;
            if (op == 46)
            {
                if (vs1.pointerlevel > 0)
                {
                    AddError(myP, "lvalue required. it cannot pointer variable/typedef ");
                    return -1;
                }
                found1 = 0;
                TypeDef tmp = vs1.ptype;
                for (i = 0; i < tmp.memCount; i++)
                {
                    if (((TypeMember)tmp.mem[i]).mName == vs2.name)
                    {
                        found1 = 1;
                        break;
                    }
                }
                if (found1 == 0)
                {
                    AddError(vs2.name + "variable is not structure or it is not contained this member.(line : " + IntToStr(myP.linenumber + 1) + ", column : " + IntToStr(myP.column + 1) + ")");
                    return -1;
                }


                TypeMember tmpTypeMemberStack = (TypeMember)tmp.mem[i];

                // Example: a struct local at 8 with member y at offset 4 becomes a plain local at
                // 12 with y's type.
                if ((vs1.nBase & 7) == 5 || (vs1.nBase & 7) == 3)
                {
                    vs1.classify = CCompiler.VSvar;
                    vs1.type = String2Type(tmpTypeMemberStack.mVType);
                    vs1.pointerlevel = tmpTypeMemberStack.mGType;
                    vs1.count = tmpTypeMemberStack.arrCount;
                    for (int k = 0; k < tmpTypeMemberStack.arrCount; k++)
                        vs1.arrval[k] = tmpTypeMemberStack.arrVal[k];

                    vs1.val.i = vs1.val.i + (uint)tmpTypeMemberStack.mSAddr;
                    vs1.size = tmpTypeMemberStack.mSize;
                    vs1.bigo = tmpTypeMemberStack.mFlag;
                    vs1.ptype = FindTypeDef(tmpTypeMemberStack.mVType);
                }
                else if ((vs1.nBase & 7) == 4)
                {
                    Inst.opcode = Opcode.Add;
                    Inst.opt1 = MIopmake((byte)vs1.type, (byte)(vs1.nBase & 7));
                    Inst.opr1 = vs1.val;
                    Inst.opt2 = MIopmake(7, 1);
                    Inst.opr2.i = (uint)tmpTypeMemberStack.mSAddr;
                    Inst.opt3 = MIopmake(7, 4);
                    Inst.opr3.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;

                    vs1.classify = CCompiler.VSvar;
                    vs1.type = String2Type(tmpTypeMemberStack.mVType);
                    vs1.pointerlevel = tmpTypeMemberStack.mGType;
                    vs1.count = tmpTypeMemberStack.arrCount;
                    for (int k = 0; k < tmpTypeMemberStack.arrCount; k++)
                        vs1.arrval[k] = tmpTypeMemberStack.arrVal[k];
                    vs1.val.i = 0;
                    vs1.size = tmpTypeMemberStack.mSize;
                    vs1.bigo = tmpTypeMemberStack.mFlag;
                    vs1.ptype = FindTypeDef(tmpTypeMemberStack.mVType);
                }
                else
                    return 0;


            }
            else if (op == CCompiler.GPTR_OP)
            {
                if (vs1.pointerlevel <= 0)
                {
                    AddError(myP, "Pointer var required. ");
                    return -1;
                }
                found1 = 0;
                TypeDef td = vs1.ptype;
                for (i = 0; i < td.memCount; i++)
                {
                    if (((TypeMember)td.mem[i]).mName == vs2.name)
                    {
                        found1 = 1;
                        break;
                    }
                }
                if (found1 == 0)
                {
                    AddError(myP, "It is not contained this member.");
                    return -1;
                }

                TypeMember tmp = (TypeMember)td.mem[i];
                // The pointer's stored value, not its address, is the base, so the offset is added
                // at run time.
                if ((vs1.nBase & 7) == 5 || (vs1.nBase & 7) == 3)
                {
                    Inst.opcode = Opcode.Add;
                    Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                    Inst.opr1 = vs1.val;
                    Inst.opt2 = MIopmake(7, 1);
                    Inst.opr2.i = (uint)tmp.mSAddr;
                    Inst.opt3 = MIopmake(7, 4);
                    Inst.opr3.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                    vs1.nBase = 12;
                    vs1.size = TypeSize(String2Type(tmp.mVType));
                    vs1.val.i = 0;
                }
                else if ((vs1.nBase & 7) == 4)
                {
                    Inst.opcode = Opcode.Add;
                    Inst.opt1 = MIopmake((byte)vs1.type, (byte)((byte)vs1.nBase | 8));
                    Inst.opr1 = vs1.val;
                    Inst.opt2 = MIopmake(7, 1);
                    Inst.opr2.i = (uint)tmp.mSAddr;
                    Inst.opt3 = MIopmake(7, 4);
                    Inst.opr3.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                    vs1.nBase = 12;
                    vs1.size = TypeSize(String2Type(tmp.mVType));
                    vs1.val.i = 0;
                }
                vs1.classify = CCompiler.VSvar;
                vs1.type = String2Type(tmp.mVType);
                vs1.pointerlevel = tmp.mGType;
                vs1.count = tmp.arrCount;
                for (int k = 0; k < tmp.arrCount; k++)
                    vs1.arrval[k] = tmp.arrVal[k];
                vs1.bigo = tmp.mFlag;
                vs1.ptype = FindTypeDef(tmp.mVType);
            }
            return 0;
        }

        /// <summary>
        /// Starts a call: PCPush with a return target of 0, which the caller patches after emitting
        /// the call, then Push of operand 2.
        /// </summary>
        private void funcCallPrepare()
        {
            MIClearInst(Inst);
            Inst.opcode = Opcode.PCPush;
            Inst.opt1 = MIopmake(7, 1);
            Inst.opr1.i = 0;
            AddFuncDefFuncCode(funcDef, this.Inst);
            pc++;


            MIClearInst(Inst);
            Inst.opcode = Opcode.Push;
            Inst.opt1 = MIopmake(2, 2);
            Inst.opr1.b = 2;
            AddFuncDefFuncCode(funcDef, this.Inst);
            pc++;

        }
        /// <summary>
        /// Applies one subscript vs2 to array entry vs1. reccnt is the byte stride of the current
        /// dimension: element size times the sizes of the later dimensions. Example: int a[3][4]
        /// has stride 16 for the first subscript and 4 for the second. A constant index on a base
        /// at a known address folds into it: a at 8, a[2][1] gives 8 + 32 + 4 = 44. Otherwise the
        /// offset is computed onto the value stack and the entry becomes indirect (nBase 12) with
        /// type int.
        /// </summary>
        private int arrayAddressing(VarStack vs1, VarStack vs2, ExpParseTreeNode myP)
        {
            if (vs1.nBase == 1)
            {
                AddError(myP, "Array usage error : base is immediate value");
                return -1;
            }


            int t2 = 0;
            int reccnt = 0;
            int base1;

            if (vs1.tsp + 1 < vs1.count)
            {
                int inner = 1;
                t2 = vs1.tsp + 1;
                while (t2 < vs1.count)
                    inner *= vs1.arrval[t2++];

                reccnt = inner * vs1.size;
            }
            else
                reccnt = vs1.size;



            base1 = (int)(vs1.nBase & 7);
            int base2 = (int)(vs2.nBase & 7);
            // Constant index: compared with the size of the dimension being indexed, read through
            // the union member of its type, so a[3] on a three-element dimension is reported and
            // a[2] passes.
            if (base2 == 1)
            {
                if (vs1.tsp >= vs1.count)
                {
                    AddError(myP, "Array declaration dimension < array expression dimension ");
                    return -1;
                }
                t2 = vs2.type;
                if (t2 == CCompiler.BitType)
                {
                    AddError(myP, "Array expression cannot is condition ");
                    return -1;
                }
                if (t2 == CCompiler.ByteType || t2 == CCompiler.CharType)
                {
                    if (vs1.arrval[vs1.tsp] <= vs2.val.b)
                    {
                        AddError(myP, "Array index excess boundary ");
                        return -1;
                    }
                }
                else if (t2 == CCompiler.WordType)
                {
                    if (vs1.arrval[vs1.tsp] <= vs2.val.w)
                    {
                        AddError(myP, "Array index excess boundary ");
                        return -1;
                    }
                }
                else if (t2 == CCompiler.IntType || t2 == CCompiler.DWordType ||
                    t2 == CCompiler.LWordType || t2 == CCompiler.PointerType)
                {
                    if (vs1.arrval[vs1.tsp] <= vs2.val.i)
                    {
                        AddError(myP, "Array index excess boundary ");
                        return -1;
                    }
                }
                else if (t2 == CCompiler.LongType)
                {
                    if (vs1.arrval[vs1.tsp] <= vs2.val.l)
                    {
                        AddError(myP, "Array index excess boundary ");
                        return -1;
                    }
                }
                else
                {
                    if (vs1.arrval[vs1.tsp] <= vs2.val.f)
                    {
                        AddError(myP, "Array index excess boundary ");
                        return -1;
                    }
                }
            }

            if (base1 == 3 || base1 == 5)
            {
                if (base2 == 1)
                {
                    if (t2 == CCompiler.ByteType || t2 == CCompiler.CharType)
                        vs1.val.i = vs1.val.i + (uint)(reccnt * vs2.val.b);
                    else if (t2 == CCompiler.WordType)
                        vs1.val.i = vs1.val.i + (uint)(reccnt * vs2.val.w);
                    else if (t2 == CCompiler.IntType || t2 == CCompiler.DWordType || t2 == CCompiler.LWordType)
                        vs1.val.i = vs1.val.i + (uint)reccnt * vs2.val.i;
                    else if (t2 == CCompiler.LongType || t2 == CCompiler.PointerType)
                        vs1.val.i = vs1.val.i + (uint)reccnt * (uint)vs2.val.l;
                    else
                        vs1.val.i = vs1.val.i + (uint)reccnt * (uint)vs2.val.f;
                }
                else if (base2 == 4)
                {
                    // Index already on the value stack: Mul reads it from there (opr2 0) and
                    // leaves index times stride on top.
                    MIClearInst(Inst);
                    Inst.opcode = Opcode.Mul;
                    Inst.opt1 = MIopmake(7, 1);
                    Inst.opr1.i = (uint)reccnt;
                    Inst.opt2 = MIopmake((byte)vs2.type, (byte)vs2.nBase);
                    Inst.opr2.i = 0;
                    Inst.opt3 = MIopmake(7, 4);
                    Inst.opr3.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;

                    if (base1 == 5)
                    {
                        // Local base: the local's address is formed by an Add from operand 2 in
                        // mode 5 and its offset, then added to the scaled index using the -4
                        // operand for the entry below the top.
                        MIClearInst(Inst);
                        Inst.opcode = Opcode.Add;
                        Inst.opt1 = MIopmake(2, 5);
                        Inst.opr1.b = 2;
                        Inst.opt2 = MIopmake(7, 1);
                        Inst.opr2.i = vs1.val.i;
                        Inst.opt3 = MIopmake(7, 4);
                        Inst.opr3.i = 0;
                        AddFuncDefFuncCode(funcDef, Inst);
                        pc++;


                        MIClearInst(Inst);
                        Inst.opcode = Opcode.Add;
                        Inst.opt1 = MIopmake(7, 4);
                        int tt = -4;
                        Inst.opr1.i = (uint)tt;
                        Inst.opt2 = MIopmake(7, 4);
                        Inst.opr2.i = 0;
                        Inst.opt3 = MIopmake(7, 4);
                        Inst.opr3.i = 0;
                        AddFuncDefFuncCode(funcDef, Inst);
                        pc++;
                    }
                    else
                    {
                        // Module-memory base: the address is an immediate added directly to the
                        // scaled index.
                        MIClearInst(Inst);
                        Inst.opcode = Opcode.Add;
                        Inst.opt1 = MIopmake(7, 1);
                        Inst.opr1.i = vs1.val.i;
                        Inst.opt2 = MIopmake(7, 4);
                        Inst.opr2.i = 0;
                        Inst.opt3 = MIopmake(7, 4);
                        Inst.opr3.i = 0;
                        AddFuncDefFuncCode(funcDef, Inst);
                        pc++;
                    }
                    vs1.nBase = 12;
                    vs1.type = CCompiler.IntType;
                    vs1.val.i = 0;

                }
                else
                {
                    MIClearInst(Inst);
                    Inst.opcode = Opcode.Mul;
                    Inst.opt1 = MIopmake(7, 1);
                    Inst.opr1.i = (uint)reccnt;
                    Inst.opt2 = MIopmake((byte)vs2.type, (byte)vs2.nBase);
                    Inst.opr2 = vs2.val;
                    Inst.opt3 = MIopmake(7, 4);
                    Inst.opr3.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;

                    if (base1 == 5)
                    {
                        MIClearInst(Inst);
                        Inst.opcode = Opcode.Add;
                        Inst.opt1 = MIopmake(2, 5);
                        Inst.opr1.b = 2;
                        Inst.opt2 = MIopmake(7, 1);
                        Inst.opr2.i = vs1.val.i;
                        Inst.opt3 = MIopmake(7, 4);
                        Inst.opr3.i = 0;
                        AddFuncDefFuncCode(funcDef, Inst);
                        pc++;

                        MIClearInst(Inst);
                        Inst.opcode = Opcode.Add;
                        Inst.opt1 = MIopmake(7, 4);
                        int tt = -4;
                        Inst.opr1.i = (uint)tt;
                        Inst.opt2 = MIopmake(7, 4);
                        Inst.opr2.i = 0;
                        Inst.opt3 = MIopmake(7, 4);
                        Inst.opr3.i = 0;
                        AddFuncDefFuncCode(funcDef, Inst);
                        pc++;
                    }
                    else
                    {
                        MIClearInst(Inst);
                        Inst.opcode = Opcode.Add;
                        Inst.opt1 = MIopmake(7, 1);
                        Inst.opr1.i = vs1.val.i;
                        Inst.opt2 = MIopmake(7, 4);
                        Inst.opr2.i = 0;
                        Inst.opt3 = MIopmake(7, 4);
                        Inst.opr3.i = 0;
                        AddFuncDefFuncCode(funcDef, Inst);
                        pc++;
                    }
                    vs1.nBase = 12;
                    vs1.type = CCompiler.IntType;
                    vs1.val.i = 0;
                }
            }
            else if (base1 == 4)
            {
                // Base address already on the value stack: the scaled index is computed, then
                // added to it with the -4 operand.
                MIClearInst(Inst);
                Inst.opcode = Opcode.Mul;
                Inst.opt1 = MIopmake(7, 1);
                Inst.opr1.i = (uint)reccnt;

                if (base2 == 4)
                {
                    Inst.opt2 = MIopmake((byte)vs2.type, (byte)vs2.nBase);
                    Inst.opr2.i = 0;
                }
                else
                {
                    Inst.opt2 = MIopmake((byte)vs2.type, (byte)vs2.nBase);
                    Inst.opr2 = vs2.val;
                }
                Inst.opt3 = MIopmake(7, 4);
                Inst.opr3.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                MIClearInst(Inst);
                Inst.opcode = Opcode.Add;
                Inst.opt1 = MIopmake((byte)vs1.type, 4);
                int tt = -4;
                Inst.opr1.i = (uint)tt;
                Inst.opt2 = MIopmake(7, 4);
                Inst.opr2.i = 0;
                Inst.opt3 = MIopmake(7, 4);
                Inst.opr3.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                vs1.nBase = 12;
                vs1.type = CCompiler.IntType;
                vs1.val.i = 0;
            }
            return 0;
        }

        /// <summary>
        /// Replaces the Inst field with a fresh initialized object; the argument is not read, so
        /// instructions are always built through the field.
        /// </summary>
        private void MIClearInst(LogicObj Inst1)
        {
            Inst = new LogicObj();
            Inst.Init();
        }

        /// <summary>
        /// Resolves an unresolved name entry in place, trying a local of the function being
        /// compiled, then a module variable, then a function. A static local and a module variable
        /// get nBase 3, another local nBase 5, a function an immediate index. A resolved entry is
        /// left as it is, so calling this twice changes nothing.
        /// </summary>
        private int IdentifierToVar(ExpParseTreeNode myP, int index)
        {
            if (index < 0)
                return -1;
            if (varStack[index].classify == CCompiler.VSidentifier)
            {
                TypeMember fd = FindFuncDefLVar(this.funcDef, varStack[index].name);


                if (fd == null)
                {
                    TypeMember gTemp = FindVarDef(varStack[index].name);
                    if (gTemp == null)
                    {
                        FuncDef mTemp1 = FindFuncDef(varStack[index].name);
                        int found1 = 0;
                        if (mTemp1 == null)
                        {
                            string v_name = varStack[index].name;

                            int aa = varStack[index].name.IndexOf("\0");
                            if (aa >= 0)
                                v_name = v_name.Substring(0, aa);

                            AddError(myP, "Not found  variable ' " + v_name + "'");
                            return -1;
                        }
                        // For a function, count holds the parameter count for the call check, size
                        // the argument area (parameters - 1) * 4, and bigo its flag.
                        varStack[index].classify = CCompiler.VSfuncidentifier;
                        varStack[index].type = String2Type(mTemp1.Ret.mVType);
                        varStack[index].pointerlevel = mTemp1.Ret.mGType;
                        varStack[index].count = mTemp1.Param.Count;
                        varStack[index].nBase = 1;
                        // val is the list index, or the function code when that is not negative.
                        varStack[index].val.i = (uint)FindFuncDefIndex(varStack[index].name);
                        varStack[index].size = (mTemp1.Param.Count - 1) * Stack_Element_Size;
                        varStack[index].bigo = mTemp1.Flag;
                        varStack[index].ptype = FindTypeDef(mTemp1.Ret.mVType);
                        varStack[index].tsp = 0;
                        return 0;
                    }
                    varStack[index].classify = CCompiler.VSvar;
                    varStack[index].type = String2Type(gTemp.mVType);
                    varStack[index].pointerlevel = gTemp.mGType;
                    varStack[index].count = gTemp.arrCount;
                    for (int i = 0; i < gTemp.arrCount; i++)
                        varStack[index].arrval[i] = gTemp.arrVal[i];

                    varStack[index].nBase = 3;
                    varStack[index].val.i = (uint)gTemp.mSAddr;
                    varStack[index].size = gTemp.mSize;
                    varStack[index].bigo = gTemp.mFlag;
                    varStack[index].ptype = FindTypeDef(gTemp.mVType);
                    varStack[index].tsp = 0;
                    return 0;

                }
                varStack[index].classify = CCompiler.VSvar;
                varStack[index].type = String2Type(fd.mVType);
                varStack[index].pointerlevel = fd.mGType;
                varStack[index].count = fd.arrCount;
                for (int i = 0; i < fd.arrCount; i++)
                    varStack[index].arrval[i] = fd.arrVal[i];
                if (fd.mFlag == CCompiler.mStaticVar)
                    varStack[index].nBase = 3;
                else
                    varStack[index].nBase = 5;

                varStack[index].val.i = (uint)fd.mSAddr;
                varStack[index].size = fd.mSize;
                varStack[index].bigo = fd.mFlag;
                varStack[index].ptype = FindTypeDef(fd.mVType);
                varStack[index].tsp = 0;

            }
            return 0;
        }
        private FuncDef FindFuncDef(string mname)
        {
            for (int i = 0; i <= this.arrayExtFunc.Count - 1; i++)
            {
                if (((FuncDef)this.arrayExtFunc[i]).Name == mname)
                {
                    this.found = true;
                    return (FuncDef)this.arrayExtFunc[i];
                }
            }
            this.found = false;
            return null;
        }
        private int FindFuncDefIndex(string mname)
        {
            for (int i = 0; i <= this.arrayExtFunc.Count - 1; i++)
            {
                FuncDef funcTemp = (FuncDef)this.arrayExtFunc[i];
                if (funcTemp.Name == mname)
                {
                    this.found = true;
                    if (funcTemp.functionCode < 0)
                        return i;

                    return funcTemp.functionCode;
                }
            }
            this.found = false;
            return -1;
        }
        /// <summary>
        /// Pushes a bare identifier, such as a member name after '.' or '-&gt;', or a function name
        /// after the address operator. A name equal to a constant is pushed as that constant's
        /// value instead.
        /// </summary>
        private int PTNIDENTIFIER(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            NodeData ptn = myP.d;
            String tmp = CommonLib.BytesData.GetString((byte[])ptn.e_val);
            ConstMember cTemp = FindConstDef(tmp);

            if (cTemp == null)
                AddVarStack(CCompiler.VSidentifier, tmp, CCompiler.IntType, 0, null);
            else
            {
                if (GetConstantValue(cTemp.mVal) == -1)
                {
                    AddError(myP, "Constant definition error ");
                    return -1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Left-recursive: earlier arguments are pushed first, so they reach the runtime stack in
        /// source order. d.next is the comma, skipped by the second next. Each argument is pushed,
        /// its entry popped, and parcount raised by one.
        /// </summary>
        private int PTNargumentexpressionlist(ExpParseTreeNode myP, ref int parcount)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_argument_expression_list)
            {
                out1 = PTNassignmentexpression(myP);
                if (out1 < 0)
                    return -1;
                pushArgument(varStack[VarStackCount - 1], myP);
                MinusVarStackCount();
                parcount = parcount + 1;
                return 0;
            }

            NodeData ptn = myP.d;

            out1 = PTNargumentexpressionlist((ExpParseTreeNode)ptn.e_val, ref parcount);
            if (out1 < 0)
                return -1;
            ptn = ptn.next;
            ptn = ptn.next;
            out1 = PTNassignmentexpression((ExpParseTreeNode)ptn.e_val);

            if (out1 < 0)
                return -1;
            pushArgument(varStack[VarStackCount - 1], myP);
            MinusVarStackCount();
            parcount = parcount + 1;
            return 0;
        }
        /// <summary>
        /// Emits the push of one argument. A non-pointer is pushed with its own type and mode.
        /// Pointers go as type 7: an indirect or local pointer is moved onto the value stack, and a
        /// module pointer's address is pushed as an immediate.
        /// </summary>
        private void pushArgument(VarStack vs1, ExpParseTreeNode myP)
        {
            MIClearInst(Inst);

            if (vs1.pointerlevel > 0)
            {
                if ((vs1.nBase & 8) > 0)
                {
                    Inst.opcode = Opcode.Move;
                    Inst.opt1 = MIopmake(7, (byte)vs1.nBase);
                    Inst.opr1 = vs1.val;
                    Inst.opt2 = MIopmake(7, 4);
                    Inst.opr2.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                }
                else if ((vs1.nBase & 7) == 5)
                {
                    Inst.opcode = Opcode.Move;
                    Inst.opt1 = MIopmake(7, (byte)vs1.nBase);
                    Inst.opr1 = vs1.val;
                    Inst.opt2 = MIopmake(7, 4);
                    Inst.opr2.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                }
                else if ((vs1.nBase & 7) == 3)
                {
                    Inst.opcode = Opcode.Push;
                    Inst.opt1 = MIopmake(7, 1);
                    Inst.opr1 = vs1.val;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                }
            }
            else
            {
                Inst.opcode = Opcode.Push;
                Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                Inst.opr1 = vs1.val;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
            }
        }

        /// <summary>
        /// Handles unary operators, prefix ++ and --, sizeof and the function address operator. A
        /// unary operator on an immediate is folded by UnaryCalculateValue; otherwise UnaryCodeGen
        /// emits code and rewrites the entry.
        /// </summary>
        private int PTNunaryexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_unary_expression)
            {
                int out3 = PTNpostfixexpression(myP);
                if (out3 < 0)
                    return -1;

                return 0;
            }

            NodeData ptn = myP.d;

            int t;
            if (ptn.e_type == ExpParser.PTN_unary_operator)
            {
                // t is the operator's character code, e.g. 45 for '-'.
                t = PTNunaryoperator((ExpParseTreeNode)ptn.e_val);
                ptn = ptn.next;

                int out2 = PTNcastexpression((ExpParseTreeNode)ptn.e_val);
                if (out2 < 0)
                    return -1;

                if (VarStackCount < 1)
                    return -1;
                if (varStack[VarStackCount - 1].nBase == 1)
                {

                    out2 = UnaryCalculateValue(varStack[VarStackCount - 1], t);
                    if (out2 < 0)
                        return -1;
                    return 0;
                }

                out2 = UnaryCodeGen(varStack[VarStackCount - 1], t, myP);
                if (out2 < 0)
                    return -1;
                return 0;
            }


            if (ptn.e_type == CCompiler.GINC_OP || ptn.e_type == CCompiler.GDEC_OP)
            {
                t = ptn.e_type;
                ptn = ptn.next;
                if (ptn.e_type == ExpParser.PTN_unary_expression)
                {
                    int out12 = PTNunaryexpression((ExpParseTreeNode)ptn.e_val);
                    if (out12 < 0)
                        return -1;
                }
                else
                    return -1;


                if (VarStackCount < 1)
                    return -1;
                // ++ or -- on a constant is refused without a message.
                if (VarStackCount >= 1 && (int)varStack[VarStackCount - 1].nBase == 1)
                    return -1;
                IdentifierToVar(myP, VarStackCount - 1);
                int out1 = UnaryCodeGen(varStack[VarStackCount - 1], t, myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }

            if (ptn.e_type == CCompiler.GSIZEOF)
            {
                ptn = ptn.next;
                if (ptn.e_type == ExpParser.PTN_unary_expression)
                {
                    int out11 = PTNunaryexpression((ExpParseTreeNode)ptn.e_val);
                    if (out11 < 0)
                        return -1;
                }

                else
                {
                    // sizeof(type): the type name fills DecOpt, and a constant entry of that type
                    // and pointer level is pushed for UnaryCodeGen to replace by its size.
                    // Example: sizeof(int*) pushes int at pointer level 1, which becomes the
                    // immediate 4.
                    DecOpt.typespecifier = -1;
                    DecOpt.typequalifier = -1;
                    DecOpt.pointerlevel = 0;
                    DecOpt.arraylevel = 0;
                    PTNtypename((ExpParseTreeNode)ptn.e_val);

                    AddVarStack(CCompiler.VSconstant, "temp", (int)DecOpt.typespecifier, (int)DecOpt.pointerlevel, null);


                }

                int out1 = UnaryCodeGen(varStack[VarStackCount - 1], CCompiler.GSIZEOF, myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }

            // Address of a function: only a name resolving to a function that is not mExternal
            // qualifies. AddrPush puts the address on the value stack, and the entry becomes an
            // int value there.
            if (ptn.e_type == CCompiler.GADDR)
            {
                ptn = ptn.next;
                int out1 = PTNIDENTIFIER((ExpParseTreeNode)ptn.e_val);
                if (out1 < 0)
                    return -1;

                IdentifierToVar(myP, VarStackCount - 1);

                if (varStack[VarStackCount - 1].classify != CCompiler.VSfuncidentifier)
                {
                    AddError(myP, "Not found function name [" + varStack[VarStackCount - 1].name + "]");
                    return -1;
                }

                if (varStack[VarStackCount - 1].bigo == CCompiler.mExternal)
                {
                    AddError(myP, "External function cannot get address, [" + varStack[VarStackCount - 1].name + "]");
                    return -1;
                }


                MIClearInst(Inst);
                Inst.opcode = Opcode.AddrPush;
                Inst.opt1 = MIopmake(7, 1);
                Inst.opr1.i = 100;
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = varStack[VarStackCount - 1].val.i;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                varStack[VarStackCount - 1].nBase = 4;
                varStack[VarStackCount - 1].val.i = 0;
                varStack[VarStackCount - 1].type = CCompiler.IntType;
                varStack[VarStackCount - 1].count = 0;
                return 0;
            }

            return 0;
        }
        /// <summary>
        /// Returns the operator token, the character code of one of &amp; * + - ~ !.
        /// </summary>
        private int PTNunaryoperator(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            NodeData ptn = myP.d;
            return ptn.e_type;
        }
        /// <summary>
        /// Compiles '(type) operand'. Between two pointers the levels must match and only the type
        /// changes; a value cast to a pointer takes the new type and level; a pointer cast to a
        /// non-pointer is allowed only to int and also just retypes. A cast between non-pointers
        /// emits a Move onto the value stack with the target type.
        /// </summary>
        private int PTNcastexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_cast_expression)
            {
                out1 = PTNunaryexpression(myP);
                if (out1 < 0)
                    return -1;

                // A plain operand is resolved here, so the callers above see a variable, not a
                // bare name.
                IdentifierToVar(myP, VarStackCount - 1);
                return 0;
            }

            NodeData ptn = myP.d;
            DecOpt.typespecifier = -1;
            DecOpt.typequalifier = -1;
            DecOpt.pointerlevel = 0;
            DecOpt.arraylevel = 0;

            out1 = PTNtypename((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            out1 = PTNcastexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            if (varStack[VarStackCount - 1].pointerlevel > 0 && DecOpt.pointerlevel > 0 && DecOpt.pointerlevel != (int)varStack[VarStackCount - 1].pointerlevel)
            {
                AddError(myP, "Yype conversion cannot execute because pointer level not consistent ");
                return -1;
            }
            if (DecOpt.pointerlevel > 0 && varStack[VarStackCount - 1].pointerlevel > 0)
            {
                varStack[VarStackCount - 1].type = (int)DecOpt.typespecifier;
                return 0;
            }
            else if (DecOpt.pointerlevel > 0 && varStack[VarStackCount - 1].pointerlevel == 0)
            {
                varStack[VarStackCount - 1].type = (int)DecOpt.typespecifier;
                varStack[VarStackCount - 1].pointerlevel = (int)DecOpt.pointerlevel;
                return 0;
            }
            else if (DecOpt.pointerlevel == 0 && varStack[VarStackCount - 1].pointerlevel > 0)
            {
                if (DecOpt.typespecifier == CCompiler.IntType)
                {
                    varStack[VarStackCount - 1].type = (int)DecOpt.typespecifier;
                    varStack[VarStackCount - 1].pointerlevel = 0;
                    return 0;
                }

                AddError(myP, "Yype conversion cannot execute because pointer level not consistent ");
                return -1;
            }

            MIClearInst(Inst);
            Inst.opcode = Opcode.Move;
            Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
            Inst.opr1 = varStack[VarStackCount - 1].val;
            Inst.opt2 = MIopmake((byte)DecOpt.typespecifier, 4);
            Inst.opr2.i = 0;
            AddFuncDefFuncCode(funcDef, Inst);
            pc++;

            varStack[VarStackCount - 1].type = (int)DecOpt.typespecifier;
            varStack[VarStackCount - 1].nBase = 4;
            varStack[VarStackCount - 1].val.i = 0;

            return 0;
        }
        /// <summary>
        /// Folds into the same entry.
        /// </summary>
        private int UnaryCalculateValue(VarStack vs1, int op)
        {
            return UnaryCalculateValue(vs1, vs1, op);
        }
        /// <summary>
        /// Folds a unary operator on an immediate: 43 '+', 45 '-', 126 '~', 33 '!', plus ++ and --.
        /// The (byte) cast in the '~' branch keeps only the low 8 bits of a word.
        /// </summary>
        private int UnaryCalculateValue(VarStack vs1, VarStack vs2, int op)
        {
            if (vs1.nBase != 1)
                return -1;

            vs2.type = vs1.type;
            vs2.nBase = 1;
            int vstype = vs1.type;
            //
            //	+ operation
            //
            if (op == 43)
            {
                if (vs1 != vs2)
                    vs2.Copy(vs1);
                return 0;
            }
            //
            //	- operation
            //
            if (op == 45)
            {
                if (vstype == CCompiler.BitType)
                    return -1;
                if (vstype == CCompiler.ByteType || vstype == CCompiler.CharType)
                    vs2.val.b = (byte)(-vs1.val.b);
                else if (vstype == CCompiler.WordType)
                    vs2.val.w = (ushort)(-vs1.val.w);
                else if (vstype == CCompiler.IntType || vstype == CCompiler.DWordType || vstype == CCompiler.LWordType)
                    vs2.val.i = (uint)-vs1.val.i;
                else if (vstype == CCompiler.LongType || vstype == CCompiler.PointerType)
                    vs2.val.l = (uint)-vs1.val.l;
                else
                    vs2.val.f = -vs1.val.f;

            }
            else if (op == 126)
            {
                if (vstype == CCompiler.BitType)
                    vs2.val.b = (byte)~vs1.val.b;
                else if (vstype == CCompiler.ByteType || vstype == CCompiler.CharType)
                    vs2.val.b = (byte)~vs1.val.b;
                else if (vstype == CCompiler.WordType)
                    vs2.val.w = (byte)~vs1.val.w;
                else if (vstype == CCompiler.IntType || vstype == CCompiler.DWordType || vstype == CCompiler.LWordType)
                    vs2.val.i = ~vs1.val.i;
                else if (vstype == CCompiler.LongType || vstype == CCompiler.PointerType)
                    vs2.val.l = ~vs1.val.l;
                else
                    return -1;
            }
            else if (op == 33)
            {
                if (vstype == CCompiler.BitType)
                    vs2.val.b = (byte)(vs1.val.b > 0 ? 0 : 1);
                else if (vstype == CCompiler.ByteType || vstype == CCompiler.CharType)
                {
                    vs2.val.b = (byte)(vs1.val.b > 0 ? 0 : 1);
                    vs2.type = CCompiler.BitType;
                }
                else if (vstype == CCompiler.WordType)
                {
                    vs2.val.w = (byte)(vs1.val.w > 0 ? 0 : 1);
                    vs2.type = CCompiler.BitType;
                }
                else if (vstype == CCompiler.IntType || vstype == CCompiler.DWordType || vstype == CCompiler.LWordType)
                {
                    vs2.val.i = (byte)(vs1.val.i > 0 ? 0u : 1u);
                    vs2.type = CCompiler.BitType;
                }
                else if (vstype == CCompiler.LongType || vstype == CCompiler.PointerType)
                {
                    vs2.val.l = (byte)(vs1.val.l > 0u ? 0u : 1u);
                    vs2.type = CCompiler.BitType;
                }
                else
                    return -1;
            }
            else if (op == CCompiler.GINC_OP)
            {
                if (vstype == CCompiler.BitType)
                    return -1;
                if (vstype == CCompiler.ByteType || vstype == CCompiler.CharType)
                    vs2.val.b = (byte)(vs1.val.b + 1);
                else if (vstype == CCompiler.WordType)
                    vs2.val.w = (ushort)(vs1.val.w + 1);
                else if (vstype == CCompiler.IntType || vstype == CCompiler.DWordType || vstype == CCompiler.LWordType)
                    vs2.val.i = (vs1.val.i + 1);
                else if (vstype == CCompiler.LongType || vstype == CCompiler.PointerType)
                    vs2.val.l = (vs1.val.l + 1);
                else
                    vs2.val.f = vs1.val.f + (float)1.0;
            }
            else if (op == CCompiler.GDEC_OP)
            {
                if (vstype == CCompiler.BitType)
                    return -1;
                if (vstype == CCompiler.ByteType || vstype == CCompiler.CharType)
                    vs2.val.b = (byte)(vs1.val.b - 1);
                else if (vstype == CCompiler.WordType)
                    vs2.val.w = (ushort)(vs1.val.w - 1);
                else if (vstype == CCompiler.IntType || vstype == CCompiler.DWordType || vstype == CCompiler.LWordType)
                    vs2.val.i = (uint)(vs1.val.i - 1);
                else if (vstype == CCompiler.LongType || vstype == CCompiler.PointerType)
                    vs2.val.l = (uint)(vs1.val.l - 1);
                else
                    vs2.val.f = (float)(vs1.val.f - 1.0);
            }
            return 0;
        }
        /// <summary>
        /// Emits code for a unary operator on a non-immediate entry and rewrites the entry to
        /// describe the result. Arrays must be fully subscripted first. '&amp;' puts an address on
        /// the value stack and raises the pointer level, '*' lowers it and adds indirection, '-'
        /// multiplies by -1, '~' and '!' use BitNot and LogNot, ++ and -- update the operand in
        /// place, and sizeof becomes an int immediate.
        /// </summary>
        private int UnaryCodeGen(VarStack vs1, int op, ExpParseTreeNode myP)
        {
            MIClearInst(Inst);

            if (vs1.tsp < vs1.count)
            {
                AddError(myP, "Instead of arrayvar , use &arrayvar[x][y] to get pointer value of the arrayvar,  we not supported that the arrayvar use the pointer");
                return -1;
            }

            //
            //	Address Lookup
            //
            if (op == 38)
            {
                if (vs1.nBase == 1)
                {
                    AddError(myP, "'&' pointer_operator cannot used as you. ");
                    return -1;
                }

                // Local: its address is operand 2 plus its offset, written to the value stack.
                if (vs1.nBase == 5)
                {
                    MIClearInst(Inst);
                    Inst.opcode = Opcode.Add;
                    Inst.opt1 = MIopmake(2, 2);
                    Inst.opr1.b = 2;
                    Inst.opt2 = MIopmake(7, 1);
                    Inst.opr2 = vs1.val;
                    if (vs1.pointerlevel > 0)
                    {
                        Inst.opt3 = MIopmake(7, 4);
                        Inst.opr3.i = 0;
                    }
                    else
                    {
                        Inst.opt3 = MIopmake((byte)vs1.type, 4);
                        Inst.opr3.i = 0;
                    }
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                }
                // Module variable: its address is known at compile time and moved as an immediate.
                if (vs1.nBase == 3)
                {
                    MIClearInst(Inst);
                    Inst.opcode = Opcode.Move;
                    Inst.opt1 = MIopmake(7, 1);
                    Inst.opr1.i = vs1.val.i;
                    Inst.opt2 = MIopmake(7, 4);
                    Inst.opr2.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;
                }

                if (vs1.nBase == 4)
                    vs1.type = CCompiler.IntType;

                vs1.nBase = 4;
                vs1.size = TypeSize(CCompiler.IntType);
                vs1.val.i = 0;
                vs1.pointerlevel++;
            }
            //
            //	Contents of Address -> access memory value
            //
            else if (op == 42)
            {

                if (vs1.nBase == 1)
                {
                    AddError(myP, "'*' pointer_operator cannot used as you. ");
                    return -1;
                }
                if (vs1.pointerlevel == 0)
                {
                    AddError(myP, "Not pointer value. ");
                    return -1;
                }

                // Example: *p with p a local pointer (nBase 5) only sets the indirect bit, giving
                // 13, with no code. **pp finds 13 at the second '*' and moves the pointed-to
                // pointer onto the value stack, nBase 12.
                int vsv1 = (int)(vs1.nBase & 7);
                int vsv2 = (int)(vs1.nBase & 8);

                if ((vsv1 == 5 || vsv1 == 3) && vsv2 == 8)
                {
                    MIClearInst(Inst);
                    Inst.opcode = Opcode.Move;

                    if (vs1.pointerlevel > 0)
                        Inst.opt1 = MIopmake(7, (byte)vs1.nBase);
                    else
                        Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                    Inst.opr1 = vs1.val;

                    if (vs1.pointerlevel > 0)
                        Inst.opt2 = MIopmake(7, 4);
                    else
                        Inst.opt2 = MIopmake((byte)vs1.type, 4);
                    Inst.opr2.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;

                    vs1.nBase = 12;
                    vs1.size = TypeSize((int)vs1.type);
                    vs1.val.i = 0;
                }
                else if (vs1.nBase == 12)
                {
                    MIClearInst(Inst);
                    Inst.opcode = Opcode.Move;
                    if (vs1.pointerlevel > 0)
                        Inst.opt1 = MIopmake(7, (byte)((byte)vs1.nBase | 8));
                    else
                        Inst.opt1 = MIopmake((byte)vs1.type, (byte)((byte)vs1.nBase | 8));
                    Inst.opr1 = vs1.val;

                    if (vs1.pointerlevel > 0)
                        Inst.opt2 = MIopmake(7, 4);
                    else
                        Inst.opt2 = MIopmake((byte)vs1.type, 4);
                    Inst.opr2.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;

                    vs1.nBase = 12;
                    vs1.size = TypeSize((int)vs1.type);
                    vs1.val.i = 0;
                }
                else
                    vs1.nBase = (byte)(vs1.nBase | 8);
                vs1.pointerlevel--;
            }
            //
            //	Arithmatic negation
            //
            else if (op == 45)
            {
                MIClearInst(Inst);
                Inst.opcode = Opcode.Mul;
                Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                Inst.opr1 = vs1.val;
                Inst.opt2 = MIopmake(7, 1);
                int tt = -1;
                Inst.opr2.i = (uint)tt;
                Inst.opt3 = MIopmake((byte)vs1.type, 4);
                Inst.opr3.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                vs1.nBase = 4;
                vs1.size = TypeSize((int)vs1.type);
                vs1.val.i = 0;
            }
            else if (op == 126)
            {
                MIClearInst(Inst);
                Inst.opcode = Opcode.BitNot;
                Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                Inst.opr1 = vs1.val;
                Inst.opt2 = MIopmake((byte)vs1.type, 4);
                Inst.opr2.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

                vs1.nBase = 4;
                vs1.size = TypeSize((int)vs1.type);
                vs1.val.i = 0;
            }
            else if (op == 33)
            {
                MIClearInst(Inst);
                Inst.opcode = Opcode.LogNot;
                Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                Inst.opr1 = vs1.val;
                Inst.opt2 = MIopmake((byte)vs1.type, 4);
                Inst.opr2.i = 0;
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
                vs1.nBase = 4;
                vs1.size = TypeSize((int)vs1.type);
                vs1.val.i = 0;
            }
            else if (op == CCompiler.GINC_OP)
            {
                // A pointer steps by its element type's size, e.g. 4 for int*, other values by 1.
                // A pointer without a type entry is refused.
                int size = 1;
                if (vs1.pointerlevel > 0)
                {
                    if (vs1.ptype == null)
                        return -1;
                    size = TypeSize(vs1.type);
                }
                MIClearInst(Inst);
                Inst.opcode = Opcode.Add;
                // A value-stack operand (nBase 4) is read and written through the indirect bit.
                if (vs1.nBase == 4)
                {
                    Inst.opt1 = MIopmake((byte)vs1.type, (byte)((byte)vs1.nBase | 8));
                    Inst.opr1.i = 0;
                }
                else
                {
                    Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                    Inst.opr1 = vs1.val;
                }
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = (uint)size;
                if (vs1.nBase == 4)
                {
                    Inst.opt3 = MIopmake((byte)vs1.type, (byte)((byte)vs1.nBase | 8));
                    Inst.opr3.i = 0;
                }
                else
                {
                    Inst.opt3 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                    Inst.opr3 = vs1.val;
                }
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;

            }
            else if (op == CCompiler.GDEC_OP)
            {
                int size = 1;
                if (vs1.pointerlevel > 0)
                {
                    if (vs1.ptype == null)
                        return -1;
                    size = TypeSize((int)vs1.type);
                }

                MIClearInst(Inst);
                Inst.opcode = Opcode.Sub;
                if (vs1.nBase == 4)
                {
                    Inst.opt1 = MIopmake((byte)vs1.type, (byte)((byte)vs1.nBase | 8));
                    Inst.opr1.i = 0;
                }
                else
                {
                    Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                    Inst.opr1 = vs1.val;
                }
                Inst.opt2 = MIopmake(7, 1);
                Inst.opr2.i = (uint)size;
                if (vs1.nBase == 4)
                {
                    Inst.opt3 = MIopmake((byte)vs1.type, (byte)((byte)vs1.nBase | 8));
                    Inst.opr3.i = 0;
                }
                else
                {
                    Inst.opt3 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                    Inst.opr3 = vs1.val;
                }

                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
            }
            else if (op == CCompiler.GSIZEOF)
            {
                // sizeof gives 4 for any pointer, otherwise TypeSize of the type, as an int
                // immediate with no dimensions.
                vs1.nBase = 1;
                if (vs1.pointerlevel > 0)
                    vs1.val.i = (uint)TypeSize(CCompiler.PointerType);
                else
                    vs1.val.i = (uint)TypeSize(vs1.type);

                vs1.type = CCompiler.IntType;
                vs1.pointerlevel = 0;
                vs1.count = 0;
            }
            return 0;
        }
        /// <summary>
        /// Type name for casts and sizeof: the specifiers set DecOpt.typespecifier and an abstract
        /// declarator adds pointer levels.
        /// </summary>
        private int PTNtypename(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_typename)
            {
                out1 = PTNspecifierqualifierlist(myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }

            NodeData ptn = myP.d;

            out1 = PTNspecifierqualifierlist((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;

            out1 = PTNabstractdeclarator((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;
            return 0;
        }
        /// <summary>
        /// First binary level above casts. Like the levels above it, it compiles the left operand,
        /// reads the operator token, compiles the right, then folds two immediates or emits code,
        /// leaving one entry. '*', '/' and '%' are accepted; any other token returns -1.
        /// </summary>
        private int PTNmultiplicativeexpression(ExpParseTreeNode myP)
        {
            int out1;
            if (myP.nodetype != ExpParser.PTN_multiplicative_expression)
            {
                out1 = PTNcastexpression(myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }

            int t;
            NodeData ptn = myP.d;
            out1 = PTNmultiplicativeexpression((ExpParseTreeNode)ptn.e_val);

            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            t = ptn.e_type;
            ptn = ptn.next;
            out1 = PTNcastexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            if (t == '*' || t == '/' || t == '%')
            {

                if (VarStackCount < 2)
                    return -1;

                // Both constants: folded into the left entry, and the right one is popped.
                if (varStack[VarStackCount - 1].nBase == 1 && varStack[VarStackCount - 2].nBase == 1)
                {
                    out1 = BinaryCalculateValue(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t);
                    MinusVarStackCount(1);
                    return out1;
                }
                // Otherwise both names are resolved, BinaryCodeGen writes the result description
                // into the left entry, and the right is popped.
                IdentifierToVar(myP, VarStackCount - 1);
                IdentifierToVar(myP, VarStackCount - 2);
                out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);
                if (out1 < 0)
                    return -1;
                MinusVarStackCount(1);
                return 0;

            }
            return -1;
        }


        /// <summary>
        /// The result goes into vs1, the left entry.
        /// </summary>
        private int BinaryCodeGen(VarStack vs1, VarStack vs2, int op, ExpParseTreeNode myP)
        {
            return BinaryCodeGen(vs1, vs2, vs1, op, myP);
        }

        /// <summary>
        /// Emits one binary operation; vs3 receives the result and is vs1 in the shown callers. '='
        /// becomes a Move from vs2 into vs1's location. Arithmetic and bitwise operators go through
        /// MakeInstruction with a type from GetTypeConsistency, except '/', which always gives
        /// float, and shifts, which keep the left type. Comparisons go through MakeInstruction2 and
        /// give a bit. Unsupported pointer combinations return -1 without a message.
        /// </summary>
        private int BinaryCodeGen(VarStack vs1, VarStack vs2, VarStack vs3, int op, ExpParseTreeNode myP)
        {
            MIClearInst(Inst);
            // An array name still lacking subscripts cannot be an operand.
            if (vs1.tsp < vs1.count || vs2.tsp < vs2.count)
            {
                return -1;
            }
            //
            //	assigment
            //

            if (op == 61)
            {
                Inst.opcode = Opcode.Move;
                // Example: assigning an int* to an int is reported with levels 0 and 1.
                if (vs1.pointerlevel != vs2.pointerlevel)
                {
                    AddError(myP, "Pointer level inconsistency error(vs1=" + IntToStr(vs1.pointerlevel) + " vs2=" + IntToStr(vs2.pointerlevel) + ")");
                    return -1;
                }
                if (vs1.nBase == 1)
                    return -1;
                if ((vs1.nBase & 7) == 5 || (vs1.nBase & 7) == 3)
                {
                    if (vs2.pointerlevel > 0)
                        Inst.opt1 = MIopmake(7, (byte)vs2.nBase);
                    else
                        Inst.opt1 = MIopmake((byte)vs2.type, (byte)vs2.nBase);

                    Inst.opr1 = vs2.val;

                    if (vs1.pointerlevel > 0)
                        Inst.opt2 = MIopmake(7, (byte)vs1.nBase);
                    else
                        Inst.opt2 = MIopmake((byte)vs1.type, (byte)vs1.nBase);

                    Inst.opr2 = vs1.val;
                }
                else if ((vs1.nBase & 7) == 4)
                {
                    if (vs2.pointerlevel > 0)
                        Inst.opt1 = MIopmake(7, (byte)vs2.nBase);
                    else
                        Inst.opt1 = MIopmake((byte)vs2.type, (byte)vs2.nBase);
                    Inst.opr1 = vs2.val;
                    Inst.opt2 = MIopmake((byte)vs1.type, (byte)((byte)vs1.nBase | 8));
                    Inst.opr2 = vs1.val;
                }
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
            }
            //
            //	standard arithmatic
            //
            else
            {
                int lastType = 0;
                if (op == 43)
                {
                    if (vs1.pointerlevel > 0 && vs2.pointerlevel > 0)
                        return -1;
                    lastType = GetTypeConsistency(vs1, vs2, 0);
                    MakeInstruction(vs1, vs2, vs3, 2, lastType, myP);
                }
                else if (op == 45)
                {
                    if (vs1.pointerlevel > 0 && vs2.pointerlevel > 0)
                        return -1;
                    lastType = GetTypeConsistency(vs1, vs2, 0);
                    MakeInstruction(vs1, vs2, vs3, 3, lastType, myP);
                }
                else if (op == 42)
                {
                    if (vs1.pointerlevel > 0 || vs2.pointerlevel > 0)
                        return -1;
                    lastType = GetTypeConsistency(vs1, vs2, 0);
                    MakeInstruction(vs1, vs2, vs3, 4, lastType, myP);
                }
                else if (op == 47)
                {
                    if (vs1.pointerlevel > 0 || vs2.pointerlevel > 0)
                        return -1;
                    lastType = GetTypeConsistency(vs1, vs2, 0);
                    MakeInstruction(vs1, vs2, vs3, 5, CCompiler.FloatType, myP);
                }
                else if (op == 37)
                {
                    if (vs1.pointerlevel > 0 || vs2.pointerlevel > 0)
                        return -1;
                    lastType = GetTypeConsistency(vs1, vs2, 0);
                    MakeInstruction(vs1, vs2, vs3, 6, lastType, myP);
                }
                else if (op == CCompiler.GLEFT_OP) // <<
                {
                    MakeInstruction(vs1, vs2, vs3, 10, vs1.type, myP);
                }
                else if (op == CCompiler.GRIGHT_OP) // >>
                {
                    MakeInstruction(vs1, vs2, vs3, 11, vs1.type, myP);
                }
                else if (op == 60) // <
                {
                    MakeInstruction2(vs1, vs2, vs3, 18, CCompiler.BitType, myP);
                }
                else if (op == 62) // >
                {
                    MakeInstruction2(vs1, vs2, vs3, 16, CCompiler.BitType, myP);
                }
                else if (op == CCompiler.GLE_OP) // <=
                {
                    MakeInstruction2(vs1, vs2, vs3, 19, CCompiler.BitType, myP);
                }
                else if (op == CCompiler.GGE_OP) // >=
                {
                    MakeInstruction2(vs1, vs2, vs3, 17, CCompiler.BitType, myP);
                }
                else if (op == CCompiler.GEQ_OP) // ==
                {
                    MakeInstruction2(vs1, vs2, vs3, CCompiler.ParmType, CCompiler.BitType, myP);
                }
                else if (op == CCompiler.GNE_OP) // !=
                {
                    MakeInstruction2(vs1, vs2, vs3, CCompiler.LVarType, CCompiler.BitType, myP);
                }
                else if (op == 38) // and
                {
                    if (vs1.pointerlevel > 0 || vs2.pointerlevel > 0)
                        return -1;
                    lastType = GetTypeConsistency(vs1, vs2, 0);
                    MakeInstruction(vs1, vs2, vs3, 7, lastType, myP);
                }
                else if (op == 94) // exclusive or
                {
                    if (vs1.pointerlevel > 0 || vs2.pointerlevel > 0)
                        return -1;
                    lastType = GetTypeConsistency(vs1, vs2, 0);
                    MakeInstruction(vs1, vs2, vs3, 9, lastType, myP);
                }
                else if (op == 124) // inclusive or
                {
                    if (vs1.pointerlevel > 0 || vs2.pointerlevel > 0)
                        return -1;
                    lastType = GetTypeConsistency(vs1, vs2, 0);
                    MakeInstruction(vs1, vs2, vs3, 8, lastType, myP);
                }
                else if (op == CCompiler.GAND_OP) // logical and
                {
                    if (vs1.pointerlevel > 0 || vs2.pointerlevel > 0)
                        return -1;
                    MakeInstruction(vs1, vs2, vs3, 13, CCompiler.BitType, myP);
                }
                else if (op == CCompiler.GOR_OP) // logical or
                {
                    if (vs1.pointerlevel > 0 || vs2.pointerlevel > 0)
                        return -1;
                    MakeInstruction(vs1, vs2, vs3, 14, CCompiler.BitType, myP);
                }
            }
            return 0;
        }

        /// <summary>
        /// Picks the type that results from mixing two operand types. A pointer wins first:
        /// PointerType, then the type of whichever operand has a pointer level. Otherwise stype
        /// holds two entries per type code, a rank and a group; different groups give -1, and
        /// within a group the higher rank wins, the right type on a tie. Example: int (7) and float
        /// (9) are both in group 10 with ranks 4 and 6, so float results.
        /// </summary>
        private int GetTypeConsistency(VarStack vs1, VarStack vs2, int force)
        {
            int[] stype = {
                    0, 10,
                    1, 10,
                    2, 10,
                    2, 11,
                    3, 10,
                    4, 10,
                    4, 10,
                    4, 10,
                    6, 10,
                    6, 10,
                    5, 10,
                    5, 12,
                    7, 13,
                    8, 10,
                    9, 14 };
            if (vs1.type == CCompiler.PointerType || vs2.type == CCompiler.PointerType)
                return CCompiler.PointerType;
            if (vs1.pointerlevel > 0)
                return (int)vs1.type;
            if (vs2.pointerlevel > 0)
                return (int)vs2.type;
            if (stype[vs1.type * 2 + 1] != stype[vs2.type * 2 + 1])
            {
                return -1;
            }

            int resultType;
            if (stype[vs1.type * 2] > stype[vs2.type * 2])
                resultType = vs1.type;
            else
                resultType = vs2.type;


            // With force 1, immediates are converted to the result type, so folding works on
            // matching union members.
            if (force == 1)
            {
                if (vs1.nBase == 1)
                    ConvValTypeConsistency(vs1, resultType);
                if (vs2.nBase == 1)
                    ConvValTypeConsistency(vs2, resultType);
            }
            return resultType;
        }

        /// <summary>
        /// Emits one arithmetic or bitwise instruction with opcode number op and leaves the result
        /// on the value stack, described by vs3. Pointer arithmetic first scales the integer side
        /// by the pointed-to type's size onto the value stack, e.g. p + 2 with an int* multiplies 2
        /// by 4, and the result keeps the pointer's level.
        /// </summary>
        private int MakeInstruction(VarStack vs1, VarStack vs2, VarStack vs3, int op, int lastType, ExpParseTreeNode myP)
        {
            if (vs1.pointerlevel > 0 || vs2.pointerlevel > 0)
            {
                if (vs1.pointerlevel > 0)
                {
                    if (vs1.ptype == null)
                        return -1;


                    if ((vs1.nBase & 7) == 4 && (op == 2 || op == 3))
                    {
                        AddError(myP, "Code cannot makable, rewrite expression. ");
                        return -1;
                    }


                    MIClearInst(Inst);
                    Inst.opcode = Opcode.Mul;
                    Inst.opt1 = MIopmake(7, 1);
                    Inst.opr1.i = (uint)vs1.ptype.size;
                    if (vs2.pointerlevel > 0)
                        Inst.opt2 = MIopmake(7, (byte)vs2.nBase);
                    else
                        Inst.opt2 = MIopmake((byte)vs2.type, (byte)vs2.nBase);
                    Inst.opr2 = vs2.val;
                    Inst.opt3 = MIopmake(7, 4);
                    Inst.opr3.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;

                    vs2.nBase = 4;
                    vs2.type = CCompiler.IntType;
                    vs2.val.i = 0;

                    if (vs3 != null)
                        vs3.pointerlevel = (int)vs1.pointerlevel;
                }
                else
                {
                    if (vs2.ptype == null)
                        return -1;

                    if ((vs2.nBase & 7) == 4 && (op == 2 || op == 3))
                    {
                        AddError(myP, "Code cannot makable, rewrite expression. ");
                        return -1;
                    }

                    MIClearInst(Inst);
                    Inst.opcode = Opcode.Mul;
                    Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                    Inst.opr1 = vs1.val;
                    Inst.opt2 = MIopmake(7, 1);
                    Inst.opr2.i = (uint)vs2.ptype.size;
                    Inst.opt3 = MIopmake(7, 4);
                    Inst.opr3.i = 0;
                    AddFuncDefFuncCode(funcDef, Inst);
                    pc++;

                    vs1.nBase = 4;
                    vs1.type = CCompiler.IntType;
                    vs1.val.i = 0;

                    if (vs3 != null)
                        vs3.pointerlevel = (int)vs2.pointerlevel;
                }
            }
            //
            //	generating
            //
            MIClearInst(Inst);
            // op is the opcode number passed by BinaryCodeGen, e.g. 2 for '+' and 3 for '-'.
            Inst.opcode = (Opcode)op;
            int vtype = lastType;
            int base1 = (int)(vs1.nBase & 7);
            int base2 = (int)(vs2.nBase & 7);
            if (base1 == 1 || base1 == 5 || base1 == 3)
            {
                if (vs1.pointerlevel > 0)
                    Inst.opt1 = MIopmake(7, (byte)vs1.nBase);
                else
                    Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                Inst.opr1 = vs1.val;


                if (vs2.pointerlevel > 0)
                    Inst.opt2 = MIopmake(7, (byte)vs2.nBase);
                else
                    Inst.opt2 = MIopmake((byte)vs2.type, (byte)vs2.nBase);
                Inst.opr2 = vs2.val;
                if (vs3 != null)
                {
                    if (vs3.pointerlevel > 0)
                    {
                        Inst.opt3 = MIopmake(7, 4);
                        Inst.opr3.i = 0;
                    }
                    else
                    {
                        Inst.opt3 = MIopmake((byte)vtype, 4);
                        Inst.opr3.i = 0;
                    }
                }
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
            }
            else if (base1 == 4)
            {

                if (vs2.pointerlevel > 0)
                    Inst.opt2 = MIopmake(7, (byte)vs2.nBase);
                else
                    Inst.opt2 = MIopmake((byte)vs2.type, (byte)vs2.nBase);
                Inst.opr2 = vs2.val;

                if (vs1.pointerlevel > 0)
                    Inst.opt1 = MIopmake(7, (byte)vs1.nBase);
                else
                    Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);

                // When both operands are on the value stack, the first is given as -4, the entry
                // below the top, since the second was pushed after it.
                if (base2 == 4)
                {
                    int tt = -4;
                    Inst.opr1.i = (uint)tt;
                }
                else
                    Inst.opr1.i = 0;

                if (vs3 != null)
                {
                    if (vs3.pointerlevel > 0)
                    {
                        Inst.opt3 = MIopmake(7, 4);
                        Inst.opr3.i = 0;
                    }
                    else
                    {
                        Inst.opt3 = MIopmake((byte)vtype, 4);
                        Inst.opr3.i = 0;
                    }
                }
                AddFuncDefFuncCode(funcDef, Inst);
                pc++;
            }
            // The result is an int on the value stack for pointers, otherwise of type lastType.
            vs3.nBase = 4;
            vs3.val.i = 0;
            if (vs3.pointerlevel > 0)
                vs3.type = CCompiler.IntType;
            else
                vs3.type = vtype;

            return 0;
        }
        /// <summary>
        /// Emits a comparison whose bit result goes to the value stack (type 1, mode 4); vs3
        /// becomes a plain bit value without pointer level or dimensions. Two operands both on the
        /// value stack use -4 for the first.
        /// </summary>
        private int MakeInstruction2(VarStack vs1, VarStack vs2, VarStack vs3, int op, int lastType, ExpParseTreeNode myP)
        {
            MIClearInst(Inst);
            Inst.opcode = (Opcode)op;
            int base1 = (int)(vs1.nBase & 7);
            int base2 = (int)(vs2.nBase & 7);

            if (base1 == 4 && base2 == 4)
            {
                Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                int tt = -4;
                Inst.opr1.i = (uint)tt;
            }
            else
            {
                Inst.opt1 = MIopmake((byte)vs1.type, (byte)vs1.nBase);
                Inst.opr1 = vs1.val;
            }
            Inst.opt2 = MIopmake((byte)vs2.type, (byte)vs2.nBase);
            Inst.opr2 = vs2.val;
            Inst.opt3 = MIopmake(1, 4);
            Inst.opr3.i = 0;
            AddFuncDefFuncCode(funcDef, Inst);
            pc++;

            vs3.nBase = 4;
            vs3.val.i = 0;
            vs3.type = CCompiler.BitType;
            vs3.pointerlevel = 0;
            vs3.count = 0;
            return 0;
        }

        /// <summary>
        /// Converts an immediate's value to targetType by reading the union member of its current
        /// type and writing the target's member, then sets its type. To bit, any nonzero becomes 1;
        /// narrowing truncates, so int 300 to byte gives 44. Any target not listed, float and real
        /// among them, gets a float value.
        /// </summary>
        private void ConvValTypeConsistency(VarStack vs, int targetType)
        {
            int vtype = vs.type;

            if (targetType == vs.type)
                return;

            if (targetType == CCompiler.BitType)
            {
                if (vtype == CCompiler.BitType || vtype == CCompiler.ByteType || vtype == CCompiler.CharType)
                    vs.val.b = (byte)(vs.val.b > 0 ? 1 : 0);
                else if (vtype == CCompiler.WordType)
                    vs.val.b = (byte)(vs.val.w > 0 ? 1 : 0);
                else if (vtype == CCompiler.IntType || vtype == CCompiler.DWordType || vtype == CCompiler.LWordType)
                    vs.val.b = (byte)(vs.val.i > 0 ? 1 : 0);
                else if (vtype == CCompiler.LongType || vtype == CCompiler.PointerType)
                    vs.val.b = (byte)(vs.val.l > 0 ? 1 : 0);
                else
                    vs.val.b = (byte)(vs.val.f > 0 ? 1 : 0);
            }
            else if (targetType == CCompiler.ByteType || targetType == CCompiler.CharType)
            {
                if (vtype == CCompiler.BitType || vtype == CCompiler.ByteType || vtype == CCompiler.CharType)
                    vs.val.b = (vs.val.b);
                else if (vtype == CCompiler.WordType)
                    vs.val.b = (byte)(vs.val.w);
                else if (vtype == CCompiler.IntType || vtype == CCompiler.DWordType || vtype == CCompiler.LWordType)
                    vs.val.b = (byte)(vs.val.i);
                else if (vtype == CCompiler.LongType || vtype == CCompiler.PointerType)
                    vs.val.b = (byte)(vs.val.l);
                else
                    vs.val.b = (byte)(vs.val.f);
            }
            else if (targetType == CCompiler.WordType)
            {
                if (vtype == CCompiler.BitType || vtype == CCompiler.ByteType || vtype == CCompiler.CharType)
                    vs.val.w = vs.val.b;
                else if (vtype == CCompiler.WordType)
                    vs.val.w = vs.val.w;
                else if (vtype == CCompiler.IntType || vtype == CCompiler.DWordType || vtype == CCompiler.LWordType)
                    vs.val.w = (ushort)(vs.val.i);
                else if (vtype == CCompiler.LongType || vtype == CCompiler.PointerType)
                    vs.val.w = (ushort)(vs.val.l);
                else
                    vs.val.w = (ushort)(vs.val.f);
            }
            else if (targetType == CCompiler.IntType || targetType == CCompiler.DWordType || targetType == CCompiler.LWordType)
            {
                if (vtype == CCompiler.BitType || vtype == CCompiler.ByteType || vtype == CCompiler.CharType)
                    vs.val.i = vs.val.b;
                else if (vtype == CCompiler.WordType)
                    vs.val.i = vs.val.w;
                else if (vtype == CCompiler.IntType || vtype == CCompiler.DWordType || vtype == CCompiler.LWordType)
                    vs.val.i = (vs.val.i);
                else if (vtype == CCompiler.LongType || vtype == CCompiler.PointerType)
                    vs.val.i = (uint)(vs.val.l);
                else
                    vs.val.i = (uint)(vs.val.f);
            }
            else if (targetType == CCompiler.LongType || targetType == CCompiler.PointerType)
            {
                if (vtype == CCompiler.BitType || vtype == CCompiler.ByteType || vtype == CCompiler.CharType)
                    vs.val.l = vs.val.b;
                else if (vtype == CCompiler.WordType)
                    vs.val.l = vs.val.w;
                else if (vtype == CCompiler.IntType || vtype == CCompiler.DWordType || vtype == CCompiler.LWordType)
                    vs.val.l = vs.val.i;
                else if (vtype == CCompiler.LongType || vtype == CCompiler.PointerType)
                    vs.val.l = vs.val.l;
                else
                    vs.val.l = (uint)vs.val.f;
            }
            else
            {
                if (vtype == CCompiler.BitType || vtype == CCompiler.ByteType || vtype == CCompiler.CharType)
                    vs.val.f = vs.val.b;
                else if (vtype == CCompiler.WordType)
                    vs.val.f = vs.val.w;
                else if (vtype == CCompiler.IntType || vtype == CCompiler.DWordType || vtype == CCompiler.LWordType)
                    vs.val.f = vs.val.i;
                else if (vtype == CCompiler.LongType || vtype == CCompiler.PointerType)
                    vs.val.f = vs.val.l;
                else
                    vs.val.f = (float)vs.val.f;
            }
            vs.type = targetType;
        }

        /// <summary>
        /// The result goes into vs1, the left entry.
        /// </summary>
        private int BinaryCalculateValue(VarStack vs1, VarStack vs2, int op)
        {
            return BinaryCalculateValue(vs1, vs2, vs1, op);
        }
        /// <summary>
        /// Folds a binary operator on two immediates into vs3. Differing types are first converted
        /// to a common one, -1 if they do not mix. For bits, + and - are exclusive or; division
        /// gives float for word, int and long operands; comparisons and the logical operators give
        /// a bit.
        /// </summary>
        private int BinaryCalculateValue(VarStack vs1, VarStack vs2, VarStack vs3, int op)
        {
            int lastType;
            if (vs1.nBase != 1 || vs2.nBase != 1)
                return -1;

            if (vs1.type != vs2.type)
            {
                lastType = GetTypeConsistency(vs1, vs2, 1);
                if (lastType < 0)
                    return -1;
            }
            // vs3 takes vs1's type, which after the conversion is the common type.
            vs3.type = vs1.type;
            vs3.nBase = 1;
            lastType = vs3.type;

            //
            //	+ operation
            //
            if (op == 43)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b ^ vs2.val.b);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                    vs3.val.b = (byte)(vs1.val.b + vs2.val.b);
                else if (lastType == CCompiler.WordType)
                    vs3.val.w = (ushort)(vs1.val.w + vs2.val.w);
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                    vs3.val.i = (uint)(vs1.val.i + vs2.val.i);
                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                    vs3.val.l = (vs1.val.l + vs2.val.l);
                else
                    vs3.val.f = (float)(vs1.val.f + vs2.val.f);
            }
            //
            //	- operation
            //
            if (op == 45)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b ^ vs2.val.b);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                    vs3.val.b = (byte)(vs1.val.b - vs2.val.b);
                else if (lastType == CCompiler.WordType)
                    vs3.val.w = (ushort)(vs1.val.w - vs2.val.w);
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                    vs3.val.i = (uint)(vs1.val.i - vs2.val.i);

                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                    vs3.val.l = (vs1.val.l - vs2.val.l);
                else
                    vs3.val.f = (float)(vs1.val.f - vs2.val.f);
            }
            //
            //	* operation
            //
            else if (op == 42)
            {
                if (lastType == CCompiler.BitType)
                    return -1;
                if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                    vs3.val.b = (byte)(vs1.val.b * vs2.val.b);
                else if (lastType == CCompiler.WordType)
                    vs3.val.w = (ushort)(vs1.val.w * vs2.val.w);
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                    vs3.val.i = (uint)(vs1.val.i * vs2.val.i);

                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                    vs3.val.l = (vs1.val.l * vs2.val.l);
                else
                    vs3.val.f = (float)(vs1.val.f * vs2.val.f);
            }
            //
            //	/ operation
            //
            else if (op == 47)
            {
                if (lastType == CCompiler.BitType)
                    return -1;
                if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                    vs3.val.b = (byte)(vs1.val.b / vs2.val.b);
                else if (lastType == CCompiler.WordType)
                {
                    // Example: 7 / 2 as int gives 3.5 of type float.
                    vs3.val.f = (float)vs1.val.w / (float)vs2.val.w;
                    vs3.type = CCompiler.FloatType;
                }
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                {
                    vs3.val.f = (float)vs1.val.i / (float)vs2.val.i;
                    vs3.type = CCompiler.FloatType;
                }
                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                {
                    vs3.val.f = (float)vs1.val.l / (float)vs2.val.l;
                    vs3.type = CCompiler.FloatType;
                }
                else
                    vs3.val.f = (float)(vs1.val.f / vs2.val.f);
            }
            //
            //	% operation
            //
            else if (op == 37)
            {
                if (lastType == CCompiler.BitType)
                    return -1;
                if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                    vs3.val.b = (byte)(vs1.val.b % vs2.val.b);
                else if (lastType == CCompiler.WordType)
                    vs3.val.w = (ushort)(vs1.val.w % vs2.val.w);
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                    vs3.val.i = (uint)(vs1.val.i % vs2.val.i);

                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                    vs3.val.l = (vs1.val.l % vs2.val.l);
                else
                    return -1;
            }
            //
            //	<< operation
            //
            else if (op == CCompiler.GLEFT_OP)
            {
                if (lastType == CCompiler.BitType)
                    return -1;
                if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                    vs3.val.b = (byte)(vs1.val.b << (int)vs2.val.b);
                else if (lastType == CCompiler.WordType)
                    vs3.val.w = (ushort)(vs1.val.w << (int)vs2.val.w);
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                    vs3.val.i = (uint)(vs1.val.i << (int)vs2.val.i);

                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                    vs3.val.l = (vs1.val.l << (int)vs2.val.l);
                else
                    return -1;
            }
            //
            //	>>
            //
            else if (op == CCompiler.GRIGHT_OP)
            {
                if (lastType == CCompiler.BitType)
                    return -1;
                if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                    vs3.val.b = (byte)(vs1.val.b >> (int)vs2.val.b);
                else if (lastType == CCompiler.WordType)
                    vs3.val.w = (ushort)(vs1.val.w >> (int)vs2.val.w);
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                    vs3.val.i = (uint)(vs1.val.i >> (int)vs2.val.i);

                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                    vs3.val.l = (vs1.val.l >> (int)vs2.val.l);
                else
                    return -1;
            }
            //
            //	<
            //
            else if (op == 60)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b < vs2.val.b ? 1 : 0);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                {
                    vs3.val.b = (byte)(vs1.val.b < vs2.val.b ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.WordType)
                {
                    vs3.val.b = (byte)(vs1.val.w < vs2.val.w ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                {
                    vs3.val.b = (byte)(vs1.val.i < vs2.val.i ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                {
                    vs3.val.b = (byte)(vs1.val.l < vs2.val.l ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else
                {
                    vs3.val.b = (byte)(vs1.val.f < vs2.val.f ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
            }
            //
            //	>
            //
            else if (op == 62)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b > vs2.val.b ? 1 : 0);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                {
                    vs3.val.b = (byte)(vs1.val.b > vs2.val.b ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.WordType)
                {
                    vs3.val.b = (byte)(vs1.val.w > vs2.val.w ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                {
                    vs3.val.b = (byte)(vs1.val.i > vs2.val.i ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                {
                    vs3.val.b = (byte)(vs1.val.l > vs2.val.l ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else
                {
                    vs3.val.b = (byte)(vs1.val.f > vs2.val.f ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
            }
            //
            //	<=
            //
            else if (op == CCompiler.GLE_OP)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b > vs2.val.b ? 0 : 1);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                {
                    vs3.val.b = (byte)(vs1.val.b > vs2.val.b ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.WordType)
                {
                    vs3.val.b = (byte)(vs1.val.w > vs2.val.w ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                {
                    vs3.val.b = (byte)(vs1.val.i > vs2.val.i ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                {
                    vs3.val.b = (byte)(vs1.val.l > vs2.val.l ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else
                {
                    vs3.val.b = (byte)(vs1.val.f <= vs2.val.f ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
            }
            //
            //	>=
            //
            else if (op == CCompiler.GGE_OP)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b < vs2.val.b ? 0 : 1);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                {
                    vs3.val.b = (byte)(vs1.val.b < vs2.val.b ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.WordType)
                {
                    vs3.val.b = (byte)(vs1.val.w < vs2.val.w ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                {
                    vs3.val.b = (byte)(vs1.val.i < vs2.val.i ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                {
                    vs3.val.b = (byte)(vs1.val.l < vs2.val.l ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else
                {
                    vs3.val.b = (byte)(vs1.val.f >= vs2.val.f ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
            }
            //
            //	==
            //
            else if (op == CCompiler.GEQ_OP)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b == vs2.val.b ? 1 : 0);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                {
                    vs3.val.b = (byte)(vs1.val.b == vs2.val.b ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.WordType)
                {
                    vs3.val.b = (byte)(vs1.val.w == vs2.val.w ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                {
                    vs3.val.b = (byte)(vs1.val.i == vs2.val.i ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                {
                    vs3.val.b = (byte)(vs1.val.l == vs2.val.l ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
                else
                {
                    vs3.val.b = (byte)(vs1.val.f == vs2.val.f ? 1 : 0);
                    vs3.type = CCompiler.BitType;
                }
            }
            //
            //	!=
            //
            else if (op == CCompiler.GNE_OP)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b == vs2.val.b ? 0 : 1);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                {
                    vs3.val.b = (byte)(vs1.val.b == vs2.val.b ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.WordType)
                {
                    vs3.val.b = (byte)(vs1.val.w == vs2.val.w ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                {
                    vs3.val.b = (byte)(vs1.val.i == vs2.val.i ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else if (lastType == CCompiler.LongType || lastType == CCompiler.PointerType)
                {
                    vs3.val.b = (byte)(vs1.val.l == vs2.val.l ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
                else
                {
                    vs3.val.b = (byte)(vs1.val.f == vs2.val.f ? 0 : 1);
                    vs3.type = CCompiler.BitType;
                }
            }
            //
            //	&
            //
            else if (op == 38)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b & vs2.val.b);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                    vs3.val.b = (byte)(vs1.val.b & vs2.val.b);
                else if (lastType == CCompiler.WordType)
                    vs3.val.w = (ushort)(vs1.val.w & vs2.val.w);
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                    vs3.val.i = (uint)(vs1.val.i & vs2.val.i);
                else if (lastType == CCompiler.LongType)
                    vs3.val.l = (vs1.val.l & vs2.val.l);
                else
                    return -1;
            }
            //
            //	|
            //
            else if (op == 124)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b | vs2.val.b);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                    vs3.val.b = (byte)(vs1.val.b | vs2.val.b);
                else if (lastType == CCompiler.WordType)
                    vs3.val.w = (ushort)(vs1.val.w | vs2.val.w);
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                    vs3.val.i = (uint)(vs1.val.i | vs2.val.i);
                else if (lastType == CCompiler.LongType)
                    vs3.val.l = (vs1.val.l | vs2.val.l);
                else
                    return -1;
            }
            //
            //	^
            //
            else if (op == 94)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b ^ vs2.val.b);
                else if (lastType == CCompiler.ByteType || lastType == CCompiler.CharType)
                    vs3.val.b = (byte)(vs1.val.b ^ vs2.val.b);
                else if (lastType == CCompiler.WordType)
                    vs3.val.w = (ushort)(vs1.val.w ^ vs2.val.w);
                else if (lastType == CCompiler.IntType || lastType == CCompiler.DWordType || lastType == CCompiler.LWordType)
                    vs3.val.i = (uint)(vs1.val.i ^ vs2.val.i);
                else if (lastType == CCompiler.LongType)
                    vs3.val.l = (vs1.val.l ^ vs2.val.l);
                else
                    return -1;
            }
            //
            //	&&
            //
            else if (op == CCompiler.GAND_OP)
            {
                // && converts non-bit operands to bits first, so 2 && 4 gives 1.
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b & vs2.val.b);
                else
                {
                    ConvValTypeConsistency(vs1, CCompiler.BitType);
                    ConvValTypeConsistency(vs2, CCompiler.BitType);
                    vs3.val.b = (byte)(vs1.val.b & vs2.val.b);
                    vs3.type = CCompiler.BitType;
                }
            }
            //
            //	||
            //
            else if (op == CCompiler.GOR_OP)
            {
                if (lastType == CCompiler.BitType)
                    vs3.val.b = (byte)(vs1.val.b | vs2.val.b);
                ConvValTypeConsistency(vs1, CCompiler.BitType);
                ConvValTypeConsistency(vs2, CCompiler.BitType);
                vs3.val.b = (byte)(vs1.val.b | vs2.val.b);
                vs3.type = CCompiler.BitType;
            }
            return 0;
        }

        /// <summary>
        /// Additive level. Example: 2 + 3 folds to the immediate 5, while x + 3 resolves x and
        /// emits an Add onto the value stack. Only '+' and '-' are accepted.
        /// </summary>
        private int PTNadditiveexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_additive_expression)
            {
                out1 = PTNmultiplicativeexpression(myP);
                if (out1 < 0)
                    return -1;

                return 0;
            }

            int t;
            NodeData ptn = myP.d;
            out1 = PTNadditiveexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            t = ptn.e_type;

            ptn = ptn.next;
            out1 = PTNmultiplicativeexpression((ExpParseTreeNode)ptn.e_val);

            if (out1 < 0)
                return -1;

            if (t == 43 || t == 45)
            {
                if (VarStackCount < 2)
                    return -1;

                if (varStack[VarStackCount - 1].nBase == 1 && varStack[VarStackCount - 2].nBase == 1)
                {
                    out1 = BinaryCalculateValue(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t);
                    if (out1 < 0)
                        return -1;
                    MinusVarStackCount(1);
                    return 0;
                }
                else
                {
                    IdentifierToVar(myP, VarStackCount - 1);
                    IdentifierToVar(myP, VarStackCount - 2);
                    out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);
                    if (out1 < 0)
                        return -1;
                    MinusVarStackCount(1);
                    return 0;
                }
            }
            return -1;
        }
        /// <summary>
        /// Shift level: the left operand is a shift expression, the right an additive one; shifts
        /// keep the left operand's type.
        /// </summary>
        private int PTNshiftexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_shift_expression)
            {
                out1 = PTNadditiveexpression(myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }

            int t;
            NodeData ptn = myP.d;
            out1 = PTNshiftexpression((ExpParseTreeNode)ptn.e_val);

            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            t = ptn.e_type;

            ptn = ptn.next;
            out1 = PTNadditiveexpression((ExpParseTreeNode)ptn.e_val);

            if (out1 < 0)
                return -1;

            if (t == CCompiler.GLEFT_OP || t == CCompiler.GRIGHT_OP)
            {
                if (VarStackCount < 2)
                    return -1;

                if (varStack[VarStackCount - 1].nBase == 1 && varStack[VarStackCount - 2].nBase == 1)
                {
                    out1 = BinaryCalculateValue(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t);
                    MinusVarStackCount(1);
                    return out1;
                }

                IdentifierToVar(myP, VarStackCount - 1);
                IdentifierToVar(myP, VarStackCount - 2);
                out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);

                if (out1 < 0)
                    return -1;
                MinusVarStackCount(1);
                return 0;
            }
            return -1;
        }
        /// <summary>
        /// Relational level: '&lt;', '&gt;', &lt;= and &gt;= give a bit, so 3 &lt; 5 folds to the
        /// bit 1.
        /// </summary>
        private int PTNrelationalexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_relational_expression)
            {
                out1 = PTNshiftexpression(myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }


            int t;
            NodeData ptn = myP.d;
            out1 = PTNrelationalexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            t = ptn.e_type;

            ptn = ptn.next;
            out1 = PTNshiftexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            if (t == 60 || t == 62 || t == CCompiler.GLE_OP || t == CCompiler.GGE_OP)
            {
                if (VarStackCount < 2)
                    return -1;

                if (varStack[VarStackCount - 1].nBase == 1 && varStack[VarStackCount - 2].nBase == 1)
                {
                    out1 = BinaryCalculateValue(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t);
                    MinusVarStackCount(1);
                    return out1;
                }

                IdentifierToVar(myP, VarStackCount - 1);
                IdentifierToVar(myP, VarStackCount - 2);
                out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);

                if (out1 < 0)
                    return -1;
                MinusVarStackCount(1);
                return 0;
            }
            return -1;
        }
        /// <summary>
        /// Equality level: == and != give a bit through the ParmType and LVarType opcode numbers.
        /// </summary>
        private int PTNequalityexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_equality_expression)
            {
                out1 = PTNrelationalexpression(myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }


            int t;
            NodeData ptn = myP.d;
            out1 = PTNequalityexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            t = ptn.e_type;

            ptn = ptn.next;
            out1 = PTNrelationalexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            if (t == CCompiler.GEQ_OP || t == CCompiler.GNE_OP)
            {
                if (VarStackCount < 2)
                    return -1;

                if (varStack[VarStackCount - 1].nBase == 1 && varStack[VarStackCount - 2].nBase == 1)
                {
                    out1 = BinaryCalculateValue(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t);
                    MinusVarStackCount(1);
                    return out1;
                }

                IdentifierToVar(myP, VarStackCount - 1);
                IdentifierToVar(myP, VarStackCount - 2);
                out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);

                if (out1 < 0)
                    return -1;
                MinusVarStackCount(1);
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Bitwise '&amp;' level (38); constants of types that do not mix, or floating ones, are
        /// refused by the fold.
        /// </summary>
        private int PTNandexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_and_expression)
            {
                out1 = PTNequalityexpression(myP);
                if (out1 < 0)
                    return -1;

                return 0;
            }

            int t;
            NodeData ptn = myP.d;

            out1 = PTNandexpression((ExpParseTreeNode)ptn.e_val);

            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            t = ptn.e_type;

            ptn = ptn.next;
            out1 = PTNequalityexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            if (t == 38)
            {
                if (VarStackCount < 2)
                    return -1;

                if (varStack[VarStackCount - 1].nBase == 1 && varStack[VarStackCount - 2].nBase == 1)
                {
                    out1 = BinaryCalculateValue(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t);
                    MinusVarStackCount(1);
                    return out1;
                }
                IdentifierToVar(myP, VarStackCount - 1);
                IdentifierToVar(myP, VarStackCount - 2);
                out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);

                if (out1 < 0)
                    return -1;
                MinusVarStackCount(1);

                return 0;
            }
            return -1;
        }
        /// <summary>
        /// Exclusive-or level, '^' (94).
        /// </summary>
        private int PTNexclusiveorexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_exclusive_or_expression)
            {
                out1 = PTNandexpression(myP);
                if (out1 < 0)
                    return -1;

                return 0;
            }

            int t;
            NodeData ptn = myP.d;
            out1 = PTNexclusiveorexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            t = ptn.e_type;

            ptn = ptn.next;
            out1 = PTNandexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            if (t == 94)
            {
                if (VarStackCount < 2)
                    return -1;

                if (varStack[VarStackCount - 1].nBase == 1 && varStack[VarStackCount - 2].nBase == 1)
                {
                    out1 = BinaryCalculateValue(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t);
                    MinusVarStackCount(1);
                    return out1;
                }
                IdentifierToVar(myP, VarStackCount - 1);
                IdentifierToVar(myP, VarStackCount - 2);
                out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);
                if (out1 < 0)
                    return -1;
                MinusVarStackCount(1);

                return 0;
            }
            return -1;
        }
        /// <summary>
        /// Inclusive-or level, '|' (124).
        /// </summary>
        private int PTNinclusiveorexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_inclusive_or_expression)
            {
                out1 = PTNexclusiveorexpression(myP);
                if (out1 < 0)
                    return -1;

                return 0;
            }


            int t;
            NodeData ptn = myP.d;
            out1 = PTNinclusiveorexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            t = ptn.e_type;

            ptn = ptn.next;
            out1 = PTNexclusiveorexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            if (t == 124)
            {
                if (VarStackCount < 2)
                    return -1;

                if (varStack[VarStackCount - 1].nBase == 1 && varStack[VarStackCount - 2].nBase == 1)
                {
                    out1 = BinaryCalculateValue(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t);
                    MinusVarStackCount(1);
                    return out1;
                }

                IdentifierToVar(myP, VarStackCount - 1);
                IdentifierToVar(myP, VarStackCount - 2);
                out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);
                if (out1 < 0)
                    return -1;
                MinusVarStackCount(1);

                return 0;
            }
            return -1;
        }
        /// <summary>
        /// Logical-and level. Both operands are compiled and evaluated before the single
        /// instruction, so the right side runs even when the left is false.
        /// </summary>
        private int PTNlogicalandexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_logical_and_expression)
            {
                out1 = PTNinclusiveorexpression(myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }


            int t;
            NodeData ptn = myP.d;
            out1 = PTNlogicalandexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            t = ptn.e_type;

            ptn = ptn.next;
            out1 = PTNinclusiveorexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            if (t == CCompiler.GAND_OP)
            {
                if (VarStackCount < 2)
                    return -1;

                if (varStack[VarStackCount - 1].nBase == 1 && varStack[VarStackCount - 2].nBase == 1)
                {
                    out1 = BinaryCalculateValue(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t);
                    MinusVarStackCount(1);
                    return out1;
                }
                IdentifierToVar(myP, VarStackCount - 1);
                IdentifierToVar(myP, VarStackCount - 2);
                out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);

                if (out1 < 0)
                    return -1;
                MinusVarStackCount(1);
                return 0;
            }
            return -1;
        }
        /// <summary>
        /// Logical-or level; as with &amp;&amp;, both operands are evaluated.
        /// </summary>
        private int PTNlogicalorexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_logical_or_expression)
            {
                out1 = PTNlogicalandexpression(myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }


            int t;
            NodeData ptn = myP.d;
            out1 = PTNlogicalorexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;
            ptn = ptn.next;
            t = ptn.e_type;

            ptn = ptn.next;
            out1 = PTNlogicalandexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            if (t == CCompiler.GOR_OP)
            {
                if (VarStackCount < 2)
                    return -1;

                if (varStack[VarStackCount - 1].nBase == 1 && varStack[VarStackCount - 2].nBase == 1)
                {
                    out1 = BinaryCalculateValue(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t);
                    MinusVarStackCount(1);
                    return out1;
                }

                IdentifierToVar(myP, VarStackCount - 1);
                IdentifierToVar(myP, VarStackCount - 2);
                out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);
                if (out1 < 0)
                    return -1;
                MinusVarStackCount(1);

                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Compiles c ? a : b with branches: CmpNE of c against 0 into a bit, BRF over a, a moved
        /// to the value stack, BR over b, then b moved to the value stack. Both branches leave
        /// their value in the same value-stack slot, and one operand entry, b's, remains.
        /// </summary>
        private int PTNconditionalexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_conditional_expression)
            {
                out1 = PTNlogicalorexpression(myP);
                if (out1 < 0)
                    return -1;
                return 0;
            }


            int tt1, pct1;
            NodeData ptn = myP.d;

            out1 = PTNlogicalorexpression((ExpParseTreeNode)ptn.e_val);

            if (out1 < 0)
                return -1;

            MIClearInst(Inst);
            Inst.opcode = Opcode.CmpNE;
            Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
            Inst.opr1 = varStack[VarStackCount - 1].val;
            Inst.opt2 = MIopmake(7, 1);
            Inst.opr2.i = 0;
            Inst.opt3 = MIopmake(1, 4);
            Inst.opr3.i = 0;
            AddFuncDefFuncCode(funcDef, Inst);
            pc++;

            // tt1 is the BRF's address, patched to the start of b.
            tt1 = pc;
            MIClearInst(Inst);
            Inst.opcode = Opcode.BRF;
            Inst.opt1 = MIopmake(1, 4);
            Inst.opr1.i = 0;
            Inst.opt2 = MIopmake(7, 1);
            Inst.opr2.i = 0;

            AddFuncDefFuncCode(funcDef, Inst);
            pc++;

            MinusVarStackCount(1);
            ptn = ptn.next;

            out1 = PTNexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0 || ValueToStack(myP) < 0)
                return -1;

            // a's entry is dropped; b's entry will describe the shared slot.
            MinusVarStackCount(1);

            // pct1 is the BR's address, patched to the end of b.
            pct1 = pc;

            MIClearInst(Inst);
            Inst.opcode = Opcode.BR;
            Inst.opt1 = MIopmake(7, 1);
            Inst.opr1.i = 0;

            AddFuncDefFuncCode(funcDef, Inst);
            pc++;

            ((LogicObj)funcDef.FuncCode[tt1 - this.startLinePos]).opr2.i = (uint)pc;
            ptn = ptn.next;

            out1 = PTNconditionalexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0 || ValueToStack(myP) < 0)
                return -1;

            ((LogicObj)funcDef.FuncCode[pct1 - this.startLinePos]).opr1.i = (uint)pc;
            return 0;
        }
        /// <summary>
        /// Moves the top entry's value onto the value stack unless it is there already, so that
        /// both branches of ?: leave their value in the same place.
        /// </summary>
        private int ValueToStack(ExpParseTreeNode myP)
        {
            if (IdentifierToVar(myP, VarStackCount - 1) < 0)
                return -1;
            if (varStack[VarStackCount - 1].nBase == 4)
                return 0;

            MIClearInst(Inst);
            Inst.opcode = Opcode.Move;
            Inst.opt1 = MIopmake((byte)varStack[VarStackCount - 1].type, (byte)varStack[VarStackCount - 1].nBase);
            Inst.opr1 = varStack[VarStackCount - 1].val;
            Inst.opt2 = MIopmake((byte)varStack[VarStackCount - 1].type, 4);
            Inst.opr2.i = 0;
            AddFuncDefFuncCode(funcDef, Inst);
            pc++;

            varStack[VarStackCount - 1].nBase = 4;
            varStack[VarStackCount - 1].val.i = 0;
            return 0;
        }
        /// <summary>
        /// Compiles 'target = value', right-associative: a = b = c compiles b = c first and then
        /// moves b into a. Only '=' (61) is supported; compound assignments are reported. The Move
        /// leaves the target entry on top as the expression's value.
        /// </summary>
        private int PTNassignmentexpression(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            int out1;
            if (myP.nodetype != ExpParser.PTN_assignment_expression)
            {
                out1 = PTNconditionalexpression(myP);
                if (out1 < 0)
                    return -1;

                // A plain expression is resolved, so a statement without assignment still yields a
                // variable entry.
                IdentifierToVar(myP, VarStackCount - 1);
                return 0;
            }

            int t;
            NodeData ptn;
            ptn = myP.d;
            out1 = PTNunaryexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            IdentifierToVar(myP, VarStackCount - 1);
            ptn = ptn.next;
            t = PTNassignmentoperator((ExpParseTreeNode)ptn.e_val);

            ptn = ptn.next;
            out1 = PTNassignmentexpression((ExpParseTreeNode)ptn.e_val);
            if (out1 < 0)
                return -1;

            if (t == 61)
            {
                IdentifierToVar(myP, VarStackCount - 1);
                IdentifierToVar(myP, VarStackCount - 2);
                out1 = BinaryCodeGen(varStack[VarStackCount - 2], varStack[VarStackCount - 1], t, myP);
                // Pops the value entry; the target stays.
                MinusVarStackCount(1);

            }
            else
            {
                AddError(myP, "Assignment Expression : not supported +=, -=, ... ");
                return -1;

            }

            return 0;
        }


        /// <summary>
        /// Returns the operator token: 61 for '=', a G*_ASSIGN code otherwise.
        /// </summary>
        private int PTNassignmentoperator(ExpParseTreeNode myP)
        {
            if (myP == null)
                return 0;

            NodeData ptn = myP.d;
            return ptn.e_type;
        }
        private int PTNparametertypelist(ExpParseTreeNode myP)
        {
            return 0;
        }
        private int PTNidentifierlist(ExpParseTreeNode myP)
        {
            return 0;
        }
        private int PTNtypequalifierlist(ExpParseTreeNode myP)
        {
            return 0;
        }
        private int PTNparameterlist(ExpParseTreeNode myP)
        {
            return 0;
        }
        private int PTNparameterdeclaration(ExpParseTreeNode myP)
        {
            return 0;
        }
        /// <summary>
        /// Only a pointer chain is accepted in a type name, as in (int *); any other abstract
        /// declarator is reported.
        /// </summary>
        private int PTNabstractdeclarator(ExpParseTreeNode myP)
        {
            int out1;

            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_abstract_declarator)
            {
                if (myP.nodetype == ExpParser.PTN_pointer)
                {
                    out1 = PTNpointer(myP);
                    if (out1 < 0)
                        return -1;
                    return 0;
                }
            }
            AddError(myP, "Not supported... 'type conversion' ");
            return -1;
        }
        private int PTNdirectabstractdeclarator(ExpParseTreeNode myP)
        {
            return 0;
        }
        /// <summary>
        /// A single type specifier sets DecOpt.typespecifier; other single nodes, such as
        /// qualifiers, are accepted with no effect.
        /// </summary>
        private int PTNspecifierqualifierlist(ExpParseTreeNode myP)
        {
            int out1;

            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_specifier_qualifier_list)
            {
                if (myP.nodetype == ExpParser.PTN_type_specifier)
                {
                    out1 = PTNtypespecifier(myP);
                    if (out1 < 0)
                        return -1;
                    return 0;
                }
                return 0;

            }

            NodeData ptn;
            ptn = myP.d;

            out1 = PTNtypespecifier(myP);
            if (out1 < 0)
                return -1;

            ptn = ptn.next;
            out1 = PTNspecifierqualifierlist(myP);
            if (out1 < 0)
                return -1;
            return 0;
        }
        private int PTNfunctiondefinition(ExpParseTreeNode myP)
        {
            return 0;
        }
        /// <summary>
        /// count 1: the body is only declarations, only statements, or one compound statement.
        /// count 2: declarations then statements, either of which may be null.
        /// </summary>
        private int PTNfunctionbody(ExpParseTreeNode myP)
        {
            int out1;
            if (myP == null)
                return 0;

            if (myP.nodetype != ExpParser.PTN_function_body)
            {
                return -1;
            }

            if (myP.count == 1)
            {
                NodeData ptn2 = myP.d;

                if (ptn2.e_type == ExpParser.PTN_declaration_list)
                {
                    out1 = PTNdeclarationlist((ExpParseTreeNode)ptn2.e_val);
                    if (out1 < 0)
                        return -1;
                    return 0;
                }
                else if (ptn2.e_type == ExpParser.PTN_statement_list)
                {
                    out1 = PTNstatementlist((ExpParseTreeNode)ptn2.e_val);
                    if (out1 < 0)
                        return -1;
                    return 0;
                }
                else if (ptn2.e_type == ExpParser.PTN_compound_statement)
                {
                    out1 = PTNcompoundstatement((ExpParseTreeNode)ptn2.e_val);
                    if (out1 < 0)
                        return -1;
                    return 0;
                }
            }
            if (myP.count == 2)
            {
                NodeData ptn2 = myP.d;
                if (ptn2.e_val != null)
                {
                    out1 = PTNdeclarationlist((ExpParseTreeNode)ptn2.e_val);
                    if (out1 < 0)
                        return -1;
                }
                ptn2 = ptn2.next;
                if (ptn2.e_val != null)
                {
                    out1 = PTNstatementlist((ExpParseTreeNode)ptn2.e_val);
                    if (out1 < 0)
                        return -1;
                }
            }
            return 0;

        }


        /// <summary>
        /// Fills the tables each compile uses: named constants, built-in types with byte sizes, and
        /// the module variables __retvar, __retvartemp and Q. Calls and value returns read
        /// __retvar, so this runs before CompileCFunction. Calling it again appends the constants
        /// and types a second time and reports the variables as existing.
        /// </summary>
        public int CreateDefaultVariable()
        {
            int tmp;

            //
            //	constant reg
            //
            AddConstDef("Active", "1");
            AddConstDef("Inactive", "0");
            AddConstDef("FBDLDType", "5");
            AddConstDef("SFCType", "6");
            AddConstDef("ActionType", "11");
            AddConstDef("Max_Queue", "50");
            AddConstDef("Max_StepQueue", "50");
            // true and false are constants, so they compile to the immediates 1 and 0.
            AddConstDef("true", "1");
            AddConstDef("false", "0");



            // SizeOF reads these sizes when variables and members are declared, while TypeSize
            // keeps its own table for sizeof, casts and pointer steps.
            tmp = AddTypeDef("void", 0, 0);
            tmp = AddTypeDef("bit", 1, 0);
            tmp = AddTypeDef("byte", 1, 0);
            tmp = AddTypeDef("char", 1, 0);
            tmp = AddTypeDef("word", 2, 0);
            tmp = AddTypeDef("dword", 4, 0);
            tmp = AddTypeDef("lword", 4, 0);
            tmp = AddTypeDef("short", 2, 0);
            tmp = AddTypeDef("int", 4, 0);
            tmp = AddTypeDef("long", 4, 0);
            tmp = AddTypeDef("float", 4, 0);
            tmp = AddTypeDef("real", 4, 0);
            tmp = AddTypeDef("double", 8, 0);
            tmp = AddTypeDef("time", 8, 0);
            tmp = AddTypeDef("string", 4, 0);
            tmp = AddTypeDef("any", 8, 0);
            tmp = AddTypeDef("pointer", 4, 0);
            tmp = AddTypeDef("static", 4, 0);

            // Both return slots are float-typed module variables at address 0.
            AddVarDef("__retvar", 0, 0, Type2String(CCompiler.FloatType), CCompiler.mAutoVar, 0);
            AddVarDef("__retvartemp", 0, 0, Type2String(CCompiler.FloatType), CCompiler.mAutoVar, 0);

            // Q is an array of Max_Queue (50) elements of type ActQueue; its element size is
            // whatever SizeOF finds for that name.
            AddVarDef("Q", StrToInt(GetConstDefVal("Max_Queue")), 0, "ActQueue", CCompiler.mAutoVar, 0);
            return 0;
        }



        /// <summary>
        /// Appends without checking for an existing name; FindConstDef returns the first match.
        /// </summary>
        private int AddConstDef(string mName1, string mVal1)
        {

            int index = this.ConstDef.Count;
            this.ConstDef.Add(new ConstMember());
            ((ConstMember)this.ConstDef[index]).mName = mName1;
            ((ConstMember)this.ConstDef[index]).mVal = mVal1;
            return index;
        }

        /// <summary>
        /// Appends a named type with its size; AddTypeDefMember later replaces the size as members
        /// are added.
        /// </summary>
        private int AddTypeDef(string mName1, int size, int index1)
        {

            int index = this.arrayTypeDef.Count;
            this.arrayTypeDef.Add(new TypeDef());
            ((TypeDef)this.arrayTypeDef[index]).Name = mName1;
            ((TypeDef)this.arrayTypeDef[index]).size = size;
            ((TypeDef)this.arrayTypeDef[index]).index = index1;
            return index;
        }
        /// <summary>
        /// Adds a member at the end of type index1 and sets the type's size to the member's end,
        /// aligned. Offsets follow the previous member: int a at 0 with 4 bytes, then char b[3] at
        /// 4, size 7, or 8 under LongAlign. Only the first dimension is used in these sums.
        /// </summary>
        public int AddTypeDefMember(int index1, string mName1, int mCount1, int mGType1, string mVType1)
        {
            int temp, index;

            TypeDef typeDef = (TypeDef)this.arrayTypeDef[index1];
            index = typeDef.mem.Count;
            typeDef.mem.Add(new TypeMember());
            TypeMember typeMember = (TypeMember)typeDef.mem[index];
            typeMember.mName = mName1;

            if (mCount1 > 0)
            {
                typeMember.arrCount = 1;
                typeMember.arrVal[0] = mCount1;
            }
            else
                typeMember.arrCount = 0;
            typeMember.mGType = mGType1;
            typeMember.mVType = mVType1;


            if (index > 0)
            {
                if (((TypeMember)typeDef.mem[index - 1]).arrCount > 0)
                    temp = ((TypeMember)typeDef.mem[index - 1]).mSAddr + ((TypeMember)typeDef.mem[index - 1]).arrVal[0] * ((TypeMember)typeDef.mem[index - 1]).mSize;
                else
                    temp = ((TypeMember)typeDef.mem[index - 1]).mSAddr + ((TypeMember)typeDef.mem[index - 1]).mSize;

            }
            else
                temp = 0;

            if (this.AlignMem == CCompiler.WordAlign)
            {
                if (temp % CCompiler.WordAlign > 0)
                    temp += CCompiler.WordAlign - temp % CCompiler.WordAlign;
            }
            else if (this.AlignMem == CCompiler.LongAlign)
            {
                if (temp % CCompiler.LongAlign > 0)
                    temp += CCompiler.LongAlign - temp % CCompiler.LongAlign;
            }

            typeMember.mSAddr = temp;
            typeMember.mSize = ILTypeSize((TypeMember)typeDef.mem[index]);

            if (typeMember.arrCount > 0)
                temp = typeMember.mSAddr + typeMember.arrVal[0] * typeMember.mSize;
            else
                temp = typeMember.mSAddr + typeMember.mSize;


            if (this.AlignMem == CCompiler.WordAlign)
            {
                if (temp % CCompiler.WordAlign > 0)
                    temp += CCompiler.WordAlign - temp % CCompiler.WordAlign;
            }
            else if (this.AlignMem == CCompiler.LongAlign)
            {
                if (temp % CCompiler.LongAlign > 0)
                    temp += CCompiler.LongAlign - temp % CCompiler.LongAlign;
            }
            typeDef.size = temp;

            return index;
        }


        /// <summary>
        /// Registers the built-in functions as mExternal entries in arrayExtFunc, each with its
        /// parameters both in Param, for the argument count check, and as locals. Parameters are
        /// declared at pointer level mPointer, so each local takes 4 bytes.
        /// </summary>
        private void RegCLibFuncNReservedWord()
        {
            //
            //        utility func reg
            //
            int index = AddFuncDef(CCompiler.mExternal, 0, "void", "PrintValue", FunctionCode.PrintValue);
            int p = AddFuncDefParam(index, "number", CCompiler.mPointer, "int");
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "number", 0, CCompiler.mPointer, "int", CCompiler.mParamVar);
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);

            // Time has no parameters, so a call to it passes no arguments.
            index = AddFuncDef(CCompiler.mExternal, 0, "int", "Time", FunctionCode.Time);


            //
            //        math func reg
            //

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "Min", FunctionCode.callMin);
            p = AddFuncDefParam(index, "in1", CCompiler.mPointer, "float");
            p = AddFuncDefParam(index, "in2", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "in1", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);
            // in2 is registered with a count of 1, giving it one dimension of size 1; as a
            // parameter it still sits at offset 4 with size 4.
            AddFuncDefLVar(index, "in2", 1, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "Max", FunctionCode.callMax);
            p = AddFuncDefParam(index, "in1", CCompiler.mPointer, "float");
            p = AddFuncDefParam(index, "in2", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "in1", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);
            AddFuncDefLVar(index, "in2", 1, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "Abs", FunctionCode.callAbs);
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "Cos", FunctionCode.callCos);
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "Sin", FunctionCode.callSin);
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "Tan", FunctionCode.callTan);
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "ACos", FunctionCode.callACos);
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "ASin", FunctionCode.callASin);
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "ATan", FunctionCode.callATan);
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "Exp", FunctionCode.callExp);
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "Expt", FunctionCode.callExpt);
            p = AddFuncDefParam(index, "in1", CCompiler.mPointer, "float");
            p = AddFuncDefParam(index, "in2", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "in1", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);
            AddFuncDefLVar(index, "in2", 1, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "LN", FunctionCode.callLN);
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);

            index = AddFuncDef(CCompiler.mExternal, 0, "float", "Log", FunctionCode.callLog);
            p = AddFuncDefParam(index, "value", CCompiler.mPointer, "float");
            AddFuncDefLVar(index, "value", 0, CCompiler.mPointer, "float", CCompiler.mParamVar);
        }

    }


}
