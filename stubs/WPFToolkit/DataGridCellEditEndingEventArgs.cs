// Stand-in for the WPF Toolkit DataGridCellEditEndingEventArgs (Column, Row, EditingElement,
// EditAction, Cancel).
namespace Microsoft.Windows.Controls
{
    public class DataGridCellEditEndingEventArgs : System.Windows.Controls.DataGridCellEditEndingEventArgs
    {
        internal DataGridCellEditEndingEventArgs(System.Windows.Controls.DataGridCellEditEndingEventArgs e)
            : base(e.Column, e.Row, e.EditingElement, e.EditAction)
        {
            Cancel = e.Cancel;
        }
    }
}
