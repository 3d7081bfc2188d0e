/*
 * Holds the program's shared constants and settings: marker values for bad numbers, angle and time
 * conversion factors, command codes, bit masks for several flag words, mount geometry codes, and
 * the folder paths for data, logs, help and sound files. The path fields start as Windows-style
 * paths under the common application data folder. ArrangePathNamesForLinux rewrites them with
 * forward slashes, so file names built before it runs keep the backslash form. Most values are
 * const; the static fields can be reassigned at run time.
 */
using System;
using System.Windows.Forms;


namespace MyUtils
{
    partial class CNST
    {
        /// <summary>
        /// Marker values for a missing or invalid number; BadInt is int.MinValue, -2147483648.
        /// </summary>
        internal const double BadDouble = -999999.99;
        internal const int BadInt = -2147483648;
        internal static Boolean ATLAS = false;
        internal static Boolean NorraRo = false;
        internal const bool DoingDevelopment = true;
        internal const Single DefaultTargetPosition = -0.0001f;
        internal const int TrajectoryLen = 256;
        /// <summary>
        /// A .NET tick is 100 ns, so 10,000,000 ticks make one second; dividing a tick difference
        /// by this gives seconds.
        /// </summary>
        internal static long Ticks2Secs = 10000000;
        internal const int Inches = 0;
        internal const int Millimeters = 1;
        internal const int Microns = 2;
        internal static int ScpMilSecAvgBufSiz = 12;
        internal const double SideRate = .00038942519;
        internal static string ColorFileName = "CymeRaColors.clr";

        /// <summary>
        /// Version is built from ver once, when the class is initialized, so assigning ver later
        /// does not change Version.
        /// </summary>
        internal static string ver = ".96R2D2";
        internal static string Version = ver + "Lin";

        internal const int GurleyIntBuffLen = 100;
        internal const int GurleyIntLen500 = 100;
        internal const int GurleyIntLen320 = 64;
        internal const int MaxPECTables = 64;
        internal const int PECTableLength = 256;

        internal static int PopUpLocationGP_X = 666;
        internal static int PopUpLocationGP_Y = 666;
        internal static int PopUpLocationSrch_X = 333;
        internal static int PopUpLocationSrch_Y = 333;

        /// <summary>
        /// About 236 s shorter than the 86,400 s solar day.
        /// </summary>
        internal const double SecondsPerSiderealDay = 86164.0905;

        /// <summary>
        /// Static field initializers run in textual order, so DataPath is set before TLEFolder and
        /// PECFilesFolder below are built from it. Moving those two above DataPath would build them
        /// from a null DataPath, leaving only the bare folder suffix.
        /// </summary>
        internal static string DataPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CymeRa\CalreBex\";
        internal static string CymeRaDataPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CymeRa\";
        internal const string ReadMeFilename = "CymeRaReadme094b.txt";
        internal static string DataBasePath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CymeRa\CalreBex\Database\";
        internal static string HelpFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CymeRa\CalreBex\HelpFiles\";
        internal static string FocusImageFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CymeRa\CalreBex\FocusImages\";
        internal static string SoundFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CymeRa\CalreBex\Sounds\";
        internal static string DataPathLogActions = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CymeRa\CalreBex\LogActionFiles\";
        internal static string DataPathSatTrackLogs = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\CymeRa\CalreBex\SatTrackLogs\";
        internal static string TLEFolder = DataPath + @"SatTLEs\";
        internal static string PECFilesFolder = DataPath + @"PECFiles\";
        internal static string ProgramPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86) + @"\CymeRa\CalreBex\";

        /// <summary>
        /// Replaces every Windows-style path with the same folders written with forward slashes.
        /// DataPath is reassigned first, so the PECFiles and SatTLEs folders built from it at the
        /// end pick up the new form. Strings already read from these fields before the call keep
        /// the old form.
        /// </summary>
        internal static void ArrangePathNamesForLinux()
        {
            CNST.DataPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"/CymeRa/CalreBex/";
            CNST.CymeRaDataPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"/CymeRa/";
            CNST.DataBasePath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"/CymeRa/CalreBex/Database/";
            CNST.HelpFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"/CymeRa/CalreBex/HelpFiles/";
            CNST.FocusImageFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"/CymeRa/CalreBex/FocusImages/";
            CNST.SoundFilePath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"/CymeRa/CalreBex/Sounds/";
            CNST.DataPathLogActions = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"/CymeRa/CalreBex/LogActionFiles/";
            CNST.DataPathSatTrackLogs = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"/CymeRa/CalreBex/SatTrackLogs/";
            CNST.PECFilesFolder = DataPath + "PECFiles/";
            CNST.TLEFolder = DataPath + "SatTLEs/";
            CNST.ProgramPath = "";
        }

        internal const int MAXSCRIPTLINES = 2048;
        internal const int DefLoopTime = 250;
        /// <summary>
        /// 0.0261799 rad is 1.5 degrees (1.5 × 0.0174533); MaxOffsetDiff and MAXALTOFFSET,
        /// 0.0872665 rad, are 5 degrees.
        /// </summary>
        internal const double MaxZ3Warp = 0.026179938779909998;
        internal const double MaxOffsetDiff = 0.0872664625997;
        internal const double ERRORRET = -1e-9;
        internal const double MAXALTOFFSET = 0.0872664625997;
        internal const int MAXRETRIES = 50;
        internal const double ErrorGain = 2.0d;
        internal const double ErrorLimit = 3d;

        #region Math Constants

        /// <summary>
        /// All of these are multipliers. R2D is 180/π and D2R is its inverse, so 1 rad × R2D =
        /// 57.2958. R2M is 180·60/π (3437.75 arcminutes per radian) and M2R is its inverse. R2S is
        /// 180·3600/π (206264.8 arcseconds per radian) and S2R is its inverse, with the same value
        /// as AS2R.
        /// </summary>
        internal const double R2D = 57.29577951308;
        internal const double D2R = 0.01745329251994;
        internal const double R2M = 3437.7467707849;
        internal const double M2R = 0.00029088820866572;
        internal const double S2R = 4.848136811095E-06;
        internal const double R2S = 206264.80624711167;
        /// <summary>
        /// PD2 is π/2 and PT2 is 2π; pi and PI are the same π rounded to 11 decimals, coarser than
        /// Math.PI.
        /// </summary>
        internal const double PD2 = 1.570796326795;
        internal const double B4SetPoint = 0.001;
        internal const double STWTime = 400;
        /// <summary>
        /// mS2R is 2π/86,400,000 radians per millisecond of a solar day. SOT2R is the per-second
        /// value, 2π/86,400, and SSOT2R is close to 2π divided by SecondsPerSiderealDay.
        /// </summary>
        internal const double mS2R = 7.27220521664304E-08;
        /// <summary>
        /// h2r holds 12/π, the same value as R2H below, not its inverse.
        /// </summary>
        internal const double h2r = 3.819718634205;
        internal const double PT2 = 6.28318530718;
        internal const double pi = 3.14159265359;

        internal const double PI = 3.14159265359;
        /// <summary>
        /// 12/π and π/12: 6 hours × H2R = π/2 rad, and π/2 × R2H = 6 hours.
        /// </summary>
        internal const double R2H = 3.8197186342054;
        internal const double H2R = 0.26179938779916;
        /// <summary>
        /// 0.000872665 rad is 0.05 degrees.
        /// </summary>
        internal const double EncLimit = 0.000872664625997;
        internal const double SOT2R = 7.27220521664304E-05;
        internal const double SSOT2R = 7.292124E-05;

        internal const double AS2R = 4.84813681109536E-06;
        #endregion // Math Constants

        internal const int MaxInits = 205; //calstuff
        internal const int MaxCalpointsArraySize = 405; //calstuff

        /// <summary>
        /// Distinct codes 1 to 12; a new code needs a number not already used here.
        /// </summary>
        internal const int SlewPlus = 1;
        internal const int SlewMinus = 2;
        internal const int PanPlus = 3;
        internal const int PanMinus = 4;
        internal const int GuidePlus = 5;
        internal const int GuideMinus = 6;
        internal const int FocusTo = 7;
        internal const int StopFocuser = 8;
        internal const int SetLocation = 9;
        internal const int SetInLimit = 10;
        internal const int SetOutLimit = 11;
        internal const int SetReverse = 12;

        internal const double FarFarAway = 1.5e9;

        internal const int MaxPorts = 99;
        internal const int PriorityHigh = 1;
        internal const int PriorityAboveNormal = 2;
        /// <summary>
        /// Single-bit masks, combined with | and tested with &amp;, and grouped under comments that
        /// name a flag word. The same bit value appears in several groups: 0x1 is used by
        /// IgnoreEncoders and by UseNebulosity3Camera, and 0x2000 by DontReverseGuide, DebugMode
        /// and AutoOpenSkyView. A mask therefore only has meaning against its own flag word.
        /// </summary>
        internal const int LogASCOM = 0x4;
        internal const int LogComm = 0x8;

        // debugflag4s
        internal const int UseNoCamera = 0x10;
        internal const int UseMaximCamera = 0x20;
        internal const int UseAstroArtCamera = 0x40;
        internal const int UseNebulosityCamera = 0x80;
        internal const int UseImageFileAppearance = 0x100;

        // debugflag8s
        internal const int GurleyRA320 = 0x200;
        internal const int GurleyRA500 = 0x400;
        internal const int GurleyDec320 = 0x800;
        internal const int GurleyDec500 = 0x1000;
        internal const int DontReverseGuide = 0x2000;
        internal const int LogGurleyInt = 0x4000;
        internal const int GurleyIntInv = 0x8000;
        internal const int PulseGuideInstTotal = 0x10000;

        internal const int IsPulseGuidingFalse = 0x20000;
        internal const int PrimAxisCWOnTrue = 0x40000;
        internal const int SecAxisUpOnTrue = 0x80000;
        internal const int EnableAscomHoming = 0x100000;

        internal const int DontReverseGuideRA = 0x200000;
        internal const int CascadeModeAl = 0x400000;
        internal const int CascadeModeAz = 0x800000;
        internal const int LogAscomGets = 0x1000000;

        internal const int Use2ndNasmythFocuser = 0x2000000;
        internal const int Use2ndNasmythRotator = 0x4000000;
        internal const int BrushlessController = 0x8000000;
        internal const int SlewDecFromSameDirection = 0x10000000;

        internal const int UseCymeRaHRZ = 0x20000000;
        /// <summary>
        /// 0x40000000 is the highest bit a positive int constant can hold; 0x80000000 exceeds
        /// int.MaxValue and would not compile as an int const.
        /// </summary>
        internal const int UseActiveXPXP = 0x40000000;

        internal const int IgnoreEncoders = 0x1;
        internal const int PreciseMode = 0x2;
        internal const int PoliteMode = 0x4;

        internal const int DebugMode = 0x2000;

        internal const int IgnoreEncodersAl = 0x20000;
        internal const int PreciseModeAl = 0x40000;
        internal const int PoliteModeAl = 0x80000;

        internal const int UseIIFocusers = 0x4000;

        // joystick
        internal const int JoystickEnable = 0x40000000;

        // debugflag2s
        internal const int UseNebulosity3Camera = 0x1;

        internal const int MotorsToManualOnPark = 0x2;

        internal const int UseAutoPECSensorAz = 0x4;
        internal const int UseAutoPECSensorAl = 0x8;
        internal const int CallScriptOnSlewEnd = 0x10;
        internal const int AutoLoadPXPFile = 0x20;
        internal const int UsingAbsoluteEncoders = 0x40;
        internal const int UsePlateSolve3 = 0x80;
        internal const int UseAscomFocuser = 0x100;
        internal const int UseAscomRotator = 0x200;
        internal const int SlewAboveHorizon = 0x400;
        internal const int LogControllerStuff = 0x800;
        internal const int DeActivateDecCosines = 0x1000;
        internal const int AutoOpenSkyView = 0x2000;
        internal const int SmartSlewSettling = 0x4000;
        internal const int RunScriptOnError = 0x8000;
        internal const int DisableFakingServos = 0x10000;
        internal const int LogActions = 0x20000;
        internal const int IgnoreSetPark = 0x40000;
        internal const int UseIPCamera = 0x80000;
        internal const int TrackOnlySidereal = 0x100000;
        internal const int LogTrackingInfo = 0x200000;
        internal const int APECWormAngleToPempro = 0x400000;
        internal const int UseDSSCamera = 0x800000;

        internal const int UseAtlasCamera = 0x1000000;
        internal const int UseAstrometry = 0x2000000;
        internal const int DrawGuideCamera180IfFlipped = 0x4000000;

        internal const int UseCameraSGP = 0x8000000;
        internal const int UseAscomDome = 0x10000000;

        internal const int DontReverseCrossing = 0x20000000;
        internal const int OpenLoopTrackingDuringSlewEndPri = 0x40000000;
        internal const int OpenLoopTrackingDuringSlewEndSec = 0x1;

        // pointxp flags
        internal const int AxisRatesToRADec = 0x10000;

        internal const int DragMode = 0x8;
        internal const int UseRotator = 0x10;
        internal const int UseFocuser = 0x20;
        internal const int MoveThruPole = 0x40;
        internal const int FreezeDec = 0x200;
        internal const int AutoGEMFlip = 0x80;
        internal const int AutoGEMTrackFlip = 0x800;
        internal const int AllRed = 0x1000;
        internal const int APPLYNUTATION = 0x100000;
        internal const int APPLYABERRATION = 0x200000;
        internal const int AzTickMan = 0x400000;
        internal const int AlTickMan = 0x800000;
        internal const int AzNoWrap = 0x1000000;
        internal const int UseAzPot = 0x2000000;
        internal const int UseAlPot = 0x4000000;
        internal const int InvertAzPot = 0x8000000;
        internal const int InvertAlPot = 0x10000000;
        internal const int GoToJ2000 = 0x08000000;

        /// <summary>
        /// Consecutive indexes from 0, usable directly as array subscripts.
        /// </summary>
        internal const int axisPrimary = 0;
        internal const int axisSecondary = 1;
        internal const int axisTertiary = 2;

        internal const int EastLookingWest = 0;
        internal const int WestLookingEast = 1;

        internal const int AltAz = 0;
        internal const int Equatorial = 1;
        internal const int GEM = 2;
        internal const int AltAlt = 3;

        /// <summary>
        /// 1 / 0.000512 s = 1953.125 loops per second, stored rounded down to 1953.12.
        /// </summary>
        internal const double ServoLoopFreq = 1953.12; // 512usecs per loop

        internal const int driveSidereal = 0;
        internal const int driveLunar = 1;
        internal const int driveSolar = 2;
        internal const int driveKing = 3;

        internal const double LunarRateAdder = 1.7869478091033305E-06;
        internal const double SolarRateAdder = 1.991830034696E-07;

        /// <summary>
        /// The west range runs from -80 to 90 and the east range from -90 to 80; each is 170 wide,
        /// and each mirrors the other about zero.
        /// </summary>
        internal const double MeridianLimitWestMax = 90.0;
        internal const double MeridianLimitEastMax = 80.0;

        internal const double MeridianLimitWestMin = -80.0;
        internal const double MeridianLimitEastMin = -90.0;

        internal const double MeridianLimitTrackPast = 25.0;
    }
}
