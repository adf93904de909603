/*
 * Asks whether an operation applies to all addresses or to one address from 0 to nCount - 1, and
 * returns the answer in bAll and nAddress. When opened before a setting, the dialog restores the
 * last choice confirmed with OK, which static fields keep for the rest of the process. Otherwise
 * it starts on the given position in single-address mode. The address combo is enabled only while
 * the single-address option is checked.
 */
using System.Windows;
using System.Collections.Generic;
using CommonLib;

namespace MideZa
{
    public partial class DlgDataInfoSub : System.Windows.Window
    {
        /// <summary>
        /// Updated only in the OK handler, so a cancelled dialog does not change the remembered
        /// choice.
        /// </summary>
        private static bool staticAll = true;
        private static int staticSelectedAddress = 0;
        public int nAddress = 0;
        public bool bAll = true;
        private int nAddressCount = 0;
        public DlgDataInfoSub(MainWindow mainWnd, int nPos, bool bBeforeSetting, int nCount)
        {
            InitializeComponent();
            Owner = mainWnd;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (bBeforeSetting)// start of the setting
            {
                nAddress = staticSelectedAddress;
                bAll = staticAll;
            }
            else// modifier.
            {
                nAddress = nPos;
                bAll = false;
            }
            nAddressCount = nCount;
            // Get Combo items
            List<string> aAddress = new List<string>();
            for (int i = 0; i < nCount; i++)
            {
                aAddress.Add(i.ToString());
            }
            comboBoxAddress.ItemsSource = aAddress;
            comboBoxAddress.SelectedIndex = 0;
            // A remembered or given address that is out of range falls back to all-addresses mode
            // with the combo on 0; for example, nPos 5 with nCount 4 opens in all mode.
            if (nAddress >= 0 && nAddress < nCount)
            {
                comboBoxAddress.SelectedIndex = nAddress;
            }
            else bAll = true;
            if (bAll) radioButtonAll.IsChecked = true;
            else radioButtonPart.IsChecked = true;
            SetWindowStatus();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // The combo text is validated even in all mode, so a bad text blocks OK there as well.
            string szAddress = comboBoxAddress.Text;
            if (!Number.IsNumber(szAddress,false))
            {
                System.Windows.MessageBox.Show(Resource.InputNumberMessage, "MideZa");
                return;
            }
            nAddress = Number.StringToInt(szAddress);
            // The valid range is 0 to nAddressCount - 1; with nCount 4, an entry of 4 is refused.
            if (nAddress < 0 || nAddress >= nAddressCount)
            {
                System.Windows.MessageBox.Show(Resource.InputAddressRange +
                    "(0 ~ " + nAddressCount.ToString() + ")" + Resource.OutOfRange, "MideZa");
                return;
            }
            bAll = (radioButtonAll.IsChecked == true ? true : false);
            staticAll = bAll;
            staticSelectedAddress = nAddress;
            DialogResult = true;
        }
        /// <summary>
        /// Called after construction and from both radio button handlers, so the combo's enabled
        /// state follows the checked option.
        /// </summary>
        void SetWindowStatus()
        {
            if (radioButtonAll.IsChecked == true)
                comboBoxAddress.IsEnabled = false;
            else
                comboBoxAddress.IsEnabled = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void radioButtonPart_Checked(object sender, RoutedEventArgs e)
        {
            SetWindowStatus();
        }

        private void radioButtonAll_Checked(object sender, RoutedEventArgs e)
        {
            SetWindowStatus();
        }
    }
}
