using System;
using System.IO;
using ConfigCntrl;
using MyUtils;
using Xunit;

// Config as RTelescope builds it: new Config, CreateDefault, ReadConfig, in CNST.DataPath.
public class ConfigTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "cfg" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
    readonly string oldDataPath = CNST.DataPath;

    public ConfigTests()
    {
        Directory.CreateDirectory(dir);
        CNST.DataPath = dir;
    }

    public void Dispose()
    {
        CNST.DataPath = oldDataPath;
        Directory.Delete(dir, true);
    }

    [Fact]
    public void DefaultFileIsWrittenReadBackAndOneKeyRewritten()
    {
        Config cfg = new Config(".");
        Assert.True(cfg.CreateDefault());
        Assert.True(File.Exists(dir + "CymeRa.cfg"));
        Assert.True(cfg.ReadConfig());
        // The comet URL differs from the built-in one; a key the file lacks would read as "".
        Assert.Equal("http://wwws.minorplanetcenter.net/iau/Ephemerides/Comets/Soft00Cmt.txt", cfg.URLToComets);
        Assert.Equal("/home/user/Astrometry/bin/solve-field", cfg.SolveFieldCommand);
        Assert.Equal(0, cfg.WasParked);

        cfg.WriteConfig("WasParked", 1);

        Config next = new Config(".");
        Assert.True(next.ReadConfig());
        Assert.Equal(1, next.WasParked);
        // The other lines stay as they were.
        Assert.Equal("/home/user/Astrometry/bin/solve-field", next.SolveFieldCommand);
    }

    [Fact]
    public void CreateDefaultKeepsAnExistingFile()
    {
        File.WriteAllText(dir + "CymeRa.cfg", "LX200PortNum=6060\n");
        Config cfg = new Config(".");
        Assert.False(cfg.CreateDefault());
        cfg.ReadConfig();
        Assert.Equal(6060, cfg.LX200PortNum);
        // The absent option words keep their defaults (bit 17 copied up from bit 0).
        Assert.Equal(131073, cfg.OptionBits);
    }
}
