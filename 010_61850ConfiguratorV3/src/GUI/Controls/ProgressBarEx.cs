/*
 * Draws a progress bar itself: the standard empty bar as background, then a solid rectangle,
 * LimeGreen unless _Brush is changed, sized from Value relative to Maximum and inset 2 pixels on
 * each side.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace _61850ConfiguratorV3.GUI.Controls
{
    class ProgressBarEx : ProgressBar
    {
        public ProgressBarEx()
        {
            try
            {
                // UserPaint makes the control route its drawing through the OnPaint override
                // below.
                this.SetStyle(ControlStyles.UserPaint, true);
            }
            catch (Exception e)
            {
            }
            _Brush = Brushes.LimeGreen;
        }

        public Brush _Brush { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Rectangle rec = e.ClipRectangle;
                // The fill width is the clip width scaled by Value / Maximum, minus the 4-pixel
                // inset. For example, width 200 with Value 50 and Maximum 100 gives 200 * 0.5 - 4
                // = 96.
                rec.Width = (int)(rec.Width * ((double)Value / (double)Maximum)) - 4;

                ProgressBarRenderer.DrawHorizontalBar(e.Graphics, e.ClipRectangle);

                rec.Height = this.Height - 4;
                e.Graphics.FillRectangle(_Brush, 2, 2, rec.Width, rec.Height);
            }
            catch (Exception)
            {
                // Do nothing
            }
        }

    };
}
