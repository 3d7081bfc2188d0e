/*
 * Declares the controls and working state of a multi-tab setup form and builds it from a
 * configuration object handed in by the caller. The constructor fixes the thread culture, creates
 * the controls, and then edits the configuration (camera name and several option bits) before
 * anything is shown. It then attaches tooltips, picks the colour scheme, enables hardware options
 * according to option bits, and starts a background worker that searches for serial ports. Next it
 * fills and enables the controls, prepares drawing surfaces for the altitude-limit picture box,
 * backs up the horizon file and makes Linux-specific adjustments. MakeAltGraphics depends on the
 * picture box already existing, so it is called only after InitializeComponent.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;
using System.IO;
using MyUtils;

namespace CymeRa
{
    partial class SetupDia : System.Windows.Forms.Form
    {
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread unless SynchronizingObject is
        /// set, so a handler that touches controls has to marshal back to the UI thread.
        /// </summary>
        private System.Timers.Timer timer1;

        /// <summary>
        /// The configuration passed to the constructor. The constructor writes to it directly
        /// (camera name and Option3Bits) as soon as the dialog is built, before any OK button is
        /// pressed.
        /// </summary>
        private ConfigCntrl.Config scfg;

        /// <summary>
        /// Started once, near the end of the constructor, with cancellation enabled. Its DoWork
        /// runs off the UI thread, so it must not touch CommPortSelector or other controls
        /// directly.
        /// </summary>
        private System.ComponentModel.BackgroundWorker BackWorkerFindSerialPorts;
        /// <summary>
        /// Designer-created controls. Each stays null until InitializeComponent runs, which is why
        /// the constructor does not read or set any of them before that call.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage TCTelescopeInfo;
        private System.Windows.Forms.TextBox TBFolderForPrograms;
        private System.Windows.Forms.TextBox TBFolderForCymeRaCFG;
        private System.Windows.Forms.TextBox TBDescription;
        private System.Windows.Forms.TextBox TBName;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox CBElMeters;
        private System.Windows.Forms.CheckBox CBElFeet;
        private System.Windows.Forms.CheckBox CBNorth;
        private System.Windows.Forms.CheckBox CBEast;
        private System.Windows.Forms.TextBox TBElevation;
        private System.Windows.Forms.CheckBox CBSouth;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TBLongitude;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TBLatitude;
        private System.Windows.Forms.CheckBox CBWest;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox TBAperture;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TBFocalLength;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RadioButton RBTelInfMeters;
        private System.Windows.Forms.RadioButton RBTelInfInches;
        private System.Windows.Forms.TextBox TBArea;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button BTHelp;
        private System.Windows.Forms.Button ButOk;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TabPage TCMountParms;
        private System.Windows.Forms.CheckBox CBSlewAboveHorizon;
        private System.Windows.Forms.CheckBox CBUsingAbsoluteEncoders;
        private System.Windows.Forms.CheckBox CBAutoLoadPXPFile;
        private System.Windows.Forms.TextBox TBScriptMaxRuntime;
        private System.Windows.Forms.TextBox TBScriptOnSlewEnd;
        private System.Windows.Forms.TextBox TBSlewB4Az;
        private System.Windows.Forms.TextBox TBSlewB4Al;
        private System.Windows.Forms.TextBox TBAltLimit;
        private System.Windows.Forms.TextBox TBAzGain;
        private System.Windows.Forms.TextBox TBAlGain;
        private System.Windows.Forms.TextBox tbFuzzyMeridianWest;
        private System.Windows.Forms.Button BTScriptOnSlewEndBrowse;
        private System.Windows.Forms.CheckBox CBScriptOnSlewEnd;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.RadioButton RBAltAlt;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.CheckBox CBMotors2ManOnPark;
        private System.Windows.Forms.CheckBox CBJoystickEnable;
        private System.Windows.Forms.CheckBox CBUseAxtiveXPXP;
        private System.Windows.Forms.CheckBox CBUseCymeraHRZ;
        private System.Windows.Forms.CheckBox CBApproachDecSameDirection;
        private System.Windows.Forms.Button BTHelp4;
        private System.Windows.Forms.Button OK4;
        private System.Windows.Forms.Button Cancel4;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox CBAzNoWrap;
        private System.Windows.Forms.CheckBox CBAutoTrack;
        private System.Windows.Forms.CheckBox CBLockDec;
        private System.Windows.Forms.CheckBox cbAutoGFlip;
        private System.Windows.Forms.RadioButton RBEquatorial;
        private System.Windows.Forms.RadioButton RBGermEquatorial;
        private System.Windows.Forms.RadioButton RBAltAz;
        private System.Windows.Forms.CheckBox CBGEMFlipOnTrackEnd;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox TBFuzzyMeridianWestUnder;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.TextBox tbFuzzyMeridianEast;
        private System.Windows.Forms.TextBox tbFuzzyMeridianEastUnder;
        private System.Windows.Forms.CheckBox CBReverseGuideDec;
        private System.Windows.Forms.TextBox tbTrackPastMeridianOverlap;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.CheckBox CBReverseGuideRA;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label38;
        
        private System.Windows.Forms.TabPage TCScopeEncoders;
        private System.Windows.Forms.Button BTHelp2;
        private System.Windows.Forms.Button OK2;
        private System.Windows.Forms.Button Cancel2;
        private System.Windows.Forms.CheckBox CBDragMode;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.RadioButton RBCascadeDec;
        private System.Windows.Forms.RadioButton RBAlTickMan;
        private System.Windows.Forms.RadioButton RBPoliteModeAl;
        private System.Windows.Forms.RadioButton RBPreciseEncAl;
        private System.Windows.Forms.RadioButton RBIgnoreScopeEncAl;
        private System.Windows.Forms.CheckBox CBGerInt500Dec;
        private System.Windows.Forms.CheckBox CBGerInt320Dec;
        private System.Windows.Forms.TextBox TBAlEncSuper;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.RadioButton RBCascadeRA;
        private System.Windows.Forms.CheckBox CBGerInt500RA;
        private System.Windows.Forms.CheckBox CBGerInt320RA;
        private System.Windows.Forms.RadioButton RBAzTickMan;
        private System.Windows.Forms.RadioButton RBPoliteMode;
        private System.Windows.Forms.RadioButton RBPreciseEnc;
        private System.Windows.Forms.RadioButton RBIgnoreScopeEnc;
        private System.Windows.Forms.TextBox TBAzEncSuper;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TabPage TCMiscellaneous;
        private System.Windows.Forms.Label LBScrollCommPortUp;
        private System.Windows.Forms.ComboBox CommPortSelector;
        private System.Windows.Forms.TextBox TBInitWindowTimeout;
        private System.Windows.Forms.TextBox TBPressure;
        private System.Windows.Forms.TextBox tbCommTime;
        private System.Windows.Forms.TextBox TBTemperature;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button BTHelp7;
        private System.Windows.Forms.Button OK7;
        private System.Windows.Forms.Button Cancel7;
        private System.Windows.Forms.Button BTColorFile;
        private System.Windows.Forms.Button BTSaveBU;
        private System.Windows.Forms.Button BTLoadBU;
        private System.Windows.Forms.Button BTSetColors;
        private System.Windows.Forms.CheckBox CBAllRed;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox CBxAberrate;
        private System.Windows.Forms.Label PressLabel;
        private System.Windows.Forms.CheckBox CBxMetricPT;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.CheckBox cbRefract;
        private System.Windows.Forms.Label TempLabel;
        private System.Windows.Forms.CheckBox CBxNutate;
        private System.Windows.Forms.CheckBox CBMute;
        
        private System.Windows.Forms.TabPage TCHorizonFile;
        private System.Windows.Forms.Button BTSaveHorizonFile;
        private System.Windows.Forms.Button BTLoadHorizonFile;
        private System.Windows.Forms.Button BTOkHor;
        private System.Windows.Forms.Button BTCancelHor;
        private System.Windows.Forms.Button BTAddHorizonPoint;
        private System.Windows.Forms.Button BTDeleteHorizonPoint;
        private System.Windows.Forms.Label LBDirections;
        private System.Windows.Forms.PictureBox PBAltLimit;
        private System.Windows.Forms.Label LBCurAltAz;
        private System.Windows.Forms.Button BTClearHorizonFile;
        private System.Windows.Forms.Button BTAddAltAzToHorizonFile;
        
        private System.Windows.Forms.TabPage TCAscom;
        private System.Windows.Forms.CheckBox CBLogControllerStuff;
        private System.Windows.Forms.Label LBAscomRotator;
        private System.Windows.Forms.Button BTASCOMRotatorChooser;
        private System.Windows.Forms.Label LBAscomFocuser;
        private System.Windows.Forms.Button BTASCOMFocusChooser;
        private System.Windows.Forms.CheckBox CBBrushless;
        private System.Windows.Forms.CheckBox CBLogAscomGets;
        private System.Windows.Forms.CheckBox CBEnableAscomHoming;
        private System.Windows.Forms.CheckBox CBIsPulseGuideFalse;
        private System.Windows.Forms.CheckBox CBInvertGurlInt;
        private System.Windows.Forms.CheckBox CBLogGurley;
        
        private System.Windows.Forms.Button BTHelp3;
        private System.Windows.Forms.Button OK3;
        private System.Windows.Forms.Button Cancel3;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox TBSlewSettling;
        private System.Windows.Forms.CheckBox CBDebugMode;
        private System.Windows.Forms.CheckBox CBLogComm;
        private System.Windows.Forms.CheckBox CBLogASCOM;
        private System.Windows.Forms.CheckBox CBPriorityHigh;
        private System.Windows.Forms.CheckBox CBPriorityAboveNormal;
        private System.Windows.Forms.CheckBox CBRates2RADec;
        
        private System.Windows.Forms.TabPage TCPotentiometers;
        private System.Windows.Forms.Button BTHelp6;
        private System.Windows.Forms.Button OK6;
        private System.Windows.Forms.Button Cancel6;
        private System.Windows.Forms.CheckBox CBUsePotAl;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox CBReversePotAl;
        private System.Windows.Forms.CheckBox CBReversePotAz;
        private System.Windows.Forms.TextBox TBPotWindowAl;
        private System.Windows.Forms.TextBox TBPotWindowAz;
        private System.Windows.Forms.CheckBox CBUsePotAz;
        private System.Windows.Forms.CheckBox CBDeActivateDecCosines;
        private System.Windows.Forms.CheckBox CBAutoOpenSkyView;
        
        #region skyViewvarDeclarations
        private System.Windows.Forms.CheckBox CBSmartSlewSettling;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox TBSmartSlewSettleDist;
        private System.Windows.Forms.GroupBox GPScriptOnError;
        private System.Windows.Forms.TextBox TBScriptOnError;
        private System.Windows.Forms.Button BTBrowseToScriptOnError;
        private System.Windows.Forms.CheckBox CBRunScriptOnError;
        private System.Windows.Forms.TextBox TBScriptErrorStartDelay;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.CheckBox CBDisableFakingServos;
        
        private System.Windows.Forms.Button BTHelpHorFile;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.CheckBox CBLogActions;
        private System.Windows.Forms.CheckBox CBIgnoreSetPark;
        private System.Windows.Forms.Button BTViewReadMe;
        private System.Windows.Forms.Button BTOpenDataFolder;
        #endregion skyViewvarDeclarations
        
        private System.Windows.Forms.TabPage TCCameraStuff;
        private System.Windows.Forms.Button BTHelpCam;
        private System.Windows.Forms.Button BTOKCam;
        private System.Windows.Forms.Button BTCancelCam;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox TBCameraPortNum;
        private System.Windows.Forms.TextBox TBCameraWebAddress;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.RadioButton RBUseIPCamera;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.RadioButton RBUsePlatesolve2;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox TBPlateSolve2Regions;
        private System.Windows.Forms.RadioButton RBUsePlatesolve3;
        private System.Windows.Forms.RadioButton RBCameraNebulosity3;
        private System.Windows.Forms.RadioButton RBCameraFile;
        private System.Windows.Forms.RadioButton RBCameraNebulosity;
        private System.Windows.Forms.RadioButton RBCameraAstroArt;
        private System.Windows.Forms.RadioButton RBCameraNone;
        private System.Windows.Forms.RadioButton RBCameraMaxim;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox TBFOVY;
        private System.Windows.Forms.TextBox TBFOVX;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox TBXPixels;
        private System.Windows.Forms.TextBox TBYPixels;
        private System.Windows.Forms.Label LBTelFocalLen;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button BTCalcFOV;
        private System.Windows.Forms.TextBox TBXMicPix;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox TBYMicPix;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TextBox TBDecJNowRO;
        private System.Windows.Forms.TextBox TBRightAscJNowRO;
        private System.Windows.Forms.TextBox TBRightAscJ2000RO;
        private System.Windows.Forms.TextBox TBDecJ2000RO;
        private System.Windows.Forms.Button BTConvert2Now;
        private System.Windows.Forms.Button BTConvert2J2000;
        private System.Windows.Forms.TextBox TBDecJ2000;
        private System.Windows.Forms.TextBox TBRightAscJ2000;
        private System.Windows.Forms.TextBox TBRightAscJNow;
        private System.Windows.Forms.TextBox TBDecJNow;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.TextBox TBURLToComets;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.TextBox TBURLToAsteroids;
        private System.Windows.Forms.TextBox TBLatitudeDecimal;
        private System.Windows.Forms.TextBox TBLongitudeDecimal;
        private System.Windows.Forms.CheckBox CBTrackOnlySidereal;
        private System.Windows.Forms.CheckBox CBLogTrackingInfo;
        private System.Windows.Forms.CheckBox CBAPECWormAngleToPempro;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox TBIndiPortNum;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.TextBox TBSolveFieldCommand;
        private System.Windows.Forms.RadioButton RBUseDSSCamera;
        private System.Windows.Forms.TextBox TBCameraIPAddress;
        private System.Windows.Forms.RadioButton RBUseAtlasCam;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.TextBox TBLimitAnglePrimaryCCW;
        private System.Windows.Forms.TextBox TBLimitAnglePrimaryCW;
        private System.Windows.Forms.Label LBPrimaryRaw;
        private System.Windows.Forms.Button BTMemorizeLimitCW;
        private System.Windows.Forms.Button BTMemorizeLimitCCW;
        private System.Windows.Forms.RadioButton RBUseAstrometry;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.TextBox TBCalPointsPoleDistance;
        private System.Windows.Forms.CheckBox CBDrawGuideCamera180IfFlipped;
        private System.Windows.Forms.Button BTOpenLogFolder;
        private System.Windows.Forms.RadioButton RBCameraSGP;
        private System.Windows.Forms.TextBox TBSGPCameraName;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.TextBox TBCameraDownloadTime;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.TextBox TBFocuserTCP_Port;
        private System.Windows.Forms.TextBox TBFocuserTCP_IP;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.TextBox TBPotVoltsAl;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.TextBox TBPotVoltsAz;
        private System.Windows.Forms.TabPage PrecessCalc;
        private System.Windows.Forms.TextBox TBPotResAl;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox TBPotResAz;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.TextBox TBPotMotionAl;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.TextBox TBPotMotionAz;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.TextBox TBPotOffsetAl;
        private System.Windows.Forms.TextBox TBPotOffsetAz;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.TextBox TBPotGainAl;
        private System.Windows.Forms.TextBox TBPotGainAz;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.TextBox TBPotPullDownOhmsAl;
        private System.Windows.Forms.TextBox TBPotPullDownOhmsAz;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.TextBox TBPotAtoDVoltRef;
        private System.Windows.Forms.TextBox TBPotAtoDCounts;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.TextBox TBPotInputOhmsAl;
        private System.Windows.Forms.TextBox TBPotInputOhmsAz;
        private System.Windows.Forms.Button BTASCOMDomeChooser;
        private System.Windows.Forms.Label LBAscomDome;
        private System.Windows.Forms.CheckBox CBDontReverseCrossing;
        private System.Windows.Forms.TabPage MountParmsII;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.TextBox TBTrackingAfterSlewTimePri;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.Button BT_Help_ParmsII;
        private System.Windows.Forms.Button BT_Cancel_ParmsII;
        private System.Windows.Forms.Button BT_OK_ParmsII;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.TextBox TBTrackingAfterSlewTimeSec;
        private System.Windows.Forms.CheckBox CBOpenLoopTrackingDuringSlewEndPri;
        private System.Windows.Forms.CheckBox CBOpenLoopTrackingDuringSlewEndSec;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.TextBox TBSlewEndTrackOrMoveSec;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.TextBox TBSlewEndTrackOrMovePri;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.TextBox TBSlewThresholdSec;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.TextBox TBSlewThresholdPri;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.Label label84;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.Label label82;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.CheckBox CBDoNonLinearAltitude;
        private System.Windows.Forms.TextBox TBLengthB;
        private System.Windows.Forms.TextBox TBLengthZenith;
        private System.Windows.Forms.TextBox TBLengthA;
        private System.Windows.Forms.TextBox TBLengthHorizon;
        private System.Windows.Forms.TextBox TBLengthC;
        private System.Windows.Forms.TextBox TBAngleOffset;
        private System.Windows.Forms.Label LBAltOppositeHysteresis;
        private System.Windows.Forms.TextBox TBAltOppositeHysteresis;
        private System.Windows.Forms.Label label85;
        private System.Windows.Forms.TextBox TBLX200PortNum;
        private System.Windows.Forms.Label label86;
        private System.Windows.Forms.TextBox TBSiPiPortNum;

        /// <summary>
        /// Set to DateTime.Now immediately before the serial-port worker starts, so it marks the
        /// start of that search.
        /// </summary>
        private DateTime StartReadingSerialTime;
        /// <summary>
        /// Drawing surfaces for PBAltLimit. MakeAltGraphics owns all four: it disposes any earlier
        /// instances and creates new ones each time it is called.
        /// </summary>
        private Graphics AltGraphScope;
        private Graphics AltGraph;
        private Bitmap AltGraphBitMap;
        private Image AltGraphImage;
        /// <summary>
        /// Colour fields default to Color.Empty until assigned.
        /// </summary>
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
        /// Starts false, so on the first pass the constructor switches colours only when the stored
        /// option bit is set.
        /// </summary>
        private bool MyAllRed;
        private bool UpdateHorizon;
        /// <summary>
        /// A single ToolTip instance serves every control that gets a tip in the constructor.
        /// Because it is created at field initialisation, it exists before the constructor body
        /// runs.
        /// </summary>
        private ToolTip TT1 = new ToolTip();
        /// <summary>
        /// Default hemisphere and unit flags before any configuration values are applied: west,
        /// north, metric site units and metric optics units.
        /// </summary>
        private bool East = false;
        private bool North = true;
        private bool Metric = true;
        private bool GlassMetric = true;
        private TelControlns.TelControl TelCon = null;
        /// <summary>
        /// Starts as the framework default back colour. The constructor overwrites it twice, once
        /// right after InitializeComponent and again after SetupAllRedC.
        /// </summary>
        private Color ThisBackColor = Control.DefaultBackColor;
        private Cymera.ColorSelection cs = null;
        /// <summary>
        /// Created at field initialisation, so it is ready when the constructor calls SetupAllRedC
        /// and then MakeAllRed or RestoreColors.
        /// </summary>
        private MyUtils.AllRedStuff AllRedC = new MyUtils.AllRedStuff();
        /// <summary>
        /// Derived from SmallCircle scaled by 2.5. Field initialisers run before the constructor
        /// body, so SmallCircle must be a static or constant value for this to compile.
        /// </summary>
        private double fsPix = SmallCircle * 2.5;
        private bool DoingHorizonScreen = false;
        /// <summary>
        /// Starts at -1, which lies outside the range of any zero-based index.
        /// </summary>
        private int WhichHorizonPoint = -1;
        private double MinDetectionDist = 0.06981317007976;
        /// <summary>
        /// Both flags start false. They are separate booleans, so nothing in this declaration
        /// prevents both from being true at the same time.
        /// </summary>
        private bool HorizonPointDelete = false;
        private bool HorizonPointAdd = false;
        private bool WorkIsDone = false;
        private int SelectCommStart = 0;
        /// <summary>
        /// Starts false, and nothing in the constructor sets it.
        /// </summary>
        private bool EnableMessageAboutTrackingSiderealOnly = false;

        /// <summary>
        /// Builds the dialog around cfg. All control setup has to follow InitializeComponent, and
        /// the order afterwards matters: colour scheme, then enable states, then UpdateAll and
        /// UpdateEnables, then graphics, then file and platform adjustments. An exception from
        /// InitializeComponent on its second attempt, or from File.Copy, leaves the constructor
        /// without finishing.
        /// </summary>
        internal SetupDia(ConfigCntrl.Config cfg)
        {
            // Forces en-US culture on the current thread, so number parsing and formatting on this
            // thread use '.' as the decimal separator whatever the system locale is. Other threads
            // are not affected.
            System.Threading.Thread.CurrentThread.CurrentCulture =
                new System.Globalization.CultureInfo("en-us");

            // If InitializeComponent throws, it is called once more. An exception from the second
            // call propagates out of the constructor.
            try
            {
                InitializeComponent();
            }
            catch
            {
                InitializeComponent();
            }

            // Captures the form's back colour after the designer code has set it and before the
            // colour scheme is changed.
            ThisBackColor = this.BackColor;

            scfg = cfg;

            // Overwrites whatever camera name the configuration held every time the dialog is
            // constructed.
            scfg.SGPCameraName = "No Support For SGP (32 bit version)";

            // The matching radio button is unchecked and disabled, so the user cannot select that
            // camera option from this dialog.
            RBCameraSGP.Checked = false;
            RBCameraSGP.Enabled = false;

            // Clears only this bit of Option3Bits and leaves every other bit as it was. For
            // example, if Option3Bits equals 0x8000000 | 3, it becomes 3.
            scfg.Option3Bits &= ~0x8000000;

            // The window title ends with the version constant converted with ToString.
            this.Text = "Setup: CalreBex Version=" + MyUtils.CNST.Version.ToString();

            // Tooltips go only to the controls listed here, and each SetToolTip call replaces any
            // earlier tip for the same control.
            TT1.SetToolTip(CBLockDec, "This will freeze the declination when tracking.");
            TT1.SetToolTip(cbRefract, "If the planetarium program calculates refraction, turn it off here.");
            TT1.SetToolTip(CBDebugMode, "Logs various stuff to disk for troubleshooting.");
            TT1.SetToolTip(CBDragMode, "This causes the scope to track blindly, with simply rates, no RA/Dec setpoint.");
            TT1.SetToolTip(TBName, "Name of your telescope (ASCOM)");
            TT1.SetToolTip(TBScriptOnSlewEnd, "Script or Batch file you can call on Slew End (Think Focus.bat)");
            TT1.SetToolTip(TBDescription, "Description of your telescope (ASCOM)");
            TT1.SetToolTip(tbCommTime, "Communication loop time in milliseconds, 200 to 1000 (0.2 to 1.0 seconds");
            TT1.SetToolTip(TBAltLimit, "Altitude limit for GoTo's");
            TT1.SetToolTip(TBSlewSettling, "Number of seconds after slew is complete that it is reported to ASCOM as complete (allows time for scope to settle before exposures).");
            TT1.SetToolTip(cbAutoGFlip, "If set, then when asked to perform a GoTo to the other side of the Meridian, the mount will perform an automatic GEM flip.");
            TT1.SetToolTip(CBGEMFlipOnTrackEnd, "If set, When tracking to the Meridian Limit, the mount will perform an automatic GEM flip. Otherwise it will stop tracking.");
            TT1.SetToolTip(CBAutoTrack, "If set, the scope will start tracking on startup, and will continue tracking on disconnect (Equatorial only)");
            TT1.SetToolTip(tbFuzzyMeridianWest, "If using a German Equatorial mount, this is the amount the scope will GoTo and Track on the other side of the meridian");
            TT1.SetToolTip(tbTrackPastMeridianOverlap, "The value that the scope will continout tracking past the Meridian Overlap value");
            TT1.SetToolTip(TBAperture, "Size of your telescope (ASCOM).");
            TT1.SetToolTip(TBSlewB4Al, "First Slew puts you before the final slew by this amount");
            TT1.SetToolTip(TBSlewB4Az, "First Slew puts you before the final slew by this amount");
            TT1.SetToolTip(TBArea, "Area of your telescope (ASCOM).");
            TT1.SetToolTip(TBFocalLength, "Focal lenth of your telescope (ASCOM).");
            TT1.SetToolTip(TBAzEncSuper, "If using the precise or Polite mode, this is the threshold where the motor location is updated with the scope encoder location.");
            TT1.SetToolTip(TBAlEncSuper, "If using the precise or Polite mode, this is the threshold where the motor location is updated with the scope encoder location.");
            TT1.SetToolTip(RBIgnoreScopeEnc, "If you don't have telescope encoders, or if they aren't working, select this option.");
            TT1.SetToolTip(RBPreciseEnc, "If you want hi precision on GoTo and tracking, then select this");
            TT1.SetToolTip(RBPoliteMode, "If you don't want to ruin an exposure with an update from the telescope encoders, then select this mode");
            TT1.SetToolTip(LBTelFocalLen, "To change the telescope focal length, use the \"Telescope Info\" tab.");

            // Constructed with the literal "SetupDia" as its only argument.
            cs = new Cymera.ColorSelection("SetupDia");

            // Set before UpdateAll runs, so UpdateAll can still change this state.
            CBxMetricPT.Checked = true;
      
            // Called before the colour decision below, which then calls MakeAllRed or
            // RestoreColors on the same AllRedC instance.
            SetupAllRedC();

            // Captured again after SetupAllRedC, before any colour switch is applied.
            ThisBackColor = this.BackColor;
            // Colours are switched only when the stored bit disagrees with MyAllRed. For example,
            // if OptionBits contains 4096 and MyAllRed is false, MyAllRed becomes true and
            // MakeAllRed runs. If both agree, nothing changes.
            if (MyAllRed != ((scfg.OptionBits & 4096) != 0))
            {
                MyAllRed = ((scfg.OptionBits & 4096) != 0);
                if ((scfg.OptionBits & 4096) != 0)
                    AllRedC.MakeAllRed();
                else
                    AllRedC.RestoreColors();

            }
            
            // Hidden unconditionally, so its checked state cannot be changed from the dialog.
            CBInvertGurlInt.Visible = false;

            // Each pair of checkboxes is enabled by its own OptionBits bit, and the two tests are
            // independent. For example, OptionBits = 8388608 enables the Dec pair while the RA
            // pair stays disabled unless 4194304 is also set. Only Enabled changes; the Checked
            // state is left alone.
            if ((scfg.OptionBits & 8388608) != 0)
            {
                CBGerInt320Dec.Enabled = true;
                CBGerInt500Dec.Enabled = true;
            }
            else
            {
                CBGerInt320Dec.Enabled = false;
                CBGerInt500Dec.Enabled = false;
            }
            // Same pattern as above for the RA pair, driven by bit 4194304.
            if ((scfg.OptionBits & 4194304) != 0)
            {
                CBGerInt320RA.Enabled = true;
                CBGerInt500RA.Enabled = true;
            }
            else
            {
                CBGerInt320RA.Enabled = false;
                CBGerInt500RA.Enabled = false;
            }

            // Runs on the UI thread before the background port search starts, so the worker begins
            // after the selector has been given its default contents.
            DefaultCBList(CommPortSelector);
            
            StartReadingSerialTime = DateTime.Now;
            // Must be true before RunWorkerAsync if the worker is ever cancelled. CancelAsync
            // throws InvalidOperationException when cancellation support is off.
            BackWorkerFindSerialPorts.WorkerSupportsCancellation = true;
            // Returns at once; DoWork runs on a thread-pool thread while the constructor
            // continues. Calling RunWorkerAsync again while the worker is still busy would throw
            // InvalidOperationException.
            BackWorkerFindSerialPorts.RunWorkerAsync();

            // UpdateAll and UpdateEnables run after the default checkbox state, the colour scheme
            // and the option-bit enables above are set. MakeAltGraphics comes after them.
            UpdateAll();
            UpdateEnables();
            MakeAltGraphics();

            // Copies the current horizon file to the same name plus ".bak", overwriting any
            // earlier backup. The path is joined by plain string concatenation, so CNST.DataPath
            // has to end with a directory separator. File.Copy throws if the source file does not
            // exist, and that exception leaves the constructor.
            File.Copy(CNST.DataPath + cfg.HorFile.HorizonFileName , CNST.DataPath + cfg.HorFile.HorizonFileName + ".bak", true);

            // Built by concatenation in the same way as the backup path.
            TBFolderForCymeRaCFG.Text = CNST.DataPath + "CymeRa.cfg";
            TBFolderForPrograms.Text = CNST.ProgramPath;

            // Hidden at construction, whatever its designer setting.
            LBScrollCommPortUp.Visible = false;

            // On Linux the camera options and plate-solve option listed here are disabled and the
            // Astrometry option is enabled. On other systems the Astrometry option is disabled
            // instead.
            if (MyUtils.MyUtil.IsLinux)
            {
                CBJoystickEnable.Enabled = false;
                RBCameraMaxim.Enabled = false;
                RBCameraSGP.Enabled = false;
                RBCameraAstroArt.Enabled = false;
                RBCameraNebulosity.Enabled = false;
                RBCameraNebulosity3.Enabled = false;

                RBUsePlatesolve2.Enabled = false;

                RBUseAstrometry.Enabled = true;
                // Unchecking here stops a disabled option from staying selected.
                RBUsePlatesolve2.Checked = false;
            }
            else
            {
                RBUseAstrometry.Enabled = false;
                // Replaces bit 33554432 with bit 128 in the configuration. For example,
                // Option3Bits = 33554437 (33554432 + 5) becomes 5, then 5 | 128 = 133. The
                // expression clears only bit 33554432, because the inner AND yields either 0 or
                // exactly that bit. This branch edits cfg rather than scfg.
                if ((cfg.Option3Bits & 33554432) > 0)
                {
                    cfg.Option3Bits &= ~(cfg.Option3Bits & 33554432);
                    cfg.Option3Bits |= 128;
                }

            }
            // Runs after the platform branch, so this option is enabled on every platform.
            RBUsePlatesolve3.Enabled = true;
            // Both the hysteresis box and its label are hidden at construction, whatever their
            // designer settings.
            TBAltOppositeHysteresis.Visible = false;
            LBAltOppositeHysteresis.Visible = false;
        }

        /// <summary>
        /// Rebuilds the two drawing targets for PBAltLimit: an off-screen image sized to the
        /// picture box, and a Graphics object that draws straight onto the control. Earlier objects
        /// are disposed first, so repeated calls do not pile up GDI resources. PBAltLimit must
        /// exist and have a non-zero width and height, because the Bitmap constructor throws
        /// ArgumentException for a zero dimension.
        /// </summary>
        private void MakeAltGraphics()
        {
            // Bitmap to be used as an off-screen drawing buffer
            if (AltGraphBitMap != null)
                AltGraphBitMap.Dispose();

            // AltGraphImage is disposed before AltGraph, the Graphics object that was created from
            // it.
            if (AltGraphImage != null)
                AltGraphImage.Dispose();

            // Disposing the old Graphics objects releases their device contexts. They are not
            // reused after this point, because new ones are assigned below.
            if (AltGraph != null)
                AltGraph.Dispose();

            // Graphics from CreateGraphics covers only the control's current surface. Anything
            // drawn through it is lost when the control repaints, which is why the off-screen
            // image is kept separately.
            if (AltGraphScope != null)
                AltGraphScope.Dispose();

            // Make whole PB
            AltGraphBitMap = new Bitmap(PBAltLimit.Width, PBAltLimit.Height);
            // A new Bitmap starts fully transparent, and GetHbitmap(Color) fills transparent
            // pixels with the colour passed in. The image is therefore a solid fill of
            // PBAltLimit.BackColor. For example, a 400x200 picture box yields a 400x200 image in
            // its back colour. Image.FromHbitmap creates a separate GDI+ image from that handle,
            // and the Graphics made from it draws into this off-screen copy.
            AltGraphImage = Image.FromHbitmap(AltGraphBitMap.GetHbitmap(PBAltLimit.BackColor));

            // Graphics from the Bitmap graphics buffer
            AltGraph = Graphics.FromImage(AltGraphImage);

            // Graphics from the PB
            AltGraphScope = PBAltLimit.CreateGraphics();
        }
            
    }

}
