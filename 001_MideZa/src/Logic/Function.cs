/*
 * Declares the numeric codes of callable functions and a separate set of function template codes.
 */
using System;
using System.Linq;

namespace MideZa.Logic {
    /// <summary>
    /// Values 2 to 13 and 16 to 18 are skipped, because setTag restarts at 14 and callAdd at 19; so
    /// callScale = 79 and Count = 91, one past callArraySet (90), not the number of members.
    /// </summary>
    public enum FunctionCode {
        PrintValue, Time, setTag = 14, getTag, callAdd = 19, callSub, callMul, callDiv,
        callEQ, callGE, callGT, callLE, callLT, callNE, callAnd, callNot,
        callOr, callNor, callXor, callMax, callMin, callSel, callAbs, callCos,
        callSin, callTan, callACos, callASin, callATan, callExp, callExpt,
        callLN, callLog, callMod, callMove, callSqrt, callRol, callRor,
        callShl, callShr, callTmrOld, callXnr, callDeg, callRad, callSwap, callXChg,
        setTags, getTags, callBitByte, callByteBit, callBSum, callByteWord, callWordByte,
        callWordDword, callDwordWord,
        callDec, callInc, callLimit,

        // Array Func
        callArrayAverage, callArraySwap, callArrayIsEqual, callArrayFill, callArrayMove, callArraySearch,
        callScale,
        callCtd, callCtu, callCtr,
        callTmr, callTof, callTon, callTp,
        callAvgMove, callLookup,
        callArrayGet, callArraySet,
        Count
    }

    /// <summary>
    /// Values run by position from None = 0, so they do not line up with FunctionCode: Scale here
    /// is 7, while callScale is 79.
    /// </summary>
    public enum FunctionTmplCode {
        None, 
        ArrayAverage, ArraySwap, ArrayIsEqual, ArrayFill, ArrayMove, ArraySearch,
        Scale, TmrOld, Tmr, TmrEtc, Counter, Sel, Limit, Swap, BitByte, ByteBit,
        ByteWord, WordByte, WordDword, DwordWord,
        AvgMove, Lookup, ArrayGet, ArraySet
    }
}
