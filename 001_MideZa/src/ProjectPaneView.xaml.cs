/*
 * Code-behind for the project tree pane, which turns double-clicks and context-menu commands on
 * the selected TreeData node into calls on App.MainModel and on the ProjectPaneViewModel held in
 * DataContext. Before the menu opens, its items are enabled or disabled by index according to the
 * node's Command, its children and the program count. Editing commands first pass
 * CheckEnableModify, then show a dialog, change the model through App.MainModel, patch the
 * matching folder in the tree and mark the project modified. User functions can also be saved to
 * and loaded from .Func files under the application's Functions folder.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using MideZa.Logic;

namespace MideZa
{
	public partial class ProjectPaneView : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Set from the Loaded handler's sender; the handlers below read the selection from
		/// treeViewProject instead.
		/// </summary>
		protected TreeView treeView = null;

		public ProjectPaneView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Casts DataContext, so the pane must be given a ProjectPaneViewModel before any handler
		/// runs; a DataContext of another type makes the cast throw.
		/// </summary>
		private ProjectPaneViewModel ViewModel
		{
			get
			{
				return (ProjectPaneViewModel)this.DataContext;
			}
		}

		private void CloseSelected_Click(object sender, RoutedEventArgs e)
		{
			this.ViewModel.CloseSelected();
		}

		private void TreeViewLoaded(object sender, RoutedEventArgs e)
		{
			this.treeView = sender as TreeView;
			// This handler and treeViewProject_Loaded both give the view model a reference to this
			// pane through its View property.
			this.ViewModel.View = this;
		}

		/// <summary>
		/// The sender is not used; the selection always comes from treeViewProject, so a
		/// context-menu command acts on whichever node is selected when it runs.
		/// </summary>
		private TreeData GetSelectedItem(object sender)
		{
			TreeData item = (TreeData)treeViewProject.SelectedItem;
			return item;
		}

		// 選択されたツリーのアイテム種類で、適切なコマンドを実行する
		private void Execute(object sender)
		{
			TreeData item = GetSelectedItem(sender);
			if (item == null)
				return;

			// Dispatch by node Command: Logic and UserLogic open the program view, LocalVar and
			// UserLocalVar open its local variables, and the User variants pass true to mark a
			// user function; other commands match no branch and do nothing.
			if (item.Command == CommandKind.None)
				return;

			if (item.Command == CommandKind.GlobalVar){
				App.MainModel.CommandGlobalVariable(); }
			else if (item.Command == CommandKind.Memory){
				App.MainModel.CommandMemoryData(); }
			else if (item.Command == CommandKind.Logic){
				App.MainModel.OpenViewAndSetInfo(item.ProjectName);
			}

			if (item.Command == CommandKind.LocalVar)
				App.MainModel.CommandLocalVariable(item.ProjectName);

			if (item.Command == CommandKind.UserLocalVar)
				App.MainModel.CommandLocalVariable(item.ProjectName, true);
			else if (item.Command == CommandKind.UserLogic)
				App.MainModel.OpenViewAndSetInfo(item.ProjectName, true);

		}

		//============================================================================
		// ツリーのダブルクリック（変数、回路などを開く）
		//============================================================================
		private void TreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			Execute(sender);
		}

		/// <summary>
		/// Menu items 2, 3 and 4 are switched as one group; the indices follow the menu's order in
		/// XAML, so reordering the menu changes which command each rule controls.
		/// </summary>
		private void SetMenuEnable(bool bEnable)
		{
			((MenuItem)(projectContextMenu.Items[2])).IsEnabled = bEnable;
			((MenuItem)(projectContextMenu.Items[3])).IsEnabled = bEnable;
			((MenuItem)(projectContextMenu.Items[4])).IsEnabled = bEnable;
		}
		//============================================================================
		// ツリーの右ビュー前処理（変数、回路などが開けるか、削除できるかなど）
		//============================================================================
		private void TreeView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			// Item 0 is enabled whenever the project has at least one program; it is turned off
			// again below for the user-function folder.
			if (App.MainModel.logicData.Count > 0)
				((MenuItem)(projectContextMenu.Items[0])).IsEnabled = true;
			else
				((MenuItem)(projectContextMenu.Items[0])).IsEnabled = false;

			TreeData item = GetSelectedItem(sender);
			// With no selection, the group 2–4 and items 6 and 7 are all disabled.
			if (item == null)
			{
				SetMenuEnable(false);

				((MenuItem)(projectContextMenu.Items[6])).IsEnabled = false;
				((MenuItem)(projectContextMenu.Items[7])).IsEnabled = false;
			}
			else
			{
				// Item 6 is enabled only for a user-function node.
				if (item.Command == CommandKind.UserProject)
					((MenuItem)(projectContextMenu.Items[6])).IsEnabled = true;
				else
					((MenuItem)(projectContextMenu.Items[6])).IsEnabled = false;

				// ユーザ関数フォルダが選択されたなら
				if (item.Command == CommandKind.UserFunction)
				{
					// On the user-function folder, items 1 and 7 are enabled and item 0 and the
					// group 2–4 are disabled.
					SetMenuEnable(false);
					((MenuItem)(projectContextMenu.Items[0])).IsEnabled = false;
					((MenuItem)(projectContextMenu.Items[1])).IsEnabled = true;
					((MenuItem)(projectContextMenu.Items[7])).IsEnabled = true;
				}
				else
				{
					((MenuItem)(projectContextMenu.Items[1])).IsEnabled = false;
					((MenuItem)(projectContextMenu.Items[7])).IsEnabled = false;

					// A node with children gets the group disabled first; a program node then gets
					// item 3, plus item 4 only when more than one program exists, so with a single
					// program item 4 stays off; a user-function node gets both.
					if (item.Children != null)
					{
						if (item.Children.Count > 0)
						{
							SetMenuEnable(false);

							if (item.Command == CommandKind.Project)
							{
								((MenuItem)(projectContextMenu.Items[3])).IsEnabled = true;

								if (App.MainModel.logicData.Count > 1)
									((MenuItem)(projectContextMenu.Items[4])).IsEnabled = true;
							}
							else if (item.Command == CommandKind.UserProject)
							{
								((MenuItem)(projectContextMenu.Items[3])).IsEnabled = true;
								((MenuItem)(projectContextMenu.Items[4])).IsEnabled = true;
							}

							// Returning here skips the leaf rule below.
							return;
						}
					}
					// Leaf nodes, including folders whose Children is null or empty, end with only
					// item 2 of the group enabled.
					SetMenuEnable(false);
					((MenuItem)(projectContextMenu.Items[2])).IsEnabled = true;
				}
			}
		}

		//============================================================================
		// プログラムを開く
		//============================================================================
		private void CommandOpenProgram(object sender, RoutedEventArgs e)
		{
			Execute(sender);
		}

		//============================================================================
		// プログラムを追加する
		//============================================================================
		private void CommandAppendProgram(object sender, RoutedEventArgs e)
		{
			// 書き込み禁止モードなら、そく処理を中止
			if (App.MainModel.CheckEnableModify(true, Resource.AppendProgram) == false)
				return;

			// A new program starts with an empty name and description and a period of 100, and is
			// added as an ordinary program with kind 0.
			DlgModifyProgram dlg = new DlgModifyProgram(App.MainModel.MainWindow, "", "", 100);

			if (dlg.ShowDialog() == false)
				return;

			string strName = dlg.strName;
			string strDescription = dlg.strDescription;
			uint nPeriod = dlg.nPeriod;

			ViewModel.AppendProgram(strName, strDescription, 0, nPeriod, false);

		}
		//============================================================================
		// 制御／機能ブロック関数を追加する
		//============================================================================
		private void CommandAppendFunction(object sender, RoutedEventArgs e)
		{
			// 書き込み禁止モードなら、そく処理を中止
			if (App.MainModel.CheckEnableModify(true, Resource.AppendUserFunction) == false)
				return;

			// A new user function starts with kind -1 in the dialog; AppendProgram then receives
			// the chosen kind and a fixed period of 100.
			DlgUserFunction dlg = new DlgUserFunction(App.MainModel.MainWindow, "", "", -1);

			if (dlg.ShowDialog() == false)
				return;

			ViewModel.AppendProgram(dlg.strName, dlg.strDescription, dlg.nKind, 100, true);

		}

		//============================================================================
		// プログラムの属性を変更する
		//============================================================================
		private void CommandModifyProgram(object sender, RoutedEventArgs e)
		{
			// 書き込み禁止モードなら、そく処理を中止
			if (App.MainModel.CheckEnableModify(true, Resource.ModifyProgram) == false)
				return;

			TreeData item = GetSelectedItem(sender);
			if (item == null)
				return;

			// Only a UserProject node is edited as a user function; every other node is looked up
			// in the program list.
			bool bUserFunction = false;

			if (item.Command == CommandKind.UserProject)
				bUserFunction = true;

			string strNewName;
			string strDescription = "";
			int nKind = 0;
			uint nPeriod = 100;

			// The current description and kind (or period) prefill the dialog; if the lookup
			// returns null, the defaults above are shown instead.
			if (bUserFunction)
			{
				DrawObjList obj = App.MainModel.logicData.GetUserFunction(item.Name);
				if (obj != null)
				{
					strDescription = obj.strDescription;
					nKind = (int)obj.userFunctionKind;
				}
				DlgUserFunction dlg = new DlgUserFunction(App.MainModel.MainWindow, item.Name, strDescription, nKind);

				if (dlg.ShowDialog() == false)
					return;

				strNewName = dlg.strName;
				strDescription = dlg.strDescription;
				nKind = dlg.nKind;
			}
			else
			{
				DrawObjList obj = App.MainModel.logicData.Get(item.Name);
				if (obj != null)
				{
					strDescription = obj.strDescription;
					nPeriod = obj.nPeriod;
				}
				DlgModifyProgram dlg = new DlgModifyProgram(App.MainModel.MainWindow, item.Name, strDescription, nPeriod);

				if (dlg.ShowDialog() == false)
					return;

				strNewName = dlg.strName;
				strDescription = dlg.strDescription;
				nPeriod = dlg.nPeriod;
			}

			// 開いていたら画面を閉じる
			App.MainModel.CloseFile(item.Name);

			// The tree is patched only if the model accepted the change; a false return leaves the
			// old node in place.
			if (App.MainModel.ModifyProgram(item.Name, strNewName, strDescription, nKind, nPeriod, bUserFunction) == false)
				return;

			TreeData treeData = ViewModel.GetProgramTreeItem(bUserFunction);
			if (treeData.Children == null)
				return;

			// The old node's position is found so that the renamed node can be inserted at the
			// same index, keeping the list order; if no child has the old name, the tree is left
			// unchanged.
			int nIndex = -1;
			for (int i = 0; i < treeData.Children.Count; i++)
			{
				if (treeData.Children[i].Name == item.Name)
				{
					nIndex = i;
					break;
				}
			}

			if (nIndex < 0)
				return;

			treeData.Children.Remove(item);
			// The replacement node carries only the new name.
			treeData.Children.Insert(nIndex, new TreeData() { Name = strNewName });

			// アクティブドキュメントを変え、画面に表示させる
			App.MainModel.SetTreeInfo(strNewName, bUserFunction);

			App.MainModel.IsModified = true;
		}

		//============================================================================
		// プログラムを削除する
		//============================================================================
		private void CommandDeleteProgram(object sender, RoutedEventArgs e)
		{
			// 書き込み禁止モードなら、そく処理を中止
			if (App.MainModel.CheckEnableModify(true, Resource.DeleteProgram) == false)
				return;

			TreeData item = GetSelectedItem(sender);
			if (item == null)
				return;

			// Only an explicit Yes continues.
			if (MessageBox.Show(item.Name + Resource.AskDeleteProgramMessage, "ALRATRA Studio", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
				return;

			bool bUserFunction = false;

			if (item.Command == CommandKind.UserProject)
				bUserFunction = true;

			// 開いていたら画面を閉じる
			App.MainModel.CloseFile(item.Name);

			// The node is removed only when the model reports that the deletion succeeded.
			if (App.MainModel.DeleteProgram(item.Name, bUserFunction) == false)
				return;

			TreeData treeData = ViewModel.GetProgramTreeItem(bUserFunction);
			if (treeData.Children == null)
				return;

			treeData.Children.Remove(item);

			App.MainModel.IsModified = true;
		}

		/// <summary>
		/// Builds a TreeViewItem whose header is an image, loaded from the application's Resources
		/// folder through a pack URI, followed by a text label.
		/// </summary>
		private TreeViewItem MakeTreeViewItem(string text, string imagePath)
		{
			TreeViewItem item = new TreeViewItem();
			item.IsExpanded = true;

			// Stack Panel Prepare
			StackPanel panel = new StackPanel();
			panel.Orientation = Orientation.Horizontal;

			// Visual Prepare
			Image img = new Image();
			img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,/Resources/" + imagePath));
			Label label = new Label();
			label.Content = text;

			// Stack Panel Add Child
			panel.Children.Add(img);
			panel.Children.Add(label);

			// Tree View Item Add Child
			item.Header = panel;

			return item;
		}

		//============================================================================
		// ツリー読み込み時にビューを登録する
		//============================================================================
		private void treeViewProject_Loaded(object sender, RoutedEventArgs e)
		{
			ViewModel.View = this;
		}

		//============================================================================
		// ユーザ関数ファイルを保存する
		//============================================================================
		private void CommandSaveFunction(object sender, RoutedEventArgs e)
		{
			TreeData item = GetSelectedItem(sender);
			if (item == null)
				return;

			// The selected node's name is used to look up the user function.
			DrawObjList obj = App.MainModel.logicData.GetUserFunction(item.Name);
			string strFileDirectory = App.strAppPath + "Functions\\";
			// GetDirectoryName on a path ending in a backslash drops only that backslash, so
			// dirPath is the Functions folder itself; it is created beforehand so the save dialog
			// can start there.
			string dirPath = System.IO.Path.GetDirectoryName(strFileDirectory);
			string strFileName = obj.strLogicName + ".Func";

			// フォルダを作る
			Directory.CreateDirectory(dirPath);

			// ユーザにフォルダを選択させる
			if (!App.MainModel.MainWindow.UserSelectsFileToSave(ref strFileDirectory, strFileName, "Function File|*.Func"))
				return;

			// strFileDirectory comes back through ref holding the user's choice, and that is what
			// Save receives.
			obj.Save(strFileDirectory);
		}
		//============================================================================
		// ユーザ関数ファイルをを読み込む
		//============================================================================
		private void CommandLoadFunction(object sender, RoutedEventArgs e)
		{
			string strFileDirectory = App.strAppPath + "Functions\\";

			// ユーザにフォルダを選択させる
			if (!App.MainModel.MainWindow.UserSelectsFileToOpen(ref strFileDirectory, "Function File|*.Func"))
				return;

			DrawObjList obj = new DrawObjList();

			// A failed load returns without touching the project.
			if (!obj.Load(strFileDirectory))
				return;

			obj.bUserFunction = true;

			// A function whose name already exists among the user functions is ignored without a
			// message; otherwise it is added to the model, then to the tree, then opened, and the
			// project is marked modified.
			if (App.MainModel.logicData.GetUserFunction(obj.strLogicName) == null)
			{
				App.MainModel.logicData.userFunctionList.Add(obj);

				TreeData dataProgram = ViewModel.GetProgramTreeItem(true);
				ObservableCollection<TreeData> list = dataProgram.Children;

				if (list == null)
					return;

				list.Add(new TreeData() { Name = obj.strLogicName });

				App.MainModel.OpenViewAndSetInfo(obj.strLogicName, true);
				App.MainModel.IsModified = true;
			}
		}

	}
}
