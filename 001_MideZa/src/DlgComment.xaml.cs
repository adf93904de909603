/*
 * Edits a comment string. The constructor fills the text box with the given text and selects all
 * of it. OK or a plain Enter copies the box into strComment and sets DialogResult to true. Cancel
 * and Escape leave strComment at the value passed in.
 */
using System.Windows;
using System.Windows.Input;

namespace MideZa
{
    public partial class DlgComment : Window
    {
        public string strComment;

        public DlgComment(Window parent, string strComment)
        {
            InitializeComponent();
        
            Owner = parent;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            this.textBoxComment.Text = strComment;
            this.strComment = strComment;
            this.textBoxComment.Focus();
            this.textBoxComment.SelectAll();

            this.PreviewKeyDown += new KeyEventHandler(HandleKeyDown);
        }

        void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();           
            else if (e.Key == Key.Enter)
            {
                // Enter with left Shift, Alt or Ctrl held is left unhandled, so the key continues
                // on to the text box. The right-hand modifier keys are not checked.
                if (Keyboard.IsKeyDown(Key.LeftShift) ||
                    Keyboard.IsKeyDown(Key.LeftAlt) ||
                    Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    return;
                }

                ExecuteOK();
            }
        }

        void ExecuteOK()
        {
            strComment = this.textBoxComment.Text;
            DialogResult = true;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            ExecuteOK();           
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }        
}
