/*
 * Builds a list of telescope calibration targets and writes it into
 * TelCon.FutureCalPointsAltAzArray, a shared 405-row array in which column 0 is azimuth and column
 * 1 is altitude, both in radians. CalPointsCal validates the request and calls
 * PerformACalPointRun. That method fills the array from fixed degree tables (16 points or fewer)
 * or from a sunflower spiral (more than 16). It then calls AdjustCalPoints to lift or drop points
 * near the altitude limit or the pole, and regenerates with more points until enough survive or a
 * size cap is hit. A row with zero altitude marks the end of the list, so generators and filters
 * depend on the array being zeroed first. The surviving points are finally reordered by azimuth
 * according to alignment mode, hemisphere and the telescope's current azimuth.
 */
using System;
using ConfigCntrl;
using TelControlns;


namespace CalPointsSTNS
{
    /// <summary>
    /// One instance works on the TelControl passed to its constructor. The methods read and write
    /// that engine's FutureCalPointsAltAzArray in place, and CalPointsCal returns the field itself,
    /// so a run's results stay visible in the engine until the next run overwrites them.
    /// </summary>
    class CalPointsST
    {
        /// <summary>
        /// Provides the shared point array, the initialization flag, the azimuth readings used for
        /// ordering and the Altaz2Radec conversion that the filters rely on.
        /// </summary>
        TelControl TelCon = null;
        /// <summary>
        /// Supplies the alignment mode, the site latitude in degrees, the altitude limits and the
        /// option bits that drive generation and filtering.
        /// </summary>
        Config cfg = null;
        double LowAlLimit = 0;
        /// <summary>
        /// SunFlower places round(Alpha * sqrt(n)) points on its outer boundary ring. The default
        /// of 2.0 is replaced on every CalPointsCal call.
        /// </summary>
        double Alpha = 2.0;
        /// <summary>
        /// Radians around the pole inside which AdjustCalPoints drops points; the unit follows from
        /// comparing it against declinations measured from ±pi/2. Alt mode also uses it as a
        /// distance from the zenith, and uses half of it around the pole.
        /// </summary>
        double PoleDistance = 0;
        /// <summary>
        /// Target count. PerformACalPointRun keeps regenerating until at least this many points
        /// survive AdjustCalPoints.
        /// </summary>
        int NumOfCalPoints = 0;
        Coordinates Coor = new Coordinates();
        /// <summary>
        /// PerformACalPointRun sets this to the requested count. CalPointsCal and
        /// MakeCalibrationsFromData have parameters with the same name, and those parameters shadow
        /// this field inside them.
        /// </summary>
        int HowMany = 0;

        /// <summary>
        /// Zeros every one of the 405 rows so the zero-altitude end marker is in place before any
        /// run. The engine's array must have at least 405 rows and two columns, or this loop throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal CalPointsST(TelControl tc, Config c) 
        { 
            cfg = c;
            TelCon = tc;
            for(int i=0;i<405;i++)
            {
                TelCon.FutureCalPointsAltAzArray[i,1]=0;
                TelCon.FutureCalPointsAltAzArray[i,0]=0;
            }        
        } 

        /// <summary>
        /// Validates the inputs, builds the points, and then orders them for slewing according to
        /// the mount mode, hemisphere and current azimuth. The shared array is returned in every
        /// case (null without an engine), with messages reported in retStg. The accepted range is
        /// 1–204.
        /// </summary>
        internal double[,] CalPointsCal(int nocp, double LowAlLim, double PlDist, double alpha, ref int HowMany, ref string retStg)
        {
            Alpha = alpha;
            LowAlLimit = LowAlLim;
            NumOfCalPoints = nocp;
            PoleDistance = PlDist;
            // Reset before the early exits, so a rejected request reports zero points even though
            // the array still holds the previous run's rows.
            HowMany = 0;
                if (TelCon == null)
                {
                    retStg = "TelCon is null";
                    return null;
                }
                if (NumOfCalPoints < 1 || NumOfCalPoints > 204)
                {
                    retStg = "Number of CalPoints is not within range of 1-" + 204 + "!";
                    // Returned without touching the array or TelCon.HowManyFutureCalPoints.
                    // Callers must check HowMany or retStg rather than the array contents.
                    return TelCon.FutureCalPointsAltAzArray;
                }
                if (!TelCon.ScopeInitialized)
                {
                    retStg = "Telescope is not initialized!";
                    return TelCon.FutureCalPointsAltAzArray;
                }

                // The count can exceed the request, because the regenerate loop stops as soon as
                // survivors reach or pass the target. It can also fall short when the size cap
                // ends the loop.
                HowMany = PerformACalPointRun();
                // Any positive count is reported as Success, including a shortfall after the cap
                // was reached. Only zero survivors produce the failure message.
                if (HowMany > 0) retStg = "Success";
                else retStg = "Not enough cal points found";

                TelCon.HowManyFutureCalPoints = HowMany;

                // In polar equatorial mode AltOpposite selects the direction. SortArray180Down
                // starts at the highest azimuth below 180° and descends, wraps from 0° to 360° and
                // continues down toward 180°. SortArray180Up starts just above 180°, ascends to
                // 360°, wraps to 0° and continues up to 180°.
                if (cfg.AlignmentMode == (int)Config.AlignmentTypes.EqAlignPole)
                {                    
                    if(TelCon.AltOpposite)
                    {
                        SortArray180Down(HowMany);
                    }
                    else
                    {
                        SortArray180Up(HowMany);
                    }
                }                                        
                else if(cfg.SiteLatitude<0)
                {
                    // Southern sites choose the direction from ScopeAz. At or below pi (180°) the
                    // run descends from just under 180°; otherwise it ascends from just over 180°,
                    // using the same wrap as in polar mode.
                    if (TelCon.ScopeAz <= 3.14159265359)
                    {
                        SortArray180Down(HowMany);
                    }
                    else
                    { 
                        SortArray180Up(HowMany);
                    }
                }
                else
                {
                    // Northern non-polar sites use CurrentAz. Below pi the list is left in its
                    // generated order, which on the sunflower path is ascending azimuth from
                    // SunFlower's sort. Otherwise SortArrayDown reverses it to descending azimuth.
                    if (TelCon.CurrentAz < 3.14159265359)
                    {
                    }
                    else
                    {                        
                        SortArrayDown(HowMany);
                    }
                }
                
            // Only the first HowMany rows are the result; the sorts do not touch rows beyond them.
            return TelCon.FutureCalPointsAltAzArray;

        }

        /// <summary>
        /// Deletes row whch by shifting each following row up by one, which carries the
        /// zero-altitude end marker along. Rows after the point where the shift stops are left as
        /// they were.
        /// </summary>
        void RemoveCalPoint(int whch)
        {
            for(int a=whch; a<404;a++)
            {
                TelCon.FutureCalPointsAltAzArray[a,0]=TelCon.FutureCalPointsAltAzArray[a+1, 0];
                TelCon.FutureCalPointsAltAzArray[a,1]=TelCon.FutureCalPointsAltAzArray[a+1, 1];
                // Stopping once a zero altitude has been copied keeps the cost in proportion to
                // the list length rather than the whole array. If no zero is found, the shift runs
                // to the end and copies row 404 into row 403.
                if(TelCon.FutureCalPointsAltAzArray[a,1]==0) return;
            }
        }

        /// <summary>
        /// Walks the list until the zero-altitude marker and keeps, lifts or removes each point. It
        /// returns the index where the walk stopped, which is the number of points left.
        /// AverageAzAngDist, the spacing value returned by the generator, sets how far below the
        /// limit a point may sit and still be lifted instead of dropped.
        /// </summary>
        int AdjustCalPoints(double AverageAzAngDist)
        {
            // Counts removals; the value is not returned.
            int Added=0;
            int list=0;

            // The bound of 404 keeps the walk inside the array when no zero marker is found.
            while(list<404)
            {
                if(TelCon.FutureCalPointsAltAzArray[list,1]==0) 
                {
                    break;
                }
                // The floor for this point is the configured altitude limit at its azimuth plus
                // 0.00872664625997 rad, which is 0.5°.
                double CurAlLim = cfg.CurrentAlLimit(TelCon.FutureCalPointsAltAzArray[list, 0]) +
                        0.00872664625997;
                if(TelCon.FutureCalPointsAltAzArray[list,1] < CurAlLim)
                {
                    // A small deficit is fixed by lifting the point to the floor plus another
                    // degree. Example with floor 0.2087 rad and AverageAzAngDist 0.39: a point at
                    // 0.18 has deficit 0.0287, less than 0.13, and moves to 0.2262. A point at
                    // 0.05 has deficit 0.1587 and is removed.
                    if(CurAlLim - (TelCon.FutureCalPointsAltAzArray[list, 1]) < AverageAzAngDist / 3)
                    {
                        // A lifted point is not tested against PoleDistance in this pass, because
                        // the pole checks sit in the else-if branches.
                        TelCon.FutureCalPointsAltAzArray[list, 1] = CurAlLim + 0.01745329251994;
                    }
                    else
                    {
                        RemoveCalPoint(list);
                        Added++;
                        // Offsets the list++ at the end of the loop, so the same index, which now
                        // holds the next point, is tested again.
                        list--;
                    }
                
                }

                else if (cfg.AlignmentMode == (int)Config.AlignmentTypes.EqAlignPole ||
                    cfg.AlignmentMode == (int)Config.AlignmentTypes.EqAlignNonPole)
                {
                    // Equatorial modes convert the point to RA/Dec at the site latitude (degrees
                    // to radians; altitude is passed before azimuth). A point is dropped if its
                    // declination lies within the full PoleDistance of the pole in the site's
                    // hemisphere.
                    Coordinates c1 = new Coordinates();
                    TelCon.Altaz2Radec(TelCon.FutureCalPointsAltAzArray[list,1], 
                        TelCon.FutureCalPointsAltAzArray[list,0], 
                        cfg.SiteLatitude * 0.01745329251994, c1);
                    if (cfg.SiteLatitude < 0)
                    {
                        if (c1.DecAlt < -1.570796326795 + PoleDistance)
                        {
                            RemoveCalPoint(list);
                            Added++;
                            list--;
                        }
                    }
                    else 
                    {
                        if (c1.DecAlt > 1.570796326795 - PoleDistance)
                        {
                            RemoveCalPoint(list);
                            Added++;
                            list--;
                        }
                    }
                }
                else if(cfg.AlignmentMode == (int)(Config.AlignmentTypes.Alt))
                {
                    // Alt mode first drops points within PoleDistance of the zenith, meaning
                    // altitude above pi/2 - PoleDistance. Of the rest, it drops those within half
                    // of PoleDistance of the celestial pole.
                    if(TelCon.FutureCalPointsAltAzArray[list,1] > 1.570796326795 - PoleDistance) {
                        RemoveCalPoint(list);
                        Added++;
                        list--;
                    }
                    else
                    {
                    Coordinates c = new Coordinates();
                    TelCon.Altaz2Radec(TelCon.FutureCalPointsAltAzArray[list,1], 
                        TelCon.FutureCalPointsAltAzArray[list,0], 
                        cfg.SiteLatitude * 0.01745329251994, c);
                    if (cfg.SiteLatitude < 0)
                    {
                        if (c.DecAlt < -1.570796326795 + PoleDistance / 2)
                        {
                            RemoveCalPoint(list);
                            Added++;
                            list--;
                        }
                    }
                    else 
                    {
                        if (c.DecAlt > 1.570796326795 - PoleDistance / 2)
                        {
                            RemoveCalPoint(list);
                            Added++;
                            list--;
                        }
                    }
                    }
                }
                else
                {
                    // Any other alignment mode applies only the half-PoleDistance pole check.
                    Coordinates c2 = new Coordinates();
                    TelCon.Altaz2Radec(TelCon.FutureCalPointsAltAzArray[list,1], 
                        TelCon.FutureCalPointsAltAzArray[list,0], 
                        cfg.SiteLatitude * 0.01745329251994, c2);
                    if( cfg.SiteLatitude<0)
                    {
                        if(c2.DecAlt <  -1.570796326795 + PoleDistance/2) { 
                            RemoveCalPoint(list);
                            Added++;
                            list--;
                        }
                    }
                    else 
                    {
                        if(c2.DecAlt >  1.570796326795 - PoleDistance/2) { 
                            RemoveCalPoint(list);
                            Added++; 
                            list--;
                        }
                    }
                }


                list++;
            }
        
            // list is the index of the first zero-altitude row, or 404 if none was met, so it
            // equals the number of surviving points.
            return list;
        }

        /// <summary>
        /// Restores the all-zero state that the end-marker convention needs. SunFlower calls it
        /// before every generation, and the table path calls it once before the first table.
        /// </summary>
        void ClearArray()
        {
            for(int i=0; i<405;i++)
            {
                TelCon.FutureCalPointsAltAzArray[i,1]=0;
                TelCon.FutureCalPointsAltAzArray[i,0]=0;
            }
        }

        /// <summary>
        /// Chooses a generator by count, then loops: generate, filter with AdjustCalPoints and, if
        /// too few survive, generate a new size. The new size is the request plus the shortfall
        /// plus a counter that grows by one per retry. Example with 50 requested: if 44 survive,
        /// 50+6+0 = 56 points are generated next; if 48 of those survive, the next size is 50+2+1 =
        /// 53. Sizes above 404 (sunflower) or 32 (tables) end the loop with the survivors of the
        /// last pass.
        /// </summary>
        int PerformACalPointRun() 
        {
            HowMany=NumOfCalPoints;
            int AdditionalRandomPoints=0;
            int NewHowMany=0;

            double c;
            double d = 0;

            // The altitude floor for the spiral is either the lowest horizon-file value or the
            // configured low altitude converted from degrees to radians. Only the sunflower path
            // uses c.
            if((cfg.Option2Bits & (int)Config.Opt2Mask.HorizonFileLowCal)!=0)
            {
                c = cfg.HorFile.HorizonValueLowest;
            }
            else
            {
                c = cfg.AltitudeLowLimit * 0.01745329251994;
            }

            if (NumOfCalPoints > 16)
            {
                int HowMany2 = 0;
                d=SunFlower(NumOfCalPoints,Alpha, c);
                while ((HowMany2=AdjustCalPoints(d)) < NumOfCalPoints)
                {
                    NewHowMany = NumOfCalPoints + (NumOfCalPoints - HowMany2) + AdditionalRandomPoints;
                    // Inside the loop this condition holds every time, so the counter grows by one
                    // per retry.
                    if(HowMany2<NumOfCalPoints) AdditionalRandomPoints++;

                    // 404 matches the largest count SunFlower will fill, which leaves row 404 of
                    // the 405-row array zero as the end marker.
                    if(NewHowMany > 404) 
                    {
                        break;
                    }
                    
                    d=SunFlower(NewHowMany, Alpha, c);
                }
                return HowMany2;
            }
            else 
            {
                int HowMany3 = 0;
                // Cleared only here. Later MakeCalibrationsFromData calls write from row 0 over
                // the previous list.
                ClearArray();
                d = MakeCalibrationsFromData(NumOfCalPoints);
                while((HowMany3=AdjustCalPoints(d)) < NumOfCalPoints)
                {
                    NewHowMany = NumOfCalPoints + (NumOfCalPoints - HowMany3) + AdditionalRandomPoints;
                    if(HowMany3<NumOfCalPoints) AdditionalRandomPoints++;
                    
                    // The table path stops once more than 32 points would be needed, so it never
                    // requests tables larger than 32.
                    if(NewHowMany > 32)
                    {
                        break;
                    }

                    d = MakeCalibrationsFromData(NewHowMany);
                }
                return HowMany3;
            }
        }


        /// <summary>
        /// Writes a fixed set of azimuth/altitude pairs, given in degrees, for the requested count
        /// (1–34) into rows 0 onward through AddAPointDegs. It returns a spacing in radians that
        /// AdjustCalPoints uses as AverageAzAngDist. The spacing shrinks as the count grows: pi for
        /// 1 and 2, 2.0944 rad (120°) for 3 and for 5–7, and 0.3665 rad (21°) for 34. Any other
        /// count writes nothing and returns 2π.
        /// </summary>
        double MakeCalibrationsFromData(int HowMany) 
        {
            // Row cursor passed by ref to AddAPointDegs; each call stores one point and advances
            // it, so rows fill in call order.
            int i=0;

            if(HowMany == 1)
            {
                AddAPointDegs( 286.1, 25, ref i);
            
                return 3.1415926535892;
            }
            else if(HowMany == 2)
            {                      
                AddAPointDegs(67.5, 28.6, ref i);
                AddAPointDegs(225.1, 12.7, ref i);

                // 360/HowMany is integer division done before the degree-to-radian factor; for 2
                // it gives 180°, which is pi rad.
                return (360/HowMany)*0.01745329251994;
            }
            else if(HowMany == 3)
            {                    
                AddAPointDegs(74.4, 61.7, ref i);
                AddAPointDegs(193.8, 66.1, ref i);
                AddAPointDegs(246.9, 14.9, ref i);
                
                // For 3, 360/3 = 120 exactly, so the spacing is 2.0944 rad.
                return (360/HowMany)*0.01745329251994;
            }
            else if(HowMany == 4)
            {                    
                AddAPointDegs(35.6, 12.5, ref i);
                AddAPointDegs(78.9, 46.4, ref i);
                AddAPointDegs(202.4, 46.4, ref i);
                AddAPointDegs(247.0, 14.8, ref i);
                
                // For 4, 360/4 = 90, so the spacing is 1.5708 rad.
                return (360/HowMany)*0.01745329251994;
            }
            else if(HowMany == 5)
            {
                AddAPointDegs(54.5, 22.9, ref i);
                AddAPointDegs(116.7, 49.6, ref i);
                AddAPointDegs(212.1, 12.5, ref i);
                AddAPointDegs(255.9, 55.2, ref i);
                AddAPointDegs(298.8, 12.7, ref i);
            
                return 2.0943951023928;
            }
            else if(HowMany == 6)
            {
                AddAPointDegs(66.3, 27.5, ref i);
                AddAPointDegs(93.4, 45.0, ref i);
                AddAPointDegs(153.3, 14.7, ref i);
                AddAPointDegs(224.7, 12.5, ref i);
                AddAPointDegs(253.8, 37.5, ref i);
                AddAPointDegs(287.4, 12.5, ref i);

                return 2.0943951023928;
            }
            else if(HowMany == 7)
            {
                AddAPointDegs(66.3, 27.5, ref i);
                AddAPointDegs(93.3, 44.8, ref i);
                AddAPointDegs(153.3, 14.6, ref i);
                AddAPointDegs(193.3, 66.4, ref i);
                AddAPointDegs(224.7, 12.5, ref i);
                AddAPointDegs(254.0, 37.3, ref i);
                AddAPointDegs(287.5, 12.5, ref i);

                return 2.0943951023928;
            }
            else if(HowMany == 8)
            {              
                AddAPointDegs(20.4, 57.6, ref i);
                AddAPointDegs(52.8, 12.5, ref i);
                AddAPointDegs(105.0, 35.6, ref i);
                AddAPointDegs(155.2, 12.5, ref i);
                AddAPointDegs(183.5, 58.8, ref i);
                AddAPointDegs(219.5, 12.5, ref i);
                AddAPointDegs(266.4, 46.3, ref i);
                AddAPointDegs(303.5, 12.5, ref i);
                
                return 1.5707963267946;
            }
            else if(HowMany == 9)
            {
                AddAPointDegs(25.2, 56.6, ref i);
                AddAPointDegs(52.9, 12.5, ref i);
                AddAPointDegs(103.5, 34.5, ref i);
                AddAPointDegs(151.0, 12.5, ref i);
                AddAPointDegs(178.8, 58.7, ref i);
                AddAPointDegs(205.3, 12.5, ref i);
                AddAPointDegs(254.8, 12.5, ref i);
                AddAPointDegs(279.0, 56.0, ref i);
                AddAPointDegs(310.9, 12.5, ref i);
                                
                return 1.2566370614356799;
            }
            else if(HowMany == 10)
            {
                AddAPointDegs(28.7, 23.0, ref i);
                AddAPointDegs(73.8, 12.5, ref i);
                AddAPointDegs(77.0, 58.1, ref i);
                AddAPointDegs(137.0, 43.1, ref i);
                AddAPointDegs(165.4, 12.5, ref i);
                AddAPointDegs(208.4, 42.1, ref i);
                AddAPointDegs(256.1, 12.5, ref i);
                AddAPointDegs(277.4, 58.9, ref i);
                AddAPointDegs(312.2, 12.5, ref i);
                AddAPointDegs(345.5, 45.0, ref i);

                return 1.2566370614356799;
            }
            else if(HowMany == 11)
            {
                AddAPointDegs(24.0, 12.5, ref i);                
                AddAPointDegs(27.1, 57.8, ref i);                
                AddAPointDegs(69.3, 12.5, ref i);
                AddAPointDegs(107.3, 34.2, ref i);                
                AddAPointDegs(148.1, 12.5, ref i);
                AddAPointDegs(158.8, 67.4, ref i);                                
                AddAPointDegs(186.9, 34.6, ref i);                
                AddAPointDegs(217.8, 12.5, ref i);                
                AddAPointDegs(260.3, 12.5, ref i);
                AddAPointDegs(281.4, 54.7, ref i);
                AddAPointDegs(310.5, 12.5, ref i);                            
                
                return 1.0471975511964;
            }
            else if(HowMany == 12)
            {
                AddAPointDegs(24.2, 12.5, ref i);
                AddAPointDegs(56.0, 49.0, ref i);
                AddAPointDegs(76.5, 12.5, ref i);
                AddAPointDegs(114.9, 34.9, ref i);
                AddAPointDegs(151.5, 12.5, ref i);
                AddAPointDegs(164.6, 68.1, ref i);
                AddAPointDegs(188.3, 35.3, ref i);
                AddAPointDegs(218.7, 12.5, ref i);
                AddAPointDegs(261.2, 12.5, ref i);
                AddAPointDegs(275.1, 53.3, ref i);
                AddAPointDegs(311.1, 12.5, ref i);
                AddAPointDegs(350.0, 56.3, ref i);
                                
                return 1.0471975511964;
            }
            else if(HowMany == 13)
            {
                AddAPointDegs(22.9, 12.5, ref i);
                AddAPointDegs(49.0, 46.7, ref i);
                AddAPointDegs(74.9, 12.5, ref i);
                AddAPointDegs(106.5, 42.5, ref i);
                AddAPointDegs(131.7, 12.5, ref i);
                AddAPointDegs(154.7, 66.4, ref i);
                AddAPointDegs(173.6, 12.5, ref i);
                AddAPointDegs(207.8, 46.1, ref i);
                AddAPointDegs(221.2, 12.5, ref i);
                AddAPointDegs(264.0, 12.5, ref i);
                AddAPointDegs(279.2, 52.6, ref i);
                AddAPointDegs(312.5, 12.5, ref i);
                AddAPointDegs(348.4, 56.1, ref i);
                
                return 0.89011791851694;
            }
            else if(HowMany == 14)
            {
                AddAPointDegs(30.0, 21.30, ref i);
                AddAPointDegs(69, 57.1, ref i);
                AddAPointDegs(70.6, 12.5, ref i);
                AddAPointDegs(110.6, 21.6, ref i);
                AddAPointDegs(150.0, 59.4, ref i);
                AddAPointDegs(150.7, 14.6, ref i);
                AddAPointDegs(189.5, 12.5, ref i);
                AddAPointDegs(219.1, 52.5, ref i);
                AddAPointDegs(228.9, 12.5, ref i);
                AddAPointDegs(267.4,12.5, ref i);
                AddAPointDegs(283.5, 52.2, ref i);
                AddAPointDegs(306.4, 12.5, ref i);
                AddAPointDegs(343.2, 17.2, ref i);
                AddAPointDegs(351.0, 57.8, ref i);
                
                return 0.89011791851694;
            }
            else if(HowMany == 15)
            {                    
                AddAPointDegs(1.2, 63.9, ref i);
                AddAPointDegs(23.7, 12.5, ref i);
                AddAPointDegs(61.2, 48.4, ref i);
                AddAPointDegs(63.5, 12.5, ref i);
                AddAPointDegs(101.5, 12.5, ref i);
                AddAPointDegs(128.4, 55.4, ref i);
                AddAPointDegs(138.4, 12.5, ref i);
                AddAPointDegs(175.5, 12.5, ref i);
                AddAPointDegs(193.6, 41.8, ref i);
                AddAPointDegs(221.5, 12.5, ref i);
                AddAPointDegs(230.7, 66.9, ref i);
                AddAPointDegs(260.7, 12.5, ref i);
                AddAPointDegs(283.5, 46.1, ref i);
                AddAPointDegs(305.3, 12.5, ref i);
                AddAPointDegs(341.3, 29.3, ref i);
                
                return 0.7853981633973;
            }
            else if(HowMany == 16)
            {
                AddAPointDegs(4.3, 28.1, ref i);
                AddAPointDegs(39.9, 31.1, ref i);
                AddAPointDegs(56.0, 66.1, ref i);
                AddAPointDegs(66.5, 12.5, ref i);
                AddAPointDegs(104.5, 12.5, ref i);
                AddAPointDegs(115.0, 50.4, ref i);
                AddAPointDegs(144.7, 12.5, ref i);
                AddAPointDegs(171.0, 43.1, ref i);
                AddAPointDegs(196.8, 12.5, ref i);
                AddAPointDegs(220.6, 53.7, ref i);
                AddAPointDegs(234.6, 12.5, ref i);
                AddAPointDegs(269.3, 12.5, ref i);
                AddAPointDegs(276.0, 49.7, ref i);
                AddAPointDegs(302.7, 12.5, ref i);
                AddAPointDegs(332.8, 58.9, ref i);
                AddAPointDegs(334.7, 12.5, ref i);

                return 0.7853981633973;
            }
            else if(HowMany == 17)
            {
                AddAPointDegs(22.8, 42.3, ref i);
                AddAPointDegs(23.7, 12.5, ref i);
                AddAPointDegs(50.2, 69.5, ref i);
                AddAPointDegs(62.0, 12.5, ref i);
                AddAPointDegs(85.9, 41.2, ref i);
                AddAPointDegs(104.0, 12.5, ref i);
                AddAPointDegs(138.6, 18.7, ref i);
                AddAPointDegs(143.0, 63.4, ref i);
                AddAPointDegs(176.7, 12.5, ref i);
                AddAPointDegs(182.7, 42.5, ref i);
                AddAPointDegs(219.5, 12.5, ref i);
                AddAPointDegs(231.0, 46.1, ref i);
                AddAPointDegs(260.0, 12.5, ref i);
                AddAPointDegs(280.5, 56.7, ref i);
                AddAPointDegs(296.9, 12.5, ref i);
                AddAPointDegs(332.5, 47.3, ref i);
                AddAPointDegs(334.6, 12.5, ref i);
                
                return 0.7853981633973;
            }
            else if(HowMany == 18)
            {
                AddAPointDegs(28.8, 12.5, ref i);
                AddAPointDegs(45.6, 45.3, ref i);
                AddAPointDegs(64.4, 12.5, ref i);
                AddAPointDegs(92.6, 30.1, ref i);
                AddAPointDegs(104.9, 64.2, ref i);
                AddAPointDegs(120.1, 12.5, ref i);
                AddAPointDegs(155.0, 45.6, ref i);
                AddAPointDegs(156.5, 12.5, ref i);
                AddAPointDegs(194.9, 12.5, ref i);
                AddAPointDegs(208.9, 38.7, ref i);
                AddAPointDegs(225.3, 67.6, ref i);
                AddAPointDegs(241.1, 12.5, ref i);
                AddAPointDegs(272.5, 45.5, ref i);
                AddAPointDegs(279.8, 12.5, ref i);
                AddAPointDegs(319.1, 12.5, ref i);
                AddAPointDegs(320.1, 42.5, ref i);
                AddAPointDegs(356.2, 67.5, ref i);
                AddAPointDegs(357.8, 26.4, ref i);

                return 0.6981317007976;
            }
            else if(HowMany == 19)
            {
                AddAPointDegs(27.0, 12.5, ref i);
                AddAPointDegs(35.0, 43.7, ref i);
                AddAPointDegs(62.5, 12.5, ref i);
                AddAPointDegs(83.2, 35.9, ref i);
                AddAPointDegs(100.8, 67.0, ref i);
                AddAPointDegs(109.8, 12.5, ref i);
                AddAPointDegs(133.9, 39.3, ref i);
                AddAPointDegs(154.0, 12.5, ref i);
                AddAPointDegs(179.1, 41.9, ref i);
                AddAPointDegs(192.7, 12.5, ref i);
                AddAPointDegs(214.0, 65.5, ref i);
                AddAPointDegs(223.1, 23.6, ref i);
                AddAPointDegs(252.7, 12.5, ref i);
                AddAPointDegs(270.9, 51.9, ref i);
                AddAPointDegs(284.5, 12.5, ref i);
                AddAPointDegs(317.1, 42.5, ref i);
                AddAPointDegs(318.4, 12.5, ref i);
                AddAPointDegs(351.8, 20.5, ref i);
                AddAPointDegs(354.4, 66.1, ref i);

                return 0.6283185307178399;
            }
            else if(HowMany == 20)
            {
                AddAPointDegs(19.6, 14.3, ref i);
                AddAPointDegs(35.2, 46.8, ref i);
                AddAPointDegs(51.5, 12.5, ref i);
                AddAPointDegs(84.8, 43.3, ref i);
                AddAPointDegs(85.2, 12.5, ref i);
                AddAPointDegs(116.1, 70.8, ref i);
                AddAPointDegs(120.2, 12.5, ref i);
                AddAPointDegs(141.8, 43.7, ref i);
                AddAPointDegs(157.9, 12.5, ref i);
                AddAPointDegs(184.7, 41.3, ref i);
                AddAPointDegs(198.8, 12.5, ref i);
                AddAPointDegs(227.3, 48.3, ref i);
                AddAPointDegs(231.4, 12.5, ref i);
                AddAPointDegs(261.2, 12.5, ref i);
                AddAPointDegs(274.0, 56.9, ref i);
                AddAPointDegs(289.4, 12.5, ref i);
                AddAPointDegs(317.7, 12.5, ref i);
                AddAPointDegs(322.0, 43.5, ref i);
                AddAPointDegs(345.8, 12.5, ref i);
                AddAPointDegs(352.9, 68.4, ref i);

                return 0.55850536063808;
            }
            else if(HowMany == 21)
            {                    
                AddAPointDegs(3.9, 40.7, ref i);
                AddAPointDegs(27.0, 12.5, ref i);
                AddAPointDegs(46.1, 49.3, ref i);
                AddAPointDegs(59.8, 12.5, ref i);
                AddAPointDegs(92.8, 39.8, ref i);
                AddAPointDegs(96.5, 12.5, ref i);
                AddAPointDegs(103.2, 69.1, ref i);
                AddAPointDegs(134.3, 12.5, ref i);
                AddAPointDegs(149.4, 49.9, ref i);
                AddAPointDegs(169.0, 12.5, ref i);
                AddAPointDegs(191.0, 43.7, ref i);
                AddAPointDegs(204.4, 12.5, ref i);
                AddAPointDegs(231.5, 44.6, ref i);
                AddAPointDegs(236.7, 12.5, ref i);
                AddAPointDegs(265.8, 12.5, ref i);
                AddAPointDegs(272.2, 53.1, ref i);
                AddAPointDegs(293.2, 12.5, ref i);
                AddAPointDegs(316.6, 43.0, ref i);
                AddAPointDegs(320.8, 12.5, ref i);
                AddAPointDegs(336.2, 71.9, ref i);
                AddAPointDegs(347.8, 12.5, ref i);

                return 0.55850536063808;
            }
            else if(HowMany == 22)
            {
                AddAPointDegs(18.7, 12.5, ref i);
                AddAPointDegs(45.2, 51.0, ref i);
                AddAPointDegs(46.5, 12.5, ref i);
                AddAPointDegs(72.6, 21.4, ref i);
                AddAPointDegs(102.2, 12.5, ref i);
                AddAPointDegs(103.6, 41.6, ref i);
                AddAPointDegs(108.2, 70.4, ref i);
                AddAPointDegs(136.7, 12.5, ref i);
                AddAPointDegs(149.9, 45.2, ref i);
                AddAPointDegs(170.6, 12.5, ref i);
                AddAPointDegs(193.1, 45.7, ref i);
                AddAPointDegs(203.7, 12.5, ref i);
                AddAPointDegs(229.1, 27.5, ref i);
                AddAPointDegs(238.2, 67.0, ref i);
                AddAPointDegs(255.9, 12.5, ref i);
                AddAPointDegs(266.1, 41.3, ref i);
                AddAPointDegs(287.5, 12.5, ref i);
                AddAPointDegs(309.4, 43.4, ref i);
                AddAPointDegs(316.6, 12.5, ref i);
                AddAPointDegs(339.3, 69.5, ref i);
                AddAPointDegs(344.2, 12.5, ref i);
                AddAPointDegs(359.4, 41.0, ref i);

                return 0.5235987755982;
            }
            else if(HowMany == 23)
            {
                AddAPointDegs(17.7, 12.5, ref i);
                AddAPointDegs(40.8, 42.1, ref i);
                AddAPointDegs(46.0, 12.5, ref i);
                AddAPointDegs(55.2, 69.7, ref i);
                AddAPointDegs(74.1, 12.6, ref i);
                AddAPointDegs(91.4, 44.5, ref i);
                AddAPointDegs(104.0, 12.5, ref i);
                AddAPointDegs(129.2, 30.5, ref i);
                AddAPointDegs(140.3, 62.4, ref i);
                AddAPointDegs(150.5, 12.5, ref i);
                AddAPointDegs(180.8, 12.5, ref i);
                AddAPointDegs(182.7, 46.3, ref i);
                AddAPointDegs(213.0, 12.5, ref i);
                AddAPointDegs(223.0, 37.0, ref i);
                AddAPointDegs(240.1, 66.9, ref i);
                AddAPointDegs(254.6, 12.5, ref i);
                AddAPointDegs(262.9, 39.5, ref i);
                AddAPointDegs(286.8, 12.5, ref i);
                AddAPointDegs(307.8, 40.3, ref i);
                AddAPointDegs(316.4, 12.5, ref i);
                AddAPointDegs(323.8, 66.9, ref i);
                AddAPointDegs(343.9, 12.5, ref i);
                AddAPointDegs(357.1, 41.7, ref i);

                return 0.5235987755982;
            }
            else if(HowMany == 24)
            {
                AddAPointDegs(0.7, 37.4, ref i);
                AddAPointDegs(19.3, 12.5, ref i);
                AddAPointDegs(43.2, 42.8, ref i);
                AddAPointDegs(46.9, 12.5, ref i);
                AddAPointDegs(66.5, 69.8, ref i);
                AddAPointDegs(74.4, 12.6, ref i);
                AddAPointDegs(93.7, 43.5, ref i);
                AddAPointDegs(103.5, 12.5, ref i);
                AddAPointDegs(129.1, 26.8, ref i);
                AddAPointDegs(142.4, 60.4, ref i);
                AddAPointDegs(153.1, 12.5, ref i);
                AddAPointDegs(176.9, 39.9, ref i);
                AddAPointDegs(184.3, 12.5, ref i);
                AddAPointDegs(212.2, 18.0, ref i);
                AddAPointDegs(212.8, 57.6, ref i);
                AddAPointDegs(238.4, 12.5, ref i);
                AddAPointDegs(256.9, 40.6, ref i);
                AddAPointDegs(266.1, 12.5, ref i);
                AddAPointDegs(275.2, 67.4, ref i);
                AddAPointDegs(292.4, 12.5, ref i);
                AddAPointDegs(308.5, 41.2, ref i);
                AddAPointDegs(319.2, 12.5, ref i);
                AddAPointDegs(345.0, 12.5, ref i);
                AddAPointDegs(346.4, 63.1, ref i);

                return 0.5235987755982;
            }
            else if(HowMany == 25)
            {
                AddAPointDegs(10.5, 40.8, ref i);
                AddAPointDegs(17.4, 12.5, ref i);
                AddAPointDegs(42.9, 18.2, ref i);
                AddAPointDegs(53.4, 49.1, ref i);
                AddAPointDegs(68.2, 12.5, ref i);
                AddAPointDegs(95.8, 71.4, ref i);
                AddAPointDegs(96.0, 12.5, ref i);
                AddAPointDegs(96.5, 40.4, ref i);
                AddAPointDegs(124.5, 12.5, ref i);
                AddAPointDegs(139.6, 50.8, ref i);
                AddAPointDegs(152.1, 12.5, ref i);
                AddAPointDegs(174.8, 38.3, ref i);
                AddAPointDegs(181.8, 12.5, ref i);
                AddAPointDegs(205.7, 55.7, ref i);
                AddAPointDegs(209.1, 12.5, ref i);
                AddAPointDegs(235.6, 12.5, ref i);
                AddAPointDegs(245.7, 40.0, ref i);
                AddAPointDegs(263.3, 12.5, ref i);
                AddAPointDegs(263.6, 68.7, ref i);
                AddAPointDegs(289.8, 42.1, ref i);
                AddAPointDegs(290.2, 12.5, ref i);
                AddAPointDegs(317.1, 12.5, ref i);
                AddAPointDegs(329.7, 39.7, ref i);
                AddAPointDegs(344.9, 12.5, ref i);
                AddAPointDegs(348.2, 67.6, ref i);

                return 0.47123889803838;
            }
            else if(HowMany == 26)
            {
                AddAPointDegs(5.0, 39.2, ref i);
                AddAPointDegs(16.2, 12.5, ref i);
                AddAPointDegs(40.0, 56.6, ref i);
                AddAPointDegs(41.8, 12.5, ref i);
                AddAPointDegs(62.9, 37.1, ref i);
                AddAPointDegs(70.2, 12.5, ref i);
                AddAPointDegs(98.4, 12.5, ref i);
                AddAPointDegs(103.7, 39.9, ref i);
                AddAPointDegs(107.6, 68.6, ref i);
                AddAPointDegs(127.4, 12.5, ref i);
                AddAPointDegs(147.4, 46.3, ref i);
                AddAPointDegs(155.3, 12.5, ref i);
                AddAPointDegs(184.0, 12.5, ref i);
                AddAPointDegs(187.6, 38.2, ref i);
                AddAPointDegs(202.0, 63.5, ref i);
                AddAPointDegs(213.2, 12.5, ref i);
                AddAPointDegs(238.3, 39.6, ref i);
                AddAPointDegs(241.5, 12.5, ref i);
                AddAPointDegs(268.1, 64.0, ref i);
                AddAPointDegs(268.8, 12.5, ref i);
                AddAPointDegs(283.6, 38.1, ref i);
                AddAPointDegs(296.5, 12.5, ref i);
                AddAPointDegs(321.5, 12.5, ref i);
                AddAPointDegs(323.6, 45.1, ref i);
                AddAPointDegs(345.9, 71.2, ref i);
                AddAPointDegs(346.0, 12.5, ref i);

                return 0.47123889803838;
            }
            else if(HowMany == 27)
            {
                AddAPointDegs(7.5, 33.2, ref i);
                AddAPointDegs(26.3, 12.5, ref i);
                AddAPointDegs(30.2, 55.6, ref i);
                AddAPointDegs(55.3, 36.9, ref i);
                AddAPointDegs(55.6, 12.5, ref i);
                AddAPointDegs(84.6, 12.5, ref i);
                AddAPointDegs(92.5, 68.3, ref i);
                AddAPointDegs(93.5, 40.0, ref i);
                AddAPointDegs(113.6, 12.5, ref i);
                AddAPointDegs(132.2, 35.5, ref i);
                AddAPointDegs(145.1, 12.5, ref i);
                AddAPointDegs(153.9, 57.3, ref i);
                AddAPointDegs(171.3, 12.5, ref i);
                AddAPointDegs(191.4, 40.1, ref i);
                AddAPointDegs(197.2, 12.5, ref i);
                AddAPointDegs(213.1, 65.2, ref i);
                AddAPointDegs(222.1, 12.5, ref i);
                AddAPointDegs(245.1, 40.2, ref i);
                AddAPointDegs(247.2, 12.5, ref i);
                AddAPointDegs(272.6, 12.5, ref i);
                AddAPointDegs(276.4, 61.9, ref i);
                AddAPointDegs(290.8, 37.5, ref i);
                AddAPointDegs(299.0, 12.5, ref i);
                AddAPointDegs(323.9, 12.5, ref i);
                AddAPointDegs(330.4, 42.4, ref i);
                AddAPointDegs(341.8, 70.4, ref i);
                AddAPointDegs(348.6, 12.5, ref i);

                return 0.4363323129985;
            }
            else if(HowMany == 28)
            {
                AddAPointDegs(0.9, 72.2, ref i);
                AddAPointDegs(12.4, 12.5, ref i);
                AddAPointDegs(33.6, 37.9, ref i);
                AddAPointDegs(37.9, 12.5, ref i);
                AddAPointDegs(62.0, 56.3, ref i);
                AddAPointDegs(63.7, 12.5, ref i);
                AddAPointDegs(79.3, 32.3, ref i);
                AddAPointDegs(97.0, 12.5, ref i);
                AddAPointDegs(114.1, 40.5, ref i);
                AddAPointDegs(119.1, 68.9, ref i);
                AddAPointDegs(123.6, 12.5, ref i);
                AddAPointDegs(148.6, 12.5, ref i);
                AddAPointDegs(153.6, 44.0, ref i);
                AddAPointDegs(173.2, 12.5, ref i);
                AddAPointDegs(193.3, 39.3, ref i);
                AddAPointDegs(198.5, 12.5, ref i);
                AddAPointDegs(200.7, 65.9, ref i);
                AddAPointDegs(223.3, 12.5, ref i);
                AddAPointDegs(237.0, 39.6, ref i);
                AddAPointDegs(249.0, 12.5, ref i);
                AddAPointDegs(265.5, 62.8, ref i);
                AddAPointDegs(274.4, 12.5, ref i);
                AddAPointDegs(282.1, 37.0, ref i);
                AddAPointDegs(301.7, 12.5, ref i);
                AddAPointDegs(317.1, 52.0, ref i);
                AddAPointDegs(322.9, 25.1, ref i);
                AddAPointDegs(343.2, 12.5, ref i);
                AddAPointDegs(358.3, 42.8, ref i);

                return 0.4363323129985;
            }
            else if(HowMany == 29)
            {
                AddAPointDegs(11.1, 12.5, ref i);
                AddAPointDegs(29.1, 37.5, ref i);
                AddAPointDegs(35.4, 12.5, ref i);
                AddAPointDegs(59.6, 12.5, ref i);
                AddAPointDegs(62.1, 46.9, ref i);
                AddAPointDegs(65.3, 71.1, ref i);
                AddAPointDegs(79.4, 25.1, ref i);
                AddAPointDegs(99.5, 12.5, ref i);
                AddAPointDegs(108.9, 40.7, ref i);
                AddAPointDegs(125.5, 12.5, ref i);
                AddAPointDegs(138.2, 63.7, ref i);
                AddAPointDegs(146.1, 37.1, ref i);
                AddAPointDegs(152.8, 12.5, ref i);
                AddAPointDegs(179.8, 12.5, ref i);
                AddAPointDegs(181.8, 39.3, ref i);
                AddAPointDegs(203.9, 65.5, ref i);
                AddAPointDegs(207.2, 12.5, ref i);
                AddAPointDegs(217.5, 37.4, ref i);
                AddAPointDegs(236.3, 12.5, ref i);
                AddAPointDegs(251.2, 34.2, ref i);
                AddAPointDegs(263.2, 59.9, ref i);
                AddAPointDegs(267.7, 12.5, ref i);
                AddAPointDegs(286.8, 36.4, ref i);
                AddAPointDegs(295.8, 12.5, ref i);
                AddAPointDegs(320.4, 12.6, ref i);
                AddAPointDegs(321.0, 43.8, ref i);
                AddAPointDegs(326.6, 71.6, ref i);
                AddAPointDegs(344.1, 12.5, ref i);
                AddAPointDegs(358.4, 47.3, ref i);

                return 0.41887902047855996;
            }
            else if(HowMany == 30)
            {
                AddAPointDegs(0.3, 32.9, ref i);
                AddAPointDegs(13.5, 56.5, ref i);
                AddAPointDegs(18.7, 12.5, ref i);
                AddAPointDegs(35.2, 30.5, ref i);
                AddAPointDegs(52.7, 12.5, ref i);
                AddAPointDegs(57.3, 52.7, ref i);
                AddAPointDegs(71.8, 29.9, ref i);
                AddAPointDegs(87.5, 12.5, ref i);
                AddAPointDegs(92.1, 73.2, ref i);
                AddAPointDegs(102.8, 43.5, ref i);
                AddAPointDegs(114.3, 12.5, ref i);
                AddAPointDegs(134.5, 32.3, ref i);
                AddAPointDegs(147.0, 57.0, ref i);
                AddAPointDegs(147.5, 12.5, ref i);
                AddAPointDegs(173.9, 12.5, ref i);
                AddAPointDegs(178.1, 38.8, ref i);
                AddAPointDegs(200.6, 12.5, ref i);
                AddAPointDegs(203.7, 66.2, ref i);
                AddAPointDegs(213.6, 37.0, ref i);
                AddAPointDegs(227.5, 12.5, ref i);
                AddAPointDegs(247.8, 41.6, ref i);
                AddAPointDegs(251.6, 12.5, ref i);
                AddAPointDegs(269.3, 63.6, ref i);
                AddAPointDegs(274.9, 12.5, ref i);
                AddAPointDegs(288.7, 38.3, ref i);
                AddAPointDegs(298.7, 12.5, ref i);
                AddAPointDegs(322.0, 12.5, ref i);
                AddAPointDegs(325.4, 39.1, ref i);
                AddAPointDegs(326.8, 66.6, ref i);
                AddAPointDegs(345.9, 12.5, ref i);

                return 0.41887902047855996;
            }
            else if(HowMany == 31)
            {
                AddAPointDegs(10.9, 33.3, ref i);
                AddAPointDegs(11.7, 59.2, ref i);
                AddAPointDegs(20.5, 12.5, ref i);
                AddAPointDegs(40.1, 30.2, ref i);
                AddAPointDegs(55.0, 12.5, ref i);
                AddAPointDegs(57.8, 53.8, ref i);
                AddAPointDegs(73.3, 30.6, ref i);
                AddAPointDegs(87.6, 12.5, ref i);
                AddAPointDegs(96.6, 72.3, ref i);
                AddAPointDegs(102.8, 42.9, ref i);
                AddAPointDegs(112.6, 12.5, ref i);
                AddAPointDegs(132.0, 25.4, ref i);
                AddAPointDegs(142.4, 48.9, ref i);
                AddAPointDegs(151.1, 12.5, ref i);
                AddAPointDegs(175.7, 12.5, ref i);
                AddAPointDegs(176.2, 66.8, ref i);
                AddAPointDegs(180.8, 37.7, ref i);
                AddAPointDegs(201.9, 12.5, ref i);
                AddAPointDegs(216.9, 30.6, ref i);
                AddAPointDegs(221.9, 56.2, ref i);
                AddAPointDegs(236.0, 12.5, ref i);
                AddAPointDegs(249.8, 34.8, ref i);
                AddAPointDegs(265.1, 12.5, ref i);
                AddAPointDegs(270.0, 59.4, ref i);
                AddAPointDegs(282.4, 34.1, ref i);
                AddAPointDegs(293.5, 12.5, ref i);
                AddAPointDegs(312.7, 40.3, ref i);
                AddAPointDegs(319.1, 12.5, ref i);
                AddAPointDegs(320.9, 69.9, ref i);
                AddAPointDegs(342.2, 36.4, ref i);
                AddAPointDegs(345.3, 12.5, ref i);

                return 0.41887902047855996;
            }
            else if(HowMany == 32)
            {
                AddAPointDegs(13.2, 12.5, ref i);
                AddAPointDegs(27.9, 33.8, ref i);
                AddAPointDegs(35.7, 58.0, ref i);
                AddAPointDegs(39.2, 12.5, ref i);
                AddAPointDegs(62.9, 39.6, ref i);
                AddAPointDegs(64.2, 12.5, ref i);
                AddAPointDegs(86.8, 69.9, ref i);
                AddAPointDegs(91.7, 12.5, ref i);
                AddAPointDegs(92.6, 34.5, ref i);
                AddAPointDegs(119.0, 12.5, ref i);
                AddAPointDegs(119.2, 50.2, ref i);
                AddAPointDegs(136.7, 30.7, ref i);
                AddAPointDegs(152.0, 12.5, ref i);
                AddAPointDegs(165.5, 67.8, ref i);
                AddAPointDegs(168.9, 36.2, ref i);
                AddAPointDegs(179.2, 12.5, ref i);
                AddAPointDegs(197.6, 48.9, ref i);
                AddAPointDegs(204.0, 12.5, ref i);
                AddAPointDegs(222.5, 33.5, ref i);
                AddAPointDegs(230.3, 12.5, ref i);
                AddAPointDegs(242.1, 54.8, ref i);
                AddAPointDegs(253.5, 12.5, ref i);
                AddAPointDegs(267.1, 35.9, ref i);
                AddAPointDegs(276.9, 12.5, ref i);
                AddAPointDegs(279.0, 73.5, ref i);
                AddAPointDegs(296.6, 47.9, ref i);
                AddAPointDegs(299.0, 12.5, ref i);
                AddAPointDegs(321.7, 12.5, ref i);
                AddAPointDegs(324.0, 35.9, ref i);
                AddAPointDegs(345.3, 12.5, ref i);
                AddAPointDegs(345.8, 63.3, ref i);
                AddAPointDegs(355.9, 37.2, ref i);

                return 0.38397243543868;
            }
            else if(HowMany == 33)
            {
                AddAPointDegs(12.8, 12.5, ref i);
                AddAPointDegs(19.5, 32.4, ref i);
                AddAPointDegs(36.0, 52.0, ref i);
                AddAPointDegs(40.6, 12.5, ref i);
                AddAPointDegs(54.2, 75.3, ref i);
                AddAPointDegs(58.7, 33.3, ref i);
                AddAPointDegs(67.4, 12.5, ref i);
                AddAPointDegs(83.8, 54.3, ref i);
                AddAPointDegs(90.7, 12.5, ref i);
                AddAPointDegs(98.6, 34.0, ref i);
                AddAPointDegs(114.4, 12.5, ref i);
                AddAPointDegs(128.7, 42.4, ref i);
                AddAPointDegs(136.1, 12.5, ref i);
                AddAPointDegs(145.0, 68.3, ref i);
                AddAPointDegs(157.7, 12.5, ref i);
                AddAPointDegs(160.9, 36.9, ref i);
                AddAPointDegs(179.5, 12.5, ref i);
                AddAPointDegs(187.2, 54.2, ref i);
                AddAPointDegs(201.2, 12.5, ref i);
                AddAPointDegs(205.9, 35.2, ref i);
                AddAPointDegs(224.3, 12.5, ref i);
                AddAPointDegs(236.6, 64.2, ref i);
                AddAPointDegs(237.9, 37.8, ref i);
                AddAPointDegs(247.7, 12.5, ref i);
                AddAPointDegs(269.4, 38.0, ref i);
                AddAPointDegs(271.5, 12.5, ref i);
                AddAPointDegs(295.6, 12.5, ref i);
                AddAPointDegs(298.8, 67.5, ref i);
                AddAPointDegs(300.8, 40.0, ref i);
                AddAPointDegs(320.0, 12.5, ref i);
                AddAPointDegs(333.5, 36.5, ref i);
                AddAPointDegs(345.1, 12.5, ref i);
                AddAPointDegs(352.6, 56.9, ref i);

                return 0.38397243543868;
            }
            else if(HowMany == 34)
            {
                AddAPointDegs(4.3, 40.9, ref i);
                AddAPointDegs(11.2, 12.5, ref i);
                AddAPointDegs(33.0, 12.5, ref i);
                AddAPointDegs(34.0, 34.6, ref i);
                AddAPointDegs(55.1, 12.5, ref i);
                AddAPointDegs(55.2, 50.3, ref i);
                AddAPointDegs(68.3, 73.3, ref i);
                AddAPointDegs(77.1, 12.5, ref i);
                AddAPointDegs(81.3, 35.5, ref i);
                AddAPointDegs(100.6, 12.5, ref i);
                AddAPointDegs(109.8, 56.7, ref i);
                AddAPointDegs(113.7, 33.2, ref i);
                AddAPointDegs(126.7, 12.5, ref i);
                AddAPointDegs(143.5, 32.7, ref i);
                AddAPointDegs(154.6, 12.5, ref i);
                AddAPointDegs(157.6, 54.4, ref i);
                AddAPointDegs(173.9, 30.4, ref i);
                AddAPointDegs(186.0, 12.5, ref i);
                AddAPointDegs(189.0, 73.2, ref i);
                AddAPointDegs(201.1, 42.7, ref i);
                AddAPointDegs(209.9, 12.5, ref i);
                AddAPointDegs(232.0, 35.0, ref i);
                AddAPointDegs(234.3, 12.5, ref i);
                AddAPointDegs(240.3, 59.5, ref i);
                AddAPointDegs(257.8, 12.5, ref i);
                AddAPointDegs(266.7, 38.0, ref i);
                AddAPointDegs(280.9, 12.5, ref i);
                AddAPointDegs(293.4, 63.0, ref i);
                AddAPointDegs(300.0, 36.5, ref i);
                AddAPointDegs(303.8, 12.5, ref i);
                AddAPointDegs(325.9, 12.5, ref i);
                AddAPointDegs(331.5, 41.8, ref i);
                AddAPointDegs(347.4, 12.5, ref i);
                AddAPointDegs(354.9, 66.7, ref i);

                return 0.36651914291874;
            }
            else return 6.28318530718;
        }

        /// <summary>
        /// Converts one table point from degrees to radians and stores it at row idx. The altitude
        /// is expressed as a fraction koef of the span from the local altitude limit up to the
        /// zenith, then mapped back onto the same span. The stored value therefore equals the table
        /// altitude in radians, up to rounding. Example with limit 0.2 and table altitude 0.5: koef
        /// = 0.3/1.3708 = 0.2188, and 1.3708 * 0.2188 + 0.2 = 0.5. A point below the limit is
        /// stored as given and left to AdjustCalPoints.
        /// </summary>
        void AddAPointDegs(double DegsAz, double DegsAl, ref int idx)
        {
            DegsAz *= 0.01745329251994;
            // The limit is looked up with the azimuth already in radians, the same way
            // AdjustCalPoints calls CurrentAlLimit.
            double alOnAz = cfg.CurrentAlLimit(DegsAz);
            DegsAl *= 0.01745329251994;
            double degs = 1.570796326795 - alOnAz;
            double koef = (DegsAl - alOnAz)/degs;
            degs *= 57.29577951308;
            TelCon.FutureCalPointsAltAzArray[idx, 0] = (DegsAz );
            double tmp = (1.570796326795 - alOnAz)*koef + alOnAz;
            TelCon.FutureCalPointsAltAzArray[idx,1] = (1.570796326795 - alOnAz)*koef + alOnAz;
            idx++;
        }
        
        /// <summary>
        /// Fills rows 0..n-1 with a sunflower spiral over the sky above LowAllim and returns the
        /// mean azimuth gap. Point k gets azimuth 2πk/phi², reduced into (0, 2π], so each step
        /// advances about 2.4 rad (137.5°). Its radial parameter b maps to altitude b·(pi/2 −
        /// LowAllim) + LowAllim, so b = 1 is the zenith and b = 0 is the low limit.
        /// </summary>
        double SunFlower(int n, double alpha, double LowAllim)
        {
            ClearArray();

            // The last round(alpha·sqrt(n)) points form the boundary ring. For example, n = 100
            // and alpha = 2 give 20 boundary points (k = 81..100), leaving k = 1..80 as inner
            // points.
            double boundaryPoints = Math.Round(alpha * Math.Sqrt(n));//number of boundary points
            double phi = Math.Pow((Math.Sqrt(5.0) + 1.0) / 2.0, 2.0);//golden ratio squared
            double previousA=0, b;
            double av=0;

            // Caps the count so that row 404 stays zero as the end marker after ClearArray.
            if(n>404) n = 404;
            
            for(int k=1;k<n+1;k++)
            {
                // Boundary points get b = 0.01, which places them just above the low limit. Inner
                // points fall off as sqrt(k). With n = 100 and 20 boundary points the denominator
                // is sqrt(89.5) ≈ 9.46, so k = 1 gives b ≈ 0.894 and k = 80 gives b ≈ 0.055. With
                // at least one boundary point, inner b stays within [0, 1).
                if(k>n-boundaryPoints) b = 0.01;
                else b=1.0-Math.Sqrt(k-0)/Math.Sqrt(n-(boundaryPoints+1)/2.0);
                
                double r=6.28318530718 * (k/phi);
                while(r>6.28318530718) r-=6.28318530718;
                TelCon.FutureCalPointsAltAzArray[k - 1, 0] = r;
                TelCon.FutureCalPointsAltAzArray[k - 1, 1] = b * (1.570796326795 - LowAllim) + LowAllim;
            }
            
            // Sorting by azimuth makes the gap sum below telescope to (largest − smallest
            // azimuth)/(n − 1). It also gives the order that CalPointsCal keeps for northern sites
            // with CurrentAz below pi.
            SortArrayUp(n);

            for (int i = 0; i < n - 1; i++)
            {
                av += TelCon.FutureCalPointsAltAzArray[i + 1, 0] - TelCon.FutureCalPointsAltAzArray[i, 0];
            }
            // For n = 1 there are no gaps and 0 is returned. With a zero spacing, AdjustCalPoints
            // removes every point below its floor instead of lifting it.
            if (n > 1) av /= n - 1;

            return av;
        }

        /// <summary>
        /// Bubble sort of rows 0..len-1 by ascending azimuth, moving each altitude with its
        /// azimuth. It makes len full passes with no early exit, so it does about len² comparisons
        /// and leaves rows from len onward untouched. Equal azimuths are never swapped, so they
        /// keep their relative order.
        /// </summary>
        void SortArrayUp(int len)
        {
            double sw1, sw2;

            for (int j = 0; j < len; j++)
            {
                for (int i = 0; i < len - 1; i++)
                {
                    if (TelCon.FutureCalPointsAltAzArray[i, 0] > TelCon.FutureCalPointsAltAzArray[i + 1, 0])
                    {
                        sw1 = TelCon.FutureCalPointsAltAzArray[i + 1, 0];
                        sw2 = TelCon.FutureCalPointsAltAzArray[i + 1, 1];

                        TelCon.FutureCalPointsAltAzArray[i + 1, 0] = TelCon.FutureCalPointsAltAzArray[i, 0];
                        TelCon.FutureCalPointsAltAzArray[i + 1, 1] = TelCon.FutureCalPointsAltAzArray[i, 1];
                        TelCon.FutureCalPointsAltAzArray[i, 0] = sw1;
                        TelCon.FutureCalPointsAltAzArray[i, 1] = sw2;
                    }
                }
            }

        }

        /// <summary>
        /// Same as SortArrayUp with the comparison reversed, giving descending azimuth. Equal
        /// azimuths keep their order.
        /// </summary>
        void SortArrayDown(int len)
        {
            double sw1, sw2;

            for (int j = 0; j < len; j++)
            {
                for (int i = 0; i < len - 1; i++)
                {
                    if (TelCon.FutureCalPointsAltAzArray[i, 0] < TelCon.FutureCalPointsAltAzArray[i + 1, 0])
                    {
                        sw1 = TelCon.FutureCalPointsAltAzArray[i + 1, 0];
                        sw2 = TelCon.FutureCalPointsAltAzArray[i + 1, 1];

                        TelCon.FutureCalPointsAltAzArray[i + 1, 0] = TelCon.FutureCalPointsAltAzArray[i, 0];
                        TelCon.FutureCalPointsAltAzArray[i + 1, 1] = TelCon.FutureCalPointsAltAzArray[i, 1];
                        TelCon.FutureCalPointsAltAzArray[i, 0] = sw1;
                        TelCon.FutureCalPointsAltAzArray[i, 1] = sw2;
                    }
                }
            }
        }

        /// <summary>
        /// Sorts ascending, then rotates the list so it starts at the first azimuth above pi.
        /// Example in degrees: [10, 100, 200, 300] gives zp = 2 and becomes [200, 300, 10, 100].
        /// When zp is 0 (every azimuth above pi) or len (none above), the rotation leaves the
        /// sorted order unchanged.
        /// </summary>
        void SortArray180Up(int len)
        {                       
            SortArrayUp(len);            
            int zp=0;
            for(zp=0; zp<len;zp++)
            {
                if(TelCon.FutureCalPointsAltAzArray[zp, 0] > 3.14159265359)
                {                   
                    break;
                }
            }
            
            // Rows before zp are saved here because the move loop below overwrites them starting
            // at row 0.
            double[,] tmpp=new double[zp,2];
            
            int i=0, j=0;

            while(i<zp)
            {
                tmpp[i, 0] = TelCon.FutureCalPointsAltAzArray[i, 0];
                tmpp[i, 1] = TelCon.FutureCalPointsAltAzArray[i, 1];
                i++;
            }

            j = 0;
            for(i=zp; i<len; i++)
            {
                TelCon.FutureCalPointsAltAzArray[j, 0] = TelCon.FutureCalPointsAltAzArray[i, 0];
                TelCon.FutureCalPointsAltAzArray[j, 1] = TelCon.FutureCalPointsAltAzArray[i, 1];
                j++;
            }

            for(i=0; i<zp; i++)
            {
                TelCon.FutureCalPointsAltAzArray[j, 0] = tmpp[i, 0];
                TelCon.FutureCalPointsAltAzArray[j, 1] = tmpp[i, 1];
                j++;
            }

        }

        /// <summary>
        /// Mirror of SortArray180Up: sorts descending, then rotates so the list starts at the first
        /// azimuth below pi. Example in degrees: [300, 200, 100, 10] gives zp = 2 and becomes [100,
        /// 10, 300, 200]. A zp of 0 or len leaves the sorted order unchanged.
        /// </summary>
        void SortArray180Down(int len)
        {

            SortArrayDown(len);//all from 360 to 1
            int zp = 0;
            for (zp = 0; zp < len; zp++)
            {
                if (TelCon.FutureCalPointsAltAzArray[zp, 0] < 3.14159265359)//first less than 180
                {                    
                    break;
                }
            }

            // Holds the rows at or above pi while the rows below pi are moved to the front.
            double[,] tmpp=new double[zp,2];

            int i = 0, j = 0;

            while (i < zp)//all greater than 180
            {
                tmpp[i, 0] = TelCon.FutureCalPointsAltAzArray[i, 0];
                tmpp[i, 1] = TelCon.FutureCalPointsAltAzArray[i, 1];
                i++;
            }

            j = 0;
            for (i = zp; i < len; i++) //from that less than 180 to the end
            {
                TelCon.FutureCalPointsAltAzArray[j, 0] = TelCon.FutureCalPointsAltAzArray[i, 0];
                TelCon.FutureCalPointsAltAzArray[j, 1] = TelCon.FutureCalPointsAltAzArray[i, 1];
                j++;
            }

            for (i = 0; i < zp; i++)//and the rest
            {
                TelCon.FutureCalPointsAltAzArray[j, 0] = tmpp[i, 0];
                TelCon.FutureCalPointsAltAzArray[j, 1] = tmpp[i, 1];
                j++;
            }
        }
    } 
}
