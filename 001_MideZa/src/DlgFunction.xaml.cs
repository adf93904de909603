/*
 * Lets the user pick one function or function block from the FunctionInfo catalog, along with the
 * user functions held in App.MainModel.logicData, filtered by kind, category and an optional name
 * search. Changing the kind rebuilds the category list, which then rebuilds the function list.
 * Changing the category rebuilds only the function list. Picking a list entry copies its name into
 * comboBoxName, and ExecuteOK resolves the function from that text. On success, functionInfo and
 * nExtDataCount hold the result, and the choice is kept in a static field that preselects the
 * entry next time the dialog opens without a caller-supplied function.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MideZa.Logic;
using NetTools;
using CommonLib;

namespace MideZa
{
    public partial class DlgFunction : Window
    {
        /// <summary>
        /// Shared by all instances. It holds the last confirmed choice and is used when the
        /// constructor gets a null functionInfo.
        /// </summary>
        private static FunctionInfoData selectedfunctionInfo = null;
        public FunctionInfoData functionInfo;
        /// <summary>
        /// After OK, holds the entered count, or -1 when the chosen function needs no count.
        /// </summary>
        public int nExtDataCount = 0;
        private string strUserFunctionClassfy = Resource.UserFunctionClassfy;

        public DlgFunction(Window parent, FunctionInfoData functionInfo, int nExtDataCount)
        {
            InitializeComponent();
            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The first dialog opened in the process starts from an empty FunctionInfoData.
            if (selectedfunctionInfo == null) 
                selectedfunctionInfo = new FunctionInfoData();
            // The name of whichever info is used here decides which list entry SetFunctionList
            // preselects.
            if (functionInfo != null)
                this.functionInfo = functionInfo;
            else
                this.functionInfo = (FunctionInfoData)Tools.CopyObject(selectedfunctionInfo);

            // Order matters: index 0 means no kind filter, and the filters compare SelectedIndex -
            // 1 with the integer value of FunctionKind. So Function is matched against kind value
            // 0 and FunctionBlock against value 1.
            List<string> lst = new List<string>();
            lst.Add(Resource.All);
            lst.Add(Resource.Function);
            lst.Add(Resource.FunctionBlock);
            comboFunctionKind.ItemsSource = lst;
            comboFunctionKind.SelectedIndex = 0;
            this.nExtDataCount = nExtDataCount;
            // Only the text box gets the default. Passing 0 leaves the field at 0 while the box
            // shows "10".
            if(nExtDataCount == 0)
                nExtDataCount = 10;
            textBoxExtDataCount.Text = nExtDataCount.ToString();
            // SetFunctionData ends by calling SetFunctionList, so after this call the categories
            // and functions are filled and the current entry is selected.
            SetFunctionData();
            SetFunctionNames();
            comboBoxName.Focus();
            SelectAllComboTextBox();

            PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
        }

        /// <summary>
        /// The editable combo's inner text box is found by its template part name. If the template
        /// has not produced it, nothing is selected.
        /// </summary>
        private void SelectAllComboTextBox()
        {
            var textbox = comboBoxName.Template.FindName("PART_EditableTextBox", comboBoxName) as TextBox;

            if (textbox == null) return;

            textbox.SelectAll();
        }

        /// <summary>
        /// Fills the name combo with remembered names, stopping at the first empty slot. Names
        /// stored after a gap are not shown.
        /// </summary>
        private void SetFunctionNames()
        {
            List<string> list = new List<string>();
            for (int i = 0; i < Config.BACKUP_STRING_COUNT; i++)
            {
                if(string.IsNullOrEmpty(Config.functionNames[i]))
                    break;
                list.Add(Config.functionNames[i]);
            }
            comboBoxName.ItemsSource = list;
        }

        /// <summary>
        /// Category list order is "All", then each distinct catalog category matching the kind
        /// filter in first-seen order, then the user-function category if any user functions exist.
        /// </summary>
        private void SetFunctionData(bool bSearch = false)
        {
            List<string> lstClassfy = new List<string>();
            lstClassfy.Add(Resource.All);
            Dictionary<string, string> dicClassfy = new Dictionary<string, string>();
            List<FunctionInfoData> lstInfo = FunctionInfo.GetInfoList();
            int nCount = lstInfo.Count;
            for (int i = 0; i < nCount; i++)
            {
                FunctionInfoData info = lstInfo[i];
                if (comboFunctionKind.SelectedIndex != 0)
                {
                    // Example: with FunctionBlock selected (index 2), only infos whose kind casts
                    // to 1 are kept.
                    if ((int)info.kind != comboFunctionKind.SelectedIndex - 1)
                        continue;
                }
                if (dicClassfy.ContainsKey(info.classfy))
                    continue;
                dicClassfy.Add(info.classfy, info.classfy);
                lstClassfy.Add(info.classfy);
            }

            // The user-function category is added whatever kind is selected.
            ArrayList lstFunction = App.MainModel.logicData.GetUserFunctionList();
            if (lstFunction.Count > 0)
            {
                dicClassfy.Add(Resource.UserFunctionClassfy, Resource.UserFunctionClassfy);
                lstClassfy.Add(Resource.UserFunctionClassfy);
            }
            listBoxClassfy.ItemsSource = lstClassfy;
            listBoxClassfy.SelectedIndex = 0;

            // Passes bSearch on explicitly, because the category selection handler always rebuilds
            // without the name search.
            SetFunctionList(bSearch);
        }

        /// <summary>
        /// Rebuilds listBoxFunction from catalog entries that pass the kind, category and search
        /// filters, then from user functions. It selects the entry named like functionInfo, or the
        /// first entry otherwise.
        /// </summary>
        private void SetFunctionList(bool bSearch = false)
        {
            List<FunctionInfoData> lstInfo = FunctionInfo.GetInfoList();
            int nCount = lstInfo.Count;
            FunctionInfoData info;
            List<string> lstFunction = new List<string>();
            string strClassfy = "";
            int nPos = 0;
            // Index 0 is "All" and leaves strClassfy empty, which disables the category filter
            // below.
            if (listBoxClassfy.SelectedIndex != 0) {
                if (listBoxClassfy.SelectedItem != null)
                    strClassfy = listBoxClassfy.SelectedItem.ToString();
            }
            string strNamePat = comboBoxName.Text;
            for (int i = 0; i < nCount; i++)
            {
                info = lstInfo[i];
                if (info.function_no == 55)
                    continue;
                if (comboFunctionKind.SelectedIndex != 0)
                {
                    if ((int)info.kind != comboFunctionKind.SelectedIndex - 1)
                        continue;
                }

                if (strClassfy != "" && info.classfy != strClassfy)
                    continue;
                
                // The search is a case-insensitive substring test, applied only when bSearch is
                // set and the name text is not empty. Example: the text "add" keeps a function
                // named "ADD2".
                if (bSearch && !String.IsNullOrEmpty(strNamePat) &&
                    info.name.IndexOf(strNamePat, StringComparison.OrdinalIgnoreCase) < 0)
                    continue;

                // nPos stays 0 when no name matches. If the name appears more than once, the last
                // match wins.
                if (info.name == functionInfo.name)
                    nPos = lstFunction.Count;
                lstFunction.Add(info.name);
            }

            // User functions are listed only under the "All" or FunctionBlock kind.
            bool bNeedUserFunction = true;
            if (comboFunctionKind.SelectedIndex != 0)
            {
                if((int)FunctionKind.FunctionBlock != comboFunctionKind.SelectedIndex - 1)
                    bNeedUserFunction = false;
            }
            if (bNeedUserFunction)
            {
                string strLogicName;
                ArrayList lstUserFunction = App.MainModel.logicData.GetUserFunctionList();
                for (int i = 0; i < lstUserFunction.Count; i++)
                {
                    strLogicName =((DrawObjList)lstUserFunction[i]).strLogicName;
                    // User functions belong only to the user-function category, so any other
                    // selected category hides them.
                    if (strClassfy != "" && strUserFunctionClassfy != strClassfy)
                        continue;
                    if (bSearch && !String.IsNullOrEmpty(strNamePat) &&
                        strLogicName.IndexOf(strNamePat, StringComparison.OrdinalIgnoreCase) < 0)
                        continue;
                    if (strLogicName == functionInfo.name)
                        nPos = lstFunction.Count;
                    lstFunction.Add(strLogicName);
                }
            }
            listBoxFunction.ItemsSource = lstFunction;
            SetCurSel(nPos);
        }

        /// <summary>
        /// Positions outside the list are ignored. Example: an empty list with nPos 0 selects
        /// nothing.
        /// </summary>
        private void SetCurSel(int nPos)
        {
            if (nPos < 0)
                return;
            if (nPos >= listBoxFunction.Items.Count)
                return;
            listBoxFunction.SelectedIndex = nPos;
            listBoxFunction.ScrollIntoView(listBoxFunction.Items[nPos]);
        }

        /// <summary>
        /// Return confirms when the typed text names a catalog function. Otherwise it reruns the
        /// filters with that text as a search pattern.
        /// </summary>
        void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
            else if (e.Key == Key.Return)
            {
                if (FunctionInfo.GetFunction(comboBoxName.Text) == null)
                    SetFunctionData(true);
                else
                    ExecuteOK();
            }
        }
        
        /// <summary>
        /// Reads the name from the name combo when bFromName is set, otherwise from the selected
        /// list entry. Returns null when there is no name.
        /// </summary>
        private FunctionInfoData GetFunction(bool bFromName = false)
        {
            string strName;
            if (!bFromName)
            {
                object obj = listBoxFunction.SelectedItem;
                if(obj == null)
                    return null;
                strName = obj.ToString();
            }
            else
                strName = comboBoxName.Text;
            if(string.IsNullOrEmpty(strName))
                return null;
            return FunctionInfo.GetFunction(strName);
        }

        /// <summary>
        /// The function and the static copy are stored before the count is checked, so a rejected
        /// count still leaves them changed. The count must be 2 to 100 when the function needs one:
        /// 1 is rejected and 100 accepted.
        /// </summary>
        private bool ExecuteOK()
        {
            FunctionInfoData info = GetFunction(true);
            if (info == null)
                return false;
            functionInfo = info;
            selectedfunctionInfo = (FunctionInfoData)Tools.CopyObject(functionInfo);
            // This check runs even when the count box is hidden.
            if (!CommonLib.Number.IsNumber(textBoxExtDataCount.Text, false))
            {
                MessageBox.Show(Resource.InputNumberInternalData, "MideZa");
                return false;
            }
            if (FunctionInfo.IsNeedSetExtDataCount(functionInfo.function_no))
            {
                nExtDataCount = CommonLib.Number.StringToInt(textBoxExtDataCount.Text);
                if (nExtDataCount <= 1 ||
                    nExtDataCount > 100)
                {
                    MessageBox.Show(Resource.OutOfRangeInternalData, "MideZa");
                    return false;
                }
            }
            else
                nExtDataCount = -1;
            // The confirmed name is remembered for the name combo's drop-down, and setting
            // DialogResult closes the modal dialog.
            Config.SetBackupFunctionName(comboBoxName.Text);
            DialogResult = true;
            return true;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            ExecuteOK();
        }

        private void listBoxClassfy_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetFunctionList();
        }

        /// <summary>
        /// The count label and box are shown only when the selected list entry needs a count.
        /// Hidden still keeps their layout space.
        /// </summary>
        private void SetExtDataWindowStatus()
        {
            FunctionInfoData info = GetFunction();
            if (info != null)
            {
                if (FunctionInfo.IsNeedSetExtDataCount(info.function_no))
                {
                    labelExtData.Visibility = Visibility.Visible;
                    textBoxExtDataCount.Visibility = Visibility.Visible;
                }
                else
                {
                    labelExtData.Visibility = Visibility.Hidden;
                    textBoxExtDataCount.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                labelExtData.Visibility = Visibility.Hidden;
                textBoxExtDataCount.Visibility = Visibility.Hidden;
            }
        }

        private void listBoxFunction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FunctionInfoData info = GetFunction();
            if (info == null)
                return;
            // Copying the name into the combo makes OK, Return and double-click confirm the
            // selected entry, since ExecuteOK reads the combo text.
            comboBoxName.Text = info.name;
            labelClassfy.Content = info.classfy;
            textBlockDescription.Text = info.description;
            functionPreview.SetFunctionInfo(info.kind, info.function_no, info.name,
                info.inputNum, info.outputNum, info.tmplCode);
            SetExtDataWindowStatus();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            SetFunctionData(true);
        }

        /// <summary>
        /// Walks up the visual tree from the element under the mouse. Only a double-click on an
        /// item confirms, not one on empty space or the scroll bar.
        /// </summary>
        private void listBoxFunction_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            UIElement element = (UIElement)listBoxFunction.InputHitTest(e.GetPosition(listBoxFunction));
            while (element != null && element != listBoxFunction)
            {
                if (element is ListBoxItem)
                {
                    ExecuteOK();
                    break;
                }
                element = (UIElement)VisualTreeHelper.GetParent(element);
            }
        }

        /// <summary>
        /// A new kind changes which categories apply, so the category list is rebuilt, followed by
        /// the function list.
        /// </summary>
        private void SelectionChanged_FunctionKind(object sender, SelectionChangedEventArgs e)
        {
            SetFunctionData();
        }
    }
}
