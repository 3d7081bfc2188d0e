using System;
using System.IO;

namespace UCAC3NS
{
    class UCAC3
    {
        /// <summary>
        /// Record layout: RA and south polar distance as two Int32 values in milliarcseconds, then
        /// magnitude and the two proper motions as three Int16 values: 4+4+2+2+2 = 14. Every Read*
        /// sequence in this class must read in this order.
        /// </summary>
        private const int SizeOfUCAC3PSType = 14;												// size of the UCAC3 PS record (bytes)
        /// <summary>
        /// All degree/radian conversions in this class use this constant, so they round-trip with
        /// each other but differ slightly from results built on Math.PI.
        /// </summary>
        private const double pi = 3.141592654;
        internal static string UCAC3CatDir = MyUtils.CNST.CymeRaDataPath + "UCAC3PS\\";
        /// <summary>
        /// First index is the zone (whole degrees of south polar distance, 0..180), second is the
        /// RA degree (0..360). Each entry is a record position inside that zone's file.
        /// </summary>
        internal int[,] PSIndex = new int[181, 361];									// index to read PS catalog files

        internal static bool IsLinux
        {
            get
            {
                int p = (int)Environment.OSVersion.Platform;
                return (p == (int)PlatformID.Unix) || (p == (int)PlatformID.MacOSX) || (p == 128);
            }
        }

        private class ProjectionType
        {
            internal double RARad;
            internal double DecRad;
            internal double CosRA;
            internal double SinRA;
            internal double CosDec;
            internal double SinDec;
            internal double PScale;
            internal double OrientRad = 0d;
        }

        /// <summary>
        /// Example: 54,000,000 mas × MAS2Degs = 15 degrees.
        /// </summary>
        private double MAS2Degs = 1d / 3600d / 1000d;									// convert milliarcsec to degrees, multiply by this
        /// <summary>
        /// One hour of RA is 15 degrees, so 54,000,000 mas × MAS2Hrs = 1 hour.
        /// </summary>
        private double MAS2Hrs = 1d / 3600d / 15d / 1000d;									// convert millarcesce to hours, multiply by this		
        private ProjectionType Projection = new ProjectionType();									// Projection data for relative projections

        /// <summary>
        /// UCAC3CatDir is static, so switching the separator here affects every instance.
        /// </summary>
        internal UCAC3() // constructor 
        {									// linux platform, reassign the data files
            if (IsLinux)
                UCAC3CatDir = MyUtils.CNST.CymeRaDataPath + "UCAC3PS/";
            for (int j = 0; j < PSIndex.GetLength(1); j++)
                for (int i = 0; i < PSIndex.GetLength(0); i++)
                    PSIndex[i, j] = 0;
        }

        /// <summary>
        /// Dumps a zone file as CSV text: index, RA in degrees, declination in degrees, magnitude
        /// and the two raw proper motions. The loop has no end test; the end-of-stream exception
        /// from BinaryReader ends it, and the empty catch then falls through to closing the writer.
        /// </summary>
        private void UnCompressUCAC3File(string FullFileName, string NewFileName)
        {
            FileStream fs = null;										// open the file for reading decompressed
            BinaryReader br = null;
            try
            {
                fs = new FileStream(FullFileName, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
            }
            catch
            {
                MyUtils.MyUtil.MessageBoxShow("UCAC3 file not found !!!", "", 8);
                return;
            }

            double RA, Spd, Mag;
            long lRA, lSPD, lPMRA, lPMDEC;
            int lMag, Num = 0;

            StreamWriter sw = new StreamWriter(NewFileName);
            try
            {
                while (true)
                {
                    lRA = br.ReadInt32();
                    RA = lRA * MAS2Degs;
                    lSPD = br.ReadInt32();
                    // South polar distance minus 90 degrees is declination. Example: 324,000,000
                    // mas is 90 degrees, so declination 0.
                    Spd = lSPD * MAS2Degs - 90d;
                    lMag = br.ReadInt16();
                    Mag = lMag / 1000d;
                    lPMRA = br.ReadInt16();
                    lPMDEC = br.ReadInt16();
                    sw.WriteLine(Num.ToString() + "," + RA.ToString() + "," + Spd.ToString() + "," + Mag.ToString() + "," + lPMRA.ToString() + "," + lPMDEC.ToString());
                    Num++;
                }
            }
            catch
            {
            }
            sw.Close();

        }


        internal void ReadPSCatByZone(int Zone, UCAC3PSType[] Cat, ref int NumCat)
        {
            string FullFileName;
            FileStream fs = null;
            BinaryReader br = null;

            FullFileName = UCAC3CatDir + MakeFileName(Zone);							// get the expected file name
            try
            {
                fs = new FileStream(FullFileName, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
            }
            catch
            {
                MyUtils.MyUtil.MessageBoxShow("UCAC3 file not found !!!", "", 8);
                return;
            }

            try
            {
                while (true)
                {
                    Cat[NumCat].RAMas = br.ReadInt32();
                    Cat[NumCat].SPDMas = br.ReadInt32();
                    Cat[NumCat].Mag = br.ReadInt16();
                    Cat[NumCat].PMRAmas = br.ReadInt16();
                    Cat[NumCat].PMDECmas = br.ReadInt16();
                    NumCat = NumCat + 1;
                }
            }
            catch
            {
            }
            br.Close();
        }

        internal void ReadPSIndex()
        {	// read in the index file -- this will tell us how far to seek in the file to get the zone and RA we want
            string FullFileName;
            FileStream fs = null;
            BinaryReader br = null;
            int x = 0, y = 0;

            FullFileName = UCAC3CatDir + "Index.UC3";									// the index file is called Index.UC3

            try
            {
                fs = new FileStream(FullFileName, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
            }
            catch
            {
                MyUtils.MyUtil.MessageBoxShow("Index.UC3 file not found !!!", "", 8);
                return;
            }
            try
            {
                // RA degree is the outer loop and zone the inner one, so Index.UC3 must store all
                // zones for RA 0, then all zones for RA 1, and so on.
                for (y = 0; y < PSIndex.GetLength(1); y++)
                    for (x = 0; x < PSIndex.GetLength(0); x++)
                    {
                        int Num = br.ReadInt32();
                        PSIndex[x, y] = Num;
                    }
            }
            catch
            {
                MyUtils.MyUtil.MessageBoxShow("Exceptionin  ReadPSIndex .. x=" + x.ToString() + " y=" + y.ToString(), "", 8);
            }
            br.Close();
            // After a complete read the loop variables end at x = 181 and y = 361, so any smaller
            // value means reading stopped early.
            if ((x < PSIndex.GetLength(0)) || (y < PSIndex.GetLength(1)))
            {
                MyUtils.MyUtil.MessageBoxShow("Didnt' read complete Index.UC3... x=" + x.ToString() + " y=" + y.ToString(), "", 8);
            }
        }

        /// <summary>
        /// Reads records Rec1 up to but not including Rec2. Cat[NumCat] is filled before the
        /// magnitude test and NumCat only advances when the star passes, so a rejected record's
        /// slot is overwritten by the next one. Cat must hold preallocated entries with one spare
        /// slot beyond the accepted stars.
        /// </summary>
        internal void ReadPSRecords(string FullFileName, int Rec1, int Rec2, UCAC3PSType[] Cat, ref int NumCat, int MagLim)
        {
            int FileLen, RecLen, MaxRec, Rdx;

            // open the file
            FileStream fs = null;
            BinaryReader br = null;
            try
            {
                fs = new FileStream(FullFileName, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
            }
            catch
            {
                MyUtils.MyUtil.MessageBoxShow("Index.UC3 file not found !!!", "", 8);
                return;
            }

            RecLen = SizeOfUCAC3PSType;									// size of each record
            FileLen = (int)fs.Length;									// read in the record
            MaxRec = FileLen / RecLen;									// total number of records in this file
            if (MaxRec > 0)
            {
                int R1, R2;
                R1 = Rec1;
                // Both bounds are clamped to the record count, so a start past the end gives an
                // empty loop rather than a seek past end of file.
                if (Rec1 > MaxRec) R1 = MaxRec;
                R2 = Rec2;
                if (Rec2 > MaxRec) R2 = MaxRec;
                for (Rdx = R1; Rdx < R2; Rdx++)
                {
                    br.BaseStream.Seek(Rdx * RecLen, SeekOrigin.Begin);
                    Cat[NumCat].RAMas = br.ReadInt32();
                    Cat[NumCat].SPDMas = br.ReadInt32();
                    Cat[NumCat].Mag = br.ReadInt16();
                    Cat[NumCat].PMRAmas = br.ReadInt16();
                    Cat[NumCat].PMDECmas = br.ReadInt16();
                    if (Cat[NumCat].Mag <= MagLim)
                        NumCat = NumCat + 1;
                }
            }

            br.Close();
        }

        internal void ReadPSSubCat(int Zone, int RADeg0, int RADeg1, int MagLim, UCAC3PSType[] Cat, ref int NumCat)
        {
            // A zero at [10,10] is taken to mean the index has not been loaded. If loading fails
            // it stays zero and the load is retried on the next call.
            if (PSIndex[10, 10] == 0)
                ReadPSIndex();							// be sure have PS zone index file loaded
            int Rec1, Rec2;
            Rec1 = PSIndex[Zone, RADeg0] + 1;									// effectively, add 1 to PSIndex[Zone,RADeg1], because the the record is RADeg1 + 1, which we want too
            Rec2 = PSIndex[Zone, RADeg1];
            // RA up to 360 means "to the end of the zone file". The large value is clamped to the
            // file's record count in ReadPSRecords.
            if (RADeg1 > 359) Rec2 = 99999999;
            string CurFileName;
            CurFileName = UCAC3CatDir + MakeFileName(Zone);
            ReadPSRecords(CurFileName, Rec1, Rec2, Cat, ref NumCat, MagLim);
        }

        /// <summary>
        /// Requires SetUpProjection to have been called first; otherwise PScale is 0 and every
        /// Xcen/Ycen is 0. Cat entries must already exist, because only their fields are assigned.
        /// </summary>
        internal void MakeUCAC3Catalog(double Epoch, double RARad0, double DecRad0, double RadRad, double MaxMag, StarListType[] Cat, int MaxStars, ref int NumCat)
        {
            // The catalog stores magnitudes in thousandths. Example: MaxMag 12.5 becomes 12500.
            int MagLim = (int)(MaxMag * 1000d);											// magnitude limit for searching
            UCAC3PSType[] UCAC3Cat = new UCAC3PSType[MaxStars];							// to get UCAC3 stars
            double RA = 0, Dec = 0;
            int i;
            double X = 0, Y = 0;

            MakeUCAC3Cat(RARad0, DecRad0, RadRad, MagLim, UCAC3Cat, ref NumCat, MaxStars);
            for (i = 0; i < NumCat; i++)
            {
                UCAC3ToRad(UCAC3Cat[i], Epoch, ref RA, ref Dec);
                Project(RA, Dec, ref X, ref Y);
                Cat[i].RARad = RA;
                Cat[i].DecRad = Dec;
                // Intensity receives the magnitude in magnitudes, not a flux.
                Cat[i].Intensity = UCAC3Cat[i].Mag / 1000d;
                Cat[i].Xcen = X;
                Cat[i].Ycen = Y;
            }
        }
        /// <summary>
        /// Traces a circle of radius RadRad around the centre and records, for each one-degree zone
        /// it crosses, the lowest and highest RA touched. It then reads those RA strips from the
        /// zone files, sorts them brightest first, and keeps the stars within RadRad of the centre,
        /// up to MaxStars.
        /// </summary>
        internal void MakeUCAC3Cat(double RARad0, double DecRad0, double RadRad, int MagLim, UCAC3PSType[] Cat, ref int NumCat, int MaxStars)
        {
            double Theta = 0, Phi = 0, PhiR, Decangle, deltaRadian;
            Vect3 Center = new Vect3();
            Vect3 P = new Vect3();
            double wayback;
            Vect3 TPCord = new Vect3();      // two dimensional cord of tangent plane.
            Vect3 TPCord2 = new Vect3();
            double cc, ss, w, m, y;
            int l, hz;
            double[] TopArray = new double[180];
            double[] BotArray = new double[180];
            int E;
            // Every record read from every strip must fit here before the radius filter runs,
            // because ReadPSRecords does not check the array length.
            UCAC3PSType[] UCAC3Cat = new UCAC3PSType[100000];													// pretty big since we may need them all....
            int UCAC3NumCat = 0;										// how many stars there are

            for (int i = 0; i < 100000; i++)										// set up the structure
            {
                UCAC3Cat[i] = new UCAC3PSType();
            }

            // Only one wrap is applied, so RARad0 must lie within one turn of [0, 2π).
            if (RARad0 >= 360d * pi / 180d) RARad0 -= 360d * pi / 180d;
            if (RARad0 < 0) RARad0 += 360d * pi / 180d;
            // Top and Bot both start at the centre RA. A zone the border never reaches keeps them
            // equal, and that is how it is skipped below. Any zone that is reached has a range
            // that includes the centre RA.
            for (E = 0; E < 180; E++)
            {
                // initialize the zoneArray
                TopArray[E] = RARad0;
                BotArray[E] = RARad0;
            }
            // With this step, neighbouring border points are RadRad × deltaRadian = 0.005 rad
            // (about 0.29°) apart. That is less than the 1° zone height, so no zone between the
            // circle's lowest and highest declination is missed.
            deltaRadian = 0.005 / RadRad;												// each piece of the border of the search region is this far apart in radians                            
            // For small radii the step is capped. Example: radius 0.01 rad gives 0.5, which is
            // capped to 0.05, so about 126 border points are used.
            if (deltaRadian > 0.05) deltaRadian = 0.05;									// limit this, or the catalog probably won't find the stars we need because we search in a grid 


            #region we go around the border finding the upppermost and lowermost coordinates

            // SphericaltoRect takes colatitude measured from +Z, not declination.
            double CenPhi = pi / 2d - DecRad0;
            double RACen = RARad0;
            SphericaltoRect(CenPhi, RACen, ref Center);
            // TPCord and TPCord2 are unit vectors perpendicular to the centre. The cos/sin mix
            // below therefore moves along a circle RadRad away from the centre in the tangent
            // plane.
            TangentPlane(Center, ref TPCord, ref TPCord2);
            for (cc = 0; cc < 2 * pi; cc += deltaRadian)												// each 2D space has this many segments
            {
                ss = Math.Cos(cc);											// ss is the angle the plane is rotated (xycord is x or y)
                w = Math.Sin(cc);
                P.X = Center.X + RadRad * (ss * TPCord.X + w * TPCord2.X);			// this is the point w/ f/d rotation
                P.Y = Center.Y + RadRad * (ss * TPCord.Y + w * TPCord2.Y);			// this is the point w/ f/d rotation
                P.Z = Center.Z + RadRad * (ss * TPCord.Z + w * TPCord2.Z);			// this is the point w/ f/d rotation
                // Theta comes back as colatitude and Phi as RA in [0, 2π). Because both come from
                // angles, the point does not need to be on the unit sphere.
                RecttoSpherical(P, 1, ref Theta, ref Phi);							// get in RADIANS spherical coord
                // the angle Theta in the this formula 
                // is from the top of the dec sphere.  conver 
                // it to a angle from the center of the sphere
                m = Phi;
                PhiR = (0.5 * pi) - Theta;									// convert to angle from center of sphere line 
                Decangle = RadtoDeg(PhiR);									// convert Decangle to degrees
                // The zone number is the south polar distance in whole degrees. Example: dec -89.5
                // gives 0, dec +10.2 gives 100.
                hz = (int)(Decangle + 90);									// reference numbers 0-179
                // A border point more than half a turn from the centre RA is shifted by 2π to the
                // centre's side, so min/max give one continuous range. Example: centre 359°, point
                // 1° becomes 361°, which leaves Bot above 2π.
                if (Math.Abs(m - RARad0) >= 180d * pi / 180d)
                {
                    if (RARad0 < 180d * pi / 180d && m >= 180d * pi / 180d)
                        m -= 360d * pi / 180d;
                    if (RARad0 >= 180d * pi / 180d && m < 180d * pi / 180d)
                        m += 360d * pi / 180d;
                }

                TopArray[hz] = Min(TopArray[hz], m);			// need to find upper and lower bounds for the ra of zone
                BotArray[hz] = Max(BotArray[hz], m);
            }

            // A negative colatitude means the circle runs past the +Z pole. Example: centre dec
            // 89° with radius 2° gives y = -1°, so zone 179 is opened to the full RA range.
            y = CenPhi - RadRad;
            if (y <= 0d)
            {
                wayback = (int)(-y * (180d / pi));							// we want this many degrees back
                for (l = 0; l < wayback; l++)
                {
                    hz = (179 - l);										// go back this many zones
                    TopArray[hz] = 0;											// just make whole angle to OpenArray
                    BotArray[hz] = 360d * pi / 180d;
                }
            }

            // Zone 179 is the 89°..90° declination strip.
            if (RadtoDeg(Math.Abs(y)) <= 1d)
            {// cover whole ra when area around south pole
                TopArray[179] = 0d;
                BotArray[179] = 360d * pi / 180d;
            }
            y = CenPhi + RadRad;
            if (y > pi)
            {
                wayback = (int)((y - pi) * (180d / pi));					// we want this many degrees forward
                for (l = 0; l < wayback; l++)
                {
                    hz = (l);													// go back this many zones
                    TopArray[hz] = 0;											// this is the entire ra for that zone
                    BotArray[hz] = 360d * pi / 180d;
                }
            }
            // Zone 0 is the -90°..-89° declination strip.
            if (RadtoDeg(Math.Abs(y - pi)) <= 1d)
            {// cover whole ra when area aroung north pole
                TopArray[0] = 0d;
                BotArray[0] = 360d * pi / 180d;
            }

            #endregion

            for (hz = 0; hz < 180; hz++)
            {
                // Only zones reached by the border differ here; the small border step guarantees
                // every zone between the extremes is reached.
                if (!(TopArray[hz] == BotArray[hz])) // if we have a strip which needs to be added, the two should never equal 
                {
                    // A negative Top comes from the wrap above. Example: Top -2.3°, Bot 3.4° reads
                    // 357..360 and 0..4.
                    if (TopArray[hz] < 0)											// if we did wrap, we can just do affirmative numbers now
                    {
                        int RA0, RA1;
                        // Truncating toward zero lowers the start degree, so the partial first
                        // degree is included.
                        RA0 = (int)(360d + (RadtoDeg(TopArray[hz])));				// want to go up to the lower bound of the top strip(360 comes from the problem of having negative values-- we just subtract this back down the road)
                        RA1 = 360;
                        ReadPSSubCat(hz, RA0, RA1, MagLim, UCAC3Cat, ref UCAC3NumCat);

                        RA0 = (int)(0);											// and read from here down to the RA lower bound			
                        // Adding 1 before truncating raises the end degree, so the partial last
                        // degree is included. Example: 3.4° gives 4.
                        RA1 = (int)(1 + (RadtoDeg(BotArray[hz])));
                        if (RA1 > 360) RA1 = 360;
                        ReadPSSubCat(hz, RA0, RA1, MagLim, UCAC3Cat, ref UCAC3NumCat);
                    }
                    if (BotArray[hz] > 2 * pi)
                    {										// this takes care of wrapping to the other side of the sphere
                        int RALo, RAHi;
                        RALo = (int)(RadtoDeg(TopArray[hz]));											// starting point for this strip 
                        RAHi = 360;
                        ReadPSSubCat(hz, RALo, RAHi, MagLim, UCAC3Cat, ref UCAC3NumCat);
                        RALo = 0;
                        // The part beyond 2π is read from the start of the zone. Example: Bot
                        // 361.5° gives 0..2.
                        RAHi = (int)(1 + (RadtoDeg(BotArray[hz]) - 360));
                        if (RAHi > 360) RAHi = 360;
                        ReadPSSubCat(hz, RALo, RAHi, MagLim, UCAC3Cat, ref UCAC3NumCat);
                    }
                    if ((TopArray[hz] >= 0) && BotArray[hz] <= 2 * pi)
                    {			// the normal case
                        int RALo, RAHi;
                        RALo = (int)(RadtoDeg(TopArray[hz]));											// starting point for this strip 
                        RAHi = (int)(1 + RadtoDeg(BotArray[hz]));
                        if (RAHi > 360) RAHi = 360;
                        ReadPSSubCat(hz, RALo, RAHi, MagLim, UCAC3Cat, ref UCAC3NumCat);
                    }
                }
            }
            // Sorting before the radius test makes the MaxStars cap keep the brightest stars.
            SortMag(UCAC3Cat, UCAC3NumCat);
            NumCat = 0;
            double raR = 0, decR = 0, dist = 0;
            Vect3 pos0 = new Vect3();
            for (l = 0; l < UCAC3NumCat; l++)
            {
                raR = MasToRad(UCAC3Cat[l].RAMas);
                // South polar distance measured from π gives colatitude from +Z. Example: SPD 180°
                // gives 0, the +Z pole.
                decR = pi - MasToRad(UCAC3Cat[l].SPDMas);
                SphericaltoRect(decR, raR, ref pos0);
                // Dist is the chord between unit vectors, compared with the radius in radians. For
                // small radii they nearly agree: 0.1 rad is a chord of 0.09996.
                dist = Dist(Center, pos0);
                if (dist < RadRad && NumCat < MaxStars)
                {  // only take the stars within the search radius
                    // The entry is shared with the work buffer, not copied.
                    Cat[NumCat] = UCAC3Cat[l];
                    NumCat++;
                }
            }
        }
        #region Utility
        string CatEntryToString(UCAC3PSType u)
        {
            double RAhrs = u.RAMas * MAS2Hrs;
            double deg = u.SPDMas * MAS2Degs - 90d;
            double Mag = u.Mag / 1000d;
            return RAhrs.ToString() + "," + deg.ToString() + "," + Mag.ToString() + "," + u.PMRAmas.ToString() + "," + u.PMDECmas.ToString();
        }
        /// <summary>
        /// Searches 0.002 rad (about 0.11°) around the point with no practical magnitude limit
        /// (99.999). Positions are catalog positions, with no proper motion applied. DistRad is a
        /// chord length; when nothing is found it is 1e30 and the result is null.
        /// </summary>
        internal UCAC3PSType FindNearestStar(double RARad0, double DecRad0, ref double DistRad)
        {
            UCAC3PSType[] Cat = new UCAC3PSType[5000];
            int NumCat = 0;
            int i;
            double RA = 0, Dec = 0;

            MakeUCAC3Cat(RARad0, DecRad0, 0.002, 99999, Cat, ref NumCat, 5000);
            double Phi0 = pi / 2d - DecRad0;
            double RA0 = RARad0;
            Vect3 pos0 = new Vect3();
            SphericaltoRect(Phi0, RA0, ref pos0);
            int BestIndex = -1;
            double BestDist = 1e30;

            for (i = 0; i < NumCat; i++)
            {
                CatPosToRad(Cat[i].RAMas, Cat[i].SPDMas, ref RA, ref Dec);
                double Phi = pi / 2d - Dec;
                double R = RA;
                Vect3 pos1 = new Vect3();
                SphericaltoRect(Phi, R, ref pos1);
                double d = Dist(pos0, pos1);
                if (d < BestDist)
                {
                    BestDist = d;
                    BestIndex = i;
                }
            }
            DistRad = BestDist;
            if (BestIndex >= 0)
                return Cat[BestIndex];
            return null;
        }
        #endregion

        internal double MasToDeg(int Mas)
        {
            return Mas / 3600d / 1000d;
        }

        internal double MasToRad(int Mas)
        {
            return pi / 180d * (Mas / 3600d / 1000d);
        }

        internal double RadToMas(double Rad)
        {
            return Rad * (180d / pi) * 3600d * 1000d;
        }

        /// <summary>
        /// Reads the three digits after the leading letter. Example: "Z123.UC3" gives 123.
        /// </summary>
        internal int GetZone(string FileName)
        {
            string ZStr = FileName.Substring(1, 3);
            int Zone = Convert.ToInt32(ZStr);
            return Zone;
        }

        /// <summary>
        /// Zero-pads to three digits. Example: zone 5 gives "Z005.UC3".
        /// </summary>
        internal string MakeFileName(int Zone)
        {
            string ZStr = Zone.ToString();													// String form
            if (ZStr.Length < 3) ZStr = "0" + ZStr;
            if (ZStr.Length < 3) ZStr = "0" + ZStr;
            return "Z" + ZStr + ".UC3";
        }

        private double Min(double A, double B)
        {
            if (B < A)
                return B;
            return A;
        }

        private double Max(double A, double B)
        {
            if (B > A)
                return B;
            return A;
        }

        internal double RadtoDeg(double Rad)
        {
            return Rad * (180d / pi);
        }

        internal double DegtoRad(double Deg)
        {
            return Deg * (pi / 180d);
        }
        internal void CatPosToRad(double RAMas, double SPDMas, ref double RARad, ref double DecRad)
        {// Convert to radians
            RARad = pi / 180d * RAMas / 3600d / 1000d;									// radians
            DecRad = pi / 180d * (SPDMas / 3600d / 1000d - 90d);			// radians
        }

        /// <summary>
        /// Proper motions are in mas per year and are applied linearly from year 2000. The RA
        /// motion is on the sky, so it is divided by cos(dec) to get an RA change. Example: 100
        /// mas/yr over 10 years at dec 60° adds 2000 mas of RA.
        /// </summary>
        internal void UCAC3ToRad(UCAC3PSType UCAC3, double Epoch, ref double RARad, ref double DecRad)
        {
            double Eps = Epoch - 2000;
            // Adding to south polar distance moves a positive declination motion northward.
            double spd = UCAC3.SPDMas + UCAC3.PMDECmas * Eps;
            DecRad = pi / 180d * (spd / 3600d / 1000d - 90d);			// radians
            double cosdec = Math.Cos(DecRad);
            if (cosdec < 0.0001) cosdec = 0.0001;							// avoid infinity
            // RA is not wrapped, so results near 0 or 360° can fall slightly outside [0, 2π).
            double ra = UCAC3.RAMas + UCAC3.PMRAmas * Eps / cosdec;
            RARad = pi / 180d * ra / 3600d / 1000d;                                           // radians

        }
        internal void RadToCatPos(double RARad, double DecRad, ref double RAMas, ref double SPDMas)
        {// convert from RA & Dec in radians to UCAC3 format
            RAMas = 3600d * 1000d * (180d / pi) * RARad;							// thousandths of arcsec
            SPDMas = (DecRad * (180d / pi) + 90d) * 3600d * 1000d;							// thousandths of arcsec south polar dist (SPD)
        }

        /// <summary>
        /// Comb sort in ascending RA. The gap shrinks by 1.3 until it reaches 1, and at gap 1 a
        /// swap steps back one place, so the final pass works like insertion sort.
        /// </summary>
        internal void SortRA(UCAC3PSType[] Cat, int NumCat)
        {
            int h = (NumCat - 1) / 2;
            while (h != 0)
            {
                int I = h;
                while (true)
                {
                    int J = I - h;
                    if (Cat[J].RAMas > Cat[I].RAMas)
                    {
                        UCAC3PSType temp = Cat[J];
                        Cat[J] = Cat[I];	// Exchange the elements	
                        Cat[I] = temp;
                        if (h == 1)
                        {				// If h=1, bubbling back is needed.
                            if (J > 0) I = J - 1;
                        }
                    }
                    I = I + 1;
                    if (I > NumCat - 1) break;
                }
                h = (int)(h / 1.3);
            }
        }

        internal void SortMag(UCAC3PSType[] Cat, int NumCat)
        {										// sort to brightest stars first
            // Ascending order of milli-magnitudes, so smaller values (brighter stars) come first.
            int h = (NumCat - 1) / 2;
            while (h != 0)
            {
                int I = h;
                while (true)
                {
                    int J = I - h;
                    if (Cat[J].Mag > Cat[I].Mag)
                    {
                        UCAC3PSType temp = Cat[J];
                        Cat[J] = Cat[I];	// Exchange the elements	
                        Cat[I] = temp;
                        if (h == 1)
                        {				// If h=1, bubbling back is needed.
                            if (J > 0) I = J - 1;
                        }
                    }
                    I = I + 1;
                    if (I > NumCat - 1) break;
                }
                h = (int)(h / 1.3);
            }
        }
        //
        // vector and coordinate math Stuff
        //
        private void TangentPlane(Vect3 P, ref Vect3 t1, ref Vect3 t2)
        {
            // returns two normalized perp vectors perpendicular to the vector P
            if (Math.Abs(P.X) > 0.2)
            {                                             // find non-parallel reference pt
                // t1 is built so that t1·P = 0, dividing by a component larger than 0.2. A unit
                // vector always has one, since its largest component is at least 0.577.
                t1.Y = 1;
                t1.Z = 1;
                t1.X = -(P.Y + P.Z) / P.X;
            }
            else if (Math.Abs(P.Y) > 0.2)
            {
                t1.Z = 1;
                t1.X = 1;
                t1.Y = -(P.Z + P.X) / P.Y;
            }
            else if (Math.Abs(P.Z) > 0.2)
            {
                t1.X = 1;
                t1.Y = 1;
                t1.Z = -(P.X + P.Y) / P.Z;
            }
            Normalize(ref t1);                                          // not parallel so take x-product
            // t1 and P are perpendicular unit vectors, so their cross product is a third axis
            // perpendicular to both.
            CrossProduct(t1, P, ref t2);
            Normalize(ref t2);
        }
        private void Normalize(ref Vect3 P)
        {
            // normalizes a 3 dim vector, I think gives unit vector of that point
            double norm;
            norm = Math.Sqrt(Math.Pow(P.X, 2) + Math.Pow(P.Y, 2) + Math.Pow(P.Z, 2));
            // A zero vector is left unchanged instead of dividing by zero.
            if (norm > 0)
            {
                P.X = P.X / norm;
                P.Y = P.Y / norm;
                P.Z = P.Z / norm;
            }
        }
        private void CrossProduct(Vect3 A, Vect3 B, ref Vect3 cp)
        {						// cross product
            cp.X = A.Y * B.Z - A.Z * B.Y;
            cp.Y = A.Z * B.X - A.X * B.Z;
            cp.Z = A.X * B.Y - A.Y * B.X;
        }
        private void AddVectors(Vect3 A, Vect3 B, ref Vect3 av)
        {
            av.X = A.X + B.X;
            av.Y = A.Y + B.Y;
            av.Z = A.Z + B.Z;
        }
        /// <summary>
        /// Straight-line (chord) distance, not arc length.
        /// </summary>
        private double Dist(Vect3 A, Vect3 B)
        {
            return Math.Sqrt(Math.Pow((A.X - B.X), 2) + Math.Pow((A.Y - B.Y), 2) + Math.Pow((A.Z - B.Z), 2));
        }
        private double DotProduct(Vect3 A, Vect3 B)
        {
            return A.X * B.X + A.Y * B.Y + A.Z * B.Z;
        }
        private void RecttoSpherical(Vect3 P, short Tsign, ref double Theta, ref double Phi)
        {
            // Converting from left 3d to
            // spherical right handed

            // Tsign is +1 or -1 to allow the
            // sign of X and Z to be both inverted
            // to get the correct result.

            // Phi is always positive
            // Theta can take a plus or minus value

            double Rho = Math.Sqrt(Math.Pow(P.X, 2) + Math.Pow(P.Y, 2));
            // RA ends in [0, 2π).
            Phi = Atan2(P.Y, P.X); // atan2 looks out for div by zero
            if (Phi < 0) Phi = Phi + 2 * pi;
            if (Phi >= 2 * pi) Phi = Phi - 2 * pi;
            // Colatitude from +Z, in [0, π].
            Theta = Atan2(Rho, P.Z);

            if (Tsign < 0)
            {
                Theta = -Theta;
                Phi = Phi + pi;
                if (Phi > 2 * pi) Phi = Phi - 2 * pi;
            }
        }
        internal void SphericaltoRect(double Theta, double Phi, ref Vect3 P)
        {
            // Converting from left 3d to
            // spherical right handed
            P.X = Math.Cos(Phi) * Math.Sin(Theta);
            P.Y = Math.Sin(Phi) * Math.Sin(Theta);
            P.Z = Math.Cos(Theta);
            Normalize(ref P);
        }
        /// <summary>
        /// Same range as Math.Atan2, (-π, π], with (0,0) giving 0. Example: Y=1, X=-1 gives
        /// atan(-1) + π = 3π/4.
        /// </summary>
        internal double Atan2(double Y, double X)
        {
            double T;
            if (X != 0)
            {
                T = Math.Atan(Y / X);
            }
            else
            {
                if (Y > 0) T = (pi / 2);
                else if (Y < 0) T = -1 * (pi / 2);
                else T = 0;
            }
            if (X < 0)
            {
                if (Y >= 0) T = T + pi;
                if (Y < 0) T = T - pi;
            }
            return T;
        }
        /// <summary>
        /// Orthographic projection about the centre set by SetUpProjection. The result is scaled
        /// without dividing by depth.
        /// </summary>
        internal double Project(double RARad, double DecRad, ref double X, ref double Y)
        {
            Vect3 OrigEarth = new Vect3();
            Vect3 TempEarth = new Vect3();
            Vect3 TempEarth2 = new Vect3();
            double Lon;
            Lon = Math.Cos(DecRad);
            OrigEarth.X = Math.Cos(RARad) * Lon;
            OrigEarth.Y = Math.Sin(RARad) * Lon;
            OrigEarth.Z = Math.Sin(DecRad);
            // Project
            TempEarth.Z = OrigEarth.Z;
            // Rotating by -RA about Z puts the centre's RA on the +X axis.
            TempEarth.X = Projection.CosRA * OrigEarth.X + Projection.SinRA * OrigEarth.Y;
            TempEarth.Y = -Projection.SinRA * OrigEarth.X + Projection.CosRA * OrigEarth.Y;
            TempEarth2.Y = TempEarth.Y;
            // Rotating by the declination brings the centre itself to +X.
            TempEarth2.X = Projection.CosDec * TempEarth.X + Projection.SinDec * TempEarth.Z;
            TempEarth2.Z = -Projection.SinDec * TempEarth.X + Projection.CosDec * TempEarth.Z;
            // The sign flip places increasing RA toward negative X.
            X = -TempEarth2.Y * Projection.PScale;
            Y = TempEarth2.Z * Projection.PScale;
            // Cosine of the angle from the centre. Example: the centre returns 1, and a negative
            // value means the point is on the far hemisphere yet still gets X/Y.
            return TempEarth2.X;
        }
        /// <summary>
        /// Inverse of Project, always returning a point on the near hemisphere.
        /// </summary>
        internal void DeProject(double X, double Y, ref double RARad, ref double DecRad)
        {
            double Temp;
            Vect3 OrigEarth = new Vect3();
            Vect3 TempEarth = new Vect3();
            Vect3 TempEarth2 = new Vect3();
            double Radius;
            double DatAtan2;
            // With PScale 0 the offsets stay 0 and the result is the projection centre.
            if (Projection.PScale != 0)
            {
                OrigEarth.Y = (-X) / Projection.PScale;
                OrigEarth.Z = (Y) / Projection.PScale;
            }
            Temp = 1.0 - (Math.Pow(OrigEarth.Y, 2) + Math.Pow(OrigEarth.Z, 2));
            // Points outside the projected disc are placed on its edge.
            if (Temp >= 0.0)
                OrigEarth.X = Math.Sqrt(Temp);
            else
                OrigEarth.X = 0;
            // Project Inverse
            TempEarth2.Y = OrigEarth.Y;
            TempEarth2.X = Projection.CosDec * OrigEarth.X - Projection.SinDec * OrigEarth.Z;
            TempEarth2.Z = Projection.SinDec * OrigEarth.X + Projection.CosDec * OrigEarth.Z;
            TempEarth.Z = TempEarth2.Z;
            TempEarth.X = Projection.CosRA * TempEarth2.X - Projection.SinRA * TempEarth2.Y;
            TempEarth.Y = Projection.SinRA * TempEarth2.X + Projection.CosRA * TempEarth2.Y;

            // Rectangular to Spherical
            Radius = (Math.Sqrt((Math.Pow(TempEarth.X, 2) + Math.Pow(TempEarth.Y, 2))));
            DatAtan2 = Atan2(TempEarth.Z, Radius);
            DecRad = DatAtan2;

            DatAtan2 = Atan2(TempEarth.Y, TempEarth.X);
            if (DatAtan2 < 0)
                DatAtan2 = DatAtan2 + 2 * pi;
            if (DatAtan2 > 2 * pi)
                DatAtan2 = DatAtan2 - 2 * pi;
            RARad = DatAtan2;
        }
        /// <summary>
        /// PScale is image units per unit of sine of the offset from the centre. Project and
        /// DeProject read these cached values, so call this before either.
        /// </summary>
        internal void SetUpProjection(double RARad0, double DecRad0, double PScale)
        {
            Projection.RARad = RARad0;
            Projection.DecRad = DecRad0;
            Projection.CosRA = Math.Cos(RARad0);
            Projection.SinRA = Math.Sin(RARad0);
            Projection.CosDec = Math.Cos(DecRad0);
            Projection.SinDec = Math.Sin(DecRad0);
            Projection.PScale = PScale;
        }
    }
}
