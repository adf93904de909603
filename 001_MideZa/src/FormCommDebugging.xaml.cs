using System;
using System.Windows;
using System.Windows.Input;

namespace MideZa
{
    /// <summary>
    /// Communication Debugging Window
    /// </summary>
    public partial class FormCommDebugging : Window
    {
        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="main"></param>
        public FormCommDebugging(MainWindow main)
        {
            // InitializeComponent must run first so that DebuggingEdit and buttonStop exist before
            // any handler can touch them.
            InitializeComponent();

            Owner = main;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // PreviewKeyDown is a tunnelling event, so Escape reaches the window before the
            // terminal control can handle it.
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
            DebuggingEdit.AddString(strData);
        }

        /// <summary>
        /// This method is called when the form is closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Focus goes back to the owner so the main window is active again once this one is
            // gone.
            App.MainModel.MainWindow.Focus();
            // Clearing the shared reference lets a new window be created later instead of reusing
            // this closed one, which cannot be shown again.
            App.MainModel.formCommDebugging = null;
        }

        /// <summary>
        /// Clear Terminal Control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClear_Clicked(object sender, RoutedEventArgs e)
        {
            DebuggingEdit.ClearString();
        }

        /// <summary>
        /// Stop printing to Terminal Control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStop_Clicked(object sender, RoutedEventArgs e)
        {
            // The button toggles, so one click pauses printing and the next resumes it; it does
            // not clear text already shown.
            DebuggingEdit.IsStop = !DebuggingEdit.IsStop;

            // The caption names the action the next click will take.
            if (DebuggingEdit.IsStop)
                buttonStop.Content = Resource.DebuggingStart;
            else
                buttonStop.Content = Resource.DebuggingStop;
        }
    }
}
