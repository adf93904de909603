using System.Windows;
using CommonLib;

namespace MideZa
{
    /// <summary>
    /// The program's start: holds the main view model and the paths and language that the
    /// other classes read.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Major firmware version the program accepts for a download (ThreadComm.CheckVersionAndDownload).
        /// </summary>
        public const int FIRMWARE_MAJOR_VERION = 2;

        public static MainWindowViewModel MainModel;
        public static bool bKorean = true;
        public static string strProjectPath = "";
        public static string strAppPath = "";

        protected override void OnStartup(StartupEventArgs e)
        {
            strAppPath = ExePath.GetAppPath();
            base.OnStartup(e);
        }
    }
}
