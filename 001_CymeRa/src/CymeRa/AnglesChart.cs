/*
 * Shows a telescope mount's motor-encoder and scope-encoder angles for both axes, and plots the
 * difference between them in arcseconds as a scrolling strip chart. An outside caller drives the
 * form through ACTimer. Each call reads positions from the shared Tak object, stores one RA
 * difference and one Dec difference in 440-slot ring buffers, and redraws the chart into a fresh
 * bitmap. While recording is on, it also appends rows to a CSV file. Buttons copy one encoder's
 * angle onto the other after a confirmation, or change a ticks-per-revolution value while keeping
 * the current angle. The chart's min/max range only ever widens inside ACTimer; the two reset
 * buttons recentre it at ±1 arcsecond around the newest sample.
 */
namespace Cymera
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Timers;
	public class AnglesChart : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox SecMtrAng;
		private System.Windows.Forms.TextBox PriMotAng;
		private System.Windows.Forms.Button SecScp2Mtr;
		private System.Windows.Forms.Button PriScp2Mtr;
		private System.Windows.Forms.Button SecMtr2Scp;
		private System.Windows.Forms.Button PriMtr2Scp;
		private System.Windows.Forms.TextBox PriScpAng;
		private System.Windows.Forms.TextBox SecScpAng;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.Button BTRAMotTicksChg;
		private System.Windows.Forms.Button BTDecMotTicksChg;
		private System.Windows.Forms.Button BTDecEncTicksChg;
		private System.Windows.Forms.Button BTRAEncTicksChg;
		private System.Windows.Forms.Label labelDeltaRA;
		private System.Windows.Forms.Label labelDeltaDec;

		private System.Windows.Forms.Panel panelDeltaChart;
		private System.Windows.Forms.Button buttonResetGraph;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Source of every encoder location and ticks-per-revolution value read here, and target of
		/// every new location or tick count set by the buttons.
		/// </summary>
		private Ixrerel.Taki Tak=null;
		private ConfigCntrl.Config cfg=null;
		private System.Windows.Forms.Button buttonStartRecord;
		private System.Windows.Forms.TextBox textBoxNotes;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label labelGraphRaMax;
		private System.Windows.Forms.Label labelGraphRaMin;

		private System.Windows.Forms.Label labelGraphDecMin;
		private System.Windows.Forms.Label labelGraphDecMax;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label labelFileName;
		private System.Windows.Forms.ToolTip TT1 = new ToolTip();

		private System.Windows.Forms.CheckBox checkBoxPlotRateRa;

		private bool FocRot  = false;
		/// <summary>
		/// Set for the length of an ACTimer call so that a call arriving while one is still running
		/// returns at once instead of redrawing twice.
		/// </summary>
		private bool InTimer = false;
		// these items relate to the strip chart data for trace

        DateTime lastTimeSampled = DateTime.Now;
        double globalLastTimeRaSampled = 0.0;

		/// <summary>
		/// One slot per pixel column of the 440-wide bitmap; deltaCountRa indexes the newest
		/// sample, and the slot after it holds the oldest.
		/// </summary>
		double[] deltaArrayRa		= new double[440];		// the difference between pri motor and scanner encoders - RA

		int deltaCountRa = 0;
		double globalDeltaRaLast = 0;


        double[] deltaArrayDec = new double[440];		// the difference between sec motor and scanner encoders - Dec

		double deltaDecLast=0;
		int deltaCountDec = 0;
		/// <summary>
		/// Replaced by a new bitmap on every ACTimer call; the previous one is disposed once the
		/// panel has taken the new one.
		/// </summary>
		System.Drawing.Bitmap chart = new System.Drawing.Bitmap(440, 220, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
		/// <summary>
		/// Pixels kept empty above and below the plot, so on the 220-high panel the samples span
		/// rows 10 to 210.
		/// </summary>
		int chartBorder		= 10;
		/// <summary>
		/// The ±1 arcsecond starting range is only widened by ACTimer; the reset methods are the
		/// only place it is narrowed.
		/// </summary>
		double maxDeltaRaArcsec = 1.0;
		double minDeltaRaArcsec = -1.0;
		double maxDeltaDecArcsec = 1.0;
		double minDeltaDecArcsec = -1.0;
		private bool boolRecording = false;
		private string fileNameRecording = "test.csv";
		private DateTime dateTimeStart = DateTime.Now;
		private bool boolSubtractSlope = false;
		private double valueWhenSamplingStarted = 0.0;
		private int counterSinceSamplingStarted = 0;

		internal AnglesChart(Ixrerel.Taki TTak, ConfigCntrl.Config c)
		{
			Tak = TTak;
			cfg=c;
			// FocRot becomes true when either bit 16 or bit 32 of the configuration option bits is
			// set.
			if((cfg.OptionBits & 32)!=0 || (cfg.OptionBits & 16) != 0)FocRot = true;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent() {
			this.SecMtrAng = new System.Windows.Forms.TextBox();
			this.PriMotAng = new System.Windows.Forms.TextBox();
			this.SecScp2Mtr = new System.Windows.Forms.Button();
			this.PriScp2Mtr = new System.Windows.Forms.Button();
			this.SecMtr2Scp = new System.Windows.Forms.Button();
			this.PriMtr2Scp = new System.Windows.Forms.Button();
			this.PriScpAng = new System.Windows.Forms.TextBox();
			this.SecScpAng = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.BTRAMotTicksChg = new System.Windows.Forms.Button();
			this.BTDecMotTicksChg = new System.Windows.Forms.Button();
			this.BTDecEncTicksChg = new System.Windows.Forms.Button();
			this.BTRAEncTicksChg = new System.Windows.Forms.Button();
			this.labelDeltaRA = new System.Windows.Forms.Label();
			this.labelDeltaDec = new System.Windows.Forms.Label();
			this.panelDeltaChart = new System.Windows.Forms.Panel();
			this.buttonResetGraph = new System.Windows.Forms.Button();
			this.labelGraphRaMax = new System.Windows.Forms.Label();
			this.labelGraphRaMin = new System.Windows.Forms.Label();
			this.buttonStartRecord = new System.Windows.Forms.Button();
			this.textBoxNotes = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.labelGraphDecMin = new System.Windows.Forms.Label();
			this.labelGraphDecMax = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.labelFileName = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBoxPlotRateRa = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// SecMtrAng
			// 
			this.SecMtrAng.BackColor = System.Drawing.Color.Black;
			this.SecMtrAng.ForeColor = System.Drawing.Color.Magenta;
			this.SecMtrAng.Location = new System.Drawing.Point(424, 8);
			this.SecMtrAng.Name = "SecMtrAng";
			this.SecMtrAng.Size = new System.Drawing.Size(254, 20);
			this.SecMtrAng.TabIndex = 16;
			this.SecMtrAng.Text = "SecMotorAngle";
			// 
			// PriMotAng
			// 
			this.PriMotAng.BackColor = System.Drawing.Color.Black;
			this.PriMotAng.ForeColor = System.Drawing.Color.Yellow;
			this.PriMotAng.Location = new System.Drawing.Point(84, 8);
			this.PriMotAng.Name = "PriMotAng";
			this.PriMotAng.Size = new System.Drawing.Size(247, 20);
			this.PriMotAng.TabIndex = 15;
			this.PriMotAng.Text = "PriMotorAngle";
			// 
			// SecScp2Mtr
			// 
			this.SecScp2Mtr.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.SecScp2Mtr.ForeColor = System.Drawing.Color.White;
			this.SecScp2Mtr.Location = new System.Drawing.Point(424, 32);
			this.SecScp2Mtr.Name = "SecScp2Mtr";
			this.SecScp2Mtr.Size = new System.Drawing.Size(256, 20);
			this.SecScp2Mtr.TabIndex = 13;
			this.SecScp2Mtr.Text = "Set Motor Location to Scope Encoder Location";
			this.SecScp2Mtr.UseVisualStyleBackColor = false;
			this.SecScp2Mtr.Click += new System.EventHandler(this.SecScp2Mtr_Click);
			// 
			// PriScp2Mtr
			// 
			this.PriScp2Mtr.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.PriScp2Mtr.ForeColor = System.Drawing.Color.White;
			this.PriScp2Mtr.Location = new System.Drawing.Point(84, 30);
			this.PriScp2Mtr.Name = "PriScp2Mtr";
			this.PriScp2Mtr.Size = new System.Drawing.Size(248, 21);
			this.PriScp2Mtr.TabIndex = 12;
			this.PriScp2Mtr.Text = "Set Motor Location to Scope Encoder Location";
			this.PriScp2Mtr.UseVisualStyleBackColor = false;
			this.PriScp2Mtr.Click += new System.EventHandler(this.PriScp2Mtr_Click);
			// 
			// SecMtr2Scp
			// 
			this.SecMtr2Scp.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.SecMtr2Scp.ForeColor = System.Drawing.Color.White;
			this.SecMtr2Scp.Location = new System.Drawing.Point(424, 56);
			this.SecMtr2Scp.Name = "SecMtr2Scp";
			this.SecMtr2Scp.Size = new System.Drawing.Size(256, 21);
			this.SecMtr2Scp.TabIndex = 11;
			this.SecMtr2Scp.Text = "Set Scope Encoder Location to Motor Location";
			this.SecMtr2Scp.UseVisualStyleBackColor = false;
			this.SecMtr2Scp.Click += new System.EventHandler(this.SecMtr2Scp_Click);
			// 
			// PriMtr2Scp
			// 
			this.PriMtr2Scp.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.PriMtr2Scp.ForeColor = System.Drawing.Color.White;
			this.PriMtr2Scp.Location = new System.Drawing.Point(84, 56);
			this.PriMtr2Scp.Name = "PriMtr2Scp";
			this.PriMtr2Scp.Size = new System.Drawing.Size(248, 21);
			this.PriMtr2Scp.TabIndex = 10;
			this.PriMtr2Scp.Text = "Set Scope Encoder Location to Motor Location";
			this.PriMtr2Scp.UseVisualStyleBackColor = false;
			this.PriMtr2Scp.Click += new System.EventHandler(this.PriMtr2Scp_Click);
			// 
			// PriScpAng
			// 
			this.PriScpAng.BackColor = System.Drawing.Color.Black;
			this.PriScpAng.ForeColor = System.Drawing.Color.Yellow;
			this.PriScpAng.Location = new System.Drawing.Point(84, 80);
			this.PriScpAng.Name = "PriScpAng";
			this.PriScpAng.Size = new System.Drawing.Size(248, 20);
			this.PriScpAng.TabIndex = 9;
			this.PriScpAng.Text = "PriScpAng";
			// 
			// SecScpAng
			// 
			this.SecScpAng.BackColor = System.Drawing.Color.Black;
			this.SecScpAng.ForeColor = System.Drawing.Color.Magenta;
			this.SecScpAng.Location = new System.Drawing.Point(424, 80);
			this.SecScpAng.Name = "SecScpAng";
			this.SecScpAng.Size = new System.Drawing.Size(254, 20);
			this.SecScpAng.TabIndex = 14;
			this.SecScpAng.Text = "SecScpAng";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Black;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.Yellow;
			this.label1.Location = new System.Drawing.Point(18, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 24);
			this.label1.TabIndex = 18;
			this.label1.Text = "RA";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Black;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.Magenta;
			this.label2.Location = new System.Drawing.Point(342, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(74, 24);
			this.label2.TabIndex = 19;
			this.label2.Text = "Dec";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BTRAMotTicksChg
			// 
			this.BTRAMotTicksChg.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.BTRAMotTicksChg.ForeColor = System.Drawing.Color.White;
			this.BTRAMotTicksChg.Location = new System.Drawing.Point(6, 364);
			this.BTRAMotTicksChg.Name = "BTRAMotTicksChg";
			this.BTRAMotTicksChg.Size = new System.Drawing.Size(136, 21);
			this.BTRAMotTicksChg.TabIndex = 112;
			this.BTRAMotTicksChg.Text = "RA MOTOR ENCODER";
			this.BTRAMotTicksChg.UseVisualStyleBackColor = false;
			this.BTRAMotTicksChg.Click += new System.EventHandler(this.BTRAMotTicksChg_Click);
			// 
			// BTDecMotTicksChg
			// 
			this.BTDecMotTicksChg.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.BTDecMotTicksChg.ForeColor = System.Drawing.Color.White;
			this.BTDecMotTicksChg.Location = new System.Drawing.Point(154, 364);
			this.BTDecMotTicksChg.Name = "BTDecMotTicksChg";
			this.BTDecMotTicksChg.Size = new System.Drawing.Size(148, 21);
			this.BTDecMotTicksChg.TabIndex = 113;
			this.BTDecMotTicksChg.Text = "DEC MOTOR ENCODER";
			this.BTDecMotTicksChg.UseVisualStyleBackColor = false;
			this.BTDecMotTicksChg.Click += new System.EventHandler(this.BTDecMotTicksChg_Click);
			// 
			// BTDecEncTicksChg
			// 
			this.BTDecEncTicksChg.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.BTDecEncTicksChg.ForeColor = System.Drawing.Color.White;
			this.BTDecEncTicksChg.Location = new System.Drawing.Point(154, 392);
			this.BTDecEncTicksChg.Name = "BTDecEncTicksChg";
			this.BTDecEncTicksChg.Size = new System.Drawing.Size(146, 21);
			this.BTDecEncTicksChg.TabIndex = 114;
			this.BTDecEncTicksChg.Text = "DEC AXIS ENCOER";
			this.BTDecEncTicksChg.UseVisualStyleBackColor = false;
			this.BTDecEncTicksChg.Click += new System.EventHandler(this.BTDecEncTicksChg_Click);
			// 
			// BTRAEncTicksChg
			// 
			this.BTRAEncTicksChg.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.BTRAEncTicksChg.ForeColor = System.Drawing.Color.White;
			this.BTRAEncTicksChg.Location = new System.Drawing.Point(6, 392);
			this.BTRAEncTicksChg.Name = "BTRAEncTicksChg";
			this.BTRAEncTicksChg.Size = new System.Drawing.Size(136, 21);
			this.BTRAEncTicksChg.TabIndex = 115;
			this.BTRAEncTicksChg.Text = "RA AXIS ENCODER";
			this.BTRAEncTicksChg.UseVisualStyleBackColor = false;
			this.BTRAEncTicksChg.Click += new System.EventHandler(this.BTRAEncTicksChg_Click);
			// 
			// labelDeltaRA
			// 
			this.labelDeltaRA.BackColor = System.Drawing.Color.Black;
			this.labelDeltaRA.ForeColor = System.Drawing.Color.Yellow;
			this.labelDeltaRA.Location = new System.Drawing.Point(18, 196);
			this.labelDeltaRA.Name = "labelDeltaRA";
			this.labelDeltaRA.Size = new System.Drawing.Size(86, 16);
			this.labelDeltaRA.TabIndex = 120;
			this.labelDeltaRA.Text = "labelDeltaRA";
			this.labelDeltaRA.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelDeltaDec
			// 
			this.labelDeltaDec.BackColor = System.Drawing.Color.Black;
			this.labelDeltaDec.ForeColor = System.Drawing.Color.Magenta;
			this.labelDeltaDec.Location = new System.Drawing.Point(560, 196);
			this.labelDeltaDec.Name = "labelDeltaDec";
			this.labelDeltaDec.Size = new System.Drawing.Size(84, 16);
			this.labelDeltaDec.TabIndex = 121;
			this.labelDeltaDec.Text = "labelDeltaDec";
			// 
			// panelDeltaChart
			// 
			this.panelDeltaChart.BackColor = System.Drawing.Color.Black;
			this.panelDeltaChart.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.panelDeltaChart.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelDeltaChart.ForeColor = System.Drawing.Color.White;
			this.panelDeltaChart.Location = new System.Drawing.Point(110, 122);
			this.panelDeltaChart.Name = "panelDeltaChart";
			this.panelDeltaChart.Size = new System.Drawing.Size(444, 220);
			this.panelDeltaChart.TabIndex = 123;
			// 
			// buttonResetGraph
			// 
			this.buttonResetGraph.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.buttonResetGraph.ForeColor = System.Drawing.Color.White;
			this.buttonResetGraph.Location = new System.Drawing.Point(4, 157);
			this.buttonResetGraph.Name = "buttonResetGraph";
			this.buttonResetGraph.Size = new System.Drawing.Size(100, 36);
			this.buttonResetGraph.TabIndex = 125;
			this.buttonResetGraph.Text = "Reset RA Range to +/- 1\"";
			this.buttonResetGraph.UseVisualStyleBackColor = false;
			this.buttonResetGraph.Click += new System.EventHandler(this.button1_Click);
			// 
			// labelGraphRaMax
			// 
			this.labelGraphRaMax.BackColor = System.Drawing.Color.Black;
			this.labelGraphRaMax.ForeColor = System.Drawing.Color.Yellow;
			this.labelGraphRaMax.Location = new System.Drawing.Point(4, 126);
			this.labelGraphRaMax.Name = "labelGraphRaMax";
			this.labelGraphRaMax.Size = new System.Drawing.Size(100, 16);
			this.labelGraphRaMax.TabIndex = 131;
			this.labelGraphRaMax.Text = "label6";
			this.labelGraphRaMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelGraphRaMin
			// 
			this.labelGraphRaMin.BackColor = System.Drawing.Color.Black;
			this.labelGraphRaMin.ForeColor = System.Drawing.Color.Yellow;
			this.labelGraphRaMin.Location = new System.Drawing.Point(6, 322);
			this.labelGraphRaMin.Name = "labelGraphRaMin";
			this.labelGraphRaMin.Size = new System.Drawing.Size(100, 16);
			this.labelGraphRaMin.TabIndex = 132;
			this.labelGraphRaMin.Text = "label6";
			this.labelGraphRaMin.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// buttonStartRecord
			// 
			this.buttonStartRecord.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.buttonStartRecord.ForeColor = System.Drawing.Color.White;
			this.buttonStartRecord.Location = new System.Drawing.Point(12, 46);
			this.buttonStartRecord.Name = "buttonStartRecord";
			this.buttonStartRecord.Size = new System.Drawing.Size(80, 22);
			this.buttonStartRecord.TabIndex = 134;
			this.buttonStartRecord.Text = "Start Record";
			this.buttonStartRecord.UseVisualStyleBackColor = false;
			this.buttonStartRecord.Click += new System.EventHandler(this.buttonStartRecord_Click);
			// 
			// textBoxNotes
			// 
			this.textBoxNotes.BackColor = System.Drawing.Color.Black;
			this.textBoxNotes.ForeColor = System.Drawing.Color.White;
			this.textBoxNotes.Location = new System.Drawing.Point(188, 18);
			this.textBoxNotes.Name = "textBoxNotes";
			this.textBoxNotes.Size = new System.Drawing.Size(170, 20);
			this.textBoxNotes.TabIndex = 135;
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Black;
			this.label4.ForeColor = System.Drawing.Color.White;
			this.label4.Location = new System.Drawing.Point(8, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(174, 16);
			this.label4.TabIndex = 136;
			this.label4.Text = "SHORT NOTE FOR FILE TITLE";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelGraphDecMin
			// 
			this.labelGraphDecMin.BackColor = System.Drawing.Color.Black;
			this.labelGraphDecMin.ForeColor = System.Drawing.Color.Magenta;
			this.labelGraphDecMin.Location = new System.Drawing.Point(556, 318);
			this.labelGraphDecMin.Name = "labelGraphDecMin";
			this.labelGraphDecMin.Size = new System.Drawing.Size(114, 16);
			this.labelGraphDecMin.TabIndex = 138;
			this.labelGraphDecMin.Text = "label6";
			// 
			// labelGraphDecMax
			// 
			this.labelGraphDecMax.BackColor = System.Drawing.Color.Black;
			this.labelGraphDecMax.ForeColor = System.Drawing.Color.Magenta;
			this.labelGraphDecMax.Location = new System.Drawing.Point(556, 126);
			this.labelGraphDecMax.Name = "labelGraphDecMax";
			this.labelGraphDecMax.Size = new System.Drawing.Size(110, 16);
			this.labelGraphDecMax.TabIndex = 137;
			this.labelGraphDecMax.Text = "label6";
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(64)), ((System.Byte)(0)), ((System.Byte)(0)));
			this.button1.ForeColor = System.Drawing.Color.White;
			this.button1.Location = new System.Drawing.Point(560, 157);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(112, 36);
			this.button1.TabIndex = 139;
			this.button1.Text = "Reset Dec Range to +/- 1\"";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.button1_Click_1);
			// 
			// labelFileName
			// 
			this.labelFileName.Location = new System.Drawing.Point(96, 44);
			this.labelFileName.Name = "labelFileName";
			this.labelFileName.Size = new System.Drawing.Size(264, 32);
			this.labelFileName.TabIndex = 140;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.labelFileName);
			this.groupBox1.Controls.Add(this.buttonStartRecord);
			this.groupBox1.Controls.Add(this.textBoxNotes);
			this.groupBox1.Location = new System.Drawing.Point(308, 348);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(366, 82);
			this.groupBox1.TabIndex = 141;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Save Data";
			// 
			// checkBoxPlotRateRa
			// 
			this.checkBoxPlotRateRa.Location = new System.Drawing.Point(14, 256);
			this.checkBoxPlotRateRa.Name = "checkBoxPlotRateRa";
			this.checkBoxPlotRateRa.Size = new System.Drawing.Size(82, 24);
			this.checkBoxPlotRateRa.TabIndex = 142;
			this.checkBoxPlotRateRa.Text = "Plot Rate";
			this.checkBoxPlotRateRa.Visible = false;
			this.checkBoxPlotRateRa.CheckedChanged += new System.EventHandler(this.checkBoxPlotRateRa_CheckedChanged);
			// 
			// AnglesChart
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(686, 438);
			this.Controls.Add(this.checkBoxPlotRateRa);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.labelGraphDecMin);
			this.Controls.Add(this.labelGraphDecMax);
			this.Controls.Add(this.SecMtrAng);
			this.Controls.Add(this.PriMotAng);
			this.Controls.Add(this.PriScpAng);
			this.Controls.Add(this.SecScpAng);
			this.Controls.Add(this.labelGraphRaMin);
			this.Controls.Add(this.labelGraphRaMax);
			this.Controls.Add(this.buttonResetGraph);
			this.Controls.Add(this.panelDeltaChart);
			this.Controls.Add(this.labelDeltaDec);
			this.Controls.Add(this.BTRAEncTicksChg);
			this.Controls.Add(this.BTDecEncTicksChg);
			this.Controls.Add(this.BTDecMotTicksChg);
			this.Controls.Add(this.BTRAMotTicksChg);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.SecScp2Mtr);
			this.Controls.Add(this.PriScp2Mtr);
			this.Controls.Add(this.SecMtr2Scp);
			this.Controls.Add(this.PriMtr2Scp);
			this.Controls.Add(this.labelDeltaRA);
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "AnglesChart";
			this.Text = "Angles";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AnglesChart_Closing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		internal void ACTimer()
		{
			// Reentrancy guard: InTimer is cleared only at the end of the method, so an exception
			// thrown before then would leave every later call returning here.
			if(InTimer) return;
			InTimer=true;
			// Ticks divided by ticks per revolution gives a fraction of a turn, and multiplying by
			// 2π turns it into radians for display.
			PriMotAng.Text="RA or Azimuth Motor " + 
				MyUtils.ToStrings.Rads2Degs((double)Tak.scAzMotEncLoc/(double)Tak.AzMotorTicksPerRev*6.28318530718);
			PriScpAng.Text="RA or Azimuth Scope Encoder " + 
				MyUtils.ToStrings.Rads2Degs((double)Tak.scAzScpEncLoc/(double)Tak.AzScopeTicksPerRev*6.28318530718);
			SecMtrAng.Text="Dec or Altitude Motor " + MyUtils.ToStrings.Rads2Degs(Tak.GAlMot);
			SecScpAng.Text="Dec or Altitude Scope Encoder " + MyUtils.ToStrings.Rads2Degs(Tak.GAlScp);

			double RaDif=0;
			double DecDif=0;

			//calculate delta - positive delta means scanner(scope) position is beyond motor position; look east - nod north
			RaDif = (((double)Tak.scAzScpEncLoc /(double)Tak.AzScopeTicksPerRev ) - ((double)Tak.scAzMotEncLoc/(double)Tak.AzMotorTicksPerRev));
			DecDif = (((double)Tak.scAlScpEncLoc /(double)Tak.AlScopeTicksPerRev) - ((double)Tak.scAlMotEncLoc/(double)Tak.AlMotorTicksPerRev) );

			// Fraction of a revolution times 360 degrees times 3600 gives arcseconds: a difference
			// of 0.00001 turn becomes 12.96 arcseconds.
			RaDif = RaDif * 3600.0 * 360.0;
			DecDif = DecDif * 3600.0 *360.0;

			// The index is advanced before the write, so after this step deltaCountRa points at
			// the newest sample; it wraps from 439 back to 0.
			deltaCountRa ++;	
			if (! (deltaCountRa < deltaArrayRa.Length))
				deltaCountRa = 0;

			deltaCountDec ++;
			if (! (deltaCountDec < deltaArrayDec.Length))
				deltaCountDec = 0;

			labelDeltaRA.Text = RaDif.ToString("0.00");
			labelDeltaDec.Text = DecDif.ToString("0.00");

			deltaArrayRa[deltaCountRa] = RaDif;
			// The range only grows to take in new extremes, so one outlier keeps the scale wide
			// until a reset button is pressed.
			if(RaDif>maxDeltaRaArcsec)
				maxDeltaRaArcsec = RaDif;
			if(RaDif<minDeltaRaArcsec)
				minDeltaRaArcsec = RaDif;
			labelGraphRaMax.Text = maxDeltaRaArcsec.ToString("0.00") +"\"";
			labelGraphRaMin.Text = minDeltaRaArcsec.ToString("0.00") +"\"";

			double deltaRangeRa = (maxDeltaRaArcsec - minDeltaRaArcsec);
			deltaArrayDec[deltaCountDec] = DecDif;
			if(DecDif>maxDeltaDecArcsec)
				maxDeltaDecArcsec = DecDif;
			if(DecDif<minDeltaDecArcsec)
				minDeltaDecArcsec = DecDif;
			labelGraphDecMax.Text = maxDeltaDecArcsec.ToString("0.00") +"\"";
			labelGraphDecMin.Text = minDeltaDecArcsec.ToString("0.00") +"\"";

			double deltaRangeDec = (maxDeltaDecArcsec - minDeltaDecArcsec);

			// A new bitmap is built each call, so the chart is always redrawn from the whole
			// buffer rather than scrolled.
			chart = new System.Drawing.Bitmap(440, 220, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			System.Drawing.Graphics gfx = System.Drawing.Graphics.FromImage(chart);
			System.Drawing.Pen aPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 255, 0), 1.0f);
			int RaArrayIndex = 0, DecArrayIndex = 0;
			int DecVertPos = 0;
			int RaVertPos = 0;
			// Starting one past the newest index makes the first pixel column the oldest sample
			// and column 439 the newest.
			int IndexRa = deltaCountRa;
			int IndexDec = deltaCountDec;
			for(int i = 0; i < deltaArrayRa.Length; i++)
			{
				IndexRa ++;	
				if (! (IndexRa < deltaArrayRa.Length))
					IndexRa = 0;

				IndexDec ++;	
				if (! (IndexDec < deltaArrayDec.Length))
					IndexDec = 0;

				// The plot height divided by the range maps arcseconds to pixels, measured down
				// from max. With max 1, min -1 and a 220-pixel panel, a value of 0 gives
				// 200/2*1+10 = 110.
				RaVertPos = System.Convert.ToInt32(((panelDeltaChart.Height - (2*chartBorder) )/deltaRangeRa * (maxDeltaRaArcsec - deltaArrayRa[IndexRa]) ) + chartBorder);
				DecVertPos = System.Convert.ToInt32(((panelDeltaChart.Height - (2*chartBorder)) /deltaRangeDec* (maxDeltaDecArcsec - deltaArrayDec[IndexDec]) ) + chartBorder);

				aPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 255, 0), 1);
				// Points outside the panel are skipped; this happens to older samples after a
				// reset has narrowed the range below them.
				if(RaVertPos>0 && RaVertPos < panelDeltaChart.Height )
					gfx.DrawRectangle(aPen, i, RaVertPos+1, 1, 1);
				aPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 0, 255), 1.0f);
				if(DecVertPos>0 && DecVertPos < panelDeltaChart.Height )
					gfx.DrawRectangle(aPen, i, DecVertPos, 1, 1);
			}

			if(boolRecording)
			{
				// The first recording tick only creates the file with a header line and restarts
				// the elapsed clock; data rows begin on the next call.
				if(!System.IO.File.Exists(fileNameRecording))
				{
					dateTimeStart = DateTime.Now;
					lastTimeSampled = dateTimeStart;
					using (System.IO.StreamWriter sw = System.IO.File.CreateText(fileNameRecording))
					{
						sw.WriteLine("UT Time, ");
					}
				}
				else
				{
					System.IO.StreamWriter sw = null;
					try 
					{
						sw = System.IO.File.AppendText(fileNameRecording);
						TimeSpan rec = System.DateTime.Now - dateTimeStart;

						// This compares the Seconds component of the gap since the last row, not
						// its total length.
						if((DateTime.Now - lastTimeSampled).Seconds >=1)
						{
							lastTimeSampled = DateTime.Now;
							double v = rec.Milliseconds;
							v=v/1000;
							v = v + rec.Hours * 3600 + rec.Minutes*60 + rec.Seconds;
                            // Elapsed time since recording began is written as hh:mm:ss, followed
                            // by the newest RA and Dec differences rounded to two decimals.
                            string hhmmss = rec.Hours.ToString("00") + ":" + rec.Minutes.ToString("00") + ":" + rec.Seconds.ToString("00");
							sw.WriteLine(hhmmss + "," +Math.Round(deltaArrayRa[deltaCountRa],2).ToString("00.00") + ","+Math.Round(deltaArrayDec[deltaCountDec],2).ToString("00.00"));
						}
					}
					catch (System.IO.IOException)
					{
						// The row is skipped when the file cannot be opened or written.
					}
					finally 
					{
						if (sw != null) sw.Dispose();
					}
				}
			}

			// horizontal graph line at upper and lower limits
			aPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(128, 128, 128), 1.0f);
			// Gray lines at y = chartBorder and y = height - chartBorder mark where the current
			// max and min values fall.
			System.Drawing.Point fromPoint = new System.Drawing.Point(0,chartBorder);
			System.Drawing.Point toPoint = new System.Drawing.Point(panelDeltaChart.Width,chartBorder);
			gfx.DrawLine(aPen, fromPoint, toPoint);		// upper
			fromPoint = new System.Drawing.Point(0,panelDeltaChart.Height - chartBorder);
			toPoint = new System.Drawing.Point(panelDeltaChart.Width,panelDeltaChart.Height - chartBorder);
			gfx.DrawLine(aPen, fromPoint, toPoint);		// lower

			// The old background is disposed only after the panel holds the new bitmap, which
			// frees each chart's GDI resources without disposing the image still being shown.
			System.Drawing.Image oldChart = panelDeltaChart.BackgroundImage;
			panelDeltaChart.BackgroundImage = chart;
			if (oldChart != null && oldChart != chart) oldChart.Dispose();
			gfx.Dispose();
			panelDeltaChart.Refresh();
			InTimer=false;
			
		}

		/// <summary>
		/// Copies the RA motor angle onto the RA scope encoder, converting it through radians into
		/// scope ticks once the user confirms.
		/// </summary>
		private void PriMtr2Scp_Click(object sender, System.EventArgs e)
		{
			double theAngle;
			theAngle = (double)Tak.scAzMotEncLoc/(double)Tak.AzMotorTicksPerRev*6.28318530718;
			if (MyUtils.MyUtil.YesNo("New Primary Scope Encoder Angle = "+ MyUtils.ToStrings.Rads2Degs(theAngle),
				"Please Confirm",0 ,Tak.AllRed))
			{
				// The angle is read again after the modal confirmation, so the value set is the
				// motor position when the user confirms, not the one shown in the prompt.
				theAngle = (double)Tak.scAzMotEncLoc/(double)Tak.AzMotorTicksPerRev*6.28318530718;
				// Example: motor at 50000 of 200000 ticks is π/2 radians; with 4096 scope ticks
				// per revolution that becomes 1024 scope ticks.
				double newTicks = (theAngle/6.28318530718)*(double)Tak.AzScopeTicksPerRev;
				Tak.scSetNewAzScpLoc(newTicks,false);
			}
		}

		private void PriScp2Mtr_Click(object sender, System.EventArgs e)
		{
			double theAngle;
			theAngle = (double)Tak.scAzScpEncLoc/(double)Tak.AzScopeTicksPerRev*6.28318530718;
			if (MyUtils.MyUtil.YesNo("New Primary Motor Encoder Angle = "+ MyUtils.ToStrings.Rads2Degs(theAngle),
				"Please Confirm",0 ,Tak.AllRed))
			{
				theAngle = (double)Tak.scAzScpEncLoc/(double)Tak.AzScopeTicksPerRev*6.28318530718;
				double newTicks = (theAngle/6.28318530718)*(double)Tak.AzMotorTicksPerRev;
				Tak.scSetNewAzMotLoc(newTicks,false);
			}
		}

		private void SecMtr2Scp_Click(object sender, System.EventArgs e)
		{
			double theAngle;
			theAngle = (double)Tak.scAlMotEncLoc/(double)Tak.AlMotorTicksPerRev*6.28318530718;
			if (MyUtils.MyUtil.YesNo("New Secondary Scope Encoder Angle = "+ MyUtils.ToStrings.Rads2Degs(theAngle),
				"Please Confirm",0 ,Tak.AllRed))
			{
				theAngle = (double)Tak.scAlMotEncLoc/(double)Tak.AlMotorTicksPerRev*6.28318530718;
				double newTicks = (theAngle/6.28318530718)*(double)Tak.AlScopeTicksPerRev;
				// An angle above π/2 radians (90 degrees) sets scLookingEast; any angle at or
				// below it clears the flag.
				if(theAngle>1.570796326795)Tak.scLookingEast=true; else Tak.scLookingEast=false;
				Tak.scSetNewAlScpLoc(newTicks,false);
			}
		}

		private void SecScp2Mtr_Click(object sender, System.EventArgs e)
		{
			double theAngle;
			theAngle = (double)Tak.scAlScpEncLoc/(double)Tak.AlScopeTicksPerRev*6.28318530718;
			if (MyUtils.MyUtil.YesNo("New Secondary Motor Encoder Angle = "+ MyUtils.ToStrings.Rads2Degs(theAngle),
				"Please Confirm",0 ,Tak.AllRed))
			{
				theAngle = (double)Tak.scAlScpEncLoc/(double)Tak.AlScopeTicksPerRev*6.28318530718;
				double newTicks = (theAngle/6.28318530718)*(double)Tak.AlMotorTicksPerRev;
				if(theAngle>1.570796326795)Tak.scLookingEast=true; else Tak.scLookingEast=false;
				Tak.scSetNewAlMotLoc(newTicks,false);
			}
		}

		/// <summary>
		/// Only clears the flag on Tak; the close itself is not cancelled.
		/// </summary>
		private void AnglesChart_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Tak.AnglesChartWinUp=false;
		}

		/// <summary>
		/// Changes the Dec motor ticks per revolution while keeping the motor's current angle: the
		/// angle is taken with the old count, and the location is then rescaled to the new one.
		/// </summary>
		private void BTDecMotTicksChg_Click(object sender, System.EventArgs e)
		{
			string newVal = MyUtils.MyUtil.GetString(Tak.AlMotorTicksPerRev.ToString(), 
				"Dec/Al Motor Ticks Per Rev",Tak.AllRed);
			// Input shorter than six characters or not numeric is ignored and nothing changes.
			if(newVal.Length > 5 && MyUtils.MyUtil.StringIsNum(newVal))
			{
				double oldAngle = (double)Tak.scAlMotEncLoc/(double)Tak.AlMotorTicksPerRev*6.28318530718;
				Tak.AlMotorTicksPerRev = System.Convert.ToInt32(newVal);
				// Example: location 50000 at 200000 ticks is a quarter turn; with a new count of
				// 400000 the location is set to 100000.
				double newTicks = (oldAngle/6.28318530718)*(double)Tak.AlMotorTicksPerRev;
				Tak.scSetNewAlMotLoc(newTicks,false);
			}
		}

		private void BTDecEncTicksChg_Click(object sender, System.EventArgs e)
		{
			string newVal = MyUtils.MyUtil.GetString(Tak.AlScopeTicksPerRev.ToString(), 
				"Dec/Al Scope Encoder Ticks Per Rev",Tak.AllRed);
			if(newVal.Length > 5 && MyUtils.MyUtil.StringIsNum(newVal))
			{
				double oldAngle = (double)Tak.scAlScpEncLoc/(double)Tak.AlScopeTicksPerRev*6.28318530718;
				Tak.AlScopeTicksPerRev = System.Convert.ToInt32(newVal);
				double newTicks = (oldAngle/6.28318530718)*(double)Tak.AlScopeTicksPerRev;
				Tak.scSetNewAlScpLoc(newTicks,false);
			}
		}

		private void BTRAMotTicksChg_Click(object sender, System.EventArgs e)
		{
			string newVal = MyUtils.MyUtil.GetString(Tak.AzMotorTicksPerRev.ToString(), 
				"RA/Azimuth Motor Ticks Per Rev",Tak.AllRed);
			if(newVal.Length > 5 && MyUtils.MyUtil.StringIsNum(newVal))
			{
				double oldAngle = (double)Tak.scAzMotEncLoc/(double)Tak.AzMotorTicksPerRev*6.28318530718;
				Tak.AzMotorTicksPerRev = System.Convert.ToInt32(newVal);
				double newTicks = (oldAngle/6.28318530718)*(double)Tak.AzMotorTicksPerRev;
				Tak.scSetNewAzMotLoc(newTicks,false);
			}
		}

		private void BTRAEncTicksChg_Click(object sender, System.EventArgs e)
		{
			string newVal = MyUtils.MyUtil.GetString(Tak.AzScopeTicksPerRev.ToString(), 
				"RA/Az Scope Encoder Ticks Per Rev",Tak.AllRed);
			if(newVal.Length > 5 && MyUtils.MyUtil.StringIsNum(newVal))
			{
				double oldAngle = (double)Tak.scAzScpEncLoc/(double)Tak.AzScopeTicksPerRev*6.28318530718;
				Tak.AzScopeTicksPerRev = System.Convert.ToInt32(newVal);
				double newTicks = (oldAngle/6.28318530718)*(double)Tak.AzScopeTicksPerRev;
				Tak.scSetNewAzScpLoc(newTicks,false);
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			resetDeltaArrayRaToCurrentPosition();
		}

		/// <summary>
		/// The button's caption holds the recording state: "Start Record" opens a folder picker,
		/// and any other caption stops recording.
		/// </summary>
		private void buttonStartRecord_Click(object sender, System.EventArgs e)
		{
			if(buttonStartRecord.Text == "Start Record")
			{
				FolderBrowserDialog folderSelect = new FolderBrowserDialog();
				folderSelect.Description = "Select a Folder for Data";
				if(folderSelect.ShowDialog() == DialogResult.OK )
				{
					string noteString = textBoxNotes.Text;
					if(noteString == "")
						noteString = "encoder";
					// The file is named folder\note_date_time.csv, with "/" and ":" replaced so
					// the name is valid; an empty note becomes "encoder".
					labelFileName.Text = folderSelect.SelectedPath + @"\" + noteString + "_" + System.DateTime.Now.ToShortDateString().Replace("/", "-") + "_" +  System.DateTime.Now.ToLongTimeString().Replace(":", "_") + ".csv";
					fileNameRecording = labelFileName.Text;
					buttonStartRecord.BackColor = Color.Red;
					buttonStartRecord.Text = "Stop Record";
					boolRecording = true;
				}
			}
			else
			{
				// Stopping only clears the flag; the file stays on disk, and the next start uses a
				// new name built from the current time.
				boolRecording = false;
				buttonStartRecord.BackColor = Color.DarkGray;
				buttonStartRecord.Text = "Start Record";
			}
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show(Tak.AnglesChartWinUp.ToString());
		}

		private void button1_Click_1(object sender, System.EventArgs e)
		{
			resetDeltaArrayDecToCurrentPosition();
		}

		/// <summary>
		/// Centres the RA range at ±1 arcsecond around the newest sample; ACTimer then widens it
		/// again as new extremes arrive.
		/// </summary>
		private void resetDeltaArrayRaToCurrentPosition()
		{
			double currentPosition  = deltaArrayRa[deltaCountRa];
			maxDeltaRaArcsec = currentPosition + 1.0;
			minDeltaRaArcsec = currentPosition - 1.0;
			labelGraphRaMax.Text = maxDeltaRaArcsec.ToString("0.00") +"\"";
			labelGraphRaMin.Text = minDeltaRaArcsec.ToString("0.00") +"\"";
		}

		private void resetDeltaArrayDecToCurrentPosition()
		{
			double currentPosition  = deltaArrayDec[deltaCountDec];
			maxDeltaDecArcsec = currentPosition + 1.0;
			minDeltaDecArcsec = currentPosition - 1.0;
			labelGraphDecMax.Text = maxDeltaDecArcsec.ToString("0.00") +"\"";
			labelGraphDecMin.Text = minDeltaDecArcsec.ToString("0.00") +"\"";
		}

		/// <summary>
		/// Checking the box resets the RA range to the newest sample and restarts the sample
		/// counter; unchecking does nothing.
		/// </summary>
		private void checkBoxPlotRateRa_CheckedChanged(object sender, System.EventArgs e)
		{
			if(checkBoxPlotRateRa.Checked == true)
			{
				resetDeltaArrayRaToCurrentPosition();
				counterSinceSamplingStarted = 0;
				boolSubtractSlope = true;
			}
		}

	}
}
