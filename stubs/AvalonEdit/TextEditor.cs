// Stand-in for the AvalonEdit text editor control (TextEditor) that LogicView uses for the C text
// of user functions: a multi-line WPF TextBox with the editor's CaretOffset.
using System.Windows.Controls;
using System.Windows.Media;

namespace AvalonEdit
{
    public class TextEditor : TextBox
    {
        public TextEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            FontFamily = new FontFamily("Consolas");
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            // Find and replace select text while their own window has the focus.
            IsInactiveSelectionHighlightEnabled = true;
        }

        public int CaretOffset
        {
            get { return CaretIndex; }
            set { CaretIndex = value; }
        }
    }
}
