using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ConfigCntrl;
using MyUtils;
using ServoCommNS;
using Xunit;

// The comm layer against the servo controller stand-in (stubs/servo/servosim.py on a pty).
// Mono opens the pty only with the shim stubs/servo/ptyshim.c preloaded (LD_PRELOAD).
public class ServoCommTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "servo" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
    readonly string oldDataPath = CNST.DataPath;
    Process sim;
    ServoComm sc;

    public ServoCommTests()
    {
        Directory.CreateDirectory(dir);
        CNST.DataPath = dir;
    }

    public void Dispose()
    {
        // sc stays null in the frame-only test, which opens no port.
        if (sc != null) sc.scDisablePort();
        if (sim != null && !sim.HasExited)
        {
            sim.Kill();
            sim.WaitForExit();
        }
        CNST.DataPath = oldDataPath;
        Directory.Delete(dir, true);
    }

    string StartSim(string args)
    {
        // Checked first, so a missing shim fails with its reason instead of a later port error.
        Assert.True((Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "").Contains("ptyshim"),
            "Mono can't open a pty unless stubs/servo/ptyshim.c is preloaded (stubs/servo/withshim.sh)");
        string link = dir + "servo";
        var psi = new ProcessStartInfo("python3", "\"" + ProgramFixture.Stub("servo/servosim.py") + "\" " + link + " " + args);
        psi.UseShellExecute = false;
        psi.RedirectStandardInput = true;
        psi.RedirectStandardOutput = true;
        sim = Process.Start(psi);
        Assert.StartsWith("servosim ready", sim.StandardOutput.ReadLine());
        return link;
    }

    /// <summary>
    /// A timeout is not reported here; callers assert the condition afterwards, so a timeout fails
    /// there.
    /// </summary>
    static void WaitFor(Func<bool> cond, int ms)
    {
        var sw = Stopwatch.StartNew();
        while (!cond() && sw.ElapsedMilliseconds < ms) Thread.Sleep(20);
    }

    class Probe : ServoComm
    {
        internal int Passes;
        internal override void TelControlTimer(bool forced)
        {
            Passes++;
        }
    }

    /// <summary>
    /// The frame is a 0xA9 header, the alt motor count in bytes 1–4 and the az count in bytes 5–8
    /// (machine byte order), then a checksum in bytes 39–40. For example, if bytes 0..38 sum to
    /// 0x1F3, then b[39] = 0xF3 and b[40] = (byte)~1 = 0xFE.
    /// </summary>
    static byte[] Frame(int alMot, int azMot)
    {
        byte[] b = new byte[41];
        b[0] = 0xA9;
        BitConverter.GetBytes(alMot).CopyTo(b, 1);
        BitConverter.GetBytes(azMot).CopyTo(b, 5);
        b[20] = 17;
        int sum = 0;
        for (int i = 0; i < 39; i++) sum += b[i];
        b[39] = (byte)sum;
        b[40] = (byte)~(sum >> 8);
        return b;
    }

    [Fact]
    public void EngineReadsTheStandInsEncodersAndMovesThem()
    {
        string link = StartSim("--az 2500000 --al 1000000");
        Config cfg = new Config(".");
        cfg.CreateDefault();
        cfg.ReadConfig();
        cfg.ComPort = link;
        // What TelControl's constructor does with its ServoComm part.
        var tc = new Probe();
        sc = tc;
        tc.scSetupCfg(cfg);
        tc.scInitPort(cfg.ComPort, cfg.OptionBits, cfg.TimeInterval);
        WaitFor(() => tc.scReceivedFirst && tc.scGotControllerConfig, 8000);
        Assert.False(tc.scFakeA);
        Assert.True(tc.scGotControllerConfig);
        Assert.Equal(12.5, tc.scCymeRaVersion);
        Assert.Equal(2500000, tc.AzMotEncRaw);
        Assert.Equal(1000000, tc.AlMotEncRaw);
        Assert.Equal(819, tc.AlScpEncRaw);   // 8192 scope ticks a turn vs 1e7 motor ticks
        Assert.Equal(tc.AzMotEncRaw + tc.scAzMotOffset, tc.scAzMotEncLoc);

        // Encoders moved at the controller show up; a commanded move is carried out.
        sim.StandardInput.WriteLine("az 3000000");
        WaitFor(() => tc.AzMotEncRaw == 3000000, 3000);
        Assert.Equal(3000000, tc.AzMotEncRaw);
        double goal = tc.scAlMotEncLoc - 20000;
        tc.scMoveAlMotLoc(goal, 400000);
        WaitFor(() => tc.scAlMotEncLoc == goal && tc.scAlStopped, 5000);
        Assert.Equal(goal, tc.scAlMotEncLoc);
        Assert.True(tc.scAlStopped);
        Assert.False(tc.scTimeOutA);
        Assert.True(tc.Passes > 0);
    }

    [Fact]
    public void StatusFrameWithBadChecksumIsRejected()
    {
        var p = new Probe();
        byte[] bad = Frame(1000, 2000);
        // One wrong checksum byte must leave the readings, scGifb, the timer count and
        // scReceivedFirst untouched.
        bad[39]++;
        p.GetInfoFromBinaryResponse(bad);
        Assert.Equal(0, p.AzMotEncRaw);
        Assert.Equal(0, p.scGifb);
        Assert.Equal(0, p.Passes);
        Assert.False(p.scReceivedFirst);

        p.GetInfoFromBinaryResponse(Frame(1000, 2000));
        Assert.Equal(2000, p.AzMotEncRaw);
        Assert.Equal(1000, p.AlMotEncRaw);
        Assert.Equal(1, p.Passes);
        Assert.True(p.scReceivedFirst);
    }

    [Fact]
    public void SilentControllerLeadsToTimeout()
    {
        string link = StartSim("--quiet");
        Config cfg = new Config(".");
        cfg.CreateDefault();
        cfg.ReadConfig();
        var p = new Probe();
        sc = p;
        p.scSetupCfg(cfg);
        p.scInitPort(link, cfg.OptionBits, 100);
        Assert.True(p.scIsInitialized);
        Assert.False(p.scFakeA);
        WaitFor(() => p.scTimeOutA, 6000);
        Assert.True(p.scTimeOutA);
        Assert.False(p.scReceivedFirst);
        Assert.Equal(0, p.Passes);
    }
}
