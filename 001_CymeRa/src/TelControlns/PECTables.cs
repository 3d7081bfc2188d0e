/*
 * Keeps up to 64 correction tables of 256 values each, stored as per-step increments, and moves
 * them between memory and text files. Tables fill from slot 0 with no gaps. CountTables sets
 * HowMany to the number of leading slots that hold any non-zero value, and AddTable writes the
 * next table into slot HowMany. Tables arriving through AddTable or LoadTables pass through
 * UnSlopeTable, which takes the linear drift out of their running total. AverageTables combines
 * the first HowMany tables into one smoothed, de-sloped table held in a shared buffer.
 */
using System;
using System.IO;
using MyUtils;
using ConfigCntrl;

namespace TelControlns
    {// This file is a part of class PECTables //
    class PECTables
        {
        /// <summary>
        /// Fixed pool of MaxNumberOfPECTables slots. The constructor gives each slot its own
        /// 256-entry array, and later code only overwrites the elements of those arrays, never the
        /// arrays themselves.
        /// </summary>
        private PECTable[] TArr;
        /// <summary>
        /// AddTable raises it, up to 64, and DeleteTable lowers it, down to 0. ClearPECTables zeros
        /// it. Unlike HowMany, it is never recomputed from the table contents.
        /// </summary>
        internal int Next = 0;
        internal int Selected = 0;
        /// <summary>
        /// Number of leading non-empty slots, refreshed by CountTables; AddTable adds one after
        /// storing a table.
        /// </summary>
        internal int HowMany = 0;
        internal int WhichDisplayed = 3;
        PECTable AveragePECTable;
        const int PECTableArrayLength = 256;
        const int MaxNumberOfPECTables = 64;
        /// <summary>
        /// AverageTables returns its result through AveragePECTable.PTable, which points at this
        /// array. Every table it returns therefore shares this one array, and a later call
        /// overwrites earlier results.
        /// </summary>
        double[] AverArr = new double[PECTableArrayLength];


        /// <summary>
        /// Allocates all 64 arrays up front; ClearPECTables then zeros them and resets the
        /// counters.
        /// </summary>
        internal PECTables()
            {
            TArr = new PECTable[MaxNumberOfPECTables];
            for(int i = 0; i < MaxNumberOfPECTables; i++)
                {
                TArr[i].PTable = new double[PECTableArrayLength];
                }
            ClearPECTables();
            }   //End of default constructor /////////

        /// <summary>
        /// Scans from slot 0 and stops at the first all-zero table, so a filled table after a gap
        /// is not counted. Example: slots 0 and 1 filled, 2 empty and 3 filled give 2. Each slot it
        /// visits also has its InUse flag refreshed by IsCleared.
        /// </summary>
        private int CountTables()
            {
            int count = 0;
            for (int i = 0; i < MaxNumberOfPECTables; i++)
                {
                if (!IsCleared(i))
                    count++;
                else
                    break;
                }
            HowMany = count;
            return count;
            }   //End of int CountTables() /////////

        /// <summary>
        /// A table counts as cleared only when all 256 entries are exactly 0.0, and a negative
        /// index reports cleared. As a side effect, InUse is rewritten to match the result.
        /// </summary>
        private bool IsCleared(int which)
            {
            if (which > MaxNumberOfPECTables) return (true);
            if (which < 0) return (true);
            for(int i = 0; i < PECTableArrayLength; i++)
                {
                if (TArr[which].PTable[i] != 0.0)
                    {
                    TArr[which].InUse = true;
                    return false;
                    }
                }
            TArr[which].InUse = false;
            return true;
            }   //End of bool IsCleared(int which) /////////

        /// <summary>
        /// Zeros every slot in place, so arrays already handed out by ReturnTable also read as
        /// zeros.
        /// </summary>
        internal void ClearPECTables()
            {
            int i, j;
            for (i = 0; i < MaxNumberOfPECTables; i++)
                {
                TArr[i].InUse = false;
                for (j = 0; j < PECTableArrayLength; j++)
                    {
                    TArr[i].PTable[j] = 0.0;
                    }
                }
            Next = Selected = HowMany = 0;
            }   //End of void ClearPECTables() /////////

        internal double[] ReturnTable(int which)
            {
            // Returns the stored array itself, not a copy, so a caller's writes change the stored
            // table.
            return(TArr[which].PTable);
            }   //End of ReturnTable(int which) ////////

        /// <summary>
        /// An all-zero input is ignored, because storing it would end the run that CountTables
        /// counts. Otherwise the values are copied into slot HowMany after a recount. When all 64
        /// slots are full, the table is dropped without any message.
        /// </summary>
        internal void AddTable(PECTable T)
            {
            int i;
            bool nvr = false;
            for (i = 0; i < PECTableArrayLength; i++)
                {
                if (T.PTable[i] != 0.0)
                    {
                    nvr = true;
                    break;
                    }
                }
            if(nvr) // Do not save clear tables.
                {
                CountTables();
                if (HowMany >= MaxNumberOfPECTables) return;
                //
                for (i = 0; i < PECTableArrayLength; i++)
                    {
                    TArr[HowMany].PTable[i] = T.PTable[i];
                    }
                // De-sloping runs on the stored copy, so the caller's T.PTable keeps its original
                // values.
                UnSlopeTable(TArr[HowMany].PTable);
                if (Next < MaxNumberOfPECTables) Next++;
                if(HowMany < MaxNumberOfPECTables) HowMany++;
                }
            }   //End of void AddTable(PECTable T) //////////

        private bool CopyTable(int src, int dest)
            {
            int i;
            //
            if (dest > MaxNumberOfPECTables) return (false);
            if (src > MaxNumberOfPECTables) return (false);
            if (dest < 0) return (false);
            if (src < 0) return (false);
            TArr[dest].InUse = TArr[src].InUse;
            for (i = 0; i < PECTableArrayLength; i++)
                TArr[dest].PTable[i] = TArr[src].PTable[i];
            return (true);
            }   //End of bool CopyTable(int src, int dest) ////////////

        private bool ClearTable(int which)
            {
            int i;
            //
            if (which >= MaxNumberOfPECTables) return (false);
            if (which < 0) return (false);
            TArr[which].InUse = false;
            for (i = 0; i < PECTableArrayLength; i++)
                TArr[which].PTable[i] = 0.0; 
            return (true);
            }   //End of bool ClearTable(int which) ////////////

        /// <summary>
        /// Moves every later slot down one place, InUse flags included, clears the last slot and
        /// recounts. Example: with tables A, B and C in slots 0 to 2, deleting 1 leaves A and C,
        /// and HowMany becomes 2.
        /// </summary>
        internal void DeleteTable(int Which)
            {
            if (Which > HowMany) return;
            int i;
            for (i = Which; i < (MaxNumberOfPECTables - 1); i++)
                {
                CopyTable(i + 1, i);
                }
            ClearTable(MaxNumberOfPECTables - 1);
            if (Next > 0) Next--;
            CountTables();
            }   //End of void DeleteTable(int Which) /////////

        /// <summary>
        /// Writes one table as 256 lines of the form YXE,index,value; LoadTable reads this format
        /// back by taking the third field. If the file cannot be created, a message is shown and
        /// the method returns false.
        /// </summary>
        internal bool SaveTable(string fn, int Which)
            {
            if (Which >= MaxNumberOfPECTables) return (false);
            if (Which < 0) return (false);
            StreamWriter w;
            try { w = File.CreateText(fn); }
            catch (Exception) { w = null; }
            if(null == w)
                {
                MyUtil.MessageBoxShow("Can't create file " + fn, "Sorry Human...", MyUtil.MessageBoxButtons.OK);
                return (false);
                }
            for (int i = 0; i < PECTableArrayLength; i++)
                {
                w.WriteLine("YXE," + i.ToString() + "," + TArr[Which].PTable[i].ToString());
                }
            w.Close();
            return (true);
            }   //End of void SaveTable(string fn, int Which) //////////

        /// <summary>
        /// Reads '#'-prefixed header lines and then one sample per line. Up to 2222 samples are
        /// resampled into 256 per-step increments in Arr, which needs at least 256 entries. The
        /// header must give a positive WormPeriod, or the method returns false. InitialW sets where
        /// resampling starts. Any exception closes the file and returns false.
        /// </summary>
        internal bool LoadPemProFile(string fn, double[] Arr, double TPR, bool invt)
            {
            StreamReader s = null;
            try
                {
                s = File.OpenText(fn);
                string line;
                double InitialW = 0.0;
                double WormPeriod = 0.0;
                // The header loop exits already holding the first data line, so Retry makes the
                // data loop use that line instead of reading a new one.
                bool Retry = true;
                while (true)
                    {
                    line = s.ReadLine();
                    // Only tabs are trimmed here. A header line indented with spaces therefore
                    // counts as the first data line.
                    char[] charsToTrim = { '\t', '\t' };
                    line = line.TrimStart(charsToTrim);
                    if (line[0] != '#')   // Get out if we are done with header stuff.
                        {
                        break;
                        }
                    // The key must appear after position 1, and the value is whatever follows the
                    // first " # ". Example: in "# InitialW # 12.5", " # " sits at 10, so parsing
                    // starts at 13 and reads 12.5.
                    if (line.IndexOf("InitialW") > 1)
                        {
                        int l = line.IndexOf(" # ") + 3;
                        line = line.Substring(l);
                        InitialW = MyUtil.MyConvertToDouble(line);
                        }
                    if (line.IndexOf("WormPeriod") > 1)
                        {
                        int l = line.IndexOf(" # ") + 3;
                        line = line.Substring(l);
                        WormPeriod = MyUtil.MyConvertToDouble(line);
                        }
                    }
                double[] d = new double[2222];
                int i = 0;
                while (i < 2222)
                    {
                    try
                        {
                        if (!Retry)
                            line = s.ReadLine();
                        Retry = false;
                        char[] charsToTrim = { ' ', '\t' };
                        line = line.TrimStart(charsToTrim);
                        if (null == line || '#' == line[0]) // Get out if we are done with header stuff.
                            {
                            break;
                            }
                        double l = MyUtil.MyConvertToDouble(line);
                        // Each sample is scaled by CNST.ARC_SECOND / CNST.RAD_360 * TPR and
                        // rounded to a whole number. Example: if that factor were 0.5, a sample of
                        // 7 would store round(3.5), which is 4.
                        d[i] = Math.Round(l * CNST.ARC_SECOND / CNST.RAD_360 * TPR);
                        }
                    catch
                        {
                        // At end of file ReadLine returns null and the trim throws, so this catch
                        // ends the data once more than 100 samples are in. A bad line after that
                        // point also stops reading there. With 100 or fewer samples, the exception
                        // reaches the outer catch and the method returns false.
                        if (i > 100)
                            {
                            break;
                            }
                        else
                            {
                            throw;
                            }
                        }
                    i++;
                    }   //End of while (line != null) ////
                s.Close();
                // Now find the fraction of the full table length that the worm takes to roate, just a decimal number betwen 0 and 1.
                //  assume the function oscillates on the remainder.
                double RangeToTransverse = 0.0;
                if (WormPeriod > 0.0)
                    RangeToTransverse = InitialW / WormPeriod;
                else
                    return false;
                //
                RangeToTransverse = Math.Round((double)i * RangeToTransverse);
                // Here i is the sample count. RangeToTransverse is the InitialW/WormPeriod share
                // of it, and the remainder becomes the starting sample. Example: 1000 samples,
                // InitialW 25 and WormPeriod 100 give 250, so the offset is 750.
                double OverDriveOffset = (double)i - RangeToTransverse;
                // This is the full length of the PEM table....////
                double runningSum = 0.0;
                double overRunningSum = 0.0;
                double overDriveMax = 0.0;
                //
                for (int j = 0; j < 256; j++)
                    {
                    // Picks 256 evenly spaced sample indices, moved by the offset and wrapped by
                    // the sample count. Example with 1000 samples and offset 750: j=0 uses sample
                    // 750, and j=100 uses round(390.625)+750-1000, which is sample 141.
                    double x = (double)i / 256.0 * j;// Truncates
                    x = Math.Round(x);
                    //
                    x += OverDriveOffset;
                    if (x >= (double)i) x -= (double)i;
                    double y1 = d[(int)x];
                    // Stores increments, not levels. Each entry is the rounded gap between the
                    // sample and the sum of the entries so far, so the running sum follows the
                    // samples. Example: samples 5 then 8 give entries 5 and 3.
                    double y2 = Math.Round(y1 - runningSum);
                    runningSum += y2;
                    Arr[j] = y2;
                    if (overDriveMax < runningSum) overDriveMax = runningSum;
                    if (overRunningSum > runningSum) overRunningSum = runningSum;
                    // Negation happens after the running sum is updated, so the increments are
                    // still worked out from the uninverted samples.
                    if (invt) Arr[j] = -Arr[j];    // This has never been exercised as far as we know.
                    }
                return (true);
                }
            catch
                {
                if (null != s) s.Close();
                return (false);
                }
            }   //End of bool LoadPemProFile(string fn) //////////////

        /// <summary>
        /// Reads 256 lines into Arr, splitting each line on space, comma, colon or semicolon. A
        /// line with one field is the value itself; a line with three fields supplies the third,
        /// which matches SaveTable output. Any other field count shows a message and returns false,
        /// and so does a file with fewer than 256 lines. Nothing is de-sloped or stored in a slot.
        /// </summary>
        internal bool LoadTable(string fn, double[] Arr)
            {
            StreamReader s = null;
            try
                {
                s = File.OpenText(fn);
                string line;
                for (int i = 0; i < PECTableArrayLength; i++)
                    {
                    line = s.ReadLine();
                    if (null == line)
                        {
                        s.Close();
                        return (false);
                        }
                    const string OtherTerminators = " ,:;";
                    char[] terminators = OtherTerminators.ToCharArray();
                    string[] w = line.Split(terminators);
                    int len = w.GetLength(0);
                    if (1 == len)
                        {
                        Arr[i] = MyUtil.MyConvertToDouble(w[0]);
                        }
                    else if (3 == len)
                        Arr[i] = MyUtil.MyConvertToDouble(w[2]);
                    else
                        {
                        MyUtil.MessageBoxShow("Bad Length. Length is " + len.ToString(), "", MyUtil.MessageBoxButtons.OK);
                        s.Close();
                        return (false);
                        }
                    }   //End of for (int i = 0; i < 256; i++) ////
                s.Close();
                return (true);
                }
            catch
                {
                if (null != s) s.Close();
                return (false);
                }
            }   //End of bool LoadTable(string fn) //////////////

        /// <summary>
        /// Writes all 64 slots column by column: line i holds entry i of every table, separated by
        /// commas. The result is 256 lines of 64 values, the layout LoadTables expects. If the file
        /// cannot be created, the method returns false without a message.
        /// </summary>
        internal bool SaveTables(string fn)
            {
            StreamWriter w;
            try { w = File.CreateText(fn); }
            catch (Exception) { w = null; }
            if(null == w)
                {
                return (false);
                }
            for (int i = 0; i < PECTableArrayLength; i++)
                {
                string S = "";
                for (int j = 0; j < MaxNumberOfPECTables; j++)
                    {
                    S = S + TArr[j].PTable[i].ToString() + ",";
                    }
                const string OtherTerminators = " ,.:;";
                char[] terminators = OtherTerminators.ToCharArray();
                S = S.TrimEnd(terminators);
                w.WriteLine(S);
                }
            w.Close();
            return (true);
            }   //End of void SaveTables(string fn) //////////

        /// <summary>
        /// Each of the 256 lines must split into exactly 64 fields, with field i going to slot i.
        /// Afterwards only the leading run counted by CountTables is de-sloped. A short file or a
        /// wrong field count returns false, leaving the slots partly overwritten.
        /// </summary>
        internal bool LoadTables(string fn)
            {
            StreamReader s = null;
            try
                {
                s = File.OpenText(fn);
                for (int j = 0; j < PECTableArrayLength; j++)
                    {
                    string line = s.ReadLine();
                    if (null == line)
                        {
                        s.Close();
                        return (false);
                        }
                    const string OtherTerminators = " ,:;";
                    char[] terminators = OtherTerminators.ToCharArray();
                    string[] w = line.Split(terminators);
                    int len = w.GetLength(0);
                    if (len != 64)
                        {
                        MyUtil.MessageBoxShow("Bad Length. Length is " + len.ToString(), "", MyUtil.MessageBoxButtons.OK);
                        s.Close();
                        return (false);
                        }
                    for (int i = 0; i < len; i++)
                        {
                        TArr[i].PTable[j] = MyUtil.MyConvertToDouble(w[i]);
                        }
                    }   //End of for (i MaxNumberOfPECTables stuff) ////
                s.Close();
                CountTables();
                for (int k = 0; k < HowMany; k++)
                    {
                    UnSlopeTable(TArr[k].PTable);
                    }
                return (true);
                }
            catch
                {
                if (null != s) s.Close();
                return (false);
                }
            }   //End of bool LoadTables(string fn) //////////////

        /// <summary>
        /// Treats T as increments. It builds their running totals, tilts those totals by a straight
        /// line so the last moves toward the first, shifts them so the first is zero, then turns
        /// them back into increments in place. T needs at least 256 entries. Example: 256 ones give
        /// totals 1 to 256 and J = -255/256, so the adjusted totals are i/256 and T becomes 0
        /// followed by 255 entries of 1/256.
        /// </summary>
        internal void UnSlopeTable(double[] T)
            {
            double[] R = new double[256];
            double r = 0;
            for (int i = 0; i < PECTableArrayLength; i++)
                {
                r += T[i];
                R[i] = r;
                }
            double J = R[0] - R[255]; // R[0] is because the start may not be zero!
            double P = R[0] - 0;
            J /= PECTableArrayLength;
            for (int i = 0; i < PECTableArrayLength; i++)
                {
                R[i] += i * J;
                R[i] -= P;
                }
            double q = 0;
            for (int i = 0; i < PECTableArrayLength; i++)
                {
                J = R[i] - q;
                T[i] = J;
                q += J;
                }
            }   //End of void UnSlopeTable() ///////////

        //
        internal PECTable AverageTables()
            {
            double ave;
            double[] RunningSum;
            double[] FinalSum;
            //
            AveragePECTable.PTable = AverArr;
            CountTables();
            if(0 == HowMany)
                {
                for (int i = 0; i < PECTableArrayLength ; i++)
                    {
                    AveragePECTable.PTable[i] = 0.0;
                    }
                return (AveragePECTable);
                }
            RunningSum = new double[HowMany];
            FinalSum = new double[PECTableArrayLength];
            // For each index, takes the mean over all tables of their running totals up to that
            // index; the int cast truncates toward zero. Example: totals of 10 and 15 average 12.5
            // and store 12.
            for (int i = 0; i < PECTableArrayLength; i++)
                {
                double j = 0.0;
                for (int k = 0; k < HowMany; k++)
                    {
                    RunningSum[k] += TArr[k].PTable[i];
                    j += RunningSum[k];
                    }
                double l = j / (double)HowMany;
                FinalSum[i] = (int)l;
                }
            // The stored source tables are de-sloped in place here, after their values have been
            // used for the average.
            for (int k = 0; k < HowMany; k++)
                UnSlopeTable(TArr[k].PTable);
            const int numtoSmooth = 6;
            // Smooth them.
            for (int i = 0; i < 256; i++)
                {
                ave = 0.0;
                // Circular six-point window from i-3 to i+2 that wraps at 0 and 255. FinalSum is
                // overwritten as the loop runs, so windows reaching back use entries already
                // smoothed in this pass.
                for (int j = -numtoSmooth / 2; j < numtoSmooth / 2; j++)
                    {
                    int k = i + j;
                    if (k >= 256) k -= 256;
                    if (k < 0) k += 256;
                    ave += FinalSum[k];
                    }
                ave /= numtoSmooth;
                FinalSum[i] = ave;
                }
            double run = 0.0;
            // Turns the smoothed totals back into rounded increments. Each step is rounded against
            // the running sum of the rounded steps before it, so rounding errors do not build up.
            for (int i = 0; i < 256; i++)
                {
                double AveSlope = FinalSum[i] - run;
                double Slp = Math.Round(AveSlope);
                AveragePECTable.PTable[i] = Slp;
                run += Slp;
                }
            UnSlopeTable(AveragePECTable.PTable);
            return (AveragePECTable);
            } //End of PECTable AverageTables() ///////////////
        }   //End of class PECTables //////
    }
