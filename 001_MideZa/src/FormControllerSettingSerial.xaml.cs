/*
 * Reads and writes a controller's serial line settings and serial protocol through
 * App.MainModel.myProtocol. The constructor fills the combo boxes from static tables. Init reads
 * item 0xb (baud, parity, data bits, stop bits) and item 0xc (protocol), with up to three attempts
 * each, then updates the detail button. The setting button writes the same two items from the
 * current selections with basic communication paused, and it sets bResetNeeded only when both
 * writes succeed. Device protocol code 5 is shown at combo index 4 (Modbus Master), which is
 * listed only when ThreadComm.eComm is MASTER.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Galvefen.Comm;
using NetTools;

namespace MideZa
{
    /// <summary>
    /// FormControllerSettingSerial.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FormControllerSettingSerial : UserControl
    {
        /// <summary>
        /// Station number taken from Config when the control is built and passed to every get and
        /// set call.
        /// </summary>
        public int nStation = Config.nStation;
        
        /// <summary>
        /// Combo indices equal positions in these arrays, and the lookups below translate device
        /// values into those indices.
        /// </summary>
        internal static readonly int[] szBaudForm = { 110, 300, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400, 460800, 921600};
        static readonly int[] szDataBitForm = { 8, 7 };
        static readonly int[] szStopBitForm = { 1, 2 };
        /// <summary>
        /// The parity index is exchanged with the device unchanged: 0 NONE, 1 EVEN, 2 ODD.
        /// </summary>
        static readonly string[] szParityForm = { "NONE", "EVEN", "ODD"};
        static readonly string[] szProtocolForm = { "AOB Auto", "AOB ASCII", "AOB Binary", "Modbus RTU", "Modbus Master"};

        public FormControllerSettingSerial()
        {
            InitializeComponent();

            System.Collections.Generic.List<string> strData = new System.Collections.Generic.List<string>();

            for (int i = 0; i < szBaudForm.Length; i++)
                strData.Add(szBaudForm[i].ToString());
            comboBoxBaud.ItemsSource = strData;

            strData = new System.Collections.Generic.List<string>();
            for (int i = 0; i < szDataBitForm.Length; i++)
                strData.Add(szDataBitForm[i].ToString());
            comboBoxDataBit.ItemsSource = strData;

            strData = new System.Collections.Generic.List<string>();
            for (int i = 0; i < szStopBitForm.Length; i++)
                strData.Add(szStopBitForm[i].ToString());
            comboBoxStopBit.ItemsSource = strData;

            strData = new System.Collections.Generic.List<string>();
            for (int i = 0; i < szParityForm.Length; i++)
                strData.Add(szParityForm[i]);
            comboBoxParity.ItemsSource = strData;

            strData = new System.Collections.Generic.List<string>();
            // The last entry is added only in master mode; otherwise the list has four entries and
            // index 4 does not exist.
            for (int i = 0; i < szProtocolForm.Length; i++)
            {
                // Modbus Master is listed only in master mode
                if ((i == szProtocolForm.Length - 1) && (ThreadComm.eComm != EnumComm.MASTER))
                {
                }
                else
                    strData.Add(szProtocolForm[i]);
            }
            comboBoxProtocol.ItemsSource = strData;
        }

        /// <summary>
        /// Linear search that returns 0 for an unlisted value, so an unknown baud shows as 110; the
        /// data-bit and stop-bit lookups behave the same way.
        /// </summary>
        private int GetBaudSelectedIndex(int nValue)
        {
            for (int i = 0; i < szBaudForm.Length; i++)
            {
                if (szBaudForm[i] == nValue)
                    return i;
            }
            return 0;
        }

        private int GetDataBitSelectedIndex(int nValue)
        {
            for (int i = 0; i < szDataBitForm.Length; i++)
            {
                if (szDataBitForm[i] == nValue)
                    return i;
            }
            return 0;
        }

        private int GetStopBitSelectedIndex(int nValue)
        {
            for (int i = 0; i < szStopBitForm.Length; i++)
            {
                if (szStopBitForm[i] == nValue)
                    return i;
            }
            return 0;
        }

        public bool Init()
        {
            EnumProtocolReturnCode  enumProtocolReturnCode;
            bool    bResult = false;
            int     nValue;

            for (int i = 0; i < 3; i++)
            {
                enumProtocolReturnCode = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 0xb);
                if (enumProtocolReturnCode == EnumProtocolReturnCode.SUCCESS && App.MainModel.myProtocol.ReturnData != null)
                {
                    Byte[]  szReturnData = (Byte[])App.MainModel.myProtocol.ReturnData;

                    // Baud arrives as four big-endian bytes: 0x00, 0x01, 0xC2, 0x00 gives 115200.
                    nValue = (((int)szReturnData[0]) << 24) + (((int)szReturnData[1]) << 16) + (((int)szReturnData[2]) << 8) + ((int)szReturnData[3]);
                    comboBoxBaud.SelectedIndex = GetBaudSelectedIndex(nValue);
                    // The parity byte is used directly as an index, while data and stop bits are
                    // looked up by value, for example 7 data bits selecting index 1.
                    comboBoxParity.SelectedIndex = (int)szReturnData[4];
                    comboBoxDataBit.SelectedIndex = GetDataBitSelectedIndex((int)szReturnData[5]);
                    comboBoxStopBit.SelectedIndex = GetStopBitSelectedIndex((int)szReturnData[6]);
                    bResult = true;
                    break;
                }
            }

            if (bResult == false)
                return false;
            bResult = false;

            for (int i = 0; i < 3; i++)
            {
                enumProtocolReturnCode = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 0xc);
                if (enumProtocolReturnCode == EnumProtocolReturnCode.SUCCESS && App.MainModel.myProtocol.ReturnData != null)
                {
                    Byte[]  szReturnData = (Byte[])App.MainModel.myProtocol.ReturnData;

                    // Code is big-endian; only code 5 is remapped, to index 4, and other codes
                    // select the same index.
                    nValue = szReturnData[0] * 256 + szReturnData[1];
                    //	Config 5번은 MODBUS Master, Studio에서는 5번을 사용하지 않기 때문에 4번에 MODBUS Master 표시
                    if (nValue == 5)
                        nValue = 4;
                    comboBoxProtocol.SelectedIndex = nValue;

                    bResult = true;
                    break;
                }
            }

            if (bResult == false)
                return false;
            bResult = false;

            // Refreshes the detail button once Init has set the protocol selection.
            SetWindowStatus();

            return true;
        }

        private void buttonSetting_Click(object sender, RoutedEventArgs e)
        {
            if (App.MainModel.IsPortReady() == false) return;

            EnumProtocolReturnCode  enumProtocolReturnCode;
            uint    nValue;
            byte[]  szData = new byte[8];

            // Builds the same eight-byte layout that Init reads, with byte 7 always zero.
            nValue = (uint)szBaudForm[comboBoxBaud.SelectedIndex];
            szData[0] = (byte)((nValue >> 24) & 0xff);
            szData[1] = (byte)((nValue >> 16) & 0xff);
            szData[2] = (byte)((nValue >> 8) & 0xff);
            szData[3] = (byte)(nValue & 0xff);
            szData[4] = (byte)(comboBoxParity.SelectedIndex);
            szData[5] = (byte)(szDataBitForm[comboBoxDataBit.SelectedIndex]);
            szData[6] = (byte)(szStopBitForm[comboBoxStopBit.SelectedIndex]);
            szData[7] = 0;
            App.MainModel.threadComm.PauseBasicComm(true);

            // Items 11 and 12 are the same items 0xb and 0xc that Init reads.
            enumProtocolReturnCode = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 11, 8, szData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumProtocolReturnCode != EnumProtocolReturnCode.SUCCESS)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            //	Config 5번은 MODBUS Master, Studio에서는 5번을 사용하지 않기 때문에 4번에 MODBUS Master 값 설정
            nValue = (uint)comboBoxProtocol.SelectedIndex;
            // Reverses Init's mapping: index 4 is sent as code 5, and index 3 is sent as 3.
            if (nValue == 4) nValue = 5;
            szData[0] = (byte)((nValue >> 8) & 0xff);
            szData[1] = (byte)(nValue & 0xff);
            App.MainModel.threadComm.PauseBasicComm(true);
            enumProtocolReturnCode = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 12, 2, szData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumProtocolReturnCode != EnumProtocolReturnCode.SUCCESS)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }
            App.MainModel.bResetNeeded = true;
        }

        /// <summary>
        /// The dialog is shown only when its bFail flag is false after construction; otherwise it
        /// is closed without being shown.
        /// </summary>
        private void ButtonDetailProtocol_Click(object sender, RoutedEventArgs e)
        {
            DlgModbusMaster Dlg = new DlgModbusMaster(App.MainModel.MainWindow);

            if( Dlg.bFail == false)
                Dlg.ShowDialog();
            else
                Dlg.Close();
        }

        private void ComboBoxProtocol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetWindowStatus();    
        }

        /// <summary>
        /// The detail button is visible only for index 4 (Modbus Master); Hidden keeps its layout
        /// space.
        /// </summary>
        private void SetWindowStatus()
        {
            if( comboBoxProtocol.SelectedIndex == 4)
            {
                buttonDetailProtocol.Visibility = Visibility.Visible;
            }
            else
                buttonDetailProtocol.Visibility = Visibility.Hidden;
        }
    }
}
