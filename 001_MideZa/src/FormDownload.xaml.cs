/*
 * Runs a program download to the controller from a dialog centred on the main window, and
 * remembers whether source is included. The download click refuses when there is no logic data. It
 * then lets the communication thread check the version, which can cancel the download and reports
 * whether a reboot is needed. Next it saves the checkbox to Config and passes both flags to
 * MainModel.Download.
 */
using System;
using System.Windows;

namespace MideZa
{
    public partial class FormDownload : Window
    {
        public FormDownload(MainWindow main)
        {
            InitializeComponent();

            Owner = main;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            checkBoxIncludeSrc.IsChecked = Config.bDownloadSource;

            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(ExecuteKeyDown);
        }

        private void ExecuteKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
                Close();
        }

        private void buttonDownload_Click(object sender, RoutedEventArgs e)
        {
            if(App.MainModel.logicData.Count <= 0)
            {
                MessageBox.Show(Resource.NoDownloadData, "ALRATRA Studio");
                return;
            }

            bool bNeedReboot = false;
            // If this returns false the click ends before Config is changed; bNeedReboot is filled
            // in by the call and then forwarded to Download.
            if (!App.MainModel.threadComm.CheckVersionAndDownload(ref bNeedReboot))  
                return;

            Config.bDownloadSource = checkBoxIncludeSrc.IsChecked == true;
            Config.Save();            
            App.MainModel.Download(Config.bDownloadSource, bNeedReboot);
            GC.Collect();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            App.MainModel.MainWindow.Focus();
            App.MainModel.formDownload = null;
        }
    }
}
