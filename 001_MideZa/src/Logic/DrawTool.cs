/*
 * Handles mouse editing of a logic diagram: selecting objects by click or rubber band, dragging
 * the selection in grid units, and drawing connection lines between object connector points.
 * OnLButtonDown records the press point, captures the mouse and enters either move mode (an object
 * was hit) or connect mode (a free connector was hit). OnMouseMove tracks the pointer, the
 * candidate end connector and the cursor. OnLButtonUp commits the move, connection or selection
 * and resets the shared fields, which DrawShape reads to paint live feedback. In debugging mode
 * editing is skipped, and a click on a control object opens a value-writing dialog instead.
 */
using System;
using System.Windows;
using System.Windows.Input;

using CommonLib;
using System.Windows.Media;
using System.Windows.Controls;

namespace MideZa.Logic
{
	/// <summary>
	/// 그리기기능 구현 클라스
	/// </summary>
	public class DrawTool
	{
		// maintool에서 선택한 item을 추가한다..
		public DrawObjList selectedObjs = new DrawObjList(); 
		/// <summary>
		/// Press anchor: set in OnLButtonDown, snapped to the grid in OnLButtonUp, shifted by
		/// MoveClickedPos, and used as the origin of both the rubber band and the drag delta.
		/// </summary>
		Point clickedPos = new Point(-1, -1);	// 클릭된 위치..
		private LogicView logicView = null;
		/// <summary>
		/// Set when the press hit an object. Once set, OnMouseMove only repaints, DrawShape offsets
		/// the selection, and OnLButtonUp applies the move.
		/// </summary>
		bool bMoveFlag = false;					// 움직이는 중인지를 판단하는 구분자	
		DrawObj connectStartObj = null;			// 연결선을 시작하는 시점의 객체	
		DrawObj connectEndObj = null;			// 연결선이 끝나는 시점의 객체
		/// <summary>
		/// Saved copy of the start object's connector index. CheckPtInConnector overwrites
		/// nConnectorPos on every hit, including hover tests over the start object itself.
		/// </summary>
		int nStartConnectorPos = 0;  
		public Point pointClickedMouse = new Point(0, 0);	// 클릭후 현재 마우스의 점 위치
		public bool bLButtonDowned = false;
		/// <summary>
		/// A press arriving within 1,000,000 ticks (0.1 s) of the last double click is ignored by
		/// OnLButtonDown.
		/// </summary>
		DateTime executedDoubleClickedTime = System.DateTime.Now;
		public DrawTool(LogicView view)
		{
			this.logicView = view;
		}

		public LogicViewModel ViewModel
		{
			get
			{
				if (this.logicView == null)
					return null;
				return this.logicView.ViewModel;
				
			}
		}


		#region 연결선 관련

		/// <summary>
		/// 연결선인지를 체크한다..
		/// </summary>
		private DrawObj CheckPtInConnector(Point point, ConnectorCheckKind checkKind, Point scrollPos)
		{
			// Points within half a draw unit of either screen edge never hit a connector.
			if (point.X < DrawObj.DRAW_UNIT_SIZE_X / 2)
				return null;
			if (point.X > DrawObj.SCREEN_WIDTH - DrawObj.DRAW_UNIT_SIZE_X / 2)
				return null;
			DrawObj obj;
			// Each connector's hit area is a square of side SELECT_WIDTH centred on its connector
			// point.
			int nSelectWidth = DrawObj.SELECT_WIDTH;
			Point PosDraw;
			Rect rectPos;
			DrawObjList objList = ViewModel.objList;
			for (int i = 0; i < objList.Count; i++)
			{
				obj = objList.Get(i);
				// Left tests only input connectors, Right only outputs, All both; objects are
				// scanned in list order and the first hit wins.
				if (checkKind != ConnectorCheckKind.Right)
				{	// 왼쪽 좌표체크 
					for (int j = 0; j < obj.nInputCount; j++)
					{
						PosDraw = obj.GetLeftPos(j, scrollPos);
						bool bCheck = false;
						rectPos = new Rect(PosDraw.X - (nSelectWidth / 2), PosDraw.Y - (nSelectWidth / 2), nSelectWidth, nSelectWidth);
						if (rectPos.Contains(point))
						{
							// Side effect: the hit is written into obj.nConnectorPos, inputs as j
							// and outputs as RIGHT_BASE_POS + j, so values below RIGHT_BASE_POS
							// mean the left side. For example, the second output stores
							// RIGHT_BASE_POS + 1.
							obj.nConnectorPos = j;
							return obj;
						}
					}
				}
				if (checkKind != ConnectorCheckKind.Left)
				{	// 우측 좌표체크 
					for (int j = 0; j < obj.nOutputCount; j++)
					{
						PosDraw = obj.GetRightPos(j, scrollPos);
						bool bCheck = false;
						rectPos = new Rect(PosDraw.X - (nSelectWidth / 2), PosDraw.Y - (nSelectWidth / 2), nSelectWidth, nSelectWidth);
						if (rectPos.Contains(point))
						{
							obj.nConnectorPos = DrawObj.RIGHT_BASE_POS + j;
							return obj;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 연결선을 긋는도중 끝나는 부분이 연결선인지를 체크한디..
		/// </summary>
		private DrawObj GetEndConnector(Point point, Point scrollPos)
		{
			if (connectStartObj == null)
				return null;

			// A line started on an input (left) connector must end on an output, and vice versa.
			ConnectorCheckKind checkKind = ConnectorCheckKind.Left;
			if (connectStartObj.nConnectorPos < DrawObj.RIGHT_BASE_POS)
				checkKind = ConnectorCheckKind.Right;

			DrawObj endObj = CheckPtInConnector(point, checkKind, scrollPos);
			// Hovering over the start object itself has just overwritten its nConnectorPos, so the
			// saved index is restored and no end is reported.
			if (this.connectStartObj == endObj)
			{
				this.connectStartObj.nConnectorPos = nStartConnectorPos;
				return null;
			}
			if (this.connectStartObj != endObj)
			{
				if (endObj != null)
				{       // 다른 연결선이 포함된 사각형에 검출되면 바로 끝낸다.
					// From an output the end object must lie strictly to the right of the start;
					// from an input, strictly to the left. Equal X is rejected either way.
					if (checkKind == ConnectorCheckKind.Left)
					{	// 출력인데 이전 좌표보다 오른쪽에있으면 Null 
						if (this.connectStartObj.drawPos.X >= endObj.drawPos.X)
							return null;
					}
					else
					{	// 입력인데 이전 좌표보다 왼쪽에있으면 Null 
						if (this.connectStartObj.drawPos.X <= endObj.drawPos.X)
							return null;
					}
				}
				if (endObj != null)
				{
					if (checkKind == ConnectorCheckKind.Right)
					{	//입력에서는 출력과 연결을 할수 없다..
						// If GetNextObj finds an object for the chosen end connector, the end is
						// dropped when the start sits higher (smaller Top). For a function object
						// it is also dropped at its first output.
						if (endObj.GetNextObj(endObj.nConnectorPos, 1) != null)
						{// 시작하는 위치보다 윗줄이면 연결을 못한다.
							if (this.connectStartObj.GetRectPos(scrollPos).Top < endObj.GetRectPos(scrollPos).Top)
								endObj = null;
							else if (endObj.IsFunction())
							{	// 첫번째 출력이면 연결할 수 없다
								if (endObj.nConnectorPos == DrawObj.RIGHT_BASE_POS)
									endObj = null;
							}
						}
					}
					else if (checkKind == ConnectorCheckKind.Left)
					{
						// The same rule applies to an input end for which GetBeforeObj finds an
						// object.
						if (endObj.GetBeforeObj(endObj.nConnectorPos, 1) != null)
						{// 시작하는 위치보다 윗줄이면 연결을 못한다.
							if (this.connectStartObj.GetRectPos(scrollPos).Top < endObj.GetRectPos(scrollPos).Top)
								endObj = null;
						}
					}
				}
			}

			return endObj;
		}
		#endregion

		#region Mouse Events
		/// <summary>
		/// 메인호출함수로 부터 호출된다..
		/// </summary>	
		public void OnLButtonDown(Point point, Point scrollPos)
		{
			// Presses within 20 px of the right edge are ignored. The bottom 20 px are also
			// ignored when the view is at most SCREEN_WIDTH + 20 wide.
			if (point.X > logicView.ActualWidth - 20)
				return;
			if (logicView.ActualWidth <= DrawObj.SCREEN_WIDTH + 20)
			{
				if (point.Y > logicView.ActualHeight - 20)
					return;
			}
			if ((DateTime.Now.Ticks - executedDoubleClickedTime.Ticks) < 1000000)
				return;
			clickedPos = point;
			bLButtonDowned = true;
			// Capture goes to the scroll viewer so moves and the release keep arriving;
			// OnMouseMove treats lost capture as a cancelled press.
			logicView.scrollViewer.CaptureMouse();
			// While debugging only the press is recorded; OnLButtonUp handles the control click.
			if (App.MainModel.IsDebugging)
				return;
			// With bOnlyPoint the hit object is returned without being added to selectedObjs. The
			// existing selection is what gets dragged. CheckSameKindAndChangeObj still runs, so
			// the hit may change kind here.
			DrawObj obj = CheckAndSelect(point, this.selectedObjs, true, false, scrollPos);
			if (obj != null)
			{	// 선택되는 객체가 존재하면 움직일준비를 한다.
				bMoveFlag = true;
			}
			else
			{	// 선택된객체가 아니라면 연결선으로 시작했는지를 체크한다.
				DrawObj objConnector = CheckPtInConnector(point, ConnectorCheckKind.All, scrollPos);
				if (objConnector != null)
				{
					// Only a connector that has no line yet can start a new connection.
					if (!objConnector.HaveConnector())
					{
						connectStartObj = objConnector;
						nStartConnectorPos = objConnector.nConnectorPos;
						connectEndObj = null;	// 초기화해줌...
						selectedObjs.Clear();

						logicView.InvalidateVisual();
					}
				}
			}
			// No object hit means no drag, so the selection is dropped.
			if (!bMoveFlag)
			{
				selectedObjs.Clear();
				logicView.InvalidateVisual();
			}
		}

		/// <summary>
		/// 메인호출함수로 부터 호출된다..
		/// </summary>		
		public void OnMouseMove(Point point, Point scrollPos)
		{
			// Stored on every move; DrawShape, OnLButtonUp and CheckAndMoveScroll all read it.
			pointClickedMouse = point;
			if (bLButtonDowned)
			{
				if (logicView.scrollViewer.IsMouseCaptured == false)
				{
					bLButtonDowned = false;
					logicView.InvalidateVisual();
					return;
				}
			}
			if (App.MainModel.IsDebugging)
				return;

			if (connectStartObj != null)
			{  // Connector를 스타트한 상태라면.. 끝나는 부분이라는 것이다.
				// The end candidate is recomputed on each move, so OnLButtonUp connects to
				// whatever was last valid.
				connectEndObj = GetEndConnector(point, scrollPos);
				logicView.InvalidateVisual();
			}
			else
			{
				if (bMoveFlag)
				{
					logicView.InvalidateVisual();
					return;
				}
				if (bLButtonDowned)
				{
					logicView.InvalidateVisual();
				}
			}
			// The cursor flag is true over a valid end while connecting, or otherwise over a free
			// connector. The drag branch above returns before reaching this.
			bool bSet = false;
			if (connectStartObj != null)
			{   // 커넥션을 시작하고 있는중이랑 체크한다.
				if (GetEndConnector(point, scrollPos) != null)
					bSet = true;
				logicView.InvalidateVisual();
			}
			else
			{
				DrawObj objConnector = CheckPtInConnector(point, ConnectorCheckKind.All, scrollPos);
				if (objConnector != null)
				{
					if (!objConnector.HaveConnector())
						bSet = true;
				}
			}

			ViewModel.SetCursor(bSet);
		}
		/// <summary>
		/// Retypes a clicked object to the active tool's kind within the same family. For example,
		/// tool ContactNC on a Contact object gives ContactNC; contact and coil families never
		/// cross.
		/// </summary>
		void CheckSameKindAndChangeObj(DrawObj obj)
		{
			if (App.MainModel.DrawKind == DrawKind.Contact
				|| App.MainModel.DrawKind == DrawKind.ContactNC
				|| App.MainModel.DrawKind == DrawKind.ContactNTS
				|| App.MainModel.DrawKind == DrawKind.ContactPTS)
			{
				if (obj.drawKind == DrawKind.Contact
					|| obj.drawKind == DrawKind.ContactNC
					|| obj.drawKind == DrawKind.ContactNTS
					|| obj.drawKind == DrawKind.ContactPTS)
				{
					obj.drawKind = App.MainModel.DrawKind;
					ViewModel.SetModified();
				}
			}

			else if (App.MainModel.DrawKind == DrawKind.Coil
				|| App.MainModel.DrawKind == DrawKind.CoilNC)
			{
				if (obj.drawKind == DrawKind.Coil
					|| obj.drawKind == DrawKind.CoilNC)
				{
					obj.drawKind = App.MainModel.DrawKind;
					ViewModel.SetModified();
				}
			}
		}


		/// <summary>
		/// psRect : TRUE, 점이 선택되었는지를 체크,,  FALSE,, 범위탐색
		/// </summary>
		public DrawObj CheckAndSelect(Rect rectPos, DrawObjList objList, bool bOnlyPoint, bool bExceptConnector, bool bCheckPoint, Point scrollPos)
		{
			// In point mode, the rectangle's X and Y form the test point and the first object
			// containing it is returned. In area mode, every object inside the rectangle is added
			// and null is returned, so callers read selectedObjs.
			DrawObj obj;
			int nCount = objList.Count;
			for (int i = 0; i < nCount; i++)
			{
				obj = objList.Get(i);
				if (obj == null)
					continue;
				if (bExceptConnector)
				{
					if (obj.drawKind == DrawKind.Connector)
						continue;
				}
				if (bCheckPoint)
				{
					Point point = new Point(rectPos.X, rectPos.Y);
					if (obj.PtInObj(point, !bExceptConnector, scrollPos))
					{
						CheckSameKindAndChangeObj(obj);
						if (bOnlyPoint)
							return obj;	// Check 인경우라면 선택된 객체가 있음을 알려준다. 
						// A connector is selected by click only while the Select tool is active;
						// otherwise null is returned and nothing is added.
						if (obj.drawKind == DrawKind.Connector)
						{
							if (!(App.MainModel.DrawKind == DrawKind.Select))
								return null;
						}
						selectedObjs.Add(obj);
						return obj;
					}
				}
				else
				{
					if (obj.IsInRect(rectPos, scrollPos, true))
						this.selectedObjs.Add(obj);
				}
			}
			return null;
		}

		/// <summary>
		/// OnlyPoint 인경우는 선택되었을때 Return된다..
		/// 선택된 객체를 넘겨준다..
		/// </summary>
		public DrawObj CheckAndSelect(Point point, DrawObjList objList, bool bOnlyPoint, bool bExceptConnector, Point scrollPos)
		{
			// A release less than 10 px from the anchor on both axes counts as a click; otherwise
			// Rect spans the anchor and pointer in any direction. Anchor (100,100) with (105,108)
			// is a click; with (160,90) it gives x 100..160, y 90..100.
			Rect rectPos = new Rect(0, 0, 0, 0);
			bool bPoint = false;
			if (!bOnlyPoint)
			{
				Point pnt = clickedPos;
				if (true)
				{	// 사각형이 완성이 아니라면.
					if (Math.Abs(clickedPos.X - point.X) < 10 && Math.Abs(clickedPos.Y - point.Y) < 10)
						bPoint = true;
					else
						rectPos = new Rect(clickedPos, point);
				}
				else
					bPoint = false;
			}
			else
				bPoint = true;
			if (bPoint)
			{
				rectPos.X = point.X;
				rectPos.Y = point.Y;
			}

			return CheckAndSelect(rectPos, objList, bOnlyPoint, bExceptConnector, bPoint, scrollPos);
		}

		/// <summary>
		/// Adds every non-null object without clearing the current selection first.
		/// </summary>
		public void SelectAll()
		{
			DrawObj obj;
			int nCount = ViewModel.objList.Count;
			for (int i = 0; i < nCount; i++)
			{
				obj = ViewModel.objList.Get(i);
				if (obj == null)
					continue;
				this.selectedObjs.Add(obj);
			}
		}

		void ExecuteControl(DrawObj obj)
		{
			if (obj.valueInfo == null)
				return;
			// Bool tags open the bit dialog; all other units open the word dialog with a memory
			// type chosen from the unit.
			TagData tagData = obj.valueInfo.GetTagData(ViewModel.objList.varData);
			if (tagData == null)
				return;
			bool bBitValue = false;
			if (tagData.nUnit == (byte)UnitKind.Bool)
				bBitValue = true;
			int nAddress = tagData.nAddress;
			// While a user function is being debugged, LOCAL variables are offset by that
			// function's local memory start.
			if (ViewModel.objList.nStartUserFunctionDebugLocalMemPos > 0)
			{	// 디버깅중 로컬 메모리 위치가 존재하면 로컬하게 변경해준다..
				if (obj.valueInfo.dataKind == DataKind.LOCAL)
					nAddress += ViewModel.objList.nStartUserFunctionDebugLocalMemPos;
			}
			int nActNumber = nAddress;
			int nBitNumber = 0;
			// LOCAL table numbers put the logic position above bit 12: position 2 with address 5
			// gives 2<<12|5 = 8197. Other bit addresses split into word and bit, so 37 becomes
			// word 2, bit 5.
			if (tagData.nTableNo == (byte)PointKind.LOCAL)
			{
				nActNumber = App.MainModel.GetLogicPos() << 12 | nAddress;
			}
			else if (bBitValue)
			{	// 비트라면 word 번호와 bit 번호로 나눈다..
				nActNumber = nAddress / 16;
				nBitNumber = nAddress % 16;
			}
			if (bBitValue)
			{
				int nTableBitNo = CommonLib.Number.StringToInt(obj.valueInfo.strName);
				DlgWriteBITPoint dlg = new DlgWriteBITPoint(App.MainModel.MainWindow, obj.Name, tagData.nTableNo, nActNumber, nBitNumber, nTableBitNo);
				dlg.ShowDialog();
			}
			else
			{	// word Value로 표시
				// WORD is the default; DWord and Int both map to DWORD.
				EnumMemoryType memoryType = EnumMemoryType.WORD;
				if (tagData.nUnit == (byte)UnitKind.DWord || tagData.nUnit == (byte)UnitKind.Int)
					memoryType = EnumMemoryType.DWORD;
				else if (tagData.nUnit == (byte)UnitKind.Float)
					memoryType = EnumMemoryType.FLOAT;
				else if (tagData.nUnit == (byte)UnitKind.Byte)
					memoryType = EnumMemoryType.BYTE;
				DlgWriteWORDPoint dlg = new DlgWriteWORDPoint(App.MainModel.MainWindow, obj.Name, tagData.nTableNo, memoryType, nActNumber, obj.dValue, false);
				dlg.ShowDialog();
			}
		}
	
		/// <summary>
		/// 이동 전후 사이에 생긴 영역을 구한다..
		/// </summary>
		Rect GetMoveDiffRect(Rect rectPos1, Rect rectPos2)
		{
			// Only Y is compared. The band spans the full screen width, starting at the bottom of
			// the upper rectangle with height equal to the difference in tops. For example, tops
			// 100 and 200 with the first bottom at 140 give Y 140, height 100. Equal Y yields an
			// empty rect.
			Rect rectRet = new Rect(0, 0, 0, 0);
			if (rectPos1.Y < rectPos2.Y)
				rectRet = new Rect(0, rectPos1.Bottom, DrawObj.SCREEN_WIDTH, rectPos2.Top - rectPos1.Top);
			else if (rectPos1.Y > rectPos2.Y)
				rectRet = new Rect(0, rectPos2.Bottom, DrawObj.SCREEN_WIDTH, rectPos1.Top - rectPos2.Top);
			return rectRet;
		}

		/// <summary>
		/// 이동이 일어난공간에 일치하는 바가 존재하는지를 체크한다..
		/// </summary>
		bool CheckMoveDiffRect(Rect rectPos, DrawObjList exceptList, Point scrollPos)
		{
			DrawObj objCheck;
			bool bExcept;
			// True if any non-connector object not in exceptList lies inside rectPos.
			foreach (DrawObj obj in ViewModel.objList.objList)
			{
				if (obj.drawKind == DrawKind.Connector)
				{
					continue;
				}
				bExcept = false;
				for (int i = 0; i < exceptList.Count; i++)
				{
					objCheck = exceptList.Get(i);
					if (obj == objCheck)
					{
						bExcept = true;
						break;
					}
				}
				if (bExcept)
					continue;
				if (obj.IsInRect(rectPos, scrollPos, true))
					return true;
			}
			return false;
		}

		/// <summary>
		/// 메인호출함수로 부터 호출된다..
		/// </summary>
		public void OnLButtonUp(Point point, Point scrollPos)
		{
			// Capture is released even when no press is active, such as after a double click or a
			// cancelled press.
			logicView.scrollViewer.ReleaseMouseCapture();
			if (!bLButtonDowned)
				return;
			
			bLButtonDowned = false;
			DrawObjList objList;
			if (App.MainModel.IsDebugging)
			{   // Debugging..
				// In debug mode only a near-click (within 10 px) on a control object acts.
				if (Math.Abs(clickedPos.X - point.X) > 10 || Math.Abs(clickedPos.Y - point.Y) > 10)
					return;
				DrawObj obj = ViewModel.objList.GetControlObj(point, scrollPos);
				if (obj == null)
					return;
				// 디버깅중 컨트롤에 대한 처리부분 구현...
				ExecuteControl(obj);
				return;
			}
			if (bMoveFlag)
			{   // 선택객체를 이동하는중이었다면..		
				Point pointMoveDiff = new Point(0, 0);
				// Both points are floored to grid units before subtracting, so moves are whole
				// units. With UnitWidth 20, X 47 and 85 become 40 and 80, a two-unit move.
				clickedPos.X = (int)(clickedPos.X / DrawObj.UnitWidth) * DrawObj.UnitWidth;
				pointClickedMouse.X = (int)(pointClickedMouse.X / DrawObj.UnitWidth) * DrawObj.UnitWidth;
				clickedPos.Y = (int)(clickedPos.Y / DrawObj.UnitHeight) * DrawObj.UnitHeight;
				pointClickedMouse.Y = (int)(pointClickedMouse.Y / DrawObj.UnitHeight) * DrawObj.UnitHeight;
				pointMoveDiff.X = pointClickedMouse.X - clickedPos.X;
				pointMoveDiff.Y = pointClickedMouse.Y - clickedPos.Y;
				// A zero delta falls through to click selection below, with the current selection
				// kept.
				if (pointMoveDiff.X != 0 || pointMoveDiff.Y != 0)
				{
					if (App.MainModel.IsDebugging)
						return;

					bool bExcuteMove = true;
					// A lone selected connector is not moved; the release is handled as a
					// selection instead.
					if (selectedObjs.Count == 1)
					{
						DrawObj obj = selectedObjs.Get(0);
						if (obj.drawKind == DrawKind.Connector)
							bExcuteMove = false;
					}

					if (bExcuteMove)
					{
						// 겹친곳으로 옮길수는 없다..
						if (ViewModel.objList.IsOverlayObj(selectedObjs, pointMoveDiff, scrollPos, selectedObjs))
						{
							MessageBox.Show(Resource.OverlayObjectError, "ALRATRA Studio");
							this.bMoveFlag = false;
							logicView.InvalidateVisual();
							return;
						}
						// 화면밖으로 객체를 옮길수는 없다..
						if (selectedObjs.IsOutofScreen(pointMoveDiff))
						{
							MessageBox.Show(Resource.OutofScreenError, "ALRATRA Studio");
							this.bMoveFlag = false;
							logicView.InvalidateVisual();
							return;
						}
						// The order matters: the bounds are taken before Move, and the band
						// between the old and new rows is computed after connection info is
						// rebuilt.
						selectedObjs.RemoveIsolatedConnector();	// 고립된 connector는 지운다.
						Rect rectBefore = selectedObjs.GetRectPos(scrollPos);
						selectedObjs.Move(pointMoveDiff, scrollPos);
						ViewModel.objList.SetMultiConnectInfo();
						Rect rectMove = selectedObjs.GetRelativeRect(scrollPos);
						Rect rectMoveDiff = this.GetMoveDiffRect(rectBefore, rectMove);
						// Connectors are re-attached on the left when the move goes up, or left
						// within the same row; otherwise on the right.
						bool bConnectorRight = true;		//연결선의 ConnectorPos 재지정시 Left, Right중 어디로 붙일지 지정한다...
						if (pointMoveDiff.Y < 0)
							bConnectorRight = false;
						else if (pointMoveDiff.Y == 0 && pointMoveDiff.X < 0)
							bConnectorRight = false;

						// If other objects lie in that band, they are shifted against the
						// destination object before the final connector placement.
						if (CheckMoveDiffRect(rectMoveDiff, selectedObjs, scrollPos))
						{	// Move되어 생긴 공간에 겹치는 항목이 존재하면 공간을 맞춰준다..
							ViewModel.objList.AutoPlaceConnector(selectedObjs, bConnectorRight, false, scrollPos);
							DrawObj objDest = ViewModel.objList.GetDestObj(rectMove, selectedObjs, scrollPos);
							ViewModel.objList.MoveObjects(selectedObjs, objDest, false, false, scrollPos);
						}
						ViewModel.objList.AutoPlaceConnector(selectedObjs, bConnectorRight, true, scrollPos);
						ViewModel.objList.AutoPlaceConnectorForMoved(selectedObjs, scrollPos);
						// A completed move clears everything and returns without reselecting.
						selectedObjs.Clear();
						ViewModel.SetModified();
						logicView.InvalidateVisual();
						this.bMoveFlag = false;
						connectStartObj = null;
						connectEndObj = null;
						return;
					}
				}
			}
			else
				selectedObjs.Clear();
			objList = ViewModel.objList;
			// Selects by click or rubber band at the release point.
			CheckAndSelect(point, objList, false, false, scrollPos);

			if (connectStartObj != null)
			{	// connection 시작점이 선택된 후..
				if (connectEndObj != null)
				{   // 연결선을 만들어준다..
					// Without an end object, a line is made only when the release is near the
					// screen edge matching the start side (see GetStartOrEndPos); otherwise
					// nothing is created.
					ViewModel.objList.MakeConnector(connectStartObj, connectEndObj, scrollPos);
					ViewModel.SetModified();
				}
				else
				{   // 마우스를 클릭한 마지막 위치..에 연결선을 만들어준다..
					Point pointTo = this.pointClickedMouse;
					if (GetStartOrEndPos(connectStartObj, ref pointTo, scrollPos))
					{
						ViewModel.objList.MakeConnector(connectStartObj, pointTo, scrollPos);
						ViewModel.SetModified();
					}
				}
				selectedObjs.Clear();
			}

			logicView.InvalidateVisual();
			bMoveFlag = false;
			connectStartObj = null;
			connectEndObj = null;

		}

		/// <summary>
		/// Cancels the press and stamps the time checked by OnLButtonDown's double-click guard.
		/// </summary>
		public void MouseDoubleClick()
		{
			bLButtonDowned = false;
			this.executedDoubleClickedTime = System.DateTime.Now;
		}
		#endregion
		/// <summary>
		/// 연결선을 시작하는 위치를 체크해서 Start Pos를 입력을 끝내는 위치를 체크해서 EndPos를 넘겨준다..
		/// </summary>
		bool GetStartOrEndPos(DrawObj obj, ref Point point, Point scrollPos)
		{
			// An input start released within SELECT_WIDTH of the left edge snaps to X 0 at that
			// input's Y. An output start near the right edge snaps to SCREEN_WIDTH. Otherwise
			// false is returned.
			Point pos;
			if (point.X < DrawObj.SELECT_WIDTH)
			{
				if (obj.nConnectorPos < DrawObj.RIGHT_BASE_POS)
				{
					point.X = 0;
					pos = obj.GetLeftPos(obj.nConnectorPos, scrollPos);
					point.Y = pos.Y;
					return true;
				}
			}

			if (pointClickedMouse.X > DrawObj.SCREEN_WIDTH - DrawObj.SELECT_WIDTH)
			{
				if (obj.nConnectorPos >= DrawObj.RIGHT_BASE_POS)
				{
					point.X = DrawObj.SCREEN_WIDTH;
					// RIGHT_BASE_POS is subtracted to turn the stored position back into an output
					// index.
					pos = obj.GetRightPos(obj.nConnectorPos - DrawObj.RIGHT_BASE_POS, scrollPos);
					point.Y = pos.Y;
					return true;
				}
			}
			return false;
		}

		public void DrawShape(DrawingContext dc, Point scrollPos)
		{			
			DrawObj obj;
			bool bEndAutoSet = false;
			int nCount = selectedObjs.Count;
			Point diffPos = new Point(0, 0);
			// The live drag offset is unsnapped, so the preview follows the pointer exactly while
			// the release snaps it.
			if (bMoveFlag)
			{
				diffPos.X = pointClickedMouse.X - clickedPos.X;
				diffPos.Y = pointClickedMouse.Y - clickedPos.Y;
			}
			for (int i = 0; i < nCount; i++)
			{
				obj = selectedObjs.Get(i);
				if (obj == null)
					continue;
				obj.DrawShape(dc, diffPos, false, scrollPos);				
			}
			// The start and end objects are drawn with the highlight flag set.
			if (connectStartObj != null)
				connectStartObj.DrawShape(dc, diffPos, true, scrollPos);
			if (connectEndObj != null)
				connectEndObj.DrawShape(dc, diffPos, true, scrollPos);
			if (connectStartObj != null)
			{
				int nRGB = Rgb.RGB(0, 0, 255);
				// nStartConnectorPos is used because hover hit tests overwrite the object's own
				// nConnectorPos.
				Point pointStart = connectStartObj.GetConnectorPoint(nStartConnectorPos, scrollPos);
				if (connectEndObj == null)
				{
					// The free preview line appears only after the pointer moves more than 10 px,
					// and ends at the edge-snapped point when one applies.
					if (Math.Abs(clickedPos.X - pointClickedMouse.X) > 10 || Math.Abs(clickedPos.Y - pointClickedMouse.Y) > 10)
					{
						Point pointTo = this.pointClickedMouse;
						bEndAutoSet = GetStartOrEndPos(connectStartObj, ref pointTo, scrollPos);
						WPFDrawTools.DrawLine(dc, pointStart, pointTo, nRGB, 1, false);
					}
				}
				else
				{
					Point pointEnd = connectEndObj.GetConnectorPoint(scrollPos);
					bool bPosition = true;
					WPFDrawTools.DrawLine(dc, pointStart, pointEnd, nRGB, 1, false);
				}
			}
			else if (!bMoveFlag)
			{   // 선택객체를 이동시키는 중이 아닐때.. Rubber Band 표시..
				// The rubber band is drawn only while a press is active and capture is still held.
				if (bLButtonDowned && logicView.scrollViewer.IsMouseCaptured)
				{
					Rect rect = new Rect(clickedPos, pointClickedMouse);
					WPFDrawTools.DrawRectangle(dc, rect, Rgb.RGB(0, 0, 255), 1, false);
				}
			}
		}
		public bool IsSelected
		{
			get
			{
				if (this.selectedObjs.Count > 0)
					return true;
				return false;
			}
		}
		/// <summary>
		/// Shifts the press anchor by whole grid units (arguments are unit counts) while a press is
		/// active, so the rubber band and drag delta are measured from the shifted anchor.
		/// </summary>
		public void MoveClickedPos(double dMoveX, double dMoveY)
		{
			if (!bLButtonDowned)
				return;
			clickedPos.X += (dMoveX * DrawObj.UnitWidth);
			clickedPos.Y += (dMoveY * DrawObj.UnitHeight);
			logicView.InvalidateVisual();
		}
		/// <summary>
		/// While pressed, a pointer within 10 px of the top, bottom or left edge, or 30 px of the
		/// right, scrolls one unit. scrollPos is in units and is converted to pixels. Vertical
		/// checks come first, so at most one direction scrolls per call.
		/// </summary>
		public void CheckAndMoveScroll()
		{
			if (!bLButtonDowned)
				return;
			if (pointClickedMouse.Y < 10)
			{	// 위로 스크롤 이동							
				double dScrollPos = this.logicView.scrollPos.Y * DrawObj.UnitHeight;
				dScrollPos -= DrawObj.UnitHeight;
				this.logicView.scrollViewer.ScrollToVerticalOffset(dScrollPos);
			}
			else if (pointClickedMouse.Y > logicView.ActualHeight - 10)
			{
				double dScrollPos = this.logicView.scrollPos.Y * DrawObj.UnitHeight;
				dScrollPos += DrawObj.UnitHeight;
				this.logicView.scrollViewer.ScrollToVerticalOffset(dScrollPos);
			}
			else if (pointClickedMouse.X < 10)
			{	// 왼쪽으로 스크롤 이동
				double dScrollPos = this.logicView.scrollPos.X * DrawObj.UnitWidth;
				dScrollPos -= DrawObj.UnitWidth;
				this.logicView.scrollViewer.ScrollToHorizontalOffset(dScrollPos);
			}
			else if (pointClickedMouse.X > (logicView.ActualWidth - 30))
			{	// 오른쪽으로 스크롤 이동
				double dScrollPos = this.logicView.scrollPos.X * DrawObj.UnitWidth;
				dScrollPos += DrawObj.UnitWidth;
				this.logicView.scrollViewer.ScrollToHorizontalOffset(dScrollPos);
			}
		}
	}
}
