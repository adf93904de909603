/*
 * Collects a new project's name, description, controller model, password and save folder. With a
 * negative model index it instead shows a reduced layout, titled from Resource.SetUpload, that
 * asks only for a name and folder. The constructor fills the controls and picks the layout. The OK
 * handler validates the name, checks whether a project file of that name already exists in the
 * chosen folder, fills the public fields and saves the folder and add-variable choice to Config.
 * Callers read the public fields after ShowDialog returns true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.IO;
using MideZa.Logic;

namespace MideZa
{
	/// <summary>
	/// DlgNewFile.xaml の相互作用ロジック
	/// </summary>
	public partial class DlgNewFile : Window
	{
		/// <summary>
		/// Public results read by the caller once ShowDialog returns true; name and description
		/// start as the constructor arguments, password and path as empty strings.
		/// </summary>
		public string strProjectName = "";
		public string strDescription = "";
		public string strPassword = "";
		public EnumModel deviceKind = EnumModel.PL17;
		public string strPath = "";

		public DlgNewFile(MainWindow main, string strProjectName = "", string strDescription = "", int deviceKind = (int)EnumModel.PL17)
		{
			InitializeComponent();

			this.Owner = main;
			this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			this.strProjectName = strProjectName;
			this.strDescription = strDescription;

			if (deviceKind >= 0)
			{
				this.deviceKind = (EnumModel)deviceKind;
				List<string> list = new List<string>();
				// The list is filled in enum order from 0 up to EnumModel.Count, so a combo index
				// equals the EnumModel value; buttonOK_Click relies on this when it casts
				// SelectedIndex back.
				for (int i = 0; i < (int)EnumModel.Count; ++i)
				{
					list.Add(DeviceModel.GetDeviceName((EnumModel)i));
				}
				comboBoxControllerKind.ItemsSource = list;
				comboBoxControllerKind.SelectedIndex = deviceKind;
			}
			else
			{
				this.Title = Resource.SetUpload;
				labelDescription.Visibility = Visibility.Hidden;
				textBoxDescription.Visibility = Visibility.Hidden;
				labelControllerKind.Visibility = Visibility.Hidden;
				comboBoxControllerKind.Visibility = Visibility.Hidden;
				buttonPassword.Visibility = Visibility.Hidden;
				checkBoxAddVariable.Visibility = Visibility.Hidden;
				// The hidden rows would leave a gap, so both buttons move up and the window
				// shrinks by the same 100 units; a button whose top margin was 250 ends at 150.
				int nHeight = 100;
				buttonOK.Margin = new Thickness(buttonOK.Margin.Left, buttonOK.Margin.Top - nHeight, buttonOK.Margin.Right, buttonOK.Margin.Bottom - nHeight);
				buttonCancel.Margin = new Thickness(buttonCancel.Margin.Left, buttonCancel.Margin.Top - nHeight, buttonCancel.Margin.Right, buttonCancel.Margin.Bottom - nHeight);
				this.Height -= nHeight;
			}

			checkBoxAddVariable.IsChecked = Config.bAddVariable;
			textBoxProject.Text = strProjectName;
			textBoxDescription.Text = strDescription;
			textBoxProject.Focus();
			textBoxProject.SelectAll();
			textBoxPath.Text = App.MainModel.GetBasePath(true);
			// PreviewKeyDown tunnels to the window before a focused text box sees the key, so
			// Escape closes the dialog from any control; closing this way leaves DialogResult
			// unset, which ShowDialog reports as false.
			this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(HandleKeyDown);
		}

		private void HandleKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
				this.Close();
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			strProjectName = textBoxProject.Text;
			// Trimming first makes a name made only of spaces count as empty, so it is rejected.
			strProjectName = strProjectName.Trim();

			if (String.IsNullOrEmpty(strProjectName))
			{
				MessageBox.Show(Resource.InputProjectNameMessage, "ALRATRA Studio");
				return;
			}

			strDescription = textBoxDescription.Text;
			deviceKind = (EnumModel)comboBoxControllerKind.SelectedIndex;

			// This LogicData is built only to work out the target file path for the overwrite
			// check.
			// SetProjectPath sets the open project's folder (App.strProjectPath), so it is put back
			// after the check.
			string strOpenProjectPath = App.strProjectPath;
			LogicData logicData = new LogicData();
			logicData.SetProjectPath(textBoxPath.Text, strProjectName);
			logicData.strProjectName = strProjectName;
			bool bExist = File.Exists(logicData.GetPathFile());
			App.strProjectPath = strOpenProjectPath;

			// 同じ名前のファイルがあったら、上書きしてよいか確認する
			if (bExist) {
				if (MessageBox.Show(strProjectName + Resource.ProjectOverwriteMessage, "ALRATRA Studio", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
					return;
			}

			// strPath and Config are written only after the name and overwrite checks pass, so
			// cancelling the overwrite prompt leaves them unchanged.
			strPath = textBoxPath.Text;

			Config.strOpendPath = textBoxPath.Text;
			Config.bAddVariable = (checkBoxAddVariable.IsChecked == true);
			Config.Save();

			// Setting DialogResult to true closes the modal dialog and makes ShowDialog return
			// true.
			this.DialogResult = true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		//============================================================================
		// パスワードを作成する
		//============================================================================
		private void buttonPassword_Click(object sender, RoutedEventArgs e)
		{
			// The open project's password must be confirmed first; strPassword changes only if the
			// password dialog is then accepted.
			DlgMakePassword dlg = new DlgMakePassword(App.MainModel.MainWindow);

			if (App.MainModel.CheckPassword(App.MainModel.logicData.strPassword, true) == false)
				return;

			if (dlg.ShowDialog() == true)
				strPassword = dlg.strPassword;

		}

		//============================================================================
		// プロジェクトファイルを保存するフォルダを選択する                                                            
		//============================================================================
		private void buttonPath_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();

			// 現在のパスを与える
			dlg.SelectedPath = strPath;

			System.Windows.Forms.DialogResult result = dlg.ShowDialog();

			// OK でないなら、戻る
			if (result != System.Windows.Forms.DialogResult.OK)
				return;

			// A trailing backslash is added so the path text always ends with a separator.
			if (!dlg.SelectedPath.EndsWith("\\"))
				dlg.SelectedPath += "\\";

			textBoxPath.Text = dlg.SelectedPath;
		}

	}
}
