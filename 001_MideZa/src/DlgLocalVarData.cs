/*
 * Lets the user create or edit a local variable (kind, name, description, unit and optional array
 * count) and writes the choices into a LocalVarObj once they pass validation. The constructor
 * fills the combos from the ValueInfo tables and loads the given object, or starts a new one with
 * the last unit used. ExecuteOK checks, in order, that modification is allowed, that the name is
 * non-empty, that it is not a duplicate and that any array count is valid, before setting
 * DialogResult. The caller then reads varObj.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using MideZa.Logic;
using CommonLib;

namespace MideZa
{
    /// <summary>
    /// DlgLocalVarData.xaml の相互作用ロジック
    /// </summary>
    public partial class DlgLocalVarData : Window
    {
        /// <summary>
        /// Public so the caller can read the edited object after the dialog returns true. When the
        /// caller passes null, the constructor creates a new object here.
        /// </summary>
        public LocalVarObj varObj;
        LocalVarData localVarData;
        /// <summary>
        /// Static, so the unit last confirmed in any instance becomes the default for the next new
        /// variable. It holds the unit value, not the combo index.
        /// </summary>
        static int selectedUnitKind = 3;

        public DlgLocalVarData(Window parent, LocalVarObj obj, LocalVarData localVarData, bool bUserFunction)
        {
            InitializeComponent();

            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            varObj = obj;
            this.localVarData = localVarData;

            List<string> items = new List<string>();
            for (int i = 0; i < ValueInfo.VarKind.Length; i++)
            {
                items.Add(ValueInfo.VarKind[i]);
            }
            comboBoxKind.ItemsSource = items;

            items = new List<string>();
            // Starts at 1, so UnitForm entry 0 is never offered and a combo index equals the unit
            // value minus 1. For example, the default unit 3 is shown at index 2.
            for (int i = 1; i < ValueInfo.UnitForm.Length; i++)
            {
                items.Add(ValueInfo.UnitForm[i]);
            }
            comboBoxUnit.ItemsSource = items;

            if (varObj == null)
            {
                varObj = new LocalVarObj();
                comboBoxKind.SelectedIndex = 0;
                comboBoxUnit.SelectedIndex = selectedUnitKind - 1;
            }
            else
            {
                comboBoxKind.SelectedIndex = varObj.nVarKind;
                textBoxName.Text = varObj.strName;
                textBoxDescription.Text = varObj.strDescription;
                comboBoxUnit.SelectedIndex = varObj.nUnit - 1;
                // A count above 0 marks the variable as an array.
                checkBoxArray.IsChecked = varObj.nCount > 0 ? true : false;
                textBoxCount.Text = varObj.nCount.ToString();
            }
            // Outside a user function only kind 0 is allowed, overriding whatever kind was loaded.
            if (!bUserFunction)
            {
                comboBoxKind.SelectedIndex = 0;
                comboBoxKind.IsEnabled = false;
            }
            textBoxName.Focus();
            textBoxName.SelectAll();
            // PreviewKeyDown sees Escape before the focused control does, so the dialog closes
            // from any field.
            this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) Close();
        }
        private void ExecuteOK()
        {
            if (!App.MainModel.CheckEnableModify(true, "")) return;

            if (string.IsNullOrEmpty(textBoxName.Text))
            {
                MessageBox.Show(Resource.InputVariableMessage, "MideZa");
                return;
            }
            // The duplicate check runs only when the name changed, so re-confirming an existing
            // variable does not flag itself.
            if (varObj.strName != textBoxName.Text)
            {
                if (App.MainModel.IsVarDuplication(textBoxName.Text, localVarData, true)) return;
            }
            varObj.nVarKind = (byte)comboBoxKind.SelectedIndex;
            varObj.strName = textBoxName.Text;
            varObj.strDescription = textBoxDescription.Text;
            if (checkBoxArray.IsChecked == true)
            {
                varObj.nCount = (ushort)Number.StringToInt(textBoxCount.Text);
                // Array counts of 0 or 1 are rejected, and the dialog stays open.
                if (varObj.nCount <= 1)
                {
                    MessageBox.Show(Resource.OutofRangeArrayCount, "MideZa");
                    return;
                }
            }
            else varObj.nCount = 0;
            varObj.nUnit = (byte)(comboBoxUnit.SelectedIndex + 1);
            selectedUnitKind = comboBoxUnit.SelectedIndex + 1;

            // Setting DialogResult closes the modal dialog and reports success to the caller.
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
    }
}
