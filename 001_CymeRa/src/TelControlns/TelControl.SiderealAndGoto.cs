/*
 * Writes the pointing model's calibration points to a report file and edits the model, computes
 * sidereal time and hour angle from several time sources, starts GoTo slews, and holds the angle
 * helpers the slews use. Every hour angle is a local sidereal time from SiderealTime or
 * LocalSiderealTimeScpTm minus the RA, all in radians. Slew(ra, de) can reject the target, or swap
 * it for a detour point near the CCW limit or for a step-slew point. It then records the goal and
 * sets the slewing and tracking flags. The richer Slew overloads set the planetoid rates after
 * that call because it clears them. MoveRaAz and MoveDeAlt turn an angle difference into an
 * encoder target, and the alt/az, refraction and parallactic helpers are standalone spherical
 * trigonometry.
 */
using System;
using System.IO;

namespace TelControlns
{
    internal partial class TelControl : ServoCommNS.ServoComm
    {
        /// <summary>
        /// Writes one semicolon-separated line per calibration point to DataPath + PointErrFilename
        /// and echoes each line to the console. It returns false when skipped or when writing
        /// throws, and true otherwise.
        /// </summary>
        internal bool MakeErrFile(bool Force = false)
        {
            // Runs only when MyUtil.FromSiPi is set or the caller forces it, so ChangeEnable and
            // RemoveLastCalPoint calls that pass false rewrite the file only under FromSiPi.
            if (!(MyUtils.MyUtil.FromSiPi | Force))
                return false;

            StreamWriter writer = null;
            try
            {
                string line = "";
                writer = new StreamWriter(MyUtils.CNST.DataPath + PointErrFilename);
                for (int i = 0; i < PointXP.NumCalPoints; i++)
                {
                    // The point number is 1-based, so index 0 prints as 1.
                    line = (i + 1).ToString();
                    // The azimuth is mirrored (2π − Az) and converted to degrees: Azimuth 0.5 rad
                    // gives (6.2832 − 0.5) × 57.2958 ≈ 331.3521.
                    line = line + ";" + Math.Round((6.28318530718 - PointXP.PXP6.pxp.CalPoint[i].Azimuth) * 57.29577951308, 4).ToString();
                    // Altitude in degrees from zenith distance: ZenithDist 0.5236 rad gives
                    // (1.5708 − 0.5236) × 57.2958 ≈ 60.0.
                    line = line + ";" + Math.Round((1.570796326795 - PointXP.PXP6.pxp.CalPoint[i].ZenithDist) * 57.29577951308, 4).ToString();
                    // Pointing error in arcminutes, since 3437.7468 is the number of arcminutes
                    // per radian: 0.0001 rad prints as 0.3438.
                    line = line + ";" + Math.Round(3437.7467707849 * PointXP.PXP6.pxp.CalPoint[i].DistErrRad, 4).ToString();
                    line = line + ";" + PointXP.PXP6.pxp.CalPoint[i].Used.ToString();
                    writer.WriteLine(line);
                    Console.WriteLine(line);
                    Console.WriteLine();
                }
                writer.Close();
            }
            catch (Exception ex)
            {
                // A partly written file is closed and left in place, and the caller only sees
                // false.
                Console.WriteLine("Exception writing point error file! exc=" + ex.Message);
                if (writer != null) writer.Close();
                return false;
            }
            if (writer != null) writer.Close();
            return true;
        }

        /// <summary>
        /// num is the 1-based point number as printed by MakeErrFile. After the Used flag changes,
        /// the model is recalibrated and the report rewritten so that both reflect the new set of
        /// points.
        /// </summary>
        internal bool ChangeEnable(int num, bool state)
        {
            if (!MyUtils.MyUtil.FromSiPi)
                return false;
            // Accepts 1..NumCalPoints. Zero, negatives and numbers past the end return false with
            // nothing changed.
            if (num > PointXP.NumCalPoints || num < 1)
                return false;

            PointXP.PXP6.pxp.CalPoint[num - 1].Used = state;
            PointXP.CalibrateAll();
            MakeErrFile(false);
            return true;
        }

        /// <summary>
        /// Returns the 1-based number of the removed point, or 0 when there are no points. With 5
        /// points, index 4 is removed and 5 is returned.
        /// </summary>
        internal int RemoveLastCalPoint()
        {
            if (PointXP.NumCalPoints < 1)
                return 0;

            int lastIndex = PointXP.NumCalPoints - 1;
            PointXP.RemoveCalPoint((short)lastIndex);
            // Recalibrates after the removal so that the model no longer includes the dropped
            // point.
            PointXP.CalibrateAll();
            MakeErrFile(false);
            return lastIndex + 1;
        }

        /// <summary>
        /// Saves the model to a scratch file, rewrites it line by line into a second file with
        /// adjusted term flags, and reloads the model from that output. Both scratch files stay in
        /// DataPath.
        /// </summary>
        private void PXPTurnOnFirstOrderTerms()
        {
            PointXP.SaveFile(MyUtils.CNST.DataPath + "junk2Points.pxp");
            StreamReader reader = new StreamReader(MyUtils.CNST.DataPath + "junk2Points.pxp");
            StreamWriter writer = new StreamWriter(MyUtils.CNST.DataPath + "junk2PointsOut.pxp");
            int termIndex = 0;
            bool inScaleSection = false;
            bool inTermsList = false;
            bool nextIsSensitivity = false;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // The line containing "Scale" falls through to the checks below, and once the flag
                // is set it stays set for the rest of the file.
                if (line.IndexOf("Scale") >= 0)
                {
                    inScaleSection = true;
                    termIndex = 0;
                }
                // The header line itself is copied, and counting of the flag lines that follow
                // starts at 0.
                if (line.IndexOf("Terms Enabled") >= 0)
                {
                    inTermsList = true;
                    termIndex = 0;
                    writer.WriteLine(line);
                    continue;
                }
                if (line.IndexOf("Cal Points Used") >= 0)
                {
                    inTermsList = false;
                }
                // A term flag is any line starting with '0' or '1'. In the terms list, the first
                // line that is not a flag ends the list.
                bool isTermFlag = line.Length > 0 && (line[0] == '0' || line[0] == '1');
                // This check comes before the terms-list branch, so a "Sensitivity" line is always
                // copied unchanged and marks the line after it for replacement.
                if (line.IndexOf("Sensitivity") >= 0)
                {
                    nextIsSensitivity = true;
                    writer.WriteLine(line);
                }
                else if (inTermsList)
                {
                    if (isTermFlag)
                    {
                        // After a "Scale" line every term is switched off. Before one, only the
                        // first five flags are on: flags 1..9 become 1,1,1,1,1,0,0,0,0.
                        if (inScaleSection)
                            writer.WriteLine("0");
                        else
                            writer.WriteLine(termIndex < 5 ? "1" : "0");
                        // The counter stops at 8, which never changes the termIndex < 5 result.
                        if (termIndex <= 7)
                            termIndex++;
                    }
                    else
                    {
                        termIndex = 0;
                        inTermsList = false;
                        writer.WriteLine(line);
                    }
                }
                else if (nextIsSensitivity)
                {
                    // The value line after "Sensitivity" is replaced with " 1000" whatever it
                    // held.
                    nextIsSensitivity = false;
                    writer.WriteLine(" 1000");
                }
                else
                {
                    writer.WriteLine(line);
                }
            }
            writer.Close();
            reader.Close();
            // Loading the edited file makes it the active model, and the report is then rewritten
            // through the shared CymeRa.RTelescope.TelCon instance.
            PointXP.LoadFile(MyUtils.CNST.DataPath + "junk2PointsOut.pxp");
            CymeRa.RTelescope.TelCon.MakeErrFile(false);
        }

        private bool PXP_Remove_Highest_Point()
        {
            return true;
        }

        /// <summary>
        /// Hour angle = local sidereal time − RA, in radians. SiteLongitude in degrees is converted
        /// with π/180. When Ra lies in [0, 2π), the result lies in [0, 2π), because a single 2π
        /// lift covers the worst difference.
        /// </summary>
        internal double GetHourAngle(double Ra, double jd)
        {
            double hourAngle = SiderealTime(cfg.SiteLongitude * 0.01745329251994, jd) - Ra;
            while (hourAngle < 0d) hourAngle += 6.28318530718;
            return hourAngle;
        }

        /// <summary>
        /// The DateTime fields are used as given, so dt must already hold UT. GetHourAngleSkyView
        /// converts to UT first.
        /// </summary>
        internal double GetHourAngle(double Ra, DateTime dt)
        {
            double hourAngle = SiderealTime(cfg.SiteLongitude * 0.01745329251994, dt) - Ra;
            while (hourAngle < 0d) hourAngle += 6.28318530718;
            return hourAngle;
        }

        /// <summary>
        /// Uses LocalSiderealTimeScpTm, which converts Scptm to UT itself. Slew calls this with
        /// ScopeTime.
        /// </summary>
        internal double GetHourAngleScpTm(double Ra, DateTime Scptm)
        {
            double hourAngle = LocalSiderealTimeScpTm(cfg.SiteLongitude * 0.01745329251994, Scptm) - Ra;
            while (hourAngle < 0d) hourAngle += 6.28318530718;
            return hourAngle;
        }

        /// <summary>
        /// Same as GetHourAngle(Ra, DateTime) except that dt is converted to UT before the sidereal
        /// time is computed.
        /// </summary>
        internal double GetHourAngleSkyView(double Ra, DateTime dt)
        {
            double siderealTime = SiderealTime(cfg.SiteLongitude * 0.01745329251994, dt.ToUniversalTime());
            double hourAngle = siderealTime - Ra;
            while (hourAngle < 0d) hourAngle += 6.28318530718;
            return hourAngle;
        }

        /// <summary>
        /// dtd is a tick offset that SiderealTime(Longitude, long) subtracts from the current UTC,
        /// so this hour angle also refreshes JulDay and CenturiesSince.
        /// </summary>
        internal double GetHourAngle(double Ra, long dtd)
        {
            double hourAngle = SiderealTime(cfg.SiteLongitude * 0.01745329251994, dtd) - Ra;
            while (hourAngle < 0d) hourAngle += 6.28318530718;
            return hourAngle;
        }

        /// <summary>
        /// Local sidereal time in radians from a Julian date. JD1 is split into the Julian date of
        /// the preceding 0h UT and the UT hours since then.
        /// </summary>
        internal double SiderealTime(double Longitude, double JD1)
        {
            // Julian dates change at noon, so 0h UT falls on a .5 value. For JD1 = 2451545.0 this
            // gives 2451544.5 and hours = 12.
            double julianDay0h = Math.Floor(JD1 - 0.5) + 0.5;
            double hours = (JD1 - julianDay0h) * 24d;
            double centuries = (julianDay0h - 2.451545e+06) / 36525d;
            // Sidereal time in hours at 0h UT advanced by the elapsed UT hours, unreduced; it can
            // be far outside 0..24 and is wrapped only after the longitude is added.
            double sidereal = 6.697374558 + 2400.051336 * centuries + 2.5862e-05 * (centuries * centuries) + hours * 1.0027379093;
            // Hours to radians (π/12). For JD1 = 2451545.0 the sum above is ≈ 18.6974 h ≈ 4.8949
            // rad before the longitude is added.
            sidereal *= 0.26179938779916;
            // Longitude in radians is added, so a positive longitude advances the local time
            // (east-positive). The loops that follow reduce the result into [0, 2π).
            sidereal += Longitude;
            while (sidereal < 0d) sidereal += 6.28318530718;
            while (sidereal >= 6.28318530718) sidereal -= 6.28318530718;
            return sidereal;
        }

        /// <summary>
        /// Same sidereal polynomial as SiderealTime(Longitude, JD1), but the Julian date of 0h UT
        /// comes from the calendar fields of ScpTm after conversion to UTC.
        /// </summary>
        internal double LocalSiderealTimeScpTm(double Longitude, DateTime ScpTm)
        {
            DateTime utc = ScpTm.ToUniversalTime();
            double year = utc.Year;
            double month = utc.Month;
            double day = utc.Day;
            // January and February are counted as months 13 and 14 of the previous year so that
            // the leap day falls at the end of the counted year. February gives month 14 and
            // floor(30.6001 × 15) = 459.
            if (month <= 2d)
            {
                year--;
                month += 12d;
            }
            double century = Math.Floor(year / 100d);
            // Gregorian calendar correction 2 − A + floor(A/4) for century A: year 1999 gives A =
            // 19 and a correction of −13.
            double gregorian = 2d - century + Math.Floor(century / 4d);
            double yearDays = Math.Floor(365.25 * year);
            double monthDays = Math.Floor(30.6001 * (month + 1d));
            // Julian date at 0h UT of the day. The time of day is added separately through hours
            // below.
            double julianDay = gregorian + yearDays + day + monthDays + 1.7209945e+06;
            double hours = utc.Hour + utc.Minute / 60d + utc.Second / 3600d + utc.Millisecond / 1000d / 3600d;
            double centuries = (julianDay - 2.451545e+06) / 36525d;
            double sidereal = 6.697374558 + 2400.051336 * centuries + 2.5862e-05 * (centuries * centuries) + hours * 1.0027379093;
            sidereal *= 0.26179938779916;
            sidereal += Longitude;
            // C# % keeps the sign of the dividend, so a negative value stays negative here, and
            // the while loop below lifts it into [0, 2π).
            sidereal %= 6.28318530718;
            while (sidereal < 0d) sidereal += 6.28318530718;
            while (sidereal >= 6.28318530718) sidereal -= 6.28318530718;
            return sidereal;
        }

        /// <summary>
        /// Calendar-based local sidereal time that takes dt1's fields without converting them to
        /// UT. The caller must pass a UT value.
        /// </summary>
        internal double SiderealTime(double Longitude, DateTime dt1)
        {
            double year = dt1.Year;
            double month = dt1.Month;
            double day = dt1.Day;
            if (month <= 2d)
            {
                year--;
                month += 12d;
            }
            double century = Math.Floor(year / 100d);
            double gregorian = 2d - century + Math.Floor(century / 4d);
            double yearDays = Math.Floor(365.25 * year);
            double monthDays = Math.Floor(30.6001 * (month + 1d));
            double julianDay = gregorian + yearDays + day + monthDays + 1.7209945e+06;
            double hours = dt1.Hour + dt1.Minute / 60d + dt1.Second / 3600d + dt1.Millisecond / 1000d / 3600d;
            double centuries = (julianDay - 2.451545e+06) / 36525d;
            double sidereal = 6.697374558 + 2400.051336 * centuries + 2.5862e-05 * (centuries * centuries) + hours * 1.0027379093;
            sidereal *= 0.26179938779916;
            sidereal += Longitude;
            sidereal %= 6.28318530718;
            while (sidereal < 0d) sidereal += 6.28318530718;
            while (sidereal >= 6.28318530718) sidereal -= 6.28318530718;
            return sidereal;
        }

        /// <summary>
        /// Sidereal time for the current UTC moved back by dtd ticks. It also stores the computed
        /// 0h Julian date and centuries in JulDay and CenturiesSince for later readers such as
        /// GetParallacticAngleAndRate.
        /// </summary>
        internal double SiderealTime(double Longitude, long dtd)
        {
            DateTime utc = DateTime.UtcNow;
            utc = utc.AddTicks(-dtd);
            double year = utc.Year;
            double month = utc.Month;
            double day = utc.Day;
            if (month <= 2d)
            {
                year--;
                month += 12d;
            }
            double century = Math.Floor(year / 100d);
            double gregorian = 2d - century + Math.Floor(century / 4d);
            double yearDays = Math.Floor(365.25 * year);
            double monthDays = Math.Floor(30.6001 * (month + 1d));
            double julianDay = gregorian + yearDays + day + monthDays + 1.7209945e+06;
            // JulDay holds the date at 0h UT of the day, not including the time of day.
            JulDay = julianDay;
            double hours = utc.Hour + utc.Minute / 60d + utc.Second / 3600d + utc.Millisecond / 1000d / 3600d;
            double centuries = (julianDay - 2.451545e+06) / 36525d;
            CenturiesSince = centuries;
            double sidereal = 6.697374558 + 2400.051336 * centuries + 2.5862e-05 * (centuries * centuries) + hours * 1.0027379093;
            sidereal *= 0.26179938779916;
            sidereal += Longitude;
            sidereal %= 6.28318530718;
            while (sidereal < 0d) sidereal += 6.28318530718;
            while (sidereal >= 6.28318530718) sidereal -= 6.28318530718;
            return sidereal;
        }

        /// <summary>
        /// Greenwich sidereal time for UTC minus dtd ticks, in [0, 2π). It matches
        /// SiderealTime(Longitude, long) with no longitude added, and it leaves JulDay and
        /// CenturiesSince untouched.
        /// </summary>
        internal double GSiderealTime(long dtd)
        {
            DateTime utc = DateTime.UtcNow;
            utc = utc.AddTicks(-dtd);
            double year = utc.Year;
            double month = utc.Month;
            double day = utc.Day;
            if (month <= 2d)
            {
                year--;
                month += 12d;
            }
            double century = Math.Floor(year / 100d);
            double gregorian = 2d - century + Math.Floor(century / 4d);
            double yearDays = Math.Floor(365.25 * year);
            double monthDays = Math.Floor(30.6001 * (month + 1d));
            double julianDay = gregorian + yearDays + day + monthDays + 1.7209945e+06;
            double hours = utc.Hour + utc.Minute / 60d + utc.Second / 3600d + utc.Millisecond / 1000d / 3600d;
            double centuries = (julianDay - 2.451545e+06) / 36525d;
            double sidereal = 6.697374558 + 2400.051336 * centuries + 2.5862e-05 * (centuries * centuries) + hours * 1.0027379093;
            sidereal *= 0.26179938779916;
            sidereal %= 6.28318530718;
            while (sidereal < 0d) sidereal += 6.28318530718;
            while (sidereal >= 6.28318530718) sidereal -= 6.28318530718;
            return sidereal;
        }

        /// <summary>
        /// GoTo with planetoid tracking. The rates and the reference position at JDOfCalc are
        /// stored only when the base Slew returns 0.
        /// </summary>
        internal int Slew(double ra, double de, double TrackRateRA, double TrackRateDe, double StartRA, double StartDE, double JDOfCalc)
        {
            JogAmountEW = JogAmountNS = 0d;
            int result = Slew(ra, de);
            // This must run after the base Slew, which clears PlanetoidRateRA/Dec on success.
            if (result == 0)
            {
                PlanetoidRateDec = TrackRateDe;
                PlanetoidRateRA = TrackRateRA;
                PlanetoidPositionAtCalcDec = StartDE;
                PlanetoidPositionAtCalcRA = StartRA;
                PlanetoidCalcJulDay = JDOfCalc;
            }
            return result;
        }

        /// <summary>
        /// Unlike the seven-argument overload, this one stores the rates whatever Slew returned,
        /// and after the call so that the clearing in Slew does not undo them.
        /// </summary>
        internal int Slew(double ra, double de, double TrackRateRA, double TrackRateDe)
        {
            JogAmountEW = JogAmountNS = 0d;
            int result = Slew(ra, de);
            PlanetoidRateDec = TrackRateDe;
            PlanetoidRateRA = TrackRateRA;
            return result;
        }

        /// <summary>
        /// Starts a slew to ra/de in radians. It returns 0 when started, 1 when the target needs
        /// the other pier side, 2 when either motor is in manual, 3 when the target is below the
        /// configured limit, 4 when the mount is not initialized, and 5 when it is parked.
        /// </summary>
        internal int Slew(double ra, double de)
        {
            JogAmountEW = JogAmountNS = 0d;
            InLimitAzTimerPlus = InLimitAzTimerMinus = 0;
            // The target is recorded in hours (12/π) and degrees before any check, so it changes
            // even when the slew is refused.
            dTargetRightAscension = ra * 3.8197186342054;
            dTargetDeclination = de * 57.29577951308;
            TrackingAfterSlewPri = TrackingAfterSlewSec = DateTime.Now.Ticks;
            TestCntS = TestCntP = 0;
            if (AlMotorMan || AzMotorMan)
                return 2;

            Coordinates targetAltAz = new Coordinates();
            RaDec2AltAz(GetHourAngleScpTm(ra, ScopeTime), de, cfg.SiteLatitude * 0.01745329251994, targetAltAz);
            // The target's altitude and azimuth at ScopeTime are tested against the site limit
            // before the initialization and park checks.
            if (cfg.IsBelow(targetAltAz.DecAlt, targetAltAz.HrAz))
                return 3;
            if (!ScopeInitialized)
                return 4;
            if (Parked)
                return 5;

            string sideNow = "E";
            string sideAfter = "E";
            // Logging only. With AlignmentMode 2 it reports the pier side now and after the slew.
            // ATLAS builds invert the sense and print RA in degrees instead of hours.
            if ((cfg.Option3Bits & 131072) > 0)
            {
                if (cfg.AlignmentMode == 2)
                {
                    bool willBeWest = WillPierBeWestLookingEast(ra, false);
                    if (MyUtils.CNST.ATLAS)
                    {
                        if (AltOpposite) sideNow = "W";
                        if (willBeWest) sideAfter = "W";
                    }
                    else
                    {
                        if (!AltOpposite) sideNow = "W";
                        if (!willBeWest) sideAfter = "W";
                    }
                    if (MyUtils.CNST.ATLAS)
                    {
                        MyUtils.MyUtil.LogActions("Slewing to RA=" + (ra * 57.29577951308).ToString()
                            + " Dec=" + (de * 57.29577951308).ToString()
                            + " PierToTel=" + sideNow
                            + " PierToTel_will_be=" + sideAfter);
                    }
                    else
                    {
                        MyUtils.MyUtil.LogActions("Slewing to RA=" + (ra * 3.8197186342054).ToString()
                            + " Dec=" + (de * 57.29577951308).ToString()
                            + " Looking=" + sideNow
                            + " Looking_will_be=" + sideAfter);
                    }
                }
                else if (MyUtils.CNST.ATLAS)
                {
                    MyUtils.MyUtil.LogActions("Slewing to RA=" + (ra * 57.29577951308).ToString() + " Dec=" + (de * 57.29577951308).ToString());
                }
                else
                {
                    MyUtils.MyUtil.LogActions("Slewing to RA=" + (ra * 3.8197186342054).ToString() + " Dec=" + (de * 57.29577951308).ToString());
                }
            }

            // For modes 0 and 1 with bit 128 set and bit 16777216 clear, the code checks whether a
            // target moving in decreasing azimuth lies close above the CCW limit, and if so first
            // sends the mount to a point beyond it.
            if ((cfg.AlignmentMode == 0 || cfg.AlignmentMode == 1) && (cfg.OptionBits & 16777216) == 0 && (cfg.OptionBits & 128) > 0)
            {
                Coordinates altAzNow = new Coordinates();
                Coordinates altAzLater = new Coordinates();
                HrDec2AltAz(ra, de, altAzNow, true);
                // A slightly smaller RA gives the target's azimuth a moment later, and the sign of
                // the difference gives its direction of motion.
                HrDec2AltAz(ra - 0.00058177641733144, de, altAzLater, true);
                double azimuthMotion = altAzLater.HrAz - altAzNow.HrAz;
                CurrentAxisAngleNotChoppedDegsPri = scAzMotEncLoc / cfg.AzMotTicksPerRev * 360d;
                double azimuthDegs = altAzNow.HrAz * 57.29577951308;
                CCWAngleLimitDegs = (cfg.LimitAnglePrimaryCCW + scAzMotOffset) / cfg.AzMotTicksPerRev * 360d;
                double wrappedLimitDegs = CCWAngleLimitDegs + 360d;
                // The target counts as near when it lies within 35° above the CCW limit, taken as
                // is or plus 360°.
                double nearLimitDegs = 35d;
                if (azimuthMotion < 0d)
                {
                    bool nearLimit = false;
                    // Example: limit 20°, target azimuth 40°. 40 − 380 = −340 is not above −0.1,
                    // so the other test applies, and 40 < 20 + 35 marks the target as near.
                    if (azimuthDegs - wrappedLimitDegs > -0.1)
                    {
                        if (azimuthDegs - wrappedLimitDegs < nearLimitDegs)
                            nearLimit = true;
                    }
                    else if (azimuthDegs < CCWAngleLimitDegs + nearLimitDegs)
                    {
                        nearLimit = true;
                    }
                    // The detour is skipped when the axis already reads past 180° and the raw
                    // encoder is at least 1000 ticks above the CCW limit.
                    if (nearLimit && CurrentAxisAngleNotChoppedDegsPri > 180d && AzMotEncRaw >= cfg.LimitAnglePrimaryCCW + 1000)
                        nearLimit = false;
                    // Runs only when no detour is already pending, and SlewOtherSideOfLimit marks
                    // one as pending.
                    if (nearLimit && SlewOtherSideOfLimit == TelControl.MotionDirection.NONE)
                    {
                        CCWAngleLimitDegs--;
                        if (CCWAngleLimitDegs < 0d) CCWAngleLimitDegs += 360d;
                        Coordinates intermediate = new Coordinates();
                        // The detour point has the target's altitude and an azimuth 11° below the
                        // original limit: 20° gives 9°, while 0.5° becomes −0.5, then 359.5, then
                        // 349.5°. The real goal is kept in TempRtDecGoal.
                        AltAz2HrDec((CCWAngleLimitDegs - 10d) * 0.01745329251994, altAzNow.DecAlt, false, intermediate);
                        TempRtDecGoal.HrAz = ra;
                        TempRtDecGoal.DecAlt = de;
                        ra = intermediate.HrAz;
                        de = intermediate.DecAlt;
                        SlewOtherSideOfLimit = TelControl.MotionDirection.MOTION_CCW;
                    }
                }
            }

            bool stepSlew = false;
            double finalSlewDec = 0d, finalSlewRA = 0d;
            // With bit 1024 set and the scope below its horizon, the slew is split. It first rises
            // at the current azimuth to 0.1745 rad above the altitude limit, and the final target
            // is kept for later.
            if ((cfg.Option3Bits & 1024) != 0 && IsBelowHorizon)
            {
                stepSlew = true;
                finalSlewDec = de;
                finalSlewRA = ra;
                double stepAltitude = cfg.CurrentAlLimit(ScopeAz) + 0.1745329251994;
                // The final slew may start 0.0873 rad below the first step's altitude.
                FirstSlewAltitudeToStartFinalSlew = stepAltitude - 0.0872664625997;
                Coordinates stepRaDec = new Coordinates();
                Altaz2Radec(stepAltitude, ScopeAz, cfg.SiteLatitude * 0.01745329251994, stepRaDec);
                // The HrAz from Altaz2Radec is offset by LocalSiderealTime and reduced below 2π to
                // give the RA used for the first step.
                stepRaDec.HrAz += LocalSiderealTime;
                while (stepRaDec.HrAz > 6.28318530718) stepRaDec.HrAz -= 6.28318530718;
                ra = stepRaDec.HrAz;
                de = stepRaDec.DecAlt;
            }

            // In modes 2 and 3 with bit 128 clear, a target that needs the other pier side is
            // refused with 1 before any slew state is set. Modes 0 and 1 never reach this, so the
            // detour state set above cannot be left behind by this return.
            if ((cfg.AlignmentMode & 2) != 0 && (cfg.OptionBits & 128) == 0)
            {
                bool willBeWest = WillPierBeWestLookingEast(ra, false);
                if (AltOpposite != willBeWest)
                    return 1;
            }
            // Requests a manual flip only when the goal differs from the current RealRADecGoal by
            // more than a small tolerance in RA or Dec, so re-issuing the same goal does not
            // trigger one.
            if ((cfg.AlignmentMode & 2) != 0 && AltOpposite && !InFuzzy(CurHr, false) && InFuzzy(CurHr, true))
            {
                bool sameGoal = Math.Abs(ra - RealRADecGoal.HrAz) < 0.0014544410433286001
                    && Math.Abs(de - RealRADecGoal.DecAlt) < 0.0014544410433286001;
                if (!sameGoal)
                    DoManualFlip = true;
            }

            // The step-slew goal is published only now, after every refusal check has passed.
            if (stepSlew)
            {
                DoingStepSlewToAltitude = true;
                FinalSlewDec = finalSlewDec;
                FinalSlewRA = finalSlewRA;
            }
            // Planetoid rates are cleared for a plain GoTo. The overloads with rates restore them
            // after this method returns.
            PlanetoidRateDec = PlanetoidRateRA = 0d;
            SlewStarted = true;
            // RealRADecGoal receives the possibly rewritten target (detour or step point), not
            // necessarily the caller's ra/de.
            RealRADecGoal.HrAz = ra;
            RealRADecGoal.DecAlt = de;
            DestinationOffsetDec = DestinationOffsetRtAsc = 0d;
            SlewCommanded = true;
            Parked = false;
            Tracking = LTracking = true;
            ForceSlew = true;
            SlewingSeg1Az = SlewingSeg2Az = false;
            SlewingSeg1Al = SlewingSeg2Al = false;
            SlewingNow = true;
            MovingAxisPrimary = MovingAxisSecondary = false;
            DecOffsetAxisRateAdder = RAOffsetAxisRateAdder = 0d;
            JogAmountNS = 0d;
            JogAmountEW = 0d;
            UpdateJogAmountEW = UpdateJogAmountNS = false;
            if ((cfg.OptionBits & 8192) != 0)
            {
                MyUtils.MyUtil.AddDebugLine("TelescopeControlEngine: Starting Slew to: RA=" + (RealRADecGoal.HrAz * 3.8197186342054).ToString()
                    + " Dec=" + (RealRADecGoal.DecAlt * 57.29577951308).ToString());
            }
            MakeTrackingLogEntry("Starting Slew");
            KeepAboveFirstFromSlew = true;
            return 0;
        }

        /// <summary>
        /// Commands the primary motor toward NewAngle in radians and returns the angle difference
        /// used. The encoder target is the current count plus the difference scaled to ticks.
        /// </summary>
        private double MoveRaAz(double NewAngle)
        {
            double currentAngle = GetPrimaryRads();
            // An exact match returns 0 without sending any move.
            if (NewAngle == currentAngle)
                return 0d;

            double diffRads = FindSlewDiffPri(NewAngle, currentAngle);
            // Radians to ticks: 0.5 rad with 1,000,000 ticks per revolution gives about 79,577
            // ticks.
            double diffTicks = diffRads / 6.28318530718 * AzMotorTicksPerRev;
            if (KeepAboveUseRatesAndGoals)
                scMoveAzMotLoc(scAzMotEncLoc + diffTicks, KeepAboveSlewRatePri, 0d, -2);
            else
                scMoveAzMotLoc(scAzMotEncLoc + diffTicks, AzSlewRate, 0d, -2);
            return diffRads;
        }

        /// <summary>
        /// Returns the signed primary move in radians. The wrap rule depends on the mount mode.
        /// </summary>
        private double FindSlewDiffPri(double newAngle, double curAng)
        {
            double diff = newAngle - curAng;
            // In mode 2, angles below π/2 are lifted by 2π, so the moves never cross π/2. New 0.2
            // and current 6.0 give 6.4832 − 6.0 = +0.4832.
            if (cfg.AlignmentMode == 2)
            {
                if (newAngle < 1.570796326795) newAngle += 6.28318530718;
                if (curAng < 1.570796326795) curAng += 6.28318530718;
                diff = newAngle - curAng;
            }
            else if (cfg.AlignmentMode != 3 && (cfg.OptionBits & 16777216) == 0)
            {
                // Other modes, unless mode 3 or bit 16777216 is set, take the shorter way round.
                // New 6.0 and current 0.2 give 5.8 > π, so the difference becomes −(6.2832 − 6.0 +
                // 0.2) = −0.4832.
                if (diff > 0d)
                {
                    if (diff > 3.14159265359)
                        diff = (6.28318530718 - newAngle + curAng) * -1d;
                }
                else if (diff < -3.14159265359)
                {
                    diff = 6.28318530718 - curAng + newAngle;
                }
            }
            return diff;
        }

        /// <summary>
        /// Secondary counterpart of MoveRaAz. It has no return value and no early exit when the
        /// angle is unchanged.
        /// </summary>
        private void MoveDeAlt(double NewAngle)
        {
            double currentAngle = GetSecondaryRads();
            double diffRads;
            if (cfg.DoNonLinearAltitude > 0)
            {
                // With non-linear altitude enabled, the requested angle and GetModifiedAngle's
                // result are printed in degrees to the console.
                double modifiedAngle = GetModifiedAngle(NewAngle);
                Console.WriteLine("Ang=" + Math.Round(NewAngle * 57.29577951308, 3).ToString() + "  Ang2=" + Math.Round(modifiedAngle * 57.29577951308, 3).ToString());
                diffRads = FindSlewDiffSec(NewAngle, currentAngle);
            }
            else
            {
                diffRads = FindSlewDiffSec(NewAngle, currentAngle);
            }
            double diffTicks = diffRads / 6.28318530718 * AlMotorTicksPerRev;
            if (KeepAboveUseRatesAndGoals)
                scMoveAlMotLoc(scAlMotEncLoc + diffTicks, KeepAboveSlewRateSec, 0d);
            else
                scMoveAlMotLoc(scAlMotEncLoc + diffTicks, AlSlewRate, 0d);
        }

        /// <summary>
        /// Shortest signed difference, wrapped into [−π, π]: new 0.1 and current 6.2 give −6.1 + 2π
        /// ≈ 0.1832.
        /// </summary>
        private double FindSlewDiffSec(double newAngle, double curAng)
        {
            double diff = newAngle - curAng;
            if (diff > 3.14159265359)
                diff -= 6.28318530718;
            else if (diff < -3.14159265359)
                diff += 6.28318530718;
            // South of the equator the sign is reversed, so the same angle change drives the motor
            // the other way.
            if (cfg.SiteLatitude < 0d) diff = 0d - diff;
            return diff;
        }

        private double InLegalGemArea(double Curaz, double NewAz, bool alOpp)
        {
            return 0d;
        }

        /// <summary>
        /// Returns a speed factor of 1 or 0.5 from the move direction and the quadrant of az.
        /// Without bit 1024 it is always 1.
        /// </summary>
        private double SetupSlewSpeedAz(double diffaz, double az)
        {
            double speedFactor = 1d;
            if ((cfg.Option3Bits & 1024) != 0)
            {
                // Moving in decreasing azimuth, 0–90° and 180–270° run at full speed and the other
                // quadrants at half. Moving in increasing azimuth the quadrants swap. On a shared
                // boundary the earlier branch wins, so az = π moving negative gives 0.5.
                if (diffaz < 0d)
                {
                    if (az <= 3.14159265359 && az >= 1.570796326795)
                        speedFactor = 0.5;
                    else if (az <= 4.7123889803850005 && az >= 3.14159265359)
                        speedFactor = 1d;
                    else if (az <= 6.28318530718 && az >= 4.7123889803850005)
                        speedFactor = 0.5;
                    else if (az <= 1.570796326795 && az >= 0d)
                        speedFactor = 1d;
                    else
                        speedFactor = 0.5;
                }
                else
                {
                    if (az <= 3.14159265359 && az >= 1.570796326795)
                        speedFactor = 1d;
                    else if (az <= 4.7123889803850005 && az >= 3.14159265359)
                        speedFactor = 0.5;
                    else if (az <= 6.28318530718 && az >= 4.7123889803850005)
                        speedFactor = 1d;
                    else if (az <= 1.570796326795 && az >= 0d)
                        speedFactor = 0.5;
                    else
                        speedFactor = 0.5;
                }
            }
            return speedFactor;
        }

        /// <summary>
        /// With bit 1024 set, a move away from 90° (down below it, or up while above it) runs at
        /// half speed. Every other case runs at full speed.
        /// </summary>
        private double SetupSlewSpeedAl(double diffal, double al)
        {
            double speedFactor = 1d;
            if ((cfg.Option3Bits & 1024) != 0)
            {
                if (diffal < 0d)
                {
                    if (al < 1.570796326795)
                        speedFactor = 0.5;
                }
                else if (al > 1.570796326795)
                {
                    speedFactor = 0.5;
                }
            }
            return speedFactor;
        }

        /// <summary>
        /// Wrapper that writes altitude into DecAlt and azimuth into HrAz of C.
        /// </summary>
        internal void RaDec2AltAz(double hr, double de, double lat, Coordinates C)
        {
            double alt = 0d;
            double az = 0d;
            RaDec2AltAz(hr, de, lat, ref alt, ref az);
            C.DecAlt = alt;
            C.HrAz = az;
        }

        /// <summary>
        /// Hour angle, declination and latitude in radians to altitude and azimuth. Azimuth runs
        /// from north through east into [0, 2π).
        /// </summary>
        internal void RaDec2AltAz(double hr, double de, double lat, ref double Alt, ref double Az)
        {
            // sin(alt) = sin δ sin φ + cos δ cos H cos φ. The altitude is then taken as atan(s/√(1
            // − s²)), which equals asin(s).
            double sinAlt = Math.Sin(de) * Math.Sin(lat) + Math.Cos(de) * Math.Cos(hr) * Math.Cos(lat);
            double angle;
            double cosSquared = 1d - sinAlt * sinAlt;
            // The fallback branch covers |sinAlt| ≥ 1, where the square root would be zero or
            // undefined.
            if (cosSquared > 0d)
                angle = Math.Atan(sinAlt / Math.Sqrt(cosSquared));
            else
                angle = Math.Sin(sinAlt) * 1.57079633;
            Alt = angle;
            // Example: φ = 0.7, δ = 0, H = 0 gives altitude 0.8708 rad, numerator 0 and
            // denominator −sin 0.7 < 0, so the azimuth is π (due south).
            double denominator = Math.Cos(lat) * Math.Sin(de) - Math.Sin(lat) * Math.Cos(de) * Math.Cos(hr);
            double numerator = -Math.Cos(de) * Math.Sin(hr);
            if (denominator == 0d)
            {
                angle = Math.Sin(numerator) * 1.57079633;
            }
            else
            {
                angle = Math.Atan(numerator / denominator);
                // atan only covers (−π/2, π/2), so adding π for a negative denominator restores
                // the correct half-circle.
                if (denominator < 0d) angle += 3.14159265;
            }
            if (angle < 0d) angle += 6.2831853;
            Az = angle;
        }

        /// <summary>
        /// Static copy of RaDec2AltAz that needs no instance and writes DecAlt/HrAz of C directly.
        /// </summary>
        internal static void RaDec2AltAzStat(double hr, double de, double lat, Coordinates C)
        {
            double sinAlt = Math.Sin(de) * Math.Sin(lat) + Math.Cos(de) * Math.Cos(hr) * Math.Cos(lat);
            double angle;
            double cosSquared = 1d - sinAlt * sinAlt;
            if (cosSquared > 0d)
                angle = Math.Atan(sinAlt / Math.Sqrt(cosSquared));
            else
                angle = Math.Sin(sinAlt) * 1.57079633;
            C.DecAlt = angle;
            double denominator = Math.Cos(lat) * Math.Sin(de) - Math.Sin(lat) * Math.Cos(de) * Math.Cos(hr);
            double numerator = -Math.Cos(de) * Math.Sin(hr);
            if (denominator == 0d)
            {
                angle = Math.Sin(numerator) * 1.57079633;
            }
            else
            {
                angle = Math.Atan(numerator / denominator);
                if (denominator < 0d) angle += 3.14159265;
            }
            if (angle < 0d) angle += 6.2831853;
            C.HrAz = angle;
        }

        /// <summary>
        /// Returns atmospheric refraction in radians for a true altitude in radians, pressure in
        /// hPa and temperature in °C, and stores the value in RefractAmt. When refraction is off it
        /// returns 0 and leaves RefractAmt unchanged.
        /// </summary>
        internal double Refraction(double altitude, double SitePress, double SiteTemp)
        {
            if (!DoesRefraction)
                return 0d;

            // hPa to mmHg, to match the 767.6 reference pressure used below.
            SitePress *= 0.750062;
            altitude *= 57.29577951308;
            // Altitudes below the horizon are treated as 0 so that the formula stays finite.
            if (altitude < 0d) altitude = 0d;
            // Example at 45°: 45 × 10.3 / (95.11 × 50.11) ≈ 0.0973° is added, and 1.02 /
            // tan(45.0973°) ≈ 1.0166 arcmin ≈ 0.01694°.
            double apparent = (altitude + (90d - altitude) * 10.3 / (95.11 * (altitude + 5.11))) * 3.14159265359 / 180d;
            double refractionDegs = 1.02 / Math.Tan(apparent) / 60d;
            // Scaled by pressure and temperature: 1013.25 hPa (760.0 mmHg) at 10 °C turns 0.01694°
            // into ≈ 0.01677°, about 0.000293 rad.
            refractionDegs = refractionDegs * (SitePress / 767.6) * (283d / (273.15 + SiteTemp));
            RefractAmt = refractionDegs * 0.01745329251994;
            return RefractAmt;
        }

        internal void AutoInitialize()
        {
            Initialize();
        }

        /// <summary>
        /// Gets the field angle and its rate from the pointing model for ra/de at the scope's
        /// sidereal time and JulDay. It returns the model's success flag, or false with the outputs
        /// untouched when no model is loaded.
        /// </summary>
        internal bool GetParallacticAngleAndRate(double ra, double de, ref double PAng, ref double PRate, bool DontChangePXPNumbers = false)
        {
            if (PointXP == null)
                return false;

            // JulDay is the 0h date last stored by SiderealTime(Longitude, long), so its freshness
            // depends on when that method last ran.
            double siderealTime = ScopeSiderealTime;
            int pierSide = 1;
            // The pier side is passed as −1 when a mode-2 mount would be west looking east, and as
            // +1 otherwise.
            if (cfg.AlignmentMode == 2 && WillPierBeWestLookingEast(ra, true)) pierSide = -1;
            double angle = 0d;
            double rate = 0d;
            bool ok = PointXP.GetFieldAngleAndRate(siderealTime, JulDay, ra, de, (short)pierSide, ref angle, ref rate);
            // Unless the caller asks for raw numbers, the angle is mirrored into [0, 2π] and the
            // rate negated: −0.3 becomes 0.3 and 0.3 becomes 6.2832 − 0.3 = 5.9832.
            if (!DontChangePXPNumbers)
            {
                if (angle < 0d)
                    angle = 0d - angle;
                else
                    angle = 6.28318530718 - angle;
                rate = -rate;
            }
            PAng = angle;
            PRate = rate;
            return ok;
        }

        /// <summary>
        /// cos φ cos Az / cos Alt, which grows without bound as Al nears ±π/2.
        /// </summary>
        internal double ParallacticRate(double Lat, double Al, double Az)
        {
            return Math.Cos(Lat) * Math.Cos(Az) / Math.Cos(Al);
        }

        /// <summary>
        /// Parallactic angle in [0, 2π) from latitude, hour angle and declination via atan2(sin H,
        /// tan φ cos δ − sin δ cos H).
        /// </summary>
        internal double ParallacticAngle(double Lat, double Hr, double Dec)
        {
            // At exactly ±π/2 the latitude is pulled in by 1e-7 rad so that tan φ stays finite.
            if (Lat == 1.570796326795) Lat = 1.570796226795;
            if (Lat == -1.570796326795) Lat = -1.570796226795;
            double denominator = Math.Sin(Lat) / Math.Cos(Lat) * Math.Cos(Dec) - Math.Sin(Dec) * Math.Cos(Hr);
            double angle;
            // A zero denominator gives ±π/2 by the sign of sin H, or 0 when sin H is also 0. With
            // H = 0 and a positive denominator the result is 0.
            if (denominator == 0d)
            {
                if (Math.Sin(Hr) < 0d)
                    angle = -1.570796326795;
                else if (Math.Sin(Hr) == 0d)
                    angle = 0d;
                else
                    angle = 1.570796326795;
            }
            else
            {
                angle = Math.Atan2(Math.Sin(Hr), denominator);
            }
            // atan2 returns (−π, π], so negative angles are lifted by 2π into [0, 2π).
            if (angle < 0d) angle += 6.28318530718;
            if (angle >= 6.28318530718) angle -= 6.28318530718;
            return angle;
        }
    }
}
