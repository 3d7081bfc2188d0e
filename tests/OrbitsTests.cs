using System;
using Orbits;
using Xunit;

// Ephem.DoOrbit called as the sky window calls it: site in radians, apparent (topocentric) on.
// Elements: NASA/JPL SBDB (as shipped in Debian's kstars-data), written in the file layouts.
// References: Debian python3-ephem 4.1.4 from the same elements, for a site at 45 N, 75 W, 100 m:
//   o = ephem.Observer(); o.lat, o.lon, o.elevation, o.pressure, o.epoch = '45', '-75', 100, 0, '2000'
//   o.date = DATE; b = ephem.readdb(DB); b.compute(o)
//   RA = b.a_ra + (b.ra - b.g_ra), Dec = b.a_dec + (b.dec - b.g_dec)  (astrometric J2000 from the site)
//   r = b.sun_distance, delta = b.earth_distance, mag = b.mag; rates: RA/Dec at DATE -/+ 30 min over 60.
public class OrbitsTests
{
    const double Deg = 0.01745329251994;

    static ELEMENTS Orbit(string line, double jd, bool isComet, ELEMENTS e = null)
    {
        e = e ?? new ELEMENTS();
        Ephem.DoOrbit(line, jd, 45 * Deg, -75 * Deg, 100, isComet, true, ref e);
        return e;
    }

    static void AssertNear(ELEMENTS e, double ra, double dec, double r, double delta, double mag, double raRate, double decRate)
    {
        double sep = Math.Acos(Math.Sin(dec) * Math.Sin(e.Declination) +
            Math.Cos(dec) * Math.Cos(e.Declination) * Math.Cos(ra - e.RightAsc)) / Deg * 60;
        Assert.True(sep < 0.25, "off by " + sep + " arcmin");     // light time alone moves Ceres 0.5', Leonard 0.8'
        Assert.Equal(r, e.DistanceSun, 1e-4);
        Assert.Equal(delta, e.DistanceEarth, 1e-4);
        Assert.Equal(mag, e.Magnitude, 0.05);
        Assert.Equal(raRate, e.RtAscRate, 2 * Math.Abs(raRate) / 100);      // radians per minute
        Assert.Equal(decRate, e.DecRate, 2 * Math.Abs(decRate) / 100 + 2e-8);
    }

    // (1) Ceres, JPL orbit 48, epoch 2022-08-09; astorb.dat record (266 columns + CR LF).
    // DB "Ceres,e,10.586795,80.266436,73.531625,2.76661904,0.214180551,0.07863576,334.327170,08/09/2022,2000,H3.33,0.12"
    const string Ceres = "     1 Ceres              JPL 48           3.33  0.12      939.4         0   0   0   0" +
        "   0   0     0    0 20220809 334.327170  73.531625  80.266436 10.586795 0.07863576   2.76661904 20220809";

    [Fact]
    public void AsteroidRecordGivesPlaceDistancesHGMagnitudeAndRates()
    {
        // DATE '2022/10/1 00:00:00'
        ELEMENTS e = Orbit(Ceres.PadRight(266) + "\r\n", 2459853.5, false);
        AssertNear(e, 2.705403809, 0.310087963, 2.557008, 3.275656, 8.77, 5.2610e-06, -1.4753e-06);
        Assert.Equal(2.766619 * (1 - 0.07863576), e.PerihelionDistance, 1e-5);
        Assert.Equal(10.586795 * Deg, e.Inclination, 1e-7);
    }

    // 67P, JPL K215/11 (elliptic, e 0.65); C/2021 A1 (Leonard), JPL 14 (hyperbolic, e 1.000087).
    // DB 67P "67P/Churyumov-Gerasimenko,e,3.8718,36.3352,22.1309,3.45607304,0.153401535,0.649714,0,11/2.0617/2021,2000,g13.1,4.0"
    // DB Leonard "C/2021 A1 (Leonard),h,01/3.2935/2022,132.6862,255.8833,225.0875,1.000087,0.615165,2000,11.7,4.0"
    [Theory]
    [InlineData("0067P         2021 11 02.0617  1.210614  0.649714   22.1309   36.3352    3.8718  20211018  13.1  4.0  " +
        "67P/Churyumov-Gerasimenko                                K215/11", 2459530.5,        // DATE '2021/11/12 00:00:00'
        2.084087274, 0.466154958, 1.217064, 0.418177, 12.06, 1.02227e-05, 3.4214e-07)]
    [InlineData("    CK21A010  2022 01 03.2935  0.615165  1.000087  225.0875  255.8833  132.6862  20210409  11.7  4.0  " +
        "C/2021 A1 (Leonard)                                      JPL 14", 2459560.5,         // DATE '2021/12/12 00:00:00'
        4.407164856, 0.026550327, 0.779092, 0.234684, 7.47, 9.7540e-05, -7.0284e-05)]
    public void CometLineGivesPlaceDistancesMagnitudeAndRates(string line, double jd, double ra, double dec,
        double r, double delta, double mag, double raRate, double decRate)
    {
        AssertNear(Orbit(line, jd, true), ra, dec, r, delta, mag, raRate, decRate);
    }

    [Fact]
    public void UnreadableLinesLeaveABlankSlotInsteadOfThrowing()
    {
        string comet = "0067P         2021 11 02.0617  1.210614  0.649714   22.1309   36.3352    3.8718  20211018  13.1  4.0  " +
            "67P/Churyumov-Gerasimenko";
        // the callers reuse one ELEMENTS: a bad line after a good one must not keep the old place
        ELEMENTS e = Orbit(comet, 2459530.5, true);
        foreach (string bad in new[] { null, "", comet.Substring(0, 60), comet.Replace(" 11 ", " 13 "), new string(' ', 268) })
        {
            foreach (bool isComet in new[] { true, false })
            {
                Orbit(bad, 2459530.5, isComet, e);
                Assert.Equal(99.0, e.Magnitude);
                Assert.Equal(0.0, e.RightAsc);
                Assert.Equal(0.0, e.RtAscRate);
                Assert.Equal(bad ?? "", e.ElementLine);
            }
        }
    }
}
