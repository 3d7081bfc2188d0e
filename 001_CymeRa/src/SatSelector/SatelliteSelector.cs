/*
 * Reads a three-line TLE file, predicts each satellite's passes over the configured site between a
 * start and end time, filters them, and lists them sorted by time of highest altitude; the kept
 * entries can then be written out as a new TLE file. BTCreateList_Click drives the search: for
 * each parsed record it calls FindNextPass, which chains FindAboveTime, FindRiseTime,
 * FindHighestTime and FindSetTime. All four sample through GetSatelliteAltAz and write into the
 * shared WorkingSatData. Passes that meet the altitude, sunlight and magnitude limits are copied
 * into the preallocated SatDataArr, and AddSatsToListbox builds IndexArr, the order that
 * BTCreateTLEFile_Click also follows. Magnitudes come from a table read once in the constructor,
 * and sunlight is judged from a computed sun vector and the satellite position held in
 * currentPosition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using MyUtils;
using Cymera;
using SatOrbit;
using ConfigCntrl;
using SatelliteTLEs;

namespace SatSelector
{
    /// <summary>
    /// Search settings and results live in instance fields; each Create List run clears and refills
    /// them on the UI thread.
    /// </summary>
    internal class SatelliteSelector : System.Windows.Forms.Form
    {
        internal static string TLEFolder = CNST.TLEFolder;
        /// <summary>
        /// Paths are built by plain concatenation onto TLEFolder, so that folder value must end
        /// with a separator.
        /// </summary>
        internal static string ConfigFile = TLEFolder + "SatSelector.cfg";
        internal static string MagnitudeFile = TLEFolder + "qs.mag";
        internal static string TLEOutputFile = TLEFolder + "PredictorTLE.txt";
        /// <summary>
        /// Set to TLEOutputFile after a write that raised no exception and reset to empty in the
        /// constructor; being static, it outlives the form.
        /// </summary>
        internal static String LatestFilename = "";

        /// <summary>
        /// Preallocated pass slots. Each stored pass uses one slot, not each satellite, so a
        /// satellite with several passes fills several. Filled slots run contiguously from index 0
        /// and end at the first slot whose norad_number is 0.
        /// </summary>
        private SatelliteData[] SatDataArr;
        private double SiteLatitude;
        private double SiteLongitude;
        private double SiteElevation;		        // meters
        private SatOrbit.SatOrbits SOrb;
        private System.DateTime TimeStart;
        private System.DateTime TimeEnd;		// time for search to end
        /// <summary>
        /// Built by AddSatsToListbox: IndexArr[k] is the SatDataArr slot shown on listbox row k,
        /// and BTCreateTLEFile_Click writes in the same order.
        /// </summary>
        private int[] IndexArr;
        private const double SecsPerDay = 60 * 60 * 24.0;
        /// <summary>
        /// Horizon threshold for the pass search, 10 degrees in radians. It is distinct from
        /// MinimumPassAltitude, which only filters on a pass's highest point.
        /// </summary>
        private const double PassMinAlt = (10 * 0.01745329251994);

        private int MaxSatDatas = 2000;
        private string TLEFileName = SatelliteTLEFiles.LowEarthOrbitFileName;
        /// <summary>
        /// Upper limit in km on the mean height computed from mean motion; records above it are
        /// skipped before any pass search.
        /// </summary>
        private double SatMeanElevationLimitLow = 2000.0;
        /// <summary>
        /// Replaced from the textbox on each Create List; a pass is kept only if the looked-up
        /// magnitude is below it.
        /// </summary>
        private double SatMinMagnitude = 8.0;
        private double MinimumPassAltitude = 40.0 * 0.01745329251994;
        private const int MaxLenForName = 30;
        /// <summary>
        /// Scratch record reused for every TLE record and pass. The Find*Time methods write into
        /// it, so a pass must be copied out before the next FindNextPass overwrites it.
        /// </summary>
        private SatelliteData WorkingSatData = new SatelliteData();
        private Vector3[] currentPosition = new Vector3[3];	// 0=sun, 1=sat
        private int rsun = 0;
        private int rsat = 1;
        private double SatelliteRange = 0;

        /// <summary>
        /// Cap on steps in FindRiseTime, FindHighestTime and FindSetTime; with a 5760 s period each
        /// step is 1.6 s, so a search gives up after 1600 s.
        /// </summary>
        private int MaximumTries = 1000;
        /// <summary>
        /// Search length in minutes. The constructor replaces it with the textbox value, 30 by
        /// default, before TimeEnd is used.
        /// </summary>
        private int TimeEndMinutesAdder = 120;
        /// <summary>
        /// Rows of [NORAD number, magnitude in tenths], filled by ReadInSatelliteMagnitudes; null
        /// when the file is missing.
        /// </summary>
        private int[,] SatMags = null;
        private System.Windows.Forms.ListBox LBxSatelliteList;
        private System.Windows.Forms.Label LBSatListBoxTopLabel1;
        private System.Windows.Forms.TextBox TBMeanElevation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TBMagLim;
        private System.Windows.Forms.Button BTCreateList;
        private System.Windows.Forms.Label LBSatListBoxTopLabel2;
        private System.Windows.Forms.Label LBHowManySats;
        private System.Windows.Forms.Button BTTimeStart;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox TBMinutesForEndTime;
        private System.Windows.Forms.Label LBTimeEnd;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox TBMinimumPassAltitude;
        private System.Windows.Forms.CheckBox CBInSunOnly;
        private System.Windows.Forms.Button BTCreateTLEFile;
        private System.Windows.Forms.Button BTHelp;
        private System.Windows.Forms.ListBox LBxLabel;
        private System.Windows.Forms.TextBox TBUseTLEFile;
        private System.Windows.Forms.Button BTUseTLEFile;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Reads the site position from the config, sets the default search window, prepares fonts
        /// and the column header, allocates the pass slots and loads the magnitude table.
        /// </summary>
        internal SatelliteSelector(Config c)
        {
            InitializeComponent();

            SiteLatitude = c.SiteLatitude;
            SiteLongitude = c.SiteLongitude;
            SiteElevation = c.SiteElevation;
            TBUseTLEFile.Text = TLEFileName;

            TimeStart = DateTime.Now;
            // TimeStart must be set first, because this adds the textbox minutes to it.
            GetMinutesToEndFromTextbox();
            // TimeEnd is recomputed from the current clock with the minutes just taken from the
            // textbox, e.g. 30 minutes ahead for the default text.
            TimeEnd = System.DateTime.Now + System.TimeSpan.FromMinutes(TimeEndMinutesAdder);
            BTTimeStart.Text = "StartTime=" + TimeStart.ToString();
            LBTimeEnd.Text = "EndTime=" + TimeEnd.ToString();

            // Monospace fonts keep the fixed-width columns built by MakeStringForListbox aligned
            // under the LBxLabel header rows.
            LBxSatelliteList.Font = new Font(FontFamily.GenericMonospace, LBSatListBoxTopLabel1.Font.Size);
            LBxLabel.Font = new Font(FontFamily.GenericMonospace, LBSatListBoxTopLabel1.Font.Size);
            LBSatListBoxTopLabel1.Font = new Font(FontFamily.GenericMonospace, LBSatListBoxTopLabel1.Font.Size);
            LBSatListBoxTopLabel2.Font = new Font(FontFamily.GenericMonospace, LBSatListBoxTopLabel2.Font.Size);

            LBSatListBoxTopLabel1.Text = "                                           "
                    + "Start Time    []  Highest Altitude  []    Finish Time      Mean ";
            LBSatListBoxTopLabel2.Text = " NORAD| Satellite Name       [] Mag []  Time   Alt | Azm[]  Time  | Alt | Azm []  Time | Alt | Azm |Elevation| InSun |";
            LBSatListBoxTopLabel1.Text = "";
            LBSatListBoxTopLabel2.Text = "";

            // LBxLabel serves as a two-row column header; it is disabled so its rows can't be
            // selected.
            LBxLabel.Items.Add("                                            Start Time     []  Highest Altitude  []    Finish Time");
            LBxLabel.Items.Add("NORAD| Satellite Name         [] Mag []  Time  | Alt | Azm []  Time  | Alt | Azm []  Time  | Alt | Azm |Elevation| InSun |");
            LBxLabel.Enabled = false;
            // One object per slot is created up front; later runs only overwrite fields and never
            // allocate.
            SatDataArr = new SatelliteData[MaxSatDatas];
            for (int i = 0; i < MaxSatDatas; i++)
            {
                SatDataArr[i] = new SatelliteData();

            }
            ClearSatDataArr();


            SOrb = new SatOrbits();
            currentPosition[0] = new Vector3(0.0, 0.0, 0.0);
            currentPosition[1] = new Vector3(0.0, 0.0, 0.0);
            currentPosition[2] = new Vector3(0.0, 0.0, 0.0);
            // Loads SatMags once, so every later magnitude lookup uses the same table; a missing
            // file leads to a download prompt.
            ReadInSatelliteMagnitudes();
            // Only a warning: the form still opens, and Create List then fails when opening the
            // reader and reports the exception.
            if (!File.Exists(TLEFileName))
            {
                MyUtil.MessageBoxShow("You need to have a Low Earth Orbit TLE file named"
                    + "\r\n" + TLEFileName + "\r\nright here:\r\n" + CNST.TLEFolder +
                    "\r\nOr this won't work!"
                    + "\r\nUse the button labeled \"Download TLE's\" To download LEO sats.",
                    "Use the button labeled \"Download TLE's\" To download LEO sats.", 8);
            }
            LatestFilename = "";
        }

        /// <summary>
        /// Resets every slot to the empty state: norad_number 0, the end marker AddSatsToListbox
        /// looks for, and Magnitude 15.
        /// </summary>
        private void ClearSatDataArr()
        { 
           for (int i = 0; i < MaxSatDatas; i++)
            {
                SatDataArr[i].TLE = default(tle_t);
                SatDataArr[i].TLE.xmo = SatDataArr[i].TLE.xincl =
                    SatDataArr[i].TLE.xno = SatDataArr[i].TLE.xnodeo = SatDataArr[i].TLE.eo =
                    SatDataArr[i].TLE.omegao = SatDataArr[i].TLE.epoch = SatDataArr[i].TLE.xndt2o =
                    SatDataArr[i].TLE.xndd6o = SatDataArr[i].TLE.DaysPerRev =
                    SatDataArr[i].TLE.DistanceMeanFromEarth = SatDataArr[i].AltitudeFinish =
                    SatDataArr[i].AltitudeHighest = SatDataArr[i].AltitudeStart =
                    SatDataArr[i].AzimuthFinish = SatDataArr[i].AzimuthHighest =
                    SatDataArr[i].AzimuthStart = SatDataArr[i].TLE.bstar = 0;
                SatDataArr[i].TLE.revolution_number =
                    SatDataArr[i].TLE.bulletin_number =
                    SatDataArr[i].TLE.norad_number = 0;
                SatDataArr[i].TLE.classification =
                    SatDataArr[i].TLE.ephemeris_type = (char)0;
                SatDataArr[i].TLE.intl_desig = "";
                SatDataArr[i].TLELine1 = SatDataArr[i].TLELine2 =
                    SatDataArr[i].TLELine0 = SatDataArr[i].TextForListbox = "";

                SatDataArr[i].TLE.IsDeep = false;
                SatDataArr[i].Magnitude = 15;

                SatDataArr[i].TimeStart = new DateTime();
                SatDataArr[i].TimeHighest = new DateTime();
                SatDataArr[i].TimeFinish = new DateTime();

                SatDataArr[i].ChecksumOK = false;

            }
        }

        /// <summary>
        /// Reads the limits, then walks the TLE file three lines per record, searching each
        /// satellite's passes between TimeStart and TimeEnd and storing each pass that meets the
        /// filters. The listbox is rebuilt even after an exception and shows whatever was stored
        /// until then.
        /// </summary>
        private void BTCreateList_Click(System.Object sender, System.EventArgs e)
        {
            StreamReader sr = null;

            SatMeanElevationLimitLow = MyUtil.MyConvertToDouble(TBMeanElevation.Text);
            // The textbox is in degrees; e.g. 40 becomes 0.698 rad, to compare with the radian
            // altitudes from the Find*Time methods.
            MinimumPassAltitude = MyUtil.MyConvertToDouble(TBMinimumPassAltitude.Text) * 0.01745329251994;

            SatMinMagnitude = MyUtil.MyConvertToDouble(TBMagLim.Text);
            
            // Each check returns before the list or slots are touched, so the previous results
            // stay shown.
            if (SatMeanElevationLimitLow < -6) {
                MyUtil.MessageBoxShow("Please fix the Mean Elevation Limit Low Textbox!", "", 8);
                return;
            }
            if (SatMinMagnitude < -6) {
                MyUtil.MessageBoxShow("Please fix the Minimum Magnitude Textbox!", "", 8);
                return;
            }
            if (MinimumPassAltitude < 0.0) {
                MyUtil.MessageBoxShow("Please fix the Minimum Pass Altitude Textbox!", "", 8);
                return;
            }
            int num = 0;
            try
            {
                LBxSatelliteList.Items.Clear();

                // Must run before reading, because AddSatsToListbox counts slots up to the first
                // empty one; leftovers from an earlier run would otherwise be listed again.
                ClearSatDataArr();
                sr = new StreamReader(TLEFileName);

                // Stops when all slots are filled or the file ends; a trailing incomplete record
                // of one or two lines is dropped.
                while (num < MaxSatDatas)
                {
                    ClearWorkingSatData();
                    if ((WorkingSatData.TLELine0 = sr.ReadLine()) == null)
                    {
                        break;
                    }
                    if ((WorkingSatData.TLELine1 = sr.ReadLine()) == null)
                    {
                        break;
                    }
                    if ((WorkingSatData.TLELine2 = sr.ReadLine()) == null)
                    {
                        break;
                    }

                    // Only a return of 0 lets a record through; other records are skipped with no
                    // message.
                    if (SatOrbits.TLEStrings.parse_elements(WorkingSatData.TLELine1, WorkingSatData.TLELine2, ref WorkingSatData.TLE) == 0)
                    {
                        // Name lines starting with "0 " lose that two-character prefix, so "0
                        // NAME" becomes "NAME" before the NORAD number is prepended.
                        if (WorkingSatData.TLELine0.IndexOf("0 ") == 0)
                        {
                            WorkingSatData.TLELine0 = WorkingSatData.TLELine0.Substring(2);
                        }
                        // Padding to five digits gives a fixed six-character prefix, e.g. 123
                        // becomes "00123 ", which BTCreateTLEFile_Click strips with Substring(6).
                        string NoradNum = WorkingSatData.TLE.norad_number.ToString();
                        NoradNum = NoradNum.PadLeft(5, '0');
                        DateTime dtimestart = TimeStart;

                        WorkingSatData.TLELine0 = NoradNum + " " + WorkingSatData.TLELine0;

                        // Mean height from mean motion by Kepler's third law: (constant /
                        // xno)^(2/3) scaled by 6378.135 gives the orbit radius, and subtracting
                        // 6378.135 leaves the height, so a larger xno (a faster orbit) gives a
                        // lower MeanEl.
                        double MeanEl = (Math.Pow((0.07436691613317341 / WorkingSatData.TLE.xno), (2.0 / 3.0)) * 6378.135) - 6378.135;
                        // Checked before any pass search, which is the costly step, so high orbits
                        // cost only this one formula.
                        if (SatMeanElevationLimitLow < MeanEl)
                        {
                            continue;
                        }
                        int timer = 0;
                        // Each FindNextPass call returns the pass's set time, which becomes the
                        // next search start, so passes come in time order. A return of TimeEnd
                        // ends the loop because TimeEnd < TimeEnd is false.
                        while ((dtimestart = FindNextPass(dtimestart)) < TimeEnd)
                        {
                            // first, check the results for the altitude limit
                            // and possibly in-sun=true, then magnitude
                            if (WorkingSatData.AltitudeHighest < MinimumPassAltitude)
                            {
                                continue;
                            }

                            // SOrb.CurPos is read right after FindNextPass, whose last GetPosition
                            // call was for dtimestart, the pass's set time, the same time used for
                            // JulDay below.
                            currentPosition[rsat].X = SOrb.CurPos[0];
                            currentPosition[rsat].Y = SOrb.CurPos[1];
                            currentPosition[rsat].Z = SOrb.CurPos[2];
                            double JulDay = MyUtil.GetJulDayFromTime(dtimestart);
                            // InSun is stored with the pass even when CBInSunOnly is off, for the
                            // listbox's InSun/Shade column.
                            WorkingSatData.InSun = IsSunlit(JulDay);
                            if (CBInSunOnly.Checked)
                            {
                                if (!WorkingSatData.InSun)
                                {
                                    continue;
                                }
                            }
                        
                            // The lookup uses only the NORAD number, so one satellite gets the
                            // same magnitude on every pass.
                            WorkingSatData.Magnitude = GetSatelliteMagnitude(WorkingSatData.TLE.norad_number, JulDay, SatelliteRange);
                            double SatMag = GetSatelliteMagnitude(WorkingSatData.TLE.norad_number, JulDay, SatelliteRange);
                            // A magnitude at or above the limit ends this satellite's pass search
                            // at once, since later passes would get the same value. E.g. with the
                            // default limit 100, a satellite missing from the table (99.9) is
                            // kept, while every satellite fails when no table was loaded (999).
                            if (SatMag < SatMinMagnitude)
                            {
                                WorkingSatData.TextForListbox = MakeStringForListbox(WorkingSatData);
                                // Copies into the next free slot and advances num; the copy keeps
                                // this pass intact when the next FindNextPass overwrites
                                // WorkingSatData.
                                CopySatData(ref SatDataArr[num++], WorkingSatData);
                                LBHowManySats.Text = "Found " + num.ToString() + " Sats";
                                // Pumps the message loop so the label repaints during a long
                                // search; other queued UI events also run here.
                                Application.DoEvents(); // make the text box update...
                                
                            }
                            else
                            {
                                ClearWorkingSatData();
                                break;
                            }

                                if (++timer > 10) // 10 passes per sat
                                break;
                            // Stops the pass search once the slots are full; the outer loop then
                            // ends on the same test.
                            if (num >= MaxSatDatas)
                                break;
                        } // end of pass search
                    } // end of parse elements for all sats...
                } // end of while read a sat

            }  // end of try
            catch (Exception ex2)
            {
                // Covers file, parse and search errors; whatever was stored before the exception
                // is still listed below.
                MyUtil.MessageBoxShow("Exception when creating list! Ex=" + ex2.Message, "oh my", 8);
            }
            // Closed outside the try, so the reader is released on both the normal and the
            // exception path.
            if (sr != null) sr.Close();
            AddSatsToListbox();
        }
        /// <summary>
        /// Counts filled slots up to the first one with norad_number &lt;= 0, sorts their indices
        /// by time of highest altitude, and adds their prepared text in that order.
        /// </summary>
        private void AddSatsToListbox()
        {
            int num = 0;
            for (num = 0; num < MaxSatDatas; num++)
            {
                if (SatDataArr[num].TLE.norad_number <= 0) break;
            }
            long[] keys = new long[num];
            IndexArr = new int[num];
            for (int i = 0; i < num; i++)
            {
                keys[i] = SatDataArr[i].TimeHighest.Ticks; // sort by...
                IndexArr[i] = i;
            }
            // Array.Sort reorders IndexArr along with keys; e.g. keys {300, 100, 200} with
            // IndexArr {0, 1, 2} become {100, 200, 300} and {1, 2, 0}.
            Array.Sort(keys, IndexArr);
            for (int i = 0; i < IndexArr.Length; i++)
            {
                LBxSatelliteList.Items.Add(SatDataArr[IndexArr[i]].TextForListbox);
            }
        }

        /// <summary>
        /// The same reset as ClearSatDataArr, applied to the scratch record before each record is
        /// read, so values from the previous satellite or pass don't carry over.
        /// </summary>
        private void ClearWorkingSatData()
        {
            WorkingSatData.TLE = default(tle_t);
            WorkingSatData.TLE.xmo = WorkingSatData.TLE.xincl =
                WorkingSatData.TLE.xno = WorkingSatData.TLE.xnodeo = WorkingSatData.TLE.eo =
                WorkingSatData.TLE.omegao = WorkingSatData.TLE.epoch = WorkingSatData.TLE.xndt2o =
                WorkingSatData.TLE.xndd6o = WorkingSatData.TLE.DaysPerRev =
                WorkingSatData.TLE.DistanceMeanFromEarth = WorkingSatData.AltitudeFinish =
                WorkingSatData.AltitudeHighest = WorkingSatData.AltitudeStart =
                WorkingSatData.AzimuthFinish = WorkingSatData.AzimuthHighest =
                WorkingSatData.AzimuthStart = WorkingSatData.TLE.bstar = 0;
            WorkingSatData.TLE.revolution_number =
                WorkingSatData.TLE.bulletin_number =
                WorkingSatData.TLE.norad_number = 0;
            WorkingSatData.TLE.classification =
                WorkingSatData.TLE.ephemeris_type = (char)0;
            WorkingSatData.TLE.intl_desig = "";
            WorkingSatData.TLELine1 = WorkingSatData.TLELine2 =
                WorkingSatData.TLELine0 = WorkingSatData.TextForListbox = "";

            WorkingSatData.TLE.IsDeep = false;
            WorkingSatData.Magnitude = 15;

            WorkingSatData.TimeStart = new DateTime();
            WorkingSatData.TimeHighest = new DateTime();
            WorkingSatData.TimeFinish = new DateTime();

            WorkingSatData.ChecksumOK = false;
        }
        /// <summary>
        /// Finds the first time above PassMinAlt at or after StartTime, backs up to the rise, then
        /// walks forward to the peak and the set, writing the time, altitude and azimuth of each
        /// into WorkingSatData. Returns the set time, or TimeEnd when nothing rises before TimeEnd;
        /// in that case WorkingSatData keeps its earlier values.
        /// </summary>
        private System.DateTime FindNextPass(System.DateTime StartTime)
        {
            System.DateTime StartDate = StartTime;
            double Alt = 0;
            double Az = 0;
            System.DateTime TempDate = FindAboveTime(StartDate, ref Alt, ref Az);
            if (TempDate >= TimeEnd) return TimeEnd;
            TempDate = FindRiseTime(TempDate, ref Alt, ref Az);

            WorkingSatData.TimeStart = TempDate;
            WorkingSatData.AltitudeStart = Alt;
            WorkingSatData.AzimuthStart = Az;

            TempDate = FindHighestTime(TempDate, ref Alt, ref Az);
            WorkingSatData.TimeHighest = TempDate;
            WorkingSatData.AltitudeHighest = Alt;
            WorkingSatData.AzimuthHighest = Az;

            TempDate = FindSetTime(TempDate, ref Alt, ref Az);
            WorkingSatData.TimeFinish = TempDate;
            WorkingSatData.AltitudeFinish = Alt;
            WorkingSatData.AzimuthFinish = Az;
            return TempDate;

        }

        /// <summary>
        /// Samples forward from dt in steps of 1/360 of the period until the altitude reaches
        /// PassMinAlt or TimeEnd is passed. The returned time is one step after the sample that
        /// rose above the threshold, while Alt and Az belong to that sample; FindRiseTime then
        /// walks back from there.
        /// </summary>
        private DateTime FindAboveTime(DateTime dt, ref double Alt, ref double Az)
        {
            double altr = 0;
            double azr = 0;
            // Orbital period in seconds is SecsPerDay * DaysPerRev; for 15 revs a day that is 5760
            // s. Stepping 1/360 of it gives 16 s, fine enough not to step over a short low pass.
            double PeriodSec = SecsPerDay * WorkingSatData.TLE.DaysPerRev;
            double IncrSec = PeriodSec / 360.0;
            double IncrFineSec = PeriodSec / (360.0);
            double PrevAlt = 0;
            DateTime dtTry = dt;
            int count = 0;
            if (WorkingSatData.TLE.norad_number == 1576)
            {
                dtTry = dt;
            }
            GetSatelliteAltAz(dtTry, WorkingSatData.TLE, ref altr, ref azr);
            // Already above the threshold at dt, e.g. when dt falls inside a pass, so dt itself is
            // returned.
            if (altr > PassMinAlt) // that was easy
            { 
                Alt = altr;
                Az = azr;
                return dtTry; 
            }
            PrevAlt = altr;
            dtTry = dtTry.AddSeconds(IncrFineSec);
            GetSatelliteAltAz(dtTry, WorkingSatData.TLE, ref altr, ref azr);

            // The search restarts from dt, so the loop's first sample repeats the one taken above.
            dtTry = dt;
            do
            {
                GetSatelliteAltAz(dtTry, WorkingSatData.TLE, ref altr, ref azr);
                count++;
                dtTry = dtTry.AddSeconds(IncrSec);
                // Leaving at TimeEnd returns a time >= TimeEnd, which FindNextPass turns into its
                // end-of-search result.
                if (dtTry >= TimeEnd)
                { 
                    break;
                }
                PrevAlt = altr;
            } while (altr < PassMinAlt);
            Alt = altr;
            Az = azr;
            if (count < 0)
            {
                count = 0;
            }
            return dtTry;
        }

        /// <summary>
        /// Steps backward from a time above the threshold until the altitude is at or below
        /// PassMinAlt, giving the rise to within one step. The step is the period / 3600, e.g. 1.6
        /// s for a 5760 s period. After MaximumTries steps the last sample is returned.
        /// </summary>
        private DateTime FindRiseTime(DateTime dt, ref double Alt, ref double Az)
        {

            double altr = 0;
            double azr = 0;
            double PeriodSec = SecsPerDay * WorkingSatData.TLE.DaysPerRev;
            double IncrHourSec = PeriodSec / (3600.0);
            DateTime dtTry = dt;
            GetSatelliteAltAz(dtTry, WorkingSatData.TLE, ref altr, ref azr);
            double PrevAlt = altr;

            for (int count = 0; count < MaximumTries; count++)
            {
                if ((PrevAlt - PassMinAlt) > PassMinAlt)
                    dtTry = dtTry - System.TimeSpan.FromSeconds(IncrHourSec * 1.0);
                else
                    dtTry = dtTry - System.TimeSpan.FromSeconds(IncrHourSec);

                GetSatelliteAltAz(dtTry, WorkingSatData.TLE, ref altr, ref azr);
                if (altr <= PassMinAlt)
                {

                    break;
                }

                PrevAlt = altr;
            }
            Alt = altr;
            Az = azr;
            return dtTry;
        }

        /// <summary>
        /// Steps forward from the rise while each sample is higher than the one before. It returns
        /// the first sample that is not higher, so the peak time is late by up to one step and Alt
        /// is that sample's value, just past the peak.
        /// </summary>
        private DateTime FindHighestTime(DateTime dt, ref double Alt, ref double Az)
        {
            double altr = 0;
            double azr = 0;
            double PeriodSec = SecsPerDay * WorkingSatData.TLE.DaysPerRev;
            double IncrHourSec = PeriodSec / (3600.0);
            DateTime dtTry = dt;
            GetSatelliteAltAz(dtTry, WorkingSatData.TLE, ref altr, ref azr);
            double PrevAlt = altr;

            for (int count = 0; count < MaximumTries; count++)
            {

                dtTry = dtTry + System.TimeSpan.FromSeconds(IncrHourSec);


                GetSatelliteAltAz(dtTry, WorkingSatData.TLE, ref altr, ref azr);
                if (altr <= PrevAlt)
                {
                    break;
                }
                PrevAlt = altr;
            }
            Alt = altr;
            Az = azr;
            return dtTry;
        }

        /// <summary>
        /// Steps forward from the peak until the altitude falls to PassMinAlt or below, with the
        /// same step size and cap as FindRiseTime. The returned time is where the next pass search
        /// begins.
        /// </summary>
        private DateTime FindSetTime(DateTime dt, ref double Alt, ref double Az)
        {
            double altr = 0;
            double azr = 0;
            double PeriodSec = SecsPerDay * WorkingSatData.TLE.DaysPerRev;
            double IncrHourSec = PeriodSec / (3600.0);
            DateTime dtTry = dt;
            GetSatelliteAltAz(dtTry, WorkingSatData.TLE, ref altr, ref azr);
            double PrevAlt = altr;
            for (int count = 0; count < MaximumTries; count++)
            {
                if ((PrevAlt - PassMinAlt) > PassMinAlt)
                    dtTry = dtTry + System.TimeSpan.FromSeconds(IncrHourSec * 1.0);
                else
                    dtTry = dtTry + System.TimeSpan.FromSeconds(IncrHourSec);

                GetSatelliteAltAz(dtTry, WorkingSatData.TLE, ref altr, ref azr);
                if (altr <= PassMinAlt)
                {
                    break;
                }
                PrevAlt = altr;
            }
            Alt = altr;
            Az = azr;
            return dtTry;
        }
        /// <summary>
        /// Gets the satellite's right ascension and declination for the site from SOrb.GetPosition
        /// at the Julian day of dt. It then converts them to altitude and azimuth in radians via
        /// the hour angle at dt in UTC. Site latitude and longitude are held in degrees and
        /// converted here.
        /// </summary>
        private double GetSatelliteAltAz(DateTime dt, tle_t tle, ref double Alt, ref double Az)
        {
            double JulDay = MyUtil.GetJulDayFromTime(dt);
            double ra = 0;
            double dec = 0;
            double dis = 0;

            double range = SOrb.GetPosition(1, WorkingSatData.TLE, SiteLatitude, SiteLongitude, SiteElevation, JulDay, ref ra, ref dec, ref dis);

            double ha = MyUtil.GetHourAngle(ra, (SiteLongitude * 0.01745329251994), dt.ToUniversalTime());
            MyUtil.RaDec2AltAz(ha, dec, (SiteLatitude * 0.01745329251994),
                ref Alt, ref Az);
            return range;
        }

        /// <summary>
        /// Field-by-field copy from the scratch record into a stored slot, with TLE going through
        /// SatOrbits.CopyTLE. A field added to SatelliteData must also be added here, or stored
        /// passes keep its cleared value.
        /// </summary>
        private void CopySatData(ref SatelliteData dest, SatelliteData src)
        {
            dest.ChecksumOK = src.ChecksumOK;
            dest.InSun = src.InSun;
            dest.Magnitude = src.Magnitude;

            dest.AltitudeFinish = src.AltitudeFinish;
            dest.AltitudeHighest = src.AltitudeHighest;
            dest.AltitudeStart = src.AltitudeStart;
            dest.AzimuthFinish = src.AzimuthFinish;
            dest.AzimuthHighest = src.AzimuthHighest;
            dest.AzimuthStart = src.AzimuthStart;

            dest.TLELine0 = src.TLELine0;
            dest.TLELine1 = src.TLELine1;
            dest.TLELine2 = src.TLELine2;
            dest.TextForListbox = src.TextForListbox;

            dest.TimeStart = src.TimeStart;
            dest.TimeHighest = src.TimeHighest;
            dest.TimeFinish = src.TimeFinish;

            SatOrbits.CopyTLE(ref dest.TLE, src.TLE);
        }


        /// <summary>
        /// Builds one fixed-width row: the name with its NORAD prefix cut or padded to 30
        /// characters, the magnitude, time, altitude and azimuth at start, peak and finish, the
        /// mean height, and InSun or Shade. Column widths must stay in step with the LBxLabel
        /// header text.
        /// </summary>
        private string MakeStringForListbox(SatelliteData satDat)
        {
            string tempString = satDat.TLELine0;
            int NumPlaces = 5;

            if (tempString.Length > MaxLenForName)
                tempString = tempString.Substring(0, MaxLenForName);
            tempString = tempString.PadRight(MaxLenForName);
            // Magnitudes of 98 or more are the not-found values 99.9 and 999 from
            // GetSatelliteMagnitude, shown as "?".
            if (satDat.Magnitude < 98.0)
                tempString = tempString + "[]" + MakeDoubleString(satDat.Magnitude, NumPlaces - 1) + " []";
            else
                tempString += "[]  ?  []";

            tempString = tempString + MyUtil.Make24HourTime(satDat.TimeStart) + "|";
             tempString = tempString + MakeAngleString(satDat.AltitudeStart, NumPlaces) + "|";
            tempString = tempString + MakeAngleString(satDat.AzimuthStart, NumPlaces)+ "[]";
            tempString += MyUtil.Make24HourTime(satDat.TimeHighest) + "|";
            tempString += MakeAngleString(satDat.AltitudeHighest, NumPlaces) + "|";
            tempString += MakeAngleString(satDat.AzimuthHighest, NumPlaces) + "[]";
            
            tempString += MyUtil.Make24HourTime(satDat.TimeFinish) + "|";
            tempString += MakeAngleString(satDat.AltitudeFinish, NumPlaces) + "|";
            tempString += MakeAngleString(satDat.AzimuthFinish, NumPlaces) + "| ";

            // The same mean height formula as in BTCreateList_Click, recomputed from the stored
            // TLE.
            double MeanEl = (Math.Pow((0.07436691613317341 / satDat.TLE.xno), (2.0 / 3.0)) * 6378.135) - 6378.135;
            tempString += MakeDoubleString(MeanEl, 8);
            if (satDat.InSun)
                tempString += "| InSun |";
            else
                tempString += "| Shade |";

            return tempString;

        }

        /// <summary>
        /// Rounds to one decimal, forces a decimal part, then right-aligns: 4.5 with PadLen 4 gives
        /// " 4.5", and 3 gives "3.0", then " 3.0".
        /// </summary>
        private string MakeDoubleString(double dnum, int PadLen)
        {
            // keep it at one decimal place...
            double dnum2 = Math.Round(dnum, 1);
            string tempString = dnum2.ToString();
            if (tempString.IndexOf(".") < 0)
                tempString += ".0";
            return tempString.PadLeft(PadLen);
        }
        /// <summary>
        /// Converts radians to degrees first: 0.6981317 rad is 40.0 degrees, which rounds to 40,
        /// prints as "40", gains ".0" and pads to " 40.0" for PadLen 5.
        /// </summary>
        private string MakeAngleString(double ang, int PadLen)
        {
            double ang2 = Math.Round(ang * 57.29577951308, 1); // keep it at one decimal place...
            string tempString = ang2.ToString();
            if (tempString.IndexOf(".") < 0)
                tempString += ".0";
            return tempString.PadLeft(PadLen);
        }
        /// <summary>
        /// Accepts 1 to 1439 minutes and sets TimeEnd from TimeStart. An out-of-range value such as
        /// "2000" keeps the previous minutes but still recomputes TimeEnd. Non-numeric text throws
        /// in Convert.ToInt32 and is ignored, leaving TimeEnd as it was.
        /// </summary>
        private void GetMinutesToEndFromTextbox()
        {
            int newTimeEnd = 0;
            try
            {
                newTimeEnd = Convert.ToInt32(TBMinutesForEndTime.Text);
                if (newTimeEnd > 0 && newTimeEnd < (60 * 24))
                    TimeEndMinutesAdder = newTimeEnd;
                TimeEnd = TimeStart + System.TimeSpan.FromMinutes(TimeEndMinutesAdder);
                LBTimeEnd.Text = "End Time=" + TimeEnd.ToString();
            }
            catch
            { // quietly stop the errors...
            }
        }

        /// <summary>
        /// Reads the file in two passes. The first counts data lines after the comment line to size
        /// SatMags. The second parses each line's NORAD number from columns 0-4 and its magnitude,
        /// in tenths, from columns 33-36.
        /// </summary>
        private void ReadInSatelliteMagnitudes()	// read it from qs.mag
        {
            if (File.Exists(MagnitudeFile))
            {
                StreamReader sr = new StreamReader(MagnitudeFile);
                int counts = 0;

                string updated = sr.ReadLine(); // read comment
                while ((updated = sr.ReadLine()) != null)
                    counts++;
                // The reader's buffer is dropped with the seek, so the second pass starts afresh.
                sr.BaseStream.Seek(0, SeekOrigin.Begin);
                sr.DiscardBufferedData();
                updated = sr.ReadLine(); // read comment

                SatMags = new int[counts, 2];
                string line;
                int mag = 0;
                int norad;
                string magst = "";
                for (int i = 0; i < counts; i++)
                {
                    if ((line = sr.ReadLine()) == null)
                    {
                        break;
                    }
                    try
                    {
                        norad = Convert.ToInt32(line.Substring(0, 5));
                        if (line.Length >= (33 + 4))
                        {
                            // The dot and spaces are removed, so " 4.5" becomes "45", stored as 45
                            // and divided by 10 on lookup. Text that isn't numeric, or a line too
                            // short for this field, stores 999.
                            magst = line.Substring(33, 4);

                            magst = magst.Replace(".", "");
                            magst = magst.Replace(" ", "");
                            if (ToStrings.StringIsNum(magst))
                            {
                                mag = Convert.ToInt32(magst);
                            }
                            else
                            {
                                mag = 999;
                            }
                        }
                        else
                        {
                            mag = 999;
                        }
                        SatMags[i, 0] = norad;
                        SatMags[i, 1] = mag;
                    }
                    catch (System.Exception ex)
                    {
                        // An error stops reading; every row after the failing one stays 0 in both
                        // columns.
                        if (sr != null) sr.Close();
                       MyUtil.OKWithTimer("Exception while reading " + MagnitudeFile + "\r\nEx=" + ex.Message, "", 5,
                            false);
                        return;
                    }
                }
                sr.Close();
            }
            else // file didn't exist
            {
                // With no table every lookup returns 999, so no pass meets a magnitude limit of
                // 999 or less.
                SatMags = null;
                bool sure = MyUtil.YesNo("Do you want to try to download, and unzip the file qsmag.zip:\r\n", "Couldn't find file named " + MagnitudeFile, 5,
                            false, false);
                if (sure)
                {
                    String s = "https://downloads.example/programs/qsmag.zip";
                    String f = TLEFolder + "qsmag.zip";

                    // After a download the form is closed and the user is told to unzip the
                    // archive; SatMags stays null for this form.
                    if (MyUtil.GetFileFromInternet(s,f))

                    {
                        try
                        {
                            this.Close();
                            MyUtil.OKWithTimer("Ok, we downloaded it, now you must unzip it! qsmag.zip:\r\n", f, 5,
                                 false);
                        }
                        catch
                        {
                            this.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search of SatMags by NORAD number. The first matching row wins, and its tenths
        /// are divided by 10, e.g. 45 gives 4.5. A NORAD number missing from the table gives 99.9,
        /// and no table at all gives 999.
        /// </summary>
        private double GetSatelliteMagnitude(int NoradNum, double JulianDay, double Range)
        {
            double tMag = 99.9;
            try
            {
                if (SatMags == null) return 999;

                // Length of a two-column rectangular array counts every cell, so halving it gives
                // the row count.
                int counter = SatMags.Length / 2;
                for (int i = 0; i < counter; i++)
                {
                    if (SatMags[i, 0] == NoradNum)
                    {
                        tMag = SatMags[i, 1];
                        tMag /= 10.0;
                        break;
                    }
                }
             }
            catch(Exception ex)
            {
                 MyUtil.OKWithTimer("Exception reading Mags. \r\nEx=" + ex.Message, "", 5, false);
                 return 99.9;
            }
            return tMag;
        }

        /// <summary>
        /// Decides whether the line from the sun to the satellite clears the Earth by projecting
        /// the Earth's centre onto that line. frac places the closest point, 0 at the sun and 1 at
        /// the satellite, and distance is that point's distance from the Earth's centre. The
        /// satellite counts as lit when the closest point lies beyond it (frac &gt; 1) or the line
        /// passes more than 6378.1 km from the centre.
        /// </summary>
        private bool IsSunlit(double JulianDay)
        {
            SunVector(JulianDay);		// sun pos into currentPosition[rsun] (0 as of this function)
            Vector3 earthcenter = new Vector3(0.0, 0.0, 0.0);
            Vector3 solarcenter = new Vector3();
            double frac, distance;
            Vector3 aPosvSun = new Vector3();
            aPosvSun.subtract(currentPosition[rsat], currentPosition[rsun]);
            solarcenter.subtract(earthcenter, currentPosition[rsun]);
            double dotproduct = Vector3.DotProduct(solarcenter, aPosvSun);
            double length2 = aPosvSun.Length * aPosvSun.Length;
            frac = dotproduct / length2;
            Vector3 minus = new Vector3();
            aPosvSun.multiply(frac);
            minus.add(currentPosition[rsun], aPosvSun);
            // earthcenter is reused here to hold the vector from the closest point to the Earth's
            // centre.
            earthcenter.subtract(earthcenter, minus);
            distance = earthcenter.Length;

            bool retval = false;

            if ((frac > 1) || (distance > 6378.1))	// earth radius in km
                retval = true;
            else
                retval = false;

            return retval;
        }

		/// <summary>
		/// Low-precision sun position: mean longitude and mean anomaly from Julian centuries since
		/// J2000.0, ecliptic longitude with the equation of centre, then rotation by the obliquity
		/// into equatorial x, y, z. The distance is fixed at 1.496e8 km, and the result goes to
		/// currentPosition[rsun] for IsSunlit.
		/// </summary>
		private void SunVector(double JulianDay)
		{			// JulianDay = utc in days
			double T = (JulianDay-2451545.0) / 36525.0;		// centuries

			double DG2RAD = (Math.Atan(1.0)/45.0);		// pi/180
			double meanlongsun = 280.460 + 36000.772*T;		// mean longitude of the sun
			double meananomaly = 357.528 + 35999.050*T;		// meananomaly of the sun in deg
			// The *= also leaves meananomaly in radians; only the _rad copy is read afterwards.
			double meananomaly_rad = meananomaly *= DG2RAD;

			double eclipticlong = meanlongsun + ((1.915 - 0.0048*T) * Math.Sin(meananomaly_rad) 
				+ 0.020*Math.Sin(2.0*meananomaly_rad));
			// IEEERemainder folds the longitude into -180..180 degrees rather than 0..360, which
			// sine and cosine treat alike.
			eclipticlong = Math.IEEERemainder(eclipticlong, 360.0);
			double obliquity = 23.439 - 0.013*T;		// obliquity of the ecliptic
			// The obliquity is negated here, so the later -sin term gives z = sin(obliquity) *
			// sin(longitude), and cos is unaffected.
			double obliquity_rad = -obliquity*DG2RAD;
			double eclipticlong_rad = eclipticlong *= DG2RAD;
			double rAUkm = +1.496e+08;				// convert to km
			double xsolar = Math.Cos(eclipticlong_rad) * rAUkm;
			double ysolar = Math.Cos(obliquity_rad) * Math.Sin(eclipticlong_rad) * rAUkm;
			double zsolar = -Math.Sin(obliquity_rad) * Math.Sin(eclipticlong_rad) * rAUkm;
            // A NaN, e.g. from a NaN JulianDay, puts the sun at the Earth's centre instead of
            // passing NaN on.
            if (Double.IsNaN(xsolar) || Double.IsNaN(ysolar) || Double.IsNaN(zsolar))
            {
                zsolar = ysolar = xsolar = 0;
            }
			currentPosition[rsun].X = (xsolar);			// put into the position array
			currentPosition[rsun].Y = (ysolar);
			currentPosition[rsun].Z = (zsolar);	
		}

        /// <summary>
        /// RetDateTime is seeded with TimeStart, so the value read back is the old start unless the
        /// dialog changes it. TimeEnd moves with the start and keeps the same span.
        /// </summary>
        private void BTTimeStart_Click(object sender, EventArgs e)
        {
            DateTimePick td = new DateTimePick();
            td.timePicker.Value = td.datePicker.Value = td.RetDateTime = TimeStart;
            td.ShowDialog();
            TimeStart = td.RetDateTime;
            BTTimeStart.Text = "StartTime=" + TimeStart.ToString();
            TimeEnd = TimeStart + System.TimeSpan.FromMinutes(TimeEndMinutesAdder);
            LBTimeEnd.Text = "End Time=" + TimeEnd.ToString();
        }

        private void TBMinutesForEndTime_TextChanged(object sender, EventArgs e)
        {
            GetMinutesToEndFromTextbox();
        }

        /// <summary>
        /// Writes stored passes in listbox order via IndexArr, three lines each, so a satellite
        /// with several passes is written once per pass. The first line swaps the six-character
        /// NORAD prefix for a four-digit row number, e.g. row 0 with "00123 NAME" becomes "0000
        /// NAME".
        /// </summary>
        private void BTCreateTLEFile_Click(object sender, EventArgs e)
        {
            StreamWriter sw = null;
            if (LBxSatelliteList.Items.Count > 0)
            {
                try
                {
                    sw = new StreamWriter(TLEOutputFile);
                    for (int i = 0; i < IndexArr.Length; i++)
                    {
                        string num = i.ToString();
                        num = num.PadLeft(4, '0');
                        num = num + " " + SatDataArr[IndexArr[i]].TLELine0.Substring(6);
                        sw.WriteLine(num);
                        sw.WriteLine(SatDataArr[IndexArr[i]].TLELine1);
                        sw.WriteLine(SatDataArr[IndexArr[i]].TLELine2);
                    }
                }
                catch (System.Exception ex)
                {
                    if (sw != null) sw.Close();
                    MyUtil.OKWithTimer("Exception when writing TLE file to " + TLEOutputFile + ".\r\nEx=" + ex.Message, "Problemo....", 5, false);
                    return;
                }
                if (sw != null) sw.Close();
                MyUtil.OKWithTimer("Wrote the TLE file to " + TLEOutputFile + ".", "Success....", 5, false);
                // Set only when the write raised no exception.
                LatestFilename = TLEOutputFile;
            }
            else
            {
                MyUtil.OKWithTimer("Nothing written to file " + TLEOutputFile + ".\r\nThere are no satellites in the list!", 
                    "Nothing is in the list!", 5,false);
            }
        }

        /// <summary>
        /// The help window is shown only when DisplayHelp reports a valid file.
        /// </summary>
        private void BTHelp_Click(object sender, EventArgs e)
        {
            DisplayHelp hlp = new Cymera.DisplayHelp(CNST.HelpFilePath + "HelpSatellitePredictor.rtf", "Satellite Predictor Help...", false);
            if (hlp.ValidFile) hlp.Show();

        }

        /// <summary>
        /// Keeps the list 27 px narrower and 161 px shorter than the form, never under 100 by 100,
        /// and sizes the header list to match.
        /// </summary>
        private void SatelliteSelector_SizeChanged(object sender, EventArgs e)
        {
            int w = this.Width - 27;
            if(w>100)
                LBxSatelliteList.Width = w;
            else
                LBxSatelliteList.Width = 100;
            w = this.Height - 161;
            if (w > 100)
                LBxSatelliteList.Height = w;
            else
                LBxSatelliteList.Height = 100;
            LBxLabel.Width = LBxSatelliteList.Width;        
        }

        /// <summary>
        /// CheckFileExists is off, so a name that doesn't exist is accepted here and fails only
        /// when Create List opens it.
        /// </summary>
        private void BTUseTLEFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFile1 = new OpenFileDialog();
            openFile1.Title = "Open a TLE File";
            openFile1.CheckFileExists = false;
            openFile1.Filter = "Open a TLE File (*.txt)|*.txt|" + "Open a TLE File (*.tle)|*.tle";
            openFile1.RestoreDirectory = false;
            openFile1.InitialDirectory = CNST.TLEFolder;

            if (openFile1.ShowDialog() == DialogResult.OK)
            {
                {
                    TLEFileName = openFile1.FileName;
                    TBUseTLEFile.Text = TLEFileName;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default texts that the constructor and the first Create List read: 30 minutes,
        /// mean height 1000, magnitude limit 100 and pass altitude 40. The TextChanged handler is
        /// attached after the initial text, so it doesn't fire during setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.LBxSatelliteList = new System.Windows.Forms.ListBox();
            this.LBSatListBoxTopLabel1 = new System.Windows.Forms.Label();
            this.TBMeanElevation = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.TBMagLim = new System.Windows.Forms.TextBox();
            this.BTCreateList = new System.Windows.Forms.Button();
            this.LBSatListBoxTopLabel2 = new System.Windows.Forms.Label();
            this.LBHowManySats = new System.Windows.Forms.Label();
            this.BTTimeStart = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.TBMinutesForEndTime = new System.Windows.Forms.TextBox();
            this.LBTimeEnd = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.TBMinimumPassAltitude = new System.Windows.Forms.TextBox();
            this.CBInSunOnly = new System.Windows.Forms.CheckBox();
            this.BTCreateTLEFile = new System.Windows.Forms.Button();
            this.BTHelp = new System.Windows.Forms.Button();
            this.LBxLabel = new System.Windows.Forms.ListBox();
            this.TBUseTLEFile = new System.Windows.Forms.TextBox();
            this.BTUseTLEFile = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LBxSatelliteList
            // 
            this.LBxSatelliteList.Font = new System.Drawing.Font("DejaVu Sans Mono", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBxSatelliteList.FormattingEnabled = true;
            this.LBxSatelliteList.ItemHeight = 15;
            this.LBxSatelliteList.Location = new System.Drawing.Point(5, 119);
            this.LBxSatelliteList.Name = "LBxSatelliteList";
            this.LBxSatelliteList.ScrollAlwaysVisible = true;
            this.LBxSatelliteList.Size = new System.Drawing.Size(1018, 379);
            this.LBxSatelliteList.TabIndex = 55;
            // 
            // LBSatListBoxTopLabel1
            // 
            this.LBSatListBoxTopLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBSatListBoxTopLabel1.Location = new System.Drawing.Point(5, 90);
            this.LBSatListBoxTopLabel1.Name = "LBSatListBoxTopLabel1";
            this.LBSatListBoxTopLabel1.Size = new System.Drawing.Size(1018, 20);
            this.LBSatListBoxTopLabel1.TabIndex = 56;
            // 
            // TBMeanElevation
            // 
            this.TBMeanElevation.Location = new System.Drawing.Point(471, 24);
            this.TBMeanElevation.Name = "TBMeanElevation";
            this.TBMeanElevation.Size = new System.Drawing.Size(100, 20);
            this.TBMeanElevation.TabIndex = 60;
            this.TBMeanElevation.Text = "1000";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(459, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 13);
            this.label1.TabIndex = 61;
            this.label1.Text = "Maximum Mean Elevation";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(923, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 63;
            this.label2.Text = "Magnitude Limit";
            // 
            // TBMagLim
            // 
            this.TBMagLim.Location = new System.Drawing.Point(923, 27);
            this.TBMagLim.Name = "TBMagLim";
            this.TBMagLim.Size = new System.Drawing.Size(54, 20);
            this.TBMagLim.TabIndex = 62;
            this.TBMagLim.Text = "100";
            // 
            // BTCreateList
            // 
            this.BTCreateList.Location = new System.Drawing.Point(15, 51);
            this.BTCreateList.Name = "BTCreateList";
            this.BTCreateList.Size = new System.Drawing.Size(124, 22);
            this.BTCreateList.TabIndex = 64;
            this.BTCreateList.Text = "Create List";
            this.BTCreateList.UseVisualStyleBackColor = true;
            this.BTCreateList.Click += new System.EventHandler(this.BTCreateList_Click);
            // 
            // LBSatListBoxTopLabel2
            // 
            this.LBSatListBoxTopLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBSatListBoxTopLabel2.Location = new System.Drawing.Point(12, 107);
            this.LBSatListBoxTopLabel2.Name = "LBSatListBoxTopLabel2";
            this.LBSatListBoxTopLabel2.Size = new System.Drawing.Size(1018, 20);
            this.LBSatListBoxTopLabel2.TabIndex = 65;
            this.LBSatListBoxTopLabel2.Text = "BottomLine";
            // 
            // LBHowManySats
            // 
            this.LBHowManySats.AutoSize = true;
            this.LBHowManySats.Location = new System.Drawing.Point(318, 30);
            this.LBHowManySats.Name = "LBHowManySats";
            this.LBHowManySats.Size = new System.Drawing.Size(70, 13);
            this.LBHowManySats.TabIndex = 66;
            this.LBHowManySats.Text = "Found 0 Sats";
            // 
            // BTTimeStart
            // 
            this.BTTimeStart.Location = new System.Drawing.Point(15, 2);
            this.BTTimeStart.Name = "BTTimeStart";
            this.BTTimeStart.Size = new System.Drawing.Size(212, 23);
            this.BTTimeStart.TabIndex = 67;
            this.BTTimeStart.Text = "TimeStart";
            this.BTTimeStart.UseVisualStyleBackColor = true;
            this.BTTimeStart.Click += new System.EventHandler(this.BTTimeStart_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(122, 31);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(149, 13);
            this.label3.TabIndex = 69;
            this.label3.Text = "How long for Search (minutes)";
            // 
            // TBMinutesForEndTime
            // 
            this.TBMinutesForEndTime.Location = new System.Drawing.Point(16, 27);
            this.TBMinutesForEndTime.Name = "TBMinutesForEndTime";
            this.TBMinutesForEndTime.Size = new System.Drawing.Size(100, 20);
            this.TBMinutesForEndTime.TabIndex = 68;
            this.TBMinutesForEndTime.Text = "30";
            this.TBMinutesForEndTime.TextChanged += new System.EventHandler(this.TBMinutesForEndTime_TextChanged);
            // 
            // LBTimeEnd
            // 
            this.LBTimeEnd.AutoSize = true;
            this.LBTimeEnd.Location = new System.Drawing.Point(242, 9);
            this.LBTimeEnd.Name = "LBTimeEnd";
            this.LBTimeEnd.Size = new System.Drawing.Size(49, 13);
            this.LBTimeEnd.TabIndex = 70;
            this.LBTimeEnd.Text = "TimeEnd";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(619, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(112, 13);
            this.label4.TabIndex = 72;
            this.label4.Text = "Minimum Pass Altitude";
            // 
            // TBMinimumPassAltitude
            // 
            this.TBMinimumPassAltitude.Location = new System.Drawing.Point(631, 25);
            this.TBMinimumPassAltitude.Name = "TBMinimumPassAltitude";
            this.TBMinimumPassAltitude.Size = new System.Drawing.Size(58, 20);
            this.TBMinimumPassAltitude.TabIndex = 71;
            this.TBMinimumPassAltitude.Text = "40";
            // 
            // CBInSunOnly
            // 
            this.CBInSunOnly.AutoSize = true;
            this.CBInSunOnly.Location = new System.Drawing.Point(734, 27);
            this.CBInSunOnly.Name = "CBInSunOnly";
            this.CBInSunOnly.Size = new System.Drawing.Size(81, 17);
            this.CBInSunOnly.TabIndex = 73;
            this.CBInSunOnly.Text = "In Sun Only";
            this.CBInSunOnly.UseVisualStyleBackColor = true;
            // 
            // BTCreateTLEFile
            // 
            this.BTCreateTLEFile.Location = new System.Drawing.Point(144, 51);
            this.BTCreateTLEFile.Name = "BTCreateTLEFile";
            this.BTCreateTLEFile.Size = new System.Drawing.Size(156, 22);
            this.BTCreateTLEFile.TabIndex = 74;
            this.BTCreateTLEFile.Text = "Create TLE File from List";
            this.BTCreateTLEFile.UseVisualStyleBackColor = true;
            this.BTCreateTLEFile.Click += new System.EventHandler(this.BTCreateTLEFile_Click);
            // 
            // BTHelp
            // 
            this.BTHelp.Location = new System.Drawing.Point(923, 50);
            this.BTHelp.Name = "BTHelp";
            this.BTHelp.Size = new System.Drawing.Size(75, 23);
            this.BTHelp.TabIndex = 75;
            this.BTHelp.Text = "HELP ";
            this.BTHelp.UseVisualStyleBackColor = true;
            this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
            // 
            // LBxLabel
            // 
            this.LBxLabel.FormattingEnabled = true;
            this.LBxLabel.Location = new System.Drawing.Point(5, 80);
            this.LBxLabel.Name = "LBxLabel";
            this.LBxLabel.Size = new System.Drawing.Size(1017, 43);
            this.LBxLabel.TabIndex = 76;
            // 
            // TBUseTLEFile
            // 
            this.TBUseTLEFile.Location = new System.Drawing.Point(435, 51);
            this.TBUseTLEFile.Name = "TBUseTLEFile";
            this.TBUseTLEFile.Size = new System.Drawing.Size(462, 20);
            this.TBUseTLEFile.TabIndex = 77;
            this.TBUseTLEFile.Text = "30";
            // 
            // BTUseTLEFile
            // 
            this.BTUseTLEFile.Location = new System.Drawing.Point(321, 50);
            this.BTUseTLEFile.Name = "BTUseTLEFile";
            this.BTUseTLEFile.Size = new System.Drawing.Size(108, 22);
            this.BTUseTLEFile.TabIndex = 78;
            this.BTUseTLEFile.Text = "Use TLE File";
            this.BTUseTLEFile.UseVisualStyleBackColor = true;
            this.BTUseTLEFile.Click += new System.EventHandler(this.BTUseTLEFile_Click);
            // 
            // SatelliteSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1066, 552);
            this.Controls.Add(this.BTUseTLEFile);
            this.Controls.Add(this.TBUseTLEFile);
            this.Controls.Add(this.LBxSatelliteList);
            this.Controls.Add(this.LBxLabel);
            this.Controls.Add(this.BTHelp);
            this.Controls.Add(this.BTCreateTLEFile);
            this.Controls.Add(this.CBInSunOnly);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.TBMinimumPassAltitude);
            this.Controls.Add(this.LBTimeEnd);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.TBMinutesForEndTime);
            this.Controls.Add(this.BTTimeStart);
            this.Controls.Add(this.LBHowManySats);
            this.Controls.Add(this.LBSatListBoxTopLabel2);
            this.Controls.Add(this.BTCreateList);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.TBMagLim);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TBMeanElevation);
            this.Controls.Add(this.LBSatListBoxTopLabel1);
            this.Name = "SatelliteSelector";
            this.Text = "Satellite Predictor";
            this.SizeChanged += new System.EventHandler(this.SatelliteSelector_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    } // end of class
} // end of namespace
