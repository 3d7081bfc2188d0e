using System.IO;

namespace MyUtils
{
    partial class CNST
    {
        #region Other names of the math constants
        internal const double TWO_PI = PT2;
        internal const double TWOPI = PT2;
        internal const double twoPi = PT2;
        internal const double TwoPi = PT2;
        internal const double RAD_360 = PT2;
        internal const double HA_360_DEGREES = PT2;
        internal const double RIGHT_ANGLE = PD2;
        internal const double HA_90_DEGREES = PD2;
        internal const double DEG_RAD = D2R;
        internal const double DEG_to_RAD = D2R;
        internal const double DegToRad = D2R;
        internal const double RADSINDEG = D2R;
        internal const double DTOR = D2R;
        internal const double DEGSINRAD = R2D;
        internal const double RTOD = R2D;
        internal const double HRSINRAD = R2H;
        internal const double RTOH = R2H;
        internal const double RADSINHRS = H2R;
        internal const double hrs2rads = H2R;
        internal const double arcs2rads = AS2R;
        /// <summary>
        /// One arcsecond in radians.
        /// </summary>
        internal const double ARC_SECOND = AS2R;
        internal const double SIDDAYINSECS = SecondsPerSiderealDay;
        #endregion

        internal const double HoursPerDay = 24.0;
        internal const double MinutesPerDay = 1440.0;
        internal const double SecondsPerDay = 86400.0;
        internal const int MinutesPerHour = 60;
        internal const int SecondsPerMinute = 60;
        internal const double OneSecondInJD = 1.0 / SecondsPerDay;
        internal const int MS3000 = 3000;
        internal const int MS5000 = 5000;
        /// <summary>
        /// Horizon-file limits above this many radians (about 86 degrees) are taken as no limit.
        /// </summary>
        internal const float ONEPOINTFIVEF = 1.5f;
        /// <summary>
        /// An axis within 30 arcseconds of its home angle counts as home, the same tolerance as
        /// arriving at park (TelControl.AtParkThreshold).
        /// </summary>
        internal const double RADHOMETOLERANCE = 30.0 * AS2R;

        internal static string backslash = Path.DirectorySeparatorChar.ToString();
        /// <summary>
        /// Board variant whose current readings are scaled by 5.
        /// </summary>
        internal static bool PineMt = false;

        #region Flag bits by the word they are tested in
        // OptionBits
        internal const int DEBUG_OUTPUT = DebugMode;
        internal const int NOMP3S = 0x8000;
        internal const int USEBLIND = 0x400;
        /// <summary>
        /// With the flip at the end of tracking enabled, the near-flip warning announces the flip
        /// itself rather than the meridian limit.
        /// </summary>
        internal const int NO1MINUTEWARNINGS = AutoGEMTrackFlip;
        // Option2Bits
        internal const int DONT_USE_POINTXP_DLL = UseActiveXPXP;
        /// <summary>
        /// Per axis, the motor count is taken from the absolute scope encoder at start-up; these
        /// are the axes whose position comes straight from the scope encoder.
        /// </summary>
        internal const int TOABSOLUTEENCODERONINIT_AZ = CascadeModeAz;
        internal const int TOABSOLUTEENCODERONINIT_AL = CascadeModeAl;
        // Option3Bits
        internal const int ABSOLUTEINIT = UsingAbsoluteEncoders;
        internal const int AUTOLOADPXP = AutoLoadPXPFile;
        internal const int AUTOLOADSKYVIEWONSTARTUP = AutoOpenSkyView;
        internal const int ERRORSCRIPTVALID = RunScriptOnError;
        internal const int REVERSEDIRECTIONS = DontReverseCrossing;
        // controller status: X (secondary) axis bits and hand pad key bits
        internal const int XBITS_GUIDEMODE = 0x80;
        internal const int P_I_P_MODE_BIT = 0x10;
        #endregion

        /// <summary>
        /// Hand pad mode of the controller, kept in TelControl.CntrlrMode.
        /// </summary>
        internal const int SLEWMODE = 0;
        internal const int PANMODE = 1;
        internal const int GUIDEMODE = 2;

        internal enum CntrlrModes
        {
            DEC_AXIS_PAN = PANMODE,
            DEC_AXIS_GUIDE = GUIDEMODE
        }

        /// <summary>
        /// The values of Config.AlignmentMode.
        /// </summary>
        internal enum AlignmentMode
        {
            GermanPolar = CNST.GEM
        }

        internal enum DriveRates
        {
            driveSidereal = CNST.driveSidereal,
            driveLunar = CNST.driveLunar,
            driveSolar = CNST.driveSolar,
            driveKing = CNST.driveKing
        }

        /// <summary>
        /// Result code of a PlateSolve3 solve, kept in the last slot of the returned values. 1.1
        /// also stands for a match that may be a false solve.
        /// </summary>
        internal enum PS3Results
        {
            UNKNOWN_SOLVE_ERR = 0,
            PERFECT_MATCH = 1,
            CANT_MATCH = -1,
            STOPPED = -2,
            COULD_NOT_FIND_IMAGE = -3,
            CATALOG_NOT_FOUND = -4
        }
    }
}
