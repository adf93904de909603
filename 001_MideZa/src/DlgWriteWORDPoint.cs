using System;
using System.Windows;

namespace MideZa
{
    /// <summary>
    /// Writes one word, double word, float or byte point of the controller while monitoring.
    /// </summary>
    public class DlgWriteWORDPoint : Window
    {
        public DlgWriteWORDPoint(Window parent, string strName, int nTableNo, EnumMemoryType memoryType, int nAddress, double dValue, bool bHex)
        {
            throw new NotImplementedException();
        }
    }
}
