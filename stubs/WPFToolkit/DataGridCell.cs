// Stand-in for the WPF Toolkit DataGridCell: the cell of .NET 4, created by the toolkit's cells
// presenter so that the toolkit type is what the cell containers are.
namespace Microsoft.Windows.Controls
{
    public class DataGridCell : System.Windows.Controls.DataGridCell
    {
    }
}
