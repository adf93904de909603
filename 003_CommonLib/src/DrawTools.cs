/*
 * Static helpers draw text, lines, rectangles, polygons, triangles and shaded box frames onto a
 * System.Drawing Graphics. Text goes either through GDI+ DrawString or through GDI on an HDC held
 * between GetHdc and ReleaseHdc. On the HDC path a font from ToHfont is selected, and each line
 * split out by TextFile is measured and aligned; afterwards the previous font is restored and any
 * clip removed before the handles are deleted. Integer colors are Win32 COLORREF values, red in
 * the low byte and blue in the third, unpacked into Color for GDI+ or passed straight to
 * SetTextColor. Frames layer strokes in a fixed order on a rectangle resized with Inflate.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Text;

namespace CommonLib
{
    /// <summary>
    /// 描述:绘图工具类
    /// </summary>
    public class DrawTools
    {
        /// <summary>
        /// Sequential layout keeps the fields in the native left, top, right, bottom order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
        /// <summary>
        /// Sequential layout keeps cx then cy in the order GetTextExtentPoint32 writes them, so the
        /// struct can be passed by ref and filled in place.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SIZE
        {
            public int cx;
            public int cy;
        }

        //是否为高分辨率
        private static bool bHighResolution = false;
        /// <summary>
        /// 设置分辨率情况
        /// </summary>
        public static void SetResolution()
        {
            // Always stores false whatever the display; calling it only resets the flag.
            bHighResolution = false;
        }

        /// <summary>
        /// 内部类Win32API
        /// </summary>
        private class Win32API
        {
            /// <summary>
            /// The imports set no CharSet, so C# marshals their strings as ANSI and binds the A
            /// variants of TextOut and GetTextExtentPoint32. The len arguments passed to them are
            /// therefore byte counts of the Encoding.Default form of the string rather than
            /// character counts.
            /// </summary>
            [DllImport("gdi32.dll")]
            public static extern int SetBkMode(IntPtr hdc, int mode);

            /// <summary>
            /// SelectObject returns the previously selected object, which callers keep and select
            /// back before deleting their own handle.
            /// </summary>
            [DllImport("gdi32.dll")]
            public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiObj);

            [DllImport("gdi32.dll")]
            public static extern int SetTextColor(IntPtr hdc, int color);

            /// <summary>
            /// Fills size with the pixel width and height of the first len bytes of str in the font
            /// currently selected into hdc.
            /// </summary>
            [DllImport("gdi32.dll")]
            public static extern int GetTextExtentPoint32(IntPtr hdc, string str, int len, ref SIZE size);

            [DllImport("gdi32.dll")]
            public static extern int TextOut(IntPtr hdc, int x, int y, string str, int len);

            [DllImport("gdi32.dll")]
            public static extern bool DeleteObject(IntPtr objectHandle);

            /// <summary>
            /// Right and bottom coordinates are exclusive, so the clip overloads pass X + Width and
            /// Y + Height to cover exactly the rectangle.
            /// </summary>
            [DllImport("gdi32.dll")]
            public static extern IntPtr CreateRectRgn(int x1, int y1, int x2, int y2);

            /// <summary>
            /// SelectClipRgn uses a copy of the region, which lets callers delete their region
            /// handle right afterwards; passing IntPtr.Zero removes the HDC's clip region.
            /// </summary>
            [DllImport("gdi32.dll")]
            public static extern IntPtr SelectClipRgn(IntPtr hdc, IntPtr hRgn);
        }/*end of class Win32API*/

        #region 文本绘图

        /// <summary>
        /// 获取文本的大小
        /// </summary>
        /// <param name="hdc">设备句柄</param>
        /// <param name="strText">文本</param>
        /// <param name="size">大小</param>
        /// <returns>成功返回TRUE</returns>
        private static int GetTextExtentPoint(IntPtr hdc, string strText, ref Size size)
        {
            int lHeight = 0;
            byte[] buffer = null;

            // Configured with the same two flags DrawText sets, so both split the text into the
            // same lines and the measured block matches what is drawn.
            TextFile file = new TextFile();
            file.bExeTrim = false;
            file.bCheckInvalidLine = false;

            file.SetData(strText);
            while (file.GetLine())
            {
                string strLine = file.strLine;
                // Byte count in Encoding.Default, matching the ANSI marshaling of
                // GetTextExtentPoint32.
                buffer = System.Text.Encoding.Default.GetBytes(strLine);
                SIZE tSize = new SIZE();
                tSize.cx = 0;
                tSize.cy = 0;
                // Measures with whatever font is currently selected in hdc: DrawText selects its
                // font before calling here, while GetTextWidth selects none.
                Win32API.GetTextExtentPoint32(hdc, strLine, buffer.Length, ref tSize);

                // Only the first line's height is kept, so every line advances by the same step
                // that DrawText also uses.
                if (lHeight == 0) lHeight = tSize.cy;
                if (size.Width < tSize.cx) size.Width = tSize.cx;
                size.Height += lHeight;
            }

            return lHeight;
        }

        /// <summary>
        /// 文本绘制函数
        /// </summary>
        /// <param name="hdc">内存设备</param>
        /// <param name="strText">文本</param>
        /// <param name="rect">矩形框</param>
        /// <param name="nColor">颜色</param>
        /// <param name="font">字体</param>
        /// <param name="nFormat">对齐方式</param>
        /// <returns>文本大小</returns>
        protected static Size DrawText(IntPtr hdc, string strText, Rectangle rect, int nColor, Font font, int nFormat)
        {
            // ToHfont creates a new GDI font handle owned by this method. It is selected into hdc
            // with the previous font saved in hOld. At the end the old font is selected back
            // before hFont is deleted, since a GDI object should not be deleted while it is still
            // selected into a DC.
            IntPtr hFont = font.ToHfont();
            // Mode 1 is TRANSPARENT, so text is drawn without filling the background behind its
            // glyphs.
            Win32API.SetBkMode(hdc, 1);
            IntPtr hOld = Win32API.SelectObject(hdc, hFont);
            // nColor goes to GDI unchanged as a COLORREF, 0x00BBGGRR.
            Win32API.SetTextColor(hdc, nColor);

            byte[] buffer = null;

            TextFile file = new TextFile();
            file.bExeTrim = false;

            Size size = new Size(0, 0);
            // The whole block is measured before anything is drawn, because vertical alignment
            // needs its total height; the same size is returned to the caller.
            int lHeight = GetTextExtentPoint(hdc, strText, ref size);

            int x = rect.Left;
            int y = rect.Top;
            // Bit 4 centers the block vertically and bit 8 bottom-aligns it; with neither, it
            // starts at rect.Top. Example: rect.Top 10, height 100 and three 16-pixel lines (block
            // height 48) give y = 10 + (100 - 48) / 2 = 36 when centered, or rect.Bottom - 48 = 62
            // when bottom-aligned. A block taller than rect starts above rect.Top when centered.
            if ((nFormat & 4) != 0)
                y += (rect.Height - size.Height) / 2;
            else if ((nFormat & 8) != 0)
                y = rect.Bottom - size.Height;

            file.bCheckInvalidLine = false;
            file.SetData(strText);
            while (file.GetLine())
            {
                string strLine = file.strLine;
                buffer = System.Text.Encoding.Default.GetBytes(strLine);
                SIZE tSize = new SIZE();
                tSize.cx = 0;
                tSize.cy = 0;
                Win32API.GetTextExtentPoint32(hdc, strLine, buffer.Length, ref tSize);

                if ((nFormat & 1) != 0)                 //HCENTER
                    x = rect.Left + (rect.Width - tSize.cx) / 2;
                else if ((nFormat & 2) != 0)            //RIGHT
                    x = rect.Right - tSize.cx;

                Win32API.TextOut(hdc, x, y, strLine, buffer.Length);

                // Lines are spaced by the first line's height, not by their own.
                y += lHeight;
            }

            Win32API.SelectObject(hdc, hOld);

            Win32API.DeleteObject(hFont);

            // The returned size is the measured text block, not limited to rect.
            return size;
        }
        /// <summary>
        /// 文本绘制函数
        /// </summary>
        /// <param name="hdc">内存设备</param>
        /// <param name="strText">文本</param>
        /// <param name="nX">X坐标</param>
        /// <param name="nY">Y坐标</param>
        /// <param name="nColor">颜色</param>
        /// <param name="font">字体</param>
        protected static void DrawText(IntPtr hdc, string strText, int nX, int nY, int nColor, Font font)
        {
            // Uses the same font select, restore and delete sequence as the rectangle overload.
            // The whole string goes to a single TextOut at (nX, nY), with no line splitting,
            // measuring or alignment.
            IntPtr hFont = font.ToHfont();
            Win32API.SetBkMode(hdc, 1);
            IntPtr hOld = Win32API.SelectObject(hdc, hFont);
            Win32API.SetTextColor(hdc, nColor);
            Win32API.TextOut(hdc, nX, nY, strText, System.Text.Encoding.Default.GetBytes(strText).Length);
            Win32API.SelectObject(hdc, hOld);
            Win32API.DeleteObject(hFont);
        }
        /// <summary>
        /// 获取文本宽度
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="strText">文本</param>
        /// <returns>文本宽度</returns>
        public static int GetTextWidth(Graphics g, string strText)
        {
            // GetHdc locks the Graphics until ReleaseHdc, so no GDI+ drawing on g may happen in
            // between. Returns the widest line's width, measured with the HDC's current font since
            // none is selected here. It can therefore differ from the width of the same text drawn
            // with a particular Font.
            IntPtr hdc = g.GetHdc();
            Size sz = new Size();
            GetTextExtentPoint(hdc, strText, ref sz);
            g.ReleaseHdc(hdc);
            return sz.Width;
        }
        /// <summary>
        /// 文本绘制函数
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="strText">文本</param>
        /// <param name="rect">矩形框</param>
        /// <param name="nColor">字体颜色</param>
        /// <param name="font">字体</param>
        /// <param name="nFormat">格式（DrawFormat）</param>
        /// <returns>文本所占矩形框</returns>
        public static Size DrawText(Graphics g, string strText, Rectangle rect, int nColor, Font font, int nFormat)
        {
            // Wraps the HDC overload between GetHdc and ReleaseHdc, so every GDI call happens
            // while the HDC is held.
            IntPtr hdc = g.GetHdc();
            Size sz = DrawText(hdc, strText, rect, nColor, font, nFormat);
            g.ReleaseHdc(hdc);
            return sz;
        }
        /// <summary>
        /// 绘制字符串
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="strText">文本</param>
        /// <param name="rect">矩形框</param>
        /// <param name="nColor">颜色</param>
        /// <param name="font">字体</param>
        /// <param name="alignment">对齐</param>
        public static void DrawString(Graphics g, string strText, Rectangle rect, int nColor, Font font, StringAlignment alignment)
        {
            // Draws through GDI+ rather than GDI. The COLORREF is unpacked with the low byte as
            // red, the next as green and the third as blue; higher bits are dropped and alpha is
            // 255. Example: 0x0000FF becomes pure red and 0xFF0000 pure blue. alignment sets
            // horizontal placement only, and GDI+ wraps the text inside rect.
            Color color = Color.FromArgb(nColor & 0xff, ((nColor >> 8) & 0xff), ((nColor >> 16) & 0xff));
            Brush brush = new SolidBrush(color);
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = alignment;
            g.DrawString(strText, font, brush, rect, strFormat);
        }
        /// <summary>
        /// 文本绘制函数
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="strText">文本</param>
        /// <param name="nX">起始x坐标</param>
        /// <param name="nY">起始y坐标</param>
        /// <param name="nColor">字体颜色</param>
        /// <param name="font">字体</param>
        public static void DrawText(Graphics g, string strText, int nX, int nY, int nColor, Font font)
        {
            // Holds the HDC only around the single-string GDI draw.
            IntPtr hdc = g.GetHdc();
            DrawText(hdc, strText, nX, nY, nColor, font);
            g.ReleaseHdc(hdc);
        }

        /// <summary>
        /// 文本绘制函数
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="strText">文本</param>
        /// <param name="nX">起始x坐标</param>
        /// <param name="nY">起始y坐标</param>
        /// <param name="nColor">字体颜色</param>
        /// <param name="rectClip">剪切区域</param>
        /// <param name="font">字体</param>
        public static void DrawText(Graphics g, string strText, int nX, int nY, int nColor, Font font, Rectangle rectClip)
        {
            IntPtr hdc = g.GetHdc();
            IntPtr hClip = IntPtr.Zero;
            // A clip region is created only when both dimensions are non-zero; a zero-sized
            // rectClip means the text is drawn unclipped.
            if (rectClip.Width != 0 && rectClip.Height != 0)
            {
                hClip = Win32API.CreateRectRgn(rectClip.X, rectClip.Y, rectClip.X + rectClip.Width, rectClip.Y + rectClip.Height);
                Win32API.SelectClipRgn(hdc, hClip);
            }
            DrawText(hdc, strText, nX, nY, nColor, font);
            // After drawing, the HDC's clip region is removed rather than restored to any earlier
            // one, and the region handle is deleted. hClip stays IntPtr.Zero when no clip was set,
            // so this step is skipped in that case.
            if (hClip != IntPtr.Zero)
            {
                Win32API.SelectClipRgn(hdc, IntPtr.Zero);
                Win32API.DeleteObject(hClip);
            }
            g.ReleaseHdc(hdc);
        }

        /// <summary>
        /// 文本绘制函数
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="strText">文本</param>
        /// <param name="rect">矩形框</param>
        /// <param name="nColor">颜色值</param>
        /// <param name="font">字体</param>
        /// <param name="nFormat">格式（DrawFormat）</param>
        /// <param name="rectClip">剪切区域</param>
        /// <returns>文本所占矩形框</returns>
        public static Size DrawText(Graphics g, string strText, Rectangle rect, int nColor, Font font, int nFormat, Rectangle rectClip)
        {
            IntPtr hdc = g.GetHdc();
            IntPtr hClip = IntPtr.Zero;
            // Same clip handling as the point overload, here around the aligned multi-line draw;
            // the returned size is the measured text, not the clipped area.
            if (rectClip.Width != 0 && rectClip.Height != 0)
            {
                hClip = Win32API.CreateRectRgn(rectClip.X, rectClip.Y, rectClip.X + rectClip.Width, rectClip.Y + rectClip.Height);
                Win32API.SelectClipRgn(hdc, hClip);
            }
            Size sz = DrawText(hdc, strText, rect, nColor, font, nFormat);
            if (hClip != IntPtr.Zero)
            {
                Win32API.SelectClipRgn(hdc, IntPtr.Zero);
                Win32API.DeleteObject(hClip);
            }
            g.ReleaseHdc(hdc);
            return sz;
        }
        #endregion

        #region 线条绘图
        /// <summary>
        /// 绘制线段矩形
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="rect">矩形</param>
        /// <param name="lColor">颜色</param>
        /// <param name="nLineWidth">线宽</param>
        public static void DrawLine(Graphics g, Rectangle rect, int lColor, int nLineWidth = 1)
        {
            // && binds tighter than ||, so drawing is skipped only when both x ends are negative
            // or both y ends are negative, that is, when the whole segment lies left of or above
            // the origin. Testing both ends keeps the check valid for rectangles with a negative
            // width or height.
            if (rect.Left < 0 && rect.Right < 0 || rect.Top < 0 && rect.Bottom < 0)
                return;
            // Same COLORREF unpacking as DrawString: low byte red, then green, then blue.
            Color color = Color.FromArgb(lColor & 0xff, ((lColor >> 8) & 0xff), ((lColor >> 16) & 0xff));
            Pen pen = new Pen(color, nLineWidth);
            // Draws from (Left, Top) to (Right, Bottom). Because Right = X + Width and Bottom = Y
            // + Height, a negative Width or Height reverses the direction instead of being
            // normalized.
            g.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Bottom);
        }
        /// <summary>
        /// 绘制线段
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="nX1">点1的X坐标</param>
        /// <param name="nY1">点1的Y坐标</param>
        /// <param name="nX2">点2的X坐标</param>
        /// <param name="nY2">点2的Y坐标</param>
        /// <param name="lColor">颜色</param>
        /// <param name="nLineWidth">线宽</param>
        public static void DrawLine(Graphics g, int nX1, int nY1, int nX2, int nY2, int lColor, int nLineWidth = 1)
        {
            // Signed width and height keep (nX1,nY1) at Left/Top and (nX2,nY2) at Right/Bottom, so a
            // rising line is drawn along its own diagonal, not the other one of its rectangle.
            Rectangle rectPos = new Rectangle(nX1, nY1, nX2 - nX1, nY2 - nY1);
            // Both endpoints then go through the off-origin test of the rectangle overload.
            DrawLine(g, rectPos, lColor, nLineWidth);
        }
        /// <summary>
        /// 绘制矩形
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="rect">矩形</param>
        /// <param name="lColor">线段颜色</param>
        /// <param name="nLineWidth">线宽</param>
        public static void DrawRect(Graphics g, Rectangle rect, int lColor, int nLineWidth = 1)
        {
            Color color = Color.FromArgb(lColor & 0xff, ((lColor >> 8) & 0xff), ((lColor >> 16) & 0xff));
            Pen pen = new Pen(color, nLineWidth);
            // GDI+ DrawRectangle strokes an outline spanning Width + 1 by Height + 1 pixels, so
            // shrinking by one keeps the border inside rect; for example, rect (0, 0, 10, 10) is
            // outlined on pixels 0 through 9. The change stays local because Rectangle is a value
            // type.
            rect.Width -= 1;
            rect.Height -= 1;
            g.DrawRectangle(pen, rect);
        }
        /// <summary>
        /// 绘制矩形
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="rect">矩形</param>
        /// <param name="lLColor">线段颜色</param>
        /// <param name="lFColor">填充颜色</param>
        /// <param name="nLineWidth">线宽</param>
        public static void DrawRect(Graphics g, Rectangle rect, int lLColor, int lFColor, int nLineWidth = 1)
        {
            // Same off-origin test as DrawLine, applied before normalizing.
            if (rect.Left < 0 && rect.Right < 0 || rect.Top < 0 && rect.Bottom < 0)
                return;
            // A negative size is normalized so that X and Y become the smaller edge. Example: X =
            // 20 with Width = -10 becomes X = 10 with Width = 10.
            if (rect.Width < 0)
            {
                rect.X = rect.Left + rect.Width;
                rect.Width = Math.Abs(rect.Width);
            }
            if (rect.Height < 0)
            {
                rect.Y = rect.Top + rect.Height;
                rect.Height = Math.Abs(rect.Height);
            }
            Color color = Color.FromArgb(lLColor & 0xff, ((lLColor >> 8) & 0xff), ((lLColor >> 16) & 0xff));
            Pen pen = new Pen(color, nLineWidth);
            color = Color.FromArgb(lFColor & 0xff, ((lFColor >> 8) & 0xff), ((lFColor >> 16) & 0xff));
            Brush brush = new SolidBrush(color);
            // The fill goes first so the outline is drawn over its edge. After the one-pixel
            // shrink, a width of 10 fills columns 0 to 8 and closes the outline at column 9.
            rect.Width -= 1;
            rect.Height -= 1;
            g.FillRectangle(brush, rect);
            g.DrawRectangle(pen, rect);
        }
        /// <summary>
        /// 绘制多边形
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="points">点的集合</param>
        /// <param name="lColor">颜色</param>
        /// <param name="nLineWidth">线宽</param>
        public static void DrawPolygon(Graphics g, Point[] points, int lColor, int nLineWidth = 1)
        {
            // DrawPolygon joins the last point back to the first, so points need not repeat the
            // starting point.
            Color color = Color.FromArgb(lColor & 0xff, ((lColor >> 8) & 0xff), ((lColor >> 16) & 0xff));
            Pen pen = new Pen(color, nLineWidth);
            g.DrawPolygon(pen, points);
        }
        /// <summary>
        /// 绘制多边形
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="points">点的集合</param>
        /// <param name="lLColor">线段颜色</param>
        /// <param name="lFColor">填充颜色</param>
        /// <param name="nLineWidth">线宽</param>
        public static void DrawPolygon(Graphics g, Point[] points, int lLColor, int lFColor, int nLineWidth = 1)
        {
            Color color = Color.FromArgb(lLColor & 0xff, ((lLColor >> 8) & 0xff), ((lLColor >> 16) & 0xff));
            Pen pen = new Pen(color, nLineWidth);
            color = Color.FromArgb(lFColor & 0xff, ((lFColor >> 8) & 0xff), ((lFColor >> 16) & 0xff));
            Brush brush = new SolidBrush(color);
            // Fill first and outline second, so the border stays visible over the filled area.
            g.FillPolygon(brush, points);
            g.DrawPolygon(pen, points);
        }
        /// <summary>
        /// 绘制三角形
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="rect">区域值</param>
        /// <param name="nType">TRIANGLE_TYPE类型值</param>
        /// <param name="lColor1">线段颜色</param>
        /// <param name="lColor2">填充颜色</param>
        /// <param name="nLineWidth">线宽</param>
        public static void DrawTriangle(Graphics g, Rectangle rect, TriangleType nType, int lColor1, int lColor2, int nLineWidth = 1)
        {
            // Puts the apex at the midpoint of the named side and the base along the opposite
            // edge, then fills and outlines the triangle with DrawPolygon. Example: rect (0, 0,
            // 10, 8) with TYPE_TOP_POINT gives (5, 0), (0, 8), (10, 8). Right and Bottom equal X +
            // Width and Y + Height, so the shape reaches one pixel past rect's last column and
            // row. For a value outside the four cases, the points keep their default (0, 0).
            Point[] points = new Point[3];
            // Integer division truncates the midpoint: a width of 9 puts the apex at X + 4.
            Point ptCenter = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            switch (nType)
            {
                case TriangleType.TYPE_TOP_POINT:
                    points[0].X = ptCenter.X;
                    points[0].Y = rect.Top;
                    points[1].X = rect.Left;
                    points[1].Y = rect.Bottom;
                    points[2].X = rect.Right;
                    points[2].Y = rect.Bottom;
                    break;
                case TriangleType.TYPE_BOTTOM_POINT:
                    points[0].X = ptCenter.X;
                    points[0].Y = rect.Bottom;
                    points[1].X = rect.Left;
                    points[1].Y = rect.Top;
                    points[2].X = rect.Right;
                    points[2].Y = rect.Top;
                    break;
                case TriangleType.TYPE_LEFT_POINT:
                    points[0].X = rect.Left;
                    points[0].Y = ptCenter.Y;
                    points[1].X = rect.Right;
                    points[1].Y = rect.Top;
                    points[2].X = rect.Right;
                    points[2].Y = rect.Bottom;
                    break;
                case TriangleType.TYPE_RIGHT_POINT:
                    points[0].X = rect.Right;
                    points[0].Y = ptCenter.Y;
                    points[1].X = rect.Left;
                    points[1].Y = rect.Top;
                    points[2].X = rect.Left;
                    points[2].Y = rect.Bottom;
                    break;
            }
            DrawPolygon(g, points, lColor1, lColor2, nLineWidth);
        }
        #endregion

        #region 主平台,Cells,barChart,RadarChart,桌面背景色小方框
        /// <summary>
        /// 描述：绘制POP框
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">矩形框位置</param>
        /// <param name="brush">用于填充的刷</param>
        public static void DrawPopBox(Graphics g, Rectangle rectPos, Brush brush)
        {
            // Draws a raised frame: fill, black outline on rectPos, then white lines one pixel
            // inside along the top and left and gray lines one pixel inside along the right and
            // bottom. The gray strokes come last and overwrite the white where they meet at the
            // top-right and bottom-left corners. A null brush leaves the interior unfilled.
            Pen penOutLine = new Pen(Color.Black, 1.0f);
            Pen penLightEdge = new Pen(Color.White, 1.0f);	//浅色边缘
            Pen penDarkEdge = new Pen(Color.FromArgb(128, 128, 128), 1.0f);	//深色边缘

            //填充矩形框
            if (brush != null)
                g.FillRectangle(brush, rectPos);

            //外线条边框
            g.DrawRectangle(penOutLine, rectPos);

            //顶部和左边边框
            g.DrawLine(penLightEdge, rectPos.Left + 1, rectPos.Top + 1, rectPos.Left + 1, rectPos.Bottom - 1);
            g.DrawLine(penLightEdge, rectPos.Left + 1, rectPos.Top + 1, rectPos.Right - 1, rectPos.Top + 1);

            //右边和底部边框
            g.DrawLine(penDarkEdge, rectPos.Right - 1, rectPos.Top + 1, rectPos.Right - 1, rectPos.Bottom - 1);
            g.DrawLine(penDarkEdge, rectPos.Left + 1, rectPos.Bottom - 1, rectPos.Right - 1, rectPos.Bottom - 1);
        }
        /// <summary>
        /// 描述：绘制POP框
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">矩形框位置</param>
        /// <param name="color">颜色值</param>
        public static void DrawPopBox(Graphics g, Rectangle rectPos, Color color)
        {
            // Wraps the color in a solid brush and hands it to the brush overload.
            Brush brush = new SolidBrush(color);
            DrawPopBox(g, rectPos, brush);
        }
        /// <summary>
        /// 描述：绘制POP框
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">矩形框位置</param>
        /// <param name="lColor">颜色值</param>
        public static void DrawPopBox(Graphics g, Rectangle rectPos, int lColor)
        {
            // COLORREF unpacked as elsewhere, then filled through the brush overload.
            Color color = Color.FromArgb(lColor & 0xff, ((lColor >> 8) & 0xff), ((lColor >> 16) & 0xff));
            Brush brush = new SolidBrush(color);
            DrawPopBox(g, rectPos, brush);
        }
        /// <summary>
        /// 描述：绘制PUSH框
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">矩形框位置</param>
        /// <param name="brush">用于填充的刷</param>
        public static void DrawPushBox(Graphics g, Rectangle rectPos, Brush brush)
        {
            // Draws a sunken frame, the inverse of DrawPopBox: gray lines on the outer top and
            // left edges and white lines on the outer right and bottom. rectPos then shrinks by
            // one on every side and a black outline is drawn inside. Example: rectPos (0, 0, 20,
            // 20) gets its edge lines at 0 and 20 and the black outline from 1 to 19.
            Pen penOutLine = new Pen(Color.Black, 1.0f);
            Pen penLightEdge = new Pen(Color.White, 1.0f);	//浅色边缘
            Pen penDarkEdge = new Pen(Color.FromArgb(128, 128, 128), 1.0f);	//深色边缘

            //填充矩形框
            if (brush != null)
                g.FillRectangle(brush, rectPos);

            //顶部和左边边框
            g.DrawLine(penDarkEdge, rectPos.Left, rectPos.Top, rectPos.Left, rectPos.Bottom);
            g.DrawLine(penDarkEdge, rectPos.Left, rectPos.Top, rectPos.Right, rectPos.Top);

            //右边和底部边框
            g.DrawLine(penLightEdge, rectPos.Right, rectPos.Top, rectPos.Right, rectPos.Bottom);
            g.DrawLine(penLightEdge, rectPos.Left, rectPos.Bottom, rectPos.Right, rectPos.Bottom);

            // Inflate(-1, -1) moves X and Y in by one and reduces Width and Height by two; rectPos
            // is a copy, so the caller's rectangle is unchanged.
            rectPos.Inflate(-1, -1);

            //外线条边框
            g.DrawRectangle(penOutLine, rectPos);
        }
        /// <summary>
        /// 描述：绘制PUSH框
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">矩形框位置</param>
        /// <param name="color">颜色值</param>
        public static void DrawPushBox(Graphics g, Rectangle rectPos, Color color)
        {
            // Wraps the color in a solid brush for the brush overload.
            Brush brush = new SolidBrush(color);
            DrawPushBox(g, rectPos, brush);
        }
        /// <summary>
        /// 描述：绘制PUSH框
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">矩形框位置</param>
        /// <param name="lColor">颜色值</param>
        public static void DrawPushBox(Graphics g, Rectangle rectPos, int lColor)
        {
            // COLORREF unpacked as elsewhere, then drawn through the brush overload.
            Color color = Color.FromArgb(lColor & 0xff, ((lColor >> 8) & 0xff), ((lColor >> 16) & 0xff));
            Brush brush = new SolidBrush(color);
            DrawPushBox(g, rectPos, brush);
        }
        /// <summary>
        /// 描述：绘制Button框
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">矩形框位置</param>
        /// <param name="brush">用于填充的刷</param>
        public static void DrawBump(Graphics g, Rectangle rectPos, Brush brush)
        {
            // Builds a button frame in layers on one rectangle that is shrunk and regrown with
            // Inflate, where each Inflate(n, n) moves every side by n. For rectPos (0, 0, 20, 20)
            // the strokes are, in order: gray outlines at insets 0 and 2; black top and left lines
            // at inset 4; black right and bottom lines on the outer edge at 20; white outlines at
            // insets 1 and 3; dark top and left lines at inset 3; white right and bottom lines at
            // 19. Later strokes overwrite earlier ones where they cross, so this order sets the
            // final look.
            Pen penOutLine = new Pen(Color.Black, 1.0f);
            Pen penLightEdge = new Pen(Color.White, 1.0f);	//浅色边缘
            Pen penDarkEdge = new Pen(Color.FromArgb(128, 128, 128), 1.0f);	//深色边缘
            Pen penGray = new Pen(Color.Gray, 1.0f);	//灰色边缘

            //填充矩形框
            if (brush != null)
                g.FillRectangle(brush, rectPos);

            //外灰色边框
            g.DrawRectangle(penGray, rectPos);
            rectPos.Inflate(-2, -2);

            //外灰色边框
            g.DrawRectangle(penGray, rectPos);
            rectPos.Inflate(-2, -2);

            //顶部和左边边框
            g.DrawLine(penOutLine, rectPos.Left, rectPos.Top, rectPos.Right, rectPos.Top);
            g.DrawLine(penOutLine, rectPos.Left, rectPos.Top, rectPos.Left, rectPos.Bottom);

            //右边和底部边框
            rectPos.Inflate(4, 4);
            g.DrawLine(penOutLine, rectPos.Right, rectPos.Top, rectPos.Right, rectPos.Bottom);
            g.DrawLine(penOutLine, rectPos.Left, rectPos.Bottom, rectPos.Right, rectPos.Bottom);
            // One pixel in from the outer edge, where the first white outline goes.
            rectPos.Inflate(-1, -1);

            //外线条边框
            g.DrawRectangle(penLightEdge, rectPos);

            rectPos.Inflate(-2, -2);
            g.DrawRectangle(penLightEdge, rectPos);

            //顶部和左边边框
            g.DrawLine(penDarkEdge, rectPos.Left, rectPos.Top, rectPos.Right - 1, rectPos.Top);
            g.DrawLine(penDarkEdge, rectPos.Left, rectPos.Top, rectPos.Left, rectPos.Bottom - 1);

            //右边和底部边框
            rectPos.Inflate(2, 2);
            g.DrawLine(penLightEdge, rectPos.Right, rectPos.Top, rectPos.Right, rectPos.Bottom);
            g.DrawLine(penLightEdge, rectPos.Left, rectPos.Bottom, rectPos.Right, rectPos.Bottom);
        }
        /// <summary>
        /// 描述：绘制Button框
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">矩形框位置</param>
        /// <param name="color">颜色值</param>
        public static void DrawBump(Graphics g, Rectangle rectPos, Color color)
        {
            Brush brush = new SolidBrush(color);
            DrawBump(g, rectPos, brush);
        }
        /// <summary>
        /// 描述：绘制Etched框
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">矩形框位置</param>
        /// <param name="brush">用于填充的刷</param>
        public static void DrawEtched(Graphics g, Rectangle rectPos, Brush brush)
        {
            // Draws an etched frame: gray outline on rectPos, then white lines one pixel inside
            // along the top and left, while the right and bottom stay gray only. A null brush
            // skips the fill.
            Pen penLightEdge = new Pen(Color.White, 1.0f);	//浅色边缘
            Pen penDarkEdge = new Pen(Color.FromArgb(128, 128, 128), 1.0f);	//深色边缘

            //填充矩形框
            if (brush != null)
                g.FillRectangle(brush, rectPos);

            //外线条边框
            g.DrawRectangle(penDarkEdge, rectPos);

            // The shrink places the white lines just inside the gray outline instead of over it.
            rectPos.Inflate(-1, -1);

            //顶部和左边边框
            g.DrawLine(penLightEdge, rectPos.Left, rectPos.Top, rectPos.Left, rectPos.Bottom);
            g.DrawLine(penLightEdge, rectPos.Left, rectPos.Top, rectPos.Right, rectPos.Top);
        }
        /// <summary>
        /// 描述：绘制Etched框
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">矩形框位置</param>
        /// <param name="color">颜色值</param>
        public static void DrawEtched(Graphics g, Rectangle rectPos, Color color)
        {
            Brush brush = new SolidBrush(color);
            DrawEtched(g, rectPos, brush);
        }


        #endregion

        #region 创建Graphics对象

        /// <summary>
        /// 创建一个字体（考虑到分辨率原因）
        /// </summary>
        /// <param name="fHeight">字体高度</param>
        /// <param name="strFaceName">字体名称</param>
        /// <param name="fontStyle">字体的大小和风格</param>
        /// <returns></returns>
        public static Font CreateFont(string strFaceName, float fHeight, FontStyle fontStyle)
        {
            // GraphicsUnit.Pixel makes fHeight the em size in device pixels, so it is not
            // converted from points by DPI; the static resolution flag plays no part.
            return new Font(strFaceName, fHeight, fontStyle, GraphicsUnit.Pixel);
        }
        /// <summary>
        /// 设置一个裁决区域
        /// </summary>
        /// <param name="g">设备上下文</param>
        /// <param name="rectPos">裁决区域的位置和大小</param>
        public static void SetClip(Graphics g, Rectangle rectPos)
        {
            // Graphics.SetClip with a Rectangle replaces the current GDI+ clip of g rather than
            // intersecting with it.
            g.SetClip(rectPos);
        }
        /// <summary>
        /// 创建一个缩小的图片
        /// </summary>
        /// <param name="image">要缩小的图片</param>
        /// <param name="size">缩小的大小</param>
        /// <returns>可用的图片对象</returns>
        public static Bitmap CreateBitmap(Image image, Size size)
        {
            // The Bitmap(Image, Size) constructor scales image to size, so it enlarges as well as
            // shrinks. The returned Bitmap is a new object that the caller owns and should
            // dispose.
            return new Bitmap(image, size);
        }
        #endregion
    }
}
