/*
 * Holds the sky view's drawing, catalog and menu state, and saves, defaults and restores the view
 * settings in a key=value text file under CNST.DataBasePath. ReadSkyviewConfig writes the default
 * file first when none exists. It then copies each stored flag into its menu item's Checked state
 * and ON/OFF caption, and each number into the matching limit field. WriteSkyviewConfig overwrites
 * the whole file from the current menu and field state, so both sides must use the same key names
 * for settings to survive a restart. All three file methods swallow exceptions, so a failure
 * leaves whatever was read or written before it in place. Two helpers refill the right-click list
 * box with either the general actions or the FOV-indicator actions.
 */
using MyUtils;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Windows.Forms;
using UCAC3NS;
using DateTime = System.DateTime;
using Math = System.Math;
using System.IO;
using System.Security.Cryptography;
using Orbits;
using System.Threading;
using System.Diagnostics.Eventing.Reader;
#pragma warning disable CS8073
namespace Cymera
{
    public partial class SkyWindow : Form
    {
        //************ declare global variables here

        Graphics SkyGraf;
        Graphics SkyGrafMerge;
        Graphics SkyWinGraf;

        Image MainScreenImage;
        Bitmap MainBitMap;
        Image MainScreenImageMerge;

        float ScreenOffsetX;
        float ScreenOffsetY;

        Thread AsteroidThread;
        AsteroidClass AstClass;

        const int MaxStars = 1000;
        UCAC3 ucac3;
        /// <summary>
        /// Fixed buffer of MaxStars (1000) UCAC3 entries; code that fills it must stop at index
        /// 999, since writing past the end of an array throws.
        /// </summary>
        UCAC3PSType[] CatUCAC3 = new UCAC3PSType[MaxStars];

        const float MaxZoomFactor = 250.0f;
        double PlanetoidUpdateJD = 0;
        const int EclipticSegments = 90;

        /// <summary>
        /// we will calc the ecliptic in the background
        /// </summary>
        Thread CalcEclipticThread;
        /// <summary>
        /// One wheel notch reports a delta of 120, so dividing a wheel event's Delta by this turns
        /// 240 into two notches.
        /// </summary>
        const float WHEEL_DELTA = 120;
        private double rat;
        private double dect;
        private double altt;
        private double azt;
        bool ScopeBugOnScreen = false;

        //******** declare graphic colors here. 

        Color TextColor = new Color();

        Pen PenSelectBox = new Pen(Color.Yellow);        //search point color
        Pen PenMoon = new Pen(Color.White);
        Pen PenNebulaColor;
        Pen PenPlanNebulaColor;
        Pen PenUnknownObjColor;
        Pen PenOpenClusterColor;
        Pen PenGlobClusterColor;
        Pen PenGalaxyColor;
        Pen TrajColor;  //light trajectory can be wider than a line
        Pen TrajColorInSun;
        Pen MeridianColor;
        Pen PoleColor = new Pen(Color.DarkGray); //north and south pole axis line
        Pen PenScope = new Pen(Color.White, 2);
        Pen PenFOVCircle = new Pen(Color.Wheat);
        Pen PenFOVBox = new Pen(Color.Wheat);
        Pen PenFOVGuiderPath = new Pen(Color.AntiqueWhite, 5);  //broader circles for guiding speed calcs
        Pen PenFOVGuiderPathNoControl = new Pen(Color.DarkGray, 2);
        Pen PenFOVIndicator = new Pen(Color.Chartreuse, 2);
        Pen PenDestination = new Pen(Color.White, 8);
        Pen PenMaybeDestination = new Pen(Color.Gold, 8);
        Pen PenSat;
        Pen PenSatSun;
        Pen PenBack;
        Pen PenHorizon;
        Pen PenFlatHorizon;

        Pen PenStar;
        Pen PenCalPointUsed;
        Pen FutureCalPen;
        Pen PenCalPointNotUsed;
        Pen PenConstellations = new Pen(Color.Plum);
        Pen PenDrawCross;
        Pen PenEquator;
        Pen PenGridLines;
        Pen PenEcliptic;
        Pen PenMeridianOverlap;
        Pen PenMeridianTrackPast;
        Pen PenCometColor;
        Pen PenAsteroidColor;
        Pen PenWhite;

        float SkyLen;
        float SkyLenDiv2;
        float SkyLenOrig;

        internal double SatJulDay = 0;
        internal double ScopeRA;
        internal double ScopeDE;

        private double SatAlt;
        private double SatAz;
        private double SatRA;
        private double SatDec;
        private bool SatInSun;

        double RightButtonMenuRA;
        double RightButtonMenuDec;

        // declare variables for local objects here,
        const int MaxScreenObjects = 1205000;  //1,000,000 reserved for up to 231000 reserved for DeepSkyObjects and the rest (119000) for stars)
        int lastPaintTick;

        /// <summary>
        /// Star records have a fixed length: 119613 records of 135 each, so record n starts at
        /// offset n × 135.
        /// </summary>
        const int StarFileRecordLen = 135;
        const int StarFileRecords = 119613;
        const int GlIdLen = 9;
        const int BayFlamLen = 10;
        const int STProperNameLen = 24;
        /// <summary>
        /// The proper name spans positions 91 to 114 (start 91, length 24), which lies inside the
        /// 135-long star record.
        /// </summary>
        const int STProperNameStart = 91;
        const int SpectralTypeLen = 12;
        const int STConstLen = 3;
        const int VarStarNameLen = 5;
        /// <summary>
        /// Deep-sky records are 92 long; ID1Start 60 plus ID1Len 11 ends at 71, and DSOCommentStart
        /// 36 comes before it, so both fields fall within one record.
        /// </summary>
        const int DSOFileRecordLen = 92;
        const int DSOFileRecords = 227284;

        const int DSProperNameLen = 24;
        const int DSConstLen = 3;
        const int ID1Len = 11;
        const long ID1Start = 60L;   //place in file where catalog name is stored, not counting what we added for extra help
        const long DSOCommentStart = 36L;
        const int ID2Len = 11;

        const int DupIDLen = 10;
        const int LBObjDataMinusVal = 30;

        /// <summary>
        /// Screen-object indices are split into two ranges: deep-sky objects from 0 and stars from
        /// 1,000,000. The 227,284 deep-sky records fit below 1,000,000, and the 205,000 slots from
        /// StarStart up to MaxScreenObjects (1,205,000) exceed the 119,613 star records.
        /// </summary>
        const int DeepSkyStart = 0;
        const int StarStart = 1000000;

        const int MaxSearchFinds = 32;
        const int IdlePaintNum = 0;
        const int DoPaintNum = 1;
        const int NeedPaintNum = 2;
        const int ForcePaintNum = -1;
        const ulong RepaintTime = 60000;
        const int DefaultMenuTime = 2;
        // declare local objects here, try not to use names that are the same as parameter or variable names


        AsteroidSort AsteroidSorts = new AsteroidSort();
        CometSort CometSorts = new CometSort();
        /// <summary>
        /// Fixed capacity of 3000 comets; any loader filling this array must stop at index 2999.
        /// </summary>
        Comet[] CometArray = new Comet[3000];


        ListBox LBxWhichObject = new ListBox();
        ListBox LBxObjectMirror = new ListBox();
        System.Windows.Forms.Timer SkyTimer;
        System.ComponentModel.BackgroundWorker BakWorker;
        Label LBSkyInfo = new Label();
        ListBox LBxRightButtonMenu = new ListBox();
        Label LBObjData = new Label();





        MenuStrip menuStrip1;
        ToolStripMenuItem commandsToolStripMenuItem;
        ToolStripMenuItem viewToolStripMenuItem;
        ToolStripMenuItem constellationsToolStripMenuItem;
        ToolStripMenuItem openClustersToolStripMenuItem;
        ToolStripMenuItem planetaryNebulaToolStripMenuItem;
        ToolStripMenuItem globularClustersToolStripMenuItem;
        ToolStripMenuItem galaxiesToolStripMenuItem;
        ToolStripMenuItem nebulaToolStripMenuItem;
        ToolStripMenuItem solarSystemToolStripMenuItem;
        ToolStripMenuItem otherToolStripMenuItem;
        ToolStripMenuItem equatorialGridToolStripMenuItem;
        ToolStripMenuItem altAzGridToolStripMenuItem;
        ToolStripMenuItem calibrationPointsToolStripMenuItem;
        ToolStripMenuItem futureCalibrationPointsToolStripMenuItem;
        ToolStripMenuItem refreshDisplayToolStripMenuItem;
        ToolStripMenuItem panToScopeToolStripMenuItem;
        ToolStripMenuItem lockToScopeToolStripMenuItem;
        ToolStripMenuItem swapEastWestToolStripMenuItem;
        ToolStripMenuItem useStaticTimeToolStripMenuItem;
        ToolStripMenuItem useStaticTimeToolStripMenuItem1;
        ToolStripMenuItem zoomToolStripMenuItem;
        ToolStripMenuItem zoom1ToolStripMenuItem;
        ToolStripMenuItem zoom2ToolStripMenuItem;
        ToolStripMenuItem zoom3ToolStripMenuItem;
        ToolStripMenuItem zoom4ToolStripMenuItem;
        ToolStripMenuItem zoom5ToolStripMenuItem;
        ToolStripMenuItem zoom6ToolStripMenuItem;
        ToolStripMenuItem magnitudesToolStripMenuItem;
        ToolStripMenuItem starsToolStripMenuItem;
        ToolStripMenuItem deepSkyToolStripMenuItem;
        ToolStripMenuItem deepSkyMinimumSizeToolStripMenuItem;
        ToolStripMenuItem searchToolStripMenuItem;
        ToolStripMenuItem helpToolStripMenuItem;
        ToolStripMenuItem aboutToolStripMenuItem;
        ToolStripMenuItem aboutToolStripMenuItem1;
        ToolStripMenuItem fieldOfViewSetupToolStripMenuItem;
        ToolStripMenuItem zoom1ToolStripMenuItem1;
        ToolStripMenuItem zoomInToolStripMenuItem;
        ToolStripMenuItem zoomOutToolStripMenuItem;
        ToolStripMenuItem refreshToolStripMenuItem;
        ToolStripMenuItem placeFOVIndicatorToolStripMenuItem;
        ToolStripMenuItem zoomPreviousToolStripMenuItem;
        ToolStripMenuItem placeFOVIndicatorOnScopeToolStripMenuItem;
        ToolStripMenuItem closeSkyViewToolStripMenuItem;
        ToolStripMenuItem asteroidsToolStripMenuItem;
        ToolStripMenuItem cometsToolStripMenuItem;
        ToolStripMenuItem orbitsToolStripMenuItem;
        ToolStripMenuItem loadToolStripMenuItem;
        ToolStripMenuItem loadAsteroidsFromToolStripMenuItem;
        ToolStripMenuItem cometSelectionToolStripMenuItem;
        ToolStripMenuItem asteroidSelectionToolStripMenuItem;
        ToolStripMenuItem cometMagnitudeToolStripMenuItem;
        ToolStripMenuItem asteroidMagnitudeToolStripMenuItem;
        ToolStripMenuItem loadCometsFromExistingSoft00CmttxtToolStripMenuItem;
        ToolStripMenuItem searchForAsteroidToolStripMenuItem;
        ToolStripMenuItem loadAsteroidsFromExistingAstorbdatToolStripMenuItem;
        ToolStripMenuItem searchForCometToolStripMenuItem;
        ToolStripMenuItem trackOrbitsByPositionToolStripMenuItem;
        ToolStripMenuItem helpAboutOrbitsToolStripMenuItem;
        ToolStripMenuItem keepUpObjectsMenuToolStripMenuItem;
        Label LBAltitude;


        /// <summary>
        /// Rewrites the settings file from the current menu check marks and limit fields, one
        /// key=value line each, with booleans written as 1 or 0. The key names must match the ones
        /// ReadSkyviewConfig asks for, or a saved setting is not found on the next read.
        /// </summary>
        internal void WriteSkyviewConfig()
        {
            //The config file stores the check state of the menu items


            StreamWriter sky = null;
            // Any exception abandons the remaining lines without notice. Because
            // SaveWindowLocation is the last call in this block, a failure partway through also
            // skips saving the window location.
            try
            {
                //no need to read the config file since we will overwrite it
                sky = new StreamWriter(CNST.DataBasePath + SkyViewConfigFileName);
                int ivar;
                // Each check mark is stored as 1 or 0, so the reader can test the stored integer
                // with > 0.
                if (calibrationPointsToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBCalPoints=" + ivar);
                if (futureCalibrationPointsToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBFutureCalPoints=" + ivar);
                if (asteroidsToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBAsteroids=" + ivar);
                if (cometsToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBComets=" + ivar);
                if (constellationsToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBConstellationLines=" + ivar);
                if (nebulaToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBDrawNebula=" + ivar);
                if (otherToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBDrawOther=" + ivar);
                if (equatorialGridToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBEquGrid=" + ivar);
                if (altAzGridToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBAltAzGrid=" + ivar);
                if (galaxiesToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBGalaxies=" + ivar);
                if (globularClustersToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBGlobulars=" + ivar);
                if (openClustersToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBOpenClusters=" + ivar);
                if (planetaryNebulaToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBPlanetaries=" + ivar);
                if (solarSystemToolStripMenuItem.Checked) ivar = 1; else ivar = 0;
                sky.WriteLine("CBSolarSystem=" + ivar);
                // This flag and the later ones come from fields rather than menu check marks;
                // ReadSkyviewConfig sets the field and, where one exists, the matching menu item.
                if (ReverseLeftRight) ivar = 1; else ivar = 0;
                sky.WriteLine("ReverseLeftRight=" + ivar);



                sky.WriteLine("MaxMagDeepSky=" + MaxMagDeepSky);
                sky.WriteLine("MaxMagStar=" + MaxMagStar);
                sky.WriteLine("MinSizeDeepSky=" + MinSizeDeepSky);
                // Comet and asteroid limits are saved as they are, but on reading only values
                // strictly between 0 and 41 are taken back.
                sky.WriteLine("MaxMagComet=" + MaxMagComet);
                sky.WriteLine("MaxMagAsteroid=" + MaxMagAsteroid);
                // The FOV indicator position is saved as Dec then RA; when read, a pair where
                // either value is -1 is turned into 0,0.
                sky.WriteLine("FOVIndPlacedDec=" + FOVIndPlacedDec);
                sky.WriteLine("FOVIndPlacedRA=" + FOVIndPlacedRA);
                if (LockToScope) ivar = 1; else ivar = 0;
                sky.WriteLine("LockToScope=" + ivar);
                if (keepUpObjectsMenu) ivar = 1; else ivar = 0;
                sky.WriteLine("keepUpObjectsMenu=" + ivar);
                if (TrackOrbitsByPosition) ivar = 1; else ivar = 0;
                sky.WriteLine("TrackOrbitsByPosition=" + ivar);
                // The window position is saved with every config write, and also by
                // CreateDefaultSkyviewConfig.
                SaveWindowLocation();
            }
            catch { }
            // Closing sits in its own try so it still runs when a write above threw; a null
            // writer, left when the file could not be opened, is skipped.
            try { if (sky != null) sky.Close(); } catch { }

        }
        /// <summary>
        /// Fills the right-click list with the general actions. Clearing first keeps repeated calls
        /// from stacking items, and the final empty string adds a blank row at the end.
        /// </summary>
        void MakeSmallMenuItemsDefault()
        {
            LBxRightButtonMenu.Items.Clear();
            LBxRightButtonMenu.Items.Add("Goto or Sync, Random Click Area");
            LBxRightButtonMenu.Items.Add("Pan Skyview to Random Click Area");
            LBxRightButtonMenu.Items.Add("Zoom ONE");
            LBxRightButtonMenu.Items.Add("Zoom OUT");
            LBxRightButtonMenu.Items.Add("Zoom Previous");
            LBxRightButtonMenu.Items.Add("Close This Menu");
            LBxRightButtonMenu.Items.Add("");
        }
        /// <summary>
        /// Fills the same list box with the actions for an FOV indicator instead; whichever of the
        /// two helpers ran last decides what the menu shows.
        /// </summary>
        void MakeSmallMenuItemsFOVOptions()
        {
            LBxRightButtonMenu.Items.Clear();
            LBxRightButtonMenu.Items.Add("Move the FOVIndicator");
            LBxRightButtonMenu.Items.Add("Goto or Sync FOVIndicator");
            LBxRightButtonMenu.Items.Add("Delete FOVIndicator");
            LBxRightButtonMenu.Items.Add("Close This Menu");
            LBxRightButtonMenu.Items.Add("");
        }


        /// <summary>
        /// Writes first-run defaults: most object classes on, calibration points and the alt/az
        /// grid off, star limit 5, deep-sky limit 10, comet and asteroid limits 15, and the FOV
        /// indicator at 0,0. It overwrites any existing file and writes no CBAsteroids or CBComets
        /// line, so those two toggles take whatever GetIntFromFile yields for an absent key.
        /// </summary>
        void CreateDefaultSkyviewConfig()
        {
            StreamWriter sky = null;
            try
            {
                sky = new StreamWriter(CNST.DataBasePath + SkyViewConfigFileName);
                sky.WriteLine("CBCalPoints=0");
                sky.WriteLine("CBFutureCalPoints=0");
                sky.WriteLine("CBConstellationLines=1");
                sky.WriteLine("CBDrawNebula=1");
                sky.WriteLine("CBDrawOther=1");
                sky.WriteLine("CBEquGrid=1");
                sky.WriteLine("CBAltAzGrid=0");
                sky.WriteLine("CBGalaxies=1");
                sky.WriteLine("CBGlobulars=1");
                sky.WriteLine("CBOpenClusters=1");
                sky.WriteLine("CBPlanetaries=1");
                sky.WriteLine("CBSolarSystem=1");
                sky.WriteLine("ReverseLeftRight=0");
                sky.WriteLine("MaxMagDeepSky=10");
                sky.WriteLine("MaxMagStar=5");
                sky.WriteLine("MinSizeDeepSky=0");
                sky.WriteLine("MaxMagComet=15");
                sky.WriteLine("MaxMagAsteroid=15");
                sky.WriteLine("FOVIndPlacedDec=0");
                sky.WriteLine("FOVIndPlacedRA=0");
                sky.WriteLine("LockToScope=0");
                sky.WriteLine("keepUpObjectsMenu=0");
                sky.WriteLine("TrackOrbitsByPosition=0");
                SaveWindowLocation();
            }
            catch { }
            try { if (sky != null) sky.Close(); } catch { }


        }

        /// <summary>
        /// Restores the toggles and limits saved by WriteSkyviewConfig, first creating a default
        /// file when none exists, then reading the file back key by key.
        /// </summary>
        void ReadSkyviewConfig()
        {

            // One try covers every read, so an exception stops at that point; settings read before
            // it are applied and the rest keep their current values.
            try
            {
                string fileName = CNST.DataBasePath + SkyViewConfigFileName;
                // When the file is missing, the defaults are written and then read back below, so
                // first-run settings follow the same path as saved ones. If the default cannot be
                // written, the reads below run against a missing file.
                if (!File.Exists(fileName))
                {
                    CreateDefaultSkyviewConfig();
                }
                // Each toggle sets both the check mark and an ON--/OFF- caption, so the item's
                // text alone also shows the state.
                constellationsToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBConstellationLines", fileName) > 0;
                if (constellationsToolStripMenuItem.Checked) constellationsToolStripMenuItem.Text = "ON-- Constellations";
                else constellationsToolStripMenuItem.Text = "OFF- Constellations";

                openClustersToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBOpenClusters", fileName) > 0;
                if (openClustersToolStripMenuItem.Checked) openClustersToolStripMenuItem.Text = "ON-- Open Clusters";
                else openClustersToolStripMenuItem.Text = "OFF- Open Clusters";
                planetaryNebulaToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBPlanetaries", fileName) > 0;
                if (planetaryNebulaToolStripMenuItem.Checked) planetaryNebulaToolStripMenuItem.Text = "ON-- Planetary Nebula";
                else planetaryNebulaToolStripMenuItem.Text = "OFF- Planetary Nebula";
                globularClustersToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBGlobulars", fileName) > 0;
                if (globularClustersToolStripMenuItem.Checked) globularClustersToolStripMenuItem.Text = "ON-- Globular Clusters";
                else globularClustersToolStripMenuItem.Text = "OFF- Globular Clusters";
                galaxiesToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBGalaxies", fileName) > 0;
                if (galaxiesToolStripMenuItem.Checked) galaxiesToolStripMenuItem.Text = "ON-- Galaxies";
                else galaxiesToolStripMenuItem.Text = "OFF- Galaxies";
                nebulaToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBDrawNebula", fileName) > 0;
                if (nebulaToolStripMenuItem.Checked) nebulaToolStripMenuItem.Text = "ON-- Nebula";
                else nebulaToolStripMenuItem.Text = "OFF- Nebula";
                solarSystemToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBSolarSystem", fileName) > 0;
                if (solarSystemToolStripMenuItem.Checked) solarSystemToolStripMenuItem.Text = "ON-- Solar System";
                else solarSystemToolStripMenuItem.Text = "OFF- Solar System";
                otherToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBDrawOther", fileName) > 0;
                if (otherToolStripMenuItem.Checked) otherToolStripMenuItem.Text = "ON-- Other Types";
                else otherToolStripMenuItem.Text = "OFF- Other Types";
                equatorialGridToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBEquGrid", fileName) > 0;
                if (equatorialGridToolStripMenuItem.Checked) equatorialGridToolStripMenuItem.Text = "ON-- Equatorial Grid";
                else equatorialGridToolStripMenuItem.Text = "OFF- Equatorial Grid";
                altAzGridToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBAltAzGrid", fileName) > 0;
                if (altAzGridToolStripMenuItem.Checked) altAzGridToolStripMenuItem.Text = "ON-- Alt/Az Grid";
                else altAzGridToolStripMenuItem.Text = "OFF- Alt/Az Grid";
                calibrationPointsToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBCalPoints", fileName) > 0;
                if (calibrationPointsToolStripMenuItem.Checked) calibrationPointsToolStripMenuItem.Text = "ON-- Calibration Points";
                else calibrationPointsToolStripMenuItem.Text = "OFF- Calibration Points";
                futureCalibrationPointsToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBFutureCalPoints", fileName) > 0;
                if (futureCalibrationPointsToolStripMenuItem.Checked) futureCalibrationPointsToolStripMenuItem.Text = "ON-- Future Calibration Points";
                else futureCalibrationPointsToolStripMenuItem.Text = "OFF- Future Calibration Points";
                asteroidsToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBAsteroids", fileName) > 0;
                if (asteroidsToolStripMenuItem.Checked) asteroidsToolStripMenuItem.Text = "ON-- Asteroids";
                else asteroidsToolStripMenuItem.Text = "OFF-  Asteroids";
                cometsToolStripMenuItem.Checked = MyUtil.GetIntFromFile("CBComets", fileName) > 0;
                if (cometsToolStripMenuItem.Checked) cometsToolStripMenuItem.Text = "ON-- Comets";
                else cometsToolStripMenuItem.Text = "OFF- Comets";

                // ReverseLeftRight has no menu item here; only the field is set.
                ReverseLeftRight = MyUtil.GetIntFromFile("ReverseLeftRight", fileName) > 0;
                // The star and deep-sky limits and the minimum size are taken as read, with no
                // range check, unlike the comet and asteroid limits below.
                MaxMagStar = (float)MyUtil.GetDoubleFromFile("MaxMagStar=", fileName);
                MaxMagDeepSky = (float)MyUtil.GetDoubleFromFile("MaxMagDeepSky=", fileName);
                MinSizeDeepSky = (float)MyUtil.GetDoubleFromFile("MinSizeDeepSky=", fileName);

                // A comet limit outside the open range 0 to 41 is ignored and the field keeps its
                // earlier value. For example, 15 is accepted, while 0, a negative value or 45
                // leaves MaxMagComet unchanged.
                float tempdouble = (float)MyUtil.GetDoubleFromFile("MaxMagComet=", fileName);
                if (tempdouble > 0 && tempdouble < 41) MaxMagComet = tempdouble;

                tempdouble = (float)MyUtil.GetDoubleFromFile("MaxMagAsteroid=", fileName);
                if (tempdouble > 0 && tempdouble < 41) MaxMagAsteroid = tempdouble;

                FOVIndPlacedDec = (float)MyUtil.GetDoubleFromFile("FOVIndPlacedDec=", fileName);
                FOVIndPlacedRA = (float)MyUtil.GetDoubleFromFile("FOVIndPlacedRA=", fileName);
                // Flags that have a menu item copy the field into Checked so the menu and the
                // field agree; these three items keep their existing captions.
                LockToScope = MyUtil.GetIntFromFile("LockToScope", fileName) > 0;
                lockToScopeToolStripMenuItem.Checked = LockToScope;
                keepUpObjectsMenu = MyUtil.GetIntFromFile("keepUpObjectsMenu", fileName) > 0;
                keepUpObjectsMenuToolStripMenuItem.Checked = keepUpObjectsMenu;
                TrackOrbitsByPosition = MyUtil.GetIntFromFile("TrackOrbitsByPosition", fileName) > 0;
                trackOrbitsByPositionToolStripMenuItem.Checked = TrackOrbitsByPosition;

                // If either coordinate equals -1, both are reset to 0; Dec -1 with RA 5.2 becomes
                // 0,0.
                if (FOVIndPlacedDec == -1 || FOVIndPlacedRA == -1)
                {
                    FOVIndPlacedDec = 0;
                    FOVIndPlacedRA = 0;
                }

                // The limit menu items show the current value in their text; MaxMagStar 5 gives "5
                // Stars".
                starsToolStripMenuItem.Text = MaxMagStar.ToString() + " Stars";
                deepSkyToolStripMenuItem.Text = MaxMagDeepSky.ToString() + " Deep Sky Objects";

                deepSkyMinimumSizeToolStripMenuItem.Text = MinSizeDeepSky.ToString() + " Deep Sky Minimum Size (arc mins)";
                cometMagnitudeToolStripMenuItem.Text = MaxMagComet.ToString() + " Comet Mag Limit";
                asteroidMagnitudeToolStripMenuItem.Text = MaxMagAsteroid.ToString() + " Asteroid Mag Limit";


            }
            catch { }
        }


    }
}
