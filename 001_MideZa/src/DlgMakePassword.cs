/*
 * A modal dialog that asks for a password twice and accepts it only when both entries match.
 * Return and the OK button both check the entries through ExecuteOK, while Escape closes the
 * dialog without setting DialogResult. The caller reads strPassword after the dialog closes.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace MideZa
{
    /// <summary>
    /// DlgMakePassword.xaml の相互作用ロジック
    /// </summary>
    public partial class DlgMakePassword : Window
    {
        public DlgMakePassword(Window parent)
        {
			InitializeComponent();

			passwordBoxInput.Focus();

			Owner = parent;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(HandleKeyDown);
			
        }
		private void HandleKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)  Close();
			else if (e.Key == Key.Return && ExecuteOK()) DialogResult = true;
		}

        public string strPassword = "";

		private bool ExecuteOK()
		{
			// strPassword is stored before the two entries are compared, so it holds the typed
			// text even when they differ; two empty entries count as a match.
			strPassword = passwordBoxInput.Password;
			string strConfirm = passwordBoxConfirm.Password;
			if (strPassword != strConfirm)
            {
                MessageBox.Show(Resource.NotMatchPasswordMessage,"MideZa");
                return false;
            }
			return true;
		}

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
			if (!ExecuteOK()) return;
			DialogResult = true;
        }

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
    }
}
