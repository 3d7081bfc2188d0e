/*
 * Exercises the running telescope program's main window by invoking its private handlers on the UI
 * thread through the shared ProgramFixture, then reads results from TelControl and from the motor
 * controller simulator's status reply. Most tests first sync on a star with Synced so that
 * positions are meaningful, then act (GoTo, stop, move, park, home, catalogue lookup, scroll file)
 * and poll with ProgramFixture.WaitFor for the effect. All tests share one program instance
 * through the "Program" collection, so several stop tracking, clear calibration points or restore
 * configuration, some of them in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cymera;
using CymeRa;
using GPFormWithCD;
using MyUtils;
using TelControlns;
using Xunit;

/// <summary>
/// The main window's hand paddle, GoTo/Sync with InitForm, park, homing and the
/// countdown dialogs, through the window's own handlers, in the running program against the servo
/// controller stand-in (1e7 motor ticks per turn, slew 2 deg/s).
/// </summary>
[Collection("Program")]
public class MainWindowTests
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Angles are in radians: Hour is 15 degrees, the RA covered in one hour.
    /// </summary>
    const double Deg = Math.PI / 180, Hour = Math.PI / 12, ArcSec = Deg / 3600;
    readonly ProgramFixture p;

    public MainWindowTests(ProgramFixture p) { this.p = p; }

    static CymeRaWin W => RTelescope.STW;
    static TelControl T => RTelescope.TelCon;
    static object Get(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);
    static void Set(object o, string name, object v) => o.GetType().GetField(name, Any).SetValue(o, v);
    static object Call(object o, string name, params object[] a) => o.GetType().GetMethod(name, Any).Invoke(o, a);
    /// <summary>
    /// Handlers run on the UI thread with a null sender; e defaults to EventArgs.Empty, and mouse
    /// handlers are passed a MouseEventArgs instead.
    /// </summary>
    void Click(object o, string handler, EventArgs e = null) =>
        p.OnUi(() => o.GetType().GetMethod(name: handler, bindingAttr: Any).Invoke(o, new object[] { null, e ?? EventArgs.Empty }));
    /// <summary>
    /// Brings any RA into [0, 2π): for example -0.1 becomes (-0.1 + 2π) % 2π ≈ 6.183.
    /// </summary>
    static double Norm(double ra) => (ra % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
    /// <summary>
    /// IEEERemainder maps the difference into [-π, π], so 6.2 and 0.05 rad come out 0.133 apart,
    /// not 6.15.
    /// </summary>
    static double Sep(double a, double b) => Math.Abs(Math.IEEERemainder(a - b, 2 * Math.PI));
    /// <summary>
    /// Takes the first two space-separated name=value tokens of the status reply; index 0 is the
    /// primary (azimuth) encoder count, as the homing test uses it.
    /// </summary>
    double[] Encoders() => p.Sim("status").Split(' ').Take(2).Select(s => double.Parse(s.Split('=')[1])).ToArray();

    /// <summary>Types an of-date position into the GotoSync boxes and leaves them, as the user does.</summary>
    void Target(double ra, double dec) => p.OnUi(() =>
    {
        ((CheckBox)Get(W, "CBJ2000")).Checked = false;
        ((TextBox)Get(W, "TBNewRA")).Text = ToStrings.Rads2Timedp(ra, 0);
        ((TextBox)Get(W, "TBNewDec")).Text = ToStrings.Rads2Degs(dec, 0);
        Call(W, "TBNewRA_Leave", null, EventArgs.Empty);
        Call(W, "TBNewDec_Leave", null, EventArgs.Empty);
    });

    /// <summary>Sync with InitForm's "Simple Offset Init" on a star half an hour west of the meridian.</summary>
    void Synced()
    {
        // RA = LST - 0.5 h gives an hour angle of +0.5 h, so the star has just crossed the
        // meridian to the west.
        Target(Norm(T.LocalSiderealTime - 0.5 * Hour), 50 * Deg);
        Click(W, "BTInit_Click");
        Click(W.InFm, "ButOffset_Click");
        Click(W.InFm, "ButOK_Click");
    }

    /// <summary>
    /// The RA difference is scaled by cos(dec) so the tolerance is an angle on the sky; at dec 60
    /// degrees, a 10" RA difference counts as 5".
    /// </summary>
    bool Near(double ra, double dec, double tol) =>
        Sep(T.CurRa, ra) * Math.Cos(dec) < tol && Math.Abs(T.CurDec - dec) < tol;

    [Fact]
    public void SyncOnAStarOffsetsThePositionAndAddsAndClearsCalibrationPoints()
    {
        double ra = Norm(T.LocalSiderealTime + 0.5 * Hour), dec = 35 * Deg;
        Target(ra, dec);
        Click(W, "BTInit_Click");
        Assert.True(p.OnUi(() => W.InFm.Visible));
        Click(W.InFm, "ButOffset_Click");
        Click(W.InFm, "ButOK_Click");
        // The position is polled for up to 5 s until it lies within 5 arcseconds of the synced
        // star.
        Assert.True(ProgramFixture.WaitFor(() => Near(ra, dec, 5 * ArcSec), 5000), "synced to " + ToStrings.Rads2Time(T.CurRa, 0));

        // Calibration points are cleared before the test and again in finally, so the counts start
        // at zero and don't carry into other tests.
        p.OnUi(() => T.ClearAllPXPPoints());
        try
        {
            // Load Cal Star on this star, GoTo another one 4 degrees away and load it too.
            Click(W, "BTInit_Click");
            Click(W.InFm, "BTLoadNewInit_Click");
            Click(W.InFm, "ButOK_Click");
            GoTo(Norm(ra + 0.25 * Hour), dec + 1 * Deg);
            Click(W, "BTInit_Click");
            Click(W.InFm, "BTLoadNewInit_Click");
            Click(W.InFm, "ButOK_Click");
            Assert.Equal(2, T.PointXP.NumCalPoints);
            // Inspect Inits opens the form with no target: loading a star there adds nothing.
            Click(W, "BTInspectInits_Click");
            Click(W.InFm, "BTOnlyLoadCalStar_Click");
            Click(W.InFm, "ButOK_Click");
            Assert.Equal(2, T.PointXP.NumCalPoints);
            Click(W, "BTPointXP_Click");
            Form pointing = (Form)Get(W, "pxp6");
            Assert.Equal(2, p.OnUi(() => ((ListBox)pointing.Controls[0]).Items.Count));
            // The button is found by its text; it is clicked and the form closed on the UI thread.
            p.OnUi(() => { pointing.Controls.OfType<Button>().First(b => b.Text == "Clear All").PerformClick(); pointing.Close(); });
            Assert.Equal(0, T.PointXP.NumCalPoints);
        }
        finally
        {
            p.OnUi(() => T.ClearAllPXPPoints());
        }
    }

    /// <summary>The GoTo button on the typed position; returns when the slew has ended.</summary>
    void GoTo(double ra, double dec)
    {
        Target(ra, dec);
        Click(W, "BTGoTo_Click");
        // The slew must already be running when the handler returns; its end is then awaited for
        // up to 60 s.
        Assert.True(T.SlewingNow, "the slew did not start");
        Assert.True(ProgramFixture.WaitFor(() => !T.SlewingNow, 60000), "the slew did not end");
    }

    [Fact]
    public void GoToEndsAtTheTarget()
    {
        Synced();
        double[] before = Encoders();
        // 0.4 h is 6 degrees of RA, combined with 3 degrees north in declination.
        double ra = Norm(T.CurRa - 0.4 * Hour), dec = T.CurDec + 3 * Deg;
        GoTo(ra, dec);
        Assert.True(ProgramFixture.WaitFor(() => Near(ra, dec, 2 * ArcSec), 5000), "ended at " + ToStrings.Rads2Time(T.CurRa, 0) + " " + ToStrings.Rads2Degs(T.CurDec, 0));
        double[] after = Encoders();
        // The encoder counts must change by more than 100000 ticks, so the motors actually moved,
        // not just the reported position.
        Assert.True(Math.Abs(after[0] - before[0]) + Math.Abs(after[1] - before[1]) > 100000, "the encoders stayed");
        p.OnUi(() => W.StopTracking());
    }

    [Fact]
    public void GoToBelowTheHorizonLimitIsRefused()
    {
        Synced();
        // An hour angle of 12 h places the target on the lower meridian.
        double ra = Norm(T.LocalSiderealTime + 12 * Hour), dec = -30 * Deg;
        Target(ra, dec);
        Click(W, "BTGoTo_Click");
        Assert.False(T.SlewingNow);
        GPFormWithCountdown box = p.OnUi(() => Application.OpenForms.OfType<GPFormWithCountdown>().Last());
        Assert.Equal("Can't Slew below Altitude Low Limit!", p.OnUi(() => ((TextBox)Get(box, "LBPrompt")).Text));
        p.OnUi(() => box.Close());
        // The goal is still more than a degree away from the refused target, so it was never
        // taken.
        Assert.True(Sep(T.RealRADecGoal.HrAz, ra) > Deg);
        p.OnUi(() => W.StopTracking());
    }

    [Fact]
    public void StopEndsASlew()
    {
        Synced();
        Target(Norm(T.CurRa + 2 * Hour), T.CurDec);
        Click(W, "BTGoTo_Click");
        // Ticks moved in half a second: about 28000 (1 degree) slewing, 60 tracking.
        Func<double> moved = () => { double[] a = Encoders(); System.Threading.Thread.Sleep(500); return Encoders().Zip(a, (x, y) => Math.Abs(x - y)).Sum(); };
        Assert.True(moved() > 10000, "the slew did not start");
        Click(W, "ButStop_Click");
        System.Threading.Thread.Sleep(1000);
        // Exactly zero after a second shows that tracking stopped as well as the slew.
        Assert.Equal(0, moved());
        Assert.False(T.Tracking);
    }

    [Fact]
    public void MoveButtonMovesAtTheSlewRateUntilReleased()
    {
        Synced();
        var down = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
        Click(W, "ButCW_MouseDown", down);
        // The first second is skipped, and the rate is then timed with a Stopwatch because Sleep
        // can overrun.
        System.Threading.Thread.Sleep(1000);
        double[] a = Encoders();
        var sw = System.Diagnostics.Stopwatch.StartNew();
        System.Threading.Thread.Sleep(2000);
        double[] b = Encoders();
        double rate = (b[0] - a[0]) / sw.Elapsed.TotalSeconds;
        Click(W, "ButCW_MouseUp", down);
        // AzSlewRate divided by 65536 and multiplied by ServoLoopFreqPri gives the expected ticks
        // per second; the measured rate must fall within 10% of it.
        double slew = T.AzSlewRate * MyUtil.ServoLoopFreqPri / 65536;
        Assert.InRange(rate, 0.9 * slew, 1.1 * slew);
        System.Threading.Thread.Sleep(1000);
        a = Encoders();
        System.Threading.Thread.Sleep(1000);
        // After release, at most 2000 ticks in a second: the axis is back to tracking speed.
        Assert.InRange(Encoders()[0] - a[0], -2000, 2000);
        p.OnUi(() => W.StopTracking());
    }

    /// <summary>
    /// Setup's supervisory pots (OptionBits 0x02000000, 0x04000000) on the stand-in's pots: set to
    /// the pots by Adjust Angles, the axes pushed on a quarter turn and a sixth track with no stop,
    /// and an axis whose pot's angle offset is 30 degrees off is stopped.
    /// </summary>
    [Fact]
    public void SupervisoryPotsStopOnlyAnAxisWhosePotDisagrees()
    {
        var cfg = RTelescope.cfg;
        int bits = cfg.OptionBits;
        p.OnUi(() => W.StopTracking());
        // "=" sets an encoder count and "+" adds to it: at 1e7 ticks per turn, 2500000 is a
        // quarter turn and 555556 is about 20 degrees.
        p.Sim("az =2500000");
        p.Sim("al =555556");
        // The program reads a pot as the mean of its last 12 readings.
        System.Threading.Thread.Sleep(2000);
        Click(W, "BTUpdatePositions_Click");
        var adjust = (Form)Get(W, "AdAng");
        try
        {
            // BeginInvoke is used because the handler waits on a countdown confirmation, which the
            // test answers below.
            IAsyncResult set = adjust.BeginInvoke((Action)(() => Call(adjust, "BTAnglesToPots_Click", null, EventArgs.Empty)));
            GPFormWithCountdown ask = null;
            Assert.True(ProgramFixture.WaitFor(() => (ask = p.OnUi(() => Application.OpenForms.OfType<GPFormWithCountdown>().LastOrDefault(f => f.Visible))) != null, 10000));
            Click(ask, "BTYes_Click");
            Assert.True(ProgramFixture.WaitFor(() => set.IsCompleted, 10000));
            p.OnUi(() => W.StopTracking());
            p.Sim("az +2500000");
            p.Sim("al +1666667");
            System.Threading.Thread.Sleep(2000);
            p.OnUi(() => { cfg.OptionBits |= 0x06000000; W.StartTracking(); });
            // WaitFor must time out: no axis may be stopped within 5 s.
            Assert.False(ProgramFixture.WaitFor(() => T.StopAzAxisError || T.StopAlAxisError, 5000), "stopped at " + TelControl.AxisAngleDegsPri + ", " + TelControl.AxisAngleDegsSec);
            Assert.True(T.Tracking);

            // The offset is applied to the primary axis only, so the secondary must keep running.
            cfg.PotOffsetAz = 30;
            Assert.True(ProgramFixture.WaitFor(() => T.StopAzAxisError, 5000), "the primary was not stopped");
            Assert.False(T.StopAlAxisError);
        }
        finally
        {
            // Option bits, the pot offset, the stop flags and the adjust form are restored even
            // when an assertion fails.
            p.OnUi(() =>
            {
                cfg.OptionBits = bits;
                cfg.PotOffsetAz = 0;
                T.StopAzAxisError = T.StopAlAxisError = false;
                W.StopTracking();
                adjust.Close();
            });
        }
    }

    [Fact]
    public void ParkAndUnparkRoundTrip()
    {
        Synced();
        p.OnUi(() => W.StopTracking());
        System.Threading.Thread.Sleep(500);
        // The stopped position becomes the park position; its encoder counts are captured next for
        // comparison.
        p.OnUi(() => T.SetPark(0));
        double[] park = Encoders();
        // At 1e7 ticks per turn, these moves are about 14.4 degrees and 10.8 degrees.
        p.Sim("az +400000");
        p.Sim("al -300000");
        p.OnUi(() => W.StartTracking());
        Click(W, "btPark_Click_1");
        Assert.True(ProgramFixture.WaitFor(() => T.Parked, 30000), "did not park");
        Assert.False(T.Tracking);
        double[] at = Encoders();
        // 300 ticks at 1e7 ticks per turn is about 39 arcseconds.
        Assert.InRange(at[0] - park[0], -300, 300);
        Assert.InRange(at[1] - park[1], -300, 300);
        // The park position is in the configuration file that the next start reads.
        var c = new ConfigCntrl.Config(".");
        c.ReadConfig();
        Assert.Equal(RTelescope.cfg.ParkRawRaAz, c.ParkRawRaAz);
        Assert.Equal(RTelescope.cfg.ParkRawDecAl, c.ParkRawDecAl);
        Click(W, "btUnPark_Click_1");
        Assert.True(ProgramFixture.WaitFor(() => !T.Parked && T.Tracking, 5000), "did not unpark");
        p.OnUi(() => W.StopTracking());
    }

    [Fact]
    public void CatalogueNumbersShowTheirPositionAndMissingOnesAreNotFound()
    {
        TextBox num = (TextBox)Get(W, "TBNGCNum"), desc = (TextBox)Get(W, "TBDescription");
        // NGC0.dat: "00 42 44.35 +41 16 08.6 NGC224 M31 Galaxy ...", J2000, shown as such.
        p.OnUi(() => { ((CheckBox)Get(W, "CBJ2000")).Checked = true; num.Text = "224"; Call(W, "DoNGCThing"); });
        Assert.StartsWith("NGC224", p.OnUi(() => desc.Text));
        Assert.StartsWith("00:42:4", p.OnUi(() => ((TextBox)Get(W, "TBNewRA")).Text));
        Assert.StartsWith("41:16:", p.OnUi(() => ((TextBox)Get(W, "TBNewDec")).Text));
        p.OnUi(() => ((CheckBox)Get(W, "CBJ2000")).Checked = false);
        p.OnUi(() => { num.Text = "1"; Call(W, "DoNGCThing"); });
        Assert.Equal("Not Found", p.OnUi(() => desc.Text));
    }

    [Fact]
    public void ScrollFileAddsTheCurrentPositionAndSteps()
    {
        Synced();
        string file = Path.Combine(CNST.DataPath, "observe.dat");
        File.WriteAllLines(file, new[] { "M13", "NGC1" });
        p.OnUi(() => { Set(W, "ScrollFileName", file); Set(W, "CurrentScrollFileLine", 1); });
        // "Add Line To File" asks for a description in a modal window.
        W.BeginInvoke((Action)(() => Call(W, "BTAddLineToFile_Click", null, EventArgs.Empty)));
        GetStringWind.GetStringWin ask = null;
        Assert.True(ProgramFixture.WaitFor(() => (ask = p.OnUi(() => Application.OpenForms.OfType<GetStringWind.GetStringWin>().FirstOrDefault())) != null, 20000));
        p.OnUi(() => { ask.textBox1.Text = "here"; Call(ask, "OK_Click", null, EventArgs.Empty); });
        // The file grows from 2 to 3 lines, and the new line is the first one.
        Assert.True(ProgramFixture.WaitFor(() => File.ReadAllLines(file).Length == 3, 20000));
        Assert.EndsWith("here", File.ReadAllLines(file)[0]);
        TextBox desc = (TextBox)Get(W, "TBDescription");
        Click(W, "BTNext_Click");
        Assert.Contains("M13", p.OnUi(() => desc.Text));
        // The next line names an NGC object the catalogue doesn't hold: the window stays on M13.
        Click(W, "BTNext_Click");
        // The line counter still advances to 2 even though the lookup fails.
        Assert.Equal(2, (int)Get(W, "CurrentScrollFileLine"));
        Assert.Contains("M13", p.OnUi(() => desc.Text));
        Click(W, "BTPrevious_Click");
        Assert.Equal("here", p.OnUi(() => desc.Text));
    }

    [Fact]
    public void HomingFindsTheHomeSensor()
    {
        p.OnUi(() => W.StopTracking());
        System.Threading.Thread.Sleep(500);
        double tpr = T.AzMotorTicksPerRev;
        // tpr / 120 puts the encoder 3 degrees from zero.
        p.Sim("az =" + tpr / 120);
        Assert.True(ProgramFixture.WaitFor(() => Math.Abs(T.AzMotEncRaw - tpr / 120) < 10, 2000));
        // The motor count puts home 23 degrees away: the search passes the sensor at slew rate
        // and comes back to it at pan rate.
        p.OnUi(() => T.scSetNewAzMotLoc(T.AzMotEncRaw + tpr * 20 / 360, false));
        Click(W, "BTHome_Click_1");
        Click(W.HomeWin, "BTHomePri_Click");
        Assert.True(ProgramFixture.WaitFor(() => T.PrimHomeState == 0, 60000), "still homing");
        p.OnUi(() => W.HomeWin.Hide());
        Assert.False(Homing.HomeFailed);
        // The encoder must end within tpr / 1800 (0.2 degree) of zero, and the motor location
        // within 0.1 degree.
        Assert.InRange(Encoders()[0], -tpr / 1800, tpr / 1800);
        Assert.InRange(T.scAzMotEncLoc, -tpr / 3600, tpr / 3600);
    }
}
