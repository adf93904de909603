/*
 * Plain data holders for compiler symbol information: type definitions with their member lists,
 * members with array dimensions, variable stack entries, parameters, constants and function
 * definitions. Each count field sits beside an untyped ArrayList, and nothing here keeps the two
 * in step, so code that adds items must update the count itself.
 */
using System.Collections;

namespace MideZa.Logic
{
    public class TypeDef
    {
        public string Name = "";
        public int size = 0;
        public int index = 0;
        public int memCount = 0;
        public ArrayList mem = new ArrayList();   // multi varriable
    }

    public class TypeMember
    {
        public static readonly int Max_Array_Dimension = 10;

        public string mName = "";
        public int arrCount = 0;
        /// <summary>
        /// Always allocated with Max_Array_Dimension slots; the constructor sets each slot to zero.
        /// </summary>
        public int[] arrVal = new int[Max_Array_Dimension];
        public int mGType = 0;
        public string mVType = "";      // kind of name
        public int mSAddr = 0;
        public int mSize = 0;
        public int mFlag = 0;
        public int mTemp = 0;

        public TypeMember()
        {
            for (int i = 0; i < Max_Array_Dimension; i++)
                arrVal[i] = 0;
        }
    }

    public class VarStack
    {
        /// <summary>
        /// Copies fields one by one; ptype is assigned by reference, so the copy and the source
        /// share one TypeDef object.
        /// </summary>
        public void Copy(VarStack varStack)
        {
            classify = varStack.classify;
            name = varStack.name;
            type = varStack.type;
            pointerlevel = varStack.pointerlevel;
            count = varStack.count;
            // The loop runs to the source's arrval length, so this instance's arrval must be at
            // least that long.
            for (int i = 0; i < varStack.arrval.Length; i++)
            {
                arrval[i] = varStack.arrval[i];
            }
            nBase = varStack.nBase;
            size = varStack.size;
            tsp = varStack.tsp;
            ptype = varStack.ptype;
            val = varStack.val;
            bigo = varStack.bigo;
        }

        public int classify = 0;
        public string name = "";
        public int type = 0;
        public int pointerlevel = 0;
        public int count = 0;
        /// <summary>
        /// Sized by CCompiler.Max_Array_Dimension rather than TypeMember's constant, and Copy
        /// depends on every VarStack having the same length here.
        /// </summary>
        public int[] arrval = new int[CCompiler.Max_Array_Dimension];
        public int nBase = 0;
        public int size = 0;
        public int tsp = 0;
        public TypeDef ptype = new TypeDef();
        public ValueUnion val = new ValueUnion();
        public int bigo = 0;
    }

    public class ParamMember
    {
        public string mVType = "";
        public int mGType = 0; // ty_int  etc
        public string mName = "";
    }

    public class ConstMember
    {
        public string mName = "";
        public string mVal = "";          // 0.0f value is also string
    }

    public class FuncDef
    {
        public int Flag = 0;
        public ParamMember Ret = new ParamMember();
        public string Name = "";
        public int ParamCount = 0;
        public ArrayList Param = new ArrayList();     //param
        public int LVarCount = 0;
        public ArrayList LVar = new ArrayList();      //var
        public int FuncCodeCount = 0;
        public ArrayList FuncCode = new ArrayList();   // internal code
        public int EntryPoint = 0;
        /// <summary>
        /// Starts at -1, unlike the other integer fields, which start at 0.
        /// </summary>
        public int functionCode = -1;
    }
}
