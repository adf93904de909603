/*
 * Manages a list of up to ten Modbus master elements for one ModbusMasterObj, together with its
 * station number. The constructor loads the object's elements into the list view as string rows.
 * Append, Modify (button or double click) and Delete edit only those rows, and each element is
 * edited through DlgModbusMasterEle. Only OK writes the rows back into m_Obj, converting each
 * string row into a ModbusMasterEle again. Cancel or Escape leaves the object unchanged.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommonLib;
using MideZa.Logic;

namespace MideZa
{
////////////////////////////////////////////////////////////////////
//
//	class DlgModbusMasterSub
//
////////////////////////////////////////////////////////////////////
public partial class DlgModbusMasterSub : Window
{
    public ModbusMasterObj m_Obj;
    private const int MAX_MODBUS_MASTER_COUNT = 10;
    /// <summary>
    /// Set by a double click on a row and consumed by the next MouseUp, which opens Modify and then
    /// clears the flag.
    /// </summary>
    private bool bDoubleClicked = false;
    public int nStation = Config.nStation;
    public bool bFail = false;

public DlgModbusMasterSub(Window mainWnd, ModbusMasterObj obj)
{
    InitializeComponent();
    this.Owner = mainWnd;
    this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

    m_Obj = obj;
    TextBoxStation.Text = m_Obj.nStation.ToString();
    SetListViewData();
    SetWindowsStatus();
    this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
}

void HandleKeyDown(object sender, KeyEventArgs e)
{
    if (e.Key == Key.Escape)
        this.Close();
}
/// <summary>
/// A position outside the list appends the row, and either branch returns the index the row ends up
/// at. For example, nPos -1 with 3 rows adds the row at index 3.
/// </summary>
int SetListViewData(int nPos, ModbusMasterEle obj)
{
    bool bAdd = false;
    if (nPos < 0 || nPos >= listViewData.Items.Count) {
        bAdd = true;
        nPos = listViewData.Items.Count;
    }

    ModbusMasterDataSub data = new ModbusMasterDataSub {
        Port = obj.nPort.ToString(),
        Start = obj.nStart.ToString(),
        Count = obj.nCount.ToString(),
        Address = obj.nAddress.ToString()
    };
    if (bAdd) return listViewData.Items.Add(data);
    listViewData.Items.Insert(nPos, data);
    return nPos;
}
void SetListViewData()
{
    // Reads only the first nCount entries of m_Obj.data.
    for (int i = 0; i < m_Obj.nCount; i++) {
        SetListViewData(i, m_Obj.data[i]);
    }
}
void SetCurSel(int nPos)
{
    if (nPos < 0 || nPos >= listViewData.Items.Count) return;
    listViewData.SelectedIndex = nPos;
    // Scrolling first to a row up to 8 places further down, then to nPos, leaves the selected row
    // visible with following rows shown below it. For example, nPos 3 of 20 rows scrolls to 11 and
    // then to 3.
    int n = Math.Min(nPos + 8, listViewData.Items.Count - 1);
    this.listViewData.ScrollIntoView(listViewData.Items[n]);
    this.listViewData.ScrollIntoView(listViewData.Items[nPos]);
}
void SetWindowsStatus()
{
}
void ExecuteOK()
{
    ModbusMasterEle data;

    int nCount = listViewData.Items.Count;
    m_Obj.nStation = (ushort)Number.StringToInt(TextBoxStation.Text);
    // Writes into m_Obj.data[j] by index, so data must hold at least as many entries as there are
    // rows, up to MAX_MODBUS_MASTER_COUNT.
    m_Obj.nCount = (ushort)nCount;
    for (int j = 0; j < nCount; j++) {
        data = GetModbusMasterEle(j);
        if (data == null) continue;
        m_Obj.data[j].Copy(data);
    }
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

// DoubleClick
private void listViewData_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
{
	DependencyObject src = (DependencyObject)e.OriginalSource;
	// Walks up from the clicked element to its ListViewItem, so double clicks on headers or empty
	// space do not start an edit.
	while (src != null && !(src is ListViewItem))
		src = VisualTreeHelper.GetParent(src);

	if (src != null) {
        bDoubleClicked = true;
    }
}

void SetModified()
{
    if (App.MainModel.ActiveViewModel != null) App.MainModel.ActiveViewModel.SetModified();
}
private ModbusMasterEle GetModbusMasterEle(int nPos)
{
    if (nPos < 0 || nPos >= listViewData.Items.Count) return null;

    ModbusMasterEle ret = new ModbusMasterEle();
    ModbusMasterDataSub data = (ModbusMasterDataSub)listViewData.Items[nPos];

    ret.bWrite = 0;
    ret.nPort = (byte)Number.StringToInt(data.Port);
    // The kind is not stored in the row. It is derived again from the port, so ports 15 and 16
    // mean Write and every other port means Read.
    if (ret.nPort == 15 || ret.nPort == 16) ret.bWrite = 1;
    ret.nStart = (ushort)Number.StringToInt(data.Start);
    ret.nCount = (ushort)Number.StringToInt(data.Count);
    ret.nAddress = (ushort)Number.StringToInt(data.Address);
    return ret;
}
private void SetModbusMasterEle(int nIndex, ModbusMasterEle obj)
{
    // An index of -1 appends a row. Any other index replaces the row at that index by removing it
    // and inserting the new one in the same place.
    if (nIndex >= 0) listViewData.Items.RemoveAt(nIndex);
    SetListViewData(nIndex, obj);
    if (nIndex >= 0) SetCurSel(nIndex);
}
// Append
private void buttonAppend_Click(object sender, RoutedEventArgs e)
{
    if (listViewData.Items.Count >= MAX_MODBUS_MASTER_COUNT) {
        string str = string.Format(Resource.ExceedMaxModbusBlock, MAX_MODBUS_MASTER_COUNT);
        MessageBox.Show(str);
        return;
    }
    ModbusMasterEle obj = new ModbusMasterEle();
    DlgModbusMasterEle dlg = new DlgModbusMasterEle(App.MainModel.MainWindow, obj);
    // A new element has count 0, so the element dialog fills in its defaults.
    if (dlg.ShowDialog() == false) return;

    SetModbusMasterEle(-1, dlg.m_Ele);
    SetCurSel(listViewData.Items.Count - 1);
}
void ExecuteModify()
{
    int nSel = listViewData.SelectedIndex;
    if (nSel < 0 || nSel >= listViewData.Items.Count) return;

    ModbusMasterEle obj = GetModbusMasterEle(nSel);
    DlgModbusMasterEle dlg = new DlgModbusMasterEle(App.MainModel.MainWindow, obj);
    if (dlg.ShowDialog() == false) return;
    SetModbusMasterEle(nSel, dlg.m_Ele);
}
private void buttonModify_Click(object sender, RoutedEventArgs e)
{
    ExecuteModify();
}

private void buttonDelete_Click(object sender, RoutedEventArgs e)
{
    int nSel = listViewData.SelectedIndex;
    if (nSel < 0 || nSel >= listViewData.Items.Count) {
        MessageBox.Show("항목을 선택한 후 삭제를 수행하세요.", "MideZa");
        return;
    }
    if (MessageBox.Show("선택한 항목을 삭제할까요?", "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) return;
    listViewData.Items.RemoveAt(nSel);
    // Keeps a selection after deleting the last row. Removing index 4 of 5 selects index 3, and an
    // emptied list gives -1, which SetCurSel ignores.
    if (nSel >= listViewData.Items.Count) nSel = listViewData.Items.Count - 1;
    SetCurSel(nSel);
}

// DoubleClick
private void listViewData_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
{
    if (bDoubleClicked) {
        ExecuteModify();
    }
    bDoubleClicked = false;
}

private void listViewData_SelectionChanged(object sender, SelectionChangedEventArgs e)
{
}

} // DlgModbusMasterSub

class ModbusMasterDataSub
{
    public string Port { get; set; }
    public string Start { get; set; }
    public string Count { get; set; }
    public string Address { get; set; }
}

} // namespace
