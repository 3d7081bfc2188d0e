using System;
using ConfigCntrl;
using PlanetsNS;
using TelControlns;
using Xunit;

// Reference values were computed once with Debian's python3-ephem 4.1.4:
//   o = ephem.Observer(); o.lat = '45.32472'; o.lon = '-122.31419'; o.elevation = 216; o.pressure = 0
//   o.date = '2025/3/14 06:55:00'; b = ephem.Moon(o); degrees(b.ra), degrees(b.dec)
// (likewise ephem.Sun/Mars/Venus). b.ra/b.dec are apparent topocentric places of date, as Planets
// gives; rates are (b.ra - ra 30 s earlier) / 30 s.
public class PlanetsTests : IDisposable
{
    const double D2R = Math.PI / 180.0;
    const double FullMoon = 2460748.7881944;    // 2025-03-14 06:55 UT, full moon 06:54:35
    const double NewMoon = 2460409.2645833;     // 2024-04-08 18:21 UT, new moon 18:20:49
    readonly TC_Planets tc;

    public PlanetsTests()
    {
        Config cfg = new Config(".");
        cfg.SiteLatitude = 45.32472;
        cfg.SiteLongitude = -122.31419;
        cfg.SiteElevation = 216.0;
        tc = new TC_Planets(cfg);
    }

    public void Dispose()
    {
        tc.KillPlanetThread = true;
    }

    (double ra, double dec, double rRa, double rDec) Calc(PlanetNames p, double jd)
    {
        double ra = 0, dec = 0, rRa = 0, rDec = 0;
        tc.CalculatePlanet(p, ref ra, ref dec, ref rRa, ref rDec, jd);
        return (ra, dec, rRa, rDec);
    }

    [Theory]
    [InlineData((int)PlanetNames.Sun, 354.4386, -2.4073)]
    [InlineData((int)PlanetNames.Moon, 174.8005, 2.0749)]
    [InlineData((int)PlanetNames.Mars, 110.9462, 25.2210)]
    public void PlaceAgreesWithEphemWithinTwoArcMinutes(int body, double raDeg, double decDeg)
    {
        PlanetNames p = (PlanetNames)body;
        var c = Calc(p, FullMoon);
        double dRa = Math.IEEERemainder(c.ra - raDeg * D2R, 2 * Math.PI) * Math.Cos(decDeg * D2R);
        double err = Math.Sqrt(dRa * dRa + Math.Pow(c.dec - decDeg * D2R, 2)) / D2R * 60.0;
        Assert.True(err < 2.0, p + " off by " + err + " arc-minutes");
    }

    [Fact]
    public void NutationOfTheTextbookExample()
    {
        // 1987 April 10, 0h TD: nutation in longitude -3.788", in obliquity +9.443". At RA 90 deg,
        // Dec 0 the place moves by cos(obliquity) times the first in RA and by the second in Dec.
        var c = new Coordinates { HrAz = Math.PI / 2, DecAlt = 0 };
        MyUtils.MyUtil.Nutate(c, (2446895.5 - 2451545.0) / 36525);
        Assert.InRange((c.HrAz - Math.PI / 2) / D2R * 3600, -3.788 * Math.Cos(23.4409 * D2R) - 0.02, -3.788 * Math.Cos(23.4409 * D2R) + 0.02);
        Assert.InRange(c.DecAlt / D2R * 3600, 9.443 - 0.02, 9.443 + 0.02);
    }

    [Fact]
    public void RatesAreArcSecondsPerSecondWithTheMotionsSign()
    {
        // The Moon: topocentric, so below its ~0.55"/s geocentric mean by the diurnal parallax.
        var m = Calc(PlanetNames.Moon, FullMoon);
        Assert.InRange(m.rRa, 0.2801, 0.3001);          // ephem 0.2901
        Assert.InRange(m.rDec, -0.2523, -0.2323);       // ephem -0.2423
        // The Sun at the March equinox, 2025-03-20 08:50:33 UT: its RA passes 0 between the two
        // samples 30 s apart.
        var s = Calc(PlanetNames.Sun, 2460754.86844);
        Assert.InRange(s.rRa, 0.0364, 0.0404);          // ephem 0.0384
        // Venus retrograde before its inferior conjunction.
        var v = Calc(PlanetNames.Venus, FullMoon);
        Assert.InRange(v.rRa, -0.0204, -0.0164);        // ephem -0.0184
    }

    [Fact]
    public void MoonPhaseIsZeroAtNewPiAtFullAndHalfPiWaxing()
    {
        // Phase is the Moon's longitude less the Sun's: the sky chart's DrawMoon lights none of
        // the disc at 0, all of it at pi, and the western half at pi/2 (first quarter).
        Calc(PlanetNames.Moon, FullMoon);
        Assert.InRange(tc.planets.All.Plan[(int)PlanetNames.Moon].Phase / D2R, 178.0, 182.0);
        Calc(PlanetNames.Moon, NewMoon);
        double newPh = tc.planets.All.Plan[(int)PlanetNames.Moon].Phase / D2R;
        Assert.True(newPh < 2.0 || newPh > 358.0, "new moon phase " + newPh);
        Calc(PlanetNames.Moon, 2460741.1885965);     // first quarter, 2025-03-06 16:31:35 UT
        Assert.InRange(tc.planets.All.Plan[(int)PlanetNames.Moon].Phase / D2R, 88.0, 92.0);
    }
}
