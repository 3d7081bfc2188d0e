using System;

namespace SatOrbit
{
    /// <summary>
    /// One pass of one satellite in the satellite predictor's list: the element set it came from
    /// (name line and the two element lines), the rise, highest and set points (radians, local
    /// times), the catalogue magnitude and whether it is sunlit.
    /// </summary>
    internal class SatelliteData
    {
        internal tle_t TLE;
        internal string TLELine0 = "";
        internal string TLELine1 = "";
        internal string TLELine2 = "";
        internal string TextForListbox = "";
        internal double AltitudeStart;
        internal double AltitudeHighest;
        internal double AltitudeFinish;
        internal double AzimuthStart;
        internal double AzimuthHighest;
        internal double AzimuthFinish;
        internal DateTime TimeStart;
        internal DateTime TimeHighest;
        internal DateTime TimeFinish;
        internal double Magnitude;
        internal bool InSun;
        internal bool ChecksumOK;
    }
}
