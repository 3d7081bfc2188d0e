using System;
using SatOrbit;
using Xunit;

public class SatOrbitTests
{
    // Two sets of the SGP4 verification set (SGP4-VER.TLE): 00005 near earth, 28129 (GPS) deep space.
    const string L1_00005 = "1 00005U 58002B   00179.78495062  .00000023  00000-0  28098-4 0  4753";
    const string L2_00005 = "2 00005  34.2682 348.7242 1859667 331.7664  19.3264 10.82419157413667";
    const string L1_28129 = "1 28129U 03058A   06175.57071136 -.00000104  00000-0  10000-3 0   459";
    const string L2_28129 = "2 28129  54.7298 324.8098 0048506 266.2640  93.1663  2.00562768 18443";

    // x, y, z: TEME position in km from Debian's python3-sgp4 2.15:
    //   s = sgp4.api.Satrec.twoline2rv(line1, line2); e, r, v = s.sgp4_tsince(minutes)
    // ra, dec (degrees) and range (km) seen from 40° N, 105° W, 1600 m, from astropy 5.2.1:
    //   t = Time(s.jdsatepoch, s.jdsatepochF + minutes / 1440, format='jd', scale='utc')
    //   d = r - EarthLocation.from_geodetic(-105*u.deg, 40*u.deg, 1600*u.m).get_itrs(t).transform_to(TEME(obstime=t))
    //   ra = atan2(d.y, d.x), dec = asin(d.z / |d|), range = |d|
    [Theory]
    [InlineData(5, 360, -7154.031, -3783.177, -3536.194, 236.558, -61.568, 8659.7)]
    [InlineData(28129, 720, 21858.238, -15101.517, 387.345, 332.328, -7.003, 30279.9)]
    public void PositionsMatchTheSgp4VerificationSet(int norad, double minutes, double x, double y, double z,
        double raDeg, double decDeg, double rangeKm)
    {
        tle_t tle = new tle_t();
        int rc = norad == 5 ? SatOrbits.TLEStrings.parse_elements(L1_00005, L2_00005, ref tle)
            : SatOrbits.TLEStrings.parse_elements(L1_28129, L2_28129, ref tle);
        Assert.Equal(0, rc);
        Assert.Equal(norad == 28129, tle.IsDeep);

        SatOrbits orbits = new SatOrbits();
        double ra = 0, dec = 0, dist = 0;
        double range = orbits.GetPosition(1, tle, 40.0, -105.0, 1600.0, tle.epoch + minutes / 1440.0, ref ra, ref dec, ref dist);

        double[] p = orbits.CurPos;
        double miss = Math.Sqrt((p[0] - x) * (p[0] - x) + (p[1] - y) * (p[1] - y) + (p[2] - z) * (p[2] - z));
        Assert.True(miss < 1.0, "position off by " + miss + " km");
        Assert.InRange(range - rangeKm, -1.0, 1.0);
        Assert.Equal(range, dist);
        Assert.InRange(Math.IEEERemainder(ra * 180.0 / Math.PI - raDeg, 360.0), -0.02, 0.02);
        Assert.InRange(dec * 180.0 / Math.PI - decDeg, -0.02, 0.02);
    }

    [Theory]
    [InlineData(L1_00005, L2_00005, 0)]
    [InlineData("1 00005U 58002B   00179.78495062  .00000023  00000-0  28098-4 0  4754", L2_00005, 1)]
    [InlineData(L1_00005, "2 00005  34.2682 348.7242 1859667 331.7664  19.3264 10.82419157413668", 2)]
    [InlineData("1 00005U 58002B   00179.78495062  .00000023  00000-0  28098-4 0  4754",
        "2 00005  34.2682 348.7242 1859667 331.7664  19.3264 10.82419157413668", 3)]
    [InlineData("1 00005U 58002B   00179.78495062  .00000023  00000-0", L2_00005, -1)]
    [InlineData(L1_00005, L2_28129, -2)]
    [InlineData(L1_00005, "2 00005  34.26x2 348.7242 1859667 331.7664  19.3264 10.82419157413667", -3)]
    public void ParseElementsReportsChecksumErrorsAndUnreadableLines(string line1, string line2, int expected)
    {
        tle_t tle = new tle_t();
        int rc = SatOrbits.TLEStrings.parse_elements(line1, line2, ref tle);
        Assert.Equal(expected, rc);
        if (expected < 0)
        {
            // Nothing is filled in: the windows treat an empty intl_desig as no satellite.
            Assert.True(string.IsNullOrEmpty(tle.intl_desig));
            return;
        }
        // A checksum error still fills the elements; the satellite window loads them anyway.
        Assert.Equal(5, tle.norad_number);
        Assert.Equal("58002B  ", tle.intl_desig);
        Assert.Equal(1.0 / 10.82419157, tle.DaysPerRev, 12);
        Assert.Equal(2451723.28495062, tle.epoch, 6);
    }
}
