using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using CommonLib;
using Galvefen.Comm;
using MideZa.Logic;
using ViewModels;

namespace MideZa
{
    /// <summary>
    /// The main window's view model (App.MainModel): the open project, its documents and panes,
    /// the editing state, the tool windows and the controller link.
    /// </summary>
    public class MainWindowViewModel : AbstractViewModel
    {
        #region Documents and panes

        private MainWindow mainWindow;
        private LogicViewModel activeDocument;
        private ObservableCollection<LogicViewModel> documents = new ObservableCollection<LogicViewModel>();
        private ObservableCollection<AbstractPaneViewModel> panes = new ObservableCollection<AbstractPaneViewModel>();
        private ProjectPaneViewModel projectPaneViewModel;

        public LogicData logicData = new LogicData();
        public ThreadComm threadComm;

        public event EventHandler<EventArgs> ActiveDocumentChanged;

        public MainWindowViewModel(MainWindow mainWindow)
        {
            App.MainModel = this;
            this.mainWindow = mainWindow;
            projectPaneViewModel = new ProjectPaneViewModel();
            panes.Add(projectPaneViewModel);
            panes.Add(new CommStatusPaneViewModel());
            myDevice = new CommDevice();
            myProtocol = new MyProtocolAobClient(myDevice);
            myProtocol.Traffic += ShowTraffic;
            threadComm = new ThreadComm();
            threadComm.InitThread();
        }

        public MainWindow MainWindow
        {
            get { return mainWindow; }
        }

        public ObservableCollection<LogicViewModel> Documents
        {
            get { return documents; }
        }

        public ObservableCollection<AbstractPaneViewModel> Panes
        {
            get { return panes; }
        }

        public ProjectPaneViewModel ProjectPaneViewModel
        {
            get { return projectPaneViewModel; }
        }

        public LogicViewModel ActiveDocument
        {
            get { return activeDocument; }
            set
            {
                if (activeDocument == value) return;
                activeDocument = value;
                OnPropertyChanged("ActiveDocument");
                if (ActiveDocumentChanged != null)
                    ActiveDocumentChanged(this, EventArgs.Empty);
            }
        }

        public LogicViewModel ActiveViewModel
        {
            get { return activeDocument; }
        }

        #endregion

        #region Project files, programs, views, variables and compile

        public bool IsModified;
        public FormVarData formGlobalVariable;
        public FormLocalVarData formLocalVariable;
        public FormResult formResult;

        // The program and kind whose local variables formLocalVariable shows.
        private string strLocalVarProgram = "";
        private bool bLocalVarUserFunction = false;

        /// <summary>
        /// Name of the first program of a new project.
        /// </summary>
        private static readonly string FIRST_PROGRAM_NAME = "Main";

        /// <summary>
        /// Kept in Config's view-number setting, so it is saved with the other settings.
        /// </summary>
        public bool IsNumberVisible
        {
            get { return Config.bViewNumber; }
            set
            {
                Config.bViewNumber = value;
                if (ActiveViewModel != null && ActiveViewModel.View != null)
                    ActiveViewModel.View.InvalidateVisual();
            }
        }

        /// <summary>
        /// A new project for the model, with its first program, saved at once in strPath\strProjectName.
        /// </summary>
        public void NewFile(string strProjectName, string strDescription, string strPath, string strPassword, EnumModel deviceKind)
        {
            if (!QuerySaveProject()) return;

            LogicData logicDataNew = new LogicData();
            // The constructor filled the variables and memory for the default model.
            logicDataNew.deviceKind = deviceKind;
            logicDataNew.InitData();
            logicDataNew.strProjectName = strProjectName;
            logicDataNew.strDescription = strDescription;
            logicDataNew.strPassword = strPassword;
            logicDataNew.SetProjectPath(strPath, strProjectName);

            DrawObjList drawObjList = new DrawObjList();
            drawObjList.strLogicName = FIRST_PROGRAM_NAME;
            drawObjList.nPeriod = 100;
            logicDataNew.logicList.Add(drawObjList);
            logicDataNew.SetLogicPos();

            SetProject(logicDataNew);
            SaveFile();
        }

        /// <summary>
        /// The folder new projects go in: the one last chosen, else the program's project folder.
        /// </summary>
        public string GetBasePath(bool bMakePath)
        {
            string strPath = Config.strOpendPath;
            if (string.IsNullOrEmpty(strPath))
                strPath = LogicData.GetBasePath();
            if (bMakePath)
                System.IO.Directory.CreateDirectory(strPath);
            return strPath;
        }

        public void OpenFile()
        {
            if (!QuerySaveProject()) return;

            string strPathFile = GetBasePath(true);
            if (!mainWindow.UserSelectsFileToOpen(ref strPathFile)) return;

            // Load reads the project folder (App.strProjectPath) to compare the file times, so the
            // folder is set first and put back if the file cannot be opened.
            string strOldProjectPath = App.strProjectPath;
            LogicData logicDataNew = new LogicData();
            logicDataNew.SetProjectPath(FileEx.GetPath(strPathFile));
            if (!logicDataNew.Load(strPathFile) || !CheckPassword(logicDataNew.strPassword, true))
            {
                App.strProjectPath = strOldProjectPath;
                return;
            }
            SetProject(logicDataNew);
        }

        public void SaveFile()
        {
            // With no project open (no program, as the Save command checks) there is nothing to save.
            if (logicData.Count <= 0) return;
            // Save shows its own message when it fails.
            if (!logicData.Save()) return;
            IsModified = false;
        }

        /// <summary>
        /// Saves the project under the file the user chooses; its name becomes the project name.
        /// </summary>
        public void SaveFileAs()
        {
            string strPathFile = App.strProjectPath;
            if (!mainWindow.UserSelectsFileToSave(ref strPathFile, logicData.strProjectName + ".logic", "Logic File|*.logic")) return;

            logicData.SetProjectPath(FileEx.GetPath(strPathFile));
            logicData.strProjectName = FileEx.GetFileName(strPathFile, false);
            SaveFile();
            projectPaneViewModel.SetProjectTree(logicData);
        }

        public string GetPathFile(string strFile, bool bMakePath)
        {
            return logicData.GetPathFile(strFile, bMakePath);
        }

        public void CloseFile()
        {
            projectPaneViewModel.CloseSelected();
        }

        /// <summary>
        /// Closes the view of the named program or user function, if one is open.
        /// </summary>
        public void CloseFile(string strName)
        {
            for (int i = documents.Count - 1; i >= 0; i--)
            {
                if (documents[i].objList.strLogicName == strName)
                    documents.RemoveAt(i);
            }
        }

        public void CloseAllFiles()
        {
            documents.Clear();
        }

        /// <summary>
        /// A view holds no data of its own (the project is saved as a whole), so a tab may always close.
        /// </summary>
        public bool QueryCanCloseFile(LogicViewModel document)
        {
            return mainWindow.QueryCloseModifiedDocument(document);
        }

        /// <summary>
        /// False cancels the exit.
        /// </summary>
        public bool OnApplicationClosing()
        {
            return QuerySaveProject();
        }

        /// <summary>
        /// True when no password is set or the user types the same one.
        /// </summary>
        public bool CheckPassword(string strPassword, bool bShowMessage)
        {
            if (string.IsNullOrEmpty(strPassword)) return true;

            DlgCheckPassword dlg = new DlgCheckPassword(mainWindow);
            if (dlg.ShowDialog() != true) return false;
            if (dlg.strPassword == strPassword) return true;

            if (bShowMessage)
                MessageBox.Show(Resource.NotMatchPasswordMessage, "MideZa");
            return false;
        }

        /// <summary>
        /// The project cannot be changed while it is monitored.
        /// </summary>
        public bool CheckEnableModify(bool bShowMessage = false, string strCommand = "")
        {
            if (!IsDebugging) return true;

            if (bShowMessage)
                MessageBox.Show(Resource.CommDebugging, string.IsNullOrEmpty(strCommand) ? "MideZa" : strCommand);
            return false;
        }

        /// <summary>
        /// Returns the name of the program or user function added, or "" when one of that name exists.
        /// </summary>
        public string AppendProgram(string strName, string strDescription, int nKind, uint nPeriod, bool bUserFunction)
        {
            if (GetDrawObjList(strName, bUserFunction) != null) return "";

            DrawObjList drawObjList = new DrawObjList();
            drawObjList.strLogicName = strName;
            drawObjList.strDescription = strDescription;
            drawObjList.userFunctionKind = (UserFunctionKind)nKind;
            drawObjList.nPeriod = nPeriod;
            drawObjList.bUserFunction = bUserFunction;
            if (bUserFunction)
                logicData.userFunctionList.Add(drawObjList);
            else
            {
                logicData.logicList.Add(drawObjList);
                logicData.SetLogicPos();
            }
            AddChange();
            return strName;
        }

        /// <summary>
        /// A renamed user function is renamed in the blocks that call it too.
        /// </summary>
        public bool ModifyProgram(string strOldName, string strNewName, string strDescription, int nKind, uint nPeriod, bool bUserFunction)
        {
            DrawObjList drawObjList = GetDrawObjList(strOldName, bUserFunction);
            if (drawObjList == null) return false;

            drawObjList.strLogicName = strNewName;
            drawObjList.strDescription = strDescription;
            drawObjList.nPeriod = nPeriod;
            if (bUserFunction)
            {
                drawObjList.userFunctionKind = (UserFunctionKind)nKind;
                foreach (DrawObjList list in GetVarDrawObjLists(true, null))
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        DrawObj obj = list.Get(i);
                        if (obj.drawKind == DrawKind.UserFunction && obj.Name == strOldName)
                            obj.Name = strNewName;
                    }
                }
            }
            AddChange();
            return true;
        }

        public bool DeleteProgram(string strName, bool bUserFunction)
        {
            ArrayList list = bUserFunction ? logicData.userFunctionList : logicData.logicList;
            int nPos = list.IndexOf(GetDrawObjList(strName, bUserFunction));
            if (!logicData.Delete(nPos, bUserFunction)) return false;

            if (!bUserFunction)
                logicData.SetLogicPos();
            AddChange();
            return true;
        }

        /// <summary>
        /// Makes the view of the program (or user function) the active document, opening it first
        /// when it is not open.
        /// </summary>
        public void OpenViewAndSetInfo(string strName, bool bUserFunction = false)
        {
            DrawObjList drawObjList = GetDrawObjList(strName, bUserFunction);
            if (drawObjList == null) return;

            // The tree shows a program just added or renamed by its name alone (no entries under
            // it); it is built again so that the program can be opened from it.
            TreeData treeData = null;
            if (projectPaneViewModel.TreeViewItems.Count > 0)
                treeData = projectPaneViewModel.GetProgramTreeItem(bUserFunction);
            if (treeData != null && treeData.Children != null)
            {
                foreach (TreeData item in treeData.Children)
                {
                    if (item.Children != null) continue;
                    projectPaneViewModel.SetProjectTree(logicData);
                    break;
                }
            }

            foreach (LogicViewModel document in documents)
            {
                if (document.objList != drawObjList) continue;
                ActiveDocument = document;
                return;
            }
            LogicViewModel model = new LogicViewModel(drawObjList);
            documents.Add(model);
            ActiveDocument = model;
        }

        /// <summary>
        /// Opens the program of a compile error and selects the element; a negative element is a
        /// line of C text, whose caret the caller sets.
        /// </summary>
        public void OpenViewAndSelectObj(int nLogicPos, int nObjPos, bool bUserFunction, int nPos)
        {
            DrawObjList drawObjList = logicData.Get(nLogicPos, bUserFunction);
            if (drawObjList == null) return;

            OpenViewAndSetInfo(drawObjList.strLogicName, bUserFunction);
            if (nObjPos < 0) return;
            // A view not drawn yet selects the element on its first render.
            if (ActiveViewModel.View == null)
                ActiveViewModel.nErrorObj = nObjPos;
            else
                ActiveViewModel.View.SelectAndShowObj(nObjPos);
        }

        /// <summary>
        /// After a rename: the tree gets the new name and its view becomes the active document.
        /// </summary>
        public void SetTreeInfo(string strName, bool bUserFunction)
        {
            OpenViewAndSetInfo(strName, bUserFunction);
        }

        /// <summary>
        /// Position of the active program in the project (its local memory table while monitoring).
        /// </summary>
        public int GetLogicPos()
        {
            if (ActiveViewModel == null) return 0;
            return ActiveViewModel.objList.nPos;
        }

        public void CommandGlobalVariable()
        {
            if (formGlobalVariable == null)
                formGlobalVariable = new FormVarData(mainWindow, logicData.varData, "");
            else formGlobalVariable.Activate();

            formGlobalVariable.Show();
        }

        public void CommandLocalVariable()
        {
            if (ActiveViewModel == null) return;
            CommandLocalVariable(ActiveViewModel.objList.strLogicName, ActiveViewModel.objList.bUserFunction);
        }

        /// <summary>
        /// One local-variable window: it shows the named program, replacing another program's window.
        /// </summary>
        public void CommandLocalVariable(string strProgram, bool bUserFunction = false)
        {
            DrawObjList drawObjList = GetDrawObjList(strProgram, bUserFunction);
            if (drawObjList == null) return;

            if (formLocalVariable != null)
            {
                if (strLocalVarProgram == strProgram && bLocalVarUserFunction == bUserFunction)
                {
                    formLocalVariable.Reload(mainWindow, drawObjList.varData);
                    formLocalVariable.Activate();
                    return;
                }
                formLocalVariable.Close();
            }
            formLocalVariable = new FormLocalVarData(mainWindow, drawObjList.varData, strProgram, bUserFunction);
            strLocalVarProgram = strProgram;
            bLocalVarUserFunction = bUserFunction;
            formLocalVariable.Show();
        }

        /// <summary>
        /// The memory map is the Memory tab of the global-variable window.
        /// </summary>
        public void CommandMemoryData()
        {
            // A new window selects the saved tab once it has loaded, so the saved tab is set too.
            Config.nVarTabPos = 1;
            CommandGlobalVariable();
            formGlobalVariable.tabControl.SelectedIndex = 1;
        }

        public LocalVarData GetActiveLocalVarData()
        {
            if (ActiveViewModel == null) return null;
            return ActiveViewModel.objList.varData;
        }

        /// <summary>
        /// Kind of an element name: a local or global variable (array elements by their array), a
        /// system name, a memory address typed in, or a number; any other name is taken as a global
        /// variable, which the check then reports. Variables and system names set the unit.
        /// </summary>
        public DataKind GetDataAndUnitKind(string strName, LocalVarData localVarData, ref UnitKind unitKind)
        {
            if (localVarData != null)
            {
                LocalVarObj localVarObj = localVarData.Get(strName, true);
                if (localVarObj != null)
                {
                    unitKind = (UnitKind)localVarObj.nUnit;
                    return DataKind.LOCAL;
                }
            }
            VarObj varObj = logicData.varData.Get(strName, true);
            if (varObj != null)
            {
                TagData tagData = ValueInfo.ParseMemory(0, varObj.strMemory);
                if (tagData != null)
                    unitKind = (UnitKind)tagData.nUnit;
                return DataKind.GLOBAL;
            }
            if (SystemMemory.Get(strName) != null)
            {
                unitKind = UnitKind.Word;
                return DataKind.SYSTEM;
            }
            if (Number.IsNumber(strName, true))
                return DataKind.VALUE;
            if (ValueInfo.ParseMemory(0, strName, unitKind) != null)
                return DataKind.MANUALINPUT;
            return DataKind.GLOBAL;
        }

        /// <summary>
        /// True when an element uses the variable: a global one in any program or user function, a
        /// local one in strProgram.
        /// </summary>
        public bool IsUsedVarName(string strName, bool bGlobal = true, string strProgram = "", bool bUserFunction = false)
        {
            foreach (DrawObjList drawObjList in GetVarDrawObjLists(bGlobal, GetDrawObjList(strProgram, bUserFunction)))
            {
                for (int i = 0; i < drawObjList.Count; i++)
                {
                    if (IsVarOfObj(drawObjList.Get(i), strName, bGlobal))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when a global variable, or a local one of localVarData, already has the name.
        /// </summary>
        public bool IsVarDuplication(string strName, LocalVarData localVarData, bool bShowMessage)
        {
            bool bDuplication = logicData.varData.Get(strName) != null;
            if (localVarData != null && localVarData.Get(strName) != null)
                bDuplication = true;

            if (bDuplication && bShowMessage)
                MessageBox.Show(strName + " : " + Resource.ExistVariableMessage, "MideZa");
            return bDuplication;
        }

        /// <summary>
        /// Renames a variable in the elements that use it (array elements keep their index): a global
        /// one everywhere, a local one in the program whose local variables are localVarData (the
        /// active program's when null).
        /// </summary>
        public void ModifyVarName(string strNewName, string strOldName, bool bGlobal = true, bool bUserFunction = false, LocalVarData localVarData = null)
        {
            if (localVarData == null)
                localVarData = GetActiveLocalVarData();
            DrawObjList localList = null;
            foreach (DrawObjList drawObjList in (bUserFunction ? logicData.userFunctionList : logicData.logicList))
            {
                if (drawObjList.varData == localVarData)
                    localList = drawObjList;
            }

            foreach (DrawObjList drawObjList in GetVarDrawObjLists(bGlobal, localList))
            {
                for (int i = 0; i < drawObjList.Count; i++)
                {
                    DrawObj obj = drawObjList.Get(i);
                    if (IsVarOfObj(obj, strOldName, bGlobal))
                        obj.valueInfo.strName = strNewName + obj.valueInfo.strName.Substring(strOldName.Length);
                }
            }
            if (ActiveViewModel != null && ActiveViewModel.View != null)
                ActiveViewModel.View.InvalidateVisual();
        }

        public void ShowAllPanes()
        {
            foreach (AbstractPaneViewModel pane in panes)
                pane.IsVisible = true;
        }

        public void HideAllPanes()
        {
            foreach (AbstractPaneViewModel pane in panes)
                pane.IsVisible = false;
        }

        /// <summary>
        /// The sheets' scroll viewers follow the new view area by themselves; the open sheets are
        /// drawn again for it.
        /// </summary>
        public void ExecuteSizeChange(int nViewX, int nViewY)
        {
            foreach (LogicViewModel document in documents)
            {
                if (document.View != null)
                    document.View.InvalidateVisual();
            }
        }

        /// <summary>
        /// No help file ships with the program: the About dialog is shown.
        /// </summary>
        public void CommandHelp()
        {
            DlgAbout dlg = new DlgAbout(mainWindow);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Checks the project; errors are listed in the result window (a double-click opens the
        /// element), otherwise the programs are compiled into the project folder.
        /// </summary>
        public void Compile()
        {
            if (formResult != null) formResult.Close();

            logicData.SetDataMemorySize();
            ArrayList errorList = new ArrayList();
            if (!logicData.Check(ref errorList))
            {
                formResult = new FormResult(mainWindow, errorList);
                formResult.Title = Resource.CompileResult;
                formResult.Show();
                MessageBox.Show(Resource.CompileErrorMessage, Resource.CompileResult);
                return;
            }
            // Compile shows its own message when it fails.
            if (!logicData.Compile()) return;
            MessageBox.Show(Resource.CompileOkMessage, Resource.CompileResult);
        }

        /// <summary>
        /// Asks to save a modified project; false when the user cancels or the save fails.
        /// </summary>
        private bool QuerySaveProject()
        {
            if (!IsModified) return true;

            MessageBoxResult result = MessageBox.Show(Resource.AskSaveProject, "MideZa", MessageBoxButton.YesNoCancel);
            if (result == MessageBoxResult.Cancel) return false;
            if (result == MessageBoxResult.Yes)
            {
                SaveFile();
                return !IsModified;
            }
            return true;
        }

        /// <summary>
        /// Puts a new or loaded project in place of the open one: its views and variable windows
        /// are closed, the tree is built, the first program is opened and undo starts from here.
        /// </summary>
        private void SetProject(LogicData logicDataNew)
        {
            CloseAllFiles();
            if (formGlobalVariable != null) formGlobalVariable.Close();
            if (formLocalVariable != null) formLocalVariable.Close();
            if (formResult != null) formResult.Close();

            logicData = logicDataNew;
            // The blocks that call a user function took their pins while the project was read, from
            // the project open then; they take them again from this project's functions.
            foreach (DrawObjList function in logicData.userFunctionList)
                foreach (DrawObjList drawObjList in GetVarDrawObjLists(true, null))
                    drawObjList.ModifyFunctionTmpl(function.strLogicName, function.varData);
            IsModified = false;
            undoRedo.Init(logicData, new UndoRedo.RestoreData(RestoreLogicData));
            projectPaneViewModel.SetProjectTree(logicData);
            OpenViewAndSetInfo(logicData.GetTaskName(0, false));
        }

        /// <summary>
        /// The program (or user function) of that name; null when there is none.
        /// </summary>
        private DrawObjList GetDrawObjList(string strName, bool bUserFunction)
        {
            if (bUserFunction)
                return logicData.GetUserFunction(strName);
            return logicData.Get(strName);
        }

        /// <summary>
        /// Where a variable can be used: every program and user function for a global one, the
        /// given one (if any) for a local one.
        /// </summary>
        private ArrayList GetVarDrawObjLists(bool bGlobal, DrawObjList localList)
        {
            ArrayList lists = new ArrayList();
            if (bGlobal)
            {
                lists.AddRange(logicData.logicList);
                lists.AddRange(logicData.userFunctionList);
            }
            else if (localList != null)
                lists.Add(localList);
            return lists;
        }

        /// <summary>
        /// True when the element names the variable, or an element of it ("A[2]" for "A").
        /// </summary>
        private bool IsVarOfObj(DrawObj obj, string strName, bool bGlobal)
        {
            if (obj.valueInfo == null) return false;
            if (obj.valueInfo.dataKind != (bGlobal ? DataKind.GLOBAL : DataKind.LOCAL)) return false;
            if (obj.valueInfo.strName == strName) return true;

            int nPos = 0;
            return ValueInfo.CheckAndGetArrayVar(obj.valueInfo.strName, ref nPos) == strName;
        }

        #endregion

        #region Drawing tool, undo/redo, clipboard, find and replace

        public DrawKind drawKind = DrawKind.Select;
        public Cursor[] drawCursors;
        public Cursor lineCursor;
        public DrawObjList clipboard = new DrawObjList();
        public UndoRedo undoRedo = new UndoRedo();
        public FormReplace formReplace;
        public string strExecutedFind = "";
        public string strExecutedReplace = "";
        public bool bFindWordOnly;

        /// <summary>
        /// The drawing tool; setting it updates the toolbar and the active sheet's cursor.
        /// </summary>
        public DrawKind DrawKind
        {
            get { return drawKind; }
            set
            {
                // SetDrawToolbar stores the tool in drawKind.
                mainWindow.SetDrawToolbar(value);
                if (ActiveViewModel != null)
                    ActiveViewModel.SetCursor();
            }
        }

        /// <summary>
        /// No cursor files ship with the program, so the tools use system cursors: the arrow to
        /// select, a cross to place an element and a pen over a free connector port.
        /// </summary>
        public void PrepareCursor()
        {
            drawCursors = new Cursor[(int)DrawKind.Count];
            for (int i = (int)DrawKind.Connector; i < (int)DrawKind.Count; i++)
                drawCursors[i] = Cursors.Cross;
            drawCursors[(int)DrawKind.Select] = Cursors.Arrow;
            lineCursor = Cursors.Pen;
        }

        /// <summary>
        /// Records a change of the project for undo.
        /// </summary>
        public void AddChange()
        {
            undoRedo.Add(logicData);
        }

        /// <summary>
        /// Puts the project restored by undo or redo in place: the open views show its sheets (a
        /// view whose sheet it lacks is closed) and the variable windows its variables.
        /// </summary>
        private void RestoreLogicData(object data)
        {
            logicData = (LogicData)data;
            // The links between elements are not copied; they are rebuilt as when a file is read.
            foreach (DrawObjList drawObjList in GetVarDrawObjLists(true, null))
                drawObjList.ConnectChain(new Point(0, 0), false);
            for (int i = documents.Count - 1; i >= 0; i--)
            {
                LogicViewModel document = documents[i];
                document.SetObjList(document.objList.bUserFunction);
                document.tagDatas = null;
                if (document.objList == null)
                {
                    documents.RemoveAt(i);
                    continue;
                }
                if (document.View == null) continue;
                document.View.drawTool.selectedObjs.Clear();
                if (document.View.bCLanguage)
                    document.View.textEditor.Text = document.objList.strCLanguage;
                document.View.InvalidateVisual();
            }

            if (formGlobalVariable != null)
            {
                // FormVarData.Reload keeps the variables it had for import and export, so the
                // window is opened again on the restored ones.
                formGlobalVariable.Close();
                CommandGlobalVariable();
            }
            if (formLocalVariable != null)
            {
                DrawObjList drawObjList = GetDrawObjList(strLocalVarProgram, bLocalVarUserFunction);
                if (drawObjList == null)
                    formLocalVariable.Close();
                else
                    formLocalVariable.Reload(mainWindow, drawObjList.varData);
            }
            IsModified = true;
        }

        /// <summary>
        /// Find and Replace share one window.
        /// </summary>
        public void ExecuteFind()
        {
            if (formReplace == null)
                formReplace = new FormReplace(mainWindow);
            else formReplace.Activate();

            formReplace.Show();
        }

        public void ExecuteReplace()
        {
            ExecuteFind();
        }

        /// <summary>
        /// Finds the next element (or text) after the selection in the active sheet; with nothing
        /// searched for yet, the find window opens.
        /// </summary>
        public void ExecuteFindReal()
        {
            if (ActiveViewModel == null) return;
            if (string.IsNullOrEmpty(strExecutedFind))
            {
                ExecuteFind();
                return;
            }
            ActiveViewModel.ExecuteFind(strExecutedFind, bFindWordOnly);
        }

        public void ExecuteReplaceReal()
        {
            if (ActiveViewModel == null) return;
            if (!CheckEnableModify(true, "")) return;
            ActiveViewModel.ExecuteReplace(strExecutedFind, strExecutedReplace, bFindWordOnly);
        }

        public void ExecuteReplaceAll()
        {
            if (ActiveViewModel == null) return;
            if (!CheckEnableModify(true, "")) return;
            ActiveViewModel.ExecuteReplaceAll(strExecutedFind, strExecutedReplace, bFindWordOnly);
        }

        #endregion

        #region Controller link

        public CommDevice myDevice;
        public MyProtocolAobClient myProtocol;
        public bool bResetNeeded;
        public FormCPUControl formCPUControl;
        public FormCommStatus formCommStatus;
        public FormConsole formConsole;
        public FormCommDebugging formCommDebugging;
        public FormControllerSetting formControllerSetting;

        /// <summary>
        /// Opens myDevice as Config.nDeviceType says: the serial port or the TCP link (any other
        /// type leaves it closed). Runs on the polling thread; the device never throws, and a
        /// failure leaves it closed with the reason in its sErrorMessage.
        /// </summary>
        public void Connect()
        {
            if (Config.nDeviceType == Config.DEVICE_TYPE_SERIAL)
                myDevice.OpenSerial(Config.sComPort, Config.nComBaud);
            else if (Config.nDeviceType == Config.DEVICE_TYPE_LAN)
                myDevice.OpenTcp(Config.sTcpIP, Config.nTcpPort);
            else
                myDevice.Close();
        }

        public void UnInitDevice()
        {
            myDevice.Close();
        }

        public bool IsPortReady()
        {
            if (myDevice.Connected)
                return true;
            MessageBox.Show(Resource.NotConnected + "\n" + myDevice.sErrorMessage, "MideZa");
            return false;
        }

        /// <summary>
        /// The communication settings dialog; on OK the settings are saved and the polling thread
        /// opens the link again with them.
        /// </summary>
        public void SetConfig()
        {
            DlgCommSetting dlg = new DlgCommSetting(MainWindow);
            if (dlg.ShowDialog() != true)
                return;
            Config.Save();
            threadComm.bReconnect = true;
        }

        /// <summary>
        /// The controller settings window loads every tab from the controller; it is shown only
        /// when all of them loaded (it has told the user otherwise).
        /// </summary>
        public void SetControllerInfo()
        {
            if (formControllerSetting != null)
            {
                formControllerSetting.Activate();
                return;
            }
            formControllerSetting = new FormControllerSetting(MainWindow);
            if (formControllerSetting.bStatus)
                formControllerSetting.Show();
            else
            {
                formControllerSetting.Close();
                formControllerSetting = null;
            }
        }

        /// <summary>
        /// Sends a CPU command (CC_CPU_STATUS with CPU_STATUS_CLEAR/RUN/PAUSE, or CC_CHANNEL_DEBUG
        /// with a channel). With bAsk the user confirms it first and is told the result; without,
        /// it is sent silently.
        /// </summary>
        public void CommandCPUCommand(int nCommand, int nValue, bool bAsk)
        {
            if (bAsk)
            {
                string strCommand = Resource.Stop;
                if (nValue == MyProtocolAobClient.CPU_STATUS_CLEAR)
                    strCommand = Resource.Clear;
                else if (nValue == MyProtocolAobClient.CPU_STATUS_RUN)
                    strCommand = Resource.Run;
                if (MessageBox.Show(strCommand + Resource.AskExecuteCommandMessage, "MideZa", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    return;
            }
            EnumProtocolReturnCode ret = myProtocol.CommandCPU(Config.nStation, nCommand, nValue);
            if (!bAsk)
                return;
            if (ret == EnumProtocolReturnCode.Success)
                MessageBox.Show(Resource.ExecuteCommandOkMessage, "MideZa");
            else
                MessageBox.Show(Resource.ExecuteCommandErrorMessage + "\n" + myProtocol.sErrorMessage, "MideZa");
        }

        /// <summary>
        /// The CPU label of the status pane: stops a running CPU and runs a stopped one, after asking.
        /// </summary>
        public void AskAndExecuteCommandCPUStatus()
        {
            if (threadComm.strCpuStatus == Resource.Run)
                CommandCPUCommand(MyProtocolAobClient.CC_CPU_STATUS, MyProtocolAobClient.CPU_STATUS_PAUSE, true);
            else
                CommandCPUCommand(MyProtocolAobClient.CC_CPU_STATUS, MyProtocolAobClient.CPU_STATUS_RUN, true);
        }

        /// <summary>One raw reading of analog input nPoint with its low (bHigh 0) or high reference applied.</summary>
        public bool CommandCalibration(int nPoint, int bHigh, ref ushort nValue)
        {
            if (myProtocol.ReadCalibration(Config.nStation, nPoint, bHigh) != EnumProtocolReturnCode.Success)
                return false;
            nValue = (ushort)myProtocol.ReturnData;
            return true;
        }

        /// <summary>Restarts the controller so that settings written to it take effect.</summary>
        public void ResetCommand(int nKind)
        {
            if (myProtocol.Reset(Config.nStation, nKind) != EnumProtocolReturnCode.Success)
                MessageBox.Show(Resource.ExecuteCommandErrorMessage + "\n" + myProtocol.sErrorMessage, "MideZa");
        }

        /// <summary>
        /// Console text from the polling thread: shown in the console window, if open, on the UI thread.
        /// </summary>
        public void AddConsoleData(string strData)
        {
            // The controller answers "" on most polls; only text is worth a trip to the UI thread.
            if (formConsole == null || string.IsNullOrEmpty(strData))
                return;
            mainWindow.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (formConsole != null)
                    formConsole.AddString(strData);
            }));
        }

        /// <summary>
        /// Each frame the client sends or receives, from whichever thread made the request: shown
        /// in the communication debugging window, if open, on the UI thread.
        /// </summary>
        private void ShowTraffic(string strLine)
        {
            if (formCommDebugging == null)
                return;
            mainWindow.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (formCommDebugging != null)
                    formCommDebugging.AddString(strLine + "\r\n");
            }));
        }

        #endregion

        #region Download, upload, monitoring and memory view

        public bool ReInitViewMemoryInfo;
        public FormDownload formDownload;
        public FormViewMemory formViewMemory;

        /// <summary>
        /// File kinds of a download besides DownloadData.DOWNLOAD_KIND_SRCFILE (0): the memory and
        /// variable data file, then one kind for each task in task order.
        /// </summary>
        const int DOWNLOAD_KIND_DATFILE = 1;
        const int DOWNLOAD_KIND_TASK = 2;
        /// <summary>Largest block MyProtocolAobClient.DownloadFile and UploadFile carry in one frame.</summary>
        const int MAX_BLOCK_SIZE = 60000;

        private bool isDebugging;

        /// <summary>
        /// Monitoring: while set, the active sheet's tags are read on each poll (its
        /// LogicViewModel.SetCommCallback hooks or unhooks the reads) and a click writes a point.
        /// </summary>
        public bool IsDebugging
        {
            get { return isDebugging; }
            set
            {
                isDebugging = value;
                if (ActiveViewModel != null)
                    ActiveViewModel.SetCommCallback();
                else if (!value)
                {
                    ThreadComm.debuggingLogicViewModel = null;
                    ThreadComm.procViewLogic = null;
                }
            }
        }

        /// <summary>
        /// Firmware from 2.1.1.0 takes program files in blocks of 100 bytes; older firmware takes
        /// each file in one block.
        /// </summary>
        int GetBlockSize()
        {
            return threadComm.IsDownloadSize100Byte() ? 100 : MAX_BLOCK_SIZE;
        }

        /// <summary>
        /// Sends the compile output of the project (for old firmware its "_old" files): each task's
        /// code with its header, the memory and variable data file, and with bDownloadSource the
        /// project file, so that Upload can read it back.
        /// </summary>
        public void Download(bool bDownloadSource, bool bOldVersion)
        {
            if (MessageBox.Show(Resource.AskDownloadMessage, "MideZa", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                return;
            // Old firmware runs no arrays, user functions or newer functions; the check tells which one it found.
            if (bOldVersion && logicData.IsUseNewVersionFunction(ThreadComm.sFirmwareVersion + " : "))
                return;

            // Indexed by file kind; the source stays null unless it is sent.
            byte[][] blocks = new byte[DOWNLOAD_KIND_TASK + logicData.Count][];
            byte[] data;
            for (int i = 0; i < logicData.Count; i++)
            {
                // A task without code has not been compiled.
                if (logicData.GetFileSize(i) <= 0)
                {
                    MessageBox.Show(Resource.NotExistCompileData, "MideZa");
                    return;
                }
                data = logicData.LoadFile(i, bOldVersion);
                if (data == null)
                {
                    MessageBox.Show(Resource.DownloadErrorMessage, "MideZa");
                    return;
                }
                DrawObjList drawObjList = logicData.Get(i, false);
                // Local memory: the task's own, then that of the user functions it calls. The
                // variable slots lie in LogicInfo's data area, with the stack after it.
                uint nLocalMemSize = (uint)drawObjList.varData.GetMemSize() + GetUserFunctionMemSize(drawObjList);
                blocks[DOWNLOAD_KIND_TASK + i] = DownloadData.Make(nLocalMemSize, LogicInfo.DATA_MEMORY_SIZE, drawObjList.strLogicName, drawObjList.nPeriod, data);
            }
            data = FileEx.LoadFile(logicData.GetPathFile(logicData.strProjectName + (bOldVersion ? "_old.dat" : ".dat")), true);
            if (data == null)
            {
                MessageBox.Show(Resource.DownloadErrorMessage, "MideZa");
                return;
            }
            blocks[DOWNLOAD_KIND_DATFILE] = DownloadData.Make(DOWNLOAD_KIND_DATFILE, data);
            if (bDownloadSource)
            {
                data = logicData.LoadFile(-1);
                if (data == null)
                {
                    MessageBox.Show(Resource.DownloadErrorMessage, "MideZa");
                    return;
                }
                blocks[DownloadData.DOWNLOAD_KIND_SRCFILE] = DownloadData.Make(DownloadData.DOWNLOAD_KIND_SRCFILE, data);
            }

            // Old firmware takes each file in one block, so each must fit one.
            int nBlockSize = GetBlockSize();
            foreach (byte[] block in blocks)
            {
                if (block != null && nBlockSize == MAX_BLOCK_SIZE && block.Length > MAX_BLOCK_SIZE)
                {
                    MessageBox.Show(Resource.ExceedDownloadSizeMessage1 + " (" + block.Length + " > " + MAX_BLOCK_SIZE + ")\n" + Resource.ExceedDownloadSizeMessage2, "MideZa");
                    return;
                }
            }

            threadComm.PauseBasicComm(true);
            EnumProtocolReturnCode ret = myProtocol.DownloadStart(Config.nStation);
            for (int nKind = 0; nKind < blocks.Length && ret == EnumProtocolReturnCode.Success; nKind++)
            {
                if (blocks[nKind] != null)
                    ret = myProtocol.DownloadFile(Config.nStation, nKind, blocks[nKind], nBlockSize);
            }
            if (ret == EnumProtocolReturnCode.Success)
                ret = myProtocol.DownloadEnd(Config.nStation);
            threadComm.PauseBasicComm(false);

            if (ret == EnumProtocolReturnCode.Success)
                MessageBox.Show(Resource.DownloadOkMessage, "MideZa");
            else
                MessageBox.Show(Resource.DownloadErrorMessage1 + "\n" + myProtocol.sErrorMessage, "MideZa");
        }

        /// <summary>
        /// Local memory of the user functions a task calls and those they call, which the compile
        /// places after the task's own (from nOrgMemorySize); each function counts once.
        /// </summary>
        uint GetUserFunctionMemSize(DrawObjList drawObjList)
        {
            ArrayList used = new ArrayList();
            used.Add(drawObjList);
            int nSize = 0;
            for (int i = 0; i < used.Count; i++)
            for (int j = 0; j < ((DrawObjList)used[i]).Count; j++)
            {
                DrawObj drawObj = ((DrawObjList)used[i]).Get(j);
                if (drawObj.drawKind != DrawKind.UserFunction)
                    continue;
                DrawObjList userFunction = logicData.GetUserFunction(drawObj.Name);
                if (userFunction == null || used.Contains(userFunction))
                    continue;
                used.Add(userFunction);
                nSize += userFunction.varData.GetMemSize();
            }
            return (uint)nSize;
        }

        /// <summary>
        /// Reads the project file that a download with its source left in the controller, saves it
        /// as project strProjectName in folder strPath and opens it.
        /// </summary>
        public void Upload(string strProjectName, string strPath)
        {
            if (!QuerySaveProject()) return;

            threadComm.PauseBasicComm(true);
            EnumProtocolReturnCode ret = myProtocol.UploadFile(Config.nStation, DownloadData.DOWNLOAD_KIND_SRCFILE, GetBlockSize());
            threadComm.PauseBasicComm(false);
            if (ret == EnumProtocolReturnCode.NoData)
            {
                MessageBox.Show(Resource.NotExistUploadDataMessage, "MideZa");
                return;
            }
            // The source went down as DownloadData.Make(DOWNLOAD_KIND_SRCFILE, file): a 4-byte kind, then the file.
            byte[] data = (byte[])myProtocol.ReturnData;
            if (ret != EnumProtocolReturnCode.Success || data.Length < 4)
            {
                MessageBox.Show(Resource.UploadErrorMessage + "\n" + myProtocol.sErrorMessage, "MideZa");
                return;
            }

            // As OpenFile: the project folder is set for the save and the load, and put back when
            // the uploaded project cannot be opened.
            string strOldProjectPath = App.strProjectPath;
            LogicData uploaded = new LogicData();
            uploaded.SetProjectPath(strPath, strProjectName);
            uploaded.strProjectName = strProjectName;
            string strPathFile = uploaded.GetPathFile(null, true);
            if (!FileEx.SaveFile(strPathFile, BytesData.GetData(data, 4, data.Length - 4)))
            {
                App.strProjectPath = strOldProjectPath;
                MessageBox.Show(Resource.UploadFileSaveError, "MideZa");
                return;
            }
            if (!uploaded.Load(strPathFile) || !CheckPassword(uploaded.strPassword, true))
            {
                App.strProjectPath = strOldProjectPath;
                return;
            }
            SetProject(uploaded);
            MessageBox.Show(Resource.UploadOkMessage, "MideZa");
        }

        #endregion
    }
}
