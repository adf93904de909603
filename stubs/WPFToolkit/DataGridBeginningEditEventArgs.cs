// Stand-in for the WPF Toolkit DataGridBeginningEditEventArgs (Column, Row, Cancel).
namespace Microsoft.Windows.Controls
{
    public class DataGridBeginningEditEventArgs : System.Windows.Controls.DataGridBeginningEditEventArgs
    {
        internal DataGridBeginningEditEventArgs(System.Windows.Controls.DataGridBeginningEditEventArgs e)
            : base(e.Column, e.Row, e.EditingEventArgs)
        {
            Cancel = e.Cancel;
        }
    }
}
