using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.IO.Ports;



namespace CymeRa
{
	/// <summary>
	/// The main window of CymeRa.
	/// </summary>
	partial class CymeRaWin : Form
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CymeRaWin));
			this.ButUpZ = new System.Windows.Forms.Button();
			this.ButDown = new System.Windows.Forms.Button();
			this.ButTracking = new System.Windows.Forms.Button();
			this.ButStop = new System.Windows.Forms.Button();
			this.ButCW = new System.Windows.Forms.Button();
			this.ButCCW = new System.Windows.Forms.Button();
			this.btGuide = new System.Windows.Forms.Button();
			this.TBHrAng = new System.Windows.Forms.TextBox();
			this.TBDecZ = new System.Windows.Forms.TextBox();
			this.TBAlAng = new System.Windows.Forms.TextBox();
			this.TBAzAng = new System.Windows.Forms.TextBox();
			this.TBScopeLatitude = new System.Windows.Forms.TextBox();
			this.TBRA = new System.Windows.Forms.TextBox();
			this.TBRestore = new System.Windows.Forms.Button();
			this.tbFocusPosition = new System.Windows.Forms.TextBox();
			this.Status = new System.Windows.Forms.TextBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.CBDeadReconning = new System.Windows.Forms.CheckBox();
			this.btSetPark = new System.Windows.Forms.Button();
			this.btUnPark = new System.Windows.Forms.Button();
			this.btPark = new System.Windows.Forms.Button();
			this.BTSkyWin = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.TBJogDistance = new System.Windows.Forms.TextBox();
			this.CBJog = new System.Windows.Forms.CheckBox();
			this.BTPointXP = new System.Windows.Forms.Button();
			this.BTHelpScope = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.TBCMode = new System.Windows.Forms.TextBox();
			this.ButCCWSlw = new System.Windows.Forms.Button();
			this.ButCWSlw = new System.Windows.Forms.Button();
			this.ButUpSlw = new System.Windows.Forms.Button();
			this.ButDwnSlw = new System.Windows.Forms.Button();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.TBAlLimit = new System.Windows.Forms.TextBox();
			this.TBParallacticRate = new System.Windows.Forms.TextBox();
			this.TBAirMass = new System.Windows.Forms.TextBox();
			this.TBGenPurp = new System.Windows.Forms.TextBox();
			this.TBTimeInterval = new System.Windows.Forms.TextBox();
			this.TBRefract = new System.Windows.Forms.TextBox();
			this.TBScopeAl = new System.Windows.Forms.TextBox();
			this.TBScopeAz = new System.Windows.Forms.TextBox();
			this.TBScopeLongitude = new System.Windows.Forms.TextBox();
			this.TBAlError = new System.Windows.Forms.TextBox();
			this.TBAzError = new System.Windows.Forms.TextBox();
			this.BTNumbersHelp = new System.Windows.Forms.Button();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.BTMainHelpDoc = new System.Windows.Forms.Button();
			this.BTAutoPEC = new System.Windows.Forms.Button();
			this.BTSatTrack = new System.Windows.Forms.Button();
			this.BTHome = new System.Windows.Forms.Button();
			this.BTClose = new System.Windows.Forms.Button();
			this.BTSetColors = new System.Windows.Forms.Button();
			this.BTDoGEMFlip = new System.Windows.Forms.Button();
			this.PolarAlign2 = new System.Windows.Forms.Button();
			this.TBMoveAz2 = new System.Windows.Forms.TextBox();
			this.TBMoveAl2 = new System.Windows.Forms.TextBox();
			this.BT = new System.Windows.Forms.Button();
			this.BTOffsetRates = new System.Windows.Forms.Button();
			this.BTPECControl = new System.Windows.Forms.Button();
			this.BTUpdatePositions = new System.Windows.Forms.Button();
			this.BTScript = new System.Windows.Forms.Button();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.BTFromScope = new System.Windows.Forms.Button();
			this.TBICNum = new System.Windows.Forms.TextBox();
			this.TBNGCNum = new System.Windows.Forms.TextBox();
			this.BTAddLineToFile = new System.Windows.Forms.Button();
			this.CBJ2000 = new System.Windows.Forms.CheckBox();
			this.BTSelFileLine = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.TBScrollLineNum = new System.Windows.Forms.TextBox();
			this.BTNext = new System.Windows.Forms.Button();
			this.BTPrevious = new System.Windows.Forms.Button();
			this.BTScrollFileName = new System.Windows.Forms.Button();
			this.LBAltAz = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.BTMessier = new System.Windows.Forms.Button();
			this.BTStar = new System.Windows.Forms.Button();
			this.TBDescription = new System.Windows.Forms.TextBox();
			this.BTHelpGoTo = new System.Windows.Forms.Button();
			this.BTInit = new System.Windows.Forms.Button();
			this.BTGoTo = new System.Windows.Forms.Button();
			this.TBNewRA = new System.Windows.Forms.TextBox();
			this.TBNewDec = new System.Windows.Forms.TextBox();
			this.TPDome = new System.Windows.Forms.TabPage();
			this.BTShuttersClose = new System.Windows.Forms.Button();
			this.BTShuttersOpen = new System.Windows.Forms.Button();
			this.BTDisconnectDome = new System.Windows.Forms.Button();
			this.BTDomeAbortSlew = new System.Windows.Forms.Button();
			this.LBDomeDriver = new System.Windows.Forms.Label();
			this.CBDomeSlave = new System.Windows.Forms.CheckBox();
			this.TBGoDome = new System.Windows.Forms.TextBox();
			this.BTGoDome = new System.Windows.Forms.Button();
			this.TBDomePosition = new System.Windows.Forms.TextBox();
			this.BTConnectDome = new System.Windows.Forms.Button();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.BTCycleCommPort = new System.Windows.Forms.Button();
			this.BTAddAltAzToHorizonFile = new System.Windows.Forms.Button();
			this.BTHelpCnf = new System.Windows.Forms.Button();
			this.BTChangeConfig = new System.Windows.Forms.Button();
			this.SecGuideSpd = new System.Windows.Forms.Button();
			this.PriGuideSpd = new System.Windows.Forms.Button();
			this.SecPanSpd = new System.Windows.Forms.Button();
			this.PriPanSpd = new System.Windows.Forms.Button();
			this.SecSlewSpd = new System.Windows.Forms.Button();
			this.PriSlewSpd = new System.Windows.Forms.Button();
			this.SecScopeTicks = new System.Windows.Forms.Button();
			this.PriScopeTicks = new System.Windows.Forms.Button();
			this.SecMotorTicks = new System.Windows.Forms.Button();
			this.PriMotorTicks = new System.Windows.Forms.Button();
			this.BTDBG = new System.Windows.Forms.Button();
			this.BTResetBlinky = new System.Windows.Forms.Button();
			this.ATimer = new System.Windows.Forms.Timer(this.components);
			this.TTMain = new System.Windows.Forms.ToolTip(this.components);
			this.TBDeBug1 = new System.Windows.Forms.TextBox();
			this.BTSatSel = new System.Windows.Forms.Button();
			this.LBTest1 = new System.Windows.Forms.Label();
			this.LBConnections = new System.Windows.Forms.Label();
			this.LBTCPCommands = new System.Windows.Forms.Label();
			this.BTCTIOOverride = new System.Windows.Forms.Button();
			this.CBFakePECInput = new System.Windows.Forms.CheckBox();
			this.TBDeBug2 = new System.Windows.Forms.TextBox();
			this.TBDeBug3 = new System.Windows.Forms.TextBox();
			this.TBDeBug4 = new System.Windows.Forms.TextBox();
			this.BTAstrometry = new System.Windows.Forms.Button();
			this.BTDel = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.TPDome.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.SuspendLayout();
			// 
			// ButUpZ
			// 
			this.ButUpZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.ButUpZ.Location = new System.Drawing.Point(49, 5);
			this.ButUpZ.Name = "ButUpZ";
			this.ButUpZ.Size = new System.Drawing.Size(50, 20);
			this.ButUpZ.TabIndex = 27;
			this.ButUpZ.Text = "/\\  /\\";
			this.ButUpZ.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButUpZ_MouseDown);
			this.ButUpZ.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButUpZ_MouseUp);
			// 
			// ButDown
			// 
			this.ButDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.ButDown.Location = new System.Drawing.Point(49, 102);
			this.ButDown.Name = "ButDown";
			this.ButDown.Size = new System.Drawing.Size(50, 20);
			this.ButDown.TabIndex = 28;
			this.ButDown.Text = "\\/  \\/";
			this.ButDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButDown_MouseDown);
			this.ButDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButDown_MouseUp);
			// 
			// ButTracking
			// 
			this.ButTracking.Location = new System.Drawing.Point(78, 329);
			this.ButTracking.Name = "ButTracking";
			this.ButTracking.Size = new System.Drawing.Size(70, 27);
			this.ButTracking.TabIndex = 26;
			this.ButTracking.Text = "TRACK";
			this.ButTracking.Click += new System.EventHandler(this.ButTracking_Click);
			// 
			// ButStop
			// 
			this.ButStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ButStop.Location = new System.Drawing.Point(5, 329);
			this.ButStop.Name = "ButStop";
			this.ButStop.Size = new System.Drawing.Size(70, 27);
			this.ButStop.TabIndex = 29;
			this.ButStop.Text = "STOP";
			this.ButStop.Click += new System.EventHandler(this.ButStop_Click);
			// 
			// ButCW
			// 
			this.ButCW.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ButCW.Location = new System.Drawing.Point(118, 43);
			this.ButCW.Name = "ButCW";
			this.ButCW.Size = new System.Drawing.Size(20, 40);
			this.ButCW.TabIndex = 30;
			this.ButCW.Text = ">>";
			this.ButCW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButCW_MouseDown);
			this.ButCW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButCW_MouseUp);
			// 
			// ButCCW
			// 
			this.ButCCW.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ButCCW.Location = new System.Drawing.Point(9, 44);
			this.ButCCW.Name = "ButCCW";
			this.ButCCW.Size = new System.Drawing.Size(20, 40);
			this.ButCCW.TabIndex = 31;
			this.ButCCW.Text = "<<";
			this.ButCCW.Click += new System.EventHandler(this.ButCCW_Click);
			this.ButCCW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButCCW_MouseDown);
			this.ButCCW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButCCW_MouseUp);
			// 
			// btGuide
			// 
			this.btGuide.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btGuide.Location = new System.Drawing.Point(49, 43);
			this.btGuide.Name = "btGuide";
			this.btGuide.Size = new System.Drawing.Size(50, 40);
			this.btGuide.TabIndex = 52;
			this.btGuide.Text = "Guid";
			this.btGuide.Click += new System.EventHandler(this.btGuide_Click);
			// 
			// TBHrAng
			// 
			this.TBHrAng.Location = new System.Drawing.Point(26, 413);
			this.TBHrAng.Name = "TBHrAng";
			this.TBHrAng.ReadOnly = true;
			this.TBHrAng.Size = new System.Drawing.Size(125, 19);
			this.TBHrAng.TabIndex = 7;
			this.TBHrAng.Text = "HourAngle";
			// 
			// TBDecZ
			// 
			this.TBDecZ.Location = new System.Drawing.Point(26, 441);
			this.TBDecZ.Name = "TBDecZ";
			this.TBDecZ.ReadOnly = true;
			this.TBDecZ.Size = new System.Drawing.Size(125, 19);
			this.TBDecZ.TabIndex = 8;
			this.TBDecZ.Text = "Declination";
			// 
			// TBAlAng
			// 
			this.TBAlAng.Location = new System.Drawing.Point(0, 79);
			this.TBAlAng.Name = "TBAlAng";
			this.TBAlAng.ReadOnly = true;
			this.TBAlAng.Size = new System.Drawing.Size(126, 19);
			this.TBAlAng.TabIndex = 9;
			this.TBAlAng.Text = "Altitude";
			// 
			// TBAzAng
			// 
			this.TBAzAng.Location = new System.Drawing.Point(0, 99);
			this.TBAzAng.Name = "TBAzAng";
			this.TBAzAng.ReadOnly = true;
			this.TBAzAng.Size = new System.Drawing.Size(126, 19);
			this.TBAzAng.TabIndex = TCPMaxStrings;
			this.TBAzAng.Text = "Azimuth";
			// 
			// TBScopeLatitude
			// 
			this.TBScopeLatitude.Location = new System.Drawing.Point(0, 1);
			this.TBScopeLatitude.Name = "TBScopeLatitude";
			this.TBScopeLatitude.ReadOnly = true;
			this.TBScopeLatitude.Size = new System.Drawing.Size(126, 19);
			this.TBScopeLatitude.TabIndex = 11;
			this.TBScopeLatitude.Text = "ScopeLat";
			// 
			// TBRA
			// 
			this.TBRA.Location = new System.Drawing.Point(26, 385);
			this.TBRA.Name = "TBRA";
			this.TBRA.ReadOnly = true;
			this.TBRA.Size = new System.Drawing.Size(125, 19);
			this.TBRA.TabIndex = 35;
			this.TBRA.Text = "Right Asc";
			// 
			// TBRestore
			// 
			this.TBRestore.Location = new System.Drawing.Point(5, 379);
			this.TBRestore.Name = "TBRestore";
			this.TBRestore.Size = new System.Drawing.Size(18, 80);
			this.TBRestore.TabIndex = 36;
			this.TBRestore.Text = "RESTORE";
			this.TBRestore.Click += new System.EventHandler(this.TBRestore_Click);
			// 
			// tbFocusPosition
			// 
			this.tbFocusPosition.Location = new System.Drawing.Point(0, 260);
			this.tbFocusPosition.Name = "tbFocusPosition";
			this.tbFocusPosition.ReadOnly = true;
			this.tbFocusPosition.Size = new System.Drawing.Size(126, 19);
			this.tbFocusPosition.TabIndex = 51;
			this.tbFocusPosition.Text = "FocuserPosition";
			// 
			// Status
			// 
			this.Status.Location = new System.Drawing.Point(5, 357);
			this.Status.Name = "Status";
			this.Status.ReadOnly = true;
			this.Status.Size = new System.Drawing.Size(147, 19);
			this.Status.TabIndex = 51;
			this.Status.Text = "Initializing...";
			// 
			// tabControl1
			// 
			this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Right;
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.TPDome);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.ItemSize = new System.Drawing.Size(9, 18);
			this.tabControl1.Location = new System.Drawing.Point(3, 7);
			this.tabControl1.Multiline = true;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(184, 316);
			this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
			this.tabControl1.TabIndex = 56;
			this.tabControl1.Click += new System.EventHandler(this.tabControl1_Click);
			this.tabControl1.Enter += new System.EventHandler(this.tabControl1_Enter);
			this.tabControl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabControl1_MouseDown);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.CBDeadReconning);
			this.tabPage1.Controls.Add(this.btSetPark);
			this.tabPage1.Controls.Add(this.btUnPark);
			this.tabPage1.Controls.Add(this.btPark);
			this.tabPage1.Controls.Add(this.BTSkyWin);
			this.tabPage1.Controls.Add(this.label5);
			this.tabPage1.Controls.Add(this.TBJogDistance);
			this.tabPage1.Controls.Add(this.CBJog);
			this.tabPage1.Controls.Add(this.BTPointXP);
			this.tabPage1.Controls.Add(this.BTHelpScope);
			this.tabPage1.Controls.Add(this.label1);
			this.tabPage1.Controls.Add(this.TBCMode);
			this.tabPage1.Controls.Add(this.ButCCWSlw);
			this.tabPage1.Controls.Add(this.ButCWSlw);
			this.tabPage1.Controls.Add(this.ButUpSlw);
			this.tabPage1.Controls.Add(this.ButDwnSlw);
			this.tabPage1.Controls.Add(this.ButUpZ);
			this.tabPage1.Controls.Add(this.ButCW);
			this.tabPage1.Controls.Add(this.ButCCW);
			this.tabPage1.Controls.Add(this.ButDown);
			this.tabPage1.Controls.Add(this.btGuide);
			this.tabPage1.Location = new System.Drawing.Point(4, 4);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(158, 308);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Scope";
			// 
			// CBDeadReconning
			// 
			this.CBDeadReconning.AutoSize = true;
			this.CBDeadReconning.Location = new System.Drawing.Point(6, 11);
			this.CBDeadReconning.Name = "CBDeadReconning";
			this.CBDeadReconning.Size = new System.Drawing.Size(35, 17);
			this.CBDeadReconning.TabIndex = 101;
			this.CBDeadReconning.Text = "dr";
			this.CBDeadReconning.UseVisualStyleBackColor = true;
			this.CBDeadReconning.Visible = false;
			// 
			// btSetPark
			// 
			this.btSetPark.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btSetPark.Location = new System.Drawing.Point(98, 275);
			this.btSetPark.Name = "btSetPark";
			this.btSetPark.Size = new System.Drawing.Size(55, 27);
			this.btSetPark.TabIndex = 76;
			this.btSetPark.Text = "SetPrk";
			this.btSetPark.Click += new System.EventHandler(this.btSetPark_Click_1);
			this.btSetPark.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btSetPark_MouseUp);
			// 
			// btUnPark
			// 
			this.btUnPark.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btUnPark.Location = new System.Drawing.Point(50, 275);
			this.btUnPark.Name = "btUnPark";
			this.btUnPark.Size = new System.Drawing.Size(49, 27);
			this.btUnPark.TabIndex = 75;
			this.btUnPark.Text = "UnPrk";
			this.btUnPark.Click += new System.EventHandler(this.btUnPark_Click_1);
			// 
			// btPark
			// 
			this.btPark.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btPark.Location = new System.Drawing.Point(3, 275);
			this.btPark.Name = "btPark";
			this.btPark.Size = new System.Drawing.Size(53, 27);
			this.btPark.TabIndex = 74;
			this.btPark.Text = "Park";
			this.btPark.Click += new System.EventHandler(this.btPark_Click_1);
			this.btPark.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btPark_MouseUp);
			// 
			// BTSkyWin
			// 
			this.BTSkyWin.Location = new System.Drawing.Point(3, 250);
			this.BTSkyWin.Name = "BTSkyWin";
			this.BTSkyWin.Size = new System.Drawing.Size(150, 24);
			this.BTSkyWin.TabIndex = 99;
			this.BTSkyWin.Text = "SkyView";
			this.BTSkyWin.Click += new System.EventHandler(this.BTSkyWin_Click);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label5.Location = new System.Drawing.Point(TCPMaxStrings, 141);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(58, 20);
			this.label5.TabIndex = 78;
			this.label5.Text = "Jog Dist";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TBJogDistance
			// 
			this.TBJogDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.TBJogDistance.Location = new System.Drawing.Point(66, 140);
			this.TBJogDistance.Name = "TBJogDistance";
			this.TBJogDistance.Size = new System.Drawing.Size(57, 21);
			this.TBJogDistance.TabIndex = 77;
			this.TBJogDistance.Text = "5.0";
			this.TBJogDistance.WordWrap = false;
			// 
			// CBJog
			// 
			this.CBJog.AutoSize = true;
			this.CBJog.Location = new System.Drawing.Point(13, 123);
			this.CBJog.Name = "CBJog";
			this.CBJog.Size = new System.Drawing.Size(84, 17);
			this.CBJog.TabIndex = 76;
			this.CBJog.Text = "Jog ArcMins";
			this.CBJog.UseVisualStyleBackColor = true;
			// 
			// BTPointXP
			// 
			this.BTPointXP.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTPointXP.Location = new System.Drawing.Point(9, 164);
			this.BTPointXP.Name = "BTPointXP";
			this.BTPointXP.Size = new System.Drawing.Size(132, 60);
			this.BTPointXP.TabIndex = 71;
			this.BTPointXP.Text = "PointXP Telescope Model";
			this.BTPointXP.Click += new System.EventHandler(this.BTPointXP_Click);
			this.BTPointXP.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BTPointXP_MouseUp);
			// 
			// BTHelpScope
			// 
			this.BTHelpScope.Location = new System.Drawing.Point(122, 3);
			this.BTHelpScope.Name = "BTHelpScope";
			this.BTHelpScope.Size = new System.Drawing.Size(23, 21);
			this.BTHelpScope.TabIndex = 70;
			this.BTHelpScope.Text = "H";
			this.BTHelpScope.Click += new System.EventHandler(this.BTHelpScope_Click);
			this.BTHelpScope.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BTHelpScope_MouseUp);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(13, 226);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(43, 20);
			this.label1.TabIndex = 68;
			this.label1.Text = "Mode:";
			// 
			// TBCMode
			// 
			this.TBCMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.TBCMode.Location = new System.Drawing.Point(53, 225);
			this.TBCMode.Name = "TBCMode";
			this.TBCMode.Size = new System.Drawing.Size(73, 21);
			this.TBCMode.TabIndex = 67;
			this.TBCMode.Text = "CMode";
			this.TBCMode.WordWrap = false;
			// 
			// ButCCWSlw
			// 
			this.ButCCWSlw.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ButCCWSlw.Location = new System.Drawing.Point(28, 44);
			this.ButCCWSlw.Name = "ButCCWSlw";
			this.ButCCWSlw.Size = new System.Drawing.Size(20, 40);
			this.ButCCWSlw.TabIndex = 56;
			this.ButCCWSlw.Text = "<";
			this.ButCCWSlw.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButCCWSlw_MouseDown);
			this.ButCCWSlw.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButCCWSlw_MouseUp);
			// 
			// ButCWSlw
			// 
			this.ButCWSlw.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ButCWSlw.Location = new System.Drawing.Point(99, 43);
			this.ButCWSlw.Name = "ButCWSlw";
			this.ButCWSlw.Size = new System.Drawing.Size(20, 40);
			this.ButCWSlw.TabIndex = 55;
			this.ButCWSlw.Text = ">";
			this.ButCWSlw.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButCWSlw_MouseDown);
			this.ButCWSlw.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButCWSlw_MouseUp);
			// 
			// ButUpSlw
			// 
			this.ButUpSlw.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.ButUpSlw.Location = new System.Drawing.Point(49, 24);
			this.ButUpSlw.Name = "ButUpSlw";
			this.ButUpSlw.Size = new System.Drawing.Size(50, 20);
			this.ButUpSlw.TabIndex = 54;
			this.ButUpSlw.Text = "/\\";
			this.ButUpSlw.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButUpSlw_MouseDown);
			this.ButUpSlw.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButUpSlw_MouseUp);
			// 
			// ButDwnSlw
			// 
			this.ButDwnSlw.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.ButDwnSlw.Location = new System.Drawing.Point(49, 83);
			this.ButDwnSlw.Name = "ButDwnSlw";
			this.ButDwnSlw.Size = new System.Drawing.Size(50, 20);
			this.ButDwnSlw.TabIndex = 53;
			this.ButDwnSlw.Text = "\\/";
			this.ButDwnSlw.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ButDwnSlw_MouseDown);
			this.ButDwnSlw.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ButDwnSlw_MouseUp);
			// 
			// tabPage2
			// 
			this.tabPage2.BackColor = System.Drawing.Color.Thistle;
			this.tabPage2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.tabPage2.Controls.Add(this.TBAlLimit);
			this.tabPage2.Controls.Add(this.TBParallacticRate);
			this.tabPage2.Controls.Add(this.TBAirMass);
			this.tabPage2.Controls.Add(this.TBGenPurp);
			this.tabPage2.Controls.Add(this.TBTimeInterval);
			this.tabPage2.Controls.Add(this.TBRefract);
			this.tabPage2.Controls.Add(this.TBScopeAl);
			this.tabPage2.Controls.Add(this.TBScopeAz);
			this.tabPage2.Controls.Add(this.TBScopeLongitude);
			this.tabPage2.Controls.Add(this.TBAlError);
			this.tabPage2.Controls.Add(this.tbFocusPosition);
			this.tabPage2.Controls.Add(this.TBAzError);
			this.tabPage2.Controls.Add(this.TBAzAng);
			this.tabPage2.Controls.Add(this.TBAlAng);
			this.tabPage2.Controls.Add(this.TBScopeLatitude);
			this.tabPage2.Controls.Add(this.BTNumbersHelp);
			this.tabPage2.ForeColor = System.Drawing.Color.Purple;
			this.tabPage2.Location = new System.Drawing.Point(4, 4);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(158, 308);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Numbers";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// TBAlLimit
			// 
			this.TBAlLimit.Location = new System.Drawing.Point(0, 240);
			this.TBAlLimit.Name = "TBAlLimit";
			this.TBAlLimit.ReadOnly = true;
			this.TBAlLimit.Size = new System.Drawing.Size(126, 19);
			this.TBAlLimit.TabIndex = 81;
			this.TBAlLimit.Text = "AlLimit";
			// 
			// TBParallacticRate
			// 
			this.TBParallacticRate.Location = new System.Drawing.Point(0, 281);
			this.TBParallacticRate.Name = "TBParallacticRate";
			this.TBParallacticRate.ReadOnly = true;
			this.TBParallacticRate.Size = new System.Drawing.Size(99, 19);
			this.TBParallacticRate.TabIndex = 80;
			this.TBParallacticRate.Text = "Parallactic Rate";
			// 
			// TBAirMass
			// 
			this.TBAirMass.Location = new System.Drawing.Point(0, 220);
			this.TBAirMass.Name = "TBAirMass";
			this.TBAirMass.ReadOnly = true;
			this.TBAirMass.Size = new System.Drawing.Size(126, 19);
			this.TBAirMass.TabIndex = 79;
			this.TBAirMass.Text = "AirMass";
			// 
			// TBGenPurp
			// 
			this.TBGenPurp.Location = new System.Drawing.Point(0, 200);
			this.TBGenPurp.Name = "TBGenPurp";
			this.TBGenPurp.ReadOnly = true;
			this.TBGenPurp.Size = new System.Drawing.Size(126, 19);
			this.TBGenPurp.TabIndex = 78;
			this.TBGenPurp.Text = "LST";
			// 
			// TBTimeInterval
			// 
			this.TBTimeInterval.Location = new System.Drawing.Point(1, 180);
			this.TBTimeInterval.Name = "TBTimeInterval";
			this.TBTimeInterval.ReadOnly = true;
			this.TBTimeInterval.Size = new System.Drawing.Size(125, 19);
			this.TBTimeInterval.TabIndex = 77;
			this.TBTimeInterval.Text = "TimeInterval";
			// 
			// TBRefract
			// 
			this.TBRefract.Location = new System.Drawing.Point(0, 160);
			this.TBRefract.Name = "TBRefract";
			this.TBRefract.ReadOnly = true;
			this.TBRefract.Size = new System.Drawing.Size(126, 19);
			this.TBRefract.TabIndex = 76;
			this.TBRefract.Text = "Refract Amt";
			// 
			// TBScopeAl
			// 
			this.TBScopeAl.Location = new System.Drawing.Point(0, 139);
			this.TBScopeAl.Name = "TBScopeAl";
			this.TBScopeAl.ReadOnly = true;
			this.TBScopeAl.Size = new System.Drawing.Size(126, 19);
			this.TBScopeAl.TabIndex = 75;
			this.TBScopeAl.Text = "TBScopeAl";
			// 
			// TBScopeAz
			// 
			this.TBScopeAz.Location = new System.Drawing.Point(0, 119);
			this.TBScopeAz.Name = "TBScopeAz";
			this.TBScopeAz.ReadOnly = true;
			this.TBScopeAz.Size = new System.Drawing.Size(126, 19);
			this.TBScopeAz.TabIndex = 74;
			this.TBScopeAz.Text = "ScopeAz";
			// 
			// TBScopeLongitude
			// 
			this.TBScopeLongitude.Location = new System.Drawing.Point(0, 17);
			this.TBScopeLongitude.Name = "TBScopeLongitude";
			this.TBScopeLongitude.ReadOnly = true;
			this.TBScopeLongitude.Size = new System.Drawing.Size(126, 19);
			this.TBScopeLongitude.TabIndex = 52;
			this.TBScopeLongitude.Text = "ScopeLong";
			// 
			// TBAlError
			// 
			this.TBAlError.Location = new System.Drawing.Point(0, 38);
			this.TBAlError.Name = "TBAlError";
			this.TBAlError.ReadOnly = true;
			this.TBAlError.Size = new System.Drawing.Size(126, 19);
			this.TBAlError.TabIndex = 16;
			this.TBAlError.Text = "Altitude Error";
			this.TBAlError.TextChanged += new System.EventHandler(this.TBAlError_TextChanged);
			// 
			// TBAzError
			// 
			this.TBAzError.Location = new System.Drawing.Point(0, 59);
			this.TBAzError.Name = "TBAzError";
			this.TBAzError.ReadOnly = true;
			this.TBAzError.Size = new System.Drawing.Size(126, 19);
			this.TBAzError.TabIndex = 17;
			this.TBAzError.Text = "Azimuth Error";
			// 
			// BTNumbersHelp
			// 
			this.BTNumbersHelp.Location = new System.Drawing.Point(105, 281);
			this.BTNumbersHelp.Name = "BTNumbersHelp";
			this.BTNumbersHelp.Size = new System.Drawing.Size(20, 21);
			this.BTNumbersHelp.TabIndex = 73;
			this.BTNumbersHelp.Text = "H";
			this.BTNumbersHelp.Click += new System.EventHandler(this.BTNumbersHelp_Click);
			// 
			// tabPage3
			// 
			this.tabPage3.BackColor = System.Drawing.Color.LightGray;
			this.tabPage3.Controls.Add(this.BTMainHelpDoc);
			this.tabPage3.Controls.Add(this.BTAutoPEC);
			this.tabPage3.Controls.Add(this.BTSatTrack);
			this.tabPage3.Controls.Add(this.BTHome);
			this.tabPage3.Controls.Add(this.BTClose);
			this.tabPage3.Controls.Add(this.BTSetColors);
			this.tabPage3.Controls.Add(this.BTDoGEMFlip);
			this.tabPage3.Controls.Add(this.PolarAlign2);
			this.tabPage3.Controls.Add(this.TBMoveAz2);
			this.tabPage3.Controls.Add(this.TBMoveAl2);
			this.tabPage3.Controls.Add(this.BT);
			this.tabPage3.Controls.Add(this.BTOffsetRates);
			this.tabPage3.Controls.Add(this.BTPECControl);
			this.tabPage3.Controls.Add(this.BTUpdatePositions);
			this.tabPage3.Controls.Add(this.BTScript);
			this.tabPage3.Location = new System.Drawing.Point(4, 4);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(158, 308);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Features";
			// 
			// BTMainHelpDoc
			// 
			this.BTMainHelpDoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTMainHelpDoc.Location = new System.Drawing.Point(11, 227);
			this.BTMainHelpDoc.Name = "BTMainHelpDoc";
			this.BTMainHelpDoc.Size = new System.Drawing.Size(111, 24);
			this.BTMainHelpDoc.TabIndex = 100;
			this.BTMainHelpDoc.Text = "Main Help Doc";
			this.BTMainHelpDoc.Click += new System.EventHandler(this.BTMainHelpDoc_Click);
			// 
			// BTAutoPEC
			// 
			this.BTAutoPEC.Location = new System.Drawing.Point(11, 153);
			this.BTAutoPEC.Name = "BTAutoPEC";
			this.BTAutoPEC.Size = new System.Drawing.Size(110, 24);
			this.BTAutoPEC.TabIndex = 99;
			this.BTAutoPEC.Text = "Auto PEC ";
			this.BTAutoPEC.Click += new System.EventHandler(this.BTAutoPEC_Click);
			// 
			// BTSatTrack
			// 
			this.BTSatTrack.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTSatTrack.Location = new System.Drawing.Point(59, 253);
			this.BTSatTrack.Name = "BTSatTrack";
			this.BTSatTrack.Size = new System.Drawing.Size(55, 24);
			this.BTSatTrack.TabIndex = 97;
			this.BTSatTrack.Text = "SatTrack";
			this.BTSatTrack.Click += new System.EventHandler(this.BTSatTrack_Click);
			// 
			// BTHome
			// 
			this.BTHome.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTHome.Location = new System.Drawing.Point(TCPMaxStrings, 253);
			this.BTHome.Name = "BTHome";
			this.BTHome.Size = new System.Drawing.Size(43, 24);
			this.BTHome.TabIndex = 96;
			this.BTHome.Text = "Home";
			this.BTHome.Click += new System.EventHandler(this.BTHome_Click_1);
			// 
			// BTClose
			// 
			this.BTClose.Location = new System.Drawing.Point(51, 281);
			this.BTClose.Name = "BTClose";
			this.BTClose.Size = new System.Drawing.Size(46, 20);
			this.BTClose.TabIndex = 94;
			this.BTClose.Text = "Close";
			this.BTClose.Click += new System.EventHandler(this.BTClose_Click);
			// 
			// BTSetColors
			// 
			this.BTSetColors.Location = new System.Drawing.Point(4, 281);
			this.BTSetColors.Name = "BTSetColors";
			this.BTSetColors.Size = new System.Drawing.Size(47, 20);
			this.BTSetColors.TabIndex = 93;
			this.BTSetColors.Text = "Colors";
			this.BTSetColors.Click += new System.EventHandler(this.BTSetColors_Click);
			// 
			// BTDoGEMFlip
			// 
			this.BTDoGEMFlip.Location = new System.Drawing.Point(12, 81);
			this.BTDoGEMFlip.Name = "BTDoGEMFlip";
			this.BTDoGEMFlip.Size = new System.Drawing.Size(110, 20);
			this.BTDoGEMFlip.TabIndex = 75;
			this.BTDoGEMFlip.Text = "Do GEM Flip";
			this.BTDoGEMFlip.Click += new System.EventHandler(this.BTDoGEMFlip_Click);
			// 
			// PolarAlign2
			// 
			this.PolarAlign2.Location = new System.Drawing.Point(8, 3);
			this.PolarAlign2.Name = "PolarAlign2";
			this.PolarAlign2.Size = new System.Drawing.Size(94, 21);
			this.PolarAlign2.TabIndex = 74;
			this.PolarAlign2.Text = "Polar Align";
			this.PolarAlign2.Click += new System.EventHandler(this.PolarAlign2_Click);
			// 
			// TBMoveAz2
			// 
			this.TBMoveAz2.Location = new System.Drawing.Point(7, 55);
			this.TBMoveAz2.Name = "TBMoveAz2";
			this.TBMoveAz2.Size = new System.Drawing.Size(117, 19);
			this.TBMoveAz2.TabIndex = 73;
			this.TBMoveAz2.Text = "MoveAz";
			// 
			// TBMoveAl2
			// 
			this.TBMoveAl2.Location = new System.Drawing.Point(7, 31);
			this.TBMoveAl2.Name = "TBMoveAl2";
			this.TBMoveAl2.Size = new System.Drawing.Size(117, 19);
			this.TBMoveAl2.TabIndex = 72;
			this.TBMoveAl2.Text = "Move Alt";
			// 
			// BT
			// 
			this.BT.Location = new System.Drawing.Point(102, 3);
			this.BT.Name = "BT";
			this.BT.Size = new System.Drawing.Size(23, 21);
			this.BT.TabIndex = 71;
			this.BT.Text = "H";
			this.BT.Click += new System.EventHandler(this.BTHelpFeatures_Click);
			// 
			// BTOffsetRates
			// 
			this.BTOffsetRates.Location = new System.Drawing.Point(12, 203);
			this.BTOffsetRates.Name = "BTOffsetRates";
			this.BTOffsetRates.Size = new System.Drawing.Size(110, 22);
			this.BTOffsetRates.TabIndex = 13;
			this.BTOffsetRates.Text = "Offset Track Rates";
			this.BTOffsetRates.Click += new System.EventHandler(this.BTOffsetRates_Click);
			// 
			// BTPECControl
			// 
			this.BTPECControl.Location = new System.Drawing.Point(12, 178);
			this.BTPECControl.Name = "BTPECControl";
			this.BTPECControl.Size = new System.Drawing.Size(110, 24);
			this.BTPECControl.TabIndex = 12;
			this.BTPECControl.Text = "PEC Control";
			this.BTPECControl.Click += new System.EventHandler(this.BTPECControl_Click);
			// 
			// BTUpdatePositions
			// 
			this.BTUpdatePositions.Location = new System.Drawing.Point(12, 126);
			this.BTUpdatePositions.Name = "BTUpdatePositions";
			this.BTUpdatePositions.Size = new System.Drawing.Size(110, 20);
			this.BTUpdatePositions.TabIndex = 11;
			this.BTUpdatePositions.Text = "Controller Stuff";
			this.BTUpdatePositions.Click += new System.EventHandler(this.BTUpdatePositions_Click);
			// 
			// BTScript
			// 
			this.BTScript.Location = new System.Drawing.Point(12, 103);
			this.BTScript.Name = "BTScript";
			this.BTScript.Size = new System.Drawing.Size(110, 21);
			this.BTScript.TabIndex = TCPMaxStrings;
			this.BTScript.Text = "Run Script";
			this.BTScript.Click += new System.EventHandler(this.BTScript_Click);
			// 
			// tabPage5
			// 
			this.tabPage5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.tabPage5.Controls.Add(this.BTFromScope);
			this.tabPage5.Controls.Add(this.TBICNum);
			this.tabPage5.Controls.Add(this.TBNGCNum);
			this.tabPage5.Controls.Add(this.BTAddLineToFile);
			this.tabPage5.Controls.Add(this.CBJ2000);
			this.tabPage5.Controls.Add(this.BTSelFileLine);
			this.tabPage5.Controls.Add(this.label4);
			this.tabPage5.Controls.Add(this.TBScrollLineNum);
			this.tabPage5.Controls.Add(this.BTNext);
			this.tabPage5.Controls.Add(this.BTPrevious);
			this.tabPage5.Controls.Add(this.BTScrollFileName);
			this.tabPage5.Controls.Add(this.LBAltAz);
			this.tabPage5.Controls.Add(this.label3);
			this.tabPage5.Controls.Add(this.label2);
			this.tabPage5.Controls.Add(this.BTMessier);
			this.tabPage5.Controls.Add(this.BTStar);
			this.tabPage5.Controls.Add(this.TBDescription);
			this.tabPage5.Controls.Add(this.BTHelpGoTo);
			this.tabPage5.Controls.Add(this.BTInit);
			this.tabPage5.Controls.Add(this.BTGoTo);
			this.tabPage5.Controls.Add(this.TBNewRA);
			this.tabPage5.Controls.Add(this.TBNewDec);
			this.tabPage5.ForeColor = System.Drawing.Color.Purple;
			this.tabPage5.Location = new System.Drawing.Point(4, 4);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Size = new System.Drawing.Size(158, 308);
			this.tabPage5.TabIndex = 4;
			this.tabPage5.Text = "GotoSync";
			// 
			// BTFromScope
			// 
			this.BTFromScope.Location = new System.Drawing.Point(60, 226);
			this.BTFromScope.Name = "BTFromScope";
			this.BTFromScope.Size = new System.Drawing.Size(70, 21);
			this.BTFromScope.TabIndex = 126;
			this.BTFromScope.Text = "From Scp";
			this.BTFromScope.Click += new System.EventHandler(this.BTFromScope_Click);
			// 
			// TBICNum
			// 
			this.TBICNum.Location = new System.Drawing.Point(88, 115);
			this.TBICNum.Multiline = true;
			this.TBICNum.Name = "TBICNum";
			this.TBICNum.Size = new System.Drawing.Size(42, 19);
			this.TBICNum.TabIndex = 98;
			this.TBICNum.TextChanged += new System.EventHandler(this.TBICNum_TextChanged);
			this.TBICNum.Leave += new System.EventHandler(this.TBICNum_Leave);
			// 
			// TBNGCNum
			// 
			this.TBNGCNum.Location = new System.Drawing.Point(3, 115);
			this.TBNGCNum.Multiline = true;
			this.TBNGCNum.Name = "TBNGCNum";
			this.TBNGCNum.Size = new System.Drawing.Size(42, 19);
			this.TBNGCNum.TabIndex = 100;
			this.TBNGCNum.TextChanged += new System.EventHandler(this.TBNGCNum_TextChanged);
			this.TBNGCNum.Leave += new System.EventHandler(this.TBNGCNum_Leave);
			// 
			// BTAddLineToFile
			// 
			this.BTAddLineToFile.Location = new System.Drawing.Point(12, 69);
			this.BTAddLineToFile.Name = "BTAddLineToFile";
			this.BTAddLineToFile.Size = new System.Drawing.Size(100, 22);
			this.BTAddLineToFile.TabIndex = 125;
			this.BTAddLineToFile.Text = "Add Line To File";
			this.BTAddLineToFile.Click += new System.EventHandler(this.BTAddLineToFile_Click);
			// 
			// CBJ2000
			// 
			this.CBJ2000.Location = new System.Drawing.Point(7, 229);
			this.CBJ2000.Name = "CBJ2000";
			this.CBJ2000.Size = new System.Drawing.Size(111, 16);
			this.CBJ2000.TabIndex = 124;
			this.CBJ2000.Text = "J2000";
			this.CBJ2000.CheckedChanged += new System.EventHandler(this.CBJ2000_CheckedChanged);
			// 
			// BTSelFileLine
			// 
			this.BTSelFileLine.Location = new System.Drawing.Point(12, 45);
			this.BTSelFileLine.Name = "BTSelFileLine";
			this.BTSelFileLine.Size = new System.Drawing.Size(100, 22);
			this.BTSelFileLine.TabIndex = 123;
			this.BTSelFileLine.Text = "Select File Line";
			this.BTSelFileLine.Click += new System.EventHandler(this.BTSelFileLine_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(36, 115);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 21);
			this.label4.TabIndex = 122;
			this.label4.Text = "NGC  IC";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// TBScrollLineNum
			// 
			this.TBScrollLineNum.Location = new System.Drawing.Point(44, 22);
			this.TBScrollLineNum.Multiline = true;
			this.TBScrollLineNum.Name = "TBScrollLineNum";
			this.TBScrollLineNum.Size = new System.Drawing.Size(30, 20);
			this.TBScrollLineNum.TabIndex = 121;
			this.TBScrollLineNum.Text = "#";
			this.TBScrollLineNum.TextChanged += new System.EventHandler(this.TBScrollLineNum_TextChanged);
			this.TBScrollLineNum.Leave += new System.EventHandler(this.TBScrollLineNum_Leave);
			// 
			// BTNext
			// 
			this.BTNext.Location = new System.Drawing.Point(81, 22);
			this.BTNext.Name = "BTNext";
			this.BTNext.Size = new System.Drawing.Size(25, 20);
			this.BTNext.TabIndex = 120;
			this.BTNext.Text = "->";
			this.BTNext.Click += new System.EventHandler(this.BTNext_Click);
			// 
			// BTPrevious
			// 
			this.BTPrevious.Location = new System.Drawing.Point(16, 22);
			this.BTPrevious.Name = "BTPrevious";
			this.BTPrevious.Size = new System.Drawing.Size(25, 20);
			this.BTPrevious.TabIndex = 119;
			this.BTPrevious.Text = "<-";
			this.BTPrevious.Click += new System.EventHandler(this.BTPrevious_Click);
			// 
			// BTScrollFileName
			// 
			this.BTScrollFileName.Location = new System.Drawing.Point(6, 3);
			this.BTScrollFileName.Name = "BTScrollFileName";
			this.BTScrollFileName.Size = new System.Drawing.Size(95, 20);
			this.BTScrollFileName.TabIndex = 118;
			this.BTScrollFileName.Text = "ScrollFileName";
			this.BTScrollFileName.Click += new System.EventHandler(this.BTScrollFileName_Click);
			// 
			// LBAltAz
			// 
			this.LBAltAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LBAltAz.Location = new System.Drawing.Point(3, 248);
			this.LBAltAz.Name = "LBAltAz";
			this.LBAltAz.Size = new System.Drawing.Size(117, 26);
			this.LBAltAz.TabIndex = 117;
			this.LBAltAz.Text = "Alt/Az";
			this.LBAltAz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(5, 208);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 19);
			this.label3.TabIndex = 116;
			this.label3.Text = "DEC";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(5, 187);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 19);
			this.label2.TabIndex = 115;
			this.label2.Text = "RA";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// BTMessier
			// 
			this.BTMessier.Location = new System.Drawing.Point(68, 92);
			this.BTMessier.Name = "BTMessier";
			this.BTMessier.Size = new System.Drawing.Size(54, 20);
			this.BTMessier.TabIndex = 112;
			this.BTMessier.Text = "Messier";
			this.BTMessier.Click += new System.EventHandler(this.BTMessier_Click);
			// 
			// BTStar
			// 
			this.BTStar.Location = new System.Drawing.Point(TCPMaxStrings, 92);
			this.BTStar.Name = "BTStar";
			this.BTStar.Size = new System.Drawing.Size(53, 20);
			this.BTStar.TabIndex = 111;
			this.BTStar.Text = "Star";
			this.BTStar.Click += new System.EventHandler(this.BTStar_Click);
			// 
			// TBDescription
			// 
			this.TBDescription.AcceptsReturn = true;
			this.TBDescription.Location = new System.Drawing.Point(3, 137);
			this.TBDescription.Multiline = true;
			this.TBDescription.Name = "TBDescription";
			this.TBDescription.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.TBDescription.Size = new System.Drawing.Size(127, 47);
			this.TBDescription.TabIndex = 72;
			this.TBDescription.Text = "Description";
			this.TBDescription.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TBDescription_KeyDown);
			this.TBDescription.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TBDescription_MouseUp);
			// 
			// BTHelpGoTo
			// 
			this.BTHelpGoTo.Location = new System.Drawing.Point(110, 3);
			this.BTHelpGoTo.Name = "BTHelpGoTo";
			this.BTHelpGoTo.Size = new System.Drawing.Size(18, 21);
			this.BTHelpGoTo.TabIndex = 109;
			this.BTHelpGoTo.Text = "H";
			this.BTHelpGoTo.Click += new System.EventHandler(this.BTHelpGoTo_Click);
			// 
			// BTInit
			// 
			this.BTInit.Location = new System.Drawing.Point(68, 276);
			this.BTInit.Name = "BTInit";
			this.BTInit.Size = new System.Drawing.Size(50, 21);
			this.BTInit.TabIndex = 96;
			this.BTInit.Text = "Sync";
			this.BTInit.Click += new System.EventHandler(this.BTInit_Click);
			// 
			// BTGoTo
			// 
			this.BTGoTo.Location = new System.Drawing.Point(5, 276);
			this.BTGoTo.Name = "BTGoTo";
			this.BTGoTo.Size = new System.Drawing.Size(50, 21);
			this.BTGoTo.TabIndex = 95;
			this.BTGoTo.Text = "GoTo";
			this.BTGoTo.Click += new System.EventHandler(this.BTGoTo_Click);
			// 
			// TBNewRA
			// 
			this.TBNewRA.Location = new System.Drawing.Point(40, 186);
			this.TBNewRA.Multiline = true;
			this.TBNewRA.Name = "TBNewRA";
			this.TBNewRA.Size = new System.Drawing.Size(78, 18);
			this.TBNewRA.TabIndex = 73;
			this.TBNewRA.Text = "RA";
			this.TBNewRA.TextChanged += new System.EventHandler(this.TBNewRA_TextChanged);
			this.TBNewRA.Leave += new System.EventHandler(this.TBNewRA_Leave);
			// 
			// TBNewDec
			// 
			this.TBNewDec.Location = new System.Drawing.Point(40, 206);
			this.TBNewDec.Multiline = true;
			this.TBNewDec.Name = "TBNewDec";
			this.TBNewDec.Size = new System.Drawing.Size(78, 20);
			this.TBNewDec.TabIndex = 74;
			this.TBNewDec.Text = "Dec";
			this.TBNewDec.TextChanged += new System.EventHandler(this.TBNewDec_TextChanged);
			this.TBNewDec.Leave += new System.EventHandler(this.TBNewDec_Leave);
			// 
			// TPDome
			// 
			this.TPDome.Controls.Add(this.BTShuttersClose);
			this.TPDome.Controls.Add(this.BTShuttersOpen);
			this.TPDome.Controls.Add(this.BTDisconnectDome);
			this.TPDome.Controls.Add(this.BTDomeAbortSlew);
			this.TPDome.Controls.Add(this.LBDomeDriver);
			this.TPDome.Controls.Add(this.CBDomeSlave);
			this.TPDome.Controls.Add(this.TBGoDome);
			this.TPDome.Controls.Add(this.BTGoDome);
			this.TPDome.Controls.Add(this.TBDomePosition);
			this.TPDome.Controls.Add(this.BTConnectDome);
			this.TPDome.Location = new System.Drawing.Point(4, 4);
			this.TPDome.Name = "TPDome";
			this.TPDome.Size = new System.Drawing.Size(158, 308);
			this.TPDome.TabIndex = 5;
			this.TPDome.Text = "Dome";
			this.TPDome.UseVisualStyleBackColor = true;
			// 
			// BTShuttersClose
			// 
			this.BTShuttersClose.Location = new System.Drawing.Point(1, 273);
			this.BTShuttersClose.Name = "BTShuttersClose";
			this.BTShuttersClose.Size = new System.Drawing.Size(150, 22);
			this.BTShuttersClose.TabIndex = 111;
			this.BTShuttersClose.Text = "Close Shutter(s)";
			this.BTShuttersClose.Click += new System.EventHandler(this.BTShuttersClose_Click);
			// 
			// BTShuttersOpen
			// 
			this.BTShuttersOpen.Location = new System.Drawing.Point(1, 245);
			this.BTShuttersOpen.Name = "BTShuttersOpen";
			this.BTShuttersOpen.Size = new System.Drawing.Size(150, 22);
			this.BTShuttersOpen.TabIndex = 110;
			this.BTShuttersOpen.Text = "Open Shutter(s)";
			this.BTShuttersOpen.Click += new System.EventHandler(this.BTShuttersOpen_Click);
			// 
			// BTDisconnectDome
			// 
			this.BTDisconnectDome.Location = new System.Drawing.Point(5, 59);
			this.BTDisconnectDome.Name = "BTDisconnectDome";
			this.BTDisconnectDome.Size = new System.Drawing.Size(150, 29);
			this.BTDisconnectDome.TabIndex = 109;
			this.BTDisconnectDome.Text = "Disconnect Dome";
			this.BTDisconnectDome.Click += new System.EventHandler(this.BTDisconnectDome_Click);
			// 
			// BTDomeAbortSlew
			// 
			this.BTDomeAbortSlew.Location = new System.Drawing.Point(1, 217);
			this.BTDomeAbortSlew.Name = "BTDomeAbortSlew";
			this.BTDomeAbortSlew.Size = new System.Drawing.Size(150, 22);
			this.BTDomeAbortSlew.TabIndex = 108;
			this.BTDomeAbortSlew.Text = "Abort Dome Slew";
			this.BTDomeAbortSlew.Click += new System.EventHandler(this.BTDomeAbortSlew_Click);
			// 
			// LBDomeDriver
			// 
			this.LBDomeDriver.AutoSize = true;
			this.LBDomeDriver.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.4F);
			this.LBDomeDriver.Location = new System.Drawing.Point(1, 7);
			this.LBDomeDriver.Name = "LBDomeDriver";
			this.LBDomeDriver.Size = new System.Drawing.Size(96, 13);
			this.LBDomeDriver.TabIndex = 107;
			this.LBDomeDriver.Text = "Dome Driver Name";
			// 
			// CBDomeSlave
			// 
			this.CBDomeSlave.AutoSize = true;
			this.CBDomeSlave.Location = new System.Drawing.Point(6, 193);
			this.CBDomeSlave.Name = "CBDomeSlave";
			this.CBDomeSlave.Size = new System.Drawing.Size(97, 17);
			this.CBDomeSlave.TabIndex = 106;
			this.CBDomeSlave.Text = "SlaveToScope";
			this.CBDomeSlave.UseVisualStyleBackColor = true;
			this.CBDomeSlave.CheckedChanged += new System.EventHandler(this.CBDomeSlave_CheckedChanged);
			// 
			// TBGoDome
			// 
			this.TBGoDome.Location = new System.Drawing.Point(5, 156);
			this.TBGoDome.Name = "TBGoDome";
			this.TBGoDome.Size = new System.Drawing.Size(150, 19);
			this.TBGoDome.TabIndex = 105;
			this.TBGoDome.Text = "0.0";
			// 
			// BTGoDome
			// 
			this.BTGoDome.Location = new System.Drawing.Point(5, 128);
			this.BTGoDome.Name = "BTGoDome";
			this.BTGoDome.Size = new System.Drawing.Size(150, 22);
			this.BTGoDome.TabIndex = 104;
			this.BTGoDome.Text = "Go Dome";
			this.BTGoDome.Click += new System.EventHandler(this.BTGoDome_Click);
			// 
			// TBDomePosition
			// 
			this.TBDomePosition.Location = new System.Drawing.Point(5, 99);
			this.TBDomePosition.Name = "TBDomePosition";
			this.TBDomePosition.Size = new System.Drawing.Size(150, 19);
			this.TBDomePosition.TabIndex = 103;
			this.TBDomePosition.Text = "Dome Position";
			// 
			// BTConnectDome
			// 
			this.BTConnectDome.Location = new System.Drawing.Point(5, 26);
			this.BTConnectDome.Name = "BTConnectDome";
			this.BTConnectDome.Size = new System.Drawing.Size(150, 29);
			this.BTConnectDome.TabIndex = 102;
			this.BTConnectDome.Text = "Connect Dome";
			this.BTConnectDome.Click += new System.EventHandler(this.BTConnectDome_Click);
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.BTCycleCommPort);
			this.tabPage4.Controls.Add(this.BTAddAltAzToHorizonFile);
			this.tabPage4.Controls.Add(this.BTHelpCnf);
			this.tabPage4.Controls.Add(this.BTChangeConfig);
			this.tabPage4.Controls.Add(this.SecGuideSpd);
			this.tabPage4.Controls.Add(this.PriGuideSpd);
			this.tabPage4.Controls.Add(this.SecPanSpd);
			this.tabPage4.Controls.Add(this.PriPanSpd);
			this.tabPage4.Controls.Add(this.SecSlewSpd);
			this.tabPage4.Controls.Add(this.PriSlewSpd);
			this.tabPage4.Controls.Add(this.SecScopeTicks);
			this.tabPage4.Controls.Add(this.PriScopeTicks);
			this.tabPage4.Controls.Add(this.SecMotorTicks);
			this.tabPage4.Controls.Add(this.PriMotorTicks);
			this.tabPage4.Location = new System.Drawing.Point(4, 4);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(158, 308);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Config";
			// 
			// BTCycleCommPort
			// 
			this.BTCycleCommPort.Location = new System.Drawing.Point(4, 258);
			this.BTCycleCommPort.Name = "BTCycleCommPort";
			this.BTCycleCommPort.Size = new System.Drawing.Size(121, 24);
			this.BTCycleCommPort.TabIndex = 74;
			this.BTCycleCommPort.Text = "Cycle Comm Port";
			this.BTCycleCommPort.Click += new System.EventHandler(this.BTCycleCommPort_Click);
			this.BTCycleCommPort.MouseUp += new System.Windows.Forms.MouseEventHandler(this.BTCycleCommPort_MouseUp);
			// 
			// BTAddAltAzToHorizonFile
			// 
			this.BTAddAltAzToHorizonFile.Location = new System.Drawing.Point(4, 217);
			this.BTAddAltAzToHorizonFile.Name = "BTAddAltAzToHorizonFile";
			this.BTAddAltAzToHorizonFile.Size = new System.Drawing.Size(121, 39);
			this.BTAddAltAzToHorizonFile.TabIndex = 73;
			this.BTAddAltAzToHorizonFile.Text = "Add Cur Alt/Az to Horizon File";
			this.BTAddAltAzToHorizonFile.Click += new System.EventHandler(this.BTAddAltAzToHorizonFile_Click);
			// 
			// BTHelpCnf
			// 
			this.BTHelpCnf.Location = new System.Drawing.Point(110, 286);
			this.BTHelpCnf.Name = "BTHelpCnf";
			this.BTHelpCnf.Size = new System.Drawing.Size(23, 21);
			this.BTHelpCnf.TabIndex = 110;
			this.BTHelpCnf.Text = "H";
			this.BTHelpCnf.Click += new System.EventHandler(this.BTHelpCnf_Click);
			// 
			// BTChangeConfig
			// 
			this.BTChangeConfig.Location = new System.Drawing.Point(4, 284);
			this.BTChangeConfig.Name = "BTChangeConfig";
			this.BTChangeConfig.Size = new System.Drawing.Size(106, 24);
			this.BTChangeConfig.TabIndex = TCPMaxStrings;
			this.BTChangeConfig.Text = "Change Config!";
			this.BTChangeConfig.Click += new System.EventHandler(this.BTChangeConfig_Click);
			// 
			// SecGuideSpd
			// 
			this.SecGuideSpd.Location = new System.Drawing.Point(3, 193);
			this.SecGuideSpd.Name = "SecGuideSpd";
			this.SecGuideSpd.Size = new System.Drawing.Size(122, 22);
			this.SecGuideSpd.TabIndex = 9;
			this.SecGuideSpd.Text = "Secondary Guide Speed";
			// 
			// PriGuideSpd
			// 
			this.PriGuideSpd.Location = new System.Drawing.Point(3, 172);
			this.PriGuideSpd.Name = "PriGuideSpd";
			this.PriGuideSpd.Size = new System.Drawing.Size(122, 22);
			this.PriGuideSpd.TabIndex = 8;
			this.PriGuideSpd.Text = "Primary Guide Speed";
			// 
			// SecPanSpd
			// 
			this.SecPanSpd.Location = new System.Drawing.Point(3, 151);
			this.SecPanSpd.Name = "SecPanSpd";
			this.SecPanSpd.Size = new System.Drawing.Size(122, 22);
			this.SecPanSpd.TabIndex = 7;
			this.SecPanSpd.Text = "Secondary Pan Speed";
			// 
			// PriPanSpd
			// 
			this.PriPanSpd.Location = new System.Drawing.Point(3, 129);
			this.PriPanSpd.Name = "PriPanSpd";
			this.PriPanSpd.Size = new System.Drawing.Size(122, 22);
			this.PriPanSpd.TabIndex = 6;
			this.PriPanSpd.Text = "Primary Pan Speed";
			this.PriPanSpd.Click += new System.EventHandler(this.PriPanSpd_Click);
			// 
			// SecSlewSpd
			// 
			this.SecSlewSpd.Location = new System.Drawing.Point(3, 107);
			this.SecSlewSpd.Name = "SecSlewSpd";
			this.SecSlewSpd.Size = new System.Drawing.Size(122, 22);
			this.SecSlewSpd.TabIndex = 5;
			this.SecSlewSpd.Text = "Secondary Slew Speed";
			// 
			// PriSlewSpd
			// 
			this.PriSlewSpd.Location = new System.Drawing.Point(3, 86);
			this.PriSlewSpd.Name = "PriSlewSpd";
			this.PriSlewSpd.Size = new System.Drawing.Size(122, 22);
			this.PriSlewSpd.TabIndex = 4;
			this.PriSlewSpd.Text = "Primary Slew Speed";
			// 
			// SecScopeTicks
			// 
			this.SecScopeTicks.Location = new System.Drawing.Point(3, 65);
			this.SecScopeTicks.Name = "SecScopeTicks";
			this.SecScopeTicks.Size = new System.Drawing.Size(122, 22);
			this.SecScopeTicks.TabIndex = 3;
			this.SecScopeTicks.Text = "Secondary Scope Ticks";
			// 
			// PriScopeTicks
			// 
			this.PriScopeTicks.Location = new System.Drawing.Point(3, 45);
			this.PriScopeTicks.Name = "PriScopeTicks";
			this.PriScopeTicks.Size = new System.Drawing.Size(122, 22);
			this.PriScopeTicks.TabIndex = 2;
			this.PriScopeTicks.Text = "Primary Scope Ticks";
			// 
			// SecMotorTicks
			// 
			this.SecMotorTicks.Location = new System.Drawing.Point(4, 24);
			this.SecMotorTicks.Name = "SecMotorTicks";
			this.SecMotorTicks.Size = new System.Drawing.Size(121, 22);
			this.SecMotorTicks.TabIndex = 1;
			this.SecMotorTicks.Text = "Secondary Motor Ticks";
			// 
			// PriMotorTicks
			// 
			this.PriMotorTicks.Location = new System.Drawing.Point(3, 4);
			this.PriMotorTicks.Name = "PriMotorTicks";
			this.PriMotorTicks.Size = new System.Drawing.Size(122, 22);
			this.PriMotorTicks.TabIndex = 0;
			this.PriMotorTicks.Text = "Primary Motor Ticks";
			// 
			// BTDBG
			// 
			this.BTDBG.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTDBG.Location = new System.Drawing.Point(139, 465);
			this.BTDBG.Name = "BTDBG";
			this.BTDBG.Size = new System.Drawing.Size(34, 25);
			this.BTDBG.TabIndex = 72;
			this.BTDBG.Text = "SPI";
			this.BTDBG.Click += new System.EventHandler(this.BTDBG_Click);
			// 
			// BTResetBlinky
			// 
			this.BTResetBlinky.Location = new System.Drawing.Point(8, 467);
			this.BTResetBlinky.Name = "BTResetBlinky";
			this.BTResetBlinky.Size = new System.Drawing.Size(129, 20);
			this.BTResetBlinky.TabIndex = 72;
			this.BTResetBlinky.Text = "Blinky Mode!";
			this.BTResetBlinky.Click += new System.EventHandler(this.BTResetBlinky_Click);
			// 
			// ATimer
			// 
			this.ATimer.Enabled = true;
			this.ATimer.Interval = 250;
			this.ATimer.Tick += new System.EventHandler(this.ATimer_Tick);
			// 
			// TTMain
			// 
			this.TTMain.IsBalloon = true;
			this.TTMain.OwnerDraw = true;
			this.TTMain.ShowAlways = true;
			this.TTMain.UseAnimation = false;
			this.TTMain.UseFading = false;
			// 
			// TBDeBug1
			// 
			this.TBDeBug1.Location = new System.Drawing.Point(190, 84);
			this.TBDeBug1.Name = "TBDeBug1";
			this.TBDeBug1.Size = new System.Drawing.Size(223, 19);
			this.TBDeBug1.TabIndex = 73;
			this.TBDeBug1.Text = "Right Asc";
			// 
			// BTSatSel
			// 
			this.BTSatSel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTSatSel.Location = new System.Drawing.Point(198, 460);
			this.BTSatSel.Name = "BTSatSel";
			this.BTSatSel.Size = new System.Drawing.Size(82, 27);
			this.BTSatSel.TabIndex = 77;
			this.BTSatSel.Text = "SatSel";
			this.BTSatSel.Visible = false;
			this.BTSatSel.Click += new System.EventHandler(this.BTSatSel_Click);
			// 
			// LBTest1
			// 
			this.LBTest1.AutoSize = true;
			this.LBTest1.Location = new System.Drawing.Point(355, 396);
			this.LBTest1.Name = "LBTest1";
			this.LBTest1.Size = new System.Drawing.Size(35, 13);
			this.LBTest1.TabIndex = 78;
			this.LBTest1.Text = "label6";
			// 
			// LBConnections
			// 
			this.LBConnections.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LBConnections.Location = new System.Drawing.Point(187, 162);
			this.LBConnections.Name = "LBConnections";
			this.LBConnections.Size = new System.Drawing.Size(117, 26);
			this.LBConnections.TabIndex = 127;
			this.LBConnections.Text = "TCPConnections";
			this.LBConnections.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.LBConnections.Visible = false;
			// 
			// LBTCPCommands
			// 
			this.LBTCPCommands.AutoSize = true;
			this.LBTCPCommands.Location = new System.Drawing.Point(195, 188);
			this.LBTCPCommands.Name = "LBTCPCommands";
			this.LBTCPCommands.Size = new System.Drawing.Size(80, 13);
			this.LBTCPCommands.TabIndex = 128;
			this.LBTCPCommands.Text = "TCPCommands";
			// 
			// BTCTIOOverride
			// 
			this.BTCTIOOverride.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTCTIOOverride.Location = new System.Drawing.Point(174, 346);
			this.BTCTIOOverride.Name = "BTCTIOOverride";
			this.BTCTIOOverride.Size = new System.Drawing.Size(175, 113);
			this.BTCTIOOverride.TabIndex = 129;
			this.BTCTIOOverride.Text = "TELNELIX 1 Meter: Override Floor Interlock";
			this.BTCTIOOverride.Visible = false;
			this.BTCTIOOverride.Click += new System.EventHandler(this.BTCTIOOverride_Click);
			// 
			// CBFakePECInput
			// 
			this.CBFakePECInput.AutoSize = true;
			this.CBFakePECInput.Location = new System.Drawing.Point(301, 465);
			this.CBFakePECInput.Name = "CBFakePECInput";
			this.CBFakePECInput.Size = new System.Drawing.Size(101, 17);
			this.CBFakePECInput.TabIndex = 130;
			this.CBFakePECInput.Text = "Fake PEC Input";
			this.CBFakePECInput.UseVisualStyleBackColor = true;
			this.CBFakePECInput.CheckedChanged += new System.EventHandler(this.CBFakePECInput_CheckedChanged);
			// 
			// TBDeBug2
			// 
			this.TBDeBug2.Location = new System.Drawing.Point(190, 112);
			this.TBDeBug2.Name = "TBDeBug2";
			this.TBDeBug2.Size = new System.Drawing.Size(223, 19);
			this.TBDeBug2.TabIndex = 131;
			this.TBDeBug2.Text = "Right Asc";
			// 
			// TBDeBug3
			// 
			this.TBDeBug3.Location = new System.Drawing.Point(190, 140);
			this.TBDeBug3.Name = "TBDeBug3";
			this.TBDeBug3.Size = new System.Drawing.Size(223, 19);
			this.TBDeBug3.TabIndex = 132;
			this.TBDeBug3.Text = "Right Asc";
			// 
			// TBDeBug4
			// 
			this.TBDeBug4.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F);
			this.TBDeBug4.Location = new System.Drawing.Point(174, 346);
			this.TBDeBug4.Name = "TBDeBug4";
			this.TBDeBug4.Size = new System.Drawing.Size(242, 41);
			this.TBDeBug4.TabIndex = 133;
			this.TBDeBug4.Text = "1024";
			// 
			// BTAstrometry
			// 
			this.BTAstrometry.Location = new System.Drawing.Point(196, 45);
			this.BTAstrometry.Name = "BTAstrometry";
			this.BTAstrometry.Size = new System.Drawing.Size(72, 23);
			this.BTAstrometry.TabIndex = 134;
			this.BTAstrometry.Text = "Astrometry";
			this.BTAstrometry.UseVisualStyleBackColor = true;
			this.BTAstrometry.Click += new System.EventHandler(this.BTAstrometry_Click);
			// 
			// BTDel
			// 
			this.BTDel.Location = new System.Drawing.Point(288, 45);
			this.BTDel.Name = "BTDel";
			this.BTDel.Size = new System.Drawing.Size(61, 23);
			this.BTDel.TabIndex = 135;
			this.BTDel.Text = "Del";
			this.BTDel.UseVisualStyleBackColor = true;
			this.BTDel.Click += new System.EventHandler(this.BTDel_Click);
			// 
			// CymeRaWin
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(189, 504);
			this.Controls.Add(this.BTDel);
			this.Controls.Add(this.BTAstrometry);
			this.Controls.Add(this.TBDeBug4);
			this.Controls.Add(this.TBDeBug3);
			this.Controls.Add(this.TBDeBug2);
			this.Controls.Add(this.CBFakePECInput);
			this.Controls.Add(this.BTCTIOOverride);
			this.Controls.Add(this.BTDBG);
			this.Controls.Add(this.LBTCPCommands);
			this.Controls.Add(this.LBConnections);
			this.Controls.Add(this.LBTest1);
			this.Controls.Add(this.BTSatSel);
			this.Controls.Add(this.TBDeBug1);
			this.Controls.Add(this.TBRestore);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.TBRA);
			this.Controls.Add(this.TBDecZ);
			this.Controls.Add(this.TBHrAng);
			this.Controls.Add(this.Status);
			this.Controls.Add(this.ButStop);
			this.Controls.Add(this.ButTracking);
			this.Controls.Add(this.BTResetBlinky);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(444, 999);
			this.MinimumSize = new System.Drawing.Size(180, 543);
			this.Name = "CymeRaWin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "V0.09";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CymeRaWin_Closing);
			this.Load += new System.EventHandler(this.CymeRaWin_Load);
			this.LocationChanged += new System.EventHandler(this.CymeRaWin_LocationChanged);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CymeRaWin_KeyDown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CymeRaWin_KeyUp);
			this.MouseEnter += new System.EventHandler(this.CymeRaWin_MouseEnter);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.tabPage5.ResumeLayout(false);
			this.tabPage5.PerformLayout();
			this.TPDome.ResumeLayout(false);
			this.TPDome.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion //Windows Form Designer generated code
	}
}
