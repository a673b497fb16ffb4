using System;
using System.Drawing;
using System.Windows.Forms;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// Draws the rubber band of a selection on the active data screen: drawing the same rectangle
    /// again erases it (XOR).
    /// </summary>
    public class RubberbandRectangle
    {
        public void DrawXORRectangle(Graphics graphics, int x1, int y1, int x2, int y2)
        {
            Control screen = MainWindow.SelfReference.ActiveWindow;
            if (screen != null)
            {
                Point start = screen.PointToScreen(new Point(Math.Min(x1, x2), Math.Min(y1, y2)));
                ControlPaint.DrawReversibleFrame(new Rectangle(start, new Size(Math.Abs(x2 - x1), Math.Abs(y2 - y1))), screen.BackColor, FrameStyle.Dashed);
            }
            graphics.Dispose();
        }
    }
}
