/*
 * Locates rows and cells of a WPF toolkit DataGrid by index, so that a cell can be selected and
 * focused or a row's bound item can be read. GetCell fetches the row container through GetRow,
 * then searches the row's visual tree with GetVisualChild for its cells presenter. It then asks
 * that presenter for the cell container. SetFocus builds on GetCell. ContainerFromIndex gives null
 * for rows or cells whose containers have not been generated, and every method here passes that
 * null on instead of throwing.
 */
using System.Windows;
using System.Windows.Media; 
using Microsoft.Windows.Controls;
using Microsoft.Windows.Controls.Primitives; 

namespace MideZa.Logic
{
    internal class DataGridUtil
    {
        /// <summary>
        /// Depth-first search that checks each child itself before descending into it, so the first
        /// match in child order wins. Returns default(T), that is null, when no descendant has type
        /// T.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        private static DataGridRow GetRow(DataGrid dg, int row)
        {
            return (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(row);
        }

        public static DataGridCell GetCell(DataGrid dg, int row, int column)
        {
            DataGridRow rowContainer = GetRow(dg, row);

            if (rowContainer != null)
            {
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);
                if (presenter != null)
                {
                    // try to get the cell but it may possibly be virtualized
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    if (cell == null)
                    {
                        // now try to bring into view and retreive the cell
                        dg.ScrollIntoView(rowContainer, dg.Columns[column]);
                        cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    }
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Any exception from GetCell, the column lookup or focusing is swallowed. A failed call
        /// leaves selection and focus as they were, and the caller gets no signal.
        /// </summary>
        public static void SetFocus(DataGrid dataGrid, int row, int column)
        {
            try
            {
                DataGridCell cell = GetCell(dataGrid, row, column);
                if (cell != null)
                {
                    cell.IsSelected = true;
                    cell.Focus();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns the row container's DataContext, or null when the row has no generated
        /// container.
        /// </summary>
        public static object GetData(DataGrid dataGrid, int row)
        {
            DataGridRow rowContainer =
            (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(row);
            if (null != rowContainer)
            {
                return rowContainer.DataContext;
            }
            return null;
        }
    }
}
