/*
 * Drives the main window's status line, tracking start and stop, jog and slew buttons, the closing
 * sequence and the buttons that open helper windows, all by reading and setting flags on the
 * shared TelCon controller and the cfg settings object. UpdateStatusBox and GetStatusString build
 * status text from the same TelCon flags, one message at a time or as a comma list. StopTracking
 * and StartTracking are shared by button handlers and by the status loop, which stops tracking
 * once a motor encoder limit timer passes 50. Arrow buttons either hold a motion flag while
 * pressed or, with the jog box checked, shift the goal coordinates once on release. Closing saves
 * the goal coordinates and encoder positions to cfg before shutting down the controller, child
 * windows and worker threads.
 */
using System;
using System.Text;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using MyUtils;
using Cymera;
using TelControlns;
using ScriptNS;
using ConfigCntrl;
using MaximCamNS;

using static MyUtils.CNST;
using static MyUtils.MyUtil;
using static MyUtils.ToStrings;

namespace CymeRa
{
    internal partial class CymeRaWin : System.Windows.Forms.Form
    {
        /// <summary>
        /// Toggles the window between full size and a narrow strip at the right edge of the primary
        /// screen's working area; Hidden records which state is showing.
        /// </summary>
        private void TBRestore_Click(object sender, System.EventArgs e)
        {
            // Restores the location and height saved earlier, so a hide must have run first for
            // these values to be meaningful.
            if (Hidden)
            {
                //restore
                this.Location = ScreenLocation;
                this.Height = ScreenHeight;
                Hidden = false;
                TBRestore.TextAlign = ContentAlignment.MiddleCenter;
                TBRestore.Location = new Point(0, 404);
                TBRestore.Text = "H\nI\nD\nE";
                TBRA.Focus();
            }
            else
            {
                //hide
                ScreenLocation = Location;
                // WorkingArea leaves out the taskbar, so the strip sits inside the usable screen
                // area.
                Rectangle workingRectangle = Screen.PrimaryScreen.WorkingArea;
                this.Height = MinHeight;
                // Only 17 pixels stay on screen, keeping the vertical RESTORE button reachable
                // while the vertical position is kept.
                Location = new Point(workingRectangle.Right - 17, ScreenLocation.Y);
                TBRestore.Location = new Point(0, 1);
                Hidden = true;
                TBRestore.Text = "R\nE\nS\nT\nO\nR\nE";
                TBRA.Focus();
            }
        }

        private void UpdateStatusBox()
            // This routine handles updating the status box.
            // the box is updated in my code.
        {
            // Runs the body only on every fourth call: when the low two bits of the counter are
            // not both zero, it returns at once.
            EvrOthr++; if ((EvrOthr & 0x03) != 0) return;
            // Fewer than 24 messages can be set in one pass, so ctr stays inside the array.
            string[] S = new string[24];
            int ctr = 0;
            if (TelCon.scFakeA && !TelCon.scDisableFakeServos) S[ctr++] = "Faking Servos";
            if (!TelCon.scGotControllerConfig) S[ctr++] = "Reading Servo Parms";
            if (TelCon.scTimeOutA) S[ctr++] = "Bad Scope Commun";
            // Tracking is shown only when neither axis is slewing, so Tracking and Slewing never
            // appear together.
            if (TelCon.Tracking && (!TelCon.SlewingAl) && (!TelCon.SlewingAz)) S[ctr++] = "Tracking";
            if ((TelCon.SlewingAl || TelCon.SlewingAz) && !TelCon.Parked) S[ctr++] = "Slewing";
            if ((TelCon.scKeyBits & 0x0F) > 0) S[ctr++] = "Move By HandPad";
            if (!TelCon.ScopeInitialized) S[ctr++] = "Not Initialized";
            if (TelCon.Parked) S[ctr++] = "Scope Parked";
            if (TelCon.Parking != 0) S[ctr++] = "Parking Scope";
            if (TelCon.IsBelowHorizon) S[ctr++] = "Below Horizon Limit";
            // Stopped is added only when none of the ten checks above matched; the warnings below
            // can still follow it.
            if (ctr == 0) S[ctr++] = "Stopped";
            if (TelCon.StopAlAxisError || TelCon.StopAzAxisError) S[ctr++] = "Supervisory Stop";
            if (cfg.AlignmentMode != 2 && TelCon.AltOpposite) S[ctr++] = "Sec Axis Over Pole";
            if (TelCon.AlEncoderTrackingError) S[ctr++] = "Al/Dec Encdr Track Err";
            if (TelCon.AzEncoderTrackingError) S[ctr++] = "Az/RA Encdr Track Err";
            // When either limit timer passes 50, tracking is stopped from here; StartTracking
            // zeroes both timers so a fresh start is not stopped at once.
            if (TelCon.InLimitAzTimerPlus > 50 || TelCon.InLimitAzTimerMinus > 50)
            {
                if (TelCon.Tracking) StopTracking();
                S[ctr++] = "In Motor Encoder Limit";
            }
    
            // This block runs only when TelCon.TELNELIX_1Meter is set. It adds floor messages and
            // always rewrites the override button text.
            if (TelCon.TELNELIX_1Meter)
            {
                // The same condition also adds the floor message below, so both appear together
                // when communication is fine and sync is off.
                if (!TelCon.scTimeOutA && !TelCon.scYPECSync) S[ctr++] = "Tilt Switch ByPassed";
                if (!TelCon.scYPECSync)
                {
                    if (!TelCon.scTimeOutA)
                    {
                        S[ctr++] = "Floor is NOT down!";
                        var NOW = DateTime.Now.Ticks;
                        var tdif = NOW - TelCon.TELNELIXFloorOverrideTime;
                        // Five days in DateTime ticks, at 10,000,000 ticks per second.
                        var FiveDays = 5L * 24 * 60 * 60 * 10000000;
                        // Once more than five days have passed since the override time, the button
                        // offers a new override; otherwise it shows what remains.
                        if (tdif > FiveDays)
                        {
                            var Hours2Day = 12L;
                            BTCTIOOverride.Text = "TELNELIX Scope is Stopped 'cuz Floor Not Down. Click to Overide for " + Hours2Day.ToString() + " Hours.";
                        }
                        else
                        {
                            // Converts the remaining ticks to whole seconds; for example, four
                            // days after the override this gives 86400 seconds left.
                            var secsToGo = (FiveDays - tdif) / 10000000;
                            BTCTIOOverride.Text = "TELNELIX Floor Not Down is overridden for " + secsToGo.ToString() + " more seconds";
                        }
                    }
                }
                else
                {   // is Floor Down?
                    // With the floor down, the text depends only on whether communication is
                    // timing out.
                    if (!TelCon.scTimeOutA)
                    {
                        BTCTIOOverride.Text = "TELNELIX Floor is Down. ";
                    }
                    else
                    {
                        BTCTIOOverride.Text = "TELNELIX Floor position.... Waiting for communication to ServoController.... ";
                    }
                }
            }

            // Cycles through the collected messages, one per shown update. ctr is at least 1 here,
            // so with three messages the counter runs 0, 1, 2 and then wraps to 0.
            if (UpdateCntr >= ctr) UpdateCntr = 0;
            // Writes the label only when the message changed, so a steady status does not redraw
            // the control.
            if (StatusCopy != S[UpdateCntr])
            {
                StatusCopy = S[UpdateCntr];
                Status.Text = S[UpdateCntr];
            }
            UpdateCntr++;
        }
        /// <summary>
        /// Builds all current status messages as one comma-separated string. Unlike
        /// UpdateStatusBox, it also reports a PointXP crash, puts the over-pole message earlier and
        /// uses Stopped only when nothing at all matched.
        /// </summary>
        internal string GetStatusString()
        {
            string S = "";
            if (TelCon.scFakeA && !TelCon.scDisableFakeServos) S += ("Faking Servos" + ", ");
            if (!TelCon.scGotControllerConfig) S += ("Reading Servo Parms" + ", ");
            if (TelCon.scTimeOutA) S += ("Bad Scope Commun" + ", ");
            if (cfg.AlignmentMode != 2 && TelCon.AltOpposite) S += ("Sec Axis Over Pole" + ", ");
            if (TelCon.Tracking && (!TelCon.SlewingAl) && (!TelCon.SlewingAz)) S += ("Tracking" + ", ");
            if ((TelCon.SlewingAl || TelCon.SlewingAz) && !TelCon.Parked) S += ("Slewing" + ", ");
            if ((TelCon.scKeyBits & 0x0F) > 0) S += ("Move By HandPad" + ", ");
            if (!TelCon.ScopeInitialized) S += ("Not Initialized" + ", ");
            if (TelCon.Parked) S += ("Scope Parked" + ", ");
            if (TelCon.Parking != 0) S += ("Parking Scope" + ", ");
            if (TelCon.IsBelowHorizon) S += ("Below Horizon Limit" + ", ");
            if (TelCon.StopAlAxisError || TelCon.StopAzAxisError) S += ("Supervisory Stop" + ", ");
            if (TelCon.AlEncoderTrackingError) S += ("Al/Dec Encdr Track Err" + ", ");
            if (TelCon.AzEncoderTrackingError) S += ("Az/RA Encdr Track Err" + ", ");
            if (TelCon.PointXPCrashed) S += "PointXP Crashed!, ";
            // With nothing added, S is empty; Stopped gets a trailing separator so the trim below
            // works the same way in every case.
            if (S.Length < 2) S = "Stopped, ";
            // Drops the last ", "; for example, "Tracking, Scope Parked, " becomes "Tracking,
            // Scope Parked".
            S = S.Substring(0, S.Length - 2);
            return S;
        }
        private void ButStop_Click(object sender, System.EventArgs e)
        {
            StopTracking();
        }
        /// <summary>
        /// Halts every kind of motion: rate tracking, satellite tracking through a stop request, a
        /// pending limit-side slew and both homing sequences, then stops the motors.
        /// </summary>
        internal void StopTracking()
        {
            TelCon.TrackingByRate = false;
            if (TelCon.TrackingSat) TelCon.StopTrackingSat = true;
            TelCon.SlewOtherSideOfLimit = TelControl.MotionDirection.NONE;
            TelCon.PrimHomeState = TelCon.SecHomeState = 0;
            // Sets MinimizeCtr to 2500, the same value used by the tracking and PointXP buttons.
            MinimizeCtr = 2500;
            // Marks the stop as user-requested; ButTracking_Click clears this again.
            TelCon.StopPushed = true;
            TelCon.StopScopeMotors(0x12);
        }
        /// <summary>
        /// Starts sidereal tracking, unless the secondary axis is over the pole, the scope must
        /// unpark first or an uninitialized scope points below the horizon.
        /// </summary>
        internal void StartTracking()
        {
            // Zeroes the limit timers so UpdateStatusBox does not stop the new tracking straight
            // away.
            TelCon.InLimitAzTimerPlus = TelCon.InLimitAzTimerMinus = 0;
            // With the secondary axis past the pole outside alignment mode 2, nothing is started;
            // DidSynchMess only records that this case was met.
            if (cfg.AlignmentMode != 2 && TelCon.AltOpposite)
            {
                if (!DidSynchMess)
                {
                    if (TelCon.ScopeInitialized) { }
                    else { }
                }
                DidSynchMess = true;
            }
            else
            { DidSynchMess = false;
                TelCon.scSetToAutoIfNecessary();
                // A parked scope whose altitude motor encoder still reads zero is unparked through
                // DoUnPark instead of starting tracking here.
                if (TelCon.Parked && TelCon.AlMotEncRaw == 0)
                {
                    long Now1 = DateTime.Now.Ticks;
                    // Busy-waits for FullyBuilt, giving up after 3000 DateTime ticks, where one
                    // tick is 100 ns.
                    while (!TelCon.FullyBuilt)
                    {
                        if (DateTime.Now.Ticks - Now1 > 3000) break;
                    }
                    if ((cfg.OptionBits & 8192) > 0) MyUtil.AddDebugLine("ButtTracking");
                    RTelescope.TelCon.DoUnPark = 1; // only from program!!!!!!!!!!!!!! 
                } // if parked
                else
                {
                    if (!TelCon.ScopeInitialized)
                    {
                        // In alignment modes 1 and 2, an uninitialized scope first checks where
                        // the current RA/Dec lies in alt-az terms; the latitude is turned from
                        // degrees into radians.
                        if (cfg.AlignmentMode == 2 || cfg.AlignmentMode == 1)
                        {  // don't start tracking if below horizon
                            Coordinates Altaz = new Coordinates();
                            TelCon.RaDec2AltAz(TelCon.CurHr, TelCon.CurDec, cfg.SiteLatitude * 0.01745329251994, Altaz);
                            // When the encoder reads zero or the target is below the configured
                            // limit, the scope is only unparked and set to blind tracking, and the
                            // method returns without setting Tracking.
                            if (TelCon.AlMotEncRaw == 0 || cfg.IsBelow(Altaz.DecAlt, Altaz.HrAz))
                            {
                                TelCon.Parked = false;
                                TelCon.Parking = 0;
                                TelCon.BlindTracking = true;
                                return;
                            }

                        }
                    }
                    TelCon.ScopeInitialized = true;  // This resets inits 
                    TelCon.Parked = false; // also say unparked
                    TelCon.Parking = 0; // don't keep trying to park if it's parking...
                    TelCon.Tracking = TelCon.LTracking = true;
                    // Sets the RA/Dec goal to the present pointing, so tracking holds the current
                    // position instead of moving toward an old goal.
                    TelCon.RADecSetpoint2Here(5);
                    TelCon.scSetControllerAltitude(TelCon.GetSecondaryRads());
                } // else not parked
            } // else not switching sides already, or automatically...
        }
        /// <summary>
        /// Clears the supervisory stop flags and the user-stop flag before starting, so a
        /// Supervisory Stop message goes away after a press; if the scope already tracks, only
        /// these resets happen.
        /// </summary>
        private void ButTracking_Click(object sender, System.EventArgs e)
        {
            MinimizeCtr = 2500;
            TelCon.StopAlAxisError = TelCon.StopAzAxisError = false;
            TelCon.StopPushed = false;
            TelCon.TrackingByRate = false;
            // Refreshes the encoder difference before StartTracking reads the position.
            TelCon.UpdateAlAzEncDiff();

            if (TelCon.Tracking)
            {
            }
            else // if not tracking
            { StartTracking(); }
        }

        private void CymeRaWin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if ((cfg.OptionBits & 8192) > 0) MyUtil.AddDebugLine("Closing CalreBex. Goodby!");
            if (ReallyClose == true || (ReallyClose == false) && (ReallyClose == false))
            {
                // Asks for confirmation when AscomCounts is below 4 and ForceClose is not set;
                // answering no cancels the close and leaves everything running.
                if (RTelescope.AscomCounts < 4 && !ForceClose)
                {
                    var res = YesNo("Processes are still connected.  Do you want to close anyway?"
                        , "What to do, What to do?", 0, TelCon.AllRed);
                    if (!res)
                    {
                        e.Cancel = true; return;
                    }
                }
                
                // Kept because Tracking is cleared further down, while the wait for the motors
                // needs to know whether they were moving.
                bool TempTracking = TelCon.Tracking; // remember for after
                if (TelCon.Tracking)
                {
                    TelCon.StopScopeMotors(0x13);
                } // if tracking

                // Turns the RA and Dec text boxes into radians for saving as the next start's
                // GoTo/Sync position.
                CurrentRADec.HrAz = Time2Rads(TBNewRA.Text);
                CurrentRADec.DecAlt = Degs2Rads(TBNewDec.Text);
                // J2000 input is precessed from the start of 2000 to now and then given nutation
                // and aberration, so the saved coordinates are always of the current epoch and
                // J2000 is stored as false.
                if (CBJ2000.Checked)
                {
                    CurrentRADec.J2000 = true;
                    DateTime DT2000 = new DateTime(2000, 1, 1);
                    DateTime DTNOW = new DateTime();
                    DTNOW = DateTime.Now;
                    Coordinates NowRADec = new Coordinates();
                    MyUtil.Precess(CurrentRADec, NowRADec, DT2000, DTNOW);
                    MyUtil.Nutate(NowRADec, TelControl.CenturiesSince); //doing a reverse nutate here
                    MyUtil.Aberrate(NowRADec, TelControl.CenturiesSince);  //doing a reverse aberration here
                    CurrentRADec.DecAlt = NowRADec.DecAlt;
                    CurrentRADec.HrAz = NowRADec.HrAz;
                    CurrentRADec.J2000 = false;
                }
                else CurrentRADec.J2000 = false;

                cfg.GoToSyncRA = CurrentRADec.HrAz;
                cfg.GoToSyncDec = CurrentRADec.DecAlt;
                // Bit 0x2 of Option4Bits keeps the J2000 checkbox state for the next start.
                if (CBJ2000.Checked)
                    cfg.Option4Bits |= 0x2;
                else cfg.Option4Bits &= ~0x2;

                // Skipped when scope communication is timing out, because the stop status and the
                // encoder readings would not be current then.
                if (!TelCon.scTimeOutA)
                {  // Wait for scope to stop tracking for up to 1 second.
                    int ctr = 0;
                    if (TempTracking)
                    {
                        // Polls every 50 ms for the stopped status, up to about 21 polls or just
                        // over one second, then allows another 250 ms to settle.
                        while (TelCon.scScopeMotorsAreStoppedStatus == 0)
                        {
                            Thread.Sleep(50);
                            if (ctr++ > 20) break;
                        }
                        Thread.Sleep(250);
                    }
                    // Stores the rounded motor and scope encoder counts for both axes, so
                    // positions can be restored on the next start.
                    cfg.EncoderPositionMotorOnExitAz = (int)Math.Round(TelCon.AzMotEncRaw);
                    cfg.EncoderPositionMotorOnExitAl = (int)Math.Round(TelCon.AlMotEncRaw);
                    cfg.EncoderPositionScopeOnExitAz = (int)Math.Round(TelCon.AzScpEncRaw);
                    cfg.EncoderPositionScopeOnExitAl = (int)Math.Round(TelCon.AlScpEncRaw);
                }
                // Writes the configuration after all cfg values above are set, so the saved file
                // holds the exit coordinates, the J2000 bit and the encoder counts.
                cfg.WriteConfig ();
                
                TelCon.Tracking = false; // so we don't wait twice for ctrler to stop
                // ShutDown makes BTInspectInits_Click and StartScriptWin return at once from here
                // on.
                TelCon.ShutDown = true;
                SaveWindowLocation();
                Thread.Sleep(250);

                if (ScriptWin != null)
                {
                    ScriptWin.SaveWindowLocation ();
                    if (ScriptWin.PS3 != null)
                    {
                        ScriptWin.PS3.ClosePS3();
                    }
                }
                // The sky view window is told that this close is real before Close is called; an
                // exception while closing is only written to the console.
                if (SWin != null)
                {
                    SWin.WriteSkyviewConfig();
                    try
                    {
                        SWin.reallyClose = true;
                        SWin.Close();
                    }
                    catch (Exception exc)
                    {
                        Console.WriteLine("Error ClosingSkyView=" + exc.Message);
                    }
                }
                if (SatTrackWin != null)
                {
                    SatTrackWin.Close();
                }
                if (pxp != null)
                {
                    pxp.Close();
                }
                if (InFm != null)
                {
                    InFm.MakeItClose = true;
                    InFm.Close();
                }
                if (AutoPECWin != null)
                {
                    AutoPECWin.Close();
                }
                if (RateWin != null)
                {
                    RateWin.Close();
                }
                if (AdAng != null)
                {
                    AdAng.Close();
                }
                if (HomeWin != null)
                {
                    HomeWin.Close();
                }
                if (PECG != null)
                {
                    PECG.Close();
                }
                // Aborts the clipboard thread if it is still running, before the controller
                // disconnects.
                if (MyClipboard.mcThread != null)
                    if (MyClipboard.mcThread.IsAlive)
                        MyClipboard.mcThread.Abort();
                Thread.Sleep(100);
                // Disconnects only after the helper windows above are closed; the short sleeps
                // around it give background threads time to see the changes.
                TelCon.Disconnect();
                Thread.Sleep(100);
                TelCon.PointXP.ClosePXPAX();
                RTelescope.CloseMe = true;
                // DontLogTracking is set before the stream is flushed and closed, so logging stops
                // writing to it; a failure only increments LogTicks.
                if (MyUtil.TrackingInfoStream != null)
                {
                    MyUtil.DontLogTracking = true;
                    try
                    {
                        MyUtil.TrackingInfoStream.Flush();
                        MyUtil.TrackingInfoStream.Close();
                    }
                    catch
                    {
                        MyUtil.LogTicks++;
                    }
                }
                ServoCommNS.CymeRaServo.Close();
                // Sets the stop flags for the remaining worker loops and sound playback, then lets
                // the form close.
                LXMain.KillMe = true;
                if (TelCon.TCPlanets != null) TelCon.TCPlanets.KillPlanetThread = true;
                MyUtil.StopPlaySound = true;
                e.Cancel = false;
            }
            else
            {
                // Cancels the close and collapses the window to the right-edge strip, as the hide
                // branch of TBRestore_Click does.
                e.Cancel = true;
                TBRestore.Location = new Point(0, 1);
                this.Height = MinHeight;
                ScreenLocation = Location;
                Rectangle workingRectangle = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                Location = new Point(workingRectangle.Right - 17, ScreenLocation.Y);
                Hidden = true;
                TBRestore.Text = "RESTORE";
                TBRA.Focus();
            }
        }
        /// <summary>
        /// Prints the message and then pauses about one second in five 200 ms steps, logging each
        /// step to the console.
        /// </summary>
        private void WaitAroundABit(string Messg)
        {
            Console.WriteLine(Messg);
            for (int i = 0; i < 5; i++)
            {
                Console.WriteLine("Waiting-- =" + i);
                System.Threading.Thread.Sleep(200);
            }
        }
        private void TBMessage05_TextChanged(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Flips the guide state and sets scSetGuide so the new state is sent on.
        /// </summary>
        private void btGuide_Click(object sender, System.EventArgs e)
        { TelCon.scGuide = !TelCon.scGuide; TelCon.scSetGuide = true; }
        /// <summary>
        /// Formats an angle in radians as hours:minutes:seconds, with a leading minus for negative
        /// input and two-digit fields. For example, 1.0 rad is 3.8197 h, giving "03:49:10".
        /// </summary>
        private string Rads2Time(double ts)
        {
            string tempString;
            if (ts < 0.0)
            {
                ts = -ts;
                tempString = "-";
            }
            else tempString = "";
            while (ts > 6.28318530718) ts -= 6.28318530718;

            // 3.8197... is 12/π, turning radians into hours.
            double hour = Math.Floor(ts * 3.81971863420540);
            double min = Math.Floor((ts * 3.81971863420540 - hour) * 60);
            // Guards against a floating-point minute value rounding to 60, carrying it into the
            // hour instead.
            if (min > 59.99999)
            {
                min = 0;
                hour = hour + 1;
            }
            double sec = ((ts * 3.81971863420540 * 60) - (hour * 60) - min);
            // Seconds are truncated with Floor, so they cannot reach 60 and need no carry, unlike
            // Rads2Degs.
            sec = Math.Floor(sec * 60);

            if (hour < 10) tempString += "0";
            tempString += Convert.ToString(hour);
            tempString += ":";
            string m;
            if (min < 10) m = "0"; else m = "";
            m += System.Convert.ToString(min);
            m += ":";
            string s;
            if (sec < 10) s = "0"; else s = "";
            s += System.Convert.ToString(sec);
            return tempString + m + s;
        }
        /// <summary>
        /// Formats an angle in radians as degrees:minutes:seconds with the same sign and padding
        /// rules as Rads2Time. For example, 1.0 rad is 57.2958°, giving "57:17:45".
        /// </summary>
        private string Rads2Degs(double ds)
        {
            string tempString;
            if (ds < 0.0)
            {
                ds = -ds;
                tempString = "-";
            }
            else tempString = "";
            while (ds > 6.28318530718) ds -= 6.28318530718;
            // 57.2957... is 180/π, turning radians into degrees.
            double degs = Math.Floor(ds * 57.2957795130780);
            double min = Math.Floor((ds * 57.2957795130780 - degs) * 60);
            if (min > 59.99999)
            {
                min = 0;
                degs++;
            }
            double sec = ((ds * 57.2957795130780 * 60) - (degs * 60) - min);
            // Seconds are rounded instead of truncated, so 59.6 becomes 60 and needs the carry
            // below.
            sec = Math.Round(sec * 60, 0);
            if (sec > 59.99999) // arghgh!
            {
                // Carries a rounded 60 seconds into minutes and, if that reaches 60, into degrees;
                // for example 10:59:59.7 becomes 11:00:00.
                sec = 0; min++;
                if (min > 59.99999)
                {
                    min = 0; degs++;
                }
            }
            if (degs < 10) tempString += "0";
            tempString += Convert.ToString(degs);
            tempString += ":";
            string m;
            if (min < 10) m = "0"; else m = "";
            m += System.Convert.ToString(min);
            m += ":";
            string s;
            if (sec < 10) s = "0"; else s = "";
            s += System.Convert.ToString(sec);
            return (tempString + m + s);
        }
        /// <summary>
        /// In jog mode, a press does nothing and the move happens on release; otherwise the
        /// direction flag is held while the button is down, with Pan false for the fast buttons.
        /// </summary>
        private void ButCW_MouseDown(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked) return;
            TelCon.CW = true; TelCon.Pan = false;
        }
        private void ButCW_MouseUp(object sender, MouseEventArgs e)
        {
            // Jogs clockwise at five times the jog distance on release, or clears all direction
            // flags when not in jog mode.
            if (CBJog.Checked)
            {
                Jog(3, 5.0);
            }
            else VButtonUp();
        }
        private void ButCCW_MouseDown(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked) return;
            TelCon.CCW = true; TelCon.Pan = false;
        }
        private void ButCCW_MouseUp(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked)
            {
                Jog(4, 5.0);
            }
            else VButtonUp();
        }

        /// <summary>
        /// The fast arrows jog with multiplier 5 and the slow ones with 1; direction codes are 1
        /// up, 2 down, 3 CW and 4 CCW.
        /// </summary>
        private void ButDown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (CBJog.Checked)
            {
                Jog(2, 5.0);
            }
            else VButtonUp();
        }
        private void ButDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked) return;
            TelCon.Pan = false; TelCon.Down = true;
        }
        private void ButUpZ_MouseDown(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked) return;
            TelCon.Pan = false; TelCon.Up = true;
        }
        private void ButUpZ_MouseUp(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked)
            {
                Jog(1, 5.0);
            }
            else VButtonUp();
        }

        /// <summary>
        /// The slow buttons set Pan to true, while the fast ones set it to false.
        /// </summary>
        private void ButCWSlw_MouseDown(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked) return;
            TelCon.Pan = true; TelCon.CW = true;
        }
        /// <summary>
        /// Moves the pointing goal once by the jog distance times Mult. Direction 1 or 2 adds to or
        /// subtracts from Dec/Alt and 4 or 3 does the same to RA/Az; any other value changes
        /// nothing.
        /// </summary>
        private void Jog(int direction, double Mult)
        {
            
            // Default of 5 arcminutes in radians, used when the text box value cannot be read.
            var _ds = (5.0 / 60.0) * (1 / 180.0) * Math.PI;
            try
            {
                _ds = MyUtil.MyConvertToDouble(TBJogDistance.Text);
                // The box holds arcminutes, so 5.0 becomes 5/60 × π/180, about 0.001454 rad; with
                // Mult 5 the jog is 25 arcminutes.
                _ds *= (1 / 60.0) * (1 / 180.0) * Math.PI;
            }
            catch
            {
                // A value that throws while being read puts the box back to 5.0 and uses the
                // default distance.
                TBJogDistance.Text = "5.0";
                _ds = (5.0 / 60.0) * (1 / 180.0) * Math.PI;
            }
            _ds *= Mult;
            if (direction == 1)
            {
                // While a planet, the Moon or the Sun is being tracked, the jog goes into the
                // JogAmount offsets instead of the goal coordinates; this applies to every
                // direction.
                if (TelCon.TCPlanets.TrackingPlanetMoonSun)
                {
                    TelCon.JogAmountNS += _ds;
                }
                else
                {
                    TelCon.RealRADecGoal.DecAlt += _ds;
                }
            }
            else
            if (direction == 2)
            {
                if (TelCon.TCPlanets.TrackingPlanetMoonSun)
                {
                    TelCon.JogAmountNS -= _ds;
                }
                else
                {
                    TelCon.RealRADecGoal.DecAlt -= _ds;
                }
            }
            else if (direction == 4)
            {
                if (TelCon.TCPlanets.TrackingPlanetMoonSun)
                {
                    TelCon.JogAmountEW += _ds;
                }
                else
                {
                    TelCon.RealRADecGoal.HrAz += _ds;
                }
            }
            else if (direction == 3)
            {
                if (TelCon.TCPlanets.TrackingPlanetMoonSun)
                {
                    TelCon.JogAmountEW -= _ds;
                }
                else
                {
                    TelCon.RealRADecGoal.HrAz -= _ds;
                }
            }
        }
        private void ButCWSlw_MouseUp(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked)
            {
                Jog(3, 1.0);
            }
            else VButtonUp();
        }

        /// <summary>
        /// Clears the four direction flags but leaves Pan as it is; the next button press sets Pan
        /// again.
        /// </summary>
        private void VButtonUp()
        {
            TelCon.Down = false; TelCon.Up = false; TelCon.CCW = false; TelCon.CW = false;
        }
        private void ButDwnSlw_MouseDown(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked) return;
            TelCon.Pan = true; TelCon.Down = true;
        }
        private void ButDwnSlw_MouseUp(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked)
            {
                Jog(2, 1.0);
            }
            else VButtonUp();
        }

        private void ButCCWSlw_MouseDown(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked) return;
            TelCon.Pan = true; TelCon.CCW = true;
        }
        private void ButCCWSlw_MouseUp(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked)
            {
                Jog(4, 1.0);
            }
            else VButtonUp();
        }
        private void ButUpSlw_MouseDown(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked) return;
            TelCon.Pan = true; TelCon.Up = true;
        }
        private void ButUpSlw_MouseUp(object sender, MouseEventArgs e)
        {
            if (CBJog.Checked)
            {
                Jog(1, 1.0);
            }
            else VButtonUp();
        }

        /// <summary>
        /// Shifts the goal by the modelled polar misalignment, so the user can centre the star by
        /// moving the mount. A second click without a new GoTo is refused.
        /// </summary>
        private void PolarAlign2_Click(object sender, EventArgs e)
        {
            // Marking the last calibration point counts as -1 makes them differ from any real
            // count.
            TelCon.PointXP.LastNoOfCalPointsNorth = -1;
            TelCon.PointXP.LastNoOfCalPointsWest = -1;
            // A goal whose absolute coordinate sum is within 4.848e-5 rad (10 arcseconds) of the
            // last stored sum counts as the same position.
            if (Math.Abs(LastCoordSum - Math.Abs(TelCon.RealRADecGoal.DecAlt + TelCon.RealRADecGoal.HrAz)) < 4.848136811095e-05)
            {
                MessageBoxShow("Already did the Polar Alignment Move, shouldn't click twice...  Do another GoTo to try again.", "Polar Align Problem...", MessageBoxIcon.Error); return;
           }
            if (YesNo("Click Yes to move scope, then move mount and center the star.  Click No or cancel abort....", "Polar Align Helper...") == false) return;
            double siteLat = cfg.SiteLatitude * 0.01745329251994;
            double Hr_Angle = TelCon.GetHourAngleScpTm(TelCon.RealRADecGoal.HrAz, TelCon.ScopeTime);
            double Dec = TelCon.RealRADecGoal.DecAlt;
            double eAlign;
            double ewAlign;
            // Bit 0x40000000 of Option2Bits chooses the PointXP error model, the same bit that
            // picks the newer window in BTPointXP_Click.
            if ((cfg.Option2Bits & 0x040000000) > 0)
            {
                eAlign = TelCon.PointXP.ErrorNorth;
                ewAlign = TelCon.PointXP.ErrorWest;
            }
            else
            {
                eAlign = TelCon.pxpW.PointXP.ErrorNorth;
                ewAlign = TelCon.pxpW.PointXP.ErrorWest;
            }
            // Uses 2π minus the hour angle in the correction formulas below.
            Hr_Angle = (6.28318530718 - Hr_Angle);
            // r is the Dec correction and d the RA correction, built from the north and west
            // alignment errors, the site latitude and the declination.
            double r = -eAlign * Math.Cos(Hr_Angle) + -ewAlign * Math.Cos(siteLat) * Math.Sin(Hr_Angle);
            double d = (-eAlign * Math.Tan(Dec) * Math.Sin(Hr_Angle) + -ewAlign * (Math.Sin(siteLat) - Math.Cos(siteLat) * Math.Tan(Dec) * Math.Cos(Hr_Angle)));
            TelCon.RealRADecGoal.HrAz -= d;
            TelCon.RealRADecGoal.DecAlt -= r;

            // Stores the new goal's coordinate sum for the double-click check above.
            LastCoordSum = Math.Abs(TelCon.RealRADecGoal.DecAlt + TelCon.RealRADecGoal.HrAz);
        }

        private void tabControl1_Enter(object sender, EventArgs e)
        {
            UpdateTabText();
        }

        /// <summary>
        /// Shows ticks per revolution and the slew, pan and guide speeds of both axes. Each speed
        /// is turned into degrees per second, then into radians for the ToStrings formatter.
        /// </summary>
        private void UpdateTabText()
        {
            PriMotorTicks.Text = "PMtrTix=" + TelCon.AzMotorTicksPerRev.ToString();
            SecMotorTicks.Text = "SMtrTix=" + TelCon.AlMotorTicksPerRev.ToString();
            PriScopeTicks.Text = "PScpTix=" + TelCon.AzScopeTicksPerRev.ToString();
            SecScopeTicks.Text = "SScpTix=" + TelCon.AlScopeTicksPerRev.ToString();
            double spd = MyUtil.MotorSpeed2DegsPerSec(TelCon.AzSlewRate, TelCon.AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri) * 0.01745329251994;
            PriSlewSpd.Text = "PSlwSpd=" + ToStrings.Rads2Degs(spd, 0);
            spd = MyUtil.MotorSpeed2DegsPerSec(TelCon.AlSlewRate, TelCon.AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec) * 0.01745329251994;
            SecSlewSpd.Text = "SSlwSpd=" + ToStrings.Rads2Degs(spd, 0);
            spd = MyUtil.MotorSpeed2DegsPerSec(TelCon.AzPanRate, TelCon.AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri) * 0.01745329251994;
            PriPanSpd.Text = "PPanSpd=" + ToStrings.Rads2Degs(spd, 0);
            spd = MyUtil.MotorSpeed2DegsPerSec(TelCon.AlPanRate, TelCon.AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec) * 0.01745329251994;
            SecPanSpd.Text = "SPanSpd=" + ToStrings.Rads2Degs(spd, 0);
            spd = MyUtil.MotorSpeed2DegsPerSec(TelCon.AzGuideRate, TelCon.AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri) * 0.01745329251994;
            PriGuideSpd.Text = "PGidSpd=" + ToStrings.Rads2Degs(spd, 0);
            spd = MyUtil.MotorSpeed2DegsPerSec(TelCon.AlGuideRate, TelCon.AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec) * 0.01745329251994;
            SecGuideSpd.Text = "SGidSpd=" + ToStrings.Rads2Degs(spd, 0);
        }

        private void BTInspectInits_Click(object sender, EventArgs e)
        {
            // Returns once shutdown has started or no controller exists.
            if (TelCon == null || TelCon.ShutDown) return;
            InFm.DoInit(0, 0, 0, TelCon, cfg);
        }

        private void BTUpdatePositions_Click(object sender, EventArgs e)
        {
            // The AdjustAngles window is rebuilt only while AdjustAnglesWinUp is clear; otherwise
            // the existing instance is shown again.
            if (!TelCon.AdjustAnglesWinUp)
                AdAng = new AdjustAngles(TelCon, cfg);
            TelCon.AdjustAnglesWinUp = true;
            AdAng.Show();
        }
        private void BTPECControl_Click(object sender, EventArgs e)
        {
            // The brushless controller gets only an error box; otherwise the PEC graph is created
            // once and then brought back to the front on later clicks.
            if (TelCon.scBrushlessController)
            {
                MessageBoxShow("PEC in controller doesn't work with the brushless controller.  Use the AutoPEC.",
                     "Sorry About That, Signed, Alex", MessageBoxIcon.Error);
            }
            else if (!TelCon.PECUp)
            {
                PECG = new PECGraph(TelCon);
                TelCon.PECUp = true;
                PECG.Show();
            }
            else
            {
                PECG.BringToFront();
                PECG.WindowState = FormWindowState.Normal;
            }
        }
        private void BTDel_Click(object sender, EventArgs e)
        {
            // Removes the ParallacticStuff.txt file from the data folder, if present.
            if (File.Exists(DataPath + "ParallacticStuff.txt")) File.Delete(DataPath + "ParallacticStuff.txt");
        }
        private void BTAstrometry_Click(object sender, EventArgs e)
        {
        }
        private void BTScript_Click(object sender, EventArgs e)
        {
            StartScriptWin("");
        }

        private void BTPointXP_Click(object sender, EventArgs e)
        {
            MinimizeCtr = 2500;
            // With bit 0x40000000 set, the PointXP6 window is created when it does not exist or
            // was disposed; otherwise the older display is tracked through the pxpUp flag.
            if ((cfg.Option2Bits & 0x040000000) > 0)
            {
                if (pxp6 == null)
                {
                    pxp6 = new PointXP6Gui(TelCon, cfg);
                    TelCon.pxpUp6 = true;
                    pxp6.Show();
                }
                else
                {
                    if (pxp6.IsDisposed)
                    {
                        pxp6 = new PointXP6Gui(TelCon, cfg);
                        TelCon.pxpUp6 = true;
                        pxp6.Show();
                    }
                }
            }
            else
            {
                if (!TelCon.pxpUp)
                {
                    pxp = new PointXPDisplay(TelCon, cfg);
                    TelCon.pxpUp = true;
                    pxp.Show();
                }
                else
                {
                    pxp.BringToFront();
                    pxp.WindowState = FormWindowState.Normal;
                }
            }
        }
        private void BTOffsetRates_Click(object sender, EventArgs e)
        {
            // RateWinUp decides between creating the rate window and restoring the one already
            // open.
            if (!TelCon.RateWinUp)
            {
                RateWin = new RateAdjust(TelCon, cfg);
                TelCon.RateWinUp = true;
                RateWin.Show();
            }
            else //if already up and (now) clicked, bring to front
            {
                RateWin.BringToFront();
                RateWin.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Opens the script window or, when it is already open, passes it a script file to run.
        /// Camera objects chosen in Option2Bits are created first, so the new window receives them.
        /// </summary>
        internal void StartScriptWin(string FilenameToRun)
        {
            try
            {
                if (TelCon == null || TelCon.ShutDown) return;
                // Bit 64 of Option2Bits starts the AstroArt camera and bit 32 starts MaxIm DL; on
                // a MaxIm DL failure MaxCam is set to null before the window is created.
                if ((cfg.Option2Bits & 64) > 0)
                {
                    try { AArtCam = new Cymera.AArtDll(); }
                    catch { MessageBoxShow("Couldn't start Astro Art", "", MessageBoxIcon.Error); }
                }
                if ((cfg.Option2Bits & 32) > 0)
                {
                    try { MaxCam = new MaximCam(); }
                    catch (System.Exception ef)
                    { MaxCam = null; MessageBoxShow("Couldn't start MaximDL. E=" + ef.ToString(), "", MessageBoxIcon.Error); }
                }
                if (ScriptWin != null) //already open
                {
                    // An open window only reconnects the rotator, except on Linux, and takes the
                    // file when the name has at least 7 characters, contains ".script" after its
                    // first character and exists.
                    if (ScriptWin.WindowOn)
                    {
                        if (!IsLinux)
                        {
                             TelCon.ConnectTheRotator(cfg.AscomRotator);
                        }
                        if (FilenameToRun.Length >= 7)
                            if (FilenameToRun.ToLower().IndexOf(".script") > 0)
                                if (File.Exists(FilenameToRun))
                                {
                                    ScriptWin.FileNameToRun = FilenameToRun;
                                    // The script window picks up FileNameToRun together with the
                                    // LoadAndRunFile request.
                                    ScriptWin.LoadAndRunFile = true;
                                }
                        return;
                    }
                    else //Was closed... needs to restart full object
                    {
                        // A closed window is replaced by a new Script object, which receives the
                        // file name directly.
                        ScriptWin = new Script(TelCon, cfg, MaxCam, InFm, FilenameToRun);
                        ScriptWin.Show();
                    }
                }
                else
                {    //never ran before, restart full object
                    ScriptWin = new Script(TelCon, cfg, MaxCam, InFm, FilenameToRun);
                    ScriptWin.Show();
                }
            }
            catch (Exception Exc)
            {
                // Errors that mention SRSLib get a message about the scripting library; all others
                // show the exception text.
                if (Exc.Message.IndexOf("SRSLib") > 0)
                {
                    MessageBoxShow("Couldn't start Scripting! Are you running from ProgramFiles/CymeRa/CalreBex? Do you have SRSLib.dll in this folder? E=" + Exc.Message, "", MessageBoxIcon.Error);
                }
                else
                    MessageBoxShow("Couldn't start Scripting! ScrptCnt= Exc=" + Exc.Message, "", MessageBoxIcon.Error);
            }
        }
    }
}
