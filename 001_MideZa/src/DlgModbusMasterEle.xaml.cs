/*
 * Edits one Modbus master element: the kind (Read or Write), port, start, count and address of the
 * ModbusMasterEle passed in. The constructor fills the kind combo, copies the element into the
 * text boxes and builds the port list. The port list and the point-kind label follow the chosen
 * kind and port. OK or Return reads the controls back into the same object and closes only when
 * the address is not zero, so the caller reads the edited values from m_Ele.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CommonLib;
using MideZa.Logic;

namespace MideZa
{
// class DlgModbusMasterEle
public partial class DlgModbusMasterEle : Window
{
/// <summary>
/// Edited in place. GetValue writes into this object even when the address check then fails.
/// </summary>
public ModbusMasterEle m_Ele;
public string strPassword = "";
public DlgModbusMasterEle(Window parent, ModbusMasterEle ele)
{
    InitializeComponent();
    m_Ele = ele;
    this.Owner = parent;
    this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
    this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
    List<string> list = new List<string>();
    list.Add("Read");
    list.Add("Write");
    comboBoxKind.ItemsSource = list;
    // bWrite is used directly as the combo index, so 0 selects Read and 1 selects Write.
    comboBoxKind.SelectedIndex = m_Ele.bWrite;
    SetValue();
    SetPortComboBox();
}

void SetValue()
{
    // A zero count marks a new element. It gets port 2 and count 16, and SetPortComboBox then
    // preselects the entry "2".
    if (m_Ele.nCount == 0) {
        m_Ele.nPort = 2;
        m_Ele.nCount =16;
    }
    TextBoxStart.Text = m_Ele.nStart.ToString();
    TextBoxCount.Text = m_Ele.nCount.ToString();
    TextBoxAddress.Text = m_Ele.nAddress.ToString();
}
void GetValue()
{
    m_Ele.bWrite = (byte)comboBoxKind.SelectedIndex;
    // The casts truncate silently. A count typed as 70000 becomes 4464 as a ushort.
    m_Ele.nPort = (byte)Number.StringToInt(comboBoxPort.Text);
    m_Ele.nStart = (ushort)Number.StringToInt(TextBoxStart.Text);
    m_Ele.nCount = (ushort)Number.StringToInt(TextBoxCount.Text);
    m_Ele.nAddress = (ushort)Number.StringToInt(TextBoxAddress.Text);
}
void SetPortComboBox()
{
    string str;
    int nSel = 0;
    List<string> list = new List<string>();
    // Read offers ports 1 to 4 and Write offers 15 and 16. If the stored port is not in the list,
    // nSel stays 0. For example, port 2 under Write selects "15".
    if (comboBoxKind.SelectedIndex == 0) {
        for (int i = 0; i < 4; i++) {
            str = string.Format("{0}", i + 1);
            list.Add(str);
            if (i + 1 == m_Ele.nPort) nSel = i;
        }
    }
    else {
        for (int i = 0; i < 2; i++) {
            str = string.Format("{0}", i + 15);
            list.Add(str);
            if (i + 15 == m_Ele.nPort) nSel = i;
        }
    }
    comboBoxPort.ItemsSource = list;
    comboBoxPort.SelectedIndex = nSel;
    SetAddressKind();
}
void SetAddressKind()
{
    string strPort = comboBoxPort.SelectedItem as string;
    if (strPort == "1" || strPort == "2") labelPointKind.Content = "DI";
    else if (strPort == "15") labelPointKind.Content = "DO";
    else if (strPort == "3" || strPort == "4") labelPointKind.Content = "AI";
    // The selected item is the chosen port, so a port outside 1-4, 15 and 16 leaves the previous label in
    // place.
    if (strPort == "16") labelPointKind.Content = "AO";
}
void HandleKeyDown(object sender, KeyEventArgs e)
{
    // Close without a DialogResult makes ShowDialog return false, so the caller treats Escape as a
    // cancel.
    if (e.Key == Key.Escape) Close();
    else if (e.Key == Key.Return) {
        if (ExecuteOK()) DialogResult = true;
    }
}
bool ExecuteOK()
{
    GetValue();
    // Address 0 is rejected and the dialog stays open. The fields read by GetValue remain in
    // m_Ele.
    if (m_Ele.nAddress == 0) {
        MessageBox.Show(Resource.InputAddressError);
        return false;
    }
return true;
}
private void buttonOK_Click(object sender, RoutedEventArgs e)
{
    if (!ExecuteOK()) return;
    DialogResult = true;
}

private void buttonCancel_Click(object sender, RoutedEventArgs e)
{
    DialogResult = false;
}

private void ComboBoxKind_SelectionChanged(object sender, SelectionChangedEventArgs e)
{
    SetPortComboBox();
}

private void ComboBoxPort_SelectionChanged(object sender, SelectionChangedEventArgs e)
{
    SetAddressKind();
}


} // DlgModbusMasterEle
}
