/*
 * Shows a window of error results. The constructor turns each Logic.ResultData into a string-only
 * ResultInfo row, looking up its program and object names through App.MainModel. Double-clicking a
 * row parses those strings back into a ResultData and asks App.MainModel to open and select the
 * failing object, or to move the caret for data-line errors. Closing the window refocuses the main
 * window and clears App.MainModel.formResult.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MideZa
{
    /// <summary>
    /// FormResult.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FormResult : Window
    {
        /// <summary>
        /// Every errorList element must be a Logic.ResultData, or the cast throws.
        /// </summary>
        public FormResult(MainWindow main, System.Collections.ArrayList errorList)
        {
            InitializeComponent();

            Owner = main;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Logic.ResultData data;

            for(int i = 0; i < errorList.Count; i++)
            {
                data = (Logic.ResultData)errorList[i];
                // Index i equals the current item count on each pass when the list starts empty,
                // so each row is appended in order.
                SetListViewData(i, data);
            }
        }

        // 리스트 뷰에 데이터 삽입(nPos==-1 : 마지막 삽입)
        private void SetListViewData(int nPos, Logic.ResultData resultData)
        {
            bool bAdd = false;

            // Any out-of-range position, including -1, appends: with 2 rows and nPos 7, nPos
            // becomes 2 and the row is numbered "3".
            if(nPos < 0 || nPos >= listViewData.Items.Count)
            {
                bAdd = true;
                nPos = listViewData.Items.Count;
            }

            // drawList is dereferenced without a check, while a missing object only leaves the
            // name empty.
            Logic.DrawObjList drawList = App.MainModel.logicData.Get(resultData.nLogicPos, resultData.bUserFunction);
            Logic.DrawObj drawObj = drawList.Get(resultData.nObjPos);
            string strLogicName = drawList.strLogicName;
            string strObjName = "";

            if (drawObj != null)
                strObjName = drawObj.Name;          

            // Positions are stored as text so GetResultData can rebuild them; bool.ToString gives
            // "True" or "False", which bool.Parse accepts.
            ResultInfo resultInfo = new ResultInfo
            {
                Number = (nPos + 1).ToString(),
                ProgramName = strLogicName,
                ObjName = strObjName,
                Result = resultData.strError,
                LogicPos = resultData.nLogicPos.ToString(),
                ObjPos = resultData.nObjPos.ToString(),
                UserFunction = resultData.bUserFunction.ToString(),
                LinePos = resultData.nLinePos.ToString(),
                ColumnPos = resultData.nColumnPos.ToString()
            };

            if (bAdd)
                listViewData.Items.Add(resultInfo);
            else
                listViewData.Items.Insert(nPos, resultInfo);
        }

        /// <summary>
        /// Returns null for an out-of-range row; otherwise it copies every field back from the
        /// row's strings.
        /// </summary>
        private Logic.ResultData GetResultData(int nPos)
        {
            if(nPos < 0 || nPos >= listViewData.Items.Count)
                return null;

            Logic.ResultData data = new Logic.ResultData();

            ResultInfo resultInfo = (ResultInfo)listViewData.Items[nPos];
            data.strError = resultInfo.Result;
            data.nLogicPos = int.Parse(resultInfo.LogicPos);
            data.nObjPos = int.Parse(resultInfo.ObjPos);
            data.bUserFunction = bool.Parse(resultInfo.UserFunction);
            data.nLinePos = int.Parse(resultInfo.LinePos);
            data.nColumnPos = int.Parse(resultInfo.ColumnPos);

            return data;
        }
    
        private void FindAndActiveErrorObj()
        {
            // SelectedIndex is -1 when no row is selected, so nothing happens.
            int nPos = listViewData.SelectedIndex;
            if (nPos < 0 || nPos >= listViewData.Items.Count)
                return;

            Logic.ResultData data = GetResultData(nPos);
            App.MainModel.OpenViewAndSelectObj(data.nLogicPos, data.nObjPos, data.bUserFunction, 0);

            // 데이터 라인에서 오류가 발생된 경우 캐럿위치를 오류가 난 위치로 이동.
            if (data.nObjPos < 0)
            {
                // Without an active view there is no editor to move the caret in.
                if (App.MainModel.ActiveViewModel == null)
                    return;

                App.MainModel.ActiveViewModel.SetCaretPos(data.nLinePos, data.nColumnPos);
            }
        }

        private void listViewData_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject dep = (DependencyObject)e.OriginalSource;

            // Walks up the visual tree so only double-clicks inside a row, not on headers or empty
            // space, open the error.
            while ((dep != null) && !(dep is ListViewItem))
                dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);

            if (dep != null)
            {
                FindAndActiveErrorObj();
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            App.MainModel.MainWindow.Focus();
            // Clearing the reference tells the main model this window no longer exists.
            App.MainModel.formResult = null;
        }
    }

    // ListView용.
    class ResultInfo
    {
        /// <summary>
        /// One-based position shown to the user.
        /// </summary>
        public string Number { get; set; }
        public string ProgramName { get; set; }
        public string ObjName { get; set; }
        public string Result { get; set; }
        public string LogicPos { get; set; }
        public string ObjPos { get; set; }
        public string UserFunction { get; set; }
        public string LinePos { get; set; }
        public string ColumnPos { get; set; }
    }
}
