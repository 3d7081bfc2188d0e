/*
 * Serves as the remotable telescope driver object. Callers work in degrees and hours. Each call is
 * checked against the static bConnected flag and the parked state, converted to radians or motor
 * ticks, and handed to the single shared TelControl (TelCon), either by setting its fields or by
 * calling its slew, sync, park and conversion methods. The constructor builds or reuses the three
 * statics TelCon, cfg and the window STW. Almost every other member dereferences them, so
 * construction must finish first. Some requests are left in TelCon as flags or strings and then
 * polled until answered or timed out. Status strings for TCP and other clients, plate solving in a
 * PlateSolve3 window, satellite calls routed to STW.SatTrackWin and call tracing through
 * LogFunctionCall complete the surface.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using System.Threading;
using System.Runtime.InteropServices;
using System.Timers;
using System.Net.Sockets;



using ConfigCntrl;
using TelControlns;
using SlewForm;
using MyUtils;
using Cymera;

namespace CymeRa
{
    [Serializable]
    public partial class RTelescope : MarshalByRefObject, STelescopeDef.ISTelescope
    {
        /// <summary>
        /// Set to this instance by the constructor.
        /// </summary>
        private RTelescope MyHandle = null;

        #region Variables
        /// <summary>
        /// cfg, STW and TelCon are static, so every RTelescope created in the process shares one
        /// configuration, one main window and one controller. The constructor creates each on first
        /// use. Later constructions re-initialise cfg and TelCon in place instead of replacing
        /// them, so references held elsewhere stay valid.
        /// </summary>
        internal static Config cfg;
        internal static CymeRaWin STW;
        internal static int AscomCounts;
        internal static TelControlns.TelControl TelCon;
        /// <summary>
        /// Counts constructions across the whole process. It is incremented at the top of every
        /// constructor call and is not decremented anywhere in this class.
        /// </summary>
        internal static int Instance;
        internal static bool CloseMe = false; //temporary change for version 6.0.9

        /// <summary>
        /// One-shot timers (AutoReset is set false in the constructor) whose Elapsed handlers only
        /// disable the timer again.
        /// </summary>
        private System.Timers.Timer NSTimer;
        private System.Timers.Timer EWTimer;

        private ASCOM.Helper.Chooser AscomHelper;
        /// <summary>
        /// Cleared by the sync, slew and setup paths when they finish or when they throw on a
        /// refused request.
        /// </summary>
        internal bool Busy = false;

        internal bool DoSetup;

        internal bool DoSlewToAltAz;
        internal bool DoSlewToTarget;
        internal bool DoSlewToCoordinates;

        internal bool DoSyncToTarget;
        internal bool DoSyncToCoordinates;
 

        internal bool DoSyncToAltAz;


        /// <summary>
        /// Backing value for UTCDate. The getter overwrites it with the system clock on every read,
        /// so a value written through the setter is replaced by the next read.
        /// </summary>
        private System.DateTime myUTCDate = new System.DateTime();

        /// <summary>
        /// Record whether a client has written TargetRightAscension or TargetDeclination through
        /// the property setters. The matching getter throws a ValueNotSet error until its flag is
        /// true. Once set, the flags stay true for the life of this instance.
        /// </summary>
        private bool traSet = false;
        private bool tdeSet = false;

        /// <summary>
        /// Solver window of the most recent plate solve. It is static, so it is shared by all
        /// instances. DoCymeRaPlateSolve creates a fresh one for each solve of an existing image
        /// and waits for it to close before returning.
        /// </summary>
        private static Cymera.PlateSolve3 PS3;

        /// <summary>
        /// Client-level connection flag, changed only by the Connected setter. Most members throw,
        /// return a default or return silently while it is false. It is separate from the serial
        /// port state that the Connected getter reports, so the two can disagree.
        /// </summary>
        public static bool bConnected = false;

        /// <summary>
        /// Holds the value Tracking had when a MoveAxis motion started from rest. A later stop with
        /// ByPassAltLimit uses it to choose between falling back to tracking and stopping the
        /// motors outright.
        /// </summary>
        private bool WasTrackingBeforeMoveAxis = false;
        internal string eMess = "";
        /// <summary>
        /// Twelve result slots of the last plate solve. Indices 0 to 10 hold solved values and
        /// index 11 holds the result code. DoPlateSolve returns this same array object, so a later
        /// solve overwrites what an earlier caller received.
        /// </summary>
        private double[] PlateSolveReturnValues = new double[12];
        /// <summary>
        /// When true, SatelliteStandardReturnTCP appends the forward/back and right/left offsets,
        /// in minutes, as two extra fields at the end of its line.
        /// </summary>
        internal bool _IS_MIT = false;
        private int getAllDatCnt = 0;
        /// <summary>
        /// Reused output of the GetRADecWithFakePEC command. AltAz2HrDec writes the converted
        /// position into it each time that command runs, and the reply is read from it.
        /// </summary>
        private TelControlns.Coordinates curLoc = new TelControlns.Coordinates();

        /// <summary>
        /// Unit constants. RADSINARCSEC is π/648000 radians per arcsecond and ARCMINSINRAD is
        /// 10800/π arcminutes per radian. SIDEREALRATIO is the sidereal day divided by the solar
        /// day. SIDRATERADSPERSEC equals 2π/86400, one turn per 86400 seconds.
        /// </summary>
        private const double RADSINARCSEC = 4.84813681109536E-06;
        private const double ARCMINSINRAD = 3437.7467707849;
        private const double SIDEREALRATIO = 0.9972695677;
        private const double SIDRATERADSPERSEC = 7.27220521664304E-05;
        #endregion

        #region Constructor
        /// <summary>
        /// Backing fields for the CanSync, CanSlewAsync, CanSlew, CanSetTracking, CanSetPark,
        /// CanPulseGuide and CanPark properties. The constructor sets all seven to true.
        /// </summary>
        private bool bCanSync = false;
        private bool bCanSlewAsync = false;
        private bool bCanSlew = false;
        private bool bCanSetTracking = false;
        private bool bCanSetPark = false;
        private bool bCanPulseGuide = false;
        private bool bCanPark = false;

        ~RTelescope()
        {
        }

        /// <summary>
        /// Builds or re-initialises the shared configuration, controller and window, then shows the
        /// window. StartingDecimalSeparator is passed to each newly built Config, TelControl and
        /// CymeRaWin. Any failure while reading the configuration is replaced by a MyException. The
        /// constructor blocks until the window reports that its own construction is done.
        /// </summary>
        public RTelescope(String StartingDecimalSeparator)
        {
            Instance++;

            // On the first construction TelCon is still null, and LogFunctionCall writes nothing
            // in that case. Only later constructions leave this banner in the log.
            LogFunctionCall("\r\n*****************Constructor*****************");
            //Read Config Values

            try
            {
                // The first construction creates the Config; later ones reuse the static object
                // and call Config2 on it. CreateDefault runs before ReadConfig on every
                // construction.
                if (cfg == null) cfg = new Config(StartingDecimalSeparator);
                else cfg.Config2();
                cfg.CreateDefault();
                cfg.ReadConfig();
            }
            catch
            {
                // The original exception is discarded; callers see only this message and code.
                throw new MyException("Problem Reading Configuration!", 2147746821u);
            }

            bCanSync = true;
            bCanSlewAsync = true;
            bCanSlew = true;
            bCanSetTracking = true;
            bCanSetPark = true;
            bCanPulseGuide = true;
            bCanPark = true;


            // Both timers are one-shot, and their handlers do nothing but disable the timer again.
            NSTimer = new System.Timers.Timer();
            NSTimer.Elapsed += new ElapsedEventHandler(OnTimedPulseGuideNS);
            NSTimer.AutoReset = false;
            EWTimer = new System.Timers.Timer();
            EWTimer.Elapsed += new ElapsedEventHandler(OnTimedPulseGuideEW);
            EWTimer.AutoReset = false;

            // TelCon is built once per process from the configuration. Later constructions pass
            // the just-read cfg to TelControlDoItAgain instead of making a new controller, so
            // state held in the controller carries over.
            if (TelCon == null)
            {
                TelCon = new TelControlns.TelControl(cfg, StartingDecimalSeparator);
            }
            else
            {
                TelCon.TelControlDoItAgain(cfg);
            }
            // The window is built once and linked to the controller. On later constructions the
            // existing window is reused and only re-addressed below.
            if (STW == null)
            {
                STW = new CymeRaWin(StartingDecimalSeparator);
                TelCon.STW = STW;
            }


            // Polls every 50 ms, with no timeout, until the window sets DoneWithConstructor.
            // AddressIt and Show run only after that. If the flag never becomes true, the
            // constructor never returns.
            do
            {
                Thread.Sleep(50);
            } while (!STW.DoneWithConstructor);
            // Hands the window the controller and configuration for this construction before it is
            // shown.
            STW.AddressIt(TelCon, cfg);

            STW.MaximizeBox = false;
            STW.TopMost = false;

            STW.Show();


            if (MyHandle == null)
                MyHandle = this;
            else
            {
                MyHandle.Connected = true;
                Connected = false;
            }

            // Configured extra rates are stored in arcseconds per second and converted here to
            // radians per second. For example, 15 arcsec/s becomes 15 × 4.848e-6 ≈ 7.27e-5 rad/s.
            // SetupDialog repeats the same conversion whenever the configuration is re-read.
            TelCon.RARateAdder = cfg.RightAscensionRate * RADSINARCSEC;
            TelCon.DecRateAdder = cfg.DeclinationRate * RADSINARCSEC;


            try
            {


                // Deletes ASCOMCalls.txt in the data folder once it exceeds 10,000,000 bytes. Any
                // file error is swallowed, so a locked or missing file never stops construction.
                if (System.IO.File.Exists(MyUtils.CNST.DataPath + @"ASCOMCalls.txt"))
                {

                    FileInfo fi = new FileInfo(MyUtils.CNST.DataPath + @"ASCOMCalls.txt");
                    if (fi.Length > 10000000)
                        File.Delete(MyUtils.CNST.DataPath + @"ASCOMCalls.txt");
                }
            }
            catch
            {

            }

            // Created with this instance; the constructor keeps no reference to it after this
            // line.
            LXMain LNX = new LXMain(this);


        }



        #endregion

        #region MoveBothAxes
        ////////////////////////////////////////////////////////////////////////////////
        internal string MoveBothAxes(double dpsPri, double dpsSec, double destPri = 0, double destSec = 0)
        {
            // Moves both axes together at signed rates in degrees per second and returns a status
            // token. Zero for both rates stops both axes, clears both rate offsets, requests
            // SlowThenTrack BOTH and returns _StoppedMoveBothAxes. A zero rate on only one axis
            // does not take this path; that axis goes through the motion code below with speed
            // zero.
            if (dpsPri == 0 && dpsSec == 0)
            {

                TelCon.TrackingByRate = false;

                TelCon.SlewingAz = false;
                TelCon.RAOffsetAxisRateAdder = 0;
                TelCon.MovingAxisPrimary = false;

                TelCon.TrackingByRate = false;

                TelCon.SlewingAl = false;
                TelCon.DecOffsetAxisRateAdder = 0;
                TelCon.SlowThenTrack = (int)TelControl.MoveSlow.BOTH;
                TelCon.MovingAxisSecondary = false;

                return "_StoppedMoveBothAxes";
            }


            // Both limits use the primary slew rate and tick count, each converted with its own
            // axis's servo loop frequency. Requested rates are clipped symmetrically: +5 °/s with
            // a 3 °/s limit becomes 3, and -5 becomes -3.
            double MaxDPSPri = Math.Abs(MyUtil.MotorSpeed2DegsPerSec(TelCon.AzSlewRate, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri));
            double MaxDPSSec = Math.Abs(MyUtil.MotorSpeed2DegsPerSec(TelCon.AzSlewRate, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqSec));


            if (dpsPri > MaxDPSPri) dpsPri = MaxDPSPri;
            if (dpsPri < -MaxDPSPri) dpsPri = -MaxDPSPri;



            if (dpsSec > MaxDPSSec) dpsSec = MaxDPSSec;
            if (dpsSec < -MaxDPSSec) dpsSec = -MaxDPSSec;


            // Tracking is switched on through the property setter before any motion is set up. For
            // an initialised scope that setter also clears Parked.
            if (!Tracking) Tracking = true;

            // USESMOOTHCMDLIM selects rate mode, in which the motion becomes offsets added to the
            // controller's tracking. Otherwise the motors are sent move-to targets in ticks (the
            // robotic branch).
            if ((cfg.OptionBits & (int)cfgOptionBits.USESMOOTHCMDLIM) != 0)
            {

                // Checked only when the scope is already below the horizon. The position after one
                // second at these rates (hour angle minus dpsPri, declination plus dpsSec, both in
                // radians) is converted to altitude. The call is refused with _BelowAltitudeLimit
                // if that altitude is lower than the current scope altitude, so motion that raises
                // the scope is still allowed.
                if (TelCon.IsBelowHorizon)
                {
                    TelControlns.Coordinates altaz = new TelControlns.Coordinates();
                    double hr = TelCon.CurHr - dpsPri * CNST.RADSINDEG;
                    double dec = TelCon.CurDec + dpsSec * CNST.RADSINDEG;

                    TelCon.RaDec2AltAz(hr, dec, cfg.SiteLatitude * CNST.RADSINDEG, altaz);

                    if (altaz.DecAlt < TelCon.ScopeAl)
                    {

                        return "_BelowAltitudeLimit";
                    }

                }


                //do it using the new smooth stuff
                double primspd = dpsPri * -CNST.RADSINDEG;
                primspd *= 1;


                double secspd = dpsSec * CNST.RADSINDEG;
                secspd *= 1;


                // Degrees per second become radians per second. The primary is negated, so a
                // positive dpsPri gives a negative offset: 0.5 °/s gives -0.5 × π/180 ≈ -0.00873
                // rad/s. The secondary keeps its sign.
                TelCon.RAOffsetAxisRateAdder = primspd;
                TelCon.DecOffsetAxisRateAdder = secspd;

                // TrackingByRate is turned on only after both offsets have been written.
                TelCon.TrackingByRate = true;

                return "_MoveBothAxesRADec";

            }
            else
            {

                //do it robotically
                double destPriTarget = 0.0;
                double destSecTarget = 0.0;




                // A nonzero dest is a relative move in degrees, turned into an absolute tick
                // target. For example, destPri 10 with 1,000,000 ticks per revolution gives the
                // current encoder position plus 27,777.8 ticks. A zero dest means move until
                // stopped: the target becomes ±1.5e9 ticks, taking the sign of the rate.
                if (destPri != 0)
                {
                    destPriTarget = TelCon.scAzMotEncLoc + destPri / 360 * TelCon.AzMotorTicksPerRev;
                }
                else
                {
                    if (dpsPri < 0)
                        destPriTarget = -1.5E+09;
                    else
                        destPriTarget = 1.5E+09;
                }
                if (destSec != 0)
                {
                    destSecTarget = TelCon.scAlMotEncLoc + destSec / 360 * TelCon.AlMotorTicksPerRev;
                }
                else
                {
                    if (dpsSec < 0)
                        destSecTarget = -1.5E+09;
                    else
                        destSecTarget = 1.5E+09;
                }



                // Speeds are sent to the controller unsigned, and direction now lives only in the
                // target's sign. The absolute value is therefore taken before converting to motor
                // speed units with each axis's own tick count and servo frequency.
                dpsPri = Math.Abs(dpsPri);
                dpsSec = Math.Abs(dpsSec);

                dpsPri = MyUtil.DegsPerSec2MotorSpeed(dpsPri, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);
                dpsSec = MyUtil.DegsPerSec2MotorSpeed(dpsSec, TelCon.AlMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqSec);

                // Moving and slewing flags are raised only for axes with a nonzero speed. Both
                // scMove calls below are still made, so an axis with speed zero is sent its target
                // with speed zero.
                TelCon.SlewingNow = true;

                if (dpsPri > 0)
                {
                    TelCon.MovingAxisPrimary = true;
                    TelCon.SlewingAz = true;
                }

                if (dpsSec > 0)
                {
                    TelCon.MovingAxisSecondary = true;
                    TelCon.SlewingAl = true;
                }


                TelCon.scMoveAzMotLoc(destPriTarget, dpsPri);
                TelCon.scMoveAlMotLoc(destSecTarget, dpsSec);
                System.Console.WriteLine();
                return "_MoveBothAxesRates";
            }

        }
        #endregion  // MoveBothAxes

        #region MoveAxis
        //
        // Summary:
        //     Moves the scope in the given direction
        //
        // Parameters:
        //   Axis:
        //     The axis about which rate information is desired (TelescopeAxis Value)
        //
        //   Degs Per Sec:
        //     The rate (degrees per second) at which to move about the specified axis
        //     (+ = N / E, - = S / W)
        #endregion
        /// <summary>
        ///  velocity in degrees/sec that it will move in the axis you requested (- = S / W).
        /// </summary>
        /// <param name="Axis"></param>
        /// <param name="dps"></param>
        /// <param name="ByPassAltLimit"></param>
        /// <param name="fromHence">0=Display, 1=CymeRaScript, 2=Ascom, 3=TCP</param>
        public void MoveAxis(int Axis, double dps, Boolean ByPassAltLimit, int fromHence)
        {
            // The limit comes from the primary slew rate, tick count and servo frequency, and it
            // is applied whichever axis is moved. A rate over the limit keeps its sign: -7 °/s
            // with a 4 °/s limit becomes -4.
            double MaxDPS = Math.Abs(MyUtil.MotorSpeed2DegsPerSec(TelCon.AzSlewRate, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri));
            if (Math.Abs(dps) > MaxDPS)
            {
                if (dps < 0)
                    dps = -MaxDPS;
                else
                    dps = MaxDPS;
            }
            // Axis 0 logs the current RA in hours; any other axis logs Dec in degrees.
            if (Axis == 0)
                LogFunctionCall("MoveAxis " + Axis.ToString() + " DPS=" + dps.ToString() + " RA=" + (TelCon.CurRa * CNST.HRSINRAD).ToString());
            else
                LogFunctionCall("MoveAxis " + Axis.ToString() + " DPS=" + dps.ToString() + " Dec=" + (TelCon.CurDec * CNST.DEGSINRAD).ToString());

            if (TelCon.Parked)
            {
                LogFunctionCall("Can't MoveAxis scope when Parked!");
                throw new MyException("Can't MoveAxis scope when Parked!", 2147746823u);
            }

            // Below the horizon without the bypass, every MoveAxis call, even a stop, stops both
            // axes. Rate offsets are zeroed, rate tracking is turned off and SlowThenTrack BOTH is
            // requested. The call then returns normally after logging instead of throwing, so the
            // client gets no error.
            if ((TelCon.IsBelowHorizon && (ByPassAltLimit==false)))
            {
                TelCon.TrackingByRate = false;

                TelCon.SlewingAz = false;
                TelCon.RAOffsetAxisRateAdder = 0.0;
                TelCon.MovingAxisPrimary = false;

                TelCon.TrackingByRate = false;

                TelCon.SlewingAl = false;
                TelCon.DecOffsetAxisRateAdder = 0.0;
                TelCon.SlowThenTrack = (int)TelControl.MoveSlow.BOTH;
                TelCon.MovingAxisSecondary = false;
                LogFunctionCall("Can't MoveAxis when Below Horizon!");
            }
            else if ((cfg.AlignmentMode == (int)TelControlns.TelControl.AXISMODE.ALTAZIMUTH) && (TelCon.GetSecondaryRads() > MyUtils.CNST.RIGHT_ANGLE)
                && (ByPassAltLimit == false))
            {

                // Alt-az mounts whose secondary angle exceeds CNST.RIGHT_ANGLE get the same
                // stop-both treatment unless the bypass is set, again without an exception.
                TelCon.TrackingByRate = false;

                TelCon.SlewingAz = false;
                TelCon.RAOffsetAxisRateAdder = 0.0;
                TelCon.MovingAxisPrimary = false;

                TelCon.TrackingByRate = false;

                TelCon.SlewingAl = false;
                TelCon.DecOffsetAxisRateAdder = 0.0;
                TelCon.SlowThenTrack = (int)TelControl.MoveSlow.BOTH;
                TelCon.MovingAxisSecondary = false;
                LogFunctionCall("Can't MoveAxis when scope over pole!");


            }
            else
            {
                // MoveFromFarAway is the distant tick target for open-ended moves; its sign is
                // flipped below to give direction. degsPerSec holds the SIDRATERADSPERSEC
                // constant, which rate mode adds to the primary offset.
                double MoveFromFarAway = 1.5E+09;
                double degsPerSec = SIDRATERADSPERSEC; // radians per second of sidereal rate

                // Rates at or below 1e-8 °/s count as a stop request. On the first nonzero request
                // from rest (SlewingNow false), the current Tracking value is saved so a later
                // stop can restore it. Repeated requests during a move keep the first saved value.
                // With the bypass, tracking is started through the window if it is off.
                if (Math.Abs(dps) > 1.0E-08)
                {
                    if (TelCon.SlewingNow == false)
                        WasTrackingBeforeMoveAxis = Tracking;
                    TelCon.SlewingNow = true;

                    if (ByPassAltLimit == true)
                    {
                        if (TelCon.Tracking == false)
                        {
                            STW.StartTracking();
                        }
                    }

                }
                 if (Axis == 0)	// 0 is primary (AZ or RA) axis
                {
                    if (Math.Abs(dps) > 1.0E-08)
                    {
                        // The static ByPassAltLimit stays set for the whole move and is cleared
                        // again when the primary stops.
                        ConfigCntrl.Config.ByPassAltLimit = ByPassAltLimit;
                        LogFunctionCall("MovingAxisAz DPS=" + dps.ToString());
                        if ((cfg.OptionBits & (int)cfgOptionBits.USESMOOTHCMDLIM) != 0)
                        {
                            if (TelCon.IsBelowHorizon &&( ByPassAltLimit==false))
                            {
                                TelControlns.Coordinates altaz = new TelControlns.Coordinates();
                                TelControlns.Coordinates newaltaz = new TelControlns.Coordinates();
                                double hr = TelCon.CurHr - dps * CNST.RADSINDEG;

                                TelCon.RaDec2AltAz(hr, TelCon.CurDec, cfg.SiteLatitude * CNST.RADSINDEG, altaz);
                                if (altaz.DecAlt < TelCon.ScopeAl)
                                {
                                    LogFunctionCall("Below Horizon Limit. Can't go lower:");
                                    throw new MyException("Below Horizon Limit. Can't go lower:", 2147746823u);
                                }
                            }

                            if (Math.Abs(dps) > MaxDPS)
                            {
                                if (dps < 0)
                                    dps = -MaxDPS;
                                else
                                    dps = MaxDPS;
                            }
                            // Primary rate offset in rad/s is the requested rate negated plus
                            // SIDRATERADSPERSEC. For example, dps 0.5 gives -0.0087266 + 0.0000727
                            // ≈ -0.0086539 rad/s, and dps 0 would leave exactly the sidereal
                            // constant.
                            double spd = dps * -CNST.RADSINDEG + degsPerSec;
                            spd *= 1;


                            TelCon.RAOffsetAxisRateAdder = spd;
                            TelCon.TrackingByRate = true;
                            LogFunctionCall("MovingAxisAz SCL=" + spd.ToString());
                        }
                        else
                        {
                            // Robotic mode puts direction into the target sign and makes the speed
                            // positive. For example, dps -2 gives a target of -1.5e9 ticks at the
                            // motor speed for 2 °/s.
                            TelCon.MovingAxisPrimary = true;
                            TelCon.SlewingAz = TelCon.SlewingNow = true;
                            if (dps < 0)
                            {
                                MoveFromFarAway = -MoveFromFarAway;
                                dps = -dps;
                            }
                            dps = MyUtil.DegsPerSec2MotorSpeed(dps, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);
                            TelCon.scMoveAzMotLoc(MoveFromFarAway, dps);
                            LogFunctionCall("MovingAxisAzFFA=" + MoveFromFarAway.ToString() + " dps=" + dps.ToString());
                        }
                    }
                    else
                    {
                        // Stop on the primary clears rate tracking and the azimuth slewing flag.
                        // With the bypass, tracking resumes through SlowThenTrack TRACK only if it
                        // was on when the move started; otherwise the motors are stopped. Without
                        // the bypass, tracking is always resumed. The rate offset, moving flag and
                        // bypass flag are then reset.
                        TelCon.TrackingByRate = false;
                        TelCon.SlewingAz = false;
                        if (ByPassAltLimit == true)
                        {


                            if (WasTrackingBeforeMoveAxis == true)
                            {
                                TelCon.SlowThenTrack = (int)TelControl.MoveSlow.TRACK;

                            }
                            else
                            {
                                TelCon.StopScopeMotors(0);
                            }

                        }
                        else
                        {
                            TelCon.SlowThenTrack = (int)TelControl.MoveSlow.TRACK;
                        }

                        TelCon.RAOffsetAxisRateAdder = 0.0;
                        TelCon.MovingAxisPrimary = false;
                        ConfigCntrl.Config.ByPassAltLimit = false;
                    }
                }
                else if (Axis == 1)	// 1 is secondary (ALT or DEC) axis
                {
                    // Unlike the primary, the secondary stores the bypass flag and logs before it
                    // checks for a stop request.
                    ConfigCntrl.Config.ByPassAltLimit = ByPassAltLimit;
                    LogFunctionCall("MovingAxisAl DPS=" + dps.ToString());
                    if (System.Math.Abs(dps) > 1.0E-08)
                    {
                        if ((cfg.OptionBits & (int)cfgOptionBits.USESMOOTHCMDLIM) != 0)
                        {
                            if (Math.Abs(dps) > MaxDPS)
                            {
                                if (dps < 0)
                                    dps = -MaxDPS;
                                else
                                    dps = MaxDPS;
                            }
                            // The secondary rate offset keeps the sign of dps and has no sidereal
                            // term: 0.5 °/s gives about 0.0087266 rad/s.
                            TelCon.TrackingByRate = true;
                            double spd = dps * CNST.RADSINDEG;
                            spd *= 1;


                            TelCon.DecOffsetAxisRateAdder = spd;
                            LogFunctionCall("MovingAxisAl SCL=" + spd.ToString());
                        }
                        else
                        {
                            // Robotic secondary move: the sign goes into the target, and the speed
                            // is clipped again after its absolute value is taken.
                            TelCon.MovingAxisSecondary = TelCon.SlewingAl = TelCon.SlewingNow = true;
                            if (dps < 0)
                            {
                                MoveFromFarAway = -MoveFromFarAway;
                                dps = -dps;
                            }
                            if (dps > MaxDPS)
                            {
                                dps = MaxDPS;
                            }


                            dps = MyUtil.DegsPerSec2MotorSpeed(dps, TelCon.AlMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqSec);

                            // Without the bypass, AltOpposite reverses the target's sign. With the
                            // bypass, the raw sign from dps is used whatever the pier side.
                            if (ByPassAltLimit == false)
                            {
                                if (TelCon.AltOpposite)
                                    TelCon.scMoveAlMotLoc(-MoveFromFarAway, dps);
                                else
                                    TelCon.scMoveAlMotLoc(MoveFromFarAway, dps);
                            }
                            else
                            {
                                TelCon.scMoveAlMotLoc(MoveFromFarAway, dps);
                            }
                            LogFunctionCall("MovingAxisAlFFA=" + MoveFromFarAway.ToString() + " dps=" + dps.ToString());
                        }
                    }
                    else
                    {
                        // The secondary stop mirrors the primary stop but requests SlowThenTrack
                        // SECONDARY instead of TRACK.
                        LogFunctionCall("MovingAxisAl STOP");
                        TelCon.TrackingByRate = false;
                        TelCon.SlewingAl = false;
                        TelCon.DecOffsetAxisRateAdder = 0.0;
                        TelCon.MovingAxisSecondary = false;
                        if (ByPassAltLimit == true)
                        {
                            if (WasTrackingBeforeMoveAxis == true)
                            {
                                TelCon.SlowThenTrack = (int)TelControl.MoveSlow.SECONDARY;

                            }
                            else
                            {
                                TelCon.StopScopeMotors(0);

                            }
                        }
                        else
                        {
                            TelCon.SlowThenTrack = (int)TelControl.MoveSlow.SECONDARY;

                        }
                        ConfigCntrl.Config.ByPassAltLimit = false;

                    }

                }
                else if (Axis == 2)	// 2 is tertiary (not currently used) axis
                {
                    // Axis 2 clears the bypass flag and throws. Other axis numbers command no
                    // motion and raise no error.
                    ConfigCntrl.Config.ByPassAltLimit = false;
                    LogFunctionCall("Illegal MoveAxis axis");
                    throw new MyException("NotImplemented MoveAxis(Tertiary)!", 2147746835u);
                }
            }
        }
        #region AxisRates

        ////////////////////////////////////////////////////////////////////////////////
        // Summary:
        //     Returns the rate range for the MoveAxis() method.
        #endregion
        public double[] AxisRates(int Axis)
        {
            // Returns [minimum, maximum] in degrees per second for MoveAxis. The minimum is always
            // 0, and the maximum comes from a slew rate converted through ticks per revolution and
            // servo frequency. Axis numbers other than 0 and 1 get [0, 0], matching CanMoveAxis.
            double[] rates = null; //  degrees per second
            double lidaRates = 0;

            if (Axis == 0)
            {
                rates = new double[2];
                rates[0] = 0.0;
                lidaRates = MyUtils.MyUtil.MotorSpeed2DegsPerSec(TelCon.AzSlewRate, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqSec);
                LogFunctionCall("AxisRates " + Axis.ToString() + " AzSlewRt=" + TelCon.AlSlewRate.ToString() + " azTPR=" + TelCon.AzMotorTicksPerRev.ToString() + " ServoLoopFreq=" + MyUtils.MyUtil.ServoLoopFreqSec.ToString() + " dps=" + lidaRates.ToString());
                rates[1] = lidaRates;
            }
            else if (Axis == 1)
            {
                rates = new double[2];
                rates[0] = 0.0;
                lidaRates = MyUtils.MyUtil.MotorSpeed2DegsPerSec(TelCon.AlSlewRate, TelCon.AlMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqSec);
                LogFunctionCall("AxisRates " + Axis.ToString() + " AlSlewRt=" + TelCon.AlSlewRate.ToString() + " alTPR=" + TelCon.AlMotorTicksPerRev.ToString() + " ServoLoopFreq=" + MyUtils.MyUtil.ServoLoopFreqSec.ToString() + " Aldps=" + lidaRates.ToString());

                rates[1] = MyUtils.MyUtil.MotorSpeed2DegsPerSec(TelCon.AzSlewRate, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);

            }
            else
            {
                rates = new double[2];
                LogFunctionCall("AxisRates " + Axis.ToString());

                rates[0] = 0.0;
                rates[1] = 0.0;

            }
            return rates;

        }

        #region CanMoveAxis
        ////////////////////////////////////////////////////////////////////////////////
        //
        // Summary:
        //     Determines whether this telescope can move about the specified axis. In addition,
        //     the AxisRates method will indicate the valid rates at which this motion can
        //     be established. (Indicates whether motion about the specified axis is supported
        //     by this telescope.)
        #endregion
        public Boolean CanMoveAxis(int Axis)
        {
            // Only axes 0 and 1 are reported as movable, in line with MoveAxis, which throws for
            // axis 2.
            if (Axis == 0) return (true);
            else if (Axis == 1) return (true);
            else if (Axis == 2) return (false); // 3 = Not Yet Implemented
            else return (false);
        }


        #region GuideRateX and GuideRateDec
        /// <summary>
        /// Guide rate in degrees per second, read from and written to the controller's integer
        /// guide rate in motor speed units. Both accessors throw while not connected.
        /// </summary>
        public double GuideRateRightAscension
        {
            get
            {
                if (!bConnected)
                {
                    throw new MyException("Can't Get Guide Rate when not Connected!", 2147746848u);
                }
                return MyUtil.MotorSpeed2DegsPerSec((double)TelCon.AzGuideRate, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);
            }

            set
            {
                if (!bConnected)
                {
                    throw new MyException("Can't Set Guide Rate when not Connected!", 2147746848u);
                }
                // The int cast truncates the converted motor speed, so reading right after a write
                // can return a slightly smaller rate than was written. SendAzGuideRate marks the
                // new value as pending.
                double ticks = MyUtil.DegsPerSec2MotorSpeed(value, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);

                TelCon.AzGuideRate = (int)ticks;
                TelCon.SendAzGuideRate = true;
            }
        }
        public double GuideRateDeclination
        {
            get
            {
                if (!bConnected)
                {
                    throw new MyException("Can't Get Guide Rate when not Connected!", 2147746848u);
                }
                return MyUtil.MotorSpeed2DegsPerSec((double)TelCon.AlGuideRate, TelCon.AlMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqSec);
            }

            set
            {
                if (!bConnected)
                {
                    throw new MyException("Can't Set Guide Rate when not Connected!", 2147746848u);
                }
                // Same as the RA setter, for the secondary axis with its own tick count and servo
                // frequency, flagged through SendAlGuideRate.
                double ticks = MyUtil.DegsPerSec2MotorSpeed(value, TelCon.AlMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqSec);

                TelCon.AlGuideRate = (int)ticks;
                TelCon.SendAlGuideRate = true;
                }
        }
        #endregion


        #region PulseGuide
        #endregion
        public void PulseGuide(int direction, int duration)
        {


            // Guides for duration milliseconds in direction 0 N, 1 S, 2 E or 3 W. It does this by
            // shifting the controller's goal position, RealRADecGoal, rather than driving the
            // motors directly. It also sets the pulse counts that IsPulseGuiding reports. The
            // direction and duration are shown on the window first, even when not connected.
            STW.LBTest1Text = "Dir=" + direction.ToString() + " Dur=" + duration.ToString();

            // scCommTime is read here as the step interval in milliseconds; a pulse is split into
            // steps of this length below.
            double TicDiff = TelCon.scCommTime;
            LogFunctionCall("void PulseGuide Dir=" + direction.ToString() + " Durat=" + duration.ToString() + " tdiff=" + TicDiff.ToString() + " TAvg=" + TelCon.scCommTimeAve.ToString());
            // When not connected, the call returns silently after the display update and log line.
            if (!bConnected) return;

            if (TelCon.Parked)
            {
                throw new MyException("Tried to PulseGuide while Parked!", 2147746819u);
            }

            // With USEMAXIMDLINLOG set and tracking on, a tracking log entry of the form
            // 'dir;duration' is written. For example, direction 2 for 250 ms gives 'E;250'.
            if ((cfg.Option3Bits & (int)cfgOption3Bits.USEMAXIMDLINLOG) != 0)
            {
                if (TelCon.Tracking == true)
                {

                    double primError = 0;
                    double secError = 0;
                    if (TelCon.scBrushlessController)
                    {
                        primError =TelCon.BLPositionErrorAl/ cfg.AlMotTicksPerRev * CNST.TWOPI; //apparently al and az are switched
                        secError = TelCon.BLPositionErrorAz / cfg.AzMotTicksPerRev * CNST.TWOPI;
                    }
                    else
                    {
                        primError = 0;
                        secError = 0;
                    }

                    secError = TelCon.GAzError - secError;
                    primError = TelCon.GAlError - primError;

                    string dirstr = "N";
                    if (direction == 1) dirstr = "S";
                    else if (direction == 2) dirstr = "E";
                    else if (direction == 3) dirstr = "W";


                    TelCon.MakeTrackingLogEntry(dirstr + ";" + duration.ToString());
                }
            }

            // On a German mount on the AltOpposite side, N and S are swapped unless
            // ALTAZSOUTHISBAD is set, and E and W are swapped unless ALTAZNORTHISBAD is set. For
            // example, direction 0 becomes 1 when the first bit is clear. All later steps use the
            // swapped direction.
            if (cfg.AlignmentMode == (int)TelControl.AXISMODE.GEM)
            {
                if (TelCon.AltOpposite)
                {
                    if ((cfg.Option2Bits & (int)cfgOption2Bits.ALTAZSOUTHISBAD) == 0)
                    {
                        if (direction == 0) direction = 1;
                        else if (direction == 1) direction = 0;
                    }

                    if ((cfg.Option2Bits & (int)cfgOption2Bits.ALTAZNORTHISBAD) == 0)
                    {
                        if (direction == 2) direction = 3;
                        else if (direction == 3) direction = 2;
                    }

                }
            }

            // A negative duration marks a reverse pulse. Its magnitude is used as the length, and
            // doReverse selects the alt-az correction path below.
            bool doReverse = false;
            if (duration < 0)
            {
                doReverse = true;
                duration = 0 - duration;
            }

            // North/South: durations of 2 ms or less zero the declination guide adder and pulse
            // count, and move nothing.
            if ((direction == (int)TelControl.PULSEGUIDE_SN.NORTH) || (direction == (int)TelControl.PULSEGUIDE_SN.SOUTH))
            {
                ////////////////////////////////////
                if (duration <= 2)
                {
                    TelCon.DecGuideAdder = 0.0;
                    TelCon.IsDecPulseGuiding = 0;
                }
                ////////////////////////////////////
                else
                {
                    if (TicDiff < 10)
                        TicDiff = 10; // don't allow less than 10 ms

                    // Pulse count is the duration divided by the step interval, rounded, and at
                    // least 1. For example, 500 ms with a 25 ms interval gives 20; 3 ms with the
                    // 10 ms floor rounds to 0 and is raised to 1.
                    double NumPulses = Math.Round(duration / TicDiff);
                    if (NumPulses == 0)
                        NumPulses = 1;

                    // The guide rate's sign is discarded and the direction decides it, with South
                    // negative. The rate is then converted from degrees to radians per second.
                    double rateInTicksPerSec = TelCon.AlGuideRate;

                    double DPS = MyUtil.MotorSpeed2DegsPerSec(rateInTicksPerSec, TelCon.AlMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqSec);
                    if (DPS < 0)
                        DPS = 0 - DPS;

                    if (direction == (int)TelControl.PULSEGUIDE_SN.SOUTH)
                        DPS = 0.0 - DPS;


                    DPS *= (double)CNST.RADSINDEG;

                    TelCon.DecGuideAdder = 0.0;
                    TelCon.PulseGuidingLoopsDec = 0;
                    TelCon.IsDecPulseGuiding = (int)NumPulses;
                    // The correction in radians is rate times seconds. For example, 0.004 °/s ≈
                    // 6.98e-5 rad/s for 500 ms gives ≈ 3.49e-5 rad, about 7.2 arcseconds.
                    double DnC = DPS * (duration * 0.001);
                    // Reverse pulses add the correction to altitude rather than declination. The
                    // goal is converted to alt-az, shifted, converted back with the current pier
                    // side, and both goal coordinates are replaced.
                    if (doReverse)
                    {
                        Coordinates altazp = new Coordinates();
                        Coordinates altaz = new Coordinates();
                        double hr = TelCon.RealRADecGoal.HrAz;
                        double decalt = TelCon.RealRADecGoal.DecAlt;
                        TelCon.HrDec2AltAz(hr, decalt, altazp, true);
                        altazp.DecAlt += DnC;
                        TelCon.AltAz2HrDec(altazp.HrAz, altazp.DecAlt, TelCon.AltOpposite, altaz);
                        TelCon.RealRADecGoal.HrAz = altaz.HrAz;  // Change Radec instead...
                        TelCon.RealRADecGoal.DecAlt = altaz.DecAlt;


                        TelCon.PulseGuidingLoopsDec = 0;
                        TelCon.IsDecPulseGuiding = (int)NumPulses;
                        TelCon.APECAl.GuidePulsesThisCycle++;
                    }
                    else
                    {
                        // Normal pulses add the correction straight to the goal's declination and
                        // count the pulse for the secondary APEC cycle.
                        TelCon.PulseGuidingLoopsDec = 0;
                        TelCon.IsDecPulseGuiding = (int)NumPulses;
                        TelCon.RealRADecGoal.DecAlt += DnC;  // Change Radec instead...
                        TelCon.APECAl.GuidePulsesThisCycle++;
                    }
                }
            }
            else if ((direction == 2) || (direction == 3))	// 2 is east, 3 is west
            {
                if (duration <= 2)
                {
                    TelCon.DecGuideAdder = 0.0;
                    TelCon.IsDecPulseGuiding = 0;
                }
                else
                {
                    if (TicDiff < 10)
                        TicDiff = 10; // don't allow less than 10 ms

                    double NumPulses = Math.Round(duration / TicDiff);
                    if (NumPulses == 0)
                        NumPulses = 1;

                    // East/West uses the primary guide rate, with West (3) negative. The
                    // correction size follows the same rate × seconds rule as North/South.
                    double DPS = MyUtil.MotorSpeed2DegsPerSec((double)TelCon.AzGuideRate, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);
                    if (DPS < 0)
                        DPS = 0 - DPS;

                    if (direction == 3)
                        DPS = 0.0 - DPS;

                    DPS *= (double)CNST.RADSINDEG;

                    double DnC = DPS * (duration * 0.001);
                    // Reverse E/W pulses subtract the correction from the azimuth of the goal's
                    // alt-az form and wrap it into 0..2π before converting back. For example, an
                    // azimuth of 0.00002 minus 0.00003 gives -0.00001, which becomes about
                    // 6.28317.
                    if (doReverse)
                    {
                        Coordinates altazp = new Coordinates();
                        Coordinates altaz = new Coordinates();
                        double hr = TelCon.RealRADecGoal.HrAz;
                        double decalt = TelCon.RealRADecGoal.DecAlt;
                        TelCon.HrDec2AltAz(hr, decalt, altazp, true);
                        altazp.HrAz -= DnC;
                        if (altazp.HrAz >= CNST.TWOPI) altazp.HrAz -= CNST.TWOPI;
                        if (altazp.HrAz <= 0.0) altazp.HrAz += CNST.TWOPI;
                        TelCon.AltAz2HrDec(altazp.HrAz, altazp.DecAlt, TelCon.AltOpposite, altaz);
                        TelCon.RealRADecGoal.HrAz = altaz.HrAz;
                        TelCon.RealRADecGoal.DecAlt = altaz.DecAlt;

                        TelCon.PulseGuidingLoopsRA = 0;
                        TelCon.IsRAPulseGuiding = (int)NumPulses;
                        TelCon.APECAz.GuidePulsesThisCycle++;
                    }
                    else if ((TelCon.APECAz.APECStatus & 2) > 0)
                    {
                        // When bit 2 of the primary APEC status is set, the azimuth change this RA
                        // shift produces is measured and fed to APECAz.NewDataPoint before the
                        // goal moves. A difference beyond three quarters of a turn is treated as a
                        // wrap. For example, 6.20 rad now and 0.05 rad after gives 6.15, which
                        // becomes 2π - 6.15 ≈ 0.133.
                        Coordinates altazNow = new Coordinates();
                        Coordinates altazAfter = new Coordinates();
                        double hr = TelCon.RealRADecGoal.HrAz;
                        double decalt = TelCon.RealRADecGoal.DecAlt;
                        TelCon.HrDec2AltAz(hr, decalt, altazNow, true);
                        TelCon.HrDec2AltAz(hr + DnC, decalt, altazAfter, true);
                        double azChange = altazNow.HrAz - altazAfter.HrAz;
                        if (Math.Abs(azChange) > 4.712388980385) // wrapped past three quarters of a turn
                        {
                            if (azChange < 0.0)
                                azChange += CNST.TWOPI;
                            else
                                azChange = CNST.TWOPI - azChange;
                        }
                        TelCon.APECAz.NewDataPoint(azChange);
                        TelCon.PulseGuidingLoopsRA = 0;
                        TelCon.IsRAPulseGuiding = (int)NumPulses;
                        TelCon.RealRADecGoal.HrAz += DnC;
                        TelCon.APECAz.GuidePulsesThisCycle++;
                    }
                    else
                    {
                        // Plain E/W pulses add the correction to RealRADecGoal.HrAz and count the
                        // pulse for the primary APEC cycle.
                        TelCon.PulseGuidingLoopsRA = 0;
                        TelCon.IsRAPulseGuiding = (int)NumPulses;
                        TelCon.RealRADecGoal.HrAz += DnC;
                        TelCon.APECAz.GuidePulsesThisCycle++;
                    }
                }
            }
        }


        /// <summary>
        /// Both timer handlers only switch their timer off.
        /// </summary>
        private void OnTimedPulseGuideNS(Object source, ElapsedEventArgs e)
        {
            NSTimer.Enabled = false;
        }
        private void OnTimedPulseGuideEW(Object source, ElapsedEventArgs e)
        {
            EWTimer.Enabled = false;
        }

        #region DestinationSideOfPier
        #endregion
        public int DestinationSideOfPier(double RA, double DE)
        {

            // Takes RA in hours, converts it to radians and returns 1 when
            // WillPierBeWestLookingEast is true for it, otherwise 0. Throws when not connected.
            LogFunctionCall("DestinationSideOfPier");

            //            pierEast   0    the rotation west limit is reached. ...
            //           pierWest   1    the rotation east limit is reached. ...

            if (!bConnected)
            {
                throw new MyException("Can't Get Side Of Pier when not Connected!", 2147746848u);

            }
            bool doWestlookingEast = TelCon.WillPierBeWestLookingEast((RA * CNST.RADSINHRS), false);
            if (doWestlookingEast) return 1;
            else return 0;
        }

        #region SyncToTarget
        #endregion

        /* Sync to the given local Topocentric Coordinates. */
        public int SyncToTarget()
        {
            // Syncs on the stored target (dTargetRightAscension in hours, dTargetDeclination in
            // degrees) by opening the init form with type 0. It returns 0 whether or not the init
            // form existed to receive the call.
            if (!bConnected)
            { Busy = false;
                throw new MyException("Can't SyncToTarget when not Connected!", 2147746825u);
            }

            if (TelCon.Parked)
            {
                throw new MyException("Can't SyncToTarget when Parked!", 2147746825u);
            }

            if (TelCon == null || TelCon.ShutDown)
            {
                throw new MyException("CymeRa is Shutting Down!", 2147746825u);

            }

            LogFunctionCall("SyncToTarget: RA=" + TelCon.dTargetRightAscension.ToString() + " Dec=" + TelCon.dTargetDeclination.ToString());

     
            // The target is converted to radians. When their option bits are set, nutation and
            // then aberration are applied for TelControl.CenturiesSince before the init.
            TelControlns.Coordinates hereRaDec = new Coordinates();

            hereRaDec.HrAz = TelCon.dTargetRightAscension * CNST.RADSINHRS;
            hereRaDec.DecAlt = TelCon.dTargetDeclination * CNST.RADSINDEG;

            if ((cfg.OptionBits & (int)cfgOptionBits.USENUTATION) != 0)
                // Calculate the Longitude of the Ascending Node of the Moon
                MyUtil.Nutate(hereRaDec, TelControl.CenturiesSince);

            if ((cfg.OptionBits & (int)cfgOptionBits.USEABERRATION) != 0)
                // Calculate the Aberration of Light due to Earth's Orbital Motion
                MyUtil.Aberrate(hereRaDec, TelControl.CenturiesSince);

            if (STW != null && STW.InFm != null)
            {
                STW.InFm.DoInit(hereRaDec.HrAz, hereRaDec.DecAlt, 0, TelCon, cfg);
            }
            return 0;

        }

        #region SyncToCoordinates

        ////////////////////////////////////////////////////////////////////////////////
        // params: 1. RightAscension: the RA part of a Equatorial pair
        //2. Declination: the DEC part of a Equatorial pair
        #endregion

        /* Sync to the given local Topocentric Coordinates. */
        public int SyncToCoordinates(double RightAscension, double Declination, int TypeOfInit)
        {
            // A remoting call arrives off the window thread; the init form must be shown on it, and the
            // caller gets what the call throws (Mono's Invoke wraps it).
            if (STW != null && STW.InvokeRequired) try { return (int)STW.Invoke((Func<int>)(() => SyncToCoordinates(RightAscension, Declination, TypeOfInit))); } catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
            // There are three init paths. BASE applies an offset init, STANDARD adds a calibration
            // point with index -1, and any other type opens the init form with that type. All
            // three start from the same radians after optional nutation and aberration.
            if (!bConnected)
            {
                throw new MyException("Can't Sync scope when not Connected!", 2147746825u);
            }

            if (TelCon.Parked)
            {
                throw new MyException("Can't SyncToCoordinates scope when Parked!", 2147746825u);
            }

            if (TelCon == null || TelCon.ShutDown)
            {
                throw new MyException("CymeRa is Shutting Down!", 2147746825u);

            }
            if (!bConnected)
                return 0;


            LogFunctionCall("SyncToCoordinates: RA=" + RightAscension.ToString() + " Dec=" + Declination.ToString() + " TypeInit=" + TypeOfInit.ToString());

            TelControlns.Coordinates hereRaDec = new Coordinates();
            hereRaDec.HrAz = RightAscension * CNST.RADSINHRS;
            hereRaDec.DecAlt = Declination * CNST.RADSINDEG;

            if ((cfg.OptionBits & (int)cfgOptionBits.USENUTATION) != 0)
                // Calculate the Longitude of the Ascending Node of the Moon
                MyUtil.Nutate(hereRaDec, TelControl.CenturiesSince);

            if ((cfg.OptionBits & (int)cfgOptionBits.USEABERRATION) != 0)
                // Calculate the Aberration of Light due to Earth's Orbital Motion
                MyUtil.Aberrate(hereRaDec, TelControl.CenturiesSince);

            if (TypeOfInit == (int)TelControl.INITTYPE.BASE)
            {
                StarReading initReading = new StarReading();
                initReading.Ra = hereRaDec.HrAz;
                initReading.Hr = TelCon.GetHourAngleScpTm(hereRaDec.HrAz, TelCon.ScopeTime);
                initReading.Dec = hereRaDec.DecAlt;
                // The pier side for this init is predicted for the star's own RA.
                TelCon.OffsetInit(initReading, TelCon.WillPierBeWestLookingEast(initReading.Ra, true), true,false);
                Busy = false;
                return 0;
            }
            else if (TypeOfInit == (int)TelControl.INITTYPE.STANDARD)
            {
                StarReading initStar = new StarReading();

                // InitLookingEast is taken from the current goal's RA, while the point itself is
                // added with the pier side predicted for the star's RA.
                TelCon.InitLookingEast = TelCon.WillPierBeWestLookingEast(TelCon.RealRADecGoal.HrAz, true);
                initStar.Ra = hereRaDec.HrAz;

                initStar.Hr = TelCon.GetHourAngleScpTm(hereRaDec.HrAz, TelCon.ScopeTime);
                initStar.Dec = hereRaDec.DecAlt;

                TelCon.AddInitPoint(initStar, -1, TelCon.WillPierBeWestLookingEast(initStar.Ra, true));
                Busy = false;

                return 0;
            }
            else
            {
                if (STW != null && STW.InFm != null)
                {
                    STW.InFm.DoInit(hereRaDec.HrAz, hereRaDec.DecAlt, TypeOfInit, TelCon, cfg);
                }
                return 0;
            }
        }

        #region SyncToAltAz
        ////////////////////////////////////////////////////////////////////////////////
        //	params: 1. Azimuth: Azimuth part of horizontal (Alt - Az) coordinate pair.
        //                      2. Alititude: the Altitude part of a horizontal (Alt - Az) coordinate pair.
        #endregion


        public void SyncToAltAz(double Az, double Al)
        {
            if (STW != null && STW.InvokeRequired) try { STW.Invoke((Action)(() => SyncToAltAz(Az, Al))); return; } catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }

            LogFunctionCall("SyncToAltAz");
            // Only altitudes of 0 or more are accepted; lower values throw after the connection,
            // park and shutdown checks.
            if (!bConnected)
            {
                Busy = false;
                throw new MyException("Can't Sync scope when not Connected!", 2147746825u);
            }

            if (TelCon.Parked)
            {
                Busy = false;
                throw new MyException("Can't SyncToAltAz when Parked!", 2147746840u);
            }

            if (TelCon == null || TelCon.ShutDown)
            {
                throw new MyException("CymeRa is Shutting Down!", 2147746825u);

            }

            if (Al >= 0)
            {
                Coordinates altaz = new Coordinates();

                altaz.DecAlt = Al * CNST.RADSINDEG;
                altaz.HrAz = Az * CNST.RADSINDEG;
                // Altaz2Radec converts in place. The sidereal time for the site longitude is then
                // added, and values above 2π are reduced (7.0 becomes about 0.717) before the init
                // form receives the pair.
                TelCon.Altaz2Radec(altaz.DecAlt, altaz.HrAz, cfg.SiteLatitude * CNST.RADSINDEG, altaz);

                altaz.HrAz += TelCon.SiderealTime(cfg.SiteLongitude * CNST.RADSINDEG, 0);
                while (altaz.HrAz > CNST.TWOPI) altaz.HrAz -= CNST.TWOPI;

                if (STW != null && STW.InFm != null)
                {
                    STW.InFm.DoInit(altaz.HrAz, altaz.DecAlt, 0, TelCon, cfg);
                }
            }
            else
                throw new MyException("InvalidOperation Sync to Altutide below Altitude limit!", 2147746832u);

        }
        #region SlewToAltAz

        ////////////////////////////////////////////////////////////////////////////////
        //	params: 1. Azimuth:   The azimuth element of a horizontal coordinate pair.
        //2. Altitude:  The altitude element of a horizontal coordinate pair.
        #endregion

        public void SlewToAltAz(double Az, double Al)
        {
            // Synchronous slew to Az/Al given in degrees. The target is tested with cfg.IsBelow
            // and turned into equatorial coordinates the same way as SyncToAltAz. The slew is
            // started with TelCon.Slew, and then a modal SlewingForm blocks this call until it
            // closes.
            LogFunctionCall("SlewToAltAz");
            if (!bConnected)
            {
                Busy = false;
                throw new MyException("Can't move scope when not Connected!", 2147746823u);
            }

            if (TelCon.Parked)
            {
                throw new MyException("Can't SlewToAltAz scope when Parked!", 2147746823u);
            }

            if (cfg.IsBelow(Al * CNST.RADSINDEG, Az * CNST.RADSINDEG) == false)
            {

                Coordinates altaz = new Coordinates();

                Al *= CNST.RADSINDEG;
                Az *= CNST.RADSINDEG;


                TelCon.Altaz2Radec(Al, Az, cfg.SiteLatitude * CNST.RADSINDEG, altaz);

                altaz.HrAz += TelCon.SiderealTime(cfg.SiteLongitude * CNST.RADSINDEG, 0);


                while (altaz.HrAz > CNST.TWOPI) altaz.HrAz -= CNST.TWOPI;

                // Rate tracking and satellite tracking are switched off before the slew is
                // started.
                TelCon.TrackingByRate = false;
                TelCon.TrackingSat = false;

                int retVal = TelCon.Slew(altaz.HrAz, altaz.DecAlt);

                // Slew reports refusal through return codes. The meridian-flip and blinky-mode
                // codes become exceptions here; any other value lets the call go on as a started
                // slew.
                if (retVal == (int)TelControl.USSSLEWError.REQUIRES_MERIDIAN_FLIP)
                {
                    throw new MyException("InvalidOperation Slew Requires Meridian Flip!");
                }
                if (retVal == (int)TelControl.USSSLEWError.MOTORS_ARE_IN_BLINKY_MODE)
                {
                    throw new MyException("Motors in Blinky Mode!");
                }
                // Resetting NotSlewing and setting SlewingNow makes the Slewing property report
                // true until these flags are changed again.
                TelCon.NotSlewing = 0.0;
                TelCon.SlewingNow = true;

                SlewingForm slewFormN = new SlewingForm(TelCon, cfg.AlignmentMode == (int)TelControl.AXISMODE.GEM, TelCon.AllRed);
                slewFormN.ShowDialog();

                Busy = false;
            }
            else
            {

                Busy = false;
                throw new MyException("InvalidOperation Slew to Altitude below Altitude limit!", 2147746824u);
            }

        }

        #region SlewToAltAzAsync
        ////////////////////////////////////////////////////////////////////////////////
        //	params: 1. Azimuth:   the Azimuth part of a horizontal coordinate pair
        //                      2. Altitude:  the Altitude part of a horizontal coordinate pair
        #endregion
        public void SlewToAltAzAsync(double Az, double Al)
        {

            // Same as SlewToAltAz without the modal form: it returns as soon as Slew has accepted
            // the target. Here the park check comes before the connection check, and the slewing
            // flags are raised before Slew is called.
            LogFunctionCall("SlewToAltAzAsync");
            if (TelCon.Parked)
            {
                throw new MyException("Can't SlewToAltAzAsync scope when Parked!", 2147746823u);
            }

            if (!bConnected)
            {
                throw new MyException("Can't move scope when not Connected!", 2147746823u);
            }


            if (cfg.IsBelow(Al * CNST.RADSINDEG, Az * CNST.RADSINDEG) == false)
            {

                Coordinates altaz = new Coordinates();
                Al *= CNST.RADSINDEG;
                Az *= CNST.RADSINDEG;

                TelCon.TrackingSat = false;
                TelCon.TrackingByRate = false;

                TelCon.Altaz2Radec(Al, Az, cfg.SiteLatitude * CNST.RADSINDEG, altaz);

                altaz.HrAz += TelCon.SiderealTime(cfg.SiteLongitude * CNST.RADSINDEG, 0);

                while (altaz.HrAz > CNST.TWOPI) altaz.HrAz -= CNST.TWOPI;
                TelCon.NotSlewing = 0.0;
                TelCon.SlewingNow = true;


                int retVal = TelCon.Slew(altaz.HrAz, altaz.DecAlt);

                if (retVal == (int)TelControl.USSSLEWError.REQUIRES_MERIDIAN_FLIP)
                {
                    throw new MyException("InvalidOperation Slew Requires Meridian Flip!", 2147746849u);

                }
                if (retVal == (int)TelControl.USSSLEWError.MOTORS_ARE_IN_BLINKY_MODE)

                {
                    throw new MyException("Motor(s) in Blinky Mode!", 2147770145u);
                }

            }
            else
            {
                throw new MyException("InvalidOperation Slew to Altitude below Altitude limit!", 2147746824u);
            }

        }

        // True if a position with the given altitude & azimuth is below the telescope's horizon.
        // Use this method to determine if a screen location is below the horizon.
        internal Boolean TelIsBelow(double Al, double Az)
        {
            Al += 0.2 * CNST.RADSINDEG; // ADD 0.2 Degrees so you're not close to Horizon
            // The test altitude has already been raised by 0.2°, so a point up to 0.2° under the
            // limit counts as above it: with a 10° limit, 9.9° is tested as 10.1°. USELOCALHORIZON
            // selects the horizon file's limit at this azimuth; otherwise the fixed
            // AltitudeLowLimit in degrees is used.
            double isBelow = cfg.HorFile.GetCurrentAlLimit(Az);
            if (isBelow > CNST.ONEPOINTFIVEF) isBelow = 0; // mountain peaked out or returned a very small number (so big angle)
            if ((cfg.Option2Bits & (int)cfgOption2Bits.USELOCALHORIZON) != 0)
                return (Al < isBelow);
            else
                return Al < cfg.AltitudeLowLimit * CNST.RADSINDEG;
        }


        ////////////////////////////////////////////////////////////////////////////////
        public int SlewToTargetAsync()
        {

            // Starts a slew to the stored target without waiting. The horizon test uses the target
            // after nutation and aberration, converted to alt-az with the hour angle at the
            // scope's time. A target below the limit throws, and when not connected the call
            // returns 0 without acting.
            LogFunctionCall("SlewToTargetAsync: RA=" + TelCon.dTargetRightAscension.ToString() + " Dec=" + TelCon.dTargetDeclination.ToString());

            if (TelCon.Parked)
            {
                throw new MyException("Can't SlewToTargetAsync scope when Parked!", 2147746823u);
            }

            if (!bConnected)
                return 0;


            Coordinates hereRaDec = new Coordinates();
            hereRaDec.HrAz = TelCon.dTargetRightAscension * CNST.RADSINHRS;
            hereRaDec.DecAlt = TelCon.dTargetDeclination * CNST.RADSINDEG;


            if ((cfg.OptionBits & (int)cfgOptionBits.USENUTATION) != 0)
                MyUtil.Nutate(hereRaDec, TelControl.CenturiesSince);

            if ((cfg.OptionBits & (int)cfgOptionBits.USEABERRATION) != 0)
                MyUtil.Aberrate(hereRaDec, TelControl.CenturiesSince);

            Coordinates LocationOfTgt = new Coordinates();

            TelCon.RaDec2AltAz(TelCon.GetHourAngleScpTm(hereRaDec.HrAz, TelCon.ScopeTime), hereRaDec.DecAlt, cfg.SiteLatitude * CNST.RADSINDEG, LocationOfTgt);

            if (cfg.IsBelow(LocationOfTgt.DecAlt, LocationOfTgt.HrAz))
            {
                throw new MyException("SlewToTargetAsync is below Horizon Limit, sorry, noCanDo");
            }

            TelCon.TrackingSat = false;
            TelCon.TrackingByRate = false;

            TelCon.NotSlewing = 0.0;
            TelCon.SlewingNow = true;

            int retVal = TelCon.Slew(hereRaDec.HrAz, hereRaDec.DecAlt);

            if (retVal == (int)TelControl.USSSLEWError.REQUIRES_MERIDIAN_FLIP)
            {
                throw new MyException("Slew Requires Meridian Flip!", 2147746849u);

            }
            if (retVal == (int)TelControl.USSSLEWError.MOTORS_ARE_IN_BLINKY_MODE)

            {
                throw new MyException("Motor(s) in Blinky Mode!", 2147770145u);
            }
            LogFunctionCall("STTA For Lee Brown....  We just sent the slew co-ordinates to the Telescope Control Engine...");
            return 0;
        }
        //
        // Summary:
        //     Slews the scope to the most recently SET target location.
        #region SlewToTarget
        #endregion

        public int SlewToTarget()
        {
            // Blocking form of SlewToTargetAsync. After Slew succeeds, the slewing flags are set
            // and a modal SlewingForm holds the call until it closes. The park check runs before
            // logging and before the connection check.
            if (TelCon.Parked)
            {
                Busy = false;
                throw new MyException("Can't SlewToTarget when Parked!");
            }

            LogFunctionCall("SlewToTarget: RA=" + TelCon.dTargetRightAscension.ToString() + " Dec=" + TelCon.dTargetDeclination.ToString());

            if (!bConnected) 
                return 0;



            Coordinates hereRaDec = new Coordinates();
            hereRaDec.HrAz = TelCon.dTargetRightAscension * CNST.RADSINHRS;
            hereRaDec.DecAlt = TelCon.dTargetDeclination * CNST.RADSINDEG;



            if ((cfg.OptionBits & (int)cfgOptionBits.USENUTATION) != 0) MyUtil.Nutate(hereRaDec, TelControl.CenturiesSince);

            if ((cfg.OptionBits & (int)cfgOptionBits.USEABERRATION) != 0) MyUtil.Aberrate(hereRaDec, TelControl.CenturiesSince);

            Coordinates LocationOfTgt = new Coordinates();

            TelCon.RaDec2AltAz(TelCon.GetHourAngleScpTm(hereRaDec.HrAz, TelCon.ScopeTime), hereRaDec.DecAlt, cfg.SiteLatitude * CNST.RADSINDEG, LocationOfTgt);

            if (cfg.IsBelow(LocationOfTgt.DecAlt, LocationOfTgt.HrAz))
            {
                throw new MyException("SlewToTarget is below Horizon Limit, sorry, noCanDo");
            }

            TelCon.TrackingSat = false;
            TelCon.TrackingByRate = false;


            int retVal = TelCon.Slew(hereRaDec.HrAz, hereRaDec.DecAlt);

            if (retVal == (int)TelControl.USSSLEWError.REQUIRES_MERIDIAN_FLIP)
            {

                throw new MyException("InvalidOperation Slew Requires Meridian Flip!");

            }
            if (retVal == (int)TelControl.USSSLEWError.MOTORS_ARE_IN_BLINKY_MODE)

            {

                throw new MyException("Motor(s) in Blinky Mode!");
            }
            LogFunctionCall("STT For Lee Brown....  We just sent the slew co-ordinates to the Telescope Control Engine...");

            TelCon.NotSlewing = 0.0;
            TelCon.SlewingNow = true;
            SlewingForm slewForm = new SlewingForm(TelCon, cfg.AlignmentMode == (int)TelControl.AXISMODE.GEM, TelCon.AllRed);
            slewForm.ShowDialog();

            Busy = false;

            return 0;
        }
        internal bool DestinationOffset(double RAOffset, double DecOffset)
        {
            // While satellite tracking is active, the offsets (RA in hours, Dec in degrees) are
            // stored in radians; otherwise both are reset to zero. Always returns true.
            if (TelCon.TrackingSat ==true)
            {
                TelCon.DestinationOffsetRtAsc = RAOffset * CNST.RADSINHRS;
                TelCon.DestinationOffsetDec = DecOffset * CNST.RADSINDEG;


            }
            else
            {
                TelCon.DestinationOffsetRtAsc = 0.0;
                TelCon.DestinationOffsetDec = 0.0;
            }


            return true;
        }


        #region SlewToCoordinatesAsync
        ////////////////////////////////////////////////////////////////////////////////
        // params: 1.RightAscension: the RA coordinate of a equatorial pair
        //                      2.Declination: the DEC part of a equatorial coordinate pair
        #endregion


        public int SlewToCoordinatesAsync(double RightAscension, double Declination)
        {

            // Stores RA (hours) and Dec (degrees) as the current target and tests the raw position
            // against the horizon, before nutation and aberration. It then starts the slew without
            // waiting. A position below the limit throws.
            LogFunctionCall("SlewToCoordinatesAsync: RA=" + RightAscension.ToString() + " Dec=" + Declination.ToString());
            if (!bConnected)
                return 0;


            if (TelCon.Parked)
            {
                throw new MyException("Can't SlewToCoordinatesAsync scope when Parked!", 2147746823u);
            }


            TelCon.dTargetRightAscension = RightAscension;
            TelCon.dTargetDeclination = Declination;


            Coordinates altaz = new Coordinates();
            TelCon.RaDec2AltAz(TelCon.GetHourAngleScpTm(RightAscension * CNST.RADSINHRS, TelCon.ScopeTime), Declination * CNST.RADSINDEG, cfg.SiteLatitude * CNST.RADSINDEG, altaz);


            if (!cfg.IsBelow(altaz.DecAlt, altaz.HrAz))
            {
                Coordinates hereRaDec = new Coordinates();
                hereRaDec.HrAz = RightAscension * CNST.RADSINHRS;
                hereRaDec.DecAlt = Declination * CNST.RADSINDEG;
                if ((cfg.OptionBits & (int)cfgOptionBits.USENUTATION) != 0)
                    // Calculate the Longitude of the Ascending Node of the Moon
                    MyUtil.Nutate(hereRaDec, TelControl.CenturiesSince);

                if ((cfg.OptionBits & (int)cfgOptionBits.USEABERRATION) != 0)
                    // Calculate the Aberration of Light due to Earth's Orbital Motion
                    MyUtil.Aberrate(hereRaDec, TelControl.CenturiesSince);

                TelCon.TrackingByRate = false;
                TelCon.TrackingSat = false;

                TelCon.NotSlewing = 0.0;
                TelCon.SlewingNow = true;

                int retVal = TelCon.Slew(hereRaDec.HrAz, hereRaDec.DecAlt);

                if (retVal == (int)TelControl.USSSLEWError.REQUIRES_MERIDIAN_FLIP)
                {

                    throw new MyException("InvalidOperation Slew Requires Meridian Flip!", 2147746849u);

                }
                if (retVal == (int)TelControl.USSSLEWError.MOTORS_ARE_IN_BLINKY_MODE)

                {
                    throw new MyException("Motor(s) in Blinky Mode!", 2147770145u);
                }
                LogFunctionCall("STCA For Lee Brown....  We just sent the slew co-ordinates to the Telescope Control Engine...");
            }



            else
            {
                throw new MyException("InvalidOperation Can't SlewToCoordinatesASync below Altitude Low Limit!", 2147746839u);
            }

            return 0;
        }


        #region SlewToCoordinates

        ////////////////////////////////////////////////////////////////////////////////
        //params: 1. RightAscension: the RA component of a (Equatorial) RA-DEC coordinate pair
        //        2. Declination: the DEC component of a (Equatorial) RA-DEC coordinate pair
        #endregion
        public int SlewToCoordinates(double RightAscension, double Declination)
        {

            // Blocking slew with the same checks as the async form. Here Slew is called before the
            // tracking and slewing flags change, and a modal SlewingForm waits for completion. If
            // AzMotorMan or AlMotorMan is set once the form closes, the call throws the
            // blinky-mode error.
            if (!bConnected)
                return 0;

            LogFunctionCall("SlewToCoordinates: RA = " + RightAscension.ToString() + " DE=" + Declination.ToString());




            if (TelCon.Parked)
            {
                throw new MyException("Can't SlewToCoordinates when Parked!", 2147746823u);
            }

            TelCon.dTargetRightAscension = RightAscension;
            TelCon.dTargetDeclination = Declination;


            Coordinates altaz = new Coordinates();
            TelCon.RaDec2AltAz(TelCon.GetHourAngleScpTm(RightAscension * CNST.RADSINHRS, TelCon.ScopeTime), Declination * CNST.RADSINDEG, cfg.SiteLatitude * CNST.RADSINDEG, altaz);


            if (!cfg.IsBelow(altaz.DecAlt, altaz.HrAz))
            {
                Coordinates hereRaDec = new Coordinates();
                hereRaDec.HrAz = RightAscension * CNST.RADSINHRS;
                hereRaDec.DecAlt = Declination * CNST.RADSINDEG;
                if ((cfg.OptionBits & (int)cfgOptionBits.USENUTATION) != 0)
                    // Calculate the Longitude of the Ascending Node of the Moon
                    MyUtil.Nutate(hereRaDec, TelControl.CenturiesSince);

                if ((cfg.OptionBits & (int)cfgOptionBits.USEABERRATION) != 0)
                    // Calculate the Aberration of Light due to Earth's Orbital Motion
                    MyUtil.Aberrate(hereRaDec, TelControl.CenturiesSince);

                int retVal = TelCon.Slew(hereRaDec.HrAz, hereRaDec.DecAlt);

                if (retVal == (int)TelControl.USSSLEWError.REQUIRES_MERIDIAN_FLIP)
                {

                    throw new MyException("InvalidOperation Slew Requires Meridian Flip!", 2147746849u);

                }
                if (retVal == (int)TelControl.USSSLEWError.MOTORS_ARE_IN_BLINKY_MODE)

                {
                    throw new MyException("Motor(s) in Blinky Mode!", 2147770145u);
                }



                TelCon.TrackingSat = false;
                TelCon.TrackingByRate = false;



                TelCon.NotSlewing = 0.0;
                TelCon.SlewingNow = true;

                LogFunctionCall("STC For Lee Brown....  We just sent the slew co-ordinates to the Telescope Control Engine...");
                SlewingForm slewForm = new SlewingForm(TelCon, cfg.AlignmentMode == (int)TelControl.AXISMODE.GEM, TelCon.AllRed);

                slewForm.ShowDialog();
                if ((TelCon.AzMotorMan) || (TelCon.AlMotorMan))
                {
                    Busy = false;
                    throw new MyException("Motor(s) in Blinky Mode!", 2147770145u);
                }

                Busy = false;
            }
            else
            {
                Busy = false;
                throw new MyException("InvalidOperation Can't SlewToCoordinates below Altitude Low Limit!", 2147746839u);
            }

            return 0;
        }


        #region SlewSettleTime
        //

        // Summary:
        //     Returns the Slew Settling Time.
        #endregion
        public short SlewSettleTime
        {
            get
            {
                LogFunctionCall("SlewSettleTime.Get");
                return (short)cfg.SlewSettlingTime;


            }
            set
            {
                LogFunctionCall("SlewSettleTime.Set");
                // Accepts 0 to 300 inclusive and writes the configuration file on every successful
                // set.
                if ((value < 0) || (value > 300))
                    throw new MyException("InvalidValue Can't Set SlewSettleTime to " + value.ToString() + "!!", 2147746839u);
                cfg.SlewSettlingTime = value;
                cfg.WriteConfig();
               
            }
        }
        #region AbortSlew
        #endregion


        public int AbortSlew()
        {

            LogFunctionCall("AbortSlew");

            // Rate tracking, the side-of-limit slew and satellite tracking are cancelled before
            // the park check, so a parked scope still has those flags changed before the
            // exception. The setpoint is then reset through RADecSetpoint2Here with CANCEL_TRACK.
            TelCon.TrackingByRate = false;

            TelCon.SlewOtherSideOfLimit = TelControl.MotionDirection.NONE;
            if (TelCon.TrackingSat == true)
                TelCon.StopTrackingSat = true;

            if (TelCon.Parked)
            {
                throw new MyException("Can't AbortSlew scope when Parked!", 2147746823u);
            }

            TelCon.RADecSetpoint2Here((int)TelControl.TurnTracking.CANCEL_TRACK);
            return 0;
        }
        //
        // Summary:
        //     True if telescope is currently slewing; false if it is at rest.
        #region Slewing
        #endregion


        public Boolean Slewing
        {
            get
            {
                if (!bConnected)
                    return false;

                // True if SlewingNow or any of the three MovingAxis flags is set, or if a
                // slew-ended script is still running. Always false while not connected.
                Boolean lret = !((!TelCon.SlewingNow)
                  && (!TelCon.MovingAxisPrimary)
                  && (!TelCon.MovingAxisSecondary)
                  && (!TelCon.MovingAxisTertiary));

                if (TelCon.SlewEndedScriptRunning > 0)
                    lret = true;


                LogFunctionCall("Slewing.Get=" + lret.ToString());
                return lret;
            }
        }
        public double[] TrackingRates
        {
            get
            {
                // The order (0 sidereal, 1 lunar, 2 solar, 3 King) matches the 0 to 3 range that
                // the TrackingRate setter accepts.
                double[] trackRates = new double[4];
                trackRates[0] = (double)MyUtils.CNST.DriveRates.driveSidereal;
                trackRates[1] = (double)MyUtils.CNST.DriveRates.driveLunar;
                trackRates[2] = (double)MyUtils.CNST.DriveRates.driveSolar;
                trackRates[3] = (double)MyUtils.CNST.DriveRates.driveKing;
                return trackRates;
            }
        }
        public int TrackingRate
        {
            get
            {

                if (!bConnected)
                {
                    throw new MyException("Can't Get Tracking Rate when not Connected!", 2147746825u);
                }

                return TelCon.iTrackingRate;
            }
            set
            {
                if (!bConnected)
                    throw new MyException("Can't Set Tracking Rate when not Connected!", 2147746825u);

                // Only 0 to 3 are accepted; the value is stored unchanged in TelCon.iTrackingRate.
                if ((value < 0) || (value > 3))
                {
                    throw new MyException("InvalidValue Invalid TrackingRate!", 2147746822u);
                }


                TelCon.iTrackingRate = value;
            }
        }

        #region EquatorialSystem
        #endregion


        public int EquatorialSystem
        {
            get
            {

                return 1;
            }
        }
        //
        // Summary:
        //     Interface version number that this device supports.
        #region InterfaceVersion
        #endregion


        public int InterfaceVersion
        {
            get
            {

                return 2;
            }
        }

        #region CanSlewAltAz
        #endregion


        public Boolean CanSlewAltAz
        {
            get
            {

                return true;
            }
        }
        //
        // Summary:
        //     True if this telescope is capable of programmed asynchronous slewing to
        //     an Alt-Az coordinate.
        #region CanSlewAltAzAsync
        #endregion


        public Boolean CanSlewAltAzAsync
        {
            get
            {

                return true;
            }
        }
        #region CanSyncAltAz
        #endregion


        public Boolean CanSyncAltAz
        {
            get
            {

                return true;
            }
        }
        #region CanSetGuideRates
        #endregion

        public Boolean CanSetGuideRates
        {
            get
            {

                return true;
            }
        }

        #region CanSetGuideMode
        #endregion


        public Boolean CanSetGuideMode
        {
            get
            {

                return true;
            }
        }
        public Boolean CanSetPierSide
        {
            get
            {
                // True only when the alignment mode equals GEM.
                return ((cfg.AlignmentMode == (int)TelControl.AXISMODE.GEM));
            }
        }

        #region SetupDialog
        #endregion
        internal int SetupDialog()
        {
            LogFunctionCall("SetupDialog");
            try
            {
                // The configuration is re-read and the rate adders refreshed before the dialog
                // opens. A read failure clears Busy and throws. The dialog is modal, so this call
                // blocks until it closes.
                cfg.ReadConfig();
                TelCon.RARateAdder = cfg.RightAscensionRate * RADSINARCSEC;
                TelCon.DecRateAdder = cfg.DeclinationRate * RADSINARCSEC;
            }


            catch
            {
                Busy = false;
                throw new MyException("Problem Reading Configuration!", 2147746821u);
            }
            SetupDia aset = new SetupDia(cfg);
            aset.ShowDialog();

            // When cfg.Save is true after the dialog closes, it is cleared and the file is written
            // and read back. The rate adders, controller logging and CommPort logging switches are
            // then refreshed from the new values.
            if (cfg.Save)
            {
                cfg.Save = false;
                cfg.WriteConfig();
                if (TelCon != null)
                {
                    cfg.ReadConfig();
                    TelCon.RARateAdder = cfg.RightAscensionRate * RADSINARCSEC;
                    TelCon.DecRateAdder = cfg.DeclinationRate * RADSINARCSEC;
                    TelCon.Logging = ((cfg.OptionBits & (int)cfgOptionBits.USELOGGING) != 0);
                    ServoCommNS.CommPort.LogComms = ((cfg.Option2Bits & (int)cfgOption2Bits.DEBUGCOMMS) != 0);
                    ServoCommNS.CommPort.DebugMode = ((cfg.OptionBits & (int)cfgOptionBits.USELOGGING) != 0);
                }
            }

            Busy = false;
            return 0;

        }
        #region SetPark
        #endregion


        public int SetPark()
        {
            if (!bConnected)
                return 0;

            LogFunctionCall("SetPark");


            // With DONTALLOWSETPARK set, the call returns 0 without storing a park position. It
            // throws while tracking or while either axis is slewing.
            if ((cfg.Option3Bits & (int)cfgOption3Bits.DONTALLOWSETPARK) != 0)
            {
                return 0;
            }

            if ((TelCon.Tracking == true) || (TelCon.SlewingAl == true) || (TelCon.SlewingAz == true))
            {
                throw new MyException("Can't SetPark while tracking!", 2147746836u);
            }
            TelCon.SetPark((int)TelControl.SPECIAL.SIMPLE);

            return 0;
        }
        #region Park
        #endregion
        public int Park()
        {
            if (!bConnected)
                return 0;

            LogFunctionCall("Park");

            // GoToPark(0) returns false when no park position is set, and that becomes an
            // exception. This call does not wait for the move to finish.
            if (TelCon.GoToPark(0) == false)
            {
                throw new MyException("Can't Goto Park without Setting a Park Location!", 2147746836u);
            }


            return 0;
        }
        #region UnPark
        #endregion
        public int Unpark()
        {
            LogFunctionCall("Unpark");

            // Busy-waits until scGifb reaches 2 or 15 seconds pass (150,000,000 DateTime ticks of
            // 100 ns). Then, only if the scope is parked, it requests unparking through DoUnPark.
            // It runs even when not connected and returns 0 either way.
            DateTime utilStart;
            utilStart = default(System.DateTime);
            utilStart = DateTime.Now;
            if ((cfg.OptionBits & (int)cfgOptionBits.USELOGGING) != 0)
                MyUtils.MyUtil.AddDebugLine("AscomUnParkPre");
            while (TelCon.scGifb < 2)
            {
                if (DateTime.Now.Ticks - utilStart.Ticks > 150000000)
                {
                    break;
                }
            }
            if ((cfg.OptionBits & (int)cfgOptionBits.USELOGGING) != 0)
                MyUtils.MyUtil.AddDebugLine("AscomUnParkPost");

            if (TelCon.Parked == true)
                TelCon.DoUnPark = (int)CONST.UnParked.DOCODE;


            return 0;
        }

        #region AtPark
        #endregion


        public Boolean AtPark
        {
            get
            {
                // Reads TelCon.Parked directly, with no connection check.
                bool atPark = TelCon.Parked;
                LogFunctionCall("AtPark.Get=" + atPark.ToString());
                return atPark;
            }
        }
        #region AtHome
        #endregion


        public Boolean AtHome
        {
            get
            {
                if (!bConnected)
                    return false;

                LogFunctionCall("AtHome.Get");
                // Only with USEHOMEPOSITION: both axes must lie within RADHOMETOLERANCE of the
                // configured home angles, which are given in degrees and converted to radians. In
                // every other case, including when not connected, the result is false.
                if ((cfg.Option2Bits & (int)cfgOption2Bits.USEHOMEPOSITION) != 0)
                {
                    if (Math.Abs(MyUtil.Distance(cfg.PrimHomePosition * CNST.RADSINDEG, TelCon.CurrentAz)) < CNST.RADHOMETOLERANCE)
                        if (Math.Abs(MyUtil.Distance(cfg.SecHomePosition * CNST.RADSINDEG, TelCon.CurrentAl)) < CNST.RADHOMETOLERANCE)
                            return true;
                }
                return false;
            }
        }

        #region FindHome
        #endregion


        public int FindHome()
        {
            LogFunctionCall("FindHome");
            // Runs homing synchronously. It makes sure the home window exists, shows it, sets both
            // axes to STANDARD_HOMING and waits in 250 ms steps until both home states return to
            // 0. It then restores the window's earlier visibility. The homing wait has no overall
            // timeout.
            if (TelCon.Parked)
            {
                throw new MyException("Can't Find Home when scope Parked!", 2147746823u);
            }

            if ((cfg.Option2Bits & (int)cfgOption2Bits.USEHOMEPOSITION) != 0)
            {
                try
                {
                    bool origHomeWindowWasVisible = false;
                    if (STW.HomeWin != null)
                        origHomeWindowWasVisible = STW.HomeWin.Visible;

                    // Both TickCount readings are made non-negative, and the window-creation wait
                    // gives up after 9000 ms of difference between them.
                    long ltemp = System.Environment.TickCount; // okay for this short period
                    if (ltemp < 0)
                        ltemp = 0 - ltemp;
                    if (STW.HomeWin == null)
                    {
                        while (STW.HomeWin == null)
                        {
                            STW.SetHomeWindow = true;
                            long ltemp2 = System.Environment.TickCount; // okay for this short period
                            if (ltemp2 < 0)
                                ltemp2 = 0 - ltemp2;
                            if (ltemp2 - ltemp > 9000)
                            {
                                LogFunctionCall("FindHome Didn't Init");
                                throw new MyException("Homing Window didn't initialize, please try again!", 2147746823u);
                            }
                        }
                        TelCon.scsp.Sleep(250);
                    }
                    else
                    {
                    }
                    STW.HomeWin.Visible = true;
                    TelCon.PrimHomeState = (int)TelControl.HOME.STANDARD_HOMING;
                    TelCon.SecHomeState = (int)TelControl.HOME.STANDARD_HOMING;
                    do
                    {
                        TelCon.scsp.Sleep(250);
                    } while ((TelCon.PrimHomeState != 0) || (TelCon.SecHomeState != 0));
                    STW.HomeWin.Visible = origHomeWindowWasVisible;
                }
                catch (Exception ex)
                {
                    // Every exception raised inside the try, including the window timeout above,
                    // is rethrown as 'Unexpected Exception' carrying only the inner message.
                    throw new MyException("Unexpected Exception: " + ex.Message, 2147746825u);
                }
            }
            else
            {
                throw new MyException("NotImplemented We can't Find Home, because it's not enabled in the CymeRa.cfg file (under Ascom/Troubleshooting)", 2147746825u);
            }
            return 0;
        }

        #region UTCDate
        #endregion

        public System.DateTime UTCDate
        {
            get
            {

                LogFunctionCall("DateTime.Get");
                // Each read returns the current system UTC and stores it, replacing any value the
                // setter stored.
                myUTCDate = System.DateTime.UtcNow;

                return myUTCDate;
            }
            set
            {

                LogFunctionCall("DateTime.Set");

                myUTCDate = value;
            }
        }

        #region SideOfPier
        #endregion
        public int SideOfPier
        {

            get
            {
                // Maps AltOpposite to ALT_OPP_WEST and otherwise to ALT_OPP_EAST. The value is
                // computed and logged before the connection check throws.
                int retSide = -1;
                if (TelCon.AltOpposite)
                    retSide = (int)TelControl.AltOppositeSets.ALT_OPP_WEST;
                else
                    retSide = (int)TelControl.AltOppositeSets.ALT_OPP_EAST;

                LogFunctionCall("SideOfPier.Get=" + retSide.ToString());

                if (!bConnected)
                {
                    throw new MyException("Can't Get Side of pier when not Connected!");
                }
                return retSide;
            }

            set
            {
                // Non-GEM mounts only log the request.
                if (cfg.AlignmentMode != (int)TelControl.AXISMODE.GEM)
                {
                    LogFunctionCall("Not GEM! SideOfPier.Set=" + value.ToString());
                }
                else
                {


                    if (!bConnected)
                    {

                        LogFunctionCall("Not Connected! SideOfPier.Set=" + value.ToString());
                        throw new MyException("Can't Set Side of pier when not Connected!");
                    }
                    // The hour angle is folded to -π..π for the log lines only: 2π - CurHr, minus
                    // 2π when above π. For example, CurHr 1.0 gives 5.283 and then -1.0.
                    double HourAngleTemp = CNST.TWOPI - TelCon.CurHr;
                    if (HourAngleTemp > CNST.PI) HourAngleTemp -= CNST.TWOPI;


                    // Value 1 while AltOpposite, or 0 while not, is already the requested side and
                    // only logs. Every other combination requests a manual flip and marks the
                    // secondary as slewing, so Slewing reports true from then on.
                    if ((value == 1) && (TelCon.AltOpposite == true))
                    {
                        LogFunctionCall("Same Side! LookingEast! SideOfPier.Set=" + value.ToString() + " HrAng=" + HourAngleTemp.ToString());
                    }
                    else if ((value == 0) && (TelCon.AltOpposite == false))
                    {
                        LogFunctionCall("Same Side!  LookingWest! SideOfPier.Set=" + value.ToString() + " HrAng=" + HourAngleTemp.ToString());
                    }
                    else
                    {
                        TelCon.DoManualFlip = true;
                        TelCon.SlewingNow = TelCon.SlewingAl = true;
                        LogFunctionCall("Ok, Flipping... SideOfPier.Set=" + value.ToString() + " HrAngDegs=" + HourAngleTemp.ToString() + " AltOpp=" + TelCon.AltOpposite.ToString());
                    }

                }

            }

        }

        public Boolean GuideMode
        {
            get
            {
                LogFunctionCall("GuideMode.Get");
                if (!bConnected)
                {
                    throw new MyException("Can't Get Guide Mode when not Connected!", 2147746825u);
                }

                return TelCon.scGuide;

            }
            set
            {
                LogFunctionCall("GuideMode.Set");
                if (!bConnected)
                {
                    throw new MyException("Can't Set Guide Mode when not Connected!", 2147746825u);

                }
                // scSetGuide marks the new guide mode as pending after scGuide holds it.
                TelCon.scGuide = (bool)value;
                TelCon.scSetGuide = true;
            }
        }

        public Boolean DoesRefraction
        {
            get
            {
                LogFunctionCall("DoesRefraction.Get");
                if (!bConnected)
                {
                    throw new MyException("Can't Get Does Refraction when not Connected!", 2147746825u);
                }

                return TelCon.DoesRefraction;

            }
            set
            {
                if (!bConnected)
                {
                    throw new MyException("Can't Set Does Refraction when not Connected!", 2147746825u);

                }
                LogFunctionCall("DoesRefraction.Set");

                   TelCon.DoesRefraction = value;
            }

        }
        #region Tracking
        #endregion
        public Boolean Tracking
        {
            get
            {
                if (!bConnected)
                    return false;

                LogFunctionCall("Tracking.Get");

                // Blind tracking also counts as tracking.
                return (TelCon.Tracking || TelCon.BlindTracking);

            }
            set
            {

                if (!bConnected) return;

                LogFunctionCall("Tracking.Set=" + value.ToString());

                if (value == true)
                {
                    // Turning tracking on resets both azimuth limit timers before anything else.
                    if (TelCon != null) TelCon.InLimitAzTimerPlus = TelCon.InLimitAzTimerMinus = 0;
                    if((cfg.OptionBits & (int)cfgOptionBits.USELOGGING) != 0)
                        MyUtils.MyUtil.AddDebugLine("TrackingSet");
                    // generic ASCOM programs set this true immediately after the connect
                    if (TelCon.ScopeInitialized == false)
                    {
                        return;     // don't initialize the Tel control from ASCOM...  they always say SetTracking(true) after the connect and they don't know it changes the system!
                    }

                }
                if (TelCon.ScopeInitialized == true && value == true && cfg.AlignmentMode != (int)TelControl.AXISMODE.GEM && TelCon.AltOpposite == true)
                {///    This is liable to be bad

                }
                else if (TelCon.ScopeInitialized == false && value == true && (cfg.AlignmentMode == (int)TelControl.AXISMODE.ALTAZIMUTH || cfg.AlignmentMode == (int)TelControl.AXISMODE.FORK))
                {
                    int cnt = 0;
                    while (cnt < 6 && TelCon.scGifb <= 2 && TelCon.scFakeA == false)
                    {
                        TelCon.scsp.Sleep(150);
                        cnt++;
                    }

                    TelCon.ScopeInitialized = true;
                    TelCon.Parked = false;
                    TelCon.Tracking = true;
                }
                else if (TelCon.ScopeInitialized == false && value == true)
                {
                    int cnt = 0;
                    while (cnt < 6 && TelCon.scGifb <= 2 && TelCon.scFakeA == false)
                    {
                        TelCon.scsp.Sleep(150);
                        cnt++;
                    }
                    Coordinates inittra = new Coordinates();

                    TelCon.RaDec2AltAz(TelCon.CurHr, TelCon.CurDec, cfg.SiteLatitude * CNST.RADSINDEG, inittra);
                    if (TelCon.scScpMilliseconds < 10000 || TelCon.AlMotEncRaw == 0)
                    {
                        TelCon.BlindTracking = true;  // likely they aren't initialized, so you must go into blinky mode......
                        TelCon.Parked = false;
                    }
                    else
                    {
                        TelCon.ScopeInitialized = true;
                        TelCon.Tracking = value;
                        TelCon.Parked = false;
                    }



                }
                else
                {
                    // For an initialised scope, turning tracking on clears Parked. A switch from
                    // off to on also blocks the caller for cfg.TimeInterval milliseconds after the
                    // flag is set; turning it off returns at once.
                    if (value == true)
                        TelCon.Parked = false;
                    if (TelCon.Tracking == false && value == true)
                    {
                        TelCon.Tracking = value;
                        System.Threading.Thread.Sleep(cfg.TimeInterval);
                    }
                    else
                    {
                        TelCon.Tracking = value;
                    }

                }

            }
        }



        #region TargetRightAscension
        #endregion

        public double TargetRightAscension
        {
            get
            {

                LogFunctionCall("TargetRightAscension.Get");
                if (traSet == true)

                    return TelCon.dTargetRightAscension;
                else
                {
                    throw new MyException("ValueNotSet An application tried to read the TargetRightAscension before it was set!", 2147746825u);
                }
            }
            set
            {

                LogFunctionCall("TargetRightAscension.Set");

                // Inclusive range 0 to 24 hours. A valid value also sets traSet, so the getter
                // stops throwing.
                if ((value > 24.0) || (value < 0.0))
                {
                    throw new MyException("InvalidValue An application tried to set TargetRightAscension to an illegal value of " + value.ToString() + "!", 2147746825u);
                }

                TelCon.dTargetRightAscension = value;

                traSet = true;


            }
        }
        #region TargetDeclination
        #endregion


        public double TargetDeclination
        {

            get
            {

                LogFunctionCall("TargetDeclination.Get");
                if (tdeSet == true)
                    return TelCon.dTargetDeclination;
                else
                {
                    throw new MyException("ValueNotSet An application tried to read the Target Declination before it was set!", 2147746825u);
                }


            }

            set
            {

                LogFunctionCall("TargetDeclination.Set");

                // Inclusive range -90 to 90 degrees. A valid value sets tdeSet before the target
                // is stored.
                if ((value > 90.0) || (value < -90.0))
                {
                    throw new MyException("InvalidValue An application tried to set TargetDeclination to an illegal value of " + value.ToString() + "!", 2147746825u);
                }
                {
                    tdeSet = true;
                    TelCon.dTargetDeclination = value;

                }

            }
        }
        #region SiteLongitude
        #endregion

        public double SiteLongitude
        {
            get
            {
                LogFunctionCall("SiteLongitude.Get");
                return cfg.SiteLongitude;
            }

            set
            {
                LogFunctionCall("SiteLongitude.Set");
                // Rejects values beyond ±180 and any value within ±0.001 of zero, so exactly 0
                // cannot be set. A valid value is written to the configuration file at once.
                if (((value > 180.0) || (value < -180.0)) || ((value < 0.001) && (value > -0.001)))
                    throw new MyException("InvalidValue Can't Set SiteLongitude to " + value.ToString() + "!!", 2147746825u);
                cfg.SiteLongitude = value;
                cfg.WriteConfig();
            }
        }
        #region SiteLatitude
        #endregion

        public double SiteLatitude
        {
            get
            {
                LogFunctionCall("SiteLatitude.Get");
                return cfg.SiteLatitude;
            }

            set
            {
                LogFunctionCall("SiteLatitude.Set");
                if (((value > 90.0) || (value < -90.0)) || ((value < 0.001) && (value > -0.001)))
                    throw new MyException("InvalidValue Can't Set SiteLatitude to " + value.ToString() + "!!", 2147746825u);
                cfg.SiteLatitude = value;
                cfg.WriteConfig();
                // If the scope is not yet initialised, ScopeLatitude is derived from the new
                // latitude by mount type. Alt-az uses the latitude and fork uses 90 minus it (40°
                // gives 50°). Any other mode uses ±RIGHT_ANGLE by hemisphere, with exactly 0
                // impossible here because the check above rejects it.
                if ((TelCon != null) && (TelCon.ScopeInitialized == false))
                {
                    if (cfg.AlignmentMode == (int)TelControl.AXISMODE.ALTAZIMUTH)
                        TelCon.ScopeLatitude = cfg.SiteLatitude * CNST.RADSINDEG;
					         else if(cfg.AlignmentMode == (int)TelControl.AXISMODE.FORK) // 3 is fork
                        TelCon.ScopeLatitude = (90.0 - cfg.SiteLatitude) * CNST.RADSINDEG;
                    else
                    {
                        if (cfg.SiteLatitude < 0.0)
                            TelCon.ScopeLatitude = -CNST.RIGHT_ANGLE;
                        else
                            TelCon.ScopeLatitude = CNST.RIGHT_ANGLE;
                    }
                }
            }
        }
        #region SiteElevation
        #endregion


        public double SiteElevation
        {
            get
            {
                LogFunctionCall("SiteElevation.Get");
                return cfg.SiteElevation;
            }

            set
            {
                LogFunctionCall("SiteElevation.Set");
                // Accepts -300 to 10000, except values within ±0.001 of zero. Valid values are
                // written to the configuration file at once.
                if (((value > 10000.0) || (value < -300.0)) || ((value < 0.001) && (value > -0.001)))
                {
                    throw new MyException("InvalidValue Can't Set Site Elevation to " + value.ToString() + "!!", 2147746825u);
                }
                cfg.SiteElevation = value;
                cfg.WriteConfig();
            }
        }
        #region SiderealTime
        #endregion

        public double SiderealTime
        {
            get
            {

                // Local sidereal time in hours for the configured longitude. It is computed and
                // logged before the connection check. The setter ignores its value.
                double st = TelCon.SiderealTime(cfg.SiteLongitude * CNST.RADSINDEG, 0) * CNST.HRSINRAD;
                string tstr = st.ToString();
                LogFunctionCall("SiderealTime.Get=" + tstr);

                if (!bConnected)
                {
                    throw new MyException("InvalidValue Can't Get Sidereal Time when not connected!", 2147746825u);
                }


                return st;
            }
            set
            {
                LogFunctionCall("SiderealTime.Set... Not Setting");
            }
        }
        #region RightAscensionRate
        #endregion


        public double RightAscensionRate
        {
            get
            {

                LogFunctionCall("RightAscensionRate.Get");
                if (!bConnected)
                {
                    throw new MyException("Can't Get Get RA Rate when not Connected!", 2147746825u);

                }
                // The adder is in radians per second, and the property is its ratio to
                // SIDEREALRATIO × SIDRATERADSPERSEC. Setting 1.0 stores about 7.2524e-5 rad/s, and
                // reading that back gives 1.0.
                return TelCon.RARateAdder / SIDEREALRATIO / SIDRATERADSPERSEC;
            }
            set
            {
                LogFunctionCall("RightAscensionRate.Set");

                if (!bConnected)
                {
                    throw new MyException("Can't Set Get RA Rate when not Connected!", 2147746825u);

                }
                TelCon.RARateAdder = value * SIDEREALRATIO * SIDRATERADSPERSEC;
            }
        }
        #region DeclinationRate
        #endregion

        public double DeclinationRate
        {
            get
            {
                LogFunctionCall("DeclinationRate.Get");
                if (!bConnected)
                {
                    throw new MyException("Can't Get Get Dec Rate when not Connected!", 2147746825u);

                }
                // The property is in arcseconds per second and the adder in radians per second: 15
                // arcsec/s stores about 7.27e-5.
                return TelCon.DecRateAdder / RADSINARCSEC;
            }
            set
            {
                LogFunctionCall("DeclinationRate.Set");
                if (!bConnected)
                {
                    throw new MyException("Can't Get Set Dec Rate when not Connected!", 2147746825u);
                }

                TelCon.DecRateAdder = value * RADSINARCSEC;
            }
        }
        #region RightAscension
        #endregion


        public double RightAscension
        {
            get
            {
                if (!bConnected)
                    return 0;

                // Current RA in radians from the controller, returned in hours; 0 when not
                // connected. DEBUGCOORDS also logs the goal RA beside it.
                double ccc = TelCon.CurRa;
                if ((cfg.Option2Bits & (int)cfgOption2Bits.DEBUGCOORDS) != 0)
                    LogFunctionCall("RightAscension.Get: RA=" + (ccc * CNST.HRSINRAD).ToString()+ " RAG="+ (TelCon.RealRADecGoal.HrAz * CNST.HRSINRAD).ToString());

                return ccc * CNST.HRSINRAD;
            }
        }


		#region RotatorAngle
		#endregion

        public double RotatorAngle
        {
            get
            {
                // Always 0; the setter stores nothing.
                return (0);
            }


            set
            {
            }
        }






        #region PriMotorEncoder
        #endregion


        public double PriMotorEncoder(bool Raw)
        {
            LogFunctionCall("PriMotorEncoder.Get");
            // Raw returns AzMotEncRaw; otherwise it returns scAzMotEncLoc, the same position that
            // MoveBothAxes uses as the base for relative tick targets. The other three encoder
            // methods follow the same pattern.
            if (Raw)
                return TelCon.AzMotEncRaw;
            else return TelCon.scAzMotEncLoc;
        }
        #region SecMotorEncoder
        #endregion



        public double SecMotorEncoder(bool Raw)
        {
            LogFunctionCall("SecMotorEncoder.Get");
            if (Raw)
                return TelCon.AlMotEncRaw;
            else return TelCon.scAlMotEncLoc;
        }

        #region PriScopeEncoder
        #endregion




        public double PriScopeEncoder(bool Raw)
        {
            LogFunctionCall("PriScopeEncoder.Get");
            if (Raw)
                return TelCon.AzScpEncRaw;
            else return TelCon.scAzScpEncLoc;
        }
        #region SecScopeEncoder
        #endregion




        public double SecScopeEncoder(bool Raw)
        {
            LogFunctionCall("SecScopeEncoder.Get");
            if (Raw)
                return TelCon.AlScpEncRaw;
            else return TelCon.scAlScpEncLoc;
        }


        #region ParallacticAngle

        ////////////////////////////////////////////////////////////////////////////////
        //        FUNCTION:  ParallacticAngle
        //            The  angle between the vertical circle through the star and the line joining the
        //            star to the zenith;
        //            RETURNS:	 The parallactic angle in radians.
        #endregion
        public double ParallacticAngle()
        {
            // Returns the controller's cached ParAngle and logs it; nothing is computed here.
            double paAngle = TelCon.ParAngle;


            string tstr = paAngle.ToString();

            LogFunctionCall("Get ParallacticAngle=" + tstr);

            return paAngle;
        }
        #region ParallacticRate
        ////////////////////////////////////////////////////////////////////////////////
        //		FUNCTION:  ParallacticRate
        //			The first derivative of the parallactic angle, that is, its rate of change.
        //			RETURNS:	 The apparent rate of change of the parallactic angle.
               #endregion

        public double ParallacticRate()
        {

            double rate = TelCon.ParRate;

            string tstr = rate.ToString();
            LogFunctionCall("Get ParallacticRate=" + tstr);

            return rate;




        }

        #region CameraSolvedAngle

        ////////////////////////////////////////////////////////////////////////////////
        //        FUNCTION:  CameraSolvedAngle
        //            PARAMETERS:	null.
        //            RETURNS:	 The plate solved camera angle in radians.
        #endregion
        public double CameraSolvedAngle()
        {
            double a = TelCon.PlateSolveCameraAngle;

            string tstr = a.ToString();

            LogFunctionCall("Get CameraSolvedAngle=" + tstr);

            return a;

        }


        /// <summary>
        /// Runs one plate solve in a PlateSolve3 window and leaves the outcome in
        /// PlateSolveReturnValues. Input RA is in hours, Dec in degrees and field size in
        /// arcminutes, and all are turned into radians before the window receives them. Window
        /// messages are pumped while it polls, so it returns only after the solve ends and the
        /// window has closed.
        /// </summary>
        private void DoCymeRaPlateSolve(string FileName, double StartRightAscensionHrs, double StartDeclinationDegs, double StartFOVXMins, double StartFOVYMins, int SecondsUp, int Priority, bool UpdateWCS)
        {  
            // The solver window is made and pumped on the window thread, not on the remoting call's thread (Mono gives such a form no timer ticks).
            if (STW != null && STW.InvokeRequired) { STW.Invoke((Action)(() => DoCymeRaPlateSolve(FileName, StartRightAscensionHrs, StartDeclinationDegs, StartFOVXMins, StartFOVYMins, SecondsUp, Priority, UpdateWCS))); return; }
            LogFunctionCall
                ("DoPlateSolve Image=" + FileName + " StrtRA=" + StartRightAscensionHrs.ToString() + " StartDec=" +
                StartDeclinationDegs.ToString() + " StrtFOVX=" +StartFOVXMins.ToString() + " StrtFovY=" + StartFOVYMins.ToString() + " Priority=" +
                  Priority.ToString() + " UpdateWCS=" + UpdateWCS.ToString());

            // All twelve slots are cleared first, so any field a failed solve does not fill reads
            // 0.
            for (int x = 0; x < PlateSolveReturnValues.Length; x++)
            {
                PlateSolveReturnValues[x] = 0.0;
            }

            double myRetVal = 0.0;

            if (System.IO.File.Exists(FileName))
            {
                // The window is shown and messages are pumped before configuration values are set
                // on it.
                PS3 = new PlateSolve3(null, null, null,  Priority);
                PS3.Show();
                System.Windows.Forms.Application.DoEvents();
                PS3.SetConfigValues(cfg.SiteLatitude, cfg.SiteLongitude, cfg.CamFOVX, cfg.CamFOVY, cfg.FocalLength, cfg.SitePressure, cfg.SiteTemperature);

                double tmpX1 = StartRightAscensionHrs * MyUtils.CNST.RADSINHRS;
                double tmpY1 = StartDeclinationDegs * MyUtils.CNST.RADSINDEG;

                // Field of view in arcminutes to radians: 60' becomes 1° × π/180 ≈ 0.01745 rad.
                double tmpX2 = StartFOVXMins * MyUtils.CNST.RADSINDEG / 60.0;
                double tmpY2 = StartFOVYMins * MyUtils.CNST.RADSINDEG / 60.0;

                PS3.SetStartCoordinates(tmpX1, tmpY1, false);
                PS3.SetStartFOV(tmpX2, tmpY2);

                PS3.LoadImageFileName(FileName);
                System.Windows.Forms.Application.DoEvents();

                // Handshake: LoadedValuesFromASCOM is set to 1, then the loop waits in 33 ms steps
                // until it reads 2 or more. This wait has no timeout.
                PS3.LoadedValuesFromASCOM = 1;
                System.Windows.Forms.Application.DoEvents();

                do
                {
                    System.Threading.Thread.Sleep(33);
                    System.Windows.Forms.Application.DoEvents();
                }
                while (PS3.LoadedValuesFromASCOM < 2);

                PS3.PlateSolveStart();
                System.Windows.Forms.Application.DoEvents();
                int retVal;
                // Solve state is polled every 20 ms. If the window has closed, the loop is left.
                // The state is read again after the loop, and that fresh value is the one the
                // mapping below uses.
                do
                {
                    if (PS3.DidClose)
                    {
                        retVal = (int)PlateSolve3.SolveState.PS3STATE_STILL_RUNNING;
                        break;
                    }
                    retVal = PS3.GetSolvingState();
                    System.Threading.Thread.Sleep(20);
                    System.Windows.Forms.Application.DoEvents();
                } while (retVal == (int)PlateSolve3.SolveState.PS3STATE_STILL_RUNNING);


                retVal = PS3.GetSolvingState();

                // Result codes go in the last slot. A missing catalog takes priority over every
                // solve state; otherwise STILL_RUNNING maps to STOPPED and CANT_MATCH to
                // CANT_MATCH. Any other state leaves the cleared value 0.
                if (!PS3.CatalogExists)
                {
                    myRetVal = (int)MyUtils.CNST.PS3Results.CATALOG_NOT_FOUND;
                    PlateSolveReturnValues[PlateSolveReturnValues.Length - 1] = myRetVal;
                }
                else if (retVal == (int)PlateSolve3.SolveState.PS3STATE_STILL_RUNNING)
                {
                    PlateSolveReturnValues[PlateSolveReturnValues.Length - 1] = myRetVal = (int)MyUtils.CNST.PS3Results.STOPPED;
                }
                else if (retVal == (int)PlateSolve3.SolveState.PS3STATE_CANT_MATCH)
                {
                    PlateSolveReturnValues[PlateSolveReturnValues.Length - 1] = myRetVal = (int)MyUtils.CNST.PS3Results.CANT_MATCH;
                }
                else if (retVal == (int)PlateSolve3.SolveState.PS3STATE_PERFECT_MATCH)
                {

                    // A perfect match fills slots 0 to 10: RA hours (6 decimals), Dec degrees (5),
                    // FOV X and Y in arcminutes, rotation in degrees, extracted and matched star
                    // counts, image scale, average star diameter, elongation and solve time. Code
                    // 1.1 in slot 11 marks a perfect match that may be false.
                    myRetVal = (int)MyUtils.CNST.PS3Results.PERFECT_MATCH;
                    if(PS3.PossibleFalseSolve > 0 )
                        myRetVal = 1.1; // perfect match, but maybe a false solve

                    PlateSolveReturnValues[0] = Math.Round(PS3.CoorPS.HrAz * CNST.HRSINRAD, 6);
                    PlateSolveReturnValues[1] = Math.Round(PS3.CoorPS.DecAlt * CNST.DEGSINRAD, 5);
                    PlateSolveReturnValues[2] = Math.Round(PS3.SolvedFOVX * ARCMINSINRAD, 1);
                    PlateSolveReturnValues[3] = Math.Round(PS3.SolvedFOVY * ARCMINSINRAD, 1);
                    PlateSolveReturnValues[4] = Math.Round(PS3.rotAngle * CNST.DEGSINRAD, 2);
                    PlateSolveReturnValues[5] = Convert.ToDouble(PS3.ExtractedStars);
                    PlateSolveReturnValues[6] = Convert.ToDouble(PS3.MatchedStars);
                    PlateSolveReturnValues[7] = Math.Round(Convert.ToDouble(PS3.ImageScale), 3);
                    PlateSolveReturnValues[8] = Math.Round(Convert.ToDouble(PS3.AvgStarDiam), 2);
                    PlateSolveReturnValues[9] = Math.Round(Convert.ToDouble(PS3.Elongation), 3);
                    PlateSolveReturnValues[10] = Math.Round(Convert.ToDouble(PS3.TimeToSolve), 1);

                    PlateSolveReturnValues[11] = myRetVal;

                    int cnt = 0;

                    // With UpdateWCS, the window is asked to update the image's WCS and polled
                    // until it clears the flag. The poll gives up after about 1000 passes of at
                    // least 20 ms, roughly 20 s or more.
                    if (UpdateWCS)
                    {
                        PS3.UpdateWCS = true;
                        do
                        {
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(20);
                            if (cnt++ > 1000)
                                break;
                        } while (PS3.UpdateWCS);
                    }
                }
                else
                    PlateSolveReturnValues[PlateSolveReturnValues.Length - 1] = myRetVal; // shouldn't happen, but FYI problem
            }
            else
            {
                // A missing image writes COULD_NOT_FIND_IMAGE, and no new window is made for this
                // call.
                PlateSolveReturnValues[PlateSolveReturnValues.Length - 1] = (int)MyUtils.CNST.PS3Results.COULD_NOT_FIND_IMAGE;
            }


            // The window is told to close after SecondsUp, and messages are pumped until it
            // reports DidClose. SecondsUp therefore adds directly to how long the call blocks.
            if (PS3 != null)
            {
                PS3.ClosePS3InSecs(SecondsUp);
                do
                {
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
                while (!PS3.DidClose);
            }
        }

        public double[] DoPlateSolve(string FileName, double StartRightAscensionHrs, double StartDeclinationDegs, double StartFOVXMins, double StartFOVYMins, int SecondsUp, int Priority, bool UpdateWCS)
        {
            // Returns the field itself, not a copy.
            DoCymeRaPlateSolve(FileName, StartRightAscensionHrs, StartDeclinationDegs, StartFOVXMins, StartFOVYMins, SecondsUp, Priority, UpdateWCS);
            return PlateSolveReturnValues;
        }



        public double SatelliteRightAscension()
        {
            LogFunctionCall("SatelliteRightAscension.Get");

            // Satellite getters read the satellite window's current values in radians and return
            // hours or degrees. Each returns 0.0 while that window is not up.
            if (TelCon.scSatTrackingWinUp)
                return STW.SatTrackWin.SatRACur * CNST.HRSINRAD;
            else
                return 0.0;
        }

        public double SatelliteDeclination()
        {

            LogFunctionCall("SatelliteDeclination.Get");
            if(TelCon.scSatTrackingWinUp)
                return STW.SatTrackWin.SatDecCur * CNST.DEGSINRAD;
            else
                return 0.0;
        }

        public double SatelliteAltitude()
        {
            LogFunctionCall("SatelliteAltitude.Get");
            if (TelCon.scSatTrackingWinUp)
                return STW.SatTrackWin.SatAltAz.DecAlt * CNST.DEGSINRAD;
            else
                return 0.0;
        }
        public double SatelliteAzimuth()
        {
            LogFunctionCall("SatelliteAltitude.Get");
            if (TelCon.scSatTrackingWinUp)
                return STW.SatTrackWin.SatAltAz.HrAz * CNST.DEGSINRAD;
            else
                return 0.0;
        }
        /// <summary>
        /// The three TLE parts are joined with commas and prefixed with 'TLE,'. Returns 1 when the
        /// window's reply contains 'Loaded', -1 for any other reply and 0 when the window is not
        /// up.
        /// </summary>
        public int SatelliteLoadTLE(String Name, String TLEOne, String TLETwo)
        {
            String TLELoad = Name + "," + TLEOne + "," + TLETwo;
            LogFunctionCall("SatelliteLoadTLE" + TLELoad);
            if (TelCon.scSatTrackingWinUp)
            {
                if (!(STW.SatTrackWin.LoadTLEFromString("TLE," + TLELoad).IndexOf("Loaded") < 0))
                    return 1;
                else
                    return -1;
            }
                return 0;
        }
        internal string SatelliteGetCurrentTLE()
        {

            if (TelCon.scSatTrackingWinUp)
            {
                return STW.SatTrackWin.SatelliteGetCurrentTLE();
            }
            return "SatTrackingWin is not up!";
        }
        public string SatelliteInformation(double JulDay)
        {
            LogFunctionCall("SatelliteInformation, jd="+ JulDay.ToString());
            if (TelCon.scSatTrackingWinUp)
                return STW.SatTrackWin.SatelliteInformation(JulDay);
            return "SatTrackingWin is not up!";

        }


        internal string SatelliteGetData(double JulDay)
        {
            if (TelCon.scSatTrackingWinUp)
                return STW.SatTrackWin.SatelliteInformationTCP(JulDay);
            return "SatTrackingWin is not up!";
        }


        internal string SatelliteInformationForTCP()
        {

            if (TelCon.scSatTrackingWinUp)
            {
                string retStr = STW.SatTrackWin.SatName + ";" + STW.SatTrackWin.SatTLELine2 + ";" + STW.SatTrackWin.SatTLELine3;
                double valu;
                int ivalu;
                ivalu = STW.SatTrackWin.SatNoradNumber;
                valu = STW.SatTrackWin.SatRACur * CNST.HRSINRAD;
                retStr += ";" + ivalu.ToString();
                retStr += ";" + Math.Round(valu, 6).ToString();
                valu = STW.SatTrackWin.SatDecCur * CNST.DEGSINRAD;
                retStr += ";" + Math.Round(valu, 5).ToString();

                valu = STW.SatTrackWin.SatAltAz.HrAz * CNST.DEGSINRAD;
                retStr += ";" + Math.Round(valu, 5).ToString();
                valu = STW.SatTrackWin.SatAltAz.DecAlt * CNST.DEGSINRAD;
                retStr += ";" + Math.Round(valu, 5).ToString();
                valu = STW.SatTrackWin.Distance;
                retStr += ";" + Math.Round(valu, 3).ToString();
                return retStr;
            }
            return "SatTrackingWin is not up!";

        }
        internal string SatelliteStandardReturnTCP()
        {
            // called in a high-speed loop-----  update every second or so

            if (TelCon.scSatTrackingWinUp)
            {
                // Status is the sum of the window's tracking and in-sun integers. The fields are:
                // number; status; RA hours; Dec; azimuth; altitude; distance; then two
                // tracking-error values, plus two offsets in minutes when _IS_MIT is set.
                int rStatus = STW.SatTrackWin.SatelliteIsTracking();
                rStatus += STW.SatTrackWin.SatelliteInSun();
                int valui = STW.SatTrackWin.SatNoradNumber;

                string retStr =valui.ToString() + ";" + rStatus.ToString();
                double valu;
                double valu2;
                valu = STW.SatTrackWin.SatRACur * CNST.HRSINRAD;
                retStr += ";" + Math.Round(valu, 6).ToString();
                valu = STW.SatTrackWin.SatDecCur * CNST.DEGSINRAD;
                retStr += ";" + Math.Round(valu, 5).ToString();

                valu = STW.SatTrackWin.SatAltAz.HrAz * CNST.DEGSINRAD;
                retStr += ";" + Math.Round(valu, 6).ToString();
                valu = STW.SatTrackWin.SatAltAz.DecAlt * CNST.DEGSINRAD;
                retStr += ";" + Math.Round(valu, 5).ToString();
                valu = STW.SatTrackWin.Distance;
                retStr += ";" + Math.Round(valu, 3).ToString();
                valu2=0;
                // SatelliteTrackingErrorTCP returns one error value and writes the second through
                // valu2.
                valu = STW.SatTrackWin.SatelliteTrackingErrorTCP(ref valu2);
                retStr += ";" + Math.Round(valu, 5).ToString();
                retStr += ";" + Math.Round(valu2, 5).ToString();

                if (_IS_MIT)
                {
                    retStr += ";" + Math.Round(STW.SatTrackWin.OffsetFwdBkMins, 6).ToString();
                    retStr += ";" + Math.Round(STW.SatTrackWin.OffsetRtLftMins, 6).ToString();
                }

                return retStr;
            }
            return "SatTrackingWin is not up!";

        }
        internal int SatelliteTimeOffset(double TimeOffset)
        {

            // Time offset and nudge calls forward to the window and return -1 when it is not up.
            if (TelCon.scSatTrackingWinUp)
            {
                return STW.SatTrackWin.SatelliteTimeOffset(TimeOffset);
            }
            return -1;
        }
        internal int SatelliteNudgeFwdBack(double FwdBack)
        {

            if (TelCon.scSatTrackingWinUp)
            {
                return STW.SatTrackWin.SatelliteNudgeFwdBack(FwdBack);
            }
            return -1;
        }
        internal int SatelliteNudgeRightLeft(double RightLeft)
        {

            if (TelCon.scSatTrackingWinUp)
            {
                return STW.SatTrackWin.SatelliteNudgeRightLeft(RightLeft);
            }
            return -1;
        }
        public int SatelliteStartTrack()
        {

            if (TelCon.scSatTrackingWinUp)
            {
                // Returns 1 when the window's reply contains 'True', -1 otherwise and 0 without a
                // window.
                if (!(STW.SatTrackWin.SatelliteStartTrack().IndexOf("True") < 0))
                    return 1;
                else
                    return -1;
            }
            return 0;
        }

        public int SatelliteStopTrack()
        {

            if (TelCon.scSatTrackingWinUp)
            {
                STW.SatTrackWin.SatelliteStopTrack(); 
                return 1;
            }
            return 0;
        }
        public string SatelliteOpenWindowTCP()
        {

            if (TelCon.scSatTrackingWinUp)
            {
                // If the window is already up, it is only made visible and the normal status line
                // is returned. Otherwise it is created, and a placeholder of eight zero fields
                // plus '_SatelliteOpenWindow' is returned.
                Cymera.SatTracking.MakeVisible = true;
                return SatelliteStandardReturnTCP();
            }
            STW.InitSatTrackWin();
            return "0;0;0;0;0;0;0;0;_SatelliteOpenWindow";
        }

        public int SatelliteOpenWindow()
        {
            
            if (TelCon.scSatTrackingWinUp)
            {
                Cymera.SatTracking.MakeVisible = true;
                return 1;
            }
            STW.InitSatTrackWin();
            return 1;
        }
        public int SatelliteSetTrackingGain(int Gain)
        {

            if (TelCon.scSatTrackingWinUp)
                return STW.SatTrackWin.SatelliteSetTrackingGain(Gain);
            return -1;
        }

        public int SatelliteIsTracking()
        {

            if (TelCon.scSatTrackingWinUp)
                return STW.SatTrackWin.SatelliteIsTracking();
            return -1;
        }

        public double SatelliteTrackingError()
        {
            if (TelCon.scSatTrackingWinUp)
                return STW.SatTrackWin.SatelliteTrackingError();
            return 0.0;
        }
        #region Name
        #endregion
        public String Name
        {
            get
            {

                LogFunctionCall("Name.Get");

                return cfg.Name;
            }
        }
        #region FocalLength
        #endregion


        public double FocalLength
        {
            get
            {

                LogFunctionCall("FocalLength.Get");

                return cfg.FocalLength;
            }
        }
        #region Description
        #endregion

        public string Description
        {
            get
            {

                LogFunctionCall("Description.Get");
                return cfg.Description;
            }
        }
        #region DriverInfo
        #endregion
        public String DriverInfo
        {
            get
            {

                LogFunctionCall("DriverInfo.Get");

                return sDriverInfo;
            }
        }

        private string sDriverInfo = "Cymera ASCOM Driver Version 1.0, By Chris Miller";

        #region DriverVersion
        #endregion
        public String DriverVersion
        {
            get
            {
                LogFunctionCall("DriverVersion.Get");
                string tstr;
                // Waits up to CNST.MS5000 ms in a busy loop for FullyBuilt, then sleeps a further
                // CNST.MS3000 ms. When FullyBuilt is already true, neither delay happens. The
                // version's string form is returned without its first character.
                if (!TelCon.FullyBuilt)
                {
                    long l = System.Environment.TickCount;
                    while (!TelCon.FullyBuilt)
                    {
                        if (System.Environment.TickCount - l > CNST.MS5000)
                        {
                            break;
                        }
                    }
                    Thread.Sleep(CNST.MS3000); // make sure FullyBuilt is accurate
                }

                tstr = MyUtils.CNST.Version.ToString();
                tstr = tstr.Substring(1);

                return tstr;
            }
        }
        #region Declination
        #endregion
        public double Declination
        {
            get
            {
                if (!bConnected)
                    return 0;

                // Current Dec in radians, returned in degrees; 0 when not connected.
                double ddd = TelCon.CurDec;
                if ((cfg.Option2Bits & (int)cfgOption2Bits.DEBUGCOORDS) != 0)
                    LogFunctionCall("Declination.Get: Dec=" + (ddd * CNST.DEGSINRAD).ToString());

                return ddd * CNST.DEGSINRAD;

            }
        }
        #region Connected
        #endregion

        public Boolean Connected
        {
            get
            {
                // Reports whether the controller's serial port is open, not bConnected. The setter
                // only changes bConnected and asks the window to minimise; it does not open or
                // close the port.
                return TelCon.scsp.PortOpen;

            }
            set
            {

                if (value)
                {
                    LogFunctionCall("Scope Connected.Set Connect");
                    STW.MinimizeSoon = true;

                    bConnected = true;

                }
                else
                {
                    LogFunctionCall("****Scope Connected.Set Disconnect********");
                    // A disconnect while already disconnected changes nothing.
                    if (!bConnected)
                        return;
                    bConnected = false;
                }



            }

        }
        #region CanUnpark
        #endregion

        public Boolean CanUnpark
        {
            get
            {

                return true;
            }
        }

        #region SetPierSide
        #endregion
        public Boolean SetPierSide
        {
            get
            {

                LogFunctionCall("CanSetPierSide.Get");
                // Tests whether the alignment mode shares any bit with the GEM value.
                return ((cfg.AlignmentMode & (int)TelControl.AXISMODE.GEM) != 0);
            }
        }

        #region CanSync
        #endregion
        public Boolean CanSync
        {
            get
            {

                LogFunctionCall("CanSync.Get");
                return bCanSync;
            }
        }

        #region CanSlewAsync
        #endregion
        public Boolean CanSlewAsync
        {
            get
            {

                LogFunctionCall("CanSlewAsync.Get");
                return bCanSlewAsync;
            }
        }

        #region CanSlew
        #endregion
        public Boolean CanSlew
        {
            get
            {

                LogFunctionCall("CanSlewSlew.Get");
                return bCanSlew;
            }
        }

        #region CanSetTracking
        #endregion


        public Boolean CanSetTracking
        {
            get
            {

                LogFunctionCall("CanSetTracking.Get");
                return bCanSetTracking;
            }
        }

        #region CanSetPark
        #endregion


        public Boolean CanSetPark
        {
            get
            {

                LogFunctionCall("CanSetPark.Get");
                return bCanSetPark;
            }
        }
        #region CanPulseGuide
        #endregion

        public Boolean CanPulseGuide
        {
            get
            {

                LogFunctionCall("CanPulseGuide.Get");
                return bCanPulseGuide;
            }
        }
        #region IsPulseGuiding
        #endregion
        public Boolean IsPulseGuiding
        {
            get
            {
                if (!bConnected)
                    return false;

                Boolean retVal;
                // True while either pulse count that PulseGuide sets is nonzero.
                retVal = (TelCon.IsDecPulseGuiding != 0) || (TelCon.IsRAPulseGuiding != 0);
                LogFunctionCall("IsPulseGuiding.Get=" + retVal.ToString());

                    return retVal;
            }
        }

        #region CanSetRightAscensionRate
        #endregion

        public Boolean CanSetRightAscensionRate
        {
            get
            {

                LogFunctionCall("CanSetRightAscensionRate.Get");
                return true;
            }
        }

        #region CanSetDeclinationRate
        #endregion


        public Boolean CanSetDeclinationRate
        {
            get
            {

                LogFunctionCall("CanSetDeclinationRate.Get");
                return true;
            }
        }

        #region CanPark
        #endregion


        public Boolean CanPark
        {
            get
            {

                LogFunctionCall("CanPark.Get");
                return bCanPark;
            }
        }
        #region CanFindHome
        //
        // Summary:
        //     True if this telescope can find the home position.
        #endregion
        public Boolean CanFindHome
        {
            get
            {

                LogFunctionCall("CanFindHome.Get");
                // Mirrors the USEHOMEPOSITION option that FindHome and AtHome depend on.
                return ((cfg.Option2Bits & (int)cfgOption2Bits.USEHOMEPOSITION) != 0);
            }
        }




        #region Azimuth
        #endregion
        public double Azimuth
        {
            get
            {
                if (!bConnected)
                    return 0;

                LogFunctionCall("Azimuth.Get");
                // Scope azimuth in radians, returned in degrees; 0 when not connected.
                return TelCon.ScopeAz * CNST.DEGSINRAD;
            }
        }

        #region ApertureDiameter
        #endregion


        public double ApertureDiameter
        {
            get
            {

                LogFunctionCall("ApertureDiameter.Get");
                return cfg.ApertureDiameter;
            }
        }

        #region ApertureArea
        #endregion


        public double ApertureArea
        {
            get
            {

                LogFunctionCall("ApertureArea.Get");
                return cfg.ApertureArea;
            }
        }
        public double Altitude
        {
            get
            {

                if (!bConnected)
                    return 0;

                LogFunctionCall("Altitude.Get=" + (TelCon.ScopeAl * CNST.DEGSINRAD).ToString());
                return TelCon.ScopeAl * CNST.DEGSINRAD;
            }
        }

        #region AlignmentMode
        #endregion
        public int AlignmentMode
        {
            get
            {

                LogFunctionCall("AlignmentMode.Get " + cfg.AlignmentMode.ToString());
            
                    return cfg.AlignmentMode;
                
            }
        }
    #region Internal

    internal void ToBlinky()
        {
            // Sets the intentional blinky flag and leaves the command text 'XM\rYM\r' in
            // scASCOMBlindString. ToAuto clears the flag and leaves 'XA\rYA\r'.
            TelCon.scIntentionalBlinky = true;
            TelCon.scASCOMBlindString = "XM\rYM\r";
        }

        internal void ToAuto()
        {
            TelCon.scIntentionalBlinky = false;
            TelCon.scASCOMBlindString = "XA\rYA\r";
        }
        internal void SetAccelerations(double AccelDPSPSPri, double AccelDPSPSSec)
        {
            // Accelerations in degrees per second squared go through the speed conversion, are
            // divided by 1953 and rounded to integers. The primary value is sent after YR and the
            // secondary after XR, in one blind command string.
            double accButMayBeOtherside = MyUtil.DegsPerSec2MotorSpeed(AccelDPSPSPri, TelCon.AzMotorTicksPerRev,MyUtils.MyUtil.ServoLoopFreqPri);


            double accButMayBeOtherside2 = MyUtil.DegsPerSec2MotorSpeed(AccelDPSPSSec, TelCon.AlMotorTicksPerRev,MyUtils.MyUtil.ServoLoopFreqSec);

            accButMayBeOtherside /= 1953;

            accButMayBeOtherside2 /= 1953;

            TelCon.AccelerationRawPri = (int)Math.Round(accButMayBeOtherside);
            TelCon.AccelerationRawSec = (int)Math.Round(accButMayBeOtherside2);
            TelCon.scASCOMBlindString = "YR" + TelCon.AccelerationRawPri.ToString() + "\rXR" + TelCon.AccelerationRawSec.ToString() + "\r";

            Console.WriteLine("accPri=" + AccelDPSPSPri.ToString() + "  accSec=" + AccelDPSPSSec.ToString() +
                "  AxPriR=" + TelCon.AccelerationRawPri.ToString() + "  AxSecR=" + TelCon.AccelerationRawSec.ToString() );
        }

        internal void GetAccelerations(ref double accPri, ref double accSec)
        {
            // Reverse of SetAccelerations: the raw value is multiplied by 1953 and converted back
            // to degrees. Rounding in the setter means the values read back can differ slightly
            // from those written.
            accPri = MyUtil.MotorSpeed2DegsPerSec(TelCon.AccelerationRawPri *1953.0, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);
            accSec = MyUtil.MotorSpeed2DegsPerSec(TelCon.AccelerationRawSec * 1953.0, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);

            Console.WriteLine("accPriR=" + TelCon.AccelerationRawPri.ToString() + "  accSecR=" + TelCon.AccelerationRawSec.ToString() +
                "  AxPri=" + accPri.ToString() + "  AxSec=" + accSec.ToString());

        }

	internal string GetAllDataForTCP(bool FromRotator=false, bool Destination=false)
        {
            // Builds one semicolon-separated status line: a bit mask, RA hours, Dec, altitude and
            // azimuth in degrees, then a tail chosen by the flags, then the scope clock as decimal
            // hours and the air mass. FromRotator takes precedence over Destination.
            string retstr = "";
            // Bit mask: 1 initialised, 2 tracking or blind tracking, 4 moving or slew-end script,
            // 8 parking, 16 parked, 32 AltOpposite, 64 a motor in blinky mode, 128 timeout,
            // 256/512/1024/2048 the four limits, 4096/8192 homing, 16384 rotator move pending,
            // 32768 a nonzero rate offset, 65536 satellite tracking, 131072 both axes settled,
            // 262144 below horizon. Initialised, tracking and AltOpposite gives 35.
            int res = 0;
            if (TelCon.ScopeInitialized)
                res = 1;
            if (TelCon.Tracking ||TelCon.BlindTracking)
                res |= 2;
            if (!((TelCon.SlewingNow == false)
              && (TelCon.MovingAxisPrimary == false)
              && (TelCon.MovingAxisSecondary == false)
              && (TelCon.MovingAxisTertiary == false)
              && (TelCon.IsDecPulseGuiding == 0)
              && (TelCon.IsDecPulseGuiding == 0)) || (TelCon.SlewEndedScriptRunning>0))
                res |= 4;
            if (TelCon.Parking != 0)
                res |= 8;
            if (TelCon.Parked == true)
                res |= 16;
            if (TelCon.AltOpposite)
                res |= 32;
            if ((TelCon.AlMotorMan) || (TelCon.AzMotorMan))
                res |= 64;
            if (TelCon.scTimeOutA)
                res |= 128;
            if (TelCon.LimitPlusAz)
                res |= 256;
            if (TelCon.LimitMinusAz)
                res |= 512;
            if (TelCon.LimitPlusAl)
                res |= 1024;
            if (TelCon.LimitMinusAl)
                res |= 2048;
            if (TelCon.HomingAz)
                res |= 4096;
            if (TelCon.HomingAl)
                res |= 8192;
            // Bit 16384 is set or cleared explicitly depending on the rotator command.
            if(TelCon.TCPRotatorMoveToCommandAngle > 0)
                res |= 16384;
            else
            res &= ~16384;


            if ((TelCon.DecRateAdder != 0) || (TelCon.RARateAdder != 0))
                res |= 32768;
            if (SatelliteIsTracking() == 1)
            {
                res |= 65536;
            }
            if (TelCon.IsSettledPri && TelCon.IsSettledSec)
            {
                res |= 131072;
            }
            if (TelCon.IsSettledPri && TelCon.IsSettledSec)
            {
                res |= 131072;
            }
            if (TelCon.IsBelowHorizon)
            {
                res |= 262144;
            }

            retstr = res.ToString() + ";";
            retstr += Math.Round(TelCon.CurRa * CNST.HRSINRAD, 7).ToString() + ";" + Math.Round(TelCon.CurDec * CNST.DEGSINRAD,6).ToString()  + ";";
            retstr += Math.Round(TelCon.ScopeAl * CNST.DEGSINRAD,6).ToString() + ";" + Math.Round(TelCon.ScopeAz * CNST.DEGSINRAD,6).ToString() + ";";


            if (FromRotator)
            {
                // Rotator tail: parallactic angle in degrees, its rate, the plate-solved camera
                // angle in degrees and the rotator command angle. Requesting this tail also sets
                // TelCon.TCPRotator.
                TelCon.TCPRotator = true;
                double val1 = 0;
                double val2 = 0;

                if (cfg.AlignmentMode == (int)TelControl.AXISMODE.FORK)
                {
                    // Fork mounts use the negated latitude, negate the rate and add π to the
                    // angle, wrapping above 2π: 5.0 rad becomes 8.14 and then 1.86.
                    val1 = TelCon.ParallacticRate(-TelCon.ScopeLatitude, TelCon.CurrentAl, TelCon.CurrentAz) * -1;
                    double HA2 = TelCon.ParallacticAngle(-TelCon.ScopeLatitude, TelCon.CurHr, TelCon.CurDec) + CNST.PI;

                    if (HA2 > CNST.TWOPI)
                        HA2 -= CNST.TWOPI;
                    val2 = HA2;


                }
                else
                {
                    // A PointXP whose Version text contains '6' supplies angle and rate in one
                    // call. Otherwise both are computed from latitude and the current position.
                    if (TelCon.PointXP != null && TelCon.PointXP.Version.IndexOf("6") >= 0)
                    {
                        TelCon.GetParallacticAngleAndRate(TelCon.CurRa, TelCon.CurDec, ref val2, ref val1, false);
                    }
                    else
                    {
                        val1 = TelCon.ParallacticRate(TelCon.ScopeLatitude, TelCon.CurrentAl, TelCon.CurrentAz);
                        val2 = TelCon.ParallacticAngle(TelCon.ScopeLatitude, TelCon.CurHr, TelCon.CurDec);

                    }

                }


                // While tracking, the angle is advanced by rate × elapsed time since the last
                // position fix, in sidereal days, × 2π. Half a second counts as 0.5/SIDDAYINSECS
                // days.
                if (Tracking)
                {
                    double timD = (System.DateTime.Now.Ticks - TelCon.GetCurrentLocationTimeStamp);
                    timD = (timD / 1.0E7) / CNST.SIDDAYINSECS;
                    val2 += val1 * timD * CNST.TWOPI;
                } 
                retstr += Math.Round(val2 * CNST.DEGSINRAD, 7).ToString() + ";";

                retstr += Math.Round(val1, 7).ToString() + ";";
                retstr += Math.Round(TelCon.PlateSolveCameraAngle * CNST.DEGSINRAD, 5).ToString() + ";";
                retstr += Math.Round(TelCon.TCPRotatorCommandAngleToRotator, 5).ToString() + ";";
            }
            else if (Destination)
            {
                // Destination tail: goal RA in hours and Dec in degrees, then the goal's altitude
                // and azimuth for its hour angle at the scope's time.
                retstr += Math.Round(TelCon.RealRADecGoal.HrAz * CNST.HRSINRAD, 7).ToString() + ";" + Math.Round(TelCon.RealRADecGoal.DecAlt * CNST.DEGSINRAD, 6).ToString() + ";";
                Coordinates altaz = new Coordinates();
                double RA = TelCon.RealRADecGoal.HrAz;
                double Dec = TelCon.RealRADecGoal.DecAlt;
                double HAToday = TelCon.GetHourAngleScpTm(RA, TelCon.ScopeTime);
                TelCon.RaDec2AltAz(HAToday, Dec, cfg.SiteLatitude * CNST.RADSINDEG, altaz);


              
                retstr += Math.Round(altaz.DecAlt * CNST.DEGSINRAD, 6).ToString() + ";" +
                    Math.Round(altaz.HrAz * CNST.DEGSINRAD, 6).ToString() + ";";


            }
            else
            {
                // Default tail: current altitude and azimuth in degrees, local sidereal time in
                // hours and the current Julian day.
                retstr += Math.Round(TelCon.CurrentAl * CNST.DEGSINRAD, 6).ToString() + ";";
                retstr += Math.Round(TelCon.CurrentAz * CNST.DEGSINRAD, 6).ToString() + ";";
                retstr += Math.Round(TelCon.ScopeSiderealTime * CNST.HRSINRAD, 5).ToString() + ";";
                retstr += Math.Round(MyUtil.GetCurrentJulDay(), 8).ToString() + ";";

            }

            System.DateTime temptime = TelCon.ScopeTime ;

            // Scope time as decimal hours: 13:30:00.000 gives (13/24 + 30/1440) × 24 = 13.5.
            retstr += Math.Round((((Int32)temptime.Hour)/24.0 + ((Int32)temptime.Minute)/1440.0 + ((Int32)temptime.Second)/86400.0 + ((Int32)temptime.Millisecond)/ 86400000.0)*24, 8) + ";";

            retstr += Math.Round(TelCon.AirMass, 2).ToString();

            return retstr;
        }
        internal string GetAllDataForTCP_MIT()
        {
            // Longer semicolon line. It has the same bit mask without the below-horizon bit, then
            // RA, Dec, hour angle, scope and current alt/az, sidereal time, Julian day, clock and
            // air mass. It ends with goal alt/az, goal RA/Dec and hour angle, motor encoders,
            // motor speeds and position errors.
            string retstr = "";
            int res = 0;
            if (TelCon.ScopeInitialized)
                res = 1;
            if (TelCon.Tracking || TelCon.BlindTracking)
                res |= 2;
            if (!((TelCon.SlewingNow == false)
              && (TelCon.MovingAxisPrimary == false)
              && (TelCon.MovingAxisSecondary == false)
              && (TelCon.MovingAxisTertiary == false)
              && (TelCon.IsDecPulseGuiding == 0)
              && (TelCon.IsDecPulseGuiding == 0)) || (TelCon.SlewEndedScriptRunning > 0))
                res |= 4;
            if (TelCon.Parking != 0)
                res |= 8;
            if (TelCon.Parked == true)
                res |= 16;
            if (TelCon.AltOpposite)
                res |= 32;
            if ((TelCon.AlMotorMan) || (TelCon.AzMotorMan))
                res |= 64;
            if (TelCon.scTimeOutA)
                res |= 128;
            if (TelCon.LimitPlusAz)
                res |= 256;
            if (TelCon.LimitMinusAz)
                res |= 512;
            if (TelCon.LimitPlusAl)
                res |= 1024;
            if (TelCon.LimitMinusAl)
                res |= 2048;
            if (TelCon.HomingAz)
                res |= 4096;
            if (TelCon.HomingAl)
                res |= 8192;
            if (TelCon.TCPRotatorMoveToCommandAngle > 0)
                res |= 16384;
            else
                res &= ~16384;


            if ((TelCon.DecRateAdder != 0) || (TelCon.RARateAdder != 0))
                res |= 32768;
            if (SatelliteIsTracking() == 1)
            {
                res |= 65536;
            }
            if (TelCon.IsSettledPri && TelCon.IsSettledSec)
            {
                res |= 131072;
            }

            retstr = res.ToString() + ";";
            retstr += Math.Round(TelCon.CurRa * CNST.HRSINRAD, 7).ToString() + ";" + Math.Round(TelCon.CurDec * CNST.DEGSINRAD, 6).ToString() + ";";

            // Hour angle from LST - RA, folded to -π..π: add 2π if negative, take 2π minus it,
            // subtract 2π if above π, then negate. For example, LST 0.5 and RA 1.0 give -0.5 →
            // 5.783 → 0.5 → -0.5 rad, about -1.91 h.
            double ha = TelCon.LocalSiderealTime - TelCon.CurRa;
            if (ha < 0)
                ha += CNST.TWOPI;
            ha = CNST.TWOPI - ha;
            if (ha > CNST.PI)
                ha -= CNST.TWOPI;
            ha = -ha;
            retstr += Math.Round(ha * CNST.HRSINRAD, 7).ToString() + ";";


            retstr += Math.Round(TelCon.ScopeAl * CNST.DEGSINRAD, 6).ToString() + ";" + Math.Round(TelCon.ScopeAz * CNST.DEGSINRAD, 6).ToString() + ";";
            retstr += Math.Round(TelCon.CurrentAl * CNST.DEGSINRAD, 6).ToString() + ";";
            retstr += Math.Round(TelCon.CurrentAz * CNST.DEGSINRAD, 6).ToString() + ";";
            retstr += Math.Round(TelCon.ScopeSiderealTime * CNST.HRSINRAD, 5).ToString() + ";";
            retstr += Math.Round(MyUtil.GetCurrentJulDay(), 8).ToString() + ";";

            System.DateTime temptime = TelCon.ScopeTime;

            retstr += Math.Round((((Int32)temptime.Hour) / 24.0 + ((Int32)temptime.Minute) / 1440.0 + ((Int32)temptime.Second) / 86400.0 + ((Int32)temptime.Millisecond) / 86400000.0) * 24, 8) + ";";

            retstr += Math.Round(TelCon.AirMass, 2).ToString() + ";";

                // Destination offset

            Coordinates altaz = new Coordinates();
            double RA = TelCon.RealRADecGoal.HrAz;
            double Dec = TelCon.RealRADecGoal.DecAlt;
            double HAToday = TelCon.GetHourAngleScpTm(RA, TelCon.ScopeTime);
            TelCon.RaDec2AltAz(HAToday, Dec, cfg.SiteLatitude * CNST.RADSINDEG, altaz);



            retstr += Math.Round(altaz.DecAlt * CNST.DEGSINRAD, 6).ToString() + ";" +
                Math.Round(altaz.HrAz * CNST.DEGSINRAD, 6).ToString() + ";";


            retstr += Math.Round(TelCon.RealRADecGoal.HrAz * CNST.HRSINRAD, 7).ToString() + ";" + Math.Round(TelCon.RealRADecGoal.DecAlt * CNST.DEGSINRAD, 6).ToString() + ";";

            ha = TelCon.LocalSiderealTime - TelCon.RealRADecGoal.HrAz;
            if (ha < 0)
                ha += CNST.TWOPI;
            ha = CNST.TWOPI - ha;
            if (ha > CNST.PI)
                ha -= CNST.TWOPI;
            ha = -ha;
            retstr += Math.Round(ha * CNST.HRSINRAD, 7).ToString() + ";";


            // Motor encoders are rounded to whole ticks, then each axis's motor speed is converted
            // to degrees per second with its own tick count and servo frequency.
            retstr += Math.Round(TelCon.scAzMotEncLoc) + ";" + Math.Round(TelCon.scAlMotEncLoc) + ";";

            double raS = MyUtil.MotorSpeed2DegsPerSec(TelCon.scAzMotSpeed, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);
            double decS = MyUtil.MotorSpeed2DegsPerSec(TelCon.scAlMotSpeed, TelCon.AlMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqSec);
            retstr += Math.Round(raS, 6).ToString() + ";" + Math.Round(decS, 6).ToString() + ";";

            // position error


            double raE = 0;
            double decE = 0;

            // Brushless controllers report position error in ticks, shown here in degrees: 500
            // ticks at 1,800,000 per revolution is 0.1°. Other controllers send '0;0'.
            if (TelCon.scBrushlessController)
            {
                raE = Math.Round(TelCon.BLPositionErrorAz / cfg.AzMotTicksPerRev * 360, 6);
                decE = Math.Round(TelCon.BLPositionErrorAl / cfg.AlMotTicksPerRev * 360, 6);
                retstr += Math.Round(raE, 6).ToString() + ";" + Math.Round(decE, 6).ToString();

            }
            else
            {
                retstr += "0;0";
            }


            return retstr;
        }


        internal string GetAllData(bool J2K=false)
        {
            // Comma-separated status with these fields in order: S or s for moving; T or t for
            // tracking; B with per-axis error text, or b; RA and Dec in radians (J2000 when J2K is
            // set); altitude and azimuth; motor encoders; sidereal time; Julian day; E or W; and
            // the error word from GetAllErrors.
            getAllDatCnt++;
            string retstr = "";
            if (!((TelCon.SlewingNow == false)
                && (TelCon.MovingAxisPrimary == false)
                && (TelCon.MovingAxisSecondary == false)
                && (TelCon.MovingAxisTertiary == false)
                && (TelCon.IsDecPulseGuiding == 0)
                && (TelCon.IsDecPulseGuiding == 0)) || (TelCon.SlewEndedScriptRunning>0))

                retstr += "S,";
            else retstr += "s,";

            if (TelCon.Tracking ||TelCon.BlindTracking)
                retstr += "T,";
            else retstr += "t,";


            if ((TelCon.AlMotorMan) || (TelCon.AzMotorMan))
                retstr += "B;" + GetBrushlessAxisError(TelCon.BLErrorBitsAz, "pri") + ";" + GetBrushlessAxisError(TelCon.BLErrorBitsAl, "sec") + ",";
            else
                retstr += "b,";


            

            // J2K converts the current coordinates to J2000 with UnCookFromNowTo2000 before they
            // are written.
            if (J2K)
            {
                double ra=0;
                double dec=0;
                MyUtil.UnCookFromNowTo2000(TelCon.CurRa, TelCon.CurDec, ref ra, ref dec);
                retstr += ra.ToString() + "," + dec.ToString() + ",";
            }
            else
            {

                retstr += TelCon.CurRa.ToString() + "," + TelCon.CurDec.ToString() + ",";
            }

            // Waits up to 0.2 s, sleeping 1 ms each pass, while the controller has received data
            // but not yet updated its encoders. This way the alt/az read below comes from a
            // finished update whenever one arrives in time.
            long ticsWhenT = System.DateTime.Now.Ticks;


             if (TelCon.scReceivedButNotEncoderUpdated)
             {
                    while (TelCon.scReceivedButNotEncoderUpdated) // another thread may be changing this bool!
                    {
                        if (System.DateTime.Now.Ticks - ticsWhenT > 2000000) // about 1/5 sec
                        {
                        break;
                        }
                    System.Threading.Thread.Sleep(1);
               }
            }
             // Seconds since the last scope reply, used below to extrapolate the position.
             double ti1=(System.DateTime.Now.Ticks - TelCon.scScpReceiveTime.Ticks) /10000000.0;

             double scopeAl = TelCon.ScopeAl;
	        double scopeAz = TelCon.ScopeAz;
	

            // Dead reckoning: speed in °/s × elapsed seconds, in radians, made negative when the
            // encoder is past the move target. For example, 1 °/s for 0.1 s adds about 0.001745
            // rad.
            double sdip = MyUtil.MotorSpeed2DegsPerSec(TelCon.scAlMotSpeed, TelCon.AlMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);
            sdip = sdip * ti1 * CNST.RADSINDEG;
            if (TelCon.scAlMotEncLoc > TelCon.scMoveAlLocation)
            {
                sdip = -sdip;
            }

            double sdip2 = MyUtil.MotorSpeed2DegsPerSec(TelCon.scAzMotSpeed, TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri);
            sdip2 = sdip2 * ti1 * CNST.RADSINDEG;
            if (TelCon.scAzMotEncLoc > TelCon.scMoveAzLocation)
            {
                sdip2 = -sdip2;
            }

            // The extrapolated values are used only while the window's dead-reckoning box is
            // checked; otherwise the stored alt/az is sent.
            if (STW.CBDeadReconning.Checked)
            {
                retstr += (scopeAl + sdip).ToString() + "," + (scopeAz + sdip2).ToString() + ",";
            }
            else
            {
                retstr += scopeAl.ToString() + "," + scopeAz.ToString() + ",";

            }

            retstr += Math.Round(TelCon.scAzMotEncLoc) + "," + Math.Round(TelCon.scAlMotEncLoc) + ",";
            retstr += TelCon.ScopeSiderealTime.ToString() + ",";
            retstr += MyUtil.GetCurrentJulDay().ToString() + ",";
            if (TelCon.AltOpposite)
                retstr += "E,";
            else retstr += "W,";


            retstr += GetAllErrors().ToString();
            return  retstr;

        }
        int GetAllErrors()
        {
            // Low bits hold the limit, blinky and timeout flags, and the calibration point count
            // is shifted into bit 16 and above. Twelve points give 12 << 16 = 786432 plus any flag
            // bits. The count comes from TelCon.PointXP when ASCOMCALSREPORTXPALIGN is set,
            // otherwise from pxpW's PointXP.
            int ret = 0;
            if (TelCon.LimitPlusAz) ret = (int)CONST.ErrorBits.LIMITPLUSAZ;
            
            if (TelCon.LimitMinusAz) ret |= (int)CONST.ErrorBits.LIMITMINUSAZ;
            if (TelCon.LimitPlusAl) ret |= (int)CONST.ErrorBits.LIMITPLUSAL;
            if (TelCon.LimitMinusAl) ret |= (int)CONST.ErrorBits.LIMITMINUSAL;
            if ((TelCon.AlMotorMan) ||  (TelCon.AzMotorMan)) ret |= (int)CONST.ErrorBits.MOTORBLINKY;
            if ((TelCon.scTimeOutA)) ret |= (int)CONST.ErrorBits.SCPTIMEOUT;

            int numCals;
            if ((cfg.Option2Bits & (int)cfgOption2Bits.ASCOMCALSREPORTXPALIGN) > 0)
            {
                numCals = TelCon.PointXP.NumCalPoints;
            }
			      else
			      {
                numCals = TelCon.pxpW.PointXP.NumCalStars;
			      }
			   ret |=   numCals << 16;
            return ret;
        }

        string GetBrushlessAxisError(int Errors, string Axis)
        {
            // Names each set error bit with the axis prefix, each entry ending in ';'. OVERTEMP on
            // 'pri' gives 'pri_overtemp_error;'. With no bits set, it returns '<axis>_no_errors'.
            string retTxt = "";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.GATEDRIVER) != 0)
                retTxt += Axis + "_gate_volts_low;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.OVERCURRENTHARDWARE) != 0)
                retTxt += Axis + "_overCurrent_hardware;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.OVERCURRENT) != 0)
                retTxt += Axis + "_overCurrent_firmware;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.MOTORCURRENT) != 0)
                retTxt += Axis + "_motor_volts_low;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.OVERTEMP) != 0)
                retTxt += Axis + "_overtemp_error;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.NEEDSRESET) != 0)
                retTxt += Axis + "_needs_reset;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.HITSENSORNEG) != 0)
                retTxt += Axis + "_limit-;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.HITSENSORPOS) != 0)
                retTxt += Axis + "_limit+;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.TIMEDOVERCURRENT) != 0)
                retTxt += Axis + "_timed_over_current;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.CHECKSUMERROR) != 0)
                retTxt += Axis + "_checksum_error;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.BISSENCODERERROR) != 0)
                retTxt += Axis + "_biss_encoder_error;";
            if ((Errors & (int)PMACModbus.BrushlessErrorBits.POSITIONERROR) != 0)
                retTxt += Axis + "_position_error;";
            if (retTxt.Length < 1)
                retTxt = Axis + "_no_errors";
            return retTxt;
        }




        internal string GetRedisData()
        {

            // Comma list: RA, Dec, sidereal time, Julian day, azimuth, altitude (in the
            // controller's radians), motor encoders, then S/s, T/t, B/b and E/W. Azimuth comes
            // before altitude here, the reverse of GetAllData.
            string retstr = "";
            retstr +=  TelCon.CurRa.ToString() + "," + TelCon.CurDec.ToString() + ",";
            retstr += TelCon.ScopeSiderealTime.ToString() + ",";
            retstr += MyUtil.GetCurrentJulDay().ToString() + ",";
            retstr += TelCon.ScopeAz.ToString() + ",";
            retstr += TelCon.ScopeAl.ToString() + ",";
            retstr += Math.Round(TelCon.scAzMotEncLoc) + "," + Math.Round(TelCon.scAlMotEncLoc) + ",";
            if (!((TelCon.SlewingNow == false)
                && (TelCon.MovingAxisPrimary == false)
                && (TelCon.MovingAxisSecondary == false)
                && (TelCon.MovingAxisTertiary == false)
                && (TelCon.IsDecPulseGuiding == 0)
                && (TelCon.IsDecPulseGuiding == 0)) || (TelCon.SlewEndedScriptRunning>0))

                retstr += "S,";
            else retstr += "s,";

            if (TelCon.Tracking ||TelCon.BlindTracking)
                retstr += "T,";
            else retstr += "t,";


            if ((TelCon.AlMotorMan) || (TelCon.AzMotorMan))
                retstr += "B,";
            else retstr += "b,";
            if (TelCon.AltOpposite)
                retstr += "E";
            else retstr += "W";
            return retstr;
        }

        private string Wait4AutoFocus(double expLen)
        {
            // Connects the configured focuser if none is connected and remembers doing so, so it
            // can disconnect afterwards. Refuses while an autofocus is queued or running.
            // Otherwise it sets the exposure, queues the run with DoAnAutofocus = 1 and polls
            // every 250 ms while the low three bits are set, up to 961 polls (about 240 s). The
            // reply depends on whether RemoteAutoFocusMessage contains 'Successful'.
            int cnt = 0;
            bool openedIt = false;
            if (TelCon.AFocuser == null)
            {
                String mess = TelCon.ConnectTheFocuser(cfg.AscomFocuser);
                if (!(mess.IndexOf("Success") < 0))
                {
                    openedIt = true;
                }
                else
                {
                    TelCon.RemoteAutoFocusMessage = mess;
                    return ("Problem Connecting Focuser: " + mess);
                }
            }
            if ((TelCon.DoAnAutofocus != 0) || (TelCon.AutoFocusState > 0))
                return ("AutoFocus is currently Running....");

            else
            {
                TelCon.AutoFocusExposeLen = expLen;
                TelCon.DoAnAutofocus = 1;
                TelCon.RemoteAutoFocusMessage = "Trying to Start AutoFocus...";

                while ((TelCon.DoAnAutofocus & 7) > 0)
                {
                    System.Threading.Thread.Sleep(250);
                    // A timeout returns here, before a focuser opened by this call is
                    // disconnected.
                    if (cnt > 960) return ("Timeout in AutoFocus");
                    cnt++;
                }
                if (openedIt)
                {
                    openedIt = false;
                    TelCon.DisconnectFocuser("Ascom AutoFocus Disconnecting...");
                }

                if (!(TelCon.RemoteAutoFocusMessage.IndexOf("Successful") < 0))
                    return "AutoFocus Complete. Message=" + TelCon.RemoteAutoFocusMessage;
                else
                    return "AutoFocus Problem! Message=" + TelCon.RemoteAutoFocusMessage;
            }
        }




        private bool Wait4PhotoInit()
        {
            // Polls every 250 ms while DoAPhotoInitAscom is above 0, giving up after 481 polls
            // (about 120 s). Returns true only when DidAnAscomInit was set, and clears that flag
            // for the next request.
            int cnt = 0;
            while (TelCon.DoAPhotoInitAscom > 0)
            {
                System.Threading.Thread.Sleep(250);
                if (cnt > 480) return false;
                cnt++;
            }

            if (TelCon.DidAnAscomInit)
            {
                TelCon.DidAnAscomInit = false;
                return (true);
            }

            return false;
        }
        private string ManageSkyView()
        {
            // Makes sure the sky view window is open and its star and object catalogs are loaded.
            // A missing window is requested with LetsStartSkyView and waited for in 250 ms steps:
            // up to 21 steps for the window, 21 for stars, then 21 more for both catalogs. Returns
            // an empty string on success or a '-1, 0, ...' message, which the search commands test
            // by length.
            int cnt = 0;

            if (STW.SWin == null)
            {
                STW.LetsStartSkyView = true;

                do
                {
                    System.Threading.Thread.Sleep(250);
                    if (!(STW.SWin == null)) break;
                } while (cnt++ < 20);


                System.Threading.Thread.Sleep(250);
                cnt = 0;
                do
                {
                    System.Threading.Thread.Sleep(250);
                    if (STW.SWin == null || STW.SWin.StarsLoaded == true) break;
                } while (cnt++ < 20);

                System.Threading.Thread.Sleep(250);
            }
            if (STW.SWin == null)
                return "-1, 0, Couldn't Open SkyView";

            if ((!STW.SWin.StarsLoaded) || (!STW.SWin.DSOLoaded))
            {
                cnt = 0;
                while (!STW.SWin.StarsLoaded || !STW.SWin.DSOLoaded)
                {
                    System.Threading.Thread.Sleep(250);
                    if (STW.SWin.StarsLoaded && STW.SWin.DSOLoaded)
                        break;
                    if (cnt >= 20) break;
                    cnt++;
                }
                System.Threading.Thread.Sleep(250);
                if (!STW.SWin.StarsLoaded || !STW.SWin.DSOLoaded)
                    return "-1, 0, SkyView took too long to open.  Try again later....";
            }




            return "";



        }
        internal string AtlasGetFlipWillBe(string rtAscS)
        {
            // Returns 'E' when WillPierBeWestLookingEast is true for the RA parsed from the text,
            // otherwise 'W'.
            double RA = MyUtil.GetDoubleFromString(rtAscS);
            string retVal = "";
            if ((RA > CNST.TWOPI) || (RA < 0.0))
                retVal = "Bad RA in GetFlipWillBe";

            if (TelCon.WillPierBeWestLookingEast(RA, false))
                retVal = "E";
            else retVal = "W";
            return retVal;


        }

        public string CommandString(string Command)
        {
            // Dispatches a text command by substring match, where the first matching branch in
            // source order wins. A longer command name must therefore be tested before any shorter
            // name it contains. Text that matches nothing is sent to the controller as a raw
            // command, and the call waits for its reply.
            LogFunctionCall("CommandString" + Command);


            long tic;





            // Builds RA/Dec from the motor encoders instead of the controller position. It takes
            // ticks plus any brushless error, converts to radians and adds the sine of the primary
            // worm angle scaled by 4.848e-5 rad (ten times RADSINARCSEC). The result is wrapped
            // into 0..2π and put through the quadrant mapping before conversion. The reply is the
            // two radian values separated by a comma.
            if (Command.IndexOf("GetRADecWithFakePEC") >= 0)                   // Support SimpleMessageCorrection
            {
                double mot1 = TelCon.scAzMotEncLoc;
                if (TelCon.scBrushlessController)
                    mot1 += TelCon.BLPositionErrorAz;
                mot1 = (mot1 / TelCon.AzMotorTicksPerRev) * CNST.TWOPI;
                mot1 += Math.Sin(TelCon.APECAz.WormAngle) * 4.848136811095E-05;
                while (mot1 > CNST.TWOPI)
                    mot1 -= CNST.TWOPI;
                while (mot1 < 0.0)
                    mot1 += CNST.TWOPI;
                mot1 = TelCon.AzQuad(mot1);

                double mot2 = TelCon.scAlMotEncLoc;
                if (TelCon.scBrushlessController)
                    mot2 += TelCon.BLPositionErrorAl;
                mot2 = (mot2 / TelCon.AlMotorTicksPerRev) * CNST.TWOPI;
                while (mot2 > CNST.TWOPI)
                    mot2 -= CNST.TWOPI;
                while (mot2 < 0.0)
                    mot2 += CNST.TWOPI;
                mot2 = TelCon.AltQuad(mot2);


                // before we will return the RA and Dec
                TelCon.AltAz2HrDec(mot1, mot2, TelCon.AltOpposite, curLoc);

                return curLoc.HrAz.ToString() + "," + curLoc.DecAlt.ToString();
            }

            if (Command.IndexOf("DoAutoFocus") >= 0)
            {
                // ', ' is turned into '~', so the split only breaks at comma-space pairs.
                // 'DoAutoFocus, 30' gives exposure 30; no parameter gives -1.
                string afCommand = Command.Replace(", ", "~");
                string [] strparm = afCommand.Split("~".ToCharArray());

                double exTm = -1;
                if (strparm.Length > 1)
                {
                    strparm[1] = strparm[1].Trim();
                    exTm = MyUtil.MyConvertToDouble(strparm[1]);
                }
                return Wait4AutoFocus(exTm);
            }
            
            // Tested before RightAscensionJ2000 and DeclinationJ2000, whose names it contains. The
            // reply is J2000 RA in hours and Dec in degrees, separated by ', '.
            if (Command.IndexOf("RightAscensionDeclinationJ2000") >= 0)
            {

                double val = TelCon.CurRa;
                double val2 = TelCon.CurDec;
                MyUtil.UnCookFromNowTo2000(val, val2, ref val, ref val2);
                val *= CNST.HRSINRAD;
                val2 *= CNST.DEGSINRAD;
                return val.ToString() + ", " + val2.ToString();
            }
            if (Command.IndexOf("RightAscensionJ2000") >= 0)
            {
                double val = 0;
                double val2 = 0;
                MyUtil.UnCookFromNowTo2000(TelCon.CurRa, TelCon.CurDec, ref val, ref val2);
                val *= CNST.HRSINRAD;
                String retStr = val.ToString();
                return retStr;
            }
            if (Command.IndexOf("DeclinationJ2000") >= 0)
            {
                double val = TelCon.CurRa;
                double val2 = TelCon.CurDec;
                MyUtil.UnCookFromNowTo2000(val, val2, ref val, ref val2);
                val2 *= CNST.DEGSINRAD;
                return val2.ToString();
            }


            if (Command.IndexOf("GoToPark") >= 0)
            {
                // Expects 'GoToPark, N' with N from 1 to 3. After starting the move, it polls
                // every 100 ms with no timeout until Parking drops to 0. A non-numeric N becomes
                // the exception reply.
                string[] strarr = Command.Split(",".ToCharArray());
                if (strarr.Length < 2)
                    return "Not enough parameters, need which park to GoTo (1,2, or 3)";
                else
                {
                    strarr[1] = strarr[1].Trim(" ,".ToCharArray());
                    int PN = 0;
                    try
                    {
                        PN = Convert.ToInt32(strarr[1]);
                        if ((PN < 1) || (PN > 3))
                            return ("You selected a park number that is not 1, 2, or 3!");
                        if (TelCon.GoToPark(PN) == false)
                            return ("You Didn't set up a Park " + PN.ToString() + " location!  Do this in CalreBex!");
      
                        while (TelCon.Parking > 0)
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                        return ("Successfully Went To Park Location " + PN.ToString());

                    }
                    catch (Exception Ex)
                    {
                        return ("Exception when GoToing Park 1,2, or 3! Ex=" + Ex.Message); 
                    }

                }
            }
            if (Command.IndexOf("SearchComet") >= 0)
            {
                
                // 'SearchComet, name[, lookUp[, closeAfter]]'. Each option is true when its text
                // contains TRUE in any case. The name cannot contain commas because the command is
                // split on them; surrounding spaces are trimmed.
                string[] parstr = Command.Split(",".ToCharArray());
                if (parstr.Length > 1)
                {
                    string stringReturn = ManageSkyView();
			               if (stringReturn.Length == 0)
                    {
                        Boolean lookUp = false;
                        Boolean closeAfter = false;
                        String searchString = parstr[1];   // we always specify the name to search for
                        searchString = searchString.Trim();

                        if (parstr.Length > 2)
                           {
                            String critStr = parstr[2];
                            critStr = critStr.ToUpper();
                            if (!(critStr.IndexOf("TRUE") < 0))
                            {
                                lookUp = true;  // if specified, the catalog jumps to the point in the ephemeris database
                            }
                        }
                        if (parstr.Length > 3)
                        {
                            String critStr = parstr[3];
                            critStr = critStr.ToUpper();
                            if (!(critStr.IndexOf("TRUE") < 0))
                            {
                                closeAfter = true;
                            }
                        }
               
                        string retStr = STW.SWin.SearchForComet(searchString, true, lookUp, closeAfter);
                        return retStr;
                    }
                    else
                        return "-1, 0, Problem with SkyView, try your search later!";

                }
                else
                    return "-1, 0, No Comet Search String Specified!";
            }

            if (Command.IndexOf("SearchAsteroid") >= 0)
            {
                // Same parameter layout as SearchComet, passed to the asteroid search.
                string[] parstr = Command.Split(",".ToCharArray());
                if (parstr.Length > 1)
                {
                    string stringReturn = ManageSkyView();
			               if (stringReturn.Length == 0)
                   {
                        Boolean lookUp = false;
                        Boolean closeAfter = false;
                        // eg. 900 Tycho and 900 Eros
                        String searchString = parstr[1];   // we always specify the name to search for
                        searchString = searchString.Trim();

                        if (parstr.Length > 2)
                           {
                            String critStr = parstr[2];
                            critStr = critStr.ToUpper();
                            if (!(critStr.IndexOf("TRUE") < 0))
                            {
                                lookUp = true;  // if specified, the catalog jumps to the point in the ephemeris database
                            }
                        }
                        if (parstr.Length > 3)
                        {
                            String critStr = parstr[3];
                            critStr = critStr.ToUpper();
                            if (!(critStr.IndexOf("TRUE") < 0))
                            {
                                closeAfter = true;
                            }
                        }
               
                        string retStr = STW.SWin.SearchForAsteroid(searchString, true, lookUp, closeAfter);
                        return retStr;
                    }
                    else
						return "-1, 0, Problem with SkyView, try your search later!";

                }
                else
                    return "-1, 0, No Asteroid Search String Specified!";
            }
        
            if (Command.IndexOf("SearchDatabase") >= 0)
            {
                // 'SearchDatabase, name[, closeAfter]' with the same TRUE rule for the option.
                string[] parstr = Command.Split(",".ToCharArray());
                if (parstr.Length > 1)
                {
                    string stringReturn = ManageSkyView();
			               if (stringReturn.Length == 0)
                    {
                        Boolean closeAfter = false;
                        String searchString = parstr[1];   // we always specify the name to search for
                        searchString = searchString.Trim();

                        if (parstr.Length > 2)
                        {
                            String critStr = parstr[2];
                            critStr = critStr.ToUpper();
                            if (!(critStr.IndexOf("TRUE") < 0))
                            {
                                closeAfter = true;
                            }
                        }
               
                        string retStr = STW.SWin.SearchDatabase(searchString, closeAfter);
                        return retStr;
                    }
                    else
						return "-1, 0, Problem with SkyView, try your search later!";

                }
                else
                    return "-1, 0, No Database Search String Specified!";
            }

            if (Command.IndexOf("DoAPhotoInit") >= 0)
            {
                // Each photo init clears the reply string and done flag, queues its init type,
                // then waits through Wait4PhotoInit. The reply is ASCOMInitString, with an error
                // prefix on timeout or failure.
                TelCon.ASCOMInitString = "";
                TelCon.DidAnAscomInit = false;
                TelCon.DoAPhotoInitAscom = (int)TelControl.AscomPhotoInit.DO_PLAIN_INIT;
                if (Wait4PhotoInit())
                    return TelCon.ASCOMInitString;
                else
                    return "Error in Photo Init " + TelCon.ASCOMInitString;
            }

            if (Command.IndexOf("DoAPhotoOffsetInit") >= 0)
            {
                TelCon.ASCOMInitString = "";
                TelCon.DidAnAscomInit = false;
                TelCon.DoAPhotoInitAscom = (int)TelControl.AscomPhotoInit.DO_PH_OFFSETINIT;
                if (Wait4PhotoInit())
                    return TelCon.ASCOMInitString;
                else
                    return "Error in Photo Offset Init " + TelCon.ASCOMInitString;

            }
            if (Command.IndexOf("DoAPhotoCalibrationInit") >= 0)
            {
                TelCon.ASCOMInitString = "";
                TelCon.DidAnAscomInit = false;
                TelCon.DoAPhotoInitAscom = (int)TelControl.AscomPhotoInit.DO_PH_CALIBRATIONINIT;
                if (Wait4PhotoInit())
                    return TelCon.ASCOMInitString;
                else
                    return "Error in Photo Calibration Init " + TelCon.ASCOMInitString;
            }
            if (Command.IndexOf("DoPlateSolve") >= 0)
            {

                // Expects at least nine ', '-separated tokens: command, image path, RA hours, Dec
                // degrees, FOV X and Y in arcminutes, seconds to keep the window up, priority, and
                // UpdateWCS as text containing TRUE. Conversion errors become a PS3Error reply.
                TelCon.ASCOMInitString = "";
                string[] stringSeparators = new string[] { ", " };
                string[] strPS3 = Command.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
                if (strPS3.Length < 9)  // 7 is before FilePath was added
                    return ("PS3Error! Not enough ComaSpace separated Parameters.");
                else
                {
                    try
                    {
                        string parmStr = strPS3[1];
                        double parm2 = MyUtil.MyConvertToDouble(strPS3[2]);
                        double parm3 = MyUtil.MyConvertToDouble(strPS3[3]);
                         
                        double parm4 = MyUtil.MyConvertToDouble(strPS3[4]);
                        double parm5 = MyUtil.MyConvertToDouble(strPS3[5]);

                        int parm6 = Convert.ToInt32(strPS3[6]);
                        int parm7 = Convert.ToInt32(strPS3[7]);

                        bool parmB = (strPS3[8].ToUpper().IndexOf("TRUE") >= 0);


                        DoCymeRaPlateSolve(parmStr, parm2, parm3, parm4, parm5, parm6, parm7, parmB);


                      



                        // The reply is slots 0 to 10, each followed by ', ', then a text for the
                        // code in slot 11 in place of the number. A code with no listed text adds
                        // nothing.
                        String retStr = "";
                        int VLen;
                        for (VLen = 0; VLen < PlateSolveReturnValues.Length - 1; VLen++)
                        {
                            retStr += PlateSolveReturnValues[VLen].ToString() + ", ";
                        }
                        if (PlateSolveReturnValues[VLen] == (int)MyUtils.CNST.PS3Results.PERFECT_MATCH)
                            retStr += "PlateSolve3 Valid Plate Match!";
                        else if (PlateSolveReturnValues[VLen] == 1.1)
                            retStr += "PlateSolve3 Valid Plate Match! Possible False Solve";
                        else if (PlateSolveReturnValues[VLen] == (int)MyUtils.CNST.PS3Results.UNKNOWN_SOLVE_ERR)
                            retStr += "PlateSolve3 Unknown Error";
                        else if (PlateSolveReturnValues[VLen] == (int)MyUtils.CNST.PS3Results.COULD_NOT_FIND_IMAGE)
                            retStr += "PlateSolve3 FileNotFound";
                        else if (PlateSolveReturnValues[VLen] == (int)MyUtils.CNST.PS3Results.STOPPED)
                            retStr += "PlateSolve3 Stopped while in process";
                        else if (PlateSolveReturnValues[VLen] == (int)MyUtils.CNST.PS3Results.CANT_MATCH)
                            retStr += "PlateSolve3 Couldn't Match Image";
                        else if (PlateSolveReturnValues[VLen] == (int)MyUtils.CNST.PS3Results.CATALOG_NOT_FOUND)
                            retStr += "Couldn't find the PlateSolve3 Catalogs";
                        return retStr;
                    }
                    catch
                    {
                        return ("PS3Error! Exception in converting strings to values.  Check your strings.");
                    }
                }
            }
            if (Command.IndexOf("SyncToCoordinates2000, ") >= 0)
            {
                string[] stringSeparators = new string[] { ", " };
                string[] strsp = Command.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
                if (strsp.Length < 3)
                    return ("SyncToCoordinates2000 Error! Not enough ComaSpace separated Parameters.");
                else
                {
                    try
                    {
                        double ra = Convert.ToDouble(strsp[1]) * CNST.RADSINHRS;
                        double de = Convert.ToDouble(strsp[2]) * CNST.RADSINDEG;
				          MyUtil.FullyCookFrom2000toNow(ra, de, ref ra,ref de); // SYNCING DOESN'T NUTATE



                        Coordinates altaz = new Coordinates();
                        TelCon.RaDec2AltAz(TelCon.GetHourAngleScpTm(ra, TelCon.ScopeTime), de, cfg.SiteLatitude * CNST.RADSINDEG, altaz);


                        if (altaz.DecAlt < 0.0)
                        {
                            return ("Can't sync below horizon!");
                        }

                        StarReading initStar = new StarReading();
                        initStar.Ra = ra;
                        initStar.Hr = TelCon.GetHourAngleScpTm(ra, TelCon.ScopeTime);
                        initStar.Dec = de;
                        TelCon.OffsetInit(initStar, TelCon.AltOpposite, true,false);
                        return ("Sync2000OK");

                    }
                    catch (Exception Ex)
                    {
                        return ("Exception in CommandString: SyncToCoordinates2000. Err=" + Ex.Message); 
                    }
                }
            }

            // Same parsing and horizon test as the sync above, but the star is added as a
            // calibration point with no catalog index.
            if (Command.IndexOf("SyncCalToCoordinates2000, ") >= 0)
            {
                string[] stringSeparators = new string[] { ", " };
                string[] strsp = Command.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
                if (strsp.Length < 3)
                    return ("SyncCalToCoordinates2000 Error! Not enough ComaSpace separated Parameters.");
                else
                {
                    try
                    {

                        double ra = Convert.ToDouble(strsp[1]) * CNST.RADSINHRS;
                        double de = Convert.ToDouble(strsp[2]) * CNST.RADSINDEG;
                        MyUtil.FullyCookFrom2000toNow(ra, de, ref ra, ref de); // SYNCING DOESN'T NUTATE



                        Coordinates altaz = new Coordinates();
                        TelCon.RaDec2AltAz(TelCon.GetHourAngleScpTm(ra, TelCon.ScopeTime), de, cfg.SiteLatitude * CNST.RADSINDEG, altaz);

                        if (altaz.DecAlt < 0.0)
                        {
                            return ("Can't syncCal below horizon!");
                        }

                        StarReading initStar = new StarReading();
                        initStar.Ra = ra;
                        initStar.Hr = TelCon.GetHourAngleScpTm(ra, TelCon.ScopeTime);
                        initStar.Dec = de;
                        TelCon.AddInitPoint(initStar, (int) CymeRaWin.Catalog.NONEINDEX, TelCon.AltOpposite);

                        return ("SyncCal2000OK");
                    }
                    catch (Exception Ex)
                    {
                        return ("Exception in CommandString: SyncCalToCoordinates2000. Err=" + Ex.Message);
                    }
                }
            }

            if (Command.IndexOf("SolvedAngle") >= 0)
            {
                return TelCon.PlateSolveCameraAngle.ToString();
            }


            if (Command.IndexOf("GetAllData") >= 0)
            {
                 return GetAllData(false);
            }
            // Raw brushless position errors in ticks, primary first.
            if (Command.IndexOf("GetPositionError") >= 0)
            {
                return ((TelCon.BLPositionErrorAz.ToString() + "," + TelCon.BLPositionErrorAl.ToString()));
            }

            
         
            if (Command.IndexOf("GetRedisData") >= 0)
            {                
                return GetRedisData();
            }



            if (Command.IndexOf("GetFlipWillBe") >= 0)
            {
                // The RA is parsed from the whole command text.
                double RA = MyUtil.GetDoubleFromString(Command);
                string retVal = "";
                if ((RA > CNST.TWOPI) || (RA < 0.0))
                    retVal = "Bad RA in GetFlipWillBe";

                if (TelCon.WillPierBeWestLookingEast(RA, false))
                    retVal = "E";
                else retVal = "W";
                return retVal;
            }





            if (Command.IndexOf("Blinky") >= 0)
            {
                if ((TelCon.AlMotorMan) ||  (TelCon.AzMotorMan)) return "1";
                return "0";               
            }
						
            if (Command.IndexOf("GetMotorEncoders") >= 0)
            {
                // Motor encoder angles in degrees, plus the scope's millisecond counter.
                double tim = TelCon.scScpMilliseconds;
                double val = TelCon.scAzMotEncLoc / TelCon.AzMotorTicksPerRev * CNST.TWOPI;
                double val2 = TelCon.scAlMotEncLoc / TelCon.AlMotorTicksPerRev * CNST.TWOPI;

                return (val * CNST.DEGSINRAD).ToString() + ", " + (val2 * CNST.DEGSINRAD).ToString() + ", " + tim.ToString();
            }

            if (Command.IndexOf("CalreBexStatus") >= 0)
            {
                return (STW.GetStatusString());
            }

            if (Command.IndexOf("Satellite") >= 0)
            {
                if (Command.IndexOf("SatelliteOpenWindow") >= 0)
                {
                    if (TelCon.scSatTrackingWinUp)
                        return "Satellite Window is already up";
                    return (STW.InitSatTrackWin());
                }

                if (TelCon.scSatTrackingWinUp)
                {
                    return STW.SatTrackWin.ProcessSatelliteCommand(Command);



                }
                return "Satellite Window is not open, please open!";



            }

            // The reply ends with '#'. With PECALWAYSLIVE it is the primary worm angle in degrees.
            // Otherwise, once PEC is synchronised, it is scScpTemp divided by 2.56, and -1.0
            // before that.
            if (Command.IndexOf("PECIDX#") >= 0)
            {
                if ((cfg.Option3Bits & (int)cfgOption3Bits.PECALWAYSLIVE) > 0)
                {
                    return (Math.Round((TelCon.APECAz.WormAngle * CNST.DEGSINRAD), 2)).ToString() + "#";
                }
                else if (TelCon.pecSynched)
                {
                    double tempval = TelCon.scScpTemp;
                    tempval /= 2.56;
                    tempval = Math.Round(tempval, 2);
                    return tempval.ToString() + "#";
                }
                else
                    return "-1.0#";
            }
            if (Command.IndexOf("GetWormAnglePri") >= 0)
            {
               LogFunctionCall("PriWormAngle="+ (TelCon.APECAz.WormAngle * CNST.DEGSINRAD).ToString());
                return TelCon.APECAz.WormAngle.ToString();
            }

            if (Command.IndexOf("GetWormAngleSec") >= 0)
            {
                LogFunctionCall("SecWormAngle=" + (TelCon.APECAl.WormAngle * CNST.DEGSINRAD).ToString());
                return TelCon.APECAl.WormAngle.ToString();
            }
            if (Command.IndexOf("GetKeypad") >= 0)
            {
                // Reports a single key: the first one held, in the order Enter, Escape, Left,
                // Right, Up, Down, Speed.
                if (TelCon.KEnter) return "KEnter";
                else if (TelCon.KEscape) return "KEscape";
                else if (TelCon.KLeft) return "KLeft";
                else if (TelCon.KRight) return "KRight";
                else if (TelCon.KUp) return "KUp";
                else if (TelCon.KDown) return "KDown";
                else if (TelCon.KSpeed) return "KSpeed";
                else return "KNone";
            }
            if (Command.IndexOf("FocusC") >= 0)
            {
                LogFunctionCall("CommandStringResponse=No Focuser");
                return "No Focuser";
            }
            if (Command.IndexOf("CloseCalreBex") >= 0)
            {
                LogFunctionCall("Forcing CalreBex to close");
                STW.ForceClose = true;
                return "No Focuser";
            }
            if (Command.IndexOf("RunCymeRaScript") >= 0)
            {
                LogFunctionCall("RunCymeRaScript=" + Command);
                // 'RunCymeRaScript, path': an existing file is handed to the window through
                // ScriptFilename and DoScriptFilename. The reply comes at once, before the script
                // finishes.
                string[] sparm = Command.Split(",".ToCharArray());
                if (sparm.Length > 1)
                {
                    if (System.IO.File.Exists(sparm[1]))
                    {
                        STW.ScriptFilename = sparm[1];
                        STW.DoScriptFilename = true;
                        return "Starting Script";
                    }
                    else
                    {
                        LogFunctionCall("File not found in RunCymeRaScript=" + Command);
                        return "FileNotFound in RunCymeRaScript";
                    }
                }
                else
                {
                    LogFunctionCall("File not found in RunCymeRaScript=" + Command);
                    return "FileNotFound in RunCymeRaScript";
                }
            }



            // Fallback path. A literal backslash-r pair becomes a carriage return and the text is
            // left in scASCOMString. The call spins until scASCOMReturnString is non-empty or
            // cfg.TimeInterval × 8 ms pass (50 gives 400 ms). The reply slot is cleared after
            // reading, so the next command starts empty.
            if (Command.IndexOf("\\r") >= 0)
            {
                Command = Command.Replace("\\r", "\r");  // replace these two characters with the return character
            }
            TelCon.scASCOMString = Command;
            tic = System.Environment.TickCount;
            do
            {
                if (System.Environment.TickCount > tic + (cfg.TimeInterval * 8))
                {
                    return ("Timeout,..");

                }
            }
            while (TelCon.scASCOMReturnString.Length < 1);

            String StringToRet = TelCon.scASCOMReturnString;
            TelCon.scASCOMReturnString = "";

            return StringToRet;
        }

        public Boolean CommandBool(String Command)
        {
            LogFunctionCall("CommandBool");
            // Leaves the command in scASCOMBoolString and spins for cfg.TimeInterval plus the
            // command's length in milliseconds. When connected it always returns true, without
            // reading any reply.
            if (!bConnected)
                return false;
            TelCon.scASCOMBoolString = Command;
            long tic = System.Environment.TickCount;
            while (true)
            {
                if (System.Environment.TickCount > tic + cfg.TimeInterval + Command.Length)
                {
                    break;
                }
            }
            return true;
        }

        public void CommandBlind(String Command)
        {
            LogFunctionCall("CommandBlind");
            // Only stores the text in scASCOMBlindString; the call does not wait.
            TelCon.scASCOMBlindString = Command;
        }

        #endregion Internal
        public static void LogFunctionCall(string fc)
        {
            // When LOGASCOMCALLS is set, appends one timestamped line with the text and the
            // current RA (hours) and Dec (degrees). Nothing is written while TelCon is null. All
            // exceptions are swallowed, so logging never fails a driver call.
            try
            {
                bool DebugMode;
                if (TelCon == null)
                {
                    int tempOb = MyUtils.MyUtil.GetIntFromFile("Option2Bits", MyUtils.CNST.DataPath + "CymeRa.cfg");
                    DebugMode = ((tempOb & (int)cfgOption2Bits.LOGASCOMCALLS) != 0);
                }
                else
                    DebugMode = ((cfg.Option2Bits & (int)cfgOption2Bits.LOGASCOMCALLS) != 0);
                if (!DebugMode) return;

                if (TelCon == null) return;


                System.IO.StreamWriter sw = System.IO.File.AppendText(MyUtils.MyUtil.GetLogFileName("ASCOMCalls_", ".txt"));
                sw.WriteLine(MyUtils.MyUtil.MakeTimeStamp(System.DateTime.Now, true) + " " + fc + " RA=" + (TelCon.CurRa * CNST.HRSINRAD).ToString() +
                    " Dec=" + (TelCon.CurDec * CNST.DEGSINRAD).ToString());

                sw.Close();

            }
            catch
            {
                
            }
        }
    }
}
