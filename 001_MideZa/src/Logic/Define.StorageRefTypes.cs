namespace MideZa.Logic {
    public enum DataKind { GLOBAL, LOCAL, SYSTEM, MANUALINPUT, VALUE }
    public enum DataKind1_0 { IO, VALUE }
    public enum FunctionKind { Function, FunctionBlock, UserFunction }

    /// <summary>
    /// LOCAL is pinned at 100 so it stays apart from the device point kinds listed before it.
    /// </summary>
    public enum PointKind { NONE, I, Q, AI, AO, SYSTEM, M, LOCAL = 100 }
    public enum PointKind1_0 { DI, DO, AI, AO }

    /// <summary>
    /// Count equals the number of memory areas and is not itself an area.
    /// </summary>
    public enum MemoryKind { IX, IW, QX, QW, AI, AO, SYSTEM, MX, MW, MD, MF, Count }
    public enum UnitKind { Auto, Bool, Byte, Word, Short, DWord, Int, Float }
    public enum UnitKind1_0 { Word, Short, DWord, Float }
    public enum VarType {
        VoidType, BitType, ByteType, CharType, WordType, DWordType, LWordType, IntType, RealType,
        /// <summary>
        /// StringType is pinned at 14 and SFCStepType at 37, so members after them are numbered
        /// from those values.
        /// </summary>
        FloatType, LongType, TimeType, DoubleType, StringType = 14, PointerType, SFCStepType = 37,
        /// <summary>
        /// Flag in a variable position that marks an array variable, and the mask of the position itself.
        /// </summary>
        IsArray = 0x70000000, IsValueMask = 0x0FFFFFFF
    }
}
