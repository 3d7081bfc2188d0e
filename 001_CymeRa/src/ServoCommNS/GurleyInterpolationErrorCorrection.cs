/*
 * Keeps, for each of two axes, a table of how many motor encoder ticks fall in each scope encoder
 * tick over a repeating group of 64 or 100 scope ticks. It uses the tables to turn motor and scope
 * counts into a corrected angle in radians. SetUpTPR supplies the four ticks-per-revolution values
 * that every other method divides by, so it must run first, and InitGurleyIntErrorAvgBuffs then
 * fills the averages with the nominal ratio. GetInfoFromGurleyResponse checks a table reply,
 * clamps and rescales it, blends it into the running averages and rebuilds the cumulative radian
 * tables that GetRAPosition and GetDecPosition read. The RA side uses the Az counts and option
 * bits 0x400 and 0x200, and the Dec side uses the Al counts and bits 0x1000 and 0x800.
 */
using System;
using static MyUtils.CNST;

namespace ServoCommNS
{
    /// <summary>
    /// One instance serves both axes; the option words and LastMod are shared between them.
    /// </summary>
    internal class GurleyInterpolationErrorCorrection
    {
        /// <summary>
        /// 2π to eleven decimals; results are radians in [0, TwoPi).
        /// </summary>
        private const double TwoPi = 6.28318530718;
        internal int Option2Bits = 0;
        internal int OptionBits = 0;
        /// <summary>
        /// Reply lengths in bytes, including the two checksum bytes, which give 64 or 100 table
        /// entries.
        /// </summary>
        internal const int Get320Len = 66;
        internal const int Get500Len = 102;
        private double AlMotorTicksPerRev;
        private double AlScopeTicksPerRev;
        private double AzMotorTicksPerRev;
        private double AzScopeTicksPerRev;
        internal void SetUpTPR(double almot, double alscp, double azmot, double azscp)
        {
            AlMotorTicksPerRev = almot;
            AlScopeTicksPerRev = alscp;
            AzMotorTicksPerRev = azmot;
            AzScopeTicksPerRev = azscp;
        }

        /// <summary>
        /// CommPort.OnRxCnt routes the next binary reply here while either flag is true, and
        /// parsing clears both.
        /// </summary>
        internal bool ExpectingRA = false;
        internal bool ExpectingDec = false;
        internal bool GetRATable = false;
        internal bool GetDecTable = false;

        /// <summary>
        /// Running averages of motor ticks per scope tick, one slot per table entry; 101 slots hold
        /// up to 100 entries.
        /// </summary>
        private double[] GurleyIntErrorAvgBuffRA = new double[101];
        private double[] GurleyIntErrorAvgBuffDec = new double[101];
        /// <summary>
        /// Cumulative radians: slot i is the angle at the end of entry i within the group.
        /// </summary>
        private double[] GurleyIntErrorSumBuffRA = new double[101];
        private double[] GurleyIntErrorSumBuffDec = new double[101];
        private String GurleyInterpArraysLog = DataPathLogActions + "GurleyInterpArrays.txt";
        private String GurleyInterpPositionLogFile = DataPathLogActions + "GurleyInterpPosition.txt";

        /// <summary>
        /// Last table index seen by either position method; it only decides where a blank line goes
        /// in the position log.
        /// </summary>
        internal int LastMod = 0;

        internal GurleyInterpolationErrorCorrection()
        {

        }

        /// <summary>
        /// With 8,000,000 motor ticks and 80,000 scope ticks per revolution, every slot gets 100.
        /// Only the first 100 slots are filled, and the cumulative tables stay zero until a table
        /// reply is parsed.
        /// </summary>
        internal void InitGurleyIntErrorAvgBuffs()
        {
            double DecRatio = AlMotorTicksPerRev / AlScopeTicksPerRev;
            double RARatio = AzMotorTicksPerRev / AzScopeTicksPerRev;
            for (int i = 0; i < 100; ++i)
            {
                GurleyIntErrorAvgBuffRA[i] = RARatio;
                GurleyIntErrorAvgBuffDec[i] = DecRatio;
            }
        }

        internal void GetInfoFromGurleyResponse(byte[] b, bool typeOfResponse)
        {
            int count, tc;
            double RadsPerScopeTick;
            // Both flags clear before the checksum test, so a reply that fails the test still ends
            // the wait for a table.
            ExpectingRA = ExpectingDec = false;
            if (typeOfResponse)
            {
                RadsPerScopeTick = TwoPi / AzScopeTicksPerRev;
                // Table length follows the axis's size bit, 100 entries when set and 64 otherwise;
                // b must hold count + 2 bytes.
                if ((Option2Bits & 0x400) != 0) count = Get500Len - 2;
                else count = Get320Len - 2;
            }
            else
            {
                RadsPerScopeTick = TwoPi / AlScopeTicksPerRev;
                if ((Option2Bits & 0x1000) != 0) count = Get500Len - 2;
                else count = Get320Len - 2;
            }

            // Checksum: the entry bytes are summed, the low byte sits in b[count] and the high
            // byte is stored inverted in b[count + 1]. For example, 64 entries of 100 sum to 6400
            // (0x1900), which arrives as 0x00 then 0xE6.
            int sum = 0;
            for (int i = 0; i < count; ++i) sum = sum + b[i];

            byte hi = (byte)~b[count + 1];
            tc = b[count] + (hi << 8);
            if (tc != sum)
            {
                return;
            }

            // Weight of a new table in the running average, 0.2 new and 0.8 old: an old value of
            // 100 and a new value of 105 give 101.
            double ScopeTrackingSpeedSmoothingFactor = 0.2;

            double xx = 0.0;
            double[] TabSubf = new double[count];

            // Entries are clamped to a band around the nominal ratio whose half-width grows with
            // the motor ticks per revolution; the lower edge is never below 3.
            double RADecRatio, TabTermMin, TabTermMax;
            if (typeOfResponse)
            {
                RADecRatio = AzMotorTicksPerRev / AzScopeTicksPerRev;
                TabTermMin = RADecRatio - 2.3148148148144904e-06 * AzMotorTicksPerRev;
                TabTermMax = RADecRatio + 2.3148148148144904e-06 * AzMotorTicksPerRev;
            }
            else
            {
                RADecRatio = AlMotorTicksPerRev / AlScopeTicksPerRev;
                TabTermMin = RADecRatio - 2.3148148148144904e-06 * AlMotorTicksPerRev;
                TabTermMax = RADecRatio + 2.3148148148144904e-06 * AlMotorTicksPerRev;
            }

            if (TabTermMin < 3.0) TabTermMin = 3.0;
            for (int i = 0; i < count; ++i)
            {
                // A zero entry is treated as missing and replaced by the current average of the
                // same axis.
                if (b[i] == 0) TabSubf[i] = typeOfResponse ? GurleyIntErrorAvgBuffRA[i] : GurleyIntErrorAvgBuffDec[i];
                else
                {
                    double n = b[i];
                    if (n < TabTermMin) n = TabTermMin;
                    if (n > TabTermMax) n = TabTermMax;
                    TabSubf[i] = n;
                }
            }
            xx = 0.0;
            for (int i = 0; i < count; ++i)
            {
                xx = xx + TabSubf[i];
            }
            // Every entry shifts by the same amount so the table sums to ratio × count: with ratio
            // 100, 64 entries summing to 6336 each gain (6400 − 6336) / 64 = 1.
            double AreaSurplusPerPoint = ((RADecRatio * count) - xx) / count;
            for (int i = 0; i < count; ++i)
            {
                TabSubf[i] = TabSubf[i] + AreaSurplusPerPoint;
            }
            xx = 0.0;
            // Each entry is blended into its axis's average and then accumulated as radians, its
            // share avg / ratio times one scope tick's angle. With every average equal to the
            // ratio, slot i holds the angle of i + 1 scope ticks.
            for (int i = 0; i < count; ++i)
            {
                double TabTermBc = TabSubf[i];
                if (typeOfResponse)
                {
                    double o = GurleyIntErrorAvgBuffRA[i];
                    o = (TabTermBc * ScopeTrackingSpeedSmoothingFactor) + ((1.0 - ScopeTrackingSpeedSmoothingFactor) * o);
                    GurleyIntErrorAvgBuffRA[i] = o;
                }
                else
                {
                    double p = GurleyIntErrorAvgBuffDec[i];
                    p = (TabTermBc * ScopeTrackingSpeedSmoothingFactor) + ((1.0 - ScopeTrackingSpeedSmoothingFactor) * p);
                    GurleyIntErrorAvgBuffDec[i] = p;
                }
                if (typeOfResponse)
                {
                    xx = xx + (GurleyIntErrorAvgBuffRA[i] / RADecRatio) * RadsPerScopeTick;
                    GurleyIntErrorSumBuffRA[i] = xx;
                }
                else
                {
                    xx = xx + (GurleyIntErrorAvgBuffDec[i] / RADecRatio) * RadsPerScopeTick;
                    GurleyIntErrorSumBuffDec[i] = xx;
                }
            }

            // With option bit 0x4000, the raw bytes and the RA average and cumulative arrays are
            // appended to the arrays log; a write failure is ignored.
            if ((Option2Bits & 0x4000) != 0)
            {
                try
                {
                    System.IO.StreamWriter sw = System.IO.File.AppendText(GurleyInterpArraysLog);
                    sw.WriteLine(DateTime.Now.ToString());
                    sw.Write(b[0].ToString());
                    for (int i = 1; i < count; ++i)
                    {
                        sw.Write("," + b[i].ToString());
                    }
                    sw.WriteLine();
                    sw.Write(System.Math.Round(GurleyIntErrorAvgBuffRA[0], 2).ToString());
                    for (int i = 1; i < count; ++i)
                    {
                        sw.Write("," + System.Math.Round(GurleyIntErrorAvgBuffRA[i], 2).ToString());
                    }
                    sw.WriteLine();
                    sw.Write(System.Math.Round(GurleyIntErrorSumBuffRA[0], 5).ToString());
                    for (int i = 1; i < count; ++i)
                    {
                        sw.Write("," + System.Math.Round(GurleyIntErrorSumBuffRA[i], 5).ToString());
                    }
                    sw.WriteLine();
                    sw.WriteLine();
                    sw.Close();
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns the RA angle in radians with Offset included, inside [0, TwoPi). With correction
        /// on, the angle within the current group comes from the cumulative table and is
        /// interpolated by the motor ticks moved since the last scope tick. stat records the last
        /// step reached; after an exception it is shown in a message box and 0 is returned.
        /// </summary>
        internal double GetRAPosition(double MotEncLoc, double MotEncLocAtLastScpTick, double ScopeEncLoc, double Offset)
        {
            int stat = 0;
            try
            {
                int ScopeTickCount;
                double GurleyIntErrorSumOritinalSeg, GurleyIntErrorSumAfterSeg, Extra;
                int ScopeTickFraction;

                // This is the uncorrected position, which is returned with the offset, in range,
                // whenever correction is off or the table size is unknown.
                double AyGurleyAdj = ((double)ScopeEncLoc / AzScopeTicksPerRev) * TwoPi;
                AyGurleyAdj = AyGurleyAdj + (((MotEncLoc - MotEncLocAtLastScpTick) / AzMotorTicksPerRev) * TwoPi);
                stat = 1;
                if ((OptionBits & 0x400000) == 0)
                {
                    stat = 2;
                    // Adding TwoPi before the second modulo also wraps negative sums: −0.5 becomes
                    // about 5.78.
                    return ((AyGurleyAdj + Offset) % TwoPi + TwoPi) % TwoPi;
                }

                // Correction needs bit 0x400000 of OptionBits and a known group size: 100 entries
                // for bit 0x400, otherwise 64 for bit 0x200.
                if ((Option2Bits & 0x400) != 0) ScopeTickCount = 100;
                else if ((Option2Bits & 0x200) != 0) ScopeTickCount = 64;
                else
                {
                    return ((AyGurleyAdj + Offset) % TwoPi + TwoPi) % TwoPi;
                }

                stat = 3;
                // Index within the group: the integer cast drops any fraction, and a negative
                // remainder is moved up, so ScopeEncLoc −3 with 64 entries gives −3 and then 61.
                ScopeTickFraction = ((int)ScopeEncLoc % ScopeTickCount);
                stat = 23;
                if (ScopeTickFraction < 0) ScopeTickFraction = ScopeTickCount + ScopeTickFraction;
                // Angle at the start of the group; with index 61, ScopeEncLoc −3 becomes −64 scope
                // ticks.
                double ScopeTickCountRadians = ((ScopeEncLoc - ScopeTickFraction) / AzScopeTicksPerRev) * TwoPi;

                stat = 33;
                // Angle already covered in the group up to the start of this entry, 0 for the
                // first entry.
                if (ScopeTickFraction == 0) GurleyIntErrorSumOritinalSeg = (double)0.0;
                else GurleyIntErrorSumOritinalSeg = (double)GurleyIntErrorSumBuffRA[ScopeTickFraction - 1];
                stat = 43;

                GurleyIntErrorSumAfterSeg = GurleyIntErrorSumBuffRA[ScopeTickFraction];
                stat = 53;
                ScopeTickCountRadians = ScopeTickCountRadians + GurleyIntErrorSumOritinalSeg;
                stat = 63;

                // Moving forward, the share of the entry crossed is motor ticks since the last
                // scope tick over the entry's average: 25 ticks over an average of 100 gives 0.25
                // of the entry's width.
                if (MotEncLoc >= MotEncLocAtLastScpTick)
                {
                    stat = 4;
                    // this is kind of a kludge for case of avgbuff = 0 which probably won't happen 
                    if (GurleyIntErrorAvgBuffRA[ScopeTickFraction] <= 0.0)
                    {
                        stat = 5;
                        double c = AzMotorTicksPerRev / AzScopeTicksPerRev;
                        Extra = ((MotEncLoc - MotEncLocAtLastScpTick) / c);
                    }
                    else
                    {
                        stat = 6;
                        Extra = ((MotEncLoc - MotEncLocAtLastScpTick) / ((double)GurleyIntErrorAvgBuffRA[ScopeTickFraction]));
                    }

                    stat = 7;
                    Extra = ((GurleyIntErrorSumAfterSeg - (double)GurleyIntErrorSumOritinalSeg) * Extra);
                }
                else
                {
                    // Moving backward, the share is measured from the entry's far end: 25 ticks
                    // back with an average of 100 gives (100 − 25) / 100 = 0.75.
                    stat = 8;
                    if (GurleyIntErrorAvgBuffRA[ScopeTickFraction] <= 0.0)
                    {
                        stat = 9;
                        double c = (double)AzMotorTicksPerRev / (double)AzScopeTicksPerRev;
                        Extra = (c - (MotEncLocAtLastScpTick - MotEncLoc)) / c;
                        stat = 10;
                    }
                    else
                    {
                        stat = 11;
                        double c = (double)GurleyIntErrorAvgBuffRA[ScopeTickFraction];
                        Extra = (c - (MotEncLocAtLastScpTick - MotEncLoc)) / c;
                        stat = 12;
                    }
                    Extra = ((double)(GurleyIntErrorSumAfterSeg - GurleyIntErrorSumOritinalSeg) * Extra);
                    stat = 13;
                }
                ScopeTickCountRadians = ScopeTickCountRadians + Extra;

                // With option bit 0x4000, each call appends its inputs, the index and the scaled
                // angles to the position log; a write failure is ignored.
                if ((Option2Bits & 0x4000) != 0)
                {
                    try
                    {
                        System.IO.StreamWriter sw = System.IO.File.AppendText(GurleyInterpPositionLogFile);
                        if (LastMod != ScopeTickFraction && ScopeTickFraction == 0) sw.WriteLine("");
                        sw.WriteLine(DateTime.Now.ToString() + ", " + MotEncLoc.ToString() + ", " + MotEncLocAtLastScpTick.ToString() +
                            ", " + ScopeEncLoc.ToString() + ", " + ScopeTickFraction.ToString() + ", " +
                        (ScopeTickCountRadians * 206264.80624711167).ToString() + ", " + (AyGurleyAdj * 206264.80624711167).ToString() +
                        ", " + ((ScopeTickCountRadians - AyGurleyAdj) * 206264.80624711167).ToString());
                        sw.Close();
                    }
                    catch { }
                }

                LastMod = ScopeTickFraction;
                stat = 14;

                double retval = AyGurleyAdj - ScopeTickCountRadians;

                if ((Option2Bits & 0x8000) != 0)
                {
                    retval = AyGurleyAdj - retval;
                }
                else
                {
                    retval = AyGurleyAdj - retval;
                }
                // retval equals ScopeTickCountRadians here; Offset is added and the sum is wrapped
                // by a single TwoPi step, not by the modulo used on the uncorrected paths.
                retval += Offset;
                if (retval >= TwoPi) retval -= TwoPi;
                if (retval < 0.0) retval += TwoPi;
                stat = 15;
                return retval;
            }
            catch
            {
                // The message names the last step reached, and the caller receives 0 as the angle.
                MyUtils.MyUtil.MessageBoxShow("bad GetRA Position.  Error=" + stat.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Same computation as GetRAPosition, applied to Dec. It uses the Al tick counts,
        /// OptionBits 0x800000 to enable correction, Option2Bits 0x1000 or 0x800 for 100 or 64
        /// entries, and the Dec tables.
        /// </summary>
        internal double GetDecPosition(double MotEncLoc, double MotEncLocAtLastScpTick, double ScopeEncLoc, double Offset)
        {
            int stat = 0;
            try
            {
                int ScopeTickCount;
                double GurleyIntErrorSumOritinalSeg, GurleyIntErrorSumAfterSeg, Extra;
                int ScopeTickFraction;

                double AyGurleyAdj = ((double)ScopeEncLoc / AlScopeTicksPerRev) * TwoPi;
                AyGurleyAdj = AyGurleyAdj + (((MotEncLoc - MotEncLocAtLastScpTick) / AlMotorTicksPerRev) * TwoPi);
                stat = 1;
                if ((OptionBits & 0x800000) == 0)
                {
                    stat = 2;
                    return ((AyGurleyAdj + Offset) % TwoPi + TwoPi) % TwoPi;
                }

                if ((Option2Bits & 0x1000) != 0) ScopeTickCount = 100;
                else if ((Option2Bits & 0x800) != 0) ScopeTickCount = 64;
                else
                {
                    return ((AyGurleyAdj + Offset) % TwoPi + TwoPi) % TwoPi;
                }

                stat = 3;
                // Same index rule as RA: a negative remainder is moved up into the range 0 to
                // count − 1.
                ScopeTickFraction = ((int)ScopeEncLoc % ScopeTickCount);
                stat = 23;
                if (ScopeTickFraction < 0) ScopeTickFraction = ScopeTickCount + ScopeTickFraction;
                double ScopeTickCountRadians = ((ScopeEncLoc - ScopeTickFraction) / AlScopeTicksPerRev) * TwoPi;

                stat = 33;
                if (ScopeTickFraction == 0) GurleyIntErrorSumOritinalSeg = (double)0.0;
                else GurleyIntErrorSumOritinalSeg = (double)GurleyIntErrorSumBuffDec[ScopeTickFraction - 1];

                stat = 43;
                GurleyIntErrorSumAfterSeg = GurleyIntErrorSumBuffDec[ScopeTickFraction];
                stat = 53;
                ScopeTickCountRadians = ScopeTickCountRadians + GurleyIntErrorSumOritinalSeg;
                stat = 63;

                // Forward and backward interpolation match GetRAPosition but read
                // GurleyIntErrorAvgBuffDec.
                if (MotEncLoc >= MotEncLocAtLastScpTick)
                {
                    stat = 4;
                    // this is kind of a kludge for case of avgbuff = 0 which probably won't happen 
                    if (GurleyIntErrorAvgBuffDec[ScopeTickFraction] <= 0.0)
                    {
                        stat = 5;
                        double c = AlMotorTicksPerRev / AlScopeTicksPerRev;
                        Extra = ((MotEncLoc - MotEncLocAtLastScpTick) / c);
                    }
                    else
                    {
                        stat = 6;
                        Extra = ((MotEncLoc - MotEncLocAtLastScpTick) / ((double)GurleyIntErrorAvgBuffDec[ScopeTickFraction]));
                    }

                    stat = 7;
                    Extra = ((GurleyIntErrorSumAfterSeg - (double)GurleyIntErrorSumOritinalSeg) * Extra);
                }
                else
                {
                    stat = 8;
                    if (GurleyIntErrorAvgBuffDec[ScopeTickFraction] <= 0.0)
                    {
                        stat = 9;
                        double c = (double)AlMotorTicksPerRev / (double)AlScopeTicksPerRev;
                        Extra = (c - (MotEncLocAtLastScpTick - MotEncLoc)) / c;
                        stat = 10;
                    }
                    else
                    {
                        stat = 11;
                        double c = (double)GurleyIntErrorAvgBuffDec[ScopeTickFraction];
                        Extra = (c - (MotEncLocAtLastScpTick - MotEncLoc)) / c;
                        stat = 12;
                    }
                    Extra = ((double)(GurleyIntErrorSumAfterSeg - GurleyIntErrorSumOritinalSeg) * Extra);
                    stat = 13;
                }
                ScopeTickCountRadians = ScopeTickCountRadians + Extra;

                if ((Option2Bits & 0x4000) != 0)
                {
                    try
                    {
                        System.IO.StreamWriter sw = System.IO.File.AppendText(GurleyInterpPositionLogFile);
                        if (LastMod != ScopeTickFraction && ScopeTickFraction == 0) sw.WriteLine("");
                        // Dec lines carry a Dec= prefix so they can be told apart from RA lines in
                        // the shared position log.
                        sw.WriteLine("Dec=," + DateTime.Now.ToString() + ", " + MotEncLoc.ToString() + ", " + MotEncLocAtLastScpTick.ToString() +
                            ", " + ScopeEncLoc.ToString() + ", " + ScopeTickFraction.ToString() + ", " +
                        (ScopeTickCountRadians * 206264.80624711167).ToString() + ", " + (AyGurleyAdj * 206264.80624711167).ToString() +
                        ", " + ((ScopeTickCountRadians - AyGurleyAdj) * 206264.80624711167).ToString());
                        sw.Close();
                    }
                    catch { }
                }

                // LastMod is shared with GetRAPosition, so a blank log line marks a return to
                // index 0 on either axis.
                LastMod = ScopeTickFraction;
                stat = 14;

                double retval = AyGurleyAdj - ScopeTickCountRadians;

                if ((Option2Bits & 0x8000) != 0)
                {
                    retval = AyGurleyAdj - retval;
                }
                else
                {
                    retval = AyGurleyAdj - retval;
                }
                // Offset is added and the result wrapped once into [0, TwoPi), as for RA.
                retval += Offset;
                if (retval >= TwoPi) retval -= TwoPi;
                if (retval < 0.0) retval += TwoPi;
                stat = 15;
                return retval;
            }
            catch
            {
                // The message names the last step reached, and 0 is returned as the Dec angle.
                MyUtils.MyUtil.MessageBoxShow("bad GetDec Position.  Error=" + stat.ToString());
                return 0;
            }
        }
    }
}
