using System;
using System.Collections;
using System.Text;

namespace MideZa.Logic
{
    /// <summary>
    /// Parses the body of a C user function (C89: declarations first, then statements) into the
    /// parse tree that CCompiler walks. Each node lists its children as NodeData records whose
    /// e_type is the grammar symbol or token of that slot and whose e_val is the child subtree (null
    /// for tokens and empty parts). A rule with a single child passes that child up instead of
    /// making a node. Identifier, constant and string leaves carry their text as bytes in d.e_val.
    /// Line and column are 0-based. The first syntax error is reported and stops the parse.
    /// </summary>
    public class ExpParser
    {
        public const int PTN_function_body = 326;
        public const int PTN_declaration_list = 327;
        public const int PTN_declaration = 328;
        public const int PTN_declaration_specifiers = 329;
        public const int PTN_storage_class_specifier = 330;
        public const int PTN_type_specifier = 331;
        public const int PTN_type_qualifier = 332;
        public const int PTN_init_declarator_list = 333;
        public const int PTN_init_declarator = 334;
        public const int PTN_declarator = 335;
        public const int PTN_pointer = 336;
        public const int PTN_initializer = 337;
        public const int PTN_statement_list = 338;
        public const int PTN_labeled_statement = 339;
        public const int PTN_compound_statement = 340;
        public const int PTN_expression_statement = 341;
        public const int PTN_selection_statement = 342;
        public const int PTN_iteration_statement = 343;
        public const int PTN_jump_statement = 344;
        public const int PTN_expression = 345;
        public const int PTN_assignment_expression = 346;
        public const int PTN_conditional_expression = 347;
        public const int PTN_logical_or_expression = 348;
        public const int PTN_logical_and_expression = 349;
        public const int PTN_inclusive_or_expression = 350;
        public const int PTN_exclusive_or_expression = 351;
        public const int PTN_and_expression = 352;
        public const int PTN_equality_expression = 353;
        public const int PTN_relational_expression = 354;
        public const int PTN_shift_expression = 355;
        public const int PTN_additive_expression = 356;
        public const int PTN_multiplicative_expression = 357;
        public const int PTN_cast_expression = 358;
        public const int PTN_unary_expression = 359;
        public const int PTN_unary_operator = 360;
        public const int PTN_postfix_expression = 361;
        public const int PTN_argument_expression_list = 362;
        public const int PTN_typename = 363;
        public const int PTN_specifier_qualifier_list = 364;
        public const int PTN_abstract_declarator = 365;
        public const int PTN_IDENTIFIER = 366;

        // Token codes shared with CCompiler. Single-character tokens use their character code.
        private const int GIDENTIFIER = 258, GCONSTANT = 259, GSTRING_LITERAL = 260, GSIZEOF = 261;
        private const int GPTR_OP = 263, GINC_OP = 264, GDEC_OP = 265, GLEFT_OP = 266, GRIGHT_OP = 267;
        private const int GLE_OP = 268, GGE_OP = 269, GEQ_OP = 270, GNE_OP = 271, GAND_OP = 272, GOR_OP = 273;
        private const int GMUL_ASSIGN = 274, GDIV_ASSIGN = 275, GMOD_ASSIGN = 276, GADD_ASSIGN = 277;
        private const int GSUB_ASSIGN = 278, GLEFT_ASSIGN = 279, GRIGHT_ASSIGN = 280, GAND_ASSIGN = 281;
        private const int GXOR_ASSIGN = 282, GOR_ASSIGN = 283, GBIT = 284, GTYPEDEF = 294, GREGISTER = 298;
        private const int GCONST = 307, GVOLATILE = 308, GSTRUCT = 310, GENUM = 312, GELLIPSIS = 313;
        private const int GCASE = 314, GDEFAULT = 315, GIF = 316, GELSE = 317, GSWITCH = 318, GWHILE = 319;
        private const int GDO = 320, GFOR = 321, GGOTO = 322, GCONTINUE = 323, GBREAK = 324, GRETURN = 325;

        /// <summary>
        /// Keywords in the order of their token codes, from GBIT (284) to GRETURN (325). The gap at
        /// 313 is the "..." token.
        /// </summary>
        private static readonly string[] keywords = {
            "bit", "byte", "word", "dword", "lword", "real", "time", "string", "pointer", "step",
            "typedef", "extern", "static", "auto", "register", "char", "short", "int", "long",
            "signed", "unsigned", "float", "double", "const", "volatile", "void", "struct", "union",
            "enum", null, "case", "default", "if", "else", "switch", "while", "do", "for", "goto",
            "continue", "break", "return" };

        /// <summary>
        /// Multi-character operators, longest first, and their token codes.
        /// </summary>
        private static readonly string[] operators = {
            "...", ">>=", "<<=", "*=", "/=", "%=", "+=", "-=", "&=", "^=", "|=",
            ">>", "<<", "++", "--", "->", "&&", "||", "<=", ">=", "==", "!=" };
        private static readonly int[] operatorCodes = {
            GELLIPSIS, GRIGHT_ASSIGN, GLEFT_ASSIGN, GMUL_ASSIGN, GDIV_ASSIGN, GMOD_ASSIGN, GADD_ASSIGN,
            GSUB_ASSIGN, GAND_ASSIGN, GXOR_ASSIGN, GOR_ASSIGN,
            GRIGHT_OP, GLEFT_OP, GINC_OP, GDEC_OP, GPTR_OP, GAND_OP, GOR_OP, GLE_OP, GGE_OP, GEQ_OP, GNE_OP };
        private const string singleOperators = ";{},:=()[].&!~-+*/%<>^|?";

        /// <summary>
        /// Binary operator levels from the loosest (||) to the tightest (* / %). Level i builds
        /// nodes of binaryNodes[i]; its right operand is of binaryNodes[i + 1].
        /// </summary>
        private static readonly int[] binaryNodes = {
            PTN_logical_or_expression, PTN_logical_and_expression, PTN_inclusive_or_expression,
            PTN_exclusive_or_expression, PTN_and_expression, PTN_equality_expression,
            PTN_relational_expression, PTN_shift_expression, PTN_additive_expression,
            PTN_multiplicative_expression, PTN_cast_expression };
        private static readonly int[][] binaryOps = {
            new int[] { GOR_OP }, new int[] { GAND_OP }, new int[] { '|' }, new int[] { '^' },
            new int[] { '&' }, new int[] { GEQ_OP, GNE_OP }, new int[] { '<', '>', GLE_OP, GGE_OP },
            new int[] { GLEFT_OP, GRIGHT_OP }, new int[] { '+', '-' }, new int[] { '*', '/', '%' } };

        public ArrayList arrayErrors = new ArrayList();
        public int nLogicPos = 0;

        private string code;
        private ArrayList tokenTypes = new ArrayList();
        private ArrayList tokenTexts = new ArrayList();
        private ArrayList tokenLines = new ArrayList();
        private ArrayList tokenColumns = new ArrayList();
        private int pos = 0;
        /// <summary>
        /// Every node made by this parser, chained through ExpParseTreeNode.next for NodeFreeAll.
        /// </summary>
        private ExpParseTreeNode nodeList = null;

        public ExpParser(string code, string plcfType)
        {
            this.code = code;
        }

        /// <summary>
        /// Sets Top to the function_body node, or to null when the code holds no token. A syntax
        /// error is added to arrayErrors, counted in errorcount and returns -1; Top is then left
        /// as the caller passed it.
        /// </summary>
        public int StrParse(ref ExpParseTreeNode Top, ref int errorcount)
        {
            try
            {
                Scan();
                if (Peek(0) == 0)
                {
                    Top = null;
                    return 0;
                }

                ExpParseTreeNode decls = ParseDeclarations();
                ExpParseTreeNode stmts = ParseStatements(0);
                Top = NewNode(PTN_function_body, 0, PTN_declaration_list, decls, PTN_statement_list, stmts);
            }
            catch (FormatException)
            {
                errorcount++;
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Unlinks every node made by this parser, so the tree is released.
        /// </summary>
        public void NodeFreeAll()
        {
            while (nodeList != null)
            {
                ExpParseTreeNode node = nodeList;
                nodeList = node.next;
                node.next = null;
                node.d = null;
            }
        }

        #region Lexer
        /// <summary>
        /// Splits the code into tokens with their 0-based line and column. A number runs over
        /// letters, digits and dots (and a sign after the exponent of a decimal number); character
        /// and string constants keep their quotes. The list ends with a token of type 0.
        /// </summary>
        private void Scan()
        {
            int i = 0, line = 0, lineStart = 0;
            while (i < code.Length)
            {
                char c = code[i];
                int start = i, type;
                if (c == '\n')
                {
                    line++;
                    lineStart = ++i;
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (IsLetter(c))
                {
                    while (i < code.Length && (IsLetter(code[i]) || IsDigit(code[i])))
                        i++;
                    type = Array.IndexOf(keywords, code.Substring(start, i - start));
                    if (type >= 0)
                        type += GBIT;
                    else
                        type = code.Substring(start, i - start) == "sizeof" ? GSIZEOF : GIDENTIFIER;
                }
                else if (IsDigit(c) || (c == '.' && i + 1 < code.Length && IsDigit(code[i + 1])))
                {
                    bool hex = c == '0' && i + 1 < code.Length && (code[i + 1] == 'x' || code[i + 1] == 'X');
                    i++;
                    while (i < code.Length && (IsLetter(code[i]) || IsDigit(code[i]) || code[i] == '.' ||
                        ((code[i] == '+' || code[i] == '-') && !hex && (code[i - 1] == 'e' || code[i - 1] == 'E'))))
                        i++;
                    type = GCONSTANT;
                }
                else if (c == '\'' || c == '"')
                {
                    for (i++; i < code.Length && code[i] != c && code[i] != '\n'; i++)
                    {
                        if (code[i] == '\\')
                            i++;
                    }
                    if (i >= code.Length || code[i] != c)
                        SyntaxError(line, "Syntax error : constant not closed ");
                    i++;
                    type = c == '"' ? GSTRING_LITERAL : GCONSTANT;
                }
                else
                {
                    type = 0;
                    for (int k = 0; k < operators.Length && type == 0; k++)
                    {
                        if (string.CompareOrdinal(code, i, operators[k], 0, operators[k].Length) == 0)
                        {
                            type = operatorCodes[k];
                            i += operators[k].Length;
                        }
                    }
                    if (type == 0 && singleOperators.IndexOf(c) >= 0)
                    {
                        type = c;
                        i++;
                    }
                    if (type == 0)
                        SyntaxError(line, "Syntax error : invalid character '" + c + "' ");
                }
                AddToken(type, code.Substring(start, i - start), line, start - lineStart);
            }
            AddToken(0, "", line, i - lineStart);
        }

        private bool IsLetter(char c)
        {
            return c >= 'A' && c <= 'Z' || c >= 'a' && c <= 'z' || c == '_';
        }

        private bool IsDigit(char c)
        {
            return c >= '0' && c <= '9';
        }

        private void AddToken(int type, string text, int line, int column)
        {
            tokenTypes.Add(type);
            tokenTexts.Add(text);
            tokenLines.Add(line);
            tokenColumns.Add(column);
        }
        #endregion

        #region Parser helpers
        /// <summary>
        /// Type of the token n places ahead. Past the end it is the end token (0).
        /// </summary>
        private int Peek(int n)
        {
            return (int)tokenTypes[Math.Min(pos + n, tokenTypes.Count - 1)];
        }

        private bool Accept(int type)
        {
            if (Peek(0) != type)
                return false;
            pos++;
            return true;
        }

        private void Expect(int type)
        {
            if (!Accept(type))
                SyntaxError(type);
        }

        /// <summary>
        /// Reports the current token as unexpected, or a missing single-character token before
        /// it. A missing token and the end of the code are given the line of the token before,
        /// where the unfinished part ends.
        /// </summary>
        private void SyntaxError(int expected = 0)
        {
            string strFound = Peek(0) == 0 ? "the end of the code" : "'" + (string)tokenTexts[pos] + "'";
            int line = (int)tokenLines[Peek(0) == 0 || expected > 0 && expected < 256 ? pos - 1 : pos];
            if (expected > 0 && expected < 256)
                SyntaxError(line, "Syntax error : '" + (char)expected + "' expected before " + strFound + " ");
            SyntaxError(line, "Syntax error : unexpected " + strFound + " ");
        }

        /// <summary>
        /// Adds the error the way CCompiler.AddError does (column 0, duplicates skipped) and
        /// abandons the parse.
        /// </summary>
        private void SyntaxError(int line, string strError)
        {
            string strMessage = strError + "(line : " + (line + 1).ToString() + ")";
            bool exist = false;
            foreach (ResultData rdata in arrayErrors)
                exist |= rdata.nLogicPos == nLogicPos && rdata.nLinePos == line && rdata.nColumnPos == 0 && rdata.strError == strMessage;
            if (!exist)
            {
                ResultData resultData = new ResultData();
                resultData.strError = strMessage;
                resultData.nLogicPos = nLogicPos;
                resultData.nLinePos = line;
                resultData.nColumnPos = 0;
                resultData.nObjPos = -1;
                resultData.bUserFunction = true;
                arrayErrors.Add(resultData);
            }
            throw new FormatException(strMessage);
        }

        /// <summary>
        /// Makes a node placed at token index 'at'. slots alternates the slot symbol (an int or a
        /// char) and the child subtree (or the leaf text); the node's count is the number of slots.
        /// </summary>
        private ExpParseTreeNode NewNode(int nodetype, int at, params object[] slots)
        {
            ExpParseTreeNode node = new ExpParseTreeNode();
            node.nodetype = nodetype;
            node.count = slots.Length / 2;
            node.linenumber = (int)tokenLines[at];
            node.column = (int)tokenColumns[at];
            NodeData last = null;
            for (int i = 0; i < slots.Length; i += 2)
            {
                NodeData data = new NodeData();
                data.e_type = Convert.ToInt32(slots[i]);
                data.e_val = slots[i + 1];
                if (last == null)
                    node.d = data;
                else
                    last.next = data;
                last = data;
            }
            node.next = nodeList;
            nodeList = node;
            return node;
        }

        /// <summary>
        /// Identifier, constant or string leaf of the current token, which must be of that type.
        /// </summary>
        private ExpParseTreeNode Leaf(int type)
        {
            if (Peek(0) != type)
                SyntaxError();
            pos++;
            return NewNode(type, pos - 1, type, Encoding.Default.GetBytes((string)tokenTexts[pos - 1]));
        }

        /// <summary>
        /// Slot symbol for a child that has no grammar code of its own (a statement, a direct
        /// declarator): the child's node type, 0 for an empty child.
        /// </summary>
        private int Sym(ExpParseTreeNode node)
        {
            return node == null ? 0 : node.nodetype;
        }

        /// <summary>
        /// Left-recursive list: the first item stands alone, each later one makes
        /// [listType: list, itemType: item]. Empty items (a lone ';') are left out.
        /// </summary>
        private ExpParseTreeNode Append(int listType, int itemType, ExpParseTreeNode list, ExpParseTreeNode item, int at)
        {
            if (item == null)
                return list;
            if (list == null)
                return item;
            return NewNode(listType, at, listType, list, itemType == 0 ? item.nodetype : itemType, item);
        }

        private bool IsSpecifier(int type, bool bStorage)
        {
            return type >= GBIT && type <= GENUM && (bStorage || type < GTYPEDEF || type > GREGISTER);
        }

        /// <summary>
        /// '(' followed by a type keyword opens a cast or sizeof(type).
        /// </summary>
        private bool IsCast()
        {
            return Peek(0) == '(' && IsSpecifier(Peek(1), false);
        }
        #endregion

        #region Declarations
        private ExpParseTreeNode ParseDeclarations()
        {
            int at = pos;
            ExpParseTreeNode list = null;
            while (IsSpecifier(Peek(0), true))
                list = Append(PTN_declaration_list, PTN_declaration, list, ParseDeclaration(), at);
            return list;
        }

        private ExpParseTreeNode ParseDeclaration()
        {
            int at = pos;
            ExpParseTreeNode specs = ParseSpecifiers(true);
            if (Accept(';'))
                return specs;

            int atList = pos;
            ExpParseTreeNode list = null;
            do
            {
                list = Append(PTN_init_declarator_list, PTN_init_declarator, list, ParseInitDeclarator(), atList);
            } while (Accept(','));
            Expect(';');
            return NewNode(PTN_declaration, at, PTN_declaration_specifiers, specs, PTN_init_declarator_list, list);
        }

        /// <summary>
        /// declaration_specifiers (bStorage) or specifier_qualifier_list: each specifier is a node
        /// [token]; more than one make [kind: specifier, list: rest].
        /// </summary>
        private ExpParseTreeNode ParseSpecifiers(bool bStorage)
        {
            int at = pos;
            int type = Peek(0);
            if (!IsSpecifier(type, bStorage))
                SyntaxError();
            if (type >= GSTRUCT && type <= GENUM)
                SyntaxError((int)tokenLines[pos], Resource.ErrNotSupportStructEnum);

            int kind = PTN_type_specifier;
            if (type >= GTYPEDEF && type <= GREGISTER)
                kind = PTN_storage_class_specifier;
            else if (type == GCONST || type == GVOLATILE)
                kind = PTN_type_qualifier;
            pos++;
            ExpParseTreeNode node = NewNode(kind, at, type, null);
            if (!IsSpecifier(Peek(0), bStorage))
                return node;

            int listType = bStorage ? PTN_declaration_specifiers : PTN_specifier_qualifier_list;
            return NewNode(listType, at, kind, node, listType, ParseSpecifiers(bStorage));
        }

        private ExpParseTreeNode ParseInitDeclarator()
        {
            int at = pos;
            ExpParseTreeNode declarator = ParseDeclarator();
            if (!Accept('='))
                return declarator;
            return NewNode(PTN_init_declarator, at, PTN_declarator, declarator, PTN_initializer, ParseInitializer());
        }

        /// <summary>
        /// An expression, or a brace list that becomes a PTN_initializer node.
        /// </summary>
        private ExpParseTreeNode ParseInitializer()
        {
            int at = pos;
            if (!Accept('{'))
                return ParseAssignment();

            ArrayList slots = new ArrayList();
            do
            {
                slots.Add(PTN_initializer);
                slots.Add(ParseInitializer());
            } while (Accept(',') && Peek(0) != '}');
            Expect('}');
            return NewNode(PTN_initializer, at, slots.ToArray());
        }

        private ExpParseTreeNode ParseDeclarator()
        {
            int at = pos;
            ExpParseTreeNode pointer = ParsePointer();
            ExpParseTreeNode direct = ParseDirectDeclarator();
            if (pointer == null)
                return direct;
            return NewNode(PTN_declarator, at, PTN_pointer, pointer, Sym(direct), direct);
        }

        /// <summary>
        /// ['*'], ['*', pointer], with a [type_qualifier] slot for each qualifier after the '*'.
        /// Null when there is no '*'.
        /// </summary>
        private ExpParseTreeNode ParsePointer()
        {
            int at = pos;
            if (!Accept('*'))
                return null;

            ArrayList slots = new ArrayList();
            slots.Add((int)'*');
            slots.Add(null);
            while (Peek(0) == GCONST || Peek(0) == GVOLATILE)
            {
                slots.Add(PTN_type_qualifier);
                slots.Add(NewNode(PTN_type_qualifier, pos, Peek(0), null));
                pos++;
            }
            ExpParseTreeNode pointer = ParsePointer();
            if (pointer != null)
            {
                slots.Add(PTN_pointer);
                slots.Add(pointer);
            }
            return NewNode(PTN_pointer, at, slots.ToArray());
        }

        /// <summary>
        /// The identifier leaf, a parenthesised declarator, or a node typed by its bracket:
        /// '[' as [dd, '[', size] ([dd, '['] for "[]") and '(' as [dd, '('] with the
        /// parameters skipped.
        /// </summary>
        private ExpParseTreeNode ParseDirectDeclarator()
        {
            int at = pos;
            ExpParseTreeNode node;
            if (Accept('('))
            {
                node = ParseDeclarator();
                Expect(')');
            }
            else
                node = Leaf(GIDENTIFIER);

            while (true)
            {
                if (Accept('['))
                {
                    if (Accept(']'))
                        node = NewNode('[', at, Sym(node), node, '[', null);
                    else
                    {
                        ExpParseTreeNode size = ParseConditional(pos, null);
                        Expect(']');
                        node = NewNode('[', at, Sym(node), node, '[', null, PTN_conditional_expression, size);
                    }
                }
                else if (Accept('('))
                {
                    for (int depth = 1; depth > 0; pos++)
                    {
                        if (Peek(0) == 0)
                            SyntaxError();
                        depth += Peek(0) == '(' ? 1 : Peek(0) == ')' ? -1 : 0;
                    }
                    node = NewNode('(', at, Sym(node), node, '(', null);
                }
                else
                    return node;
            }
        }

        /// <summary>
        /// A lone type specifier, or [specifier_qualifier_list, abstract_declarator] when a pointer
        /// follows.
        /// </summary>
        private ExpParseTreeNode ParseTypeName()
        {
            int at = pos;
            ExpParseTreeNode specs = ParseSpecifiers(false);
            ExpParseTreeNode pointer = ParsePointer();
            if (pointer == null)
                return specs;
            return NewNode(PTN_typename, at, PTN_specifier_qualifier_list, specs, PTN_abstract_declarator, pointer);
        }
        #endregion

        #region Statements
        private ExpParseTreeNode ParseStatements(int endType)
        {
            int at = pos;
            ExpParseTreeNode list = null;
            while (Peek(0) != endType && Peek(0) != 0)
                list = Append(PTN_statement_list, 0, list, ParseStatement(), at);
            return list;
        }

        /// <summary>
        /// One statement; an empty ';' gives null. Parentheses, ':', ';' and the 'while' of a do
        /// loop are not kept.
        /// </summary>
        private ExpParseTreeNode ParseStatement()
        {
            int at = pos;
            int type = Peek(0);
            ExpParseTreeNode expr, stmt;
            if (type == '{')
                return ParseCompound();
            if (type == GIDENTIFIER && Peek(1) == ':')
            {
                expr = Leaf(GIDENTIFIER);
                pos++;
                stmt = ParseStatement();
                return NewNode(PTN_labeled_statement, at, PTN_IDENTIFIER, expr, Sym(stmt), stmt);
            }
            if (type == GCASE || type == GDEFAULT)
            {
                pos++;
                expr = type == GCASE ? ParseConditional(pos, null) : null;
                Expect(':');
                stmt = ParseStatement();
                if (type == GDEFAULT)
                    return NewNode(PTN_labeled_statement, at, GDEFAULT, null, Sym(stmt), stmt);
                return NewNode(PTN_labeled_statement, at, GCASE, null, PTN_conditional_expression, expr, Sym(stmt), stmt);
            }
            if (type == GIF || type == GSWITCH || type == GWHILE)
            {
                pos++;
                Expect('(');
                expr = ParseExpression();
                Expect(')');
                stmt = ParseStatement();
                if (type == GIF && Accept(GELSE))
                {
                    ExpParseTreeNode stmtElse = ParseStatement();
                    return NewNode(PTN_selection_statement, at, GIF, null, PTN_expression, expr, Sym(stmt), stmt, GELSE, null, Sym(stmtElse), stmtElse);
                }
                return NewNode(type == GWHILE ? PTN_iteration_statement : PTN_selection_statement, at, type, null, PTN_expression, expr, Sym(stmt), stmt);
            }
            if (type == GDO)
            {
                pos++;
                stmt = ParseStatement();
                Expect(GWHILE);
                Expect('(');
                expr = ParseExpression();
                Expect(')');
                Expect(';');
                return NewNode(PTN_iteration_statement, at, GDO, null, Sym(stmt), stmt, PTN_expression, expr);
            }
            if (type == GFOR)
            {
                pos++;
                Expect('(');
                ExpParseTreeNode init = ParseExpressionStatement();
                ExpParseTreeNode cond = ParseExpressionStatement();
                if (Accept(')'))
                {
                    stmt = ParseStatement();
                    return NewNode(PTN_iteration_statement, at, GFOR, null, PTN_expression_statement, init, PTN_expression_statement, cond, Sym(stmt), stmt);
                }
                expr = ParseExpression();
                Expect(')');
                stmt = ParseStatement();
                return NewNode(PTN_iteration_statement, at, GFOR, null, PTN_expression_statement, init, PTN_expression_statement, cond, PTN_expression, expr, Sym(stmt), stmt);
            }
            if (type == GGOTO)
            {
                pos++;
                expr = Leaf(GIDENTIFIER);
                Expect(';');
                return NewNode(PTN_jump_statement, at, GGOTO, null, PTN_IDENTIFIER, expr);
            }
            if (type == GCONTINUE || type == GBREAK || type == GRETURN)
            {
                pos++;
                if (Accept(';'))
                    return NewNode(PTN_jump_statement, at, type, null);
                if (type != GRETURN)
                    SyntaxError();
                expr = ParseExpression();
                Expect(';');
                return NewNode(PTN_jump_statement, at, GRETURN, null, PTN_expression, expr);
            }
            return ParseExpressionStatement();
        }

        /// <summary>
        /// [expression] ending with ';', or null for an empty ';'.
        /// </summary>
        private ExpParseTreeNode ParseExpressionStatement()
        {
            int at = pos;
            if (Accept(';'))
                return null;
            ExpParseTreeNode expr = ParseExpression();
            Expect(';');
            return NewNode(PTN_expression_statement, at, PTN_expression, expr);
        }

        /// <summary>
        /// ['{', declaration_list, statement_list, '}'] when both are present, else three slots
        /// with whichever part there is (an empty statement_list for "{}").
        /// </summary>
        private ExpParseTreeNode ParseCompound()
        {
            int at = pos;
            Expect('{');
            ExpParseTreeNode decls = ParseDeclarations();
            ExpParseTreeNode stmts = ParseStatements('}');
            Expect('}');
            if (decls != null && stmts != null)
                return NewNode(PTN_compound_statement, at, '{', null, PTN_declaration_list, decls, PTN_statement_list, stmts, '}', null);
            if (decls != null)
                return NewNode(PTN_compound_statement, at, '{', null, PTN_declaration_list, decls, '}', null);
            return NewNode(PTN_compound_statement, at, '{', null, PTN_statement_list, stmts, '}', null);
        }
        #endregion

        #region Expressions
        /// <summary>
        /// Comma expression: [expression, assignment_expression], the comma not kept.
        /// </summary>
        private ExpParseTreeNode ParseExpression()
        {
            int at = pos;
            ExpParseTreeNode expr = ParseAssignment();
            while (Accept(','))
                expr = NewNode(PTN_expression, at, PTN_expression, expr, PTN_assignment_expression, ParseAssignment());
            return expr;
        }

        /// <summary>
        /// [unary_expression, operator node, assignment_expression] when a unary expression is
        /// followed by an assignment operator; the operator node has the operator as its type and
        /// its one slot. Otherwise a conditional expression that starts with that unary
        /// expression.
        /// </summary>
        private ExpParseTreeNode ParseAssignment()
        {
            int at = pos;
            if (IsCast())
                return ParseConditional(at, null);

            ExpParseTreeNode unary = ParseUnary();
            int type = Peek(0);
            if (type != '=' && (type < GMUL_ASSIGN || type > GOR_ASSIGN))
                return ParseConditional(at, unary);

            ExpParseTreeNode op = NewNode(type, pos, type, null);
            pos++;
            return NewNode(PTN_assignment_expression, at, PTN_unary_expression, unary, type, op, PTN_assignment_expression, ParseAssignment());
        }

        /// <summary>
        /// [logical_or, expression, conditional] for "a ? b : c". first, when not null, is the
        /// already parsed leftmost operand, which starts at token 'at'.
        /// </summary>
        private ExpParseTreeNode ParseConditional(int at, ExpParseTreeNode first)
        {
            ExpParseTreeNode cond = ParseBinary(0, at, first);
            if (!Accept('?'))
                return cond;
            ExpParseTreeNode expr = ParseExpression();
            Expect(':');
            return NewNode(PTN_conditional_expression, at, PTN_logical_or_expression, cond, PTN_expression, expr, PTN_conditional_expression, ParseConditional(pos, null));
        }

        /// <summary>
        /// Left-associative [left, operator, right] nodes of binary level 'level'.
        /// </summary>
        private ExpParseTreeNode ParseBinary(int level, int at, ExpParseTreeNode first)
        {
            if (level == binaryOps.Length)
                return first ?? ParseCast();

            ExpParseTreeNode node = ParseBinary(level + 1, at, first);
            while (Array.IndexOf(binaryOps[level], Peek(0)) >= 0)
            {
                int type = Peek(0);
                pos++;
                node = NewNode(binaryNodes[level], at, binaryNodes[level], node, type, null, binaryNodes[level + 1], ParseBinary(level + 1, pos, null));
            }
            return node;
        }

        /// <summary>
        /// [type_name, cast_expression] for "(type) value", the parentheses not kept.
        /// </summary>
        private ExpParseTreeNode ParseCast()
        {
            if (!IsCast())
                return ParseUnary();
            int at = pos++;
            ExpParseTreeNode type = ParseTypeName();
            Expect(')');
            return NewNode(PTN_cast_expression, at, PTN_typename, type, PTN_cast_expression, ParseCast());
        }

        /// <summary>
        /// [GINC_OP|GDEC_OP, unary_expression], [unary_operator node, cast_expression],
        /// [GSIZEOF, unary_expression] or [GSIZEOF, type_name]; anything else is a postfix
        /// expression.
        /// </summary>
        private ExpParseTreeNode ParseUnary()
        {
            int at = pos;
            int type = Peek(0);
            if (type == GINC_OP || type == GDEC_OP)
            {
                pos++;
                return NewNode(PTN_unary_expression, at, type, null, PTN_unary_expression, ParseUnary());
            }
            if (type == '&' || type == '*' || type == '+' || type == '-' || type == '~' || type == '!')
            {
                ExpParseTreeNode op = NewNode(PTN_unary_operator, pos++, type, null);
                return NewNode(PTN_unary_expression, at, PTN_unary_operator, op, PTN_cast_expression, ParseCast());
            }
            if (type == GSIZEOF)
            {
                pos++;
                if (!IsCast())
                    return NewNode(PTN_unary_expression, at, GSIZEOF, null, PTN_unary_expression, ParseUnary());
                pos++;
                ExpParseTreeNode typeName = ParseTypeName();
                Expect(')');
                return NewNode(PTN_unary_expression, at, GSIZEOF, null, PTN_typename, typeName);
            }
            return ParsePostfix();
        }

        /// <summary>
        /// [pe, '[', expression], [pe, '(', argument list or null], [pe, '.'|GPTR_OP, identifier]
        /// and [pe, GINC_OP|GDEC_OP]; closing brackets are not kept.
        /// </summary>
        private ExpParseTreeNode ParsePostfix()
        {
            int at = pos;
            ExpParseTreeNode node = ParsePrimary();
            while (true)
            {
                int type = Peek(0);
                if (type == '[')
                {
                    pos++;
                    ExpParseTreeNode index = ParseExpression();
                    Expect(']');
                    node = NewNode(PTN_postfix_expression, at, PTN_postfix_expression, node, '[', null, PTN_expression, index);
                }
                else if (type == '(')
                {
                    pos++;
                    ExpParseTreeNode args = null;
                    if (!Accept(')'))
                    {
                        args = ParseArguments();
                        Expect(')');
                    }
                    node = NewNode(PTN_postfix_expression, at, PTN_postfix_expression, node, '(', null, PTN_argument_expression_list, args);
                }
                else if (type == '.' || type == GPTR_OP)
                {
                    pos++;
                    node = NewNode(PTN_postfix_expression, at, PTN_postfix_expression, node, type, null, PTN_IDENTIFIER, Leaf(GIDENTIFIER));
                }
                else if (type == GINC_OP || type == GDEC_OP)
                {
                    pos++;
                    node = NewNode(PTN_postfix_expression, at, PTN_postfix_expression, node, type, null);
                }
                else
                    return node;
            }
        }

        /// <summary>
        /// [argument_expression_list, ',', assignment_expression]; the comma is kept here.
        /// </summary>
        private ExpParseTreeNode ParseArguments()
        {
            int at = pos;
            ExpParseTreeNode list = ParseAssignment();
            while (Accept(','))
                list = NewNode(PTN_argument_expression_list, at, PTN_argument_expression_list, list, ',', null, PTN_assignment_expression, ParseAssignment());
            return list;
        }

        /// <summary>
        /// A leaf, or the inner tree of "( expression )".
        /// </summary>
        private ExpParseTreeNode ParsePrimary()
        {
            int type = Peek(0);
            if (type == GIDENTIFIER || type == GCONSTANT || type == GSTRING_LITERAL)
                return Leaf(type);
            if (!Accept('('))
                SyntaxError();
            ExpParseTreeNode expr = ParseExpression();
            Expect(')');
            return expr;
        }
        #endregion
    }
}
