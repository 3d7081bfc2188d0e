/*
 * Builds and prepares the main telescope control window. The constructor lays out the designer
 * controls, attaches balloon tool tips, moves and widens controls when running on Linux, and hides
 * debug widgets. AddressIt must run next. It links the window to a TelControl and a Config, docks
 * the window at the top right of the primary screen, and applies the color scheme from
 * ColorSelection through AllRedStuff. It then restores the saved GoTo/Sync coordinates into the
 * RA/Dec boxes and waits a bounded time for the controller to report it is initialized.
 */
using MyUtils;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;
using ConfigCntrl;
using MaximCamNS;
using SatSelector;
using ScriptNS;
using Cymera;
using TelControlns;
using SRSLib;

namespace CymeRa
{
    internal partial class CymeRaWin : Form
    {
        /// <summary>
        /// Designer container that Dispose releases. It stays null when the designer adds no
        /// components to it.
        /// </summary>
        private IContainer components;
        internal bool MinimizeSoon;
        internal uint MinimizeCtr;
        private Button TBRestore;
        private Button ButTracking;
        private TextBox TBRA;
        private TextBox TBHrAng;
        private TextBox TBDecZ;
        private TextBox TBAlAng;
        private TextBox TBAzAng;
        private TextBox TBScopeLatitude;
        private TextBox tbFocusPosition;
        /// <summary>
        /// Docked position and height that AddressIt records right after it moves the window to the
        /// top right of the screen.
        /// </summary>
        private Point ScreenLocation;
        private int ScreenHeight;
        private Button ButStop;
        private Button ButDown;
        private Button ButCW;
        private Button ButCCW;
        private Button ButUpZ;
        private Button btGuide;
        private TextBox Status;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private Button ButDwnSlw;
        private Button ButUpSlw;
        private Button ButCWSlw;
        private Button ButCCWSlw;
        private TextBox TBAlError;
        private TextBox TBAzError;
        private TabPage tabPage4;
        private Button PriMotorTicks;
        private Button PriScopeTicks;
        private Button SecScopeTicks;
        private Button SecPanSpd;
        private Button PriPanSpd;
        private Button SecSlewSpd;
        private Button PriSlewSpd;
        private Button SecGuideSpd;
        private Button PriGuideSpd;
        private TextBox TBScopeLongitude;
        private Button SecMotorTicks;
        private TextBox TBCMode;
        private Label label1;
        private Button BTScript;
        private Button BTUpdatePositions;
        private Button BTPECControl;
        private Button BTOffsetRates;
        private Button BTChangeConfig;
        private Button BTHelpScope;
        private Button BTHelpCnf;
        private Button BTNumbersHelp;
        private TextBox TBMoveAz2;
        private TextBox TBMoveAl2;
        private Button PolarAlign2;
        private Button BT;
        private Button BTDoGEMFlip;
        private Button BTSetColors;
        private Button BTClose;
        private TextBox TBScopeAz;
        private TextBox TBScopeAl;
        private TabPage tabPage5;
        private TextBox TBNewDec;
        private TextBox TBNewRA;
        private Button BTInit;
        private Button BTGoTo;
        private TextBox TBICNum;
        private TextBox TBNGCNum;
        private TextBox TBDescription;
        private Button BTStar;
        private Button BTMessier;
        private Label label2;
        private Label label3;
        private Label LBAltAz;
        private Button BTScrollFileName;
        private Button BTPrevious;
        private Button BTNext;
        private TextBox TBScrollLineNum;
        private Button BTHelpGoTo;
        private Label label4;
        private TextBox TBRefract;
        private TextBox TBTimeInterval;
        private TextBox TBGenPurp;
        private Button BTPointXP;
        private TextBox TBAirMass;
        private Button BTResetBlinky;
        private Button BTDBG;
        private Button BTSelFileLine;
        private CheckBox CBJ2000;
        private TextBox TBParallacticRate;
        private Button BTAddAltAzToHorizonFile;
        private TextBox TBAlLimit;
        private Button BTCycleCommPort;
        private System.Windows.Forms.Timer ATimer;
        private Label label5;
        private TextBox TBJogDistance;
        private CheckBox CBJog;
        private Button BTHome;
        private Button BTSatTrack;
        private ToolTip TTMain;
        private Button BTAutoPEC;
        private Button BTSkyWin;
        private Button btSetPark;
        private Button btUnPark;
        private Button btPark;
        private Button BTAddLineToFile;
        private Button BTFromScope;
        private Button BTMainHelpDoc;
        private TextBox TBDeBug1;
        private Button BTSatSel;
        internal Label LBTest1;
        private Label LBConnections;
        private Label LBTCPCommands;
        private Button BTCTIOOverride;
        private CheckBox CBFakePECInput;
        private TextBox TBDeBug2;
        private TextBox TBDeBug3;
        private TextBox TBDeBug4;
        private Button BTAstrometry;
        private Button BTDel;
        private TabPage TPDome;
        private TextBox TBDomePosition;
        private Button BTConnectDome;
        private TextBox TBGoDome;
        private Button BTGoDome;
        private CheckBox CBDomeSlave;
        private Label LBDomeDriver;
        private Button BTDomeAbortSlew;
        private Button BTDisconnectDome;
        internal CheckBox CBDeadReconning;
        private Button BTShuttersClose;
        private Button BTShuttersOpen;

        /// <summary>
        /// Decimal separator handed to the constructor, stored as given.
        /// </summary>
        private string StartingDecimalSeparator;
        /// <summary>
        /// Configuration handed to AddressIt. It is null between construction and that call.
        /// </summary>
        private Config cfg;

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
        /// MyFstButtBKColor, MySlwButtBKColor and MyGuideButtBKColor are taken in AddressIt from
        /// ButCCW, ButCCWSlw and btGuide before MakeAllRed can run. MyHiButtColor is fixed there to
        /// LightPink.
        /// </summary>
        private bool MyAllRed;
        private Color MyHiButtColor;
        private Color MyFstButtBKColor;
        private Color MySlwButtBKColor;
        private Color MyGuideButtBKColor;

        private int ltctr;
        private int FlashCntr;
        private int sctoa;
        private int LCntrlrMode;
        private bool PlayedNearMFlip;
        private bool InAutoManualDecision;
        private bool WentToManual;
        private DateTime ToManualTime;
        private bool AutoAutoLockout;
        /// <summary>
        /// The constructor loop fills TCPLabelStrings at indexes 0 to TCPMaxStrings - 1. The array
        /// is sized with the literal 10, so this constant must not grow past the array length.
        /// </summary>
        private const int TCPMaxStrings = 10;
        private int tbalfunky;
        /// <summary>
        /// Jog direction codes: North 1, South 2, West 3, East 4.
        /// </summary>
        private const int JogWest = 3;
        private const int JogEast = 4;
        private const int JogNorth = 1;
        private const int JogSouth = 2;

        private PECGraph PECG;
        private RateAdjust RateWin;
        /// <summary>
        /// These static fields are shared by every CymeRaWin instance rather than held per window.
        /// </summary>
        private static Script ScriptWin;
        private static MaximCam MaxCam;
        private static Cymera.AArtDll AArtCam;
        private static double OldLat;
        private static double OldLon;
        private static int OldAlign;
        /// <summary>
        /// Filled by AddressIt from the config's saved GoTo/Sync position, possibly converted to
        /// J2000.
        /// </summary>
        private Coordinates CurrentRADec = new Coordinates();
        internal string LastFunct = "";
        internal int TCnt = 0;
        internal int FCCnt = 0;
        private string ButTrackingCopy = "";
        private string StatusCopy = "";
        private string TBRACopy = "";
        private string TBHrAngCopy = "";
        private string TBDecZCopy = "";
        private string TBAlAngCopy = "";
        private string TBAzAngCopy = "";
        private string TBAlErrorCopy = "";
        private string TBAzErrorCopy = "";
        private string TBScopeLatitudeCopy = "";
        private string TBScopeLongitudeCopy = "";
        private string tbFocusPositionCopy = "";
        /// <summary>
        /// Null until AddressIt assigns it, so anything touching TelCon must run after that call.
        /// </summary>
        private TelControl TelCon = null;
        private int MinHeight = 165;
        internal bool ReallyClose = false;
        private bool Hidden = false;
        /// <summary>
        /// Set at the end of the constructor and set again near the end of AddressIt.
        /// </summary>
        internal bool DoneWithConstructor = false;
        internal Homing HomeWin = null;
        internal bool SetHomeWindow = false;
        internal InitForm InFm = null;
        /// <summary>
        /// Created in AddressIt before SetupAllRedC, which reads its colors and would fail on null.
        /// </summary>
        private ColorSelection cs = null;
        private AllRedStuff AllRedC = new AllRedStuff();
        internal string RString = "Not Written To";
        private int SecondsForErrorScript = 0;
        private int ErrorForScriptTimeSec = 0;
        private bool first = true;
        private bool PlayedTimeout = false;
        private bool ResetCommsTimout = false;
        private bool DidAbsoluteInit = false;
        private int FirstTimer = 0;
        /// <summary>
        /// A fixed span of thirty minutes, built as hours 0, minutes 30, seconds 0.
        /// </summary>
        private TimeSpan TimeSpanTest = new TimeSpan(0, 30, 0);
        private DateTime DateTimeTest = DateTime.Now;
        private int xtm = 0;
        private double LogErrorAl = 0;
        private double LogErrorAz = 0;
        internal string TCPCommandNew = "";
        private int TCPStringPtr = 0;
        /// <summary>
        /// Ten label slots, each set to an empty string by the constructor so none starts null.
        /// </summary>
        private string[] TCPLabelStrings = new string[10];
        internal string LBTest1Text = "";
        private Process SlewOnErrorProcess = null;
        private int UpdateCntr = 0;
        private int EvrOthr = 0;
        internal int TCPConnections = 0;
        private bool DidSynchMess = false;
        internal bool ForceClose = false;
        private double LastCoordSum = 0;
        private AdjustAngles AdAng = null;
        private PointXPDisplay pxp = null;
        private PointXP6Gui pxp6 = null;
        private Astrometry Astrom = null;
        internal string ScriptFilename = "";
        internal bool DoScriptFilename = false;
        private string OriginalComment = "";
        private string ScrollFileName = "";
        private int CurrentScrollFileLine = 0;
        private bool CommentIsFromScrollFile = false;
        internal SatTracking SatTrackWin = null;
        private bool OpenSatWinFlag = false;
        internal SkyWindow SWin = null;
        internal AutoPEC AutoPECWin = null;
        private bool ArrowKey = false;
        private bool InStartSkyView = false;
        internal bool LetsStartSkyView = false;
        /// <summary>
        /// Full path made by appending a fixed file name to CNST.DataPath.
        /// </summary>
        private string WindowLocationData = CNST.DataPath + "WindowDataCymeRa.txt";
        private int WindowChanged = 0;
        private SatelliteSelector satSel = null;

        //------------------------------------------------------------
        
        internal CymeRaWin(string SDS)
        {
            //--------------------------------------
            //             Constructor......
            //--------------------------------------

            //-------------------
            // start these things up right away.
            StartingDecimalSeparator = SDS;
            
            // Tries InitializeComponent up to three times. The first two failures are swallowed
            // and the call repeated. The third call is unguarded, so its exception leaves the
            // constructor.
            try { InitializeComponent(); }
            catch
            { try { InitializeComponent(); }
              catch
              { InitializeComponent();  }
            }

            //---------------------
            // Setup tool tips
            TTMain.Active = true;
            // Balloon style, and ShowAlways lets tips appear even when the window is not the
            // active one.
            TTMain.IsBalloon = true;
            TTMain.ShowAlways = true;

            TTMain.SetToolTip(BTPointXP, "Click to bring up POINTXP Model.  RIght Click to Clear Calibration points");
            TTMain.SetToolTip(ButStop, "Click here to stop all scope movement");
            TTMain.SetToolTip(ButTracking, "Click here to start tracking if currently stopped.");

            TTMain.SetToolTip(Status, "Message window.....");

            TTMain.SetToolTip(TBRA, "Current Scope Right Ascension");
            TTMain.SetToolTip(TBHrAng, "Current Scope Hour Angle");
            TTMain.SetToolTip(TBDecZ, "Current Scope Declination");
            TTMain.SetToolTip(TBCMode, "Current controller mode (Slew/Pan/Guide) (read only)");

            TTMain.SetToolTip(btGuide, "Click here to set or unset the Guide Mode");

            TTMain.SetToolTip(btPark, "Click here to Park the telescope (Must save a park location with 'SetPrk' first).");
            TTMain.SetToolTip(btUnPark, "If scope is parked, you can click this and it will unpark and start tracking.");
            TTMain.SetToolTip(btSetPark, "Move the telescope by the handpad to the location you want to be the 'parked' location, then click here.");

            TTMain.SetToolTip(TBScopeLatitude, "This is the calculated latitude of the telescope after a two star init.  On a polar aligned equatorial scope, this should be close to 90 deg's.");
            TTMain.SetToolTip(TBScopeLongitude, "This is the calculated longitude of the telescope after a two star init.");

            TTMain.SetToolTip(tbFocusPosition, "If using a CymeRa focuser, this is the focuser position.");

            // The empty tip set here is replaced a few lines below, because each SetToolTip call
            // for the same control overwrites the earlier text. TBAlError ends with the
            // Dec/Altitude error text.
            TTMain.SetToolTip(TBAlError, "");        // al error
            TTMain.SetToolTip(TBAzError, "The error between the desired R/A or Azimuth to what it really is."); // az error
            TTMain.SetToolTip(TBAlError, "The error between the desired Dec or Altitude to what it really is."); // al error

            TTMain.SetToolTip(TBAzAng, "The angle of the Primary (R/A or Azimuth) axis");
            TTMain.SetToolTip(TBAlAng, "The angle of the Secondary (Dec or Altitude) axis");

            TTMain.SetToolTip(TBScopeAz, "The Current geographical Azimuth of the telescope");
            TTMain.SetToolTip(TBScopeAl, "The Current geographical Altitude of the telescope");

            TTMain.SetToolTip(TBRefract, "The calculated refraction amount, based on scopealtitude, pressure, and temperature.");
            TTMain.SetToolTip(TBGenPurp, "This is Local Sidereal Time.");
            TTMain.SetToolTip(TBAirMass, "This is the Air Mass, based on Young and Irving method");
            TTMain.SetToolTip(TBTimeInterval, "Time between communication loops to the Servo Controller.");

            TTMain.SetToolTip(PolarAlign2, "After entering 2 or more stars, click here to polar align.  After scope stops, move mount to center polaris.");
            TTMain.SetToolTip(BTDoGEMFlip, "Click here if you've a GEM and want to perform a manual GEM Flip.");
            TTMain.SetToolTip(TBMoveAl2, "Direction and angular distance you should move your equatorial mount (Altitude)");
            TTMain.SetToolTip(TBMoveAz2, "Direction and angular distance you should move your equatorial mount (Azimuth)");

            TTMain.SetToolTip(TBNewRA, "Right Ascension of Current Object, or you can type Right Ascension here too.");
            TTMain.SetToolTip(TBNewDec, "Declination of Current Object, or you can type Declination here too.");
            TTMain.SetToolTip(TBNGCNum, "Enter the NGC Number of your desired object here, then press the enter key.");
            TTMain.SetToolTip(TBICNum, "Enter the IC Number of your desired object here, then press the enter key.");
            TTMain.SetToolTip(TBScrollLineNum, "Current line number of your current scroll file.");
            TTMain.SetToolTip(TBDescription, "Description of the current object.");

            TTMain.SetToolTip(PriMotorTicks, "Primary axis (RA/Azimuth) motor ticks per scope revolution, as read from the controller.");
            TTMain.SetToolTip(SecMotorTicks, "Secondary axis (Dec/Altitude) motor ticks per scope revolution, as read from the controller.");
            TTMain.SetToolTip(PriScopeTicks, "Primary axis (RA/Azimuth) Scope Encoder ticks per scope revolution, as read from the controller.");
            TTMain.SetToolTip(SecScopeTicks, "Secondary axis (Dec/Altitude) Scope Encoder ticks per scope revolution, as read from the controller.");

            TTMain.SetToolTip(PriSlewSpd, "Primary axis (RA/Azimuth) Slew Speed, as read from the controller.");
            TTMain.SetToolTip(SecSlewSpd, "Secondary axis (Dec/Altitude) Slew Speed, as read from the controller.");
            TTMain.SetToolTip(PriPanSpd, "Primary axis (RA/Azimuth) Pan Speed, as read from the controller.");
            TTMain.SetToolTip(SecPanSpd, "Secondary axis (Dec/Altitude) Pan Speed, as read from the controller.");
            TTMain.SetToolTip(PriGuideSpd, "Primary axis (RA/Azimuth) Guide Speed, as read from the controller.");
            TTMain.SetToolTip(SecGuideSpd, "Secondary axis (Dec/Altitude) Guide Speed, as read from the controller.");

            TTMain.SetToolTip(TBAlLimit, "Current Altitude low limit as defined in your horizon file OR low altitude limit");
            TTMain.SetToolTip(TBParallacticRate, "Current Parallactic rate.  Should be close to zero with an equatorial, or the rotator rate if alt/az");



            // hide this.
            BTDBG.Visible = false;

            // Newlines stack one letter per line so the narrow button reads vertically. AddressIt
            // later swaps this for HIDE.
            TBRestore.Text = "R\nE\nS\nT\nO\nR\nE";        // Restore/Hide Button Text

            int j;
            int width, height;

            // On Linux the tabs move to the top. The local named width carries a 40-pixel downward
            // shift and height carries a 22-pixel widening. For example, a control at Y 100 moves
            // to Y 140, and a 60-pixel-wide text box becomes 82 pixels.
            if (MyUtil.IsLinux)
            {
                tabControl1.Alignment = TabAlignment.Top;
                width = 40;
                height = 22;

                // The form grows by the same 40 pixels so the controls shifted down still fit
                // inside it.
                Height = Height + width;

                // move to lower than the insisible tab bar.
                BTResetBlinky.Location = new Point(BTResetBlinky.Location.X, BTResetBlinky.Location.Y + width);

                // move these guys down
                TBDecZ.Location = new Point(TBDecZ.Location.X, TBDecZ.Location.Y + width);
                TBHrAng.Location = new Point(TBHrAng.Location.X, TBHrAng.Location.Y + width);
                TBRA.Location = new Point(TBRA.Location.X, TBRA.Location.Y + width);
                Status.Location = new Point(Status.Location.X, Status.Location.Y + width);
                ButStop.Location = new Point(ButStop.Location.X, ButStop.Location.Y + width);
                ButTracking.Location = new Point(ButTracking.Location.X, ButTracking.Location.Y + width);
                TBRestore.Location = new Point(TBRestore.Location.X, TBRestore.Location.Y + width);

                // increase the size of this guy
                tabControl1.Height = tabControl1.Height + width;

                // move the text boxes longer.
                TBScopeLatitude.Width = TBScopeLatitude.Width + height;
                TBScopeLongitude.Width = TBScopeLongitude.Width + height;
                TBAlError.Width = TBAlError.Width + height;
                TBAzError.Width = TBAzError.Width + height;
                TBAlAng.Width = TBAlAng.Width + height;
                TBAzAng.Width = TBAzAng.Width + height;
                TBScopeAz.Width = TBScopeAz.Width + height;
                TBScopeAl.Width = TBScopeAl.Width + height;
                TBRefract.Width = TBRefract.Width + height;
                TBTimeInterval.Width = TBTimeInterval.Width + height;
                TBGenPurp.Width = TBGenPurp.Width + height;
                TBAirMass.Width = TBAirMass.Width + height;
                TBAlLimit.Width = TBAlLimit.Width + height;
                tbFocusPosition.Width = tbFocusPosition.Width + height;
                TBParallacticRate.Width = TBParallacticRate.Width + height;

                BTNumbersHelp.Location = new Point(BTNumbersHelp.Location.X, BTNumbersHelp.Location.Y + width);
            }

            // Starts every TCP label slot as an empty string, so later string work on them does
            // not meet null.
            for (j = 0; j < TCPMaxStrings; j++) TCPLabelStrings[j] = "";

            //  hide things
            LBTest1.Visible = false;
            TBDeBug1.Visible = false;
            TBDeBug2.Visible = false;
            TBDeBug3.Visible = false;
            TBDeBug4.Visible = false;
            BTDel.Visible = false;
            BTAstrometry.Visible = false;

            // Marks that the constructor finished. AddressIt sets the same flag again once its own
            // setup is done.
            DoneWithConstructor = true;
        }

        /// <summary>
        /// Second stage of setup, run after construction. It stores the controller and config,
        /// places the window, applies colors and the title, and loads the saved GoTo/Sync
        /// coordinates. It then waits for the controller and creates the hidden InitForm.
        /// </summary>
        internal void AddressIt(TelControl T, Config cfg)
        {
            // must be called right after construction
            TelCon = T;
            this.cfg = cfg;

            // position this window right at the top of the screen
            Rectangle r = Screen.PrimaryScreen.WorkingArea;

            // move to the new screen location
            Location = new Point(r.Right - Width, 27);

            // remember this location as our screen location
            ScreenLocation = Location;

            // Height is stored alongside ScreenLocation so both describe the docked window as
            // first shown.
            ScreenHeight = Height;

            // Once docked, the vertical button text changes from RESTORE to HIDE.
            TBRestore.Text = "H\nI\nD\nE";        // Restore/Hide Button Text


            // Color settings are looked up under the key CymeRaWin. SetupAllRedC needs cs, so it
            // must come after this line.
            cs = new ColorSelection("CymeRaWin");
            SetupAllRedC();
            // These back colors are captured before MakeAllRed runs below. They therefore hold the
            // colors in effect after SetupAllRedC, not red ones.
            MyFstButtBKColor = ButCCW.BackColor;
            MySlwButtBKColor = ButCCWSlw.BackColor;
            MyGuideButtBKColor = btGuide.BackColor;
            MyHiButtColor = System.Drawing.Color.LightPink;


            // This reads TelCon straight after the assignment at the top, so T must be non-null by
            // here.
            if (TelCon.AllRed) 
                {
                    AllRedC.MakeAllRed();
                }



            DoneWithConstructor = true;

            // The title is the version string. It gains " ASCOMLess" when TelControl reports ASCOM
            // is not installed, and " TELNELIX 1 Meter" is appended for that telescope.
            if (TelControl.ASCOMNotInstalled)
                Text = CNST.Version + " ASCOMLess";
            else
                Text = CNST.Version;

            if (TelCon.TELNELIX_1Meter)
            {
                Text = Text + " TELNELIX 1 Meter";
            }

            double HrAngRad = 0;
            double DecRad = 0;

            // Chained assignments load the saved RA and Dec into both CurrentRADec and the locals
            // used for display.
            CurrentRADec.HrAz = HrAngRad = cfg.GoToSyncRA;
            CurrentRADec.DecAlt = DecRad = cfg.GoToSyncDec;

            // A saved declination within 0.001 of -1 takes the else branch and resets both values
            // to zero. For example, -0.9995 gives |0.0005|, which is not above 0.001, so both
            // become 0. Any other value keeps the saved pair.
            if (Math.Abs(DecRad + 1) > .001)
            {
                // This tests CBJ2000 before the line near the end of this method sets it from
                // cfg.Option4Bits. The branch therefore follows the checkbox state held at this
                // point, and moving that later line up would change which branch runs.
                if (CBJ2000.Checked)
                {
                    CurrentRADec.J2000 = true;
                    // The conversion writes back through ref into the locals, using TelCon's
                    // current RA and Dec as extra inputs. The converted pair then replaces what
                    // CurrentRADec held.
                    MyUtil.UnCookFromNowTo2000(TelCon.CurRa, TelCon.CurDec, ref HrAngRad, ref DecRad);

                    CurrentRADec.HrAz = HrAngRad;
                    CurrentRADec.DecAlt = DecRad;

                }
                else
                {
                    CurrentRADec.J2000 = false;
                }
            }
            else
            {
                // With no usable saved position, both coordinates become zero and are marked as
                // not J2000.
                HrAngRad = 0;
                DecRad = 0;

                CurrentRADec.HrAz = HrAngRad;
                CurrentRADec.DecAlt = DecRad;

                CurrentRADec.J2000 = false;

            }

            // Shows the chosen RA as time and Dec as degrees, both formatted with the argument 0.
            TBNewRA.Text = ToStrings.Rads2Timedp(HrAngRad, 0);
            TBNewDec.Text = ToStrings.Rads2Degs(DecRad, 0);

            // Each wait loop polls every 50 ms and stops once count passes 80, which is at most 81
            // sleeps or about 4 seconds. The calling thread is blocked while it waits.
            int count = 0;
            while (TelCon == null) {
                Thread.Sleep(50); count++;
                if (count > 80) { break; }
            }

            count = 0;
            if (TelCon != null) {
                while (!TelCon.IsInitialized) { Thread.Sleep(50); count++;
                    if (count > 80) { break; }
                }
            }
            // A warning box is shown only if TelCon is null after the waits. The number 8 is
            // passed through to MyUtil.MessageBoxShow.
            if (TelCon == null) {
                MyUtil.MessageBoxShow("there is a problem initializing TelCon!", "Call Alex!", 8);
            }

            // Show creates InitForm's window and the next line hides it at once. The form exists
            // for later use without appearing now.
            InFm = new InitForm(TelCon, cfg);
            InFm.Show();
            InFm.Visible = false;

            CBFakePECInput.Visible = false;
            // The override button appears only on the TELNELIX 1 Meter setup.
            BTCTIOOverride.Visible = TelCon.TELNELIX_1Meter;

            // take actions from the config.
            CBJ2000.Checked = ((cfg.Option4Bits & 2) > 0);


            // The dome disconnect button starts disabled.
            BTDisconnectDome.Enabled = false;
        }

        /// <summary>
        /// Runs SetupAllRed both before and after the color work. In between it copies six
        /// foreground/background pairs from cs into fields, covering text, text boxes, buttons,
        /// window, group boxes and check boxes, then applies them with UpdateColors. It needs cs to
        /// be set first.
        /// </summary>
        private void SetupAllRedC() {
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
        }

        /// <summary>
        /// SetAllColors runs first with the text pair. The per-kind calls follow with the pairs for
        /// buttons, text boxes, the window, the tab control and its first page. Each call passes
        /// one control with its background color before its foreground color.
        /// </summary>
        private void UpdateColors() {
            AllRedC.SetAllColors(BGTextColor, FGTextColor);
            AllRedC.SetTypeColors(BTSetColors, BGButtColor, FGButtColor);
            AllRedC.SetTypeColors(TBRA, BGTextBoxColor, FGTextBoxColor);
            AllRedC.SetTypeColors(this, BGWinColor, FGWinColor);

            AllRedC.SetTypeColors(tabControl1, BGGroupBoxColor, FGGroupBoxColor);
            AllRedC.SetTypeColors(tabPage1, BGGroupBoxColor, FGGroupBoxColor);
        }

        /// <summary>
        /// When disposing is true, the designer components are released before the base form cleans
        /// up. When it is false, only the base call runs.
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
