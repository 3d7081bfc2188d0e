/*
 * Handles the sky window's timer, mouse, keyboard and zoom events, and turns search targets into
 * right ascension and declination. SkyTimer_Tick is the hub. Each tick it updates menu states and
 * the status labels, and redraws the overlays on top of the last sky image. It also decides when
 * BakWorker should repaint that sky image in the background. DoingWork and ImpendingPaint form a
 * handshake so that only one background paint runs at a time. The zoom and pan handlers change
 * SkyLen, ZoomFactor and the screen offsets, save the old values for ZoomPrevious, and ask for a
 * redraw through MyInvalidate.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.IO;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Threading;
using MyUtils;

namespace Cymera {
    public partial class SkyWindow : Form {

        /// <summary>
        /// Matches the search text by prefix only (IndexOf == 0), so "MARS" and "Mars 2" both pick
        /// Mars, and the first test that matches wins. For a match it fills ra/de from the current
        /// positions in the planet table and returns a display name. Table index 0 is the Sun, 10
        /// is the Moon, and 1 to 9 are the planets in order outward. Any text that matches nothing
        /// sets both coordinates to 0 and returns an empty string, which callers can test for.
        /// </summary>
        private string GetPlanetData(string SearchS, ref double ra, ref double de) {

            // Upper-casing makes the prefix tests below case-insensitive.
            SearchS = SearchS.ToUpper();
            if (SearchS.IndexOf("MERCURY") == 0) {
                ra = TelCon.TCPlanets.planets.All.Plan[1].RANow;
                de = TelCon.TCPlanets.planets.All.Plan[1].DecNow;
                return "Mercury";
            }
            else if (SearchS.IndexOf("VENUS") == 0) {
                ra = TelCon.TCPlanets.planets.All.Plan[2].RANow;
                de = TelCon.TCPlanets.planets.All.Plan[2].DecNow;
                return "Venus";
            }
            else if (SearchS.IndexOf("EARTH") == 0) {
                // Earth has no sky position, so the coordinates are zeroed and a message is
                // returned in place of a name.
                ra = 0;
                de = 0;
                return "EARTH. That's the Nadir! Please look down!";
            }
            else if (SearchS.IndexOf("MARS") == 0) {
                ra = TelCon.TCPlanets.planets.All.Plan[4].RANow;
                de = TelCon.TCPlanets.planets.All.Plan[4].DecNow;
                return "Mars";
            }
            else if (SearchS.IndexOf("JUPITER") == 0) {
                ra = TelCon.TCPlanets.planets.All.Plan[5].RANow;
                de = TelCon.TCPlanets.planets.All.Plan[5].DecNow;
                return "Jupiter";
            }
            else if (SearchS.IndexOf("SATURN") == 0) {
                ra = TelCon.TCPlanets.planets.All.Plan[6].RANow;
                de = TelCon.TCPlanets.planets.All.Plan[6].DecNow;
                return "Saturn";
            }
            else if (SearchS.IndexOf("URANUS") == 0) {
                ra = TelCon.TCPlanets.planets.All.Plan[7].RANow;
                de = TelCon.TCPlanets.planets.All.Plan[7].DecNow;
                return "Uranus";
            }
            else if (SearchS.IndexOf("NEPTUNE") == 0) {
                ra = TelCon.TCPlanets.planets.All.Plan[8].RANow;
                de = TelCon.TCPlanets.planets.All.Plan[8].DecNow;
                return "Neptune";
            }
            else if (SearchS.IndexOf("PLUTO") == 0) {
                // The coordinates are filled as for any planet, but the returned text is a
                // multi-line message rather than a plain name.
                ra = TelCon.TCPlanets.planets.All.Plan[9].RANow;
                de = TelCon.TCPlanets.planets.All.Plan[9].DecNow;
                string s = "~!___|------|____0____0\r\n    |______|----| oo |\r\n    /      \\    |____|\r\n |       }      O"; return s+"\r\nSorry, I'm not a planet anymore,\r\n I'm just a Disney Character!";
            }
            else if (SearchS.IndexOf("SUN") == 0) {
                ra = TelCon.TCPlanets.planets.All.Plan[0].RANow;
                de = TelCon.TCPlanets.planets.All.Plan[0].DecNow;
                return "Sun";
            }
            else if (SearchS.IndexOf("MOON") == 0) {
                ra = TelCon.TCPlanets.planets.All.Plan[10].RANow;
                de = TelCon.TCPlanets.planets.All.Plan[10].DecNow;
                return "Moon";
            }
            else {
                // No match: both coordinates are zero and the name is empty.
                ra = de = 0;
                return "";
            }
        }

        /// <summary>
        /// Record is one index that spans two binary files. Values below StarStart address the
        /// deep-sky file directly. Values at or above it address the star file after StarStart is
        /// subtracted. The byte offset is the record length times the local index. For example,
        /// with StarStart = 5000, record 5003 reads star record 3 at 3 × StarFileRecordLen. The
        /// file is opened for reading on every call and closed before returning.
        /// </summary>
        private string GetSearchObject(int Record, ref double Rar, ref double Der) {
            string ret = "";
            BinaryReader BP = null;
            if (Record >= StarStart) {
                Record = Record - StarStart;
                BP = new BinaryReader(File.Open(StarsFileName2, FileMode.Open, FileAccess.Read));
                int StartL = StarFileRecordLen * Record;
                ret = GetStarFromBinFile(StartL, BP, ref Rar, ref Der);
            }
            else {
                BP = new BinaryReader(File.Open(DeepSkyFileName2, FileMode.Open, FileAccess.Read));
                int StartL = DSOFileRecordLen * Record;
                ret = GetDeepSkyFromBinFile(StartL, BP, ref Rar, ref Der);
            }
            BP.Close();
            return ret;
        }

        /// <summary>
        /// If the form itself lacks focus, clearing ActiveControl takes the keyboard focus away
        /// from any child control. MouseInWin later decides whether the comet and asteroid list
        /// selections or the mouse position drive the object label.
        /// </summary>
        private void SkyWindow_MouseEnter(object sender, EventArgs e) {
            if (!Focused) { if (ActiveControl != null) ActiveControl = null; }
            MouseInWin = true;
        }

        private void SkyWindow_MouseLeave(object sender, EventArgs e) {
            MouseInWin = false;
            if (!MouseInWin) MouseInWin = false;
        }

        /// <summary>
        /// PaintPictureBox runs here on the worker's thread. That thread gets the en-US culture, so
        /// number formatting and parsing during the paint use '.' as the decimal separator whatever
        /// the user's locale.
        /// </summary>
        private void BakWorker_DoWork(object sender, DoWorkEventArgs e) {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");
            PaintPictureBox();
        }

        /// <summary>
        /// Clearing DoingWork lets the timer start the next background paint; a paint requested in
        /// the meantime is picked up through ImpendingPaint on a later tick.
        /// </summary>
        private void BakWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) { DoingWork = false; }

        private void SkyTimer_Tick(object sender, EventArgs e) {
            int key = 0;
            // The tick counter drives the throttled work below, the loading animation and the
            // settle delay after a resize.
            SkyTimerTickCntr++;

            // ObjectsMenuPerformClick works as a countdown. Set to N, it fires the menu keystrokes
            // ("%o" is Alt+O in SendKeys notation) on the tick that brings it to 1, that is N−1
            // ticks later, and then resets to 0. It sits above the reentry guard, so it advances
            // even while a tick is in progress.
            if (keepUpObjectsMenu && ObjectsMenuPerformClick > 0) {
                if (--ObjectsMenuPerformClick == 1) {
                    ObjectsMenuPerformClick = 0;
                    SendKeys.Send("%o");
                    SendKeys.Send("{ENTER}");
                    viewToolStripMenuItem.PerformClick();
                }
            }

            // Blocks a nested tick while one is still running. Every return after the flag is set
            // must clear it first, or the timer stops doing any work.
            if (InSkyTimer) return;
            InSkyTimer = true;
            if (TelCon.ShutDown) { InSkyTimer = false; return; }
            // Only every fourth tick (low two bits zero) refreshes the comet and asteroid menu
            // enablement and checks the files. Each load item is only switched on, never off, once
            // its file exists.
            if ((SkyTimerTickCntr & 0x3) == 0) {
                searchForCometToolStripMenuItem.Enabled = cometSelectionToolStripMenuItem.Enabled = CometsLoaded;
                if (AstClass != null) searchForAsteroidToolStripMenuItem.Enabled = asteroidSelectionToolStripMenuItem.Enabled = AstClass.AsteroidsLoaded;
                if (!loadCometsFromExistingSoft00CmttxtToolStripMenuItem.Enabled) { loadCometsFromExistingSoft00CmttxtToolStripMenuItem.Enabled = File.Exists(CometFileName); }
                if (!loadAsteroidsFromExistingAstorbdatToolStripMenuItem.Enabled) { if (AstClass != null) loadAsteroidsFromExistingAstorbdatToolStripMenuItem.Enabled = File.Exists(AstClass.AsteroidFileName); }
            }
            try {
                // After a resize, SizeChangedTimerCntr holds the tick number of the change. Layout
                // is adjusted once the counter is more than two ticks past it; for example, set at
                // tick 100, it adjusts at tick 103. Until then, the rest of the tick is skipped.
                if (SizeChangedTimerCntr > 0) {
                    if (SkyTimerTickCntr - SizeChangedTimerCntr > 2) {
                        AdjustWindowsFromSizeChange();
                        SizeChangedTimerCntr = 0;
                    }
                    InSkyTimer = false;
                    return;
                }
                // The date/time dialog was confirmed, so the window switches to a fixed time. The
                // Julian day, all planet positions and the sidereal time (from the site longitude
                // and the UTC of the chosen time) are recomputed before a repaint is requested.
                if (DateTimeSetter.ClickedOK == true) {
                    DateTimeSetter.ClickedOK = false;
                    UseStaticTime = true;
                    StaticTimeStart = Environment.TickCount;
                    StaticTime = DateTimeSetter.RetDateTime;
                    PlanetoidUpdateJD = MyUtils.MyUtil.GetCurrentJulDay(StaticTime);
                    TelCon.TCPlanets.planets.CalculateAllPositions(PlanetoidUpdateJD);
                    ScreenSiderealTime = LScreenSiderealTime = TelCon.SiderealTime(cfg.SiteLongitude * TelCon.DegRad, StaticTime.ToUniversalTime());
                    DeepSkyDataChanged = true;
                    // A paint is already running, so ImpendingPaint = 2 asks for another one after
                    // it ends; otherwise one starts at once.
                    if (DoingWork) { ImpendingPaint = 2; }
                    else {
                        DoingWork = true;
                        ImpendingPaint = -1;
                        BakWorker.RunWorkerAsync();
                        // don't ever use Invoke (I think)...see the wartning at https://docs.microsoft.com/en-us/dotnet/api/system.windows.forms.control.invoke?view=netframework-4.8
                        MyInvalidate();
                    }
                }
                // Elapsed milliseconds since the window started. The first tick that lands between
                // 2.0 and 2.5 s forces a full star and deep-sky redraw. Moving WindowStartTime
                // back 500 ms pushes later readings past 2500, so this runs once; for example,
                // 2100 becomes 2600 or more on the next tick.
                ulong MSec = (ulong)Environment.TickCount - WindowStartTime;
                if (MSec > 2000 && MSec < 2500) {
                    WindowStartTime -= 500;
                    DeepSkyDataChanged = StarDataChanged = true;
                    ImpendingPaint = -1;
                }
                // The mouse position becomes altitude/azimuth (kept for the status lines), then
                // hour angle/declination through the site latitude. Adding the screen sidereal
                // time and taking off whole turns above 2π gives the RA shown as Mou_RA.
                key = MouseToAltAz(key, radec, null);
                double AltCur, ACur;
                AltCur = radec.DecAlt; ACur = radec.HrAz;
                TelCon.Altaz2Radec(radec.DecAlt, radec.HrAz, cfg.SiteLatitude * TelCon.DegRad, radec);
                radec.HrAz += ScreenSiderealTime; while (radec.HrAz > TelCon.twoPi) { radec.HrAz -= TelCon.twoPi; }
                long TStart = DateTime.Now.Ticks;
                // The overlays are drawn onto a copy of the finished sky image, never onto the
                // image itself. This lets destination markers, the scope marker, the satellite and
                // drag graphics move every tick without a background repaint.
                SkyGrafMerge.DrawImage(MainScreenImage, 0, 0);
                // Once DrawMaybe is positive it counts up each tick, and the candidate destination
                // is drawn only on alternate ticks, so it blinks.
                if (DrawMaybe > 0 && ++DrawMaybe % 2 == 1) DrawMaybeDestination(SkyGrafMerge, DrawMaybeRA, DrawMaybeDec);
                DrawDestination(SkyGrafMerge);
                if (PlacingFOV) DrawScope(SkyGrafMerge, radec.HrAz, radec.DecAlt);
                // The result records whether the scope marker landed on screen; the lock-to-scope
                // branch below uses it to re-pan.
                ScopeBugOnScreen = DrawScope(SkyGrafMerge, 0, 0);
                if (SatAlt > 0) DrawTheSat(SkyGrafMerge);
                try { if (MouseDragging) DrawDragStuff(SkyGrafMerge); } catch { }
                // The merged image is drawn below the menu strip, hence the MenuHeight offset.
                SkyWinGraf.DrawImage(MainScreenImageMerge, 0F, 0F + MenuHeight);
                TimeForDrawingImage = DateTime.Now.Ticks - TStart;
                if (UseStaticTime) LBSkyInfo.Text = MyUtils.MyUtil.MakeTimeStamp(StaticTime);
                else LBSkyInfo.Text = MyUtils.MyUtil.MakeTimeStamp(DateTime.Now);
                // While files load, a dot animation replaces the coordinate lines, cycling through
                // 1 to 4 dots with the low two bits of the tick counter.
                if (LoadingFromFiles.Length > 0) {
                    LBSkyInfo.Text += "\nLoading Database";
                    switch (SkyTimerTickCntr & 3) {
                        case 0: { LBSkyInfo.Text += "."; break; }
                        case 1: { LBSkyInfo.Text += ".."; break; }
                        case 2: { LBSkyInfo.Text += "..."; break; }
                        case 3: { LBSkyInfo.Text += "...."; break; }
                    }
                }
                else {
                    LBSkyInfo.Text += "\nMou_RA=" + MyUtils.ToStrings.Rads2Time(radec.HrAz);
                    LBSkyInfo.Text += "\nMouDec=" + MyUtils.ToStrings.Rads2Degs(radec.DecAlt);
                    LBSkyInfo.Text += "\nMouAlt=" + MyUtils.ToStrings.Rads2Degs(AltCur);
                    LBSkyInfo.Text += "\nMouAz=" + MyUtils.ToStrings.Rads2Degs(ACur);
                    LBAltitude.Text = MyUtils.ToStrings.Rads2Degs(TelCon.ScopeAl);
                    LBSkyInfo.Text += "\nScopeAl=" + MyUtils.ToStrings.Rads2Degs(TelCon.ScopeAl) + "\nScopeAz=" + MyUtils.ToStrings.Rads2Degs(TelCon.ScopeAz) +
                        "\nCurAlLim=" + MyUtils.ToStrings.Rads2Degs(cfg.CurrentAlLimit(TelCon.ScopeAz));

                    LBSkyInfo.Text += "\nRA Rate=" + Math.Round(TelCon.PlanetoidRateRA / TelCon.Arc2Rad, 4) + "\nDec Rate=" + Math.Round((TelCon.PlanetoidRateDec / TelCon.Arc2Rad), 4);
                }

                // The rotator angle comes from one of two sources. The TCP path reads the right or
                // left rotator values, depending on TCPIsTrackingFromRotatorRight. Otherwise it
                // reads the driver object directly.
                if (TelCon.TCPRotator) {

                    double Ang = 0; bool IsMov = false;
                    if (TelCon.TCPIsTrackingFromRotatorRight) {
                        Ang = Math.Round(TelCon.TCPRotatorAngleFromRotatorRight, 1);
                        IsMov = TelCon.TCPIsMovingFromRotatorRight;
                    }
                    else {
                        Ang = Math.Round(TelCon.TCPRotatorAngleFromRotatorLeft, 1);
                        IsMov = TelCon.TCPIsMovingFromRotatorLeft;
                    }
                    LBSkyInfo.Text += "\nRotAng=" + Ang +
                        "\nIsMov=" + IsMov;
                }
                else if (TelCon.ARotator != null) {
                    // The time is taken before the two driver reads. If together they take more
                    // than 25,000,000 ticks (2.5 s), the rotator is disconnected. Any exception
                    // from the driver also disconnects it, using the exception text.
                    DateTime StartWait = DateTime.Now;

                    try {
                        LBSkyInfo.Text += "\nRotAng=" + Math.Round(TelCon.ARotator.Position, 1) +
                            "\nIsMov=" + TelCon.ARotator.IsMoving;
                        if (DateTime.Now.Ticks - StartWait.Ticks > 25000000L) {
                            TelCon.DisconnectRotator("Disconnected Rotator 'cuz of TimeOut!");
                        }
                    }
                    catch (Exception Ex) {
                        TelCon.DisconnectRotator(Ex.Message);
                    }
                }
                if (AstClass != null && AstClass.AstMess.Length > 0)
                    LBSkyInfo.Text += "\n" + AstClass.AstMess;

                // CometMessageTimer holds the DateTime ticks at which the download message was
                // set, so the message stays in the status text for 10 seconds afterwards.
                if (DateTime.Now.Ticks - CometMessageTimer < 100000000)  // 10 seconds
                    LBSkyInfo.Text += "\n" + DownloadCometsMessage;

                // The label height follows the number of status lines, so lines added above grow
                // the label.
                LBSkyInfo.Height = HowManyLinesInString(LBSkyInfo.Text) * SkyInfoFntHt;
                // Triggers one full refresh when asteroids first become loaded. The line after it
                // copies the loaded flag back, so an unload followed by a reload triggers the
                // refresh again.
                if (AstClass != null && AstClass.AsteroidsLoaded && RefreshedWithAsteroids == false) {
                    RefreshedWithAsteroids = true;
                    RefreshAll();
                }
                if (AstClass != null) RefreshedWithAsteroids = AstClass.AsteroidsLoaded;
                // The ecliptic is drawn once, on the first tick after DoneWithEcliptic turns true;
                // LDoneWithEcliptic then stays true.
                if (LDoneWithEcliptic != true) {
                    if (DoneWithEcliptic == true) { DrawEcliptic(); }
                    LDoneWithEcliptic = DoneWithEcliptic;
                }
            }
            catch {
                // do nothing about it, but do this again!
            }
            // On the first tick the window is visible, the configured rotator is connected if its
            // name is longer than three characters and none is connected yet. A failure shows a
            // message that closes itself after 8 time units.
            if (LastVisible == false && Visible == true) {
                if (cfg.AscomRotator.Length > 3) {
                    LastVisible = Visible;
                    if (TelCon.ARotator == null) {
                        try {
                            TelCon.ConnectTheRotator(cfg.AscomRotator);
                        }
                        catch { TelCon.ARotator = null; }
                        if (TelCon.ARotator == null) {
                            MyUtils.MyUtil.OKWithTimer("SkyView Opening...  Rotator " + cfg.AscomRotator + " Not Connected! Please use the Config tab/ChangeConfig to configure your rotator", "To Whom It May Concern!", 8, TelCon.AllRed);
                        }
                    }
                }
            }

            LastVisible = Visible;
            int f = 0;
            // Bit 30 of Option2Bits selects which calibration count is watched. A change in that
            // count after the first five ticks forces a full invalidate.
            if ((cfg.Option2Bits & (1<<30)) > 0) f = TelCon.PointXP.NumCalPoints;
            else f = TelCon.pxpW.PointXP.NumCalStars;

            if (f != lncp && SkyTimerTickCntr > 5) MyInvalidate(true);
            lncp = f;
            ulong UI64Now = (ulong)Environment.TickCount;
            // A periodic repaint runs every RepaintTime milliseconds unless NoAutoRefresh is set.
            // In real-time mode the sidereal time is refreshed first, and the view re-pans to the
            // scope when locked.
            if (UI64Now - LastRePaint > RepaintTime && NoAutoRefresh == false) {
                if (UseStaticTime == false) {
                    ScreenSiderealTime = TelCon.LocalSiderealTime;
                    if (LockToScope) Pan2RADec(ScopeRA, ScopeDE);
                }
                DeepSkyDataChanged = true;
                try {
                    // The worker is busy, so the paint is deferred and the tick ends early,
                    // skipping the cal-point check and the object label update for this tick.
                    if (DoingWork) { ImpendingPaint = 2; InSkyTimer = false; return; }
                    DoingWork = true;
                    ImpendingPaint = -1;
                    BakWorker.RunWorkerAsync();
                }
                catch { }
                InSkyTimer = false;
            }
            else if (LockToScope && ScopeBugOnScreen == false && UseStaticTime == false) {
                // Locked to the scope but its marker is off screen: the view pans to the scope
                // position and repaints. The flag is set up front so the next tick does not repeat
                // the pan before DrawScope reports again.
                ScopeBugOnScreen = true;
                try {
                    Pan2RADec(ScopeRA, ScopeDE);
                    if (DoingWork) { ImpendingPaint = 2; InSkyTimer = false; return; }
                    DoingWork = true;
                    ImpendingPaint = -1;
                    BakWorker.RunWorkerAsync();
                }
                catch { }
                ScopeBugOnScreen = true;
                InSkyTimer = false;
            }
            else {
                // ImpendingPaint is 0 when idle, -1 when a paint was requested or just started,
                // and positive when a paint was deferred. A positive value is at least 2 after the
                // increment, so the deferred paint starts as soon as the worker is free.
                if (ImpendingPaint > 0) {
                    ImpendingPaint++;
                    if (ImpendingPaint > 1) {
                        if (DoingWork) { InSkyTimer = false; return; }
                        ImpendingPaint = -1;
                        try {
                            DoingWork = true;
                            BakWorker.RunWorkerAsync();
                        }
                        catch { }
                    }
                }
                else if (ImpendingPaint == -1) {
                    // No paint starts before the screen has been drawn once. After that, the value
                    // stays -1, so this branch starts another paint on each idle tick unless
                    // ImpendingPaint has changed in between.
                    if (DoingWork) { InSkyTimer = false; return; }
                    if (DrewScreenFirstTime) {
                        ImpendingPaint = -1;
                        try {
                            DoingWork = true;
                            BakWorker.RunWorkerAsync();
                        }
                        catch { }
                    }
                }

                #region see if new cal star is forced
                // A change in the number of future calibration points marks all data stale so the
                // markers get redrawn.
                if (TelCon.HowManyFutureCalPoints != lhowManyCalPointsFound)
                    RefreshAll();
                lhowManyCalPointsFound = TelCon.HowManyFutureCalPoints;
                #endregion

                // While the mouse is outside the window, a focused comet or asteroid list with a
                // valid selection drives the object label; the index is checked against the loaded
                // count first. Otherwise, with no mouse button held and the mouse moved since the
                // last tick, the label shows the object nearest the cursor.
                if (!MouseInWin && CometSorts != null && CometSorts.IsFocused && CometSorts.CometIndex >= 0) {
                    if (CometSorts.CometIndex < NumOfComets)
                        LBObjData.Text = MakeDescriptionComet(CometSorts.CometIndex, false);
                }
                else if (!MouseInWin && AsteroidSorts != null && AsteroidSorts.IsFocused && AsteroidSorts.AsteroidIndex >= 0) {
                    if (AsteroidSorts.AsteroidIndex < AstClass.NumOfAsteroids)
                        LBObjData.Text = MakeDescriptionAsteroid(AsteroidSorts.AsteroidIndex, false);
                }

                else
                    if (!LeftButt && !RightButt)
                        if (LTimMouseX != MouseX || LTimMouseY != MouseY)
                            LBObjData.Text = FindClosestSingleObject(MouseX, MouseY);

                // The label is sized to its text and then kept anchored a fixed distance above the
                // bottom edge of the window.
                LBObjData.Height = HowManyLinesInString(LBObjData.Text) * (SkyInfoFntHt + 2) + 20;
                LBObjData.Top = Height - LBObjData.Height - LBObjDataMinusVal - 15;
                LTimMouseX = MouseX;
                LTimMouseY = MouseY;
                InSkyTimer = false;
            }
            return;
        }

        /// <summary>
        /// Counts '\n' characters plus one. An empty string gives 1, "a\nb" gives 2, and a trailing
        /// newline adds a line.
        /// </summary>
        private int HowManyLinesInString(string stg) {
            int ret = 1;
            for (int cntr = 0; cntr < stg.Length; cntr++)
                if (stg[cntr] == '\n') ret++;
            return ret;
        }

        /// <summary>
        /// Marks star and deep-sky data stale, re-syncs the sidereal time unless a fixed time is in
        /// use, and requests a paint.
        /// </summary>
        private void RefreshAll() {
            StarDataChanged = DeepSkyDataChanged = true;
            if (UseStaticTime == false) {
                LScreenSiderealTime = ScreenSiderealTime = TelCon.LocalSiderealTime;
            }
            try {
                // Only an idle 0 becomes -1, so a deferred positive request is not overwritten.
                if (ImpendingPaint == 0) ImpendingPaint = -1;
            }
            catch { }
        }

        private void SkyWindow_Move(object sender, EventArgs e) {
        }

        private void SkyWindow_Enter(object sender, EventArgs e) {
        }

        private void CBCalPoints_CheckedChanged(object sender, EventArgs e) {
            // The setting is copied from CBCalPointsChecked, not from the event arguments.
            AddMoreStuffToScreen = CBCalPointsChecked;
            MyInvalidate();
        }

        /// <summary>
        /// Sets an absolute zoom. A zoom of 1 clears the offsets and restores the original sky
        /// size. Any other value first finds the RA/Dec under the mouse, or at the image centre
        /// when ImageCenter is true, at the current zoom. It then scales SkyLen and pans back to
        /// that point. For example, SkyLenOrig 1000 at zoom 5 gives SkyLen 5000 and SkyLenDiv2
        /// 2500.
        /// </summary>
        private void ZoomByButtons(float NewZoom, bool ImageCenter = true) {
            SaveZoomSettings();
            if (NewZoom == 1) {
                ZoomFactor = 1.0F;
                ScreenOffsetX = 0;
                ScreenOffsetY = 0;
                SkyLen = SkyLenOrig;
                SkyLenDiv2 = SkyLen / 2;
                MyInvalidate();
            }
            else {
                errz = MouseToAltAz(errz, ccbz, null, ImageCenter);
                TelCon.Altaz2Radec(ccbz.DecAlt, ccbz.HrAz, cfg.SiteLatitude * TelCon.DegRad, ccbz);
                ccbz.HrAz += ScreenSiderealTime; while (ccbz.HrAz > TelCon.twoPi) { ccbz.HrAz -= TelCon.twoPi; }
                SkyLen = SkyLenOrig * NewZoom;
                SkyLenDiv2 = SkyLen / 2;
                ZoomFactor = NewZoom;
                Pan2RADec(ccbz.HrAz, ccbz.DecAlt);
                UpdateStarMagLim();
                MyInvalidate();
            }
        }

        private void BTHelp_Click(object sender, EventArgs e) {
            // The help window is shown only when the help file was found and is valid.
            DisplayHelp d = new DisplayHelp(MyUtils.CNST.HelpFilePath + "HelpSkyView.rtf", "CymeRa SkyView Help...", TelCon.AllRed);
            if (d.ValidFile) d.Show();
        }

        private void SkyWindow_KeyUp(object sender, KeyEventArgs e) { }

        private void SkyWindow_KeyPress(object sender, KeyPressEventArgs e) {
        }

        /// <summary>
        /// Handles keyboard messages before the controls see them. 0x0100 and 0x0104 are the
        /// Windows key-down and system-key-down (Alt held) messages. Returning true consumes an
        /// arrow key; any other key returns false and goes on to KeyDown.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            if (msg.Msg == 0x0100 || msg.Msg == 0x0104) {
                if (keyData == Keys.Left) {
                    // At zoom 1 there is nothing to pan, so the offsets are reset and the key is
                    // consumed.
                    if (ZoomFactor == 1) { ScreenOffsetX = ScreenOffsetY = 0; return true; }
                    SaveZoomSettings();
                    // Left and Up pan by a fifth and a sixth of the zoomed sky size, and both
                    // offsets are capped at 0. At SkyLenOrig 1000 and zoom 5, Left adds 1000 and
                    // Up adds about 833.
                    ScreenOffsetX += SkyLenOrig * ZoomFactor / 5;
                    if (ScreenOffsetX > 0) ScreenOffsetX = 0;
                    MyInvalidate(true);
                    return true;
                }
                else if (keyData == Keys.Right) {
                    if (ZoomFactor == 1) { ScreenOffsetX = ScreenOffsetY = 0; return true; }
                    SaveZoomSettings();
                    ScreenOffsetX -= SkyLenOrig * ZoomFactor / 5;
                    MyInvalidate(true);
                    return true;
                }
                else if (keyData == Keys.Up) {
                    {
                        if (ZoomFactor == 1) { ScreenOffsetX = ScreenOffsetY = 0; return true; }
                        SaveZoomSettings();
                        ScreenOffsetY += SkyLenOrig * ZoomFactor / 6;
                        if (ScreenOffsetY > 0) ScreenOffsetY = 0;
                        MyInvalidate(true);
                        return true;
                    }
                }
                else if (keyData == Keys.Down) {
                    {
                        if (ZoomFactor == 1) { ScreenOffsetX = ScreenOffsetY = 0; return true; }
                        SaveZoomSettings();
                        ScreenOffsetY -= SkyLenOrig * ZoomFactor / 6;
                        MyInvalidate(true);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Multiplies the zoom by 1.2, capped at MaxZoomFactor; for example, 2.0 becomes 2.4. The
        /// pivot RA/Dec is taken before SkyLen changes, and its altitude/azimuth is kept in
        /// altt/azt.
        /// </summary>
        private void ZoomIn(bool ImageCenter) {
            SaveZoomSettings();
            float NewZoom = ZoomFactor * 1.2F;
            if (NewZoom > MaxZoomFactor) {
                NewZoom = MaxZoomFactor;
            }
            if (NewZoom == 1) {
                ScreenOffsetX = ScreenOffsetY = 0;
                SkyLen = SkyLenOrig;
                SkyLenDiv2 = SkyLen / 2;
            }
            else {
                int key = 0;
                key = MouseToAltAz(key, radec, null, ImageCenter);
                altt = radec.DecAlt; azt = radec.HrAz;
                TelCon.Altaz2Radec(radec.DecAlt, radec.HrAz, cfg.SiteLatitude * TelCon.DegRad, radec);
                radec.HrAz += ScreenSiderealTime; while (radec.HrAz > TelCon.twoPi) { radec.HrAz -= TelCon.twoPi; }
                SkyLen = SkyLenOrig * NewZoom;
                SkyLenDiv2 = SkyLen / 2;
                Pan2RADec(radec.HrAz, radec.DecAlt);
            }
            ZoomFactor = NewZoom;
            UpdateStarMagLim();
            MyInvalidate();
        }

        /// <summary>
        /// Swaps the current and saved zoom, size and offsets, so a second call returns to where
        /// the first one started.
        /// </summary>
        private void ZoomPrevious() {
            float sox = ScreenOffsetX;
            float soy = ScreenOffsetY;
            float sl = SkyLen;
            float zf = ZoomFactor;

            SkyLen = SkyLenPrevious;
            SkyLenDiv2 = SkyLen / 2;

            ZoomFactor = ZoomFactorPrevious;
            ScreenOffsetX = ScreenOffsetXPrevious;
            ScreenOffsetY = ScreenOffsetYPrevious;
            UpdateStarMagLim();
            MyInvalidate();

            ScreenOffsetXPrevious = sox;
            ScreenOffsetYPrevious = soy;
            SkyLenPrevious = sl;
            ZoomFactorPrevious = zf;
        }

        /// <summary>
        /// Called before each zoom or pan change, so ZoomPrevious can undo exactly one step.
        /// </summary>
        private void SaveZoomSettings() {
            SkyLenPrevious = SkyLen;
            ScreenOffsetXPrevious = ScreenOffsetX;
            ScreenOffsetYPrevious = ScreenOffsetY;
            ZoomFactorPrevious = ZoomFactor;
        }

        /// <summary>
        /// Multiplies the zoom by 0.8 with a floor of 1, so zooming in and then out does not return
        /// to the same factor: 2.0 goes to 2.4 and then to 1.92. At 1.2, the result 0.96 is raised
        /// to 1, and the offsets are reset.
        /// </summary>
        private void ZoomOut(bool ImageCenter) {
            SaveZoomSettings();
            float NewZoom = ZoomFactor * 0.8F;
            if (NewZoom < 1) NewZoom = 1;
            if (NewZoom == 1) {
                ScreenOffsetX = ScreenOffsetY = 0;
                SkyLen = SkyLenOrig;
                SkyLenDiv2 = SkyLen / 2;
            }
            else {
                int key = 0;
                key = MouseToAltAz(key, radec, null, ImageCenter);
                altt = radec.DecAlt; azt = radec.HrAz;
                TelCon.Altaz2Radec(radec.DecAlt, radec.HrAz, cfg.SiteLatitude * TelCon.DegRad, radec);
                radec.HrAz += ScreenSiderealTime; while (radec.HrAz > TelCon.twoPi) { radec.HrAz -= TelCon.twoPi; }
                SkyLen = SkyLenOrig * NewZoom;
                SkyLenDiv2 = SkyLen / 2;
                Pan2RADec(radec.HrAz, radec.DecAlt);
            }
            ZoomFactor = NewZoom;
            UpdateStarMagLim();
            MyInvalidate();
        }

        /// <summary>
        /// Ctrl+F opens the search. Page Up/Down zoom around the mouse. Escape re-enables auto
        /// refresh, ends FOV placement and hides the right-click menu. Keys 1 to 6 pick fixed zooms
        /// of 1, 2, 5, 10, 20 and 50; the last five are centred on the mouse.
        /// </summary>
        private void SkyWindow_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.F && e.Modifiers == Keys.Control) DoSearch();
            else if (e.KeyCode == Keys.Prior) ZoomIn(false);
            else if (e.KeyCode == Keys.Next) ZoomOut(false);
            else if (e.KeyCode == Keys.Escape) { NoAutoRefresh = false; PlacingFOV = false; LBxRightButtonMenu.Visible = false; }
            else if (e.KeyCode == Keys.D1) ZoomByButtons(1.0F, true);
            else if (e.KeyCode == Keys.D2) ZoomByButtons(2.0F, false);
            else if (e.KeyCode == Keys.D3) ZoomByButtons(5.0F, false);
            else if (e.KeyCode == Keys.D4) ZoomByButtons(10.0F, false);
            else if (e.KeyCode == Keys.D5) ZoomByButtons(20.0F, false);
            else if (e.KeyCode == Keys.D6) ZoomByButtons(50.0F, false);
        }

        private void LBxRightButtonMenu_SelectedIndexChanged(object sender, EventArgs e) {
            // Index changes made while the list is hidden are ignored.
            if (LBxRightButtonMenu.Visible != true)
                return;
            int ind = LBxRightButtonMenu.SelectedIndex;

            // SmallMenu 1 is the field-of-view indicator menu: 0 starts placing it, 1 does a
            // goto/sync at its placed position, 2 clears it, and 3 only redraws and returns.
            if (SmallMenu == 1) {
                SmallMenu = 0;
                MakeSmallMenuItemsDefault();
                LBxRightButtonMenu.Visible = false;
                NoAutoRefresh = false;
                if (ind == 0) { FOVIndPlacedDec = FOVIndPlacedRA = 0; PlacingFOV = true; }
                if (ind == 1) DoGotoSyncWithParms(FOVIndPlacedRA, FOVIndPlacedDec, "Field Of View Indicator", false);
                if (ind == 2) { FOVIndPlacedDec = FOVIndPlacedRA = 0; }
                if (ind == 3) { MyInvalidate(); return; }
            }

            LBxRightButtonMenu.Visible = false;
            NoAutoRefresh = false;
            ind = LBxRightButtonMenu.SelectedIndex;
            // The right-click menu: 0 does a goto/sync at the clicked point, 1 pans there, 2
            // resets to zoom 1, 3 zooms out around the image centre, and 4 restores the previous
            // zoom.
            if (ind == 0) DoGotoSyncWithParms(RightButtonMenuRA, RightButtonMenuDec, "Random Right Click Area", false);
            if (ind == 1) Pan2RADec(RightButtonMenuRA, RightButtonMenuDec);
            if (ind == 2) { ZoomByButtons(1.0F, true); }  // Zoom 1
            if (ind == 3) ZoomOut(true);
            if (ind == 4) ZoomPrevious();
            MyInvalidate();
        }

        private void BTUseSystemTime_Click(object sender, EventArgs e) {
            // The redraw is requested only when leaving fixed time; the sidereal time is then
            // re-synced to the real one.
            if (UseStaticTime) {
                MyInvalidate();
            }
            UseStaticTime = false;
            LScreenSiderealTime = ScreenSiderealTime = TelCon.LocalSiderealTime;
        }

        /// <summary>
        /// Toggling the alt/az grid forces a full invalidate.
        /// </summary>
        private void CBAltAzGrid_CheckedChanged(object sender, EventArgs e) { MyInvalidate(true); }
    }
}
