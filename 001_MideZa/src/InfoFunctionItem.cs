/*
 * Holds one function entry as a serializable record of public fields, and an enum whose two values
 * mark an entry as a plain function or a function block.
 */
using System;
using System.Runtime.CompilerServices;

namespace MideZa
{
    [System.SerializableAttribute()]
    public class InfoFunctionItem 
    {
        public int function_no;
        public FunctionKind kind;
        public string classfy;
        public string name;
        public string description;
        public int inputNum;
        public int outputNum;
        public int maxInput;
    }

    public enum FunctionKind
    {
        Function, FunctionBlock
    }
}
