/*
 * A WPF user control that lists every address of one memory kind in a data grid and lets the user
 * attach a variable name and description to each. The kind comes from a combo box, and
 * SetGridDatas builds one row per address, then fills in the names and descriptions of the VarData
 * entries whose memory string belongs to that kind. Grid edits go through BeginningEdit, then
 * CellEditEnding, which adds, renames, updates or deletes the VarObj in varData. Delete and Escape
 * are handled in the key handlers, and private flags carry state between these events. Init must
 * supply a VarData before any rows appear, and after a deletion the grid is rebuilt through
 * ApplyGridDatas.
 */
using System;
using System.Collections.Generic;
using Microsoft.Windows.Controls;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MideZa;
using MideZa.Logic;
using DataGridRow = Microsoft.Windows.Controls.DataGridRow;
using DataGridBeginningEditEventArgs = Microsoft.Windows.Controls.DataGridBeginningEditEventArgs;
using DataGridCellEditEndingEventArgs = Microsoft.Windows.Controls.DataGridCellEditEndingEventArgs;


namespace MideZa
{
    /// <summary>
    /// Row model bound to the grid, one instance per address; SetGridDatas fills Address, Name,
    /// Description and Number.
    /// </summary>
    class VarDataInfo
    {
        public String Number
        {
            get;
            set;
        }

        public String Description
        {
            get;
            set;
        }

        public String Name
        {
            get;
            set;
        }

        public String Address
        {
            get;
            set;
        }

        public String InitValue
        {
            get;
            set;
        }

        public String Save
        {
            get;
            set;
        }
    }

    /// <summary>
    /// FormVarDataMemory.xaml の相互作用ロジック
    /// </summary>
    public partial class FormVarDataMemory : UserControl
    {
        /// <summary>
        /// Variable store being edited; it stays null until Init, and SetGridDatas shows nothing
        /// while it is null.
        /// </summary>
        public VarData varData = null;
        /// <summary>
        /// Static, so it is shared by every instance and a newly created control reopens on the
        /// last chosen memory kind.
        /// </summary>
        private static int selectedMemoryKind = 0;
        /// <summary>
        /// Passed to IsVarDuplication; it is cleared after the first duplicate hit so that a
        /// repeated commit attempt in the same edit passes false, and it is reset in BeginningEdit.
        /// </summary>
        private bool bShowMessage = true;
        /// <summary>
        /// True while RemoveObjs is showing its confirmations from CellEditEnding, so a reentrant
        /// CellEditEnding cancels instead of starting a second deletion.
        /// </summary>
        private bool bCellDeleting = false;
        /// <summary>
        /// Set after a name-clear deletion succeeds; the grid is rebuilt later in
        /// CurrentCellChanged or KeyUp rather than inside CellEditEnding.
        /// </summary>
        private bool bCellDeleted = false;
        /// <summary>
        /// Name the selected row had when editing began; an empty committed name deletes the
        /// variable only if this was non-empty.
        /// </summary>
        private String strEditData = "";
        /// <summary>
        /// True from BeginningEdit until CellEditEnding; PreviewKeyDown then leaves keys to the
        /// cell editor.
        /// </summary>
        private bool bCellEditing = false;
        /// <summary>
        /// Set by Escape; it keeps an edit cancelled with an empty name from being treated as a
        /// deletion.
        /// </summary>
        private bool bPressedEscape = false;
        /// <summary>
        /// Set once a rename is stored, so later commits in the same edit skip the duplicate-name
        /// check.
        /// </summary>
        private bool bModifyName = false;

        public FormVarDataMemory()
        {
            InitializeComponent();

            //
            // コレクションにデータを挿入，つまりコンテンツの挿入
            //
            String strKind;
            List<String> listItems = new List<String>();
            // The loop index becomes the combo index, which SetGridDatas casts straight to
            // MemoryKind, so KindForm order has to match the enum.
            for (int i = 0; i < MemoryInfo.KindForm.Length; i++)
            {
                strKind = MemoryInfo.KindForm[i] + " : " + MemoryInfo.DescriptionForm[i];
                listItems.Add(strKind);
            }
            comboBoxKind.ItemsSource = listItems;

            //
            // コンボボックスのインデックスを設定する．
            //
            comboBoxKind.SelectedIndex = selectedMemoryKind;
        }

        /// <summary>
        /// When Tab is pressed in the first column (display index 0), focus moves to the next cell
        /// and editing starts there at once.
        /// </summary>
        private void Grid_KeyUp(object sender, KeyEventArgs e)
        {
            UIElement element = e.OriginalSource as UIElement;

            if (element == null)
                return;

            if (dataGrid.CurrentCell.Column == null)
                return;

            // 「Enter」キーは、CellEditEndingイベント時にこのイベントが通るので処理しない．
            //　下記の条件は、CellEditEndingイベント時に、コードから「Enter」キーの押下を再現している場合に対応．
            if (e.Key != Key.Tab && e.Key != Key.Return)
                return;

            if (e.Key == Key.Return)
                return;

            if (dataGrid.CurrentCell.Column.DisplayIndex != 0)
                return;

            // Marking the key handled stops the grid from moving focus a second time.
            e.Handled = true;
            element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

            dataGrid.BeginEdit();
        }

        public void Init(VarData varData)
        {
            this.varData = varData;
            SetGridDatas();
        }

        /// <summary>
        /// Works in two passes: it first creates one empty row per address of the selected kind,
        /// then copies names and descriptions from varData onto the matching rows.
        /// </summary>
        public void SetGridDatas()
        {
            if (varData == null)
                return;

            if (comboBoxKind.SelectedIndex < 0 && comboBoxKind.SelectedIndex >= 11)
                return;

            try
            {
                List<VarDataInfo> infos = new List<VarDataInfo>();

                MemoryKind kind = (MemoryKind)comboBoxKind.SelectedIndex;
                int nCount = MemoryInfo.GetCount(kind);
                String strKind = kind.ToString();

                for (int i = 0; i < nCount; i++)
                {
                    VarDataInfo info;

                    String strAddress;
                    if (kind == MemoryKind.SYSTEM)
                    {
                        // System memory addresses are taken from the SystemMemory table instead of
                        // being generated.
                        InfoStringItem item = SystemMemory.Get(i);
                        strAddress = item.info;
                    }
                    else if (kind == MemoryKind.MD || kind == MemoryKind.MF)
                        strAddress = "%" + strKind + (i * 2).ToString("0000");
                    else
                        strAddress = "%" + strKind + i.ToString("0000");
                    info = new VarDataInfo()
                    {
                        Address = strAddress,
                        Name = "",
                        Description = "",
                        Number = "",
                    };
                    infos.Add(info);
                }

                for (int i = 0; i < varData.Count; i++)
                {
                    VarObj obj = varData.Get(i);
                    if (obj == null)
                        continue;

                    // ラベルからメモリ情報取得
                    TagData tagData = ValueInfo.ParseMemory(0, obj.strMemory, UnitKind.Auto);
                    if (tagData == null)
                        continue;

                    // システム変数
                    if (kind == MemoryKind.SYSTEM)
                    {
                        // The system kind is matched by parse table number 6 rather than by the
                        // address prefix.
                        if (tagData.nTableNo != 6)
                            continue;
                    }
                    // システム変数以外
                    else
                    {
                        // 種別に違うものは除外
                        String strSymbol = obj.strMemory.Substring(1, 2);
                        if (strSymbol != strKind)
                            continue;
                    }

                    // アドレスは変換しておく
                    int nAddress = tagData.nAddress;
                    if (kind == MemoryKind.MD || kind == MemoryKind.MF)
                        nAddress /= 2;

                    // 範囲チェック
                    if (nAddress >= infos.Count)
                        continue;


                    // When two variables map to the same row, the one later in varData wins.
                    infos[nAddress].Name = obj.strName;
                    infos[nAddress].Description = obj.strDescription;
                }

                dataGrid.ItemsSource = infos;
            }
            catch
            {

            }
            dataGrid.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds a new VarObj from a row, copying only the name, description and address.
        /// </summary>
        private VarObj GetObj(VarDataInfo info)
        {
            VarObj obj = new VarObj();

            obj.strName = info.Name;
            obj.strDescription = info.Description;
            obj.strMemory = info.Address;

            return obj;
        }

        // 指定された行のObjを取得する．
        private VarObj GetObj(int nPos)
        {
            // Rows are read through their generated containers, so a row not currently generated
            // yields null just like an out-of-range index.
            if (nPos < 0 || nPos >= dataGrid.Items.Count)
                return null;

            VarObj obj = new VarObj();
            try
            {
                DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(nPos);
                if (row == null)
                    return null;

                VarDataInfo info = (VarDataInfo)(row.DataContext);

                obj.strName = info.Name;
                obj.strDescription = info.Description;
                obj.strMemory = info.Address;
            }
            catch
            {
                return null;
            }
            return obj;
        }

        /// <summary>
        /// Marks the active document as changed; it does nothing when no view model is active.
        /// </summary>
        private void SetModified()
        {
            if (App.MainModel.ActiveViewModel != null)
                App.MainModel.ActiveViewModel.SetModified();
        }

        private void comboBoxKind_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stored in the static field before the rebuild, so the next instance starts on this
            // kind.
            selectedMemoryKind = comboBoxKind.SelectedIndex;
            SetGridDatas();
            SetCurSel(0);
        }

        private void SetCurSel(int nPos)
        {
            // Does nothing, not even a selection change, unless the row's container has been
            // generated.
            if (nPos < 0 || nPos >= dataGrid.Items.Count)
                return;

            DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(nPos);
            if (row == null)
                return;

            dataGrid.SelectedIndex = nPos;

            dataGrid.ScrollIntoView(row);
            row.Focus();
        }

        private void dataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Resets all per-edit flags and records the selected row's current name, which
            // CellEditEnding compares against.
            bShowMessage = true;
            bCellEditing = true;
            bPressedEscape = false;
            strEditData = "";
            bModifyName = false;
            try
            {
                VarDataInfo info = (VarDataInfo)MideZa.Logic.DataGridUtil.GetData(dataGrid, dataGrid.SelectedIndex);
                if (info != null)
                    strEditData = info.Name;
            }
            catch
            {
            }
        }

        private void dataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // When modification is not allowed, the method returns without touching varData or
            // cancelling the edit.
            if (!App.MainModel.CheckEnableModify())
                return;

            bCellEditing = false;

            // The editing element is assumed to be a TextBox, which is true for text columns.
            String strText = ((TextBox)e.EditingElement).Text;

            // 名称が空にされた場合は変数を削除する
            if (String.IsNullOrEmpty(strText) && !String.IsNullOrEmpty(strEditData) && e.Column.DisplayIndex == 1)
            {
                // A deletion already in progress or an Escape cancels the commit instead; the
                // editor stays open.
                if (!bCellDeleting && !bPressedEscape)
                {
                    bCellDeleting = true;
                    List<VarDataInfo> removeList = new List<VarDataInfo>();

                    VarDataInfo info = (VarDataInfo)MideZa.Logic.DataGridUtil.GetData(dataGrid, dataGrid.SelectedIndex);
                    if (info != null)
                        removeList.Add(info);

                    if (!RemoveObjs(removeList))
                    {
                        // Declining either confirmation cancels the commit, so the old name stays
                        // in the cell.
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

            // The commit has not happened yet, so the row still holds its old values and objOld is
            // the variable stored under the pre-edit name.
            int nPos = dataGrid.SelectedIndex;
            VarObj obj = GetObj(nPos);
            if (obj == null)
                return;

            VarObj objOld = varData.Get(obj.strName, false);

            //
            // データが変更された
            //
            if (e.Column.DisplayIndex == 1)
                obj.strName = strText;
            else if (e.Column.DisplayIndex == 2)
                obj.strDescription = strText;

            //
            // エレメント定義はすでに存在するかどうかを確認します. 新規?
            //
            bool bNew = false;
            // Example: renaming row "A" to "B" makes bNew true and checks "B" for duplicates,
            // while a description-only change keeps the name and goes to the IsSame comparison.
            if (objOld == null)
                bNew = true;
            else if (objOld.strName != obj.strName)
                bNew = true;

            // 同じ名称が2回存在する．
            if (bNew)
            {
                // Skipped once this edit has already stored a rename.
                if (!bModifyName)
                {
                    LocalVarData local = App.MainModel.GetActiveLocalVarData();
                    if (App.MainModel.IsVarDuplication(obj.strName, local, bShowMessage))
                    {
                        bShowMessage = false;
                        // Cancelling keeps the editor open so the user can pick another name.
                        e.Cancel = true;
                        return; // データグリッドへ戻る
                    }
                }
            }// 登録済みの変数と同じ内容が入力された
            else
            {
                // An unchanged entry writes nothing and leaves the document unmarked.
                if (obj.IsSame(objOld))
                {
                    // 何もすることはない
                    return;
                }
            }

            // 既に登録データ取られているのでobjOldは削除してアプデートする．
            if (objOld != null)
            {
                String strOld = objOld.strName;
                // The entry is replaced by deleting it and adding it again; if either step fails,
                // the method returns before SetModified.
                if (!varData.Delete(strOld))
                    return;
                if (!varData.Add(obj))
                    return;
                // 名称が変更されたとき対応する変数使用場所は変更
                if (strOld != obj.strName)
                {
                    bModifyName = true;
                    // Updates every place that uses the old name to the new one.
                    App.MainModel.ModifyVarName(obj.strName, strOld);
                }
            }
            else
            {
                if (!varData.Add(obj))
                    return;
            }
            SetModified();
        }

        // グリッドのデータを更新
        private void ApplyGridDatas()
        {
            // SetGridDatas resets the selection to row 0, so the previous index and current column
            // are restored and refocused afterwards.
            if (!App.MainModel.CheckEnableModify())
                return;
            int nPos = dataGrid.SelectedIndex;
            SetGridDatas();
            dataGrid.SelectedIndex = nPos;
            if (dataGrid.CurrentCell.Column == null)
                return;
            MideZa.Logic.DataGridUtil.SetFocus(dataGrid, nPos, dataGrid.CurrentCell.Column.DisplayIndex);
            SetModified();
        }

        /// <summary>
        /// Asks for two confirmations, one for all names and a second for names still in use, and
        /// removes nothing if either is cancelled.
        /// </summary>
        private bool RemoveObjs(List<VarDataInfo> removeList)
        {
            if (!App.MainModel.CheckEnableModify())
                return false;

            String strUsing = "";
            String strNames = "";
            foreach (VarDataInfo info in removeList)
            {
                if (App.MainModel.IsUsedVarName(info.Name))
                {
                    if (!String.IsNullOrEmpty(strUsing))
                        strUsing += ", ";   // 全角だと EXCELに張り付け時不具合あり
                    strUsing += info.Name;
                }
                if (!String.IsNullOrEmpty(strNames))
                    strNames += ", ";   // 全角だと EXCELに張り付け時不具合あり
                strNames += info.Name;
            }
            // Rows without names add nothing to the list, so a selection of only unnamed rows
            // returns false with no prompt.
            if (strNames == "")
                return false;

            if (MessageBox.Show(strNames + Resource.AskDeleteMessage, "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
            {
                return false;
            }
            if (!String.IsNullOrEmpty(strUsing))
            {
                if (MessageBox.Show(strUsing + Resource.AskDeleteVariable, "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    return false;
                }
            }
            foreach (VarDataInfo info in removeList)
            {
                // Each variable is removed by name only after both confirmations pass.
                varData.Remove(info.Name);
            }
            return true;
        }

        private void dataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While a cell is being edited, keys are left to the editor; Escape is only recorded.
            if (bCellEditing)
            {
                if (e.Key == Key.Escape)
                    bPressedEscape = true;
                return;
            }
            // 削除キー
            if (e.Key == Key.Delete)
            {
                // 表示名変更の場合は、削除フラグをセットしない．
                if (dataGrid.SelectedItems.Count == 1)
                {
                    // With one row selected in the description column (display index 2), Delete
                    // clears only the stored description, with no confirmation.
                    if (dataGrid.CurrentCell.Column.DisplayIndex == 2)
                    { // 表示名だけ消す
                        int nPos = dataGrid.SelectedIndex;
                        DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(nPos);
                        if (row != null)
                        {
                            VarDataInfo info = (VarDataInfo)MideZa.Logic.DataGridUtil.GetData(dataGrid, nPos);
                            if (info != null)
                            {
                                VarObj obj = varData.Get(info.Name, false);
                                if(obj != null)
                                    obj.strDescription = "";
                                // Rebuilds the grid even when no variable has the row's name.
                                ApplyGridDatas();
                                return;
                            }
                        }
                    }
                }
                // 複数行の削除
                List<VarDataInfo> removeList = new List<VarDataInfo>();
                try
                {
                    // An exception while copying the selection is swallowed, and the rows
                    // collected so far are still offered for deletion.
                    foreach (VarDataInfo item in dataGrid.SelectedItems)
                    {
                        removeList.Add(item);
                    }
                }
                catch
                {
                }
                if (!RemoveObjs(removeList))
                {
                    // Handling the key keeps the grid from running its own Delete behaviour after
                    // the user cancels.
                    e.Handled = true;
                    return;
                }
                ApplyGridDatas();
            }
            if (e.Key == Key.Escape)
            {
                // Also recorded outside editing, which can block a deletion in the next edit until
                // BeginningEdit resets it.
                bPressedEscape = true;
            }
        }

        private void dataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            // Runs the rebuild deferred by a name-clear deletion in CellEditEnding, once the grid
            // has moved to another cell.
            if (bCellDeleted)
            {
                ApplyGridDatas();
                bCellDeleted = false;
            }
        }

        private void dataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (bCellDeleted)
            {
                ApplyGridDatas();
                bCellDeleted = false;
            }
            // 削除キー
            if (e.Key == Key.Delete && !bCellEditing)
            {
                ApplyGridDatas();
            }
        }
    }
}
