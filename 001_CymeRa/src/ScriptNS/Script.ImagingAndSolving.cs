/*
 * Runs the script window's image capture and plate-solving steps. DoExposure starts an exposure
 * through whichever camera interface is active, and DoSaveImage is polled until that image is on
 * disk or a time limit passes. DoPlateSolve keeps its progress in PlateSolveState and is called
 * repeatedly. The first call launches one of three solvers, and later calls poll that solver until
 * it reports success or failure. Once a solve succeeds, GetRADecFromPlateSolveDll or
 * GetRADecFromPlateSolve reads the J2000 solution, converts it to current-epoch coordinates in
 * FitsPSRA and FitsPSDec, and writes a readable summary into mTelCon.ASCOMInitString. The
 * remaining handlers rewind, pause and close the window, each stopping panning and resetting the
 * telescope setpoint.
 */
namespace ScriptNS
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public partial class Script : Form
    {
        /// <summary>
        /// Works in two phases: a call with PlateSolveState 0 starts a solver and returns 0, and
        /// calls with state 1 poll that solver. It returns 1 when solved and 0 when the caller
        /// should call again. Failures return negative codes: -2 httpCamera error, -3 launch
        /// exception, -5 no PlateSolve2 process, -6 or -7 solver failure, -8 image missing, -9
        /// PlateSolve2.exe missing. Every code except -2 sets the state back to 0.
        /// </summary>
        private int DoPlateSolve(string fn)
        {
            int res;
            // The httpCamera error is tested before the state, so -2 is returned in either phase
            // and PlateSolveState is left unchanged.
            if (httpCam || DSSCam)
            {
                if (httpCamera.ErrorNum != 0)
                {
                    res = -2;
                    return res;
                }
            }
            if (PlateSolveState == 0)
            {
                // The state is set before launching so that a repeated call goes to the polling
                // branch. Each launch failure below puts it back to 0, so the next call tries a
                // fresh launch.
                PlateSolveState = 1;

                double RA = mTelCon.CurRa;
                double Dec = mTelCon.CurDec;

                // For example, a CamFOVX of 60 arcminutes gives 60 × π / 10800 ≈ 0.01745 rad.
                double FOVX = cfg.CamFOVX * (Math.PI / (180d * 60)); // arcmin to radians
                double FOVY = cfg.CamFOVY * (Math.PI / (180d * 60)); // arcmin to radians

                double W = FOVX, H = FOVY;

                try // add in SUB-FRAMES(s) if active
                {
                    // The sub-frame boxes are percentages of the full frame, so a width of 50
                    // turns 0.01745 rad into about 0.00873 rad. If the text can't be parsed, the
                    // catch falls back to the full field.
                    if (CBUseSubFrame.Checked)
                    {
                        W *= Convert.ToDouble(TBWidthX.Text) * 0.01;
                        H *= Convert.ToDouble(TBHeightY.Text) * 0.01;
                    }
                }
                catch
                {
                    W = FOVX;
                    H = FOVY;
                }

                string pars = "";
                int regs = cfg.PlateSolve2Regions;

                // Delete Listen.apm if anything other than PHD2's EveryXTime Method
                if ((cfg.Option3Bits & 128) == 0) // if not 128 then old PlateSolve2.exe
                {
                    try
                    {
                        DeleteAllFiles(MyUtils.CNST.DataPath, "*.apm");
                        // The result name is the image name up to its first dot plus .apm, so
                        // img.fit gives img.apm.
                        string s = fn.Substring(0, fn.IndexOf(".")) + ".apm";
                        if (File.Exists(s)) File.Delete(s);
                        // PlateSolve2 gets one comma-separated argument string: the current RA and
                        // Dec, field width and height in radians, the region count, then the image
                        // path.
                        pars = RA + "," + Dec + "," + W + "," + H + "," + cfg.PlateSolve2Regions + "," + fn;
                    }
                    catch (Exception ex) { FileDeleteExeption(ex); }
                }

                //start the plate solver app
                try
                {
                    // The solver is chosen by option bits, and bit 33554432 takes priority over
                    // bit 128. With neither bit set, PlateSolve2.exe is launched. The astrometry
                    // solver gets the field in arcminutes, not the scaled radians W and H.
                    if ((cfg.Option3Bits & 33554432) > 0) // option 25 linux PS
                    {
                        StartAstrometry(fn, RA, Dec, cfg.CamFOVX, cfg.CamFOVY);
                    }
                    else if ((cfg.Option3Bits & 128) > 0)   // Option85bit 128
                    {
                        StartPS3(fn, RA, Dec, W, H);
                    }
                    else
                    {
                        prc1 = new Process();
                        string fnn = fn;

                        if (!File.Exists(fnn))
                        {
                            PlateSolveState = 0;
                            res = -8; return res;
                        }
                        if (!File.Exists(MyUtils.CNST.ProgramPath + "PlateSolve2.exe"))
                        {
                            PlateSolveState = 0;
                            res = -9;
                            return res;
                        }
                        prc1.StartInfo.FileName = MyUtils.CNST.ProgramPath + "PlateSolve2.exe";
                        prc1.StartInfo.Arguments = pars;
                        // Start returns without waiting for the solver. Completion is detected on
                        // later calls by the .apm file appearing.
                        prc1.Start();
                    }
                }
                catch (Exception ex)
                {
                    FileDeleteExeption(ex);
                    prc1 = null;
                    PlateSolveState = 0;
                    res = -3;
                    return res;
                }

                res = 0;
            }
            else
            {
                if (PlateSolveState == 1)
                {
                    // Polling repeats the same bit tests as the launch, so the option bits must
                    // not change between the starting call and the polling calls.
                    if ((cfg.Option3Bits & 33554432) > 0)
                    {
                        if (astrometry != null)
                        {
                            // Astrometry states are: negative for an error (-7), 1 or 2 while
                            // working, 3 when solved. Any other value, or a null astrometry
                            // object, drops to the end of the method, which resets the state to 0
                            // and returns 0. The next call then launches a new solve.
                            int rr = astrometry.GetSolvingState();
                            if (rr < 0)
                            {
                                PlateSolveState = 0;
                                ConsoleWriteLine("Error in astrometry");
                                res = -7;
                                return res;
                            }
                            else if (rr == 1 || rr == 2)
                            {
                                res = 0; // tell caller to wait and try again
                                return res;
                            }
                            else if (rr == 3)
                            {
                                PlateSolveState = 0;
                                res = 1;
                                return res;
                            }
                        }
                    }
                    else if ((cfg.Option3Bits & 128) > 0) // tell me when PHD2 tells us its done
                    {
                        if (PS3 != null)
                        {
                            // For PS3, 0 means failure (-6), 2 means still working and 1 means
                            // solved. Other values, or a null PS3, fall through to the same reset
                            // at the end of the method.
                            int rr = PS3.GetSolvingState();
                            if (rr == 0)
                            {
                                PlateSolveState = 0;
                                res = -6;
                                return res;
                            }
                            else if (rr == 2)
                            {
                                res = 0; // tell caller to wait and try again
                                return res;
                            }
                            else if (rr == 1)
                            {
                                PlateSolveState = 0;
                                res = 1;
                                return res;
                            }
                        }
                    }
                    else
                    {
                        // else using apm file.
                        string s = fn.Substring(0, fn.IndexOf(".")) + ".apm";
                        // An existing .apm file is treated as the finish signal. The method waits
                        // CameraInfoLen milliseconds, then checks that the file opens. If it can't
                        // be opened yet, 0 is returned with the state still 1, so the next call
                        // checks again.
                        if (File.Exists(s))
                        {
                            Thread.Sleep(CameraInfoLen);
                            try
                            {
                                // Opening only tests that the file is readable;
                                // GetRADecFromPlateSolve parses its contents.
                                StreamReader rf = new StreamReader(s);
                                PlateSolveState = 0;
                                rf.Close();
                                res = 1;
                            }
                            catch
                            {
                                res = 0;
                            }
                            return res;
                        }
                        // With no .apm file and no process object, the solve can't finish, so -5
                        // ends it. Otherwise 0 keeps the caller polling.
                        if (prc1 == null)
                        {
                            PlateSolveState = 0;
                            res = -5;
                            return res;
                        }
                        res = 0;
                        return res;
                    }
                }
                // Reached when the state is neither 0 nor 1, or when a solver reported a state not
                // listed above; the state is reset and 0 returned.
                PlateSolveState = 0;
                res = 0;
            }
            return res;
        }

        /// <summary>
        /// Returns true once the exposure for the active camera type has finished or timed out, and
        /// false when the caller should poll again. Each timeout is measured from CaptureStartTime,
        /// which DoExposure sets when the exposure starts.
        /// </summary>
        private bool DoSaveImage(string s2, double ExpTime)
        {
            if (mCamera != null) // old CamEng
            {
                // On the CamEng path, the image is written to s2 once ImageReady is set. An
                // exception during the save is logged and true is still returned, so the caller
                // moves on.
                if (mCamera.ImageReady)
                {
                    try
                    {
                        mCamera.SaveImage(s2);
                    }
                    catch (Exception ex) { FileDeleteExeption(ex); }
                    return true;
                }
                else return false;
            }
            else if (SGPCam)
            {
                // On the SGP path, the image counts as done when the target file exists or the
                // client reports image ready. There is no time limit here, so the caller polls
                // until one of these becomes true.
                if ((File.Exists(s2) || SGPClientCameraNS.SGPClientCamera.SGPCameraState ==
                    SGPClientCameraNS.SGPClientCamera.CameraStates.cameraImageReady)
                    || SGPClientCameraNS.SGPClientCamera.SGPCameraState ==
                    SGPClientCameraNS.SGPClientCamera.CameraStates.cameraImageReady)
                {
                    return true;
                }
                return false;
            }
            else if (ACam)
            {
                // Wait some amount of time to give the Nikon a chance to startup after last long frame
                Thread.Sleep(150);
                int G4;
                // The AstroArt path blocks the calling thread. It returns false while the status
                // is 163; otherwise it sends the save command, loops until the status reads 161,
                // then waits for the file's write time.
                G4 = Cymera.AArtDll.AstroartRemote(12, "");  //Get High Level Status
                if (G4 == 163) //AstroArt is busy
                    return false;

                Thread.Sleep(200);

                string str1 = "Image.Save(\"" + // write the moved and rotated fits file
                    s2 + "\")\r\n";
                // CaptureStartTime is stamped again just before the save. The write-time test
                // below then accepts only a file written after this point, and the time limit
                // counts from the save rather than from the exposure start.
                CaptureStartTime = DateTime.Now;
                try
                {
                    Cymera.AArtDll.AstroartRemote(PastOrLoadStart, str1);
                }
                catch (Exception ex) { FileDeleteExeption(ex); }
                // This status loop has no time limit of its own; it checks every 100 ms until
                // AstroArt returns 161.
                do
                {
                    G4 = Cymera.AArtDll.AstroartRemote(12, "");  //Get High Level Status
                    Thread.Sleep(100);
                } while (G4 != 161);
                Thread.Sleep(200);  // give Pharlap/Windows a chance to get the disk file
                while (true)
                {
                    // Ticks run at 10,000,000 per second, so the limit is 5 s plus the exposure
                    // box value plus CamTimeout seconds. For example, a 30 s exposure with
                    // CamTimeout 10 gives 45 s.
                    if (DateTime.Now.Ticks - CaptureStartTime.Ticks > 50000000m
                        + NUDExposure.Value * 10000000m
                        + (decimal)(cfg.CamTimeout * 10000000))
                    {
                        BadCapture = true;
                        MyUtils.MyUtil.MessageBoxShow("Timeout waiting for AstroArt Image file",
                        "What do you think is wrong?", 8);
                        break;
                    }
                    try
                    {
                        // A missing file reports a write time far in the past, so the loop keeps
                        // waiting. BadCapture is set false as soon as a new enough write time is
                        // seen.
                        if (File.GetLastWriteTime(s2).Ticks >= CaptureStartTime.Ticks)
                        {
                            BadCapture = false;
                            break;
                        }
                    }
                    catch (Exception ex) { FileDeleteExeption(ex); }
                    Thread.Sleep(100);
                }
                // Returns true after both success and timeout; BadCapture is what tells the two
                // outcomes apart.
                return true;
            }
            else if (NCam)
            {
                string s3 = s2;
                if (File.Exists(s3))
                {
                    return true;
                }
                // Nebulosity's limit uses ExpTime rather than the exposure box: ExpTime 60 with
                // CamTimeout 10 gives 75 s. On timeout it warns the user and returns true, so the
                // caller stops waiting even though no file appeared.
                if (DateTime.Now.Ticks - CaptureStartTime.Ticks > ExpTime * 10000000.0d + 50000000.0d + cfg.CamTimeout * 10000000.0d)
                {
                    MyUtils.MyUtil.MessageBoxShow("A new image from Nebulosity didn't appear in the CymeRa Folder.\r\nPerhaps Nebulosity is not in the \"Listen\" mode." +
                        "\r\nTo put Nebulosity in the \"Listen\" mode, Run the script called \"ListenCymera.neb\" from Nebulosity." +
                        "", "Nebulosity not \"Listening...\"", 8);
                    return true;
                }
                else return false;
            }
            else // for NINA, Sharpcap, EKOS, and httpCam
                if (httpCam || DSSCam)
            {
                // ImageReady is cleared once consumed so the next exposure starts fresh. An error
                // still counts as finished and is only logged. A null httpCamera falls through to
                // the final return true.
                if (httpCamera != null)
                {
                    if (httpCamera.ImageReady) // we have an image you dummy
                    {
                        if (httpCamera.ErrorNum != 0) WriteScriptLog("Error taking exposure using httpCamera! Err=" + httpCamera.ErrorNum);
                        else WriteScriptLog("Finished writing exposure file!");
                        WriteScriptLog("Finished writing exposure file!!");
                        httpCamera.ImageReady = false;
                        return true;
                    }
                    else
                    {
                        // This uses the same 5 s + exposure + CamTimeout limit as the AstroArt
                        // path. Past the limit it sets BadCapture but still returns false, leaving
                        // the decision to stop to the caller.
                        if (DateTime.Now.Ticks - CaptureStartTime.Ticks > 50000000m
                            + NUDExposure.Value * 10000000m
                            + (decimal)(cfg.CamTimeout * 10000000))
                        {
                            BadCapture = true;
                            MyUtils.MyUtil.MessageBoxShow("Timeout waiting for httpCamera Image file",
                             "What do you think is wrong?", 8);
                        }
                        return false;
                    }
                }
            }
            else if (IPCam) // new V206f
            {
                if (IPCamera != null)
                {
                    // The IP camera counts as done only when the exposing bit is clear, GotImage
                    // is set, and either the image-ready bit is set or the client is local.
                    // GotImage is cleared so a later poll can't reuse this image. An error bit
                    // still yields true after logging.
                    if ((IPCamera.CameraStatus
                        & IPCameraClientNS.IPCameraClient.CameraStates.cameraExposing) == 0 // done exposing
                        && IPCamera.GotImage        // and have an image file
                        && (((int)IPCamera.CameraStatus & (int)IPCameraClientNS.IPCameraClient.CameraStates.cameraImageReady) > 0 ||
                        IPCameraClientNS.IPCameraClient.IsLocal))       // and its ready for us
                    {
                        IPCamera.GotImage = false;
                        if (((int)IPCamera.CameraStatus &
                            (int)IPCameraClientNS.IPCameraClient.CameraStates.cameraError) > 0) //then there was an error
                        {
                            WriteScriptLog("Error taking exposure using IPCamera! Err="
                                + IPCameraClientNS.IPCameraClient.CameraStateToString(IPCamera.CameraStatus));
                            ConsoleWriteLine("Error taking exposure using IPCamera! Err="
                                + IPCameraClientNS.IPCameraClient.CameraStateToString(IPCamera.CameraStatus));
                        }
                        else
                        {
                            WriteScriptLog("Finished writing IPCamera exposure file!");
                            ConsoleWriteLine("Finished writing IPCamera exposure file..");
                        }
                        return true;
                    }
                    else
                    {
                        if (DateTime.Now.Ticks - CaptureStartTime.Ticks > 50000000m
                            + NUDExposure.Value * 10000000m
                            + (decimal)(cfg.CamTimeout * 10000000))
                        {
                            BadCapture = true;
                            MyUtils.MyUtil.MessageBoxShow("Timeout waiting for IPCamera Image file",
                             "What do you think is wrong?", 8);
                        }
                        return false;
                    }
                }
            }
            // Any other camera type, and an http or IP client that is null, counts as finished.
            return true;
        }

        /// <summary>
        /// Parses the four sub-frame boxes into the offset and size fields. If one box fails to
        /// parse, fields parsed before it keep their new values, later ones keep their old values,
        /// and a message asks the user to correct the boxes.
        /// </summary>
        private void ReadSubFrameFromTextBoxes()
        {
            try
            {
                SubFrameOffsetX = (float)Convert.ToSingle(TBOffsetX.Text.ToString());
                SubFrameOffsetY = (float)Convert.ToSingle(TBOffsetY.Text.ToString());
                SubFrameWidthX = (float)Convert.ToSingle(TBWidthX.Text.ToString());
                SubFrameHeightY = (float)Convert.ToSingle(TBHeightY.Text.ToString());
            }
            catch (Exception Ex)
            {
                MyUtils.MyUtil.MessageBoxShow("Couldn't Convert SubFrame Data from TextBoxes, please fix! Err=" + Ex.Message, "Uh Oh", 8);
            }
        }

        /// <summary>
        /// Builds a SkyView request for a Digitized Sky Survey image centred on the telescope. Each
        /// pixel count is the field in arcseconds divided by Arcsec: CamFOVX 60 gives 3600 / 1.7028
        /// ≈ 2114.2, rounded to 2114.
        /// </summary>
        private string GetDSSURL()
        {
            // make numeric entries and convert from radians to degrees.
            double Arcsec = 1.7028;
            double Width = cfg.CamFOVX * 60d / Arcsec;
            double Height = cfg.CamFOVY * 60d / Arcsec;

            Width = Math.Round(Width);
            Height = Math.Round(Height);

            double MyDec = mTelCon.CurDec, MyRA = mTelCon.CurRa;
            // The current position is passed through UnCookFromNowTo2000, converted from radians
            // to degrees, and rounded to six decimal places for the position parameter.
            MyUtils.MyUtil.UnCookFromNowTo2000(MyRA, MyDec, ref MyRA, ref MyDec);
            MyRA = MyRA * 57.29577951308; MyDec = MyDec * 57.29577951308;

            MyRA = Math.Round(MyRA, 6);
            MyDec = Math.Round(MyDec, 6);
            // The two URLs differ only in the Return parameter: JPEG when CBUseJPG is ticked, FITS
            // otherwise.
            if (CBUseJPG.Checked)
            {
                // "SKYVIEW - Query Form" https://skyview.gsfc.nasa.gov/current/cgi/query.pl 
                //works - jpeg, no message banner across top...
                return "https://skyview.gsfc.nasa.gov/cgi-bin/images?" +
                    "Survey=digitized+sky+survey" +
                    "&Pixels=" + Width.ToString() + "," + Height.ToString() +
                    "&position=" + MyRA.ToString() + "," + MyDec.ToString() +
                    "&Return=JPEG";
            }
            else       // using FITS file format
            {
                // works w/o message banner
                return "https://skyview.gsfc.nasa.gov/cgi-bin/images?" +
                    "Survey=digitized+sky+survey" +
                    "&Pixels=" + Width.ToString() + "," + Height.ToString() +
                    "&position=" + MyRA.ToString() + "," + MyDec.ToString() +
                    "&Return=FITS";
            }
        }

        ///<summary>DoExposure: expose</summary>
        private bool DoExposure(double ExposureLength, string FileName, int BinXy)
        {
            // The shared command string is cleared and CaptureStartTime stamped before any camera
            // branch runs, so DoSaveImage's limits count from here.
            DoExposureTempString = "";
            CaptureStartTime = DateTime.Now;
            ReadSubFrameFromTextBoxes(); // make local SubFrame copies just before the distributed exposure...
            try
            {
                // Old images are removed first so that an existence check on FileName can't find
                // the previous image. A failed delete of the data-folder copy is ignored.
                if (File.Exists(MyUtils.CNST.DataPath + FitsFileNameStr))
                {
                    File.Delete(MyUtils.CNST.DataPath + FitsFileNameStr);
                }
            }
            catch (Exception) { };
            if (File.Exists(FileName))
                File.Delete(FileName);      // it shouldn't exist, but it might...
            if (mCamera != null)
            {
                // old CamEng
                if (CBUseSubFrame.Checked)
                {
                    // CamEng gets the parsed sub-frame values, or zeros for a full frame. A false
                    // from Expose ends the method with false.
                    if (!mCamera.Expose(ExposureLength, 1, -1, SubFrameOffsetX, SubFrameOffsetY,
                    SubFrameWidthX, SubFrameHeightY, BinXy)) return false;
                }
                else if (!mCamera.Expose(ExposureLength, 1, -1, 0.0f, 0.0f, 0.0f, 0.0f, BinXy)) return false;
            }
            else if (SGPCam)
            {
                // Reconnects when SGP reports not connected or an error, or when SGPCamConnected
                // is false. A failed reconnect returns false before any image is requested.
                switch (SGPClientCameraNS.SGPClientCamera.GetCamStatus())
                {
                    case SGPClientCameraNS.SGPClientCamera.CameraStates.cameraNotConnected:
                    case SGPClientCameraNS.SGPClientCamera.CameraStates.cameraError:
                        if (!ConnectToSGPCam())
                            return false;
                        break;
                    default:
                        if (!SGPCamConnected)
                        {
                            if (!ConnectToSGPCam())
                                return false;
                        }
                        break;
                }
                // Wait4ImageResponse is set to ImageWaiting before the request is sent. The full
                // frame is sent as offsets 0 and sizes 100, on the same percent scale that
                // DoPlateSolve applies to the sub-frame boxes.
                SGPClientCameraNS.SGPClientCamera.Wait4ImageResponse
                    = SGPClientCameraNS.SGPClientCamera.WaitForImageResults.ImageWaiting;
                         if (CBUseSubFrame.Checked)
                            SGPClientCameraNS.SGPClientCamera.TakeSGPImage((float)ExposureLength, "Light", FileName, null, true,
                              SubFrameOffsetX, SubFrameOffsetY, SubFrameWidthX, SubFrameHeightY);
                else SGPClientCameraNS.SGPClientCamera.TakeSGPImage((float)ExposureLength, "Light", FileName, null, false,
                    0f, 0f, 100f, 100f);
            }
            else if (httpCam || DSSCam)  // either httpCamera and DSSCam always use the same camera by default
            {
                // Clearing ImageReady and ErrorNum removes the previous result, which DoSaveImage
                // and DoPlateSolve both read. The DSS URL is built and printed every time but
                // handed to the camera only for DSSCam. GetImage is raised last, after the file
                // name and URL are in place.
                httpCamera.FileName = FileName;
                httpCamera.ImageReady = false;
                httpCamera.ErrorNum = 0;

                string url = GetDSSURL();
                if (DSSCam) httpCamera.SetURL(url);

                ConsoleWriteLine(url);

                httpCamera.GetImage = true;
            }
            else if (IPCam) // general IPCamera code using IPCamera Sever and Camera... new V206f
            {
                if (IPCamera != null)
                {
                    // IPCamera receives the raw text box strings rather than the parsed SubFrame
                    // fields.
                    if (CBUseSubFrame.Checked)
                    {
                        IPCamera.SetSubFrame(TBOffsetX.Text, TBOffsetY.Text, TBWidthX.Text, TBHeightY.Text);
                    }
                    else
                    {
                        IPCamera.SetSubFrameFull();
                    }
                    IPCamera.StartExposure(FileName, ExposureLength, false, BinXy);
                }
            }
            else if (ACam)
            {
                // AstroArt receives a two-line script that starts the exposure with ExposureLength
                // and then waits for it.
                DoExposureTempString = "Camera.Start(" + ExposureLength.ToString() + ")\r\n";
                DoExposureTempString += "Camera.Wait\r\n";
                 Cymera.AArtDll.AstroartRemote(PastOrLoadStart, DoExposureTempString);    // send exposure command to AstroArt allow AstroArt to wait for exposure
            }
            else if (NCam)
            {
                // Nebulosity is driven by copying /NEB commands to the clipboard one at a time
                // with 150 ms gaps. The order is: directory, binning, duration, directory again,
                // then CaptureSingle with the bare file name.
                if (File.Exists(FileName))
                    File.Delete(FileName);      // it shouldn't exist, but I'm going to get rid of it if it did
                string s1 = MyUtils.MyUtil.GetPathFromFilename(FileName); // set directory to put image in 
                s1 = "/NEB SetDirectory " + s1 + "\\\r\n";
                MyUtils.MyClipboard.CopyToClipboard(s1); // copies command to control+V into Nebulosity, each time a "longframe" protocol is used.
                Thread.Sleep(150);
                int kk = BinXy;
                // Binning 1 is sent as 0; any other value passes through, so 2 stays 2.
                if (kk == 1) kk = 0; // set binning = cfg.CamBinMode   
                DoExposureTempString = "/NEB SetBinning " + kk.ToString() + "\r\n";
                MyUtils.MyClipboard.CopyToClipboard(DoExposureTempString);
                Thread.Sleep(150);
                // Duration is in seconds when bit 1 of Option3Bits is set, otherwise in
                // milliseconds, so 2.5 s is sent as either 2.5 or 2500.
                if ((cfg.Option3Bits & 1) != 0) DoExposureTempString = "/NEB SetDuration " + ExposureLength.ToString() + "\r\n";
                else DoExposureTempString = "/NEB SetDuration " + (ExposureLength * 1000.0).ToString() + "\r\n";

                MyUtils.MyClipboard.CopyToClipboard(DoExposureTempString); // set duration = NUDEXposure.value
                Thread.Sleep(150);
                MyUtils.MyClipboard.CopyToClipboard(s1); // copies command to control+V into Nebulosity, each time a "longframe" protocol is used.
                Thread.Sleep(150);
                string s2 = MyUtils.MyUtil.GetFileFromPath(FileName);
                DoExposureTempString = "/NEB CaptureSingle " + s2 + "\r\n";  // /NEB CaptureSingle initiates an exposure
                MyUtils.MyClipboard.CopyToClipboard(DoExposureTempString);
                Thread.Sleep(150);
            }
            // Every other path, including a null IPCamera, returns true; only the CamEng and SGP
            // branches can return false.
            return true;
        }
        /// <summary>
        /// Stops the script and returns it to its first line. Pan totals and panning flags are
        /// cleared, the script box becomes editable again and all lines are drawn normally.
        /// </summary>
        private void Rewind()
        {
            TotalRelDe = TotalRelRa = 0.0;
            mTelCon.scScriptPanning = false;
            IsNotFirstPanLoop = false;
            ScriptRunning = false;
            TBScriptFile.ReadOnly = false;
            LinePtr = 0;
            mTelCon.RADecSetpoint2Here(11);             // set command to do a goto
            TBScriptFile.MakeAllNormalLines();
        }

        /// <summary>
        /// Reads the solution from astrometry or PS3. FitsPSRA and FitsPSDec start at -999 and hold
        /// that value whenever no solution is converted.
        /// </summary>
        private bool GetRADecFromPlateSolveDll()
        {
            FitsPSRA = FitsPSDec = -999.0;
            // On Linux, unless ForcePlateSolve3 is set, the astrometry solver is read and state 3
            // means solved, as in DoPlateSolve. While waiting, a running counter is written to the
            // console.
            if (!ForcePlateSolve3 && MyUtils.MyUtil.IsLinux)
            {
                if (astrometry.GetSolvingState() != 3)
                {
                    Console.Write(" " + GRACnt++);
                    return false;
                }
                else
                {
                    try
                    {
                        ConsoleWriteLine("Getting Platesove Data from astrometry.....");
                        double RA = astrometry.CoorPS.HrAz;
                        double Dec = astrometry.CoorPS.DecAlt;
                        // PlateSolveCameraAngle is kept in radians on all three solver paths;
                        // astrometry reports degrees, so it is converted here.
                        mTelCon.PlateSolveCameraAngle = astrometry.SolvedAngle * 0.01745329251994;   // degrees to radians
                        TelControlns.Coordinates MyCoor = new TelControlns.Coordinates();
                        MyCoor.HrAz = RA;
                        MyCoor.DecAlt = Dec;
                        if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("ResultFromPlateSolve3 J2000:  RA=" + MyUtils.ToStrings.Rads2Time(MyCoor.HrAz, 0) 
                            + " Dec=" + MyUtils.ToStrings.Rads2Degs(MyCoor.DecAlt, 0));
                        DateTime epoch = new System.DateTime(2000, 1, 1);
                        DateTime now;
                        now = DateTime.Now;
                        // The solver gives J2000 coordinates. Precession to now, then nutation and
                        // aberration, turn them into current-epoch values, with MyCoor passed as
                        // both source and target.
                        MyUtils.MyUtil.Precess(MyCoor, MyCoor, epoch, now);
                        MyUtils.MyUtil.Nutate(MyCoor, TelControlns.TelControl.CenturiesSince);
                        MyUtils.MyUtil.Aberrate(MyCoor, TelControlns.TelControl.CenturiesSince);
                        FitsPSRA = MyCoor.HrAz;
                        FitsPSDec = MyCoor.DecAlt;
                        if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("ResultFromPlateSolve3 JNow:  RA=" + MyUtils.ToStrings.Rads2Time(MyCoor.HrAz, 0) 
                            + " Dec=" + MyUtils.ToStrings.Rads2Degs(MyCoor.DecAlt, 0));

                        //The solved parameters are displayed in the 'Info' box separated with a space as "MyParameter = MyValue"
                        mTelCon.ASCOMInitString = "";
                        // The summary uses the solver's J2000 values, not the converted MyCoor. RA
                        // × 12/π gives hours and Dec × 180/π gives degrees, so 1.5708 rad reads as
                        // 6 h RA or 90° Dec.
                        mTelCon.ASCOMInitString = 
                            "SolvedRA=" + Math.Round(astrometry.CoorPS.HrAz * 3.8197186342054, 6);
                        mTelCon.ASCOMInitString +=
                            " SolvedDec=" + Math.Round(astrometry.CoorPS.DecAlt * 57.29577951308, 5);
                        mTelCon.ASCOMInitString +=
                            " SolvedFOVX=" + Math.Round(astrometry.SolvedFOVX, 1);     // already arc minutes
                        mTelCon.ASCOMInitString +=
                            " SolvedFOVY=" + Math.Round(astrometry.SolvedFOVY, 1);
                        mTelCon.ASCOMInitString +=
                            " RotatorAngle=" + Math.Round(astrometry.SolvedAngle, 2);     // already degrees
                        mTelCon.ASCOMInitString +=
                            " ExtractedStars=" + (astrometry.SolvedStarsExtracted * 1.0);
                        mTelCon.ASCOMInitString +=
                            " MatchedStars=" + (astrometry.SolvedStarsMatched * 1.0);
                        mTelCon.ASCOMInitString +=
                            " ImageScale=" + Math.Round(astrometry.SolvedImageScale * 1.0, 3);
                        mTelCon.ASCOMInitString += " AverageStarDiameter=0";
                        mTelCon.ASCOMInitString += " Elongation=0";
                        mTelCon.ASCOMInitString +=
                            " TimeToSolve=" + Math.Round(astrometry.TimeToSolve * 1.0, 1);
                        if (astrometry.PossibleFalseSolve > 0)
                            mTelCon.ASCOMInitString += " Possible False Solve!";
                        ConsoleWriteLine("Done Getting Platesove Data from astrometry.....");
                    }
                    catch (Exception ex)
                    {
                        ConsoleWriteLine("Exception Getting Data from AStrometry. Ex=" + ex.Message);
                        return false;
                    }
                    return true;
                }
            }

            // else PHD2 Solver version starts here..
            if (PS3.GetSolvingState() != 1)
            {
                return false;
            }

            try
            {
                double RA = PS3.CoorPS.HrAz;
                double Dec = PS3.CoorPS.DecAlt;
                // PS3's angle is stored unchanged and shown × 180/π in the summary, so it is
                // handled as radians.
                mTelCon.PlateSolveCameraAngle = PS3.rotAngle;
                TelControlns.Coordinates MyCoor = new TelControlns.Coordinates();
                MyCoor.HrAz = RA; MyCoor.DecAlt = Dec;
                if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("ResultFromPlateSolve3 J2000:  RA=" + MyUtils.ToStrings.Rads2Time(MyCoor.HrAz, 0)
                    + " Dec=" + MyUtils.ToStrings.Rads2Degs(MyCoor.DecAlt, 0));
                DateTime epoch = new System.DateTime(2000, 1, 1);
                DateTime now;
                now = System.DateTime.Now;

                if (IPCam) // new V206f
                {
                    MyUtils.MyUtil.Precess(MyCoor, MyCoor, epoch, now);
                    MyUtils.MyUtil.Nutate(MyCoor, TelControlns.TelControl.CenturiesSince);
                    MyUtils.MyUtil.Aberrate(MyCoor, TelControlns.TelControl.CenturiesSince);
                }
                else
                {
                    MyUtils.MyUtil.Precess(MyCoor, MyCoor, epoch, now);
                    MyUtils.MyUtil.Nutate(MyCoor, TelControlns.TelControl.CenturiesSince);
                    MyUtils.MyUtil.Aberrate(MyCoor, TelControlns.TelControl.CenturiesSince);
                }
                FitsPSRA = MyCoor.HrAz;
                FitsPSDec = MyCoor.DecAlt;
                if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("ResultFromPlateSolve3 JNow:  RA=" + MyUtils.ToStrings.Rads2Time(MyCoor.HrAz, 0)
                    + " Dec=" + MyUtils.ToStrings.Rads2Degs(MyCoor.DecAlt, 0));

                //The solved parameters are displayed in the 'Info' box separated with a space as "MyParameter = MyValue"
                mTelCon.ASCOMInitString = "";
                mTelCon.ASCOMInitString = "SolvedRA=" + Math.Round(PS3.CoorPS.HrAz * 3.8197186342054, 6);
                mTelCon.ASCOMInitString +=
                    " SolvedDec=" + Math.Round(PS3.CoorPS.DecAlt * 57.29577951308, 5);
                mTelCon.ASCOMInitString +=
                    " SolvedFOVX=" + Math.Round(PS3.SolvedFOVX * 3437.7467707849, 1);
                mTelCon.ASCOMInitString +=
                    " SolvedFOVY=" + Math.Round(PS3.SolvedFOVY * 3437.7467707849, 1);
                mTelCon.ASCOMInitString +=
                    " RotatorAngle=" + Math.Round(PS3.rotAngle * 57.29577951308, 2);
                mTelCon.ASCOMInitString +=
                    " ExtractedStars=" + (PS3.ExtractedStars * 1.0);
                mTelCon.ASCOMInitString +=
                    " MatchedStars=" + (PS3.MatchedStars * 1.0);
                mTelCon.ASCOMInitString +=
                    " ImageScale=" + Math.Round(PS3.ImageScale * 1.0, 3);
                mTelCon.ASCOMInitString +=
                    " AverageStarDiameter=" + Math.Round(PS3.AvgStarDiam * 1.0, 2);
                mTelCon.ASCOMInitString +=
                    " Elongation=" + Math.Round(PS3.Elongation * 1.0, 3);
                mTelCon.ASCOMInitString +=
                    " TimeToSolve=" + Math.Round(PS3.TimeToSolve * 1.0, 1);
                if (PS3.PossibleFalseSolve > 0) mTelCon.ASCOMInitString += " Possible False Solve!";
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads PlateSolve2's result by replacing the last three characters of FitsFileName with
        /// apm, so image.fit becomes image.apm. Names shorter than five characters return false.
        /// </summary>
        private bool GetRADecFromPlateSolve(string FitsFileName)
        {
            FitsPSRA = FitsPSDec = -999.0;
            if (FitsFileName.Length < 5) return false;
            FitsFileName = FitsFileName.Substring(0, FitsFileName.Length - 3);
            FitsFileName = FitsFileName + "apm";
            int i = 0;
            StreamReader rf = null;
            // Retries the open every 250 ms. The 241st failure returns false, which is about 60 s
            // in all.
            do
            {
                try
                {
                    Thread.Sleep(250);
                    i++;
                    rf = new StreamReader(FitsFileName);
                }
                catch
                {
                    if (i > 240)
                    {
                        return false;
                    }
                    continue;
                }
                break;
            } while (i <= 242);
            try
            {
                // The first line holds RA, Dec and a solved flag, separated by spaces or commas.
                // Anything other than "1" in the third field means no solution. A line with fewer
                // than three fields, or an empty file, throws into the outer catch and also gives
                // false.
                string s = rf.ReadLine();
                string s2 = rf.ReadLine();
                rf.Close();
                string delimStr = " ,";
                char[] delimiter = delimStr.ToCharArray();
                string[] split = null;
                split = s.Split(delimiter);
                int n = split.GetLength(0);
                if (n < 1) return false;
                if (split[2] != "1") return false; // not solved= "0"
                
                double MyPSRA = MyUtils.MyUtil.MyConvertToDouble(split[0]);
                double MyRot = 0.0;
                double MyPSDec = MyUtils.MyUtil.MyConvertToDouble(split[1]);
                // The second line's second field is a rotation in degrees, converted to radians
                // and stored as 2π minus that value: 30° → 0.5236 → 5.7596 rad. A missing second
                // line, or any exception here, sets the angle to -0.001. A line with only one
                // field leaves the angle unchanged.
                try
                {
                    split = s2.Split(delimiter);
                    n = split.GetLength(0);
                    if (n > 1)
                    {
                        MyRot = MyUtils.MyUtil.MyConvertToDouble(split[1]);
                        MyRot *= 0.01745329251994;
                        MyRot = 6.28318530718 - MyRot;
                        mTelCon.PlateSolveCameraAngle = MyRot;
                    }
                }
                catch
                {
                    MyRot = -.001;
                    mTelCon.PlateSolveCameraAngle = MyRot;
                }
                TelControlns.Coordinates MyCoor = new TelControlns.Coordinates();
                MyCoor.HrAz = MyPSRA; MyCoor.DecAlt = MyPSDec; 
                if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("ResultFromPlateSolve J2000:  RA=" + MyUtils.ToStrings.Rads2Time(MyCoor.HrAz, 0) 
                    + " Dec=" + MyUtils.ToStrings.Rads2Degs(MyCoor.DecAlt, 0));
                // This summary is built before precession, so it shows J2000 values, and it holds
                // only RA, Dec and the angle.
                mTelCon.ASCOMInitString = "";
                mTelCon.ASCOMInitString += "SolvedRA=" + Math.Round(MyCoor.HrAz * 3.8197186342054, 6);
                mTelCon.ASCOMInitString += " SolvedDec=" + Math.Round(MyCoor.DecAlt * 57.29577951308, 5);
                mTelCon.ASCOMInitString += " RotatorAngle=" + Math.Round(mTelCon.PlateSolveCameraAngle * 57.29577951308, 2);
                DateTime epoch = new System.DateTime(2000, 1, 1);
                DateTime now;
                now = System.DateTime.Now;

                MyUtils.MyUtil.Precess(MyCoor, MyCoor, epoch, now);
                MyUtils.MyUtil.Nutate(MyCoor, TelControlns.TelControl.CenturiesSince);
                MyUtils.MyUtil.Aberrate(MyCoor, TelControlns.TelControl.CenturiesSince);
                FitsPSRA = MyCoor.HrAz;
                FitsPSDec = MyCoor.DecAlt;
                if ((cfg.OptionBits & 8192) != 0) MyUtils.MyUtil.AddDebugLine("ResultFromPlateSolve with Precession:  RA=" + MyUtils.ToStrings.Rads2Time(MyCoor.HrAz, 0) 
                    + " Dec=" + MyUtils.ToStrings.Rads2Degs(MyCoor.DecAlt, 0));
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens HelpScript.rtf from the help folder, passing mTelCon.AllRed, and shows the window
        /// only when the file is valid.
        /// </summary>
        private void BTHelp_Click(object sender, EventArgs e)
        {
            Cymera.DisplayHelp scriptHelp = new Cymera.DisplayHelp(
                MyUtils.CNST.HelpFilePath + "HelpScript.rtf", "CymeRa Telescope Driver Script Help...",
                mTelCon.AllRed);
            if (scriptHelp.ValidFile) scriptHelp.Show();
        }

        /// <summary>
        /// Panning is stopped before the form closes.
        /// </summary>
        private void BTCancel_Click(object sender, EventArgs e)
        {
            mTelCon.scScriptPanning = false;
            Close();
        }

        /// <summary>
        /// Shutdown order: stop the TCP focuser, drop the camera references, call SaveJunk, stop
        /// panning and reset the setpoint, close the solver windows with ReallyClose set first,
        /// save the window position, then disconnect the focuser.
        /// </summary>
        private void Script_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (TCPFocuser != null)
            {
                TCPFocuser.KillMe = true;
            }
           if (MCam) mCamera = null;
            if (SGPCam)
            {
                SGPCamera = null;
            }
            SaveJunk();
            mTelCon.scScriptPanning = false;
            mTelCon.RADecSetpoint2Here(12); // this is hera 2 rad de.  Call it after setting actual values...			
            WindowOn = false;
            if (PS3 != null)
            {
                PS3.ReallyClose = true;
                PS3.Close();
            }
            if (astrometry != null)
            {
                astrometry.ReallyClose = true;
                astrometry.Close();
            }
            SaveWindowLocation();
            if (mTelCon.AFocuser != null)
            {
                // The focuser disconnect is skipped when ASCOM isn't installed; FocuserName is
                // reset in either case.
                if(!TelControlns.TelControl.ASCOMNotInstalled)
                {
                    mTelCon.DisconnectFocuser("Closing Script Window");
                }
            }
            FocuserName = "NoFocuser";
        }

 
        private void BTPause_Click(object sender, EventArgs e)
        {
            PauseP();
        }
 
        /// <summary>
        /// Pauses without rewinding: LinePtr is kept, panning stops, and IsNotFirstPanLoop is
        /// cleared as Rewind also does. UnPauseIt is cleared alongside setting ScriptPaused.
        /// </summary>
        private void PauseP()
        {
            UnPauseIt = false;
            ScriptPaused = true;
            mTelCon.scScriptPanning = false;
            mTelCon.RADecSetpoint2Here(13);
            IsNotFirstPanLoop = false;
        }
   
    }
}
