/*
 * A top-most prompt dialog that speaks and shows a text, then reports the user's choice through
 * ReturnValue, an integer the caller reads after the form closes. Four buttons, Escape and an
 * optional countdown each set that value and then close the form. A one-second timer drives the
 * countdown and closes the form on its own when it runs out. The last window position is stored in
 * MyUtils.CNST on closing, and the next instance reads it back in its constructor, so the dialog
 * reopens where it was left.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GPFormWithCD {
    public class GPFormWithCountdown : System.Windows.Forms.Form {
        internal System.Windows.Forms.Button BTYes;
        internal System.Windows.Forms.Button BTNo;
        private System.Windows.Forms.TextBox TBCntDn;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label LbLabel;
        internal System.Windows.Forms.Button BTOK;
        public System.Windows.Forms.CheckBox CheckBoxOption;
        internal System.Windows.Forms.Button BTOption4;
        private System.Windows.Forms.TextBox LBPrompt;

        /// <summary>
        /// Set when the countdown is zero, so timer ticks do nothing and only a button or a key
        /// closes the form.
        /// </summary>
        bool DontCount;
        int CntDwn;
        /// <summary>
        /// The codes are 2 for Yes, 1 for OK, 4 for Option 4, 0 when the countdown expires, and -1
        /// for No, Escape or closing the window directly.
        /// </summary>
        internal int ReturnValue = -1;
        /// <summary>
        /// Caption of the timeout action, shown in the countdown box as for example "Yes in 5
        /// Seconds".
        /// </summary>
        string DefActStg = "";

        public GPFormWithCountdown(string defstr, string description, int CountDownSecs, 
            bool Red, string DefaultActionString = "", int XLoc = -1, int YLoc = -1) {

            InitializeComponent();
            // A -1 on either axis means no position has been saved yet, so the form keeps its
            // default location.
            if (MyUtils.CNST.PopUpLocationGP_X != -1 && MyUtils.CNST.PopUpLocationGP_Y != -1) {
                this.Location = new Point(MyUtils.CNST.PopUpLocationGP_X, MyUtils.CNST.PopUpLocationGP_Y);
            }

            ReturnValue = -1;
            this.Text = description;
            // Strings shorter than two characters, including the empty default, fall back to the
            // Yes button's caption.
            if (DefaultActionString.Length < 2)
                DefaultActionString = BTYes.Text;
            DefActStg = DefaultActionString;

            LbLabel.Text = description;
            // A leading '~' is stripped and switches the prompt to a centred fixed-width font; any
            // failure to create the font is ignored.
            if (defstr.Length > 0 && defstr[0] == '~') {
                defstr = defstr.Substring(1);
                try {
                    LBPrompt.Font = new Font("Courier New", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                    LBPrompt.TextAlign = HorizontalAlignment.Center;
                }
                catch { }
            }
            // Explicit coordinates override the saved position, but only when both are
            // non-negative.
            if (XLoc >= 0 && YLoc >= 0) {
                this.Location = new Point(XLoc, YLoc);
            }
            MyUtils.MyUtil.PlayString(defstr);
            LBPrompt.Text = defstr;

            CntDwn = CountDownSecs;
            // Zero hides the countdown box. Any other value shows its starting text at once,
            // before the first tick.
            if (CntDwn == 0) {
                DontCount = true;
                TBCntDn.Hide();
            }
            else {
                TBCntDn.Text = DefActStg + " in " + CntDwn.ToString() + " Seconds";
                DontCount = false;
            }
            if (Red) {
                this.BackColor = Color.Black;
                this.ForeColor = Color.Red;
                this.BTYes.BackColor = Color.Black;
                this.BTYes.ForeColor = Color.Red;
                this.BTNo.BackColor = Color.Black;
                this.BTNo.ForeColor = Color.Red;
                this.TBCntDn.BackColor = Color.Black;
                this.TBCntDn.ForeColor = Color.Red;
                this.LBPrompt.BackColor = Color.Black;
                this.LBPrompt.ForeColor = Color.Red;
                this.LbLabel.BackColor = Color.Black;
                this.LbLabel.ForeColor = Color.Red;
                this.BTOK.BackColor = Color.Black;
                this.BTOK.ForeColor = Color.Red;
                this.BTOption4.BackColor = Color.Black;
                this.BTOption4.ForeColor = Color.Red;
                
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // An empty string stops any prompt speech still playing when the form goes away; not
            // from the finalizer, where starting pkill hangs the program's exit.
            if (disposing) {
                MyUtils.MyUtil.PlayString("");  // stop whatever might be playing
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.BTYes = new System.Windows.Forms.Button();
            this.BTNo = new System.Windows.Forms.Button();
            this.TBCntDn = new System.Windows.Forms.TextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.LbLabel = new System.Windows.Forms.Label();
            this.BTOK = new System.Windows.Forms.Button();
            this.CheckBoxOption = new System.Windows.Forms.CheckBox();
            this.BTOption4 = new System.Windows.Forms.Button();
            this.LBPrompt = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // BTYes
            // 
            this.BTYes.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTYes.ForeColor = System.Drawing.Color.Silver;
            this.BTYes.Location = new System.Drawing.Point(24, 303);
            this.BTYes.Name = "BTYes";
            this.BTYes.Size = new System.Drawing.Size(99, 38);
            this.BTYes.TabIndex = 0;
            this.BTYes.Text = "Yes";
            this.BTYes.Click += new System.EventHandler(this.BTYes_Click);
            // 
            // BTNo
            // 
            this.BTNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTNo.ForeColor = System.Drawing.Color.Silver;
            this.BTNo.Location = new System.Drawing.Point(340, 303);
            this.BTNo.Name = "BTNo";
            this.BTNo.Size = new System.Drawing.Size(98, 38);
            this.BTNo.TabIndex = 1;
            this.BTNo.Text = "No";
            this.BTNo.Click += new System.EventHandler(this.BTNo_Click);
            // 
            // TBCntDn
            // 
            this.TBCntDn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.TBCntDn.ForeColor = System.Drawing.Color.Silver;
            this.TBCntDn.Location = new System.Drawing.Point(275, 350);
            this.TBCntDn.Name = "TBCntDn";
            this.TBCntDn.Size = new System.Drawing.Size(150, 20);
            this.TBCntDn.TabIndex = 3;
            this.TBCntDn.Text = "CntDn";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // LbLabel
            // 
            this.LbLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LbLabel.ForeColor = System.Drawing.Color.Silver;
            this.LbLabel.Location = new System.Drawing.Point(10, 9);
            this.LbLabel.Name = "LbLabel";
            this.LbLabel.Size = new System.Drawing.Size(432, 42);
            this.LbLabel.TabIndex = 5;
            this.LbLabel.Text = "Label";
            this.LbLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BTOK
            // 
            this.BTOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTOK.ForeColor = System.Drawing.Color.Silver;
            this.BTOK.Location = new System.Drawing.Point(131, 303);
            this.BTOK.Name = "BTOK";
            this.BTOK.Size = new System.Drawing.Size(99, 38);
            this.BTOK.TabIndex = 6;
            this.BTOK.Text = "OK";
            this.BTOK.Visible = false;
            this.BTOK.Click += new System.EventHandler(this.BTOK_Click);
            // 
            // CheckBoxOption
            // 
            this.CheckBoxOption.AutoSize = true;
            this.CheckBoxOption.ForeColor = System.Drawing.Color.Silver;
            this.CheckBoxOption.Location = new System.Drawing.Point(24, 350);
            this.CheckBoxOption.Name = "CheckBoxOption";
            this.CheckBoxOption.Size = new System.Drawing.Size(80, 17);
            this.CheckBoxOption.TabIndex = 7;
            this.CheckBoxOption.Text = "checkBox1";
            this.CheckBoxOption.UseVisualStyleBackColor = true;
            this.CheckBoxOption.Visible = false;
            // 
            // BTOption4
            // 
            this.BTOption4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTOption4.ForeColor = System.Drawing.Color.Silver;
            this.BTOption4.Location = new System.Drawing.Point(236, 303);
            this.BTOption4.Name = "BTOption4";
            this.BTOption4.Size = new System.Drawing.Size(98, 38);
            this.BTOption4.TabIndex = 8;
            this.BTOption4.Text = "Option 4";
            this.BTOption4.Click += new System.EventHandler(this.BTOption4_Click);
            // 
            // LBPrompt
            // 
            this.LBPrompt.AcceptsReturn = true;
            this.LBPrompt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.LBPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.LBPrompt.ForeColor = System.Drawing.Color.Silver;
            this.LBPrompt.Location = new System.Drawing.Point(12, 54);
            this.LBPrompt.Multiline = true;
            this.LBPrompt.Name = "LBPrompt";
            this.LBPrompt.ReadOnly = true;
            this.LBPrompt.Size = new System.Drawing.Size(458, 243);
            this.LBPrompt.TabIndex = 9;
            this.LBPrompt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // GPFormWithCountdown
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.ClientSize = new System.Drawing.Size(488, 384);
            this.Controls.Add(this.LBPrompt);
            this.Controls.Add(this.BTOption4);
            this.Controls.Add(this.CheckBoxOption);
            this.Controls.Add(this.BTOK);
            this.Controls.Add(this.LbLabel);
            this.Controls.Add(this.TBCntDn);
            this.Controls.Add(this.BTNo);
            this.Controls.Add(this.BTYes);
            this.KeyPreview = true;
            this.Name = "GPFormWithCountdown";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "GPFormWithCountdown";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.GPFormWithCountdown_Closing);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GPFormWithCountdown_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GPFormWithCountdown_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Button Events
        //========
        //BUTTONS
        //========
        private void BTYes_Click(object sender, System.EventArgs e) {
            ReturnValue = 2;
            this.Close();
        }

        private void BTNo_Click(object sender, System.EventArgs e) {
            ReturnValue = -1;
            this.Close();
        }
        #endregion

        private void timer1_Tick(object sender, System.EventArgs e) {
            // Each tick shows the value before decrementing. With 3 seconds the box reads 3, 2, 1,
            // 0, and the form closes on the fourth tick, about four seconds after it appears.
            if (DontCount) return;
            TBCntDn.Text = DefActStg + " in " + CntDwn.ToString() + " Seconds";
            if (CntDwn > 0) CntDwn--;
            else {
                // Expiry returns 0, which differs from every button code, so the caller can tell a
                // timeout from a choice.
                ReturnValue = 0;
                Close();
            }
        }

        private void GPFormWithCountdown_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            MyUtils.MyUtil.PlayString("");  // stop whatever might be playing
        }

        private void BTOK_Click(object sender, System.EventArgs e) {
            ReturnValue = 1;
            Close();
        }

        /// <summary>
        /// KeyPreview is on, so the form receives Escape even while a button or the prompt box has
        /// focus.
        /// </summary>
        private void GPFormWithCountdown_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (e.KeyCode == Keys.Escape) {
                ReturnValue = -1;
                Close();
            }
        }

        private void BTOption4_Click(object sender, EventArgs e) {
            ReturnValue = 4;
            Close();
        }

        /// <summary>
        /// Runs on every close path, so the next dialog opens wherever this one was last left.
        /// </summary>
        private void GPFormWithCountdown_FormClosing(object sender, FormClosingEventArgs e) {
            MyUtils.CNST.PopUpLocationGP_X = this.Location.X;
            MyUtils.CNST.PopUpLocationGP_Y = this.Location.Y;
        }
    } // end of public class
} // eof namespace
