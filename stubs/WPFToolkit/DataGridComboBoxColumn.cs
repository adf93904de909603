// Stand-in for the WPF Toolkit DataGridComboBoxColumn: the combo-box column of .NET 4.
namespace Microsoft.Windows.Controls
{
    public class DataGridComboBoxColumn : System.Windows.Controls.DataGridComboBoxColumn
    {
    }
}
