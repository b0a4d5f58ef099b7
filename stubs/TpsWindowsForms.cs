// Stand-in for the teach pendant SDK's controls (DRAVEVIO.Robotics.Tps.Windows.Forms), on top of
// System.Windows.Forms.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    /// <summary>A view the size of the pendant's client area.</summary>
    public class GTPUMasterDialog : UserControl
    {
        public GTPUMasterDialog()
        {
            Size = new Size(640, 390);
        }

        public void ShowMe(Control parent)
        {
            Location = Point.Empty;
            Parent = parent;
            BringToFront();
        }

        public void CloseMe()
        {
            Parent = null;
        }
    }

    public class PictureBox : System.Windows.Forms.PictureBox
    {
    }

    public static class GTPUMessageBox
    {
        public static void Show(Control owner, EventHandler callback, string text, string caption, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            MessageBox.Show(owner, text, caption, buttons, icon);
            if (callback != null)
            {
                callback(owner, EventArgs.Empty);
            }
        }
    }

    public static class TpsFont
    {
        public static readonly Font Font14b = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
    }
}
