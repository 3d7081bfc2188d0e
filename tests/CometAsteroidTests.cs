using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cymera;
using CymeRa;
using MyUtils;
using TelControlns;
using Xunit;

/// <summary>The shipped comet and asteroid element files in the sky window.</summary>
[Collection("Program")]
public class CometAsteroidTests
{
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
    readonly ProgramFixture p;
    public CometAsteroidTests(ProgramFixture p) { this.p = p; }

    static object Get(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);

    static void Moved(double expected, double moved) =>
        Assert.True(Math.Abs(moved - expected) <= 0.2 * Math.Abs(expected) + 1e-9, "moved " + moved + " rad, not " + expected);

    SkyWindow Open()
    {
        p.OnUi(() => { if (RTelescope.STW.SWin == null) RTelescope.STW.StartSkyView(); });
        return RTelescope.STW.SWin;
    }

    [Fact]
    public void AsteroidsLoadInTheBackgroundAndAreListedAndFoundByNameAndNumber()
    {
        AsteroidClass ast = (AsteroidClass)Get(Open(), "AstClass");
        Assert.True(ProgramFixture.WaitFor(() => ast.AsteroidsLoaded, 60000), "the asteroids did not load: " + ast.AstMess);
        Assert.Equal(new FileInfo(CNST.DataBasePath + "astorb.dat").Length / 268, ast.NumOfAsteroids);

        // The selection dialog lists every asteroid, fewer than one page of it.
        double lat = RTelescope.cfg.SiteLatitude * Math.PI / 180, lon = RTelescope.cfg.SiteLongitude * Math.PI / 180;
        string[] rows = p.OnUi(() =>
        {
            using (var sort = new AsteroidSort(ast.AsteroidArray, RTelescope.TelCon, lat, lon, ast.NumOfAsteroids))
                return ((ListBox)Get(sort, "LBxAsteroidList")).Items.Cast<string>().ToArray();
        });
        Assert.Equal(ast.NumOfAsteroids, rows.Length);
        Assert.StartsWith("Vesta", rows[3]);

        // Asteroid 4 of the file by name and by number: "RA hours, Dec degrees, text".
        string byName = p.Scope.CommandString("SearchAsteroid,vesta");
        string byNumber = p.Scope.CommandString("SearchAsteroid,4");
        Assert.Contains(", Vesta, EarthDist=", byName);
        Assert.Contains(", Vesta, EarthDist=", byNumber);
        foreach (string[] f in new[] { byName.Split(','), byNumber.Split(',') })
        {
            Assert.Equal(ast.AsteroidArray[3].RightAsc * 12 / Math.PI, double.Parse(f[0]), 1e-4);
            Assert.Equal(ast.AsteroidArray[3].Declination * 180 / Math.PI, double.Parse(f[1]), 1e-4);
        }
        Assert.StartsWith("-1, 0,", p.Scope.CommandString("SearchAsteroid,Xyzzy"));

        // A download that cannot start (a malformed address) is reported and leaves the download
        // free to be asked for again.
        FieldInfo url = typeof(AsteroidClass).GetField("URLToAstorbDat", Any);
        object address = url.GetValue(ast);
        url.SetValue(ast, "no address");
        try
        {
            ast.DoDownload = true;
            Assert.True(ProgramFixture.WaitFor(() => ast.AstMess.StartsWith("Problem Loading Asteroids"), 10000), ast.AstMess);
            Assert.True(ProgramFixture.WaitFor(() => !ast.DoDownload && ast.DownloadProgress == 0, 2000));
        }
        finally { url.SetValue(ast, address); }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GoToACometTracksItAtItsRates(bool byPosition)
    {
        SkyWindow w = Open();
        typeof(SkyWindow).GetField("TrackOrbitsByPosition", Any).SetValue(w, byPosition);
        p.OnUi(() => ((ToolStripMenuItem)Get(w, "trackOrbitsByPositionToolStripMenuItem")).Checked = byPosition);
        TelControl tc = RTelescope.TelCon;
        Assert.True(ProgramFixture.WaitFor(() => (bool)Get(w, "CometsLoaded"), 30000), "no comets");
        double lat = RTelescope.cfg.SiteLatitude * Math.PI / 180;
        p.OnUi(() => { if (!tc.ScopeInitialized) tc.OffsetInit(new StarReading { Ra = tc.LocalSiderealTime, Dec = lat - 0.1 }, false, false); });
        // Tracking on (the Start button), as the engine's stopped state would drop a goal by position.
        p.OnUi(() => typeof(CymeRaWin).GetMethod("ButTracking_Click", Any).Invoke(RTelescope.STW, new object[] { null, EventArgs.Empty }));
        Assert.True(ProgramFixture.WaitFor(() => tc.Tracking, 5000), "tracking did not start");

        // The fastest comet of the shipped file that is well up now, searched by its line number.
        var comets = (Orbits.Comet[])Get(w, "CometArray");
        int n = (int)Get(w, "NumOfComets");
        int i = Enumerable.Range(0, n).Where(k =>
        {
            var c = new Coordinates();
            tc.RaDec2AltAz(tc.GetHourAngle(comets[k].RightAsc, 0), comets[k].Declination, lat, c);
            return comets[k].Name.Length > 0 && c.DecAlt > 25 * Math.PI / 180;
        }).OrderBy(k => -Math.Abs(comets[k].RARate)).First();
        try
        {
            string answer = p.Scope.CommandString("SearchComet," + (i + 1) + ",TRUE,TRUE");
            Assert.Contains(comets[i].Name.Split(' ')[0], answer);
            Assert.DoesNotContain("!", answer);
            // The engine takes the comet's rates (radians per minute in the list) per second.
            Assert.Equal(comets[i].RARate / 60, tc.PlanetoidRateRA, 12);
            Assert.Equal(comets[i].DecRate / 60, tc.PlanetoidRateDec, 12);
            // By position, the engine moves the goal from the comet's computed place itself.
            Assert.Equal(byPosition, tc.PlanetoidPositionInUse);
            if (byPosition) Assert.Equal(i + 1, (int)Get(w, "WhichOrbitWereTracking"));
            Assert.True(ProgramFixture.WaitFor(() => !tc.SlewingNow, 90000), "the slew did not end");
            double ra = double.Parse(answer.Split(',')[0]) * Math.PI / 12, dec = double.Parse(answer.Split(',')[1]) * Math.PI / 180;
            Assert.True(ProgramFixture.WaitFor(() => Math.Abs(tc.CurRa - ra) < 1e-4 && Math.Abs(tc.CurDec - dec) < 1e-4, 10000),
                "the scope ended at " + tc.CurRa + " " + tc.CurDec + ", not " + ra + " " + dec);

            // The goal follows the comet: over 10 s it moves by 10 s of the comet's motion.
            double ra0 = tc.RealRADecGoal.HrAz, dec0 = tc.RealRADecGoal.DecAlt;
            var t0 = DateTime.Now;
            System.Threading.Thread.Sleep(10000);
            double s = (DateTime.Now - t0).TotalSeconds;
            Moved(comets[i].RARate / 60 * s, tc.RealRADecGoal.HrAz - ra0);
            Moved(comets[i].DecRate / 60 * s, tc.RealRADecGoal.DecAlt - dec0);
        }
        finally
        {
            p.OnUi(() =>
            {
                RTelescope.STW.StopTracking();
                tc.PlanetoidRateRA = tc.PlanetoidRateDec = 0;
                tc.PlanetoidPositionInUse = false;
                ((ToolStripMenuItem)Get(w, "trackOrbitsByPositionToolStripMenuItem")).Checked = false;
                typeof(SkyWindow).GetField("TrackOrbitsByPosition", Any).SetValue(w, false);
                typeof(SkyWindow).GetField("WhichOrbitWereTracking", Any).SetValue(w, 0);
            });
        }
    }
}
