using System;
using System.Windows.Controls;

namespace MideZa
{
    /// <summary>
    /// The memory monitor inside FormViewMemory: shows the chosen memory table of the controller.
    /// </summary>
    public class FormViewMemoryControl : UserControl
    {
        public void Init() { throw new NotImplementedException(); }
        public void SetTableNo(int nTableNo, EnumMemoryType memoryType) { throw new NotImplementedException(); }
    }
}
