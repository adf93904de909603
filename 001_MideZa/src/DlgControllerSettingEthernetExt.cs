/*
 * Shows and applies the controller's extended LAN settings: the MAC address, a use-LAN flag with a
 * setting port, and a maximum TCP connection count. The constructor fills the controls from its
 * arguments. The OK handler reads the controls back into the public fields and then sends three
 * SystemSetConfiguration requests for the station in Config.nStation, pausing basic communication
 * around each one. If a request does not return OK, an error is shown, the dialog stays open and
 * no later request is sent. Only when all three succeed is a reset flagged on the main model and
 * the dialog closed with true.
 */
using System.Collections.Generic;
using System.Windows;
using Galvefen.Comm;
using NetTools;

namespace MideZa
{
    public partial class DlgControllerSettingEthernetExt : System.Windows.Window
    {
        public bool bUseLANSetting = false;
        public int nSettingPort = 7516;
        /// <summary>
        /// This is the same array the caller passed, so OK writes the edited texts into the
        /// caller's array; it needs at least six entries.
        /// </summary>
        public string[] pMacAddr;
        public int nMaxTcpConnection = 2;
        public DlgControllerSettingEthernetExt(Window parent, bool bUseLANSetting, int nSettingPort,
            string[] pMacAddr, int nMaxTcpConnection)
        {
            InitializeComponent();
            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Extended settings for LAN. 
            this.bUseLANSetting = bUseLANSetting;
            this.nSettingPort = nSettingPort;
            checkBoxUseLANSetting.IsChecked = this.bUseLANSetting;
            textBoxSettingPort.Text = this.nSettingPort.ToString();
            textBoxMac0.Text = pMacAddr[0];
            textBoxMac1.Text = pMacAddr[1];
            textBoxMac2.Text = pMacAddr[2];
            textBoxMac3.Text = pMacAddr[3];
            textBoxMac4.Text = pMacAddr[4];
            textBoxMac5.Text = pMacAddr[5];
            this.pMacAddr = pMacAddr;
            this.nMaxTcpConnection = nMaxTcpConnection;
            List<string> aMaxConnections = new List<string>();
            // The items are the strings 0 to 2, plus 3 only on WIFI, so each item's index equals
            // its connection count.
            for (int i=0;i<3;i++) aMaxConnections.Add(i.ToString());
            if (ThreadComm.eComm == EnumComm.WIFI) aMaxConnections.Add("3");
            comboBoxMaxConnections.ItemsSource = aMaxConnections;
            // Selecting by index relies on that equality; a count of 3 when not on WIFI has no
            // matching item.
            comboBoxMaxConnections.SelectedIndex = nMaxTcpConnection;
        }

        #region Ethernet IP address
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            bUseLANSetting = (checkBoxUseLANSetting.IsChecked == true ? true : false);
            nSettingPort = CommonLib.Number.StringToInt(textBoxSettingPort.Text);
            // The texts are stored in pMacAddr before any request is sent, so they stay there even
            // if a send below fails.
            pMacAddr[0] = textBoxMac0.Text;
            pMacAddr[1] = textBoxMac1.Text;
            pMacAddr[2] = textBoxMac2.Text;
            pMacAddr[3] = textBoxMac3.Text;
            pMacAddr[4] = textBoxMac4.Text;
            pMacAddr[5] = textBoxMac5.Text;
            // With no selection, the count given to the constructor is kept.
            if (comboBoxMaxConnections.SelectedIndex >= 0)
                nMaxTcpConnection = ConvertTool.ToInt32(comboBoxMaxConnections.SelectedIndex);

            // Setting MAC address
            int idxStation = Config.nStation;
            // ba is reused for all three requests; the third argument of each call gives how many
            // leading bytes are filled: 6, then 4, then 1.
            byte[] ba = new byte[6];
            CommaBlockString cbs = new CommaBlockString();
            for (int i=0;i<6;i++)
            {
                // Each MAC text is loaded into the single CommaBlockString and read back as one
                // byte into ba[i].
                cbs.Set(pMacAddr[i]);
                cbs.GetHexBYTE(ref ba[i]);
            }

            // Setting MAC address
            App.MainModel.threadComm.PauseBasicComm(true);
            EnumProtocolReturnCode ret = App.MainModel.myProtocol.SystemSetConfiguration(idxStation, 5, 6, ba);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (ret != EnumProtocolReturnCode.OK)
            {
                System.Windows.MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            // Setting Use LAN setting.
            ba[0] = (byte)(bUseLANSetting ? 1 : 0);
            // The port is split high byte first; for example, 7516 gives 7516 / 256 = 29 (0x1D) as
            // the high byte and 7516 % 256 = 92 (0x5C) as the low byte.
            int nVal1 = nSettingPort / 0x100;
            int nVal2 = nSettingPort % 0x100;
            ba[1] = (byte)nVal1; // high byte
            ba[2] = (byte)nVal2; // low byte
            ba[3] = 0;// reserved
            App.MainModel.threadComm.PauseBasicComm(true);
            ret = App.MainModel.myProtocol.SystemSetConfiguration(idxStation, 17, 4, ba);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (ret != EnumProtocolReturnCode.OK)
            {
                System.Windows.MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }

            // Max TCP connection
            ba[0] = (byte)nMaxTcpConnection;
            App.MainModel.threadComm.PauseBasicComm(true);
            ret = App.MainModel.myProtocol.SystemSetConfiguration(idxStation, 18, 1, ba);
            App.MainModel.threadComm.PauseBasicComm(false);
            if (ret != EnumProtocolReturnCode.OK)
            {
                System.Windows.MessageBox.Show(Resource.SettingErrorMessage);
                return;
            }
            // Reached only after all three requests returned OK.
            App.MainModel.bResetNeeded = true;
            DialogResult = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) 
        {
            DialogResult = false;
        }
        #endregion

    }
}
