/*
 * Builds a controller settings dialog centred on the main window and initializes its tabs one
 * after another. It stops at the first tab whose Init fails, shows an error message and clears
 * bStatus so the caller can tell the dialog did not load. ThreadComm.eComm decides whether the LAN
 * tab, the Wi-Fi tab or neither stays in the tab control, and only the tab that stays is
 * initialized. Escape closes the dialog. On close, a pending reset can be confirmed and sent, and
 * the main model drops its reference to this dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace MideZa
{
    public partial class FormControllerSetting
    {
        /// <summary>
        /// Stays true only if every Init call succeeds; each failure sets it false just before the
        /// constructor returns early.
        /// </summary>
        public bool bStatus = true;
        /// <summary>
        /// These two flags record whether each network tab is currently in tabControl, so a tab is
        /// never inserted or removed twice. Both start true, so the first pass treats both tabs as
        /// present.
        /// </summary>
        bool bShowLan = true;
        bool bShowWifi = true;

        public FormControllerSetting(MainWindow main)
        {
            InitializeComponent();
            Owner = main;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

            if (!formControllerSettingBasic.Init())
            {
                System.Windows.MessageBox.Show(Resource.ControllerCommErrorMessage);
                bStatus = false;
                return;
            }

            if (!formControllerSettingSerial.Init())
            {
                System.Windows.MessageBox.Show(Resource.ControllerCommErrorMessage);
                bStatus = false;
                return;
            }

            // MASTER is handled the same as LAN: the LAN tab is shown and the Wi-Fi tab is
            // removed.
            if(ThreadComm.eComm == EnumComm.LAN || ThreadComm.eComm == EnumComm.MASTER)
            {
                if(!bShowLan)
                {
                    // Index 2 places the restored tab third in the tab order.
                    tabControl.Items.Insert(2, tabControlLan);
                    bShowLan = true;
                }

                if(bShowWifi)
                {
                    tabControl.Items.Remove(tabControlWifi);
                    bShowWifi = false;
                }

                if (!formControllerSettingEthernet.Init())
                {
                    System.Windows.MessageBox.Show(Resource.ControllerCommErrorMessage);
                    bStatus = false;
                    return;
                }
            }
            else if(ThreadComm.eComm == EnumComm.WIFI)
            {
                if (bShowLan)
                {
                    tabControl.Items.Remove(tabControlLan);
                    bShowLan = false;
                }

                if (!bShowWifi)
                {
                    tabControl.Items.Insert(2, tabControlWifi);
                    bShowWifi = true;
                }
                if (!formControllerSettingWifi.Init())
                {
                    System.Windows.MessageBox.Show(Resource.ControllerCommErrorMessage);
                    bStatus = false;
                    return;
                }
            }
            else
            {
                // For any other mode, both network tabs are removed and neither is initialized.
                if (bShowLan)
                {
                    tabControl.Items.Remove(tabControlLan);
                    bShowLan = false;
                }

                if (bShowWifi)
                {
                    tabControl.Items.Remove(tabControlWifi);
                    bShowLan = false;
                }
            }

            // These remaining tabs are initialized in every communication mode, after any network
            // tab.
            if (!formControllerSettingAnalogCalibration.Init())
            {
                System.Windows.MessageBox.Show(Resource.ControllerCommErrorMessage);
                bStatus = false;
                return;
            }

            if (!formControllerSettingBlock.Init())
            {
                System.Windows.MessageBox.Show(Resource.ControllerCommErrorMessage);
                bStatus = false;
                return;
            }

            if (!formControllerSettingCrypto.Init())
            {
                System.Windows.MessageBox.Show(Resource.ControllerCommErrorMessage);
                bStatus = false;
                return;
            }


            // The Escape handler is attached only after every Init has succeeded.
            PreviewKeyDown += new KeyEventHandler(ExecuteKeyDown);
        }

        private void ExecuteKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Escape)
                Close();
        }

        private void OnClosed(object sender, EventArgs e)
        {
            // The flag is cleared whether the user answers Yes or No, so the same reset is not
            // asked for again.
            if (App.MainModel.bResetNeeded)
            {
                string strMsg = string.Format(Resource.AskResetMessage);
                var result = System.Windows.MessageBox.Show(strMsg, "ALRATRA Studio", System.Windows.MessageBoxButton.YesNo);

                if (result == System.Windows.MessageBoxResult.Yes)
                {
                    App.MainModel.ResetCommand(1);
                }

                App.MainModel.bResetNeeded = false;
            }

            App.MainModel.MainWindow.Focus();
            App.MainModel.formControllerSetting = null;
        }
    }
}
