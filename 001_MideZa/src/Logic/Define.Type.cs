/*
 * Declares the four local variable kinds, numbered from Internal = 0.
 */
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Windows;
using System.Windows.Ink;
using ViewModels;

namespace MideZa.Logic {
    public enum LocalVarKind { Internal, Input, Output, InOut }
}
