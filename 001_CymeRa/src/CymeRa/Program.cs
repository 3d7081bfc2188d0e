using System;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using MyUtils;

namespace CymeRa
{
    /// <summary>
    /// The start: builds the one RTelescope (config, engine, main window, LX200 server) and runs
    /// the main window's message loop.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Config forces en-US on this thread, so the user's separator is taken first.
            string sds = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (MyUtil.IsLinux) CNST.ArrangePathNamesForLinux();
            InstallData();
            RTelescope scope = new RTelescope(sds);
            // The ASCOM driver (003) reads the position from here by .NET Remoting.
            ChannelServices.RegisterChannel(new TcpServerChannel(8000), false);
            RemotingServices.Marshal(scope, "STelescope", typeof(STelescopeDef.ISTelescope));
            Application.Run(RTelescope.STW);
            // The LX200 listener and other foreground threads would keep the process alive.
            Environment.Exit(0);
        }

        /// <summary>
        /// Makes the data folder and copies into it the catalogues shipped beside the program,
        /// where they are missing.
        /// </summary>
        internal static void InstallData()
        {
            Directory.CreateDirectory(CNST.DataPath);
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "data");
            if (Directory.Exists(shipped))
                foreach (string f in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
                {
                    string t = Path.Combine(CNST.CymeRaDataPath, f.Substring(shipped.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(t));
                    if (!File.Exists(t)) File.Copy(f, t);
                }
        }
    }
}
