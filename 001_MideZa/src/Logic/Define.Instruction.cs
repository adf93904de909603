/*
 * Declares the numeric codes of the logic instruction set, system data slots, register and operand
 * addressing modes, and variable kinds.
 */
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Windows;
using System.Windows.Ink;
using MideZa.Logic;

namespace MideZa.Logic {
#pragma warning disable 1591
    /// <summary>
    /// With Nop = 1, Add is 2 and BRF is 25; 26 to 29 are skipped because Push restarts at 30,
    /// giving End = 46, and PCPush restarts at 100, giving AddrPush = 101.
    /// </summary>
    public enum Opcode {
        Nop = 1,
        Add, Sub, Mul, Div, Mod,
        BitAnd, BitOr, BitXor, LeftShift, RightShift, LogNot, LogAnd, LogOr, LogXor,
        CmpGT, CmpGE, CmpLT, CmpLE, CmpEQ, CmpNE, Cmp,
        BR, BRT, BRF,
        Push = 30, Pop, Call,
        Move, BlockCopy, BlockInit,
        Exit, BitNot, Return, REdge, FEdge,
        GetTag, SetTag,
        Je, Jmp, PushAdd, End,
        PCPush = 100, AddrPush
    }

    /// <summary>
    /// Slots number from 0, with uptime across four word slots 0 to 3; SIZE lands at 26, the count
    /// of slots before it.
    /// </summary>
    public enum SystemData {
        UPTIME_WORD0, UPTIME_WORD1, UPTIME_WORD2, UPTIME_WORD3,
        TCP_CONNECTION_COUNT, CPU_STATUS, DEBUG_CHANNEL,
        YEAR, MONTH, DAY, HOUR, MINUTE, SECOND,
        SYNC_YEAR, SYNC_MONTH, SYNC_DAY, SYNC_HOUR, SYNC_MINUTE, SYNC_SECOND,
        TIME_SYNC, TIME_SYNCED, RESET,
        DI_COUNT, DO_COUNT, AI_COUNT, AO_COUNT, 
        SIZE
    }

    public enum VarKind { Reserved, Input, Output, InOut }
    /// <summary>
    /// Numbering starts at 1, so RSP = 1, RBP = 2 and RPC = 3.
    /// </summary>
    public enum RegisterID { RSP = 1, RBP, RPC }

    public enum RefMode {
        NoUseOperand, Immediate, REG, DataMemory,
        StackPointer, BasePointer, DataArray, External, Indirect, PC
    }
    public enum VarAddrType { Var, EdgeVar, FunctionVar, ExtVar, ArrayVar }
}
