/*
 * Replace dialog owned by the main window that reads and writes the shared search settings on
 * App.MainModel. It opens with the last executed find text and word-only flag, then validates its
 * inputs before each action. After validation it copies the find text, replacement and flag back
 * to the model and calls the model's find or replace routines. On close it returns focus to the
 * main window and clears the model's reference to this dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MideZa
{
    /// <summary>
    /// FormReplace.xaml の相互作用ロジック
    /// </summary>
    public partial class FormReplace : Window
    {
        public FormReplace(MainWindow main)
        {
            InitializeComponent();

            this.Owner = main;
            // Centering on the owner works because Owner was set first.
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            
            this.PreviewKeyDown += ExecuteKeyDown;

            textBoxFind.Text = App.MainModel.strExecutedFind;
            checkBoxWordOnly.IsChecked = App.MainModel.bFindWordOnly;

            textBoxFind.Focus();
            textBoxFind.SelectAll();

            // PreviewKeyDown is raised before the focused child control sees the key, so Enter
            // runs a replace from any field in the dialog.
            this.PreviewKeyDown += HandleKeyDown;
        }

        void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
            else if (e.Key == Key.Return)
            {
                ExecuteReplace();
            }
        }

        private void ExecuteKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Closed fires after the window is gone, whether it was closed by Escape, the Close button
        /// or the title bar.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            App.MainModel.MainWindow.Focus();
            App.MainModel.formReplace = null;
        }

        /// <summary>
        /// Returns false after showing a message when the find text is empty, or when bCheckReplace
        /// is true and the replacement is empty. Only after both checks pass are all three settings
        /// stored, and the replacement text is stored even for a find-only call.
        /// </summary>
        private bool SetInfo(bool bCheckReplace = true)
        {
            if (string.IsNullOrEmpty(textBoxFind.Text))
            {
                string strError = string.Format(Resource.EmptyEditMessage, Resource.FindName);
                MessageBox.Show(strError, "MideZa");
                return false;
            }
            if (bCheckReplace)
            {
                if (string.IsNullOrEmpty(textBoxReplace.Text))
                {
                    string strError = string.Format(Resource.EmptyEditMessage, Resource.ReplaceName);
                    MessageBox.Show(strError, "MideZa");
                    return false;
                }
            }

            App.MainModel.strExecutedFind = textBoxFind.Text;
            App.MainModel.strExecutedReplace = textBoxReplace.Text;
            // IsChecked is a nullable bool, so an indeterminate (null) state is stored as false.
            App.MainModel.bFindWordOnly = checkBoxWordOnly.IsChecked == true ? true : false;

            return true;
        }

        private void ExecuteFind()
        {
            if (!SetInfo(false))
            {
                return;
            }

            App.MainModel.ExecuteFindReal();
        }

        private void ExecuteReplace()
        {
            if (!SetInfo(true))
            {
                return;
            }

            App.MainModel.ExecuteReplaceReal();
            // Searching again right after the replace selects the next match, so pressing Enter
            // repeatedly replaces one occurrence at a time.
            App.MainModel.ExecuteFindReal();
        }

        private void buttonReplace_Click(object sender, RoutedEventArgs e)
        {
            ExecuteReplace();
        }

        private void buttonFindNext_Click(object sender, RoutedEventArgs e)
        {
            ExecuteFind();

        }

        private void buttonReplaceAll_Click(object sender, RoutedEventArgs e)
        {
            if (!SetInfo(true))
            {
                return;
            }

            App.MainModel.ExecuteReplaceAll();
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
