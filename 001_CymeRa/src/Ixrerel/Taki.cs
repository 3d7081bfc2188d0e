/*
 * Drives a telescope mount and its optional rotator and focuser through the servo controller state
 * inherited from ServoComm. TakiAction configures the ports, creates the PointXP pointing model
 * wrapper pxpW and starts a 100 ms timer whose handler runs TakiTimer for the two main axes and
 * FocusRotateTimer for the rotator and focuser. Each TakiTimer pass refreshes the controller-based
 * clock and reads the encoders through GetCurrentLocation, which converts them to RA/Dec via the
 * model. It then handles keys, parking, homing and meridian flips, and commands each axis either
 * through the staged SlewAzimuth/SlewAltitude moves or at tracking rates from GetOffsetRates.
 * Alignment (OffsetInit, AddInitPoint, Initialize) and park/unpark rewrite the encoder locations
 * and the model. All of this shares RealRADecGoal, the InTimer pass flag and ScopeTime.
 */
using System;
using System.Linq;
using MaxIm;

namespace Ixrerel
{
    class Taki : ServoCommNS.ServoComm
    {
        /// <summary>
        /// Pier-side flag kept in step with AltOpposite and scLookingEast by AltQuad, the alignment
        /// methods and TUnPark.
        /// </summary>
        internal bool InitLookingEast = false;
        /// <summary>
        /// Pointing model wrapper that does every encoder-to-sky conversion here (CtoEnc and
        /// EnctoC). It is created in TakiAction after cfg is assigned.
        /// </summary>
        internal PointXPByCyreren pxpW;
        internal PECTables PTables;
        internal bool IsInitialized;
        bool StopFocuser;
        internal bool FocuserIsMoving;
        double FocuserCommand;
        /// <summary>
        /// Static, so the last focuser target is shared by every instance; FocuserTimer issues a
        /// move-to only when FocuserCommand differs from it.
        /// </summary>
        static double LastFocuserCommand;
        /// <summary>
        /// Azimuth error in radians (desired minus current encoder azimuth), written by
        /// GetOffsetRates and passed to the controller with tracking moves.
        /// </summary>
        internal double GAzError;
        /// <summary>
        /// Altitude error in radians, written by GetOffsetRates. The controller altitude update in
        /// TakiTimer also checks it.
        /// </summary>
        internal double GAlError;

        internal bool AdjustAnglesWinUp;
        internal bool EncoderErrorWinUp;
        internal bool AnglesChartWinUp;
        /// <summary>
        /// While any of Up, Down, CW or CCW is set, TakiTimer drives the matching motor toward a
        /// far target and skips all tracking for that pass.
        /// </summary>
        internal bool Up;
        internal bool Down;
        internal bool CW;
        internal bool CCW;
        /// <summary>
        /// Selects the pan rate instead of the slew rate for those button-driven moves.
        /// </summary>
        internal bool Pan;
        internal bool ManualPECRecordArmed;
        internal bool AutoPECRecordArmed;
        internal bool ManualPECPlayArmed;

        /// <summary>
        /// Keypad state decoded from scKeyBits at every TakiTimer pass: bit 1 left, 2 right, 4 up,
        /// 8 down, 16 speed, 32 enter, 64 escape.
        /// </summary>
        internal bool KLeft;
        internal bool KRight;
        internal bool KUp;
        internal bool KDown;
        internal bool KSpeed;
        internal bool KEnter;
        internal bool KEscape;
        /// <summary>
        /// Set from OptionBits bit 4096 in TakiAction and TakiDoItAgain.
        /// </summary>
        internal bool AllRed;

        internal Coordinates TakiAltAz;
        ConfigCntrl.Config cfg;

        internal double PECScale = 20.0;

        internal PECTable PEFileTable;
        internal PECTable PEAverageTable;
        internal PECTable PEControllerTable;

        /// <summary>
        /// Gates LogFunctionCall; while false nothing is appended to ASCOMCalls.txt.
        /// </summary>
        internal bool Logging = false;
        /// <summary>
        /// While PrimHomeState or SecHomeState is above zero, TakiTimer returns before any tracking
        /// or slewing.
        /// </summary>
        internal int PrimHomeState = 0;
        internal int SecHomeState = 0;
        internal bool DefaultIsOffsetInit = true;
        internal bool ScopeInitialized;

        /// <summary>
        /// Radians. TakiAction seeds it from the config, and Initialize later replaces it with the
        /// value the pointing model implies.
        /// </summary>
        internal double ScopeLatitude;
        internal double ScopeLongitude;
        /// <summary>
        /// Degrees, copied from the config. GetCurrentLocation converts it to radians for the
        /// classical alt/az calculation.
        /// </summary>
        internal double SiteLatitude;

        private bool _tracking = false;
        internal bool Tracking
        {
            get
            {
                return this._tracking;
            }
            set
            {
                this._tracking = value;
            }
        }
        internal bool TrackRotator = false;
        internal bool LTracking = false;
        internal bool SlewingNow = false;
        /// <summary>
        /// Park state machine read at the end of TakiTimer: 2 means Move2Park must be issued again
        /// once the axes stop, 1 means wait for AtPark, 0 means idle.
        /// </summary>
        internal int Parking = 0;
        bool _parked = true;
        /// <summary>
        /// Each change is written to the trace output. Disconnect persists the value as WasParked,
        /// and TakiAction restores it from that setting.
        /// </summary>
        internal bool Parked
        {
            get
            {
                return this._parked;
            }
            set
            {
                System.Diagnostics.Trace.WriteLine("Set Parked = " + value.ToString());
                this._parked = value;
            }
        }
        internal bool MoveWestLookingEast = false;

        /// <summary>
        /// When set while not initialized in an equatorial mode, TakiTimer runs the azimuth motor
        /// at sidereal rate. It is cleared on every pass once ScopeInitialized is true.
        /// </summary>
        internal bool BlindTracking = false;
        internal bool CanUse2Focusers = false;
        /// <summary>
        /// Chooses the speed used by CalTempOffset: 2 selects pan rates, 3 selects guide rates,
        /// anything else selects slew rates.
        /// </summary>
        internal int CntrlrMode = 0;
        /// <summary>
        /// True when the altitude encoder angle lies on the far side of the pole (see AltQuad). It
        /// selects the pier polarity used in conversions and the sign of button moves.
        /// </summary>
        internal bool AltOpposite = false;
        /// <summary>
        /// Forces GetAltitudeRads and GetAzimuthRads into the motor-versus-scope encoder
        /// supervisory check even when not slewing. The meridian-flip path sets it.
        /// </summary>
        internal bool NotPolite = false;
        internal bool SlewingAz;
        internal bool SlewingAl;
        internal bool DoManualFlip;

        /// <summary>
        /// Last scope-encoder and motor-encoder altitudes, after the southern mirroring, recorded
        /// by each GetAltitudeRads call.
        /// </summary>
        internal double GAlScp;
        internal double GAlMot;

        /// <summary>
        /// Counts consecutive passes run from OnTimedTEvent. Only the first one of a run is written
        /// to the debug log.
        /// </summary>
        private int TTCnt;
        private System.Timers.Timer tTimer;
        internal DateTime StartTime;
        /// <summary>
        /// ParRate is the parallactic rate factor that drives rotator tracking. ParAngle and
        /// RotAngle are refreshed by RotatorTimer and GetRotAngle.
        /// </summary>
        internal double ParRate;
        internal double ParAngle;
        internal double RotAngle;
        private bool RotMotHandpad;
        private bool SlewingRotator;
        private bool StartedTimer;
        /// <summary>
        /// One-shot latches: UpdateConfigurationFromController acts on each controller
        /// configuration only the first time it is reported.
        /// </summary>
        private bool NotGotRot;
        private bool NotGotMot;
        /// <summary>
        /// Last focuser position and moving flag written to FPosition.txt; AscomFocuser rewrites
        /// the file only when either one differs.
        /// </summary>
        private double LPosition;
        private bool LIsMoving;
        /// <summary>
        /// Latches the first received controller packet so the encoder baseline and servo clock are
        /// reset exactly once.
        /// </summary>
        private bool lrec1st;
        /// <summary>
        /// When set, TakiTimer appends a CompareTwoRoutines dump on each of the next 21 passes and
        /// then clears it.
        /// </summary>
        internal bool LogDebug;
        /// <summary>
        /// Controller-derived time. Every sidereal-time call here passes DateTime.Now.Ticks minus
        /// ScopeTime.Ticks so the result refers to this clock.
        /// </summary>
        internal DateTime ScopeTime;
        /// <summary>
        /// Rate passed with the frozen-declination altitude move in TakiTimer.
        /// </summary>
        internal const double InternalPulldown = 100000.0;
        /// <summary>
        /// Counts timer ticks up to 500 so that the one-time rebuild at 60 runs only once.
        /// </summary>
        private int otect = 0;
        /// <summary>
        /// Set after the delayed rebuild in OnTimedTEvent; TakiTimer will not unpark before then.
        /// </summary>
        internal bool FullyBuilt = false;
        /// <summary>
        /// Desired encoder position for the current goal at this instant, filled by GetOffsetRates
        /// and read by the frozen-declination code.
        /// </summary>
        private Coordinates DesiredNow = new Coordinates();

        internal Taki(ConfigCntrl.Config c)
        {
            TakiAction(c);
        }

        /// <summary>
        /// Runs the full TakiAction setup again on an existing instance, which also creates another
        /// timer and another pointing model.
        /// </summary>
        internal void Taki2(ConfigCntrl.Config c)
        {
            TakiAction(c);
        }

        /// <summary>
        /// Writes PXPData.txt with model round trips at four test positions, first for the
        /// configured latitude and then for its mirror. The second sign flip at the end of pass 1
        /// restores the original latitude. Initialize runs after every change so the model matches
        /// the latitude in use.
        /// </summary>
        internal void LogThePointXPStuff()
        {
            string FileName = "PXPData.txt";
            try
            {
                // Any failure to delete, such as a missing file, is ignored; the log is then
                // rebuilt by appending.
                System.IO.File.Delete(Utils2.DocumentsUtils.getDocumentsDir() + FileName);
            }
            catch
            {
            }
            string MountType = "Equatorial";
            if (pxpW.PointXP.IsAltAz) MountType = "Alt/Az";
            else if (pxpW.PointXP.IsGEM) MountType = "GEM";
            System.IO.StreamWriter outputFile = System.IO.File.AppendText(Utils2.DocumentsUtils.getDocumentsDir() + FileName);
            outputFile.WriteLine("********************");
            outputFile.WriteLine("Mounting type is: " + MountType);
            outputFile.WriteLine("********************");
            outputFile.WriteLine("");
            outputFile.Close();
            pxpW.ClearStars();
            Initialize();

            for (int pass = 0; pass < 2; pass++)
            {
                if (pass == 1)
                {
                    outputFile = System.IO.File.AppendText(Utils2.DocumentsUtils.getDocumentsDir() + FileName);
                    outputFile.WriteLine("");
                    outputFile.WriteLine("");
                    outputFile.Close();
                }
                // The test altitude near the pole equals the absolute latitude in radians, e.g. 40
                // degrees gives 0.698 rad.
                double PoleAlt = Math.Abs(cfg.SiteLatitude * .01745329251994);
                // Azimuth 270 degrees (west) at 10 degrees altitude.
                LogThePXPData(4.7123889803838, 0.1745329251994, "Western Horizon", FileName);
                // 350 degrees azimuth, 10 degrees west of north; in the south 190 degrees is used,
                // 10 degrees west of south.
                double PoleAz = 6.108652381979;
                if (cfg.SiteLatitude < 0.0) PoleAz = 3.3161255787885997;
                LogThePXPData(PoleAz, PoleAlt, "West of pole", FileName);
                // 10 degrees east of north, or 170 degrees in the south, i.e. 10 degrees east of
                // the visible pole.
                PoleAz = 0.1745329251994;
                if (cfg.SiteLatitude < 0.0) PoleAz = 2.9670597283898;
                LogThePXPData(PoleAz, PoleAlt, "East of pole", FileName);
                // Azimuth 90 degrees (east) at 10 degrees altitude.
                LogThePXPData(1.5707963267946, 0.1745329251994, "Eastern Horizon", FileName);
                // Negates the latitude so the second pass exercises the other hemisphere; two
                // passes return it to its starting sign.
                cfg.SiteLatitude = 0.0 - cfg.SiteLatitude;
                pxpW.ClearStars();
                Initialize();
            }
        }

        /// <summary>
        /// Converts one site alt/az test point to hour angle and declination, adds local sidereal
        /// time to get RA, then runs CtoEnc and EnctoC for both pier polarities, 1 and -1. It
        /// appends the forward and round-trip results to the file named by fn.
        /// </summary>
        private void LogThePXPData(double Az, double Al, string name, string fn)
        {
            double st = SiderealTime(((double)cfg.SiteLongitude * 0.01745329251994), DateTime.Now.Ticks - this.ScopeTime.Ticks);
            Coordinates sky = new Coordinates();
            Coordinates enc = new Coordinates();
            Coordinates back = new Coordinates();
            this.Altaz2Radec(Al, Az, (double)cfg.SiteLatitude * 0.01745329251994, sky);
            // Altaz2Radec returns an hour-angle-like value, so sidereal time is added to make RA;
            // only the upper overflow needs wrapping because both terms are non-negative.
            sky.HrAz += st;
            while (sky.HrAz > 6.28318530718) sky.HrAz -= 6.28318530718;
            System.IO.StreamWriter outputFile = System.IO.File.AppendText(Utils2.DocumentsUtils.getDocumentsDir() + fn);
            outputFile.WriteLine("***********");

            // Polarity 1 is written as LE=False and -1 as LE=True, matching how HrDec2AltAz maps
            // AltOpposite to -1.
            this.pxpW.CtoEnc(st, sky.HrAz, sky.DecAlt, 1, out enc.DecAlt, out enc.HrAz);
            this.pxpW.EnctoC(st, enc.DecAlt, enc.HrAz, out back.HrAz, out back.DecAlt);
            outputFile.WriteLine("Lat=" + cfg.SiteLatitude.ToString() + " SiteAz=" + MyUtils.ToStrings.Rads2Degs(Az) + " SiteAl=" + MyUtils.ToStrings.Rads2Degs(Al) + "   " + name);
            outputFile.WriteLine("LE=False CToEnc: RA=" + MyUtils.ToStrings.Rads2Time(sky.HrAz) + " (" + MyUtils.ToStrings.Rads2Degs(sky.HrAz) + ") De=" + MyUtils.ToStrings.Rads2Degs(sky.DecAlt) +
                " Az=" + MyUtils.ToStrings.Rads2Degs(enc.HrAz) + " Al=" + MyUtils.ToStrings.Rads2Degs(enc.DecAlt));
            outputFile.WriteLine("EncToC: Az=" + MyUtils.ToStrings.Rads2Degs(enc.HrAz) + " Al=" + MyUtils.ToStrings.Rads2Degs(enc.DecAlt) +
                " RA=" + MyUtils.ToStrings.Rads2Time(back.HrAz) + " (" + MyUtils.ToStrings.Rads2Degs(back.HrAz) + ") De=" + MyUtils.ToStrings.Rads2Degs(back.DecAlt));
            outputFile.WriteLine("");

            this.pxpW.CtoEnc(st, sky.HrAz, sky.DecAlt, -1, out enc.DecAlt, out enc.HrAz);
            this.pxpW.EnctoC(st, enc.DecAlt, enc.HrAz, out back.HrAz, out back.DecAlt);
            outputFile.WriteLine("LE=True CToEnc: RA=" + MyUtils.ToStrings.Rads2Time(sky.HrAz) + " (" + MyUtils.ToStrings.Rads2Degs(sky.HrAz) + ") De=" + MyUtils.ToStrings.Rads2Degs(sky.DecAlt) +
                " Az=" + MyUtils.ToStrings.Rads2Degs(enc.HrAz) + " Al=" + MyUtils.ToStrings.Rads2Degs(enc.DecAlt));
            outputFile.WriteLine("EncToC: Az=" + MyUtils.ToStrings.Rads2Degs(enc.HrAz) + " Al=" + MyUtils.ToStrings.Rads2Degs(enc.DecAlt) +
                " RA=" + MyUtils.ToStrings.Rads2Time(back.HrAz) + " (" + MyUtils.ToStrings.Rads2Degs(back.HrAz) + ") De=" + MyUtils.ToStrings.Rads2Degs(back.DecAlt));
            outputFile.Close();
        }

        /// <summary>
        /// Derives the pier side from an altitude encoder angle and returns the angle unchanged.
        /// North: outside plus or minus pi/2 means opposite, e.g. 2.0 rad gives true. South, where
        /// angles are mirrored: pi/2 to 3pi/2 inclusive means opposite. It writes AltOpposite,
        /// scLookingEast and InitLookingEast, so every altitude read also updates the pier side.
        /// </summary>
        private double AltQuad(double Alt)
        {
            if (cfg.SiteLatitude >= 0.0)
                AltOpposite = (Alt > 1.570796326795 || Alt < -1.570796326795);
            else
                AltOpposite = !(Alt > 4.7123889803850005 || Alt < 1.570796326795);
            scLookingEast = AltOpposite;

            // Either branch leaves InitLookingEast and scLookingEast equal to AltOpposite.
            if ((AltOpposite != InitLookingEast) && (cfg.AlignmentMode == 2))
                InitLookingEast = AltOpposite;
            else
                InitLookingEast = scLookingEast = AltOpposite;
            return Alt;
        }

        /// <summary>
        /// Pass-through counterpart to AltQuad; azimuth needs no side handling.
        /// </summary>
        private double AzQuad(double Az)
        {
            return Az;
        }

        /// <summary>
        /// Wraps an angle into 0 to 2pi by whole turns, e.g. 7.0 becomes 0.717 and -0.5 becomes
        /// 5.783; exactly 2pi is left as is.
        /// </summary>
        private static double WrapRads(double a)
        {
            while (a > 6.28318530718) a -= 6.28318530718;
            while (a < 0.0) a += 6.28318530718;
            return a;
        }

        /// <summary>
        /// Returns the altitude axis angle in radians and picks the encoder source from option bits
        /// in priority order. Option2Bits 4194304 selects the scope encoder. OptionBits 8388608
        /// selects the Gurl combination, 131072 the motor encoder, and 262144 the supervised motor
        /// encoder. Without bit 8 the supervision also applies while slewing or NotPolite; bit 8
        /// alone selects the scope encoder, and the default is the motor. Every path goes through
        /// AltQuad, so the pier side is refreshed as a side effect.
        /// </summary>
        internal double GetAltitudeRads()
        {
            // Ticks to radians: location divided by ticks per revolution, times 2pi.
            double MotAl = scAlMotEncLoc / AlMotorTicksPerRev * 6.28318530718;
            double ScpAl = scAlScpEncLoc / AlScopeTicksPerRev * 6.28318530718;
            // In the southern hemisphere both angles are mirrored as 2pi minus the angle, e.g. 0.5
            // becomes 5.783; exactly 0 stays 0 because of the wrap.
            if (cfg.SiteLatitude < 0.0)
            {
                ScpAl = 6.28318530718 - ScpAl;
                if (ScpAl >= 6.28318530718) ScpAl -= 6.28318530718;
                MotAl = 6.28318530718 - MotAl;
                if (MotAl >= 6.28318530718) MotAl -= 6.28318530718;
            }
            GAlScp = ScpAl;
            GAlMot = MotAl;

            if ((cfg.Option2Bits & 4194304) != 0) return AltQuad(ScpAl);

            if ((cfg.OptionBits & 8388608) != 0)//Gurl
            {
                double GurlAl;
                // Option2Bits 2048 or 4096 lets Gurl.GetDecPosition combine the raw motor and
                // scope counts.
                if (((cfg.Option2Bits & 2048) != 0) || ((cfg.Option2Bits & 4096) != 0))
                    GurlAl = Gurl.GetDecPosition(AlMotEncRaw, scAlMotAtAlTick, AlScpEncRaw, scAlScpGurlOffset);
                else
                {
                    // Otherwise the position is the scope encoder location plus the motor travel
                    // since scAlMotAtAlTick, both turned into radians.
                    GurlAl = scAlScpEncLoc / AlScopeTicksPerRev * 6.28318530718;
                    GurlAl += (AlMotEncRaw - scAlMotAtAlTick) / AlMotorTicksPerRev * 6.28318530718;
                }
                if (cfg.SiteLatitude < 0.0)
                {
                    GurlAl = 6.28318530718 - GurlAl;
                    if (GurlAl >= 6.28318530718) GurlAl -= 6.28318530718;
                }
                return AltQuad(GurlAl);
            }

            if ((cfg.OptionBits & 131072) != 0) return AltQuad(MotAl);

            if (((cfg.OptionBits & 262144) != 0) || (((cfg.OptionBits & 8) == 0) && (SlewingAl || NotPolite)))
            {
                // AlEncSupervisory is in arcminutes; e.g. 30 allows 0.00873 rad between motor and
                // scope before the motor is rebased.
                if (Math.Abs(MotAl - ScpAl) > cfg.AlEncSupervisory * (.01745329251994 / 60.0))
                {
                    double NewLoc;
                    // Shifts the motor location by the scope-minus-motor difference in motor ticks
                    // so both agree. The sign flips in the south because the angles were mirrored.
                    // E.g. 0.01 rad at 1,000,000 ticks per rev moves it by 1591.5 ticks.
                    if (cfg.SiteLatitude < 0.0)
                        NewLoc = scAlMotEncLoc - (double)AlMotorTicksPerRev * ((ScpAl - MotAl) / 6.28318530718);
                    else
                        NewLoc = scAlMotEncLoc + (double)AlMotorTicksPerRev * ((ScpAl - MotAl) / 6.28318530718);
                    scSetNewAlMotLoc(NewLoc, false);
                    // After a rebase the scope reading is returned, because the motor value just
                    // read is stale.
                    return AltQuad(ScpAl);
                }
                return AltQuad(MotAl);
            }

            if ((cfg.OptionBits & 8) != 0) return AltQuad(ScpAl);

            return AltQuad(MotAl);
        }

        /// <summary>
        /// Returns the azimuth axis angle in radians with the same kind of source priority as
        /// GetAltitudeRads. OptionBits 4194304 selects Gurl, then bit 1 the motor encoder,
        /// Option2Bits 8388608 the scope encoder, then bit 2 or the slewing/NotPolite case for
        /// supervision. Azimuth is never mirrored for the south. Every non-Gurl result is wrapped
        /// into 0 to 2pi.
        /// </summary>
        internal double GetAzimuthRads()
        {
            if ((cfg.OptionBits & 4194304) != 0)//Gurl
            {
                double GurlAz;
                // Option2Bits 512 or 1024 lets Gurl.GetRAPosition combine the raw motor and scope
                // counts; otherwise scope location plus motor travel since scAzMotAtAzTick is
                // used.
                if (((cfg.Option2Bits & 512) != 0) || ((cfg.Option2Bits & 1024) != 0))
                    GurlAz = Gurl.GetRAPosition(AzMotEncRaw, scAzMotAtAzTick, AzScpEncRaw, scAzScpGurlOffset);
                else
                {
                    GurlAz = scAzScpEncLoc / AzScopeTicksPerRev * 6.28318530718;
                    GurlAz += (AzMotEncRaw - scAzMotAtAzTick) / AzMotorTicksPerRev * 6.28318530718;
                }
                return AzQuad(GurlAz);
            }

            double MotAz = scAzMotEncLoc / AzMotorTicksPerRev * 6.28318530718;
            double ScpAz = scAzScpEncLoc / AzScopeTicksPerRev * 6.28318530718;

            if ((cfg.OptionBits & 1) != 0) return AzQuad(WrapRads(MotAz));

            if ((cfg.Option2Bits & 8388608) != 0) return AzQuad(WrapRads(ScpAz));

            if (((cfg.OptionBits & 2) != 0) || (((cfg.OptionBits & 8) == 0) && (SlewingAz || NotPolite)))
            {
                // AzEncSupervisory is in arcminutes; beyond it the motor location is moved onto
                // the scope reading and the scope value is returned.
                if (Math.Abs(MotAz - ScpAz) > cfg.AzEncSupervisory * (.01745329251994 / 60.0))
                {
                    double NewLoc = scAzMotEncLoc + (double)AzMotorTicksPerRev * ((ScpAz - MotAz) / 6.28318530718);
                    scSetNewAzMotLoc(NewLoc, false);
                    return AzQuad(WrapRads(ScpAz));
                }
                return AzQuad(WrapRads(MotAz));
            }

            if ((cfg.OptionBits & 8) != 0) return AzQuad(WrapRads(ScpAz));

            return AzQuad(WrapRads(MotAz));
        }

        /// <summary>
        /// Runs on a thread-pool thread every 100 ms. It does the one-time delayed model rebuild
        /// and runs TakiTimer or FocusRotateTimer whenever the inherited timeout counters pass
        /// their thresholds.
        /// </summary>
        private void OnTimedTEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            // At the 60th tick, about 6 s after start: reload model errors from the config, reset
            // the servo clock, take a fresh encoder baseline and allow unparking.
            if (otect == 60)
            {
                pxpW.ClearStars();
                pxpW.PXPErrorsFromConfig();
                ResetServoClock();
                UpdateAlAzEncDiff();
                FullyBuilt = true;
            }
            if (otect < 500) otect++;

            // scTakiTimerTO belongs to the base class. Once it exceeds 6 it is cleared and the
            // mount pass runs from here, with forced true unless the scope controller is faked.
            if (scTakiTimerTO > 6)
            {
                scTakiTimerTO = 0;
                if (scFakeA)
                    TakiTimer(false);
                else
                {
                    if (((cfg.OptionBits & 8192) != 0) && (TTCnt == 0))
                        MyUtils.MyUtil.AddDebugLine("Doing Scope Timer Manually =" + TTCnt.ToString() + " RASet=" + MyUtils.ToStrings.Rads2Time(RealRADecGoal.HrAz));
                    TTCnt++;
                    TakiTimer(true);
                }
            }
            else
            {
                // Any tick below the threshold ends a run of manual passes.
                TTCnt = 0;
            }

            // Same scheme for the focuser/rotator pass with a threshold of 3; forced is true
            // unless the focuser/rotator controller is faked.
            if (scFocusRotateTimerTO > 3)
            {
                scFocusRotateTimerTO = 0;
                FocusRotateTimer(!scFakeB);
            }
        }

        /// <summary>
        /// Builds the runtime state from a config. It sets up the base class, allocates three
        /// 256-entry PEC tables, starts the 100 ms timer and opens the scope port. The
        /// focuser/rotator port is opened only if it is separate and OptionBits 16 or 32 is set. It
        /// then creates the model and blocks until the base class reports initialization before
        /// loading model errors, resetting the servo clock and setting process priority.
        /// </summary>
        internal void TakiAction(ConfigCntrl.Config c)
        {
            // PineMt is true only when PineMt.txt exists in the documents folder.
            MyUtils.CNST.PineMt = System.IO.File.Exists(Utils2.DocumentsUtils.getDocumentsDir() + "PineMt.txt");
            scSetupCfg(c);
            // Any WasParked value above zero starts the session parked.
            Parked = (c.WasParked > 0);
            PEControllerTable.PTable = new double[256];
            PEFileTable.PTable = new double[256];
            PEAverageTable.PTable = new double[256];
            PTables = new PECTables();
            StartTime = DateTime.Now;

            tTimer = new System.Timers.Timer(100.0);
            tTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedTEvent);
            tTimer.AutoReset = true;
            tTimer.Enabled = true;
            TakiAltAz = new Coordinates();

            cfg = c;

            CanUse2Focusers = ((cfg.OptionBits & 16384) != 0);

            // Refraction is on unless OptionBits bit 256 is set.
            DoesRefraction = (cfg.OptionBits & 256) == 0;

            // Alignment mode 0 uses the site latitude; the other modes use plus or minus pi/2 by
            // hemisphere until Initialize derives a value from the model.
            if (cfg.AlignmentMode == 0)
                ScopeLatitude = cfg.SiteLatitude * .01745329251994;
            else
            {
                if (cfg.SiteLatitude < 0) ScopeLatitude = -1.5707963267946;
                else ScopeLatitude = 1.5707963267946;
            }

            // Bit 8192 is the same bit that gates every AddDebugLine call in this class.
            scsp.ProtoDebug = (cfg.OptionBits & 8192) != 0;

            ScopeLongitude = cfg.SiteLongitude * .01745329251994;
            SiteLatitude = c.SiteLatitude;
            scInitPort(c.ComPort, cfg.OptionBits, cfg.TimeInterval);
            // Bits 16 and 32 are the ones TUnPark, SetPark and GoToPark test for rotator and
            // focuser handling.
            if ((cfg.ComPort != cfg.FRCommPort) && (((cfg.OptionBits & 16) != 0) || ((cfg.OptionBits & 32) != 0)))
            {
                scInitFRPort(c.FRCommPort, cfg.FRTimerInterval);
            }

            LIsMoving = true;//Don't send anything yet.
            FocuserIsMoving = false;
            // FocuserTimer counts this down while the focuser is stopped; FocuserIsMoving stays
            // true until it reaches zero.
            FocusSettle = 3;

            // Deletes any FCommands.txt left from earlier so AscomFocuser does not act on an old
            // command.
            if (System.IO.File.Exists(Utils2.DocumentsUtils.getDocumentsDir() + "FCommands.txt"))
            {
                System.IO.File.Delete(Utils2.DocumentsUtils.getDocumentsDir() + "FCommands.txt");
            }

            pxpW = new Ixrerel.PointXPByCyreren(this, cfg);

            AscomFocuser();

            if (scRotator) TrackRotator = true;

            // Spins without sleeping or timing out until the base class sets scIsInitialized.
            while (!scIsInitialized)
                ;

            AllRed = (cfg.OptionBits & 4096) != 0;

            pxpW.PXPErrorsFromConfig();
            IsInitialized = true;

            ResetServoClock();

            SetProcessPriority();
        }

        /// <summary>
        /// Re-applies the refraction and AllRed bits and reopens the scope port with a new config,
        /// leaving the timer, model and PEC tables untouched.
        /// </summary>
        internal void TakiDoItAgain(ConfigCntrl.Config c)
        {
            cfg = c;

            DoesRefraction = (cfg.OptionBits & 256) == 0;

            AllRed = (cfg.OptionBits & 4096) != 0;
            scInitPort(c.ComPort, cfg.OptionBits, cfg.TimeInterval);
        }

        internal bool Initialized()
        {
            return ScopeInitialized;
        }


        /// <summary>
        /// Clears every motion intent (button flags, tracking, slew flags, parking, rate adders,
        /// moving-axis flags) and sends zero-rate moves to both axes. The encoder supervision, pot
        /// checks and several TakiTimer paths use it.
        /// </summary>
        internal void StopScopeMotors()
        {
            Up = Down = CW = CCW = false;
            Tracking = false;
            SlewingAz = false;
            SlewingAl = false;
            TrackRotator = false;
            Parking = 0;
            DecRateAdder = RARateAdder = 0.0;
            scMoveAzMotLoc(0.0, 0.0, 0.0);
            scMoveAlMotLoc(0.0, 0.0, 0.0);
            MovingAxisPrimary = false;
            MovingAxisSecondary = false;
        }

        /// <summary>
        /// Stops rotator tracking and sends zero-rate moves to the focuser and rotator.
        /// </summary>
        internal void StopRotFocMotors()
        {
            TrackRotator = false;
            scMoveFocMotLoc(0.0, 0.0);
            scMoveRotMotLoc(0.0, 0.0);
            MovingAxisTertiary = false;
        }


        /// <summary>
        /// Reads both axes, which also refreshes the pier side, and converts through the pointing
        /// model at the current ScopeTime.
        /// </summary>
        internal void GetRaDec(Coordinates c)
        {
            this.AltAz2HrDec(this.GetAzimuthRads(), this.GetAltitudeRads(), this.AltOpposite, c);
        }

        internal void GetRaDec(double Alt, double Az, Coordinates c)
        {
            this.AltAz2HrDec(Alt, Az, this.AltOpposite, c);
        }

        /// <summary>
        /// Moves the rotator to an absolute angle the short way round. E.g. from 0.2 rad to 6.1 rad
        /// the arc is 5.9, at least pi, so the target becomes 6.1 - 2pi = -0.183 and it turns back
        /// 0.383 rad. The tick target is then moved by whole revolutions until it lies within half
        /// a revolution of the multi-turn motor location.
        /// </summary>
        internal void MoveRotatorToAngle(double Rads)
        {
            this.SlewingRotator = true;
            // Cleared here and reset by the controller when the move ends; RotatorTimer then ends
            // SlewingRotator so tracking can resume.
            this.scRotStopped = false;
            double newAngle = Rads;
            double RotStart = this.GetRotAngle();
            double RotArc = newAngle - RotStart;
            if (RotArc >= 0.0)
            {
                if (RotArc >= 3.14159265359)
                {
                    newAngle -= 6.28318530718;
                }
            }
            else if (RotArc < -3.14159265359)
            {
                newAngle += 6.28318530718;
            }
            newAngle = (newAngle / 6.28318530718) * RotMotorTicksPerRev;
            while ((this.scRotMotEncLoc - newAngle) > (RotMotorTicksPerRev / 2.0)) newAngle += RotMotorTicksPerRev;
            while ((newAngle - this.scRotMotEncLoc) > (RotMotorTicksPerRev / 2.0)) newAngle -= RotMotorTicksPerRev;
            this.scMoveRotMotLoc(newAngle, RotSlewRate);
        }

        /// <summary>
        /// Redefines the current rotator position as the given angle without moving the motor.
        /// </summary>
        internal void InitRotator(double Angle)
        {
            this.scSetNewRotMotLoc((Angle / 6.28318530718) * RotMotorTicksPerRev);
        }

        /// <summary>
        /// Converts the motor location to an angle in 0 to 2pi, caching it in RotAngle; e.g. 1.25
        /// revolutions gives pi/2.
        /// </summary>
        internal double GetRotAngle()
        {
            RotAngle = this.scRotMotEncLoc / RotMotorTicksPerRev;
            RotAngle *= 6.28318530718;
            while (RotAngle < 0.0) RotAngle += 6.28318530718;
            while (RotAngle >= 6.28318530718) RotAngle -= 6.28318530718;
            return RotAngle;
        }

        /// <summary>
        /// Dir true turns positive, false negative, by Rads from the current angle;
        /// MoveRotatorToAngle then picks the shorter path.
        /// </summary>
        internal void MoveRotatorField(bool Dir, double Rads)
        {
            double newAngle = this.GetRotAngle();
            if (Dir)
                newAngle += Rads;
            else
                newAngle -= Rads;
            this.MoveRotatorToAngle(newAngle);
        }

        /// <summary>
        /// Runs on each focus/rotate pass. Enter or Escape with RotHandSlow or RotHandFast drive
        /// the rotator at pan or slew rate, and releasing both stops it. Otherwise, when tracking
        /// and not slewing, it drives at the parallactic rate. A target of 150,000,000 ticks is far
        /// enough that the motor simply runs at the given rate.
        /// </summary>
        private void RotatorTimer()
        {
            double TicksDesired = 150000000.0;
            // Any tick count below 200 is replaced with 200000 so the angle and rate divisions
            // stay finite.
            if (RotMotorTicksPerRev < 200) RotMotorTicksPerRev = 200000;
            this.GetRotAngle();

            this.ParRate = this.ParallacticRate(this.ScopeLatitude, this.CurrentAl, this.CurrentAz);
            ParAngle = this.ParallacticAngle(this.ScopeLatitude, this.CurHr, this.CurDec);

            if (this.KEnter && this.RotHandSlow)
            {
                this.RotMotHandpad = true;
                this.scMoveRotMotLoc(-TicksDesired, this.RotPanRate);
            }
            else if (this.KEscape && this.RotHandSlow)
            {
                this.RotMotHandpad = true;
                this.scMoveRotMotLoc(TicksDesired, this.RotPanRate);
            }
            else if (this.KEnter && this.RotHandFast)
            {
                this.RotMotHandpad = true;
                this.scMoveRotMotLoc(-TicksDesired, this.RotSlewRate);
            }
            else if (this.KEscape && this.RotHandFast)
            {
                this.RotMotHandpad = true;
                this.scMoveRotMotLoc(TicksDesired, this.RotSlewRate);
            }
            else if (!this.KEscape && !this.KEnter && this.RotMotHandpad)
            {
                this.RotMotHandpad = false;
                this.scMoveRotMotLoc(0.0, 0.0);
            }
            else if (this.TrackRotator && !this.SlewingRotator)
            {
                // The track rate is the sidereal rate for this tick count scaled by ParRate; a
                // negative product reverses the far target and makes the rate positive.
                double tr = MyUtils.MyUtil.TicksPerRev2SiderealRate(RotMotorTicksPerRev) * this.ParRate;
                if (tr < 0.0)
                {
                    tr = -tr; TicksDesired = -TicksDesired;
                }
                this.scMoveRotMotLoc(TicksDesired, tr);
            }
            if (this.scRotStopped) this.SlewingRotator = false;
        }

        /// <summary>
        /// Moves the focuser with backlash takeup. Going inward with ReverseAmount of zero or more,
        /// or outward with a negative ReverseAmount, it first overshoots to Distance -
        /// ReverseAmount and sets scFocusState 1. FocuserTimer then finishes at FocusSetpoint. E.g.
        /// from 2.0 to 1.5 with 0.1 it goes to 1.4 and then out to 1.5.
        /// </summary>
        private void FocusToDist(double Distance)
        {
            this.FocusSetpoint = Distance;
            if ((this.FocusSetpoint < FocusLocation) && (this.ReverseAmount >= 0.0))
            {
                this.scFocStopped = false;
                this.MoveFocusTo(Distance - this.ReverseAmount, FocSlewRate);
                this.scFocusState = 1;
            }
            else if ((this.FocusSetpoint > FocusLocation) && (this.ReverseAmount < 0.0))
            {
                this.scFocStopped = false;
                this.MoveFocusTo(Distance - this.ReverseAmount, FocSlewRate);
                this.scFocusState = 1;
            }
            else
            {
                this.scFocStopped = false;
                this.MoveFocusTo(Distance, FocSlewRate);
            }
        }

        /// <summary>
        /// Dispatches numbered focuser commands: 1-6 run to a limit at slew, pan or guide rate, 7
        /// moves to Value, 8 halts and 9 defines the current position. 10 and 11 set the limits and
        /// 12 sets the backlash amount. Any rate left below 10 gets a default first.
        /// </summary>
        internal void FocuserControl(int command, double Value)
        {
            if (FocSlewRate < 10) FocSlewRate = 1000000;
            if (FocPanRate < 10) FocPanRate = 50000;
            if (FocGuideRate < 10) FocGuideRate = 5000;
            if (command == 8)//Halt
            {
                // Halting means targeting the current location at zero rate.
                MoveFocusTo(FocusLocation, 0.0);
            }
            else if (command == 1)//Sr Out
            {
                MoveFocusTo(OutLimit, FocSlewRate);
            }
            else if (command == 2)//Sr In
            {
                MoveFocusTo(InLimit, FocSlewRate);
            }
            else if (command == 3)//Pan Out
            {
                MoveFocusTo(OutLimit, FocPanRate);
            }
            else if (command == 4)//Pan In
            {
                MoveFocusTo(InLimit, FocPanRate);
            }
            else if (command == 5)//Guide Out
            {
                MoveFocusTo(OutLimit, FocGuideRate);
            }
            else if (command == 6)//Guide In
            {
                MoveFocusTo(InLimit, FocGuideRate);
            }
            else if (command == 7)//Move To
            {
                FocusToDist(Value);
            }
            else if (command == 12)//Rev Amount
            {
                ReverseAmount = Value;
            }
            else if (command == 10)//Set In
            {
                InLimit = Value;
            }
            else if (command == 11)//Set Out
            {
                OutLimit = Value;
            }
            else if (command == 9)//Initialize
            {
                // When scFocuser2 is set, the rotator motor carries the focuser and
                // RotMotorTicksPerRev is its scale. The position is redefined without motion.
                if (scFocuser2) scSetNewRotMotLoc(Value * RotMotorTicksPerRev);
                else scSetNewFocMotLoc(Value * FocMotorTicksPerInch);
                FocusSetpoint = Value;
            }
        }

        /// <summary>
        /// Focuser travel limits in the units scaled by FocMotorTicksPerInch; MoveFocusTo clamps
        /// every target to them.
        /// </summary>
        internal double InLimit;
        internal double OutLimit;
        /// <summary>
        /// Backlash overshoot; its sign chooses which direction of travel gets the two-step
        /// approach in FocusToDist.
        /// </summary>
        private double ReverseAmount;
        private double FocusSetpoint;

        /// <summary>
        /// Zero only on the first FuocuserTimer call, so Focuser.cfg is read once.
        /// </summary>
        private int FocuserCounter = 0;

        private int FocusSettle;
        private bool FocMotHandpad;

        /// <summary>
        /// Focuser pass. It reads Focuser.cfg once and updates the settle count and moving flag. It
        /// then acts on a new ASCOM target, handpad buttons, a pending halt and the second backlash
        /// step, and finally refreshes FocusLocation from the encoder.
        /// </summary>
        private void FocuserTimer()
        {
            double TicksDesired = 1500000000.0;

            if (FocuserCounter == 0)
            {
                String FocPath = Utils2.DocumentsUtils.getDocumentsDir() + "Focuser.cfg";
                if (System.IO.File.Exists(FocPath))
                {
                    OutLimit = MyUtils.MyUtil.GetDoubleFromFile("OutLimit=", FocPath);
                    InLimit = MyUtils.MyUtil.GetDoubleFromFile("InLimit=", FocPath);
                    ReverseAmount = MyUtils.MyUtil.GetDoubleFromFile("Reversal=", FocPath);
                }
            }
            FocuserCounter++;
            // Three consecutive stopped passes are needed before FocuserIsMoving drops; any motion
            // restarts the count at 3.
            if (this.scFocStopped)
            {
                if (FocusSettle > 0) FocusSettle--;
            }
            else
            {
                FocusSettle = 3;
            }

            FocuserIsMoving = (FocusSettle != 0);

            // A new FocuserCommand from AscomFocuser becomes a move-to (command 7), including its
            // backlash handling.
            if (this.FocuserCommand != LastFocuserCommand)
            {
                LastFocuserCommand = FocuserCommand;
                this.FocuserControl(7, this.FocuserCommand);
            }

            if (this.KEnter && this.FocHandSlow)
            {
                this.FocMotHandpad = true;
                if (scFocuser2)
                    this.scMoveRotMotLoc(-TicksDesired, this.RotPanRate);
                else
                    this.scMoveFocMotLoc(-TicksDesired, this.FocPanRate);
            }
            else if (this.KEscape && this.FocHandSlow)
            {
                this.FocMotHandpad = true;
                if (scFocuser2)
                    this.scMoveRotMotLoc(TicksDesired, this.RotPanRate);
                else
                    this.scMoveFocMotLoc(TicksDesired, this.FocPanRate);
            }
            // This chain starts with a fresh if, so it is evaluated even when a slow-button branch
            // above ran; its last branch stops the motor on release.
            if (this.KEnter && this.FocHandFast)
            {
                this.FocMotHandpad = true;
                if (scFocuser2)
                    this.scMoveRotMotLoc(-TicksDesired, this.RotSlewRate);
                else
                    this.scMoveFocMotLoc(-TicksDesired, this.FocSlewRate);
            }
            else if (this.KEscape && this.FocHandFast)
            {
                this.FocMotHandpad = true;
                if (scFocuser2)
                    this.scMoveRotMotLoc(TicksDesired, this.RotSlewRate);
                else
                    this.scMoveFocMotLoc(TicksDesired, this.FocSlewRate);
            }
            else if (!this.KEscape && !this.KEnter && this.FocMotHandpad)
            {
                this.FocMotHandpad = false;
                if (scFocuser2)
                    this.scMoveRotMotLoc(0.0, 0.0);
                else
                    this.scMoveFocMotLoc(0.0, 0.0);
            }

            // A Halt line read by AscomFocuser is served here by holding the current location.
            if (this.StopFocuser)
            {
                this.StopFocuser = false;
                this.MoveFocusTo(FocusLocation, 0.0);
            }

            // Both checks run in order in the same pass: once settled during the backlash step the
            // motor is held, and the final approach to FocusSetpoint is then sent when the
            // controller reports stopped.
            if ((scFocusState > 0) && (FocusSettle == 0))
            {
                this.MoveFocusTo(FocusLocation, 0.0);
            }

            if ((this.scFocusState == 1) && this.scFocStopped)
            {
                this.MoveFocusTo(this.FocusSetpoint, FocSlewRate);
                this.scFocusState = 0;
            }

            // FocusLocation is derived from whichever motor carries the focuser, with the same
            // 200000 default for an unset scale.
            if (scFocuser2)
            {
                if (RotMotorTicksPerRev < 200) RotMotorTicksPerRev = 200000;
                FocusLocation = this.scRotMotEncLoc / RotMotorTicksPerRev;
            }
            else
            {
                if (FocMotorTicksPerInch < 200) FocMotorTicksPerInch = 200000;
                FocusLocation = this.scFocMotEncLoc / FocMotorTicksPerInch;
            }
        }

        /// <summary>
        /// Clamps the target to InLimit..OutLimit, treating an OutLimit of 0 as 4.0, and converts
        /// to ticks of the motor in use. E.g. with InLimit 0.5 and OutLimit 0 a request for 5
        /// becomes 4.
        /// </summary>
        private void MoveFocusTo(double Location, double Rate)
        {
            if (OutLimit == 0.0) OutLimit = 4.0;
            if (Location < InLimit) Location = InLimit;
            if (Location > OutLimit) Location = OutLimit;

            if (scFocuser2)
            {
                double NewAngle = Location * RotMotorTicksPerRev;
                this.scMoveRotMotLoc(NewAngle, Rate);
            }
            else
            {
                double NewAngle = Location * FocMotorTicksPerInch;
                this.scMoveFocMotLoc(NewAngle, Rate);
            }
        }


        /// <summary>
        /// Converts horizon altitude and azimuth to hour angle and declination for latitude lat,
        /// all in radians. The hour angle is wrapped into 0 to 2pi. The declination sine is clamped
        /// to plus or minus 0.999999999 so Asin stays in its domain. Callers add sidereal time to
        /// obtain RA.
        /// </summary>
        internal void Altaz2Radec(double alt, double azm, double lat, Coordinates c)
        {
            double temp;

            temp = Math.Atan2(-Math.Sin(6.28318530718 - azm), Math.Cos(lat) * Math.Tan(alt) - Math.Sin(lat) * Math.Cos(6.28318530718 - azm));
            while (temp >= 6.28318530718) temp -= 6.28318530718;
            while (temp < 0.0) temp += 6.28318530718;

            c.HrAz = temp;

            temp = Math.Sin(lat) * Math.Sin(alt) + Math.Cos(lat) * Math.Cos(alt) * Math.Cos(azm);
            if (temp > .999999999) temp = .999999999; if (temp < -.999999999) temp = -.999999999;
            temp = Math.Asin(temp);

            c.DecAlt = temp;
        }

        /// <summary>
        /// Waits for TakiTimer to begin a fresh pass (it sets StartedTimer) and then finish it
        /// (InTimer back to 0), polling every 20 ms. It gives up 1200 ms after the start, and
        /// returns at once for a faked or timed-out controller. The alignment methods call it so
        /// they read encoders refreshed by a complete pass.
        /// </summary>
        internal void Wait4NextComm()
        {
            if (scFakeA) return;
            if (scTimeOutA) return;

            long TimeOut = 1200;
            long st;
            st = Environment.TickCount;
            this.StartedTimer = false;
            while (!this.StartedTimer)
            {
                if (Environment.TickCount - st > TimeOut) return;
                this.scsp.Sleep(20);
            }
            while (this.InTimer != 0)
            {
                if (Environment.TickCount - st > TimeOut) return;
                this.scsp.Sleep(20);
            }
        }
        /// <summary>
        /// One-star sync. It asks the model for the encoder alt/az of RealRADecGoal.HrAz and sr.Dec
        /// on the non-forced polarity and rewrites all four encoder locations to match. It then
        /// rebaselines the encoder drift check, marks the scope initialized, targets the current
        /// position and starts tracking. Callers must set RealRADecGoal.HrAz first, as TUnPark
        /// does.
        /// </summary>
        internal void OffsetInit(StarReading sr, bool LookingEast)
        {
            if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("DoingOffsetInit");
            this.Wait4NextComm();
            Coordinates c = new Coordinates();
            this.HrDec2AltAz(this.RealRADecGoal.HrAz, sr.Dec, c, false);
            double cAl = this.GetAltitudeRads();
            if (cAl == sr.Dec) { cAl = sr.Ra; }

            this.AltOpposite = LookingEast;
            InitLookingEast = scLookingEast = AltOpposite;

            // Mirrors into the southern encoder convention: values below pi/2 get 2pi added and
            // the result is 2pi minus that. E.g. 0.5 becomes -0.5 and 2.0 becomes 4.283.
            if (cfg.SiteLatitude < 0.0)
            {
                if (c.DecAlt < 1.570796326795) c.DecAlt += 6.28318530718;
                c.DecAlt = 6.28318530718 - c.DecAlt;
            }

            // Angle fraction of a turn times ticks per revolution, for motor and scope encoders on
            // both axes.
            this.scSetNewAlMotLoc(this.AlMotorTicksPerRev * (c.DecAlt / 6.28318530718), true);
            this.scSetNewAlScpLoc(this.AlScopeTicksPerRev * (c.DecAlt / 6.28318530718), true);
            this.scSetNewAzMotLoc(this.AzMotorTicksPerRev * (c.HrAz / 6.28318530718), true);
            this.scSetNewAzScpLoc(this.AzScopeTicksPerRev * (c.HrAz / 6.28318530718), true);
            // New encoder baseline; CheckAlEncoder and CheckAzEncoder measure drift relative to
            // this moment.
            this.UpdateAlAzEncDiff();

            ScopeInitialized = true;

            double cal1 = this.GetAltitudeRads();
            double caz1 = this.GetAzimuthRads();
            if (cal1 == caz1) cal1 = caz1;


            Coordinates ck = new Coordinates();
            this.AltAz2HrDec(caz1, cal1, this.AltOpposite,ck );

            // ScopeInitialized must already be true here, otherwise RADecSetpoint2Here turns
            // tracking off and returns.
            this.RADecSetpoint2Here();
            this.Tracking = true;
            this.Parked = false;
            this.Parking = 0;
            this.TrackRotator = true;
            scSetControllerAltitude(this.GetAltitudeRads());//CheckControllerConfiguration.
            this.DoingInit = false;
        }

        /// <summary>
        /// Adds or replaces an alignment star and always returns true. With no stars, or when
        /// re-doing star 0 while exactly one exists, it first clears the model and syncs the
        /// encoders to the target like OffsetInit. Otherwise it records the star at the current
        /// encoder position. which below 0 appends a star, otherwise it replaces that index. Both
        /// paths recalibrate through Initialize and retarget to the current position.
        /// </summary>
        internal bool AddInitPoint(StarReading sr, int which, bool LookingEast)
        {
            if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("DoingAddInitPointInit");
            this.Wait4NextComm();
            if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("AddInitPoint:  RA=" + MyUtils.ToStrings.Rads2Time(sr.Hr) + " Dec=" + MyUtils.ToStrings.Rads2Degs(sr.Dec));
            // Also refreshes JulDay, which SiderealTime writes and which is stored with the star.
            this.LocalSiderealTime = this.SiderealTime(((double)this.cfg.SiteLongitude * 0.01745329251994), DateTime.Now.Ticks - this.ScopeTime.Ticks);
            StarReading sr2 = new StarReading();
            this.AltOpposite = LookingEast;
            InitLookingEast = scLookingEast = AltOpposite;

            if ((this.pxpW.PointXP.NumCalStars == 0) || (((which == 0) && (this.pxpW.PointXP.NumCalStars == 1))))
            {
                this.pxpW.ClearStars();
                Coordinates c = new Coordinates();

                this.HrDec2AltAz(this.RealRADecGoal.HrAz, sr.Dec, c, false);

                if (cfg.SiteLatitude < 0.0)
                {
                    if (c.DecAlt < 1.570796326795) c.DecAlt += 6.28318530718;
                    c.DecAlt = 6.28318530718 - c.DecAlt;
                }


                this.scSetNewAlMotLoc(this.AlMotorTicksPerRev * (c.DecAlt / 6.28318530718), true);
                this.scSetNewAlScpLoc(this.AlScopeTicksPerRev * (c.DecAlt / 6.28318530718), true);
                this.scSetNewAzMotLoc(this.AzMotorTicksPerRev * (c.HrAz / 6.28318530718), true);
                this.scSetNewAzScpLoc(this.AzScopeTicksPerRev * (c.HrAz / 6.28318530718), true);
                this.UpdateAlAzEncDiff();

                sr.Alt = this.GetAltitudeRads();
                sr.Az = this.GetAzimuthRads();
                this.AltOpposite = LookingEast;
                InitLookingEast = scLookingEast = AltOpposite;

                // The star is stored with the target coordinates from RealRADecGoal, not sr.Hr and
                // sr.Dec, paired with the encoder readings just taken.
                if (which < 0)
                    this.pxpW.AddStar("",
                       this.RealRADecGoal.HrAz, this.RealRADecGoal.DecAlt,
                     sr.Alt, sr.Az,
                         this.LocalSiderealTime, this.JulDay);
                else
                    this.pxpW.UpdateStar(which, "",
                      this.RealRADecGoal.HrAz, this.RealRADecGoal.DecAlt,
                     sr.Alt, sr.Az,
                         this.LocalSiderealTime, this.JulDay);

                this.Initialize();

                this.ScopeInitialized = true;
                this.RADecSetpoint2Here();
                this.Tracking = true;
                this.Parked = false;
                this.Parking = 0;
                this.TrackRotator = true;
                this.scSetControllerAltitude(this.GetAltitudeRads());
                this.pxpW.Changed = true;
                this.DoingInit = false;
            }
            else
            {
                sr.Alt = this.GetAltitudeRads();
                sr.Az = this.GetAzimuthRads();
                this.AltOpposite = LookingEast;
                InitLookingEast = scLookingEast = AltOpposite;
                if (which < 0)
                    this.pxpW.AddStar("",
                          this.RealRADecGoal.HrAz, this.RealRADecGoal.DecAlt,
                    sr.Alt, sr.Az,
                        this.LocalSiderealTime, this.JulDay);
                else
                    this.pxpW.UpdateStar(which, "",
                        this.RealRADecGoal.HrAz, this.RealRADecGoal.DecAlt,
                    sr.Alt, sr.Az,
                        this.LocalSiderealTime, this.JulDay);

                this.Initialize();
                this.RADecSetpoint2Here();
                this.scSetControllerAltitude(this.GetAltitudeRads());
                this.UpdateAlAzEncDiff();
                this.pxpW.Changed = true;
                this.DoingInit = false;
            }
            return true;
        }

        /// <summary>
        /// Target RA (HrAz) and Dec (DecAlt) in radians. TakiTimer advances it each pass by the
        /// rate adders times elapsed seconds and drives the axes toward it.
        /// </summary>
        internal Coordinates RealRADecGoal = new Coordinates();
        internal bool DoesRefraction = true;

        /// <summary>
        /// Local sidereal time minus Ra, with only negative results wrapped; e.g. LST 1.0 and Ra
        /// 2.0 give 5.283.
        /// </summary>
        internal double GetHourAngle(double Ra, long dtd)
        {
            double st = SiderealTime(((double)cfg.SiteLongitude * 0.01745329251994), dtd);
            double temp = st - Ra;
            while (temp < 0.0) temp += 6.28318530718;
            return temp;
        }

        internal bool StarLoadedWithoutCalculations = false;
        /// <summary>
        /// Starts a slew by setting the goal and flags; TakiTimer performs the motion. With
        /// AlignmentMode bit 2 and OptionBits 128 clear, it returns false when the target needs the
        /// other pier side. In mode 2 it also flags a flip when the target's side of the meridian
        /// disagrees with scLookingEast.
        /// </summary>
        internal bool Slew(double ra, double de)
        {
            bool LookingEast;

            if ((this.cfg.AlignmentMode & 2) != 0 && (this.cfg.OptionBits & 128) == 0)
            {
                LookingEast = this.WillPierBeWestLookingEast(ra);
                if (LookingEast != AltOpposite) return false;
            }

            if (cfg.AlignmentMode == 2) //Polar method - Fuzzy meridian check
            {
                double tHA = GetHourAngle(ra, 0);
                // Hour angles below pi become negative and the rest stay positive, so the sign
                // says which side of the meridian the target is on.
                if (tHA < Math.PI) tHA -= (2.0 * Math.PI);
                if ((((tHA < 0.0) && scLookingEast) || ((tHA > 0.0) && (!scLookingEast))))
                {
                    notInFuzzyButNeedToFlip = true;
                }
            }
            SlewStarted = true;
            this.RealRADecGoal.HrAz = ra;
            this.RealRADecGoal.DecAlt = de;
            this.Parked = false;
            this.LTracking = this.Tracking = true;
            this.TrackRotator = true;
            // ForceSlew makes the next pass start staged slews on both axes whatever the current
            // error.
            this.ForceSlew = true;
            this.SlewingSeg2Az = this.SlewingSeg1Az = false;
            this.SlewingSeg2Al = this.SlewingSeg1Al = false;
            this.SlewingNow = true;
            this.MovingAxisPrimary = this.MovingAxisSecondary = false;
            this.RARateAdder = this.DecRateAdder = 0.0;
            if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("TelescopeControlEngine: Starting Slew to: RA=" + (this.RealRADecGoal.HrAz * 3.8197186342054).ToString() + " Dec=" + (this.RealRADecGoal.DecAlt * 57.29577951308).ToString());
            return true;
        }
        internal bool notInFuzzyButNeedToFlip = false;

        /// <summary>
        /// Commands the azimuth motor by the angle between here and NewAngle, converted to ticks
        /// and added to the current motor location. Unless OptionBits 16777216 is set outside mode
        /// 2, the shorter way is used. E.g. from 0.1 to 6.2 the move is -0.183 rad instead of +6.1.
        /// An exactly equal angle returns false with no move.
        /// </summary>
        internal bool MoveRaAz(double NewAngle)
        {
            double Here = this.GetAzimuthRads();

            if (NewAngle == Here) return false;

            double ForceCloserPier = NewAngle - Here;

            if ((((this.cfg.OptionBits & 16777216) != 0) && (!(cfg.AlignmentMode == 2))))
            {
            }
            else
            {
                if (ForceCloserPier > 0.0)
                {
                    if (ForceCloserPier > 3.14159265359)
                    {
                        ForceCloserPier = ((6.28318530718 - NewAngle) + Here) * -1.0;
                    }
                }
                else
                {
                    if (ForceCloserPier < -3.14159265359)
                    {
                        ForceCloserPier = 6.28318530718 - Here + NewAngle;
                    }
                }
            }
            ForceCloserPier = (ForceCloserPier / 6.28318530718) * this.AzMotorTicksPerRev;
            double myslew = this.AzSlewRate;
            // The slew rate is sent as a magnitude; direction comes from the target location
            // alone.
            if (myslew < 0.0) myslew = 0.0 - myslew;
            this.scMoveAzMotLoc(this.scAzMotEncLoc + ForceCloserPier, myslew, 0.0);
            return this.scAzMotEncLoc > ForceCloserPier;
        }

        /// <summary>
        /// Same as MoveRaAz for altitude, always the shorter way. The tick offset is negated in the
        /// south to undo the mirroring in GetAltitudeRads.
        /// </summary>
        internal void MoveDeAlt(double NewAngle)
        {
            double Here = this.GetAltitudeRads();

            double ForceCloserPier = NewAngle - Here;
            if (ForceCloserPier > 3.14159265359)
            {
                ForceCloserPier -= 6.28318530718;
            }
            else if (ForceCloserPier < -3.14159265359)
            {
                ForceCloserPier += 6.28318530718;
            }
            ForceCloserPier = (ForceCloserPier / 6.28318530718) * this.AlMotorTicksPerRev;
            if (cfg.SiteLatitude < 0.0) ForceCloserPier = 0.0 - ForceCloserPier;

            this.scMoveAlMotLoc(this.scAlMotEncLoc + ForceCloserPier, this.AlSlewRate, 0.0);
        }

        /// <summary>
        /// Converts hour angle and declination to horizon coordinates at latitude lat with plain
        /// spherical formulas, no pointing model. Altitude comes from atan(z/sqrt(1-z^2)). Azimuth
        /// comes from atan of the two components, with pi added when the denominator is negative
        /// and the result moved into 0 to 2pi.
        /// </summary>
        internal void RaDec2AltAz(double hr, double de, double lat, Coordinates C)
        {
            double z1 = Math.Sin(de) * Math.Sin(lat) + Math.Cos(de) *
                        Math.Cos(hr) * Math.Cos(lat);
            double dec2, z4;
            if ((z4 = 1.0 - z1 * z1) > 0.0)
                z1 = Math.Atan(z1 / Math.Sqrt(z4));
            else
                z1 = Math.Sin(z1) * 1.57079633;
            C.DecAlt = z1;

            z4 = Math.Cos(lat) * Math.Sin(de) - Math.Sin(lat) * Math.Cos(de) *
                 Math.Cos(hr);
            dec2 = -Math.Cos(de) * Math.Sin(hr);
            if (z4 == 0.0)
            {
                z1 = Math.Sin(dec2) * 1.57079633;
            }
            else
            {
                z1 = Math.Atan(dec2 / z4);
                if (z4 < 0.0) z1 += 3.14159265;
            }
            if (z1 < 0.0) z1 += 6.2831853;
            C.HrAz = z1;
        }

        /// <summary>
        /// Returns refraction in radians for an altitude in radians, or 0 when DoesRefraction is
        /// off, and caches it in RefractAmt. Altitude is clamped at 0 degrees and pressure and
        /// temperature rescale the result. E.g. 45 degrees, input pressure 1023.4 (767.6 after
        /// scaling) and 10 degrees C give about 0.0169 degrees, 2.96e-4 rad.
        /// </summary>
        internal double Refraction(double altitude, double SitePress, double SiteTemp)
        {
            if (this.DoesRefraction == false)
            {
                return 0.0;
            }
            else
            {
                SitePress *= 0.750062;

                altitude *= 57.29577951308;
                if (altitude < 0.0) altitude = 0.0;
                double num3;
                double d = (altitude + ((90.0 - altitude) * 10.3) / (95.11 * (altitude + 5.11))) * 3.14159265359 / 180.0;
                num3 = 1.02 / Math.Tan(d) / 60.0;
                num3 = num3 * (SitePress / 767.6) * (283.0 / (273.15 + SiteTemp));
                this.RefractAmt = num3 * 0.01745329251994;
                return this.RefractAmt;
            }
        }

        internal double RefractAmt = 0.0;

        internal double JulDay = 0.0;
        internal double LocalSiderealTime = 0.0;
        internal double CenturiesSince = 0.0;

        /// <summary>
        /// Local sidereal time in radians for UtcNow shifted back by dtd ticks; callers pass Now
        /// minus ScopeTime to use the controller clock, or 0. It computes the 0h Julian day and the
        /// sidereal time polynomial in Julian centuries, adds UT scaled by 1.0027379093, converts
        /// hours to radians and adds Longitude. As side effects it writes JulDay, CenturiesSince
        /// and LocalSiderealTime.
        /// </summary>
        internal double SiderealTime(double Longitude, long dtd)
        {
            DateTime D = System.DateTime.UtcNow;

            D = D.AddTicks(-dtd);

            double F1, F2, F3;
            double g, h;
            double yr, mo, dy;
            double hr, mn, sc, ms;
            double jd;
            double LST;

            yr = D.Year;
            mo = D.Month;
            dy = D.Day;
            // January and February count as months 13 and 14 of the previous year. E.g. 1 Jan 2000
            // gives F1 19, F2 -13, F3 730134 and g 428, so jd 2451544.5.
            if (mo <= 2) { yr--; mo += 12; }

            F1 = Math.Floor(yr / 100.0);
            F2 = 2.0 - F1 + Math.Floor(F1 / 4.0);
            F3 = Math.Floor(365.25 * yr);
            g = Math.Floor(30.6001 * (mo + 1));

            jd = F2 + F3 + dy + g + 1720994.5;
            JulDay = jd;

            hr = D.Hour;
            mn = D.Minute;
            sc = D.Second;
            ms = D.Millisecond;

            LST = 6.697374558 + 2400.051336 * (h = (jd - 2451545.0) / 36525.0) + 0.000025862 * h * h;
            CenturiesSince = h;

            LST += (hr + (mn / 60.0) + (sc / 3600.0) + (ms / 1000.0) / 3600.0) * 1.0027379093;
            LST *= 0.26179938779916;
            LST += Longitude;
            while (LST < 0.0) LST += 6.28318530718;
            while (LST >= 6.28318530718) LST -= 6.28318530718;
            LocalSiderealTime = LST;
            return LST;
        }


        /// <summary>
        /// Same computation as SiderealTime without longitude and without touching any fields, i.e.
        /// the sidereal time at Greenwich.
        /// </summary>
        internal double GSiderealTime(long dtd)
        {
            DateTime D = System.DateTime.UtcNow;

            D = D.AddTicks(-dtd);

            double F1, F2, F3;
            double g, h;
            double yr, mo, dy;
            double hr, mn, sc, ms;
            double jd;
            double LST;

            yr = D.Year;
            mo = D.Month;
            dy = D.Day;
            if (mo <= 2) { yr--; mo += 12; }

            F1 = Math.Floor(yr / 100.0);
            F2 = 2.0 - F1 + Math.Floor(F1 / 4.0);
            F3 = Math.Floor(365.25 * yr);
            g = Math.Floor(30.6001 * (mo + 1));

            jd = F2 + F3 + dy + g + 1720994.5;

            hr = D.Hour;
            mn = D.Minute;
            sc = D.Second;
            ms = D.Millisecond;

            LST = 6.697374558 + 2400.051336 * (h = (jd - 2451545.0) / 36525.0) + 0.000025862 * h * h;

            LST += (hr + (mn / 60.0) + (sc / 3600.0) + (ms / 1000.0) / 3600.0) * 1.0027379093;
            LST *= 0.26179938779916;
            while (LST < 0.0) LST += 6.28318530718;
            while (LST >= 6.28318530718) LST -= 6.28318530718;
            return LST;
        }

        internal void AutoInitialize()
        {
            this.Initialize();
        }

        internal double ParallacticRate()
        {
            return Math.Cos(ScopeLatitude) * Math.Cos(this.CurrentAz) / Math.Cos(this.CurrentAl);
        }

        internal double ParallacticRate(double Lat, double Al, double Az)
        {
            return Math.Cos(Lat) * Math.Cos(Az) / Math.Cos(Al);
        }

        /// <summary>
        /// Parallactic angle in 0 to 2pi from latitude, hour angle and declination. An exact plus
        /// or minus pi/2 latitude is nudged by 1e-7 rad so the tangent term stays finite. A zero
        /// denominator is resolved by the sign of sin(Hr).
        /// </summary>
        internal double ParallacticAngle(double Lat, double Hr, double Dec)
        {
            if (Lat == 1.570796326795) Lat = 1.570796226795;
            if (Lat == -1.570796326795) Lat = -1.570796226795;
            double temp = Math.Sin(Lat) / Math.Cos(Lat) * Math.Cos(Dec) - Math.Sin(Dec) * Math.Cos(Hr);
            double P;

            if (temp < 0)
            {
                P = Math.Atan(Math.Sin(Hr) / temp) + 1.570796326795;
            }
            else
            {
                if (temp == 0)
                {
                    if (Math.Sin(Hr) < 0)
                    {
                        P = -1.570796326795;
                    }
                    else if (Math.Sin(Hr) == 0)
                    {
                        P = 0;
                    }
                    else P = 1.570796326795;
                }
                else P = Math.Atan(Math.Sin(Hr) / temp);
            }

            if (P < 0.0) P += 6.28318530718;
            return P;
        }

        /// <summary>
        /// Diagnostic: appends to CmpInOut.txt the current position, a model round trip of
        /// CurRa/CurDec, the model mount errors and the encoder zero points.
        /// </summary>
        internal void CompareTwoRoutines()
        {
            Coordinates cz = new Coordinates();
            Coordinates cq = new Coordinates();
            double MAt, MAz;
            MAt = this.GetAltitudeRads();
            MAz = this.GetAzimuthRads();
            this.HrDec2AltAz(this.CurRa, this.CurDec, cq, false);
            this.AltAz2HrDec((double)cq.HrAz, (double)cq.DecAlt,this.AltOpposite, cz);
            System.IO.StreamWriter outputFile = System.IO.File.AppendText(Utils2.DocumentsUtils.getDocumentsDir() + "CmpInOut.txt");
            outputFile.WriteLine("***********");
            outputFile.WriteLine("CurRA=" + MyUtils.ToStrings.Rads2Degs(this.CurRa) + " CurAz=" + MyUtils.ToStrings.Rads2Degs(MAz));
            outputFile.WriteLine("CurDe=" + MyUtils.ToStrings.Rads2Degs(this.CurDec) + " CurAl=" + MyUtils.ToStrings.Rads2Degs(MAt));
            outputFile.WriteLine("HrDec2AltAz Az=" + MyUtils.ToStrings.Rads2Degs(cq.HrAz), (object)false);
            outputFile.WriteLine("HrDec2AltAz Al=" + MyUtils.ToStrings.Rads2Degs(cq.DecAlt), (object)false);
            outputFile.WriteLine("AltAz2HrDec RA=" + MyUtils.ToStrings.Rads2Degs(cz.HrAz));
            outputFile.WriteLine("AltAz2HrDec De=" + MyUtils.ToStrings.Rads2Degs(cz.DecAlt));
            outputFile.WriteLine("pxpW.Errors0=" + MyUtils.ToStrings.Rads2Degs(this.pxpW.PointXP.MountErrors[0]));
            outputFile.WriteLine("pxpW.Errors1=" + MyUtils.ToStrings.Rads2Degs(this.pxpW.PointXP.MountErrors[1]));
            outputFile.WriteLine("pxpW.Errors2=" + MyUtils.ToStrings.Rads2Degs(this.pxpW.PointXP.MountErrors[2]));
            outputFile.WriteLine("pxpW.Errors3=" + MyUtils.ToStrings.Rads2Degs(this.pxpW.PointXP.MountErrors[3]));
            outputFile.WriteLine("pxpW.ErrorWest=" + MyUtils.ToStrings.Rads2Degs(this.pxpW.PointXP.ErrorWest));
            outputFile.WriteLine("pxpW.ErrorNorth=" + MyUtils.ToStrings.Rads2Degs(this.pxpW.PointXP.ErrorNorth));
            outputFile.WriteLine("pxpW.pxp.altenc0=" + MyUtils.ToStrings.Rads2Degs(this.pxpW.PointXP.AltEnc0));
            outputFile.WriteLine("pxpW.pxp.azenc0=" + MyUtils.ToStrings.Rads2Degs(this.pxpW.PointXP.AzEnc0));
            outputFile.WriteLine("***********");
            outputFile.WriteLine("");
            outputFile.Close();
        }

        /// <summary>
        /// Motor-minus-scope angle captured by UpdateAlAzEncDiff, the reference for the 10 degree
        /// drift checks.
        /// </summary>
        double AlEncDiff = 0.0;
        double AzEncDiff = 0.0;
        internal bool AlEncoderTrackingError = false;
        internal bool AzEncoderTrackingError = false;
        /// <summary>
        /// Environment.TickCount when the pot started disagreeing; 0 means no disagreement is
        /// pending.
        /// </summary>
        long TicksAtBadAlPot = 0;
        long TicksAtBadAzPot = 0;

        /// <summary>
        /// Encoder alt/az to RA/Dec through the model at the sidereal time of ScopeTime. AlOpp is
        /// not used; the model's EnctoC takes altitude before azimuth.
        /// </summary>
        internal void AltAz2HrDec(double az, double al, bool AlOpp, Coordinates c)
        {
            double st = SiderealTime(((double)cfg.SiteLongitude * 0.01745329251994), DateTime.Now.Ticks - this.ScopeTime.Ticks);
            this.pxpW.EnctoC(st, al, az, out c.HrAz, out c.DecAlt);
        }

        /// <summary>
        /// RA/Dec to encoder alt/az through the model. The polarity is -1 for the opposite side,
        /// taken from AltOpposite when forced and otherwise from WillPierBeWestLookingEast, which
        /// only returns true in mode 2. North altitudes above 3pi/2 are moved down one turn, e.g.
        /// 6.2 becomes -0.083.
        /// </summary>
        internal void HrDec2AltAz(double ra, double de, Coordinates c, bool ForceCurrentPolarity)
        {
            double st = SiderealTime(((double)cfg.SiteLongitude * 0.01745329251994), DateTime.Now.Ticks - this.ScopeTime.Ticks);
            int pp;
            if (ForceCurrentPolarity)
            {
                if (AltOpposite) pp = -1;
                else pp = 1;
            }
            else
            {
                if ((cfg.AlignmentMode == 2) && WillPierBeWestLookingEast(ra)) pp = -1;
                else pp = 1;
            }
            pxpW.CtoEnc(st, ra, de, pp, out c.DecAlt, out c.HrAz);
            if ((cfg.SiteLatitude >= 0.0) && (c.DecAlt > 4.7123889803850005)) c.DecAlt -= 6.28318530718;
        }

        /// <summary>
        /// Recalibrates the model after the star list changes. NumCalStars -2 runs
        /// CalibrateOffsetAndPA, exactly 1 skips calibration, and any other count runs Calibrate.
        /// It then derives ScopeLatitude as the declination of encoder altitude pi/2, azimuth 0.
        /// ScopeLongitude is the RA of encoder azimuth pi just below pi/2 minus Greenwich sidereal
        /// time, wrapped to -pi..pi.
        /// </summary>
        internal void Initialize()
        {
            if (this.pxpW.PointXP.NumCalStars == -2)
            {
                this.pxpW.CalibrateOffsetAndPA();
            }
            else if (this.pxpW.PointXP.NumCalStars != 1)
                this.pxpW.Calibrate();
            this.pxpW.CalStarErrors();
            Coordinates cw = new Coordinates();
            this.AltAz2HrDec(0.0, 1.570796326795, false, cw);
            this.ScopeLatitude = cw.DecAlt;
            cw = new Coordinates();
            this.AltAz2HrDec(3.14159265359, 1.570796316795, false, cw);
            cw.HrAz -= this.GSiderealTime(DateTime.Now.Ticks - this.ScopeTime.Ticks);
            while (cw.HrAz > 3.14159265359) cw.HrAz -= 6.28318530718;
            while (cw.HrAz < -3.14159265359) cw.HrAz += 6.28318530718;
            this.ScopeLongitude = cw.HrAz;
            this.ScopeInitialized = true;
        }

        
        internal double GAzRate;
        internal double GAlRate;

        /// <summary>
        /// Acts at most once for each of the scope and rotator controller configurations, latching
        /// NotGotMot and NotGotRot once each has been reported.
        /// </summary>
        internal void UpdateConfigurationFromController()
        {

            if (this.scGotControllerConfig && !this.NotGotMot)
            {
                this.NotGotMot = true;
                this.AlScopeTicksPerRev = AlScopeTicksPerRev;
                this.AzScopeTicksPerRev = AzScopeTicksPerRev;
                this.AlMotorTicksPerRev = AlMotorTicksPerRev;
                this.AzMotorTicksPerRev = AzMotorTicksPerRev;
            }

            if (this.scGotRotControllerConfig && !this.NotGotRot)
            {
                this.NotGotRot = true;
            }
        }
        internal bool DoingInit = false;

        /// <summary>
        /// File-based focuser interface, active only with scFocuser. It takes the last line of
        /// FCommands.txt longer than 3 characters. "MoveTo=&lt;number&gt;" sets a new target and
        /// runs FocuserTimer at once; "Halt" sets StopFocuser. FPosition.txt is rewritten with the
        /// position, rounded to 4 places, and the moving flag whenever either changes.
        /// </summary>
        private void AscomFocuser()
        {
            if (this.scFocuser)
            {
                if (System.IO.File.Exists(Utils2.DocumentsUtils.getDocumentsDir() + "FCommands.txt"))
                {
                    string text;
                    double d = this.FocuserCommand;
                    System.IO.StreamReader inputFile = System.IO.File.OpenText(Utils2.DocumentsUtils.getDocumentsDir() + "FCommands.txt");
                    string s = null;
                    while ((text = inputFile.ReadLine()) != null)
                    {
                        if (text.Length > 3) s = text;
                    }
                    inputFile.Close();
                    // The file stays in place, so the same line is read every pass; acting only on
                    // a changed value prevents repeated moves. E.g. lines "MoveTo=1.25" then "ok"
                    // yield 1.25.
                    if (s != null)
                    {
                        int num = String.Compare(s, 0, "MoveTo=", 0, 7, false);
                        if (num == 0)
                        {
                            try
                            {
                                d = Convert.ToDouble(s.Substring(7));
                            }
                            catch
                            {
                                if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("bad read in AscomFocuser ");
                            }
                        }
                        num = String.Compare(s, 0, "Halt", 0, 4, false);
                        if (num == 0)
                        {
                            this.StopFocuser = true;
                        }
                    }
                    // A Halt line leaves d unchanged, so only StopFocuser is set and the next
                    // FocuserTimer pass serves it.
                    if (this.FocuserCommand != d)
                    {
                        this.FocuserCommand = d;
                        LIsMoving = false;
                        FocuserIsMoving = true;
                        FocusSettle = 3;
                        this.FocuserTimer();
                    }
                }

                if (LPosition != FocusLocation)
                {
                    System.IO.StreamWriter outputFile = System.IO.File.CreateText(Utils2.DocumentsUtils.getDocumentsDir() + "FPosition.txt");
                    double tp = FocusLocation;
                    tp = Math.Round(tp, 4);
                    outputFile.WriteLine(tp.ToString());
                    outputFile.WriteLine(FocuserIsMoving.ToString());
                    outputFile.Close();
                    LPosition = FocusLocation;
                }
                if (LIsMoving != FocuserIsMoving)
                {
                    System.IO.StreamWriter outputFile = System.IO.File.CreateText(Utils2.DocumentsUtils.getDocumentsDir() + "FPosition.txt");
                    double tp = FocusLocation;
                    tp = Math.Round(tp, 4);
                    outputFile.WriteLine(tp.ToString());
                    outputFile.WriteLine(FocuserIsMoving.ToString());
                    outputFile.Close();
                    LIsMoving = FocuserIsMoving;
                }

            }
        }


        /// <summary>
        /// Focus/rotate pass from OnTimedTEvent or the base class. The focuser runs before the
        /// ASCOM file exchange, so FPosition.txt reflects the position just computed. A firmware
        /// warning below 1.8 is shown once.
        /// </summary>
        internal override void FocusRotateTimer(bool forced)
        {
            if (scFocuser)
            {
                this.FocuserTimer();
                AscomFocuser();
            }
            if (scRotator) RotatorTimer();

            if (scRotCymeRaVersion > 0.0 && scRotCymeRaVersion < 1.8 && !ShowedVersionMessageFR)
            {
                ShowedVersionMessageFR = true;
                System.Windows.Forms.MessageBox.Show("The CymeRa Rotator/Focuser Servo Controller firmware version is less than 1.8.  Please Upgrade.....");
            }
        }

        /// <summary>
        /// Saves the parked flag and, for a real initialized controller, the encoder offsets and
        /// the model to LastPointXP.PXP. It then requests a controller restore: the tracking
        /// variant when unparked with OptionBits 1024, the plain one otherwise. It waits 4 times
        /// TimeInterval (1000 ms if that is 0) before disabling the port.
        /// </summary>
        internal void Disconnect()
        {
            cfg.WriteConfig("WasParked", this.Parked ? 1.0 : 0.0);
            int SleepTime = cfg.TimeInterval * 4;
            if (SleepTime == 0) SleepTime = 1000;

            if (!this.scFakeA && ScopeInitialized)
            {
                cfg.WriteConfig("AlOffsetSaved", scAlMotOffset);
                cfg.WriteConfig("AzOffsetSaved", scAzMotOffset);
                cfg.WriteConfig("AlScpOffsetSaved", scAlScpOffset);
                cfg.WriteConfig("AzScpOffsetSaved", scAzScpOffset);
                cfg.WriteConfig("AlScpGurlOffsetSaved", scAlScpGurlOffset);
                cfg.WriteConfig("AzScpGurlOffsetSaved", scAzScpGurlOffset);
                cfg.WriteConfig("EAlOffsetSaved", 0.0);
                cfg.WriteConfig("EAzOffsetSaved", 0.0);


                if (this.pxpW.PointXP.NumCalStars > 0) this.pxpW.WritePXP(Utils2.DocumentsUtils.getDocumentsDir() + "LastPointXP.PXP");
            }
            if (!this.Parked && ((cfg.OptionBits & 1024) != 0))
            {
                this.scRestoreControllersTrack = true;
                this.scsp.Sleep(SleepTime);
            }
            else
            {

                this.scRestoreControllers = true;
                this.scsp.Sleep(SleepTime);
            }

            this.scDisablePort();
        }

        long LastStc = 0;
        /// <summary>
        /// Appends fc with a tick stamp to ASCOMCalls.txt when Logging is on. Calls more than 40 ms
        /// after the last stamped group start a new group with a TimeStamp header.
        /// </summary>
        internal void LogFunctionCall(string fc, int instance)
        {
            long st = Environment.TickCount;

            if (LastStc == 0) LastStc = st;
            if (!Logging) return;

            System.IO.StreamWriter outputFile = System.IO.File.AppendText(Utils2.DocumentsUtils.getDocumentsDir() + "ASCOMCalls.txt");

            if (st - LastStc > 40)
            {
                LastStc = st;
                outputFile.WriteLine("");
                outputFile.WriteLine("TimeStamp={0}", st);
            }

            string temp = fc + " " + System.Convert.ToString(st) + "  Instance = " + instance.ToString();
            outputFile.WriteLine(temp);
            outputFile.Close();
        }

        /// <summary>
        /// Clears both drift error flags and records the motor-minus-scope angle per axis from raw
        /// counts, so later checks measure drift from now.
        /// </summary>
        internal void UpdateAlAzEncDiff()
        {
            AlEncoderTrackingError = AzEncoderTrackingError = false;
            double MAl, SAl;
            MAl = this.AlMotEncRaw / this.AlMotorTicksPerRev * 6.28318530718;
            SAl = this.AlScpEncRaw / this.AlScopeTicksPerRev * 6.28318530718;
            AlEncDiff = MAl - SAl;

            MAl = this.AzMotEncRaw / this.AzMotorTicksPerRev * 6.28318530718;
            SAl = this.AzScpEncRaw / this.AzScopeTicksPerRev * 6.28318530718;
            AzEncDiff = MAl - SAl;
        }

        /// <summary>
        /// Skipped with OptionBits 8 or the motor-only bit 131072. It flags an error and stops both
        /// axes when the drift from the baseline exceeds 10 degrees. E.g. baseline 0.02, motor 1.00
        /// and scope 0.80 differ by 0.18 rad, which trips it.
        /// </summary>
        private void CheckAlEncoder()
        {
            if ((cfg.OptionBits & 8) != 0) return;
            if ((cfg.OptionBits & 131072) == 0)
            {
                double MAl, SAl;
                MAl = this.AlMotEncRaw / this.AlMotorTicksPerRev * 6.28318530718;
                SAl = this.AlScpEncRaw / this.AlScopeTicksPerRev * 6.28318530718;
                SAl += AlEncDiff;
                if (Math.Abs(MAl - SAl) > 10 * .01745329251994)
                {
                    AlEncoderTrackingError = true;
                    this.StopScopeMotors();
                }
            }
        }



        /// <summary>
        /// Same drift check for azimuth, skipped with OptionBits 8 or the motor-only bit 1.
        /// </summary>
        private void CheckAzEncoder()
        {
            if ((cfg.OptionBits & 8) != 0) return;
            if ((cfg.OptionBits & 1) == 0)
            {
                double MAl, SAl;
                MAl = this.AzMotEncRaw / this.AzMotorTicksPerRev * 6.28318530718;
                SAl = this.AzScpEncRaw / this.AzScopeTicksPerRev * 6.28318530718;
                SAl += AzEncDiff;
                if (Math.Abs(MAl - SAl) > 10 * .01745329251994)
                {
                    AzEncoderTrackingError = true;
                    this.StopScopeMotors();
                }
            }
        }
        /// <summary>
        /// Progress marker Here at the most recent exception caught in TakiTimer.
        /// </summary>
        internal int Caught = 0;

        internal bool pxpUp = false;
        internal bool PECUp = false;
        internal bool pecSynched = false;
        internal bool RateWinUp = false;
        bool ShowedVersionMessageS = false;
        bool ShowedVersionMessageFR = false;

        internal double CurrentAz;
        internal double CurrentAl;
        Coordinates CurrentLoc = new Coordinates();

        internal double CurDeReal;
        internal double CurRaReal;

        /// <summary>
        /// Pass counter; refraction and the potentiometer checks run on every 8th call.
        /// </summary>
        int cgl = 0;


        double LCurrentAl = 0.0;
        double LCurrentAz = 0.0;

        /// <summary>
        /// Refreshes the position state once per pass. It reads the encoders (also updating the
        /// pier side), runs the drift checks and converts through the model to CurRa/CurDec. CurHr
        /// is RA minus sidereal time in 0 to 2pi, and ScopeAz/ScopeAl come from the model-free
        /// formulas. The periodic block updates refraction and compares each axis with its
        /// potentiometer. A disagreement beyond the configured window, in degrees, lasting more
        /// than 1000 ms stops the motors and drops initialization unless that axis is in manual
        /// mode.
        /// </summary>
        internal void GetCurrentLocation()
        {
            this.CurrentAl = this.GetAltitudeRads();
            this.CurrentAz = this.GetAzimuthRads();

            this.CheckAlEncoder();
            this.CheckAzEncoder();

            this.AltAz2HrDec(this.CurrentAz, this.CurrentAl, this.AltOpposite, this.CurrentLoc);
            this.CurRa = this.CurrentLoc.HrAz;
            this.CurDec = this.CurrentLoc.DecAlt;
            this.CurHr = this.CurrentLoc.HrAz;
            this.CurHr -= this.SiderealTime((double)this.cfg.SiteLongitude * 0.01745329251994, DateTime.Now.Ticks - this.ScopeTime.Ticks);
            while (this.CurHr > 6.28318530718)
            {
                this.CurHr -= 6.28318530718;
            }
            while (this.CurHr < 0.0)
            {
                this.CurHr += 6.28318530718;
            }

            Coordinates cho = new Coordinates();
            this.RaDec2AltAz(this.GetHourAngle(this.CurRa, 0), this.CurDec, (double)this.SiteLatitude * 0.01745329251994, cho);
            this.ScopeAz = cho.HrAz;
            this.ScopeAl = cho.DecAlt;

            if ((cgl++ % 8) == 0)
            {
                this.Refraction(this.ScopeAl, this.cfg.SitePressure, this.cfg.SiteTemperature);
                if (((cfg.OptionBits & 33554432) != 0) && ScopeInitialized)
                {
                    double acgb = this.GetAzPotAngle();
                    if (Math.Abs(this.CurrentAz - acgb) > cfg.AzPotWindow * .01745329251994)
                    {
                        // The first disagreement only starts the clock; the axis is stopped only
                        // if it is still out of the window on a check more than 1000 ms later.
                        if (TicksAtBadAzPot == 0) TicksAtBadAzPot = Environment.TickCount;
                        else
                        {
                            if (Environment.TickCount - TicksAtBadAzPot > 1000)
                            {
                                if (!AzMotorMan)
                                {
                                    StopAzAxisError = true;
                                    StopScopeMotors();
                                    ScopeInitialized = false;
                                    scStopAzAxis = true;
                                }
                            }
                        }
                    }
                    else TicksAtBadAzPot = 0;
                }
                else TicksAtBadAzPot = 0;

                if (((cfg.OptionBits & 67108864) != 0) && ScopeInitialized)
                {
                    double acgb = this.GetAlPotAngle();
                    if (Math.Abs(this.CurrentAl - acgb) > cfg.AlPotWindow * .01745329251994)
                    {
                        if (TicksAtBadAlPot == 0) TicksAtBadAlPot = Environment.TickCount;
                        else
                        {
                            if (Environment.TickCount - TicksAtBadAlPot > 1000)
                            {
                                if (!AlMotorMan)
                                {
                                    StopAlAxisError = true;
                                    StopScopeMotors();
                                    ScopeInitialized = false;
                                    scStopAlAxis = true;
                                }
                            }
                        }
                    }
                    else TicksAtBadAlPot = 0;
                }
                else TicksAtBadAlPot = 0;
            }
        }
        internal bool StopAlAxisError = false;
        internal bool StopAzAxisError = false;

        internal double ScopeAz;
        internal double ScopeAl;

        internal double CurHr;
        internal double CurDec;
        internal double CurRa;

        internal int TakiCtr = 0;
        /// <summary>
        /// Counts passes whose second differs from the previous pass while not slewing, capped at
        /// 1e7; SlewingNow clears once it reaches cfg.SlewSettlingTime.
        /// </summary>
        internal double NotSlewing = 0.0;

        /// <summary>
        /// Extra goal rates in radians per second, added to RealRADecGoal each pass.
        /// </summary>
        internal double RARateAdder;
        internal double DecRateAdder;

        /// <summary>
        /// Values 1 and 2 add fixed RA rate offsets in TakiTimer; other values add none.
        /// </summary>
        internal int iTrackingRate = 0;

        int LastSecond = 0;
        /// <summary>
        /// Nonzero while a TakiTimer pass runs. A pass that finds it nonzero increments it and
        /// returns until it reaches 50, then runs anyway; Wait4NextComm waits for it to return to
        /// 0.
        /// </summary>
        internal int InTimer;

        /// <summary>
        /// Previous DoManualFlip, so a flip starts only when the request turns on.
        /// </summary>
        bool LastNoManFlip = false;
        bool NewFlipSide;
        bool DoingManualFlip = false;
        /// <summary>
        /// Goal RA saved before a manual flip and restored once the pier side has changed.
        /// </summary>
        double PreManMFlipRA;
        int Catched = 0;
        int Here = 0;
        /// <summary>
        /// Set after a key release or track-from-here request; holds the axes until they stop, then
        /// retargets.
        /// </summary>
        bool SlowThenTrack = false;
        /// <summary>
        /// SlewingSeg1/Seg2 mark the stages of the staged slews for each axis: coarse move started,
        /// then near the offset goal and rebased.
        /// </summary>
        bool SlewingSeg1Az = false;
        bool SlewingSeg2Az = false;
        bool ForceSlew = false;
        internal bool NearMFlip = false;
        bool VButtonPressed = false;
        /// <summary>
        /// Altitude setpoint frozen for declination holding; 0 means not captured, and most
        /// interrupting paths reset it.
        /// </summary>
        double FreezeDecSetpoint = 0.0;
        bool SlewingSeg1Al = false;
        bool SlewingSeg2Al = false;

        internal bool RotHandSlow = false;
        internal bool RotHandFast = false;
        internal bool FocHandFast = false;
        internal bool FocHandSlow = false;
        /// <summary>
        /// Set once either raw motor count leaves plus or minus 10 while initialized, so a later
        /// all-zero reading can be taken as a controller reset.
        /// </summary>
        bool ScopesBeenMoved = false;

        /// <summary>
        /// Main mount pass, run after controller exchanges or from OnTimedTEvent. It refreshes time
        /// and position, then handles the special states in order: cancel align, unpark,
        /// track-from-here, parking keys, homing, reset detection, buttons, uninitialized, not
        /// tracking, keypad and meridian logic. Any of these may return early after clearing
        /// InTimer. Otherwise it computes rates and drives each axis by slew or tracking.
        /// Exceptions are caught, and the park state machine runs afterward either way.
        /// </summary>
        internal override void TakiTimer(bool forced)
        {
            EquatorialScope = (cfg.AlignmentMode != 0);

            // Reentrancy guard: overlapping passes return until about 50 attempts have piled up.
            if (this.InTimer != 0)
            {
                this.InTimer++;
                if (this.InTimer < 50) return;
            }
            try
            {
                if (scReceivedFirst && !lrec1st)
                {
                    UpdateAlAzEncDiff();
                    this.lrec1st = true;
                    ResetServoClock();
                }
                if (ScopeInitialized) BlindTracking = false;
                this.Here = 1;
                if (this.scCancelAlign)
                {
                    this.Tracking = false;
                    this.pxpW.ClearStars();
                    this.StopScopeMotors();
                    this.ScopeInitialized = false;
                    this.scCancelAlign = false;
                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0.0;
                    InTimer = 0;
                    return;
                }

                this.Here = 2;
                // Unparking waits for the delayed rebuild (FullyBuilt) and for the scope
                // controller, and for the rotator/focuser controller when bits 16 or 32 are set,
                // unless faked.
                if ((this.DoUnPark != 0) && FullyBuilt)
                {
                    bool both = false;
                    if (((cfg.OptionBits & 32) != 0) || ((cfg.OptionBits & 16) != 0))
                    {
                        if (scFakeB || scRotBinDone)
                        {
                            both = true;
                        }
                    }
                    else both = true;
                    if (scFakeA || scScpBinDone)
                    {
                        if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("Here2");
                        if (both) this.TUnPark();
                    }
                }
                this.Here = 3;
                this.InTimer = 1;

                // Signals Wait4NextComm that a fresh pass has started.
                this.StartedTimer = true;

                this.Here = 4;
                // The clock must be updated before GetCurrentLocation because every conversion
                // uses the sidereal time of ScopeTime.
                this.CalculateScopeTime(forced);
                scAltitudeReverse = AltOpposite;
                this.TakiCtr++;
                this.UpdateConfigurationFromController();

                // With IgnoreKeypad the arrow keys move the base class temporary offsets by one
                // communication period of travel on the chosen axis, for both motor and scope
                // encoders.
                if (this.IgnoreKeypad)
                {
                    if (this.KLeft)
                    {
                        this.scAzTempMotOffset += this.CalTempOffset((double)this.AzMotorTicksPerRev, false);
                        this.scAzTempScpOffset += this.CalTempOffset((double)this.AzScopeTicksPerRev, false);
                    }
                    else if (this.KRight)
                    {
                        this.scAzTempMotOffset -= this.CalTempOffset((double)this.AzMotorTicksPerRev, false);
                        this.scAzTempScpOffset -= this.CalTempOffset((double)this.AzScopeTicksPerRev, false);
                    }
                    else if (this.KDown)
                    {
                        this.scAlTempMotOffset += this.CalTempOffset((double)this.AlMotorTicksPerRev, true);
                        this.scAlTempScpOffset += this.CalTempOffset((double)this.AlScopeTicksPerRev, true);
                    }
                    else if (this.KUp)
                    {
                        this.scAlTempMotOffset -= this.CalTempOffset((double)this.AlMotorTicksPerRev, true);
                        this.scAlTempScpOffset -= this.CalTempOffset((double)this.AlScopeTicksPerRev, true);
                    }
                }
                this.GetCurrentLocation();
                if (LogDebug)
                {
                    LogCnt++;
                    if (LogCnt > 20)
                    {
                        LogDebug = false;
                        LogCnt = 0;
                    }
                    this.CompareTwoRoutines();
                }
                // A pending request adopts the current position as the goal, but only on passes
                // that were not forced.
                if (!forced && SetupRADecGoals)
                {
                    this.SetupRADecGoals = false;
                    if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("Setting up ra/dec goals");
                    RealRADecGoal.HrAz = this.CurRa;
                    RealRADecGoal.DecAlt = this.CurDec;
                }

                CurRaReal = CurRa;
                CurDeReal = CurDec;

                if (scTrackFromHere) SlowThenTrack = true;


                if (SlowThenTrack)
                {
                    bool b = false;
                    bool c = false;
                    // Half an arcminute (1.45e-4 rad) of change per pass on both axes counts as
                    // stopped even if the controller has not reported it.
                    if (Math.Abs(LCurrentAz - CurrentAz) < .5 / 60.0 * .01745329251994) b = true;
                    if (Math.Abs(LCurrentAl - CurrentAl) < .5 / 60.0 * .01745329251994) c = true;
                    b = b & c;
                    LCurrentAl = CurrentAl;
                    LCurrentAz = CurrentAz;
                    if ((this.scAlStopped && this.scAzStopped) | b)
                    {
                        if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("RADecSet2Here (SlowThenTrack)");
                        this.RADecSetpoint2Here();
                        SlowThenTrack = scTrackFromHere = false;
                    }
                    else
                    {
                        this.scMoveAzMotLoc(0.0, 0.0, 0.0);
                        this.scMoveAlMotLoc(0.0, 0.0, 0.0);
                        this.InTimer = 0;
                        return;
                    }
                }


                if (Parking > 0)
                {
                    // Any of the four direction key bits cancels a park in progress.
                    if ((scKeyBits & 15) != 0)//If any keys are pressed during parking.
                    {
                        Parking = 0;
                        Parked = false;
                        this.StopScopeMotors();
                    }
                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0.0;
                }

                if ((PrimHomeState > 0) || (SecHomeState > 0))
                {
                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0.0;
                    InTimer = 0;
                    return;
                }


                if ((this.scCymeRaVersion > 0.0) && (this.scCymeRaVersion < 1.8) && !ShowedVersionMessageS)
                {
                    ShowedVersionMessageS = true;
                    System.Windows.Forms.MessageBox.Show("The CymeRa Scope Servo Controller firmware version is less than 1.8.  Please Upgrade.....");
                }

                if (ScopeInitialized)
                {
                    if (((AzMotEncRaw > 10.0) || (AzMotEncRaw < -10.0)) ||
                        ((AlMotEncRaw > 10.0) || (AlMotEncRaw < -10.0))) ScopesBeenMoved = true;
                }


                // All raw counts near zero after the scope has moved suggest a controller restart.
                // It is only acted on for firmware below 2.0 or a controller clock under 2000 ms.
                // The scope is then uninitialized and both motors are nudged by one tick.
                if (!this.scFakeA && this.AlMotEncRaw == 0.0 && Math.Abs(this.AzMotEncRaw) < 150.0 && this.AlScpEncRaw == 0.0 && this.AzScpEncRaw == 0.0 && this.ScopeInitialized && ScopesBeenMoved)
                {
                    if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("Detected Possible Controller Reset!!");
                    if ((scCymeRaVersion < 2.0) || (scScpMilliseconds < 2000))
                    {
                        if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("Detected Controller Reset!!");
                        UpdateAlAzEncDiff();
                        ResetAGots();
                        this.ScopeInitialized = false;
                        this.StopScopeMotors();
                        this.scMoveAzMotLoc(this.scAzMotEncLoc + 1.0, 10000.0, 0.0);
                        this.scMoveAlMotLoc(this.scAlMotEncLoc + 1.0, 10000.0, 0.0);
                        LowErrorAWhile = 0;
                        FreezeDecSetpoint = 0.0;
                        InTimer = 0;
                        return;
                    }
                }

                // After a move of more than 10 degrees in altitude since the last report, outside
                // slews, the controller gets the new altitude, provided the summed errors stay
                // below 11.459155902616.
                if ((Math.Abs(this.CurrentAl - scLastSetAltitude) > 0.1745329251994) && !this.SlewingNow)
                {
                    if ((Math.Abs(this.GAlError) + Math.Abs(GAzError)) < 11.459155902616)
                        this.scSetControllerAltitude(this.CurrentAl);
                }
                DateTime now = this.ScopeTime;
                // Elapsed seconds since the previous pass on the ScopeTime clock; ticks are 100
                // ns, hence the 1e-7 factor.
                double dt = now.Ticks - LastDateTime;
                LastDateTime = this.ScopeTime.Ticks;
                dt *= 1.0E-07;

                if (this.SlewingAz || this.SlewingAl)
                {
                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0.0;
                    this.SlewingNow = true;
                    this.NotSlewing = 0.0;
                }
                else
                {
                    if (now.Second != this.LastSecond) this.NotSlewing += 1.0;
                    if (this.NotSlewing > 1.0E+07) this.NotSlewing = 1.0E+07;
                    if ((int)this.NotSlewing >= (int)cfg.SlewSettlingTime) this.SlewingNow = false;
                }
                this.LastSecond = now.Second;

                double tRARateAdder;
                double tDecRateAdder;
                tRARateAdder = this.RARateAdder;
                tDecRateAdder = this.DecRateAdder;

                // Each configured rate unit adds 15 arcseconds per second, in radians, e.g. 1.0
                // gives 7.27e-5 rad/s.
                tRARateAdder += cfg.RightAscensionRate * (15.0 / 3600.0 * .01745329251994);
                tDecRateAdder += cfg.DeclinationRate * (15.0 / 3600.0 * .01745329251994);

                if (iTrackingRate == 2)
                {
                    tRARateAdder += 1.991830034696e-07;
                }
                else if (iTrackingRate == 1)
                {
                    tRARateAdder += 1.7869478091033305e-06;
                }

                // Pulse guides last a number of passes; each pass decrements the count, but the
                // guide rate is added only on non-forced passes.
                if (this.IsRAPulseGuiding > 0)
                {
                    if (!forced) tRARateAdder += this.RAGuideAdder;
                    this.IsRAPulseGuiding--;
                }
                if (this.IsDecPulseGuiding > 0)
                {
                    if (!forced) tDecRateAdder += this.DecGuideAdder;
                    this.IsDecPulseGuiding--;
                }
                if ((tRARateAdder != 0.0) && ((cfg.Option2Bits & 4) != 0)) MyUtils.MyUtil.AddDebugLine("RARate=" + MyUtils.ToStrings.Rads2Degs(tRARateAdder * dt));
                RealRADecGoal.HrAz += tRARateAdder * dt;
                RealRADecGoal.DecAlt += tDecRateAdder * dt;


                this.KLeft = ((scKeyBits & 1) != 0);
                this.KRight = ((scKeyBits & 2) != 0);
                this.KUp = ((scKeyBits & 4) != 0);
                this.KDown = ((scKeyBits & 8) != 0);
                this.KSpeed = ((scKeyBits & 16) != 0);
                this.KEnter = ((scKeyBits & 32) != 0);
                this.KEscape = ((scKeyBits & 64) != 0);

                bool TempBool;
                TempBool = this.KLeft | this.KRight | this.KUp | this.KDown;
                // The pier side is latched only while no vertical button is held, so a press keeps
                // one direction even if the side changes mid-move.
                if (!this.Down && !this.Up) LastAltOpp = this.AltOpposite;
                // Button moves run toward a target a billion ticks away at slew or pan rate. The
                // altitude direction is reversed on the opposite pier side. Tracking is skipped
                // for the pass.
                if (this.Up | this.Down | this.CCW | this.CW)
                {
                    VButtonPressed = true;
                    double TicksDesired = 1000000000.0;

                    if (LastAltOpp) TicksDesired = 0.0 - TicksDesired;

                    double doalslare;
                    if (!this.Pan) doalslare = this.AlSlewRate; else doalslare = this.AlPanRate;
                    if (this.Up)
                    {

                        this.scMoveAlMotLoc(TicksDesired, doalslare, 0.0);
                        MovingAxisPrimary = false;
                    }
                    if (this.Down)
                    {
                        this.scMoveAlMotLoc(0.0 - TicksDesired, doalslare, 0.0);
                        MovingAxisPrimary = false;
                    }
                    if (this.CW)
                    {
                        this.scMoveAzMotLoc(1000000000.0, doalslare, 0.0);
                        MovingAxisSecondary = false;
                    }
                    if (this.CCW)
                    {
                        this.scMoveAzMotLoc(-1000000000.0, doalslare, 0.0);
                        MovingAxisSecondary = false;
                    }
                    FreezeDecSetpoint = 0.0;
                    LowErrorAWhile = 0;

                    this.InTimer = 0;
                    return;
                }
                else//No key being pressed.
                {
                    // On release the axes stop and SlowThenTrack retargets once they settle.
                    if (this.VButtonPressed)
                    {
                        this.SlowThenTrack = true;
                        this.VButtonPressed = false;
                        this.scNeedTrackFromHere = true;
                        this.scMoveAzMotLoc(0.0, 0.0, 0.0);
                        this.scMoveAlMotLoc(0.0, 0.0, 0.0);
                        this.InTimer = 0;
                        return;
                    }
                }



                if (!this.ScopeInitialized)
                {
                    // Uninitialized equatorial mounts may still run the azimuth motor at sidereal
                    // rate, with OptionBits 1024 or BlindTracking, unless StopPushed.
                    if (cfg.AlignmentMode != 0 && ((cfg.OptionBits & 1024) != 0 || this.BlindTracking))
                    {
                        double xx = MyUtils.MyUtil.TicksPerRev2SiderealRate(this.AzMotorTicksPerRev);
                        Parked = false;
                        if (!StopPushed) this.scMoveAzMotLoc(1500000000.0, xx, 0.0);
                    }
                    FreezeDecSetpoint = 0.0;
                    LowErrorAWhile = 0;

                    this.InTimer = 0;

                    return;
                }

                if (!this.Tracking)
                {
                    this.GAzError = this.GAlError = 0.0;
                    // When tracking has just been switched off, each motor is first told to hold
                    // its current location.
                    if (LTracking)
                    {
                        this.scMoveAlMotLoc(this.scAlMotEncLoc, 0.0, 0.0);
                        this.scMoveAzMotLoc(this.scAzMotEncLoc, 0.0, 0.0);
                    }
                    LTracking = this.Tracking;
                    this.StopScopeMotors();
                    SlewEnded = SlewStarted = false;
                    this.LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0.0;
                    this.InTimer = 0;
                    return;
                }
                // Starting to track, or a track-from-here request, retargets to the current
                // position so the mount does not jump to a stale goal.
                if ((!LTracking) | this.scTrackFromHere)
                {
                    if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("RADecSet2Here (Keypad Release)");
                    this.RADecSetpoint2Here();
                }
                LTracking = this.Tracking;

                // A physical keypad press ends any slew through SlowThenTrack and suspends control
                // for this pass.
                if (scKeyPadPressed)
                {
                    this.MovingAxisPrimary = this.MovingAxisSecondary = this.MovingAxisTertiary = false;
                    if (SlewingAl || SlewingAz)
                    {
                        SlowThenTrack = true;
                        this.scMoveAzMotLoc(0.0, 0.0, 0.0);
                        this.scMoveAlMotLoc(0.0, 0.0, 0.0);
                    }
                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0.0;
                    this.InTimer = 0;
                    return;
                }


                if (this.cfg.AlignmentMode == 2) //Polar method - Fuzzy meridian check
                {
                    // fuzz is the fuzzy meridian width in radians; fuzz2 is one turn plus fuzz
                    // minus a quarter degree. E.g. 5 degrees gives 6.366.
                    double fuzz = cfg.FuzzyMeridian * .01745329251994;
                    double fuzz2 = 2.0 * Math.PI + fuzz - .25 * .0174532925199433;
                    double cHr = CurHr;
                    // Turns CurHr into LST minus RA and lifts values below pi/2 by one turn, so
                    // angles just past the meridian compare against fuzz2.
                    cHr = 2 * Math.PI - cHr;
                    if (cHr < Math.PI / 2) cHr += 2 * Math.PI;
                    if ((cHr > fuzz2) && AltOpposite)
                    {
                        if (!SlewingAz) NearMFlip = true;
                    }
                    else NearMFlip = false;
                    // A new manual flip request, or a pending forced flip, starts here. Inside the
                    // fuzzy zone the goal is moved FuzzyMeridian + 2 degrees onto the other side,
                    // saving the real RA. Outside it the goal is set from CurHr and the request is
                    // dropped.
                    if (DoManualFlip && !(LastNoManFlip) || notInFuzzyButNeedToFlip)
                    {
                        SlewingSeg2Az = SlewingSeg1Az = false;
                        SlewingSeg2Al = SlewingSeg1Al = false;
                        if (InFuzzy(CurHr) || notInFuzzyButNeedToFlip)
                        {
                            notInFuzzyButNeedToFlip = false;
                            DoingManualFlip = true;
                            this.PreManMFlipRA = RealRADecGoal.HrAz;
                            NewFlipSide = !AltOpposite;
                            DoingManualFlip = true;
                            double ot;
                            if (!AltOpposite)
                            {
                                ot = (cfg.FuzzyMeridian + 2) * .01745329251994;
                            }
                            else
                            {
                                ot = 2d * Math.PI - ((cfg.FuzzyMeridian + 2) * .01745329251994);
                            }
                            RealRADecGoal.HrAz = SiderealTime(((double)cfg.SiteLongitude * 0.01745329251994), 0) + ot;
                        }
                        else
                        {
                            double ot = 2d * Math.PI - CurHr;
                            RealRADecGoal.HrAz = SiderealTime(((double)cfg.SiteLongitude * 0.01745329251994), 0) + ot;
                            DoingManualFlip = DoManualFlip = false;
                        }
                    }

                    // Once the mount reaches the new side, the saved RA becomes the goal again.
                    if (DoingManualFlip)
                    {
                        if (NewFlipSide == AltOpposite)
                        {
                            RealRADecGoal.HrAz = this.PreManMFlipRA;
                            DoManualFlip = DoingManualFlip = false;
                        }
                    }
                    LastNoManFlip = DoManualFlip;

                    double cRa = RealRADecGoal.HrAz;

                    bool WhereLookingOutputNew = WillPierBeWestLookingEast(cRa);
                    // The goal needs the other pier side. A flip runs when the goal is more than
                    // 0.1 degree away with OptionBits 128, with OptionBits 2048, while parking or
                    // when a flip is pending. It drives azimuth to 270 degrees and altitude 10
                    // degrees beyond pi/2 in the direction of the new side. Otherwise tracking
                    // stops.
                    if (WhereLookingOutputNew != AltOpposite)
                    {
                        if ((((Math.Abs(RealRADecGoal.HrAz - CurRa) > 0.001745329251994) || (Math.Abs(RealRADecGoal.DecAlt - CurDec) > 0.001745329251994)) &&
                            ((cfg.OptionBits & 128) != 0)) || ((cfg.OptionBits & 2048) != 0) || (Parking != 0) || notInFuzzyButNeedToFlip)
                        {
                            this.MoveRaAz(4.7123889803838);
                            notInFuzzyButNeedToFlip = false;
                            SlewingSeg2Az = SlewingSeg1Az = false;
                            SlewingSeg2Al = SlewingSeg1Al = false;
                            NotPolite = true;
                            double PoleAlt;
                            if (cfg.SiteLatitude < 0) PoleAlt = Math.PI / 2.0;
                            else PoleAlt = Math.PI / 2.0;
                            if (WhereLookingOutputNew)
                            {
                                this.scMoveAlMotLoc((PoleAlt + 10 * .0174532925199433) / (2 * Math.PI) * AlMotorTicksPerRev, AlSlewRate, 0.0);
                            }
                            else
                            {
                                this.scMoveAlMotLoc((PoleAlt - 10 * .0174532925199433) / (2 * Math.PI) * AlMotorTicksPerRev, AlSlewRate, 0.0);
                            }
                            SlewingAl = SlewingAz = true;
                            this.LowErrorAWhile = 0;
                            FreezeDecSetpoint = 0.0;
                            this.InTimer = 0;
                            return;
                        }
                        else
                        {
                            FreezeDecSetpoint = 0.0;
                            LowErrorAWhile = 0;
                            Tracking = false;
                        }

                    }
                }
                Coordinates DesiredZ = new Coordinates();
                // Encoder target for the goal, with the polarity chosen by the meridian logic.
                this.HrDec2AltAz(this.RealRADecGoal.HrAz, this.RealRADecGoal.DecAlt, DesiredZ, false);
                Coordinates Desired = DesiredZ;
                Coordinates Rates = new Coordinates();
                this.GetOffsetRates(
                   this.CurrentLoc,
                   this.RealRADecGoal,
                   (double)tRARateAdder,
                   (double)tDecRateAdder,
                   Rates, forced);//Calculates error and also Rates.
                double MountsAzRate = Rates.HrAz;
                double MountsAltRate = Rates.DecAlt;

                // Counts passes with both errors under 0.7 arcsecond while tracking and settled,
                // capped at 100000.
                if (this.Tracking && !SlewingNow && (Math.Abs(GAlError) < 0.7 * (.01745329251994 / 3600.0)) && (Math.Abs(GAzError) < 0.7 * (.01745329251994 / 3600.0)))
                {
                    if (LowErrorAWhile < 100000) LowErrorAWhile++;
                }
                else
                {
                    LowErrorAWhile = 0;
                }

                double TenthSecond;
                bool InPos; InPos = false;

                // The azimuth error magnitude is folded into 0 to pi. It is then zeroed, so no
                // slew starts from error, with OptionBits 8, on forced passes, under a large RA
                // rate adder (over 10 units) outside a slew, or with IgnoreKeypad.
                TenthSecond = Math.Abs(GAzError);
                while (TenthSecond >= 6.28318530718) TenthSecond -= 6.28318530718;
                if ((cfg.OptionBits & 8) != 0) TenthSecond = 0.0;
                if (TenthSecond > 3.14159265359) TenthSecond = Math.Abs(6.28318530718 - TenthSecond);
                else TenthSecond = Math.Abs(TenthSecond);
                if (forced) TenthSecond = 0.0;
                if (!this.SlewingAz && Math.Abs(tRARateAdder) > 10 * (15.0 / 3600.0 * .01745329251994)) TenthSecond = 0.0;
                if (this.IgnoreKeypad) TenthSecond = 0.0;
                String str1;
                if (!SlewingSeg1Al) str1 = "Starting"; else if (!SlewingSeg2Al) str1 = "Segment 1"; else str1 = "Segment 2";
                if (str1[0] == 0) str1 = str1.ToLower();

                // Below the altitude low limit (degrees) the rate adders and the moving-axis flags
                // are cleared.
                if (this.ScopeAl * MyUtils.MyUtil.R2D < this.cfg.AltitudeLowLimit)
                {
                    this.DecRateAdder = 0.0;
                    this.RARateAdder = 0.0;
                    MovingAxisSecondary = MovingAxisPrimary = false;
                }


                // Desired azimuth in motor ticks, compared with the previous pass to tell a
                // stationary target from a moving one.
                var AzPosition = Desired.HrAz / (2 * Math.PI) * this.AzMotorTicksPerRev;

                if (!MovingAxisPrimary)
                {
                    // Slews start when the error exceeds 2 degrees, continue while SlewingAz is
                    // set, or are forced by Slew.
                    if ((TenthSecond > 2 * 0.01745329251994 || this.SlewingAz) || ForceSlew)
                    {
                        this.SlewAzimuth(MountsAzRate, Desired, DesiredZ);
                    }
                    else
                    {
                        if (!scKeyPadPressed && !MovingAxisPrimary)
                        {
                            SlewingAz = false;
                            if ((this.cfg.AlignmentMode & 2) != 0 && (this.AltOpposite))
                            {
                            }
                            MountsAzRate = MyUtils.MyUtil.TicksPerRev2SiderealRate(this.AzMotorTicksPerRev) * MountsAzRate;
                            double sdfg = MountsAzRate;
                            // A target that moved less than 1.5 ticks since the last pass is held
                            // by position: current location plus the error in ticks at rate 2000.
                            // E.g. 1e-5 rad at 1,000,000 ticks per rev adds 1.59 ticks.
                            if (Math.Abs(AzPosition - LastAzTicks) < 1.5)
                            {
                                double rfg = scAzMotEncLoc;
                                double rfgg = this.GAzError;
                                {
                                    rfg += (rfgg / (2.0 * Math.PI)) * AzMotorTicksPerRev;
                                }
                                this.scMoveAzMotLoc(rfg, 2000.0, 0.0);
                            }
                            else
                            {
                                // Otherwise the motor runs toward a far target at the tracking
                                // rate, whose sign picks the direction, with the error passed
                                // along.
                                if (MountsAzRate < 0.0)
                                {
                                    MountsAzRate = 0.0 - MountsAzRate;
                                    this.scMoveAzMotLoc(-1500000000.0, MountsAzRate, this.GAzError);
                                }
                                else
                                {
                                    this.scMoveAzMotLoc(1500000000.0, MountsAzRate, this.GAzError);
                                }
                            }
                        }
                    }
                }
                LastAzTicks = AzPosition;


                // The altitude error here is recomputed directly from the desired and current
                // altitude, folded into 0 to pi.
                TenthSecond = Math.Abs((double)Desired.DecAlt - this.CurrentAl);
                if (TenthSecond >= 6.28318530718) TenthSecond -= 6.28318530718;
                if (TenthSecond > 3.14159265359) TenthSecond = Math.Abs(6.28318530718 - TenthSecond);
                TenthSecond = Math.Abs(TenthSecond);
                if ((cfg.OptionBits & 8) != 0) TenthSecond = 0.0;
                if (forced) TenthSecond = 0.0;
                var AltPosition = Desired.DecAlt / (2 * Math.PI) * this.AlMotorTicksPerRev;

                if (!this.SlewingAl && Math.Abs(tDecRateAdder) > 10 * (15.0 / 3600.0 * .01745329251994)) TenthSecond = 0.0;
                if (this.IgnoreKeypad) TenthSecond = 0.0;

                if (!MovingAxisSecondary)
                {
                    if ((TenthSecond > 2 * 0.01745329251994 || this.SlewingAl) || ForceSlew)
                    {
                        this.SlewAltitude(MountsAltRate, Desired, DesiredZ);
                    }
                    else
                    {
                        if (!scKeyPadPressed)
                        {
                            SlewingAl = false;
                            double sdfr = MyUtils.MyUtil.TicksPerRev2SiderealRate(this.AlMotorTicksPerRev) * MountsAltRate;
                            MountsAltRate = MyUtils.MyUtil.TicksPerRev2SiderealRate(this.AlMotorTicksPerRev) * MountsAltRate;
                            double toxr = MountsAltRate;
                            // Declination hold for equatorial modes with OptionBits 512 and no dec
                            // rate: the first DesiredNow altitude is frozen and driven to at
                            // InternalPulldown. Resetting FreezeDecSetpoint to 0 elsewhere makes a
                            // new value be captured.
                            if (tDecRateAdder == 0.0 &&
                                this.cfg.AlignmentMode != 0 && ((cfg.OptionBits & 512) != 0) && (cfg.OptionBits & 8) == 0)
                            {
                                if (FreezeDecSetpoint == 0.0) FreezeDecSetpoint = DesiredNow.DecAlt;
                                double fg = (FreezeDecSetpoint - this.CurrentAl) / 6.28318530718 * AlMotorTicksPerRev;
                                if (cfg.SiteLatitude < 0) fg = 0.0 - fg;
                                this.scMoveAlMotLoc(scAlMotEncLoc + fg, InternalPulldown, 0.0);
                            }
                            else
                            {
                                double dfg = Desired.DecAlt - CurrentAl;
                                // Without that bit, an equatorial altitude rate that would carry
                                // the axis away from the desired altitude is zeroed.
                                if ((tDecRateAdder == 0.0) && (this.cfg.AlignmentMode != 0) && ((cfg.OptionBits & 512) == 0))
                                {
                                    if (((toxr > 0.0) && (dfg < 0.0)) ||
                                        ((toxr < 0.0) && (dfg > 0.0)))
                                    {
                                        MountsAltRate = 0.0;
                                    }
                                }
                                double sDir = 1500000000.0;
                                if (MountsAltRate < 0.0)
                                {
                                    MountsAltRate = 0.0 - MountsAltRate;
                                    sDir = -1500000000.0;
                                }
                                // Southern altitude directions are reversed to match the mirrored
                                // angle convention.
                                if (cfg.SiteLatitude < 0) sDir = 0 - sDir;
                                this.scMoveAlMotLoc(sDir, MountsAltRate, this.GAlError);
                            }
                        }
                    }
                }
                LastAltTicks = AltPosition;


                if (!SlewingAz && !SlewingAl && ((ScopeAl * MyUtils.MyUtil.R2D) < cfg.AltitudeLowLimit)) Tracking = false;

                // SlewEnded marks the first pass after both axes have left slewing.
                if (SlewStarted && !SlewingAl && !SlewingAz)
                {
                    SlewStarted = false;
                    SlewEnded = true;
                }

            }
            catch
            {
                // Any exception ends the pass with InTimer cleared so later passes are not
                // blocked, and records where it happened.
                this.Catched++;
                this.Caught = this.Here;
                this.InTimer = 0;
                if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine(" exception in ScopeTimer! Catched = " + this.Catched.ToString() + " Caught = " + this.Caught.ToString());
            }

            // The park state machine runs only when neither axis is slewing. State 2 re-issues
            // Move2Park and moves to 1, and state 1 ends as Parked once AtPark holds.
            if (!this.SlewingAl && !this.SlewingAz)
            {
                if (this.Parking == 1)
                {
                    if (this.AtPark())
                    {
                        this.Parking = 0;
                        this.Tracking = false;
                        this.Parked = true;
                    }
                }
                else if (this.Parking == 2)
                {
                    Parking = 1;
                    Move2Park();
                    SlewStarted = false;
                }
            }

            this.InTimer = 0;
        }

        /// <summary>
        /// Staged azimuth slew, called on each pass while slewing. Stage one moves to a goal 0.001
        /// rad short of the target on the side opposite the tracking direction, so the final
        /// approach moves the same way as tracking. Stage two, within 2 arcminutes times xx,
        /// rebases the motor on the selected encoder and starts a 2 s timer. Stage three finishes
        /// within tolerance and hands over to TrackAz, or keeps moving and re-issues Slew if 2 s
        /// pass.
        /// </summary>
        private void SlewAzimuth(double Rate, Coordinates c, Coordinates c2)
        {
            double AhereAz = CurrentAz;
            while (AhereAz > 6.2831853071800007) AhereAz -= 6.2831853071800007;
            while (AhereAz < 0.0) AhereAz += 6.2831853071800007;

            this.SlewingNow = this.SlewingAz = true;
            double xx;
            // Larger rate adders widen every tolerance: xx is their summed magnitude divided by 4,
            // never below 1.
            xx = Math.Abs((double)RARateAdder) + Math.Abs((double)DecRateAdder);
            xx /= 4.0;
            if (xx < 1.0) xx = 1.0;
            if (Rate < 0)
                AzSlewGoal = (double)c.HrAz + (.001);
            else
                AzSlewGoal = (double)c.HrAz - (.001);

            if (!SlewingSeg1Az)
            {
                SlewingSeg1Az = true;
                MoveRaAz(AzSlewGoal);
            }
            else if (!SlewingSeg2Az)
            {
                if ((Math.Abs(MyUtils.MyUtil.Distance(AhereAz, AzSlewGoal)) < (2.0 / 60.0 * .017453292519943295) * xx))
                {
                    if ((cfg.OptionBits & 4194304) != 0)//Gurl
                    {
                        if (((cfg.Option2Bits & 512) != 0) || ((cfg.Option2Bits & 1024) != 0))
                        {
                            AhereAz = Gurl.GetRAPosition(AzMotEncRaw, scAzMotAtAzTick, AzScpEncRaw, scAzScpGurlOffset);
                        }
                        else
                        {
                            AhereAz = scAzScpEncLoc / AzScopeTicksPerRev * 6.28318530718;
                            AhereAz += (AzMotEncRaw - scAzMotAtAzTick) / AzMotorTicksPerRev * 6.28318530718;
                        }
                    }
                    else if ((cfg.Option2Bits & 8388608) != 0)
                    {
                        AhereAz = scAzScpEncLoc / AzScopeTicksPerRev * 6.28318530718;
                    }
                    else if ((cfg.OptionBits & 1) != 0)
                    {
                        AhereAz = scAzMotEncLoc / AzMotorTicksPerRev * 6.28318530718;
                    }
                    else
                    {
                        AhereAz = scAzScpEncLoc / AzScopeTicksPerRev * 6.28318530718;
                    }
                    while (AhereAz > 6.2831853071800007) AhereAz -= 6.2831853071800007;
                    while (AhereAz < -6.2831853071800007) AhereAz += 6.2831853071800007;
                    this.scSetNewAzMotLoc((double)AzMotorTicksPerRev * (AhereAz / 6.28318530718), false);
                    SlewStartTimeAz = System.DateTime.Now.Ticks;
                    SlewingSeg2Az = true;
                }
                else
                    MoveRaAz(AzSlewGoal);
            }
            else
            {
                double xy = Math.Abs(MyUtils.MyUtil.Distance(AhereAz, c.HrAz));
                double at = .017453292519943295 / 60.0;
                // In alt-az mode the final tolerance grows with the tangent of the target
                // altitude, clamped between pi/4 and just under pi/2, e.g. 60 degrees gives 1.73
                // arcminutes.
                if (cfg.AlignmentMode == 0)
                {
                    double tt = c.DecAlt;
                    if (tt > 1.570796316795) tt = 1.570796316795;
                    if (tt < Math.PI / 4) tt = Math.PI / 4;
                    at = Math.Tan(tt) * at;
                    if (at < .017453292519943295 / 60.0) at = .017453292519943295 / 60.0;
                }
                if ((xy < at * xx))
                {

                    SlewingAz = SlewingSeg1Az = ForceSlew = SlewingSeg2Az = false;
                    TrackAz(Rate);
                }
                else
                {
                    MoveRaAz(c2.HrAz);
                    // 20,000,000 ticks is 2 s since the rebase.
                    if (System.DateTime.Now.Ticks - SlewStartTimeAz > 20000000)
                    {
                        if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("Re-Slewing 'cuz Slew Got Stuck!");
                        Slew(RealRADecGoal.HrAz, RealRADecGoal.DecAlt);
                    }
                }

            }
        }
        long SlewStartTimeAz = 0;
        internal double AzSlewGoal;
        internal double AlSlewGoal;
        internal bool SlewStarted;
        internal bool SlewEnded;

        /// <summary>
        /// Staged altitude slew with the same three stages as SlewAzimuth. Option2Bits 0x10000000
        /// always approaches from below. Stage two needs both half an arcminute times jtempg and a
        /// stopped motor, and rebases unless the motor-only bit 131072 is set. Here jtempg is the
        /// summed rate adders, not divided by 4, minimum 1.
        /// </summary>
        private void SlewAltitude(double Rate, Coordinates c, Coordinates c2)
        {
            double Here = CurrentAl;

            SlewingNow = this.SlewingAl = true;
            double jtempg;
            jtempg = Math.Abs((double)this.RARateAdder) + Math.Abs((double)DecRateAdder);
            if (jtempg < 1.0) jtempg = 1.0;

            if (!SlewingSeg1Al)
            {

                if ((cfg.Option2Bits & 0x10000000) != 0)
                {
                    AlSlewGoal = (double)c.DecAlt - .001;
                }
                else
                {
                    if (Rate < 0.0)
                        AlSlewGoal = (double)c.DecAlt + .001;
                    else
                        AlSlewGoal = (double)c.DecAlt - .001;
                }
                SlewingSeg1Al = true;
                double sdf = this.scAlMotEncLoc / AlMotorTicksPerRev * Math.PI * 2.0;
                MoveDeAlt(AlSlewGoal);
            }
            else if (!SlewingSeg2Al)
            {
                if ((Math.Abs(MyUtils.MyUtil.Distance(Here, AlSlewGoal)) < (.5 * .017453292519943295 / 60.0) * jtempg)
                    && scAlStopped)
                {
                    if ((cfg.OptionBits & 8388608) != 0)//Gurl
                    {
                        if (((cfg.Option2Bits & 2048) != 0) || ((cfg.Option2Bits & 4096) != 0))
                            Here = Gurl.GetDecPosition(AlMotEncRaw, scAlMotAtAlTick, AlScpEncRaw, scAlScpGurlOffset);
                        else
                        {
                            Here = scAlScpEncLoc / AlScopeTicksPerRev * 6.28318530718;
                            Here += (AlMotEncRaw - scAlMotAtAlTick) / AlMotorTicksPerRev * 6.28318530718;
                        }
                    }
                    else if ((cfg.Option2Bits & 4194304) != 0) Here = scAlScpEncLoc / AlScopeTicksPerRev * 6.28318530718;
                    else if ((cfg.OptionBits & 131072) != 0) Here = scAlMotEncLoc / AlMotorTicksPerRev * 6.28318530718;
                    else
                    {
                        Here = scAlScpEncLoc / AlScopeTicksPerRev * 6.28318530718;
                    }
                    if ((cfg.OptionBits & 131072) == 0)
                    {
                        double xx1 = Here;
                        this.scSetNewAlMotLoc((double)AlMotorTicksPerRev * (xx1 / 6.28318530718), false);
                    }
                    SlewingSeg2Al = true;
                }
                else
                {
                    MoveDeAlt(AlSlewGoal);
                }
            }
            else
            {
                double xy = Math.Abs(MyUtils.MyUtil.Distance(CurrentAl, c.DecAlt));
                if (xy < Math.Abs((.017453292519943295 / 60.0) * jtempg))
                {
                    SlewingAl = SlewingSeg1Al = ForceSlew = SlewingSeg2Al = false;
                    TrackAl(Rate);
                }
                else
                {
                    MoveDeAlt(c2.DecAlt);
                }
            }
        }

        /// <summary>
        /// Model-free azimuth rate factor from latitude, altitude and azimuth.
        /// </summary>
        private double GetAzRate(double Lat, double Alt, double Az)
        {
            return Math.Sin(Lat) + Math.Tan(Alt) * Math.Cos(3.14159265359 - Az) * Math.Cos(Lat);
        }

        /// <summary>
        /// Model-free altitude rate factor from latitude and azimuth.
        /// </summary>
        private double GetAlRate(double Lat, double Az)
        {
            return Math.Sin(3.14159265359 - Az) * Math.Cos(Lat);
        }
        double LastAltTicks = 0.0;
        double LastAzTicks = 0.0;

        internal bool SetupRADecGoals = false;

        /// <summary>
        /// Sets tracking on azimuth: the sign of Rate picks a far target and its magnitude is
        /// scaled by the sidereal rate for the motor's tick count. The current azimuth error is
        /// passed along.
        /// </summary>
        private void TrackAz(double Rate)
        {
            double RateFactor;

            RateFactor = 1500000000.0;

            if (Rate < 0.0)
            {
                Rate = 0.0 - Rate;
                RateFactor = 0.0 - RateFactor;
            }
            Rate = MyUtils.MyUtil.TicksPerRev2SiderealRate(this.AzMotorTicksPerRev) * Rate;

            this.scMoveAzMotLoc(RateFactor, Rate, GAzError);
        }

        /// <summary>
        /// Altitude counterpart of TrackAz with the direction reversed in the south. No error term
        /// is sent.
        /// </summary>
        private void TrackAl(double Rate)
        {
            double RateFactor = 1500000000.0;
            if (Rate < 0.0)
            {
                Rate = 0.0 - Rate;
                RateFactor = 0.0 - RateFactor;
            }
            Rate = MyUtils.MyUtil.TicksPerRev2SiderealRate(this.AlMotorTicksPerRev) * Rate;
            if (cfg.SiteLatitude < 0) RateFactor = 0.0 - RateFactor;
            this.scMoveAlMotLoc(RateFactor, Rate, 0.0);
        }

        /// <summary>
        /// Makes the current position the goal and cancels all slew and flip stages. When not
        /// initialized it turns tracking off instead. If a slew was in progress, Slew is re-issued
        /// to here so the axes settle through the staged path.
        /// </summary>
        internal void RADecSetpoint2Here()
        {
            bool WasSlewingAl = SlewingAl;
            bool WasSlewingAz = SlewingAz;

            DoingManualFlip = DoManualFlip = false;
            scTrackFromHere = false;
            ForceSlew = SlewingAz = SlewingAl = SlewingSeg1Al = SlewingSeg2Al =
                SlewingSeg1Az = SlewingSeg2Az =
                MovingAxisPrimary = MovingAxisSecondary = false;
            Coordinates cY = new Coordinates();
            if (!ScopeInitialized)
            {
                Tracking = false;
                LTracking = false;
                TrackRotator = false;
                return;
            }
            this.AzSlewGoal = this.GetAzimuthRads(); ;
            this.AlSlewGoal = this.GetAltitudeRads();
            this.AltAz2HrDec(this.AzSlewGoal, this.AlSlewGoal, this.AltOpposite, cY);
            while (cY.HrAz > 6.28318530718)
            {
                cY.HrAz -= 6.28318530718;
            }
            while (cY.HrAz < 0.0)
            {
                cY.HrAz += 6.28318530718;
            }
            if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("RADecSet2Here");
            this.RealRADecGoal.HrAz = cY.HrAz;
            this.RealRADecGoal.DecAlt = cY.DecAlt;
            if (WasSlewingAl | WasSlewingAz)
            {
                Slew(RealRADecGoal.HrAz, RealRADecGoal.DecAlt);
            }
        }

        /// <summary>
        /// Great-circle separation by the haversine form, returned via atan.
        /// </summary>
        internal double Distance2(Coordinates c1, Coordinates c2)
        {
            double z, r, w, a, v, dist;
            z = Math.Sin((c1.DecAlt - c2.DecAlt) / 2);
            r = z * z;
            w = Math.Sin((c1.HrAz - c2.HrAz) / 2);
            a = w * w;
            v = r + Math.Cos(c1.DecAlt) * Math.Cos(c2.DecAlt) * a;
            dist = Math.Sqrt(v);
            return 2.0 * Math.Atan(dist / Math.Sqrt(1.0 - dist * dist));
        }

        /// <summary>
        /// Great-circle separation by the cosine rule, with the cosine clamped just inside plus or
        /// minus 1 for Acos.
        /// </summary>
        internal double Distance(Coordinates c1, Coordinates c2)
        {
            double val = Math.Sin(c1.DecAlt) * Math.Sin(c2.DecAlt) + Math.Cos(c1.DecAlt) * Math.Cos(c2.DecAlt) * Math.Cos(c1.HrAz - c2.HrAz);
            if (val > .999999999999) val = .999999999999; if (val < -.999999999999) val = -.999999999999;
            return Math.Acos(val);
        }
        /// <summary>
        /// Guards TUnPark against reentry from overlapping passes.
        /// </summary>
        bool UnParking = false;
        /// <summary>
        /// Static, so the focuser position in travel units is shared by every instance.
        /// </summary>
        public static double FocusLocation = 0.0;


        /// <summary>
        /// Unparks and returns 1 if an unpark is already running, else 0. It restores rotator and
        /// focuser positions from the park values. When not initialized, parked or DoUnPark is 2,
        /// it sets the pier side from ParkDecAl above 90 degrees and loads ParkPointXP.PXP. The
        /// model is discarded if its mount type mismatches AlignmentMode, or config errors are used
        /// below 2 stars. It then syncs to the park position through OffsetInit. Finally tracking
        /// follows TrackingOnAfterUnpark.
        /// </summary>
        internal int TUnPark()
        {
            if (UnParking)
            {
                return 1;
            }
            UnParking = true;

            if (((cfg.OptionBits & 16) != 0) || ((cfg.OptionBits & 16384) != 0))
                this.InitRotator((double)cfg.ParkRot * 0.01745329251994);
            if ((cfg.OptionBits & 32) != 0)
            {
                scSetNewFocMotLoc((cfg.ParkFoc * FocMotorTicksPerInch));
                FocusSetpoint = cfg.ParkFoc;
            }

            Parking = 0;

            if (!ScopeInitialized || this.Parked || DoUnPark == 2)
            {
                this.Parked = false;

                if (cfg.ParkDecAl > 90.0)
                {
                    InitLookingEast = scLookingEast = this.AltOpposite = true;
                }
                else
                {
                    InitLookingEast = scLookingEast = this.AltOpposite = false;
                }

                //If an equatorial/gurl then these guesses are very good for the MV and mod120 code.  Any
                //offset should be good enough to get close to where we want to park.  We need this for
                //"unpark from park after power cycle" to work.
                if (cfg.AlignmentMode == 2)
                {
                    scEastAlMotOffset = scAlMotOffset;
                    scEastAlScpOffset = scAlMotOffset;
                    scEastAzMotOffset = scAlMotOffset;
                    scEastAzScpOffset = scAlMotOffset;
                }

                try
                {
                    this.pxpW.ClearStars();
                    this.pxpW.ReadPXP(Utils2.DocumentsUtils.getDocumentsDir() + "ParkPointXP.PXP", true);
                    // Accepted pairings: AltAz with mode 0, GEM with mode 2, neither with mode 1;
                    // any other combination discards the loaded model.
                    if ((((this.pxpW.PointXP.IsAltAz) &&
              (cfg.AlignmentMode != 0)) ||
              ((this.pxpW.PointXP.IsGEM) &&
              (cfg.AlignmentMode != 2))) ||
              ((!(pxpW.PointXP.IsGEM) && !(pxpW.PointXP.IsAltAz))
              && (cfg.AlignmentMode != 1)))
                    {
                        DoUnPark = 0;
                        this.pxpW.ClearStars();
                        this.pxpW.PXPErrorsFromConfig();
                    }
                    if (this.pxpW.PointXP.NumCalStars < 2)
                        this.pxpW.PXPErrorsFromConfig();
                    else
                        this.Initialize();
                }
                catch
                {
                    DoUnPark = 0;
                    this.pxpW.ClearStars();
                    this.pxpW.PXPErrorsFromConfig();
                }

                Coordinates c;
                if (true)
                {
                    c = new Coordinates();
                    this.Altaz2Radec((double)cfg.ParkDecAl * 0.01745329251994, (double)cfg.ParkRaAz * 0.01745329251994, (double)cfg.SiteLatitude * .01745329251994, c);
                    StarReading sr = new StarReading();
                    sr.Alt = (double)cfg.ParkDecAl * 0.01745329251994;
                    sr.Az = (double)cfg.ParkRaAz * 0.01745329251994;
                    sr.Ra = c.HrAz + SiderealTime(((double)cfg.SiteLongitude * .01745329251994), 0);
                    while (sr.Ra >= Math.PI * 2) sr.Ra -= Math.PI * 2;
                    sr.Hr = c.HrAz;
                    // OffsetInit reads the RA from RealRADecGoal rather than sr, so it is set
                    // first.
                    RealRADecGoal.HrAz = sr.Ra;
                    sr.Dec = c.DecAlt;
                    this.OffsetInit(sr, this.AltOpposite);
                }
            }
            UpdateAlAzEncDiff();
            this.ScopeInitialized = true;

            this.LTracking = this.Tracking = cfg.TrackingOnAfterUnpark;

            if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("RADecSet2Here (UnPark)");
            this.RADecSetpoint2Here();

            this.TrackRotator = true;
            this.scSetControllerAltitude(this.GetAltitudeRads());
            cfg.WriteConfig("WasParked", 0.0);

            DoUnPark = 0;
            UnParking = false;
            return 0;
        }

        /// <summary>
        /// Records rotator and focuser park values unconditionally, then returns unless not
        /// tracking and initialized. The current position is converted to alt/az with the
        /// model-free formulas, stored in degrees as the park position and saved with the model.
        /// </summary>
        internal void SetPark()
        {
            if (((cfg.OptionBits & 16) != 0) || ((cfg.OptionBits & 16384) != 0))
                cfg.ParkRot = this.GetRotAngle() * 57.29577951308;
            if ((cfg.OptionBits & 32) != 0)
                cfg.ParkFoc = FocusLocation;

            if (Tracking) return;
            if (!ScopeInitialized) return;
            this.GetCurrentLocation();
            Coordinates c = new Coordinates();
            this.RaDec2AltAz(this.GetHourAngle(CurRa, 0), CurDec, (double)this.cfg.SiteLatitude * 0.01745329251994, c);


            cfg.EastWestDiffRa = 0.0;
            cfg.EastWestDiffDec = 0.0;

            double RaTemp = cfg.ParkRaAz;
            cfg.ParkRaAz = c.HrAz * 57.29577951308;

            cfg.ParkDecAl = c.DecAlt * 57.29577951308;
            this.pxpW.WritePXP(Utils2.DocumentsUtils.getDocumentsDir() + "ParkPointXP.PXP");

            cfg.WriteConfig();
        }

        /// <summary>
        /// Sends the rotator and focuser to their park values and starts the mount slew. Parking 2
        /// makes TakiTimer issue the slew once more after the first one stops, then wait for
        /// AtPark.
        /// </summary>
        internal void GoToPark()
        {
            if (((cfg.OptionBits & 16) != 0) || ((cfg.OptionBits & 16384) != 0))
            {
                TrackRotator = false;
                this.MoveRotatorToAngle((double)cfg.ParkRot * 0.01745329251994);
            }
            if ((cfg.OptionBits & 32) != 0)
            {
                this.FocusToDist((double)cfg.ParkFoc);
            }

            this.Move2Park();
            Parking = 2;
            TrackRotator = false;
        }

        /// <summary>
        /// Converts the park alt/az to hour angle and declination, adds sidereal time at ScopeTime
        /// to get RA, and slews there.
        /// </summary>
        private void Move2Park()
        {
            Coordinates c = new Coordinates();
            this.Altaz2Radec((double)cfg.ParkDecAl * 0.01745329251994, (double)cfg.ParkRaAz * 0.01745329251994, (double)cfg.SiteLatitude * 0.01745329251994, c);
            c.HrAz += this.SiderealTime(((double)this.cfg.SiteLongitude * 0.01745329251994), DateTime.Now.Ticks - this.ScopeTime.Ticks);
            while (c.HrAz > 6.28318530718) c.HrAz -= 6.28318530718;
            this.Slew(c.HrAz, c.DecAlt);
        }

        /// <summary>
        /// True when CurRa and CurDec are both within half an arcminute of the park position
        /// recomputed for now.
        /// </summary>
        private bool AtPark()
        {
            double RadError = (.5 * .017453292519943295 / 60.0);
            Coordinates c = new Coordinates();
            this.Altaz2Radec((double)cfg.ParkDecAl * 0.01745329251994, (double)cfg.ParkRaAz * 0.01745329251994, (double)cfg.SiteLatitude * 0.01745329251994, c);
            c.HrAz += this.SiderealTime(((double)this.cfg.SiteLongitude * 0.01745329251994), DateTime.Now.Ticks - this.ScopeTime.Ticks);
            while (c.HrAz > 6.28318530718) c.HrAz -= 6.28318530718;
            bool a = (Math.Abs(MyUtils.MyUtil.Distance(c.HrAz, CurRa)) < RadError);
            bool b = (Math.Abs(MyUtils.MyUtil.Distance(c.DecAlt, CurDec)) < RadError);
            if (a & b) return true; else return false;
        }

        /// <summary>
        /// Smaller separation of two hour angles after wrapping both into 0 to 2pi, e.g. 0.1 and
        /// 6.2 give 0.183.
        /// </summary>
        double GetHADiff(double ha1, double ha2)
        {
            while (ha1 < 0.0) ha1 += Math.PI * 2;
            while (ha1 > Math.PI * 2) ha1 -= Math.PI * 2;
            while (ha2 < 0) ha2 += Math.PI * 2;
            while (ha2 > Math.PI * 2) ha2 -= Math.PI * 2;
            if (ha1 >= ha2)
            {
                if ((ha1 - ha2) < Math.PI)
                    return (ha1 - ha2);
                else
                    return (Math.PI * 2 - ha1 + ha2);
            }
            else
            {
                if ((ha2 - ha1) < Math.PI)
                    return (ha2 - ha1);
                else
                    return (Math.PI * 2 - ha2 + ha1);
            }
        }

        /// <summary>
        /// Computes the axis rates as a 10 s look-ahead difference divided by 10 s of sidereal
        /// rotation, so rates are in units of the sidereal rate. With OptionBits 8 it uses the
        /// current position only and zeroes the errors. Otherwise it compares current encoders, the
        /// goal now (DesiredNow) and the goal 10 s ahead including rate adders, fixing wraps near 0
        /// and 2pi. Firmware 3.4 or later gets rates between goal positions. Older firmware gets
        /// rates from the current position plus a proportional error term.
        /// </summary>
        private void GetOffsetRates(Coordinates Here, Coordinates Desired, double RAOffset, double DEOffset, Coordinates Rates, bool Forced)
        {
            Coordinates zz = new Coordinates();
            Coordinates z = new Coordinates();
            double AzDiff, AlDiff;

            double NowMinusThen = 10.0;
            if (((cfg.OptionBits & 8) != 0))
            {
                HrDec2AltAz(Here.HrAz, Here.DecAlt, zz, false);
                // Subtracting 10 s of rotation from RA gives the same position 10 s later.
                HrDec2AltAz(Here.HrAz - NowMinusThen * 7.292124E-05, Here.DecAlt, z, true);
                AlDiff = z.HrAz - zz.HrAz;
                AzDiff = z.DecAlt - zz.DecAlt;
                Rates.DecAlt = GAlRate = AzDiff / (7.292124E-05 * NowMinusThen);
                Rates.HrAz = GAzRate = AlDiff / (7.292124E-05 * NowMinusThen);
                GAlError = GAzError = 0.0;
            }
            else
            {
                HrDec2AltAz(Here.HrAz, Here.DecAlt, zz, true);

                HrDec2AltAz(Desired.HrAz - NowMinusThen * 7.292124E-05 + (RAOffset * NowMinusThen), Desired.DecAlt + (DEOffset * NowMinusThen), z, true);
                HrDec2AltAz(Desired.HrAz, Desired.DecAlt, DesiredNow, true);

                if (zz.HrAz > 2 * Math.PI - (NowMinusThen * 7.292124E-05 - .001) && z.HrAz < NowMinusThen * 7.292124E-05 + .001)
                {
                    z.HrAz += 2 * Math.PI;
                }
                else if (z.HrAz > 2 * Math.PI - (NowMinusThen * 7.292124E-05 - .001) && zz.HrAz < NowMinusThen * 7.292124E-05 + .001)
                {
                    z.HrAz -= 2 * Math.PI;
                }
                if ((cfg.OptionBits & 8) != 0)
                {
                    GAlError = GAzError = 0.0;
                }
                else
                {
                    // When the two azimuths sit on opposite sides of 0 by less than 0.1 rad, one
                    // is shifted a turn so the error is the short difference.
                    if (zz.HrAz > 2 * Math.PI - .1 && DesiredNow.HrAz < .1)
                    {
                        DesiredNow.HrAz += 2 * Math.PI;
                    }
                    else if (DesiredNow.HrAz > 2 * Math.PI - .1 && zz.HrAz < .1)
                    {
                        DesiredNow.HrAz -= 2 * Math.PI;
                    }

                    GAzError = DesiredNow.HrAz - zz.HrAz;
                    GAlError = DesiredNow.DecAlt - zz.DecAlt;
                }

                if (z.HrAz < .1 & DesiredNow.HrAz > (2 * Math.PI - .1))
                {
                    z.HrAz += 2 * Math.PI;
                }
                else if (DesiredNow.HrAz < .1 & z.HrAz > (2 * Math.PI - .1))
                {
                    z.HrAz -= 2 * Math.PI;
                }
                if (scCymeRaVersion >= (3.4))
                {
                    AlDiff = z.HrAz - DesiredNow.HrAz;
                    AzDiff = z.DecAlt - DesiredNow.DecAlt;

                    Rates.DecAlt = AzDiff / (7.292124E-05 * NowMinusThen);
                    Rates.HrAz = AlDiff / (7.292124E-05 * NowMinusThen);
                    GAzRate = Rates.HrAz;
                    GAlRate = Rates.DecAlt;
                    // Forced passes against a real controller send no error correction.
                    if (Forced && (!scFakeA))
                    {
                        GAlError = GAzError = 0.0;
                    }
                }
                else
                {
                    AlDiff = z.HrAz - zz.HrAz;
                    AzDiff = z.DecAlt - zz.DecAlt;

                    double GAlBase = 0.0;
                    double AzMaxRate = 15;
                    double GMax = 10000.0;
                    double sDec = 0.0;
                    double sHr = 0.0;

                    // Error times 10000 times the configured gain, clamped to plus or minus 15;
                    // e.g. an error of 1e-5 with gain 0.5 adds 0.05.
                    sDec = GAlError * GMax * cfg.AlErrorGain;
                    if (Math.Abs(GAlError) < (10.0 * 0.01745329251994 / 3600.0))
                        sDec *= 1;
                    if (sDec > AzMaxRate) sDec = AzMaxRate;
                    if (sDec < -AzMaxRate) sDec = -AzMaxRate;

                    sHr = GAzError * GMax * cfg.AzErrorGain;
                    if (Math.Abs(GAzError) < (10.0 * 0.01745329251994 / 3600.0))
                        sHr *= 1;

                    if (sHr > AzMaxRate) sHr = AzMaxRate;
                    if (sHr < -AzMaxRate) sHr = -AzMaxRate;

                    Rates.DecAlt = (AzDiff / ((7.292124E-05 + GAlBase) * NowMinusThen)) + sDec;
                    Rates.HrAz = (AlDiff / ((7.292124E-05 + GAlBase) * NowMinusThen)) + sHr;
                    GAzRate = Rates.HrAz;
                    GAlRate = Rates.DecAlt;
                }
            }
        }

        /// <summary>
        /// Restarts the servo clock comparison from now, taking the PC time in ms and the
        /// controller ms. fsttime is cleared first so this GetServoCal call does not refill the
        /// history with cfg.ServoClockCal.
        /// </summary>
        internal void ResetServoClock()
        {
            fsttime = false;
            this.GetServoCal();
            System.DateTime kind2;
            kind2 = new DateTime();
            kind2 = System.DateTime.Now;
            this.TakiStartmSecs = kind2.Ticks / 10000;
            this.ServoClockStart = (long)scScpMilliseconds;
        }
        internal long TakiStartmSecs = 0;
        internal long ServoClockStart = 0;
        const int AVGCNT = 50;
        double[] AvgRatio = new double[AVGCNT + 1];
        int AvgPnt = 0;
        internal double RatioCald = 0.0;
        bool fsttime = true;

        /// <summary>
        /// Ratio of PC elapsed time to controller elapsed time since the last reset, as 1 + (pc -
        /// ctrl) / pc. It is averaged over the last 50 samples in a ring and stored in RatioCald.
        /// E.g. 10000 ms on the PC against 9990 on the controller gives 1.001. The first call fills
        /// the ring with cfg.ServoClockCal.
        /// </summary>
        double GetServoCal()
        {
            DateTime kind2;
            long dif1, dif2;
            double dif, tot, ratio;

            if (fsttime)
            {
                fsttime = false;
                for (int i = 0; i < AVGCNT; i++)
                    AvgRatio[i] = (double)cfg.ServoClockCal;
            }
            kind2 = new DateTime();
            kind2 = System.DateTime.Now;
            dif1 = (long)scScpMilliseconds - ServoClockStart;
            dif2 = kind2.Ticks / 10000 - TakiStartmSecs;
            dif = dif2 - dif1;
            tot = dif2;
            ratio = dif / tot + 1;
            AvgRatio[AvgPnt] = ratio;
            if (AvgPnt < (AVGCNT - 1)) AvgPnt++; else AvgPnt = 0;
            double av = 0.0;
            for (int i = 0; i < AVGCNT; i++) av += AvgRatio[i];
            av /= AVGCNT;
            RatioCald = av;
            return av;
        }
        internal int LogCnt = 0;
        private ulong LastScpMilliseconds = 0;
        private ulong MillisecondsOffset = 0;
        private System.DateTime BaseTime;
        /// <summary>
        /// Sets ScopeTime. For firmware above 1.9 on non-forced passes, the exchange with the
        /// shortest send-to-receive time becomes the reference. ScopeTime is its send time plus the
        /// controller ms elapsed since then, scaled by cfg.ServoClockCal. A controller clock that
        /// went backwards resets the calibration. Older firmware uses the send time. Forced passes
        /// use the PC clock plus the saved difference. Any result more than 20 s from the PC clock
        /// is replaced by the PC clock.
        /// </summary>
        private void CalculateScopeTime(bool forced)
        {
            if ((scCymeRaVersion) > 1.9 && !forced)
            {
                double val = GetServoCal();
                if (this.scScpMilliseconds < this.LastScpMilliseconds)
                {
                    if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("Probable Controller Reset. ScpMS=" + scScpMilliseconds.ToString() + "  LastScpMS=" +
                        LastScpMilliseconds.ToString());
                    ResetServoClock();
                }
                this.LastScpMilliseconds = this.scScpMilliseconds;
                if ((ulong)(this.scScpReceiveTime.Ticks - this.scScpSentTime.Ticks) < this.LowestSendReceiveTicks)
                {
                    this.LowestSendReceiveTicks = (ulong)(this.scScpReceiveTime.Ticks - this.scScpSentTime.Ticks);
                    this.MillisecondsOffset = this.scScpMilliseconds;
                    this.BaseTime = this.scScpSentTime;
                    this.DidBaseTime = true;
                }
                if (this.DidBaseTime)
                {
                    this.ScopeTime = this.BaseTime;
                    double dif = this.scScpMilliseconds - this.MillisecondsOffset;
                    // A negative or enormous elapsed count drops the reference so the next fast
                    // exchange sets a new one.
                    if (dif > 2000000000 || dif < 0)
                    {
                        System.Diagnostics.Trace.WriteLine("WARNING: dif = " + dif);
                        DidBaseTime = false;
                        dif = 0;
                    }
                    dif *= cfg.ServoClockCal;
                    this.ScopeTime = this.ScopeTime.AddMilliseconds((double)dif);
                    DifferenceTracking = System.DateTime.Now.Subtract(this.ScopeTime);
                }
                else
                {
                    this.ScopeTime = System.DateTime.Now;
                }
            }
            else if (!forced)
            {
                this.ScopeTime = this.scScpSentTime;
            }
            else
            {
                if (DidBaseTime) this.ScopeTime = System.DateTime.Now + DifferenceTracking;
                else this.ScopeTime = System.DateTime.Now;
            }

            if (Math.Abs(this.ScopeTime.Ticks - System.DateTime.Now.Ticks) > 200000000) this.ScopeTime = System.DateTime.Now; //Controller has Reset.
        }

        private System.TimeSpan DifferenceTracking = System.DateTime.Now - System.DateTime.Now;
        private double LastDateTime = 0.0;


        /// <summary>
        /// Starts at 10 s in ticks so the first exchange always becomes the reference.
        /// </summary>
        private ulong LowestSendReceiveTicks = 100000000;
        bool DidBaseTime = false;

        /// <summary>
        /// True when the hour angle is within FuzzyMeridian degrees of 0/2pi or of pi, e.g. 0.05
        /// rad with 5 degrees.
        /// </summary>
        internal bool InFuzzy(double ha)
        {
            double f = cfg.FuzzyMeridian;
            f *= (double)0.01745329251994;
            if (ha < f || ha > 6.28318530718 - f) return true;
            else if (ha < 3.14159265359 + f && ha > 3.14159265359 - f) return true;
            else return false;
        }

        /// <summary>
        /// Predicted pier side for a target RA, only in mode 2. Inside the fuzzy zones the current
        /// side is kept; otherwise hour angles past pi give true.
        /// </summary>
        internal bool WillPierBeWestLookingEast(double Ra)
        {
            if (cfg.AlignmentMode != 2) return false;

            double ha = GetHourAngle(Ra, 0);
            double f = cfg.FuzzyMeridian;
            f *= (double)0.01745329251994;
            if (ha < f || ha > 6.28318530718 - f) return this.AltOpposite;
            else if (ha < 3.14159265359 + f && ha > 3.14159265359 - f) return this.AltOpposite;
            else if (ha > 3.14159265359) return true;
            else return false;
        }



        /// <summary>
        /// Expected A/D counts for wiper fraction p. RPt is p times AzPotRes combined in parallel
        /// with the fixed conductance 1E-5. Current flows through R1, the remaining (1-p) of the
        /// pot and RPt, and the voltage across RPt is scaled so AzPotVoltRef is 4095 counts. p of 0
        /// gives 0 counts.
        /// </summary>
        private double GetAzADCounts(double PotPercent)
        {
            double RPt = 1.0 / (1E-5 + (1.0 / (PotPercent * cfg.AzPotRes)));

            double CurAmp = cfg.AzPotVolts / (cfg.AzPotR1 + ((1-PotPercent)*cfg.AzPotRes) + RPt);

            double RVol = CurAmp * RPt;
            double AdCounts = RVol * (4095.0 / cfg.AzPotVoltRef);
            return Math.Round(AdCounts);
        }

        private double GetAlADCounts(double PotPercent)
        {
            double RPt = 1 / (1E-5 + (1 / (PotPercent * cfg.AlPotRes)));
            double CurAmp = cfg.AlPotVolts / (cfg.AlPotR1 + ((1 - PotPercent) * cfg.AlPotRes) + RPt);
            double RVol = CurAmp * RPt;
            double AdCounts = RVol * (4095.0 / cfg.AlPotVoltRef);
            return Math.Round(AdCounts);
        }

        internal double AzPotAngle = 0.0;
        internal double AlPotAngle = 0.0;

        /// <summary>
        /// Finds the pot fraction whose modelled counts match scAvgAIn0 by 16 halving steps from
        /// 0.5. The fraction maps onto an AzPotAngle-degree span centred on 180, e.g. span 300 and
        /// fraction 0.5 give 180. The angle is then optionally reversed with OptionBits 0x08000000,
        /// offset, converted to radians, rotated by pi/2 and wrapped once.
        /// </summary>
        internal double GetAzPotAngle()
        {
            double PotPercent = .5;
            double PotIncrement = .25;
            double currentcounts;
            for (int i = 0; i < 16; i++)
            {
                currentcounts = GetAzADCounts(PotPercent);
                if (currentcounts > scAvgAIn0)
                    PotPercent -= PotIncrement;
                else
                {
                    if (PotPercent == currentcounts) break;
                    PotPercent += PotIncrement;
                }
                PotIncrement /= 2;
            }

            double Ang = cfg.AzPotAngle * PotPercent;
            Ang += (360.0 - cfg.AzPotAngle) / 2.0;
            if ((cfg.OptionBits & 0x08000000) != 0) Ang = 360 - Ang;
            Ang += cfg.AzPotOffset;
            AzPotAngle = Ang * 0.01745329251994;
            AzPotAngle += Math.PI / 2;
            if (AzPotAngle > Math.PI * 2)
                AzPotAngle -= Math.PI * 2;
            return AzPotAngle;
        }

        /// <summary>
        /// Altitude version against scAvgAIn1, reversed with OptionBits 0x10000000, rotated by
        /// -pi/2 and lifted one turn when below -pi/2.
        /// </summary>
        internal double GetAlPotAngle()
        {
            double PotPercent = .5;
            double PotIncrement = .25;
            double currentcounts, Ang;
            for (int i = 0; i < 16; i++)
            {
                currentcounts = GetAlADCounts(PotPercent);
                if (currentcounts > scAvgAIn1)
                    PotPercent -= PotIncrement;
                else
                {
                    if (PotPercent == currentcounts) break;
                    PotPercent += PotIncrement;
                }
                PotIncrement /= 2;
            }


            Ang = cfg.AlPotAngle * PotPercent;
            Ang += (360.0 - cfg.AlPotAngle) / 2.0;
            if ((cfg.OptionBits & 0x10000000) != 0) Ang = 360 - Ang;
            Ang += cfg.AlPotOffset;
            AlPotAngle = Ang * 0.01745329251994;
            AlPotAngle -= Math.PI / 2;
            if (AlPotAngle < -Math.PI / 2)
                AlPotAngle += Math.PI * 2;
            return AlPotAngle;
        }

        /// <summary>
        /// Option2Bits 1 selects High priority, 2 AboveNormal, otherwise Normal; any failure leaves
        /// the priority unchanged.
        /// </summary>
        internal void SetProcessPriority()
        {
            System.Diagnostics.Process process = null;
            try
            {
                process = System.Diagnostics.Process.GetCurrentProcess();
            }
            catch
            {
                return;
            }
            if (process != null)
            {
                try
                {
                    if ((cfg.Option2Bits & 1) != 0)
                        process.PriorityClass = System.Diagnostics.ProcessPriorityClass.High;
                    else if ((cfg.Option2Bits & 2) != 0)
                        process.PriorityClass = System.Diagnostics.ProcessPriorityClass.AboveNormal;
                    else
                        process.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Ticks travelled in one communication period at the speed picked by CntrlrMode, expressed
        /// in the TicksPerRev passed in. Speed is always derived from the axis motor's tick count.
        /// E.g. 1 degree per second over 100 ms at 1,000,000 ticks per rev gives 277.8 ticks.
        /// </summary>
        private double CalTempOffset(double TicksPerRev, bool Axis)
        {
            double aSpeed, TicksPer;
            if (Axis)
            {
                TicksPer = this.AlMotorTicksPerRev;
                aSpeed = this.AlSlewRate;
                if (CntrlrMode == 2) aSpeed = AlPanRate;
                else if (CntrlrMode == 3) aSpeed = AlGuideRate;
            }
            else
            {
                TicksPer = this.AzMotorTicksPerRev;
                aSpeed = this.AzSlewRate;
                if (CntrlrMode == 2) aSpeed = AzPanRate;
                else if (CntrlrMode == 3) aSpeed = AzGuideRate;
            }
            aSpeed = MyUtils.MyUtil.MotorSpeed2DegsPerSec(aSpeed, TicksPer);
            aSpeed = aSpeed * .01745329251994;
            aSpeed *= ((double)this.scCommTime) / 1000.0;
            return aSpeed / (2.0 * Math.PI) * (double)TicksPerRev;
        }

        internal double SteadyRARate = 0.0;
        internal double SteadyDecRate = 0.0;
        internal double GuideRARate = 0.0;
        internal double GuideDecRate = 0.0;
        /// <summary>
        /// Added to the RA rate while IsRAPulseGuiding counts down by one per pass.
        /// </summary>
        internal double RAGuideAdder = 0.0;
        internal int IsRAPulseGuiding = 0;
        internal double DecGuideAdder = 0.0;
        internal int IsDecPulseGuiding = 0;
        /// <summary>
        /// While set, TakiTimer leaves the azimuth control block alone; MovingAxisSecondary does
        /// the same for altitude.
        /// </summary>
        internal bool MovingAxisPrimary = false;
        internal bool MovingAxisSecondary = false;
        internal bool MovingAxisTertiary = false;

        bool LastAltOpp = false;
        internal bool StopPushed = false;
        /// <summary>
        /// Nonzero asks TakiTimer to call TUnPark once ready; 2 forces the full resync even when
        /// already initialized and unparked.
        /// </summary>
        internal int DoUnPark = 0;
        internal bool EquatorialScope = false;
    }
}
