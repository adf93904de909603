/*
 * Asks for a user function's name, description and kind (Ladder or C). It rejects an empty name
 * and a new name already used by a user function or a built-in function. On success it stores the
 * values in public fields for the caller. When no kind is passed in, the last kind confirmed in
 * any instance of this dialog is preselected.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CommonLib;

namespace MideZa
{
////////////////////////////////////////////////////////////////////
//
//	class DlgUserFunction
//
////////////////////////////////////////////////////////////////////
public partial class DlgUserFunction : Window
{
public string strName;
public string strDescription;
/// <summary>
/// Shared by all instances. It holds the kind from the last successful OK and is reused when the
/// constructor receives a negative nKind.
/// </summary>
static int staticSavedKind = 0;
public int nKind;

public DlgUserFunction(Window parent, string strName = "", string strDescription = "", int nKind=-1)
{
    InitializeComponent();
    this.Owner = parent;
    this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

    this.strName = strName;
    this.strDescription = strDescription;
    // A kind of 0 or more is taken as the combo index, with 0 for Ladder and 1 for C.
    if (nKind >= 0) this.nKind = nKind;
    else this.nKind = staticSavedKind;
    List<string> list = new List<string>();
    list.Add("Ladder");
    list.Add("C");
    comboBoxKind.ItemsSource = list;
    comboBoxKind.SelectedIndex = this.nKind;
    

    textBoxName.Text = strName;
    textBoxName.Focus();
    textBoxName.SelectAll();

    textBoxDescription.Text = strDescription;

    this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
}

void HandleKeyDown(object sender, KeyEventArgs e)
{
    if (e.Key == Key.Escape) this.Close();
    else if (e.Key == Key.Return) {
        ExecuteOK();
    }
}

void ExecuteOK()
{
    if (string.IsNullOrEmpty(textBoxName.Text)) {
        MessageBox.Show(Resource.InputFunctionMessage);
        return;
    }
    // Duplicates are checked only when the name changed, so an existing function can be confirmed
    // under its own name. The check covers the project's user functions and the built-in functions
    // from FunctionInfo.
    if (strName != textBoxName.Text) {
        if (App.MainModel.logicData.GetUserFunction(textBoxName.Text) != null) {
            MessageBox.Show(Resource.FunctionName + "(" + textBoxName.Text + ")" + Resource.AlreadyExistMessage);
            return;
        }
        if (Logic.FunctionInfo.GetFunction(textBoxName.Text) != null) {
            MessageBox.Show(Resource.FunctionName + "(" + textBoxName.Text + ")" + Resource.AlreadyExistMessage);
            return;
        }
    }
    strName = textBoxName.Text;
    strDescription = textBoxDescription.Text;
    nKind = comboBoxKind.SelectedIndex;
    // Remembered for the next dialog opened without an explicit kind.
    staticSavedKind = nKind;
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
} // DlgUserFunction
} // namespace
