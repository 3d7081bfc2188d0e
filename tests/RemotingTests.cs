extern alias hpgl;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading.Tasks;
using CymeRa;
using Xunit;

/// <summary>
/// The ASCOM driver of 003 (CymeRa.Telescope) finds the running program
/// by its process name and reads RA/Dec from the RTelescope that the start publishes.
/// </summary>
public class RemotingTests
{
    [Fact]
    public void DriverReadsThePositionFromTheRunningProgram()
    {
        string bin = Path.GetDirectoryName(typeof(Ui).Assembly.Location);
        // Started as cymera.sh starts it: under a copy of mono named CymeRaExe.
        string dir = Path.Combine(Path.GetTempPath(), "cymeraexe" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string mono = Path.Combine(dir, "CymeRaExe");
        File.Copy("/usr/bin/mono", mono);
        Process.Start("chmod", "+x " + mono).WaitForExit();
        var program = Process.Start(new ProcessStartInfo(mono, "\"" + Path.Combine(bin, "CymeRaExe.exe") + "\"") { UseShellExecute = false });
        try
        {
            Assert.True(ProgramFixture.WaitFor(() => Listening(8000), 60000), "nothing serves port 8000");
            var scope = new hpgl::CymeRa.Telescope();
            // The program answers 0 until its first pass has connected it to the (fake) servos.
            double ra = 0, dec = 0;
            Assert.True(ProgramFixture.WaitFor(() => (ra = scope.RightAscension) != 0 && (dec = scope.Declination) != 0, 60000), "the driver read no position");
            Assert.InRange(ra, 0.0, 24.0);
            Assert.InRange(dec, -90.0, 90.0);
            // A second driver object shares the first one's connection.
            var second = new hpgl::CymeRa.Telescope();
            Assert.NotEqual(0, second.RightAscension);
            Assert.NotEqual(0, scope.RightAscension);
        }
        finally
        {
            program.Kill();
            program.WaitForExit();
            Directory.Delete(dir, true);
        }
    }

    static bool Listening(int port)
    {
        try { using (new TcpClient("127.0.0.1", port)) return true; }
        catch (SocketException) { return false; }
    }
}

/// <summary>The ASCOM surface through remoting, as Program.Main publishes the program that runs on the controller stand-in.</summary>
[Collection("Program")]
public class RemotingSurfaceTests
{
    readonly ProgramFixture p;
    public RemotingSurfaceTests(ProgramFixture p) { this.p = p; }

    [Fact]
    public void SyncReturnsAndARefusalReachesTheClientWithTheProgramsText()
    {
        int port = ProgramFixture.FreePort();
        var channel = new TcpChannel(new Hashtable { ["name"] = "surface", ["port"] = port }, null, null);
        ChannelServices.RegisterChannel(channel, false);
        RemotingServices.Marshal(p.Scope, "STelescope", typeof(STelescopeDef.ISTelescope));
        var s = (STelescopeDef.ISTelescope)Activator.GetObject(typeof(STelescopeDef.ISTelescope), "tcp://127.0.0.1:" + port + "/STelescope");
        bool tracking = s.Tracking;
        try
        {
            double ra = s.RightAscension, dec = s.Declination + 10.0 / 60;
            Assert.True(Task.Run(() => s.SyncToCoordinates(ra, dec)).Wait(20000), "the sync did not return");
            Assert.True(ProgramFixture.WaitFor(() => Math.Abs(s.Declination - dec) < 0.01, 20000), "Dec " + s.Declination + ", synced to " + dec);

            s.Tracking = true;
            Assert.StartsWith("CymeRa Says: Can't SetPark", Assert.ThrowsAny<Exception>(() => s.SetPark()).Message);

            // Parked, a sync is refused with the program's own exception, not the window thread's wrapper.
            s.Tracking = false;
            s.SetPark();
            s.Park();
            Assert.True(ProgramFixture.WaitFor(() => s.AtPark, 30000), "did not park");
            var e = Assert.Throws<MyException>(() => s.SyncToCoordinates(ra, dec));
            Assert.Equal("CymeRa Says: Can't SyncToCoordinates scope when Parked!", e.Message);
            Assert.Equal(unchecked((int)0x80040409), e.HResult);
            Assert.Equal(unchecked((int)0x80040418), Assert.Throws<MyException>(() => s.SyncToAltAz(180, 45)).HResult);
            s.Unpark();
            Assert.True(ProgramFixture.WaitFor(() => !s.AtPark, 10000), "did not unpark");
        }
        finally
        {
            s.Tracking = tracking;
            RemotingServices.Disconnect(p.Scope);
            ChannelServices.UnregisterChannel(channel);
        }
    }
}
