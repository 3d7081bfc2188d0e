/*
 * Tracks and logs where the telescope points, and converts between the mount's encoder angles and
 * sky coordinates. GetCurrentLocation is the periodic hub: it reads both axis angles, checks the
 * encoders, turns the angles into RA/Dec through AltAz2HrDec, derives the hour angle and local
 * altitude/azimuth, and on every eighth call updates the parallactic values, refraction and
 * potentiometer checks, then writes a tracking log row. HrDec2AltAz does the reverse conversion.
 * Both pick between the PointXP engine and the pxpW engine using the same Option2Bits flag, and
 * both turn Tracking off when PointXP returns the pair (0, 0). Disconnect, Initialize and the
 * log-maintenance helpers manage saved offsets, pointing files and log file sizes.
 */
using System;
using System.Linq;
using System.Text;

namespace TelControlns
{
    partial class TelControl : ServoCommNS.ServoComm
    {
        private void CompareTwoRoutines()
        {
            // Converts the current RA/Dec to encoder angles and back again. It appends both
            // results, the current axis angles and the pxpW mount error terms to CmpInOut.txt, all
            // in degrees, so the two conversion routines can be compared by hand.
            Coordinates c = new Coordinates();
            Coordinates cd = new Coordinates();
            double az = GetSecondaryRads();
            double la = GetPrimaryRads();
            HrDec2AltAz(CurRa, CurDec, cd, false);
            AltAz2HrDec(cd.HrAz, cd.DecAlt, AltOpposite, c);
            //===================================
            System.IO.StreamWriter sw = System.IO.File.AppendText(MyUtils.CNST.DataPath + "CmpInOut.txt");
            sw.WriteLine("***********");
            sw.WriteLine("CurRA=" + MyUtils.ToStrings.Rads2Degs(CurRa, 0) + " CurAz=" + MyUtils.ToStrings.Rads2Degs(la, 0));
            sw.WriteLine("CurDe=" + MyUtils.ToStrings.Rads2Degs(CurDec, 0) + " CurAl=" + MyUtils.ToStrings.Rads2Degs(az, 0));
            sw.WriteLine("HrDec2AltAz Az=" + MyUtils.ToStrings.Rads2Degs(cd.HrAz, 0), false);
            sw.WriteLine("HrDec2AltAz Al=" + MyUtils.ToStrings.Rads2Degs(cd.DecAlt, 0), false);
            sw.WriteLine("AltAz2HrDec RA=" + MyUtils.ToStrings.Rads2Degs(c.HrAz, 0));
            sw.WriteLine("AltAz2HrDec De=" + MyUtils.ToStrings.Rads2Degs(c.DecAlt, 0));
            sw.WriteLine("pxpW.Errors0=" + MyUtils.ToStrings.Rads2Degs(pxpW.PointXP.MountErrors[0], 0));
            sw.WriteLine("pxpW.Errors1=" + MyUtils.ToStrings.Rads2Degs(pxpW.PointXP.MountErrors[1], 0));
            sw.WriteLine("pxpW.Errors2=" + MyUtils.ToStrings.Rads2Degs(pxpW.PointXP.MountErrors[2], 0));
            sw.WriteLine("pxpW.Errors3=" + MyUtils.ToStrings.Rads2Degs(pxpW.PointXP.MountErrors[3], 0));
            sw.WriteLine("pxpW.ErrorWest=" + MyUtils.ToStrings.Rads2Degs(pxpW.PointXP.ErrorWest, 0));
            sw.WriteLine("pxpW.ErrorNorth=" + MyUtils.ToStrings.Rads2Degs(pxpW.PointXP.ErrorNorth, 0));
            sw.WriteLine("pxpW.pxp.altenc0=" + MyUtils.ToStrings.Rads2Degs(pxpW.PointXP.AltEnc0, 0));
            sw.WriteLine("pxpW.pxp.azenc0=" + MyUtils.ToStrings.Rads2Degs(pxpW.PointXP.AzEnc0, 0));
            sw.WriteLine("***********");
            sw.WriteLine("");
            sw.Close();
            return;
        }
        /// <summary>
        /// Appends one semicolon-separated row holding the last inputs and outputs of both
        /// conversion directions, in degrees rounded to 5 places. The values come from the fields
        /// that AltAz2HrDec and HrDec2AltAz set on their PointXP path.
        /// </summary>
        private void LogAllPXPs()
        {
            string n = MyUtils.CNST.DataPathLogActions + "PXPLog6.csv";
            System.IO.StreamWriter sw = null;
            if (System.IO.File.Exists(n))
                sw = System.IO.File.AppendText(n);
            else
            {
                sw = System.IO.File.CreateText(n);
                // When the file is new, the "Sep=;" line is written ahead of the column header so
                // that a spreadsheet opening the CSV splits on semicolons.
                sw.WriteLine("Sep=;\r\nEncToCelInputPhi;EncToCelInputTheta;EncToCelOutputPhi;EncToCelOutputTheta;CelToEncInputPhi;CelToEncInputTheta;CelToEncOutputPhi;CelToEncOutputTheta");
            }
            string l = "";
            // 57.29577951308 converts radians to degrees. Every field, including the last, is
            // followed by a semicolon.
            l += Math.Round((EncToCelInputPri * 57.29577951308), 5).ToString() + ";";
            l += Math.Round((EncToCelInputSec * 57.29577951308), 5).ToString() + ";";
            l += Math.Round((EncToCelOutputPri * 57.29577951308), 5).ToString() + ";";
            l += Math.Round((EncToCelOutputSec * 57.29577951308), 5).ToString() + ";";
            l += Math.Round((CelToEncInputPri * 57.29577951308), 5).ToString() + ";";
            l += Math.Round((CelToEncInputSec * 57.29577951308), 5).ToString() + ";";
            l += Math.Round((CelToEncOutputPri * 57.29577951308), 5).ToString() + ";";
            l += Math.Round((CelToEncOutputSec * 57.29577951308), 5).ToString() + ";";
            sw.WriteLine(l);
            sw.Close();
            return;
        }
        /// <summary>
        /// Converts encoder angles (az = primary axis, al = secondary axis, in radians) into
        /// hour-angle/RA and Dec, and stores them in c. The result is always computed for the
        /// scope's sidereal time at the moment of the call.
        /// </summary>
        internal void AltAz2HrDec(double az, double al, bool AlOpp, Coordinates c)
        {
            double lst = ScopeSiderealTime;
            // Bit 0x40000000 of Option2Bits selects the PointXP engine; when it is clear, the pxpW
            // engine is used at the end instead.
            if((cfg.Option2Bits & 0x40000000) > 0)
            {
                LastEnc2CelLST = lst;
                LastEnc2CelAz = az;
                LastEnc2CelAl = al;
                // If PointXP reports that it needs a restart, it is set up again before the
                // conversion, and PointXPCrashed records that this happened.
                if (PointXP.NeedsRestart)
                {
                    SetupPointXP();
                    PointXPCrashed = true;
                }
                EncToCelInputPri = az;
                EncToCelInputSec = al;
                // PointXP takes the secondary angle before the primary one, while this method's
                // own parameters run in the opposite order.
                PointXP.EncoderToCelestial(lst, JulDay, al, az, ref c.HrAz, ref c.DecAlt);
                EncToCelOutputPri = c.HrAz;
                EncToCelOutputSec = c.DecAlt;
                // An output of exactly (0, 0) is treated as a failed conversion. Tracking is
                // turned off, but the debug line is only written when tracking was on, so repeated
                // failures do not flood the log.
                if (c.HrAz == 0.0 && c.DecAlt == 0.0)
                {
                    if (Tracking)
                    {
                        MyUtils.MyUtil.AddDebugLine("Tracking Off 'cuz PXPAX Failed");
                    }
                    Tracking = false;
                }
                // PointXP works in J2000 coordinates, so its result is converted to coordinates of
                // the current date. HrDec2AltAz does the opposite step before calling PointXP.
                MyUtils.MyUtil.FullyCookFrom2000toNow(c.HrAz, c.DecAlt, ref c.HrAz, ref c.DecAlt);
            }
            else
                pxpW.EnctoC(lst, al, az, out c.HrAz, out c.DecAlt);
        }
        /// <summary>
        /// Converts RA/Dec (radians) into encoder angles. c.HrAz receives the primary angle and
        /// c.DecAlt the secondary one. ForceCurrentPolarity keeps the side of the pier the scope is
        /// on now; otherwise the side is chosen for the target.
        /// </summary>
        internal void HrDec2AltAz(double ra, double de, Coordinates c, bool ForceCurrentPolarity)
        {
            double lst = ScopeSiderealTime;
            // pl is the pier-side polarity handed to the conversion engine: -1 or 1.
            int pl;
            if (ForceCurrentPolarity)
            {
                if (AltOpposite)
                    pl = -1;
                else
                    pl = 1;
            }
            else
            {
                // Without forcing, only AlignmentMode 2 can pick -1, and only when
                // WillPierBeWestLookingEast says so for this RA. Every other mode always uses 1.
                if (cfg.AlignmentMode == 2 && WillPierBeWestLookingEast(ra, true))
                    pl = -1;
                else
                    pl = 1;
            }
            if ((cfg.Option2Bits & 0x40000000) > 0)
            {
                // Converts the current-date coordinates to J2000 before PointXP uses them; ra and
                // de are overwritten in place.
                MyUtils.MyUtil.UnCookFromNowTo2000(ra, de, ref ra, ref de);
                CelToEncInputPri = ra;
                CelToEncInputSec = de;
                PointXP.CelestialToEncoder( lst, JulDay, ra, de, (short)(pl), ref c.DecAlt, ref c.HrAz);
                CelToEncOutputPri = c.HrAz;
                CelToEncOutputSec = c.DecAlt;
                // A (0, 0) result counts as a failure, the same way as in AltAz2HrDec.
                if (c.DecAlt == 0.0 && c.HrAz == 0.0)
                {
                    if (Tracking)
                    {
                        MyUtils.MyUtil.AddDebugLine("Tracking Off 'cuz PXPAX Failed2");
                    }
                    Tracking= false;
                }
                // Outside AlignmentMode 2, an AltOpposite scope gets a mirrored solution. The
                // primary angle is turned by pi and wrapped into [0, 2pi), and the secondary angle
                // is reflected about pi/2. For example, HrAz 1.0 becomes 1.0 - pi = -2.1416, which
                // wraps to 4.1416, and DecAlt 1.2 becomes pi - 1.2 = 1.9416.
                if(cfg.AlignmentMode!=2 && AltOpposite)
                {
                    c.HrAz = c.HrAz-3.14159265359;
                    if (c.HrAz < 0)
                        c.HrAz += 6.28318530718;
                    c.DecAlt = 1.570796326795 - (c.DecAlt - 1.570796326795);
                }
            }
            else
                pxpW.CtoEnc(lst, ra, de, pl, out c.DecAlt, out c.HrAz);
            // For sites with latitude >= 0, a secondary angle above 3pi/2 is moved down by one
            // turn so it reads as negative. For example, 6.0 becomes 6.0 - 2pi = -0.283.
            if (cfg.SiteLatitude >= 0 && c.DecAlt > 4.7123889803850005) // this is not totally correct. It needs to be based on scope position not lat.
                c.DecAlt -= 6.28318530718;
        }
        /// <summary>
        /// Calibrates the pxpW model, then derives the scope latitude and longitude from it, and
        /// finally marks the scope initialized. It must run before code that relies on
        /// ScopeLatitude or ScopeLongitude.
        /// </summary>
        internal void Initialize()
        {
            // A calibration star count of 1 skips calibration altogether. Counts other than -2 and
            // 1 use the full Calibrate.
            if (pxpW.PointXP.NumCalStars == -2)  //Vixen has a -2 setup
                pxpW.CalibrateOffsetAndPA();
            else if(pxpW.PointXP.NumCalStars!=1)
                pxpW.Calibrate();
            pxpW.CalStarErrors();
            Coordinates c = new Coordinates();
            // Encoder point (0, pi/2) is converted, and its declination is taken as ScopeLatitude.
            AltAz2HrDec(0, 1.570796326795, false, c);
            ScopeLatitude = c.DecAlt;
            c = new Coordinates();
            AltAz2HrDec(3.14159265359, 1.570796316795, false, c);  //Az=pi, et=0 should look along the meridian - South generally
            // The value from GSiderealTime, computed from the tick difference between now and
            // ScopeTime, is subtracted from the converted hour value. The loops that follow wrap
            // the result into [-pi, pi]; for example, 4.0 becomes 4.0 - 2pi = -2.283.
            c.HrAz -= GSiderealTime(DateTime.Now.Ticks - ScopeTime.Ticks);
            while (c.HrAz > 3.14159265359)
                c.HrAz -= 6.28318530718;
            while (c.HrAz < -3.14159265359)
                c.HrAz += 6.28318530718;
            ScopeLongitude = c.HrAz;  //Return value is expected to range from -pi to pi 
            ScopeInitialized = true;
            return;
        }
        /// <summary>
        /// Sets NotGotMot to true once the controller configuration has been received. It has no
        /// effect before that.
        /// </summary>
        internal void UpdateConfigurationFromController()
        {
            if (scGotControllerConfig & (! NotGotMot))
            {
                NotGotMot = true;
            }
        }
        /// <summary>
        /// Saves the parked state, the axis offsets and the pointing models, asks the controller to
        /// restore its settings, and then closes the port.
        /// </summary>
        internal void Disconnect()
        {
            // InDisc guards against running this method again while it is already in progress; a
            // nested call returns at once.
            if (InDisc)
                return;  //We might be here via the TP9GetCurrentLocation path (for PXP Debugging) we do want to actually resolve the conflict
            InDisc = true;
            int wp;
            if (Parked)
                wp = 1;
            else
                wp = 0;
            cfg.WriteConfig("WasParked", wp);
            // The wait is four times cfg.TimeInterval, or 1000 ms when that comes to zero. For
            // example, a TimeInterval of 250 gives 1000 ms.
            int sleepms = (cfg.TimeInterval * 4);
            if (sleepms == 0) sleepms = 1000;
            // Offsets are saved only for a real (non-fake) controller that has been initialized
            // and has supplied its configuration. The E offsets are always saved as 0.
            if (!scFakeA && ScopeInitialized && scGotControllerConfig)
            {
                cfg.WriteConfig("AlOffsetSaved", scAlMotOffset);
                cfg.WriteConfig("AzOffsetSaved", scAzMotOffset);
                cfg.WriteConfig("AlScpOffsetSaved", scAlScpOffset);
                cfg.WriteConfig("AzScpOffsetSaved", scAzScpOffset);
                cfg.WriteConfig("AlScpGurlOffsetSaved", scAlScpGurlOffset);
                cfg.WriteConfig("AzScpGurlOffsetSaved", scAzScpGurlOffset);
                cfg.WriteConfig("EAlOffsetSaved", 0);
                cfg.WriteConfig("EAzOffsetSaved", 0);
                // Each pointing model is written only if it holds calibration data, so an empty
                // model does not overwrite the last saved file.
                if (pxpW.PointXP.NumCalStars > 0)
                    pxpW.WritePXP(MyUtils.CNST.DataPath + "LastPointXP.PXP");
                if (PointXP.NumCalPoints > 0)
                    PointXP.SaveFile(MyUtils.CNST.DataPath + "LastPointXPAX.PXP");
            }
            // When the scope is not parked and OptionBits bit 1024 is set, the
            // restore-with-tracking flag is raised instead of the plain restore flag. In both
            // cases the flag is set before the wait and before the port is disabled.
            if (!Parked && (cfg.OptionBits & 1024) !=0)
            {
                scRestoreControllersTrack = true;
                scsp.Sleep(sleepms);
            }
            else
            {
                scRestoreControllers = true;
                scsp.Sleep(sleepms);
            }
            scDisablePort();
            scsp.Sleep(250);
            InDisc = false;
        }
        /// <summary>
        /// Records the motor-encoder angle minus the scope-encoder angle for each axis as the
        /// baseline used by CheckAlEncoder and CheckAzEncoder, and clears both tracking-error
        /// flags. For example, motor 1000 of 4000 ticks (pi/2) against scope 500 of 4000 ticks
        /// (pi/4) stores pi/4.
        /// </summary>
        internal void UpdateAlAzEncDiff()
        {
            AlEncoderTrackingError = AzEncoderTrackingError = false;
            double m, s;
            m = AlMotEncRaw / AlMotorTicksPerRev * 6.28318530718;
            s = AlScpEncRaw / AlScopeTicksPerRev * 6.28318530718;
            AlEncDiff = m - s;
            m = AzMotEncRaw / AzMotorTicksPerRev * 6.28318530718;
            s = AzScpEncRaw / AzScopeTicksPerRev * 6.28318530718;
            AzEncDiff = m - s;
        }
        /// <summary>
        /// OptionBits bit 8 disables both encoder checks; bit 0x20000 disables only this altitude
        /// check. The scope angle plus the stored AlEncDiff is compared with the motor angle. When
        /// the gap exceeds TrackErrorLimit degrees (for example, 2 degrees is 0.0349 rad), the
        /// motors are stopped.
        /// </summary>
        private void CheckAlEncoder()
        {
            if ((cfg.OptionBits & 8) != 0) 
                return;
            if ((cfg.OptionBits & 0x20000) == 0)
            {
                // controller check
                double m, s;
                m = AlMotEncRaw / AlMotorTicksPerRev * 6.28318530718;
                s = AlScpEncRaw / AlScopeTicksPerRev * 6.28318530718;
                s += AlEncDiff;
                if (Math.Abs(m - s) > (cfg.TrackErrorLimit * 0.017453292519940))  // Convert to radians
                {
                    AlEncoderTrackingError = true;
                    StopScopeMotors(1);
                    // EncTrckErrorAl latches, so only the first failure of a run is logged; it
                    // resets once the axes agree again. StopScopeMotors is still called on every
                    // failing check.
                    if (!EncTrckErrorAl)
                    {
                        AddDebugLine2("Wow, we had an Al Encoder shutdown.... AlMot=" + (m * 57.29577951308).ToString() + "   AlScp=" + (s * 57.29577951308).ToString());
                        EncTrckErrorAl = true;
                    }
                }
                else
                {
                    EncTrckErrorAl = false;
                }
            }
        }
        /// <summary>
        /// Works the same way as CheckAlEncoder for the azimuth axis. Here OptionBits bit 0x1
        /// disables the check, and StopScopeMotors is called with 2.
        /// </summary>
        private void CheckAzEncoder()
        {
            if ((cfg.OptionBits & 8) != 0)
                return;
            if ((cfg.OptionBits & 0x1) == 0)
            {
                // controller check
                double m, s;
                m = AzMotEncRaw / AzMotorTicksPerRev * 6.28318530718;
                s = AzScpEncRaw / AzScopeTicksPerRev * 6.28318530718;
                s += AzEncDiff;
                if (Math.Abs(m - s) > (cfg.TrackErrorLimit * 0.017453292519940))  // Convert to radians
                {
                    AzEncoderTrackingError = true;
                    StopScopeMotors(2);
                    if (!EncTrckErrorAz)
                    {
                        AddDebugLine2("Wow, we had an Az Encoder shutdown.... AzMot=" + (m * 57.29577951308).ToString() + "   AzScp=" + (s * 57.29577951308).ToString());
                        EncTrckErrorAz = true;
                    }
                }
                else
                {
                    EncTrckErrorAz = false;
                }
            }
        }
        /// <summary>
        /// Sorts the CymeRaReadMe*.txt files with DateCompareFileInfo and deletes every file except
        /// the first in that order. Any error stops the cleanup without being reported.
        /// </summary>
        private static void DeleteOldReadMes()
        {
            try
            {
                System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(MyUtils.CNST.DataPath);
                System.IO.FileInfo[] di = dirInfo.GetFiles("CymeRaReadMe*.txt");
                DateCompareFileInfo dateCompare = new DateCompareFileInfo();
                Array.Sort<System.IO.FileInfo>(di, dateCompare);
                if (di.Length > 1)
                {
                    for (int i = 1; i < di.Length; i++)
                    {
                        System.IO.File.Delete(MyUtils.CNST.DataPath + di[i]?.ToString());
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Appends a message, stamped with the time and millisecond, to the encoder-compare log.
        /// </summary>
        internal static void AddDebugLine2(string s)
        {

            long ell = Environment.TickCount;
            // Spins on the InAddDebug2 flag for up to 2000 ms while another writer holds it. After
            // that it writes anyway.
            while (InAddDebug2)
            {
                if ((Environment.TickCount - ell) > 2000)
                {
                    break;
                }
            }
            InAddDebug2 = true;
            try
            {
                DateTime t;
                t = new DateTime();
                t = DateTime.Now;
                System.IO.StreamWriter sw = System.IO.File.AppendText(EncoderCompareLogFileName);
                string history = s + " " + t.ToString() + " " + t.Millisecond.ToString();
                sw.WriteLine(history);
                sw.Close();
            }
            catch
            {
                // The flag is cleared on both the error path and the normal path.
                InAddDebug2 = false;
            }
            InAddDebug2 = false;
        }
        /// <summary>
        /// Deletes old readme files, then deletes each of four logs that has grown past 10,000,000
        /// bytes. Each log is handled in its own try block, so a failure on one does not skip the
        /// others; afterwards the controller-side maintenance runs.
        /// </summary>
        internal void LogMaintenance()
        {
            DeleteOldReadMes();
            try
            {
                if (System.IO.File.Exists(EncoderCompareLogFileName))
                {
                    if (new System.IO.FileInfo(EncoderCompareLogFileName).Length > 10000000)
                        System.IO.File.Delete(EncoderCompareLogFileName);
                }
            }
            catch
            {
            }
            try
            {
                if (System.IO.File.Exists(MyUtils.CNST.DataPathLogActions + "PXPAXErrors.txt"))
                {
                    if (new System.IO.FileInfo(MyUtils.CNST.DataPathLogActions + "PXPAXErrors.txt").Length > 10000000)
                        System.IO.File.Delete(MyUtils.CNST.DataPathLogActions + "PXPAXErrors.txt");
                }
            }
            catch
            {
            }
            try
            {
                if (System.IO.File.Exists(MyUtils.CNST.DataPathLogActions + "pxpDebug.txt"))
                {
                    if (new System.IO.FileInfo(MyUtils.CNST.DataPathLogActions + "pxpDebug.txt").Length > 10000000)
                        System.IO.File.Delete(MyUtils.CNST.DataPathLogActions + "pxpDebug.txt");
                }
            }
            catch
            {
            }
            try
            {
                if (System.IO.File.Exists(MyUtils.CNST.DataPathLogActions + "CymeRaDebug.txt"))
                {
                    if (new System.IO.FileInfo(MyUtils.CNST.DataPathLogActions + "CymeRaDebug.txt").Length > 10000000)
                        System.IO.File.Delete(MyUtils.CNST.DataPathLogActions + "CymeRaDebug.txt");
                }
            }
            catch
            {
            }
            scLogMaintenance();
        }
        /// <summary>
        /// Computes the Julian day for ScopeTime in UTC, including the fraction of the day.
        /// </summary>
        private double GetCurrentJulDayForSat()
        {
            // FROM CALENDAR DATE TO JULIAN DATE   epoch: Jan. 1, 4713 BC
            DateTime dt = ScopeTime.ToUniversalTime();
            double year = (double)dt.Year;
            double month = (double)dt.Month;
            double day = (double)dt.Day;
            // January and February are counted as months 13 and 14 of the previous year, which the
            // month term below needs. b is the Gregorian calendar correction.
            if(month<=2d)
            {
                year--;
                month += 12;
            }
            double a = Math.Floor(year / 100);
            double b = 2-a+Math.Floor(a / 4);
            double cc = Math.Floor(365.25 * year);
            // For example, month 3 gives floor(30.6001 * 4) = 122.
            double d = Math.Floor(30.6001 * (month + 1));
            double rslt = b + cc + day + d + 1720994.5;
            // Adds the time of day as a fraction of a day. For example, 18:30:00 adds 0.75 +
            // 0.0208 = 0.7708.
            double hours = (double)dt.Hour / 24;
            double minutes = (double)dt.Minute / 1440;
            double ms = (double)dt.Millisecond;
            double s = ((double)dt.Second / 86400) + (ms / (double)1000 / (double)86400);
            rslt += hours + minutes + s;
            return rslt;
        }


        /// <summary>
        /// Called periodically to refresh every position value. The encoder checks run before the
        /// conversion, so an encoder mismatch stops the motors even if the conversion then fails.
        /// </summary>
        internal void GetCurrentLocation()
        {
            GetCurrentLocationTimeStamp = DateTime.Now.Ticks;
            CurrentAl = GetSecondaryRads();
            CurrentAz = GetPrimaryRads();
            AxisAngleDegsPri = CurrentAz * 57.29577951308;
            AxisAngleDegsSec = CurrentAl * 57.29577951308;
            CheckAlEncoder();
            CheckAzEncoder();
            if(TrackingSat)
            {
                JulDayForSat = GetCurrentJulDayForSat();
            }
            AltAz2HrDec(CurrentAz, CurrentAl, AltOpposite, CurrentLoc);
            CurRa = CurrentLoc.HrAz;
            CurDec = CurrentLoc.DecAlt;
            // The hour value is RA minus sidereal time, wrapped into [0, 2pi]. For example, RA 1.0
            // with LST 2.0 gives -1.0, which wraps to 5.283.
            CurHr = CurrentLoc.HrAz;
            CurHr -= ScopeSiderealTime;
            while (CurHr > 6.28318530718)
                CurHr -= 6.28318530718;
            while (CurHr < 0)
                CurHr += 6.28318530718;
            Coordinates az = new Coordinates();
            // The site latitude is stored in degrees and converted to radians here. The resulting
            // local altitude and azimuth drive the below-horizon test.
            RaDec2AltAz(GetHourAngleScpTm(CurRa, ScopeTime), CurDec, cfg.SiteLatitude * 0.01745329251994, az);
            ScopeAz = az.HrAz;
            ScopeAl = az.DecAlt;
            IsBelowHorizon = cfg.IsBelow(ScopeAl, ScopeAz);
            scReceivedButNotEncoderUpdated = false;
            GetCurrentLocationTimeStamp = DateTime.Now.Ticks;
            // The parallactic values, refraction and potentiometer checks run only on every eighth
            // call.
            if (cgl % 8 == 0)
            {
                
                // In AlignmentMode 3 the latitude is negated, the rate is negated and the angle is
                // turned by pi. For example, an angle of 4.0 becomes 7.14, which wraps to 0.858.
                // The PXP6 copies then simply mirror these values.
                if (cfg.AlignmentMode == 3)
                {
                    ParRate = -1*ParallacticRate(-ScopeLatitude, CurrentAl, CurrentAz);
                    double pa =  ParallacticAngle(-ScopeLatitude, CurHr, CurDec);
                    pa += 3.14159265359;
                    if (pa > 6.28318530718)
                        pa -= 6.28318530718;
                    ParAngle =pa;
                    ParAngleByPXP6 = ParAngle;
                    ParRateByPXP6 = ParRate;
                }
                else
                {
                    ParRate = ParallacticRate(ScopeLatitude, CurrentAl, CurrentAz);
                    ParAngle = ParallacticAngle(ScopeLatitude, CurHr, CurDec);
                    // The PointXP engine's own parallactic routine is used only when its Version
                    // string contains "6".
                    if (PointXP != null && PointXP.Version.IndexOf("6") >= 0)
                    {
                        GetParallacticAngleAndRate(CurRa, CurDec, ref ParAngleByPXP6, ref ParRateByPXP6, false);
                    }
                    else
                    {
                        ParAngleByPXP6 = ParAngle;
                        ParRateByPXP6 = ParRate;
                    }
                }
                Refraction(ScopeAl, cfg.SitePressure, cfg.SiteTemperature);

                if ((cfg.OptionBits & 0x02000000) != 0)
                {
                    // Potentiometer cross-check: a mismatch beyond PotWindowAz degrees starts a
                    // timer in TicksAtBadAzPot, where 0 means no timer is running. Only a mismatch
                    // that lasts over 1000 ms stops the axis, and only when the axis is not under
                    // manual control and the scope is initialized. Returning within the window or
                    // turning the option off resets the timer.
                    double azPot = GetAzPotAngle();
                    if (Math.Abs(CurrentAz - azPot) > cfg.PotWindowAz * 0.01745329251994)
                    {
                        if (TicksAtBadAzPot == 0)
                        {
                            TicksAtBadAzPot = Environment.TickCount;
                        }
                        else if ((Environment.TickCount - TicksAtBadAzPot) > 1000)
                        {
                            //don't trigger if it's just "manual" stepping
                            if (!AzMotorMan)
                            {
                                if (IsInitialized)
                                {
                                    StopAzAxisError = true;
                                    StopScopeMotors(3);// Stops the motor - a predictive stop - not a true rapid stop
                                    scStopAzAxis = true;//Does a true stop                            
                                }
                            }
                        }
                    }
                    else
                        TicksAtBadAzPot = 0;
                }
                else TicksAtBadAzPot = 0;
                if ((cfg.OptionBits & 0x04000000) != 0)
                {
                    // Works the same way as the azimuth potentiometer check above, using
                    // PotWindowAl, TicksAtBadAlPot and stop code 4.
                    double al = GetAlPotAngle();
                    if (Math.Abs(CurrentAl - al) > cfg.PotWindowAl * 0.01745329251994)
                    {
                        if (TicksAtBadAlPot == 0)
                        {
                            TicksAtBadAlPot = Environment.TickCount;
                        }
                        else if ((Environment.TickCount - TicksAtBadAlPot) > 1000)
                        {
                            if (!AlMotorMan)
                            {
                                if (IsInitialized)
                                {
                                    StopAlAxisError = true;
                                    StopScopeMotors(4); // Stops the motor - a predictive stop - not a true rapid stop
                                    scStopAlAxis = true; //Does a true stop       
                                }
                            }
                        }
                    }
                    else
                        TicksAtBadAlPot = 0;
                }
                else TicksAtBadAlPot = 0;
            }
            MakeTrackingLogEntry();
            cgl++;
        }
        /// <summary>
        /// When Option3Bits bit 2097152 is set, writes a semicolon-separated tracking row while
        /// tracking and not slewing. When the bit is clear, any open tracking log stream is closed.
        /// </summary>
        internal void MakeTrackingLogEntry(string Message = null)
        {
            if ((cfg.Option3Bits & 2097152) != 0)
            {
                double Le = GAzError;
                double Br = GAlError;
                if (Tracking && !SlewingNow)
                {
                    MyUtils.MyUtil.DontLogTracking = false;
                    try
                    {
                        // 206264.806 is the number of arc seconds in a radian, and 1296000 is the
                        // number of arc seconds in a full turn. Encoder positions become degrees
                        // through ticks / ticks-per-rev * 360.
                        Le *= 206264.80624711167;  //Convert to arcsec
                        Br *= 206264.80624711167;  //Convert to arcsec
                        double sz = Math.Round((scAzScpEncLoc / cfg.AzScpTicksPerRev) * 360, 6);
                        double sa = Math.Round((scAlScpEncLoc / cfg.AlScpTicksPerRev) * 360, 6);
                        double mz = Math.Round((scAzMotEncLoc / cfg.AzMotTicksPerRev) * 360, 6);
                        double ma = Math.Round((scAlMotEncLoc / cfg.AlMotTicksPerRev) * 360, 6);
                        double blz = Math.Round((BLPositionErrorAz / cfg.AzMotTicksPerRev) * 1296000, 2);
                        double bla = Math.Round((BLPositionErrorAl / cfg.AlMotTicksPerRev) * 1296000, 2);
                        // Turns CurHr into a signed value in hours. For example, CurHr 1.0 gives
                        // 2pi - 1.0 = 5.283, which wraps to -1.0 and times 12/pi becomes -3.82.
                        double ra = 6.28318530718 - CurHr;
                        if (ra > 3.14159265359)
                            ra -= 6.28318530718;
                        ra = Math.Round(ra * 3.8197186342054, 6);
                        string Logme = Math.Round(CurRa * 3.8197186342054, 7).ToString() + ";" + Math.Round(CurDec * 57.29577951308, 6).ToString() + ";" + Math.Round(Le, 2).ToString() + ";" + Math.Round(Br, 2).ToString() + ";" +
                            (scScpMilliseconds).ToString() + ";" + MillisecondsOffset.ToString() + ";" + ra.ToString() + ";" + mz.ToString() + ";" + ma.ToString() + ";" +
                       sz.ToString() + ";" + sa.ToString() + ";" + blz.ToString() + ";" + bla.ToString() + ";" + scControllerBits.ToString();
                        if (Message == null)
                            MyUtils.MyUtil.LogTrackingZ("LogTrackingInfo_", Logme);
                        else
                            MyUtils.MyUtil.LogTrackingZ("LogTrackingInfo_", Logme + ";" + Message);
                        // The controller bits are cleared after each row, so each row shows only
                        // the bits gathered since the previous one.
                        scControllerBits = 0;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    if (SlewingNow)
                    {
                    }
                    else
                    {
                        // When the scope is neither tracking nor slewing, logging is suppressed
                        // and an empty entry is passed to LogTrackingZ. During a slew nothing is
                        // logged at all.
                        MyUtils.MyUtil.DontLogTracking = true;
                        MyUtils.MyUtil.LogTrackingZ("LogTrackingInfo_", "");
                    }
                }
            }
            else
            {
                if (MyUtils.MyUtil.TrackingInfoStreamIsOpen)
                {
                    try
                    {
                        // The open flag is cleared first, so this close runs only once even if the
                        // flush or close throws. LogTicks is incremented on both paths.
                        MyUtils.MyUtil.TrackingInfoStreamIsOpen = false;
                        if(MyUtils.MyUtil.TrackingInfoStream!=null)
                        {
                            MyUtils.MyUtil.TrackingInfoStream.Flush();
                            MyUtils.MyUtil.TrackingInfoStream.Close();
                        }
                        MyUtils.MyUtil.TrackingInfoStream = null;
                        MyUtils.MyUtil.LogTicks += 1;
                    }
                    catch
                    {
                        MyUtils.MyUtil.LogTicks += 1;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the larger absolute pointing error of the two axes, in radians. On a brushless
        /// controller, each axis's position error in ticks is first converted to radians and
        /// subtracted from its error. For example, GAlError 0.002 with a brushless correction of
        /// 0.0005 gives 0.0015.
        /// </summary>
        private double GetMaxPositionError()
        {

            double pb = 0;
            double pl = 0;
            if (scBrushlessController)
            {
                pb = BLPositionErrorAl / cfg.AlMotTicksPerRev * 6.28318530718;
                pl = BLPositionErrorAz / cfg.AzMotTicksPerRev * 6.28318530718;
            }
            pb = Math.Abs(GAlError - pb);
            pl = Math.Abs(GAzError - pl);
            if (pb > pl)
                return pb;
            else
                return pl;
        }
        #region planetoids
        /// <summary>
        /// Moves the planetoid position on from its computed position by the time elapsed since
        /// PlanetoidCalcJulDay. The elapsed time is in minutes times 60, which is seconds,
        /// multiplied by the per-axis rates. For example, half a day gives 720 minutes, which is
        /// 43200 s times the rate.
        /// </summary>
        internal void UpdateOrbitRADec()
        {
            UpdatedOrbits++;
            double rNOW = MyUtils.MyUtil.GetJulDayFromTime(DateTime.Now);
            double rEliminateDise = rNOW - PlanetoidCalcJulDay;
            rEliminateDise *= 1440;///Convert to minutes
            PlanetoidPositionNowRA = PlanetoidPositionAtCalcRA + (rEliminateDise * PlanetoidRateRA) * 60;
            PlanetoidPositionNowDec = PlanetoidPositionAtCalcDec + (rEliminateDise * PlanetoidRateDec) * 60;
            UpdatedOrbits++;
        }
        #endregion


    }
}
