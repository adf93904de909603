/*
 * Declares the enums for drawing tools, save modes, logic combination and connector checks, all
 * numbered by position.
 */
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Windows;
using System.Windows.Ink;

namespace MideZa.Logic {
    /// <summary>
    /// Count follows the thirteen tools after None, so it equals 14 and bounds values 0 to 13.
    /// </summary>
    public enum DrawKind {
        None,

        Select,
        Connector,
        Contact,
        ContactNC,
        ContactPTS,
        ContactNTS,
        Coil,
        CoilNC,
        LabelIn,
        LabelOut,
        Function,
        Comment,
        UserFunction,

        Count
    }
    /// <summary>
    /// No = 0, Yes = 1, Immediate = 2.
    /// </summary>
    public enum SaveKind { No, Yes, Immediate }
    public enum Logic { None, And, Or, }
    internal enum ConnectorCheckKind { All, Left, Right }
}
