// Stand-in for the WPF Toolkit DataGridCellsPresenter: the cells presenter of .NET 4 that makes
// toolkit DataGridCell containers.
using System.Windows;

namespace Microsoft.Windows.Controls.Primitives
{
    public class DataGridCellsPresenter : System.Windows.Controls.Primitives.DataGridCellsPresenter
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DataGridCell();
        }
    }
}
