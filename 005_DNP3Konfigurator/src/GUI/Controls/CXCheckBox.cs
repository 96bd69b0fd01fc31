using System.Drawing;
using System.Windows.Forms;

namespace DNP3Konfigurator.GUI.Controls
{
    class CXCheckBox : System.Windows.Forms.CheckBox
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paints first; the label area is then covered with the parent's background
            // (its own, once the property box has removed it from the panel)
            // and the text redrawn on top.
            base.OnPaint(e);

            // Fill background 
            e.Graphics.FillRectangle(new SolidBrush((this.Parent ?? this).BackColor), 0, Margin.Top, e.Graphics.MeasureString(Text, Font).Width, e.Graphics.MeasureString(Text, Font).Height);
            // Draw Text
            e.Graphics.DrawString(Text, Font, new SolidBrush(this.ForeColor), 1, (Height / 4));
        }
    }
}
