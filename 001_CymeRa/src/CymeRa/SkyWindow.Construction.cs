/*
 * Builds the SkyView sky chart window and the state it draws from. The constructor stores the
 * configuration, telescope control and parent form, then sizes a square sky area from the client
 * area and allocates the off-screen images. It also loads pen colors, optionally connects a
 * rotator, prebuilds star sprites and starts background threads for asteroids and the ecliptic.
 * The ecliptic thread fills EclipticArray and raises DoneWithEcliptic only after the array is
 * complete. Mouse-wheel zoom scales SkyLen and recenters on the point under the cursor through
 * Pan2RADec, which projects a sky position onto the zenith-centered chart and sets the screen
 * offsets.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using MyUtils;
using CymeRa;

namespace Cymera {
    public partial class SkyWindow : System.Windows.Forms.Form {
        string SkyViewConfigFileName = "SkyView.cfg";
        CymeRa.InitForm infm = null;   // reference to parent for telescope
        ConfigCntrl.Config cfg = null;   // reference to configuration
        TelControlns.TelControl TelCon = null;// reference to local TelControl control
        /// <summary>
        /// Catalog paths are built once from CNST.DataBasePath when the window object is created.
        /// </summary>
        string StarsFileName = CNST.DataBasePath + "ConstellationStars.dat";
        string StarsFileName2 = CNST.DataBasePath + "hygdata_v3.bin";
        string DeepSkyFileName = CNST.DataBasePath + "NGCIC.dat";
        string DeepSkyFileName2 = CNST.DataBasePath + "dso.bin";

        /// <summary>
        /// Current zoom; the wheel handler keeps it between 1 and MaxZoomFactor, and at 1 both
        /// screen offsets are reset to 0.
        /// </summary>
        float ZoomFactor = 1.0f;
        double FOVIndPlacedRA = 0;
        double FOVIndPlacedDec = 0;
        int numCat = 0;

        /// <summary>
        /// The constructor replaces this with the menu strip's actual height. That height is then
        /// subtracted from the client height when sizing the square sky area and the main bitmap.
        /// </summary>
        float MenuHeight = 50; // mono default
        /// <summary>
        /// Extra pixels removed from the usable height, but only when running on Linux, on top of
        /// MenuHeight.
        /// </summary>
        float ForMonoSub = 24;

        /// <summary>
        /// One row per ecliptic sample plus a closing row. CalcEclipticBackground writes RA to
        /// column 0 and Dec to column 1 for rows 0 to EclipticSegments-1, then copies row 0 into
        /// the last row so a connected path ends where it began.
        /// </summary>
        double[,] EclipticArray = new double[EclipticSegments + 1, 2];
        /// <summary>
        /// Set by the ecliptic thread only after every row of EclipticArray is written; before
        /// that, the array may be only partly filled.
        /// </summary>
        bool DoneWithEcliptic = false;
        bool LDoneWithEcliptic = false;

        // Font info
        int SkyInfoFntHt = 12;

        FOVIndicators FOVi = new FOVIndicators(CNST.DataPath + FieldOfViewFileName);

        /// <summary>
        /// Environment.TickCount near the end of construction, widened to ulong.
        /// </summary>
        ulong WindowStartTime = (ulong)0;

        int ScopePaintExcCnt = 0;

        /// <summary>
        /// 257 rows of six values; the constructor sets every value in rows 0 through 255 to
        /// TrajDefaultValue.
        /// </summary>
        internal double[,] TrajectoryInfo = new double[257, 6];   // Trajectory info from the SkyWindow
        
        /// <summary>
        /// Pool of MaxScreenObjects entries. The constructor creates each entry once, before
        /// InitializeComponent runs, so every slot is non-null from then on.
        /// </summary>
        ScreenObject[] ScreenThing = new ScreenObject[MaxScreenObjects];
        private bool LastVisible = false;
        private string LoadingFromFiles = "";
        private bool StarDataChanged = true;
        private bool DeepSkyDataChanged = true;
        private bool FromRepaint = false;
        private int PaintCntr = 0;
        internal int ImpendingPaint = 0;
        private bool ReverseLeftRight = false;

        /// <summary>
        /// Length of StarData. The cumulative counts written to StarsBrighterThan all stay below
        /// this size; the largest is 119480.
        /// </summary>
        const int StarArraySize = 119613;
        StarStruct[] StarData = new StarStruct[StarArraySize];
        internal bool StarsLoaded = false;
        int hmoAfterStrs = 0;
        double LastUCAC3ReadRA = 0;
        double LastUCAC3ReadDec = 0;
        // Star Spectral Types 
        string[] TypeArray1 = {"Star", "Galaxy", "Open Cluster", "Globular Cluster", "Planetary Nebula", "Nebula", "Planetoid", "CalPoint", "?", "?", "OtherType" };
        string[] TypeArray2 = { "Nothing", "?", "Single Star", "Double Star", "Triple Star", "Asterism", "?", "Galaxy Cloud", "?", "HIIRegion", "?", "?","?","?","SuperNova Remnant","MilkyWay Cloud" };

        // define matrix to hold DeepSky  Objects Data
        DSOClass[] DSOData = new DSOClass[227284];
        internal bool DSOLoaded = false;

        // Var for Loading array of star info
        int NoOfStars = 0;
        double ScreenSiderealTime = 0;
        double LScreenSiderealTime = 0;
        double ScreenRadius = 3.1415926535892;
        double ScrnRad = 0;

        float PixelsPerStar = 400;
        bool CBCalPointsChecked = false;



        // star colors
        Bitmap[] StarMagO = new Bitmap[30];
        /// <summary>
        /// The constructor fills StarMagO through StarMagM with 30 transparent 9x9 sprites each.
        /// Index i is drawn for magnitude i / 2, so index 7 is magnitude 3.5 and index 29 is 14.5.
        /// </summary>
        Bitmap[] StarMagB = new Bitmap[30];
        Bitmap[] StarMagA = new Bitmap[30];
        Bitmap[] StarMagF = new Bitmap[30];
        Bitmap[] StarMagG = new Bitmap[30];
        Bitmap[] StarMagK = new Bitmap[30];
        Bitmap[] StarMagM = new Bitmap[30];
        Bitmap[] StarMagN = new Bitmap[30];
        float ScreenStarMagLimit = 19;

        // Mags to put up on screen
        float MaxMagStar = 5; // Max Mag Level
        float MaxMagDeepSky = 8; // Max Mag Level
        float MinSizeDeepSky = 11; // Min Size Level
        float MaxMagComet = 15;
        float MaxMagAsteroid = 15;
        int HowManyObjects = 0;
        float LenMark = 5;
        int SizeChangedTimerCntr = 0;
        int SkyInfoHeight = 0;
        bool DoingWork = false;
        double BAngle = 0.0;

        // RotatorInfo
        float RotatorRadiusOut = 0;
        float RotatorRadiusIn = 0;
        float RotatorCenterX;
        float RotatorCenterY;

        // NEW Outside SkyTimerTick Data Base

        private DateTime UT = new DateTime();

        Pen LastSatPen = new Pen(Color.LightSkyBlue);

        internal bool reallyClose = false;

        int WhichOrbitWereTracking = 0;
        private int MouseX = 0;
        private int MouseY = 0;
        double MouseAngle = 0.0;
        private bool LockMouseInCircle = false;
        private bool MouseInCircleDropped = false;
        private bool LeftButt = false;
        private bool RightButt = false;
        private string DistanceString = "";
        private int LMouseX = 0;
        private int LMouseY = 0;
        private int MouseDownCaptureStartX = 0;
        private int MouseDownCaptureStartY = 0;
        private int MouseDownCaptureEndX = 0;
        private int MouseDownCaptureEndY = 0;
        private bool TryMouseDragging = false;
        private bool MouseDragging = false;
        int SmallMenu = 0;

        string NotFoundS = "No Object Found";
        private double MyPlanetoidRateDec = 0;
        private double MyPlanetoidRateRA = 0;
        private bool AddMoreStuffToScreen = false;
        /// <summary>
        /// Sized as LBObjDataMinusVal + 2. FillInMagnitudeArray writes indices 0 to 31, so that
        /// constant must be at least 30 for the array to hold all of them.
        /// </summary>
        int[] StarsBrighterThan = new int[SkyWindow.LBObjDataMinusVal + 2];
        private string SearchString = "";
        private string SearchString2 = "";
        private const int MaxRecords = 32;   // Find an object max records that can be found
        int[] RecordsForMultipleObjectsFound = new int[MaxRecords];
        int RecordObjPtr = 0;
        bool LBXWhichFromSearch = false;
        private bool MouseInWin = false;
        UInt64 LastRePaint = 0; // has to be 64 bits
        TelControlns.Coordinates radec = new TelControlns.Coordinates();
        private bool RefreshedWithAsteroids = false;

        // number of seconds it took to draw the image
        private long TimeForDrawingImage = 0;
        int SkyTimerTickCntr = 0;
        private int lncp = -1;
        private long StarDrawTime = 0;
        private long StaticTimeStart = 0;
        private bool InSkyTimer = false;
        private float LTimMouseX = 0;
        private float LTimMouseY = 0;
        private bool DrewScreenFirstTime = false;
        private bool LockToScope = false;
        private bool TrackOrbitsByPosition = false;

        // Pntring Debug
        private int DrawMaybe = 0;
        private double DrawMaybeRA = 0;
        private double DrawMaybeDec = 0;

        int errz = 0;
        TelControlns.Coordinates ccbz = new TelControlns.Coordinates();

        // store information about current calibration points
        double[,] CalPointsArray = new double[405, 2];         // Store Current Cal Points
        int lhowManyCalPointsFound = 0;


        // kind of an optimization for dragging 
        float ScreenOffsetXPrevious = 0;
        float ScreenOffsetYPrevious = 0;
        float ZoomFactorPrevious = 1;
        float SkyLenPrevious = 100;
        bool NoAutoRefresh = false;

        /// <summary>
        /// Captured when the window object is created and passed, with UseStaticTime, to the
        /// asteroid loader at startup.
        /// </summary>
        DateTime StaticTime = System.DateTime.Now;
        bool UseStaticTime = false;
        MyUtils.DateTimePick DateTimeSetter = new MyUtils.DateTimePick();
        // File name for storing window data

        string WindowLocationData = CNST.DataPath + "WindowDataSkyView.txt";
        /// <summary>
        /// If this file is missing at construction, the default colors are written to it.
        /// </summary>
        string SkyViewColorsFileName = CNST.DataPath + "SkyViewColors.txt";
        int WindowChanged = 0;
        int ObjectsMenuPerformClick = 0;
        private bool PlacingFOV = false;

        // Download Comets Timeout
        int CometTimeOutSecs = 5;

        // web client for Comets downloading
        ScriptNS.MyWebClient HTTPCometClient = null;
        /// <summary>
        /// If this file exists at startup, the comet load menu item is enabled and asteroid loading
        /// is started.
        /// </summary>
        string CometFileName = CNST.DataBasePath + "Soft00Cmt.txt";
        // progress indicator for downloading comets
        internal int DownloadCometsProgress = 0;
        // run a timer for messages
        long CometMessageTimer = 0;
        string DownloadCometsMessage = "";
        bool InAsteroidSelection = false;
        bool InCometSelection = false;
        int NumOfComets = 0;
        bool CometsLoaded = false;
        string CometSearchStg = "";
        string AsteroidSearchStg = "";
        bool keepUpObjectsMenu = false;
        private IContainer components = null;

        /// <summary>
        /// Instantiate the main window for Cymera SkyView
        /// </summary>
        /// <param name="C">Config file access</param>
        /// <param name="T">Telescope COntrol Access</param>
        /// <param name="InFm">Main Window Access</param>
        internal SkyWindow(ConfigCntrl.Config C, TelControlns.TelControl T, CymeRa.InitForm InFm) {
            int i;

            // Allows a transparent BackColor; the same color is later given to GetHbitmap as the
            // background when the two screen images are made.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;


            cfg = C;
            TelCon = T;
            infm = InFm;
            // initialize the screen object pool
            for (i = 0; i < MaxScreenObjects; i++) {
                ScreenThing[i] = new ScreenObject();
            }

            InitializeComponent();
            SetWindowLocation();
            // Defaults are loaded first and then overlaid from the colors file if it exists.
            // Otherwise the defaults are written out, so the file exists on the next start.
            GetSkyviewColorsDefault();
            if (File.Exists(SkyViewColorsFileName)) {
                GetSkyViewColorsFromFile();
            } else {
                WriteSkyviewColors();
            }
            // The UCAC3 catalog is used only when its index file is present. Otherwise ucac3 is
            // null and CatUCAC3 is not allocated here.
            if (File.Exists(UCAC3NS.UCAC3.UCAC3CatDir + "Index.UC3")) {
                ucac3 = new UCAC3NS.UCAC3();
                CatUCAC3 = new UCAC3NS.UCAC3PSType[MaxStars];
            } else {
                ucac3 = null;
            }
            // The info and object-data list boxes are anchored 15 pixels from the right edge. The
            // object list also sits above the bottom edge by LBObjDataMinusVal plus 15.
            MenuHeight = menuStrip1.Height;
            LBSkyInfo.Left = this.Width - LBSkyInfo.Width - 15;
            LBObjData.Left = this.Width - LBObjData.Width - 15;
            LBObjData.Top = this.Height - LBObjData.Height - LBObjDataMinusVal - 15;
            SkyWinGraf = this.CreateGraphics();
            SetWindowLocation();
            // SkyLen is the side of a square chart, the smaller of usable height and width. With
            // an 800 by 650 client area and a 24-pixel menu, Windows gets 650-24 = 626 and Linux
            // gets 626-24 = 602.
            if (MyUtils.MyUtil.IsLinux) {
                if (SkyWinGraf.VisibleClipBounds.Height - MenuHeight - ForMonoSub <= SkyWinGraf.VisibleClipBounds.Width)
                    SkyLen = SkyWinGraf.VisibleClipBounds.Height - MenuHeight - ForMonoSub;
                else
                    SkyLen = SkyWinGraf.VisibleClipBounds.Width;
            } else {
                if (ForMonoSub == 99)
                    ForMonoSub = 99;
                if (SkyWinGraf.VisibleClipBounds.Height - MenuHeight <= SkyWinGraf.VisibleClipBounds.Width)
                    SkyLen = SkyWinGraf.VisibleClipBounds.Height - MenuHeight;
                else
                    SkyLen = SkyWinGraf.VisibleClipBounds.Width;
            }
            // One pixel is taken off the fitted size. The result is saved as SkyLenOrig, the
            // unzoomed length that wheel zoom multiplies, and half of it is the chart center.
            SkyLen--;
            SkyLenPrevious = SkyLen;
            SkyLenDiv2 = SkyLen / 2.0f;
            SkyLenOrig = SkyLen;
            ScreenOffsetX = ScreenOffsetY = 0;
            // The off-screen bitmap excludes the menu height. Two Image copies are made from it:
            // one is drawn through SkyGraf and the other through SkyGrafMerge.
            MainBitMap = new Bitmap(this.Width, this.Height - (int)MenuHeight);


            MainScreenImageMerge = Image.FromHbitmap(MainBitMap.GetHbitmap(this.BackColor));
            MainScreenImage = Image.FromHbitmap(MainBitMap.GetHbitmap(this.BackColor));
            SkyGraf = Graphics.FromImage(MainScreenImage);
            SkyGrafMerge = Graphics.FromImage(MainScreenImageMerge);

            for (i = 0; i < 256; i++) {
                TrajectoryInfo[i, 0] = TrajDefaultValue;
                TrajectoryInfo[i, 1] = TrajDefaultValue;
                TrajectoryInfo[i, 2] = TrajDefaultValue;
                TrajectoryInfo[i, 3] = TrajDefaultValue;
                TrajectoryInfo[i, 4] = TrajDefaultValue;
                TrajectoryInfo[i, 5] = TrajDefaultValue;
            }

            // Chart time starts at the telescope's current local sidereal time.
            ScreenSiderealTime = TelCon.LocalSiderealTime;

            ImpendingPaint = 0;
            // Update status bar etc.                   
            UpdateStarMagLim();
            LBxRightButtonMenu.Visible = false;
            // The date-time picker is shown once and then hidden, so it exists but is not visible
            // at startup.
            DateTimeSetter.Show();
            DateTimeSetter.Visible = false;
            // The font height is truncated and then raised by one if it had a fractional part; for
            // example, 12.4 gives 13.
            SkyInfoFntHt = (int)LBSkyInfo.Font.GetHeight(); ;
            if (LBSkyInfo.Font.GetHeight() > SkyInfoFntHt) SkyInfoFntHt++;
            LBSkyInfo.BackColor = Color.Transparent;
            ReadSkyviewConfig();
            LastVisible = this.Visible;
            // A rotator is tried only when the configured name is longer than three characters.
            // Connection exceptions are swallowed, and failure is detected by ARotator being null
            // afterward. That failure is reported in a timed message only when ASCOM is installed.
            if (cfg.AscomRotator.Length > 3) {
                try {
                    TelCon.ConnectTheRotator(cfg.AscomRotator);
                } catch {

                }
                if (TelCon.ARotator == null) {
                    if (!TelControlns.TelControl.ASCOMNotInstalled)
                        MyUtils.MyUtil.OKWithTimer("SkyView Opening...  Rotator " + cfg.AscomRotator + " Not Connected! Please use the Config tab/ChangeConfig to configure your rotator", "To Whom It May Concern!", 4, TelCon.AllRed);
                }
            }
            this.MouseWheel += new MouseEventHandler(SkyView_MouseWheel);
            WindowStartTime = (ulong)Environment.TickCount;
            lastPaintTick = Environment.TickCount;

            // Each pass fills a 9x9 bitmap with fully transparent black and marks that color
            // transparent. It then draws the sprite for magnitude magCntr / 2 in one spectral
            // class, so sprite pixels the ring drawer does not touch stay see-through.
            for (int magCntr = 0; magCntr < StarMagO.Length; magCntr++) {
                StarMagO[magCntr] = new Bitmap(9, 9);
                ClearBitmap(StarMagO[magCntr], Color.FromArgb(0, 0, 0, 0), true);
                MakeStarBitMap(StarMagO[magCntr], "O", magCntr / 2.0f);

                StarMagB[magCntr] = new Bitmap(9, 9);
                ClearBitmap(StarMagB[magCntr], Color.FromArgb(0, 0, 0, 0), true);
                MakeStarBitMap(StarMagB[magCntr], "B", magCntr / 2.0f);

                StarMagA[magCntr] = new Bitmap(9, 9);
                ClearBitmap(StarMagA[magCntr], Color.FromArgb(0, 0, 0, 0), true);
                MakeStarBitMap(StarMagA[magCntr], "A", magCntr / 2.0f);

                StarMagF[magCntr] = new Bitmap(9, 9);
                ClearBitmap(StarMagF[magCntr], Color.FromArgb(0, 0, 0, 0), true);
                MakeStarBitMap(StarMagF[magCntr], "F", magCntr / 2.0f);

                StarMagG[magCntr] = new Bitmap(9, 9);
                ClearBitmap(StarMagG[magCntr], Color.FromArgb(0, 0, 0, 0), true);
                MakeStarBitMap(StarMagG[magCntr], "G", magCntr / 2.0f);

                StarMagK[magCntr] = new Bitmap(9, 9);
                ClearBitmap(StarMagK[magCntr], Color.FromArgb(0, 0, 0, 0), true);
                MakeStarBitMap(StarMagK[magCntr], "K", magCntr / 2.0f);

                StarMagM[magCntr] = new Bitmap(9, 9);
                ClearBitmap(StarMagM[magCntr], Color.FromArgb(0, 0, 0, 0), true);
                MakeStarBitMap(StarMagM[magCntr], "M", magCntr / 2.0f);
            }

            UpdateStarsBrighterThanMagLimit();
            FillInMagnitudeArray();

            // Comets are loaded first. The asteroid worker is then built from site latitude and
            // longitude converted to radians, plus elevation and the asteroid URL, and it and the
            // ecliptic worker each run on their own thread.
            LoadCometsFromFile();
            AstClass = new AsteroidClass(cfg.SiteLatitude * CNST.DegToRad, cfg.SiteLongitude * CNST.DegToRad, cfg.SiteElevation, cfg.URLToAsteroids, TelCon);
            AsteroidThread = new System.Threading.Thread(AstClass.DoAsteroidBackground);
            AsteroidThread.Start();
            CalcEclipticThread = new System.Threading.Thread(CalcEclipticBackground);
            CalcEclipticThread.Start();
            // If either the comet file or the asteroid file exists, the load menu items are
            // enabled and the asteroid worker is asked to start loading with the current
            // static-time setting. When both files exist, StartLoadingAsteroids is called twice.
            if (File.Exists(CometFileName)) {
                loadCometsFromExistingSoft00CmttxtToolStripMenuItem.Enabled = true;
                AstClass.StartLoadingAsteroids(StaticTime, UseStaticTime);
            }
            if (File.Exists(AstClass.AsteroidFileName)) {
                loadCometsFromExistingSoft00CmttxtToolStripMenuItem.Enabled = true;
                loadAsteroidsFromExistingAstorbdatToolStripMenuItem.Enabled = true;
                AstClass.StartLoadingAsteroids(StaticTime, UseStaticTime);
            }
            this.Text = "CymeRa SkyView, Version " + CNST.Version;
        }


        /// <summary>
        /// thread stuff to calculate the ecliptic
        /// </summary>
        private void CalcEclipticBackground() {
            // ecliptic plot is handled here (calculated in seperate thread)
            double jd = MyUtils.MyUtil.GetCurrentJulDay();
            // The year is split into EclipticSegments equal steps measured in days; with 365
            // segments, each step would be about 1.0007 days.
            double dda = 365.25 / (double)EclipticSegments;
            double ntpp = jd; // convert to new epoch
            double dra = 0, ddec = 0, dritz = 0, ddiz = 0;
            double newra = 0, newdec = 0;
            // The date advances before each Sun position is computed. Row 0 is therefore one step
            // after the current day, and the last computed row is a full 365.25 days later.
            for (int i = 0; i < EclipticSegments; i++) {
                ntpp += dda;
                TelCon.TCPlanets.CalculatePlanet(PlanetsNS.PlanetNames.Sun, ref dra, ref ddec, ref dritz, ref ddiz, ntpp);
                // Convert to mine
                MyUtils.MyUtil.FullyCookFrom2000toNow(dra, ddec, ref newra, ref newdec);

                // Stores the Sun's position after conversion from J2000 to the current epoch.
                EclipticArray[i, 0] = newra;
                EclipticArray[i, 1] = newdec;
                // Sleeps 2 ms when i is 0, 8, 16 and so on, giving other threads time while the
                // window starts.
                if ((i & 7) == 0)
                    System.Threading.Thread.Sleep(2);
            }
            EclipticArray[EclipticSegments, 0] = EclipticArray[0, 0];
            EclipticArray[EclipticSegments, 1] = EclipticArray[0, 1];
            // recalc planets
            TelCon.TCPlanets.CalculatePlanet(PlanetsNS.PlanetNames.Sun, ref dra, ref ddec, ref dritz, ref ddiz, 0);
            // Set last, after the closing row and the final Sun call, so anything checking the
            // flag sees a complete array.
            DoneWithEcliptic = true;
        }
        /// <summary>
        /// Chooses a base color by spectral letter (off-white for any other letter) and brightness
        /// levels by magnitude, then passes both to the ring drawer for the platform. Magnitudes
        /// match exactly at half steps from 0 to 9.5, and any value of 10 or more uses the dimmest
        /// set; 3.5, for example, uses 255, 255, 200, 100, 50. A value below 10 that is off the
        /// half-step grid draws nothing.
        /// </summary>
        private void MakeStarBitMap(Bitmap bm, string Spectrol, double Mag) {
            Color clrbase = Color.FromArgb((int)0, 100, 100, 255); // off white
            if (Spectrol == "O")
                clrbase = Color.FromArgb((int)0, 125, 125, 255);
            else if (Spectrol == "B")
                clrbase = Color.FromArgb((int)0, 150, 150, 255);
            else if (Spectrol == "A")
                clrbase = Color.FromArgb((int)0, 185, 185, 255);
            else if (Spectrol == "F")
                clrbase = Color.FromArgb((int)0, 220, 220, 255);
            else if (Spectrol == "G")
                clrbase = Color.FromArgb((int)0, 255, 255, 255);
            else if (Spectrol == "K")
                clrbase = Color.FromArgb((int)0, 255, 175, 175);
            else if (Spectrol == "M")
                clrbase = Color.FromArgb((int)0, 255, 105, 105);
            // Linux uses MakeStarRingsLin and other platforms use MakeStarRings, both with the
            // same level tables.
            if (MyUtils.MyUtil.IsLinux) {

                if (Mag == 0) MakeStarRingsLin(bm, 255, 255, 255, 255, 255, clrbase);
                else if (Mag == 0.5) MakeStarRingsLin(bm, 255, 255, 255, 255, 230, clrbase);
                else if (Mag == 1) MakeStarRingsLin(bm, 255, 255, 255, 250, 200, clrbase);
                else if (Mag == 1.5) MakeStarRingsLin(bm, 255, 255, 255, 225, 170, clrbase);
                else if (Mag == 2) MakeStarRingsLin(bm, 255, 255, 255, 200, 140, clrbase);
                else if (Mag == 2.5) MakeStarRingsLin(bm, 255, 255, 255, 175, 110, clrbase);
                else if (Mag == 3) MakeStarRingsLin(bm, 255, 255, 230, 125, 80, clrbase);
                else if (Mag == 3.5) MakeStarRingsLin(bm, 255, 255, 200, 100, 50, clrbase);
                else if (Mag == 4) MakeStarRingsLin(bm, 255, 255, 170, 75, 20, clrbase);
                else if (Mag == 4.5) MakeStarRingsLin(bm, 255, 255, 140, 50, 0, clrbase);
                else if (Mag == 5) MakeStarRingsLin(bm, 255, 255, 105, 20, 0, clrbase);
                else if (Mag == 5.5) MakeStarRingsLin(bm, 255, 250, 75, 0, 0, clrbase);
                else if (Mag == 6) MakeStarRingsLin(bm, 255, 225, 50, 0, 0, clrbase);
                else if (Mag == 6.5) MakeStarRingsLin(bm, 250, 200, 25, 0, 0, clrbase);
                else if (Mag == 7) MakeStarRingsLin(bm, 240, 175, 10, 0, 0, clrbase);
                else if (Mag == 7.5) MakeStarRingsLin(bm, 230, 150, 5, 0, 0, clrbase);
                else if (Mag == 8) MakeStarRingsLin(bm, 220, 125, 0, 0, 0, clrbase);
                else if (Mag == 8.5) MakeStarRingsLin(bm, 205, 100, 0, 0, 0, clrbase);
                else if (Mag == 9) MakeStarRingsLin(bm, 180, 80, 0, 0, 0, clrbase);
                else if (Mag == 9.5) MakeStarRingsLin(bm, 140, 60, 0, 0, 0, clrbase);
                else if (Mag >= 10) MakeStarRingsLin(bm, 120, 50, 0, 0, 0, clrbase);
            } else {
                if (Mag == 0) MakeStarRings(bm, 255, 255, 255, 255, 255, clrbase);
                else if (Mag == 0.5) MakeStarRings(bm, 255, 255, 255, 255, 230, clrbase);
                else if (Mag == 1) MakeStarRings(bm, 255, 255, 255, 250, 200, clrbase);
                else if (Mag == 1.5) MakeStarRings(bm, 255, 255, 255, 225, 170, clrbase);
                else if (Mag == 2) MakeStarRings(bm, 255, 255, 255, 200, 140, clrbase);
                else if (Mag == 2.5) MakeStarRings(bm, 255, 255, 255, 175, 110, clrbase);
                else if (Mag == 3) MakeStarRings(bm, 255, 255, 230, 125, 80, clrbase);
                else if (Mag == 3.5) MakeStarRings(bm, 255, 255, 200, 100, 50, clrbase);
                else if (Mag == 4) MakeStarRings(bm, 255, 255, 170, 75, 20, clrbase);
                else if (Mag == 4.5) MakeStarRings(bm, 255, 255, 140, 50, 0, clrbase);
                else if (Mag == 5) MakeStarRings(bm, 255, 255, 105, 20, 0, clrbase);
                else if (Mag == 5.5) MakeStarRings(bm, 255, 250, 75, 0, 0, clrbase);
                else if (Mag == 6) MakeStarRings(bm, 255, 225, 50, 0, 0, clrbase);
                else if (Mag == 6.5) MakeStarRings(bm, 250, 200, 25, 0, 0, clrbase);
                else if (Mag == 7) MakeStarRings(bm, 240, 175, 10, 0, 0, clrbase);
                else if (Mag == 7.5) MakeStarRings(bm, 230, 150, 5, 0, 0, clrbase);
                else if (Mag == 8) MakeStarRings(bm, 220, 125, 0, 0, 0, clrbase);
                else if (Mag == 8.5) MakeStarRings(bm, 205, 100, 0, 0, 0, clrbase);
                else if (Mag == 9) MakeStarRings(bm, 180, 80, 0, 0, 0, clrbase);
                else if (Mag == 9.5) MakeStarRings(bm, 140, 60, 0, 0, 0, clrbase);
                else if (Mag >= 10) MakeStarRings(bm, 120, 50, 0, 0, 0, clrbase);
            }
        }
        /// <summary>
        /// Writes clr to every pixel with SetPixel, one call per pixel (81 for the 9x9 sprites). It
        /// then optionally makes clr the bitmap's transparent color.
        /// </summary>
        private void ClearBitmap(Bitmap bm, Color clr, bool MakeTransparent) {
            int i, j;
            for (i = 0; i < bm.Width; i++) {
                for (j = 0; j < bm.Height; j++) {
                    bm.SetPixel(i, j, clr);
                }
            }
            if (MakeTransparent)
                bm.MakeTransparent(clr);
        }
        /// <summary>
        /// Fills StarsBrighterThan with a fixed, strictly increasing table of 32 counts, from 4 at
        /// index 0 to 119480 at index 31. No entry exceeds StarArraySize.
        /// </summary>
        private void FillInMagnitudeArray() {
            StarsBrighterThan[0] = 4;
            StarsBrighterThan[1] = 10;
            StarsBrighterThan[2] = 16;
            StarsBrighterThan[3] = 24;
            StarsBrighterThan[4] = 50;
            StarsBrighterThan[5] = 94;
            StarsBrighterThan[6] = 179;
            StarsBrighterThan[7] = 291; // O
            StarsBrighterThan[8] = 523;
            StarsBrighterThan[9] = 925; //B
            StarsBrighterThan[10] = 1637;
            StarsBrighterThan[11] = 2865; // A
            StarsBrighterThan[12] = 5068;
            StarsBrighterThan[13] = 8912;
            StarsBrighterThan[14] = 15588; //F
            StarsBrighterThan[15] = 25779;
            StarsBrighterThan[16] = 41475;
            StarsBrighterThan[17] = 61804; // G 
            StarsBrighterThan[18] = 83467;
            StarsBrighterThan[19] = 99037;
            StarsBrighterThan[20] = 108059; // K
            StarsBrighterThan[21] = 112775;
            StarsBrighterThan[22] = 115557;
            StarsBrighterThan[23] = 116974; // M 
            StarsBrighterThan[24] = 117917;
            StarsBrighterThan[25] = 118440;
            StarsBrighterThan[26] = 118748;
            StarsBrighterThan[27] = 118997;
            StarsBrighterThan[28] = 119172;
            StarsBrighterThan[29] = 119309;
            StarsBrighterThan[30] = 119419;
            StarsBrighterThan[31] = 119480;
        }
        private void SkyView_MouseWheel(object sender, MouseEventArgs e) {
            this.Focus();
            float V = e.Delta;
            int ddd = (int)V;
            // Each WHEEL_DELTA of wheel movement changes the factor by 0.2: one step forward gives
            // 1.2, one back gives 0.8 and two forward give 1.4.
            V = V / WHEEL_DELTA / 5.0F + 1;// convert to 1 +(.2*clicks) zoomfator

            // The new zoom is the product, clamped to the range 1 to MaxZoomFactor; zoom 2 with
            // one step back gives 1.6. If clamping leaves the zoom unchanged, the handler returns
            // without redrawing.
            float OZoomFactor = V * ZoomFactor;
            if (OZoomFactor < 1)
                OZoomFactor = 1;
            if (OZoomFactor > MaxZoomFactor)
                OZoomFactor = MaxZoomFactor;
            if (OZoomFactor == ZoomFactor) {
                return;
            }
            // At zoom 1 the chart returns to its original size with no offset.
            if (OZoomFactor == 1) {
                ScreenOffsetX = ScreenOffsetY = 0;
                SkyLen = this.SkyLenOrig;
                SkyLenDiv2 = SkyLen / 2;
            } else {
                // okay try to keep to it on screen
                int z = 0;
                // MouseToAltAz fills radec with the alt-az of the point under the mouse. That is
                // converted to equatorial form so the chart can be recentered on the same sky
                // point after resizing.
                z = MouseToAltAz(z, radec, null, false);
                altt = radec.DecAlt;
                azt = radec.HrAz;
                TelCon.Altaz2Radec(radec.DecAlt, radec.HrAz, cfg.SiteLatitude * CNST.DegToRad, radec);

                // ScreenSiderealTime is added, and values above 2π are reduced by whole turns
                // before panning.
                radec.HrAz += ScreenSiderealTime; // need hour angle
                while (radec.HrAz > 6.28318530718) radec.HrAz -= 6.28318530718;
                // The side is always SkyLenOrig times the total zoom, not the current length times
                // the step.
                SkyLen = SkyLenOrig * OZoomFactor;
                SkyLenDiv2 = SkyLen / 2;
                Pan2RADec(radec.HrAz, radec.DecAlt);
            }

            // The new factor is stored after the pan, followed by the magnitude-limit update and a
            // redraw request.
            ZoomFactor = OZoomFactor;
            UpdateStarMagLim();
            MyInvalidate();
        }
        private void Pan2RADec(double ra, double dec) {

            // Remembers the last pan target in rat and dect.
            rat = ra;
            dect = dec;
            // Convery RA Dec to Alt Az
            TelControlns.Coordinates z = new TelControlns.Coordinates();
            TelCon.RaDec2AltAz(GetHourAngle(ra), dec, cfg.SiteLatitude * CNST.DegToRad, z);
            // A target below the horizon leaves the screen offsets unchanged.
            if (z.DecAlt < 0)
                return; // below horizon
            float X, Y;
            // Azimuthal projection around the zenith: distance from the center is the zenith angle
            // π/2 − alt, scaled so the horizon lands at SkyLenDiv2. At the zenith, X and Y both
            // equal SkyLenDiv2, the chart center; at azimuth 0 on the horizon, Y =
            // (π/2)/(−π/2)·SkyLenDiv2 + SkyLenDiv2 = 0, the top edge.
            double x = (float)Math.Cos(z.HrAz) * (1.570796326795 - z.DecAlt);
            double y = (float)Math.Sin(-z.HrAz) * (1.570796326795 - z.DecAlt);

            Y = (float)x / (-(float)(Math.PI / 2)) * SkyLenDiv2 + SkyLenDiv2;
            X = (float)y / (-(float)(Math.PI / 2)) * SkyLenDiv2 + SkyLenDiv2;
            // Mirroring uses the full side length, so X becomes SkyLen - X.
            if (ReverseLeftRight) X = SkyLen - X;
            // Subtracting half the window size puts the target at the window center. Negative
            // results are clamped to 0, so targets near the top or left of the chart cannot be
            // moved to the center.
            X -= this.Width / 2;
            Y -= (this.Height - (int)MenuHeight) / 2;
            if (Y < 0) Y = 0;
            if (X < 0) X = 0;
            // At zoom 1 the offsets stay 0; otherwise they are the negated shifts.
            if (ZoomFactor == 1)
                ScreenOffsetX = ScreenOffsetY = 0;
            else {
                ScreenOffsetY = -Y;
                ScreenOffsetX = -X;
            }
        }
        /// <summary>
        /// Ignores the pen passed in and returns a new pen of col.
        /// </summary>
        private Pen GetPenColor(Pen pen, Color col) {
            pen = new Pen(col);
            return pen;
        }
        /// <summary>
        /// Attempts to pull the color data from a file.  If not found, the defaults are used.
        /// </summary>
        private void GetSkyViewColorsFromFile() {
            // Replaces each pen with a new one built from the color stored under its key name,
            // overwriting the pens GetSkyviewColorsDefault set earlier in the constructor.
            PenSelectBox = new Pen(GetColorFromFile("PenSelectBox"));
            PenMoon = new Pen(GetColorFromFile("PenMoon"));
            PenNebulaColor = new Pen(GetColorFromFile("PenPlanNebulaColor"));
            PenPlanNebulaColor = new Pen(GetColorFromFile("PenPlanNebulaColor"));
            PenUnknownObjColor = new Pen(GetColorFromFile("PenUnknownObjColor"));
            PenOpenClusterColor = new Pen(GetColorFromFile("PenOpenClusterColor"));
            PenGlobClusterColor = new Pen(GetColorFromFile("PenGlobClusterColor"));
            PenGalaxyColor = new Pen(GetColorFromFile("PenGalaxyColor"));
            TrajColor = new Pen(GetColorFromFile("TrajColor"));
            TrajColorInSun = new Pen(GetColorFromFile("TrajColorInSun"));
            MeridianColor = new Pen(GetColorFromFile("MeridianColor"));
            PoleColor = new Pen(GetColorFromFile("PoleColor"));
            PenScope = new Pen(GetColorFromFile("PenScope"));
            PenFOVCircle = new Pen(GetColorFromFile("PenFOVCircle"));
            PenFOVBox = new Pen(GetColorFromFile("PenFOVBox"));
            PenFOVGuiderPath = new Pen(GetColorFromFile("PenFOVGuiderPath"));
            PenFOVGuiderPathNoControl = new Pen(GetColorFromFile("PenFOVGuiderPathNoControl"));
            PenFOVIndicator = new Pen(GetColorFromFile("PenFOVIndicator"));
            PenDestination = new Pen(GetColorFromFile("PenDestination"));
            PenMaybeDestination = new Pen(GetColorFromFile("PenMaybeDestination"));
            PenSat = new Pen(GetColorFromFile("PenSat"));
            PenSatSun = new Pen(GetColorFromFile("PenSatSun"));
            PenBack = new Pen(GetColorFromFile("PenBack"));
            PenHorizon = new Pen(GetColorFromFile("PenHorizon"));
            PenFlatHorizon = new Pen(GetColorFromFile("PenFlatHorizon"));
            PenStar = new Pen(GetColorFromFile("PenStar"));
            PenCalPointUsed = new Pen(GetColorFromFile("PenCalPointUsed"));
            FutureCalPen = new Pen(GetColorFromFile("FutureCalPen"));
            PenCalPointNotUsed = new Pen(GetColorFromFile("PenCalPointNotUsed"));

            PenConstellations = new Pen(GetColorFromFile("PenConstellations"));
            PenDrawCross = new Pen(GetColorFromFile("PenDrawCross"));
            PenEquator = new Pen(GetColorFromFile("PenEquator"));
            PenGridLines = new Pen(GetColorFromFile("PenGridLines"));
            PenEcliptic = new Pen(GetColorFromFile("PenEcliptic"));
            PenMeridianOverlap = new Pen(GetColorFromFile("PenMeridianOverlap"));
            PenMeridianTrackPast = new Pen(GetColorFromFile("PenMeridianTrackPast"));
            PenCometColor = new Pen(GetColorFromFile("PenCometColor"));
            PenAsteroidColor = new Pen(GetColorFromFile("PenAsteroidColor"));
        }
    }
}
