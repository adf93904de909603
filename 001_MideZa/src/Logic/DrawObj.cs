/*
 * Base class for a block placed on a pixel grid in a diagram editor. It stores a position, input
 * and output slot counts, and links to the objects wired to each slot. From the static unit sizes
 * and a scroll offset given in grid cells, it derives every rectangle and connector point. Editing
 * code uses those points to draw, hit-test, detect overlap and lay out connector lines. Recursive
 * walks over the link arrays report open slots, collect the function blocks reachable from a
 * block, and measure the vertical span of connected groups. Several of those walks share
 * per-object bChecked flags, which callers must clear first, and one static flag.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Media;

using CommonLib;

namespace MideZa.Logic
{
    /// <summary>
    /// Binary serialization skips beforeObjs and nextObjs because they are NonSerialized, so a
    /// deserialized object starts with both link arrays null and its links must be set again
    /// through SetBeforeObj and SetNextObj.
    /// </summary>
    [Serializable]
	public class DrawObj
	{
		/// <summary>
		/// Layout constants in pixels. They are static and writable, so changing one moves every
		/// object. With the defaults, UnitWidth is 38+2=40 and UnitHeight is 25+28+2=55.
		/// </summary>
		public static int DRAW_UNIT_SIZE_X = 38;
		public static int DRAW_UNIT_SIZE_Y = 28;
		public static int DRAW_TITLE_HEIGHT = 25;
		public static int DRAW_MARGIN_SIZE = 1;
		public static int LINE_THICK = 1;
		public static int SELECT_WIDTH = 20;
		public static int RIGHT_BASE_POS = 100;

		public static int SCREEN_WIDTH = 960;
		/// <summary>
		/// Evaluated once during type initialization, after the fields above in textual order, so
		/// it is 55*2000=110000. Unlike UnitWidth and UnitHeight, it does not follow later changes
		/// to the size fields.
		/// </summary>
		public static int SCREEN_HEIGHT = UnitHeight*2000;

		/// <summary>
		/// Shared by every object. IsLastObj sets it and IsFirstObj clears it.
		/// </summary>
		public static Boolean bCheckedLastObj = false;

        /// <summary>
        /// The kind drives special cases throughout the class. Connectors, comments, coils, labels
        /// and functions each get different geometry or checks.
        /// </summary>
        public DrawKind drawKind = DrawKind.None;
        public Point drawPos = new Point(0, 0);

        /// <summary>
        /// Input rows on the left edge and output rows on the right edge. Together with nUnitCountX
        /// (width in grid cells) they size the rectangle in GetRectPos.
        /// </summary>
        public int nInputCount = 1;
        public int nOutputCount = 1;
        public int nUnitCountX = 1;
		[NonSerialized]
		public DrawObj[] beforeObjs = null;
		[NonSerialized]
		public DrawObj[] nextObjs = null;

		public ValueInfo valueInfo = new ValueInfo();

        /// <summary>
        /// Slot encoding used throughout the class: values below RIGHT_BASE_POS (100) are input
        /// slots on the left, and 100+i is output slot i on the right. For example, 101 is output
        /// row 1.
        /// </summary>
        public int nConnectorPos = 0;
		public int nConnectorPosForFunction = 0; // <255이면 이전 커넥터 위치, 255이면 먼저 온 커넥터 위치
        public int nNumber = 0;

		public Boolean bMultiConnectLeft = false;
		public Boolean bMultiConnectRight = false;	// 연속적으로 붙어 있는 객체
		public int nMultiRightCount = 0;
		public Boolean bMultiRightChecked = false;	// 오실레이터, 타이머의 중복 체크 방지
		public int nMultiConnectVarPos = 0;			// 다중 연결된 변수의 주소
		public int nFunctionVarPos = -1;			// 연결된 함수의 변수의 주소

		public int nVarPos = 0;                     // 연산 결과의 변수 시작 위치
		public int nArrayRefPos = -1;				// 배열의 경우 각 변수의 지정 채택
		public int nArrayVarPos = 0;				// 연산 결과의 변수 시작 위치

        /// <summary>
        /// The value shown by DrawValue inside rectValue, aligned by valueTextAlign.
        /// </summary>
        public double dValue = 0.0f;
        public Rect rectValue = new Rect(0, 0, 0, 0);
		public TextAlignment valueTextAlign = TextAlignment.Left;

		// for check
		public Boolean bChecked = false;
		public int nDataPos = -1;	// 계산 결과의 변수 시작 위치
		public Boolean bExecutedAnd = false;	// And가 수행되었는지를 표시
		public Boolean bExecutedMakeAnd = false;	// 임시 And 추가
		public Boolean bCheckEnded = false;	// 검사가 끝나는 경우

        public DrawObj()
        {}

		/// <summary>
		/// Reads fields in the order Write emits them: X, Y, then valueInfo. Y is snapped to a row
		/// boundary on load.
		/// </summary>
		public virtual void Read(BinaryReader file)
		{
            drawPos.X = file.ReadDouble();
			drawPos.Y = file.ReadDouble();

			// Y 위치를 조정
			int nPosY = (int)drawPos.Y % DrawObj.UnitHeight;
			if (nPosY > 25)
				drawPos.Y += (DrawObj.UnitHeight - nPosY);
			else drawPos.Y -= nPosY;

            valueInfo.Read(file);
        }

		/// <summary>
		/// Must stay in step with Read. Y is written unsnapped; only Read adjusts it.
		/// </summary>
		public virtual void Write(BinaryWriter file)
		{
            file.Write(drawPos.X);
			file.Write(drawPos.Y);

            valueInfo.Write(file);
        }

		/// <summary>
		/// Resolved variable slot. A negative nArrayRefPos means no array element is selected.
		/// Otherwise the element offset is added, so nVarPos 10 with nArrayRefPos 3 gives 13.
		/// </summary>
		public int VarPos{
			get{
				if (nArrayRefPos < 0)
					return nVarPos;

				return nVarPos + nArrayRefPos;
			}
		}

        public virtual void SetInfo()
        {}

		/// <summary>
		/// drawPos is in unscrolled pixels and scrollPos is in grid cells. With scroll (1,2), the
		/// screen point is drawPos minus (40,110).
		/// </summary>
		public virtual Point GetDrawPos(Point scrollPos)
		{
            return new Point(drawPos.X - scrollPos.X * UnitWidth, drawPos.Y - scrollPos.Y * UnitHeight);
        }

		/// <summary>
		/// Inverse of GetDrawPos(scrollPos). It turns a screen point back into stored unscrolled
		/// pixels.
		/// </summary>
		public void SetDrawPos(Point drawPos, Point scrollPos)
		{
			this.drawPos.X = drawPos.X + scrollPos.X * UnitWidth;
			this.drawPos.Y = drawPos.Y + scrollPos.Y * UnitHeight;
		}


		/// <summary>
		/// Coils are pinned to the second-last column: 960-2*40=880 with the defaults.
		/// </summary>
		public int GetCoilPosX()
		{
			return SCREEN_WIDTH - UnitWidth * 2;
		}

		/// <summary>
		/// After moving, coils are forced back to the coil column and comments to X=0, so only
		/// their Y really follows pointMove.
		/// </summary>
		public virtual void Move(Point pointMove)
		{
			drawPos.X += pointMove.X;
            drawPos.Y += pointMove.Y;

			if (IsCoil())
				drawPos.X = GetCoilPosX();
			else if (drawKind == DrawKind.Comment)
				drawPos.X = 0;
        }

		/// <summary>
		/// Point is a struct, so this shifts a copy; the caller's point is unchanged.
		/// </summary>
		public Point GetPoint(Point point, Point pointMove)
		{
			point.X += pointMove.X;
			point.Y += pointMove.Y;
			return point;
		}

		/// <summary>
		/// Rect is a struct, so the shifted rectangle is a copy.
		/// </summary>
		public Rect GetRect(Rect rect, Point pointMove)
		{
			rect.X += pointMove.X;
			rect.Y += pointMove.Y;
			return rect;
		}

		public void DrawBackground(DrawingContext dc, Point pointMove, Point scrollPos)
		{
			Rect rect = GetRect(GetRectPos(scrollPos), pointMove);
			// A negative inflate shrinks each side by 2 pixels, so the white fill stays inside the
			// grid lines.
			rect.Inflate(-DRAW_MARGIN_SIZE*2, -DRAW_MARGIN_SIZE*2);

			int lColor = Rgb.RGB(255, 255, 255);
            WPFDrawTools.DrawRectangle(dc, rect, lColor, lColor);
		}

		/// <summary>
		/// Draws a short stub for each input row, from the left edge to 0.2 of the first cell, and
		/// for each output row, from 0.8 of the last cell to the right edge. Each next row is one
		/// UnitHeight lower. lColor applies to the stubs only; the number and value use fixed
		/// colors.
		/// </summary>
		public virtual void Draw(DrawingContext dc, Point pointMove, int lColor, Point scrollPos)
        {
            double dXRate = 0.2;
			if (drawKind == DrawKind.LabelIn || drawKind == DrawKind.LabelOut) dXRate = 0.1;
            double dYRate = 0.5;

			Point pointStart, pointEnd;
            pointStart = GetPoint(GetLeftPos(0, scrollPos), pointMove);
			pointEnd = GetPoint(GetDrawPos(dXRate, dYRate, true, scrollPos), pointMove);
            for (int i = 0; i < nInputCount; i++)
            {
                WPFDrawTools.DrawLine(dc, pointStart, pointEnd, lColor, LINE_THICK);
                
                pointStart.Y += UnitHeight;
                pointEnd.Y += UnitHeight;
            }

			// Right stub start as a cell rate. For nUnitCountX=2 this is 1.8, which GetDrawPos
			// turns into 1+68+2=71 pixels from the left. Labels use 0.9 instead.
			dXRate = nUnitCountX - 1 + 0.8;
			if (drawKind == DrawKind.LabelIn || drawKind == DrawKind.LabelOut) dXRate = nUnitCountX - 1 + 0.9;
			
			pointStart = GetPoint(GetDrawPos(dXRate, dYRate, true, scrollPos), pointMove);
			pointEnd = GetPoint(GetRightPos(0, scrollPos), pointMove);
			for (int i = 0; i < nOutputCount; i++)
            {
                WPFDrawTools.DrawLine(dc, pointStart, pointEnd, lColor, LINE_THICK);
                
                pointStart.Y += UnitHeight;
                pointEnd.Y += UnitHeight;
            }

			DrawNumber(dc, scrollPos);
            DrawValue(dc, scrollPos);
        }

		/// <summary>
		/// The base version ignores bConnect and draws in blue.
		/// </summary>
		public virtual void DrawShape(DrawingContext dc, Point pointMove, Boolean bConnect, Point scrollPos)
		{
			Draw(dc, pointMove, Rgb.RGB(0, 0, 255), scrollPos);
		}

		/// <summary>
		/// nNumber 0 means no number is shown. Connectors place the number in a box one cell wide
		/// and 30 pixels tall (55-25), centered on their first point. Other non-function objects
		/// draw it below the title band, and functions use the whole rectangle.
		/// </summary>
		protected void DrawNumber(DrawingContext dc, Point scrollPos)
		{
			if (nNumber == 0) return;

			Rect rect = GetRectPos(scrollPos);
            if (drawKind == DrawKind.Connector)
			{
				// The cast relies on every object whose kind is Connector being a DrawConnector.
				DrawConnector draw = (DrawConnector)this;
				if (draw.drawPoints.Length != 0)
				{
					Point point = draw.GetDrawPoint(0, scrollPos);
					rect.X = point.X;
					rect.Width = UnitWidth;
					rect.Y = point.Y - (UnitHeight - DRAW_TITLE_HEIGHT)/2;
					rect.Height = UnitHeight - DRAW_TITLE_HEIGHT;
				}
			}
			else if (!IsFunction())
			{
				if (rect.Height >= DRAW_TITLE_HEIGHT)
				{
					rect.Y += DRAW_TITLE_HEIGHT;
					rect.Height -= DRAW_TITLE_HEIGHT;
				}
			}

			WPFDrawTools.DrawText(dc, rect, nNumber.ToString(), Rgb.RGB(255, 0, 0), FontSize, TextAlignment.Center);
		}

		/// <summary>
		/// Chooses 2, 1 or 0 decimals by testing the hundredths and then the tenths digit. For
		/// example, 1.25*100=125 leaves 5, giving "1.25". 1.5 gives 150 then 15, giving "1.5". 2.0
		/// gives "2".
		/// </summary>
		public static string GetValueString(double dValue)
		{
            if ((dValue * 100) % 10 != 0)
                return dValue.ToString("0.00");
            if ((dValue * 10) % 10 != 0)
                return dValue.ToString("0.0");
            return dValue.ToString("0");
		}

        /// <summary>
        /// Draws nothing until DrawObjList reports data received, or while rectValue is empty.
        /// rectValue is used as stored, without applying scrollPos.
        /// </summary>
        protected void DrawValue(DrawingContext dc, Point scrollPos)
        {
            if (!DrawObjList.IsReceivedData) return;
            if (rectValue.Width <= 0 || rectValue.Height <= 0) return;
            
            string strValue = GetValueString(dValue);
            WPFDrawTools.DrawText(dc, rectValue, strValue, Rgb.RGB(0, 0, 255), FontSize, valueTextAlign);
        }

        /// <summary>
        /// Converts fractional cell rates to a screen point. The integer part of a rate counts
        /// whole cells crossed, each adding both margins. For example, dXRate 0.2 gives X+1+7.
        /// dYRate 0.5 with the title gives Y+25+1+14=Y+40; without the title it gives Y+1+26=Y+27.
        /// </summary>
        protected Point GetDrawPos(double dXRate, double dYRate, bool bIncludeTitle, Point scrollPos)
		{
            Point ptOut = GetDrawPos(scrollPos);
			ptOut.X += DRAW_MARGIN_SIZE + (int)(DRAW_UNIT_SIZE_X*dXRate) + (int)(dXRate)* (DRAW_MARGIN_SIZE * 2);

			if (bIncludeTitle)
				ptOut.Y += DRAW_TITLE_HEIGHT + DRAW_MARGIN_SIZE + (int)(DRAW_UNIT_SIZE_Y * dYRate) + (int)(dYRate) * (DRAW_TITLE_HEIGHT + DRAW_MARGIN_SIZE*2);
			else
				ptOut.Y += DRAW_MARGIN_SIZE + (int)((DRAW_TITLE_HEIGHT + DRAW_UNIT_SIZE_Y) * dYRate) + (int)(dYRate) * (DRAW_MARGIN_SIZE*2);

            return ptOut;
		}

        /// <summary>
        /// Rect(Point,Point) orders the corners itself, so the two rates may be given in either
        /// order.
        /// </summary>
        protected Rect GetDrawPos(double dXRate1, double dYRate1, double dXRate2, double dYRate2, bool bIncludeTitle, Point scrollPos)
		{
			Point ptOut1, ptOut2;
            ptOut1 = GetDrawPos(dXRate1, dYRate1, bIncludeTitle, scrollPos);
            ptOut2 = GetDrawPos(dXRate2, dYRate2, bIncludeTitle, scrollPos);

            return new Rect(ptOut1, ptOut2);
		}
		
		/// <summary>
		/// One cell tall per row, with at least one row. For example, 3 inputs and 1 output on a
		/// 2-cell object give 80x165.
		/// </summary>
		public virtual Rect GetRectPos(Point scrollPos)
		{
			Rect rc = new Rect(0, 0, 0, 0);

			Point pt = GetDrawPos(scrollPos);
			rc.X = pt.X;
			rc.Y = pt.Y;
			rc.Width = UnitWidth*nUnitCountX;
			rc.Height = UnitHeight*Math.Max(1, Math.Max(nInputCount, nOutputCount));

			return rc;
		}

		/// <summary>
		/// Returns rectValue exactly as stored; scrollPos is not applied.
		/// </summary>
		public Rect GetValueRect(Point scrollPos)
		{
			Rect rc = rectValue;
            rc.Y = rc.Y;
			return rc;
		}

		/// <summary>
		/// nPos is taken modulo 100, so an encoded output slot maps to the same row. The point sits
		/// on the left edge at title+margin+row*55+14, which is 40 below the top for row 0 and 150
		/// for row 2.
		/// </summary>
		public virtual Point GetLeftPos(int nPos, Point scrollPos)
		{
            nPos %= RIGHT_BASE_POS;

			Point pt = GetDrawPos(scrollPos);
			pt.Y += DRAW_TITLE_HEIGHT + DRAW_MARGIN_SIZE + UnitHeight*nPos + DRAW_UNIT_SIZE_Y / 2; 

			return pt;
		}
		
		/// <summary>
		/// Same row formula as GetLeftPos, on the right edge X+40*nUnitCountX.
		/// </summary>
		public virtual Point GetRightPos(int nPos, Point scrollPos)
		{
            nPos %= RIGHT_BASE_POS;
			
			Point pt = GetDrawPos(scrollPos);
			pt.X += UnitWidth * nUnitCountX;
			pt.Y += DRAW_TITLE_HEIGHT + DRAW_MARGIN_SIZE + UnitHeight * nPos + DRAW_UNIT_SIZE_Y / 2;

			return pt;
		}

		/// <summary>
		/// Decodes the slot encoding: 100 or above is a right slot at value-100, anything else is a
		/// left slot.
		/// </summary>
		public Point GetConnectorPoint(int nConnectorPos, Point scrollPos)
		{
			if (nConnectorPos >= RIGHT_BASE_POS)
			{
				return GetRightPos(nConnectorPos - RIGHT_BASE_POS, scrollPos);
			}

			return GetLeftPos(nConnectorPos, scrollPos);
		}

		public Point GetConnectorPoint(Point scrollPos)
		{
			return GetConnectorPoint(nConnectorPos, scrollPos);
		}

		/// <summary>
		/// Reports whether a neighbor is linked at the slot stored in nConnectorPos.
		/// </summary>
		public bool HaveConnector()
		{
			if (nConnectorPos < RIGHT_BASE_POS)
			{
				if (GetBeforeObj(nConnectorPos) == null)
					return false;
			}
			else
			{
				if (GetNextObj(nConnectorPos - RIGHT_BASE_POS) == null)
					return false;
			}

			return true;
		}
		
		/// <summary>
		/// Hit test on the full grid rectangle. Connectors are skipped unless bIncludeConnector is
		/// set.
		/// </summary>
		public virtual bool PtInObj(Point point, bool bIncludeConnector, Point scrollPos)
		{
			if (!bIncludeConnector)
			{
				if (drawKind == DrawKind.Connector) return false;
			}

			return GetRectPos(scrollPos).Contains(point);
		}

        public bool PtInValueRect(Point point, Point scrollPos)
        {
            return GetValueRect(scrollPos).Contains(point);
        }

		/// <summary>
		/// With bInclude, the whole object must lie inside rectArea. Otherwise, any one corner
		/// inside is enough. An area that sits entirely within the object touches no corner and
		/// returns false.
		/// </summary>
		public bool IsInRect(Rect rectArea, Point scrollPos, bool bInclude = true)
		{
			Rect rc = GetRectPos(scrollPos);
			if (bInclude)
			{
				if (rc.Left >= rectArea.Left && rc.Top >= rectArea.Top && rc.Right <= rectArea.Right && rc.Bottom <= rectArea.Bottom)
				{
					return true;
				}
			}
			else
			{
				if (rectArea.Contains(rc.TopLeft))
					return true;

				if (rectArea.Contains(rc.TopRight))
					return true;

				if (rectArea.Contains(rc.BottomLeft))
					return true;

				if (rectArea.Contains(rc.BottomRight))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Tests only vertical overlap and ignores X. An object that only touches rectArea's top or
		/// bottom edge counts as outside.
		/// </summary>
		public bool IsInRectLine(Rect rectArea, Point scrollPos)
		{
			Rect rc = GetRectPos(scrollPos);
			if (rc.Top <= rectArea.Top && rc.Bottom <= rectArea.Top)
				return false;
			else if (rc.Top >= rectArea.Bottom && rc.Bottom >= rectArea.Bottom)
				return false;

			return true;
		}
		
		/// <summary>
		/// Follows nCount hops along outputs. The first hop uses slot nPos and later hops use slot
		/// 0. It returns null as soon as a link is missing or a slot is beyond nOutputCount or the
		/// array. nCount 0 returns this.
		/// </summary>
		public DrawObj GetNextObj(int nPos, int nCount = 1)
		{
			DrawObj obj = this;

            nPos %= RIGHT_BASE_POS;
			for (int i = 0; i < nCount; i++)
			{
				if (obj == null) return null;
				if (obj.nextObjs == null) return null;
				if (obj.nOutputCount <= nPos) return null;
				if (obj.nextObjs.Length <= nPos) return null;
				
				obj = obj.nextObjs[nPos];
				nPos = 0;
			}

			return obj;
		}

		/// <summary>
		/// Mirror of GetNextObj along the input links; it also uses slot 0 after the first hop.
		/// </summary>
		public DrawObj GetBeforeObj(int nPos, int nCount = 1)
		{
			DrawObj obj = this;

            nPos %= RIGHT_BASE_POS;
			for (int i = 0; i < nCount; i++)
			{
				if (obj == null) return null;
				if (obj.beforeObjs == null) return null;
				// The index is rejected when it is past either nInputCount or the array
				// length, as in GetNextObj which returns null if either bound is exceeded.
				if (obj.nInputCount <= nPos || obj.beforeObjs.Length <= nPos) return null;
				
				obj = obj.beforeObjs[nPos];
				nPos = 0;
			}

			return obj;
		}

		/// <summary>
		/// No modulo is applied here, so an encoded right slot (100 or more) is ignored. The array
		/// is created at the first call, sized from nInputCount at that moment.
		/// </summary>
		public void SetBeforeObj(DrawObj obj, int nPos)
		{
			if (nPos < 0 || nPos >= nInputCount) return;

			if (beforeObjs == null)
			{
				beforeObjs = new DrawObj[nInputCount];
				for (int i = 0; i < nInputCount; i++)
					beforeObjs[i] = null;
			}

			beforeObjs[nPos] = obj;
		}

		/// <summary>
		/// Unlike SetBeforeObj, the modulo runs first, so an encoded value such as 101 sets output
		/// slot 1.
		/// </summary>
		public void SetNextObj(DrawObj obj, int nPos)
		{
            nPos %= RIGHT_BASE_POS;
            if (nPos < 0 || nPos >= nOutputCount) return;

			if (nextObjs == null)
			{
				nextObjs = new DrawObj[nOutputCount];
				for (int i = 0; i < nOutputCount; i++)
					nextObjs[i] = null;
			}

			nextObjs[nPos] = obj;
		}
		
		/// <summary>
		/// Returns an empty string when every slot is linked. Otherwise it lists the 1-based
		/// numbers of open input slots and then open output slots, each group followed by its
		/// resource suffix and the error text. A null link array with slots present marks that side
		/// as open without listing numbers. Output slot 0 of a function is not required.
		/// </summary>
		public string Check()
        {
            if (drawKind == DrawKind.Connector || drawKind == DrawKind.Comment) return "";

			string str = "";

			int nSeqNumber = 0;
			bool bDisconnected = false;
			if (beforeObjs != null)
			{
                for (int i = 0; i < nInputCount; i++)
                {
					if (i >= beforeObjs.Length) continue;
					if (beforeObjs[i] == null)
					{
						nSeqNumber = i + 1;
						if (bDisconnected) str += ", ";
						str = str + nSeqNumber.ToString() + Resource.SequenceNumber;
						bDisconnected = true;
					}
				}
			}
			else
			{
				if (nInputCount > 0) bDisconnected = true;
			}

			if (bDisconnected)
			{
				if (str != null) str += Resource.InputParameter;
			}

			bDisconnected = false;
			if (nextObjs != null)
			{
				for (int i = 0; i < nOutputCount; i++)
				{
					if (i >= nextObjs.Length) continue;
					if (nextObjs[i] == null)
					{
						if (IsFunction() && i == 0) continue;
						nSeqNumber = i + 1;
						if (bDisconnected) str += ", ";
						else str += " ";
						str = str + nSeqNumber.ToString() + Resource.SequenceNumber;
						bDisconnected = true;
					}
				}
			}
			else
			{
				if (nOutputCount > 0) bDisconnected = true;
			}

			if (bDisconnected)
			{
				if (str != null) str += Resource.OutputParameter;
			}

			if (!string.IsNullOrEmpty(str))
			{
				str += Resource.DisconnectParameterError;
			}

			return str;
		}

		/// <summary>
		/// Only input or output value objects are validated against varData; every other object
		/// passes with an empty string.
		/// </summary>
		public string CheckPoint(LocalVarData varData)
		{
            if (valueInfo == null)
                return "";

            if (IsValueObj() == false)
                return "";

            return valueInfo.Check(varData);
        }

		/// <summary>
		/// An input object must reach an object DrawPoint.RR hops along output 0. The name goes
		/// before or after the message depending on App.bKorean.
		/// </summary>
		public string CheckContactEnd()
		{
			string str = "";

			if (IsInObj())
			{
				DrawObj objNext = GetNextObj(0, DrawPoint.RR);
				if (objNext == null)
				{
					if (App.bKorean)
						str = Name + Resource.InputEndErrorMessage;
					else str = Resource.InputEndErrorMessage + Name;
				}
			}

			return str;
		}

        /// <summary>
        /// The base name is empty and the setter discards its value; subclasses override both.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return "";
            }

            set
            {}
        }

		/// <summary>
		/// Computed on each read, so it reflects later changes to the size fields.
		/// </summary>
		public static int UnitWidth
        {
            get
            {
				return DRAW_UNIT_SIZE_X + DRAW_MARGIN_SIZE * 2;
            }
        }
        
		public static int UnitHeight
        {
            get
            {
				return DRAW_TITLE_HEIGHT + DRAW_UNIT_SIZE_Y + DRAW_MARGIN_SIZE * 2;
            }
        }

		
		public static int FontSize
		{
			get
			{
				return 9;
			}
        }

		/// <summary>
		/// Returns 0 unless objFunction is exactly nCount hops away through slot nPos. It then
		/// finds which function input lies at the same point as the right slot of the object just
		/// before it. A result of 0 also means that no input matched.
		/// </summary>
		public int GetFunctionConnectorPos(DrawObj objFunction, int nPos, int nCount, Point scrollPos)
		{
			DrawObj obj = GetNextObj(nPos, nCount);
			if (obj != objFunction)
				return 0;

			DrawObj objNext = this;
			if (nCount>1)
				objNext = GetNextObj(nPos, nCount - 1);

			Point pt = objNext.GetRightPos(0, scrollPos);
			Point ptFunc;
			
			for (int i=0; i<objFunction.nInputCount; i++)
			{
				ptFunc = objFunction.GetLeftPos(i, scrollPos);
				if (pt.X == ptFunc.X && pt.Y == ptFunc.Y)
					return i;
			}
			
			return 0;
		}


		/// <summary>
		/// Returns false for connectors. When obj lies to the left, it looks for an input row level
		/// with obj's first left slot; otherwise it looks for an output row. As a side effect, it
		/// stores the match in nConnectorPos, encoding outputs as 100+i.
		/// </summary>
		public Boolean IsSamePos(DrawObj obj, Boolean bOnlyY, Point scrollPos)
		{
			Point ptFunc = obj.GetLeftPos(0, scrollPos);
			if (drawKind == DrawKind.Connector)
				return false;

			Point pt;
			if (obj.drawPos.X < drawPos.X)
			{
				for (int i=0; i<nInputCount; i++)
				{
					pt = GetLeftPos(i, scrollPos);
					if (pt.Y == ptFunc.Y)
					{
						nConnectorPos = i;
						return true;
					}
				}
			}
			else
			{
				for (int i=0; i<nOutputCount; i++)
				{
					pt = GetRightPos(i, scrollPos);
					if (pt.Y == ptFunc.Y)
					{
						nConnectorPos = RIGHT_BASE_POS + i;
						return true;
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// Horizontal pixel offset, positive when obj lies to the right. A null obj gives 0.
		/// </summary>
		public int GetDistance(DrawObj obj, Point scrollPos)
		{
			if (obj == null)
				return 0;

			Point pt = GetDrawPos(scrollPos);
			return (int)(obj.GetDrawPos(scrollPos).X - pt.X);
		}

		/// <summary>
		/// For each connector found in the first nCount entries of objs (entry i meets this
		/// object's slot i), it rebuilds the connector's points. The far end is the linked
		/// neighbor's slot, or the screen edge (0 or SCREEN_WIDTH) when nothing is attached; the
		/// last such unattached connector is returned. The points are ordered so that point 0 is on
		/// the left.
		/// </summary>
		public DrawObj AutoPlaceConnector(DrawObj[] objs, int nCount, bool bLeft, Point scrollPos)
		{
			if (objs == null) return null;

			DrawObj objConnect = null;
			DrawObj obj;
			DrawObj objBeforeNext;
			DrawConnector objLine;
			Point ptConnector, pt = new Point(0, 0);

			int nPos = 0;

			for (int i = 0; i < nCount; i++)
			{
				obj = objs[i];
				if (obj == null) continue;
				if (obj.drawKind != DrawKind.Connector) continue;

				if (bLeft)
					ptConnector = GetLeftPos(i, scrollPos);
				else ptConnector = GetRightPos(i, scrollPos);

				objLine = (DrawConnector)obj;

				objBeforeNext = null;

				if (bLeft)
				{
					if (objLine.beforeObjs != null)
					{
						nPos = objLine.nBeforePos;
						objBeforeNext = objs[i].beforeObjs[0];
					}
				}
				else
				{
					if (objLine.nextObjs != null)
					{
						nPos = objLine.nNextPos;
						objBeforeNext = objs[i].nextObjs[0];
					}
				}
				// Two points give a straight line. When the ends lie on different rows, four
				// points give a stepped path with the vertical jog at the midpoint in X. For
				// example, (100,40) to (300,95) becomes (100,40), (200,40), (200,95), (300,95).
				int nLineCount = 2;
				if (objBeforeNext != null)
				{
					if (bLeft) pt = objBeforeNext.GetRightPos(nPos, scrollPos);
					else pt = objBeforeNext.GetLeftPos(nPos, scrollPos);

					if (ptConnector.Y != pt.Y)
						nLineCount = 4;
				}

				objLine.drawPoints = new Point[nLineCount];
				if (objBeforeNext == null)
				{
					if (bLeft)
					{
						objLine.SetDrawPoint(new Point(0, ptConnector.Y), 0, scrollPos);
					}
					else
					{
						objLine.SetDrawPoint(new Point(SCREEN_WIDTH, ptConnector.Y), 0, scrollPos);
					}
					
					objConnect = objLine;
				}
				else
				{
					objLine.SetDrawPoint(pt, 0, scrollPos);
				}
				
				if (ptConnector.X >= objLine.drawPoints[0].X)
				{
					objLine.SetDrawPoint(ptConnector, 1, scrollPos);
				}
				else
				{
					objLine.SetDrawPoint(objLine.GetDrawPoint(0, scrollPos), 1, scrollPos);
					objLine.SetDrawPoint(ptConnector, 0, scrollPos);
				}
				
				// Point 1 holds the far end at this stage. It is moved to point 3 before points 1
				// and 2 become the midpoint corners.
				if (nLineCount == 4)
				{
					objLine.drawPoints[3].X = objLine.drawPoints[1].X;
					objLine.drawPoints[3].Y = objLine.drawPoints[1].Y;

					objLine.drawPoints[1].X = objLine.drawPoints[0].X + (objLine.drawPoints[3].X - objLine.drawPoints[0].X) / 2;
					objLine.drawPoints[1].Y = objLine.drawPoints[0].Y;

					objLine.drawPoints[2].X = objLine.drawPoints[0].X + (objLine.drawPoints[3].X - objLine.drawPoints[0].X) / 2;
					objLine.drawPoints[2].Y = objLine.drawPoints[3].Y;
				}
			}

			return objConnect;
		}

		public virtual Boolean IsOutObj()
		{
			return false;
		}
		
		public virtual Boolean IsInObj()
		{
			return false;
		}

		/// <summary>
		/// A value object is one that either override reports as input or output; the counts below
		/// follow the same test.
		/// </summary>
		public bool IsValueObj()
		{
			if (IsInObj())
				return true;

			if (IsOutObj())
				return true;

			return false;
		}

		public int InVarCount()
		{
			if (IsInObj())
				return 1;

			return 0;
		}
		
		public int OutVarCount()
		{
			if (IsOutObj())
				return 1;

			return 0;
		}

		/// <summary>
		/// A connector with no outgoing links is treated as the end of a line. It also sets the
		/// shared bCheckedLastObj flag.
		/// </summary>
		public Boolean IsLastObj()
		{
			if (drawKind != DrawKind.Connector)
				return false;

			if (nextObjs != null)
				return false;

			bCheckedLastObj = true;
			return true;
		}
		
		/// <summary>
		/// A connector whose first left point lies at X=0 when unscrolled is treated as the start
		/// of a line. This clears the shared flag.
		/// </summary>
		public Boolean IsFirstObj()
		{
			if (drawKind != DrawKind.Connector)
				return false;

			if (GetLeftPos(0, new Point(0, 0)).X == 0)
			{
				bCheckedLastObj = false;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Builds a label with a prefix of "fun", "array" (when the VarType.IsArray bit is set) or
		/// "var", followed by a 1-based index taken after masking with IsValueMask. With an element
		/// selected, the element offset is subtracted first and appended in brackets. For example,
		/// a masked 12 with nArrayRefPos 2 gives index 11 followed by "[2]".
		/// </summary>
		public string GetVarString(int nPos, Boolean bFunction = false, Boolean bApplyRefPos = true)
		{
			string str;
			if (bFunction)
				str = "fun";
			else
			{
				if ((nPos & (int)VarType.IsArray) != 0)
					str = "array";
				else str = "var";
			}

			nPos = nPos & (int)VarType.IsValueMask;

			if (bApplyRefPos && nArrayRefPos >= 0)
			{
				nPos -= nArrayRefPos;
				str += (nPos + 1).ToString();
				str = str + "[" + nArrayRefPos.ToString() + "]";
			}
			else str += (nPos + 1).ToString();
			
			return str;
		}
		
		//변수를 메모리로 할당
		public virtual bool Compile(TextWriter file)
		{
			return true;
		}
		
		// objList : 현재 개체의 주소에서 시작하는 리스트
		// nLogicPos : DrawObjList.nPos
		// nStartLocalMemPos : 1계단 직전의 버퍼의 끝 공간
		public virtual bool Compile(BinaryWriter fileDat, TextWriter fileAsm, DrawObjList objList, int nLogicPos, int nStartLocalMemPos)
		{
			return true;
		}

		/// <summary>
		/// Checks whether obj, shifted by pointMove, would overlap this object. It applies the same
		/// coil and comment X rules as Move. Both rectangles shrink by 1 pixel so that sharing an
		/// edge does not count. Overlap means a corner of either rectangle lies inside the other.
		/// </summary>
		public bool IsOverlay(DrawObj obj, Point pointMove, Point scrollPos)
		{
			Rect rectCmp = GetRect(obj.GetRectPos(scrollPos), pointMove);

			Rect rectBase = GetRect(GetRectPos(scrollPos), new Point(0, 0));

			if (obj.IsCoil())
				rectCmp.X = GetCoilPosX();
			else if (obj.drawKind == DrawKind.Comment)
				rectCmp.X = 0;
			rectCmp.Inflate(-1, -1);
			rectBase.Inflate(-1, -1);

			if (rectCmp.Contains(rectBase.TopLeft))
				return true;

			if (rectCmp.Contains(rectBase.TopRight))
				return true;

			if (rectCmp.Contains(rectBase.BottomLeft))
				return true;

			if (rectCmp.Contains(rectBase.BottomRight))
				return true;
			

			if (rectBase.Contains(rectCmp.TopLeft))
				return true;

			if (rectBase.Contains(rectCmp.TopRight))
				return true;
			
			if (rectBase.Contains(rectCmp.BottomLeft))
				return true;
			
			if (rectBase.Contains(rectCmp.BottomRight))
				return true;

			return false;
		}

		/// <summary>
		/// Uses unscrolled coordinates. Connectors may reach up to one cell beyond either side of
		/// the screen. Other objects must stay left of the last column (Right at most 920 by
		/// default). Comments are never out of screen, and the vertical check skips them as well.
		/// </summary>
		public bool IsOutofScreen(Point pointMove)
		{
			Rect rect = GetRect(GetRectPos(new Point(0, 0)), pointMove);
			if (IsCoil())
				rect.X = GetCoilPosX();

			if (drawKind == DrawKind.Connector)
			{
				if (rect.Right - UnitWidth < 0 ||
					rect.Left + UnitWidth > SCREEN_WIDTH)
				return true;
			}
			else
			{
				if (drawKind == DrawKind.Comment)
					return false;

				if (rect.X < 0 ||
					rect.Right > SCREEN_WIDTH - UnitWidth)
					return true;

			}

			if (rect.Y < 0 ||
				rect.Bottom > SCREEN_HEIGHT)
				return true;

			return false;
		}

		/// <summary>
		/// Depth-first search that only moves forward along outputs or backward along inputs. It
		/// returns the first function block found, or, with bIncludeMultiConnectObj, the first
		/// object marked multi-connected on the side facing the search.
		/// </summary>
		public DrawObj GetConnectedFunction(Boolean bCheckNext, Boolean bCheckBefore, Boolean bIncludeMultiConnectObj = false)
		{
			DrawObj obj, objResult;
			obj = this;
			if (bCheckNext)
			{
				for (int i=0; i<obj.nOutputCount; i++)
				{
					objResult = obj.GetNextObj(i);
					if (objResult == null)
						continue;
					
					if (bIncludeMultiConnectObj)
					{
						if (objResult.bMultiConnectLeft)
							return objResult;
					}

					if (objResult.IsFunction())
						return objResult;

					objResult = objResult.GetConnectedFunction(true, false, bIncludeMultiConnectObj);
					if (objResult != null)
						return objResult;
				}

				obj = this;
			}

			if (bCheckBefore)
			{
				for (int i=0; i<obj.nInputCount; i++)
				{
					objResult = obj.GetBeforeObj(i);
					if (objResult == null)
						continue;
					
					if (bIncludeMultiConnectObj)
					{
						if (objResult.bMultiConnectRight)
							return objResult;
					}

					if (objResult.IsFunction())
						return objResult;

					objResult = objResult.GetConnectedFunction(false, true, bIncludeMultiConnectObj);
					if (objResult != null)
						return objResult;
				}
			}

			return null;
		}

		/// <summary>
		/// Walks forward and appends each function it reaches, recording in
		/// nConnectorPosForFunction the input slot through which it was entered. The slot is found
		/// by matching coordinates at zero scroll. A function reached by two paths is added twice,
		/// and the later visit's slot overwrites the earlier one.
		/// </summary>
		public void GetConnectedFunctionList(DrawObjList objList, int nPos)
		{
			DrawObj obj = this;
			DrawObj objResult;
			int nPosNext = -1;

			if (IsFunction())
			{
				nConnectorPosForFunction = nPos;
				objList.Add(this);
			}
			
			for (int i = 0; i < obj.nOutputCount; i++)
			{
				objResult = obj.GetNextObj(i);
				if (objResult == null)
					continue;
				
				if (objResult.IsFunction())
				{
					Point ptOrgPos = new Point(0, 0);
					Point ptOut = obj.GetConnectorPoint(i+DrawObj.RIGHT_BASE_POS, ptOrgPos);
					// nPosNext keeps its last value across non-function hops, so a function is
					// credited with the slot seen at the most recent function entry.
					nPosNext = objResult.GetConnectorPos(ptOut, ptOrgPos);
				}
				objResult.GetConnectedFunctionList(objList, nPosNext);
			}
		}

		/// <summary>
		/// Repeats the walk of GetConnectedFunctionList. It returns true when a listed function is
		/// reached through a higher input slot than the one recorded for it there.
		/// </summary>
		public bool IsExceedPosAtSameConnectedFunction(DrawObjList objList, int nPos)
		{
			DrawObj obj = this;
			DrawObj objResult;
			int nPosNext = -1;

			if (IsFunction())
			{
				if (nPos >= 0)
				{
					int nCount = objList.Count;
					for (int i=0; i<nCount; i++)
					{
						objResult = objList.Get(i);
						if (objResult == this)
						{
							if (nPos > objResult.nConnectorPosForFunction)
								return true;
						}
					}
				}
			}
			
			for (int i = 0; i < obj.nOutputCount; i++)
			{
				objResult = obj.GetNextObj(i);
				if (objResult == null)
					continue;
				
				if (objResult.IsFunction())
				{
					Point ptOrgPos = new Point(0, 0);
					Point ptOut = obj.GetConnectorPoint(i+DrawObj.RIGHT_BASE_POS, ptOrgPos);
					nPosNext = objResult.GetConnectorPos(ptOut, ptOrgPos);
				}
				if (objResult.IsExceedPosAtSameConnectedFunction(objList, nPosNext))
					return true;
			}

			return false;
		}

		public Boolean IsCoil()
		{
			if (drawKind == DrawKind.Coil || drawKind == DrawKind.CoilNC)
				return true;

			return false;
		}


		/// <summary>
		/// The base object needs no data area, and setting the property has no effect.
		/// </summary>
		public virtual bool IsNeedData { get { return false; } set{} }
		public void SetDataPos(int nPos)
		{
			nDataPos = nPos;
		}

		/// <summary>
		/// Searches both directions for obj, marking each visited object through bChecked so that
		/// cycles end. The flags stay set afterwards.
		/// </summary>
		public bool IsConnectedObj(DrawObj obj)
		{
			DrawObj objTemp = this;

			bChecked = true;

			for (int i=0; i<nInputCount; i++)
			{
				objTemp = GetBeforeObj(i);
				if (objTemp == null) continue;

				if (objTemp.bChecked) continue;

				if (objTemp == obj) return true;
				if (objTemp.IsConnectedObj(obj)) return true;
			}
			
			for (int i=0; i<nOutputCount; i++)
			{
				objTemp = GetNextObj(i);
				if (objTemp == null) continue;

				if (objTemp.bChecked) continue;

				if (objTemp == obj) return true;
				if (objTemp.IsConnectedObj(obj)) return true;
			}

			return false;
		}


		/// <summary>
		/// Orders points row-major: Y decides first, then X. scrollPos is not used.
		/// </summary>
		public int ComparePos(Point point, Point pointBuff, Point scrollPos)
        {
            // 왼쪽
			if (point.Y > pointBuff.Y)
				return 1;
			else if (point.Y < pointBuff.Y)
                return -1;
            else
            {
                // 오른쪽
                if (point.X > pointBuff.X)
                    return 1;
                else if (point.X < pointBuff.X)
                    return -1;
            }

            return 0;
        }

        public int ComparePos(Point point, Point scrollPos)
        {
            Point pointBuff = GetDrawPos(scrollPos);

            // -1이면 비교 대상이 우측, 1이면 비교 대상의 좌측
            return ComparePos(point, pointBuff, scrollPos);
        }

		// -1이면 rectPos가 비교 대상의 좌측, 0이면 겹침, 1이면 우측
		public int ComparePos(Rect rectPos, Rect rectBuff, Boolean bCompSameVert = false)
		{
			if (rectPos.Y >= rectBuff.Y+rectBuff.Height)
				return 1;
			else if (rectPos.Y + rectPos.Height <= rectBuff.Y)
				return -1;

			if (bCompSameVert)
			{
				if (rectPos.Y == rectBuff.Y && rectPos.Height == rectBuff.Height)
					return 0;
			}

			if (rectPos.X >= rectBuff.X+rectBuff.Width)
				return 1;
			else if (rectPos.X + rectPos.Width <= rectBuff.X)
				return -1;

			return 0;
		}

        /// <summary>
        /// Compares against the span of the connected group first. When that overlaps, it compares
        /// against this object's own rectangle instead.
        /// </summary>
        public int ComparePos(DrawObjList objList, Rect rectPos, Point scrollPos)
		{
            Rect rectBuff = GetRelativeRect(objList, scrollPos);
            int n = ComparePos(rectPos, rectBuff);
			if (n == 0)
			{
				// 자기 자신이 있는 경우
                rectBuff = GetRectPos(scrollPos);
                n = ComparePos(rectPos, rectBuff);
			}

			return n;
		}

		public int ComparePos(DrawObjList objList, Rect rectRelative, Rect rectOrg, Point scrollPos)
		{
            Rect rectBuff = GetRelativeRect(objList, scrollPos);
			
			// 연관된 개체 정보는 범위 체크 용으로만 사용
			int n = ComparePos(rectRelative, rectBuff, true);
			if (n == 0)
			{
				// 자기 자신이 있는 경우
                rectBuff = GetRectPos(scrollPos);
				n = ComparePos(rectOrg, rectBuff);
			}

			return n;
		}

		// 이미 연결된 개체 중에 존재
		public Boolean IsSameConnect(DrawObj objCompare, Boolean bCheckNext, Boolean bCheckBefore)
		{
			DrawObj objNext;
			DrawObj obj = this;

			if (bCheckNext)
			{
				for (int i=0; i<obj.nOutputCount; i++)
				{
					objNext = obj.GetNextObj(i);
					if (objNext == null)
						continue;

					if (objNext.bMultiConnectLeft) continue;
					if (objNext.IsFunction()) continue;
                    
					if (objNext == objCompare) return true;
					if (objNext.IsSameConnect(objCompare, true, false)) return true;
				}

				obj = this;
			}

			if (bCheckBefore)
			{
				for (int i=0; i<obj.nInputCount; i++)
				{
					objNext = obj.GetBeforeObj(i);
					if (objNext == null)
						continue;

					if (objNext.bMultiConnectRight) continue;
					if (objNext.IsFunction()) continue;
                    
					if (objNext == objCompare) return true;
					if (objNext.IsSameConnect(objCompare, false, true)) return true;
				}
			}

			return false;
		}

		// 세로 길이가 긴 객체 선정
        private void GetMaxVertRect(ref Rect rectPos)
        {
			double dTopPos = Math.Min(rectPos.Y, drawPos.Y);
			int nHeight = (Math.Max(1, Math.Max(nInputCount, nOutputCount)) - 1) * UnitHeight;
			double dBottom = Math.Max(rectPos.Bottom, (int)drawPos.Y + nHeight);

			nHeight = (int)(dBottom - dTopPos);
			rectPos.Y = dTopPos;
			rectPos.Height = nHeight;
		}

		// 연결된 범위를 구함
		public void GetRelativeRect(ref Rect rectPos, Boolean bCheckNext, Boolean bCheckBefore, Point scrollPos)
		{
			DrawObj obj, objResult;
			obj = this;
			if (bCheckNext)
			{
				for(int i=0; i<obj.nOutputCount; i++)
				{
					objResult = obj.GetNextObj(i);
					if (objResult == null)
						continue;

					if (objResult.drawKind != DrawKind.Connector)
						objResult.GetMaxVertRect(ref rectPos);

					objResult.GetRelativeRect(ref rectPos, true, false, scrollPos);
				}

				obj = this;
			}

			if (bCheckBefore)
			{
				for(int i=0; i<obj.nInputCount; i++)
				{
					objResult = obj.GetBeforeObj(i);
					if (objResult == null)
						continue;
					
					if (objResult.drawKind != DrawKind.Connector)
						objResult.GetMaxVertRect(ref rectPos);

					objResult.GetRelativeRect(ref rectPos, false, true, scrollPos);
				}
			}
		}

		/// <summary>
		/// Clears the visited flags in objList, then widens the object's rectangle to cover
		/// function blocks reachable forward and then backward.
		/// </summary>
		public Rect GetRelativeRect(DrawObjList objList, Point scrollPos, Boolean bBeforeOneStep = false)
		{
			// 연관된 개체의 범위를 얻음
			objList.ResetChecked();
			Rect rc = GetRectPos(scrollPos);

			rc = GetRelativeRect(this, rc, true, scrollPos, bBeforeOneStep);
			rc = GetRelativeRect(this, rc, false, scrollPos, bBeforeOneStep);

			return rc;
		}


		/// <summary>
		/// Finds the nearest function in one direction and unites its vertical extent into rectPos;
		/// X and Width are untouched. It then recurses both ways from that function. bChecked stops
		/// repeats. bBeforeOneStep stops after the first backward function, because the recursive
		/// calls do not pass it on.
		/// </summary>
		public Rect GetRelativeRect(DrawObj obj, Rect rectPos, Boolean bNext, Point scrollPos, Boolean bBeforeOneStep = false)
		{
			DrawObj objResult;
			double dBottom = rectPos.Bottom;
			int nHeight = (int)rectPos.Height;

            if (bNext)
				objResult = obj.GetConnectedFunction(true, false, true);
			else objResult = obj.GetConnectedFunction(false, true, true);

			if (objResult == null)
				return rectPos;

			if (objResult.bChecked)
				return rectPos;

			objResult.bChecked = true;
			Rect rcObj = objResult.GetRectPos(scrollPos);
			dBottom = Math.Max(rectPos.Bottom, rcObj.Bottom);
			rectPos.Y = Math.Min(rectPos.Y, rcObj.Y);
			
			nHeight = (int)(dBottom - rectPos.Y);
			rectPos.Height = Math.Max(nHeight, rectPos.Height);

			if (bBeforeOneStep && bNext == false) return rectPos;

			rectPos = GetRelativeRect(objResult, rectPos, true, scrollPos);
			rectPos = GetRelativeRect(objResult, rectPos, false, scrollPos);

			return rectPos;
		}
		
		// 동일 함수 블럭에 연결되어 있는지를 확인
		public bool IsConnectedSameFunction(DrawObj objFunction)
		{
			DrawObj obj = this;
			while (true)
			{
                obj = obj.GetConnectedFunction(true, false, true);
				if (obj == null)
					break;

				if (objFunction == obj)
					return true;
			}

			return false;
		}

        /// <summary>
        /// Matches point exactly against the input slots. It returns 0 both for slot 0 and when
        /// nothing matches.
        /// </summary>
        public int GetConnectorPos(Point point, Point scrollPos)
        {
            Point ptPoint;
            for (int i=0; i<nInputCount; i++)
            {
                ptPoint = GetConnectorPoint(i, scrollPos);
                if (ptPoint.X == point.X && ptPoint.Y == point.Y)
                {
                    return i;
                }
            }
            
            return 0;
        }

		// Connector의 fuction과의 커넥터 위치를 구함
		public int GetConnectorPos(DrawObj obj, Boolean bCheckInput)
		{
			Point ptOrgPos = new Point(0, 0);
			Point point = obj.GetDrawPos(ptOrgPos);
			Point ptConn;

			if (bCheckInput)
			{
				for (int i = 0; i < nInputCount; i++)
				{
					ptConn = GetConnectorPoint(i, ptOrgPos);
					if (point.Y <= ptConn.Y && ptConn.Y <= point.Y + UnitHeight)
					{
						return i;
					}
				}
			}
			else
			{
				for (int i = 0; i < nOutputCount; i++)
				{
					ptConn = GetConnectorPoint(i + RIGHT_BASE_POS, ptOrgPos);
					if (point.Y <= ptConn.Y && ptConn.Y <= point.Y + UnitHeight)
					{
						return i + RIGHT_BASE_POS;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Only connectors with at least two points are changed: point 1 is moved onto obj's input
		/// slot.
		/// </summary>
		public void SetNextDrawPoint(DrawObj obj, int nPos, Point scrollPos)
		{
			if (drawKind != DrawKind.Connector)
				return;
			
			if (((DrawConnector)this).drawPoints == null)
				return;

			if (((DrawConnector)this).drawPoints.Count() < 2)
				return;

			Point pt = obj.GetLeftPos(nPos, scrollPos);
			((DrawConnector)this).drawPoints[1].X = pt.X;
			((DrawConnector)this).drawPoints[1].Y = pt.Y;
		}

		/// <summary>
		/// Counterpart that moves point 0 onto obj's output slot.
		/// </summary>
		public void SetBeforeDrawPoint(DrawObj obj, int nPos, Point scrollPos)
		{
			if (drawKind != DrawKind.Connector)
				return;
			
			if (((DrawConnector)this).drawPoints == null)
				return;
			
			if (((DrawConnector)this).drawPoints.Count() < 2)
				return;

			Point pt = obj.GetRightPos(nPos, scrollPos);
			((DrawConnector)this).drawPoints[0].X = pt.X;
			((DrawConnector)this).drawPoints[0].Y = pt.Y;
		}

		/// <summary>
		/// Names longer than the limit are drawn on two half-height lines in the title band.
		/// Ordinary objects split after 6 characters. Functions allow 8, splitting just after the
		/// first underscore if there is one; for example, a 9-character name with "_" at index 3
		/// splits into 4 and 5 characters.
		/// </summary>
		protected void DrawName(DrawingContext dc, Rect rectPos, int lColor, Boolean bFunction)
        {
			int nFontSize = FontSize;

            string strName = Name;
			int nLimitCount = 6, nCutCount = nLimitCount;
			if(bFunction)
			{
				nLimitCount = 8;
				nCutCount = strName.IndexOf("_");
				if (nCutCount >= 0) nCutCount++;
				else nCutCount = nLimitCount;
			}
			if(strName.Length > nLimitCount)
			{
				rectPos.Y += 2;
				strName = strName.Substring(0, nCutCount);
				rectPos.Height = DRAW_TITLE_HEIGHT/2;
				WPFDrawTools.DrawText(dc, rectPos, strName, lColor, nFontSize, TextAlignment.Center);
				strName = Name.Substring(nCutCount);
				rectPos.Y += DRAW_TITLE_HEIGHT/2;
            }

			WPFDrawTools.DrawText(dc, rectPos, strName, lColor, nFontSize, TextAlignment.Center);
        }

        // 데이터 개수를 넘겨줌
        public virtual int GetResultDataCount(LocalVarData varData)
        {
            return 1;
        }

		/// <summary>
		/// Both built-in and user-defined function blocks count as functions.
		/// </summary>
		public Boolean IsFunction()
		{
			if (drawKind == DrawKind.Function || drawKind == DrawKind.UserFunction)
				return true;

			return false;
		}
	}
}
