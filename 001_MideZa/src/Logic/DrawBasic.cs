/*
 * Draws one contact, coil or label symbol and classifies it as an input or output element. Draw
 * paints the background, dispatches on drawKind to the matching shape routine, writes the name in
 * a title strip, and finishes with the base drawing. DrawShape wraps Draw in fixed blue and adds a
 * box only when it is not in connect mode and there is no move offset. Name reads and writes
 * valueInfo.strName, so a valueInfo must exist before Name is used.
 */
using System;
using System.Windows;
using System.Windows.Media;

using CommonLib;

namespace MideZa.Logic
{
	[Serializable]
    public class DrawBasic : DrawObj	//단위 그리기 객체
	{
		public int	nOrgVarPos = 0;		//원본 태그 위치 (태그 배열 변수인 경우, 필요)

        public DrawBasic()
		{
		}

        /// <summary>
        /// Read and Write only delegate to the base, so nOrgVarPos is not part of the stream and
        /// comes back as 0 after loading.
        /// </summary>
        public override void Read(System.IO.BinaryReader file)
        {
            base.Read(file);
        }
        public override void Write(System.IO.BinaryWriter file)
        {
            base.Write(file);
        }
        /// <summary>
        /// An input label gets zero inputs and an output label zero outputs. Every other kind keeps
        /// the counts it already has.
        /// </summary>
        public override void  SetInfo() 
        {
            if (drawKind == DrawKind.LabelIn)
                nInputCount = 0;
            else if (drawKind == DrawKind.LabelOut)
                nOutputCount = 0;
        }
        /// <summary>
        /// Coil, CoilNC and LabelOut count as outputs. The four contact kinds and LabelIn count as
        /// inputs in IsInObj, and any other kind is neither.
        /// </summary>
        public override bool IsOutObj() 
        {
            if (drawKind == DrawKind.Coil || drawKind == DrawKind.CoilNC || drawKind == DrawKind.LabelOut) 
                return true;
            return false;
        }
        public override bool IsInObj()
        {
            if (drawKind == DrawKind.Contact || drawKind == DrawKind.ContactNC || drawKind == DrawKind.ContactNTS || drawKind == DrawKind.ContactPTS || drawKind == DrawKind.LabelIn)
                return true;
            return false;
        }
        public override string Name
        {
            get
            {
                return valueInfo.strName;
            }
            set
            {
                valueInfo.strName = value;
            }
        }

        /// <summary>
        /// Draws two vertical bars at x 0.2 and 0.8, running from y 0.1 to 0.9. A plain Contact
        /// stops there. ContactNC adds a diagonal from (0.8, 0.2) to (0.2, 0.9), and ContactNTS and
        /// ContactPTS write a centred N or P.
        /// </summary>
        private void DrawContact(DrawingContext dc, Point pointMove, int lColor, Point scrollPos)
        {
            double posX = 0.2;
            double posYUp = 0.1;
            double posYDown = 0.9;

            Point pos1 = GetPoint(GetDrawPos(posX, posYUp, true, scrollPos), pointMove);
            Point pos2 = GetPoint(GetDrawPos(posX, posYDown, true, scrollPos), pointMove);
            WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);

            posX = 0.8;
            pos1 = GetPoint(GetDrawPos(posX, posYUp, true, scrollPos), pointMove);
            pos2 = GetPoint(GetDrawPos(posX, posYDown, true, scrollPos), pointMove);
            WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);

            posX = 0.28;
            posYUp = 0.2;
            pos1 = GetPoint(GetDrawPos(posX, posYUp, true, scrollPos), pointMove);

            int nFont = FontSize;
            // rt is built from GetDrawPos directly without GetPoint, so unlike the bars the letter
            // does not get the pointMove offset.
            Rect rt = new Rect(GetDrawPos(0.1, 0.1, true, scrollPos), GetDrawPos(0.9, 0.9, true, scrollPos));

            switch (drawKind)
            {
                case DrawKind.ContactNC:
                    posX = 0.8;
                    pos1 = GetPoint(GetDrawPos(posX, posYUp, true, scrollPos), pointMove);
                    posX = 0.2;
                    pos2 = GetPoint(GetDrawPos(posX, posYDown, true, scrollPos), pointMove);
                    WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);
                    break;
                case DrawKind.ContactNTS:
                    WPFDrawTools.DrawText(dc, rt, "N", lColor, nFont, TextAlignment.Center, false);
                    break;
                case DrawKind.ContactPTS:
                    WPFDrawTools.DrawText(dc, rt, "P", lColor, nFont, TextAlignment.Center, false);
                    break;
            }
        }

        /// <summary>
        /// The ellipse is centred at (0.5, 0.5). Its radii are 3/10 of DRAW_UNIT_SIZE_X and 2/5 of
        /// DRAW_UNIT_SIZE_Y, from 3/5 and 4/5 halved.
        /// </summary>
        private void DrawCoil(DrawingContext dc, Point pointMove, int lColor, Point scrollPos)
        {
            double posX = 0.2;
            Point circlePos = GetPoint(GetDrawPos(0.5, 0.5, true, scrollPos), pointMove);
            double width = (double)DRAW_UNIT_SIZE_X * 3d / 5d / 2;
            double height = (double)DRAW_UNIT_SIZE_Y * 4d / 5d / 2;

            WPFDrawTools.DrawEllipse(dc, circlePos, width, height, lColor, nLineWidth: LINE_THICK);

            // The white rectangle from x 0.34 to 0.7 is painted after the ellipse and blanks the
            // part of it that falls inside. Swapping the two calls would leave the ellipse whole.
            Rect rectClear = GetRect(GetDrawPos(0.34, 0, 0.7, 0.95, true, scrollPos), pointMove);
            WPFDrawTools.DrawRectangle(dc, rectClear, Rgb.RGB(255, 255, 255), Rgb.RGB(255, 255, 255), 1);

            // CoilNC adds a slash from (0.7, 0.15) to (0.3, 0.85), drawn with width 1 rather than
            // LINE_THICK.
            if (drawKind == DrawKind.CoilNC)
            {
                Point pos1, pos2;
                double posYUp = 0.15;
                double posYDown = 0.85;
                posX = 0.7;
                pos1 = GetPoint(GetDrawPos(posX, posYUp, true, scrollPos), pointMove);
                posX = 0.3;
                pos2 = GetPoint(GetDrawPos(posX, posYDown, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, 1);
            }
        }

        /// <summary>
        /// Draws a closed five-sided outline by chaining pos1 and pos2. For LabelIn it traces (0.1,
        /// 0.2) to (0.1, 0.8), (0.1, 0.2) to (0.7, 0.2), then to the tip at (0.9, 0.5), then to
        /// (0.7, 0.8), and back to (0.1, 0.8), so the point faces right. LabelOut mirrors this with
        /// the flat side at 0.9 and the tip at (0.1, 0.5).
        /// </summary>
        private void DrawLabel(DrawingContext dc, Point pointMove, int lColor, Point scrollPos)
        {
            double posYUp = 0.2;
            double posYDown = 0.8;
            double posX = 0.1;

            Point pos1, pos2;

            if (drawKind == DrawKind.LabelIn)
            {
                pos1 = GetPoint(GetDrawPos(posX, posYUp, true, scrollPos), pointMove);
                pos2 = GetPoint(GetDrawPos(posX, posYDown, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);

                pos2 = GetPoint(GetDrawPos(0.7, posYUp, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);

                pos1 = GetPoint(GetDrawPos(0.9, 0.5, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);

                pos2 = GetPoint(GetDrawPos(0.7, posYDown, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);

                pos1 = GetPoint(GetDrawPos(posX, posYDown, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);
            }
            else
            {
                posX = 0.9;
                pos1 = GetPoint(GetDrawPos(posX, posYUp, true, scrollPos), pointMove);
                pos2 = GetPoint(GetDrawPos(posX, posYDown, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);

                pos2 = GetPoint(GetDrawPos(0.3, posYUp, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);

                pos1 = GetPoint(GetDrawPos(0.1, 0.5, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);

                pos2 = GetPoint(GetDrawPos(0.3, posYDown, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);

                pos1 = GetPoint(GetDrawPos(posX, posYDown, true, scrollPos), pointMove);
                WPFDrawTools.DrawLine(dc, pos1, pos2, lColor, LINE_THICK);
            }
        }

        /// <summary>
        /// The background is drawn first so the symbol lands on top of it. Kinds not listed in the
        /// switch get only the background, the name and the base drawing.
        /// </summary>
        public override void Draw(DrawingContext dc, Point pointMove, int lColor, Point scrollPos)
        {
            DrawBackground(dc, pointMove, scrollPos);

            switch (drawKind)
            {
                case DrawKind.Contact:
                case DrawKind.ContactNC:
                case DrawKind.ContactPTS:
                case DrawKind.ContactNTS:
                    DrawContact(dc, pointMove, lColor, scrollPos);
                    break;
                case DrawKind.Coil:
                case DrawKind.CoilNC:
                    DrawCoil(dc, pointMove, lColor, scrollPos);
                    break;
                case DrawKind.LabelIn:
                case DrawKind.LabelOut:
                    DrawLabel(dc, pointMove, lColor, scrollPos);
                    break;
            }                                                          

            Point tempPos = GetDrawPos(scrollPos);
            // The title strip starts DRAW_MARGIN_SIZE in from the unscrolled-to-screen position in
            // both axes. It is DRAW_UNIT_SIZE_X wide and DRAW_TITLE_HEIGHT tall, and it takes no
            // pointMove offset.
            Rect rectTitle = new Rect(tempPos.X + DRAW_MARGIN_SIZE, tempPos.Y + DRAW_MARGIN_SIZE, DRAW_UNIT_SIZE_X, DRAW_TITLE_HEIGHT);

            DrawName(dc, rectTitle, lColor, false);

            base.Draw(dc, pointMove, lColor, scrollPos);
        }
        public override void DrawShape(DrawingContext dc, Point pointMove, bool bConnect, Point scrollPos)
        {
            int lColor = Rgb.RGB(0, 0, 255);

            Draw(dc, pointMove, lColor, scrollPos);
            // In connect mode the symbol is drawn without a box.
            if (bConnect)
                return;

            //선택된 상태이면 박스를 그린다
            if (pointMove.X != 0 || pointMove.Y != 0)
                return;

            // A box is reached only when bConnect is false and pointMove is (0, 0), so an object
            // being dragged shows no box.
            Rect rect = GetRect(GetRectPos(scrollPos), pointMove);
            WPFDrawTools.DrawRectangle(dc, rect, lColor, LINE_THICK);
        }

        /// <summary>
        /// Returns 0 when valueInfo is null; otherwise the count comes from valueInfo for the given
        /// variable data.
        /// </summary>
        public override int GetResultDataCount(LocalVarData varData)
        {
            if (valueInfo == null)
                return 0;
            return valueInfo.GetTagDataCount(varData);
        }
    }
}
