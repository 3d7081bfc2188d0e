/*
 * Runs a telescope script one line at a time from a timer. Each tick refreshes status text, button
 * states and colours, and handles one-shot requests raised by the telescope controller. It then
 * normally runs one script command from TBScriptFile at LinePtr. The exception is loop, which
 * jumps back and runs the target line in the same tick. Commands that take time (slews, waits,
 * exposures, image saves, plate solves, pauses) return without moving LinePtr and are tried again
 * on later ticks, keeping their progress in fields such as SlewedToDest, WaitStartTime,
 * UsingInitPanelStatus and Pause. LinePtr normally moves forward one line when a command finishes
 * or is given up; past the last command Rewind is called instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using MyUtils;                              // static
using System.Security.AccessControl;
using System.IO.MemoryMappedFiles;          // for mCamera
using System.Threading;

using SGPClientCameraNS;
using TelControlns;
using PointXP6;

using System.Linq;
using OOI = System.Object; // making object legible in header files


namespace ScriptNS
{
    public partial class Script : Form
    {
        /// <summary>
        /// Timer handler. Anything that sleeps or blocks in here, such as camera polling, running a
        /// program or a modal dialog, delays the status updates and the next script step until it
        /// returns.
        /// </summary>
        private void aTimer_Tick(object sender, EventArgs e)
        {
                        
            // InTimer stays true while the body runs. Each early return below clears it first, so
            // the next tick can do work again.
            if (InTimer) return;        // if inside this routine, return don't do anything (do it next time)
            InTimer = true;

            // LoadAndRunFile is a one-shot request. The flag is cleared before the file check, so
            // a missing file drops the request instead of being retried every tick.
            if (LoadAndRunFile)
            {
                LoadAndRunFile = false;
                if (File.Exists(FileNameToRun))
                {
                    // Stopping a running script first means PlayItSam starts the freshly loaded
                    // file rather than loading it under a run that is still going.
                    if (ScriptRunning)
                    {
                        StopScript();
                    }
                    LoadScript(FileNameToRun);           // load the file even if its already loaded ...
                    PlayItSam();
                }
            }

            #region do cameratextstuff
            if ((MCam && mCamera != null) || SGPCam)
            {
                string ms;
                if (MCam)
                {
                    ms = $"SavedBegX={mCamera.SavedBegX} SavedBegY={mCamera.SavedBegY}\r\n";
                    ms += $"SavedLenX={mCamera.SavedLenX} SavedLenY={mCamera.SavedLenY}\r\n";
                }
                else
                {
                    ms = $"SavedBegX={SGPClientCamera.SavedBegX} SavedBegY={SGPClientCamera.SavedBegY}\r\n";
                    ms += $"SavedLenX={SGPClientCamera.SavedLenX} SavedLenY={SGPClientCamera.SavedLenY}\r\n";
                }
            }
            else
            {
                if (IPCam)
                {
                    if (CamInfoChanged)         // want it this way so we can keep the text in the textbox scrollable by the user..
                    {
                        // CameraInfo holds the info lines, CamInfoLinesPtr counts how many are
                        // filled and TBCameraLen how many the textbox already shows. When the box
                        // is behind, only the missing lines are appended: with TBCameraLen 3 and
                        // CamInfoLinesPtr 5, entries 3 and 4 are added and TBCameraLen ends at 5.
                        if (TBCameraLen < CamInfoLinesPtr)
                        {
                            while (TBCameraLen < CamInfoLinesPtr)
                            {
                                TBCameraInfo.AppendText(CameraInfo[TBCameraLen] + "\r\n");
                                TBCameraLen++;
                            }
                        }
                        else if ((CamInfoLinesPtr < CameraInfo.Length-1) && (TBCameraLen == CamInfoLinesPtr))
                        {
                            // When the counts match and the array is not full, the newest line was
                            // changed in place. Its old text is cut out at the first character of
                            // that textbox line and the new text inserted, leaving earlier lines
                            // and the scroll position alone. This needs at least two filled lines.
                            if (CamInfoLinesPtr > 1)
                            {
                                int ozf = TBCameraInfo.GetFirstCharIndexFromLine(CamInfoLinesPtr - 1);
                                TBCameraInfo.Text = TBCameraInfo.Text.Remove(ozf, TBCameraInfo.Lines[CamInfoLinesPtr-1].Length);
                                TBCameraInfo.Text = TBCameraInfo.Text.Insert(ozf, CameraInfo[CamInfoLinesPtr-1]);
                            }
                         }
                         else 
                         {
                             // Any other case, such as the textbox counting more lines than
                             // CamInfoLinesPtr or the array being full, reloads the whole array in
                             // one assignment.
                             TBCameraInfo.Lines = CameraInfo;       // clear out the lines
                            TBCameraInfo.AppendText(" ");           // and go through the adding process from here on
                                                                    // have to append at least one in this case
                         }
                        CamInfoChanged = false;
                    }
                }
            }
            #endregion


            if (httpCam || DSSCam)
            {
                if (httpCamera != null)
                {
                    // GetImageState 1 is shown as fetching, and a non-zero ErrorNum adds an error
                    // note. The capture time is appended either way. The label is hidden whenever
                    // neither httpCam nor DSSCam is selected.
                    int gis = httpCamera.GetImageState;
                    int ges = httpCamera.ErrorNum;
                    LBHttpCamStat.Visible = true;
                    string gts = "Idle.";
                    if (gis == 1) gts = "Getting HTTP Image... ";
                    if (ges != 0) gts += " Error from HTTPImage! ";
                    LBHttpCamStat.Text = "HTTP Image Status: " + gts + " CaputureTime(secs)=" + httpCamera.CaptureTime.ToString();
                }
            }
            else LBHttpCamStat.Visible = false;

            if (CBWaitForRotator.Checked)
            {
                // RotatorIsMov is refreshed only while CBWaitForRotator is ticked. Unticked, it
                // keeps its last value, and that value still feeds the slewaltaz completion test
                // and the moving notice in the status line.
                RotatorIsMov = (mTelCon.TCPIsMovingFromRotatorRight || mTelCon.TCPIsMovingFromRotatorLeft);
            }
            LBTestA.Text = "MovR=" + mTelCon.TCPIsMovingFromRotatorRight + " MovL=" + mTelCon.TCPIsMovingFromRotatorLeft + " mov=" + RotatorIsMov;
            tcntr++;
            // The restore button is shown when either the PS3 or the astrometry window is hidden;
            // this method never hides it again.
            if (PS3 != null && PS3.IsHidden) BTBringBackPS3.Visible = true;                                        // or astrometry?
            else if (astrometry != null && astrometry.IsHidden) BTBringBackPS3.Visible = true;                                   // or astrometry?


            // PastedOrLoaded counts down by one per tick and stops at zero.
            if (PastedOrLoaded > 0) PastedOrLoaded--;
            if (!mTelCon.scDidTelControlTimer)
            {
                // Unless the telescope control timer has set scDidTelControlTimer since the last
                // pass, ticks are skipped until ddctr reaches PastOrLoadStart. With
                // PastOrLoadStart 3, the first two ticks without the flag return and the third
                // goes on. Afterwards ddctr and the flag are both cleared, so each later pass
                // needs a fresh flag or a fresh count.
                if (++ddctr < PastOrLoadStart) { InTimer = false; return; }     // after we paste we want to wait before we do it else it doesn't hit the timer...
            }
            ddctr = 0;
            mTelCon.scDidTelControlTimer = false;
            if (tcntr == PastOrLoadStart) tcntr = PastOrLoadStart;
            // Values 1 to 3 request a photo init. OR-ing in 16 marks the request as taken before
            // DoAPhotoInit runs, so 2 becomes 18 and falls outside the range on later ticks.
            if ((mTelCon.DoAPhotoInitAscom > 0) && (mTelCon.DoAPhotoInitAscom < 4))
            {
                mTelCon.DoAPhotoInitAscom |= 16;
                DoAPhotoInit();
            }

            if (mTelCon.DoAnAutofocus == 1)
            {
                if (mTelCon.AutoFocusState == 0)
                {
                    // Setting DoAnAutofocus to 2 before starting the remote autofocus makes this a
                    // one-shot trigger. It only fires while AutoFocusState is 0.
                    mTelCon.DoAnAutofocus = 2;
                    DoARemoteAutoFocus();
                }
            }

            
            // The script line is highlighted only when LinePtr has changed since the last tick.
            // BoldLine is skipped for LinePtr 0 and for LinePtr at or past NoOfCommands, and
            // centring is skipped on Linux. Exceptions are logged with both pointers rather than
            // escaping the handler.
            if (LinePtr != LastLinePtr)
            {
                int scwz = 0;
                try
                {
                    if (LinePtr < NoOfCommands && LinePtr>0) TBScriptFile.BoldLine(LinePtr);
                    if (MyUtil.IsLinux)
                    {
                    }
                    else
                    {
                        TBScriptFile.MakeLineCentered(LinePtr);
                    }
                    } catch (Exception bgf) { WriteScriptLog("xmw=" + scwz.ToString() + " LP=" + LinePtr.ToString()+" LLP="+LastLinePtr.ToString()+"/n"+ bgf.Message); }   // this crashes when lineptr<1
            }
            LastLinePtr = LinePtr;
            // The pause and unpause buttons are kept opposite: while either ScriptPaused or Pause
            // is set, only unpause is enabled.
            if (ScriptPaused || Pause)
            {
                BTPause.Enabled = false;
                TBUnPause.Enabled = true;
            }

            else
            {
                BTPause.Enabled = true;
                TBUnPause.Enabled = false;
            }
            if (ScriptRunning)
            {
                // Whenever AlMotorMan or AzMotorMan is set, a running script is stopped at once
                // and the rest of the tick is skipped.
                if (mTelCon.AlMotorMan || mTelCon.AzMotorMan) { StopScript(); InTimer = false; return; }        // stop the script because someone turned the volkswagon knob...
                BTPlay.Enabled = false;
                BTPlayCursor.Enabled = false;
                BTStop.Enabled = true;
            }
            else
            {
                BTPlayCursor.Enabled = true;
                BTPlay.Enabled = true;
                BTStop.Enabled = false;
            }

            // LinesChanged and TextWinChanged mark which copy of the script was edited, the
            // internal lines or the text window. Each branch clears both flags, so only one
            // direction is copied per tick. LinesToWindow wins when both are set, because its
            // branch also clears TextWinChanged.
            if (LinesChanged)
            {
                LinesChanged = false;
                LinesToWindow();
                LinesChanged = TextWinChanged = false;      // do only one at a time
            }

            if (TextWinChanged)
            {
                WindowToLines();
                LinesChanged = TextWinChanged = false;      // do only one at a time
                TBScriptFile.BoldLine(LinePtr);
            }
            // Trbl mirrors the current script line while running, and Trbl2 mirrors Trbl. If
            // reading Lines[LinePtr] throws, Rewind is called.
            try
            {
                if (ScriptRunning)
                    Trbl.Text = TBScriptFile.Lines[LinePtr] ?? "";           // can fail with exception when checkbox changes lines fast...
                else Trbl.Text = "Stopped";
            }
            catch { Rewind(); }
            Trbl2.Text = Trbl.Text;

            // Builds the status text. Paused takes precedence over running; slew or rotator motion
            // and the current LinePtr are then appended. A wait command later in this tick may
            // overwrite both countdown boxes with the seconds remaining.
            if (ScriptPaused || Pause)
                rung = "Script Paused...";
            else if (ScriptRunning)
                rung = "Running... ";
            else rung = "Stopped ";
            

            if (mTelCon.SlewingAl || mTelCon.SlewingAz || RotatorIsMov)
                rung += ". Scope Or Rotator IsMoving.";
            rung += " Line=" + LinePtr.ToString();
            TBCountDown.Text = rung;
            TBCountDown2.Text = rung;

            Coordinates pos = new Coordinates();

            // CurRa and CurDec are copied once per tick. The slewtoanchor command compares these
            // copies, not live telescope values, against the anchor.
            CurRa = mTelCon.CurRa;
            CurDec = mTelCon.CurDec;

            // MyAllRed remembers the last applied red mode, so the full recolouring runs only on
            // the tick in which mTelCon.AllRed changes.
            if (MyAllRed != mTelCon.AllRed)
            {
                MyAllRed = mTelCon.AllRed;
                if (mTelCon.AllRed) AllRedC.MakeAllRed();
                else AllRedC.RestoreColors();
            }

            #region colorstuff
            if (cs != null) 
            {
                // cs publishes a colour scheme with a Changed flag. The flag is cleared before the
                // twelve colours are copied and UpdateColors applies them, so each change is
                // applied once.
                if (cs.Changed)
                {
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
                }
            }
            #endregion

            // The warning is shown once, guarded by DidInitMessage. On that tick the else branch
            // is skipped, so no command runs; later ticks still return at the ScopeInitialized
            // check below until the scope is initialised.
            if (!mTelCon.ScopeInitialized && !DidInitMessage)
            {
                DidInitMessage = true;
                MyUtil.OKWithTimer("Scripting won't work until you initialize the telescope!", "Just a thought...",5, false);
                InTimer = false;
            }
            else
            {
                // MyEnter holds the last seen KEnter state, so only a change to pressed toggles
                // the pause; holding the key does not keep toggling it.
                if(MyEnter!=mTelCon.KEnter)
                {
                    MyEnter = mTelCon.KEnter;
                    if (mTelCon.KEnter)         // do a pause
                    {
                        // Unpausing sets UnPauseIt so a pending pause command can finish on its
                        // next visit. Pausing stops script panning, calls RADecSetpoint2Here(2)
                        // and clears IsNotFirstPanLoop.
                        if (ScriptPaused)
                        {
                            ScriptPaused = false;
                            UnPauseIt = true;
                        }
                        else
                        {
                            ScriptPaused = true;
                            mTelCon.scScriptPanning = false;        // stop a pan
                            mTelCon.RADecSetpoint2Here(2);
                            IsNotFirstPanLoop = false;
                        }
                    }
                }
                // While paused nothing below runs, including the pause command itself. Work
                // resumes only after ScriptPaused is cleared, for example by the KEnter toggle
                // above.
                if (ScriptPaused) { InTimer = false; return; }

                // SlewedToDest is zeroed whenever no script is running. A slew command started
                // after a stop therefore begins by issuing its slew instead of continuing an old
                // tick count.
                if (!ScriptRunning) { SlewedToDest = 0; InTimer = false; return; }

                if (!mTelCon.ScopeInitialized) { InTimer = false; return; }                   // yeah that helps...
                    // do the next item in the list...
                    while (true)        // we may loop for some script commands...
                    {

                        // The loop body normally handles one command and leaves through break or
                        // return. Only loop uses continue, so it can run the line it jumps to in
                        // the same tick.
                        double jb1 = 0, jb2 = 0, jb3 = 0;
                        string command = "";
                        string jb4 = "";
                        string jb6 = TBScriptFile.Lines[LinePtr];
                        string stringtoparse = jb6;
                        // Raw lines containing "Calibration Point" anywhere after their first
                        // character are copied to the script log before parsing.
                        if (jb6.IndexOf("Calibration Point")>0)
                        {
                        WriteScriptLog(jb6);
                        }
                        int jb5 = jb6.IndexOf("#");
                        // Everything from the first '#' onward is dropped. Trailing spaces are
                        // trimmed only when the '#' is not the first character; a line that is all
                        // comment reaches ParseLine as an empty string.
                        if (jb5 >= 0) jb6 = jb6.Substring(0, jb5);      // ignore # comments
                        if (jb5 > 0)
                        {
                            jb6 = jb6.TrimEnd(" ".ToCharArray());   // remove any extra whitespace at the end of code
                        }
                        // ParseLine fills three numbers, command and a text argument jb4 from the
                        // line; its lower-cased return value jb7 is the keyword matched below.
                        // Matching uses IndexOf, so a keyword containing another must be tested
                        // first: slewtoanchor before pantoanchor, anchor and slew; panrel and
                        // panaltaz before pan; slewaltaz and slewj2k before slew.
                        string jb7 = ParseLine(jb6, out jb1, out jb2, out jb3, out command, out jb4);
                        jb7 = jb7.ToLower();
                        if (jb7.IndexOf("camera") >= 0)
                        {
                            // Camera sub-commands are chosen from command, not jb7, with
                            // case-sensitive IndexOf. PlateSolveState is reset on every camera
                            // line.
                            PlateSolveState = 0;                           // camera does not do plate solving...
                            if (command.IndexOf("expose") >= 0)
                            {

                                // The target file jb4 is removed first, and a failed delete is
                                // ignored.
                                if (File.Exists(jb4))           // if it is there, delete it...
                                {
                                    try { File.Delete(jb4); }
                                    catch { }
                                }
                                try
                                {
                                    // FitsFileNumber only counts up when it is not negative, so a
                                    // negative value stays fixed.
                                    if (FitsFileNumber >= 0) FitsFileNumber++;
                                    // The exposure goes to DataPath plus GetFitsFileName(0) using
                                    // ScriptBin, which the bin command sets when mCamera exists. A
                                    // positive jb1 overrides the NUDExposure time.
                                    bool nDidExposure = DoExposure(jb1 > 0 ? jb1 : (double)NUDExposure.Value, CNST.DataPath + GetFitsFileName(0), ScriptBin);
                                    // A false result calls Rewind and shows a timed message, and
                                    // the line is not advanced.
                                    if (!nDidExposure)
                                    {
                                        Rewind();
                                        InTimer = false;
                                        WriteScriptLog("Couldn't make an Exposure with the camera!");
                                        MyUtil.MessageBoxShow("Couldn't expose camera!","",8);
                                        return;
                                    }
                                    // On success the line moves on at once, so a following
                                    // saveimage line starts polling for the finished image on the
                                    // next tick.
                                    if (LinePtr < NoOfCommands) LinePtr++;
                                    else Rewind();
                                    InTimer = false;
                                    Thread.Sleep(100);      // to see if it speeds things up
                                }
                                catch (Exception jab5)
                                {
                                    // An exception while exposing is reported, but unlike a false
                                    // return, the script still moves to the next line.
                                    WriteScriptLog("Couldn't make an Exposure with the camera!");
                                    MyUtil.MessageBoxShow("Couldn't expose camera!\r\nExc=" + jab5.Message, "", 8);
                                    if (LinePtr < NoOfCommands) LinePtr++;
                                    else Rewind();
                                    InTimer = false;
                                }
                                return;         // if did an exposure return until next timer tick...
                            }
                            else if (command.IndexOf("saveimage") >= 0)
                            {
                                // saveimage never starts a capture. It polls the selected camera
                                // for the finished image, and staying on the line (by return or by
                                // not advancing) makes the next tick poll again.
                                try
                                {
                                    if (mCamera != null)
                                    {
                                        // For mCamera the image is written by SaveImage once
                                        // ImageReady is set.
                                        if (mCamera.ImageReady)
                                        {
                                            mCamera.SaveImage(jb4);
                                            Thread.Sleep(100);
                                            WriteScriptLog("Finished writing exposure file!");
                                            if (LinePtr < NoOfCommands) LinePtr++;
                                            else Rewind();
                                        }
                                        else { InTimer = false; return; }                   // waiting through timer ticks....
                                    }
                                    else if (SGPCam)
                                    {
                                        // Ticks are 100 ns units, so dividing by
                                        // TicksPerMillisecond gives milliseconds since
                                        // ImageStartTime, and nothing is checked during the first
                                        // second. After that, the line is done when jb4 exists or
                                        // the client is no longer waiting for the image. Otherwise
                                        // the branch falls through and the next tick checks again.
                                        if ((DateTime.Now.Ticks - SGPClientCamera.ImageStartTime) / TimeSpan.TicksPerMillisecond > 1000)        // is at least one second after exposure
                                        {
                                            if ((File.Exists(jb4)) ||
                                            (SGPClientCamera.Wait4ImageResponse != SGPClientCamera.WaitForImageResults.ImageWaiting))
                                            {
                                                Thread.Sleep(100);
                                                WriteScriptLog("Finished writing exposure SGP Fits file!");
                                                if (LinePtr < NoOfCommands) LinePtr++;
                                                else Rewind();
                                            }
                                        }
                                    }
                                    else if (ACam)
                                    {
                                        Thread.Sleep(250);
                                        // The remote call with code 12 is polled first. If it
                                        // returns 163, nothing more happens this tick and the line
                                        // is retried. Otherwise Image.Save is sent and this tick
                                        // blocks, polling every 100 ms until the reply is 161.
                                        int nAdMes = Cymera.AArtDll.AstroartRemote(12, "");
                                        if (nAdMes != 163)          // if still busy...
                                        {
                                            Thread.Sleep(200);
                                            string ncmd = "Image.Save(\"" + jb4 + "\")\r\n";
                                            CaptureStartTime = DateTime.Now;
                                            Cymera.AArtDll.AstroartRemote(PastOrLoadStart, ncmd);
                                            do
                                            {
                                                nAdMes = Cymera.AArtDll.AstroartRemote(12, "");
                                                Thread.Sleep(100);
                                            } while (nAdMes != 161);
                                            Thread.Sleep(200);
                                            // test the time of the file later than MinDateTime
                                            while (true)
                                            {
                                                // It then waits for jb4's last write time to reach
                                                // CaptureStartTime. The limit in ticks is 5 s plus
                                                // the exposure setting plus CamTimeout seconds, at
                                                // ten million ticks per second; with a 30 s exposure
                                                // and CamTimeout 10, the limit is 45 s. On timeout
                                                // Rewind is called, and the line is still advanced
                                                // after the loop.
                                                if (((decimal)(DateTime.Now.Ticks - CaptureStartTime.Ticks)) > 
                                                    (new decimal(50000000) + NUDExposure.Value * new decimal(10000000) + (decimal)(cfg.CamTimeout * 10000000)))
                                                {
                                                MyUtil.MessageBoxShow("Timeout waiting for AstroArt fits file", "What do you think is wrong?", 8);
                                                Rewind();
                                                break;
                                                }

                                                if (File.GetLastWriteTime(jb4).Ticks >= CaptureStartTime.Ticks) break;
                                                Thread.Sleep(100);
                                            }
                                            WriteScriptLog("Finished writing exposure file!");
                                            if (LinePtr < NoOfCommands) LinePtr++;
                                            else Rewind();
                                        }
                                    }
                                    else if (NCam)          // waiting for the image to be there...
                                    {
                                        // For NCam the line is done once the file named by
                                        // GetFitsFileName(0) exists in DataPath. The timeout uses
                                        // CaptureStartTime, which this branch does not set, with
                                        // the same 5 s plus exposure plus CamTimeout limit. On
                                        // timeout Rewind is called without advancing.
                                        string nukImageName = CNST.DataPath + GetFitsFileName(0);
                                            if(File.Exists(nukImageName))
                                        {
                                            WriteScriptLog("Finished writing exposure file!");
                                            if (LinePtr < NoOfCommands) LinePtr++;
                                            else Rewind();
                                        }
                                        else
                                        {
                                            if (((decimal)(DateTime.Now.Ticks - CaptureStartTime.Ticks)) > (NUDExposure.Value * new decimal(10000000)) + new decimal(50000000) + (decimal)(cfg.CamTimeout * 10000000))
                                            {
                                                MyUtil.MessageBoxShow("A new image from Nebulosity didn't appear in the CymeRa Folder.\r\n"+
                                                    "Perhaps Nebulosity is not in the \"Listen\" mode.\r\n"+
                                                    "To put Nebulosity in the \"Listen\" mode, Run the script called \"ListenCymera.neb\" from Nebulosity.", 
                                                    "Nebulosity not \"Listening...\"", 8);
                                                Rewind();
                                            }
                                        }
                                    }
                                    else if (httpCam || DSSCam)
                                    {
                                        if (httpCamera != null)
                                        {
                                            if (httpCamera.ImageReady)
                                            {
                                                if (httpCamera.ErrorNum != 0) WriteScriptLog("Error taking exposure using httpCamera! Err=" + httpCamera.ErrorNum.ToString());
                                                else WriteScriptLog("Finished writing exposure file!");
                                                // ImageReady is cleared after use so the next
                                                // saveimage waits for a new image instead of seeing
                                                // this one again. A non-zero ErrorNum is logged, but
                                                // the line still advances.
                                                httpCamera.ImageReady = false;
                                                if (LinePtr < NoOfCommands) LinePtr++;
                                                else Rewind();
                                            }
                                            else
                                            {
                                                InTimer = false;
                                                return;
                                            }
                                        }
                                    }
                                    else if (IPCam)
                                    {
                                        if (IPCamera != null)
                                        {
                                            // IPCamera reports completion through the
                                            // ImageAvailable bit of CameraStatus. Until it is set,
                                            // the tick returns and the line is polled again.
                                            if ((IPCamera.CameraStatus & CamState.ImageAvailable) > 0)
                                            {
                                                WriteScriptLog("Finished writing IPCam exposure file!");
                                                ConsoleWriteLine("Del_Finished writing IPCam exposure file!");
                                                if (LinePtr < NoOfCommands) LinePtr++;
                                                else Rewind();
                                            }
                                            else
                                            {
                                                InTimer = false;
                                                return;
                                            }
                                        }
                                    }
                                }
                                catch         // if image is not done yet, don't advance the line counter
                                {
                                    // Any exception while saving still advances the line, so a
                                    // failed save cannot hold the script here. The debug line is
                                    // only added when option bit 8192 is set.
                                    WriteScriptLog("Error when Saving Image File!");
                                    if ((cfg.OptionBits & 8192) != 0) MyUtil.AddDebugLine("Error when Saving Image File...."); 
                                    if (LinePtr < NoOfCommands)
                                        LinePtr++;
                                    else Rewind();
                                }
                            }
                            else if (command.IndexOf("bin") >= 0)           // changing bin mode
                            {

                                // The line is advanced before the binning is applied, so even a
                                // failing change moves the script on.
                                if (LinePtr < NoOfCommands)
                                    LinePtr++;
                                else Rewind();

                                try
                                {
                                    if (mCamera != null)
                                    {
                                            // For mCamera the value is only stored in ScriptBin
                                            // and takes effect at the next expose through
                                            // DoExposure.
                                            ScriptBin = (int)jb1;
                                    }
                                    else if (SGPCam)
                                    {
                                        // Zero or negative binning becomes 1 before it is sent.
                                        if (jb1 <= 0) jb1 = 1;
                                        SGPClientCamera.Binning = (int)jb1;
                                    }
                                    else if (ACam)
                                    {
                                        string BinCmd = "Camera.Binning(" + jb1.ToString() + ")\r\n";
                                        Cymera.AArtDll.AstroartRemote(PastOrLoadStart, BinCmd);
                                    }
                                    else if (NCam)
                                    {
                                        // A binning of 1 is sent as 0, and this command reaches
                                        // the camera program through the clipboard rather than a
                                        // direct call.
                                        if (jb1 == 1) jb1 = 0;                  //not allowed in Nebulosity
                                        string BinCmd = "/NEB SetBinning " + jb1.ToString() + "\r\n";
                                        MyClipboard.CopyToClipboard(BinCmd);
                                    }
                                }
                                catch (Exception exa)
                                {
                                    MyUtil.MessageBoxShow("Couldn't change Binning! " + exa.ToString(), "", 8);
                                }

                                InTimer = false;
                                // Returning here gives the camera at least one tick before the
                                // next line runs.
                                return;                             // we want to wait a few ticks for the set bin command to process...??
                            }

                            // and it starts all over again in next timer tick...
                        }

                        else if ((command.IndexOf("PlateSolve") >= 0)
                            || (jb7.IndexOf("platesolve") >= 0))
                        {
                            // UsingInitPanelStatus above zero means an earlier pass handed the
                            // solution to the sync panel. Each tick bumps it while the panel is
                            // visible or the count is under 5. Starting from 1, that is at least
                            // four ticks (1, 2, 3, 4) before it is reset to 0 and the line
                            // advances.
                            if (UsingInitPanelStatus > 0)         // if currently using synch panel after solving for an image, wait for it to complete?
                            {
                                if (mTelCon == null || mTelCon.ShutDown)       // get out of here if shutting down...
                                {
                                    InTimer = false;
                                    return;
                                }
                                if (infm.Visible || UsingInitPanelStatus < 5)               // don't let the program spin here forever...   5000ms?
                                {
                                    UsingInitPanelStatus++;        // count for 5 seconds At least...
                                    InTimer = false;
                                    return;
                                }
                                UsingInitPanelStatus = 0;          // reset to zero to speed along queries next time around into the else...
                                if (LinePtr < NoOfCommands) LinePtr++;
                                else Rewind();
                                InTimer = false;
                                return;
                            }
                            // A busy result (0) falls to the return at the end of this branch, so
                            // DoPlateSolve is called again next tick. A result of 1 reads the
                            // solution; a negative result is logged and the line advances.
                            int nPSRet = DoPlateSolve(jb4);          // returns 0 if busy, 1 if done, <0 if error...
                            if (nPSRet == 1)
                            {
                                bool nisok;
                                // Option bits choose the source: one bit with an astrometry
                                // window, another with PS3, otherwise the result is read from jb4.
                                // For the first two, PossibleFalseSolve bit 1 means an image size
                                // mismatch and bit 2 a coordinate mismatch. The user is asked
                                // whether to continue, and No counts as a failed solve.
                                if ((cfg.Option3Bits & 33554432) > 0 && astrometry != null)        // use astrometry computer
                                {
                                    if (astrometry.PossibleFalseSolve > 0)
                                    {
                                        string gerk = "Possible False Platesolve\r\n";
                                        const int nGreatRat = 1;
                                        const int nExtremeRat = 2;
                                        if ((astrometry.PossibleFalseSolve & nGreatRat) > 0) gerk += "Starting Image Size <> Solved Image Size.\r\n";
                                        if ((astrometry.PossibleFalseSolve & nExtremeRat) > 0) gerk += "Beginning and solved coordinates are different!\r\n";
                                        WriteScriptLog(gerk);
                                        if (MyUtil.YesNo(gerk + "\r\n Do you want to continue? ", "Possible False PlateSolve!", 5, mTelCon.AllRed, true))

                                            nisok = GetRADecFromPlateSolveDll();
                                        else { nisok = false; }
                                    }
                                    else
                                        nisok = GetRADecFromPlateSolveDll();

                                }
                                else if ((cfg.Option3Bits & 128) > 0 && PS3 != null)
                                {
                                    if (PS3.PossibleFalseSolve > 0)
                                    {
                                        string berk = "Possible False Platesolve\r\n";
                                        const int nWrongSize = 1;
                                        const int nExtremeRat = 2;
                                        if ((PS3.PossibleFalseSolve & nWrongSize) > 0) berk += "Starting Image Size <> Solved Image Size.\r\n";
                                        if ((PS3.PossibleFalseSolve & nExtremeRat) > 0) berk += "Beginning and solved coordinates are different!\r\n";
                                        WriteScriptLog(berk);
                                        if (MyUtil.YesNo(berk + "\r\n Do you want to continue? ", "Possible False PlateSolve!", 5, mTelCon.AllRed, true))

                                            nisok = GetRADecFromPlateSolveDll();
                                        else { nisok = false; }
                                    }
                                    else
                                        nisok = GetRADecFromPlateSolveDll();
                                }
                                else
                                {
                                    nisok = GetRADecFromPlateSolve(jb4);      // returns with values in FitsPSRA, FitsPSDec
                                }
                                // Whichever path ran, the solved position is taken from FitsPSRA
                                // and FitsPSDec. A false result or a negative RA skips the sync
                                // and moves on.
                                StarReading pr = new StarReading();

                                pr.Ra = FitsPSRA;
                                pr.Dec = FitsPSDec;

                                Coordinates pos1 = new Coordinates();
                                if (!nisok || pr.Ra < 0)
                                {
                                    WriteScriptLog("PlateSolve Failed!");
                                    // went wrong - advance script anyway...
                                    if (LinePtr < NoOfCommands)
                                        LinePtr++;
                                    else Rewind();
                                    InTimer = false;
                                    return;          // and go to next line item....
                                }

                                // if over horizon limit, go on...
                                mTelCon.RaDec2AltAz(mTelCon.GetHourAngleScpTm(pr.Ra, DateTime.Now),
                                            pr.Dec, cfg.SiteLatitude * 0.01745329251994, pos1);

                                // The solved RA is turned into an hour angle for the current time
                                // and, with the site latitude converted to radians (degrees times
                                // pi/180), into altitude and azimuth. A position below the
                                // configured limit is logged and skipped rather than synced.
                                if (cfg.IsBelow(pos1.DecAlt, pos1.HrAz))             // no synch if low coords
                                {
                                    WriteScriptLog("PlateSolve returned coordinates that are below horizon limit!");
                                    MyUtil.OKWithTimer("Platesolve returned coordinates below horizon limit.", "Just a notice!",3,mTelCon.AllRed);
                                    // went too low - advance script anyway...
                                    if (LinePtr < NoOfCommands)
                                        LinePtr++;
                                    else Rewind();
                                    InTimer = false;
                                    return;          // and go to next line item....
                                }

                                // With CBAnyInit ticked, the solution goes to the sync panel
                                // instead of being added here. Setting UsingInitPanelStatus to 1
                                // makes later ticks wait at the top of this branch until the panel
                                // closes.
                                if (CBAnyInit.Checked)                      // skip the sync thing and go to the panel...
                                {
                                    if (mTelCon == null || mTelCon.ShutDown)       // get out of here if shutting down...
                                    {
                                        InTimer = false;
                                        return;
                                    }

                                    infm.DoInit(pr.Ra, pr.Dec, 0, mTelCon, cfg);
                                    WriteScriptLog("Using Sync Panel.... PlateSolve Succeeded!");
                                    UsingInitPanelStatus = 1;
                                    InTimer = false;
                                    return;
                                }
                                // PointsGood counts either calibration stars or calibration
                                // points, depending on an option bit. OffsetInit is called first
                                // when that count is zero. AddInitPoint then runs either way,
                                // followed by RADecSetpoint2Here(7).
                                int PointsGood = mTelCon.pxpW.PointXP.NumCalStars;
                                if ((cfg.Option2Bits & 1073741824) > 0) PointsGood = mTelCon.PointXP.NumCalPoints;
                                if (PointsGood == 0)
                                    mTelCon.OffsetInit(pr, mTelCon.AltOpposite, true, false);

                                mTelCon.AddInitPoint(pr, -1, mTelCon.AltOpposite);

                                mTelCon.RADecSetpoint2Here(7);
                                WriteScriptLog("PlateSolve and Sync Succeeded!");
                                // and advance script
                                if (LinePtr < NoOfCommands)
                                    LinePtr++;
                                else Rewind();
                                InTimer = false;
                                return;          // and go to next line item....
                            }
                            else if (nPSRet < 0)             // platesolve says it didn't work...
                            {
                                WriteScriptLog("PlateSolve didn't work right! psr=" + nPSRet.ToString());

                                // and advance script
                                if (LinePtr < NoOfCommands)
                                    LinePtr++;
                                else Rewind();
                                InTimer = false;
                                return;          // and go to next line item....
                            }
                            // else it is still working...
                            InTimer = false;
                            return;
                        }

                        else if (jb7.IndexOf("runprogram") >= 0)
                        {
                            // The program named by command runs with jb4 as its arguments, and
                            // this tick blocks, checking every 66 ms, until it exits. When command
                            // contains "atesolv" and option bit 128 is set, nothing is started and
                            // the line just advances.
                            prc1 = new Process();
                            try
                            {
                                MyUtil.AddDebugLine("RunProgram " + command + " " + jb4);
                                if ((command.IndexOf("atesolv") < 0) || ((cfg.Option3Bits & 128) == 0))
                                {
                                    // A missing program file skips the line at once.
                                    if (!File.Exists(command))
                                    {
                                        ++LinePtr;
                                        InTimer = false;
                                        return;
                                    }
                                    prc1.StartInfo.FileName = command;
                                    prc1.StartInfo.Arguments = jb4;
                                    prc1.Start();
                                    do
                                    {
                                        Thread.Sleep(66);
                                    } while (!prc1.HasExited);
                                    Thread.Sleep(200);

                                }
                            }
                            catch (Exception bom) { if (MyUtil.IsLinux) WriteScriptLog("Trying to run program failed! Exc=" + bom.Message); }
                            // Failures are logged only on Linux. The line advances whether or not
                            // the program ran.
                            if (LinePtr < NoOfCommands)
                                LinePtr++;
                            else Rewind();
                        }

                        /////////////////////////////////////////////////////////////////////////////
                        //
                        // Slewing scope commands....
                        //
                        /////////////////////////////////////////////////////////////////////////////
                        else if (jb7.IndexOf("slewtoanchor") >= 0)    // slewanchor    slew to the anchor
                        {
                            // Compares the per-tick copies of the position with the anchor on each
                            // axis. While either difference is at or above thold, Slew is issued
                            // again this tick; the line advances only once both are within thold.
                            double spx = Math.Abs(CurRa - AnchorRa);
                            double spy = Math.Abs(CurDec - AnchorDe);

                            if (spx < thold && spy < thold)
                            {
                                if (LinePtr < NoOfCommands)
                                    LinePtr++;
                                else Rewind();
                            }
                            else
                            {
                                mTelCon.Slew(AnchorRa, AnchorDe);
                            }
                        }
                        else if (jb7.IndexOf("pantoanchor") >= 0)    // pantoanchor    pan to the anchor
                        {
                            // A positive speed is remembered in LastSpeed, and zero or less reuses
                            // it. This branch does not move LinePtr itself.
                            if (jb1 > 0) LastSpeed = jb1; else jb1 = LastSpeed;         // if no speed, use last speed...
                            PanTo(AnchorRa, AnchorDe, jb1, false);
                        }
                        else if (jb7.IndexOf("while") >= 0)    // setwhilenext (script only)
                        {
                            // While stores this line's index for a later loop command to jump back
                            // to.
                            While = LinePtr;            // set While pointer...
                            if (LinePtr < NoOfCommands)
                                LinePtr++;
                            else Rewind();
                        }
                        else if (jb7.IndexOf("anchor") >= 0)          // anchor        make current pan position an anchor in a pan command...
                        {
                            // UpdateAnchor sets the anchor that slewtoanchor, pantoanchor and
                            // panrel work from.
                            UpdateAnchor();
                            if (LinePtr < NoOfCommands)
                                LinePtr++;
                            else Rewind();
                        }

                        else if (jb7.IndexOf("panrel") >= 0)     // panrel        pan relative to current anchor...
                        {
                            // An anchor whose RA and Dec sum to zero is treated as unset, and the
                            // line is skipped.
                            if ((AnchorRa + AnchorDe) == 0d)          // anchor not valid? next command...
                            {
                                if (LinePtr < NoOfCommands)
                                    LinePtr++;
                                else Rewind();
                                DoingPanRel = false;
                            }
                            else
                            {
                                // DoingPanRel makes the jb1 and jb2 offsets add into TotalRelRa
                                // and TotalRelDe only on the first tick of this command, not on
                                // every tick while the pan runs. The totals are reset by loop.
                                if (!DoingPanRel)
                                {
                                    TotalRelRa += jb1;
                                    TotalRelDe += jb2;
                                    DoingPanRel = true;
                                }
                                // jb3 is the speed, with the same LastSpeed fallback as the other
                                // pan commands.
                                if (jb3 > 0) LastSpeed = jb3; else jb3 = LastSpeed;
                                PanTo(AnchorRa + TotalRelRa, AnchorDe + TotalRelDe, jb3, true);

                            }
                        }

                        else if (jb7.IndexOf("panaltaz") >= 0)   // panning in altaz
                        {
                            if (jb3 > 0) LastSpeed = jb3; else jb3 = LastSpeed;
                            // panaltaz passes jb1 and jb2 to PanToAltAz, with the speed in jb3.
                            PanToAltAz(jb1, jb2, jb3, false);
                        }

                        else if (jb7.IndexOf("pan") >= 0)         // pan absolute to this coordinate...
                        {
                            if (jb3 > 0) LastSpeed = jb3; else jb3 = LastSpeed;
                            // pan targets jb1 and jb2 directly as absolute coordinates.
                            PanTo(jb1, jb2, jb3, false);
                        }

                        else if (jb7.IndexOf("slewaltaz") >= 0)   // slewt        slewt to alt az
                        {
                            // IsBelow takes altitude then azimuth, so jb2 is the altitude and jb1
                            // the azimuth. A target under the limit shows a message and is
                            // skipped.
                            if (!cfg.IsBelow(jb2, jb1))
                            {
                                Coordinates poss = new Coordinates();
                                mTelCon.Altaz2Radec(jb2, jb1, cfg.SiteLatitude * 0.01745329251994, poss);       // fills in HrAngle and DecAlt
                                // Altaz2Radec gives an hour angle, and adding local sidereal time
                                // turns it into RA; values above 2 pi are brought back into range
                                // by subtracting 2 pi.
                                poss.HrAz += mTelCon.LocalSiderealTime;                                 // we want ra not ha here...
                                while (poss.HrAz > 6.28318530718) poss.HrAz -= 6.28318530718;            // trig function solution wraparound...             
                                // SlewedToDest counts ticks: 0 issues the slew and sets 1. The
                                // post-increment test fails at 1, 2 and 3 and can first pass at 4,
                                // and even then only once neither axis nor the rotator is moving.
                                if (SlewedToDest == 0)      // slewed to destination and motors are stopped....
                                {
                                    SlewTo(poss.HrAz, poss.DecAlt);
                                    SlewedToDest = 1;
                                }
                                if ((SlewedToDest++ > 3) && !mTelCon.SlewingAl && !mTelCon.SlewingAz && !RotatorIsMov)
                                {
                                    if (LinePtr < NoOfCommands) LinePtr++;
                                    else Rewind();
                                    SlewedToDest = 0;
                                }
                            }
                            else
                            {
                                // show a message and move ahead
                                MyUtil.MessageBoxShow("Slew to Altitude below Altitude limit!", "", 8);
                                if (LinePtr < NoOfCommands)
                                    LinePtr++;
                                else Rewind();
                            }
                            // Returning on every pass gives the slew at least a tick to start
                            // before it is checked again.
                            InTimer = false;
                            return;                 // to give it a couple timer cycles
                        }

                        else if (jb7.IndexOf("slewj2k") >= 0)         // slew or goto specific coordinates....
                        {
                            double jk1 = 0, jk2 = 0;
                            // jb1 and jb2 are J2000 coordinates, converted into jk1 and jk2 for
                            // the current date before slewing and before the position check.
                            MyUtil.FullyCookFrom2000toNow(jb1, jb2, ref jk1, ref jk2);
                            if (SlewedToDest == 0)
                            {
                                ConsoleWriteLine("J2KRA=" + MyUtils.ToStrings.Rads2Timedp(jb1) + "  J2KDE=" + MyUtils.ToStrings.Rads2Degs(jb2) +
                                    "  NowRA=" + MyUtils.ToStrings.Rads2Timedp(jk1) + "  NowDE=" + MyUtils.ToStrings.Rads2Degs(jk2));
                                ConsoleWriteLine("");
                                // The slewing flags are set true before Slew, so the completion
                                // test on the next ticks cannot see a stale not-slewing state.
                                mTelCon.SlewingNow = mTelCon.SlewingAl = mTelCon.SlewingAz = true;
                                mTelCon.Slew(jk1, jk2);
                                SlewedToDest = 1;
                            }
                            Console.Write("STD=" + SlewedToDest.ToString() + "  Slwing=" + mTelCon.SlewingNow + "\r");
                            // After more than three ticks and once slewing stops, the line
                            // completes when both axes are within the tolerance. It also completes
                            // once SlewedToDest passes 20, whatever the position; the count keeps
                            // rising on every tick.
                            if ((SlewedToDest++ > 3) && !mTelCon.SlewingNow)
                            {
                                if (((Math.Abs(mTelCon.CurRa - jk1) < 2.4240684055475e-05) && (Math.Abs(mTelCon.CurDec - jk2) < 2.4240684055475e-05))
                                    | (SlewedToDest > 20))
                                {
                                    if (LinePtr < NoOfCommands) LinePtr++;
                                    else Rewind();
                                    SlewedToDest = 0;
                                    ConsoleWriteLine("");
                                    ConsoleWriteLine("Done SlewJ2K. LinePtr=" + LinePtr);
                                }

                            }
                        }
                        else if (jb7.IndexOf("slew") >= 0)         // slew or goto specific coordinates....
                        {
                            // Same pattern without conversion, with jb1 and jb2 used as current
                            // coordinates. It waits for more than four ticks and completes without
                            // the position check once the count passes 40.
                            if (SlewedToDest == 0)
                            {
                                ConsoleWriteLine("NowRA=" + MyUtils.ToStrings.Rads2Timedp(jb1) + " NowDE=" + MyUtils.ToStrings.Rads2Degs(jb2));
                                ConsoleWriteLine("");
                                mTelCon.SlewingNow = mTelCon.SlewingAl = mTelCon.SlewingAz = true;
                                mTelCon.Slew(jb1, jb2);
                                SlewedToDest = 1;
                            }
                            Console.Write("STD=" + SlewedToDest.ToString() + "  Slwing=" + mTelCon.SlewingNow + "\r");
                            if ((SlewedToDest++ > 4) && !mTelCon.SlewingNow)
                            {
                                // if the slew is far away allow some more seconds for the scope to slew
                                if (((Math.Abs(mTelCon.CurRa - jb1) < 2.4240684055475e-05) && (Math.Abs(mTelCon.CurDec - jb2) < 2.4240684055475e-05))
                                    | (SlewedToDest > 40))
                                {
                                    if (LinePtr < NoOfCommands) LinePtr++;
                                    else Rewind();
                                    SlewedToDest = 0;
                                    ConsoleWriteLine("Done SlewJ2K. LinePtr=" + LinePtr);
                                }
                            }
                        }

                        else if (jb7.IndexOf("wait") >= 0)    // wait (for each aTimer call...)
                        {
                            // WaitStartTime 0 marks the first tick of a wait.
                            // Environment.TickCount is in milliseconds, and jb1 is the wait in
                            // seconds.
                            if (WaitStartTime == 0)     // first time in this routine...
                            {
                                WaitStartTime = Environment.TickCount;
                                BTCancelWait.Visible = true;                            // to cancel the wait...
                                // for this script command, if the command is "Waiting for Image:", then
                                // erase that image
                                if (stringtoparse.IndexOf("Waiting for Image:")>5)
                                {
                                    // For a wait line whose raw text has "Waiting for Image:" at
                                    // index 6 or later, any old FitsFileNameStr file is deleted
                                    // when the wait starts, so only a newly written file can end
                                    // the wait early.
                                    try
                                    {
                                        if (File.Exists(CNST.DataPath + FitsFileNameStr))
                                        {
                                            File.Delete(CNST.DataPath + FitsFileNameStr);
                                        }
                                    }
                                    catch (Exception exf) { FileDeleteExeption(exf); }
                                }
                            }
                            long nCurTime = Environment.TickCount - WaitStartTime;

                            if (stringtoparse.IndexOf("Waiting for Image:")>5)
                            {
                                // After the first second, the appearance of that file ends the
                                // wait by pushing the elapsed time past the limit.
                                if (nCurTime > 1000)        // just test after a second, and advance time...
                                {
                                    if (File.Exists(CNST.DataPath + FitsFileNameStr))
                                    {
                                        nCurTime = (long)(jb1 * 1000 + 1);      // kill the wait time so we can proceed...
                                    }
                                }
                            }

                            // The cancel button or KEscape ends the wait the same way and resets
                            // the cancel request.
                            if (CancelWait || mTelCon.KEscape)
                            {
                                nCurTime = (long)(jb1 * 1000 + 1);      // kill the wait time so we can proceed...
                                CancelWait = false;
                            }
                            // Completion resets WaitStartTime to 0, so the next wait command
                            // starts its own timing.
                            if (nCurTime >= (long)(jb1 * 1000))
                            {
                                WaitStartTime = 0;
                            BTCancelWait.Visible = false;
                            CancelWait = false;
                                if (LinePtr < NoOfCommands) LinePtr++;
                                else Rewind();
                            }

                            // Remaining seconds: with jb1 10 and 3456 ms elapsed, (10000 -
                            // 3456)/1000 is 6.544, shown as 6.54 in both countdown boxes.
                            double jcx = (jb1 * 1000 - nCurTime) / 1000.0;                       // seconds remaining
                            jcx = Math.Round(jcx, 2);
                            TBCountDown2.Text = TBCountDown.Text = jcx.ToString();
                        }

                        else if (jb7.IndexOf("pause") >= 0)    // pause (for a timer call)
                        {
                            // The first visit sets Pause and ScriptPaused and calls
                            // RADecSetpoint2Here(9). ScriptPaused then makes ticks return early,
                            // so the else branch runs only after ScriptPaused has been cleared.
                            if (!Pause)
                            {
                                Pause = true;
                                mTelCon.RADecSetpoint2Here(9);          // set the anchor eventually for this if its low
                                ScriptPaused = true;
                            }
                            else
                            {
                                // The pause ends when scKeyBits shares a bit with TBCamInfoHeight
                                // or UnPauseIt is set. Both pause flags are cleared and the line
                                // advances.
                                if ((mTelCon.scKeyBits & TBCamInfoHeight) != 0 || UnPauseIt)   // clear the pause
                                {
                                    BTPause.Enabled = true;                                // enable the pause option visibly again...
                                    TBUnPause.Enabled = false;

                                    UnPauseIt = false;
                                    if (LinePtr < NoOfCommands) LinePtr++;
                                    else Rewind();
                                    Pause = false;
                                    ScriptPaused = false;
                                }
                            }
                        }

                        else if (jb7.IndexOf("loop") >= 0)     // loop - make next item zero
                        {
                            // loop stops script panning, calls RADecSetpoint2Here, zeroes the
                            // panrel totals and jumps to the saved While line, or to 0 when that
                            // index is not below NoOfCommands.
                            mTelCon.scScriptPanning = false;        // stop the loop
                            IsNotFirstPanLoop = false;
                            mTelCon.RADecSetpoint2Here(PastOrLoadStart);
                            TotalRelRa = TotalRelDe = 0;
                            if (While < NoOfCommands) LinePtr = While; else LinePtr = 0;
                            // continue runs the target line in this same tick instead of waiting
                            // for the next one.
                            continue;
                        }

                        else if (jb7.IndexOf("sound") >= 0)     // play a wav from the file through the default sound...
                        {
                            // insound is set during playback, so an overlapping tick returns
                            // instead of playing the file twice.
                            if (insound)
                            {
                                InTimer = false;
                                return;    // if in sound loop, return...
                            }
                            insound = true;
                            string soundfile = jb6;
                            // The file name is everything after the first space of the
                            // comment-stripped line; with no space, IndexOf gives -1 and the whole
                            // line is used. The line advances even when the file does not exist.
                            soundfile = soundfile.Substring(soundfile.IndexOf(" ") + 1);            // start after the keyword
                            if (File.Exists(soundfile)) MyUtil.PlaySound(soundfile);              // absolute file name
                            if (LinePtr < NoOfCommands) LinePtr++;
                            else Rewind();
                            insound = false;
                        }

                        else if (jb7.IndexOf("prompt") >= 0)     // show the prompt dialog box...
                        {
                            // inprompt keeps an overlapping tick from opening a second prompt
                            // while ShowDialog blocks until the window closes.
                            if (inprompt)
                            {
                                InTimer = false;
                                return;      // if in prompt currently, return.... use the timer to wait to show this dialog
                            }
                            inprompt = true;
                            string cstrx = jb6;
                            // The prompt text is the rest of the line after the first space.
                            cstrx = cstrx.Substring(cstrx.IndexOf(" ") + 1);            // start after the keyword
                            GetStringWind.GetStringWin gswin =
                                new GetStringWind.GetStringWin(cstrx, "Here is your prompt!", mTelCon, true, mTelCon.AllRed);
                            gswin.ShowDialog();
                            if (LinePtr < NoOfCommands) LinePtr++;
                            else Rewind();
                            inprompt = false;
                            // Closing the prompt clears ScriptPaused as well, so the script
                            // carries on with the next line.
                            ScriptPaused = false;
                        }

                        else
                        {
                            // Keywords not matched above clear Pause and WaitStartTime and are
                            // stepped over.
                            Pause = false;
                            WaitStartTime = 0;
                            if (LinePtr < NoOfCommands) LinePtr++;      // advance any other ignored commands...
                            else Rewind();
                        }
                        // Every branch that did not return or continue ends here, so the tick
                        // finishes after this one command.
                        break;
                    }
                // Clears the guard on the normal exit path, including the tick that showed the
                // init warning.
                InTimer = false;
            }
        }
    }
}
