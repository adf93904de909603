/*
 * Runs the application's main window. It restores and saves the window bounds and the AvalonDock
 * layout, supplies the file and message dialogs that the view model requests through
 * IDialogProvider, and sends menu, toolbar and command events either to the shared App.MainModel
 * or to the active document's LogicViewModel. Toolbar click handlers reuse the matching _Executed
 * handlers and pass null event arguments. CanExecute handlers enable each command based on whether
 * a document is active, logic data is loaded, objects are selected or the clipboard holds items.
 * On close, App.MainModel is asked first; then the layout and bounds are saved and communication
 * and the device are shut down.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;
using CommonLib;
using AvalonDock;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;

using Microsoft.Windows.Controls;
using MideZa.Logic;
using ViewModels;

using AvalonDockMVVM;

namespace MideZa
{
    public partial class MainWindow : Window, IDialogProvider
    {
        /// <summary>
        /// Layout file name. It is appended directly to the application path, so the layout is read
        /// from and written to the executable's folder.
        /// </summary>
        private static readonly string LayoutFileName = "ALRATRALayoutFile.xml";
        /// <summary>
        /// Manifest resource name of the embedded layout. It is used only when the layout file does
        /// not exist yet, for example on first run.
        /// </summary>
        private static readonly string DefaultLayoutResourceName = "MideZa.Resources.DefaultLayoutFile.xml";
        /// <summary>
        /// Full layout file path, set once in the constructor. Both the restore on dock load and
        /// the save in Window_Closing use it, so the two always touch the same file.
        /// </summary>
        private string strLayoutFilePath;

        /// <summary>
        /// The language flag is set before InitializeComponent, so anything built during
        /// initialization already sees the English setting.
        /// </summary>
        public MainWindow()
        {
            // 영문 버전을 위해
            if (Resource.Language == "English") App.bKorean = false;
            // Must run before any use of toolBar, toolBarOnline, VisibleNumberMenu or
            // menuDebugging later in this constructor, because those fields are created here.
            InitializeComponent();

            // WindowPos 복원
            if (Config.windowPos.Width != 0d && Config.windowPos.Height != 0d)
            {
                // Saved bounds are applied only when both width and height are non-zero. A zero
                // size means nothing was stored yet, and the window then opens maximized. A saved
                // maximized state is applied later, in avalonDockHost_Loaded.
                this.Left = Config.windowPos.X;
                this.Top = Config.windowPos.Y;
                this.Width = Config.windowPos.Width;
                this.Height = Config.windowPos.Height;
            }
            else this.WindowState = WindowState.Maximized;

            // Plain string concatenation with no separator added, so the path is valid only if
            // GetAppPath returns a folder path that ends with a separator.
            strLayoutFilePath = ExePath.GetAppPath() + LayoutFileName;

            // View가 ViewModel에 연결되도록 합니다.
            this.DataContext = new MainWindowViewModel(this);

            // Starts in select mode, so the select tool button shows its pushed image and every
            // other tool button shows its normal image.
            SetDrawToolbar(DrawKind.Select);
            // Sets the debugging toolbar image and menu check mark to match the model's current
            // IsDebugging value.
            SetDebuggingMenu();

            // When the number option is enabled, the menu check mark is taken from the model. When
            // it is disabled, numbers are forced off and the menu item is removed from the layout,
            // so the user cannot turn them on.
            if (Config.bUseViewNumber)
            {
                VisibleNumberMenu.IsChecked = App.MainModel.IsNumberVisible;
            }
            else
            {
                App.MainModel.IsNumberVisible = false;
                VisibleNumberMenu.Visibility = Visibility.Collapsed;
            }

            // Runs last, after the DataContext and toolbars are set up.
            App.MainModel.PrepareCursor();
        }


        /// <summary>
        /// 2013.06.07
        /// 코드가 많이 중복되기 때문에 속성을 정의하여 접근
        /// </summary>
        private LogicViewModel ViewModel
        {
            // Shorthand for the active document. Handlers below test it for null, which means no
            // document is active, before calling document commands.
            get
            {
                return App.MainModel.ActiveDocument;
            }
        }
        
        #region IDialogProvider 멤버

        /// <summary>
        /// 2013.06.07
        /// 파일을 열기 위해 경로를 선택한다.
        /// </summary>
        /// <param name="filePath">임시(초기) 찾기 경로</param>
        /// <returns>true이면 경로 파일 결정됨</returns>
        public bool UserSelectsFileToOpen(ref string filePath, string strFilter)
        {
            // filePath works both ways: on entry it is the initial directory, on return it holds
            // the chosen file or null.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = filePath;
            dlg.Filter = strFilter;

            // ShowDialog returns a nullable bool. Only true counts as a choice; false and null
            // both take the cancel branch.
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                filePath = dlg.FileName;
                return true;
            }
            else
            {
                // A cancelled dialog overwrites the caller's path with null, so callers must test
                // the return value before using filePath.
                filePath = null;
                return false;
            }
        }
        /// <summary>
        /// Overload that applies the default filter for *.logic files.
        /// </summary>
        public bool UserSelectsFileToOpen(ref string filePath)
        {
            return UserSelectsFileToOpen(ref filePath, "Logic File|*.logic");
        }


        /// <summary>
        /// 2013.06.07
        /// 파일을 저장하기 위해 경로를 선택한다.
        /// </summary>
        /// <param name="filePath">임시(초기) 찾기 경로</param>
        /// <returns>true이면 경로 파일 결정됨</returns>
        public bool UserSelectsFileToSave(ref string filePath, string strFileName, string strFilter)
        {
            // Same in/out contract as the open dialog. strFileName pre-fills the name box, and the
            // chosen full path replaces filePath.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.InitialDirectory = filePath;
            dlg.Filter = strFilter;
            dlg.FileName = strFileName;

            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                filePath = dlg.FileName;
                return true;
            }
            else
            {
                filePath = null;
                return false;
            }
        }

        /// <summary>
        /// 2013.06.07
        /// 에러 메시지를 띄운다.
        /// </summary>
        public void ErrorMessage(string msg)
        {
            // Passing this window as owner makes the message box modal over the main window.
            MessageBox.Show(this, msg, "ALRATRA Studio", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// 2013.06.12
        /// "다른이름으로 저장"인데, 이름을 변경하게 할 것인지를 물어본다.
        /// </summary>
        public bool UserSelectsNewFilePath(string oldFilePath, out string newFilePath)
        {
            newFilePath = "";
            return true;
        }
        /// <summary>
        /// 2013.06.07
        /// 수정된 문서를 닫을 때, 어떻게 처리할 것인지를 물어본다.
        /// </summary>
        /// <returns>true이면 저장 처리 포함, false이면 저장하지 않음</returns>
        public bool QueryCloseModifiedDocument(AbstractViewModel document)
        {
            return true;
        }

        /// <summary>
        /// 2013.06.07
        /// 수정된 문서가 있을 때
        /// 종료할 때 어떻게 처리할 것인지를 물어본다.
        /// </summary>
        /// <returns>true이면 저장 처리 포함, false이면 저장하지 않음</returns>
        public bool QueryCloseApplicationWhenDocumentsModified()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// 2013.06.13
        /// 새로 만들기
        /// </summary>
        private void NewFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Stops when App.MainModel refuses the change, using the check it makes with the
            // NewFile resource text.
            if (!App.MainModel.CheckEnableModify(true, Resource.NewFile)) return;

            // 2011.05.18
            DlgNewFile dlg = new DlgNewFile(this, "", "", (int)EnumModel.PL17);
            // Returns when the user cancels, so NewFile receives only values from a confirmed
            // dialog.
            if (dlg.ShowDialog() == false) return;

            // Every project setting comes from the dialog's public fields after it closes.
            App.MainModel.NewFile(dlg.strProjectName, dlg.strDescription, dlg.strPath, dlg.strPassword, dlg.deviceKind);
        }

        /// <summary>
        /// 2013.06.15
        /// 파일을 연다.
        /// </summary>
        private void OpenFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            App.MainModel.OpenFile();
        }

        /// <summary>
        /// 2013.06.15
        /// 파일을 저장한다.
        /// </summary>
        private void SaveFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            App.MainModel.SaveFile();
        }

        /// <summary>
        /// 2013.06.15
        /// 다른 파일로 저장한다.
        /// </summary>
        private void SaveFileAs_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            App.MainModel.SaveFileAs();
        }

        /// <summary>
        /// 2013.06.16
        /// 활성화된 파일을 닫기
        /// </summary>
        private void CloseFile_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            App.MainModel.CloseFile();
        }

        /// <summary>
        /// 2013.06.22
        /// 모든 열려있는 문서를 닫기
        /// </summary>
        void CloseAllFiles_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            App.MainModel.CloseAllFiles();
        }

        /// <summary>
        /// 2013.07.10
        /// </summary>
        private void ShowAllPanes_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            App.MainModel.ShowAllPanes();
        }

        /// <summary>
        /// 2013.07.02
        /// </summary>
        private void HideAllPanes_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            App.MainModel.HideAllPanes();
        }

        /// <summary>
        /// 2013.06.17
        /// 어플리케이션을 종료한다.
        /// </summary>
        private void Exit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Close raises Window_Closing, so exiting through this command still goes through the
            // unsaved-document check and the layout save.
            Close();
        }

        /// <summary>
        /// 2013.07.02
        /// Avalon Dock가 로드 되었을 때, 레이아웃을 복원한다.
        /// </summary>
        private void avalonDockHost_AvalonDockLoaded(object sender, EventArgs e)
        {
            // Exceptions from restoring either source are caught and ignored, so a damaged layout
            // file does not stop the window from loading.
            try
            {
                if (File.Exists(strLayoutFilePath))
                {
                    // A layout saved by an earlier session takes priority over the embedded
                    // default.
                    avalonDockHost.DockingManager.RestoreLayout(strLayoutFilePath);
                }
                else
                {
                    // 파일이 없다면 레이아웃 리소스에서 읽어드린다.
                    System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                    // The stream is disposed as soon as RestoreLayout returns.
                    using (Stream stream = asm.GetManifestResourceStream(DefaultLayoutResourceName))
                    {
                        avalonDockHost.DockingManager.RestoreLayout(stream);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 2013.07.01
        /// 문서가 닫힐 때,
        /// 수정되었다면 다른이름으로 저장할 것인지를 물어보기
        /// </summary>
        private void avalonDockHost_DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            
            // The cast assumes every docked document is a LogicViewModel. A different type would
            // throw here.
            LogicViewModel document = (LogicViewModel)e.Document;
            if (!App.MainModel.QueryCanCloseFile(document))
            {
                // Cancelling keeps the document pane open when App.MainModel reports that it may
                // not close.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 2013.06.22
        /// 윈도우 종료 시, 문서를 닫을 때 Modified인 문서가 있으면
        /// 저장 여부를 묻는다.
        /// 
        /// 2013.07.02
        /// Dock 상태를 저장한다.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // 2013.07.01 AvalonDock 버전
            if (App.MainModel.OnApplicationClosing() == false)
            {
                // Cancel keeps the window open, and none of the saving or shutdown below runs.
                e.Cancel = true;
            }
            else
            {
                // 독 레이아웃 저장
                try
                {
                    // The dock layout is written first. If it throws, the bounds and Config.Save
                    // are skipped, but the shutdown calls after the try still run.
                    avalonDockHost.DockingManager.SaveLayout(strLayoutFilePath);

                    // 윈도우 위치와 크기 등 저장
                    Config.windowState = WindowState;
                    // The current state is recorded before switching to Normal. Switching first
                    // would always store Normal. Switching also makes Left, Top and the actual
                    // size report the normal bounds rather than the maximized screen area.
                    WindowState = WindowState.Normal;
                    Config.windowPos.X = Left;
                    Config.windowPos.Y = Top;
                    Config.windowPos.Width = ActualWidth;
                    Config.windowPos.Height = ActualHeight;

                    Config.Save();
                }
                catch
                {
                }

                // The communication thread is stopped and then the device is released. Both run
                // only when closing was not cancelled, even if saving the layout failed.
                App.MainModel.threadComm.UnInitThread();

                App.MainModel.UnInitDevice();
            }
        }

        /// <summary>
        /// The two arrays are parallel and also match the order of the first eleven toolBar items:
        /// entry i gives both the resource key and the DrawKind for button i. Each item must be a
        /// Button, or the cast yields null and setting Content throws.
        /// </summary>
        public void SetDrawToolbar(DrawKind drawKind)
        {
            string[] str =
            {
                "ToolbarSelect",
                "ToolbarContact",
                "ToolbarContactNC",
                "ToolbarContactPTS",
                "ToolbarContactNTS",
                "ToolbarCoil",
                "ToolbarCoilNC",
                "ToolbarLabelIn",
                "ToolbarLabelOut",
                "ToolbarFunction",
                "ToolbarComment",
            };
            DrawKind[] kind =
            {
                DrawKind.Select,
                DrawKind.Contact,
                DrawKind.ContactNC,
                DrawKind.ContactPTS,
                DrawKind.ContactNTS,
                DrawKind.Coil,
                DrawKind.CoilNC,
                DrawKind.LabelIn,
                DrawKind.LabelOut,
                DrawKind.Function,
                DrawKind.Comment,
            };

            // The model's field is set before the images are updated, so it changes even if a
            // resource lookup fails.
            App.MainModel.drawKind = drawKind;
            for (int i = 0; i < str.Length; i++)
            {
                // The chosen tool gets its "_Pushed" resource and all others get their normal one.
                // A kind that is not in the list, such as Connector, leaves every button normal.
                if (drawKind == kind[i])
                    (toolBar.Items[i] as Button).Content = FindResource(str[i] + "_Pushed");
                else
                    (toolBar.Items[i] as Button).Content = FindResource(str[i]);
            }
        }

        /// <summary>
        /// Each tool handler below only selects its DrawKind; SetDrawToolbar does the rest.
        /// </summary>
        private void CommandSelect(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.Select);
        }

        private void CommandConnector(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.Connector);
        }

        private void CommandFunction(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.Function);
        }

        private void CommandComment(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.Comment);
        }

        private void CommandLabelIn(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.LabelIn);
        }

        private void CommandLabelOut(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.LabelOut);
        }

        private void CommandContact(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.Contact);
        }

        private void CommandContactNC(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.ContactNC);
        }

        private void CommandContactNTS(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.ContactNTS);
        }

        private void CommandContactPTS(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.ContactPTS);
        }

        private void CommandCoil(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.Coil);
        }

        private void CommandCoilNC(object sender, RoutedEventArgs e)
        {
            SetDrawToolbar(DrawKind.CoilNC);
        }


        /// <summary>
        /// 2013.06.13
        /// 새로 만들기(툴바용)
        /// </summary>
        private void NewFile(object sender, RoutedEventArgs e)
        {
            // Toolbar entry point. NewFile_Executed never reads its event argument, so passing
            // null is fine.
            NewFile_Executed(sender, null);
        }

        /// <summary>
        /// 2013.06.15
        /// 파일을 연다.(툴바용)
        /// </summary>
        private void OpenFile(object sender, RoutedEventArgs e)
        {
            // Reuses the command handler with null arguments, like the other toolbar wrappers.
            OpenFile_Executed(sender, null);
        }

        /// <summary>
        /// 2013.06.15
        /// 파일을 저장한다.(툴바용)
        /// </summary>
        private void SaveFile(object sender, RoutedEventArgs e)
        {
            SaveFile_Executed(sender, null);
        }

        /// <summary>
        /// 2013.06.15
        /// 다른 파일로 저장한다.(툴바용)
        /// </summary>
        private void SaveFileAs(object sender, RoutedEventArgs e)
        {
            SaveFileAs_Executed(sender, null);
        }

        /// <summary>
        /// 2013.06.23
        /// 복사
        /// </summary>
        private void CommandCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // With no active document the copy does nothing. The CanExecute handler also disables
            // it in that case.
            if (ViewModel ==null) return;

            ViewModel.CommandCopy();
        }
        /// <summary>
        /// Toolbar version of copy, routed through the command handler so the null check is shared.
        /// </summary>
        private void CommandCopy(object sender, RoutedEventArgs e)
        {
            CommandCopy_Executed(sender, null);
        }


        /// <summary>
        /// 2013.06.23
        /// 잘라내기
        /// </summary>
        private void CommandCut(object sender, RoutedEventArgs e)
        {
            // 2013.07.03
            if (ViewModel == null) return;

            // Cut goes to the active document's view model. The CanExecute handler enables it only
            // while objects are selected.
            ViewModel.CommandCut();
        }

        /// <summary>
        /// 2013.06.23
        /// 붙여넣기
        /// </summary>
        private void CommandPaste(object sender, RoutedEventArgs e)
        {
            // 2013.07.03
            if (ViewModel == null) return;

            // Paste goes to the document, while availability depends on the application-wide
            // App.MainModel.clipboard.
            ViewModel.CommandPaste();
        }

        /// <summary>
        /// 2013.06.23
        /// 삭제
        /// </summary>
        private void CommandDelete(object sender, RoutedEventArgs e)
        {
            // 2013.07.03
            if (ViewModel == null) return;

            ViewModel.CommandDelete();
        }

        /// <summary>
        /// 2013.06.23
        /// 찾기
        /// </summary>
        private void CommandFind(object sender, RoutedEventArgs e)
        {
            // Find runs on the active document's view model.
            if (ViewModel == null) return;

            ViewModel.CommandFind();
        }

        /// <summary>
        /// 2013.06.23
        /// 다음 찾기
        /// </summary>
        private void CommandFindContinue(object sender, RoutedEventArgs e)
        {
            // 2013.07.03
            if (ViewModel == null) return;

            // The guard checks for an active document, but the repeat search itself runs through
            // App.MainModel rather than the document.
            App.MainModel.ExecuteFindReal();
        }

        /// <summary>
        /// 2013.06.29
        /// 변경
        /// </summary>
        private void CommandReplace(object sender, RoutedEventArgs e)
        {
            // Replace runs on the active document's view model.
            if (ViewModel == null) return;

            ViewModel.CommandReplace();
        }

        /// <summary>
        /// 2013.06.23
        /// 모두 선택
        /// </summary>
        private void CommandSelectAll(object sender, RoutedEventArgs e)
        {
            // 2013.07.03
            if (ViewModel == null) return;

            // Select-all runs on the active document's view model.
            ViewModel.CommandSelectAll();
        }

        /// <summary>
        /// 2013.06.23
        /// 속성 설정
        /// </summary>
        private void CommandAttribute(object sender, RoutedEventArgs e)
        {
            // 2013.07.03
            if (ViewModel == null) return;

            // Attribute settings run on the active document's view model.
            ViewModel.CommandAttribute();
        }

        /// <summary>
        /// 2013.06.23
        /// Esc를 누르면 Draw모드 취소
        /// </summary>
        private void CommandEsc(object sender, RoutedEventArgs e)
        {
            // Returns to select mode through the model's DrawKind property, not the drawKind field
            // that SetDrawToolbar writes.
            App.MainModel.DrawKind = DrawKind.Select;
        }

        /// <summary>
        /// 2013.06.23
        /// 실행 취소
        /// </summary>
        private void CommandUndo(object sender, RoutedEventArgs e)
        {
            // 2013.07.03
            if (ViewModel == null) return;

            // Undo runs on the active document. CommandUndo_CanExecute enables it only when
            // CanUndo is true.
            ViewModel.CommandUndo();
        }

        /// <summary>
        /// 2013.06.23
        /// 재실행
        /// </summary>
        private void CommandRedo(object sender, RoutedEventArgs e)
        {
            // 2013.07.03
            if (ViewModel == null) return;

            // Redo runs on the active document. CommandRedo_CanExecute enables it only when
            // CanRedo is true.
            ViewModel.CommandRedo();
        }

        /// <summary>
        /// 2013.07.02
        /// 모든 경우에서 컴파일
        /// </summary>
        private void CommandCompile(object sender, RoutedEventArgs e)
        {
            // Compiling with no loaded logic data shows a message instead of calling Compile.
            if (App.MainModel.logicData.Count <= 0)
            {
                MessageBox.Show(Resource.NotExistCompileData, "ALRATRA Studio");
                return;
            }
            App.MainModel.Compile();
        }

        /// <summary>
        /// 2013.06.23
        /// CPU로 다운로드
        /// </summary>
        private void CommandDownload(object sender, RoutedEventArgs e)
        {
            // Keeps a single download window in App.MainModel: it is created on first use, later
            // requests bring the existing one forward, and Show runs in both cases. The tool
            // windows below follow the same pattern.
            if (App.MainModel.formDownload == null)
                App.MainModel.formDownload = new FormDownload(this);
            else App.MainModel.formDownload.Activate();
            App.MainModel.formDownload.Show();
        }


        /// <summary>
        /// 2013.08.05
        /// CPU Control
        /// </summary>
        public void CommandCPUControl()
        {
            // Public so code outside this window can open the CPU control window. It uses the same
            // single-instance pattern as the download window.
            if (App.MainModel.formCPUControl == null)
                App.MainModel.formCPUControl = new FormCPUControl(this);
            else App.MainModel.formCPUControl.Activate();
            App.MainModel.formCPUControl.Show();
        }
        /// <summary>
        /// Event wrapper for the public method above.
        /// </summary>
        private void CommandCPUControl(object sender, RoutedEventArgs e)
        {
            CommandCPUControl();
        }

        /// <summary>
        /// 2013.07.02
        /// CPU로부터 업로드
        /// </summary>
        private void CommandUpload(object sender, RoutedEventArgs e)
        {
            // Uses the same dialog as New File but passes -1 in place of the model value, and
            // reads only the project name and path from it.
            DlgNewFile dlg = new DlgNewFile(this, "", "", -1);
            if (dlg.ShowDialog() == false) return;

            App.MainModel.Upload(dlg.strProjectName, dlg.strPath);
        }

        /// <summary>
        /// 2013.06.26
        /// 통신 설정하기
        /// </summary>
        private void CommandSetComm(object sender, RoutedEventArgs e)
        {
            // Communication settings are handled entirely by App.MainModel.
            App.MainModel.SetConfig();
        }

        /// <summary>
        /// 2013.07.08
        /// Com 통신 상태창 표시
        /// </summary>
        private void CommandCommStatus(object sender, RoutedEventArgs e)
        {
            // Communication status window, kept as a single instance in App.MainModel.
            if (App.MainModel.formCommStatus == null)
                App.MainModel.formCommStatus = new FormCommStatus(this);
            else App.MainModel.formCommStatus.Activate();
            App.MainModel.formCommStatus.Show();
        }
        
        /// <summary>
        /// 2013.08.05
        /// Memory 창 표시
        /// </summary>
        private void CommandMemory(object sender, RoutedEventArgs e)
        {
            // Memory window, kept as a single instance in App.MainModel.
            if (App.MainModel.formViewMemory == null)
                App.MainModel.formViewMemory = new FormViewMemory(this);
            else App.MainModel.formViewMemory.Activate();
            App.MainModel.formViewMemory.Show();
        }

        /// <summary>
        /// 2013.08.08
        /// Console 창 표시
        /// </summary>
        private void CommandConsole(object sender, RoutedEventArgs e)
        {
            // Console window, kept as a single instance in App.MainModel.
            if (App.MainModel.formConsole == null)
                App.MainModel.formConsole = new FormConsole(this);
            else App.MainModel.formConsole.Activate();
            App.MainModel.formConsole.Show();
        }


        private void CommandCommDebugging(object sender, RoutedEventArgs e)
        {
            // Communication debugging window, kept as a single instance in App.MainModel.
            if (App.MainModel.formCommDebugging == null)
                App.MainModel.formCommDebugging = new FormCommDebugging(this);
            else App.MainModel.formCommDebugging.Activate();
            App.MainModel.formCommDebugging.Show();
        }

        /// <summary>
        /// 2013.06.26
        /// 컨트롤러 정보 보기 및 설정
        /// </summary>
        private void CommandControllerInfo(object sender, RoutedEventArgs e)
        {
            // Controller information view and settings are handled by App.MainModel.
            App.MainModel.SetControllerInfo();
        }

        /// <summary>
        /// 2013.07.02
        /// 메모리 맵 보기
        /// </summary>
        private void CommandMemoryData(object sender, RoutedEventArgs e)
        {            
            // The memory data view is handled by App.MainModel.
            App.MainModel.CommandMemoryData();
        }

        /// <summary>
        /// 2013.07.02
        /// 전역 변수 보기
        /// </summary>
        private void CommandGlobalVariable(object sender, RoutedEventArgs e)
        {
            // The global variable window is bound to logicData.varData when it is created. Later
            // calls reuse that same window and do not rebind it.
            if (App.MainModel.formGlobalVariable == null)
            {
                App.MainModel.formGlobalVariable = new FormVarData(this,App.MainModel.logicData.varData, "");
            }
            else App.MainModel.formGlobalVariable.Activate();
                        
            App.MainModel.formGlobalVariable.Show();
        }

        /// <summary>
        /// 2013.07.02
        /// 지역 변수 보기
        /// </summary>
        private void CommandLocalVariable(object sender, RoutedEventArgs e)
        {
            // Local variables are handled by App.MainModel. Its CanExecute handler requires an
            // active document.
            App.MainModel.CommandLocalVariable();
        }

        /// <summary>
        /// 2013.07.03
        /// 디버깅 상태 체크와 툴바 갱신
        /// </summary>
        public void SetDebuggingMenu()
        {
            // Fourth item of toolBarOnline. It must be a Button. Outside debugging it shows the
            // ToolbarEditMode image; during debugging it shows ToolbarViewMode.
            if (App.MainModel.IsDebugging == false)
                (toolBarOnline.Items[3] as Button).Content = FindResource("ToolbarEditMode");
            else (toolBarOnline.Items[3] as Button).Content = FindResource("ToolbarViewMode");
            // Keeps the menu check mark in step with the same flag as the toolbar image.
            menuDebugging.IsChecked = App.MainModel.IsDebugging;
        }

        /// <summary>
        /// 2013.07.02
        /// 디버깅 보기
        /// </summary>
        private void CommandDebugging(object sender, RoutedEventArgs e)
        {
            // 2013.07.03
            // 값 변화를 허락할 화면이 열려있지 않을 때는 보기논리를 수행하지 않는다.
            if (App.MainModel.IsDebugging == false
                && App.MainModel.ActiveViewModel ==null) 
            { 
                // Entering debugging needs an active view. Leaving debugging is always allowed,
                // because the check applies only while IsDebugging is false.
                MessageBox.Show(Resource.NotExistValueViewData, "ALRATRA Studio");
                return;
            }
            // Toggles the mode, refreshes the toolbar and menu to match, then resets drawing to
            // select mode.
            App.MainModel.IsDebugging = !App.MainModel.IsDebugging;

            SetDebuggingMenu();

            App.MainModel.DrawKind = DrawKind.Select;
        }


        /// <summary>
        /// 2013.06.30
        /// 도움말 파일 또는 정보다이얼로그 띄우기
        /// </summary>
        private void CommandHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Does nothing when there is no main model.
            if (App.MainModel == null) return;
            App.MainModel.CommandHelp();
        }

        /// <summary>
        /// Exposes the main model's drawKind field. Reading and writing it update nothing on the
        /// toolbar.
        /// </summary>
        public DrawKind DrawKind
        {
            get { return App.MainModel.drawKind; }
            set { App.MainModel.drawKind = value; }
        }


        /// <summary>
        /// 2013.06.30
        /// 정보 다이얼로그 띄우기
        /// </summary>
        private void CommandAbout(object sender, RoutedEventArgs e)
        {
            // The about dialog is shown modally, owned by this window.
            DlgAbout dlg = new DlgAbout(this);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Save and Save As are enabled only while logic data holds at least one entry.
        /// </summary>
        private void SaveFile_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.MainModel.logicData.Count <=0 )
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        private void SaveFileAs_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (App.MainModel.logicData.Count <= 0)
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        /// <summary>
        /// Close and Close All are enabled only while a document is active.
        /// </summary>
        private void CloseFile_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null)
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        private void CloseAllFile_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null)
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        /// <summary>
        /// With a document active, Undo availability is whatever the document's CanUndo reports.
        /// </summary>
        private void CommandUndo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null)
            {
                e.CanExecute = false;
            }
            else e.CanExecute = ViewModel.CanUndo();
        }
        /// <summary>
        /// With a document active, Redo availability is whatever the document's CanRedo reports.
        /// </summary>
        private void CommandRedo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null)
            {
                e.CanExecute = false;
            }
            else e.CanExecute = ViewModel.CanRedo();
        }


        /// <summary>
        /// 2013.07.03
        /// 개체가 선택되어 있는지 확인한다.
        /// </summary>
        private bool IsSelectedObj()
        {
            // Each link is checked in turn: no document or no view means nothing is selected.
            // Otherwise the view's drawing tool decides. Copy, Cut and Delete use this check.
            if (ViewModel == null) return false;
            if (ViewModel.View == null) return false;
            return ViewModel.View.drawTool.IsSelected;
        }
        private void CommandCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsSelectedObj();
        }
        private void CommandCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsSelectedObj();
        }
        private void CommandPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Paste is enabled only when a document is active and the shared clipboard holds at
            // least one item.
            bool b=false;
            if (ViewModel != null)
                b = App.MainModel.clipboard.Count > 0 ? true : false;
            e.CanExecute = b;
        }
        private void CommandDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsSelectedObj();
        }

        /// <summary>
        /// Find and Replace need only an active document.
        /// </summary>
        private void CommandFind_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null)
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        private void CommandReplace_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ViewModel == null)
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        /// <summary>
        /// Memory data and global variables are enabled once logic data is loaded. Local variables
        /// need an active document instead.
        /// </summary>
        private void CommandMemoryData_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool b = false;
            if (App.MainModel.logicData.Count > 0)
                b = true;
            e.CanExecute = b;
        }
        private void CommandGlobalVariable_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool b = false;
            if (App.MainModel.logicData.Count > 0)
                b = true;
            e.CanExecute = b;
        }
        private void CommandLocalVariable_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            bool b = false;
            if (ViewModel != null)
                b = true;
            e.CanExecute = b;
        }

        /// <summary>
        /// 2013.08.24
        /// [보기]메뉴의 번호 표시에 토글이 되었을 때
        /// </summary>
        private void ClickedVisibleNumberMenu(object sender, RoutedEventArgs e)
        {
            // Copies the menu's check state into the model whenever the user toggles number
            // display.
            App.MainModel.IsNumberVisible = VisibleNumberMenu.IsChecked;
        }

        /// <summary>
        /// 2013.08.26
        /// 표시 영역이 변경될 때, 스크롤바를 수정한다.
        /// </summary>
        private void mainPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Both values start at -1, but they are used only when the window content is a
            // FrameworkElement; otherwise nothing is sent. Example: content of 1024 by 768 sends
            // 1024 and 691, since 77 is subtracted from the height and the casts drop any
            // fraction.
            double viewX = -1, viewY = -1;
            FrameworkElement contain = App.MainModel.MainWindow.Content as FrameworkElement;
            if (contain != null)
            {
                viewX = contain.ActualWidth;
                viewY = contain.ActualHeight - 77d;
                App.MainModel.ExecuteSizeChange((int)viewX, (int)viewY);
            }
        }

        private void MenuItem_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void avalonDockHost_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the saved window state after the dock host loads. A state saved as Maximized
            // therefore overrides the bounds the constructor set.
            WindowState = Config.windowState;
        }
    }
}
