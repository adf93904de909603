/*
 * Asks for a password and exposes it in strPassword. OK or Enter accepts only a non-empty entry
 * and sets DialogResult to true. Cancel sets DialogResult to false, and Escape simply closes the
 * window.
 */
using System.Windows;
using System.Windows.Input;

namespace MideZa
{
    public partial class DlgCheckPassword : Window
    {
        /// <summary>
        /// Holds the typed password once ExecuteOK has run and is empty until then.
        /// </summary>
        public string strPassword = "";

        public DlgCheckPassword(Window parent)
        {
            InitializeComponent();

            passwordBoxInput.Focus();
            
            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
            
        }

        void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
            else if(e.Key == Key.Enter && ExecuteOK())
                DialogResult = true;
        }

        bool ExecuteOK()
        {
            strPassword = passwordBoxInput.Password;

            // An empty entry shows a message and keeps the dialog open so the user can try again.
            if (string.IsNullOrEmpty(strPassword))
            {
                MessageBox.Show(Resource.InputPasswordMessage, "MideZa");
                return false;
            }

            return true;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (!ExecuteOK())
                return;

            DialogResult = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
