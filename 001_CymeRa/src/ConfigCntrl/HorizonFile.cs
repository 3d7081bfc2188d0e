/*
 * Keeps a horizon profile as parallel arrays of azimuth and altitude in radians, read from and
 * written to a text file of "azimuth,altitude" pairs in degrees. The real points are kept sorted
 * by azimuth. An end marker whose value is above 2π follows them, so sorting leaves it last and
 * every scan stops at it. Loading, adding a point and clearing each re-sort the arrays, and adding
 * a point rewrites the file at once. GetCurrentAlLimit turns the sorted points into an altitude
 * limit for any azimuth by linear interpolation between neighbours, wrapping from the last point
 * back to the first across 2π.
 */
using System;
using MyUtils;

namespace ConfigCntrl
{
    internal class HorizonFile
    {
        private const int MaxHorizLines = 361;
        /// <summary>
        /// End marker, above 2π so Array.Sort places it after every real azimuth; ClearAllEntries
        /// also writes it into the altitude array.
        /// </summary>
        internal const double defaultAz = 6.38318530718;
        internal string HorizonFileName = "CymeRa.hrz";
        internal double[] HorizAz = new double[MaxHorizLines];
        internal double[] HorizAl = new double[MaxHorizLines];
        /// <summary>
        /// Lowest starts at π/2 and Highest at 0, and LoadHorizonFile only narrows them, so a later
        /// load does not reset them.
        /// </summary>
        internal double HorizonValueLowest = 1.570796326795, HorizonValueHighest = 0;
        internal double DefaultHorizonDegs = 0.4;
        /// <summary>
        /// Set while GetCurrentAlLimit runs; a nested call sees it and returns 2π at once.
        /// </summary>
        private bool InGetCur;
        internal int NumOfPoints;
        /// <summary>
        /// Entries are cleared to end markers before loading, so a missing file makes addLine
        /// append at index 0; sorting afterwards puts loaded points in azimuth order.
        /// </summary>
        internal HorizonFile()
        {
            ClearAllEntries();
            LoadHorizonFile(CNST.DataPath + HorizonFileName);
            SortHoriz();
        }

        internal void ClearAllEntries()
        {
            for (int i = 0; i < MaxHorizLines; i++)
            {
                HorizAz[i] = HorizAl[i] = defaultAz;
            }
        }

        internal double GetCurrentAlLimit(double Az)
        {
            int dbg = 0;
            try
            {
                // A re-entered call gets 2π, the same value returned for an azimuth of exactly
                // zero and for a failure.
                if (InGetCur) return 6.28318530718; InGetCur = true;

                double ActAz = Az;
                if (ActAz == 0)
                {
                    InGetCur = false;
                    return 6.28318530718;
                }

                int i2 = 0;
                // Only the interpolation uses the clamped value; the counting loop below compares
                // against the unclamped Az.
                if (ActAz < 0.00001) ActAz = 0.00001;
                dbg = 1;
                int i = 0;
                // Counts real points into i. Because the points are sorted, i2 ends as the index
                // of the first point whose azimuth is above Az.
                for (; i < MaxHorizLines; i++)
                {
                    if (HorizAz[i] > 6.28318530718)
                    {
                        NumOfPoints = i;
                        break;
                    }

                    if (!(HorizAz[i] > Az)) i2++;
                }

                dbg = 2;
                // With no points the limit is 0; with one point its altitude holds at every
                // azimuth.
                if (i == 0)
                {
                    InGetCur = false;
                    return 0;
                }

                if (i == 1)
                {
                    InGetCur = false;
                    dbg = 3;
                    return HorizAl[0];
                }

                int hptr = 0;
                double x1, x2, y1, y2;
                if (i2 > 0)
                {
                    // Az lies at or after the first point: interpolate between point i2-1 and
                    // point i2.
                    dbg = 4;
                    x1 = HorizAz[i2 - 1]; //prev is lower
                    x2 = HorizAz[i2]; //next is higher
                    y1 = HorizAl[i2 - 1];
                    y2 = HorizAl[i2];
                }
                else
                {
                    // Az lies before the first point: pair the last real point, shifted down by
                    // 2π, with the first one.
                    dbg = 5;
                    hptr = Array.IndexOf(HorizAz, defaultAz) - 1;
                    x1 = HorizAz[hptr] - 6.28318530718;
                    x2 = HorizAz[i2];
                    y1 = HorizAl[hptr];
                    y2 = HorizAl[i2];
                }

                // When Az is past the last point, index i2 holds the end marker, so the first
                // point shifted up by 2π closes the circle. Example: points (0.5, 0.1) and (1.5,
                // 0.3) with Az 2.0 give x1 1.5, x2 about 6.783, xtrans about 0.095 and a limit
                // about 0.281; Az 1.0 instead gives 0.2.
                if (x2 > 6.28318530718)
                {
                    dbg = 6;
                    x2 = 6.28318530718 + HorizAz[0];
                    y2 = HorizAl[0];
                }

                double xdif, xtrans, ytrans;
                xdif = x2 - x1;
                // Two points with nearly equal azimuth would divide by almost zero, so their
                // altitudes are averaged instead.
                if (System.Math.Abs(xdif) < 0.00000001)
                {
                    dbg = 7;
                    xtrans = 0.5;
                }
                else
                {
                    dbg = 8;
                    xtrans = (ActAz - x1) / xdif;
                }

                dbg = 9;
                ytrans = y2 - y1;
                ytrans *= xtrans;
                ytrans += y1;
                InGetCur = false;
                return ytrans;
            }
            catch
            {
                InGetCur = false;
                // Logs the azimuth in degrees and the last dbg stage reached, then answers 2π.
                MyUtil.AddDebugLine("Exception In Get Altitude Limit! Az=" + (Az * 57.29577951308).ToString() + " DBg=" + dbg.ToString());
                return 6.28318530718;
            }
        }

        /// <summary>
        /// Adds one point in radians, re-sorts and rewrites the file in the plain format. The first
        /// branch replaces a lone default point at azimuth 0 whose altitude matches
        /// DefaultHorizonDegs, so a fresh profile does not keep it.
        /// </summary>
        internal void addLine(double Az, double Al)
        {
            // if there is only one horizon entry and it is zero, then replace it
            if (HorizAz[1] == defaultAz && HorizAz[0] == 0  
                && HorizAl[0] > DefaultHorizonDegs * 0.01745329251994 - 0.00001 
                && HorizAl[0] < DefaultHorizonDegs * 0.01745329251994 + 0.00001)
            {
                HorizAz[0] = Az;
                HorizAl[0] = Al;
                SortHoriz();
                SaveHorizonFile(CNST.DataPath + HorizonFileName, false);
                return;
            }

            // expand the sample count by one

            double newAz = Az * 1;
            double newAl = Al * 1;
            // The first end marker's index is where the new point goes; when no marker is left,
            // IndexOf gives -1 and the point is dropped.
            int count = Array.IndexOf(HorizAz, defaultAz);
            if (count >= 0 && count < MaxHorizLines)
            {
                HorizAz[count] = newAz;
                HorizAl[count] = newAl;
                // A new end marker follows the point unless the point filled the last slot.
                if (count < (MaxHorizLines - 1))  
                {
                    HorizAz[count + 1] = defaultAz;
                    HorizAl[count + 1] = defaultAz;
                }
                SortHoriz();
                SaveHorizonFile(CNST.DataPath + HorizonFileName, false);
            }
        }

        internal void SortHoriz()
        {
            // Array.Sort with two arrays reorders the altitudes along with their azimuths, keeping
            // each pair together.
            Array.Sort(HorizAz, HorizAl);
            // determine count of points at default
            for (int i = 0; i < MaxHorizLines; i++)
            {
                if (HorizAz[i] > 6.28318530718)
                {
                    NumOfPoints = i;
                    break;
                }
            }
        }

        internal void LoadHorizonFile(string FN)
        {
            // read horizon profile
            if (System.IO.File.Exists(FN))
            {
                System.IO.StreamReader sr = System.IO.File.OpenText(FN);
                string s;
                string SZ, SA;
                int count = 0;
                ClearAllEntries();
                while ((s = sr.ReadLine()) != null)
                {
                    // Lines with no comma after at least one character are skipped. Text before
                    // the first comma is the azimuth and the rest is the altitude, both in
                    // degrees.
                    if (s.IndexOf(",") < 1) continue;

                    try
                    {
                        SZ = s.Substring(0, s.IndexOf(","));
                        SA = s.Substring(s.IndexOf(",") + 1);
                        double az = MyUtil.MyConvertToDouble(SZ);
                        double aa = MyUtil.MyConvertToDouble(SA);
                        // Out-of-range pairs are dropped silently, while a thrown exception ends
                        // reading at that line and keeps the points read so far.
                        if (az >= 0.0 && az <= 360.0 && aa >= 0.0 && aa < 90.0)
                        {
                            HorizAz[count] = az * 0.01745329251994;
                            HorizAl[count] = aa * 0.01745329251994;
                            if (HorizonValueHighest < HorizAl[count]) HorizonValueHighest = HorizAl[count];
                            if (HorizonValueLowest > HorizAl[count]) HorizonValueLowest = HorizAl[count];
                            count++; // read next entry
                        }
                    }

                    catch
                    {
                        break;
                    }
                }

                // exit...
                if (count < MaxHorizLines)
                {
                    // End marker after the last loaded point, unless all slots were filled.
                    HorizAz[count] = defaultAz;
                    HorizAl[count] = defaultAz;
                }

                sr.Close();
            }
            else
            {
                // file missing - create the default that ClearHorizonFile writes (north at
                // DefaultHorizonDegs), so the first point added replaces it
                addLine(0, DefaultHorizonDegs * 0.01745329251994);
            }
        }

        internal void ClearHorizonFile()
        {
            // Overwrites the file with a single point at azimuth 0 and DefaultHorizonDegs
            // altitude, then reloads it, leaving the state that addLine's replace branch looks
            // for.
            System.IO.StreamWriter sw = System.IO.File.CreateText(CNST.DataPath + HorizonFileName);
            sw.WriteLine("0.0," + DefaultHorizonDegs.ToString());
            sw.Close();
            ClearAllEntries();
            NumOfPoints = 1;
            LoadHorizonFile(CNST.DataPath + HorizonFileName);
            SortHoriz();
        }

        internal void SaveHorizonFile(string FN, bool Compatable = false)
        {
            // create new horizon profile
            try
            {
                System.IO.StreamWriter sw = System.IO.File.CreateText(FN);

                // make it conamptible by ensuring that the lowest is dead ahead (0)
                // and the highest just before 360 (6.28)
                if (Compatable)
                {
                    // Each missing end point is added through addLine with the altitude
                    // GetCurrentAlLimit interpolates there, so the profile's shape stays the same.
                    if (HorizAz[0] > (1 * 0.01745329251994)) addLine(0.00001, GetCurrentAlLimit(0.00001));
                    double Highest = 0;
                    for (int i = 0; i < MaxHorizLines; i++)
                    {
                        if (HorizAz[i] > 6.28318530718)
                        {
                            break;
                        }

                        if (HorizAz[i] > Highest) Highest = HorizAz[i];
                    }

                    if (Highest < 6.281439977926405) addLine(6.281439977926405, GetCurrentAlLimit(6.281439977926405));
                }

                for (int i = 0; i < MaxHorizLines; i++)
                {
                    if (HorizAz[i] > 6.28318530718)
                    {
                        NumOfPoints = i;
                        break;
                    }

                    // Writes azimuth to 3 decimals and altitude to 2, in degrees. "xx" holds the
                    // separator's place so any decimal comma from the current culture can become a
                    // dot first. Example: 12.5° and 3.25° produce "12.5,3.25".
                    string s = Math.Round((HorizAz[i] * 57.29577951308), 3).ToString() + "xx" + Math.Round((HorizAl[i] * 57.29577951308), 2).ToString();
                    s = s.Replace(",", ".");
                    s = s.Replace("xx", ",");
                    sw.WriteLine(s);
                }

                sw.Close();
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access-denied failures get extra advice in the message; any other exception gets
                // only its message.
                string msg = "\n Please close CalreBex, then run CalreBexa again, as adminstrator to correct the problem.  Or perform a full ReInstall, version 90Na or later."; 
                MyUtil.MessageBoxShow("Couldn't Save old HorizonFile " + FN + "\n ErrMess=" + ex.Message + " " + msg + "\n Type=" + ex.GetType()?.ToString(), "Whoa, Problem...", 8);
            }
            catch (Exception ex)
            {
                MyUtil.MessageBoxShow("Couldn't Save old HorizonFile " + FN + "\n ErrMess=" + ex.Message, "Whoa, Problem...", 8);
            }
        }
    }
}
