/*
 * Tests photo-based syncing, the file exchange with an astrometry.net watcher, and
 * calibration-point layout against the running program's shared TelControl and Config. Each test
 * saves the configuration values it changes and puts them back in finally, because other tests in
 * the "Program" collection use the same Config. The photo-init test starts a Python camera process
 * that renders the field offset from where the mount reports, requests the init as an ASCOM
 * command does, and polls TelControl until the request clears.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using CalPointsSTNS;
using ConfigCntrl;
using Cymera;
using CymeRa;
using MyUtils;
using ScriptNS;
using TelControlns;
using Xunit;

/// <summary>Photo-init (expose, solve, sync), the astrometry watcher files, calibration-run layout.</summary>
[Collection("Program")]
public class PhotoInitTests
{
    /// <summary>
    /// Static is included so Get can also read static fields through a Type.
    /// </summary>
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
    const double D2R = Math.PI / 180, AS2R = D2R / 3600;
    readonly ProgramFixture p;
    public PhotoInitTests(ProgramFixture p) { this.p = p; }

    /// <summary>
    /// When o is a Type, a static field of that type is read with a null target; otherwise an
    /// instance field of o is read.
    /// </summary>
    static object Get(object o, string name) => (o as Type ?? o.GetType()).GetField(name, Any).GetValue(o is Type ? null : o);
    static void Set(object o, string name, object v) => o.GetType().GetField(name, Any).SetValue(o, v);

    /// <summary>
    /// Spherical law of cosines; Math.Min(1, …) keeps rounding from pushing the argument above 1,
    /// where Acos returns NaN (for example, for two identical points).
    /// </summary>
    static double Dist(double ra1, double de1, double ra2, double de2) =>
        Math.Acos(Math.Min(1, Math.Sin(de1) * Math.Sin(de2) + Math.Cos(de1) * Math.Cos(de2) * Math.Cos(ra1 - ra2)));

    void InitNearZenith(TelControl tc)
    {
        double lat = RTelescope.cfg.SiteLatitude * D2R;
        // Also when an earlier test left the mount initialised elsewhere (lower, where refraction counts).
        p.OnUi(() => tc.OffsetInit(new StarReading { Ra = tc.LocalSiderealTime, Dec = lat - 0.1 }, false, false));
    }

    [Fact]
    public void PhotoOffsetInitSyncsTheMountToTheFieldTheCameraTrulySees()
    {
        // The mount truly points 20' east in RA and 15' south of where it reports; the IP camera
        // stand-in renders the catalogue field there (512 px of 14").
        TelControl tc = RTelescope.TelCon;
        Config cfg = RTelescope.cfg;
        InitNearZenith(tc);
        int port = ProgramFixture.FreePort();
        Process cam = Process.Start(new ProcessStartInfo("python3", "\"" + ProgramFixture.Stub("cameras/camsim.py") + "\" --http 0 --ip " + port +
            " --lx200 " + cfg.LX200PortNum + " --offset 20 -15") { UseShellExecute = false, RedirectStandardOutput = true });
        int bits = cfg.Option3Bits, bits2 = cfg.Option2Bits;
        string ip = cfg.CameraIPAddress;
        int camPort = cfg.CameraPortNum;
        double fx = cfg.CamFOVX, fy = cfg.CamFOVY;
        Script w = null;
        try
        {
            // Waits for the camera process's first output line before the program is pointed at
            // it.
            cam.StandardOutput.ReadLine();
            // The IP camera alone (no DSS, ATLAS, SGP, Nebulosity, MaxIm, AstroArt or file camera), PlateSolve3.
            cfg.Option3Bits = (bits | 524288 | 128) & ~(33554432 | 8388608 | 16777216 | 134217728 | 1);
            cfg.Option2Bits = bits2 & ~(32 | 64 | 128 | 256);
            cfg.CameraIPAddress = "127.0.0.1";
            cfg.CameraPortNum = port;
            // 512 px × 14" / 60 gives 119.47 arcminutes per side.
            cfg.CamFOVX = cfg.CamFOVY = 512 * 14.0 / 60;
            w = p.OnUi(() =>
            {
                RTelescope.STW.StartScriptWin("");
                Script s = (Script)Get(typeof(CymeRaWin), "ScriptWin");
                PlateSolve3.PlateSolveCatPath = p.Root + "PlateSolve3Catalogs/";
                s.PS3.CatalogExists = true;
                return s;
            });
            double ra0 = p.OnUi(() => tc.CurRa), de0 = p.OnUi(() => tc.CurDec);
            // As the ASCOM CommandString "DoAPhotoOffsetInit" asks it.
            tc.DidAnAscomInit = false;
            tc.DoAPhotoInitAscom = (int)TelControl.AscomPhotoInit.DO_PH_OFFSETINIT;
            // The request value returns to 0 when the init has ended, whether it succeeded or
            // failed.
            Assert.True(ProgramFixture.WaitFor(() => tc.DoAPhotoInitAscom == 0, 120000), "the photo-init did not end");
            Assert.True(tc.DidAnAscomInit, "the photo-init failed: " + tc.ASCOMInitString);
            // The true position is 20' east and 15' south of the reported start position; the
            // tolerance is 20".
            double d = p.OnUi(() => Dist(tc.CurRa, tc.CurDec, ra0 + 20 * D2R / 60, de0 - 15 * D2R / 60));
            Assert.True(d < 20 * AS2R, "after the sync the mount reports " + d / AS2R + "\" from the true position");
        }
        finally
        {
            if (!cam.HasExited) cam.Kill();
            p.OnUi(() => { w?.Close(); tc.StopScopeMotors(); });
            cfg.Option3Bits = bits; cfg.Option2Bits = bits2; cfg.CameraIPAddress = ip; cfg.CameraPortNum = camPort; cfg.CamFOVX = fx; cfg.CamFOVY = fy;
        }
    }

    [Fact]
    public void AstrometryReadsTheWatchersResultFileAndFailsWhenNoWatcherAnswers()
    {
        // The trailing "/" is needed because the paths below are built by concatenation.
        string dir = Path.Combine(Path.GetTempPath(), "astrometry" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "img.fit", "");
        bool quiet = MyUtil.FromSiPi;
        Astrometry a = Ui.Run(() =>
        {
            // Set only while the form is constructed and then restored.
            MyUtil.FromSiPi = true;      // no "solve-field is missing" box
            var f = new Astrometry(null, null, null);
            MyUtil.FromSiPi = quiet;
            foreach (string n in new[] { "Command", "Result", "Output" }) Set(f, n + "FileName", dir + "Astrometry" + n + ".dat");
            f.SetStartCoordinates(83.5 * D2R, -5.4 * D2R, false);
            f.SetStartFOV(120, 120);
            f.LoadImageFileName(dir + "img.fit");
            f.PlateSolveStart();
            return f;
        });
        try
        {
            string[] cmd = File.ReadAllLines(dir + "AstrometryCommand.dat");
            Assert.Equal(dir + "img.fit", cmd[2]);
            // Traced: 120' is 2 degrees, and ±10% gives a scale range of 1.8 to 2.2.
            Assert.Contains("--scale-low 1.8 --scale-high 2.2 --ra 83.5 --dec -5.4 --radius 8", cmd[1]);
            // The watcher takes the command and answers: FOV in arc minutes, angle in degrees.
            File.Delete(dir + "AstrometryCommand.dat");
            File.WriteAllText(dir + "AstrometryOutput.dat", "");
            // The fourth value comes back as SolvedFOVY and the fifth as SolvedFOVX.
            File.WriteAllText(dir + "AstrometryResult.dat", "1,83.46,-5.42,119.4,119.6,30.5,14.0,0,0,34,45\nSolved by astrometry.net\n");
            Assert.True(ProgramFixture.WaitFor(() => Ui.Run(() => a.GetSolvingState()) != 0, 5000));
            Assert.Equal(3, Ui.Run(() => a.GetSolvingState()));
            Assert.Equal(83.46 * D2R, a.CoorPS.HrAz, 9);
            Assert.Equal(-5.42 * D2R, a.CoorPS.DecAlt, 9);
            Assert.Equal(119.6, a.SolvedFOVX);
            Assert.Equal(119.4, a.SolvedFOVY);
            Assert.Equal(30.5, a.SolvedAngle);
            Assert.Equal(0, Ui.Run(() => a.GetPossibleFalseSolve()));
            // The altitude shown is the solved field's (site 45 N, 121 W; precession and the
            // sidereal formula's rounding stay well inside the half degree allowed).
            double lst = (280.46061837 + 360.98564736629 * (DateTime.UtcNow.ToOADate() + 2415018.5 - 2451545.0) - 121.0) * D2R;
            double alt = Math.Asin(Math.Sin(45 * D2R) * Math.Sin(-5.42 * D2R) + Math.Cos(45 * D2R) * Math.Cos(-5.42 * D2R) * Math.Cos(lst - 83.46 * D2R));
            // Takes the first space-separated token, skips its first three characters, and splits
            // the rest into degrees, minutes and seconds.
            string[] shown = ((System.Windows.Forms.TextBox)Get(a, "TBCurAltAz")).Text.Split(' ')[0].Substring(3).Split(':');
            double al = Math.Abs(double.Parse(shown[0])) + double.Parse(shown[1]) / 60 + double.Parse(shown[2]) / 3600;
            // The sign is taken from the text, because "-00" parses to 0 and would lose it.
            Assert.InRange((shown[0].StartsWith("-") ? -al : al) - alt / D2R, -0.5, 0.5);

            // No watcher: the solve is given up after about 2 s and reported failed, not busy.
            File.Delete(dir + "AstrometryOutput.dat");
            Ui.Run(() => a.PlateSolveStart());
            Assert.True(ProgramFixture.WaitFor(() => Ui.Run(() => a.GetSolvingState()) < 0, 6000), "still " + a.GetSolvingState());
            // A missing image fails at once.
            Ui.Run(() => { a.LoadImageFileName(dir + "none.fit"); a.PlateSolveStart(); });
            Assert.Equal(-1, Ui.Run(() => a.GetSolvingState()));
        }
        finally
        {
            // ReallyClose is set before Close so the form actually closes.
            Ui.Run(() => { a.ReallyClose = true; a.Close(); });
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void CalibrationPointsSpreadOverTheSkyAboveTheHorizonProfile()
    {
        TelControl tc = RTelescope.TelCon;
        Config cfg = RTelescope.cfg;
        InitNearZenith(tc);
        int bits = cfg.Option2Bits;
        HorizonFile hor = cfg.HorFile;
        try
        {
            // A wall of 40° to the east, 10° elsewhere (saved under its own name, not the program's profile).
            var wall = new HorizonFile { HorizonFileName = "PhotoInitTests.hrz" };
            wall.ClearAllEntries();
            foreach (double[] pt in new[] { new[] { 0.0, 10 }, new[] { 60.0, 10 }, new[] { 70.0, 40 }, new[] { 110.0, 40 }, new[] { 120.0, 10 }, new[] { 359.0, 10 } })
                wall.addLine(pt[0] * D2R, pt[1] * D2R);
            cfg.HorFile = wall;
            cfg.Option2Bits = bits | 0x20000000;
            foreach (int n in new[] { 12, 40 })      // fixed tables, golden-angle spiral
            {
                int howMany = 0;
                string msg = "";
                double[,] pts = p.OnUi(() => new CalPointsST(tc, cfg).CalPointsCal(n, 10 * D2R, cfg.CalPointsPoleDistance * D2R, 2, ref howMany, ref msg));
                Assert.Equal("Success", msg);
                // At least n points and at most 404 must come back.
                Assert.InRange(howMany, n, 404);
                var az = Enumerable.Range(0, howMany).Select(i => pts[i, 0]).ToList();
                double[] lim = p.OnUi(() => az.Select(a => cfg.CurrentAlLimit(a)).ToArray());
                // Each point must be above the horizon limit at its azimuth and no higher than 90
                // degrees.
                for (int i = 0; i < howMany; i++)
                    Assert.True(pts[i, 1] > lim[i] && pts[i, 1] <= Math.PI / 2,
                        n + " points: point " + i + " at az " + pts[i, 0] / D2R + " alt " + pts[i, 1] / D2R + " is not above the horizon");
                // Each azimuth quadrant must contain at least one point.
                for (int q = 0; q < 4; q++)
                    Assert.Contains(az, a => a >= q * Math.PI / 2 && a < (q + 1) * Math.PI / 2);
            }
        }
        finally
        {
            cfg.Option2Bits = bits;
            cfg.HorFile = hor;
            File.Delete(CNST.DataPath + "PhotoInitTests.hrz");
        }
    }
}
