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

        public bool IsNumberVisible
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public void NewFile(string strProjectName, string strPath, string strPassword, EnumModel deviceKind) { throw new NotImplementedException(); }
        public string GetBasePath(bool bMakePath) { throw new NotImplementedException(); }
        public void OpenFile() { throw new NotImplementedException(); }
        public void SaveFile() { throw new NotImplementedException(); }
        public void SaveFileAs() { throw new NotImplementedException(); }
        public string GetPathFile(string strFile, bool bMakePath) { throw new NotImplementedException(); }
        public void CloseFile() { throw new NotImplementedException(); }
        public void CloseFile(string strName) { throw new NotImplementedException(); }
        public void CloseAllFiles() { throw new NotImplementedException(); }
        public bool QueryCanCloseFile(LogicViewModel document) { throw new NotImplementedException(); }
        public bool OnApplicationClosing() { throw new NotImplementedException(); }
        public bool CheckPassword(string strPassword, bool bShowMessage) { throw new NotImplementedException(); }
        public bool CheckEnableModify(bool bShowMessage = false, string strCommand = "") { throw new NotImplementedException(); }
        public string AppendProgram(string strName, string strDescription, int nKind, uint nPeriod, bool bUserFunction) { throw new NotImplementedException(); }
        public bool ModifyProgram(string strOldName, string strNewName, string strDescription, int nKind, uint nPeriod, bool bUserFunction) { throw new NotImplementedException(); }
        public bool DeleteProgram(string strName, bool bUserFunction) { throw new NotImplementedException(); }
        public void OpenViewAndSetInfo(string strName, bool bUserFunction = false) { throw new NotImplementedException(); }
        public void OpenViewAndSelectObj(int nLogicPos, int nObjPos, bool bUserFunction, int nPos) { throw new NotImplementedException(); }
        public void SetTreeInfo(string strName, bool bUserFunction) { throw new NotImplementedException(); }
        public int GetLogicPos() { throw new NotImplementedException(); }
        public void CommandGlobalVariable() { throw new NotImplementedException(); }
        public void CommandLocalVariable() { throw new NotImplementedException(); }
        public void CommandLocalVariable(string strProgram, bool bUserFunction = false) { throw new NotImplementedException(); }
        public void CommandMemoryData() { throw new NotImplementedException(); }
        public LocalVarData GetActiveLocalVarData() { throw new NotImplementedException(); }
        public DataKind GetDataAndUnitKind(string strName, LocalVarData localVarData, ref UnitKind unitKind) { throw new NotImplementedException(); }
        public bool IsUsedVarName(string strName, bool bGlobal = true, string strProgram = "", bool bUserFunction = false) { throw new NotImplementedException(); }
        public bool IsVarDuplication(string strName, LocalVarData localVarData, bool bShowMessage) { throw new NotImplementedException(); }
        public void ModifyVarName(string strNewName, string strOldName, bool bGlobal = true, bool bUserFunction = false, LocalVarData localVarData = null) { throw new NotImplementedException(); }
        public void ShowAllPanes() { throw new NotImplementedException(); }
        public void HideAllPanes() { throw new NotImplementedException(); }
        public void ExecuteSizeChange(int nViewX, int nViewY) { throw new NotImplementedException(); }
        public void CommandHelp() { throw new NotImplementedException(); }
        public void Compile() { throw new NotImplementedException(); }

        #endregion

        #region Drawing tool, undo/redo, clipboard, find and replace

        public DrawKind drawKind = DrawKind.Select;
        public Cursor[] drawCursors;
        public Cursor lineCursor;
        public DrawObjList clipboard;
        public UndoRedo undoRedo = new UndoRedo();
        public FormReplace formReplace;
        public string strExecutedFind = "";
        public string strExecutedReplace = "";
        public bool bFindWordOnly;

        public DrawKind DrawKind
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public void PrepareCursor() { throw new NotImplementedException(); }
        public void AddChange() { throw new NotImplementedException(); }
        public void ExecuteFind() { throw new NotImplementedException(); }
        public void ExecuteReplace() { throw new NotImplementedException(); }
        public void ExecuteFindReal() { throw new NotImplementedException(); }
        public void ExecuteReplaceReal() { throw new NotImplementedException(); }
        public void ExecuteReplaceAll() { throw new NotImplementedException(); }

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

        public void Connect() { throw new NotImplementedException(); }
        public void UnInitDevice() { throw new NotImplementedException(); }
        public bool IsPortReady() { throw new NotImplementedException(); }
        public void SetConfig() { throw new NotImplementedException(); }
        public void SetControllerInfo() { throw new NotImplementedException(); }
        public void CommandCPUCommand(int nCommand, int nValue, bool bAsk) { throw new NotImplementedException(); }
        public void AskAndExecuteCommandCPUStatus() { throw new NotImplementedException(); }
        public bool CommandCalibration(int nPoint, int bHigh, ref ushort nValue) { throw new NotImplementedException(); }
        public void ResetCommand(int nKind) { throw new NotImplementedException(); }
        public void AddConsoleData(string strData) { throw new NotImplementedException(); }

        #endregion

        #region Download, upload, monitoring and memory view

        public bool ReInitViewMemoryInfo;
        public FormDownload formDownload;
        public FormViewMemory formViewMemory;

        public bool IsDebugging
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public void Download(bool bDownloadSource, bool bOldVersion) { throw new NotImplementedException(); }
        public void Upload(string strProjectName, string strPath) { throw new NotImplementedException(); }

        #endregion
    }
}
