/*
 * Shows one logic sheet either as a grid-based ladder drawing painted in OnRender or, when the
 * sheet's function kind is C, as a plain text editor. Mouse events on the scroll viewer are passed
 * to a DrawTool for selection. A short left click places a new object of the main model's current
 * DrawKind after position checks and an attribute dialog. Scroll offsets are kept in scrollPos as
 * whole grid units, and every hit-test and draw call receives them. Find and replace work on
 * object names in drawing mode and on editor text in C mode. A 500 ms timer switches the editor
 * off during debugging and triggers the draw tool's auto-scroll.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;

using CommonLib;

using MideZa.Logic;

namespace MideZa
{
    /// <summary>
    /// LogicView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class LogicView : UserControl
    {
        public static int SCROLL_UNIT_WIDTH = 16;
        public static int SCROLL_UNIT_HEIGHT = 16;

        /// <summary>
        /// Left-press position in control coordinates. Mouse up compares against it to tell a click
        /// (10 px or less on both axes) from a drag.
        /// </summary>
        private Point pointClickedMouse;
        /// <summary>
        /// Object that the Attribute command edits: either the one under the pointer when the
        /// context menu opened, or the first selected object when Attribute() runs.
        /// </summary>
        private DrawObj selectedObj = null;

        /// <summary>
        /// Scroll offset in whole grid units, not pixels. For example, a vertical offset of 50 px
        /// with a unit height of 16 gives Y = 3. It is added back as units times unit size wherever
        /// screen points are turned into sheet coordinates.
        /// </summary>
        public Point scrollPos = new Point(0, 0);
        public DrawTool drawTool;

        private DispatcherTimer Timer = new DispatcherTimer();
        /// <summary>
        /// Stays false until the sheet's C text has been loaded into the editor, so the TextChanged
        /// raised by that load is not written back or counted.
        /// </summary>
        private bool bTextInited = false;
        /// <summary>
        /// Characters that delimit a whole word in the C text searches. A word-only match is
        /// accepted only when each neighbour is one of these or the text edge.
        /// </summary>
        private static string[] formExceptChar = new string[] { " ", "\n", "\r", "\t", "=", "/", "*", "+", "-", "!", "\"", "#", "&", "$", "%", "'", "(", ")", ",", ".", "@", "?", ":", ";", "`", "|", "{", "}", "[", "]", "\\", "<", ">" };
        /// <summary>
        /// True for C sheets. Mouse and key handling and the grid drawing are then skipped, leaving
        /// all input to the text editor.
        /// </summary>
        public bool bCLanguage = false;

        public LogicView()
        {
            InitializeComponent();

            drawTool = new DrawTool(this);

            Timer.Interval = TimeSpan.FromMilliseconds(500);
            Timer.Tick += new EventHandler(Timer_Tick);
            Timer.Start();

            // ApplyTemplate makes the template parts exist now; without it FindName returns null
            // and the vertical scroll step is left unchanged.
            scrollViewer.ApplyTemplate();
            ScrollBar sb = scrollViewer.Template.FindName("PART_VerticalScrollBar", scrollViewer) as ScrollBar;
            if (sb != null)
            {
                sb.SmallChange = 0.3;
            }

            // Preview event, so Enter and Delete are seen before child elements can handle them.
            PreviewKeyDown += HandleKeyDown;
        }

        void HandleKeyDown(object sender, KeyEventArgs e)
        {
            // In C mode these keys edit text, so they must not open the attribute dialog or delete
            // drawing objects.
            if (bCLanguage) return;
            if (e.Key == Key.Return)
            {
                ViewModel.CommandAttribute();
            }
            
            if (e.Key == Key.Delete)
            {
                ViewModel.CommandDelete();
            }
        }

        public LogicViewModel ViewModel
        {
            get
            {
                // Null until a DataContext is set; SetTextEditorSize checks for that.
                return (LogicViewModel)this.DataContext;
            }
        }

        /// <summary>
        /// Runs once per view. It loads the sheet's C text into the editor and then picks the mode:
        /// non-C sheets shrink the editor to zero size so the drawing shows through, while C sheets
        /// switch bCLanguage on.
        /// </summary>
        private void SetTextEditorSize()
        {
            if (bTextInited) return;
            if (ViewModel == null) return;

            textEditor.Text = ViewModel.objList.strCLanguage;
            // Set only after the Text assignment, so TextChanged ignored that load.
            bTextInited = true;

            if (ViewModel.objList.userFunctionKind != UserFunctionKind.C)
            {
                this.textEditor.Width = 0;
                this.textEditor.Height = 0;
            }
            else
                bCLanguage = true;
        }

        /// <summary>
        /// Position of the last right-button release. The insert-line and delete-line menu commands
        /// use it as their target row.
        /// </summary>
        Point mousePoint = new Point(0, 0);

        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the tick runs and restarted at the end, so the next
            // interval counts from the end of this work.
            Timer.Stop();
            if (App.MainModel != null)
            {
                if (App.MainModel.IsDebugging)
                {
                    // While debugging, the editor is disabled and the view repainted every tick,
                    // so a drawing made with the debugging flag set is refreshed twice a second.
                    if (textEditor.IsEnabled) textEditor.IsEnabled = false;
                    this.InvalidateVisual();
                }
                else
                {
                    if (!textEditor.IsEnabled) textEditor.IsEnabled = true;
                }
                drawTool.CheckAndMoveScroll();
            }
            Timer.Start();
        }

        /// <summary>
        /// Vertical lines are spaced one unit apart up to the width capped at SCREEN_WIDTH.
        /// Horizontal lines number one more than fit in the height, so a partly visible last row
        /// still gets its top line. For example, with a width of 1000, a SCREEN_WIDTH of 800 and
        /// unit width 16, 50 vertical lines are drawn at x = 0 to 784.
        /// </summary>
        protected void DrawGrid(DrawingContext dc)
        {
            int nUnitWidth = DrawObj.UnitWidth;
            int nUnitHeight = DrawObj.UnitHeight;

            int nGridX = (int)(Math.Min(this.ActualWidth, DrawObj.SCREEN_WIDTH) / nUnitWidth);
            int nGridY = (int)(this.ActualHeight / nUnitHeight) + 1;

            int nGridColor = Rgb.RGB(192, 192, 192);
            Rect rectArea = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
            // Outline of the whole control, drawn before the inner lines.
            WPFDrawTools.DrawRectangle(dc, rectArea, nGridColor, 1, true);

            Point pointFrom = new Point(0, 0);
            Point pointTo = new Point(0, this.ActualHeight);

            for (int i = 0; i < nGridX; i++)
            {
                pointFrom.X = i * nUnitWidth;
                pointTo.X = pointFrom.X;
                WPFDrawTools.DrawLine(dc, pointFrom, pointTo, nGridColor, 1, true);
            }

            pointFrom.X = 0;
            pointTo.X = Math.Min(this.ActualWidth, DrawObj.SCREEN_WIDTH);
            for (int i = 0; i < nGridY; i++)
            {
                pointFrom.Y = i * nUnitHeight;
                pointTo.Y = pointFrom.Y;
                WPFDrawTools.DrawLine(dc, pointFrom, pointTo, nGridColor, 1, true);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // When the view model has no view yet, the editor is set up and the view bound. Any
            // pending error object or error line (-1 means none) is then shown once and reset, so
            // it is not shown again on later renders.
            if (ViewModel.View == null)
            {
                SetTextEditorSize();
                ViewModel.View = this;
                if (ViewModel.nErrorObj >= 0)
                {
                    SelectAndShowObj(ViewModel.nErrorObj);
                    ViewModel.nErrorObj = -1;
                }
                if (ViewModel.nErrorLinePos >= 0)
                {
                    SetCaretPos(ViewModel.nErrorLinePos, 0);
                    ViewModel.nErrorLinePos = -1;
                }
            }
            // C sheets are shown by the editor only; nothing is painted here.
            if (bCLanguage) return;

            WPFDrawTools.ClipDrawableRect(drawingContext, (int)this.ActualWidth, (int)this.ActualHeight);

            // The sheet is white up to SCREEN_WIDTH. Any width beyond it is filled light gray to
            // mark the area where objects cannot be placed.
            int nHorzSize = (int)Math.Min(this.ActualWidth, DrawObj.SCREEN_WIDTH);
            Rect rectArea = new Rect(0, 0, nHorzSize, this.ActualHeight);
            Brush brush = new SolidColorBrush(Colors.White);
            drawingContext.DrawRectangle(brush, null, rectArea);

            if (this.ActualWidth > nHorzSize)
            {
                brush = new SolidColorBrush(Colors.LightGray);
                rectArea = new Rect(nHorzSize, 0, this.ActualWidth - nHorzSize, this.ActualHeight);
                drawingContext.DrawRectangle(brush, null, rectArea);
            }

            DrawGrid(drawingContext);

            // The list reads these flags while drawing, so they are copied from the main model on
            // every render.
            ViewModel.objList.bNumberVisible = App.MainModel.IsNumberVisible;
            ViewModel.objList.bDebugging = App.MainModel.IsDebugging;
            ViewModel.objList.Draw(drawingContext, scrollPos);
            // While debugging, the draw tool's selection and shape overlay is left out.
            if (App.MainModel.IsDebugging) return;
            drawTool.DrawShape(drawingContext, scrollPos);
        }

        /// <summary>
        /// Checks a grid-snapped screen point before a new object is created, showing a message and
        /// returning false when it is refused. The point is passed by ref because coils are moved
        /// to the fixed coil column and comments to x = 0. Select mode never inserts anything.
        /// </summary>
        private bool CheckAppendObj(DrawKind drawKind, ref Point point, Point scrollPos)
        {
            if (drawKind == DrawKind.Select) return false; // need not insert
            // Columns the new object needs: one unit, two for function blocks, nearly the full
            // sheet width for comments.
            int nWidth = DrawObj.UnitWidth;

            if (drawKind == DrawKind.Function || drawKind==DrawKind.UserFunction)
                nWidth = nWidth * 2;
            else if (drawKind == DrawKind.Comment)
                nWidth = DrawObj.SCREEN_WIDTH - 1;
            if (App.MainModel.DrawKind == DrawKind.Coil || App.MainModel.DrawKind == DrawKind.CoilNC)
                point.X = DrawObj.SCREEN_WIDTH - DrawObj.UnitWidth * 2; // COIL OBJECT POSITION SHOULDBE FIXED POSITION
            else if (App.MainModel.DrawKind == DrawKind.Comment)
                point.X = 0; // COMMENT OBJECT POSITION SHOULDBE FIXED POSITION
            // For example, with SCREEN_WIDTH 800 and unit width 16, a function block (width 32)
            // clicked at x = 768 is refused because 768 >= 800 - 32.
            if (point.X >= DrawObj.SCREEN_WIDTH - nWidth)
            {
                MessageBox.Show(Resource.InsertObjectPosErrorMessage, "MideZa");
                return false;
            }

            DrawObj obj; 
            // Sheet coordinates, comparable with drawPos: the screen point plus the scroll offset
            // converted from units to pixels.
            Point pointObj = new Point(point.X + scrollPos.X* DrawObj.UnitWidth, point.Y + scrollPos.Y* DrawObj.UnitHeight);
            for (int i= 0; i < ViewModel.objList.Count; i++)
            {
                obj = ViewModel.objList.Get(i);
                // Connectors are skipped, so an object may be placed on a cell that only holds a
                // connector.
                if (obj.drawKind == DrawKind.Connector)
                {
                    // pass
                }
                else if (obj.drawPos.X == pointObj.X && obj.drawPos.Y == pointObj.Y)
                {
                    if (App.MainModel.DrawKind == DrawKind.Coil || App.MainModel.DrawKind == DrawKind.CoilNC)
                        MessageBox.Show(Resource.InsertObjectCoilErrorMessage, "MideZa");
                    else
                        MessageBox.Show(Resource.InsertObjectDuplicateErrorMessage, "MideZa");
                    return false;
                }
            }

            // Coils, NC coils and label outputs may sit in the last two columns, where the coil
            // column lies. Every other kind must stay left of that output area.
            if (App.MainModel.DrawKind == DrawKind.Coil || App.MainModel.DrawKind == DrawKind.CoilNC
                || App.MainModel.DrawKind == DrawKind.LabelOut) return true;
            else if (point.X >= DrawObj.SCREEN_WIDTH - DrawObj.UnitWidth * 2)
            {
                MessageBox.Show(Resource.InsertObjectOutputErrorMessage, "MideZa");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the dialog that matches the object's kind: the function dialog for blocks, the
        /// comment dialog for comments, and the data info dialog for everything else. Cancelling
        /// returns the tool to Select and leaves the object unchanged. OK stores the result, marks
        /// the sheet modified and repaints. Nothing opens if the main model refuses modification.
        /// </summary>
        private void SetDataInfo(DrawObj obj)
        {
            if (obj == null) return;

            if (!App.MainModel.CheckEnableModify(true, "")) return;

            if (obj.IsFunction())
            {
                // -1 is only a starting value; GetInfo fills it through the ref argument.
                int nExtDataCount = -1;
                FunctionInfoData functionInfo = ((DrawFunction)obj).GetInfo(ref nExtDataCount);
                DlgFunction dlg = new DlgFunction(App.MainModel.MainWindow, functionInfo, nExtDataCount);
                if (dlg.ShowDialog() == false)
                {
                    App.MainModel.DrawKind = DrawKind.Select;
                    return;
                }
                ((DrawFunction)obj).SetInfo(dlg.functionInfo, dlg.nExtDataCount);
                // ConnectChain is rerun after a function's info changes, in the same way as after
                // inserting a new function.
                ViewModel.objList.ConnectChain(scrollPos, false);
            } 
            else if (obj.drawKind == DrawKind.Comment)
            {
                string strComment = ((DrawComment)obj).strComment;
                DlgComment dlg = new DlgComment(App.MainModel.MainWindow, strComment);
                if (dlg.ShowDialog() == false)
                {
                    App.MainModel.DrawKind = DrawKind.Select;
                    return;
                }
                ((DrawComment)obj).strComment = dlg.strComment;
            }
            else
            {
                DlgDataInfo dlg = new DlgDataInfo(App.MainModel.MainWindow, obj.valueInfo, obj.IsOutObj(), ViewModel.objList.bUserFunction);
                dlg.valueInfo = obj.valueInfo;
                if (dlg.ShowDialog() == false)
                {
                    App.MainModel.DrawKind = DrawKind.Select;
                    return;
                }
                obj.valueInfo = dlg.valueInfo;
            }

            ViewModel.SetModified();
            this.InvalidateVisual();
        }

        private void SetDataInfo(Point point)
        {
            // Hit-test in screen coordinates plus the scroll offset. Clicking an empty cell does
            // nothing.
            DrawObj obj = ViewModel.objList.GetPtInObj(point, scrollPos);
            if (obj == null) return;

            SetDataInfo(obj);
        }

        private void DoConatextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Uses the draw tool's last click point, not this class's pointClickedMouse. Menu
            // items are addressed by fixed index: 0 needs an object under the click, 2, 3 and 5
            // need a selection, and 4 needs clipboard content.
            selectedObj = ViewModel.objList.GetPtInObj(drawTool.pointClickedMouse, scrollPos);
            MenuItem item = (MenuItem)ContextMenu.Items[0];
            item.IsEnabled = selectedObj == null ? false : true;

            bool bIsSelected = drawTool.IsSelected;
            ((MenuItem)ContextMenu.Items[2]).IsEnabled = bIsSelected;
            ((MenuItem)ContextMenu.Items[3]).IsEnabled = bIsSelected;
            ((MenuItem)ContextMenu.Items[5]).IsEnabled = bIsSelected;

            ((MenuItem)ContextMenu.Items[4]).IsEnabled = App.MainModel.clipboard.Count > 0 ? true : false;
           
            // If a drawing kind was active, right-clicking only returns to Select. Marking the
            // event handled stops the menu from opening this time.
            if (App.MainModel.DrawKind != DrawKind.Select)
            {
                App.MainModel.DrawKind = DrawKind.Select;
                e.Handled = true;
            }

            return;
        }

        public void Attribute()
        {
            // Edits the first object in the draw tool's selection and remembers it as the
            // Attribute command's target.
            selectedObj = drawTool.selectedObjs.Get(0);
            SetDataInfo(selectedObj);
        }

        private void CommandAttribute(object sender, RoutedEventArgs e)
        {
            SetDataInfo(selectedObj);
        }

        private void CommandCopy(object sender, RoutedEventArgs e)
        {
            ViewModel.CommandCopy();
        }

        private void CommandCut(object sender, RoutedEventArgs e)
        {
            ViewModel.CommandCut();
        }

        private void CommandPaste(object sender, RoutedEventArgs e)
        {
            ViewModel.CommandPaste();
        }

        private void CommandDelete(object sender, RoutedEventArgs e)
        {
            ViewModel.CommandDelete();
        }

        private void CommandInsertLine(object sender, RoutedEventArgs e)
        {
            // The target row comes from the last right-button release, converted to sheet pixels.
            // When LineInsert returns false, the sheet is neither repainted nor marked modified.
            Point point = new Point(mousePoint.X, mousePoint.Y);
            point.X += scrollPos.X * DrawObj.UnitWidth;
            point.Y += scrollPos.Y * DrawObj.UnitHeight;

            if (!ViewModel.objList.LineInsert(point)) return;
            ViewModel.View.InvalidateVisual();
            ViewModel.SetModified();
        }

        private void CommandDeleteLine(object sender, RoutedEventArgs e)
        {
            // Same conversion as for insert. A false result from LineDelete leaves the sheet
            // untouched.
            Point point = new Point(mousePoint.X, mousePoint.Y);
            point.X += scrollPos.X * DrawObj.UnitWidth;
            point.Y += scrollPos.Y * DrawObj.UnitHeight;

            if (!ViewModel.objList.LineDelete(point)) return;
            ViewModel.View.InvalidateVisual();
            ViewModel.SetModified();
        }

        private void Grid_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops polling and clears ThreadComm.procViewLogic once the view is gone.
            Timer.Stop();
            ThreadComm.procViewLogic = null;
        }

        private void scrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Keeps the old unit offset so the draw tool can shift its stored click point by the
            // change. For example, scrolling down from unit 2 to unit 5 passes (0, -3).
            Point point = new Point();
            point.X = scrollPos.X;
            point.Y = scrollPos.Y;

            // Pixel offsets are truncated to whole units, so a partial unit of scrolling does not
            // change scrollPos.
            scrollPos.X = (int)(scrollViewer.HorizontalOffset/ DrawObj.UnitWidth);
            scrollPos.Y = (int)(scrollViewer.VerticalOffset/ DrawObj.UnitHeight);
            drawTool.MoveClickedPos(point.X - scrollPos.X, point.Y - scrollPos.Y);
            this.InvalidateVisual();
        }

        /// <summary>
        /// Takes pixels, not grid units.
        /// </summary>
        public void SetScrollPosY(int nScrollPosY)
        {
            scrollViewer.ScrollToVerticalOffset(nScrollPosY);
        }

        public void SetScrollPos(int nScrollPosX, int nScrollPosY)
        {
            scrollViewer.ScrollToHorizontalOffset(nScrollPosX);
            scrollViewer.ScrollToVerticalOffset(nScrollPosY);
        }

        private void scrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            Timer.Start();
            scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            // The sheet is drawn by OnRender, not by child elements, so an empty canvas the size of
            // the drawing area gives the scroll bars their range.
            scrollViewer.Content = new Canvas { Width = DrawObj.SCREEN_WIDTH, Height = DrawObj.SCREEN_HEIGHT };
            // The true argument (handledEventsToo) makes left presses arrive even when the scroll
            // viewer or its content has already marked them handled.
            scrollViewer.AddHandler(UIElement.MouseLeftButtonDownEvent,
                new MouseButtonEventHandler(scrollViewer_MouseLeftButtonDown),
                true);

            // Binds the view on load as well as on first render.
            ViewModel.View = this;
        }

        private void scrollViewer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (bCLanguage) return;
            // Stored for the click-or-drag test made on release.
            pointClickedMouse = e.GetPosition(this);
            drawTool.OnLButtonDown(pointClickedMouse, scrollPos);
        }

        private void scrollViewer_MouseMove(object sender, MouseEventArgs e)
        {
            if (bCLanguage) return;
            Point point = e.GetPosition(this);
            drawTool.OnMouseMove(point, scrollPos);
        }

        private void scrollViewer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (bCLanguage) return;
            Point point = e.GetPosition(this);
            drawTool.OnLButtonUp(point, scrollPos);
            // When the tool ends with a selection the mode returns to Select, and CheckAppendObj
            // then refuses any insertion.
            if (drawTool.IsSelected) App.MainModel.DrawKind = DrawKind.Select;

            // A move of more than 10 px on either axis counts as a drag. It ends in Select mode
            // and inserts nothing.
            if (Math.Abs(pointClickedMouse.X - point.X) > 10
                || Math.Abs(pointClickedMouse.Y - point.Y) > 10)
            {
                App.MainModel.DrawKind = DrawKind.Select;
                return;
            }
            if (ViewModel.objList == null) return;

            // Insert DrawFunction or DrawDevice to DrawObjList, here.
            int nUnitWidth = DrawObj.UnitWidth;
            int nUnitHeight = DrawObj.UnitHeight;
            // Snaps to the cell's top-left corner, e.g. x = 37 with unit width 16 becomes 32.
            point.X = (int)(point.X / nUnitWidth) * nUnitWidth;
            point.Y = (int)(point.Y / nUnitHeight) * nUnitHeight;

            if (!CheckAppendObj(App.MainModel.DrawKind, ref point, scrollPos)) 
                return;

            // The permission check comes after the position checks, so a misplaced click shows its
            // own message first.
            if (!App.MainModel.CheckEnableModify(true, "")) return;

            DrawObj obj = ViewModel.objList.NewObj(App.MainModel.DrawKind);
            if (obj == null) return;

            // The object gets the snapped screen point together with the scroll offset.
            obj.SetDrawPos(point, scrollPos);
            if (obj.IsFunction())
            {
                // A new block starts with no function info and an extra-data count of 10.
                DlgFunction dlg = new DlgFunction(App.MainModel.MainWindow, null, 10); 
                if (dlg.ShowDialog() == false)
                {
                    App.MainModel.DrawKind = DrawKind.Select;
                    return;
                }
                ((DrawFunction)obj).SetInfo(dlg.functionInfo, dlg.nExtDataCount);
                ViewModel.objList.ConnectChain(scrollPos, false);
            }
            else if (obj.drawKind == DrawKind.Comment)
            {
                DlgComment dlg = new DlgComment(App.MainModel.MainWindow, "");
                if (dlg.ShowDialog() == false)
                {
                    App.MainModel.DrawKind = DrawKind.Select;
                    return;
                }
                ((DrawComment)obj).strComment = dlg.strComment;
             }
            else if (obj.drawKind != DrawKind.Connector)
            {
                DlgDataInfo dlg = new DlgDataInfo(App.MainModel.MainWindow, null, obj.IsOutObj(), ViewModel.objList.bUserFunction);
                if (dlg.ShowDialog() == false)
                {
                    App.MainModel.DrawKind = DrawKind.Select;
                    return;
                }
                obj.valueInfo = dlg.valueInfo;
            }

            // The overlap check runs only after the dialog has filled in the object. On overlap
            // the object is not inserted.
            if (ViewModel.objList.IsOverlayObj(obj, scrollPos))
            {
                MessageBox.Show(Resource.InsertObjectExistErrorMessage, "ALRATRA Studio");
                return;
            }

            ViewModel.objList.MakeConnectorAndInsert(obj, scrollPos);
            ViewModel.SetModified();
            this.InvalidateVisual();
        }

        private void scrollViewer_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (bCLanguage) return;
            // Opens the dialog for the object under the pointer, then lets the draw tool handle
            // the double click.
            SetDataInfo(e.GetPosition(this));
            drawTool.MouseDoubleClick();
        }

        private void scrollViewer_GotFocus(object sender, RoutedEventArgs e)
        {
            // The view model's communication callback is set again every time the view gains
            // focus.
            ViewModel.SetCommCallback();
        }

        /// <summary>
        /// Largest useful scroll offset in pixels; zero when the control is wider than the sheet.
        /// </summary>
        private int GetMaxScrollWidth()
        {
            return Math.Max(0, (int)(DrawObj.SCREEN_WIDTH - this.ActualWidth));
        }

        private int GetMaxScrollHeight()
        {
            return Math.Max(0, (int)(DrawObj.SCREEN_HEIGHT - this.ActualHeight));
        }

        public void SelectAndShowObj(int nPos)
        {
            DrawObj obj = ViewModel.objList.Get(nPos);
            if (obj == null) return;

            // Passing a zero offset gives sheet coordinates that do not depend on scrolling.
            // Subtracting half the view size centres the object, clamped to the scroll range. For
            // example, rect.Left 900 with a width of 600 scrolls to 600, limited to SCREEN_WIDTH -
            // 600.
            Rect rect = obj.GetRectPos(new Point(0, 0));
            int nPosX = (int)Math.Max(0, rect.Left - this.ActualWidth / 2);
            int nPosY = (int)Math.Max(0, rect.Top - this.ActualHeight / 2);

            nPosX = Math.Min(nPosX, GetMaxScrollWidth());
            nPosY = Math.Min(nPosY, GetMaxScrollHeight());

            SetScrollPos(nPosX, nPosY);

            // The selection is replaced by this single object so that it is highlighted.
            drawTool.selectedObjs.RemoveAll();
            drawTool.selectedObjs.Add(obj);
            this.InvalidateVisual();
        }

        /// <summary>
        /// Word-only mode needs the whole name to equal strFind; otherwise any substring matches.
        /// Both tests are case-sensitive.
        /// </summary>
        private bool IsMatched(DrawObj obj, string strFind, bool bWordOnly)
        {
            if (bWordOnly)
            {
                if (obj.Name == strFind) 
                    return true;
            }
            else
            {
                if (obj.Name.Contains(strFind))
                {
                    return true;
                }
            }

            return false;
        }

        private void ExecuteReplaceReal(DrawObj obj, string strFind, string strReplace)
        {
            // Every occurrence in the name is replaced. In word-only mode the name equals strFind,
            // so it becomes exactly strReplace.
            obj.Name = obj.Name.Replace(strFind, strReplace);
        }

        private bool IsExceptChar(string strChar)
        {
            foreach (string strExceptChar in formExceptChar)
            {
                if (strChar == strExceptChar) return true;
            }

            return false;
        }

        /// <summary>
        /// Searches forward from the caret. When no match is left, the search wraps once to the
        /// start, unless it began at 0 and so already covered everything; a miss after that reports
        /// not found. For example, a word-only search for "x" in "max = x;" rejects index 2
        /// (preceded by 'a') and selects index 6.
        /// </summary>
        public void ExecuteFindCLanguage(string strFind, bool bWordOnly)
        {
            string strText = textEditor.Text;
            int nStartPos = textEditor.CaretOffset;
            int nPos = nStartPos;
            bool bIsTwo = false;
            while (true)
            {
                nPos = strText.IndexOf(strFind, nPos);
                if (nPos < 0)
                {
                    if (nStartPos <= 0 || bIsTwo)
                    {
                        // The order of the search string and the message follows the UI language.
                        if (App.bKorean)
                            MessageBox.Show(strFind + Resource.NotFoundString, "MideZa");
                        else
                            MessageBox.Show(Resource.NotFoundString + strFind, "MideZa");
                        return;
                    }
                    bIsTwo = true;
                    nPos = 0;
                }
                else
                {
                    if (bWordOnly)
                    {
                        if (nPos > 0)
                        {
                            // A match glued to a word character is skipped, and the search
                            // continues just after it.
                            if (!IsExceptChar(strText.Substring(nPos - 1, 1)))
                            {
                                nPos = nPos + strFind.Length;
                                continue;
                            }
                        }

                        if (nPos + strFind.Length < strText.Length)
                        {
                            if (!IsExceptChar(strText.Substring(nPos + strFind.Length, 1)))
                            {
                                nPos = nPos + strFind.Length;
                                continue;
                            }
                        }
                    }

                    // Caret and selection are placed on the match so a following replace can check
                    // the selection.
                    textEditor.CaretOffset = nPos;
                    textEditor.Select(nPos, strFind.Length);
                    break;
                }
            }
        }

        /// <summary>
        /// 로직 문자열을 찾아준다. 현재 선택된 DrawObj 위치에서부터 찾는다.
        /// </summary>
        /// <param name="strFind">찾을 문자열</param>
        /// <param name="bWordOnly">단어 단위 검색인 경우 true</param>
        public void ExecuteFind(string strFind, bool bWordOnly)
        {
            if (bCLanguage)
            {
                ExecuteFindCLanguage(strFind, bWordOnly);
            }
            else
            {
                // Starts at the object after the first selected one and checks each object once,
                // wrapping at the end. With 5 objects and index 3 selected, the order is 4, 0, 1,
                // 2, 3, so the selected object comes last.
                int nPos = 0;
                DrawObjList list = ViewModel.objList;
                if (drawTool.selectedObjs != null)
                {
                    if (drawTool.selectedObjs.Count > 0)
                    {
                        DrawObj obj = drawTool.selectedObjs.Get(0);
                        nPos = list.GetPos(obj) + 1;
                    }
                }

                DrawObj objCheck;
                int nTarget = -1;
                int nCurrent = nPos;
                for (int i = 0; i < list.Count; i++) // CHECK ALL OBJ.
                {
                    if (nCurrent >= list.Count) nCurrent = 0;
                    objCheck = list.Get(nCurrent);
                    if (IsMatched(objCheck, strFind, bWordOnly))
                    {
                        nTarget = nCurrent;
                        break;
                    }
                    nCurrent++;
                }

                if (nTarget >= 0)
                    SelectAndShowObj(nTarget);
                else
                {
                    if (bWordOnly)
                        MessageBox.Show(Resource.NameIs + strFind + Resource.NotFoundObject, "MideZa");
                    else
                        MessageBox.Show(Resource.AtName + strFind + Resource.NotFoundIncluded, "MideZa");
                    // When nothing matches, the selection is cleared so the next search starts
                    // from the beginning.
                    drawTool.selectedObjs.RemoveAll();
                    this.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// 로직 문자열을 바꿔준다. 선택된 텍스트를 바꿔준다.
        /// </summary>
        /// <param name="strFind">찾을 문자열</param>
        /// <param name="strReplace">바꿀 문자열</param>
        /// <param name="bWordOnly">단어 단위 검색인 경우 true</param>
        public void ExecuteReplaceCLanguage(string strFind, string strReplace, bool bWordOnly)
        {
            // Replaces only when the editor's selection exactly equals strFind, as it does after a
            // successful find.
            string strSelection = textEditor.SelectedText;
            if (String.IsNullOrEmpty(strSelection)) return;
            if (strSelection != strFind) return;
            int nStartPos = textEditor.SelectionStart;
            textEditor.Text = textEditor.Text.Remove(nStartPos, strFind.Length);
            textEditor.Text = textEditor.Text.Insert(nStartPos, strReplace);

            // The caret moves past the inserted text unless that would be the end of the text.
            if (nStartPos + strReplace.Length < textEditor.Text.Length)
                textEditor.CaretOffset = nStartPos + strReplace.Length;

            ViewModel.SetModified();
        }

        public void ExecuteReplaceAllCLanguage(string strFind, string strReplace, bool bWordOnly)
        {
            // Works on a copy of the text from the caret to the end, then wraps to the start and
            // stops on reaching the original start point. The editor is written only if something
            // was replaced.
            string strText = textEditor.Text;
            int nStartPos = Math.Max(textEditor.CaretOffset, 0);
            int nPos = nStartPos;
            bool bIsTwo = false;
            int nCount = 0;
            while (true)
            {
                nPos = strText.IndexOf(strFind, nPos);
                if (nPos < 0)
                {
                    if (nStartPos <= 0 || bIsTwo)
                    {
                        break;
                    }
                    bIsTwo = true;
                    nPos = 0;
                }
                else
                {
                    if (bWordOnly)
                    {
                        if (nPos > 0)
                        {
                            if (!IsExceptChar(strText.Substring(nPos - 1, 1)))
                            {
                                nPos = nPos + strFind.Length;
                                continue;
                            }
                        }

                        if (nPos + strFind.Length < strText.Length)
                        {
                            if (!IsExceptChar(strText.Substring(nPos + strFind.Length, 1)))
                            {
                                nPos = nPos + strFind.Length;
                                continue;
                            }
                        }
                    }

                    // In the second pass, reaching the start point means the text from there on
                    // was already handled in the first pass.
                    if (bIsTwo && nPos >= nStartPos)
                    {
                        break;
                    }
                    strText = strText.Remove(nPos, strFind.Length);
                    strText = strText.Insert(nPos, strReplace);
                    // Searching resumes after the inserted text, so a replacement that contains
                    // strFind is not replaced again.
                    nPos = nPos + strReplace.Length;
                    // Replacements before the start point shift it. For example, replacing "a"
                    // with "bb" at index 1 moves a start point of 5 to 6.
                    if (bIsTwo) nStartPos += (strReplace.Length - strFind.Length);
                    nCount++;
                }
            }
            if (nCount > 0)
            {
                textEditor.Text = strText;
                ViewModel.SetModified();
            }
        }

        /// <summary>
        /// 로직 문자열을 바꿔준다. 선택된 DrawObj의 문자열을 바꿔준다.
        /// </summary>
        /// <param name="strFind">찾을 문자열</param>
        /// <param name="strReplace">바꿀 문자열</param>
        /// <param name="bWordOnly">단어 단위 검색인 경우 true</param>
        public void ExecuteReplace(string strFind, string strReplace, bool bWordOnly)
        {
            if (bCLanguage)
            {
                ExecuteReplaceCLanguage(strFind, strReplace, bWordOnly);
            }
            else
            {
                // Works only when exactly one object is selected and it matches.
                if (drawTool.selectedObjs.Count != 1) return;
                DrawObj obj = drawTool.selectedObjs.Get(0);
                if (!IsMatched(obj, strFind, bWordOnly)) return;
                ExecuteReplaceReal(obj, strFind, strReplace);
                LocalVarData localVar = ViewModel.objList.varData;
                // The data kind and unit kind are worked out again from the new name, checked
                // against the sheet's local variables.
                obj.valueInfo.dataKind = App.MainModel.GetDataAndUnitKind(obj.Name, localVar, ref obj.valueInfo.unitKind);
                ViewModel.SetModified();

                drawTool.selectedObjs.RemoveAll();
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// 로직 문자열을 바꿔준다. 모든 DrawObj의 문자열을 바꿔준다.
        /// </summary>
        /// <param name="strFind">찾을 문자열</param>
        /// <param name="strReplace">바꿀 문자열</param>
        /// <param name="bWordOnly">단어 단위 검색인 경우 true</param>
        public void ExecuteReplaceAll(string strFind, string strReplace, bool bWordOnly)
        {
            if (bCLanguage)
            {
                ExecuteReplaceAllCLanguage(strFind, strReplace, bWordOnly);
            }
            else
            {
                DrawObjList list = ViewModel.objList;

                DrawObj objCheck;
                int nCount = 0;
                LocalVarData localVar = list.varData;
                // Every matching object is renamed and its data and unit kinds worked out again.
                // The count is shown even when it is zero.
                for (int i = 0; i < list.Count; i++) // CHECK ALL OBJ.
                {
                    objCheck = list.Get(i);
                    if (IsMatched(objCheck, strFind, bWordOnly))
                    {
                        ExecuteReplaceReal(objCheck, strFind, strReplace);
                        objCheck.valueInfo.dataKind = App.MainModel.GetDataAndUnitKind(objCheck.Name, localVar, ref objCheck.valueInfo.unitKind);
                        nCount++;
                    }
                }

                if (nCount > 0) ViewModel.SetModified();
                drawTool.selectedObjs.RemoveAll();
                this.InvalidateVisual();

                string s = String.Format(Resource.ReplacedMessage, nCount);
                MessageBox.Show(s);
            }
        }

        private void textEditor_TextChanged(object sender, EventArgs e)
        {
            if (!bTextInited) return;

            // Each edit is copied into the sheet's C text. The modified flag is raised only when
            // the character just before the caret is a line break, i.e. after Enter. For example,
            // caret offset 10 checks the character at 9; offset 0 checks the character at 0.
            ViewModel.objList.strCLanguage = textEditor.Text;
            if (textEditor.Text.Length == 0) return;
            int nPos = textEditor.CaretOffset;
            if (textEditor.CaretOffset != 0) nPos--;
            if (nPos < 0) return;
            string strNew = textEditor.Text.Substring(nPos, 1);
            if (strNew == "\r" || strNew == "\n")
            {
                App.MainModel.IsModified = true;
            }
        }

        private void scrollViewer_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Recorded for the insert-line and delete-line menu commands.
            Point point = e.GetPosition(this);
            mousePoint.X = point.X;
            mousePoint.Y = point.Y;
        }

        public void SetCaretPos(int nLinePos, int nColumnPos)
        {
            // Selects line nLinePos from its first character up to one character before the next
            // line's start offset. When the next line's offset comes back smaller than this
            // line's, the text length is used instead. For example, a line at 20 with the next at
            // 31 selects 10 characters.
            int nCaretPos = StringsData.GetCaretPos(textEditor.Text, nLinePos, 0);
            if (nCaretPos < textEditor.Text.Length)
            {
                textEditor.CaretOffset = nCaretPos;

                int nLength = 1;
                int nNextLine = StringsData.GetCaretPos(textEditor.Text, nLinePos + 1, 0);
                if (nNextLine < nCaretPos)
                    nNextLine = textEditor.Text.Length;
                nLength = nNextLine - nCaretPos - 1;
                textEditor.Select(nCaretPos, nLength);
            }
        }
    }
}
