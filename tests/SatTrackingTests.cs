using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cymera;
using CymeRa;
using SatelliteTLEs;
using SatSelector;
using TelControlns;
using Xunit;

/// <summary>
/// The satellite window (pass of a loaded TLE, rates handed to the engine while tracking)
/// and the satellite predictor, in the running program at the default site (45.32472° N,
/// 122.31419° W, 216 m). tests/data/tle/visual.txt holds real element sets: ISS (ZARYA) of
/// 2021-12-05 from python3-ephem's tests/test_rise_set.py, HST of 2019-12-08 and VANGUARD 1 of
/// 2020-10-13 from python3-sgp4 (__init__.py, tests.py), all first published by CelesTrak.
/// Reference values were computed once with Debian's python3-ephem 4.1.4 (pressure 0, no
/// refraction), see each test.
/// </summary>
[Collection("Program")]
public class SatTrackingTests
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    const string IssName = "ISS (ZARYA)";
    const string IssL1 = "1 25544U 98067A   21339.43187394  .00003128  00000+0  65063-4 0  9994";
    const string IssL2 = "2 25544  51.6429 215.9885 0004097 274.3592 259.8366 15.48933952315130";
    const double Second = 1.0 / 86400.0;
    readonly ProgramFixture p;

    public SatTrackingTests(ProgramFixture p) { this.p = p; }

    static object Get(object o, string name) =>
        (o as Type ?? o.GetType()).GetField(name, Any)?.GetValue(o is Type ? null : o);
    static void Set(object o, string name, object v) =>
        (o as Type ?? o.GetType()).GetField(name, Any).SetValue(o is Type ? null : o, v);
    static object Call(object o, string name, params object[] args) =>
        o.GetType().GetMethod(name, Any).Invoke(o, args);

    static double JulDay(DateTime utc) => (utc - new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc)).TotalDays + 2451545.0;

    /// <summary>Opens the satellite window with the main window's button and pastes the ISS TLE with "Try TLE".</summary>
    SatTracking OpenWithIss()
    {
        p.OnUi(() => Call(RTelescope.STW, "BTSatTrack_Click", null, EventArgs.Empty));
        SatTracking st = RTelescope.STW.SatTrackWin;
        p.OnUi(() =>
        {
            ((TextBox)Get(st, "TBTwoLineElement")).Text = IssName + "\r\n" + IssL1 + "\r\n" + IssL2;
            Call(st, "BTTryTLE_Click", null, EventArgs.Empty);
        });
        return st;
    }

    static string TestData(string f)
    {
        for (string d = Path.GetDirectoryName(typeof(Ui).Assembly.Location); d != null; d = Path.GetDirectoryName(d))
            if (File.Exists(Path.Combine(d, "tests/data", f))) return Path.Combine(d, "tests/data", f);
        throw new FileNotFoundException(f);
    }

    // The pass after 2021-12-05 22:00 UTC above 10°, found by bisection on python3-ephem's
    // altitudes: rise 22:17:25.77 UTC (JD 2459554.428770), set 22:23:39.56 UTC (JD 2459554.433097);
    // the highest point, 32.55°, at 22:20:32.6 (ephem's next_pass).
    [Fact]
    public void NextPassOfALoadedTleMatchesEphem()
    {
        SatTracking st = OpenWithIss();
        // The window's time offset (its Hrs/Mins boxes) set so that "now" is 2021-12-05 22:00 UTC.
        p.OnUi(() =>
        {
            Set(st, "JulDayOffset", JulDay(new DateTime(2021, 12, 5, 22, 0, 0, DateTimeKind.Utc)) - JulDay(DateTime.UtcNow));
            Set(st, "LastNorad_number", 0);
            Set(st, "RiseTime", 0.0);
        });
        try
        {
            Assert.True(ProgramFixture.WaitFor(() => p.OnUi(() => (double)Get(st, "RiseTime")) != 0.0, 20000), "no pass computed");
            p.OnUi(() =>
            {
                Assert.InRange(((double)Get(st, "RiseTime") - 2459554.428770) / Second, -3.0, 3.0);
                Assert.InRange(((double)Get(st, "SetTime") - 2459554.433097) / Second, -3.0, 3.0);
                Assert.InRange((double)Get(st, "HighestAlt") * 180.0 / Math.PI, 32.3, 32.8);
                Assert.InRange(((double)Get(st, "HighestTime") - 2459554.4309329) / Second, -5.0, 5.0);
            });
        }
        finally
        {
            p.OnUi(() => Set(st, "JulDayOffset", 0.0));
        }
    }

    // ISS topocentric RA/Dec of date from python3-ephem (ra, dec):
    //   2021-12-05 22:19:59.85 UTC  180.17831°, 59.79431°
    //   2021-12-05 22:20:00.85 UTC  179.71700°, 60.26105°
    // (22:20:00 less the window's default time correction of 0.15 s, and one second later.)
    [Fact]
    public void EngineRatesFollowTheSatelliteAndCloseTheErrorByTheGain()
    {
        SatTracking st = OpenWithIss();
        TelControl tc = RTelescope.TelCon;
        double d2r = Math.PI / 180.0, ra0 = 180.17831 * d2r, de0 = 59.79431 * d2r, ra1 = 179.71700 * d2r, de1 = 60.26105 * d2r;
        double sid = 2.0 * Math.PI * Second;
        Coordinates Rates(int gain, double hereRa, double hereDec, Coordinates goal, int seconds = 0)
        {
            Coordinates here = new Coordinates { HrAz = hereRa, DecAlt = hereDec }, rates = new Coordinates();
            Assert.Equal(gain.ToString(), st.ProcessSatelliteCommand("SatelliteSetTrackingGain," + gain));
            Set(tc, "JulDayForSat", JulDay(new DateTime(2021, 12, 5, 22, 20, 0, DateTimeKind.Utc)) + seconds * Second);
            Call(tc, "GetSatelliteRates", here, goal, rates, new Coordinates());
            return rates;
        }
        Coordinates Axis(double ra, double dec)
        {
            Coordinates c = new Coordinates();
            tc.HrDec2AltAz(ra, dec, c, true);
            return c;
        }
        try
        {
            p.OnUi(() =>
            {
                // The goal is where the satellite is now, at the engine's time plus the correction.
                Coordinates goal = new Coordinates();
                Coordinates ff = Rates(0, ra0, de0, goal);
                Assert.InRange(Math.IEEERemainder(goal.HrAz - ra0, 2 * Math.PI) / d2r, -0.03, 0.03);
                Assert.InRange((goal.DecAlt - de0) / d2r, -0.03, 0.03);
                Assert.True(tc.DoneSatelliteRates);

                // Gain 0: the rates move the axes in one second to the satellite's next place.
                Coordinates a0 = Axis(ra0, de0), a1 = Axis(ra1 - sid, de1);
                Assert.InRange(ff.HrAz * sid - (a1.HrAz - a0.HrAz), -3e-4, 3e-4);
                Assert.InRange(ff.DecAlt * sid - (a1.DecAlt - a0.DecAlt), -3e-4, 3e-4);

                // Gain 25 (the default): an error is closed in one second on top of that.
                Coordinates off = Rates(25, ra0 - 0.01, de0 + 0.005, goal), ah = Axis(ra0 - 0.01, de0 + 0.005);
                Assert.InRange((off.HrAz - ff.HrAz) * sid - (a0.HrAz - ah.HrAz), -3e-4, 3e-4);
                Assert.InRange((off.DecAlt - ff.DecAlt) * sid - (a0.DecAlt - ah.DecAlt), -3e-4, 3e-4);

                // Where the satellite's azimuth axis passes its 0/2π point within the second
                // (somewhere in the next day), the rate is still the short way round.
                Coordinates g0 = new Coordinates(), g1 = new Coordinates();
                for (int s = 0; s < 86400; s++)
                {
                    Coordinates r = Rates(0, 0, 0, g0, s);
                    Rates(0, 0, 0, g1, s + 1);
                    double w0 = Axis(g0.HrAz, g0.DecAlt).HrAz, w1 = Axis(g1.HrAz - sid, g1.DecAlt).HrAz;
                    if (Math.Abs(w1 - w0) < Math.PI) continue;
                    Assert.InRange(r.HrAz * sid - Math.IEEERemainder(w1 - w0, 2 * Math.PI), -3e-4, 3e-4);
                    return;
                }
                Assert.True(false, "the azimuth axis never passed 0");
            });
        }
        finally
        {
            p.OnUi(() => { st.ProcessSatelliteCommand("SatelliteSetTrackingGain,25"); tc.DoneSatelliteRates = false; });
        }
    }

    // ISS passes from 2021-12-05 22:00 UTC for four hours (python3-ephem next_pass): highest at
    // 22:20:33 (32.6°), 23:57:58 (28.4°), 01:35:10 (72.4°). HST never gets 10° up at this
    // latitude, and VANGUARD 1's mean height (about 2240 km) is over 1000 km.
    [Fact]
    public void PredictorKeepsThePassesThatMeetTheConditions()
    {
        Directory.CreateDirectory(SatelliteTLEFiles.TLEFolder);
        File.Copy(TestData("tle/visual.txt"), SatelliteTLEFiles.LowEarthOrbitFileName, true);
        DateTime start = new DateTime(2021, 12, 5, 22, 0, 0, DateTimeKind.Utc).ToLocalTime();
        p.OnUi(() =>
        {
            using (SatelliteSelector sel = new SatelliteSelector(RTelescope.cfg))
            {
                Set(sel, "TimeStart", start);
                ((TextBox)Get(sel, "TBMinutesForEndTime")).Text = "240";
                ((TextBox)Get(sel, "TBMeanElevation")).Text = "1000";
                ((TextBox)Get(sel, "TBMinimumPassAltitude")).Text = "25";
                ListBox list = (ListBox)Get(sel, "LBxSatelliteList");

                // ISS's magnitude (-1.3) is the last row of the shipped qs.mag.
                ((TextBox)Get(sel, "TBMagLim")).Text = "3";
                Call(sel, "BTCreateList_Click", null, EventArgs.Empty);
                Assert.Equal(3, list.Items.Count);
                Assert.All(list.Items.Cast<string>(), r => Assert.StartsWith("25544 ISS (ZARYA)", r));
                var passes = ((int[])Get(sel, "IndexArr")).Select(i => ((SatOrbit.SatelliteData[])Get(sel, "SatDataArr"))[i]).ToArray();
                Assert.InRange((passes[0].TimeHighest.ToUniversalTime() - new DateTime(2021, 12, 5, 22, 20, 33)).TotalSeconds, -5, 5);
                Assert.InRange((passes[1].TimeHighest.ToUniversalTime() - new DateTime(2021, 12, 5, 23, 57, 58)).TotalSeconds, -5, 5);
                Assert.InRange((passes[2].TimeHighest.ToUniversalTime() - new DateTime(2021, 12, 6, 1, 35, 10)).TotalSeconds, -5, 5);
                Assert.Equal(-1.3, passes[0].Magnitude, 3);

                Call(sel, "BTCreateTLEFile_Click", null, EventArgs.Empty);
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is GPFormWithCD.GPFormWithCountdown).ToArray()) f.Close();
                Assert.Equal(new[] { "0000 ISS (ZARYA)", IssL1, IssL2, "0001 ISS (ZARYA)", IssL1, IssL2, "0002 ISS (ZARYA)", IssL1, IssL2 },
                    File.ReadAllLines(SatelliteSelector.TLEOutputFile));

                // A limit brighter than the catalogue magnitude drops them all.
                ((TextBox)Get(sel, "TBMagLim")).Text = "-2";
                Call(sel, "BTCreateList_Click", null, EventArgs.Empty);
                Assert.Empty(list.Items);

                // A pass below the limit is skipped; the later ones are still searched.
                ((TextBox)Get(sel, "TBMagLim")).Text = "3";
                ((TextBox)Get(sel, "TBMinimumPassAltitude")).Text = "30";
                Call(sel, "BTCreateList_Click", null, EventArgs.Empty);
                Assert.Equal(2, list.Items.Count);
            }
        });
    }
}
