namespace ScriptNS {
  public partial class Script : System.Windows.Forms.Form {
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Script));
      this.BTHelp = new System.Windows.Forms.Button();
      this.BTPlay = new System.Windows.Forms.Button();
      this.BTPause = new System.Windows.Forms.Button();
      this.TBCountDown = new System.Windows.Forms.TextBox();
      this.Trbl = new System.Windows.Forms.TextBox();
      this.BTAddSlew = new System.Windows.Forms.Button();
      this.BTAddPan = new System.Windows.Forms.Button();
      this.BTAddPanRel = new System.Windows.Forms.Button();
      this.BTAddAnchor = new System.Windows.Forms.Button();
      this.BTAddPause = new System.Windows.Forms.Button();
      this.BTAddWait = new System.Windows.Forms.Button();
      this.BTAddLoop = new System.Windows.Forms.Button();
      this.BTAddSound = new System.Windows.Forms.Button();
      this.BTSaveScript = new System.Windows.Forms.Button();
      this.BTLoadScript = new System.Windows.Forms.Button();
      this.BTClearScript = new System.Windows.Forms.Button();
      this.BTStop = new System.Windows.Forms.Button();
      this.TBUnPause = new System.Windows.Forms.Button();
      this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
      this.BTPanToAnchor = new System.Windows.Forms.Button();
      this.BTSlewToAnchor = new System.Windows.Forms.Button();
      this.BTAddWhile = new System.Windows.Forms.Button();
      this.BTPrompt = new System.Windows.Forms.Button();
      this.BTSetColors = new System.Windows.Forms.Button();
      this.BTClearPaste = new System.Windows.Forms.Button();
      this.BTMakePointXPScript = new System.Windows.Forms.Button();
      this.NUPCalPointsToDo = new System.Windows.Forms.NumericUpDown();
      this.BTTestImage = new System.Windows.Forms.Button();
      this.TBFocusStepSize = new System.Windows.Forms.TextBox();
      this.LBStepSize = new System.Windows.Forms.Label();
      this.LBAutoFocusStatus = new System.Windows.Forms.Label();
      this.BTGoAutoFocus = new System.Windows.Forms.Button();
      this.label4 = new System.Windows.Forms.Label();
      this.NUDHowManyExposures = new System.Windows.Forms.NumericUpDown();
      this.CBUseJPG = new System.Windows.Forms.CheckBox();
      this.CBSaveAllFits = new System.Windows.Forms.CheckBox();
      this.CBAnyInit = new System.Windows.Forms.CheckBox();
      this.BTPhotoInit = new System.Windows.Forms.Button();
      this.NUDBinning = new System.Windows.Forms.NumericUpDown();
      this.label3 = new System.Windows.Forms.Label();
      this.NUDExposure = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.PhotoTimer = new System.Windows.Forms.Timer(this.components);
      this.aTimer = new System.Windows.Forms.Timer(this.components);
      this.TimerAutoFocus = new System.Windows.Forms.Timer(this.components);
      this.BTPlayCursor = new System.Windows.Forms.Button();
      this.TabScript = new System.Windows.Forms.TabControl();
      this.ScriptControl = new System.Windows.Forms.TabPage();
      this.LBTestA = new System.Windows.Forms.Label();
      this.BTAddSlewToAltAz = new System.Windows.Forms.Button();
      this.BTAddPanToAltAz = new System.Windows.Forms.Button();
      this.PlateSolveStuff = new System.Windows.Forms.TabPage();
      this.BTCancelWait = new System.Windows.Forms.Button();
      this.LBHttpCamStat = new System.Windows.Forms.Label();
      this.BTSaveAsAutoLoad = new System.Windows.Forms.Button();
      this.BTReadLog = new System.Windows.Forms.Button();
      this.TBHeightY = new System.Windows.Forms.TextBox();
      this.label11 = new System.Windows.Forms.Label();
      this.TBWidthX = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.TBOffsetY = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.TBOffsetX = new System.Windows.Forms.TextBox();
      this.LBXOffset = new System.Windows.Forms.Label();
      this.CBUseSubFrame = new System.Windows.Forms.CheckBox();
      this.CBWaitForRotator = new System.Windows.Forms.CheckBox();
      this.BTBringBackPS3 = new System.Windows.Forms.Button();
      this.Trbl2 = new System.Windows.Forms.TextBox();
      this.BTPlay2 = new System.Windows.Forms.Button();
      this.BTPlayCursor2 = new System.Windows.Forms.Button();
      this.BTPause2 = new System.Windows.Forms.Button();
      this.BTStop2 = new System.Windows.Forms.Button();
      this.BTUnPause2 = new System.Windows.Forms.Button();
      this.TBCountDown2 = new System.Windows.Forms.TextBox();
      this.BTSavePXPSettings = new System.Windows.Forms.Button();
      this.label5 = new System.Windows.Forms.Label();
      this.NUDSettlingDelay = new System.Windows.Forms.NumericUpDown();
      this.AutoFocusControl = new System.Windows.Forms.TabPage();
      this.LBFocuserName = new System.Windows.Forms.Label();
      this.BTConnectFocuser = new System.Windows.Forms.Button();
      this.LBFocuserStatus = new System.Windows.Forms.Label();
      this.BTMoveFocuserTo = new System.Windows.Forms.Button();
      this.TBFocusMoveTo = new System.Windows.Forms.TextBox();
      this.BTSaveFocusSettings = new System.Windows.Forms.Button();
      this.BTStopAutoFocus = new System.Windows.Forms.Button();
      this.label6 = new System.Windows.Forms.Label();
      this.NUDFocusExposure = new System.Windows.Forms.NumericUpDown();
      this.label7 = new System.Windows.Forms.Label();
      this.NUDFocusBinning = new System.Windows.Forms.NumericUpDown();
      this.TBCameraInfo = new System.Windows.Forms.TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.NUPCalPointsToDo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUDHowManyExposures)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUDBinning)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUDExposure)).BeginInit();
      this.TabScript.SuspendLayout();
      this.ScriptControl.SuspendLayout();
      this.PlateSolveStuff.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUDSettlingDelay)).BeginInit();
      this.AutoFocusControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUDFocusExposure)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUDFocusBinning)).BeginInit();
      this.SuspendLayout();
      // 
      // BTHelp
      // 
      this.BTHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTHelp.Location = new System.Drawing.Point(5, 322);
      this.BTHelp.Name = "BTHelp";
      this.BTHelp.Size = new System.Drawing.Size(65, 27);
      this.BTHelp.TabIndex = 64;
      this.BTHelp.Text = "HELP";
      this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
      // 
      // BTPlay
      // 
      this.BTPlay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTPlay.Location = new System.Drawing.Point(185, 71);
      this.BTPlay.Name = "BTPlay";
      this.BTPlay.Size = new System.Drawing.Size(104, 31);
      this.BTPlay.TabIndex = 67;
      this.BTPlay.Text = "Play";
      this.BTPlay.Click += new System.EventHandler(this.BTPlay_Click);
      // 
      // BTPause
      // 
      this.BTPause.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTPause.Location = new System.Drawing.Point(98, 77);
      this.BTPause.Name = "BTPause";
      this.BTPause.Size = new System.Drawing.Size(85, 25);
      this.BTPause.TabIndex = 68;
      this.BTPause.Text = "Pause";
      this.BTPause.Click += new System.EventHandler(this.BTPause_Click);
      // 
      // TBCountDown
      // 
      this.TBCountDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.TBCountDown.Location = new System.Drawing.Point(7, 43);
      this.TBCountDown.Name = "TBCountDown";
      this.TBCountDown.Size = new System.Drawing.Size(378, 23);
      this.TBCountDown.TabIndex = 69;
      this.TBCountDown.Text = "TimerStatus";
      // 
      // Trbl
      // 
      this.Trbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Trbl.Location = new System.Drawing.Point(7, 8);
      this.Trbl.Name = "Trbl";
      this.Trbl.Size = new System.Drawing.Size(378, 23);
      this.Trbl.TabIndex = 70;
      this.Trbl.Text = "TroubleShooting";
      // 
      // BTAddSlew
      // 
      this.BTAddSlew.Location = new System.Drawing.Point(394, 3);
      this.BTAddSlew.Name = "BTAddSlew";
      this.BTAddSlew.Size = new System.Drawing.Size(106, 20);
      this.BTAddSlew.TabIndex = 73;
      this.BTAddSlew.Text = "Add Slew";
      this.BTAddSlew.Click += new System.EventHandler(this.BTAddSlew_Click);
      // 
      // BTAddPan
      // 
      this.BTAddPan.Location = new System.Drawing.Point(394, 25);
      this.BTAddPan.Name = "BTAddPan";
      this.BTAddPan.Size = new System.Drawing.Size(106, 20);
      this.BTAddPan.TabIndex = 74;
      this.BTAddPan.Text = "Add Pan";
      this.BTAddPan.Click += new System.EventHandler(this.BTAddPan_Click);
      // 
      // BTAddPanRel
      // 
      this.BTAddPanRel.Location = new System.Drawing.Point(376, 111);
      this.BTAddPanRel.Name = "BTAddPanRel";
      this.BTAddPanRel.Size = new System.Drawing.Size(124, 20);
      this.BTAddPanRel.TabIndex = 75;
      this.BTAddPanRel.Text = "Add Pan Relative";
      this.BTAddPanRel.Click += new System.EventHandler(this.BTAddPanRel_Click);
      // 
      // BTAddAnchor
      // 
      this.BTAddAnchor.Location = new System.Drawing.Point(394, 46);
      this.BTAddAnchor.Name = "BTAddAnchor";
      this.BTAddAnchor.Size = new System.Drawing.Size(106, 20);
      this.BTAddAnchor.TabIndex = 76;
      this.BTAddAnchor.Text = "Add Anchor";
      this.BTAddAnchor.Click += new System.EventHandler(this.BTAddAnchor_Click);
      // 
      // BTAddPause
      // 
      this.BTAddPause.Location = new System.Drawing.Point(394, 132);
      this.BTAddPause.Name = "BTAddPause";
      this.BTAddPause.Size = new System.Drawing.Size(106, 20);
      this.BTAddPause.TabIndex = 77;
      this.BTAddPause.Text = "Add Pause";
      this.BTAddPause.Click += new System.EventHandler(this.BTAddPause_Click);
      // 
      // BTAddWait
      // 
      this.BTAddWait.Location = new System.Drawing.Point(394, 175);
      this.BTAddWait.Name = "BTAddWait";
      this.BTAddWait.Size = new System.Drawing.Size(106, 20);
      this.BTAddWait.TabIndex = 78;
      this.BTAddWait.Text = "Add Wait";
      this.BTAddWait.Click += new System.EventHandler(this.BTAddWait_Click);
      // 
      // BTAddLoop
      // 
      this.BTAddLoop.Location = new System.Drawing.Point(394, 240);
      this.BTAddLoop.Name = "BTAddLoop";
      this.BTAddLoop.Size = new System.Drawing.Size(106, 20);
      this.BTAddLoop.TabIndex = 79;
      this.BTAddLoop.Text = "Add Loop";
      this.BTAddLoop.Click += new System.EventHandler(this.BTAddLoop_Click);
      // 
      // BTAddSound
      // 
      this.BTAddSound.Location = new System.Drawing.Point(394, 197);
      this.BTAddSound.Name = "BTAddSound";
      this.BTAddSound.Size = new System.Drawing.Size(106, 20);
      this.BTAddSound.TabIndex = 80;
      this.BTAddSound.Text = "Add Sound";
      this.BTAddSound.Click += new System.EventHandler(this.BTAddSound_Click);
      // 
      // BTSaveScript
      // 
      this.BTSaveScript.Location = new System.Drawing.Point(98, 176);
      this.BTSaveScript.Name = "BTSaveScript";
      this.BTSaveScript.Size = new System.Drawing.Size(121, 20);
      this.BTSaveScript.TabIndex = 81;
      this.BTSaveScript.Text = "Save Script";
      this.BTSaveScript.Click += new System.EventHandler(this.BTSaveScript_Click);
      // 
      // BTLoadScript
      // 
      this.BTLoadScript.Location = new System.Drawing.Point(98, 153);
      this.BTLoadScript.Name = "BTLoadScript";
      this.BTLoadScript.Size = new System.Drawing.Size(121, 20);
      this.BTLoadScript.TabIndex = 82;
      this.BTLoadScript.Text = "Load Script";
      this.BTLoadScript.Click += new System.EventHandler(this.BTLoadScript_Click);
      // 
      // BTClearScript
      // 
      this.BTClearScript.Location = new System.Drawing.Point(98, 199);
      this.BTClearScript.Name = "BTClearScript";
      this.BTClearScript.Size = new System.Drawing.Size(121, 19);
      this.BTClearScript.TabIndex = 83;
      this.BTClearScript.Text = "Clear Script";
      this.BTClearScript.Click += new System.EventHandler(this.BTClearScript_Click);
      // 
      // BTStop
      // 
      this.BTStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTStop.Location = new System.Drawing.Point(25, 83);
      this.BTStop.Name = "BTStop";
      this.BTStop.Size = new System.Drawing.Size(71, 38);
      this.BTStop.TabIndex = 84;
      this.BTStop.Text = "Stop";
      this.BTStop.Click += new System.EventHandler(this.BTStop_Click);
      // 
      // TBUnPause
      // 
      this.TBUnPause.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.TBUnPause.Location = new System.Drawing.Point(98, 104);
      this.TBUnPause.Name = "TBUnPause";
      this.TBUnPause.Size = new System.Drawing.Size(85, 25);
      this.TBUnPause.TabIndex = 85;
      this.TBUnPause.Text = "UnPause";
      this.TBUnPause.Click += new System.EventHandler(this.TBUnPause_Click);
      // 
      // BTPanToAnchor
      // 
      this.BTPanToAnchor.Location = new System.Drawing.Point(376, 89);
      this.BTPanToAnchor.Name = "BTPanToAnchor";
      this.BTPanToAnchor.Size = new System.Drawing.Size(124, 20);
      this.BTPanToAnchor.TabIndex = 87;
      this.BTPanToAnchor.Text = "Add PanToAnchor";
      this.BTPanToAnchor.Click += new System.EventHandler(this.BTPanToAnchor_Click);
      // 
      // BTSlewToAnchor
      // 
      this.BTSlewToAnchor.Location = new System.Drawing.Point(376, 68);
      this.BTSlewToAnchor.Name = "BTSlewToAnchor";
      this.BTSlewToAnchor.Size = new System.Drawing.Size(124, 20);
      this.BTSlewToAnchor.TabIndex = 88;
      this.BTSlewToAnchor.Text = "Add SlewToAnchor";
      this.BTSlewToAnchor.Click += new System.EventHandler(this.BTSlewToAnchor_Click);
      // 
      // BTAddWhile
      // 
      this.BTAddWhile.Location = new System.Drawing.Point(394, 219);
      this.BTAddWhile.Name = "BTAddWhile";
      this.BTAddWhile.Size = new System.Drawing.Size(106, 19);
      this.BTAddWhile.TabIndex = 89;
      this.BTAddWhile.Text = "Add While";
      this.BTAddWhile.Click += new System.EventHandler(this.BTAddWhile_Click);
      // 
      // BTPrompt
      // 
      this.BTPrompt.Location = new System.Drawing.Point(394, 154);
      this.BTPrompt.Name = "BTPrompt";
      this.BTPrompt.Size = new System.Drawing.Size(106, 20);
      this.BTPrompt.TabIndex = 90;
      this.BTPrompt.Text = "Add Prompt";
      this.BTPrompt.Click += new System.EventHandler(this.BTPrompt_Click);
      // 
      // BTSetColors
      // 
      this.BTSetColors.Location = new System.Drawing.Point(73, 326);
      this.BTSetColors.Name = "BTSetColors";
      this.BTSetColors.Size = new System.Drawing.Size(44, 21);
      this.BTSetColors.TabIndex = 91;
      this.BTSetColors.Text = "Colors";
      this.BTSetColors.Click += new System.EventHandler(this.BTSetColors_Click);
      // 
      // BTClearPaste
      // 
      this.BTClearPaste.Location = new System.Drawing.Point(98, 221);
      this.BTClearPaste.Name = "BTClearPaste";
      this.BTClearPaste.Size = new System.Drawing.Size(121, 20);
      this.BTClearPaste.TabIndex = 92;
      this.BTClearPaste.Text = "Clear Then Paste";
      this.BTClearPaste.Click += new System.EventHandler(this.BTClearPaste_Click);
      // 
      // BTMakePointXPScript
      // 
      this.BTMakePointXPScript.Location = new System.Drawing.Point(6, 173);
      this.BTMakePointXPScript.Name = "BTMakePointXPScript";
      this.BTMakePointXPScript.Size = new System.Drawing.Size(166, 22);
      this.BTMakePointXPScript.TabIndex = 93;
      this.BTMakePointXPScript.Text = "Make PointXP Run";
      this.BTMakePointXPScript.Click += new System.EventHandler(this.BTMakePointXPScript_Click);
      // 
      // NUPCalPointsToDo
      // 
      this.NUPCalPointsToDo.Location = new System.Drawing.Point(34, 40);
      this.NUPCalPointsToDo.Maximum = new decimal(new int[] {
      200,
      0,
      0,
      0});
      this.NUPCalPointsToDo.Minimum = new decimal(new int[] {
      1,
      0,
      0,
      0});
      this.NUPCalPointsToDo.Name = "NUPCalPointsToDo";
      this.NUPCalPointsToDo.Size = new System.Drawing.Size(42, 20);
      this.NUPCalPointsToDo.TabIndex = 94;
      this.NUPCalPointsToDo.Value = new decimal(new int[] {
      16,
      0,
      0,
      0});
      // 
      // BTTestImage
      // 
      this.BTTestImage.Location = new System.Drawing.Point(209, 70);
      this.BTTestImage.Name = "BTTestImage";
      this.BTTestImage.Size = new System.Drawing.Size(146, 22);
      this.BTTestImage.TabIndex = 119;
      this.BTTestImage.Text = "Make a Test Image";
      this.BTTestImage.Click += new System.EventHandler(this.BTTestImage_Click);
      // 
      // TBFocusStepSize
      // 
      this.TBFocusStepSize.Location = new System.Drawing.Point(2, 2);
      this.TBFocusStepSize.Name = "TBFocusStepSize";
      this.TBFocusStepSize.Size = new System.Drawing.Size(44, 20);
      this.TBFocusStepSize.TabIndex = 118;
      this.TBFocusStepSize.Text = "0.02";
      this.TBFocusStepSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // LBStepSize
      // 
      this.LBStepSize.Location = new System.Drawing.Point(54, 3);
      this.LBStepSize.Name = "LBStepSize";
      this.LBStepSize.Size = new System.Drawing.Size(85, 19);
      this.LBStepSize.TabIndex = 117;
      this.LBStepSize.Text = "Step Microns";
      this.LBStepSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // LBAutoFocusStatus
      // 
      this.LBAutoFocusStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.LBAutoFocusStatus.Location = new System.Drawing.Point(6, 243);
      this.LBAutoFocusStatus.Name = "LBAutoFocusStatus";
      this.LBAutoFocusStatus.Size = new System.Drawing.Size(494, 20);
      this.LBAutoFocusStatus.TabIndex = 115;
      this.LBAutoFocusStatus.Text = "Auto Focus Status";
      this.LBAutoFocusStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // BTGoAutoFocus
      // 
      this.BTGoAutoFocus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTGoAutoFocus.Location = new System.Drawing.Point(9, 164);
      this.BTGoAutoFocus.Name = "BTGoAutoFocus";
      this.BTGoAutoFocus.Size = new System.Drawing.Size(165, 24);
      this.BTGoAutoFocus.TabIndex = 114;
      this.BTGoAutoFocus.Text = "Do Auto Focus";
      this.BTGoAutoFocus.Click += new System.EventHandler(this.BTGoAutoFocus_Click);
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(63, 75);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(91, 19);
      this.label4.TabIndex = 112;
      this.label4.Text = "Num Of Exps";
      this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // NUDHowManyExposures
      // 
      this.NUDHowManyExposures.Location = new System.Drawing.Point(4, 75);
      this.NUDHowManyExposures.Maximum = new decimal(new int[] {
      TBCamInfoHeight,
      0,
      0,
      0});
      this.NUDHowManyExposures.Minimum = new decimal(new int[] {
      4,
      0,
      0,
      0});
      this.NUDHowManyExposures.Name = "NUDHowManyExposures";
      this.NUDHowManyExposures.Size = new System.Drawing.Size(55, 20);
      this.NUDHowManyExposures.TabIndex = 113;
      this.NUDHowManyExposures.Value = new decimal(new int[] {
      5,
      0,
      0,
      0});
      // 
      // CBUseJPG
      // 
      this.CBUseJPG.Location = new System.Drawing.Point(12, 134);
      this.CBUseJPG.Name = "CBUseJPG";
      this.CBUseJPG.Size = new System.Drawing.Size(177, 17);
      this.CBUseJPG.TabIndex = 103;
      this.CBUseJPG.Text = "JPG instead of Fits";
      // 
      // CBSaveAllFits
      // 
      this.CBSaveAllFits.Location = new System.Drawing.Point(12, 151);
      this.CBSaveAllFits.Name = "CBSaveAllFits";
      this.CBSaveAllFits.Size = new System.Drawing.Size(115, 22);
      this.CBSaveAllFits.TabIndex = 102;
      this.CBSaveAllFits.Text = "Save All Fits";
      // 
      // CBAnyInit
      // 
      this.CBAnyInit.Location = new System.Drawing.Point(12, 115);
      this.CBAnyInit.Name = "CBAnyInit";
      this.CBAnyInit.Size = new System.Drawing.Size(177, 17);
      this.CBAnyInit.TabIndex = 101;
      this.CBAnyInit.Text = "Use CymeRa Init Window";
      // 
      // BTPhotoInit
      // 
      this.BTPhotoInit.Location = new System.Drawing.Point(209, 96);
      this.BTPhotoInit.Name = "BTPhotoInit";
      this.BTPhotoInit.Size = new System.Drawing.Size(146, 22);
      this.BTPhotoInit.TabIndex = 100;
      this.BTPhotoInit.Text = "Do a single photo-init";
      this.BTPhotoInit.Click += new System.EventHandler(this.BTPhotoInit_Click);
      // 
      // NUDBinning
      // 
      this.NUDBinning.Location = new System.Drawing.Point(183, 42);
      this.NUDBinning.Maximum = new decimal(new int[] {
      6,
      0,
      0,
      0});
      this.NUDBinning.Minimum = new decimal(new int[] {
      1,
      0,
      0,
      0});
      this.NUDBinning.Name = "NUDBinning";
      this.NUDBinning.Size = new System.Drawing.Size(42, 20);
      this.NUDBinning.TabIndex = 99;
      this.NUDBinning.Value = new decimal(new int[] {
      2,
      0,
      0,
      0});
      this.NUDBinning.ValueChanged += new System.EventHandler(this.NUDBinning_ValueChanged);
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(185, 21);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(54, 19);
      this.label3.TabIndex = 98;
      this.label3.Text = "Binning";
      // 
      // NUDExposure
      // 
      this.NUDExposure.DecimalPlaces = 3;
      this.NUDExposure.Increment = new decimal(new int[] {
      0,
      0,
      0,
      0});
      this.NUDExposure.Location = new System.Drawing.Point(100, 42);
      this.NUDExposure.Minimum = new decimal(new int[] {
      1,
      0,
      0,
      196608});
      this.NUDExposure.Name = "NUDExposure";
      this.NUDExposure.Size = new System.Drawing.Size(67, 20);
      this.NUDExposure.TabIndex = 97;
      this.NUDExposure.Value = new decimal(new int[] {
      30,
      0,
      0,
      65536});
      this.NUDExposure.MouseUp += new System.Windows.Forms.MouseEventHandler(this.NUDExposure_MouseUp);
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(119, 21);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(53, 19);
      this.label2.TabIndex = 96;
      this.label2.Text = "Exposure";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(3, 20);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(115, 19);
      this.label1.TabIndex = 95;
      this.label1.Text = "How Many Cal Points";
      // 
      // PhotoTimer
      // 
      this.PhotoTimer.Enabled = true;
      this.PhotoTimer.Interval = 250;
      this.PhotoTimer.Tick += new System.EventHandler(this.PhotoTimer_Tick);
      // 
      // aTimer
      // 
      this.aTimer.Enabled = true;
      this.aTimer.Interval = CameraInfoLen;
      this.aTimer.Tick += new System.EventHandler(this.aTimer_Tick);
      // 
      // TimerAutoFocus
      // 
      this.TimerAutoFocus.Enabled = true;
      this.TimerAutoFocus.Interval = 200;
      this.TimerAutoFocus.Tick += new System.EventHandler(this.TimerAutoFocus_Tick);
      // 
      // BTPlayCursor
      // 
      this.BTPlayCursor.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTPlayCursor.Location = new System.Drawing.Point(184, 104);
      this.BTPlayCursor.Name = "BTPlayCursor";
      this.BTPlayCursor.Size = new System.Drawing.Size(105, 30);
      this.BTPlayCursor.TabIndex = 96;
      this.BTPlayCursor.Text = "Play Cursor";
      this.BTPlayCursor.Click += new System.EventHandler(this.BTPlayCursor_Click);
      // 
      // TabScript
      // 
      this.TabScript.Controls.Add(this.ScriptControl);
      this.TabScript.Controls.Add(this.PlateSolveStuff);
      this.TabScript.Controls.Add(this.AutoFocusControl);
      this.TabScript.Location = new System.Drawing.Point(11, 5);
      this.TabScript.Name = "TabScript";
      this.TabScript.SelectedIndex = 0;
      this.TabScript.Size = new System.Drawing.Size(514, 292);
      this.TabScript.TabIndex = 122;
      // 
      // ScriptControl
      // 
      this.ScriptControl.Controls.Add(this.LBTestA);
      this.ScriptControl.Controls.Add(this.BTAddSlewToAltAz);
      this.ScriptControl.Controls.Add(this.BTAddPanToAltAz);
      this.ScriptControl.Controls.Add(this.Trbl);
      this.ScriptControl.Controls.Add(this.BTPlay);
      this.ScriptControl.Controls.Add(this.BTPrompt);
      this.ScriptControl.Controls.Add(this.BTPlayCursor);
      this.ScriptControl.Controls.Add(this.BTAddWhile);
      this.ScriptControl.Controls.Add(this.BTPause);
      this.ScriptControl.Controls.Add(this.BTSlewToAnchor);
      this.ScriptControl.Controls.Add(this.BTSaveScript);
      this.ScriptControl.Controls.Add(this.BTPanToAnchor);
      this.ScriptControl.Controls.Add(this.BTClearPaste);
      this.ScriptControl.Controls.Add(this.BTAddSound);
      this.ScriptControl.Controls.Add(this.BTLoadScript);
      this.ScriptControl.Controls.Add(this.BTAddLoop);
      this.ScriptControl.Controls.Add(this.BTClearScript);
      this.ScriptControl.Controls.Add(this.BTAddWait);
      this.ScriptControl.Controls.Add(this.BTStop);
      this.ScriptControl.Controls.Add(this.BTAddPause);
      this.ScriptControl.Controls.Add(this.TBUnPause);
      this.ScriptControl.Controls.Add(this.BTAddAnchor);
      this.ScriptControl.Controls.Add(this.TBCountDown);
      this.ScriptControl.Controls.Add(this.BTAddPanRel);
      this.ScriptControl.Controls.Add(this.BTAddSlew);
      this.ScriptControl.Controls.Add(this.BTAddPan);
      this.ScriptControl.Location = new System.Drawing.Point(4, 22);
      this.ScriptControl.Name = "ScriptControl";
      this.ScriptControl.Padding = new System.Windows.Forms.Padding(3);
      this.ScriptControl.Size = new System.Drawing.Size(506, 266);
      this.ScriptControl.TabIndex = 0;
      this.ScriptControl.Text = "ScriptControl";
      this.ScriptControl.UseVisualStyleBackColor = true;
      // 
      // LBTestA
      // 
      this.LBTestA.Location = new System.Drawing.Point(11, 244);
      this.LBTestA.Name = "LBTestA";
      this.LBTestA.Size = new System.Drawing.Size(219, 19);
      this.LBTestA.TabIndex = 151;
      this.LBTestA.Text = "Test";
      // 
      // BTAddSlewToAltAz
      // 
      this.BTAddSlewToAltAz.Location = new System.Drawing.Point(265, 188);
      this.BTAddSlewToAltAz.Name = "BTAddSlewToAltAz";
      this.BTAddSlewToAltAz.Size = new System.Drawing.Size(120, 20);
      this.BTAddSlewToAltAz.TabIndex = 98;
      this.BTAddSlewToAltAz.Text = "Add Slew To AltAz";
      this.BTAddSlewToAltAz.Click += new System.EventHandler(this.BTAddSlewToAltAz_Click);
      // 
      // BTAddPanToAltAz
      // 
      this.BTAddPanToAltAz.Location = new System.Drawing.Point(265, 211);
      this.BTAddPanToAltAz.Name = "BTAddPanToAltAz";
      this.BTAddPanToAltAz.Size = new System.Drawing.Size(120, 20);
      this.BTAddPanToAltAz.TabIndex = 97;
      this.BTAddPanToAltAz.Text = "Add Pan To AltAz";
      this.BTAddPanToAltAz.Click += new System.EventHandler(this.BTAddPanToAltAz_Click);
      // 
      // PlateSolveStuff
      // 
      this.PlateSolveStuff.Controls.Add(this.BTCancelWait);
      this.PlateSolveStuff.Controls.Add(this.LBHttpCamStat);
      this.PlateSolveStuff.Controls.Add(this.BTSaveAsAutoLoad);
      this.PlateSolveStuff.Controls.Add(this.BTReadLog);
      this.PlateSolveStuff.Controls.Add(this.TBHeightY);
      this.PlateSolveStuff.Controls.Add(this.label11);
      this.PlateSolveStuff.Controls.Add(this.TBWidthX);
      this.PlateSolveStuff.Controls.Add(this.label10);
      this.PlateSolveStuff.Controls.Add(this.TBOffsetY);
      this.PlateSolveStuff.Controls.Add(this.label9);
      this.PlateSolveStuff.Controls.Add(this.TBOffsetX);
      this.PlateSolveStuff.Controls.Add(this.LBXOffset);
      this.PlateSolveStuff.Controls.Add(this.CBUseSubFrame);
      this.PlateSolveStuff.Controls.Add(this.CBWaitForRotator);
      this.PlateSolveStuff.Controls.Add(this.BTBringBackPS3);
      this.PlateSolveStuff.Controls.Add(this.Trbl2);
      this.PlateSolveStuff.Controls.Add(this.BTPlay2);
      this.PlateSolveStuff.Controls.Add(this.BTPlayCursor2);
      this.PlateSolveStuff.Controls.Add(this.BTPause2);
      this.PlateSolveStuff.Controls.Add(this.BTStop2);
      this.PlateSolveStuff.Controls.Add(this.BTUnPause2);
      this.PlateSolveStuff.Controls.Add(this.TBCountDown2);
      this.PlateSolveStuff.Controls.Add(this.BTSavePXPSettings);
      this.PlateSolveStuff.Controls.Add(this.label5);
      this.PlateSolveStuff.Controls.Add(this.NUDSettlingDelay);
      this.PlateSolveStuff.Controls.Add(this.label2);
      this.PlateSolveStuff.Controls.Add(this.BTTestImage);
      this.PlateSolveStuff.Controls.Add(this.BTMakePointXPScript);
      this.PlateSolveStuff.Controls.Add(this.NUPCalPointsToDo);
      this.PlateSolveStuff.Controls.Add(this.label1);
      this.PlateSolveStuff.Controls.Add(this.NUDExposure);
      this.PlateSolveStuff.Controls.Add(this.label3);
      this.PlateSolveStuff.Controls.Add(this.NUDBinning);
      this.PlateSolveStuff.Controls.Add(this.BTPhotoInit);
      this.PlateSolveStuff.Controls.Add(this.CBAnyInit);
      this.PlateSolveStuff.Controls.Add(this.CBUseJPG);
      this.PlateSolveStuff.Controls.Add(this.CBSaveAllFits);
      this.PlateSolveStuff.Location = new System.Drawing.Point(4, 22);
      this.PlateSolveStuff.Name = "PlateSolveStuff";
      this.PlateSolveStuff.Padding = new System.Windows.Forms.Padding(3);
      this.PlateSolveStuff.Size = new System.Drawing.Size(506, 266);
      this.PlateSolveStuff.TabIndex = 1;
      this.PlateSolveStuff.Text = "Plate Solve Stuff";
      this.PlateSolveStuff.UseVisualStyleBackColor = true;
      // 
      // BTCancelWait
      // 
      this.BTCancelWait.Location = new System.Drawing.Point(231, 215);
      this.BTCancelWait.Name = "BTCancelWait";
      this.BTCancelWait.Size = new System.Drawing.Size(73, 22);
      this.BTCancelWait.TabIndex = 150;
      this.BTCancelWait.Text = "Cancel Wait";
      this.BTCancelWait.Visible = false;
      this.BTCancelWait.Click += new System.EventHandler(this.BTCancelWait_Click);
      // 
      // LBHttpCamStat
      // 
      this.LBHttpCamStat.Location = new System.Drawing.Point(6, 1);
      this.LBHttpCamStat.Name = "LBHttpCamStat";
      this.LBHttpCamStat.Size = new System.Drawing.Size(385, 19);
      this.LBHttpCamStat.TabIndex = 146;
      this.LBHttpCamStat.Text = "X Offset (%)";
      this.LBHttpCamStat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // BTSaveAsAutoLoad
      // 
      this.BTSaveAsAutoLoad.Location = new System.Drawing.Point(152, 124);
      this.BTSaveAsAutoLoad.Name = "BTSaveAsAutoLoad";
      this.BTSaveAsAutoLoad.Size = new System.Drawing.Size(203, 22);
      this.BTSaveAsAutoLoad.TabIndex = 145;
      this.BTSaveAsAutoLoad.Text = "Save Current Model as AutoLoad.pxp";
      this.BTSaveAsAutoLoad.Click += new System.EventHandler(this.BTSaveAsAutoLoad_Click);
      // 
      // BTReadLog
      // 
      this.BTReadLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTReadLog.Location = new System.Drawing.Point(415, 241);
      this.BTReadLog.Name = "BTReadLog";
      this.BTReadLog.Size = new System.Drawing.Size(85, 25);
      this.BTReadLog.TabIndex = 144;
      this.BTReadLog.Text = "View Log";
      this.BTReadLog.Click += new System.EventHandler(this.BTReadLog_Click);
      // 
      // TBHeightY
      // 
      this.TBHeightY.Location = new System.Drawing.Point(361, 115);
      this.TBHeightY.Name = "TBHeightY";
      this.TBHeightY.Size = new System.Drawing.Size(55, 20);
      this.TBHeightY.TabIndex = 141;
      this.TBHeightY.Text = "0";
      this.TBHeightY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // label11
      // 
      this.label11.Location = new System.Drawing.Point(420, 116);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(73, 19);
      this.label11.TabIndex = 140;
      this.label11.Text = "Y Height (%)";
      this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // TBWidthX
      // 
      this.TBWidthX.Location = new System.Drawing.Point(361, 92);
      this.TBWidthX.Name = "TBWidthX";
      this.TBWidthX.Size = new System.Drawing.Size(55, 20);
      this.TBWidthX.TabIndex = 139;
      this.TBWidthX.Text = "0";
      this.TBWidthX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // label10
      // 
      this.label10.Location = new System.Drawing.Point(420, 93);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(73, 19);
      this.label10.TabIndex = 138;
      this.label10.Text = "X Width (%)";
      this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // TBOffsetY
      // 
      this.TBOffsetY.Location = new System.Drawing.Point(361, 69);
      this.TBOffsetY.Name = "TBOffsetY";
      this.TBOffsetY.Size = new System.Drawing.Size(55, 20);
      this.TBOffsetY.TabIndex = 137;
      this.TBOffsetY.Text = "0";
      this.TBOffsetY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // label9
      // 
      this.label9.Location = new System.Drawing.Point(420, 70);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(73, 19);
      this.label9.TabIndex = 136;
      this.label9.Text = "Y Offset (%)";
      this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // TBOffsetX
      // 
      this.TBOffsetX.Location = new System.Drawing.Point(361, 47);
      this.TBOffsetX.Name = "TBOffsetX";
      this.TBOffsetX.Size = new System.Drawing.Size(55, 20);
      this.TBOffsetX.TabIndex = 135;
      this.TBOffsetX.Text = "0";
      this.TBOffsetX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // LBXOffset
      // 
      this.LBXOffset.Location = new System.Drawing.Point(420, 48);
      this.LBXOffset.Name = "LBXOffset";
      this.LBXOffset.Size = new System.Drawing.Size(73, 19);
      this.LBXOffset.TabIndex = 134;
      this.LBXOffset.Text = "X Offset (%)";
      this.LBXOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // CBUseSubFrame
      // 
      this.CBUseSubFrame.Location = new System.Drawing.Point(319, 28);
      this.CBUseSubFrame.Name = "CBUseSubFrame";
      this.CBUseSubFrame.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.CBUseSubFrame.Size = new System.Drawing.Size(172, 17);
      this.CBUseSubFrame.TabIndex = 133;
      this.CBUseSubFrame.Text = "Use SubFrame (If supported)";
      // 
      // CBWaitForRotator
      // 
      this.CBWaitForRotator.Location = new System.Drawing.Point(12, 96);
      this.CBWaitForRotator.Name = "CBWaitForRotator";
      this.CBWaitForRotator.Size = new System.Drawing.Size(145, 17);
      this.CBWaitForRotator.TabIndex = 132;
      this.CBWaitForRotator.Text = "Wait For Rotator,  Dome";
      // 
      // BTBringBackPS3
      // 
      this.BTBringBackPS3.Location = new System.Drawing.Point(397, 3);
      this.BTBringBackPS3.Name = "BTBringBackPS3";
      this.BTBringBackPS3.Size = new System.Drawing.Size(100, 22);
      this.BTBringBackPS3.TabIndex = 131;
      this.BTBringBackPS3.Text = "Bring Back PS3";
      this.BTBringBackPS3.Click += new System.EventHandler(this.BTBringBackPS3_Click);
      // 
      // Trbl2
      // 
      this.Trbl2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Trbl2.Location = new System.Drawing.Point(6, 242);
      this.Trbl2.Name = "Trbl2";
      this.Trbl2.Size = new System.Drawing.Size(403, 23);
      this.Trbl2.TabIndex = 127;
      this.Trbl2.Text = "TroubleShooting";
      // 
      // BTPlay2
      // 
      this.BTPlay2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTPlay2.Location = new System.Drawing.Point(398, 149);
      this.BTPlay2.Name = "BTPlay2";
      this.BTPlay2.Size = new System.Drawing.Size(104, 31);
      this.BTPlay2.TabIndex = 124;
      this.BTPlay2.Text = "Play";
      this.BTPlay2.Click += new System.EventHandler(this.BTPlay2_Click);
      // 
      // BTPlayCursor2
      // 
      this.BTPlayCursor2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTPlayCursor2.Location = new System.Drawing.Point(397, 182);
      this.BTPlayCursor2.Name = "BTPlayCursor2";
      this.BTPlayCursor2.Size = new System.Drawing.Size(105, 30);
      this.BTPlayCursor2.TabIndex = 130;
      this.BTPlayCursor2.Text = "Play Cursor";
      this.BTPlayCursor2.Click += new System.EventHandler(this.BTPlayCursor2_Click);
      // 
      // BTPause2
      // 
      this.BTPause2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTPause2.Location = new System.Drawing.Point(311, 155);
      this.BTPause2.Name = "BTPause2";
      this.BTPause2.Size = new System.Drawing.Size(85, 25);
      this.BTPause2.TabIndex = 125;
      this.BTPause2.Text = "Pause";
      this.BTPause2.Click += new System.EventHandler(this.BTPause2_Click);
      // 
      // BTStop2
      // 
      this.BTStop2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTStop2.Location = new System.Drawing.Point(238, 161);
      this.BTStop2.Name = "BTStop2";
      this.BTStop2.Size = new System.Drawing.Size(71, 38);
      this.BTStop2.TabIndex = 128;
      this.BTStop2.Text = "Stop";
      this.BTStop2.Click += new System.EventHandler(this.BTStop2_Click);
      // 
      // BTUnPause2
      // 
      this.BTUnPause2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTUnPause2.Location = new System.Drawing.Point(311, 182);
      this.BTUnPause2.Name = "BTUnPause2";
      this.BTUnPause2.Size = new System.Drawing.Size(85, 25);
      this.BTUnPause2.TabIndex = 129;
      this.BTUnPause2.Text = "UnPause";
      this.BTUnPause2.Click += new System.EventHandler(this.BTUnPause2_Click);
      // 
      // TBCountDown2
      // 
      this.TBCountDown2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.TBCountDown2.Location = new System.Drawing.Point(6, 216);
      this.TBCountDown2.Name = "TBCountDown2";
      this.TBCountDown2.Size = new System.Drawing.Size(219, 23);
      this.TBCountDown2.TabIndex = 126;
      this.TBCountDown2.Text = "TimerStatus";
      // 
      // BTSavePXPSettings
      // 
      this.BTSavePXPSettings.Location = new System.Drawing.Point(7, 68);
      this.BTSavePXPSettings.Name = "BTSavePXPSettings";
      this.BTSavePXPSettings.Size = new System.Drawing.Size(175, 22);
      this.BTSavePXPSettings.TabIndex = 123;
      this.BTSavePXPSettings.Text = "Save PointXP Script Settings";
      this.BTSavePXPSettings.Click += new System.EventHandler(this.BTSavePXPSettings_Click);
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(241, 21);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(85, 19);
      this.label5.TabIndex = 122;
      this.label5.Text = "Settling Delay";
      // 
      // NUDSettlingDelay
      // 
      this.NUDSettlingDelay.Location = new System.Drawing.Point(244, 42);
      this.NUDSettlingDelay.Name = "NUDSettlingDelay";
      this.NUDSettlingDelay.Size = new System.Drawing.Size(46, 20);
      this.NUDSettlingDelay.TabIndex = 121;
      this.NUDSettlingDelay.Value = new decimal(new int[] {
      2,
      0,
      0,
      0});
      // 
      // AutoFocusControl
      // 
      this.AutoFocusControl.Controls.Add(this.LBFocuserName);
      this.AutoFocusControl.Controls.Add(this.BTConnectFocuser);
      this.AutoFocusControl.Controls.Add(this.LBFocuserStatus);
      this.AutoFocusControl.Controls.Add(this.BTMoveFocuserTo);
      this.AutoFocusControl.Controls.Add(this.TBFocusMoveTo);
      this.AutoFocusControl.Controls.Add(this.BTSaveFocusSettings);
      this.AutoFocusControl.Controls.Add(this.BTStopAutoFocus);
      this.AutoFocusControl.Controls.Add(this.label6);
      this.AutoFocusControl.Controls.Add(this.NUDFocusExposure);
      this.AutoFocusControl.Controls.Add(this.label7);
      this.AutoFocusControl.Controls.Add(this.NUDFocusBinning);
      this.AutoFocusControl.Controls.Add(this.TBFocusStepSize);
      this.AutoFocusControl.Controls.Add(this.BTGoAutoFocus);
      this.AutoFocusControl.Controls.Add(this.LBStepSize);
      this.AutoFocusControl.Controls.Add(this.NUDHowManyExposures);
      this.AutoFocusControl.Controls.Add(this.label4);
      this.AutoFocusControl.Controls.Add(this.LBAutoFocusStatus);
      this.AutoFocusControl.Location = new System.Drawing.Point(4, 22);
      this.AutoFocusControl.Name = "AutoFocusControl";
      this.AutoFocusControl.Padding = new System.Windows.Forms.Padding(3);
      this.AutoFocusControl.Size = new System.Drawing.Size(506, 266);
      this.AutoFocusControl.TabIndex = 2;
      this.AutoFocusControl.Text = "Auto Focus Control";
      this.AutoFocusControl.UseVisualStyleBackColor = true;
      // 
      // LBFocuserName
      // 
      this.LBFocuserName.Location = new System.Drawing.Point(122, 94);
      this.LBFocuserName.Name = "LBFocuserName";
      this.LBFocuserName.Size = new System.Drawing.Size(138, 36);
      this.LBFocuserName.TabIndex = 130;
      this.LBFocuserName.Text = "Exposure";
      // 
      // BTConnectFocuser
      // 
      this.BTConnectFocuser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTConnectFocuser.Location = new System.Drawing.Point(125, 24);
      this.BTConnectFocuser.Name = "BTConnectFocuser";
      this.BTConnectFocuser.Size = new System.Drawing.Size(135, 53);
      this.BTConnectFocuser.TabIndex = 129;
      this.BTConnectFocuser.Text = "Connect Focuser";
      this.BTConnectFocuser.Click += new System.EventHandler(this.BTConnectFocuser_Click);
      // 
      // LBFocuserStatus
      // 
      this.LBFocuserStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.LBFocuserStatus.Location = new System.Drawing.Point(3, 127);
      this.LBFocuserStatus.Name = "LBFocuserStatus";
      this.LBFocuserStatus.Size = new System.Drawing.Size(204, 34);
      this.LBFocuserStatus.TabIndex = 128;
      this.LBFocuserStatus.Text = "Focuser Status";
      this.LBFocuserStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // BTMoveFocuserTo
      // 
      this.BTMoveFocuserTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTMoveFocuserTo.Location = new System.Drawing.Point(70, 215);
      this.BTMoveFocuserTo.Name = "BTMoveFocuserTo";
      this.BTMoveFocuserTo.Size = new System.Drawing.Size(104, 24);
      this.BTMoveFocuserTo.TabIndex = 127;
      this.BTMoveFocuserTo.Text = "Move Focus";
      this.BTMoveFocuserTo.Click += new System.EventHandler(this.BTMoveFocuserTo_Click);
      // 
      // TBFocusMoveTo
      // 
      this.TBFocusMoveTo.Location = new System.Drawing.Point(6, 217);
      this.TBFocusMoveTo.Name = "TBFocusMoveTo";
      this.TBFocusMoveTo.Size = new System.Drawing.Size(62, 20);
      this.TBFocusMoveTo.TabIndex = 126;
      this.TBFocusMoveTo.Text = "0.02";
      this.TBFocusMoveTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // BTSaveFocusSettings
      // 
      this.BTSaveFocusSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTSaveFocusSettings.Location = new System.Drawing.Point(3, 99);
      this.BTSaveFocusSettings.Name = "BTSaveFocusSettings";
      this.BTSaveFocusSettings.Size = new System.Drawing.Size(116, 26);
      this.BTSaveFocusSettings.TabIndex = 124;
      this.BTSaveFocusSettings.Text = "Save Settings";
      this.BTSaveFocusSettings.Click += new System.EventHandler(this.BTSaveFocusSettings_Click);
      // 
      // BTStopAutoFocus
      // 
      this.BTStopAutoFocus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.BTStopAutoFocus.Location = new System.Drawing.Point(9, 190);
      this.BTStopAutoFocus.Name = "BTStopAutoFocus";
      this.BTStopAutoFocus.Size = new System.Drawing.Size(165, 23);
      this.BTStopAutoFocus.TabIndex = 123;
      this.BTStopAutoFocus.Text = "Stop Auto Focus";
      this.BTStopAutoFocus.Click += new System.EventHandler(this.BTStopAutoFocus_Click);
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(65, 27);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(53, 19);
      this.label6.TabIndex = 119;
      this.label6.Text = "Exposure";
      this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // NUDFocusExposure
      // 
      this.NUDFocusExposure.DecimalPlaces = 1;
      this.NUDFocusExposure.Increment = new decimal(new int[] {
      1,
      0,
      0,
      65536});
      this.NUDFocusExposure.Location = new System.Drawing.Point(4, 26);
      this.NUDFocusExposure.Minimum = new decimal(new int[] {
      1,
      0,
      0,
      131072});
      this.NUDFocusExposure.Name = "NUDFocusExposure";
      this.NUDFocusExposure.Size = new System.Drawing.Size(55, 20);
      this.NUDFocusExposure.TabIndex = 120;
      this.NUDFocusExposure.Value = new decimal(new int[] {
      30,
      0,
      0,
      65536});
      // 
      // label7
      // 
      this.label7.Location = new System.Drawing.Point(64, 51);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(54, 19);
      this.label7.TabIndex = 121;
      this.label7.Text = "Binning";
      this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // NUDFocusBinning
      // 
      this.NUDFocusBinning.Location = new System.Drawing.Point(4, CameraInfoLen);
      this.NUDFocusBinning.Maximum = new decimal(new int[] {
      6,
      0,
      0,
      0});
      this.NUDFocusBinning.Minimum = new decimal(new int[] {
      1,
      0,
      0,
      0});
      this.NUDFocusBinning.Name = "NUDFocusBinning";
      this.NUDFocusBinning.Size = new System.Drawing.Size(55, 20);
      this.NUDFocusBinning.TabIndex = 122;
      this.NUDFocusBinning.Value = new decimal(new int[] {
      2,
      0,
      0,
      0});
      // 
      // TBCameraInfo
      // 
      this.TBCameraInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.TBCameraInfo.Location = new System.Drawing.Point(121, 299);
      this.TBCameraInfo.Multiline = true;
      this.TBCameraInfo.Name = "TBCameraInfo";
      this.TBCameraInfo.ReadOnly = true;
      this.TBCameraInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.TBCameraInfo.Size = new System.Drawing.Size(400, 48);
      this.TBCameraInfo.TabIndex = 152;
      this.TBCameraInfo.Text = "Camera Info";
      this.TBCameraInfo.WordWrap = false;
      // 
      // Script
      // 
      this.ClientSize = new System.Drawing.Size(886, 347);
      this.Controls.Add(this.TBCameraInfo);
      this.Controls.Add(this.TabScript);
      this.Controls.Add(this.BTSetColors);
      this.Controls.Add(this.BTHelp);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "Script";
      this.Text = "Script";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.Script_Closing);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Script_FormClosing);
      this.Load += new System.EventHandler(this.Script_Load);
      this.LocationChanged += new System.EventHandler(this.Script_LocationChanged);
      this.SizeChanged += new System.EventHandler(this.Script_SizeChanged);
      ((System.ComponentModel.ISupportInitialize)(this.NUPCalPointsToDo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUDHowManyExposures)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUDBinning)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUDExposure)).EndInit();
      this.TabScript.ResumeLayout(false);
      this.ScriptControl.ResumeLayout(false);
      this.ScriptControl.PerformLayout();
      this.PlateSolveStuff.ResumeLayout(false);
      this.PlateSolveStuff.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUDSettlingDelay)).EndInit();
      this.AutoFocusControl.ResumeLayout(false);
      this.AutoFocusControl.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.NUDFocusExposure)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.NUDFocusBinning)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
