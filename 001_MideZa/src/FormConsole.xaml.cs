using System;
using System.Collections.Generic;
using System.Windows;
using Galvefen.Comm;
using System.Windows.Controls;
using System.Windows.Input;

namespace MideZa
{
    /// <summary>
    /// Interface of Console Window
    /// </summary>
    public partial class FormConsole : Window
    {
        /// <summary>
        /// The order of this array is the channel number sent to the controller, so index 0 means
        /// no debugging and entries must not be reordered.
        /// </summary>
        static readonly String[] szDebugChannel 
			= { Resource.NoDebugging, Resource.Serial1, Resource.Serial2, Resource.LAN1, Resource.LAN2 };

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="main"></param>
        public FormConsole(MainWindow main)
        {
            InitializeComponent();

            Owner = main;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            List<string> newDatalist = new List<string>();
            for (int i = 0; i < szDebugChannel.Length; i++) newDatalist.Add(szDebugChannel[i]);
            comboBoxDebugChannel.ItemsSource = newDatalist;
            // Setting index 0 raises SelectionChanged, so opening the window already sends the
            // no-debugging channel to the controller.
            comboBoxDebugChannel.SelectedIndex = 0;

            this.PreviewKeyDown += new KeyEventHandler(ExecuteKeyDown);
        }

        /// <summary>
        /// If ESC key is pressed, close the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExecuteKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) Close();
        }

        /// <summary>
        /// Adds the string to Terminal Control.
        /// </summary>
        /// <param name="strData"></param>
        public void AddString(String strData)
        {
            TerminalEdit.AddString(strData);
        }

        /// <summary>
        /// This method is called when the window is closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClosed(object sender, EventArgs e)
        {
            // Channel 0 is sent on close so the controller stops debugging once no console is left
            // to show its output.
            App.MainModel.CommandCPUCommand(MyProtocolAobClient.CC_CHANNEL_DEBUG, 0, false);
            App.MainModel.MainWindow.Focus();
            // Clearing the shared reference lets a new console be created later instead of reusing
            // this closed window.
            App.MainModel.formConsole = null;
        }

        /// <summary>
        /// Clear Terminal Control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClear_Clicked(object sender, RoutedEventArgs e)
        {
            TerminalEdit.ClearString();
        }

        /// <summary>
        /// This action is caused when debugging channel was changed.
        /// It sends the selected channel and starts debugging.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxDebugChannel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is sent as the channel number, so it relies on the items matching the
            // szDebugChannel order.
            App.MainModel.CommandCPUCommand(MyProtocolAobClient.CC_CHANNEL_DEBUG, comboBoxDebugChannel.SelectedIndex, false);
        }

        /// <summary>
        /// Stop printing to Terminal Control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStop_Clicked(object sender, RoutedEventArgs e)
        {
            // The button toggles, so one click pauses printing and the next resumes it; the
            // controller keeps its channel either way.
            TerminalEdit.IsStop = !TerminalEdit.IsStop;

            if (TerminalEdit.IsStop)
                buttonStop.Content = Resource.DebuggingStart;
            else
                buttonStop.Content = Resource.DebuggingStop;
        }
    }
}
