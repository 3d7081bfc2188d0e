/*
 * Shows a telescope controller's motor and scope encoder positions for both axes in a window. It
 * lets the user copy one encoder's angle onto the other, or set both from the potentiometers, and
 * it relays typed command lines to the controller. All live state sits in the TelControl object
 * passed to the constructor. Each call of AATimer redraws the displays from that object, picking a
 * display mode from four check boxes that act as one choice. For a non-brushless controller,
 * AATimer also polls the one value whose text box the mouse is over. Replies come back through
 * SendString, which hands a command to TelCon.scASCOMString and waits for
 * TelCon.scASCOMReturnString. Commands that need no reply are written to TelCon.scASCOMBlindString
 * instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MyUtils;

namespace Cymera
{
	public class AdjustAngles : System.Windows.Forms.Form
	{
		// This is the display to allow interactive adjustments of Motor And scope encoder angles
		// Displays encoder values from both, allows them to agree with each other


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
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button BTDismiss;
		private System.Windows.Forms.CheckBox CBRaw;
		private System.Windows.Forms.Button BTSetColors;
		private System.Windows.Forms.TextBox TBPriMotCur;
		private System.Windows.Forms.TextBox TBCPUTemp;
		private System.Windows.Forms.TextBox TBVolts;
		private System.Windows.Forms.TextBox TBFirmware;
		private System.Windows.Forms.TextBox TBPriPWM;
		private System.Windows.Forms.TextBox TBSecPWM;
		private System.Windows.Forms.TextBox TBSecMotCur;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox TBReceive;
		private System.Windows.Forms.TextBox TBTransmit;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button BTHelp;
		private System.Windows.Forms.TextBox TBPriError;
		private System.Windows.Forms.TextBox TBSecError;
		private System.Windows.Forms.TextBox TBAzPotAngle;
		private System.Windows.Forms.TextBox TBAlPotAngle;
		private System.Windows.Forms.Button BTAnglesToPots;
		private System.Windows.Forms.Label LBDiffRA;
		private System.Windows.Forms.Label LBDiffDec;
		private System.Windows.Forms.Button BTToManual;
		private System.Windows.Forms.TextBox TBPriMotVolts;
		private System.Windows.Forms.TextBox TBSecTripInfo;
		private System.Windows.Forms.TextBox TBSecMotVolts;
		private System.Windows.Forms.TextBox TBPriTripInfo;
		private System.Windows.Forms.TextBox TBSecTemp;
		private System.Windows.Forms.TextBox TBPriTemp;
		private System.Windows.Forms.TextBox TBSecLoopFreq;
		private System.Windows.Forms.TextBox TBPriLoopFreq;
		private System.Windows.Forms.Button BTTune;
		private System.Windows.Forms.Button BTResetErrorsAz;
		private System.Windows.Forms.Button BTRenewMotAngleAz;
		private System.Windows.Forms.Button BTResetErrorsAl;
		private System.Windows.Forms.CheckBox CBOffsetRaw;
		private System.Windows.Forms.CheckBox CBAnglesNoOffsets;
		private System.Windows.Forms.CheckBox CBAngles;
		private System.Windows.Forms.Button BTRenewMotAngleAl;
		/// <summary>
		/// Equals 180/π, so multiplying radians by it gives degrees; for example π/2 becomes 90.
		/// </summary>
		private const double RADIANS_2_DEGREES = 57.29577951308;
		private ToolTip TT1 = new ToolTip();
		private TelControlns.TelControl TelCon = null;
		private ConfigCntrl.Config cfg = null;
		private System.ComponentModel.Container components = null;
		private ColorSelection cs = null;
		private Color FGTextColor;
		private Color BGTextColor;
		private Color FGTextBoxColor;
		private Color BGTextBoxColor;
		private Color FGButtColor;
		private Color BGButtColor;
		private Color FGWinColor;
		private Color BGWinColor;
		private Color FGGroupBoxColor;
		private Color BGGroupBoxColor;
		private Color FGCheckBoxColor;
		private Color BGCheckBoxColor;
		/// <summary>
		/// The All Red state that AATimer last applied, so the full recolor runs only on the call
		/// where TelCon.AllRed changes.
		/// </summary>
		private bool MyAllRed = false;
		private AllRedStuff AllRedC = new AllRedStuff();
		private int TmrCtr = 0;
		/// <summary>
		/// Re-entry guard for AATimer: a call that starts while another is still running returns at
		/// once.
		/// </summary>
		private bool InTimer = false;
		// These are all to update motor values from controller requests...
		private bool UpdatePriPWM = false, UpdatePriCur = false, UpdateSecPWM = false, UpdateSecCur = false;
		/// <summary>
		/// Together with the four flags declared above, each is set by the MouseEnter handler of
		/// its text box and cleared by its MouseLeave handler. AATimer serves at most one of them
		/// per call, in the order PriPWM, PriCur, SecPWM, SecCur, Volts, Temp, PriError, SecError,
		/// and only for a non-brushless controller.
		/// </summary>
		private bool UpdateVolts = false, UpdateTemp = false, UpdateSecError = false, UpdatePriError = false;
		/// <summary>
		/// The line count of TBTransmit at the last text change; TBTransmit_TextChanged sends a
		/// line only when the count grows past this value.
		/// </summary>
		private int LastXmtLines = 1;
		/// <summary>
		/// Created on the first TUNE click and reused after that, so only one tuning window exists
		/// per AdjustAngles.
		/// </summary>
		private TuneBrushless tb = null;
		/// <summary>
		/// The controls must exist before SetupAllRed registers them and before UpdateColors paints
		/// them, so InitializeComponent runs first. If All Red is already on, the red scheme is
		/// applied immediately rather than waiting for the first AATimer call.
		/// </summary>
		internal AdjustAngles(TelControlns.TelControl TTelCon, ConfigCntrl.Config c)
		{
			// Adjust Angles to their correct values...  Input is TelCon is correct Object...
			TelCon = TTelCon;
			cfg = c;
			InitializeComponent();
			// Create the colors
			cs = new ColorSelection("AdjustAngles");
			SetupAllRed();	// Register the objects for All Red handling
			// Get the current color values
			FGTextColor = cs.FGTextColor;
			BGTextColor = cs.BGTextColor;
			FGTextBoxColor = cs.FGTextBoxColor;
			BGTextBoxColor = cs.BGTextBoxColor;
			FGButtColor = cs.FGButtColor;
			BGButtColor = cs.BGButtColor;
			FGWinColor = cs.FGWinColor;
			BGWinColor = cs.BGWinColor;
			FGGroupBoxColor = cs.FGGroupBoxColor;
			BGGroupBoxColor = cs.BGGroupBoxColor;
			FGCheckBoxColor = cs.FGCheckBoxColor;
			BGCheckBoxColor = cs.BGCheckBoxColor;
			// Update colors...
			UpdateColors();
			TT1.SetToolTip(PriMotAng, "This is the most boring part, entering tool tips!");
			TT1.SetToolTip(SecMtrAng, "I wish I had a volunteer to make up these tool tips!");
			TT1.SetToolTip(SecScpAng, "It seems the tooltips will never get done, just too much!");
			TT1.SetToolTip(PriScpAng, "Can you give me an idea what this tooltip should say?");
			TT1.SetToolTip(TBAzPotAngle, "This is the angle of zzzzzzzzzzzzz just fell asleep");
			TT1.SetToolTip(TBAlPotAngle, "Whats Up Doc?");
			SetupAllRed();
			if (TelCon.AllRed)
			{
				AllRedC.MakeAllRed();
			}
			// A version that prints as one character gets ".0" appended, so 9 is shown as 9.0,
			// while longer text such as 10.22 is shown as it is.
			string Ver = TelCon.scCymeRaVersion.ToString();
			if (Ver.Length < 2) Ver += ".0";
			TBFirmware.Text = "Firmware=" + Ver;// "Firmware 10.22" "Firmware 10.9"
			// The TUNE button and the two-axis group title appear only for a brushless controller;
			// for any other controller, AATimer writes the generic title back on every call.
			BTTune.Visible = TelCon.scBrushlessController;
			if (TelCon.scBrushlessController)
			{
				groupBox1.Text = "Primary Axis" + "                                                  " + "Secondary Axis";
			}
		}
		/// <summary>
		/// Called from the constructor and from AATimer whenever the ColorSelection reports a
		/// change; it reads the color fields, so those must be loaded first.
		/// </summary>
		private void UpdateColors()
		{
			// After the colors have been decided, update them on the screen and where needed
			AllRedC.SetAllColors(BGTextColor, FGTextColor);
			// Exceptions for buttons:
			AllRedC.SetTypeColors(BTSetColors, BGButtColor, FGButtColor);
			// Exceptions for Forms:
			AllRedC.SetTypeColors(this, BGWinColor, FGWinColor);
			// Exceptions for TextBoxes:
			AllRedC.SetTypeColors(PriScpAng, BGTextBoxColor, FGTextBoxColor);
			// Exceptions for CheckBoxes:
			AllRedC.SetTypeColors(CBRaw, BGCheckBoxColor, FGCheckBoxColor);
			// Exceptions for groupboxes:
			AllRedC.SetTypeColors(groupBox1, BGGroupBoxColor, FGGroupBoxColor);
		}
		/// <summary>
		/// The list of controls handed to AllRedC; a control that is not added here is not
		/// registered with it.
		/// </summary>
		private void SetupAllRed()
		{
			// This sets all the objects up for All Red/ Normal Stuff
			AllRedC.ClearObjects();
			AllRedC.AddObject(BTSetColors);
			AllRedC.AddObject(this);
			AllRedC.AddObject(SecMtrAng);
			AllRedC.AddObject(PriMotAng);
			AllRedC.AddObject(SecScp2Mtr);
			AllRedC.AddObject(PriScp2Mtr);
			AllRedC.AddObject(SecMtr2Scp);
			AllRedC.AddObject(PriMtr2Scp);
			AllRedC.AddObject(PriScpAng);
			AllRedC.AddObject(SecScpAng);
			AllRedC.AddObject(label1);
			AllRedC.AddObject(label2);
			AllRedC.AddObject(label3);
			AllRedC.AddObject(BTDismiss);
			AllRedC.AddObject(CBRaw);
			AllRedC.AddObject(TBPriPWM);
			AllRedC.AddObject(TBSecPWM);
			AllRedC.AddObject(TBPriMotCur);
			AllRedC.AddObject(TBSecMotCur);
			AllRedC.AddObject(TBFirmware);
			AllRedC.AddObject(TBVolts);
			AllRedC.AddObject(TBCPUTemp);
			AllRedC.AddObject(TBTransmit);
			AllRedC.AddObject(TBReceive);
			AllRedC.AddObject(groupBox1);
			AllRedC.AddObject(groupBox2);
			AllRedC.AddObject(BTHelp);
			AllRedC.AddObject(TBPriError);
			AllRedC.AddObject(TBSecError);
			AllRedC.AddObject(TBAzPotAngle);
			AllRedC.AddObject(TBAlPotAngle);
			AllRedC.AddObject(TBPriLoopFreq);
			AllRedC.AddObject(TBPriTemp);
			AllRedC.AddObject(TBPriMotVolts);
			AllRedC.AddObject(TBPriTripInfo);
			AllRedC.AddObject(TBSecTemp);
			AllRedC.AddObject(TBSecLoopFreq);
			AllRedC.AddObject(TBSecMotVolts);
			AllRedC.AddObject(TBSecTripInfo);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdjustAngles));
			this.SecMtrAng = new System.Windows.Forms.TextBox();
			this.PriMotAng = new System.Windows.Forms.TextBox();
			this.SecScp2Mtr = new System.Windows.Forms.Button();
			this.PriScp2Mtr = new System.Windows.Forms.Button();
			this.SecMtr2Scp = new System.Windows.Forms.Button();
			this.PriMtr2Scp = new System.Windows.Forms.Button();
			this.PriScpAng = new System.Windows.Forms.TextBox();
			this.SecScpAng = new System.Windows.Forms.TextBox();
			this.BTDismiss = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.CBRaw = new System.Windows.Forms.CheckBox();
			this.BTSetColors = new System.Windows.Forms.Button();
			this.TBPriMotCur = new System.Windows.Forms.TextBox();
			this.TBCPUTemp = new System.Windows.Forms.TextBox();
			this.TBVolts = new System.Windows.Forms.TextBox();
			this.TBFirmware = new System.Windows.Forms.TextBox();
			this.TBPriPWM = new System.Windows.Forms.TextBox();
			this.TBSecPWM = new System.Windows.Forms.TextBox();
			this.TBSecMotCur = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.TBSecLoopFreq = new System.Windows.Forms.TextBox();
			this.TBPriLoopFreq = new System.Windows.Forms.TextBox();
			this.TBSecTemp = new System.Windows.Forms.TextBox();
			this.TBPriTemp = new System.Windows.Forms.TextBox();
			this.TBPriMotVolts = new System.Windows.Forms.TextBox();
			this.TBSecTripInfo = new System.Windows.Forms.TextBox();
			this.TBSecMotVolts = new System.Windows.Forms.TextBox();
			this.TBPriTripInfo = new System.Windows.Forms.TextBox();
			this.TBSecError = new System.Windows.Forms.TextBox();
			this.TBPriError = new System.Windows.Forms.TextBox();
			this.TBReceive = new System.Windows.Forms.TextBox();
			this.TBTransmit = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.BTHelp = new System.Windows.Forms.Button();
			this.TBAzPotAngle = new System.Windows.Forms.TextBox();
			this.TBAlPotAngle = new System.Windows.Forms.TextBox();
			this.BTAnglesToPots = new System.Windows.Forms.Button();
			this.LBDiffRA = new System.Windows.Forms.Label();
			this.LBDiffDec = new System.Windows.Forms.Label();
			this.BTToManual = new System.Windows.Forms.Button();
			this.BTTune = new System.Windows.Forms.Button();
			this.BTResetErrorsAz = new System.Windows.Forms.Button();
			this.BTRenewMotAngleAz = new System.Windows.Forms.Button();
			this.BTResetErrorsAl = new System.Windows.Forms.Button();
			this.BTRenewMotAngleAl = new System.Windows.Forms.Button();
			this.CBOffsetRaw = new System.Windows.Forms.CheckBox();
			this.CBAnglesNoOffsets = new System.Windows.Forms.CheckBox();
			this.CBAngles = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// SecMtrAng
			// 
			this.SecMtrAng.Location = new System.Drawing.Point(293, 49);
			this.SecMtrAng.Name = "SecMtrAng";
			this.SecMtrAng.Size = new System.Drawing.Size(245, 20);
			this.SecMtrAng.TabIndex = 16;
			this.SecMtrAng.Text = "SecMotorAngle";
			// 
			// PriMotAng
			// 
			this.PriMotAng.Location = new System.Drawing.Point(15, 49);
			this.PriMotAng.Name = "PriMotAng";
			this.PriMotAng.Size = new System.Drawing.Size(248, 20);
			this.PriMotAng.TabIndex = 15;
			this.PriMotAng.Text = "PriMotorAngle";
			// 
			// SecScp2Mtr
			// 
			this.SecScp2Mtr.Location = new System.Drawing.Point(293, 72);
			this.SecScp2Mtr.Name = "SecScp2Mtr";
			this.SecScp2Mtr.Size = new System.Drawing.Size(245, 20);
			this.SecScp2Mtr.TabIndex = 13;
			this.SecScp2Mtr.Text = "Set Motor Location to Scope Encoder Location";
			this.SecScp2Mtr.Click += new System.EventHandler(this.SecScp2Mtr_Click);
			// 
			// PriScp2Mtr
			// 
			this.PriScp2Mtr.Location = new System.Drawing.Point(15, 70);
			this.PriScp2Mtr.Name = "PriScp2Mtr";
			this.PriScp2Mtr.Size = new System.Drawing.Size(248, 21);
			this.PriScp2Mtr.TabIndex = 12;
			this.PriScp2Mtr.Text = "Set Motor Location to Scope Encoder Location";
			this.PriScp2Mtr.Click += new System.EventHandler(this.PriScp2Mtr_Click);
			// 
			// SecMtr2Scp
			// 
			this.SecMtr2Scp.Location = new System.Drawing.Point(293, 96);
			this.SecMtr2Scp.Name = "SecMtr2Scp";
			this.SecMtr2Scp.Size = new System.Drawing.Size(245, 21);
			this.SecMtr2Scp.TabIndex = 11;
			this.SecMtr2Scp.Text = "Set Scope Encoder Location to Motor Location";
			this.SecMtr2Scp.Click += new System.EventHandler(this.SecMtr2Scp_Click);
			// 
			// PriMtr2Scp
			// 
			this.PriMtr2Scp.Location = new System.Drawing.Point(15, 94);
			this.PriMtr2Scp.Name = "PriMtr2Scp";
			this.PriMtr2Scp.Size = new System.Drawing.Size(248, 21);
			this.PriMtr2Scp.TabIndex = 10;
			this.PriMtr2Scp.Text = "Set Scope Encoder Location to Motor Location";
			this.PriMtr2Scp.Click += new System.EventHandler(this.PriMtr2Scp_Click);
			// 
			// PriScpAng
			// 
			this.PriScpAng.Location = new System.Drawing.Point(15, 118);
			this.PriScpAng.Name = "PriScpAng";
			this.PriScpAng.Size = new System.Drawing.Size(248, 20);
			this.PriScpAng.TabIndex = 9;
			this.PriScpAng.Text = "PriScpAng";
			// 
			// SecScpAng
			// 
			this.SecScpAng.Location = new System.Drawing.Point(293, 118);
			this.SecScpAng.Name = "SecScpAng";
			this.SecScpAng.Size = new System.Drawing.Size(245, 20);
			this.SecScpAng.TabIndex = 14;
			this.SecScpAng.Text = "SecScpAng";
			// 
			// BTDismiss
			// 
			this.BTDismiss.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTDismiss.Location = new System.Drawing.Point(352, 169);
			this.BTDismiss.Name = "BTDismiss";
			this.BTDismiss.Size = new System.Drawing.Size(66, 28);
			this.BTDismiss.TabIndex = 17;
			this.BTDismiss.Text = "Dismiss";
			this.BTDismiss.Click += new System.EventHandler(this.BTDismiss_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(163, 27);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(101, 19);
			this.label1.TabIndex = 18;
			this.label1.Text = "Primary Axis";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(294, 27);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(101, 19);
			this.label2.TabIndex = 19;
			this.label2.Text = "Secondary Axis";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(152, -2);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(310, 29);
			this.label3.TabIndex = 20;
			this.label3.Text = "Controller Information Window";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// CBRaw
			// 
			this.CBRaw.Location = new System.Drawing.Point(180, 175);
			this.CBRaw.Name = "CBRaw";
			this.CBRaw.Size = new System.Drawing.Size(166, 20);
			this.CBRaw.TabIndex = 21;
			this.CBRaw.Text = "Use Raw Ticks (No Offsets)";
			this.CBRaw.CheckedChanged += new System.EventHandler(this.CBRaw_CheckedChanged);
			// 
			// BTSetColors
			// 
			this.BTSetColors.Location = new System.Drawing.Point(481, 7);
			this.BTSetColors.Name = "BTSetColors";
			this.BTSetColors.Size = new System.Drawing.Size(47, 21);
			this.BTSetColors.TabIndex = 94;
			this.BTSetColors.Text = "Colors";
			this.BTSetColors.Click += new System.EventHandler(this.BTSetColors_Click);
			// 
			// TBPriMotCur
			// 
			this.TBPriMotCur.Location = new System.Drawing.Point(15, 66);
			this.TBPriMotCur.Name = "TBPriMotCur";
			this.TBPriMotCur.ReadOnly = true;
			this.TBPriMotCur.Size = new System.Drawing.Size(96, 20);
			this.TBPriMotCur.TabIndex = 95;
			this.TBPriMotCur.Text = "PriMotCur";
			this.TBPriMotCur.MouseEnter += new System.EventHandler(this.TBPriMotCur_MouseEnter);
			this.TBPriMotCur.MouseLeave += new System.EventHandler(this.TBPriMotCur_MouseLeave);
			// 
			// TBCPUTemp
			// 
			this.TBCPUTemp.Location = new System.Drawing.Point(222, 71);
			this.TBCPUTemp.Name = "TBCPUTemp";
			this.TBCPUTemp.Size = new System.Drawing.Size(87, 20);
			this.TBCPUTemp.TabIndex = 96;
			this.TBCPUTemp.Text = "CPUTemp";
			this.TBCPUTemp.MouseEnter += new System.EventHandler(this.TBCPUTemp_MouseEnter);
			this.TBCPUTemp.MouseLeave += new System.EventHandler(this.TBCPUTemp_MouseLeave);
			// 
			// TBVolts
			// 
			this.TBVolts.Location = new System.Drawing.Point(222, 47);
			this.TBVolts.Name = "TBVolts";
			this.TBVolts.Size = new System.Drawing.Size(87, 20);
			this.TBVolts.TabIndex = 97;
			this.TBVolts.Text = "SupplyVolts";
			this.TBVolts.MouseEnter += new System.EventHandler(this.TBVolts_MouseEnter);
			this.TBVolts.MouseLeave += new System.EventHandler(this.TBVolts_MouseLeave);
			// 
			// TBFirmware
			// 
			this.TBFirmware.Location = new System.Drawing.Point(222, 23);
			this.TBFirmware.Name = "TBFirmware";
			this.TBFirmware.Size = new System.Drawing.Size(87, 20);
			this.TBFirmware.TabIndex = 99;
			this.TBFirmware.Text = "Firmware";
			// 
			// TBPriPWM
			// 
			this.TBPriPWM.Location = new System.Drawing.Point(15, 36);
			this.TBPriPWM.Name = "TBPriPWM";
			this.TBPriPWM.ReadOnly = true;
			this.TBPriPWM.Size = new System.Drawing.Size(96, 20);
			this.TBPriPWM.TabIndex = 100;
			this.TBPriPWM.Text = "PriPWM     ";
			this.TBPriPWM.MouseEnter += new System.EventHandler(this.TBPriPWM_MouseEnter);
			this.TBPriPWM.MouseLeave += new System.EventHandler(this.TBPriPWM_MouseLeave);
			// 
			// TBSecPWM
			// 
			this.TBSecPWM.Location = new System.Drawing.Point(417, 38);
			this.TBSecPWM.Name = "TBSecPWM";
			this.TBSecPWM.ReadOnly = true;
			this.TBSecPWM.Size = new System.Drawing.Size(98, 20);
			this.TBSecPWM.TabIndex = 103;
			this.TBSecPWM.Text = "SecPWM";
			this.TBSecPWM.MouseEnter += new System.EventHandler(this.TBSecPWM_MouseEnter);
			this.TBSecPWM.MouseLeave += new System.EventHandler(this.TBSecPWM_MouseLeave);
			// 
			// TBSecMotCur
			// 
			this.TBSecMotCur.Location = new System.Drawing.Point(417, 68);
			this.TBSecMotCur.Name = "TBSecMotCur";
			this.TBSecMotCur.ReadOnly = true;
			this.TBSecMotCur.Size = new System.Drawing.Size(98, 20);
			this.TBSecMotCur.TabIndex = 101;
			this.TBSecMotCur.Text = "SecMotCur";
			this.TBSecMotCur.MouseEnter += new System.EventHandler(this.TBSecMotCur_MouseEnter);
			this.TBSecMotCur.MouseLeave += new System.EventHandler(this.TBSecMotCur_MouseLeave);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.TBSecLoopFreq);
			this.groupBox1.Controls.Add(this.TBPriLoopFreq);
			this.groupBox1.Controls.Add(this.TBSecTemp);
			this.groupBox1.Controls.Add(this.TBPriTemp);
			this.groupBox1.Controls.Add(this.TBPriMotVolts);
			this.groupBox1.Controls.Add(this.TBSecTripInfo);
			this.groupBox1.Controls.Add(this.TBSecMotVolts);
			this.groupBox1.Controls.Add(this.TBPriTripInfo);
			this.groupBox1.Controls.Add(this.TBSecError);
			this.groupBox1.Controls.Add(this.TBPriError);
			this.groupBox1.Controls.Add(this.TBPriMotCur);
			this.groupBox1.Controls.Add(this.TBPriPWM);
			this.groupBox1.Controls.Add(this.TBCPUTemp);
			this.groupBox1.Controls.Add(this.TBVolts);
			this.groupBox1.Controls.Add(this.TBFirmware);
			this.groupBox1.Controls.Add(this.TBSecPWM);
			this.groupBox1.Controls.Add(this.TBSecMotCur);
			this.groupBox1.Location = new System.Drawing.Point(13, 223);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(522, 137);
			this.groupBox1.TabIndex = 104;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Controller Data:  Hover mouse over Textbox for info....";
			// 
			// TBSecLoopFreq
			// 
			this.TBSecLoopFreq.Location = new System.Drawing.Point(416, 12);
			this.TBSecLoopFreq.Name = "TBSecLoopFreq";
			this.TBSecLoopFreq.ReadOnly = true;
			this.TBSecLoopFreq.Size = new System.Drawing.Size(106, 20);
			this.TBSecLoopFreq.TabIndex = 113;
			this.TBSecLoopFreq.Text = "SecLoopFreq";
			// 
			// TBPriLoopFreq
			// 
			this.TBPriLoopFreq.Location = new System.Drawing.Point(2, 13);
			this.TBPriLoopFreq.Name = "TBPriLoopFreq";
			this.TBPriLoopFreq.ReadOnly = true;
			this.TBPriLoopFreq.Size = new System.Drawing.Size(108, 20);
			this.TBPriLoopFreq.TabIndex = 112;
			this.TBPriLoopFreq.Text = "PriLoopFreq   ";
			// 
			// TBSecTemp
			// 
			this.TBSecTemp.Location = new System.Drawing.Point(323, 12);
			this.TBSecTemp.Name = "TBSecTemp";
			this.TBSecTemp.ReadOnly = true;
			this.TBSecTemp.Size = new System.Drawing.Size(87, 20);
			this.TBSecTemp.TabIndex = 111;
			this.TBSecTemp.Text = "SecTemp";
			// 
			// TBPriTemp
			// 
			this.TBPriTemp.Location = new System.Drawing.Point(115, 12);
			this.TBPriTemp.Name = "TBPriTemp";
			this.TBPriTemp.ReadOnly = true;
			this.TBPriTemp.Size = new System.Drawing.Size(88, 20);
			this.TBPriTemp.TabIndex = 110;
			this.TBPriTemp.Text = "PriTemp ";
			// 
			// TBPriMotVolts
			// 
			this.TBPriMotVolts.Location = new System.Drawing.Point(117, 66);
			this.TBPriMotVolts.Name = "TBPriMotVolts";
			this.TBPriMotVolts.ReadOnly = true;
			this.TBPriMotVolts.Size = new System.Drawing.Size(86, 20);
			this.TBPriMotVolts.TabIndex = 109;
			this.TBPriMotVolts.Text = "PriMotVolts";
			// 
			// TBSecTripInfo
			// 
			this.TBSecTripInfo.Location = new System.Drawing.Point(284, 92);
			this.TBSecTripInfo.Multiline = true;
			this.TBSecTripInfo.Name = "TBSecTripInfo";
			this.TBSecTripInfo.Size = new System.Drawing.Size(233, 39);
			this.TBSecTripInfo.TabIndex = 108;
			this.TBSecTripInfo.Text = "SecTripInfo";
			// 
			// TBSecMotVolts
			// 
			this.TBSecMotVolts.Location = new System.Drawing.Point(323, 69);
			this.TBSecMotVolts.Name = "TBSecMotVolts";
			this.TBSecMotVolts.ReadOnly = true;
			this.TBSecMotVolts.Size = new System.Drawing.Size(87, 20);
			this.TBSecMotVolts.TabIndex = 107;
			this.TBSecMotVolts.Text = "SecMotVolts";
			// 
			// TBPriTripInfo
			// 
			this.TBPriTripInfo.Location = new System.Drawing.Point(6, 92);
			this.TBPriTripInfo.Multiline = true;
			this.TBPriTripInfo.Name = "TBPriTripInfo";
			this.TBPriTripInfo.Size = new System.Drawing.Size(245, 39);
			this.TBPriTripInfo.TabIndex = 106;
			this.TBPriTripInfo.Text = "PriTripInfo";
			// 
			// TBSecError
			// 
			this.TBSecError.Location = new System.Drawing.Point(324, 38);
			this.TBSecError.Name = "TBSecError";
			this.TBSecError.ReadOnly = true;
			this.TBSecError.Size = new System.Drawing.Size(87, 20);
			this.TBSecError.TabIndex = 105;
			this.TBSecError.Text = "SecError";
			this.TBSecError.MouseEnter += new System.EventHandler(this.TBSecError_MouseEnter);
			this.TBSecError.MouseLeave += new System.EventHandler(this.TBSecError_MouseLeave);
			// 
			// TBPriError
			// 
			this.TBPriError.Location = new System.Drawing.Point(117, 36);
			this.TBPriError.Name = "TBPriError";
			this.TBPriError.ReadOnly = true;
			this.TBPriError.Size = new System.Drawing.Size(86, 20);
			this.TBPriError.TabIndex = 104;
			this.TBPriError.Text = "PriError";
			this.TBPriError.MouseEnter += new System.EventHandler(this.TBPriError_MouseEnter);
			this.TBPriError.MouseLeave += new System.EventHandler(this.TBPriError_MouseLeave);
			// 
			// TBReceive
			// 
			this.TBReceive.AcceptsReturn = true;
			this.TBReceive.Location = new System.Drawing.Point(121, 19);
			this.TBReceive.Multiline = true;
			this.TBReceive.Name = "TBReceive";
			this.TBReceive.ReadOnly = true;
			this.TBReceive.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.TBReceive.Size = new System.Drawing.Size(417, 104);
			this.TBReceive.TabIndex = 106;
			// 
			// TBTransmit
			// 
			this.TBTransmit.Location = new System.Drawing.Point(5, 19);
			this.TBTransmit.Multiline = true;
			this.TBTransmit.Name = "TBTransmit";
			this.TBTransmit.Size = new System.Drawing.Size(110, 104);
			this.TBTransmit.TabIndex = 107;
			this.TBTransmit.TextChanged += new System.EventHandler(this.TBTransmit_TextChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.TBReceive);
			this.groupBox2.Controls.Add(this.TBTransmit);
			this.groupBox2.Location = new System.Drawing.Point(7, 391);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(543, 129);
			this.groupBox2.TabIndex = 110;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Type Here.....       Terminal Window              Controller Response";
			// 
			// BTHelp
			// 
			this.BTHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTHelp.Location = new System.Drawing.Point(484, 169);
			this.BTHelp.Name = "BTHelp";
			this.BTHelp.Size = new System.Drawing.Size(61, 28);
			this.BTHelp.TabIndex = 111;
			this.BTHelp.Text = "HELP";
			this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
			// 
			// TBAzPotAngle
			// 
			this.TBAzPotAngle.Location = new System.Drawing.Point(7, 195);
			this.TBAzPotAngle.Name = "TBAzPotAngle";
			this.TBAzPotAngle.Size = new System.Drawing.Size(215, 20);
			this.TBAzPotAngle.TabIndex = 116;
			this.TBAzPotAngle.Text = "textBox1";
			// 
			// TBAlPotAngle
			// 
			this.TBAlPotAngle.Location = new System.Drawing.Point(225, 197);
			this.TBAlPotAngle.Name = "TBAlPotAngle";
			this.TBAlPotAngle.Size = new System.Drawing.Size(213, 20);
			this.TBAlPotAngle.TabIndex = 117;
			this.TBAlPotAngle.Text = "textBox2";
			// 
			// BTAnglesToPots
			// 
			this.BTAnglesToPots.Location = new System.Drawing.Point(443, 197);
			this.BTAnglesToPots.Name = "BTAnglesToPots";
			this.BTAnglesToPots.Size = new System.Drawing.Size(109, 21);
			this.BTAnglesToPots.TabIndex = 118;
			this.BTAnglesToPots.Text = "Set Angles To Pots";
			this.BTAnglesToPots.Click += new System.EventHandler(this.BTAnglesToPots_Click);
			// 
			// LBDiffRA
			// 
			this.LBDiffRA.Location = new System.Drawing.Point(16, 140);
			this.LBDiffRA.Name = "LBDiffRA";
			this.LBDiffRA.Size = new System.Drawing.Size(248, 15);
			this.LBDiffRA.TabIndex = 120;
			this.LBDiffRA.Text = "DiffRA";
			// 
			// LBDiffDec
			// 
			this.LBDiffDec.Location = new System.Drawing.Point(294, 140);
			this.LBDiffDec.Name = "LBDiffDec";
			this.LBDiffDec.Size = new System.Drawing.Size(244, 15);
			this.LBDiffDec.TabIndex = 121;
			this.LBDiffDec.Text = "DiffDec";
			// 
			// BTToManual
			// 
			this.BTToManual.Location = new System.Drawing.Point(13, 9);
			this.BTToManual.Name = "BTToManual";
			this.BTToManual.Size = new System.Drawing.Size(144, 21);
			this.BTToManual.TabIndex = 122;
			this.BTToManual.Text = "To Manual (Blinky Mode)";
			this.BTToManual.Click += new System.EventHandler(this.BTToManual_Click);
			// 
			// BTTune
			// 
			this.BTTune.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTTune.Location = new System.Drawing.Point(420, 169);
			this.BTTune.Name = "BTTune";
			this.BTTune.Size = new System.Drawing.Size(61, 28);
			this.BTTune.TabIndex = 123;
			this.BTTune.Text = "TUNE";
			this.BTTune.Click += new System.EventHandler(this.BTTune_Click);
			// 
			// BTResetErrorsAz
			// 
			this.BTResetErrorsAz.Location = new System.Drawing.Point(5, 364);
			this.BTResetErrorsAz.Name = "BTResetErrorsAz";
			this.BTResetErrorsAz.Size = new System.Drawing.Size(119, 21);
			this.BTResetErrorsAz.TabIndex = 126;
			this.BTResetErrorsAz.Text = "Reset Errors";
			this.BTResetErrorsAz.Click += new System.EventHandler(this.BTResetErrorsAz_Click);
			// 
			// BTRenewMotAngleAz
			// 
			this.BTRenewMotAngleAz.Location = new System.Drawing.Point(128, 364);
			this.BTRenewMotAngleAz.Name = "BTRenewMotAngleAz";
			this.BTRenewMotAngleAz.Size = new System.Drawing.Size(119, 21);
			this.BTRenewMotAngleAz.TabIndex = 124;
			this.BTRenewMotAngleAz.Text = "Renew Motor Angle";
			this.BTRenewMotAngleAz.Click += new System.EventHandler(this.BTRenewMotAngleAz_Click);
			// 
			// BTResetErrorsAl
			// 
			this.BTResetErrorsAl.Location = new System.Drawing.Point(297, 364);
			this.BTResetErrorsAl.Name = "BTResetErrorsAl";
			this.BTResetErrorsAl.Size = new System.Drawing.Size(119, 21);
			this.BTResetErrorsAl.TabIndex = 128;
			this.BTResetErrorsAl.Text = "Reset Errors";
			this.BTResetErrorsAl.Click += new System.EventHandler(this.BTResetErrorsAl_Click);
			// 
			// BTRenewMotAngleAl
			// 
			this.BTRenewMotAngleAl.Location = new System.Drawing.Point(420, 364);
			this.BTRenewMotAngleAl.Name = "BTRenewMotAngleAl";
			this.BTRenewMotAngleAl.Size = new System.Drawing.Size(119, 21);
			this.BTRenewMotAngleAl.TabIndex = 127;
			this.BTRenewMotAngleAl.Text = "Renew Motor Angle";
			this.BTRenewMotAngleAl.Click += new System.EventHandler(this.BTRenewMotAngleAl_Click);
			// 
			// CBOffsetRaw
			// 
			this.CBOffsetRaw.Location = new System.Drawing.Point(2, 175);
			this.CBOffsetRaw.Name = "CBOffsetRaw";
			this.CBOffsetRaw.Size = new System.Drawing.Size(167, 20);
			this.CBOffsetRaw.TabIndex = 129;
			this.CBOffsetRaw.Text = "Use Raw Ticks (Offsets)";
			this.CBOffsetRaw.CheckedChanged += new System.EventHandler(this.CBOffsetRaw_CheckedChanged);
			// 
			// CBAnglesNoOffsets
			// 
			this.CBAnglesNoOffsets.Location = new System.Drawing.Point(180, 155);
			this.CBAnglesNoOffsets.Name = "CBAnglesNoOffsets";
			this.CBAnglesNoOffsets.Size = new System.Drawing.Size(186, 20);
			this.CBAnglesNoOffsets.TabIndex = 131;
			this.CBAnglesNoOffsets.Text = "Use Scope Angles (No Offsets)";
			this.CBAnglesNoOffsets.CheckedChanged += new System.EventHandler(this.CBAnglesNoOffsets_CheckedChanged);
			// 
			// CBAngles
			// 
			this.CBAngles.Checked = true;
			this.CBAngles.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CBAngles.Location = new System.Drawing.Point(2, 156);
			this.CBAngles.Name = "CBAngles";
			this.CBAngles.Size = new System.Drawing.Size(172, 20);
			this.CBAngles.TabIndex = 130;
			this.CBAngles.Text = "Use Scope Angles (Offsets)";
			this.CBAngles.CheckedChanged += new System.EventHandler(this.CBAngles_CheckedChanged);
			// 
			// AdjustAngles
			// 
			this.ClientSize = new System.Drawing.Size(551, 532);
			this.Controls.Add(this.BTDismiss);
			this.Controls.Add(this.CBAnglesNoOffsets);
			this.Controls.Add(this.CBAngles);
			this.Controls.Add(this.CBOffsetRaw);
			this.Controls.Add(this.BTResetErrorsAl);
			this.Controls.Add(this.BTRenewMotAngleAl);
			this.Controls.Add(this.BTResetErrorsAz);
			this.Controls.Add(this.BTRenewMotAngleAz);
			this.Controls.Add(this.BTTune);
			this.Controls.Add(this.BTToManual);
			this.Controls.Add(this.LBDiffDec);
			this.Controls.Add(this.LBDiffRA);
			this.Controls.Add(this.BTAnglesToPots);
			this.Controls.Add(this.TBAlPotAngle);
			this.Controls.Add(this.TBAzPotAngle);
			this.Controls.Add(this.SecMtrAng);
			this.Controls.Add(this.PriMotAng);
			this.Controls.Add(this.PriScpAng);
			this.Controls.Add(this.SecScpAng);
			this.Controls.Add(this.BTHelp);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.CBRaw);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.SecScp2Mtr);
			this.Controls.Add(this.PriScp2Mtr);
			this.Controls.Add(this.SecMtr2Scp);
			this.Controls.Add(this.PriMtr2Scp);
			this.Controls.Add(this.BTSetColors);
			this.Controls.Add(this.groupBox2);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AdjustAngles";
			this.Text = "Controller Stuff....";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AdjustAngles_Closing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		/// <summary>
		/// Refreshes the whole window from TelCon in a fixed order: the manual/auto button label,
		/// the potentiometer readouts, the four angle boxes and their differences, any All Red or
		/// color change, and then the controller data group. That last part is read straight from
		/// TelCon for a brushless controller, or from one polled command for any other.
		/// </summary>
		internal void AATimer()
		{
			// Timer to update all values visible in window..
			if (InTimer) return;
			InTimer = true;
			TmrCtr++;
			if (TelCon.AzMotorMan || TelCon.AlMotorMan)
			{
				BTToManual.Text = "Motors To Auto";
			}
			else
			{
				BTToManual.Text = "To Manual (Blinky Mode)";
			}
			// CBRaw takes priority over CBOffsetRaw; with neither checked, the pot angles are
			// shown in degrees to one decimal. For example, 0.5 rad × 57.2958 = 28.6.
			if (CBRaw.Checked)
			{
				TBAzPotAngle.Text = "Azimuth/RA Pot A/D=" + TelCon.scAvgAIn0;
				TBAlPotAngle.Text = "Altitude/Dec Pot A/D=" + TelCon.scAvgAIn1;
			}
			else if (CBOffsetRaw.Checked)
			{
				TBAzPotAngle.Text = "Azimuth/RA Pot AfterMath=" + Math.Round(TelCon.PotAngleAfterMathAz, 1);
				TBAlPotAngle.Text = "Altitude/Dec Pot AfterMath=" + Math.Round(TelCon.PotAngleAfterMathAl, 1);
			}
			else
			{
				// Convert from radians to degrees, this works for at least +- 2 * PI
				TBAzPotAngle.Text = "Azimuth/RA Pot Angle=" + Math.Round(TelCon.GetAzPotAngle() * RADIANS_2_DEGREES, 1);
				TBAlPotAngle.Text = "Altitude/Dec Pot Angle=" + Math.Round(TelCon.GetAlPotAngle() * RADIANS_2_DEGREES, 1);
			}
			// STEP 2: Angle displays.
			if (CBRaw.Checked)
			{
				// Raw mode shows unconverted tick counts and no difference, because motor and
				// scope ticks use different ticks-per-rev scales.
				PriMotAng.Text = "Primary Motor Enc Raw=" + Math.Round(TelCon.AzMotEncRaw);
				PriScpAng.Text = "Primary Scope Enc Raw=" + Math.Round(TelCon.AzScpEncRaw);
				SecMtrAng.Text = "Secondary Motor Enc Raw=" + Math.Round(TelCon.AlMotEncRaw);
				SecScpAng.Text = "Secondary Scope Enc Raw=" + Math.Round(TelCon.AlScpEncRaw);
				LBDiffRA.Text = "Diff=" + "xx";
				LBDiffDec.Text = "Diff=" + "xx";
			}
			else if (CBOffsetRaw.Checked)
			{
				PriMotAng.Text = "Primary Motor Enc Offset=" + Math.Round(TelCon.scAzMotEncLoc);
				PriScpAng.Text = "Primary Scope Enc Offset=" + Math.Round(TelCon.scAzScpEncLoc);
				SecMtrAng.Text = "Secondary Motor Enc Offset=" + Math.Round(TelCon.scAlMotEncLoc);
				SecScpAng.Text = "Secondary Scope Enc Offset=" + Math.Round(TelCon.scAlScpEncLoc);
				LBDiffRA.Text = "Diff=" + "xx";
				LBDiffDec.Text = "Diff=" + "xx";
			}
			else if (CBAnglesNoOffsets.Checked)
			{
				// Ticks become radians as ticks / ticksPerRev × 2π. For example, 5000 of 20000
				// ticks gives π/2, which Rads2Degs shows as 90:00:00. The Diff labels in this
				// branch still use the offset locations, as the default branch does.
				PriMotAng.Text = "R/A or Azimuth Motor " + Rads2Degs(TelCon.AzMotEncRaw / TelCon.AzMotorTicksPerRev * 2.0 * Math.PI);
				PriScpAng.Text = "R/A or Azimuth Scope Encoder " + Rads2Degs(TelCon.AzScpEncRaw / TelCon.AzScopeTicksPerRev * 2.0 * Math.PI);
				SecMtrAng.Text = "Dec or Altitude Motor " + Rads2Degs(TelCon.AlMotEncRaw / TelCon.AlMotorTicksPerRev * 2.0 * Math.PI);
				SecScpAng.Text = "Dec or Altitude Scope Encoder " + Rads2Degs(TelCon.AlScpEncRaw / TelCon.AlScopeTicksPerRev * 2.0 * Math.PI);
				// Motor angle minus scope angle for the same axis, both in radians before
				// formatting; a negative result is shown with a leading '-'.
				LBDiffRA.Text = "Diff=" + Rads2Degs((TelCon.scAzMotEncLoc / TelCon.AzMotorTicksPerRev * 2.0 * Math.PI)
					- (TelCon.scAzScpEncLoc / TelCon.AzScopeTicksPerRev * 2.0 * Math.PI));
				LBDiffDec.Text = "Diff=" + Rads2Degs((TelCon.scAlMotEncLoc / TelCon.AlMotorTicksPerRev * 2.0 * Math.PI)
					- (TelCon.scAlScpEncLoc / TelCon.AlScopeTicksPerRev * 2.0 * Math.PI));
			}
			else
			{
				// In the default mode, the secondary axis shows TelCon.GAlMot and TelCon.GAlScp,
				// passed to Rads2Degs as radians, rather than converted tick counts.
				PriMotAng.Text = "R/A or Azimuth Motor " + Rads2Degs(TelCon.scAzMotEncLoc / TelCon.AzMotorTicksPerRev * 2.0 * Math.PI);
				PriScpAng.Text = "R/A or Azimuth Scope Encoder " + Rads2Degs(TelCon.scAzScpEncLoc / TelCon.AzScopeTicksPerRev * 2.0 * Math.PI);
				SecMtrAng.Text = "Dec or Altitude Motor " + Rads2Degs(TelCon.GAlMot);
				SecScpAng.Text = "Dec or Altitude Scope Encoder " + Rads2Degs(TelCon.GAlScp);
				LBDiffRA.Text = "Diff=" + Rads2Degs((TelCon.scAzMotEncLoc / TelCon.AzMotorTicksPerRev * 2.0 * Math.PI) 
					- (TelCon.scAzScpEncLoc / TelCon.AzScopeTicksPerRev * 2.0 * Math.PI));
				LBDiffDec.Text = "Diff=" + Rads2Degs((TelCon.scAlMotEncLoc / TelCon.AlMotorTicksPerRev * 2.0 * Math.PI)
					- (TelCon.scAlScpEncLoc / TelCon.AlScopeTicksPerRev * 2.0 * Math.PI));
			}
			// Runs only when TelCon.AllRed differs from the last applied state, switching between
			// the red scheme and the restored colors.
			if (MyAllRed != TelCon.AllRed)
			{
				MyAllRed = TelCon.AllRed;
				if(TelCon.AllRed) AllRedC.MakeAllRed();
				else AllRedC.RestoreColors();
			}
			if (cs != null)
			{
				// Changed is cleared before the colors are reloaded, so each change is applied
				// once on the next call.
				if (cs.Changed)
				{
					cs.Changed = false;
					// Get the current color values
					FGTextColor = cs.FGTextColor;
					BGTextColor = cs.BGTextColor;
					FGTextBoxColor = cs.FGTextBoxColor;
					BGTextBoxColor = cs.BGTextBoxColor;
					FGButtColor = cs.FGButtColor;
					BGButtColor = cs.BGButtColor;
					FGWinColor = cs.FGWinColor;
					BGWinColor = cs.BGWinColor;
					FGGroupBoxColor = cs.FGGroupBoxColor;
					BGGroupBoxColor = cs.BGGroupBoxColor;
					FGCheckBoxColor = cs.FGCheckBoxColor;
					BGCheckBoxColor = cs.BGCheckBoxColor;
					UpdateColors();
				}
			}
			// The brushless branch sends no commands and only formats values TelCon already holds.
			// It hides the supply-volts box and shows the per-axis volts and temperature boxes,
			// which the other branch hides.
			if(TelCon.scBrushlessController)
			{
				TBVolts.Visible = false;
				TBPriMotVolts.Visible = TBSecMotVolts.Visible = TBPriTemp.Visible = TBSecTemp.Visible = true;
				TBPriPWM.Text = "PWM=" + TelCon.BLPIDOutAz;
				TBSecPWM.Text = "PWM=" + TelCon.BLPIDOutAl;
				TBPriMotCur.Text = "Cur=" + TelCon.BLMotorCurrAz.ToString();
				TBSecMotCur.Text = "Cur=" + TelCon.BLMotorCurrAl.ToString();
				TBPriError.Text = "Err=" + TelCon.BLPositionErrorAz.ToString();
				TBSecError.Text = "Err=" + TelCon.BLPositionErrorAl.ToString();
				TBPriMotVolts.Text = "Vlts=" + TelCon.BLMotorVoltsAz.ToString();
				TBSecMotVolts.Text = "Vlts=" + TelCon.BLMotorVoltsAl.ToString();
				TBPriTemp.Text = "Temp=" + TelCon.BLCPUTempAz.ToString() + " F";
				TBSecTemp.Text = "Temp=" + TelCon.BLCPUTempAl.ToString() + " F";
				TBCPUTemp.Text = "Temp=" + TelCon.scScpTemp.ToString() + " F";
				TBSecLoopFreq.Text = "LoopFreq=" + Math.Round(MyUtil.ServoLoopFreqSec, 1);
				TBPriLoopFreq.Text = "LoopFreq=" + Math.Round(MyUtil.ServoLoopFreqPri, 1);
				// Each set bit adds its own line. For example, error bits 18 (2 + 16) give
				// "OverCurrent Hardware" and "OverTemp Error". A nonzero value with none of the
				// listed bits set leaves the text empty.
				string Pe = "No Errors";
				if (TelCon.BLErrorBitsAz != 0)
				{
					Pe = "";
					if ((TelCon.BLErrorBitsAz & 1) != 0) Pe += "Gate Volts Low\r\n";
					if ((TelCon.BLErrorBitsAz & 2) != 0) Pe += "OverCurrent Hardware\r\n";
					if ((TelCon.BLErrorBitsAz & 4) != 0) Pe += "OverCurrent Firmware\r\n";
					if ((TelCon.BLErrorBitsAz & 8) != 0) Pe += "Motor Volts Low\r\n";
					if ((TelCon.BLErrorBitsAz & 16) != 0) Pe += "OverTemp Error\r\n";
					if ((TelCon.BLErrorBitsAz & 32) != 0) Pe += "Needs Reset\r\n";
					if ((TelCon.BLErrorBitsAz & 64) != 0) Pe += "Limit-\r\n";
					if ((TelCon.BLErrorBitsAz & 128) != 0) Pe += "Limit+\r\n";
					if ((TelCon.BLErrorBitsAz & 256) != 0) Pe += "Timed Over Current\r\n";
					if ((TelCon.BLErrorBitsAz & 2048) != 0) Pe += "Checksum Error\r\n";
					if ((TelCon.BLErrorBitsAz & 1024) != 0) Pe += "Biss Encoder Error\r\n";
					if ((TelCon.BLErrorBitsAz & 512) != 0) Pe += "Position Error\r\n";
				}
				string Se = "No Errors";
				if (TelCon.BLErrorBitsAl != 0)
				{
					Se = "";
					if ((TelCon.BLErrorBitsAl & 1) != 0) Se += "Gate Volts Low\r\n";
					if ((TelCon.BLErrorBitsAl & 2) != 0) Se += "OverCurrent Hardware\r\n";
					if ((TelCon.BLErrorBitsAl & 4) != 0) Se += "OverCurrent Firmware\r\n";
					if ((TelCon.BLErrorBitsAl & 8) != 0) Se += "Motor Volts Low\r\n";
					if ((TelCon.BLErrorBitsAl & 16) != 0) Se += "OverTemp Error\r\n";
					if ((TelCon.BLErrorBitsAl & 32) != 0) Se += "Needs Reset\r\n";
					if ((TelCon.BLErrorBitsAl & 64) != 0) Se += "Limit-\r\n";
					if ((TelCon.BLErrorBitsAl & 128) != 0) Se += "Limit+\r\n";
					if ((TelCon.BLErrorBitsAl & 256) != 0) Se += "Timed Over Current\r\n";
					if ((TelCon.BLErrorBitsAl & 2048) != 0) Se += "Checksum Error\r\n";
					if ((TelCon.BLErrorBitsAl & 1024) != 0) Se += "Biss Encoder Error\r\n";
					if ((TelCon.BLErrorBitsAl & 512) != 0) Se += "Position Error\r\n";
				}
				// The Blinky prefix is added after decoding, so it also precedes "No Errors".
				if (TelCon.AlMotorMan) Se = "Motor In Blinky: " + Se;
				if (TelCon.AzMotorMan) Pe = "Motor In Blinky: " + Pe;
				TBPriTripInfo.Text = Pe;
				TBSecTripInfo.Text = Se;
			}
			else
			{
				// The trip boxes start with the manual or auto state, and each active limit switch
				// adds one more line.
				string Firm, S;
				if (TelCon.AzMotorMan) TBPriTripInfo.Text = "Motor In Blinky";
				else TBPriTripInfo.Text = "Motor in Auto";
				if (TelCon.AlMotorMan) TBSecTripInfo.Text = "Motor In Blinky";
				else TBSecTripInfo.Text = "Motor in Auto";
				if (TelCon.LimitMinusAz) TBPriTripInfo.Text += "\r\n" + "Limit Switch Minus Activated";
				if (TelCon.LimitPlusAz) TBPriTripInfo.Text += "\r\n" + "Limit Switch Plus Activated";
				if (TelCon.LimitMinusAl) TBSecTripInfo.Text += "\r\n" + "Limit Switch Minus Activated";
				if (TelCon.LimitPlusAl) TBSecTripInfo.Text += "\r\n" + "Limit Switch Plus Activated";
				groupBox1.Text = "Controller Data:  Hover mouse over Textbox for info....";
				TBVolts.Visible = true;
				TBPriMotVolts.Visible = TBSecMotVolts.Visible = TBPriTemp.Visible = TBSecTemp.Visible = false;
				// Only the first flag that is set in this chain is served, so each call sends at
				// most one request. The reply's first character must echo the expected letter and
				// be followed by a digit; otherwise the box keeps its current text.
				if (UpdatePriPWM)
				{
					Firm = "YO\r";
					S = SendString(Firm);
					// On a timeout, SendString returns "_\r\n", which fails this test, so the box
					// is left unchanged.
					if (S[0] == 'O' && MyUtil.IsNum(S[1]))
					{
						S = S.Substring(1);
						// The echo letter is dropped, and then the last two characters are removed
						// when more than two remain. For example, "O128\r\n" becomes "128\r\n" and
						// then "128".
						if (S.Length > 2) S = S.Remove(S.Length - 2, 2);
						double TempD2 = 0.0;
						try
						{
							TempD2 = MyUtil.MyConvertToDouble(S);
							// The reading is scaled from 0–255 to a percentage; for example, 128 /
							// 255 × 100 = 50.2, which rounds to 50%.
							TempD2 = ((TempD2) / 255.0) * 100.0;
							TempD2 = Math.Round(TempD2);
							if (UpdatePriPWM) TBPriPWM.Text = TempD2 + "%";
						}
						catch
						{
							TBPriPWM.Text = "Bad";
						}
					}
				}
				else if (UpdatePriCur)
				{
					Firm = "YC\r";
					S = SendString(Firm);
					if (S[0] == 'C' && MyUtil.IsNum(S[1]))
					{
						S = S.Substring(1);
						if (S.Length > 2) S = S.Remove(S.Length - 2, 2);
						double TempD2 = 0.0;
						try
						{
							TempD2 = MyUtil.MyConvertToDouble(S);
							// The multiplier depends on the board. If CNST.PineMt is set it is 5;
							// a version above 8 and below 12 uses 2; a version above 12 uses 4.
							// Any other version, including exactly 12, uses 1. For example, a
							// reading of 150 on version 10 gives 300 / 100 = 3 Amps.
							if (CNST.PineMt) TempD2 = TempD2 * 5;
							else if (TelCon.scCymeRaVersion > 8.0 && TelCon.scCymeRaVersion < 12) TempD2 = TempD2 * 2;
							else if (TelCon.scCymeRaVersion > 12) TempD2 = TempD2 * 4;
							TempD2 = TempD2 / 100.0;
							TempD2 = Math.Round(TempD2, 2);
							if (UpdatePriCur) TBPriMotCur.Text = TempD2 + " Amps";
						}
						catch
						{
							TBPriMotCur.Text = "Bad";
						}
					}
				}
				else if (UpdateSecPWM)
				{
					Firm = "XO\r";
					S = SendString(Firm);
					if (S[0] == 'O' && MyUtil.IsNum(S[1]))
					{
						S = S.Substring(1);
						if (S.Length > 2) S = S.Remove(S.Length - 2, 2);
						double TempD2 = 0.0;
						try
						{
							TempD2 = MyUtil.MyConvertToDouble(S);
							TempD2 = ((TempD2) / 255.0) * 100.0;
							TempD2 = Math.Round(TempD2);
							if (UpdateSecPWM) TBSecPWM.Text = TempD2 + "%";
						}
						catch
						{
							TBSecPWM.Text = "Bad";
						}
					}
				}
				else if (UpdateSecCur)
				{
					Firm = "XC\r";
					S = SendString(Firm);
					if (S[0] == 'C' && MyUtil.IsNum(S[1]))
					{
						S = S.Substring(1);
						if (S.Length > 2) S = S.Remove(S.Length - 2, 2);
						double TempD2 = 0.0;
						try
						{
							TempD2 = MyUtil.MyConvertToDouble(S);
							if (CNST.PineMt) TempD2 = TempD2 * 5;
							else if (TelCon.scCymeRaVersion > 8.0 && TelCon.scCymeRaVersion < 12) TempD2 = TempD2 * 2;
							else if (TelCon.scCymeRaVersion > 12) TempD2 = TempD2 * 4;
							TempD2 = TempD2 / 100.0;
							TempD2 = Math.Round(TempD2, 2);
							if (UpdateSecCur) TBSecMotCur.Text = TempD2 + " Amps";
						}
						catch
						{
							TBSecMotCur.Text = "Bad";
						}
					}
				}
				else if (UpdateVolts)
				{
					Firm = "XJ\r";
					S = SendString(Firm);
					if (S[0] == 'J' && MyUtil.IsNum(S[1]))
					{
						S = S.Substring(1);
						if (S.Length > 2) S = S.Remove(S.Length - 2, 2);
						double TempD2 = 0.0;
						try
						{
							TempD2 = MyUtil.MyConvertToDouble(S);
							// The reading is in tenths of a volt; for example, 125 is shown as
							// 12.5 Volts.
							TempD2 = TempD2 / 10.0;
							TempD2 = Math.Round(TempD2, 1);
							if (UpdateVolts) TBVolts.Text = TempD2 + " Volts";
						}
						catch
						{
							TBVolts.Text = "Bad";
						}
					}
				}
				else if (UpdateTemp)
				{
					Firm = "XH\r";
					S = SendString(Firm);
					if (S[0] == 'H' && MyUtil.IsNum(S[1]))
					{
						S = S.Substring(1);
						if (S.Length > 2) S = S.Remove(S.Length - 2, 2);
						double TempD2 = 0.0;
						try
						{
							TempD2 = MyUtil.MyConvertToDouble(S);
							if (UpdateTemp) TBCPUTemp.Text = TempD2 + " Deg's F";
						}
						catch
						{
							TBCPUTemp.Text = "Bad";
						}
					}
				}
				else if (UpdatePriError)
				{
					Firm = "YE\r";
					S = SendString(Firm);
					if (S[0] == 'E' && MyUtil.IsNum(S[1]))
					{
						S = S.Substring(1);
						if (S.Length > 2) S = S.Remove(S.Length - 2, 2);
						double TempD2 = 0.0;
						try
						{
							TempD2 = MyUtil.MyConvertToDouble(S);
							if (UpdatePriError) TBPriError.Text = TempD2 + " Error";
						}
						catch
						{
							TBPriError.Text = "Bad";
						}
					}
				}
				else if (UpdateSecError)
				{
					Firm = "XE\r";
					S = SendString(Firm);
					if (S[0] == 'E' && MyUtil.IsNum(S[1]))
					{
						S = S.Substring(1);
						if (S.Length > 2) S = S.Remove(S.Length - 2, 2);
						double TempD2 = 0.0;
						try
						{
							TempD2 = MyUtil.MyConvertToDouble(S);
							if (UpdateSecError) TBSecError.Text = TempD2 + " Error";
						}
						catch
						{
							TBSecError.Text = "Bad";
						}
					}
				}
			}
			InTimer = false;
		}
		/// <summary>
		/// The Closing handler clears the same flag, so closing through the title bar has the same
		/// effect.
		/// </summary>
		private void BTDismiss_Click(object sender, System.EventArgs e)
		{
			// User wants to be rid of this annoyance, permanently
			TelCon.AdjustAnglesWinUp = false;
			Close();
		}
		/// <summary>
		/// Converts the primary motor location to radians, asks for confirmation showing that
		/// angle, and then writes the same angle as primary scope encoder ticks.
		/// </summary>
		private void PriMtr2Scp_Click(object sender, System.EventArgs e)
		{
			// Primary Motor to Scope Angle
			double T, P;
			T = TelCon.scAzMotEncLoc / TelCon.AzMotorTicksPerRev * 2.0 * Math.PI;
			if (MyUtil.YesNo("New Primary Scope Encoder Angle = " + ToStrings.Rads2Degs(T, 0), "Please Confirm", 0, TelCon.AllRed, false))
			{
				// Recomputed after the modal dialog returns, so the value written matches the
				// motor location at confirmation time, not when the prompt was built.
				T = TelCon.scAzMotEncLoc / TelCon.AzMotorTicksPerRev * 2.0 * Math.PI;
				// Radians go back to ticks on the scope scale. For example, T = π/2 with 8000
				// scope ticks per rev gives P = 2000.
				P = T / (2.0 * Math.PI) * TelCon.AzScopeTicksPerRev;
				TelCon.scSetNewAzScpLoc(P, false);
			}
		}
		/// <summary>
		/// The reverse of PriMtr2Scp_Click: the scope encoder angle is written to the motor as
		/// motor ticks, after the same confirmation and recomputation.
		/// </summary>
		private void PriScp2Mtr_Click(object sender, System.EventArgs e)
		{
			// Primary Scope Encoder to Motor Angle
			double T, P;
			T = TelCon.scAzScpEncLoc / TelCon.AzScopeTicksPerRev * 2.0 * Math.PI;
			if (MyUtil.YesNo("New Primary Motor Encoder Angle = " + ToStrings.Rads2Degs(T, 0), "Please Confirm", 0, TelCon.AllRed, false))
			{
				T = TelCon.scAzScpEncLoc / TelCon.AzScopeTicksPerRev * 2.0 * Math.PI;
				P = T / (2.0 * Math.PI) * TelCon.AzMotorTicksPerRev;
				TelCon.scSetNewAzMotLoc(P, false, 18);
			}
		}
		/// <summary>
		/// Same steps as the primary version, plus an update of scLookingEast from the new angle.
		/// </summary>
		private void SecMtr2Scp_Click(object sender, System.EventArgs e)
		{
			// Secondary Motor to Scope Angle
			double T;
			double S;
			T = TelCon.scAlMotEncLoc / TelCon.AlMotorTicksPerRev * 2.0 * Math.PI;
			if (MyUtil.YesNo("New Secondary Scope Encoder Angle = " + ToStrings.Rads2Degs(T, 0), "Please Confirm", 0, TelCon.AllRed, false))
			{
				T = TelCon.scAlMotEncLoc / TelCon.AlMotorTicksPerRev * 2.0 * Math.PI;
				S = T / (2.0 * Math.PI) * TelCon.AlScopeTicksPerRev;
				// scLookingEast is true only when the secondary angle is above π/2 (90°); exactly
				// 90° counts as not east.
				if (T > (Math.PI / 2.0)) TelCon.scLookingEast = true;
				else TelCon.scLookingEast = false;
				TelCon.scSetNewAlScpLoc(S, false);
			}
		}
		/// <summary>
		/// Copies the secondary scope encoder angle onto the motor and updates scLookingEast by the
		/// same 90° rule.
		/// </summary>
		private void SecScp2Mtr_Click(object sender, System.EventArgs e)
		{
			// Secondary Scope Encoder to Motor Angle
			double T;
			double M;
			T = TelCon.scAlScpEncLoc / TelCon.AlScopeTicksPerRev * 2.0 * Math.PI;
			if (MyUtil.YesNo("New Secondary Motor Encoder Angle = " + ToStrings.Rads2Degs(T, 0), "Please Confirm", 0, TelCon.AllRed, false))
			{
				T = TelCon.scAlScpEncLoc / TelCon.AlScopeTicksPerRev * 2.0 * Math.PI;
				M = T / (2.0 * Math.PI) * TelCon.AlMotorTicksPerRev;
				if (T > (Math.PI / 2.0)) TelCon.scLookingEast = true;
				else TelCon.scLookingEast = false;
				TelCon.SetNewAlMotLoc(M, false, 135);
			}
		}
		private void BTSetColors_Click(object sender, System.EventArgs e)
		{
			// User wants to select some colors for me...
			cs.Show();
		}
		/// <summary>
		/// Runs for every close, including the one triggered by Dismiss.
		/// </summary>
		private void AdjustAngles_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Clean up and go away
			TelCon.AdjustAnglesWinUp = false;
		}
		/// <summary>
		/// Enter adds a line, so the line count grows and the line just finished, at index
		/// LastXmtLines − 1, is sent. For example, typing XJ and pressing Enter makes the count go
		/// from 1 to 2, and Lines[0] = "XJ" is sent.
		/// </summary>
		private void TBTransmit_TextChanged(object sender, System.EventArgs e)
		{
			// See if another line has been typed in the transmit window...
			if (TBTransmit.Lines.Length > LastXmtLines)
			{
				// Yes, see if it is blank.
				if (LastXmtLines > 0)
				{
					// No
					string Temp = TBTransmit.Lines[LastXmtLines - 1];
					string Received;
					int L;
					// The command is upper-cased and ended with a carriage return before sending,
					// so lower-case input works too.
					Temp = Temp.ToUpper();
					Temp += "\r";
					Received = SendString(Temp);
					TBReceive.Text += Received;
					// The caret goes three characters before the end (never below 0) and the box
					// scrolls there, so the newest reply stays in view.
					L = TBReceive.TextLength;
					L -= 3;
					if (L < 0) L = 0;
					TBReceive.Select(L, 0);
					TBReceive.ScrollToCaret();
				}
			}
			// Updated on every change, so deleting lines lowers the count and the next Enter is
			// measured against the smaller value.
			LastXmtLines = TBTransmit.Lines.Length;
		}
		/// <summary>
		/// Sends Command by writing it to TelCon.scASCOMString, then loops until
		/// TelCon.scASCOMReturnString is non-empty.
		/// </summary>
		private string SendString(string Command)
		{
			TelCon.scASCOMString = Command;
			long a = Environment.TickCount;
			while (TelCon.scASCOMReturnString.Length < 1)
			{
				// After 1000 ms without a reply, it returns "_\r\n" in place of a reply.
				if (Environment.TickCount > (a + 1000)) // 1 Second for Failure
				{
					return "_\r\n";
				}
			}
			string R = TelCon.scASCOMReturnString;
			// The shared reply field is cleared after reading, so the next call waits for a fresh
			// reply instead of seeing this one again.
			TelCon.scASCOMReturnString = "";
			// A '\n' is appended, so a reply ending in '\r' ends in "\r\n" when shown in
			// TBReceive.
			return R + '\n';
		}
		private void TBPriPWM_MouseEnter(object sender, System.EventArgs e)
		{
			UpdatePriPWM = true;
		}
		private void TBPriPWM_MouseLeave(object sender, System.EventArgs e)
		{
			UpdatePriPWM = false;
			// Each MouseLeave handler stops its poll and puts back a placeholder label, so a stale
			// reading is not left on screen.
			TBPriPWM.Text = "PriPWM";
		}
		private void TBPriMotCur_MouseEnter(object sender, System.EventArgs e)
		{
			UpdatePriCur = true;
		}
		private void TBPriMotCur_MouseLeave(object sender, System.EventArgs e)
		{
			UpdatePriCur = false;
			TBPriMotCur.Text = "PriMotCur";
		}
		private void TBSecPWM_MouseEnter(object sender, System.EventArgs e)
		{
			UpdateSecPWM = true;
		}
		private void TBSecPWM_MouseLeave(object sender, System.EventArgs e)
		{
			UpdateSecPWM = false;
			TBSecPWM.Text = "SecPWM";
		}
		private void TBSecMotCur_MouseEnter(object sender, System.EventArgs e)
		{
			UpdateSecCur = true;
		}
		private void TBSecMotCur_MouseLeave(object sender, System.EventArgs e)
		{
			UpdateSecCur = false;
			TBSecMotCur.Text = "SecMotCur";
		}
		private void TBVolts_MouseEnter(object sender, System.EventArgs e)
		{
			UpdateVolts = true;
		}
		private void TBVolts_MouseLeave(object sender, System.EventArgs e)
		{
			UpdateVolts = false;
			TBVolts.Text = "Supply Volts";
		}
		private void TBCPUTemp_MouseEnter(object sender, System.EventArgs e)
		{
			UpdateTemp = true;
		}
		private void TBCPUTemp_MouseLeave(object sender, System.EventArgs e)
		{
			UpdateTemp = false;
			TBCPUTemp.Text = "CPUTemp";
		}
		private void TBPriError_MouseEnter(object sender, System.EventArgs e)
		{
			UpdatePriError = true;
		}
		private void TBPriError_MouseLeave(object sender, System.EventArgs e)
		{
			UpdatePriError = false;
			TBPriError.Text = "PriError";
		}
		private void TBSecError_MouseEnter(object sender, System.EventArgs e)
		{
			UpdateSecError = true;
		}
		private void TBSecError_MouseLeave(object sender, System.EventArgs e)
		{
			UpdateSecError = false;
			TBSecError.Text = "SecError";
		}
		private void CBFocRot_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// The help window is shown only when DisplayHelp reports a valid file.
		/// </summary>
		private void BTHelp_Click(object sender, System.EventArgs e)
		{
			// Display help about adjust angles
			DisplayHelp a = new DisplayHelp(CNST.HelpFilePath + "HelpController.rtf"
				, "CymeRa Telescope Driver Controller Help...", TelCon.AllRed);
			if (a.ValidFile) a.Show();
		}
		/// <summary>
		/// Changes the ticks-per-rev value while keeping the current angle. The angle is taken with
		/// the old count, and the location is then rewritten in ticks of the new count. For
		/// example, 5000 of 20000 is π/2, which becomes 10000 of 40000. The other three handlers
		/// below follow the same steps.
		/// </summary>
		private void BTDecMotTicksChg_Click(object sender, System.EventArgs e)
		{
			String Temp;
			double Nnnn, N;
			Temp = MyUtil.GetString(TelCon.AlMotorTicksPerRev.ToString(), "Dec/Al Motor Ticks Per Rev", TelCon.AllRed);
			// Only numeric text of at least six characters is accepted; anything else leaves the
			// count and the location unchanged.
			if (Temp.Length > 5 && MyUtil.StringIsNum(Temp))
			{
				Nnnn = TelCon.scAlMotEncLoc / TelCon.AlMotorTicksPerRev * 2.0 * Math.PI;
				TelCon.AlMotorTicksPerRev = Convert.ToInt32(Temp);
				N = Nnnn / (2.0 * Math.PI) * TelCon.AlMotorTicksPerRev;
				TelCon.scSetNewAlMotLoc(N, false, 14);
			}
		}
		private void BTRAMotTicksChg_Click(object sender, System.EventArgs e)
		{
			String Temp;
			double Nnnn, N;
			Temp = MyUtil.GetString(TelCon.AzMotorTicksPerRev.ToString(), "RA/Azimuth Motor Ticks Per Rev", TelCon.AllRed);
			if (Temp.Length > 5 && MyUtil.StringIsNum(Temp))
			{
				Nnnn = TelCon.scAzMotEncLoc / TelCon.AzMotorTicksPerRev * 2.0 * Math.PI;
				TelCon.AzMotorTicksPerRev = Convert.ToInt32(Temp);
				N = Nnnn / (2.0 * Math.PI) * TelCon.AzMotorTicksPerRev;
				TelCon.scSetNewAzMotLoc(N, false, 12);
			}
		}
		private void BTDecEncTicksChg_Click(object sender, System.EventArgs e)
		{
			String Temp;
			double Nnnn, N;
			Temp = MyUtil.GetString(TelCon.AlScopeTicksPerRev.ToString(), "Dec/Al Scope Encoder Ticks Per Rev", TelCon.AllRed);
			if (Temp.Length > 5 && MyUtil.StringIsNum(Temp))
			{
				Nnnn = TelCon.scAlScpEncLoc / TelCon.AlScopeTicksPerRev * 2.0 * Math.PI;
				TelCon.AlScopeTicksPerRev = Convert.ToInt32(Temp);
				N = Nnnn / (2.0 * Math.PI) * TelCon.AlScopeTicksPerRev;
				TelCon.scSetNewAlScpLoc(N, false);
			}
		}
		private void BTRAEncTicksChg_Click(object sender, System.EventArgs e)
		{
			String Temp;
			double Nnnn, N;
			Temp = MyUtil.GetString(TelCon.AzScopeTicksPerRev.ToString(), "RA/Az Scope Encoder Ticks Per Rev", TelCon.AllRed);
			if (Temp.Length > 5 && MyUtil.StringIsNum(Temp))
			{
				Nnnn = TelCon.scAzScpEncLoc / TelCon.AzScopeTicksPerRev * 2.0 * Math.PI;
				TelCon.AzScopeTicksPerRev = Convert.ToInt32(Temp);
				N = Nnnn / (2.0 * Math.PI) * TelCon.AzScopeTicksPerRev;
				TelCon.scSetNewAzScpLoc(N, false);
			}
		}
		/// <summary>
		/// After confirmation, both axes are set from the potentiometer angles, with each angle
		/// converted to motor ticks and to scope ticks. The altitude axis also sets scLookingEast
		/// by the 90° rule.
		/// </summary>
		private void BTAnglesToPots_Click(object sender, System.EventArgs e)
		{
			double[] D = { 0.0, 0.0, 0.0, 0.0 };
			double A, B;
			if (MyUtil.YesNo("Make Scope angles agree with potentiometers?", "Please Confirm", 0, TelCon.AllRed, false))
			{
				A = TelCon.GetAlPotAngle();
				B = (A / (2.0 * Math.PI) * TelCon.AlMotorTicksPerRev);
				D[1] = A / (2.0 * Math.PI) * TelCon.AlScopeTicksPerRev;
				if (A > (Math.PI / 2.0)) TelCon.scLookingEast = true;
				else TelCon.scLookingEast = false;
				TelCon.scSetNewAlMotLoc(B, false, 15);
				TelCon.scSetNewAlScpLoc(D[1], false);
				A = TelCon.GetAzPotAngle();
				B = (A / (2.0 * Math.PI) * TelCon.AzMotorTicksPerRev);
				D[3] = D[2] = A / (2.0 * Math.PI) * TelCon.AzScopeTicksPerRev;
				TelCon.scSetNewAzMotLoc(B, false, 13);
				TelCon.scSetNewAzScpLoc(D[2], false);
				// Once the locations are written, the scope is marked initialized, tracking and
				// unparked, and the setpoint is moved to the current position.
				TelCon.ScopeInitialized = true;
				TelCon.Tracking = true;
				TelCon.Parked = false;
				TelCon.Parking = 0;
				TelCon.RADecSetpoint2Here(1);
			}
		}
		/// <summary>
		/// Acts as a toggle. If either motor is manual, an auto command string is queued for both
		/// axes and scIntentionalBlinky is cleared; otherwise a manual string is queued and the
		/// flag is set. AATimer updates the button label on its next call.
		/// </summary>
		private void BTToManual_Click(object sender, System.EventArgs e)
		{
			if (TelCon.AlMotorMan || TelCon.AzMotorMan)
			{
				TelCon.scIntentionalBlinky = false;
				TelCon.scASCOMBlindString = "XA\rYA\r";
			}
			else
			{
				TelCon.scIntentionalBlinky = true;
				TelCon.scASCOMBlindString = "YM\rXM\r";
			}
		}
		/// <summary>
		/// After the first click, later clicks only make the existing tuning window visible again.
		/// </summary>
		private void BTTune_Click(object sender, System.EventArgs e)
		{
			// Tuning the controller
			if (tb == null)
			{
				tb = new TuneBrushless(cfg, TelCon);
				tb.Show();
			}
			else tb.Visible = true;
		}
		/// <summary>
		/// This reset button and the three below queue a fixed string on scASCOMBlindString; no
		/// reply is read back here.
		/// </summary>
		private void BTResetErrorsAz_Click(object sender, System.EventArgs e)
		{
			// Reset BL Azimuth Type Errors
			TelCon.scASCOMBlindString = "YXS\r";
		}
		private void BTRenewMotAngleAz_Click(object sender, System.EventArgs e)
		{
			// Reset Motor Angle Azimuth...
			TelCon.scASCOMBlindString = "YXHB\r";
		}
		private void BTResetErrorsAl_Click(object sender, System.EventArgs e)
		{
			// Reset BL Altitude Errors...
			TelCon.scASCOMBlindString = "YXS\r";
		}
		private void BTRenewMotAngleAl_Click(object sender, System.EventArgs e)
		{
			TelCon.scASCOMBlindString = "YXHA\r";
		}
		/// <summary>
		/// Formats radians as D:MM:SS, with degrees padded to at least two digits. For example, 1.0
		/// rad = 57.2958° gives degs 57, mins floor(0.2958 × 60) = 17, and secs 206264.8 − 205200 −
		/// 1020 = 44.8, which rounds to 45, so the result is "57:17:45".
		/// </summary>
		private static string Rads2Degs(double ds)
		{
			// Really should have just created a function with all the overloads when they are available but...
			//  They aren't
			string Ds, Ms, Ss;
			if (ds < 0.0)
			{
				ds = -ds;
				Ds = "-";
			}
			else Ds = "";
			// The sign is removed before the modulo, so the value lies in [0, 2π) and the '-'
			// prefix carries the sign. For example, 7 rad becomes about 0.717 rad.
			ds %= (2.0 * Math.PI);
			double degs, mins, secs;
			degs = Math.Floor(ds * RADIANS_2_DEGREES);
			mins = Math.Floor((ds * RADIANS_2_DEGREES - degs) * 60.0);
			if (mins > 59.99999)
			{
				mins = 0.0;
				degs++;
			}
			secs = ds * RADIANS_2_DEGREES * 3600.0 - degs * 3600.0 - mins * 60.0;
			secs = Math.Round(secs, 0);
			// Rounding can produce 60 seconds; it carries into minutes, and those can carry into
			// degrees. For example, 59.6 s becomes 0 s with minutes + 1.
			if (secs > 59.99999)
			{
				secs = 0.0;
				mins++;
				if (mins > 59.99999)
				{
					mins = 0.0;
					degs++;
				}
			}
			// Each field is padded with one leading zero below 10, so 5 degrees shows as "05".
			if (degs < 10.0) Ds += "0";
			Ds += Convert.ToString(degs);
			Ds += ":";
			if (mins < 10.0) Ms = "0";
			else Ms = "";
			Ms += Convert.ToString(mins);
			Ms += ":";
			if (secs < 10.0) Ss = "0";
			else Ss = "";
			Ss += Convert.ToString(secs);
			return Ds + Ms + Ss;
		}
		/// <summary>
		/// The four display check boxes behave as one choice. Only a change made by the user (while
		/// the box has focus) clears the others, so the programmatic clears made here do not
		/// cascade into the other handlers. Each handler ends with NoneChecked.
		/// </summary>
		private void CBRaw_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CBRaw.Focused)
			{
				if (CBRaw.Checked)
				{
					CBOffsetRaw.Checked = CBAngles.Checked = CBAnglesNoOffsets.Checked = false;
				}
			}
			NoneChecked();
		}
		private void CBOffsetRaw_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CBOffsetRaw.Focused)
			{
				if (CBOffsetRaw.Checked)
				{
					CBRaw.Checked = CBAngles.Checked = CBAnglesNoOffsets.Checked = false;
				}
			}
			NoneChecked();
		}
		private void CBAnglesNoOffsets_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CBAnglesNoOffsets.Focused)
			{
				if (CBAnglesNoOffsets.Checked)
				{
					CBRaw.Checked = CBAngles.Checked = CBOffsetRaw.Checked = false;
				}
			}
			NoneChecked();
		}
		private void CBAngles_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CBAngles.Focused)
			{
				if (CBAngles.Checked)
				{
					CBRaw.Checked = CBAnglesNoOffsets.Checked = CBOffsetRaw.Checked = false;
				}
			}
			NoneChecked();
		}
		/// <summary>
		/// If all four boxes end up unchecked, CBAngles is checked again, so AATimer always has a
		/// display mode.
		/// </summary>
		private void NoneChecked()
		{
			if (!CBRaw.Checked && !CBOffsetRaw.Checked && !CBAngles.Checked && !CBAnglesNoOffsets.Checked)
			{
				CBAngles.Checked = true;
			}
		}
	}
}
