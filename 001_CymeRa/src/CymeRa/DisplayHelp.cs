/*
 * Loads an RTF help file into a rich text box in a top-most window, optionally in red on black,
 * and keeps the text box and close button fitted to the window on resize. ValidFile tells the
 * caller whether loading succeeded, so a failed window need not be shown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Cymera
{
    internal class DisplayHelp : Form
    {
        private RichTextBox RTBHelp;
        private Button BTCloseWindow;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// True only after the file was read and its text accepted as RTF.
        /// </summary>
        internal bool ValidFile = false;

        internal DisplayHelp(string fn, string Tit, bool Red)
        {
            InitializeComponent();
            Text = Tit;
            string S = "";
            ValidFile = false;
            try
            {
                StreamReader SRead = new StreamReader(fn);
                while (true)
                {
                    string LineR;
                    // A read error part way through ends the loop and keeps the lines already
                    // read.
                    try { LineR = SRead.ReadLine(); } catch { break; }
                    if (LineR == null) break;
                    S += LineR + "\r\n";
                }
                SRead.Close();
                // Set before the Rtf assignment; if the text is not valid RTF, that assignment
                // throws and the catch resets it to false.
                ValidFile = true;
                RTBHelp.Rtf = S;
            }
            catch (Exception E)
            {
                ValidFile = false;
                MyUtils.MyUtil.MessageBoxShow("Couldn't open Help File named: " + fn + "! Mess=" + E.Message, "ErrorMessage", 8);
            }
            // Red switches the window, text box and button to red text on black.
            if (Red)
            {
                RTBHelp.BackColor = Color.Black;
                BTCloseWindow.BackColor = Color.Black;
                this.BackColor = Color.Black;
                RTBHelp.ForeColor = Color.Red;
                BTCloseWindow.ForeColor = Color.Red;
                this.ForeColor = Color.Red;
            }
        }
        /// 
        /// Clean up any resources being used.
        /// 
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// 
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// 
        private void InitializeComponent()
        {
            RTBHelp = new RichTextBox();
            BTCloseWindow = new Button();
            SuspendLayout();
            // 
            // RTBHelp
            // 
            RTBHelp.Location = new Point(0, 0);
            RTBHelp.Name = "RTBHelp";
            RTBHelp.Size = new Size(616, 440);
            RTBHelp.TabIndex = 0;
            RTBHelp.Text = "BlankText";
            // 
            // BTCloseWindow
            // 
            BTCloseWindow.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Point, 0);
            BTCloseWindow.Location = new Point(232, 456);
            BTCloseWindow.Name = "BTCloseWindow";
            BTCloseWindow.Size = new Size(168, 40);
            BTCloseWindow.TabIndex = 1;
            BTCloseWindow.Text = "Close Window";
            BTCloseWindow.Click += BTCloseWindow_Click;
            // 
            // DisplayHelp
            // 
            ClientSize = new Size(616, 512);
            Controls.Add(BTCloseWindow);
            Controls.Add(RTBHelp);
            Name = "DisplayHelp";
            Text = "DisplayHelp";
            TopMost = true;
            Resize += DisplayHelp_Resize;
            ResumeLayout(false);
        }
        #endregion

        private void BTCloseWindow_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void DisplayHelp_Resize(object sender, EventArgs e)
        {
            // Width and Height are the outer form size; the text box leaves 104 pixels at the
            // bottom, and the button sits 88 above the bottom edge, centred horizontally.
            RTBHelp.Size = new Size(Width - 8, Height - 104);
            BTCloseWindow.Location = new Point(Width / 2 - BTCloseWindow.Width / 2, Height - 88);
        }

    }
}
