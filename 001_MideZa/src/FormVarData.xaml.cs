/*
 * A WPF window that edits a VarData set through two child editors, one for variables and one for
 * memory, both initialized from the same VarData and refreshed together by SetGridDatas. A
 * non-empty program name makes it a local-variable window with the program in its title; otherwise
 * it is global. On close it stores the selected tab in Config and clears the matching window
 * reference on the main model. Import and export use one CSV path resolved by the main model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MideZa.Logic;
using ViewModels;
using System.IO;

namespace MideZa
{
    /// <summary>
    /// FormVarData.xaml に対する相互作用ロジック
    /// </summary>
    public partial class FormVarData : Window
    {
        /// <summary>
        /// Used by import and export; Reload only assigns it when it is still null.
        /// </summary>
        VarData varData;
        /// <summary>
        /// True unless a program name was given; Window_Closed uses it to pick which main-model
        /// reference to clear.
        /// </summary>
        bool bGlobal = true;

        public FormVarData(MainWindow main, VarData varData, string strProgram = "")
        {
            InitializeComponent();

            Owner = main;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.varData = varData;

            if (!string.IsNullOrEmpty(strProgram))
            {
                Title = Resource.SetLocalVar + "(" + strProgram + ")";
                bGlobal = false;
            }

            PreviewKeyDown += new KeyEventHandler(ExecuteKeyDown);

            buttonAutoGen.Visibility = Visibility.Hidden;

            formVarDataVar.Init(varData);
            formVarDataMemory.Init(varData);

            // Queued on the dispatcher so the saved tab index is applied after the constructor has
            // returned, not inside it.
            this.Dispatcher.BeginInvoke(new Action(() => tabControl.SelectedIndex = Config.nVarTabPos));
        }

        private void ExecuteKeyDown(object sender, KeyEventArgs e)
        {
        }

        public void Reload(MainWindow main, VarData varData)
        {
            // The child editors below are re-initialized with the argument whether or not this
            // field was replaced.
            if ( this.varData == null ) this.varData = varData;

            formVarDataVar.Init(varData);
            formVarDataMemory.Init(varData);

            SetGridDatas();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Lets the next window of this kind open on the same tab.
            Config.nVarTabPos = tabControl.SelectedIndex;
            App.MainModel.MainWindow.Focus();
            if (bGlobal) App.MainModel.formGlobalVariable = null;
            else App.MainModel.formLocalVariable = null;
        }


        private void SetModified()
        {
            if ( App.MainModel.ActiveViewModel != null) App.MainModel.ActiveViewModel.SetModified();
        }

        private void buttonImport_Click(object sender, RoutedEventArgs e)
        {
            // Stops before any file check when the main model refuses changes; after that the file
            // must exist and the user must press OK before the CSV is loaded.
            if (!App.MainModel.CheckEnableModify(true)) return;
            string strFile = App.MainModel.GetPathFile(@"CSV\GlobalVariable.csv", false);
            if (!File.Exists(strFile))
            {
                MessageBox.Show(strFile + Resource.NotExistFile, "MideZa");
                return;
            }

            if (MessageBox.Show(Resource.AskImportMessage1 + strFile + Resource.AskImportMessage2, "MideZa", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel) return;

            varData.LoadCsv(strFile);
            SetModified();
            SetGridDatas();
        }

        private void buttonExport_Click(object sender, RoutedEventArgs e)
        {
            string strFile = App.MainModel.GetPathFile(@"CSV\GlobalVariable.csv", true);

            // Export needs no modification check or confirmation, unlike import.
            varData.SaveCsv(strFile);
            MessageBox.Show(strFile + Resource.SaveOK, "MideZa");
        }

        private void buttonAutoGen_Click(object sender, RoutedEventArgs e)
        {
            // This local hides the field, so the checks and regeneration act on the main model's
            // own variable data. Non-empty data needs two Yes answers and empty data needs one.
            VarData varData = App.MainModel.logicData.varData;
            if (varData.Count > 0)
            {
                if (MessageBox.Show(Resource.AskAutoGenMessage1, "MideZa", MessageBoxButton.YesNo) != MessageBoxResult.Yes) return;
                if (MessageBox.Show(Resource.AskAutoGenMessage2, "MideZa", MessageBoxButton.YesNo) != MessageBoxResult.Yes) return;
            }
            else
            {
                if (MessageBox.Show(Resource.AskAutoGenMessage3, "MideZa", MessageBoxButton.YesNo) != MessageBoxResult.Yes) return;
            }

            App.MainModel.IsModified = true;
            App.MainModel.logicData.InitVarData();
            SetGridDatas();
        }

        private void SetGridDatas()
        {
           formVarDataVar.SetGridDatas();
           formVarDataMemory.SetGridDatas();
        }

        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from child selectors, so only events raised by a
            // TabControl refresh the grids.
            if (e.Source is TabControl)
            {
                SetGridDatas();
            }
        }

        private void buttonUp_Click(object sender, RoutedEventArgs e)
        {
            // Moving rows only affects the variable editor, not the memory editor.
            formVarDataVar.MoveUpDown(true);
        }

        private void buttonDown_Click(object sender, RoutedEventArgs e)
        {
            formVarDataVar.MoveUpDown(false);
        }
    }
}
