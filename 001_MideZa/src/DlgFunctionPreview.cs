/*
 * Shows a preview of a function block: the block is centred near the top of the control, and each
 * input and output pin gets its data type name as a label. Callers set the block through one of
 * the SetFunctionInfo overloads, which fill the shared drawFunction field and then ask for a
 * repaint. OnRender clips the drawing, paints the background and then calls Draw, which places the
 * block and its pin labels from that same field.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using CommonLib;

namespace MideZa
{
	/// <summary>
	/// Interaction logic for DlgFunctionPreview.xaml
	/// </summary>
	public partial class DlgFunctionPreview : UserControl
	{
		public DlgFunctionPreview()
		{
			this.InitializeComponent();

            // Field initializers run before this body, so drawFunction already exists here, but
            // its counts are still whatever DrawFunction starts with. The decision to add the
            // separator line is made only once, at construction, and later SetFunctionInfo calls
            // neither add nor remove it.
            if (drawFunction.nInputCount >= 4)
            {
                System.Windows.Shapes.Line lineHorizontal = new System.Windows.Shapes.Line();
                lineHorizontal.Stroke = System.Windows.Media.Brushes.LightSteelBlue;
                lineHorizontal.X1 = 0;
                lineHorizontal.X2 = this.Width;
                // The line sits just below the input rows, for example 4 inputs give a Y of 4 *
                // UnitHeight.
                lineHorizontal.Y1 = drawFunction.nInputCount * Logic.DrawObj.UnitHeight;
                lineHorizontal.Y2 = drawFunction.nInputCount * Logic.DrawObj.UnitHeight;
                lineHorizontal.HorizontalAlignment = HorizontalAlignment.Left;
                lineHorizontal.VerticalAlignment = VerticalAlignment.Center;
                lineHorizontal.StrokeThickness = 2;
                myGrid.Children.Add(lineHorizontal);
            }
		}

		protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
		{
            WPFDrawTools.ClipDrawableRect(drawingContext, (int)this.Width, (int)this.Height);

            Rect rect = new Rect(0, 0, this.Width, this.Height);
            // Paints the whole control as a framed rectangle in grey and white before the block is
            // drawn on top of it.
            WPFDrawTools.DrawRectangle(drawingContext, rect, Rgb.RGB(0x80,0x80,0x80), Rgb.RGB(0xff,0xff,0xff), 1, false);
            
            Draw(drawingContext, Rgb.RGB(0,0,0));
			return;
		}

        Logic.DrawFunction drawFunction = new Logic.DrawFunction();
        private void Draw(DrawingContext dc, int lColor)
        {
            Rect rectPosition = drawFunction.GetRectPos(new Point(0, 0));
            // Centres the block horizontally, for example a width of 200 and a block width of 80
            // give X = 60.
            drawFunction.drawPos.X = (this.Width - rectPosition.Width) / 2;
            drawFunction.drawPos.Y = 10;
            drawFunction.Draw(dc, new Point(0,0), lColor, new Point(0,0));

            Logic.FunctionTmplData[] tmpls = drawFunction.GetFunctionTmpl();
            Point leftPos;
            Point rightPos;
            Rect textRect;
            int nFontSize = Logic.DrawObj.FontSize;
            string strType;
            for (int i = 0; i < drawFunction.nInputCount; i++)
            {
                leftPos = drawFunction.GetLeftPos(i, new Point(0, 0));
                // The label box is 50 wide and ends at the pin, so right alignment makes the text
                // end right beside the input.
                textRect = new Rect(leftPos.X - 50, leftPos.Y, 50, 1);
                // Without a template, the first pin is labelled BOOL and every other pin is
                // labelled ANY.
                if (tmpls == null)
                {
                    if (i == 0) strType = "BOOL"; else strType = "ANY";
                }
                else strType = tmpls[i].strType;
                WPFDrawTools.DrawText(dc, textRect, strType, lColor, nFontSize, TextAlignment.Right, false);
            }
            for (int i = 0; i < drawFunction.nOutputCount; i++)
            {
                rightPos = drawFunction.GetRightPos(i, new Point(0, 0));
                textRect = new Rect(rightPos.X, rightPos.Y, 50, 1);
                if (tmpls == null)
                {
                    if (i == 0) strType = "BOOL"; else strType = "ANY";
                }
                else strType = tmpls[drawFunction.nInputCount + i].strType;
                WPFDrawTools.DrawText(dc, textRect, strType, lColor, nFontSize, TextAlignment.Left, false);
            }
        }

        public void SetFunctionInfo(Logic.FunctionKind functionKind, short nFunctionNumber, string strName, int nInputCount, int nOutputCount, Logic.FunctionTmplCode tmplCode)
        {
            drawFunction.nFunctionNumber = nFunctionNumber;
            drawFunction.strName = strName;
            // Casting through ushort wraps out-of-range counts into 0..65535, for example -1
            // becomes 65535.
            drawFunction.nInputCount = (int)(ushort)nInputCount;
            drawFunction.nOutputCount = (int)(ushort)nOutputCount;
            drawFunction.tmplCode = tmplCode;
            
            if (functionKind == Logic.FunctionKind.UserFunction)
            {
                drawFunction.drawKind = Logic.DrawKind.UserFunction;
                // Only user functions load their pin types from a template, and Draw reads those
                // types through GetFunctionTmpl.
                drawFunction.SetFunctionTmpl();
            }
            else drawFunction.drawKind = Logic.DrawKind.Function;

            // Asks for a repaint, so OnRender draws the preview again with the new values.
            this.InvalidateVisual();
        }

        /// <summary>
        /// Sets only the name and the kind, and leaves the number, the counts and the template code
        /// as they were.
        /// </summary>
        public void SetFunctionInfo(string strName)
        {
            drawFunction.strName = strName;
            drawFunction.drawKind = Logic.DrawKind.UserFunction;
            drawFunction.SetFunctionTmpl();
            this.InvalidateVisual();
        }
    }
}
