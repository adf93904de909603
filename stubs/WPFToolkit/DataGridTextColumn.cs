// Stand-in for the WPF Toolkit DataGridTextColumn: the text column of .NET 4.
namespace Microsoft.Windows.Controls
{
    public class DataGridTextColumn : System.Windows.Controls.DataGridTextColumn
    {
    }
}
