using System;
using System.Drawing;
using System.Windows.Forms;
using ConfigCntrl;
using TelControlns;

namespace Cymera
{
	/// <summary>
	/// Homing window. While TelCon.PrimHomeState or SecHomeState is above 0 (set by the buttons here
	/// or by the ASCOM FindHome), its timer drives that axis toward its home sensor: at slew rate
	/// until within 5 degrees of where the motor count puts home, then at pan rate, turning back
	/// once at a limit switch. A sensor passed at slew rate is backed off from by half a degree and
	/// come to again at pan rate. When the sensor (HomingAz/HomingAl) is seen at pan rate the axis
	/// stops, its motor count is set to the configured home angle (cfg.PrimHomePosition or
	/// SecHomePosition, degrees) and the state goes back to 0. A second limit or a full turn without the sensor stops the
	/// axis, sets HomeFailed and also puts the state back to 0. The engine issues no motor commands
	/// while a state is above 0.
	/// </summary>
	internal class Homing : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LBPri;
		private System.Windows.Forms.Label LBSec;
		private System.Windows.Forms.Button BTHomeBoth;
		private System.Windows.Forms.Button BTHomePri;
		private System.Windows.Forms.Button BTHomeSec;
		private System.Windows.Forms.Button BTStop;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set when a homing run fails; the LX200 "h?" query reports and clears it.
		/// </summary>
		internal static bool HomeFailed = false;

		private const double SlowDegrees = 5.0;
		private TelControl TelCon;
		private Config cfg;
		// Per axis, 0 = primary (Az/RA), 1 = secondary (Alt/Dec).
		private bool[] Searching = new bool[2];
		private bool[] Reversed = new bool[2];
		// 0 searching, 1 backing off a sensor passed at slew rate, 2 coming back to it.
		private int[] Stage = new int[2];
		private double[] SensorTicks = new double[2];
		private int[] Dir = new int[2];
		private double[] StartTicks = new double[2];
		private double[] Speed = new double[2];
		private string[] Status = { "Idle", "Idle" };

		internal Homing(TelControl t, Config c)
		{
			TelCon = t;
			cfg = c;
			InitializeComponent();
			if (TelCon.AllRed)
			{
				this.BackColor = Color.Black;
				this.ForeColor = Color.Red;
				foreach (Control ctl in this.Controls)
				{
					ctl.BackColor = Color.Black;
					ctl.ForeColor = Color.Red;
				}
			}
			ShowStatus();
		}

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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.LBPri = new System.Windows.Forms.Label();
			this.LBSec = new System.Windows.Forms.Label();
			this.BTHomeBoth = new System.Windows.Forms.Button();
			this.BTHomePri = new System.Windows.Forms.Button();
			this.BTHomeSec = new System.Windows.Forms.Button();
			this.BTStop = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// LBPri
			// 
			this.LBPri.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LBPri.Location = new System.Drawing.Point(8, 8);
			this.LBPri.Name = "LBPri";
			this.LBPri.Size = new System.Drawing.Size(380, 22);
			this.LBPri.TabIndex = 0;
			this.LBPri.Text = "Primary:";
			// 
			// LBSec
			// 
			this.LBSec.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LBSec.Location = new System.Drawing.Point(8, 34);
			this.LBSec.Name = "LBSec";
			this.LBSec.Size = new System.Drawing.Size(380, 22);
			this.LBSec.TabIndex = 1;
			this.LBSec.Text = "Secondary:";
			// 
			// BTHomeBoth
			// 
			this.BTHomeBoth.Location = new System.Drawing.Point(8, 64);
			this.BTHomeBoth.Name = "BTHomeBoth";
			this.BTHomeBoth.Size = new System.Drawing.Size(88, 28);
			this.BTHomeBoth.TabIndex = 2;
			this.BTHomeBoth.Text = "Home Both";
			this.BTHomeBoth.Click += new System.EventHandler(this.BTHomeBoth_Click);
			// 
			// BTHomePri
			// 
			this.BTHomePri.Location = new System.Drawing.Point(104, 64);
			this.BTHomePri.Name = "BTHomePri";
			this.BTHomePri.Size = new System.Drawing.Size(88, 28);
			this.BTHomePri.TabIndex = 3;
			this.BTHomePri.Text = "Home Pri";
			this.BTHomePri.Click += new System.EventHandler(this.BTHomePri_Click);
			// 
			// BTHomeSec
			// 
			this.BTHomeSec.Location = new System.Drawing.Point(200, 64);
			this.BTHomeSec.Name = "BTHomeSec";
			this.BTHomeSec.Size = new System.Drawing.Size(88, 28);
			this.BTHomeSec.TabIndex = 4;
			this.BTHomeSec.Text = "Home Sec";
			this.BTHomeSec.Click += new System.EventHandler(this.BTHomeSec_Click);
			// 
			// BTStop
			// 
			this.BTStop.Location = new System.Drawing.Point(296, 64);
			this.BTStop.Name = "BTStop";
			this.BTStop.Size = new System.Drawing.Size(88, 28);
			this.BTStop.TabIndex = 5;
			this.BTStop.Text = "Stop";
			this.BTStop.Click += new System.EventHandler(this.BTStop_Click);
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 50;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Homing
			// 
			this.ClientSize = new System.Drawing.Size(396, 102);
			this.Controls.Add(this.BTStop);
			this.Controls.Add(this.BTHomeSec);
			this.Controls.Add(this.BTHomePri);
			this.Controls.Add(this.BTHomeBoth);
			this.Controls.Add(this.LBSec);
			this.Controls.Add(this.LBPri);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Homing";
			this.Text = "Homing";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Homing_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		private void BTHomeBoth_Click(object sender, EventArgs e)
		{
			StartHoming(true, true);
		}

		private void BTHomePri_Click(object sender, EventArgs e)
		{
			StartHoming(true, false);
		}

		private void BTHomeSec_Click(object sender, EventArgs e)
		{
			StartHoming(false, true);
		}

		private void BTStop_Click(object sender, EventArgs e)
		{
			// The timer sees the states at 0 and stops the axes that were searching.
			TelCon.PrimHomeState = TelCon.SecHomeState = 0;
		}

		private void StartHoming(bool pri, bool sec)
		{
			if (TelCon.Parked)
			{
				MyUtils.MyUtil.MessageBoxShow("Can't Find Home when scope Parked!", "Homing", 8);
				return;
			}
			if (pri) TelCon.PrimHomeState = (int)TelControl.HOME.STANDARD_HOMING;
			if (sec) TelCon.SecHomeState = (int)TelControl.HOME.STANDARD_HOMING;
		}

		/// <summary>
		/// The window is only hidden, because the main window keeps it and shows it again; it
		/// really closes when the program shuts down.
		/// </summary>
		private void Homing_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!TelCon.ShutDown)
			{
				e.Cancel = true;
				Hide();
			}
			else timer1.Enabled = false;
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			if (TelCon.ShutDown) return;
			Step(0);
			Step(1);
			ShowStatus();
		}

		private void Step(int ax)
		{
			if (HomeState(ax) <= 0)
			{
				// Cancelled from outside (Stop here or on the main window).
				if (Searching[ax])
				{
					Move(ax, 0, 0);
					Searching[ax] = false;
					Status[ax] = "Stopped";
				}
				return;
			}
			if (TicksPerRev(ax) <= 0)
			{
				Fail(ax, "Failed: no controller configuration");
				return;
			}
			if (!Searching[ax])
			{
				// Homing takes the motors over: tracking and any motion stop first.
				if (!Searching[0] && !Searching[1]) TelCon.StopScopeMotors(25);
				HomeFailed = false;
				Searching[ax] = true;
				Reversed[ax] = false;
				Stage[ax] = 0;
				StartTicks[ax] = Ticks(ax);
				Speed[ax] = 0;
				Dir[ax] = DegsFromHome(ax) > 0 ? -1 : 1;
				Status[ax] = "Searching";
				return;
			}
			if (AtSensor(ax) && Stage[ax] == 0 && Speed[ax] != PanRate(ax))
			{
				Stage[ax] = 1;
				SensorTicks[ax] = Ticks(ax);
				Dir[ax] = -Dir[ax];
				Speed[ax] = 0;
			}
			else if (Stage[ax] == 1 && (Ticks(ax) - SensorTicks[ax]) * Dir[ax] > TicksPerRev(ax) / 720)
			{
				Stage[ax] = 2;
				Dir[ax] = -Dir[ax];
				Speed[ax] = 0;
			}
			else if (AtSensor(ax) && Stage[ax] != 1)
			{
				Move(ax, 0, 0);
				double home = HomeDegrees(ax) / 360.0 * TicksPerRev(ax);
				if (ax == 0) TelCon.scSetNewAzMotLoc(home, false, 60);
				else TelCon.SetNewAlMotLoc(home, false, 60);
				Searching[ax] = false;
				SetHomeState(ax, 0);
				Status[ax] = "Home found";
				return;
			}
			if (AtLimit(ax))
			{
				if (Reversed[ax])
				{
					Fail(ax, "Failed: limits on both sides, no home sensor");
					return;
				}
				Reversed[ax] = true;
				Dir[ax] = -Dir[ax];
				StartTicks[ax] = Ticks(ax);
				Speed[ax] = 0;
				TelCon.scSetToAutoIfNecessary();
			}
			else if (Math.Abs(Ticks(ax) - StartTicks[ax]) > TicksPerRev(ax))
			{
				Fail(ax, "Failed: no home sensor in a full turn");
				return;
			}
			double spd = Math.Abs(DegsFromHome(ax)) > SlowDegrees && Stage[ax] == 0 ? SlewRate(ax) : PanRate(ax);
			if (spd != Speed[ax])
			{
				Speed[ax] = spd;
				Move(ax, Ticks(ax) + Dir[ax] * MyUtils.CNST.FarFarAway, spd);
			}
		}

		private void Fail(int ax, string why)
		{
			Move(ax, 0, 0);
			HomeFailed = true;
			Searching[ax] = false;
			SetHomeState(ax, 0);
			Status[ax] = why;
		}

		/// <summary>
		/// Signed angle from the home angle to where the motor count puts the axis, -180..180.
		/// </summary>
		private double DegsFromHome(int ax)
		{
			double d = (Ticks(ax) / TicksPerRev(ax) * 360.0 - HomeDegrees(ax)) % 360.0;
			if (d > 180.0) d -= 360.0;
			if (d < -180.0) d += 360.0;
			return d;
		}

		private void ShowStatus()
		{
			LBPri.Text = "Primary: " + AxisText(0);
			LBSec.Text = "Secondary: " + AxisText(1);
		}

		private string AxisText(int ax)
		{
			string s = Status[ax];
			if (Searching[ax]) s += (Dir[ax] > 0 ? " (+)" : " (-)");
			if (TicksPerRev(ax) > 0) s += ", " + Math.Round(DegsFromHome(ax), 2).ToString() + " deg from home";
			if (AtSensor(ax)) s += ", at sensor";
			return s;
		}

		private void Move(int ax, double target, double speed)
		{
			if (ax == 0) TelCon.scMoveAzMotLoc(target, speed, 0, 60);
			else TelCon.scMoveAlMotLoc(target, speed, 0);
		}

		private int HomeState(int ax) { return ax == 0 ? TelCon.PrimHomeState : TelCon.SecHomeState; }
		private void SetHomeState(int ax, int v) { if (ax == 0) TelCon.PrimHomeState = v; else TelCon.SecHomeState = v; }
		private double Ticks(int ax) { return ax == 0 ? TelCon.scAzMotEncLoc : TelCon.scAlMotEncLoc; }
		private double TicksPerRev(int ax) { return ax == 0 ? TelCon.AzMotorTicksPerRev : TelCon.AlMotorTicksPerRev; }
		private double SlewRate(int ax) { return ax == 0 ? TelCon.AzSlewRate : TelCon.AlSlewRate; }
		private double PanRate(int ax) { return ax == 0 ? TelCon.AzPanRate : TelCon.AlPanRate; }
		private bool AtSensor(int ax) { return ax == 0 ? TelCon.HomingAz : TelCon.HomingAl; }
		private double HomeDegrees(int ax) { return ax == 0 ? cfg.PrimHomePosition : cfg.SecHomePosition; }

		private bool AtLimit(int ax)
		{
			if (ax == 0) return Dir[ax] > 0 ? TelCon.LimitPlusAz : TelCon.LimitMinusAz;
			return Dir[ax] > 0 ? TelCon.LimitPlusAl : TelCon.LimitMinusAl;
		}
	}
}
