/*
 * Holds the mount controller's settings as fields and moves them between memory and a text file of
 * Name=value lines. The constructor fills in hard-coded defaults through ConfigAction.
 * CreateDefault writes a starter file only when none exists, and ReadConfig then loads that file
 * key by key, keeping the current value whenever an entry is missing or out of range. WriteConfig
 * either rewrites the whole file from the fields or patches one key in place. The three read
 * helpers share the TFileName field, which ReadConfig sets before calling them. CurrentAlLimit,
 * IsBelow and IsAbove apply an altitude floor taken from AltitudeLowLimit or from the horizon
 * file.
 */
using System;
using System.IO;



namespace ConfigCntrl
{
    partial class Config
    {
        /// <summary>
        /// ConfigAction, which the constructor runs, assigns most of these fields, so its values
        /// replace the initializers shown here. ReadConfig later replaces a field only when the
        /// file holds a value inside that field's accepted range. For these two fields the accepted
        /// range is above 0.0001 and below 2700, and the default is 0.2.
        /// </summary>
        internal double AzEncSupervisory;
        internal double AlEncSupervisory;
        internal double SiteLongitude;
        internal double SiteLatitude;
        internal double SiteElevation;
        internal double SitePressure;
        internal double SiteTemperature;
        internal double ApertureDiameter;
        internal double ApertureArea;
        internal double FocalLength;
        internal double ServoClockCal;
        /// <summary>
        /// ReadConfig accepts only 0 to 3 here. Any other value, including the -1 returned for a
        /// missing key, leaves the current mode.
        /// </summary>
        internal int AlignmentMode;
        internal string Description;
        internal string TLEFileName;
        internal string Name;
        internal string ScriptOnError;
        internal string ScriptOnSlewEnd;
        /// <summary>
        /// ReadConfig accepts 2 to 299 for this field and 0 to 300 for ScriptErrorStartDelay. Both
        /// default to values set in ConfigAction.
        /// </summary>
        internal int ScriptOnSlewEndMaxSeconds;
        internal int ScriptErrorStartDelay;
        internal string ColorFileName;

        internal double CamFOVX;
        internal double CamFOVY;

        /// <summary>
        /// ReadConfig reloads this term and each of the nineteen PXP terms that follow only when
        /// the value is strictly between -10 and 10 and is not -1. Because -1 is the helper's value
        /// for a missing key, a term stored as exactly -1 is never reloaded.
        /// </summary>
        internal double PXPErrCone;
        internal double PXPErrHub;
        internal double PXPErrDecImbalance;
        internal double PXPErrRAImbalance;
        internal double PXPErrDecTransverse;
        internal double PXPErrRATransverse;
        internal double PXPerrDroopCos;
        internal double PXPerrDroopSin;
        internal double PXPErrNorth;
        internal double PXPErrWest;

        internal double PXPEncOffAl;
        internal double PXPEncOffAz;
        internal double PXPAltSin2;
        internal double PXPAltCos2;
        internal double PXPAltSin3;
        internal double PXPAltCos3;
        internal double PXPTerms0;
        internal double PXPTerms1;
        internal double PXPTerms2;
        internal double PXPTerms3;
        /// <summary>
        /// Defaults to 16383 in ConfigAction and in CreateDefault. ReadConfig accepts 0 up to
        /// 65535, which is below 1 &lt;&lt; 16.
        /// </summary>
        internal int PXPEncMountErrors;


        /// <summary>
        /// ReadConfig keeps each of the twenty-four park coordinates below only as a whole number.
        /// A fractional value or negative infinity is turned into 0.
        /// </summary>
        internal double ParkRaAz;
        internal double ParkDecAl;
        internal double Park2RaAz;
        internal double Park2DecAl;
        internal double Park3RaAz;
        internal double Park3DecAl;
        internal double ParkRawRaAz;
        internal double ParkRawDecAl;
        internal double ParkRaw2RaAz;
        internal double ParkRaw2DecAl;
        internal double ParkRaw3RaAz;
        internal double ParkRaw3DecAl;
        internal double ParkScpRaAz;
        internal double ParkScpDecAl;
        internal double ParkScp2RaAz;
        internal double ParkScp2DecAl;
        internal double ParkScp3RaAz;
        internal double ParkScp3DecAl;
        internal double ParkRawScpRaAz;
        internal double ParkRawScpDecAl;
        internal double ParkRawScp2RaAz;
        internal double ParkRawScp2DecAl;
        internal double ParkRawScp3RaAz;
        internal double ParkRawScp3DecAl;
        /// <summary>
        /// The two park difference values are reloaded only within plus or minus 100000000,
        /// inclusive.
        /// </summary>
        internal double ParkRaAzOffDiff;
        internal double ParkDecAlOffDiff;
        internal double SlewSettlingTime;
        internal double RightAscensionRate;
        internal double DeclinationRate;
        /// <summary>
        /// Held in degrees: CurrentAlLimit, IsBelow and IsAbove multiply it by pi/180. ReadConfig
        /// accepts 0 to 45.
        /// </summary>
        internal double AltitudeLowLimit;
        /// <summary>
        /// ReadConfig keeps FuzzyMeridianWest low enough that adding TrackPastMeridianOverlap stays
        /// under 90. It also lowers FuzzyMeridianEast to West when East would be larger.
        /// </summary>
        internal double FuzzyMeridianWest;
        internal double FuzzyMeridianEast;
        internal double FuzzyMeridianWestUnder;
        internal double FuzzyMeridianEastUnder;
        internal double EastWestDiffDec;
        internal double EastWestDiffRa;
        /// <summary>
        /// When reloading these six saved offsets, ReadConfig replaces any value whose magnitude
        /// exceeds 2E9 with 0. Smaller values, including -1 for a missing key, are stored as read.
        /// </summary>
        internal double AlOffsetSaved;
        internal double AzOffsetSaved;
        internal double AlScpOffsetSaved;
        internal double AzScpOffsetSaved;
        internal double AzScpGurlOffsetSaved;
        internal double AlScpGurlOffsetSaved;
        internal double EAlOffsetSaved;
        internal double EAzOffsetSaved;
        /// <summary>
        /// ReadConfig accepts 100000 to 1000000000 motor ticks and 1000 to 1000000000 scope ticks.
        /// The scope values also decide the multiturn flags at the end of ReadConfig.
        /// </summary>
        internal double AlMotTicksPerRev;
        internal double AlScpTicksPerRev;
        internal double AzScpTicksPerRev;
        internal double AzMotTicksPerRev;
        /// <summary>
        /// These two are read with no range check, so a missing key leaves them at -1.
        /// </summary>
        internal int AbsoluteOffsetSavedAl;
        internal int AbsoluteOffsetSavedAz;

        /// <summary>
        /// ReadConfig skips a value of -1 and takes any other integer. A position genuinely saved
        /// as -1 therefore cannot be restored.
        /// </summary>
        internal int EncoderPositionMotorOnExitAz;
        internal int EncoderPositionMotorOnExitAl;
        internal int EncoderPositionScopeOnExitAz;
        internal int EncoderPositionScopeOnExitAl;
        /// <summary>
        /// In the file, the azimuth pot fields use AzPot* keys, for example AzPotVolts for
        /// PotVoltsAz and AzPotInputRes for PotInputOhmsAz. The altitude fields use AlPot* keys in
        /// the same way.
        /// </summary>
        internal double PotVoltsAz;
        internal double PotInputOhmsAz = 63400.0;
        internal double PotPullDownOhmsAz = 20000.0;
        internal double PotR1Az;
        internal double PotResAz;
        internal double PotMotionAz;
        internal double PotWindowAz;
        internal double PotOffsetAz;
        internal double PotGainAz;
        internal double PotVoltsAl;
        internal double PotInputOhmsAl = 63400.0;
        internal double PotPullDownOhmsAl = 20000.0;
        internal double PotR1Al;
        internal double PotResAl;
        internal double PotMotionAl;
        internal double PotWindowAl;
        internal double PotOffsetAl;
        internal double PotGainAl;
        /// <summary>
        /// ReadConfig accepts 2040 to 4096 counts and a reference from 0.4 to 6.1.
        /// </summary>
        internal double PotAtoDCounts = 2048.0;
        internal double PotAtoDVoltRef = 1.2;
        internal double ParkRot;
        internal double ParkFoc;
        internal double AzErrorGain;
        internal double AlErrorGain;
        /// <summary>
        /// The three timer intervals are each accepted from 50 to 1000 on read.
        /// </summary>
        internal int TimeInterval;
        internal int FRTimerInterval;
        internal int FRTimer2Interval;
        /// <summary>
        /// Bit fields whose meaning lives elsewhere. WriteConfig and ReadConfig both clear the 0x30
        /// bits (values 16 and 32) of OptionBits, so those two bits never reach the file and never
        /// survive a load.
        /// </summary>
        internal int OptionBits;
        internal int Option2Bits;
        internal int Option3Bits;
        internal int Option4Bits;
        /// <summary>
        /// ReadConfig accepts 1 to 49 for both serial port numbers.
        /// </summary>
        internal int FRCommPort;
        internal int FRComm2Port;
        /// <summary>
        /// ReadConfig accepts 20 to 9998.
        /// </summary>
        internal int PlateSolve2Regions = 2000;
        /// <summary>
        /// ReadConfig accepts 0 to 255.
        /// </summary>
        internal int WasParked;
        /// <summary>
        /// Only 19200 and 9600 are accepted. Any other value in the file keeps the current rate.
        /// </summary>
        internal int BaudRate;
        internal int CameraXPixels;
        internal int CameraYPixels;
        internal double CamXPixelSize;
        internal double CamYPixelSize;
        internal double PrimHomePosition;
        internal double SecHomePosition;
        internal double PrimHomeSpeed;
        internal double SecHomeSpeed;
        internal double PrimHomeFastSpeed;
        internal double SecHomeFastSpeed;
        /// <summary>
        /// Declared long but read through GetIntFromFile, so the loaded value is an int from 0 to
        /// 29999.
        /// </summary>
        internal long TimeToAuto;
        internal int InitWindowTimeout;
        /// <summary>
        /// ReadConfig accepts 2 to 59.
        /// </summary>
        internal int CamTimeout = 15;
        internal double TrackErrorLimit = 10.0;
        /// <summary>
        /// In radians: ReadConfig accepts RA from 0 up to below 2 pi, and Dec from -pi/2 up to
        /// below pi/2.
        /// </summary>
        internal double GoToSyncRA = 0.0;
        internal double GoToSyncDec = 0.0;
        /// <summary>
        /// Default 60 * 1024 = 61440. ReadConfig accepts 61439 up to below 63 * 1024 = 64512.
        /// </summary>
        internal double ServoCountupAl = 60 * 1024.0;
        internal double ServoCountupAz = 60 * 1024.0;
        internal double SlewB4Az = 0.06;
        internal double SlewB4Al = 0.06;
        internal double TrackPastMeridianOverlap = 1.0;
        /// <summary>
        /// ReadConfig treats file values from -9 to 9 as no limit. It then clamps both ends to plus
        /// or minus 2114483647.
        /// </summary>
        internal int LimitAnglePrimaryCCW = -2114483647;
        internal int LimitAnglePrimaryCW = 2114483647;
        internal double SmartSlewSettleDist = 1.0;
        internal string AscomFocuser = "";
        internal string AscomRotator = "";
        internal string AscomDome = "";
        internal bool Save = false;             // if <control key used, save vars 'SAVED***' values
        /// <summary>
        /// On Windows, ReadConfig turns a bare number into a name with a "COM" prefix, and
        /// WriteConfig saves only the digits. On Linux the text is kept as it is.
        /// </summary>
        internal string ComPort;

        internal string CameraWebAddress = "192.168.51.51";
        internal string CameraIPAddress = "192.168.51.51";
        internal string URLToComets = "https://www.minorplanetcenter.net/iau/Ephemerides/Comets/Soft00Cmt.txt";
        internal string URLToAsteroids = "ftp://ftp.lowell.edu/pub/elgb/astorb.dat";
        internal int CameraPortNum = 1962;
        internal int SiPiPortNum = 8078;
        internal int IndiPortNum = 8079;
        internal int LX200PortNum = 5050;
        internal string SolveFieldCommand = "/home/user/Astrometry/bin/solve-field";
        internal double CalPointsPoleDistance = 12.0;
        internal string SGPCameraName = "Simulator";
        internal double CameraDownloadTime = 10.1;
        internal string FocuserTCP_IP = "127.0.0.1";
        internal int FocuserTCP_Port = 0;
        internal double TrackingAfterSlewTimePri = 0.0;
        internal double TrackingAfterSlewTimeSec = 0.0;
        internal double SlewThresholdPri = 0.2;
        internal double SlewThresholdSec = 0.2;
        internal double SlewEndTrackOrMovePri = 600;      // big intiial guess - will get updated
        internal double SlewEndTrackOrMoveSec = 600;
        internal double AltOppositeHysteresis = 0;        // +/- 2 degrees if wanted
        /// <summary>
        /// ConfigAction overwrites these initializers. Its later assignments leave LengthA at
        /// 14.79, LengthB at 8.25, LengthC at 17.99, AngleOffset at 27.3, LengthHorizon at 28.0 and
        /// LengthZenith at 8.25.
        /// </summary>
        internal double LengthA = 12.99;
        internal double LengthC = 16.893;
        internal double LengthB = 28.0;
        internal double AngleOffset = 22.2;
        internal double LengthHorizon = 28.0;
        internal double LengthZenith = 9.0;
        /// <summary>
        /// ReadConfig accepts only 0 or 1.
        /// </summary>
        internal int DoNonLinearAltitude = 0;
        /// <summary>
        /// ReadConfig accepts 10 up to below 50000000 for both axes.
        /// </summary>
        internal int AccelerationRawPri = 500;
        internal int AccelerationRawSec = 500;
        internal bool ReallyDisableKeyPad = false;
        /// <summary>
        /// Set only by ReadConfig, and only when Option3Bits has its 64 bit. Otherwise these flags
        /// keep their current values.
        /// </summary>
        internal bool Using_SSI_MultiturnScopeEncoderPri = false;
        internal bool UsingAbsoluteMultiturnScopeEncoderSec = false;

        /// <summary>
        /// Static, so it is shared by all instances, and the most recent constructor call decides
        /// its value.
        /// </summary>
        static string StartingDecimal = ".";
        /// <summary>
        /// Full path of the file being read. ReadConfig sets it before calling the three
        /// Get*FromFile helpers, which open it on every lookup.
        /// </summary>
        string TFileName = "";
        /// <summary>
        /// Limits how many lines the single-key WriteConfig overloads read and write back.
        /// </summary>
        private const int MaxCfgLines = 200;


        /// <summary>
        /// Supplies the per-azimuth altitude limit used by CurrentAlLimit, IsBelow and IsAbove.
        /// </summary>
        internal HorizonFile HorFile = new HorizonFile();

        /// <summary>
        /// Joined to DataPath by plain string concatenation, so DataPath has to end with a
        /// directory separator for the path to be valid.
        /// </summary>
        internal string FILE_NAME = "CymeRa.cfg";
        /// <summary>
        /// Static and shared. When true, IsBelow always reports false; IsAbove does not look at it.
        /// </summary>
        internal static bool ByPassAltLimit = false;

        /// <summary>
        /// Stores the decimal separator in the shared static field and then loads hard-coded
        /// defaults only. The file is not read here, so a caller must call ReadConfig for the saved
        /// settings to take effect.
        /// </summary>
        internal Config(string SttDec)
        {
            StartingDecimal = SttDec;
            ConfigAction();
        }

        /// <summary>
        /// Resets every field that ConfigAction assigns back to its default, discarding loaded
        /// values. It leaves Option3Bits, Option4Bits, the multiturn flags and TFileName as they
        /// are.
        /// </summary>
        internal void Config2()
        {
            ConfigAction();
        }

        internal void ConfigAction()
        {

            // Sets the culture of the current thread only. Number formatting in WriteConfig then
            // uses '.' as the decimal point when called on this thread; other threads keep their
            // own culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");

            // Site and optics defaults. ReadConfig replaces each one only with an in-range file
            // value.
            SiteLongitude = -122.31419;
            SiteLatitude = 45.32472;
            SiteElevation = 216.0;
            SitePressure = 1000.0;
            SiteTemperature = 15.0;
            ApertureDiameter = 0.36195;
            ApertureArea = 3.81;
            FocalLength = 1.5494;
            ServoClockCal = 1.0;
            AlignmentMode = 0;

            ColorFileName = MyUtils.CNST.ColorFileName;
            TLEFileName = @"C:\ProgramData\CymeRa\CalreBex\SatTLEs\SatTLEsVisible.txt";
            Description = "Scope Controlled by CymeRa Servo Controller";
            Name = "Observer";
            ScriptOnError = "";
            ScriptOnSlewEnd = "";
            ScriptOnSlewEndMaxSeconds = 60;
            ScriptErrorStartDelay = 10;

            // This replaces the name taken from CNST two lines above. ReadConfig later reads the
            // real name from the file and copies it back into CNST.ColorFileName.
            ColorFileName = "ColorFileName";

            CamFOVX = 20.0;
            CamFOVY = 16.0;

            PXPErrCone = 0.0;
            PXPErrHub = 0.0;
            PXPErrDecImbalance = 0.0;
            PXPErrRAImbalance = 0.0;
            PXPErrDecTransverse = 0.0;
            PXPErrRATransverse = 0.0;
            PXPerrDroopCos = 0.0;
            PXPerrDroopSin = 0.0;
            PXPErrNorth = 0.0;
            PXPErrWest = 0.0;

            PXPEncOffAl = 0.0;
            PXPEncOffAz = 0.0;
            PXPAltSin2 = 0.0;
            PXPAltCos2 = 0.0;
            PXPAltSin3 = 0.0;
            PXPAltCos3 = 0.0;
            PXPTerms0 = 0.0;
            PXPTerms1 = 0.0;
            PXPTerms2 = 0.0;
            PXPTerms3 = 0.0;
            // PXPEncMountErrors and the two supervisory values get the same defaults that
            // CreateDefault writes to a new file.
            PXPEncMountErrors = 16383;
            AzEncSupervisory = 0.2;
            AlEncSupervisory = 0.2;

            
            ParkDecAl = 0.0;
            ParkRaAz = 0.0;
            Park2DecAl = 0.0;
            Park2RaAz = 0.0;
            Park3DecAl = 0.0;
            Park3RaAz = 0.0;
            ParkScpDecAl = 0.0;
            ParkScpRaAz = 0.0;
            ParkScp2DecAl = 0.0;
            ParkScp2RaAz = 0.0;
            ParkScp3DecAl = 0.0;
            ParkScp3RaAz = 0.0;
            ParkRawDecAl = 0.0;
            ParkRawRaAz = 0.0;
            ParkRaw2DecAl = 0.0;
            ParkRaw2RaAz = 0.0;
            ParkRaw3DecAl = 0.0;
            ParkRaw3RaAz = 0.0;
            ParkRawScpDecAl = 0.0;
            ParkRawScpRaAz = 0.0;
            ParkRawScp2DecAl = 0.0;
            ParkRawScp2RaAz = 0.0;
            ParkRawScp3DecAl = 0.0;
            ParkRawScp3RaAz = 0.0;
            ParkDecAlOffDiff = 0.0;
            ParkRaAzOffDiff = 0.0;
            SlewSettlingTime = 0.0;
            RightAscensionRate = 0.0;
            DeclinationRate = 0.0;
            AltitudeLowLimit = 0.0;
            FuzzyMeridianWest = 2.0;
            FuzzyMeridianEast = -2.0;
            FuzzyMeridianWestUnder = -178.0;
            FuzzyMeridianEastUnder = 178.0;
            EastWestDiffDec = 0.0;
            EastWestDiffRa = 0.0;
            EncoderPositionMotorOnExitAz = 0;
            EncoderPositionMotorOnExitAl = 0;
            EncoderPositionScopeOnExitAz = 0;
            EncoderPositionScopeOnExitAl = 0;
            AlOffsetSaved = 0.0;
            AzOffsetSaved = 0.0;
            AlScpOffsetSaved = 0.0;
            AzScpOffsetSaved = 0.0;
            AzScpGurlOffsetSaved = 0.0;
            AlScpGurlOffsetSaved = 0.0;
            AbsoluteOffsetSavedAl = 0;
            AbsoluteOffsetSavedAz = 0;
            EAlOffsetSaved = 0.0;
            EAzOffsetSaved = 0.0;

            ParkRot = 0.0;
            ParkFoc = 0.0;

            // default Paramount ClearDrive Motor Operation
            AlMotTicksPerRev = 1E7;
            AlScpTicksPerRev = 8192;
            AzScpTicksPerRev = 8192;
            AzMotTicksPerRev = 1E7;

            // PotR1 is 0.1 here, while CreateDefault writes 2100. The altitude value from the file
            // replaces it only from 100 up, and the azimuth value from 0 up.
            PotVoltsAz = 5.0;
            PotR1Az = 0.1;
            PotResAz = 5000.0;
            PotMotionAz = 340;
            PotWindowAz = 10.0;
            PotOffsetAz = 0.0;
            PotGainAz = 1.0000;
            PotInputOhmsAz = 63400.0;
            PotPullDownOhmsAz = 20000.0;

            PotVoltsAl = 5.0;
            PotR1Al = 0.1;
            PotResAl = 5000.0;
            PotMotionAl = 340;
            PotWindowAl = 10.0;
            PotOffsetAl = 0.0;
            PotGainAl = 1.0000;
            PotInputOhmsAl = 63400.0;
            PotPullDownOhmsAl = 20000.0;
            PotAtoDVoltRef = 1.2;
            PotAtoDCounts = 2048.0;
            AzErrorGain = 0.9;
            AlErrorGain = 0.9;

            TimeInterval = 100;
            FRTimerInterval = 250;
            FRTimer2Interval = 250;

            // 0x40000001 is also the value ReadConfig falls back to when Option2Bits is missing or
            // negative.
            OptionBits = 1;
            Option2Bits = 0x40000001;

            // The default port is a device path on Linux and a bare number elsewhere, matching the
            // form ReadConfig and WriteConfig expect on each platform.
            if (MyUtils.MyUtil.IsLinux)
                ComPort = "/dev/ttyUSB0";
            else
                ComPort = "1";
            FRCommPort = 1;
            FRComm2Port = 1;
            WasParked = 0;
            BaudRate = 19200;
            CameraXPixels = 1024;
            CameraYPixels = 768;
            CamXPixelSize = 9.0;
            CamYPixelSize = 9.0;

            PrimHomePosition = 0.0;
            SecHomePosition = 90.0;
            PrimHomeSpeed = 0.033333;
            SecHomeSpeed = 0.033333;
            PrimHomeFastSpeed = 5.0;
            SecHomeFastSpeed = 5.0;

            TimeToAuto = 0;
            InitWindowTimeout = 16;
            CamTimeout = 15;
            TrackErrorLimit = 10.0;
            GoToSyncRA = 0.0;
            GoToSyncDec = 0.0;

            // The chained assignment sets both axes to 0.06.
            SlewB4Al = SlewB4Az = 0.06;
            ServoCountupAz = 60 * 1024.0;
            ServoCountupAl = 60 * 1024.0;
            TrackPastMeridianOverlap = 1.0;

            SmartSlewSettleDist = 1.0;

            AscomFocuser = "";
            AscomRotator = "";
            AscomDome = "";

            Save = false;
            PlateSolve2Regions = 2000;


            CameraWebAddress = "192.168.51.51";
            CameraIPAddress = "192.168.51.51";
            CameraPortNum = 1962;
            LX200PortNum = 5050;
            IndiPortNum = 8079;
            SiPiPortNum = 8078;
            URLToComets= "https://www.minorplanetcenter.net/iau/Ephemerides/Comets/Soft00Cmt.txt";
            URLToAsteroids = "https://ftp.lowell.edu/pub/elgb/astorb.dat";
            SolveFieldCommand = "/home/user/Astrometry/bin/solve-field";
            // These defaults equal the clamp bounds that ReadConfig applies after loading the
            // limits.
            LimitAnglePrimaryCCW = -2114483647;
            LimitAnglePrimaryCW = 2114483647;
            CalPointsPoleDistance = 12;
            SGPCameraName = "Simulator";
            CameraDownloadTime = 10.1;
            FocuserTCP_IP = "127.0.0.1";
            FocuserTCP_Port = 0;

            TrackingAfterSlewTimePri = 0;
            TrackingAfterSlewTimeSec = 0;
            SlewThresholdPri = 0.2;
            SlewThresholdSec = 0.2;
            SlewEndTrackOrMovePri = 600;      // big intiial guess - will get updated
            SlewEndTrackOrMoveSec = 600;
            AltOppositeHysteresis = 0;        // +/- 2 degrees if wanted


            // This first group is overwritten a few lines below. Only the later values remain when
            // ConfigAction returns.
            LengthA = 12.99;
            LengthB = 8.25;
            LengthC = 16.893;
            AngleOffset = 22.2;

            LengthA = 14.79;    // ADO 16.77 sticking out (3.2mm hole), ADO 12.62 sticking out (1.4mm max mami on top of hole), DSW-RFC 12.99
                                //  LengthA + ADOdiam/2 is what matters!!
            LengthB = 8.25;
            LengthC = 17.99;    // ADO 16.06 sticking out (3.2mm hole), ADO 16.93 sticking out (1.4mm max mami on top of hole), DSW-RFC 16.893
            AngleOffset = 27.3;

            LengthHorizon = 28.0;
            LengthZenith = 9.0;

            LengthHorizon = 28.0;
            LengthZenith = 8.25;

            DoNonLinearAltitude = 0;
            AccelerationRawPri = 500;
            AccelerationRawSec = 500;
            ReallyDisableKeyPad = false;

        }

        /// <summary>
        /// Returns false and leaves the file untouched if it already exists. Otherwise it writes a
        /// starter file and returns true. Each key written must match the string ReadConfig looks
        /// up: the lookup is case-sensitive and stops at the first line that begins with the key.
        /// </summary>
        internal bool CreateDefault()
        {
            if (File.Exists(MyUtils.CNST.DataPath + FILE_NAME))
            {
                return false;
            }

            // Only reached when the file is absent, so CreateText makes a new file. Lines are
            // buffered and reach the disk when Close runs.
            StreamWriter MyFile = System.IO.File.CreateText(MyUtils.CNST.DataPath + FILE_NAME);

            MyFile.WriteLine("SiteLongitude=-122.31419");
            MyFile.WriteLine("SiteLatitude=45.32472");
            MyFile.WriteLine("SiteElevation=216");
            MyFile.WriteLine("SitePressure=1000");
            MyFile.WriteLine("SiteTemperature=15");
            MyFile.WriteLine("ApertureDiameter=0.36195");
            MyFile.WriteLine("ApertureArea=3.81");
            MyFile.WriteLine("FocalLength=1.5494");
            MyFile.WriteLine("ServoClockCal=1.0");
            MyFile.WriteLine("AlignmentMode=0");
            MyFile.WriteLine("Description=Scope Controlled by CymeRa Servo Controller");
            MyFile.WriteLine(@"TLEFileName=C:\ProgramData\CymeRa\CalreBex\SatTLEs\SatTLEsVisible.txt");
            MyFile.WriteLine("Name=Observer");
            MyFile.WriteLine("ScriptOnError=");
            MyFile.WriteLine("ScriptOnSlewEnd=");
            MyFile.WriteLine("ScriptOnSlewEndMaxSeconds=60");
            MyFile.WriteLine("ScriptErrorStartDelay=10");
            MyFile.WriteLine("ColorFileName=" + MyUtils.CNST.ColorFileName);
            MyFile.WriteLine("CamFOVX=20.0");
            MyFile.WriteLine("CamFOVY=16.0");
            MyFile.WriteLine("PXPErrCone=0.0");
            MyFile.WriteLine("PXPErrHub=0.0");
            MyFile.WriteLine("PXPErrDecImbalance=0.0");
            MyFile.WriteLine("PXPErrRAImbalance=0.0");
            MyFile.WriteLine("PXPErrDecTransverse=0.0");
            MyFile.WriteLine("PXPErrRATransverse=0.0");
            MyFile.WriteLine("PXPerrDroopCos=0.0");
            MyFile.WriteLine("PXPerrDroopSin=0.0");
            MyFile.WriteLine("PXPErrNorth=0.0");
            MyFile.WriteLine("PXPErrWest=0.0");
            MyFile.WriteLine("PXPEncOffAl=0.0");
            MyFile.WriteLine("PXPEncOffAz=0.0");
            MyFile.WriteLine("PXPAltSin2=0.0");
            MyFile.WriteLine("PXPAltCos2=0.0");
            MyFile.WriteLine("PXPAltSin3=0.0");
            MyFile.WriteLine("PXPAltCos3=0.0");
            MyFile.WriteLine("PXPTerms0=0.0");
            MyFile.WriteLine("PXPTerms1=0.0");
            MyFile.WriteLine("PXPTerms2=0.0");
            MyFile.WriteLine("PXPTerms3=0.0");
            MyFile.WriteLine("PXPEncMountErrors=16383");
            MyFile.WriteLine("AzEncSupervisory=0.2");
            MyFile.WriteLine("AlEncSupervisory=0.2");
            MyFile.WriteLine("ParkRaAz=0.0");
            MyFile.WriteLine("ParkDecAl=0.0");
            MyFile.WriteLine("Park2RaAz=0.0");
            MyFile.WriteLine("Park2DecAl=0.0");
            MyFile.WriteLine("Park3RaAz=0.0");
            MyFile.WriteLine("Park3DecAl=0.0");
            MyFile.WriteLine("ParkScpRaAz=0.0");
            MyFile.WriteLine("ParkScpDecAl=0.0");
            MyFile.WriteLine("ParkScp2RaAz=0.0");
            MyFile.WriteLine("ParkScp2DecAl=0.0");
            MyFile.WriteLine("ParkScp3RaAz=0.0");
            MyFile.WriteLine("ParkScp3DecAl=0.0");
            MyFile.WriteLine("ParkRawRaAz=0.0");
            MyFile.WriteLine("ParkRawDecAl=0.0");
            MyFile.WriteLine("ParkRaw2RaAz=0.0");
            MyFile.WriteLine("ParkRaw2DecAl=0.0");
            MyFile.WriteLine("ParkRaw3RaAz=0.0");
            MyFile.WriteLine("ParkRaw3DecAl=0.0");
            MyFile.WriteLine("ParkRawScpRaAz=0.0");
            MyFile.WriteLine("ParkRawScpDecAl=0.0");
            MyFile.WriteLine("ParkRawScp2RaAz=0.0");
            MyFile.WriteLine("ParkRawScp2DecAl=0.0");
            MyFile.WriteLine("ParkRawScp3RaAz=0.0");
            MyFile.WriteLine("ParkRawScp3DecAl=0.0");
            MyFile.WriteLine("ParkRaAzOffDiff=0.0");
            MyFile.WriteLine("ParkDecAlOffDiff=0.0");
            MyFile.WriteLine("SlewSettlingTime=0.0");
            MyFile.WriteLine("RightAscensionRate=0.0");
            MyFile.WriteLine("DeclinationRate=0.0");
            MyFile.WriteLine("AltitudeLowLimit=0.0");
            MyFile.WriteLine("FuzzyMeridianWest=2.0");
            MyFile.WriteLine("FuzzyMeridianEast=-2.0");
            MyFile.WriteLine("FuzzyMeridianWestUnder=-178.0");
            MyFile.WriteLine("FuzzyMeridianEastUnder=178.0");
            MyFile.WriteLine("EastWestDiffDec=0.0");
            MyFile.WriteLine("EastWestDiffRa=0.0");
            MyFile.WriteLine("AbsoluteOffsetSavedAl=0");
            MyFile.WriteLine("AbsoluteOffsetSavedAz=0");
            MyFile.WriteLine("AlOffsetSaved=0.0");
            MyFile.WriteLine("AzOffsetSaved=0.0");
            MyFile.WriteLine("AlScpOffsetSaved=0.0");
            MyFile.WriteLine("AzScpOffsetSaved=0.0");
            MyFile.WriteLine("AlScpGurlOffsetSaved=0.0");
            MyFile.WriteLine("AzScpGurlOffsetSaved=0.0");
            MyFile.WriteLine("TimeInterval=100");
            MyFile.WriteLine("FRTimerInterval=250");
            MyFile.WriteLine("FRTimer2Interval=250");
            MyFile.WriteLine("EAlOffsetSaved=0.0");
            MyFile.WriteLine("EAzOffsetSaved=0.0");
            MyFile.WriteLine("ParkFoc=0.0");
            MyFile.WriteLine("ParkRot=0.0");
            MyFile.WriteLine("AlMotTicksPerRev=10000000");
            MyFile.WriteLine("AlScpTicksPerRev=8192");
            MyFile.WriteLine("AzScpTicksPerRev=8192");
            MyFile.WriteLine("AzMotTicksPerRev=10000000");

            MyFile.WriteLine("AzPotVolts=5.0");
            MyFile.WriteLine("AzPotWindow=10.0");
            MyFile.WriteLine("AzPotR1=2100.0");
            MyFile.WriteLine("AzPotRes=5000.0");
            MyFile.WriteLine("AzPotMotion=340.0");
            MyFile.WriteLine("AzPotOffset=0.0");
            MyFile.WriteLine("AzPotGain=1.0");
            MyFile.WriteLine("AzPotInputRes=63400");
            MyFile.WriteLine("AzPotPullDown=20000");

            MyFile.WriteLine("AlPotVolts=5.0");
            MyFile.WriteLine("AlPotR1=2100.0");
            MyFile.WriteLine("AlPotRes=5000.0");
            MyFile.WriteLine("AlPotMotion=340.0");
            MyFile.WriteLine("AlPotWindow=10.0");
            MyFile.WriteLine("AlPotOffset=0.0");
            MyFile.WriteLine("AlPotGain=1.0");
            MyFile.WriteLine("AlPotInputRes=63400");
            MyFile.WriteLine("AlPotPullDown=20000");

            MyFile.WriteLine("PotAToDCounts=2048");
            MyFile.WriteLine("PotAToDVoltRef=1.2");
            MyFile.WriteLine("AzErrorGain=0.9");
            MyFile.WriteLine("AlErrorGain=0.9");

            MyFile.WriteLine("EncoderPositionMotorOnExitAz=0");
            MyFile.WriteLine("EncoderPositionMotorOnExitAl=0");
            MyFile.WriteLine("EncoderPositionScopeOnExitAz=0");
            MyFile.WriteLine("EncoderPositionScopeOnExitAl=0");
            // These assignments change in-memory fields only and are not written to the file. The
            // file holds 5000 for the pot resistance while PotResAz and PotResAl become 2000,
            // until ReadConfig replaces them.
            PotVoltsAz = 5.0;
            PotR1Az = 2100;
            PotResAz = 2000.0;
            PotVoltsAl = 5.0;
            PotR1Al = 2100;
            PotResAl = 2000.0;

            // Written from the field, which holds 0x40000001 (1073741825) after construction.
            MyFile.WriteLine("Option2Bits={0}", Option2Bits);
            // 131073 is 1 + (1 << 17): OptionBits 1 with its low three bits copied up to bit 17.
            // This is the same result ReadConfig produces from a stored value of 1.
            MyFile.WriteLine("OptionBits=131073");

            // The port is written in the per-platform form that ReadConfig turns back into
            // ComPort.
            if (MyUtils.MyUtil.IsLinux)
                MyFile.WriteLine("ComPort=/dev/ttyUSB0");
            else
                MyFile.WriteLine("ComPort=1");
            MyFile.WriteLine("FRCommPort=1");
            MyFile.WriteLine("FRComm2Port=1");
            MyFile.WriteLine("BaudRate=19200");
            MyFile.WriteLine("CameraXPixels=1024");
            MyFile.WriteLine("CameraYPixels=768");
            MyFile.WriteLine("CamXPixelSize=9.0");
            MyFile.WriteLine("CamYPixelSize=9.0");
            MyFile.WriteLine("PrimHomePosition=0.0");
            MyFile.WriteLine("SecHomePosition=90.0");
            MyFile.WriteLine("PrimHomeSpeed=0.033333");
            MyFile.WriteLine("SecHomeSpeed=0.033333");
            MyFile.WriteLine("PrimHomeFastSpeed=5.0");
            MyFile.WriteLine("SecHomeFastSpeed=5.0");
            MyFile.WriteLine("TimeToAuto=0");

            MyFile.WriteLine("InitWindowTimeout=16");
            MyFile.WriteLine("CamTimeout=15");
            MyFile.WriteLine("TrackErrorLimit=10");
            MyFile.WriteLine("GoToSyncRA=0.0");
            MyFile.WriteLine("GoToSyncDec=0.0");
            MyFile.WriteLine("SlewB4Az=0.06");
            MyFile.WriteLine("SlewB4Al=0.06");
            // (60 * 1024).ToString() writes 61440, which is inside ReadConfig's accepted range for
            // ServoCountup.
            MyFile.WriteLine("ServoCountupAz=" + (60 * 1024).ToString());
            MyFile.WriteLine("ServoCountupAl=" + (60 * 1024).ToString());
            MyFile.WriteLine("WasParked=0");
            MyFile.WriteLine("TrackPastMeridianOverlap=1.0");
            // 0.0 is below ReadConfig's accepted minimum of 0.1, so after loading this file
            // SmartSlewSettleDist keeps its default of 1.0.
            MyFile.WriteLine("SmartSlewSettleDist=0.0");
            MyFile.WriteLine("AscomFocuser=");
            MyFile.WriteLine("AscomRotator=");
            MyFile.WriteLine("AscomDome=");
            MyFile.WriteLine("PlateSolve2Regions=2000");
            MyFile.WriteLine("CameraIPAddress=192.168.51.51");
            MyFile.WriteLine("CameraWebAddress=192.168.51.51");
            MyFile.WriteLine("CameraPortNum=1962");
            MyFile.WriteLine("IndiPortNum=8079");
            MyFile.WriteLine("LX200PortNum=5050");
            MyFile.WriteLine("SiPiPortNum=8078");
            MyFile.WriteLine("URLToComets=http://wwws.minorplanetcenter.net/iau/Ephemerides/Comets/Soft00Cmt.txt");
            MyFile.WriteLine("URLToAsteroids=ftp://ftp.lowell.edu/pub/elgb/astorb.dat");
            MyFile.WriteLine("SolveFieldCommand=/home/user/Astrometry/bin/solve-field");
            MyFile.WriteLine("LimitAnglePrimaryCCW=-2114483647");
            MyFile.WriteLine("LimitAnglePrimaryCW=2114483647");
            MyFile.WriteLine("CalPointsPoleDistance=12.0");
            MyFile.WriteLine("SGPCameraName=Simulator");
            MyFile.WriteLine("CameraDownloadTime=10.1");
            MyFile.WriteLine("FocuserTCP_IP=127.0.0.1");
            MyFile.WriteLine("FocuserTCP_Port=0");
            MyFile.WriteLine("TrackingAfterSlewTimePri=0.0");
            MyFile.WriteLine("TrackingAfterSlewTimeSec=0.0");
            MyFile.WriteLine("SlewThresholdPri=0.2");
            MyFile.WriteLine("SlewThresholdSec=0.2");
            MyFile.WriteLine("SlewEndTrackOrMovePri=600.0");
            MyFile.WriteLine("SlewEndTrackOrMoveSec=600.0");
            MyFile.WriteLine("AltOppositeHysteresis=0");
            MyFile.WriteLine("LengthA = 12.99");
            MyFile.WriteLine("LengthB=28.0");
            MyFile.WriteLine("LengthC=16.893");
            MyFile.WriteLine("AngleOffset=22.2");
            MyFile.WriteLine("LenghtHorizon=28.0");
            MyFile.WriteLine("LenghtZenith=9.0");
            MyFile.WriteLine("ReallyDisableKeyPad=0");
            // Close flushes the buffered lines and releases the file before the method reports
            // success.
            MyFile.Close();
            return true;

        }

        /// <summary>
        /// Patches one key in place. It reads the file, replaces every line whose text before '='
        /// equals Name, and writes the lines back. If Name is absent, the file is rewritten
        /// unchanged and no line is added.
        /// </summary>
        internal void WriteConfig(string Name, string val)
        {
            int cnt;
            // Fixed buffer of MaxCfgLines entries, so at most 200 lines take part.
            string[] Lines = new string[MaxCfgLines];

            StreamReader MyFile = new StreamReader(MyUtils.CNST.DataPath + FILE_NAME);

            for (cnt = 0; cnt < MaxCfgLines; cnt++)
            {
                // Peek returns -1 at end of file. The break then leaves cnt equal to the number of
                // lines read, which the write loop uses.
                if (MyFile.Peek() >= 0)
                    Lines[cnt] = MyFile.ReadLine();
                else
                {
                    break;
                }
                string Left = Lines[cnt];
                // Each line read must contain '='. For "SiteLatitude=45.3", col is 12 and the key
                // left over is "SiteLatitude". Without '=', col is -1 and Remove throws
                // ArgumentOutOfRangeException before anything is rewritten.
                int col = Lines[cnt].IndexOf("=");
                // Counts the characters from '=' to the end of the line, so Remove keeps only the
                // key.
                int len = Lines[cnt].Length - col;
                Left = Left.Remove(col, len);   // for finding left value
                // Requires the whole key to match with the same case. This is stricter than the
                // prefix match the read helpers use.
                if (string.Compare(Left, Name) == 0)
                {
                    Lines[cnt] = Name + "=" + val;
                }
            }
            MyFile.Close();

            // Opening the writer truncates the file. Only the cnt lines held in memory are
            // written, so a file longer than MaxCfgLines ends up with just its first 200 lines.
            StreamWriter MyWFile = new StreamWriter(MyUtils.CNST.DataPath + FILE_NAME);
            for (int i = 0; i < (cnt); i++)
            {
                MyWFile.WriteLine(Lines[i]);
            }
            MyWFile.Close();

        }
        /// <summary>
        /// Same read, replace and rewrite steps as the string overload. The number is formatted
        /// with the calling thread's culture, which ConfigAction sets to en-US on its own thread.
        /// </summary>
        internal void WriteConfig(string Name, double val)
        {
            int cnt;
            string[] Lines = new string[MaxCfgLines];

            StreamReader MyFile = new StreamReader(MyUtils.CNST.DataPath + FILE_NAME);

            for (cnt = 0; cnt < MaxCfgLines; cnt++)
            {
                if (MyFile.Peek() >= 0)
                    Lines[cnt] = MyFile.ReadLine();
                else
                {
                    break;
                }
                string Left = Lines[cnt];
                int col = Lines[cnt].IndexOf("=");
                int len = Lines[cnt].Length - col;
                Left = Left.Remove(col, len);   // for finding left value
                if (string.Compare(Left, Name) == 0)
                {
                    // For example, a val of 45.5 on an en-US thread gives the line
                    // "SiteLatitude=45.5".
                    Lines[cnt] = Name + "=" + val.ToString();
                }
            }
            MyFile.Close();

            StreamWriter MyWFile = new StreamWriter(MyUtils.CNST.DataPath + FILE_NAME);
            for (int i = 0; i < (cnt); i++)
            {
                MyWFile.WriteLine(Lines[i]);
            }
            MyWFile.Close();
        }

        /// <summary>
        /// Passes the bare file name. The overload below adds DataPath because the name has no
        /// root.
        /// </summary>
        internal void WriteConfig()  // Current File
        {
            WriteConfig(FILE_NAME);
        }

        /// <summary>
        /// Overwrites the target with every field in a fixed order. The order matters to the
        /// prefix-based readers: ScriptOnSlewEnd must come before ScriptOnSlewEndMaxSeconds, and
        /// ParkRaAz before ParkRaAzOffDiff, so each lookup finds its own line first.
        /// </summary>
        internal void WriteConfig(string FileName)
        {
            if (FileName == null)
                FileName = MyUtils.CNST.DataPath + FILE_NAME;

            // A name without a root is placed under the data directory.
            if (!Path.IsPathRooted(FileName))
                FileName = MyUtils.CNST.DataPath + FileName;

            StreamWriter MyFile = new StreamWriter(FileName);

            // {0} formatting uses the current thread's culture for the decimal point.
            MyFile.WriteLine("SiteLongitude={0}", SiteLongitude);
            MyFile.WriteLine("SiteLatitude={0}", SiteLatitude);
            MyFile.WriteLine("SiteElevation={0}", SiteElevation);
            MyFile.WriteLine("SitePressure={0}", SitePressure);
            MyFile.WriteLine("SiteTemperature={0}", SiteTemperature);
            MyFile.WriteLine("ApertureDiameter={0}", ApertureDiameter);
            MyFile.WriteLine("ApertureArea={0}", ApertureArea);
            MyFile.WriteLine("FocalLength={0}", FocalLength);
            MyFile.WriteLine("ServoClockCal={0}", ServoClockCal);
            MyFile.WriteLine("AlignmentMode={0}", AlignmentMode);
            MyFile.WriteLine("Description={0}", Description);
            MyFile.WriteLine("Name={0}", Name);

            MyFile.WriteLine("ScriptOnError={0}", ScriptOnError);
            MyFile.WriteLine("ScriptOnSlewEnd={0}", ScriptOnSlewEnd);
            MyFile.WriteLine("ScriptOnSlewEndMaxSeconds={0}", ScriptOnSlewEndMaxSeconds);
            MyFile.WriteLine("ScriptErrorStartDelay={0}", ScriptErrorStartDelay);

            MyFile.WriteLine("TLEFileName={0}", TLEFileName);
            MyFile.WriteLine("ColorFileName={0}", ColorFileName);
            MyFile.WriteLine("CamFOVX={0}", CamFOVX);
            MyFile.WriteLine("CamFOVY={0}", CamFOVY);
            MyFile.WriteLine("PXPErrCone={0}", PXPErrCone);
            MyFile.WriteLine("PXPErrHub={0}", PXPErrHub);
            MyFile.WriteLine("PXPErrDecImbalance={0}", PXPErrDecImbalance);
            MyFile.WriteLine("PXPErrRAImbalance={0}", PXPErrRAImbalance);
            MyFile.WriteLine("PXPErrDecTransverse={0}", PXPErrDecTransverse);
            MyFile.WriteLine("PXPErrRATransverse={0}", PXPErrRATransverse);
            MyFile.WriteLine("PXPerrDroopCos={0}", PXPerrDroopCos);
            MyFile.WriteLine("PXPerrDroopSin={0}", PXPerrDroopSin);
            MyFile.WriteLine("PXPErrNorth={0}", PXPErrNorth);
            MyFile.WriteLine("PXPErrWest={0}", PXPErrWest);
            MyFile.WriteLine("PXPEncOffAl={0}", PXPEncOffAl);
            MyFile.WriteLine("PXPEncOffAz={0}", PXPEncOffAz);
            MyFile.WriteLine("PXPAltSin2={0}", PXPAltSin2);
            MyFile.WriteLine("PXPAltCos2={0}", PXPAltCos2);
            MyFile.WriteLine("PXPAltSin3={0}", PXPAltSin3);
            MyFile.WriteLine("PXPAltCos3={0}", PXPAltCos3);
            MyFile.WriteLine("PXPTerms0={0}", PXPTerms0);
            MyFile.WriteLine("PXPTerms1={0}", PXPTerms1);
            MyFile.WriteLine("PXPTerms2={0}", PXPTerms2);
            MyFile.WriteLine("PXPTerms3={0}", PXPTerms3);
            MyFile.WriteLine("PXPEncMountErrors={0}", PXPEncMountErrors);
            MyFile.WriteLine("AzEncSupervisory={0}", AzEncSupervisory);
            MyFile.WriteLine("AlEncSupervisory={0}", AlEncSupervisory);
            MyFile.WriteLine("ParkRaAz={0}", ParkRaAz);
            MyFile.WriteLine("ParkDecAl={0}", ParkDecAl);
            MyFile.WriteLine("Park2RaAz={0}", Park2RaAz);
            MyFile.WriteLine("Park2DecAl={0}", Park2DecAl);
            MyFile.WriteLine("Park3RaAz={0}", Park3RaAz);
            MyFile.WriteLine("Park3DecAl={0}", Park3DecAl);
            MyFile.WriteLine("ParkRawRaAz={0}", ParkRawRaAz);
            MyFile.WriteLine("ParkRawDecAl={0}", ParkRawDecAl);
            MyFile.WriteLine("ParkRaw2RaAz={0}", ParkRaw2RaAz);
            MyFile.WriteLine("ParkRaw2DecAl={0}", ParkRaw2DecAl);
            MyFile.WriteLine("ParkRaw3RaAz={0}", ParkRaw3RaAz);
            MyFile.WriteLine("ParkRaw3DecAl={0}", ParkRaw3DecAl);
            MyFile.WriteLine("ParkScpRaAz={0}", ParkScpRaAz);
            MyFile.WriteLine("ParkScpDecAl={0}", ParkScpDecAl);
            MyFile.WriteLine("ParkScp2RaAz={0}", ParkScp2RaAz);
            MyFile.WriteLine("ParkScp2DecAl={0}", ParkScp2DecAl);
            MyFile.WriteLine("ParkScp3RaAz={0}", ParkScp3RaAz);
            MyFile.WriteLine("ParkScp3DecAl={0}", ParkScp3DecAl);
            MyFile.WriteLine("ParkRawScpRaAz={0}", ParkRawScpRaAz);
            MyFile.WriteLine("ParkRawScpDecAl={0}", ParkRawScpDecAl);
            MyFile.WriteLine("ParkRawScp2RaAz={0}", ParkRawScp2RaAz);
            MyFile.WriteLine("ParkRawScp2DecAl={0}", ParkRawScp2DecAl);
            MyFile.WriteLine("ParkRawScp3RaAz={0}", ParkRawScp3RaAz);
            MyFile.WriteLine("ParkRawScp3DecAl={0}", ParkRawScp3DecAl);
            MyFile.WriteLine("ParkRaAzOffDiff={0}", ParkRaAzOffDiff);
            MyFile.WriteLine("ParkDecAlOffDiff={0}", ParkDecAlOffDiff);
            MyFile.WriteLine("SlewSettlingTime={0}", SlewSettlingTime);
            MyFile.WriteLine("DeclinationRate={0}", DeclinationRate);
            MyFile.WriteLine("RightAscensionRate={0}", RightAscensionRate);
            MyFile.WriteLine("AltitudeLowLimit={0}", AltitudeLowLimit);
            MyFile.WriteLine("FuzzyMeridianWest={0}", FuzzyMeridianWest);
            MyFile.WriteLine("FuzzyMeridianEast={0}", FuzzyMeridianEast);
            MyFile.WriteLine("FuzzyMeridianWestUnder={0}", FuzzyMeridianWestUnder);
            MyFile.WriteLine("FuzzyMeridianEastUnder={0}", FuzzyMeridianEastUnder);
            MyFile.WriteLine("EastWestDiffDec={0}", EastWestDiffDec);
            MyFile.WriteLine("EastWestDiffRa={0}", EastWestDiffRa);
            MyFile.WriteLine("AlOffsetSaved={0}", AlOffsetSaved);
            MyFile.WriteLine("AzOffsetSaved={0}", AzOffsetSaved);
            MyFile.WriteLine("AlScpOffsetSaved={0}", AlScpOffsetSaved);
            MyFile.WriteLine("AzScpOffsetSaved={0}", AzScpOffsetSaved);
            MyFile.WriteLine("AlScpGurlOffsetSaved={0}", AlScpGurlOffsetSaved);
            MyFile.WriteLine("AzScpGurlOffsetSaved={0}", AzScpGurlOffsetSaved);
            MyFile.WriteLine("AbsoluteOffsetSavedAl={0}", AbsoluteOffsetSavedAl);
            MyFile.WriteLine("AbsoluteOffsetSavedAz={0}", AbsoluteOffsetSavedAz);
            MyFile.WriteLine("EAlOffsetSaved={0}", EAlOffsetSaved);
            MyFile.WriteLine("EAzOffsetSaved={0}", EAzOffsetSaved);
            MyFile.WriteLine("ParkFoc={0}", ParkFoc);
            MyFile.WriteLine("ParkRot={0}", ParkRot);
            MyFile.WriteLine("AlMotTicksPerRev={0}", AlMotTicksPerRev);
            MyFile.WriteLine("AlScpTicksPerRev={0}", AlScpTicksPerRev);
            MyFile.WriteLine("AzScpTicksPerRev={0}", AzScpTicksPerRev);
            MyFile.WriteLine("AzMotTicksPerRev={0}", AzMotTicksPerRev);

            MyFile.WriteLine("AlPotVolts={0}", PotVoltsAl);
            MyFile.WriteLine("AlPotR1={0}", PotR1Al);
            MyFile.WriteLine("AlPotRes={0}", PotResAl);
            MyFile.WriteLine("AlPotMotion={0}", PotMotionAl);
            MyFile.WriteLine("AlPotWindow={0}", PotWindowAl);
            MyFile.WriteLine("AlPotOffset={0}", PotOffsetAl);
            MyFile.WriteLine("AlPotGain={0}", PotGainAl);
            MyFile.WriteLine("AlPotInputRes={0}", PotInputOhmsAl);
            MyFile.WriteLine("AlPotPullDown={0}", PotPullDownOhmsAl);

            MyFile.WriteLine("AzPotVolts={0}", PotVoltsAz);
            MyFile.WriteLine("AzPotR1={0}", PotR1Az);
            MyFile.WriteLine("AzPotRes={0}", PotResAz);
            MyFile.WriteLine("AzPotMotion={0}", PotMotionAz);
            MyFile.WriteLine("AzPotWindow={0}", PotWindowAz);
            MyFile.WriteLine("AzPotOffset={0}", PotOffsetAz);
            MyFile.WriteLine("AzPotGain={0}", PotGainAz);
            MyFile.WriteLine("AzPotInputRes={0}", PotInputOhmsAz);
            MyFile.WriteLine("AzPotPullDown={0}", PotPullDownOhmsAz);

            MyFile.WriteLine("PotAtoDCounts={0}", PotAtoDCounts);
            MyFile.WriteLine("PotAtoDVoltRef={0}", PotAtoDVoltRef);
            MyFile.WriteLine("AzErrorGain={0}", AzErrorGain);
            MyFile.WriteLine("AlErrorGain={0}", AlErrorGain);
            MyFile.WriteLine("TimeInterval={0}", TimeInterval);
            MyFile.WriteLine("FRTimerInterval={0}", FRTimerInterval);
            MyFile.WriteLine("FRTimer2Interval={0}", FRTimer2Interval);
            // Clears bits 16 and 32 in the field itself, so calling WriteConfig also changes
            // OptionBits in memory.
            OptionBits &= ~0x30;
            MyFile.WriteLine("OptionBits={0}", OptionBits);
            MyFile.WriteLine("Option2Bits={0}", Option2Bits);
            MyFile.WriteLine("Option3Bits={0}", Option3Bits);
            MyFile.WriteLine("Option4Bits={0}", Option4Bits);
            // A port name without digits is saved as it stands, as ReadConfig takes it back.
            if (MyUtils.MyUtil.IsLinux || MyUtils.MyUtil.NoNumsInString(ComPort))
            {
                // Text without digits, or any Linux port, is saved unchanged.
                MyFile.WriteLine("ComPort={0}", ComPort);
            }
            else
            {
                // On Windows only the digits of ComPort are saved, for example "COM3" is written
                // as 3. ReadConfig restores the "COM" prefix.
                string TCP_PortStr_Only_Nums = MyUtils.MyUtil.TrimStringToNumber(ComPort);
                // Convert.ToInt32 throws FormatException if the trimmed text is not a whole
                // number.
                int FRComPort = Convert.ToInt32(TCP_PortStr_Only_Nums);
                MyFile.WriteLine("ComPort={0}", FRComPort);
            }
            MyFile.WriteLine("FRCommPort={0}", FRCommPort);
            MyFile.WriteLine("FRComm2Port={0}", FRComm2Port);
            MyFile.WriteLine("BaudRate={0}", BaudRate);
            MyFile.WriteLine("CameraXPixels={0}", CameraXPixels);
            MyFile.WriteLine("CameraYPixels={0}", CameraYPixels);
            MyFile.WriteLine("CamXPixelSize={0}", CamXPixelSize);
            MyFile.WriteLine("CamYPixelSize={0}", CamYPixelSize);
            MyFile.WriteLine("PrimHomePosition={0}", PrimHomePosition);
            MyFile.WriteLine("SecHomePosition={0}", SecHomePosition);
            MyFile.WriteLine("PrimHomeSpeed={0}", PrimHomeSpeed);
            MyFile.WriteLine("SecHomeSpeed={0}", SecHomeSpeed);
            MyFile.WriteLine("PrimHomeFastSpeed={0}", PrimHomeFastSpeed);
            MyFile.WriteLine("SecHomeFastSpeed={0}", SecHomeFastSpeed);
            MyFile.WriteLine("TimeToAuto={0}", TimeToAuto);
            MyFile.WriteLine("WasParked={0}", WasParked);

            MyFile.WriteLine("InitWindowTimeout={0}", InitWindowTimeout);
            MyFile.WriteLine("CamTimeout={0}", CamTimeout);
            MyFile.WriteLine("TrackErrorLimit={0}", TrackErrorLimit);
            MyFile.WriteLine("GoToSyncRA={0}", GoToSyncRA);
            MyFile.WriteLine("GoToSyncDec={0}", GoToSyncDec);
            MyFile.WriteLine("SlewB4Az={0}", SlewB4Az);
            MyFile.WriteLine("SlewB4Al={0}", SlewB4Al);
            MyFile.WriteLine("ServoCountupAz={0}", ServoCountupAz);
            MyFile.WriteLine("ServoCountupAl={0}", ServoCountupAl);
            MyFile.WriteLine("TrackPastMeridianOverlap={0}", TrackPastMeridianOverlap);
            MyFile.WriteLine("SmartSlewSettleDist={0}", SmartSlewSettleDist);
            MyFile.WriteLine("AscomFocuser={0}", AscomFocuser);
            MyFile.WriteLine("AscomRotator={0}", AscomRotator);
            MyFile.WriteLine("AscomDome={0}", AscomDome);
            MyFile.WriteLine("PlateSolve2Regions={0}", PlateSolve2Regions);
            MyFile.WriteLine("CameraIPAddress={0}", CameraIPAddress);
            MyFile.WriteLine("CameraWebAddress={0}", CameraWebAddress);
            MyFile.WriteLine("CameraPortNum={0}", CameraPortNum);
            MyFile.WriteLine("IndiPortNum={0}", IndiPortNum);
            MyFile.WriteLine("LX200PortNum={0}", LX200PortNum);
            MyFile.WriteLine("SiPiPortNum={0}", SiPiPortNum);
            MyFile.WriteLine("URLToComets={0}", URLToComets);
            MyFile.WriteLine("URLToAsteroids={0}", URLToAsteroids);
            MyFile.WriteLine("EncoderPositionMotorOnExitAz={0}", EncoderPositionMotorOnExitAz);
            MyFile.WriteLine("EncoderPositionMotorOnExitAl={0}", EncoderPositionMotorOnExitAl);
            MyFile.WriteLine("EncoderPositionScopeOnExitAz={0}", EncoderPositionScopeOnExitAz);
            MyFile.WriteLine("EncoderPositionScopeOnExitAl={0}", EncoderPositionScopeOnExitAl);
            MyFile.WriteLine("SolveFieldCommand={0}", SolveFieldCommand);
            MyFile.WriteLine("LimitAnglePrimaryCCW={0}", LimitAnglePrimaryCCW);
            MyFile.WriteLine("LimitAnglePrimaryCW={0}", LimitAnglePrimaryCW);
            MyFile.WriteLine("CalPointsPoleDistance={0}", CalPointsPoleDistance);
            MyFile.WriteLine("SGPCameraName={0}", SGPCameraName);
            MyFile.WriteLine("CameraDownloadTime={0}", CameraDownloadTime);
            MyFile.WriteLine("FocuserTCP_IP={0}", FocuserTCP_IP);
            MyFile.WriteLine("FocuserTCP_Port={0}", FocuserTCP_Port);
            MyFile.WriteLine("TrackingAfterSlewTimePri={0}", TrackingAfterSlewTimePri);
            MyFile.WriteLine("TrackingAfterSlewTimeSec={0}", TrackingAfterSlewTimeSec);
            MyFile.WriteLine("SlewThresholdPri={0}", SlewThresholdPri);
            MyFile.WriteLine("SlewThresholdSec={0}", SlewThresholdSec);
            MyFile.WriteLine("SlewEndTrackOrMovePri={0}", SlewEndTrackOrMovePri);
            MyFile.WriteLine("SlewEndTrackOrMoveSec={0}", SlewEndTrackOrMoveSec);
            MyFile.WriteLine("AltOppositeHysteresis={0}", AltOppositeHysteresis);
            MyFile.WriteLine("LengthA={0}", LengthA);
            MyFile.WriteLine("LengthB={0}", LengthB);
            MyFile.WriteLine("LengthC={0}", LengthC);
            MyFile.WriteLine("AngleOffset={0}", AngleOffset);
            MyFile.WriteLine("LengthHorizon={0}", LengthHorizon);
            MyFile.WriteLine("LengthZenith={0}", LengthZenith);
            MyFile.WriteLine("DoNonLinearAltitude={0}", DoNonLinearAltitude);
            MyFile.WriteLine("AccelerationRawPri={0}", AccelerationRawPri);
            MyFile.WriteLine("AccelerationRawSec={0}", AccelerationRawSec);
            // Saved as 1 or 0 because ReadConfig reads this key as an int and treats only 1 as
            // true.
            if (ReallyDisableKeyPad)
            {
                MyFile.WriteLine("ReallyDisableKeyPad=1");
            }
            else
            {
                MyFile.WriteLine("ReallyDisableKeyPad=0");
            }


            MyFile.Close();

        }

        /// <summary>
        /// Reads the standard file under DataPath.
        /// </summary>
        internal bool ReadConfig()
        {
            return ReadConfig(MyUtils.CNST.DataPath + FILE_NAME);
        }
        /// <summary>
        /// Loads every setting from the named file. It throws if the file is absent and otherwise
        /// returns true. Each value is fetched by a helper that reopens the file, and a value
        /// outside its range leaves the field's current value in place.
        /// </summary>
        internal bool ReadConfig(string FileName)
        {
            // A null name falls back to the bare FILE_NAME, which the separator check below then
            // places under DataPath.
            if (FileName != null)
                TFileName = FileName;
            else
                TFileName = FILE_NAME;

            // A name containing no separator for the current platform, such as "test.cfg", becomes
            // DataPath + "test.cfg".
            if (MyUtils.MyUtil.IsLinux)
            {
                if (TFileName.IndexOf('/') < 0)
                    TFileName = MyUtils.CNST.DataPath + TFileName;
            }
            else
            {
                if (TFileName.IndexOf('\\') < 0)
                    TFileName = MyUtils.CNST.DataPath + TFileName;
            }

            // Thrown before any field is touched, so the defaults stay in place.
            if (!File.Exists(TFileName))
            {
                throw (new Exception("CymeRa Says: Couldn't Read Configuration!"));
            }
            // A missing key returns -1. Wherever -1 lies inside the accepted range, as it does for
            // longitude and latitude, a missing entry sets the field to -1.
            double temp = GetDoubleFromFile("SiteLongitude");
            if (temp > -180.0 && temp < 180.0)
                SiteLongitude = temp;
            temp = GetDoubleFromFile("SiteLatitude");
            if (temp > -90.0 && temp < 90.0)
                SiteLatitude = temp;
            temp = GetDoubleFromFile("SiteElevation");
            if (temp > -300.0 && temp < 10000.0)
                SiteElevation = temp;
            temp = GetDoubleFromFile("SitePressure");
            if (temp > 500.0 && temp < 1500.0)
                SitePressure = temp;
            temp = GetDoubleFromFile("SiteTemperature");
            // Turning -1 into -31 makes it fail the range test below, so the temperature keeps its
            // current value.
            if (temp == -1)                              // f/u on temp can return -1 where it is really -1
                temp = -31;
            if (temp > -30.0 && temp < 100.0)
                SiteTemperature = temp;
            temp = GetDoubleFromFile("ApertureDiameter");
            if (temp > 0.05 && temp < 100.0)
                ApertureDiameter = temp;
            temp = GetDoubleFromFile("ApertureArea");
            if (temp > 0.02 && temp < 100000)
                ApertureArea = temp;
            temp = GetDoubleFromFile("FocalLength");
            if (temp > 0.02 && temp < 100000)
                FocalLength = temp;
            temp = GetDoubleFromFile("ServoClockCal");
            // Accepted only within 10 percent of 1, exclusive.
            if (temp > 0.9 && temp < 1.1)
                ServoClockCal = temp;
            int itemp = GetIntFromFile("AlignmentMode");
            if (itemp >= 0 && itemp <= 3)
                AlignmentMode = itemp;
            // Strings are taken as read, with no range check. A missing key yields "", so a
            // missing entry and an empty entry look the same.
            Description = GetStringFromFile("Description");
            TLEFileName = GetStringFromFile("TLEFileName");
            Name = GetStringFromFile("Name");
            AscomFocuser = GetStringFromFile("AscomFocuser");
            AscomRotator = GetStringFromFile("AscomRotator");
            AscomDome = GetStringFromFile("AscomDome");
            ScriptOnError = GetStringFromFile("ScriptOnError");
            ScriptOnSlewEnd = GetStringFromFile("ScriptOnSlewEnd");
            itemp = GetIntFromFile("ScriptOnSlewEndMaxSeconds");
            if (itemp > 1 && itemp < 300)
                ScriptOnSlewEndMaxSeconds = itemp;
            itemp = GetIntFromFile("ScriptErrorStartDelay");
            if (itemp >= 0 && itemp <= 300)
                ScriptErrorStartDelay = itemp;

            // Pushed into the shared CNST field so that other code sees the loaded name.
            ColorFileName = GetStringFromFile("ColorFileName");
            MyUtils.CNST.ColorFileName = ColorFileName;


            temp = GetDoubleFromFile("CamFOVX");
            if (temp > 1.0 && temp < 1250.0)
                CamFOVX = temp;
            temp = GetDoubleFromFile("CamFOVY");
            if (temp > 1.0 && temp < 1250.0)
                CamFOVY = temp;

            temp = GetDoubleFromFile("PXPErrCone");
            // The -1 check sits before the range test because a missing key returns -1, which
            // would otherwise pass.
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPErrCone = temp;
            temp = GetDoubleFromFile("PXPErrHub");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPErrHub = temp;
            temp = GetDoubleFromFile("PXPErrDecImbalance");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPErrDecImbalance = temp;
            temp = GetDoubleFromFile("PXPErrRAImbalance");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPErrRAImbalance = temp;
            temp = GetDoubleFromFile("PXPErrDecTransverse");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPErrDecTransverse = temp;
            temp = GetDoubleFromFile("PXPErrRATransverse");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPErrRATransverse = temp;
            temp = GetDoubleFromFile("PXPerrDroopCos");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPerrDroopCos = temp;
            temp = GetDoubleFromFile("PXPerrDroopSin");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPerrDroopSin = temp;
            temp = GetDoubleFromFile("PXPErrNorth");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPErrNorth = temp;
            temp = GetDoubleFromFile("PXPErrWest");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPErrWest = temp;

            temp = GetDoubleFromFile("PXPEncOffAl");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPEncOffAl = temp;
            temp = GetDoubleFromFile("PXPEncOffAz");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPEncOffAz = temp;
            temp = GetDoubleFromFile("PXPAltSin2");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPAltSin2 = temp;
            temp = GetDoubleFromFile("PXPAltCos2");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPAltCos2 = temp;
            temp = GetDoubleFromFile("PXPAltSin3");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPAltSin3 = temp;
            temp = GetDoubleFromFile("PXPAltCos3");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPAltCos3 = temp;
            temp = GetDoubleFromFile("PXPTerms0");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPTerms0 = temp;
            temp = GetDoubleFromFile("PXPTerms1");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPTerms1 = temp;
            temp = GetDoubleFromFile("PXPTerms2");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPTerms2 = temp;
            temp = GetDoubleFromFile("PXPTerms3");
            if (temp != -1 && temp > -10.0 && temp < 10.0)
                PXPTerms3 = temp;

            // 1 << 16 is 65536, so the accepted values are 0 to 65535.
            itemp = GetIntFromFile("PXPEncMountErrors");
            if (itemp >= 0 && itemp < (1 << 16))
                PXPEncMountErrors = itemp;
            temp = GetDoubleFromFile("AzEncSupervisory");
            if (temp > 0.0001 && temp < 2700)
                AzEncSupervisory = temp;
            temp = GetDoubleFromFile("AlEncSupervisory");
            if (temp > 0.0001 && temp < 2700)
                AlEncSupervisory = temp;

            // Unlike OptionBits, a missing or negative Option2Bits is replaced with the fixed
            // default 0x40000001.
            itemp = GetIntFromFile("Option2Bits");
            if (itemp >= 0)
                Option2Bits = itemp;
            else
                Option2Bits = 0x40000001;
            itemp = GetIntFromFile("OptionBits");
            // A missing or negative entry keeps the current value, 1 from the constructor.
            if (itemp >= 0)
                OptionBits = itemp;

            // Strips the same 0x30 bits that WriteConfig clears.
            OptionBits &= ~0x30;

            // When none of the bits in 0x8E0000 (bits 17, 18, 19 and 23) is set and bit 0x400000
            // of Option2Bits is clear, the low three bits are copied into bits 17 to 19. For
            // example, 5 becomes 5 | (5 << 17) = 655365.
            if ((OptionBits & 0x8E0000) == 0)
            {
                if ((Option2Bits & 0x400000) == 0)
                    OptionBits |= (OptionBits & 7) << 17;
            }

            // A missing or negative entry resets Option3Bits to 0. Option4Bits below behaves the
            // same way.
            itemp = GetIntFromFile("Option3Bits");
            if (itemp >= 0)
                Option3Bits = itemp;
            else
                Option3Bits = 0;

            itemp = GetIntFromFile("Option4Bits");
            if (itemp >= 0)
                Option4Bits = itemp;
            else
                Option4Bits = 0;

            // Each park value is kept only when whole: 1234.0 is stored, 1234.5 becomes 0, and
            // negative infinity becomes 0. A missing key returns -1, which is whole, so it is
            // stored as -1.
            temp = GetDoubleFromFile("ParkRaAz");
            if (temp == Double.NegativeInfinity)
                ParkRaAz = 0.0;
            else if (temp != Math.Round(temp))
                ParkRaAz = 0;
            else
                ParkRaAz = temp;

            temp = GetDoubleFromFile("ParkDecAl");
            if (temp == Double.NegativeInfinity)
                ParkDecAl = 0.0;
            else if (temp != Math.Round(temp))
                ParkDecAl = 0;
            else
                ParkDecAl = temp;

            temp = GetDoubleFromFile("Park2RaAz");
            if (temp == Double.NegativeInfinity)
                Park2RaAz = 0.0;
            else if (temp != Math.Round(temp))
                Park2RaAz = 0;
            else
                Park2RaAz = temp;
            temp = GetDoubleFromFile("Park2DecAl");
            if (temp == Double.NegativeInfinity)
                Park2DecAl = 0.0;
            else if (temp != Math.Round(temp))
                Park2DecAl = 0;
            else
                Park2DecAl = temp;

            temp = GetDoubleFromFile("Park3RaAz");
            if (temp == Double.NegativeInfinity)
                Park3RaAz = 0.0;
            else if (temp != Math.Round(temp))
                Park3RaAz = 0;
            else
                Park3RaAz = temp;
            temp = GetDoubleFromFile("Park3DecAl");
            if (temp == Double.NegativeInfinity)
                Park3DecAl = 0.0;
            else if (temp != Math.Round(temp))
                Park3DecAl = 0;
            else
                Park3DecAl = temp;

            temp = GetDoubleFromFile("ParkScpRaAz");
            if (temp == Double.NegativeInfinity)
                ParkScpRaAz = 0.0;
            else if (temp != Math.Round(temp))
                ParkScpRaAz = 0;
            else
                ParkScpRaAz = temp;

            temp = GetDoubleFromFile("ParkScpDecAl");
            if (temp == Double.NegativeInfinity)
                ParkScpDecAl = 0.0;
            else if (temp != Math.Round(temp))
                ParkScpDecAl = 0;
            else
                ParkScpDecAl = temp;

            temp = GetDoubleFromFile("ParkScp2RaAz");
            if (temp == Double.NegativeInfinity)
                ParkScp2RaAz = 0.0;
            else if (temp != Math.Round(temp))
                ParkScp2RaAz = 0;
            else
                ParkScp2RaAz = temp;

            temp = GetDoubleFromFile("ParkScp2DecAl");
            if (temp == Double.NegativeInfinity)
                ParkScp2DecAl = 0.0;
            else if (temp != Math.Round(temp))
                ParkScp2DecAl = 0;
            else
                ParkScp2DecAl = temp;

            temp = GetDoubleFromFile("ParkScp3RaAz");
            if (temp == Double.NegativeInfinity)
                ParkScp3RaAz = 0.0;
            else if (temp != Math.Round(temp))
                ParkScp3RaAz = 0;
            else
                ParkScp3RaAz = temp;

            temp = GetDoubleFromFile("ParkScp3DecAl");
            if (temp == Double.NegativeInfinity)
                ParkScp3DecAl = 0.0;
            else if (temp != Math.Round(temp))
                ParkScp3DecAl = 0;
            else
                ParkScp3DecAl = temp;
            temp = GetDoubleFromFile("ParkRawRaAz");
            if (temp == Double.NegativeInfinity)
                ParkRawRaAz = 0.0;
            else if (temp != Math.Round(temp))
                ParkRawRaAz = 0;
            else
                ParkRawRaAz = temp;

            temp = GetDoubleFromFile("ParkRawDecAl");
            if (temp == Double.NegativeInfinity)
                ParkRawDecAl = 0.0;
            else if (temp != Math.Round(temp))
                ParkRawDecAl = 0;
            else
                ParkRawDecAl = temp;

            temp = GetDoubleFromFile("ParkRaw2RaAz");
            if (temp == Double.NegativeInfinity)
                ParkRaw2RaAz = 0.0;
            else if (temp != Math.Round(temp))
                ParkRaw2RaAz = 0;
            else
                ParkRaw2RaAz = temp;
            temp = GetDoubleFromFile("ParkRaw2DecAl");
            if (temp == Double.NegativeInfinity)
                ParkRaw2DecAl = 0.0;
            else if (temp != Math.Round(temp))
                ParkRaw2DecAl = 0;
            else
                ParkRaw2DecAl = temp;

            temp = GetDoubleFromFile("ParkRaw3RaAz");
            if (temp == Double.NegativeInfinity)
                ParkRaw3RaAz = 0.0;
            else if (temp != Math.Round(temp))
                ParkRaw3RaAz = 0;
            else
                ParkRaw3RaAz = temp;
            temp = GetDoubleFromFile("ParkRaw3DecAl");
            if (temp == Double.NegativeInfinity)
                ParkRaw3DecAl = 0.0;
            else if (temp != Math.Round(temp))
                ParkRaw3DecAl = 0;
            else
                ParkRaw3DecAl = temp;

            temp = GetDoubleFromFile("ParkRawScpRaAz");
            if (temp == Double.NegativeInfinity)
                ParkRawScpRaAz = 0.0;
            else if (temp != Math.Round(temp))
                ParkRawScpRaAz = 0;
            else
                ParkRawScpRaAz = temp;

            temp = GetDoubleFromFile("ParkRawScpDecAl");
            if (temp == Double.NegativeInfinity)
                ParkRawScpDecAl = 0.0;
            else if (temp != Math.Round(temp))
                ParkRawScpDecAl = 0;
            else
                ParkRawScpDecAl = temp;

            temp = GetDoubleFromFile("ParkRawScp2RaAz");
            if (temp == Double.NegativeInfinity)
                ParkRawScp2RaAz = 0.0;
            else if (temp != Math.Round(temp))
                ParkRawScp2RaAz = 0;
            else
                ParkRawScp2RaAz = temp;

            temp = GetDoubleFromFile("ParkRawScp2DecAl");
            if (temp == Double.NegativeInfinity)
                ParkRawScp2DecAl = 0.0;
            else if (temp != Math.Round(temp))
                ParkRawScp2DecAl = 0;
            else
                ParkRawScp2DecAl = temp;

            temp = GetDoubleFromFile("ParkRawScp3RaAz");
            if (temp == Double.NegativeInfinity)
                ParkRawScp3RaAz = 0.0;
            else if (temp != Math.Round(temp))
                ParkRawScp3RaAz = 0;
            else
                ParkRawScp3RaAz = temp;

            temp = GetDoubleFromFile("ParkRawScp3DecAl");
            if (temp == Double.NegativeInfinity)
                ParkRawScp3DecAl = 0.0;
            else if (temp != Math.Round(temp))
                ParkRawScp3DecAl = 0;
            else
                ParkRawScp3DecAl = temp;

            // Accepted from -100000000 to 100000000, inclusive.
            temp = GetDoubleFromFile("ParkRaAzOffDiff");
            if (temp >= -100000000 && temp <= 100000000)
                ParkRaAzOffDiff = temp;

            temp = GetDoubleFromFile("ParkDecAlOffDiff");
            if (temp >= -100000000 && temp <= 100000000)
                ParkDecAlOffDiff = temp;

            temp = GetDoubleFromFile("SlewSettlingTime");
            if (temp >= 0.0 && temp <= 60.0)
                SlewSettlingTime = temp;
            // Out-of-range rates are set to 0 instead of keeping the current value. A missing key
            // returns -1, which is in range and is stored.
            temp = GetDoubleFromFile("RightAscensionRate");
            if (temp > -50.0 && temp <= 50.0)
                RightAscensionRate = temp;
            else
                RightAscensionRate = 0.0;
            temp = GetDoubleFromFile("DeclinationRate");
            if (temp > -50.0 && temp <= 50.0)
                DeclinationRate = temp;
            else
                DeclinationRate = 0.0;
            temp = GetDoubleFromFile("AltitudeLowLimit");
            // In degrees, from 0 to 45 inclusive.
            if (temp >= 0 && temp <= 45.0)
                AltitudeLowLimit = temp;
            // Read before the meridian values because the FuzzyMeridianWest cap below depends on
            // it.
            temp = GetDoubleFromFile("TrackPastMeridianOverlap");
            if (temp >= 0 && temp < 25.0)
                TrackPastMeridianOverlap = temp;

            temp = GetDoubleFromFile("FuzzyMeridianEast");
            if (temp >= -90.0 && temp <= 80.0)
                FuzzyMeridianEast = temp;
            temp = GetDoubleFromFile("FuzzyMeridianWest");
            if (temp >= -80.0 && temp < 90.0)
                FuzzyMeridianWest = temp;
            // For example, an overlap of 1.0 with West at 89.5 sums to 90.5, so West becomes 89.0.
            if (TrackPastMeridianOverlap + FuzzyMeridianWest >= 90.0)
            {
                FuzzyMeridianWest = 90.0 - TrackPastMeridianOverlap;
            }
            // For example, East 10 with West 5 makes East 5, so East never exceeds West.
            if (FuzzyMeridianEast > FuzzyMeridianWest)
                FuzzyMeridianEast = FuzzyMeridianWest;  //  Can't be
            temp = GetDoubleFromFile("FuzzyMeridianEastUnder");
            // Both "Under" values are accepted above -270 and up to 270.
            if (temp > -270.0 && temp <= 270.0)
                FuzzyMeridianEastUnder = temp;
            temp = GetDoubleFromFile("FuzzyMeridianWestUnder");
            if (temp > -270 && temp <= 270.0)
                FuzzyMeridianWestUnder = temp;

            // Stored with no range check; a missing key gives -1.
            EastWestDiffDec = GetDoubleFromFile("EastWestDiffDec");
            EastWestDiffRa = GetDoubleFromFile("EastWestDiffRa");

            // Read as ints with no range check; a missing key gives -1.
            AbsoluteOffsetSavedAz = GetIntFromFile("AbsoluteOffsetSavedAz");
            AbsoluteOffsetSavedAl = GetIntFromFile("AbsoluteOffsetSavedAl");
            temp = GetDoubleFromFile("AlOffsetSaved");
            // For example, 3E9 becomes 0, while 1.5E9 and -1 are stored as read.
            if (Math.Abs(temp) > 2E9)
                temp = 0.0;
            AlOffsetSaved = temp;
            temp = GetDoubleFromFile("AzOffsetSaved");
            if (Math.Abs(temp) > 2E9)
                temp = 0.0;
            AzOffsetSaved = temp;
            temp = GetDoubleFromFile("AlScpOffsetSaved");
            if (Math.Abs(temp) > 2E9)
                temp = 0.0;
            AlScpOffsetSaved = temp;
            temp = GetDoubleFromFile("AzScpOffsetSaved");
            if (Math.Abs(temp) > 2E9)
                temp = 0.0;
            AzScpOffsetSaved = temp;
            temp = GetDoubleFromFile("AzScpGurlOffsetSaved");
            if (Math.Abs(temp) > 2E9)
                temp = 0.0;
            AzScpGurlOffsetSaved = temp;
            temp = GetDoubleFromFile("AlScpGurlOffsetSaved");
            if (Math.Abs(temp) > 2E9)
                temp = 0.0;
            AlScpGurlOffsetSaved = temp;
            // Stored with no range check.
            EAlOffsetSaved = GetDoubleFromFile("EAlOffsetSaved");
            EAzOffsetSaved = GetDoubleFromFile("EAzOffsetSaved");
            temp = GetDoubleFromFile("ParkFoc");
            if (temp >= -100000000 && temp <= 100000000)
                ParkFoc = temp;
            temp = GetDoubleFromFile("ParkRot");
            if (temp >= -100000000 && temp <= 100000000)
                ParkRot = temp;
            // Motor counts must lie between 1E5 and 1E9, and scope counts between 1E3 and 1E9.
            temp = GetDoubleFromFile("AlMotTicksPerRev");
            if (temp >= 100000 && temp <= 1000000000)
                AlMotTicksPerRev = temp;
            temp = GetDoubleFromFile("AzMotTicksPerRev");
            if (temp >= 100000 && temp <= 1000000000)
                AzMotTicksPerRev = temp;
            temp = GetDoubleFromFile("AlScpTicksPerRev");
            if (temp >= 1000 && temp <= 1000000000)
                AlScpTicksPerRev = temp;
            temp = GetDoubleFromFile("AzScpTicksPerRev");
            if (temp >= 1000 && temp <= 1000000000)
                AzScpTicksPerRev = temp;

            // Altitude pot limits: volts from 4 to 6 and R1 from 100 to 29999.9. The file keys
            // carry the Al prefix.
            temp = GetDoubleFromFile("AlPotVolts");
            if (temp >= 4 && temp <= 6)
                PotVoltsAl = temp;
            temp = GetDoubleFromFile("AlPotR1");
            // 30000 - 0.1 is 29999.9.
            if (temp >= 100 && temp <= 30000-0.1)
                PotR1Al = temp;
            temp = GetDoubleFromFile("AlPotRes");
            if (temp >= 0.1 && temp <= 600000-0.1)
                PotResAl = temp;
            temp = GetDoubleFromFile("AlPotMotion");
            if (temp >= -90 && temp <= 560)
                PotMotionAl = temp;
            temp = GetDoubleFromFile("AlPotWindow");
            if (temp >= 0.1 && temp <= 721)
                PotWindowAl = temp;
            temp = GetDoubleFromFile("AlPotInputRes");
            if (temp >= 1000 && temp <= 10000000)
                PotInputOhmsAl = temp;
            temp = GetDoubleFromFile("AlPotPullDown");
            if (temp >= 1000 && temp <= 10000000)
                PotPullDownOhmsAl = temp;
            temp = GetDoubleFromFile("AlPotOffset");
            if (temp >= -300 && temp <= 300)
                PotOffsetAl = temp;
            temp = GetDoubleFromFile("AlPotGain");
            if (temp >= 0.0 && temp <= 10.0)
                PotGainAl = temp;
            // The two error gains share a range of 0.1 to 10. They sit between the altitude and
            // azimuth pot blocks.
            temp = GetDoubleFromFile("AzErrorGain");
            if (temp >= 0.1 && temp <= 10.0)
                AzErrorGain = temp;
            temp = GetDoubleFromFile("AlErrorGain");
            if (temp >= 0.1 && temp <= 10.0)
                AlErrorGain = temp;
            temp = GetDoubleFromFile("AzPotVolts");
            if (temp >= 4 && temp <= 6)
                PotVoltsAz = temp;
            temp = GetDoubleFromFile("AzPotR1");
            // The azimuth R1 accepts 0 up to 299999.9, a wider band than the altitude R1 above.
            if (temp >= 0 && temp <= 300000-0.1)
                PotR1Az = temp;
            temp = GetDoubleFromFile("AzPotRes");
            if (temp >= 0.1 && temp <= 600000-0.1)
                PotResAz = temp;
            temp = GetDoubleFromFile("AzPotMotion");
            // Azimuth pot motion accepts -400 to 760, wider than the altitude span of -90 to 560.
            if (temp >= -400 && temp <= 760)
                PotMotionAz = temp;
            temp = GetDoubleFromFile("AzPotWindow");
            if (temp >= 0.1 && temp <= 721)
                PotWindowAz = temp;
            temp = GetDoubleFromFile("AzPotInputRes");
            if (temp >= 1000 && temp <= 10000000)
                PotInputOhmsAz = temp;
            temp = GetDoubleFromFile("AzPotPullDown");
            if (temp >= 1000 && temp <= 10000000)
                PotPullDownOhmsAz = temp;
            temp = GetDoubleFromFile("AzPotOffset");
            if (temp >= -300 && temp <= 300)
                PotOffsetAz = temp;
            temp = GetDoubleFromFile("AzPotGain");
            if (temp >= 0.0 && temp <= 10.0)
                PotGainAz = temp;
            temp = GetDoubleFromFile("PotAtoDVoltRef");
            if (temp >= 0.4 && temp <= 6.1)
                PotAtoDVoltRef = temp;
            temp = GetDoubleFromFile("PotAtoDCounts");
            // Accepted from 2040 to 4096 inclusive.
            if (temp >= 2040 && temp <= 4096)
                PotAtoDCounts = temp;
            itemp = GetIntFromFile("TimeInterval");
            if (itemp >= 50 && itemp <= 1000)
                TimeInterval = itemp;
            itemp = GetIntFromFile("FRTimerInterval");
            if (itemp >= 50 && itemp <= 1000)
                FRTimerInterval = itemp;
            itemp = GetIntFromFile("FRTimer2Interval");
            if (itemp >= 50 && itemp <= 1000)
                FRTimer2Interval = itemp;
            // Whole-number text gets a "COM" prefix, so "3" becomes "COM3". Other text, such as
            // "/dev/ttyUSB0", is kept as read.
            string TCP_PortStr_Only_Nums = GetStringFromFile("ComPort");
            if (MyUtils.MyUtil.StringIsInt(TCP_PortStr_Only_Nums))
            {
                TCP_PortStr_Only_Nums = "COM" + TCP_PortStr_Only_Nums;
            }
            ComPort = TCP_PortStr_Only_Nums;
            itemp = GetIntFromFile("FRCommPort");
            if (itemp > 0 && itemp < 50)
                FRCommPort = itemp;
            itemp = GetIntFromFile("FRComm2Port");
            if (itemp > 0 && itemp < 50)
                FRComm2Port = itemp;
            itemp = GetIntFromFile("WasParked");
            if (itemp >= 0 && itemp < 256)
                WasParked = itemp;
            itemp = GetIntFromFile("BaudRate");
            // Only these two rates are accepted; anything else keeps the current rate.
            if (itemp == 19200 || itemp == 9600)
                BaudRate = itemp;
            itemp = GetIntFromFile("CameraXPixels");
            if (itemp >= 100 && itemp < 30000)
                CameraXPixels = itemp;
            itemp = GetIntFromFile("CameraYPixels");
            if (itemp >= 100 && itemp < 30000)
                CameraYPixels = itemp;
            temp = GetDoubleFromFile("CamXPixelSize");
            if (temp >= 2.0 && temp < 100.0)
                CamXPixelSize = temp;
            temp = GetDoubleFromFile("CamYPixelSize");
            if (temp >= 2.0 && temp < 100.0)
                CamYPixelSize = temp;
            temp = GetDoubleFromFile("PrimHomePosition");
            if (temp >= -360.0 && temp < 360)
                PrimHomePosition = temp;
            temp = GetDoubleFromFile("SecHomePosition");
            if (temp >= -360.0 && temp < 360)
                SecHomePosition = temp;
            temp = GetDoubleFromFile("PrimHomeSpeed");
            if (temp >= 0.001 && temp < 5)
                PrimHomeSpeed = temp;
            temp = GetDoubleFromFile("SecHomeSpeed");
            if (temp >= 0.001 && temp < 5)
                SecHomeSpeed = temp;
            temp = GetDoubleFromFile("PrimHomeFastSpeed");
            if (temp >= 0.001 && temp < 35)
                PrimHomeFastSpeed = temp;
            temp = GetDoubleFromFile("SecHomeFastSpeed");
            if (temp >= 0.001 && temp < 35)
                SecHomeFastSpeed = temp;
            // Read as an int from 0 to 29999 and widened into the long field.
            itemp = GetIntFromFile("TimeToAuto");
            if (itemp >= 0 && itemp < 30000)
                TimeToAuto = itemp;
            itemp = GetIntFromFile("InitWindowTimeout");
            if (itemp >= 0 && itemp < 3000)
                InitWindowTimeout = itemp;
            itemp = GetIntFromFile("PlateSolve2Regions");
            if (itemp >= 20 && itemp < 9999)
                PlateSolve2Regions = itemp;
            temp = GetDoubleFromFile("TrackErrorLimit");
            if (temp >= 2 && temp < 180)
                TrackErrorLimit = temp;
            temp = GetDoubleFromFile("GoToSyncRA");
            // In radians, matching the range noted on the field.
            if (temp >= 0 && temp < 2 * Math.PI)
                GoToSyncRA = temp;
            temp = GetDoubleFromFile("GoToSyncDec");
            if (temp >= -0.5 * Math.PI && temp < 0.5 * Math.PI)
                GoToSyncDec = temp;
            temp = GetDoubleFromFile("SlewB4Az");
            if (temp >= 0 && temp < 5.0)
                SlewB4Az = temp;
            temp = GetDoubleFromFile("SlewB4Al");
            if (temp >= 0 && temp < 5.0)
                SlewB4Al = temp;
            temp = GetDoubleFromFile("ServoCountupAz");
            // 60 * 1024 - 1 = 61439 and 63 * 1024 = 64512, so 61439 to 64511 are accepted.
            if (temp >= 60 * 1024 - 1 && temp < 63 * 1024)
                ServoCountupAz = temp;
            temp = GetDoubleFromFile("ServoCountupAl");
            if (temp >= 60 * 1024 - 1 && temp < 63 * 1024)
                ServoCountupAl = temp;
            temp = GetDoubleFromFile("SmartSlewSettleDist");
            // Accepted from 0.1 to 10, so the 0.0 that CreateDefault writes is rejected.
            if (temp >= 0.1 && temp <= 10)
                SmartSlewSettleDist = temp;

            // Addresses are stored as read, with no check; a missing key gives "".
            CameraWebAddress = GetStringFromFile("CameraWebAddress");
            CameraIPAddress = GetStringFromFile("CameraIPAddress");
            itemp = GetIntFromFile("CameraPortNum");
            // The four network port numbers are each accepted from 1 to 65000.
            if (itemp >= 1 && itemp <= 65000)
                CameraPortNum = itemp;
            itemp = GetIntFromFile("IndiPortNum");
            if (itemp >= 1 && itemp <= 65000)
                IndiPortNum = itemp;
            itemp = GetIntFromFile("LX200PortNum");
            if (itemp >= 1 && itemp <= 65000)
                LX200PortNum = itemp;
            itemp = GetIntFromFile("SiPiPortNum");
            if (itemp >= 1 && itemp <= 65000)
                SiPiPortNum = itemp;
            itemp = GetIntFromFile("CamTimeout");
            if (itemp >= 2 && itemp < 60)
                CamTimeout = itemp;


            URLToComets = GetStringFromFile("URLToComets");
            // Text shorter than two characters, including the "" from a missing key, falls back to
            // the built-in default. URLToAsteroids below follows the same rule.
            if (URLToComets.Length < 2)
                URLToComets = "https://www.minorplanetcenter.net/iau/Ephemerides/Comets/Soft00Cmt.txt";
            URLToAsteroids = GetStringFromFile("URLToAsteroids");
            if (URLToAsteroids.Length < 2)
                URLToAsteroids = "ftp://ftp.lowell.edu/pub/elgb/astorb.dat";

            itemp = GetIntFromFile("EncoderPositionMotorOnExitAz");
            // -1 marks a missing key and is skipped. Any other integer is taken.
            if (itemp != -1)
                EncoderPositionMotorOnExitAz = itemp;
            itemp = GetIntFromFile("EncoderPositionMotorOnExitAl");
            if (itemp != -1)
                EncoderPositionMotorOnExitAl = itemp;
            itemp = GetIntFromFile("EncoderPositionScopeOnExitAz");
            if (itemp != -1)
                EncoderPositionScopeOnExitAz = itemp;
            itemp = GetIntFromFile("EncoderPositionScopeOnExitAl");
            if (itemp != -1)
                EncoderPositionScopeOnExitAl = itemp;
            // Stored as read; a missing key gives "".
            SolveFieldCommand = GetStringFromFile("SolveFieldCommand");
            itemp = GetIntFromFile("LimitAnglePrimaryCCW");
            // Values from -9 to 9, including 0 and the -1 from a missing key, mean no limit. CCW
            // then gets -2114483647; CW gets Int32.MaxValue, which the clamp below lowers to
            // 2114483647.
            if (itemp > -10 && itemp < 10)
                LimitAnglePrimaryCCW = -2114483647;
            else
                LimitAnglePrimaryCCW = itemp;
            itemp = GetIntFromFile("LimitAnglePrimaryCW");
            if (itemp > -10 && itemp < 10)
                LimitAnglePrimaryCW = System.Int32.MaxValue;
            else
                LimitAnglePrimaryCW = itemp;
            // Clamps both limits to plus or minus 2114483647. For example, a CW value of
            // 2147483647 becomes 2114483647.
            if (LimitAnglePrimaryCCW < -2114483647)
                LimitAnglePrimaryCCW = -2114483647;
            if (LimitAnglePrimaryCW > 2114483647)
                LimitAnglePrimaryCW = 2114483647;

            temp = GetDoubleFromFile("CalPointsPoleDistance");
            if (temp >= 1.5 && temp <= 20.0)
                CalPointsPoleDistance = temp;
            SGPCameraName = GetStringFromFile("SGPCameraName");
            // A name shorter than two characters, including "" from a missing key, becomes
            // "Simulator".
            if (SGPCameraName.Length < 2)
                SGPCameraName = "Simulator";
            temp = GetDoubleFromFile("CameraDownloadTime");
            if (temp >= 0 && temp < 200)
                CameraDownloadTime = temp;
            // Stored as read; a missing key gives "".
            FocuserTCP_IP = GetStringFromFile("FocuserTCP_IP");
            itemp = GetIntFromFile("FocuserTCP_Port");
            if (itemp >= 0 && itemp <= 65000)
                FocuserTCP_Port = itemp;
            temp = GetDoubleFromFile("TrackingAfterSlewTimePri");
            if (temp >= 0 && temp <= 25)
                TrackingAfterSlewTimePri = temp;
            temp = GetDoubleFromFile("TrackingAfterSlewTimeSec");
            if (temp >= 0 && temp <= 25)
                TrackingAfterSlewTimeSec = temp;
            temp = GetDoubleFromFile("SlewThresholdPri");
            if (temp >= 0 && temp < 5)
                SlewThresholdPri = temp;
            temp = GetDoubleFromFile("SlewThresholdSec");
            if (temp >= 0 && temp < 5)
                SlewThresholdSec = temp;
            // Accepted from 0.1 up to below 2000.
            temp = GetDoubleFromFile("SlewEndTrackOrMovePri");
            if (temp >= .1 && temp < 2000)
                SlewEndTrackOrMovePri = temp;
            temp = GetDoubleFromFile("SlewEndTrackOrMoveSec");
            if (temp >= .1 && temp < 2000)
                SlewEndTrackOrMoveSec = temp;
            temp = GetDoubleFromFile("AltOppositeHysteresis");
            if (temp >= .0 && temp < 5)
                AltOppositeHysteresis = temp;

            // The three lengths accept 0.1 up to below 2000. AngleOffset accepts -90 up to below
            // 90. LengthHorizon and LengthZenith accept 0.1 up to below 90.
            temp = GetDoubleFromFile("LengthA");
            if (temp >= 0.1 && temp < 2000)
                LengthA = temp;
            temp = GetDoubleFromFile("LengthB");
            if (temp >= 0.1 && temp < 2000)
                LengthB = temp;
            temp = GetDoubleFromFile("LengthC");
            if (temp >= 0.1 && temp < 2000)
                LengthC = temp;
            temp = GetDoubleFromFile("AngleOffset");
            if (temp >= -90 && temp < 90)
                AngleOffset = temp;
            temp = GetDoubleFromFile("LengthHorizon");
            if (temp >= 0.1 && temp < 90)
                LengthHorizon = temp;
            temp = GetDoubleFromFile("LengthZenith");
            if (temp >= 0.1 && temp < 90)
                LengthZenith = temp;
            itemp = GetIntFromFile("DoNonLinearAltitude");
            // Only 0 and 1 are accepted.
            if (itemp == 0 || itemp == 1)
                DoNonLinearAltitude = itemp;
            itemp = GetIntFromFile("AccelerationRawPri");
            if (itemp >= 10 && itemp < 50000000)
                AccelerationRawPri = itemp;
            itemp = GetIntFromFile("AccelerationRawSec");
            if (itemp >= 10 && itemp < 50000000)
                AccelerationRawSec = itemp;
            itemp = GetIntFromFile("ReallyDisableKeyPad");
            // Only 1 means true. Any other value, including the -1 from a missing key, means
            // false.
            if (itemp == 1)
                ReallyDisableKeyPad = true;
            else ReallyDisableKeyPad = false;

            // With the 64 bit of Option3Bits set, each flag is true when the scope ticks exceed
            // 262000 and are not 0x4000000 (67108864). For example, 8192 gives false, 1048576
            // gives true and 67108864 gives false.
            if ((Option3Bits & 64) > 0)
            {
                Using_SSI_MultiturnScopeEncoderPri = (AzScpTicksPerRev > 262000 && AzScpTicksPerRev != 0x4000000);
                UsingAbsoluteMultiturnScopeEncoderSec = (AlScpTicksPerRev > 262000 && AlScpTicksPerRev != 0x4000000);
            }
            // Reached only when nothing threw, so this method never returns false.
            return true;


        }

        /// <summary>
        /// Opens TFileName and scans from the top on every call, stopping at the first line that
        /// begins with the key (case-sensitive). It returns -1 when no line matches. A longer key
        /// sharing the prefix, such as ScriptOnSlewEndMaxSeconds for ScriptOnSlewEnd, is matched
        /// only if it appears first in the file.
        /// </summary>
        double GetDoubleFromFile(string DoubleName)
        {

            StreamReader sr = File.OpenText(TFileName);
            string input;
            while ((input = sr.ReadLine()) != null)
            {
                if (String.Compare(input, 0, DoubleName, 0, DoubleName.Length, false) == 0)
                {
                    sr.Close();
                    // Skips one character after the key without checking it, so the key must be
                    // followed directly by '='. A line that holds only the key makes Substring
                    // throw ArgumentOutOfRangeException.
                    return MyUtils.MyUtil.MyConvertToDouble(input.Substring(DoubleName.Length + 1));        // skip =
                }
            }
            sr.Close();
            return -1;
        }
        /// <summary>
        /// Uses the same prefix lookup as GetDoubleFromFile and returns -1 for a missing key, so a
        /// stored -1 cannot be told apart from a missing entry. The text is cut at the first '.' or
        /// ',' past position 0 and then parsed.
        /// </summary>
        int GetIntFromFile(string IntName)
        {

            StreamReader sr = File.OpenText(TFileName);
            string input;
            while ((input = sr.ReadLine()) != null)
            {
                if (String.Compare(input, 0, IntName, 0, IntName.Length, false) == 0)
                {
                    sr.Close();
                    string Num = input.Substring(IntName.Length + 1);     // skip =
                    int col = Num.IndexOf(".");
                    int col2 = Num.IndexOf(",");
                    // For example, "2048.0" becomes "2048" and "3,5" becomes "3". A value that
                    // still is not a whole number, such as "" or ".5", makes Convert.ToInt32 throw
                    // FormatException.
                    if (col > 0)
                        Num = Num.Substring(0, col);
                    if (col2 > 0)
                        Num = Num.Substring(0, col2);
                    return Convert.ToInt32(Num);
                }
            }
            sr.Close();
            return -1;
        }

        /// <summary>
        /// Uses the same prefix lookup and returns the rest of the line after the '='. It returns
        /// "" when the key is missing.
        /// </summary>
        string GetStringFromFile(string StringName)
        {

            StreamReader sr = File.OpenText(TFileName);
            string input;
            while ((input = sr.ReadLine()) != null)
            {
                if (String.Compare(input, 0, StringName, 0, StringName.Length, false) == 0)
                {
                    sr.Close();
                    return input.Substring(StringName.Length + 1);
                }
            }
            sr.Close();
            return "";
        }
        /// <summary>
        /// Returns the altitude floor in radians. With bit 0x20000000 of Option2Bits set, it asks
        /// the horizon file for this azimuth; a result above pi/2 is requested once more and
        /// replaced with 0 if still above. Otherwise AltitudeLowLimit is converted, so 10 degrees
        /// gives about 0.1745.
        /// </summary>
        internal double CurrentAlLimit(double Az)
        {

            if ((Option2Bits & 0x20000000) != 0)
            {
                double alLimit = HorFile.GetCurrentAlLimit(Az);
                if (alLimit > Math.PI / 2)  //  -90 or LOL to bigger than 90
                    alLimit = HorFile.GetCurrentAlLimit(Az);
                if (alLimit > Math.PI / 2)  //  -90 or LOL to bigger than 90
                    alLimit = 0; // default alt limit of zero
                return (alLimit);

            }
            else
                return (AltitudeLowLimit * (Math.PI / 180.0));

        }
        /// <summary>
        /// ByPassAltLimit makes this report false before any check.
        /// </summary>
        internal bool IsBelow(double Al, double Az)              // Radians, a little low for very low positive Al and 0 down Az even when just on the line
        {
            if (ByPassAltLimit)
                return false;

            // 0.2 degrees is about 0.00349 radians. With a limit of 0, an Al of -0.1 degrees
            // becomes 0.1 and is not below, while -0.3 degrees becomes -0.1 and is below.
            Al += 0.200 * Math.PI / 180.0;        // +0.2 so on < 0: does not trigger below

            // The horizon limit is looked up once, with no second request as in CurrentAlLimit,
            // and an out-of-range result falls back to 0.
            double alLimit = HorFile.GetCurrentAlLimit(Az);
            if (alLimit > Math.PI / 2)  //  -90 or LOL to bigger than 90
                alLimit = 0; // default alt limit of zero

            if ((Option2Bits & 0x20000000) != 0)
                return Al < alLimit;
            else
                return Al < AltitudeLowLimit * (Math.PI / 180.0);
        }
        /// <summary>
        /// Uses the same 0.2-degree shift and the same limit as IsBelow, so it returns the opposite
        /// of IsBelow unless ByPassAltLimit is set. In that case both can return false. For
        /// example, with a limit of 0, an Al of exactly 0 becomes 0.2 degrees and counts as above.
        /// </summary>
        internal bool IsAbove(double Al, double Az)                  // a little high for Al just on the line and negative
        {
            Al += 0.200 * Math.PI / 180.0;        // +0.2 so on >= 0: triggers above

            double alLimit = HorFile.GetCurrentAlLimit(Az);
            if (alLimit > Math.PI / 2)  //  -90 or LOL to bigger than 90
                alLimit = 0; // default alt limit of zero


            if ((Option2Bits & 0x20000000) != 0)
                return (Al >= alLimit);
            else
                return Al >= AltitudeLowLimit * (Math.PI / 180.0);
        }
    }
}
