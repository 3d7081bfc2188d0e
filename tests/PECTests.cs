/*
 * Checks the PEC table round trip, AutoPEC learning and playback, and the RA rate offset. Private
 * window handlers and fields are reached by reflection and run on the window thread through OnUi.
 * The AutoPEC test steps an APECControl by hand over an uninitialized TelControl, without the
 * running engine. Each test puts back the state it changed: a zero PEC table, a zero RARateAdder,
 * and closed windows.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Cymera;
using CymeRa;
using TelControlns;
using Xunit;

/// <summary>The controller's PEC table, AutoPEC and the tracking-rate offsets.</summary>
[Collection("Program")]
public class PECTests
{
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
    readonly ProgramFixture p;
    public PECTests(ProgramFixture p) { this.p = p; }

    [Fact]
    public void PECTableGoesToTheControllerAndComesBack()
    {
        TelControl tc = RTelescope.TelCon;
        double[] t = new double[256];
        // Whole numbers from rounded 3cos over one period, less 1 on every seventh cell, e.g. t[0]
        // = 2 and t[64] = 0, so the table is uneven and compared exactly.
        for (int i = 0; i < 256; i++) t[i] = Math.Round(3 * Math.Cos(i * Math.PI / 128)) - (i % 7 == 0 ? 1 : 0);
        Assert.True(tc.scSendPECTable(t));
        Assert.Equal(t, tc.scReceivePECTable());
        // A zero table leaves the controller without PEC for later tests.
        Assert.True(tc.scSendPECTable(new double[256]));
    }

    [Fact]
    public void ThePECWindowGetsTheReplyToItsOwnCommandAfterTheSatelliteWindowsCommand()
    {
        TelControl tc = RTelescope.TelCon;
        CymeRaWin w = RTelescope.STW;
        p.OnUi(() =>
        {
            typeof(CymeRaWin).GetMethod("BTSatTrack_Click", Any).Invoke(w, new object[] { null, EventArgs.Empty });
            typeof(CymeRaWin).GetMethod("BTPECControl_Click", Any).Invoke(w, new object[] { null, EventArgs.Empty });
        });
        var pec = (PECGraph)typeof(CymeRaWin).GetField("PECG", Any).GetValue(w);
        try
        {
            // The satellite window posts its XXN command and reads no reply.
            typeof(SatTracking).GetMethod("SendString", Any).Invoke(w.SatTrackWin, new object[] { "XXN" + tc.scXBits + "\r" });
            // Waiting until the XXN reply has landed means it is pending when the PEC window sends
            // its own command.
            Assert.True(ProgramFixture.WaitFor(() => tc.scASCOMReturnString.Length > 0, 3000));
            // The YXM reply has to start with "M" rather than being the satellite window's
            // leftover reply.
            Assert.StartsWith("M", (string)typeof(PECGraph).GetMethod("SendString", Any).Invoke(pec, new object[] { "YXM\r" }));
        }
        finally
        {
            p.OnUi(() => pec.Close());
        }
    }

    [Fact]
    public void AutoPECLearnsTheGuidersCorrectionsAndPlaysThemBack()
    {
        // APECControl reads only the RA motor encoder of the engine, so a bare one does.
        var tc = (TelControl)FormatterServices.GetUninitializedObject(typeof(TelControl));
        var ap = new APECControl(tc, null, false);
        // 10 arcsec in radians, about 4.848e-5.
        const double A = 10 * 4.84813681109536e-06;    // the corrections follow a 10" sine
        // Each cell's pulse is the increment E(n+1) - E(n), so the learned table should follow
        // E(i+1).
        Func<int, double> E = k => A * Math.Sin(2 * Math.PI * k / 180);
        ap.APECStatus = 1;                              // learn, from the next worm zero on
        // n carries over between runs, so the second run continues the worm angle where the first
        // one stopped.
        int n = 0;
        Action<int, bool> run = (cells, pulse) =>
        {
            // As the engine's tick and RTelescope.PulseGuide do: worm angle, then a guide pulse.
            for (int end = n + cells; n < end; n++)
            {
                // Each step moves the encoder by 1/180 of a worm turn, which is one cell.
                tc.AzMotEncRaw = n * ap.TicksPerWormRev / 180.0;
                ap.UpdateWormAngleAndDataPoint(0);
                if (pulse) ap.NewDataPoint(E(n + 1) - E(n));
            }
        };
        // 730 cells are four whole turns plus ten more cells, giving full turns to average after
        // learning starts.
        run(4 * 180 + 10, true);
        Assert.True(ap.AverageHasATableInIt);
        // Each cell must be within ±0.05A, about ±0.5".
        for (int i = 0; i < 180; i++) Assert.InRange(ap.APECTableAveraged[i] - E(i + 1), -0.05 * A, 0.05 * A);

        ap.APECStatus = 4;                              // correct
        ap.BumplessIndex = AutoPEC.FindNextBumplessCell(ap.APECTableAveraged, ap.ThisIDX);
        run(180, false);
        Assert.Equal(8, ap.APECStatus & 8);
        // The offset is the negated table value LagValInt cells ahead; +180 keeps the index
        // nonnegative and %180 wraps it, e.g. ThisIDX 175 with lag 10 gives cell 5.
        Assert.Equal(-ap.APECTableAveraged[(ap.ThisIDX + ap.LagValInt + 180) % 180], ap.CurrentOffsetValue);
    }

    [Fact]
    public void RateAdjustTurnsAnObservedDriftIntoARateTheEngineApplies()
    {
        TelControl tc = RTelescope.TelCon;
        CymeRaWin w = RTelescope.STW;
        tc.RARateAdder = 0;
        p.OnUi(() => typeof(CymeRaWin).GetMethod("BTOffsetRates_Click", Any).Invoke(w, new object[] { null, EventArgs.Empty }));
        var ra = (RateAdjust)typeof(CymeRaWin).GetField("RateWin", Any).GetValue(w);
        try
        {
            // The star drifted 240" east in 2 minutes: the counter-rate is -2"/s.
            p.OnUi(() =>
            {
                ((TextBox)typeof(RateAdjust).GetField("TBDriftTimeRA", Any).GetValue(ra)).Text = "2";
                ((TextBox)typeof(RateAdjust).GetField("TBDriftDistRA", Any).GetValue(ra)).Text = "240";
                typeof(RateAdjust).GetMethod("BTCalcRA_Click", Any).Invoke(ra, new object[] { null, EventArgs.Empty });
            });
            // 240" over 120 s gives -2"/s, which is -9.696e-6 rad/s.
            Assert.Equal(-2 * 4.84813681109536e-06, tc.RARateAdder, 12);
            Assert.Equal("-2", p.OnUi(() => ((TextBox)typeof(RateAdjust).GetField("TBRARate", Any).GetValue(ra)).Text));

            // The engine moves its RA goal by the offset rate each pass.
            double h0 = tc.RealRADecGoal.HrAz;
            var sw = Stopwatch.StartNew();
            Thread.Sleep(3000);
            double rate = (tc.RealRADecGoal.HrAz - h0) / sw.Elapsed.TotalSeconds;
            // Because the adder is negative, 1.2× is the lower bound: about [-1.16e-5, -7.76e-6]
            // rad/s.
            Assert.InRange(rate, 1.2 * tc.RARateAdder, 0.8 * tc.RARateAdder);
        }
        finally
        {
            tc.RARateAdder = 0;
            p.OnUi(() => ra.Close());
        }
    }
}
