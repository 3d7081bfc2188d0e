using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ConfigCntrl;
using CymeRa;
using MyUtils;
using Xunit;

/// <summary>
/// The program started in this process as Main starts it (its data folder in a temp folder, the
/// shipped catalogues copied there), against the servo controller stand-in, with the main window's
/// message loop on the test run's window thread (Ui). RTelescope's state is static, so one run of the tests shares one
/// program: test classes that need it join the "Program" collection.
/// </summary>
public sealed class ProgramFixture : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "cymera" + Guid.NewGuid().ToString("N")) + "/";
    public readonly string Link;
    public RTelescope Scope;
    readonly Process sim;

    public ProgramFixture()
    {
        CNST.ArrangePathNamesForLinux();
        string old = CNST.CymeRaDataPath;
        foreach (FieldInfo f in typeof(CNST).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            if (f.FieldType == typeof(string) && !f.IsLiteral && ((string)f.GetValue(null) ?? "").StartsWith(old))
                f.SetValue(null, Root + ((string)f.GetValue(null)).Substring(old.Length));
        Program.InstallData();
        Link = Root + "servo";
        var psi = new ProcessStartInfo("python3", "\"" + Stub("servo/servosim.py") + "\" " + Link)
        { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
        sim = Process.Start(psi);
        sim.StandardOutput.ReadLine();
        var c = new Config(".");
        c.CreateDefault();
        c.WriteConfig("ComPort", Link);
        // Made on the test run's window thread, whose message loop then runs the main window.
        Ui.Run(() =>
        {
            Scope = new RTelescope(".");
        });
        WaitFor(() => RTelescope.bConnected, 30000);
        Assert.True(RTelescope.bConnected, "the program did not connect to the controller stand-in");
    }

    /// <summary>The path of a stand-in under stubs/, found above the test folder.</summary>
    public static string Stub(string f)
    {
        for (string d = Path.GetDirectoryName(typeof(Ui).Assembly.Location); d != null; d = Path.GetDirectoryName(d))
            if (File.Exists(Path.Combine(d, "stubs", f))) return Path.Combine(d, "stubs", f);
        throw new FileNotFoundException(f);
    }

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Runs f on the main window's thread, as a button handler runs.</summary>
    public T OnUi<T>(Func<T> f) => (T)RTelescope.STW.Invoke(f);
    public void OnUi(Action a) => RTelescope.STW.Invoke(a);

    /// <summary>Sends a line to the stand-in's control input (e.g. "az +2000"); returns its answer.</summary>
    public string Sim(string line)
    {
        sim.StandardInput.WriteLine(line);
        return sim.StandardOutput.ReadLine();
    }

    public static bool WaitFor(Func<bool> cond, int ms)
    {
        var sw = Stopwatch.StartNew();
        while (!cond())
        {
            if (sw.ElapsedMilliseconds > ms) return false;
            Thread.Sleep(50);
        }
        return true;
    }

    public void Dispose()
    {
        // As the ASCOM CommandString "CloseCalreBex" closes it: no question asked.
        RTelescope.STW.ForceClose = true;
        WaitFor(() => RTelescope.STW.IsDisposed, 20000);
        if (!sim.HasExited) sim.Kill();
        try { Directory.Delete(Root, true); } catch { }
    }
}

[CollectionDefinition("Program")]
public class ProgramCollection : ICollectionFixture<ProgramFixture>
{
}
