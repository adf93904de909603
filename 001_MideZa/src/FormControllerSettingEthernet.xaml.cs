/*
 * Reads and writes a controller's Ethernet settings through App.MainModel.myProtocol. Init reads
 * configuration items 0x1–0x6, 0x11 and 0x12 in that order, with up to three attempts each. It
 * fills the address text boxes, the protocol combo box and the in-memory advanced fields, and it
 * returns false at the first item that never succeeds. The setting button writes items 0x1, 0x2,
 * 0x3, 0x4 and 0x6 back in order, with basic communication paused around each write. It stops with
 * an error message at the first failed write. The advanced button lets a dialog edit the in-memory
 * fields that Init filled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Galvefen.Comm;

namespace MideZa
{
    /// <summary>
    /// FormControllerSettingEthernet.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FormControllerSettingEthernet : UserControl
    {
        /// <summary>
        /// Station number taken from Config when the control is built and passed to every get and
        /// set call below.
        /// </summary>
        public int nStation = Config.nStation;

        /// <summary>
        /// The array index is the protocol code exchanged with the device; the combo box shows this
        /// list without index 3, so combo index and code differ by one from code 4 upward.
        /// </summary>
        public static readonly string[] szProtocolForm = { "AOB Auto", "AOB ASCII", "AOB Binary", "Modbus RTU", "Modbus TCP"};

        /// <summary>
        /// Advanced values are kept only in memory. Init fills them from items 0x11, 0x12 and 0x5,
        /// and the advanced dialog edits them. These initial values stand until Init reads the
        /// device.
        /// </summary>
        bool    bUseLANSetting = false;
        int     nSettingPort = 7516;
        int     nMaxTcpConnection = 2;
        /// <summary>
        /// Holds six two-digit uppercase hex strings, one per MAC byte; for example, byte 10
        /// becomes "0A".
        /// </summary>
        string[]pMacAddr = new string[6];

        public FormControllerSettingEthernet()
        {
            InitializeComponent();

            //	Modbus RTU is not offered on Ethernet
            System.Collections.Generic.List<string> strData = new System.Collections.Generic.List<string>();
            // Builds a four-entry list in which combo indices 0, 1 and 2 match codes 0, 1 and 2,
            // and combo index 3 stands for code 4.
            for (int i = 0; i < szProtocolForm.Length; i++)
            {
                if (i == 3)// skip Modbus RTU
                {
                }
                else
                    strData.Add(szProtocolForm[i]);
            }
            comboBoxProtocol.ItemsSource = strData;
        }

        /// <summary>
        /// Returns true only when all eight reads succeed; on an early false, the boxes filled by
        /// earlier items keep their new values.
        /// </summary>
        public bool Init()
        {
            EnumProtocolReturnCode  enumProtocolReturnCode;
            bool    bResult = false;

            // A read counts only when it returns SUCCESS and ReturnData is non-null; ReturnData is
            // then cast to a byte array, so each reply is expected in that form.
            for (int i = 0; i < 3; i++)
            {
                enumProtocolReturnCode = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 0x1);
                if (enumProtocolReturnCode == EnumProtocolReturnCode.SUCCESS && App.MainModel.myProtocol.ReturnData != null)
                {
                    Byte[]  szReturnData = (Byte[])App.MainModel.myProtocol.ReturnData;

                    // Each of the first four bytes is shown as one decimal octet; for example,
                    // bytes 192, 168, 0, 10 fill the four boxes with those numbers.
                    textBoxIP0.Text = ((int)szReturnData[0]).ToString();
                    textBoxIP1.Text = ((int)szReturnData[1]).ToString();
                    textBoxIP2.Text = ((int)szReturnData[2]).ToString();
                    textBoxIP3.Text = ((int)szReturnData[3]).ToString();
                    bResult = true;
                    break;
                }
            }

            if (bResult == false)
                return false;
            // Cleared so that the next item's loop has to succeed on its own before Init
            // continues.
            bResult = false;

            for (int i = 0; i < 3; i++)
            {
                enumProtocolReturnCode = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 0x2);
                if (enumProtocolReturnCode == EnumProtocolReturnCode.SUCCESS && App.MainModel.myProtocol.ReturnData != null)
                {
                    Byte[]  szReturnData = (Byte[])App.MainModel.myProtocol.ReturnData;

                    textBoxMask0.Text = ((int)szReturnData[0]).ToString();
                    textBoxMask1.Text = ((int)szReturnData[1]).ToString();
                    textBoxMask2.Text = ((int)szReturnData[2]).ToString();
                    textBoxMask3.Text = ((int)szReturnData[3]).ToString();
                    bResult = true;
                    break;
                }
            }

            if (bResult == false)
                return false;
            bResult = false;

            for (int i = 0; i < 3; i++)
            {
                enumProtocolReturnCode = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 0x3);
                if (enumProtocolReturnCode == EnumProtocolReturnCode.SUCCESS && App.MainModel.myProtocol.ReturnData != null)
                {
                    Byte[]  szReturnData = (Byte[])App.MainModel.myProtocol.ReturnData;

                    textBoxGateway0.Text = ((int)szReturnData[0]).ToString();
                    textBoxGateway1.Text = ((int)szReturnData[1]).ToString();
                    textBoxGateway2.Text = ((int)szReturnData[2]).ToString();
                    textBoxGateway3.Text = ((int)szReturnData[3]).ToString();
                    bResult = true;
                    break;
                }
            }

            if (bResult == false)
                return false;
            bResult = false;

            for (int i = 0; i < 3; i++)
            {
                enumProtocolReturnCode = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 0x4);
                if (enumProtocolReturnCode == EnumProtocolReturnCode.SUCCESS && App.MainModel.myProtocol.ReturnData != null)
                {
                    Byte[]  szReturnData = (Byte[])App.MainModel.myProtocol.ReturnData;

                    // The port arrives as two big-endian bytes: 0x1D, 0x5C gives 29*256 + 92 =
                    // 7516.
                    textBoxTcpPort.Text = ((int)(szReturnData[0]*256 + szReturnData[1])).ToString();
                    bResult = true;
                    break;
                }
            }

            if (bResult == false)
                return false;
            bResult = false;

            for (int i = 0; i < 3; i++)
            {
                enumProtocolReturnCode = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 0x5);
                if (enumProtocolReturnCode == EnumProtocolReturnCode.SUCCESS && App.MainModel.myProtocol.ReturnData != null)
                {
                    Byte[]  szReturnData = (Byte[])App.MainModel.myProtocol.ReturnData;

                    for (int j = 0; j < 6; j++)
                        pMacAddr[j] = (szReturnData[j]).ToString("X02");
                    bResult = true;
                    break;
                }
            }

            if (bResult == false)
                return false;
            bResult = false;

            for (int i = 0; i < 3; i++)
            {
                enumProtocolReturnCode = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 0x6);
                if (enumProtocolReturnCode == EnumProtocolReturnCode.SUCCESS && App.MainModel.myProtocol.ReturnData != null)
                {
                    Byte[]  szReturnData = (Byte[])App.MainModel.myProtocol.ReturnData;
                    // The protocol code is big-endian. Codes 0–2 map straight to combo indices,
                    // and codes above 3 shift down by one; for example, code 4 (Modbus TCP)
                    // selects index 3.
                    int nValue = szReturnData[0] * 256 + szReturnData[1];

                    // Modbus RTU is not listed
                    if (nValue < 3)
                        comboBoxProtocol.SelectedIndex = nValue;
                    else
                        comboBoxProtocol.SelectedIndex = nValue -1;

                    bResult = true;
                    break;
                }
            }

            if (bResult == false)
                return false;
            bResult = false;

            for (int i = 0; i < 3; i++)
            {
                enumProtocolReturnCode = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 0x11);
                if (enumProtocolReturnCode == EnumProtocolReturnCode.SUCCESS && App.MainModel.myProtocol.ReturnData != null)
                {
                    Byte[]  szReturnData = (Byte[])App.MainModel.myProtocol.ReturnData;

                    // LAN setting is on only when byte 0 equals 1, and any other value means off;
                    // bytes 1 and 2 hold the setting port big-endian.
                    bUseLANSetting = (szReturnData[0] == 1 ? true : false);
                    nSettingPort = szReturnData[1]*256 + szReturnData[2];
                    bResult = true;
                    break;
                }
            }

            if (bResult == false)
                return false;
            bResult = false;

            for (int i = 0; i < 3; i++)
            {
                enumProtocolReturnCode = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 0x12);
                if (enumProtocolReturnCode == EnumProtocolReturnCode.SUCCESS && App.MainModel.myProtocol.ReturnData != null)
                {
                    Byte[]  szReturnData = (Byte[])App.MainModel.myProtocol.ReturnData;

                    // An empty reply keeps two connections instead of indexing into an empty
                    // array.
                    if (szReturnData.Length != 0)
                        nMaxTcpConnection = szReturnData[0];
                    else
                        nMaxTcpConnection = 2;
                    bResult = true;
                    break;
                }
            }

            if (bResult == false)
                return false;

            return true;
        }

        /// <summary>
        /// Does nothing unless the port is ready; because writes go in a fixed order and stop at
        /// the first failure, earlier items may already be changed on the device when an error is
        /// shown.
        /// </summary>
        private void ButtonSettingEthernet_Clicked(object sender, RoutedEventArgs e)
        {
            if (App.MainModel.IsPortReady() == false) return;

            EnumProtocolReturnCode  enumProtocolReturnCode;
            // One six-byte buffer is reused for every write, and each call passes a length of 4 or
            // 2 alongside it.
            byte[]  szData = new byte[6];

            szData[0] = NetTools.ConvertTool.ToByte(textBoxIP0.Text);
            szData[1] = NetTools.ConvertTool.ToByte(textBoxIP1.Text);
            szData[2] = NetTools.ConvertTool.ToByte(textBoxIP2.Text);
            szData[3] = NetTools.ConvertTool.ToByte(textBoxIP3.Text);

            // Basic communication is resumed before the result is checked, so the early return on
            // failure never leaves it paused.
            App.MainModel.threadComm.PauseBasicComm(true);
            enumProtocolReturnCode = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 0x1, 4, szData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumProtocolReturnCode != EnumProtocolReturnCode.SUCCESS)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            szData[0] = NetTools.ConvertTool.ToByte(textBoxMask0.Text);
            szData[1] = NetTools.ConvertTool.ToByte(textBoxMask1.Text);
            szData[2] = NetTools.ConvertTool.ToByte(textBoxMask2.Text);
            szData[3] = NetTools.ConvertTool.ToByte(textBoxMask3.Text);
            
            App.MainModel.threadComm.PauseBasicComm(true);
            enumProtocolReturnCode = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 0x2, 4, szData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumProtocolReturnCode != EnumProtocolReturnCode.SUCCESS)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            szData[0] = NetTools.ConvertTool.ToByte(textBoxGateway0.Text);
            szData[1] = NetTools.ConvertTool.ToByte(textBoxGateway1.Text);
            szData[2] = NetTools.ConvertTool.ToByte(textBoxGateway2.Text);
            szData[3] = NetTools.ConvertTool.ToByte(textBoxGateway3.Text);
           
            App.MainModel.threadComm.PauseBasicComm(true);
            enumProtocolReturnCode = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 0x3, 4, szData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumProtocolReturnCode != EnumProtocolReturnCode.SUCCESS)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            int nValue = NetTools.ConvertTool.ToInt32(textBoxTcpPort.Text);
            // Splits the port big-endian, the reverse of Init: 7516 becomes 29 and 92.
            szData[0] = (byte)(nValue / 256);
            szData[1] = (byte)(nValue % 256);
            
            App.MainModel.threadComm.PauseBasicComm(true);
            enumProtocolReturnCode = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 0x4, 2, szData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumProtocolReturnCode != EnumProtocolReturnCode.SUCCESS)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            // Maps the combo index back to a device code: index 3 becomes code 4, so code 3 is
            // never sent from here.
            nValue = comboBoxProtocol.SelectedIndex;

            if (nValue >= 3)
                nValue += 1;
            nValue = NetTools.ConvertTool.ToInt32(nValue);
            szData[0] = (byte)(nValue / 256);
            szData[1] = (byte)(nValue % 256);
            
            App.MainModel.threadComm.PauseBasicComm(true);
            enumProtocolReturnCode = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 0x6, 2, szData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumProtocolReturnCode != EnumProtocolReturnCode.SUCCESS)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }
            
            // Reached only after all five writes succeed.
            App.MainModel.bResetNeeded = true;
        }

        /// <summary>
        /// Asks for confirmation first; Cancel leaves the advanced fields unchanged.
        /// </summary>
        private void ButtonSettingExt_Clicked(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Resource.AskAdvancedSettingMessage, "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                return;

            DlgControllerSettingEthernetExt dlg = new DlgControllerSettingEthernetExt(App.MainModel.MainWindow, bUseLANSetting, nSettingPort, pMacAddr, nMaxTcpConnection);

            // The fields are copied back only when the dialog result is not false; the MAC array
            // is handed over but not reassigned here.
            if (dlg.ShowDialog() == false)
                return;

            bUseLANSetting = dlg.bUseLANSetting;
            nSettingPort = dlg.nSettingPort;
            nMaxTcpConnection = dlg.nMaxTcpConnection;
        }
    }
}
