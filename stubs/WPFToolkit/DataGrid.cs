// Stand-in for the WPF Toolkit DataGrid: the DataGrid of .NET 4 with the toolkit's row type and
// its BeginningEdit / CellEditEnding events, whose arguments carry the toolkit types.
using System;

namespace Microsoft.Windows.Controls
{
    public class DataGrid : System.Windows.Controls.DataGrid
    {
        public new event EventHandler<DataGridBeginningEditEventArgs> BeginningEdit;
        public new event EventHandler<DataGridCellEditEndingEventArgs> CellEditEnding;

        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new DataGridRow();
        }

        protected override void OnBeginningEdit(System.Windows.Controls.DataGridBeginningEditEventArgs e)
        {
            DataGridBeginningEditEventArgs args = new DataGridBeginningEditEventArgs(e);
            if (BeginningEdit != null) BeginningEdit(this, args);
            e.Cancel = args.Cancel;
            base.OnBeginningEdit(e);
        }

        protected override void OnCellEditEnding(System.Windows.Controls.DataGridCellEditEndingEventArgs e)
        {
            DataGridCellEditEndingEventArgs args = new DataGridCellEditEndingEventArgs(e);
            if (CellEditEnding != null) CellEditEnding(this, args);
            e.Cancel = args.Cancel;
            base.OnCellEditEnding(e);
        }
    }
}
