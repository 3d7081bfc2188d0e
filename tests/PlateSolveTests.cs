/*
 * Renders synthetic FITS star fields from stars that query-starkd reads out of a Tycho-2
 * astrometry index, then drives PlateSolve3 through PlateSolveStart and GetSolvingState polling
 * and checks the solved centre, scale, rotation and match count. Other tests check that two FITS
 * header readers convert RA/Dec hints to radians, that the help button opens a DisplayHelp window,
 * and that a starless image fails. Every call on the form goes through Ui.Run, and Solve sets the
 * static PlateSolveCatPath before each start.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cymera;
using TelControlns;
using Xunit;

/// <summary>
/// PlateSolve3 driven as the script window drives it (StartPS3, then polling GetSolvingState), on
/// images rendered from the catalogue that the solver matches against (astrometry.net's Tycho-2
/// index, read with its query-starkd tool).
/// </summary>
public class PlateSolveTests
{
    /// <summary>
    /// AS2R turns arcseconds into radians, e.g. 7.2" gives 7.2 × AS2R ≈ 3.49e-5 rad per pixel.
    /// </summary>
    const double D2R = Math.PI / 180, AS2R = D2R / 3600;
    /// <summary>
    /// The image size also fixes the vertical field in Solve as fovX × H / W.
    /// </summary>
    const int W = 1000, H = 750;

    /// <summary>Stars within radius degrees: RA and Dec in degrees, V magnitude.</summary>
    static List<double[]> Catalogue(double ra, double dec, double radius)
    {
        // The numbers are formatted with InvariantCulture so the tool always receives a period as
        // the decimal separator.
        var psi = new ProcessStartInfo("query-starkd", string.Format(CultureInfo.InvariantCulture, "-t MAG_VT -r {0} -d {1} -R {2} /usr/share/astrometry/index-tycho2-10.littleendian.fits", ra, dec, radius))
        { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        using (Process p = Process.Start(psi))
        {
            // Stderr is drained asynchronously so a full stderr pipe cannot block the child while
            // stdout is read to the end.
            p.ErrorDataReceived += (s, e) => { };
            p.BeginErrorReadLine();
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            // Only lines starting with a digit are kept as data rows; each becomes the parsed
            // comma-separated fields.
            return text.Split('\n').Where(l => l.Length > 0 && char.IsDigit(l[0]))
                .Select(l => l.Split(',').Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray()).ToList();
        }
    }

    /// <summary>A float FITS image (background 100, noise 5) of the stars as a camera centred on
    /// (ra0, dec0) sees them: scale in arcsec per pixel, rotation = position angle of +Y.</summary>
    static string Render(List<double[]> stars, double ra0, double dec0, double scale, double rotDeg)
    {
        double s = scale * AS2R, r = rotDeg * D2R, a0 = ra0 * D2R, d0 = dec0 * D2R;
        // A fixed seed makes the noise, and so the solve, the same on every run.
        var rnd = new Random(1);
        float[] img = new float[W * H];
        for (int i = 0; i < img.Length; i++)
            img[i] = (float)(100 + 5 * Math.Sqrt(-2 * Math.Log(1 - rnd.NextDouble())) * Math.Cos(2 * Math.PI * rnd.NextDouble()));
        foreach (double[] st in stars)
        {
            double a = st[0] * D2R, d = st[1] * D2R;
            // c is the cosine of the star's distance from the centre; dividing by it gives the
            // gnomonic (tangent-plane) coordinates xi and eta.
            double c = Math.Sin(d0) * Math.Sin(d) + Math.Cos(d0) * Math.Cos(d) * Math.Cos(a - a0);
            double xi = Math.Cos(d) * Math.Sin(a - a0) / c, eta = (Math.Cos(d0) * Math.Sin(d) - Math.Sin(d0) * Math.Cos(d) * Math.Cos(a - a0)) / c;
            // East is left when north is up: +X points west.
            double x = (W - 1) / 2.0 + (-xi * Math.Cos(r) + eta * Math.Sin(r)) / s, y = (H - 1) / 2.0 + (xi * Math.Sin(r) + eta * Math.Cos(r)) / s;
            // Magnitude 7 gets 20000 counts, scaled by 10^(−0.4 Δm): a magnitude 9.5 star gets
            // 2000.
            double flux = 20000 * Math.Pow(10, -0.4 * (st[2] - 7));
            // A Gaussian with sigma 1.5 px (2σ² = 4.5), normalised so its pixels sum to about
            // flux, painted on a ±6 px stamp clipped to the image.
            for (int py = (int)y - 6; py <= (int)y + 6; py++)
                for (int px = (int)x - 6; px <= (int)x + 6; px++)
                    if (px >= 0 && py >= 0 && px < W && py < H)
                        img[py * W + px] += (float)(flux / (2 * Math.PI * 2.25) * Math.Exp(-((px - x) * (px - x) + (py - y) * (py - y)) / 4.5));
        }
        // FITS headers are 80-character cards padded with spaces to a 2880-byte block.
        var o = new List<byte>();
        foreach (string card in new[] { "SIMPLE  =                    T", "BITPIX  =                  -32", "NAXIS   =                    2",
            "NAXIS1  = " + W.ToString().PadLeft(20), "NAXIS2  = " + H.ToString().PadLeft(20), "END" })
            o.AddRange(System.Text.Encoding.ASCII.GetBytes(card.PadRight(80)));
        while (o.Count % 2880 != 0) o.Add(32);
        // BITPIX −32 data are big-endian floats, so the bytes from BitConverter are reversed, as
        // needed on a little-endian machine.
        foreach (float v in img) o.AddRange(BitConverter.GetBytes(v).Reverse());
        while (o.Count % 2880 != 0) o.Add(0);
        string file = Path.Combine(Path.GetTempPath(), "ps3" + Guid.NewGuid().ToString("N") + ".fit");
        File.WriteAllBytes(file, o.ToArray());
        return file;
    }

    /// <summary>Runs the script window's StartPS3(file, RA, Dec, W, H) and its polling; returns
    /// the last GetSolvingState (1 solved, 0 failed).</summary>
    static int Solve(PlateSolve3 ps, string file, double raHint, double decHint, double fovX)
    {
        // Each solve gets its own catalogue folder whose UC4/Index.UC4 points the solver at the
        // astrometry indexes.
        string cat = Path.Combine(Path.GetTempPath(), "ps3cat" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(cat, "UC4"));
        File.WriteAllText(Path.Combine(cat, "UC4", "Index.UC4"), "add_path /usr/share/astrometry\nautoindex\n");
        PlateSolve3.PlateSolveCatPath = cat + "/";
        // PlateSolveStart is expected to return true exactly when the image file exists.
        Assert.Equal(File.Exists(file), Ui.Run(() =>
        {
            ps.CatalogExists = true;
            ps.SetStartCoordinates(raHint, decHint, false);
            // With 7.2"/px the field is 1000 × 7.2" = 2° wide and 1.5° high.
            ps.SetStartFOV(fovX, fovX * H / W);
            ps.LoadImageFileName(file);
            return ps.PlateSolveStart();
        }));
        var sw = Stopwatch.StartNew();
        int state;
        // State 2 means still solving; polling every 20 ms stops on any other state or after 150
        // s.
        while ((state = Ui.Run(() => ps.GetSolvingState())) == 2 && sw.Elapsed.TotalSeconds < 150)
            Thread.Sleep(20);
        return state;
    }

    [Fact]
    public void RenderedStarFieldSolvesToItsCentreScaleAndRotation()
    {
        double ra0 = 83.8, dec0 = -5.4, scale = 7.2, rot = 30.0;
        // A 2° catalogue radius covers the corners of the 2° × 1.5° field, which lie 1.25° from
        // the centre.
        string file = Render(Catalogue(ra0, dec0, 2.0), ra0, dec0, scale, rot);
        PlateSolve3 ps = Ui.Run(() => new PlateSolve3(null, null, null, 3));
        try
        {
            // The hint is off by about a degree, as a mount's position may be.
            Assert.Equal(1, Solve(ps, file, (ra0 + 0.8) * D2R, (dec0 - 0.5) * D2R, W * scale * AS2R));
            var truth = new Coordinates { HrAz = ra0 * D2R, DecAlt = dec0 * D2R };
            // The solved centre must fall within 10 arcseconds of the rendered one.
            Assert.InRange(PlateSolve3.Distance(ps.CoorPS, truth) / AS2R, 0.0, 10.0);
            Assert.InRange(ps.ImageScale, scale - 0.01, scale + 0.01);
            Assert.InRange(ps.rotAngle / D2R, rot - 0.05, rot + 0.05);
            // At least 10 stars must match, and never more than were extracted.
            Assert.InRange(ps.MatchedStars, 10, ps.ExtractedStars);
            // A missing image fails: the previous one is not solved again.
            Assert.Equal(0, Solve(ps, file + ".missing", ra0 * D2R, dec0 * D2R, W * scale * AS2R));
        }
        finally
        {
            Ui.Run(() => ps.Close());
            File.Delete(file);
        }
    }

    [Fact]
    public void HeaderHintsAreReadInRadians()
    {
        // RA as a quoted sexagesimal string in hours, Dec as a plain number of degrees.
        var o = new List<byte>();
        // '05 35 12' is 5.58667 h, which times 15 is 83.8°.
        foreach (string card in new[] { "SIMPLE  =                    T", "OBJCTRA = '05 35 12'", "OBJCTDEC=                 -5.4", "END" })
            o.AddRange(System.Text.Encoding.ASCII.GetBytes(card.PadRight(80)));
        while (o.Count % 2880 != 0) o.Add(32);
        string file = Path.GetTempFileName();
        File.WriteAllBytes(file, o.ToArray());
        try
        {
            var ps = new PlateSolve3.FitsHeader();
            var astrometry = new FitsHeader();
            // Both header readers must accept the same file, and each must give radians.
            Assert.True(ps.GetValuesFromHeader(file) && astrometry.GetValuesFromHeader(file));
            foreach (double[] radec in new[] { new[] { ps.FitsRA, ps.FitsDec }, new[] { astrometry.FitsRA, astrometry.FitsDec } })
            {
                Assert.Equal(83.8 * D2R, radec[0], 6);
                Assert.Equal(-5.4 * D2R, radec[1], 6);
            }
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void HelpOpensWithoutATelescopeControl()
    {
        // The help path is saved so the finally block can restore it for other tests.
        string old = MyUtils.CNST.HelpFilePath, dir = Path.Combine(Path.GetTempPath(), "help" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(dir);
        File.WriteAllText(dir + "HelpPS3.rtf", @"{\rtf1 PlateSolve3}");
        MyUtils.CNST.HelpFilePath = dir;
        PlateSolve3 ps = Ui.Run(() => new PlateSolve3(null, null, null, 3));
        try
        {
            Ui.Run(() => { ps.Show(); ps.BTHelp.PerformClick(); });
            // Single also asserts that exactly one help window was opened.
            Ui.Run(() => Application.OpenForms.OfType<DisplayHelp>().Single().Close());
        }
        finally
        {
            Ui.Run(() => ps.Close());
            MyUtils.CNST.HelpFilePath = old;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ImageWithoutStarsFails()
    {
        // No stars are rendered, so the image holds only background and noise.
        string file = Render(new List<double[]>(), 83.8, -5.4, 7.2, 0.0);
        PlateSolve3 ps = Ui.Run(() => new PlateSolve3(null, null, null, 3));
        try
        {
            Assert.Equal(0, Solve(ps, file, 83.8 * D2R, -5.4 * D2R, W * 7.2 * AS2R));
        }
        finally
        {
            Ui.Run(() => ps.Close());
            File.Delete(file);
        }
    }
}
