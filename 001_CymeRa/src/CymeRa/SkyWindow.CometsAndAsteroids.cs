/*
 * Handles the comet and asteroid side of the sky window: menu handlers pick, search, load and
 * limit minor bodies, then hand their positions and rates to the telescope goto code. Comets come
 * from a text file read line by line into CometArray, where each slot index equals its line number
 * in the file. Each line is turned into a position by Orbits.Ephem.DoOrbit and copied in by
 * CopyElemToArray, while asteroids are held and searched by AstClass. The selection handlers show
 * a sort form and poll it until it reports a choice, and flags guard them against re-entry. The
 * search methods serve both the menus, which report through message boxes, and ASCOM callers,
 * which get a comma-separated reply string. Comets go to the slew code as positive IDs (index + 1)
 * and asteroids as negative ones (-index - 1).
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Orbits;


namespace Cymera
{
    public partial class SkyWindow : System.Windows.Forms.Form
    {
        #region ********************************     ASTEROIDS     *********************************

        /// <summary>
        /// Shows the asteroid sort form without blocking, waits for the user's pick, then does a
        /// goto with tracking rates. The choice becomes a negative ID for DoGotoSyncWithParms:
        /// index 0 goes as -1 and index 41 as -42, so asteroid IDs never collide with the positive
        /// comet IDs or with 0.
        /// </summary>
        private void asteroidSelectionToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            int WhichAsteroid;
            double RARate, DecRate, RtAsc, Decl;

            // DoEvents in the wait loop lets menu clicks run again, so this flag stops a second
            // click from opening another form and nesting a second wait loop.
            if (InAsteroidSelection) return;
            InAsteroidSelection = true;


            // Open up the form...See which asteroid user wants...
            AsteroidSorts = new AsteroidSort(
                AstClass.AsteroidArray, TelCon, cfg.SiteLatitude * 0.01745329251994, cfg.SiteLongitude * 0.01745329251994, AstClass.NumOfAsteroids);

            AsteroidSorts.Show();

            // Now wait until any user input is done (in a multi-threaded environment)
            do
            {
                // Polls every 100 ms while still pumping window messages, so the sort form stays
                // responsive. The loop ends when ReturnVal leaves -1 or when the field has been
                // cleared to null while events ran.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
                if (AsteroidSorts == null)
                {
                    break;
                }
            }
            while (AsteroidSorts.ReturnVal == -1);

            if (AsteroidSorts != null)
            {
                // The choice is copied out before the form is closed and disposed, and the field
                // is nulled so the next click builds a fresh form.
                WhichAsteroid = AsteroidSorts.ReturnVal;
                AsteroidSorts.ReturnVal = -1;
                AsteroidSorts.Close();
                AsteroidSorts.Dispose();
                AsteroidSorts = null;
                if (WhichAsteroid >= 0)                         // -1 means cancel
                {
                    // Runs before the array entry is read, so any update it makes to that entry is
                    // seen by the reads below.
                    AstClass.GetAsteroidOrbitByLineNumber(WhichAsteroid);

                    RARate = AstClass.AsteroidArray[WhichAsteroid].RARate;
                    DecRate = AstClass.AsteroidArray[WhichAsteroid].DecRate;

                    RtAsc = AstClass.AsteroidArray[WhichAsteroid].RightAsc;
                    Decl = AstClass.AsteroidArray[WhichAsteroid].Declination;
                    // These rates are radians per days...Must send along rates in arcSec per sec
                    DoGotoSyncWithParms(RtAsc, Decl,
                        MakeDescriptionAsteroid(WhichAsteroid, true),
                        true, RARate * 3437.7467707849, DecRate * 3437.7467707849, (0 - WhichAsteroid) - 1);
                }
            }
            else
            {
                // Reached only when the field was cleared to null while the wait loop pumped
                // events; a timed message is shown instead of a slew.
                MyUtils.MyUtil.OKWithTimer("AsteroidSorts=null", " Null == AsteroidSorts", 8, TelCon.AllRed);
            }
         // Cleared on each normal exit past the guard, including cancel and the null case, so the
         // menu item works again.
         InAsteroidSelection = false;
        }
        #endregion       // End of asteroids


        #region ******************************      COMETS     ***********************************
        // This will be called from  the main Menu (on form)
        private void cometSelectionToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Follows the same wait-and-slew flow as the asteroid picker, but comets go to
            // DoGotoSyncWithParms as index + 1, so comet 0 is ID 1 and comet 12 is ID 13.
            int WhichComet;
            double RARate, DecRate, RtAsc, Decl;

            // Guards against re-entry while DoEvents below lets the menu fire again.
            if (InCometSelection) return;
            InCometSelection = true;


            // Open up the form...See which comet user wants...
            CometSorts = new CometSort(
                CometArray, TelCon, cfg.SiteLatitude * 0.01745329251994, cfg.SiteLongitude * 0.01745329251994, NumOfComets);

            CometSorts.Show();
            
            // Now wait until any user input is done (in a multi-threaded environment)
            do
            {
                // Uses the same 100 ms message-pumping poll as the asteroid picker; it exits on a
                // choice other than -1 or when CometSorts has been set to null.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
                if (CometSorts == null)
                {
                    break;
                }
            }
            while (CometSorts.ReturnVal == -1);

            if (CometSorts != null)
            {
                WhichComet = CometSorts.ReturnVal;
                CometSorts.ReturnVal = -1;
                CometSorts.Close();
                CometSorts.Dispose();
                CometSorts = null;
                if (WhichComet >= 0)                         // -1 means cancel
                {
                    // Called twice, first with the array index as the line and then with the
                    // WhichLine stored for that comet. CopyElemToArray sets WhichLine to the index
                    // it fills, so for entries it filled both calls get the same value.
                    GetCometOrbitByLineNumber(WhichComet, WhichComet);
                    GetCometOrbitByLineNumber(CometArray[WhichComet].WhichLine, WhichComet);

                    RARate=CometArray[WhichComet].RARate;
                    DecRate=CometArray[WhichComet].DecRate;

                    // The Cur position fields are read here; CopyElemToArray writes the same
                    // converted coordinates into both RightAsc and RightAscCur.
                    RtAsc = CometArray[WhichComet].RightAscCur;
                    Decl = CometArray[WhichComet].DeclinationCur;
                   // These rates are radians per days...Must send along rates in arcSec per sec
                   DoGotoSyncWithParms(RtAsc, Decl,
                       MakeDescriptionComet(WhichComet, true),
                       true, RARate * 3437.7467707849, DecRate * 3437.7467707849, WhichComet + 1);
                }
            }
            else
            {
                // Only reached when CometSorts was nulled during the wait loop.
                MyUtils.MyUtil.OKWithTimer("CometSorts=null", "null==CometSorts", 8, TelCon.AllRed);
            }
            InCometSelection = false;
        }

        /// <summary>
        /// Prompts for the comet magnitude limit, showing the current value as the default. A value
        /// is kept only if it parses and lies strictly between 0 and 41.9999. It is rounded to one
        /// decimal, so 12.34 becomes 12.3 and the menu reads "12.3 Comet Mag Limit". Text that
        /// fails to parse is swallowed by the empty catch, leaving the limit unchanged.
        /// </summary>
        private void cometMagnitudeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string stg;

            stg = MyUtils.MyUtil.GetString(MaxMagComet.ToString(),
                " Minimum Magnitude for Comets", TelCon.AllRed);

            try
            {
                float tmpMag = System.Convert.ToSingle(stg);
                if (tmpMag > 0f && tmpMag < 41.9999)
                {
                    tmpMag=(float)Math.Round(tmpMag, 1);
                    MaxMagComet = tmpMag;
                    cometMagnitudeToolStripMenuItem.Text = MaxMagComet.ToString() + " Comet Mag Limit";
                    // Flags both data sets as changed and then invalidates, so the window is
                    // redrawn under the new limit.
                    StarDataChanged = true;
                    DeepSkyDataChanged = true;
                    MyInvalidate();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Asteroid counterpart of the comet limit prompt, with the same range check, the same
        /// one-decimal rounding and the same silent rejection of text that doesn't parse.
        /// </summary>
        private void asteroidMagnitudeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string stg;


            stg = MyUtils.MyUtil.GetString(MaxMagAsteroid.ToString(),
                " Minimum Magnitude for Asteroids Objects", TelCon.AllRed);

            try
            {
                float tmpMag = System.Convert.ToSingle(stg);
                if (tmpMag > 0f && tmpMag < 41.9999)       // Somebody must have a reason to go this high?
                {
                    tmpMag = (float)Math.Round(tmpMag, 1);
                    MaxMagAsteroid = tmpMag;
                    asteroidMagnitudeToolStripMenuItem.Text = MaxMagAsteroid.ToString() + " Asteroid Mag Limit";
                    StarDataChanged = true;
                    DeepSkyDataChanged = true;
                    MyInvalidate();
                }
            }
            catch
            {
                // Never Mind
            }
        }

        // wc is the line in the comet array for that planetoid
        private string MakeDescriptionComet(int wc, bool DoOrbitalUpdatesToo)
        {
            // Builds a text summary of one comet from CometArray, one field per CRLF-separated
            // line. Inclination is stored in radians and shown in degrees to two places, so 0.2
            // rad prints as 11.46. Rates use the same factor as the goto calls and end with a
            // quote-dash-quote marker, which the ASCOM reply code strips.
            string stg7;

            stg7 = "Comet Mag=" + CometArray[wc].Mag.ToString() + "\r\n" + CometArray[wc].Name;
            stg7 = stg7 + "\r\nEarthDist=" + CometArray[wc].EarthDistance.ToString();
            stg7 = stg7 + "\r\nSunDist=" + CometArray[wc].SunDistance.ToString();
            stg7 = stg7 + "\r\nInclination=" + Math.Round(CometArray[wc].Inclination * 57.29577951308, 2).ToString();
            stg7 = stg7 + "\r\nEccentricity=" + CometArray[wc].Eccentricity.ToString();
            stg7 = stg7 + "\r\nPerihelDist=" + CometArray[wc].PerihelionDistance.ToString();
            stg7 = stg7 + "\r\nRARate=" + Math.Round(CometArray[wc].RARate * 3437.7467707849, 5).ToString() + " \"-\"";    // arcSec per sec
            stg7 = stg7 + "\r\nDecRate=" + Math.Round(CometArray[wc].DecRate * 3437.7467707849, 5).ToString() + " \"-\"";    // arcSec per sec

            return stg7;
        }

        /// <summary>
        /// Reads the comet file into CometArray, sizing the array from the file length and
        /// computing each comet's current position. It does nothing if the file is missing. On any
        /// exception it shows a message and returns without setting CometsLoaded.
        /// </summary>
        private void LoadCometsFromFile()
        {
            // This is the switch to load in comets...
            if (!File.Exists(CometFileName))
            {
                return;                    // Nothing to do
            }
            
            // It does exist.  And it's big
            FileInfo tmpFileInfo = new FileInfo(CometFileName);
            // The slot count comes from dividing the byte length by 169 and adding one: a
            // 16,900-byte file gives 101 slots, and the array gets one element more. Reading stops
            // after NumOfComets lines even if the file holds more.
            NumOfComets =(int) (tmpFileInfo.Length / 169L)+1;
            CometArray = new Orbits.Comet[NumOfComets + 1];

            string stg5 = "";
            double TmpJul;
            ELEMENTS tmpElem = new ELEMENTS();

            // Ok, load them in....
            StreamReader reader1 = null;
            int i = 0;
            try
            {
                reader1 = new StreamReader(CometFileName);
                // i is next free element in array
                for (i = 0; i < NumOfComets; i++)
                {
                    // Every slot gets an empty Comet first, so lines skipped below still leave a
                    // non-null entry at their index.
                    CometArray[i] = new Orbits.Comet();
                }
                
                i = 0;
                while(i < NumOfComets)
                {
                    // The Julian day is recomputed for each line, either from the fixed StaticTime
                    // or from the clock.
                    if (UseStaticTime)
                    {
                        TmpJul = MyUtils.MyUtil.GetCurrentJulDay(StaticTime);
                    }
                    else
                    {
                        TmpJul = MyUtils.MyUtil.GetJulDayFromTime(DateTime.Now);
                    }
                    stg5 = reader1.ReadLine();
                    if (stg5 != null)
                    {
                        // Short lines are skipped but i still advances, so within this loop array
                        // index i matches the zero-based line number. SearchForComet relies on
                        // this when it counts lines to find a comet's slot.
                        if( stg5.Length >= 164)        // shorter lines are skipped
                        {
                            // this will decode elliptic orbit if needed
                            // Load up elements array for this comet
                            Orbits.Ephem.DoOrbit(stg5, TmpJul,
                            cfg.SiteLatitude * 0.01745329251994, cfg.SiteLongitude * 0.01745329251994, cfg.SiteElevation ,true, true, ref tmpElem);  // Get updated positions
                            CopyElemToArray(CometArray, i, tmpElem);
                        }
                    }
                    else
                    {
                        // End of file came before NumOfComets lines, so reading stops and the
                        // remaining slots stay as empty Comets.
                        break;
                    }
                    i++;
                }
                reader1.Close();
            }
            catch(Exception e)
            {
                if (reader1 != null)
                    reader1.Close();
                MyUtils.MyUtil.OKWithTimer("Exc while reading comets! Mess=" + e.Message, "reading comets exception", 8, TelCon.AllRed);
                return;
            }
            // Set only after the whole read finished without an exception; SearchForComet checks
            // this flag.
            CometsLoaded = true;
        }

        // This copies the element to specified part of comet array.
        private void CopyElemToArray(Orbits.Comet[] ComArr, int which, Orbits.ELEMENTS elm)
        {
            // Fills one Comet slot from computed orbital elements. The J2000 position is passed
            // through FullyCookFrom2000toNow, and the result is written to both the base and the
            // Cur coordinate pairs. Distances and orbit shape are rounded to five places and the
            // magnitude to two.
            string stg;
            double RA, Dec;

            // Records the slot's own index as its line, matching the index-equals-line layout
            // built by LoadCometsFromFile.
            ComArr[which].WhichLine = which;        // So we can be a little quicker in decoding..

            ComArr[which].JulDayOfCalc = elm.JulDayOfCalculation;
            RA = elm.RightAsc;
            Dec = elm.Declination;
            MyUtils.MyUtil.FullyCookFrom2000toNow(RA, Dec, ref RA, ref Dec);
            ComArr[which].RightAsc = RA;
            ComArr[which].Declination = Dec;

            ComArr[which].RightAscCur = RA;
            ComArr[which].DeclinationCur = Dec;
            
            ComArr[which].RARate = elm.RtAscRate;
            ComArr[which].DecRate = elm.DecRate;
            ComArr[which].SunDistance = Math.Round(elm.DistanceSun, 5);
            ComArr[which].EarthDistance = Math.Round(elm.DistanceEarth,5);
            ComArr[which].PerihelionDistance = Math.Round(elm.PerihelionDistance, 5);
            ComArr[which].Eccentricity = Math.Round(elm.Eccentricity, 5);
            ComArr[which].Inclination = Math.Round(elm.Inclination, 5);
            ComArr[which].Mag = (float)Math.Round(elm.Magnitude, 2);

            // The name is taken from column 102 to the end of the element line. Each Replace pass
            // collapses pairs of spaces, roughly halving long runs: eight spaces become four, then
            // two, then one. The loop stops once no double space remains or after 33 passes.
            stg = elm.ElementLine.Substring(102);           // This will start at the gigantic name...
            for (int i = 0; i < 33;i++)                     // some have VERy many spaces, but usually 
            {
                stg = stg.Replace("  ", " ");               // only greater than one space between words...
                if( stg.IndexOf("  ") < 0)
                {
                    break;                                // it's not there anymore...
                }
            }
            ComArr[which].Name = stg;
        }

        private void loadCometsFromExistingSoft00CmttxtToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadCometsFromFile();
        }

        private void viewToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        // What we want to do is to not be in a depressed menu state when we leave here.
        // So send an escape.
        private void SendEscapeIfRight(MouseEventArgs e)
        {
            // Left clicks pass through untouched. Right-clicks queue two Escape keystrokes through
            // SendKeys, which go to whatever control has focus.
            if (e.Button == MouseButtons.Right)
            {
                SendKeys.Send("{ESCAPE}");
                SendKeys.Send("{ESCAPE}");
            }
        }

        private void viewToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            // Each MouseUp handler from here down routes to SendEscapeIfRight, so right-clicking
            // any of these menu items sends the Escapes.
            SendEscapeIfRight(e);
        }

        private void constellationsToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void planetaryNebulaToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void openClustersToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void globularClustersToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void galaxiesToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void nebulaToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void solarSystemToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void otherToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void equatorialGridToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }
        private void altAzGridToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void calibrationPointsToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }
        private void futureCalibrationPointsToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void asteroidsToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }

        private void cometsToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            SendEscapeIfRight(e);
        }
        /// <summary>
        /// Finds a comet by text or by its 1-based line in the comet file and computes its current
        /// position. It then either starts a goto through DoGotoSyncWithParms or, for ASCOM
        /// callers, builds a reply of RA in hours, Dec in degrees and the description fields,
        /// optionally slewing. ASCOM failures come back as "-1, 0, reason", and an empty search
        /// string as "-0, 0, ...".
        /// </summary>
        internal string SearchForComet(string SearchFor, bool FromAscomSearch = false, 
            bool GotoComet = false, bool TrackComet = false)
        {
            StreamReader reader1=null;
            string stg2 = SearchFor;
            // When comets aren't loaded, ASCOM callers get an error at once, while menu callers
            // see a message and the search still goes on to read the file.
            if(!CometsLoaded)
            {
                if(FromAscomSearch) return "-1, 0, Comets not loaded into SkyView...";
                MyUtils.MyUtil.OKWithTimer("Comets not loaded.\r\nTry menu item, 'Load Comets From Existing Soft00cmt.txt'",
                    "You may have to download them too...", 8, TelCon.AllRed);
            }
            if( SearchFor.Length > 0)      // Called from ascom search??
            {
                stg2 = SearchFor;
            }
            else
            {
                if (FromAscomSearch) return "-0, 0, Search String not long enough.";      // Empty search string
                stg2 = MyUtils.MyUtil.GetString(CometSearchStg, "Please enter your Comet search string:",
                    TelCon.AllRed);
            }
            if (stg2.Length < 1) return "";     // We are done...user hit cancel
            // The entered text is kept as the default for the next prompt and as the pattern
            // matched below.
            CometSearchStg = stg2;
            try
            {
                int NumberPassed = -1;
                // A whole number selects a file line, so "3" becomes index 2, the third line. A
                // number at or past NumOfComets falls back to -1, and the digits are then searched
                // for as text.
                if (MyUtils.MyUtil.StringIsInt(stg2))
                {
                    NumberPassed = System.Convert.ToInt32(stg2);
                    NumberPassed--;           // To adjust for the items starting at 1 instead of 0
                    if (NumberPassed >= NumOfComets) NumberPassed = -1;     // it was too big a number.
                }
                // This is a good comet file...and go for a good search...
                reader1 = new StreamReader(CometFileName);
                string stg3 = "";
                // Matching ignores case because both the pattern and each file line are
                // upper-cased.
                string SmallerVersion = CometSearchStg.ToUpper();
                int which = 0;
                ELEMENTS tmpElem = new ELEMENTS();

                while ((stg3 = reader1.ReadLine()) != null)
                {
                    string stg2a = stg3.ToUpper();          // Done becasue 102 is start of names in file
                    int foundIndex = stg2a.IndexOf(SmallerVersion);

                    // In number mode only the line count decides. In text mode a hit counts only
                    // at columns 1 to 14 or from column 101 on; a hit at column 0 or between 15
                    // and 100 is passed over and reading goes on.
                    if (NumberPassed >= 0)
                    {
                        if (which == NumberPassed)
                        {
                            break;                      // It's the number requested...
                        }
                    }
                    else if(foundIndex > 0 && foundIndex < 15)
                    {
                        break;
                    }
                    else if (foundIndex >= 101)
                    {
                        break;
                    }
                    // which counts the lines read, so on a match it is the comet's index in
                    // CometArray.
                    which++;
                }
                reader1.Close();
                        
                // stg3 is null only when the file ran out without a match.
                if (stg3 != null)
                {
                    double TmpJul;
                    if (UseStaticTime)
                    {
                        TmpJul = MyUtils.MyUtil.GetCurrentJulDay(StaticTime);
                    }
                    else
                    {
                        TmpJul = MyUtils.MyUtil.GetJulDayFromTime(DateTime.Now);
                    }
                    Orbits.Ephem.DoOrbit(stg3, TmpJul,
                        cfg.SiteLatitude * 0.01745329251994, cfg.SiteLongitude * 0.01745329251994, cfg.SiteElevation ,
                            true, true, ref tmpElem);  // Get updated positions
                    // Refreshes that comet's slot with the elements just computed, before
                    // MakeDescriptionComet reads it.
                    CopyElemToArray(CometArray, which, tmpElem);

                    double RtAsc = tmpElem.RightAsc;      // Equatorial values from Julian 2000
                    double Decl = tmpElem.Declination;      // In radians
                    MyUtils.MyUtil.FullyCookFrom2000toNow(RtAsc, Decl, ref RtAsc, ref Decl);      // Needed for positioning...here as well...

                    if (FromAscomSearch)
                    {
                        string stgr3a, stgr2a, stgrRet;
                        // RA is converted from radians to hours (12/π) and Dec to degrees, each to
                        // six places; an RA of 1.0 rad reports as 3.819719.
                        stgr3a = (Math.Round(RtAsc* 3.8197186342054, 6)).ToString();
                        stgr2a = (Math.Round(Decl* 57.29577951308, 6)).ToString();
                        stgrRet = stgr3a + ", " + stgr2a + ", " + MakeDescriptionComet(which, true);
                        // The rate marker and the line breaks are stripped, so the description
                        // becomes comma-separated fields after the coordinates.
                        stgrRet = stgrRet.Replace("\"-\"", "");
                        stgrRet = stgrRet.Replace("\r\n", ", ");
                        if (GotoComet)
                        {
                            if (TrackComet)
                            {
                                // This converts to arcSec/sec
                                double RARate = tmpElem.RtAscRate * 3437.7467707849;
                                double DecRate = tmpElem.DecRate * 3437.7467707849;
                                // Rates go to arcseconds per second by the shared factor and are
                                // then scaled by π/648000 (arcseconds to radians) before being
                                // stored in the planetoid rate fields.
                                MyPlanetoidRateDec = DecRate * 4.84813681109536E-06;
                                MyPlanetoidRateRA = RARate * 4.84813681109536E-06;

                                // The comet's slew ID is which + 1. Any failure reason longer than
                                // one character is appended to the reply.
                                string stgReply = GetSlewFailReason(SlewToCoordinates(RtAsc, Decl, true, which + 1, true) );     // Slew...
                                if (stgReply.Length > 1)
                                    stgrRet = stgrRet + ", " + stgReply;
                            }
                            else      // Don't track but go there anyway?
                            {
                                // Without tracking, the planetoid rates and position flag are
                                // cleared and WhichOrbitWereTracking is set to 0 before the slew,
                                // which still receives the comet ID.
                                TelCon.PlanetoidRateDec = MyPlanetoidRateDec = 0;
                                TelCon.PlanetoidRateRA = MyPlanetoidRateRA = 0;
                                TelCon.PlanetoidPositionInUse = false;
                                WhichOrbitWereTracking = 0;

                                string stgReply = GetSlewFailReason(SlewToCoordinates(RtAsc, Decl, true, which + 1, true));     // Slew...
                                if (stgReply.Length > 1)
                                    stgrRet = stgrRet + ", " + stgReply;
                            }
                        }
                        return stgrRet;
                    }
                    else
                    {
                       // These rates are radians per days...Must send along rates in arcSec per sec 
                       DoGotoSyncWithParms(RtAsc, Decl,
                           MakeDescriptionComet(which, true),
                           true, tmpElem.RtAscRate * 3437.7467707849, tmpElem.DecRate * 3437.7467707849, which + 1);
                    }
                }
                else
                {
                   if(FromAscomSearch) return "-1, 0, Couldn't find comet " + CometSearchStg;
                   MyUtils.MyUtil.OKWithTimer("Couldn't find comet: " +
                       CometSearchStg, " no findy", 8, TelCon.AllRed);
                }
            }
            catch
            {
                // Any exception, including a missing file, closes the reader if it is open and
                // reports the failure.
                if (reader1 != null)
                    reader1.Close();
                if(FromAscomSearch) return "-1, 0, Exception when finding comet: " + CometSearchStg;
                MyUtils.MyUtil.OKWithTimer("Exception when finding comet: " +
                     CometSearchStg, " excption in Finding Comet", 8, TelCon.AllRed);
            }
            // Menu callers end here with an empty string after either a goto or a message.
            if(FromAscomSearch) return "-1, 0, Couldn't find comet " + CometSearchStg;
            else return "";
        }

        /// <summary>
        /// Hands asteroid loading to AstClass with the current static-time settings.
        /// </summary>
        private void loadAsteroidsFromExistingAstorbdatToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            AstClass.StartLoadingAsteroids(StaticTime, UseStaticTime);
        }

        /// <summary>
        /// Asteroid counterpart of MakeDescriptionComet, reading the same fields from
        /// AstClass.AsteroidArray. The field order and markers match, so the ASCOM reply code
        /// strips both kinds of description the same way.
        /// </summary>
        private string MakeDescriptionAsteroid(int wc, Boolean DoOrbitalUpdatesToo)
        {
            string stg6;

            stg6 = "Asteroid Mag=" + AstClass.AsteroidArray[wc].Mag.ToString() + "\r\n" + AstClass.AsteroidArray[wc].Name;
            stg6 = stg6 + "\r\nEarthDist=" + AstClass.AsteroidArray[wc].EarthDistance.ToString();
            stg6 = stg6 + "\r\nSunDist=" + AstClass.AsteroidArray[wc].SunDistance.ToString();
            stg6 = stg6 + "\r\nInclination=" + Math.Round(AstClass.AsteroidArray[wc].Inclination * 57.29577951308, 2).ToString();
            stg6 = stg6 + "\r\nEccentricity=" + AstClass.AsteroidArray[wc].Eccentricity.ToString();
            stg6 = stg6 + "\r\nPerihelDist=" + AstClass.AsteroidArray[wc].PerihelionDistance.ToString();
            stg6 = stg6 + "\r\nRARate=" + Math.Round(AstClass.AsteroidArray[wc].RARate * 3437.7467707849, 5).ToString() + " \"-\"";    // arcSec per sec
            stg6 = stg6 + "\r\nDecRate=" + Math.Round(AstClass.AsteroidArray[wc].DecRate * 3437.7467707849, 5).ToString() + " \"-\"";    // arcSec per sec

            return stg6;
        }

        /// <summary>
        /// Asteroid counterpart of SearchForComet. The lookup is done by
        /// AstClass.SearchForAsteroid, which returns the matching line and sets ret to its index.
        /// Asteroids use -ret - 1 as their slew ID, so index 5 slews as -6.
        /// </summary>
        internal string SearchForAsteroid(string SearchFor, bool FromAscomSearch = false, 
            bool GotoAsteroid = false, bool TrackAsteroid = false)
        {
                // As with comets, menu callers only get a warning when nothing is loaded, and the
                // search still runs.
                if(!AstClass.AsteroidsLoaded)
                {
                    if (FromAscomSearch) return "-1, 0, Asteroids not loaded into SkyView...";
                    MyUtils.MyUtil.OKWithTimer("Asteroids not loaded.\r\nTry menu item, 'Load Asteroids From Existing astorb.dat'",
                        "You may have to download them too...", 8, TelCon.AllRed);
                }
                string stg2 = SearchFor;

                
                if( SearchFor.Length > 0)               // passed??
                {
                    stg2 = SearchFor;
                }
                else
                {
                    if (FromAscomSearch) return "-0, 0, Search String not long enough.";      // Empty search string
                    stg2 = MyUtils.MyUtil.GetString(AsteroidSearchStg,"Please enter your Asteroid search string:",
                        TelCon.AllRed);
                }
                if (stg2.Length < 1) return "";     // user hit cancel
                AsteroidSearchStg = stg2;
                int ret=0;
                // This lookup sits outside the try block, so an exception thrown here is not
                // caught by this method's handler.
                string stg3 = AstClass.SearchForAsteroid(AsteroidSearchStg, ref ret);   // returns string of astorb, or "" or null

            try
            {
                    ELEMENTS tmpElem=new ELEMENTS();

                    // A null result, an empty one or a line shorter than 268 characters is
                    // reported as not found.
                    if (stg3 != null && stg3.Length >= 268)
                    {
                        double TmpJul;
                        if (UseStaticTime)
                        {
                            TmpJul = MyUtils.MyUtil.GetCurrentJulDay(StaticTime);
                        }
                        else
                        {
                            TmpJul = MyUtils.MyUtil.GetJulDayFromTime(DateTime.Now);
                        }
                        Orbits.Ephem.DoOrbit(stg3, TmpJul,
                            cfg.SiteLatitude * 0.01745329251994, cfg.SiteLongitude * 0.01745329251994, cfg.SiteElevation,
                            false, true, ref tmpElem);  // Get updated positions
                        // Refreshes the asteroid's slot so MakeDescriptionAsteroid reports the
                        // values just computed.
                        AstClass.CopyElemToArray(AstClass.AsteroidArray, ret, tmpElem);

                        double RtAsc = tmpElem.RightAsc;      // Equatorial values from Julian 2000
                        double Decl = tmpElem.Declination;      // In radians
                        MyUtils.MyUtil.FullyCookFrom2000toNow(RtAsc, Decl, ref RtAsc, ref Decl);      // Needed for positioning...here as well...

                    if (FromAscomSearch)
                    {
                        string stgr3a, stgr2a, stgrRet;
                        // Uses the same hours and degrees conversion to six places as the comet
                        // reply.
                        stgr3a = (Math.Round(RtAsc* 3.8197186342054, 6)).ToString();
                        stgr2a = (Math.Round(Decl* 57.29577951308, 6)).ToString();
                        stgrRet = stgr3a + ", " + stgr2a + ", " + MakeDescriptionAsteroid(ret, true);
                        stgrRet = stgrRet.Replace("\"-\"", "");
                        stgrRet = stgrRet.Replace("\r\n", ", ");
                        if (GotoAsteroid)
                        {
                            if (TrackAsteroid)
                            {
                                // This converts to arcSec/sec
                                double RARate = tmpElem.RtAscRate * 3437.7467707849;
                                double DecRate = tmpElem.DecRate * 3437.7467707849;
                                MyPlanetoidRateDec = DecRate * 4.84813681109536E-06;
                                MyPlanetoidRateRA = RARate * 4.84813681109536E-06;

                                // The negative asteroid ID goes to the slew; a failure reason is
                                // appended to the reply just as for comets.
                                string stgReply = GetSlewFailReason(SlewToCoordinates(RtAsc, Decl, true, 0 - ret - 1, true));     // Slew...
                                if (stgReply.Length > 1)
                                    stgrRet = stgrRet + ", " + stgReply;
                            }
                            else      // Don't track but go there anyway?
                            {
                                // A goto without tracking clears the rates and the orbit state, as
                                // in the comet path.
                                TelCon.PlanetoidRateDec = MyPlanetoidRateDec = 0;
                                TelCon.PlanetoidRateRA = MyPlanetoidRateRA = 0;
                                TelCon.PlanetoidPositionInUse = false;
                                WhichOrbitWereTracking = 0;

                                string stgReply = GetSlewFailReason(SlewToCoordinates(RtAsc, Decl, true, 0 - ret - 1, true));     // Slew...
                                if (stgReply.Length > 1)
                                    stgrRet = stgrRet + ", " + stgReply;
                            }
                        }
                        return stgrRet;
                    }
                    else
                    {
                        // These rates are radians per days...Must send along rates in arcSec per sec
                        DoGotoSyncWithParms(RtAsc, Decl,
                             MakeDescriptionAsteroid(ret, true),
                             true, tmpElem.RtAscRate * 3437.7467707849, tmpElem.DecRate * 3437.7467707849, (0 - ret) - 1);
                    }
                    }
                    else
                    {
                    if (FromAscomSearch)  return "-1, 0, Couldn't find Asteroid " + AsteroidSearchStg;
                    MyUtils.MyUtil.OKWithTimer("Couldn't find asteroid: " + AsteroidSearchStg,
                            " AsteroidNotFound", 8, TelCon.AllRed);
                    }
                }
                catch
                {
                if (FromAscomSearch) return "-1, 0, Exception in Asteroid Search";
                MyUtils.MyUtil.OKWithTimer("Exception when finding asteroid: " +
                     AsteroidSearchStg, " Exception Finding Asteroid", 8, TelCon.AllRed);
                }
            // Menu callers reach this after a goto or a message and get an empty string.
            if (FromAscomSearch) return "-1, 0, Asteroid Search Failed.";
            else return "";
        }

        /// <summary>
        /// Passing an empty string makes SearchForComet prompt for the pattern.
        /// </summary>
        private void searchForCometToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            SearchForComet("");
        }

        private void searchForAsteroidToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchForAsteroid("");
        }

        /// <summary>
        /// Toggles TrackOrbitsByPosition and mirrors it in the menu check mark.
        /// </summary>
        private void trackOrbitsByPositionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TrackOrbitsByPosition = !TrackOrbitsByPosition;
            trackOrbitsByPositionToolStripMenuItem.Checked = TrackOrbitsByPosition;
        }

        private void helpAboutOrbitsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The help window is shown only when DisplayHelp reports the file as valid.
            DisplayHelp HlpWin = new DisplayHelp(MyUtils.CNST.HelpFilePath + "HelpOrbits.rtf",
                "CymeRa SkyView Orbits Help...",TelCon.AllRed);
            if (HlpWin.ValidFile)
                HlpWin.Show();
        }

        private void keepUpObjectsMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            keepUpObjectsMenu = !keepUpObjectsMenu;
            keepUpObjectsMenuToolStripMenuItem.Checked = keepUpObjectsMenu;
        }

#endregion

        /// <summary>
        /// Disposes the designer components only when called through Dispose rather than from a
        /// finalizer, then lets the base Form release its own resources.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
    }
}
