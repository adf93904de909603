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

        /// <summary>
        /// Opens myDevice as Config.nDeviceType says: the serial port or the TCP link (any other
        /// type leaves it closed). Runs on the polling thread, which has no try/catch, so nothing
        /// may escape: a failure leaves myDevice closed with the reason in its sErrorMessage.
        /// </summary>
        public void Connect()
        {
            // The traffic log is hooked here, once, because the polling thread connects first.
            myProtocol.Traffic -= ShowTraffic;
            myProtocol.Traffic += ShowTraffic;
            try
            {
                if (Config.nDeviceType == Config.DEVICE_TYPE_SERIAL)
                    myDevice.OpenSerial(Config.sComPort, Config.nComBaud);
                else if (Config.nDeviceType == Config.DEVICE_TYPE_LAN)
                    myDevice.OpenTcp(Config.sTcpIP, Config.nTcpPort);
                else
                    myDevice.Close();
            }
            catch (Exception e)
            {   // e.g. a port name or speed the serial port refuses before it opens
                myDevice.Close();
                myDevice.sErrorMessage = e.Message;
            }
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
                uint nLocalMemSize = (uint)drawObjList.varData.GetMemSize();
                blocks[DOWNLOAD_KIND_TASK + i] = DownloadData.Make(nLocalMemSize, nLocalMemSize + GetUserFunctionMemSize(drawObjList), drawObjList.strLogicName, drawObjList.nPeriod, data);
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
        /// Local memory of the user functions a task calls, which the compile places after the
        /// task's own (LogicData.CompileUserFunction); each function counts once.
        /// </summary>
        uint GetUserFunctionMemSize(DrawObjList drawObjList)
        {
            ArrayList used = new ArrayList();
            int nSize = 0;
            for (int j = 0; j < drawObjList.Count; j++)
            {
                DrawObj drawObj = drawObjList.Get(j);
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

            LogicData uploaded = new LogicData();
            uploaded.SetProjectPath(strPath, strProjectName);
            uploaded.strProjectName = strProjectName;
            string strPathFile = uploaded.GetPathFile(null, true);
            if (!FileEx.SaveFile(strPathFile, BytesData.GetData(data, 4, data.Length - 4)))
            {
                MessageBox.Show(Resource.UploadFileSaveError, "MideZa");
                return;
            }
            if (!uploaded.Load(strPathFile))
                return;

            CloseAllFiles();
            logicData = uploaded;
            IsModified = false;
            ProjectPaneViewModel.SetProjectTree(logicData);
            if (logicData.Count > 0)
                OpenViewAndSetInfo(logicData.GetTaskName(0, false));
            MessageBox.Show(Resource.UploadOkMessage, "MideZa");
        }

        #endregion
    }
}
