/*
 * A small window owned by the main window that sends CPU status commands to the controller through
 * App.MainModel.CommandCPUCommand: the buttons send clear, run and pause, each with the
 * CC_CPU_STATUS code. Escape closes it. On close it gives focus back to the main window and clears
 * App.MainModel.formCPUControl, so the model stops holding a closed window.
 */
using Galvefen.Comm;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MideZa
{
    /// <summary>
    /// Interaction logic for FormCPUControl.xaml
    /// </summary>
    public partial class FormCPUControl : Window
    {
        public FormCPUControl(MainWindow main)
        {
            InitializeComponent();
            Owner = main;
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            // PreviewKeyDown is a tunnelling event, so the window sees Escape before any focused
            // child control can handle it.
            PreviewKeyDown += new KeyEventHandler(ExecuteKeyDown);
        }

        private void ExecuteKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
                Close();
        }

        private void buttonClear_Click(object sender, RoutedEventArgs e)
        {
            App.MainModel.CommandCPUCommand(MyProtocolAobClient.CC_CPU_STATUS, MyProtocolAobClient.CPU_STATUS_CLEAR, true);
        }

        private void buttonRun_Click(object sender, RoutedEventArgs e)
        {
            App.MainModel.CommandCPUCommand(MyProtocolAobClient.CC_CPU_STATUS, MyProtocolAobClient.CPU_STATUS_RUN, true);
        }

        private void buttonStop_Click(object sender, RoutedEventArgs e)
        {
            App.MainModel.CommandCPUCommand(MyProtocolAobClient.CC_CPU_STATUS, MyProtocolAobClient.CPU_STATUS_PAUSE, true);
        }

        private void OnClosed(object sender, EventArgs e)
        {
            App.MainModel.MainWindow.Focus();
            // Setting this to null lets code that checks formCPUControl know it must create a new
            // window instead of reusing this closed one.
            App.MainModel.formCPUControl = null;
        }
    }
}
