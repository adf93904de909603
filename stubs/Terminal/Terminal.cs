// Stand-in for the terminal text control of the console and communication-debugging windows:
// a read-only text box that appends the strings it is given, unless it is stopped.
using System.Windows.Controls;
using System.Windows.Media;

namespace TerminalNS
{
    public class Terminal : TextBox
    {
        public Terminal()
        {
            IsReadOnly = true;
            FontFamily = new FontFamily("Consolas");
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        /// <summary>While true, added strings are dropped.</summary>
        public bool IsStop { get; set; }

        /// <summary>Appends the text and scrolls to it.</summary>
        public void AddString(string strData)
        {
            if (IsStop) return;
            AppendText(strData);
            ScrollToEnd();
        }

        public void ClearString()
        {
            Clear();
        }
    }
}
