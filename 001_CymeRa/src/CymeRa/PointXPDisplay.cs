/*
 * Shows and edits the pointing model held in TelCon.pxpW: which correction terms are enabled,
 * their fitted values, site data, and per-star residuals plotted in PBErrorDisp. Buttons and
 * checkboxes change pxpW and usually set pxpW.Changed. A 500 ms timer sees that flag and refreshes
 * through UpdateAll and CalibrateAndDisplay, which both end in UpdateChanged and a repaint.
 * BlockChecks mutes the checkbox handlers during construction and the first timer ticks, so
 * filling the boxes from the model does not trigger a refit. The plot switches between residual
 * errors and a sky map, and a click on the sky map can start a slew.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MyUtils;
using ConfigCntrl;
using TelControlns;

namespace Cymera
{
	public partial class PointXPDisplay : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.PictureBox PBErrorDisp;
		private TelControlns.TelControl TelCon;
		private System.Windows.Forms.CheckBox CBDecDroopSin;
		private System.Windows.Forms.CheckBox CBDecDroopCos;
		private System.Windows.Forms.CheckBox CBRATransverse;
		private System.Windows.Forms.CheckBox CBDecTransverse;
		private System.Windows.Forms.CheckBox CBDoRAImbal;
		private System.Windows.Forms.CheckBox CBDoDecInBal;
		private System.Windows.Forms.CheckBox CBDoHub;
		private System.Windows.Forms.CheckBox CBDoCone;
		private System.Windows.Forms.Button BTLoad;
		private System.Windows.Forms.Button BTDispCalStars;
		private System.Windows.Forms.TextBox TBLongitude;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.TextBox TBLatitude;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox TBTemperature;
		private System.Windows.Forms.TextBox TBPressure;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.TextBox TBTimeZone;
		private System.Windows.Forms.ComboBox CBMountType;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox TBDaylightSavings;
		private ConfigCntrl.Config cfg;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label LBSensitivity;

		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label LBDroopSin;
		private System.Windows.Forms.Label LBDroopCos;
		private System.Windows.Forms.Label LBRATransverse;
		private System.Windows.Forms.Label LBDecTransverse;
		private System.Windows.Forms.Label LBRAImbalance;
		private System.Windows.Forms.Label LBDecImbalance;
		private System.Windows.Forms.Label LBHub;
		private System.Windows.Forms.Label LBCone;
		private System.Windows.Forms.Label LBNorthError;
		private System.Windows.Forms.Label LBPeakErrSelected;
		private System.Windows.Forms.Label LBRMSErrSelected;
		private System.Windows.Forms.Label LBPeakErrAll;
		private System.Windows.Forms.Label LBRMSErrAll;
		private System.Windows.Forms.Label LBWestError;
		private System.Windows.Forms.Button BTSave;
		private System.Windows.Forms.Button BTHelp;
		private System.Windows.Forms.Label LBOffsetAz;
		private System.Windows.Forms.Label LBOffsetAl;
		private System.Windows.Forms.Button BTOkay;
		private System.Windows.Forms.Button BTCLearTerms;
		private System.Windows.Forms.Button BTWriteToConfig;
		private System.Windows.Forms.Button BTReadFromConfig;
		private System.Windows.Forms.Button BTAll;
		private System.Windows.Forms.Button BTNone;
		private System.Windows.Forms.Label LBAltSin2Phi;
		private System.Windows.Forms.CheckBox CBAltSin2Phi;
		private System.Windows.Forms.Label LBAltCos2Phi;
		private System.Windows.Forms.CheckBox CBAltCos2Phi;
		private System.Windows.Forms.CheckBox CBAltSin3Phi;
		private System.Windows.Forms.Label LBAltCos3Phi;
		private System.Windows.Forms.CheckBox CBAltCos3Phi;
		private System.Windows.Forms.Label LBAltSin3Phi;
		private System.Windows.Forms.Button BTErrorToggle;
		private System.Windows.Forms.Button BTLast;
		private System.Windows.Forms.Button BTFindErrorTerms;
		private System.Windows.Forms.Button BCalcOffsets;
		private System.Windows.Forms.Button BTClearOnlyStars;
		private System.Windows.Forms.Button BTLoadNoTerms;
		private System.Windows.Forms.Label LBEnc1;
		private System.Windows.Forms.Label LBEnc0;
		private System.Windows.Forms.Button BTWriteDataDBug;
		private System.Windows.Forms.Button BTUpdateDisplay;
		private System.Windows.Forms.TextBox TBLSTOffset;
		
		/// <summary>
		/// Term-enable mask saved by the All and None buttons and restored by Last; it stays at 0
		/// until one of those is pressed.
		/// </summary>
		private int LastEnables;
		/// <summary>
		/// Diameter step of the plot rings in pixels: the rings are 70, 140, 210, 280 and 350 px
		/// across. It is declared before LargeCircle because static initializers run in textual
		/// order.
		/// </summary>
		private static float SmallCircle = 70;
		/// <summary>
		/// Diameter of the outermost ring (350 px). MouseUp uses half of it, 175 px, as the pixel
		/// distance that maps to π/2.
		/// </summary>
		private static double LargeCircle = 	SmallCircle*5;
		private System.Windows.Forms.ToolTip TT1 = new ToolTip();
		/// <summary>
		/// While true, every term checkbox handler returns at once. It starts true in the
		/// constructor and is cleared by timer1_Tick.
		/// </summary>
		private bool BlockChecks = false;
		/// <summary>
		/// False plots residual errors in RA/Dec; true plots star and scope positions on a sky map.
		/// It also decides whether mouse clicks do anything.
		/// </summary>
		private bool SkyDots = false;
		/// <summary>
		/// Counts timer ticks so that BlockChecks is lifted only after a delay.
		/// </summary>
		private int tmrCnt = 0;
		
		/// <summary>
		/// cfg and TelCon must be assigned before UpdateAll, which reads TelCon.pxpW. BlockChecks
		/// is raised first so that UpdateCheckBoxes, reached through UpdateAll, does not start a
		/// recalibration.
		/// </summary>
		internal PointXPDisplay(TelControlns.TelControl T,Config c)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			cfg = c;
			TelCon = T;
			BlockChecks = true;
			TT1.SetToolTip(BTLoad,"Loads up a previously saved cal star file.");
			// Newlines stack the letters vertically so the captions fit the narrow side buttons.
			BTNone.Text = "N\nO\nN\nE";
			BTLast.Text = "L\nA\nS\nT";
			BTAll.Text = "A\nL\nL";
			UpdateAll();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.BTNone = new System.Windows.Forms.Button();
			this.BTLast = new System.Windows.Forms.Button();
			this.BTAll = new System.Windows.Forms.Button();
			this.LBAltCos3Phi = new System.Windows.Forms.Label();
			this.CBAltCos3Phi = new System.Windows.Forms.CheckBox();
			this.LBAltSin3Phi = new System.Windows.Forms.Label();
			this.CBAltSin3Phi = new System.Windows.Forms.CheckBox();
			this.LBAltCos2Phi = new System.Windows.Forms.Label();
			this.CBAltCos2Phi = new System.Windows.Forms.CheckBox();
			this.LBAltSin2Phi = new System.Windows.Forms.Label();
			this.CBAltSin2Phi = new System.Windows.Forms.CheckBox();
			this.LBDroopSin = new System.Windows.Forms.Label();
			this.LBDroopCos = new System.Windows.Forms.Label();
			this.LBRATransverse = new System.Windows.Forms.Label();
			this.LBDecTransverse = new System.Windows.Forms.Label();
			this.LBRAImbalance = new System.Windows.Forms.Label();
			this.LBDecImbalance = new System.Windows.Forms.Label();
			this.LBHub = new System.Windows.Forms.Label();
			this.LBCone = new System.Windows.Forms.Label();
			this.CBDecDroopSin = new System.Windows.Forms.CheckBox();
			this.CBDecDroopCos = new System.Windows.Forms.CheckBox();
			this.CBRATransverse = new System.Windows.Forms.CheckBox();
			this.CBDecTransverse = new System.Windows.Forms.CheckBox();
			this.CBDoRAImbal = new System.Windows.Forms.CheckBox();
			this.CBDoDecInBal = new System.Windows.Forms.CheckBox();
			this.CBDoHub = new System.Windows.Forms.CheckBox();
			this.CBDoCone = new System.Windows.Forms.CheckBox();
			this.LBEnc1 = new System.Windows.Forms.Label();
			this.LBEnc0 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.LBWestError = new System.Windows.Forms.Label();
			this.LBNorthError = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.LBPeakErrSelected = new System.Windows.Forms.Label();
			this.LBRMSErrSelected = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.LBPeakErrAll = new System.Windows.Forms.Label();
			this.LBRMSErrAll = new System.Windows.Forms.Label();
			this.PBErrorDisp = new System.Windows.Forms.PictureBox();
			this.LBSensitivity = new System.Windows.Forms.Label();
			this.BTLoad = new System.Windows.Forms.Button();
			this.BTDispCalStars = new System.Windows.Forms.Button();
			this.TBLongitude = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.TBLatitude = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.TBTemperature = new System.Windows.Forms.TextBox();
			this.label19 = new System.Windows.Forms.Label();
			this.TBPressure = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.TBTimeZone = new System.Windows.Forms.TextBox();
			this.label21 = new System.Windows.Forms.Label();
			this.CBMountType = new System.Windows.Forms.ComboBox();
			this.label22 = new System.Windows.Forms.Label();
			this.TBDaylightSavings = new System.Windows.Forms.TextBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.BTSave = new System.Windows.Forms.Button();
			this.BTHelp = new System.Windows.Forms.Button();
			this.LBOffsetAz = new System.Windows.Forms.Label();
			this.LBOffsetAl = new System.Windows.Forms.Label();
			this.BTOkay = new System.Windows.Forms.Button();
			this.BTCLearTerms = new System.Windows.Forms.Button();
			this.BTWriteToConfig = new System.Windows.Forms.Button();
			this.BTReadFromConfig = new System.Windows.Forms.Button();
			this.BTErrorToggle = new System.Windows.Forms.Button();
			this.BTFindErrorTerms = new System.Windows.Forms.Button();
			this.BCalcOffsets = new System.Windows.Forms.Button();
			this.BTClearOnlyStars = new System.Windows.Forms.Button();
			this.BTLoadNoTerms = new System.Windows.Forms.Button();
			this.BTWriteDataDBug = new System.Windows.Forms.Button();
			this.BTUpdateDisplay = new System.Windows.Forms.Button();
			this.TBLSTOffset = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.PBErrorDisp)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.BTNone);
			this.groupBox1.Controls.Add(this.BTLast);
			this.groupBox1.Controls.Add(this.BTAll);
			this.groupBox1.Controls.Add(this.LBAltCos3Phi);
			this.groupBox1.Controls.Add(this.CBAltCos3Phi);
			this.groupBox1.Controls.Add(this.LBAltSin3Phi);
			this.groupBox1.Controls.Add(this.CBAltSin3Phi);
			this.groupBox1.Controls.Add(this.LBAltCos2Phi);
			this.groupBox1.Controls.Add(this.CBAltCos2Phi);
			this.groupBox1.Controls.Add(this.LBAltSin2Phi);
			this.groupBox1.Controls.Add(this.CBAltSin2Phi);
			this.groupBox1.Controls.Add(this.LBDroopSin);
			this.groupBox1.Controls.Add(this.LBDroopCos);
			this.groupBox1.Controls.Add(this.LBRATransverse);
			this.groupBox1.Controls.Add(this.LBDecTransverse);
			this.groupBox1.Controls.Add(this.LBRAImbalance);
			this.groupBox1.Controls.Add(this.LBDecImbalance);
			this.groupBox1.Controls.Add(this.LBHub);
			this.groupBox1.Controls.Add(this.LBCone);
			this.groupBox1.Controls.Add(this.CBDecDroopSin);
			this.groupBox1.Controls.Add(this.CBDecDroopCos);
			this.groupBox1.Controls.Add(this.CBRATransverse);
			this.groupBox1.Controls.Add(this.CBDecTransverse);
			this.groupBox1.Controls.Add(this.CBDoRAImbal);
			this.groupBox1.Controls.Add(this.CBDoDecInBal);
			this.groupBox1.Controls.Add(this.CBDoHub);
			this.groupBox1.Controls.Add(this.CBDoCone);
			this.groupBox1.Controls.Add(this.LBEnc1);
			this.groupBox1.Controls.Add(this.LBEnc0);
			this.groupBox1.Location = new System.Drawing.Point(2, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(214, 328);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Terms to Include in Model";
			// 
			// BTNone
			// 
			this.BTNone.Location = new System.Drawing.Point(184, 18);
			this.BTNone.Name = "BTNone";
			this.BTNone.Size = new System.Drawing.Size(28, 61);
			this.BTNone.TabIndex = 33;
			this.BTNone.Text = "NONE";
			this.BTNone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BTNone.Click += new System.EventHandler(this.BTNone_Click);
			// 
			// BTLast
			// 
			this.BTLast.Location = new System.Drawing.Point(184, 112);
			this.BTLast.Name = "BTLast";
			this.BTLast.Size = new System.Drawing.Size(26, 78);
			this.BTLast.TabIndex = 42;
			this.BTLast.Text = "LAST";
			this.BTLast.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BTLast.Click += new System.EventHandler(this.BTLast_Click);
			// 
			// BTAll
			// 
			this.BTAll.Location = new System.Drawing.Point(184, 202);
			this.BTAll.Name = "BTAll";
			this.BTAll.Size = new System.Drawing.Size(26, 72);
			this.BTAll.TabIndex = 32;
			this.BTAll.Text = "ALL";
			this.BTAll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.BTAll.Click += new System.EventHandler(this.BTAll_Click);
			// 
			// LBAltCos3Phi
			// 
			this.LBAltCos3Phi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBAltCos3Phi.Location = new System.Drawing.Point(114, 243);
			this.LBAltCos3Phi.Name = "LBAltCos3Phi";
			this.LBAltCos3Phi.Size = new System.Drawing.Size(73, 20);
			this.LBAltCos3Phi.TabIndex = 41;
			this.LBAltCos3Phi.Text = "DroopSin";
			this.LBAltCos3Phi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CBAltCos3Phi
			// 
			this.CBAltCos3Phi.Location = new System.Drawing.Point(5, 243);
			this.CBAltCos3Phi.Name = "CBAltCos3Phi";
			this.CBAltCos3Phi.Size = new System.Drawing.Size(113, 20);
			this.CBAltCos3Phi.TabIndex = 40;
			this.CBAltCos3Phi.Text = "Alt Cos(3 Phi)";
			this.CBAltCos3Phi.CheckedChanged += new System.EventHandler(this.CBAltCos3Phi_CheckedChanged);
			// 
			// LBAltSin3Phi
			// 
			this.LBAltSin3Phi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBAltSin3Phi.Location = new System.Drawing.Point(114, 222);
			this.LBAltSin3Phi.Name = "LBAltSin3Phi";
			this.LBAltSin3Phi.Size = new System.Drawing.Size(73, 21);
			this.LBAltSin3Phi.TabIndex = 39;
			this.LBAltSin3Phi.Text = "DroopSin";
			this.LBAltSin3Phi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CBAltSin3Phi
			// 
			this.CBAltSin3Phi.Location = new System.Drawing.Point(5, 222);
			this.CBAltSin3Phi.Name = "CBAltSin3Phi";
			this.CBAltSin3Phi.Size = new System.Drawing.Size(113, 21);
			this.CBAltSin3Phi.TabIndex = 38;
			this.CBAltSin3Phi.Text = "Alt Sin(3 Phi)";
			this.CBAltSin3Phi.CheckedChanged += new System.EventHandler(this.CBAltSin3Phi_CheckedChanged);
			// 
			// LBAltCos2Phi
			// 
			this.LBAltCos2Phi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBAltCos2Phi.Location = new System.Drawing.Point(114, 201);
			this.LBAltCos2Phi.Name = "LBAltCos2Phi";
			this.LBAltCos2Phi.Size = new System.Drawing.Size(73, 21);
			this.LBAltCos2Phi.TabIndex = 37;
			this.LBAltCos2Phi.Text = "DroopSin";
			this.LBAltCos2Phi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CBAltCos2Phi
			// 
			this.CBAltCos2Phi.Location = new System.Drawing.Point(5, 201);
			this.CBAltCos2Phi.Name = "CBAltCos2Phi";
			this.CBAltCos2Phi.Size = new System.Drawing.Size(113, 21);
			this.CBAltCos2Phi.TabIndex = 36;
			this.CBAltCos2Phi.Text = "Alt Cos(2 Phi)";
			this.CBAltCos2Phi.CheckedChanged += new System.EventHandler(this.CBAltCos2Phi_CheckedChanged);
			// 
			// LBAltSin2Phi
			// 
			this.LBAltSin2Phi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBAltSin2Phi.Location = new System.Drawing.Point(114, 180);
			this.LBAltSin2Phi.Name = "LBAltSin2Phi";
			this.LBAltSin2Phi.Size = new System.Drawing.Size(73, 21);
			this.LBAltSin2Phi.TabIndex = 35;
			this.LBAltSin2Phi.Text = "DroopSin";
			this.LBAltSin2Phi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CBAltSin2Phi
			// 
			this.CBAltSin2Phi.Location = new System.Drawing.Point(5, 180);
			this.CBAltSin2Phi.Name = "CBAltSin2Phi";
			this.CBAltSin2Phi.Size = new System.Drawing.Size(113, 21);
			this.CBAltSin2Phi.TabIndex = 34;
			this.CBAltSin2Phi.Text = "Alt Sin(2 Phi)";
			this.CBAltSin2Phi.CheckedChanged += new System.EventHandler(this.CBAltSin2Phi_CheckedChanged);
			// 
			// LBDroopSin
			// 
			this.LBDroopSin.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBDroopSin.Location = new System.Drawing.Point(114, 159);
			this.LBDroopSin.Name = "LBDroopSin";
			this.LBDroopSin.Size = new System.Drawing.Size(73, 21);
			this.LBDroopSin.TabIndex = 15;
			this.LBDroopSin.Text = "DroopSin";
			this.LBDroopSin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LBDroopCos
			// 
			this.LBDroopCos.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBDroopCos.Location = new System.Drawing.Point(114, 140);
			this.LBDroopCos.Name = "LBDroopCos";
			this.LBDroopCos.Size = new System.Drawing.Size(73, 21);
			this.LBDroopCos.TabIndex = 14;
			this.LBDroopCos.Text = "DroopCos";
			this.LBDroopCos.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LBRATransverse
			// 
			this.LBRATransverse.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBRATransverse.Location = new System.Drawing.Point(114, 121);
			this.LBRATransverse.Name = "LBRATransverse";
			this.LBRATransverse.Size = new System.Drawing.Size(73, 21);
			this.LBRATransverse.TabIndex = 13;
			this.LBRATransverse.Text = "LBRATransverse";
			this.LBRATransverse.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LBDecTransverse
			// 
			this.LBDecTransverse.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBDecTransverse.Location = new System.Drawing.Point(114, 102);
			this.LBDecTransverse.Name = "LBDecTransverse";
			this.LBDecTransverse.Size = new System.Drawing.Size(73, 21);
			this.LBDecTransverse.TabIndex = 12;
			this.LBDecTransverse.Text = "DecTransverse";
			this.LBDecTransverse.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LBRAImbalance
			// 
			this.LBRAImbalance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBRAImbalance.Location = new System.Drawing.Point(114, 81);
			this.LBRAImbalance.Name = "LBRAImbalance";
			this.LBRAImbalance.Size = new System.Drawing.Size(73, 21);
			this.LBRAImbalance.TabIndex = 11;
			this.LBRAImbalance.Text = "RAImbalance";
			this.LBRAImbalance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LBDecImbalance
			// 
			this.LBDecImbalance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBDecImbalance.Location = new System.Drawing.Point(114, 61);
			this.LBDecImbalance.Name = "LBDecImbalance";
			this.LBDecImbalance.Size = new System.Drawing.Size(73, 20);
			this.LBDecImbalance.TabIndex = 10;
			this.LBDecImbalance.Text = "DecImbalance";
			this.LBDecImbalance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LBHub
			// 
			this.LBHub.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBHub.Location = new System.Drawing.Point(114, 40);
			this.LBHub.Name = "LBHub";
			this.LBHub.Size = new System.Drawing.Size(73, 21);
			this.LBHub.TabIndex = 9;
			this.LBHub.Text = "Hub";
			this.LBHub.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LBCone
			// 
			this.LBCone.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBCone.Location = new System.Drawing.Point(114, 19);
			this.LBCone.Name = "LBCone";
			this.LBCone.Size = new System.Drawing.Size(73, 21);
			this.LBCone.TabIndex = 8;
			this.LBCone.Text = "Cone";
			this.LBCone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CBDecDroopSin
			// 
			this.CBDecDroopSin.Location = new System.Drawing.Point(5, 159);
			this.CBDecDroopSin.Name = "CBDecDroopSin";
			this.CBDecDroopSin.Size = new System.Drawing.Size(113, 21);
			this.CBDecDroopSin.TabIndex = 7;
			this.CBDecDroopSin.Text = "Dec Droop [sin]";
			this.CBDecDroopSin.CheckedChanged += new System.EventHandler(this.CBDecDroopSin_CheckedChanged);
			// 
			// CBDecDroopCos
			// 
			this.CBDecDroopCos.Location = new System.Drawing.Point(5, 139);
			this.CBDecDroopCos.Name = "CBDecDroopCos";
			this.CBDecDroopCos.Size = new System.Drawing.Size(113, 20);
			this.CBDecDroopCos.TabIndex = 6;
			this.CBDecDroopCos.Text = "Dec Droop [cos]";
			this.CBDecDroopCos.CheckedChanged += new System.EventHandler(this.CBDecDroopCos_CheckedChanged);
			// 
			// CBRATransverse
			// 
			this.CBRATransverse.Location = new System.Drawing.Point(5, 121);
			this.CBRATransverse.Name = "CBRATransverse";
			this.CBRATransverse.Size = new System.Drawing.Size(115, 21);
			this.CBRATransverse.TabIndex = 5;
			this.CBRATransverse.Text = "RA Transverse";
			this.CBRATransverse.CheckedChanged += new System.EventHandler(this.CBRATransverse_CheckedChanged);
			// 
			// CBDecTransverse
			// 
			this.CBDecTransverse.Location = new System.Drawing.Point(5, 102);
			this.CBDecTransverse.Name = "CBDecTransverse";
			this.CBDecTransverse.Size = new System.Drawing.Size(113, 21);
			this.CBDecTransverse.TabIndex = 4;
			this.CBDecTransverse.Text = "Dec Transverse";
			this.CBDecTransverse.CheckedChanged += new System.EventHandler(this.CBDecTransverse_CheckedChanged);
			// 
			// CBDoRAImbal
			// 
			this.CBDoRAImbal.Location = new System.Drawing.Point(5, 81);
			this.CBDoRAImbal.Name = "CBDoRAImbal";
			this.CBDoRAImbal.Size = new System.Drawing.Size(113, 21);
			this.CBDoRAImbal.TabIndex = 3;
			this.CBDoRAImbal.Text = "RA Imbalance";
			this.CBDoRAImbal.CheckedChanged += new System.EventHandler(this.CBDoRAImbal_CheckedChanged);
			// 
			// CBDoDecInBal
			// 
			this.CBDoDecInBal.Location = new System.Drawing.Point(5, 61);
			this.CBDoDecInBal.Name = "CBDoDecInBal";
			this.CBDoDecInBal.Size = new System.Drawing.Size(113, 20);
			this.CBDoDecInBal.TabIndex = 2;
			this.CBDoDecInBal.Text = "Dec Imbalance";
			this.CBDoDecInBal.CheckedChanged += new System.EventHandler(this.CBDoDecInBal_CheckedChanged);
			// 
			// CBDoHub
			// 
			this.CBDoHub.Location = new System.Drawing.Point(5, 40);
			this.CBDoHub.Name = "CBDoHub";
			this.CBDoHub.Size = new System.Drawing.Size(113, 21);
			this.CBDoHub.TabIndex = 1;
			this.CBDoHub.Text = "Hub (Z1)";
			this.CBDoHub.CheckedChanged += new System.EventHandler(this.CBDoHub_CheckedChanged);
			// 
			// CBDoCone
			// 
			this.CBDoCone.Location = new System.Drawing.Point(5, 19);
			this.CBDoCone.Name = "CBDoCone";
			this.CBDoCone.Size = new System.Drawing.Size(113, 21);
			this.CBDoCone.TabIndex = 0;
			this.CBDoCone.Text = "Cone (Z2)";
			this.CBDoCone.CheckedChanged += new System.EventHandler(this.CBDoCone_CheckedChanged);
			// 
			// LBEnc1
			// 
			this.LBEnc1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBEnc1.Location = new System.Drawing.Point(10, 298);
			this.LBEnc1.Name = "LBEnc1";
			this.LBEnc1.Size = new System.Drawing.Size(196, 17);
			this.LBEnc1.TabIndex = 38;
			this.LBEnc1.Text = "RMSErrAll";
			// 
			// LBEnc0
			// 
			this.LBEnc0.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBEnc0.Location = new System.Drawing.Point(10, 278);
			this.LBEnc0.Name = "LBEnc0";
			this.LBEnc0.Size = new System.Drawing.Size(196, 18);
			this.LBEnc0.TabIndex = 37;
			this.LBEnc0.Text = "RMSErrAll";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.LBWestError);
			this.groupBox2.Controls.Add(this.LBNorthError);
			this.groupBox2.Location = new System.Drawing.Point(0, 434);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(187, 64);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Polar Axis Alignment Error";
			// 
			// LBWestError
			// 
			this.LBWestError.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBWestError.Location = new System.Drawing.Point(12, 40);
			this.LBWestError.Name = "LBWestError";
			this.LBWestError.Size = new System.Drawing.Size(155, 19);
			this.LBWestError.TabIndex = 1;
			this.LBWestError.Text = "WestErr";
			// 
			// LBNorthError
			// 
			this.LBNorthError.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBNorthError.Location = new System.Drawing.Point(12, 21);
			this.LBNorthError.Name = "LBNorthError";
			this.LBNorthError.Size = new System.Drawing.Size(155, 17);
			this.LBNorthError.TabIndex = 0;
			this.LBNorthError.Text = "NorthError";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.LBPeakErrSelected);
			this.groupBox3.Controls.Add(this.LBRMSErrSelected);
			this.groupBox3.Location = new System.Drawing.Point(210, 436);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(202, 64);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Pointing Error (x stars in model)";
			// 
			// LBPeakErrSelected
			// 
			this.LBPeakErrSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBPeakErrSelected.Location = new System.Drawing.Point(8, 40);
			this.LBPeakErrSelected.Name = "LBPeakErrSelected";
			this.LBPeakErrSelected.Size = new System.Drawing.Size(159, 19);
			this.LBPeakErrSelected.TabIndex = 1;
			this.LBPeakErrSelected.Text = "PeakErrSelected";
			// 
			// LBRMSErrSelected
			// 
			this.LBRMSErrSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBRMSErrSelected.Location = new System.Drawing.Point(8, 21);
			this.LBRMSErrSelected.Name = "LBRMSErrSelected";
			this.LBRMSErrSelected.Size = new System.Drawing.Size(159, 17);
			this.LBRMSErrSelected.TabIndex = 0;
			this.LBRMSErrSelected.Text = "RMSErrSelected";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.LBPeakErrAll);
			this.groupBox4.Controls.Add(this.LBRMSErrAll);
			this.groupBox4.Location = new System.Drawing.Point(427, 434);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(197, 62);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Pointing Error (all x stars)";
			// 
			// LBPeakErrAll
			// 
			this.LBPeakErrAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBPeakErrAll.Location = new System.Drawing.Point(8, 40);
			this.LBPeakErrAll.Name = "LBPeakErrAll";
			this.LBPeakErrAll.Size = new System.Drawing.Size(159, 17);
			this.LBPeakErrAll.TabIndex = 1;
			this.LBPeakErrAll.Text = "PeakErrAll";
			// 
			// LBRMSErrAll
			// 
			this.LBRMSErrAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBRMSErrAll.Location = new System.Drawing.Point(8, 21);
			this.LBRMSErrAll.Name = "LBRMSErrAll";
			this.LBRMSErrAll.Size = new System.Drawing.Size(159, 17);
			this.LBRMSErrAll.TabIndex = 0;
			this.LBRMSErrAll.Text = "RMSErrAll";
			// 
			// PBErrorDisp
			// 
			this.PBErrorDisp.BackColor = System.Drawing.SystemColors.ControlText;
			this.PBErrorDisp.Location = new System.Drawing.Point(217, 42);
			this.PBErrorDisp.Name = "PBErrorDisp";
			this.PBErrorDisp.Size = new System.Drawing.Size(332, 332);
			this.PBErrorDisp.TabIndex = 4;
			this.PBErrorDisp.TabStop = false;
			this.PBErrorDisp.Paint += new System.Windows.Forms.PaintEventHandler(this.PBErrorDisp_Paint);
			this.PBErrorDisp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PBErrorDisp_MouseUp);
			// 
			// LBSensitivity
			// 
			this.LBSensitivity.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LBSensitivity.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBSensitivity.Location = new System.Drawing.Point(216, 6);
			this.LBSensitivity.Name = "LBSensitivity";
			this.LBSensitivity.Size = new System.Drawing.Size(164, 29);
			this.LBSensitivity.TabIndex = 5;
			this.LBSensitivity.Text = "Model Sensitivity: ";
			this.LBSensitivity.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BTLoad
			// 
			this.BTLoad.Location = new System.Drawing.Point(214, 388);
			this.BTLoad.Name = "BTLoad";
			this.BTLoad.Size = new System.Drawing.Size(166, 20);
			this.BTLoad.TabIndex = 6;
			this.BTLoad.Text = "Load CalStar File (with terms)";
			this.BTLoad.Click += new System.EventHandler(this.BTLoad_Click);
			// 
			// BTDispCalStars
			// 
			this.BTDispCalStars.Location = new System.Drawing.Point(392, 388);
			this.BTDispCalStars.Name = "BTDispCalStars";
			this.BTDispCalStars.Size = new System.Drawing.Size(106, 20);
			this.BTDispCalStars.TabIndex = 7;
			this.BTDispCalStars.Text = "Display Cal Stars";
			this.BTDispCalStars.Click += new System.EventHandler(this.BTDispCalStars_Click);
			// 
			// TBLongitude
			// 
			this.TBLongitude.AcceptsReturn = true;
			this.TBLongitude.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
			this.TBLongitude.Location = new System.Drawing.Point(555, 83);
			this.TBLongitude.Multiline = true;
			this.TBLongitude.Name = "TBLongitude";
			this.TBLongitude.Size = new System.Drawing.Size(70, 19);
			this.TBLongitude.TabIndex = 8;
			this.TBLongitude.Text = "Longitude";
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(555, 69);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(70, 12);
			this.label16.TabIndex = 9;
			this.label16.Text = "Longitude:";
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(555, 113);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(70, 12);
			this.label17.TabIndex = 11;
			this.label17.Text = "Latitude:";
			// 
			// TBLatitude
			// 
			this.TBLatitude.AcceptsReturn = true;
			this.TBLatitude.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
			this.TBLatitude.Location = new System.Drawing.Point(555, 127);
			this.TBLatitude.Multiline = true;
			this.TBLatitude.Name = "TBLatitude";
			this.TBLatitude.Size = new System.Drawing.Size(70, 19);
			this.TBLatitude.TabIndex = 10;
			this.TBLatitude.Text = "Latitude";
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(555, 201);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(70, 12);
			this.label18.TabIndex = 15;
			this.label18.Text = "Temp (Deg\'s C)";
			// 
			// TBTemperature
			// 
			this.TBTemperature.AcceptsReturn = true;
			this.TBTemperature.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
			this.TBTemperature.Location = new System.Drawing.Point(555, 215);
			this.TBTemperature.Multiline = true;
			this.TBTemperature.Name = "TBTemperature";
			this.TBTemperature.Size = new System.Drawing.Size(70, 19);
			this.TBTemperature.TabIndex = 14;
			this.TBTemperature.Text = "Temp";
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(555, 158);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(70, 12);
			this.label19.TabIndex = 13;
			this.label19.Text = "Baro Pressure";
			// 
			// TBPressure
			// 
			this.TBPressure.AcceptsReturn = true;
			this.TBPressure.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
			this.TBPressure.Location = new System.Drawing.Point(555, 172);
			this.TBPressure.Multiline = true;
			this.TBPressure.Name = "TBPressure";
			this.TBPressure.Size = new System.Drawing.Size(70, 19);
			this.TBPressure.TabIndex = 12;
			this.TBPressure.Text = "Pressure";
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(555, 291);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(70, 12);
			this.label20.TabIndex = 19;
			this.label20.Text = "Time Zone";
			// 
			// TBTimeZone
			// 
			this.TBTimeZone.AcceptsReturn = true;
			this.TBTimeZone.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
			this.TBTimeZone.Location = new System.Drawing.Point(555, 303);
			this.TBTimeZone.Multiline = true;
			this.TBTimeZone.Name = "TBTimeZone";
			this.TBTimeZone.Size = new System.Drawing.Size(70, 19);
			this.TBTimeZone.TabIndex = 18;
			this.TBTimeZone.Text = "Time Zone";
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(555, 248);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(70, 12);
			this.label21.TabIndex = 17;
			this.label21.Text = "Mount type";
			// 
			// CBMountType
			// 
			this.CBMountType.Items.AddRange(new object[] {
															 "Alt/Az",
															 "Equatorial",
															 "GEM",
															 "Alt-Alt"});
			this.CBMountType.Location = new System.Drawing.Point(553, 262);
			this.CBMountType.Name = "CBMountType";
			this.CBMountType.Size = new System.Drawing.Size(79, 21);
			this.CBMountType.TabIndex = 20;
			this.CBMountType.Text = "comboBox1";
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(555, 331);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(78, 12);
			this.label22.TabIndex = 22;
			this.label22.Text = "Daylight Saves";
			// 
			// TBDaylightSavings
			// 
			this.TBDaylightSavings.AcceptsReturn = true;
			this.TBDaylightSavings.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
			this.TBDaylightSavings.Location = new System.Drawing.Point(555, 343);
			this.TBDaylightSavings.Multiline = true;
			this.TBDaylightSavings.Name = "TBDaylightSavings";
			this.TBDaylightSavings.Size = new System.Drawing.Size(70, 19);
			this.TBDaylightSavings.TabIndex = 21;
			this.TBDaylightSavings.Text = "DaylightSavings";
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// BTSave
			// 
			this.BTSave.Location = new System.Drawing.Point(392, 413);
			this.BTSave.Name = "BTSave";
			this.BTSave.Size = new System.Drawing.Size(106, 19);
			this.BTSave.TabIndex = 25;
			this.BTSave.Text = "Save CalStar File";
			this.BTSave.Click += new System.EventHandler(this.BTSave_Click);
			// 
			// BTHelp
			// 
			this.BTHelp.Location = new System.Drawing.Point(515, 504);
			this.BTHelp.Name = "BTHelp";
			this.BTHelp.Size = new System.Drawing.Size(103, 25);
			this.BTHelp.TabIndex = 26;
			this.BTHelp.Text = "Help Me";
			this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
			// 
			// LBOffsetAz
			// 
			this.LBOffsetAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBOffsetAz.Location = new System.Drawing.Point(386, 3);
			this.LBOffsetAz.Name = "LBOffsetAz";
			this.LBOffsetAz.Size = new System.Drawing.Size(242, 18);
			this.LBOffsetAz.TabIndex = 2;
			this.LBOffsetAz.Text = "RMSErrAll";
			// 
			// LBOffsetAl
			// 
			this.LBOffsetAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.LBOffsetAl.Location = new System.Drawing.Point(386, 23);
			this.LBOffsetAl.Name = "LBOffsetAl";
			this.LBOffsetAl.Size = new System.Drawing.Size(242, 17);
			this.LBOffsetAl.TabIndex = 27;
			this.LBOffsetAl.Text = "RMSErrAll";
			// 
			// BTOkay
			// 
			this.BTOkay.Location = new System.Drawing.Point(276, 504);
			this.BTOkay.Name = "BTOkay";
			this.BTOkay.Size = new System.Drawing.Size(236, 25);
			this.BTOkay.TabIndex = 28;
			this.BTOkay.Text = "Okay";
			this.BTOkay.Click += new System.EventHandler(this.BTOkay_Click);
			// 
			// BTCLearTerms
			// 
			this.BTCLearTerms.Location = new System.Drawing.Point(5, 360);
			this.BTCLearTerms.Name = "BTCLearTerms";
			this.BTCLearTerms.Size = new System.Drawing.Size(167, 20);
			this.BTCLearTerms.TabIndex = 28;
			this.BTCLearTerms.Text = "Clear Terms And Cal Stars";
			this.BTCLearTerms.Click += new System.EventHandler(this.BTCLearTerms_Click);
			// 
			// BTWriteToConfig
			// 
			this.BTWriteToConfig.Location = new System.Drawing.Point(97, 336);
			this.BTWriteToConfig.Name = "BTWriteToConfig";
			this.BTWriteToConfig.Size = new System.Drawing.Size(75, 19);
			this.BTWriteToConfig.TabIndex = 31;
			this.BTWriteToConfig.Text = "Write Config";
			this.BTWriteToConfig.Click += new System.EventHandler(this.BTWriteToConfig_Click_1);
			// 
			// BTReadFromConfig
			// 
			this.BTReadFromConfig.Location = new System.Drawing.Point(5, 336);
			this.BTReadFromConfig.Name = "BTReadFromConfig";
			this.BTReadFromConfig.Size = new System.Drawing.Size(75, 19);
			this.BTReadFromConfig.TabIndex = 30;
			this.BTReadFromConfig.Text = "Read Config";
			this.BTReadFromConfig.Click += new System.EventHandler(this.BTReadFromConfig_Click_1);
			// 
			// BTErrorToggle
			// 
			this.BTErrorToggle.Location = new System.Drawing.Point(506, 388);
			this.BTErrorToggle.Name = "BTErrorToggle";
			this.BTErrorToggle.Size = new System.Drawing.Size(106, 20);
			this.BTErrorToggle.TabIndex = 32;
			this.BTErrorToggle.Text = "Errors (Toggle)";
			this.BTErrorToggle.Click += new System.EventHandler(this.BTErrorToggle_Click);
			// 
			// BTFindErrorTerms
			// 
			this.BTFindErrorTerms.Location = new System.Drawing.Point(4, 504);
			this.BTFindErrorTerms.Name = "BTFindErrorTerms";
			this.BTFindErrorTerms.Size = new System.Drawing.Size(106, 24);
			this.BTFindErrorTerms.TabIndex = 33;
			this.BTFindErrorTerms.Text = "Calculate Terms";
			this.BTFindErrorTerms.Click += new System.EventHandler(this.BTFindErrorTerms_Click);
			// 
			// BCalcOffsets
			// 
			this.BCalcOffsets.Location = new System.Drawing.Point(120, 504);
			this.BCalcOffsets.Name = "BCalcOffsets";
			this.BCalcOffsets.Size = new System.Drawing.Size(148, 24);
			this.BCalcOffsets.TabIndex = 34;
			this.BCalcOffsets.Text = "Calculate Offsets Only";
			this.BCalcOffsets.Click += new System.EventHandler(this.BCalcOffsets_Click);
			// 
			// BTClearOnlyStars
			// 
			this.BTClearOnlyStars.Location = new System.Drawing.Point(6, 386);
			this.BTClearOnlyStars.Name = "BTClearOnlyStars";
			this.BTClearOnlyStars.Size = new System.Drawing.Size(167, 20);
			this.BTClearOnlyStars.TabIndex = 35;
			this.BTClearOnlyStars.Text = "Clear Stars, Leave Terms";
			this.BTClearOnlyStars.Click += new System.EventHandler(this.BTClearOnlyStars_Click);
			// 
			// BTLoadNoTerms
			// 
			this.BTLoadNoTerms.Location = new System.Drawing.Point(214, 412);
			this.BTLoadNoTerms.Name = "BTLoadNoTerms";
			this.BTLoadNoTerms.Size = new System.Drawing.Size(166, 20);
			this.BTLoadNoTerms.TabIndex = 36;
			this.BTLoadNoTerms.Text = "Load CalStar File (No Terms)";
			this.BTLoadNoTerms.Click += new System.EventHandler(this.BTLoadNoTerms_Click);
			// 
			// BTWriteDataDBug
			// 
			this.BTWriteDataDBug.Location = new System.Drawing.Point(506, 410);
			this.BTWriteDataDBug.Name = "BTWriteDataDBug";
			this.BTWriteDataDBug.Size = new System.Drawing.Size(106, 20);
			this.BTWriteDataDBug.TabIndex = 37;
			this.BTWriteDataDBug.Text = "WriteData(debug)";
			this.BTWriteDataDBug.Click += new System.EventHandler(this.BTWriteDataDBug_Click);
			// 
			// BTUpdateDisplay
			// 
			this.BTUpdateDisplay.Location = new System.Drawing.Point(30, 409);
			this.BTUpdateDisplay.Name = "BTUpdateDisplay";
			this.BTUpdateDisplay.Size = new System.Drawing.Size(106, 23);
			this.BTUpdateDisplay.TabIndex = 38;
			this.BTUpdateDisplay.Text = "Update Display";
			this.BTUpdateDisplay.Click += new System.EventHandler(this.BTUpdateDisplay_Click);
			// 
			// TBLSTOffset
			// 
			this.TBLSTOffset.AcceptsReturn = true;
			this.TBLSTOffset.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
			this.TBLSTOffset.Location = new System.Drawing.Point(553, 45);
			this.TBLSTOffset.Multiline = true;
			this.TBLSTOffset.Name = "TBLSTOffset";
			this.TBLSTOffset.Size = new System.Drawing.Size(70, 19);
			this.TBLSTOffset.TabIndex = 39;
			this.TBLSTOffset.Text = "LSTOffset";
			this.TBLSTOffset.Visible = false;
			this.TBLSTOffset.TextChanged += new System.EventHandler(this.TBLSTOffset_TextChanged);
			this.TBLSTOffset.Leave += new System.EventHandler(this.TBLSTOffset_Leave);
			// 
			// PointXPDisplay
			// 
			this.ClientSize = new System.Drawing.Size(754, 611);
			this.Controls.Add(this.TBLSTOffset);
			this.Controls.Add(this.BTUpdateDisplay);
			this.Controls.Add(this.BTWriteDataDBug);
			this.Controls.Add(this.BTLoadNoTerms);
			this.Controls.Add(this.BTClearOnlyStars);
			this.Controls.Add(this.BCalcOffsets);
			this.Controls.Add(this.BTFindErrorTerms);
			this.Controls.Add(this.BTErrorToggle);
			this.Controls.Add(this.BTOkay);
			this.Controls.Add(this.LBOffsetAl);
			this.Controls.Add(this.BTHelp);
			this.Controls.Add(this.BTSave);
			this.Controls.Add(this.TBDaylightSavings);
			this.Controls.Add(this.TBTimeZone);
			this.Controls.Add(this.TBTemperature);
			this.Controls.Add(this.TBPressure);
			this.Controls.Add(this.TBLatitude);
			this.Controls.Add(this.TBLongitude);
			this.Controls.Add(this.label22);
			this.Controls.Add(this.CBMountType);
			this.Controls.Add(this.label20);
			this.Controls.Add(this.label21);
			this.Controls.Add(this.label18);
			this.Controls.Add(this.label19);
			this.Controls.Add(this.label17);
			this.Controls.Add(this.label16);
			this.Controls.Add(this.BTDispCalStars);
			this.Controls.Add(this.BTLoad);
			this.Controls.Add(this.LBSensitivity);
			this.Controls.Add(this.PBErrorDisp);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.LBOffsetAz);
			this.Controls.Add(this.BTCLearTerms);
			this.Controls.Add(this.BTReadFromConfig);
			this.Controls.Add(this.BTWriteToConfig);
			this.Name = "PointXPDisplay";
			this.Text = "PointXP By John Doe (Incorporated by permisson)";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PointXPDisplay_Closing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.PBErrorDisp)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Paints the rings, the axes, the labels and one dot per calibration star. A scale is
		/// chosen so that the largest selected-star error fits inside the outer ring.
		/// </summary>
		private void PBErrorDisp_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			double maxerr;
			
			maxerr = TelCon.pxpW.PointXP.MaxErrorAllRad * 57.29577951308 *60;
			// MaxErrorRad is converted from radians to arcminutes (×57.2958 degrees per radian,
			// ×60), and this value drives the scale.
			maxerr = TelCon.pxpW.PointXP.MaxErrorRad * 57.29577951308 *60;
			double radsPerPix;
			double arc;
			// arc is the smallest value on the 2-5-10 ladder that is not below maxerr, capped at
			// 20000. For example, maxerr 37 gives arc 50, and maxerr 0 gives arc 2.
			if (maxerr>10000)
				arc = 20000;
			else if (maxerr>5000)
				arc = 10000;
			else if (maxerr>2000)
				arc = 5000;
			else if (maxerr>1000)
				arc = 2000;
			else if (maxerr>500)
				arc = 1000;
			else if (maxerr>200)
				arc = 500;
			else if (maxerr>100)
				arc = 200;
			else if (maxerr>50)
				arc = 100;
			else if (maxerr>20)
				arc = 50;
			else if (maxerr>10)
				arc = 20;
			else if (maxerr>5)
				arc = 10;
			else if (maxerr>2)
				arc = 5;
			else
				arc = 2;
			// 2.5 × 70 = 175 px, the radius of the 350 px outer ring. An error equal to arc
			// therefore lands on the outer ring.
			double fsPix = SmallCircle*2.5;

			Pen p = new Pen(Color.Red,1);
			Pen p2 = new Pen(Color.DarkRed,1);
			float w = SmallCircle;
			float h = SmallCircle;
			float x;
			// Each ring's bounding box is centred by taking half its size off the box centre.
			float y = PBErrorDisp.Height/2f - h/2;

			x = PBErrorDisp.Width/2f - w/2;
			e.Graphics.DrawEllipse(p2,x,y,w,h);

			w = SmallCircle*2;
			h = SmallCircle*2;
			y = PBErrorDisp.Height/2f - h/2;
			x = PBErrorDisp.Width/2f - w/2;
			e.Graphics.DrawEllipse(p2,x,y,w,h);

			w = SmallCircle*3;
			h = SmallCircle*3;
			y = PBErrorDisp.Height/2f - h/2;
			x = PBErrorDisp.Width/2f - w/2;
			e.Graphics.DrawEllipse(p2,x,y,w,h);

			w = SmallCircle*4;
			h = SmallCircle*4;
			y = PBErrorDisp.Height/2f - h/2;
			x = PBErrorDisp.Width/2f - w/2;
			e.Graphics.DrawEllipse(p2,x,y,w,h);

			w = SmallCircle*5;
			h = SmallCircle*5;
			y = PBErrorDisp.Height/2f - h/2;
			x = PBErrorDisp.Width/2f - w/2;
			e.Graphics.DrawEllipse(p2,x,y,w,h);

			// The axis lines stop 10 px short of the picture box edges.
			float l = 10;
			x = PBErrorDisp.Width/2f;
			y = PBErrorDisp.Height - l;
			e.Graphics.DrawLine(p,x,l,x,y);
			
			x = PBErrorDisp.Width - l;
			y = PBErrorDisp.Height/2f;
			e.Graphics.DrawLine(p,l,y,x,y);

			Font f = new Font("Arial", 10);
			SolidBrush b = new SolidBrush(Color.Red);
			y = PBErrorDisp.Height/2f - 16;
			x = PBErrorDisp.Width/2f + 2;
			if (SkyDots)
			{
				e.Graphics.DrawString("West",this.Font,b,l,y);
				e.Graphics.DrawString("North",this.Font,b,x,l+2);
			}
			else
			{
				e.Graphics.DrawString("RA",this.Font, b, l, y);
				e.Graphics.DrawString("Dec",this.Font, b, x, l+2);
				// Labels the four inner rings, whose radii are 35, 70, 105 and 140 px, with arc/5
				// × (i+1) arcminutes. With arc 50 the labels read 10', 20', 30', 40'.
				for (int i = 0;i<4;i++)
				{
					x = PBErrorDisp.Width/2f;
					y = PBErrorDisp.Height/2f - 16;
					x = x + (i+1)*SmallCircle/2 +3;
					string s = (arc / 5 * (i+1)).ToString();
					s = s + "'";
					e.Graphics.DrawString(s, this.Font, b, x, y);
				}
			}
			Color c = new Color();
			for(int i = 0;i<TelCon.pxpW.PointXP.NumCalStars;i++)
			{
				if (SkyDots)
				{
					if (TelCon.pxpW.CalStar[i].Used)
						c = Color.LightYellow;
					else
						c = Color.DarkMagenta;
					// Hour angle is the LST mark minus RA, wrapped into [0, 2π) when it comes out
					// negative.
					double Lha = TelCon.pxpW.CalStar[i].LSTmark - TelCon.pxpW.CalStar[i].RA;
					if (Lha < 0)
						Lha = Lha + MathE.TwoPI;
					double Ldec = TelCon.pxpW.CalStar[i].Dec;
					Coordinates Scope = new TelControlns.Coordinates();

					TelCon.Altaz2Radec(Ldec,Lha,TelCon.pxpW.PointXP.Latitude,Scope);
					// Polar projection: the distance from the centre is π/2 minus DecAlt and the
					// direction comes from HrAz. A DecAlt of 0 puts the star π/2 out, which is 175
					// px after scaling.
					Ldec = (float)Math.Cos(Scope.HrAz)*(MathE.HalfPI - Scope.DecAlt);
					Lha = (float)Math.Sin(Scope.HrAz)*(MathE.HalfPI - Scope.DecAlt);

                    // Dividing by −π/2 and multiplying by fsPix maps π/2 onto the outer ring. The
                    // negative sign flips both screen axes.
                    y = (float)(fsPix * (float)Ldec / -(float)MathE.HalfPI) + PBErrorDisp.Height / 2f;
                    x = (float)(fsPix * (float)Lha / -(float)MathE.HalfPI) + PBErrorDisp.Width / 2f;
                    MakeDot(e, x-1, y-1, c);
                }
				else
				{
					if (TelCon.pxpW.CalStar[i].Used)
						c = Color.LightGreen;
					else
						c = Color.DarkMagenta;
					// Residuals are converted to arcminutes and scaled by fsPix/arc. With arc 50,
					// a 25' RA error sits 87.5 px right of centre. Screen y grows downward.
					x = (float)(TelCon.pxpW.CalStar[i].RAErrRad * 57.29577951308*60);
					x = (float)fsPix*x/(float)arc + PBErrorDisp.Width/2f;
					y = (float)(TelCon.pxpW.CalStar[i].DecErrRad * 57.29577951308*60);
					y = (float)fsPix*y/(float)arc + PBErrorDisp.Height/2f;
					MakeDot(e,x-1,y-1,c);
				}
			}
			if (SkyDots)
			{
				// The scope marker is drawn last so it sits on top of the star dots.
				PutScopePositionOn(fsPix,e);
			}
		}

		/// <summary>
		/// Places the current scope azimuth and altitude with the same projection as the sky-mode
		/// stars, using −ScopeAz for the sine component. It draws a 5×5 circle.
		/// </summary>
		private void PutScopePositionOn(double fsPix,PaintEventArgs e)
		{
			Color c;
			c = new Color();
			c = Color.LightGreen;
			float x,y;
			double az,alt;
			az = (float)Math.Cos(TelCon.ScopeAz)*(MathE.HalfPI - TelCon.ScopeAl);
			alt = (float)Math.Sin(-TelCon.ScopeAz)*(MathE.HalfPI - TelCon.ScopeAl);

			y = (float)(fsPix * (float)az / -(float)MathE.HalfPI) + PBErrorDisp.Height / 2f;
			x = (float)(fsPix * (float)alt / -(float)MathE.HalfPI) + PBErrorDisp.Width / 2f;
			Pen p = new Pen(c,1);
			e.Graphics.DrawEllipse(p,x-3,y,5,5);
		}

		/// <summary>
		/// A 3 px wide pen drawn along a 3 px line gives a small square dot at (x, y).
		/// </summary>
		private void MakeDot(System.Windows.Forms.PaintEventArgs e , float x,float y, Color c)
		{
			Pen p3 = new Pen(c,3);
			e.Graphics.DrawLine(p3,x,y,x+3,y);
		}
		
		
		/// <summary>
		/// Loads a PXP file with its terms. Two values are read from the file and compared with
		/// cfg.AlignmentMode, where 0 matches alt/az, 2 matches GEM, and 1 matches the case where
		/// neither flag is set. This follows the CBMountType index order.
		/// </summary>
		private void BTLoad_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog LoadFileDialog1 = new OpenFileDialog();
			LoadFileDialog1.InitialDirectory = CNST.DataPath;
			LoadFileDialog1.Title = "Load a PXP File Previously Saved:";
			LoadFileDialog1.Filter = "Load PXP files (*.PXP*)|*.PXP*";
			LoadFileDialog1.RestoreDirectory = true ;
			if (LoadFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				double IsAltAz = MyUtil.GetNextValueFromFile(LoadFileDialog1.FileName,"IsAltAz",1);
				double IsGEM = MyUtil.GetNextValueFromFile(LoadFileDialog1.FileName,"IsAltAz",2);
				if (((IsGEM == 1 && cfg.AlignmentMode != 2) || (IsAltAz == 1 && cfg.AlignmentMode != 0) 
					|| (IsAltAz < 1 && IsGEM < 1 && cfg.AlignmentMode != 1)))
				{
					
					// On a mismatch the user may still load. After loading, the motors are stopped
					// and ScopeInitialized and Tracking are cleared, because the model is for
					// another mount type.
					if (MyUtil.YesNo("Different type of Scope than Configured....  Ok to proceed?","Wrong Scope Type...."
								,0,TelCon.AllRed,false))
					{
						TelCon.StarLoadedWithoutCalculations = false;  
						// The order matters: ReadPXP fills the stars, Calibrate fits the terms,
						// CalibrateAndDisplay recomputes star errors, UpdateAll refreshes the site
						// fields, and only then is TelCon re-initialized.
						TelCon.pxpW.ReadPXP(LoadFileDialog1.FileName,true);
						TelCon.pxpW.Calibrate();
						TelCon.pxpW.Changed = true;
						CalibrateAndDisplay();
						UpdateAll();
						TelCon.Initialize();
						TelCon.StopScopeMotors(22);
						if (TelCon.Logging && TelCon.Tracking)
							MyUtil.AddDebugLine("Tracking Off 'cuz WrongScope Configured in PXP");
						TelCon.ScopeInitialized = TelCon.Tracking = false;
					}
					else
						return;
				}
				else
				{
					TelCon.StarLoadedWithoutCalculations = false; 
					TelCon.pxpW.ReadPXP(LoadFileDialog1.FileName,true);
					TelCon.pxpW.Calibrate();
					TelCon.pxpW.Changed = true;
					CalibrateAndDisplay();
					UpdateAll();
					TelCon.Initialize();
				}
			}
		}

		private void BTDispCalStars_Click(object sender, System.EventArgs e)
		{
			// The star list opens as a non-modal window, so this form refreshes right away instead
			// of waiting for it to close.
			TBDisplayCalStars x = new TBDisplayCalStars(this.TelCon,cfg);
			x.Show();
			CalibrateAndDisplay();
			UpdateAll();
		}

		/// <summary>
		/// Copies site data from pxpW.PointXP into the text boxes and the mount combo, then
		/// refreshes everything else through UpdateChanged.
		/// </summary>
		private void UpdateAll()
		{
			double lg = TelCon.pxpW.PointXP.Longitude;

			// Longitude is shown with the opposite sign to the stored value.
			lg = 0 - lg;
			TBLongitude.Text = ToStrings.Rads2Degs(lg,0);
			TBLatitude.Text = ToStrings.Rads2Degs(TelCon.pxpW.PointXP.Latitude,0);
			TBPressure.Text = TelCon.pxpW.PointXP.Pressure.ToString();
			TBTemperature.Text = TelCon.pxpW.PointXP.Temperature.ToString();
			TBTimeZone.Text = TelCon.pxpW.PointXP.TimeZone.ToString();
			TBDaylightSavings.Text = TelCon.pxpW.PointXP.DST.ToString();
			// The checks run in order, so IsAltAz wins if several flags are set. Index 1
			// (Equatorial) is used when no flag is set.
			int x = 1;
			if (TelCon.pxpW.PointXP.IsAltAz)
				x = 0;
			else if (TelCon.pxpW.PointXP.IsGEM)
				x = 2;
			else if (TelCon.pxpW.PointXP.IsAltAlt)
				x = 3;
			CBMountType.SelectedIndex = x;
			UpdateChanged();
		}

		/// <summary>
		/// Star errors are recomputed only when stars exist. The labels and the plot are refreshed
		/// either way.
		/// </summary>
		private void CalibrateAndDisplay()
		{
			if (TelCon.pxpW.PointXP.NumCalStars > 0)
			{
				TelCon.pxpW.CalStarErrors();
			}
			UpdateChanged();
		}

		/// <summary>
		/// Setting Checked raises CheckedChanged only when the value changes. Those handlers are
		/// ignored while BlockChecks is set. Note the pairings: the Dec imbalance box maps to
		/// EnableDecDroop and the RA imbalance box to EnableRADroop.
		/// </summary>
		private void UpdateCheckBoxes()
		{
			CBDoCone.Checked = TelCon.pxpW.PointXP.EnableCone;
			CBDoHub.Checked = TelCon.pxpW.PointXP.EnableHub;
			CBDoDecInBal.Checked = TelCon.pxpW.PointXP.EnableDecDroop;
			CBDoRAImbal.Checked = TelCon.pxpW.PointXP.EnableRADroop;
			CBDecTransverse.Checked = TelCon.pxpW.PointXP.EnableDec1;
			CBRATransverse.Checked = TelCon.pxpW.PointXP.EnableRA1;
			CBDecDroopCos.Checked = TelCon.pxpW.PointXP.EnableDDCP;
			CBDecDroopSin.Checked = TelCon.pxpW.PointXP.EnableDDSP;
			CBAltSin2Phi.Checked = TelCon.pxpW.PointXP.EnableAltSin2;
			CBAltCos2Phi.Checked = TelCon.pxpW.PointXP.EnableAltCos2;
			CBAltSin3Phi.Checked = TelCon.pxpW.PointXP.EnableAltSin3;
			CBAltCos3Phi.Checked = TelCon.pxpW.PointXP.EnableAltCos3;
		}
		
		private void UpdateChanged()
		{
			// Counts the stars marked Used so both error groups can show their star counts.
			int used = 0;
			for (int i = 0;i<TelCon.pxpW.PointXP.NumCalStars;i++)
				if (TelCon.pxpW.CalStar[i].Used)used++;
			groupBox3.Text = "Pointing Error (" + used.ToString() + " Stars in model)";
			groupBox4.Text = "Pointing Error (All " + TelCon.pxpW.PointXP.NumCalStars.ToString() + " Stars)";
			// The all-stars group is hidden when every star is in the model.
			if (used == TelCon.pxpW.PointXP.NumCalStars)
				groupBox4.Visible = false;
			else
				groupBox4.Visible = true;
			
			LBEnc0.Text = "AltEnc0=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.AltEnc0,0);
			LBEnc1.Text = "AzEnc0=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.AzEnc0,0);

			// MountErrors indices 0–3 appear in the two offset labels. Indices 4–15 go to the
			// per-term labels below, not in array order: 4 is cone, 7 is hub, 5 is Dec imbalance,
			// 6 is RA imbalance.
			LBOffsetAz.Text = "Term[0]=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[0],0);
			LBOffsetAz.Text = LBOffsetAz.Text + " Term[1]=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[1],0);
			LBOffsetAl.Text = "Term[2]=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[2],0);
			LBOffsetAl.Text = LBOffsetAl.Text + " Term[3]=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[3],0);
			
			// Colours the sensitivity label by Instability: above 300 is orange-red, above 90 is
			// yellow, otherwise green. For example, 120 shows yellow.
			if (TelCon.pxpW.PointXP.Instability > 300)
			{
				LBSensitivity.BackColor = Color.OrangeRed;
			}
			else if (TelCon.pxpW.PointXP.Instability > 90)
			{
				LBSensitivity.BackColor = Color.Yellow;
			}
			else 
			{
				LBSensitivity.BackColor = Color.Green;
			}
			LBSensitivity.Text = "Model Sensitivity " + 
				Math.Round(TelCon.pxpW.PointXP.Instability,1).ToString();
			// Runs after BlockChecks is lifted as well. Any box whose state differs from the model
			// then fires its handler, which refits through DoChecked.
			UpdateCheckBoxes();
			LBCone.Text = ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[4],0);
			LBHub.Text = ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[7],0);
			LBDecImbalance.Text = 
				ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[5],0);
			LBRAImbalance.Text = 
				ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[6],0);
			LBDecTransverse.Text = 
				ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[8],0);
			LBRATransverse.Text = 
				ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[9],0);
			LBDroopCos.Text = 
				ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[10],0);
			LBDroopSin.Text = 
				ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[11],0);
			LBAltSin2Phi.Text = 
				ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[12],0);
			LBAltCos2Phi.Text = 
				ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[13],0);
			LBAltSin3Phi.Text = 
				ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[14],0);
			LBAltCos3Phi.Text = 
				ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[15],0);

			string sn;
			// The sign picks the direction word and the magnitude is shown. ErrorNorth −0.01 rad
			// is shown as "Move Down" followed by 0.01 rad in degrees.
			if (TelCon.pxpW.PointXP.ErrorNorth >= 0)
				sn = "Move Up " + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.ErrorNorth,0);
			else
				sn = "Move Down " + ToStrings.Rads2Degs(Math.Abs(TelCon.pxpW.PointXP.ErrorNorth),0);

			string sw;
			if (TelCon.pxpW.PointXP.ErrorWest >= 0)
				sw = "Move Right " + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.ErrorWest,0);
			else
				sw = "Move Left " + ToStrings.Rads2Degs(Math.Abs(TelCon.pxpW.PointXP.ErrorWest),0);
				
			LBNorthError.Text = sn;
			LBWestError.Text = sw;
			if (TelCon.pxpW.PointXP.IsAltAz)
				groupBox2.Text = "Zenith Axis Alignment Error";
			else
				groupBox2.Text = "Polar Axis Alignment Error";

			LBRMSErrSelected.Text = "RMS=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.RMSErrorRad,0);
			LBPeakErrSelected.Text = "Peak=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MaxErrorRad,0);
			LBRMSErrAll.Text = "RMS=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.RMSErrorAllRad,0);
			LBPeakErrAll.Text = "Peak=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MaxErrorAllRad,0);
			// Invalidate queues PBErrorDisp_Paint, so the plot always follows a label refresh.
			PBErrorDisp.Invalidate();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// BlockChecks is cleared on the 17th tick, about 8.5 s at 500 ms.
			if (tmrCnt++ > 15)
				BlockChecks = false;
			if (TelCon.pxpW.Changed)
			{
				// UpdateAll refreshes the fields, then CalibrateAndDisplay recomputes star errors
				// and refreshes the labels again with those results.
				UpdateAll();
				CalibrateAndDisplay();
			}
			// The flag is cleared after the check. A change that sets it before the next tick is
			// picked up once.
			TelCon.pxpW.Changed = false;
		}

		/// <summary>
		/// Shared by the term checkboxes. It refits the model with the new enables, flags the
		/// change so the timer refreshes the site fields, and recomputes the star errors.
		/// </summary>
		private void DoChecked()
		{
			TelCon.StarLoadedWithoutCalculations = false;
			TelCon.pxpW.Calibrate();
			TelCon.pxpW.Changed = true;
			CalibrateAndDisplay();
		}

		/// <summary>
		/// Each term checkbox handler follows this pattern: ignore the event while blocked, copy
		/// Checked into the matching PointXP enable, then refit.
		/// </summary>
		private void CBDoCone_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableCone = CBDoCone.Checked;
			DoChecked();
		}

		private void CBDoHub_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableHub = CBDoHub.Checked;
			DoChecked();
		}

		private void CBDoDecInBal_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableDecDroop = CBDoDecInBal.Checked;
			DoChecked();
		}

		private void CBDoRAImbal_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableRADroop = CBDoRAImbal.Checked;
			DoChecked();
		}

		private void CBDecTransverse_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableDec1 = CBDecTransverse.Checked;
			DoChecked();
		}

		private void CBRATransverse_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableRA1 = CBRATransverse.Checked;
			DoChecked();
		}

		private void CBDecDroopCos_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableDDCP = CBDecDroopCos.Checked;
			DoChecked();
		}

		private void CBDecDroopSin_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableDDSP = CBDecDroopSin.Checked;
			DoChecked();
		}

		private void BTSave_Click(object sender, System.EventArgs e)
		{
			// CheckFileExists is set to false, so the dialog accepts a new file name to write to.
			OpenFileDialog SaveFileDialog1 = new OpenFileDialog();
			SaveFileDialog1.InitialDirectory = CNST.DataPath;
			SaveFileDialog1.Title = "Save the CalStar Array to a PXP File:";
			SaveFileDialog1.Filter = "Save PXP files (*.PXP)|*.PXP";
			SaveFileDialog1.RestoreDirectory = true ;
			SaveFileDialog1.CheckFileExists = false;
			if (SaveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				TelCon.pxpW.WritePXP(SaveFileDialog1.FileName);
			}		
		}

		private void BTHelp_Click(object sender, System.EventArgs e)
		{
			DisplayHelp dh1 = new DisplayHelp(CNST.HelpFilePath + "HelpPointXP.rtf",
						"CymeRa Telescope Driver PointXP Help...",TelCon.AllRed);
			// The help window is shown only when the help file loaded.
			if (dh1.ValidFile)
				dh1.Show();		
		}

		private void BTOkay_Click(object sender, System.EventArgs e)
		{
			// pxpUp is cleared here and in the Closing handler, so it is reset however the form is
			// closed.
			TelCon.pxpUp = false;
			this.Close();
		}

		private void BTWriteToConfig_Click_1(object sender, System.EventArgs e)
		{
			// Returns without writing unless the user confirms.
			if (!MyUtil.YesNo("Proceed?","Assume you want to overwrite config PXP Parms with above data"
				,0,TelCon.AllRed,false))
				return;
			TelCon.pxpW.WritePXP2Config();
		}

		private void BTCLearTerms_Click(object sender, System.EventArgs e)
		{
			if (MyUtil.YesNo("Really wanna delete all Cal Star(s)AND Terms?","Just making sure..."
				,0,TelCon.AllRed,false))
			{
				// The refresh is left to the timer through Changed.
				TelCon.pxpW.ClearStars();
				TelCon.pxpW.Changed = true;
			}
		}

		private void BTReadFromConfig_Click_1(object sender, System.EventArgs e)
		{
			// Reads the terms from the config and refreshes the labels directly, without setting
			// Changed.
			TelCon.pxpW.PXPErrorsFromConfig();
			UpdateChanged();
		}

		private void BTAll_Click(object sender, System.EventArgs e)
		{
			// The current mask is saved for Last before the fixed mask is applied. Only the star
			// errors are recomputed here. A refit happens only if the checkbox updates fire their
			// handlers.
			LastEnables = TelCon.pxpW.Enables2Int();
			TelCon.pxpW.Int2Enables(16383);
			CalibrateAndDisplay();
		}

		private void BTNone_Click(object sender, System.EventArgs e)
		{
			LastEnables = TelCon.pxpW.Enables2Int();
			TelCon.pxpW.Int2Enables(0);
			CalibrateAndDisplay();
			// Pressing None also switches TelCon.LogDebug on.
			TelCon.LogDebug = true;
		}

		private void BTLast_Click(object sender, System.EventArgs e)
		{
			// Restores the mask saved by the last All or None press.
			TelCon.pxpW.Int2Enables(LastEnables);
			CalibrateAndDisplay();
		}

		private void CBAltSin2Phi_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableAltSin2 = CBAltSin2Phi.Checked;
			DoChecked();
		}

		private void CBAltCos2Phi_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableAltCos2 = CBAltCos2Phi.Checked;
			DoChecked();
		}

		private void CBAltSin3Phi_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableAltSin3 = CBAltSin3Phi.Checked;
			DoChecked();
		}

		private void CBAltCos3Phi_CheckedChanged(object sender, System.EventArgs e)
		{
			if (BlockChecks)
				return;
			TelCon.pxpW.PointXP.EnableAltCos3 = CBAltCos3Phi.Checked;
			DoChecked();
		}

		private void BTErrorToggle_Click(object sender, System.EventArgs e)
		{
			// Flips between the error plot and the sky map. CalibrateAndDisplay then repaints in
			// the new mode.
			SkyDots = !SkyDots;
			if (SkyDots)
				BTErrorToggle.Text = "Sky (Toggle)";
			else
				BTErrorToggle.Text = "Errors (Toggle)";
			CalibrateAndDisplay();
		}

		/// <summary>
		/// Active only in sky mode. It turns the click offset from the centre into altitude and
		/// azimuth, converts those through Altaz2Radec, and offers to slew there.
		/// </summary>
		private void PBErrorDisp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (SkyDots)
			{
				// Records how far the conversion got so the catch message can report the failing
				// step.
				int here = 0;
				try
				{
					double x = e.X;
					double y = e.Y;
					x = x - (PBErrorDisp.Width/2d);
					y = y - (PBErrorDisp.Height/2d);
					// 175 px from the centre maps to π/2, matching the outer ring used when
					// painting.
					double radius = LargeCircle/2;
					x = x/radius*MathE.HalfPI;
					y = y/radius*MathE.HalfPI;
					// The zero guards keep both x/y and y/x finite.
					if (x == 0)
						x = 0.000001;
					if (y == 0)
						y = 0.000001;
					here = 1;
					double azRAD = Math.Atan((x/y));
					here = 2;
					// x / cos(atan(y/x)) is the radial distance carrying the sign of x. The x<0
					// branch below undoes that sign, so altitude is π/2 minus the distance either
					// way. A click 87.5 px out gives π/4.
					double altRAD = x / (Math.Cos(Math.Atan(y/x)));
					here = 3;
					altRAD = MathE.HalfPI - altRAD;
					if (x<0)
						altRAD = MathE.PI - altRAD;
					// atan(x/y) only spans half a turn, so a quadrant correction is added. The
					// result is wrapped into [0, 2π) and then mirrored as 2π − az.
					if (y > 0)
						azRAD = MathE.PI + azRAD;
					else if (x > 0)
						azRAD = MathE.TwoPI + azRAD;
					if (azRAD > MathE.TwoPI)
						azRAD = azRAD - MathE.TwoPI;
					if (azRAD < 0)
						azRAD = azRAD + MathE.TwoPI; 
					azRAD = MathE.TwoPI - azRAD;
					Coordinates End = new TelControlns.Coordinates();
					here = 4;
					TelCon.Altaz2Radec(altRAD,azRAD,TelCon.pxpW.PointXP.Latitude,End);
					// RA is the HrAz result plus the scope sidereal time.
					double ra = End.HrAz+TelCon.ScopeSiderealTime ;
					if (End.HrAz > MathE.TwoPI)
						End.HrAz = End.HrAz - MathE.TwoPI;
					string b = "R/A=" + ToStrings.Rads2Time(ra,0);
					b = b + " Dec=" + ToStrings.Rads2Degs(End.DecAlt,0);
					here = 5;
					if(MyUtil.YesNo("Do you want to GoTo " +b + "?","Make Your Decision NOW!"
						,0,TelCon.AllRed,false))
						SlewToCoordinates(ra,End.DecAlt);
				}
				catch
				{
					MyUtil.MessageBoxShow("Call Sam, somethin' blew up in getting screen ra/dec! Err="+
						here.ToString(),"",8); 
				}
			}			
		}

		/// <summary>
		/// Slews unless the scope is parked or the target's altitude and azimuth fall below the
		/// configured limit. The site latitude is turned into radians for the conversion.
		/// </summary>
		private void SlewToCoordinates(double RightAscension,double Declination)
		{
			if (TelCon.Parked)
			{
				MyUtil.MessageBoxShow("Can't Slew When Parked!","",8);
				return;
			}
			Coordinates AltAz = new Coordinates();
			TelCon.RaDec2AltAz(TelCon.GetHourAngle(RightAscension),Declination,
				cfg.SiteLatitude*MathE.D2R,AltAz);
		
			if (!cfg.IsBelow(AltAz.DecAlt,AltAz.HrAz))
			{
				// Return 1 and return 2 get messages. Any other value is treated as accepted.
				int ret = TelCon.Slew(RightAscension, Declination);
				if (ret == 1)
					MyUtil.MessageBoxShow("Slew Requires Meridian Flip!","",8); 
				else if (ret == 2)
					MyUtil.MessageBoxShow("Motor(s) In Blinky!","",8); 
			}
			else
				MyUtil.MessageBoxShow("Can't Slew below Altitude Low Limit!"
					,"",8); 
		}

		private void PointXPDisplay_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TelCon.pxpUp = false;
		}

		private void BTFindErrorTerms_Click(object sender, System.EventArgs e)
		{
			// A full refit. The display refresh is left to the timer through Changed.
			TelCon.StarLoadedWithoutCalculations = false;
			TelCon.pxpW.Calibrate();
			TelCon.pxpW.Changed = true;
		}

		private void BCalcOffsets_Click(object sender, System.EventArgs e)
		{
			// Fits only the offsets and PA, and marks the stars as loaded without a full
			// calculation.
			TelCon.StarLoadedWithoutCalculations = true;
			TelCon.pxpW.CalibrateOffsetAndPA();
			TelCon.pxpW.Changed = true;
			CalibrateAndDisplay();
		}

		private void BTClearOnlyStars_Click(object sender, System.EventArgs e)
		{
			if (MyUtil.YesNo("Really wanna delete all Cal Star(s) (Leave Terms) ?","Just making sure..."
				,0,TelCon.AllRed,false))
			{
				TelCon.StarLoadedWithoutCalculations = true;
				// Empties slots 0 to 204 one by one, then zeroes the count. The fitted terms are
				// not touched.
				for (int i = 0;i<205;i++)
					TelCon.pxpW.ClearCalStar(i);
				TelCon.pxpW.PointXP.NumCalStars = 0;
				TelCon.pxpW.Changed = true;
			}
		}

		private void BTLoadNoTerms_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog LoadFileDialog1 = new OpenFileDialog();
			LoadFileDialog1.InitialDirectory = CNST.DataPath;
			LoadFileDialog1.Title = "Load a PXP File Previously Saved:";
			LoadFileDialog1.Filter = "Load PXP files (*.PXP*)|*.PXP*";
			LoadFileDialog1.RestoreDirectory = true ;
			if (LoadFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				double IsAltAz = MyUtil.GetNextValueFromFile(LoadFileDialog1.FileName,"IsAltAz",1);
				double IsGEM = MyUtil.GetNextValueFromFile(LoadFileDialog1.FileName,"IsAltAz",2);
				// Unlike BTLoad, there is no equatorial check and no option to proceed: a mismatch
				// only shows a message.
				if ((IsGEM == 1 && cfg.AlignmentMode != 2) || (IsAltAz == 1 && cfg.AlignmentMode != 0))
				{
					MyUtil.MessageBoxShow("Wrong Type of Scope, can't do this.....!","",8); 
				}
				else
				{
					// Reads with false and does not call Calibrate, so no refit happens here.
					TelCon.pxpW.ReadPXP(LoadFileDialog1.FileName,false);
					TelCon.StarLoadedWithoutCalculations = true;
					TelCon.pxpW.Changed = true;
					CalibrateAndDisplay();
					UpdateAll();
				}
			}		
		}

		private void BTWriteDataDBug_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog SaveFileDialog1 = new OpenFileDialog();
			SaveFileDialog1.InitialDirectory = CNST.DataPath;
			SaveFileDialog1.Title = "Save the Data Dump to a PXPDebug File:";
			SaveFileDialog1.Filter = "Save PXPDebug files (*.PXPDebug)|*.PXPDebug";
			SaveFileDialog1.RestoreDirectory = true ;
			SaveFileDialog1.CheckFileExists = false;
			if (SaveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				// Writes the normal PXP content first, then appends extra lines to the same file.
				TelCon.pxpW.WritePXP(SaveFileDialog1.FileName);
				System.IO.StreamWriter sw = System.IO.File.AppendText(SaveFileDialog1.FileName);
				sw.WriteLine("");
				sw.WriteLine("Extra Debug Data:");
				sw.WriteLine("ErrorNorth="+ToStrings.Rads2Degs(TelCon.pxpW.PointXP.ErrorNorth,0));
				sw.WriteLine("ErrorWest="+ToStrings.Rads2Degs(TelCon.pxpW.PointXP.ErrorWest,0));
				sw.WriteLine("AltEnc0="+ToStrings.Rads2Degs(TelCon.pxpW.PointXP.AltEnc0,0));
				sw.WriteLine("AzEnc0="+ToStrings.Rads2Degs(TelCon.pxpW.PointXP.AzEnc0,0));
				// MountErrors 0–19 are written with 1-based labels, so MountErrors[0] appears as
				// ErrorTerms[1].
				for (int i = 0;i<20;i++)
				{
					sw.WriteLine("ErrorTerms[" + (i+1).ToString() +"]="+
						ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MountErrors[i],0));
				}
				string s = MyUtil.GetString("","Enter a comment for the file: " + SaveFileDialog1.FileName + "."
					,TelCon.AllRed);
				// The comment section is added only for input longer than one character.
				if (s.Length > 1)
				{
					sw.WriteLine("");
					sw.WriteLine("Comment by user:");
					sw.WriteLine(s);
				}
				sw.WriteLine("");
				sw.Close();
			}		
		}

		private void BTUpdateDisplay_Click(object sender, System.EventArgs e)
		{
			UpdateAll();
		}

		private void TBLSTOffset_TextChanged(object sender, System.EventArgs e)
		{
			// The box is multiline and accepts Enter. When Enter adds a second line, the first two
			// lines are joined back into one and focus moves away, which fires TBLSTOffset_Leave.
			if (TBLSTOffset.Lines.Length > 1)
			{
				string s = TBLSTOffset.Lines[0] + TBLSTOffset.Lines[1];
				TBLSTOffset.Lines[1] = "";
				TBLSTOffset.Text = s;
				TBLongitude.Focus();
			}

		}

		private void TBLSTOffset_Leave(object sender, System.EventArgs e)
		{
			double old;
			if (ToStrings.StringIsDegs(TBLSTOffset.Text))
			{
				double x = ToStrings.Degs2Rads(TBLSTOffset.Text);
				// Only a parsed value strictly between −0.5 and 0.5 radians is stored. For
				// example, 0.6 is rejected and the old value is kept.
				if (x > -0.5 && x < 0.5)
				{
					TelCon.pxpW.LSTOffset = x;
				}
			}
			old = TelCon.pxpW.LSTOffset;
			// The box is always rewritten from the stored value, so rejected or unparsable text is
			// replaced.
			TBLSTOffset.Text = ToStrings.Rads2Degs(old,0);

		}
	}
}
