/*
 * Holds one logic sheet (a DrawObjList) and runs its editing and debugging work. Copy, cut, paste
 * and delete act on the view's selected objects and the shared clipboard in App.MainModel, and
 * each change is recorded through SetModified. Undo and redo go through App.MainModel. While
 * debugging, SetCommCallback registers CallbackViewLogic with ThreadComm for the active view
 * model. Each call of that callback reads one chunk of tag values into tagDatas and pushes them to
 * the sheet. SetModified clears tagDatas, so the next SetTagData rebuilds the tags from the edited
 * sheet.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using MideZa;
using MideZa.Logic;
using ViewModels;
using NetTools;
using CommonLib;

namespace MideZa
{
    public class LogicViewModel : AbstractViewModel
    {
        #region Param
        /// <summary>
        /// The sheet being edited. SetObjList replaces it after undo or redo, and the replacement
        /// may be null.
        /// </summary>
        public DrawObjList objList = null;

        // V-M
        private LogicView view = null;

        // tag
        public TagData[] tagDatas = null;
        /// <summary>
        /// The most tags asked for in one callback, and also the step by which nCommReadPos moves.
        /// </summary>
        static public int SPECIFIC_DATA_UNIT_COUNT = 50;
        /// <summary>
        /// Index in tagDatas where the next read starts. SetTagData resets it to 0, and it wraps to
        /// 0 past the end.
        /// </summary>
        private int nCommReadPos = 0;

        // error
        public int nErrorObj = -1;
        /// <summary>
        /// Holds the line requested through SetCaretPos while no view exists yet.
        /// </summary>
        public int nErrorLinePos = -1;
        #endregion

        #region Constructor
        public LogicViewModel(DrawObjList objList)
            : base()
        {
            this.objList = objList;
        }

        #endregion

        #region ViewModel

        public string Title
        {
            get
            {
                // A view model with no sheet shows an empty title.
                if (objList == null) return "";

                return objList.strLogicName;
            }
        }

        public LogicView View
        {
            get 
            {
                return view;
            }
            set 
            {
                view = value;
            }
        }
        
        #endregion

        #region Command
        /// <summary>
        /// Empties the clipboard, then adds a Tools.CopyObject copy of each non-null selected
        /// object in selection order.
        /// </summary>
        private void SetClipboardData()
        {
            App.MainModel.clipboard.Clear();

            DrawObj obj, cloneObj;
            int nCount = View.drawTool.selectedObjs.Count;
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                obj = View.drawTool.selectedObjs.Get(nIndex);
                if (obj == null) continue;

                cloneObj = (DrawObj)Tools.CopyObject(obj);
                App.MainModel.clipboard.Add(cloneObj);
            }
        }

        /// <summary>
        /// Removes every non-null selected object from the sheet, then empties the selection so it
        /// keeps none of the deleted objects.
        /// </summary>
        private void DeleteSelectedObjs(Point scrollPos)
        {
            DrawObjList selectedObjs = View.drawTool.selectedObjs;
            int nSelectedObjCount = selectedObjs.Count;
            DrawObj obj;
            for (int nIndex = 0; nIndex < nSelectedObjCount; nIndex++)
            {
                obj = selectedObjs.Get(nIndex);
                if (obj == null) continue;

                objList.DeleteObj(obj, scrollPos);
            }
            View.drawTool.selectedObjs.Clear();
            objList.ConnectChain(scrollPos, false);
        }

        public void CommandCopy()
        {
            SetClipboardData();
        }

        public void CommandCut()
        {
            // Nothing happens when App.MainModel does not allow changes.
            if (App.MainModel.CheckEnableModify() == false) return;
            // The clipboard must be filled before the delete, because the delete empties the
            // selection it copies from.
            SetClipboardData();
            DeleteSelectedObjs(View.scrollPos);

            SetModified();
            View.InvalidateVisual();

            App.MainModel.DrawKind = DrawKind.Select;
        }

        /// <summary>
        /// Returns the smallest drawn Y of the list at the current scroll. It starts from
        /// SCREEN_HEIGHT, so a list of only null entries gives SCREEN_HEIGHT, and an empty list
        /// gives 0.
        /// </summary>
        private int GetMinPosY(DrawObjList objList)
        {
            DrawObj obj;
            int nMin = DrawObj.SCREEN_HEIGHT;
            if (objList.Count > 0)
            {
                for (int nIndex = 0; nIndex < objList.Count; nIndex++)
                {
                    obj = objList.Get(nIndex);
                    if (obj == null) continue;

                    nMin = Math.Min(nMin, (int)obj.GetDrawPos(View.scrollPos).Y);
                }
            }
            else
                return 0;
            return nMin;
        }

        /// <summary>
        /// nEmptyPosY is relative to the top of the view, and scrollPos.Y counts units. Example
        /// with UnitHeight 20, scroll 5, nEmptyPosY 300, view height 200 and 3 units: the view
        /// covers 100..300 and the paste covers 400..460. The paste does not fit, so the scroll
        /// moves to 400 - (200 - 60) / 2 = 330, which centres the paste.
        /// </summary>
        public void AdjustScrollPos(int nEmptyPosY, int nHeightCount)
        {
            int nScrollDrawPosY = (int)View.scrollPos.Y * DrawObj.UnitHeight;
            int nPasteDrawPosY = nEmptyPosY + (int)View.scrollPos.Y * DrawObj.UnitHeight;

            int nScrollDrawEndY = nScrollDrawPosY + (int)View.ActualHeight;
            int nPasteDrawEndY = nPasteDrawPosY + nHeightCount * DrawObj.UnitHeight;

            if (nScrollDrawPosY > nPasteDrawPosY ||
                nScrollDrawEndY < nPasteDrawEndY)
            {
                View.SetScrollPosY(nPasteDrawPosY - ((int)View.ActualHeight - nHeightCount * DrawObj.UnitHeight) / 2);
            }
        }

        public void CommandPaste()
        {
            if (App.MainModel.CheckEnableModify() == false) return;

            int nCount = App.MainModel.clipboard.Count;
            if (nCount <= 0) return;

            int nHeightCount = App.MainModel.clipboard.GetHeightCount();
            // Finds a free Y for nHeightCount units within the visible area.
            int nEmptyPosY = objList.GetEmptyPosY(nHeightCount, (int)View.ActualHeight, View.scrollPos);
            // A result of 0 on an empty sheet is moved down one unit height.
            if (nEmptyPosY == 0)
            {
                if (objList.Count == 0)
                    nEmptyPosY = DrawObj.UnitHeight;
            }
            
            DrawObj obj = App.MainModel.clipboard.Get(0);
            DrawObj moveObj;

            // Offset that brings the clipboard's topmost object to nEmptyPosY. All copies move by
            // the same amount, so they keep their spacing.
            int nHeightDiffPosY = nEmptyPosY - GetMinPosY(App.MainModel.clipboard);

            Point movePos = new Point(0, nHeightDiffPosY);

            View.drawTool.selectedObjs.Clear();

            Point pasteDrawPos = new Point(0, nEmptyPosY);
            // The copies go in at the index of the object found at the paste position. If no
            // object is there, the index is -1.
            DrawObj destObj = objList.GetDestObj(pasteDrawPos, View.scrollPos);
            int nInsertPos = -1;
            if (destObj != null)
                nInsertPos = objList.GetPos(destObj);

            // The loop runs backward and inserts each copy at one fixed index, so the copies end
            // up in clipboard order. Inserting at 0 in the selection keeps that order too.
            for (int nIndex = nCount - 1; nIndex >= 0; nIndex--)
            {
                obj = App.MainModel.clipboard.Get(nIndex);
                if (obj == null) continue;

                moveObj = (DrawObj)Tools.CopyObject(obj);
                moveObj.Move(movePos);

                objList.Insert(nInsertPos, moveObj);
                // With no destination object, the first copy goes in with -1. The index then
                // points at that copy, and later copies go in ahead of it.
                if (nInsertPos < 0)
                    nInsertPos = objList.Count - 1;
                View.drawTool.selectedObjs.Insert(0, moveObj);
            }

            AdjustScrollPos(nEmptyPosY, nHeightCount);

            // Unlike delete, this passes the origin and not the scroll position.
            objList.ConnectChain(new Point(0, 0), false);

            SetModified();
            View.InvalidateVisual();

            App.MainModel.DrawKind = DrawKind.Select;
        }

        public void CommandDelete()
        {
            if (App.MainModel.CheckEnableModify() == false) return;
            DeleteSelectedObjs(View.scrollPos);

            SetModified();
            View.InvalidateVisual();

            App.MainModel.DrawKind = DrawKind.Select;
        }

        public void CommandFind()
        {
            App.MainModel.ExecuteFind();
        }

        public void CommandReplace()
        {
            App.MainModel.ExecuteReplace();
        }

        public void CommandSelectAll()
        {
            View.drawTool.SelectAll();
            View.InvalidateVisual();

            App.MainModel.DrawKind = DrawKind.Select;
        }

        public void CommandAttribute()
        {
            View.Attribute();
        }

        public void CommandUndo()
        {
            if (App.MainModel.CheckEnableModify() == false) return;
            // After the undo, the project tree is rebuilt from logicData and the selection is
            // emptied.
            App.MainModel.undoRedo.Undo();

            App.MainModel.ProjectPaneViewModel.SetProjectTree(
                App.MainModel.logicData);

            View.drawTool.selectedObjs.Clear();
            View.InvalidateVisual();
        }
        public void CommandRedo()
        {
            if (App.MainModel.CheckEnableModify() == false) return;
            App.MainModel.undoRedo.Redo();

            App.MainModel.ProjectPaneViewModel.SetProjectTree(
                App.MainModel.logicData);

            View.drawTool.selectedObjs.Clear();
            View.InvalidateVisual();
        }

        public bool CanUndo()
        {
            return App.MainModel.undoRedo.CanUndo();
        }
        public bool CanRedo()
        {
            return App.MainModel.undoRedo.CanRedo();
        }
        #endregion

        #region ETC

        /// <summary>
        /// Clearing tagDatas makes the next SetTagData without force rebuild the tags from the
        /// changed sheet.
        /// </summary>
        public void SetModified()
        {
            App.MainModel.AddChange();
            App.MainModel.IsModified = true;
            tagDatas = null;
        }

        /// <summary>
        /// Without bAlwaysSet, an existing tag array is kept. A rebuild also restarts reading from
        /// index 0.
        /// </summary>
        public void SetTagData(bool bAlwaysSet = false)
        {
            if (bAlwaysSet == false)
            {
                if (tagDatas != null) return;
            }

            nCommReadPos = 0;
            tagDatas = objList.GetTagDatas();
        }


        public void SetCommCallback()
        {
            if (App.MainModel.IsDebugging)
            {
                if (App.MainModel.ActiveViewModel == this)
                {
                    // When this view model first becomes the debug target, the tags are rebuilt by
                    // force and the callback is registered. Otherwise the tags are rebuilt only if
                    // SetModified cleared them.
                    if (ThreadComm.debuggingLogicViewModel != this)
                    {
                        ThreadComm.debuggingLogicViewModel = this;
                        SetTagData(true);
                        ThreadComm.procViewLogic = new ThreadComm.CallBackComm(CallbackViewLogic);
                    }
                    else
                        SetTagData();
                }
            }
            else
            {
                // Outside debugging, the registration is cleared whichever view model held it.
                ThreadComm.debuggingLogicViewModel = null;
                ThreadComm.procViewLogic = null;
            }

            if (View == null) return;

            View.drawTool.selectedObjs.Clear();

            View.InvalidateVisual();
        }
        /// <summary>
        /// Reads one chunk of tags per call. The reply holds a ushort count at byte 0 and a ushort
        /// start index at byte 2. From byte 4 come 4-byte slots, one per tag, and each slot is read
        /// according to its tag's unit.
        /// </summary>
        private void CallbackViewLogic()
        {
            if (App.MainModel.ActiveViewModel == null) return;

            Galvefen.Comm.EnumProtocolReturnCode ret;
            try
            {
                // Example: with 120 tags and a read position of 100, this asks for min(20, 50) =
                // 20 tags.
                int nSize = Math.Min(tagDatas.Length - nCommReadPos, SPECIFIC_DATA_UNIT_COUNT);
                ret = App.MainModel.myProtocol.ReadSpecificData(Config.nStation, tagDatas, nCommReadPos, nSize);
            }
            catch
            {
                // If the read throws, this round is dropped, and nCommReadPos and the sheet stay
                // unchanged.
                return;
            }
            if (ret == Galvefen.Comm.EnumProtocolReturnCode.OK)
            {
                if (App.MainModel.myProtocol.ReturnData != null)
                {
                    if (tagDatas == null) return;
                    byte[] returnData = (byte[])App.MainModel.myProtocol.ReturnData;
                    int nCount = CommonLib.BytesData.GetUshort(returnData, 0);
                    int nPos = CommonLib.BytesData.GetUshort(returnData, 2);

                    if (nPos < 0) return;
                    for (int i = 0; i < nCount; i++)
                    {
                        if (nPos >= tagDatas.Length) return;
                        if (tagDatas[nPos] == null) continue;
                        // Unsigned 16-bit units are stored as they are. INT16 and INT32 are cast
                        // to give signed values. DWORD is unsigned 32-bit. Any other unit is read
                        // as a float.
                        if (tagDatas[nPos].nUnit == (int)UnitTypes.WORD || tagDatas[nPos].nUnit == (int)UnitTypes.UWORD || tagDatas[nPos].nUnit == (int)UnitTypes.UINT16)
                            tagDatas[nPos].dValue = CommonLib.BytesData.GetUshort(returnData, 4 + i * 4);
                        else if (tagDatas[nPos].nUnit == (int)UnitTypes.INT16)
                            tagDatas[nPos].dValue = (Int16)CommonLib.BytesData.GetUshort(returnData, 4 + i * 4);
                        else if (tagDatas[nPos].nUnit == (int)UnitTypes.DWORD)
                            tagDatas[nPos].dValue = CommonLib.BytesData.GetUint(returnData, 4 + i * 4);
                        else if (tagDatas[nPos].nUnit == (int)UnitTypes.INT32)
                            tagDatas[nPos].dValue = (Int32)CommonLib.BytesData.GetUint(returnData, 4 + i * 4);
                        else
                            tagDatas[nPos].dValue = CommonLib.BytesData.GetFloat(returnData, 4 + i * 4);                        
                        nPos++;
                    }
                }
            }
            // This runs whatever the protocol returned, so the sheet gets the last known values
            // even after a failed read.
            objList.SetValues(tagDatas);
            DrawObjList.IsReceivedData = true;

            // Example with 120 tags: reads start at 0, 50 and 100, then 150 wraps to 0.
            nCommReadPos += SPECIFIC_DATA_UNIT_COUNT;
            if (nCommReadPos >= tagDatas.Length)
                nCommReadPos = 0;

        }

        public void SetObjList(bool bUserFunction)
        {
            // After undo or redo the project is a new copy, so the sheet is looked up again by its
            // name; it is null when the restored project has no sheet of that name.
            if (bUserFunction)
                objList = App.MainModel.logicData.GetUserFunction(objList.strLogicName);
            else
                objList = App.MainModel.logicData.Get(objList.strLogicName);
        }

        public void ExecuteFind(string strFind, bool bWordOnly)
        {
            if (View == null) return;
            View.ExecuteFind(strFind, bWordOnly);
        }

        public void ExecuteReplace(string strFind, string strReplace, bool bWordOnly)
        {
            if (View == null) return;
            View.ExecuteReplace(strFind, strReplace, bWordOnly);
        }

        public void ExecuteReplaceAll(string strFind, string strReplace, bool bWordOnly)
        {
            if (View == null) return;
            View.ExecuteReplaceAll(strFind, strReplace, bWordOnly);
        }

        /// <summary>
        /// A line cursor takes precedence. Otherwise the cursor for the current draw kind is used,
        /// and Arrow replaces a missing one.
        /// </summary>
        public void SetCursor(bool bLineCursor = false)
        {
            if (View == null) return;
            if (bLineCursor)
            {
                View.Cursor = App.MainModel.lineCursor;
            }
            else
            {
                View.Cursor = App.MainModel.drawCursors[(int)App.MainModel.drawKind];
                if (View.Cursor == null)
                    View.Cursor = Cursors.Arrow;
            }
        }

        public void SetCaretPos(int nLinePos, int nColumnPos)
        {
            // With no view, the line is remembered and the column is dropped.
            if (View == null)
            {
                nErrorLinePos = nLinePos;
            }
            else
            {
                View.SetCaretPos(nLinePos, nColumnPos);
            }
        }

        #endregion


    }
}
