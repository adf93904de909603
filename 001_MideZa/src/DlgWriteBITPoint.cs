using System;
using System.Windows;

namespace MideZa
{
    /// <summary>
    /// Writes one bit point of the controller while monitoring.
    /// </summary>
    public class DlgWriteBITPoint : Window
    {
        public DlgWriteBITPoint(Window parent, string strName, int nTableNo, int nWordNumber, int nBitNumber, int nTableBitNo)
        {
            throw new NotImplementedException();
        }
    }
}
