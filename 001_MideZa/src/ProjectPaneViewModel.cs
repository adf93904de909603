/*
 * View model behind the project pane: it owns the tree data the pane binds to and forwards
 * document and active-document access to App.MainModel. SetProjectTree rebuilds the whole tree
 * from a LogicData, and GetProgramTreeItem finds the program folder or the user-function folder
 * inside it. AppendProgram adds a program through App.MainModel and appends its node to that
 * folder. The pane assigns View when it loads, and the main model's ActiveDocumentChanged is
 * re-raised as a change of ActiveDocument.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ViewModels;
using MideZa.Logic;
using System.Collections.ObjectModel;

namespace MideZa
{
	public class ProjectPaneViewModel : AbstractPaneViewModel
	{
		ProjectPaneView view = null;
		ObservableCollection<TreeData> treeViewItems = new ObservableCollection<TreeData>();

		public ProjectPaneViewModel()
		{
			// ActiveDocument is stored on App.MainModel, so that model's change event is forwarded
			// as a PropertyChanged for this view model's own bindings.
			App.MainModel.ActiveDocumentChanged += new System.EventHandler<System.EventArgs>(MainWindowViewModel_ActiveDocumentChanged);
		}

		public ObservableCollection<LogicViewModel> Documents
		{
			get { return App.MainModel.Documents; }
		}

		public ProjectPaneView View
		{
			set { view = value; }
			get { return view; }
		}

		public ObservableCollection<TreeData> TreeViewItems
		{
			set { treeViewItems = value; }
			get { return treeViewItems; }
		}

		public LogicViewModel ActiveDocument
		{
			get { return App.MainModel.ActiveDocument; }
			set { App.MainModel.ActiveDocument = value; }
		}

		/// <summary>
		/// Removes the active document from the open documents; with no active document, nothing
		/// happens.
		/// </summary>
		public void CloseSelected()
		{
			LogicViewModel model = App.MainModel.ActiveDocument;
			if (model != null)
			{
				App.MainModel.Documents.Remove(model);
			}
		}

		private void MainWindowViewModel_ActiveDocumentChanged(object sender, EventArgs e)
		{
			this.OnPropertyChanged("ActiveDocument");
		}

		//============================================================================
		// プロジェクトのツリーを作る
		//============================================================================
		public void SetProjectTree(LogicData logicData)
		{
			if (treeViewItems == null)
				return;

			// The tree is cleared first, so a project without programs ends up with an empty tree.
			treeViewItems.Clear();

			if (logicData.logicList.Count <= 0)
				return;

			DrawObjList obj;
			ObservableCollection<TreeData> treeDataList = new ObservableCollection<TreeData>();
			ObservableCollection<TreeData> treeDataProgramList = new ObservableCollection<TreeData>();

			// Each program becomes a node with two leaves, its local variables and its program
			// body; both carry the program name in ProjectName so the pane's Execute knows which
			// program to open.
			for (int l = 0; l < logicData.logicList.Count; l++)
			{
				obj = (DrawObjList)logicData.logicList[l];

				ObservableCollection<TreeData> localVarList = new ObservableCollection<TreeData>();
				localVarList.Add(new TreeData() { Name = Resource.LocalVariable, Command = CommandKind.LocalVar, ProjectName = obj.strLogicName, Icon = "Resources/TreeViewLevel4.png" });
				localVarList.Add(new TreeData() { Name = Resource.Program, Command = CommandKind.Logic, ProjectName = obj.strLogicName, Icon = "Resources/TreeViewLevel4.png" });
				treeDataProgramList.Add(new TreeData() { Name = obj.strLogicName, Command = CommandKind.Project, Children = localVarList, Icon = "Resources/TreeViewLevel3.png" });
			}

			ObservableCollection<TreeData> treeDataUserFunctionList = new ObservableCollection<TreeData>();
			// User functions use the same shape, with the UserLocalVar, UserLogic and UserProject
			// commands.
			for (int l = 0; l < logicData.userFunctionList.Count; l++)
			{
				obj = (DrawObjList)logicData.userFunctionList[l];

				ObservableCollection<TreeData> localVarList = new ObservableCollection<TreeData>();
				localVarList.Add(new TreeData() { Name = Resource.LocalVariable, Command = CommandKind.UserLocalVar, ProjectName = obj.strLogicName, Icon = "Resources/TreeViewLevel4.png" });
				localVarList.Add(new TreeData() { Name = Resource.Program, Command = CommandKind.UserLogic, ProjectName = obj.strLogicName, Icon = "Resources/TreeViewLevel4.png" });
				treeDataUserFunctionList.Add(new TreeData() { Name = obj.strLogicName, Command = CommandKind.UserProject, Children = localVarList, Icon = "Resources/TreeViewLevel3.png" });
			}
			// Root layout: global variables, memory, the program folder and the user-function
			// folder, all under one node named after the project.
			treeDataList.Add(new TreeData() { Name = Resource.GlobalVariable, Command = CommandKind.GlobalVar, Icon = "Resources/TreeViewLevel2.png" });
			treeDataList.Add(new TreeData() { Name = Resource.MemoryM, Command = CommandKind.Memory, Icon = "Resources/TreeViewLevel2.png" });
			treeDataList.Add(new TreeData() { Name = Resource.ScanProgram, Children = treeDataProgramList, Icon = "Resources/TreeViewLevel2.png" });
			treeDataList.Add(new TreeData() { Name = Resource.UserFunctionClassfy, Command = CommandKind.UserFunction, Children = treeDataUserFunctionList, Icon = "Resources/TreeViewLevel2.png" });

			TreeData data = new TreeData() { Name = logicData.strProjectName, Children = treeDataList, Icon = "Resources/TreeViewLevel1.png" };
			treeViewItems.Add(data);
		}

		//============================================================================
		// 制御／機能ブロック関数ツリーのノードを取得する
		//============================================================================
		public TreeData GetProgramTreeItem(bool bUserFunction)
		{
			// Only the first root node is searched, and folders are matched by their display names
			// from Resource, so these must equal the names SetProjectTree used; returns null when
			// no folder matches.
			TreeData rootItem = treeViewItems[0];
			if (rootItem == null)
				return null;

			if (rootItem.Children == null)
				return null;

			for (int i = 0; i < rootItem.Children.Count; i++)
			{
				if (bUserFunction)
				{
					// ユーザ関数フォルダを見つけたら、そのフォルダを返す
					if (rootItem.Children[i].Name == Resource.UserFunctionClassfy)
						return rootItem.Children[i];
				}
				else
				{
					// プログラムフォルダを見つけたら、そのフォルダを返す
					if (rootItem.Children[i].Name == Resource.ScanProgram)
						return rootItem.Children[i];
				}
			}
			return null;
		}

		//============================================================================
		// 回路を追加する
		//============================================================================
		public void AppendProgram(string strProgramName, string strDescription, int nKind, uint nPeriod, bool bUserFunction)
		{
			// プログラム数上限だったら、ここで抜ける
			if (App.MainModel.logicData.Count >= LogicData.MAX_LOGIC_DATA_COUNT)
			{
				// For example, with Count already equal to MAX_LOGIC_DATA_COUNT the message is
				// shown and nothing is added.
				string strMessage = string.Format(Resource.ExceedProgramCountErrorMessage, LogicData.MAX_LOGIC_DATA_COUNT);
				MessageBox.Show(strMessage, "ALRATRA Studio");
				return;
			}

			string strAddedName = App.MainModel.AppendProgram(strProgramName, strDescription, nKind, nPeriod, bUserFunction);
			// An empty name back from the main model means nothing was added, so the tree is left
			// alone.
			if (String.IsNullOrEmpty(strAddedName))
				return;

			TreeData treeData = GetProgramTreeItem(bUserFunction);
			ObservableCollection<TreeData> list = treeData.Children;
			if (list == null)
				return;

			// The new node is appended at the end of the folder and then opened as the active
			// view.
			list.Add(new TreeData() { Name = strAddedName });

			App.MainModel.OpenViewAndSetInfo(strAddedName, bUserFunction);
			App.MainModel.IsModified = true;
		}
	}
}
