/*
 * A user control that shows and edits a controller's network and Wi-Fi settings, one numbered
 * configuration item at a time, for station nStation. Init reads items 1–6, 17, 18 and 20 through
 * myProtocol.SystemGetConfiguration into text boxes, combo boxes and private fields. The settings
 * button writes items 1, 2, 3, 4, 6 and 20 back through SystemSetConfiguration, pausing the basic
 * communication of threadComm around each call. The two SSID strings and the advanced values in
 * bUseLANSetting, nSettingPort, nMaxTcpConnection and pMacAddr live in fields shared by Init, the
 * set handler, the advanced dialog and the SSID events.
 */
using Galvefen.Comm;
using NetTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CommonLib;

namespace MideZa
{
    /// <summary>
    /// Interaction logic for FormControllerSettingWifi.xaml
    /// </summary>
    public partial class FormControllerSettingWifi : System.Windows.Controls.UserControl
    {
        private string strNetworkName;
        private string strApName;
        /// <summary>
        /// The position of each name in this array is the crypto mode number that is read from and
        /// written to the device as ComboBoxCrypto.SelectedIndex.
        /// </summary>
        static readonly string[] szCryptoMode = new string[] { "Secure OPEN", "WPA/WPA2 PSK", "WEP OPEN OR SHARED", "WPA/WPA2 Enterprise.IEEE802.1x" };
        /// <summary>
        /// The station number is copied from Config.nStation when the control is created and is
        /// passed to every get and set call.
        /// </summary>
        public int nStation  = Config.nStation;

        public FormControllerSettingWifi()
        {
            InitializeComponent();
			//Combobox setting
            List<string> list = new List<string>();
            // The protocol list copies FormControllerSettingEthernet.szProtocolForm but leaves out
            // the entry at index 3. So list position p stands for device value p when p < 3 and p
            // + 1 otherwise; for example, list index 3 means device value 4.
            int nLoopCount = 0;
            while (true)
            {
                if (nLoopCount >= FormControllerSettingEthernet.szProtocolForm.Count())
                    break;
                if (nLoopCount == 3)
                {
                    nLoopCount++;
                    continue;
                }
                list.Add(FormControllerSettingEthernet.szProtocolForm[nLoopCount]);
                nLoopCount++;
            }
            comboBoxProtocol.ItemsSource = list;
            list = new List<string>() { };
            for (int loop = 0; loop < szCryptoMode.Length; loop++)
            {
                list.Add(szCryptoMode[loop]);
            }
            ComboBoxCrypto.ItemsSource = list;
        }

        /// <summary>
        /// Items are read in a fixed order: 1 IP, 2 mask, 3 gateway, 4 port, 5 MAC, 6 protocol, 17
        /// and 18 advanced TCP, 20 Wi-Fi. Each item gets up to three tries, and a try counts only
        /// if it returns EnumDone with non-null ReturnData. The method returns false at the first
        /// item whose tries all fail, so controls for the items after it keep their old values.
        /// </summary>
        public bool Init()
        {
            EnumProtocolReturnCode enumReturn;
            // IP
            bool bResult = false;
            for (int nLoopCount = 0; nLoopCount < 3; nLoopCount++)
            { 
                enumReturn = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 1);
                if (enumReturn == EnumProtocolReturnCode.EnumDone)
                {
                    if (App.MainModel.myProtocol.ReturnData != null)
                    {
                        byte[] returnData = (byte[])(App.MainModel.myProtocol.ReturnData);
                        // Items 1, 2 and 3 each carry four bytes, one per dotted-decimal octet,
                        // shown in decimal in four boxes.
                        textBoxIP0.Text = returnData[0].ToString();
                        textBoxIP1.Text = returnData[1].ToString();
                        textBoxIP2.Text = returnData[2].ToString();
                        textBoxIP3.Text = returnData[3].ToString();
                        bResult = true;
                        break;
                    }
                }
            }
            if (bResult == false)
                return false;

            // 遮罩
            bResult = false;
            for (int nLoopCount = 0; nLoopCount < 3; nLoopCount++)
            {
                enumReturn = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 2);
                if (enumReturn == EnumProtocolReturnCode.EnumDone)
                {
                    if (App.MainModel.myProtocol.ReturnData != null)
                    {
                        byte[] returnData = (byte[])(App.MainModel.myProtocol.ReturnData);
                        textBoxMask0.Text = returnData[0].ToString();
                        textBoxMask1.Text = returnData[1].ToString();
                        textBoxMask2.Text = returnData[2].ToString();
                        textBoxMask3.Text = returnData[3].ToString();
                        bResult = true;
                        break;
                    }
                }
            }
            if (bResult == false)
                return false;

            // 閘道
            bResult = false;
            for (int nLoopCount = 0; nLoopCount < 3; nLoopCount++)
            {
                enumReturn = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 3);
                if (enumReturn == EnumProtocolReturnCode.EnumDone)
                {
                    if (App.MainModel.myProtocol.ReturnData != null)
                    {
                        byte[] returnData = (byte[])(App.MainModel.myProtocol.ReturnData);
                        textBoxGateway0.Text = returnData[0].ToString();
                        textBoxGateway1.Text = returnData[1].ToString();
                        textBoxGateway2.Text = returnData[2].ToString();
                        textBoxGateway3.Text = returnData[3].ToString();
                        bResult = true;
                        break;
                    }
                }
            }
            if (bResult == false)
                return false;

            // TCP-1 Port
            bResult = false;
            for (int nLoopCount = 0; nLoopCount < 3; nLoopCount++)
            {
                enumReturn = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 4);
                if (enumReturn == EnumProtocolReturnCode.EnumDone)
                {
                    if (App.MainModel.myProtocol.ReturnData != null)
                    {
                        byte[] returnData = (byte[])(App.MainModel.myProtocol.ReturnData);
                        // The two bytes form a big-endian port; for example, 0x1D, 0x5C gives 29 *
                        // 256 + 92 = 7516.
                        textBoxTcpPort1.Text = ((int)(returnData[0] * 256 + returnData[1])).ToString();
                        bResult = true;
                        break;
                    }
                }
            }
            if (bResult == false)
                return false;

            // MAC
            bResult = false;
            for (int nLoopCount = 0; nLoopCount < 3; nLoopCount++)
            {
                enumReturn = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 5);
                if (enumReturn == EnumProtocolReturnCode.EnumDone)
                {
                    if (App.MainModel.myProtocol.ReturnData != null)
                    {
                        byte[] returnData = (byte[])(App.MainModel.myProtocol.ReturnData);
                        for (int nCount = 0; nCount < 6; nCount++)
                            pMacAddr[nCount] = returnData[nCount].ToString("X02");
                        bResult = true;
                        break;
                    }
                }
            }
            if (bResult == false)
                return false;

            // 通訊協定
            bResult = false;
            for (int nLoopCount = 0; nLoopCount < 3; nLoopCount++)
            {
                enumReturn = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 6);
                if (enumReturn == EnumProtocolReturnCode.EnumDone)
                {
                    if (App.MainModel.myProtocol.ReturnData != null)
                    {
                        byte[] returnData = (byte[])(App.MainModel.myProtocol.ReturnData);
                        int nData = returnData[0] * 256 + returnData[1];
                        // This turns the device value back into a list position, matching the gap
                        // left in the constructor: values 0–2 map to themselves and value 4 maps
                        // to index 3.
                        if (nData < 3)
                            comboBoxProtocol.SelectedIndex = nData;
                        else
                            comboBoxProtocol.SelectedIndex = nData - 1;
                        bResult = true;
                        break;
                    }
                }
            }
            if (bResult == false)
                return false;

            // TCP-1 Setting
            bResult = false;
            for (int nLoopCount = 0; nLoopCount < 3; nLoopCount++)
            {
                enumReturn = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 17);
                if (enumReturn == EnumProtocolReturnCode.EnumDone)
                {
                    if (App.MainModel.myProtocol.ReturnData != null)
                    {
                        byte[] returnData = (byte[])(App.MainModel.myProtocol.ReturnData);
                        // Item 17 fills only fields used by the advanced dialog: a LAN flag (byte
                        // 0 equal to 1) and a big-endian port from bytes 1–2.
                        bUseLANSetting = returnData[0] == 1 ? true : false;
                        nSettingPort = (int)(returnData[1] * 256 + returnData[2]);
                        bResult = true;
                        break;
                    }
                }
            }
            if (bResult == false)
            {
                return false;
            }

            // TCP-1 MAX Connection
            bResult = false;
            for (int nLoopCount = 0; nLoopCount < 3; nLoopCount++)
            {
                enumReturn = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 18);
                if (enumReturn == EnumProtocolReturnCode.EnumDone)
                {
                    if (App.MainModel.myProtocol.ReturnData != null)
                    {
                        byte[] returnData = (byte[])(App.MainModel.myProtocol.ReturnData);
                        // An empty item 18 payload still counts as success, with the connection
                        // count set to 2.
                        if (returnData.Length != 0)
                            nMaxTcpConnection = (int)returnData[0];
                        else
                            nMaxTcpConnection = 2;
                        bResult = true;
                        break;
                    }
                }
            }
            if (bResult == false)
            { 
                return false;
            }

            // Wifi
            int nIndex;
            bResult = false;
            for (int nLoopCount = 0; nLoopCount < 3; nLoopCount++)
            {
                enumReturn = App.MainModel.myProtocol.SystemGetConfiguration(nStation, 20);
                if (enumReturn == EnumProtocolReturnCode.EnumDone)
                {
                    if (App.MainModel.myProtocol.ReturnData != null)
                    {
                        nIndex = 0;
                        byte[] returnData = (byte[])(App.MainModel.myProtocol.ReturnData);
                        // Item 20 layout: DHCP byte, AP-mode byte, three 64-byte strings (network
                        // name, AP name, key), a 2-byte crypto mode, then three 2-byte big-endian
                        // ports, 202 bytes in all. A shorter payload still makes the item succeed
                        // but leaves every Wi-Fi control unchanged.
                        if (returnData.Length >= 2 + 64 + 64 + 64 + 2 + 2 + 2 + 2)
                        {
                            CheckBoxDHCP.IsChecked = returnData[nIndex++] == 1 ? true : false;
                            CheckBoxAPMode.IsChecked = returnData[nIndex++] == 1 ? true : false;

                            // String Name
                            byte[] byteName = BytesData.GetData(returnData, nIndex, 64);
                            strNetworkName = BytesData.GetString(byteName);
                            nIndex += 64;

                            // String ApName
                            byteName = BytesData.GetData(returnData, nIndex, 64);
                            strApName = BytesData.GetString(byteName);
                            nIndex += 64;

                            // The SSID box shows one of the two names, chosen by the AP-mode box.
                            // Both names are kept in fields so that the AP-mode click can swap
                            // them without reading again.
                            if (CheckBoxAPMode.IsChecked == true)
                                textBoxSSID.Text = strApName;
                            else
                                textBoxSSID.Text = strNetworkName;
                            // String KeyCode
                            byteName = BytesData.GetData(returnData, nIndex, 64);
                            PasswordBox.Password = BytesData.GetString(byteName);
                            nIndex += 64;

                            // crypto mode
                            ComboBoxCrypto.SelectedIndex = returnData[nIndex] * 256 + returnData[nIndex + 1];
                            nIndex += 2;

                            // TCP2 Port
                            textBoxTcpPort1.Text = string.Format("{0}", returnData[nIndex] * 256 + returnData[nIndex + 1]);
                            nIndex += 2;
                            textBoxTcpPort2.Text = string.Format("{0}", returnData[nIndex] * 256 + returnData[nIndex + 1]);
                            nIndex += 2;
                            textBoxTcpPort3.Text = string.Format("{0}", returnData[nIndex] * 256 + returnData[nIndex + 1]);
                            nIndex += 2;

                        }
                        bResult = true;
                        break;
                    }
                }
            }
            if (bResult == false)
                return false;

            return true;
        }

        /// <summary>
        /// The handler does nothing while the port is not ready. Each item is sent with basic
        /// communication paused and then resumed. The first failure shows an error message and
        /// stops, so items already sent stay written on the device. Only when every write succeeds
        /// is bResetNeeded set on the model.
        /// </summary>
        private void ButtonSettingWifi_Clicked(object sender, RoutedEventArgs e)
        {
            if (App.MainModel.IsPortReady() == false)
                return;

            EnumProtocolReturnCode enumReturn;
            // One 256-byte buffer is reused for every item. Each call sends only its length
            // argument's worth of leading bytes, so leftover bytes from an earlier item do not
            // matter.
            byte[] byteData = new byte[256];

            // IP setting
            byteData[0] = ConvertTool.ToByte(textBoxIP0.Text);
            byteData[1] = ConvertTool.ToByte(textBoxIP1.Text);
            byteData[2] = ConvertTool.ToByte(textBoxIP2.Text);
            byteData[3] = ConvertTool.ToByte(textBoxIP3.Text);
            App.MainModel.threadComm.PauseBasicComm(true);
            enumReturn = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 1, 4, byteData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumReturn != EnumProtocolReturnCode.EnumDone)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            byteData[0] = ConvertTool.ToByte(textBoxMask0.Text);
            byteData[1] = ConvertTool.ToByte(textBoxMask1.Text);
            byteData[2] = ConvertTool.ToByte(textBoxMask2.Text);
            byteData[3] = ConvertTool.ToByte(textBoxMask3.Text);
            App.MainModel.threadComm.PauseBasicComm(true);
            enumReturn = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 2, 4, byteData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumReturn != EnumProtocolReturnCode.EnumDone)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            byteData[0] = ConvertTool.ToByte(textBoxGateway0.Text);
            byteData[1] = ConvertTool.ToByte(textBoxGateway1.Text);
            byteData[2] = ConvertTool.ToByte(textBoxGateway2.Text);
            byteData[3] = ConvertTool.ToByte(textBoxGateway3.Text);
            App.MainModel.threadComm.PauseBasicComm(true);
            enumReturn = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 3, 4, byteData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumReturn != EnumProtocolReturnCode.EnumDone)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            int nPort = ConvertTool.ToInt32(textBoxTcpPort1.Text);
            // The port is split big-endian, the inverse of Init; for example, 7516 gives 29 and
            // 92.
            byteData[0] = (byte)(nPort / 256);
            byteData[1] = (byte)(nPort % 256);
            App.MainModel.threadComm.PauseBasicComm(true);
            enumReturn = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 4, 2, byteData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumReturn != EnumProtocolReturnCode.EnumDone)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            int nSelectIndex = comboBoxProtocol.SelectedIndex;
            // This is the inverse of the mapping in Init: list index 3 or higher is shifted up by
            // one to skip device value 3, so index 3 is sent as 4.
            if (nSelectIndex >= 3)
                nSelectIndex++;
            int nProtoolIndex = ConvertTool.ToInt32(nSelectIndex);
            byteData[0] = (byte)(nProtoolIndex / 256);
            byteData[1] = (byte)(nProtoolIndex % 256);
            App.MainModel.threadComm.PauseBasicComm(true);
            enumReturn = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 6, 2, byteData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumReturn != EnumProtocolReturnCode.EnumDone)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            // TCP Setting
            int nIndex = 0;
            byteData[nIndex++] = CheckBoxDHCP.IsChecked == true ? (byte)1 : (byte)0;
            byteData[nIndex++] = CheckBoxAPMode.IsChecked == true ? (byte)1 : (byte)0;
            // The two SSID strings come from the fields, not straight from the text box. The
            // key-up handler keeps them in step with the box, so the name that is not shown is
            // sent unchanged.
            byte[] byteName = BytesData.Get(strNetworkName, 64);
            BytesData.SetData(byteData, byteName, ref nIndex, 0);
            byteName = BytesData.Get(strApName, 64);
            BytesData.SetData(byteData, byteName, ref nIndex, 0);
            byteName = BytesData.Get(PasswordBox.Password, 64);
            BytesData.SetData(byteData, byteName, ref nIndex, 0);

            int nCryptoMode = ComboBoxCrypto.SelectedIndex;
            nCryptoMode = ConvertTool.ToInt32(nCryptoMode);
            byteData[nIndex++] = (byte)(nCryptoMode / 256);
            byteData[nIndex++] = (byte)(nCryptoMode % 256);

            int _nPort = Number.StringToInt(textBoxTcpPort1.Text);
            _nPort = ConvertTool.ToInt32(_nPort);
            byteData[nIndex++] = (byte)(_nPort / 256);
            byteData[nIndex++] = (byte)(_nPort % 256);
            _nPort = Number.StringToInt(textBoxTcpPort2.Text);
            _nPort = ConvertTool.ToInt32(_nPort);
            byteData[nIndex++] = (byte)(_nPort / 256);
            byteData[nIndex++] = (byte)(_nPort % 256);
            _nPort = Number.StringToInt(textBoxTcpPort3.Text);
            _nPort = ConvertTool.ToInt32(_nPort);
            byteData[nIndex++] = (byte)(_nPort / 256);
            byteData[nIndex++] = (byte)(_nPort % 256);

            App.MainModel.threadComm.PauseBasicComm(true);
            enumReturn = App.MainModel.myProtocol.SystemSetConfiguration(nStation, 20, nIndex, byteData);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (enumReturn != EnumProtocolReturnCode.EnumDone)
            {
                MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            App.MainModel.bResetNeeded = true;
        }

        /// <summary>
        /// These fields hold the advanced values from items 17, 18 and 5. They keep the defaults
        /// 7516 and 2 until Init reads the device, and they are exchanged with the advanced dialog.
        /// </summary>
        bool bUseLANSetting = false;
        int nSettingPort = 7516;
        int nMaxTcpConnection = 2;
        string[] pMacAddr = new string[6];
        /// <summary>
        /// The user confirms first through an OK/Cancel box. The current values go into
        /// DlgControllerSettingEthernetExt, and only the LAN flag, port and connection count are
        /// copied back, unless ShowDialog returns false. The set handler does not send these
        /// values.
        /// </summary>
        private void ButtonSettingExt_Clicked(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(Resource.AskAdvancedSettingMessage, "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                return;
            var window = new DlgControllerSettingEthernetExt(
                App.MainModel.MainWindow, bUseLANSetting, nSettingPort, pMacAddr, nMaxTcpConnection);
            var result = window.ShowDialog();
            if (result == false)
                return;

            bUseLANSetting = window.bUseLANSetting;
            nSettingPort = window.nSettingPort;
            nMaxTcpConnection = window.nMaxTcpConnection;
        }

        private void CheckBoxAPMode_Click(object sender, RoutedEventArgs e)
        {
            // Toggling AP mode only switches which stored name is shown. Both names stay in their
            // fields.
            if (CheckBoxAPMode.IsChecked == true)
                textBoxSSID.Text = strApName;
            else
                textBoxSSID.Text = strNetworkName;
        }

        private void TextBoxSSID_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release copies the box into the name field for the current mode, so a later
            // AP-mode toggle or the set button uses the edited text.
            if (CheckBoxAPMode.IsChecked == true)
                strApName = textBoxSSID.Text;
            else
                strNetworkName = textBoxSSID.Text;
        }
    }
}
