using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SRSLib;

namespace CymeRa
{
    partial class SetupDia : System.Windows.Forms.Form
    {
        /// <summary>
        /// Timer ticks run on the form's thread; layout stays suspended through the Part2-4 calls.
        /// </summary>
        private void InitializeComponent()
        {
            timer1 = new System.Timers.Timer();
            this.BackWorkerFindSerialPorts = new System.ComponentModel.BackgroundWorker();
            this.TCPotentiometers = new System.Windows.Forms.TabPage();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.label84 = new System.Windows.Forms.Label();
            this.label83 = new System.Windows.Forms.Label();
            this.label82 = new System.Windows.Forms.Label();
            this.label81 = new System.Windows.Forms.Label();
            this.label80 = new System.Windows.Forms.Label();
            this.label79 = new System.Windows.Forms.Label();
            this.CBDoNonLinearAltitude = new System.Windows.Forms.CheckBox();
            this.TBLengthB = new System.Windows.Forms.TextBox();
            this.TBLengthZenith = new System.Windows.Forms.TextBox();
            this.TBLengthA = new System.Windows.Forms.TextBox();
            this.TBLengthHorizon = new System.Windows.Forms.TextBox();
            this.TBLengthC = new System.Windows.Forms.TextBox();
            this.TBAngleOffset = new System.Windows.Forms.TextBox();
            this.label70 = new System.Windows.Forms.Label();
            this.TBPotInputOhmsAl = new System.Windows.Forms.TextBox();
            this.TBPotInputOhmsAz = new System.Windows.Forms.TextBox();
            this.label69 = new System.Windows.Forms.Label();
            this.label68 = new System.Windows.Forms.Label();
            this.label67 = new System.Windows.Forms.Label();
            this.TBPotAtoDVoltRef = new System.Windows.Forms.TextBox();
            this.TBPotAtoDCounts = new System.Windows.Forms.TextBox();
            this.label66 = new System.Windows.Forms.Label();
            this.TBPotOffsetAl = new System.Windows.Forms.TextBox();
            this.TBPotOffsetAz = new System.Windows.Forms.TextBox();
            this.label65 = new System.Windows.Forms.Label();
            this.TBPotGainAl = new System.Windows.Forms.TextBox();
            this.TBPotGainAz = new System.Windows.Forms.TextBox();
            this.label64 = new System.Windows.Forms.Label();
            this.TBPotPullDownOhmsAl = new System.Windows.Forms.TextBox();
            this.TBPotPullDownOhmsAz = new System.Windows.Forms.TextBox();
            this.TBPotMotionAl = new System.Windows.Forms.TextBox();
            this.label63 = new System.Windows.Forms.Label();
            this.TBPotMotionAz = new System.Windows.Forms.TextBox();
            this.TBPotResAl = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.TBPotResAz = new System.Windows.Forms.TextBox();
            this.label62 = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.TBPotVoltsAl = new System.Windows.Forms.TextBox();
            this.label60 = new System.Windows.Forms.Label();
            this.TBPotVoltsAz = new System.Windows.Forms.TextBox();
            this.BTHelp6 = new System.Windows.Forms.Button();
            this.OK6 = new System.Windows.Forms.Button();
            this.Cancel6 = new System.Windows.Forms.Button();
            this.CBUsePotAl = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.CBReversePotAl = new System.Windows.Forms.CheckBox();
            this.CBReversePotAz = new System.Windows.Forms.CheckBox();
            this.TBPotWindowAl = new System.Windows.Forms.TextBox();
            this.TBPotWindowAz = new System.Windows.Forms.TextBox();
            this.CBUsePotAz = new System.Windows.Forms.CheckBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.TBRightAscJNow = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.TBDecJNow = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.TBRightAscJ2000 = new System.Windows.Forms.TextBox();
            this.label50 = new System.Windows.Forms.Label();
            this.TBDecJ2000 = new System.Windows.Forms.TextBox();
            this.label49 = new System.Windows.Forms.Label();
            this.BTConvert2J2000 = new System.Windows.Forms.Button();
            this.label48 = new System.Windows.Forms.Label();
            this.BTConvert2Now = new System.Windows.Forms.Button();
            this.label47 = new System.Windows.Forms.Label();
            this.TBDecJ2000RO = new System.Windows.Forms.TextBox();
            this.label44 = new System.Windows.Forms.Label();
            this.TBRightAscJ2000RO = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.TBRightAscJNowRO = new System.Windows.Forms.TextBox();
            this.TBDecJNowRO = new System.Windows.Forms.TextBox();
            this.TCAscom = new System.Windows.Forms.TabPage();
            this.BTASCOMDomeChooser = new System.Windows.Forms.Button();
            this.LBAscomDome = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.TBFocuserTCP_Port = new System.Windows.Forms.TextBox();
            this.TBFocuserTCP_IP = new System.Windows.Forms.TextBox();
            this.label58 = new System.Windows.Forms.Label();
            this.BTOpenLogFolder = new System.Windows.Forms.Button();
            this.CBLogTrackingInfo = new System.Windows.Forms.CheckBox();
            this.CBIgnoreSetPark = new System.Windows.Forms.CheckBox();
            this.CBLogActions = new System.Windows.Forms.CheckBox();
            this.CBLogControllerStuff = new System.Windows.Forms.CheckBox();
            this.LBAscomRotator = new System.Windows.Forms.Label();
            this.BTASCOMRotatorChooser = new System.Windows.Forms.Button();
            this.LBAscomFocuser = new System.Windows.Forms.Label();
            this.BTASCOMFocusChooser = new System.Windows.Forms.Button();
            this.CBBrushless = new System.Windows.Forms.CheckBox();
            this.CBLogAscomGets = new System.Windows.Forms.CheckBox();
            this.CBEnableAscomHoming = new System.Windows.Forms.CheckBox();
            this.CBIsPulseGuideFalse = new System.Windows.Forms.CheckBox();
            this.CBInvertGurlInt = new System.Windows.Forms.CheckBox();
            this.CBLogGurley = new System.Windows.Forms.CheckBox();
            this.BTHelp3 = new System.Windows.Forms.Button();
            this.OK3 = new System.Windows.Forms.Button();
            this.Cancel3 = new System.Windows.Forms.Button();
            this.CBDebugMode = new System.Windows.Forms.CheckBox();
            this.CBLogComm = new System.Windows.Forms.CheckBox();
            this.CBLogASCOM = new System.Windows.Forms.CheckBox();
            this.CBPriorityHigh = new System.Windows.Forms.CheckBox();
            this.CBPriorityAboveNormal = new System.Windows.Forms.CheckBox();
            this.CBRates2RADec = new System.Windows.Forms.CheckBox();
            this.label22 = new System.Windows.Forms.Label();
            this.TBSmartSlewSettleDist = new System.Windows.Forms.TextBox();
            this.CBSmartSlewSettling = new System.Windows.Forms.CheckBox();
            this.label31 = new System.Windows.Forms.Label();
            this.TBSlewSettling = new System.Windows.Forms.TextBox();
            this.TCHorizonFile = new System.Windows.Forms.TabPage();
            this.BTHelpHorFile = new System.Windows.Forms.Button();
            this.BTSaveHorizonFile = new System.Windows.Forms.Button();
            this.BTLoadHorizonFile = new System.Windows.Forms.Button();
            this.BTOkHor = new System.Windows.Forms.Button();
            this.BTCancelHor = new System.Windows.Forms.Button();
            this.BTAddHorizonPoint = new System.Windows.Forms.Button();
            this.BTDeleteHorizonPoint = new System.Windows.Forms.Button();
            this.LBDirections = new System.Windows.Forms.Label();
            this.PBAltLimit = new System.Windows.Forms.PictureBox();
            this.LBCurAltAz = new System.Windows.Forms.Label();
            this.BTClearHorizonFile = new System.Windows.Forms.Button();
            this.BTAddAltAzToHorizonFile = new System.Windows.Forms.Button();
            this.TCMiscellaneous = new System.Windows.Forms.TabPage();
            this.label86 = new System.Windows.Forms.Label();
            this.TBLX200PortNum = new System.Windows.Forms.TextBox();
            this.label85 = new System.Windows.Forms.Label();
            this.TBSiPiPortNum = new System.Windows.Forms.TextBox();
            this.CBDrawGuideCamera180IfFlipped = new System.Windows.Forms.CheckBox();
            this.CBAutoOpenSkyView = new System.Windows.Forms.CheckBox();
            this.label34 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label38 = new System.Windows.Forms.Label();
            this.CBScriptOnSlewEnd = new System.Windows.Forms.CheckBox();
            this.TBScriptMaxRuntime = new System.Windows.Forms.TextBox();
            this.TBScriptOnSlewEnd = new System.Windows.Forms.TextBox();
            this.BTScriptOnSlewEndBrowse = new System.Windows.Forms.Button();
            this.TBIndiPortNum = new System.Windows.Forms.TextBox();
            this.GPScriptOnError = new System.Windows.Forms.GroupBox();
            this.label23 = new System.Windows.Forms.Label();
            this.TBScriptErrorStartDelay = new System.Windows.Forms.TextBox();
            this.TBScriptOnError = new System.Windows.Forms.TextBox();
            this.BTBrowseToScriptOnError = new System.Windows.Forms.Button();
            this.CBRunScriptOnError = new System.Windows.Forms.CheckBox();
            this.label52 = new System.Windows.Forms.Label();
            this.TBURLToAsteroids = new System.Windows.Forms.TextBox();
            this.label51 = new System.Windows.Forms.Label();
            this.TBURLToComets = new System.Windows.Forms.TextBox();
            this.CBDisableFakingServos = new System.Windows.Forms.CheckBox();
            this.LBScrollCommPortUp = new System.Windows.Forms.Label();
            this.CommPortSelector = new System.Windows.Forms.ComboBox();
            this.TBInitWindowTimeout = new System.Windows.Forms.TextBox();
            this.tbCommTime = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.BTHelp7 = new System.Windows.Forms.Button();
            this.OK7 = new System.Windows.Forms.Button();
            this.Cancel7 = new System.Windows.Forms.Button();
            this.BTColorFile = new System.Windows.Forms.Button();
            this.BTSaveBU = new System.Windows.Forms.Button();
            this.BTLoadBU = new System.Windows.Forms.Button();
            this.BTSetColors = new System.Windows.Forms.Button();
            this.CBAllRed = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.CBxAberrate = new System.Windows.Forms.CheckBox();
            this.CBxMetricPT = new System.Windows.Forms.CheckBox();
            this.label29 = new System.Windows.Forms.Label();
            this.cbRefract = new System.Windows.Forms.CheckBox();
            this.CBxNutate = new System.Windows.Forms.CheckBox();
            this.CBMute = new System.Windows.Forms.CheckBox();
            this.TBPressure = new System.Windows.Forms.TextBox();
            this.TBTemperature = new System.Windows.Forms.TextBox();
            this.PressLabel = new System.Windows.Forms.Label();
            this.TempLabel = new System.Windows.Forms.Label();
            this.TCScopeEncoders = new System.Windows.Forms.TabPage();
            this.BTHelp2 = new System.Windows.Forms.Button();
            this.OK2 = new System.Windows.Forms.Button();
            this.Cancel2 = new System.Windows.Forms.Button();
            this.CBDragMode = new System.Windows.Forms.CheckBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.RBCascadeDec = new System.Windows.Forms.RadioButton();
            this.RBAlTickMan = new System.Windows.Forms.RadioButton();
            this.RBPoliteModeAl = new System.Windows.Forms.RadioButton();
            this.RBPreciseEncAl = new System.Windows.Forms.RadioButton();
            this.RBIgnoreScopeEncAl = new System.Windows.Forms.RadioButton();
            this.CBGerInt500Dec = new System.Windows.Forms.CheckBox();
            this.CBGerInt320Dec = new System.Windows.Forms.CheckBox();
            this.TBAlEncSuper = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.RBCascadeRA = new System.Windows.Forms.RadioButton();
            this.CBGerInt500RA = new System.Windows.Forms.CheckBox();
            this.CBGerInt320RA = new System.Windows.Forms.CheckBox();
            this.RBAzTickMan = new System.Windows.Forms.RadioButton();
            this.RBPoliteMode = new System.Windows.Forms.RadioButton();
            this.RBPreciseEnc = new System.Windows.Forms.RadioButton();
            this.RBIgnoreScopeEnc = new System.Windows.Forms.RadioButton();
            this.TBAzEncSuper = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.TCMountParms = new System.Windows.Forms.TabPage();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.LBPrimaryRaw = new System.Windows.Forms.Label();
            this.BTMemorizeLimitCW = new System.Windows.Forms.Button();
            this.BTMemorizeLimitCCW = new System.Windows.Forms.Button();
            this.label54 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.TBLimitAnglePrimaryCCW = new System.Windows.Forms.TextBox();
            this.TBLimitAnglePrimaryCW = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.CBAPECWormAngleToPempro = new System.Windows.Forms.CheckBox();
            this.TBAlGain = new System.Windows.Forms.TextBox();
            this.CBTrackOnlySidereal = new System.Windows.Forms.CheckBox();
            this.label36 = new System.Windows.Forms.Label();
            this.CBDeActivateDecCosines = new System.Windows.Forms.CheckBox();
            this.label35 = new System.Windows.Forms.Label();
            this.CBSlewAboveHorizon = new System.Windows.Forms.CheckBox();
            this.TBAzGain = new System.Windows.Forms.TextBox();
            this.CBUsingAbsoluteEncoders = new System.Windows.Forms.CheckBox();
            this.TBSlewB4Al = new System.Windows.Forms.TextBox();
            this.TBAltLimit = new System.Windows.Forms.TextBox();
            this.TBSlewB4Az = new System.Windows.Forms.TextBox();
            this.tbFuzzyMeridianWest = new System.Windows.Forms.TextBox();
            this.RBAltAlt = new System.Windows.Forms.RadioButton();
            this.CBMotors2ManOnPark = new System.Windows.Forms.CheckBox();
            this.CBJoystickEnable = new System.Windows.Forms.CheckBox();
            this.CBUseCymeraHRZ = new System.Windows.Forms.CheckBox();
            this.CBApproachDecSameDirection = new System.Windows.Forms.CheckBox();
            this.BTHelp4 = new System.Windows.Forms.Button();
            this.OK4 = new System.Windows.Forms.Button();
            this.Cancel4 = new System.Windows.Forms.Button();
            this.label30 = new System.Windows.Forms.Label();
            this.CBAzNoWrap = new System.Windows.Forms.CheckBox();
            this.CBAutoTrack = new System.Windows.Forms.CheckBox();
            this.CBLockDec = new System.Windows.Forms.CheckBox();
            this.cbAutoGFlip = new System.Windows.Forms.CheckBox();
            this.RBEquatorial = new System.Windows.Forms.RadioButton();
            this.RBGermEquatorial = new System.Windows.Forms.RadioButton();
            this.RBAltAz = new System.Windows.Forms.RadioButton();
            this.CBGEMFlipOnTrackEnd = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.LBAltOppositeHysteresis = new System.Windows.Forms.Label();
            this.TBAltOppositeHysteresis = new System.Windows.Forms.TextBox();
            this.TBFuzzyMeridianWestUnder = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.tbFuzzyMeridianEast = new System.Windows.Forms.TextBox();
            this.tbFuzzyMeridianEastUnder = new System.Windows.Forms.TextBox();
            this.CBReverseGuideDec = new System.Windows.Forms.CheckBox();
            this.tbTrackPastMeridianOverlap = new System.Windows.Forms.TextBox();
            this.label40 = new System.Windows.Forms.Label();
            this.CBReverseGuideRA = new System.Windows.Forms.CheckBox();
            this.label39 = new System.Windows.Forms.Label();
            this.CBDontReverseCrossing = new System.Windows.Forms.CheckBox();
            this.label56 = new System.Windows.Forms.Label();
            this.TBCalPointsPoleDistance = new System.Windows.Forms.TextBox();
            this.CBAutoLoadPXPFile = new System.Windows.Forms.CheckBox();
            this.CBUseAxtiveXPXP = new System.Windows.Forms.CheckBox();
            this.TCTelescopeInfo = new System.Windows.Forms.TabPage();
            this.BTOpenDataFolder = new System.Windows.Forms.Button();
            this.BTViewReadMe = new System.Windows.Forms.Button();
            this.label25 = new System.Windows.Forms.Label();
            this.TBFolderForPrograms = new System.Windows.Forms.TextBox();
            this.TBFolderForCymeRaCFG = new System.Windows.Forms.TextBox();
            this.TBDescription = new System.Windows.Forms.TextBox();
            this.TBName = new System.Windows.Forms.TextBox();
            this.label33 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.TBLatitudeDecimal = new System.Windows.Forms.TextBox();
            this.CBElMeters = new System.Windows.Forms.CheckBox();
            this.TBLongitudeDecimal = new System.Windows.Forms.TextBox();
            this.CBElFeet = new System.Windows.Forms.CheckBox();
            this.CBNorth = new System.Windows.Forms.CheckBox();
            this.CBEast = new System.Windows.Forms.CheckBox();
            this.TBElevation = new System.Windows.Forms.TextBox();
            this.CBSouth = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.TBLongitude = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.TBLatitude = new System.Windows.Forms.TextBox();
            this.CBWest = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.TBAperture = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TBFocalLength = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.RBTelInfMeters = new System.Windows.Forms.RadioButton();
            this.RBTelInfInches = new System.Windows.Forms.RadioButton();
            this.TBArea = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.BTHelp = new System.Windows.Forms.Button();
            this.ButOk = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.MountParmsII = new System.Windows.Forms.TabPage();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.label77 = new System.Windows.Forms.Label();
            this.TBSlewEndTrackOrMoveSec = new System.Windows.Forms.TextBox();
            this.label78 = new System.Windows.Forms.Label();
            this.TBSlewEndTrackOrMovePri = new System.Windows.Forms.TextBox();
            this.label75 = new System.Windows.Forms.Label();
            this.TBSlewThresholdSec = new System.Windows.Forms.TextBox();
            this.label76 = new System.Windows.Forms.Label();
            this.TBSlewThresholdPri = new System.Windows.Forms.TextBox();
            this.label74 = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.CBOpenLoopTrackingDuringSlewEndPri = new System.Windows.Forms.CheckBox();
            this.CBOpenLoopTrackingDuringSlewEndSec = new System.Windows.Forms.CheckBox();
            this.label72 = new System.Windows.Forms.Label();
            this.TBTrackingAfterSlewTimeSec = new System.Windows.Forms.TextBox();
            this.label71 = new System.Windows.Forms.Label();
            this.TBTrackingAfterSlewTimePri = new System.Windows.Forms.TextBox();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.BT_Help_ParmsII = new System.Windows.Forms.Button();
            this.BT_Cancel_ParmsII = new System.Windows.Forms.Button();
            this.BT_OK_ParmsII = new System.Windows.Forms.Button();
            this.TCCameraStuff = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label57 = new System.Windows.Forms.Label();
            this.TBCameraDownloadTime = new System.Windows.Forms.TextBox();
            this.TBSGPCameraName = new System.Windows.Forms.TextBox();
            this.RBCameraSGP = new System.Windows.Forms.RadioButton();
            this.BTHelpCam = new System.Windows.Forms.Button();
            this.BTOKCam = new System.Windows.Forms.Button();
            this.RBUseAtlasCam = new System.Windows.Forms.RadioButton();
            this.BTCancelCam = new System.Windows.Forms.Button();
            this.TBCameraIPAddress = new System.Windows.Forms.TextBox();
            this.RBUseDSSCamera = new System.Windows.Forms.RadioButton();
            this.label53 = new System.Windows.Forms.Label();
            this.TBSolveFieldCommand = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.TBCameraPortNum = new System.Windows.Forms.TextBox();
            this.TBCameraWebAddress = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.RBUseIPCamera = new System.Windows.Forms.RadioButton();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.RBUseAstrometry = new System.Windows.Forms.RadioButton();
            this.RBUsePlatesolve2 = new System.Windows.Forms.RadioButton();
            this.label24 = new System.Windows.Forms.Label();
            this.TBPlateSolve2Regions = new System.Windows.Forms.TextBox();
            this.RBUsePlatesolve3 = new System.Windows.Forms.RadioButton();
            this.RBCameraNebulosity3 = new System.Windows.Forms.RadioButton();
            this.RBCameraFile = new System.Windows.Forms.RadioButton();
            this.RBCameraNebulosity = new System.Windows.Forms.RadioButton();
            this.RBCameraAstroArt = new System.Windows.Forms.RadioButton();
            this.RBCameraNone = new System.Windows.Forms.RadioButton();
            this.RBCameraMaxim = new System.Windows.Forms.RadioButton();
            this.label11 = new System.Windows.Forms.Label();
            this.TBFOVY = new System.Windows.Forms.TextBox();
            this.TBFOVX = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.TBXPixels = new System.Windows.Forms.TextBox();
            this.TBYPixels = new System.Windows.Forms.TextBox();
            this.LBTelFocalLen = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.BTCalcFOV = new System.Windows.Forms.Button();
            this.TBXMicPix = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.TBYMicPix = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.PrecessCalc = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
            this.TCPotentiometers.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.TCAscom.SuspendLayout();
            this.TCHorizonFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PBAltLimit)).BeginInit();
            this.TCMiscellaneous.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.GPScriptOnError.SuspendLayout();
            this.TCScopeEncoders.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.TCMountParms.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.TCTelescopeInfo.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.MountParmsII.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.TCCameraStuff.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.PrecessCalc.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.SynchronizingObject = this;
            this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
            // 
            // BackWorkerFindSerialPorts
            // 
            this.BackWorkerFindSerialPorts.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackWorkerFindSerialPorts_DoWork);
            this.BackWorkerFindSerialPorts.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackWorkerFindSerialPorts_RunWorkerCompleted);
            // 
            // TCPotentiometers
            // 
            this.TCPotentiometers.Controls.Add(this.groupBox15);
            this.TCPotentiometers.Controls.Add(this.label70);
            this.TCPotentiometers.Controls.Add(this.TBPotInputOhmsAl);
            this.TCPotentiometers.Controls.Add(this.TBPotInputOhmsAz);
            this.TCPotentiometers.Controls.Add(this.label69);
            this.TCPotentiometers.Controls.Add(this.label68);
            this.TCPotentiometers.Controls.Add(this.label67);
            this.TCPotentiometers.Controls.Add(this.TBPotAtoDVoltRef);
            this.TCPotentiometers.Controls.Add(this.TBPotAtoDCounts);
            this.TCPotentiometers.Controls.Add(this.label66);
            this.TCPotentiometers.Controls.Add(this.TBPotOffsetAl);
            this.TCPotentiometers.Controls.Add(this.TBPotOffsetAz);
            this.TCPotentiometers.Controls.Add(this.label65);
            this.TCPotentiometers.Controls.Add(this.TBPotGainAl);
            this.TCPotentiometers.Controls.Add(this.TBPotGainAz);
            this.TCPotentiometers.Controls.Add(this.label64);
            this.TCPotentiometers.Controls.Add(this.TBPotPullDownOhmsAl);
            this.TCPotentiometers.Controls.Add(this.TBPotPullDownOhmsAz);
            this.TCPotentiometers.Controls.Add(this.TBPotMotionAl);
            this.TCPotentiometers.Controls.Add(this.label63);
            this.TCPotentiometers.Controls.Add(this.TBPotMotionAz);
            this.TCPotentiometers.Controls.Add(this.TBPotResAl);
            this.TCPotentiometers.Controls.Add(this.label14);
            this.TCPotentiometers.Controls.Add(this.TBPotResAz);
            this.TCPotentiometers.Controls.Add(this.label62);
            this.TCPotentiometers.Controls.Add(this.label61);
            this.TCPotentiometers.Controls.Add(this.TBPotVoltsAl);
            this.TCPotentiometers.Controls.Add(this.label60);
            this.TCPotentiometers.Controls.Add(this.TBPotVoltsAz);
            this.TCPotentiometers.Controls.Add(this.BTHelp6);
            this.TCPotentiometers.Controls.Add(this.OK6);
            this.TCPotentiometers.Controls.Add(this.Cancel6);
            this.TCPotentiometers.Controls.Add(this.CBUsePotAl);
            this.TCPotentiometers.Controls.Add(this.label9);
            this.TCPotentiometers.Controls.Add(this.CBReversePotAl);
            this.TCPotentiometers.Controls.Add(this.CBReversePotAz);
            this.TCPotentiometers.Controls.Add(this.TBPotWindowAl);
            this.TCPotentiometers.Controls.Add(this.TBPotWindowAz);
            this.TCPotentiometers.Controls.Add(this.CBUsePotAz);
            this.TCPotentiometers.Location = new System.Drawing.Point(4, 22);
            this.TCPotentiometers.Name = "TCPotentiometers";
            this.TCPotentiometers.Size = new System.Drawing.Size(702, 381);
            this.TCPotentiometers.TabIndex = 7;
            this.TCPotentiometers.Text = "Potentiometers";
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.label84);
            this.groupBox15.Controls.Add(this.label83);
            this.groupBox15.Controls.Add(this.label82);
            this.groupBox15.Controls.Add(this.label81);
            this.groupBox15.Controls.Add(this.label80);
            this.groupBox15.Controls.Add(this.label79);
            this.groupBox15.Controls.Add(this.CBDoNonLinearAltitude);
            this.groupBox15.Controls.Add(this.TBLengthB);
            this.groupBox15.Controls.Add(this.TBLengthZenith);
            this.groupBox15.Controls.Add(this.TBLengthA);
            this.groupBox15.Controls.Add(this.TBLengthHorizon);
            this.groupBox15.Controls.Add(this.TBLengthC);
            this.groupBox15.Controls.Add(this.TBAngleOffset);
            this.groupBox15.Location = new System.Drawing.Point(443, 105);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(226, 215);
            this.groupBox15.TabIndex = 140;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "Non Linear Altitude";
            // 
            // label84
            // 
            this.label84.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.label84.Location = new System.Drawing.Point(91, 183);
            this.label84.Name = "label84";
            this.label84.Size = new System.Drawing.Size(124, 18);
            this.label84.TabIndex = 144;
            this.label84.Text = "Length Zenith";
            this.label84.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label83
            // 
            this.label83.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.label83.Location = new System.Drawing.Point(92, 155);
            this.label83.Name = "label83";
            this.label83.Size = new System.Drawing.Size(124, 18);
            this.label83.TabIndex = 143;
            this.label83.Text = "Length Horizon";
            this.label83.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label82
            // 
            this.label82.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.label82.Location = new System.Drawing.Point(92, 129);
            this.label82.Name = "label82";
            this.label82.Size = new System.Drawing.Size(124, 18);
            this.label82.TabIndex = 142;
            this.label82.Text = "Angle Offset";
            this.label82.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label81
            // 
            this.label81.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.label81.Location = new System.Drawing.Point(92, 105);
            this.label81.Name = "label81";
            this.label81.Size = new System.Drawing.Size(124, 18);
            this.label81.TabIndex = 141;
            this.label81.Text = "Length \"C\"";
            this.label81.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label80
            // 
            this.label80.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.label80.Location = new System.Drawing.Point(92, 79);
            this.label80.Name = "label80";
            this.label80.Size = new System.Drawing.Size(124, 18);
            this.label80.TabIndex = 140;
            this.label80.Text = "Length \"B\"";
            this.label80.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label79
            // 
            this.label79.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.label79.Location = new System.Drawing.Point(92, 57);
            this.label79.Name = "label79";
            this.label79.Size = new System.Drawing.Size(124, 18);
            this.label79.TabIndex = 133;
            this.label79.Text = "Length \"A\"";
            this.label79.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CBDoNonLinearAltitude
            // 
            this.CBDoNonLinearAltitude.Location = new System.Drawing.Point(6, 24);
            this.CBDoNonLinearAltitude.Name = "CBDoNonLinearAltitude";
            this.CBDoNonLinearAltitude.Size = new System.Drawing.Size(160, 20);
            this.CBDoNonLinearAltitude.TabIndex = 139;
            this.CBDoNonLinearAltitude.TabStop = false;
            this.CBDoNonLinearAltitude.Text = "Use Non-Linear Altitude";
            this.CBDoNonLinearAltitude.CheckedChanged += new System.EventHandler(this.CBDoNonLinearAltitude_CheckedChanged);
            // 
            // TBLengthB
            // 
            this.TBLengthB.AcceptsReturn = true;
            this.TBLengthB.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBLengthB.Location = new System.Drawing.Point(6, 78);
            this.TBLengthB.Multiline = true;
            this.TBLengthB.Name = "TBLengthB";
            this.TBLengthB.Size = new System.Drawing.Size(80, 22);
            this.TBLengthB.TabIndex = 138;
            this.TBLengthB.Text = "63400";
            this.TBLengthB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBLengthB.TextChanged += new System.EventHandler(this.TBLengthB_TextChanged);
            this.TBLengthB.Leave += new System.EventHandler(this.TBLengthB_Leave);
            // 
            // TBLengthZenith
            // 
            this.TBLengthZenith.AcceptsReturn = true;
            this.TBLengthZenith.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBLengthZenith.Location = new System.Drawing.Point(5, 183);
            this.TBLengthZenith.Multiline = true;
            this.TBLengthZenith.Name = "TBLengthZenith";
            this.TBLengthZenith.Size = new System.Drawing.Size(80, 22);
            this.TBLengthZenith.TabIndex = 133;
            this.TBLengthZenith.Text = "10.0";
            this.TBLengthZenith.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBLengthZenith.TextChanged += new System.EventHandler(this.TBLengthZenith_TextChanged);
            this.TBLengthZenith.Leave += new System.EventHandler(this.TBLengthZenith_Leave);
            // 
            // TBLengthA
            // 
            this.TBLengthA.AcceptsReturn = true;
            this.TBLengthA.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBLengthA.Location = new System.Drawing.Point(6, 53);
            this.TBLengthA.Multiline = true;
            this.TBLengthA.Name = "TBLengthA";
            this.TBLengthA.Size = new System.Drawing.Size(80, 22);
            this.TBLengthA.TabIndex = 134;
            this.TBLengthA.Text = "360";
            this.TBLengthA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBLengthA.TextChanged += new System.EventHandler(this.TBLengthA_TextChanged);
            this.TBLengthA.Leave += new System.EventHandler(this.TBLengthA_Leave);
            // 
            // TBLengthHorizon
            // 
            this.TBLengthHorizon.AcceptsReturn = true;
            this.TBLengthHorizon.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBLengthHorizon.Location = new System.Drawing.Point(6, 155);
            this.TBLengthHorizon.Multiline = true;
            this.TBLengthHorizon.Name = "TBLengthHorizon";
            this.TBLengthHorizon.Size = new System.Drawing.Size(80, 22);
            this.TBLengthHorizon.TabIndex = 137;
            this.TBLengthHorizon.Text = "0.0";
            this.TBLengthHorizon.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBLengthHorizon.TextChanged += new System.EventHandler(this.TBLengthHorizon_TextChanged);
            this.TBLengthHorizon.Leave += new System.EventHandler(this.TBLengthHorizon_Leave);
            // 
            // TBLengthC
            // 
            this.TBLengthC.AcceptsReturn = true;
            this.TBLengthC.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBLengthC.Location = new System.Drawing.Point(6, 104);
            this.TBLengthC.Multiline = true;
            this.TBLengthC.Name = "TBLengthC";
            this.TBLengthC.Size = new System.Drawing.Size(80, 22);
            this.TBLengthC.TabIndex = 135;
            this.TBLengthC.Text = "20000";
            this.TBLengthC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBLengthC.TextChanged += new System.EventHandler(this.TBLengthC_TextChanged);
            this.TBLengthC.Leave += new System.EventHandler(this.TBLengthC_Leave);
            // 
            // TBAngleOffset
            // 
            this.TBAngleOffset.AcceptsReturn = true;
            this.TBAngleOffset.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBAngleOffset.Location = new System.Drawing.Point(6, 129);
            this.TBAngleOffset.Multiline = true;
            this.TBAngleOffset.Name = "TBAngleOffset";
            this.TBAngleOffset.Size = new System.Drawing.Size(80, 22);
            this.TBAngleOffset.TabIndex = 136;
            this.TBAngleOffset.Text = "1.0";
            this.TBAngleOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBAngleOffset.TextChanged += new System.EventHandler(this.TBAngleOffset_TextChanged);
            this.TBAngleOffset.Leave += new System.EventHandler(this.TBAngleOffset_Leave);
            // 
            // label70
            // 
            this.label70.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label70.Location = new System.Drawing.Point(110, 122);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(195, 26);
            this.label70.TabIndex = 130;
            this.label70.Text = "Input Resistor (ohms)";
            this.label70.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TBPotInputOhmsAl
            // 
            this.TBPotInputOhmsAl.AcceptsReturn = true;
            this.TBPotInputOhmsAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotInputOhmsAl.Location = new System.Drawing.Point(312, 122);
            this.TBPotInputOhmsAl.Multiline = true;
            this.TBPotInputOhmsAl.Name = "TBPotInputOhmsAl";
            this.TBPotInputOhmsAl.Size = new System.Drawing.Size(80, 28);
            this.TBPotInputOhmsAl.TabIndex = 132;
            this.TBPotInputOhmsAl.Text = "63400";
            this.TBPotInputOhmsAl.TextChanged += new System.EventHandler(this.TBPotInputOhmsAl_TextChanged);
            this.TBPotInputOhmsAl.Leave += new System.EventHandler(this.TBPotInputOhmsAl_Leave);
            // 
            // TBPotInputOhmsAz
            // 
            this.TBPotInputOhmsAz.AcceptsReturn = true;
            this.TBPotInputOhmsAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotInputOhmsAz.Location = new System.Drawing.Point(30, 122);
            this.TBPotInputOhmsAz.Multiline = true;
            this.TBPotInputOhmsAz.Name = "TBPotInputOhmsAz";
            this.TBPotInputOhmsAz.Size = new System.Drawing.Size(80, 28);
            this.TBPotInputOhmsAz.TabIndex = 131;
            this.TBPotInputOhmsAz.Text = "63400";
            this.TBPotInputOhmsAz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBPotInputOhmsAz.TextChanged += new System.EventHandler(this.TBPotInputOhmsAz_TextChanged);
            this.TBPotInputOhmsAz.Leave += new System.EventHandler(this.TBPotInputOhmsAz_Leave);
            // 
            // label69
            // 
            this.label69.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.label69.Location = new System.Drawing.Point(442, 3);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(166, 26);
            this.label69.TabIndex = 129;
            this.label69.Text = "A/D Characteristics";
            this.label69.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label68
            // 
            this.label68.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label68.Location = new System.Drawing.Point(531, 63);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(138, 26);
            this.label68.TabIndex = 128;
            this.label68.Text = "Voltage Reference";
            this.label68.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label67
            // 
            this.label67.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label67.Location = new System.Drawing.Point(531, 31);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(151, 26);
            this.label67.TabIndex = 127;
            this.label67.Text = "Full Scale Counts";
            this.label67.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TBPotAtoDVoltRef
            // 
            this.TBPotAtoDVoltRef.AcceptsReturn = true;
            this.TBPotAtoDVoltRef.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotAtoDVoltRef.Location = new System.Drawing.Point(445, 63);
            this.TBPotAtoDVoltRef.Multiline = true;
            this.TBPotAtoDVoltRef.Name = "TBPotAtoDVoltRef";
            this.TBPotAtoDVoltRef.Size = new System.Drawing.Size(80, 28);
            this.TBPotAtoDVoltRef.TabIndex = 126;
            this.TBPotAtoDVoltRef.Text = "1.2";
            this.TBPotAtoDVoltRef.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBPotAtoDVoltRef.TextChanged += new System.EventHandler(this.TBPotAtoDVoltRef_TextChanged);
            this.TBPotAtoDVoltRef.Leave += new System.EventHandler(this.TBPotAtoDVoltRef_Leave);
            // 
            // TBPotAtoDCounts
            // 
            this.TBPotAtoDCounts.AcceptsReturn = true;
            this.TBPotAtoDCounts.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotAtoDCounts.Location = new System.Drawing.Point(445, 29);
            this.TBPotAtoDCounts.Multiline = true;
            this.TBPotAtoDCounts.Name = "TBPotAtoDCounts";
            this.TBPotAtoDCounts.Size = new System.Drawing.Size(80, 28);
            this.TBPotAtoDCounts.TabIndex = 125;
            this.TBPotAtoDCounts.Text = "2048";
            this.TBPotAtoDCounts.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBPotAtoDCounts.TextChanged += new System.EventHandler(this.TBPotAtoDCounts_TextChanged);
            this.TBPotAtoDCounts.Leave += new System.EventHandler(this.TBPotAtoDCounts_Leave);
            // 
            // label66
            // 
            this.label66.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label66.Location = new System.Drawing.Point(121, 217);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(168, 26);
            this.label66.TabIndex = 120;
            this.label66.Text = "------Offset-------";
            this.label66.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TBPotOffsetAl
            // 
            this.TBPotOffsetAl.AcceptsReturn = true;
            this.TBPotOffsetAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotOffsetAl.Location = new System.Drawing.Point(312, 217);
            this.TBPotOffsetAl.Multiline = true;
            this.TBPotOffsetAl.Name = "TBPotOffsetAl";
            this.TBPotOffsetAl.Size = new System.Drawing.Size(80, 28);
            this.TBPotOffsetAl.TabIndex = 122;
            this.TBPotOffsetAl.Text = "0.0";
            this.TBPotOffsetAl.TextChanged += new System.EventHandler(this.TBPotOffsetAl_TextChanged);
            this.TBPotOffsetAl.Leave += new System.EventHandler(this.TBPotOffsetAl_Leave);
            // 
            // TBPotOffsetAz
            // 
            this.TBPotOffsetAz.AcceptsReturn = true;
            this.TBPotOffsetAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotOffsetAz.Location = new System.Drawing.Point(30, 217);
            this.TBPotOffsetAz.Multiline = true;
            this.TBPotOffsetAz.Name = "TBPotOffsetAz";
            this.TBPotOffsetAz.Size = new System.Drawing.Size(80, 28);
            this.TBPotOffsetAz.TabIndex = 121;
            this.TBPotOffsetAz.Text = "0.0";
            this.TBPotOffsetAz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBPotOffsetAz.TextChanged += new System.EventHandler(this.TBPotOffsetAz_TextChanged);
            this.TBPotOffsetAz.Leave += new System.EventHandler(this.TBPotOffsetAz_Leave);
            // 
            // label65
            // 
            this.label65.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label65.Location = new System.Drawing.Point(121, 185);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(168, 26);
            this.label65.TabIndex = 117;
            this.label65.Text = "---------Gain--------";
            this.label65.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TBPotGainAl
            // 
            this.TBPotGainAl.AcceptsReturn = true;
            this.TBPotGainAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotGainAl.Location = new System.Drawing.Point(312, 185);
            this.TBPotGainAl.Multiline = true;
            this.TBPotGainAl.Name = "TBPotGainAl";
            this.TBPotGainAl.Size = new System.Drawing.Size(80, 28);
            this.TBPotGainAl.TabIndex = 119;
            this.TBPotGainAl.Text = "1.0";
            this.TBPotGainAl.TextChanged += new System.EventHandler(this.TBPotGainAl_TextChanged);
            this.TBPotGainAl.Leave += new System.EventHandler(this.TBPotGainAl_Leave);
            // 
            // TBPotGainAz
            // 
            this.TBPotGainAz.AcceptsReturn = true;
            this.TBPotGainAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotGainAz.Location = new System.Drawing.Point(30, 185);
            this.TBPotGainAz.Multiline = true;
            this.TBPotGainAz.Name = "TBPotGainAz";
            this.TBPotGainAz.Size = new System.Drawing.Size(80, 28);
            this.TBPotGainAz.TabIndex = 118;
            this.TBPotGainAz.Text = "1.0";
            this.TBPotGainAz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBPotGainAz.TextChanged += new System.EventHandler(this.TBPotGainAz_TextChanged);
            this.TBPotGainAz.Leave += new System.EventHandler(this.TBPotGainAz_Leave);
            // 
            // label64
            // 
            this.label64.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label64.Location = new System.Drawing.Point(116, 154);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(189, 26);
            this.label64.TabIndex = 114;
            this.label64.Text = "Pull Down Resistor (ohms)";
            this.label64.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TBPotPullDownOhmsAl
            // 
            this.TBPotPullDownOhmsAl.AcceptsReturn = true;
            this.TBPotPullDownOhmsAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotPullDownOhmsAl.Location = new System.Drawing.Point(312, 154);
            this.TBPotPullDownOhmsAl.Multiline = true;
            this.TBPotPullDownOhmsAl.Name = "TBPotPullDownOhmsAl";
            this.TBPotPullDownOhmsAl.Size = new System.Drawing.Size(80, 28);
            this.TBPotPullDownOhmsAl.TabIndex = 116;
            this.TBPotPullDownOhmsAl.Text = "20000";
            this.TBPotPullDownOhmsAl.TextChanged += new System.EventHandler(this.TBPotPullDownOhmsAl_TextChanged);
            this.TBPotPullDownOhmsAl.Leave += new System.EventHandler(this.TBPotPullDownOhmsAl_Leave);
            // 
            // TBPotPullDownOhmsAz
            // 
            this.TBPotPullDownOhmsAz.AcceptsReturn = true;
            this.TBPotPullDownOhmsAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotPullDownOhmsAz.Location = new System.Drawing.Point(30, 154);
            this.TBPotPullDownOhmsAz.Multiline = true;
            this.TBPotPullDownOhmsAz.Name = "TBPotPullDownOhmsAz";
            this.TBPotPullDownOhmsAz.Size = new System.Drawing.Size(80, 28);
            this.TBPotPullDownOhmsAz.TabIndex = 115;
            this.TBPotPullDownOhmsAz.Text = "20000";
            this.TBPotPullDownOhmsAz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBPotPullDownOhmsAz.TextChanged += new System.EventHandler(this.TBPotPullDownOhmsAz_TextChanged);
            this.TBPotPullDownOhmsAz.Leave += new System.EventHandler(this.TBPotPullDownOhmsAz_Leave);
            // 
            // TBPotMotionAl
            // 
            this.TBPotMotionAl.AcceptsReturn = true;
            this.TBPotMotionAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotMotionAl.Location = new System.Drawing.Point(312, 91);
            this.TBPotMotionAl.Multiline = true;
            this.TBPotMotionAl.Name = "TBPotMotionAl";
            this.TBPotMotionAl.Size = new System.Drawing.Size(80, 28);
            this.TBPotMotionAl.TabIndex = 113;
            this.TBPotMotionAl.Text = "360";
            this.TBPotMotionAl.TextChanged += new System.EventHandler(this.TBPotMotionAl_TextChanged);
            this.TBPotMotionAl.Leave += new System.EventHandler(this.TBPotMotionAl_Leave);
            // 
            // label63
            // 
            this.label63.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label63.Location = new System.Drawing.Point(110, 92);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(198, 26);
            this.label63.TabIndex = 111;
            this.label63.Text = "--Pot Motion (Degrees)--";
            this.label63.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TBPotMotionAz
            // 
            this.TBPotMotionAz.AcceptsReturn = true;
            this.TBPotMotionAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotMotionAz.Location = new System.Drawing.Point(29, 91);
            this.TBPotMotionAz.Multiline = true;
            this.TBPotMotionAz.Name = "TBPotMotionAz";
            this.TBPotMotionAz.Size = new System.Drawing.Size(80, 28);
            this.TBPotMotionAz.TabIndex = 112;
            this.TBPotMotionAz.Text = "360";
            this.TBPotMotionAz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBPotMotionAz.TextChanged += new System.EventHandler(this.TBPotMotionAz_TextChanged);
            this.TBPotMotionAz.Leave += new System.EventHandler(this.TBPotMotionAz_Leave);
            // 
            // TBPotResAl
            // 
            this.TBPotResAl.AcceptsReturn = true;
            this.TBPotResAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotResAl.Location = new System.Drawing.Point(312, 60);
            this.TBPotResAl.Multiline = true;
            this.TBPotResAl.Name = "TBPotResAl";
            this.TBPotResAl.Size = new System.Drawing.Size(80, 28);
            this.TBPotResAl.TabIndex = 110;
            this.TBPotResAl.Text = "5000.0";
            this.TBPotResAl.TextChanged += new System.EventHandler(this.TBPotResAl_TextChanged);
            this.TBPotResAl.Leave += new System.EventHandler(this.TBPotResAl_Leave);
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label14.Location = new System.Drawing.Point(110, 61);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(198, 26);
            this.label14.TabIndex = 108;
            this.label14.Text = "--Pot Reistance (Ohms)--";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TBPotResAz
            // 
            this.TBPotResAz.AcceptsReturn = true;
            this.TBPotResAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotResAz.Location = new System.Drawing.Point(29, 60);
            this.TBPotResAz.Multiline = true;
            this.TBPotResAz.Name = "TBPotResAz";
            this.TBPotResAz.Size = new System.Drawing.Size(80, 28);
            this.TBPotResAz.TabIndex = 109;
            this.TBPotResAz.Text = "5000.0";
            this.TBPotResAz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBPotResAz.TextChanged += new System.EventHandler(this.TBPotResAz_TextChanged);
            this.TBPotResAz.Leave += new System.EventHandler(this.TBPotResAz_Leave);
            // 
            // label62
            // 
            this.label62.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.label62.Location = new System.Drawing.Point(297, 1);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(116, 26);
            this.label62.TabIndex = 107;
            this.label62.Text = "Secondary Axis";
            this.label62.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label61
            // 
            this.label61.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.label61.Location = new System.Drawing.Point(8, 0);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(116, 26);
            this.label61.TabIndex = 106;
            this.label61.Text = "Primary Axis";
            this.label61.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TBPotVoltsAl
            // 
            this.TBPotVoltsAl.AcceptsReturn = true;
            this.TBPotVoltsAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotVoltsAl.Location = new System.Drawing.Point(312, 29);
            this.TBPotVoltsAl.Multiline = true;
            this.TBPotVoltsAl.Name = "TBPotVoltsAl";
            this.TBPotVoltsAl.Size = new System.Drawing.Size(80, 28);
            this.TBPotVoltsAl.TabIndex = 105;
            this.TBPotVoltsAl.Text = "5.0";
            this.TBPotVoltsAl.TextChanged += new System.EventHandler(this.TBPotVoltsAl_TextChanged);
            this.TBPotVoltsAl.Leave += new System.EventHandler(this.TBPotVoltsAl_Leave);
            // 
            // label60
            // 
            this.label60.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label60.Location = new System.Drawing.Point(110, 30);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(198, 26);
            this.label60.TabIndex = 103;
            this.label60.Text = "--Pot Supply Volts (5.0)--";
            this.label60.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TBPotVoltsAz
            // 
            this.TBPotVoltsAz.AcceptsReturn = true;
            this.TBPotVoltsAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotVoltsAz.Location = new System.Drawing.Point(29, 29);
            this.TBPotVoltsAz.Multiline = true;
            this.TBPotVoltsAz.Name = "TBPotVoltsAz";
            this.TBPotVoltsAz.Size = new System.Drawing.Size(80, 28);
            this.TBPotVoltsAz.TabIndex = 104;
            this.TBPotVoltsAz.Text = "5.0";
            this.TBPotVoltsAz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBPotVoltsAz.TextChanged += new System.EventHandler(this.TBPotVoltsAz_TextChanged);
            this.TBPotVoltsAz.Leave += new System.EventHandler(this.TBPotVoltsAz_Leave);
            // 
            // BTHelp6
            // 
            this.BTHelp6.Location = new System.Drawing.Point(614, 342);
            this.BTHelp6.Name = "BTHelp6";
            this.BTHelp6.Size = new System.Drawing.Size(73, 28);
            this.BTHelp6.TabIndex = 76;
            this.BTHelp6.Text = "Help";
            this.BTHelp6.Click += new System.EventHandler(this.BTHelp6_Click);
            // 
            // OK6
            // 
            this.OK6.Location = new System.Drawing.Point(443, 342);
            this.OK6.Name = "OK6";
            this.OK6.Size = new System.Drawing.Size(74, 28);
            this.OK6.TabIndex = 74;
            this.OK6.Text = "OK";
            this.OK6.Click += new System.EventHandler(this.OK6_Click);
            // 
            // Cancel6
            // 
            this.Cancel6.Location = new System.Drawing.Point(534, 342);
            this.Cancel6.Name = "Cancel6";
            this.Cancel6.Size = new System.Drawing.Size(74, 28);
            this.Cancel6.TabIndex = 75;
            this.Cancel6.Text = "Cancel";
            this.Cancel6.Click += new System.EventHandler(this.Cancel6_Click);
            // 
            // CBUsePotAl
            // 
            this.CBUsePotAl.Location = new System.Drawing.Point(186, 314);
            this.CBUsePotAl.Name = "CBUsePotAl";
            this.CBUsePotAl.Size = new System.Drawing.Size(195, 32);
            this.CBUsePotAl.TabIndex = 70;
            this.CBUsePotAl.TabStop = false;
            this.CBUsePotAl.Text = "Use Supervisory Pot Dec/Alt";
            this.CBUsePotAl.CheckedChanged += new System.EventHandler(this.CBUsePotAl_CheckedChanged);
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label9.Location = new System.Drawing.Point(109, 251);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(195, 26);
            this.label9.TabIndex = 36;
            this.label9.Text = "Shutdown Threshold (Degs)";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CBReversePotAl
            // 
            this.CBReversePotAl.Location = new System.Drawing.Point(186, 288);
            this.CBReversePotAl.Name = "CBReversePotAl";
            this.CBReversePotAl.Size = new System.Drawing.Size(160, 32);
            this.CBReversePotAl.TabIndex = 72;
            this.CBReversePotAl.TabStop = false;
            this.CBReversePotAl.Text = "Reverse Supervise Dec/Alt";
            this.CBReversePotAl.CheckedChanged += new System.EventHandler(this.CBReversePotAl_CheckedChanged);
            // 
            // CBReversePotAz
            // 
            this.CBReversePotAz.Location = new System.Drawing.Point(4, 288);
            this.CBReversePotAz.Name = "CBReversePotAz";
            this.CBReversePotAz.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBReversePotAz.Size = new System.Drawing.Size(160, 32);
            this.CBReversePotAz.TabIndex = 71;
            this.CBReversePotAz.TabStop = false;
            this.CBReversePotAz.Text = "Reverse Supervise RA/Az";
            this.CBReversePotAz.CheckedChanged += new System.EventHandler(this.CBReversePotAz_CheckedChanged);
            // 
            // TBPotWindowAl
            // 
            this.TBPotWindowAl.AcceptsReturn = true;
            this.TBPotWindowAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotWindowAl.Location = new System.Drawing.Point(311, 251);
            this.TBPotWindowAl.Multiline = true;
            this.TBPotWindowAl.Name = "TBPotWindowAl";
            this.TBPotWindowAl.Size = new System.Drawing.Size(80, 28);
            this.TBPotWindowAl.TabIndex = 66;
            this.TBPotWindowAl.Text = "10.0";
            this.TBPotWindowAl.TextChanged += new System.EventHandler(this.TBAlPotWindow_TextChanged);
            this.TBPotWindowAl.Leave += new System.EventHandler(this.TBAlPotWindow_Leave);
            // 
            // TBPotWindowAz
            // 
            this.TBPotWindowAz.AcceptsReturn = true;
            this.TBPotWindowAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.TBPotWindowAz.Location = new System.Drawing.Point(29, 251);
            this.TBPotWindowAz.Multiline = true;
            this.TBPotWindowAz.Name = "TBPotWindowAz";
            this.TBPotWindowAz.Size = new System.Drawing.Size(80, 28);
            this.TBPotWindowAz.TabIndex = 65;
            this.TBPotWindowAz.Text = "10.0";
            this.TBPotWindowAz.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBPotWindowAz.TextChanged += new System.EventHandler(this.TBAzPotWindow_TextChanged);
            this.TBPotWindowAz.Leave += new System.EventHandler(this.TBAzPotWindow_Leave);
            // 
            // CBUsePotAz
            // 
            this.CBUsePotAz.Location = new System.Drawing.Point(4, 314);
            this.CBUsePotAz.Name = "CBUsePotAz";
            this.CBUsePotAz.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBUsePotAz.Size = new System.Drawing.Size(160, 32);
            this.CBUsePotAz.TabIndex = 69;
            this.CBUsePotAz.TabStop = false;
            this.CBUsePotAz.Text = "Use Supervisory Pot RA/Az";
            this.CBUsePotAz.CheckedChanged += new System.EventHandler(this.CBUsePotAz_CheckedChanged);
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.TBRightAscJNow);
            this.groupBox10.Controls.Add(this.label45);
            this.groupBox10.Controls.Add(this.TBDecJNow);
            this.groupBox10.Controls.Add(this.label46);
            this.groupBox10.Controls.Add(this.TBRightAscJ2000);
            this.groupBox10.Controls.Add(this.label50);
            this.groupBox10.Controls.Add(this.TBDecJ2000);
            this.groupBox10.Controls.Add(this.label49);
            this.groupBox10.Controls.Add(this.BTConvert2J2000);
            this.groupBox10.Controls.Add(this.label48);
            this.groupBox10.Controls.Add(this.BTConvert2Now);
            this.groupBox10.Controls.Add(this.label47);
            this.groupBox10.Controls.Add(this.TBDecJ2000RO);
            this.groupBox10.Controls.Add(this.label44);
            this.groupBox10.Controls.Add(this.TBRightAscJ2000RO);
            this.groupBox10.Controls.Add(this.label43);
            this.groupBox10.Controls.Add(this.TBRightAscJNowRO);
            this.groupBox10.Controls.Add(this.TBDecJNowRO);
            this.groupBox10.Location = new System.Drawing.Point(129, 75);
            this.groupBox10.Name = "groupBox10";
            InitializeComponentPart2();
            InitializeComponentPart3();
            InitializeComponentPart4();
        }
    }
}
