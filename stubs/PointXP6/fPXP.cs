// Stand-in for PointXP6.dll's window fPXP (the outside PointXP 6 library, not to be had): a form
// that holds the pointing model in .pxp and, when shown, lists its terms and calibration points.
using System.Drawing;
using System.Windows.Forms;

namespace PointXP6
{
    public class fPXP : Form
    {
        public PXPModel pxp = new PXPModel();
        readonly TextBox text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9) };
        bool closing;

        public fPXP()
        {
            Text = "PointXP 6";
            ClientSize = new Size(560, 420);
            Controls.Add(text);
            Activated += (s, e) => text.Text = pxp.Report();
        }

        /// <summary>The user's close only hides the window, so the model lives on; Close from
        /// code really closes it.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!closing && e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); }
            base.OnFormClosing(e);
        }

        public new void Close()
        {
            closing = true;
            base.Close();
        }
    }
}
