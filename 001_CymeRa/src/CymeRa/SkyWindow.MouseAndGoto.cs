/*
 * Turns mouse activity on the sky chart into sky coordinates, object picks, zoom boxes, distance
 * readouts and telescope gotos. The chart is a polar projection: the zenith sits at the disc
 * centre and the horizon lies SkyLenDiv2 pixels out. MouseToAltAz inverts that projection, and
 * ScreenXYToRADec adds Altaz2Radec and ScreenSiderealTime to reach RA/Dec. MouseDown arms a drag;
 * MouseMove routes movement to the rotator ring, a box zoom or a right-button distance line;
 * MouseUp finishes a drag or hands a click to GraphWinMouseUp. Clicks resolve to ScreenThing
 * entries through FindClosestObject, and DoGotoSync turns an entry or catalogue line into
 * coordinates, text, rates and an orbit code for DoGotoSyncWithParms.
 */
using System;
using System.Media;
using System.Windows.Forms;
using System.Drawing;
using MyUtils;
using ConfigCntrl;
using TelControlns;
using PlanetsNS;
using Orbits;
using System.Xml.Serialization;

namespace Cymera
{
    public partial class SkyWindow : Form
    {
        /// <summary>
        /// Converts a pixel into altitude (DecAlt) and an azimuth-style angle (HrAz), both in
        /// radians, and writes them into cc. With UseCenter it takes the centre of the sky area;
        /// with e null it takes the last MouseX/MouseY; otherwise it takes the event point with the
        /// menu strip removed. The return value is a progress marker. It is 4 once cc is written.
        /// If something throws, it is the last marker reached, or the incoming err, and the caller
        /// shows it in its error box.
        /// </summary>
        private int MouseToAltAz(int err, Coordinates cc, MouseEventArgs e, bool UseCenter = false)
        {
            try
            {
                double X;
                double Y;

                if (UseCenter)
                {
                    X = Width/2;
                    Y = (Height - MenuHeight)/2;
                }
                else if (e == null)
                {
                    X = MouseX;
                    Y = MouseY;
                }
                else
                {
                    X = e.X;
                    Y = e.Y - (int)MenuHeight;
                }

                // The screen offset is removed before mirroring, so ReverseLeftRight flips about
                // the sky disc rather than the whole window.
                X -= ScreenOffsetX;

                if (ReverseLeftRight)
                    X = SkyLen - X;
            
                // Centring and scaling maps SkyLenDiv2 pixels from the disc centre to π/2. A point
                // on the rim is therefore 90° from the zenith (altitude 0), and the centre is the
                // zenith.
                X -= SkyLenDiv2; 
                X = (X / SkyLenDiv2 * 1.570796326795); 
                Y -= SkyLenDiv2;
                Y -= ScreenOffsetY; 
                Y = (Y / SkyLenDiv2 * 1.570796326795); 

                // Exact zeros are nudged to 1e-6 so both X / Y and Y / X stay finite, which lets a
                // click on either axis still produce an angle.
                if (X == 0)
                    X = 0.000001;

                if (Y == 0)
                    Y = 0.000001;

                err = 1;

                // a is the raw polar angle. Because cos(atan(Y/X)) is 1/sqrt(1+Y²/X²), b below
                // works out to the radius sqrt(X²+Y²) carrying the sign of X.
                double a = Math.Atan(X / Y);

                err = 2;

                double b = X / Math.Cos((double) Math.Atan(Y / X));

                err = 3;

                // Altitude is π/2 minus the radius. For negative X the signed radius gives π/2 +
                // r, and the π - b step that follows turns it back into π/2 - r. Example: X =
                // ±0.3, Y = 0.4 gives r = 0.5, so b = 1.0708 rad in both cases.
                b = (1.570796326795 - b);

                if (X < 0)
                    b = (3.14159265359 - b);

                // Quadrant fix. Y > 0 is the lower half of the screen and gets π added. The upper
                // right (Y < 0, X > 0) gets 2π so the angle is positive. The upper left is already
                // positive. The two tests after this keep a inside 0..2π.
                if (Y > 0) // Quad 2 or 3
                    a = (3.14159265359 + a);
                else if (X > 0) // Quad 4
                    a = (6.28318530718 + a);

                if (a > 6.28318530718)
                    a -= 6.28318530718;

                if (a < 0)
                    a += 6.28318530718;

                // to make it consistent with the defn of Az, although,
                // it really looks about the same.
                // yup, that picture looks right.  
                // Azimuth (flipped) or Hour Angle values in radians.
                // Azimuth or Hour Angle North will be 0.
                a = 6.28318530718 - a;

                // After the 2π - a flip, the angle grows clockwise from screen-up on the possibly
                // mirrored X. Example: X = 1, Y = -1 (up-right) gives atan(-1) = -π/4, then +2π =
                // 7π/4, flipped to π/4. Straight right gives π/2, and straight down gives π.
                err = 4;
                cc.HrAz = a;
                cc.DecAlt = b;
            }
            catch
            {
                if (err == 5)
                    err = 5;
            }

            return err;
        }
        // here because used in mouseup sequence and in findClosestObject
        // so I wanted to lessen the clutter there.
        private int MouseToAltAz(double x, double y, Coordinates cc)
        {
            // Same projection as the event-based overload, but it takes an explicit sky-area pixel
            // whose menu strip is already removed. It returns 0 on success and -1 if anything
            // throws. ScreenXYToRADec uses it for drag ends and zoom centres.
            try
            {
                x -= ScreenOffsetX;

                if (ReverseLeftRight)
                    x = SkyLen - x;


                // Then you need to subtract ((ScreenSideInPixels / 2) - 0.5) from both
                // horizontal and vertical coordinates;
                x -= SkyLenDiv2; // increasing it only nudges it.
                // Now divide that result by (ScreenSideInPixels / 2) to get new x and y
                // between 0 and +/- 1. Then multiply by 90 degrees to get coordinates in degrees.
                x = x / SkyLenDiv2 * 1.570796326795;
                y -= SkyLenDiv2;
                y -= ScreenOffsetY;

                // Now divide that result by (ScreenSideInPixels / 2) to get new x and y
                // between 0 and +/- 1. Then multiply by 90 degrees to get coordinates in degrees.
                // It doesn't need negation in this case.
                y = y / SkyLenDiv2 * 1.570796326795;

                // Now you have altitude and azimuth in radians, which you can use as you wish. If
                // you need to translate the coordinates into a normalized circle, 0 to 360, you
                // need to determine which quadrant you're in and add or subtract according to
                // the following (and where the x value of x1 is in radians):

                if (x == 0)
                    x = 0.000001;

                if (y == 0)
                    y = 0.000001; // this was just a 1! but that didn't work out at all well!  ncessary

                double a = Math.Atan(x / y);

                // As in the other overload, b is the signed radius, so π/2 - b (corrected by π - b
                // when x < 0) is the altitude, and the quadrant steps after it give the same
                // clockwise-from-up angle.
                double b = x / Math.Cos(Math.Atan(y / x));

                b = (1.570796326795 - b);

                if (x < 0)
                    b = (3.14159265359 - b);

                if (y > 0) // Quad 2 or 3
                    a = (3.14159265359 + a);
                else if (x > 0) // Quad 4
                    a = (6.28318530718 + a);

                if (a > 6.28318530718)
                    a -= 6.28318530718;

                if (a < 0)
                    a += 6.28318530718;

                // to make it consistent with the defn of Az, although,
                // it really looks about the same.
                // yup, that picture looks right.  
                // Azimuth (flipped) or Hour Angle values in radians.
                // Azimuth or Hour Angle North will be 0.
                a = 6.28318530718 - a;
                cc.HrAz = a;
                cc.DecAlt = b;
            }
            catch
            {
                return (-1);
            }

            return 0;
        }
        // lot more to it when you look at SEQ
        private int SlewToCoordinates(double RightAscension, double Declination, bool trackPlanetoid, int WhichOrbit, bool Quiet = false)
        {
            // Checks park state and the altitude limit, sets up what the mount should track, then
            // calls TelCon.Slew. WhichOrbit encodes the body. A negative n means asteroid -n-1 (-1
            // → AsteroidArray[0]). A positive n below 10,000,000 means comet n-1 (3 →
            // CometArray[2]). 10,000,000 + k means planet k. Returns 5 when parked, 3 when below
            // the limit and Quiet, the Slew result when Quiet, and otherwise 0 after any message
            // box.
            if (TelCon.Parked)
            {
                if (!Quiet)
                    MyUtil.OKWithTimer("Can't Slew When Parked!", "woops", 8, TelCon.AllRed);

                return 5; // slew failed park
            }

            Coordinates cc = new Coordinates();

            // RA becomes an hour angle through GetHourAngle, and the site latitude is converted
            // from degrees, so RaDec2AltAz yields an altitude in radians to compare against
            // AltitudeLowLimit, which is also converted from degrees.
            TelCon.RaDec2AltAz(GetHourAngle(RightAscension),
                Declination, (double)cfg.SiteLatitude * MyMath.PIOVER180, cc);


            if (cc.DecAlt >= ((double)cfg.AltitudeLowLimit * MyMath.PIOVER180))
            {
                // Every accepted slew cancels satellite and rate tracking. Without trackPlanetoid,
                // the planetoid rates, planet tracking and orbit selection are cleared as well, so
                // Slew receives zero rates.
                TelCon.TrackingSat = false;
                TelCon.TrackingByRate = false;

                if (!trackPlanetoid)
                {
                    MyPlanetoidRateDec = MyPlanetoidRateRA = 0;
                    TelCon.PlanetoidPositionInUse = false;
                    TelCon.TCPlanets.TrackingPlanetMoonSun = false;
                    WhichOrbitWereTracking = WhichOrbit = 0;
                }
                else
                {

                    // planets are >= 10,000,000 , asteroids minus numbers, comets plus
                    if (trackOrbitsByPositionToolStripMenuItem.Checked ||
                        WhichOrbit >= 10000000)
                    {
                        int originalOrbit = WhichOrbit;

                        if (WhichOrbit != 0)
                        {
                            if (WhichOrbit < 0) // asteroids are negative
                            {
                                // Undoes the negative asteroid encoding: -1 → 0, -5 → 4.
                                WhichOrbit = (0 - WhichOrbit) - 1;

                                // An index at or past NumOfAsteroids clears WhichOrbitWereTracking
                                // and turns off position tracking instead of reading the array.
                                if (WhichOrbit < AstClass.NumOfAsteroids)
                                {
                                    WhichOrbitWereTracking = originalOrbit;
                                    // PlanetoidPositionInUse is lowered while position, epoch and
                                    // rates are copied and raised only after all of them are
                                    // written, so the set is flagged in use only once complete.
                                    TelCon.PlanetoidPositionInUse = false;

                                    TelCon.PlanetoidPositionAtCalcDec = AstClass.AsteroidArray[WhichOrbit].Declination;
                                    TelCon.PlanetoidPositionAtCalcRA = AstClass.AsteroidArray[WhichOrbit].RightAsc;
                                    TelCon.PlanetoidCalcJulDay = AstClass.AsteroidArray[WhichOrbit].JulDayOfCalc;
                                    TelCon.PlanetoidRateRA = AstClass.AsteroidArray[WhichOrbit].RARate / 60;     // radians per second
                                    TelCon.PlanetoidRateDec = AstClass.AsteroidArray[WhichOrbit].DecRate / 60;     // radians per second
                                    TelCon.PlanetoidPositionInUse = true;
                                }
                                else
                                {
                                    WhichOrbitWereTracking = 0; // no where near +/-0
                                    TelCon.PlanetoidPositionInUse = false;
                                }
                            }
                            else
                            {
                                if (WhichOrbit >= 10000000)
                                {
                                    // Planets store the decoded enum value in
                                    // WhichOrbitWereTracking, whereas comets and asteroids store
                                    // the original signed code.
                                    WhichOrbitWereTracking = WhichOrbit - 10000000;
                                    PlanetNames s = (PlanetNames)(WhichOrbit - 10000000);
                                    TelCon.TCPlanets.CalculatePlanet(s);
                                    TelCon.TCPlanets.TrackingPlanetMoonSun = true;
                                    TelCon.PlanetoidPositionInUse = false;
                                }
                                else
                                {
                                    // Comet codes are 1-based, so decrementing gives the
                                    // CometArray index.
                                    WhichOrbit--;

                                    if (WhichOrbit < NumOfComets)
                                    {
                                        WhichOrbitWereTracking = originalOrbit;
                                        TelCon.PlanetoidPositionInUse = false;

                                        TelCon.PlanetoidPositionAtCalcDec = CometArray[WhichOrbit].Declination;
                                        TelCon.PlanetoidPositionAtCalcRA = CometArray[WhichOrbit].RightAsc;
                                        TelCon.PlanetoidCalcJulDay = CometArray[WhichOrbit].JulDayOfCalc;
                                        TelCon.PlanetoidRateRA = CometArray[WhichOrbit].RARate / 60;     // radians per second
                                        TelCon.PlanetoidRateDec = CometArray[WhichOrbit].DecRate / 60;     // radians per second
                                        TelCon.PlanetoidPositionInUse = true;
                                    }
                                    else
                                    {
                                        WhichOrbitWereTracking = 0; // no where near +/-0
                                        TelCon.PlanetoidPositionInUse = false;
                                    }
                                }


                            }
                        }
                    }
                }

                // Slew receives MyPlanetoidRateRA/Dec, which are zero on the non-tracking path. In
                // the non-quiet case a nonzero result is turned into text by GetSlewFailReason and
                // shown; the method still returns 0.
                int ii = TelCon.Slew(RightAscension, Declination, MyPlanetoidRateRA, MyPlanetoidRateDec);

                if (Quiet)
                    return ii;

                string s1 = ". " + GetSlewFailReason(ii);

                if (ii != 0)
                    MyUtil.OKWithTimer(s1, "problem Slewing!", 8, TelCon.AllRed);
            }
            else
            {
                if (Quiet)
                    return 3;

                MyUtil.OKWithTimer("Can't Slew below Altitude Low Limit!", "Don't want to break the telescope!", 8, TelCon.AllRed);
            }

            return 0;
        }

        /// <summary>
        /// Finds screen objects within 4 pixels in both X and Y of a sky-area point, which is a
        /// square box rather than a circle. Stars (Type 0) count only at or brighter than
        /// ScreenStarMagLimit. Returns -2 when the point hits the placed FOV indicator, the object
        /// index for exactly one match, and MaxScreenObjects for none. Returns -1 when several
        /// match, in which case the LBxWhichObject picker is shown for the user to choose, or when
        /// an exception occurs.
        /// </summary>
        private int FindClosestObject(float X, float Y)
        {
            // indx only records how far the method got; only the catch block reads it.
            int indx = 0;

            try
            {
                float FindClosest = 4;
                int obj = 0;

                // The visible picker and its mirror are filled in step. Each mirror line starts
                // with the ScreenThing index, so a listed description can be mapped back to its
                // object.
                LBxObjectMirror.Items.Clear();
                LBxWhichObject.Items.Clear();

                indx = 1;

                for (obj = 0; obj < MaxScreenObjects - 1; obj++)
                {
                    // An entry with ScreenX 0 triggers the FOV indicator test. The scan stops here
                    // if FOVIndPlacedDec is 0 or the indicator is below the horizon; otherwise it
                    // carries on to later entries.
                    if (ScreenThing[obj].ScreenX == 0)
                    {
                        if (FOVIndPlacedDec == 0)
                            break;

                        Coordinates cc = new Coordinates();
                        TelCon.RaDec2AltAz(GetHourAngle(FOVIndPlacedRA),
                            FOVIndPlacedDec,
                            (double)cfg.SiteLatitude * MyMath.PIOVER180, cc);

                        if (cc.DecAlt < 0)
                            break;

                        // Find x/y for the Alt/Az
                        double ccx = (float)Math.Cos(cc.HrAz) * (MyMath.PIOVER2 - cc.DecAlt);
                        double ccy = (float)Math.Sin(-cc.HrAz) * (MyMath.PIOVER2 - cc.DecAlt);

                        // normalize it.
                        float FOVInd_x = (float)ccx / -1.5707964f * SkyLenDiv2 + SkyLenDiv2;
                        float FOVInd_y = (float)ccy / -1.5707964f * SkyLenDiv2 + SkyLenDiv2;

                        FOVInd_x += ScreenOffsetY;

                        if (FOVInd_y == 0)
                            FOVInd_y = 1;

                        // Mirrored the same way as MouseToAltAz so the indicator lines up with the
                        // drawn chart.
                        if (ReverseLeftRight)
                            FOVInd_y = SkyLen - FOVInd_y;

                        FOVInd_y += ScreenOffsetX;

                        if (Math.Abs(X - FOVInd_y) < FindClosest)
                        {
                            if (Math.Abs(Y - FOVInd_x) < FindClosest)
                            {
                                return (-2);
                            }
                        }
                    }
                    // Checking X first skips the Y test for most entries; the star filter applies
                    // only after both are within the box.
                    if (Math.Abs(X - ScreenThing[obj].ScreenX) < FindClosest)
                    {
                        indx = 2;

                        if (Math.Abs(Y - ScreenThing[obj].ScreenY) < FindClosest)
                        {
                            if (ScreenThing[obj].Type != 0 ||
                                ScreenThing[obj].Magnitude <= ScreenStarMagLimit)
                            {
                                indx = 3;
                                string v = ScreenThing[obj].Descript;

                                v = v.Replace("\r\n", " ");

                                LBxObjectMirror.Items.Add(obj.ToString() + " " + v);
                                LBxWhichObject.Items.Add(v);
                                indx = 4;
                            }
                        }
                    }
                }

                indx = 5;


                indx = 6;

                // For exactly one match, the index is read back from the start of the mirror line.
                if (LBxWhichObject.Items.Count == 1)
                {
                    string w = LBxObjectMirror.Items[0].ToString();
                    return MyUtil.atoi(w);
                }

                if (LBxWhichObject.Items.Count == 0)
                    return MaxScreenObjects; // none selected, can't be this big.

                indx = 8;
                // The picker is flagged as coming from a click and focused; GraphWinMouseUp checks
                // its focus and visibility to dismiss it on the next click.
                LBXWhichFromSearch = false;
                LBxWhichObject.Visible = true;
                LBxWhichObject.Focus();
                return -1;
            }
            catch
            {
                if (indx == 1)
                    indx = 1;

                return -1;
            }
        }

        /// <summary>
        /// Builds hover text for the object under a point, using the same 4-pixel box and star
        /// filter as FindClosestObject. Unlike that method, it stops at the first entry with
        /// ScreenX 0 and never opens a picker. When several entries match, the nearest by
        /// TelCon.Distance wins. Returns "" when nothing matches or a comet or asteroid lookup
        /// finds no entry, and returns "Fault" on an exception.
        /// </summary>
        private string FindClosestSingleObject(float X, float Y)
        {
            string r = "";
            int screenObject = 0;

            try
            {
                float thisDiff = 4;
                int obj = 0;
                int numFound = 0;
                int[] whichOnes = new int[MaxStars];

                for (obj = 0; obj < MaxScreenObjects - 1; obj++)
                {
                    if (ScreenThing[obj].ScreenX == 0)
                    {
                        break;
                    }

                    if (Math.Abs(X - ScreenThing[obj].ScreenX) < thisDiff)
                    {
                        if (Math.Abs(Y - ScreenThing[obj].ScreenY) < thisDiff)
                        {
                            if (ScreenThing[obj].Type != 0 ||
                                ScreenThing[obj].Magnitude <= ScreenStarMagLimit)
                            {
                                whichOnes[numFound] = obj;
                                if (numFound < MaxStars)
                                    numFound++;
                            }
                        }
                    }
                }

                // now see which one to return from whichOnes.
                if (numFound == 1)
                {
                    screenObject = whichOnes[0];
                }
                else if (numFound == 0)
                    return "";
                else
                {
                    // The search starts at 1000 so any match inside the box beats it, and the
                    // strict < keeps the earlier entry on a tie. Example: matches at distances 3.1
                    // and 1.4 pick the 1.4 one.
                    double thisDist = 1000;
                    int whoAmI = 0;

                    for (obj = 0; obj < numFound; obj++)
                    {
                        double dist = TelCon.Distance((double) X, (double) Y,
                            ScreenThing[whichOnes[obj]].ScreenX, ScreenThing[whichOnes[obj]].ScreenY);

                        if (dist < thisDist)
                        {
                            thisDist = dist;
                            whoAmI = whichOnes[obj];
                        }
                    }

                    screenObject = whoAmI;
                }

                // no mouse over for these
                if (ScreenThing[screenObject].Type == 0)
                {
                    r = ScreenThing[screenObject].Descript;
                }
                else if (ScreenThing[screenObject].Type == 6)
                {
                    r = ScreenThing[screenObject].Descript;
                }
                else if (ScreenThing[screenObject].Type == SpectralTypeLen) //comet
                {
                    // Comets and asteroids are matched by VarMax against WhichLine, and their text
                    // is rebuilt by MakeDescriptionComet/MakeDescriptionAsteroid instead of being
                    // taken from Descript.
                    int i = 0;

                    for (i = 0; i < NumOfComets; i++)
                        if (CometArray[i].WhichLine == ScreenThing[screenObject].VarMax)
                            break;

                    if (i < NumOfComets)
                    {
                        r = MakeDescriptionComet(i, false);
                    }
                }
                else if (ScreenThing[screenObject].Type == 11) //asteroid
                {
                    int i = 0;

                    for (i = 0; i < AstClass.NumOfAsteroids; i++)
                    {
                        if (AstClass.AsteroidArray[i].WhichLine == ScreenThing[screenObject].VarMax)
                            break;
                    }

                    if (i < AstClass.NumOfAsteroids)
                    {
                        r = MakeDescriptionAsteroid(i, false);
                    }
                }
                else if (ScreenThing[screenObject].Type == 7)
                {
                    r = ScreenThing[screenObject].Descript;
                    // Type 7 text gets a line break inserted before "It's Used".
                    r = r.Replace("It's Used", "\nIt's Used");
                }
                else
                {
                    // Any other type shows its magnitude on its own line above the description.
                    r = "Mag=" + ScreenThing[screenObject].Magnitude.ToString() +
                        "\n" + ScreenThing[screenObject].Descript;
                }
            }
            catch
            {
                return "Fault";
            }

            return r;
        }

        /// <summary>
        /// Draws a plus sign with 8-pixel arms, centred on the rounded point, onto SkyGraf using
        /// PenDrawCross.
        /// </summary>
        private void DrawCrossXor(float X, float Y)
        {
            float radius = 8;

            SkyGraf.DrawLine(PenDrawCross, (int)Math.Round(X), (int)(Math.Round(Y) - radius),
                (int)Math.Round(X), (int)Math.Round(Y + radius));

            SkyGraf.DrawLine(PenDrawCross, (int)(Math.Round(X) - radius), (int)Math.Round(Y),
                (int)Math.Round(X + radius), (int)Math.Round(Y));
        }

        /// <summary>
        /// Chains MouseToAltAz, Altaz2Radec at the site latitude, and ScreenSiderealTime to turn a
        /// sky-area pixel into RA (HrAz) and Dec (DecAlt). It writes into and returns the same cc,
        /// wrapping RA down only when it exceeds 2π.
        /// </summary>
        private Coordinates ScreenXYToRADec(double x, double y, Coordinates cc)
        {
            int err = 0;

            err = MouseToAltAz(x, y, cc);

            // If that doesn't work, you can simply enter the x1 and y1 positions. 
            TelCon.Altaz2Radec(cc.DecAlt, cc.HrAz, (double)cfg.SiteLatitude * MyMath.PIOVER180, cc);
            cc.HrAz += ScreenSiderealTime;

            while (cc.HrAz > MyMath.PI2)
                cc.HrAz -= MyMath.PI2;

            return cc;
        }

        /// <summary>
        /// Tracks the pointer in sky-area coordinates and routes movement either to the rotator
        /// ring or to chart dragging. A left press inside the ring locks the pointer to it.
        /// Releasing the button ends the lock and sets MouseInCircleDropped, which makes
        /// GraphWinMouseUp ignore the release. While the ring is active, MouseAngle follows the
        /// pointer. Otherwise a drag begins after a 6-pixel move from the MouseDown point, and its
        /// start and current ends are converted to RA/Dec to keep DistanceString current.
        /// </summary>
        private void SkyWindow_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            MouseX = e.X;
            MouseY = e.Y - (int)MenuHeight;

            bool b = MouseInCircle(RotatorCenterX, RotatorCenterY,
                RotatorRadiusOut, RotatorRadiusIn, e.X, e.Y - (int)MenuHeight);

            // LeftButt is updated only on the chart branch. A left drag that started on the chart
            // keeps it true and so cannot lock onto the ring by sliding into it.
            if (e.Button == MouseButtons.Left
                && !LeftButt && b)
            {
                LockMouseInCircle = true;
            }

            if (e.Button != MouseButtons.Left)
            {
                if (LockMouseInCircle)
                    MouseInCircleDropped = true;

                LockMouseInCircle = false;
            }

            // Equivalent to b || LockMouseInCircle, or a ring release that was just dropped.
            if (!(!b && !LockMouseInCircle) || MouseInCircleDropped)
            {
                PenFOVGuiderPath = new Pen(Color.Red);

                MouseAngle = GetMouseAngle(RotatorCenterX, RotatorCenterY);

                if (ReverseLeftRight)
                    MouseAngle = MyMath.PI2 - MouseAngle;
                bool rev = true;

                // With AltOpposite set and that option bit on, the angle is turned half a circle.
                if (TelCon.AltOpposite && (cfg.Option3Bits & 0x04000000) > 0)
                {
                    MouseAngle += 3.14159265359;
                }
            }
            else
            {
                PenFOVGuiderPath = new Pen(Color.Orchid);
                LeftButt = (e.Button == MouseButtons.Left);
                RightButt = (e.Button == MouseButtons.Right);

                if (e.Button == MouseButtons.Left | e.Button == MouseButtons.Right)
                {
                    if (TryMouseDragging)
                    {
                        // MouseDownCaptureStartY already excludes the menu, so adding MenuHeight
                        // back to -e.Y compares like with like. Example: start (100, 50) with the
                        // pointer at sky (104, 57) moves Y by 7 > 6, so dragging starts.
                        if (!MouseDragging &&
                            (Math.Abs(MouseDownCaptureStartX - e.X) > 6 |
                             Math.Abs(MouseDownCaptureStartY - e.Y + MenuHeight) > 6))
                        {
                            MouseDragging = true;
                        }
                    }

                    if (MouseDragging)
                    {
                        SkyTimer.Interval = 250;
                        LMouseX = e.X;
                        LMouseY = e.Y - (int)MenuHeight;
                        Coordinates cc1 = new Coordinates();
                        Coordinates cc2 = new Coordinates();
                        cc1 = ScreenXYToRADec((double) MouseDownCaptureStartX,
                            MouseDownCaptureStartY, cc1);
                        cc2 = ScreenXYToRADec((double) e.X, e.Y - (int)MenuHeight, cc2);
                        // The angular distance between the two RA/Dec points is formatted in
                        // degrees. A null result becomes "" so DrawDragStuff always has a string
                        // to draw.
                        DistanceString = ToStrings.Rads2Degs(TelCon.Distance(cc1, cc2), 0) ?? "";
                    }
                    else
                    {
                        SkyTimer.Interval = 250;
                    }
                }
            }
        }

        /// <summary>
        /// Paints drag feedback from MouseDownCaptureStart to LMouseX/LMouseY: a selection
        /// rectangle for a left drag, or a line with DistanceString at its midpoint for a right
        /// drag. Nothing is drawn unless MouseDragging is set and g is non-null.
        /// </summary>
        private void DrawDragStuff(Graphics g)
        {
            if (!MouseDragging)
                return;

            if (g == null)
                return;

            int ulx;
            int uly;
            int w;
            int h;

            // DrawRectangle needs a top-left corner and a non-negative size, so the corner takes
            // the smaller coordinate and the size the difference. Example: start x 120, last x 80
            // gives ulx 80, w 40.
            if (MouseDownCaptureStartX < LMouseX)
            {
                ulx = MouseDownCaptureStartX;
                w = LMouseX - MouseDownCaptureStartX;
            }
            else
            {
                ulx = LMouseX;
                w = MouseDownCaptureStartX - LMouseX;
            }

            // abs between mouse and start for both cases

            if (MouseDownCaptureStartY < LMouseY)
            {
                uly = MouseDownCaptureStartY;
                h = LMouseY - MouseDownCaptureStartY;
            }
            else
            {
                uly = LMouseY;
                h = MouseDownCaptureStartY - LMouseY;
            }

            if (LeftButt)
            {
                g.DrawRectangle(PenSelectBox, ulx, uly, w, h);
            }
            else if (RightButt)
            {
                Font f = Font;

                // The label position uses integer halving. Example: start 10, last 25 gives 15/2 +
                // 10 = 17.
                g.DrawString(DistanceString, f, new SolidBrush(Color.LightCyan),
                    (float) ((LMouseX - MouseDownCaptureStartX)/2 + MouseDownCaptureStartX),
                    (float) ((LMouseY - MouseDownCaptureStartY)/2 + MouseDownCaptureStartY));

                g.DrawLine(PenSelectBox, MouseDownCaptureStartX, MouseDownCaptureStartY,
                    LMouseX, LMouseY);
            }
        }

        /// <summary>
        /// Arms a possible drag for a left or right press by recording the press point, in sky-area
        /// coordinates, as both start and end. While DoingWork is set, presses are ignored and no
        /// drag can start.
        /// </summary>
        private void SkyWindow_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left | e.Button == MouseButtons.Right)
            {
                if (!DoingWork)
                {
                    TryMouseDragging = true;
                    MouseDownCaptureStartX = e.X;
                    MouseDownCaptureStartY = e.Y - (int)MenuHeight;
                    MouseDownCaptureEndX = e.X;
                    MouseDownCaptureEndY = e.Y - (int)MenuHeight;
                }
            }
        }

        private void SkyWindow_MouseHover(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Handles a click that was not a drag. Releases from the rotator ring and clicks that only
        /// dismiss the picker are swallowed. A right click cancels FOV placement, closes the
        /// right-button menu, or opens it at the click with RightButtonMenuRA/Dec set to the
        /// clicked sky point. A left click closes that menu, places the FOV indicator on an object
        /// or on the raw point, or picks an object and starts a goto.
        /// </summary>
        private void GraphWinMouseUp(MouseEventArgs e)
        {
            if (LockMouseInCircle || MouseInCircleDropped)
                return;

            // When the picker is focused and visible, it is cleared and the method returns. When
            // it is visible but unfocused, the branch below hides it and no other action is taken
            // for this click.
            if (LBxWhichObject.Focused)
            {
                if (LBxWhichObject.Visible)
                {
                    LBxWhichObject.Items.Clear();
                    LBxObjectMirror.Items.Clear();
                    LBxWhichObject.Visible = false;
                    MyInvalidate();
                    return;
                }
            }

            if (LBxWhichObject.Visible)
            {
                LBxWhichObject.Visible = false;
                LBxWhichObject.Items.Clear();
                LBxObjectMirror.Items.Clear();
                MyInvalidate();
            }
            else
            {
                int err = 0;

                Coordinates cc = new Coordinates();
                Coordinates cc1 = new Coordinates();

                try
                {
                    // err becomes the MouseToAltAz progress marker, which the catch shows if a
                    // later step throws.
                    err = MouseToAltAz(err, cc, e, false);

                    if (e.Button == System.Windows.Forms.MouseButtons.Right)
                    {
                        if (PlacingFOV)
                        {
                            PlacingFOV = false;
                        }
                        else
                        {
                            if (LBxRightButtonMenu.Visible)
                            {
                                LBxRightButtonMenu.Visible = false;
                                NoAutoRefresh = false;
                            }
                            else
                            {
                                // Same alt/az-to-RA/Dec path as ScreenXYToRADec, applied to the
                                // event point. NoAutoRefresh stays true while the menu is open.
                                TelCon.Altaz2Radec(cc.DecAlt, cc.HrAz, (double)cfg.SiteLatitude * MyMath.PIOVER180, cc1);
                                cc1.HrAz += ScreenSiderealTime;

                                while (cc1.HrAz > MyMath.PI2)
                                    cc1.HrAz -= MyMath.PI2;

                                RightButtonMenuRA = cc1.HrAz;
                                RightButtonMenuDec = cc1.DecAlt;
                                int top = e.Y - (int)MenuHeight;

                                // Keeps the menu inside the window. Example: Height - MenuHeight =
                                // 600, a menu 200 tall and a click at 500 gives top 400.
                                if (LBxRightButtonMenu.Height + top > Height - MenuHeight)
                                    top = Height - (int)MenuHeight - LBxRightButtonMenu.Height;

                                int left = e.X;

                                if (LBxRightButtonMenu.Width + left > Width)
                                    left = Width - LBxRightButtonMenu.Width;

                                LBxRightButtonMenu.Top = top;
                                LBxRightButtonMenu.Left = left;
                                LBxRightButtonMenu.Visible = true;
                                NoAutoRefresh = true;
                            }
                        }
                    }
                    else if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        if (LBxRightButtonMenu.Visible)
                        {
                            LBxRightButtonMenu.Visible = false;
                            NoAutoRefresh = false;
                            return;
                        }

                        if (PlacingFOV)
                        {
                            // -1 (several matches or an exception) and MaxScreenObjects (no hit)
                            // both fall back to placing the indicator at the raw pointer position.
                            int whichOne = FindClosestObject(e.X, e.Y - (int)MenuHeight);

                            if (whichOne == -1 || whichOne >= MaxScreenObjects - 1)
                            {
                                Coordinates cc2 = new Coordinates();
                                // With e null, MouseToAltAz uses MouseX/MouseY, the last position
                                // MouseMove recorded.
                                err = MouseToAltAz(err, cc2, null, false);

                                TelCon.Altaz2Radec(cc2.DecAlt, cc2.HrAz, (double)cfg.SiteLatitude * MyMath.PIOVER180, cc2);
                                cc2.HrAz += ScreenSiderealTime;

                                while (cc2.HrAz > MyMath.PI2)
                                    cc2.HrAz -= MyMath.PI2;

                                FOVIndPlacedRA = cc2.HrAz;
                                FOVIndPlacedDec = cc2.DecAlt;
                                MyInvalidate();
                            }
                            else if (whichOne < MaxScreenObjects - 1)
                            {
                                FOVIndPlacedRA = ScreenThing[whichOne].RA;
                                FOVIndPlacedDec = ScreenThing[whichOne].Dec;
                                MyInvalidate();
                            }

                            PlacingFOV = false;
                        }
                        else
                        {
                            int whichOne = FindClosestObject(e.X, e.Y - (int)MenuHeight);

                            // -1 means the picker list is now showing, so the choice is left to
                            // it.
                            if (whichOne == -1)
                                return;

                            // A hit on the FOV indicator opens its options in the small menu. -2
                            // still passes the test below, and DoGotoSync returns at once for a
                            // negative index.
                            if (whichOne == -2) // special fov indicator
                            {
                                MakeSmallMenuItemsFOVOptions();
                                SmallMenu = 1;
                                LBxRightButtonMenu.Visible = true;
                                NoAutoRefresh = true;
                            }

                            // MaxScreenObjects (no hit) fails this test, so an empty click does
                            // nothing.
                            if (whichOne < MaxScreenObjects - 1)
                            {
                                DoGotoSync(whichOne, "",
                                    false);
                            }
                        }
                    }
                }
                catch
                {
                    MyUtil.OKWithTimer("Call Sam, somethin' blew up in getting screen ra/dec! ErrYY=" +
                                       err.ToString(), "555-0142", 8, TelCon.AllRed);
                }
            }
        }
        private void SkyWindow_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends a drag or passes a plain click to GraphWinMouseUp. A left drag zooms so the
            // larger side of the box becomes the new sky scale, then pans to the box centre. A
            // right drag only ends the distance measurement.
            if (MouseDragging)
            {
                MouseDownCaptureEndX = e.X;
                MouseDownCaptureEndY = e.Y - (int)MenuHeight;

                TryMouseDragging = MouseDragging = false;
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // Current zoom settings are saved before SkyLen and ZoomFactor are changed
                    // below.
                    SaveZoomSettings();
                    // Finds the midpoint with integer halving. Example: start 100, end 40 gives
                    // (40-100)/2 = -30, negated to 30 and added to the end, giving 70.
                    double XMid = (MouseDownCaptureEndX - MouseDownCaptureStartX)/2;

                    if (XMid < 0)
                    {
                        XMid = 0 - XMid;
                        XMid += MouseDownCaptureEndX;
                    }
                    else
                        XMid += MouseDownCaptureStartX;

                    double YMid = (MouseDownCaptureEndY - MouseDownCaptureStartY)/2;

                    if (YMid < 0)
                    {
                        YMid = 0 - YMid;
                        YMid += MouseDownCaptureEndY;
                    }
                    else
                        YMid += MouseDownCaptureStartY;

                    Coordinates cc3 = new Coordinates();
                    // Converts the box centre to RA/Dec; cc3 is filled in place and later used for
                    // the pan.
                    ScreenXYToRADec(XMid, YMid, cc3);

                    int Diff;
                    int AbsX0 = Math.Abs(MouseDownCaptureEndX - MouseDownCaptureStartX);
                    int AbsY0 = Math.Abs(MouseDownCaptureEndY - MouseDownCaptureStartY);

                    if (AbsY0 > AbsX0)
                        Diff = AbsY0;
                    else
                        Diff = AbsX0;

                    // Zoom factor is the current SkyLen over the box's larger side, capped at 250,
                    // then applied to SkyLenOrig. Example: SkyLen 800 with a 200×120 box gives 4,
                    // so SkyLen becomes 4 × SkyLenOrig. A zero-size box gives an infinite float
                    // ratio, which the cap turns into 250.
                    double SizeFactorPan = SkyLen / Diff;

                    if (SizeFactorPan > 250)
                        SizeFactorPan = 250;

                    SkyLen = SkyLenOrig * (float)SizeFactorPan;
                    SkyLenDiv2 = SkyLen / 2;

                    ZoomFactor = (float) SizeFactorPan;

                    // get RA DEC here and make this the new RADEC of the mouse down
                    Pan2RADec(cc3.HrAz, cc3.DecAlt);
                    UpdateStarMagLim();
                    MyInvalidate();
                }
            }
            else
                GraphWinMouseUp(e);
        }

        /// <summary>
        /// Builds display text from a comma-separated catalogue line. Fewer than 4 fields gives
        /// NotFoundS. Exactly 4 fields with the fourth starting "HD" go to CommentFromStarBase.
        /// Otherwise at least 11 fields are needed: a Messier tag inside field 10 adds a "Mess"
        /// line, field 6 "N" or "I" adds NGC or IC with field 7, and then the magnitude from field
        /// 2 and the whole of field 10 follow.
        /// </summary>
        private string CommentFromDatabase(string DatabaseLine)
        {
            string[] l;
            string r = "";

            l = DatabaseLine.Split(",".ToCharArray());

            if (l.Length < 4)
                return NotFoundS;

            if (l.Length == 4)
            {
                if (l[3].StartsWith("HD")) // in larger database
                {
                    return CommentFromStarBase(DatabaseLine);
                }
            }

            // A 4-field line whose fourth field does not start with "HD" also ends here with
            // NotFoundS.
            if (l.Length < 11)
                return NotFoundS;

            int i = l[10].IndexOf("\r\nMes=");

            if (i >= 0)
            {
                r = r + "\r\nMess " + MyUtil.atoi(l[10], i + 4).ToString() + " ";
            }

            if (l[6] == "N")
            {
                r = r + "\r\nNGC=" + l[7] + " ";
            }
            else if (l[6] == "I" || l[6] == "I")
            {
                r = r + "\r\nIC=" + l[7] + " ";
            }

            r = r + "\r\nMag=" + l[2] + " \r\n";
            r += l[10];
            return r;
        }

        /// <summary>
        /// Short star-catalogue format: magnitude from field 2, then field 3 as the description.
        /// </summary>
        private string CommentFromStarBase(string DatabaseLine)
        {
            string[] l;
            string r = "";

            l = DatabaseLine.Split(",".ToCharArray());

            if (l.Length < 4)
                return NotFoundS;

            r = r + "\r\nMag=" + l[2] + " \r\n";
            r += l[3];
            return r;
        }

        // for Dep Cats from data base or label
        private void DoGotoSync(int obj, string DatabaseLine, bool PrecessIt)
        {
            // Resolves either a catalogue line or a ScreenThing index to RA/Dec in radians plus a
            // description, tracking flag, rates and orbit code, and passes them to
            // DoGotoSyncWithParms. The orbit codes match the WhichOrbit encoding that
            // SlewToCoordinates decodes: comet index i as i + 1, asteroid index i as -i - 1,
            // planet p as p + 10,000,000.
            Coordinates cc = new Coordinates();
            Coordinates cc2 = new Coordinates();

            if (DatabaseLine.Length > 10) // 10 arb legth for valid data
            {
                string[] l;

                l = DatabaseLine.Split(",".ToCharArray());

                if (l.Length < 4)
                    return;

                // Field 1 is Dec in degrees and field 0 is RA in hours, both converted to radians.
                // Example: 6 h becomes 6 × 2π/24 = π/2.
                cc2.DecAlt = MyUtil.MyConvertToDouble(l[1]) * MyMath.PIOVER180;
                cc2.HrAz = MyUtil.MyConvertToDouble(l[0]) * MyMath.PI2 / 24;

                // Precession runs from oldEpoch to the current time, then nutation and aberration
                // are applied, all in place on cc2.
                if (PrecessIt)
                {
                    DateTime oldEpoch = new DateTime(2000, 1, 1);
                    DateTime newEpoch;
                    newEpoch = DateTime.Now;

                    MyUtil.Precess(cc2, cc2, oldEpoch, newEpoch);
                    MyUtil.Nutate(cc2, TelControlns.TelControl.CenturiesSince);
                    MyUtil.Aberrate(cc2, TelControlns.TelControl.CenturiesSince);
                }

                DoGotoSyncWithParms(cc2.HrAz, cc2.DecAlt,
                    CommentFromDatabase(DatabaseLine), false, 0, 0, 0);
            }
            else
            {
                if (obj < 0)
                {
                    return;
                }

                // Type 7 coordinates go through AdjustCalPointRADec, which takes RA, Dec and
                // Magnitude and fills cc2.
                if (ScreenThing[obj].Type == 7)
                {
                    AdjustCalPointRADec(ScreenThing[obj].RA, ScreenThing[obj].Dec, ScreenThing[obj].Magnitude, cc2);
                    string s = ScreenThing[obj].Descript;
                    DoGotoSyncWithParms(cc2.HrAz, cc2.DecAlt, s, false, 0, 0, 0);
                }
                else if (ScreenThing[obj].Type == 8)
                {
                    // For type 8, the Dec and RA fields are passed as altitude and azimuth, then
                    // converted at the site latitude and shifted by ScreenSiderealTime like a
                    // mouse point.
                    TelCon.Altaz2Radec(ScreenThing[obj].Dec, ScreenThing[obj].RA, (double)cfg.SiteLatitude * MyMath.PIOVER180, cc2);
                    cc2.HrAz += ScreenSiderealTime;

                    if (cc2.HrAz > MyMath.PI2)
                        cc2.HrAz -= MyMath.PI2;

                    DoGotoSyncWithParms(cc2.HrAz, cc2.DecAlt,
                        ScreenThing[obj].Descript, false, 0, 0, 0);
                }
                else if (ScreenThing[obj].Type == 12) //comet
                {
                    // A comet is found by matching VarMax to WhichLine. No match means no goto.
                    int i = 0;

                    for (i = 0; i < NumOfComets; i++)
                        if (CometArray[i].WhichLine == ScreenThing[obj].VarMax)
                            break;

                    if (i < NumOfComets)
                    {
                        // The comet's orbit is recomputed from its catalogue line before its
                        // position and rates are read. The rates are scaled by 3437.7467707849
                        // before being passed on.
                        GetCometOrbitByLineNumber(CometArray[i].WhichLine, i);
                        double raRate = CometArray[i].RARate;
                        double decRate = CometArray[i].DecRate;
                        double RA = CometArray[i].RightAsc;
                        double DEC = CometArray[i].Declination;
                        DoGotoSyncWithParms(RA, DEC,
                            MakeDescriptionComet(i, true), true, raRate * 3437.7467707849, decRate * 3437.7467707849, i + 1);
                    }
                }
                else if(ScreenThing[obj].Type == 11)
                {
                    int i = 0;

                    for (i = 0; i < AstClass.NumOfAsteroids; i++)
                    {
                        if (AstClass.AsteroidArray[i].WhichLine == ScreenThing[obj].VarMax)
                            break;
                    }

                    if (i < AstClass.NumOfAsteroids)
                    {
                        // Same lookup, refresh and rate scaling for asteroids through AstClass,
                        // with a negative orbit code.
                        AstClass.GetAsteroidOrbitByLineNumber(AstClass.AsteroidArray[i].WhichLine);
                        double raRate = AstClass.AsteroidArray[i].RARate;
                        double decRate = AstClass.AsteroidArray[i].DecRate;
                        double RA = AstClass.AsteroidArray[i].RightAsc;
                        double DEC = AstClass.AsteroidArray[i].Declination;

                        DoGotoSyncWithParms(RA, DEC,
                            MakeDescriptionAsteroid(i, true), true, 
                            raRate * 3437.7467707849, decRate * 3437.7467707849, 0 - i - 1);
                    }
                }
                else
                {
                    // not a planetoid or new comet
                    double tt1 = 0;
                    double tt2 = 0;
                    // PlanetoidPositionInUse is cleared for every screen object that is not a
                    // comet or asteroid, planets included.
                    TelCon.PlanetoidPositionInUse = false;

                    string s1 = "";
                    bool track = false;

                    if (ScreenThing[obj].Type == 6)
                    {
                        // For planets, Magnitude holds the PlanetNames value; a Magnitude of 3
                        // becomes (PlanetNames)3. CalculatePlanet fills the position and rates.
                        PlanetNames p = (PlanetNames)(int)ScreenThing[obj].Magnitude;
                        double ra = 0;
                        double dec = 0;
                        double raRate = 0;
                        double decRate = 0;
                        TelCon.TCPlanets.CalculatePlanet(p, ref ra, ref dec, ref raRate, ref decRate, 0);

                        DoGotoSyncWithParms(ra, dec,
                            p.ToString(),true,
                            raRate, decRate, (int)(p + 10000000));
                    }
                    else
                    {
                        // The description gets a "Mag=" prefix unless it already contains "Mag".
                        // These objects go with tracking off and zero rates.
                        if (ScreenThing[obj].Descript.IndexOf("Mag") >= 0)
                            s1 = ScreenThing[obj].Descript;
                        else
                            s1 = "Mag=" + ScreenThing[obj].Magnitude.ToString() + " " +
                                 ScreenThing[obj].Descript;

                        DoGotoSyncWithParms(ScreenThing[obj].RA, ScreenThing[obj].Dec, s1, track,
                            tt1, tt2, 0);
                    }
                }
            }
        }
    }
}
