/*
 * Plate-solves a FITS or JPEG image against star catalogs found under the common application data
 * folder, then shows the solved sky position, scale, rotation and star-shape figures. Setters,
 * text boxes and buttons fill the starting image, RA/Dec and field of view; SolveTheImage hands
 * these to a DoPlateSolve object whose DoPlateSolveBackground loop runs on the Solve thread
 * started in the constructor. The 250 ms timer polls PlateSolveClass.PSState, pulls finished
 * results with GetReturnValues, formats them into string fields and copies those strings into the
 * controls through UpdateAllTextBoxes. Angles are kept in radians and turned into sexagesimal text
 * by the Rads2* helpers and back by Degs2Rads and Time2Rads. Sidereal time, precession, nutation,
 * aberration, refraction and alt/az routines move positions between J2000 and the current epoch,
 * and the nested FitsHeader class reads header keywords and writes WCS keywords back into the
 * file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymera {
  public partial class PlateSolve3 : System.Windows.Forms.Form {
    private static bool ConsoleDebugMode = false;

    /// <summary>
    /// Prints only while ConsoleDebugMode is true; with the field initialised to false, every call
    /// returns at once.
    /// </summary>
    internal static void ConsoleWriteLine(string cwls) {
      if (!ConsoleDebugMode) return;
      Console.WriteLine(cwls);
    }
    /// <summary>
    /// Clearing LoadedReturnValues first keeps GetSolvingState from reporting an earlier solve as
    /// finished for this new image. The name is stored even when the file is missing, but then
    /// false comes back and the text box is left as it was.
    /// </summary>
    internal bool LoadImageFileName(string FileName) {
      LoadedReturnValues = false;
      ImageFileName = FileName;
      if (System.IO.File.Exists(FileName)) {
        ImageFileName = FileName;
        TBImagePathNameText = TBImagePathName.Text = ImageFileName;
        return true;
      }
      return false;
    }
    /// <summary>
    /// The result reports only whether the file exists; SolveTheImage can still decline, for
    /// example when the catalogs are missing, and that is not passed back.
    /// </summary>
    internal bool PlateSolveStart() {
      LoadedReturnValues = false;
      if (System.IO.File.Exists(ImageFileName)) {
        SolveTheImage();
        return true;
      }
      return false;
    }
    /// <summary>
    /// KillSolve is called only while a solve is in progress (PSState nonzero); true is returned in
    /// both cases.
    /// </summary>
    internal bool PlateSolveBreak() {
      if (PlateSolveClass.PSState != 0) PlateSolveClass.KillSolve();
      return true;
    }
    /// <summary>
    /// RA and Dec are radians; the J2000 flag records the epoch of the pair, and
    /// DisplayStartCoordinates converts it to whichever epoch the radio buttons ask for.
    /// </summary>
    internal void SetStartCoordinates(double RA, double Dec, bool J2000) {
      LoadedReturnValues = false;
      CoorStart.HrAz   = RA;
      CoorStart.DecAlt = Dec;
      CoorStart.J2000  = J2000;
      DisplayStartCoordinates();
    }
    /// <summary>
    /// FX and FY are radians; R2M turns them into arcminutes rounded to one decimal, so 0.0058178
    /// rad shows as 20. The visible boxes are written only when a config exists, while the string
    /// mirrors are always set so UpdateAllTextBoxes can push them later.
    /// </summary>
    internal void SetStartFOV(double FX, double FY) {
      LoadedReturnValues = false;
      StartFOVX = FX;
      StartFOVY = FY;
      if (Cnf != null) {
        TBImageSizeX.Text = Math.Round(StartFOVX * R2M, 1).ToString(); 
        TBImageSizeY.Text = Math.Round(StartFOVY * R2M, 1).ToString();
      }
      TBImageSizeXText = Math.Round(StartFOVX * R2M, 1).ToString();
      TBImageSizeYText = Math.Round(StartFOVY * R2M, 1).ToString();
    }
    /// <summary>
    /// Returns 1 once results are solved and loaded by the timer, 2 while PSState is nonzero, and 0
    /// when idle with nothing loaded; the 1 path also refreshes PossibleFalseSolve.
    /// </summary>
    internal int GetSolvingState() {
      if (PlateSolveClass.SolveResult && LoadedReturnValues) {
        GetPossibleFalseSolve(true);
        return 1;
      }
      if (PlateSolveClass.PSState == 0) return 0;
      return 2;
    }
    /// <summary>
    /// Builds PossibleFalseSolve as bit flags: bit 1 when a solved side differs from the starting
    /// field of view by more than 4 arcminutes, bit 2 when a valid starting position lies more than
    /// 5 degrees from the solution. Without a success, loaded values and a positive starting field
    /// (the -1000 defaults fail this), the result is 0.
    /// </summary>
    internal int GetPossibleFalseSolve(bool LoadedVals) {
      if (PlateSolveClass.SolveResult & LoadedVals) {
        if (StartFOVX > 0.0 && StartFOVY > 0.0) {
          double InMinX = 0.0;
          double InMinY = 0.0;
          // Each starting dimension is compared with whichever solved side is nearer, so an image
          // turned by 90 degrees is not flagged. Starting 30x20 arcmin against solved 20.1x30.2
          // gives InMinX = 0.2 and InMinY = 0.1, both under the limit.
          if (Math.Abs(PL.XSize-StartFOVX) < Math.Abs(PL.YSize-StartFOVX))
            InMinX = Math.Abs(PL.XSize-StartFOVX);
          else InMinX = Math.Abs(PL.YSize-StartFOVX);

          if (Math.Abs(PL.YSize-StartFOVY) < Math.Abs(PL.XSize-StartFOVY))
            InMinY = Math.Abs(PL.YSize-StartFOVY);
          else InMinY = Math.Abs(PL.XSize-StartFOVY);

          // The differences so far are radians; R2M makes them arcminutes for the 4-arcminute test
          // below.
          InMinY *= R2M;
          InMinX *= R2M;

          // A field-size mismatch also reveals the Save FOV button so the solved size can be
          // stored in the config.
          if (InMinY > 4.0 || InMinX > 4.0) {
            PossibleFalseSolve = 1;
            BTSaveFOV.Visible = true;
          }
          else {
            BTSaveFOV.Visible = false; 
            PossibleFalseSolve = 0;
          }

          //now check for wrong RA / Dec: which would be unusual cause the hint piece 
          // should have easily gotten it right. 
          if (CoorStart.DecAlt>(-PD2) && CoorStart.DecAlt<PD2 && CoorStart.HrAz>0.0 && CoorStart.HrAz<PT2) {
            // SolveDiff is the radian distance set by UpdateTextBoxesWithPlateMatchInfo; the range
            // test above skips this check when the starting position still holds the negative
            // value set in the constructor.
            if (SolveDiff > (5.0*D2R)) PossibleFalseSolve |= 2;
          }

          return PossibleFalseSolve;
        }
      }
      PossibleFalseSolve = 0;
      return PossibleFalseSolve;
    }
    /// <summary>
    /// Latitude and longitude are degrees (multiplied by D2R where used), and the FOV values are
    /// arcminutes (multiplied by M2R in BTGetFromScope_Click).
    /// </summary>
    internal void SetConfigValues(double Latitude, double Longitude, double Fovxxx , double Fovyyy, double FocalLen,
      double Pressure, double Temperature) {
        ConfigLatitude = Latitude;
        ConfigLongitude = Longitude;
        ConfigFOVX = Fovxxx;
        ConfigFOVY = Fovyyy;
        ConfigFocalLen = FocalLen;
        ConfigSitePressure = Pressure;
        ConfigSiteTemperature = Temperature;
    }
    /// <summary>
    /// Copies the same seven site and camera values from a config object; the constructor calls
    /// this only when a config is supplied.
    /// </summary>
    internal void SetConfigValues(ConfigCntrl.Config cfg) {
      ConfigLatitude = cfg.SiteLatitude;
      ConfigLongitude = cfg.SiteLongitude;
      ConfigFOVX = cfg.CamFOVX;
      ConfigFOVY = cfg.CamFOVY;
      ConfigFocalLen = cfg.FocalLength;
      ConfigSitePressure = cfg.SitePressure;
      ConfigSiteTemperature = cfg.SiteTemperature;
    }

    /// <summary>
    /// Name of the image to solve; SolveTheImage and the timer test it with File.Exists before each
    /// use.
    /// </summary>
    internal string ImageFileName = "";
    internal double rotAngle = 0.0;
    internal double AvgElongAngle = 0.0;
    internal double AvgRMSPixels = 0.0;
    internal double AvgAspectRatio = 0.0;
    /// <summary>
    /// A negative starting field means unknown; GetPossibleFalseSolve runs its checks only when
    /// both values are positive.
    /// </summary>
    internal double StartFOVX = -1000.0;
    internal double StartFOVY = -1000.0;
    /// <summary>
    /// Bit 1 marks a field-of-view mismatch and bit 2 a position offset; the timer picks the status
    /// text from these bits.
    /// </summary>
    internal int PossibleFalseSolve = 0;

    /// <summary>
    /// Set by the timer only after the results are copied out, and cleared by every setter, so
    /// GetSolvingState never reports a solve from before the latest change.
    /// </summary>
    private bool LoadedReturnValues = false;

    private TelControlns.TelControl TelCon = null;
    private ConfigCntrl.Config Cnf = null;
    private CymeRa.InitForm InFrm = null;
    /// <summary>
    /// PSState on this object carries the hand-off with the solve thread: SolveTheImage raises it
    /// from 0 to 1, and the timer returns it to 0 after a failure (-1, -2) or after loading results
    /// (3, 13).
    /// </summary>
    private DoPlateSolve PlateSolveClass = new DoPlateSolve();

    /// <summary>
    /// Set in the constructor with the path separator of the running platform; CatalogExists and
    /// SetCatalogLocation both depend on it.
    /// </summary>
    internal  static string PlateSolveCatPath;
    private   static string DataPath;

    /// <summary>
    /// CoorStart is the starting guess and CoorPS the solved centre; HrAz holds RA and DecAlt holds
    /// Dec, both in radians, with J2000 giving their epoch.
    /// </summary>
    internal TelControlns.Coordinates CoorStart;
    internal TelControlns.Coordinates CoorPS;

    /// <summary>
    /// Working values passed into SetUpStartingValues and overwritten by GetReturnValues when a
    /// solve finishes.
    /// </summary>
    private double psFovX = 0.0;
    private double psFovY = 0.0;
    private double psRa = 0.0;
    private double psDec = 0.0;

    //Get these from config file...
    private double ConfigLatitude = 45.0;
    private double ConfigLongitude = -121.0;
    private double ConfigFOVX = 20.0;
    private double ConfigFOVY = 20.0;
    private double ConfigFocalLen = 1.0;
    private double ConfigSitePressure = 1;
    private double ConfigSiteTemperature = 20;

    ColorSelection cs = null;

    internal SRSLibFake SRSLibF = null;

    /// <summary>
    /// MyAllRed remembers the colour mode last applied so the timer recolours only when
    /// TelCon.AllRed changes.
    /// </summary>
    bool MyAllRed = false;
    MyUtils.AllRedStuff AllRedC = new MyUtils.AllRedStuff();
    /// <summary>
    /// While this is 1 or 2, UpdateAllTextBoxes pushes the string mirrors into the editable boxes;
    /// at 0 or above 2 the boxes are read back instead.
    /// </summary>
    internal int LoadedValuesFromASCOM = 0;
    
    /// <summary>
    /// String mirrors of the controls; results and setters write these, and UpdateAllTextBoxes
    /// moves them to or from the real controls on the timer.
    /// </summary>
    private string TBCenterCoordinatesRAText = "";
    private string TBCenterCoordinatesDecText = "";
    private string TBCenterCoordinatesDecSolvedText = "";
    private string TBCenterCoordinatesRASolvedText = "";
    private string TBImageSizeXSolvedText = "";
    private string TBImageSizeYSolvedText = "";
    private string TBExtractedStarsText = "";
    private string TBMatchedStarsText = "";
    private string TBRotationAngleText = "";
    private string TBElongAngleText = "";
    private string TBAvgStarDiamText = "";
    private string TBImageScaleText = "";
    private string TBWesternElongationText = "";
    private string TBDifferenceText = "";
    private string TBMatchTimeText = "";

    private string TBCurAltAzText = "";
    private string TBImagePathNameText = "";
    private string TBStatusText = "";
    private string TBImageSizeXText = "";
    private string TBImageSizeYText = "";
    private string TBBackCntrText = "";
    private string BTPlateSolveText = "";
    private string BTSyncTelescopeText = "";
    private string BTViewWithPS3Text = "";

    /// <summary>
    /// Solve results in the units shown to the user: SolveDiff in radians, AvgStarDiam and
    /// Elongation in arcseconds, ImageScale in arcseconds per pixel.
    /// </summary>
    internal double SolveDiff = 0.0;
    internal double AvgStarDiam = 0.0;
    internal double ImageScale = 0.0;
    internal double Elongation = 0.0;
    internal double TimeToSolve = 0.0;
    internal int ExtractedStars = 0;
    internal int MatchedStars = 0;
    internal double SolvedFOVX;
    internal double SolvedFOVY;
    /// <summary>
    /// Set only by the Plate Solve button, so result message boxes appear for interactive solves
    /// and not for solves started through PlateSolveStart.
    /// </summary>
    bool ClickedSolve = false;

    const double AbConst = 9.936508497453379e-05;
    /// <summary>
    /// Angle factors: R2D/D2R for degrees, R2M/M2R for arcminutes, R2S/S2R/AS2R for arcseconds and
    /// R2H/H2R for hours; PD2 is pi/2 and PT2 is 2*pi.
    /// </summary>
    const double R2D = 57.29577951308;
    const double D2R = 0.01745329251994;
    const double R2M = 3437.7467707849;
    const double M2R = 0.00029088820866572;
    const double S2R = 4.848136811095e-6;
    const double R2S = 206264.80624711167;
    const double PD2 = 1.570796326795;
    const double PT2 = 6.28318530718;
    const double PI = 3.14159265359;
    const double R2H = 3.8197186342054;
    const double H2R = 0.26179938779916;
    const double AS2R = 4.84813681109536E-6;

    /// <summary>
    /// Bit in Cnf.Option2Bits that makes BTSyncTelescope_Click count points from TelCon.PointXP
    /// instead of TelCon.pxpW.PointXP.
    /// </summary>
    const int UseActiveXPXP = (1 << 30);
 
    /// <summary>
    /// Set once in the constructor from the presence of the catalog index file; SolveTheImage
    /// refuses to start without it and the status line names the searched path.
    /// </summary>
    internal bool CatalogExists = false;

    internal int TmrCnt = 0;
    /// <summary>
    /// Guards against a tick starting while an earlier one is still running, for instance while a
    /// message box opened by that tick is showing.
    /// </summary>
    private bool InTimer = false;
    /// <summary>
    /// Plate list handed to and returned from the solver; XSize and YSize are the solved field in
    /// radians, Px the pixel count across X, and NumPlate and NumMatched the star counts.
    /// </summary>
    private SRSLib.MatchLib.PlateListType PL;
    internal System.Threading.Thread Solve;
    
    /// <summary>
    /// Request flag consumed by the next timer tick, which then runs the header update and leaves
    /// its outcome in UpdatedWCSSuccessfully.
    /// </summary>
    internal bool UpdateWCS = false;
    internal bool UpdatedWCSSuccessfully = false;

    double RefractAmt = 0.0;
    /// <summary>
    /// Julian centuries since J2000 from the last SiderealTime call; FullyCookFrom2000toNow and
    /// UnCookFromNowTo2000 use it as T for nutation and aberration.
    /// </summary>
    static double CenturiesSince = 0.0;
    /// <summary>
    /// These three flags are raised by mouse-up in the matching text boxes so the next
    /// SolveTheImage reads the user's typed values instead of the stored ones.
    /// </summary>
    bool GetStartLocationFromTextBoxes = false;
    bool GetStartFOVFromTextBoxes = false;
    bool GetStartFileFromTextBox = false;
    /// <summary>
    /// Countdown in timer ticks; when it reaches 0 the timer calls ClosePS3.
    /// </summary>
    int CloseMeIn = 0;
    internal bool ReallyClose = false;
    /// <summary>
    /// Set by ClosePS3 so the closing handler does not cancel the close and hide the form.
    /// </summary>
    bool ReallyReallyClose = false;
    internal bool DidClose = false;
    internal bool IsHidden = false;
    string WindowLocationData = "WindowDataPS3.txt";
    /// <summary>
    /// Counts LocationChanged events; SaveWindowLocation writes only when this is above 1.
    /// </summary>
    int WindowChanged = 0;

    System.Drawing.Color FGTextColor;
    System.Drawing.Color BGTextColor;
    System.Drawing.Color FGTextBoxColor;
    System.Drawing.Color BGTextBoxColor;
    System.Drawing.Color FGButtColor;
    System.Drawing.Color BGButtColor;
    System.Drawing.Color FGWinColor;
    System.Drawing.Color BGWinColor;
    System.Drawing.Color FGGroupBoxColor;
    System.Drawing.Color BGGroupBoxColor;
    System.Drawing.Color FGCheckBoxColor;
    System.Drawing.Color BGCheckBoxColor;

    /// <summary>
    /// Pushes the current colour fields into AllRedC, the text colours for all registered controls
    /// and separate button and window colours.
    /// </summary>
    private void UpdateColors() {
      AllRedC.SetAllColors(BGTextColor, FGTextColor);
      AllRedC.SetTypeColors(BTGetFromScope, BGButtColor, FGButtColor);
      AllRedC.SetTypeColors(this, BGWinColor, FGWinColor);
    }
    /// <summary>
    /// Registers the controls AllRedC recolours in MakeAllRed, RestoreColors and the colour
    /// setters; ClearObjects first keeps repeated calls from growing the list.
    /// </summary>
    private void SetupAllRed() {
      AllRedC.ClearObjects();
      AllRedC.AddObject(BTGetFromScope);
      AllRedC.AddObject(BTBrowseToImage);
      AllRedC.AddObject(TBImagePathName);
      AllRedC.AddObject(BTPlateSolve);
      AllRedC.AddObject(BTSyncTelescope);
      AllRedC.AddObject(BTSyncTelescope);
      AllRedC.AddObject(BTUpdateWCS);
      AllRedC.AddObject(BTViewWithPS3);
      AllRedC.AddObject(TBStatus);
      AllRedC.AddObject(TBCenterCoordinatesRA);
      AllRedC.AddObject(TBCenterCoordinatesDec);
      AllRedC.AddObject(TBImageSizeX);
      AllRedC.AddObject(TBImageSizeY);
      AllRedC.AddObject(TBDifference);
      AllRedC.AddObject(TBCenterCoordinatesRASolved);
      AllRedC.AddObject(TBCenterCoordinatesDecSolved);
      AllRedC.AddObject(TBImageSizeXSolved);
      AllRedC.AddObject(TBImageSizeYSolved);
      AllRedC.AddObject(TBDifference);
      AllRedC.AddObject(TBCurAltAz);
      AllRedC.AddObject(BTHelp);
      AllRedC.AddObject(TBBackCntr);
      AllRedC.AddObject(TBImageScale);
      AllRedC.AddObject(TBRotationAngle);
      AllRedC.AddObject(TBExtractedStars);
      AllRedC.AddObject(TBMatchedStars);
      AllRedC.AddObject(TBWesternElongation);
      AllRedC.AddObject(TBElongAngle);
      AllRedC.AddObject(TBAvgStarDiam);
      AllRedC.AddObject(TBMatchTime);
      AllRedC.AddObject(this);
    }

    /// <summary>
    /// Sets platform paths, the starting coordinates, controls, config and the solve thread, then
    /// the colour scheme. The priority argument is folded to its absolute value, masked to three
    /// bits and capped at 4 before choosing tp: -6 becomes 6 and then 4 (Highest), and 9 becomes 1
    /// (BelowNormal).
    /// </summary>
    internal PlateSolve3(TelControlns.TelControl TelCo, ConfigCntrl.Config c, CymeRa.InitForm InFm, int priority) {
      if (MyUtils.MyUtil.IsLinux) {
       PlateSolveCatPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)+"/CymeRa/PlateSolve3Catalogs/";
        DataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "/CymeRa/CalreBex/";
      }
      else {
        PlateSolveCatPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\CymeRa\\PlateSolve3Catalogs\\";
        DataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\CymeRa\\CalreBex\\";
      }
      CoorStart = new TelControlns.Coordinates();
      // A negative starting position fails the RA > 0 test in GetPossibleFalseSolve, so no
      // position check runs until a real start is set.
      CoorStart.HrAz   = -12.56637061436;
      CoorStart.DecAlt = -12.56637061436;
      CoorPS    = new TelControlns.Coordinates();
      // Must run before any line below that touches a control.
      InitializeComponent();
      
      if (c == null) this.Text = "PlateSolve3 by Alex Example.... User Interface by Sam Sample. ASCOM Command Version..."; 
      else this.Text = "PlateSolve3 by Alex Example.... User Interface by Sam Sample";
      
      TelCon = TelCo;

      BTViewWithPS3Text = BTViewWithPS3.Text;
      BTSyncTelescopeText = BTSyncTelescope.Text;

      // With no config this form runs in the command version named in the title, and Cnf stays
      // null; many methods test Cnf to decide whether visible controls are updated.
      if (c != null) SetConfigValues(c);
      Cnf = c;
      InFrm = InFm;

      // The thread runs DoPlateSolveBackground for the life of the form; ClosePS3 and the closing
      // handler stop it with KillSolve, Abort and Join.
      Solve = new System.Threading.Thread (new System.Threading.ThreadStart(this.PlateSolveClass.DoPlateSolveBackground));
      System.Threading.ThreadPriority tp = System.Threading.ThreadPriority.Normal;
      if (priority<0) priority = 0 - priority;
      priority = priority & 7;
      if (priority > 4) priority = 4;
      if (priority == 0) tp = System.Threading.ThreadPriority.Lowest;
      else if (priority == 1) tp = System.Threading.ThreadPriority.BelowNormal;
      else if (priority == 2) tp = System.Threading.ThreadPriority.Normal;
      else if (priority == 3) tp = System.Threading.ThreadPriority.AboveNormal;
      else if (priority == 4) tp = System.Threading.ThreadPriority.Highest;
      Solve.Start();
      
      if (MyUtils.MyUtil.IsLinux) {
        // Only the presence of the index file is tested; the catalog contents are not checked
        // here.
        CatalogExists = (System.IO.File.Exists(PlateSolveCatPath+"/UC4/Index.UC4"));
      }
      else {
        CatalogExists = (System.IO.File.Exists(PlateSolveCatPath+"\\UC4\\Index.UC4"));
      }
      if (TelCon != null) MyAllRed = TelCon.AllRed;
      cs = new ColorSelection ("Script");
      SetupAllRed();
      FGTextColor = cs.FGTextColor;
      BGTextColor = cs.BGTextColor;
      FGTextBoxColor = cs.FGTextBoxColor;
      BGTextBoxColor = cs.BGTextBoxColor;
      FGButtColor = cs.FGButtColor;
      BGButtColor = cs.BGButtColor;
      FGWinColor = cs.FGWinColor;
      BGWinColor = cs.BGWinColor;
      FGGroupBoxColor = cs.FGGroupBoxColor;
      BGGroupBoxColor = cs.BGGroupBoxColor;
      FGCheckBoxColor = cs.FGCheckBoxColor;
      BGCheckBoxColor = cs.BGCheckBoxColor;
      // Applies the scheme colours to the registered controls; red mode, if active on the
      // telescope, is applied afterwards so it overrides them.
      UpdateColors();
      SetupAllRed();
      SetupAllRed();
      if (MyAllRed) {
        AllRedC.MakeAllRed();  
      }
    }

    /// <summary>
    /// Keeps the solved field in radians for BTSaveFOV_Click, which converts it to arcminutes for
    /// the config.
    /// </summary>
    private void SetSolvedFOV(double FX, double FY) {
      SolvedFOVX = FX;
      SolvedFOVY = FY;
      TBImageSizeXText = Math.Round(StartFOVX * R2M, 1).ToString(); 
      TBImageSizeYText = Math.Round(StartFOVY * R2M, 1).ToString();
    }

    /// <summary>
    /// Works on the copy c2 so the caller's coordinates are never changed. A J2000 pair is moved to
    /// the current epoch when JNow is asked for, a current-epoch pair is moved back to J2000 when
    /// it is not, and a pair already in the wanted epoch is only formatted.
    /// </summary>
    private bool GetTwoCoordStrings(TelControlns.Coordinates c, bool JNow, ref string SRa, ref string SDec) {
      //try to get coordinates into a consistent form.... 
      TelControlns.Coordinates c2 = new TelControlns.Coordinates();
      c2.DecAlt = c.DecAlt; c2.HrAz = c.HrAz;
      if (c.J2000 && JNow) Cook(c2);
      if (!c.J2000 && !JNow) UnCook(c2);

      SDec = Rads2Degsdp(c2.DecAlt);
      SRa = Rads2Timedp(c2.HrAz);
      return true;
    }

    /// <summary>
    /// The inputs are passed by value before the ref outputs are written, so the same fields can
    /// serve as both.
    /// </summary>
    private void Cook(TelControlns.Coordinates c) {
      //we want full precision and correction Pre..., Nu..., then Ab...
      FullyCookFrom2000toNow(c.HrAz, c.DecAlt, ref c.HrAz, ref c.DecAlt);
    }

    /// <summary>
    /// Same in-place pattern as Cook, applying UnCookFromNowTo2000.
    /// </summary>
    private void UnCook(TelControlns.Coordinates c) {
      UnCookFromNowTo2000(c.HrAz, c.DecAlt, ref c.HrAz, ref c.DecAlt);
    }

    /// <summary>
    /// Copies the string mirrors into the controls each tick. For the editable boxes the direction
    /// depends on LoadedValuesFromASCOM: set to 1 from outside, it pushes on two ticks (1 then 2),
    /// and from 3 on the boxes become the source again.
    /// </summary>
    private void UpdateAllTextBoxes() {
      // these strings are updated in a different thread...
      // passed across real "ugly" but...
      if (LoadedValuesFromASCOM>2 || LoadedValuesFromASCOM==0) {
        TBCenterCoordinatesRAText = TBCenterCoordinatesRA.Text;
        TBCenterCoordinatesDecText = TBCenterCoordinatesDec.Text;
        TBImageSizeXText = TBImageSizeX.Text;
        TBImageSizeYText = TBImageSizeY.Text;
        TBImagePathNameText = TBImagePathName.Text;
      }
      else {
        TBCenterCoordinatesRA.Text = TBCenterCoordinatesRAText;
        TBCenterCoordinatesDec.Text = TBCenterCoordinatesDecText;
        TBImageSizeX.Text = TBImageSizeXText;
        TBImageSizeY.Text = TBImageSizeYText;
        TBImagePathName.Text = TBImagePathNameText;
      }
      // Counts up only while positive, so 0 stays 0 and never enters the push branch.
      if (LoadedValuesFromASCOM>0) LoadedValuesFromASCOM++;
      TBCenterCoordinatesDecSolved.Text = TBCenterCoordinatesDecSolvedText;
      TBCenterCoordinatesRASolved.Text = TBCenterCoordinatesRASolvedText;
      TBImageSizeXSolved.Text = TBImageSizeXSolvedText;
      TBImageSizeYSolved.Text = TBImageSizeYSolvedText;
      TBExtractedStars.Text = TBExtractedStarsText;
      TBMatchedStars.Text = TBMatchedStarsText;
      TBRotationAngle.Text = TBRotationAngleText;
      TBElongAngle.Text = TBElongAngleText;
      TBAvgStarDiam.Text = TBAvgStarDiamText;
      TBImageScale.Text = TBImageScaleText;
      TBWesternElongation.Text = TBWesternElongationText;
      TBDifference.Text = TBDifferenceText;
      TBMatchTime.Text = TBMatchTimeText;
      TBCurAltAz.Text = TBCurAltAzText;
      TBBackCntr.Text = TBBackCntrText;
      // A missing catalog overrides any other status text on every tick.
      if (!CatalogExists) TBStatus.Text = TBStatusText = "PlateSolve3 Catalogs are !NOT! found here: "+PlateSolveCatPath;
      else TBStatus.Text = TBStatusText;
      BTPlateSolve.Text = BTPlateSolveText;
      BTSyncTelescope.Text = BTSyncTelescopeText;
      BTViewWithPS3.Text = BTViewWithPS3Text;
    }

    /// <summary>
    /// Start coordinates are shown in the epoch chosen by the radio buttons; the visible boxes are
    /// written only when a config exists, and the mirrors otherwise carry the text through
    /// UpdateAllTextBoxes.
    /// </summary>
    private void DisplayStartCoordinates() {
      string S1 = "", S2 = "";
      GetTwoCoordStrings(CoorStart, RBJNow.Checked, ref S1, ref S2);
      if (Cnf != null) {
        TBCenterCoordinatesDec.Text = S2;
        TBCenterCoordinatesRA.Text = S1;
      }
      TBCenterCoordinatesDecText = S2;
      TBCenterCoordinatesRAText = S1;
    }

    /// <summary>
    /// Stores the solved centre and refreshes its display text; the caller passes the J2000 flag
    /// with the pair.
    /// </summary>
    private void SetSolvedCoordinates(double RA, double Dec, bool J2000) {
      CoorPS.HrAz   = RA;
      CoorPS.DecAlt = Dec;
      CoorPS.J2000  = J2000;
      DisplaySolvedCoordinates();
    }

    /// <summary>
    /// Only the mirrors are set; the timer moves them into the read-only boxes.
    /// </summary>
    private void DisplaySolvedCoordinates() {
      string S1 = "", S2 = "";
      GetTwoCoordStrings(CoorPS, RBJNow.Checked, ref S1, ref S2);
      TBCenterCoordinatesDecSolvedText = S2;
      TBCenterCoordinatesRASolvedText = S1;
    }

    /// <summary>
    /// Only a confirmed dialog loads the file; the header values it yields become the new starting
    /// position and field.
    /// </summary>
    private void BTBrowseToImage_Click(object sender, System.EventArgs e) {
      OpenFileDialog FD = new OpenFileDialog();
      FD.Title  = "Open Image File";
      FD.Filter = "Programs  (*.fit, *.fits, *.fts, *.jpg) |*.fit;*.fits;*.fts;*.jpg";
      FD.RestoreDirectory = true;
      if (FD.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
        GetValuesFromFitsFile(FD.FileName);
      }
    }

    /// <summary>
    /// Loads the header, then takes RA, Dec and field of view from it as starting values. A missing
    /// or negative RA (the header reader returns negative codes) or a Dec below -pi/2 becomes the
    /// negative sentinel. True comes back only when the header was read and RA and Dec fall inside
    /// the ranges tested below.
    /// </summary>
    private bool GetValuesFromFitsFile(string FileName) {
      if (System.IO.File.Exists(FileName)) {
        double ra, dec; 
        FitsHeader FH = new FitsHeader();
        TBImagePathNameText = FileName;
        TBImagePathName.Text = FileName;
        ImageFileName = FileName;
        bool rtValue = FH.GetValuesFromHeader(ImageFileName);
        if (rtValue) {
          if (FH.FitsRA >= 0.0) ra = FH.FitsRA; else ra = -12.56637061436;       
          if (FH.FitsDec >= (-PD2)) dec = FH.FitsDec; else dec = -12.56637061436;
          // Pixel width above 1 suits a value in microns; the FOV is worked out only with a
          // config, because the focal length comes from it.
          if (FH.FitsXLen > 1 && FH.FitsYLen > 1 && FH.FitsXPixelWidth > 1) {
            if (Cnf != null) {
              double XX = CalculateFOV(FH.FitsXLen, FH.FitsXPixelWidth);
              double YY = CalculateFOV(FH.FitsYLen, FH.FitsYPixelWidth);
              // CalculateFOV returns arcminutes; M2R converts them to the radians SetStartFOV
              // expects, and results of 1 arcminute or less are ignored.
              if (XX > 1.0 && YY > 1.0) SetStartFOV(XX*M2R, YY*M2R);
            }
          }
          // The starting position is replaced only when both angles are in range, and it is marked
          // as J2000.
          if (ra > 0.0 && ra < (2.0*PI) && dec >= (-PD2) && dec <= PD2) SetStartCoordinates(ra, dec, true);
          if (ra >= 0.0 && dec > (-PD2) && dec < PD2) return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Pixels times pixel width divided by 1000, over ConfigFocalLen, then into arcminutes: 1000
    /// pixels of 9 with focal length 1.0 give 9 / 1.0 * 3437.75 / 1000 = 30.9, which is arcminutes
    /// when the width is microns and the focal length metres.
    /// </summary>
    private double CalculateFOV(double XLen, double XWidth) {
      double RetVal = XLen * (XWidth/1000.0);
      RetVal = RetVal / ConfigFocalLen;
      return Math.Round(RetVal * R2M/1000.0, 1); 
    }

    /// <summary>
    /// With DoNumbers true, formats every result from PL and the solver's return values into the
    /// mirrors and the public result fields; with false, blanks them before a new solve or when the
    /// image path changes.
    /// </summary>
    private void UpdateTextBoxesWithPlateMatchInfo(bool DoNumbers) {
      if (DoNumbers) {
        SetSolvedCoordinates(psRa, psDec, true);
        SetSolvedFOV(PL.XSize, PL.YSize);
        TBImageSizeXSolvedText = Math.Round(PL.XSize * R2M, 3).ToString(); 
        TBImageSizeYSolvedText = Math.Round(PL.YSize * R2M, 3).ToString();

        TBExtractedStarsText = PL.NumPlate.ToString();
        TBMatchedStarsText = PL.NumMatched.ToString();
        MatchedStars = PL.NumMatched;
        ExtractedStars = PL.NumPlate;

        // The solved rotation is also handed to the telescope control when one exists.
        TBRotationAngleText = Math.Round(rotAngle * R2D, 3).ToString();
        if (TelCon!=null) TelCon.PlateSolveCameraAngle = rotAngle;
        
        TBElongAngleText = Math.Round(AvgElongAngle * R2D, 2).ToString() + ",  ";
        // Turns the plate elongation angle into a sky angle and its opposite, both brought into
        // 0..2pi: rotAngle 0.5 and AvgElongAngle 0.2 give pi/2 - 0.3 = 1.2708 rad (72.8 degrees)
        // and 252.8 degrees.
        double nRot = PD2 - (rotAngle - AvgElongAngle);
        while (nRot > PT2) nRot -= PT2;
        while (nRot < 0.0) nRot += PT2;
        double nRot2 = nRot + PI; 
        while (nRot2 > PT2) nRot2 -= PT2;
        while (nRot2 < 0.0) nRot2 += PT2;
        TBElongAngleText += Math.Round(nRot * R2D, 1).ToString() + "  OR " + Math.Round(nRot2 * R2D, 1).ToString();

        // Arcseconds per pixel from the solved X width: 0.009 rad * 206264.8 / 1000 pixels =
        // 1.856.
        ImageScale = CalculateImageScale();
        // Pixels times arcsec per pixel: the star size in arcsec, as the box and the ASCOM answer say.
        AvgStarDiam = AvgRMSPixels*ImageScale;
        TBAvgStarDiamText = Math.Round(AvgStarDiam, 2).ToString();
        TBImageScaleText = Math.Round(ImageScale, 4).ToString();

        // AvgAspectRatio is shown as a percentage and, multiplied by the star diameter, as an
        // elongation in arcseconds.
        Elongation = AvgAspectRatio * AvgStarDiam;
        TBWesternElongationText = Math.Round(AvgAspectRatio * 100.0, 1).ToString() + "%,     " + Math.Round(Elongation, 2).ToString() + "\"";

        // CalculateDistance brings both ends to one epoch first; GetPossibleFalseSolve later tests
        // this value against 5 degrees.
        SolveDiff = CalculateDistance(CoorStart, CoorPS);
        TBDifferenceText = Rads2Degs(SolveDiff);

        // Shown under the Match Time (Seconds) label after dividing the solver's TimeDiff by 10.
        TimeToSolve = ((double)PlateSolveClass.TimeDiff)/10.0;
        TBMatchTimeText = TimeToSolve.ToString();
        if (Cnf == null) this.BTUpdateWCS.Enabled = this.BTSyncTelescope.Enabled = false;
        else this.BTUpdateWCS.Enabled = this.BTSyncTelescope.Enabled = true;
      } 
      else {
        // Clearing the solved position to 0,0 (J2000) also clears the mirrors of the solved
        // coordinates through DisplaySolvedCoordinates.
        SetSolvedCoordinates(0.0, 0.0, true);
        TBImageSizeXSolvedText = "";
        TBImageSizeYSolvedText = "";
        TBExtractedStarsText = "";
        TBMatchedStarsText = "";
        TBRotationAngleText = "";
        TBElongAngleText = "";
        TBAvgStarDiamText = "";
        TBImageScaleText = "";
        TBWesternElongationText = "";
        TBDifferenceText = "";
        TBMatchTimeText = "";
      }
    }

    /// <summary>
    /// Solved X width in arcseconds over the X pixel count.
    /// </summary>
    private double CalculateImageScale() {
      return PL.XSize * R2S/PL.Px;
    }

    /// <summary>
    /// Works on copies; when the epochs differ, the coordinate that is not J2000 is moved back to
    /// J2000 before measuring.
    /// </summary>
    private double CalculateDistance(TelControlns.Coordinates c1, TelControlns.Coordinates c2) {
      TelControlns.Coordinates a = new TelControlns.Coordinates();
      TelControlns.Coordinates b = new TelControlns.Coordinates();
      a.HrAz = c1.HrAz; a.DecAlt = c1.DecAlt;
      b.HrAz = c2.HrAz; b.DecAlt = c2.DecAlt;
      if (c1.J2000 != c2.J2000) {
        if (c1.J2000) UnCook(b); else UnCook(a);
      }
      return Distance(a, b);
    }

    /// <summary>
    /// Great-circle distance by the spherical law of cosines: two points on Dec 0 with RA 0.1 rad
    /// apart give acos(cos 0.1) = 0.1 rad. The clamp keeps rounding from pushing Acos outside [-1,
    /// 1]; it also floors tiny separations at about 1.4e-6 rad.
    /// </summary>
    internal static double Distance(TelControlns.Coordinates c1, TelControlns.Coordinates c2) {
      double Temp = Math.Sin(c1.DecAlt) * Math.Sin(c2.DecAlt) + 
        Math.Cos(c1.DecAlt)*Math.Cos(c2.DecAlt)*Math.Cos(c1.HrAz-c2.HrAz);
      if (Temp> 0.999999999999) Temp = 0.999999999999;
      if (Temp< -0.999999999999) Temp = -0.999999999999;
      return Math.Acos(Temp);
    }

    /// <summary>
    /// The same button starts a solve when idle and cancels it while one runs.
    /// </summary>
    private void BTPlateSolve_Click(object sender, System.EventArgs e) {
      if (PlateSolveClass.PSState == 0) {
        ClickedSolve = true;
        SolveTheImage();
      }
      else {
        PlateSolveClass.KillSolve();
      }
    }

    /// <summary>
    /// Gathers inputs in order: catalog check, optional path from the text box, clearing old
    /// results, catalog location, start position, start field, then hand-off. Typed values are used
    /// only if the user released the mouse in those boxes; otherwise CoorStart and StartFOVX/Y are
    /// passed.
    /// </summary>
    internal bool SolveTheImage() {
      if (!CatalogExists) return false;
      if (GetStartFileFromTextBox) {
        ImageFileName = TBImagePathName.Text;
        TBImagePathNameText = ImageFileName;
        // The header may replace the starting position and field; a missing file only shows a
        // message and the test below then returns false.
        if (System.IO.File.Exists(ImageFileName)) GetValuesFromFitsFile(ImageFileName);
        else MyUtils.MyUtil.MessageBoxShow("Couldn't Find File "+ImageFileName+"!", "Sorry Human!", 8);
        GetStartFileFromTextBox = false;
      }
      if (System.IO.File.Exists(ImageFileName)) {
        PossibleFalseSolve = 0;
        UpdateTextBoxesWithPlateMatchInfo(false);
        SRSLib.MatchLib.SetCatalogLocation(PlateSolveCatPath);
        if (GetStartLocationFromTextBoxes) {
          psRa  = Time2Rads(TBCenterCoordinatesRAText);
          psDec = Degs2Rads(TBCenterCoordinatesDecText);
          // Time2Rads and Degs2Rads return 0.0 for text that does not start numerically, so a zero
          // RA or Dec means unusable input; the sentinel is sent and the flag stays set so the
          // next solve reads the boxes again.
          if (psRa < 0.00001 || Math.Abs(psDec) < 0.000001) {
            psRa = -12.56637061436;
            psDec = -12.56637061436;
          }
          else {
            // Typed coordinates are read in the epoch chosen by the radio buttons.
            SetStartCoordinates(psRa, psDec, !RBJNow.Checked);
            GetStartLocationFromTextBoxes = false;
          }
        }
        else {
          psRa  = CoorStart.HrAz;
          psDec = CoorStart.DecAlt;
        }
        if (GetStartFOVFromTextBoxes) {
          try {
            // Boxes hold arcminutes; a failed parse gives negative infinity, which fails the test
            // below, and sizes of 1 arcminute or less are rejected too.
            double FovX = MyConvertToDouble(TBImageSizeX.Text)*M2R;
            double FovY = MyConvertToDouble(TBImageSizeY.Text)*M2R;
            if (FovX > M2R && FovY > M2R) { 
              psFovX = FovX;
              psFovY = FovY;     
              SetStartFOV(FovX, FovY);
            }
            else {
              psFovX = -12.56637061436;
              psFovY = -12.56637061436;
            }
          }
          catch {
            psFovX = -12.56637061436;
            psFovY = -12.56637061436;
          }
          GetStartFOVFromTextBoxes = false;
        }
        else {
          psFovX = StartFOVX;
          psFovY = StartFOVY;
        }

        // Cleared before the hand-off so a result from the previous image cannot be read as this
        // one.
        PlateSolveClass.SolveResult = false;
        PlateSolveClass.SetUpStartingValues(ImageFileName, psFovX, psFovY, psRa, psDec, rotAngle, PL);
        // A solve already in progress keeps its state; the new starting values were still handed
        // over.
        if (PlateSolveClass.PSState == 0) PlateSolveClass.PSState = 1;

        return true;
      }
      return false;
    }

    internal int GTmrCnt() {
      return TmrCnt;
    }

    /// <summary>
    /// Runs every 250 ms on the form's thread. It applies WCS requests and colour changes, counts
    /// down a pending close, updates button states and the current alt/az, reacts to the solver
    /// state, and ends by copying the mirrors into the controls.
    /// </summary>
    private void timer1_Tick(object sender, System.EventArgs e) {
      if (InTimer) return;
      InTimer = true;
      if (UpdateWCS) {
        UpdateWCS = false;
        UpdatedWCSSuccessfully = UpdateFitsHeaderWithWCS();
      }
      try {
        if (TelCon!=null && MyAllRed != TelCon.AllRed) {
          MyAllRed = TelCon.AllRed;
          if (TelCon.AllRed) AllRedC.MakeAllRed(); else AllRedC.RestoreColors();
        }
        if (cs != null) {
          if (cs.Changed) { //check for changed colors...
            cs.Changed = false;
            FGTextColor = cs.FGTextColor;
            BGTextColor = cs.BGTextColor;
            FGTextBoxColor = cs.FGTextBoxColor;
            BGTextBoxColor = cs.BGTextBoxColor;
            FGButtColor = cs.FGButtColor;
            BGButtColor = cs.BGButtColor;
            FGWinColor = cs.FGWinColor;
            BGWinColor = cs.BGWinColor;
            FGGroupBoxColor = cs.FGGroupBoxColor;
            BGGroupBoxColor = cs.BGGroupBoxColor;
            FGCheckBoxColor = cs.FGCheckBoxColor;
            BGCheckBoxColor = cs.BGCheckBoxColor;
            UpdateColors();
          }     //end of check for changed colors...
        }


        TmrCnt++;
        // ClosePS3InSecs loads this counter; the close fires on the tick that brings it to zero.
        if (CloseMeIn>0) {
          CloseMeIn--;
          if (CloseMeIn == 0) ClosePS3();
        }
        if (TmrCnt == 20) {
          TmrCnt++;
        }
        if (PlateSolveClass.Solving()) BTPlateSolveText = "Solving.. Cancel";
        else BTPlateSolveText = "PlateSolve Start";
        if (System.IO.File.Exists(ImageFileName)) BTViewWithPS3.Enabled = true; else BTViewWithPS3.Enabled = false;
        // WCS update and telescope sync are offered only with a config and a successful solve.
        if (Cnf != null) this.BTUpdateWCS.Enabled = this.BTSyncTelescope.Enabled = PlateSolveClass.SolveResult;   
        else this.BTUpdateWCS.Enabled = this.BTSyncTelescope.Enabled = false;
        // The solved centre is moved to the current epoch, its hour angle found from local
        // sidereal time, and RaDec2AltAz then writes altitude into DecAlt and azimuth into HrAz of
        // NowC.
        if (PlateSolveClass.SolveResult) {
          TelControlns.Coordinates NowC = new TelControlns.Coordinates();
          NowC.HrAz = CoorPS.HrAz;
          NowC.DecAlt = CoorPS.DecAlt;
          if (CoorPS.J2000) Cook(NowC);
          RaDec2AltAz(GetHourAngle(NowC.HrAz, 0, ConfigLongitude*D2R), NowC.DecAlt, ConfigLatitude*D2R, NowC);
          TBCurAltAzText = "Al="+Rads2Degs(NowC.DecAlt)+"  Az="+Rads2Degs(NowC.HrAz);
          // Refraction raises the apparent altitude before the air mass is worked out.
          double Altitude = NowC.DecAlt + Refraction(NowC.DecAlt, ConfigSitePressure, ConfigSiteTemperature);
          // sec z from the refracted altitude, then X = sec z (1 - 0.0012 (sec^2 z - 1)): at 30
          // degrees sec z = 2 and X = 2 * (1 - 0.0036) = 1.993. Below 5 degrees the text reports
          // only that air mass exceeds 10.
          double VirtSecZ = 1.0 / Math.Cos(PD2-Altitude);
          double AirMass = Math.Round(VirtSecZ*(1.0-0.0012*(VirtSecZ*VirtSecZ-1.0)), 3);
          if (Altitude<(5.0*D2R)) TBCurAltAzText += "  AirMass is > 10"; 
          else TBCurAltAzText += "  AirMass=" + AirMass.ToString();
        }
        TBBackCntrText = PlateSolveClass.BGCntr.ToString();

        // Failure states are reported once and reset to 0; states 3 and 13 carry finished results.
        if (PlateSolveClass.PSState != 0) {
          if (PlateSolveClass.PSState == -1) { 
            TBStatusText = "PlateSolve Failed!"+PlateSolveClass.FailedPSResult+" :-(";
            PlateSolveClass.PSState = 0;
          }
          else if (PlateSolveClass.PSState == -2) { 
            TBStatusText = "PlateSolve Failed! (GetAngle)"+PlateSolveClass.FailedPSResult+" :-(";
            PlateSolveClass.PSState = 0;
          }
          else if (PlateSolveClass.PSState == 1 || PlateSolveClass.PSState == 11) {
            TBStatusText = "PlateSolve Starting.";
          }
          else if (PlateSolveClass.PSState == 2 || PlateSolveClass.PSState == 12) {
            TBStatusText = "PlateSolve Working....";
          }
          else if (PlateSolveClass.PSState == 3 || PlateSolveClass.PSState == 13) {
            // PL is replaced with the solver's plate list, so everything reading PL after this
            // sees the new solve.
            PlateSolveClass.GetReturnValues(ImageFileName, ref psFovX, ref psFovY, ref psRa, ref psDec, ref rotAngle,
              ref AvgElongAngle, ref AvgRMSPixels, ref AvgAspectRatio, ref PL);
            UpdateTextBoxesWithPlateMatchInfo(true);
            PlateSolveClass.PSState = 0;
            // PSState returns to 0 before the false-solve check; LoadedReturnValues is set only
            // after it, so GetSolvingState reports 1 once PossibleFalseSolve is final.
            GetPossibleFalseSolve(true);
            LoadedReturnValues = true;
            // Both bits give the combined warning, bit 1 alone the field-size warning, bit 2 alone
            // the position warning.
            if (PossibleFalseSolve > 0) {
              if ((PossibleFalseSolve & 1) > 0) {
                if ((PossibleFalseSolve & 2) > 0) {
                  TBStatusText = "PlateSolve Done, Success! Possible False Solve (starting FOV AND Position is off by more than 5 deg's)";
                }
                else {
                  TBStatusText = "PlateSolve Done, Success! Possible False Solve (starting FOV is different than matched FOV)";
                }
              }
              else {
                TBStatusText = "PlateSolve Done, Success! Possible False Solve (Position Offset more than 5 deg's!)";
              }
            }
            else TBStatusText = "PlateSolve Done, Success! ";
            // ClickedSolve is cleared here so each button press shows at most one dialog.
            if (ClickedSolve) {
              ClickedSolve = false;
              if (PossibleFalseSolve > 0) {
                if ((PossibleFalseSolve & 1) > 0) {
                  if ((PossibleFalseSolve & 2) > 0) {
                    MyUtils.MyUtil.MessageBoxShow("PlateSolve Done, Success! Possible False Solve (starting FOV AND Position is off by more than 5 deg's)", 
                      "PlateSolve Done, Success! Possible False Solve (starting FOV AND Position is off by more than 5 deg's)", 8);
                  } else {
                    MyUtils.MyUtil.MessageBoxShow("This may have been a False Solve! The Starting and Ending Image Size is different!",
                      "This may have been a False Solve! The Starting and Ending Image Size is different!", 8);
                  }
                } else {
                  MyUtils.MyUtil.MessageBoxShow("This may have been a False Solve! (Position Offset more than 5 deg's!)",
                    "This may have been a False Solve! (Position Offset more than 5 deg's!", 8);
                }
              }
            }
          }
          else UpdateTextBoxesWithPlateMatchInfo(true);
        }
      }
      catch (Exception eXc) {
        // Any exception in the tick is shown in a message box and the tick carries on to the
        // text-box update.
        MyUtils.MyUtil.MessageBoxShow("Exc="+eXc.Message, "", 8);
      }
      // Runs even after an exception, and InTimer is released after it so the next tick can start.
      UpdateAllTextBoxes();
      InTimer = false;
    }
    /// <summary>
    /// On Linux the special folder alone is returned, or an empty string if null; elsewhere a
    /// subfolder is appended.
    /// </summary>
    internal static string ProgramPath {
      get {
        if (DoPlateSolve.IsLinux) {
          string s = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
          return s ?? "";
        }
        else {
          string s = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
          return s +"\\CymeRa\\CalreBex\\"; 
        } 
      }
    } 

    // Refraction will actually go find it....
    internal double Refraction(double altitude, double SitePress, double SiteTemp) {
      // 0.750062 converts hectopascals to millimetres of mercury, the unit the 767.6 in the
      // scaling below is written in.
      SitePress = SitePress*0.750062;  // mm/hg ???
      altitude = R2D*altitude;         // degrees
      if(altitude<0.0) altitude = 0.0; // This formula is for star altitudes only!   
      double rv;
      double a = (altitude + (90.0-altitude)*10.3/(95.11*(altitude+5.11)))*PI/180.0;
      rv = 1.02/Math.Tan(a)/60;                              
      rv = rv * (SitePress/767.6) * (283/(273.15+SiteTemp));   // help from wiki..... http://en.wikipedia.org/wiki/Atmospheric_refraction
      RefractAmt = rv * PlateSolve3.D2R;              
      return RefractAmt;
    } 

    /// <summary>
    /// The dtd argument is not used; sidereal time is taken for the present moment. HA is local
    /// sidereal time minus RA, lifted by 2pi until it is not negative, so with both inputs in
    /// 0..2pi the result lands in 0..2pi.
    /// </summary>
    internal double GetHourAngle(double Ra, long dtd, double Longitude) {
      double st = SiderealTime(Longitude, 0);
      double HA = st - Ra;
      while (HA<0.0) HA += PT2;
      return HA;
    }

    /// <summary>
    /// Julian Day at 0h UT of the current UTC date (shifted back by dtd ticks), then Greenwich mean
    /// sidereal time in hours, turned to radians, plus the east-positive longitude in radians, and
    /// wrapped into [0, 2pi). It also stores the centuries since J2000 in CenturiesSince.
    /// </summary>
    internal static double SiderealTime(double Longitude, long dtd) {
      DateTime dt = DateTime.UtcNow;
      dt = dt.AddTicks(-dtd);
      double year  = dt.Year;
      double month = dt.Month;
      double day   = dt.Day;
      // January and February count as months 13 and 14 of the previous year so the leap day falls
      // at the end of the counted year.
      if(month<=2.0) {
        year--;
        month += 12.0;
      }

      double A = Math.Floor(year/100.0);
      double B = 2 - A + Math.Floor(A/4);
      double C = Math.Floor(365.25*year);
      double D = Math.Floor(30.6001*(month+1));
      // For the first day of January in the year 2000 this gives -13 + 730134 + 1 + 428 +
      // 1720994.5 = 2451544.5, half a day before the J2000 Julian Day.
      double JD = B + C + day + D + 1720994.5;
      double ut = dt.Hour + dt.Minute / 60.0 + dt.Second / 3600.0 + dt.Millisecond / 1000.0 / 3600.0;
      double TU = (JD - 2451545.0) / 36525.0;
      CenturiesSince = TU;
      double gst = 6.697374558 + (2400.051336*TU) + (0.000025862*(TU * TU)) + ut*1.0027379093;     
      gst = gst * H2R;
      gst = gst + Longitude;
      while (gst<0.0) gst += PT2;
      while (gst >= PT2) gst -= PT2;
      return gst;
    }

    /// <summary>
    /// hr is the hour angle and lat the latitude, both in radians; altitude goes into C.DecAlt and
    /// azimuth, from north through east in 0..2pi, into C.HrAz. An object south of the zenith on
    /// the meridian (hr 0, Dec below latitude) gets den &lt; 0 and cab = 0, so azimuth pi.
    /// </summary>
    internal void  RaDec2AltAz(double hr, double de, double lat, TelControlns.Coordinates C) {
      double sdec, cdec, shr, chr, slat, clat,som;

      slat = Math.Sin(lat);
      clat = Math.Cos(lat);
      shr  = Math.Sin(hr);
      chr  = Math.Cos(hr);
      sdec = Math.Sin(de);
      cdec = Math.Cos(de);

      // sin(alt) = sin(Dec) sin(lat) + cos(Dec) cos(H) cos(lat); the atan form below is asin
      // written without calling Asin.
      som  = sdec*slat + cdec*chr*clat;
      if ((1- som*som)>0.0) 
        som = Math.Atan(som/Math.Sqrt(1-som*som));
      else 
        som = Math.Sin(som)*1.57079633;
      C.DecAlt = som;

      // Azimuth comes from atan(cab/den) with pi added when den is negative, which moves the angle
      // into the right half-plane.
      double den = clat*sdec - slat*cdec*chr;
      double cab = -cdec*shr;
      if (den == 0.0) {
        som = Math.Sin(cab)*1.57079633;
      }
      else {
        som = Math.Atan(cab/den);
        if (den<0.0) som += 3.14159265;
      }
      if (som < 0.0) som = som + 6.2831853;
      C.HrAz = som;
    }

    /// <summary>
    /// Writes the solved J2000 centre, reference pixel at the image centre, degrees per pixel and
    /// rotation into the file's header. Each keyword is replaced in place or inserted before END in
    /// memory; WriteHeader then puts the result on disk. A failing keyword makes the result false,
    /// but the following keywords and the write are still attempted.
    /// </summary>
    private bool UpdateFitsHeaderWithWCS() {
      FitsHeader FH = new FitsHeader();  
      bool FHValid = FH.GetValuesFromHeader(ImageFileName);
      bool AllGood = true;
      if (FH.OpenHeader(ImageFileName)) {
        double ra = CoorPS.HrAz;
        double dec = CoorPS.DecAlt;
        // The RA text becomes a quoted, space-separated hours string; Dec gets an explicit plus
        // sign when not negative.
        string sra = "'"+Rads2Timedp(ra)+"'";
        string ode = "+";
        if (CoorPS.DecAlt < 0.0) ode = "";
        string sde = "'"+ode+Rads2Degs(dec)+"'";
        sde = sde.Replace(":", " "); sra = sra.Replace(":", " ");
        AllGood &= FH.AddLineToHeader("OBJCTRA",   sra,      "J2000 RA Hrs, By CalreBex and PlateSolve3");
        AllGood &= FH.AddLineToHeader("OBJCTDEC",  sde,      "J2000 Dec, By CalreBex and PlateSolve3");
        AllGood &= FH.AddLineToHeader("CRVAL1",    (CoorPS.HrAz*R2D).ToString(),   "J2000 RA Degs, By CalreBex and PlateSolve3");
        AllGood &= FH.AddLineToHeader("CRVAL2",    (CoorPS.DecAlt*R2D).ToString(), "J2000 Dec, By CalreBex and PlateSolve3");
        AllGood &= FH.AddLineToHeader("CRPIX1",    ((double)FH.FitsXLen/2.0).ToString(),        "Center of ImageX By CalreBex");
        AllGood &= FH.AddLineToHeader("CRPIX2",    ((double)FH.FitsYLen/2.0).ToString(),        "Center of ImageY By CalreBex"); 
        // ImageScale is arcseconds per pixel; dividing by 3600 gives degrees per pixel, used for
        // both axes.
        AllGood &= FH.AddLineToHeader("CDELT1",    (ImageScale/3600.0).ToString(), "RA Degs per Pixel By CalreBex");
        AllGood &= FH.AddLineToHeader("CDELT2",    (ImageScale/3600.0).ToString(), "Dec Degs per Pixel By CalreBex");
        AllGood &= FH.AddLineToHeader("CROTA1",    Math.Round(rotAngle*R2D, 3).ToString(), "Image Angle Degs By CalreBex");
        AllGood &= FH.WriteHeader(ImageFileName);
      }
      else {
        return false;
      }
      return AllGood;
    }
    /// <summary>
    /// Opening with FileShare.None fails with an IOException while another handle holds the file;
    /// other exception types, such as a denied permission, are not caught here.
    /// </summary>
    internal static bool IsFileLocked(System.IO.FileInfo file) {
      System.IO.FileStream stream = null;
      try {
        stream = file.Open(System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
      }
      catch (System.IO.IOException) {
        return true;
      }
      finally {
        if (stream != null) stream.Close();
      }
      return false;
    }

    /// <summary>
    /// Radians to signed "HH:MM:SS.s" hours text: 1.0 rad is 3.8197 h, giving 3 h, 49 min and 10.99
    /// s, shown as "03:49:11.0". Seconds that round up to 60.0 carry into the minutes, and 24 hours
    /// wraps to 0; the number text uses the thread's culture.
    /// </summary>
    internal static string Rads2Timedp(double ts) {
      string sr, sm, ss;
      if (ts < 0.0) {
        ts = -ts;
        sr = "-";
      }
      else sr = "";
      while (ts>PT2) ts -= PT2;
      double RA = Math.Floor(ts * R2H);
      double MI = Math.Floor(((ts*R2H)-RA)*60.0);
      if (MI > (59.99999)) {
        MI = 0.0;
        RA++;
      }
      double SE = ((ts*R2H*60.0) - (RA*60.0) - MI);
      double se1 = SE = SE*60;
      SE = Math.Round(SE, 1);
      if (SE >= 60.0) {
        SE = 0.0;
        MI++;
        if (MI > 59) {
          MI = 0;
          RA++;
        }
        if (RA >= 24) RA = 0;
      }
      if (RA < 10.0) sr += "0";
      sr += Convert.ToString(RA);
      sr += ":";
      if (MI < 10.0) sm = "0"; else sm = "";
      sm += Convert.ToString(MI);
      sm += ":";
      if (SE < 10.0) ss = "0"; else ss = "";
      ss += Convert.ToString(SE);
      // Whole seconds get ".0" appended so every result shows one decimal.
      if (SE == Math.Floor(SE)) ss += ".0";
      return (sr+sm+ss);
    }
    /// <summary>
    /// Radians to "DD:MM:SS.s" degrees, with a leading space for positive values so signed and
    /// unsigned results line up: 0.5 rad is 28.6479 degrees, shown as " 28:38:52.4". Seconds
    /// rounding to 60 carry into minutes and degrees.
    /// </summary>
    internal static string Rads2Degsdp(double ds) {
      string sr, sm, ss;
      if (ds < 0.0) {
        ds = -ds;
        sr = "-";
      }
      else sr = " ";
      ds = ds % PT2;
      double DE = Math.Floor(ds * R2D);
      double MI = Math.Floor(((ds * R2D) - DE) * 60.0);
      if (MI > (59.99999)) {
        MI = 0.0;
        DE++;
      }
      double SE = ((ds * R2D * 60.0) - (DE * 60.0) - MI);
      SE = Math.Round(SE*60, 1);
      if (SE > 59.99999) {
        SE = 0.0;
        MI++;
        if (MI > (59.99999)) {
          MI = 0.0;
          DE++;
        }
      }
      if (DE < 10.0) sr += ("0");
      sr += (Convert.ToString(DE));
      sr += (":");
      if (MI < 10.0) sm = "0"; else sm = "";
      sm += Convert.ToString(MI);
      sm += (":");
      if (SE < 10.0) ss = "0"; else ss = "";
      ss += Convert.ToString(SE);
      // Whole seconds such as "07" get ".0" so all outputs carry a decimal.
      if (ss.Length < 3) ss += ".0";
      return (sr+sm+ss);
    }
    /// <summary>
    /// Like Rads2Degsdp but seconds are rounded to whole numbers and positive values get no leading
    /// space; used for separations, alt/az text and the Dec header value.
    /// </summary>
    internal static string Rads2Degs(double ds) {
      string sr, sm, ss;
      if (ds < 0.0) {
        ds = -ds;
        sr = "-";
      }
      else sr = ("");
      while (ds>PT2) ds -= PT2;
      double DE = Math.Floor(ds * R2D);
      double MI = Math.Floor(((ds * R2D) - DE) * 60.0);
      if (MI > (59.99999)) {
        MI = 0.0;
        DE++;
      }
      double SE = ((ds * R2D * 60.0) - (DE * 60.0) - MI);
      SE = Math.Round(SE*60.0, 0);
      if (SE > 59.99999) {
        SE = 0.0;
        MI++;
        if (MI > (59.99999)) {
          MI = 0.0;
          DE++;
        }
      }

      if (DE < 10.0) sr += ("0");
      sr += (Convert.ToString(DE));
      sr += (":");
      if (MI < 10.0) sm = "0"; else sm = "";
      sm += Convert.ToString(MI);
      sm += (":");
      if (SE < 10.0) ss = "0"; else ss = "";
      ss += Convert.ToString(SE);
      return (sr+sm+ss);
    }
    /// <summary>
    /// Parses degrees as "D", "D:M" or "D:M:S" with space, comma, colon or semicolon between parts,
    /// returning radians. The first part must pass StringIsNum, else 0.0 is returned. The sign is
    /// taken from the text, so "-0:30" yields -0.5 degrees even though "-0" converts to 0;
    /// "-12:30:00" gives -12.5 degrees, -0.21817 rad.
    /// </summary>
    internal static double Degs2Rads(string degs) {
      bool Neg = false;
      string delims = " ,:;";
      char[] dl = delims.ToCharArray();
      string [] Bits = null;
      Bits = degs.Split(dl, 3);
      if (!StringIsNum(Bits[0])) return 0.0; 
      double Degs = MyConvertToDouble(Bits[0]);
      // The magnitude is made positive so minutes and seconds add to it, and the sign is applied
      // once at the end.
      if (Bits[0].StartsWith("-")) {
        Degs = -Degs;
        Neg = true;
      }
      if (Bits[0].StartsWith("+")) Bits[0] = Bits[0].Replace("+", "");
      if (Bits.GetLength(0) > 1) {
        double Mins = MyConvertToDouble(Bits[1]);
        if (Bits.GetLength(0) > 2) {
          double Secs = MyConvertToDouble(Bits[2]);
          Degs = (Degs+Mins/60.0+Secs/3600.0)*D2R;
          if (Neg) Degs = -Degs;
          return Degs;
        }
        Degs = (Degs+Mins/60.0)*D2R; // comes in degs/mins
        if (Neg) return -Degs; else return Degs;
      }
      if (Neg) return -Degs*D2R; else return Degs*D2R; // comes in decimal degs
    }
    /// <summary>
    /// Same parsing as Degs2Rads but in hours, multiplied by H2R: "05:30:00" is 5.5 h, 1.43990 rad.
    /// </summary>
    internal static double Time2Rads(string time) {
      bool Neg = false;
      string delims = " ,:;";
      char[] dl = delims.ToCharArray();
      string [] Bits = null;
      Bits = time.Split(dl, 3);
      if (!StringIsNum(Bits[0])) return 0.0; 
      double Hrs = MyConvertToDouble(Bits[0]);
      if (Bits[0].StartsWith("-")) {
        Hrs = -Hrs;
        Neg = true;
      }
      if (Bits[0].StartsWith("+")) Bits[0] = Bits[0].Replace("+", "");
      if (Bits.GetLength(0) > 1) {
        double Mins = MyConvertToDouble(Bits[1]);
        if (Bits.GetLength(0) > 2) {
          double Secs = MyConvertToDouble(Bits[2]);
          Hrs = (Hrs+Mins/60.0+Secs/3600.0)*H2R;
          if (Neg) Hrs = -Hrs;
          return Hrs;
        }
        Hrs = (Hrs+Mins/60.0)*H2R; // comes in hrs/mins
        if (Neg) return -Hrs; else return Hrs;
      }
      if (Neg) return -Hrs*H2R; else return Hrs*H2R; // comes in decimal hrs
    }
    /// <summary>
    /// True only for a non-empty string made of digits, '+', '-' and '.'; "1e3" and "12,5" are
    /// rejected.
    /// </summary>
    internal static bool StringIsNum(string s) {
      if (s.Length < 1) return false;
      for (int CIdx = 0; CIdx < s.Length; CIdx++) 
        if (!IsNum(s[CIdx])) return false;
      return true;
    }
    /// <summary>
    /// Accepts the characters from '0' to ';', which are the digits plus ':' and ';', along with
    /// '-', '.' and space; '+' and ',' are rejected.
    /// </summary>
    private static bool IsNumOrDelim(char c) {
      if (c > ';') return false;
      else if (c == '-') return true;
      else if (c == '.') return true;
      else if (c == ' ') return true;
      else if (c < '0') return false;
      return true;
    }
    internal static bool StringIsDegs(string s) {
      if (s.Length < 1) return false;
      for (int CIdx = 0; CIdx < s.Length; CIdx++) 
        if (!IsNumOrDelim(s[CIdx])) return false;
      return true;
    }
    /// <summary>
    /// Ranges are checked after the listed signs, so only '-', '+', '.' and '0' to '9' pass.
    /// </summary>
    private static bool IsNum(char c) {
      if (c > '9') return false;
      else if (c == '-') return true;
      else if (c == '+') return true;
      else if (c == '.') return true;
      else if (c < '0') return false;
      return true;
    }
    /// <summary>
    /// Rewrites both '.' and ',' to the current culture's decimal separator before parsing, so
    /// "1.5" and "1,5" both read as 1.5. Surrounding whitespace and line breaks are removed; text
    /// that still does not parse yields negative infinity rather than an exception.
    /// </summary>
    internal static double MyConvertToDouble(string s) {
      string DecPoint = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
      double RetVal = double.NegativeInfinity;
      if (DecPoint == ".") s = s.Replace(",", ".");
      else if (DecPoint == ",") s = s.Replace(".", ",");
      s = s.Trim();
      s = s.Replace("\r", "");
      s = s.Replace("\n", "");
      try {
        RetVal = Convert.ToDouble(s);
      }
      catch {
        return RetVal;
      }
      return RetVal;
    }
    //now for coord stuff....
    internal void FullyCookFrom2000toNow(double RAI, double DEI, ref double RAO, ref double DEO) {
      DateTime J2000dt = new DateTime(2000, 1, 1);     
      DateTime NowDT;
      NowDT = DateTime.Now;
      TelControlns.Coordinates M = new TelControlns.Coordinates();
      M.HrAz = RAI; M.DecAlt = DEI;      
      // CenturiesSince is zero only before the first sidereal-time call; the call here fills it
      // and its return value is discarded.
      if (CenturiesSince== 0) SiderealTime(ConfigLongitude, 0);
      Precess(M, M, J2000dt, NowDT);
      Nutate(M, CenturiesSince);       
      Aberrate(M, CenturiesSince);
      RAO = M.HrAz; DEO = M.DecAlt;
    }
    /// <summary>
    /// Approximates the reverse of FullyCookFrom2000toNow: the aberration plus nutation shift is
    /// worked out at the given current-epoch position, its negative is kept in L, the position is
    /// precessed back to J2000, and L is added to it.
    /// </summary>
    internal void UnCookFromNowTo2000(double RAI, double DEI, ref double RAO, ref double DEO) {
      DateTime J2000dt = new DateTime(2000, 1, 1);     
      DateTime NowDT = DateTime.Now;
      TelControlns.Coordinates M = new TelControlns.Coordinates();
      TelControlns.Coordinates L = new TelControlns.Coordinates();
      M.HrAz = RAI; M.DecAlt = DEI;      
      L.HrAz = RAI; L.DecAlt = DEI;      
      if (CenturiesSince== 0) SiderealTime(ConfigLongitude, 0);
      Aberrate(L, CenturiesSince);      
      Nutate(L, CenturiesSince);        
      L.HrAz = M.HrAz -L.HrAz;
      L.DecAlt = M.DecAlt - L.DecAlt;
      Precess(M, M, NowDT, J2000dt);
      RAO = M.HrAz+L.HrAz; DEO = M.DecAlt+L.DecAlt;
    }
    // now for routines that come out of Meeus book ....

    // note, will not do the correct wrap when it is > 360.... simple for plus side (Usually)
    // but if you get the same for any reason.. your minus angle won't convert correctly..
    internal static void Precess(TelControlns.Coordinates Start, TelControlns.Coordinates Now, DateTime time1, DateTime time2) {
      //Astronomical Algorithms by Jean Meeus, Second Edition
      double r0 = Start.HrAz;
      // Rigorous precession between the dates of time1 and time2 using the zeta, z and theta
      // angles in arcseconds, turned into radians. T is centuries from J2000 to time1 and t the
      // centuries between the two dates; for t = 0.25 zeta is about 576.6 arcseconds, 0.00280 rad.
      // The result goes into Now, with RA wrapped into 0..2pi.
      double d0 = Start.DecAlt;
      double year  = time1.Year;
      double month = time1.Month;
      double day   = time1.Day;
      if(month<=2.0) {
        year--;
        month += 12.0;
      }
      double A  = Math.Floor(year/100.0);
      double B  = 2 - A + Math.Floor(A/4);
      double C  = Math.Floor(365.25*year);
      double D  = Math.Floor(30.6001*(month+1));
      double jd1 = B + C + day + D + 1720994.5;

      year   = time2.Year;
      month  = time2.Month;
      day    = time2.Day;
      if(month<=2.0) {
        year--;
        month += 12.0;
      }
      A  = Math.Floor(year/100.0);
      B  = 2 - A + Math.Floor(A/4);
      C  = Math.Floor(365.25*year);
      D  = Math.Floor(30.6001*(month+1));
      double jd2 = B + C + day + D + 1720994.5;

      double T = (jd1 - 2451545.0)/36525.0;
      double T2 = T*T;
      double t = (jd2 - jd1)/36525.0;
      double t2 = t*t;
      double t3 = t2*t;

      double zeta1  = (2306.2181 + 1.39656*T - 0.000139*T2)*t + (0.30188 - 0.000344*T)*t2 + 0.017988*t3;
      zeta1  *= AS2R;
      double zee1   = (2306.2181 + 1.39656*T - 0.000138*T2)*t + (1.09468 + 0.000066*T)*t2 + 0.018203*t3;
      zee1   *= AS2R;
      double theta1 = (2004.3109 - 0.8533*T - 0.000217*T2)*t - (0.42665 + 0.000217*T)*t2 - 0.041833*t3;
      theta1 *= AS2R;
      // A, B and C are the components of the rotated unit vector; A and B fix the new RA through
      // Atan2, and C is the sine of the new Dec.
      A = Math.Cos(d0) * Math.Sin(r0+zeta1);
      B = Math.Cos(theta1) * Math.Cos(d0) * Math.Cos(r0+zeta1) - Math.Sin(theta1) * Math.Sin(d0);
      C = Math.Sin(theta1) * Math.Cos(d0) * Math.Cos(r0+zeta1) + Math.Cos(theta1) * Math.Sin(d0);

      Now.HrAz = Math.Atan2(A, B) + zee1;  
      if (Now.HrAz< 0.0) Now.HrAz += PT2;         // 0.0 to 2_PI
      if (Now.HrAz > PT2) Now.HrAz -= PT2;    // san check...
      Now.DecAlt = Math.Asin(C);                  // -pi_2 to pi_2
    }
    /// <summary>
    /// NutationConst gives the nutation in longitude (NC.HrAz) and obliquity (NC.DecAlt) in
    /// radians. Below 1.54 rad of Dec the first-order RA and Dec formulas are applied; nearer the
    /// poles, where tan(Dec) grows large, the position is rotated to ecliptic coordinates with -ob,
    /// shifted in longitude and rotated back with the nutated obliquity.
    /// </summary>
    internal static void Nutate(TelControlns.Coordinates c, double T) {
      TelControlns.Coordinates NC = new TelControlns.Coordinates();
      double ob = Obliquity(T);                       // only need ob
      ob = Obliquity(T);                              // ... TWICE !!!!
      NutationConst(T, NC);                           // deltaPsi, deltaEpsilon, epsilon
      if (Math.Abs(c.DecAlt) < 1.54) {
        double obcos = Math.Cos(ob);
        double obsin = Math.Sin(ob);
        double coscap = Math.Cos(c.HrAz);
        double sincap = Math.Sin(c.HrAz);
        c.HrAz += (obcos + obsin*sincap*Math.Tan(c.DecAlt))*NC.HrAz;
        c.HrAz -= coscap*Math.Tan(c.DecAlt)*NC.DecAlt;
        c.DecAlt += obsin*coscap*NC.HrAz + sincap*NC.DecAlt;
      }
      else {
        EclToEqu(c.HrAz, c.DecAlt, -ob, c);
        EclToEqu(c.HrAz+NC.HrAz, c.DecAlt, (ob)+NC.DecAlt, c);
      }
    }
    /// <summary>
    /// Ecliptic longitude and latitude to RA and Dec for obliquity Obl, written into c; called with
    /// a negative obliquity the same formulas rotate RA and Dec to ecliptic coordinates.
    /// </summary>
    private static void EclToEqu (double l, double b, double Obl, TelControlns.Coordinates c) {
      double eps = Math.Sin(Obl);
      double cps = Math.Cos(Obl);
      double sl = Math.Sin(l);
      double cl = Math.Cos(l);
      double sb = Math.Sin(b);
      double cb = Math.Cos(b);
      c.HrAz = Math.Atan2(cb*sl*cps - sb*eps, cb*cl);
      if (c.HrAz< 0.0) c.HrAz += PT2;        // 0.0 to 2_PI
      c.DecAlt = Math.Asin(sb*cps + cb*eps*sl);               // pi_2 to -pi_2
    }
    /// <summary>
    /// Mean obliquity from an 11-term polynomial in units of 10000 years; coefficients are
    /// arcseconds, so at T = 0 the result is 84381.448 arcseconds, converted to radians.
    /// </summary>
    private static double Obliquity(double T) {
      double U = T /100.0;
      return EvalPoly(OblPoly, 10, U)*S2R;
    }
    private static double [] OblPoly = new double [] {
               84381.448, -4680.93, -1.55, 1999.25, -51.38, -249.67, -39.05, 7.12, 27.87, 5.79, 2.45} ;
    /// <summary>
    /// Reduces into [0, 2pi) for negative inputs too: -1 becomes -1 + 2pi = 5.283.
    /// </summary>
    private static double modpi2(double x) {
      return (x - Math.Floor(x/PT2)*PT2);
    }
    /// <summary>
    /// Each set holds degrees for powers 0 to 3 of T in Julian centuries; NutationConst evaluates
    /// them with EvalPoly and n = 3.
    /// </summary>
    private static double [] POm = new double [] {125.0445222, -1934.1362608, 0.00207833, 0.000002220};
    private static double [] PMMoon = new double [] {134.9629814, 477198.8673981, 0.0086972, 1.0/56250};
    private static double [] PMSun = new double [] {357.5277233,  35999.05034, -0.0001603, -0.00000333};
    private static double [] PF = new double [] {93.2719103, 483202.0175381, -0.0036825, 1.0/327270};
    private static double [] PD = new double [] {297.8503631, 445267.11148, -0.0019142, 1.0/189474};
    /// <summary>
    /// Horner evaluation of P[0] + P[1]x + ... + P[n]x^n, so P must hold n + 1 values: P = {1, 2,
    /// 3}, n = 2, x = 2 gives 3*2+2 = 8, then 8*2+1 = 17.
    /// </summary>
    private static double EvalPoly(double [] P, int n, double x) {
      double Ret = P[n];
      while (n-- > 0) Ret = Ret*x + P[n];
      return Ret;
    }
    /// <summary>
    /// Sums the periodic terms of the nutation series, coefficients in arcseconds with their
    /// T-dependent parts, into c.HrAz (longitude) and c.DecAlt (obliquity), then converts both to
    /// radians.
    /// </summary>
    private static void NutationConst(double T, TelControlns.Coordinates c) {
      // Each fundamental argument is evaluated in degrees, changed to radians and reduced into
      // 0..2pi before the sines and cosines below.
      double Om   = modpi2(PlateSolve3.EvalPoly(POm,    3, T)*D2R);
      // The series below takes MMoon as the Sun's mean anomaly and MSun as the Moon's.
      double MMoon= modpi2(PlateSolve3.EvalPoly(PMSun,  3, T)*D2R);
      double MSun = modpi2(PlateSolve3.EvalPoly(PMMoon, 3, T)*D2R);
      double F    = modpi2(PlateSolve3.EvalPoly(PF,     3, T)*D2R);
      double D    = modpi2(PlateSolve3.EvalPoly(PD,     3, T)*D2R);
      // lines of values
      c.HrAz =(-0.01742* T-17.1996)*Math.Sin(Om)
              +(-0.00016* T- 1.3187)*Math.Sin(2*F - 2*D + 2*Om)
              +(-0.00002* T- 0.2274)*Math.Sin(2*F + 2*Om)
              +( 0.00002* T+ 0.2062)*Math.Sin(2*Om)
              +(-0.00034* T+ 0.1426)*Math.Sin(MMoon)
              +( 0.00001* T+ 0.0712)*Math.Sin(MSun);
      c.HrAz+=( 0.00012* T- 0.0517)*Math.Sin(MMoon + 2*F - 2*D + 2*Om)
              +(-0.00004* T- 0.0386)*Math.Sin(2*F + Om)
              +                    - 0.0301*Math.Sin(MSun + 2*F + 2*Om)
              +(-0.00005* T+ 0.0217)*Math.Sin(-MMoon + 2*F - 2*D + 2*Om)
              +                    - 0.0158*Math.Sin(MSun - 2*D)
              +( 0.00001* T+ 0.0129)*Math.Sin(2*F - 2*D + Om);
      c.HrAz+=                     + 0.0123*Math.Sin(-MSun + 2*F + 2*Om)
              +                    + 0.0063*Math.Sin(2*D)
              +( 0.00001* T+ 0.0063)*Math.Sin(MSun + Om)
              +                    - 0.0059*Math.Sin(-MSun + 2*F + 2*D + 2*Om)
              +(-0.00001* T- 0.0058)*Math.Sin(-MSun + Om)
              +                    - 0.0051*Math.Sin(MSun + 2*F + Om);
      c.HrAz+=                     + 0.0048*Math.Sin(2*MSun - 2*D)
              +                    + 0.0046*Math.Sin(-2*MSun + 2*F + Om)
              +                    - 0.0038*Math.Sin(2*F + 2*D + 2*Om)
              +                    - 0.0031*Math.Sin(2*MSun + 2*F + 2*Om)
              +                    + 0.0029*Math.Sin(2*MSun)
              +                    + 0.0029*Math.Sin(MSun + 2*F - 2*D + 2*Om);
      c.HrAz+=                     + 0.0026*Math.Sin(2*F)
              +                    - 0.0022*Math.Sin(2*F - 2*D)
              +                    + 0.0021*Math.Sin(-MSun + 2*F + Om)
              +(-0.00001* T+ 0.0017)*Math.Sin(2*MMoon)
              +                    + 0.0016*Math.Sin(-MSun + 2*D + Om)
              +( 0.00001* T- 0.0016)*Math.Sin(2*MMoon + 2*F - 2*D + 2*Om);
      c.HrAz+=                     - 0.0015*Math.Sin(MMoon + Om)
              +                    - 0.0013*Math.Sin(MSun - 2*D + Om)
              +                    - 0.0012*Math.Sin(-MMoon + Om)
              +                    + 0.0011*Math.Sin(2*MSun - 2*F)
              +                    - 0.0010*Math.Sin(-MSun + 2*F + 2*D + Om)
              +                    - 0.0008*Math.Sin(MSun + 2*F + 2*D + 2*Om);
      c.HrAz+=                     + 0.0007*Math.Sin(MMoon + 2*F + 2*Om)
              +                    - 0.0007*Math.Sin(MSun + MMoon - 2*D)
              +                    - 0.0007*Math.Sin(-MMoon + 2*F + 2*Om)
              +                    - 0.0007*Math.Sin(2*F + 2*D + Om)
              +                    + 0.0006*Math.Sin(MSun + 2*D)
              +                    + 0.0006*Math.Sin(2*MSun + 2*F - 2*D + 2*Om);
      c.HrAz+=                     + 0.0006*Math.Sin(MSun + 2*F - 2*D + Om)
              +                    - 0.0006*Math.Sin(-2*MSun + 2*D + Om)
              +                    - 0.0006*Math.Sin(2*D + Om)
              +                    + 0.0005*Math.Sin(MSun - MMoon)
              +                    - 0.0005*Math.Sin(-MMoon + 2*F - 2*D + Om)
              +                    - 0.0005*Math.Sin(-2*D + Om);
      c.HrAz+=                     - 0.0005*Math.Sin(2*MSun + 2*F + Om)
              +                    - 0.0003*Math.Sin(-2*MSun + 2*F + 2*Om)
              +                    + 0.0004*Math.Sin(2*MSun - 2*D + Om)
              +                    + 0.0004*Math.Sin(MMoon + 2*F - 2*D + Om)
              +                    - 0.0003*Math.Sin(MSun - MMoon + 2*F + 2*Om)
              +                    - 0.0003*Math.Sin(-MSun - MMoon + 2*F + 2*D + 2*Om);
      c.HrAz+=                     - 0.0003*Math.Sin(3*MSun + 2*F + 2*Om)
              +                    - 0.0003*Math.Sin(-MMoon + 2*F + 2*D + 2*Om)
              +                    - 0.0003*Math.Sin(MSun - MMoon - D)
              +                    - 0.0004*Math.Sin(MSun - D)
              +                    - 0.0004*Math.Sin(MMoon - 2*D)
              +                    + 0.0004*Math.Sin(MSun - 2*F)
              +                    - 0.0004*Math.Sin(D)
              +                    - 0.0003*Math.Sin(MSun + MMoon)
              +                    + 0.0003*Math.Sin(MSun + 2*F) ;

      // The obliquity part uses cosines of the same argument combinations as the longitude series
      // above.
      c.DecAlt =(0.00089* T+ 9.2025)*Math.Cos(Om)
              +(-0.00031* T+ 0.5736)*Math.Cos(2*F - 2*D + 2*Om)
              +(-0.00005* T+ 0.0977)*Math.Cos(2*F + 2*Om)
              +( 0.00005* T- 0.0895)*Math.Cos(2*Om)
              +(-0.00001* T+ 0.0054)*Math.Cos(MMoon)
              +                    - 0.0007*Math.Cos(MSun) ;
      c.DecAlt+=(-0.00006* T+ 0.0224)*Math.Cos(MMoon + 2*F - 2*D + 2*Om)
              +                    + 0.0200*Math.Cos(2*F + Om)
              +(-0.00001* T+ 0.0129)*Math.Cos(MSun + 2*F + 2*Om)
              +( 0.00003* T- 0.0095)*Math.Cos(-MMoon + 2*F - 2*D + 2*Om)
              +                    - 0.0070*Math.Cos(2*F - 2*D + Om)
              +                    - 0.0053*Math.Cos(-MSun + 2*F + 2*Om) ;
      c.DecAlt+=                   - 0.0033*Math.Cos(MSun + Om)
              +                    + 0.0026*Math.Cos(-MSun + 2*F + 2*D + 2*Om)
              +                    + 0.0032*Math.Cos(-MSun + Om)
              +                    + 0.0027*Math.Cos(MSun + 2*F + Om)
              +                    - 0.0024*Math.Cos(-2*MSun + 2*F + Om)
              +                    + 0.0016*Math.Cos(2*F + 2*D + 2*Om) ;
      c.DecAlt+=                   + 0.0013*Math.Cos(2*MSun + 2*F + 2*Om)
              +                    - 0.0012*Math.Cos(MSun + 2*F - 2*D + 2*Om)
              +                    - 0.0010*Math.Cos(-MSun + 2*F + Om)
              +                    - 0.0008*Math.Cos(-MSun + 2*D + Om)
              +                    + 0.0007*Math.Cos(2*MMoon + 2*F - 2*D + 2*Om)
              +                    + 0.0009*Math.Cos(MMoon + Om) ;
      c.DecAlt+=                   + 0.0007*Math.Cos(MSun - 2*D + Om)
              +                    + 0.0006*Math.Cos(-MMoon + Om)
              +                    + 0.0005*Math.Cos(-MSun + 2*F + 2*D + Om)
              +                    + 0.0003*Math.Cos(MSun + 2*F + 2*D + 2*Om)
              +                    - 0.0003*Math.Cos(MMoon + 2*F + 2*Om)
              +                    + 0.0003*Math.Cos(-MMoon + 2*F + 2*Om) ;
      c.DecAlt+=                   + 0.0003*Math.Cos(2*F + 2*D + Om)
              +                    - 0.0003*Math.Cos(2*MSun + 2*F - 2*D + 2*Om)
              +                    - 0.0003*Math.Cos(MSun + 2*F - 2*D + Om)
              +                    + 0.0003*Math.Cos(-2*MSun + 2*D + Om)
              +                    + 0.0003*Math.Cos(2*D + Om)
              +                    + 0.0003*Math.Cos(-MMoon + 2*F - 2*D + Om) ;
      c.DecAlt+=                   + 0.0003*Math.Cos(-2*D + Om)
              +                    + 0.0003*Math.Cos(2*MSun + 2*F + Om) ;

      // The sums so far are arcseconds; S2R turns both into radians for Nutate.
      c.HrAz *= S2R;
      c.DecAlt *= S2R;
    } // position angle and separation need to be calculated in Meeus book....

    /// <summary>
    /// Annual aberration including the eccentricity terms: SOb holds the cosine and COb the sine of
    /// the obliquity, as the formulas below use them. The RA shift is divided by cos(Dec), so it
    /// grows toward the poles.
    /// </summary>
    internal static void Aberrate(TelControlns.Coordinates c, double T) {
      double ob = Obliquity(T);  
      double SOb = Math.Cos(ob);
      double COb = Math.Sin(ob);
      double sincap, coscap, csdec, snstd;
      coscap = Math.Cos(c.HrAz);
      sincap = Math.Sin(c.HrAz);           //cos_cap=Left, sin_cap=Right
      double slon, scc, sd1, snstar;
      csdec = Math.Cos(c.DecAlt);
      snstd = Math.Sin(c.DecAlt);
      TelControlns.Coordinates C = new TelControlns.Coordinates();
      SunLonAndEcc(T, C);                                // XLON, YES
      slon = Math.Cos(C.HrAz);                           // cos_alpha = XLON
      scc  = Math.Sin(C.HrAz);                           // sin_alpha = YES
      // C is reused: HrAz now holds the perihelion longitude while DecAlt still holds the
      // eccentricity, so the next two lines subtract the eccentricity terms from the Sun's cosine
      // and sine.
      C.HrAz = (102.93735 + T*(1.71954 + T* 0.00046))*D2R; // X & Y removed from equation ... bahhhhhhhhh
      slon -= C.DecAlt * Math.Cos(C.HrAz);               // Factor ECC included in sin ...
      scc  -= C.DecAlt * Math.Sin(C.HrAz);               // ECCent 
      c.HrAz -= AbConst *(coscap*slon*SOb + sincap*scc) / csdec;
      sd1 = slon*(COb*csdec - sincap*snstd*SOb) + coscap*snstd*scc; 
      c.DecAlt -= AbConst*sd1;      
    }
    /// <summary>
    /// Returns the Sun's true longitude in c.HrAz (mean longitude plus equation of centre, not
    /// wrapped, since only its sine and cosine are used) and the orbital eccentricity in c.DecAlt;
    /// at T = 0 the eccentricity is 0.016708617.
    /// </summary>
    private static void SunLonAndEcc(double T, TelControlns.Coordinates c) {
      double L0 = (280.46646 + T*(36000.76983 + T*0.0003032))*D2R;
      double M = (357.5291 + T*(35999.05028 - T*0.0001561))*D2R;
      double M2 = 2.0*M;
      double M3 = 3.0*M;
      c.DecAlt = 0.016708617 - T*(0.00004204 + T*0.0000001236);  // Eccentricity
      double C;
      double ECC2 = c.DecAlt*c.DecAlt;
      C = (c.DecAlt*(2.0 - 0.25*ECC2))*Math.Sin(M)    // but C is only needed as a sum...
        + (1.25*ECC2)*Math.Sin(M2) 
        + (1.0833333333*c.DecAlt*ECC2)*Math.Sin(M3);
      c.HrAz = L0 + C; // SunLon, add C for SunCenter
    }
    
    /// <summary>
    /// The help window opens only if it reports a readable file, in red mode when the telescope has
    /// it on.
    /// </summary>
    private void BTHelp_Click_1(object sender, System.EventArgs e) {
      DisplayHelp dh = new DisplayHelp(MyUtils.CNST.HelpFilePath+"HelpPS3.rtf", "CymeRa Telescope Driver PlateSolve3 Help...", TelCon != null && TelCon.AllRed);
      if (dh.ValidFile) dh.Show();
    }
    /// <summary>
    /// Reads x, y, width and height, one per line, and applies them only if that rectangle overlaps
    /// some screen, so a saved position on a display that has gone is ignored. Bad contents are
    /// swallowed and leave the default placement.
    /// </summary>
    private void SetWindowLocation() {
      WindowChanged = 0;
      if (TelCon!=null) {
        try {
          if (System.IO.File.Exists(DataPath+WindowLocationData)) {
            System.IO.StreamReader SRead = new System.IO.StreamReader(DataPath+WindowLocationData);
            int tx   = Convert.ToInt32(SRead.ReadLine());
            int ty   = Convert.ToInt32(SRead.ReadLine());
            int tw   = Convert.ToInt32(SRead.ReadLine());
            int th   = Convert.ToInt32(SRead.ReadLine());
            SRead.Close();
            if (tx > -31000 && ty>-31000) {
              Rectangle rect = new Rectangle(tx, ty, tw, th);
              bool IntersectsWithScreen = false;
              foreach (System.Windows.Forms.Screen scrn in System.Windows.Forms.Screen.AllScreens) {
                if (!IntersectsWithScreen) IntersectsWithScreen = scrn.Bounds.IntersectsWith(rect);
              }
              if (IntersectsWithScreen) {
                System.Drawing.Point P = new System.Drawing.Point(tx, ty);
                Location = P;
                this.Width = tw;
                this.Height = th;
              }
            }
          }
          else WindowChanged = 1;
        }
        catch {
        }
      }
    }
    /// <summary>
    /// Writes the four values only after more than one move since loading, and only when a
    /// telescope control exists; write errors are ignored.
    /// </summary>
    private void SaveWindowLocation() {
      if (WindowChanged>1) {//only write when we've changed the window location after the first time.. 
        WindowChanged = 0;
        if (TelCon != null) {
          try {
            if (Location.X>-31000 && Location.Y>-31000) {
              System.IO.StreamWriter SWrite = new System.IO.StreamWriter(DataPath+WindowLocationData);
              SWrite.WriteLine(Location.X.ToString());
              SWrite.WriteLine(Location.Y.ToString());
              SWrite.WriteLine(this.Width.ToString());
              SWrite.WriteLine(this.Height.ToString());
              SWrite.Close();
            }
          }
          catch {
          }
        }
      }
    }
    private void PlateSolve3_Load(object sender, System.EventArgs e) {
      SetWindowLocation();
    }
    /// <summary>
    /// Converts seconds into timer ticks: with the 250 ms interval, 3 seconds become 12 ticks, and
    /// 1 second is taken as a single tick.
    /// </summary>
    internal void ClosePS3InSecs(int Secs) {
      if (Secs == 1) CloseMeIn = 1;
      else CloseMeIn = Secs*(1000/timer1.Interval);
    }
    /// <summary>
    /// The order matters: save the window place, set the flag so the closing handler lets the form
    /// close, ask the solver to stop, give it 100 ms, then abort and join the thread before
    /// closing.
    /// </summary>
    internal void ClosePS3() {
      SaveWindowLocation();
      ReallyReallyClose = true;  // allow real close when form hidden...
      PlateSolveClass.KillSolve();
      System.Threading.Thread.Sleep(100);
      Solve.Abort();
      Solve.Join();
      DidClose = true;
      Close();
    }

    /// <summary>
    /// With a config, an ordinary close only hides the form unless ReallyClose is set; without a
    /// config, the solve thread is stopped and the form closes. When ClosePS3 is closing with a
    /// config, the handler does nothing, since the thread is already stopped.
    /// </summary>
    private void PlateSolve3_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
      if (!ReallyReallyClose || Cnf==null) {
        try {
          if (ReallyClose || Cnf==null) {
            PlateSolveClass.KillSolve();
            System.Threading.Thread.Sleep(100);
            Solve.Abort();
            Solve.Join();
            DidClose = true;
          }
          else {
            e.Cancel = true;
            this.Hide();
            IsHidden=true;
          }
        }
        catch {
          MyUtils.MyUtil.MessageBoxShow("PSThread Aborting", "PSThread Aborting", 8);
        }
      }
    }
    private void TBImageSizeX_TextChanged(object sender, System.EventArgs e) {
    }

    private void TBImageSizeY_TextChanged(object sender, System.EventArgs e) {
    }

    /// <summary>
    /// Releasing the mouse in a starting box marks its text as user input for the next solve.
    /// </summary>
    private void TBCenterCoordinatesRA_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
      GetStartLocationFromTextBoxes = true;
    }

    private void TBCenterCoordinatesDec_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
      GetStartLocationFromTextBoxes = true;
    }

    private void TBImageSizeX_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
      GetStartFOVFromTextBoxes = true;
    }

    private void TBImageSizeY_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
      GetStartFOVFromTextBoxes = true;
    }

    private void TBImagePathName_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
      GetStartFileFromTextBox = true;
    }

    /// <summary>
    /// Syncs the mount to the solved centre, moved to the current epoch first. When the selected
    /// calibration list has no points, an offset initialisation is run before InFrm.DoInit;
    /// Wait4NextComm is called before either. The Option2Bits test reads Cnf, which the button's
    /// enable rule makes present.
    /// </summary>
    private void BTSyncTelescope_Click(object sender, System.EventArgs e) {
      if (TelCon!=null) {
        int NumPts = TelCon.pxpW.PointXP.NumCalStars;
        if ((Cnf.Option2Bits & UseActiveXPXP) > 0) NumPts = TelCon.PointXP.NumCalPoints;
        TelControlns.StarReading TmpStarReading = new TelControlns.StarReading();
        TelControlns.Coordinates NowCoor = new TelControlns.Coordinates();
        NowCoor.DecAlt = CoorPS.DecAlt;
        NowCoor.HrAz = CoorPS.HrAz;
        if (CoorPS.J2000) Cook(NowCoor);
        TmpStarReading.Ra = NowCoor.HrAz;
        TmpStarReading.Dec = NowCoor.DecAlt;
        TelCon.Wait4NextComm();

        if (NumPts == 0) TelCon.OffsetInit(TmpStarReading, TelCon.AltOpposite, true, false); //also sets Ra/Dec Correct..
        InFrm.DoInit(TmpStarReading.Ra,TmpStarReading.Dec,0, TelCon, Cnf);
      }
      else {
        MyUtils.MyUtil.MessageBoxShow("not possible to Sync while running PS3 from Ascom!", "Uh, Oh, Sorry!", 8);
      }
    }

    /// <summary>
    /// Any change of path blanks the previous results, because they no longer belong to the shown
    /// image.
    /// </summary>
    private void TBImagePathName_TextChanged(object sender, System.EventArgs e) {
      UpdateTextBoxesWithPlateMatchInfo(false);
    }
    private void BTGetFromScope_Click(object sender, System.EventArgs e) {
      if (TelCon!=null) {
        // The telescope position is current epoch, hence J2000 false; the config field of view is
        // arcminutes, changed to radians.
        SetStartCoordinates(TelCon.CurRa, TelCon.CurDec, false);
        SetStartFOV(ConfigFOVX*M2R, ConfigFOVY*M2R);
      }
      else {
        MyUtils.MyUtil.MessageBoxShow("not possible to Get from Scope while running PS3 from Ascom!", "Uh, Oh, Sorry!", 8);
      }
    }
    private void TBCenterCoordinatesRA_TextChanged(object sender, System.EventArgs e) {
    }
    private void TBCenterCoordinatesDec_TextChanged(object sender, System.EventArgs e) {
    }
    /// <summary>
    /// The two radio buttons toggle together, so this one handler redraws both coordinate pairs in
    /// the newly chosen epoch.
    /// </summary>
    private void RBJ2000_CheckedChanged(object sender, System.EventArgs e) {
      DisplaySolvedCoordinates();
      DisplayStartCoordinates();
    }
    private void RBJNow_CheckedChanged(object sender, System.EventArgs e) {
    }
    /// <summary>
    /// The request is passed to the solver object through two fields, which its background code is
    /// expected to pick up.
    /// </summary>
    private void BTViewWithPS3_Click(object sender, System.EventArgs e) {
      string ip = TBImagePathNameText.Replace(" ", "%20");
      ip = TBImagePathNameText;
      PlateSolveClass.RunPlateSolve3FileName = ip; 
      PlateSolveClass.RunPlateSolve3 = true;
    }
    private void BTUpdateWCS_Click(object sender, System.EventArgs e) {
      if (UpdateFitsHeaderWithWCS()) MyUtils.MyUtil.MessageBoxShow("Fits Header Updated with WCS!", "Looks good!", 8);
    }
    /// <summary>
    /// Stores the solved field in arcminutes into the config and writes both keys out, then hides
    /// the button until the next mismatch.
    /// </summary>
    private void BTSaveFOV_Click(object sender, System.EventArgs e) {
      if (Cnf!=null) {
        Cnf.CamFOVX = SolvedFOVX*R2M;
        Cnf.CamFOVY = SolvedFOVY*R2M;
        Cnf.WriteConfig("CamFOVX", Cnf.CamFOVX);
        Cnf.WriteConfig("CamFOVY", Cnf.CamFOVY);
      }
      BTSaveFOV.Visible = false;
    }

    /// <summary>
    /// FITS headers are 2880-byte blocks of 36 records of 80 ASCII characters, ending at a record
    /// that starts with END. Reading keeps up to MaxNumOfHeaderBlocks plus one block, and keyword
    /// values are found by text search. Edits build a working copy: OpenHeader loads it,
    /// AddLineToHeader edits it, WriteHeader writes it back.
    /// </summary>
    internal class FitsHeader {
      private string sFitsHeader;
      const int HeaderLength = 2880;
      const int RecordLen = 80;
      const int MaxNumOfHeaderBlocks = 5;
      internal double FitsXLen = 640.0;
      internal double FitsYLen = 480.0;
      internal double FitsXPixelWidth = 9.0;
      internal double FitsYPixelWidth = 9.0;
      internal double FitsFocalLen = 1500.0;
      internal double FitsRA = 1.0;
      internal double FitsDec = 1.0;
      string WorkingHeader = "";
      string FitsFN = "C:\\Default.fit";
      string EndString = "END                                                                             ";       // 77 spaces...
      string BlankLine = "                                                                                ";       // 80 spaces

      int NoOfHeaderBlocks = 0;

      bool BadHeader = false;             

      bool ExtendedHeader = false;

      /// <summary>
      /// Adds one block of 36 blank records (2880 characters) and records that the header grew, so
      /// WriteNewHeader must rewrite the data after it.
      /// </summary>
      string ExtendWithBlankBlock(string Block) {
        for (int Idx = 0; Idx < 36; Idx++) Block += BlankLine;
        ExtendedHeader = true;
        return Block;
      }
      /// <summary>
      /// Builds one fixed-format record: keyword padded to 8, "=  ", the value right-justified in
      /// 19 characters so it ends at column 30, a space, and a comment starting with '/'. Then
      /// padded or cut to 80. An empty value throws at the first index, and
      /// UpdateOrCreateHeaderLine's catch turns that into false.
      /// </summary>
      string MakeNewHeaderLine(string KeyName, string ValueS, string Comment) {
        string RetVal = KeyName;
        while (RetVal.Length < 8) RetVal += " ";
        RetVal += "=  ";
        if (ValueS[0] == ' ') ValueS = ValueS.Substring(1);
        if (ValueS[ValueS.Length-1] == ' ') ValueS = ValueS.Substring(0, ValueS.Length-1);
        if (ValueS.Length>19) ValueS = ValueS.Substring(0, 19);
        while (ValueS.Length<19) ValueS = " " + ValueS;
        RetVal = RetVal + ValueS+" ";
        // A slash already in the first two characters is kept, with one leading space removed;
        // otherwise a slash is added.
        if (Comment.IndexOf("/")>= 0 && Comment.IndexOf("/") < 2) {
          if (Comment[0] == ' ') Comment = Comment.Substring(1);
        }
        else Comment = "/" + Comment;
        RetVal+= Comment;
        if (RetVal.Length> RecordLen) RetVal = RetVal.Substring(0, RecordLen); // should be...
        while (RetVal.Length<RecordLen) RetVal += " ";   // should be...
        return RetVal;
      }
      /// <summary>
      /// Decodes one block at a time and looks for END followed by spaces at a record boundary; the
      /// returned offset is the end of the block holding it, where the data starts. END in the
      /// second block gives 2 * 2880 = 5760; none within the block limit gives -1.
      /// </summary>
      int FindStartOfImageBlock(byte[] b) { // looks for first END record...
        string s = "";
        int RecSplit = 0;
        int NumHeads = 0;
        int LocPos = -1;
        int Idx = 0;
        do {
          string s1 = System.Text.Encoding.ASCII.GetString(b, Idx, HeaderLength); 
          s += s1;
          int Ln = s.IndexOf("END                      ");
          if (Ln >= 0) {
            RecSplit = Ln%RecordLen; // Record Length...
            if (RecSplit == 0) {
              LocPos = NumHeads*HeaderLength + HeaderLength; // Header Length...
              break;
            }
          }
          Idx += HeaderLength;
          NumHeads++;
        } 
        while (NumHeads < MaxNumOfHeaderBlocks);
        if (NumHeads >= MaxNumOfHeaderBlocks) {
          LocPos = -1;
        }
        return LocPos;
      }
      /// <summary>
      /// Without a new block the header has its old length and is written over the start of the
      /// file. With an added block, the data after the old header is read, then the new header and
      /// that data are written from the start, making the file one block longer.
      /// </summary>
      bool WriteNewHeader(string FileN, string Header) {
        FitsFN = FileN;
        try {
          if (ExtendedHeader) {
            try {
              byte[] F;
              byte[] FHeader;
              byte[] Rest;
              System.IO.FileStream rFS = new System.IO.FileStream(FileN,System.IO.FileMode.Open,System.IO.FileAccess.Read); 
              System.IO.BinaryReader rBW = new System.IO.BinaryReader(rFS); 
              F = System.IO.File.ReadAllBytes(FileN);
              int LocPos = FindStartOfImageBlock(F);
              if (LocPos < 0) {
                rBW.Close();
                return false;
              }
              // Reading LocPos bytes first moves the reader to the data start, so Rest holds only
              // the data.
              FHeader   = rBW.ReadBytes(LocPos);
              Rest   = rBW.ReadBytes(F.Length-LocPos);
              rBW.Close();
              rFS = new System.IO.FileStream(FileN,System.IO.FileMode.Open,System.IO.FileAccess.Write); 
              System.IO.BinaryWriter wBW = new System.IO.BinaryWriter(rFS); 
              byte[] bWrite = System.Text.Encoding.ASCII.GetBytes(Header);
              wBW.Write (bWrite); 
              wBW.Write (Rest); 
              wBW.Close();
            }
            catch {
              return false;
            }
          }
          else {
            // normal method for now....
            try {
              System.IO.FileStream wFS = new System.IO.FileStream(FileN, System.IO.FileMode.Open,System.IO.FileAccess.ReadWrite); 
              System.IO.BinaryWriter bw = new System.IO.BinaryWriter(wFS); 
              byte[] bWrite = System.Text.Encoding.ASCII.GetBytes(Header);
              bw.Write (bWrite); 
              bw.Close();
            }
            catch {
              return false;
            }
          }
          return true;
        }
        catch {
          return false;
        }
      }
      /// <summary>
      /// Finds the keyword padded to 8 at a record boundary, skipping matches inside other records,
      /// and replaces that record, keeping the old comment when none is given. Otherwise the new
      /// record goes in before END. The result is left in WorkingHeader; true also comes back when
      /// neither keyword nor END is found.
      /// </summary>
      bool UpdateOrCreateHeaderLine(string KeyName, string Value, string Comment, string Header)  {
        try {
          int Loc = Header.IndexOf(KeyName.PadRight(8));
          while (Loc >= 0 && Loc % RecordLen != 0)
            Loc = Header.IndexOf(KeyName.PadRight(8), Loc + 1);
          int RecSplit = Loc % RecordLen;
          if (Loc >= 0 && RecSplit == 0) {
            string s = Header.Substring(Loc, RecordLen);
            string s2;
            if (Comment.Length < 1) {
              int c = s.IndexOf("/");
              if (c >= 16) Comment = s.Substring(c);    // keep old comment if they didn't set one.
            }
            s2 = MakeNewHeaderLine(KeyName, Value, Comment);
            Header = Header.Remove(Loc, RecordLen);
            Header = Header.Insert(Loc, s2);
            WorkingHeader = Header;
            return true;
          }
          Loc = Header.IndexOf("END                                    ");
          RecSplit = Loc % RecordLen;
          if (Loc >= 0 && RecSplit == 0) {
            RecSplit = Loc % HeaderLength;
            // Inserting removes 160 characters (END and the record after it) and puts back the new
            // record and END, so a record must follow END; when END is the last record of its
            // block, a blank block is added first.
            if (RecSplit >= (HeaderLength-RecordLen)) {
              Header = ExtendWithBlankBlock(Header);
            }
            string s2 = MakeNewHeaderLine(KeyName, Value, Comment);
            Header = Header.Remove(Loc, 160);    // remove the END plus the old last line.. (will add to new line calc below...)
            Header = Header.Insert(Loc, s2+EndString);
            WorkingHeader = Header;
            return true;
          }
          WorkingHeader = Header;
        }
        catch {
          return false;
        }
        return true;
      }
      /// <summary>
      /// Writes each 80-character record with its index and a comma into a text file under
      /// DataPath.
      /// </summary>
      void WriteHeaderToFile(string FileName, string Header) {
        System.IO.StreamWriter HeaderData = new System.IO.StreamWriter(PlateSolve3.DataPath+FileName);
        string s1 = "";
        for (int Idx = 0; Idx < (Header.Length/RecordLen); Idx++) {
          s1 = Header.Substring(Idx*RecordLen, RecordLen);
          HeaderData.WriteLine(Idx.ToString() +","+ s1);
        }
        HeaderData.Close();
      }
      /// <summary>
      /// Only printable ASCII (32 to 126) passes, so a binary or JPEG file is rejected at its first
      /// block.
      /// </summary>
      bool IsValidHeaderChars(byte[] ba) {
        for (int Idx = 0; Idx < ba.Length; Idx++) {
          byte B = ba[Idx];
          if (B < (byte)32 || B > (byte)126) return false;
        }
        return true;
      }
      /// <summary>
      /// Reads 2880-byte blocks until one holds END, a block is short or has non-printable bytes,
      /// or the block limit is passed. A short or non-printable block empties the result, which
      /// callers treat as no header.
      /// </summary>
      string GetFitsHeader(string fn) {
        FitsFN = fn;
        System.IO.FileStream fs = null;
        System.IO.BinaryReader br = null;
        try {
          fs = new System.IO.FileStream(fn,System.IO.FileMode.Open,System.IO.FileAccess.Read); 
          br = new System.IO.BinaryReader(fs); 
          byte [] buf2 = new byte[(HeaderLength+1)];
          sFitsHeader = "";
          NoOfHeaderBlocks = 0;
          while (true) {
            buf2 = br.ReadBytes(HeaderLength);
            if (buf2.Length < HeaderLength) {
              BadHeader = true;
              break;
            } 
            else {
              if (!IsValidHeaderChars(buf2)) {
                BadHeader = true;
                break;
              }
              sFitsHeader += System.Text.Encoding.ASCII.GetString(buf2, 0, HeaderLength);
              NoOfHeaderBlocks++;
              if (NoOfHeaderBlocks > MaxNumOfHeaderBlocks) {
                break;
              }
              if (sFitsHeader.IndexOf("END                                                                           ") > 0) {
                BadHeader = false;
                break;
              }
            }
          }
          if (BadHeader) sFitsHeader = "";
          br.Close();
        }
        catch {
          BadHeader = true;
          sFitsHeader = "";
          if (br != null) br.Close();
        }
        return sFitsHeader;
      }
      internal FitsHeader() {
      }
      /// <summary>
      /// Takes the first match of the name anywhere in the header and reads the text after '=' up
      /// to the next space: "NAXIS1  =  1024 / x" yields 1024. A missing name returns -9999.99, no
      /// space after the value -9999.98, and text that does not parse negative infinity.
      /// </summary>
      double GetDoubleFromHeader(string namStr) {
        int sLoc = sFitsHeader.IndexOf(namStr, 0);
        if (sLoc >= 0) {
          int i1 = sFitsHeader.IndexOf("=", sLoc);
          if (i1 >= 0) {
            i1++;
            while (i1 < sFitsHeader.Length) {
              if (sFitsHeader[i1] != ' ') break;
              i1++;
            }
          }
          if (i1 < sFitsHeader.Length) {
            int i2 = i1 + 1;
            while (i2 < sFitsHeader.Length) {
              if (sFitsHeader[i2] == ' ') break;
              i2++;
            }
            if (i2 < sFitsHeader.Length) {
              string s = sFitsHeader.Substring(i1, i2-i1);
              try {
                return MyConvertToDouble(s);
              }
              catch {
                return -9999.97;
              }
            }
          }
          return -9999.98;
        }
        else return -9999.99;
      }
      /// <summary>
      /// A quote within 9 characters after '=' marks a sexagesimal string. Without one, the value
      /// is read as decimal, in hours when hms is set and else in degrees, and converted to radians.
      /// </summary>
      double GetAngleOrDoubleFromHeader(string namStr, bool hms) {
        int sLoc = sFitsHeader.IndexOf(namStr, 0);
        double RetVal = -9999.99;
        if (sLoc >= 0) {
          int i1 = sFitsHeader.IndexOf("=", sLoc);
          int i2 = i1;
          if (i1 >= 0) {
            i2++;
            while (i2 < i1+10) {
              if (sFitsHeader[i2] == '\'') break;
              i2++;
            }
            // A decimal header value of -30.5 for Dec becomes -30.5 / 360 * 2pi = -0.5323 rad; the
            // negative codes and negative infinity fail the test below and pass through unchanged.
            if ((i2-i1) >= 10) { // if it is not at least 10 spaces after =, it must be a decimal number...
              RetVal = GetDoubleFromHeader(namStr);
              if (RetVal > -9999.0) {
                if (hms) RetVal = (RetVal/24.0)*PT2;
                else RetVal = (RetVal/360.0)*PT2;
              }
            }
            else {
              RetVal = GetAngleFromHeader(namStr, hms);
            }
          }
        }
        return RetVal;
      }
      /// <summary>
      /// Returns the text between the first quote after '=' and the next quote, minus a leading
      /// '+', as radians through Time2Rads or Degs2Rads: '05 35 17' in hours is 5.58806 h, 1.46295
      /// rad. Codes -9999.99 and -9999.98 mean missing name and missing or empty quotes.
      /// </summary>
      double GetAngleFromHeader(string namStr, bool hms) {
        int sLoc = sFitsHeader.IndexOf(namStr, 0);
        if (sLoc >= 0) {
          int i1 = sFitsHeader.IndexOf("=", sLoc);
          if (i1 >= 0) {
            i1++;
            while (i1 < sFitsHeader.Length) {
              if (sFitsHeader[i1] == '\'') break;
              i1++;
            }
          }
          if (i1 < sFitsHeader.Length) {
            i1++;
            int i2 = i1;
            while (i2 < sFitsHeader.Length) {
              if (sFitsHeader[i2] == '\'') break;
              i2++;
            }
            if (i2 < sFitsHeader.Length) {
              string s = sFitsHeader.Substring(i1, i2-i1);
              if (s.Length == 0) return -9999.98;
              if (s[0] == '+') s = s.Substring(1);
              double ret;
              if (hms) ret = Time2Rads(s.ToString()); else ret = Degs2Rads(s.ToString());
              return ret;
            }
          }
          return -9999.98;
        }
        else return -9999.99;
      }
      /// <summary>
      /// Fills the public fields from the header; a header under 100 characters counts as
      /// unreadable. RA tries OBJCTRA and then "RA ", Dec tries OBJCTDEC and then "DEC ", because
      /// codes at or below -9999.98 and negative infinity mean not found. Any exception sets both
      /// angles to -9999.99 and returns false.
      /// </summary>
      internal bool GetValuesFromHeader(string fn) {
        try {
          GetFitsHeader(fn);
          if (sFitsHeader.Length<100) return false;
          FitsXLen = GetDoubleFromHeader("NAXIS1");
          FitsYLen = GetDoubleFromHeader("NAXIS2");
          FitsXPixelWidth = GetDoubleFromHeader("XPIXSZ");
          FitsYPixelWidth = GetDoubleFromHeader("YPIXSZ");
          double TestRead;
          FitsRA = TestRead = GetAngleOrDoubleFromHeader("OBJCTRA",true);     
          if (TestRead <= -9999.98) FitsRA = GetAngleOrDoubleFromHeader("RA ", true);
          FitsDec = TestRead = GetAngleOrDoubleFromHeader("OBJCTDEC",false);    
          if (TestRead <= -9999.98) FitsDec = GetAngleOrDoubleFromHeader("DEC ", false);
          FitsFocalLen = GetDoubleFromHeader("FOCALLEN");         
        }
        catch {
          FitsRA = -9999.99;
          FitsDec = -9999.99;
          return false;
        }
        return true;
      }
      /// <summary>
      /// Must run before AddLineToHeader and WriteHeader; at least one full block is required.
      /// </summary>
      internal bool OpenHeader(string FileName) {
        WorkingHeader = GetFitsHeader(FileName);
        if (WorkingHeader.Length >= HeaderLength) return true;
        return false;
      }
      /// <summary>
      /// Changes only the in-memory WorkingHeader; nothing reaches the file until WriteHeader.
      /// </summary>
      internal bool AddLineToHeader(string KeyName, string KeyValue, string Comment) {
        return UpdateOrCreateHeaderLine(KeyName, KeyValue, Comment, WorkingHeader);
      }
      internal bool WriteHeader(string FileName) {
        return WriteNewHeader(FileName, WorkingHeader);
      }
    }

    /// <summary>
    /// Releases the designer container and the components it holds, then the form itself.
    /// </summary>
    protected override void Dispose( bool disposing ) {
      if( disposing ) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    internal System.Windows.Forms.Button BTPlateSolve;
    internal System.Windows.Forms.Button BTBrowseToImage;
    internal System.Windows.Forms.TextBox TBCenterCoordinatesRA;
    internal System.Windows.Forms.TextBox TBCenterCoordinatesDec;
    internal System.Windows.Forms.Label label1;
    internal System.Windows.Forms.Label label2;
    internal System.Windows.Forms.TextBox TBImageSizeY;
    internal System.Windows.Forms.TextBox TBImageSizeX;
    internal System.Windows.Forms.TextBox TBImageScale;
    internal System.Windows.Forms.Label label3;
    internal System.Windows.Forms.Label label4;
    internal System.Windows.Forms.Label label5;
    internal System.Windows.Forms.Label label6;
    internal System.Windows.Forms.TextBox TBImagePathName;
    internal System.Windows.Forms.TextBox TBStatus;
    internal System.Windows.Forms.Label label7;
    internal System.Windows.Forms.TextBox TBRotationAngle;
    internal System.Windows.Forms.TextBox TBExtractedStars;
    internal System.Windows.Forms.TextBox TBMatchedStars;
    internal System.Windows.Forms.TextBox TBWesternElongation;
    internal System.Windows.Forms.TextBox TBBackCntr;
    internal System.Windows.Forms.TextBox TBImageSizeYSolved;
    internal System.Windows.Forms.TextBox TBImageSizeXSolved;
    internal System.Windows.Forms.TextBox TBCenterCoordinatesDecSolved;
    internal System.Windows.Forms.TextBox TBCenterCoordinatesRASolved;
    internal System.Windows.Forms.Label label8;
    internal System.Windows.Forms.Label label9;
    internal System.Windows.Forms.TextBox TBDifference;
    internal System.Windows.Forms.Label label10;
    internal System.Windows.Forms.Button BTGetFromScope;
    internal System.Windows.Forms.TextBox TBMatchTime;
    internal System.Windows.Forms.Label label11;
    internal System.Windows.Forms.Button BTSyncTelescope;
    internal System.Windows.Forms.Label label12;
    internal System.Windows.Forms.TextBox TBCurAltAz;
    internal System.Windows.Forms.TextBox TBElongAngle;
    internal System.Windows.Forms.Label label13;
    internal System.Windows.Forms.TextBox TBAvgStarDiam;
    internal System.Windows.Forms.Label label14;
    internal System.Windows.Forms.RadioButton RBJNow;
    internal System.Windows.Forms.RadioButton RBJ2000;
    internal System.Windows.Forms.Label label15;
    internal System.Windows.Forms.Button BTViewWithPS3;
    internal System.Windows.Forms.Timer timer1;
    private System.ComponentModel.IContainer components = null;
    internal System.Windows.Forms.Button BTUpdateWCS;
    internal System.Windows.Forms.Button BTHelp;
    internal System.Windows.Forms.Button BTSaveFOV;

    /// <summary>
    /// Builds and places the controls. Of note: RBJ2000 starts checked so coordinates first show in
    /// J2000, BTSaveFOV and TBBackCntr start hidden, and timer1 is enabled at 250 ms, which
    /// ClosePS3InSecs assumes when turning seconds into ticks.
    /// </summary>
    void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.BTPlateSolve = new System.Windows.Forms.Button();
      this.BTBrowseToImage = new System.Windows.Forms.Button();
      this.TBCenterCoordinatesRA = new System.Windows.Forms.TextBox();
      this.TBCenterCoordinatesDec = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.TBImageSizeY = new System.Windows.Forms.TextBox();
      this.TBImageSizeX = new System.Windows.Forms.TextBox();
      this.TBImageScale = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.TBImagePathName = new System.Windows.Forms.TextBox();
      this.TBStatus = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.TBRotationAngle = new System.Windows.Forms.TextBox();
      this.TBExtractedStars = new System.Windows.Forms.TextBox();
      this.TBMatchedStars = new System.Windows.Forms.TextBox();
      this.TBWesternElongation = new System.Windows.Forms.TextBox();
      this.TBBackCntr = new System.Windows.Forms.TextBox();
      this.TBImageSizeYSolved = new System.Windows.Forms.TextBox();
      this.TBImageSizeXSolved = new System.Windows.Forms.TextBox();
      this.TBCenterCoordinatesDecSolved = new System.Windows.Forms.TextBox();
      this.TBCenterCoordinatesRASolved = new System.Windows.Forms.TextBox();
      this.label8 = new System.Windows.Forms.Label();
      this.label9 = new System.Windows.Forms.Label();
      this.TBDifference = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.BTGetFromScope = new System.Windows.Forms.Button();
      this.TBMatchTime = new System.Windows.Forms.TextBox();
      this.label11 = new System.Windows.Forms.Label();
      this.BTSyncTelescope = new System.Windows.Forms.Button();
      this.label12 = new System.Windows.Forms.Label();
      this.TBCurAltAz = new System.Windows.Forms.TextBox();
      this.TBElongAngle = new System.Windows.Forms.TextBox();
      this.label13 = new System.Windows.Forms.Label();
      this.TBAvgStarDiam = new System.Windows.Forms.TextBox();
      this.label14 = new System.Windows.Forms.Label();
      this.RBJNow = new System.Windows.Forms.RadioButton();
      this.RBJ2000 = new System.Windows.Forms.RadioButton();
      this.label15 = new System.Windows.Forms.Label();
      this.BTViewWithPS3 = new System.Windows.Forms.Button();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.BTUpdateWCS = new System.Windows.Forms.Button();
      this.BTHelp = new System.Windows.Forms.Button();
      this.BTSaveFOV = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // BTPlateSolve
      // 
      this.BTPlateSolve.Location = new System.Drawing.Point(16, 247);
      this.BTPlateSolve.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.BTPlateSolve.Name = "BTPlateSolve";
      this.BTPlateSolve.Size = new System.Drawing.Size(149, 44);
      this.BTPlateSolve.TabIndex = 3;
      this.BTPlateSolve.Text = "Plate Solve";
      this.BTPlateSolve.UseVisualStyleBackColor = true;
      this.BTPlateSolve.Click += new System.EventHandler(this.BTPlateSolve_Click);
      // 
      // BTBrowseToImage
      // 
      this.BTBrowseToImage.Location = new System.Drawing.Point(16, 161);
      this.BTBrowseToImage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.BTBrowseToImage.Name = "BTBrowseToImage";
      this.BTBrowseToImage.Size = new System.Drawing.Size(149, 28);
      this.BTBrowseToImage.TabIndex = 4;
      this.BTBrowseToImage.Text = "Browse to Image";
      this.BTBrowseToImage.UseVisualStyleBackColor = true;
      this.BTBrowseToImage.Click += new System.EventHandler(this.BTBrowseToImage_Click);
      // 
      // TBCenterCoordinatesRA
      // 
      this.TBCenterCoordinatesRA.Location = new System.Drawing.Point(204, 26);
      this.TBCenterCoordinatesRA.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBCenterCoordinatesRA.Name = "TBCenterCoordinatesRA";
      this.TBCenterCoordinatesRA.Size = new System.Drawing.Size(107, 22);
      this.TBCenterCoordinatesRA.TabIndex = 5;
      this.TBCenterCoordinatesRA.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.TBCenterCoordinatesRA.TextChanged += new System.EventHandler(this.TBCenterCoordinatesRA_TextChanged);
      this.TBCenterCoordinatesRA.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TBCenterCoordinatesRA_MouseUp);
      // 
      // TBCenterCoordinatesDec
      // 
      this.TBCenterCoordinatesDec.Location = new System.Drawing.Point(317, 26);
      this.TBCenterCoordinatesDec.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBCenterCoordinatesDec.Name = "TBCenterCoordinatesDec";
      this.TBCenterCoordinatesDec.Size = new System.Drawing.Size(108, 22);
      this.TBCenterCoordinatesDec.TabIndex = 7;
      this.TBCenterCoordinatesDec.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.TBCenterCoordinatesDec.TextChanged += new System.EventHandler(this.TBCenterCoordinatesDec_TextChanged);
      this.TBCenterCoordinatesDec.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TBCenterCoordinatesDec_MouseUp);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(391, 231);
      this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(191, 17);
      this.label1.TabIndex = 8;
      this.label1.Text = "Image Scale (ArcSecsPerPix)";
      // 
      // label2
      // 
      this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(12, 53);
      this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(165, 17);
      this.label2.TabIndex = 11;
      this.label2.Text = "Image Size (Arc Minutes)";
      this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // TBImageSizeY
      // 
      this.TBImageSizeY.Location = new System.Drawing.Point(317, 55);
      this.TBImageSizeY.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBImageSizeY.Name = "TBImageSizeY";
      this.TBImageSizeY.Size = new System.Drawing.Size(108, 22);
      this.TBImageSizeY.TabIndex = 10;
      this.TBImageSizeY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.TBImageSizeY.TextChanged += new System.EventHandler(this.TBImageSizeY_TextChanged);
      this.TBImageSizeY.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TBImageSizeY_MouseUp);
      // 
      // TBImageSizeX
      // 
      this.TBImageSizeX.Location = new System.Drawing.Point(204, 55);
      this.TBImageSizeX.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBImageSizeX.Name = "TBImageSizeX";
      this.TBImageSizeX.Size = new System.Drawing.Size(107, 22);
      this.TBImageSizeX.TabIndex = 9;
      this.TBImageSizeX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.TBImageSizeX.TextChanged += new System.EventHandler(this.TBImageSizeX_TextChanged);
      this.TBImageSizeX.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TBImageSizeX_MouseUp);
      // 
      // TBImageScale
      // 
      this.TBImageScale.Location = new System.Drawing.Point(184, 225);
      this.TBImageScale.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBImageScale.Name = "TBImageScale";
      this.TBImageScale.ReadOnly = true;
      this.TBImageScale.Size = new System.Drawing.Size(197, 22);
      this.TBImageScale.TabIndex = 12;
      this.TBImageScale.Text = "N/A";
      this.TBImageScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(391, 266);
      this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(169, 17);
      this.label3.TabIndex = 16;
      this.label3.Text = "Rotation Angle (Degrees)";
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(391, 298);
      this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(104, 17);
      this.label4.TabIndex = 17;
      this.label4.Text = "Extracted Stars";
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(391, 329);
      this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(99, 17);
      this.label5.TabIndex = 18;
      this.label5.Text = "Matched Stars";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(389, 361);
      this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(240, 17);
      this.label6.TabIndex = 20;
      this.label6.Text = "Elongation:   %,  Distance (Arc Secs)";
      // 
      // TBImagePathName
      // 
      this.TBImagePathName.Location = new System.Drawing.Point(16, 193);
      this.TBImagePathName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBImagePathName.Name = "TBImagePathName";
      this.TBImagePathName.Size = new System.Drawing.Size(691, 22);
      this.TBImagePathName.TabIndex = 21;
      this.TBImagePathName.TextChanged += new System.EventHandler(this.TBImagePathName_TextChanged);
      this.TBImagePathName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TBImagePathName_MouseUp);
      // 
      // TBStatus
      // 
      this.TBStatus.Location = new System.Drawing.Point(4, 490);
      this.TBStatus.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBStatus.Multiline = true;
      this.TBStatus.Name = "TBStatus";
      this.TBStatus.ReadOnly = true;
      this.TBStatus.Size = new System.Drawing.Size(691, 104);
      this.TBStatus.TabIndex = 22;
      // 
      // label7
      // 
      this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(9, 29);
      this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(168, 17);
      this.label7.TabIndex = 23;
      this.label7.Text = "Center Coord\'s (RA, Dec)";
      this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // TBRotationAngle
      // 
      this.TBRotationAngle.Location = new System.Drawing.Point(184, 261);
      this.TBRotationAngle.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBRotationAngle.Name = "TBRotationAngle";
      this.TBRotationAngle.ReadOnly = true;
      this.TBRotationAngle.Size = new System.Drawing.Size(197, 22);
      this.TBRotationAngle.TabIndex = 24;
      this.TBRotationAngle.Text = "N/A";
      this.TBRotationAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // TBExtractedStars
      // 
      this.TBExtractedStars.Location = new System.Drawing.Point(184, 293);
      this.TBExtractedStars.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBExtractedStars.Name = "TBExtractedStars";
      this.TBExtractedStars.ReadOnly = true;
      this.TBExtractedStars.Size = new System.Drawing.Size(197, 22);
      this.TBExtractedStars.TabIndex = 25;
      this.TBExtractedStars.Text = "N/A";
      this.TBExtractedStars.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // TBMatchedStars
      // 
      this.TBMatchedStars.Location = new System.Drawing.Point(184, 325);
      this.TBMatchedStars.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBMatchedStars.Name = "TBMatchedStars";
      this.TBMatchedStars.ReadOnly = true;
      this.TBMatchedStars.Size = new System.Drawing.Size(197, 22);
      this.TBMatchedStars.TabIndex = 26;
      this.TBMatchedStars.Text = "N/A";
      this.TBMatchedStars.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // TBWesternElongation
      // 
      this.TBWesternElongation.Location = new System.Drawing.Point(183, 357);
      this.TBWesternElongation.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBWesternElongation.Name = "TBWesternElongation";
      this.TBWesternElongation.ReadOnly = true;
      this.TBWesternElongation.Size = new System.Drawing.Size(197, 22);
      this.TBWesternElongation.TabIndex = 27;
      this.TBWesternElongation.Text = "N/A";
      this.TBWesternElongation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // TBBackCntr
      // 
      this.TBBackCntr.Location = new System.Drawing.Point(556, 430);
      this.TBBackCntr.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBBackCntr.Name = "TBBackCntr";
      this.TBBackCntr.ReadOnly = true;
      this.TBBackCntr.Size = new System.Drawing.Size(144, 22);
      this.TBBackCntr.TabIndex = 28;
      this.TBBackCntr.Text = "N/A";
      this.TBBackCntr.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.TBBackCntr.Visible = false;
      // 
      // TBImageSizeYSolved
      // 
      this.TBImageSizeYSolved.Location = new System.Drawing.Point(544, 55);
      this.TBImageSizeYSolved.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBImageSizeYSolved.Name = "TBImageSizeYSolved";
      this.TBImageSizeYSolved.ReadOnly = true;
      this.TBImageSizeYSolved.Size = new System.Drawing.Size(108, 22);
      this.TBImageSizeYSolved.TabIndex = 32;
      this.TBImageSizeYSolved.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // TBImageSizeXSolved
      // 
      this.TBImageSizeXSolved.Location = new System.Drawing.Point(431, 55);
      this.TBImageSizeXSolved.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBImageSizeXSolved.Name = "TBImageSizeXSolved";
      this.TBImageSizeXSolved.ReadOnly = true;
      this.TBImageSizeXSolved.Size = new System.Drawing.Size(108, 22);
      this.TBImageSizeXSolved.TabIndex = 31;
      this.TBImageSizeXSolved.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // TBCenterCoordinatesDecSolved
      // 
      this.TBCenterCoordinatesDecSolved.Location = new System.Drawing.Point(544, 26);
      this.TBCenterCoordinatesDecSolved.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBCenterCoordinatesDecSolved.Name = "TBCenterCoordinatesDecSolved";
      this.TBCenterCoordinatesDecSolved.ReadOnly = true;
      this.TBCenterCoordinatesDecSolved.Size = new System.Drawing.Size(108, 22);
      this.TBCenterCoordinatesDecSolved.TabIndex = 30;
      this.TBCenterCoordinatesDecSolved.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // TBCenterCoordinatesRASolved
      // 
      this.TBCenterCoordinatesRASolved.Location = new System.Drawing.Point(431, 26);
      this.TBCenterCoordinatesRASolved.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBCenterCoordinatesRASolved.Name = "TBCenterCoordinatesRASolved";
      this.TBCenterCoordinatesRASolved.ReadOnly = true;
      this.TBCenterCoordinatesRASolved.Size = new System.Drawing.Size(108, 22);
      this.TBCenterCoordinatesRASolved.TabIndex = 29;
      this.TBCenterCoordinatesRASolved.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(284, 6);
      this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(57, 17);
      this.label8.TabIndex = 33;
      this.label8.Text = "Starting";
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(512, 6);
      this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(51, 17);
      this.label9.TabIndex = 34;
      this.label9.Text = "Solved";
      // 
      // TBDifference
      // 
      this.TBDifference.Location = new System.Drawing.Point(437, 87);
      this.TBDifference.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBDifference.Name = "TBDifference";
      this.TBDifference.ReadOnly = true;
      this.TBDifference.Size = new System.Drawing.Size(108, 22);
      this.TBDifference.TabIndex = 35;
      this.TBDifference.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(363, 116);
      this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(259, 17);
      this.label10.TabIndex = 36;
      this.label10.Text = "Difference Between Starting and Solved";
      // 
      // BTGetFromScope
      // 
      this.BTGetFromScope.Location = new System.Drawing.Point(10, 84);
      this.BTGetFromScope.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.BTGetFromScope.Name = "BTGetFromScope";
      this.BTGetFromScope.Size = new System.Drawing.Size(164, 61);
      this.BTGetFromScope.TabIndex = 37;
      this.BTGetFromScope.Text = "Get Starting Info From CalreBex";
      this.BTGetFromScope.UseVisualStyleBackColor = true;
      this.BTGetFromScope.Click += new System.EventHandler(this.BTGetFromScope_Click);
      // 
      // TBMatchTime
      // 
      this.TBMatchTime.Location = new System.Drawing.Point(184, 465);
      this.TBMatchTime.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBMatchTime.Name = "TBMatchTime";
      this.TBMatchTime.ReadOnly = true;
      this.TBMatchTime.Size = new System.Drawing.Size(197, 22);
      this.TBMatchTime.TabIndex = 41;
      this.TBMatchTime.Text = "N/A";
      this.TBMatchTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(391, 469);
      this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(150, 17);
      this.label11.TabIndex = 40;
      this.label11.Text = "Match Time (Seconds)";
      // 
      // BTSyncTelescope
      // 
      this.BTSyncTelescope.Location = new System.Drawing.Point(16, 305);
      this.BTSyncTelescope.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.BTSyncTelescope.Name = "BTSyncTelescope";
      this.BTSyncTelescope.Size = new System.Drawing.Size(149, 44);
      this.BTSyncTelescope.TabIndex = 42;
      this.BTSyncTelescope.Text = "Sync Telescope";
      this.BTSyncTelescope.UseVisualStyleBackColor = true;
      this.BTSyncTelescope.Click += new System.EventHandler(this.BTSyncTelescope_Click);
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(189, 160);
      this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(149, 17);
      this.label12.TabIndex = 44;
      this.label12.Text = "Current Alt/Az AirMass";
      // 
      // TBCurAltAz
      // 
      this.TBCurAltAz.Location = new System.Drawing.Point(347, 156);
      this.TBCurAltAz.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBCurAltAz.Name = "TBCurAltAz";
      this.TBCurAltAz.ReadOnly = true;
      this.TBCurAltAz.Size = new System.Drawing.Size(348, 22);
      this.TBCurAltAz.TabIndex = 45;
      // 
      // TBElongAngle
      // 
      this.TBElongAngle.Location = new System.Drawing.Point(183, 396);
      this.TBElongAngle.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBElongAngle.Name = "TBElongAngle";
      this.TBElongAngle.ReadOnly = true;
      this.TBElongAngle.Size = new System.Drawing.Size(197, 22);
      this.TBElongAngle.TabIndex = 47;
      this.TBElongAngle.Text = "N/A";
      this.TBElongAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label13
      // 
      this.label13.AutoSize = true;
      this.label13.Location = new System.Drawing.Point(389, 400);
      this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(258, 17);
      this.label13.TabIndex = 46;
      this.label13.Text = "Elongation Angle:  Plate, Sky (Degrees)";
      // 
      // TBAvgStarDiam
      // 
      this.TBAvgStarDiam.Location = new System.Drawing.Point(184, 433);
      this.TBAvgStarDiam.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.TBAvgStarDiam.Name = "TBAvgStarDiam";
      this.TBAvgStarDiam.ReadOnly = true;
      this.TBAvgStarDiam.Size = new System.Drawing.Size(197, 22);
      this.TBAvgStarDiam.TabIndex = 49;
      this.TBAvgStarDiam.Text = "N/A";
      this.TBAvgStarDiam.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // label14
      // 
      this.label14.AutoSize = true;
      this.label14.Location = new System.Drawing.Point(391, 437);
      this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(252, 17);
      this.label14.TabIndex = 48;
      this.label14.Text = "AverageRMS Star Diameter (Arc Secs)";
      // 
      // RBJNow
      // 
      this.RBJNow.AutoSize = true;
      this.RBJNow.Location = new System.Drawing.Point(184, 117);
      this.RBJNow.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.RBJNow.Name = "RBJNow";
      this.RBJNow.Size = new System.Drawing.Size(107, 21);
      this.RBJNow.TabIndex = 50;
      this.RBJNow.Text = "Epoch JNow";
      this.RBJNow.UseVisualStyleBackColor = true;
      this.RBJNow.CheckedChanged += new System.EventHandler(this.RBJNow_CheckedChanged);
      // 
      // RBJ2000
      // 
      this.RBJ2000.AutoSize = true;
      this.RBJ2000.Checked = true;
      this.RBJ2000.Location = new System.Drawing.Point(184, 89);
      this.RBJ2000.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.RBJ2000.Name = "RBJ2000";
      this.RBJ2000.Size = new System.Drawing.Size(112, 21);
      this.RBJ2000.TabIndex = 51;
      this.RBJ2000.TabStop = true;
      this.RBJ2000.Text = "Epoch J2000";
      this.RBJ2000.UseVisualStyleBackColor = true;
      this.RBJ2000.CheckedChanged += new System.EventHandler(this.RBJ2000_CheckedChanged);
      // 
      // label15
      // 
      this.label15.AutoSize = true;
      this.label15.Location = new System.Drawing.Point(552, 91);
      this.label15.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(109, 17);
      this.label15.TabIndex = 52;
      this.label15.Text = "Degs:Mins:Secs";
      // 
      // BTViewWithPS3
      // 
      this.BTViewWithPS3.Location = new System.Drawing.Point(16, 422);
      this.BTViewWithPS3.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.BTViewWithPS3.Name = "BTViewWithPS3";
      this.BTViewWithPS3.Size = new System.Drawing.Size(149, 44);
      this.BTViewWithPS3.TabIndex = 53;
      this.BTViewWithPS3.Text = "View with FitsViewer";
      this.BTViewWithPS3.UseVisualStyleBackColor = true;
      this.BTViewWithPS3.Click += new System.EventHandler(this.BTViewWithPS3_Click);
      // 
      // timer1
      // 
      this.timer1.Enabled = true;
      this.timer1.Interval = 250;
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      // 
      // BTUpdateWCS
      // 
      this.BTUpdateWCS.Location = new System.Drawing.Point(16, 364);
      this.BTUpdateWCS.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.BTUpdateWCS.Name = "BTUpdateWCS";
      this.BTUpdateWCS.Size = new System.Drawing.Size(149, 44);
      this.BTUpdateWCS.TabIndex = 54;
      this.BTUpdateWCS.Text = "Update WCS in Fits Header";
      this.BTUpdateWCS.UseVisualStyleBackColor = true;
      this.BTUpdateWCS.Click += new System.EventHandler(this.BTUpdateWCS_Click);
      // 
      // BTHelp
      // 
      this.BTHelp.Location = new System.Drawing.Point(639, 223);
      this.BTHelp.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.BTHelp.Name = "BTHelp";
      this.BTHelp.Size = new System.Drawing.Size(69, 28);
      this.BTHelp.TabIndex = 55;
      this.BTHelp.Text = "Help";
      this.BTHelp.UseVisualStyleBackColor = true;
      this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click_1);
      // 
      // BTSaveFOV
      // 
      this.BTSaveFOV.Location = new System.Drawing.Point(655, 26);
      this.BTSaveFOV.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.BTSaveFOV.Name = "BTSaveFOV";
      this.BTSaveFOV.Size = new System.Drawing.Size(69, 52);
      this.BTSaveFOV.TabIndex = 56;
      this.BTSaveFOV.Text = "Save FOV";
      this.BTSaveFOV.UseVisualStyleBackColor = true;
      this.BTSaveFOV.Visible = false;
      this.BTSaveFOV.Click += new System.EventHandler(this.BTSaveFOV_Click);
      // 
      // PlateSolve3
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(724, 609);
      this.Controls.Add(this.BTSaveFOV);
      this.Controls.Add(this.BTHelp);
      this.Controls.Add(this.BTUpdateWCS);
      this.Controls.Add(this.BTViewWithPS3);
      this.Controls.Add(this.label15);
      this.Controls.Add(this.RBJ2000);
      this.Controls.Add(this.RBJNow);
      this.Controls.Add(this.TBAvgStarDiam);
      this.Controls.Add(this.label14);
      this.Controls.Add(this.TBElongAngle);
      this.Controls.Add(this.label13);
      this.Controls.Add(this.TBCurAltAz);
      this.Controls.Add(this.label12);
      this.Controls.Add(this.BTSyncTelescope);
      this.Controls.Add(this.TBMatchTime);
      this.Controls.Add(this.label11);
      this.Controls.Add(this.BTGetFromScope);
      this.Controls.Add(this.label10);
      this.Controls.Add(this.TBDifference);
      this.Controls.Add(this.label9);
      this.Controls.Add(this.label8);
      this.Controls.Add(this.TBImageSizeYSolved);
      this.Controls.Add(this.TBImageSizeXSolved);
      this.Controls.Add(this.TBCenterCoordinatesDecSolved);
      this.Controls.Add(this.TBCenterCoordinatesRASolved);
      this.Controls.Add(this.TBBackCntr);
      this.Controls.Add(this.TBWesternElongation);
      this.Controls.Add(this.TBMatchedStars);
      this.Controls.Add(this.TBExtractedStars);
      this.Controls.Add(this.TBRotationAngle);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.TBStatus);
      this.Controls.Add(this.TBImagePathName);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.TBImageScale);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.TBImageSizeY);
      this.Controls.Add(this.TBImageSizeX);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.TBCenterCoordinatesDec);
      this.Controls.Add(this.TBCenterCoordinatesRA);
      this.Controls.Add(this.BTBrowseToImage);
      this.Controls.Add(this.BTPlateSolve);
      this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.Name = "PlateSolve3";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PlateSolve3_FormClosing);
      this.Load += new System.EventHandler(this.PlateSolve3_Load);
      this.LocationChanged += new System.EventHandler(this.PlateSolve3_LocationChanged);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    /// <summary>
    /// Each move, including moves made by SetWindowLocation, raises the count SaveWindowLocation
    /// tests.
    /// </summary>
    private void PlateSolve3_LocationChanged(object sender, System.EventArgs e) {
      WindowChanged++;
    }
  }
}
