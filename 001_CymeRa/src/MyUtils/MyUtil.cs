/*
 * Static helpers for a telescope program: astronomy math on Coordinates whose HrAz and DecAlt hold
 * radians, text and number parsing, settings-file readers and writers, daily logs, espeak speech
 * on Linux and countdown dialogs. Catalogue lookups run from GetNGCICOrM through GetNGC, GetIC or
 * GetMessier into GetCoordFromFile, which splits lines with SeparateString, parses them with
 * MyConvertToDouble and precesses them to the current date unless the file's epoch says NOW.
 * FullyCookFrom2000toNow chains Precess, Nutate and Aberrate, and UnCookFromNowTo2000 backs them
 * out. Static fields hold shared state: the speech thread and its handoff string, a cached console
 * probe, the open tracking stream and bool busy flags each logger waits on for up to two seconds.
 */
using System;
using System.IO;
using static MyUtils.CNST;
using System.Threading;
using TelControlns;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using static TelControlns.TelControl;

namespace MyUtils
{
    internal partial class MyUtil
    {
        /// <summary>
        /// Polled by PlaySoundThread after each 250 ms sleep; once true, the loop exits after
        /// finishing any utterance in progress, which ends the speech thread.
        /// </summary>
        internal static bool StopPlaySound = false;
        /// <summary>
        /// Set true by PlaySoundThread on entry; PlayString reads it to start only one speech
        /// thread and to decide whether an empty sentence should try to stop espeak.
        /// </summary>
        private static bool RunningPlaySoundThread = false;
        /// <summary>
        /// The background thread started by PlayString that runs PlaySoundThread.
        /// </summary>
        private static Thread playSoundThread;
        /// <summary>
        /// Handoff slot: PlayString writes the next sentence here and the speech thread reads it,
        /// speaks it, then sets it back to "" so it is not spoken again.
        /// </summary>
        private static string PlaySoundString = "";
        /// <summary>
        /// Last espeak launcher process; PlayString("") only calls KillEspeak once at least one
        /// sentence has set this.
        /// </summary>
        private static Process espeak = null;
        /// <summary>
        /// Three states: -1 not yet checked, 0 not available, 1 found. The speech thread fills it
        /// on its first pass, so the `which` lookup runs once per program run.
        /// </summary>
        private static int EspeakInstalled = -1;
        /// <summary>
        /// Value MyConvertToDouble returns when text will not parse, negative infinity unless
        /// changed; callers test for it instead of catching exceptions.
        /// </summary>
        internal static double Convert2doublefault = double.NegativeInfinity;
        /// <summary>
        /// Three states: 0 not yet probed, 1 console present, -1 none. IsConsolePresent sets it on
        /// first use by ConsoleWrite or ConsoleWriteDegs.
        /// </summary>
        private static int ConsoleIsPresent = 0;
        /// <summary>
        /// Kept so PlaySound can stop and dispose the previous player before starting the next
        /// file, leaving at most one player alive.
        /// </summary>
        private static System.Media.SoundPlayer Player = null;
        /// <summary>
        /// Counts exceptions caught while writing or closing the tracking log.
        /// </summary>
        internal static int LogTicks = 0;
        /// <summary>
        /// Tracking log writer left open across LogTrackingZ calls; it is closed when
        /// DontLogTracking is set, when a new daily file has to be created, or after a write error.
        /// As a StreamWriter it buffers, so lines may not reach disk until it is flushed or closed.
        /// </summary>
        internal static StreamWriter TrackingInfoStream = null;
        /// <summary>
        /// Set when TrackingInfoStream is opened and cleared when an error closes it.
        /// </summary>
        internal static bool TrackingInfoStreamIsOpen = false;
        /// <summary>
        /// When true, the next LogTrackingZ call closes any open tracking stream and writes
        /// nothing.
        /// </summary>
        internal static bool DontLogTracking = false;
        /// <summary>
        /// First lines of each new tracking CSV: "Sep=;" names the column separator, then the
        /// column headings follow. Each row starts with MakeTimeStamp, whose text ends in ';', so
        /// the caller's string lines up from the second column.
        /// </summary>
        internal const string TrackingLogHeaderString = "Sep=;\r\nDateTime;RtAscHours;DecDegs;ErrorASecsPri;ErrorASecsSec;ScopemSecs;mSecOffset;HrAng;AxisAngleMotPri;AxisAngleMotSec;AxisAngleScpPri;AxisAngleScpSec;" +
            "ServoErrorASecsPri;ServoErrorASecsSec;ServoBits;Messages";
        /// <summary>
        /// Busy flags for the three loggers. They are plain bools, so each logger waits up to about
        /// 2000 ms for the flag to clear and then proceeds anyway.
        /// </summary>
        private static bool InLogTracking = false;
        private static int LogActionCnt = 0;
        private static bool InLogActions = false;
        private static bool InAddDebug = false;
        /// <summary>
        /// Scale factor applied in Aberrate to both shift terms.
        /// </summary>
        private const double AbConst = 9.936508497453379e-05;
        /// <summary>
        /// Four coefficient arrays read by EvalPoly with n = 3 in NutationConst: constant term
        /// first, then T, T squared and T cubed. The results are in degrees and are converted to
        /// radians and reduced by modpi2 there.
        /// </summary>
        private static double[] POm = new double[] { 125.0445222, -1934.1362608, 0.00207833, 2.22e-06 };
        private static double[] PMMoon = new double[] { 134.96298, 477198.867398, 0.0086972, 1.0 / 56250 };
        private static double[] PMSun = new double[] { 357.5277233, 35999.05034, -0.0001603, -3.33e-06 };
        private static double[] PF = new double[] { 93.27191, 483202.017538, -0.0036825, 1.0 / 327270 };
        private static double[] PD = new double[] { 297.85036, 445267.11148, -0.0019142, 1.0 / 189474 };
        /// <summary>
        /// Eleven coefficients evaluated by Obliquity with n = 10 in U = T / 100; the sum is in
        /// arcseconds and Obliquity converts it to radians.
        /// </summary>
        private static double[] OblPoly = new double[] { 84381.448, -4680.93, -1.55, 1999.25, -51.38, -249.67, -39.05, 7.12, 27.87, 5.79, 2.45 };
        /// <summary>
        /// Factor used by TicksPerRev2SiderealRate and SiderealRate2TicksPerRev, which multiply or
        /// divide TicksPerRev by it and round.
        /// </summary>
        internal static double SiderealConstant = 0.00038942519;
        /// <summary>
        /// When true, OKWithTimer and so MessageBoxShow open no window and only write a console
        /// line.
        /// </summary>
        internal static bool FromSiPi = false;

        /// <summary>
        /// Get the ip address of the computer on which we are running,
        ///  on our network.
        /// </summary>
        /// <returns></returns>
        internal static string GetLocalIPAddress()
        {
            // Any failure in the lookup lands in the catch and returns the loopback text, so
            // callers always receive an address string.
            try
            {
                // Resolves this machine's own host name through DNS; the address list may hold
                // both IPv6 and IPv4 entries.
                var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                foreach (var ip in host.AddressList)
                {
                    // InterNetwork is IPv4, so the first IPv4 entry wins and IPv6 entries are
                    // skipped.
                    if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        return ip.ToString();
                    }
                }
                // Loopback is also returned when the host has no IPv4 address at all.
                return "127.0.0.1";
            }
            catch
            {
                return "127.0.0.1";
            }
        }

        /// <summary>
        /// Opens the file for reading with FileShare.None; any IOException reports it as locked.
        /// FileNotFoundException derives from IOException, so a missing file also gives true.
        /// </summary>
        internal static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // The empty using block opens and immediately closes the handle; a successful open
                // alone shows no other handle blocked exclusive access.
                using (stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                { }
            }
            catch (IOException)
            {
                if (stream != null)
                    stream.Close();
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Returns 1 when `which espeak` prints a path and 0 otherwise, matching the three-state
        /// EspeakInstalled field. Non-Linux hosts get 0 without starting a process.
        /// </summary>
        static private int IsEspeakInstalled()
        {
            // Only for Linux.
            if (!IsLinux) return 0;

            try
            {
                using (Process process = new Process())
                {
                    // Runs `which espeak` directly, without a shell; an installed espeak makes
                    // `which` print its path on standard output.
                    process.StartInfo.FileName = "which";
                    process.StartInfo.Arguments = "espeak";
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.CreateNoWindow = true;
                    process.Start();

                    // Standard output is read to the end before WaitForExit, so the child cannot
                    // block on a full output pipe while this thread waits.
                    string result = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    Console.WriteLine($"result of IsEspeakInstalled={result}");
                    // Empty output means `which` found nothing on the search path.
                    if (string.IsNullOrEmpty(result))
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure to start `which` itself also counts as not installed.
                Console.WriteLine($"Error checking for espeak: {ex.Message}");
                return 0;
            }
        }

        /// <summary>
        /// This is just for Linux.
        /// </summary>
        /// <returns></returns>
        internal static string GetWlan0IpAddress()
        {
            // Returns message text instead of an address when wlan0 is missing, down or has no
            // IPv4, or when an exception occurs, so callers should not parse the result blindly.
            try
            {
                // Get all network interfaces
                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

                // Find the wireless interface (usually named "wlan0")
                NetworkInterface wlan0 = networkInterfaces.FirstOrDefault(ni => ni.Name.ToLower() == "wlan0" 
                        && ni.OperationalStatus == OperationalStatus.Up);

                // The name match above is case-insensitive through ToLower and requires
                // OperationalStatus.Up; a down interface is treated like a missing one.
                if (wlan0 != null)
                {
                    IPInterfaceProperties properties = wlan0.GetIPProperties();
                    // Takes the first IPv4 unicast address on the interface; IPv6 addresses are
                    // passed over.
                    UnicastIPAddressInformation ip = properties.UnicastAddresses
                        .FirstOrDefault(addr => addr.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);

                    if (ip != null)
                    {
                        return ip.Address.ToString();
                    }
                }

                return "WLAN0 IP not found";
            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }
        }


        /// <summary>
        /// Speech loop run on its own thread. Every 250 ms it checks PlaySoundString and, on Linux
        /// with espeak found, speaks it synchronously and clears it; it keeps looping until
        /// StopPlaySound is true.
        /// </summary>
        private static void PlaySoundThread()
        {
            RunningPlaySoundThread = true;
            do
            {
                // The espeak check runs here on the speech thread, so the first PlayString call
                // does not wait for `which`.
                if (EspeakInstalled == -1) EspeakInstalled = IsEspeakInstalled();
                // Strings of one character or less are ignored, as is everything on non-Linux
                // hosts or when espeak is missing; in those cases the string is left in place.
                if (IsLinux && PlaySoundString.Length > 1 && EspeakInstalled == 1)
                {
                    try
                    {
                        // Strip what the shell would read inside the quoted text.
                        string text = PlaySoundString.Replace("\\", "").Replace("\"", "").Replace("$", "").Replace("`", "");

                        // Create a new process for espeak.
                        espeak = new Process();
                        // Set the program and arguments.
                        espeak.StartInfo.FileName = "/bin/bash";
                        // Builds -c "/usr/bin/espeak -ven+f2 \"text\" 2>/dev/null": bash runs that
                        // command line, the escaped quotes keep the text as one espeak argument,
                        // and espeak's error output is discarded.
                        espeak.StartInfo.Arguments = "-c \"/usr/bin/espeak -ven+f2 \\\"" + text + "\\\" 2>/dev/null\"";
                        Console.WriteLine($"fn={espeak.StartInfo.FileName}  args={espeak.StartInfo.Arguments}");
                        espeak.StartInfo.UseShellExecute = false;
                        espeak.StartInfo.CreateNoWindow = true;

                        // Start the process and wait for it to finish.
                        espeak.Start();
                        // Waiting here means only one utterance plays at a time and the loop does
                        // not poll again until espeak has finished.
                        espeak.WaitForExit();
                    }
                    catch (Exception e)
                    {
                        // Even after an error the string is cleared below, so a sentence that
                        // fails is not retried every 250 ms.
                        Console.WriteLine("Error: " + e.Message);
                    }
                    PlaySoundString = "";
                }
                // Polling interval; a new sentence set by PlayString can take up to this long to
                // start.
                Thread.Sleep(250);
            } while (!StopPlaySound);
        }

        /// <summary>
        /// Use 'espeak' to speak the string on Linux.
        /// An empty string stops what is being spoken.
        /// </summary>
        /// <param name="sentence"></param>
        internal static void PlayString(string sentence)
        {
            // An empty sentence means stop: pkill is only tried when the speech thread exists and
            // an espeak process was started earlier, and only on Linux.
            if (sentence == "")
            {
                if (RunningPlaySoundThread)
                {
                    if (IsLinux && espeak != null)
                    {
                        KillEspeak();
                    }
                }
            }
            else
            {
                // Rewrites the text for speech pacing. For "R/A 12:30" the steps give "R/A,
                // 12:30", then ", Right Ascension, 12:30", then ", Right Ascension, 12, 30".
                // Spaces are replaced first, so the inserted phrase keeps its single space.
                sentence = sentence.Replace(" ", ", ");
                sentence = sentence.Replace("=", ",=");
                sentence = sentence.Replace("R/A", ", Right Ascension");
                sentence = sentence.Replace("R/A", ", Right Ascension");
                sentence = sentence.Replace(":", ", ");
                // The thread is started before the sentence is stored; since it polls, it picks
                // the sentence up on a later pass.
                if (!RunningPlaySoundThread)
                {
                    playSoundThread = new Thread(new ThreadStart(PlaySoundThread));
                    playSoundThread.Start();
                }
                // Storing a new sentence replaces one not yet picked up, so only the most recent
                // waiting sentence is spoken.
                PlaySoundString = sentence;
            }
        }

        /// <summary>
        /// Runs pkill with the name espeak, which signals every process with that name, not only
        /// the one started by the speech thread; this call waits until pkill returns.
        /// </summary>
        private static void KillEspeak()
        {
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = "/usr/bin/pkill";
                process.StartInfo.Arguments = "espeak";
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                // Failure to run pkill is only reported on the console.
                Console.WriteLine($"Error killing espeakg with pkill: {ex.Message}");
            }
        }
        /// <summary>
        /// Returns the index of the first occurrence of pattern in src, or -1. pattern needs at
        /// least one byte, since pattern[0] is read.
        /// </summary>
        internal static int SearchByteArray(byte[] src, byte[] pattern)
        {
            // Number of start positions that leave room for the whole pattern; for a 5-byte src
            // and 2-byte pattern this is 4, so j runs 0 to 3. A pattern longer than src gives zero
            // or less and the loop never runs.
            int maxFirstCharSlot = src.Length - pattern.Length + 1;
            int i;
            for (int j = 0; j < maxFirstCharSlot; j++)
            {
                if (src[j] != pattern[0]) // Compare only first byte
                    continue;

                //Found a match on first byte, now tryng to match rest of the pattern
                for (i = pattern.Length - 1; i >= 1 && src[j + i] == pattern[i]; i--) ;
                if (i == 0) return j;

            }
            return -1;

        }

        /// <summary>
        /// Runs the method and returns how long it took.
        /// </summary>
        /// <param name="MethodName"></param>
        /// <returns>Elapsed ticks</returns>
        internal static long TimeAFunction(Func<int> MethodName)
        {
            // DateTime.Now ticks are 100-nanosecond units, but the measured span is limited by how
            // often the system clock updates. The delegate's int result is discarded.
            long ticksStart = DateTime.Now.Ticks;

            MethodName();

            long ticksEnd = DateTime.Now.Ticks;

            return (ticksEnd-ticksStart);
        }


        /// <summary>
        /// This function will return the HA for a specific
        /// date and time
        /// </summary>
        /// <param name="Ra">RA in radians</param>
        /// <param name="Longitude">Longitude of observer in radians</param>
        /// <param name="dt">Date and Time for which we're trying to find HA</param>
        /// <returns>HA in radians</returns>
        internal static double GetHourAngle(double Ra, double Longitude, DateTime dt)
        {
            // SiderealTime returns local sidereal time in [0, 2π); subtracting the RA gives the
            // hour angle.
            double st = SiderealTime(Longitude, dt);
            // Only negative values are wrapped. Example: st = 0.5 and Ra = 6.0 give -5.5, and one
            // added 2π yields about 0.783.
            double ha = st - Ra;
            while (ha < 0) ha += CNST.twoPi;
            return ha;
        }
        /// <summary>
        /// Returns true when running on Linux or Mac.
        /// </summary>
        internal static bool IsLinux
        {
            get
            {
                // Environment.OSVersion.Platform is a PlatformID; 4 is Unix and 6 is MacOSX, and
                // 128 is also accepted as a Unix value.
                int p = (int)Environment.OSVersion.Platform;
                return (p == 4) || (p == 6) || (p == 128);
            }
        }
        /// <summary>
        /// Max error in arc secs is about 2X in this routine
        /// </summary>
        /// <param name="Longitude"></param>
        /// <param name="dt1"></param>
        /// <returns></returns>
        internal static double SiderealTime(double Longitude, DateTime dt1)
        {
            // Computes sidereal time in radians from dt1 and Longitude. The calendar date gives a
            // Julian day at 0h, T counts Julian centuries from 2451545.0, and the time of day
            // enters through Hr scaled by the sidereal-to-solar ratio.
            double YYYY;
            double Mon;
            double dd;
            double hh;
            double mm;
            double ss;
            double mss;
            double julnum;
            double T, mod;

            // need HA first.  So from site
            YYYY = dt1.Year;
            Mon = dt1.Month;
            dd = dt1.Day;

            // January and February are treated as months 13 and 14 of the previous year, so the
            // month term D counts from March and the leap day falls at the end of the counted
            // year.
            if (Mon <= 2)
            {
                YYYY = YYYY - 1;
                Mon = Mon + 12;
            }

            // B is the Gregorian calendar correction. With YYYY = 1999, Mon = 13 and dd = 1: ab =
            // 19, B = -13, C = 730134, D = 428, and julnum = 2451544.5, half a day before the
            // 2451545.0 used for T.
            double ab = (double)Math.Floor(YYYY / (double)100);
            double B = 2 - ab + Math.Floor(ab / (double)4);
            double C = (double)Math.Floor((double)365.25 * YYYY);
            double D = (double)Math.Floor((double)30.6001 * (Mon + 1));
            julnum = B + C + dd + D + 1720994.5;


            // dt1's clock fields are used as given, with no ToUniversalTime, so the DateTime's
            // kind and time zone decide which time scale the result refers to.
            hh = dt1.Hour;
            mm = dt1.Minute;
            ss = dt1.Second;
            mss = dt1.Millisecond;

            // Decimal hours including milliseconds, e.g. 18:30:00.000 gives 18.5.
            double Hr = hh + mm / 60.0 + ss / 3600.0 + mss / 1000.0 / 3600;

            T = (julnum - 2451545.0) / 36525;
            // Sidereal hours at 0h from a polynomial in T, plus Hr scaled by 1.0027379093 because
            // sidereal time runs faster than solar time; the sum is not reduced to 24 hours before
            // conversion.
            mod = 6.697374558 + 2400.051336 * T + 0.000025862 * T * T +
                Hr * 1.0027379093;
            // Hours to radians; the wrap into [0, 2π) happens after the longitude is added.
            mod = mod * CNST.hrs2rads;
            // N = longitude west here.  So add back in
            mod = mod + Longitude;
            // The two loops bring the value into [0, 2π), however many turns it was off by.
            while (mod < 0)
                mod = mod + CNST.twoPi;
            while (mod >= CNST.twoPi)
                mod = mod - CNST.twoPi;

            return mod;
        }
        /// <summary>
        /// Converts hour angle and declination to altitude and azimuth.
        /// </summary>
        /// <param name="hr"> hour angle in rads</param>
        /// <param name="de"> dec angle in rads</param>
        /// <param name="lat"> Latitude in rads</param>
        /// <param name="Alt">   output altitude</param>
        /// <param name="Az">  output azimuth </param>
        internal static void RaDec2AltAz(double hr, double de,
            double lat, ref double Alt, ref double Az)
        {
            // x starts as the sine of the altitude from the spherical law of cosines, with hr, de
            // and lat in radians.
            double x = Math.Sin(de) * Math.Sin(lat)
                + Math.Cos(de) * Math.Cos(hr) * Math.Cos(lat);
            double y, z;
            // The arcsine is taken as atan(x / sqrt(1 - x²)), which keeps the altitude within
            // ±π/2; the guard keeps Sqrt and the division away from zero or negative values when
            // rounding puts x at or past ±1.
            if( (z= ((double)1 - x * x)) > 0)
                x = Math.Atan(x / Math.Sqrt((double)(1 - x * x)));
            else x = Math.Sin(x) * 1.57079633;

            Alt = x;
            // y and z are the north and east components of the direction, so azimuth is measured
            // from north through east. Example: hr = 0 with de below lat gives z = 0 and y < 0, so
            // atan gives 0, π is added, and Az = π, south.
            y = Math.Cos(lat) * Math.Sin(de)
                - Math.Sin(lat) * Math.Cos(de) * Math.Cos(hr);
            z = -Math.Cos(de) * Math.Sin(hr);
            if (y == 0)
            {
                // calc based on sign of Z
                x = Math.Sin(z) * 1.57079633;
            }
            else
            {
                // Atan only covers -π/2 to π/2; adding a rounded π when y < 0 moves the angle into
                // the half of the circle where the north component is negative.
                x = Math.Atan(z / y);
                if (y < 0) x = x + 3.14159265;
            }
            // Remaining negative angles are lifted by a rounded 2π so Az ends in [0, 2π).
            if (x < 0)
                x = x + 6.2831853;
            Az = x;
        }

        /// <summary>
        /// Get a file from the internet given the URL.
        /// </summary>
        /// <param name="URLString">eg http://abc.com/file.exe </param>
        /// <param name="FileNameToSaveAs">Where to put it.</param>
        /// <returns></returns>
        internal static bool GetFileFromInternet(string URLString, string FileNameToSaveAs)
        {
            // Pings a public host through IsInternetAlive first and gives up at once when it does
            // not answer, without trying the download.
            if (!IsInternetAlive()) return false;
            System.Net.WebClient client = new System.Net.WebClient();

            byte[] file_data;
            try
            {
                // The whole file is downloaded into memory before anything is written, so a failed
                // download leaves any existing file at FileNameToSaveAs untouched.
                file_data = client.DownloadData(new Uri(URLString));
            }
            catch (Exception e)
            {
                OKWithTimer("Couldn't Download " + URLString + "! Reason=" + e.Message, "Problem Downloading " + URLString, 5);
                return false;
            }

            try
            {
                // FileMode.Create replaces an existing file of that name.
                BinaryWriter writer = new BinaryWriter(File.Open(FileNameToSaveAs, FileMode.Create));
                writer.Write(file_data);
                writer.Close();
            }
            catch (Exception e)
            {
                // Write failures report through the same five-second OK dialog as download
                // failures and also return false.
                OKWithTimer("Couldn't Download " + URLString + "! Reason=" + e.Message, "Problem Downloading " + URLString, 5);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sends one echo request with Ping's default timeout and reports only whether the reply
        /// status was Success.
        /// </summary>
        internal static bool PingHost(string nameOrAddress)
        {
            bool pingable = false;
            Ping pinger = null;

            try
            {
                pinger = new Ping();
                // Only PingException is caught below; other exceptions from Send, such as for an
                // invalid argument, reach the caller.
                PingReply reply = pinger.Send(nameOrAddress);
                pingable = reply.Status == IPStatus.Success;
            }
            catch (PingException)
            {
                // Discard PingExceptions and return false;
            }
            finally
            {
                // The Ping object is disposed whether or not Send succeeded.
                if (pinger != null)
                {
                    pinger.Dispose();
                }
            }

            return pingable;
        }

        /// <summary>
        /// Treats the network as up when a single 32-byte echo to one public host is answered
        /// within 1000 ms; any exception counts as no connection. It tests ICMP reachability of
        /// that host only.
        /// </summary>
        internal static bool IsInternetAlive()
        {
            try
            {
                Ping myPing = new Ping();
                String host = "yahoo.com";
                byte[] buffer = new byte[32];
                int timeout = 1000;
                PingOptions pingOptions = new PingOptions();
                PingReply reply = myPing.Send(host, timeout, buffer, pingOptions);
                return (reply.Status == IPStatus.Success);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// GetProcessesByName takes the name without extension. True is returned only when two or
        /// more processes match; one match, none, or an exception gives false.
        /// </summary>
        internal static bool IsProcessRunning(string ProcessName)
        {
            Process[] p = null;
            try
            {
                p = Process.GetProcessesByName(ProcessName);
            }
            catch { p = null; }
            if (p == null || p.Length < 2)
            {
                return false;
            }
                return true;
        }
        /// <summary>
        /// This looks for the first int in the string s.
        /// It goes until a '-' precedes a non-number string,
        /// or tthere are no more chars.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static double Get1stIntFromLine(string s)
        {
            // int.MinValue marks failure and is also what the returned double holds in that case.
            int ret = int.MinValue;
            try
            {
                int i;

                // find the first pos, aborts if not int found
                for (i = 0; i < s.Length; i++)
                {
                    // IsNum also accepts '-' and '.', so the scan stops at the first digit, minus
                    // sign or dot. With no such character i ends at s.Length.
                    if (IsNum(s[i]))
                    {
                        break;
                    }
                }
                int j;
                // Extends over consecutive IsNum characters. Example: "abc 42x" gives i = 4, j = 2
                // and "42"; "v3.5" gives "3.5", which Convert.ToInt32 rejects, returning
                // int.MinValue.
                for (j = 0; j < (s.Length - i); j++)
                {
                    if (!IsNum(s[i + j]))
                    {
                        break;
                    }
                }
                // With no number found this is the empty string, Convert.ToInt32 throws, and the
                // catch returns int.MinValue.
                string tstr = s.Substring(i, j);
                ret = System.Convert.ToInt32(tstr);
            }
            catch { return int.MinValue; }
            return ret;
        }


        /// <summary>
        /// This attemps to start the program specified.
        /// Sometimes, we'll Wait for exit, in which case we return
        /// true when the program is done.
        /// 
        /// If we aren't waiting for exit, then we can specify a file to watch
        /// for, in which case return is true when the datestamp of the
        /// file is chagned.  if none given, we return true right away.
        /// 
        /// Returns false if we couldn't find the program, or had a problem.
        /// </summary>
        /// <param name="NamePath">THe program to start</param>
        /// <param name="CommandLine">Command line arguments</param>
        /// <param name="FNWait">File name to look for change in.  Can be empty string</param>
        /// <param name="Wait4Exit">If true, we wait for the program to terminate.</param>
        /// <returns></returns>
        internal static bool RunProgram(string NamePath, string CommandLine, string FNWait, bool Wait4Exit)
        {
            // Starts a program and optionally waits, either for it to exit or for FNWait's last
            // write time to move past the launch time.
            Process p = new Process();
            DateTime dt, dtstart;
            dt = new DateTime();
            dtstart = new DateTime();
            // The start time is taken before the process is launched, so any write to FNWait after
            // that moment counts as a change.
            dtstart = System.DateTime.Now;

            try
            {
                // Only the exact path is checked; a bare program name that would be found through
                // the search path returns false here.
                if (!File.Exists(NamePath))
                {
                    return false;
                }
                MyUtil.AddDebugLine("RunProgram: " + NamePath + " " + CommandLine);
                p.StartInfo.FileName = NamePath;
                p.StartInfo.Arguments = CommandLine;
                p.Start();
                // Polls every 66 ms until the process exits, then returns true whatever its exit
                // code.
                if (Wait4Exit)
                {
                    do
                    {
                        Thread.Sleep(66);
                    } while (!p.HasExited);
                    return true;
                }
                // There is no time limit here: the loop ends only when the process exits or FNWait
                // is written after the start time. Exceptions inside one poll are swallowed and
                // polling continues.
                if (FNWait.Length > 0)
                {
                    while(true)
                    {
                    try
                    {
                        if (p.HasExited)
                        {
                            break;
                        }
                        if (File.Exists(FNWait))
                        {
                            dt = File.GetLastWriteTime(FNWait);
                            if(dt > dtstart)
                            {
                                // After a newer write time is seen, a further 100 ms passes before
                                // the loop is left.
                                Thread.Sleep(100);
                                break;
                            }
                        }

                        Thread.Sleep(66);
                    }
                    catch
                    {
                    }
                        }
            }
            }
            catch
            {
                // Exceptions from the existence check, AddDebugLine or Start give false.
                return false;
            }
            // Reached straight after Start when neither wait was asked for, and after the file or
            // exit wait ends.
            return true;
        }

        /// <summary>
        /// Draw a point on a Graphics class
        /// </summary>
        /// <param name="g">Graphics conetxt</param>
        /// <param name="p">Pen to use for color</param>
        /// <param name="xp">x pos</param>
        /// <param name="yp">y pos</param>
        internal static void MySetPixel(Graphics g, Pen p, float xp, float yp)
        {
            // A null Graphics is ignored. The point is a 1 by 1 filled rectangle in the pen's
            // colour; the pen's width plays no part.
            if (g == null) return;// maybe not overlaid yet
            SolidBrush sb = new SolidBrush(p.Color);
            g.FillRectangle(sb, xp, yp, 1f, 1f);
        }
        /// <summary>
        /// String replaces the decimal separator string,
        /// so that we can have decimal points in numbers
        /// even if we're in a different culture
        /// </summary>
        /// <param name="s">Raw string</param>
        /// <returns></returns>
        internal static double MyConvertToDouble(string s)
        {
            // Accepts either '.' or ',' as the decimal point by turning one into the current
            // culture's separator. Cultures with any other separator leave the text unchanged.
            string Sep = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            double ret = Convert2doublefault;
            // Example with a "." culture: "1,5" becomes "1.5" and parses as 1.5; "1,234.5" becomes
            // "1.234.5", which fails and returns Convert2doublefault. s must not be null, since
            // Replace runs before the try.
            if (Sep == ".") s = s.Replace(",", ".");
            else if (Sep == ",") s = s.Replace(".", ",");
            // Surrounding blanks and stray CR or LF characters from file lines are removed before
            // parsing.
            s = s.Trim();
            s = s.Replace("\r", "");
            s = s.Replace("\n", "");

            try
            {
                ret = Convert.ToDouble(s);
            }
            catch { return Convert2doublefault; }
            return ret;
        }

        /// <summary>
        /// Get X and Y from an angle, and the length of the opposite leg of the triangle.
        /// </summary>
        /// <param name="OppositeLen">Len of opposite leg</param>
        /// <param name="Angle">Angle of triangle in question</param>
        /// <param name="X">Xlen out</param>
        /// <param name="Y">Ylen out</param>
        internal static void GetXYFromAngleAndOpposite(double OppositeLen, double Angle, ref double X, ref double Y)
        {
            // Angle is measured from the Y axis: X takes the sine and Y the cosine. Angle 0 gives
            // X = 0 and Y = OppositeLen; Angle π/2 gives X = OppositeLen and Y near 0.
            double a = Math.Cos(Angle);
            double b = Math.Sin(Angle);

            X = b * OppositeLen;
            Y = a * OppositeLen;
        }
        /// <summary>
        /// Tells us if we have a console running
        /// </summary>
        private static void IsConsolePresent()
        {
            // Assumes a console, then reading Console.WindowHeight throws when none is attached
            // and the state becomes -1.
            ConsoleIsPresent = 1;
            try
            {
                int height = Console.WindowHeight;
            }
            catch         // gets exception if no console
            {
                ConsoleIsPresent = -1;
            }
        }
        /// <summary>
        /// Display a string on a console if we have one
        /// </summary>
        /// <param name="s"></param>
        internal static void ConsoleWrite(string s)
        {
            // The probe runs only on the first call; later calls reuse the cached
            // ConsoleIsPresent.
            if (ConsoleIsPresent == 0)
            {
                IsConsolePresent();
            }
            if (ConsoleIsPresent == 1)
                Console.WriteLine(s);
        }
        /// <summary>
        /// And this one displays variables in Degs
        /// </summary>
        /// <param name="s"></param>
        /// <param name="rads"></param>
        internal static void ConsoleWriteDegs(string s, double rads)
        {
            if (ConsoleIsPresent == 0)
            {
                IsConsolePresent();
            }
            // Radians are converted with TelControl.radsToDegs and rounded to two decimals, so 1.0
            // appends 57.3 in the current culture's number format.
            if (ConsoleIsPresent == 1)
                Console.WriteLine(s + Math.Round(rads * TelControl.radsToDegs, 2).ToString());
        }

        internal static string DegsToString(string s, double degs)
        {
            // Rounds degs to two decimals and appends it to s in the current culture's number
            // format.
            return (s + Math.Round(degs, 2).ToString());
        }
        /// <summary>
        /// Unlike its neighbours this is an instance method, so it needs a MyUtil object; its degs
        /// argument is treated as radians and converted before rounding.
        /// </summary>
        internal string RadsToString(string s, double degs)
        {
            return (s + Math.Round(degs * TelControl.radsToDegs, 2).ToString());
        }
        /// <summary>
        /// This changes the decimal separator in a string in order to make
        /// things consistent.  But only if it has a number before and after it.
        /// </summary>
        /// <param name="StrtS"></param>
        /// <returns></returns>
        internal static string FixDecimalSeparator(string StrtS, string DecimalSeparator)
        {
            // no change needed
            if (DecimalSeparator == ".") return StrtS;
            // The search starts at index 1 because IndexOf is given i + 1, so a dot at index 0 is
            // never replaced. The loop ends when IndexOf returns -1.
            int i = 0;

            // go until there are no more
            do
            {
                // Only dots with IsNum characters on both sides are changed. Example with ",":
                // "x=1.5 end." becomes "x=1,5 end.", since the last dot has nothing after it.
                i = StrtS.IndexOf(".", i + 1);
                // each time we find one
                if (i > 0 && StrtS.Length > i + 1 && IsNum(StrtS[i - 1]) && IsNum(StrtS[i + 1]))
                {
                    // stick in the separator where it is now
                    string s = StrtS.Substring(0, i);
                    // The string is rebuilt around the dot, and the next search continues from
                    // just after this position.
                    string e = StrtS.Substring(i + 1);
                    StrtS = s + DecimalSeparator + e;
                }
            } while (i > 0);
            return StrtS;
        }
        /// <summary>
        /// Play a .wav file given the FN
        /// </summary>
        /// <param name="fn">FN, must be complete with .wav extension.</param>
        internal static void PlaySound(string fn)
        {
            // A missing file only prints a console message.
            if (File.Exists(fn))
            {
                // The previous player is stopped and disposed before a new one starts, so only one
                // file plays at a time.
                if (Player != null)
                {
                    Player.Stop();
                    Player.Dispose();
                    Player = null;
                }
                Player = new System.Media.SoundPlayer(fn);
                // SoundPlayer.Play returns at once and plays the file on another thread.
                Player.Play();
            }
            else
            {
                Console.WriteLine("Couldn't find: " + fn);
            }
        }

        internal static bool NoNumsInString(string s)
        {
            // Checks only ASCII '0' to '9'; unlike IsNum, '-' and '.' do not count here.
            for (int i = 0; i < s.Length; i++)
                if (s[i] >= '0' && s[i] <= '9')
                    return false;
            return true;
        }

        internal static string TrimStringToNumber(string strS)
        {
            // B becomes the index of the first IsNum character and A the index of the first
            // non-IsNum character after it. IsNum accepts '-' and '.', so those stay in the
            // result.
            int C = strS.Length, B = -1, A = 0;
            int i;

            for (i = 0; i < strS.Length; i++)
            {
                if (IsNum(strS[i]) && B < 0)
                {
                    B = i;
                }
                else if (!IsNum(strS[i]) && B >= 0)
                {
                    A = i;
                    break;
                }
            }
            // A stays 0 when the number runs to the end. Examples: "ab12cd" gives B = 2, A = 4 and
            // "12"; "x-3.5" gives B = 1, A = 0 and "-3.5"; "42" gives B = 0, A = 0 and the whole
            // string.
            if (A < B) return strS.Substring(B);
            else if (B == 0 && A == 0) return strS;
            return strS.Substring(B, A - B);
        }
        internal static string TrimStringToDoubleNumber(string strS)
        {
            // Same body as TrimStringToNumber, so the result also keeps '-' and '.' characters.
            int C = strS.Length, B = -1, A = 0;
            int i;

            for (i = 0; i < strS.Length; i++)
            {
                if (IsNum(strS[i]) && B < 0)
                {
                    B = i;
                }
                else if (!IsNum(strS[i]) && B >= 0)
                {
                    A = i;
                    break;
                }
            }
            if (A < B) return strS.Substring(B);
            else if (B == 0 && A == 0) return strS;
            return strS.Substring(B, A - B);
        }

        internal static double Factorial(int num)
        {
            // Starts from num and multiplies by i - 1 while i counts down. For 4 the value goes 4,
            // 12, 24, 24, returning 24. An input of 0 returns 0 and negative inputs return
            // themselves. As a double, large inputs grow toward infinity instead of wrapping.
            double retval = num;
            for (int i = num; i > 1; i--)
                retval = ((i - 1) * retval);
            return retval;
        }

        internal static double GetDoubleFromString(string Swn)
        {
            double v = double.NegativeInfinity;
            // Cuts the text to its first run of number characters; MyConvertToDouble then returns
            // Convert2doublefault instead of throwing when that run does not parse.
            Swn = TrimStringToDoubleNumber(Swn);
            try
            {
                v = MyUtil.MyConvertToDouble(Swn);
                return v;
            }
            catch { }
            return v;
        }

        internal static int GetNumberFromString(string Swn)
        {
            int v = -1;
            // -1 is returned when the trimmed text is not an int, so a real -1 in the text cannot
            // be told apart from failure.
            Swn = TrimStringToNumber(Swn);
            try
            {
                v = Convert.ToInt32(Swn);
                return v;
            }
            catch { }
            return v;
        }

        /// <summary>
        /// Replaces line number LineNum in the file with NewLine.
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="NewLine"></param>
        /// <param name="LineNum"></param>
        /// <returns></returns>
        internal static int ReplaceLineInFile(string FileName, string NewLine, int LineNum)
        {
            // LineNum is zero based. Returns -1 when the file is missing, -2 after an exception
            // (with a message box), otherwise LineNum even when it lies past the end and nothing
            // was replaced.
            if (!File.Exists(FileName)) return -1;
            StreamReader sr = new StreamReader(FileName);
            StreamWriter sw = null;
            // first have to get total lines.
            int lines = 0, rET = 0;
            try
            {
                // get lines
                while (sr.ReadLine() != null) lines++;
                // The first pass only counts lines so the second pass can size the array; the file
                // is then rewritten from that array.
                sr.Close();
                rET = LineNum;
                // get the lines
                sr = new StreamReader(FileName);
                if (lines > 0)
                {
                    string[] str = new string[lines + 1];
                    for (int i = 0; i < lines; i++)
                    {
                        if ((str[i] = sr.ReadLine()) == null)
                        {
                            break;
                        }
                    }
                    sr.Close();
                    sw = new StreamWriter(FileName);
                    for (int i = 0; i < lines; i++)
                    {
                        // Each line is written back unchanged except the one at index LineNum.
                        // Example: lines A, B, C with LineNum 1 give A, New, C.
                        if (LineNum == i && lines - i > 0)
                            sw.WriteLine(NewLine);
                        else
                            sw.WriteLine(str[i]);
                    }
                }
                else
                {
                    // An empty file becomes a file holding only NewLine.
                    if (sr != null) sr.Close();
                    sw = new StreamWriter(FileName);
                    sw.WriteLine(NewLine);
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                MyUtil.MessageBoxShow("Exception in InsertLineInFile! Message=" + e.Message, "What's Up Doc?");
                if (sr != null) sr.Close();
                if (sw != null) sw.Close();
                return -2;
            }
            if (sr != null) sr.Close();
            if (sw != null) sw.Close();
            return rET;
        }
        /// <summary>
        /// this inserts a new line in the file, after the line number specified.
        /// they  all go down a notch.
        /// 
        /// </summary>
        /// <param name="LineNum"></param>
        /// <param name="FileName"></param>
        /// <param name="NewLine"></param>
        /// <returns></returns>
        internal static int InsertLineInFile(string FileName, string NewLine, int LineNum)
        {
            // Inserts NewLine before the zero-based line LineNum, so it becomes line LineNum + 1
            // counted from one, the value returned. -1 means no file and -2 an exception.
            if (!File.Exists(FileName)) return -1;
            StreamReader sr = new StreamReader(FileName);
            StreamWriter sw = null;
            // first have to get total lines.
            int lines = 0, rET = 0;
            try
            {
                // get lines
                while (sr.ReadLine() != null) lines++;
                sr.Close();
                rET = LineNum + 1;
                // get the lines
                sr = new StreamReader(FileName);
                if (lines > 0)
                {
                    string[] str = new string[lines + 1];
                    for (int i = 0; i < lines; i++)
                    {
                        if ((str[i] = sr.ReadLine()) == null)
                        {
                            break;
                        }
                    }
                    sr.Close();
                    sw = new StreamWriter(FileName);
                    bool wrote = false;
                    for (int i = 0; i < lines; i++)
                    {
                        // Needs at least one line after index LineNum; otherwise NewLine goes at
                        // the end. With lines A, B, C: LineNum 1 gives A, New, B, C and returns 2;
                        // LineNum 2 gives A, B, C, New and returns 4.
                        if (LineNum == i && lines - i > 1)
                        { sw.WriteLine(NewLine); wrote = true; }
                        sw.WriteLine(str[i]);
                    }
                    if (!wrote)
                    { sw.WriteLine(NewLine); rET = lines + 1; }
                }
                else
                {
                    // An empty file receives just NewLine, and the return value stays LineNum + 1.
                    if (sr != null) sr.Close();
                    sw = new StreamWriter(FileName);
                    sw.WriteLine(NewLine);
                    sw.Close();
                }
            }
            catch (Exception e)
            {
                MyUtil.MessageBoxShow("Exception in InsertLineInFile! Message=" + e.Message, "What's Up Doc?");
                if (sr != null) sr.Close();
                if (sw != null) sw.Close();
                return -2;
            }
            if (sr != null) sr.Close();
            if (sw != null) sw.Close();
            return rET;
        }

        /// <summary>
        /// Converts a string to an int from start to len+start,
        /// or Len=-1 if to end
        /// </summary>
        /// <param name="s">Source String</param>
        /// <param name="start">Start within string</param>
        /// <param name="len">Number of chars to read, or -1 to go to the end</param>
        /// <returns>Int from string</returns>
        internal static int atoi(string s, int Start = 0, int len = -1)
        {
            // Any exception, including an empty or unparsable string, returns 0, so a 0 result
            // does not prove the text held zero.
            string ret = "";
            try
            {
                // With a positive len exactly that substring is parsed; Convert.ToInt32 allows
                // surrounding white space and a leading sign but nothing else.
                if (len > 0)
                {
                    ret = s.Substring(Start, len);
                }
                else
                {
                    // Without len the text runs to the end. One leading character is dropped if it
                    // is neither digit nor sign, then the text is cut at the first character that
                    // is neither. Example: "x12ab" gives "12ab", then "12", returning 12; "ab12"
                    // drops only 'a', stops at 'b', parses "" and returns 0.
                    ret = s.Substring(Start);
                    // then delete anything at the front and end that isn't right.
                    if (ret[0] < '0' || ret[0] > '9')
                    {
                        if (ret[0] != '-' && ret[0] != '+')
                            ret = ret.Substring(1);
                    }
                    int c;
                    for (c = 0; c < ret.Length; c++)
                    {
                        if ((ret[c] <= '9' && ret[c] >= '0') ||
                             (
                               ret[c] == '-' || ret[c] == '+'
                             )
                           ) ;
                        else
                            break;
                    }
                    ret = ret.Substring(0, c);
                }
                return Convert.ToInt32(ret);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads one line from a file.
        /// </summary>
        /// <param name="fn" type="string">Name of file</param>
        /// <param name="Which" type="int">Which line (one based)</param>
        /// <returns>the line as a string</returns>
        internal static string GetLineFromFile(string fn, int Which)
        {
            // Which is one based; a value below 1 or past the end returns "". Errors show a
            // message box and also return "".
            try
            {
                StreamReader sr = new StreamReader(fn);
                string str;
                int i = 1;
                while ((str = sr.ReadLine()) != null)
                {
                    if (i == Which)
                    {
                        sr.Close();
                        return str;
                    }
                    i++;
                }
                sr.Close();
                return "";
            }
            catch (Exception e)
            {
                MyUtil.MessageBoxShow("GetLineFromFile problem.  Error=" + e.Message, "problemo!");
            }
            return "";
        }
        /// <summary>
        /// Create an outputstring guaranteed to put them aligned on the decimal point.
        /// </summary>
        /// <param name="d">The number to be formatted</param>
        /// <param name="leftlen">number of left side chars</param>
        /// <param name="rightlen">number of right side chars</param>
        /// <returns></returns>
        internal static string JustifyDouble(double d, int leftlen, int rightlen)
        {
            // Rounds to rightlen decimals, then pads the integer part on the left with spaces to
            // leftlen and the fraction on the right with zeros. Example: 3.14159, 4, 2 gives "
            // 3.14"; 5, 3, 2 gives "  5.00". Longer parts are not cut.
            d = Math.Round(d, rightlen);
            string s = Convert.ToString(d);
            // Splits on '.' only, so the layout assumes Convert.ToString writes a dot; a culture
            // that writes a comma falls into the one-part branch.
            string[] sr = s.Split(".".ToCharArray());
            if (sr.Length == 2)
            {
                string left = sr[0];
                string right = sr[1];
                while (left.Length < leftlen)
                    left = " " + left;
                while (right.Length < rightlen)
                    right = right + "0";
                return (left + "." + right);
            }
            else if (sr.Length == 1)
            {
                string left = sr[0];
                string right = "";
                while (left.Length < leftlen)
                    left = " " + left;
                while (right.Length < rightlen)
                    right = right + "0";
                return (left + "." + right);
            }
            // Reached only for text holding more than one dot.
            return s;
        }
        /// <summary>
        /// This creates a time stamp for log lines.
        /// The fields are zero padded, so the stamps sort by date.
        /// </summary>
        /// <param name="dt">Pass DateTime.Now</param>
        /// <returns></returns>
        internal static string MakeTimeStamp(DateTime dt, bool DoMillSecs = true)
        {
            // Zero pads each field by hand, giving yyyy/MM/dd-HH:mm:ss and, with DoMillSecs,
            // ":fff;". Hour 9, minute 5, second 7 and millisecond 42 give 09:05:07:042; after the
            // date. The final ';' is the CSV separator the tracking log header declares.
            string Mon = dt.Month.ToString();
            if (Mon.Length < 2) Mon = "0" + Mon;
            string dd = dt.Day.ToString();
            if (dd.Length < 2) dd = "0" + dd;
            string mm = dt.Minute.ToString();
            if (mm.Length < 2) mm = "0" + mm;
            string ss = dt.Second.ToString();
            if (ss.Length < 2) ss = "0" + ss;
            string mss = dt.Millisecond.ToString();
            // Two steps pad milliseconds to three digits: 7 becomes "07" then "007"; 42 becomes
            // "042".
            if (mss.Length < 2) mss = "0" + mss;
            if (mss.Length < 3) mss = "0" + mss;
            string hh = dt.Hour.ToString();
            if (hh.Length < 2) hh = "0" + hh;
            string returns = dt.Year.ToString() + "/" + 
                Mon + "/" + dd + "-" + 
                hh + ":" + mm + ":" + ss;
            if (DoMillSecs)
            {
                returns += ":" + mss + ";";
                return returns;
            }
            else
                return returns;

        }
        /// <summary>
        /// Returns the time as HH:MM:SS in 24 hour format.
        /// </summary>
        /// <param name="dt">Pass DateTime.Now</param>
        /// <returns></returns>
        internal static string Make24HourTime(DateTime dt)
        {
            // Same padding as MakeTimeStamp without date or milliseconds, e.g. 09:05:07.
            string mm = dt.Minute.ToString();
            if (mm.Length < 2) mm = "0" + mm;
            string ss = dt.Second.ToString();
            if (ss.Length < 2) ss = "0" + ss;
            string hh = dt.Hour.ToString();
            if (hh.Length < 2) hh = "0" + hh;
            string returns = hh + ":" + mm + ":" + ss;
            return returns;

        }

        /// <summary>
        /// Logs network tracking info to a log file
        /// One file per day, and with a datestamp on the rows
        /// Created files can be opened and hanged off of for performance
        /// but they have to get Close()ed every hour, or during debugging
        /// you'll get a file that doesn't seem to be getting written to.
        /// </summary>
        /// <param name="LogTrackString"></param>
        internal static void LogTrackingZ(string FnStart, string LogTrackString)
        {
            // Start of the wait for InLogTracking; TickCount counts milliseconds.
            long ticksstart = Environment.TickCount;
            // Turning logging off also releases the file by closing the held stream.
            if (DontLogTracking)
            {
                if (TrackingInfoStream != null)
                {
                    TrackingInfoStream.Close();
                    TrackingInfoStream = null;
                }
                return;
            }
            // Waits in 10 ms steps while another call is writing, giving up after 2000 ms and
            // writing anyway. Math.Abs lets the wait end at once if TickCount wraps during it.
            while (InLogTracking)
            {
                if (Math.Abs(Environment.TickCount - ticksstart) > 2000)
                {
                    break;
                }
                Thread.Sleep(10);
            }
            InLogTracking = true;
            try
            {
                // Daily file name from GetLogFileName with a .csv extension; each file's day
                // begins at noon.
                string fn = GetLogFileName(FnStart, ".csv");
                // No file yet for this period: any stream on an earlier file is closed and a new
                // file is created with the header line.
                if (!File.Exists(fn))
                {
                    if (TrackingInfoStream != null)
                    {
                        TrackingInfoStream.Close();
                        TrackingInfoStream = null;
                    }
                    TrackingInfoStream = new StreamWriter(fn);
                    TrackingInfoStreamIsOpen = true;
                    // and put a header in it
                    TrackingInfoStream.WriteLine(TrackingLogHeaderString);
                }
                else
                {
                    // The file exists: an already open stream is reused, otherwise the file is
                    // opened for appending.
                    if (TrackingInfoStream == null)
                    {
                        TrackingInfoStream = File.AppendText(fn);
                        TrackingInfoStreamIsOpen = true;
                    }
                }
                // Each row is the timestamp, ending in ';', followed by the caller's fields.
                TrackingInfoStream.WriteLine(MyUtil.MakeTimeStamp(DateTime.Now) + LogTrackString);
            }
            catch
            {
                // On any failure the stream is dropped so the next call reopens it; the failure
                // only bumps LogTicks.
                LogTicks++;
                try
                {
                    if (TrackingInfoStream != null)
                    {
                        TrackingInfoStream.Close();
                        TrackingInfoStreamIsOpen = false;
                        TrackingInfoStream = null;
                    }
                }
                catch
                {
                    LogTicks++;
                }
            }
            // Cleared on every path after the wait, so the next caller can proceed.
            InLogTracking = false;
        }
        internal static void LogActions(string LogAction)
        {
            // The wait loop below has no sleep, so it spins for up to 2000 ms while another call
            // holds InLogActions.
            long ticksstart = Environment.TickCount;
            while (InLogActions)
            {
                if (Math.Abs(Environment.TickCount - ticksstart) > 2000)
                {
                    break;
                }
            }
            InLogActions = true;
            try
            {
                string tstr = MyUtil.MakeTimeStamp(DateTime.Now);
                StreamWriter sw;
                // The file is opened, appended to and closed on each call, so every line is on
                // disk when this returns; failures are ignored.
                sw = File.AppendText(MyUtil.GetLogActionsFileName());
                sw.WriteLine(tstr + LogAction);
                // Counts successful writes.
                LogActionCnt++;
                sw.Close();
            }
            catch
            {
            }
            InLogActions = false;
        }
        private static string GetLogActionsFileName()
        {
            // fullfile name, must end in '\'
            string DataPath = CNST.DataPathLogActions;
            // The log folder is created when missing; the folder text is joined directly to the
            // file name.
            if (!Directory.Exists(DataPath))
            {
                Directory.CreateDirectory(DataPath);
            }
            // Go back 12 hours so that one night stays in one file.
            DateTime dt = System.DateTime.Now - TimeSpan.FromHours(12);
            // The date comes from the time twelve hours ago: 03:00 uses the previous day's date
            // and 13:00 the same day's, giving LogActions_yyyy_MM_dd.txt with zero-padded month
            // and day.
            string day = dt.Day.ToString();
            string mon = dt.Month.ToString();
            if (mon.Length < 2) mon = "0" + mon;
            if (day.Length < 2) day = "0" + day;
            // file name does only date
            string fnend = "LogActions_" + dt.Year.ToString() + "_" +
                mon + "_" + day + ".txt";
            return (DataPath + fnend);
        }
        /// <summary>
        /// Builds folder + FNStart + "_" + yyyy_MM_dd + FNExtension, using the date twelve hours
        /// ago.
        /// </summary>
        internal static string GetLogFileName(string FNStart, string FNExtension)
        {
            // fullfile name, must end in '\'
            string DataPath = CNST.DataPathLogActions;
            if (!Directory.Exists(DataPath))
            {
                try
                {
                    Directory.CreateDirectory(DataPath);
                }
                catch
                {
                    // If the folder cannot be created, a bare relative name is returned, which
                    // resolves against the current working directory.
                    return FNStart + "_NoDirectory" + FNExtension;
                }
            }
            // Not allowed in file names, and also we open streams based on this failing sometimes
            if (FNStart.IndexOf("/dev/") >= 0)
            {
                // Removes every "/dev/" so a device path such as "/dev/ttyS0" becomes "ttyS0".
                FNStart= FNStart.Replace("/dev/", "");
            }
            // Go back 12 hours so that one night stays in one file.
            DateTime dt = System.DateTime.Now - TimeSpan.FromHours(12);
            // Same noon-to-noon date as GetLogActionsFileName.
            string day = dt.Day.ToString();
            string mon = dt.Month.ToString();
            if (mon.Length < 2) mon = "0" + mon;
            if (day.Length < 2) day = "0" + day;
            string fnend = dt.Year.ToString() + "_" +
                mon + "_" + day;
            return (DataPath + FNStart + "_" + fnend + FNExtension);
        }
        /// <summary>
        /// Appends one time-stamped line to the daily CymeRaDebug__yyyy_MM_dd.txt; the doubled
        /// underscore comes from the prefix's own '_' plus the one GetLogFileName adds.
        /// </summary>
        internal static void AddDebugLine(string s)
        {
            long ticksstart = Environment.TickCount;
            // Waits in 16 ms steps for up to 2000 ms while another call is writing, then proceeds.
            while (InAddDebug)
            {
                if ((Environment.TickCount - ticksstart) > 2000)
                {
                    break;
                }
                Thread.Sleep(16);
            }
            InAddDebug = true;
            string tstr = "";
            try
            {
                // Open, write and close on every call; errors are ignored.
                StreamWriter oof = File.AppendText(GetLogFileName("CymeRaDebug_", ".txt"));
                tstr = MyUtil.MakeTimeStamp(DateTime.Now) + " " + s;
                oof.WriteLine(tstr);
                oof.Close();
            }
            catch
            {
            }
            InAddDebug = false;
        }
        /// <summary>
        /// Return abs of angle difference of two angles in rads.
        /// INput numbers assume left handed with zero due north if DecAlt.
        /// </summary>
        /// <param name="Rad1"></param>
        /// <param name="Rad2"></param>
        /// <returns></returns>
        internal static double AbsAngleDiff(double Rad1, double Rad2)
        {
            while (Rad1 > CNST.twoPi) Rad1 -= CNST.twoPi;
            while (Rad1 < 0) Rad1 += CNST.twoPi;
            while (Rad2 > CNST.twoPi) Rad2 -= CNST.twoPi;
            while (Rad2 < 0) Rad2 += CNST.twoPi;
            // After both angles are brought into [0, 2π], the plain difference is used unless it
            // exceeds π, in which case the way round the other side is returned. Example: 0.1 and
            // 6.2 differ by 6.1, so the result is 0.1 + 2π - 6.2, about 0.183.
            double ret = Math.Abs(Rad1 - Rad2);
            if (ret > pi)
            {
                if (Rad1 > Rad2)
                {
                    return (Rad2 + CNST.twoPi - Rad1);
                }
                else
                {
                    return (Rad1 + CNST.twoPi - Rad2);
                }
            }
            return ret;
        }
        /// <summary>
        /// Given a DateTime, returns a string of HH:MM:SS.D
        /// using 24 hour time formatting
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        internal static string MakeTimeString(DateTime dt)
        {
            string hh = dt.Hour.ToString();
            // Two-digit hours, minutes and seconds, each followed by its separator on the same
            // line.
            if (hh.Length < 2) hh = "0" + hh; hh = hh + ":";
            string mm = dt.Minute.ToString();
            if (mm.Length < 2) mm = "0" + mm; mm = mm + ":";
            string ss = dt.Second.ToString();
            if (ss.Length < 2) ss = "0" + ss; ss = ss + ".";
            // Tenths come from flooring milliseconds / 100, so 987 ms shows as 9 and 50 ms as 0.
            double d = (double)dt.Millisecond / 100.0;
            d = Math.Floor(d);
            return (hh + mm + ss + d.ToString());
        }
        /// <summary>
        /// Determines a character name based on the coordinate points passed.
        /// Will work for planetary names, as well as from StarList for
        /// the name of the star nearby.  Will return ? name if close but
        /// no cigar.
        /// </summary>
        /// <param name="FN"></param>
        /// <param name="rade"></param>
        /// <param name="Tolerance"></param>
        /// <returns></returns>
        internal static string GetStarName(string FN, Coordinates rade, double Tolerance)
        {
            // Finds the first line in a coordinate file near rade and returns its name. rade is
            // changed: it is precessed from now to the 2000 epoch, then replaced by the matched
            // entry's coordinates, or set to 0, 0 when nothing matches.
            StreamReader sr;
            bool CutLen = true;
            // An empty FN selects the default CoorToName.dat and turns on name truncation; names
            // from a given file are returned whole.
            if (FN.Length < 1)
            {
                FN = CNST.DataPath + "Database" + CNST.backslash + "CoorToName.dat";
                CutLen = false;
            }
            try
            {
                sr = new StreamReader(FN);
            }
            catch
            {
                return ("No Coordinate File");
            }
            string s;
            string tfn = "";
            Coordinates TestCoords = new Coordinates();
            DateTime CurrEp = new DateTime(2000, 1, 1);
            DateTime CurrNow;
            CurrNow = System.DateTime.Now;
            // Distance is in radians for tolerance in coordinate matching
            double Dist = 0.0014544410433283332;
            // A positive Tolerance replaces the built-in default.
            if (Tolerance > 0) Dist = Tolerance;

            // now have to precess the coordinates back to the 2000 epoch
            Precess(rade, rade, CurrNow, CurrEp);
            int c = 0;
            // Lines are read in file order and the first one within either tolerance returns, so a
            // near entry earlier in the file wins over a closer one later.
            while ((s = sr.ReadLine()) != null)
            {
                c++;
                // Lines under seven characters cannot hold the seven fields GetCoordFromString
                // needs.
                if (s.Length < 7) continue;

                GetCoordFromString(s, TestCoords, ref tfn);
                // A close match needs both the RA and the declination difference within Dist;
                // default-file names are then cut to 12 characters.
                if (Math.Abs(TestCoords.HrAz - rade.HrAz) <= Dist && Math.Abs(TestCoords.DecAlt - rade.DecAlt) <= Dist)
                {
                    int txl = tfn.Length;
                    if (txl > 12) txl = 12;
                    rade.HrAz = TestCoords.HrAz;
                    rade.DecAlt = TestCoords.DecAlt;
                    sr.Close();
                    if (txl < 1) return ("UnKnown");
                    if (CutLen) return tfn;
                    return (tfn.Substring(0, txl));
                }
                else if (Math.Abs(TestCoords.HrAz - rade.HrAz) < Dist * 5 && Math.Abs(TestCoords.DecAlt - rade.DecAlt) < Dist * 5)
                {
                    // Within five times Dist the name is flagged with '?': cut to 10 characters
                    // and wrapped in '?' for the default file, or only prefixed for a given file.
                    int txl = tfn.Length;
                    if (txl > 10) txl = 10;
                    rade.HrAz = TestCoords.HrAz;
                    rade.DecAlt = TestCoords.DecAlt;
                    sr.Close();
                    if (txl < 1) return ("UnKnown");
                    if (CutLen) return ("?" + tfn);
                    return ("?" + tfn.Substring(0, txl) + "?");
                }
            }

            rade.DecAlt = 0;
            rade.HrAz = 0;
            sr.Close();
            // The count of lines read is included in the not-found text.
            return ("NotFound Lines=" + c.ToString());

        }
        internal static void FullyCookFrom2000toNow(double RAI, double DEI,
            ref double RAO, ref double DEO)
        {
            // The start epoch is the first day of year 2000 and the end is now; Precess uses only
            // the calendar dates.
            DateTime DEps = new DateTime(2000, 1, 1);
            DateTime DNow;
            DNow = System.DateTime.Now;
            Coordinates c = new Coordinates();
            c.HrAz = RAI;
            c.DecAlt = DEI;
            // Order is precession to the current date, then nutation and aberration in place, both
            // for TelControl.CenturiesSince.
            Precess(c, c, DEps, DNow);
            Nutate(c, TelControl.CenturiesSince);
            Aberrate(c, TelControl.CenturiesSince);

            RAO = c.HrAz;
            DEO = c.DecAlt;
        }
        internal static void UnCookFromNowTo2000(double RAI, double DEI,
            ref double RAO, ref double DEO)
        {
            // Backs out FullyCookFrom2000toNow; the nutation and aberration shift is measured at
            // the current position, not the 2000 one.
            DateTime DEps = new DateTime(2000, 1, 1);
            DateTime DNow;
            DNow = System.DateTime.Now;
            Coordinates c = new Coordinates();
            Coordinates cc = new Coordinates();
            c.HrAz = RAI;
            c.DecAlt = DEI;

            cc.HrAz = RAI;
            cc.DecAlt = DEI;

            // cc receives input plus aberration and nutation, so c - cc below is the negative of
            // that shift.
            Aberrate(cc, TelControl.CenturiesSince);
            Nutate(cc, TelControl.CenturiesSince);
            //Total up the corrections done to get putput coords there
            cc.HrAz = c.HrAz - cc.HrAz;
            cc.DecAlt = c.DecAlt - cc.DecAlt;
            // and back them off
            Precess(c, c, DNow, DEps);
            //now add back in the corrections from teh output posit
            RAO = c.HrAz + cc.HrAz;
            // The precessed-back position plus the negated shift gives the output, so the shift is
            // in effect subtracted after precessing.
            DEO = c.DecAlt + cc.DecAlt;
        }
        internal static double GetJulDayFromTime(DateTime dt)
        {

            // ToUniversalTime treats a Local or Unspecified value as local time and leaves a Utc
            // value as is, so the Julian day is for UT.
            DateTime dtJ = dt.ToUniversalTime();
            double YYYY = dtJ.Year;
            double Mon = dtJ.Month;
            double dd = dtJ.Day;

            if (Mon <= 2)
            {
                YYYY = YYYY - 1;
                Mon = Mon + 12;
            }

            double ab = (double)Math.Floor(YYYY / (double)100);
            double B = 2 - ab + Math.Floor(ab / (double)4);
            double C = (double)Math.Floor((double)365.25 * YYYY);
            double D = (double)Math.Floor((double)30.6001 * (Mon + 1));
            // Julian day at 0h of the date, with the same Gregorian steps as SiderealTime.
            double julnum = B + C + dd + D + 1720994.5;


            // The time of day is added as a fraction of a day: 18:00 adds 0.75 and one minute adds
            // 1/1440.
            double A = dtJ.Hour / 24d;
            double Mm = dtJ.Minute / 1440.0;
            double mss = dtJ.Millisecond;
            double SS = dtJ.Second / (double)(60.0 * 24.0 * 60.0) + mss / 1000f / (24.0 * 60.0 * 60.0);
            julnum = julnum + A + Mm + SS;
            return julnum;
        }
        internal static double GetCurrentJulDay()
        {
            // Same computation as GetJulDayFromTime, for the current UTC time.
            DateTime dt = System.DateTime.UtcNow;
            double YYYY = dt.Year;
            double Mon = dt.Month;
            double dd = dt.Day;

            if (Mon <= 2)
            {
                YYYY = YYYY - 1;
                Mon = Mon + 12;
            }

            double ab = (double)Math.Floor(YYYY / (double)100);
            double B = 2 - ab + Math.Floor(ab / (double)4);
            double C = (double)Math.Floor((double)365.25 * YYYY);
            double D = (double)Math.Floor((double)30.6001 * (Mon + 1));
            double julnum = B + C + dd + D + 1720994.5;

            double A = dt.Hour / 24d;
            double Mm = dt.Minute / (1440.0);
            double mss = dt.Millisecond;
            double SS = (double)dt.Second / (24.0 * 60.0 * 60.0) + mss / 1000f / (24.0 * 60.0 * 60.0);
            julnum = julnum + A + Mm + SS;
            return julnum;
        }
        /// <summary>
        /// Gets the JulianDay for a certain Date and Time.
        /// </summary>
        /// <param name="dt">A DateTime="UTC" value </param>
        /// <returns></returns>
        internal static double GetCurrentJulDay(DateTime dt)
        {

            // Body matches GetJulDayFromTime, so both return the Julian day of dt's UT instant.
            DateTime dtJ = dt.ToUniversalTime();
            double YYYY = dtJ.Year;
            double Mon = dtJ.Month;
            double dd = dtJ.Day;

            if (Mon <= 2)
            {
                YYYY = YYYY - 1;
                Mon = Mon + 12;
            }

            double ab = (double)Math.Floor(YYYY / (double)100);
            double B = 2 - ab + Math.Floor(ab / (double)4);
            double C = (double)Math.Floor((double)365.25 * YYYY);
            double D = (double)Math.Floor((double)30.6001 * (Mon + 1));
            double julnum = B + C + dd + D + 1720994.5;


            double A = dtJ.Hour / 24d;
            double Mm = dtJ.Minute / 1440.0;
            double mss = dtJ.Millisecond;
            double SS = (double)dtJ.Second / (double)(24.0 * 60.0 * 60.0) + mss / 1000f / (24.0 * 60.0 * 60.0);
            julnum = julnum + A + Mm + SS;
            return julnum;
        }
        /// <summary>
        /// Precesses coordinates from one epoch to another
        /// From pg 130 of AA
        /// </summary>
        /// <param name="Start"></param>
        /// <param name="Now"></param>
        /// <param name="time1"></param>
        /// <param name="time2"></param>
        internal static void Precess(Coordinates Start, Coordinates Now,
            DateTime time1, DateTime time2)
        {
            // From 130 of AA
            double a = Start.HrAz, S = Start.DecAlt;
            // Rotates Start from the date of time1 to the date of time2 with three precession
            // angles and writes Now. a and S are read before Now is written, so Start and Now can
            // be the same object, as the callers here pass them.
            double YYYY = 0;
            double Mon = 0;
            double dd = 0;

            // Go from time1 to JD
            YYYY = time1.Year;
            // Only Year, Month and Day of each time are used; the time of day is ignored.
            Mon = time1.Month;
            dd = time1.Day;

            if (Mon <= 2)
            {
                YYYY = YYYY - 1;
                Mon = Mon + 12;
            }

            double ab = (double)Math.Floor(YYYY / (double)100);
            double B = 2 - ab + (double)Math.Floor(ab / 4.0);
            double C = (double)Math.Floor((double)365.25 * YYYY);
            double D = (double)Math.Floor((double)30.6001 * (Mon + 1));
            double JD = B + C + dd + D + 1720994.5;

            // Go from Time2 to JD
            YYYY = time2.Year;
            Mon = time2.Month;
            dd = time2.Day;

            if (Mon <= 2)
            {
                YYYY = YYYY - 1;
                Mon = Mon + 12;
            }

            ab = (double)Math.Floor(YYYY / (double)100);
            B = 2 - ab + (double)Math.Floor(ab / 4.0);
            C = (double)Math.Floor((double)365.25 * YYYY);
            D = (double)Math.Floor((double)30.6001 * (Mon + 1));
            double JD2 = B + C + dd + D + 1720994.5;

            // T is the start epoch in Julian centuries from 2451545.0 and t the interval in Julian
            // centuries; a 50-year span gives t of about 0.5.
            double T = (JD - (double)2451545.0) / (double)36525.0;
            double T2 = T * T;
            double t = (JD2 - JD) / (double)36525.0;
            double t2 = t * t;
            double t3 = t2 * t;
            // zeta, z and theta are polynomials in t with T-dependent coefficients; each is then
            // scaled by a fixed factor so it combines with a and S.
            double zeta = (2306.2181 + 1.39656 * T - 0.000139 * T2) * t +
                (0.30188 - 0.0000344 * T) * t2 + 0.017988 * t3;
            zeta = zeta * 4.84813681109536e-06;
            double z = (2306.2181 + 1.39656 * T - 0.000138 * T2) * t
                + (1.09468 + 0.000066 * T) * t2 + 0.018203 * t3;
            z = z * 4.84813681109536e-06;
            double theta = (2004.3109 - 0.8533 * T - 0.000217 * T2) * t
                - (0.42665 + 0.000217 * T) * t2 - 0.041833 * t3;
            theta = theta * 4.84813681109536e-06;
            // x, y and z2 are the rotated direction's components; RA is Atan2(x, y) plus z, and
            // declination the arcsine of z2.
            double x = Math.Cos(S) * Math.Sin(a + zeta);
            double y = (Math.Cos(theta) * Math.Cos(S) * Math.Cos(a + zeta) - Math.Sin(theta) * Math.Sin(S));
            double z2 = Math.Sin(theta) * Math.Cos(S) * Math.Cos(a + zeta) + Math.Cos(theta) * Math.Sin(S);

            Now.HrAz = Math.Atan2(x, y) + z;
            // Atan2 returns values in (-π, π]; one 2π step brings the sum back into range for the
            // small z of ordinary spans.
            if (Now.HrAz < 0) Now.HrAz += CNST.twoPi;
            if (Now.HrAz > CNST.twoPi) Now.HrAz -= CNST.twoPi;
            Now.DecAlt = Math.Asin(z2);
        }

        /// <summary>
        /// Same steps as the other Precess overload, with two added lines that add t times raPM and
        /// dePM to Start's fields.
        /// </summary>
        internal static void Precess(Coordinates Start, Coordinates Now, DateTime time1, DateTime time2, double raPM, double dePM)
        {
            // From 130 of AA
            double a = Start.HrAz, S = Start.DecAlt;
            double YYYY = 0;
            double Mon = 0;
            double dd = 0;

            // Go from time1 to JD
            YYYY = time1.Year;
            Mon = time1.Month;
            dd = time1.Day;
            if (Mon <= 2)
            {
                YYYY = YYYY - 1;
                Mon = Mon + 12;
            }

            double ab = Math.Floor(YYYY / (double)100);
            double B = 2 - ab + Math.Floor(ab / 4.0);
            double C = Math.Floor(365.25 * YYYY);
            double D = Math.Floor(30.6001 * (Mon + 1));
            double JD = B + C + dd + D + 1720994.5;

            // Go from Time2 to JD
            YYYY = time2.Year;
            Mon = time2.Month;
            dd = time2.Day;

            if (Mon <= 2)
            {
                YYYY = YYYY - 1;
                Mon = Mon + 12;
            }

            ab = Math.Floor(YYYY / (double)100);
            B = 2 - ab + Math.Floor(ab / 4.0);
            C = Math.Floor(365.25 * YYYY);
            D = Math.Floor(30.6001 * (Mon + 1));
            double JD2 = B + C + dd + D + 1720994.5;

            double T = (JD - 2451545.0) / 36525.0;
            double T2 = T * T;
            double t = (JD2 - JD) / 36525.0;
            // PM here.  Assume that position inputs are form 2000
            Start.HrAz += t * raPM;
            Start.DecAlt += t * dePM;
            double t2 = t * t;
            double t3 = t2 * t;
            double zeta = (2306.2181 + 1.39656 * T - 0.000139 * T2) * t +
                (0.30188 - 0.0000344 * T) * t2 + 0.017988 * t3;
            zeta = zeta * 4.84813681109536e-06;
            double z = (2306.2181 + 1.39656 * T - 0.000138 * T2) * t
                + (1.09468 + 0.000066 * T) * t2 + 0.018203 * t3;
            z = z * 4.84813681109536e-06;
            double theta = (2004.3109 - 0.8533 * T - 0.000217 * T2) * t
                - (0.42665 + 0.000217 * T) * t2 - 0.041833 * t3;
            theta = theta * 4.84813681109536e-06;
            double x = Math.Cos(S) * Math.Sin(a + zeta);
            double y = (Math.Cos(theta) * Math.Cos(S) * Math.Cos(a + zeta) - Math.Sin(theta) * Math.Sin(S));
            double z2 = Math.Sin(theta) * Math.Cos(S) * Math.Cos(a + zeta) + Math.Cos(theta) * Math.Sin(S);

            Now.HrAz = Math.Atan2(x, y) + z;
            if (Now.HrAz < 0) Now.HrAz += CNST.twoPi;
            if (Now.HrAz > CNST.twoPi) Now.HrAz -= CNST.twoPi;
            Now.DecAlt = Math.Asin(z2);
        }

        /// <summary>
        /// Nutation corrections
        /// </summary>
        /// <param name="c">Coordinates, corrected in place</param>
        /// <param name="T">Centuries</param>
        internal static void Nutate(Coordinates c, double T)
        {
            // from pg 143 of AA
            // get obliquity, page 144
            double Obl;
            // Obliquity in radians for T centuries; NutationConst then fills d with the longitude
            // term in d.HrAz and the obliquity term in d.DecAlt, both in radians.
            Obl = Obliquity(T);
            Obl = Obliquity(T);

            // nutations
            double coseps;
            double sineps;
            double cosa;
            double sina;
            Coordinates d = new Coordinates();
            NutationConst(T, d);

            // Below 1.54 rad of declination the small-correction formulas are used; nearer the
            // poles Tan(c.DecAlt) grows without bound, so the ecliptic route below is taken
            // instead.
            if (Math.Abs(c.DecAlt) < 1.54)
            {
                // Sines and cosines of the original RA are cached before c.HrAz changes, and the
                // Tan calls read the original declination because DecAlt is only updated
                // afterwards.
                coseps = Math.Cos(Obl);
                sineps = Math.Sin(Obl);
                cosa = Math.Cos(c.HrAz);
                sina = Math.Sin(c.HrAz);

                // RA shift: (cos ε + sin ε sin α tan δ) times the longitude term, minus cos α tan
                // δ times the obliquity term.
                c.HrAz = c.HrAz + (coseps + sineps * sina * Math.Tan(c.DecAlt)) * d.HrAz -
                    (cosa * Math.Tan(c.DecAlt) * d.DecAlt);
                // then do decalt
                c.DecAlt = c.DecAlt + sineps * cosa * d.HrAz + sina * d.DecAlt;

            }
            else
            {
                // do the stuff twice, once for non-nut, once for nut
                EclToEqu(c.HrAz, c.DecAlt, (-Obl), c);
                // The second call works on c as rewritten by the first.
                EclToEqu(c.HrAz + d.HrAz, c.DecAlt, (Obl + d.DecAlt), c);
            }
        }
        /// <summary>
        /// Rotates ecliptic longitude l and latitude b by Obl into RA and declination, writing them
        /// to c; RA is lifted into [0, 2π).
        /// </summary>
        private static void EclToEqu(double l, double b, double Obl, Coordinates c)
        {
            double sineps = Math.Sin(Obl);
            double coseps = Math.Cos(Obl);
            double sinl = Math.Sin(l);
            double cosl = Math.Cos(l);
            double sinb = Math.Sin(b);
            double cosb = Math.Cos(b);
            c.HrAz = Math.Atan2(cosb * sinl * coseps - sinb * sineps, cosb * cosl);
            if (c.HrAz < 0) c.HrAz += CNST.twoPi;
            c.DecAlt = Math.Asin(sinb * coseps + cosb * sineps * sinl);
        }
        /// <summary>
        /// For Modulo 2PI
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private static double modpi2(double x)
        {
            // Floor-based reduction into [0, 2π) that also handles negatives: -1 gives -1 + 2π,
            // about 5.283.
            return (x - (Math.Floor(x / CNST.twoPi)) * CNST.twoPi);
        }
        /// <summary>
        /// Fills c.HrAz with the nutation in longitude and c.DecAlt with the nutation in obliquity,
        /// summed as sine and cosine series in arcseconds and converted to radians at the end.
        /// </summary>
        private static void NutationConst(double T, Coordinates c)
        {
            //eg  double T = (julday - Epoch) / 36525.0
            double Omega = modpi2(EvalPoly(POm, 3, T) * TelControl.degtorads);
            // The series below takes MoonMean as the Sun's mean anomaly and SunMean as the Moon's.
            double MoonMean = modpi2(EvalPoly(PMSun, 3, T) * TelControl.degtorads);
            double SunMean = modpi2(EvalPoly(PMMoon, 3, T) * TelControl.degtorads);
            // Each fundamental argument is a cubic in T in degrees, converted to radians and
            // reduced to one turn.
            double F = modpi2(EvalPoly(PF, 3, T) * TelControl.degtorads);
            double D = modpi2(EvalPoly(PD, 3, T) * TelControl.degtorads);
            // Longitude terms, largest first: each coefficient is in arcseconds, some with a small
            // T-dependent part, and multiplies the sine of a combination of the five arguments.
            c.HrAz = (-0.01742 * T - 17.1996) * Math.Sin(Omega) +
                (-1.3187 - 0.00016 * T) * Math.Sin(2 * F - 2 * D + 2 * Omega) +
                (-0.2274 - 0.00002 * T) * Math.Sin(2 * F + 2 * Omega) +
                (0.2062 + 0.00002 * T) * Math.Sin(2 * Omega) +
                (0.1426 - 0.00034 * T) * Math.Sin(MoonMean) +
                (0.0712 + 0.00001 * T) * Math.Sin(SunMean);

            c.HrAz += (-0.0517 + 0.00012 * T) * Math.Sin(MoonMean + 2 * F - 2 * D + 2 * Omega) + (-0.0386 - 0.00004 * T) * Math.Sin(2 * F + Omega)
                - 0.0301 * Math.Sin(SunMean + 2 * F + 2 * Omega) + (0.0217 - 0.00005 * T) * Math.Sin(-MoonMean + 2 * F - 2 * D + 2 * Omega)
                - 0.0158 * Math.Sin(SunMean - 2 * D) + (0.0129 + 0.00001 * T) * Math.Sin(2 * F - 2 * D + Omega);
            c.HrAz += 0.0123 * Math.Sin(-SunMean + 2 * F + 2 * Omega) + 0.0063 * Math.Sin(2 * D)
                + (0.0063 + 0.00001 * T) * Math.Sin(SunMean + Omega)
                - 0.0059 * Math.Sin(-SunMean + 2 * F + 2 * D + 2 * Omega) + (-0.0058 - 0.00001 * T) * Math.Sin(-SunMean + Omega)
                - 0.0051 * Math.Sin(SunMean + 2 * F + Omega);
            c.HrAz += 0.0048 * Math.Sin(2 * SunMean - 2 * D) + 0.0046 * Math.Sin(-2 * SunMean + 2 * F + Omega)
                - 0.0038 * Math.Sin(2 * F + 2 * D + 2 * Omega)
                - 0.0031 * Math.Sin(2 * SunMean + 2 * F + 2 * Omega) + 0.0029 * Math.Sin(2 * SunMean)
                + 0.0029 * Math.Sin(SunMean + 2 * F - 2 * D + 2 * Omega);
            c.HrAz += 0.0026 * Math.Sin(2 * F) - 0.0022 * Math.Sin(2 * F - 2 * D)
                + 0.0021 * Math.Sin(-SunMean + 2 * F + Omega) + (0.0017 - 0.00001 * T) * Math.Sin(2 * MoonMean)
                + 0.0016 * Math.Sin(-SunMean + 2 * D + Omega)
                + (-0.0016 + 0.00001 * T) * Math.Sin(2 * MoonMean + 2 * F - 2 * D + 2 * Omega);
            c.HrAz += -0.0015 * Math.Sin(MoonMean + Omega) - 0.0013 * Math.Sin(SunMean - 2 * D + Omega)
                - 0.0012 * Math.Sin(-MoonMean + Omega) + 0.0011 * Math.Sin(2 * SunMean - 2 * F)
                - 0.0010 * Math.Sin(-SunMean + 2 * F + 2 * D + Omega)
                - 0.0008 * Math.Sin(SunMean + 2 * F + 2 * D + 2 * Omega);
            c.HrAz += 0.0007 * Math.Sin(MoonMean + 2 * F + 2 * Omega) - 0.0007 * Math.Sin(SunMean + MoonMean - 2 * D)
                - 0.0007 * Math.Sin(-MoonMean + 2 * F + 2 * Omega) - 0.0007 * Math.Sin(2 * F + 2 * D + Omega)
                + 0.0006 * Math.Sin(SunMean + 2 * D)
                + 0.0006 * Math.Sin(2 * SunMean + 2 * F - 2 * D + 2 * Omega);
            c.HrAz += 0.0006 * Math.Sin(SunMean + 2 * F - 2 * D + Omega)
                - 0.0006 * Math.Sin(-2 * SunMean + 2 * D + Omega)
                - 0.0006 * Math.Sin(2 * D + Omega)
                + 0.0005 * Math.Sin(SunMean - MoonMean)
                - 0.0005 * Math.Sin(-MoonMean + 2 * F - 2 * D + Omega)
                - 0.0005 * Math.Sin(-2 * D + Omega);
            c.HrAz += -0.0005 * Math.Sin(2 * SunMean + 2 * F + Omega) - 0.0003 * Math.Sin(-2 * SunMean + 2 * F + 2 * Omega)
                + 0.0004 * Math.Sin(2 * SunMean - 2 * D + Omega)
                + 0.0004 * Math.Sin(MoonMean + 2 * F - 2 * D + Omega)
                - 0.0003 * Math.Sin(SunMean - MoonMean + 2 * F + 2 * Omega)
                - 0.0003 * Math.Sin(-SunMean - MoonMean + 2 * F + 2 * D + 2 * Omega);
            c.HrAz += -0.0003 * Math.Sin(3 * SunMean + 2 * F + 2 * Omega)
                - 0.0003 * Math.Sin(-MoonMean + 2 * F + 2 * D + 2 * Omega)
                - 0.0003 * Math.Sin(SunMean - MoonMean - D)
                - 0.0004 * Math.Sin(SunMean - D)
                - 0.0004 * Math.Sin(MoonMean - 2 * D)
                + 0.0004 * Math.Sin(SunMean - 2 * F);

            c.HrAz += -0.0004 * Math.Sin(D) - 0.0003 * Math.Sin(SunMean + MoonMean)
                + 0.0003 * Math.Sin(SunMean + 2 * F);

            // Obliquity terms use cosines of the same argument combinations.
            c.DecAlt = (0.00089 * T + 9.2025) * Math.Cos(Omega) + (0.5736 - 0.00031 * T) * Math.Cos(2 * F - 2 * D + 2 * Omega)
                + (0.0977 - 0.00005 * T) * Math.Cos(2 * F + 2 * Omega) + (-0.0895 + 0.00005 * T) * Math.Cos(2 * Omega)
                + (0.0054 - 0.00001 * T) * Math.Cos(MoonMean)
                - 0.0007 * Math.Cos(SunMean);
            c.DecAlt += (0.0224 - 0.00006 * T) * Math.Cos(MoonMean + 2 * F - 2 * D + 2 * Omega)
                + 0.0200 * Math.Cos(2 * F + Omega)
                + (0.0129 - 0.00001 * T) * Math.Cos(SunMean + 2 * F + 2 * Omega)
                + (-0.0095 + 0.00003 * T) * Math.Cos(-MoonMean + 2 * F - 2 * D + 2 * Omega)
                - 0.0070 * Math.Cos(2 * F - 2 * D + Omega)
                - 0.0053 * Math.Cos(-SunMean + 2 * F + 2 * Omega);
            c.DecAlt += -0.0033 * Math.Cos(SunMean + Omega) + 0.0026 * Math.Cos(-SunMean + 2 * F + 2 * D + 2 * Omega)
                + 0.0032 * Math.Cos(-SunMean + Omega)
                + 0.0027 * Math.Cos(SunMean + 2 * F + Omega)
                - 0.0024 * Math.Cos(-2 * SunMean + 2 * F + Omega)
                + 0.0016 * Math.Cos(2 * F + 2 * D + 2 * Omega);
            c.DecAlt += 0.0013 * Math.Cos(2 * SunMean + 2 * F + 2 * Omega)
                - 0.0012 * Math.Cos(SunMean + 2 * F - 2 * D + 2 * Omega)
                - 0.0010 * Math.Cos(-SunMean + 2 * F + Omega)
                - 0.0008 * Math.Cos(-SunMean + 2 * D + Omega)
                + 0.0007 * Math.Cos(2 * MoonMean + 2 * F - 2 * D + 2 * Omega)
                + 0.0009 * Math.Cos(MoonMean + Omega);

            c.DecAlt += 0.0007 * Math.Cos(SunMean - 2 * D + Omega) + 0.0006 * Math.Cos(-MoonMean + Omega)
                + 0.0005 * Math.Cos(-SunMean + 2 * F + 2 * D + Omega)
                + 0.0003 * Math.Cos(SunMean + 2 * F + 2 * D + 2 * Omega)
                - 0.0003 * Math.Cos(MoonMean + 2 * F + 2 * Omega)
                + 0.0003 * Math.Cos(-MoonMean + 2 * F + 2 * Omega);
            c.DecAlt += 0.0003 * Math.Cos(2 * F + 2 * D + Omega) - 0.0003 * Math.Cos(2 * SunMean + 2 * F - 2 * D + 2 * Omega)
                - 0.0003 * Math.Cos(SunMean + 2 * F - 2 * D + Omega)
                + 0.0003 * Math.Cos(-2 * SunMean + 2 * D + Omega)
                + 0.0003 * Math.Cos(2 * D + Omega) + 0.0003 * Math.Cos(-MoonMean + 2 * F - 2 * D + Omega);
            c.DecAlt += 0.0003 * Math.Cos(-2 * D + Omega) + 0.0003 * Math.Cos(2 * SunMean + 2 * F + Omega);

            // Both sums are converted from arcseconds to radians with CNST.arcs2rads before use.
            c.HrAz *= CNST.arcs2rads;
            c.DecAlt *= CNST.arcs2rads;
        }
        /// <summary>
        /// Uses Coordinates as a pair: c.HrAz gets the Sun's longitude in radians, mean longitude
        /// plus a series in eccentricity and mean anomaly, and c.DecAlt the eccentricity.
        /// </summary>
        private static void SunLonAndEcc(double T, Coordinates c)
        {
            double lambdaM = (280.46646 + T * (36000.76983 + T * 0.0003032)) * TelControl.degtorads;
            double MdotM = (357.5291 + T * (35999.05028 - T * 0.0001561)) * TelControl.degtorads;
            // Eccentricity as a quadratic in T; MdotM2 on the next line holds its square.
            c.DecAlt = 0.016708617 - T * (0.000042040 + T * 0.0000001236);
            double C;
            double MdotM2 = c.DecAlt * c.DecAlt;
            // Series in e and M for the difference between true and mean longitude, with sin M,
            // sin 2M and sin 3M terms.
            C = c.DecAlt * (2 - 0.25 * MdotM2) * Math.Sin(MdotM) +
                1.25 * MdotM2 * Math.Sin(2 * MdotM) + 1.0833333333 * c.DecAlt * MdotM2 * Math.Sin(3 * MdotM);

            c.HrAz = lambdaM + C;

        }
        /// <summary>
        /// Adds the annual aberration to the coordinates.
        /// </summary>
        /// <param name="c">Coordinates, corrected in place</param>
        /// <param name="T">Centuries</param>
        internal static void Aberrate(Coordinates c, double T)
        {
            // Shifts c in place for annual aberration: the Sun's longitude, the eccentricity and
            // the perihelion longitude set the direction, scaled by AbConst.
            double Obl;
            // From 142 pg of AA
            Obl = Obliquity(T);

            double coseps = Math.Cos(Obl);
            double sineps = Math.Sin(Obl);
            double PerihelionLon, DecTerm;
            double coslon = Math.Cos(c.HrAz);
            double sinlon = Math.Sin(c.HrAz);
            double coslat = Math.Cos(c.DecAlt);
            double sinlat = Math.Sin(c.DecAlt);
            double SunCosLon, SunSinLon;
            Coordinates dc = new Coordinates();
            SunLonAndEcc(T, dc);
            SunCosLon = Math.Cos(dc.HrAz);
            SunSinLon = Math.Sin(dc.HrAz);
            // Perihelion longitude in radians; the eccentricity times its cosine and sine is
            // subtracted from the Sun terms.
            PerihelionLon = (102.93735 + T * (1.71954 + T * 0.00046)) * TelControl.degtorads;
            SunCosLon -= dc.DecAlt * Math.Cos(PerihelionLon);
            SunSinLon -= dc.DecAlt * Math.Sin(PerihelionLon);
            // The RA shift is divided by the cosine of the declination, so it grows without bound
            // toward the poles.
            c.HrAz -= AbConst * (coslon * SunCosLon * coseps + sinlon * SunSinLon) / coslat;
            // Uses the sines and cosines cached from the original position, so the RA update on
            // the previous line does not feed into the declination shift.
            DecTerm = SunCosLon * (sineps * coslat - sinlon * sinlat * coseps) + coslon * sinlat * SunSinLon;
            c.DecAlt -= AbConst * DecTerm;
        }
        private static double Obliquity(double T)
        {
            // U counts units of 100 Julian centuries, the argument of the tenth-degree OblPoly
            // polynomial.
            double U = T / 100.0d;
            // This takes a polynomial in arcseconds and turns it into radians
            return (EvalPoly(OblPoly, 10, U) * TelControl.secondsofArcToRadians);

        }
        /// <summary>
        /// Standard Horner's Polynomial Evaluation.  P[0] * X^0  +
        /// P[1] * X^1 and so on.  Polynomials are out to 10th power.
        /// put them in brackets.
        /// </summary>
        /// <param name="P">Polynomial array</param>
        /// <param name="n">Number of constants in array as passed</param>
        /// <param name="x">Position on the equation in question</param>
        /// <returns></returns>
        private static double EvalPoly(double[] P, int n, double x)
        {
            // Horner's rule from P[n] down to P[0], so n is the highest index, not a count.
            // Example: P = {1, 2, 3}, n = 2, x = 2: 3, then 3·2 + 2 = 8, then 8·2 + 1 = 17.
            double ret = P[n];
            while ((n--) > 0)
                ret = (ret * x + P[n]);
            return ret;
        }
        /// <summary>
        /// Returns True if Messier Number is in Data Base, based on
        /// Constant as read from my List of Messier Type objs in Chapter
        /// 102 of AA.
        /// </summary>
        /// <param name="MNum"></param>
        /// <param name="c"></param>
        /// <param name="Comment"></param>
        internal static bool GetMessier(int MNum, Coordinates c, ref string Comment)
        {
            // Numbers outside 1 to 110 are rejected without reading; the key passed on is "M" plus
            // the number, looked up in Messier.dat.
            if (MNum > 110 || MNum < 1) return (false);
            return (GetCoordFromFile(CNST.DataPath + "Database" + CNST.backslash + "Messier.dat", "M" +
                MNum.ToString(), c, ref Comment));
        }
        internal static bool GetNGCICOrM(string Name, Coordinates c, ref string Comment)
        {
            // Index of the first IsNum character; more than nine characters before it rejects the
            // name.
            int ind;
            for (ind = 0; ind < Name.Length; ind++)
            {
                if (MyUtil.IsNum(Name[ind]))
                {
                    break;
                }
            }
            if (ind > 9)
                return (false);
            // Everything from that index must parse as an int, so "NGC224" gives 224 while "M31a"
            // fails. The first character then picks NGC, Messier or IC, in either case.
            string iss = Name.Substring(ind);
            int IntVal = 0;
            try
            {
                IntVal = Convert.ToInt32(iss);
            }
            catch { return false; }
            if (Name[0] == 'N' || Name[0] == 'n')
                return (GetNGC(IntVal, c, ref Comment));
            else if (Name[0] == 'M' || Name[0] == 'm')
                return (GetMessier(IntVal, c, ref Comment));
            else if (Name[0] == 'I' || Name[0] == 'i')
                return (GetIC(IntVal, c, ref Comment));
            return (false);
        }
        internal static bool GetNGC(int MNum, Coordinates c, ref string Comment)
        {

            // NGC data is split into files by thousands: 4472 reads NGC4.dat and 224 reads
            // NGC0.dat; numbers outside 1 to 7840 are rejected.
            if (MNum > 7840 || MNum < 1) return (false);
            int tnum = MNum / 1000;
            return (GetCoordFromFile(CNST.DataBasePath + "NGC" + tnum.ToString() + ".dat", "N" +
                MNum.ToString(), c, ref Comment));
        }
        internal static bool GetIC(int MNum, Coordinates c, ref string Comment)
        {

            // Same split for IC, with the range 1 to 5386 and key prefix "I".
            if (MNum > 5386 || MNum < 1) return (false);
            int tnum = MNum / 1000;
            return (GetCoordFromFile(CNST.DataBasePath + "IC" + tnum.ToString() + ".dat", "I" +
                MNum.ToString(), c, ref Comment));
        }
        /// <summary>
        /// Return array of strings split by space or tab,
        /// of the combination
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static string[] SeparateString(string s)
        {
            // Splits on spaces and tabs and drops the empty pieces left by runs of separators: "a
            // b\tc" gives a, b, c. An empty string gives an empty array.
            string[] Cat = s.Split(" \t".ToCharArray());
            // cnt number of non-empty strings
            int i, j = 0, cnt = 0;
            foreach (string strg in Cat)
            {
                if (strg.Length < 1) continue;
                cnt++;
            }
            string[] Cat2 = new string[cnt];
            // The loop ends as soon as all cnt pieces are copied, so i never runs past the last
            // non-empty piece.
            for (i = 0; j < cnt; i++)
            {
                if (Cat[i].Length < 1) continue;
                Cat2[j++] = Cat[i];
            }
            return Cat2;
        }
        /// <summary>
        /// Splits a catalogue designation into letter prefix and number. A digit in CatNam, not
        /// first, splits CatNam itself: "M31" gives "M" and "31" with UsedBoth false. With no
        /// digit, CatNam is the name and the leading number characters of CatNum the number, with
        /// UsedBoth true.
        /// </summary>
        private static bool SplitCatNum(string CatNam, string CatNum,
            ref string CatName, ref string CatNumb, ref bool UsedBoth)
        {
            // need to do very basic stuff here,
            // and take account of GL or GLise vari
            int i;

            for (i = 0; i < CatNam.Length; i++)
            {
                if (IsNum(CatNam[i]))
                {
                    // A designation that starts with a number character is rejected, and the
                    // outputs stay unchanged.
                    if (i == 0)
                        return false;
                    CatName = CatNam.Substring(0, i);
                    int j = i;
                    for (; i < CatNam.Length; i++)
                    {
                        if (!IsNum(CatNam[i]))
                        {
                            CatNumb = CatNam.Substring(j, i);
                            UsedBoth = false;
                            return true;
                        }
                    }
                    if (i == CatNam.Length)
                    {
                        // The number ran to the end of CatNam, so everything from j is the number.
                        CatNumb = CatNam.Substring(j);
                        UsedBoth = false;
                        return true;
                    }
                    return false;
                }
            }
            // Number characters here include '-' and '.', as IsNum defines them.
            CatName = CatNam;
            CatNumb = CatNum;
            // When CatNum is empty or made entirely of number characters, the loop ends and false
            // is returned with CatNumb already equal to CatNum and UsedBoth left as it was.
            for (i = 0; i < CatNum.Length; i++)
            {
                if (!IsNum(CatNum[i]))
                {
                    if (i > 0)
                    {
                        CatNumb = CatNum.Substring(0, i);
                        UsedBoth = true;
                        return true;
                    }
                    return false;
                }
            }


            return false;
        }

        /// <summary>
        /// This will return the coordinates of a string.  If there's extra
        /// caled RestOfIt.
        /// </summary>
        /// <param name="DataSt"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        internal static bool GetCoordFromString(string DataSt,
            Coordinates c, ref string RestOfIt)
        {
            // Expects at least seven blank-separated fields: RA hours, minutes, seconds,
            // declination degrees, minutes, seconds, then the rest. Outputs are zeroed first, so a
            // short line leaves c at 0, 0.
            c.HrAz = 0;
            c.DecAlt = 0;
            RestOfIt = "";
            string[] Cat;
            Cat = SeparateString(DataSt);

            if (Cat.Length < 7)
            {
                return false;
            }
            else try
                {
                    double val = 0;
                    val = MyUtil.MyConvertToDouble(Cat[2]);
                    // RA = h + m/60 + s/3600 hours, then radians; "5 30 0" gives 5.5 hours.
                    val = val / 3600.0 + MyUtil.MyConvertToDouble(Cat[1]) / 60.0
                        + MyUtil.MyConvertToDouble(Cat[0]);
                    val = val * TelControl.hrsToRads;
                    double val2;
                    // The sign comes from the text of the degrees field, so "-0 30 0" gives -0.5
                    // degrees even though -0 parses as 0; "-12 30 0" gives -12.5.
                    if (Cat[3][0] == '-')
                        val2 = MyUtil.MyConvertToDouble(Cat[5]) / -3600.0 + MyUtil.MyConvertToDouble(Cat[4]) / -60.0
                            + MyUtil.MyConvertToDouble(Cat[3]);
                    else
                        val2 = MyUtil.MyConvertToDouble(Cat[5]) / 3600.0 + MyUtil.MyConvertToDouble(Cat[4]) / 60.0
                            + MyUtil.MyConvertToDouble(Cat[3]);
                    val2 *= TelControl.degtorads;
                    c.HrAz = val;
                    c.DecAlt = val2;
                    RestOfIt = "";
                    // Fields from the seventh on are joined with single spaces into RestOfIt.
                    for (int j = 6; j < Cat.Length; j++)
                    {
                        if (j == 6)
                            RestOfIt += Cat[j];
                        else
                            RestOfIt += " " + Cat[j];
                    }

                    return true;
                }
                catch
                {
                    return false;
                }
        }

        /// <summary>
        /// This reads through a file.  Valid file is map no and var number,
        /// then ra, dec, epoch etc.  We just return the fields of
        /// coordinates.
        /// Reads File at fn, for CatNum
        /// </summary>
        /// <param name="fn"></param>
        /// <param name="CatNum"></param>
        /// <param name="c"></param>
        /// <param name="RestOfIt"></param>
        internal static bool GetCoordFromFile(string fn, string CatNum,
            Coordinates c, ref string RestOfIt)
        {
            // Looks up CatNum in a catalogue file and returns its coordinates, precessed to today
            // unless the file says NOW, plus the trailing text in RestOfIt.
            double i;
            DateTime tdt;
            StreamReader sr;
            int nu = -1, LinesCnt = 0;
            string s;
            try
            {
                sr = File.OpenText(fn);
            }
            catch
            {
                return false;
            }
            // Epoch 2000 is assumed unless the first line says otherwise.
            i = 2000;// def epoch unless told otherwise
            int c1 = 0;
            string ts1 = "", ts2 = "";
            bool UsedBoth=false;
            // Splits the wanted designation, e.g. "N4472" into "N" and "4472"; a number part that
            // is not an int ends the search with false.
            SplitCatNum(CatNum, "", ref ts1, ref ts2, ref UsedBoth);
            try
            {
                c1 = Convert.ToInt32(ts2);
            }
            catch
            {
                sr.Close();
                return false;
            }
            while ((s = sr.ReadLine()) != null)
            {
                LinesCnt++;
                string[] Str = MyUtil.SeparateString(s);
                // Only the first line may set the epoch: "EPOCH NOW" sets 0, meaning no
                // precession, and "EPOCH 1950" sets 1950.
                if (LinesCnt == 1 && Str.Length >= 2)
                {
                    if (Str[0].ToUpper() == "EPOCH")
                    {
                        if (Str[1].ToUpper() == "NOW")
                        {
                            i = 0;
                        }
                        else try
                            {
                                i = MyConvertToDouble(Str[1]);
                            }
                            catch
                            {
                                i = 2000;
                            }
                        continue;
                    }
                }
                // else get data going
                // Below there's a check for NGC4472A type dats
                // These are merged from NGC and IC and Messier.
                string tnam = "", tnum = "";
                // The designation is field 7, optionally with its number in field 8; lines with
                // fewer than seven fields are skipped.
                if (Str.Length > 7)
                    SplitCatNum(Str[6], Str[7], ref tnam, ref tnum, ref UsedBoth);
                else if (Str.Length > 6)
                    SplitCatNum(Str[6], "", ref tnam, ref tnum, ref UsedBoth);
                else continue;

                try
                {
                    nu = System.Convert.ToInt32(tnum);
                }
                catch { continue; }

                // Only the first letter of the prefix and the number are compared, so "NGC" and
                // "N" match each other.
                if (ts1[0] == tnam[0] && c1 == nu)
                {
                    try
                    {
                        // get data
                        double ch = 1, decs = 1;
                        // Same parsing and sign rule as GetCoordFromString.
                        ch = MyUtil.MyConvertToDouble(Str[2]) / 3600.0 + MyUtil.MyConvertToDouble(Str[1]) / 60.0
                            + MyUtil.MyConvertToDouble(Str[0]);
                        ch *= TelControl.hrsToRads;
                        if (Str[3][0] == '-')
                            decs = MyUtil.MyConvertToDouble(Str[5]) / -3600.0 + MyUtil.MyConvertToDouble(Str[4]) / -60.0
                        + MyUtil.MyConvertToDouble(Str[3]);
                        else
                            decs = MyUtil.MyConvertToDouble(Str[5]) / 3600.0 + MyUtil.MyConvertToDouble(Str[4]) / 60.0
                        + MyUtil.MyConvertToDouble(Str[3]);

                        decs *= TelControl.degtorads;
                        c.HrAz = ch;
                        c.DecAlt = decs;
                        // must PRECESS if needed.
                        if (i != 0.0)
                        {
                            // The epoch is truncated to a whole year and precession runs from the
                            // first day of that year to the current date.
                            tdt = new System.DateTime((int)i, 1, 1);
                            DateTime DEps = tdt;
                            DateTime DNow;
                            DNow = System.DateTime.Now;

                            Precess(c, c, DEps, DNow);
                        }
                        // The rest starts after the designation: field 8, or field 9 when the
                        // number was in its own field; each piece gets a leading space.
                        int SkipIt = 7;
                        if (UsedBoth) SkipIt++;

                        RestOfIt = "";
                        for (int j = SkipIt; j < Str.Length; j++)
                        {
                            RestOfIt += " " + Str[j];
                        }
                        sr.Close();
                        return true;
                    }
                    catch
                    {
                        sr.Close();
                        return false;
                    }
                }
            }
            // The end of the file means the number is not in it.
            sr.Close();
            return false;
        }
        /// <summary>
        /// Returns true if string is a number, incl decs
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static bool StringIsNum(string s)
        {
            // Empty strings are not numbers; every character must pass IsNum, so text like "1-2."
            // passes too.
            if (s.Length < 1) return false;
            for (int i = 0; i < s.Length; i++) if (!IsNum(s[i])) return false;
            return true;
        }
        internal static bool IsNum(char c)
        {
            // The order matters: '-' and '.' sort below '0', so they are accepted before the c <
            // '0' test rejects everything else below the digits.
            if (c > '9') return false;
            if (c == '-') return true;
            if (c == '.') return true;
            if (c < '0') return false;
            return true;
        }
        /// <summary>
        /// Returns true if string is a full int
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal static bool StringIsInt(string s)
        {
            // As StringIsNum, but through Isint, which rejects '.'.
            if (s.Length < 1) return false;
            for (int i = 0; i < s.Length; i++) if (!Isint(s[i])) return false;
            return true;
        }
        internal static bool Isint(char c)
        {
            if (c > '9') return false;
            if (c == '-') return true;
            if (c < '0') return false;
            return true;
        }
        /// <summary>
        /// Used to brighten highlighting
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        internal static Color MakeBrighter(Color c)
        {
            // Adds 50 to each channel with a cap at 255: (220, 10, 0) becomes (255, 60, 50).
            // FromArgb with three values gives a fully opaque colour whatever c's alpha.
            int r = c.R, b = c.B, g = c.G;
            r += 50;
            if (r > 255) r = 255;
            g += 50;
            if (g > 255) g = 255;
            b += 50;
            if (b > 255) b = 255;
            return Color.FromArgb(r, g, b);

        }
        /// <summary>
        /// The first argument goes to OKWithTimer as Prompt and the second as Name; Secs, 8 unless
        /// given, is passed through.
        /// </summary>
        internal static void MessageBoxShow(string TitleString, string MessageString = "", int Secs = 8)
        {
            OKWithTimer(TitleString, MessageString, Secs);
        }

        /// <summary>
        /// Checkbox state from the last ThreeWithTimer call; false when no checkbox was shown.
        /// </summary>
        internal static bool ThreeWithTimerBoolOption = false;

        /// <summary>
        /// When FromSiPi is false, shows a countdown form with only the OK button; Show is
        /// modeless, so this returns at once. When true, only the console line is written.
        /// </summary>
        internal static void  OKWithTimer(string Prompt, string Name, int Secs, bool Red = false)
        {
            Console.WriteLine("FromSiPi=" + FromSiPi.ToString());
            if (!FromSiPi)
            {
                GPFormWithCD.GPFormWithCountdown ts = new GPFormWithCD.GPFormWithCountdown(Prompt, Name, Secs, Red, "", -1, -1);
                ts.BTNo.Visible = false;
                ts.BTYes.Visible = false;
                ts.CheckBoxOption.Visible = false;
                ts.BTOption4.Visible = false;
                ts.BTOK.Visible = true;
                ts.Show();
                Console.WriteLine("Started OK with timer");
            }
        }
        /// <summary>
        /// Has the object-parameter shape of ParameterizedThreadStart and blocks its thread until
        /// the form closes.
        /// </summary>
        private static void OKWithTimerThread(object obj)
        {
            GPFormWithCD.GPFormWithCountdown ts = (GPFormWithCD.GPFormWithCountdown)obj;
            ts.ShowDialog();
        }
        /// <summary>
        /// Shows a modal countdown form with up to four buttons and an optional checkbox, then maps
        /// its ReturnValue.
        /// </summary>
        internal static int ThreeWithTimer(string Prompt, string Name, string Label1, string Label2, string Label3, string Label4, int Secs, string CheckBoxLabel, bool Red)
        {
            GPFormWithCD.GPFormWithCountdown ts = new GPFormWithCD.GPFormWithCountdown(Prompt, Name, Secs, Red, "", -1, -1);
            ts.BTYes.Visible = true;
            ts.BTOK.Visible = true;
            ts.BTNo.Visible = true;
            // The fourth button only appears when Label4 is non-empty.
            if (Label4.Length > 0) ts.BTOption4.Visible = true;
            if (CheckBoxLabel.Length > 0)
            {
                // A checkbox label containing "Track" starts checked.
                ts.CheckBoxOption.Visible = true;
                ts.CheckBoxOption.Text = CheckBoxLabel;
                // this should only show up if it's a track question
                if (CheckBoxLabel.IndexOf("Track") >= 0)
                    ts.CheckBoxOption.Checked = true;
            }
            else
                ts.CheckBoxOption.Visible = false;
            ts.BTYes.Text = Label1;
            ts.BTOK.Text = Label2;
            ts.BTNo.Text = Label3;
            if (Label4.Length > 0) ts.BTOption4.Text = Label4;

            // Blocks until the form closes.
            ts.ShowDialog();
            if (CheckBoxLabel.Length > 0)
                ThreeWithTimerBoolOption = ts.CheckBoxOption.Checked;
            else
                ThreeWithTimerBoolOption = false;
            int RetVal = ts.ReturnValue;
            // Form values 1 and 2 are swapped and -1 becomes 3; other values pass through, so a
            // form result of 1 returns 2.
            if (RetVal == 1) RetVal = 2;
            else if (RetVal == 2) RetVal = 1;
            else if (RetVal == -1) RetVal = 3;

            return RetVal; // swap for current srsleib usage
        }
        /// <summary>
        /// This returns a string that a user can input from a value.
        /// </summary>
        /// <param name="defstr">the default value displayed</param>
        /// <param name="description">What the string represents or means</param>
        /// <returns></returns>
        internal static string GetString(string defstr, string description, bool Red)
        {
            // Shows a modal text-entry window with defstr and description and returns its
            // ReturnValue; a null TelControl is passed.
            GetStringWind.GetStringWin gt;
            TelControlns.TelControl tc = null;// this doesn't work this early
            gt = new GetStringWind.GetStringWin(defstr, description, tc, false, Red);
            gt.ShowDialog();
            string bret = gt.ReturnValue;
            return bret;
        }
        /// <summary>
        /// Raw ReturnValue of the last YesNo form.
        /// </summary>
        internal static int YesNoCount = 0;
        /// <summary>
        /// Without ReturnFalseIfTimeout, only a negative form result means no. With it, "NO" is
        /// passed to the form and a result of 0 also means no.
        /// </summary>
        internal static bool YesNo(string Prompt, string Name, int Secs, bool Red, bool ReturnFalseIfTimeout = false)
        {
            GPFormWithCD.GPFormWithCountdown ts;

            string st2 = "Yes";
            if(ReturnFalseIfTimeout)
            {
                st2 = "NO";
            }
            ts = new GPFormWithCD.GPFormWithCountdown(Prompt, Name, Secs, Red, st2, -1, -1);
            ts.CheckBoxOption.Visible = false;
            ts.BTOption4.Visible = false;
            ts.ShowDialog();
            YesNoCount = ts.ReturnValue;
            if(ReturnFalseIfTimeout) 
            {
                if(YesNoCount==0) return false;
            }
            if (ts.ReturnValue < 0)
                return false;
            return true;
        }
        /// <summary>
        /// Play boost or fade on a color.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="rat"></param>
        /// <returns></returns>
        internal static Pen ColorBoost(Pen c, float rat)
        {
            // Scales each channel by rat and clamps to 0..255: (100, 200, 50) with 1.5 gives (150,
            // 255, 75). A new Pen is returned, which the caller owns; alpha is dropped.
            float lr = c.Color.R;
            float lb = c.Color.B;
            float lg = c.Color.G;

            lr *= rat;
            if (lr > 255) lr = 255;
            if (lr < 0) lr = 0;
            lb *= rat;
            if (lb > 255) lb = 255;
            if (lb < 0) lb = 0;
            lg *= rat;
            if (lg > 255) lg = 255;
            if (lg < 0) lg = 0;

            Pen Col = new Pen(Color.FromArgb((int)lr, (int)lg, (int)lb));
            return Col;
        }
        /// <summary>
        /// ASC per sec to motor cnts 70HDF,212HDS
        /// 
        /// </summary>
        /// <param name="dps"></param>
        /// <param name="TicksPerRev"></param>
        /// <returns></returns>
        internal static double DegsPerSec2MotorSpeed(double dps, double TicksPerRev)
        {
            // Rounds TicksPerRev × dps × a fixed factor to whole units. The factor is about the
            // reciprocal of the 10.7281494140625 in MotorSpeed2DegsPerSec, which is about 1953 ×
            // 0.0054931641, so this matches the three-argument version at ServoFreq 1953.
            return (Math.Round(TicksPerRev * dps * 0.09321272116971));
        }
        /// <summary>
        /// Converts a motor speed to degrees per second.
        /// </summary>
        /// <param name="Speed"></param>
        /// <param name="TicksPerRev"></param>
        /// <returns></returns>
        internal static double MotorSpeed2DegsPerSec(double Speed, double TicksPerRev)
        {
            // A zero TicksPerRev is replaced by 1 to avoid dividing by zero.
            if (TicksPerRev == 0) TicksPerRev = 1;
            return ((double)(Speed) / TicksPerRev * (10.7281494140625));
        }
        /// <summary>
        /// Returns the sidereal rate in the right units, which is HardSecPerMicrostep
        /// </summary>
        /// <param name="TicksPerRev"></param>
        /// <returns></returns>
        internal static double TicksPerRev2SiderealRate(double TicksPerRev)//HardSecPerMicrostep
        {
            // Rounded product with SiderealConstant; SiderealRate2TicksPerRev divides by the same
            // constant.
            return (Math.Round(TicksPerRev * SiderealConstant));
        }

        /// <summary>
        /// Converts a sidereal rate to the right bridge reload timer units.
        /// Is the same as HardSecPerMicrostep, but is the deg sec per sec that
        /// rate corresponds to.
        /// </summary>
        /// <param name="TicksPerRev">From the telescope config file</param>
        /// <returns></returns>
        internal static double SiderealRate2TicksPerRev(double TicksPerRev) //DecSpeed2ReloadSpeed( TicksPerRev)
        {
            // Divides by SiderealConstant and rounds, the reverse step of TicksPerRev2SiderealRate
            // apart from rounding.
            return (Math.Round(TicksPerRev / SiderealConstant));
        }

        /// <summary>
        /// Shared default servo frequency, the 1953 that the fixed factors of the two-argument
        /// speed conversions correspond to.
        /// </summary>
        internal static double ServoLoopFreqPri = 1953.0;
        /// <summary>
        /// Sets up the frequency chosen by the user
        /// </summary>
        /// <param name="CountUpVal">User or probe read val</param>
        /// <param name="CrystalFreqMHz">Freq in megahz, usually 11.059 or
        /// something similar</param>
        /// <returns></returns>
        internal static double SetupServoFreq(double CountUpVal, double CrystalFreqMHz)
        {
            // Frequency = crystal / 12 / (65536 - CountUpVal). Example: 11.059 and 65064 give
            // 11.059 / 12 / 472, about 0.0019525. A CountUpVal of 65536 divides by zero and gives
            // infinity.
            return CrystalFreqMHz / 12.0 / (65536.0 - CountUpVal);

        }
        /// <summary>
        /// Scaling factor, used to convert the time in
        /// frequency units to time.
        ///  Was constant, now changes with
        /// 3MHz crystal and nonstandard counter
        /// Equals 1/(fre/12/(65536.0d-counterhigh
        /// </summary>
        /// <param name="dps"></param>
        /// <param name="TicksPerRev"></param>
        /// <param name="ServoFreq"></param>
        /// <returns></returns>
        internal static double DegsPerSec2MotorSpeed(double dps, double TicksPerRev, double ServoFreq)
        {
            // conf is the reciprocal of ServoFreq × 0.0054931641; at 1953 it is about 0.09321, the
            // two-argument version's factor.
            double conf = 1.0 / (ServoFreq * 0.0054931641);
            double qq = (Math.Round(TicksPerRev * dps * conf));
            return qq;
        }
        /// <summary>
        /// Pri or Sec servo freq
        /// </summary>
        internal static double ServoLoopFreqSec = 1953.0;
        /// <summary>
        /// Converts back and forth between the units of the motor speed reads and
        /// degrees/sec
        /// </summary>
        /// <param name="Speed"></param>
        /// <param name="TicksPerRev"></param>
        /// <param name="ServoFreq"></param>
        /// <returns></returns>
        internal static double MotorSpeed2DegsPerSec(double Speed, double TicksPerRev, double ServoFreq)
        {
            // Inverse of the three-argument DegsPerSec2MotorSpeed apart from rounding; a zero
            // TicksPerRev becomes 1.
            if (TicksPerRev == 0) TicksPerRev = 1;
            return ((double)(Speed) / TicksPerRev * (ServoFreq * 0.0054931641));
        }

        /// <summary>
        /// Returns the sidereal rate in the right units, which is HardSecPerMicrostep
        /// 
        /// </summary>
        /// <param name="TicksPerRev"></param>
        /// <returns></returns>
        internal static double TicksPerRev2SiderealRate(double TicksPerRev, double ServoFreq)//HardSecPerMicrostep
        {
            // Scales a fixed factor by 65536 / ServoFreq; at 1953 this is about 0.00038945 per
            // tick, close to SiderealConstant.
            return (Math.Round(TicksPerRev * 1.16057628438613e-005 *
                65536.0 / ServoFreq));
        }

        /// <summary>
        /// This returns a double read from the string DoubleName
        /// located in file TFileName.  The format is DoubleName" = "5.00
        /// in ASCII in the file.  Eg DecMaxSpeed = 12.
        /// Note: the important part is that DecMaxSpeed starts the string, which
        /// is compared.  If its the 1st, 2nd or 5th is irrelevent.  But its most calculated
        /// for use as the 1st.
        /// </summary>
        /// <param name="DoubleName"></param>
        /// <param name="TFileName"></param>
        /// <returns></returns>
        internal static double Get2ndDoubleFromFile(string DoubleName, string TFileName)
        {
            // The file must exist, since OpenText throws. The first line starting with DoubleName
            // is used and the value is what follows its second '='. Example: "X = 1 = 2.5" gives
            // 2.5; with only one '=' Substring(-1) throws and 0 is returned. No matching line
            // returns -1.
            StreamReader sr = File.OpenText(TFileName);
            string s;
            double di;
            while ((s = sr.ReadLine()) != null)
            {
                if (string.Compare(s, 0, DoubleName, 0, DoubleName.Length) == 0)
                {
                    sr.Close();
                    // valid
                    try
                    {
                        s = s.Substring(s.IndexOf("=") + 1);
                        s = s.Substring(s.IndexOf("="));
                        di = MyConvertToDouble(s.Substring(1));
                    }
                    catch
                    {
                        di = 0;
                    }
                    return (di);
                }
            }
            sr.Close();
            return -1;
        }
        internal static double GetNextValueFromFile(string fn, string label, int lineafter)
        {
            // The first line containing label is found, lineafter more lines are skipped and the
            // line reached is parsed; lineafter 0 parses the label line itself.
            StreamReader sr = File.OpenText(fn);
            string s;
            double di;
            while ((s = sr.ReadLine()) != null)
            {
                if (s.IndexOf(label) >= 0)
                {
                    int i;
                    for (i = 0; i < lineafter; i++)
                    {
                        if ((s = sr.ReadLine()) == null)
                        {
                            sr.Close();
                            throw new ArgumentOutOfRangeException();
                        }
                    }
                    // valid
                    sr.Close();
                    s = s.Trim();
                    try
                    {
                        // "False" and "True" anywhere in the line give 0 and 1 before numeric
                        // parsing; unparsable text gives Convert2doublefault.
                        if (s.IndexOf("False") >= 0)
                        {
                            return 0;
                        }
                        if (s.IndexOf("True") >= 0)
                        {
                            return 1;
                        }
                        di = MyConvertToDouble(s);
                    }
                    catch
                    {
                        sr.Close();
                        throw new ArgumentOutOfRangeException();
                    }
                    return (di);
                }
            }
            sr.Close();
            // A missing label or running out of lines throws ArgumentOutOfRangeException instead
            // of returning a sentinel.
            throw new ArgumentOutOfRangeException();
        }
        internal static double GetNextNextValueFromFile(string fn, string label1, string label2, int lineafter, out int Len)
        {
            // Needs label1, then label2 on a later line, then lineafter more lines. If label2
            // never follows the first label1, the inner loop reads to the end and the method
            // throws.
            StreamReader sr = File.OpenText(fn);
            string s;
            double di;
            Len=0;
            while ((s = sr.ReadLine()) != null)
            {
                if (s.IndexOf(label1) >= 0)
                {
                    while ((s = sr.ReadLine()) != null)
                    {


                        if (s.IndexOf(label2) >= 0)
                        {
                            int i;
                            for (i = 0; i < lineafter; i++)
                            {
                                if ((s = sr.ReadLine()) == null)
                                {
                                    sr.Close();
                                    throw new ArgumentOutOfRangeException();
                                }
                            }
                            // valid
                            sr.Close();
                            s = s.Trim();
                            try
                            {
                                // Len is the trimmed value's character count.
                                Len = s.Length;
                                di = MyConvertToDouble(s);
                            }
                            catch
                            {
                                sr.Close();
                                throw new ArgumentOutOfRangeException();
                            }
                            return (di);
                        }
                    }
                }
            }
            sr.Close();
            throw new ArgumentOutOfRangeException();
        }
        internal static string GetNextNextStringFromFile(string fn, string label1, string label2, int lineafter)
        {
            // Same search as GetNextNextValueFromFile, returning the line reached without
            // trimming.
            StreamReader sr = File.OpenText(fn);
            string s;
            while ((s = sr.ReadLine()) != null)
            {
                if (s.IndexOf(label1) >= 0)
                {
                    while ((s = sr.ReadLine()) != null)
                    {


                        if (s.IndexOf(label2) >= 0)
                        {
                            int i;
                            for (i = 0; i < lineafter; i++)
                            {
                                if ((s = sr.ReadLine()) == null)
                                {
                                    sr.Close();
                                    throw new ArgumentOutOfRangeException();
                                }
                            }
                            // valid
                            sr.Close();
                            return s;
                        }
                    }
                }
            }
            sr.Close();
            throw new ArgumentOutOfRangeException();
        }
        internal static bool IsStringInFile(string fn, string srch)
        {
            // Case-sensitive substring test on each line; the file must exist.
            StreamReader sr = File.OpenText(fn);
            string s;
            bool b=false;
            while ((s = sr.ReadLine()) != null)
            {
                if (s.IndexOf(srch) >= 0)
                {
                    b=true;
                    break;
                }
            }
            sr.Close();
            return b;
        }
        internal static string GetNextStringFromFile(string fn, string label, int lineafter)
        {
            // Unlike GetNextValueFromFile, the label must start the line.
            StreamReader sr = File.OpenText(fn);
            string s;
            while ((s = sr.ReadLine()) != null)
            {
                if (string.Compare(s, 0, label, 0, label.Length) == 0)
                {
                    int i;
                    for (i = 0; i < lineafter; i++)
                    {
                        if ((s = sr.ReadLine()) == null)
                        {
                            sr.Close();
                            throw new ArgumentOutOfRangeException();
                        }
                    }
                    // valid
                    sr.Close();
                    return s;
                }
            }
            sr.Close();
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// This returns a double read from the string DoubleName
        /// located in file TFileName.  The format is DoubleName" = "5.00
        /// in ASCII in the file.  Eg DecMaxSpeed = 12.
        /// Note: the important part is that DecMaxSpeed starts the string, which
        /// is compared.  If its the 1st, 2nd or 5th is irrelevent.  But its most calculated
        /// for use as the 1st.
        /// </summary>
        /// <param name="DoubleName"></param>
        /// <param name="TFileName"></param>
        /// <returns></returns>
        internal static double GetDoubleFromFile(string DoubleName, string TFileName)
        {
            // Matches only when DoubleName itself ends in '=', since the checked character lies
            // inside the compared prefix; the rest of the line is parsed. Example: "DecMaxSpeed="
            // with line "DecMaxSpeed=12" gives 12. A missing file, an exception or no match gives
            // -1; an unparsable value gives Convert2doublefault.
            try
            {
                StreamReader sr = File.OpenText(TFileName);
                string s;
                while ((s = sr.ReadLine()) != null)
                {
                    if (string.Compare(s, 0, DoubleName, 0, DoubleName.Length) == 0)
                    {
                        if (s.Substring(DoubleName.Length - 1, 1) == "=")
                        {
                            sr.Close();
                            // valid
                            string tstr = s.Substring(DoubleName.Length);
                            double di = MyConvertToDouble(tstr);
                            return (di);
                        }
                    }
                }
                sr.Close();
            }
            catch
            {
                return (-1);
            }
            return -1;
        }
        internal static double Distance(Coordinates c1, Coordinates c2)
        {
            // Angular distance in radians from the spherical law of cosines; the cosine is clamped
            // just inside ±1 so rounding cannot hand Acos a value outside its domain and produce
            // NaN.
            double d = Math.Sin(c1.DecAlt) * Math.Sin(c2.DecAlt) + Math.Cos(c1.DecAlt) *
                Math.Cos(c2.DecAlt) * Math.Cos(c1.HrAz - c2.HrAz);
            if (d > .999999999999) d = .999999999999;
            if (d < -.999999999999) d = -.999999999999;
            return (Math.Acos(d));
        }
        internal static double Distance(double num1, double num2)
        {
            while (num1 > CNST.twoPi) num1 -= CNST.twoPi;
            while (num1 < 0) num1 += CNST.twoPi;
            while (num2 > CNST.twoPi) num2 -= CNST.twoPi;
            while (num2 < 0) num2 += CNST.twoPi;
            // Both values are first brought into [0, 2π]; when the difference exceeds π either
            // way, the way round the other side is returned. Example: num1 = 0.1 and num2 = 6.2
            // give d = -6.1 and a result of about -0.183.
            double d = num1 - num2;
            if (d > pi)
                return CNST.twoPi - d;
            else if (d < -pi)
                return -CNST.twoPi - d;
            else
                return d;
        }
        /// <summary>
        /// This Gets the actual file from a path.
        /// </summary>
        /// <param name="PathPlusFileName"></param>
        /// <returns></returns>
        internal static string GetFileFromPath(string PathPlusFileName)
        {
            // The separator is '/' on Linux and '\' elsewhere. With no separator, or only one at
            // index 0, the input comes back unchanged; "/home/x/a.txt" gives "a.txt".
            int i;
            if (IsLinux)
            {

                i = PathPlusFileName.LastIndexOf("/");
            }
            else
            {
                i = PathPlusFileName.LastIndexOf("\\");
            }
            if (i > 0) return PathPlusFileName.Substring(i + 1);
            return PathPlusFileName;
        }
        /// <summary>
        /// This gets a path from the full filename, which it
        /// returns without the separator at the end
        /// </summary>
        /// <param name="PathPlusFileName"></param>
        /// <returns></returns>
        internal static string GetPathFromFilename(string PathPlusFileName)
        {
            // Returns the text before the last separator, without it; with none, or only one at
            // index 0, the whole input comes back.
            int i;
            if (IsLinux)
            {

                i = PathPlusFileName.LastIndexOf("/");
            }
            else
            {
                i = PathPlusFileName.LastIndexOf("\\");
            }
            if (i > 0) return PathPlusFileName.Substring(0, i);
            return PathPlusFileName;
        }
        /// <summary>
        /// Deletes all the files in the directory spec'ed
        /// </summary>
        /// <param name="WildPathAndName"></param>
        internal static void DeleteWildCardFiles(string WildPathAndName)
        {
            // The directory part and the file pattern, which may use * and ?, are split from
            // WildPathAndName; any exception stops the deletions silently, possibly after some
            // files were removed.
            try
            {
                DirectoryInfo di = new DirectoryInfo(GetPathFromFilename(WildPathAndName));
                string fn;
                fn = GetFileFromPath(WildPathAndName);
                foreach (FileInfo file in di.EnumerateFiles(fn))
                {
                    file.Delete();
                }
            }
            catch { }
        }
        #region basic utility
        internal static string GetStringFromFile(string StringName, string TFileName)
        {
            // The file must exist. The first line starting with StringName gives the text after
            // its first '='; if a second '=' follows at index 2 or more, the text stops before it.
            // Example: "Name=Scope=x" gives "Scope". Text under two characters gives "NoName"; no
            // match gives "".
            StreamReader sr = File.OpenText(TFileName);
            string s;
            while ((s = sr.ReadLine()) != null)
            {
                if (string.Compare(s, 0, StringName, 0, StringName.Length) == 0)
                {
                    sr.Close();
                    s = s.Substring(s.IndexOf("=") + 1);
                    int j = s.IndexOf("=");
                    if (s.Length < 2) return "NoName";
                    if (j >= 2)
                        s = s.Substring(0, j);
                    return s;
                }
            }
            sr.Close();
            return "";
        }

        internal static int GetIntFromFile(string IntName, string TFileName)
        {
            // The value starts one character after the name, skipping the '=': "Port=5" with
            // IntName "Port" gives 5. A missing file or name gives -1; an unparsable value throws.
            if (!File.Exists(TFileName)) return -1;
            StreamReader sr = File.OpenText(TFileName);
            string s;
            while ((s = sr.ReadLine()) != null)
            {
                if (string.Compare(s, 0, IntName, 0, IntName.Length) == 0)
                {
                    sr.Close();
                    return (Convert.ToInt32(s.Substring(IntName.Length + 1)));
                }
            }
            sr.Close();
            return -1;
        }
        internal static void WriteIntToFile(int Val, string IntName, string TFileName)
        {
            // t records how far the method got and is shown in the failure message.
            int t = 0;
            try
            {
                // Only the first 256 lines are read, and the file is rewritten from the lines
                // kept.
                int maxlines = 256;
                string[] s = new string[maxlines + 1];
                t = 0;
                // A missing file is created holding just IntName=Val.
                if (!File.Exists(TFileName))
                {
                    t = 1;
                    StreamWriter stt = new StreamWriter(TFileName);
                    t = 2;
                    stt.WriteLine(IntName + "=" + Val.ToString());
                    t = 3;
                    stt.Close();
                    return;
                }

                t = 4;
                StreamReader sr = new StreamReader(TFileName);
                t = 5;
                int datalinescnt = 0;
                bool WroteIt = false;
                for (int i = 0; i < maxlines; i++)
                {
                    t = 6;
                    string tstr = "";
                    if (sr.Peek() >= 0)
                        tstr = sr.ReadLine();
                    else
                        break;
                    // Lines of five characters or fewer are neither kept nor counted.
                    if (tstr.Length > 5)
                        s[i] = tstr;
                    else
                        continue;
                    datalinescnt++;
                    tstr = s[i];
                    // The key is the text before the first '='; an exact, case-sensitive match is
                    // replaced with IntName=Val.
                    int j = tstr.IndexOf("=");
                    int k = 0;
                    if (j > 0)
                    {
                        k = (s[i].Length) - j;
                        tstr = tstr.Remove(j, k);
                    }
                    if (string.Compare(tstr, IntName) == 0)
                    {
                        WroteIt = true;
                        s[i] = IntName + "=" + Val.ToString();
                    }
                }
                // With no match, IntName=Val is added after the counted lines.
                if (!WroteIt)
                {
                    s[datalinescnt] = IntName + "=" + Val.ToString();
                    datalinescnt++;
                    t = 7;
                }
                sr.Close();
                t = 8;
                StreamWriter sw = new StreamWriter(TFileName);
                t = 9;
                for (int i = 0; i < datalinescnt; i++)
                {
                    sw.WriteLine(s[i]);
                    t = 10;
                }
                sw.Close();
                t = 11;
            }
            catch
            {
                MyUtil.MessageBoxShow("WriteToInt Failed! ErrorNo=" + t.ToString(), "");
            }
        }



        #endregion
    }
}
