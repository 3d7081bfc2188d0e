using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ConfigCntrl;
using CymeRa;
using MyUtils;
using Xunit;

/// <summary>
/// The setup dialog opened as the Config tab's button opens it, its OK/Cancel, the backup
/// file, and what the main window takes from the saved configuration.
/// </summary>
[Collection("Program")]
public class SetupTests
{
    readonly ProgramFixture p;
    public SetupTests(ProgramFixture p) { this.p = p; }

    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
    static T Get<T>(object o, string n) => (T)o.GetType().GetField(n, Any).GetValue(o);
    static void Call(object o, string n, params object[] a) => o.GetType().GetMethod(n, Any).Invoke(o, a);
    static string CfgFile => CNST.DataPath + "CymeRa.cfg";

    IAsyncResult shown;

    /// <summary>Clicks the main window's "Change Config!" and waits for the dialog and its port scan.</summary>
    SetupDia Open()
    {
        shown = RTelescope.STW.BeginInvoke((Action)(() => Call(RTelescope.STW, "SetUpDiaP")));
        SetupDia d = null;
        Assert.True(ProgramFixture.WaitFor(() => (d = p.OnUi(() => Application.OpenForms.OfType<SetupDia>().FirstOrDefault(f => f.Visible))) != null, 10000));
        Assert.True(ProgramFixture.WaitFor(() => p.OnUi(() => Get<bool>(d, "WorkIsDone")), 10000), "the port scan did not end");
        return d;
    }

    /// <summary>Types into a box and leaves it, as the user does.</summary>
    static void Type(SetupDia d, string box, string text)
    {
        Get<TextBox>(d, box).Text = text;
        Call(d, box + "_Leave", null, EventArgs.Empty);
    }

    void Press(SetupDia d, string button)
    {
        p.OnUi(() => Get<Button>(d, button).PerformClick());
        // SetUpDiaP has returned, having saved and applied what OK kept.
        Assert.True(ProgramFixture.WaitFor(() => shown.IsCompleted, 10000));
    }

    /// <summary>Clicks a button whose handler asks for a file, and gives that name in the file dialog.</summary>
    void Choose(SetupDia d, string button, string file)
    {
        IAsyncResult click = d.BeginInvoke((Action)(() => Call(d, button + "_Click", null, EventArgs.Empty)));
        Form f = null;
        Assert.True(ProgramFixture.WaitFor(() => (f = p.OnUi(() => Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "DialogForm"))) != null, 10000));
        p.OnUi(() => f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file);
        // Not waited for: a missing file is reported in a message box that waits for the user.
        f.BeginInvoke((Action)(() => f.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick()));
        Assert.True(ProgramFixture.WaitFor(() => click.IsCompleted, 10000), "the file dialog stayed open");
    }

    [Fact]
    public void ChangedSettingsAreSavedShownAfterRestartAndRestoredFromBackup()
    {
        string backup = p.Root + "setup-backup.cfg";
        Config old = new Config(".");
        old.ReadConfig();

        // Cancel leaves the file as it was.
        byte[] before = File.ReadAllBytes(CfgFile);
        SetupDia d = Open();
        p.OnUi(() => Type(d, "TBLatitude", "12:30:00"));
        Press(d, "Cancel");
        Assert.Equal(before, File.ReadAllBytes(CfgFile));

        // Save BU: the settings as they are, to a file outside the data folder.
        d = Open();
        Choose(d, "BTSaveBU", backup);
        p.OnUi(() =>
        {
            Config s = Get<Config>(d, "scfg");
            Type(d, "TBLatitude", "12:30:00");
            Type(d, "TBLongitude", "100:15:00");
            Type(d, "TBAzGain", "0.75");
            Get<RadioButton>(d, "RBPreciseEnc").Checked = true;
            Get<RadioButton>(d, "RBUseDSSCamera").Checked = true;
            // A bad number is refused and the box shows the stored value again.
            Type(d, "tbCommTime", "1.2.");
            Assert.Equal(s.TimeInterval.ToString(), Get<TextBox>(d, "tbCommTime").Text);
            // The port list holds this machine's ports and the stand-in's link, which stays chosen.
            ComboBox ports = Get<ComboBox>(d, "CommPortSelector");
            Assert.StartsWith(p.Link, ports.SelectedItem.ToString());
            Assert.All(SerialPortNames(), n => Assert.Contains(ports.Items.Cast<object>(), i => i.ToString().StartsWith(n)));
        });
        Press(d, "ButOk");

        // What OK wrote is what a new start reads.
        Config saved = new Config(".");
        saved.ReadConfig();
        Assert.Equal(12.5, saved.SiteLatitude, 6);
        Assert.Equal(-100.25, saved.SiteLongitude, 6);
        Assert.Equal(0.75, saved.AzErrorGain, 6);
        Assert.NotEqual(0, saved.OptionBits & CNST.PreciseMode);
        Assert.NotEqual(0, saved.Option3Bits & CNST.UseDSSCamera);
        Assert.Equal(old.TimeInterval, saved.TimeInterval);
        Assert.Equal(p.Link, saved.ComPort);
        // The running program took them too.
        Assert.Equal(12.5, RTelescope.cfg.SiteLatitude, 6);
        Assert.Equal(12.5 * Math.PI / 180, RTelescope.TelCon.ScopeLatitude, 6);
        Assert.True(RTelescope.bConnected);
        // The dialog of the next start shows them.
        SetupDia again = New(saved);
        p.OnUi(() =>
        {
            Assert.Equal("12:30:00", Get<TextBox>(again, "TBLatitude").Text);
            Assert.Equal("100:15:00", Get<TextBox>(again, "TBLongitude").Text);
            again.Dispose();
        });

        // Load BU brings the old settings back, and OK saves them.
        d = Open();
        Choose(d, "BTLoadBU", backup);
        Assert.Equal(old.SiteLatitude, p.OnUi(() => MyUtil.MyConvertToDouble(Get<TextBox>(d, "TBLatitudeDecimal").Text)), 5);
        Press(d, "ButOk");
        saved = new Config(".");
        saved.ReadConfig();
        Assert.Equal(old.SiteLatitude, saved.SiteLatitude, 6);
        Assert.Equal(old.SiteLongitude, saved.SiteLongitude, 6);
        Assert.Equal(old.AzErrorGain, saved.AzErrorGain, 6);
        Assert.Equal(old.OptionBits, saved.OptionBits);
        Assert.Equal(old.SiteLatitude, RTelescope.cfg.SiteLatitude, 6);
    }

    static string[] SerialPortNames() => System.IO.Ports.SerialPort.GetPortNames();

    /// <summary>A dialog made as RTelescope.SetupDialog makes it, once its port scan has ended.</summary>
    SetupDia New(Config c)
    {
        SetupDia d = p.OnUi(() => new SetupDia(c));
        Assert.True(ProgramFixture.WaitFor(() => p.OnUi(() => Get<bool>(d, "WorkIsDone")), 10000));
        return d;
    }

    /// <summary>
    /// The ASCOM SetupDialog opens the dialog without the engine: the horizon chart still draws the
    /// profile, its point red on the green interpolated line.
    /// </summary>
    [Fact]
    public void HorizonChartDrawsWithoutTheEngine()
    {
        Config c = new Config(".");
        c.ReadConfig();
        File.WriteAllText(p.Root + "one.hrz", "45,30");
        c.HorFile.LoadHorizonFile(p.Root + "one.hrz");
        SetupDia d = New(c);
        p.OnUi(() =>
        {
            Call(d, "DoHorizonScreen", Get<Graphics>(d, "AltGraph"));
            // Altitude 30 is 100 pixels from the centre; azimuth 45 up right, 135 down right.
            float m = Get<PictureBox>(d, "PBAltLimit").Height / 2f, r = 100 * (float)Math.Sqrt(0.5);
            Bitmap b = Get<Bitmap>(d, "AltGraphImage");
            Assert.Equal(Color.Red.ToArgb(), b.GetPixel((int)(m + r), (int)(m - r) - 1).ToArgb());
            Assert.Equal(Color.Green.ToArgb(), b.GetPixel((int)(m + r), (int)(m + r) - 1).ToArgb());
            d.Dispose();
        });
    }
}

/// <summary>The horizon profile that the GoTo refusal (Config.IsBelow) follows.</summary>
public class HorizonTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "hrz" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
    readonly string oldDataPath = CNST.DataPath;

    public HorizonTests()
    {
        Directory.CreateDirectory(dir);
        CNST.DataPath = dir;
    }

    public void Dispose()
    {
        CNST.DataPath = oldDataPath;
        Directory.Delete(dir, true);
    }

    const double D = Math.PI / 180;

    [Fact]
    public void GoToRefusalFollowsTheEditedProfile()
    {
        Config cfg = new Config(".");
        cfg.AltitudeLowLimit = 5;
        // As the editor adds points: the first replaces the default one a new file holds.
        cfg.HorFile.addLine(90 * D, 30 * D);
        cfg.HorFile.addLine(270 * D, 10 * D);
        Assert.Equal(new[] { "90,30", "270,10" }, File.ReadAllLines(dir + "CymeRa.hrz"));

        // Without the horizon file option, the fixed limit counts.
        Assert.True(cfg.IsBelow(4 * D, 90 * D));
        Assert.False(cfg.IsBelow(20 * D, 90 * D));

        cfg.Option2Bits |= CNST.UseCymeRaHRZ;
        Assert.True(cfg.IsBelow(29 * D, 90 * D));
        Assert.False(cfg.IsBelow(31 * D, 90 * D));
        Assert.False(cfg.IsBelow(11 * D, 270 * D));
        // Between the points the limit is interpolated (20 degrees due south), and wraps past north.
        Assert.True(cfg.IsBelow(19 * D, 180 * D));
        Assert.False(cfg.IsBelow(21 * D, 180 * D));
        Assert.True(cfg.IsBelow(19 * D, 0.001));
        Assert.True(cfg.IsAbove(21 * D, 0.001));

        // A moved point is saved, and a new start reads the profile back.
        cfg.HorFile.HorizAl[0] = 45 * D;
        cfg.HorFile.SortHoriz();
        cfg.HorFile.SaveHorizonFile(dir + "CymeRa.hrz");
        Config next = new Config(".");
        next.Option2Bits |= CNST.UseCymeRaHRZ;
        Assert.True(next.IsBelow(44 * D, 90 * D));
    }
}
