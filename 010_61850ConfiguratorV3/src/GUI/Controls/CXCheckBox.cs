/*
 * A CheckBox that, after normal painting, blanks its text area with the parent's background colour
 * and redraws the text near a quarter of its height.
 */
using System.Drawing;
using System.Windows.Forms; 

namespace _61850ConfiguratorV3.GUI.Controls
{
    internal class CXCheckBox : CheckBox
    {        
        protected override void OnPaint(PaintEventArgs e)
        {
            // Without a parent there is no background colour, so nothing is painted.
            if (Parent == null) return;
            base.OnPaint(e); 

            e.Graphics.FillRectangle(new SolidBrush(Parent.BackColor), 
                            0, this.Margin.Top,
                            e.Graphics.MeasureString(this.Text, this.Font).Width,
                            e.Graphics.MeasureString(this.Text, this.Font).Height);

            e.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), 1,Height / 4);  
        }
    }

}
