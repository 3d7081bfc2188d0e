/*
 * Drives the program's LX200 server from a plain TCP client on the loopback port in its
 * configuration, reading each reply either by a fixed count or up to the '#' terminator. Num and
 * Hms convert between the protocol's sexagesimal text and hours or degrees, and At checks the
 * reported RA and Dec against a target, with RA wrapping at 24 h. The tests share one running
 * program through the fixture, so the slew test stops tracking in finally before the next test
 * uses the mount.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CymeRa;
using Xunit;

/// <summary>
/// The LX200 TCP server of the running program, driven over a socket on 127.0.0.1 as a
/// planetarium program drives it, against the servo controller stand-in.
/// </summary>
[Collection("Program")]
public class LX200Tests
{
    readonly ProgramFixture p;
    public LX200Tests(ProgramFixture p) { this.p = p; }

    sealed class Client : IDisposable
    {
        readonly TcpClient c = new TcpClient();
        public Client()
        {
            c.Connect("127.0.0.1", RTelescope.cfg.LX200PortNum);
            // With a 3 s receive timeout, a reply that never comes makes ReadByte throw instead of
            // hanging the test.
            c.ReceiveTimeout = 3000;
        }
        public void Send(string s) { byte[] b = Encoding.ASCII.GetBytes(s); c.GetStream().Write(b, 0, b.Length); }
        /// <summary>Reads n characters, or up to '#' when n is 0.</summary>
        public string Read(int n = 0)
        {
            var sb = new StringBuilder();
            // With n = 0 the loop stops at the first '#', so single-character replies without a
            // terminator, such as the "1" from :Sr, must be read with n = 1.
            while (n == 0 ? !sb.ToString().EndsWith("#") : sb.Length < n)
            {
                int b = c.GetStream().ReadByte();
                // -1 means the server closed the socket; the partial text is returned, which is
                // how the handler test sees "".
                if (b < 0) break;
                sb.Append((char)b);
            }
            return sb.ToString();
        }
        public string Ask(string cmd, int n = 0) { Send(cmd); return Read(n); }
        public void Dispose() => c.Close();
    }

    /// <summary>"HH:MM:SS#", "HH:MM.T#", "sDD*MM#" or "sDD*MM:SS#" as a number.</summary>
    static double Num(string s)
    {
        // "+40*00:00#" splits into 40, 00 and 00 and sums to 40 + 0/60 + 0/3600; "12:34.5#" gives
        // 12 + 34.5/60 = 12.575. The sign is applied only after summing.
        string[] f = s.TrimEnd('#').TrimStart('+', '-').Split(':', '*');
        double v = f.Select((x, i) => double.Parse(x, CultureInfo.InvariantCulture) / Math.Pow(60, i)).Sum();
        return s.StartsWith("-") ? -v : v;
    }

    static string Hms(double h)
    {
        // Adding 86400 before the modulo wraps negative hours, e.g. -0.1 h = -360 s becomes 86040
        // s, "23:54:00", and 24 h becomes "00:00:00".
        int t = ((int)Math.Round(h * 3600) + 86400) % 86400;
        return string.Format("{0:00}:{1:00}:{2:00}", t / 3600, t / 60 % 60, t % 60);
    }

    /// <summary>
    /// IEEERemainder by 24 brings the difference into about ±12 h, so 23.999 and 0.001 count as
    /// 0.002 h apart.
    /// </summary>
    static bool Near(double a, double b, double tol) => Math.Abs(Math.IEEERemainder(a - b, 24)) < tol;

    bool At(Client lx, double ra, double dec) =>
        Near(Num(lx.Ask(":GR#")), ra, 0.004) && Math.Abs(Num(lx.Ask(":GD#")) - dec) < 0.03;

    [Fact]
    public void SyncSlewToTheSetTargetAndReadThePosition()
    {
        using (var lx = new Client())
        {
            try
            {
                double lst = Num(lx.Ask(":GS#"));
                // A target 0.3 h of hour angle west of the meridian; adding 24 before % 24 keeps
                // it in [0, 24) when LST < 0.3.
                double ra = (lst - 0.3 + 24) % 24;
                Assert.Equal("1", lx.Ask(":Sr " + Hms(ra) + "#", 1));
                Assert.Equal("1", lx.Ask(":Sd +40*00:00#", 1));
                Assert.Equal("SkySaFairy#", lx.Ask(":CM#"));
                Assert.True(ProgramFixture.WaitFor(() => At(lx, ra, 40), 8000), "not synced: " + lx.Ask(":GR#") + lx.Ask(":GD#"));

                // The encoder status from before the slew; the check after the slew requires both
                // of its first two fields to have changed.
                string before = p.Sim("status");
                ra = (ra - 0.3 + 24) % 24;
                lx.Ask(":Sr " + Hms(ra) + "#", 1);
                lx.Ask(":Sd +45*00:00#", 1);
                Assert.Equal("0", lx.Ask(":MS#", 1));
                Assert.True(ProgramFixture.WaitFor(() => At(lx, ra, 45), 60000), "slew ended at " + lx.Ask(":GR#") + lx.Ask(":GD#"));
                // Zip pairs the first two fields after the slew with those before, and All demands
                // that each pair differs, so both axes must have moved.
                Assert.True(p.Sim("status").Split(' ').Take(2).Zip(before.Split(' '), (a, b) => a != b).All(x => x), "the encoders stayed");

                // The alt-az target: Sz and Sa, then MA.
                double alt = Num(lx.Ask(":GA#")) + 3, az = Num(lx.Ask(":GZ#"));
                // Degrees and whole arc minutes, e.g. az 123.456 gives "123*27". Floor can put the
                // target up to 1' below alt, which is inside the 0.05° tolerance.
                lx.Ask(string.Format(":Sz{0:000}*{1:00}#", Math.Floor(az), Math.Floor(az % 1 * 60)), 1);
                lx.Ask(string.Format(":Sa+{0:00}*{1:00}#", Math.Floor(alt), Math.Floor(alt % 1 * 60)), 1);
                Assert.Equal("0", lx.Ask(":MA#", 1));
                Assert.True(ProgramFixture.WaitFor(() => Math.Abs(Num(lx.Ask(":GA#")) - alt) < 0.05, 30000), "altitude " + lx.Ask(":GA#"));
            }
            finally
            {
                p.OnUi(() => RTelescope.STW.StopTracking());
            }
        }
    }

    [Fact]
    public void ACommandSplitAcrossReadsIsAnswered()
    {
        using (var lx = new Client())
        {
            // A whole :GR# followed by the first half of :GD#; Read stops at the first '#',
            // leaving the "D#" still to be sent.
            string ra = lx.Ask(":GR#:G");
            Assert.Matches(@"^\d\d:\d\d\.\d#$", ra);
            // The pause lets "D#" arrive apart from ":G", so the server has to join the two pieces
            // to answer :GD#.
            Thread.Sleep(300);
            Assert.Matches(@"^[+-]\d\d\*\d\d#$", lx.Ask("D#"));
        }
    }

    [Fact]
    public void AClientIsServedAfterTheHandlerEnded()
    {
        using (var lx = new Client())
            Assert.Equal("", lx.Ask(":Sr#", 1));    // no number: the handler throws and closes the socket
        // A fresh connection after the failed one shows that the server still accepts clients.
        using (var lx = new Client())
            Assert.Matches(@"^\d\d:\d\d\.\d#$", lx.Ask(":GR#"));
    }
}
