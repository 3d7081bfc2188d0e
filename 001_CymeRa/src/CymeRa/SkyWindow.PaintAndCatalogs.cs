/*
 * Part of the sky-chart form: it sets and saves pen colours, paints the chart into SkyGraf, and
 * reads star and deep-sky catalogues. PaintPictureBox draws the fixed overlays first: horizon
 * circle, meridian, optional grids, meridian-limit lines, pole, zenith, horizon, constellations
 * and labels. When StarDataChanged or DeepSkyDataChanged is set, it rebuilds the ScreenThing list
 * through the loaders before drawing stars and deep-sky objects. The binary loaders read
 * fixed-length records into StarData and DSOData and correct the J2000 positions to the present
 * date. A nonzero ImpendingPaint makes a paint or loader return early, but only after the first
 * full paint (DrewScreenFirstTime).
 */
namespace Cymera
{
    using TelControlns;
    using MyUtils;
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

   

    public partial class SkyWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Replaces every sky pen with a new Pen of its built-in default colour.
        /// PenOpenClusterColor is the exception: it comes from GetPenColor, given the current pen
        /// and Blue.
        /// </summary>
        private void GetSkyviewColorsDefault()
        {

            TextColor = Color.Red;
            PenSelectBox = new Pen(Color.FromArgb(1, 54, 181));
            PenMoon = new Pen(Color.DarkGray);
            PenNebulaColor = new Pen(Color.DarkOrchid);
            PenPlanNebulaColor = new Pen(Color.Green);
            PenUnknownObjColor = new Pen(Color.DarkGoldenrod);
            PenOpenClusterColor = GetPenColor(PenOpenClusterColor, Color.Blue);
            PenGlobClusterColor = new Pen(Color.DarkCyan);
            PenGalaxyColor = new Pen(Color.DarkRed);

            TrajColorInSun = new Pen(Color.Yellow);
            TrajColor = new Pen(Color.DarkOrange);
            MeridianColor = new Pen(Color.FromArgb(100, 78, 200));
            PoleColor = new Pen(Color.Yellow);
            PenScope = new Pen(Color.Pink);
            PenFOVCircle = new Pen(Color.OrangeRed);
            PenFOVBox = new Pen(Color.Orange);
            PenFOVGuiderPath = new Pen(Color.Orchid);
            PenFOVGuiderPathNoControl = new Pen(Color.DarkGray);
            PenFOVIndicator = new Pen(Color.CornflowerBlue);
            PenDestination = new Pen(Color.CadetBlue);
            PenMaybeDestination = new Pen(Color.Orange);

            PenSat = new Pen(Color.Beige);
            PenSatSun = new Pen(Color.Yellow);
            PenBack = new Pen(Color.Black);
            PenHorizon = new Pen(Color.FromArgb(130, 66, 66));
            PenFlatHorizon = new Pen(Color.Green);
            
            PenStar = new Pen(Color.FromArgb(255, 255, 255));
            PenCalPointUsed = new Pen(Color.Yellow);
            FutureCalPen = new Pen(Color.Orange);
            PenCalPointNotUsed = new Pen(Color.Brown);
            PenConstellations = new Pen(Color.FromArgb(158, 0, 0));
            PenDrawCross = new Pen(Color.Red);
            PenEquator = new Pen(Color.FromArgb(100, 78, 200));
            PenGridLines = new Pen(Color.FromArgb(98, 98, 98));
            PenEcliptic = new Pen(Color.FromArgb(140, 100, 24));
            PenMeridianOverlap = new Pen(Color.Green);
            PenMeridianTrackPast = new Pen(Color.Blue);
            PenCometColor = new Pen(Color.FromArgb(205, 158, 55));
            PenAsteroidColor = new Pen(Color.Green);

            PenWhite = new Pen(Color.White);

        }
        /// <summary>
        /// Turns the comma-separated value stored under NameOfColor in SkyViewColorsFileName into a
        /// colour, clamping each channel to 0..255. For example, "300, -5, 40" gives (255, 0, 40).
        /// A value with fewer than three parts gives Red, and any read or parse exception gives
        /// White, so the 128 starting values are never returned.
        /// </summary>
        private Color GetColorFromFile(System.String NameOfColor)
        {

            int R = 128;
            int G = 128;
            int B = 128;
            try
            {
                string Tmp = MyUtil.GetStringFromFile(NameOfColor, SkyViewColorsFileName);
                string[] tmp2 = Tmp.Split(",".ToCharArray());
                if (tmp2.Length < 3) return Color.Red;
                R = Convert.ToInt32(tmp2[0].Trim());
                G = Convert.ToInt32(tmp2[1].Trim());
                B = Convert.ToInt32(tmp2[2].Trim());
                if (R > 255) R = 255;
                if (G > 255) G = 255;
                if (B > 255) B = 255;
                if (R < 0) R = 0;
                if (G < 0) G = 0;
                if (B < 0) B = 0;
            }
            catch
            {
                return Color.White;
            }
            return Color.FromArgb(R, G, B);
        }
        /// <summary>
        /// Builds one "Name=R,G,B" line from the pen's colour, e.g. "PenMoon=169,169,169". Alpha is
        /// not written, so a translucent pen is stored as opaque.
        /// </summary>
        private string GetPenLineToWrite(System.String Name, Pen p)
        {
            return (Name + "=" + p.Color.R.ToString() + "," + p.Color.G.ToString() + "," + p.Color.B.ToString());
        }

        /// <summary>
        /// Overwrites SkyViewColorsFileName with one GetPenLineToWrite line per pen, in the order
        /// below. GetColorFromFile later splits values of this comma-separated R,G,B shape. An
        /// exception while writing leaves the writer open, because Close is reached only on
        /// success.
        /// </summary>
        private void WriteSkyviewColors()
        {

            System.IO.StreamWriter writer = new System.IO.StreamWriter(SkyViewColorsFileName);

            writer.WriteLine(GetPenLineToWrite("PenSelectBox", PenSelectBox));
            writer.WriteLine(GetPenLineToWrite("PenMoon", PenMoon));
            writer.WriteLine(GetPenLineToWrite("PenNebulaColor", PenNebulaColor));
            writer.WriteLine(GetPenLineToWrite("PenPlanNebulaColor", PenPlanNebulaColor));
            writer.WriteLine(GetPenLineToWrite("PenUnknownObjColor", PenUnknownObjColor));
            writer.WriteLine(GetPenLineToWrite("PenOpenClusterColor", PenOpenClusterColor));
            writer.WriteLine(GetPenLineToWrite("PenGlobClusterColor", PenGlobClusterColor));
            writer.WriteLine(GetPenLineToWrite("PenGalaxyColor", PenGalaxyColor));

            writer.WriteLine(GetPenLineToWrite("TrajColor", TrajColor));
            writer.WriteLine(GetPenLineToWrite("TrajColorInSun", TrajColorInSun));
            writer.WriteLine(GetPenLineToWrite("MeridianColor", MeridianColor));
            writer.WriteLine(GetPenLineToWrite("PoleColor", PoleColor));
            writer.WriteLine(GetPenLineToWrite("PenScope", PenScope));
            writer.WriteLine(GetPenLineToWrite("PenFOVCircle", PenFOVCircle));
            writer.WriteLine(GetPenLineToWrite("PenFOVBox", PenFOVBox));
            writer.WriteLine(GetPenLineToWrite("PenFOVGuiderPath", PenFOVGuiderPath));
            writer.WriteLine(GetPenLineToWrite("PenFOVGuiderPathNoControl", PenFOVGuiderPathNoControl));
            writer.WriteLine(GetPenLineToWrite("PenFOVIndicator", PenFOVIndicator));
            writer.WriteLine(GetPenLineToWrite("PenDestination", PenDestination));
            writer.WriteLine(GetPenLineToWrite("PenMaybeDestination", PenMaybeDestination));
            writer.WriteLine(GetPenLineToWrite("PenSat", PenSat));
            writer.WriteLine(GetPenLineToWrite("PenSatSun", PenSatSun));
            writer.WriteLine(GetPenLineToWrite("PenBack", PenBack));
            writer.WriteLine(GetPenLineToWrite("PenHorizon", PenHorizon));
            writer.WriteLine(GetPenLineToWrite("PenFlatHorizon", PenFlatHorizon));
            writer.WriteLine(GetPenLineToWrite("PenStar", PenStar));
            writer.WriteLine(GetPenLineToWrite("PenCalPointUsed", PenCalPointUsed));
            writer.WriteLine(GetPenLineToWrite("PenConstellations", PenConstellations));
            writer.WriteLine(GetPenLineToWrite("PenDrawCross", PenDrawCross));
            writer.WriteLine(GetPenLineToWrite("PenEquator", PenEquator));
            writer.WriteLine(GetPenLineToWrite("PenGridLines", PenGridLines));
            writer.WriteLine(GetPenLineToWrite("PenEcliptic", PenEcliptic));
            writer.WriteLine(GetPenLineToWrite("PenMeridianOverlap", PenMeridianOverlap));
            writer.WriteLine(GetPenLineToWrite("PenMeridianTrackPast", PenMeridianTrackPast));
            writer.WriteLine(GetPenLineToWrite("PenCometColor", PenCometColor));
            writer.WriteLine(GetPenLineToWrite("PenAsteroidColor", PenAsteroidColor));


            writer.Close();

        }

        /// <summary>
        /// The form's Paint event draws nothing; sky drawing goes into SkyGraf through
        /// PaintPictureBox.
        /// </summary>
        private void SkyWindow_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

        }

        /// <summary>
        /// Repaints the whole chart into SkyGraf. It checks ImpendingPaint three times, so a newer
        /// paint request set while this one runs cancels it, but only once a first full paint has
        /// finished. The object lists are reloaded only when one of the data-changed flags is set;
        /// otherwise the existing ScreenThing list is redrawn.
        /// </summary>
        private void PaintPictureBox()
        {
           
            // FromRepaint is consumed here. A plain repaint draws with the sidereal time of the
            // previous paint (LScreenSiderealTime), so objects do not shift between repaints.
            bool JustRePaint = FromRepaint;
            FromRepaint = false;
            double SideTime = ScreenSiderealTime;
            if (JustRePaint)
                SideTime = LScreenSiderealTime;
            // Cleared before drawing, so any nonzero value seen later in this method was set by a
            // new request during the paint.
            ImpendingPaint = 0;
           
            // Without a graphics surface nothing can be drawn; the sidereal time and flags above
            // have still been consumed.
            if (SkyGraf == null)
            {
                return;
            }
            
            // PenBack is rebuilt from the form's BackColor on every paint, so any colour loaded
            // for it is replaced here.
            PenBack = new Pen(this.BackColor);

            UpdateStarMagLim();
            // Stored for the next repaint, which reads it through JustRePaint.
            LScreenSiderealTime = ScreenSiderealTime;
            if (ImpendingPaint != 0 && DrewScreenFirstTime) return;
            
            // TickCount is in milliseconds; both this value and PaintCntr are only updated here
            // and in the loading branch below.
            LastRePaint = (ulong)System.Environment.TickCount;
            PaintCntr++;
            SkyGraf.Clear(BackColor);
            long StarStime;
            bool Calibrate = true;
            
            //Draw Horizon (The edge of circle)
            SkyGraf.DrawEllipse(PenFlatHorizon, ScreenOffsetX, ScreenOffsetY, SkyLen, SkyLen);

            //Draw Meridian
            SkyGraf.DrawLine(MeridianColor,  SkyLenDiv2 + ScreenOffsetX, 0,  SkyLenDiv2+ScreenOffsetX,  SkyLen);

            //Draw Equatorial Grid
            if (equatorialGridToolStripMenuItem.Checked)
            {
                // Declinations run from -90 to 67.5 in 22.5 degree steps, giving 8 lines; the +90
                // pole itself is drawn by DrawPole.
                for (double Declor = -90; Declor < 90; Declor += 22.5)
                {
                    DrawDeclinationline(Declor * Coords.Deg2Rad);
                }

                // Hour lines run from 0 to 337.5 degrees in 22.5 degree steps, giving 16 lines,
                // each converted to radians.
                for (double HrAz = 0; HrAz < 360; HrAz += 22.5)
                {
                    DrawRightAscensionline(HrAz * Coords.Deg2Rad, PenGridLines);
                }
            }
            
            //Draw AltAz Grid
            if (altAzGridToolStripMenuItem.Checked)
            {
                // Altitude lines use the same -90 to 67.5 set of values as the declination grid.
                for ( double i = -90; i < 90; i += 22.5)
                {
                    DrawAltitudeline(i * Coords.Deg2Rad);
                }
                // Only azimuth values 0, 22.5, 45 and 67.5 are passed here.
                for ( double i = 0; i < 90; i += 22.5)
                {
                    DrawAzimuthline(i * Coords.Deg2Rad);
                }
            }
            if (altAzGridToolStripMenuItem.Checked || equatorialGridToolStripMenuItem.Checked)
            {
                DrawEcliptic();
            }
            //Draw Forbidden mounts
            if (cfg.AlignmentMode == 2)
            {
                double RA;
                // Meridian-limit lines are placed at offsets from the current local sidereal time.
                // For example, with FuzzyMeridianEast 5, FuzzyMeridianWest 10 and
                // TrackPastMeridianOverlap 15, the offsets are -5, 350 (that is, -10) and 335
                // degrees.
                double Fuzzy = cfg.FuzzyMeridianEast * -Coords.Deg2Rad;
                double Fuzzy2 = (360 - cfg.FuzzyMeridianWest) * Coords.Deg2Rad;
                double Fuzzy3 = (360 - cfg.FuzzyMeridianWest - cfg.TrackPastMeridianOverlap) * Coords.Deg2Rad;

                RA = TelCon.LocalSiderealTime;
                DrawRightAscensionline(RA + Fuzzy, PenMeridianOverlap);
                DrawRightAscensionline(RA + Fuzzy2, PenMeridianOverlap);
                DrawRightAscensionline(RA + Fuzzy3, PenMeridianTrackPast);

                // The same three lines are drawn again from the "Under" limits, with the east
                // value also taken from 360 instead of being negated.
                Fuzzy = (360 - cfg.FuzzyMeridianEastUnder) * Coords.Deg2Rad;
                Fuzzy2 = (360 - cfg.FuzzyMeridianWestUnder) * Coords.Deg2Rad;
                Fuzzy3 = (360 - cfg.FuzzyMeridianWestUnder - cfg.TrackPastMeridianOverlap) * Coords.Deg2Rad;

                DrawRightAscensionline(RA + Fuzzy, PenMeridianOverlap);
                DrawRightAscensionline(RA + Fuzzy2, PenMeridianOverlap);
                DrawRightAscensionline(RA + Fuzzy3, PenMeridianTrackPast);
            }

            DrawPole();
            DrawZenith();
            DrawHorizon();

            if (constellationsToolStripMenuItem.Checked)
                DrawConstellations(SideTime);

            // Labels are drawn before the loading step, so they appear even when this paint is
            // cancelled below.
            DrawText();

            if (ImpendingPaint != 0 && DrewScreenFirstTime) return;
         
            // The UCAC3 stars are only used when the view radius is under 4 degrees, so panning a
            // wider view never forces a star reload.
            if ( ucac3 != null && ScreenRadius < Coords.Deg2Rad * 4 )
            {
                TelControlns.Coordinates Tmp = new TelControlns.Coordinates();
                // The screen centre is the middle of the drawing area below the menu.
                Tmp = ScreenXYToRADec(this.Width / 2, (this.Height - MenuHeight) / 2f, Tmp);

                // The star field is reloaded only when the screen centre has moved more than one
                // degree in RA or Dec since the last catalogue read. A move in either axis
                // triggers a reload.
                if ( Math.Abs(LastUCAC3ReadRA - Tmp.HrAz) > Coords.Deg2Rad || Math.Abs(LastUCAC3ReadDec - Tmp.DecAlt) > Coords.Deg2Rad ) // Only change if more than one degree different
                {
                        StarDataChanged = true;

                }
            }

            if (StarDataChanged || DeepSkyDataChanged  )
            {

                if (WhichOrbitWereTracking != 0)
                {
                    if (WhichOrbitWereTracking < 0)
                    {
                        int Tmpn = (0-WhichOrbitWereTracking) - 1;
                        AstClass.GetAsteroidOrbitByLineNumber(Tmpn);
                    }
                    else
                    {
                        int Tmpn = WhichOrbitWereTracking - 1;
                        GetCometOrbitByLineNumber(Tmpn, Tmpn);
                    }
                }
                // Comet and asteroid positions are refreshed before LoadComets and LoadAsteroids
                // copy them into the screen list.
                UpdateCometsRADec();

                try
                {
                    if (AstClass != null)
                    {
                        // With UseStaticTime the asteroid positions follow the fixed StaticTime
                        // instead of the clock. Any exception from this update is discarded and
                        // loading carries on.
                        AstClass.UpdateAsteroidRADec(UseStaticTime ? MyUtils.MyUtil.GetCurrentJulDay(StaticTime) : MyUtils.MyUtil.GetJulDayFromTime(DateTime.Now));
                    }
                }
                catch
                {
                }

                // LoadingFromFiles records the step now running and is set back to empty once
                // every loader has returned.
                LoadingFromFiles = " Starting";
                LastRePaint = (ulong)System.Environment.TickCount;
                // Resetting the count makes each loader below append to a fresh ScreenThing list,
                // starting with the stars.
                HowManyObjects = 0;
                LoadingFromFiles = " LoadStars";
                LoadStars(true);
                LoadingFromFiles = " LoadCalPoints";
                LoadCalPoints();
                LoadingFromFiles = " LoadFutureCalPoints";
                LoadFutureCalPoints();
                LoadingFromFiles = " LoadDeepSky";
                LoadDeepSky(true);
                LoadingFromFiles = " LoadComets";
                LoadComets(true);
                LoadingFromFiles = " LoadAsteroidss";
                LoadAsteroids(true);
                LoadingFromFiles = " LoadPlanets";
                LoadPlanets();
                // Both flags are cleared only after every loader has run. An early return inside
                // LoadStars still reaches this point, with a partial list, so the flags are then
                // kept set for the next paint.
                if (ImpendingPaint == 0 || !DrewScreenFirstTime)
                {
                    DeepSkyDataChanged = false;
                    StarDataChanged = false;
                }
                LoadingFromFiles = "";
            }

            // StarDrawTime holds the milliseconds spent in DrawStars alone.
            StarStime = System.Environment.TickCount;

            DrawStars(SideTime);

            StarDrawTime = System.Environment.TickCount - StarStime;

            if (ImpendingPaint != 0 && DrewScreenFirstTime) return;
            DrawDeepSky(SideTime);

            DrawSatTraj();
            //Draw selected FOV Indicator          
            DrawPlacedFOVInd();
            // These flags are reset only after a paint runs to the end; the early returns above
            // leave ImpendingPaint and DrewScreenFirstTime unchanged.
            AddMoreStuffToScreen = false;
            ImpendingPaint = 0;

            DrewScreenFirstTime = true;

        }

        
        
        /// <summary>
        /// The compass labels sit at the right edge of the sky circle and the top centre. The
        /// right-hand label reads WEST when ReverseLeftRight is set and EAST otherwise.
        /// </summary>
        private void DrawText()
        {
            SolidBrush SolidBrushTextColor = new SolidBrush(TextColor);
            if ( ReverseLeftRight)
                SkyGraf.DrawString("WEST", this.Font, SolidBrushTextColor, SkyLen - 1 + ScreenOffsetX, SkyLenDiv2);
            else
                SkyGraf.DrawString("EAST", this.Font, SolidBrushTextColor, SkyLen - 1 + ScreenOffsetX, SkyLenDiv2);

            SkyGraf.DrawString("NORTH",this.Font,SolidBrushTextColor, SkyLenDiv2 + ScreenOffsetX,1);

        }
        private void DrawPlacedFOVInd()
        {
            // A placement of RA 0 and Dec 0 counts as "none placed", so an indicator at exactly
            // that point is not drawn.
            if (FOVIndPlacedDec == 0 && FOVIndPlacedRA == 0) return;
            DrawScope(SkyGraf, FOVIndPlacedRA,FOVIndPlacedDec);
        }

        /// <summary>
        /// Draws constellation figures from ConstellationLines.dat, read as pairs of lines that
        /// give the two ends of one segment. Each end is precessed from J2000 to now, converted to
        /// altitude and azimuth for the site latitude, then joined by DrawAltAzLine. Any exception
        /// ends the drawing silently.
        /// </summary>
        private void DrawConstellations(double SideTime)
        {
            TelControlns.Coordinates Buf = new TelControlns.Coordinates();
            TelControlns.Coordinates Buf2 = new TelControlns.Coordinates();
            System.String line;
            System.String ConName = "";
            
            try
            {
                System.String Line2;
                System.IO.StreamReader reader = new System.IO.StreamReader(MyUtils.CNST.DataBasePath + "ConstellationLines.dat");
                DateTime Since2000 = new DateTime(2000, 1, 1);
                DateTime Present;
                Present = new DateTime(); 
                while ((line = reader.ReadLine()) != null)
                {
                    // This check does not look at DrewScreenFirstTime, so any pending paint stops
                    // the constellation drawing, even during the first paint.
                    if (ImpendingPaint != 0)
                    {
                        reader.Close();
                        return;

                    }
                    // First endpoints shorter than SpectralTypeLen are skipped until a long enough
                    // line appears.
                    while (line.Length < SpectralTypeLen)
                    {

                        if ((line = reader.ReadLine()) == null)
                        {
                            break;
                        }
                    }

                    if ((Line2 = reader.ReadLine()) == null)
                    {
                        break;
                    }

                    // A short or missing second endpoint, or a line that GetCoordFromString cannot
                    // parse, ends the whole file read, not just that pair.
                    if (Line2.Length < SpectralTypeLen)
                    {
                        break;
                    }
                    Present = DateTime.Now;
                    if (!MyUtil.GetCoordFromString(line, Buf, ref ConName))
                    {
                        break;
                    }
                    MyUtil.Precess(Buf, Buf, Since2000, Present);
                    TelCon.RaDec2AltAz(GetHourAngle(Buf.HrAz), Buf.DecAlt, cfg.SiteLatitude * Coords.Deg2Rad, Buf);
                    
                    if (!MyUtil.GetCoordFromString(Line2, Buf2, ref ConName))
                    {
                        break;
                    }
                    MyUtil.Precess(Buf2, Buf2, Since2000, Present);
                    TelCon.RaDec2AltAz(GetHourAngle(SideTime, Buf2.HrAz), Buf2.DecAlt, cfg.SiteLatitude * Coords.Deg2Rad, Buf2);
                   
                    DrawAltAzLine(PenConstellations, Buf.DecAlt, Buf.HrAz, Buf2.DecAlt, Buf2.HrAz);
                   
                }


                reader.Close();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reads the records of the binary star file (119612 at most) into StarData. Each record starts
        /// at StarFileRecordLen times its index, so bytes past the fields read here are skipped by
        /// the seek.
        /// </summary>
        private bool LoadStarsFromFile()
        {

            TelControlns.Coordinates Coord = new TelControlns.Coordinates();
            TelControlns.Coordinates BufAltAz = new TelControlns.Coordinates();
            DateTime Since2000 = new DateTime(2000, 1, 1);
            DateTime Present;
            Present = new DateTime();
            Present = DateTime.Now;

            System.IO.BinaryReader binReader = null;
            int i = 0;
            try
            {
                long filepos = 0;

                binReader = new System.IO.BinaryReader(System.IO.File.Open(StarsFileName2, System.IO.FileMode.Open, System.IO.FileAccess.Read));
                i = 0;
                // The record count is limited both by the 119612-entry cap and by how many whole
                // records fit in the file.
                for (i = 0; i < 119612 && i < binReader.BaseStream.Length / StarFileRecordLen; i++)
                {
                    StarData[i] = new StarStruct();
                    filepos = StarFileRecordLen * i;
                    binReader.BaseStream.Seek(filepos, System.IO.SeekOrigin.Begin);
                    StarData[i].Mag = (float)binReader.ReadSingle();


                    Coord.HrAz = (double)binReader.ReadDouble();
                    Coord.DecAlt = (double)binReader.ReadDouble();
                    double PMRA = (double)binReader.ReadDouble();
                    double PMDec = (double)binReader.ReadDouble();

                    MyUtil.Precess(Coord, Coord,Since2000, Present, PMRA, PMDec);
                    MyUtil.Nutate(Coord, TelControlns.TelControl.CenturiesSince);
                    MyUtil.Aberrate(Coord, TelControlns.TelControl.CenturiesSince);

                    StarData[i].HrAz = Coord.HrAz;
                    StarData[i].DecAlt = Coord.DecAlt;

                    StarData[i].HIPn = binReader.ReadInt32();
                    StarData[i].HDn = binReader.ReadInt32();
                    StarData[i].HRn = binReader.ReadInt32();

                    StarData[i].SDistance = binReader.ReadDouble();
                    StarData[i].AbsMag = (float)binReader.ReadSingle();
                    StarData[i].ColorIdx = (float)binReader.ReadSingle();
                    StarData[i].VarMinMag = (float)binReader.ReadSingle();
                    StarData[i].VarMaxMag = (float)binReader.ReadSingle();

                    // Names:
                    string name = new string(binReader.ReadChars(9));
                    string name2 =  new string(binReader.ReadChars(10));
                    string name3 = new string(binReader.ReadChars(24));
                    // Text fields are padded with '~' characters, which are removed before use.
                    name3 = name3.Replace("~", "");
                    string SpectralType =  new string(binReader.ReadChars(SpectralTypeLen));
                    SpectralType = SpectralType.Replace("~", "");
                    string Constel = new string(binReader.ReadChars(3));
                    Constel = Constel.Replace("~", "");
                    string TmpRef = new string(binReader.ReadChars(5));
                    // Builds the text shown for the star, e.g. "Mag=1.5", then the HIP, HD and HR
                    // numbers on new lines, then the optional fields.
                    string tmpstr = "Mag=" + StarData[i].Mag.ToString();
                    tmpstr = tmpstr + "\r\nHIP=" + StarData[i].HIPn.ToString() + "\r\nHD=" + StarData[i].HDn.ToString() + "\r\nHR=" + StarData[i].HRn.ToString();
                    if (SpectralType.Length > 0)
                        tmpstr = tmpstr + "\r\nSpectralType=" + SpectralType;
                    // Only positive B-V values are listed, so zero and negative colour indices are
                    // left out.
                    if (StarData[i].ColorIdx > 0)
                        tmpstr = tmpstr + "\r\nColorIdx(B-V)=" + StarData[i].ColorIdx.ToString();
                    if (Constel.Length > 0)
                        tmpstr = tmpstr + "\r\nConstel=" + Constel;
                    // SDistance is multiplied by 3.262 and rounded to one decimal for the
                    // light-year figure; for example, 10 becomes "32.6L.Y.".
                    tmpstr = tmpstr + "\r\nDistance=" + Math.Round(StarData[i].SDistance * 3.262, 1).ToString() + "L.Y.";
                    if (name3.Length > 0) tmpstr = tmpstr + "\r\nName=" + name3;
                   

                    StarData[i].Description = tmpstr;

                }
                binReader.Close();
            }
            catch (Exception ex)
            {
                if (binReader != null) binReader.Close();
                MyUtils.MyUtil.OKWithTimer("Trouble with File: " + StarsFileName2 + " Ex=" + ex.Message + " i=" + i.ToString(), ". Problem, make sure file is in proper location and proper format.", 5, TelCon.AllRed);
            }
            StarsLoaded = true;
            return true;
        }


        /// <summary>
        /// Appends the stars above the horizon to ScreenThing. It first walks StarData, reading the
        /// file on first use, then adds UCAC3 stars when the view is zoomed in. Stars fainter than
        /// MaxMagStar, that is with a larger magnitude, are skipped. Only the hour angle is
        /// computed here, because StarData positions were already corrected to the present at load
        /// time.
        /// </summary>
        void LoadStars(bool b)
        {
            TelControlns.Coordinates Coord = new TelControlns.Coordinates();
            TelControlns.Coordinates BufAltAz = new TelControlns.Coordinates();

            DateTime Since2000 = new DateTime(2000, 1, 1);
            DateTime TheDate;
            TheDate = new DateTime();
            TheDate = DateTime.Now;

            int i = 0;
            if (!StarsLoaded)
            {
                LoadStarsFromFile();
            }
            // hmoAfterStrs counts only the StarData stars added by this call, not UCAC3 stars.
            hmoAfterStrs = 0;
            try
            {
                i = 0;
                // StarData is walked until its first empty slot, so a short star file simply ends
                // the loop early.
                while (i < 119612 && StarData[i] != null)
                {
                    if (ImpendingPaint != 0 && DrewScreenFirstTime)
                        return;
                    if (StarData[i].Mag > MaxMagStar)
                    {
                        i++;
                        continue;
                    }

                    TelCon.RaDec2AltAz(GetHourAngle(StarData[i].HrAz), StarData[i].DecAlt, cfg.SiteLatitude * Coords.Deg2Rad, BufAltAz);

                    // DecAlt of BufAltAz holds the altitude here; zero and below means the star is
                    // below the horizon and is skipped.
                    if (BufAltAz.DecAlt > 0)
                    {
                        ScreenThing[HowManyObjects].Type = 0;
                        ScreenThing[HowManyObjects].RA = (float)StarData[i].HrAz;
                        ScreenThing[HowManyObjects].Dec = (float)StarData[i].DecAlt;
                        ScreenThing[HowManyObjects].Magnitude = (float)StarData[i].Mag;

                        ScreenThing[HowManyObjects].Descript = StarData[i].Description;
                        // ScreenX 1 marks a filled entry. After the count advances, the next slot
                        // gets zeroed screen coordinates. Once HowManyObjects reaches 1204999 it
                        // stops advancing, so later entries are written into that same slot.
                        ScreenThing[HowManyObjects].ScreenX = 1;
                        if (HowManyObjects < 1204999) HowManyObjects++;
                        ScreenThing[HowManyObjects].ScreenX = 0;
                        ScreenThing[HowManyObjects].ScreenY = 0;
                        hmoAfterStrs++;

                    }
                    i++;
                }

            }

            catch (Exception ex)
            {
                MyUtils.MyUtil.OKWithTimer("Trouble with StarData: " + StarsFileName2 + " Ex=" + ex.Message + " i=" + i.ToString(), ". Not Sure What ToDo!", 7, TelCon.AllRed);


            }

            TelControlns.Coordinates CenterCoord = new TelControlns.Coordinates();


            // Load UCAC3
            if (ucac3 != null && ScreenRadius < Coords.Deg2Rad * 4)
            {
                CenterCoord = ScreenXYToRADec(this.Width / 2, (this.Height - MenuHeight) / 2f, CenterCoord);
                // UCAC3 magnitudes are handled in thousandths; a limit of 12.5 becomes 12500 here,
                // and each catalogue value is divided by 1000 below.
                int lmt = (int)(MaxMagStar * 1000);
                // These centre coordinates are what PaintPictureBox compares against to decide
                // when the star field needs reloading.
                LastUCAC3ReadRA = CenterCoord.HrAz;
                LastUCAC3ReadDec = CenterCoord.DecAlt;
                ucac3.MakeUCAC3Cat(CenterCoord.HrAz, CenterCoord.DecAlt, ScreenRadius,  lmt, CatUCAC3, ref numCat,MaxStars);
                i = 0;
                while (i < numCat)
                {
                    if (ImpendingPaint != 0 && DrewScreenFirstTime)
                        return;
                    double MagFloat =CatUCAC3[i].Mag;

                    MagFloat = MagFloat / 1000;
                    
                    if (MagFloat > MaxMagStar)
                    {
                        i++;
                        continue;
                    }
                    // UCAC3 stars brighter than magnitude 8 are skipped.
                    if (MagFloat < 8)
                    {
                        i++;
                        continue;
                    }
                    double PMRa = 0;
                    double PMDec = 0;

                    // Update the proper motion for Epoch J2000
                    ucac3.UCAC3ToRad(CatUCAC3[i], TheDate.Year, ref PMRa, ref PMDec);
                    Coord.HrAz = PMRa;
                    Coord.DecAlt = PMDec;
                    
                    MyUtil.Precess(Coord, Coord, Since2000, TheDate);

                    TelCon.RaDec2AltAz(GetHourAngle(Coord.HrAz), Coord.DecAlt, cfg.SiteLatitude * Coords.Deg2Rad, BufAltAz);

                    if (BufAltAz.DecAlt > 0)
                    {
                        // Nutation and aberration are applied only to stars that passed the
                        // horizon test, after the altitude was computed from the precessed
                        // position.
                        MyUtil.Nutate(Coord, TelControlns.TelControl.CenturiesSince);
                        MyUtil.Aberrate(Coord, TelControlns.TelControl.CenturiesSince);
                        ScreenThing[HowManyObjects].Type = 0;
                        ScreenThing[HowManyObjects].RA = (float)Coord.HrAz;
                        ScreenThing[HowManyObjects].Dec = (float)Coord.DecAlt;
                        ScreenThing[HowManyObjects].Magnitude = (float)MagFloat;
                        ScreenThing[HowManyObjects].Descript = "Mag=" + MagFloat.ToString() + " UCAC3 Star";
                        ScreenThing[HowManyObjects].ScreenX = 1;
                        if (HowManyObjects < 1204999) HowManyObjects++;
                        ScreenThing[HowManyObjects].ScreenX = 0;
                        ScreenThing[HowManyObjects].ScreenY = 0;

                    }
                    i++;

                }


            }
            
        }

       

        /// <summary>
        /// Text-file variant of the star loader. Each line holds RA in hours, Dec in degrees,
        /// magnitude and a description, separated by commas; lines with fewer than four fields are
        /// skipped. Unlike the binary path, precession here is applied on every call and without
        /// proper motion.
        /// </summary>
        void LoadStars()
        {
            TelControlns.Coordinates Coord = new TelControlns.Coordinates();
            TelControlns.Coordinates BufAltAz = new TelControlns.Coordinates();
            string line;
            string[] values;
            DateTime Since2000 = new DateTime(2000, 1, 1);
            DateTime TheDate;
            TheDate = new DateTime();
            TheDate = DateTime.Now;
           
            try
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(StarsFileName);

                while ((line = reader.ReadLine()) != null)
                {
                    if (ImpendingPaint != 0 && DrewScreenFirstTime)
                    {
                        reader.Close();
                        return ;
                    }
                    values = line.Split(",".ToCharArray());
                    if (values.Length < 4)
                        continue;

                    double Mag = 20;

                    Mag = MyUtil.MyConvertToDouble(values[2]);

                    if (Mag > MaxMagStar) continue;
                    // RA hours are multiplied by 15 to get degrees, then converted to radians; for
                    // example, 5.5 hours becomes 82.5 degrees.
                    Coord.HrAz = MyUtil.MyConvertToDouble(values[0]) * 15 * Coords.Deg2Rad;
                    Coord.DecAlt = MyUtil.MyConvertToDouble(values[1]) * Coords.Deg2Rad;

                    MyUtil.Precess(Coord, Coord, Since2000, TheDate);

                    TelCon.RaDec2AltAz(GetHourAngle(Coord.HrAz), Coord.DecAlt, cfg.SiteLatitude * Coords.Deg2Rad, BufAltAz);

                    if (BufAltAz.DecAlt > 0)
                    {
                        MyUtil.Nutate(Coord, TelControlns.TelControl.CenturiesSince);
                        MyUtil.Aberrate(Coord, TelControlns.TelControl.CenturiesSince);
                        ScreenThing[HowManyObjects].Type = 0;
                        ScreenThing[HowManyObjects].RA = (float)Coord.HrAz;
                        ScreenThing[HowManyObjects].Dec = (float)Coord.DecAlt;
                        ScreenThing[HowManyObjects].Magnitude = (float)Mag;
                        ScreenThing[HowManyObjects].Descript = "Mag=" + Mag.ToString() + " " + values[3];
                        ScreenThing[HowManyObjects].ScreenX = 1;

                        if (HowManyObjects < 1204999) HowManyObjects++;
                        ScreenThing[HowManyObjects].ScreenX = 0;
                        ScreenThing[HowManyObjects].ScreenY = 0;

                    }
                }




                reader.Close();
            }
            catch
            {
                // Any exception, including a missing file, ends the load with a timed message; the
                // stars added so far stay in the list.
                MyUtils.MyUtil.OKWithTimer("Trouble with File: " + StarsFileName, ". Problem, make sure file is in proper location and proper format.", 8, TelCon.AllRed);
            }

            

           }

        /// <summary>
        /// Maps an ObjectType value to its display name. Values from 0 up to OBJTYPE_NEBULA_NOT_PN
        /// index TypeArray1 directly. Values from OBJTYPE_GALAXY to OBJTYPE_BLAZAR index TypeArray2
        /// after subtracting 100, so 103 reads TypeArray2[3]. Anything else gives "?".
        /// </summary>
        private string GetObjectType( ObjectType typ )
        {
            if( typ < 0) return "?";
            else if(typ >= 0 && typ <= ObjectType.OBJTYPE_NEBULA_NOT_PN)
                return TypeArray1[ ( int)typ ];
            else if (typ >= ObjectType.OBJTYPE_GALAXY && typ <= ObjectType.OBJTYPE_BLAZAR)
                return TypeArray2[ (int)typ - 100];


		    return "?";
        }



        /// <summary>
        /// Reads the fixed-length records (DSOFileRecords at most) into DSOData, correcting each J2000 position
        /// to the present. Seeking per record skips any trailing bytes.
        /// </summary>
        void LoadDeepSkyFromFile()
        {
            TelControlns.Coordinates Coord = new TelControlns.Coordinates();
            TelControlns.Coordinates BufAltAz = new TelControlns.Coordinates();
             DateTime Since2000 = new DateTime(2000, 1, 1);
            DateTime TheDate;
            TheDate = new DateTime();
            TheDate = DateTime.Now;


            System.IO.BinaryReader binReader = null;
            int i = 0;
            try
            {
                long filepos = 0;

                float DHRad;
                string TmpName;
                string TmpName2;
                string Dreect;
                string Messi;
                string Other;

                binReader = new System.IO.BinaryReader(System.IO.File.Open(@DeepSkyFileName2, System.IO.FileMode.Open, System.IO.FileAccess.Read));
                string Desc = "";
                i = 0;
                for (i = 0; i < DSOFileRecords && i < binReader.BaseStream.Length / DSOFileRecordLen; i++)
                {
                    DSOData[i] = new DSOClass();
                    filepos = DSOFileRecordLen * i;
                    binReader.BaseStream.Seek(filepos, System.IO.SeekOrigin.Begin);
                    DHRad = (float)binReader.ReadSingle();

                    float NotZeroDHRad = Math.Abs(DHRad);
                    // A negative magnitude in the file is stored as 19.99.
                    if (DHRad < 0) DHRad = (float)19.99;
                    

                    Coord.HrAz = (double)binReader.ReadDouble();
                    Coord.DecAlt = (double)binReader.ReadDouble();

                    // The present time is read again for every record, so each record is precessed
                    // to the moment it is read.
                    TheDate = DateTime.Now;
                    MyUtil.Precess(Coord, Coord, Since2000, TheDate);

                    MyUtil.Nutate(Coord, TelControlns.TelControl.CenturiesSince);
                    MyUtil.Aberrate(Coord, TelControlns.TelControl.CenturiesSince);
                    DSOData[i].Type = binReader.ReadByte();
                    DSOData[i].HrAz = Coord.HrAz;
                    DSOData[i].DecAlt = Coord.DecAlt;
                    DSOData[i].Mag = (float)DHRad;

                    DSOData[i].Radius1 = (float)binReader.ReadSingle();
                    DSOData[i].Radius2 = (float)binReader.ReadSingle();
                    DSOData[i].Angle = (float)binReader.ReadSingle();

                    TmpName = new string(binReader.ReadChars(3));
                    TmpName = TmpName.Replace("~", "");
                    TmpName2 = new string(binReader.ReadChars(24));
                    TmpName2 = TmpName2.Replace("~", ""); ;
                    Dreect = new string(binReader.ReadChars(11));
                    Dreect = Dreect.Replace("~", "");
                    Messi = new string(binReader.ReadChars(11));
                    Messi = Messi.Replace("~", "");
                    Other = new string(binReader.ReadChars(10));
                    Other = Other.Replace("~", ""); 

                    // The description starts with the name, then the type text from GetObjectType,
                    // then one catalogue field. The other two fields are added only when not
                    // empty, the second with a "Duplicate=" prefix.
                    Desc = TmpName2;
                    Desc = Desc + "\r\nType=" + GetObjectType((ObjectType)DSOData[i].Type);
                    Desc = Desc + "\r\n" + Dreect;
                    if (Messi.Length > 0) Desc = Desc + "\r\n" + Messi;
                    if (Other.Length > 0) Desc = Desc + "\r\nDuplicate=" + Other;

                    string SzBuf;
                    // With both radii the size reads, e.g., "Size=10x5 '". With only the first it
                    // reads "Size=10 ArcMins". With neither, no size line is added.
                    if( DSOData[i].Radius2 > 0 )
                    {
                       SzBuf = "\r\nSize=" + DSOData[i].Radius1.ToString() + "x" + DSOData[i].Radius2.ToString() + " \'" ;
                    
                        
                    }
                    else 
                       {if (DSOData[i].Radius1 > 0)SzBuf = "\r\nSize=" + DSOData[i].Radius1.ToString() + " ArcMins"; else SzBuf = "";}
                    Desc += SzBuf;

                    DSOData[i].Description = Desc;



                }
                binReader.Close();
            }
            catch (Exception ex)
            {
                if (binReader != null)binReader.Close();
                MyUtils.MyUtil.OKWithTimer("Trouble with File: " + DeepSkyFileName2+" "+ex.Message, ". Problem, make sure file is in proper location and proper format.", 8, TelCon.AllRed);

            }
           
        }
    }
}
