/*
 * Loads satellite two-line element sets, propagates the selected one with SatOrbits for the site
 * in Cfg, shows its position, pass times and sunlight, and drives the telescope controller TelCon
 * to follow it. A 250 ms timer runs SatTrackTimerz, which refreshes the position through
 * UpdateInfoBox and decides whether tracking is allowed. While tracking, it either parks the mount
 * at an intercept point, slews to catch up, or sets the controller to rate tracking. The
 * controller calls back into GetCurrentPositionOfSatellite and SetupTrackErrors through the back
 * pointer the constructor sets. TLE files are scanned on a BackgroundWorker into SatInfo, and the
 * timer moves the results into the list box once DoneWithWork is set. Text commands arrive through
 * ProcessSatelliteCommand and the other internal methods, which mostly set fields or flags (such
 * as Loadit and GainSet) that the timer later applies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.Windows.Forms;

using MyUtils;

using SatelliteTLEs;

using SatOrbit;

using SatSelector;

using TelControlns;

using ConfigCntrl;

using CymeRa;

namespace Cymera
{
    internal class SatTracking : Form
    {
        /// <summary>
        /// Any code may set this static flag; the next timer pass that gets past its start-up
        /// checks makes the window visible and clears the flag again.
        /// </summary>
        internal static bool MakeVisible;

        // *********** Objects That I Need to Set.
        private TelControlns.TelControl TelCon;
        /// <summary>
        /// Configuration read throughout: site latitude, longitude and elevation for every
        /// propagation, the altitude limit per azimuth, the mount alignment mode, and the TLE file
        /// name that the file buttons save.
        /// </summary>
        private Config Cfg;
        // ***********

        private SatOrbits SOrb;

        private InitForm inFM = null;
        private SatelliteTLEFiles SatTLEs = null;

        /// <summary>
        /// Zero until the constructor finishes. The timer tick then counts it up from 1 and ignores
        /// ticks until it reaches 22, so the first real pass comes on the 22nd tick, about 5.5 s at
        /// the 250 ms interval. After that it is parked at 11111, so the count check always passes.
        /// </summary>
        internal int DoneWithConstructor = 0;

        /// <summary>
        /// Parsed elements of the selected satellite, used by every position and display call.
        /// Replaced whenever the constructor, the list box, Load3Strings or LoadTextBoxTLE parse
        /// new lines into it.
        /// </summary>
        private tle_t TLE = new tle_t();

        private ColorSelection cs = null;
        private MyUtils.AllRedStuff AllRedC = new AllRedStuff();
        /// <summary>
        /// The colour fields here are copied from the ColorSelection in SetupAllRedC and handed to
        /// AllRedC by UpdateColors.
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
        /// TelCon.AllRed as last applied; the timer reruns SetupAllRedC whenever the controller's
        /// value differs from it.
        /// </summary>
        private bool myAllRed;
        private bool MyAllRed;

        private const double MaxFuture = 50.0;
        /// <summary>
        /// Opened with File.AppendText and closed again for each CSV row the timer writes while
        /// logging, so no file stays open between passes.
        /// </summary>
        private StreamWriter SWLogTrack;

        // **********************
        private double LastInSatRA = 0.0;
        /// <summary>
        /// LastInSatRA and this field hold satellite RA values recorded while the predicted pier
        /// side equals TelCon.AltOpposite. After an armed meridian stop ends tracking, LastInSatRA
        /// sets the mirrored slew target.
        /// </summary>
        private double LastLastInSatRA = 0.0;
        /// <summary>
        /// True requests a SunVector recomputation on the next timer pass. It starts true and is
        /// set again when a TLE scan starts and when the time offset spinners change.
        /// </summary>
        private bool BetterCalculateSunVector = true;

        // ************** For Sat Tracking
        // Public
        // Satellite variables - calculated using TLE and time.
        internal int SatNoradNumber = 0;
        /// <summary>
        /// Name line and the two element lines of the selected satellite, as the loaders last
        /// stored them.
        /// </summary>
        internal string SatName = "";
        internal string SatTLELine2 = "";
        internal string SatTLELine3 = "";
        /// <summary>
        /// Satellite right ascension and declination in radians (converted with RTOH and RTOD for
        /// output) from the last UpdateInfoBox. An RA of exactly 0 is taken by the timer to mean no
        /// position yet, which keeps the track button disabled.
        /// </summary>
        internal double SatRACur = 0.0;
        internal double SatDecCur = 0.0;
        internal double Distance = 0.0;
        /// <summary>
        /// Previous-pass values stored by UpdateInfoBox before it recomputes. OffsetLeftRight
        /// differences SatRACur and SatDecCur against LastRA and LastDec to find the direction the
        /// satellite is moving.
        /// </summary>
        private double LastRA = 0.0;
        private double LastDec = 0.0;
        private double LastSatRA = 0.0;
        private double OLastRA = 0.0;
        private double OLastDec = 0.0;
        /// <summary>
        /// Days added to every Julian day built from the clock, taken from the hours and minutes
        /// spinners. For example, 2 h and 30 min give 2/24 + 30/1440 = 0.104167 days, so positions
        /// are computed for that much later.
        /// </summary>
        private double JulDayOffset = 0.0;

        // ************* Put in public****************
        internal TelControlns.Coordinates SatAltAz = new TelControlns.Coordinates();
        // *******************************************

        private DateTime LT = new DateTime();
        /// <summary>
        /// Reused by JulDayToUT as its return value; JulDayToLT likewise keeps its last result in
        /// LT.
        /// </summary>
        private DateTime UT = new DateTime();
        /// <summary>
        /// Altitude of SatAltAz (radians) from the previous timer pass; the timer compares the new
        /// altitude with it to set SatelliteIsRising.
        /// </summary>
        private double LastAltitude = 0.0;
        /// <summary>
        /// NORAD number whose trajectory and TLE text were last built. UpdateInfoBox rebuilds both
        /// when TLE.norad_number differs, and the loaders set this to 0 to force that rebuild.
        /// </summary>
        private int LastNorad_number = 0;

        // Private
        private double OffsetRA = 0.0;
        /// <summary>
        /// OffsetRA and this field are the target handed to the mount. While the controller tracks,
        /// they are the satellite position plus the nudge offsets; otherwise they are the bare
        /// satellite position.
        /// </summary>
        private double OffsetDec = 0.0;
        /// <summary>
        /// Nudge part of the target in RA and Dec radians, produced by OffsetLeftRight from the
        /// forward/back and left/right settings. GetCurrentPositionOfSatellite also adds it to each
        /// position it returns.
        /// </summary>
        private double OffsetRAO = 0.0;
        private double OffsetDecO = 0.0;
        /// <summary>
        /// Julian days of the previous and the latest UpdateInfoBox computation. ThisJD also stands
        /// in for a zero day in the information commands and goes into each CSV row.
        /// </summary>
        private double LastJD = 0.0;
        private double ThisJD = 0.0;
        /// <summary>
        /// Multi-line element summary, rebuilt on each satellite change and shown when Show TLE
        /// Data is checked.
        /// </summary>
        private string TLEInfo = "";
        private TelControlns.Coordinates SatAltAzz = new TelControlns.Coordinates();
        /// <summary>
        /// Propagator choice captured in UpdateInfoBox (1 when SGP4 is checked, 2 for SGP8,
        /// otherwise 0), so GetCurrentPositionOfSatellite uses the same one without reading the
        /// radio buttons.
        /// </summary>
        private int LocGetRaDecFlags = 0;
        /// <summary>
        /// Set by TrackIt while logging is on; the next UpdateInfoBox writes the start block once
        /// and clears it.
        /// </summary>
        private bool LogSatDataOnce = false;
        /// <summary>
        /// Busy flag around each SOrb.GetPosition call. Each caller waits in 10 ms sleeps while it
        /// is set, gives up after 201 sleeps (about two seconds) and goes ahead anyway, then sets
        /// it, calls, and clears it.
        /// </summary>
        private bool LockSorbGetPosition = false;
        /// <summary>
        /// True while no start block in the text log awaits its end block. WriteSatData clears it;
        /// WriteSatDataEnd writes the end block and sets it again.
        /// </summary>
        private bool WroteSatEnd = true;

        // Things for Trajectory
        private double GeoSyncAlt = 0.0;
        /// <summary>
        /// Rise and set times (Julian days), the time of highest altitude, and that altitude in
        /// radians, for the pass at the 10 degree level. A value of 0 means not found and is shown
        /// as an empty field.
        /// </summary>
        private double RiseTime = 0.0;
        private double SetTime = 0.0;
        private double HighestTime = 0.0;
        private double HighestAlt = 0.0;
        /// <summary>
        /// Rows 0 to 255 hold the sampled pass: Julian day, altitude, azimuth, RA, Dec (radians),
        /// and an in-sun flag of 1 or 0.
        /// </summary>
        private double[,] TrajectoryInfo = new double[257, 6];
        // **************************************************

        // For Tracking Satellite
        private double CurPosRA = 0.0;
        /// <summary>
        /// CurPosRA, this field and the two distances below cache the result of the latest
        /// GetPosition call that stored them. While the controller tracks, UpdateInfoBox reads them
        /// instead of propagating again.
        /// </summary>
        private double CurPosDec = 0.0;
        private double CurDist = 0.0;
        /// <summary>
        /// Raw return value of SOrb.GetPosition, kept apart from the distance it writes into
        /// CurDist.
        /// </summary>
        private double CurDist2 = 0.0;
        /// <summary>
        /// Pointing errors in radians pushed by the controller through SetupTrackErrors. AutoGain
        /// compares them with its arc-minute thresholds, and the display and CSV log show them.
        /// </summary>
        private double TrackErrorDec = 0.0;
        private double TrackErrorRa = 0.0;
        // ********************************
        // *************** end of for sat tracking

        // Satellite things
        // For TLE File Reader
        private const double FindThreshold = 0.000872664625997;
        /// <summary>
        /// Three-line window for the background scan: line1 is the name line, and line2 and line3
        /// are the element lines. ReadTLEFile fills the first two, and the worker shifts the window
        /// down one line per read.
        /// </summary>
        private string line1 = "";
        private string line2 = "";
        private string line3 = "";
        private string TLEFileName = "";

        /// <summary>
        /// Opened in ReadTLEFile on the UI thread, read to the end by the worker, and closed in
        /// BackWorker_RunWorkerCompleted.
        /// </summary>
        private StreamReader TLEFileReader = null; // For TLE Reader
        /// <summary>
        /// Set when a gain value is pushed by command or by AutoGain. The next timer pass copies
        /// TrkPositionGainValue into the slider, unchecks auto gain and clears the flag. While it
        /// is set, TrkPositionGain_Scroll ignores one drag.
        /// </summary>
        private bool GainSet = false;
        /// <summary>
        /// True once a satellite has been parsed; while it is false, the command handlers answer
        /// zeros or refuse to track.
        /// </summary>
        private bool SatLoaded = false;
        private bool SatelliteIsRising = false;
        /// <summary>
        /// Set by LoadTLEFromString; the next timer tick calls Load3Strings, so the staged strings
        /// reach the text box and TLE on the UI thread.
        /// </summary>
        private bool Loadit = false;
        /// <summary>
        /// Name and element lines staged by LoadTLEFromString for Load3Strings.
        /// </summary>
        private string SatTLEString0 = "";
        private string SatTLEString1 = "";
        private string SatTLEString2 = "";

        // for tracking sat
        private int blowupCnt = 0;
        /// <summary>
        /// Last nudge values put on the labels; the timer rewrites a label only when its value
        /// changes.
        /// </summary>
        private double LastOffsetFwdMins = 0.0;
        private double LastOffsetLeftMins = 0.0;

        /// <summary>
        /// SatTrackTimerz returns at once while this is true, and resets it to false at the end of
        /// a full pass.
        /// </summary>
        private bool InTimer = false;

        /// <summary>
        /// Nudges in radians and in arc minutes. The radian values drive OffsetLeftRight, and the
        /// arc-minute values feed the labels. For example, 30 arc minutes become 30 / 60 × DTOR =
        /// 0.008727 rad.
        /// </summary>
        private double OffsetFwdBk = 0.0;
        private double OffsetRtLft = 0.0;
        internal double OffsetFwdBkMins = 0.0;
        internal double OffsetRtLftMins = 0.0;
        /// <summary>
        /// Seconds added to the clock before each propagation. It starts at DefaultTimeCorrection,
        /// -0.15 s, which the slider shows in milliseconds as -150.
        /// </summary>
        private double TimeCorrection = 0.0;
        private double DefaultTimeCorrection = -0.15;
        private double LastTimeCorrection = 0.0;
        /// <summary>
        /// Slew hysteresis: an RA or Dec gap above 2.8 degrees switches to slewing, and rate
        /// tracking resumes only when both gaps fall under 1 degree. Between the two, the previous
        /// mode stays.
        /// </summary>
        private double SlewThreshold = 2.8 * MyUtils.CNST.DTOR;
        private double TrackThreshold = 1 * MyUtils.CNST.DTOR;

        /// <summary>
        /// TrackingSat is this window's request to follow the satellite. TelCon.TrackingSat is
        /// raised by the timer only while the satellite is above the altitude limit and the
        /// controller drives by its rates.
        /// </summary>
        private bool TrackingSat = false;
        private bool SlewToSat = false;
        /// <summary>
        /// Set on each timer pass from altitude, rise, position and scope state; TrackIt does
        /// nothing while it is false.
        /// </summary>
        private bool TrackSatAllowed = false;
        /// <summary>
        /// Intercept point (altitude and azimuth in radians) where a rising satellite will cross
        /// the limit plus half a degree.
        /// </summary>
        private double GoToAlt = 0.0;
        private double GoToAz = 0.0;
        /// <summary>
        /// Sunlit result of the latest IsSunlit call from any path, so a trajectory search or file
        /// scan can change it between display updates.
        /// </summary>
        private bool SatIsInSun = false;
        private bool LastTrackSat = false;
        /// <summary>
        /// Auto-gain state kept between passes, so AutoGain only switches at its high and low
        /// thresholds.
        /// </summary>
        private bool UseHighGain = false;
        /// <summary>
        /// Position gain in percent (0 to 100). GetCurrentPositionOfSatellite hands the controller
        /// this value divided by 100, so 25 becomes 0.25.
        /// </summary>
        private int TrkPositionGainValue = 25;

        // Stuff for Threading.
        private tle_t LoadTLES = new tle_t();
        /// <summary>
        /// Scan state used by the BackgroundWorker: the count of entries that parsed, the elements
        /// of the current file entry, and its alt/az and RA/Dec.
        /// </summary>
        private int HowManySats = 0;
        private Coordinates ReadTLECoords = new Coordinates();
        private Coordinates c3 = new Coordinates();
        /// <summary>
        /// DoingWork is true while the scan runs; it blocks a second scan and most of the timer
        /// pass. DoneWithWork is set on completion and cleared by the timer once it moves SatInfo
        /// into the list box.
        /// </summary>
        private bool DoingWork = false;
        private bool DoneWithWork = false;
        private bool bgwIsSunny = false;
        /// <summary>
        /// True when the current scan entry passes the In Sun Only filter; it is always true when
        /// that box is unchecked.
        /// </summary>
        private bool SunnyOnlyAndInSun = false;
        private long ticks = 0;
        private int SatsLoaded = 0;
        /// <summary>
        /// Collects one line per listed satellite during the scan. The timer copies it into
        /// LBxTLEList, and the sort buttons reorder it there.
        /// </summary>
        private SatelliteInfo SatInfo = new SatelliteInfo();
        //******* Sun Position ********
        private Vector3[] currentPosition = new Vector3[3] { new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0) };

        /// <summary>
        /// Indexes into currentPosition: rsun holds the sun vector from SunVector, and rsat holds
        /// the latest satellite position copied from SOrb.CurPos.
        /// </summary>
        private int rsun = 0;        // position of sun in vector list
        private int rsat = 1;        // position of satellite in vector list

        // ****************************
        private string BTTrackSatText = "";
        // *********************************
        internal SkyWindow SWin = null;
        /// <summary>
        /// Selector dialog, created anew on each click of the selector button.
        /// </summary>
        private SatelliteSelector satSel = null;

        private System.ComponentModel.IContainer components = null;

        // ********** For Sat Tracking
        internal SatTracking(TelControlns.TelControl t, ConfigCntrl.Config c, InitForm ifm)
        {
            // Param Stuff
            TelCon = t;
            Cfg = c;
            inFM = ifm;

            // The designer controls must exist before the text box and buttons below are filled,
            // and the propagator must exist before ReadTLEFile starts the scan that uses it.
            InitializeComponent();

            SOrb = new SatOrbit.SatOrbits();

            // TLE file name from the "TLEFileName" key in CymeRa.cfg in the data path; the file
            // and download buttons write it back to the config.
            TLEFileName = MyUtils.MyUtil.GetStringFromFile("TLEFileName", MyUtils.CNST.DataPath + "CymeRa.cfg");

            // On failure, the designer's default element text is replaced by an empty string, so
            // nothing is parsed below.
            if (GetLatestISSTLE())
            {
                TBTwoLineElement.Text = SatName + "\r\n" + SatTLELine2 + "\r\n" + SatTLELine3;
            }
            else
            {
                TBTwoLineElement.Text = "";
            }

            // Needs a name line plus two element lines. SatLoaded is set whatever parse_elements
            // returns.
            if (TBTwoLineElement.Lines.Length > 2)
            {
                SatOrbits.TLEStrings.parse_elements(TBTwoLineElement.Lines[1], TBTwoLineElement.Lines[2], ref TLE);
                SatName = TBTwoLineElement.Lines[0];
                SatLoaded = true;
                SatNoradNumber = TLE.norad_number;

                if (TBTwoLineElement.Lines.Length > 2)
                {
                    SatTLELine2 = TBTwoLineElement.Lines[1];
                    SatTLELine3 = TBTwoLineElement.Lines[2];
                }
            }

            // The colour set for "SatTrack" has to exist before SetupAllRedC reads it.
            cs = new ColorSelection("SatTrack");

            BTSelectTLEFile.Text = "TLE File=" + TLEFileName;
            // The sun vector is needed before any IsSunlit call, including those in the file scan
            // started below.
            SunVector();

            // The scan runs only when the configured file exists; otherwise the list stays empty
            // until a file is chosen.
            if (File.Exists(TLEFileName)) ReadTLEFile();
            SetupAllRedC();
            SizeListBox();

            DoneWithConstructor = 1; // Set this last so I don't let timer pass unnoticed.

            // The meridian-limit option only applies to German equatorial mounts (AlignMode 2), so
            // the box is hidden for others.
            if (Cfg.AlignmentMode != AlignMode.algGermanPolar) CBStopAtMeridianLimit.Visible = false;

            TelCon.SatTrackClass = this;  // Backpointer for callbacks

            // Same 0 to 100 range that SatelliteSetTrackingGain accepts.
            TrkPositionGain.Minimum = 0;
            TrkPositionGain.Maximum = 100;

            // Time
            TimeCorrection = DefaultTimeCorrection; // in seconds
            // -0.15 s × 1000 = -150 on the millisecond slider.
            TrkTimeCorrection.Value = (int)Math.Round(DefaultTimeCorrection * 1000.0);

            // Update for mono things
            LBxTLEList.Font = new Font(FontFamily.GenericMonospace, LBxTLEList.Font.Size);
        }

        /// <summary>
        /// Registers the controls, copies the current colours, applies them, then registers again
        /// and applies all-red mode when the controller asks. Recording TelCon.AllRed in myAllRed
        /// lets the timer call this again only on a change.
        /// </summary>
        private void SetupAllRedC()
        {
            SetupAllRed();

            // Sel Col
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

            // Now update objects
            UpdateColors();
            SetupAllRed();
            if (TelCon.AllRed)
            {
                AllRedC.MakeAllRed();
            }

            myAllRed = TelCon.AllRed;
        }

        /// <summary>
        /// Sets the default text colours first, then the button, window, checkbox and numeric-box
        /// colours, each given with one control of that kind.
        /// </summary>
        private void UpdateColors()
        {
            AllRedC.SetAllColors(BGTextColor, FGTextColor);
            AllRedC.SetTypeColors(BTReadTLEFile, BGButtColor, FGButtColor);
            AllRedC.SetTypeColors(this, BGWinColor, FGWinColor);

            AllRedC.SetTypeColors(CBAboveHorizonOnly, BGCheckBoxColor, FGCheckBoxColor);
            AllRedC.SetTypeColors(RBSGP, BGCheckBoxColor, FGCheckBoxColor);
            AllRedC.SetTypeColors(NUDAutoGainThresholdHigh, BGTextBoxColor, FGTextBoxColor);
        }

        /// <summary>
        /// Clears before adding, so repeated calls leave one registration per control.
        /// </summary>
        private void SetupAllRed()
        {
            AllRedC.ClearObjects();

            // Sat Track
            AllRedC.AddObject(this);
            AllRedC.AddObject(BTReadTLEFile);
            AllRedC.AddObject(TBTwoLineElement);
            AllRedC.AddObject(LBxTLEList);
            AllRedC.AddObject(NUDAutoGainThresholdHigh); // Auto Gain
            AllRedC.AddObject(NUDAutoGainThresholdLow);
            AllRedC.AddObject(NUDHiLim);
            AllRedC.AddObject(NUDHours);
            AllRedC.AddObject(NUDLowLim);
            AllRedC.AddObject(NUDMinutes);
        }

        /// <summary>
        /// Scans the visible-satellites file for the first line with "ZARYA" at index 1 or later
        /// and takes the next two lines as the elements. Returns true whenever the file reads
        /// without an exception, even when no line matched; in that case the three fields keep what
        /// they held. A missing file or an exception sets placeholder text and returns false.
        /// </summary>
        private bool GetLatestISSTLE()
        {
            string l = "";
            string filename = SatelliteTLEFiles.TLEFolder + SatelliteTLEFiles.VisibleFileName;
            if (File.Exists(filename))
            {
                try
                {
                    StreamReader InFile = new StreamReader(filename);
                    while ((l = InFile.ReadLine()) != null)
                    {
                        if (l.IndexOf("ZARYA") >= 1)
                        {
                            SatName = l;
                            // At end of file, ReadLine gives null, which then lands in the element
                            // fields.
                            string s = InFile.ReadLine(); SatTLELine2 = s;
                            s = InFile.ReadLine(); SatTLELine3 = s;
                            break;
                        }
                    }

                    InFile.Close();

                    return true;
                }
                catch
                {
                    SatName = "NoName";
                    SatTLELine2 = "NoTLELine2";
                    SatTLELine3 = "NoTLELine3";

                    return false;
                }
            }
            else
            {
                SatName = "NoName";
                SatTLELine2 = "NoTLELine2";
                SatTLELine3 = "NoTLELine3";

                return false;
            }

        }

        /// <summary>
        /// One control pass, called from the timer tick. It refreshes labels, applies a pushed
        /// gain, takes finished scan results, recomputes the sun vector if asked, refreshes the
        /// position and decides whether tracking is allowed. Then, while tracking, it handles the
        /// meridian stop and keypad nudges and picks between an intercept slew, a catch-up slew and
        /// rate tracking. The altitude stored at the end is what the next pass compares against.
        /// </summary>
        private void SatTrackTimerz()
        {
            if (InTimer) return;
            int GetRADatFlg = 0;

            if (MakeVisible)
            {
                Visible = true;
                MakeVisible = false;
            }

            if (TimeCorrection != LastTimeCorrection)
            {
                LBTimeCorrection.Text = TimeCorrection.ToString();
                LastTimeCorrection = TimeCorrection;
            }
            if (OffsetFwdBkMins != LastOffsetFwdMins)
            {
                LastOffsetFwdMins = OffsetFwdBkMins;
                LBFwdRevCorrection.Text = "Fwd/Rev Correction=" + Math.Round(OffsetFwdBkMins, 3).ToString() + "'";
            }
            if (OffsetRtLftMins != LastOffsetLeftMins)
            {
                LastOffsetLeftMins = OffsetRtLftMins;
                LBLeftRightCorrection.Text = "Left/Right Correction=" + Math.Round(OffsetRtLftMins, 3).ToString() + "'";
            }

            // 0 means SGP (neither SGP4 nor SGP8 checked), 1 means SGP4 and 2 means SGP8; the same
            // mapping appears wherever a propagator is chosen.
            if (RBSGP4.Checked) GetRADatFlg = 1;
            else if (RBSGP8.Checked) GetRADatFlg = 2;

            // Logging follows the checkbox on every pass, so ticking it mid-track starts CSV rows
            // at once; the header file is created only in TrackIt.
            TelCon.LogSatTrack = CBLogTracking.Checked;

            LastTrackSat = TrackingSat; // Assume no change
            // A gain pushed by command or by AutoGain is shown on the slider here, and auto gain
            // is unchecked at the same time.
            if (GainSet)
            {
                CBAutoGain.Checked = false;
                TrkPositionGain.Value = TrkPositionGainValue;
                GainSet = false;
            }
            BTTrackSat.Text = BTTrackSatText;
            LBPosGain.Text = "Position Gain=" + TrkPositionGainValue.ToString();

            // Seeds LastSatRA with the first position.
            if (LastSatRA == 0) LastSatRA = SatRACur;

            // While a file scan runs, the rest of the pass is skipped, including position updates
            // and tracking control, and LastAltitude keeps its old value.
            if (DoingWork) return;

            // Scan results reach the list box here, after BackWorker_RunWorkerCompleted sets
            // DoneWithWork.
            if (DoneWithWork)
            {
                SatsLoaded = SatInfo.Length;
                DoneWithWork = false;
                SatInfo.AddToBox(LBxTLEList);
                SatsLoaded = SatInfo.Length;
                BTReadTLEFile.Text = "There are " + SatsLoaded.ToString() + " Sats Loaded. Click to ReLoad";
            }
            if (MyAllRed)
            {
                MyAllRed = false;
                MyAllRed = true;
            }


            // Allred Changed??
            if (TelCon.AllRed != myAllRed)
            {
                // Rebuilds the colours when the controller's all-red setting has changed.
                SetupAllRedC();
            }

            if (BetterCalculateSunVector)
            {
                BetterCalculateSunVector = false;
                SunVector();
            }


            // Sets the text for the next pass, which copies BTTrackSatText into the button near
            // the top.
            if (TrackingSat) BTTrackSatText = "Stop Tracking Satellite " + TLE.norad_number.ToString();
            else BTTrackSatText = "Start Tracking Satellite " + TLE.norad_number.ToString();

            // While the controller follows the satellite, the display is refreshed only on passes
            // after it sets DoneSatelliteRates. Clearing the flag makes the next refresh wait for
            // the controller's next report.
            if (TelCon.TrackingSat)
            {
                if (TelCon.DoneSatelliteRates)
                {
                    UpdateInfoBox(TLE);
                    TelCon.DoneSatelliteRates = false;
                    SatelliteIsRising = SatAltAz.DecAlt > LastAltitude;
                    // Trackable when the satellite is above -10 degrees and rising, or above the
                    // configured limit at its azimuth, and also a position exists and the scope is
                    // initialized. For example, -5 degrees and rising qualifies; -5 degrees and
                    // falling, below the limit, does not and stops tracking.
                    if (((SatAltAz.DecAlt > -10 * MyUtils.CNST.DTOR && SatelliteIsRising) || Cfg.IsAbove(SatAltAz.DecAlt, SatAltAz.HrAz)) && SatRACur != 0 && TelCon.ScopeInitialized)
                    {
                        // Manual motor control on either axis blocks satellite tracking and stops
                        // it.
                        if (TelCon.AlMotorMan || TelCon.AzMotorMan)
                        {
                            BTTrackSat.Enabled = false;
                            TrackSatAllowed = false;
                            StopTrackingSat(false, 1);
                        }
                        else
                        {
                            BTTrackSat.Enabled = true;
                            TrackSatAllowed = true;
                        }
                    }
                    else
                    {
                        BTTrackSat.Enabled = false;
                        TrackSatAllowed = false;
                        StopTrackingSat(false, 2);
                    }
                }
            }
            else
            {
                // Not yet driving: refresh on every pass and only enable or disable the button,
                // without stopping anything.
                UpdateInfoBox(TLE);
                TelCon.DoneSatelliteRates = false;
                SatelliteIsRising = SatAltAz.DecAlt > LastAltitude;
                if (((SatAltAz.DecAlt > -10 * MyUtils.CNST.DTOR && SatelliteIsRising) || Cfg.IsAbove(SatAltAz.DecAlt, SatAltAz.HrAz)) && SatRACur != 0 && TelCon.ScopeInitialized)
                {
                    BTTrackSat.Enabled = true;
                    TrackSatAllowed = true;
                }
                else
                {
                    BTTrackSat.Enabled = false;
                    TrackSatAllowed = false;
                }
            }

            // Just to check for bugs
            if (TrackingSat && !TelCon.Tracking)
            {
                // A satellite track cannot continue while the scope's own tracking is off, so it
                // is stopped.
                StopTrackingSat(false, 3);
            }
            // **************************
            if (TrackingSat)
            {
                if (!TelCon.Tracking)
                {
                    StopTrackingSat(false, 4);
                }

                // Keypad nudge step in arc minutes per pass: 1 when the X Fast bit is set, 3 when
                // the medium key bit is set, otherwise 10.
                int Change = 1;

                // Meridian stop for German mounts. While the predicted pier side for SatRACur
                // equals AltOpposite, the RA is recorded. Once the tracking error drops below 1
                // degree the stop is armed, and after that a change of predicted side stops
                // tracking. The armed flag then triggers the mirrored slew in the not-tracking
                // branch below.
                if (Cfg.AlignmentMode == AlignMode.algGermanPolar)
                {
                    if (CBStopAtMeridianLimit.Checked)
                    {
                        if (TelCon.WillPierBeWestLookingEast(SatRACur, false) == TelCon.AltOpposite)
                        {
                            LastLastInSatRA = LastInSatRA;
                            LastInSatRA = SatRACur;
                        }
                        if (!TelCon.SatelliteStopFlip && Math.Abs(SatelliteTrackingError()) < 1.0) TelCon.SatelliteStopFlip = true; // set for first Dec crossing
                        if (TelCon.SatelliteStopFlip)
                        {
                            if (TelCon.WillPierBeWestLookingEast(SatRACur, false) != TelCon.AltOpposite && TrackingSat)
                                StopTrackingSat(false, 5);
                        }
                    }
                }

                LastSatRA = SatRACur;

                // TrackIt sets IgnoreKeypad, so while tracking, the arrow keys nudge the offsets
                // here instead of moving the mount.
                if (TelCon.IgnoreKeypad)
                {
                    if ((TelCon.scXBits & scXBit.Fast) != 0)
                    {
                        Change = 1;
                    }
                    else if ((TelCon.scKeyBits & scKeyBit.Med) != 0)
                    {
                        Change = 3;
                    }
                    else Change = 10;

                    if (TelCon.KLeft)
                    {
                        // A step is taken only if the result stays strictly inside the slider
                        // range of ±600 arc minutes. The offset is then set from the slider,
                        // replacing any value a command put there; for example, 30 gives 30 / 60 ×
                        // DTOR = 0.008727 rad.
                        if (TrkLeftRight.Value - Change > TrkLeftRight.Minimum) TrkLeftRight.Value -= Change;
                        OffsetRtLft = TrkLeftRight.Value / 60.0 * MyUtils.CNST.DTOR;
                        OffsetRtLftMins = TrkLeftRight.Value;
                    }
                    else if (TelCon.KRight)
                    {
                        if (TrkLeftRight.Value + Change < TrkLeftRight.Maximum) TrkLeftRight.Value += Change;
                        OffsetRtLft = TrkLeftRight.Value / 60.0 * MyUtils.CNST.DTOR;
                        OffsetRtLftMins = TrkLeftRight.Value;
                    }
                    else if (TelCon.KDown)
                    {
                        if (TrkFwdRev.Value - Change > TrkFwdRev.Minimum) TrkFwdRev.Value -= Change;
                        OffsetFwdBk = TrkFwdRev.Value / 60.0 * MyUtils.CNST.DTOR;
                        OffsetFwdBkMins = TrkFwdRev.Value;
                    }
                    else if (TelCon.KUp)
                    {
                        if (TrkFwdRev.Value + Change < TrkFwdRev.Maximum) TrkFwdRev.Value += Change;
                        OffsetFwdBk = TrkFwdRev.Value / 60.0 * MyUtils.CNST.DTOR;
                        OffsetFwdBkMins = TrkFwdRev.Value;
                    }
                }

                // Altitude limit in radians at the satellite's azimuth.
                double CurLimit = Cfg.CurrentAlLimit(SatAltAz.HrAz);
                Coordinates MyAltAz = new Coordinates();
                // Below the limit but rising: find where the satellite will cross the limit plus
                // 0.5 degree, turn that alt/az into RA/Dec, and park the mount there. The
                // controller's satellite mode stays off meanwhile.
                if (SatAltAz.DecAlt < CurLimit && SatelliteIsRising)
                {
                    // Only the crossing position written into MyAltAz is used; the returned time
                    // is not.
                    double ggg = FindAltTimeRising(GetRADatFlg, CurLimit + 0.5 * MyUtils.CNST.DTOR, TLE, MyAltAz);
                    GoToAlt = MyAltAz.DecAlt;
                    GoToAz = MyAltAz.HrAz;

                    TelCon.Altaz2Radec(GoToAlt, GoToAz, Cfg.SiteLatitude * MyUtils.CNST.DTOR, MyAltAz);
                    // The converted HrAz is shifted by the scope's sidereal time and brought below
                    // 2π before it is compared with the scope RA.
                    MyAltAz.HrAz += TelCon.ScopeSiderealTime;

                    while (MyAltAz.HrAz > 2 * Math.PI) MyAltAz.HrAz -= 2 * Math.PI;

                    // Slews only when the mount is a degree or more away on either axis, so
                    // repeated passes do not keep restarting the slew.
                    if (Math.Abs(TelCon.CurRa - MyAltAz.HrAz) >= MyUtils.CNST.DTOR ||
                        Math.Abs(TelCon.CurDec - MyAltAz.DecAlt) >= MyUtils.CNST.DTOR)
                        TelCon.Slew(MyAltAz.HrAz, MyAltAz.DecAlt);

                    // 7.27220521664304e-5 rad/s is 2π / 86400, one turn per 86400 s, added to the
                    // RA axis while waiting.
                    TelCon.RAOffsetAxisRateAdder = 7.27220521664304e-5; // approx the same as sidereal tracking for zenith
                    TelCon.TrackingSat = false;
                }
                else if (SatAltAz.DecAlt > CurLimit)
                {
                    // Above the limit, the controller drives by its own rates, so the waiting rate
                    // is removed and TelCon.TrackingSat is raised.
                    TelCon.RAOffsetAxisRateAdder = 0;
                    TelCon.TrackingSat = true;

                    double RADiff = OffsetRA - TelCon.CurRa;
                    // Brings the RA gap across the 0/2π seam. For OffsetRA 0.05 and CurRa 6.25,
                    // the gap of -6.20 exceeds 350 degrees and is not above CurRa, so it gains 2π
                    // and becomes 0.083 rad. The reverse case loses 2π and becomes -0.083.
                    if (Math.Abs(RADiff) > 350 * CNST.DTOR)
                    {
                        if (RADiff > TelCon.CurRa) RADiff -= (2 * Math.PI);
                        else RADiff += (2 * Math.PI);
                    }
                    double TLRA = RADiff;
                    double TLDec = OffsetDec - TelCon.CurDec;
                    if (Math.Abs(TLRA) > SlewThreshold || Math.Abs(TLDec) > SlewThreshold) SlewToSat = true;
                    else if (Math.Abs(TLRA) < TrackThreshold && Math.Abs(TLDec) < TrackThreshold) SlewToSat = false;
                    // Catch-up slew: rate tracking off, both rate adders cleared, and a slew
                    // straight to the nudged target.
                    if (SlewToSat)
                    {
                        TelCon.TrackingByRate = false;
                        if (SatAltAz.DecAlt > CurLimit)
                        {
                            TelCon.DecOffsetAxisRateAdder = TelCon.RAOffsetAxisRateAdder = 0;
                            TelCon.Slew(OffsetRA, OffsetDec);
                        }
                    }
                    else
                    {
                        // Close enough: update the gain, clear every slew flag the controller
                        // keeps, and switch the controller to rate tracking.
                        AutoGain();

                        TelCon.SlewingAz = TelCon.ForceSlew = TelCon.SlewingSeg1Az = TelCon.SlewingSeg2Az = false;
                        TelCon.SlewingAl = TelCon.ForceSlew = TelCon.SlewingSeg1Al = TelCon.SlewingSeg2Al = false;

                        TelCon.TrackingByRate = true;
                    }
                    // Writes one CSV row per pass, in the column order of the header written by
                    // TrackIt, with angles in degrees. A write failure is ignored and that row is
                    // lost.
                    if (TelCon.LogSatTrack)
                    {
                        try
                        {
                            SWLogTrack = File.AppendText(MakeLogFileName(TLE.norad_number) + ".csv");
                            SWLogTrack.WriteLine(TLE.norad_number.ToString() + "," + ThisJD.ToString() + "," +  (OffsetRA * MyUtils.CNST.RTOD).ToString() + "," + (OffsetDec * MyUtils.CNST.RTOD).ToString()
                            + "," + (TelCon.CurRa * MyUtils.CNST.RTOD).ToString() + "," + (TelCon.RealRADecGoal.DecAlt * MyUtils.CNST.RTOD).ToString()
                            + "," + (TelCon.ScopeAl * CNST.RTOD).ToString() + "," + (TelCon.ScopeAz * CNST.RTOD).ToString()
                            + "," + (TrackErrorRa * MyUtils.CNST.RTOD).ToString() + "," + (TrackErrorDec * MyUtils.CNST.RTOD).ToString()
                            + "," + SlewToSat.ToString());
                            SWLogTrack.Close();
                        }
                        catch { }  // Couldn't write...
                    }
                }
                else
                {
                    // At or below the limit and not rising, tracking ends.
                    StopTrackingSat(false, 6);
                }
            }
            else
            {
                // After an armed meridian stop, the mount slews to SatRACur - 2 × (SatRACur -
                // LastInSatRA), the current RA mirrored about the last recorded one: 1.30 and 1.20
                // give 1.10 rad. The flag is then cleared so this happens once.
                if (TelCon.SatelliteStopFlip)
                {
                    TelCon.Slew(SatRACur - ((SatRACur - LastInSatRA) * 2), SatDecCur);
                    TelCon.SatelliteStopFlip = false;
                }
            }

            LastAltitude = SatAltAz.DecAlt;
            InTimer = false;
        }

        /// <summary>
        /// For NORAD 25544 this gives "025544_SatTrackingInfo" in the sat-track log folder. The
        /// number is padded to six digits, and callers add ".csv" or ".txt".
        /// </summary>
        private string MakeLogFileName(int NorNum)
        {
            return CNST.DataPathSatTrackLogs + NorNum.ToString().PadLeft(6, '0') + "_SatTrackingInfo"; // am appending ".csv" or ".txt"
        }
        /// <summary>
        /// Refreshes position and display for the current clock time. With no international
        /// designator in TLE it only shows a message. Otherwise it keeps the previous values and
        /// takes the position from the controller's cache while the controller tracks, or
        /// propagates afresh. It then decides sunlight, builds the nudged target, and rebuilds
        /// trajectory and element text when the satellite has changed. Last, it converts to alt/az
        /// and fills the sky window and the label.
        /// </summary>
        private void UpdateInfoBox(tle_t tle)
        {
            LBTimeCorrection.Text = "Time Correction=" + TimeCorrection.ToString() + " Secs";
            if ((tle.intl_desig == null) || !(tle.intl_desig.Length > 0))
            {
                LBSatInfo.Text = "No Satellite Data Available";
            }
            else
            {
                int GetRADatFlg = 0;
                if (RBSGP4.Checked) GetRADatFlg = 1;
                else if (RBSGP8.Checked) GetRADatFlg = 2;

                // Clock time, which already includes JulDayOffset, plus the correction converted
                // from seconds to days; the default -0.15 s moves the moment 0.15 s earlier.
                double JD1 = GetCurrentJulDay(TimeCorrection);

                // The previous values must be saved before the position below is replaced, because
                // OffsetLeftRight uses the change between them.
                LastJD = ThisJD;
                LastRA = SatRACur;
                LastDec = SatDecCur;
                OLastDec = OffsetDec;
                OLastRA = OffsetRA;

                LocGetRaDecFlags = GetRADatFlg;
                double ret = 0.0;

                // The controller's GetCurrentPositionOfSatellite calls with a zero day adder keep
                // the Cur* cache up to date, so no second propagation is made here.
                if (TelCon.TrackingSat)
                {
                    ret = CurDist2;
                    SatDecCur = CurPosDec;
                    SatRACur = CurPosRA;
                    Distance = CurDist;
                }
                else
                {

                    // Waits for the propagator's busy flag, as every GetPosition caller does.
                    int tout = 0;
                    while (LockSorbGetPosition)
                    {
                        if (tout++ > 200)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(10);
                    }

                    LockSorbGetPosition = true;
                    ret = SOrb.GetPosition(GetRADatFlg, TLE, Cfg.SiteLatitude, Cfg.SiteLongitude, Cfg.SiteElevation, JD1, ref SatRACur, ref SatDecCur, ref Distance);
                    LockSorbGetPosition = false;
                    CurDist2 = ret;
                    CurPosDec = SatDecCur;
                    CurPosRA = SatRACur;
                    CurDist = Distance;
                }

                // Writes the start block to the text log once per TrackIt.
                if (LogSatDataOnce && TelCon.LogSatTrack)
                {
                    WriteSatData(JD1, GetRADatFlg);
                }

                LogSatDataOnce = false;

                //  ***** Determine if Satellite is in Sun *****
                currentPosition[rsat].X = SOrb.CurPos[0];
                currentPosition[rsat].Y = SOrb.CurPos[1];
                currentPosition[rsat].Z = SOrb.CurPos[2];

                // SOrb.CurPos holds whatever the last GetPosition call left there; in the cached
                // branch, that is the controller's latest computation.
                bool SatIsInSunN = SatIsInSun = IsSunlit();
                //  **************

                ThisJD = JD1;

                // Offset from normal, if necessary.
                if (TelCon.TrackingSat)
                {
                    // OffsetLeftRight may keep the previous offsets (when the result is too large
                    // or NaN) or zero them (when there is no motion on one axis).
                    OffsetLeftRight(ref OffsetRAO, ref OffsetDecO);
                    OffsetRA = SatRACur + OffsetRAO;
                    OffsetDec = OffsetDecO + SatDecCur;
                }
                else
                {
                    OffsetRA = SatRACur;
                    OffsetDec = SatDecCur;
                }

                // Read/Parse the tle to be displayed.
                if ((LastNorad_number == TLE.norad_number))
                {
                }
                else
                {
                    // Stop tracking if this happens
                    if (TrackingSat) StopTrackingSat(false, 7);

                    // A different satellite: tracking is stopped, the pass is recomputed with the
                    // chosen propagator, the sky window repaints, and the nudge sliders return to
                    // zero.
                    int GetRADatFlg2 = 0;
                    if (RBSGP4.Checked) GetRADatFlg2 = 1;
                    else if (RBSGP8.Checked) GetRADatFlg2 = 2;
                    CalculateTrajectory(GetRADatFlg2, TLE);

                    if (SWin != null)
                    {
                        SWin.ImpendingPaint = -1;
                        SWin.MyInvalidate(true);
                    }

                    // Only the sliders are reset here; OffsetFwdBk and OffsetRtLft keep their
                    // values until something else changes them.
                    TrkLeftRight.Value = 0;
                    TrkFwdRev.Value = 0;

                    TLEInfo = "Epoch (UTC)=" + JulDayToUT(TLE.epoch).ToString();
                    TLEInfo += "\r\nEccentricity=" + TLE.eo.ToString();
                    TLEInfo += "\r\nInclination=" + ToStrings.Rads2Degs(TLE.xincl, 0);
                    // Perigee adds 6378.135 to DistanceMeanFromEarth, and Apogee multiplies that
                    // sum by the eccentricity. The heights shown are DistanceMeanFromEarth minus
                    // and plus that product: 400 and 0.001 give 6.778, so 393.2 and 406.8.
                    double Perigee = TLE.DistanceMeanFromEarth + 6378.135;
                    double Apogee = Perigee * TLE.eo;
                    TLEInfo += "\r\nPerigee Height=" + (Math.Round(TLE.DistanceMeanFromEarth - Apogee, 1)).ToString();
                    TLEInfo += "\r\nApogee Height=" + (Math.Round((TLE.DistanceMeanFromEarth) + Apogee, 1)).ToString();
                    TLEInfo += "\r\nR.A. of Ascend Node=" + ToStrings.Rads2Degs(TLE.xnodeo, 0);
                    TLEInfo += "\r\nArgument of Perigee=" + ToStrings.Rads2Degs(TLE.omegao, 0);
                    // Revolutions per day are the inverse of DaysPerRev: 0.0643 days per
                    // revolution shows as 15.5520995.
                    TLEInfo += "\r\nRevs Per Day=" + (Math.Round(1.0 / TLE.DaysPerRev, 7)).ToString();
                    TLEInfo += "\r\nMean anomaly at epoch=" + ToStrings.Rads2Degs(TLE.xmo, 0);
                    TLEInfo += "\r\nOrbit Number at Epoch=" + TLE.revolution_number.ToString();
                    TLEInfo += "\r\nIsDeep=" + TLE.IsDeep.ToString();
                }

                // The title shows local time for the propagated moment, with offset and correction
                // included.
                this.Text = "SatTrackingWin... JulDay Time+" + JulDayToLT(JD1).ToLongDateString() + " " + JulDayToLT(JD1).ToLongTimeString();
                LastNorad_number = TLE.norad_number;

                if (SWin != null) SWin.SatJulDay = JD1;
                DateTime gmtt = JulDayToUT(JD1);

                // Alt/az from the hour angle at the UT of JD1 and the site latitude, converted
                // from degrees to radians.
                TelCon.RaDec2AltAz(TelCon.GetHourAngle(SatRACur, gmtt), SatDecCur, (Cfg.SiteLatitude) * MyUtils.CNST.DTOR, SatAltAz);

                if (SWin != null)
                {
                    if (JulDayOffset == 0)
                    {
                        SWin.DrawSat(SatRACur, SatDecCur, SatIsInSunN);
                    }
                    else
                    {
                        SWin.DrawSat(SatRACur, SatDecCur, SatIsInSunN);
                    }

                }
                // The label shows either the element summary or the live position, errors and pass
                // times.
                if (CBShowTLEData.Checked)
                {
                    LBSatInfo.Text = TLEInfo;
                }
                else
                {
                    string ss = "Name=" + SatName + "\nNORAD=" + TLE.norad_number.ToString();

                    ss += "\nJD=" + JD1.ToString();
                    ss += "\nAz=" + ToStrings.Rads2Degs(SatAltAz.HrAz, 0) + " " + Math.Round(SatAltAz.HrAz * MyUtils.CNST.RTOD, 3).ToString();
                    ss += "\nAlt=" + ToStrings.Rads2Degs(SatAltAz.DecAlt, 0) + " " + Math.Round(SatAltAz.DecAlt * MyUtils.CNST.RTOD, 3).ToString();
                    ss += "\nRange=" + Math.Round(Distance, 1).ToString() + " LT=" + JulDayToLT(JD1).ToLongTimeString();
                    ss += "\nRA=" + ToStrings.Rads2Time(SatRACur, 0);
                    // The errors shown are the controller's last SetupTrackErrors values.
                    if (TelCon.TrackingSat)
                    {
                        ss += " Err=" + ToStrings.Rads2Degs(TrackErrorRa, 0);
                    }
                    ss += "\nDec=" + ToStrings.Rads2Degs(SatDecCur, 0);
                    if (TelCon.TrackingSat)
                    {
                        ss += " Err=" + ToStrings.Rads2Degs(TrackErrorDec, 0);
                    }
                    ss += "\nInSun=" + SatIsInSunN.ToString();
                    string sss = "\nMaxAlt=";
                    // A zero time or altitude means the pass search found nothing, so the field
                    // stays empty.
                    if (HighestAlt != 0.0) sss = "\nMaxAlt=" + ToStrings.Rads2Degs(HighestAlt, 0);
                    ss += sss;

                    if (HighestTime != 0.0) sss = " MaxAltTime=" + JulDayToLT(HighestTime).ToLongTimeString();
                    else sss = " MaxAltTime=";
                    ss += sss;

                    if (RiseTime != 0.0) sss = "\nRiseTime=" + JulDayToLT(RiseTime).ToLongTimeString();
                    else sss = "\nRiseTime=";
                    ss += sss;

                    if (SetTime != 0.0) sss = " SetTime=" + JulDayToLT(SetTime).ToLongTimeString();
                    else sss = " SetTime=";
                    ss += sss;

                    ss += "\nScopeAl=" + ToStrings.Rads2Degs(TelCon.ScopeAl, 0)
                            + " ScopeAz=" + ToStrings.Rads2Degs(TelCon.ScopeAz, 0)
                            + " CurAlLim=" + ToStrings.Rads2Degs(Cfg.CurrentAlLimit(TelCon.ScopeAz), 0);
                    LBSatInfo.Text = ss;

                }
            }
        }
        /// <summary>
        /// Appends the end block to the NORAD's text log only when a start block is outstanding.
        /// WroteSatEnd is set even if the write fails, so at most one end block follows each start.
        /// </summary>
        private void WriteSatDataEnd()
        {
            if (!WroteSatEnd)
            {
                try
                {
                    string l = "******Stop Tracking Satellite************\r\n";
                    l += "Stop Date/Time (Local)=" + MyUtils.MyUtil.MakeTimeString(DateTime.Now);
                    l += "\r\nName=" + SatName + "  NORAD=" + TLE.norad_number.ToString();
                    l += "\r\n*****************************************";
                    string filename = MakeLogFileName(TLE.norad_number) + ".txt";
                    StreamWriter InFile = File.AppendText(filename);
                    InFile.WriteLine(l);
                    InFile.WriteLine("");
                    InFile.Close();
                }
                catch { }
                WroteSatEnd = true;
            }
        }

        /// <summary>
        /// Called by the controller with its current pointing errors in radians.
        /// </summary>
        internal void SetupTrackErrors(double RAError, double DEError)
        {
            TrackErrorDec = DEError;
            TrackErrorRa = RAError;

            return;
        }

        /// <summary>
        /// Controller callback for the satellite's place at JulDay plus TimeCorrection plus
        /// DayAdder days, using the propagator chosen at the last display refresh. The returned ra
        /// and de include the nudge offsets, and the return value is the gain fraction. Only a zero
        /// DayAdder updates the cache that UpdateInfoBox reads while tracking, so look-ahead calls
        /// leave the cache alone.
        /// </summary>
        internal double GetCurrentPositionOfSatellite(double DayAdder, double JulDay, ref double ra, ref double de)
        {
            double RASat = 0, DeSat = 0;
            // JulDayOffset is not added here; the caller's day is used as given, plus the
            // correction converted to days.
            double JD1 = JulDay + TimeCorrection / CNST.SecondsPerDay;
            double DistSat = 0;
            int tout = 0;
            while (LockSorbGetPosition)
            {
                if (tout++ > 200)
                {
                    break;
                }
                System.Threading.Thread.Sleep(10);
            }

            LockSorbGetPosition = true;
            double ret = SOrb.GetPosition(LocGetRaDecFlags, TLE, Cfg.SiteLatitude, Cfg.SiteLongitude, Cfg.SiteElevation, JD1 + DayAdder, ref RASat, ref DeSat, ref DistSat);
            LockSorbGetPosition = false;
            if (DayAdder == 0)
            {
                CurPosRA = RASat;
                CurPosDec = DeSat;
                CurDist2 = ret;
                CurDist = DistSat;
            }

            ra = RASat + OffsetRAO;
            de = DeSat + OffsetDecO;
            double sgain = 1.0; // Minimum gain
            try
            {
                // A TrkPositionGainValue of 25 gives 0.25.
                double DGain = TrkPositionGainValue;
                sgain = (DGain * 0.01);
            }
            catch { }
            return sgain;
        }

        /// <summary>
        /// Appends a start block with the satellite's elements to the NORAD's text log and clears
        /// WroteSatEnd, so the next StopTrackingSat writes the matching end block. Write errors are
        /// ignored.
        /// </summary>
        private void WriteSatData(double jd, int GetRADatFlg)
        {
            try
            {
                string l = "\r\n******Start Tracking Satellite************\r\n";
                l += "Start Date/Time (Local)=" + MyUtils.MyUtil.MakeTimeString(DateTime.Now);
                l += "\r\nName=" + SatName + "  NORAD=" + TLE.norad_number.ToString();
                l += "\r\nEpoch=" + JulDayToUT(TLE.epoch).ToString();
                l += "\r\nEccentricity=" + TLE.eo.ToString();
                l += "\r\nInclination=" + ToStrings.Rads2Degs(TLE.xincl, 0);
                double Perigee = TLE.DistanceMeanFromEarth + 6378.135;
                double Apogee = Perigee * TLE.eo;
                l += "\r\nPerigee Height=" + (Math.Round(TLE.DistanceMeanFromEarth - Apogee, 1)).ToString();
                l += "\r\nApogee Height=" + (Math.Round((TLE.DistanceMeanFromEarth) + Apogee, 1)).ToString();
                l += "\r\nR.A. of Ascend Node=" + ToStrings.Rads2Degs(TLE.xnodeo, 0);
                l += "\r\nArgument of Perigee=" + ToStrings.Rads2Degs(TLE.omegao, 0);
                l += "\r\nRevs Per Day=" + (Math.Round(1.0 / TLE.DaysPerRev, 7)).ToString();
                l += "\r\nMean anomaly at epoch=" + ToStrings.Rads2Degs(TLE.xmo, 0);
                l += "\r\nOrbit Number at Epoch=" + TLE.revolution_number.ToString();
                l += "\r\nIsDeep=" + TLE.IsDeep.ToString();
                string filename = MakeLogFileName(TLE.norad_number) + ".txt";
                StreamWriter InFile = File.AppendText(filename);
                InFile.WriteLine(l);

                DateTime gmtt = JulDayToUT(jd);
                if (gmtt.Year < 1999)
                {
                    jd += 1; jd -= 1; gmtt = JulDayToUT(jd);
                }
                InFile.Close();
            }
            catch { }

            WroteSatEnd = false;
        }

        /// <summary>
        /// Builds one comma-separated key=value line for a Julian day, where 0 means ThisJD. It
        /// holds the identity and elements of TLE, the propagator and site, then RA in hours, Dec,
        /// Alt and Az in degrees, the distance, the tracking request and the three text-box lines.
        /// </summary>
        internal string SatelliteInformation(double juld)
        {
            if (juld == 0.0) juld = ThisJD;

            DateTime gmtt = JulDayToUT(juld);
            string Sl = "JulDay=" + Math.Round(juld, 10).ToString();
            Sl += ", GMT=" + gmtt.ToShortDateString() + " " + gmtt.ToShortTimeString();
            try
            {
                Sl += ", Name=" + SatName;
            }
            catch
            {
                Sl += ", Name=Woops!";
            }
            Sl += ", NORAD=" + TLE.norad_number.ToString();
            Sl += ", Epoch=" + JulDayToUT(TLE.epoch).ToString();
            Sl += ", Eccentricity=" + TLE.eo.ToString();
            // Element angles here are TLE's raw values rounded to four places, not converted to
            // degrees as in UpdateInfoBox.
            Sl += ", Inclination=" + (Math.Round(TLE.xincl, 4)).ToString();
            double Perigee = TLE.DistanceMeanFromEarth + 6378.135;
            double Apogee = Perigee * TLE.eo;
            Sl += ", Perigee Height=" + (Math.Round(TLE.DistanceMeanFromEarth - Apogee, 1)).ToString();
            Sl += ", Apogee Height=" + (Math.Round((TLE.DistanceMeanFromEarth) + Apogee, 1)).ToString();
            Sl += ", RightAscension of Ascending Node=" + (Math.Round(TLE.xnodeo, 4)).ToString();
            Sl += ", Argument of Perigee=" + (Math.Round(TLE.omegao, 4)).ToString();
            Sl += ", Revs Per Day=" + (Math.Round(1.0 / TLE.DaysPerRev, 7)).ToString();
            Sl += ", Mean anomaly at epoch=" + (Math.Round(TLE.xmo, 4)).ToString();
            Sl += ", Orbit Number at Epoch=" + TLE.revolution_number.ToString();
            Sl += ", IsDeep=" + TLE.IsDeep.ToString();

            int GetRADatFlg = 0;
            if (RBSGP4.Checked) GetRADatFlg = 1;
            else if (RBSGP8.Checked) GetRADatFlg = 2;

            var Ske1 = (RBSGP4.Checked ? ", Method=SGP4" : RBSGP8.Checked ? ", Method=SGP8" : ", Method=SGP");

            Sl += Ske1 + ", Latitude=" + Math.Round(Cfg.SiteLatitude, 5).ToString() + ", Longitude=" + Math.Round(Cfg.SiteLongitude, 5).ToString() + ", SiteElevation=" + Cfg.SiteElevation.ToString();

            Coordinates ealtaz = new Coordinates();
            double ra = 0;
            double dec = 0, dist = 0, ret = 0;
            // A zero juld was replaced by ThisJD above, so this cached branch runs only while
            // ThisJD is still 0 and the controller tracks. All other calls propagate afresh and
            // refresh the cache.
            if (TelCon.TrackingSat && juld == 0.0)
            {
                ret = CurDist2;
                dec = CurPosDec;
                ra = CurPosRA;
                dist = CurDist;
            }
            else
            {
                int tout = 0;
                while (LockSorbGetPosition)
                {
                    if (tout++ > 200)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(10);
                }

                LockSorbGetPosition = true;
                ret = SOrb.GetPosition(GetRADatFlg, TLE, Cfg.SiteLatitude, Cfg.SiteLongitude, Cfg.SiteElevation, juld, ref ra, ref dec, ref dist);
                LockSorbGetPosition = false;
                CurDist2 = ret;
                CurPosDec = dec;
                CurPosRA = ra;
                CurDist = dist;
            }

            TelCon.RaDec2AltAz(TelCon.GetHourAngle(ra, gmtt), dec, (Cfg.SiteLatitude) * MyUtils.CNST.DTOR, ealtaz);

            Sl += ", JD=" + juld.ToString() + ", RA=" + Math.Round(ra * MyUtils.CNST.RTOH, 5).ToString() + ", Dec=" + Math.Round(dec * MyUtils.CNST.RTOD, 4).ToString() + ", dist=" + Math.Round(dist, 1).ToString();

            Sl += ", Alt=" + Math.Round(ealtaz.DecAlt * MyUtils.CNST.RTOD, 4).ToString() + ",Az=" + Math.Round(ealtaz.HrAz * MyUtils.CNST.RTOD, 4).ToString();

            Sl += ", TrackingSat=" + TrackingSat.ToString();
            // The element lines come from the text box, which can differ from TLE if the box was
            // edited and not reloaded.
            if (TBTwoLineElement.Lines.Length > 2)
            {
                Sl += ", TLELine1=" + TBTwoLineElement.Lines[0];
                Sl += ", TLELine2=" + TBTwoLineElement.Lines[1];
                Sl += ", TLELine3=" + TBTwoLineElement.Lines[2];
            }
            else
            {
                Sl += ", TLELine1=NoLine1";
                Sl += ", TLELine2=NoLine2";
                Sl += ", TLELine3=NoLine3";
            }
            return Sl;
        }
        /// <summary>
        /// Same content as SatelliteInformation, as bare values separated by semicolons: no keys
        /// and no site. IsDeep is written as 0 or 1, the propagator as SGP, SGP4 or SGP8, and a
        /// final status number is added.
        /// </summary>
        internal string SatelliteInformationTCP(double juld)
        {
            if (juld == 0.0) juld = ThisJD;

            DateTime gmtt = JulDayToUT(juld);
            string Sl = Math.Round(juld, 10).ToString();
            Sl += ";" + gmtt.ToShortDateString() + " " + gmtt.ToShortTimeString();
            try
            {
                Sl += ";" + SatName;
            }
            catch
            {
                Sl += ";Woops!";
            }
            Sl += ";" + TLE.norad_number.ToString();
            Sl += ";" + JulDayToUT(TLE.epoch).ToString();
            Sl += ";" + TLE.eo.ToString();
            Sl += ";" + (Math.Round(TLE.xincl, 4)).ToString();
            double Perigee = TLE.DistanceMeanFromEarth + 6378.135;
            double Apogee = Perigee * TLE.eo;
            Sl += ";" + (Math.Round(TLE.DistanceMeanFromEarth - Apogee, 1)).ToString();
            Sl += ";" + (Math.Round((TLE.DistanceMeanFromEarth) + Apogee, 1)).ToString();
            Sl += ";" + (Math.Round(TLE.xnodeo, 4)).ToString();
            Sl += ";" + (Math.Round(TLE.omegao, 4)).ToString();
            Sl += ";" + (Math.Round(1.0 / TLE.DaysPerRev, 7)).ToString();
            Sl += ";" + (Math.Round(TLE.xmo, 4)).ToString();
            Sl += ";" + TLE.revolution_number.ToString();

            int tldeep = 0; if (TLE.IsDeep) tldeep = 1;
            Sl += ";" + tldeep.ToString();

            int GetRADatFlg = 0;
            if (RBSGP4.Checked) GetRADatFlg = 1;
            else if (RBSGP8.Checked) GetRADatFlg = 2;

            string Ske1 = (RBSGP4.Checked ? ";SGP4" : RBSGP8.Checked ? ";SGP8" : ";SGP");

            Sl += Ske1;

            Coordinates ealtaz = new Coordinates();
            double ret = 0;
            double dec = 0, ra = 0, dist = 0;

            // As in SatelliteInformation, a zero juld was already replaced by ThisJD. The
            // propagating branch also recomputes sunlight but does not update CurDist2.
            if (TelCon.TrackingSat && juld == 0.0)
            {
                ret = CurDist2;
                dec = CurPosDec;
                ra = CurPosRA;
                dist = CurDist;
            }
            else
            {


                int tout = 0;
                while (LockSorbGetPosition)
                {
                    if (tout++ > 200)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(10);
                }

                LockSorbGetPosition = true;
                ret = SOrb.GetPosition(GetRADatFlg, TLE, Cfg.SiteLatitude, Cfg.SiteLongitude, Cfg.SiteElevation, juld, ref ra, ref dec, ref dist);
                LockSorbGetPosition = false;

                currentPosition[rsat].X = SOrb.CurPos[0];
                currentPosition[rsat].Y = SOrb.CurPos[1];
                currentPosition[rsat].Z = SOrb.CurPos[2];

                SatIsInSun = IsSunlit();

                CurPosRA = ra;
                CurPosDec = dec;
                CurDist = dist;
            }


            TelCon.RaDec2AltAz(TelCon.GetHourAngle(ra, gmtt), dec, (Cfg.SiteLatitude) * MyUtils.CNST.DTOR, ealtaz);

            Sl += ";" + Math.Round(ra * MyUtils.CNST.RTOH, 5).ToString() + ";" + Math.Round(dec * MyUtils.CNST.RTOD, 4).ToString() + ";" + Math.Round(dist, 1).ToString();

            Sl += ";" + Math.Round(ealtaz.DecAlt * MyUtils.CNST.RTOD, 4).ToString() + ";" + Math.Round(ealtaz.HrAz * MyUtils.CNST.RTOD, 4).ToString();

            // Status bits: 1 when tracking is requested, 2 when sunlit; tracking a sunlit
            // satellite gives 3.
            int InC = 0;
            if (TrackingSat) InC = 1;
            if (SatIsInSun) InC |= 2;
            Sl += ";" + InC.ToString();

            return Sl;
        }

        /// <summary>
        /// Name and element lines from the text box, joined with semicolons; fewer than three lines
        /// give a fixed placeholder string.
        /// </summary>
        internal string SatelliteGetCurrentTLE()
        {
            string s = "";
            if (TBTwoLineElement.Lines.Length > 2)
            {
                s = TBTwoLineElement.Lines[0];
                s += ";" + TBTwoLineElement.Lines[1];
                s += ";" + TBTwoLineElement.Lines[2];
            }
            else
            {
                s = ", TLELine1=NoLine1, TLELine2=NoLine2, TLELine3=NoLine3";
            }
            return s;
        }

        /// <summary>
        /// Converts a Gregorian date and time to a Julian day, plus JulDayOffset. January and
        /// February count as months 13 and 14 of the previous year, and b applies the century
        /// correction: year 1999 gives fdat 19 and b = 2 - 19 + 4 = -13. Time of day is added as
        /// fractions, so 12:30:00 adds 0.5 + 30/1440 = 0.520833.
        /// </summary>
        private double GetJulDay(DateTime dt1)
        {
            double dy = dt1.Year;
            double dm = dt1.Month;
            double dd = dt1.Day;
            if (dm <= 2.0)
            {
                dy = dy - 1;
                dm = dm + 12;
            }
            double fdat = Math.Floor(dy / 100);
            double b = 2 - fdat + Math.Floor(fdat / 4);
            double r1 = Math.Floor(365.25 * dy);
            double r2 = Math.Floor(30.6001 * (dm + 1));
            double d = b + r1 + dd + r2 + 1720994.5;
            double fghj = dt1.Hour / 24.0;
            double h = dt1.Minute / 1440.0;
            double hmmm = dt1.Millisecond;
            double s = dt1.Second / CNST.SecondsPerDay + hmmm / 1000.0 / CNST.SecondsPerDay;
            d = d + fghj + h + s;

            return d + JulDayOffset;
        }

        /// <summary>
        /// Adds the correction in seconds after converting it to days.
        /// </summary>
        private double GetCurrentJulDay(double timeCorrection)
        {
            return GetCurrentJulDay() + timeCorrection / CNST.SecondsPerDay;
        }

        /// <summary>
        /// The same formula as GetJulDay, applied to DateTime.UtcNow, so all clock-based positions
        /// follow the PC clock in UT plus JulDayOffset.
        /// </summary>
        private double GetCurrentJulDay()
        {
            DateTime dt = DateTime.UtcNow;
            double dy = dt.Year;
            double dm = dt.Month;
            double dd = dt.Day;
            if (dm <= 2.0)
            {
                dy = dy - 1;
                dm = dm + 12;
            }
            double fdat = Math.Floor(dy / 100);
            double b = 2 - fdat + Math.Floor(fdat / 4);
            double r1 = Math.Floor(365.25 * (dy));
            double r2 = Math.Floor(30.6001 * (dm + 1));
            double d = b + r1 + dd + r2 + 1720994.5;
            double fghj = dt.Hour / 24.0;
            double h = dt.Minute / 1440.0;
            double hmmm = dt.Millisecond;
            double s = dt.Second / CNST.SecondsPerDay + hmmm / 1000.0 / CNST.SecondsPerDay;
            d = d + fghj + h + s;

            return d + JulDayOffset;
        }

        /// <summary>
        /// Converts a Julian day to a UT DateTime. Days before 2455900.0 return a fixed base time.
        /// Otherwise, adding 0.5 moves the day start to midnight; the fraction gives hours,
        /// minutes, whole seconds and milliseconds, and integer arithmetic turns the day number
        /// into year, month and day.
        /// </summary>
        private DateTime JulDayToUT(double JD)
        {
            if (JD < 2455900.0)
            {
                UT = new DateTime(2012, 1, 1, 1, 1, 1); //  = GMT base time
                return UT;
            }
            else
            {
                double J1, fraction;
                J1 = Math.Floor((JD + 0.5));
                fraction = JD + 0.5 - J1;

                int IHour, IMinute, ISecond;

                // For a fraction of 0.75, this gives 18 h, 0 min, 0 s, with the remainder becoming
                // milliseconds.
                IHour = (int)(24.0 * fraction);
                IMinute = (int)(60.0 * (24.0 * fraction - IHour));
                ISecond = (int)(((60.0 * (24.0 * fraction - IHour)) - IMinute) * 60.0);
                double Sec = ISecond / CNST.SecondsPerDay;
                double Min = IMinute / CNST.MinutesPerDay;
                double Hr = IHour / 24.0;
                double A = Sec + Min + Hr;
                double FracSec = fraction - A;
                FracSec = FracSec * CNST.HoursPerDay * CNST.MinutesPerHour * CNST.SecondsPerMinute * 1000; // 1,000ths of a second

                // Caps the millisecond part below 1000, so the constructor gets 999 rather than an
                // out-of-range value.
                if (FracSec > 1000.0) FracSec = 999.9;

                int Z, W, X, Y;
                int D, M, Y1;
                // Every step stays in int, because the date arithmetic depends on truncating
                // integer division.
                Z = (int)J1 + 68569;
                W = 4 * Z / 146097;
                Z = Z - (146097 * W + 3) / 4;
                Y = 4000 * (Z + 1) / 1461001;
                Z = Z - 1461 * Y / 4 + 31;
                X = 80 * Z / 2447;
                D = Z - 2447 * X / 80;
                Z = X / 11;
                M = X + 2 - 12 * Z;
                Y1 = 100 * (W - 49) + Y + Z;

                // Overflow due to subnormal number in DateTime class... So just return a known date.
                try
                {
                    // Any remaining out-of-range part makes the constructor throw, and the catch
                    // returns the fixed base time.
                    UT = new DateTime(Y1, M, D, IHour, IMinute, ISecond, (int)FracSec);
                }
                catch
                {
                    UT = new DateTime(2012, 1, 1, 1, 1, 1); //  = GMT base time
                }
                return UT;
            }

        }

        /// <summary>
        /// ToLocalTime treats the unspecified kind that JulDayToUT returns as UTC, so the result is
        /// the local clock time for the UT moment. The value is also left in LT.
        /// </summary>
        private DateTime JulDayToLT(double JD)
        {
            LT = JulDayToUT(JD);
            DateTime.SpecifyKind(LT, DateTimeKind.Utc);
            LT = LT.ToLocalTime();
            return LT;
        }

        /// <summary>
        /// Finds the pass at the 10 degree level: the rise, then the set after it, then 256 samples
        /// between them that fill TrajectoryInfo and give the highest point. When no rise is found,
        /// the times are zeroed and the trajectory is cleared and written out empty. When no set is
        /// found, it is cleared without writing. The sky window copy is updated in every case.
        /// </summary>
        private void CalculateTrajectory(int Flgs, tle_t tTLE)
        {
            Coordinates AltAz1 = new Coordinates();
            RiseTime = FindAltTimeRising(Flgs, 10 * MyUtils.CNST.DTOR, tTLE, AltAz1);
            if (RiseTime == 0.0)
            {
                HighestTime = 0.0;
                SetTime = 0.0;
                HighestAlt = 0.0;
                ClearTrajectory();
                PrintTrajectory(tTLE);
                UpdateTrajectoryInSky();
                return;
            }

            SetTime = FindAltTimeFalling(Flgs, 10 * MyUtils.CNST.DTOR, RiseTime, tTLE);
            if (SetTime == 0.0)
            {
                HighestTime = 0.0;
                HighestAlt = 0.0;
                ClearTrajectory();
                UpdateTrajectoryInSky();
                return;
            }

            HighestTime = FindHighestAlt(Flgs, RiseTime, SetTime, tTLE, ref HighestAlt);
            PrintTrajectory(tTLE);
            UpdateTrajectoryInSky();
            return;

        }

        /// <summary>
        /// Overwrites the data-path file "SatTrajectory .txt" with the satellite header and one row
        /// per sample. Each row holds the local time, altitude, azimuth, RA and Dec in degrees, and
        /// True or False for sunlight.
        /// </summary>
        private void PrintTrajectory(tle_t T)
        {
            StreamWriter InFile = new StreamWriter(CNST.DataPath + "SatTrajectory .txt");
            InFile.WriteLine("SatName=" + SatName + "Norad=" + T.norad_number.ToString());
            for (int i = 0; i < 256; i++)
                InFile.WriteLine(JulDayToLT(TrajectoryInfo[i, 0]).ToString() + ","
                    + (TrajectoryInfo[i, 1] * MyUtils.CNST.RTOD).ToString() + "," + (TrajectoryInfo[i, 2] * MyUtils.CNST.RTOD).ToString() + ","
                    + (TrajectoryInfo[i, 3] * MyUtils.CNST.RTOD).ToString() + "," + (TrajectoryInfo[i, 4] * MyUtils.CNST.RTOD).ToString() + ","
                    + (TrajectoryInfo[i, 5] != 0).ToString());
            InFile.Close();
        }

        /// <summary>
        /// Returns the Julian day when the satellite climbs through Alt, or 0 if not found, and
        /// fills altaz with its place at that time. If the satellite is above Alt now, it backs up
        /// minute by minute to the start of the current pass; otherwise it searches forward from a
        /// minute ago for the next rise. It then narrows the time with one-second and
        /// twentieth-of-a-second steps. Geosynchronous orbits return 0 at once.
        /// </summary>
        private double FindAltTimeRising(int Flagd, double Alt, tle_t T, Coordinates altaz)
        {
            Coordinates tempa = new Coordinates();
            Coordinates teampazAa = new Coordinates();
            Coordinates tst = new Coordinates();

            altaz.DecAlt = 0.0;
            altaz.HrAz = 0.0;

            // The plain clock plus JulDayOffset, without TimeCorrection.
            double JD1 = GetCurrentJulDay();
            double TD = 1.0 / CNST.MinutesPerDay; // one minute
            double TM = 1.0 / CNST.SecondsPerDay; // one second
            double TS = TM / 20; // a twentieth of a second
            bool tmp = false;

            // Revolutions per day from the mean motion in radians per minute: 0.004375 × 1440 / 2π
            // ≈ 1.0027, which, with eccentricity under 0.01, counts as geosynchronous.
            double CD = T.xno * CNST.MinutesPerDay /CNST.TwoPi;

            int GetRADatFlg = Flagd;
            GetSatAltAz(GetRADatFlg, T, JD1, tempa, teampazAa, ref tmp);

            if ((CD > 0.99 && CD < 1.01) && T.eo < 0.01)
                GeoSyncAlt = tempa.DecAlt;
            else GeoSyncAlt = 0.0;

            if (GeoSyncAlt != 0.0)
            {
                ClearTrajectory();
                return 0.0;
            }
            // Where we are
            GetSatAltAz(GetRADatFlg, T, (JD1 + TD), teampazAa, tst, ref tmp);

            int m = 0;

            // Backs up at most 1441 minutes, a little over a day, then gives up.
            while (tempa.DecAlt > Alt)
            {
                GetSatAltAz(GetRADatFlg, T, JD1 - (m * TD), tempa, tst, ref tmp);
                if (m > 1440)
                {
                    ClearTrajectory();
                    return 0.0;
                }
                m++;
            }

            // Goes one extra minute back, so the forward search starts below Alt.
            JD1 = JD1 - (m + 1) * TD;

            GetSatAltAz(GetRADatFlg, T, JD1, tempa, tst, ref tmp);
            int m1 = 1440;
            // Finds the first minute above Alt, searching over 1440 minutes.
            for (m = 0; m < m1; m++)
            {
                GetSatAltAz(GetRADatFlg, T, JD1 + (m * TD), tempa, tst, ref tmp);
                if (tempa.DecAlt > Alt) break;
            }

            if (m == m1)
            {
                ClearTrajectory();
                return 0.0;
            }

            // Backs off two minutes from the first minute above Alt, so the crossing lies inside
            // the one-second search below. For a crossing at 10:03:27.4, the minute search stops
            // at 10:04 and restarts at 10:02.
            JD1 = JD1 + ((m - 2) * TD);

            GetSatAltAz(GetRADatFlg, T, JD1, tempa, tst, ref tmp);
            int m2 = 1440;

            // 1440 one-second steps cover 24 minutes. In the example, this stops at 10:03:28 and
            // restarts two seconds back, at 10:03:26.
            for (m = 0; m < m2; m++)
            {
                GetSatAltAz(GetRADatFlg, T, JD1 + (m * TM), tempa, tst, ref tmp);
                if (tempa.DecAlt > Alt) break;
            }

            if (m == m2)
            {
                ClearTrajectory();
                return 0.0;
            }

            JD1 = JD1 + ((m - 2) * TM);

            GetSatAltAz(GetRADatFlg, T, JD1, tempa, tst, ref tmp);
            int m3 = 1440;
            // 1440 steps of 1/20 s cover 72 s. The first sample above Alt, near 10:03:27.40 in the
            // example, is the result.
            for (m = 0; m < m3; m++)
            {
                GetSatAltAz(GetRADatFlg, T, (JD1 + m * TS), tempa, tst, ref tmp);
                if (tempa.DecAlt > Alt) break;
            }

            if (m == m3) return 0.0;

            JD1 = JD1 + (m * TS);

            altaz.HrAz = tempa.HrAz;
            altaz.DecAlt = tempa.DecAlt;

            return JD1;
        }

        /// <summary>
        /// Returns the time when the satellite drops through Alt after JD (normally the rise time),
        /// or 0 if not found. It uses the same minute, second and twentieth-second narrowing as
        /// FindAltTimeRising, searching forward from JD for the first sample below Alt.
        /// </summary>
        private double FindAltTimeFalling(int Flagd, double Alt, double JD, tle_t T)
        {
            Coordinates tempa = new Coordinates();
            Coordinates tst = new Coordinates();
            Coordinates tst2 = new Coordinates();
            double TD = 1.0 / CNST.MinutesPerDay; // one minute
            double TM = 1.0 / CNST.SecondsPerDay; // one second
            double TS = TM / 20; // a twentieth of a second
            double CD = T.xno * CNST.MinutesPerDay / CNST.TwoPi;

            int GetRADatFlg = Flagd;

            if ((CD > 0.99 && CD < 1.01) && T.eo < 0.01)
                GeoSyncAlt = tempa.DecAlt;
            else GeoSyncAlt = 0.0;

            if (GeoSyncAlt != 0.0)
            {
                ClearTrajectory();
                return 0.0;
            }
            bool tmp = false;
            GetSatAltAz(GetRADatFlg, T, JD, tempa, tst, ref tmp); // Figure out where we are to start.

            int m = 0;

            // Only checks that some minute up to 1441 before JD is at or above Alt; JD itself is
            // not moved.
            while (tempa.DecAlt < Alt)
            {
                GetSatAltAz(GetRADatFlg, T, JD - (m * TD), tempa, tst2, ref tmp);
                if (m > 1440)
                {
                    ClearTrajectory();
                    return 0.0;
                }
                m++;
            }

            GetSatAltAz(GetRADatFlg, T, JD, tempa, tst2, ref tmp);
            int m1 = 1440;
            for (m = 0; m < m1; m++)
            {
                GetSatAltAz(GetRADatFlg, T, JD + (m * TD), tempa, tst2, ref tmp);
                if (tempa.DecAlt < Alt) break;
            }

            if (m == m1)
            {
                ClearTrajectory();
                return 0.0;
            }

            // Goes back two minutes, so the one-second search brackets the crossing.
            JD = JD + ((m - 2) * TD);

            GetSatAltAz(GetRADatFlg, T, JD, tempa, tst2, ref tmp);
            int m2 = 1440;

            for (m = 0; m < m2; m++)
            {
                GetSatAltAz(GetRADatFlg, T, JD + (m * TM), tempa, tst2, ref tmp);
                if (tempa.DecAlt < Alt) break;
            }

            if (m == m2)
            {
                ClearTrajectory();
                return 0.0;
            }

            JD = JD + ((m - 2) * TM);

            GetSatAltAz(GetRADatFlg, T, JD, tempa, tst2, ref tmp);
            int m3 = 1440;
            for (m = 0; m < m3; m++)
            {
                GetSatAltAz(GetRADatFlg, T, (JD + m * TS), tempa, tst2, ref tmp);
                if (tempa.DecAlt < Alt) break;
            }

            if (m == m3)
            {
                ClearTrajectory();
                return 0.0;
            }

            JD = JD + (m * TS);

            return JD;
        }

        /// <summary>
        /// Samples the pass at 256 equal steps from JD1, the last one a step short of JD2, filling
        /// TrajectoryInfo. Returns the Julian day of the highest sample and puts its altitude into
        /// alt. A 10-minute pass gives steps of 600 / 256 ≈ 2.34 s.
        /// </summary>
        private double FindHighestAlt(int Flagd, double JD1, double JD2, tle_t T, ref double alt)
        {
            Coordinates tempa = new Coordinates();
            Coordinates tst = new Coordinates();
            double dist = (JD2 - JD1) / 256.0;
            double maxalt = 0;
            double JD;
            bool tmp = false;
            int highestIndex = 0;
            int GetRADatFlg = Flagd;
            for (int i = 0; i < 256; i++)
            {
                JD = JD1 + i * dist;

                GetSatAltAz(GetRADatFlg, T, JD, tempa, tst, ref tmp);
                TrajectoryInfo[i, 0] = JD;
                TrajectoryInfo[i, 1] = tempa.DecAlt;
                TrajectoryInfo[i, 2] = tempa.HrAz;
                TrajectoryInfo[i, 3] = tst.HrAz;
                TrajectoryInfo[i, 4] = tst.DecAlt;
                double sdgdg = 0;
                if (tmp) sdgdg = 1;
                TrajectoryInfo[i, 5] = sdgdg;
                // maxalt starts at 0, so when no sample is above 0, the first sample is reported.
                if (tempa.DecAlt > maxalt) { maxalt = tempa.DecAlt; highestIndex = i; }
            }

            alt = TrajectoryInfo[highestIndex, 1];
            return TrajectoryInfo[highestIndex, 0];
        }

        /// <summary>
        /// Finds the position of T at JD1: c gets altitude and azimuth, c2 gets RA and Dec, InSun
        /// gets the sunlight test, and the return value is GetPosition's. Without an international
        /// designator, c is set to altitude -2π so every above-the-level test fails. Every call
        /// overwrites the shared Distance and SatIsInSun fields, including calls from the pass
        /// searches and the file scan.
        /// </summary>
        private double GetSatAltAz(int Flgs, tle_t T, double JD1, Coordinates c, Coordinates c2, ref bool InSun)
        {
            if ((T.intl_desig == null) || !(T.intl_desig.Length > 0))
            {
                c.DecAlt = -2 * Math.PI;
                c.HrAz = 0.0;
                return 0.0;
            }
            else
            {
                double RA = 0, Dec = 0;
                int tout = 0;
                while (LockSorbGetPosition)
                {
                    if (tout++ > 200)
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(10);
                }

                LockSorbGetPosition = true;
                double ret = SOrb.GetPosition(Flgs, T, Cfg.SiteLatitude, Cfg.SiteLongitude, Cfg.SiteElevation, JD1, ref RA, ref Dec, ref Distance);
                LockSorbGetPosition = false;

                //  ***** Determine if Satellite is in Sun *****

                currentPosition[rsat].X = SOrb.CurPos[0];
                currentPosition[rsat].Y = SOrb.CurPos[1];
                currentPosition[rsat].Z = SOrb.CurPos[2];

                SatIsInSun = InSun = IsSunlit();
                //  **************

                c2.DecAlt = Dec;
                DateTime gmtt = JulDayToUT(JD1);
                c2.HrAz = RA;
                // Alt/az from the hour angle at the UT of JD1 and the site latitude in radians.
                TelCon.RaDec2AltAz(TelCon.GetHourAngle(RA, gmtt), Dec, (Cfg.SiteLatitude) * MyUtils.CNST.DTOR, c);
                return ret;
            }
        }

        /// <summary>
        /// Starts a background scan of the TLE file. It opens the reader here, primes the window
        /// with the first two lines, clears the list and SatInfo, then hands the reader to the
        /// worker. A missing file or a running scan leaves things as they are, and a file with
        /// fewer than two lines returns before the scan starts.
        /// </summary>
        private void ReadTLEFile()
        {
            if (!System.IO.File.Exists(TLEFileName))
            {
                BTReadTLEFile.Text = "Must Load as TLE File First! Update...";
                return;
            }

            // DoingWork keeps RunWorkerAsync from being called while the worker is still busy,
            // which would throw.
            if (DoingWork) return;
            BTReadTLEFile.Text = "Loading....";
            TLEFileReader = new System.IO.StreamReader(TLEFileName);
            if ((line1 = TLEFileReader.ReadLine()) == null) return;
            if ((line2 = TLEFileReader.ReadLine()) == null) return;
            HowManySats = 0;
            LBxTLEList.Items.Clear();
            SatInfo.Initialize();

            Coordinates ealtaz = new Coordinates();
            // Asks the next timer pass for a fresh sun vector.
            BetterCalculateSunVector = true;
            DoingWork = true;
            BackWorker.RunWorkerAsync();


        }

        // ******** From things loaded from PC ********
        private void BTReadTLEFile_Click(object sender, EventArgs e)
        {
            ReadTLEFile();
        }

        /// <summary>
        /// Loads the satellite picked in the list. It stops tracking and rereads the TLE file with
        /// a three-line window. For each window whose NORAD field matches "Nrd=" plus the number in
        /// the selected item, it parses the lines and loads them into the text box, TLE and the
        /// Sat* fields; if several windows match, the last one stays. LastNorad_number is zeroed so
        /// the next display refresh rebuilds the pass.
        /// </summary>
        private void LBxTLEList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LBxTLEList.Items.Count <= 0) return;
            StopTrackingSat(false, 8);
            int SelectIndex = LBxTLEList.SelectedIndex;
            System.IO.StreamReader fileName = new System.IO.StreamReader(TLEFileName);

            string LLine;
            string LLine1;
            string LLine2;
            tle_t SelTle = new tle_t();
            string SearchItem = "";
            if (LBxTLEList.SelectedItem != null) SearchItem = LBxTLEList.SelectedItem.ToString();
            string rad = "";
            LastNorad_number = 0;

            int cnt = 0;

            string NorNum = "";
            // The file is read through a three-line window that slides one line at a time, as
            // the list was built, so the name lines need not fall on three-line groups.
            LLine1 = fileName.ReadLine();
            LLine2 = fileName.ReadLine();
            while (LLine2 != null && (LLine = LLine1) != null)
            {
                cnt++;
                LLine1 = LLine2;
                if ((LLine2 = fileName.ReadLine()) == null) break;
                cnt++;

                char[] trimmer = { ' ' };
                // Columns 2 to 6 of the first element line hold the catalogue number. "1 25544U
                // ..." gives "25544"; "1  1234U" gives " 1234", then "1234", and, zero-padded to
                // five digits, "01234".
                NorNum = LLine1.Length > 7 ? LLine1.Substring(2, 5) : "";
                NorNum = NorNum.TrimStart(trimmer);
                for (; NorNum.Length < 5; NorNum = "0" + NorNum) ;
                rad = "Nrd=" + NorNum;
                // IndexOf ≥ 1 requires the tag to appear after the first character of the item
                // text.
                if (SearchItem.IndexOf(rad) >= 1)
                {
                    // The lines are tested in SelTle before they replace TLE.
                    if (SatOrbits.TLEStrings.parse_elements(LLine1, LLine2, ref SelTle) == 0)
                    {
                        TBTwoLineElement.Text = LLine + "\r\n" + LLine1 + "\r\n" + LLine2;
                        SatName = LLine;
                        SatOrbits.TLEStrings.parse_elements(TBTwoLineElement.Lines[1], TBTwoLineElement.Lines[2], ref TLE);

                        SatName = TBTwoLineElement.Lines[0];
                        SatLoaded = true;
                        SatNoradNumber = TLE.norad_number;

                        if (TBTwoLineElement.Lines.Length > 2)
                        {
                            SatTLELine2 = TBTwoLineElement.Lines[1];
                            SatTLELine3 = TBTwoLineElement.Lines[2];
                        }
                    }
                }


            }

            fileName.Close();
        }

        /// <summary>
        /// Dispatches a text command by substring search in the order shown, so the first keyword
        /// found wins; every branch returns a reply string. Positions come back in degrees and RA
        /// in hours, and while no satellite is loaded they come back as "0.0, 0.0".
        /// </summary>
        internal string ProcessSatelliteCommand(string SatComm)
        {
            if (SatComm.IndexOf("SatelliteLoadTLE") >= 0) return LoadTLEFromString(SatComm);
            else if (SatComm.IndexOf("SatelliteInformation") >= 0) return GetSatelliteInfo(SatComm);
            else if (SatComm.IndexOf("SatelliteAltitudeAzimuth") >= 0)
            {
                if (SatLoaded) return Math.Round(SatAltAz.DecAlt * MyUtils.CNST.RTOD, 5).ToString() + ", " + Math.Round(SatAltAz.HrAz * MyUtils.CNST.RTOD, 5).ToString();
                return "0.0, 0.0";
            }
            else if (SatComm.IndexOf("SatelliteRightAscensionDeclination") >= 0)
            {
                if (SatLoaded) return Math.Round(SatRACur * MyUtils.CNST.RTOH, 6).ToString() + ", " + Math.Round(SatDecCur * MyUtils.CNST.RTOD, 5).ToString();
                return "0.0, 0.0";
            }
            else if (SatComm.IndexOf("SatelliteStartTrack") >= 0)
            {
                if (SatLoaded && TelCon.ScopeInitialized)
                {
                    return "StartTrack=" + TrackIt().ToString();
                }
                else if (TelCon.ScopeInitialized) return "No Satellite Loaded";
                else return "Scope is not Initialized";
            }
            else if (SatComm.IndexOf("SatelliteStopTrack") >= 0)
            {
                StopTrackingSat(true, 9);
                return "Stopped";
            }
            else if (SatComm.IndexOf("SatelliteIsTracking") >= 0)
            {
                return TrackingSat.ToString();
            }
            else if (SatComm.IndexOf("SatelliteTrackingError") >= 0)
            {
                return SatelliteTrackingError().ToString();
            }
            else if (SatComm.IndexOf("SatelliteSetTrackingGain") >= 0)
            {
                // Without a comma, -11 is passed; it is out of range, so the reply is the current
                // gain.
                if (SatComm.IndexOf(",") < 0) return SatelliteSetTrackingGain(-11).ToString();
                string NumString = SatComm.Substring(SatComm.IndexOf(","));
                // The number is taken from the whole command; text that Convert.ToInt32 cannot
                // read throws out of this method.
                NumString = MyUtil.TrimStringToNumber(SatComm);
                return SatelliteSetTrackingGain(System.Convert.ToInt32(NumString)).ToString();
            }

            return "Not a valid Satellite Command!";
        }

        /// <summary>
        /// Accepts 0 to 100 and flags the value for the timer, which moves the slider and turns
        /// auto gain off. Any other value, such as 150, leaves the gain unchanged, and the current
        /// gain is returned.
        /// </summary>
        internal int SatelliteSetTrackingGain(int Gain)
        {
            if (Gain >= 0 && Gain <= 100)
            {
                GainSet = true;
                TrkPositionGainValue = Gain;

                return Gain;
            }

            return TrkPositionGainValue;
        }

        /// <summary>
        /// TrackIt refuses until a timer pass has set TrackSatAllowed, so until then the reply is
        /// "StartTrack=False".
        /// </summary>
        internal string SatelliteStartTrack()
        {
            if (TelCon.ScopeInitialized)
            {
                return "StartTrack=" + TrackIt().ToString();
            }

            return "Scope is not Initialized.";
        }
        /// <summary>
        /// Calls StopTrackingSat with the another-thread flag, so the button itself is not touched
        /// here.
        /// </summary>
        internal string SatelliteStopTrack()
        {
            StopTrackingSat(true, 10);
            return "Stopped";
        }

        /// <summary>
        /// Reads the second comma field as a Julian day. A missing field or 0 means the latest
        /// display time, and a conversion error returns a message.
        /// </summary>
        private string GetSatelliteInfo(string JulDay)
        {
            try
            {

                string separator = ",";
                char[] sep = separator.ToCharArray();
                string[] cmdInfo = JulDay.Split(sep);
                int leng = cmdInfo.GetLength(0);

                if (leng >= 2)
                {
                    double JD1 = MyUtil.MyConvertToDouble(cmdInfo[1]);
                    if (JD1 == 0.0) return SatelliteInformation(0.0);
                    string S = SatelliteInformation(JD1); // Calculates and writes to window at same time (no global variables need to be persistted).
                    return S;
                }
                return SatelliteInformation(0.0);
            }


            catch
            {
                return "JulDay string won't convert!";
            }
        }

        /// <summary>
        /// 0 clears the left/right nudge. Any other value adds that many arc minutes while the
        /// controller tracks and returns 1; for example, +2 adds 2 / 60 × DTOR = 0.000582 rad.
        /// Otherwise it returns -1. The slider keeps its position, and a later keypad nudge resets
        /// the offset from the slider.
        /// </summary>
        internal int SatelliteNudgeRightLeft(double RightLeft)
        {
            if (RightLeft == 0)
            {
                OffsetRtLft = OffsetRtLftMins = 0;
                return 0;
            }
            else if (TelCon.TrackingSat) // Scope Must be initialized
            {
                OffsetRtLftMins += RightLeft;
                OffsetRtLft += RightLeft * 1.0 / 60.0 * MyUtils.CNST.DTOR;
                return 1;
            }
            return -1;
        }
        /// <summary>
        /// 0 sets the correction to 0 s, not to the -0.15 s default. Other values add seconds only
        /// while the controller tracks.
        /// </summary>
        internal int SatelliteTimeOffset(double Secs)
        {
            if (Secs == 0)
            {
                TimeCorrection = 0.0;
                return 1;
            }
            else if (TelCon.TrackingSat)
            {
                TimeCorrection += Secs;
                return 1;
            }
            return -1;
        }
        /// <summary>
        /// Forward/back counterpart of SatelliteNudgeRightLeft, with the same return values.
        /// </summary>
        internal int SatelliteNudgeFwdBack(double FwdBack)
        {
            if (FwdBack == 0)
            {
                OffsetFwdBk = OffsetFwdBkMins = 0;
                return 0;
            }
            else if (TelCon.TrackingSat)
            {
                OffsetFwdBkMins += FwdBack;
                OffsetFwdBk += FwdBack * 1.0 / 60.0 * MyUtils.CNST.DTOR;
                return 1;
            }
            return -1;
        }
        /// <summary>
        /// Scope minus target in degrees: RA is returned and Dec goes into DecErr. An exact zero
        /// becomes 1e-10, so a 0 result means the controller is not tracking.
        /// </summary>
        internal double SatelliteTrackingErrorTCP(ref double DecErr)
        {
            if (TelCon.TrackingSat)
            {
                double RAErr = (TelCon.CurRa - OffsetRA) * MyUtils.CNST.RTOD;
                if (RAErr == 0) RAErr = 1E-10;
                DecErr = (TelCon.CurDec - OffsetDec) * MyUtils.CNST.RTOD;
                if (DecErr == 0) DecErr = 1E-10;
                return RAErr;
            }
            DecErr = 0;

            return 0;
        }

        /// <summary>
        /// Error in degrees on whichever axis has the larger gap, scope minus target. An RA gap of
        /// 0.01 rad against a Dec gap of 0.002 rad gives -0.573 degrees when the target RA is the
        /// larger. The timer arms the meridian stop when its size falls under 1.
        /// </summary>
        internal double SatelliteTrackingError()
        {
            if (TelCon.TrackingSat)
            {
                if (Math.Abs(OffsetRA - TelCon.CurRa) > Math.Abs(OffsetDec - TelCon.CurDec))
                {
                    double Err = (TelCon.CurRa - OffsetRA) * MyUtils.CNST.RTOD;
                    if (Err == 0) Err = 1E-10;

                    return Err;
                }
                else
                {
                    double Err = (TelCon.CurDec - OffsetDec) * MyUtils.CNST.RTOD;
                    if (Err == 0) Err = 1E-10;
                    return Err;
                }
            }

            return 0;
        }

        /// <summary>
        /// 2 when the last sunlight test found the satellite lit, matching bit 2 of the TCP status.
        /// </summary>
        internal int SatelliteInSun()
        {
            if (SatIsInSun) return 2;
            else return 0;
        }
        internal int SatelliteIsTracking()
        {
            if (TrackingSat) return 1;
            else return 0;
        }

        /// <summary>
        /// Expects "command,name,line1,line2". Fields 2 and 3 are test-parsed into SelTle and, on
        /// success, staged for Load3Strings, which the timer runs. Tracking is stopped first in
        /// every case.
        /// </summary>
        internal string LoadTLEFromString(string NewTLEWithCommas)
        {
            StopTrackingSat(true, 11);

            tle_t SelTle = new tle_t();
            LastNorad_number = 0;

            string separator = ",";
            char[] sep = separator.ToCharArray();
            string[] cmdInfo = NewTLEWithCommas.Split(sep);
            int leng = cmdInfo.GetLength(0);

            if (leng >= 4 && SatOrbits.TLEStrings.parse_elements(cmdInfo[2], cmdInfo[3], ref SelTle) == 0)
            {
                SatLoaded = true;

                SatTLEString0 = cmdInfo[1];
                SatTLEString1 = cmdInfo[2];
                SatTLEString2 = cmdInfo[3];

                SatName = SatTLEString0;
                SatNoradNumber = SelTle.norad_number;
                SatTLELine2 = SatTLEString1;
                SatTLELine3 = SatTLEString2;

                Loadit = true;
                return "Satellite " + cmdInfo[1] + " is Loaded";
            }
            return "Bad Two Line Element String";
        }

        /// <summary>
        /// Runs on the timer tick after LoadTLEFromString: shows the staged lines, parses them into
        /// TLE, and sets SatLoaded from the parse result.
        /// </summary>
        private void Load3Strings()
        {
            Loadit = false;

            TBTwoLineElement.Text = SatTLEString0 + "\r\n" + SatTLEString1 + "\r\n" + SatTLEString2;
            SatName = SatTLEString0;
            int i = SatOrbits.TLEStrings.parse_elements(SatTLEString1, SatTLEString2, ref TLE);

            SatName = SatTLEString0;
            SatNoradNumber = TLE.norad_number;
            SatTLELine2 = SatTLEString1;
            SatTLELine3 = SatTLEString2;

            if (i == 0) SatLoaded = true;
            else SatLoaded = false;
        }
        /// <summary>
        /// The chosen file is scanned and its name saved under "TLEFileName", so the constructor
        /// loads it at the next start. The dialog accepts names of files that do not exist;
        /// ReadTLEFile then reports that on its button.
        /// </summary>
        private void BTSelectTLEFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = MyUtils.CNST.TLEFolder;
            fileDialog.Title = "Open a TLE File";
            fileDialog.CheckFileExists = false;
            fileDialog.Filter = "Open a TLE File (*.txt)|*.txt|Open a TLE File (*.tle)|*.tle";
            fileDialog.RestoreDirectory = false;
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                TLEFileName = fileDialog.FileName;
                BTSelectTLEFile.Text = "TLE File=" + TLEFileName;
                ReadTLEFile();
                Cfg.TLEFileName = TLEFileName; // So it can be loaded from file later
                Cfg.WriteConfig("TLEFileName", TLEFileName);
            }
        }

        /// <summary>
        /// Turns the forward/back and left/right nudges into RA and Dec offsets relative to the
        /// satellite's direction of motion since the last update. Motion is Link = ΔRA·cos Dec and
        /// Adj = ΔDec, and Angle = atan(Link/Adj) is the heading from the Dec axis. Forward adds
        /// the cosine and sine of that heading, left/right uses the heading plus 90 degrees, and RA
        /// is divided by cos Dec back into RA units.
        /// </summary>
        private bool OffsetLeftRight(ref double RAOff, ref double DecOff)
        {
            double RAOffWas = RAOff, DecOffWas = DecOff;
            try
            {
                // Calc rotation of point by desired rate overlap.
                // CS is LastPosSat X = Link, Y = Adj, current position X = Hyp
                double Deg90 = Math.PI / 2.0;

                double cosdec = Math.Cos(SatDecCur);
                double Link = SatRACur - LastRA; // rotate rate
                Link *= cosdec;
                double Adj = SatDecCur - LastDec;

                // No change on either axis gives zero offsets and false; this also keeps Adj from
                // being a zero divisor.
                if (Link == 0 || Adj == 0)
                {
                    RAOff = 0;
                    DecOff = 0;
                    return false;
                }

                double cotan = Link / Adj;
                double Angle = Math.Atan(cotan);

                double Ang = Angle;
                double SinAng = Math.Sin(Ang);
                double CosAng = Math.Cos(Ang);
                Ang += Deg90;
                if (Ang > 2 * Math.PI) Ang -= 2 * Math.PI;
                double RASinAng = Math.Sin(Ang);
                double RACosAng = Math.Cos(Ang);

                // This is angle to move Scope
                double MoveDown = 1.0;
                // atan only spans ±90 degrees, so when Dec is falling the whole offset is turned
                // round.
                if (Adj < 0) MoveDown = -1.0;


                RAOff = DecOff = 0.0D;

                // Example: Link equal to Adj gives 45 degrees, so 10' forward adds 7.07' to Dec
                // and 7.07' of sky to RA before the cos Dec division.
                DecOff += CosAng * OffsetFwdBk * MoveDown; // Forward / backward
                RAOff += SinAng * OffsetFwdBk * MoveDown;

                DecOff += RACosAng * OffsetRtLft * MoveDown; // Left / Right
                RAOff += RASinAng * OffsetRtLft * MoveDown;
                RAOff /= cosdec;
                // Results that are NaN or larger than 2 degrees (2 / cos Dec for RA) are refused,
                // and the offsets from before the call are restored.
                if (double.IsNaN(RAOff) || Math.Abs(RAOff) > 2.0 * MyUtils.CNST.DTOR / cosdec)
                {
                    blowupCnt++;
                    if (double.IsNaN(RAOff)) { Console.WriteLine("BlowUpRAOffset" + blowupCnt.ToString()); }
                    else { Console.WriteLine("TooLargeRAOffset" + blowupCnt.ToString()); }
                    RAOff = RAOffWas; DecOff = DecOffWas;
                    return false;
                }
                if (double.IsNaN(DecOff) || Math.Abs(DecOff) > 2.0 * MyUtils.CNST.DTOR)
                {
                    blowupCnt--;
                    if (double.IsNaN(DecOff)) { Console.WriteLine("BlowUpDecOffset" + blowupCnt.ToString()); }
                    else { Console.WriteLine("TooLargeDecOffset" + blowupCnt.ToString()); }
                    RAOff = RAOffWas; DecOff = DecOffWas;

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exc in OffsetLeftRight. ex=" + ex.Message);
                RAOff = 0;
                DecOff = 0;
                return false;
            }
        }
        /// <summary>
        /// Converts slider arc minutes to radians; 60 gives DTOR, one degree.
        /// </summary>
        private void TrkFwdRev_Scroll(object sender, EventArgs e)
        {
            OffsetFwdBkMins = TrkFwdRev.Value;
            OffsetFwdBk = OffsetFwdBkMins / 60.0 * MyUtils.CNST.DTOR;
        }

        private void TrkLeftRight_Scroll(object sender, EventArgs e)
        {
            OffsetRtLftMins = TrkLeftRight.Value;
            OffsetRtLft = OffsetRtLftMins / 60.0 * MyUtils.CNST.DTOR;
        }

        /// <summary>
        /// Clicking the label zeroes the slider and both forms of the offset.
        /// </summary>
        private void LBFwdRevCorrection_Click(object sender, EventArgs e)
        {
            TrkFwdRev.Value = 0;
            OffsetFwdBk = OffsetFwdBkMins = 0;
        }

        private void LBLeftRightCorrection_Click(object sender, EventArgs e)
        {
            TrkLeftRight.Value = 0;
            OffsetRtLft = OffsetRtLftMins = 0;
        }

        /// <summary>
        /// Converts slider milliseconds to seconds rounded to two places: -150 gives -0.15, and
        /// 1234 gives 1.23.
        /// </summary>
        private void TrkTimeCorrection_Scroll(object sender, EventArgs e)
        {
            TimeCorrection = Math.Round(TrkTimeCorrection.Value / 1000.0, 2);
            LBTimeCorrection.Text = "Time Correction=" + TimeCorrection.ToString() + " Secs";
        }

        /// <summary>
        /// Restores the -0.15 s default.
        /// </summary>
        private void LBTimeCorrection_Click(object sender, EventArgs e)
        {
            TimeCorrection = DefaultTimeCorrection;
            TrkTimeCorrection.Value = (int)Math.Round(DefaultTimeCorrection * 1000.0);
            LBTimeCorrection.Text = "Time Correction=" + TimeCorrection.ToString() + " Secs";
        }

        /// <summary>
        /// Stretches the list to 20 px short of the form's right edge, never narrower than 275 px,
        /// and leaves it alone when the form is too narrow for that. A width of 900 with the list
        /// at 454 gives 426.
        /// </summary>
        private void SizeListBox()
        {
            if ((Width < LBxTLEList.Location.X + 275 + 20)) return;

            int NewWidth = Width - LBxTLEList.Location.X - 20;
            if (NewWidth < 275) NewWidth = 275;

            LBxTLEList.Width = NewWidth;
        }

        private void SatTracking_SizeChanged(object sender, EventArgs e)
        {
            SizeListBox();
        }

        /// <summary>
        /// Returns the mount and this window to non-tracking. Rate tracking is always cleared and
        /// SlewToSat set, so the next track starts with a slew. The controller bit, keypad,
        /// temporary offsets and motors are reset only if either tracking flag was up, and the end
        /// block is written last. The why argument identifies the caller. With FromAnotherThread,
        /// the button is left alone and the timer shows the new text.
        /// </summary>
        private void StopTrackingSat(bool FromAnotherThread = false, int why = 0)
        {
            TelCon.StopTrackingSat = false;
            TelCon.TrackingByRate = false;
            SlewToSat = true;
            TelCon.DecRateAdder = TelCon.RAOffsetAxisRateAdder = 0;
            BTTrackSatText = "Track Satellite";
            if (!FromAnotherThread) BTTrackSat.Text = BTTrackSatText;

            if (TelCon.TrackingSat || TrackingSat)
            {

                // Clears the satellite bit and sends the rest back: X bits 0xC0 (192) become 0x80,
                // sent as "XXN128\r".
                int tcon = TelCon.scXBits & ~scXBit.SatelliteTrackingBit;
                SendString("XXN" + tcon.ToString() + "\r");

                TelCon.IgnoreKeypad = false;
                TelCon.scAlTempScpOffset = TelCon.scAlTempMotOffset = 0;
                TelCon.scAzTempScpOffset = TelCon.scAzTempMotOffset = 0;
                TelCon.TrackingSat = false;
                TrackingSat = false;
                TelCon.RAOffsetAxisRateAdder = TelCon.DecOffsetAxisRateAdder = 0;
                TelCon.StopScopeMotors(why + 100); // Added +100 to why value so the log doesn't mess up (duplicate values of 1,2,3)
            }
            WriteSatDataEnd();
        }

        /// <summary>
        /// Puts the command into TelCon.scASCOMString and returns an empty string.
        /// </summary>
        private string SendString(string Command)
        {
            TelCon.scASCOMString = Command;

            return "";
        }
        /// <summary>
        /// Starts tracking if the last timer pass allowed it and returns true; otherwise returns
        /// false. It switches on scope tracking, raises TrackingSat, sets the satellite bit (0x80 |
        /// 0x40 = 0xC0 is sent as "XXN192\r") and takes over the keypad. The controller's satellite
        /// mode follows from the timer once the satellite is above the limit. With logging on, it
        /// schedules the start block and creates the CSV file with its header if the file is
        /// missing.
        /// </summary>
        private bool TrackIt()
        {
            if (TrackSatAllowed)
            {
                // Already tracking counts as success.
                if (TrackingSat) return true;

                if (!TelCon.Tracking) TelCon.Tracking = true;
                TrackingSat = true; // Must be before TelCon.TrackingSat is set because this is the bit that's returned.
                BTTrackSatText = "Stop Tracking Satellite";

                int tcon = TelCon.scXBits | scXBit.SatelliteTrackingBit;
                SendString("XXN" + tcon.ToString() + "\r");
                TelCon.IgnoreKeypad = true;

                if (TelCon.LogSatTrack)
                {
                    LogSatDataOnce = true;

                    string CSVFile = MakeLogFileName(TLE.norad_number) + ".csv";

                    if (!File.Exists(CSVFile))
                    {
                        try
                        {
                            if (!Directory.Exists(CNST.DataPathSatTrackLogs))
                            {
                                Directory.CreateDirectory(CNST.DataPathSatTrackLogs);
                            }
                            StreamWriter FileName = new StreamWriter(CSVFile);
                            FileName.WriteLine("NoradNum,JulDay,SatRightAscDegs,SatDeclinDegs,ScopeRightAscDegs,ScopeDeclinDegs,ScopeAltitudeDegs, ScopeAzimuthDegs,PosErrorRightAscDegs,PosErrorDeclinDegs,SlewingToSat");
                            FileName.Close();
                        }
                        catch (Exception ex)
                        {
                            MyUtil.MessageBoxShow("TrackIt() Exc=" + ex.Message, "", 8);
                        }
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Toggles tracking, but only while the button is enabled.
        /// </summary>
        private void BTTrackSat_Click(object sender, EventArgs e)
        {
            if (BTTrackSat.Enabled)
            {
                if (TrackingSat)
                {
                    StopTrackingSat(false, 12);
                    BTTrackSatText = "Track Satellite";
                }
                else
                {
                    TrackIt();
                }
            }
        }

        /// <summary>
        /// With auto gain checked, chooses between the NUDHiLim and NUDLowLim gains using
        /// hysteresis on the pointing errors in arc minutes. An error above the high threshold on
        /// either axis selects high gain, both errors under the low threshold select low gain, and
        /// anything between keeps the previous choice; with thresholds of 2' and 1', an error of
        /// 1.5' keeps the current gain. The low threshold is also kept no higher than the high one.
        /// </summary>
        private void AutoGain()  // Requires global "UseHighGain".
        {
            if (CBAutoGain.Checked)
            {
                // Converts arc minutes to radians, to match TrackErrorRa and TrackErrorDec.
                double AG_THigh = (double)NUDAutoGainThresholdHigh.Value * MyUtils.CNST.DTOR / 60.0;
                double AG_TLow = (double)NUDAutoGainThresholdLow.Value * MyUtils.CNST.DTOR / 60.0;
                if (Math.Abs(TrackErrorDec) > AG_THigh || Math.Abs(TrackErrorRa) > AG_THigh)
                    UseHighGain = true;
                if (Math.Abs(TrackErrorDec) < AG_TLow && Math.Abs(TrackErrorRa) < AG_TLow)
                    UseHighGain = false;
                if (NUDAutoGainThresholdLow.Value > NUDAutoGainThresholdHigh.Value)
                    NUDAutoGainThresholdLow.Value = NUDAutoGainThresholdHigh.Value;
                NUDAutoGainThresholdLow.Maximum = NUDAutoGainThresholdHigh.Value;

                // GainSet makes the next timer pass show the new value on the slider.
                if (UseHighGain)
                {
                    TrkPositionGainValue = (int)NUDHiLim.Value;
                    GainSet = true;
                }
                else
                {
                    TrkPositionGainValue = (int)NUDLowLim.Value;
                    GainSet = true;
                }
            }
        }
        /// <summary>
        /// Runs on the worker thread: reads line3 after line3 from TLEFileReader. For every window
        /// whose two element lines parse, it propagates to the current time and adds the entry to
        /// SatInfo if it passes the checked filters. The window shifts by one line per read, as in
        /// the list selection handler.
        /// </summary>
        private void BackWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ticks = System.DateTime.Now.Ticks;
            double S1;
            int GetRADatFlg = 0;

            if (RBSGP4.Checked) GetRADatFlg = 1;
            else if (RBSGP8.Checked) GetRADatFlg = 2;

            // Fixes the worker thread's culture to en-US, so number formatting and parsing on this
            // thread use a period as the decimal point.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");
            double Hold;

            while ((line3 = TLEFileReader.ReadLine()) != null)
            {
                // 0 from parse_elements means the lines parsed.
                if (SatOrbits.TLEStrings.parse_elements(line2, line3, ref LoadTLES) == 0)
                {
                    HowManySats++;
                    // S1, GetPosition's return value, becomes the integer distance column of the
                    // list entry.
                    S1 = GetSatAltAz(GetRADatFlg, LoadTLES, GetCurrentJulDay(), ReadTLECoords, c3, ref bgwIsSunny);
                    // An entry passes the sunlight filter when In Sun Only is unchecked or the
                    // satellite is lit.
                    if (CBInSunOnly.Checked && bgwIsSunny) SunnyOnlyAndInSun = true;
                    else SunnyOnlyAndInSun = false;
                    if (!CBInSunOnly.Checked) SunnyOnlyAndInSun = true;

                    // Rising Only takes precedence over Above Horizon Only: the satellite must be
                    // above 0 now and higher 6 s later (1 / (86400 / 6) of a day).
                    if (CBRisingOnly.Checked)
                    {
                        if (ReadTLECoords.DecAlt > 0)
                        {
                            Hold = ReadTLECoords.DecAlt;
                            S1 = GetSatAltAz(GetRADatFlg, LoadTLES, (GetCurrentJulDay() + 1.0 / (24.0 * 60.0 * 60.0 / 6.0)), ReadTLECoords, c3, ref bgwIsSunny);
                            GetRADatFlg = 0;
                            if (ReadTLECoords.DecAlt > Hold)
                            {
                                if (SunnyOnlyAndInSun)
                                {
                                    AddItemToListBox(line1, (float)ReadTLECoords.HrAz, (float)ReadTLECoords.DecAlt, (int)S1, LoadTLES.norad_number, bgwIsSunny);
                                }
                            }
                        }
                    }
                    else if (CBAboveHorizonOnly.Checked)
                    {
                        if (ReadTLECoords.DecAlt > 0)
                        {
                            if (SunnyOnlyAndInSun) AddItemToListBox(line1, (float)ReadTLECoords.HrAz, (float)ReadTLECoords.DecAlt, (int)S1, LoadTLES.norad_number, bgwIsSunny);
                        }
                    }
                    else
                    {
                        if (SunnyOnlyAndInSun) AddItemToListBox(line1, (float)ReadTLECoords.HrAz, (float)ReadTLECoords.DecAlt, (int)S1, LoadTLES.norad_number, bgwIsSunny);
                    }
                }
                // Slides the window down one line.
                line1 = line2;
                line2 = line3;
                System.Threading.Thread.Sleep(0);
            }
        }
        /// <summary>
        /// Runs after the scan. DoneWithWork tells the timer to move SatInfo into the list box, and
        /// the reader is closed here.
        /// </summary>
        private void BackWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DoingWork = false;
            DoneWithWork = true;
            TLEFileReader.Close();

            ticks = System.DateTime.Now.Ticks - ticks;
            ticks = System.DateTime.Now.Ticks;

        }

        private delegate void SetCallback(string text);
        /// <summary>
        /// Collects entries in SatInfo rather than in the list box, because WinForms controls
        /// belong to the UI thread; the timer moves them across.
        /// </summary>
        private void AddItemToListBox(string lbl, float Az, float Al, int Dist, int NoradNum, bool InSunnn)
        {
            SatInfo.AddLine(lbl, Az, Al, Dist, NoradNum, InSunnn);
        }

        private void CBAboveHorizonOnly_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void CBRisingOnly_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Above Horizon Only and Rising Only exclude each other, and changing either rescans the
        /// file.
        /// </summary>
        private void CBAboveHorizonOnly_MouseUp(object sender, MouseEventArgs e)
        {
            if (CBAboveHorizonOnly.Checked) CBRisingOnly.Checked = false;
            if (!File.Exists(TLEFileName)) return;
            ReadTLEFile();
        }

        private void CBRisingOnly_MouseUp(object sender, MouseEventArgs e)
        {
            if (CBRisingOnly.Checked) CBAboveHorizonOnly.Checked = false;
            if (!File.Exists(TLEFileName)) return;
            ReadTLEFile();
        }

        private void CBInSunOnly_MouseUp(object sender, MouseEventArgs e)
        {
            if (!File.Exists(TLEFileName)) return;
            ReadTLEFile();
        }

        /// <summary>
        /// A user drag takes the slider value and switches auto gain off. While a pushed gain is
        /// pending, one drag is ignored and the flag cleared.
        /// </summary>
        private void TrkPositionGain_Scroll(object sender, EventArgs e)
        {
            if (!GainSet)
            {
                CBAutoGain.Checked = false;
                TrkPositionGainValue = TrkPositionGain.Value;
            }

            GainSet = false;
        }

        /// <summary>
        /// Zeroes both spinners, whose change handlers then set JulDayOffset back to 0.
        /// </summary>
        private void LBTimeOffset_Click(object sender, EventArgs e)
        {
            NUDMinutes.Value = NUDHours.Value = 0;
        }

        /// <summary>
        /// Hours (-23 to 47) and minutes (-59 to 59) combine into days: -3 h and -15 min give
        /// -0.125 - 0.010417 = -0.135417. The sun vector is recomputed on the next pass.
        /// </summary>
        private void NUDHours_ValueChanged(object sender, EventArgs e)
        {
            JulDayOffset = ((double)NUDHours.Value / 24.0 + (double)NUDMinutes.Value / 1440.0);
            BetterCalculateSunVector = true;
        }

        private void NUDMinutes_ValueChanged(object sender, EventArgs e)
        {
            JulDayOffset = ((double)NUDHours.Value / 24.0 + (double)NUDMinutes.Value / 1440.0);
            BetterCalculateSunVector = true;
        }

        /// <summary>
        /// Closing only hides the window: tracking stops, the trajectory is cleared and the close
        /// is cancelled, so the same instance can be shown again through MakeVisible.
        /// </summary>
        private void SatTracking_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopTrackingSat(false, 13);
            ClearTrajectory();
            e.Cancel = true;
            Visible = false;
        }

        /// <summary>
        /// Shadow test against a sphere of radius 6378.1 at the origin. With d = satellite - sun,
        /// alpha = (0 - sun)·d / |d|² places the point of the sun-satellite line nearest the origin
        /// at sun + alpha·d. If alpha &gt; 1, that point lies beyond the satellite, so it counts as
        /// lit; otherwise it is lit only if that point is over 6378.1 from the origin. With the sun
        /// at (1.496e8, 0, 0), a satellite at (7000, 0, 0) gives alpha ≈ 1.00005 (lit), and one at
        /// (-7000, 0, 0) gives about 0.99995 with the nearest point near the origin (shadow).
        /// </summary>
        private bool IsSunlit()
        {
            bool ret = false;
            double udotd;
            double alpha;

            Vector3 O = new Vector3(0.0, 0.0, 0.0);
            Vector3 H = new Vector3(); // Vector3 O minus Vector3 currentPosition[rsun]
            Vector3 d = new Vector3();
            // currentPosition[rsat] must have been filled from SOrb.CurPos just before this call.
            d.subtract(currentPosition[rsat], currentPosition[rsun]);
            H.subtract(O, currentPosition[rsun]);
            udotd = Vector3.DotProduct(H, d);

            double SqrMagd = d.Length * d.Length;

            alpha = udotd / SqrMagd; // alpha = dot product divided by the square magnitude of d.
            Vector3 r = new Vector3();
            d.multiply(alpha);
            r.add(currentPosition[rsun], d);
            O.subtract(O, r);  // vector

            if (alpha > 1 || O.Length > 6378.1) ret = true;
            else ret = false;
            return ret;

        }

        /// <summary>
        /// Low-precision sun position for the clock time plus JulDayOffset. T is in Julian
        /// centuries from 2451545.0; the mean anomaly M and longitude L are in degrees with the
        /// equation-of-centre terms, and Ec is the obliquity. The longitude is then rotated from
        /// the ecliptic into an equatorial vector of length 1.496e8, and a NaN result becomes the
        /// zero vector.
        /// </summary>
        private void SunVector()
        {
            double T = (GetCurrentJulDay() - 2451545.0) / 36525;

            double degs = 0.0174532925199433;

            double M = 357.528 + 35999.050 * T;
            double Mrad = M * degs; //         M radians

            double L = 280.460 + 36000.772 * T + ((1.915 - 0.0048 * T) * Math.Sin(Mrad)) + (0.020 * Math.Sin(2.0 * Mrad));
            // IEEERemainder brings L into -180..180; for example, 400 becomes 40.
            L = Math.IEEERemainder(L, 360);

            double Ec = 23.439 - 0.013 * T;


            // Negating the obliquity makes Y = cos Ec·sin L and Z = sin Ec·sin L below.
            double ecR = -Ec * degs;
            double lR = L * degs;

            double X = Math.Cos(lR) * 1.496e8;
            double Y = Math.Cos(ecR) * Math.Sin(lR) * 1.496e8;
            double Z = -Math.Sin(ecR) * Math.Sin(lR) * 1.496e8;
            if (Double.IsNaN(X) || Double.IsNaN(Y) || Double.IsNaN(Z))
            {
                Z = 0; Y = 0; X = 0;
            }
            currentPosition[rsun].X = X;
            currentPosition[rsun].Y = Y;
            currentPosition[rsun].Z = Z;
        }

        /// <summary>
        /// Needs the sky window; shows it and copies the current pass into it.
        /// </summary>
        private void BTShowTraj_Click(object sender, EventArgs e)
        {
            if (SWin == null)
            {
                MyUtil.MessageBoxShow("You must open the Sky Window from CymeRa Window first!", "", 8);
                return;
            }

            if (!SWin.Visible) SWin.Visible = true;
            UpdateTrajectoryInSky();
            SWin.MyInvalidate(true);
        }

        /// <summary>
        /// Resets every sample, here and in the sky window, to SkyWindow.TrajDefaultValue; the sky
        /// window is invalidated once per row.
        /// </summary>
        private void ClearTrajectory()
        {
            for (int i = 0; i < 256; i++)
            {
                if (SWin != null)
                {
                    SWin.TrajectoryInfo[i, 0] = SkyWindow.TrajDefaultValue;
                    SWin.TrajectoryInfo[i, 1] = SkyWindow.TrajDefaultValue;
                    SWin.TrajectoryInfo[i, 2] = SkyWindow.TrajDefaultValue;
                    SWin.TrajectoryInfo[i, 3] = SkyWindow.TrajDefaultValue;
                    SWin.TrajectoryInfo[i, 4] = SkyWindow.TrajDefaultValue;
                    SWin.TrajectoryInfo[i, 5] = SkyWindow.TrajDefaultValue;
                    SWin.MyInvalidate();
                }
                TrajectoryInfo[i, 0] = SkyWindow.TrajDefaultValue;
                TrajectoryInfo[i, 1] = SkyWindow.TrajDefaultValue;
                TrajectoryInfo[i, 2] = SkyWindow.TrajDefaultValue;
                TrajectoryInfo[i, 3] = SkyWindow.TrajDefaultValue;
                TrajectoryInfo[i, 4] = SkyWindow.TrajDefaultValue;
                TrajectoryInfo[i, 5] = SkyWindow.TrajDefaultValue;
            }

        }

        /// <summary>
        /// Copies all 256 samples into the sky window when one is attached.
        /// </summary>
        private void UpdateTrajectoryInSky()
        {
            if (SWin != null)
            {
                for (int i = 0; i < 256; i++)
                {
                    SWin.TrajectoryInfo[i, 0] = TrajectoryInfo[i, 0];
                    SWin.TrajectoryInfo[i, 1] = TrajectoryInfo[i, 1];
                    SWin.TrajectoryInfo[i, 2] = TrajectoryInfo[i, 2];
                    SWin.TrajectoryInfo[i, 3] = TrajectoryInfo[i, 3];
                    SWin.TrajectoryInfo[i, 4] = TrajectoryInfo[i, 4];
                    SWin.TrajectoryInfo[i, 5] = TrajectoryInfo[i, 5];
                }
            }
        }

        /// <summary>
        /// The help window opens only when its RTF file is valid.
        /// </summary>
        private void BTHelp_Click(object sender, EventArgs e)
        {
            DisplayHelp dh = new DisplayHelp(MyUtils.CNST.HelpFilePath + "HelpSatTracking.rtf", "Satellite Tracking Help...", TelCon.AllRed);
            if(dh.ValidFile)dh.Show();
        }

        /// <summary>
        /// Timer entry point: skipped until the controller reports this window up and the start-up
        /// count passes. Commanded TLE strings are applied before the pass, so the pass already
        /// uses them.
        /// </summary>
        private void SatTrackTimer_Tick(object sender, EventArgs e)
        {
            if (!TelCon.scSatTrackingWinUp) return;
            if (DoneWithConstructor == 0) return;
            if (DoneWithConstructor++ < 22) return;

            DoneWithConstructor = 11111;
            if (Loadit) Load3Strings();
            SatTrackTimerz();
        }

        private void BTSetColors_Click(object sender, EventArgs e)
        {
            cs.Show();
        }

        /// <summary>
        /// The sort buttons pass columns 0 to 4 (description, ALT, DIR, ELEV, NORAD) to
        /// SatInfo.Sort, which reorders the list box.
        /// </summary>
        private void BTSortDesc_Click(object sender, EventArgs e)
        {
            SatInfo.Sort(LBxTLEList, 0);
        }

        private void BTSortAlt_Click(object sender, EventArgs e)
        {
            SatInfo.Sort(LBxTLEList, 1);
        }

        private void BTSortDir_Click(object sender, EventArgs e)
        {
            SatInfo.Sort(LBxTLEList, 2);
        }

        private void BTSortElev_Click(object sender, EventArgs e)
        {
            SatInfo.Sort(LBxTLEList, 3);
        }

        private void BTSortNorad_Click(object sender, EventArgs e)
        {
            SatInfo.Sort(LBxTLEList, 4);
        }
        private void BTTryTLE_Click(object sender, EventArgs e)
        {
            LoadTextBoxTLE();
        }

        /// <summary>
        /// Loads the three text-box lines into TLE, stopping tracking first. A parse result of 0
        /// loads the satellite, a positive result is loaded the same way, and a negative one
        /// changes nothing. Fewer than three lines clear SatLoaded and show a message.
        /// </summary>
        private void LoadTextBoxTLE()
        {
            int euroCol = 0;
            // This needs stopped
            if (TrackingSat) StopTrackingSat(false, 14);

            if (TBTwoLineElement.Lines.Length > 2)
            {
                if ((euroCol = SatOrbits.TLEStrings.parse_elements(TBTwoLineElement.Lines[1], TBTwoLineElement.Lines[2], ref TLE)) == 0)
                {
                    SatName = TBTwoLineElement.Lines[0];
                    SatLoaded = true;
                    SatNoradNumber = TLE.norad_number;

                    if (TBTwoLineElement.Lines.Length > 2)
                    {
                        SatTLELine2 = TBTwoLineElement.Lines[1];
                        SatTLELine3 = TBTwoLineElement.Lines[2];
                    }
                }
                else
                {
                    if (euroCol > 0)
                    {
                        SatLoaded = true;
                        SatName = TBTwoLineElement.Lines[0];
                        SatLoaded = true;
                        SatNoradNumber = TLE.norad_number;

                        if (TBTwoLineElement.Lines.Length > 2)
                        {
                            SatTLELine2 = TBTwoLineElement.Lines[1];
                            SatTLELine3 = TBTwoLineElement.Lines[2];
                        }
                    }
                }
            }
            else
            {
                SatLoaded = false;
                MyUtil.MessageBoxShow("Couldn't load the above satellite!\nMaybe delete everthing in the textbox, and paste in a new TLE.  We need all 3 lines.  \nTop line should be the name of satellite!", "Problem with Above TLE Textbox!", 8);
            }
        }

        /// <summary>
        /// Runs the download dialog modally. If it left a file at LatestFilename, that file becomes
        /// the TLE file, is saved to the config, and is scanned.
        /// </summary>
        private void BTDownloadTLEs_Click(object sender, EventArgs e)
        {
            if (MyUtil.IsInternetAlive())
            {
                SatTLEs = new SatelliteTLEFiles();
                SatTLEs.ShowDialog();

                if (File.Exists(SatelliteTLEFiles.LatestFilename))
                {
                    TLEFileName = SatelliteTLEFiles.LatestFilename;
                    Cfg.TLEFileName = TLEFileName; // So it can be loaded from file later
                    Cfg.WriteConfig("TLEFileName", TLEFileName);
                    BTSelectTLEFile.Text = "TLE File=" + TLEFileName;
                    ReadTLEFile();
                }
            }
            else
            {
                MyUtil.MessageBoxShow("It appears you don't have internet access!", "You need internet access to Download TLE's!", 8);
            }
        }

        /// <summary>
        /// Fetches the newest element set for the NORAD number in the box, using the account stored
        /// in the satellite config file, puts the three-line reply in the text box and loads it.
        /// The default login name is refused. A number that does not convert, like any other
        /// failure here, shows a message with Num still 0.
        /// </summary>
        private void BTGetLatestTLE_Click(object sender, EventArgs e)
        {
            int Num = 0;
            try
            {
                if (MyUtil.IsInternetAlive())
                {
                    if (File.Exists(SatelliteTLEFiles.ConfigFile))
                    {
                        string l = MyUtil.GetStringFromFile("SatTrackLoginName", SatelliteTLEFiles.ConfigFile);
                        string p = MyUtil.GetStringFromFile("SatTrackPassword", SatelliteTLEFiles.ConfigFile);
                        if (l == SatelliteTLEFiles.SpaceTrackDefaultLoginName)
                        {
                            MyUtil.MessageBoxShow("You have the default username.\r\nPlease click on the button labeled \"Download TLE's\" to fix.", "You must have an account at Space-Track.org", 8);
                        }
                        else
                        {
                            Num = Convert.ToInt32(TBGetLatestTLE.Text);

                            // Query for the latest element set of that catalogue number, in
                            // three-line format.
                            String query = "https://www.space-track.org/basicspacedata/query/class/tle_latest/ORDINAL/1" + "/NORAD_CAT_ID/" + Num.ToString() + "/orderby/TLE_LINE1 ASC/format/3le";

                            query = SpaceTrack.GetSpaceTrack(query, l, p);

                            TBTwoLineElement.Text = query;
                            LoadTextBoxTLE();
                        }
                    }
                    else
                    {
                        MyUtil.MessageBoxShow("It seems you haven't setup your Space-Track user name and password!", "Click on \"Download TLE's\" to fix", 8);
                    }
                }
                else
                {
                    MyUtil.MessageBoxShow("It seems you don't have an internet connection!", "Check your internet connection", 8);
                }
            }
            catch (Exception ex)
            {
                MyUtil.MessageBoxShow("Couldn't Download latest Norad=" + Num.ToString() + "! Ex=" + ex.Message, "Check your Space-Track UserName, Password, and/or Internet Access!", 8);
            }

        }

        /// <summary>
        /// Works like the download button, but the selector's file name must be longer than 2
        /// characters and must exist.
        /// </summary>
        private void BTSatelliteSelector_Click(object sender, EventArgs e)
        {
            satSel = new SatelliteSelector(Cfg);
            satSel.ShowDialog();

            if (SatelliteSelector.LatestFilename.Length > 2 && File.Exists(SatelliteSelector.LatestFilename))
            {
                TLEFileName = SatelliteSelector.LatestFilename;
                Cfg.TLEFileName = TLEFileName; // So it can be loaded from file later
                Cfg.WriteConfig("TLEFileName", TLEFileName);
                BTSelectTLEFile.Text = "TLE File=" + TLEFileName;
                ReadTLEFile();
            }

        }

        /// <summary>
        /// A right click opens the log folder in the shell.
        /// </summary>
        private void CBLogTracking_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                System.Diagnostics.Process.Start(CNST.DataPathSatTrackLogs);
            }
        }

        /// <summary>Cfg.AlignmentMode 2 is a German equatorial mount (0 alt-az, 1 equatorial).</summary>
        private static class AlignMode
        {
            internal const int algGermanPolar = 2;
        }

        /// <summary>
        /// Controller X bits (scXBits, sent back with "XXN"). 0x80 is the hand pad's guide mode,
        /// the slowest of its speeds (the status frame's X bits, CymeRaServo.cs:402). The
        /// satellite-tracking flag takes the next free bit; the code names no other X bit.
        /// </summary>
        private static class scXBit
        {
            internal const int Fast = 0x80;
            internal const int SatelliteTrackingBit = 0x40;
        }

        /// <summary>Hand-pad key bits (scKeyBits): 0x10 is the pan (middle) speed (CymeRaServo.cs:403).</summary>
        private static class scKeyBit
        {
            internal const int Med = 0x10;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The timer runs from the start at 250 ms, and SGP4 and Above Horizon
        /// Only are preselected. The nudge sliders span ±600 arc minutes and the time slider ±10000
        /// ms. Negative spinner minimums are decimals with the sign flag -2147483648 set, as in -23
        /// hours.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SatTracking));
            this.TBTwoLineElement = new System.Windows.Forms.TextBox();
            this.BTSelectTLEFile = new System.Windows.Forms.Button();
            this.RBSGP = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.RBSGP8 = new System.Windows.Forms.RadioButton();
            this.RBSGP4 = new System.Windows.Forms.RadioButton();
            this.BTReadTLEFile = new System.Windows.Forms.Button();
            this.CBAboveHorizonOnly = new System.Windows.Forms.CheckBox();
            this.CBRisingOnly = new System.Windows.Forms.CheckBox();
            this.LBxTLEList = new System.Windows.Forms.ListBox();
            this.LBSatInfo = new System.Windows.Forms.Label();
            this.BTTrackSat = new System.Windows.Forms.Button();
            this.TrkFwdRev = new System.Windows.Forms.TrackBar();
            this.TrkLeftRight = new System.Windows.Forms.TrackBar();
            this.LBFwdRevCorrection = new System.Windows.Forms.Label();
            this.LBLeftRightCorrection = new System.Windows.Forms.Label();
            this.TrkTimeCorrection = new System.Windows.Forms.TrackBar();
            this.LBTimeCorrection = new System.Windows.Forms.Label();
            this.BackWorker = new System.ComponentModel.BackgroundWorker();
            this.LBPosGain = new System.Windows.Forms.Label();
            this.TrkPositionGain = new System.Windows.Forms.TrackBar();
            this.NUDHours = new System.Windows.Forms.NumericUpDown();
            this.NUDMinutes = new System.Windows.Forms.NumericUpDown();
            this.LBTimeOffset = new System.Windows.Forms.Label();
            this.CBInSunOnly = new System.Windows.Forms.CheckBox();
            this.BTShowTraj = new System.Windows.Forms.Button();
            this.CBLogTracking = new System.Windows.Forms.CheckBox();
            this.BTHelp = new System.Windows.Forms.Button();
            this.CBShowTLEData = new System.Windows.Forms.CheckBox();
            this.SatTrackTimer = new System.Windows.Forms.Timer(this.components);
            this.CBAutoGain = new System.Windows.Forms.CheckBox();
            this.NUDAutoGainThresholdHigh = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.NUDHiLim = new System.Windows.Forms.NumericUpDown();
            this.NUDLowLim = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.NUDAutoGainThresholdLow = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.BTSetColors = new System.Windows.Forms.Button();
            this.CBLogTLEData = new System.Windows.Forms.CheckBox();
            this.CBStopAtMeridianLimit = new System.Windows.Forms.CheckBox();
            this.BTSortDesc = new System.Windows.Forms.Button();
            this.BTSortAlt = new System.Windows.Forms.Button();
            this.BTSortDir = new System.Windows.Forms.Button();
            this.BTSortElev = new System.Windows.Forms.Button();
            this.BTSortNorad = new System.Windows.Forms.Button();
            this.BTTryTLE = new System.Windows.Forms.Button();
            this.BTDownloadTLEs = new System.Windows.Forms.Button();
            this.BTGetLatestTLE = new System.Windows.Forms.Button();
            this.TBGetLatestTLE = new System.Windows.Forms.TextBox();
            this.BTSatelliteSelector = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TrkFwdRev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrkLeftRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrkTimeCorrection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrkPositionGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDAutoGainThresholdHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDHiLim)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDLowLim)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUDAutoGainThresholdLow)).BeginInit();
            this.SuspendLayout();
            // 
            // TBTwoLineElement
            // 
            this.TBTwoLineElement.Location = new System.Drawing.Point(12, 12);
            this.TBTwoLineElement.Multiline = true;
            this.TBTwoLineElement.Name = "TBTwoLineElement";
            this.TBTwoLineElement.Size = new System.Drawing.Size(431, 48);
            this.TBTwoLineElement.TabIndex = 0;
            this.TBTwoLineElement.Text = "0 ISS (ZARYA)\r\n1 25544U 98067A   16105.49734659  .00013686  00000-0  20580-3 0  9992\r\n2 25544  51.6423  15.7076 0001497  35.4429 324.7180 15.54200447995074\r\n";
            // 
            // BTSelectTLEFile
            // 
            this.BTSelectTLEFile.Location = new System.Drawing.Point(460, 436);
            this.BTSelectTLEFile.Name = "BTSelectTLEFile";
            this.BTSelectTLEFile.Size = new System.Drawing.Size(393, 23);
            this.BTSelectTLEFile.TabIndex = 1;
            this.BTSelectTLEFile.Text = "Click to Load File. File=";
            this.BTSelectTLEFile.UseVisualStyleBackColor = true;
            this.BTSelectTLEFile.Click += new System.EventHandler(this.BTSelectTLEFile_Click);
            // 
            // RBSGP
            // 
            this.RBSGP.AutoSize = true;
            this.RBSGP.Location = new System.Drawing.Point(6, 19);
            this.RBSGP.Name = "RBSGP";
            this.RBSGP.Size = new System.Drawing.Size(90, 17);
            this.RBSGP.TabIndex = 0;
            this.RBSGP.Text = "SGP or SDP4";
            this.RBSGP.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.RBSGP8);
            this.groupBox1.Controls.Add(this.RBSGP4);
            this.groupBox1.Controls.Add(this.RBSGP);
            this.groupBox1.Location = new System.Drawing.Point(5, 281);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(122, 91);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select Algorithm";
            // 
            // RBSGP8
            // 
            this.RBSGP8.AutoSize = true;
            this.RBSGP8.Location = new System.Drawing.Point(6, 65);
            this.RBSGP8.Name = "RBSGP8";
            this.RBSGP8.Size = new System.Drawing.Size(96, 17);
            this.RBSGP8.TabIndex = 2;
            this.RBSGP8.Text = "SGP8 or SDP8";
            this.RBSGP8.UseVisualStyleBackColor = true;
            // 
            // RBSGP4
            // 
            this.RBSGP4.AutoSize = true;
            this.RBSGP4.Checked = true;
            this.RBSGP4.Location = new System.Drawing.Point(6, 42);
            this.RBSGP4.Name = "RBSGP4";
            this.RBSGP4.Size = new System.Drawing.Size(96, 17);
            this.RBSGP4.TabIndex = 1;
            this.RBSGP4.TabStop = true;
            this.RBSGP4.Text = "SGP4 or SDP4";
            this.RBSGP4.UseVisualStyleBackColor = true;
            // 
            // BTReadTLEFile
            // 
            this.BTReadTLEFile.Location = new System.Drawing.Point(453, 3);
            this.BTReadTLEFile.Name = "BTReadTLEFile";
            this.BTReadTLEFile.Size = new System.Drawing.Size(251, 23);
            this.BTReadTLEFile.TabIndex = 5;
            this.BTReadTLEFile.Text = "Update TLE List with  File";
            this.BTReadTLEFile.UseVisualStyleBackColor = true;
            this.BTReadTLEFile.Click += new System.EventHandler(this.BTReadTLEFile_Click);
            // 
            // CBAboveHorizonOnly
            // 
            this.CBAboveHorizonOnly.AutoSize = true;
            this.CBAboveHorizonOnly.Checked = true;
            this.CBAboveHorizonOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBAboveHorizonOnly.Location = new System.Drawing.Point(558, 417);
            this.CBAboveHorizonOnly.Name = "CBAboveHorizonOnly";
            this.CBAboveHorizonOnly.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBAboveHorizonOnly.Size = new System.Drawing.Size(120, 17);
            this.CBAboveHorizonOnly.TabIndex = 6;
            this.CBAboveHorizonOnly.Text = "Above Horizon Only";
            this.CBAboveHorizonOnly.UseVisualStyleBackColor = true;
            this.CBAboveHorizonOnly.CheckedChanged += new System.EventHandler(this.CBAboveHorizonOnly_CheckedChanged);
            this.CBAboveHorizonOnly.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CBAboveHorizonOnly_MouseUp);
            // 
            // CBRisingOnly
            // 
            this.CBRisingOnly.AutoSize = true;
            this.CBRisingOnly.Location = new System.Drawing.Point(697, 417);
            this.CBRisingOnly.Name = "CBRisingOnly";
            this.CBRisingOnly.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBRisingOnly.Size = new System.Drawing.Size(79, 17);
            this.CBRisingOnly.TabIndex = 8;
            this.CBRisingOnly.Text = "Rising Only";
            this.CBRisingOnly.UseVisualStyleBackColor = true;
            this.CBRisingOnly.CheckedChanged += new System.EventHandler(this.CBRisingOnly_CheckedChanged);
            this.CBRisingOnly.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CBRisingOnly_MouseUp);
            // 
            // LBxTLEList
            // 
            this.LBxTLEList.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBxTLEList.FormattingEnabled = true;
            this.LBxTLEList.ItemHeight = 16;
            this.LBxTLEList.Location = new System.Drawing.Point(454, 49);
            this.LBxTLEList.Name = "LBxTLEList";
            this.LBxTLEList.ScrollAlwaysVisible = true;
            this.LBxTLEList.Size = new System.Drawing.Size(367, 356);
            this.LBxTLEList.TabIndex = 11;
            this.LBxTLEList.SelectedIndexChanged += new System.EventHandler(this.LBxTLEList_SelectedIndexChanged);
            // 
            // LBSatInfo
            // 
            this.LBSatInfo.Location = new System.Drawing.Point(12, 63);
            this.LBSatInfo.Name = "LBSatInfo";
            this.LBSatInfo.Size = new System.Drawing.Size(268, 184);
            this.LBSatInfo.TabIndex = 12;
            this.LBSatInfo.Text = "SatInfo\r\nSatInfo\r\n";
            // 
            // BTTrackSat
            // 
            this.BTTrackSat.Location = new System.Drawing.Point(256, 348);
            this.BTTrackSat.Name = "BTTrackSat";
            this.BTTrackSat.Size = new System.Drawing.Size(179, 23);
            this.BTTrackSat.TabIndex = 13;
            this.BTTrackSat.Text = "Track Satellite";
            this.BTTrackSat.UseVisualStyleBackColor = true;
            this.BTTrackSat.Click += new System.EventHandler(this.BTTrackSat_Click);
            // 
            // TrkFwdRev
            // 
            this.TrkFwdRev.LargeChange = 1;
            this.TrkFwdRev.Location = new System.Drawing.Point(280, 65);
            this.TrkFwdRev.Maximum = 600;
            this.TrkFwdRev.Minimum = -600;
            this.TrkFwdRev.Name = "TrkFwdRev";
            this.TrkFwdRev.Size = new System.Drawing.Size(163, 45);
            this.TrkFwdRev.TabIndex = 14;
            this.TrkFwdRev.TickFrequency = 5;
            this.TrkFwdRev.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.TrkFwdRev.Scroll += new System.EventHandler(this.TrkFwdRev_Scroll);
            // 
            // TrkLeftRight
            // 
            this.TrkLeftRight.LargeChange = 1;
            this.TrkLeftRight.Location = new System.Drawing.Point(280, 116);
            this.TrkLeftRight.Maximum = 600;
            this.TrkLeftRight.Minimum = -600;
            this.TrkLeftRight.Name = "TrkLeftRight";
            this.TrkLeftRight.Size = new System.Drawing.Size(163, 45);
            this.TrkLeftRight.TabIndex = 15;
            this.TrkLeftRight.TickFrequency = 5;
            this.TrkLeftRight.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.TrkLeftRight.Scroll += new System.EventHandler(this.TrkLeftRight_Scroll);
            // 
            // LBFwdRevCorrection
            // 
            this.LBFwdRevCorrection.AutoSize = true;
            this.LBFwdRevCorrection.Location = new System.Drawing.Point(286, 97);
            this.LBFwdRevCorrection.Name = "LBFwdRevCorrection";
            this.LBFwdRevCorrection.Size = new System.Drawing.Size(149, 13);
            this.LBFwdRevCorrection.TabIndex = 16;
            this.LBFwdRevCorrection.Text = "Fwd Rev Correction (arc mins)";
            this.LBFwdRevCorrection.Click += new System.EventHandler(this.LBFwdRevCorrection_Click);
            // 
            // LBLeftRightCorrection
            // 
            this.LBLeftRightCorrection.AutoSize = true;
            this.LBLeftRightCorrection.Location = new System.Drawing.Point(281, 146);
            this.LBLeftRightCorrection.Name = "LBLeftRightCorrection";
            this.LBLeftRightCorrection.Size = new System.Drawing.Size(154, 13);
            this.LBLeftRightCorrection.TabIndex = 17;
            this.LBLeftRightCorrection.Text = "Left/Right Correction (arc mins)";
            this.LBLeftRightCorrection.Click += new System.EventHandler(this.LBLeftRightCorrection_Click);
            // 
            // TrkTimeCorrection
            // 
            this.TrkTimeCorrection.LargeChange = 10;
            this.TrkTimeCorrection.Location = new System.Drawing.Point(5, 435);
            this.TrkTimeCorrection.Maximum = 10000;
            this.TrkTimeCorrection.Minimum = -10000;
            this.TrkTimeCorrection.Name = "TrkTimeCorrection";
            this.TrkTimeCorrection.Size = new System.Drawing.Size(368, 45);
            this.TrkTimeCorrection.TabIndex = 18;
            this.TrkTimeCorrection.TabStop = false;
            this.TrkTimeCorrection.TickFrequency = 250;
            this.TrkTimeCorrection.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.TrkTimeCorrection.Scroll += new System.EventHandler(this.TrkTimeCorrection_Scroll);
            // 
            // LBTimeCorrection
            // 
            this.LBTimeCorrection.AutoSize = true;
            this.LBTimeCorrection.Location = new System.Drawing.Point(168, 467);
            this.LBTimeCorrection.Name = "LBTimeCorrection";
            this.LBTimeCorrection.Size = new System.Drawing.Size(90, 13);
            this.LBTimeCorrection.TabIndex = 19;
            this.LBTimeCorrection.Text = "Time Correction...";
            this.LBTimeCorrection.Click += new System.EventHandler(this.LBTimeCorrection_Click);
            // 
            // BackWorker
            // 
            this.BackWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackWorker_DoWork);
            this.BackWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackWorker_RunWorkerCompleted);
            // 
            // LBPosGain
            // 
            this.LBPosGain.AutoSize = true;
            this.LBPosGain.Location = new System.Drawing.Point(32, 45);
            this.LBPosGain.Name = "LBPosGain";
            this.LBPosGain.Size = new System.Drawing.Size(69, 13);
            this.LBPosGain.TabIndex = 23;
            this.LBPosGain.Text = "Position Gain";
            // 
            // TrkPositionGain
            // 
            this.TrkPositionGain.LargeChange = 1;
            this.TrkPositionGain.Location = new System.Drawing.Point(4, 16);
            this.TrkPositionGain.Maximum = 100;
            this.TrkPositionGain.Name = "TrkPositionGain";
            this.TrkPositionGain.Size = new System.Drawing.Size(163, 45);
            this.TrkPositionGain.TabIndex = 22;
            this.TrkPositionGain.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.TrkPositionGain.Value = 10;
            this.TrkPositionGain.Scroll += new System.EventHandler(this.TrkPositionGain_Scroll);
            // 
            // NUDHours
            // 
            this.NUDHours.Location = new System.Drawing.Point(137, 383);
            this.NUDHours.Maximum = new decimal(new int[] {
            47,
            0,
            0,
            0});
            this.NUDHours.Minimum = new decimal(new int[] {
            23,
            0,
            0,
            -2147483648});
            this.NUDHours.Name = "NUDHours";
            this.NUDHours.Size = new System.Drawing.Size(56, 20);
            this.NUDHours.TabIndex = 25;
            this.NUDHours.ValueChanged += new System.EventHandler(this.NUDHours_ValueChanged);
            // 
            // NUDMinutes
            // 
            this.NUDMinutes.Location = new System.Drawing.Point(199, 383);
            this.NUDMinutes.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.NUDMinutes.Minimum = new decimal(new int[] {
            59,
            0,
            0,
            -2147483648});
            this.NUDMinutes.Name = "NUDMinutes";
            this.NUDMinutes.Size = new System.Drawing.Size(43, 20);
            this.NUDMinutes.TabIndex = 26;
            this.NUDMinutes.ValueChanged += new System.EventHandler(this.NUDMinutes_ValueChanged);
            // 
            // LBTimeOffset
            // 
            this.LBTimeOffset.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBTimeOffset.Location = new System.Drawing.Point(136, 349);
            this.LBTimeOffset.Name = "LBTimeOffset";
            this.LBTimeOffset.Size = new System.Drawing.Size(117, 33);
            this.LBTimeOffset.TabIndex = 27;
            this.LBTimeOffset.Text = "Time Offset\r\nHrs     Mins\r\n";
            this.LBTimeOffset.Click += new System.EventHandler(this.LBTimeOffset_Click);
            // 
            // CBInSunOnly
            // 
            this.CBInSunOnly.AutoSize = true;
            this.CBInSunOnly.Location = new System.Drawing.Point(467, 417);
            this.CBInSunOnly.Name = "CBInSunOnly";
            this.CBInSunOnly.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBInSunOnly.Size = new System.Drawing.Size(81, 17);
            this.CBInSunOnly.TabIndex = 28;
            this.CBInSunOnly.Text = "In Sun Only";
            this.CBInSunOnly.UseVisualStyleBackColor = true;
            this.CBInSunOnly.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CBInSunOnly_MouseUp);
            // 
            // BTShowTraj
            // 
            this.BTShowTraj.Location = new System.Drawing.Point(256, 378);
            this.BTShowTraj.Name = "BTShowTraj";
            this.BTShowTraj.Size = new System.Drawing.Size(179, 23);
            this.BTShowTraj.TabIndex = 29;
            this.BTShowTraj.Text = "Show Trajectory";
            this.BTShowTraj.UseVisualStyleBackColor = true;
            this.BTShowTraj.Click += new System.EventHandler(this.BTShowTraj_Click);
            // 
            // CBLogTracking
            // 
            this.CBLogTracking.AutoSize = true;
            this.CBLogTracking.Location = new System.Drawing.Point(349, 407);
            this.CBLogTracking.Name = "CBLogTracking";
            this.CBLogTracking.Size = new System.Drawing.Size(86, 17);
            this.CBLogTracking.TabIndex = 30;
            this.CBLogTracking.Text = "LogTracking";
            this.CBLogTracking.UseVisualStyleBackColor = true;
            this.CBLogTracking.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CBLogTracking_MouseUp);
            // 
            // BTHelp
            // 
            this.BTHelp.Location = new System.Drawing.Point(710, 3);
            this.BTHelp.Name = "BTHelp";
            this.BTHelp.Size = new System.Drawing.Size(69, 23);
            this.BTHelp.TabIndex = 33;
            this.BTHelp.Text = "Help!!!";
            this.BTHelp.UseVisualStyleBackColor = true;
            this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
            // 
            // CBShowTLEData
            // 
            this.CBShowTLEData.AutoSize = true;
            this.CBShowTLEData.Location = new System.Drawing.Point(12, 259);
            this.CBShowTLEData.Name = "CBShowTLEData";
            this.CBShowTLEData.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBShowTLEData.Size = new System.Drawing.Size(102, 17);
            this.CBShowTLEData.TabIndex = 35;
            this.CBShowTLEData.Text = "Show TLE Data";
            this.CBShowTLEData.UseVisualStyleBackColor = true;
            // 
            // SatTrackTimer
            // 
            this.SatTrackTimer.Enabled = true;
            this.SatTrackTimer.Interval = 250;
            this.SatTrackTimer.Tick += new System.EventHandler(this.SatTrackTimer_Tick);
            // 
            // CBAutoGain
            // 
            this.CBAutoGain.AutoSize = true;
            this.CBAutoGain.Location = new System.Drawing.Point(47, 60);
            this.CBAutoGain.Name = "CBAutoGain";
            this.CBAutoGain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBAutoGain.Size = new System.Drawing.Size(113, 17);
            this.CBAutoGain.TabIndex = 37;
            this.CBAutoGain.Text = "Auto Position Gain";
            this.CBAutoGain.UseVisualStyleBackColor = true;
            // 
            // NUDAutoGainThresholdHigh
            // 
            this.NUDAutoGainThresholdHigh.DecimalPlaces = 2;
            this.NUDAutoGainThresholdHigh.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.NUDAutoGainThresholdHigh.Location = new System.Drawing.Point(111, 89);
            this.NUDAutoGainThresholdHigh.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.NUDAutoGainThresholdHigh.Name = "NUDAutoGainThresholdHigh";
            this.NUDAutoGainThresholdHigh.Size = new System.Drawing.Size(56, 20);
            this.NUDAutoGainThresholdHigh.TabIndex = 38;
            this.NUDAutoGainThresholdHigh.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 91);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 39;
            this.label1.Text = "Threshold High";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NUDHiLim
            // 
            this.NUDHiLim.Location = new System.Drawing.Point(111, 150);
            this.NUDHiLim.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.NUDHiLim.Name = "NUDHiLim";
            this.NUDHiLim.Size = new System.Drawing.Size(56, 20);
            this.NUDHiLim.TabIndex = 41;
            this.NUDHiLim.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // NUDLowLim
            // 
            this.NUDLowLim.Location = new System.Drawing.Point(47, 150);
            this.NUDLowLim.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.NUDLowLim.Minimum = new decimal(new int[] {
            23,
            0,
            0,
            -2147483648});
            this.NUDLowLim.Name = "NUDLowLim";
            this.NUDLowLim.Size = new System.Drawing.Size(53, 20);
            this.NUDLowLim.TabIndex = 40;
            this.NUDLowLim.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 135);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 42;
            this.label2.Text = "LowPosGain";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(110, 135);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 43;
            this.label3.Text = "HiPosGain";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.NUDAutoGainThresholdLow);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.LBPosGain);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.CBAutoGain);
            this.groupBox2.Controls.Add(this.NUDHiLim);
            this.groupBox2.Controls.Add(this.NUDAutoGainThresholdHigh);
            this.groupBox2.Controls.Add(this.NUDLowLim);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.TrkPositionGain);
            this.groupBox2.Location = new System.Drawing.Point(268, 167);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(175, 175);
            this.groupBox2.TabIndex = 44;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Position Error Gain";
            // 
            // NUDAutoGainThresholdLow
            // 
            this.NUDAutoGainThresholdLow.DecimalPlaces = 2;
            this.NUDAutoGainThresholdLow.Increment = new decimal(new int[] {
            25,
            0,
            0,
            131072});
            this.NUDAutoGainThresholdLow.Location = new System.Drawing.Point(111, 112);
            this.NUDAutoGainThresholdLow.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.NUDAutoGainThresholdLow.Name = "NUDAutoGainThresholdLow";
            this.NUDAutoGainThresholdLow.Size = new System.Drawing.Size(56, 20);
            this.NUDAutoGainThresholdLow.TabIndex = 45;
            this.NUDAutoGainThresholdLow.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(30, 114);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 13);
            this.label5.TabIndex = 46;
            this.label5.Text = "Threshold Low";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(112, 75);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 13);
            this.label4.TabIndex = 44;
            this.label4.Text = "Arc Mins";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BTSetColors
            // 
            this.BTSetColors.Location = new System.Drawing.Point(379, 427);
            this.BTSetColors.Name = "BTSetColors";
            this.BTSetColors.Size = new System.Drawing.Size(75, 23);
            this.BTSetColors.TabIndex = 45;
            this.BTSetColors.Text = "Colors";
            this.BTSetColors.UseVisualStyleBackColor = true;
            this.BTSetColors.Click += new System.EventHandler(this.BTSetColors_Click);
            // 
            // CBLogTLEData
            // 
            this.CBLogTLEData.AutoSize = true;
            this.CBLogTLEData.Enabled = false;
            this.CBLogTLEData.Location = new System.Drawing.Point(137, 317);
            this.CBLogTLEData.Name = "CBLogTLEData";
            this.CBLogTLEData.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBLogTLEData.Size = new System.Drawing.Size(87, 17);
            this.CBLogTLEData.TabIndex = 46;
            this.CBLogTLEData.Text = "LogTLEData";
            this.CBLogTLEData.UseVisualStyleBackColor = true;
            this.CBLogTLEData.Visible = false;
            // 
            // CBStopAtMeridianLimit
            // 
            this.CBStopAtMeridianLimit.AutoSize = true;
            this.CBStopAtMeridianLimit.Location = new System.Drawing.Point(215, 407);
            this.CBStopAtMeridianLimit.Name = "CBStopAtMeridianLimit";
            this.CBStopAtMeridianLimit.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CBStopAtMeridianLimit.Size = new System.Drawing.Size(128, 17);
            this.CBStopAtMeridianLimit.TabIndex = 47;
            this.CBStopAtMeridianLimit.Text = "Stop At Meridian Limit";
            this.CBStopAtMeridianLimit.UseVisualStyleBackColor = true;
            // 
            // BTSortDesc
            // 
            this.BTSortDesc.Location = new System.Drawing.Point(455, 27);
            this.BTSortDesc.Name = "BTSortDesc";
            this.BTSortDesc.Size = new System.Drawing.Size(113, 20);
            this.BTSortDesc.TabIndex = 48;
            this.BTSortDesc.Text = "SortBy Description";
            this.BTSortDesc.UseVisualStyleBackColor = true;
            this.BTSortDesc.Click += new System.EventHandler(this.BTSortDesc_Click);
            // 
            // BTSortAlt
            // 
            this.BTSortAlt.Location = new System.Drawing.Point(590, 27);
            this.BTSortAlt.Name = "BTSortAlt";
            this.BTSortAlt.Size = new System.Drawing.Size(42, 20);
            this.BTSortAlt.TabIndex = 49;
            this.BTSortAlt.Text = "ALT";
            this.BTSortAlt.UseVisualStyleBackColor = true;
            this.BTSortAlt.Click += new System.EventHandler(this.BTSortAlt_Click);
            // 
            // BTSortDir
            // 
            this.BTSortDir.Location = new System.Drawing.Point(640, 27);
            this.BTSortDir.Name = "BTSortDir";
            this.BTSortDir.Size = new System.Drawing.Size(43, 20);
            this.BTSortDir.TabIndex = 51;
            this.BTSortDir.Text = "DIR";
            this.BTSortDir.UseVisualStyleBackColor = true;
            this.BTSortDir.Click += new System.EventHandler(this.BTSortDir_Click);
            // 
            // BTSortElev
            // 
            this.BTSortElev.Location = new System.Drawing.Point(691, 27);
            this.BTSortElev.Name = "BTSortElev";
            this.BTSortElev.Size = new System.Drawing.Size(53, 20);
            this.BTSortElev.TabIndex = 52;
            this.BTSortElev.Text = "ELEV";
            this.BTSortElev.UseVisualStyleBackColor = true;
            this.BTSortElev.Click += new System.EventHandler(this.BTSortElev_Click);
            // 
            // BTSortNorad
            // 
            this.BTSortNorad.Location = new System.Drawing.Point(751, 27);
            this.BTSortNorad.Name = "BTSortNorad";
            this.BTSortNorad.Size = new System.Drawing.Size(76, 20);
            this.BTSortNorad.TabIndex = 53;
            this.BTSortNorad.Text = "NORAD";
            this.BTSortNorad.UseVisualStyleBackColor = true;
            this.BTSortNorad.Click += new System.EventHandler(this.BTSortNorad_Click);
            // 
            // BTTryTLE
            // 
            this.BTTryTLE.Location = new System.Drawing.Point(171, 80);
            this.BTTryTLE.Name = "BTTryTLE";
            this.BTTryTLE.Size = new System.Drawing.Size(107, 23);
            this.BTTryTLE.TabIndex = 54;
            this.BTTryTLE.Text = "Try TLE Above";
            this.BTTryTLE.UseVisualStyleBackColor = true;
            this.BTTryTLE.Click += new System.EventHandler(this.BTTryTLE_Click);
            // 
            // BTDownloadTLEs
            // 
            this.BTDownloadTLEs.Location = new System.Drawing.Point(460, 461);
            this.BTDownloadTLEs.Name = "BTDownloadTLEs";
            this.BTDownloadTLEs.Size = new System.Drawing.Size(118, 23);
            this.BTDownloadTLEs.TabIndex = 55;
            this.BTDownloadTLEs.Text = "Download TLE's";
            this.BTDownloadTLEs.UseVisualStyleBackColor = true;
            this.BTDownloadTLEs.Click += new System.EventHandler(this.BTDownloadTLEs_Click);
            // 
            // BTGetLatestTLE
            // 
            this.BTGetLatestTLE.Location = new System.Drawing.Point(583, 460);
            this.BTGetLatestTLE.Name = "BTGetLatestTLE";
            this.BTGetLatestTLE.Size = new System.Drawing.Size(182, 24);
            this.BTGetLatestTLE.TabIndex = 56;
            this.BTGetLatestTLE.Text = "Get Latest From Norad Number";
            this.BTGetLatestTLE.UseVisualStyleBackColor = true;
            this.BTGetLatestTLE.Click += new System.EventHandler(this.BTGetLatestTLE_Click);
            // 
            // TBGetLatestTLE
            // 
            this.TBGetLatestTLE.Location = new System.Drawing.Point(771, 463);
            this.TBGetLatestTLE.Name = "TBGetLatestTLE";
            this.TBGetLatestTLE.Size = new System.Drawing.Size(61, 20);
            this.TBGetLatestTLE.TabIndex = 57;
            this.TBGetLatestTLE.Text = "25544";
            // 
            // BTSatelliteSelector
            // 
            this.BTSatelliteSelector.Location = new System.Drawing.Point(361, 461);
            this.BTSatelliteSelector.Name = "BTSatelliteSelector";
            this.BTSatelliteSelector.Size = new System.Drawing.Size(95, 23);
            this.BTSatelliteSelector.TabIndex = 58;
            this.BTSatelliteSelector.Text = "Sat Predictor";
            this.BTSatelliteSelector.UseVisualStyleBackColor = true;
            this.BTSatelliteSelector.Click += new System.EventHandler(this.BTSatelliteSelector_Click);
            // 
            // SatTracking
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(856, 489);
            this.Controls.Add(this.BTSatelliteSelector);
            this.Controls.Add(this.TBGetLatestTLE);
            this.Controls.Add(this.BTGetLatestTLE);
            this.Controls.Add(this.BTDownloadTLEs);
            this.Controls.Add(this.BTTryTLE);
            this.Controls.Add(this.BTSortNorad);
            this.Controls.Add(this.BTSortElev);
            this.Controls.Add(this.BTSortDir);
            this.Controls.Add(this.BTSortAlt);
            this.Controls.Add(this.BTSortDesc);
            this.Controls.Add(this.CBStopAtMeridianLimit);
            this.Controls.Add(this.CBLogTLEData);
            this.Controls.Add(this.BTSetColors);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.CBShowTLEData);
            this.Controls.Add(this.BTHelp);
            this.Controls.Add(this.CBLogTracking);
            this.Controls.Add(this.BTShowTraj);
            this.Controls.Add(this.CBInSunOnly);
            this.Controls.Add(this.NUDMinutes);
            this.Controls.Add(this.NUDHours);
            this.Controls.Add(this.LBTimeOffset);
            this.Controls.Add(this.LBTimeCorrection);
            this.Controls.Add(this.TrkTimeCorrection);
            this.Controls.Add(this.LBLeftRightCorrection);
            this.Controls.Add(this.LBFwdRevCorrection);
            this.Controls.Add(this.TrkLeftRight);
            this.Controls.Add(this.TrkFwdRev);
            this.Controls.Add(this.BTTrackSat);
            this.Controls.Add(this.LBSatInfo);
            this.Controls.Add(this.LBxTLEList);
            this.Controls.Add(this.CBRisingOnly);
            this.Controls.Add(this.CBAboveHorizonOnly);
            this.Controls.Add(this.BTReadTLEFile);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.BTSelectTLEFile);
            this.Controls.Add(this.TBTwoLineElement);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SatTracking";
            this.Text = "SatTracking";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SatTracking_FormClosing);
            this.SizeChanged += new System.EventHandler(this.SatTracking_SizeChanged);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TrkFwdRev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrkLeftRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrkTimeCorrection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TrkPositionGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDAutoGainThresholdHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDHiLim)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NUDLowLim)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NUDAutoGainThresholdLow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox TBTwoLineElement;
        private System.Windows.Forms.Button BTSelectTLEFile;
        private System.Windows.Forms.RadioButton RBSGP;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton RBSGP8;
        private System.Windows.Forms.RadioButton RBSGP4;
        private System.Windows.Forms.Button BTReadTLEFile;
        private System.Windows.Forms.CheckBox CBAboveHorizonOnly;
        private System.Windows.Forms.CheckBox CBRisingOnly;
        private System.Windows.Forms.Label LBSatInfo;
        private System.Windows.Forms.Button BTTrackSat;
        private System.Windows.Forms.TrackBar TrkFwdRev;
        private System.Windows.Forms.TrackBar TrkLeftRight;
        private System.Windows.Forms.Label LBFwdRevCorrection;
        private System.Windows.Forms.Label LBLeftRightCorrection;
        private System.Windows.Forms.TrackBar TrkTimeCorrection;
        private System.Windows.Forms.Label LBTimeCorrection;
        private System.ComponentModel.BackgroundWorker BackWorker;
        private System.Windows.Forms.ListBox LBxTLEList;
        private System.Windows.Forms.Label LBPosGain;
        private System.Windows.Forms.TrackBar TrkPositionGain;
        private System.Windows.Forms.NumericUpDown NUDHours;
        private System.Windows.Forms.NumericUpDown NUDMinutes;
        private System.Windows.Forms.Label LBTimeOffset;
        private System.Windows.Forms.CheckBox CBInSunOnly;
        private System.Windows.Forms.Button BTShowTraj;
        private System.Windows.Forms.CheckBox CBLogTracking;
        private System.Windows.Forms.Button BTHelp;
        private System.Windows.Forms.CheckBox CBShowTLEData;
        private System.Windows.Forms.Timer SatTrackTimer;
        private System.Windows.Forms.CheckBox CBAutoGain;
        private System.Windows.Forms.NumericUpDown NUDAutoGainThresholdHigh;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown NUDHiLim;
        private System.Windows.Forms.NumericUpDown NUDLowLim;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown NUDAutoGainThresholdLow;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button BTSetColors;
        private System.Windows.Forms.CheckBox CBLogTLEData;
        private System.Windows.Forms.CheckBox CBStopAtMeridianLimit;
        private System.Windows.Forms.Button BTSortDesc;
        private System.Windows.Forms.Button BTSortAlt;
        private System.Windows.Forms.Button BTSortDir;
        private System.Windows.Forms.Button BTSortElev;
        private System.Windows.Forms.Button BTSortNorad;
        private System.Windows.Forms.Button BTTryTLE;
        private System.Windows.Forms.Button BTDownloadTLEs;
        private System.Windows.Forms.Button BTGetLatestTLE;
        private System.Windows.Forms.TextBox TBGetLatestTLE;
        private System.Windows.Forms.Button BTSatelliteSelector;
    }
}
