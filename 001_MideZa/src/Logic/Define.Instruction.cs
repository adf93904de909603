using System.Collections.Concurrent;
using System.IO.Compression;
using System.Windows;
using System.Windows.Ink;

namespace MideZa.Logic {
}
