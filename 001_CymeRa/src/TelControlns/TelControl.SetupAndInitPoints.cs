/*
 * Sets up the telescope mount controller and handles star-based syncing and pointing-model
 * calibration. The constructor and TelControl2 both run TelControlAction, which reads the
 * configuration, recreates the 100 ms polling timer, converts the site position to radians, opens
 * the port, creates the pointing-model objects and waits for the servo layer to report it is
 * initialized. OffsetInit and AddInitPoint take a StarReading and convert its RA/Dec to axis
 * angles. They then load those angles into the motor and scope encoders, or read the current axis
 * angles, and call SetupNewRADecGoal, which starts tracking at rates from GetOffsetRates.
 * AddInitPoint also adds or replaces a calibration point in the pointing model and saves the
 * model. Most fields here are shared state for the rest of the partial class.
 */
using System;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using ConfigCntrl;
using MyUtils;
using ServoCommNS;
using TelControlns;
using Cymera;
using FindThingsNS;

namespace TelControlns
{
	// This is the definition of the access to the control of the telescope
	// mount.  It includes the polling timer and methods to access the telescope parameters.
	partial class TelControl : ServoCommNS.ServoComm
    {
		private bool[] PXPTerms = new bool[21];
        internal bool AltOpposite;
        internal bool NotPolite;
        internal bool FullyBuilt;
        internal bool TELNELIX_1Meter = false;
        internal SatTracking SatTrackClass = null;
        private int otect = 0;
        internal MyFocuser AFocuser = null;
        internal MyRotator ARotator = null;
        private int NoServoLoopCnt = 0;
        internal bool TCPRotator = false;
        internal bool TCPIsTrackingFromRotatorRight = false;
        internal bool TCPIsTrackingFromRotatorLeft = false;
        internal bool TCPIsMovingFromRotatorLeft = false;
        internal bool TCPIsMovingFromRotatorRight = false;
        internal bool TCPIsMovingFromDome = false;
        internal int TCPRotatorMoveToCommandAngle = 0;
        internal double TCPRotatorCommandAngleToRotator = 0;
        internal double TCPRotatorAngleFromRotatorRight = 0;
        internal double TCPRotatorAngleFromRotatorLeft = 0;
        internal int TCPDomeAngleFromDome = 0;
        internal double TCPRotatorDestinationFromRotatorRight = 0;
        internal double TCPRotatorDestinationFromRotatorLeft = 0;
        internal String StartingDecimalSeparator = ".";
        internal bool JogMode = false;
        internal PointXP PointXP = null;
        internal bool UsingPXP528 = false;
        private string PXPVersion = "NoVersion";
        internal bool ScopeManualTimer = false;
        internal long scTelControlTimerTORunningCount = 0;
        internal double ParRateByPXP6 = 0;
        internal double ParAngleByPXP6 = 0;
        internal bool TelescopeHandpad = true;

        private bool ScopesBeenMoved = false;
        internal bool DoingInit = false;
        private bool DidOffset = false;
        private long LoadCalStarTime = 0;
        private string PointErrFilename = "PointErr.txt";
        internal bool TrackingSat = false;
        internal bool StopTrackingSat = false;
        internal Coordinates RealRADecGoal = new Coordinates();
        internal double dTargetDeclination = 0;
        internal double dTargetRightAscension = 0;
        internal double DestinationOffsetRtAsc = 0.0;
        internal double DestinationOffsetDec = 0.0;
        internal string RemoteAutoFocusMessage = "";
        internal MyUtils.JoystickControl MyJoy = null;
        internal double AutoFocusExposeLen = -1;
        internal int DoAnAutofocus = 0;
        internal int AutoFocusState = 0;
        internal int DoAPhotoInitAscom = 0;
        internal String ASCOMInitString = "";
        internal bool DidAnAscomInit = false;

        internal double PECScale = 20;
        internal PECTable PEFileTable = new PECTable();
        internal PECTable PEAverageTable = new PECTable();
        internal PECTable PEControllerTable = new PECTable();
        internal bool Logging = false;
        internal bool TrackingByRate = false;
        internal int PrimHomeState = 0;
        internal int SecHomeState = 0;
        internal double PlateSolveCameraAngle = -0.01;
        internal bool CBJ2000Checked = false;
        internal bool DefaultIsOffsetInit = true;
        internal bool Tracking = false;
        internal bool LTracking = false;
        internal bool SlewingNow = false;
        private bool SlewCommanded = false;
        private bool LastTCPlanetsTracking = false;
        internal int InLimitAzTimerPlus = 0;
        internal int InLimitAzTimerMinus = 0;
        internal int Parking = 0;
        internal bool Parked = false;
        internal bool MoveWestLookingEast = false;
        internal bool BlindTracking = false;
        internal int CntrlrMode = 0;
        private Coordinates TempRtDecGoal = new Coordinates();
        internal MotionDirection SlewOtherSideOfLimit = MotionDirection.NONE;
        internal String Debug1 = "";
        internal String Debug2 = "";
        internal String Debug3 = "";
        internal String Debug4 = "";
        private double CCWAngleLimitDegs = 0;
        internal long SlewEndedScriptRunning = 0;


        private double CurrentAxisAngleNotChoppedDegsPri = 0;
        internal int OverrideSlewSpeedAz = 0;
        internal int OverrideSlewSpeedAl = 0;
        internal bool DoesRefraction = true;
        internal double RefractAmt = 0;
        internal double AirMass = 1.0;
        internal bool PointXPCrashed = false;
        internal double EncToCelInputPri = 0, EncToCelInputSec = 0;
        internal double EncToCelOutputPri = 0, EncToCelOutputSec = 0;
        internal double CelToEncInputPri = 0, CelToEncInputSec = 0;
        internal double CelToEncOutputPri = 0, CelToEncOutputSec = 0;
        private double LastEnc2CelAl = 0;
        private double LastEnc2CelAz = 0;
        private double LastEnc2CelLST = 0;
        /// <summary>
        /// Fixed capacity of 255+150 = 405 rows with two values per row; any code filling it must
        /// stay within that bound.
        /// </summary>
        internal double[,] FutureCalPointsAltAzArray = new double[255+150, 2];
        internal int HowManyFutureCalPoints = 0;
        internal bool DisplayFutureCalPointsInSkyview = false;
        internal bool UpdateJogAmountEW = false;
        internal double JogAmountEW = 0;
        internal bool UpdateJogAmountNS = false;
        internal double JogAmountNS = 0;
        internal bool StarLoadedWithoutCalculations = false;
        private bool InDisc = false;
        private double AlEncDiff = 0;
        private double AzEncDiff = 0;
        internal bool AlEncoderTrackingError = false;
        internal bool AzEncoderTrackingError = false;
        private bool EncTrckErrorAl = false;
        private bool EncTrckErrorAz = false;
        private long TicksAtBadAlPot = 0;
        private long TicksAtBadAzPot = 0;
        private bool FirstTime = true;
        internal Coordinates CurrentLoc = new Coordinates();
        private int cgl = 0;
        private double LCurrentAl = 0;
        private double LCurrentAz = 0;
        private double JulDayForSat = 0;
        internal long GetCurrentLocationTimeStamp = 0;
        internal double SteadyRARate = 0;
        internal double SteadyDecRate = 0;
        internal double GuideRARate = 0;
        internal double GuideDecRate = 0;
        internal double RARateAdjust = 0;
        internal double DecRateAdjust = 0;
        internal int IsRAPulseGuiding = 0;
        internal int PulseGuidingLoopsRA = 0;
        internal int PulseGuidingLoopsDec = 0;
        internal double DecGuideAdder = 0;
        internal int IsDecPulseGuiding = 0;
        internal int StopAfterSlew = 0;
        internal bool MovingAxisPrimary = false;
        internal bool MovingAxisSecondary = false;
        internal bool MovingAxisTertiary = false;
        private bool LastAltOpp = false;
        internal bool StopPushed = false;
        internal int DoUnPark = 0;
        internal bool EquatorialScope = false;
        private bool KeyStppedIt = false;
        internal bool NearMFlip = false;
        private bool VButtonPressed = false;
        private int ParkedLoopCounter = 0;
        private double FreezeDecSetpoint = 0;
        internal bool NeedFlip = false;
        internal double PlanetoidRateRA = 0;
        internal double PlanetoidRateDec = 0;
        internal double PlanetoidPositionAtCalcRA = 0;
        internal double PlanetoidPositionAtCalcDec = 0;
        internal double PlanetoidPositionNowRA = 0;
        internal double PlanetoidPositionNowDec = 0;
        internal double PlanetoidCalcJulDay = 0;
        internal bool PlanetoidPositionInUse = false;
        internal int UpdatedOrbits = 0;
        internal double SlewGainFactor = 1;
        internal bool SatelliteStopFlip = false;
        private double LastAzForNoWrap = 0;
        internal bool ControllerDidReset = false;
        private int TELNELIXFloorDownTimer = 0;
        internal long TELNELIXFloorOverrideTime = 0;
        private bool RecoveredFromReset = false;
        private uint LstScpMilSec = 0;
        private int willbetrue = 0;
        private int willbefalse = 0;
        private int willbeTrue1 = 0;
        private int willbeTrue2 = 0;
        private int TestCntP = 0;
        private int TestCntS = 0;
        internal TC_Planets TCPlanets = null;
        private int TCPlanetTrackingSunMoonPlanetCnt = 0;
        internal bool FromWebServer = false;
        private int LastNumOfCalPoints = 0;
        internal bool PointEnableChanged = false;
        internal bool IsSettledPri = false;
        internal bool IsSettledSec = false;
        private int LastNumOfSegments = -1;
        /// <summary>
        /// Two separate 64×2 buffers of the same shape, one working copy and one for display.
        /// </summary>
        internal double[,] KeepAboveArray = new double[64,2];
        internal double[,] KeepAboveArrayForDisplay = new double[64, 2];
        internal Coordinates KeepAboveGoal = new Coordinates();
        private Coordinates KeepAboveAxis = new Coordinates();
        private bool KeepAboveUseRatesAndGoals = false;
        private bool KeepAboveFirstFromSlew = false;
        private bool LogRoute = false;
        private double TemporaryAltLimit = 0;
        private int i = 0;
        internal bool IsBelowHorizon = false;
        internal bool KeepAboveArrayCopying = false;
        private System.Diagnostics.Process SlewEndedProcess = null;
        private double Last1ErrorAz = 88;
        private double Last2ErrorAz = 88;
        private double Last3ErrorAz = 88;
        private double Last1ErrorAl = 88;
        private double Last2ErrorAl = 88;
        private double Last3ErrorAl = 88;
        internal bool SlewingSeg1Az = false;
        internal bool SlewingSeg2Az = false;
        internal bool SlewingSeg1Al = false;
        internal bool SlewingSeg2Al = false;
        internal bool ForceSlew = false;
        /// <summary>
        /// Primary starts stamped with construction time, while the secondary counterpart below
        /// starts at 0.
        /// </summary>
        internal long TrackingAfterSlewPri = DateTime.Now.Ticks;
        private double LastSlewGoalPri = 0;
        internal int doneSlewingCnt = 0;
        private long SlewStartTimeAz = 0;
        internal long TrackingAfterSlewSec = 0;
        private double LastSlewGoalSec = 0;
        private bool UnParking = false;
        private int WhichPark = 0;
        private bool DidParkMotEncUpdateAl = false;
        private bool DidParkMotEncUpdateAz = false;
        private Coordinates SatCurAxisPos = new Coordinates();
        private Coordinates SatFutureAxisPos = new Coordinates();
        private Coordinates SatDesiredAxisPos = new Coordinates();
        private Coordinates SatHereAxisPos = new Coordinates();
        internal bool DoneSatelliteRates = false;
        private Coordinates DesiredNow = new Coordinates();

        // For computing average of ticksdiff
        private long[] TicksDiffAvg = new long[TicksAvgBufLen]; // ticksdiff list for averaging
        private int TicksAvgBufPtr = 0; // pointer to oldest value in the list
        internal long AverageTicksDiffScopeComputer = 0;
        internal double ServoCalibrationFactor = 0.99995;
        private uint ScopeMillisecondsAtBaseTime = 0;
        private bool LLTracking = false;
        internal double AzADVolts = 0;
        internal double AlADVolts = 0;
        internal double TestADCounts = 0;
        internal double BottomOfPot = 0;
        internal double PotAngleAfterMathAz = 0;
        internal double PotAngleAfterMathAl = 0;

        /// <summary>
        /// Records the default pointing-model file path, which AddInitPoint later saves to, and the
        /// starting decimal separator, then runs the full setup.
        /// </summary>
        internal TelControl(Config c, String SttDecSep)
		{
			DefaultPXPFileName = MyUtils.CNST.DataPath + "Default_PXP_Filename.pxp";
			StartingDecimalSeparator = SttDecSep;
			TelControlAction(c);
		}

		/// <summary>
		/// Rerunning the setup also disposes and recreates the polling timer, reallocates the PEC
		/// tables and reopens the port.
		/// </summary>
		internal void TelControl2(Config c)
		{
			// Got to make sure initialize is called after location and home is
			// set because that's how the base ticks are set up by the ASCOM object
			TelControlAction(c);
		}


		/// <summary>
		/// Full setup in a fixed order: pointing wrapper and servo config first, then timer, site
		/// geometry, port, APEC controllers and pointing model, and finally a wait for the servo
		/// layer before flagging IsInitialized.
		/// </summary>
		internal void TelControlAction(Config c)
        {
			UsingPXP528 = false;

			// The flag is true only when a file named NorraRo.txt exists in the data path.
			MyUtils.CNST.NorraRo = File.Exists(MyUtils.CNST.DataPath + "NorraRo.txt");

			// Created before anything else because SetupPointXP and PXPErrorsFromConfig later work
			// through pxpW.
			pxpW = new PointXPByCyreren(this, c);

			scSetupCfg(c);

            // The joystick exists only while this option bit is set; an existing instance is kept,
            // and clearing the bit drops it.
            if((c.OptionBits & (int)Option.OptionBitJolt) > 0)
            {
                if(MyJoy == null) MyJoy = new MyUtils.JoystickControl();

            } else MyJoy = null;

			// Each table gets a fresh 256-entry array, so values held from an earlier setup are
			// discarded.
			PEControllerTable.PTable = new double[256];
			PEFileTable.PTable = new double[256];
			PEAverageTable.PTable = new double[256];
			PTables = new PECTables();

			StartTime = DateTime.Now;
			// The old timer is disabled and its handler detached before disposal, so rerunning
			// setup does not leave two timers raising OnTimedTEvent.
			if(tTimer != null)
			{
				tTimer.Enabled = false;
				tTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnTimedTEvent);
				tTimer.Dispose();
			}
			// System.Timers.Timer raises Elapsed on a thread-pool thread; with AutoReset it keeps
			// firing every 100 ms until disabled.
			tTimer = new System.Timers.Timer(100); // 100 ms timer event
			tTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedTEvent);
			tTimer.AutoReset = true;
			tTimer.Enabled = true;

			TelControlAltAz = new Coordinates();

			cfg = c;

            // DoesRefraction is true only when the option bit is clear.
            DoesRefraction = (cfg.OptionBits & (int)Option.OptionBitTpointDoesRefraction) == 0;

            // ScopeLatitude is in radians and depends on mount type: GEM uses the site latitude,
            // the south-pole fork uses 90 minus it (40° gives 50°, about 0.8727 rad), and alt/az
            // uses ±90° by hemisphere (latitude −33 gives −π/2).
            if (cfg.AlignmentMode == (int)PointXP.MountTypes.eqGEM)
                ScopeLatitude = cfg.SiteLatitude * 0.01745329251994;
            else if (cfg.AlignmentMode == (int)PointXP.MountTypes.fkSouthPole)
                ScopeLatitude = (90.0 - cfg.SiteLatitude) * 0.01745329251994;
            else
            {
                // Alt/Az
                if (cfg.SiteLatitude < 0)
                    ScopeLatitude = -90.0 * 0.01745329251994;
                else
                    ScopeLatitude = 90.0 * 0.01745329251994;
            }
            // DateTime ticks are 100 ns, so dividing the difference by 10 prints microseconds.
            long st = DateTime.Now.Ticks;
			FindThings.SetupFindThings(this, cfg);
			Console.WriteLine("SetupFindThings took " + ((DateTime.Now.Ticks - st) / 10).ToString());

			// Serial comm logging is a static switch driven by the same log bit as Logging below.
			ServoCommNS.CommPort.LogComms = (cfg.OptionBits & (int)Option.OptionBitLog) != 0;

			ScopeLongitude = cfg.SiteLongitude * 0.01745329251994;

			scInitPort(c.ComPort, cfg.OptionBits, cfg.TimeInterval);

			// One APEC controller per axis; the boolean is true for the altitude instance and
			// false for azimuth.
			APECAl = new APECControl(this, cfg, true);
			APECAz = new APECControl(this, cfg, false);


			// A failure here is only reported to the console and a message box; setup continues.
			try
			{
				Console.WriteLine("Starting MyMonoPointXP by Ned Carver");
				PointXP = new PointXP();
				Console.WriteLine("Started MyMonoPointXP by Ned Carver");
			}
			catch(Exception e)
			{
				Console.WriteLine("Couldn't start PointXPAX by Carver. Message=" + e.Message);
				MyUtil.MessageBoxShow("Couldn't start PointXPAX by Carver. Message=" + e.Message);
			}

			PXPVersion = PointXP.Version;

			// Pushes site and mount-type settings into both pointing-model objects.
			SetupPointXP();


			while(!scIsInitialized) ;


			// Reached only after scIsInitialized has become true.
			AllRed = (cfg.OptionBits & (int)Option.OptionBitRed) != 0;

			pxpW.PXPErrorsFromConfig();

			// Set only after the port, pointing model and servo layer are ready; Initialized()
			// reports ScopeInitialized instead, which the init-point methods set.
			IsInitialized = true;

			SetProcessPriority();
			LogMaintenance();

            Logging = (cfg.OptionBits & (int)Option.OptionBitLog) != 0;
            if(Logging) MyUtil.AddDebugLine("Starting up CalreBex.exe. Hello...");

            // StopScopeMotors dereferences TCPlanets, so it relies on this object having been
            // created here.
            TCPlanets = new TC_Planets(cfg);
		}

		/// <summary>
		/// Configures two pointing-model objects from the same config: PointXP takes latitude and
		/// longitude in degrees, and pxpW.PointXP takes them in radians with the longitude sign
		/// flipped.
		/// </summary>
		internal void SetupPointXP()
		{
            PointXP.NeedsRestart = false;

            PointXP.Pressure = cfg.SitePressure;
			PointXP.Temperature = cfg.SiteTemperature;
			PointXP.Latitude = cfg.SiteLatitude;
			PointXP.Longitude = cfg.SiteLongitude;
			int lmt = 0;
            // Maps the alignment mode onto a mount type; an unrecognised mode leaves the value 0.
            if(cfg.AlignmentMode == (int)PointXP.MountTypes.fkAltAz)
                lmt = (int)PointXP.MountTypes.fkAltAz;
            else if(cfg.AlignmentMode == (int)PointXP.MountTypes.eqGEM)
                lmt = (int)PointXP.MountTypes.eqGEM;
            else if(cfg.AlignmentMode == (int)PointXP.MountTypes.fkSouthPole)
                lmt = (int)PointXP.MountTypes.fkSouthPole;
            else if(cfg.AlignmentMode == (int)PointXP.MountTypes.fkPushMount)
                lmt = (int)PointXP.MountTypes.fkPushMount;
			PointXP.MountType = (short)lmt;
			// One revolution is 2π counts on both axes, so the axis positions passed to this model
			// are in radians.
			PointXP.ThetaCountsPerRev = PointXP.PhiCountsPerRev = 2 * Math.PI;
			PointXP.PhiPosCW = true;
            PointXP.ThetaPosUp = true;


            // Tell PointXP about the site related terms
            pxpW.PointXP.Pressure = cfg.SitePressure;
			pxpW.PointXP.Temperature = cfg.SiteTemperature;
			// Degrees to radians, with longitude negated: 10° becomes −0.1745 rad.
			pxpW.PointXP.Latitude = cfg.SiteLatitude * 0.01745329251994;
			pxpW.PointXP.Longitude = cfg.SiteLongitude * -0.01745329251994;
		}

		/// <summary>
		/// Lighter refresh than TelControlAction: it replaces the config, refraction and
		/// red-display flags and reopens the port, but leaves the timer, PEC tables and pointing
		/// models untouched.
		/// </summary>
		internal void TelControlDoItAgain(Config c)
		{
			cfg = c;

            DoesRefraction = (cfg.OptionBits & (int)Option.OptionBitTpointDoesRefraction) == 0;

			AllRed = (cfg.OptionBits & (int)Option.OptionBitRed) != 0;

			scInitPort(c.ComPort, cfg.OptionBits, cfg.TimeInterval);
		}

		/// <summary>
		/// Becomes true only after OffsetInit or AddInitPoint has loaded the encoders from a star.
		/// </summary>
		internal bool Initialized()
		{
			return ScopeInitialized;
		}

		/// <summary>
		/// The why value only appears in the debug log. Clears direction flags, tracking, slewing,
		/// parking, offset rate adders and planet tracking, and resets the static altitude-limit
		/// bypass on Config, which is shared process-wide.
		/// </summary>
		internal void StopScopeMotors(int why = 0)
		{
			MakeTrackingLogEntry("Tracking Stopped");


			CW = CCW = Down = Up = false;

			if(Logging && Tracking) MyUtil.AddDebugLine("Tracking Off 'cuz  StopScopeMotors() " + why.ToString());

			Tracking = false;
			SlewingAz = false;
			SlewingAl = false;
			Parking = 0;
			RAOffsetAxisRateAdder = DecOffsetAxisRateAdder = 0;
			TCPlanets.TrackingPlanetMoonSun = PlanetoidPositionInUse = false;
			ConfigCntrl.Config.ByPassAltLimit = false;


			// Zero goal and zero rate on both axes, after the tracking flags are already cleared.
			scMoveAzMotLoc(0, 0, 0);
			scMoveAlMotLoc(0, 0, 0);
			MovingAxisPrimary = false;
			MovingAxisSecondary = false;
            JogAmountNS = JogAmountEW = 0;
        }

		/// <summary>
		/// Converts altitude/azimuth to the second pair through atan2 and asin; azimuth enters as
		/// 2π−azm, and sin(2π−azm) = −sin(azm). At alt = π/2 the tangent term dominates, so HrAz ≈
		/// 0 and DecAlt = lat.
		/// </summary>
		internal void Altaz2Radec(double alt, double azm, double lat, Coordinates c)
		{
			//az  = atan2ez (cos lat sin alt
			//                  - sin lat cos alt cos azm,  - cos alt sin azm)
			//el  = asin (sin lat sin alt + cos lat cos alt cos azm)

			double t = Math.Atan2(-Math.Sin(2 * Math.PI - azm), Math.Cos(lat) * Math.Tan(alt) - Math.Sin(lat) * Math.Cos(2 * Math.PI - azm));
			while(t >= 2 * Math.PI) t -= 2 * Math.PI;
			while(t < 0) t += 2 * Math.PI;
			// HrAz has already been wrapped into [0, 2π) by the loops above.
			c.HrAz = t;
			t = Math.Sin(lat) * Math.Sin(alt);
			t += Math.Cos(lat) * Math.Cos(alt) * Math.Cos(azm);
			// Clamped just inside ±1 so rounding cannot make Asin return NaN.
			if (t > .999999999) t = .999999999;
			if (t < -.999999999) t = -.999999999;
			t = Math.Asin(t);
			c.DecAlt = t;
		}

		/// <summary>
		/// Returns at once in fake or timeout mode. Otherwise it clears StartedTimer, waits in 20
		/// ms sleeps until something sets it true and InTimer drops to 0, and gives up after 1200
		/// ms measured from entry.
		/// </summary>
		internal void Wait4NextComm()
		{
			if(scFakeA) return;
			if(scTimeOutA) return;
            long st = Environment.TickCount;
            StartedTimer = false;
			while(!StartedTimer)
			{
                if(Environment.TickCount - st > 1200) return;
				scsp.Sleep(20);
			}
			while(InTimer != 0)
			{
                if(Environment.TickCount - st > 1200) return;
				scsp.Sleep(20);
			}
		}


		/// <summary>
		/// Syncs the encoders to a star's position and starts tracking it without adding a
		/// calibration point.
		/// </summary>
		internal void OffsetInit(StarReading sr, bool LookingEast, bool PlaySound = true, bool DoAbsoluteOffsets = false)
		{
			DoingInit = true;
			// Counts model points from the calibration star list or, with this option bit, from
			// PointXP; DidOffset is set only when a model exists, and AddInitPoint later asks the
			// user about it.
			int z = pxpW.PointXP.NumCalStars;
            if((cfg.Option2Bits & (int) Option2Bit.OptionBit2PointXPpntError) > 0) z = PointXP.NumCalPoints;
            if(z > 0)
			{
				DidOffset = true;
			}


			
			if ((cfg.OptionBits & (int)Option.OptionBitLog) != 0)
				MyUtil.AddDebugLine("DoingOffsetInit");			

			// The encoder writes below start on a fresh communication cycle, or after at most 1.2
			// s.
			Wait4NextComm();

			AltOpposite = LookingEast;

			if (AltOpposite != InitLookingEast && (cfg.AlignmentMode & (int)PointXP.MountTypes.fkAltAz) != 0)
				InitLookingEast = scLookingEast = AltOpposite;
			else
                InitLookingEast = scLookingEast = AltOpposite;
			Coordinates c = new Coordinates();

			HrDec2AltAz(sr.Ra, sr.Dec, c, true);
			
            // Southern sites mirror the altitude-axis angle: 0.5 rad is first raised to 0.5+2π and
            // becomes −0.5, while 2.0 rad becomes 2π−2.0 ≈ 4.283.
            if(cfg.SiteLatitude < 0)
            {
                if(c.DecAlt < Math.PI / 2.0) c.DecAlt += 2 * Math.PI;
               c.DecAlt = 2 * Math.PI - c.DecAlt; 
            }

            // Angle as a fraction of a revolution times ticks per revolution: π/4 is 1/8 of a
            // turn, so 1,000,000 ticks/rev gives 125,000. Motor and scope encoders are both set on
            // each axis.
            SetNewAlMotLoc(AlMotorTicksPerRev * (c.DecAlt / (2 * Math.PI)), DoAbsoluteOffsets, 6);
			scSetNewAlScpLoc(AlScopeTicksPerRev * (c.DecAlt / (2 * Math.PI)), DoAbsoluteOffsets);

			scSetNewAzMotLoc(AzMotorTicksPerRev * (c.HrAz / (2 * Math.PI)), DoAbsoluteOffsets, 6);
			scSetNewAzScpLoc(AzScopeTicksPerRev * (c.HrAz / (2 * Math.PI)), DoAbsoluteOffsets);
			
			// Run only after all four encoder positions are loaded.
			UpdateAlAzEncDiff();

			// Set before SetupNewRADecGoal so tracking starts from an initialized state.
			ScopeInitialized = true;

			SetupNewRADecGoal(sr.Ra, sr.Dec);


			Tracking = true;
			Parked = false;
			Parking = 0;

			scSetControllerAltitude(GetSecondaryRads());

			// Consumes a pending photo-init request and records that one was done.
			if(DoAPhotoInitAscom > 0)
			{
				DoAPhotoInitAscom = 0;
				DidAnAscomInit = true;
			}

            // In LX200 mode the spoken message ignores PlaySound and obeys only the no-sound bit;
            // otherwise both must allow it.
            if(Cymera.LXMain.DoingLX200)
			{
                if((cfg.OptionBits &(int) Option.OptionBitNoSound) == 0)
                    MyUtil.PlayString("Offset Sink.");
            }
			else
			{
                if(((cfg.OptionBits & (int)Option.OptionBitNoSound) == 0) & PlaySound)
                    MyUtil.PlaySound(MyUtils.CNST.SoundFilePath + "OffsetInit.wav");
            }
            DoingInit = false;
		}


        /// <summary>
        /// Stores the goal and reads the current location. GetOffsetRates then writes per-axis
        /// rates into temp, and jogging and guide errors are cleared so tracking does not lurch.
        /// Each rate becomes a motor speed, and each axis is commanded toward a distant target on
        /// the side given by the rate's sign.
        /// </summary>
        private void SetupNewRADecGoal(double ra, double de)
        {
            RealRADecGoal.DecAlt = de;
            RealRADecGoal.HrAz = ra;
            GetCurrentLocation();
            Coordinates temp = new Coordinates();
            Coordinates temp2 = new Coordinates();
            JogAmountNS = JogAmountEW = 0; // if jogging going on, this will stop the jogging, so after we set up the new ra dec goal, it won't lurch.
            GetOffsetRates(CurrentLoc, RealRADecGoal, 0, 0, 10000, temp, false, temp2);
            GAzError = GAlError = 0;
            FreezeDecSetpoint = CurrentAl;
            // Sidereal rate in ticks per servo loop, from ticks per revolution and loop frequency,
            // scaled by the computed altitude-axis rate; its magnitude becomes the speed.
            double adder24 = MyUtil.TicksPerRev2SiderealRate(AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec) * temp.DecAlt;
            double away = scFarEnoughAwayAl;
            // A negative rate is made positive and the target offset becomes the fixed value
            // −1,500,000,000 ticks; southern latitude then flips whichever offset was chosen.
            if(adder24 < 0)
            {
                adder24 = 0 - adder24;
                away = -1500000000.0;
            }
            if(cfg.SiteLatitude < 0) away = 0 - away;
            scMoveAlMotLoc(scAlMotEncLoc + away, adder24, 0);
            adder24 = MyUtil.TicksPerRev2SiderealRate(AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri) * temp.HrAz;

            // Azimuth uses ±scFarEnoughAwayAz by rate sign, with no latitude flip.
            away = scFarEnoughAwayAz;
            if(adder24 < 0)
            {
                adder24 = 0 - adder24;
                scMoveAzMotLoc(scAzMotEncLoc - scFarEnoughAwayAz, adder24, 0, 12);
            }
            else
            {
                scMoveAzMotLoc(scAzMotEncLoc + scFarEnoughAwayAz, adder24, 0, 13);
            }
        }

		/// <summary>
		/// Returns false only when the user declines a prompt, true otherwise. A negative which
		/// adds a point, while which ≥ 0 removes the last calibration point and updates star which
		/// in pxpW.
		/// </summary>
		internal bool AddInitPoint(StarReading sr, int which, bool LookingEast)
		{
			bool A = false;
            double ra = 0, de = 0;

			if((cfg.OptionBits & (int)Option.OptionBitLog) != 0)
				MyUtil.AddDebugLine("DoingAddInitPointInit");


			int hm = pxpW.PointXP.NumCalStars;
            if((cfg.Option2Bits & (int) Option2Bit.OptionBit2PointXPpntError) > 0) hm = PointXP.NumCalPoints;

            // Warns when an offset init was done after a model was loaded.
            if(hm > 0 && DidOffset)
            {
                bool answ = MyUtil.YesNo("You've done an Offset Init after there is a model loaded.  Do you still want to add to the existing model?", "Think about it....", TicksAvgBufLen, AllRed);
                if(!answ) return false;
            }

            // Ten minutes is 6,000,000,000 ticks. LoadCalStarTime starts at 0, so the first call
            // with a model loaded always prompts; the timestamp is refreshed before asking.
            if(hm > 0 && DateTime.Now.Ticks - LoadCalStarTime > 10 * 60 * TimeSpan.TicksPerSecond)
            {
                LoadCalStarTime = DateTime.Now.Ticks;
                bool answ = MyUtil.YesNo("It's been a long time since you've done a Load Cal Star.  Do you still want to add to the existing model?", "Think about it....", TicksAvgBufLen, AllRed);
				if(!answ)
					return false;
			}
			DidOffset = false;
            LoadCalStarTime = DateTime.Now.Ticks;



			Wait4NextComm();

			
			if ((cfg.OptionBits & (int)Option.OptionBitLog) != 0)
                MyUtil.AddDebugLine("AddInitPoint:  RA=" + MyUtils.ToStrings.Rads2Time(sr.Hr, 0) + " Dec=" + MyUtils.ToStrings.Rads2Degs(sr.Dec, 0));
			

			// Longitude in radians with the scope clock; the result is stored with each
			// calibration point.
			ScopeSiderealTime = LocalSiderealTimeScpTm((cfg.SiteLongitude) * 0.01745329251994, ScopeTime);

			StarReading sc = new StarReading();


			AltOpposite = LookingEast;
			InitLookingEast = scLookingEast = AltOpposite;

			// First-point path, taken when the model is empty or when which is 0 with exactly one
			// point. It clears the model and loads the encoders from the star as OffsetInit does,
			// so the new point matches exactly.
			if(hm == 0 || (which == 0 && hm == 1))
			{
				ClearAllPXPPoints();

				Coordinates c = new Coordinates();

				HrDec2AltAz(sr.Ra, sr.Dec, c, true);
                if(cfg.SiteLatitude < 0)
                {
                    if(c.DecAlt < Math.PI / 2.0) c.DecAlt += 2 * Math.PI;
                    c.DecAlt = 2 * Math.PI - c.DecAlt;
                }

                SetNewAlMotLoc(AlMotorTicksPerRev * (c.DecAlt / (2 * Math.PI)), false, 7);
				scSetNewAlScpLoc(AlScopeTicksPerRev * (c.DecAlt / (2 * Math.PI)), false);

				scSetNewAzMotLoc(AzMotorTicksPerRev * (c.HrAz / (2 * Math.PI)), false, 7);
				scSetNewAzScpLoc(AzScopeTicksPerRev * (c.HrAz / (2 * Math.PI)), false);


				UpdateAlAzEncDiff();
				

				// get the az and alt to add to mount models
				sr.Alt = GetSecondaryRads();
				sr.Az = GetPrimaryRads();

				// s/b using uncooked ra dec for pointxp
				AltOpposite = LookingEast;
				InitLookingEast = scLookingEast = AltOpposite;


				// The model receives coordinates converted from the current epoch to 2000;
				// sr.Ra/sr.Dec stay unchanged for goal setting.
				ra = sr.Ra; de = sr.Dec;
                MyUtil.UnCookFromNowTo2000(ra, de, ref ra, ref de);
                if(which < 0)
                {
                    PointXP.AddCalPoint(sr.Az, sr.Alt, ra, de, ScopeSiderealTime, JulDay, System.DateTime.Now.ToShortDateString(), System.DateTime.Now.ToLongTimeString());
                    A = true;
                }
                else
                {
                    // Replacement removes the last calibration point, not the point at index
                    // which.
                    int lastPoint = PointXP.NumCalPoints - 1;
                    if(lastPoint >= 0) PointXP.RemoveCalPoint((short)lastPoint);
                    PointXP.AddCalPoint(sr.Az, sr.Alt, ra, de, ScopeSiderealTime, JulDay, System.DateTime.Now.ToShortDateString(), System.DateTime.Now.ToLongTimeString());
                    A = true;
                }


                // pxpW's star list is kept in step with the model.
                if (which < 0) pxpW.AddStar("", sr.Ra, sr.Dec, sr.Alt, sr.Az, ScopeSiderealTime, JulDay);
				else pxpW.UpdateStar(which, "", sr.Ra, sr.Dec, sr.Alt, sr.Az, ScopeSiderealTime, JulDay);

			
				// Called after the model change and before the scope is marked initialized and
				// tracking restarts.
				Initialize();

				ScopeInitialized = true;

                SetupNewRADecGoal(sr.Ra, sr.Dec);

				Tracking = true;
				Parked = false;
				Parking = 0;

				scSetControllerAltitude(GetSecondaryRads());
				pxpW.Changed = true;

				DoingInit = false;


				if(DoAPhotoInitAscom > 0)
				{
					DoAPhotoInitAscom = 0;
					DidAnAscomInit = true;
				}

                // In LX200 mode the spoken count ignores the no-sound bit.
                if(Cymera.LXMain.DoingLX200)
					MyUtil.PlayString("Added Calibration. You have " + PointXP.NumCalPoints + " Calibration points.");
				else if((cfg.OptionBits &(int) Option.OptionBitNoSound) == 0)
					MyUtil.PlaySound(MyUtils.CNST.SoundFilePath + "LoadCalStarInit.wav");

				// This path returns without saving the model file.
				return true;
			}
			else
			{
				// Later points do not reload the encoders; the current axis angles are recorded
				// against the star's coordinates.
				sr.Alt = GetSecondaryRads();
				sr.Az = GetPrimaryRads();

				AltOpposite = LookingEast;
				InitLookingEast = scLookingEast = AltOpposite;

				ra = sr.Ra; de = sr.Dec;
                MyUtil.UnCookFromNowTo2000(sr.Ra, sr.Dec, ref ra, ref de);

				if(which < 0)
				{
					PointXP.AddCalPoint(sr.Az, sr.Alt, ra, de, ScopeSiderealTime, JulDay, System.DateTime.Now.ToShortDateString(), System.DateTime.Now.ToLongTimeString());
					A = true;
				}
				else
				{
					int lastPoint = PointXP.NumCalPoints - 1;
					if(lastPoint >= 0) PointXP.RemoveCalPoint((short)lastPoint);
					PointXP.AddCalPoint(sr.Az, sr.Alt, ra, de, ScopeSiderealTime, JulDay, System.DateTime.Now.ToShortDateString(), System.DateTime.Now.ToLongTimeString());
					A = true;
				}

                // Adding uses LocalSiderealTime, while updating uses ScopeSiderealTime.
                if (which < 0) pxpW.AddStar("", sr.Ra, sr.Dec, sr.Alt, sr.Az, LocalSiderealTime, JulDay);
				else pxpW.UpdateStar(which, "", sr.Ra, sr.Dec, sr.Alt, sr.Az, ScopeSiderealTime, JulDay);

				Initialize();

				Coordinates c = new Coordinates();
				// The tracking goal comes from converting the current axis angles back to RA/Dec
				// after Initialize, not from sr.Ra/sr.Dec.
				AltAz2HrDec(sr.Az, sr.Alt, AltOpposite, c);

				SetupNewRADecGoal(c.HrAz , c.DecAlt);
				scSetControllerAltitude(GetSecondaryRads());

                UpdateAlAzEncDiff();

				pxpW.Changed = true;

				if(DoAPhotoInitAscom > 0)
				{
					DoAPhotoInitAscom = 0;
					DidAnAscomInit = true;
				}

			
				if(Cymera.LXMain.DoingLX200)
				{
                    // With exactly two points the first-order terms are switched on; the non-LX200
                    // branch does the same.
                    if(PointXP.NumCalPoints == 2)
                    {
                        PXPTurnOnFirstOrderTerms();
                    }

                    double rms = 0, RMSErrorRad = 0, MaxErrorRad = 0, Az90ErrorRad = 0;
					String rmstr = "";
                    // Unit chosen by size: above 1° in degrees, else above 1 arcminute in
                    // arcminutes, else arcseconds. 0.0001 rad is 0.0057° and 0.344′, so it reads
                    // 20.6 arcseconds.
                    if((cfg.Option2Bits & (int)Option2Bit.OptionBit2PointXPpntError) > 0)
                    {
                        PointXP.GetErrors(ref rms, ref RMSErrorRad, ref MaxErrorRad, ref Az90ErrorRad);
                        if(RMSErrorRad * 57.2957795131 > 1)
                            rmstr = " RMS=" + (Math.Round(RMSErrorRad * 57.2957795131, 2)).ToString() + " Degrees.";
                        else if(RMSErrorRad * 57.2957795131 * 60 > 1)
                            rmstr = " RMS=" + (Math.Round(RMSErrorRad * 57.2957795131 * 60, 2)).ToString() + " Arc Minutes.";
                        else rmstr = " RMS=" + (Math.Round(RMSErrorRad * 57.2957795131 * 3600, 1)).ToString() + " Arc Seconds.";
                    }
                    else
                    {
                        // On this path an RMS is spoken only when it exceeds one arcminute;
                        // otherwise rmstr stays empty.
                        rms = pxpW.PointXP.RMSErrorRad;
                        if(rms * 57.2957795131 * 60 > 1)
                            rmstr = " RMS=" + (Math.Round(rms * 57.2957795131 * 60, 2)).ToString() + " Arc Minutes.";
                    }
					MyUtil.PlayString("Added Calibration Point. You have " + PointXP.NumCalPoints + " Calibration points. " + rmstr);
                }
                else
				{


					if((cfg.OptionBits &(int) Option.OptionBitNoSound) == 0)
						MyUtil.PlaySound(MyUtils.CNST.SoundFilePath + "LoadCalStarInit.wav");

                    if(PointXP.NumCalPoints == 2)
                    {
                        PXPTurnOnFirstOrderTerms();
                    }
                }
				// Both branches above set A, so on this path the model is saved to
				// DefaultPXPFileName after every added or replaced point.
				if(A)
				{
                    PointXP.SaveFile(DefaultPXPFileName);
				}

				DoingInit = false;
				return true;
			}
		}
    }
}
