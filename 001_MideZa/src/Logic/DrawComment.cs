/*
 * Stores a free-text comment as a drawing object whose width in units comes from the screen width.
 * The string is serialized ahead of the base data. The comment is drawn as left-aligned text
 * inside its rectangle, narrowed horizontally, followed by its placement number.
 */
using System;
using System.Windows;
using System.Windows.Media;

using CommonLib;

namespace MideZa.Logic
{
	//주석 그리기 객체
	[Serializable]
    public class DrawComment : DrawObj 	//단위 블럭 하부의 섹션별 그리기 객체
	{
		public string strComment = "";		//주석

        public DrawComment(): base()									//그리기 객체
		{
            nUnitCountX = SCREEN_WIDTH / UnitWidth;
		}

		/// <summary>
		/// The read order must match Write, string first and then the base fields, or the remaining
		/// fields are read misaligned.
		/// </summary>
		public override void Read(System.IO.BinaryReader file)
		{
			strComment = file.ReadString();
            base.Read(file);
		}
		public override void Write(System.IO.BinaryWriter file)
		{
			file.Write(strComment);
            base.Write(file);
		}
        public override void Draw(DrawingContext dc, Point pointMove, int lColor, Point scrollPos)
        {
            Rect rect = GetRectPos(scrollPos);
            // Shrinks the rectangle by 10 on the left and right, 20 in total width, leaving the
            // height unchanged.
            rect.Inflate(-10.0, 0.0);

            rect = GetRect(rect, pointMove);

            WPFDrawTools.DrawText(dc, rect, strComment, lColor, FontSize, TextAlignment.Left, false);

            DrawNumber(dc, scrollPos);		//배치 번호 그리기
        }
        /// <summary>
        /// The box is drawn only outside connect mode and with a zero move offset.
        /// </summary>
        public override void DrawShape(DrawingContext dc, Point pointMove, bool bConnect, Point scrollPos)
        {
            int lColor = Rgb.RGB(0, 0, 255);

            Draw(dc, pointMove, lColor, scrollPos);
            if (bConnect)
                return;

            //선택된 상태이면 박스를 그린다
            if (pointMove.X != 0 || pointMove.Y != 0)
                return;

            Rect rect = GetRect(GetRectPos(scrollPos), pointMove);
            WPFDrawTools.DrawRectangle(dc, rect, lColor, LINE_THICK);
        }
    }
}
