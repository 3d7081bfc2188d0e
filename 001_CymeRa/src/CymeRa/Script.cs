/*
 * Records, edits and plays telescope command scripts, one command per line, and can build a
 * calibration script from an external program's output. The script exists twice: as text in
 * TBScriptFile and as the 2048-entry SLines buffer. The LinesChanged and TextWinChanged flags let
 * the 70 ms aTimer2 tick copy one into the other. On each tick OnTimedEventReal refreshes the
 * buttons, status and position, then runs the line at LinePtr through ParseLine. LinePtr advances
 * only once that command has finished, so slews, pans, waits and pauses span many ticks, and the
 * Add buttons append lines built from the scope's current position. Separately, PhotoTimer steps
 * PhotoInitState through binning, exposure, save, plate solve and init, while calPointsTimer
 * regenerates the calibration script whenever the external program rewrites its point file.
 */
namespace Cymera
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Windows.Forms;
    using Utils2;

	/// <summary>
	/// Window for recording, editing and playing telescope scripts.
	/// </summary>
	
	public class Script : System.Windows.Forms.Form
	{
		#region GetFitsFileName
		/// <summary>
		/// Returns FitsFileNameStr unchanged unless numbering is active. With FitsFileNumber above
		/// zero, it inserts "_" and the number, padded to at least three digits, before each dot: 7
		/// with "Default.fit" gives "Default_007.fit", and 1234 keeps all four digits. An unchecked
		/// Save All Fits box sets FitsFileNumber to -1 as a side effect, so later calls also return
		/// the plain name.
		/// </summary>
		string GetFitsFileName()
		{
			if (CBSaveAllFits.Checked == false) FitsFileNumber = -1;

			if (FitsFileNumber > 0)
			{
				string numstr = FitsFileNumber.ToString();
				while (numstr.Length < 3) numstr = "0" + numstr;
                return FitsFileNameStr.Replace(".", "_" + numstr + ".");
			}
            return FitsFileNameStr;
		}
		#endregion
		#region ScriptFormVariables

		/// <summary>
		/// Supplies the option bits, site latitude and longitude, altitude limit, camera field of
		/// view, alignment mode and slew settling time read throughout the form.
		/// </summary>
		ConfigCntrl.Config cfg = null;
		/// <summary>
		/// Set only when the MCam option bit is on and a camera object was passed in. Every camera
		/// branch tests this reference before ACam and NCam, so it takes precedence.
		/// </summary>
		MaximCamNS.MaximCam mCamera=null;

		private System.Windows.Forms.Button BTMakePointXPScript;
		private System.Windows.Forms.NumericUpDown NUPCalPointsToDo;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown NUDExposure;
		private System.Windows.Forms.NumericUpDown NUDBinning;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Camera-kind flags decoded from Option2Bits in the constructor. Branches test them in the
		/// order mCamera, ACam, NCam, so if several bits are set the earliest test wins.
		/// </summary>
		bool MCam=false, ACam=false, NCam=false, CCam=false;
		private System.Windows.Forms.Button BTPhotoInit;
		private System.Windows.Forms.CheckBox CBAnyInit;
		private System.Windows.Forms.Timer PhotoTimer;
		private System.Windows.Forms.CheckBox CBSaveAllFits;

        /// <summary>
        /// The visible, editable copy of the script. During playback, commands are read from its
        /// Lines, not from SLines.
        /// </summary>
        MyUtils.RTBPlus TBScriptFile = null;

        string FitsFileNameStr = "Default.fit";
		CymeRa.InitForm infm = null;
		/// <summary>
		/// -1 turns numbered file names off. Zero or more turns them on, and the count is
		/// incremented before each exposure so the first numbered image is _001.
		/// </summary>
		int FitsFileNumber = -1;
        private System.Windows.Forms.Timer calPointsTimer;
        ColorSelection cs = null;
        System.Diagnostics.Process prc1;

		Color FGTextColor = Color.MistyRose;
		Color BGTextColor = Color.MidnightBlue;

		Color FGTextBoxColor = Color.White;
		Color BGTextBoxColor = Color.Honeydew;

		Color FGButtColor = Color.Lavender;
		Color BGButtColor = Color.Navy;

		Color FGWinColor = Color.White;
		Color BGWinColor = Color.LightSlateGray;

		Color FGGroupBoxColor = Color.Black;
		Color BGGroupBoxColor = Color.Azure;

		Color FGCheckBoxColor = Color.Black;
		Color BGCheckBoxColor = Color.WhiteSmoke;

		private System.Windows.Forms.Button BTSetColors;
		private System.Windows.Forms.Button BTClearPaste;
		bool MyAllRed=false;
		/// <summary>
		/// Holds the controls registered by SetupAllRed so their colors can be switched to the red
		/// display mode and restored again.
		/// </summary>
		MyUtils.AllRedStuff AllRedC = new MyUtils.AllRedStuff();

		/// <summary>
		/// Fixed buffer of 2048 lines. Unused entries are kept as "" rather than null, because
		/// HowManyCommands and AddLineToLines read Length without a null check.
		/// </summary>
		string[] SLines = new string[2048];
        /// <summary>
        /// ScriptRunning is true from Play until Stop, Rewind, Clear or Clear Then Paste, and it
        /// makes the box read-only. WindowOn is cleared when the form closes.
        /// </summary>
        internal bool ScriptRunning = false, WindowOn = false;
		bool Backwards;
		/// <summary>
		/// Index into TBScriptFile.Lines of the command currently executing. It moves on only when
		/// that command reports completion.
		/// </summary>
		int LinePtr;
		/// <summary>
		/// Radian tolerance used both for "already at the anchor" in SlewToAnchor and for "scope
		/// has not moved since the last recorded point" in TelescopeMoved.
		/// </summary>
		double thold = 0.0001502922411439278;
		Ixrerel.Taki mTak;
        FitsHeader fh = new FitsHeader();
		private System.Windows.Forms.Button BTHelp;
		private System.Windows.Forms.Button BTCancel;
		private System.Windows.Forms.Button BTPlay;
		private System.Windows.Forms.Button BTPause;
		private System.Windows.Forms.TextBox TBCountDown;
		private System.Windows.Forms.TextBox Trbl;
		private System.Windows.Forms.Button BTAddSlew;
		private System.Windows.Forms.Button BTAddPan;
		private System.Windows.Forms.Button BTAddPanRel;
		private System.Windows.Forms.Button BTAddAnchor;
		private System.Windows.Forms.Button BTAddPause;
		private System.Windows.Forms.Button BTAddWait;
		private System.Windows.Forms.Button BTAddLoop;
		private System.Windows.Forms.Button BTAddSound;
		private System.Windows.Forms.Button BTSaveScript;
		private System.Windows.Forms.Button BTLoadScript;
		private System.Windows.Forms.Button BTStop;
		private System.Windows.Forms.Button TBUnPause;
		private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
		private System.Windows.Forms.Button BTPanToAnchor;
		private System.Windows.Forms.Button BTSlewToAnchor;
		private System.Windows.Forms.Button BTAddWhile;
		private System.Windows.Forms.Button BTPrompt;
		private System.Windows.Forms.Button BTClearScript;
		private System.Windows.Forms.CheckBox checkBoxPauseAfterEachSlew;
		private System.Windows.Forms.Timer aTimer2;

		private System.ComponentModel.IContainer components;

		#endregion
		#region ScriptvariablesAggregated
		/// <summary>
		/// Environment.TickCount taken when the current Wait command started. Zero means no wait is
		/// in progress.
		/// </summary>
		long WaitStartTime=0; 
		/// <summary>
		/// Set by a Pause command on its first tick. While it is true, the next unpause signal
		/// advances past that command.
		/// </summary>
		bool Pause=false;
		/// <summary>
		/// Anchor position captured by the Anchor command or button. The TotalRel values accumulate
		/// PanRel offsets added on top of it and are reset by Loop, Stop, Rewind, Clear and Play.
		/// </summary>
		double AnchorRa=0.0, TotalRelRa=0.0, AnchorDe=0.0, TotalRelDe=0.0;
		/// <summary>
		/// Makes a PanRel offset get added once per command, even though the command runs for many
		/// ticks until PanTo reports it finished.
		/// </summary>
		bool DoingPanRel = false;
		/// <summary>
		/// Line index that Loop jumps back to. The While command sets it during playback.
		/// </summary>
		int While = 0;
		/// <summary>
		/// Set by the UnPause button or the keypad Enter key, and consumed by a running Pause
		/// command.
		/// </summary>
		bool UnPauseIt = false;
		bool DidInitMessage = false;

		/// <summary>
		/// Scope position, refreshed on every tick from mTak.GetRaDec.
		/// </summary>
		double CurDec = 0.0, CurRa = 0.0;
		/// <summary>
		/// Re-entrancy guard for the tick handler. Every return after it is set must clear it,
		/// otherwise the script stops executing.
		/// </summary>
		bool InTimer = false;
		/// <summary>
		/// Counts ticks skipped while mTak has not flagged scDidTakiTimer. On the tenth the tick
		/// proceeds anyway.
		/// </summary>
		int ddctr=0;
		int tcntr = 0;
		/// <summary>
		/// Line currently shown bold, so the box is restyled only when LinePtr changes.
		/// </summary>
		int LastLinePtr = 0;
		/// <summary>
		/// Makes Slew and SlewAltAz issue the slew once per command. It is cleared when the target
		/// is reached, when the script is not running and when Pause is pressed.
		/// </summary>
		bool SlewedToDest=false;
		
		/// <summary>
		/// Guards that stop a sound or prompt command from being entered again by a tick that
		/// arrives while it is still in progress.
		/// </summary>
		bool insound=false,inprompt=false;
        /// <summary>
        /// Position decoded by GetRADecFromPlateSolve. It is set to -999 before each attempt.
        /// </summary>
        double FitsPSRA = 0.0, FitsPSDec = 0.0;

		/// <summary>
		/// Time the current exposure or save began. The save timeouts are measured from it.
		/// </summary>
		DateTime CaptureStartTime;
		#endregion
		/// <summary>
		/// Order matters here: InitializeComponent must create the controls before SetupAllRed
		/// registers them. SLines is blanked before LoadJunk so that entries not restored from the
		/// previous session are never null.
		/// </summary>
		internal Script(Ixrerel.Taki Tak,ConfigCntrl.Config c, MaximCamNS.MaximCam Camera, CymeRa.InitForm InFm)
		{

			// Bits 5 through 8 of Option2Bits select the camera kind.
			MCam = ((c.Option2Bits & (1 << 5)) != 0);
			ACam = ((c.Option2Bits & (1 << 6)) != 0);
			NCam = ((c.Option2Bits & (1 << 7)) != 0);
			CCam = ((c.Option2Bits & (1 << 8)) != 0);

			//
			// Required for Windows Form Designer support
			//
			infm = InFm;
			// A camera object passed in is ignored unless the MCam bit is on.
			if (MCam && Camera != null)
				mCamera = Camera;
			else
				mCamera = null;
			InitializeComponent();

			cfg = c;
			WindowOn = true;
			Backwards=false;

			LinePtr = 0;
			mTak = Tak;
            // A failure to enable the camera link is only reported. The form still opens, and
            // camera commands later fail in their own catch blocks.
            try
            {
                if(mCamera != null)
				    mCamera.LinkEnabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Camera Exception = " + ex.ToString());
            }

			for(int i=0;i<2048;i++)
				SLines[i] = "";
			// Restores the previous session's script saved on close and sets LinesChanged, so the
			// first tick shows it in the box.
			LoadJunk();

			cs = new ColorSelection("Script");
			// ClearObjects at the start of SetupAllRed keeps this repeated registration from
			// adding controls twice.
			SetupAllRed();

			FGTextColor =cs.FGTextColor;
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

			SetupAllRed();

			if(Tak.AllRed)
			{
				AllRedC.MakeAllRed();
			}
		}
		/// <summary>
		/// Passes the general text colors to every registered control, then applies separate colors
		/// to BTSetColors, the countdown box and the form.
		/// </summary>
		void UpdateColors()
		{
			AllRedC.SetAllColors(BGTextColor,FGTextColor);
			AllRedC.SetTypeColors(BTSetColors,BGButtColor,FGButtColor);
			AllRedC.SetTypeColors(TBCountDown,BGTextBoxColor,FGTextBoxColor);
			AllRedC.SetTypeColors(this, BGWinColor, FGWinColor);
		}
		/// <summary>
		/// Builds the list of controls whose colors follow the red mode and the color settings.
		/// Controls not listed here, such as the check boxes and BTPhotoInit, keep their designer
		/// colors.
		/// </summary>
		void SetupAllRed()
		{
			AllRedC.ClearObjects();
			AllRedC.AddObject(BTSetColors);
			AllRedC.AddObject(BTHelp);
			AllRedC.AddObject(BTCancel);
			AllRedC.AddObject(BTPlay);
			AllRedC.AddObject(BTPause);
			AllRedC.AddObject(TBCountDown);
			AllRedC.AddObject(Trbl);
			AllRedC.AddObject(BTAddSlew);
			AllRedC.AddObject(BTAddPan);
			AllRedC.AddObject(BTAddPanRel);
			AllRedC.AddObject(BTAddAnchor);
			AllRedC.AddObject(BTAddPause);
			AllRedC.AddObject(BTAddWait);
			AllRedC.AddObject(BTAddLoop);
			AllRedC.AddObject(BTAddSound);
			AllRedC.AddObject(BTSaveScript);
			AllRedC.AddObject(BTLoadScript);
			AllRedC.AddObject(BTStop);
			AllRedC.AddObject(TBUnPause);
			AllRedC.AddObject(TBScriptFile);
			AllRedC.AddObject(BTPanToAnchor);
			AllRedC.AddObject(BTSlewToAnchor);
			AllRedC.AddObject(BTAddWhile);
			AllRedC.AddObject(BTPrompt);
			AllRedC.AddObject(BTClearScript);
			AllRedC.AddObject(BTClearPaste);
			AllRedC.AddObject(BTMakePointXPScript);
			AllRedC.AddObject(label1);
			AllRedC.AddObject(label2);
			AllRedC.AddObject(label3);
			AllRedC.AddObject(NUPCalPointsToDo);
			AllRedC.AddObject(NUDExposure);
			AllRedC.AddObject(NUDBinning);
			AllRedC.AddObject(groupBox1);
			AllRedC.AddObject(this);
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Script));
            this.BTHelp = new System.Windows.Forms.Button();
            this.BTCancel = new System.Windows.Forms.Button();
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CBSaveAllFits = new System.Windows.Forms.CheckBox();
            this.checkBoxPauseAfterEachSlew = new System.Windows.Forms.CheckBox();
            this.CBAnyInit = new System.Windows.Forms.CheckBox();
            this.BTPhotoInit = new System.Windows.Forms.Button();
            this.NUDBinning = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.NUDExposure = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.PhotoTimer = new System.Windows.Forms.Timer(this.components);
            this.aTimer2 = new System.Windows.Forms.Timer(this.components);
            this.TBScriptFile = new MyUtils.RTBPlus();
            this.calPointsTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.NUPCalPointsToDo)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUDBinning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDExposure)).BeginInit();
            this.SuspendLayout();
            // 
            // BTHelp
            // 
            this.BTHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BTHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTHelp.Location = new System.Drawing.Point(10, 377);
            this.BTHelp.Name = "BTHelp";
            this.BTHelp.Size = new System.Drawing.Size(73, 27);
            this.BTHelp.TabIndex = 64;
            this.BTHelp.Text = "Help";
            this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
            // 
            // BTCancel
            // 
            this.BTCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BTCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTCancel.Location = new System.Drawing.Point(88, 377);
            this.BTCancel.Name = "BTCancel";
            this.BTCancel.Size = new System.Drawing.Size(80, 26);
            this.BTCancel.TabIndex = 65;
            this.BTCancel.Text = "Cancel";
            this.BTCancel.Click += new System.EventHandler(this.BTCancel_Click);
            // 
            // BTPlay
            // 
            this.BTPlay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTPlay.Location = new System.Drawing.Point(172, 97);
            this.BTPlay.Name = "BTPlay";
            this.BTPlay.Size = new System.Drawing.Size(71, 38);
            this.BTPlay.TabIndex = 67;
            this.BTPlay.Text = "Play";
            this.BTPlay.Click += new System.EventHandler(this.BTPlay_Click);
            // 
            // BTPause
            // 
            this.BTPause.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTPause.Location = new System.Drawing.Point(85, 78);
            this.BTPause.Name = "BTPause";
            this.BTPause.Size = new System.Drawing.Size(85, 38);
            this.BTPause.TabIndex = 68;
            this.BTPause.Text = "Pause";
            this.BTPause.Click += new System.EventHandler(this.BTPause_Click);
            // 
            // TBCountDown
            // 
            this.TBCountDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TBCountDown.Location = new System.Drawing.Point(3, 29);
            this.TBCountDown.Name = "TBCountDown";
            this.TBCountDown.Size = new System.Drawing.Size(259, 23);
            this.TBCountDown.TabIndex = 69;
            this.TBCountDown.Text = "TimerStatus";
            // 
            // Trbl
            // 
            this.Trbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Trbl.Location = new System.Drawing.Point(2, 2);
            this.Trbl.Name = "Trbl";
            this.Trbl.Size = new System.Drawing.Size(378, 23);
            this.Trbl.TabIndex = 70;
            this.Trbl.Text = "TroubleShooting";
            // 
            // BTAddSlew
            // 
            this.BTAddSlew.Location = new System.Drawing.Point(397, 5);
            this.BTAddSlew.Name = "BTAddSlew";
            this.BTAddSlew.Size = new System.Drawing.Size(106, 20);
            this.BTAddSlew.TabIndex = 73;
            this.BTAddSlew.Text = "Add Slew";
            this.BTAddSlew.Click += new System.EventHandler(this.BTAddSlew_Click);
            // 
            // BTAddPan
            // 
            this.BTAddPan.Location = new System.Drawing.Point(397, 28);
            this.BTAddPan.Name = "BTAddPan";
            this.BTAddPan.Size = new System.Drawing.Size(106, 20);
            this.BTAddPan.TabIndex = 74;
            this.BTAddPan.Text = "Add Pan";
            this.BTAddPan.Click += new System.EventHandler(this.BTAddPan_Click);
            // 
            // BTAddPanRel
            // 
            this.BTAddPanRel.Location = new System.Drawing.Point(397, 118);
            this.BTAddPanRel.Name = "BTAddPanRel";
            this.BTAddPanRel.Size = new System.Drawing.Size(106, 20);
            this.BTAddPanRel.TabIndex = 75;
            this.BTAddPanRel.Text = "Add Pan Relative";
            this.BTAddPanRel.Click += new System.EventHandler(this.BTAddPanRel_Click);
            // 
            // BTAddAnchor
            // 
            this.BTAddAnchor.Location = new System.Drawing.Point(397, 50);
            this.BTAddAnchor.Name = "BTAddAnchor";
            this.BTAddAnchor.Size = new System.Drawing.Size(106, 20);
            this.BTAddAnchor.TabIndex = 76;
            this.BTAddAnchor.Text = "Add Anchor";
            this.BTAddAnchor.Click += new System.EventHandler(this.BTAddAnchor_Click);
            // 
            // BTAddPause
            // 
            this.BTAddPause.Location = new System.Drawing.Point(397, 140);
            this.BTAddPause.Name = "BTAddPause";
            this.BTAddPause.Size = new System.Drawing.Size(106, 20);
            this.BTAddPause.TabIndex = 77;
            this.BTAddPause.Text = "Add Pause";
            this.BTAddPause.Click += new System.EventHandler(this.BTAddPause_Click);
            // 
            // BTAddWait
            // 
            this.BTAddWait.Location = new System.Drawing.Point(397, 185);
            this.BTAddWait.Name = "BTAddWait";
            this.BTAddWait.Size = new System.Drawing.Size(106, 20);
            this.BTAddWait.TabIndex = 78;
            this.BTAddWait.Text = "Add Wait";
            this.BTAddWait.Click += new System.EventHandler(this.BTAddWait_Click);
            // 
            // BTAddLoop
            // 
            this.BTAddLoop.Location = new System.Drawing.Point(397, 253);
            this.BTAddLoop.Name = "BTAddLoop";
            this.BTAddLoop.Size = new System.Drawing.Size(106, 20);
            this.BTAddLoop.TabIndex = 79;
            this.BTAddLoop.Text = "Add Loop";
            this.BTAddLoop.Click += new System.EventHandler(this.BTAddLoop_Click);
            // 
            // BTAddSound
            // 
            this.BTAddSound.Location = new System.Drawing.Point(397, 208);
            this.BTAddSound.Name = "BTAddSound";
            this.BTAddSound.Size = new System.Drawing.Size(106, 20);
            this.BTAddSound.TabIndex = 80;
            this.BTAddSound.Text = "Add Sound";
            this.BTAddSound.Click += new System.EventHandler(this.BTAddSound_Click);
            // 
            // BTSaveScript
            // 
            this.BTSaveScript.Location = new System.Drawing.Point(262, 95);
            this.BTSaveScript.Name = "BTSaveScript";
            this.BTSaveScript.Size = new System.Drawing.Size(126, 20);
            this.BTSaveScript.TabIndex = 81;
            this.BTSaveScript.Text = "Save Script";
            this.BTSaveScript.Click += new System.EventHandler(this.BTSaveScript_Click);
            // 
            // BTLoadScript
            // 
            this.BTLoadScript.Location = new System.Drawing.Point(262, 73);
            this.BTLoadScript.Name = "BTLoadScript";
            this.BTLoadScript.Size = new System.Drawing.Size(126, 20);
            this.BTLoadScript.TabIndex = 82;
            this.BTLoadScript.Text = "Load Script";
            this.BTLoadScript.Click += new System.EventHandler(this.BTLoadScript_Click);
            // 
            // BTClearScript
            // 
            this.BTClearScript.Location = new System.Drawing.Point(262, 118);
            this.BTClearScript.Name = "BTClearScript";
            this.BTClearScript.Size = new System.Drawing.Size(126, 20);
            this.BTClearScript.TabIndex = 83;
            this.BTClearScript.Text = "Clear Script";
            this.BTClearScript.Click += new System.EventHandler(this.BTClearScript_Click);
            // 
            // BTStop
            // 
            this.BTStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTStop.Location = new System.Drawing.Point(12, 97);
            this.BTStop.Name = "BTStop";
            this.BTStop.Size = new System.Drawing.Size(71, 38);
            this.BTStop.TabIndex = 84;
            this.BTStop.Text = "Stop";
            this.BTStop.Click += new System.EventHandler(this.BTStop_Click);
            // 
            // TBUnPause
            // 
            this.TBUnPause.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TBUnPause.Location = new System.Drawing.Point(85, 118);
            this.TBUnPause.Name = "TBUnPause";
            this.TBUnPause.Size = new System.Drawing.Size(85, 38);
            this.TBUnPause.TabIndex = 85;
            this.TBUnPause.Text = "UnPause";
            this.TBUnPause.Click += new System.EventHandler(this.TBUnPause_Click);
            // 
            // BTPanToAnchor
            // 
            this.BTPanToAnchor.Location = new System.Drawing.Point(397, 95);
            this.BTPanToAnchor.Name = "BTPanToAnchor";
            this.BTPanToAnchor.Size = new System.Drawing.Size(106, 20);
            this.BTPanToAnchor.TabIndex = 87;
            this.BTPanToAnchor.Text = "Add PanToAnchor";
            this.BTPanToAnchor.Click += new System.EventHandler(this.BTPanToAnchor_Click);
            // 
            // BTSlewToAnchor
            // 
            this.BTSlewToAnchor.Location = new System.Drawing.Point(397, 73);
            this.BTSlewToAnchor.Name = "BTSlewToAnchor";
            this.BTSlewToAnchor.Size = new System.Drawing.Size(106, 20);
            this.BTSlewToAnchor.TabIndex = 88;
            this.BTSlewToAnchor.Text = "Add SlewToAnchor";
            this.BTSlewToAnchor.Click += new System.EventHandler(this.BTSlewToAnchor_Click);
            // 
            // BTAddWhile
            // 
            this.BTAddWhile.Location = new System.Drawing.Point(397, 231);
            this.BTAddWhile.Name = "BTAddWhile";
            this.BTAddWhile.Size = new System.Drawing.Size(106, 19);
            this.BTAddWhile.TabIndex = 89;
            this.BTAddWhile.Text = "Add While";
            this.BTAddWhile.Click += new System.EventHandler(this.BTAddWhile_Click);
            // 
            // BTPrompt
            // 
            this.BTPrompt.Location = new System.Drawing.Point(397, 163);
            this.BTPrompt.Name = "BTPrompt";
            this.BTPrompt.Size = new System.Drawing.Size(106, 20);
            this.BTPrompt.TabIndex = 90;
            this.BTPrompt.Text = "Add Prompt";
            this.BTPrompt.Click += new System.EventHandler(this.BTPrompt_Click);
            // 
            // BTSetColors
            // 
            this.BTSetColors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BTSetColors.Location = new System.Drawing.Point(397, 383);
            this.BTSetColors.Name = "BTSetColors";
            this.BTSetColors.Size = new System.Drawing.Size(46, 21);
            this.BTSetColors.TabIndex = 91;
            this.BTSetColors.Text = "Colors";
            this.BTSetColors.Click += new System.EventHandler(this.BTSetColors_Click);
            // 
            // BTClearPaste
            // 
            this.BTClearPaste.Location = new System.Drawing.Point(262, 140);
            this.BTClearPaste.Name = "BTClearPaste";
            this.BTClearPaste.Size = new System.Drawing.Size(126, 20);
            this.BTClearPaste.TabIndex = 92;
            this.BTClearPaste.Text = "Clear Then Paste";
            this.BTClearPaste.Click += new System.EventHandler(this.BTClearPaste_Click);
            // 
            // BTMakePointXPScript
            // 
            this.BTMakePointXPScript.Location = new System.Drawing.Point(221, 27);
            this.BTMakePointXPScript.Name = "BTMakePointXPScript";
            this.BTMakePointXPScript.Size = new System.Drawing.Size(138, 22);
            this.BTMakePointXPScript.TabIndex = 93;
            this.BTMakePointXPScript.Text = "Make PointXP Run";
            this.BTMakePointXPScript.Click += new System.EventHandler(this.BTMakePointXPScript_Click);
            // 
            // NUPCalPointsToDo
            // 
            this.NUPCalPointsToDo.Location = new System.Drawing.Point(130, 29);
            this.NUPCalPointsToDo.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NUPCalPointsToDo.Name = "NUPCalPointsToDo";
            this.NUPCalPointsToDo.Size = new System.Drawing.Size(54, 20);
            this.NUPCalPointsToDo.TabIndex = 94;
            this.NUPCalPointsToDo.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CBSaveAllFits);
            this.groupBox1.Controls.Add(this.checkBoxPauseAfterEachSlew);
            this.groupBox1.Controls.Add(this.CBAnyInit);
            this.groupBox1.Controls.Add(this.BTPhotoInit);
            this.groupBox1.Controls.Add(this.NUDBinning);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.NUDExposure);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.NUPCalPointsToDo);
            this.groupBox1.Controls.Add(this.BTMakePointXPScript);
            this.groupBox1.Location = new System.Drawing.Point(2, 168);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(391, 181);
            this.groupBox1.TabIndex = 95;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Make a PointXP Platesolve Script";
            // 
            // CBSaveAllFits
            // 
            this.CBSaveAllFits.AutoSize = true;
            this.CBSaveAllFits.Location = new System.Drawing.Point(35, 155);
            this.CBSaveAllFits.Name = "CBSaveAllFits";
            this.CBSaveAllFits.Size = new System.Drawing.Size(84, 17);
            this.CBSaveAllFits.TabIndex = 102;
            this.CBSaveAllFits.Text = "Save All Fits";
            // 
            // checkBoxPauseAfterEachSlew
            // 
            this.checkBoxPauseAfterEachSlew.AutoSize = true;
            this.checkBoxPauseAfterEachSlew.Location = new System.Drawing.Point(35, 109);
            this.checkBoxPauseAfterEachSlew.Name = "checkBoxPauseAfterEachSlew";
            this.checkBoxPauseAfterEachSlew.Size = new System.Drawing.Size(266, 17);
            this.checkBoxPauseAfterEachSlew.TabIndex = 101;
            this.checkBoxPauseAfterEachSlew.Text = "Pause after each slew (for manual dome alignment)";
            // 
            // CBAnyInit
            // 
            this.CBAnyInit.Location = new System.Drawing.Point(35, 132);
            this.CBAnyInit.Name = "CBAnyInit";
            this.CBAnyInit.Size = new System.Drawing.Size(177, 18);
            this.CBAnyInit.TabIndex = 101;
            this.CBAnyInit.Text = "Use CymeRa Init Window";
            // 
            // BTPhotoInit
            // 
            this.BTPhotoInit.Location = new System.Drawing.Point(221, 55);
            this.BTPhotoInit.Name = "BTPhotoInit";
            this.BTPhotoInit.Size = new System.Drawing.Size(138, 21);
            this.BTPhotoInit.TabIndex = 100;
            this.BTPhotoInit.Text = "Do a single photo-init";
            this.BTPhotoInit.Click += new System.EventHandler(this.BTPhotoInit_Click);
            // 
            // NUDBinning
            // 
            this.NUDBinning.Location = new System.Drawing.Point(130, 77);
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
            this.NUDBinning.Size = new System.Drawing.Size(54, 20);
            this.NUDBinning.TabIndex = 99;
            this.NUDBinning.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(76, 79);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(45, 13);
            this.label3.TabIndex = 98;
            this.label3.Text = "Binning:";
            // 
            // NUDExposure
            // 
            this.NUDExposure.Location = new System.Drawing.Point(130, 53);
            this.NUDExposure.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NUDExposure.Name = "NUDExposure";
            this.NUDExposure.Size = new System.Drawing.Size(54, 20);
            this.NUDExposure.TabIndex = 97;
            this.NUDExposure.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(35, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 13);
            this.label2.TabIndex = 96;
            this.label2.Text = "Exposure length:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 13);
            this.label1.TabIndex = 95;
            this.label1.Text = "Number of cal points:";
            // 
            // PhotoTimer
            // 
            this.PhotoTimer.Enabled = true;
            this.PhotoTimer.Interval = 250;
            this.PhotoTimer.Tick += new System.EventHandler(this.PhotoTimer_Tick);
            // 
            // aTimer2
            // 
            this.aTimer2.Enabled = true;
            this.aTimer2.Interval = 70;
            this.aTimer2.Tick += new System.EventHandler(this.ATimer2_Tick);
            // 
            // TBScriptFile
            // 
            this.TBScriptFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TBScriptFile.Location = new System.Drawing.Point(505, 2);
            this.TBScriptFile.Name = "TBScriptFile";
            this.TBScriptFile.Size = new System.Drawing.Size(298, 401);
            this.TBScriptFile.TabIndex = 96;
            this.TBScriptFile.Text = "richTextBox1";
            this.TBScriptFile.WordWrap = false;
            // 
            // calPointsTimer
            // 
            this.calPointsTimer.Interval = 500;
            this.calPointsTimer.Tick += new System.EventHandler(this.calPointsTimer_Tick);
            // 
            // Script
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(815, 415);
            this.Controls.Add(this.TBScriptFile);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.BTClearPaste);
            this.Controls.Add(this.BTSetColors);
            this.Controls.Add(this.BTPrompt);
            this.Controls.Add(this.BTAddWhile);
            this.Controls.Add(this.BTSlewToAnchor);
            this.Controls.Add(this.BTPanToAnchor);
            this.Controls.Add(this.Trbl);
            this.Controls.Add(this.TBCountDown);
            this.Controls.Add(this.TBUnPause);
            this.Controls.Add(this.BTStop);
            this.Controls.Add(this.BTClearScript);
            this.Controls.Add(this.BTLoadScript);
            this.Controls.Add(this.BTSaveScript);
            this.Controls.Add(this.BTAddSound);
            this.Controls.Add(this.BTAddLoop);
            this.Controls.Add(this.BTAddWait);
            this.Controls.Add(this.BTAddPause);
            this.Controls.Add(this.BTAddAnchor);
            this.Controls.Add(this.BTAddPanRel);
            this.Controls.Add(this.BTAddPan);
            this.Controls.Add(this.BTAddSlew);
            this.Controls.Add(this.BTPause);
            this.Controls.Add(this.BTPlay);
            this.Controls.Add(this.BTCancel);
            this.Controls.Add(this.BTHelp);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Script";
            this.Text = "Script";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Script_Closing);
            this.SizeChanged += new System.EventHandler(this.Script_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.NUPCalPointsToDo)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUDBinning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDExposure)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Scans back from the end for the last entry that is neither null nor empty, returning -1
		/// when every entry is empty. Trailing blank lines are therefore dropped when writing,
		/// while blank lines in the middle are kept.
		/// </summary>
		int LastUsedLine()
		{
			int last = SLines.Length - 1;
			while(last >= 0 && (SLines[last] == null || SLines[last].Length < 1))
				last--;
			return last;
		}

		/// <summary>
		/// Rebuilds the box from SLines up to the last used line, ending each line with CRLF.
		/// Clearing the box removes the bold styling, so the current line is bolded again
		/// afterwards.
		/// </summary>
		void LinesToWindow()
		{
			TBScriptFile.Clear();
			int last = LastUsedLine();
			for(int i=0;i<2048;i++)
			{
				if(i > last)
				{
					break;
				}
				TBScriptFile.AppendText(SLines[i] + "\r\n");
			}
			TBScriptFile.BoldLine(LinePtr);
		}
		/// <summary>
		/// Copies the box into SLines, dropping lines past 2048, and reports whether any line names
		/// a numbered default image. A line matches when it has at least 10 characters, contains
		/// "Default" after its first character, and has exactly three characters between the first
		/// '_' and the first '.' that parse as an integer. For example, "SyncToPlate
		/// C:\Obs\Default_004.fit" matches. A match sets FitsFileNumber to 0 for a value from 1 to
		/// 999, not to the value found.
		/// </summary>
		bool WindowToLines()
		{
			bool FilesFound = false;
			int i;
			for(i=0;i<2048;i++)
				SLines[i] = "";

			
			// Reset first so that only a matching line turns numbering on.
			FitsFileNumber = -1;
			for(i=0;i<TBScriptFile.Lines.Length;i++)
			{
				if(i >= 2048)
					break;
				SLines[i] = TBScriptFile.Lines[i];
				if(!FilesFound)
				{
					if(SLines[i].Length < 10)
						continue;
					if(SLines[i].IndexOf("Default",1) < 1)
						continue;
                    int s = SLines[i].IndexOf("_", 1);
                    int e = SLines[i].IndexOf(".", 1);
                    if (s < 1 || e < 1)
                        continue;
                    e = e - s - 1;
                    if (e != 3)
                        continue;
                    string numstr = SLines[i].Substring(s + 1, e);
                    try
                    {
                        int num = System.Convert.ToInt32(numstr);
                        if (num > 0 && num < 1000)
                            FitsFileNumber = 0;
                        FilesFound = true;
                    }
                    catch
                    {
                        continue;
                    }
				}
			}
			return FilesFound;
		}
		/// <summary>
		/// Returns the text starting one character before the first colon, so the drive letter is
		/// included: "SyncToPlate C:\a\b.fit" gives "C:\a\b.fit". A colon at index 0 or 1 is not
		/// stepped back, and a string with no colon gives "".
		/// </summary>
		string GetFilePathNameFromString(string fs)
		{
			int i = fs.IndexOf(":");
			if(i > 1)
				i--;
			if(i < 0)
				return "";

			fs = fs.Substring(i);
			return fs;
		}
		/// <summary>
		/// Collapses runs of spaces, splits on spaces and commas, and fills p1 to p3 and s1/s2
		/// according to the command word. The return value is the command word, or the whole line
		/// for one-word, Camera, SlewAltAz and SyncToPlate lines. The caller lowercases it and
		/// matches keywords with IndexOf, so returning the whole line still selects the right
		/// branch.
		/// </summary>
		string ParseLine(string ln,out double p1,out double p2,out double p3,out string s1,out string s2)
		{
			s1 = s2 = "";

			string tm22 = ln;
			// Each pass halves every run of spaces. The loop stops as soon as a pass changes
			// nothing, and at most 20 passes are made.
			for(int i=0;i<20;i++)
			{
				if((ln = ln.Replace("  "," ")) == tm22)
					break;
				tm22 = ln;
			}
			p1 = p2 = p3 = 0.0;
			string del = " ,";
			char[] delimeters = del.ToCharArray();
			string []parts;
			parts = ln.Split(delimeters, StringSplitOptions.RemoveEmptyEntries);

			int n = parts.GetLength(0);
			// Single-word commands such as "Pause" or "Loop" return with every number zero and
			// both strings empty.
			if(n <= 1)
				return ln;
			else if(parts[0].ToLower() == "camera")
			{
				// s1 holds the lowercased subcommand (expose, saveimage or bin). With a third
				// token, s2 becomes the path from the drive letter on and p1 the third token as a
				// number. "Camera Bin 2" gives s1 "bin" and p1 2. "Camera SaveImage C:\x.fit"
				// gives s2 "C:\x.fit", and p1 stays 0 because converting the path throws inside
				// the empty catch.
				if(n > 1)
				{
					try
					{
						s1 = parts[1];
						s1= s1.ToLower();
					}
					catch
					{
						s1 = "";
					}
				}
				if(n > 2)
				{
					try
					{
						s2 = GetFilePathNameFromString(ln);
						p1 = System.Convert.ToDouble(parts[2]);
					}
					catch
					{
					}
				}
				return ln;
			}
			else if(parts[0].ToLower() == "slewaltaz")
			{
				// Both tokens are degree strings converted to radians. The executor checks the
				// second value, p2, against the altitude limit and passes it to Altaz2Radec as the
				// altitude, with the first value as the other axis.
				if(n > 2)
				{
					p1 = MyUtils.ToStrings.Degs2Rads(parts[1]);
					p2 = MyUtils.ToStrings.Degs2Rads(parts[2]);
				}
				return ln;
			}
			else if(parts[0].ToLower() == "synctoplate")
			{
				if(n > 1)
				{
					// The path is taken from the drive letter to the end of the line, so it may
					// contain spaces.
					s1 = GetFilePathNameFromString(ln);
				}
				return ln;
			}
			else if(parts[0].ToLower() == "runprogram")
			{
				if(n <= 1)
					return "";
				// s1 is the program token. s2 is the rest of the line: every occurrence of the
				// command and program text is removed, leading separators are trimmed and commas
				// are turned into spaces. "RunProgram Solve.exe C:\a.fit" gives s1 "Solve.exe" and
				// s2 "C:\a.fit".
				s1 = parts[1];
				string retpart = parts[0];
				ln = ln.Replace(parts[0],"");
				ln = ln.Replace(parts[1],"");
				del = " ,";
				delimeters = del.ToCharArray();
				ln = ln.TrimStart(delimeters);
				del = ",";
				delimeters = del.ToCharArray();
				parts = ln.Split(delimeters);
				n = parts.GetLength(0);
				s2 = parts[0];
				for(int k = 1; k < n; k++)
					s2 += " " + parts[k];
				return retpart;
			}
			else
			{
				bool LookForRaDec = false;
				int LookOs = 0;
				// For Slew, Pan and PanRel the first argument is an RA time string, the second a
				// Dec degree string and the third a speed. Other commands take plain numbers, or 0
				// when a token is not numeric.
				if(parts[0].ToLower() == "slew" || parts[0].ToLower() == "pan" ||
					parts[0].ToLower() == "panrel")
					LookForRaDec = true;

				if(LookForRaDec)
				{
					if(parts[1][0] == 'M' || parts[1][0] == 'N' ||
						parts[1][0] == 'I' || parts[1][0] == 'm' || 
						parts[1][0] == 'n' || parts[1][0] == 'i' )
					{
						if(MyUtils.MyUtil.NoNumsInString(parts[1]) && parts.Length > 2 && MyUtils.MyUtil.StringIsNum(parts[2]))
						{
							parts[1] = parts[1] + parts[2];
							LookOs++;
						}
						Ixrerel.Coordinates c = new Ixrerel.Coordinates();
						string tmsg="";
						bool found = MyUtils.MyUtil.GetNGCICOrM(parts[1],c,ref tmsg);
						if(found == false)
							return parts[0];
						p1 = c.HrAz;
						p2 = c.DecAlt;
						// The speed may be a degree string containing ':', a plain number, or a
						// token containing '=', which gives 0. The executors treat any speed of 0
						// or less as "reuse LastSpeed".
						if(n > 2 + LookOs)
						{
							if(parts[2+LookOs].IndexOf(":") > 0)
								p3 = MyUtils.ToStrings.Degs2Rads(parts[2+LookOs]);
							else if(MyUtils.ToStrings.StringIsNum(parts[2+LookOs]))
								p3 = System.Convert.ToDouble(parts[2+LookOs]);
							else if(parts[2+LookOs].IndexOf("=") > 0)
								p3 = 0.0; //must already by last speed
						}
						return parts[0];
					}
					// Converts the RA time string to radians.
					p1 = MyUtils.ToStrings.Time2Rads(parts[1]);
				}
				else if(MyUtils.ToStrings.StringIsNum(parts[1]))
					p1 = System.Convert.ToDouble(parts[1]);
				else
					p1 = 0.0;


				// With only one argument, p2 and p3 stay zero.
				if(n == 2) 
					return parts[0];

				if(LookForRaDec)
					p2 = MyUtils.ToStrings.Degs2Rads(parts[2]);
				else if(MyUtils.ToStrings.StringIsNum(parts[2]))
					p2 = System.Convert.ToDouble(parts[2]);
				else
					p2 = 0.0;
				if(n == 3) 
					return parts[0];

				// Same speed rules as for catalogue targets, applied to the fourth token.
				if(parts[3].IndexOf(":") > 0)
					p3 = MyUtils.ToStrings.Degs2Rads(parts[3]);
				else if(MyUtils.ToStrings.StringIsNum(parts[3]))
					p3 = System.Convert.ToDouble(parts[3]);
				else if(parts[3].IndexOf("=") > 0)
					p3 = 0.0; //must already by last speed

				return parts[0];
			}
		}
		/// <summary>
		/// Records the current position as the anchor and zeroes the accumulated offsets, so later
		/// PanRel commands measure from here.
		/// </summary>
		void UpdateAnchor()
		{
			AnchorRa=CurRa;
			AnchorDe=CurDec;
			TotalRelDe=TotalRelRa=0.0;
		}
		
		internal void OnTimedEvent(Object source, System.Timers.ElapsedEventArgs e)
        {
			DebugForm.Log("{0} OnTimedEvent enter", DateTime.Now.Ticks);
			// Captured before the call: when it is already true, the real handler returned at
			// once, and the catch must not clear a guard owned by the tick in progress.
			bool wasInTimer = InTimer;
			try
			{
				this.OnTimedEventReal(source, e);
			}
			catch(Exception ex)
			{
				if(!wasInTimer)
				{
					InTimer = false;
					MyUtils.MyUtil.AddDebugLine("Script timer exception: " + ex.Message);
					if(ScriptRunning)
						Rewind();
				}
			}
			DebugForm.Log("{0} OnTimedEvent exit", DateTime.Now.Ticks);
		}

        /// <summary>
        /// Starts an external program, such as CalPointsXP, and optionally waits for it.
        /// </summary>
        /// <param name="NamePath">The full path of the program. If the file does not exist, nothing is started.</param>
        /// <param name="CommandLine">The command line arguments, formatted as the external program expects them.</param>
        /// <param name="FNWait">If not empty, a file name to watch; the call returns once the file has been written after the start, or when the program exits.</param>
        /// <param name="Wait4Exit">When true, the call waits until the program exits.</param>
        /// <param name="proc">The process that was started.</param>
        /// <returns>Returns true if the process started successfully.</returns>
		private bool RunProgram(string NamePath,string CommandLine, string FNWait, bool Wait4Exit, out System.Diagnostics.Process proc)
		{
			proc = null;
			System.Diagnostics.Process prc = new System.Diagnostics.Process();
			DateTime SavedTime = new DateTime();
			DateTime NewTime = new DateTime();
			// Taken before Start, so an old copy of the watched file from an earlier run does not
			// end the wait.
			NewTime = DateTime.Now;
			try
			{
				if(!File.Exists(NamePath))
				{
					return false;
				}
				MyUtils.MyUtil.AddDebugLine("RunProgram: " + NamePath + " " + CommandLine);
				prc.StartInfo.FileName =NamePath;
				prc.StartInfo.Arguments = CommandLine;
				prc.Start();
                proc = prc;
				if(Wait4Exit)
				{
					do
					{
						System.Threading.Thread.Sleep(66);
					}while (prc.HasExited==false);
					return true;
				}
				if(FNWait.Length > 0)
				{
			
					while(true)
					{
						try
						{
							if(prc.HasExited)
								break;
							if(System.IO.File.Exists(FNWait))
							{
								SavedTime = System.IO.File.GetLastWriteTime(FNWait);
								if(SavedTime > NewTime)
								{
									System.Threading.Thread.Sleep(100);
									break;
								}
							}
							System.Threading.Thread.Sleep(66);
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Empty. Resizing is handled by the Anchor settings in InitializeComponent.
		/// </summary>
		private void Script_SizeChanged(object sender, System.EventArgs e)
		{
			
		}


        #region SaveLoadJunkScripts

        /// <summary>
        /// Reads Junk.Script from the documents folder into SLines. Lines past 2048 are read and
        /// discarded, and the remaining entries are blanked. A missing file or a read error leaves
        /// SLines as it was.
        /// </summary>
        void LoadJunk()
		{
			try
			{
				if(!File.Exists(DocumentsUtils.getDocumentsDir() + "Junk.Script"))
					return;
				string s;
				System.IO.TextReader tr = System.IO.File.OpenText(DocumentsUtils.getDocumentsDir() + "Junk.Script");
				int i=0;
				while((s=tr.ReadLine()) != null)
				{
					if(i < 2048)
					{
						SLines[i++] = s;
					}
				}
				for(;i<2048;i++)
					SLines[i] = "";
				tr.Close();
				LinesChanged = true;
			}
			catch
			{
				
			}
		}
		/// <summary>
		/// While stopped, the box is first copied into SLines so text typed there is saved. During
		/// playback, SLines is written as it stands. Errors are ignored, since this runs while the
		/// form closes.
		/// </summary>
		void SaveJunk()
		{
			try
			{
				if(!ScriptRunning) WindowToLines();
				StreamWriter sw = File.CreateText(DocumentsUtils.getDocumentsDir() + "Junk.Script");
				int last = LastUsedLine();
				for(int i=0;i<SLines.Length;i++)
				{
					if(i > last)
					{
						break;
					}
					sw.WriteLine(SLines[i]);
				}
				sw.Close();
			}
			catch
			{
				
			}
		}

		/// <summary>
		/// LinesChanged means SLines is newer than the box, and the next tick redraws the box.
		/// TextWinChanged means the opposite, and the tick copies the box into SLines.
		/// </summary>
		bool LinesChanged = false, TextWinChanged = false;
		/// <summary>
		/// Writes the same way as SaveJunk, up to the last non-empty line, to the chosen file.
		/// </summary>
		private void BTSaveScript_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog SaveFD = new SaveFileDialog();
			SaveFD.InitialDirectory = DocumentsUtils.getDocumentsDir();
			SaveFD.Title = "Save a Script File:";
			SaveFD.Filter = "Save Script Files (*.Script)|*.Script";
			SaveFD.RestoreDirectory = true;
			SaveFD.CheckFileExists = false;
			if(SaveFD.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					if(!ScriptRunning) WindowToLines();
					StreamWriter sw = File.CreateText(SaveFD.FileName);
					int last = LastUsedLine();
					for(int i=0;i<SLines.Length;i++)
					{
						if(i > last)
						{
							break;
						}
						sw.WriteLine(SLines[i]);
					}
					sw.Close();
				}
				catch
				{
					MessageBox.Show("Script Save File Failed");
				}
			}
		}
		/// <summary>
		/// Replaces SLines from the chosen file, truncating at 2048 lines. The box shows the result
		/// on the next tick through LinesChanged. LinePtr is not reset.
		/// </summary>
		private void BTLoadScript_Click(object sender, System.EventArgs e)
		{	
			string s;
			
			OpenFileDialog OpenFD = new OpenFileDialog();
			OpenFD.InitialDirectory = DocumentsUtils.getDocumentsDir();
			OpenFD.Title = "Load a Script File:";
			OpenFD.Filter = "Load Script Files (*.Script)|*.Script";
			OpenFD.RestoreDirectory = true;
			if(OpenFD.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					System.IO.TextReader tr = System.IO.File.OpenText(OpenFD.FileName);
					int i=0;
					while((s=tr.ReadLine()) != null)
					{
						if(i < 2048)
						{
							SLines[i++] = s;
						}
					}
					tr.Close();
					for(;i<2048;i++)
						SLines[i] = "";
					LinesChanged = true;
				}
				catch
				{
					MessageBox.Show("Script Load File Failed");
				}
			}

		}
		/// <summary>
		/// Same load as the Load Script button without a dialog. It returns false after showing the
		/// failure message.
		/// </summary>
		bool LoadScript(string fn)
		{
			try
			{
				string s;
				System.IO.TextReader tr = System.IO.File.OpenText(fn);
				int i=0;
				while((s=tr.ReadLine()) != null)
				{
					if(i < 2048)
					{
						SLines[i++] = s;
					}
				}
				tr.Close();
				for(;i<2048;i++)
					SLines[i] = "";
				LinesChanged = true;
			}
			catch
			{
				MessageBox.Show("Script Load File Failed");
				return false;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// Counts entries longer than two characters anywhere in the buffer. "Slew ...", "", "Wait
		/// 5" gives 2. Play uses the count as the last line index to run.
		/// </summary>
		int HowManyCommands()
		{
			int retval = 0;
			for(int i=0;i<2048;i++)
			{
				if(SLines[i].Length>2)
					retval++;
			}
			return retval;
		}
		private void BTClearScript_Click(object sender, System.EventArgs e)
		{
			if(!MyUtils.MyUtil.YesNo("Do you really want to clear the Script?","ScriptClear",0,mTak.AllRed))
				return;
			ClearScript();
		}

		/// <summary>
		/// Stops playback, releases script panning, turns listening off for the clipboard-driven
		/// camera, empties the buffer and holds the scope where it is. The anchor position itself
		/// is kept.
		/// </summary>
		void ClearScript()
		{
			mTak.scScriptPanning = false;
			IsNotFirstPanLoop = false;
            ScriptRunning = false;
			TBScriptFile.ReadOnly = false;
			if(NCam)
				MyUtils.MyClipboard.CopyToClipboard("/NEB Listen 0\r\n");
			LinePtr = 0;
			for(int i=0;i<2048;i++)
				SLines[i] = "";

			LinesChanged = true;

			TotalRelDe=TotalRelRa=0.0;
			mTak.RADecSetpoint2Here();
		}
		/// <summary>
		/// Same reset as Rewind, and it also clears both pause flags. The script text is kept.
		/// </summary>
		private void BTStop_Click(object sender, System.EventArgs e)
		{
			mTak.scScriptPanning = false;
			IsNotFirstPanLoop = false;
			ScriptRunning = false;
			TBScriptFile.ReadOnly = false;
			ScriptPaused = false;
			if(NCam)
				MyUtils.MyClipboard.CopyToClipboard("/NEB Listen 0\r\n");
			Pause = false;
			TotalRelDe=TotalRelRa=0.0;
			LinePtr = 0;
			mTak.RADecSetpoint2Here();
		}
		double ClickedRA=0.0, ClickedDec=0.0;
		/// <summary>
		/// Unless the user confirms, a position within thold of the last recorded point is not
		/// added. The added line is "Slew &lt;RA time&gt; &lt;Dec degrees&gt;".
		/// </summary>
		private void BTAddSlew_Click(object sender, System.EventArgs e)
		{
			if(!TelescopeMoved())
				return;
			ClickedRA = CurRa;
			ClickedDec = CurDec;
			AddLineToLines("Slew " + MyUtils.ToStrings.Rads2Time(CurRa) + " " + MyUtils.ToStrings.Rads2Degs(CurDec));
		}

		void Rewind()
		{
			TotalRelDe=TotalRelRa=0.0;
			mTak.scScriptPanning = false;
			IsNotFirstPanLoop = false;
            ScriptRunning = false;
			TBScriptFile.ReadOnly = false;
			if(NCam)
				MyUtils.MyClipboard.CopyToClipboard("/NEB Listen 0\r\n");
			LinePtr = 0;
			mTak.RADecSetpoint2Here();
		}

        #region plate solve

        /// <summary>
        /// Replaces the last three characters of the name with "apm" ("Default_003.fit" becomes
        /// "Default_003.apm") and reads that file's first line, split on spaces and commas. The
        /// third field must be "1". The first two are taken as J2000 RA and Dec in radians, then
        /// precessed to now, nutated and aberrated before being stored in FitsPSRA/FitsPSDec. Any
        /// failure returns false.
        /// </summary>
        bool GetRADecFromPlateSolve(string FitsFileName)
		{
			FitsPSRA = FitsPSDec = -999.0;
			// Guards the Substring below, which removes three characters.
			if(FitsFileName.Length < 5)
				return false;
			FitsFileName = FitsFileName.Substring(0,FitsFileName.Length -3);
			FitsFileName += "apm";
			try
			{
				System.IO.StreamReader sr = new StreamReader(FitsFileName);
				string s;
				s = sr.ReadLine();
				sr.Close();
				string del = " ,";
				char[] delimeters = del.ToCharArray();
				string [] sp;
				sp= s.Split(delimeters);
				int parts = sp.GetLength(0);
				if(parts < 1)
					return false;
				if(sp[2] != "1")
					return false;
				// Parsed on first line using delimeters of " ,"
				double r,d;
				r = System.Convert.ToDouble(sp[0]);
				d = System.Convert.ToDouble(sp[1]);
				Ixrerel.Coordinates mycoord = new Ixrerel.Coordinates();
				mycoord.HrAz = r;
				mycoord.DecAlt = d;

				// Bit 13 of OptionBits turns on these debug lines.
				if((cfg.OptionBits & (1 << 13)) != 0)
					MyUtils.MyUtil.AddDebugLine("ResultFromPlateSolve J2000:  RA=" + MyUtils.ToStrings.Rads2Time(mycoord.HrAz)
						+ " Dec=" + MyUtils.ToStrings.Rads2Degs(mycoord.DecAlt));

				System.DateTime baseEpoch = new DateTime(2000,1,1);

				System.DateTime CurEpoch;
				CurEpoch = default(DateTime);


				CurEpoch = DateTime.Now;
				// Source and destination are the same object, so mycoord is converted in place
				// through each step.
				MyUtils.MyUtil.Precess(mycoord,mycoord,baseEpoch,CurEpoch);
				MyUtils.MyUtil.Nutate(mycoord,mTak.CenturiesSince);
				MyUtils.MyUtil.Aberrate(mycoord,mTak.CenturiesSince);
				if((cfg.OptionBits & (1 << 13)) != 0)
					MyUtils.MyUtil.AddDebugLine("ResultFromPlateSolve with Precession:  RA=" + MyUtils.ToStrings.Rads2Time(mycoord.HrAz)
						+ " Dec=" + MyUtils.ToStrings.Rads2Degs(mycoord.DecAlt));

				FitsPSRA = mycoord.HrAz;
				FitsPSDec = mycoord.DecAlt;

				
			}
			catch
			{
				return false;
			}
			return true;
		}

		private void BTHelp_Click(object sender, System.EventArgs e)
		{
			// Shown non-modally, so the script keeps running while help is open.
			DisplayHelp dsh = new DisplayHelp(MyUtils.CNST.HomeDir + "ScriptHelp.rtf", "CymeRa Telescope Driver Script Help...",mTak.AllRed);
			dsh.Show();
		}

		private void BTCancel_Click(object sender, System.EventArgs e)
		{
			// Releases panning before closing. Script_Closing does the rest of the cleanup.
			mTak.scScriptPanning = false;
			Close();
		}

		/// <summary>
		/// Drops the camera reference, tells the clipboard camera to stop listening, saves the
		/// script to Junk.Script, releases panning, holds position and marks the window closed.
		/// </summary>
		private void Script_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(MCam)
				mCamera = null; 
			if(NCam)
				MyUtils.MyClipboard.CopyToClipboard("/NEB Listen 0\r\n");
			SaveJunk();
			mTak.scScriptPanning = false;
			mTak.RADecSetpoint2Here();
			WindowOn = false;
		}
		bool ScriptPaused = false;
		bool MyEnter = false;
        /// <summary>
        /// Each tick waits for the scope timer, restyles the current line, enables buttons, syncs
        /// the text, shows status, reads the position and applies color changes. It then handles
        /// the init warning and the Enter-key pause toggle, and finally executes the line at
        /// LinePtr if running. A command that is not finished returns without advancing and is
        /// re-evaluated on the next tick. Only Loop uses continue to run its target line in the
        /// same tick.
        /// </summary>
        private void OnTimedEventReal(Object source, System.Timers.ElapsedEventArgs e)
		{
            System.Threading.Thread.CurrentThread.ApartmentState = System.Threading.ApartmentState.STA;
			if(InTimer) return;
			InTimer = true;
			tcntr++;
			// scDidTakiTimer is cleared on every pass, so each tick waits for a fresh signal from
			// mTak. After ten skipped ticks, about 0.7 s at 70 ms, it proceeds anyway.
			if(!mTak.scDidTakiTimer) // One Chance to set mTak.scDidTakiTimer
			{
				if(++ddctr < 10) 
				{
					InTimer = false;
					return;
				}
			}
			ddctr = 0;
			mTak.scDidTakiTimer = false;

			// Restyles only on a change: unbolds the previous line, bolds the new one and scrolls
			// it to the center.
			if(LinePtr != LastLinePtr)
			{
				TBScriptFile.NormalLine(LastLinePtr);
				TBScriptFile.BoldLine(LinePtr);
				TBScriptFile.MakeLineCentered(LinePtr);
			}
			LastLinePtr = LinePtr;


			if(ScriptPaused || Pause)
			{
				BTPause.Enabled = false;
				TBUnPause.Enabled = true;
			}
			else
			{
				BTPause.Enabled = true;
				TBUnPause.Enabled = false;
			}
			if(ScriptRunning)
			{
				BTPlay.Enabled = false;
				BTStop.Enabled = true;
			}
			else
			{
				BTPlay.Enabled = true;
				BTStop.Enabled = false;
			}
			// If both flags are set, LinesChanged wins, because it clears TextWinChanged before
			// the second test.
			if(LinesChanged)
			{
				LinesChanged = false;
				LinesToWindow();
				TextWinChanged = LinesChanged = false;
			}
			if(TextWinChanged)
			{
				WindowToLines();
				TextWinChanged = LinesChanged = false;
				TBScriptFile.BoldLine(LinePtr);
			}
            // Reads the box directly at LinePtr.
            if (ScriptRunning)
                Trbl.Text = "CurrentCommand=" + TBScriptFile.Lines[LinePtr];
            else
                Trbl.Text = "CurrentCommand=Stopped";
			string Opt;

			if (ScriptPaused || Pause)
				Opt = "Script Paused...";
			else if(ScriptRunning)
				Opt = "Running... ";
			else
				Opt = "Stopped ";
			TBCountDown.Text = Opt;
			Ixrerel.Coordinates c = new Ixrerel.Coordinates();
			mTak.GetRaDec(c);
			CurRa = c.HrAz;
			CurDec = c.DecAlt;
			// Follows the scope's red-mode switch once per change.
			if(MyAllRed != mTak.AllRed)
			{
				MyAllRed = mTak.AllRed;
				if(mTak.AllRed)
					AllRedC.MakeAllRed();
				else
					AllRedC.RestoreColors();
			}
			// Picks up edits made in the color window and reapplies them.
			if(cs != null)
			{
				if(cs.Changed)
				{
					cs.Changed = false;
					FGTextColor =cs.FGTextColor;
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
			// Warns once per form. That tick ends early, and later ticks skip execution while the
			// scope is still uninitialized.
			if(!mTak.ScopeInitialized && DidInitMessage == false)
			{
				DidInitMessage = true;
				MessageBox.Show("Scripting won't work until you initialize the telescope!");
				InTimer = false;
				return;
			}
			// Edge-detects the keypad Enter key, so each press toggles once. Pausing also stops
			// panning and holds position. Unpausing sets UnPauseIt so a waiting Pause command
			// moves on.
			if(MyEnter != mTak.KEnter)
			{
				MyEnter = mTak.KEnter;
				if(mTak.KEnter == true)
				{
					if(ScriptPaused)
					{
						ScriptPaused = false;
						UnPauseIt = true;
					}
					else
					{
						ScriptPaused = true;
						mTak.scScriptPanning = false;
						mTak.RADecSetpoint2Here();
						IsNotFirstPanLoop = false;
					}
				}
			}
			if(ScriptPaused)
				InTimer = false;
			else if(ScriptRunning == false)
			{
				SlewedToDest=false;
				InTimer = false;
			}
			else if(!mTak.ScopeInitialized)
				InTimer = false;
			else
			{
				double p1=0.0,p2=0.0,p3=0.0;
				string Cmd,Sp1,Sp2;
				while(true)
				{
					// The text is reparsed on every tick, so edits to the box are not seen during
					// playback because the box is read-only.
					Cmd = TBScriptFile.Lines[LinePtr];
					Cmd = ParseLine(Cmd,out p1,out p2,out p3,out Sp1,out Sp2);
					Cmd = Cmd.ToLower();
					// Keywords are matched with IndexOf on the lowercased command, so the order of
					// these tests matters. "slewtoanchor" contains "slew" and "anchor",
					// "pantoanchor" contains "pan", and "panrel" and "slewaltaz" contain "pan" and
					// "slew". The longer names are therefore tested first.
					if(Cmd.IndexOf("camera") >= 0)
					{ 
						// Starts the exposure and advances at once. The SaveImage line that
						// follows waits for the image. A failure is shown, and the line still
						// advances.
						if(Sp1.IndexOf("expose") >= 0)
						{
							try
							{
								if(FitsFileNumber >= 0)
									FitsFileNumber++;
								DoExposure();
								// Common advance pattern: at the last command index, Rewind ends
								// the script instead.
								if(LinePtr < NoOfCommands)
									LinePtr++;
								else
									Rewind();
								InTimer = false;
							}
							catch
							{
								MessageBox.Show("Couldn't expose camera!");
								if(LinePtr < NoOfCommands)
									LinePtr++;
								else
									Rewind();
								InTimer = false;
							}
							return;
						}
						// Saves by camera kind. mCamera retries on later ticks until ImageReady.
						// ACam blocks while polling. NCam copies Default_000.fit to the target
						// once it appears, or rewinds after exposure × 7 s with no file.
						if(Sp1.IndexOf("saveimage") >= 0)
						{
							try
							{
								if(mCamera != null)
								{
									if(mCamera.ImageReady)
									{
										mCamera.SaveImage(Sp2);
										System.Threading.Thread.Sleep(100);
										if(LinePtr < NoOfCommands)
											LinePtr++;
										else
											Rewind();
									}
									else
									{
										InTimer = false;
										return;
									}
								}
								else if(ACam)
								{
									System.Threading.Thread.Sleep(250);
									// Polls remote call 12. A result of 163 leaves the line to be
									// retried next tick. Otherwise it sends the save and polls
									// until 161 is returned.
									int ipr = AArtDll.AstroartRemote(12,"");
									if(ipr != 163)
									{
										string cmd = "Image.Save(\"" + Sp2 + "\")\r\n";
										CaptureStartTime = System.DateTime.Now;
										AArtDll.AstroartRemote(10,cmd);
										do
										{
											ipr = AArtDll.AstroartRemote(12,"");
											System.Threading.Thread.Sleep(20);
										}while(ipr != 161);
										while(true)
										{
											// DateTime ticks are 100 ns, so the limit is 5 s +
											// exposure + 12 s. With a 3 s exposure, the wait for
											// the file's write time gives up after 20 s.
											if((decimal)(System.DateTime.Now.Ticks - CaptureStartTime.Ticks)
												> (decimal)50000000 + NUDExposure.Value * (decimal)10000000 + (decimal)120000000)
											{
												MessageBox.Show("Timeout waiting for AstroArt fits file","What do you think is wrong?");
												break;
											}
											if(System.IO.File.GetLastWriteTime(Sp2).Ticks >= CaptureStartTime.Ticks)
												break;
											System.Threading.Thread.Sleep(20);
										}
										if(LinePtr < NoOfCommands)
											LinePtr++;
										else
											Rewind();
									}
								}
								else if(NCam)
								{
									string tmp = DocumentsUtils.getDocumentsDir() + "Default_000.fit";
									if(System.IO.File.Exists(tmp))
									{
										System.IO.File.Copy(DocumentsUtils.getDocumentsDir() + "Default_000.fit", Sp2, true);
										if(LinePtr < NoOfCommands)
											LinePtr++;
										else
											Rewind();
									}
									else
									{
										// With a 3 s exposure, the limit is 21 s after
										// CaptureStartTime.
										if((decimal)(System.DateTime.Now.Ticks - CaptureStartTime.Ticks) > NUDExposure.Value * (decimal)(70000000))
										{
											MessageBox.Show("A new image from Nebulosity didn't appear in the CymeRa Folder.\r\nPerhaps Nebulosity is not in the \"Listen\" mode.\r\nTo put Nebulosity in the \"Listen\" mode, Run the script called \"ListenCymera.neb\" from Nebulosity.","Nebulosity not \"Listening...\"");
											Rewind();
										}
									}
								}
							}
							catch
							{
								// A save error is logged only with bit 13 of OptionBits, and the
								// script moves on.
								if((cfg.OptionBits & (1 << 13)) != 0)
									MyUtils.MyUtil.AddDebugLine("Error when Saving Fits File....");
								if(LinePtr < NoOfCommands)
									LinePtr++;
								else
									Rewind();
							}
						}
						else if(Sp1.IndexOf("bin") >= 0)
						{
							// Advances before applying, so a binning failure still moves the
							// script on. For NCam, a binning of 1 is sent as 0.
							if(LinePtr < NoOfCommands)
								LinePtr++;
							else
								Rewind();
							try
							{
								if(mCamera != null)
								{
									mCamera.BinX = (short)p1;
									mCamera.BinY = (short)p1;
								}
								else if(ACam)
								{
									string cmd = "Camera.Binning(" + p1.ToString() + ")\r\n";
									AArtDll.AstroartRemote(10,cmd);
								}
								else if(NCam)
								{
									if(p1 == 1.0) p1 = 0.0;
									string cmd = "/NEB SetBinning " + p1.ToString() + "\r\n";
									MyUtils.MyClipboard.CopyToClipboard(cmd);
								}
							}
							catch(Exception ex)
							{
								MessageBox.Show("Couldn't change Binning! " + ex.ToString());
							}
							InTimer = false;
							return;
						}
					}
					else if(Cmd.IndexOf("runprogram") >= 0)
					{
						// When the program token contains "PlateSolve" (case-sensitive), the
						// arguments become "RA,Dec,FOVX,FOVY,999,<path>". RA and Dec come from the
						// scope's current position, replacing the header values, and the field of
						// view is the configured value times a fixed factor. Any stale .apm is
						// deleted so a new one signals a fresh result. The tick then blocks,
						// polling every 66 ms until the .apm appears or the process exits. ErrStep
						// records the last step reached for the log.
						string ApmFileName = Sp2;
						int ErrStep;
						if(Sp1.IndexOf("PlateSolve") >= 0)
						{
							int HowMany = 0;
							if(MCam)
								HowMany = 1;
							else if(ACam)
								HowMany = 2;
							else if(NCam)
								HowMany = 3;
							else if(CCam)
								HowMany = 4;
							fh.GetValuesFromHeader(Sp2, HowMany);
							double tmpRA, tmpDec;
							tmpRA = fh.FitsRA;
							tmpDec = fh.FitsDec;
							tmpRA = this.mTak.CurRa; // some cameras (Qsi) don't set CRVAL1/2 and TelRa/Dec - use current scope Ra/Dec
							tmpDec = this.mTak.CurDec; // some cameras (Qsi) don't set CRVAL1/2 and TelRa/Dec - use current scope Ra/Dec
							double FitsFOVXsize = this.cfg.CamFOVX * 0.00029088820866572;
							double FitsFOVYsize = this.cfg.CamFOVY * 0.00029088820866572;
							Sp2 = tmpRA.ToString() + "," + tmpDec.ToString() + "," + FitsFOVXsize.ToString() + ","
								+ FitsFOVYsize.ToString() + ",999," + Sp2;
						}
						prc1 = new System.Diagnostics.Process();
						ErrStep = 1;
						try
						{
							// Relative program names are resolved against the executable's folder.
							if(!System.IO.Path.IsPathRooted(Sp1))
								Sp1 = System.IO.Path.Combine(DocumentsUtils.getCurrentExecutableDir(), Sp1);
							MyUtils.MyUtil.AddDebugLine("RunProgram " + Sp1 + " " + Sp2);
							if(!System.IO.File.Exists(Sp1))
							{
								MessageBox.Show("Cannot find program '" + Sp1 + "'");
								// A missing program skips the line without the NoOfCommands check
								// used elsewhere.
								LinePtr++;
								InTimer = false;
								return;
							}
							ErrStep = 2;
							// Built from the original argument, before any rewrite:
							// "C:\Docs\Default_002.fit" gives "C:\Docs\Default_002.apm".
							ApmFileName = ApmFileName.Substring(0,ApmFileName.IndexOf(".")) + ".apm";
							ErrStep = 3;
							if(System.IO.File.Exists(ApmFileName))
								System.IO.File.Delete(ApmFileName);
							ErrStep = 4;
							prc1.StartInfo.FileName = Sp1;
							prc1.StartInfo.Arguments = Sp2;
							prc1.Start();
							ErrStep = 5;
							do
							{
								System.Threading.Thread.Sleep(66);
								if(System.IO.File.Exists(ApmFileName))
								{
									System.Threading.Thread.Sleep(500);
									break;
								}
							}while(!prc1.HasExited);
							ErrStep = 6;
							System.Threading.Thread.Sleep(200);
							if(System.IO.File.Exists(ApmFileName))
							{
								ErrStep = 7;
								System.IO.StreamReader apm = System.IO.File.OpenText(ApmFileName);
								ErrStep = 8;
								MyUtils.MyUtil.AddDebugLine("Following Lines are from PlateSolveXP Result:");
								ErrStep = 9;
								string apmLine;
								while((apmLine = apm.ReadLine()) != null)
									MyUtils.MyUtil.AddDebugLine(apmLine);
								MyUtils.MyUtil.AddDebugLine("---------Separator-----------");
								ErrStep = 10;
								apm.Close();
							}
						}
						catch
						{
							MyUtils.MyUtil.AddDebugLine("Exception reading PlateSolveXP.... Error=" + ErrStep.ToString() + " " + ApmFileName + " " + Sp2);
						}
						if(LinePtr < NoOfCommands)
							LinePtr++;
						else
							Rewind();
					}
					else if(Cmd.IndexOf("synctoplate") >= 0)
					{
						// With "Use Init Window" checked, this waits while the init form is
						// visible, then advances without syncing here. Otherwise it reads the
						// solve result and computes its altitude. A position below the limit, or
						// no result, is skipped. A good result becomes an init point, preceded by
						// an offset init when there are no calibration stars yet.
						if(CBAnyInit.Checked)
						{
							if(infm.Visible)
							{
								InTimer = false;
								return;
							}
							if(LinePtr < NoOfCommands)
								LinePtr++;
							else
								Rewind();
							InTimer = false;
							return;
						}
						bool gotResult = GetRADecFromPlateSolve(Sp1);
						Ixrerel.StarReading sr = new Ixrerel.StarReading();
						sr.Ra = FitsPSRA;
						sr.Dec = FitsPSDec;
						Ixrerel.Coordinates hzp = new Ixrerel.Coordinates();
						// Hour angle from the ticks elapsed since ScopeTime. Latitude is converted
						// from degrees to radians.
						mTak.RaDec2AltAz(mTak.GetHourAngle(sr.Ra, DateTime.Now.Ticks - mTak.ScopeTime.Ticks),
							sr.Dec, cfg.SiteLatitude * 0.01745329251994, hzp);
						if(hzp.DecAlt < cfg.AltitudeLowLimit * 0.01745329251994 || !gotResult)
						{
							if(LinePtr < NoOfCommands)
								LinePtr++;
							else
								Rewind();
							InTimer = false;
							return;
						}
						mTak.Wait4NextComm();
						mTak.RealRADecGoal.HrAz = sr.Ra;
						mTak.RealRADecGoal.DecAlt = sr.Dec;
						if(mTak.pxpW.PointXP.NumCalStars == 0)
							mTak.OffsetInit(sr, mTak.AltOpposite);
						mTak.AddInitPoint(sr, -1, mTak.AltOpposite);
						mTak.RADecSetpoint2Here();
						MyUtils.MyUtil.PlaySound(MyUtils.CNST.HomeDir + "\\Sounds\\LoadCalStarInit.wav");
						if(LinePtr < NoOfCommands)
							LinePtr++;
						else
							Rewind();
					}
					else if(Cmd.IndexOf("slewtoanchor") >= 0)
					{
						// Advances once both axes are within thold of the anchor. Otherwise it
						// reissues the slew on every tick until the scope arrives.
						double dra = Math.Abs(CurRa - AnchorRa);
						double dde = Math.Abs(CurDec - AnchorDe);
						if(dra < thold && dde < thold)
						{
							if(LinePtr < NoOfCommands)
								LinePtr++;
							else
								Rewind();
						}
						else
							mTak.Slew(AnchorRa, AnchorDe);
					}
					else if(Cmd.IndexOf("pantoanchor") >= 0)
					{
						// The only argument is the speed. A value of 0 or less reuses LastSpeed.
						if(p1 > 0.0)
							LastSpeed = p1;
						else
							p1 = LastSpeed;
						PanTo(AnchorRa, AnchorDe, p1, false);
					}
					else if(Cmd.IndexOf("while") >= 0)
					{
						// Records its own index, so Loop returns here and then steps past it.
						While = LinePtr;
						if(LinePtr < NoOfCommands)
							LinePtr++;
						else
							Rewind();
					}
					else if(Cmd.IndexOf("anchor") >= 0)
					{
						UpdateAnchor();
						if(LinePtr < NoOfCommands)
							LinePtr++;
						else
							Rewind();
					}
					else if(Cmd.IndexOf("panrel") >= 0)
					{
						// An anchor whose RA and Dec sum to zero is treated as unset, and the line
						// is skipped. Offsets accumulate across PanRel lines: with an anchor RA of
						// 1.0, offsets +0.1 then +0.05 target 1.1 and then 1.15.
						if(AnchorRa + AnchorDe == 0.0)
						{
							if(LinePtr < NoOfCommands)
								LinePtr++;
							else
								Rewind();
							DoingPanRel = false;
						}
						else
						{
							if(!DoingPanRel)
							{
								TotalRelRa += p1;
								TotalRelDe += p2;
								DoingPanRel = true;
							}
							if(p3 > 0.0)
								LastSpeed = p3;
							else
								p3 = LastSpeed;
							PanTo(AnchorRa + TotalRelRa, AnchorDe + TotalRelDe, p3, true);
						}
					}
					else if(Cmd.IndexOf("pan") >= 0)
					{
						// Absolute pan to p1, p2. A speed of 0 or less reuses LastSpeed.
						if(p3 > 0.0)
							LastSpeed = p3;
						else
							p3 = LastSpeed;
						PanTo(p1, p2, p3, false);
					}
					else if(Cmd.IndexOf("slewaltaz") >= 0)
					{
						// Converts the alt/az target to an hour-angle-based position, adds local
						// sidereal time, and wraps the result into 0 to 2π. The slew is issued
						// once. The line advances when both axes are within about 3 degrees (π/60
						// rad) and neither axis is still slewing. This branch always returns, so
						// it never reaches the final break.
						if(p2 >= cfg.AltitudeLowLimit * 0.01745329251994)
						{
							Ixrerel.Coordinates dest = new Ixrerel.Coordinates();
							mTak.Altaz2Radec(p2, p1, cfg.SiteLatitude * 0.01745329251994, dest);
							dest.HrAz += mTak.SiderealTime(cfg.SiteLongitude * 0.01745329251994, DateTime.Now.Ticks - mTak.ScopeTime.Ticks);
							// Example: 6.5 wraps to about 0.2168.
							while(dest.HrAz > 6.28318530718)
								dest.HrAz -= 6.28318530718;
							double dra = Math.Abs(CurRa - dest.HrAz);
							double dde = Math.Abs(CurDec - dest.DecAlt);
							if(!SlewedToDest)
							{
								mTak.Slew(dest.HrAz, dest.DecAlt);
								SlewedToDest = true;
							}
							if(dra < 0.052359877559819995 && dde < 0.052359877559819995 && !mTak.SlewingAl && !mTak.SlewingAz)
							{
								if(LinePtr < NoOfCommands)
									LinePtr++;
								else
									Rewind();
								SlewedToDest = false;
							}
						}
						else
							MessageBox.Show("Slew to Altitude below Altitude limit!");
						InTimer = false;
						return;
					}
					else if(Cmd.IndexOf("slew") >= 0)
					{
						// Arrival is tested before slewing, so a target already within tolerance
						// advances without moving the scope.
						double dra = Math.Abs(CurRa - p1);
						double dde = Math.Abs(CurDec - p2);
						if(dra < 0.052359877559819995 && dde < 0.052359877559819995 && !mTak.SlewingAl && !mTak.SlewingAz)
						{
							if(LinePtr < NoOfCommands)
								LinePtr++;
							else
								Rewind();
							SlewedToDest = false;
						}
						else if(!SlewedToDest)
						{
							SlewedToDest = true;
							mTak.Slew(p1, p2);
						}
					}
					else if(Cmd.IndexOf("wait") >= 0)
					{
						// The start time is taken on the first tick. Escape ends the wait at once.
						// "Wait 2.5" advances on the first tick where 2500 ms have passed, and the
						// countdown shows the remaining seconds rounded to 0.01.
						if(WaitStartTime == 0)
							WaitStartTime = System.Environment.TickCount;
						long elapsed = System.Environment.TickCount - WaitStartTime;
						if(mTak.KEscape)
							elapsed = (long)(p1 * 1000.0 + 1.0);
						if(elapsed >= (long)(p1 * 1000.0))
						{
							WaitStartTime = 0;
							if(LinePtr < NoOfCommands)
								LinePtr++;
							else
								Rewind();
						}
						double remaining = (p1 * 1000.0 - elapsed) / 1000.0;
						remaining = Math.Round(remaining, 2);
						TBCountDown.Text = remaining.ToString();
					}
					else if(Cmd.IndexOf("pause") >= 0)
					{
						// The first tick sets both flags and holds position. ScriptPaused then
						// stops the executor until Enter or UnPause clears it. The next tick finds
						// Pause set and advances if bit 32 of scKeyBits is set or UnPauseIt is
						// true.
						if(!Pause)
						{
							Pause = true;
							mTak.RADecSetpoint2Here();
							ScriptPaused = true;
						}
						else if((mTak.scKeyBits & 32) != 0 || UnPauseIt)
						{
							BTPause.Enabled = true;
							TBUnPause.Enabled = false;
							UnPauseIt = false;
							if(LinePtr < NoOfCommands)
								LinePtr++;
							else
								Rewind();
							Pause = false;
							ScriptPaused = false;
						}
					}
					else if(Cmd.IndexOf("loop") >= 0)
					{
						mTak.scScriptPanning = false;
						IsNotFirstPanLoop = false;
						mTak.RADecSetpoint2Here();
						TotalRelRa = TotalRelDe = 0.0;
						if(While < NoOfCommands)
							LinePtr = While;
						else
							LinePtr = 0;
						continue;
					}
					else if(Cmd.IndexOf("sound") >= 0)
					{
						// The path is the text after the first space, so paths containing spaces
						// work. A missing file is skipped silently.
						if(insound)
						{
							InTimer = false;
							return;
						}
						insound = true;
						string SoundFile = TBScriptFile.Lines[LinePtr];
						SoundFile = SoundFile.Substring(SoundFile.IndexOf(" ") + 1);
						if(System.IO.File.Exists(SoundFile))
							MyUtils.Sound.Play(SoundFile);
						if(LinePtr < NoOfCommands)
							LinePtr++;
						else
							Rewind();
						insound = false;
					}
					else if(Cmd.IndexOf("prompt") >= 0)
					{
						// The modal dialog blocks this tick until it is closed. Closing it also
						// clears ScriptPaused.
						if(inprompt)
						{
							InTimer = false;
							return;
						}
						inprompt = true;
						string PromptText = TBScriptFile.Lines[LinePtr];
						PromptText = PromptText.Substring(PromptText.IndexOf(" ") + 1);
						GetStringWind.GetStringWin gsw = new GetStringWind.GetStringWin(PromptText,
							"Here is your prompt!",mTak,true,mTak.AllRed);
						gsw.ShowDialog();
						if(LinePtr < NoOfCommands)
							LinePtr++;
						else
							Rewind();
						inprompt = false;
						ScriptPaused = false;
					}
					else
					{
						// Unrecognized and blank lines simply advance. They also clear any pending
						// Pause or Wait state.
						Pause = false;
						WaitStartTime = 0;
						if(LinePtr < NoOfCommands)
							LinePtr++;
						else
							Rewind();
					}
					break;
				}
				InTimer = false;
			}
		}

		#endregion
		/// <summary>
		/// 0 means idle, and 1 means the solver has been launched and is being polled.
		/// </summary>
		int PlateSolveState = 0;
		/// <summary>
		/// Non-blocking plate solve, polled by PhotoTimer. Returns 0 while the solver runs, 1 when the
		/// .apm result exists, and -1 on failure or when polled in an unknown state. It is reset to
		/// idle on each 1 or -1.
		/// </summary>
		private int DoPlateSolve(string fn)
		{
			// Camera kind passed to the header reader: 1 for mCamera, 2 for ACam, 3 for NCam, 4
			// for CCam, or 0 for none.
			int HowMany=0;

			if(MCam)
				HowMany = 1;
			else if(ACam)
				HowMany= 2;
			else if(NCam)
				HowMany = 3;
			else if(CCam)
				HowMany = 4;

			if(PlateSolveState == 0)
			{
				PlateSolveState = 1;
				// The result name is the text before the first dot plus ".apm". Any older result
				// is deleted so that its reappearance means a new solve.
				string metaFileName = fn.Substring(0,fn.IndexOf(".")) + ".apm";

				if(System.IO.File.Exists(metaFileName))
					System.IO.File.Delete(metaFileName);

                fh.GetValuesFromHeader(fn, HowMany );

				double tmpRA, tmpDec;
				tmpRA = fh.FitsRA;
				tmpDec = fh.FitsDec;
                // As in the RunProgram command, the scope's current position replaces the header
                // values. This call passes 9999 where the script command passes 999.
                tmpRA = this.mTak.CurRa; // some cameras (Qsi) don't set CRVAL1/2 and TelRa/Dec - use current scope Ra/Dec
                tmpDec = this.mTak.CurDec; // some cameras (Qsi) don't set CRVAL1/2 and TelRa/Dec - use current scope Ra/Dec

				double FitsFOVXsize, FitsFOVYsize;

				FitsFOVXsize = this.cfg.CamFOVX * 0.00029088820866572;
				FitsFOVYsize = this.cfg.CamFOVY * 0.00029088820866572;

				string CopyOfFitsFileName = tmpRA.ToString() + "," + tmpDec.ToString()
					+ "," + FitsFOVXsize.ToString() + "," + FitsFOVYsize.ToString() + "," + "9999,"
					+ fn;

				prc1 = new System.Diagnostics.Process();
				try
				{
					// The solver is expected beside the executable. Without it, the state resets
					// and -1 is returned at once.
					string progPath = System.IO.Path.Combine(DocumentsUtils.getCurrentExecutableDir(), "PlateSolveXP.exe");
					if(!System.IO.File.Exists(progPath))
					{
						PlateSolveState = 0;
						return -1;
					}
					prc1.StartInfo.FileName = progPath;
					prc1.StartInfo.Arguments = CopyOfFitsFileName;
					prc1.Start();
				}
				catch
				{
					prc1 = null;
					PlateSolveState = 0;
					return -1;
				}
				return 0;
			}
			else if(PlateSolveState == 1)
			{
				string metaFileName = fn.Substring(0,fn.IndexOf(".")) + ".apm";
				if(System.IO.File.Exists(metaFileName))
				{
					// Gives the solver time to finish writing before the caller reads the file.
					System.Threading.Thread.Sleep(500);
					PlateSolveState = 0;
					return 1;
				}
				if(prc1 == null || (prc1.HasExited && !System.IO.File.Exists(metaFileName)))
				{
					PlateSolveState = 0;
					return -1;
				}
				return 0;
			}
			PlateSolveState = 0;
			return -1;
		}

        /// <summary>
        /// Returns true when the save step is finished or abandoned, and false when the caller
        /// should try again. ACam waits up to 8 s (80,000,000 ticks) for the file and sets
        /// BadCapture on timeout. NCam copies Default_000.fit to GetFitsFileName(). With numbering
        /// off, that name equals FitsFileNameStr, which is the name PhotoTimer passes in. With no
        /// camera at all, it returns true.
        /// </summary>
        bool DoSaveImage(string s2)
		{

			if(mCamera != null)
			{
				if(mCamera.ImageReady)
				{
					mCamera.SaveImage(s2);
					return true;// ok
				}
				else
					return false; // not ok
			}
			else if(ACam)
			{
				System.Threading.Thread.Sleep(150);
				int ipr = AArtDll.AstroartRemote(12,"");
				if(ipr !=163)
				{
					string cmd="Image.Save(\"" + s2 + "\")\r\n";
					CaptureStartTime = System.DateTime.Now;
					AArtDll.AstroartRemote(10,cmd);
					do
					{
						ipr = AArtDll.AstroartRemote(12,"");
						System.Threading.Thread.Sleep(100);
					}while(ipr != 161);
					while(true)
					{
						if((System.DateTime.Now.Ticks - CaptureStartTime.Ticks) > 80000000L)
						{
							BadCapture = true;
							MessageBox.Show("Timeout waiting for AstroArt fits file","What do you think is wrong?");
							break;
						}
						if(System.IO.File.GetLastWriteTime(s2).Ticks >= CaptureStartTime.Ticks)
						{
							BadCapture=false;
							break;
						}
						System.Threading.Thread.Sleep(100);
					}
					return true;//ok
				}
				else
					return false;// not ok
			}
			else if(NCam)
			{
				string tmp = DocumentsUtils.getDocumentsDir() + "Default_000.fit";
				if(System.IO.File.Exists(tmp))
				{

					System.IO.File.Copy(DocumentsUtils.getDocumentsDir() + "Default_000.fit",
						DocumentsUtils.getDocumentsDir() + GetFitsFileName(),true);
					return true;//ok
				}
				else
				{
					if((decimal)(System.DateTime.Now.Ticks - CaptureStartTime.Ticks) > NUDExposure.Value * (decimal)(70000000))
					{
					    MessageBox.Show("A new image from Nebulosity didn't appear in the CymeRa Folder.\r\nPerhaps Nebulosity is not in the \"Listen\" mode.\r\nTo put Nebulosity in the \"Listen\" mode, Run the script called \"ListenCymera.neb\" from Nebulosity.","Nebulosity not \"Listening...\"");
						return true;//ok
					}
					else
						return false;//not ok
				}
			}
			return true; // cause chip isn't attached....
		}

        #region ExposureRelated

        /// <summary>
        /// Records the start time, then starts the exposure for the camera kind. For NCam it builds
        /// clipboard commands for directory, base name "Default", duration in milliseconds (3 s
        /// gives 3000) and one capture. It first deletes the old Default_000.fit and the current
        /// target so that a file appearing later is known to be new.
        /// </summary>
        void DoExposure()
		{
			CaptureStartTime = System.DateTime.Now;
			if(mCamera != null)
				mCamera.Expose((double)NUDExposure.Value, 1, -1);
			else if(ACam)
			{
				string cmd = "Camera.Start(" + NUDExposure.Value.ToString() + ")\r\n";
				cmd += "Camera.Wait\r\n";
				AArtDll.AstroartRemote(10,cmd);
			}
			else if(NCam)
			{
				string cmd = "/NEB SetDirectory " + DocumentsUtils.getDocumentsDir() + "\r\n";
				cmd += "/NEB SetName Default\r\n";
				cmd += "/NEB SetDuration " + (NUDExposure.Value*(decimal)1000).ToString();
				cmd += "\r\n/NEB Capture 1\r\n";
				string tms = DocumentsUtils.getDocumentsDir() + "Default_000.fit";
				if(System.IO.File.Exists(tms))
					System.IO.File.Delete(tms);
				if(System.IO.File.Exists(DocumentsUtils.getDocumentsDir() + GetFitsFileName()))
					System.IO.File.Delete(DocumentsUtils.getDocumentsDir() + GetFitsFileName());
				MyUtils.MyClipboard.CopyToClipboard(cmd);
			}
		}

        #endregion

		/// <summary>
		/// Prefills "=" when the previous entry was "=". An empty or unparsable entry returns "",
		/// which callers treat as a cancel. "=" is accepted only when LastSpeed is nonzero; with
		/// LastSpeed zero, "=" fails to parse and also returns "". A number is returned as text and
		/// stored in both Speed and LastSpeed.
		/// </summary>
		string GetSpeedString()
		{
			string retstr, Disp;
			if(LastSpeedEquals)
				Disp = "=";
			else
				Disp = LastSpeed.ToString();
			string s = MyUtils.MyUtil.GetString(Disp,
				"Enter the Pan Speed in Deg's Per Second '=' for previous",mTak.AllRed);
			if(s == "")
				return s;
			if(s == "=" && LastSpeed != 0.0)
			{
				LastSpeedEquals = true;
				Speed = LastSpeed;
				retstr = "=";
			}
			else
			{
				LastSpeedEquals = false;
				try
				{
					Speed = System.Convert.ToDouble(s);
				}
				catch
				{
					return "";
				}
				retstr = Speed.ToString();
				LastSpeed = Speed;
			}
				
			return retstr;
		}
		double LastWait = 1.0;
		double LastSpeed = 0.0;
		bool LastSpeedEquals=false;
		double Speed=0.0;
		/// <summary>
		/// Target of the pan in progress, kept across the ticks it runs.
		/// </summary>
		double pra, pde;
		/// <summary>
		/// Motor targets in encoder ticks. Azimuth is relative to the encoder position when the pan
		/// began; altitude is absolute.
		/// </summary>
		double AzGoalTicks, AlGoalTicks;
		/// <summary>
		/// UsePrimAxis says which axis decides completion, and NegGoal says whether that axis moves
		/// toward smaller values.
		/// </summary>
		bool UsePrimAxis, NegGoal;
		/// <summary>
		/// False until a pan's motor targets are set. Pausing, Loop, Stop and Rewind clear it so
		/// the pan is recomputed from the current position.
		/// </summary>
		bool IsNotFirstPanLoop = false;
		/// <summary>
		/// On the first call, this computes per-axis targets and speeds, hands them to mTak and
		/// sets scScriptPanning. On later calls it checks only whether the deciding axis has passed
		/// its goal. When done, it advances LinePtr and releases control unless the next line is
		/// another pan.
		/// </summary>
		void PanTo(double ra,double de, double speed, bool Rel)
		{
			pra = ra;
			pde = de;

			if(!IsNotFirstPanLoop)
			{
				Ixrerel.Coordinates sm = new Ixrerel.Coordinates();
				Ixrerel.Coordinates to = new Ixrerel.Coordinates();

				sm.HrAz = ra;
				sm.DecAlt = de;
				to.HrAz = CurRa;
				to.DecAlt = CurDec;

				double Dist = mTak.Distance(to,sm);
				// Converts distance to degrees and divides by the speed in degrees per second to
				// get seconds, then scales that by one turn per 86400 s. For 10 degrees at 0.5
				// deg/s: 20 s, giving about 0.001454 rad, which is subtracted from the target RA.
				// A speed of 0 gives infinity, and the adjustment is 0.
				double NoDays = Dist * 57.29577951308 / speed;
				NoDays = (NoDays > 0 && !double.IsInfinity(NoDays)) ? NoDays / 60.0 / 60.0 / 24.0 * 6.28318530718 : 0;

				double cra = ra - NoDays;
				if( cra< 0)
					cra = cra + 6.28318530718;

				sm.HrAz = cra;

				Dist = mTak.Distance(to,sm);
				// From here NoDays holds the travel time in seconds to the adjusted target. It is
				// used below to set each axis's speed.
				NoDays = Dist * 57.29577951308 / speed;

				// With fewer than two calibration stars, a plain hour-angle and latitude
				// conversion is used. Otherwise the scope's own HrDec2AltAz is used.
				if (mTak.pxpW.PointXP.NumCalStars < 2)
				{
					// Can calc Az and Alt so must do Coord system conversations...


					mTak.RaDec2AltAz(mTak.GetHourAngle(CurRa,System.DateTime.Now.Ticks - mTak.ScopeTime.Ticks),CurDec,mTak.ScopeLatitude,to);
					mTak.RaDec2AltAz(mTak.GetHourAngle(cra,System.DateTime.Now.Ticks - mTak.ScopeTime.Ticks),de,mTak.ScopeLatitude,sm);

				}
				else
				{
					mTak.HrDec2AltAz(CurRa,CurDec,to,false);
					mTak.HrDec2AltAz(cra,de,sm,false);
				}

				double deltaHrAz = sm.HrAz - to.HrAz;
				double deltaDecAlt = sm.DecAlt - to.DecAlt;

				// The axis with the larger change decides completion. Its direction and target
				// coordinate are kept for the later checks.
				UsePrimAxis = (Math.Abs(deltaHrAz) >= Math.Abs(deltaDecAlt)) ? true : false;
				if(UsePrimAxis)
					NegGoal = (deltaHrAz < 0.0) ? true : false;
				else
					NegGoal = (deltaDecAlt < 0.0) ? true : false;

				if(UsePrimAxis)
					GoalCheck = sm.HrAz;
				else
					GoalCheck = sm.DecAlt;

				mTak.scScriptPanning = true;
				double s1;
				double s2;
				// Each axis gets its change in degrees divided by the travel seconds: 6 degrees
				// over 20 s gives 0.3 deg/s. This is converted to motor speed with that axis's
				// ticks per revolution. With no usable travel time, the requested speed is used.
				s1 = (NoDays > 0 && !double.IsInfinity(NoDays)) ? Math.Abs(deltaHrAz * 57.29577951308 / NoDays) : Math.Abs(speed);
				s2 =MyUtils.MyUtil.DegsPerSec2MotorSpeed(s1,mTak.AzMotorTicksPerRev);

				s1 = (NoDays > 0 && !double.IsInfinity(NoDays)) ? Math.Abs(deltaDecAlt * 57.29577951308 / NoDays) : Math.Abs(speed);
				double s3 = MyUtils.MyUtil.DegsPerSec2MotorSpeed(s1,mTak.AlMotorTicksPerRev);
				// When the next line, after trimming spaces, ';' and tabs, starts with "pan", each
				// axis target is pushed 1 degree past the goal so motion carries into the next
				// pan. Otherwise the push is 0.01 degree. Extended records which case applied.
				if(LinePtr < (TBScriptFile.Lines.Length -1))
				{
					string XTra = TBScriptFile.Lines[LinePtr + 1];
					string dek = " ;\t";
					char[] ch = dek.ToCharArray();
					XTra = XTra.Trim(ch);
					XTra = XTra.ToLower();
					if(XTra.StartsWith("pan"))
					{
						if(deltaHrAz < 0)
							deltaHrAz -= 0.01745329251994;
						else
							deltaHrAz += 0.01745329251994;
						if(deltaDecAlt < 0)
							deltaDecAlt -= 0.01745329251994;
						else
							deltaDecAlt += 0.01745329251994;
						Extended = true;
					}
					else
					{
						if(deltaHrAz < 0)
							deltaHrAz -= 0.0001745329251994;
						else
							deltaHrAz += 0.0001745329251994;
						if(deltaDecAlt < 0)
							deltaDecAlt -= 0.0001745329251994;
						else
							deltaDecAlt += 0.0001745329251994;
						Extended = false;
					}
				}
				else
					Extended = false;
				

				// The altitude goal is absolute: the current altitude plus the change, mirrored as
				// π minus altitude with the change negated when AltOpposite. With 1,000,000 ticks
				// per revolution, 0.5 rad gives about 79,577 ticks.
				double bobs = mTak.CurrentAl;
				if(mTak.AltOpposite)
				{
					bobs = 3.14159265359 - bobs;
					deltaDecAlt = (0.0 - deltaDecAlt);
				}
                double AbsCur = bobs + deltaDecAlt;
				deltaDecAlt = AbsCur / 6.28318530718 * mTak.AlMotorTicksPerRev;
                deltaHrAz = deltaHrAz / 6.28318530718 * mTak.AzMotorTicksPerRev;

				AzGoalTicks = mTak.scAzMotEncLoc + deltaHrAz;
				AlGoalTicks = deltaDecAlt;
		
				// Targets and speeds are passed to mTak through these fields and the MoveAzMot and
				// MoveAlMot flags.
				mTak.scMoveAzLocation = AzGoalTicks;
				mTak.scAzMotSpeed = s2;
				mTak.MoveAzMot = true;

				mTak.scMoveAlLocation  = deltaDecAlt;
				mTak.scAlMotSpeed = s3;
				mTak.MoveAlMot = true;
				IsNotFirstPanLoop = true;
			}
				// Must Be Second Pan or later
			else
			{
				// The pan is finished when the deciding axis has passed GoalCheck in its direction
				// of travel, or its encoder is within 100 ticks of the goal.
				double CurVal;
				bool PanFinished;
				// First slew finished
				if(UsePrimAxis)
				{
					CurVal = Math.Abs(mTak.CurrentAz - GoalCheck);
					if(NegGoal)
						PanFinished = mTak.CurrentAz < GoalCheck;
					else
						PanFinished = mTak.CurrentAz > GoalCheck;
					if(!PanFinished)
						if(Math.Abs(mTak.scAzMotEncLoc - AzGoalTicks) < 100.0)
							PanFinished = true;
				}
				else
				{
					CurVal = Math.Abs(mTak.CurrentAl - GoalCheck);
					if(NegGoal)
						PanFinished = mTak.CurrentAl < GoalCheck;
					else
						PanFinished = mTak.CurrentAl > GoalCheck;
					if(!PanFinished)
						if(Math.Abs(mTak.scAlMotEncLoc - AlGoalTicks) < 100.0)
							PanFinished = true;
				}

				if(PanFinished)
				{
					DoingPanRel = false;
					IsNotFirstPanLoop = false;
					if(LinePtr < NoOfCommands)
						LinePtr++;
					else
						Rewind();
					// After an extended pan, scScriptPanning stays set so the following Pan starts
					// while the motors are still moving.
					if(!Extended)
					{
						mTak.scScriptPanning = false;
						mTak.RADecSetpoint2Here();
					}
				}
			}
		}

        /// <summary>
        /// Stops motion without advancing. The interrupted slew or pan is reissued from the current
        /// position after unpausing, because SlewedToDest and IsNotFirstPanLoop are cleared.
        /// </summary>
        private void BTPause_Click(object sender, System.EventArgs e)
		{
			UnPauseIt = false;
			ScriptPaused = true;
			mTak.scScriptPanning = false;
			mTak.RADecSetpoint2Here();
			SlewedToDest=false;
			IsNotFirstPanLoop = false;

		}

		/// <summary>
		/// Also satisfies a Pause command that is waiting. Focus returns to the box.
		/// </summary>
		private void TBUnPause_Click(object sender, System.EventArgs e)
		{
			ScriptPaused = false;
			UnPauseIt = true;
			TBScriptFile.Focus();
		}

		bool Extended=false;
		double GoalCheck=0.0;
		private void BTPlay_Click(object sender, System.EventArgs e)
		{
			if(TBScriptFile.Lines.Length == 0)
			{
				MessageBox.Show("Script must contain at least one line");
				return;
			}
			if(WindowToLines() == true)
				FitsFileNumber = 0;
			else
				FitsFileNumber = -1;
			MyEnter = mTak.KEnter;
			TotalRelRa=TotalRelDe=0.0;
			ScriptPaused = false;
			BTPause.Text = "Pause";
			TotalRelRa=TotalRelDe=0.0;
			ScriptRunning = true;
			TBScriptFile.ReadOnly = true;
			TBScriptFile.Focus();
			LinePtr = 0;
			// NoOfCommands counts lines longer than 2 characters. The last line index the script
			// reaches is this count, at most the last line of the box, so blank lines in the
			// middle shift where it rewinds.
			NoOfCommands = Math.Min(HowManyCommands(), TBScriptFile.Lines.Length - 1);
		}
		int NoOfCommands = 0;

		/// <summary>
		/// Asks for a speed after the movement check. A cancel adds nothing; otherwise it appends
		/// "Pan &lt;RA&gt; &lt;Dec&gt; &lt;speed or =&gt;".
		/// </summary>
		private void BTAddPan_Click(object sender, System.EventArgs e)
		{
			if(!TelescopeMoved())
				return;
			
			string retstr = GetSpeedString();
			if(retstr == "")
				return;
			ClickedRA = CurRa;
			ClickedDec = CurDec;
			LastSpeed = Speed;
			
			AddLineToLines("Pan " + MyUtils.ToStrings.Rads2Time(CurRa) + " " 
				+ MyUtils.ToStrings.Rads2Degs(CurDec) + " " + retstr);
		}

		/// <summary>
		/// Sets the anchor at edit time too, and records the point that the next PanRel is measured
		/// from.
		/// </summary>
		private void BTAddAnchor_Click(object sender, System.EventArgs e)
		{
			UpdateAnchor();
			ClickedRA = CurRa;
			ClickedDec = CurDec;
			AddLineToLines("Anchor");
		}

		private void BTAddPause_Click(object sender, System.EventArgs e)
		{
			AddLineToLines("Pause");
		}

		private void BTAddLoop_Click(object sender, System.EventArgs e)
		{
			AddLineToLines("Loop");
		}

		/// <summary>
		/// Accepts 0 up to, but not including, 1000 seconds, rounded to two decimals. Other values
		/// are ignored silently.
		/// </summary>
		private void BTAddWait_Click(object sender, System.EventArgs e)
		{
			string retstr,res;
			retstr = LastWait.ToString();
			retstr = MyUtils.MyUtil.GetString(retstr,"Enter the Wait Time in Seconds...",mTak.AllRed);
			if(retstr == "")
				return;
			double xx;
			try
			{
				xx = System.Convert.ToDouble(retstr);
			}
			catch
			{
				return;
			}
			
			if(xx < 1000.0 && xx >= 0)
			{
				LastWait = xx;
				res = System.Math.Round(xx,2).ToString();
				AddLineToLines("Wait " + res);
			}
		}

		/// <summary>
		/// True when either axis differs from the last recorded point by more than thold, or the
		/// user confirms anyway.
		/// </summary>
		bool TelescopeMoved()
		{
			bool TelescopeMoved = false;
			if(System.Math.Abs(ClickedRA - CurRa) > thold)
				TelescopeMoved = true;
			if(System.Math.Abs(ClickedDec - CurDec) > thold)
				TelescopeMoved = true;
			if(TelescopeMoved == false)
			{
				if(MyUtils.MyUtil.YesNo("Scope Hasn't moved much, proceed with script command anyway?","Did you forget to move the telescope?",0,mTak.AllRed))
					TelescopeMoved = true;
			}
			return TelescopeMoved;
		}
		/// <summary>
		/// Records the change from the last recorded point, then makes the current position the new
		/// reference. Consecutive PanRel lines therefore chain, matching how the executor
		/// accumulates them on the anchor.
		/// </summary>
		private void BTAddPanRel_Click(object sender, System.EventArgs e)
		{
			string retstr = GetSpeedString();
			if(retstr == "")
				return;
			// A recorded point whose RA and Dec sum to zero counts as no point recorded yet.
			if(ClickedRA + ClickedDec == 0.0)
			{
				MessageBox.Show("You must click on Anchor before adding a Pan Relative command....","Need to Anchor the situation");
				return;
			}

			
			if(!TelescopeMoved())
				return;
			double deltaRa;
			double deltaDec;
			deltaRa = CurRa - ClickedRA;
			deltaDec = CurDec - ClickedDec;

			AddLineToLines("PanRel " + MyUtils.ToStrings.Rads2Time(deltaRa) + " " 
				+ MyUtils.ToStrings.Rads2Degs(deltaDec) + " " + retstr);

			ClickedRA = CurRa;
			ClickedDec = CurDec;
		}

		/// <summary>
		/// Fills the first entry shorter than three characters, so a blank line in the middle is
		/// reused instead of appending at the end. Returns that index, or 2048 when the buffer is
		/// full and nothing was written.
		/// </summary>
		int AddLineToLines(string NewLine)
		{
			if(!ScriptRunning) WindowToLines();		// keep what was typed in the box
			int i;
			for(i=0;i<2048;i++)
			{
				if(SLines[i].Length < 3)
				{
					break;
				}
			}
			if(i < 2048)
				SLines[i] = NewLine;
			LinesChanged = true;
			return i;
		}

		/// <summary>
		/// Stores the full path, and the executor reads everything after the first space.
		/// </summary>
		private void BTAddSound_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog OpenFD = new OpenFileDialog();
			OpenFD.InitialDirectory = MyUtils.CNST.HomeDir;
			OpenFD.Title = "Load a Wav File:";
			OpenFD.Filter = "Load Wav Files (*.wav)|*.wav";
			OpenFD.RestoreDirectory = true;
			if(OpenFD.ShowDialog(this) == DialogResult.OK)
			{
				AddLineToLines("Sound " + OpenFD.FileName);
			}
		}

		private void BTSlewToAnchor_Click(object sender, System.EventArgs e)
		{
			AddLineToLines("SlewToAnchor");
		}

		private void BTPanToAnchor_Click(object sender, System.EventArgs e)
		{
			string retstr = GetSpeedString();
			if(retstr == "")
				return;
			LastSpeed = Speed;
			AddLineToLines("PanToAnchor " + retstr);
		}

		/// <summary>
		/// Sets While to the line after the new While line. During playback, the While command
		/// overwrites it with its own index.
		/// </summary>
		private void BTAddWhile_Click(object sender, System.EventArgs e)
		{
			While = AddLineToLines("While") + 1;
		}

		private void BTPrompt_Click(object sender, System.EventArgs e)
		{
			// An empty entry adds nothing.
			string s = MyUtils.MyUtil.GetString("","Enter the Prompt you want displayed:",mTak.AllRed);
			if(s == "")
				return;
			AddLineToLines("Prompt " + s);
		}

		private void BTSetColors_Click(object sender, System.EventArgs e)
		{
			cs.Show();
		}

		/// <summary>
		/// Requires text on the clipboard and a confirmation, then performs the same reset as
		/// ClearScript. It puts the clipboard text into the box and copies it into SLines. The
		/// pending LinesChanged then redraws the box from those same lines.
		/// </summary>
		private void BTClearPaste_Click(object sender, System.EventArgs e)
		{
            IDataObject clip = Clipboard.GetDataObject();
			if(!clip.GetDataPresent(DataFormats.Text))
			{
				GetStringWind.GetStringWin gsw = new GetStringWind.GetStringWin("Clipboard is Empty or wrong format!",
					"Clipboard Problem...",mTak,true,mTak.AllRed);
				gsw.ShowDialog();
				return;
			}
			if(!MyUtils.MyUtil.YesNo("Do you really want to clear, then paste a new Script?","ScriptClearPaste",0,mTak.AllRed))
				return;
			mTak.scScriptPanning = false;
			IsNotFirstPanLoop = false;
			ScriptRunning = false;
			TBScriptFile.ReadOnly = false;
			if(NCam)
				MyUtils.MyClipboard.CopyToClipboard("/NEB Listen 0\r\n");
			LinePtr = 0;
			for(int i=0;i<2048;i++)
				SLines[i] = "";

			LinesChanged = true;

			TotalRelDe=TotalRelRa=0.0;
			mTak.RADecSetpoint2Here();
			TBScriptFile.Text = clip.GetData(DataFormats.Text).ToString();
			WindowToLines();
		}
		/// <summary>
		/// Process of the calibration-point program, watched by calPointsTimer until it exits.
		/// </summary>
		System.Diagnostics.Process calPointsProc = null;
        string cpzFileName = DocumentsUtils.getDocumentsDir() + "CymeRa.cpz";
        string scriptFileName = DocumentsUtils.getDocumentsDir() + "PointXPRun.Script";
		/// <summary>
		/// Numbering starts at 0 only when a camera is present and Save All Fits is checked. The
		/// projection token comes from AlignmentMode: 0 gives AltAz, 2 gives Gem, anything else
		/// gives Eq. The command line is, for example, "16,AltAz,45.5,&lt;docs&gt;CymeRa.hrz".
		/// RunProgram blocks until the point file is rewritten or the program exits. The script is
		/// then generated, and calPointsTimer keeps regenerating it while the program runs.
		/// </summary>
		private void BTMakePointXPScript_Click(object sender, System.EventArgs e)
		{
			string ProjectionType;

			if(mCamera != null || ACam || NCam || CCam)
				FitsFileNumber = 0;
			else
				FitsFileNumber = -1;
			if(CBSaveAllFits.Checked == false) FitsFileNumber = -1;

			string InitState = "";
			if(cfg.AlignmentMode == 0) // Alt-Az
				ProjectionType = ",AltAz" + InitState + ",";
			else if (cfg.AlignmentMode == 2) // GEM
				ProjectionType = ",Gem" + InitState + ",";
			else
				ProjectionType = ",Eq" + InitState + ",";
			string exeName = System.Reflection.Assembly.GetEntryAssembly().Location;
			string exeDir = System.IO.Path.GetDirectoryName(exeName);
			string prgPath = System.IO.Path.Combine(exeDir, "CalPointsXP.exe" );
            string hrzFilePath = DocumentsUtils.getDocumentsDir() + "CymeRa.hrz";
            // Writes a default horizon file when none exists, because the command line passes its
            // path.
            if (!File.Exists(hrzFilePath))
                DocumentsUtils.setHrzToDefault();
			string cmdLine = NUPCalPointsToDo.Value.ToString() + ProjectionType  + cfg.SiteLatitude.ToString() + "," + hrzFilePath;

			bool ok = RunProgram(prgPath, cmdLine, cpzFileName, false, out calPointsProc);

			if(!ok)
			{
				MessageBox.Show("Couldn't run "+prgPath + ".  Is it in the right folder?");
			}
			else
			{
				GeneratePointXPScript(cpzFileName, scriptFileName);
				calPointsTimer.Enabled = true;
			}
		}

		/// <summary>
		/// Starts with "Camera Bin" when a camera is present. Each non-blank line "a, b" of the
		/// point file, in radians, becomes SlewAltAz in degrees, then Pause or a settling Wait,
		/// then Expose, SaveImage, RunProgram and SyncToPlate on one numbered file. The result
		/// replaces the current script, and numbering is reset to 0 for Play. A bad number stops
		/// generation with a message.
		/// </summary>
		void GeneratePointXPScript( string cpzFileName, string scriptFileName )
		{
			StreamReader sr = null;
			StreamWriter sw = null;
			try
			{
				sr = new StreamReader(cpzFileName);
				sw = new StreamWriter(scriptFileName);
				string s = "";

				if(mCamera != null || ACam || NCam || CCam)
				{
					sw.WriteLine("Camera Bin " + NUDBinning.Value.ToString());
				}
				double p1, p2;

				while(true)
				{
					s = sr.ReadLine();
					if(s== null)
						break;
					if(s.Trim() == "") continue;
					// The first value is written first on the SlewAltAz line, which the executor
					// uses as the non-altitude axis.
					p2 = Get1stDoubleFromLine(s);
					p1 = Get2ndDoubleFromLine(s);
					if(p1 == BadDouble || p2 == BadDouble)
					{
						MessageBox.Show("Bad CymeRa.cpz file: bad numeric value on line: " + s);
						sr.Close();
						sw.Close();
						return;
					}
					sw.WriteLine("SlewAltAz " +MyUtils.ToStrings.Rads2Degs(p2) +" " + MyUtils.ToStrings.Rads2Degs(p1));
					if(checkBoxPauseAfterEachSlew.Checked)
					{
						sw.WriteLine("Pause");
					}
					else if(cfg.SlewSettlingTime > 0.0)
					{
						sw.WriteLine("Wait " + cfg.SlewSettlingTime); 
					}
					if(mCamera != null || ACam || NCam || CCam)
					{
						// Incremented before the lines for this point are written, so the first
						// point uses _001 and all four lines of a point share one number.
						if(CBSaveAllFits.Checked)
							FitsFileNumber++;
						sw.WriteLine("Camera Expose " + NUDExposure.Value.ToString());

						sw.WriteLine("Camera SaveImage " + DocumentsUtils.getDocumentsDir() + GetFitsFileName());
					}
					else
					{
						MessageBox.Show("can't get out");
						sw.WriteLine("Pause Wait for Default.Fit");
					}
					sw.WriteLine("RunProgram PlateSolveXP.exe " + DocumentsUtils.getDocumentsDir() + GetFitsFileName());
					sw.WriteLine("SyncToPlate  " + DocumentsUtils.getDocumentsDir() + GetFitsFileName());
				}
				sr.Close();
				sw.Close();
				ClearScript();
				LoadScript(DocumentsUtils.getDocumentsDir() + "PointXPRun.Script");
				if(mCamera != null || ACam || NCam || CCam)
					FitsFileNumber = 0;
				else
					FitsFileNumber = -1;
				if(CBSaveAllFits.Checked == false) FitsFileNumber = -1;
			}
			catch(Exception ex)
			{
				if(sr != null)
					sr.Close();
				MessageBox.Show("Couldn't read the CalPointsXP file: " + ex.Message);
			}

		}

		/// <summary>
		/// Sentinel returned by the two parsers below when a value cannot be read.
		/// </summary>
		const double BadDouble = -999999.99;
		/// <summary>
		/// Parses the text before the first comma: "1.2, 0.7" gives 1.2. A line with no comma makes
		/// Substring throw and returns BadDouble.
		/// </summary>
		double Get1stDoubleFromLine(string s)
		{
			double retvalue = BadDouble;
			try
			{
				int c = s.IndexOf(",");
				string s2 = s.Substring(0, c);
				s2 = s2.Trim();
				retvalue = System.Convert.ToDouble(s2);
			}
			catch
			{
				return BadDouble;
			}
			return retvalue;
		}

		/// <summary>
		/// Parses the text after the first comma: "1.2, 0.7" gives 0.7. With no comma, IndexOf
		/// returns -1 and the whole line is parsed.
		/// </summary>
		double Get2ndDoubleFromLine(string s)
		{
			double retvalue = BadDouble;
			try
			{
				int c = s.IndexOf(",");
				string s2 = s.Substring(c + 1);
				s2 = s2.Trim();
				retvalue = System.Convert.ToDouble(s2);
			}
			catch
			{
				return BadDouble;
			}
			return retvalue;
		}

        /// <summary>
        /// Set when the ACam save times out. PhotoTimer then abandons the photo-init instead of
        /// solving.
        /// </summary>
        bool BadCapture = false;
        /// <summary>
        /// Steps through the photo-init every 250 ms. State 1 sets binning and falls into state 2
        /// on the same tick. State 2 exposes. State 3 waits for exposure + 2 s. State 4 saves,
        /// retrying while DoSaveImage returns false. State 5 polls the solver and, on success above
        /// the altitude limit, initializes through infm.DoInit. A running script or any exception
        /// resets the state to 0.
        /// </summary>
        private void PhotoTimer_Tick(object sender, System.EventArgs e)
		{
            if (PhotoInitState == 0)
                return;
            if (InPhotoTimer)
                return;
            InPhotoTimer = true;
            bool BadCap = false;
            try
            {
                if (ScriptRunning == true)
                {
                    PhotoInitState = 0;
                    InPhotoTimer = false;
                    return;
                }
                if (PhotoInitState == 1)
                {
                    PhotoInitState = 2;
                    try
                    {
                        // Set Binning
                        if (mCamera != null)
                        {
                            mCamera.BinX = (short)NUDBinning.Value;
                            mCamera.BinY = (short)NUDBinning.Value;
                        }
                        else if (ACam)
                        {
                            if (AArtDll.IsAArtRunning() == false)
                            {
                                MessageBox.Show("AstroArt must be running!!!", "Woops....");
                                PhotoInitState = 0;
                                InPhotoTimer = false;
                                return;
                            }
                            string cmd = "Camera.Binning(" + NUDBinning.Value.ToString() + ")\r\n";
                            AArtDll.AstroartRemote(10, cmd);
                        }
                        else if (NCam)
                        {
                            int inte = (int)NUDBinning.Value;
                            if (inte == 1) inte = 0;
                            string cmd = "/NEB SetBinning " + inte.ToString() + "\r\n";
                            MyUtils.MyClipboard.CopyToClipboard(cmd);
                        }
                        System.Threading.Thread.Sleep(400);
                    }
                    catch (Exception ex2)
                    {
                        // The state is already 2, so the next tick exposes at whatever binning the
                        // camera has.
                        MessageBox.Show("Couldn't change Binning! We'll try to expose at default binning..." + ex2.ToString());
                        InPhotoTimer = false;
                        return;
                    }
                }
                if (PhotoInitState == 2)
                {
                    // Do Exposure
                    DoExposure();
                    PhotoInitState = 3;
                    InPhotoTimer = false;
                    return;
                }
                if (PhotoInitState == 3)
                {
                    // Do Exposure Check Times, then do a save later
                    long ticsel = DateTime.Now.Ticks - CaptureStartTime.Ticks;
                    // With a 3 s exposure, saving starts 5 s after CaptureStartTime.
                    if ((decimal)ticsel > NUDExposure.Value * (decimal)10000000 + (decimal)20000000)
                    {
                        PhotoInitState = 4;
                    }
                    InPhotoTimer = false;
                    return;
                }
                if (PhotoInitState == 4)
                {
                    // Try to Save The Image
                    BadCap = DoSaveImage(DocumentsUtils.getDocumentsDir() + FitsFileNameStr);
                    // True means the save step is over. A timed-out capture ends the init;
                    // otherwise the next state is solving.
                    if (BadCap == true)
                    {
                        if (BadCapture == true)
                            PhotoInitState = 0;
                        else
                            PhotoInitState = 5;

                        InPhotoTimer = false;

                        return;
                    }
                }
                else if (PhotoInitState == 5)
                {
                    int ps = DoPlateSolve(DocumentsUtils.getDocumentsDir() + FitsFileNameStr);
                    if (ps == 1)
                    {
                        PhotoInitState = 0;
                        bool gotResult = GetRADecFromPlateSolve(DocumentsUtils.getDocumentsDir() + FitsFileNameStr);
                        Ixrerel.StarReading sr = new Ixrerel.StarReading();
                        sr.Ra = FitsPSRA;
                        sr.Dec = FitsPSDec;
                        Ixrerel.Coordinates hzp = new Ixrerel.Coordinates();
                        mTak.RaDec2AltAz(mTak.GetHourAngle(sr.Ra, DateTime.Now.Ticks - mTak.ScopeTime.Ticks),
                            sr.Dec, cfg.SiteLatitude * 0.01745329251994, hzp);
                        // The state is already 0, so a low or failed solve ends the init without
                        // syncing.
                        if (hzp.DecAlt < cfg.AltitudeLowLimit * 0.01745329251994 || !gotResult)
                            {
                                InPhotoTimer = false;
                                return;
                            }
                        mTak.Wait4NextComm();
                        mTak.RealRADecGoal.HrAz = sr.Ra;
                        mTak.RealRADecGoal.DecAlt = sr.Dec;
                        if (mTak.pxpW.PointXP.NumCalStars == 0)
                            mTak.OffsetInit(sr, mTak.AltOpposite);
                        infm.DoInit(sr.Ra, sr.Dec, 0, mTak, cfg);
                        InPhotoTimer = false;
                        return;
                    }
                    else if (ps == -1)
                    {
                        PhotoInitState = 0;
                        InPhotoTimer = false;
                        return;
                    }
                    InPhotoTimer = false;
                    return;

                }
            }
            catch
            {
                InPhotoTimer = false;
                PhotoInitState = 0;
                return;
            }
            InPhotoTimer = false;
		}

		/// <summary>
		/// Ignored while an init is already in progress. Numbering is turned off so the image is
		/// saved under FitsFileNameStr, the name the solve steps read.
		/// </summary>
		private void BTPhotoInit_Click(object sender, System.EventArgs e)
		{
            if (ScriptRunning)
            {
                PhotoInitState = 0;
            }
            else
            {
                if (PhotoInitState != 0) return;
                BadCapture = false;
                PhotoInitState = 1;
                FitsFileNumber = -1;
            }
		}

        #region Asynch methods
        /// <summary>
        /// 0 means idle. Values 1 to 5 are the photo-init steps run by PhotoTimer_Tick.
        /// </summary>
        private int PhotoInitState = 0;
        bool InPhotoTimer = false;
        /// <summary>
        /// A Forms timer, so the script executor runs on the UI thread. Its blocking waits
        /// therefore also hold up the window.
        /// </summary>
        private void ATimer2_Tick(object sender, System.EventArgs e)
        {
            this.OnTimedEvent(sender, null);
        }
        /// <summary>
        /// Every 500 ms while the calibration program runs, the script is regenerated whenever the
        /// point file's write time moves past the last one seen. The timer turns itself off when
        /// the process is gone. Errors are ignored and retried on the next tick.
        /// </summary>
        private void calPointsTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                if ((calPointsProc == null) || (calPointsProc.HasExited))
                {
                    calPointsTimer.Enabled = false;
                    return;
                }
                else if (System.IO.File.Exists(cpzFileName))
                {
                    System.DateTime timeOfWrite = System.IO.File.GetLastWriteTime(cpzFileName);
                    if (timeOfWrite > lastCalPointWriteTime)
                    {
                        System.Threading.Thread.Sleep(100);
                        GeneratePointXPScript(cpzFileName, scriptFileName);
                        lastCalPointWriteTime = timeOfWrite;
                    }
                }
            }
            catch
            {
            }

        }
        #endregion

        /// <summary>
        /// Starts at MinValue, so the first timer tick after the button regenerates once more even
        /// though the click has already generated the script.
        /// </summary>
        private DateTime lastCalPointWriteTime = DateTime.MinValue;
    }
}
