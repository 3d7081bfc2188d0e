/*
 * Shows a small always-on-top window while the telescope slews, refreshing the target right
 * ascension and declination and each axis's current and goal position from the shared TelControl
 * every 600 ms. The form closes itself when TelControl no longer reports a slew. It also closes
 * when either motor is in manual mode, and then it stops the motors and turns tracking off first.
 * The Cancel Slew button stops the motors and decides whether tracking resumes. After the designer
 * layout is built, the constructor recolors every control to red on black.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TelControlns;

namespace SlewForm
{
    internal class SlewingForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button BCancelSlew;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TBTargetRA;
        private System.Windows.Forms.TextBox TBTargetDec;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox TBPrimaryAt;
        private System.Windows.Forms.TextBox TBSecondaryAt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox TBSecondaryTo;
        private System.Windows.Forms.TextBox TBPrimaryTo;

        /// <summary>
        /// Shared telescope controller. Each timer tick reads it and the cancel button commands it,
        /// so it has to be set before the first tick is handled.
        /// </summary>
        private TelControl TelCon;

        private int TCntr = 0;

        /// <summary>
        /// Copied from the constructor's IsGm argument, and only the cancel handler reads it.
        /// </summary>
        private bool IsGem = false;
        /// <summary>
        /// InitializeComponent must run first because it creates the controls recolored below. The
        /// designer's colors are overwritten here, giving each control red text on black.
        /// </summary>
        internal SlewingForm(TelControl t, bool IsGm, bool Red)
        {
            InitializeComponent();

            TelCon = t;

            this.BCancelSlew.BackColor = Color.Black;
            this.label1.BackColor = Color.Black;
            this.label2.BackColor = Color.Black;
            this.label3.BackColor = Color.Black;
            this.label4.BackColor = Color.Black;

            this.TBTargetRA.BackColor = Color.Black;
            this.TBTargetDec.BackColor = Color.Black;
            this.TBPrimaryAt.BackColor = Color.Black;
            this.TBSecondaryAt.BackColor = Color.Black;

            this.label5.BackColor = Color.Black;
            this.label6.BackColor = Color.Black;

            this.TBSecondaryTo.BackColor = Color.Black;
            this.TBPrimaryTo.BackColor = Color.Black;

            this.BCancelSlew.ForeColor = Color.Red;
            this.label1.ForeColor = Color.Red;
            this.label2.ForeColor = Color.Red;
            this.label3.ForeColor = Color.Red;
            this.label4.ForeColor = Color.Red;

            this.TBTargetRA.ForeColor = Color.Red;
            this.TBTargetDec.ForeColor = Color.Red;
            this.TBPrimaryAt.ForeColor = Color.Red;
            this.TBSecondaryAt.ForeColor = Color.Red;
            this.label5.ForeColor = Color.Red;
            this.label6.ForeColor = Color.Red;

            this.TBSecondaryTo.ForeColor = Color.Red;
            this.TBPrimaryTo.ForeColor = Color.Red;

            IsGem = IsGm;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.BCancelSlew = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.TBTargetRA = new System.Windows.Forms.TextBox();
            this.TBPrimaryAt = new System.Windows.Forms.TextBox();
            this.TBSecondaryAt = new System.Windows.Forms.TextBox();
            this.TBTargetDec = new System.Windows.Forms.TextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.TBSecondaryTo = new System.Windows.Forms.TextBox();
            this.TBPrimaryTo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // BCancelSlew
            // 
            this.BCancelSlew.BackColor = System.Drawing.Color.Red;
            this.BCancelSlew.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BCancelSlew.Location = new System.Drawing.Point(48, 256);
            this.BCancelSlew.Name = "BCancelSlew";
            this.BCancelSlew.Size = new System.Drawing.Size(160, 48);
            this.BCancelSlew.TabIndex = 0;
            this.BCancelSlew.Text = "Cancel Slew";
            this.BCancelSlew.Click += new System.EventHandler(this.BCancelSlew_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Slewing to Right Asc:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "At Right Ascension:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 128);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "Primary Axis At:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 96);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(136, 16);
            this.label4.TabIndex = 3;
            this.label4.Text = "Primary Axis To:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TBTargetRA
            // 
            this.TBTargetRA.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.TBTargetRA.Location = new System.Drawing.Point(152, 16);
            this.TBTargetRA.Name = "TBTargetRA";
            this.TBTargetRA.Size = new System.Drawing.Size(96, 22);
            this.TBTargetRA.TabIndex = 5;
            this.TBTargetRA.Text = "RAGoal";
            // 
            // TBPrimaryAt
            // 
            this.TBPrimaryAt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.TBPrimaryAt.Location = new System.Drawing.Point(152, 128);
            this.TBPrimaryAt.Name = "TBPrimaryAt";
            this.TBPrimaryAt.Size = new System.Drawing.Size(96, 22);
            this.TBPrimaryAt.TabIndex = 6;
            this.TBPrimaryAt.Text = "Primary At";
            // 
            // TBSecondaryAt
            // 
            this.TBSecondaryAt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.TBSecondaryAt.Location = new System.Drawing.Point(152, 208);
            this.TBSecondaryAt.Name = "TBSecondaryAt";
            this.TBSecondaryAt.Size = new System.Drawing.Size(96, 22);
            this.TBSecondaryAt.TabIndex = 8;
            this.TBSecondaryAt.Text = "Secondary At";
            // 
            // TBTargetDec
            // 
            this.TBTargetDec.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.TBTargetDec.Location = new System.Drawing.Point(152, 48);
            this.TBTargetDec.Name = "TBTargetDec";
            this.TBTargetDec.Size = new System.Drawing.Size(96, 22);
            this.TBTargetDec.TabIndex = 7;
            this.TBTargetDec.Text = "Dec Goal";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 600;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 208);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(136, 16);
            this.label5.TabIndex = 10;
            this.label5.Text = "Secondary Axis At:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 176);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(136, 16);
            this.label6.TabIndex = 9;
            this.label6.Text = "Secondary Axis To:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TBSecondaryTo
            // 
            this.TBSecondaryTo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.TBSecondaryTo.Location = new System.Drawing.Point(152, 176);
            this.TBSecondaryTo.Name = "TBSecondaryTo";
            this.TBSecondaryTo.Size = new System.Drawing.Size(96, 22);
            this.TBSecondaryTo.TabIndex = 11;
            this.TBSecondaryTo.Text = "Secondary To";
            // 
            // TBPrimaryTo
            // 
            this.TBPrimaryTo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.TBPrimaryTo.Location = new System.Drawing.Point(152, 96);
            this.TBPrimaryTo.Name = "TBPrimaryTo";
            this.TBPrimaryTo.Size = new System.Drawing.Size(96, 22);
            this.TBPrimaryTo.TabIndex = 12;
            this.TBPrimaryTo.Text = "Primary To";
            //         
            // SlewingForm
            // 
            this.BackColor = System.Drawing.Color.MediumTurquoise;
            this.ClientSize = new System.Drawing.Size(256, 319);
            this.Controls.Add(this.TBPrimaryTo);
            this.Controls.Add(this.TBSecondaryTo);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.TBSecondaryAt);
            this.Controls.Add(this.TBTargetDec);
            this.Controls.Add(this.TBPrimaryAt);
            this.Controls.Add(this.TBTargetRA);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BCancelSlew);
            this.Name = "SlewingForm";
            this.Text = "CymeRa: Slewing";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        #endregion

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            TCntr++;

            Coordinates c = new Coordinates();

            // TelControl angles are in radians. Right ascension is formatted as time and all the
            // other values as degrees.
            TBTargetRA.Text = MyUtils.ToStrings.Rads2Time(TelCon.RealRADecGoal.HrAz, 0);
            TBTargetDec.Text = MyUtils.ToStrings.Rads2Degs(TelCon.RealRADecGoal.DecAlt, 0);

            TBSecondaryAt.Text = MyUtils.ToStrings.Rads2Degs(TelCon.GetSecondaryRads(), 0);
            TBPrimaryAt.Text = MyUtils.ToStrings.Rads2Degs(TelCon.GetPrimaryRads(), 0);

            TBPrimaryTo.Text = MyUtils.ToStrings.Rads2Degs(TelCon.AzSlewGoal, 0);
            TBSecondaryTo.Text = MyUtils.ToStrings.Rads2Degs(TelCon.AlSlewGoal, 0);

            // If either motor is switched to manual, the slew display ends: the motors are stopped
            // and tracking is turned off before the form closes.
            if ((TelCon.AzMotorMan || TelCon.AlMotorMan))
            {
                TelCon.StopScopeMotors(16);
                TelCon.Tracking = false;
                this.Close();
            }

            // Normal exit. Once TelControl no longer reports a slew, the timer is disabled so
            // later ticks don't touch the closing form.
            if (!TelCon.SlewingNow)
            {
                timer1.Enabled = false;
                this.Close();
            }

            System.Threading.Thread.Sleep(10);
        }

        private void BCancelSlew_Click(object sender, System.EventArgs e)
        {
            TelCon.StopScopeMotors(17);

            // Tracking resumes after a cancel in every case but one: a non-GEM mount while
            // TelControl reports AltOpposite, where tracking stays off.
            if (!IsGem && TelCon.AltOpposite)
                TelCon.Tracking = false;
            else
                TelCon.Tracking = true;

            this.Close();
        }
    }
}
