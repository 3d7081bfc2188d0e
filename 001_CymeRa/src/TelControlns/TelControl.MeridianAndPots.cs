/*
 * Part of TelControl. It decides whether an hour angle falls inside configured zones around the
 * meridian and which side of the pier a German polar mount will use. It turns averaged pot A/D
 * counts into axis angles through the voltage divider formed by the pot and its input resistors.
 * It also sets process priority, sorts files newest first, and turns a motor rate into the encoder
 * ticks covered during one communication period. Zone edges come from cfg in degrees and are
 * converted to radians, then mapped through FixHrAngle before IsBetween compares them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using PlanetsNS;
using ConfigCntrl;
using ServoCommNS;

namespace TelControlns
    {
    partial class TelControl : ServoComm
        {
        internal static bool ASCOMNotInstalled = true;
        internal static string DefaultPXPFileName = "";
        internal static string PS3Info = "";
        /// <summary>
        /// Log file path built from the actions log folder plus a fixed file name.
        /// </summary>
        private static string EncoderCompareLogFileName = MyUtils.CNST.DataPathLogActions + @"EncoderCompare.txt";
        internal static double AxisAngleDegsPri = 0.0;
        internal static double AxisAngleDegsSec = 0.0;
        internal static bool SlewingSec = false;

        /// <summary>
        /// Checks two bands: the upper one from FuzzyMeridianEast/West and the under one from the
        /// Under settings. When UseTrackPast is set, each west edge is widened by
        /// TrackPastMeridianOverlap. The result is true if ha is inside either band.
        /// </summary>
        internal bool InFuzzy(double ha, bool UseTrackPast)
            {
            double a, b;
            double g, h;
            bool ret;

            a = cfg.FuzzyMeridianEast * MyUtils.CNST.DEG_to_RAD;
            if(UseTrackPast)
                b = (cfg.FuzzyMeridianWest + cfg.TrackPastMeridianOverlap) * MyUtils.CNST.DEG_to_RAD;
            else
                b = cfg.FuzzyMeridianWest * MyUtils.CNST.DEG_to_RAD;
            // The west edge goes to IsBetween first and the east edge second, after both pass
            // through FixHrAngle.
            g = FixHrAngle(b);
            h = FixHrAngle(a);
            ret = IsBetween(ha, g, h);
            //
            a = cfg.FuzzyMeridianEastUnder * MyUtils.CNST.DEG_to_RAD;
            if (UseTrackPast)
                b = (cfg.FuzzyMeridianWestUnder + cfg.TrackPastMeridianOverlap) * MyUtils.CNST.DEG_to_RAD;
            else
                b = cfg.FuzzyMeridianWestUnder * MyUtils.CNST.DEG_to_RAD;
            g = FixHrAngle(b);
            h = FixHrAngle(a);
            ret |= IsBetween(ha, g, h);
            //
            return ret;
            }   //End of bool InFuzzy(double ha)  ///////////

        /// <summary>
        /// Same bands as InFuzzy, but it reports which one matched: 1 for the upper band, 2 for the
        /// under band, 0 for neither. The upper band is tested first, so it wins if both match.
        /// </summary>
        internal int InFuzzyUpDown(double ha, bool UseTrackPast)
            {
            double a, b;
            double g, h;

            a = cfg.FuzzyMeridianEast * MyUtils.CNST.DEG_to_RAD;
            if (UseTrackPast)
                {
                b = (cfg.FuzzyMeridianWest + cfg.TrackPastMeridianOverlap) * MyUtils.CNST.DEG_to_RAD;
                }
            else
                {
                b = cfg.FuzzyMeridianWest * MyUtils.CNST.DEG_to_RAD;
                }
            g = FixHrAngle(b);
            h = FixHrAngle(a);
            if (IsBetween(ha, g, h))
                {
                return 1;
                }
            //
            a = cfg.FuzzyMeridianEastUnder * MyUtils.CNST.DEG_to_RAD;
            if (UseTrackPast)
                {
                b = (cfg.FuzzyMeridianWestUnder + cfg.TrackPastMeridianOverlap) * MyUtils.CNST.DEG_to_RAD;
                }
            else
                {
                b = cfg.FuzzyMeridianWestUnder * MyUtils.CNST.DEG_to_RAD;
                }
            g = FixHrAngle(b);
            h = FixHrAngle(a);
            if (IsBetween(ha, g, h))
                {
                return 2;
                }

            return 0;
            }   //End of bool InFuzzyUpDown(double ha) 

        /// <summary>
        /// Negative angles come back as their magnitude, and non-negative ones as 2π minus the
        /// angle. Example: -0.1 gives 0.1, 0.1 gives about 6.183, and 0 gives 2π.
        /// </summary>
        internal double FixHrAngle(double has)
            {
            if (has < 0)
                {
                return(-has);
                }
            //
            double pie2 = 6.28318530718;
            return pie2 - (has);
            }

        /// <summary>
        /// Always false unless the alignment mode is German polar. Inside either fuzzy band the
        /// result is AltOpposite. Otherwise the answer is whether the hour angle lies between the
        /// mapped FuzzyMeridianEast edge and the mapped west-under edge.
        /// </summary>
        internal bool WillPierBeWestLookingEast(double Ra, bool IncludeTrackPast)
            {
            double g, h;
            bool ret = false;

            if (cfg.AlignmentMode != (int)MyUtils.CNST.AlignmentMode.GermanPolar) return false;
            // Ra is overwritten as well. shRa is the offset from ScopeSiderealTime, raised into
            // non-negative range by adding 2π. Example: Ra 1.0 with sidereal time 2.0 gives about
            // 5.283.
            double shRa = Ra = Ra - ScopeSiderealTime;
            while (shRa < 0) shRa += 6.28318530718;
            if (InFuzzy(shRa, IncludeTrackPast))
                {
                ret = AltOpposite;
                return ret;
                }

            g = cfg.FuzzyMeridianEast * MyUtils.CNST.DEG_to_RAD;
            if (IncludeTrackPast)
                h = (cfg.FuzzyMeridianWestUnder + cfg.TrackPastMeridianOverlap) * MyUtils.CNST.DEG_to_RAD;
            else
                h = h = cfg.FuzzyMeridianWestUnder * MyUtils.CNST.DEG_to_RAD;

            ret = IsBetween(shRa, FixHrAngle(g), FixHrAngle(h));
            return ret;
            }   //End of bool WillPierBeWestLookingEast()  ///////////

        /// <summary>
        /// Turns averaged channel 0 counts into volts, then solves a quadratic for the pot
        /// resistance below the wiper (BottomOfPot). That resistance becomes a share of 360
        /// degrees, scaled to PotMotionAz and centred, then offset, given gain around 180 degrees,
        /// optionally mirrored and converted to radians. AzPotAngle keeps the result.
        /// </summary>
        internal double GetAzPotAngle()
            {
            AzADVolts = (scAvgAIn0 / cfg.PotAtoDCounts) * cfg.PotAtoDVoltRef;
            double denom = cfg.PotPullDownOhmsAz + cfg.PotInputOhmsAz;
            double num = AzADVolts / cfg.PotPullDownOhmsAz;
            double x2Fac = denom * num;
            // Clamping x2Fac to a tiny positive value keeps the division in the root formula
            // finite when the reading is zero or negative.
            if (x2Fac <= 0.0) x2Fac = 1.0E-9;
            double alpha = cfg.PotVoltsAz;
            double r1 = cfg.PotResAz;
            double xFac = (denom * alpha - x2Fac * r1);
            double cFac = -1.0 * x2Fac * r1 * denom;
            if (x2Fac <= 0.0) x2Fac = 1.0E-9;
            // Takes the plus-square-root root of x2Fac·R² + xFac·R + cFac = 0. With positive
            // resistances, cFac is negative, so the square root is real and this root is positive.
            double botOfPot = (-1.0 * xFac + Math.Sqrt(xFac * xFac - 4.0 * x2Fac * cFac)) / (2.0 * x2Fac);
            BottomOfPot = botOfPot;
            double pa = botOfPot / cfg.PotResAz * 360.0;
            PotAngleAfterMathAz = pa;
            // Example: with PotMotionAz 300 and the wiper at half of PotResAz, 180 degrees scales
            // to 150, and centring adds 30 to give 180. Gain then leaves 180 unchanged.
            pa = pa * cfg.PotMotionAz / 360.0;
            pa = pa + (360.0 - cfg.PotMotionAz) / 2.0;
            pa = pa + cfg.PotOffsetAz;
            // PotAngleAfterMathAz ends up holding the angle after the offset but before gain and
            // mirroring.
            PotAngleAfterMathAz = pa;
            pa = pa - 180.0;
            pa = pa * cfg.PotGainAz;
            pa = pa + 180.0;
            //
            if ((cfg.OptionBits & 0x08000000) != 0)
                {
                // When this option bit is set, the angle is mirrored, after gain has been applied.
                pa = 360.0 - pa;
                }
            //
            pa = pa * MyUtils.CNST.DEG_to_RAD;
            AzPotAngle = pa;
            return (pa);
            }   //End of double GetAzPotAngle()  //////

        /// <summary>
        /// Same divider solution as GetAzPotAngle, using channel 1 and the Al settings. Here
        /// mirroring comes before the offset rather than after the gain. The result is also shifted
        /// down by HA_90_DEGREES.
        /// </summary>
        internal double GetAlPotAngle()
            {
            AlADVolts = (scAvgAIn1 / cfg.PotAtoDCounts) * cfg.PotAtoDVoltRef;
            double denom = cfg.PotPullDownOhmsAl + cfg.PotInputOhmsAl;
            double num = AlADVolts / cfg.PotPullDownOhmsAl;
            double x2Fac = denom * num;
            if (x2Fac <= 0.0) x2Fac = 1.0E-9;
            double alpha = cfg.PotVoltsAl;//The voltage across the entire mechanical travel of the pot
            double r1 = cfg.PotResAl;
            double xFac = (denom * alpha - x2Fac * r1);
            double cFac = -1.0 * x2Fac * r1 * denom;
            if (x2Fac <= 0.0) x2Fac = 1.0E-9;
            double botOfPot = (-1.0 * xFac + Math.Sqrt(xFac * xFac - 4.0 * x2Fac * cFac)) / (2.0 * x2Fac);
            double pa = botOfPot / cfg.PotResAl * 360.0;
            pa = pa * cfg.PotMotionAl / 360.0;
            pa = pa + (360.0 - cfg.PotMotionAl) / 2.0;
            //
            if ((cfg.OptionBits & 0x10000000) != 0)
                {
                pa = 360.0 - pa;
                }
            //
            pa = pa + cfg.PotOffsetAl;
            PotAngleAfterMathAl = pa;
            pa = pa - 180.0;
            pa = pa * cfg.PotGainAl;
            pa = pa + 180.0;
            pa = pa * MyUtils.CNST.DEG_to_RAD;
            // After the shift, results below -HA_90_DEGREES wrap up by a full turn. Example: an
            // angle of -10 degrees becomes -100, then 260.
            pa = pa - MyUtils.CNST.HA_90_DEGREES;
            if (pa < -MyUtils.CNST.HA_90_DEGREES) pa += (MyUtils.CNST.HA_360_DEGREES);
            AlPotAngle = pa;
            return (AlPotAngle);
            }   //End of double GetAlPotAngle()  //////

        /// <summary>
        /// Leaves priority unchanged on Linux. Otherwise the real-time option maps to High, the
        /// normal option to AboveNormal, and anything else to Normal. Failures to read or set
        /// priority are ignored.
        /// </summary>
        internal void SetProcessPriority()
            {
            Process pro = null;
            try
                {
                pro = System.Diagnostics.Process.GetCurrentProcess();
                }
            catch
                {
                return;
                }
            if (null != pro)
                {
                try
                    {
                    if (MyUtils.MyUtil.IsLinux)
                        {
                        }
                    else
                        {
                        if ((cfg.Option2Bits & (UInt32)Config.Opt2Bits.TPK_PROCESS_REAL_TIME) != 0)
                            pro.PriorityClass = System.Diagnostics.ProcessPriorityClass.High;
                        else if ((cfg.Option2Bits & (UInt32)Config.Opt2Bits.TPK_PROCESS_NORMAL) != 0)
                            pro.PriorityClass = System.Diagnostics.ProcessPriorityClass.AboveNormal;
                        else
                            pro.PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;
                        }
                    }
                catch
                    {

                    }
                }
            }   // End of void SetProcessPriority()

        /// <summary>
        /// Orders files by LastWriteTime, newest first: a later time compares as smaller.
        /// </summary>
        private class DateCompareFileInfo : IComparer<FileInfo>
            {
            public int Compare(FileInfo fi1, FileInfo fi2)
                {
                int ret;
                if (fi1.LastWriteTime == fi2.LastWriteTime)
                    ret = 0;
                else if (fi1.LastWriteTime < fi2.LastWriteTime)
                    ret = 1;
                else
                    ret = -1;
                return ret;
                }
            }   //End of class DateCompare //////////


        /// <summary>
        /// Axis true uses the Al motor values and ServoLoopFreqSec, false the Az values and
        /// ServoLoopFreqPri. The rate is pan or guide according to CntrlrMode, and slew otherwise.
        /// The result is how many of TicksPerRev that rate covers in one scCommTime.
        /// </summary>
        private double CalTempOffset(double TicksPerRev, bool Axis)
            {
            double TickOfset, isps, ispd;
            double secsToCalOffs;
            if (Axis)
                {
                secsToCalOffs = MyUtils.MyUtil.ServoLoopFreqSec;
                ispd = AlMotorTicksPerRev;
                isps = AlSlewRate;
                if (CntrlrMode == (int)MyUtils.CNST.CntrlrModes.DEC_AXIS_PAN)
                    isps = AlPanRate;
                else if (CntrlrMode == (int)MyUtils.CNST.CntrlrModes.DEC_AXIS_GUIDE)
                    isps = AlGuideRate;
                }
            else
                {
                secsToCalOffs = MyUtils.MyUtil.ServoLoopFreqPri;
                ispd = AzMotorTicksPerRev;
                isps = AzSlewRate;
                if (CntrlrMode == (int)MyUtils.CNST.CntrlrModes.DEC_AXIS_PAN)
                    isps = AzPanRate;
                else if (CntrlrMode == (int)MyUtils.CNST.CntrlrModes.DEC_AXIS_GUIDE)
                    isps = AzGuideRate;
                }
            double radsps = MyUtils.MyUtil.MotorSpeed2DegsPerSec(isps, ispd, secsToCalOffs) * MyUtils.CNST.DEG_to_RAD;
            // Radians per second times scCommTime divided by 1000 gives the radians moved in one
            // period; dividing by RAD_360 then makes it a share of a turn. Example: 0.001 of a
            // turn with TicksPerRev 1,000,000 gives 1000 ticks.
            radsps *= (scCommTime / 1000.0);
            TickOfset = (radsps / MyUtils.CNST.RAD_360) * TicksPerRev;
            return TickOfset;
            }   //End of double CalTempOffset()  ///////////

        /// <summary>
        /// Values count up from 0 in declared order, so inserting or reordering a member renumbers
        /// every member after it.
        /// </summary>
        private enum PXP_Terms : int
            {
            Cone = 0,
            Hub,
            ThetaCorrN1,
            ThetaCorrAltAzN1,
            PhiCorrN1,
            ThetaCorrCosPhi,
            PhiCorrCosPhi,
            ThetaCorrSinPhi,
            ThetaCorrN2,
            PhiCorrN2,
            ThetaCorrAltAzN2,
            PhiCorrSinPhi,
            ThetaCorrN3,
            PhiCorrN3,
            ThetaCorrAltAzN3,
            ThetaCorrAltAzN4,
            ThetaCorrAltAzN5,
            ThetaCorrAltAzN6,
            PhiCoorN4,
            PhiCoorN5,
            ThetaCorrN4,
            ThetaCorrN5
            }   //End of class PXP_Terms ///////////
        //
        internal enum MotionDirection : int
            {
            /// <summary>
            /// The explicit numbers keep ILLEGAL negative and NONE at zero, apart from the two
            /// motion directions.
            /// </summary>
            ILLEGAL = -1,
            NONE = 0,
            MOTION_CW = 1,
            MOTION_CCW = 2,
            }
        }   //End of class TelControl  ///////////
    }
