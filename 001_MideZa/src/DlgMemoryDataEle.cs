/*
 * Edits one memory data entry: a memory address, a source address built from table kind, point
 * number and unit, an output flag and a count. A new entry starts from a copy of the last
 * confirmed entry and gets an unassigned memory address from the MemoryData. SetAddress fills the
 * address list for the chosen table kind and turns the address and output controls on or off.
 * ExecuteOK validates the count and packs the selections into a TagData. It turns that into the
 * source address string and stores the result back as the template for the next new entry.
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
    /// DlgMemoryDataEle.xaml の相互作用ロジック
    /// </summary>
    public partial class DlgMemoryDataEle : Window
    {
        /// <summary>
        /// Shared by every instance and updated on each confirmed OK. It serves as the template for
        /// new entries.
        /// </summary>
        private static MemoryObj staticMemoryObj = null;
        public MemoryObj memoryObj;
        /// <summary>
        /// Remembers the output choice while table kind 0 forces the output combo to 0, so the
        /// choice can be restored when another kind is picked.
        /// </summary>
        private bool bOutputCheck = false;
        private SaveKind saveKind = SaveKind.No;
        /// <summary>
        /// Unit value, not combo index. SetAddress restores the unit combo to nUnit - 1.
        /// </summary>
        private int nUnit = 3;
        public DlgMemoryDataEle(Window parent, MemoryData memoryData, MemoryObj obj)
        {
            InitializeComponent();

            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (staticMemoryObj == null) staticMemoryObj = new MemoryObj();
            if (obj == null)
            {
                memoryObj = new MemoryObj();
                memoryObj.Copy(staticMemoryObj);
                memoryObj.nMAddr = (ushort)memoryData.GetUnssignedMAddr();
            }
            else memoryObj = obj;
            List<string> items = new List<string>();

            // Skips the first and last KindForm entries, so combo index i stands for table number
            // i + 1.
            for (int i = 1; i < ValueInfo.KindForm.Length -1; i++)
            {
                items.Add(ValueInfo.KindForm[i]);
            }
            comboBoxKind.ItemsSource = items;

            items = new List<string>();
            for (int i = 1; i < ValueInfo.UnitForm.Length; i++)
            {
                items.Add(ValueInfo.UnitForm[i]);
            }
            comboBoxUnit.ItemsSource = items;

            items = new List<string>();
            for (int i = 0; i < ValueInfo.OutputForm.Length; i++)
            {
                items.Add(ValueInfo.OutputForm[i]);
            }
            comboBoxOutput.ItemsSource = items;

            bOutputCheck = memoryObj.bOutput;

            textBoxMAddr.Text = memoryObj.nMAddr.ToString();
            comboBoxOutput.SelectedIndex = bOutputCheck ? 1 : 0;
            // Index 2 is unit 3. It stays selected when the source address cannot be parsed.
            comboBoxUnit.SelectedIndex = 2;
            textBoxCount.Text = memoryObj.nCount.ToString();

            textBoxMAddr.Focus();
            textBoxMAddr.SelectAll();
            this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
            var tagData = ValueInfo.ParseMemory(0, memoryObj.strSrcAddr, UnitKind.Auto);
            // An unparsable source address leaves the kind and address unselected.
            if (tagData == null) return;
            SetAddress(tagData.nTableNo);
            // nUnit is stored before the kind is selected because selecting a kind can rerun
            // SetAddress, which reapplies nUnit. The address is set last so that
            // comboBoxKind_SelectionChanged, when it runs, does not reset it to 0.
            nUnit = tagData.nUnit;
            comboBoxKind.SelectedIndex = tagData.nTableNo - 1;
            comboBoxAddress.SelectedIndex = tagData.nAddress;
            comboBoxUnit.SelectedIndex = nUnit - 1;
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) Close();
        }
        private void SetAddress(int nTableNo)
        {
            List<string> items = new List<string>();
            // The SYSTEM table lists its descriptive entries. Every other table lists point
            // numbers padded to four digits, e.g. 7 becomes "0007".
            if (nTableNo == (int)PointKind.SYSTEM)
            {
                int count = SystemMemory.Count;
                for (int i = 0; i < count; i++)
                {
                    var infoStringItem = SystemMemory.Get(i);

                    items.Add(infoStringItem.info);
                }
            }
            else
            {
                var nCount = Config.GetPointCount((PointKind)nTableNo);
                for (int i = 0; i < nCount; i++)
                {
                    items.Add(i.ToString("0000"));
                }
            }
            comboBoxAddress.ItemsSource = items;
            // Table number 0 is what comboBoxKind_SelectionChanged passes when no kind is selected
            // (index -1 + 1). The output choice is saved, then forced to "no output", and both
            // controls are disabled.
            if (nTableNo == 0)
            {
                bOutputCheck = comboBoxOutput.SelectedIndex == 1 ? true : false;
                comboBoxOutput.SelectedIndex = 0;
                comboBoxAddress.IsEnabled = false;
                comboBoxOutput.IsEnabled = false;
            }
            else
            {
                // Restores the output choice saved above and the remembered unit.
                comboBoxOutput.SelectedIndex = bOutputCheck ? 1 : 0;
                comboBoxUnit.SelectedIndex = nUnit - 1;
                comboBoxAddress.IsEnabled = true;
                comboBoxOutput.IsEnabled = true;
            }
        }
        private void ExecuteOK()
        {
            ushort nMAddr = (ushort)Number.StringToInt(textBoxMAddr.Text);

            TagData tagData = new TagData(0);
            if (comboBoxKind.SelectedIndex < 0) 
            {
                MessageBox.Show(Resource.SelectDataKindMessage, "MideZa");
                return;
            }
            // Combo indices map back to table number and unit by adding 1. The address index is
            // the point number, or the SYSTEM entry position, as listed by SetAddress.
            tagData.nTableNo = (byte)(comboBoxKind.SelectedIndex + 1);
            tagData.nAddress = (short)comboBoxAddress.SelectedIndex;
            tagData.nUnit = (byte)(comboBoxUnit.SelectedIndex + 1);
            ushort nCount = (ushort)Number.StringToInt(textBoxCount.Text);

            // Since nCount is unsigned, the first test catches only 0, so the accepted range is 1
            // to 100.
            if (nCount <= 0 || nCount > 100)    // 100が機能部品の制限
            {
                MessageBox.Show(Resource.OutOfRangeCount, "MideZa");
                return;
            }
            memoryObj.nMAddr = nMAddr;
            memoryObj.strSrcAddr = ValueInfo.GetAddress(tagData);
            memoryObj.bOutput = comboBoxOutput.SelectedIndex == 1 ? true : false;
            memoryObj.nCount = nCount;
            // Saving the confirmed values makes them the defaults for the next new entry.
            staticMemoryObj.Copy(memoryObj);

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

        private void comboBoxKind_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Switching kind rebuilds the address list and selects its first entry.
            int nTableNo = comboBoxKind.SelectedIndex + 1;
            SetAddress(nTableNo);
            comboBoxAddress.SelectedIndex = 0;
        }
    }
}
