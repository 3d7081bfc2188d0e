/*
 * Runs Astrometry.net plate solves for a chosen image and shows the solved position, field size,
 * rotation and star counts next to the starting estimates. A solve is handed to a separate process
 * through files: DoAPlateSolve writes the command file, and timer1_Tick polls for the output and
 * result files until GetSolvedResult parses the result. Starting coordinates and field of view
 * come from the telescope, the FITS header or the text boxes; text-box and path edits only set
 * flags that the next DoAPlateSolve acts on. UpdateTextBoxesWithPlateMatchInfo then derives
 * alt/az, air mass, the start-to-solved distance and the false-solve flags. DoingPlateSolve is the
 * internal running flag, and DoingPlateSolveStatus is the progress code that callers poll.
 */
using System;
using System.Windows.Forms;
using System.IO;
using MyUtils;
using System.Threading;
using System.Collections.Generic;


namespace Cymera
{
    public partial class Astrometry : Form
    {
        /// <summary>
        /// Telescope link; when null, starting coordinates can't be read from the scope and the
        /// solved camera angle isn't pushed back.
        /// </summary>
        private TelControlns.TelControl TelCon = null;
        /// <summary>
        /// Configuration; when null, closing really closes instead of hiding, FOV isn't derived
        /// from FITS headers, and the sync/WCS buttons stay disabled after a solve.
        /// </summary>
        private ConfigCntrl.Config Cnf = null;
        private CymeRa.InitForm InFrm = null;
        internal bool IsHidden = false;

        /// <summary>
        /// Compared against the elapsed seconds computed in timer1_Tick, so a solve is abandoned
        /// after 300 s.
        /// </summary>
        internal const int MaxSolveTime = 300;    // How long to let the platesolve operation run. (In Seconds)

        /// <summary>
        /// Progress code read through GetSolvingState: 0 started, 1 waiting for the solver to
        /// start, 2 awaiting results, 3 solved, -1 failed or no image, -2 cancelled by the user, -4
        /// timed out.
        /// </summary>
        internal int DoingPlateSolveStatus = 0;

        /// <summary>
        /// Site and camera defaults, overwritten by SetConfigValues; latitude and longitude are in
        /// degrees and the FOV values are in arc minutes, matching the Image Size text boxes.
        /// </summary>
        private double ConfigLatitude    = 45.0;
        private double ConfigLongitude   = -121.0;
        private double ConfigFOVX        = 20.0;
        private double ConfigFOVY        = 20.0;
        private double ConfigFocalLen    = 1.0;
        private double ConfigSitePressure  = 1.0;
        private double ConfigSiteTemperature = 20.0;

        /// <summary>
        /// Starting estimate passed to solve-field; RA and Dec are in radians and the FOV is in arc
        /// minutes.
        /// </summary>
        private double StartFOVX = 0.0;
        private double StartFOVY = 0.0;
        private double StartRA   = 0.0;
        private double StartDec  = 0.0;

        /// <summary>
        /// Astrometry_FormClosing hides the form unless this is set or there is no configuration.
        /// </summary>
        internal  bool ReallyClose = false;   // exit via form closing "X" normally hides because it can be used for repeated operations

        /// <summary>
        /// SolvedRA and SolvedDec are stored in radians; SolvedFOVX and SolvedFOVY are the solver's
        /// field size, shown under the arc-minute heading.
        /// </summary>
        internal double SolvedRA = 0.0;
        internal double SolvedDec = 0.0;
        internal double SolvedFOVX = 0.0;
        internal double SolvedFOVY = 0.0;
        internal double SolvedAngle = 0.0;
        internal double SolvedImageScale = 0.0;
        internal double SolvedDiff = 0.0;
        /// <summary>
        /// Counts are read from the last two fields of the result line.
        /// </summary>
        internal int SolvedStarsExtracted = 0;
        internal int SolvedStarsMatched   = 0;

        /// <summary>
        /// Both start with HrAz and DecAlt in radians; the J2000 flag tells GetTwoCoordStrings and
        /// CalculateDistance which epoch the values are in.
        /// </summary>
        internal TelControlns.Coordinates CoorStart = new TelControlns.Coordinates();
        internal TelControlns.Coordinates CoorPS = new TelControlns.Coordinates();

        /// <summary>
        /// Set by the Leave handlers and cleared by DoAPlateSolve, so an edited text box is parsed
        /// only once, when the next solve starts.
        /// </summary>
        private bool GetStartLocationFromTextBoxes = false;
        private bool GetStartFOVFromTextBoxes = false;
        private bool GetStartFileFromTextBox = false;

        /// <summary>
        /// Image passed to solve-field; DoAPlateSolve does nothing but set status -1 if this file
        /// doesn't exist.
        /// </summary>
        internal string ImageFileName = "";

        /// <summary>
        /// Bit flags from GetPossibleFalseSolve: 1 means the solved FOV is more than 4 units off
        /// the start, 2 means the solved centre is more than 5 degrees from the start.
        /// </summary>
        internal int PossibleFalseSolve = 0;

        /// <summary>
        /// Path of the solve-field executable, written as the first line of the command file.
        /// </summary>
        private string SolveFieldCommand = "";
        private string DataPath = "";
        private string ProgramPath = "";
        /// <summary>
        /// The three exchange files are only given names on Linux; on other platforms they stay
        /// empty.
        /// </summary>
        private string CommandFileName = "";
        private string ResultFileName = "";
        private string OutputFileName = "";

        /// <summary>
        /// 1 while a solve has been handed off and the timer is polling; 0 otherwise, including
        /// after cancel, timeout or result.
        /// </summary>
        private int DoingPlateSolve = 0;
        /// <summary>
        /// Count of timer ticks with neither the output nor the result file present; reset whenever
        /// a solve ends.
        /// </summary>
        private int TimeSolving = 0;
        /// <summary>
        /// DateTime ticks divided by 1,000,000; since a tick is 100 ns, each unit is a tenth of a
        /// second.
        /// </summary>
        private long SolveTimeTenthsOfSecondStart = 0;
        private long SolveTimeTenthsOfSecondFinish = 0;

        /// <summary>
        /// Seconds between handing off the command and seeing the result file.
        /// </summary>
        internal double TimeToSolve = 0;
        /// <summary>
        /// Decimal places for degree display: 6 when Use Decimal Degs is checked, 0 otherwise, and
        /// 0 also selects the sexagesimal formats.
        /// </summary>
        private int roundValue = 0;

        /// <summary>
        /// Reentrancy guard so a slow tick isn't overlapped by the next one.
        /// </summary>
        private bool inTimer = false;

        internal bool DidClose = false;

        /// <summary>
        /// Viewer process started by BTViewWithPS3_Click; it is replaced on each click and never
        /// awaited.
        /// </summary>
        System.Diagnostics.Process ShowImage = null;

        /// <summary>
        /// Sets a -720 degree sentinel in CoorStart, loads the configuration, picks the solve-field
        /// path and the data and program folders, then quietly tries to take starting info from the
        /// telescope.
        /// </summary>
        internal Astrometry(TelControlns.TelControl TelCo, ConfigCntrl.Config c,CymeRa.InitForm intFm)
        {
            InitializeComponent();

            CoorStart.HrAz = -12.56637061436;    // preset in case we don't manage to establish.
            CoorStart.DecAlt = -12.56637061436;

            TelCon = TelCo;
            Cnf = c;
            InFrm = intFm;

            // The private overload doesn't touch SolveFieldCommand; that is taken from Cnf just
            // below.
            if (c != null) SetConfigValues(c);

            // Without a configuration the fallback solve-field path is used, because
            // SolveFieldCommand is still empty at this point.
            if (Cnf != null)
            {
                SolveFieldCommand = Cnf.SolveFieldCommand;
            } else if(SolveFieldCommand.Length < 2) {
                SolveFieldCommand = @"/home/observer/Astrometry/bin/solve-field";
            }

            if(myUtils.IsLinux)
            {
                this.Text = "Astrometry by http://astrometry.net";
                // All exchange files live in the same data folder; the external process is
                // expected to watch CommandFileName there and write OutputFileName and
                // ResultFileName.
                DataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/CymeRa/CalreBex/";
                ProgramPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                CommandFileName = DataPath + "/AstrometryCommand.dat";
                ResultFileName = DataPath + "/AstrometryResult.dat";
                OutputFileName = DataPath + "/AstrometryOutput.dat";

                // Warns only; construction continues, and a later solve still writes the command
                // file.
                if(!File.Exists(SolveFieldCommand))
                {
                    MyUtil.MessageBoxShow("SolveField Command Doesn't exist!" + "\r\n" + SolveFieldCommand + "\r\nEdit your configuration....","It's under the Camera tab....",MessageBoxIcon.Error);
                }
            } else {
                // On non-Linux platforms DoAPlateSolve only shows the parameter string, so no
                // exchange file names are set here.
                DataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CymeRa\CalreBex\";
                ProgramPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\CymeRa\CalreBex\";
            }

            // These stay disabled until a solve succeeds with a configuration present.
            BTUpdateWCS.Enabled = BTSyncTelescope.Enabled = false;

            // Quiet so opening the form without a telescope shows no error box.
            GetStartingInfoFromScope(true);

        }

        /// <summary>
        /// Overrides every configured value, including the solve-field path, for callers that don't
        /// have a Config object.
        /// </summary>
        internal void SetConfigValues(double Latitude, double Longitude, double Fovxxx, double Fovyyy, double FocalLen, double Pressure, double Temperature, string SolvFldCmd)
        {
            ConfigLatitude = Latitude;
            ConfigLongitude = Longitude;
            ConfigFOVX = Fovxxx;
            ConfigFOVY = Fovyyy;
            ConfigFocalLen = FocalLen;
            ConfigSitePressure = Pressure;
            ConfigSiteTemperature = Temperature;
            SolveFieldCommand = SolvFldCmd;
        }

        private void SetConfigValues(ConfigCntrl.Config cfg)
        {
            ConfigLatitude = cfg.SiteLatitude;
            ConfigLongitude = cfg.SiteLongitude;
            ConfigFOVX = cfg.CamFOVX;
            ConfigFOVY = cfg.CamFOVY;
            ConfigFocalLen = cfg.FocalLength;
            ConfigSitePressure = cfg.SitePressure;
            ConfigSiteTemperature = cfg.SiteTemperature;
        }

        /// <summary>
        /// Sets the image without raising GetStartFileFromTextBox, so the FITS header isn't read
        /// for this file on the next solve.
        /// </summary>
        internal void LoadImageFileName(string fn)
        {
            ImageFileName = fn;
            TBImagePathName.Text = fn;
        }

        /// <summary>
        /// Starts a solve unless one is already being polled; a running solve is left alone rather
        /// than cancelled.
        /// </summary>
        internal void PlateSolveStart()
        {
            if (DoingPlateSolve == 0)
            {
                DoAPlateSolve();
            }
        }

        internal int GetSolvingState()
        {
            int state = DoingPlateSolveStatus;
            return state;
        }

        /// <summary>
        /// A chosen file only sets the flag; DoAPlateSolve reads its header and start values on the
        /// next solve.
        /// </summary>
        private void BTBrowseToImage_Click(object sender, EventArgs e)
        {
            OpenFileDialog opn = new OpenFileDialog();
            opn.Title = "Load a FITS or JPG File to platesolve:";
            opn.Filter = "Load Image files (*.fit*;*.fts;*.jpg)|*.fit*;*.fts;*.jpg";
            opn.InitialDirectory = DataPath;

            if(opn.ShowDialog()== DialogResult.OK)
            {
                GetStartFileFromTextBox = true;
                TBImagePathName.Text = opn.FileName;
            }
        }

       

        /// <summary>
        /// Executable name only; BTViewWithPS3_Click prefixes it with ProgramPath.
        /// </summary>
        internal static  string FitsViewerName()
        {
            if (myUtils.IsLinux)
            {
                return "ds9";
            }
            else
            {
                return "PlateSolve.exe";
            }
        }

        /// <summary>
        /// Parses the result file and returns the status text, setting DoingPlateSolveStatus to 3
        /// on success or -1 otherwise, then deletes the file so the next poll doesn't read it
        /// again.
        /// </summary>
        private string GetSolvedResult()
        {
            string result = "No Message from Solved Result....";

            // Returns early without changing the status, so polling continues.
            if (!File.Exists(ResultFileName))
            {
                result = "Awaiting Result File...";
                return result;
            }

            IEnumerable<string> sl = System.IO.File.ReadLines(ResultFileName);
            // A file with only one line, or one whose first line isn't a success, leaves the
            // status at -1.
            DoingPlateSolveStatus = -1;     // until the second line tells otherwise

            int whc = 0;
            int l = 0;

            foreach (string s in sl)
            {
                // we expect 2 lines, one entry which explains success or failure and one with results.....

                Console.WriteLine("whc=" + l.ToString() + " line=" + s);
                string[] tok = s.Split(",".ToCharArray());
                if (l == 0 && tok.Length > 10)
                {
                    whc = Convert.ToInt32(tok[0]);
                    if (whc == 1)
                    {
                        // The solver reports degrees; multiplying by pi/180 gives radians, for
                        // example 180 degrees gives 3.14159.
                        SolvedRA = MyUtils.MyUtil.MyConvertToDouble(tok[1]) * 0.01745329251994;   // from DEGS to RADS....
                        SolvedDec = MyUtils.MyUtil.MyConvertToDouble(tok[2]) * 0.01745329251994;
                        // Token 3 is stored as the Y size and token 4 as the X size.
                        SolvedFOVY = MyUtils.MyUtil.MyConvertToDouble(tok[3]);
                        SolvedFOVX = MyUtils.MyUtil.MyConvertToDouble(tok[4]);
                        SolvedAngle = MyUtils.MyUtil.MyConvertToDouble(tok[5]);
                        SolvedImageScale = MyUtils.MyUtil.MyConvertToDouble(tok[6]);
                        SolvedStarsMatched = Convert.ToInt32(tok[9]);
                        SolvedStarsExtracted = Convert.ToInt32(tok[10]);

                        UpdateTextBoxesWithPlateMatchInfo(true);
                        result = "Successfully solved!";

                    }

                } else if(l == 1) {
                    if( result.IndexOf("Successfully") >= 0)
                    {
                        result = s + " " + result;
                        DoingPlateSolveStatus = 3;  // successful finish.... set to 0 elsewhere....
                    } else {
                        result = "Failed! Message=" + s;
                        DoingPlateSolveStatus = -1;  // fail....
                    }
                }

                l++;
            }

            // The lazy ReadLines enumeration has finished by now, so the file can be removed.
            File.Delete(ResultFileName);

            return result;
        }

        /// <summary>
        /// Stores the start in both StartRA/StartDec and CoorStart and refreshes the display; J2000
        /// records which epoch RA and Dec are in.
        /// </summary>
        internal void SetStartCoordinates(double RA, double Dec, bool J2000)
        {
            StartRA = RA;
            StartDec = Dec;
            CoorStart.HrAz = RA;
            CoorStart.DecAlt = Dec;  // for display purposes....
            CoorStart.J2000 = J2000;

            DisplayStartCoordinates();
        }

        /// <summary>
        /// Shows CoorStart converted to whichever epoch is selected, in the format chosen by Use
        /// Decimal Degs.
        /// </summary>
        private void DisplayStartCoordinates()    // Just display what we've got....  -12.56637061436 is -720 degs, a value that can never happen, just a flag for uninitialized.
        {
            string SRa = "";
            string SDec = "";

            GetTwoCoordStrings(CoorStart,RBJNow.Checked, ref SRa, ref SDec);

            if (Cnf != null)
            {
                TBCenterCoordinatesDec.Text = SDec;
                TBCenterCoordinatesRA.Text = SRa;
            }
            TBCenterCoordinatesDec.Text = SDec;
            TBCenterCoordinatesRA.Text = SRa;
        }

        /// <summary>
        /// Works on a copy so the stored coordinates keep their epoch. It converts only when the
        /// stored epoch differs from the requested one: J2000 values are cooked to JNow, and JNow
        /// values are uncooked to J2000. It always returns true.
        /// </summary>
        private bool GetTwoCoordStrings(TelControlns.Coordinates c,bool JNow,ref string SRa,ref string SDec)
        {
            TelControlns.Coordinates disp = new TelControlns.Coordinates();

            disp.DecAlt = c.DecAlt;
            disp.HrAz   = c.HrAz;

            if (c.J2000 && JNow)
            {
                Cook(disp);
            } else if(!c.J2000 && !JNow){
                UnCook(disp);
            }

            // Decimal mode gives both values in degrees with roundValue places; otherwise RA is
            // formatted as time and Dec as degrees with no decimals.
            if (CBUseDecimalDegs.Checked)
            {
                SDec = myUtils.Rads2Degsdp(disp.DecAlt,roundValue);
                SRa = myUtils.Rads2Degsdp(disp.HrAz,roundValue);
            } else {
                SDec = myUtils.Rads2Degsdp(disp.DecAlt,0);
                SRa = myUtils.Rads2Timedp(disp.HrAz,0);
            }
            return true;
        }

        /// <summary>
        /// Converts in place from J2000 to the current epoch using the configured longitude.
        /// </summary>
        private void Cook(TelControlns.Coordinates  c)
        {
            myUtils.FullyCookFrom2000toNow(c.HrAz, c.DecAlt, ConfigLongitude,ref c.HrAz,ref c.DecAlt);
        }

        /// <summary>
        /// The inverse of Cook: converts in place from the current epoch back to J2000.
        /// </summary>
        private void UnCook(TelControlns.Coordinates c)
        {
            myUtils.UnCookFromNowTo2000(c.HrAz, c.DecAlt, ConfigLongitude, ref c.HrAz,ref c.DecAlt);
        }

        /// <summary>
        /// Same as DisplayStartCoordinates, but for CoorPS and the Solved boxes.
        /// </summary>
        private void DisplaySolvedCoordinates()    // Just display what we've got.... 
        {
            string SRa = "";
            string SDec = "";

            GetTwoCoordStrings(CoorPS, RBJNow.Checked, ref SRa, ref SDec);
            
            TBCenterCoordinatesDecSolved.Text = SDec;
            TBCenterCoordinatesRASolved.Text = SRa;
        }

        /// <summary>
        /// Computes the bit flags in PossibleFalseSolve and shows BTSaveFOV when the size check
        /// fails; it returns 0 when no starting FOV is known.
        /// </summary>
        internal int GetPossibleFalseSolve()
        {
            if (StartFOVX <= 0.0 || StartFOVY <= 0.0)
            {
                PossibleFalseSolve = 0;
                return PossibleFalseSolve;
            }

            double difx = 0.0;
            double dify = 0.0;

            // Each starting axis is compared with whichever solved axis is closer, so a rotated
            // image still matches. Example: start 20x15, solved 15.2x20.1 gives difx 0.1 and dify
            // 0.2, so no flag is set.
            if (Math.Abs(SolvedFOVX - StartFOVX) < Math.Abs(SolvedFOVY - StartFOVX))
                difx = Math.Abs(SolvedFOVX - StartFOVX);
            else
                difx = Math.Abs(SolvedFOVY - StartFOVX);

            if (Math.Abs(SolvedFOVY - StartFOVY) < Math.Abs(SolvedFOVX - StartFOVY))
                dify = Math.Abs(SolvedFOVY - StartFOVY);
            else
                dify = Math.Abs(SolvedFOVX - StartFOVY);

            // A difference above 4 in either axis sets bit 1.
            if (dify > 4.0 || difx > 4.0)
            {
                PossibleFalseSolve = 1;
                BTSaveFOV.Visible = true;
            } else {
                BTSaveFOV.Visible = false;
                PossibleFalseSolve = 0;
            }

            // The distance check applies only when the start coordinates are in range, so the -720
            // degree sentinel never raises bit 2.
            if (StartDec > (-1.570796326795) && StartDec < (1.570796326795) && StartRA > 0 && StartRA < (6.28318530718))
            {
                if (SolvedDiff > 0.0872664625997)  // 5 degrees
                {
                    PossibleFalseSolve |= 2;
                }
            }
            return PossibleFalseSolve;
        }

        /// <summary>
        /// Stores the starting FOV and shows it rounded to one decimal.
        /// </summary>
        internal void SetStartFOV(double FX, double FY)
        {
            StartFOVX = FX;
            StartFOVY = FY;

            TBImageSizeX.Text = Math.Round(StartFOVX, 1).ToString();
            TBImageSizeY.Text = Math.Round(StartFOVY, 1).ToString();
        }

        private void UpdateSolvedTextboxes()
        {
        }

        /// <summary>
        /// Blanks the result boxes while a new solve runs; TBDifference isn't cleared here.
        /// </summary>
        private void ClearSolvedTextBoxes()
        {
            TBCenterCoordinatesRASolved.Text = "";
            TBCenterCoordinatesDecSolved.Text = "";
            TBImageSizeXSolved.Text = "";
            TBImageSizeYSolved.Text = "";
            TBImageScale.Text = "";
            TBRotationAngle.Text = "";
            TBExtractedStars.Text = "";
            TBMatchedStars.Text = "";
            TBMatchTime.Text = "";
        }

        /// <summary>
        /// While polling, a click offers to cancel; otherwise it starts a solve.
        /// </summary>
        private void BTPlateSolve_Click(object sender, EventArgs e)
        {
            if (DoingPlateSolve > 0)
            {
                if(MyUtil.YesNo("Astrometry is running.... Do you want to cancel?" ,"Astrometry.net is solving...",MessageBoxIcon.Stop,false,false))
                {
                    // The timer treats the output file as "solver running", so removing it stops
                    // that branch from waiting.
                    if (File.Exists(OutputFileName))
                    {
                        try
                        {
                            Console.WriteLine("Cancelling Platesolve....");
                            File.Delete(OutputFileName);
                        } catch {
                            TBStatus.Text += "\r\nCouldn't delete OutputFile...." + OutputFileName.ToString();
                        }
                    }

                    // Overwrites the command file that held the job.
                    StreamWriter sw = new StreamWriter(CommandFileName);
                    sw.WriteLine("break");   // The linux Bash script is looking for keywords....break will terminate and return the last message in the result file so it needs to format one.
                    sw.WriteLine("break");
                    sw.Close();

                    // Clearing DoingPlateSolve sends the timer to its idle branch, which deletes
                    // any result file that arrives later.
                    DoingPlateSolve = 0;
                    DoingPlateSolveStatus = -2;
                    TBStatus.Text += "\r\nTerminating Platesolve, you cancelled it....";
                }
            } else { 
                DoAPlateSolve();
            }
  
        }

        /// <summary>
        /// Reads the FITS header for start coordinates and, with a configuration, for FOV. It
        /// returns true only when the header RA is non-negative and Dec lies strictly between the
        /// poles.
        /// </summary>
        private bool GetValuesFromFitsFile(string FileName)
        {
            if (!File.Exists(FileName)) return false;

            double RA;
            double Dec;

            FitsHeader fh = new FitsHeader();
            TBImagePathName.Text = FileName;
            ImageFileName = FileName;

            bool ret = fh.GetValuesFromHeader(ImageFileName);

            if (ret)
            {
                // Out-of-range header values become the -720 degree sentinel, so the range tests
                // below reject them.
                if (fh.FitsRA >= 0)
                    RA = fh.FitsRA;
                else
                    RA = -12.56637061436;

                if (fh.FitsDec >= -1.570796326795)
                    Dec = fh.FitsDec;
                else
                    Dec = -12.56637061436;

                // FOV needs lengths and a pixel width above 1; a derived FOV of 1 or less is
                // ignored.
                if (fh.FitsXLen > 1 && fh.FitsYLen > 1 && fh.FitsXPixelWidth > 1)
                {
                    if ((Cnf != null))
                    {
                        double FOVX = CalculateFOV(fh.FitsXLen, fh.FitsXPixelWidth);
                        double FOVY = CalculateFOV(fh.FitsYLen, fh.FitsYPixelWidth);

                        if (FOVX > 1 && FOVY > 1) SetStartFOV(FOVX, FOVY);
                    }
                }
                // Header coordinates are taken as J2000.
                if (RA > 0 && RA < (6.28318530718) && Dec >= (-1.570796326795) && Dec <= (1.570796326795))
                {
                    SetStartCoordinates(RA, Dec, true);
                }

                if (RA >= 0 && Dec > (-1.570796326795) && Dec < (1.570796326795))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sensor extent in millimetres divided by the focal length, then scaled to arc minutes;
        /// that works out when ConfigFocalLen is in metres. Example: 3000 px at 3.76 microns is
        /// 11.28, which divided by 1.0 and multiplied by 3437.7467707849/1000 gives 38.8.
        /// </summary>
        private double CalculateFOV(double XLen,double XWidth)
        {
            double val = XLen * (XWidth / 1000.0);  // width is in microns.
            val = val / ConfigFocalLen;   // convert to arc minutes
            return Math.Round(val * 3437.7467707849 / 1000.0, 1);
        }

        /// <summary>
        /// Stores the solved centre with its epoch flag and refreshes the Solved boxes.
        /// </summary>
        private void SetSolvedCoordinates(double RA,double Dec,bool J2000)
        {
            CoorPS.HrAz = RA;
            CoorPS.DecAlt = Dec;  // for display purposes....
            CoorPS.J2000 = J2000;

            DisplaySolvedCoordinates();
        }

        /// <summary>
        /// Records the solved size but writes the start FOV back into the start boxes.
        /// </summary>
        private void SetSolvedFOV(double FX, double FY)
        {
            SolvedFOVX = FX;
            SolvedFOVY = FY;

            TBImageSizeX.Text = Math.Round(StartFOVX, 1).ToString();
            TBImageSizeY.Text = Math.Round(StartFOVY, 1).ToString();
        }

        /// <summary>
        /// Angular distance in radians between two coordinates. It works on copies, and if the
        /// epochs differ the JNow one is uncooked so both are J2000.
        /// </summary>
        private double CalculateDistance(TelControlns.Coordinates c1 ,TelControlns.Coordinates c2)
        {
            TelControlns.Coordinates temp1 = new TelControlns.Coordinates();
            TelControlns.Coordinates temp2 = new TelControlns.Coordinates();

            temp1.HrAz = c1.HrAz;
            temp1.DecAlt = c1.DecAlt;

            temp2.HrAz = c2.HrAz;
            temp2.DecAlt = c2.DecAlt;

            if (c1.J2000 != c2.J2000)   // back it out.... equal results in no math
            {
                if(c1.J2000)
                    UnCook(temp2);
                else 
                    UnCook(temp1);
            }

            return myUtils.Distance(temp1, temp2);
        }
        /// <summary>
        /// With DoNumbers set, it fills every solved field from the Solved* values, derives alt/az
        /// and air mass, pushes the camera angle to the telescope, and checks for a false solve;
        /// otherwise it blanks the result boxes.
        /// </summary>
        private void UpdateTextBoxesWithPlateMatchInfo(bool DoNumbers)
        {
            if (DoNumbers)
            {
                // The solver's coordinates are J2000.
                SetSolvedCoordinates(SolvedRA, SolvedDec,true);
                TelControlns.Coordinates hr = new TelControlns.Coordinates();
                hr.HrAz = CoorPS.HrAz;
                hr.DecAlt = CoorPS.DecAlt;  // ensure everything is treated as a static.... copying over here....

                // Alt/az needs current-epoch coordinates, so the J2000 position is cooked first.
                if(CoorPS.J2000) Cook(hr);

                // Longitude and latitude are converted from degrees to radians; RaDec2AltAz writes
                // the result back into hr, with DecAlt becoming altitude and HrAz becoming
                // azimuth.
                myUtils.RaDec2AltAz(myUtils.GetHourAngle(hr.HrAz, 0, ConfigLongitude * 0.01745329251994),hr.DecAlt, ConfigLatitude * 0.01745329251994, hr);

                TBCurAltAz.Text = "Al=" + myUtils.Rads2Degs(hr.DecAlt, roundValue) + "  Az=" + myUtils.Rads2Degs(hr.HrAz, roundValue);

                // Refraction is added to altitude, and air mass comes from the secant of the
                // zenith angle.
                double alt = hr.DecAlt + myUtils.Refraction(hr.DecAlt, ConfigSitePressure, ConfigSiteTemperature);
                double num = 1.0 / Math.Cos(1.570796326795 - alt);
                // Example: an altitude of 30 degrees gives a zenith angle of 60 degrees and a
                // secant of 2, so 2 * (1 - 0.0012 * 3) = 1.993.
                double airMass = Math.Round(num * (1 - 0.0012 * (num * num - 1)), 3);

                // Below 5 degrees of altitude, a text bound is shown instead of the number.
                if (alt < 0.0872664625997)    // 5 deg
                    TBCurAltAz.Text += "  AirMass is > 10";
                else 
                    TBCurAltAz.Text += "  AirMass=" + airMass.ToString();

                SetSolvedFOV(SolvedFOVX, SolvedFOVY);

                // Overwrites what SetSolvedCoordinates displayed, using the raw J2000 values with
                // no epoch conversion.
                if (roundValue > 0)
                {
                    TBCenterCoordinatesRASolved.Text = myUtils.Rads2Degsdp(SolvedRA, roundValue);
                    TBCenterCoordinatesDecSolved.Text = myUtils.Rads2Degsdp(SolvedDec, roundValue);
                } else {
                    TBCenterCoordinatesRASolved.Text = myUtils.Rads2Timedp(SolvedRA, 0);
                    TBCenterCoordinatesDecSolved.Text = myUtils.Rads2Degsdp(SolvedDec, 0);
                }

                TBImageSizeXSolved.Text = Math.Round(SolvedFOVX,2).ToString();
                TBImageSizeYSolved.Text = Math.Round(SolvedFOVY,2).ToString();
                TBImageScale.Text = SolvedImageScale.ToString();
                // SolvedAngle arrives in degrees; the display call and the telescope control take
                // radians.
                TBRotationAngle.Text = ToStrings.Rads2Degs(SolvedAngle*0.01745329251994, roundValue);
                TBExtractedStars.Text = SolvedStarsExtracted.ToString();
                TBMatchedStars.Text = SolvedStarsMatched.ToString();  // How many matched stars were found in the index file....

                // Converted from degrees to radians before being handed to the telescope.
                if(TelCon != null)
                    TelCon.PlateSolveCameraAngle = SolvedAngle * 0.01745329251994;

                Console.WriteLine("strra=" + (Math.Round(CoorStart.HrAz * 57.29577951308, 4)).ToString() + "  strde=" + (Math.Round(CoorStart.DecAlt * 57.29577951308, 4)).ToString());
                Console.WriteLine("slvra=" + (Math.Round(CoorPS.HrAz * 57.29577951308, 4)).ToString() + "  slvde=" + (Math.Round(CoorPS.DecAlt * 57.29577951308, 4)).ToString());


                // Start and solved positions are compared after epoch matching; the result feeds
                // TBDifference and bit 2 of the false-solve check.
                SolvedDiff = CalculateDistance(CoorStart, CoorPS);
                TBDifference.Text = myUtils.Rads2Degs(SolvedDiff, roundValue);

                // Tenths of a second converted to seconds; for example, 1000 to 1235 gives 23.5 s.
                TimeToSolve = (SolveTimeTenthsOfSecondFinish - SolveTimeTenthsOfSecondStart) / 10.0;
                TBMatchTime.Text = (TimeToSolve).ToString();

                // Sync and WCS update are allowed only when a configuration exists.
                BTUpdateWCS.Enabled = BTSyncTelescope.Enabled = ((Cnf == null)? false: true);

                // Needs SolvedDiff and the solved FOV set above.
                GetPossibleFalseSolve();


            } else {
                // The failure path resets the solved centre to 0,0.
                SetSolvedCoordinates(0, 0, true);
                TBImageSizeXSolved.Text = "";
                TBImageSizeYSolved.Text = "";
                TBExtractedStars.Text = "";
                TBMatchedStars.Text = "";
                TBRotationAngle.Text = "";
                TBImageScale.Text = "";
                TBDifference.Text = "";
                TBMatchTime.Text = "";
            }
        }

        /// <summary>
        /// Applies any pending edits to the image path, start coordinates and FOV, then on Linux
        /// writes the three-line command file and sets DoingPlateSolve so the timer starts polling.
        /// Bad input shows an error and returns without starting.
        /// </summary>
        private void DoAPlateSolve()
        {
            DoingPlateSolveStatus = 0;
            // The path text box is checked only when it was edited or browsed, and its FITS header
            // replaces the start values.
            if (GetStartFileFromTextBox)
            {
                GetStartFileFromTextBox = false;
                if (File.Exists(TBImagePathName.Text))
                {
                    ImageFileName = TBImagePathName.Text;
                    GetValuesFromFitsFile(ImageFileName);
                } else {
                    MyUtil.MessageBoxShow($"Couldn't Find File {TBImagePathName.Text}!", "Sorry Human!",MessageBoxIcon.Error);
                    return;
                }
            }

            // Without an existing image, the status becomes -1 and nothing is sent.
            if (File.Exists(ImageFileName))
            {
                PossibleFalseSolve = 0;

                if (GetStartLocationFromTextBoxes)
                {
                    double ra = myUtils.Time2Rads(TBCenterCoordinatesRA.Text);
                    double dec = myUtils.Degs2Rads(TBCenterCoordinatesDec.Text);
                    // Rejects an RA near 0 and a Dec of exactly 0, so a field at the celestial
                    // equator can't be typed in.
                    if (ra < 0.00001 || Math.Abs(dec) < 0.000001)
                    {
                        MyUtil.MessageBoxShow("Fix your Starting RA and Dec  Text boxes!", "Should be in HR:MM:SS DD:MM:SS or H.hhhh D.ddddd  ...", MessageBoxIcon.Error);
                        GetStartLocationFromTextBoxes = false;
                        return;
                    }
                    // Typed coordinates are J2000 unless Epoch JNow is selected.
                    SetStartCoordinates(ra, dec, !RBJNow.Checked);
                    GetStartLocationFromTextBoxes = false;
                } else {
                    // With no typed coordinates, CoorStart is used, which may still hold the -720
                    // degree sentinel.
                    StartRA = CoorStart.HrAz;  // order of operations messed with this.... reset to the start coordinates....
                    StartDec = CoorStart.DecAlt;
                }

                if (GetStartFOVFromTextBoxes)
                {
                    try
                    {
                        double tmpx = myUtils.MyConvertToDouble(TBImageSizeX.Text);
                        double tmpy = myUtils.MyConvertToDouble(TBImageSizeY.Text);

                        // Both sizes must be above 1 arc minute.
                        if (tmpx > 1 && tmpy > 1)
                        {
                            StartFOVX = tmpx;
                            StartFOVY = tmpy;
                            SetStartFOV(tmpx, tmpy);

                        } else {
                            MyUtil.MessageBoxShow("Fix your F.O.V. Text boxes!", "Should be in arc minutes...", MessageBoxIcon.Error);
                            GetStartFOVFromTextBoxes = false;
                            return;
                        }
                    } catch {
                        MyUtil.MessageBoxShow("Fix your F.O.V. Text boxes!", "Should be in arc minutes...",MessageBoxIcon.Error);
                        GetStartFOVFromTextBoxes = false;
                        return;
                    }
                    GetStartFOVFromTextBoxes = false;
                }

                // Removes a stale result so the timer can't mistake it for this job's result.
                if (File.Exists(ResultFileName)) { 
                    File.Delete(ResultFileName);
                }

                if (myUtils.IsLinux)
                {
                    string P2OP = MakeParameterString();

                    DoingPlateSolve = 1;
                    // The timer measures against this start value for the timeout and match time.
                    SolveTimeTenthsOfSecondStart = DateTime.Now.Ticks / 1000000;

                    // The file has three lines: solve-field path, options, image path. Closing it
                    // flushes it before the timer starts looking.
                    StreamWriter sw = new StreamWriter(CommandFileName);
                    sw.WriteLine(SolveFieldCommand);
                    sw.WriteLine(P2OP);
                    sw.WriteLine(ImageFileName);
                    sw.Close();  // close this so it's saved to the file system....

                    // Blanks the previous results while this solve runs.
                    ClearSolvedTextBoxes();
                } else {
                    // On other platforms the parameters are only shown, and no solve is started.
                    MyUtil.MessageBoxShow("MPS=\r\n" + MakeParameterString(), "", MessageBoxIcon.Error);
                    DoingPlateSolve = 0;
                }
            }
            else DoingPlateSolveStatus = -1;
        }

        /// <summary>
        /// Builds the solve-field options: the scale window is plus or minus 10% of StartFOVX,
        /// expressed in degrees of image width, and unless All Sky is checked the search is limited
        /// to a radius of four field widths around the start. Example: a 20 arcmin FOV gives
        /// scale-low 0.3, scale-high 0.367 and radius 1.333.
        /// </summary>
        private string MakeParameterString()
        {
            double ra = StartRA * 57.29577951308;     // we don't care after this about all that precession and nutation stuff.... just doing a target point on the sky
            double dec = StartDec * 57.29577951308;   // keep in degrees for output string

            double FOVOOMehRaad, FOVGlowLowRaad, FOVGlowHighRaad;   // watch out for wider than 90 degs.....

            // Limited by the control to 1 through 4.
            int downSample = (int)NUDDownSample.Value;  // 2 is good on modern cameras, 4 on lengthy images.
            // Only the X width is used for the scale and radius.
            FOVGlowLowRaad = (StartFOVX - (StartFOVX * 0.1)) * 0.016666666666667;               // degrees lowlimit for image scale, convert from arc min to degrees
            FOVGlowHighRaad = (StartFOVX + (StartFOVX * 0.1)) * 0.016666666666667;              // degrees highlimit for image scale
                                                                                                // image scale within 10% of the input. so if we wanted a 10' FOV, search in 9-11 arc min
            FOVOOMehRaad = StartFOVX * 0.016666666666667 * 4.0;                                 // how far out to search on the sky for the image, Go wider than expected since we estimate....

            // Three decimals is enough for the command line.
            ra = Math.Round(ra, 3);
            dec = Math.Round(dec, 3);
            FOVOOMehRaad = Math.Round(FOVOOMehRaad, 3);
            FOVGlowLowRaad = Math.Round(FOVGlowLowRaad, 3);
            FOVGlowHighRaad = Math.Round(FOVGlowHighRaad, 3);

            string P2O;

            // All Sky leaves out --ra, --dec and --radius, so the whole index is searched.
            if (CBAllSky.Checked)
            {
                P2O = "--overwrite --scale-units degwidth" +
                           " --scale-low " + FOVGlowLowRaad.ToString() +
                           " --scale-high " + FOVGlowHighRaad.ToString() +
                           " --downsample " + downSample.ToString();

            } else {
                P2O = "--overwrite --scale-units degwidth" +
                           " --scale-low " + FOVGlowLowRaad.ToString() +
                           " --scale-high " + FOVGlowHighRaad.ToString() +
                           " --ra " + ra.ToString() +
                           " --dec " + dec.ToString() +
                           " --radius " + FOVOOMehRaad.ToString() +
                           " --downsample " + downSample.ToString();
            }

            return P2O;
        }



        /// <summary>
        /// Opens the path currently typed in the box, which may differ from ImageFileName; the
        /// quotes keep paths with spaces as a single argument.
        /// </summary>
        private void BTViewWithPS3_Click(object sender, EventArgs e)
        {
            ShowImage = new System.Diagnostics.Process();

            ShowImage.StartInfo.FileName = ProgramPath + FitsViewerName();
            ShowImage.StartInfo.Arguments = "\"" + TBImagePathName.Text + "\"";
            ShowImage.Start();
            Thread.Sleep(66);   //at least 4 frames ( 4x16ms ) at 60Hz vertical scan 
        }


        /// <summary>
        /// Polls every 250 ms. With no output or result file, it counts ticks and gives up after 9;
        /// with only the output file, it reports elapsed time and enforces MaxSolveTime; with a
        /// result file, it parses it. When idle, it clears leftover result files.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Prevents a tick from re-entering while a message box or file operation in the
            // previous one is still running.
            if (inTimer) return;
            inTimer = true;

            if (DoingPlateSolve > 0)
            {
                BTPlateSolve.Text = "In Progress. Click to cancel";
                TimeSolving++;

                bool bFile = File.Exists(OutputFileName);
                bool bRes = File.Exists(ResultFileName);

                // Neither file means the external process hasn't picked up the command; after
                // about 2 seconds, the command file is deleted and the solve is dropped.
                if (!bFile && !bRes)
                {
                    TBStatus.Text = "Waiting for astrometry.net software to start... " + TimeSolving.ToString();
                    if (TimeSolving > 8)
                    {
                        if (File.Exists(CommandFileName))
                        {
                            File.Delete(CommandFileName);
                        }
                        DoingPlateSolve = TimeSolving = 0;

                        TBStatus.Text = "Looks like 'RunAstrometry' is not running! \r\nPlateSolve Cancelled.";
                    }
                    // Status 1 while still waiting, and -1 once it has given up.
                    DoingPlateSolveStatus = DoingPlateSolve > 0 ? 1 : -1;
                } else if (bFile && !bRes)
                {
                    // check the time for something that took way too long....

                    double timeRunning = Math.Abs((((double)SolveTimeTenthsOfSecondStart - (double)(DateTime.Now.Ticks / 1000000)) / 10.0));
                    // Elapsed seconds is the absolute difference of the tenth-of-second counters
                    // divided by 10; for example, a start of 1000 and a current value of 4010 is
                    // 301 s, which exceeds the limit.
                    TBStatus.Text = "Awaiting results...." + timeRunning.ToString();

                    if (timeRunning > MaxSolveTime)
                    {
                        TBStatus.Text += $"\r\nTerminating Platesolve, took too long....";
                        try
                        {
                            File.Delete(OutputFileName);

                            StreamWriter sw = new StreamWriter(CommandFileName);
                            sw.WriteLine("break");
                            sw.WriteLine("break");
                            sw.Close();

                            // Only reached if the deletes and writes succeed; otherwise the timer
                            // keeps polling and retries on the next tick.
                            DoingPlateSolve = 0;
                            DoingPlateSolveStatus = -4;
                        } catch {
                            TBStatus.Text += "\r\nCouldn't delete OutputFile...." + OutputFileName.ToString();
                        }
                    } else {
                        DoingPlateSolveStatus = 2;
                    }
  
                } else if (bRes)
                {
                    // Records the finish before parsing so the match time excludes parsing.
                    SolveTimeTenthsOfSecondFinish = DateTime.Now.Ticks / 1000000;
                    TBStatus.Text = GetSolvedResult();
                    DoingPlateSolve = TimeSolving = 0;
                }
            } else {

                // Deletes result files that arrive after a cancel or timeout, so they aren't read
                // as the next job's result.
                try
                {
                    if (File.Exists(ResultFileName))
                    {
                        Console.WriteLine("deleting " + ResultFileName);
                        File.Delete(ResultFileName);
                    }
                } catch {
                    Console.WriteLine("Error deleting " + ResultFileName);
                }

                TimeSolving = 0;
                BTPlateSolve.Text = "Plate Solve";
                TBStatus.Text = "Idle....";
            }

            inTimer = false;
        }

        /// <summary>
        /// Not quiet, so a missing telescope shows an error.
        /// </summary>
        private void BTGetFromScope_Click(object sender, EventArgs e)
        {
            GetStartingInfoFromScope();
        }

        /// <summary>
        /// Telescope coordinates are treated as current epoch (JNow), and the FOV comes from the
        /// configuration.
        /// </summary>
        private void GetStartingInfoFromScope(bool quiet = false)
        {
            if (TelCon != null)
            {
                SetStartCoordinates(TelCon.CurRa, TelCon.CurDec, false);
                SetStartFOV(ConfigFOVX, ConfigFOVY);
            } else {
                if (!quiet) MyUtil.MessageBoxShow("not possible to Get from Scope while running PS3 from Ascom!", "Uh, Oh, Sorry!", MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A radio group change also unchecks J2000, so this one handler runs for either choice and
        /// redraws both coordinate rows in the selected epoch.
        /// </summary>
        private void RBJ2000_CheckedChanged(object sender, EventArgs e)
        {
            DisplaySolvedCoordinates();
            DisplayStartCoordinates();
        }

        /// <summary>
        /// Shared by both size boxes; parsing waits until DoAPlateSolve.
        /// </summary>
        private void TBImageSizeX_Leave(object sender, EventArgs e)
        {
            GetStartFOVFromTextBoxes = true;
        }

        /// <summary>
        /// Shared by the RA and Dec boxes; both are parsed together on the next solve.
        /// </summary>
        private void TBCenterCoordinatesRA_Leave(object sender, EventArgs e)
        {
            GetStartLocationFromTextBoxes = true;
        }

        private void TBImagePathName_Leave(object sender, EventArgs e)
        {
            GetStartFileFromTextBox = true;  // make sure to check the new values and get locaton, rotation angle ,etc....
        }

        /// <summary>
        /// The X button normally hides the form and cancels the close, so it can be shown again;
        /// IsHidden tells the owner.
        /// </summary>
        private void Astrometry_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ReallyClose || Cnf == null)
            {
                Thread.Sleep(100);
                DidClose = true;
                return;
            }

            e.Cancel = true;
            this.Hide();
            IsHidden = true;
        }

        /// <summary>
        /// Changes only the format for later displays; values already shown keep their format until
        /// redrawn.
        /// </summary>
        private void CBUseDecimalDegs_CheckedChanged(object sender, EventArgs e)
        {
            if (CBUseDecimalDegs.Checked)
                roundValue = 6;
            else
                roundValue = 0;
        }
    }
}
