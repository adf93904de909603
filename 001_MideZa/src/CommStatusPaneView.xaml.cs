/*
 * Status pane that polls the communication thread object held by App.MainModel every 100 ms. It
 * copies the uptime, connection text, message, CPU status, model name and firmware fields into
 * labels. A DispatcherTimer runs the polling on the UI thread, so the labels can be set directly.
 * TimerDisplay reads the shared threadComm state, and GetCommInfo builds the connection text from
 * Config. Clicking the CPU status label hands off to the main model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Windows.Threading;


namespace MideZa
{
    /// <summary>
    /// Interaction logic for CommStatusPaneView.xaml
    /// </summary>
    public partial class CommStatusPaneView : System.Windows.Controls.UserControl
    {
        public DispatcherTimer Timer  = new DispatcherTimer();

        public CommStatusPaneView()
        {
            this.InitializeComponent();

            Timer.Interval = TimeSpan.FromMilliseconds(100);
            Timer.Tick += new EventHandler(Timer_Tick);
            Timer.Start();

        }

        /// <summary>
        /// Direct cast: it throws InvalidCastException if DataContext holds another type, and a
        /// null DataContext yields null.
        /// </summary>
        private CommStatusPaneViewModel ViewModel
        {
            get { return (CommStatusPaneViewModel)this.DataContext; }
        }

        /// <summary>
        /// Stopping and restarting around the refresh restarts the 100 ms interval, so the next
        /// tick is counted from the end of this refresh.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            Timer.Stop();
            TimerDisplay();
            Timer.Start();

        }

        private void TimerDisplay()
        {
            // Nothing is refreshed until the main model has created its communication thread
            // object.
            if (App.MainModel.threadComm == null)
                return;

            string strUptime = App.MainModel.threadComm.nSystemUptime.ToString();

            if (labelUptime.Content.ToString() != strUptime)
            {
                // nSystemUptime is in milliseconds and is split into days, hours, minutes, seconds
                // and milliseconds. For example, 90061001 gives "1 01:01:01.001".
                labelUptime.Content = string.Format("{0} {1:00}:{2:00}:{3:00}.{4:000}"
                    , App.MainModel.threadComm.nSystemUptime / (24 * 60 * 60 * 1000),
                      App.MainModel.threadComm.nSystemUptime / (60 * 60 * 1000) % 24,
                      App.MainModel.threadComm.nSystemUptime / (60 * 1000) % 60,
                      App.MainModel.threadComm.nSystemUptime / (1000) % 60,
                      App.MainModel.threadComm.nSystemUptime % 1000);

                
            }            

            string strCommInfo = GetCommInfo();

            // Each label is written only when its text differs, so unchanged values are not
            // reassigned on every tick.
            if (labelCommInfo.Content.ToString() != strCommInfo)
            {
                labelCommInfo.Content = strCommInfo;
            }
            
            if (labelCommMessage.Content.ToString() != App.MainModel.threadComm.sCommMessage)
            {
                labelCommMessage.Content = App.MainModel.threadComm.sCommMessage;
            }

            if (labelCpuStatus.Content.ToString() != App.MainModel.threadComm.strCpuStatus)
            {
                labelCpuStatus.Content = App.MainModel.threadComm.strCpuStatus;
            }

            if (labelModelName.Content.ToString() != App.MainModel.threadComm.sModeleName)
            {
                labelModelName.Content = App.MainModel.threadComm.sModeleName;
            }

            // The firmware version is read from a static member of ThreadComm, not from the
            // threadComm instance.
            if (labelFirmwareVersion.Content.ToString() != ThreadComm.sFirmwareVersion)
            {
                labelFirmwareVersion.Content = ThreadComm.sFirmwareVersion;
            }
            
            if (labelFirmwareDate.Content.ToString() != App.MainModel.threadComm.sFirmwareDate)
            {
                labelFirmwareDate.Content = App.MainModel.threadComm.sFirmwareDate;
            }

        }

        private string GetCommInfo()
        {
            string strCommInfo = "";

            // Any device type other than serial or LAN, including the simulator value, gets the
            // simulator caption.
            if (Config.nDeviceType == Config.DEVICE_TYPE_SERIAL)
            {
                string strBaud = "";

                // Rates above 1000 get a thousands comma: 115200 splits into 115 and 200 and shows
                // as "COM1 115,200bps" with the default port.
                if (Config.nComBaud > 1000)
                    strBaud = (Config.nComBaud / 1000).ToString() + "," + (Config.nComBaud % 1000).ToString();
                else
                    strBaud = Config.nComBaud.ToString();

                strCommInfo = Config.sComPort + " " + strBaud + "bps";
            }
            else if (Config.nDeviceType == Config.DEVICE_TYPE_LAN)
            {
                strCommInfo = Config.sTcpIP + ":" + Config.nTcpPort.ToString();
            }
            else
                strCommInfo = Resource.Simulator;

            return strCommInfo;
        }

        private void labelCpuStatus_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A mouse-up on the CPU status label delegates to App.MainModel to ask for and run the
            // CPU status command.
            App.MainModel.AskAndExecuteCommandCPUStatus();
        }


        
    }
}
