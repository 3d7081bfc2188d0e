/*
 * Parks and unparks a two-axis mount. SetPark saves the current raw motor and scope encoder counts
 * into one of three park slots, along with the pointing-model files. GoToPark picks a slot and
 * Move2Park drives both motors toward it. TUnPark restores the encoder positions from the default
 * slot, reloads the saved model and restarts tracking. It ends by calling RADecSetpoint2Here,
 * which stops any slew and turns the current axis position into the sky goal. AutoLoadPXP loads a
 * start-up model, and Distance, Distance2 and AtPark measure angular separations.
 */
using System;

namespace TelControlns
{
    internal partial class TelControl : ServoCommNS.ServoComm // TelControl
    {
        internal void RADecSetpoint2Here(int FromHence)
        {
            // The slew state is saved before the flags below clear it, because it decides at the
            // end whether a new slew is issued.
            bool WasAlSlewing = SlewingAl;
            bool WasAzSlewing = SlewingAz;
            DoingManualFlip = DoManualFlip = false;
            var Temp = new Coordinates();
            scTrackFromHere = 0;
            var Temp2 = new Coordinates();

            ForceSlew = false;
            SlewingAz = false;
            SlewingAl = false;
            SlewingSeg1Al = false;
            SlewingSeg2Al = false;
            SlewingSeg1Az = false;
            SlewingSeg2Az = false;
            MovingAxisPrimary = false;
            MovingAxisSecondary = false;

            // Without initialization, tracking is switched off and RealRADecGoal keeps its
            // previous value.
            if (ScopeInitialized == false)
            {
                if (Logging && Tracking) MyUtils.MyUtil.AddDebugLine("Tracking Off 'cuz ScopeNotInitialized");
                Tracking = false;
                LTracking = false;
                return;
            }

            AzSlewGoal = GetPrimaryRads();
            AlSlewGoal = GetSecondaryRads();

            // The axis angles are converted to hour/declination form in Temp. HrAz is then wrapped
            // into 0..2π, so -0.5 becomes about 5.783.
            AltAz2HrDec(AzSlewGoal, AlSlewGoal, AltOpposite, Temp);
            while ((double)Temp.HrAz > (double)2.0f * MyUtils.CNST.PI) Temp.HrAz -= ((double)2.0f * MyUtils.CNST.PI);
            while ((double)Temp.HrAz < 0) Temp.HrAz += ((double)2.0f * MyUtils.CNST.PI);

            if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("RADecSet2Here.  FromHence=" + FromHence.ToString() + " stt=" + SlowThenTrack.ToString());


            // Converting back to alt-az at ScopeTime and the site latitude gives the position that
            // the horizon limit is checked against.
            RaDec2AltAz(GetHourAngleScpTm((double)Temp.HrAz, ScopeTime), Temp.DecAlt, (double)(cfg.SiteLatitude * MyUtils.CNST.DEG_RAD), Temp2);

            // A position below the configured limit turns tracking off and leaves RealRADecGoal
            // unchanged.
            if (cfg.IsBelow(Temp2.DecAlt, Temp2.HrAz))
            {
                if (Logging && Tracking) MyUtils.MyUtil.AddDebugLine("Tracking Off 'cuz Moved Below Horizon Limit!");
                Tracking = false;
                LTracking = false;
                return;
            }

            RealRADecGoal.HrAz = Temp.HrAz;
            RealRADecGoal.DecAlt = Temp.DecAlt;


            // If either axis was slewing, the slew is re-targeted to the position just read.
            // FromHence is only used in the log line.
            if (WasAlSlewing || WasAzSlewing)
            {
                Slew(RealRADecGoal.HrAz, RealRADecGoal.DecAlt);
            }
        }

        /// <summary>
        /// Uses the haversine form: h = sin²(Δdec/2) + cos dec1·cos dec2·sin²(Δra/2), and the
        /// distance is 2·atan(√h/√(1−h)). For two equator points 90° apart, h = 0.5, both roots are
        /// 0.7071, atan(1) = π/4, and the result is π/2. For antipodal points the divisor is 0,
        /// atan(∞) gives π/2, and the result is π.
        /// </summary>
        internal double Distance2(Coordinates c1, Coordinates c2)
        {
            double sinSq = Math.Sin(((double)c1.DecAlt - (double)c2.DecAlt) / 2f); // Using theta/2 instead of theta
            sinSq = sinSq * sinSq;

            double cosSq = Math.Sin((double)(c1.HrAz - c2.HrAz) / 2f); // Using theta/2 instead of theta
            cosSq = cosSq * cosSq;

            double tmp = sinSq + Math.Cos(c1.DecAlt) * Math.Cos(c2.DecAlt) * cosSq;
            double Tmp2 = Math.Sqrt(tmp);
            double Tmp3 = Math.Sqrt(1.0d - (Tmp2 * Tmp2));
            return 2.0d * Math.Atan(Tmp2 / Tmp3);
        }


        /// <summary>
        /// Uses the spherical law of cosines on (HrAz, DecAlt) pairs in radians.
        /// </summary>
        internal double Distance(Coordinates c1, Coordinates c2)
        {
            double a = Math.Sin(c1.DecAlt) * Math.Sin(c2.DecAlt) +
                Math.Cos(c1.DecAlt) * Math.Cos(c2.DecAlt) * Math.Cos(c1.HrAz - c2.HrAz);

            // Clamping keeps rounding from pushing the value past ±1, where Acos would return NaN.
            // As a side effect, identical points give about 1.4e-6 rad instead of 0.
            if (a > 0.999999999999) a = 0.999999999999;
            if (a < -0.999999999999) a = -0.999999999999;
            return Math.Acos(a);
        }

        /// <summary>
        /// Same formula as above, with X as the hour/azimuth angle and Y as the
        /// declination/altitude angle.
        /// </summary>
        internal double Distance(double X1, double Y1, double X2, double Y2)
        {
            double a = Math.Sin(Y1) * Math.Sin(Y2) +
                Math.Cos(Y1) * Math.Cos(Y2) * Math.Cos(X1 - X2);

            if (a > 0.999999999999) a = 0.999999999999;
            if (a < -0.999999999999) a = -0.999999999999;

            return Math.Acos(a);
        }

        /// <summary>
        /// Looks for AutoLoad.PXP, then AutoLoad.pxp, in the data folder. It reads the mount-type
        /// flags, rejects a file whose type differs from cfg.AlignmentMode, and loads the model
        /// into pxpW and PointXP.
        /// </summary>
        internal void AutoLoadPXP()
        {
            try
            {
                // Points are cleared first, so if no file is found the model is left empty.
                ClearAllPXPPoints();
                string tpath = MyUtils.CNST.DataPath + @"AutoLoad.PXP";
                if (System.IO.File.Exists(tpath))
                {
                }
                else if (System.IO.File.Exists(MyUtils.CNST.DataPath + @"AutoLoad.pxp"))
                {
                    tpath = MyUtils.CNST.DataPath + @"AutoLoad.pxp";
                }
                else
                {
                    return;
                }

                // Type 1 is kept when none of the flag values below contains "rue".
                int loadtype = 1;

                string sLine;
                System.IO.StreamReader tfile = new System.IO.StreamReader(tpath);
                string xRaDec = "";
                string xAltAz2 = "";
                string xAltAlt = "";

                // A line containing IsAltAz is followed by two value lines, the first stored in
                // xRaDec and the second in xAltAz2. A line containing IsAltAlt is followed by one
                // value line.
                while ((sLine = tfile.ReadLine()) != null)
                {
                    if (sLine.IndexOf("IsAltAz") >= 0)
                    {
                        xRaDec = tfile.ReadLine();
                        xAltAz2 = tfile.ReadLine();
                    }
                    if (sLine.IndexOf("IsAltAlt") >= 0)
                    {
                        xAltAlt = tfile.ReadLine();
                    }
                }
                tfile.Close();

                // The test `IndexOf("rue") > 0` matches text such as "True", where "rue" sits at
                // index 1, but not a value that starts with "rue". The checks run in order AltAz2,
                // then RaDec, then AltAlt. If a marker line is the last line, ReadLine returns
                // null and this line throws into the catch.
                if ((xAltAz2.IndexOf("rue") > 0))
                    loadtype = 2;
                else if (xRaDec.IndexOf("rue") > 0)
                    loadtype = 0;
                else if (xAltAlt.IndexOf("rue") > 0)
                    loadtype = 3;

                // Each load type must equal cfg.AlignmentMode exactly, so any mismatch discards
                // the loaded points.
                bool WrongType = false;
                if (loadtype == 2 && cfg.AlignmentMode != 2)
                    WrongType = true;

                if (loadtype == 3 && cfg.AlignmentMode != 3)
                    WrongType = true;

                if (loadtype == 0 && cfg.AlignmentMode != 0)
                    WrongType = true;

                if (loadtype == 1 && cfg.AlignmentMode != 1)
                    WrongType = true;

                if (WrongType)
                {
                    ClearAllPXPPoints();
                    pxpW.PXPErrorsFromConfig();
                    System.Console.WriteLine("Wrong type of scope configured for AutoLoad.pxp");
                    return;
                }

                System.Console.WriteLine("Reading AutoLoad.pxp");
                pxpW.ReadPXP(MyUtils.CNST.DataPath + @"AutoLoad.pxp", true);

                PointXP.LoadFile(tpath);
                PointXP.Pressure = cfg.SitePressure;
                PointXP.Latitude = cfg.SiteLatitude;
                PointXP.Temperature = cfg.SiteTemperature;

                MakeErrFile(true);
            }
            catch
            {
                // Any exception, including I/O errors or null value lines, ends here: DoUnPark is
                // reset and the model falls back to the configured errors.
                DoUnPark = 0;
                ClearAllPXPPoints();
                pxpW.PXPErrorsFromConfig();
                MakeErrFile(true);
            }
        }

        /// <summary>
        /// Returns 1 without doing anything while an unpark is already running, and 0 after it
        /// completes. UnParking guards against re-entry.
        /// </summary>
        internal int TUnPark()
        {
            if (UnParking)
                return (1);
            UnParking = true;
            Parking = 0;
            // With this option bit set, the encoder restore and model reload below are skipped,
            // and only the tracking restart further down runs.
            bool mbool = ((cfg.Option3Bits & KeepAboveArrayMaxLen) != 0);
            if ((ScopeInitialized == false || Parked || DoUnPark == 2) && !mbool)
            {
                Parked = false;

                // The stored altitude motor count is turned into degrees. For example, 300,000
                // ticks with 1,000,000 ticks per revolution gives 108°, which is over 90, so the
                // looking-east and AltOpposite flags are set.
                if (cfg.ParkRawDecAl / cfg.AlMotTicksPerRev * 360.0d > 90)
                {
                    InitLookingEast = scLookingEast = AltOpposite = true;
                }
                else
                {
                    InitLookingEast = scLookingEast = AltOpposite = false;
                }
                UpdatedAlScpOff = UpdatedAzScpOff = false;
                UpdatedAlMotOff = UpdatedAzMotOff = false;

                // The motor and scope encoder positions for both axes are restored from park slot
                // 1. UpdateAlAzEncDiff then runs on the new values.
                scSetNewAlMotLoc(cfg.ParkRawDecAl, false, TicksAvgBufLen);
                scSetNewAzMotLoc(cfg.ParkRawRaAz, false, TicksAvgBufLen);
                scSetNewAlScpLoc(cfg.ParkRawScpDecAl, false);
                scSetNewAzScpLoc(cfg.ParkRawScpRaAz, false);
                UpdateAlAzEncDiff();

                try
                {
                    // With Option3Bits 32 set, the saved pointing model is not reloaded.
                    if ((cfg.Option3Bits & 32) > 0)
                    {
                    }
                    else
                    {
                        ClearAllPXPPoints();
                        string tPointParkXPAX = MyUtils.CNST.DataPath + "ParkPointXPAX.PXP";
                        if (System.IO.File.Exists(tPointParkXPAX))
                        {
                            PointXP.LoadFile(tPointParkXPAX);
                            PointXP.Temperature = cfg.SiteTemperature;
                            PointXP.Pressure = cfg.SitePressure;
                            PointXP.Latitude = cfg.SiteLatitude;
                        }

                        pxpW.ReadPXP(MyUtils.CNST.DataPath + "ParkPointXP.PXP", true);
                        CymeRa.RTelescope.TelCon.MakeErrFile(false);
                        // Flags a mismatch between the model's mount flags and cfg.AlignmentMode:
                        // IsAltAz pairs with 0, IsGEM with 2, IsAltAlt with 3, and no flag with 1.
                        // A mismatch clears the points below.
                        bool GoOnToDo = (pxpW.PointXP.IsAltAz && (cfg.AlignmentMode != 0))
                            || (pxpW.PointXP.IsGEM && (cfg.AlignmentMode != 2))
                            || (pxpW.PointXP.IsAltAlt && (cfg.AlignmentMode != 3))
                            || ((!pxpW.PointXP.IsGEM && (!pxpW.PointXP.IsAltAz) && (!pxpW.PointXP.IsAltAlt)
                                && cfg.AlignmentMode != 1));

                        // With this option bit set, the mismatch test uses PointXP.MountType, with
                        // the same pairings, instead of pxpW's flags.
                        if ((cfg.Option2Bits & 1073741824) > 0)
                        {
                            int xType = PointXP.MountType;
                            GoOnToDo = (xType == 0 && (cfg.AlignmentMode != 0))
                                       || (xType == 2 && (cfg.AlignmentMode != 2))
                                       || (xType == 3 && (cfg.AlignmentMode != 3))
                                       || (xType == 1 && (cfg.AlignmentMode != 1));
                        }


                        if (GoOnToDo)
                        {
                            DoUnPark = 0;
                            ClearAllPXPPoints();
                            pxpW.PXPErrorsFromConfig();
                        }

                        // Initialize runs only with at least two calibration points, counted in
                        // PointXP or pxpW depending on the same option bit. The pxpW branch
                        // otherwise falls back to the configured errors.
                        if ((cfg.Option2Bits & 1073741824) > 0)
                        {
                            if (PointXP.NumCalPoints >= 2) Initialize();
                        }
                        else
                        {
                            if (pxpW.PointXP.NumCalStars >= 2) Initialize();
                            else
                            {
                                pxpW.PXPErrorsFromConfig();
                            }
                        }
                    }
                    cfg.WriteConfig("WasParked", 0d);
                }
                catch
                {
                    DoUnPark = 0;
                    ClearAllPXPPoints();
                    pxpW.PXPErrorsFromConfig();
                    CymeRa.RTelescope.TelCon.MakeErrFile(false);
                }
            }

            Parked = false;
            string mString = "";
            // One command per axis is queued when that axis's MotorMan flag is set. A length over
            // 2 means at least one command was added; for example, both together give "XA\rYA\r".
            if (AlMotorMan) mString = "XA\r";
            if (AzMotorMan) mString += "YA\r";
            if (mString.Length > 2)
            {
                if ((cfg.Option3Bits & 2) > 0)
                {
                    scIntentionalBlinky = false;
                    scASCOMBlindString = mString;
                }
            }
            ScopeInitialized = true;
            // Tracking is left off when AltOpposite is set and the alignment mode is not 2.
            // Otherwise it is turned on.
            if ((cfg.AlignmentMode != 2) && AltOpposite)
            {
                LTracking = Tracking = false;
            }
            else
            {
                LTracking = Tracking = true;
            }

            if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("RADecSet2Here (UnPark)");

            // The argument 8 only appears in RADecSetpoint2Here's debug log.
            RADecSetpoint2Here(8);
            scSetControllerAltitude(GetSecondaryRads());

            cfg.WriteConfig("WasParked", 0d);
            DoUnPark = 0;
            UnParking = false;
            return (0);
        }

        /// <summary>
        /// Saves the current encoder counts as park slot 2, slot 3, or (for any other value) slot
        /// 1. It also saves both pointing models so that TUnPark can reload them.
        /// </summary>
        internal void SetPark(int WhichPark)
        {
            #region First - Adjust the Park Vars...
            double dif, targ2;
            // dif is the motor encoder angle and targ2 the scope encoder angle, each in radians
            // and reduced modulo 2π.
            dif = scAlMotEncLoc / AlMotorTicksPerRev * MyUtils.CNST.TWO_PI;
            targ2 = scAlScpEncLoc / AlScopeTicksPerRev * MyUtils.CNST.TWO_PI;

            dif %= MyUtils.CNST.TWO_PI;
            targ2 %= MyUtils.CNST.TWO_PI;
            double TAl = targ2;

            if ((cfg.OptionBits & 8388608) != 0)
            {
                if ((cfg.Option2Bits & 2048) != 0
                    || (cfg.Option2Bits & 4096) != 0)
                {
                    targ2 = Gurl.GetDecPosition(AlMotEncRaw, scAlMotAtAlTick, AlScpEncRaw, scAlScpGurlOffset);
                }
                else
                {
                    targ2 = (double)scAlScpEncLoc / (double)AlScopeTicksPerRev * MyUtils.CNST.TWO_PI;
                    targ2 += (AlMotEncRaw - scAlMotAtAlTick) / (double)AlMotorTicksPerRev * MyUtils.CNST.TWO_PI;
                }
                TAl = targ2;
            }
            else if ((cfg.OptionBits & 131072) != 0)
                TAl = dif;
            else if ((cfg.Option2Bits & 4194304) != 0)
            {
                targ2 = (double)scAlScpEncLoc / (double)AlScopeTicksPerRev * MyUtils.CNST.TWO_PI;
                TAl = targ2;
            }
            TAl = GetSecondaryRads();

            double xAzMot = scAzMotEncLoc;
            if (scBrushlessController) xAzMot += BLPositionErrorAz;
            dif = xAzMot / AzMotorTicksPerRev * MyUtils.CNST.TWO_PI;
            targ2 = scAzScpEncLoc / AzScopeTicksPerRev * MyUtils.CNST.TWO_PI;

            dif %= MyUtils.CNST.TWO_PI;
            targ2 %= MyUtils.CNST.TWO_PI;
            double TAz = dif;

            if ((cfg.OptionBits & 4194304) != 0)
            {
                if ((cfg.Option2Bits & 512) != 0
                    || (cfg.Option2Bits & 1024) != 0)
                {
                    targ2 = Gurl.GetRAPosition(AzMotEncRaw, scAzMotAtAzTick, AzScpEncRaw, scAzScpGurlOffset);
                    TAz = targ2;
                }
                else
                {
                    targ2 = (double)scAzScpEncLoc / (double)AzScopeTicksPerRev * MyUtils.CNST.TWO_PI;
                    targ2 += (AzMotEncRaw - scAzMotAtAzTick) / (double)AzMotorTicksPerRev * MyUtils.CNST.TWO_PI;
                    TAz = targ2;
                }
            }
            else if ((cfg.OptionBits & 1) != 0)
                TAz = dif;
            else if ((cfg.Option2Bits & 8388608) != 0)
            {
                targ2 = (double)scAzScpEncLoc / (double)AzScopeTicksPerRev * MyUtils.CNST.TWO_PI;
            }

            // The east/west differences are zeroed whenever a park position is set.
            cfg.EastWestDiffRa = 0;
            cfg.EastWestDiffDec = 0;

            // Raw counts are rounded to whole ticks before storing.
            if (WhichPark == 2)
            {
                cfg.ParkRaw2RaAz = Math.Round((double)scAzMotEncLoc);
                cfg.ParkRaw2DecAl = Math.Round((double)scAlMotEncLoc);
                cfg.ParkRawScp2RaAz = Math.Round((double)scAzScpEncLoc);
                cfg.ParkRawScp2DecAl = Math.Round((double)scAlScpEncLoc);
            }
            else if (WhichPark == 3)
            {
                cfg.ParkRaw3RaAz = Math.Round((double)scAzMotEncLoc);
                cfg.ParkRaw3DecAl = Math.Round((double)scAlMotEncLoc);
                cfg.ParkRawScp3RaAz = Math.Round((double)scAzScpEncLoc);
                cfg.ParkRawScp3DecAl = Math.Round((double)scAlScpEncLoc);
            }
            else
            {
                cfg.ParkRawRaAz = Math.Round((double)scAzMotEncLoc);
                cfg.ParkRawDecAl = Math.Round((double)scAlMotEncLoc);
                cfg.ParkRawScpRaAz = Math.Round((double)scAzScpEncLoc);
                cfg.ParkRawScpDecAl = Math.Round((double)scAlScpEncLoc);
            }
            #endregion

            // These two files are the ones TUnPark reads back, with ReadPXP and PointXP.LoadFile.
            pxpW.WritePXP(MyUtils.CNST.DataPath + "ParkPointXP.PXP");
            PointXP.SaveFile(MyUtils.CNST.DataPath + "ParkPointXPAX.PXP");

            // The updated park values are persisted only by this final write.
            cfg.WriteConfig();
        }

        /// <summary>
        /// Starts a move to park slot 2, slot 3, or (for any other value) slot 1. Returns false
        /// without moving if the slot is unset, and true once the move is started and tracking
        /// turned off.
        /// </summary>
        internal bool GoToPark(int whichPark)
        {
            if (whichPark == 2)
            {
                // A slot counts as unset when both its axes hold 0 or -1. A slot with only one
                // axis at 0 still counts as set.
                if ((cfg.ParkRaw2RaAz == 0 || cfg.ParkRaw2RaAz == -1) && (cfg.ParkRaw2DecAl == 0 || cfg.ParkRaw2DecAl == -1))
                    return false;
            }
            else if (whichPark == 3)
            {
                if (((cfg.ParkRaw3RaAz == 0) || (cfg.ParkRaw3RaAz == -1)) &&
                    ((cfg.ParkRaw3DecAl == 0) || (cfg.ParkRaw3DecAl == -1)))
                    return (false);
            }
            else
            {
                if (((cfg.ParkRawRaAz == 0) || (cfg.ParkRawRaAz == -1)) &&
                    ((cfg.ParkRawDecAl == 0) || (cfg.ParkRawDecAl == -1)))
                    return (false);
            }

            WhichPark = whichPark;
            Parking = 1;
            SlewingNow = SlewingAz = SlewingAl = true;
            Move2Park();
            if (Logging && Tracking) MyUtils.MyUtil.AddDebugLine("Tracking Off 'cuz Went ToParkPosition");
            Tracking = false;
            return (true);
        }

        /// <summary>
        /// Issues one move command per axis toward the slot chosen by WhichPark.
        /// </summary>
        private bool Move2Park()
        {
            double rafinal, decfinal;
            if (WhichPark == 2)
            {
                rafinal = cfg.ParkRaw2RaAz;
                decfinal = cfg.ParkRaw2DecAl;
            }
            else if (WhichPark == 3)
            {
                rafinal = cfg.ParkRaw3RaAz;
                decfinal = cfg.ParkRaw3DecAl;
            }
            else
            {
                rafinal = cfg.ParkRawRaAz;
                decfinal = cfg.ParkRawDecAl;
            }
            double sep0dec, sep0ra, separc;
            bool done_y;

            // Separation is in arcseconds: |ticks| / ticksPerRev × 360 × 3600. With 1,296,000
            // ticks per revolution, one tick is one arcsecond.
            sep0dec = Math.Abs(scAlMotEncLoc - (decfinal)) / cfg.AlMotTicksPerRev * 360.0d * 3600.0d;
            // An axis already inside AtParkThreshold re-arms its one-time encoder correction for
            // the next approach.
            bool LetGo_X = sep0dec < AtParkThreshold;
            if (LetGo_X) DidParkMotEncUpdateAl = false;
            // Within 600 arcseconds (10 arcminutes) of the target, unless an option bit blocks it,
            // the motor position is re-set once per approach from the scope encoder.
            if (sep0dec < 10 * 60 && !LetGo_X)
            {
                if ((!DidParkMotEncUpdateAl) && ((cfg.OptionBits & 131072) == 0))
                {
                    if ((cfg.Option3Bits & KeepAboveArrayMaxLen) == 0)
                    {
                        DidParkMotEncUpdateAl = true;
                        // The scope count is rescaled to motor ticks. For example, 500 scope ticks
                        // out of 10,000 per revolution, with 1,000,000 motor ticks per revolution,
                        // gives 50,000.
                        double canti = scAlScpEncLoc / cfg.AlScpTicksPerRev * cfg.AlMotTicksPerRev;
                        scSetNewAlMotLoc(canti, false, 11);
                    }
                }
            }
            // The commanded speed is SetupSlewSpeedAl's factor for the remaining distance, times
            // 0.99, times AlSlewRate.
            double newmotspeed3 = AlSlewRate * (SetupSlewSpeedAl((decfinal - scAlMotEncLoc), CurrentAl) * 0.99);
            scMoveAlMotLoc(decfinal, newmotspeed3, 0);
            
            
            sep0ra = Math.Abs(scAzMotEncLoc - (rafinal)) / cfg.AzMotTicksPerRev * 360.0d * 3600.0d;
            separc = sep0ra;
            done_y = separc < AtParkThreshold;
            if (done_y) DidParkMotEncUpdateAz = false;
            if (sep0ra < 10 * 60 && !done_y)
            {
                if ((!DidParkMotEncUpdateAz) && ((cfg.OptionBits & 1) == 0))
                {
                    if ((cfg.Option3Bits & KeepAboveArrayMaxLen) == 0)
                    {
                        DidParkMotEncUpdateAz = true;
                        double canti = scAzScpEncLoc / cfg.AzScpTicksPerRev * cfg.AzMotTicksPerRev;
                        scSetNewAzMotLoc(canti, false, 11);
                    }
                }
            }
            double newmotspeed1 = AzSlewRate * (SetupSlewSpeedAz((rafinal - scAzMotEncLoc), CurrentAz) * 0.99);
            scMoveAzMotLoc(rafinal, newmotspeed1, 0, -22);
            // True only when both axes are inside AtParkThreshold. GoToPark ignores this result.
            return (done_y & LetGo_X);
        }


        /// <summary>
        /// Compares against park slot 1 only, whatever WhichPark holds. Both axes must be inside
        /// AtParkThreshold.
        /// </summary>
        private bool AtPark()
        {
            double sep0ra, sep0dec;
            sep0ra = Math.Abs(scAzMotEncLoc - (cfg.ParkRawRaAz)) / cfg.AzMotTicksPerRev * 360.0d * 3600.0d;
            sep0dec = Math.Abs(scAlMotEncLoc - (cfg.ParkRawDecAl)) / cfg.AlMotTicksPerRev * 360.0d * 3600.0d;
            return (sep0ra < AtParkThreshold && sep0dec < AtParkThreshold);
        }
    }
}
