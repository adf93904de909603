/*
 * Program names, descriptions and periods travel through the public fields. The caller passes the
 * current values in and reads them back after ShowDialog returns true. The Enter key and OK run
 * the same checks in ExecuteOK: a name must be given, it must not be taken by another program, and
 * the period must be a number of zero or more.
 */
using System.Windows;
using System.Windows.Input;
using CommonLib;

namespace MideZa
{
////////////////////////////////////////////////////////////////////
//
//	class DlgModifyProgram
//
////////////////////////////////////////////////////////////////////
/// <summary>
/// Asks for a program's name, description and scan period.
/// </summary>
public partial class DlgModifyProgram : Window
{
public string strName;
public string strDescription;
public uint nPeriod;

public DlgModifyProgram(Window parent, string strName, string strDescription, uint nPeriod)
{
    InitializeComponent();
    this.Owner = parent;
    this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

    // The old name is kept so that ExecuteOK can tell an unchanged name from a new one.
    this.strName = strName;
    this.strDescription = strDescription;
    this.nPeriod = nPeriod;

    textBoxName.Text = strName;
    textBoxName.Focus();
    textBoxName.SelectAll();
    textBoxDescription.Text = strDescription;
    textBoxPeriod.Text = nPeriod.ToString();

    this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
}

void HandleKeyDown(object sender, KeyEventArgs e)
{
    if (e.Key == Key.Escape) this.Close();
    else if (e.Key == Key.Return) ExecuteOK();
}

void ExecuteOK()
{
    if (string.IsNullOrEmpty(textBoxName.Text)) {
        MessageBox.Show(Resource.InputProgramMessage);
        return;
    }
    // An unchanged name skips the duplicate check so a program can be edited without colliding
    // with itself.
    if (strName != textBoxName.Text && App.MainModel.logicData.Get(textBoxName.Text) != null) {
        MessageBox.Show(Resource.AlreadyExistMessage);
        return;
    }
    if (!Number.IsNumber(textBoxPeriod.Text, false) || Number.StringToInt(textBoxPeriod.Text) < 0) {
        MessageBox.Show(Resource.InputExceedMessage);
        return;
    }
    // The fields change only after every check has passed, so a refused entry leaves the caller's
    // values as they were.
    strName = textBoxName.Text;
    strDescription = textBoxDescription.Text;
    // The cast to uint cannot wrap, because negative periods were refused above.
    nPeriod = (uint)Number.StringToInt(textBoxPeriod.Text);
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
} // DlgModifyProgram
} // namespace
