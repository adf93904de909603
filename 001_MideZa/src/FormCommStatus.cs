/*
 * Shows a live communication-status window, owned by and centred on the main window, that reads
 * the shared communication thread object on a 100 ms DispatcherTimer. On each tick it copies the
 * uptime, message, model name and firmware version into labels. Escape closes the window. OnClosed
 * stops and unhooks the timer, returns focus to the main window and clears the main model's
 * reference to this form.
 */
using System.Windows;
using System.Windows.Threading;

namespace MideZa
{
    public partial class FormCommStatus : Window
    {
        public DispatcherTimer Timer = new DispatcherTimer();

        public FormCommStatus(MainWindow main)
        {
            InitializeComponent();

            Owner = main;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            Timer.Interval = System.TimeSpan.FromMilliseconds(100);
            Timer.Tick += Timer_Tick;
            Timer.Start();

            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(ExecuteKeyDown);
        }
        private void ExecuteKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
                Close();
        }
        private void Timer_Tick(object sender, System.EventArgs e)
        {
            // The timer is stopped while the labels refresh and restarted afterwards, so the next
            // 100 ms interval counts from the end of the refresh.
            Timer.Stop();
            TimerDisplay();
            Timer.Start();
        }
        private void TimerDisplay()
        {
            string strTime = App.MainModel.threadComm.nSystemUptime.ToString();
            if (labelUptime.Content.ToString() != strTime)
            {
                // The uptime is in milliseconds and is split into days, then hours, minutes,
                // seconds and milliseconds; for example, 90061001 gives "1 01:01:01.001".
                labelUptime.Content = string.Format("{0} {1:00}:{2:00}:{3:00}.{4:000}",
                    App.MainModel.threadComm.nSystemUptime / 86400000,
                    App.MainModel.threadComm.nSystemUptime / 3600000 % 24,
                    App.MainModel.threadComm.nSystemUptime / 60000 % 60,
                    App.MainModel.threadComm.nSystemUptime / 1000 % 60,
                    App.MainModel.threadComm.nSystemUptime % 1000);
            }
            // Each label is assigned only when its text differs from the current source value.
            if (labelCommMessage.Content.ToString() != App.MainModel.threadComm.sCommMessage)
            {
                labelCommMessage.Content = App.MainModel.threadComm.sCommMessage;
            }
            if (labelModelName.Content.ToString() != App.MainModel.threadComm.sModeleName)
            {
                labelModelName.Content = App.MainModel.threadComm.sModeleName;
            }
            // The firmware version is read from a static member of ThreadComm, not from the
            // instance the other labels use.
            if (labelFirmwareVersion.Content.ToString() != ThreadComm.sFirmwareVersion)
            {
                labelFirmwareVersion.Content = ThreadComm.sFirmwareVersion;
            }
        }
        private void OnClosed(object sender, System.EventArgs e)
        {
            Timer.Stop();
            Timer.Tick -= Timer_Tick;
            App.MainModel.MainWindow.Focus();
            App.MainModel.formCommStatus = null;
        }
    }
}
