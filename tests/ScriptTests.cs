/*
 * Tests the script window, its line parser, a TCP focuser and the IP camera client inside the
 * running program. Each window is made and driven on the UI thread through the fixture's OnUi, and
 * WaitFor polls until a condition holds or its time runs out. The focuser and camera tests start
 * Python simulators on a free port and wait for their first line of output before use. Private
 * fields and handlers are reached by reflection through Get and Click.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CymeRa;
using IPCameraClientNS;
using MyUtils;
using ScriptNS;
using TelControlns;
using Xunit;

/// <summary>The script window runs a script through its own 50 ms timer.</summary>
[Collection("Program")]
public class ScriptTests
{
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
    readonly ProgramFixture p;
    public ScriptTests(ProgramFixture p) { this.p = p; }

    /// <summary>
    /// When o is a Type, this reads a static field with a null target; otherwise it reads an
    /// instance field of o's runtime type. A wrong name makes GetField return null, so the call
    /// throws.
    /// </summary>
    static object Get(object o, string name) => (o as Type ?? o.GetType()).GetField(name, Any).GetValue(o is Type ? null : o);

    [Fact]
    public void ScriptSlewsToEachTargetInTurnAndSkipsAnUnknownLine()
    {
        TelControl tc = RTelescope.TelCon;
        double lat = RTelescope.cfg.SiteLatitude * Math.PI / 180;
        p.OnUi(() =>
        {
            double lst = tc.LocalSiderealTime;
            // If the scope is not yet initialised, it is synced on the meridian (RA equal to LST),
            // 0.1 rad south of the zenith, so the later slews start from a known pointing.
            if (!tc.ScopeInitialized) tc.OffsetInit(new StarReading { Ra = lst, Dec = lat - 0.1 }, false, false);
        });
        double ra0 = p.OnUi(() => tc.CurRa), de0 = p.OnUi(() => tc.CurDec);
        // Both targets are small offsets from the current position, so each slew is short.
        double[] ra = { ra0 - 0.02, ra0 + 0.01 }, de = { de0 - 0.03, de0 - 0.01 };
        Script w = p.OnUi(() =>
        {
            RTelescope.STW.StartScriptWin("");
            Script s = (Script)Get(typeof(CymeRaWin), "ScriptWin");
            // The middle line is an unknown command, which the script is expected to pass over and
            // then go on to the last Slew.
            RichTextBoxText(s, "Slew " + ToStrings.Rads2Time(ra[0]) + " " + ToStrings.Rads2Degs(de[0]) + "\nBogus 1 2\n" +
                "Slew " + ToStrings.Rads2Time(ra[1]) + " " + ToStrings.Rads2Degs(de[1]) + "\n");
            ((System.Windows.Forms.Button)Get(s, "BTPlay")).PerformClick();
            return s;
        });
        try
        {
            // Line 0 is done when the pointer moves on; the last line is done when the script ends.
            Assert.True(ProgramFixture.WaitFor(() => p.OnUi(() => (int)Get(w, "LinePtr")) > 0, 120000), "stuck on the first slew");
            // Dist is in radians, so 0.005 is about 0.29 degrees.
            double d = p.OnUi(() => Dist(tc.CurRa, tc.CurDec, ra[0], de[0]));
            Assert.True(d < 0.005, "the first slew ended " + d + " rad from its target");
            Assert.True(ProgramFixture.WaitFor(() => !p.OnUi(() => w.ScriptRunning), 120000), "the script did not end");
            d = p.OnUi(() => Dist(tc.CurRa, tc.CurDec, ra[1], de[1]));
            Assert.True(d < 0.005, "the second slew ended " + d + " rad from its target");
        }
        finally
        {
            // Runs even when an assertion fails, so later tests in the collection find the window
            // closed and the motors stopped.
            p.OnUi(() => { w.Close(); tc.StopScopeMotors(); });
        }
    }

    /// <summary>
    /// Great-circle angle by the spherical law of cosines. For the same point the sum is sin² +
    /// cos² = 1, but rounding can push it slightly above 1, where Acos gives NaN; Math.Min clamps
    /// it.
    /// </summary>
    static double Dist(double ra1, double de1, double ra2, double de2) =>
        Math.Acos(Math.Min(1, Math.Sin(de1) * Math.Sin(de2) + Math.Cos(de1) * Math.Cos(de2) * Math.Cos(ra1 - ra2)));

    static void RichTextBoxText(Script s, string text) => ((System.Windows.Forms.RichTextBox)Get(s, "TBScriptFile")).Text = text;

    [Fact]
    public void ParseLineReadsCoordinatesPathsAndDropsComments()
    {
        // The parser needs no window: only the form's fields, none of its controls.
        Script s = (Script)FormatterServices.GetUninitializedObject(typeof(Script));
        MethodInfo parse = typeof(Script).GetMethod("ParseLine", Any);
        Func<string, object[]> run = ln =>
        {
            // Reflection copies ref and out results back into the array, so a[1] to a[5] hold the
            // parsed values, and the return value then replaces the line in a[0].
            object[] a = { ln, 0d, 0d, 0d, "", "" };
            a[0] = parse.Invoke(s, a);
            return a;
        };
        object[] r = run("Slew 10:30:00 -45:30:00");
        Assert.Equal("Slew", r[0]);
        // 10:30:00 is read as hours: 10.5 × π/12 ≈ 2.749 rad.
        Assert.Equal(10.5 * Math.PI / 12, (double)r[1], 9);
        Assert.Equal(-45.5 * Math.PI / 180, (double)r[2], 9);
        // A comma and a space between the coordinates part them as a space does.
        Assert.Equal(-45.5 * Math.PI / 180, (double)run("Slew 10:30:00, -45:30:00")[2], 9);

        // Extra spaces and everything after ';' are dropped, and the third number lands in a[3].
        r = run("Pan  10:30:00   45:30:00 2.5 ; pan slowly, 7");
        Assert.Equal("Pan", r[0]);
        Assert.Equal(45.5 * Math.PI / 180, (double)r[2], 9);
        Assert.Equal(2.5, r[3]);

        // SlewAltAz reads its first value as degrees, not hours: 180:00:00 gives π.
        r = run("SlewAltAz 180:00:00 60:30:00");
        Assert.Equal(Math.PI, (double)r[1], 9);
        Assert.Equal(60.5 * Math.PI / 180, (double)r[2], 9);

        // The subcommand comes back lowercased, and the path keeps its inner space.
        r = run("Camera SaveImage /tmp/my images/DefaultPS_001.fit");
        Assert.Equal("saveimage", r[4]);
        Assert.Equal("/tmp/my images/DefaultPS_001.fit", r[5]);
        Assert.Equal(@"C:\img\a.fit", run(@"Camera SaveImage C:\img\a.fit")[5]);
        Assert.Equal("", run("Camera Expose 5")[5]);
        Assert.Equal(5d, run("Camera Expose 5")[1]);
    }

    [Fact]
    public void FocuserMovesToTheTypedPositionAndReportsIt()
    {
        int port = ProgramFixture.FreePort();
        Process sim = Process.Start(new ProcessStartInfo("python3", "\"" + ProgramFixture.Stub("focuser/focusersim.py") + "\" --rate 1 --port " + port)
        { UseShellExecute = false, RedirectStandardOutput = true });
        Script w = null;
        try
        {
            // Blocks until the simulator prints its first line, meaning it is listening.
            sim.StandardOutput.ReadLine();
            RTelescope.cfg.FocuserTCP_Port = port;    // Setup: "CymeRa TCP Focuser Port"
            w = p.OnUi(() =>
            {
                RTelescope.STW.StartScriptWin("");
                Script s = (Script)Get(typeof(CymeRaWin), "ScriptWin");
                Click(s, "BTConnectFocuser_Click");
                ((TextBox)Get(s, "TBFocusMoveTo")).Text = "254";
                Click(s, "BTMoveFocuserTo_Click");
                return s;
            });
            // 254 microns: the window sends 0.01 inch and shows what the focuser reports.
            string shown = "";
            // The trailing space in "Position=254 " keeps a longer number such as 2540 from
            // matching.
            Assert.True(ProgramFixture.WaitFor(() => (shown = p.OnUi(() => ((Label)Get(w, "LBFocuserStatus")).Text)).Contains("Position=254 "), 10000), shown);
        }
        finally
        {
            // Resets the port so later tests do not reach the killed simulator.
            RTelescope.cfg.FocuserTCP_Port = 0;
            if (w != null) p.OnUi(() => w.Close());
            if (!sim.HasExited) sim.Kill();
        }
    }

    /// <summary>
    /// Calls the private handler directly, with a null sender and empty args, without going through
    /// the button.
    /// </summary>
    static void Click(object o, string handler) => o.GetType().GetMethod(handler, Any).Invoke(o, new object[] { null, EventArgs.Empty });

    [Fact]
    public void IPCameraExposesAndTransfersTheImage()
    {
        int port = ProgramFixture.FreePort();
        // The camera comes up after the client, which keeps trying to connect.
        IPCameraClient cam = new IPCameraClient("127.0.0.1", port, false);
        Process sim = Process.Start(new ProcessStartInfo("python3", "\"" + ProgramFixture.Stub("cameras/camsim.py") + "\" --http 0 --size 200 150 --ip " + port)
        { UseShellExecute = false, RedirectStandardOutput = true });
        string img = Path.Combine(Path.GetTempPath(), "ipcam" + port + ".fit");
        try
        {
            sim.StandardOutput.ReadLine();
            cam.StartExposure(img, 0.5, false, 1);
            // Reading the status asks the camera for it, as the script window's timer does.
            Assert.True(ProgramFixture.WaitFor(() => (cam.CameraStatus & IPCameraClient.CameraStates.cameraImageReady) != 0 && cam.GotImage, 20000),
                "no image: " + IPCameraClient.CameraStateToString(cam.CamStat));
            byte[] fits = File.ReadAllBytes(img);
            // FITS data comes in 2880-byte blocks, and the first 80-byte card must be SIMPLE = T.
            // NAXIS1 = 200 matches the simulator's --size width.
            Assert.Equal(0, fits.Length % 2880);
            Assert.StartsWith("SIMPLE  =                    T", System.Text.Encoding.ASCII.GetString(fits, 0, 80));
            Assert.Contains("NAXIS1  =                  200", System.Text.Encoding.ASCII.GetString(fits, 0, 2880));
        }
        finally
        {
            IPCameraClient.KillMe = true;
            if (!sim.HasExited) sim.Kill();
            File.Delete(img);
        }
    }
}
