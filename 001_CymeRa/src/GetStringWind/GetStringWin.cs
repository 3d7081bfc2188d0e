/*
 * Shows a top-most dialog that asks for text, or shows a read-only message, and leaves the result
 * in ReturnValue. The text is accepted by OK, by Return, by a line break appearing in the box, or
 * by TelCon's KEnter flag being set and then cleared; any other exit yields an empty string. Every
 * exit turns off the polling timer and passes through Closing, which blanks the result unless
 * acceptance was flagged. The last window position is stored in MyUtils.CNST so later dialogs
 * reopen there.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GetStringWind {
    class GetStringWin : System.Windows.Forms.Form {
        internal System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label Descript;
        private System.Timers.Timer timer1;
        /// <summary>
        /// Holds the default text until the form closes, then ends as either the accepted text or
        /// an empty string.
        /// </summary>
        internal string ReturnValue;
        private System.ComponentModel.Container components = null;

        bool OKPressed = false;
        /// <summary>
        /// Latched once KEnter has been seen set, so that acceptance waits for the flag to clear
        /// again.
        /// </summary>
        bool KEntered = false;
        TelControlns.TelControl TelCon;

        internal GetStringWin(string defstr, string description, TelControlns.TelControl TelConP,
            bool MessOnly, bool Red) {
            TelCon = TelConP;
            InitializeComponent();
            if (MyUtils.CNST.PopUpLocationSrch_X != -1 && MyUtils.CNST.PopUpLocationSrch_Y != -1) {
                this.Location = new Point(MyUtils.CNST.PopUpLocationSrch_X, MyUtils.CNST.PopUpLocationSrch_Y);
            }
            // In message-only mode the text can't be edited and only OK is visible; Escape still
            // closes the form with an empty result.
            if (MessOnly) {
                textBox1.ReadOnly = true;
                Cancel.Visible = false;
            }
            // The default is both displayed and kept as the pending result.
            textBox1.Text = ReturnValue = defstr;
            Descript.Text = description;
            if (Red) {
                this.textBox1.BackColor = Color.Black;
                this.textBox1.ForeColor = Color.Red;
                this.OK.BackColor = Color.Black;
                this.OK.ForeColor = Color.Red;
                this.Cancel.BackColor = Color.Black;
                this.Cancel.ForeColor = Color.Red;
                this.Descript.BackColor = Color.Black;
                this.Descript.ForeColor = Color.Red;
                this.BackColor = Color.Black;
                this.ForeColor = Color.Red;
            }

        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.Descript = new System.Windows.Forms.Label();
            this.timer1 = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.AcceptsReturn = true;
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(13, 64);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(427, 62);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "textBox1";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            // 
            // OK
            // 
            this.OK.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OK.Location = new System.Drawing.Point(13, 136);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(63, 28);
            this.OK.TabIndex = 1;
            this.OK.Text = "OK";
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Cancel.Location = new System.Drawing.Point(127, 136);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(62, 28);
            this.Cancel.TabIndex = 3;
            this.Cancel.Text = "Cancel";
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // Descript
            // 
            this.Descript.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Descript.Location = new System.Drawing.Point(7, 14);
            this.Descript.Name = "Descript";
            this.Descript.Size = new System.Drawing.Size(440, 42);
            this.Descript.TabIndex = 4;
            this.Descript.Text = "Description";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.SynchronizingObject = this;
            this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
            // 
            // GetStringWin
            // 
            this.ClientSize = new System.Drawing.Size(456, 172);
            this.Controls.Add(this.Descript);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.textBox1);
            this.Location = new System.Drawing.Point(333, 333);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GetStringWin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "GetString";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.GetStringWin_Closing);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GetStringWin_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void OK_Click(object sender, System.EventArgs e) {
            ReturnValue = textBox1.Text;
            OKPressed = true;
            timer1.Enabled = false;
            this.Close();
        }

        private void Cancel_Click(object sender, System.EventArgs e) {
            ReturnValue = "";
            timer1.Enabled = false;
            this.Close();
        }

        private void textBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            if (e.KeyChar == (char)System.Windows.Forms.Keys.Return) {
                OKPressed = true;
                ReturnValue = textBox1.Text;
                timer1.Enabled = false;
                this.Close();
            }
            // Escape only closes the form; Closing then empties ReturnValue because OKPressed is
            // still false.
            if (e.KeyChar == (char)System.Windows.Forms.Keys.Escape) {
                timer1.Enabled = false;
                this.Close();
            }
        }

        private void GetStringWin_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            timer1.Enabled = false; // shut off timer
            // This covers the title-bar close as well as Cancel and Escape.
            if (OKPressed == false) ReturnValue = "";
        }

        /// <summary>
        /// AcceptsReturn lets a newline reach the text, which this treats as acceptance; text
        /// not yet accepted by Return is captured with its line break.
        /// </summary>
        private void textBox1_TextChanged(object sender, System.EventArgs e) {
            // More than one line means the text contains a line break; for example "abc" followed
            // by a line break gives two lines.
            if (textBox1.Lines.Length > 1) {
                // Return has already accepted the text in KeyPress; a pasted line break has not.
                if (!OKPressed) ReturnValue = textBox1.Text;
                OKPressed = true;
                timer1.Enabled = false;
                Close();
            }
        }

        /// <summary>
        /// SynchronizingObject is the form, so this handler runs on the UI thread and can call
        /// Close; it polls at the timer's default 100 ms interval.
        /// </summary>
        private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e) {
            if (TelCon != null) {
                // While TelCon reports shutdown, polling does nothing, and the latch state is
                // kept.
                if (TelCon.ShutDown) return;
                if (TelCon.KEnter) {
                    KEntered = true;
                }
                // Acceptance fires on the press-then-release edge: KEnter is seen true on one poll
                // and false on a later one.
                if (KEntered && TelCon.KEnter == false) {

                    OKPressed = true;
                    ReturnValue = textBox1.Text;
                    timer1.Enabled = false;
                    Close();

                }
            }
        }

        /// <summary>
        /// Stores the position on every close, so the constructor can reopen the next dialog at the
        /// same place.
        /// </summary>
        private void GetStringWin_FormClosing(object sender, FormClosingEventArgs e) {
            MyUtils.CNST.PopUpLocationSrch_X = this.Location.X;
            MyUtils.CNST.PopUpLocationSrch_Y = this.Location.Y;
        }
    } // end of public class
} // eof namespace
