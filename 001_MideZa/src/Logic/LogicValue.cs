/*
 * Packs an operand value into a union chosen by reference mode and variable type, and reads it
 * back as a float. SetValue picks which union field receives the truncated float, and GetValue
 * reads the same field for the same mode and type. The two methods must stay in step whenever a
 * mode or type is added.
 */
using System;
using System.Runtime.InteropServices;

namespace MideZa.Logic
{
    /// <summary>
    /// All fields share offset 0, so writing one overwrites the bytes the others read. i and l are
    /// both UInt32 and always hold the same value.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public class ValueUnion
    {
        [FieldOffset(0)] public byte b;
        [FieldOffset(0)] public UInt16 w;
        [FieldOffset(0)] public UInt32 i;
        [FieldOffset(0)] public UInt32 l;
        [FieldOffset(0)] public float f;
        [FieldOffset(0)] public ArrayAddr addr;
    }

    public class LogicValue
    {
        #region -- Variables --

        public RefMode refMode = RefMode.DataMemory;
        public VarType varType = VarType.VoidType;
        public ValueUnion value;

        #endregion -- Variables --

        #region -- Public Methods --

        /// <summary>
        /// Casts truncate toward zero: Immediate with WordType and 300.7f stores w = 300. The
        /// memory modes and External store a UInt32 in i. Modes not listed return a new union with
        /// every field zero.
        /// </summary>
        public static ValueUnion SetValue(RefMode refMode, VarType varType, float fValue)
        {
            ValueUnion valueUnion = new ValueUnion();
            if (refMode == RefMode.NoUseOperand)
            {
                valueUnion.l = 0;
                return valueUnion;
            }
            if (refMode == RefMode.Immediate)
            {
                if (varType == VarType.BitType || varType == VarType.ByteType ||
                    varType == VarType.CharType)
                {
                    valueUnion.b = (byte)fValue;
                }
                else if (varType == VarType.WordType)
                {
                    valueUnion.w = (UInt16)fValue;
                }
                else if (varType == VarType.IntType || varType == VarType.DWordType ||
                    varType == VarType.LWordType)
                {
                    valueUnion.i = (UInt32)fValue;
                }
                else if (varType == VarType.LongType || varType == VarType.PointerType)
                {
                    valueUnion.l = (UInt32)fValue;
                }
                else
                {
                    valueUnion.f = fValue;
                }
            }
            else if (refMode == RefMode.REG)
            {
                // A register operand keeps only a single byte of the value.
                valueUnion.b = (byte)fValue;
            }
            else if (refMode == RefMode.DataMemory || refMode == RefMode.StackPointer ||
                refMode == RefMode.BasePointer || refMode == RefMode.DataArray)
            {
                valueUnion.i = (UInt32)fValue;
            }
            else if (refMode == RefMode.External)
            {
                valueUnion.i = (UInt32)fValue;
            }
            return valueUnion;
        }

        /// <summary>
        /// The low nibble of opt selects the reference mode and the high nibble the type: opt 0x21
        /// gives mode 1 and type 2.
        /// </summary>
        public static ValueUnion SetValue(byte opt, float fValue)
        {
            return SetValue((RefMode)(opt & 0x0F), (VarType)((opt >> 4) & 0x0F), fValue);
        }

        /// <summary>
        /// The result is a float, so UInt32 values above 2^24 lose precision: 16777217 comes back
        /// as 16777216. Unhandled modes return 0.
        /// </summary>
        public float GetValue()
        {
            if (refMode == RefMode.NoUseOperand)
            {
                return 0;
            }
            if (refMode == RefMode.Immediate)
            {
                if (varType == VarType.BitType || varType == VarType.ByteType ||
                    varType == VarType.CharType)
                {
                    return value.b;
                }
                else if (varType == VarType.WordType)
                {
                    return value.w;
                }
                else if (varType == VarType.IntType || varType == VarType.DWordType ||
                    varType == VarType.LWordType)
                {
                    return value.i;
                }
                else if (varType == VarType.LongType || varType == VarType.PointerType)
                {
                    return value.l;
                }
                else
                {
                    return value.f;
                }
            }
            else if (refMode == RefMode.REG)
            {
                return value.b;
            }
            else if (refMode == RefMode.DataMemory || refMode == RefMode.StackPointer ||
                refMode == RefMode.BasePointer || refMode == RefMode.DataArray)
            {
                return value.i;
            }
            else if (refMode == RefMode.External)
            {
                return (float)value.i;
            }
            return 0;
        }

        /// <summary>
        /// Encodes value with SetValue for the same mode and type that it stores, so GetValue reads
        /// back the matching field.
        /// </summary>
        public static LogicValue Set(RefMode refMode, VarType varType, float fValue)
        {
            LogicValue logicValue = new LogicValue();

            logicValue.refMode = refMode;
            logicValue.varType = varType;
            logicValue.value = SetValue(refMode, varType, fValue);

            return logicValue;
        }

        #endregion -- Public Methods --
    }
}
