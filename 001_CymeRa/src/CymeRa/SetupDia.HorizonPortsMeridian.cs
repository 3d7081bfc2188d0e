/*
 * Runs part of the setup dialog: a polar plot for editing the horizon altitude limit, a
 * serial-port picker, and handlers that check typed settings and store them in scfg. The plot puts
 * the zenith at the centre and altitude 0 at fsPix pixels out, with north up and west to the left.
 * MouseToAltAz inverts the same mapping so clicks can be turned back into angles. Handlers set the
 * UpdateHorizon flag and UpdateAltGraphics redraws on its next call. WhichHorizonPoint carries a
 * grabbed point from MouseDown to MouseUp, and HorizonPointAdd/HorizonPointDelete are one-shot
 * modes used by the next left click. Most text boxes follow one pattern: TextChanged keeps them to
 * a single line, and Leave checks the range, stores the value in scfg and rewrites the box from
 * the stored value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Util = MyUtils.MyUtil;
using Str = MyUtils.ToStrings;

namespace CymeRa
{
    #region Side D
    partial class SetupDia : System.Windows.Forms.Form
    {
        #region Horizon Screen

        /// <summary>
        /// Updates the horizon screen graphics entirely
        /// </summary>
        private void DoHorizonScreen(Graphics eg)
        {
            // DoingHorizonScreen stays true while the background is rebuilt, so UpdateAltGraphics
            // skips copying a half-drawn image; every exit below resets it.
            DoingHorizonScreen = true;
            UpdateHorizon = false;
            // AltGraph is set to null when the form closes, so a redraw then does nothing.
            if (eg == null)
            {
                DoingHorizonScreen = false;
                return;
            }
            Pen PenGreen = new Pen(System.Drawing.Color.Red, 1);
            Pen PenLGreen = new Pen(System.Drawing.Color.DarkRed, 1);
            try
            {
                // On a failed clear, a message is shown and a small circle is drawn at (22,22) in
                // place of the full background.
                eg.Clear(PBAltLimit.BackColor);
            }
            catch
            { MyUtils.MyUtil.MessageBoxShow("1"); eg.DrawEllipse(PenLGreen, 22, 22, 4, 4); }
            double ScreenRadius = TelCon == null ? 0 : TelCon.pxpW.PointXP.MaxErrorAllRad * 57.29577951308 * 60;
            if (TelCon != null) ScreenRadius = TelCon.pxpW.PointXP.MaxErrorRad * 57.29577951308 * 60;
            // Horizon dots are scaled by SmallCircle * 2.5, not fsPix, and this value goes to
            // PutHorizonDegLine as its radius.
            double StampScreenRadius = SmallCircle * 2.5;
            float ecH = SmallCircle;
            float ecW = SmallCircle;
            float x = PBAltLimit.Height / 2f - (float)ecW / 2;
            float y = PBAltLimit.Height / 2f - (float)ecH / 2;

            // Altitude rings at 0 to 75 degrees in 15-degree steps; 0 is the outer ring, drawn
            // dark red.
            DrawAltScaleCircle(eg, System.Drawing.Color.DarkRed, 0);
            DrawAltScaleCircle(eg, System.Drawing.Color.DarkBlue, (15.0) * 0.01745329251994); //15 deg
            DrawAltScaleCircle(eg, System.Drawing.Color.DarkBlue, (30.0) * 0.01745329251994); //30 deg
            DrawAltScaleCircle(eg, System.Drawing.Color.DarkBlue, (45.0) * 0.01745329251994); //45 deg
            DrawAltScaleCircle(eg, System.Drawing.Color.DarkBlue, (60.0) * 0.01745329251994); //60 deg
            DrawAltScaleCircle(eg, System.Drawing.Color.DarkBlue, (75.0) * 0.01745329251994); //75 deg

            float offSet = 10F;
            // The cross-hair is inset 10 pixels from each edge, and PBAltLimit.Height is used for
            // both axes, so the plot treats the box as a square with side Height.
            x = PBAltLimit.Height / 2f;
            y = PBAltLimit.Height - offSet;
            eg.DrawLine(PenGreen, x, offSet, x, y);
            x = PBAltLimit.Height - offSet;
            y = PBAltLimit.Height / 2f;
            eg.DrawLine(PenGreen, offSet, y, x, y);

            System.Drawing.Font drawFont = new System.Drawing.Font("Arial", 10);
            System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Red);

            // Labels sit left of centre for West and above centre for North, matching the azimuth
            // mapping in PutHorizonDegLine.
            y = PBAltLimit.Height / 2f - 16;
            x = PBAltLimit.Height / 2f + 2;
            eg.DrawString("West", this.Font, drawBrush, offSet - 4, y);
            eg.DrawString("North", this.Font, drawBrush, x, offSet - 7);

            Color c = new Color();
            c = System.Drawing.Color.Green;
            // Samples the interpolated limit every 0.2 degrees of azimuth (1800 samples), plotted
            // in green; the stored points are then drawn over them in red.
            for (double az = 0; az < 360; az += 0.2)
            {
                PutHorizonDegLine(scfg.HorFile.GetCurrentAlLimit(az * 0.01745329251994)
                    , az * 0.01745329251994, c, StampScreenRadius, eg);
            }

            c = Color.Red;
            for (int i = 0; i < scfg.HorFile.NumOfPoints; i++)
            {
                PutHorizonDegLine(scfg.HorFile.HorizAl[i]
                    , scfg.HorFile.HorizAz[i]
                    , c, StampScreenRadius, eg);
            }


            DoingHorizonScreen = false;
        }

        /// <summary>
        /// Assembles necessary graphics (limit circles and scope dot) from new pieces 
        /// and then draws the entire graphics
        /// </summary>
        private void UpdateAltGraphics()
        {
            // The flag is consumed here, so one request causes exactly one full background redraw.
            if (UpdateHorizon) { DoHorizonScreen(AltGraph); UpdateHorizon = false; }
            if (!DoingHorizonScreen)
            {
                // The scope mark is drawn on a fresh copy of the background image each time, so
                // the mark from the previous update does not stay behind.
                AltGraphScope.DrawImage(AltGraphImage, 0, 0);
                PutScopePositionOn(AltGraphScope, fsPix);
            }
        }

        /// <summary>
        /// Draws a circle for the given altitude on the full altitude scale
        /// </summary>
        /// <param name="eg"></param>
        /// <param name="c"></param>
        /// <param name="Altitude"></param>
        private void DrawAltScaleCircle(Graphics eg, System.Drawing.Color c, double Altitude)
        {
            try
            {
                if (eg != null)
                {
                    Pen PenColor = new Pen(c, 1);
                    float xx, yy;
                    // The ring radius is the zenith distance pi/2 - Altitude in radians; the
                    // cosine of 0 is 1, so it adds nothing.
                    double radius = ((float)Math.Cos(0 * 0.017453292222)) * ((Util.pi / 2) - (Altitude));
                    // yy is the top-left corner and xx is the diameter, giving a circle centred on
                    // Height/2. Example: Altitude 60 degrees gives radius pi/6, so the pixel
                    // radius is fsPix * (pi/6)/(pi/2) = fsPix/3.
                    yy = (float)((fsPix) * ((float)radius) / (float)(-(Util.pi / 2))) + PBAltLimit.Height / 2f;
                    xx = (float)((fsPix) * ((float)radius) / (float)(-(Util.pi / 2)));
                    xx *= 2;
                    if (xx < 0) xx = -xx;
                    eg.DrawEllipse(PenColor, yy, yy, xx, xx);
                }
            }
            catch { }
        }

        /// <summary>
        /// Puts a dot on Graphics for the horizon file dot based on altitude & azimuth
        /// </summary>
        private void PutHorizonDegLine(double Al, double Az, Color c, double fsPix, Graphics eg)
        {
            float x, y;
            // Polar to screen: the distance from the centre is proportional to pi/2 - Al. cos(Az)
            // moves the point up (north at Az 0), and sin(-Az) moves it left for Az = 3pi/2, which
            // puts west on the left.
            double radiusx = ((float)Math.Cos(Az)) * ((Util.pi / 2) - (Al));
            double radiusy = ((float)Math.Sin((-Az))) * ((Util.pi / 2) - (Al));
            // Example: Az 0 and Al pi/4 give radiusx pi/4 and radiusy 0, so y = Height/2 -
            // fsPix/2, straight above the centre.
            y = (float)((fsPix) * ((float)radiusx) / (float)(-(Util.pi / 2))) + PBAltLimit.Height / 2f;
            x = (float)((fsPix) * ((float)radiusy) / (float)(-(Util.pi / 2))) + PBAltLimit.Height / 2f;

            // Shifted by one pixel so the 3-pixel dot from MakeDot is roughly centred on the
            // point.
            MakeDot(x - 1, y - 1, c, eg);
        }

        /// <summary>
        /// Puts a mark on Graphics representing the telscope position
        /// </summary>
        private void PutScopePositionOn(Graphics eg, double fsPix)
        {
            try
            {
                if (eg != null)
                {
                    Color c = new Color();
                    c = System.Drawing.Color.DarkMagenta;
                    Pen PenGreen = new Pen(c, 1);
                    float x, y;
                    // Same mapping as PutHorizonDegLine, using the scope's current altitude and
                    // azimuth. TelCon must be set; if it is null, the exception is swallowed by
                    // the catch and no mark is drawn.
                    double radiusx = ((float)Math.Cos(TelCon.ScopeAz)) * ((Util.pi / 2) - (TelCon.ScopeAl));
                    double radiusy = ((float)Math.Sin((-TelCon.ScopeAz))) * ((Util.pi / 2) - (TelCon.ScopeAl));
                    y = (float)((fsPix) * ((float)radiusx) / (float)(-(Util.pi / 2))) + PBAltLimit.Height / 2f;
                    x = (float)((fsPix) * ((float)radiusy) / (float)(-(Util.pi / 2))) + PBAltLimit.Height / 2f;

                    // A 6-pixel circle is centred on the point, then the corner moves 3 more
                    // pixels so the two 12-pixel diagonals form an X through the same centre.
                    x -= 3;
                    y -= 3;
                    eg.DrawEllipse(PenGreen, x, y, 6, 6);
                    x -= 3;
                    y -= 3;
                    eg.DrawLine(PenGreen, x, y, x + 12, y + 12);
                    eg.DrawLine(PenGreen, x + 12, y, x, y + 12);
                }
            }
            catch { }
        }

        private void MakeDot(float x, float y, Color c, Graphics eg)
        {
            if (eg == null) return;
            // A 3-pixel-wide pen drawing a 3-pixel line gives a small solid square of colour c.
            Pen PenGreen = new Pen(c, 3);
            eg.DrawLine(PenGreen, x, y, x + 3, y);
        }

        private void BTShowHorizonFile_Click(object sender, EventArgs e)
        {
            // Only sets the flag; the plot redraws on the next UpdateAltGraphics call.
            UpdateHorizon = true;
        }

        private void PBAltLimit_MouseDown(object sender, MouseEventArgs e)
        {
            // err records how far the conversion got; it appears in the error message if something
            // throws.
            int err = 0;
            try
            {
                TelControlns.Coordinates cc = new TelControlns.Coordinates();
                err = MouseToAltAz(err, cc, e);

                Color cc2;
                cc2 = new Color();
                cc2 = System.Drawing.Color.Navy;
                //see if point already exists and let out some line
                if (e.Button == MouseButtons.Left)
                {
                    // With no add or delete mode set, a left press grabs the first stored point
                    // within MinDetectionDist radians in both azimuth and altitude. It is marked
                    // in navy, and its index is kept for MouseUp to move.
                    if (!(HorizonPointAdd || HorizonPointDelete))
                        for (int i = 0; i < scfg.HorFile.NumOfPoints; i++)
                        {
                            double dAz = Math.Abs(cc.HrAz - scfg.HorFile.HorizAz[i]);
                            double dAl = Math.Abs(cc.DecAlt - scfg.HorFile.HorizAl[i]);
                            if (dAz < MinDetectionDist && dAl < MinDetectionDist)
                            {
                                PutHorizonDegLine(cc.DecAlt, cc.HrAz, cc2, fsPix, AltGraph);
                                WhichHorizonPoint = i;
                                break;
                            }
                        }
                    else
                        if (HorizonPointDelete)
                    {
                        // Delete mode is cleared before the search, so it applies to one click
                        // whether or not a point is hit.
                        HorizonPointDelete = false;
                        for (int i = 0; i < scfg.HorFile.NumOfPoints; i++)
                        {
                            double dAz = Math.Abs(cc.HrAz - scfg.HorFile.HorizAz[i]);
                            double dAl = Math.Abs(cc.DecAlt - scfg.HorFile.HorizAl[i]);
                            if (dAz < MinDetectionDist && dAl < MinDetectionDist)
                            {
                                // The point is not removed from the arrays here. It gets altitude
                                // 0 and an azimuth 0.1 past a full circle (2pi), then the list is
                                // sorted and saved to the horizon file in the data folder.
                                scfg.HorFile.HorizAl[i] = 0.0;
                                scfg.HorFile.HorizAz[i] = 6.28318530718 + 0.1;
                                scfg.HorFile.SortHoriz();
                                scfg.HorFile.SaveHorizonFile(MyUtils.CNST.DataPath + scfg.HorFile.HorizonFileName);
                                UpdateHorizon = true;
                                break;
                            }
                        }
                    }
                    else if (HorizonPointAdd)
                    {
                        // Add mode is also one-shot; the new point is added at the clicked azimuth
                        // and altitude.
                        HorizonPointAdd = false;
                        scfg.HorFile.addLine(cc.HrAz, cc.DecAlt);
                        UpdateHorizon = true;
                    }
                }
            }
            catch
            {
                Util.MessageBoxShow("Call Max, somethin' blew up in getting screen ra/dec! ErrXX=" + err.ToString());
            }
        }

        private void PBAltLimit_MouseUp(object sender, MouseEventArgs e)
        {
            int err = 0;
            try
            {
                TelControlns.Coordinates cc = new TelControlns.Coordinates();
                err = MouseToAltAz(err, cc, e);

                if (e.Button == MouseButtons.Left)
                {
                    //move existing point
                    if (WhichHorizonPoint >= 0)
                    {
                        scfg.HorFile.HorizAl[WhichHorizonPoint] = cc.DecAlt;
                        scfg.HorFile.HorizAz[WhichHorizonPoint] = cc.HrAz;
                        scfg.HorFile.SortHoriz();
                        scfg.HorFile.SaveHorizonFile(MyUtils.CNST.DataPath + scfg.HorFile.HorizonFileName);
                        WhichHorizonPoint = -1;
                        UpdateHorizon = true;
                    }
                }
                else if (e.Button == MouseButtons.Right && TelCon != null)
                {
                    //goto Ra Dec of this location 
                    TelControlns.Coordinates RCC = new TelControlns.Coordinates();
                    // The clicked altitude and azimuth are turned into hour angle and declination
                    // using the pointing-model latitude. RA = HA + local sidereal time, wrapped
                    // once if it goes past 2pi.
                    TelCon.Altaz2Radec(cc.DecAlt, cc.HrAz, TelCon.pxpW.PointXP.Latitude, RCC);
                    double ra = RCC.HrAz + TelCon.LocalSiderealTime;
                    if (ra > Util.pi * 2)
                        ra -= Util.pi * 2;
                    string ss = "R/A=" + MyUtils.ToStrings.Rads2Time(ra);
                    ss = ss + " Dec=" + MyUtils.ToStrings.Rads2Degs(RCC.DecAlt);
                    // err 5 marks that the conversion finished before the confirmation and the
                    // slew.
                    err = 5;
                    if (Util.YesNo("Do you want to GoTo " + ss + "?",
                        "Make Your Decision NOW!", 0, TelCon.AllRed, false))
                        SlewToCoordinates(ra, RCC.DecAlt);
                }
            }
            catch
            {
                Util.MessageBoxShow("Call Max, somethin' blew up in getting screen ra/dec! ErrYY=" + err.ToString());
            }
        }

        /// <summary>
        /// Convert mousestroke to cc.DecAlt & cc.HrAz
        /// </summary>
        /// <param name="err"></param>
        /// <param name="cc"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private int MouseToAltAz(int err, TelControlns.Coordinates cc, MouseEventArgs e)
        {
            // Coordinates are shifted to the plot centre and scaled so fsPix pixels equals pi/2
            // radians of zenith distance, inverting PutHorizonDegLine.
            double x = e.X;
            double y = e.Y;
            x -= PBAltLimit.Height / 2d;
            y -= PBAltLimit.Height / 2d;
            x = x / fsPix * ((Util.pi / 2));
            y = y / fsPix * ((Util.pi / 2));
            // Exact zeros are nudged so that x/y and y/x below never divide by zero.
            if (x == 0) x = 0.000001;
            if (y == 0) y = 0.000001;
            err = 1;
            double angle = Math.Atan(x / y);
            err = 2;
            double dist = x / Math.Cos(Math.Atan(y / x));// look at math proof: hyp=side1/cos(atan(side2/side1))
            err = 3;
            dist = ((Util.pi / 2) - (dist));
            if (x < 0) dist = (Util.pi - (dist));
            // These steps move the atan result, which lies in (-pi/2, pi/2), into 0 to 2pi, then
            // mirror it so azimuth grows in the same direction as the drawing. Example: a click
            // straight above the centre gives angle just under 2pi, then about 0, which is north.
            if (y > 0) angle = Util.pi + angle;
            else if (x > 0) angle = (Util.pi * 2) + angle;
            if (angle > (Util.pi * 2)) angle -= (Util.pi * 2);
            if (angle < 0) angle += (Util.pi * 2);
            angle = ((Util.pi * 2) - angle);
            err = 4;

            cc.HrAz = angle;
            cc.DecAlt = dist;
            // Returns 4 when the conversion finished; the callers show this in their error
            // message.
            return err;
        }

        /// <summary>
        /// This slews scope to clicked altitude and azimuth on the horizon screen
        /// </summary>
        /// <param name="RightAscension"></param>
        /// <param name="Declination"></param>
        private void SlewToCoordinates(double RightAscension, double Declination)
        {
            // A parked mount is refused before any conversion.
            if (TelCon.Parked)
            {
                Util.MessageBoxShow("Can't Slew When Parked!");
                return;
            }
            TelControlns.Coordinates tempCoordinates = new TelControlns.Coordinates();
            // The target is converted back to altitude using the site latitude in degrees, turned
            // into radians, and compared with AltitudeLowLimit, which is also in degrees.
            TelCon.RaDec2AltAz(TelCon.GetHourAngle(RightAscension, 0), Declination, scfg.SiteLatitude * 0.01745329251994, tempCoordinates);
            if (tempCoordinates.DecAlt >= scfg.AltitudeLowLimit * 0.01745329251994)
            {
                // Slew result 1 or 2 gives a message; any other value is shown to the user as
                // nothing.
                int ret = TelCon.Slew(RightAscension, Declination);
                if (ret == 1) Util.MessageBoxShow("Slew Requires Meridian Flip!");
                else if (ret == 2) Util.MessageBoxShow("Motor(s) In Blinky!");
            }
            else
            {
                Util.MessageBoxShow("Can't Slew below Altitude Low Limit!");
            }
        }

        private void SetupDia_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With AltGraph null, the null checks in DoHorizonScreen and MakeDot make any later
            // horizon draw a no-op.
            AltGraph = null;
        }

        private void BTDeleteHorizonPoint_Click(object sender, EventArgs e)
        {
            // Delete and add modes shut each other out, so a click never does both.
            HorizonPointDelete = true;
            HorizonPointAdd = false;
        }

        private void BTAddHorizonPoint_Click(object sender, EventArgs e)
        {
            HorizonPointAdd = true;
            HorizonPointDelete = false;
        }
        #endregion

        private void BTOkHor_Click(object sender, EventArgs e)
        {
            CloseMe();
        }

        private void BTCancelHor_Click(object sender, EventArgs e)
        {
            CancelMe();
        }

        private void CBUseCymeraHRZ_CheckedChanged(object sender, EventArgs e)
        {
            // Sets or clears one bit of scfg.Option2Bits (bit 29) to match the box; the other bits
            // stay as they are.
            if (CBUseCymeraHRZ.Checked) scfg.Option2Bits |= 536870912; else scfg.Option2Bits &= ~536870912;
        }

        private void CBUseAxtiveXPXP_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern as above, on bit 30 of Option2Bits.
            if (CBUseAxtiveXPXP.Checked) scfg.Option2Bits |= 1073741824; else scfg.Option2Bits &= ~1073741824;
        }

        private void CBJoystickEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Bit 30 here is in OptionBits, a separate word from the Option2Bits flag of the same
            // value.
            if( CBJoystickEnable.Checked) scfg.OptionBits |= 1073741824; else scfg.OptionBits &= ~1073741824;        
        }

        #region HORIZON FILE

        /// <summary>
        /// Loads a file into the Horizon Dia Screen & scfg.HorFile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTLoadHorizonFile_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = MyUtils.CNST.DataPath;
            ofd.Title = "Load a Horizon File:";
            // CheckFileExists is false, so a typed name that does not exist is passed on to
            // LoadHorizonFile.
            ofd.CheckFileExists = false;
            ofd.Filter = "Current Horizon files (*.hrz)|*.hrz";
            ofd.RestoreDirectory = true;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // After loading, the points are sorted, a redraw is requested, and a copy is saved
                // under the usual horizon file name in the data folder.
                scfg.HorFile.LoadHorizonFile(ofd.FileName);
                scfg.HorFile.SortHoriz();
                UpdateHorizon = true;
                scfg.HorFile.SaveHorizonFile(MyUtils.CNST.DataPath + scfg.HorFile.HorizonFileName);
            }
        }

        /// <summary>
        /// Saves the file in Horizon Screen (but maybe not loaded into scfg.HorFile)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BTSaveHorizonFile_Click(object sender, EventArgs e)
        {
            // An open-file dialog supplies the target name; with CheckFileExists false, a new name
            // can be typed.
            System.Windows.Forms.OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = MyUtils.CNST.DataPath;
            ofd.Title = "Save a Horizon File:";

            ofd.CheckFileExists = false;
            ofd.Filter = "Current Horizon files (*.hrz)|*.hrz";
            ofd.RestoreDirectory = true;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                scfg.HorFile.SaveHorizonFile(ofd.FileName);
            }
        }
        #endregion

        #region Serial Ports stuf

        private void BackWorkerFindSerialPorts_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            // Runs on the worker thread. The starting port is set before the scan, and the scan
            // result comes back to RunWorkerCompleted through e.Result.
            GetAvailableSerialPorts2.StartingPortNum = scfg.ComPort;
            e.Result = GetAvailableSerialPorts2.GetSerialPorts();
        }

        private void UpdateCBList(ComboBox cb, string[] PortS)
        {
            cb.Items.Clear();
            // PortS is expected to hold 99 slots. The number parsed from a found port marks that
            // index present, so a later empty slot with the same number is not also listed as
            // missing. Names without a number, or numbered 99 or more, mark nothing. COMn names
            // only mean something on Windows, so Linux lists the ports found alone.
            bool[] PortsMissing = new bool[99];
            for (int i = 0; i < 99; i++) PortsMissing[i] = false;

            for (int i = 0; i < 99; i++)
            {
                if (PortS[i] != null)
                {
                    cb.Items.Add(PortS[i]);
                    string Number = Str.GetNumberFromString(PortS[i]);
                    if (int.TryParse(Number, out int PortNumM1) && PortNumM1 >= 0 && PortNumM1 < 99)
                        PortsMissing[PortNumM1] = true;
                }
                else
                {
                    // Example: if slot 0 holds a name whose number parses to 3, an empty slot 3
                    // gets no entry, while an empty slot 2 is listed as COM2: Missing.
                    if (!PortsMissing[i] && !Util.IsLinux)
                        cb.Items.Add(("COM" + i.ToString()) + ": Missing");
                }
            }
        }


        private void BackWorkerFindSerialPorts_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // e.Result must be the string array from DoWork, with at least 99 slots, or
            // UpdateCBList throws. The list is filled, the current ComPort is selected, and then
            // WorkIsDone tells waiting code that the scan has finished.
            UpdateCBList(CommPortSelector, ( string[])e.Result);
            GetComPortSelection(CommPortSelector, scfg.ComPort);
            GetNewPortFromIndex(CommPortSelector);
 
            WorkIsDone = true;
        }

        /// <summary>
        /// Convert index# of port selected to System.IO.Ports.SerialPort string
        /// </summary>
        /// <param name="CPS"></param>
        /// <returns></returns>
        private string GetNewPortFromIndex(ComboBox CPS)
        {
            try
            {
                // SelectedIndex is -1 when nothing is selected; the indexer then throws and the
                // method returns an empty string.
                int indx = CPS.SelectedIndex;
                string result = CPS.Items[indx].ToString();
                return result;
            }
            catch
            {
                return "";
            }
        }

        private void CommPortSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            string s = GetNewPortFromIndex(CommPortSelector);
            // Example: COM4: Missing gives i = 5, then COM4:, then COM4. A space at index 0 or 1
            // leaves the whole string as it is.
            int i = s.IndexOf(" ");
            // The text after the first space and the colon before it (": Missing") are dropped,
            // so a missing entry still gives its port name. An empty result from a failed lookup
            // leaves ComPort unchanged.
            if (i > 1) s = s.Substring(0, i).TrimEnd(':');
            if (s.Length > 0) scfg.ComPort = s;
        }

        private void SetupDia_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops timer1 so its tick does not run while the form is closing.
            timer1.Enabled = false;
        }

        #endregion

        private void CBMotors2ManOnPark_CheckedChanged(object sender, EventArgs e)
        {
            // Single-bit option flags in Option3Bits (here bit value 2); the handlers further down
            // use 16, 32 and 64 in the same way.
            if (CBMotors2ManOnPark.Checked) scfg.Option3Bits |= 2; else scfg.Option3Bits &= ~2;
        }

        private void TBSlewB4Az_TextChanged(object sender, EventArgs e)
        {
            // A newline (Enter) in the box is removed by joining the first two lines; any further
            // lines are dropped. Setting Text fires this handler again, with one line this time.
            // Moving focus triggers the Leave check on this box.
            if (TBSlewB4Az.Lines.Length > 1)
            {
                //force only one row
                string s = TBSlewB4Az.Lines[0] + TBSlewB4Az.Lines[1];
                TBSlewB4Az.Lines[1] = "";
                TBSlewB4Az.Text = s;
                TBSlewB4Al.Focus();
            }
        }

        private void TBSlewB4Al_TextChanged(object sender, EventArgs e)
        {
            if (TBSlewB4Al.Lines.Length > 1)
            {
                //force only one row
                string s = TBSlewB4Al.Lines[0] + TBSlewB4Al.Lines[1];
                TBSlewB4Al.Lines[1] = "";
                TBSlewB4Al.Text = s;
                TBSlewB4Az.Focus();
            }
        }

        private void TBSlewB4Al_Leave(object sender, EventArgs e)
        {
            double v;
            // Degs2Rads followed by the radians-to-degrees factor gives degrees, so SlewB4Al is
            // stored in degrees. Only 0 to under 5 is accepted; otherwise the box is reset to the
            // stored value. Example: 7 is rejected and the old value shows again.
            if (Str.StringIsDegs(TBSlewB4Al.Text))
            {
                double v2 = Str.Degs2Rads(TBSlewB4Al.Text) * 57.29577951308;
                if (v2 >= 0 && v2 < 5) 
                {
                    scfg.SlewB4Al = v2; 
                }
            }
            v = scfg.SlewB4Al;
            TBSlewB4Al.Text = MyUtils.ToStrings.Rads2Degs(v * 0.01745329251994);
        }

        private void TBSlewB4Az_Leave(object sender, EventArgs e)
        {
            double v;
            if (Str.StringIsDegs(TBSlewB4Az.Text))
            {
                // Same conversion and 0 to under 5 degree range as SlewB4Al.
                double v2 = Str.Degs2Rads(TBSlewB4Az.Text) * 57.29577951308;
                if (v2 >= 0 && v2 < 5)
                {
                    scfg.SlewB4Az = v2; 
                }
            }
            v = scfg.SlewB4Az;
            TBSlewB4Az.Text = MyUtils.ToStrings.Rads2Degs(v * 0.01745329251994);
        }

        private void TBScriptOnSlewEnd_TextChanged(object sender, EventArgs e)
        {
            if (TBScriptOnSlewEnd.Lines.Length > 1)
            {
                //force only one row
                string s = TBScriptOnSlewEnd.Lines[0] + TBScriptOnSlewEnd.Lines[1];
                TBScriptOnSlewEnd.Lines[1] = "";
                TBScriptOnSlewEnd.Text = s;
                TBAzGain.Focus();
            }
        }

        private void TBScriptOnSlewEnd_Leave(object sender, EventArgs e)
        {
            // Any text, empty included, is stored, so clearing the box clears the script path.
            if( TBScriptOnSlewEnd.Text.Length >= 0) scfg.ScriptOnSlewEnd = TBScriptOnSlewEnd.Text;
            TBScriptOnSlewEnd.Text = scfg.ScriptOnSlewEnd;
        }

        private void BTScriptOnSlewEndBrowse_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = MyUtils.CNST.DataPath;
            ofd.Title = "Script To Run After Slew:";
            // Offers only .exe, .vbs, .bat and .js files; the chosen path is stored and shown at
            // once.
            ofd.Filter = "Programs  (*.exe, *.vbs, *.bat, *.js) |*.exe;*.vbs;*.bat;*.js";
            ofd.RestoreDirectory = true;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                scfg.ScriptOnSlewEnd = ofd.FileName;
                TBScriptOnSlewEnd.Text = ofd.FileName;
            }
        }

        private void CBScriptOnSlewEnd_CheckedChanged(object sender, EventArgs e)
        {
            if (CBScriptOnSlewEnd.Checked) scfg.Option3Bits |= 16; else scfg.Option3Bits &= ~16;
        }

        private void CBAutoLoadPXPFile_CheckedChanged(object sender, EventArgs e)
        {
            if (CBAutoLoadPXPFile.Checked) scfg.Option3Bits |= 32; else scfg.Option3Bits &= ~32;
        }

        private void CBUsingAbsoluteEncoders_CheckedChanged(object sender, EventArgs e)
        {
            if (CBUsingAbsoluteEncoders.Checked) scfg.Option3Bits |= 64; else scfg.Option3Bits &= ~64;
        }

        private void TBScriptMaxRuntime_TextChanged(object sender, EventArgs e)
        {
            if (TBScriptMaxRuntime.Lines.Length > 1)
            {
                //force only one row
                string s = TBScriptMaxRuntime.Lines[0] + TBScriptMaxRuntime.Lines[1];
                TBScriptMaxRuntime.Lines[1] = "";
                TBScriptMaxRuntime.Text = s;
                TBAzGain.Focus();
            }
        }

        private void TBScriptMaxRuntime_Leave(object sender, EventArgs e)
        {
            int v;
            if (Util.StringIsInt(TBScriptMaxRuntime.Text))
            {
                int v2 = Convert.ToInt32(TBScriptMaxRuntime.Text);
                // Whole seconds from 1 to 299 are accepted; anything else puts the stored value
                // back in the box.
                if (v2 >= 1 && v2 < 300)
                {
                    scfg.ScriptOnSlewEndMaxSeconds = v2;
                }
            }
            v = scfg.ScriptOnSlewEndMaxSeconds;
            TBScriptMaxRuntime.Text = v.ToString();
        }

        private void TBLimitAnglePrimaryCCW_TextChanged(object sender, EventArgs e)
        {
            if (TBLimitAnglePrimaryCCW.Lines.Length > 1)
            {
                //force only one row
                string s = TBLimitAnglePrimaryCCW.Lines[0] + TBLimitAnglePrimaryCCW.Lines[1];
                TBLimitAnglePrimaryCCW.Lines[1] = "";
                TBLimitAnglePrimaryCCW.Text = s;
                TBLimitAnglePrimaryCW.Focus();
            }
        }

        private void TBLimitAnglePrimaryCCW_Leave(object sender, EventArgs e)
        {
            int v;
            if (Str.StringIsDegs(TBLimitAnglePrimaryCCW.Text))
            {
                try
                {
                    // The text must pass the degree check and also parse as an Int32. Decimal or
                    // oversized text throws, and the catch keeps the old limit. Very negative
                    // values are clamped to -2114483647.
                    int v2 = Convert.ToInt32(TBLimitAnglePrimaryCCW.Text);
                    if (v2 < -2114483647) v2 = -2114483647;//could have been caused opening xml in text file
                    scfg.LimitAnglePrimaryCCW = v2;
                }
                catch { }
            }
            v = scfg.LimitAnglePrimaryCCW;
            TBLimitAnglePrimaryCCW.Text = v.ToString();
        }

        private void TBLimitAnglePrimaryCW_TextChanged(object sender, EventArgs e)
        {
            if (TBLimitAnglePrimaryCW.Lines.Length > 1)
            {
                //force only one row
                string s = TBLimitAnglePrimaryCW.Lines[0] + TBLimitAnglePrimaryCW.Lines[1];
                TBLimitAnglePrimaryCW.Lines[1] = "";
                TBLimitAnglePrimaryCW.Text = s;
                TBLimitAnglePrimaryCCW.Focus();
            }
        }

        private void TBLimitAnglePrimaryCW_Leave(object sender, EventArgs e)
        {
            int v;
            if (Str.StringIsDegs(TBLimitAnglePrimaryCW.Text))
            {
                try
                {
                    // Mirrors the CCW handler, clamping large positive values to 2114483647.
                    int v2 = Convert.ToInt32(TBLimitAnglePrimaryCW.Text);
                    if (v2 > 2114483647) v2 = 2114483647;//could have been caused by opening xml in text file
                    scfg.LimitAnglePrimaryCW = v2;
                }
                catch { }
            }
            v = scfg.LimitAnglePrimaryCW;
            TBLimitAnglePrimaryCW.Text = v.ToString();
        }

        #region MERIDIAN FLIP

        private void tbTrackPastMeridianOverlap_TextChanged(object sender, EventArgs e)
        {
            if (tbTrackPastMeridianOverlap.Lines.Length > 1)
            {
                //force only one row
                string s = tbTrackPastMeridianOverlap.Lines[0] + tbTrackPastMeridianOverlap.Lines[1];
                tbTrackPastMeridianOverlap.Lines[1] = "";
                tbTrackPastMeridianOverlap.Text = s;
                tbFuzzyMeridianWest.Focus();
            }
        }

        private void tbTrackPastMeridianOverlap_Leave(object sender, EventArgs e)
        {
            double v;
            if (Str.StringIsDegs(tbTrackPastMeridianOverlap.Text))
            {
                // Stored in degrees; accepted from 0 up to but not including 25.
                double v2 = Str.Degs2Rads(tbTrackPastMeridianOverlap.Text) * 57.29577951308;
                if (v2 >= 0 && v2 < 25)
                {
                    scfg.TrackPastMeridianOverlap = v2;
                }
            }
            v = scfg.TrackPastMeridianOverlap;
            tbTrackPastMeridianOverlap.Text = MyUtils.ToStrings.Rads2Degs(v * 0.01745329251994);
        }

        private void CommPortSelector_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void CommPortSelector_DropDown(object sender, EventArgs e)
        {
            // The scroll label is shown only while the port list is dropped down, and
            // SelectCommStart records that state for other code.
            SelectCommStart = 1; //was selecting
            LBScrollCommPortUp.Visible = true;
        }

        private void CommPortSelector_DropDownClosed(object sender, EventArgs e)
        {
            SelectCommStart = 0;//nothing selecting
            LBScrollCommPortUp.Visible = false;
        }

        private void BTASCOMFocusChooser_Click(object sender, EventArgs e)
        {
        }

        private void BTASCOMRotatorChooser_Click(object sender, EventArgs e)

        {
        }

        private void tbFuzzyMeridianWest_TextChanged(object sender, EventArgs e)
        {
            if (tbFuzzyMeridianWest.Lines.Length > 1)
            {
                //force only one row
                string s = tbFuzzyMeridianWest.Lines[0] + tbFuzzyMeridianWest.Lines[1];
                tbFuzzyMeridianWest.Lines[1] = "";
                tbFuzzyMeridianWest.Text = s;
                tbFuzzyMeridianEast.Focus();
            }
        }

        private void tbFuzzyMeridianEast_TextChanged(object sender, EventArgs e)
        {
            if (tbFuzzyMeridianEast.Lines.Length > 1)
            {
                //force only one row
                string s = tbFuzzyMeridianEast.Lines[0] + tbFuzzyMeridianEast.Lines[1];
                tbFuzzyMeridianEast.Lines[1] = "";
                tbFuzzyMeridianEast.Text = s;
                tbFuzzyMeridianWest.Focus();
            }
        }

        private void tbFuzzyMeridianEastUnder_TextChanged(object sender, EventArgs e)
        {
            if (tbFuzzyMeridianEastUnder.Lines.Length > 1)
            {
                //force only one row
                string s = tbFuzzyMeridianEastUnder.Lines[0] + tbFuzzyMeridianEastUnder.Lines[1];
                tbFuzzyMeridianEastUnder.Lines[1] = "";
                tbFuzzyMeridianEastUnder.Text = s;
                TBFuzzyMeridianWestUnder.Focus();
            }
        }

        private void TBFuzzyMeridianWestUnder_TextChanged(object sender, EventArgs e)
        {
            if (TBFuzzyMeridianWestUnder.Lines.Length > 1)
            {
                //force only one row
                string s = TBFuzzyMeridianWestUnder.Lines[0] + TBFuzzyMeridianWestUnder.Lines[1];
                TBFuzzyMeridianWestUnder.Lines[1] = "";
                TBFuzzyMeridianWestUnder.Text = s;
                tbFuzzyMeridianEastUnder.Focus();
            }
        }

        private void tbFuzzyMeridianWest_Leave(object sender, EventArgs e)
        {
            double v;
            if (Str.StringIsDegs(tbFuzzyMeridianWest.Text))
            {
                // Accepted West range is -80 to under 90 degrees. East is then pulled down to
                // West. West is capped so that TrackPastMeridianOverlap + West is at most 90, and
                // East is pulled down again in case the cap lowered West. Example: overlap 10,
                // East 85, West entered as 85: West becomes 80, then East becomes 80.
                double v2 = Str.Degs2Rads(tbFuzzyMeridianWest.Text) * 57.29577951308;
                if (v2 < 90.0 && v2 >= -80.0)
                {
                    scfg.FuzzyMeridianWest = v2;
                    if (scfg.FuzzyMeridianEast > scfg.FuzzyMeridianWest)
                    {
                        scfg.FuzzyMeridianEast = scfg.FuzzyMeridianWest;
                    }
                    if ((scfg.TrackPastMeridianOverlap + scfg.FuzzyMeridianWest) >= 90.0)
                    {
                        scfg.FuzzyMeridianWest = 90.0 - scfg.TrackPastMeridianOverlap;
                    }
                    if (scfg.FuzzyMeridianEast > scfg.FuzzyMeridianWest) scfg.FuzzyMeridianEast = scfg.FuzzyMeridianWest;
                    // Both boxes are refreshed, because the checks above may have changed East as
                    // well as West.
                    tbFuzzyMeridianEast.Text = Str.Rads2Degs(scfg.FuzzyMeridianEast * 0.01745329251994);
                    tbFuzzyMeridianWest.Text = Str.Rads2Degs(scfg.FuzzyMeridianWest * 0.01745329251994);
                }
            }
            v = scfg.FuzzyMeridianWest;
            tbFuzzyMeridianWest.Text = Str.Rads2Degs(v * 0.01745329251994);
        }

        private void tbFuzzyMeridianEast_Leave(object sender, EventArgs e)
        {
            double v;
            if (Str.StringIsDegs(tbFuzzyMeridianEast.Text))
            {
                double v2 = Str.Degs2Rads(tbFuzzyMeridianEast.Text) * 57.29577951308;
                // Accepted East range is above -90 and up to 80 degrees; if East now exceeds West,
                // West is raised to match so that East stays no greater than West.
                if (v2 <= 80.0 && v2 > -90.0)
                {
                    scfg.FuzzyMeridianEast = v2;
                    if (scfg.FuzzyMeridianWest < scfg.FuzzyMeridianEast)
                    {
                        scfg.FuzzyMeridianWest = scfg.FuzzyMeridianEast;
                        tbFuzzyMeridianWest.Text = Str.Rads2Degs(scfg.FuzzyMeridianWest * 0.01745329251994);
                    }
                }
            }
            v = scfg.FuzzyMeridianEast;
            tbFuzzyMeridianEast.Text = Str.Rads2Degs(v * 0.01745329251994);
        }

        private void TBFuzzyMeridianWestUnder_Leave(object sender, EventArgs e)
        {
            double v;
            if (Str.StringIsDegs(TBFuzzyMeridianWestUnder.Text))
            {
                double v2 = Str.Degs2Rads(TBFuzzyMeridianWestUnder.Text) * 57.29577951308;
                // WestUnder is accepted from above -270 up to 270 degrees; no link to the other
                // meridian values is enforced here.
                if (v2 > -270 && v2 <= 270)
                {
                    scfg.FuzzyMeridianWestUnder = v2;
                }
            }
            v = scfg.FuzzyMeridianWestUnder;
            TBFuzzyMeridianWestUnder.Text = Str.Rads2Degs(v * 0.01745329251994);
        }
        #endregion
    }
}
#endregion
