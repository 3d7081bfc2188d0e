/*
 * A Windows Forms window that holds a script text box, autofocus controls and plate-solve
 * controls, and connects them to a telescope controller, a focuser and one camera client. The
 * constructor reads camera-kind flags from configuration bit fields. It then creates the two rich
 * text boxes, runs InitializeComponent, applies colors, opens an astrometry or PlateSolve3 window,
 * reads saved autofocus and point settings, and creates the camera client the flags select. A
 * script file passed to the constructor is loaded part way through and started only at the very
 * end. Camera status text goes through the static AddLineToCameraInfo into a 50-line rolling
 * buffer and sets CamInfoChanged.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using MyUtils;
using Cymera;
using TelControlns;
using TalviNia;
using System.Linq;
using System.Drawing.Text;
using System.Diagnostics;

namespace ScriptNS
{
    public partial class Script : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button BTMakePointXPScript;
        private System.Windows.Forms.NumericUpDown NUPCalPointsToDo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown NUDExposure;
        private System.Windows.Forms.NumericUpDown NUDBinning;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Camera-kind flags, each set in the constructor from one bit of cfg.Option2Bits or
        /// cfg.Option3Bits. If any of them, or SGPCam, is set, VisualScript becomes false.
        /// </summary>
        bool MCam = false;
        bool ACam = false;
        bool NCam = false;
        bool FileCam = false;
        bool httpCam = false;
        bool DSSCam = false;
        bool IPCam = false;
        bool SGPCam = false;
        private Button BTPhotoInit;
        private RTBPlus TBScriptFile;
        private CheckBox CBAnyInit;
        private System.Windows.Forms.Timer PhotoTimer;
        private CheckBox CBSaveAllFits;
        private System.Windows.Forms.Timer aTimer;
        private Label LBAutoFocusStatus;
        private Button BTGoAutoFocus;
        private Label label4;
        private NumericUpDown NUDHowManyExposures;
        private System.Windows.Forms.Timer TimerAutoFocus;
        private TextBox TBFocusStepSize;
        private Label LBStepSize;
        private Button BTTestImage;
        private Button BTPlayCursor;
        private TabControl TabScript;
        private TabPage ScriptControl;
        private TabPage PlateSolveStuff;
        private TabPage AutoFocusControl;
        private Label label5;
        private NumericUpDown NUDSettlingDelay;
        private Label label6;
        private NumericUpDown NUDFocusExposure;
        private Label label7;
        private NumericUpDown NUDFocusBinning;
        private Button BTStopAutoFocus;
        private Button BTSaveFocusSettings;
        private Button BTSavePXPSettings;
        private Button BTAddPanToAltAz;
        private Button BTAddSlewToAltAz;
        private TextBox Trbl2;
        private Button BTPlay2;
        private Button BTPlayCursor2;
        private Button BTPause2;
        private Button BTStop2;
        private Button BTUnPause2;
        private TextBox TBCountDown2;
        private Button BTMoveFocuserTo;
        private TextBox TBFocusMoveTo;
        private Label LBFocuserStatus;
        private Button BTBringBackPS3;
        private TextBox TBHeightY;
        private Label label11;
        private TextBox TBWidthX;
        private Label label10;
        private TextBox TBOffsetY;
        private Label label9;
        private TextBox TBOffsetX;
        private Label LBXOffset;
        private CheckBox CBUseSubFrame;
        private CheckBox CBWaitForRotator;
        private Button BTReadLog;
        private Button BTConnectFocuser;
        private Label LBFocuserName;
        /// <summary>
        /// Starts false and is not changed by any code in this class.
        /// </summary>
        bool RotatorIsMov = false;
        private Button BTSaveAsAutoLoad;
        private Label LBHttpCamStat;
        private Button BTCancelWait;
        private Label LBTestA;
        private CheckBox CBUseJPG;
        private TextBox TBCameraInfo;
        /// <summary>
        /// This default is always overwritten in the constructor, so it stays true only when no
        /// camera-kind flag is set.
        /// </summary>
        bool VisualScript = true;
        /// <summary>
        /// Starting width and height of TBScriptFile, applied before InitializeComponent runs.
        /// </summary>
        const int rtbwidth = 245;
        const int rtbheight = 289;
        const int TBCamInfoHeight = 32;
        Process prc1 = null;
        bool SGPCamConnected = false;

        #region Static ConsoleWriteLine stuff
        /// <summary>
        /// Static, so any code can call it without a form instance. It writes nothing unless the
        /// static ConsoleDebugMode flag is set.
        /// </summary>
        static internal void ConsoleWriteLine(string cwls)
        {
            if (!ConsoleDebugMode)
                return;
            System.Console.WriteLine(cwls);
        }
        #endregion

        #region ColorsGuff
        System.Drawing.Color FGTextColor;
        System.Drawing.Color BGTextColor;
        System.Drawing.Color FGTextBoxColor;
        System.Drawing.Color BGTextBoxColor;
        System.Drawing.Color FGButtColor;
        System.Drawing.Color BGButtColor;
        System.Drawing.Color FGWinColor;
        System.Drawing.Color BGWinColor;
        System.Drawing.Color FGGroupBoxColor;
        System.Drawing.Color BGGroupBoxColor;
        System.Drawing.Color FGCheckBoxColor;
        System.Drawing.Color BGCheckBoxColor;

        private System.Windows.Forms.Button BTSetColors;
        #endregion

        private System.Windows.Forms.Button BTClearPaste;
        bool MyAllRed = false;

        internal bool ScriptRunning = false;
        int LinePtr;
        TelControlns.TelControl mTelCon;
        private Button BTHelp;
        private Button BTPlay;
        private Button BTPause;
        private TextBox TBCountDown;
        private TextBox Trbl;
        private Button BTAddSlew;

        private Button BTAddPan;

        private Button BTAddPanRel;
        private Button BTAddAnchor;

        private Button BTAddPause;

        private Button BTAddWait;

        private Button BTAddLoop;

        private Button BTAddSound;

        private Button BTSaveScript;
        private Button BTLoadScript;
        private Button BTStop;
        private Button TBUnPause;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private Button BTPanToAnchor;
        private Button BTSlewToAnchor;
        private Button BTAddWhile;
        private Button BTPrompt;
        private Button BTClearScript;
        private string PlateSolveFileNamePath = MyUtils.CNST.ProgramPath + @"PlateSolve2.exe";
        /// <summary>
        /// The constructor deletes this file each time a Script window is built, so it only holds
        /// entries from the current window.
        /// </summary>
        private string ScriptLogFileNamePath = MyUtils.CNST.DataPath + @"ScriptLog.txt";
        long WaitStartTime = 0;
        bool Pause = false;
        ConfigCntrl.Config cfg = null;
        double AnchorRa = 0.0;
        double TotalRelRa = 0.0;
        double AnchorDe = 0.0;
        double TotalRelDe = 0.0;
        bool DoingPanRel = false;
        int While;
        bool UnPauseIt = false;
        /// <summary>
        /// Holds the camera passed to the constructor only when MCam is set and that camera is not
        /// null; otherwise it stays null.
        /// </summary>
        MaximCamNS.MaximCam mCamera = null;
        /// <summary>
        /// Created in the constructor only when IPCam is set.
        /// </summary>
        IPCameraClientNS.IPCameraClient IPCamera = null;
        SGPClientCameraNS.SGPClientCamera SGPCamera = null;
        MyUtils.RTBPlus RTBFocusLog = null;
        CymeRa.InitForm infm = null;
        bool DidInitMessage = false;
        double CurDec = 0.0;
        double CurRa = 0.0;
        bool InTimer = false;
        int ddctr = 0;
        int LastLinePtr = 0;
        int SlewedToDest = 0;
        string FitsFileNameStr = "DefaultPS.fit";
        /// <summary>
        /// A value of -1, or any value up to 0, means no numeric suffix. GetFitsFileName resets it
        /// to -1 whenever CBSaveAllFits is unchecked.
        /// </summary>
        int FitsFileNumber = -1;
        string rung;
        bool insound = false;
        bool inprompt = false;
        double FitsPSRA = 0;
        double FitsPSDec = 0;
        /// <summary>
        /// Cleared in the constructor only on Linux, and only when the Option3Bits flag that also
        /// selects the Astrometry window is set.
        /// </summary>
        bool ForcePlateSolve3 = true;
        internal bool WindowOn = false;
        DateTime CaptureStartTime;
        bool ScriptPaused = false;

        bool MyEnter = false;
        double pra = 0;
        double pde = 0;
        double AzGoalTicks = 0;
        double AlGoalTicks = 0;
        bool UsePrimAxis;
        bool NegGoal = false;
        bool IsNotFirstPanLoop = false;
        bool Extended;
        double GoalCheck = 0;
        int NoOfCommands;
        internal string FileNameToRun = "";
        internal bool LoadAndRunFile = false;
        int NoOfRetries = 0;
        // Autoload Stuff
        const int PastOrLoadStart = 10;
        double ClickedRA = 0;
        double ClickedDec = 0;
        double LastWait = 0.0;
        bool LastSpeedEquals = false;
        double Speed = 0;
        int PhotoInitState = 0;
        bool InPhotoTimer = false;
        bool TestImage = false;
        // for IPCam
        float SubFrameOffsetX = 0;
        float SubFrameOffsetY = 0;
        float SubFrameWidthX = 0;
        float SubFrameHeightY = 0;
        int UseSubFrame = 0;
        int WaitForRotator = 0;

        /// <summary>
        /// Set by ConnectTCPFocuser. It is set to null there when the configured port is 0 or less.
        /// </summary>
        CymeRaTCPFocuser TCPFocuser = null;

        // For Playback from inside an application
        bool TextWinChanged = false;
        int PastedOrLoaded = 0;
        double LastSpeed = 0.1;
        /// <summary>
        /// Created in the constructor only when httpCam or DSSCam is set; both kinds share this
        /// client.
        /// </summary>
        ClientCamera httpCamera = null;
        bool BadCapture = false;

        string DoExposureTempString = "";
        int GRACnt = 0;
        double LocationAdderForCrossingRa = 0;
        double LocationAdderForCrossingDec = 0;
        int pnLpCtr = 0;
        bool LinesChanged = false;
        bool PhotoInitDontInit = false;
        int PhotoTimerCnt = 0;
        int FocusExposureCnt = 5;
        int FocusStartCnt = 5;
        double FocusExposureLen = 3;
        int FocusExposureBin = 1;
        int AutoFocusExposureState = 0;
        bool FocuserIsInTempCompOnStart = false;
        bool TempCompAvailable = false;
        bool inAutoFocusTimer = false;
        double FocuserStepSize = 100;
        double FocuserDesiredPosition = -0.2;
        int AFTTick = 0;
        double FocuserStartPosition = 0;
        uint focuserStopped = 0;
        bool CanReadFocuserTemp = true;
        string FocuserName = "NoFocuser";
        bool DidFocus = false;
        double RMSDiameterBestFocus = 0;
        double ToleranceBestFocus = 0;
        string FocusFileName = "";
        string FocusResultFile = "";
        int MouseLineNumber = 0;
        int FocusLogMouseLineNumber = 0;
        string FocusLogFileName = MyUtils.CNST.DataPath + @"FocusLog.txt";
        string WindowLocationData = MyUtils.CNST.DataPath + @"WindowDataScript.txt";
        int WindowChanged = 0;
        ArrayList focuserSupportedActions = null;
        bool CymeRaTCPFocuserConnected = false;
        bool CancelWait = false;

        /// <summary>
        /// A positive FitsFileNumber is zero-padded to at least three digits and placed before
        /// every "." in the base name. For example, 7 with "DefaultPS.fit" gives
        /// "DefaultPS_007.fit", and 1234 gives "DefaultPS_1234.fit". With CBSaveAllFits unchecked
        /// the number is forced to -1, so every capture reuses the same base name.
        /// </summary>
        private string GetFitsFileName(int DoSecNum = 0)
        {
            if (!CBSaveAllFits.Checked)
                FitsFileNumber = -1;
            if (FitsFileNumber > 0)
            {
                string NumStr = FitsFileNumber.ToString();
                // Pads on the left, so 7 becomes "007" and 42 becomes "042", while numbers of
                // three or more digits are left unchanged.
                while (NumStr.Length < 3)
                    NumStr = "0" + NumStr;
                return FitsFileNameStr.Replace(".", "_" + NumStr + ".");
            }
            else
                return FitsFileNameStr;
        }

        /// <summary>
        /// Returns true only when the port is positive and the CymeRaTCPFocuser constructor does
        /// not throw. If it throws, TCPFocuser keeps whatever value it had before and the method
        /// returns false.
        /// </summary>
        private bool ConnectTCPFocuser()
        {
            try
            {
                // A port of 0 or less means no TCP focuser is configured. In that case the field
                // is cleared so later checks see no focuser.
                if (cfg.FocuserTCP_Port > 0)
                {
                    TCPFocuser = new CymeRaTCPFocuser(cfg.FocuserTCP_IP, cfg.FocuserTCP_Port);
                    ConsoleWriteLine("Focuser connected. IP="+cfg.FocuserTCP_IP + "  Port=" + cfg.FocuserTCP_Port.ToString());
                    return true;
                }
                else
                    TCPFocuser = null;
                ConsoleWriteLine("focuser not connected. Port is < 1..");
            }
            catch (Exception ex)
            {
                ConsoleWriteLine("Couldn't Connect to CymeRa TCP Focuser! Exc=" + ex.Message);
            }
            return false;
        }
        internal MyUtils.AllRedStuff AllRedC = new MyUtils.AllRedStuff();

        string[] SLines = new string[2048];
        double thold = 0.0001502922411439278; // microns ((.00000008531465)-(.000091*.000091))
        int ScriptBin = 1;
        int FocusBin = 1;
        /// <summary>
        /// The constructor creates at most one of PS3 and astrometry. It checks the astrometry flag
        /// first, so if both configuration bits are set only the Astrometry window opens.
        /// </summary>
        internal Cymera.PlateSolve3 PS3 = null;
        internal Cymera.Astrometry astrometry = null;
        double MyFocuserEngUnits = 1.0;	// 1=Microns 25.4=Thou 25400=Inches
        Cymera.ColorSelection cs = null;
        int UsingInitPanelStatus = 0;
        int tcntr = 0;
        int TBCameraLen = 0;
        int PlateSolveState = 0;

        internal Script(TelControlns.TelControl TelCon, ConfigCntrl.Config c, MaximCamNS.MaximCam Camera, 
                         CymeRa.InitForm InFm, string FileToRun="")
        {
            // A missing file, including the default empty name, leaves FileNameToRun empty. The
            // Length > 5 checks later in the constructor then skip both loading and playing.
            if (System.IO.File.Exists(FileToRun))
            {
                FileNameToRun = FileToRun;
            }
            else
            {
                FileNameToRun = ""; // should statup the app as usual
            }
            // When this Option3Bits flag is set, it is cleared and Option2Bits flag 256 is set in
            // its place. The FileCam test below then sees it. Because cfg is the shared
            // configuration object, the change also applies outside this window.
            if ((c.Option3Bits & 134217728) > 0)
            {
                c.Option3Bits &= ~134217728;
                c.Option2Bits |= 256;
            }
            SGPCam = (c.Option3Bits & 134217728) != 0;
            MCam = (c.Option2Bits & 32) != 0;
            ACam = (c.Option2Bits & 64) != 0;
            NCam = (c.Option2Bits & 128) != 0;
            // NCam is set by either of two flags: Option2Bits 128 or Option3Bits 1.
            if(!NCam)
                NCam = (c.Option3Bits & 1) != 0;
            FileCam = (c.Option2Bits & 256) != 0;
            httpCam = (c.Option3Bits & 16777216) != 0;
            DSSCam = (c.Option3Bits & 8388608) != 0;
            IPCam = (c.Option3Bits & 524288) != 0;
            infm = InFm;
            // The negation covers the whole conjunction, so this is true as soon as any one
            // camera-kind flag is set. VisualScript stays true only when none of DSSCam, httpCam,
            // MCam, ACam, NCam, FileCam, IPCam or SGPCam is set.
            if (!(!DSSCam && !httpCam && !MCam && !ACam && !NCam && !FileCam && !IPCam) || SGPCam)
                VisualScript = false;
            else
                VisualScript = true;
            if (MCam && Camera != null)
                mCamera = Camera;
            else
                mCamera = null;
            cfg = c;
            if (SGPCam)
            {
                // Scans every running process for one whose name contains both "Sequence" and
                // "Generator". The SGP camera client is connected only if such a process is found;
                // otherwise the user is told to restart the script window.
                bool gotit=false;
                string pn="";
                Process[] procs = Process.GetProcesses();
                foreach (Process p in procs)
                {
                    if (p.ProcessName.Contains("Sequence") && p.ProcessName.Contains("Generator"))
                    {
                        pn = p.ProcessName;
                        gotit = true;
                        break;
                    }
                }
                if (!gotit)
                {
                    MyUtils.MyUtil.MessageBoxShow("Couldn't find SequenceGenerator running. ", "Exit Script and restart after running SGPPro", 8);
                }
                else
                {
                    ConnectToSGPCam();
                }
            }
            // Both rich text boxes are built here before InitializeComponent. TBScriptFile goes
            // straight onto the form, and RTBFocusLog is attached to the AutoFocusControl tab page
            // further down.
            TBScriptFile = new MyUtils.RTBPlus();
            RTBFocusLog = new MyUtils.RTBPlus();
            // 
            // TBScriptFile
            // 
            TBScriptFile.Name = "TBScriptFile";
            TBScriptFile.Size = new System.Drawing.Size(rtbwidth, rtbheight);
            TBScriptFile.TabIndex = 96;
            TBScriptFile.Text = "richTextBox1";
            TBScriptFile.WordWrap = false;
            TBScriptFile.TextChanged += new System.EventHandler(this.TBScriptFile_TextChanged);
            TBScriptFile.MouseUp += new MouseEventHandler(TBScriptFile_MouseUp);
            this.Controls.Add(TBScriptFile);
            //
            // RTBFocusLog
            //
            RTBFocusLog.Name = "RTBFocusLog";
            RTBFocusLog.Size = new System.Drawing.Size(230, 230);
            RTBFocusLog.TabIndex = 96;
            RTBFocusLog.Text = "richTextBox1";
            RTBFocusLog.WordWrap = false;
            RTBFocusLog.TextChanged += new System.EventHandler(this.RTBFocusLog_TextChanged);
            RTBFocusLog.MouseUp += new MouseEventHandler(RTBFocusLog_MouseUp);
            RTBFocusLog.Location = new System.Drawing.Point(260, 2);
            InitializeComponent();
            // Mono leaves the text off a button lower than its font's line box (these are 20 px).
            foreach (Control b in TabScript.Controls.Cast<Control>().SelectMany(t => t.Controls.Cast<Control>()))
                if (MyUtils.MyUtil.IsLinux && b is Button && b.Height < 22) b.Font = new Font(b.Font.FontFamily, 6.25f);
            // CamInfoLinesPtr is static, so every new Script window restarts the shared
            // camera-info buffer at slot 0. The loop below then fills all 50 slots with a single
            // space.
            CamInfoLinesPtr = 0;
            AutoFocusControl.Controls.Add(RTBFocusLog);
            // Places the script box to the right of the tab control, using PastOrLoadStart as a
            // 10-pixel gap. For example, a TabScript at x=5 with width 300 puts the box at x=315.
            int newx = TabScript.Location.X + TabScript.Width + PastOrLoadStart;
            TBScriptFile.Location = new System.Drawing.Point(newx, 2);
            WindowOn = true;
            LinePtr = 0;
            mTelCon = TelCon;
            if ((MyUtils.MyUtil.IsLinux))
            {
                if ((cfg.Option3Bits & 33554432) > 0)
                {
                    ForcePlateSolve3 = false;
                }
            }
            try
            {
                // Enabling the link can throw. Catching it here lets the rest of the window still
                // be built, with only a message box shown.
                if (mCamera != null)
                    mCamera.LinkEnabled = true;
            }
            catch (System.Exception exception)
            {
                MyUtils.MyUtil.MessageBoxShow("Camera Exception = " + exception.ToString(), "", 8);
            }
            for(int i=0; i < CameraInfoLen; i++)
            {
                CameraInfo[i]=" ";
            }
            TBCameraInfo.Text = "";
            ClearScript();
            // A script that exists is loaded into the text box here but is not started until the
            // last line of the constructor. By then the colors, the focuser state and the http and
            // IP camera clients below have all been set up.
            if (FileNameToRun.Length > 5)
            {
                LoadScript(FileNameToRun);
            }
            else
                LoadJunk();
            // AllRedStuff
            cs = new Cymera.ColorSelection("Script");
            SetupAllRed();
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
            SetupAllRed();
            // When the telescope controller is in all-red mode, the controls registered by
            // SetupAllRed are switched to red.
            if(TelCon.AllRed)
            {
                AllRedC.MakeAllRed();
            }
            // && binds more tightly than ||. The focus buttons are enabled either when ASCOM is
            // installed and an ASCOM focuser exists, or whenever a TCP focuser port is configured.
            if (!TelControlns.TelControl.ASCOMNotInstalled && TelCon.AFocuser != null || (cfg.FocuserTCP_Port > 0))
            {
                BTGoAutoFocus.Enabled = BTStopAutoFocus.Enabled = BTMoveFocuserTo.Enabled = true;
            }
            else
            {
                BTGoAutoFocus.Enabled = BTStopAutoFocus.Enabled = BTMoveFocuserTo.Enabled = false;
            }
            SizeRichBox();
            MyFocuserEngUnits = 1;
            if (MyFocuserEngUnits == 25.4)
            {
                TBFocusStepSize.Text = "0.1";
                LBStepSize.Text = "StepSize mm";
            }
            else if (MyFocuserEngUnits == 25400)
            {
                TBFocusStepSize.Text = "0.02";
                LBStepSize.Text = "StepSize Inches";
            }
            else
            {
                // The default of 100 microns matches the initial value of FocuserStepSize.
                TBFocusStepSize.Text = "100";
                LBStepSize.Text = "StepSize Microns";
            }
            // The Option3Bits flag 33554432 opens the Astrometry window. Otherwise flag 128 opens
            // PlateSolve3. With neither flag set, both PS3 and astrometry stay null.
            if ((cfg.Option3Bits & 33554432) > 0)
            {
                astrometry = new Astrometry(TelCon, cfg, infm);
                astrometry.Show();
                BTBringBackPS3.Visible = false;
            }
            else if ((cfg.Option3Bits & 128) > 0)
            {
                PS3 = new Cymera.PlateSolve3(TelCon, cfg, infm, 3);
                PS3.Show();
                BTBringBackPS3.Visible = false;
            }
            ReadAutoFocusConfig();
            ReadPointXPScriptSettings();
            LoadFocusLog();
            // Shows the current focuser position, rounded to four decimal places, as the starting
            // value for a move.
            TBFocusMoveTo.Text = (Math.Round(GetFocuserPosition(), 4)).ToString();
            BTBringBackPS3.Visible = false;
            // The rotator is connected only when not running on Linux.
            if (!MyUtils.MyUtil.IsLinux)
                TelCon.ConnectTheRotator(cfg.AscomRotator);
            // The sub-frame fields and their labels are usable only when MCam, SGPCam or IPCam is
            // set. For every other camera kind they stay disabled.
            TBOffsetX.Enabled = 
            TBWidthX.Enabled =
            TBOffsetY.Enabled =
            TBHeightY.Enabled =
            CBUseSubFrame.Enabled = MCam || SGPCam || IPCam;
            LBXOffset.Enabled = 
            label10.Enabled = 
            label11.Enabled = 
            label9.Enabled = MCam || SGPCam || IPCam;
            BTReadLog.Enabled = false;
            if (cfg.FocuserTCP_Port > 0)
            {
                LBFocuserName.Text = "Focuser=CymeRaTCP\n";
            }
            else
            {
                LBFocuserName.Text = "Focuser=\n" + cfg.AscomFocuser;
            }
            BTConnectFocuser.Text = "Connect Focuser";
            try
            {
                // Any failure to delete the old log is ignored, so the window still opens. Later
                // entries may then be added to an older file.
                if (System.IO.File.Exists(ScriptLogFileNamePath))
                    System.IO.File.Delete(ScriptLogFileNamePath);
            }
            catch { }
            if (httpCam || DSSCam)
            {
                httpCamera = new ClientCamera(cfg.CameraWebAddress, cfg.CameraPortNum, mTelCon, 250);
                httpCamera.TimeOutSecs = cfg.CamTimeout;
            }
            if(IPCam)
            {
                bool Slocal = false;
                if (cfg.CameraIPAddress.IndexOf("128") >= 0)
                    Slocal = true;
                if (!Slocal)
                {
                    string myip = MyUtils.MyUtil.GetLocalIPAddress();
                    if (cfg.CameraIPAddress == myip)
                        Slocal = true;
                }
                IPCamera = new IPCameraClientNS.IPCameraClient(cfg.CameraIPAddress, cfg.CameraPortNum, Slocal);
            }
            // The run starts only after all cameras, the focuser display and the colors above are
            // ready.
            if (FileNameToRun.Length > 5)
                PlayItSam();
        }

        /// <summary>
        /// Size of the shared CameraInfo rolling buffer. Once it holds 50 lines, each new line
        /// pushes out the oldest one.
        /// </summary>
        const int CameraInfoLen = 50;
        /// <summary>
        /// Lines shorter than 5 characters are dropped before the counter moves. A line equal to
        /// the previous raw line replaces the last slot instead of adding a new one. New lines have
        /// CR removed and LF turned into a space, and fill the buffer until it is full, after which
        /// the buffer scrolls. Every path that stores text sets CamInfoChanged so a reader knows to
        /// refresh.
        /// </summary>
        internal static void AddLineToCameraInfo(string line)  // from console mode
        {
            if (line.Length < 5)
                return;
            CamInfoLineCntr++;
            // The comparison uses the raw text from before CR and LF are cleaned up. A repeat is
            // therefore caught only when it matches the previous line exactly.
            if (LastCamInfoLine == line)
            {
                if (CamInfoLinesPtr > 1)
                {
                    // Repeats alternate between the plain line and the line ending in "*" as the
                    // counter changes parity, so the display visibly changes on each repeat.
                    // Nothing is rewritten while two or fewer lines are stored.
                    if ((CamInfoLineCntr & 1) > 0)
                    {
                        CameraInfo[CamInfoLinesPtr - 1] = line + "*";
                    }
                    else
                    {
                        CameraInfo[CamInfoLinesPtr - 1] = line;
                    }
                }
                CamInfoChanged = true;
                return;
            }
            LastCamInfoLine = line;
            line = line.Replace("\r", "");
            line = line.Replace("\n", " ");
            // Every tenth counted line, for example at counts 10, 20 and 30, gets a leading "_".
            // Because the counter also counts dropped repeats, these marks are not always ten
            // stored lines apart.
            if ((CamInfoLineCntr % PastOrLoadStart) == 0)
                line = "_" + line;
            if (CamInfoLinesPtr <= CameraInfoLen - 1)
            {
                CameraInfo[CamInfoLinesPtr++] = line;
            }
            else
            {
                // Shifts slots 1 to 49 down by one. The loop leaves i at 49, so the new line lands
                // in the last slot. For example, with 50 lines stored, the oldest one in slot 0 is
                // discarded.
                int i = 0;
                for (i = 0; i < CameraInfoLen - 1; i++)
                {
                    CameraInfo[i] = CameraInfo[i + 1];
                }
                CameraInfo[i] = line;
            }
            CamInfoChanged = true;
        }

        /// <summary>
        /// SGPCamConnected is true only when this method reaches its end. Exceptions and a failed
        /// property read both return false after logging to the script log and showing a message
        /// box.
        /// </summary>
        private bool ConnectToSGPCam()
        {
            try
            {
                SGPCamera = new SGPClientCameraNS.SGPClientCamera();
                SGPClientCameraNS.SGPClientCamera.CameraName = cfg.SGPCameraName;
                SGPClientCameraNS.SGPClientCamera.DownloadTime = cfg.CameraDownloadTime;
                // Devices are enumerated and a camera connect is requested only when the client
                // reports no camera connected. An already connected camera is left alone.
                if (SGPClientCameraNS.SGPClientCamera.GetCamStatus() ==
                    SGPClientCameraNS.SGPClientCamera.CameraStates.cameraNotConnected)
                {
                    SGPClientCameraNS.SGPClientCamera.GetEnumdevices();
                    SGPClientCameraNS.SGPClientCamera.SgConnectCamera();
                }
                // A frame height of 0 means the camera's properties have not been read yet. Only
                // in that case is GetCameraProperties called, and its failure is treated as not
                // connected.
                if(SGPClientCameraNS.SGPClientCamera.FrameSizeNoBinningOrSubFrameHeight == 0)
                {
                    if (SGPClientCameraNS.SGPClientCamera.GetCameraProperties())
                    {

                    }
                    else
                    {
                        WriteScriptLog("SGP GetDeviceProperties failed. ");
                        MyUtils.MyUtil.MessageBoxShow("Couldn't Connect to SGP Camera! Is SGP Pro running and camera connected?", "", 8);
                        SGPCamConnected = false;
                        return false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                SGPCamConnected = false;
                WriteScriptLog("Exception when connecting to SGPCam. ex=" + ex.Message);
                MyUtils.MyUtil.MessageBoxShow("Couldn't Connect to SGP Camera! Is SGP Pro running and camera connected? Ex=\r\n" + ex.Message, "Exception connecting to SGP Camera!", 8);
                return false;
            }
            SGPCamConnected = true;
            return true;
        }
        /// <summary>
        /// Sets the general foreground and background colors first. It then sets a color pair for
        /// each of three kinds of control (buttons, text boxes and the window), passing one sample
        /// control for each kind.
        /// </summary>
        private void UpdateColors()
        {
            AllRedC.SetAllColors(BGTextColor, FGTextColor);
            AllRedC.SetTypeColors(BTSetColors, BGButtColor, FGButtColor);
            AllRedC.SetTypeColors(TBCountDown, BGTextBoxColor, FGTextBoxColor);
            AllRedC.SetTypeColors(this, BGWinColor, FGWinColor);
        }

        /// <summary>
        /// Starts with ClearObjects so each call rebuilds the registered set from scratch. The
        /// constructor calls it both before and after UpdateColors.
        /// </summary>
        private void SetupAllRed()
        {
            AllRedC.ClearObjects();
            AllRedC.AddObject(BTSetColors);
            AllRedC.AddObject(BTHelp);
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
            AllRedC.AddObject(NUDHowManyExposures);
            AllRedC.AddObject(NUDSettlingDelay);
            AllRedC.AddObject(TBFocusStepSize);
            AllRedC.AddObject(TabScript);
            AllRedC.AddObject(ScriptControl);
            AllRedC.AddObject(BTPlayCursor);
            AllRedC.AddObject(BTSavePXPSettings);
            AllRedC.AddObject(BTMakePointXPScript);
            AllRedC.AddObject(BTTestImage);
            AllRedC.AddObject(BTPhotoInit);
            AllRedC.AddObject(BTStop2);
            AllRedC.AddObject(BTPause2);
            AllRedC.AddObject(BTUnPause2);
            AllRedC.AddObject(BTPlay2);
            AllRedC.AddObject(BTPlayCursor2);
            AllRedC.AddObject(BTReadLog);
            AllRedC.AddObject(BTBringBackPS3);
            AllRedC.AddObject(BTSaveFocusSettings);
            AllRedC.AddObject(BTGoAutoFocus);
            AllRedC.AddObject(BTStopAutoFocus);
            AllRedC.AddObject(BTMoveFocuserTo);
            AllRedC.AddObject(this.BTAddSlewToAltAz);
            AllRedC.AddObject(this.BTAddPanToAltAz);
            AllRedC.AddObject(this.PlateSolveStuff);
            AllRedC.AddObject(this.AutoFocusControl);
            AllRedC.AddObject(this.TBOffsetX);
            AllRedC.AddObject(this.CBUseSubFrame);
            AllRedC.AddObject(this.TBOffsetY);
            AllRedC.AddObject(this.TBWidthX);
            AllRedC.AddObject(this.TBHeightY);
            AllRedC.AddObject(this.TBCountDown2);
            AllRedC.AddObject(this.Trbl2);
            AllRedC.AddObject(this.NUDFocusExposure);
            AllRedC.AddObject(this.NUDFocusBinning);
            AllRedC.AddObject(this.TBFocusMoveTo);
            AllRedC.AddObject(this.RTBFocusLog);
            AllRedC.AddObject(this);
        }

        /// <summary>
        /// Follows the standard form disposal pattern: the designer's component container is
        /// released only on an explicit dispose, and the base Form always gets the call.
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
    }
}
