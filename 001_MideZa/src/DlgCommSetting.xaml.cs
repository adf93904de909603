/*
 * Fills the controls from Config when the dialog opens and, on OK, checks every field and writes
 * the values back into Config. The kind box decides which group can be edited. Validation covers
 * the serial fields, the TCP fields and the station whichever kind is chosen, so all five must
 * hold valid values before anything is stored. Cancel, Escape or a refused entry leave Config as
 * it was.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Input;

namespace MideZa
{
    /// <summary>
    /// Communication settings: how the program reaches the controller (a serial port and its
    /// speed, or a TCP address and port) and the controller's station number. OK stores them in
    /// Config; the caller saves them and reconnects.
    /// </summary>
    public partial class DlgCommSetting : Window
    {
        public DlgCommSetting(Window parent)
        {
            InitializeComponent();

            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Title = Resource.CommSetting;
            labelCommKind.Content = Resource.CommKind;
            groupBoxSerial.Header = Resource.SerialComm;
            groupBoxTcp.Header = Resource.TcpComm;
            labelComPort.Content = Resource.Port;
            labelBaud.Content = Resource.CommSpeed;
            labelIP.Content = Resource.IPAddress;
            labelTcpPort.Content = Resource.Port;
            labelStation.Content = Resource.Station;

            // Item 0 is DEVICE_TYPE_SERIAL and item 1 DEVICE_TYPE_LAN.
            comboBoxCommKind.ItemsSource = new string[] { Resource.SerialComm, Resource.TcpComm };
            // Any device type other than DEVICE_TYPE_LAN shows as serial, item 0.
            comboBoxCommKind.SelectedIndex = Config.nDeviceType == Config.DEVICE_TYPE_LAN ? 1 : 0;

            // The ports this PC has, then the ports and addresses used before (newest first).
            List<string> ports = new List<string>(SerialPort.GetPortNames());
            // Ports from the backup list that this PC does not report now are still offered. Empty
            // entries and ports already listed are skipped.
            foreach (string s in Config.commPorts)
                if (!string.IsNullOrEmpty(s) && !ports.Contains(s))
                    ports.Add(s);
            comboBoxComPort.ItemsSource = ports;
            comboBoxComPort.Text = Config.sComPort;

            List<string> bauds = new List<string>();
            // Speeds come from FormControllerSettingSerial.szBaudForm and are listed as text, so
            // that Text below can match one of them.
            foreach (int n in FormControllerSettingSerial.szBaudForm)
                bauds.Add(n.ToString());
            comboBoxBaud.ItemsSource = bauds;
            comboBoxBaud.Text = Config.nComBaud.ToString();

            List<string> addresses = new List<string>();
            foreach (string s in Config.ipAddresses)
                if (!string.IsNullOrEmpty(s))
                    addresses.Add(s);
            comboBoxIP.ItemsSource = addresses;
            comboBoxIP.Text = Config.sTcpIP;
            textBoxTcpPort.Text = Config.nTcpPort.ToString();
            textBoxStation.Text = Config.nStation.ToString();

            // PreviewKeyDown sees Escape before the focused control does. Close without a
            // DialogResult makes ShowDialog return false.
            PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
        }

        void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }

        private void comboBoxCommKind_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Index 0 enables only the serial group and index 1 only the TCP group.
            groupBoxSerial.IsEnabled = comboBoxCommKind.SelectedIndex == 0;
            groupBoxTcp.IsEnabled = comboBoxCommKind.SelectedIndex == 1;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            int nBaud, nTcpPort, nStation;
            string strComPort = comboBoxComPort.Text.Trim();
            string strIP = comboBoxIP.Text.Trim();
            // Accepted values are a baud above 0, a TCP port from 1 to 65535, a station from 0 to
            // 255, and a port name and address that are not empty once trimmed. For example, a
            // station of 256 or a TCP port of 0 shows the message and stores nothing.
            if (!int.TryParse(comboBoxBaud.Text, out nBaud) || nBaud <= 0
                || !int.TryParse(textBoxTcpPort.Text, out nTcpPort) || nTcpPort <= 0 || nTcpPort > 65535
                || !int.TryParse(textBoxStation.Text, out nStation) || nStation < 0 || nStation > 255
                || strComPort == "" || strIP == "")
            {
                MessageBox.Show(Resource.InputExceedMessage, "MideZa");
                return;
            }

            Config.nDeviceType = comboBoxCommKind.SelectedIndex == 1 ? Config.DEVICE_TYPE_LAN : Config.DEVICE_TYPE_SERIAL;
            Config.sComPort = strComPort;
            Config.nComBaud = nBaud;
            Config.sTcpIP = strIP;
            Config.nTcpPort = nTcpPort;
            Config.nStation = nStation;
            // Both backup lists take the entered values, even the ones for the kind not chosen.
            Config.SetBackupCommPort(strComPort);
            Config.SetBackupIpAddress(strIP);
            // Setting DialogResult closes the dialog, and ShowDialog returns true to the caller,
            // which saves the values and reconnects.
            DialogResult = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
