using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cymera;
using CymeRa;
using FindThingsNS;
using MyUtils;
using Xunit;

/// <summary>The sky window's finding on the shipped catalogues, and FindThings' index.</summary>
[Collection("Program")]
public class SkyWindowTests
{
    readonly ProgramFixture p;
    public SkyWindowTests(ProgramFixture p) { this.p = p; }

    /// <summary>Opens SkyView as its button does and waits for the first chart.</summary>
    SkyWindow Open()
    {
        p.OnUi(() => { if (RTelescope.STW.SWin == null) RTelescope.STW.StartSkyView(); });
        SkyWindow w = RTelescope.STW.SWin;
        FieldInfo drew = typeof(SkyWindow).GetField("DrewScreenFirstTime", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.True(ProgramFixture.WaitFor(() => w.StarsLoaded && w.DSOLoaded && (bool)drew.GetValue(w), 60000), "SkyView drew no chart");
        return w;
    }

    /// <summary>RA hours and Dec degrees at the head of a "RA, Dec, text" answer.</summary>
    static double[] RaDec(string answer)
    {
        string[] f = answer.Split(',');
        return new[] { double.Parse(f[0]), double.Parse(f[1]) };
    }

    [Fact]
    public void FindsByCatalogueNumberAndByNameThroughTheDriversSearchDatabase()
    {
        Open();
        // M31 is stored as "M31~~~~~~~~" in the second ID field; IC 434 as "IC434~~~~~~".
        string m42 = p.Scope.CommandString("SearchDatabase,M42");
        Assert.Contains("Great Orion Nebula", m42);
        Assert.InRange(RaDec(m42)[0], 5.58, 5.62);
        Assert.InRange(RaDec(m42)[1], -5.5, -5.3);
        Assert.Contains("NGC7000", p.Scope.CommandString("SearchDatabase,NGC 7000"));
        Assert.Contains("IC434", p.Scope.CommandString("SearchDatabase,IC 434"));
        string vega = p.Scope.CommandString("SearchDatabase,Vega");
        Assert.Contains("HIP=91262", vega);
        Assert.InRange(RaDec(vega)[0], 18.60, 18.65);
        Assert.InRange(RaDec(vega)[1], 38.7, 38.9);
        Assert.Contains("Jupiter", p.Scope.CommandString("SearchDatabase,Jupiter"));
        Assert.StartsWith("-1, 0,", p.Scope.CommandString("SearchDatabase,Xyzzy"));
    }

    [Fact]
    public void AShortCatalogueIsReadToItsEndAndNoFurther()
    {
        SkyWindow w = Open();
        object[] stars = (object[])typeof(SkyWindow).GetField("StarData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w);
        object[] dsos = (object[])typeof(SkyWindow).GetField("DSOData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w);
        Assert.Equal(new FileInfo(CNST.DataBasePath + "hygdata_v3.bin").Length / 135, stars.Count(s => s != null));
        Assert.Equal(new FileInfo(CNST.DataBasePath + "dso.bin").Length / 92, dsos.Count(d => d != null));
        // The chart's loaders report a record they can't read with these message boxes.
        string[] troubles = p.OnUi(() => Application.OpenForms.Cast<Form>().Select(f => f.Text)
            .Where(t => t.Contains("make sure file") || t.Contains("Not Sure What") || t.Contains("NotSureWhat")).ToArray());
        Assert.Empty(troubles);
        // A number past the last record is "not found", and the file is free for the next search.
        Assert.Equal("HIP Star: HIP 1 is not found....", p.Scope.CommandString("SearchDatabase,HIP 1"));
        Assert.Contains("Vega", p.Scope.CommandString("SearchDatabase,HR 7001"));
    }

    [Fact]
    public void FindThingsBuildsItsIndexesAndSearchesThem()
    {
        File.Delete(CNST.DataBasePath + "dsoIndex.bin");
        File.Delete(CNST.DataBasePath + "StarIndex.bin");
        FindThings.SetupFindThings(RTelescope.TelCon, RTelescope.cfg);
        Assert.Equal(new FileInfo(CNST.DataBasePath + "dso.bin").Length / 92 * 60, new FileInfo(CNST.DataBasePath + "dsoIndex.bin").Length);

        string m31 = FindThings.SearchCommentIndex("M31");
        Assert.Contains("Andromeda Galaxy", m31);
        Assert.InRange(double.Parse(m31.Split(',')[0]), 0.70, 0.76);
        Assert.Contains("HIP=91262", FindThings.SearchCommentIndex("vega"));
        Assert.Contains("Failed", FindThings.SearchCommentIndex("Xyzzy"));
        // A query that is empty, one letter or only a catalogue's prefix is searched as a name.
        foreach (string q in new[] { "", "M", "NGC" })
            Assert.NotNull(FindThings.SearchCommentIndex(q));
    }
}
