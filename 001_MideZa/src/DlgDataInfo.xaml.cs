/*
 * Lets the user choose the data operand for a logic element, which can be a global, local or
 * system variable, a typed memory address or a constant, and lets them add, edit and delete global
 * and local variables from the same list. The data-kind combo drives everything: each change
 * refills the list through SetListViewData and then shows or hides controls through
 * SetWindowsStatus. ExecuteOK runs from the OK button or from a row double-click. It validates the
 * choice, may ask for an array element, and stores the result in the public valueInfo field with
 * DialogResult true. Variable edits rewrite the model's variable collections from the list rows
 * and pass renames on to App.MainModel.
 */
using MideZa.Logic;
using CommonLib;
using NetTools;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace MideZa
{
    /// <summary>
    /// DlgDataInfo.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DlgDataInfo : Window
    {
        /// <summary>
        /// Shared by every instance: the last operand confirmed through the array-check path of
        /// ExecuteOK, copied in when the constructor receives a null valueInfo so the dialog
        /// reopens on that choice.
        /// </summary>
        private static ValueInfo selectedValueInfo = null;
        /// <summary>
        /// Combo index of that last confirmation; its starting value 0 lets a variable operand open
        /// in the combined view rather than under its own kind.
        /// </summary>
        private static int dataKindComboIndex = 0;

        /// <summary>
        /// Read by the caller after ShowDialog; ExecuteOK replaces it with a new copy only when it
        /// succeeds.
        /// </summary>
        public ValueInfo valueInfo = new ValueInfo();
        /// <summary>
        /// Local variable collection of the active logic, captured in the constructor; it is the
        /// target of ExecuteLocalVarApply and is used for name resolution in ExecuteOK.
        /// </summary>
        private LocalVarData localVarData = null;
        /// <summary>
        /// Set by a double click on a row and consumed by the next mouse-up on the list.
        /// </summary>
        private bool bDoubleClicked = false;
        private bool bUserFunction = false;
        /// <summary>
        /// True once a key has been released in the text box since the last list selection;
        /// ExecuteOK then takes the typed name and skips the array check. Text set from code does
        /// not set it.
        /// </summary>
        private bool bEditedText = false;

        /// <summary>
        /// With bOutObj true the constant entry is left out of the combo. A null valueInfo makes
        /// the dialog start from a copy of the static selectedValueInfo.
        /// </summary>
        public DlgDataInfo(Window mainWnd, ValueInfo valueInfo, bool bOutObj, bool bUserFunction)
        {
            InitializeComponent();

            if (selectedValueInfo == null) selectedValueInfo = new ValueInfo();

            Owner = mainWnd;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // 데이터 종류
            List<string> strList = new List<string>();
            // Order matters here: a combo index k above 0 is read as DataKind k-1, and a kind is
            // shown at index kind+1, so the entries after the first must follow the DataKind
            // order.
            strList.Add("변수(전체)");
            strList.Add("글로벌변수");
            strList.Add("로컬변수");
            strList.Add("시스템변수");
            strList.Add("직접입력");
            if (bOutObj == false) strList.Add("상수");
            comboDataKind.ItemsSource = strList;

            this.bUserFunction = bUserFunction;

            // valueInfo
            if (valueInfo != null) this.valueInfo = valueInfo;
            else this.valueInfo = Tools.CopyObject(selectedValueInfo) as ValueInfo;

            // Example: with dataKindComboIndex 0 and a global operand, the combined view at index
            // 0 opens. A constant, a manual address, or a last confirmation made under a specific
            // kind opens the combo at kind+1.
            if (dataKindComboIndex == 0 && this.valueInfo.dataKind != DataKind.VALUE && this.valueInfo.dataKind !=DataKind.MANUALINPUT)
                comboDataKind.SelectedIndex = 0;
            else
                comboDataKind.SelectedIndex = (int)this.valueInfo.dataKind + 1;

            // listview
            SetListViewData();

            // 항목에 따른 윈도우 상태 조정
            SetWindowsStatus();

            // Fetched after the list is filled. The local list fill reads the active view model
            // directly, while edits and ExecuteOK use this field.
            localVarData = App.MainModel.GetActiveLocalVarData();

            // PreviewKeyDown tunnels, so Escape reaches the window before the focused control.
            // Closing without a DialogResult makes ShowDialog return false.
            PreviewKeyDown += HandleKeyDown;

            // Assigned last, overwriting the row name that the selection handler wrote when
            // SetCurSel selected a row. Because it is set from code, bEditedText stays false.
            textBoxValue.Text = this.valueInfo.strName;
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) this.Close();
        }
        /// <summary>
        /// Builds a global-variable row and inserts it at nPos, or appends it when nPos is outside
        /// 0..Count-1, and returns the row's final index. Example: with 3 rows and nPos -1 the row
        /// is appended and 3 is returned. Number records the position at build time and is not
        /// renumbered after an insert. Kind "0" marks a global row.
        /// </summary>
        private int SetListViewData(int nPos, VarObj obj)
        {
            bool add = false;
            if (nPos < 0 || nPos >= listViewData.Items.Count) { add = true; nPos = listViewData.Items.Count; }

            int saveKind = (int)obj.saveKind;
            DataInfoData infoData = new DataInfoData()
            {
                Number = nPos.ToString(),
                Name = obj.strName,
                Description = obj.strDescription,
                Memory = obj.strMemory,
                SaveKind = saveKind.ToString(),
                Kind = "0"
            };

            if (add) return listViewData.Items.Add(infoData);
            listViewData.Items.Insert(nPos, infoData);
            return nPos;
        }
        /// <summary>
        /// Local-variable row: Memory holds the name of the unit enum value, which GetLocalVarObj
        /// maps back to a number. SaveKind is fixed at "0" and Kind "1" marks a local row.
        /// </summary>
        private int SetListViewData(int nPos, LocalVarObj obj)
        {
            bool add = false;
            if (nPos < 0 || nPos >= listViewData.Items.Count) { add = true; nPos = listViewData.Items.Count; }

            UnitKind unitKind = (UnitKind)obj.nUnit;
            DataInfoData infoData = new DataInfoData()
            {
                Number = nPos.ToString(),
                Name = obj.strName,
                Description = obj.strDescription,
                Memory = unitKind.ToString(),
                SaveKind = "0",
                Kind = "1"
            };

            if (add) return listViewData.Items.Add(infoData);
            listViewData.Items.Insert(nPos, infoData);
            return nPos;
        }
        /// <summary>
        /// System-memory row with an empty Memory, no SaveKind and Kind "2".
        /// </summary>
        private int SetListViewData(int nPos, InfoStringItem obj)
        {
            bool add = false;
            if (nPos < 0 || nPos >= listViewData.Items.Count) { add = true; nPos = listViewData.Items.Count; }
            DataInfoData infoData = new DataInfoData()
            {
                Number = nPos.ToString(),
                Name = obj.info,
                Description = obj.description,
                Memory = "",
                Kind = "2"
            };
            if (add) return listViewData.Items.Add(infoData);
            listViewData.Items.Insert(nPos, infoData);
            return nPos;
        }
        /// <summary>
        /// Appends every global variable and returns the row index of the entry that the current
        /// operand name looks up to, compared by reference, or -1 if there is none. Null entries
        /// produce no row.
        /// </summary>
        private int SetGlobalListViewDatas()
        {
            int focus = -1;
            VarData varData = App.MainModel.logicData.varData;
            VarObj focusObj = varData.Get(valueInfo.strName, true);

            VarObj item = null;
            int nPos;

            for (int i = 0; i < varData.Count; i++)
            {
                item = varData.Get(i);
                if (item == null) continue;

                nPos = SetListViewData(-1, item);
                if (item == focusObj) focus = nPos;
            }
            return focus;
        }
        /// <summary>
        /// Same as the global fill, but it reads the local collection of the active view model.
        /// </summary>
        private int SetLocalListViewDatas()
        {
            int focus = -1;
            LocalVarData varData = App.MainModel.ActiveViewModel.objList.varData;
            LocalVarObj focusObj = varData.Get(valueInfo.strName, true);

            LocalVarObj item = null;
            int nPos;

            for (int i = 0; i < varData.Count; i++)
            {
                item = varData.Get(i);
                if (item == null) continue;

                nPos = SetListViewData(-1, item);
                if (item == focusObj) focus = nPos;
            }
            return focus;
        }
        /// <summary>
        /// Appends each system memory entry and matches the focus row by comparing its info text
        /// with the operand name, not by reference.
        /// </summary>
        private int SetSystemListViewDatas()
        {
            int focus = -1;
            InfoStringItem item;
            int nCount = SystemMemory.Count;
            string focusName = valueInfo.strName;

            int nPos;
            for (int i = 0; i < nCount; i++)
            {
                item = SystemMemory.Get(i);
                if (item == null) continue;

                nPos = SetListViewData(-1, item);
                if (item.info == focusName) focus = nPos;
            }
            return focus;
        }

        /// <summary>
        /// Refills the list for the current combo index and selects the row of the current operand.
        /// In the combined view the three sources are appended in turn, and Math.Max keeps the
        /// largest match, falling back to 0. Example: a global match at 2, no local match (-1) and
        /// a system match at 15 give 15.
        /// </summary>
        private void SetListViewData()
        {
            int nPos;
            int nFocus = 0;
            listViewData.Items.Clear();

            int index = comboDataKind.SelectedIndex;
            if (index == 0)
            {
                nFocus = Math.Max(SetGlobalListViewDatas(), nFocus);
                nFocus = Math.Max(SetLocalListViewDatas(), nFocus);
                nFocus = Math.Max(SetSystemListViewDatas(), nFocus);
            }
            else
            {
                DataKind kind = (DataKind)(index - 1);
                // Typed kinds have no list. It stays empty, the text box gets focus with its text
                // selected, and no row is selected.
                if (kind == DataKind.MANUALINPUT || kind == DataKind.VALUE)
                {
                    textBoxValue.Focus();
                    textBoxValue.SelectAll();
                    return;
                }
                if (kind == DataKind.GLOBAL)
                {
                    nPos = SetGlobalListViewDatas();
                    if (nPos >= 0) nFocus = nPos;
                }
                else if (kind == DataKind.LOCAL)
                {
                    nPos = SetLocalListViewDatas();
                    if (nPos >= 0) nFocus = nPos;
                }
                else if (kind == DataKind.SYSTEM)
                {
                    nPos = SetSystemListViewDatas();
                    if (nPos >= 0) nFocus = nPos;
                }
            }

            // When no row matched, the first row is selected if the list has any rows.
            SetCurSel(nFocus);
        }

        /// <summary>
        /// Out-of-range positions are ignored, including -1 after the last row is deleted.
        /// </summary>
        private void SetCurSel(int nPos)
        {
            if (nPos < 0 || nPos >= listViewData.Items.Count) return;

            listViewData.SelectedIndex = nPos;

            // Scrolling first to a row up to eight below and then to nPos shows the selected row
            // with the rows after it. Example: nPos 20 with 25 rows scrolls to 24, then to 20.
            int nLine = Math.Min(nPos + 8, listViewData.Items.Count - 1);
            listViewData.ScrollIntoView(listViewData.Items[nLine]);
            listViewData.ScrollIntoView(listViewData.Items[nPos]);
        }

        /// <summary>
        /// The combined view shows both the list and the text box for typing a name. Typed kinds
        /// disable the list, and list kinds hide the text box. The add, modify and delete buttons
        /// appear only for global and local, the only kinds their handlers act on.
        /// </summary>
        private void SetWindowsStatus()
        {
            if (comboDataKind.SelectedIndex == 0)
            {
                labelValue.Content = "데이터";
                listViewData.IsEnabled = true;
                labelValue.Visibility = Visibility.Visible;
                textBoxValue.Visibility = Visibility.Visible;
                buttonAppend.Visibility = Visibility.Hidden;
                buttonModify.Visibility = Visibility.Hidden;
                buttonDelete.Visibility = Visibility.Hidden;
                textBoxValue.Focus();
            }
            else
            {
                DataKind kind = (DataKind)(comboDataKind.SelectedIndex - 1);
                if (kind == DataKind.MANUALINPUT || kind == DataKind.VALUE)
                {
                    if (kind == DataKind.MANUALINPUT) labelValue.Content = "메모리";
                    else labelValue.Content = "값";
                    listViewData.IsEnabled = false;
                    labelValue.Visibility = Visibility.Visible;
                    textBoxValue.Visibility = Visibility.Visible;

                    textBoxValue.Focus();
                }
                else
                {
                    labelValue.Content = "값";
                    listViewData.IsEnabled = true;
                    labelValue.Visibility = Visibility.Hidden;
                    textBoxValue.Visibility = Visibility.Hidden;
                }

                if (kind == DataKind.GLOBAL || kind == DataKind.LOCAL)
                {
                    buttonAppend.Visibility = Visibility.Visible;
                    buttonModify.Visibility = Visibility.Visible;
                    buttonDelete.Visibility = Visibility.Visible;
                }
                else
                {
                    buttonAppend.Visibility = Visibility.Hidden;
                    buttonModify.Visibility = Visibility.Hidden;
                    buttonDelete.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Works on a copy, so every early return leaves this.valueInfo unchanged and the dialog
        /// open. Early returns happen when no row is selected, when input is invalid, or when the
        /// element dialog is cancelled.
        /// </summary>
        private void ExecuteOK()
        {
            ValueInfo valueInfo = Tools.CopyObject(this.valueInfo) as ValueInfo;

            if (comboDataKind.SelectedIndex == 0)
            {
                DataInfoData selectedItem = (DataInfoData)listViewData.SelectedItem;
                // The combined view needs a selected row even when a name was typed, because that
                // row is the fallback below.
                if (selectedItem == null) return;

                valueInfo.dataKind = (DataKind)Int32.Parse(selectedItem.Kind);
                if (bEditedText)
                {
                    valueInfo.strName = textBoxValue.Text;
                } else
                    valueInfo.strName = selectedItem.Name;

                // The kind and unit are resolved again from the name alone, so a typed name
                // decides its own kind.
                valueInfo.dataKind = App.MainModel.GetDataAndUnitKind(valueInfo.strName, localVarData, ref valueInfo.unitKind);
                if(valueInfo.dataKind != DataKind.VALUE && valueInfo.dataKind != DataKind.MANUALINPUT)
                {
                    TagData tagData = valueInfo.GetTagData(localVarData);
                    // If the name resolves to a variable kind but no tag is found for it, the
                    // selected row's name replaces the typed text.
                    if (tagData == null) valueInfo.strName = selectedItem.Name;
                }
            }
            else
            {
                valueInfo.dataKind = (DataKind)(comboDataKind.SelectedIndex - 1);
                if (valueInfo.dataKind == DataKind.MANUALINPUT || valueInfo.dataKind == DataKind.VALUE)
                {
                    if (valueInfo.dataKind == DataKind.MANUALINPUT)
                    {
                        // A null result from ParseMemory means the address text is not in a valid
                        // form. The message gives sample forms, and the dialog stays open.
                        if (ValueInfo.ParseMemory(valueInfo.nLogicPos, textBoxValue.Text, valueInfo.unitKind) == null)
                        {
                            MessageBox.Show("메모리 입력 형식이 잘못되었습니다. %IX1, %QW0.2, %MW2, %MW0.0(예시)등의 형태로 입력해야만 합니다.", "MideZa");
                            return;
                        }
                    }
                    else if(valueInfo.dataKind == DataKind.VALUE)
                    {
                        // A constant must pass Number.IsNumber; otherwise a message is shown and
                        // the dialog stays open.
                        if (!Number.IsNumber(textBoxValue.Text, true))
                        {
                            MessageBox.Show("값에는 숫자만 입력이 가능합니다.", "MideZa");
                            return;
                        }
                    }

                    valueInfo.strName = textBoxValue.Text;
                }
                else
                {
                    // List kinds need a selected row.
                    DataInfoData selectedItem = (DataInfoData)listViewData.SelectedItem;
                    if (selectedItem == null) return;

                    valueInfo.strName = selectedItem.Name;
                }
            }

            // 데이터라면 배열 확인
            if (valueInfo.dataKind != DataKind.VALUE && bEditedText == false)
            {
                // Every operand except a constant gets this check, unless a name was typed in the
                // combined view. With more than one tag the user is asked for one element or all
                // of them.
                int tagDataCount = valueInfo.GetTagDataCount(localVarData);
                if (tagDataCount > 1)
                {
                    int nAddress = 0;
                    bool bFirst = true;
                    // The base name and nAddress come from the operand the dialog was opened with.
                    // bFirst becomes false when that original name reduces to the newly chosen
                    // name but differs from it, as an indexed element of the same array would.
                    string strArrayVarName = ValueInfo.CheckAndGetArrayVar(this.valueInfo.strName, ref nAddress);
                    if (strArrayVarName == valueInfo.strName && strArrayVarName != this.valueInfo.strName)
                    {
                        bFirst = false;
                    }
                    DlgDataInfoSub dlg = new DlgDataInfoSub(App.MainModel.MainWindow, nAddress, bFirst, tagDataCount);
                    // Cancelling the element dialog cancels OK as well.
                    if (dlg.ShowDialog() == false) return;
                    
                    if (!dlg.bAll)
                    {
                        // Example: picking element 3 of ARR stores ARR[3]; choosing all keeps the
                        // bare name.
                        valueInfo.strName += "[" + dlg.nAddress.ToString() + "]";
                    }
                }

                // Remembered for the next dialog opened without an operand. The statics change
                // only on this path, so typed names and constants are not remembered.
                selectedValueInfo = Tools.CopyObject(valueInfo) as ValueInfo;
                dataKindComboIndex = comboDataKind.SelectedIndex;
            }

            this.valueInfo = Tools.CopyObject(valueInfo) as ValueInfo;
            // Setting DialogResult closes the modal window.
            DialogResult = true;
        }
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            ExecuteOK();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// The list is refilled before the controls are adjusted, so in typed kinds the focus call
        /// in SetWindowsStatus comes last.
        /// </summary>
        private void SelectionChanged_DataKind(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // listview
            SetListViewData();

            // 항목에 따른 윈도우 상태 조정
            SetWindowsStatus();
        }

        /// <summary>
        /// Walks up from the clicked element to its ListViewItem, so double clicks on headers,
        /// scrollbars or empty space leave the flag unset.
        /// </summary>
        private void listViewData_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject dep = (DependencyObject)e.OriginalSource;

            // iteratively traverse the visual tree
            while ((dep != null) && !(dep is System.Windows.Controls.ListViewItem))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep != null)
            {
                bDoubleClicked = true;
            }
        }
        /// <summary>
        /// Marks the active document modified, if one is open.
        /// </summary>
        private void SetModified()
        {
            if (App.MainModel.ActiveViewModel != null) App.MainModel.ActiveViewModel.SetModified();
        }

        /// <summary>
        /// Rewrites the model's global variable collection from the list rows in order, so it must
        /// run only while the list shows globals alone. The edited row's old name is read from the
        /// model before Clear and its new name from the row. A change is passed to ModifyVarName
        /// with the global flag. The default -1, used by append and delete, leaves both names empty
        /// and skips renaming.
        /// </summary>
        private void ExecuteVarApply(int nModifyIndex = -1)
        {
            string strBeforeName = "";
            string strAfterName = "";

            if (nModifyIndex >= 0 && nModifyIndex < App.MainModel.logicData.varData.Count)
            {
                VarObj obj = App.MainModel.logicData.varData.Get(nModifyIndex);
                if (obj != null) strBeforeName = obj.strName;
            }

            int nCount = listViewData.Items.Count;
            App.MainModel.logicData.varData.Clear();
            for (int i = 0; i < nCount; i++)
            {
                VarObj obj = GetVarObj(i);
                if (i == nModifyIndex) strAfterName = obj.strName;
                App.MainModel.logicData.varData.Add(obj);
            }

            if(strAfterName != strBeforeName)
            {
                App.MainModel.ModifyVarName(strAfterName, strBeforeName, true, bUserFunction, null);
            }
            SetModified();
        }

        /// <summary>
        /// Rebuilds a global variable from row text, parsing SaveKind back to the enum; returns
        /// null outside the row range.
        /// </summary>
        private VarObj GetVarObj(int nPos)
        {
            if (nPos < 0 || nPos >= listViewData.Items.Count) return null;

            VarObj obj = new VarObj();
            DataInfoData item = (DataInfoData)listViewData.Items[nPos];
            obj.strName = item.Name;
            obj.strDescription = item.Description;
            obj.strMemory = item.Memory;
            obj.saveKind = (SaveKind)CommonLib.Number.StringToInt(item.SaveKind);
            return obj;
        }

        /// <summary>
        /// For nIndex 0 or above the row is replaced at the same index and reselected; for -1 it is
        /// appended. The model is then rewritten from the rows.
        /// </summary>
        private void SetVarObj(int nIndex, VarObj obj)
        {
            if (nIndex >= 0) listViewData.Items.RemoveAt(nIndex);
            SetListViewData(nIndex, obj);
            if (nIndex >= 0) SetCurSel(nIndex);

            ExecuteVarApply(nIndex);
        }

        /// <summary>
        /// The unit number is the position of the Memory text within ValueInfo.UnitForm.
        /// </summary>
        private LocalVarObj GetLocalVarObj(int nPos)
        {
            if (nPos < 0 || nPos >= listViewData.Items.Count) return null;

            LocalVarObj obj = new LocalVarObj();
            DataInfoData item = (DataInfoData)listViewData.Items[nPos];
            obj.strName = item.Name;
            obj.strDescription = item.Description;
            obj.nUnit = (byte)CommonLib.StringsData.GetIndex(item.Memory, ValueInfo.UnitForm);
            return obj;
        }

        /// <summary>
        /// Local counterpart of SetVarObj, rewriting localVarData through ExecuteLocalVarApply.
        /// </summary>
        private void SetLocalVarObj(int nIndex, LocalVarObj obj)
        {
            if (nIndex >= 0) listViewData.Items.RemoveAt(nIndex);
            SetListViewData(nIndex, obj);
            if (nIndex >= 0) SetCurSel(nIndex);

            ExecuteLocalVarApply(nIndex);
        }

        /// <summary>
        /// Same as ExecuteVarApply but for localVarData. A rename is passed with the global flag
        /// false together with the local collection.
        /// </summary>
        private void ExecuteLocalVarApply(int nModifyIndex = -1)
        {
            string strBeforeName = "";
            string strAfterName = "";

            if (nModifyIndex >= 0 && nModifyIndex < localVarData.Count)
            {
                LocalVarObj obj = localVarData.Get(nModifyIndex);
                if (obj != null) strBeforeName = obj.strName;
            }

            int nCount = listViewData.Items.Count;
            localVarData.Clear();
            for (int i = 0; i < nCount; i++)
            {
                LocalVarObj obj = GetLocalVarObj(i);
                if (i == nModifyIndex) strAfterName = obj.strName;
                localVarData.Add(obj);
            }

            if (strAfterName != strBeforeName)
            {
                App.MainModel.ModifyVarName(strAfterName, strBeforeName, false, bUserFunction, localVarData);
            }
            SetModified();
        }

        /// <summary>
        /// The combined view has no editing. After the variable dialog succeeds, the new variable
        /// is appended to the list and the model, and the last entry is selected.
        /// </summary>
        private void buttonAppend_Click(object sender, RoutedEventArgs e)
        {
            if (comboDataKind.SelectedIndex == 0) return;

            DataKind kind = (DataKind)(comboDataKind.SelectedIndex - 1);

            if (kind == DataKind.GLOBAL)
            {
                LocalVarData localVarData = App.MainModel.GetActiveLocalVarData();
                DlgVarData dlg = new DlgVarData(App.MainModel.MainWindow, null, localVarData);
                if (dlg.ShowDialog() == false) return;
                SetVarObj(-1, dlg.varObj);
                // Uses the model count, which points at the last row when the rows mirror varData.
                SetCurSel(App.MainModel.logicData.varData.Count - 1);
            }
            else if(kind == DataKind.LOCAL)
            {
                DlgLocalVarData dlg = new DlgLocalVarData(App.MainModel.MainWindow, null, this.localVarData, bUserFunction);
                if (dlg.ShowDialog() == false) return;
                SetLocalVarObj(-1, dlg.varObj);
                SetCurSel(listViewData.Items.Count - 1);
            }
        }

        private void buttonModify_Click(object sender, RoutedEventArgs e)
        {
            if (comboDataKind.SelectedIndex == 0) return;

            DataKind kind = (DataKind)(comboDataKind.SelectedIndex - 1);

            if (kind == DataKind.GLOBAL)
            {
                int nIndex = listViewData.SelectedIndex;
                // The selected row index is checked against the model collection before that row
                // is edited.
                if (nIndex < 0 || nIndex >= App.MainModel.logicData.varData.Count) return;

                VarObj item = GetVarObj(nIndex);
                LocalVarData localVarData = App.MainModel.GetActiveLocalVarData();
                DlgVarData dlg = new DlgVarData(App.MainModel.MainWindow, item, localVarData);
                if (dlg.ShowDialog() == false) return;

                SetVarObj(nIndex, dlg.varObj);
            }
            else if(kind == DataKind.LOCAL)
            {
                int nIndex = listViewData.SelectedIndex;
                if (nIndex < 0 || nIndex >= localVarData.Count) return;

                LocalVarObj item = GetLocalVarObj(nIndex);
                DlgLocalVarData dlg = new DlgLocalVarData(App.MainModel.MainWindow, item, localVarData, bUserFunction);
                if (dlg.ShowDialog() == false) return;

                SetLocalVarObj(nIndex, dlg.varObj);
            }
        }
        /// <summary>
        /// Deleting asks for a second confirmation when the variable is used in logic. Globals are
        /// checked with an empty logic name and locals with the active logic name.
        /// </summary>
        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (comboDataKind.SelectedIndex == 0) return;

            DataKind kind = (DataKind)(comboDataKind.SelectedIndex - 1);
            if (kind == DataKind.GLOBAL)
            {
                int nIndex = listViewData.SelectedIndex;
                if (nIndex < 0 || nIndex >= App.MainModel.logicData.varData.Count)
                {
                    MessageBox.Show("항목을 선택한 후 삭제를 수행하세요.", "MideZa");
                    return;
                }

                if (MessageBox.Show("선택한 항목을 삭제할까요?", "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) return;

                DataInfoData item = (DataInfoData)listViewData.Items[nIndex];
                if (App.MainModel.IsUsedVarName(item.Name, true, "", bUserFunction))
                {
                    if (MessageBox.Show(item.Name + "은(는) 로직에서 사용중인 변수입니다. 그래도 삭제할까요?", "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) return;
                }

                listViewData.Items.RemoveAt(nIndex);
                // After removal the selection moves to the row that took the deleted one's place,
                // or to the new last row. On an emptied list this gives -1, which SetCurSel
                // ignores.
                if (nIndex >= listViewData.Items.Count) nIndex = listViewData.Items.Count - 1;
                // Called without an index, so no rename runs for the deleted name.
                ExecuteVarApply();
                SetCurSel(nIndex);
            }
            else if (kind == DataKind.LOCAL)
            {
                int nIndex = listViewData.SelectedIndex;
                if (nIndex < 0 || nIndex >= localVarData.Count)
                {
                    MessageBox.Show("항목을 선택한 후 삭제를 수행하세요.", "MideZa");
                    return;
                }

                if (MessageBox.Show("선택한 항목을 삭제할까요?", "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) return;

                DataInfoData item = (DataInfoData)listViewData.Items[nIndex];
                if (App.MainModel.IsUsedVarName(item.Name, false, App.MainModel.ActiveViewModel.objList.strLogicName, bUserFunction))
                {
                    if (MessageBox.Show(item.Name + "은(는) 로직에서 사용중인 변수입니다. 그래도 삭제할까요?", "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) return;
                }

                listViewData.Items.RemoveAt(nIndex);
                if (nIndex >= listViewData.Items.Count) nIndex = listViewData.Items.Count - 1;
                ExecuteLocalVarApply();
                SetCurSel(nIndex);
            }
        }

        /// <summary>
        /// A double click on a row confirms on the following release. The flag is cleared even when
        /// ExecuteOK returns early.
        /// </summary>
        private void listViewData_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (bDoubleClicked) ExecuteOK();
            bDoubleClicked = false;
        }

        /// <summary>
        /// Copies the selected row's name into the text box and clears bEditedText, so ExecuteOK
        /// takes the row and not stale typing.
        /// </summary>
        private void listViewData_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            DataInfoData dataInfoData = (DataInfoData)listViewData.SelectedItem;
            if (dataInfoData == null) return;

            textBoxValue.Text = dataInfoData.Name;
            bEditedText = false;
        }

        private void textBoxValue_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Any key release counts as an edit, including navigation keys.
        /// </summary>
        private void textBoxValue_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            bEditedText = true;
        }
    }

    /// <summary>
    /// One list row. Values are kept as strings and parsed back by GetVarObj, GetLocalVarObj and
    /// ExecuteOK. Kind is "0" for global, "1" for local and "2" for system rows.
    /// </summary>
    class DataInfoData
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Memory { get; set; }
        public string SaveKind { get; set; }
        public string Kind { get; set; }
    }
}
