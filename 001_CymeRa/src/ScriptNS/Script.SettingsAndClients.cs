/*
 * Loads scripting settings from a config file into form controls, and handles buttons that append
 * pan or slew commands, save settings or telescope models, and connect or disconnect a focuser. It
 * also keeps a focus log file shown in a rich-text box, and restores and saves the window position
 * between sessions. AArtDll checks for a running external process when it is constructed and
 * throws if the connection check fails. ClientCamera runs a thread-pool timer that starts an
 * asynchronous HTTP download through MyWebClient, a WebClient whose request timeout can be set,
 * and writes the bytes to FileName. Callers talk to ClientCamera through two flags: set FileName
 * and GetImage, then poll ImageReady. The window position is written only after LocationChanged
 * has raised WindowChanged above 1.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using MyUtils;

namespace ScriptNS
{
	public partial class Script : System.Windows.Forms.Form
	{

        static private bool ConsoleDebugMode = false;

        private static int CamInfoLinesPtr = 0;
        private static bool CamInfoChanged = false;
        private static int CamInfoLineCntr = 0;
        private static string[] CameraInfo = new string[50];
        private static string LastCamInfoLine = "";

        private static double MaxFocusStepSize = 50001;
        private static double MinFocusStepSize = 3;


        /// <summary>
        /// Returns silently when the file is missing and reads each key on its own. A value outside
        /// its range leaves that control's current value alone, but the sub-frame and rotator
        /// fields are reset to 0 instead. If an exception is thrown, an error box is shown and the
        /// values assigned before it stay in place.
        /// </summary>
        private void ReadPointXPScriptSettings()
        {
            if (!System.IO.File.Exists(CNST.DataPath + "PointXPScriptSettings.cfg")) return ;
            try
            {
                double Dbl = 0;
                int Integer;

                Dbl = MyUtil.GetDoubleFromFile("PXPScriptExposure=", CNST.DataPath + "PointXPScriptSettings.cfg");
                // Accepts exposures from 0.001 up to the control's Maximum; for example, a stored
                // 0.0005 is ignored and the control keeps its previous exposure.
                if (Dbl >= 0.001 && Dbl <= (double)NUDExposure.Maximum)
                    NUDExposure.Value = Convert.ToDecimal(Dbl);
                Integer = MyUtil.GetIntFromFile("PXPScriptBinning", CNST.DataPath + "PointXPScriptSettings.cfg");
                if (Integer > 0 && Integer <= NUDBinning.Maximum)
                    NUDBinning.Value = Convert.ToDecimal(Integer);
                Integer = MyUtil.GetIntFromFile("PXPScriptNumCalPointsToDo", CNST.DataPath + "PointXPScriptSettings.cfg");
                // At least 3 calibration points are required, so a stored 2 leaves the control
                // unchanged.
                if (Integer > 2 && Integer <= NUPCalPointsToDo.Maximum)
                    NUPCalPointsToDo.Value = Convert.ToDecimal(Integer);
                Integer = MyUtil.GetIntFromFile("PXPScriptSettlingDelay", CNST.DataPath + "PointXPScriptSettings.cfg");
                if (Integer >= 0 && Integer <= NUDSettlingDelay.Maximum)
                    NUDSettlingDelay.Value = Convert.ToDecimal(Integer);
                Integer = MyUtil.GetIntFromFile("SubFrameOffsetX", CNST.DataPath + "PointXPScriptSettings.cfg");
                // Negative values and values above 32767 are replaced by 0 here, unlike the
                // numeric controls above, which keep their old value.
                if (Integer >= 0 && Integer <= 32767)
                    SubFrameOffsetX = Convert.ToInt32(Integer);
                else
                    SubFrameOffsetX = 0;
                Integer = MyUtil.GetIntFromFile("SubFrameOffsetY", CNST.DataPath + "PointXPScriptSettings.cfg");
                if (Integer >= 0 && Integer <= 32767)
                    SubFrameOffsetY = Convert.ToInt32(Integer);
                else
                    SubFrameOffsetY = 0;
                Integer = MyUtil.GetIntFromFile("SubFrameWidthX", CNST.DataPath + "PointXPScriptSettings.cfg");
                if (Integer >= 0 && Integer <= 32767)
                    SubFrameWidthX = Convert.ToInt32(Integer);
                else
                    SubFrameWidthX = 0;
                Integer = MyUtil.GetIntFromFile("SubFrameHeightY", CNST.DataPath + "PointXPScriptSettings.cfg");
                if (Integer >= 0 && Integer <= 32767)
                    SubFrameHeightY = Convert.ToInt32(Integer);
                else
                    SubFrameHeightY = 0;
                Integer = MyUtil.GetIntFromFile("UseSubFrame", CNST.DataPath + "PointXPScriptSettings.cfg");
                if (Integer >= 0 && Integer <= 32767)
                    UseSubFrame = Convert.ToInt32(Integer);
                else
                    UseSubFrame = 0;
                Integer = MyUtil.GetIntFromFile("WaitForRotator", CNST.DataPath + "PointXPScriptSettings.cfg");
                if (Integer >= 0 && Integer <= 32767)
                    WaitForRotator = Convert.ToInt32(Integer);
                else
                    WaitForRotator = 0;

                // The text boxes and check boxes are refreshed only after every read, so they also
                // show any value reset to 0; any nonzero UseSubFrame or WaitForRotator ticks its
                // box.
                TBOffsetX.Text = SubFrameOffsetX.ToString();
                TBOffsetY.Text = SubFrameOffsetY.ToString();
                TBWidthX.Text = SubFrameWidthX.ToString();
                TBHeightY.Text = SubFrameHeightY.ToString();
                CBUseSubFrame.Checked = UseSubFrame != 0;
                CBWaitForRotator.Checked = WaitForRotator != 0;

            }
            catch
            {
                MyUtils.MyUtil.MessageBoxShow("Can't Read PointXPScriptSettings.cfg file!", "Can't Read PointXPScriptSettings.cfg file!", MessageBoxIcon.Error);
            }

        }


		

		private void BTSaveFocusSettings_Click(object sender, System.EventArgs e)
		{
            WriteAutoFocusConfig();
		}

		private void BTSavePXPSettings_Click(object sender, System.EventArgs e)
		{
			WritePointXPScriptSettings();
		}


		/// <summary>
		/// Does nothing unless TelescopeMoved returns true and GetSpeedString gives a non-empty
		/// speed. Only then are the clicked position and speed recorded. The line added has the
		/// form "PanAltAz &lt;az&gt; &lt;alt&gt; &lt;speed&gt;".
		/// </summary>
		private void BTAddPanToAltAz_Click(object sender, System.EventArgs e)
		{
            if(!TelescopeMoved())return;
			string st = GetSpeedString();
			if(st == "")return ;
			ClickedRA = CurRa ;
			ClickedDec = CurDec ;
			LastSpeed = Speed ;
			TelControlns.Coordinates c1 = new TelControlns.Coordinates();
			// The site latitude is converted from degrees to radians (times pi/180); RaDec2AltAz
			// fills c1, whose HrAz and DecAlt are then written out in degrees.
			mTelCon.RaDec2AltAz(mTelCon.GetHourAngle(CurRa,0),CurDec,cfg.SiteLatitude * 0.01745329251994,c1);
            AddLineToLines("PanAltAz " + ToStrings.Rads2Degs(c1.HrAz, 0) + " " +
            ToStrings.Rads2Degs(c1.DecAlt, 0) + " " + st);
        }

		/// <summary>
		/// Same conversion as the pan button, but no speed is needed or stored, so LastSpeed keeps
		/// its earlier value.
		/// </summary>
		private void BTAddSlewToAltAz_Click(object sender, System.EventArgs e)
		{
            if(!TelescopeMoved())return;
			ClickedRA = CurRa ;
			ClickedDec = CurDec ;
			TelControlns.Coordinates c1 = new TelControlns.Coordinates();
			mTelCon.RaDec2AltAz(mTelCon.GetHourAngle(CurRa,0),CurDec,cfg.SiteLatitude * 0.01745329251994,c1);
            AddLineToLines("SlewAltAz " + ToStrings.Rads2Degs(c1.HrAz, 0) + " " +
            ToStrings.Rads2Degs(c1.DecAlt, 0));
        }

		private void BTStop2_Click(object sender, System.EventArgs e)
		{
			StopScript();
		}


		private void BTPause2_Click(object sender, System.EventArgs e)
		{
			PauseP();
		}

		private void BTPlay2_Click(object sender, System.EventArgs e)
		{
			PlayItSam();
		}

		private void BTUnPause2_Click(object sender, System.EventArgs e)
		{
			// Clears the paused flag and raises UnPauseIt so the running script can see the
			// request; focus then returns to the script file box.
			ScriptPaused = false;
			UnPauseIt = true ;
			TBScriptFile.Focus();
		}

		private void BTPlayCursor2_Click(object sender, System.EventArgs e)
		{
			PlayCursorSam();
		}
        private void RTBFocusLog_TextChanged(object sender, EventArgs e)
        {

        }

        private void RTBFocusLog_MouseUp(object sender, MouseEventArgs e)
        {
            // Remembers which log line was clicked so that other handlers can use it.
            FocusLogMouseLineNumber = RTBFocusLog.CurrentLineNumber(e.X, e.Y);
        }


        /// <summary>
        /// Opens and closes the file for each line, so every entry is on disk as soon as it is
        /// written. The same text and local timestamp go to the box. File errors are not caught
        /// here and reach the caller.
        /// </summary>
        private void FocusLogAddLine(String ln)
        {
            StreamWriter w = File.AppendText(FocusLogFileName);
            w.WriteLine(ln + " " + DateTime.Now.ToString());
            w.Close();
            RTBFocusLog.AppendText(ln + " " + DateTime.Now.ToString() + "\r\n");
        }

        /// <summary>
        /// Shows at most the last 100 lines of the focus log. It reads the file twice: once to
        /// count the lines, then again from the start. Any error, such as a missing file, leaves
        /// the box empty.
        /// </summary>
        private void LoadFocusLog()
        {
            RTBFocusLog.Clear();
            try
            {
                StreamReader w = File.OpenText(FocusLogFileName);
                // find the number of lines
                int nm = 0;
                String ln = "";
                while ((ln = w.ReadLine()) != null) nm++;
                // go back to the first
                w.BaseStream.Seek(0, SeekOrigin.Begin);
                // Skips the lines before the last 100: with 250 lines it skips 150 and shows 100;
                // with 40 lines the loop never runs and all 40 are shown.
                for (int i = 0; i < nm - 100; i++)
                {
                    w.ReadLine();
                }
                while ((ln = w.ReadLine()) != null)
                {
                    RTBFocusLog.AppendText(ln + "\r\n");
                }
                w.Close();
            }
            catch{}
        }



        private void BTMoveFocuserTo_Click(object sender, EventArgs e)
        {
            // Ignored while an autofocus run is active; text that can't be parsed, or a failing
            // move, is swallowed without a message.
            if (mTelCon.AutoFocusState > 0) return;
            double TheVal = 0;
            try
            {
                TheVal = MyUtil.MyConvertToDouble(TBFocusMoveTo.Text);
                MoveFocusTo(TheVal);
            }
            catch
            {
            }

        }


        private void BTBringBackPS3_Click(object sender, EventArgs e)
        {
            // Shows PS3 if it exists, otherwise the astrometry window, and hides the button in
            // either case; with both null nothing changes.
            if (PS3 != null)
            {
                PS3.Show();
                BTBringBackPS3.Visible = false;
            }
            else if (astrometry != null)
            {
                astrometry.Show();
                BTBringBackPS3.Visible = false;
            }
        }

        private void NUDBinning_ValueChanged(object sender, EventArgs e)
        {

        }

        private void BTReadLog_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process theProc = new System.Diagnostics.Process();
                // Opens the log with whatever program the shell associates with it; errors are
                // ignored.
                System.Diagnostics.Process.Start(ScriptLogFileNamePath);
            }
            catch { }
        }

        /// <summary>
        /// Reads x, y, width and height, one per line. The position is applied only when x and y
        /// are both above -31000 and the rectangle overlaps at least one screen, so a window saved
        /// on a monitor that is no longer attached opens at its default place.
        /// </summary>
        private void SetWindowLocation()
        {

            // Starts the move count at 0 when a saved position exists; when there is no file it
            // becomes 1, so the first move lets SaveWindowLocation write one.
            WindowChanged = 0;

            try
            {

                if (File.Exists(WindowLocationData))
                {
                    StreamReader r = new StreamReader(WindowLocationData);
                    int x = Convert.ToInt32(r.ReadLine());
                    int y = Convert.ToInt32(r.ReadLine());
                    int w = Convert.ToInt32(r.ReadLine());
                    int h = Convert.ToInt32(r.ReadLine());
                    r.Close();
                    if (x > -31000 && y > -31000)
                    {
                        Rectangle Wndw = new Rectangle(x, y, w, h);
                        bool InBounds = false;
                        foreach (Screen screen in Screen.AllScreens)
                        {
                            // Once any screen overlaps, the remaining screens are not tested.
                            if (!InBounds) InBounds = screen.Bounds.IntersectsWith(Wndw);
                        }
                        if (InBounds)
                        {
                            Point psn = new Point(x, y);
                            this.Location = psn;
                            this.Width = w;
                            this.Height = h;
                        }
                    }
                }
                else
                    WindowChanged = 1;

            }
            catch { }


        }

        /// <summary>
        /// Writes only when WindowChanged is above 1 and resets it to 0. After a restored position,
        /// two location changes are needed before a save happens; with no saved file, one is
        /// enough.
        /// </summary>
        internal void SaveWindowLocation()
        {
            if (WindowChanged > 1)
            {
                WindowChanged = 0;

                try
                {
                    // Uses the same -31000 limit as SetWindowLocation, so a position that would be
                    // rejected when read back is never written.
                    if (Location.X > -31000 && Location.Y > -31000)
                    {
                        StreamWriter w = new StreamWriter(WindowLocationData);
                        w.WriteLine(Location.X.ToString());
                        w.WriteLine(Location.Y.ToString());
                        w.WriteLine(this.Width.ToString());
                        w.WriteLine(this.Height.ToString());
                        w.Close();
                    }
                }
                catch { }
            }
        }

        private void Script_LocationChanged(object sender, EventArgs e)
        {
            WindowChanged++;
        }


        private void Script_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Sets a static stop flag on IPCameraClient when this form closes.
            IPCameraClientNS.IPCameraClient.KillMe = true;
        }

        private void Script_Load(object sender, EventArgs e)
        {
            SetWindowLocation();
        }

 
        /// <summary>
        /// Stores the target in degrees (times 180/pi) and hours (times 12/pi) before slewing with
        /// the radian values; for example, pi/2 radians becomes 90 degrees and 6 hours.
        /// </summary>
        private void SlewTo(double HrAz, double DecAlt)
        {
            mTelCon.dTargetDeclination = DecAlt * 57.29577951308;
            mTelCon.dTargetRightAscension = HrAz * 3.8197186342054;
            mTelCon.Slew(HrAz,DecAlt);
        }

        private void BTConnectFocuser_Click(object sender, EventArgs e)
        {
            // A TCP port above 0 selects the TCP focuser; otherwise the ASCOM focuser is toggled,
            // connecting when none is attached and disconnecting when one is.
            if (cfg.FocuserTCP_Port > 0)
            {
                BTConnectFocuser.Text = "Connecting TCP Focuser";
                CymeRaTCPFocuserConnected = ConnectTCPFocuser();
                if (CymeRaTCPFocuserConnected)
                {
                    BTGoAutoFocus.Enabled = BTMoveFocuserTo.Enabled = BTStopAutoFocus.Enabled = true;
                    LBFocuserName.Text = "CymeRaTCPFocuser";
                    BTConnectFocuser.Text = "Disconnect the TCP Focuser";
                }
                else
                {
                    BTGoAutoFocus.Enabled = BTMoveFocuserTo.Enabled = BTStopAutoFocus.Enabled = false;
                    BTConnectFocuser.Text = "Connect TCP Focuser Failed";
                    string msg = "Couldn't Connect to CymeRa TCP focuser!\r\nIf you want to disable CymeRaTCPFocuser, \r\n";
                    msg += "Goto Config->ChangeConfig->AscomAndLogging\r\n";
                    msg += "Change the FocuserTCP_Port number to 0.";

                    MyUtil.MessageBoxShow(msg, "", MessageBoxIcon.Error);
                }
            }
            else
            {
                // With ASCOM unavailable, the ASCOM branch stops at once with a message.
                if (TelControlns.TelControl.ASCOMNotInstalled)
                {
                    MyUtil.MessageBoxShow("You're running the ASCOMLess Version of CalreBex! \r\nDownload and install the Normal version of CalreBex if " +
                        "you want to connect to an ascom focuser.", "Sorry,", MessageBoxIcon.Error);
                    return;
                }

                try
                {
                    if (mTelCon.AFocuser == null)
                    {
                        CanReadFocuserTemp = true;
                        // A focuser name of 3 characters or fewer is treated as none selected.
                        if (cfg.AscomFocuser.Length > 3)
                        {
                            BTConnectFocuser.Text = "Connecting Focuser...";
                            // Lets the new button text paint before the connect call, which may
                            // take some time.
                            Application.DoEvents();
                            string st = mTelCon.ConnectTheFocuser(cfg.AscomFocuser);
                            // Success is judged only by the word "Success" appearing in the
                            // returned string.
                            if (st.IndexOf("Success") >= 0)
                            {
                                BTConnectFocuser.Text = "Disconnect the Focuser";

                            }
                            else
                            {
                                // A focuser object left over from a failed connect is disconnected
                                // so that the next click starts a fresh attempt.
                                if (mTelCon.AFocuser != null)
                                {
                                    mTelCon.DisconnectFocuser("Trying To disconnect after connection error!");
                                    FocuserName = "NoFocuser";
                                }
                                BTConnectFocuser.Text = "Connect Focuser (Try again)";
                                MyUtil.MessageBoxShow("Problem Connecting to focuser! Mess=" + st + "!", "Problem Connecting Focuser, maybe try again?", MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            MyUtil.MessageBoxShow("You must select an ASCOM focuser in your CymeRa Configuration before using AutoFocus", "Click on the ConfigTab//ChangeConfig and the ASCOM tab.", MessageBoxIcon.Error);
                        }

                    }
                    else
                    {
                        BTConnectFocuser.Text = "Connect Focuser";
                        mTelCon.DisconnectFocuser("User Disconnected in Scripting");
                        FocuserName = "NoFocuser";
                    }
                    // After either a connect or a disconnect, the autofocus, move and stop buttons
                    // are enabled only when a focuser object exists.
                    if (mTelCon.AFocuser != null)
                    {
                        BTGoAutoFocus.Enabled = BTMoveFocuserTo.Enabled = BTStopAutoFocus.Enabled = true;
                    }
                    else
                    {
                        BTGoAutoFocus.Enabled = BTMoveFocuserTo.Enabled = BTStopAutoFocus.Enabled = false;
                    }

                }
                catch (Exception ex)
                {
                    MyUtil.MessageBoxShow("Problem with the focuser! Mess=" + ex.Message, "Hold on....", MessageBoxIcon.Error);
                }
            }

        }

        /// <summary>
        /// Bit 30 of Option2Bits chooses the model source: when it is clear, pxpW's calibration
        /// stars are counted and WritePXP saves the model; when it is set, PointXP's calibration
        /// points are counted and SaveFile saves it. Fewer than 2 points shows a dialog and saves
        /// nothing. Under 12 points only changes the wording of the confirmation.
        /// </summary>
        private void BTSaveAsAutoLoad_Click(object sender, EventArgs e)
        {
            int cp = 0;
            String msg = "";
            if ((cfg.Option2Bits & 1073741824) == 0)
            {
                cp = mTelCon.pxpW.PointXP.NumCalStars;
                if (cp < 2)
                {
                    GetStringWind.GetStringWin gs = new GetStringWind.GetStringWin("You have less than 2 calibration points.  Must have at least 2!", "", mTelCon,true,mTelCon.AllRed);
                    gs.ShowDialog();
                }
                else
                {
                    msg = "You have " + cp.ToString() + " Calibration points.";
                    if (cp < 12)
                    {
                        msg = "You only have " + cp.ToString() + " Calibration points.";
                    }
                    if (MyUtil.YesNo("Do you want to save the current telescope model to AutoLoad.pxp?", msg, MessageBoxIcon.None, mTelCon.AllRed, false))
                    {
                        mTelCon.pxpW.WritePXP(CNST.DataPath + "AutoLoad.pxp");
                    }
                }
            }
            else
            {
                cp = mTelCon.PointXP.NumCalPoints;
                if (cp < 2)
                {
                    GetStringWind.GetStringWin gs = new GetStringWind.GetStringWin("You have less than 2 calibration points.  Must have at least 2!", "", mTelCon,true,mTelCon.AllRed);
                    gs.ShowDialog();
                }
                else
                {
                    msg = "You have " + cp.ToString() + " Calibration points.";
                    if (cp < 12)
                    {
                        msg = "You only have " + cp.ToString() + " Calibration points.";
                    }
                    if (MyUtil.YesNo("Do you want to save the current telescope model to AutoLoad.pxp?", msg, MessageBoxIcon.None, mTelCon.AllRed, false))
                    {
                        // A loaded file name containing AutoLoad.pxp after its first character
                        // sends the save to AutoLoad1.pxp instead.
                        if (mTelCon.PointXP.LoadedFileName.IndexOf("AutoLoad.pxp") > 0)
                        {
                            MyUtil.MessageBoxShow("AutoLoad.pxp is opened by PointXP, so we can't save the new one.\nWe'll save as AutoLoad1.pxp Instead.\nAfter exiting CalreBex, you can copy to AutoLoad.pxp", "Non-Managed Source error....", MessageBoxIcon.Error);
                            mTelCon.PointXP.SaveFile(CNST.DataPath + "AutoLoad1.pxp");
                        }
                        else
                        {
                            mTelCon.PointXP.SaveFile(CNST.DataPath + "AutoLoad.pxp");
                        }
                    }
                }
            }

        }

        private void BTCancelWait_Click(object sender, EventArgs e)
        {

            // Raises a flag for whatever wait loop checks it.
            CancelWait = true;

        }

		
	}


    /// <summary>
    /// Holds command codes and script status codes, plus a connection check that runs in the
    /// constructor.
    /// </summary>
    class AArtDll
    {
        internal const int AA_EXECUTE = 0;
        internal const int AA_TERMINATE = 1;
        internal const int AA_SCRIPT_RUN = 10;
        internal const int AA_SCRIPT_STOP = 11;
        internal const int AA_SCRIPT_GETSTATUS = 12;

        internal const int SCRIPT_READY = 161;
        internal const int SCRIPT_RUNNING = 162;
        internal const int SCRIPT_WAITCAMERA = 163;
        internal const int SCRIPT_WAITTELESCOPE = 164;

         internal static int AstroartRemote(int cmd, string pscript ) 
        { return AA_SCRIPT_STOP; }

        internal bool Connected = false;

        internal int response = 0;

        /// <summary>
        /// Starts response at 170. If no matching process is found, response is replaced by what
        /// AstroartRemote returns, and Connected is true only when the value is still 170. The
        /// connect script is sent before the check, and a failed check throws
        /// ArgumentNullException.
        /// </summary>
        internal AArtDll()
        {
            response = 170;
            if (!IsAArtRunning()) response = AstroartRemote(AA_EXECUTE, "");
            if (response == 170) Connected = true;
            else Connected = false;
            response = AstroartRemote(AA_SCRIPT_RUN, "Camera.Connect()");
            if (!Connected)
            {
                throw new System.ArgumentNullException();
            }
        }

        /// <summary>
        /// Matches the text against lower-cased process names and stops at the first match; if the
        /// process list can't be read, the result is false.
        /// </summary>
        static internal bool IsAArtRunning()
        {
            bool Found = false;
            Process[] theProcs = null;
            try
            {
                theProcs = Process.GetProcesses();
            }
            catch
            {
                theProcs = null;
            }
            if (theProcs != null)
            {
                for (int i = 0; i < theProcs.Length; i++)
                {
                    string name = theProcs[i].ProcessName.ToLower();
                    if (name.IndexOf("astroart") >= 0)
                    {
                        Found = true;
                        break;
                    }
                }
            }
            return Found;
        }





    }

    /// <summary>
    /// Applies Timeout, in milliseconds, to every request through the overridden GetWebRequest, so
    /// Timeout must be set before a download starts, as ClientCamera does.
    /// </summary>
    class MyWebClient : WebClient
    {
        private int timeout;
        internal int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }
        internal MyWebClient() : base() { }
        internal MyWebClient(int timeout) : base() { this.timeout = timeout; }
        internal int GetWebTimout(Uri address)
        {
            // Calls the base method directly, bypassing the override, so the value returned is the
            // request's default timeout, not Timeout.
            WebRequest Wr = base.GetWebRequest(address);
            return Wr.Timeout;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest w = base.GetWebRequest(address);
            w.Timeout = timeout;
            return w;
        }
    }

    /// <summary>
    /// Downloads one image at a time over HTTP on a timer. GetImageState 0 means a download may
    /// start and 1 means one is in progress. The timer callbacks and the download-completed handler
    /// share the flags and counters below.
    /// </summary>
    class ClientCamera
    {
        internal bool GetImage;
        private System.Threading.Timer ClientTimer = null;
        private MyWebClient HTTPCamClient = null;
        private String IPAdd = "192.168.51.51";
        private Int32 PortNum = 8990;
        internal int GetImageState = 0 ;
        internal bool ImageReady = false ;
        DateTime dtStrt ;
        internal string FileName = "";
        internal int TimerCnt = 0;
        internal int ErrorNum = 0 ;
        internal int TimeOutSecs = 100 ;
        internal double CaptureTime = 0;

        System.IO.FileStream fs = null;
        System.IO.BinaryWriter bw = null;

        byte[] ImageBuff = null;
        TelControlns.TelControl TelCon;
        String LogFileNamePathHttpCam =CNST.DataPath + "HttpCamLog.txt";

        internal ClientCamera(String ipAddress, int portNum, TelControlns.TelControl telc, int TickTimeMs)
        {
            IPAdd = ipAddress;
            PortNum = portNum;
            GetImage = false;
            TelCon = telc;
            // The timer starts firing at construction. While GetImage is false, each tick only
            // resets GetImageState to 0.
            ClientTimer = new System.Threading.Timer(MyTimer, null, 0, 100);
            // Reschedules the timer to first fire after 100 ms and then every TickTimeMs.
            ClientTimer.Change(100, TickTimeMs);
            dtStrt = DateTime.Now;
        }

        /// <summary>
        /// While GetImage is true, state 0 starts a download and moves to state 1, and state 1
        /// updates CaptureTime on each tick. When GetImage is false, for example after the
        /// completed handler clears it, the state goes back to 0 so the next request starts a new
        /// download.
        /// </summary>
        void MyTimer(object state)
        {
            TimerCnt++;
            if (GetImage)
            {
                if (GetImageState == 0)
                {
                        dtStrt = DateTime.Now;
                        TimerCnt = 0;
                        GetImageState = 1;
                        HTTPCamClient = new MyWebClient();
                        // Converts seconds to milliseconds; the default of 100 gives 100000 ms.
                        HTTPCamClient.Timeout = TimeOutSecs * 1000;
                        // Sets TLS 1.2 on the process-wide ServicePointManager before each
                        // download.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        HTTPCamClient.DownloadDataCompleted += DownloadDataCompleted;
                        // IPAdd is used as the whole request URI, so it must be an absolute URL,
                        // given to the constructor or set through SetURL.
                        HTTPCamClient.DownloadDataAsync(new Uri(IPAdd));

                    // Logs the start time with both telescope axis angles in degrees and the
                    // target file name.
                    StreamWriter w = File.AppendText(LogFileNamePathHttpCam);
                        String ln = " HttpCamStartImageTime=" + MyUtil.MakeTimeStamp(DateTime.Now, true) +
                            " PrimAxisAng=" + ToStrings.Rads2Degsdp(TelCon.CurrentAz, 0) +
                            " SecAxisAng=" + ToStrings.Rads2Degsdp(TelCon.CurrentAl, 0) +
                             " ImageFileName=" + FileName; 

                           w.WriteLine(ln);
                        w.Close();
                }
                else if (GetImageState == 1)
                { 
                    // Ticks are 100 ns units, so dividing by 10000 gives milliseconds. For
                    // example, 23456789 ticks gives 2345 ms, then 2.345 s, rounded to 2.3 s.
                    CaptureTime = (DateTime.Now.Ticks - dtStrt.Ticks) / 10000L;
                    CaptureTime /= 1000.0;
                    CaptureTime = Math.Round(CaptureTime, 1);
                }

            }
            else
            {
                GetImageState = 0;
            }
        }




        /// <summary>
        /// Writes the downloaded bytes to FileName, replacing any existing file, then clears
        /// GetImage and sets ImageReady. On any exception, including a failed download whose Result
        /// throws, the error is logged to the file and the console, and ImageReady is still set.
        /// ErrorNum then shows where it stopped: 1 while reading the result, 2 during the file
        /// write, 3 after it; it returns to 0 only on success.
        /// </summary>
        private void DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            // Restarts the timing values so they count from the end of the download.
            dtStrt = DateTime.Now;
            TimerCnt = 0;
            try
            {

                ErrorNum = 1;
                ImageBuff = e.Result;
                ErrorNum = 2;
                fs = File.Open(FileName, FileMode.Create);
                bw = new BinaryWriter(fs);
                bw.Write(ImageBuff);
                ErrorNum = 3;
                GetImage = false;
                ImageReady = true;
                bw.Close();
                HTTPCamClient.Dispose();
                StreamWriter w = File.AppendText(LogFileNamePathHttpCam);
                String ln = "HttpCamFinishImageTime=" + MyUtil.MakeTimeStamp(DateTime.Now, true) +
                         " PrimAxisAng=" + ToStrings.Rads2Degsdp(TelCon.CurrentAz, 0) +
                            " SecAxisAng=" + ToStrings.Rads2Degsdp(TelCon.CurrentAl, 0) +
                         " ImageFileName=" + FileName;
                w.WriteLine(ln);
                w.Close();
            }
            catch (Exception ex)
            {
                StreamWriter w = File.AppendText(LogFileNamePathHttpCam);
                String ln = "HttpCamExceptionTime=" + MyUtil.MakeTimeStamp(DateTime.Now, true) +
                                " PrimAxisAng=" + ToStrings.Rads2Degsdp(TelCon.CurrentAz, 0) +
                            " SecAxisAng=" + ToStrings.Rads2Degsdp(TelCon.CurrentAl, 0) +
                            " Exception=" + ex.Message;
                w.WriteLine(ln);
                w.Close();
                Script.ConsoleWriteLine(ln);
                if (HTTPCamClient != null)
                {
                    HTTPCamClient.Dispose();
                }
                // Clearing GetImage lets the next timer tick reset the state to 0, so a later
                // request can try again.
                GetImage = false;
                ImageReady = true;
                return;
            }
            ErrorNum = 0;
            return;
        }


        internal void SetURL(String URLStg)
        {
            // The new address takes effect when the next download starts; a download already
            // running keeps its URI.
            IPAdd = URLStg;
        }
    
     }
}
