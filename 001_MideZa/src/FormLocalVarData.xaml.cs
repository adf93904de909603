/*
 * A WPF window edits a list of variable objects held in a LocalVarData, showing them as
 * LocalVarDataInfo rows in a data grid. SetGridDatas builds the rows from varData, and GetObj
 * converts rows back into objects. ExecuteApply then clears varData and refills it from the grid
 * in grid order, so after an apply the grid is what counts. A rename is passed to
 * App.MainModel.ModifyVarName, and the function preview and template are refreshed. Key and grid
 * events share boolean flags that coordinate inline insertion, deletion by clearing a cell, and
 * focus moves; other edits go through the modal DlgLocalVarData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Microsoft.Windows.Controls;

using System.IO;

using MideZa.Logic;

using CommonLib;

using DataGridRow = Microsoft.Windows.Controls.DataGridRow;
using DataGridCell = Microsoft.Windows.Controls.DataGridCell;
using DataGridBeginningEditEventArgs = Microsoft.Windows.Controls.DataGridBeginningEditEventArgs;
using DataGridCellEditEndingEventArgs = Microsoft.Windows.Controls.DataGridCellEditEndingEventArgs;


namespace MideZa
{
    /// <summary>
    /// FormLocalVarData.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FormLocalVarData : Window
    {
        /// <summary>
        /// The data being edited; every grid rebuild reads it, and Reload swaps it for another
        /// instance.
        /// </summary>
        private LocalVarData varData;

        string strProgram = "";        // function program name
        /// <summary>
        /// False only when a non-empty program name was passed; it picks which MainModel form
        /// reference is cleared on close and is passed to IsUsedVarName.
        /// </summary>
        bool bGlobal = true;        // current dialog is global or local

        /// <summary>
        /// Set after a row is added; dataGrid_KeyUp consumes it on Tab or Return to refocus that
        /// row's cell and reopen editing.
        /// </summary>
        bool bInsertedNewLine = false;
        bool bCellDeleting = false;     // operating in CellDeleted event
        /// <summary>
        /// Set when clearing a cell removed a variable; the next current-cell change or grid key-up
        /// rebuilds the rows via ApplyGridDatas and resets it.
        /// </summary>
        bool bCellDeleted = false;

        /// <summary>
        /// Passed to IsVarDuplication; after one duplicate warning it goes false, so later cell
        /// changes do not repeat it until an edit begins.
        /// </summary>
        bool bShowMessage = false;
        /// <summary>
        /// The selected row's name captured when editing starts; an emptied cell counts as a delete
        /// only if this was non-empty.
        /// </summary>
        string strEditData = "";
        /// <summary>
        /// True from BeginningEdit to CellEditEnding; while set, Delete goes to the editor and
        /// Window_KeyUp does not apply.
        /// </summary>
        bool bCellEditing = false;

        /// <summary>
        /// Lets CellEditEnding tell an edit abandoned with Escape from a deliberate clearing of the
        /// cell.
        /// </summary>
        bool bPressedEscape = false;
        /// <summary>
        /// Set in PreviewKeyDown and cleared on every key-up; after an inline insert it moves the
        /// selection to index varData.Count.
        /// </summary>
        bool bPressedEnter = false;

        /// <summary>
        /// When false, grid column 1 and the preview are hidden and GetObj stores kind 0 for every
        /// row.
        /// </summary>
        bool bUserFunction = false;


        /// <summary>
        /// Static, so shared by every instance: the unit and kind of the last changed row, given to
        /// rows inserted inline.
        /// </summary>
        static int staticSelectedUnit = 3;
        static int staticSelectedLocalVarKind = 0;
        
        public FormLocalVarData(MainWindow main, LocalVarData varData, string strProgram, bool bUserFunction)
        {
            InitializeComponent();

            this.Owner = main;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            this.varData = varData;

            this.strProgram = strProgram;
            this.bUserFunction = bUserFunction;

            // A non-empty program name makes this a local dialog: the name goes into the title and
            // bGlobal becomes false.
            if (!string.IsNullOrEmpty(this.strProgram))
            {
                this.Title = Resource.SetLocalVar + "(" + strProgram + ")";

                bGlobal = false;
            }


            ObservableCollection<string> strKind = new ObservableCollection<string>();
            for (int n = 0; n < ValueInfo.VarKind.Length; n++)
            {
                strKind.Add(ValueInfo.VarKind[n]);
            }
            this.ComboListKind.ItemsSource = strKind;

            // The unit list starts at index 1, so the first UnitForm entry is not offered in the
            // combo box.
            ObservableCollection<string> strUnit = new ObservableCollection<string>();
            for (int n = 1; n < ValueInfo.UnitForm.Length; n++)
            {
                strUnit.Add(ValueInfo.UnitForm[n]);
            }
            this.ComboListUnit.ItemsSource = strUnit;

            // Outside user-function mode the preview and grid column 1 are collapsed and the
            // window is narrowed by 190.
            if (!bUserFunction)
            {
                functionPreview.Visibility = Visibility.Collapsed;

                this.dataGrid.Columns[1].Visibility = Visibility.Collapsed;

                this.Width = this.Width - 190;
            }


            // Set Table Items
            SetGridDatas();

            // Runs after the rows exist, refreshing the preview and the function template for
            // strProgram.
            SetFunctionInfo();
        }

        /// <summary>
        /// Only the rows are rebuilt here; the preview and template are not refreshed.
        /// </summary>
        public void Reload(MainWindow main, LocalVarData varData)
        {
            this.varData = varData;

            // Set Table Items
            SetGridDatas();
        }

        /// <summary>
        /// Fills a display row from an object, turning kind and unit indexes into their table
        /// strings; GetObj reverses this.
        /// </summary>
        private void SetVarDataInfo(LocalVarDataInfo info, int nPos, LocalVarObj obj)
        {
            info.Number = nPos.ToString();
            info.Name = obj.strName;
            info.Description = obj.strDescription;
            info.Kind = ValueInfo.VarKind[obj.nVarKind];
            info.Unit = ValueInfo.UnitForm[obj.nUnit];

            string strShowBrakets;

            // A count of 5 shows as "[5]"; a count of 0 shows as an empty string.
            if (obj.nCount > 0) strShowBrakets = "[" + obj.nCount.ToString() + "]";
            else strShowBrakets = "";

            info.Array = strShowBrakets;
        }

        /// <summary>
        /// Writes into the row container at nPos; if the grid has no container for that index,
        /// nothing changes.
        /// </summary>
        private void SetGridData(int nPos, LocalVarObj obj, bool bExecuteApply = true, bool bModifyVarName = true)
        {
            DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(nPos);
            if (row == null) return;

            LocalVarDataInfo info = (LocalVarDataInfo)row.DataContext;
            this.SetVarDataInfo(info, nPos, obj);

            // Applying rebuilds varData from all rows, then rebuilds the rows from varData and
            // restores the selection to nPos.
            if (bExecuteApply)
            {
                this.ExecuteApply(nPos, bModifyVarName);
                this.SetGridDatas();
                this.dataGrid.SelectedIndex = nPos;
            }
        }

        /// <summary>
        /// Rebuilds the row list from varData; an exception leaves the grid on its previous item
        /// source.
        /// </summary>
        public void SetGridDatas()
        {
            List<LocalVarDataInfo> items = new List<LocalVarDataInfo>();

            try
            {

                for (int n = 0; n < varData.Count; n++)
                {
                    LocalVarObj obj = varData.Get(n);
                    // Null entries are skipped, but Number keeps the varData index n, so numbering
                    // then has a gap.
                    if (obj == null) continue;

                    LocalVarDataInfo info = new LocalVarDataInfo();
                    this.SetVarDataInfo(info, n, obj);

                    items.Add(info);

                }

                dataGrid.ItemsSource = items;

            }
            catch
            {
            }
        }

        /// <summary>
        /// Out-of-range positions are ignored; otherwise the row is selected and the cell in column
        /// nColumn (1 by default) gets focus.
        /// </summary>
        private void SetCurSel(int nPos, int nColumn = 1)
        {
            if (nPos < 0 || nPos >= dataGrid.Items.Count) return;
            dataGrid.SelectedIndex = nPos;
            try
            {
                DataGridCell cell = DataGridUtil.GetCell(dataGrid, nPos, nColumn);
                if (cell != null)
                {
                    cell.IsSelected = true;
                    cell.Focus();
                }
            }
            catch
            {
            }
        }

        private bool ExecuteEnter()
        {
            return false;
        }

        /// <summary>
        /// Builds an object from a row; a null description becomes "".
        /// </summary>
        private LocalVarObj GetObj(LocalVarDataInfo info)
        {
            LocalVarObj obj = new LocalVarObj();
            obj.strName = info.Name;

            if (info.Description != null) obj.strDescription = info.Description;
            else obj.strDescription = "";


            if (bUserFunction) obj.nVarKind = (byte)StringsData.GetIndex(info.Kind, ValueInfo.VarKind);
            else obj.nVarKind = 0;

            obj.nUnit = (byte)StringsData.GetIndex(info.Unit, ValueInfo.UnitForm);

            obj.nCount = 0;
            if (!string.IsNullOrEmpty(info.Array))
            {
                // The first and last characters are stripped and the middle parsed: "[12]" gives
                // 12, and text of two characters or fewer gives 0.
                if (info.Array.Length > 2) obj.nCount = (ushort)Number.StringToInt(info.Array.Substring(1, info.Array.Length - 2));
            }


            return obj;
        }

        /// <summary>
        /// Reads the realized grid row rather than varData, so it reflects edits not yet applied.
        /// </summary>
        private LocalVarObj GetObj(int nPos)
        {
            if (nPos < 0 || nPos >= dataGrid.Items.Count) return null;
            // Index varData.Count is still accepted, so the row past the last stored variable can
            // be read; ExecuteCurrentCellChanged treats that as an insert.
            if (nPos > varData.Count) return null;
            LocalVarObj obj;
            try
            {
                DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(nPos);
                if (row == null) return null;
                LocalVarDataInfo info = (LocalVarDataInfo)row.DataContext;

                obj = GetObj(info);

            }
            catch
            {
                return null;
            }

            return obj;
        }


        private void SetObj(int nIndex, LocalVarObj obj, bool bExecuteApply = true, bool bModifyVarName = true)
        {
            SetGridData(nIndex, obj, bExecuteApply, bModifyVarName);
        }

        /// <summary>
        /// Does nothing when there is no active view.
        /// </summary>
        private void SetModified()
        {
            if (App.MainModel.ActiveViewModel != null) App.MainModel.ActiveViewModel.SetModified();
        }


        /// <summary>
        /// Stops at once when CheckEnableModify refuses.
        /// </summary>
        private void ExecuteApply(int nModifyIndex = -1, bool bModifyVarName = true)
        {
            if (!App.MainModel.CheckEnableModify(true, "")) return;

            // The old name must be read before varData is cleared below.
            string strOldName = "";
            string strNewName = "";

            if (nModifyIndex >= 0 && nModifyIndex < varData.Count)
            {
                LocalVarObj obj = varData.Get(nModifyIndex);
                if (obj != null) strOldName = obj.strName;
            }


            varData.Clear();


            int nIndex = 0;
            foreach (LocalVarDataInfo info in dataGrid.ItemsSource)
            {
                LocalVarObj obj = GetObj(info);

                if (nIndex == nModifyIndex) strNewName = obj.strName;

                varData.Add(obj);
                nIndex++;
            }

            // Row 2 renamed from "a" to "b" gives ModifyVarName("b", "a", ...); with index -1 both
            // names stay "" and no rename is sent.
            if (strNewName != strOldName && bModifyVarName)
            {
                App.MainModel.ModifyVarName(strNewName, strOldName, false, bUserFunction, varData);
            }

            SetFunctionInfo();
            SetModified();
        }

        /// <summary>
        /// A null object asks the dialog for a new entry; cancelling leaves everything as it was.
        /// </summary>
        private void ExecuteAppend()
        {
            DlgLocalVarData dlg = new DlgLocalVarData(App.MainModel.MainWindow, null, varData, bUserFunction);
            if (dlg.ShowDialog() == false) return;

            this.varData.Add(dlg.varObj);
            SetGridDatas();

            // The new entry is already in varData; this round-trips it through the grid without a
            // rename and marks the data modified.
            ExecuteApply(-1, true);
            this.dataGrid.SelectedIndex = this.varData.Count - 1;

            // Lets the next Tab or Return in the grid reopen editing on the new row.
            bInsertedNewLine = true;
        }

        /// <summary>
        /// Only existing rows can be modified; the dialog receives the row's current values read
        /// from the grid.
        /// </summary>
        private void ExecuteModify()
        {
            int nSel = dataGrid.SelectedIndex;
            if (nSel < 0 || nSel >= varData.Count) return;


            LocalVarObj obj = GetObj(nSel);

            DlgLocalVarData dlg = new DlgLocalVarData(App.MainModel.MainWindow, obj, varData, bUserFunction);
            if (dlg.ShowDialog() == false) return;

            // SetObj applies the result and passes on any rename.
            SetObj(nSel, dlg.varObj);
        }

        /// <summary>
        /// Returns focus to the main window and releases MainModel's reference to this window,
        /// chosen by bGlobal.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            App.MainModel.MainWindow.Focus();

            if (bGlobal) App.MainModel.formGlobalVariable = null;
            else App.MainModel.formLocalVariable = null;
        }


        private void MoveUpDown(bool bUp)
        {
            int nSel = dataGrid.SelectedIndex;

            // Moving up needs nSel of at least 1; moving down needs nSel no greater than Count -
            // 2.
            if (bUp)
            {
                if (nSel <= 0 || nSel >= varData.Count) return;
            }
            else
            {
                if (nSel < 0 || nSel >= varData.Count - 1) return;
            }

            LocalVarObj obj = GetObj(nSel);
            if (obj == null) return;

            int nNew;
            if (bUp) nNew = nSel - 1;
            else nNew = nSel + 1;

            LocalVarObj objNew = GetObj(nNew);
            if (objNew == null) return;

            // Swap: the first write skips apply so both rows hold their new values before the
            // single apply. Example: rows a,b with row 1 moved up become b,a, with the selection
            // on row 0.
            SetObj(nSel, objNew, false, false);
            // Renaming stays off: the name at nNew differs from the one stored there before, which
            // ExecuteApply would otherwise treat as a rename.
            SetObj(nNew, obj, true, false);

            SetCurSel(nNew);

        }

        private void buttonUp_Click(object sender, RoutedEventArgs e)
        {
            MoveUpDown(true);
        }

        private void buttonDown_Click(object sender, RoutedEventArgs e)
        {
            MoveUpDown(false);
        }

        /// <summary>
        /// Imports from the fixed relative path CSV\LocalVariable.csv after confirmation; a missing
        /// file only shows a message.
        /// </summary>
        private void buttonImport_Click(object sender, RoutedEventArgs e)
        {
            string strFile = App.MainModel.GetPathFile("CSV\\LocalVariable.csv", false);
            if (!File.Exists(strFile))
            {
                MessageBox.Show(strFile + Resource.NotExistFile, "MideZa");
                return;
            }

            if (MessageBox.Show(Resource.AskImportMessage1 + strFile + Resource.AskImportMessage2, "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) return;

            // The loaded data replaces the rows and is applied without a rename.
            varData.LoadCsv(strFile);
            SetGridDatas();
            ExecuteApply(-1, true);
        }

        /// <summary>
        /// Exports varData to the same relative path and reports the saved file.
        /// </summary>
        private void buttonExport_Click(object sender, RoutedEventArgs e)
        {
            string strFile = App.MainModel.GetPathFile("CSV\\LocalVariable.csv", true);
            varData.SaveCsv(strFile);

            MessageBox.Show(strFile + Resource.SaveOK, "MideZa");
        }

        /// <summary>
        /// Resetting bShowMessage here allows a fresh duplicate warning for each edit.
        /// </summary>
        private void dataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            bShowMessage = true;
            bCellEditing = true;
            bPressedEscape = false;

            strEditData = "";
            try
            {
                LocalVarDataInfo info = (LocalVarDataInfo)DataGridUtil.GetData(dataGrid, dataGrid.SelectedIndex);
                if (info != null) strEditData = info.Name;
            }
            catch
            {
            }

        }

        private void AdjustCurrentCell()
        {
        }


        /// <summary>
        /// Commits the selected row, either as an inline insert or as an edit of an existing
        /// variable.
        /// </summary>
        private void ExecuteCurrentCellChanged()
        {

            // A deletion made by clearing a cell is shown first by rebuilding the rows from
            // varData.
            if (bCellDeleted)
            {
                ApplyGridDatas();
                bCellDeleted = false;
            }


            if (!dataGrid.IsVisible) return;


            int nSel = dataGrid.SelectedIndex;
            LocalVarObj objNew = GetObj(nSel);
            if (objNew == null) return;

            LocalVarObj objCur = varData.Get(nSel);

            bool bInserted = false;
            // No stored object at this index means a newly typed row; an empty name is ignored.
            if (objCur == null)
            {
                if (string.IsNullOrEmpty(objNew.strName)) return;

                // The duplicate check runs against MainModel's active local data, which may not be
                // the same object as this.varData.
                LocalVarData varData = App.MainModel.GetActiveLocalVarData();
                if (App.MainModel.IsVarDuplication(objNew.strName, varData, bShowMessage))
                {
                    bShowMessage = false;
                    return;
                }

                bInserted = true;
                bShowMessage = true;
            }
            else
            {
                if (objNew.IsSame(objCur)) return;
            }

            // A new row takes the remembered unit and kind rather than the values in its cells.
            if (bInserted)
            {
                objNew.nUnit = (byte)FormLocalVarData.staticSelectedUnit;
                objNew.nVarKind = (byte)FormLocalVarData.staticSelectedLocalVarKind;
                this.varData.Add(objNew);

                int nIndex = this.dataGrid.SelectedIndex;

                SetGridDatas();
                // With Enter pressed the selection moves to index varData.Count, the row after the
                // new last variable.
                if (!bPressedEnter) this.dataGrid.SelectedIndex = nIndex;
                else this.dataGrid.SelectedIndex = this.varData.Count;

                bInsertedNewLine = true;

                SetFunctionInfo();
            }
            else
            {
                // An edited row becomes the source of unit and kind for later inserts, and is
                // applied with its rename passed on.
                FormLocalVarData.staticSelectedUnit = objNew.nUnit;
                FormLocalVarData.staticSelectedLocalVarKind = objNew.nVarKind;
                this.ExecuteApply(nSel, true);
            }
        }

        private void dataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            
            ExecuteCurrentCellChanged();
        }

        /// <summary>
        /// Only double-clicks on a TextBlock count; the tree is walked upward from the clicked
        /// element to find one.
        /// </summary>
        private void dataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dependencyObject = (DependencyObject)e.OriginalSource;

            // iteratively traverse the visual tree
            while ((dependencyObject != null) && !(dependencyObject is TextBlock))
            {
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }

            if (dependencyObject == null)
                return;

            // A selection at or past the last variable opens the append dialog; otherwise the
            // modify dialog opens.
            int nSel = dataGrid.SelectedIndex;
            if (nSel >= varData.Count) this.ExecuteAppend();
            else this.ExecuteModify();
        }

        /// <summary>
        /// Rebuilds the rows from varData, keeping the selected index and focusing the same column.
        /// </summary>
        private void ApplyGridDatas()
        {
            if (!App.MainModel.CheckEnableModify(true, "")) return;

            int nSel = dataGrid.SelectedIndex;


            SetGridDatas();

            dataGrid.SelectedIndex = nSel;
            // With no current column it returns before SetModified is called.
            if (dataGrid.CurrentCell.Column == null) return;
            DataGridUtil.SetFocus(dataGrid, nSel, dataGrid.CurrentCell.Column.DisplayIndex);

            SetModified();

        }



        /// <summary>
        /// Escape closes the window.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Escape) this.Close();

        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            bPressedEnter = false;


            // After a Delete that PreviewKeyDown let through, varData is rebuilt from whatever
            // rows the grid still holds.
            if (e.Key == Key.Delete && !bCellEditing)
            {
                
                ExecuteApply();
            }
            
        }

        /// <summary>
        /// Returns false when modification is disabled or either confirmation is cancelled; callers
        /// then cancel the key or the edit.
        /// </summary>
        private bool RemoveObjs(List<LocalVarDataInfo> removeList)
        {
            if (!App.MainModel.CheckEnableModify(true, "")) return false;

            string strVarNames = "";
            string strRawVarNames = "";
            string strMessage;

            // The message names come from the grid's current selection, while the removal below
            // uses removeList.
            foreach (LocalVarDataInfo info in this.dataGrid.SelectedItems)
            {

                if (App.MainModel.IsUsedVarName(info.Name, this.bGlobal, this.strProgram, bUserFunction))
                {
                    if (!string.IsNullOrEmpty(strVarNames)) strVarNames += ", ";
                    strVarNames += info.Name;
                }
                if (!string.IsNullOrEmpty(strRawVarNames)) strRawVarNames += ", ";
                strRawVarNames += info.Name;
            }

            
            // The word order of the prompt follows the language flag App.bKorean.
            if (App.bKorean) strMessage = strRawVarNames + Resource.AskDeleteMessage;
            else strMessage = Resource.AskDeleteMessage + strRawVarNames + "file?";

            if (MessageBox.Show(strMessage, "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) return false;

            // Names that IsUsedVarName reports as in use need a second confirmation.
            if (!string.IsNullOrEmpty(strVarNames))
            {
                if (MessageBox.Show(strVarNames + Resource.AskDeleteVariable, "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            

            // Removes by name from varData only; rebuilding the rows is left to the caller's later
            // steps.
            foreach (LocalVarDataInfo info in removeList)
            {
                this.varData.Remove(info.Name);
            }

            // Modify User Funtion
            SetFunctionInfo();

            SetModified();

            return true;
        }

        /// <summary>
        /// Refreshes the preview and regenerates the function template for strProgram, which is
        /// empty in the global dialog.
        /// </summary>
        private void SetFunctionInfo()
        {
            functionPreview.SetFunctionInfo(strProgram);


            App.MainModel.logicData.ModifyFunctionTmpl(strProgram);
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) bPressedEnter = true;

            // While a cell is being edited, keys go through to the editor; only Escape is
            // recorded.
            if (bCellEditing)
            {
                if (e.Key == Key.Escape)
                    bPressedEscape = true;
                return;
            }

            // The selection is copied before RemoveObjs shows its message boxes.
            if (e.Key == Key.Delete)
            {
                List<LocalVarDataInfo> removeList = new List<LocalVarDataInfo>();
                try
                {
                    foreach (LocalVarDataInfo info in this.dataGrid.SelectedItems)
                    {
                        removeList.Add(info);
                    }

                }
                catch
                {
                }

                // Marking the key handled on refusal keeps the grid from deleting the rows itself.
                if (!RemoveObjs(removeList))
                {
                    e.Handled = true;
                }


            }
            else if (e.Key == Key.Escape) bPressedEscape = true;



        }

        /// <summary>
        /// Handles Tab and Return: it reopens editing after an insert, commits the row, and steps
        /// focus past the first column.
        /// </summary>
        private void dataGrid_KeyUp(object sender, KeyEventArgs e)
        {

            if (bCellDeleted)
            {
                ApplyGridDatas();
                bCellDeleted = false;
            }


            UIElement element = e.OriginalSource as UIElement;
            if (element == null) return;

            if (dataGrid.CurrentCell.Column == null) return;

            // Only Tab and Return go on, and only when a current column exists.
            if (e.Key != Key.Tab && e.Key != Key.Return) return;


            int nSel = dataGrid.SelectedIndex;
            if (bInsertedNewLine)
            {
                // Updates layout so the rows just rebuilt have containers before focus is set on
                // them.
                dataGrid.UpdateLayout();

                DataGridUtil.SetFocus(dataGrid, nSel, dataGrid.CurrentCell.Column.DisplayIndex);
                dataGrid.BeginEdit();
                bInsertedNewLine = false;
            }


            ExecuteCurrentCellChanged();

            // Return stops after the commit; only Tab moves focus on.
            if (e.Key == Key.Return) return;

            // Only a Tab landing on display index 0 is redirected.
            if (dataGrid.CurrentCell.Column.DisplayIndex != 0) return;


            e.Handled = true;


            element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));


            dataGrid.BeginEdit();

            if (dataGrid.CurrentCell.Column == null) return;

            // If focus is still on display index 0, it moves forward once more so editing starts
            // past that column.
            if (dataGrid.CurrentCell.Column.DisplayIndex == 0)
            {
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                dataGrid.BeginEdit();
            }
        }

        /// <summary>
        /// Clearing the cell at display index 1 of a row that had a name counts as deleting that
        /// variable.
        /// </summary>
        private void dataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            bCellEditing = false;

            // Only TextBox editors are checked; other editors end normally.
            if (!(e.EditingElement is TextBox)) return;

            string strData = ((TextBox)e.EditingElement).Text;

            
            if (string.IsNullOrEmpty(strData) && !string.IsNullOrEmpty(strEditData) && e.Column.DisplayIndex == 1)
            {
                // bCellDeleting blocks re-entry while RemoveObjs shows its message boxes; if it is
                // set or Escape was pressed, the edit is cancelled instead.
                if (!bCellDeleting && !bPressedEscape)
                {
                    bCellDeleting = true;

                    List<LocalVarDataInfo> removeList = new List<LocalVarDataInfo>();
                    LocalVarDataInfo info = (LocalVarDataInfo)DataGridUtil.GetData(dataGrid, dataGrid.SelectedIndex);
                    if (info != null) removeList.Add(info);

                    // A refusal cancels the edit and keeps the text; success sets bCellDeleted so
                    // the rows are rebuilt on the next key-up or cell change.
                    if (!RemoveObjs(removeList))
                    {
                        e.Cancel = true;
                    }
                    else
                        bCellDeleted = true;


                    bCellDeleting = false;
                    bPressedEscape = false;
                }
                else
                    e.Cancel = true;

                return;
            }
        }

    }
}
