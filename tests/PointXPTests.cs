using System;
using System.Reflection;
using System.Windows.Forms;
using CymeRa;
using MyUtils;
using TelControlns;
using Xunit;

/// <summary>
/// Calibration with the "use PointXP" setting: stars loaded with InitForm's "Load Cal Star" make the
/// PointXP model, and a GoTo through it lands on the star.
/// </summary>
[Collection("Program")]
public class PointXPTests
{
    const double Deg = Math.PI / 180;
    readonly ProgramFixture p;
    public PointXPTests(ProgramFixture p) { this.p = p; }

    static CymeRaWin W => RTelescope.STW;
    static TelControl T => RTelescope.TelCon;
    static object Call(object o, string name) =>
        o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, EventArgs.Empty });
    static T Get<T>(string name) => (T)typeof(CymeRaWin).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(W);

    /// <summary>Types an of-date position into the GotoSync boxes and presses the button.</summary>
    void Press(double ra, double dec, string button) => p.OnUi(() =>
    {
        Get<CheckBox>("CBJ2000").Checked = false;
        Get<TextBox>("TBNewRA").Text = ToStrings.Rads2Timedp(ra, 0);
        Get<TextBox>("TBNewDec").Text = ToStrings.Rads2Degs(dec, 0);
        Call(W, "TBNewRA_Leave");
        Call(W, "TBNewDec_Leave");
        Call(W, button);
    });

    void LoadCalStar(double ra, double dec)
    {
        Press(ra, dec, "BTInit_Click");
        p.OnUi(() => { Call(W.InFm, "BTLoadNewInit_Click"); Call(W.InFm, "ButOK_Click"); });
    }

    void GoTo(double ra, double dec)
    {
        Press(ra, dec, "BTGoTo_Click");
        Assert.True(T.SlewingNow, "the slew did not start");
        Assert.True(ProgramFixture.WaitFor(() => !T.SlewingNow, 60000), "the slew did not end");
    }

    [Fact]
    public void GoToThroughTheModelLandsOnTheStar()
    {
        int old = RTelescope.cfg.Option2Bits;
        RTelescope.cfg.Option2Bits |= 0x40000000;      // on in a new configuration too
        p.OnUi(() => T.ClearAllPXPPoints());
        try
        {
            // Stars south of the zenith, at hour angles 0.5, 0.2 and -0.1.
            Func<double, double> ra = h => (T.LocalSiderealTime + 2 * Math.PI - h * Math.PI / 12) % (2 * Math.PI);
            LoadCalStar(ra(0.5), 20 * Deg);
            // The second star is found 0.2 degrees off in azimuth, and centred by hand.
            GoTo(ra(0.2), 10 * Deg);
            p.Sim("az +5556");
            LoadCalStar(ra(0.2), 10 * Deg);
            Assert.Equal(2, T.PointXP.NumCalPoints);
            double goal = ra(-0.1);
            GoTo(goal, 15 * Deg);
            Assert.True(ProgramFixture.WaitFor(() => Math.Abs(Math.IEEERemainder(T.CurRa - goal, 2 * Math.PI)) < 5e-5 && Math.Abs(T.CurDec - 15 * Deg) < 5e-5, 5000),
                "ended at " + ToStrings.Rads2Time(T.CurRa, 0) + " " + ToStrings.Rads2Degs(T.CurDec, 0));
        }
        finally
        {
            p.OnUi(() => { T.ClearAllPXPPoints(); W.StopTracking(); });
            RTelescope.cfg.Option2Bits = old;
        }
    }
}
