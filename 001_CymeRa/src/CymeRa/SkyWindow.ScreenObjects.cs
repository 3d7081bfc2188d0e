/*
 * Builds and draws the sky chart's object list. Each Load method appends catalog, comet, asteroid,
 * planet or calibration entries to the shared ScreenThing array at HowManyObjects, mostly only
 * when the object is above the horizon. Each append sets the entry's ScreenX to 2 and zeroes the
 * next slot, so a ScreenX of 0 marks the end of the list. The Draw methods walk from index 0 to
 * that marker, convert RA and Dec to altitude and azimuth, project onto the window and store the
 * pixel position back, turning 0 into 1. Loaders must run before drawing, and most loops quit
 * early when another paint is pending.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Security.Policy;
using System.Runtime.CompilerServices;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Media;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using TelControlns;
using static Cymera.CCfg;
using static MyUtils.MyUtil;
using static TelControlns.TelControl;
using static Cymera.SkyWindow;

namespace Cymera
{
    /// <summary>
    /// Public form SkyWindow
    /// The form designed to look at the sky
    /// </summary>
    public partial class SkyWindow : Form
    {
        /// <summary>
        /// LDeepSky - Loads Deep Sky Objects
        /// 
        /// Reads the file once, adds the visible ones to ScreenThings.
        /// </summary>
        private void LoadDeepSky(bool b)
        {
            Coordinates c1 = new Coordinates();
            Coordinates c2 = new Coordinates();
            DateTime dtmJ2000 = new DateTime(2000, 1, 1);
            DateTime dtmNow = new DateTime();
            dtmNow = DateTime.Now;

            int i = 0;

            // --------------------------- //

            if (!DSOLoaded)
                LoadDeepSkyFromFile();
            // Set after the load call, so the file is read only on the first call; later calls
            // reuse DSOData and only repeat the horizon test, whose result changes with time.
            DSOLoaded = true;

            try
            {
                // Stops at DSOFileRecords or at the first null record, whichever comes first.
                for (i = 0; i < DSOFileRecords && DSOData[i] != null; i++)
                {//if there's some thread trouble and it has nothing to do. and a new paint is soming don't do this...
                    // Once the screen has been drawn, a pending paint (ImpendingPaint nonzero)
                    // abandons the load; entries added so far stay, and the list is still ended by
                    // the zeroed slot after the last one.
                    if (ImpendingPaint != 0 && DrewScreenFirstTime) { return; }

                    float mag = 20f;
                    mag = DSOData[i].Mag;
                    // The limit is tested on the absolute magnitude: with MaxMagDeepSky at 12, a
                    // record of -3 passes (3 is not above 12) and one of 14 is skipped.
                    float absMag = Math.Abs(mag);
                    if (absMag > MaxMagDeepSky)
                        continue;
                    if (mag < 0f)
                        mag = 19.99f;

                    // SiteLatitude is in degrees and 0.01745329251994 (pi/180) turns it into
                    // radians; c2 receives the altitude in DecAlt and the azimuth in HrAz.
                    TelCon.RaDec2AltAz(GetHourAngle(DSOData[i].HrAz), DSOData[i].DecAlt, cfg.SiteLatitude * 0.01745329251994, c2);

                    // Only Draw things that are above horizon.
                    if (c2.DecAlt > 0)
                    {
                        // Fields are copied straight from DSOData, with no precession, nutation or
                        // aberration applied here.
                        ScreenThing[HowManyObjects].Type = DSOData[i].Type;
                        ScreenThing[HowManyObjects].RA = (float)DSOData[i].HrAz;
                        ScreenThing[HowManyObjects].Dec = (float)DSOData[i].DecAlt;
                        ScreenThing[HowManyObjects].Magnitude = DSOData[i].Mag;
                        ScreenThing[HowManyObjects].Radius1 = DSOData[i].Radius1;
                        ScreenThing[HowManyObjects].Radius2 = DSOData[i].Radius2;
                        ScreenThing[HowManyObjects].Angle = DSOData[i].Angle;
                        ScreenThing[HowManyObjects].Descript = DSOData[i].Description;
                        // ScreenX of 2 marks this slot as filled; the Draw methods later overwrite
                        // it with the real pixel position.
                        ScreenThing[HowManyObjects].ScreenX = 2f;
                        // At 1204999 the index stops advancing, so the statements after this zero
                        // the slot just written and that slot then ends the list instead of being
                        // drawn.
                        if (HowManyObjects < 1204999)
                            HowManyObjects++;

                        // just in case.  
                        ScreenThing[HowManyObjects].ScreenX = 0.0f;
                        ScreenThing[HowManyObjects].ScreenY = 0.0f;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole load and shows a timed message; entries already
                // added are kept.
                OKWithTimer("Trouble with LoadingDeepSky: " + ex.Message, ". Problem, NotSureWhatToDo!.", 8, TelCon.AllRed);
            }
        }

        /// <summary>
        /// LComets - load the Comets, add to ScreenThings, never removes any.
        /// </summary>
        private void LoadComets(bool b)
        {
            Coordinates c1 = new Coordinates();
            Coordinates c2 = new Coordinates();
            DateTime dtmJ2000 = new DateTime(2000, 1, 1);
            DateTime dtmNow = new DateTime();
            dtmNow = DateTime.Now;

            int i = 0;

            // --------------------------- //

            if (!CometsLoaded)
                return;

            // Returning above while CometsLoaded is false leaves ScreenThing unchanged, so comets
            // appear only once that flag is set.
            try
            {
                float mag;
                float maxMag = MaxMagComet;

                for (i = 0; i < NumOfComets; i++)
                {
                    if (ImpendingPaint != 0 && DrewScreenFirstTime) { return; }

                    mag = 20f;
                    mag = CometArray[i].Mag;
                    // Unlike the deep-sky filter this compares the signed magnitude, so every
                    // negative (bright) comet passes.
                    if (mag > maxMag)
                        continue;

                    // The comet's current RA and Dec are used as given, without precession.
                    TelCon.RaDec2AltAz(GetHourAngle(CometArray[i].RightAscCur), CometArray[i].DeclinationCur, cfg.SiteLatitude * 0.01745329251994, c2);

                    // Only Draw things that are above horizon.
                    if (c2.DecAlt > 0)
                    {
                        // SpectralTypeLen serves as the comet type tag; DrawDeepSky matches the
                        // same value to choose DrawComet, so the two must stay in step.
                        ScreenThing[HowManyObjects].Type = SpectralTypeLen;
                        // VarMax is reused to carry the comet's WhichLine value.
                        ScreenThing[HowManyObjects].VarMax = CometArray[i].WhichLine;
                        ScreenThing[HowManyObjects].RA = (float)CometArray[i].RightAscCur;
                        ScreenThing[HowManyObjects].Dec = (float)CometArray[i].DeclinationCur;
                        ScreenThing[HowManyObjects].Magnitude = CometArray[i].Mag;
                        // Size and angle are zeroed so values left in this slot by an earlier
                        // entry are not carried over.
                        ScreenThing[HowManyObjects].Radius1 = 0f;
                        ScreenThing[HowManyObjects].Radius2 = 0f;
                        ScreenThing[HowManyObjects].Angle = 0f;
                        ScreenThing[HowManyObjects].Descript = CometArray[i].Name;
                        ScreenThing[HowManyObjects].ScreenX = 2f;
                        if (HowManyObjects < 1204999)
                            HowManyObjects++;

                        // just in case.  
                        ScreenThing[HowManyObjects].ScreenX = 0.0f;
                        ScreenThing[HowManyObjects].ScreenY = 0.0f;
                    }
                }
            }
            catch (Exception ex)
            {
                OKWithTimer("Trouble with Comets: " + ex.Message, ". Problem, NotSureWhatToDo!.", 8, TelCon.AllRed);
            }
        }

        /// <summary>
        /// LAsteroids - load the Asteroids, add to ScreenThings, never remove any.
        /// </summary>
        private void LoadAsteroids(bool b)
        {
            Coordinates c1 = new Coordinates();
            Coordinates c2 = new Coordinates();
            DateTime dtmJ2000 = new DateTime(2000, 1, 1);
            DateTime dtmNow = new DateTime();
            dtmNow = DateTime.Now;
            int i;

            // --------------------------- //

            if (AstClass == null)
                return;

            // Both a missing AstClass and asteroid data not yet loaded leave ScreenThing
            // unchanged.
            if (!AstClass.AsteroidsLoaded)
                return;

            try
            {
                float mag;
                float maxMag = MaxMagAsteroid;

                for (i = 0; i < AstClass.NumOfAsteroids; i++)
                {
                    if (ImpendingPaint != 0 && DrewScreenFirstTime) { return; }

                    mag = AstClass.AsteroidArray[i].Mag;
                    // Signed comparison as for comets: only asteroids fainter than MaxMagAsteroid
                    // are skipped.
                    if (mag > maxMag)
                        continue;

                    TelCon.RaDec2AltAz(GetHourAngle(AstClass.AsteroidArray[i].RightAscCur), AstClass.AsteroidArray[i].DeclinationCur, cfg.SiteLatitude * 0.01745329251994, c2);

                    // Only Draw things that are above horizon.
                    if (c2.DecAlt > 0)
                    {
                        // Tagged with the Asteroids enum value, which DrawDeepSky sends to
                        // DrawAsteroid when its menu item is checked.
                        ScreenThing[HowManyObjects].Type = (int)EnumSkyObjectTypes.Asteroids;
                        ScreenThing[HowManyObjects].VarMax = AstClass.AsteroidArray[i].WhichLine;
                        ScreenThing[HowManyObjects].RA = (float)AstClass.AsteroidArray[i].RightAscCur;
                        ScreenThing[HowManyObjects].Dec = (float)AstClass.AsteroidArray[i].DeclinationCur;
                        ScreenThing[HowManyObjects].Magnitude = AstClass.AsteroidArray[i].Mag;
                        ScreenThing[HowManyObjects].Radius1 = 0f;
                        ScreenThing[HowManyObjects].Radius2 = 0f;
                        ScreenThing[HowManyObjects].Angle = 0f;
                        ScreenThing[HowManyObjects].Descript = AstClass.AsteroidArray[i].Name;
                        ScreenThing[HowManyObjects].ScreenX = 2f;
                        if (HowManyObjects < 1204999)
                            HowManyObjects++;

                        // just in case.  
                        ScreenThing[HowManyObjects].ScreenX = 0.0f;
                        ScreenThing[HowManyObjects].ScreenY = 0.0f;
                    }
                }
            }
            catch (Exception ex)
            {
                OKWithTimer("Trouble with Asteroids: " + ex.Message, ". Problem, NotSureWhatToDo!.", 8, TelCon.AllRed);
            }
        }

        /// <summary>
        /// LoadDeepSkys - load the DeepSkys, add to ScreenThings, never remove any.
        /// </summary>
        private void LoadsDeepSkys()
        {
            Coordinates c1 = new Coordinates();
            Coordinates c2 = new Coordinates();
            DateTime dtmJ2000 = new DateTime(2000, 1, 1);
            DateTime dtmNow = new DateTime();

            // --------------------------- //   
            try
            {
                // Open and read whole file

                string Data;
                string[] ss;
                // Reads DeepSkyFileName line by line as comma-separated text; nothing is cached,
                // so every call reopens and parses the whole file.
                StreamReader objReader = new StreamReader(DeepSkyFileName);

                while ((Data = objReader.ReadLine()) != null)
                {
                    // The reader is closed before abandoning for a pending paint.
                    if (ImpendingPaint != 0 && DrewScreenFirstTime) { objReader.Close(); return; }

                    ss = Data.Split(",".ToCharArray());

                    // Lines with fewer than 10 fields are skipped; field 0 is RA in hours, 1 Dec
                    // in degrees, 2 the magnitude and 8 the object type.
                    if (ss.Length < 10)
                        continue;

                    double mag = 20.0;
                    mag = MyConvertToDouble(ss[2]);

                    // Signed compare here, so negative magnitudes always pass, unlike the absolute
                    // test in LoadDeepSky.
                    if (mag > MaxMagDeepSky)
                        continue;

                    // 0.26179938779916 is pi/12, turning hours into radians: 6 h gives 1.5708 rad;
                    // the Dec factor is pi/180, so 45 degrees gives 0.7854 rad.
                    c1.HrAz = MyConvertToDouble(ss[0]) * 0.26179938779916;
                    c1.DecAlt = MyConvertToDouble(ss[1]) * 0.01745329251994;

                    // The time is read per line, so each object is precessed to the moment its
                    // line is handled.
                    dtmNow = DateTime.Now;
                    // Precesses c1 in place from J2000 to now before the horizon test, so the test
                    // uses current-epoch positions.
                    Precess(c1, c1, dtmJ2000, dtmNow);

                    TelCon.RaDec2AltAz(GetHourAngle(c1.HrAz), c1.DecAlt, cfg.SiteLatitude * 0.01745329251994, c2);

                    // Only Draw things that are above horizon.
                    if (c2.DecAlt > 0)
                    {
                        // Nutation and aberration are applied only to objects that passed the
                        // horizon test; the test itself used the merely precessed position.
                        Nutate(c1, TelControlns.TelControl.CenturiesSince);
                        Aberrate(c1, TelControlns.TelControl.CenturiesSince);
                        // A non-numeric type field makes Convert.ToInt16 throw, which lands in the
                        // catch and stops the whole load.
                        ScreenThing[HowManyObjects].Type = Convert.ToInt16(ss[8]);
                        ScreenThing[HowManyObjects].RA = (float)c1.HrAz;
                        ScreenThing[HowManyObjects].Dec = (float)c1.DecAlt;
                        ScreenThing[HowManyObjects].Magnitude = (float)mag;
                        // The description comes from CommentFromDatabase applied to the raw line.
                        ScreenThing[HowManyObjects].Descript = CommentFromDatabase(Data);
                        ScreenThing[HowManyObjects].ScreenX = 2f;
                        if (HowManyObjects < 1204999)
                            HowManyObjects++;

                        // just in case.  
                        ScreenThing[HowManyObjects].ScreenX = 0.0f;
                        ScreenThing[HowManyObjects].ScreenY = 0.0f;
                    }
                }
                objReader.Close();
            }
            catch
            {
                // Any failure, including a missing file or an unparsable field, is reported as a
                // file location or format problem.
                OKWithTimer("Trouble with File: " + DeepSkyFileName, ". Problem, make sure file is in proper location and proper format.", 8, TelCon.AllRed);
            }
        }

        /// <summary>
        /// LFutureCalPoints - load the Calibration Points that Point XP suggest for third creation.
        /// </summary>
        private void LoadFutureCalPoints()
        {
            try
            {
                int numpts = 0;
                // The count comes from TelCon.HowManyFutureCalPoints; zero adds nothing.
                numpts = TelCon.HowManyFutureCalPoints;

                for (short i = 0; i < numpts; i++)
                {
                    // No horizon test here: every future point is added. The literal 8 must equal
                    // the value DrawDeepSky tests as EnumSkyObjectTypes.FutureCalPoints for these
                    // to be drawn.
                    ScreenThing[HowManyObjects].Type = 8;
                    // Columns 0 and 1 of FutureCalPointsAltAzArray go into the RA and Dec fields;
                    // DrawDeepSky later passes Dec as altitude and RA as azimuth.
                    ScreenThing[HowManyObjects].RA = (float)TelCon.FutureCalPointsAltAzArray[i, 0];
                    ScreenThing[HowManyObjects].Dec = (float)TelCon.FutureCalPointsAltAzArray[i, 1];
                    // Magnitude holds the zero-based point index; DrawDeepSky adds 1 for the
                    // label, so point 0 is shown as 1.
                    ScreenThing[HowManyObjects].Magnitude = i;
                    ScreenThing[HowManyObjects].Descript = "This is Future Cal Point No. " + (i + 1).ToString();
                    ScreenThing[HowManyObjects].ScreenX = 2f;
                    if (HowManyObjects < 1204999)
                        HowManyObjects++;

                    // just in case.  
                    ScreenThing[HowManyObjects].ScreenX = 0.0f;
                    ScreenThing[HowManyObjects].ScreenY = 0.0f;
                }
            }
            catch
            {
                OKWithTimer("Trouble with Reading Future Cal Points: ", " calpointIssue ", 8, TelCon.AllRed);
            }

        }

        /// <summary>
        /// LCalPoints - load the Calibration Points
        /// 
        /// Also loads Second and Third as well as scope.
        /// </summary>
        private void LoadCalPoints()
        {
            bool Used2 = false;
            double ThetaEnc = -1;
            double PhiEnc = 0.0;
            double JD = 0.0;
            double CalRA = 0.0;
            double CalDec = 0.0;
            double LSTMark = 0.0;
            string DateS = "";
            string TimeS = "";

            // --------------------------- //   
            try
            {
                int numpts = 0;
                // Bit 30 of Option2Bits (value 1073741824) chooses the source: set reads through
                // TelCon.PointXP, clear reads the CalStar array of TelCon.pxpW.
                if ((cfg.Option2Bits & 1073741824) > 0)
                {
                    numpts = TelCon.PointXP.NumCalPoints;
                    // A PointXP Version string beginning with 6 takes zero-based point numbers and
                    // any other takes one-based, hence i + 1 in the second call.
                    for (short i = 0; i < numpts; i++)
                    {
                        if (TelCon.PointXP.Version.IndexOf("6") == 0)
                            TelCon.PointXP.GetCalPoint(i, ref PhiEnc, ref ThetaEnc, ref CalRA, ref CalDec, ref LSTMark, ref JD, ref TimeS, ref DateS, ref Used2);
                        else
                            TelCon.PointXP.GetCalPoint((short)(i + 1), ref PhiEnc, ref ThetaEnc, ref CalRA, ref CalDec, ref LSTMark, ref JD, ref TimeS, ref DateS, ref Used2);

                        // The literal 7 must equal the value DrawDeepSky tests as
                        // EnumSkyObjectTypes.CalPoints; calibration points get no horizon test.
                        ScreenThing[HowManyObjects].Type = 7;
                        ScreenThing[HowManyObjects].RA = (float)CalRA;
                        ScreenThing[HowManyObjects].Dec = (float)CalDec;
                        // Magnitude carries the LST mark recorded with the point, and its sign
                        // carries the used flag: a point not used is stored negated, so mark 2.1
                        // becomes -2.1; AdjustCalPointRADec takes the absolute value to recover
                        // the mark.
                        ScreenThing[HowManyObjects].Magnitude = (float)LSTMark;
                        if (!Used2)
                            ScreenThing[HowManyObjects].Magnitude = -ScreenThing[HowManyObjects].Magnitude;
                        string a = ". It's Used ";
                        if (!Used2)
                            a = ". It's NOT Used ";
                        // Labels number points from 1 in both branches, whatever numbering
                        // GetCalPoint was given.
                        ScreenThing[HowManyObjects].Descript = "This is Cal Point No. " + (i + 1).ToString() + a;
                        ScreenThing[HowManyObjects].ScreenX = 2f;
                        if (HowManyObjects < 1204999)
                            HowManyObjects++;

                        // just in case.  
                        ScreenThing[HowManyObjects].ScreenX = 0.0f;
                        ScreenThing[HowManyObjects].ScreenY = 0.0f;
                    }
                }
                else
                {
                    // This path reads NumCalStars and the CalStar entries of pxpW, with the same
                    // sign and label rules as the PointXP path.
                    numpts = TelCon.pxpW.PointXP.NumCalStars;

                    for (int i = 0; i < numpts; i++)
                    {
                        Used2 = TelCon.pxpW.CalStar[i].Used;
                        ScreenThing[HowManyObjects].Type = 7;
                        ScreenThing[HowManyObjects].RA = (float)TelCon.pxpW.CalStar[i].RA;
                        ScreenThing[HowManyObjects].Dec = (float)TelCon.pxpW.CalStar[i].Dec;
                        ScreenThing[HowManyObjects].Magnitude = (float)TelCon.pxpW.CalStar[i].LSTmark;
                        if (!Used2)
                            ScreenThing[HowManyObjects].Magnitude = -ScreenThing[HowManyObjects].Magnitude;
                        string a = ". It's Used ";
                        if (!Used2)
                            a = ". It's NOT Used ";
                        ScreenThing[HowManyObjects].Descript = "This is Cal Point No. " + (i + 1).ToString() + a;
                        ScreenThing[HowManyObjects].ScreenX = 2f;
                        if (HowManyObjects < 1204999)
                            HowManyObjects++;

                        // just in case.  
                        ScreenThing[HowManyObjects].ScreenX = 0.0f;
                        ScreenThing[HowManyObjects].ScreenY = 0.0f;
                    }
                }
            }
            catch
            {
                // A failure stops adding further points; those already added stay.
                OKWithTimer("Trouble with Reading PXP Cal Points: ", " CalPntIssue", 8, TelCon.AllRed);
            }
        }

        /// <summary>
        /// LoadPlanets - load the RA and Dec of the planets.
        /// </summary>
        private void LoadPlanets()
        {
            Coordinates c1 = new Coordinates();
            Coordinates c2 = new Coordinates();

            try
            {
                // Plan indices 0 to 10 are used, skipping 3 (Earth), so at most 10 bodies are
                // added; DrawPlanet treats 0 as the Sun and 10 as the Moon.
                for (int i = 0; i <= 10; i++)
                {
                    if (i == 3) continue; // Do not do Earth as a planet!!
                    // RANow and DecNow are used without further precession, like the comet and
                    // asteroid positions.
                    c1.HrAz = TelCon.TCPlanets.planets.All.Plan[i].RANow;
                    c1.DecAlt = TelCon.TCPlanets.planets.All.Plan[i].DecNow;

                    TelCon.RaDec2AltAz(GetHourAngle(c1.HrAz), c1.DecAlt, cfg.SiteLatitude * 0.01745329251994, c2);

                    // Only Draw things that are above horizon.
                    if (c2.DecAlt > 0)
                    {
                        ScreenThing[HowManyObjects].Type = (int)EnumSkyObjectTypes.Planet;
                        ScreenThing[HowManyObjects].RA = (float)c1.HrAz;
                        ScreenThing[HowManyObjects].Dec = (float)c1.DecAlt;
                        // Magnitude holds the Plan index, not a brightness; DrawPlanet reads it
                        // back as WhichPlan to choose colour and size.
                        ScreenThing[HowManyObjects].Magnitude = i;
                        ScreenThing[HowManyObjects].Descript = TelCon.TCPlanets.planets.All.Plan[i].Name;
                        ScreenThing[HowManyObjects].ScreenX = 2f;
                        if (HowManyObjects < 1204999)
                            HowManyObjects++;

                        // just in case.  
                        ScreenThing[HowManyObjects].ScreenX = 0.0f;
                        ScreenThing[HowManyObjects].ScreenY = 0.0f;
                    }
                }
            }
            catch (Exception e)
            {
                OKWithTimer("Trouble loading planets Exc=" + e.Message, "", 8, TelCon.AllRed);
            }
        }

        /// <summary>
        /// DrawPlanets - Draw All the planets in the class ScreenThing
        /// </summary>
        private void DrawPlanets()
        {
            float xx = 0.0f;
            float yy = 0.0f;
            Coordinates c1 = new Coordinates();

            // Walks the list from the start until the first slot whose ScreenX is 0, the end
            // marker set by the loaders; only Planet entries are handled.
            for (int i = 0; i < MaxScreenObjects; i++)
            {//if there's some thread trouble and it has nothing to do. and a new paint is soming don't do this...
                if (ImpendingPaint != 0 && DrewScreenFirstTime) { return; }

                if (ScreenThing[i].ScreenX == 0)
                    return;

                if (ScreenThing[i].Type == (int)EnumSkyObjectTypes.Planet) // Planets
                {
                    // Uses the one-argument GetHourAngle, whereas DrawStars and DrawDeepSky pass
                    // an explicit sidereal time.
                    TelCon.RaDec2AltAz(GetHourAngle(ScreenThing[i].RA), ScreenThing[i].Dec, cfg.SiteLatitude * 0.01745329251994, c1);

                    DrawPlanet(c1.DecAlt, c1.HrAz, ScreenThing[i].Magnitude, ref xx, ref yy);
                    // A 0 x position would be read as the end marker on the next pass, so it is
                    // stored as 1.
                    if (xx == 0.0)
                    {
                        xx = 1f;
                    }

                    ScreenThing[i].ScreenX = xx;
                    ScreenThing[i].ScreenY = yy;
                }
            }
        }

        /// <summary>
        /// DrawPlanet - Draw All the planets 
        /// </summary>
        private void DrawPlanet(double Al, double Az, float WhichPlan, ref float xx, ref float yy)
        {
            // Position defaults to 1,1 so a body below the horizon, or a call with no SkyGraf,
            // reports a non-zero position.
            float i = 1f;
            float j = 1f;
            xx = 1f;
            yy = 1f;

            if (Al < 0)
                return;

            try
            {
                if (SkyGraf != null)
                {
                    // Polar projection with the zenith at the centre: the radius is the zenith
                    // distance pi/2 - Al in radians, split by azimuth into a (vertical) and b
                    // (horizontal).
                    double a, b;

                    // Rotate 180 degrees, because looking at the backside of the sky and because east is to left.
                    a = (float)Math.Cos(Az) * (1.570796326795 - Al);
                    b = (float)Math.Sin(-Az) * (1.570796326795 - Al);

                    // Now adjust for Window.
                    j = (float)a / -1.5707964f * SkyLenDiv2 + SkyLenDiv2;
                    // Dividing by -pi/2 maps zenith distance onto SkyLenDiv2 pixels: at the zenith
                    // a = b = 0 gives the centre (SkyLenDiv2, SkyLenDiv2); on the horizon at
                    // azimuth 0, a = pi/2 gives j = 0, the top edge; at azimuth pi/2, b = -pi/2
                    // gives i = SkyLen, the right edge before mirroring.
                    i = (float)b / -1.5707964f * SkyLenDiv2 + SkyLenDiv2;
                    j += ScreenOffsetY;
                    // An x of exactly 0 is bumped to 1 here, before mirroring and offsets are
                    // applied.
                    if (i == 0.0f)
                        i = 1f;
                    // ReverseLeftRight mirrors x within the SkyLen-wide chart before ScreenOffsetX
                    // shifts it into the window; y gets only ScreenOffsetY.
                    if (ReverseLeftRight) i = SkyLen - i;
                    i += ScreenOffsetX;

                    // Draw the Planets appropriately.
                    Color a1 = Color.Brown;

                    // The default marker is a brown 7-pixel disc; WhichPlan values not listed
                    // below, such as 1 and 9, keep it.
                    float d = 7f;

                    if (WhichPlan == 1)    // Mercury keeps brown.
                    {
                    }
                    else if (WhichPlan == 2)
                    {
                        a1 = Color.White;
                    }
                    else if (WhichPlan == 4)
                    {
                        a1 = Color.Orange;
                    }
                    else if (WhichPlan == 5)
                    {
                        a1 = Color.Tan;
                        d = 12f;
                    }
                    else if (WhichPlan == 6)
                    {
                        a1 = Color.Tan;
                        d = 11f;
                    }
                    else if (WhichPlan == 7)
                    {
                        a1 = Color.Aqua;
                        d = 10f;
                    }
                    else if (WhichPlan == 8)
                    {
                        a1 = Color.Aqua;
                        d = 10f;
                    }

                    SolidBrush a2 = new SolidBrush(a1);

                    // The Sun (0) is four yellow lines through the centre, horizontal and vertical
                    // spanning 12 px each way and two diagonals spanning 8 px each way, over a 12
                    // px yellow disc.
                    if (WhichPlan == 0)     // The Sun.
                    {
                        Color a4 = Color.Yellow;
                        SolidBrush a5 = new SolidBrush(a4);
                        d = 12f;
                        float a6 = 8;
                        Pen a7 = new Pen(a4);
                        SkyGraf.DrawLine(a7, i - d, j, i + d, j);
                        SkyGraf.DrawLine(a7, i, j - d, i, j + d);
                        SkyGraf.DrawLine(a7, i - a6, j - a6, i + a6, j + a6);
                        SkyGraf.DrawLine(a7, i - a6, j + a6, i + a6, j - a6);
                        SkyGraf.FillEllipse(a5, i - d / 2.0f, j - d / 2.0f, d, d);
                    }
                    else if (WhichPlan == 6) // Saturn add rings.
                    {
                        SkyGraf.FillEllipse(a2, i - (d / 2.0f), j - (d / 2.0f), d, d);
                        Pen aa = new Pen(a1);
                        SkyGraf.DrawLine(aa, i - d, j - 1, i + d, j - 1);
                        SkyGraf.DrawLine(aa, i - d, j, i + d, j);
                        SkyGraf.DrawLine(aa, i - d, j + 1, i + d, j + 1);
                    }
                    else if (WhichPlan == 5) // Jupiter add stripes.
                    {
                        // Jupiter (5) is a 12 px disc with two dark red stripes 2 px above and
                        // below centre, each one disc wide, plus a dark red pixel at (i + 2, j -
                        // 2).
                        SkyGraf.FillEllipse(a2, i - (d / 2.0f), j - (d / 2.0f), d, d);
                        Pen aa = new Pen(Color.DarkRed);
                        SkyGraf.DrawLine(aa, i - d / 2.0f, j - 2, i + d / 2.0f, j - 2);
                        SkyGraf.DrawLine(aa, i - d / 2.0f, j + 2, i + d / 2.0f, j + 2);
                        aa = new Pen(Color.DarkRed);
                        MySetPixel(SkyGraf, aa, (int)Math.Round(i + 2), (int)Math.Round(j - 2));
                    }
                    else if (WhichPlan == 10) // Moon add phases.
                    {
                        a1 = Color.LightGray;
                        Pen bb = new Pen(Color.LightGray);
                        // The Moon (10) is drawn by DrawMoon at 19 px, using PenMoon and the phase
                        // angle held in Plan[10].
                        d = 19f;
                        double Ph = TelCon.TCPlanets.planets.All.Plan[10].Phase;
                        DrawMoon(i, j, d, Ph, ReverseLeftRight, SkyGraf, PenMoon);
                    }

                    else
                    {
                        SkyGraf.FillEllipse(a2, i - (d / 2.0f), j - (d / 2.0f), d, d);
                    }
                }
            }
            catch
            {
                // Whatever happens here, the lines after the catch set xx and yy to i and j as far
                // as they were computed, which is 1,1 if the failure came before the projection.
                if (xx == 0) xx = 1f;
                if (yy == 0) yy = 1f;
            }
            xx = i;
            yy = j;
        }

        /// <summary>
        /// Show the phases of the Moon, not actually all that accurate.
        /// </summary>
        private void DrawMoon(float centerX, float centerY, float moonDia, double moonPhase, bool Reverse, Graphics g, Pen p)
        {
            // Mirroring the chart also mirrors the lit side, so a phase angle p becomes 2 pi - p.
            if (Reverse) moonPhase = 6.28318530718 - moonPhase;
            float rad = moonDia / 2.0f;
            // The outline uses the full diameter; the fill below uses one 2 px smaller, so a 19 px
            // Moon is filled with radius 8.5.
            g.DrawEllipse(p, centerX - rad, centerY - rad, moonDia, moonDia);
            moonDia--;
            moonDia--;
            rad = moonDia / 2.0f;
            // CyclePart is the fraction of the cycle from 0 to 1; above one half, the offset, fill
            // width and row ends are negated so the fill grows from the other side.
            float CyclePart = (float)moonPhase / 6.2831855f;

            float offset;
            if (CyclePart > 0.5f)
                offset = CyclePart * moonDia * 2f - rad - moonDia;
            else
                offset = CyclePart * moonDia * 2f - rad;

            // Trace with the 19 px Moon: at phase 0, offset is -8.5 and phaseX 0, so phaseRad is
            // 8.5, each row's ends coincide and only the outline shows; at phase pi, offset is 8.5
            // and phaseRad -8.5, so each row runs from -horizonX to +horizonX and the disc is
            // filled.
            float phaseX = (float)Math.Tan(moonPhase) * rad;
            float phaseRad = phaseX - offset;
            if (CyclePart > 0.5f)
                phaseRad = -phaseRad;

            // Each step fills one row above and one below the centre, ii pixels away, out to the
            // radius; horizonX is the circle's half-width at that height.
            for (float ii = 0; ii < rad; ii++)
            {
                float horizonX = (float)Math.Sqrt(1f - ii / rad * (ii / rad)) * rad;
                float phaseXPart = (float)Math.Sqrt(1f - ii / phaseRad * (ii / phaseRad)) * phaseRad;

                if (CyclePart > 0.5f)
                {
                    phaseXPart = -phaseXPart;
                    horizonX = -horizonX;
                }

                g.DrawLine(p, centerX - horizonX, centerY - ii, centerX - phaseXPart + phaseX, centerY - ii);
                g.DrawLine(p, centerX - horizonX, centerY + ii, centerX - phaseXPart + phaseX, centerY + ii);
            }
        }

        /// <summary>
        /// DrawStars - Draw All the stars in the class ScreenThing
        /// </summary>
        private void DrawStars(double SideTime)
        {
            float xx = 0;
            float yy = 0;
            Coordinates c1 = new Coordinates();

            // NoOfStars is reset to 0 at the start of every star pass.
            NoOfStars = 0;
            for (int i = 0; i < MaxScreenObjects; i++)
            {//if there's some thread trouble and it has nothing to do. and a new paint is soming don't do this...
                if (ImpendingPaint != 0 && DrewScreenFirstTime) { return; }

                if (ScreenThing[i].ScreenX == 0
                    )
                    return;

                if (ScreenThing[i].Type == (int)EnumSkyObjectTypes.Stars) // Stars
                {
                    // find Spectral Type
                    string tmp = "G";
                    // The spectral class is the single character after the 13-character key
                    // SpectralType= in the description, or G when the key is absent;
                    // SpectralType=K5 gives K.
                    int index = ScreenThing[i].Descript.IndexOf("SpectralType=");
                    if (index >= 0)
                        tmp = ScreenThing[i].Descript.Substring(index + 13, 1);

                    // Uses the sidereal time passed in, so all stars in one pass share one
                    // instant.
                    TelCon.RaDec2AltAz(GetHourAngle(SideTime, ScreenThing[i].RA), ScreenThing[i].Dec, cfg.SiteLatitude * 0.01745329251994, c1);

                    DrawStar(c1.DecAlt, c1.HrAz, ScreenThing[i].Magnitude, tmp, ref xx, ref yy);
                    // A 0 x is stored as 1 so this entry does not become the end marker.
                    if (xx == 0)
                    {
                        xx = 1f;
                    }
                    ScreenThing[i].ScreenX = xx;
                    ScreenThing[i].ScreenY = yy;
                }
            }
        }

        /// <summary>
        /// UpdateStarMagLim - updates the ScreenStarMagLimit
        /// </summary>
        private void UpdateStarMagLim()
        {
            // ScreenRadius is the chart's angular radius in radians: zoom 1 gives pi/2 (90
            // degrees, zenith to horizon), zoom 2 gives pi/4; ScrnRad is the same in degrees.
            ScreenRadius = 3.14159265359 / ZoomFactor / 2.0;
            ScrnRad = ScreenRadius * 57.29577951308;
            float ScreenPixels = this.Height - MenuHeight;  // 600-42 = 558
            // The shorter of usable height and full width is the chart side; the width is compared
            // with the full height, not the height less MenuHeight.
            if (this.Width < this.Height) ScreenPixels = this.Width;

            // Squared to a pixel area, which divided by PixelsPerStar gives how many stars the
            // chart can show: a 500 px side at 100 pixels per star allows 2500.
            ScreenPixels *= ScreenPixels;

            float ImageResPersq = ScreenPixels / PixelsPerStar;
            // The field is treated as a flat disc of area pi r squared, and SearchFactor scales
            // the StarsBrighterThan counts by that area over the fixed constant.
            double ScreenAreaSteradians = ScreenRadius * ScreenRadius * 3.14159265359;
            double SteradiansIn360sqDegrees = 15.503138340152972;
            double SearchFactor = ScreenAreaSteradians / SteradiansIn360sqDegrees;

            int WhichFind = (int)(119613 * SearchFactor);
            int q = 0;
            // q climbs until the scaled count for step q exceeds what the chart can show; if no
            // step does, q ends at MaxSearchFinds.
            for (; q < MaxSearchFinds; q++)
            {
                if ((StarsBrighterThan[q] * SearchFactor) > ImageResPersq)
                {
                    break;
                }
            }

            float newMagLim = (float)q;

            // Integer division replaces the float set just above, so q = 13 gives a limit of 6,
            // not 6.5.
            newMagLim = q / 2;
            ScreenStarMagLimit = newMagLim;
        }

        /// <summary>
        /// DrawDeepSky - Draw All the Deep Sky Objects in the class ScreenThing
        /// </summary>
        private void DrawDeepSky(double SideTime)
        {
            float xx = 0;
            float yy = 0;
            Coordinates c1 = new Coordinates();

            // Walks the same list as DrawStars, skipping stars, and draws every other entry
            // according to its type tag when the matching menu item is checked.
            for (int i = 0; i < MaxScreenObjects; i++)
            {//if there's some thread trouble and it has nothing to do. and a new paint is soming don't do this...
                if (ImpendingPaint != 0 && DrewScreenFirstTime) { return; }

                int whichType = ScreenThing[i].Type;
                // Stars are skipped before the end-marker test, so a star slot whose ScreenX is 0
                // does not end this pass.
                if (whichType == (int)EnumSkyObjectTypes.Stars) // Stars are drawn by DrawStars.
                    continue;

                if (ScreenThing[i].ScreenX == 0
                    )
                    return;

                // The hour angle is kept because several extended objects below rotate their
                // outlines by it.
                double HrAngle = GetHourAngle(SideTime, ScreenThing[i].RA);

                TelCon.RaDec2AltAz(HrAngle, ScreenThing[i].Dec, cfg.SiteLatitude * 0.01745329251994, c1);

                double Mag = ScreenThing[i].Magnitude;
                // SpectralTypeLen is the comet tag set by LoadComets.
                if (whichType == SpectralTypeLen)        // comets.
                {
                    if (cometsToolStripMenuItem.Checked)
                    {
                        DrawComet(c1.DecAlt, c1.HrAz, ScreenThing[i].Magnitude, ref xx, ref yy);
                    }
                }

                else if (whichType == (int)EnumSkyObjectTypes.Asteroids)        // asteroids.
                {
                    if (asteroidsToolStripMenuItem.Checked)
                    {
                        DrawAsteroid(c1.DecAlt, c1.HrAz, ScreenThing[i].Magnitude, ref xx, ref yy);
                    }
                }

                else if (whichType == (int)EnumSkyObjectTypes.CalPoints)
                {
                    if (calibrationPointsToolStripMenuItem.Checked)
                    {
                        // AdjustCalPointRADec shifts the stored RA by the sidereal time elapsed
                        // since the point's LST mark and brings it to the current epoch; the
                        // result is then turned into altitude and azimuth in place in c1, while
                        // Mag still carries the used sign.
                        AdjustCalPointRADec(ScreenThing[i].RA, ScreenThing[i].Dec, ScreenThing[i].Magnitude, c1);
                        TelCon.RaDec2AltAz(GetHourAngle(c1.HrAz), c1.DecAlt, cfg.SiteLatitude * 0.01745329251994, c1);

                        DrawCalPoint(c1.DecAlt, c1.HrAz, (float)Mag, ref xx, ref yy, false);
                    }
                }
                else if (whichType == (int)EnumSkyObjectTypes.FutureCalPoints)
                {
                    if (futureCalibrationPointsToolStripMenuItem.Checked)
                    {
                        AdjustCalPointRADec(ScreenThing[i].RA, ScreenThing[i].Dec, ScreenThing[i].Magnitude, c1);
                        TelCon.RaDec2AltAz(GetHourAngle(c1.HrAz), c1.DecAlt, cfg.SiteLatitude * 0.01745329251994, c1);

                        // DrawFutureCalPoint is given the stored Dec and RA directly as altitude
                        // and azimuth, with a label one greater than the stored index.
                        DrawFutureCalPoint((ScreenThing[i].Magnitude + 1).ToString(), ScreenThing[i].Dec, ScreenThing[i].RA, ref xx, ref yy, false);
                    }
                }
                else if (whichType == (int)EnumSkyObjectTypes.Galaxy) // Galaxies
                {
                    // The outline angle is the hour angle in degrees plus the catalog angle plus
                    // 90, wrapped once: hour angle 1 rad (57.3) and catalog angle 250 give 397.3,
                    // stored as 37.3.
                    float NParallaticAngle = (float)HrAngle * 57.29578f + ScreenThing[i].Angle + 90;
                    if (NParallaticAngle > 360)
                        NParallaticAngle -= 360;
                    if (galaxiesToolStripMenuItem.Checked)
                        DrawGalaxy(c1.DecAlt, c1.HrAz, Mag, ScreenThing[i].Radius1, ScreenThing[i].Radius2, NParallaticAngle, ref xx, ref yy, false);
                }
                else if (whichType == (int)EnumSkyObjectTypes.OpenCluster) // OpenClusters
                {
                    float NParallaticAngle = (float)HrAngle * 57.29578f + ScreenThing[i].Angle + 90;
                    if (NParallaticAngle > 360)
                        NParallaticAngle -= 360;
                    // Open clusters, like globular clusters and planetary nebulae, are drawn with
                    // the catalog Angle as stored rather than the rotated angle.
                    if (openClustersToolStripMenuItem.Checked)
                        DrawOpenCluster(c1.DecAlt, c1.HrAz, Mag, ScreenThing[i].Radius1, ScreenThing[i].Radius2, ScreenThing[i].Angle, ref xx, ref yy, false);
                }
                else if (whichType == (int)EnumSkyObjectTypes.GlobularCluster) // GlobularClusters
                {
                    float NParallaticAngle = (float)HrAngle * 57.29578f + ScreenThing[i].Angle + 90;
                    if (NParallaticAngle > 360)
                        NParallaticAngle -= 360;
                    if (globularClustersToolStripMenuItem.Checked)
                        DrawGlobularCluster(c1.DecAlt, c1.HrAz, Mag, ScreenThing[i].Radius1, ScreenThing[i].Radius2, ScreenThing[i].Angle, ref xx, ref yy, false);
                }
                else if (whichType == (int)EnumSkyObjectTypes.PlanetaryNebulae) // Planetary Nebulae
                {
                    float NParallaticAngle = (float)HrAngle * 57.29578f + ScreenThing[i].Angle + 90;
                    if (NParallaticAngle > 360)
                        NParallaticAngle -= 360;
                    if (planetaryNebulaToolStripMenuItem.Checked)
                        DrawPlanNebula(c1.DecAlt, c1.HrAz, Mag, ScreenThing[i].Radius1, ScreenThing[i].Radius2, ScreenThing[i].Angle, ref xx, ref yy, false);
                }
                else if (whichType == (int)EnumSkyObjectTypes.Nebula) // Nebula
                {
                    float NParallaticAngle = (float)HrAngle * 57.29578f + ScreenThing[i].Angle + 90;
                    if (NParallaticAngle > 360)
                        NParallaticAngle -= 360;
                    if (nebulaToolStripMenuItem.Checked)
                        DrawNebula(c1.DecAlt, c1.HrAz, Mag, ScreenThing[i].Radius1, ScreenThing[i].Radius2, NParallaticAngle, ref xx, ref yy, false);
                }
                else if (whichType == (int)EnumSkyObjectTypes.OtherDSO) // Other DSO
                {
                    float NParallaticAngle = (float)HrAngle * 57.29578f + ScreenThing[i].Angle + 90;
                    if (NParallaticAngle > 360)
                        NParallaticAngle -= 360;
                    if (otherToolStripMenuItem.Checked)
                        DrawOtherObject(c1.DecAlt, c1.HrAz, Mag, ScreenThing[i].Radius1, ScreenThing[i].Radius2, NParallaticAngle, ref xx, ref yy, false);
                }
                else if (whichType == (int)EnumSkyObjectTypes.Planet) // Planets display if drawn bigger
                {
                    // Planets are drawn here too, at the sidereal time passed in, when the solar
                    // system item is checked.
                    if (solarSystemToolStripMenuItem.Checked)
                        DrawPlanet(c1.DecAlt, c1.HrAz, (float)Mag, ref xx, ref yy);
                }
                else
                {
                    // Anything else.
                    float NParallaticAngle = (float)HrAngle * 57.29578f + ScreenThing[i].Angle + 90;
                    if (NParallaticAngle > 360)
                        NParallaticAngle -= 360;
                    // Any type tag not listed above falls back to DrawOtherObject under the
                    // other-objects menu item.
                    if (otherToolStripMenuItem.Checked)
                        DrawOtherObject(c1.DecAlt, c1.HrAz, Mag, ScreenThing[i].Radius1, ScreenThing[i].Radius2, NParallaticAngle, ref xx, ref yy, false);
                }

                // A 0 x is stored as 1 so this entry does not become the end marker.
                if (xx == 0)
                {
                    xx = 1f;
                }

                ScreenThing[i].ScreenX = xx;
                ScreenThing[i].ScreenY = yy;
            }
        }

        /// <summary>
        /// AdjustCalPointRADec - adjust cal point for LST
        /// 
        /// This is here only because we dont store this in Cal Point File. Extra work to do on forming a pxp file to do this. 
        /// Also, no reason to store that much more info in our cal files.
        /// </summary>
        private void AdjustCalPointRADec(double ra, double dec, double calST, Coordinates c)
        {
            DateTime dtmJ2000 = new DateTime(2000, 1, 1);
            DateTime dtmNow = new DateTime();
            dtmNow = DateTime.Now;
            // calST has the lst mark in it
            calST = Math.Abs(calST);
            // The shift is the sidereal time elapsed since the mark; adding it keeps
            // LocalSiderealTime minus RA equal to the mark minus the original RA, so the point
            // keeps the hour angle it was recorded at. RA 1.0, mark 2.0 and LST 2.5 give RA 1.5.
            calST = TelCon.LocalSiderealTime - calST;

            ra += calST;
            // The RA is wrapped into 0 to 2 pi, twice over: RA 6.0 plus a shift of 0.5 gives 6.5,
            // stored as 0.2168.
            if (ra > 6.28318530718) ra -= 6.28318530718;
            if (ra < 0) ra += 6.28318530718;
            if (ra > 6.28318530718) ra -= 6.28318530718;
            if (ra < 0) ra += 6.28318530718;

            c.HrAz = ra;
            c.DecAlt = dec;
            // Precession from J2000 to now, then nutation and aberration, are applied in place to
            // c, the same corrections LoadsDeepSkys gives catalog objects.
            Precess(c, c, dtmJ2000, dtmNow);
            Nutate(c, TelControlns.TelControl.CenturiesSince);
            Aberrate(c, TelControlns.TelControl.CenturiesSince);
        }

        /// <summary>
        /// DrawFutureCalPoint - draw the Future Cal Points
        /// </summary>
        private void DrawFutureCalPoint(string Nm, double Al, double Az, ref float xx, ref float yy, bool XYOnly)
        {
            // Position defaults to 1,1 so a point that is not drawn still reports a non-zero
            // position.
            float i = 1f;
            float j = 1f;
            xx = 1f;
            yy = 1f;

            float CalDia = 8f;
            // Tested before the XYOnly choice, so in pixel mode a negative x also returns without
            // drawing.
            if (Al < 0)
                return;

            bool ReverseLeftRight2 = ReverseLeftRight;

            try
            {
                if (SkyGraf != null)
                {
                    // XYOnly treats Al and Az as pixel x and y, with no projection, mirroring or
                    // offsets.
                    if (XYOnly)
                    {
                        j = (float)Az;
                        i = (float)Al;
                        ReverseLeftRight2 = false;
                    }
                    else
                    {
                        // Same zenith-centred projection as DrawPlanet.
                        double a, b;

                        // Rotate 180 degrees, because looking at the backside of the sky and because south is to left.
                        a = (float)Math.Cos(Az) * (1.570796326795 - Al);
                        b = (float)Math.Sin(-Az) * (1.570796326795 - Al);

                        // Now adjust for Window.
                        j = (float)a / -1.5707964f * SkyLenDiv2 + SkyLenDiv2;
                        i = (float)b / -1.5707964f * SkyLenDiv2 + SkyLenDiv2;
                        if (i == 0.0f)
                            i = 1f;
                        j += ScreenOffsetY;
                        if (ReverseLeftRight) i = SkyLen - i;
                        i += ScreenOffsetX;
                    }

                    // The circle has radius CalDia, 8 px, so it is 16 px across; labels longer
                    // than two characters widen it by 5 px on the left.
                    if (Nm.Length > 2)
                        SkyGraf.DrawEllipse(FutureCalPen, i - CalDia - 5, j - CalDia, CalDia * 2 + 5, CalDia * 2);
                    else
                        SkyGraf.DrawEllipse(FutureCalPen, i - CalDia, j - CalDia, CalDia * 2, CalDia * 2);

                    SolidBrush a2 = new SolidBrush(FutureCalPen.Color);
                    // The label's x shifts with its length so the text sits in the circle: 5
                    // starts at i - 5, 12 at i - 8, 123 at i - 13; every label starts 6 px above
                    // the centre.
                    if (Nm.Length > 2)
                        SkyGraf.DrawString(Nm, this.Font, a2, i - CalDia / 2 - 9, j - CalDia + 2);
                    else
                       if (Nm.Length < 2)
                        SkyGraf.DrawString(Nm, this.Font, a2, i - CalDia / 2 - 1, j - CalDia + 2);
                    else
                        SkyGraf.DrawString(Nm, this.Font, a2, i - CalDia - 2 + 2, j - CalDia + 2);
                }
            }
            catch
            {
                if (xx == 0) xx = 1f;
                if (yy == 0) yy = 1f;
            }
            // As in DrawPlanet, the reported position is whatever i and j reached, even after an
            // exception.
            xx = i;
            yy = j;
        }
    }
}
