/*
 * Edits one ETHERNET_BLOCK entry in a modal dialog: the constructor loads the entry's block mode,
 * all-IP flag and address parts into the controls, and the OK handler writes the controls back
 * into the same object. Because ethernetBlock holds the reference that was passed in, OK changes
 * the caller's object, and GetValue can then copy those fields into another block. Cancel and
 * Escape leave the object untouched.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace MideZa
{
    public partial class DlgControllerSettingBlockEle : System.Windows.Window
    {
        /// <summary>
        /// Display texts for the block mode combo; a text's position in this array is the stored
        /// mode minus one.
        /// </summary>
        private static readonly string[] szBlockForm = {
            Resource.Allow, 
            Resource.Deny
        };
        /// <summary>
        /// After construction this refers to the caller's block; GetValue and the OK handler both
        /// work through it.
        /// </summary>
        public ETHERNET_BLOCK ethernetBlock = null;
        public DlgControllerSettingBlockEle(Window parent, ETHERNET_BLOCK eb)
        {
            InitializeComponent();
            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Block mode
            List<string> aBlockMode = new List<string>();
            for (int bi=0; bi<szBlockForm.Length; bi++) aBlockMode.Add(szBlockForm[bi]);
            comboBoxBlockMode.ItemsSource = aBlockMode;
            // Block IP element values
            ethernetBlock = eb;
            // block_mode is 1-based while the combo index is 0-based, so mode 2 selects index 1
            // (Deny); a mode of 0 would give -1 and is clamped to the first entry.
            comboBoxBlockMode.SelectedIndex = Math.Max(0, eb.block_mode - 1);
            // Only the value 1 counts as checked; any other stored value leaves the box clear.
            checkBoxBlockAllIP.IsChecked = (eb.ip_all == 1);
            textBoxBlockIP0.Text = eb.ip0.ToString();
            textBoxBlockIP1.Text = eb.ip1.ToString();
            textBoxBlockIP2.Text = eb.ip2.ToString();
            textBoxBlockIP3.Text = eb.ip3.ToString();
            textBoxBlockIPTo.Text = eb.ip3_to.ToString();
            // Event handler for Esc
            this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
        }
        #region Event Handlers
        /// <summary>
        /// Escape closes without setting DialogResult, so ShowDialog returns false, the same as
        /// Cancel.
        /// </summary>
        private void HandleKeyDown(object sender, KeyEventArgs e) 
        {
            if (e.Key == Key.Escape) Close();
        }
        private void comboBoxBlockMode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }
        private void checkBoxBlockAllIP_Checked(object sender, RoutedEventArgs e)
        {
     
        }

        /// <summary>
        /// Copies the dialog's own block values out into the argument; it throws if
        /// ethernetBlock is null.
        /// </summary>
        public void GetValue(ref ETHERNET_BLOCK eb)
        {
            eb.block_mode = ethernetBlock.block_mode;
            eb.ip_all = ethernetBlock.ip_all;
            eb.ip0 = ethernetBlock.ip0;
            eb.ip1 = ethernetBlock.ip1;
            eb.ip2 = ethernetBlock.ip2;
            eb.ip3 = ethernetBlock.ip3;
            eb.ip3_to = ethernetBlock.ip3_to;
        }
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // A new block is created only if none is held; normally the constructor's argument is
            // updated in place.
            if (ethernetBlock == null) ethernetBlock = new ETHERNET_BLOCK();
            // Index 0 is stored as mode 1 and index 1 as mode 2, so a block loaded with mode 0 is
            // saved as 1.
            ethernetBlock.block_mode = (byte)(comboBoxBlockMode.SelectedIndex + 1);// 1-base
            ethernetBlock.ip_all = (checkBoxBlockAllIP.IsChecked == true ? (byte)1 : (byte)0);
            ethernetBlock.ip0 = NetTools.ConvertTool.ToByte(textBoxBlockIP0.Text);
            ethernetBlock.ip1 = NetTools.ConvertTool.ToByte(textBoxBlockIP1.Text);
            ethernetBlock.ip2 = NetTools.ConvertTool.ToByte(textBoxBlockIP2.Text);
            ethernetBlock.ip3 = NetTools.ConvertTool.ToByte(textBoxBlockIP3.Text);
            ethernetBlock.ip3_to = NetTools.ConvertTool.ToByte(textBoxBlockIPTo.Text);
            DialogResult = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
        #endregion
    }
}
