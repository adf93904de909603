/*
 * Stores a wire as a polyline of points in unscrolled coordinates. It is drawn as consecutive
 * segments and hit-tested against a band polygon around it. GetDrawPoint and SetDrawPoint convert
 * between stored and on-screen positions by the scroll offset times the unit size. Drawing,
 * endpoints, bounds and hit testing all read points through GetDrawPoint. Read also snaps each Y
 * onto a row grid while loading.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using CommonLib;

namespace MideZa.Logic
{
	[Serializable]
    internal class DrawConnector : DrawObj
	{
        public Point[] drawPoints = null;
        public int nBeforePos = 0;
        public int nNextPos = 0;
        /// <summary>
        /// Half-width of the hit band, applied on each side of the wire.
        /// </summary>
        private static readonly int CONNECTOR_REGION = 10;

        public DrawConnector()
        {
        }
		/// <summary>
		/// Reads a point count followed by X and Y doubles for each point, matching Write. Files of
		/// version 3.1 or older are shifted down by 5 first.
		/// </summary>
		public override void Read (System.IO.BinaryReader file)
		{
            int nCount = file.ReadInt32();
            drawPoints = new Point[nCount];
            for (int i = 0; i < nCount; i++)
            {
                drawPoints[i] = new Point(0, 0);
                drawPoints[i].X = file.ReadDouble();
                drawPoints[i].Y = file.ReadDouble();
                if (DrawObjList.fileVersion <= 3.1)		//상단 여유만큼 위치를 매핑해준다
                    drawPoints[i].Y = drawPoints[i].Y + 5;

                // nTemp is Y measured from the first row's centre line. A remainder above 25
                // rounds Y up to the next multiple of UnitHeight, and any other remainder rounds
                // it down. For example, a remainder of 30 adds UnitHeight - 30, while a remainder
                // of 10 subtracts 10. A negative nTemp gives a negative remainder, which is
                // subtracted, moving Y toward that same line.
                int nTemp = (int)drawPoints[i].Y - (DRAW_TITLE_HEIGHT + DRAW_MARGIN_SIZE + DRAW_UNIT_SIZE_Y / 2);
                int nRem = nTemp % UnitHeight;
                if (nRem > 25)
                    drawPoints[i].Y += UnitHeight - nRem;
                else
                    drawPoints[i].Y -= nRem;
            }
		}
		/// <summary>
		/// A null drawPoints is written as count 0, so reloading it yields an empty array instead
		/// of null.
		/// </summary>
		public override void Write(System.IO.BinaryWriter file)
		{
            int nCount = 0;
            if (drawPoints != null)
                nCount = drawPoints.Length;
            file.Write(nCount);
            for (int i = 0; i < nCount; i++)
            {
                file.Write(drawPoints[i].X);
                file.Write(drawPoints[i].Y);
            }
		}

        /// <summary>
        /// Returns (0, 0) for a null array or an out-of-range index. For example, a stored point
        /// (300, 250) at scroll (2, 1) maps to (300 - 2 * UnitWidth, 250 - UnitHeight).
        /// </summary>
        public Point GetDrawPoint(int nPos, Point scrollPos)
        {
            Point pos = new Point(0, 0);
            if (drawPoints == null)
                return pos;
            if (nPos < 0 || nPos >= drawPoints.Length)
                return pos;

            pos.X = drawPoints[nPos].X - scrollPos.X * UnitWidth;
            pos.Y = drawPoints[nPos].Y - scrollPos.Y * UnitHeight;
            return pos;
        }

        /// <summary>
        /// This is the inverse of GetDrawPoint. A bad index or a null array is ignored without
        /// error.
        /// </summary>
        public void SetDrawPoint(Point drawPos, int nPos, Point scrollPos)
        {
            if (drawPoints == null)
                return;

            if (nPos < 0 || nPos >= drawPoints.Length)
                return;

            drawPoints[nPos].X = drawPos.X + scrollPos.X * UnitWidth;
            drawPoints[nPos].Y = drawPos.Y + scrollPos.Y * UnitHeight;
        }

        /// <summary>
        /// Shifts every stored point in place, so the wire's geometry itself changes.
        /// </summary>
        public override void Move(Point pointMove)
        {
            if (drawPoints == null)
                return;

            for (int i = 0; i < drawPoints.Length; i++)
            {
                drawPoints[i].X += pointMove.X;
                drawPoints[i].Y += pointMove.Y;
            }
        }

        /// <summary>
        /// Draws Length - 1 segments and ignores pointMove. A wire with one point draws no line,
        /// only the number.
        /// </summary>
        public override void Draw(DrawingContext dc, Point pointMove, int lColor, Point scrollPos)
        {
            if (drawPoints == null)
                return;

            int nCount = drawPoints.Length;
            Point pos1, pos2;
            for (int i = 0; i < nCount - 1; i++)//점이 여러개인 일반적인 케이스
            {
                pos1 = GetDrawPoint(i, scrollPos);
                pos2 = GetDrawPoint(i + 1, scrollPos);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);
            }

            DrawNumber(dc, scrollPos);
        }

        /// <summary>
        /// Draws in blue only. bConnect is ignored, and no selection box is added.
        /// </summary>
        public override void DrawShape(DrawingContext dc, Point pointMove, bool bConnect, Point scrollPos)
        {
            int lColor = Rgb.RGB(0, 0, 255);

            Draw(dc, pointMove, lColor, scrollPos);
        }
        /// <summary>
        /// nPos is ignored; this always returns the first point.
        /// </summary>
        public override Point GetLeftPos(int nPos, Point scrollPos)
        {
            Point pos = new Point(0, 0);
            if (drawPoints == null)
                return pos;
            return GetDrawPoint(0, scrollPos);
        }
        public override Point GetRightPos(int nPos, Point scrollPos)
        {
            Point pos = new Point(0, 0);
            if (drawPoints == null)
                return pos;

            int nCount = drawPoints.Length;
            if (nCount <= 0)
                return pos;

            return GetDrawPoint(nCount - 1, scrollPos);
        }

        /// <summary>
        /// Builds a polygon of 2n vertices. The first half follows the upper side from start to
        /// end, and the second half comes back along the lower side, offset by CONNECTOR_REGION.
        /// For four points the layout is: 0 start-top, 1 bend1-top, 2 bend2-top, 3 end-top, 4
        /// end-bottom, 5 bend2-bottom, 6 bend1-bottom, 7 start-bottom. Returns null when there are
        /// no points.
        /// </summary>
        public Point[] GetPolygonRegion(Point scrollPos)
        {
            if (drawPoints == null)
                return null;

            int nCount = drawPoints.Length;
            if (nCount == 0)
                return null;

            int nPolyCount = nCount * 2;
            Point[] polygon = new Point[nPolyCount];

            Point pos = GetDrawPoint(0, scrollPos);
            polygon[0].X = pos.X ;
            polygon[0].Y = pos.Y - CONNECTOR_REGION;

            polygon[nPolyCount - 1].X = pos.X;
            polygon[nPolyCount - 1].Y = pos.Y + CONNECTOR_REGION;

            pos = GetDrawPoint(drawPoints.Length - 1, scrollPos);
            polygon[nPolyCount / 2 - 1].X = pos.X;
            polygon[nPolyCount / 2 - 1].Y = pos.Y - CONNECTOR_REGION;

            polygon[nPolyCount / 2].X = pos.X;
            polygon[nPolyCount / 2].Y = pos.Y + CONNECTOR_REGION;

            if (drawPoints.Length == 4)
            {
                // When the wire runs downward between the bends, the upper side passes them offset
                // right and up and the lower side left and down. Otherwise the X offsets swap, so
                // the band keeps hugging the vertical run.
                if (drawPoints[1].Y < drawPoints[2].Y)
                {
                    pos = GetDrawPoint(1, scrollPos);
                    polygon[1].X = pos.X + CONNECTOR_REGION;
                    polygon[1].Y = pos.Y - CONNECTOR_REGION;

                    polygon[6].X = pos.X - CONNECTOR_REGION;
                    polygon[6].Y = pos.Y + CONNECTOR_REGION;

                    pos = GetDrawPoint(2, scrollPos);
                    polygon[2].X = pos.X + CONNECTOR_REGION;
                    polygon[2].Y = pos.Y - CONNECTOR_REGION;

                    polygon[5].X = pos.X - CONNECTOR_REGION;
                    polygon[5].Y = pos.Y + CONNECTOR_REGION;
                }
                else
                {
                    pos = GetDrawPoint(1, scrollPos);
                    polygon[1].X = pos.X - CONNECTOR_REGION;
                    polygon[1].Y = pos.Y - CONNECTOR_REGION;

                    polygon[6].X = pos.X + CONNECTOR_REGION;
                    polygon[6].Y = pos.Y + CONNECTOR_REGION;

                    pos = GetDrawPoint(2, scrollPos);
                    polygon[2].X = pos.X - CONNECTOR_REGION;
                    polygon[2].Y = pos.Y - CONNECTOR_REGION;

                    polygon[5].X = pos.X + CONNECTOR_REGION;
                    polygon[5].Y = pos.Y + CONNECTOR_REGION;
                }
            }
            return polygon;
        }
        /// <summary>
        /// A wire is hit only when the caller asks to include connectors.
        /// </summary>
        public override bool PtInObj(Point point, bool bIncludeConnector, Point scrollPos)
        {
            if (!bIncludeConnector)
                return false;

            Point[] polygon = GetPolygonRegion(scrollPos);
            return WPFDrawTools.IsInPolygon(polygon, point);
        }

        public override Rect GetRectPos(Point scrollPos)
        {
            if (drawPoints == null)
                return new Rect(0, 0, 0, 0);
            if (drawPoints.Length == 0)
                return new Rect(0, 0, 0, 0);

            // Minimums start at 1e9 and maximums at 0. The returned box therefore always reaches
            // at least to coordinate 0 on the maximum side.
            double lX = 1e9;
            double lY = 1e9;
            double maxX = 0, maxY = 0;

            for (int i = 0; i < drawPoints.Length; i++)
            {
                Point pos = GetDrawPoint(i, scrollPos);
                lX = Math.Min(pos.X, lX);
                lY = Math.Min(pos.Y, lY);
                maxX = Math.Max(pos.X, maxX);
                maxY = Math.Max(pos.Y, maxY);
            }

            return new Rect(lX, lY, maxX - lX, maxY - lY);
        }

        public override Point GetDrawPos(Point scrollPos)
        {
            Rect rect = GetRectPos(scrollPos);
            // Integer division truncates Y down to a row boundary. For example, with a row height
            // of 50, a Y of 137 becomes 100.
            rect.Y = (int)rect.Y / UnitHeight * UnitHeight;
            return new Point(rect.X, rect.Y);
        }
    }
}
