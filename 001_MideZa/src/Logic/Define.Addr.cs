/*
 * Declares an array address-and-count pair and the two user-function kinds.
 */
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Windows;
using System.Windows.Ink;

namespace MideZa.Logic {
    public struct ArrayAddr {
        ushort addr;
        ushort count;
    }
    public enum UserFunctionKind { LD, C}
}
