using System.Collections.Concurrent;
using System.IO.Compression;
using System.Windows;
using System.Windows.Ink;
using ViewModels;

namespace MideZa.Logic {
}
