using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.AW.PowerSources.Controls
{
    /// <summary>
    /// A full view that paints its Text; with no child controls, a tap anywhere on it raises Click.
    /// </summary>
    public class IntegratedPowerSourceInfoSplash : GTPUMasterDialog
    {
        /// <summary />
        public Color TextColor { get; set; } = Color.Black;

        /// <summary />
        public ContentAlignment TextAlign { get; set; } = ContentAlignment.MiddleCenter;

        /// <summary />
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // ContentAlignment holds one bit per cell, three to a row of 1, 16 and 256, with the
            // columns as 1, 2 and 4 within a row; StringAlignment is Near, Center, Far.
            int align = (int)TextAlign;
            using (StringFormat format = new StringFormat())
            using (SolidBrush brush = new SolidBrush(TextColor))
            {
                format.Alignment = (StringAlignment)(((align | align >> 4 | align >> 8) & 7) / 2);
                format.LineAlignment = align < 16 ? StringAlignment.Near : align < 256 ? StringAlignment.Center : StringAlignment.Far;
                e.Graphics.DrawString(this.Text, this.Font, brush, this.ClientRectangle, format);
            }
        }
    }
}
