/*
 * Declares shared types with no behaviour of their own: a planet enumeration, the ISTelescope
 * contract for a mount driver, a struct of satellite element values, and calibration, table,
 * pointing-model and vector structs. All the structs are value types, so assigning one copies its
 * fields. Array fields are references, so those copies still share one array. A default struct has
 * every number zero, every bool false and every string or array null, so arrays must be allocated
 * before indexing.
 */
using System;

namespace PlanetsNS
{
    /// <summary>
    /// Values follow declaration order from zero, so Sun is 0, Earth 3, Moon 10 and EarthTopo 11.
    /// Inserting or reordering a member shifts every value after it, including any value stored or
    /// cast as int.
    /// </summary>
    internal enum PlanetNames
    {
        Sun,
        Mercury,
        Venus,
        Earth,
        Mars,
        Jupiter,
        Saturn,
        Uranus,
        Neptune,
        Pluto,
        Moon,
        EarthTopo
    }
}

namespace STelescopeDef
{
    /// <summary>
    /// Most commands return int instead of throwing, and eMessage is a writable string alongside
    /// them. The meaning of each returned code is left to the implementing class.
    /// </summary>
    public interface ISTelescope
    {
        int OffsetSync(double RightAscension, double Declination);

        int LoadStarSync(double RightAscension, double Declination);

        double RotatorAngle { get; set; }

        string eMessage { get; set; }

        int Unpark();

        int SyncToTarget();

        int SyncToCoordinates(double RightAscension, double Declination);

        int DestinationSideOfPier(double RA, double DE);

        int SlewToTarget();

        int SlewToTargetAsync();

        int SlewToCoordinatesAsync(double RightAscension, double Declination);

        int SlewToCoordinates(double RightAscension, double Declination);

        int SetupDialog();

        int SetPark();

        void PulseGuide(int Direction, int Duration);

        int Park();

        int FindHome();

        string CommandString(string Command);

        bool CommandBool(string Command);

        void CommandBlind(string Command);

        int AbortSlew();

        void SlewToAltAz(double Az, double Al);

        void SlewToAltAzAsync(double Az, double Al);

        void SyncToAltAz(double Az, double Al);

        bool CanMoveAxis(int Axis);

        void MoveAxis(int Axis, double dps);

        bool Busy { get; set; }

        bool CanSlewAltAz { get; }

        bool CanSlewAltAzAsync { get; }

        bool CanSyncAltAz { get; }

        int TrackingRate { get; set; }

        bool CanSetGuideRates { get; }

        bool CanSetGuideMode { get; }

        bool CanSetPierSide { get; }

        int EquatorialSystem { get; }

        int InterfaceVersion { get; }

        DateTime UTCDate { get; set; }

        bool Tracking { get; set; }

        bool DoesRefraction { get; set; }

        int SideOfPier { get; set; }

        bool GuideMode { get; set; }

        bool CanPulseGuide { get; }

        bool CanSetDeclinationRate { get; }

        bool CanSetRightAscensionRate { get; }

        bool IsPulseGuiding { get; }

        bool AtPark { get; }

        bool AtHome { get; }

        double GuideRateRightAscension { get; set; }

        double GuideRateDeclination { get; set; }

        double TargetRightAscension { get; set; }

        double TargetDeclination { get; set; }

        short SlewSettleTime { get; set; }

        bool Slewing { get; }

        double SiteLongitude { get; set; }

        double SiteLatitude { get; set; }

        double SiteElevation { get; set; }

        double SiderealTime { get; set; }

        double RightAscensionRate { get; set; }

        double RightAscension { get; }

        double PriMotorEncoder(bool Raw);

        double SecMotorEncoder(bool Raw);

        double PriScopeEncoder(bool Raw);

        double SecScopeEncoder(bool Raw);

        double ParallacticAngle();

        double ParallacticRate();

        double CameraSolvedAngle();

        /// <summary>
        /// Start values use the units the parameter names state: hours for right ascension, degrees
        /// for declination and minutes for field size. The result is an array of doubles whose
        /// length this contract does not fix.
        /// </summary>
        double[] DoPlateSolve(string FileName, double StartRightAscensionHrs, double StartDeclinationDegs,
            double StartFOVXMins, double StartFOVYMins, int SecondsUp, int Priority, bool UpdateWCS);

        double SatelliteRightAscension();

        double SatelliteDeclination();

        double SatelliteAltitude();

        double SatelliteAzimuth();

        /// <summary>
        /// Takes an object name plus the two text lines of a two-line element set as separate
        /// strings.
        /// </summary>
        int SatelliteLoadTLE(string Name, string TLEOne, string TLETwo);

        int SatelliteStartTrack();

        int SatelliteStopTrack();

        int SatelliteOpenWindow();

        int SatelliteSetTrackingGain(int Gain);

        int SatelliteIsTracking();

        double SatelliteTrackingError();

        string SatelliteInformation(double JulDay);

        string Name { get; }

        double FocalLength { get; }

        string Description { get; }

        string DriverInfo { get; }

        string DriverVersion { get; }

        double DeclinationRate { get; set; }

        double Declination { get; }

        bool Connected { get; set; }

        bool CanUnpark { get; }

        bool SetPierSide { get; }

        bool CanSync { get; }

        bool CanSlewAsync { get; }

        bool CanSlew { get; }

        bool CanSetTracking { get; }

        bool CanSetPark { get; }

        bool CanPark { get; }

        bool CanFindHome { get; }

        double Azimuth { get; }

        double ApertureDiameter { get; }

        double ApertureArea { get; }

        double Altitude { get; }

        int AlignmentMode { get; }

        double[] AxisRates(int axis);

        double[] TrackingRates();
    }
}

namespace SatOrbit
{
    /// <summary>
    /// Holds one satellite's element set. The doubles carry orbital values, the ints carry
    /// catalogue and count numbers, and the chars hold single-letter codes. DistanceMeanFromEarth,
    /// DaysPerRev and IsDeep are extra values kept beside them, and nothing here fills or checks
    /// any field.
    /// </summary>
    internal struct tle_t
    {
        internal double epoch;

        internal double xndt2o;

        internal double xndd6o;

        internal double bstar;

        internal double xincl;

        internal double xnodeo;

        internal double eo;

        internal double omegao;

        internal double xmo;

        internal double xno;

        internal int norad_number;

        internal int bulletin_number;

        internal int revolution_number;

        internal char classification;

        internal char ephemeris_type;

        internal string intl_desig;

        internal double DistanceMeanFromEarth;

        internal double DaysPerRev;

        internal bool IsDeep;
    }
}

namespace TelControlns
{
    /// <summary>
    /// One calibration star record. In a default instance Used is false and Name, TimeStr and
    /// DateStr are null, so a freshly allocated array of these holds no usable stars.
    /// </summary>
    internal struct CalStarType
    {
        internal string Name;

        internal bool Used;

        internal double AltEnc;

        internal double AzEnc;

        internal double RA;

        internal double Dec;

        internal double LSTmark;

        internal double JDmark;

        internal string TimeStr;

        internal string DateStr;

        internal double DistErrRad;

        internal double RAErrRad;

        internal double DecErrRad;
    }

    /// <summary>
    /// InUse and PTable are independent, so a table can be flagged in use while PTable is still
    /// null. Copying the struct copies the flag but shares the array.
    /// </summary>
    internal struct PECTable
    {
        internal bool InUse;

        internal double[] PTable;
    }

    /// <summary>
    /// IsAltAz, IsGEM and IsAltAlt are three separate flags rather than one enum, so the struct
    /// itself does not keep them exclusive. UseError and MountErrors are arrays, so copies of a
    /// PointType share their entries. MaxErrorTerms is a separate int that nothing here ties to
    /// their length.
    /// </summary>
    internal struct PointType
    {
        internal bool EnableCone;

        internal bool EnableHub;

        internal bool EnableDecDroop;

        internal bool EnableRADroop;

        internal bool EnableDec1;

        internal bool EnableRA1;

        internal bool EnableDDCP;

        internal bool EnableDDSP;

        internal bool EnableAltSin2;

        internal bool EnableAltCos2;

        internal bool EnableAltSin3;

        internal bool EnableAltCos3;

        internal bool IsAltAz;

        internal bool IsGEM;

        internal bool IsAltAlt;

        internal double AzEnc0;

        internal double AltEnc0;

        internal double ErrorNorth;

        internal double ErrorWest;

        internal bool DST;

        internal double TimeZone;

        internal double Longitude;

        internal double Latitude;

        internal int MaxErrorTerms;

        internal bool[] UseError;

        internal double[] MountErrors;

        internal double Instability;

        internal int NumCalStars;

        internal double MaxErrorRad;

        internal double RMSErrorRad;

        internal double MaxErrorAllRad;

        internal double RMSErrorAllRad;

        internal double Pressure;

        internal double Temperature;

        internal bool PolarAlignActive;
    }

    /// <summary>
    /// A default Vect3 is the zero vector, and as a struct it is copied on every assignment or pass
    /// by value.
    /// </summary>
    internal struct Vect3
    {
        internal double X;

        internal double Y;

        internal double Z;
    }
}
