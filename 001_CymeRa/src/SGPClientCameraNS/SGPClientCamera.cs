/*
 * Drives a camera through an HTTP server at uriBase: it lists device names, connects one, reads
 * state and properties, and starts exposures. Replies are read by substring and index checks
 * rather than by a JSON parser. GetEnumdevices fills CameraDevices, which SgConnectCamera needs.
 * GetCameraProperties fills the frame size, subframe flag and gain/ISO lists that TakeSGPImage
 * uses. TakeSGPImage builds the static img, posts it through TakeImage, then starts Wait4Image on
 * its own thread. That thread polls for the image file and publishes Wait4ImageResponse, and Inw4i
 * and Wait4ImageBreak let a new exposure stop a watcher that is still running.
 */
using System;
using System.Threading;
using Console = System.Console;
using System.Windows.Forms;
using System.IO;
using System.Security.Policy;
using SRSLib;
using MyUtils;



namespace SGPClientCameraNS
{
    class SGPClientCamera
    {
        /// <summary>
        /// Base address for each request; GetImagePath builds its client without it and puts this
        /// prefix into the resource instead.
        /// </summary>
        private static string uriBase = "http://localhost:59590/";
        /// <summary>
        /// Thread running Wait4Image, replaced on every exposure that the server accepts.
        /// </summary>
        private static Thread Wait4ImageThread;
        /// <summary>
        /// Last image request built by TakeSGPImage; Wait4Image reads its ExposureLength and Path
        /// from the other thread.
        /// </summary>
        private static SgImage img;
        private static long GetPropsStartTime;

        internal enum CameraCommands
        {
            NoCommand,
            SgAbortImage,
            SgCaptureGuiderImage,
            SgCaptureImage,
            SgGetCameraProps,
            SgGetDeviceStatus,
            SgGetFilterPosition,
            SgGetFocuserPosition,
            SgGetGuiderImage,
            SgGetGuiderInfo,
            SgGetImagePath,
            SgGetTelescopePosition,
            SgSendGuidePulse,
            SgSetFilterPosition,
            SgSetFocuserPosition,
            SgSlewTelescope,
            SgConnectDevice,
            SgDisconnectDevice
        };

        internal string SGPLastCommandSent = "";
        internal string SGPMessageFromCamera = "";
        internal bool SGPSupportsSubframe = false;
        internal bool SGPCommandSuccessful = false;
        /// <summary>
        /// Wait4Image turns this into milliseconds of grace after the exposure ends, e.g. 10.1 s
        /// becomes 10100 ms.
        /// </summary>
        internal static double DownloadTime = 10.1;// time in seconds to download a full frame image
        /// <summary>
        /// Holds DateTime ticks taken just before the image request is posted.
        /// </summary>
        internal static long ImageStartTime = 0;  // time the image was started
        /// <summary>
        /// True while a Wait4Image thread runs; TakeSGPImage spins on it before starting another
        /// watcher.
        /// </summary>
        private static bool Inw4i = false;
        /// <summary>
        /// Raised by TakeSGPImage to make a running watcher leave its poll loop, and lowered again
        /// once that watcher has ended.
        /// </summary>
        private static bool Wait4ImageBreak = false;
        /// <summary>
        /// Result written by Wait4Image for other code to poll; it reads ImageWaiting while a
        /// watcher is active.
        /// </summary>
        internal static WaitForImageResults Wait4ImageResponse = WaitForImageResults.ImageIdle;
        /// <summary>
        /// -1 means the properties have not been read; TakeSGPImage calls GetCameraProperties while
        /// the width is still -1 or lower.
        /// </summary>
        internal static int FrameSizeNoBinningOrSubFrameHeight = -1;
        internal static int FrameSizeNoBinningOrSubFrameWidth = -1;
        /// <summary>
        /// A subframe is sent only when the caller asks for one and this flag, read from the
        /// properties, is true.
        /// </summary>
        internal static bool SupportsSubframe = false;
        internal static CameraStates SGPCameraState = CameraStates.cameraIdle;
        internal int GetImageState = 0;
        internal bool ImageReady = false;
        internal string FileName = "";
        internal int ErrorNum = 0;
        internal int TimeOutSecs = 100;
        internal double CaptureTime = 0;
        internal static float SavedBegY = 0;
        internal static float SavedBegX = 0;
        internal static float SavedLenX = 100;
        internal static float SavedLenY = 100;
        /// <summary>
        /// Divides the full frame size before the subframe percentages are applied, using integer
        /// division.
        /// </summary>
        internal static int Binning = 1;  // global binning that's set with Merlin keypad up and down buttons, the SGP will deal with sub vs full frame
        /// <summary>
        /// Device names from the last successful enumeration; while it is null SgConnectCamera
        /// returns false without sending anything.
        /// </summary>
        internal static string[] CameraDevices = null;
        /// <summary>
        /// Values are distinct powers of two.
        /// </summary>
        internal enum CameraStates { cameraIdle = 1, cameraWaiting = 2, cameraExposing = 4, cameraReading = 8, cameraDownload = 0x10, cameraImageReady = 0x20, cameraError = 0x40, cameraNotConnected = 0x80 }

        /// <summary>
        /// Must equal one of CameraDevices exactly, case included, for SgConnectCamera to send a
        /// connect request.
        /// </summary>
        internal static string CameraName = "Simulator";
        /// <summary>
        /// Last state from GetCamStatus; the failure paths of the connect and property calls also
        /// set it to cameraError.
        /// </summary>
        static internal CameraStates SGPCamState = CameraStates.cameraIdle;
        /// <summary>
        /// Comma-separated gain choices with quotes removed, taken from the properties reply; empty
        /// when the reply has no gain key.
        /// </summary>
        static string GainStrings = "";
        /// <summary>
        /// Same as GainStrings for ISO; TakeSGPImage picks its default ISO from this list.
        /// </summary>
        static string ISOStrings = "";

        private string LogFileNamePathHttpCam = MyUtils.CNST.DataPath + "SGPCamLog.txt";
        
        internal SGPClientCamera()
        {
           
        }

        /// <summary>
        /// Posts enumdevices/Camera, then takes the text between the first "[" and the first "]",
        /// strips quotes and splits it on commas. For example, a reply holding "Devices":["A","B"]
        /// yields {"A","B"}. It returns true whenever "Devices" is present, even if the list was
        /// empty and left unchanged.
        /// </summary>
        internal static bool GetEnumdevices()
        {
            long CurrTicks = System.DateTime.Now.Ticks;
            var client = new RestClient(uriBase);
            RestRequest request = new RestRequest(Method.POST);
            request.Resource = "enumdevices/Camera";
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Accept", "application/json");

            IRestResponse response;
            try
            {
                response = client.Execute(request);
                if (response != null)
                {
                    if (response.Content.IndexOf("Devices") >= 0)
                    {

                        // A reply without "[" gives index -1, so the list would start at 0.
                        int StartofArrayIndex = response.Content.IndexOf("[") + 1;
                        int EndofArrayIndex = response.Content.IndexOf("]");
                        int EndLength = EndofArrayIndex - StartofArrayIndex;
                        // Requires a list that is not empty and ends inside the content. An empty
                        // list leaves CameraDevices unchanged.
                        if (EndLength > 0 && EndLength + StartofArrayIndex < response.Content.Length)
                        {
                            string DeviceNames = response.Content.Substring(StartofArrayIndex, EndLength);
                            // Quotes go before the split so each name can be compared directly
                            // with CameraName; spaces after commas are kept.
                            DeviceNames = DeviceNames.Replace("\"", "");
                            CameraDevices = DeviceNames.Split(',');
                        }
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                // Any exception from the request or the parsing gives false and leaves
                // CameraDevices as it was.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Needs GetEnumdevices to have run first. It searches CameraDevices for CameraName and, on
        /// a match, posts connectdevice/Camera/&lt;name&gt;.
        /// </summary>
        internal static bool  SgConnectCamera()
        {
            bool DeviceFound = false;
            if (CameraDevices != null)
                for (int i = 0; i < CameraDevices.Length; i++)
                {
                    if (CameraName == CameraDevices[i])
                    {
                        DeviceFound = true;
                        break;
                    }
                }
            else
                return false;

            if (DeviceFound)
            {
                long CurrTicks = System.DateTime.Now.Ticks;
                var client = new RestClient(uriBase);
                RestRequest request = new RestRequest(Method.POST);
                request.Resource = "connectdevice/Camera/" + CameraName;
                request.RequestFormat = DataFormat.Json;
                request.AddHeader("Accept", "application/json");

                IRestResponse response;
                try
                {
                    response = client.Execute(request);
                    // As for the properties, "true" near the start of the reply is the success flag.
                    if (response == null || response.Content == null || response.Content.IndexOf("Success") < 0 || response.Content.IndexOf("true") < 5 || response.Content.IndexOf("true") >= 15)
                        return false;
                }
                catch (Exception ex)
                {
                    // Only an exception marks the camera as in error; a reply that fails the check
                    // just returns false.
                    SGPCamState = CameraStates.cameraError;
                    return false;
                }
                return true;
            }
            //Was not a valid device name!  Must enum and grab a good device name as a string for Merlin
            return false;
        }


        // SGP state
        internal static CameraStates GetCamStatus()
        {
            // Posts devicestatus, removes quotes and splits on commas. The first field must name
            // "State" and the second must contain "true". For example,
            // {"State":"INTEGRATING","Success":true} splits into "{State:INTEGRATING" and
            // "Success:true}", giving cameraExposing. Every other outcome, including a null
            // response that throws, records and returns cameraError.
            long CurrTicks = System.DateTime.Now.Ticks;
            var client = new RestClient(uriBase);
            RestRequest request = new RestRequest(Method.POST);
            request.Resource = "devicestatus";
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Accept", "application/json");

            IRestResponse response;
            try
            {
                response = client.Execute(request);
                if (response.Content != null && response.Content.IndexOf("State") >= 0)
                {
                    string content = response.Content.Replace("\"", "");
                    string[] retvals = content.Split(',');
                    if (retvals.Length >= 2)
                    {
                        if (retvals[1].IndexOf("true") >= 0 && retvals[0].IndexOf("State") >= 0)
                        {
                            CameraStates retstate;
                            // Keywords are tested in order and the first substring match wins;
                            // ABORTED, UNKNOWN and any unlisted word all map to cameraError.
                            if ((retvals[0].IndexOf("IDLE") >= 0))
                                retstate = CameraStates.cameraIdle;
                            else if ((retvals[0].IndexOf("INTEGRATING") >= 0))
                                retstate = CameraStates.cameraExposing;
                            else if ((retvals[0].IndexOf("DOWNLOADING") >= 0))
                                retstate = CameraStates.cameraDownload;
                            else if ((retvals[0].IndexOf("READY") >= 0))
                                retstate = CameraStates.cameraImageReady;
                            else if ((retvals[0].IndexOf("BUSY") >= 0))
                                retstate = CameraStates.cameraWaiting;
                            else if ((retvals[0].IndexOf("ABORTED") >= 0))
                                retstate = CameraStates.cameraError;
                            else if ((retvals[0].IndexOf("DISCONNECTED") >= 0))
                                retstate = CameraStates.cameraNotConnected;
                            else if ((retvals[0].IndexOf("UNKNOWN") >= 0))
                                retstate = CameraStates.cameraError;
                            else
                                retstate = CameraStates.cameraError;

                            SGPCamState = retstate;
                            return retstate;
                        }
                        else
                        {
                            SGPCamState = CameraStates.cameraError;
                            return SGPCamState;
                        }
                    }
                    else
                    {
                        SGPCamState = CameraStates.cameraError;
                        return SGPCamState;
                    }
                }
                else
                {
                    SGPCamState = CameraStates.cameraError;
                    return SGPCamState;
                }
            }
            catch (Exception ex)
            {
                SGPCamState = CameraStates.cameraError;
                return SGPCamState;
            }

        }

        /// <summary>
        /// Posts cameraprops and accepts the reply only if it contains "Success" and its first
        /// "true" sits at index 5 to 14. It then reads the pixel counts, the subframe flag and the
        /// gain and ISO lists into the static fields that TakeSGPImage uses.
        /// </summary>
        internal static bool GetCameraProperties()
        {
            GetPropsStartTime = System.DateTime.Now.Ticks;
            var client = new RestClient(uriBase);
            RestRequest request = new RestRequest(Method.POST);
            request.Resource = "cameraprops";
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Accept", "application/json");

            IRestResponse response;
            try
            {
                response = client.Execute(request);
                if (response.Content != null && response.Content.IndexOf("Success")>=0 && response.Content.IndexOf("true") >= 5 && response.Content.IndexOf("true") < 15)
                {
                    string content = response.Content.Replace("\"", "");
                    if (content.IndexOf("true") >= 0)
                    {
                        // Reads the first integer in the text from the key onward; a missing key
                        // makes Substring(-1) throw, which the catch turns into cameraError and
                        // false.
                        var NumPixelsX = (int)MyUtils.MyUtil.Get1stIntFromLine(content.Substring(content.IndexOf("NumPixelsX")));
                        // A zero or negative count keeps the previous frame size.
                        if (NumPixelsX > 0)
                            FrameSizeNoBinningOrSubFrameWidth = NumPixelsX;
                        var NumPixelsY = (int)MyUtils.MyUtil.Get1stIntFromLine(content.Substring(content.IndexOf("NumPixelsY")));
                        if (NumPixelsY > 0)
                            FrameSizeNoBinningOrSubFrameHeight = NumPixelsY;
                        int indx = content.IndexOf("SupportsSubframe");
                        // The key must lie past index 20, and "true" must follow it within 1 to 4
                        // characters. For example, "SupportsSubframe:true" leaves ":true" with
                        // "true" at index 1, so the flag is set.
                        if (indx > 20)
                        {
                            indx += "SupportsSubframe".Length;
                            string subframesupport = content.Substring(indx);
                            // following works only if true any other string will be a false
                            if (subframesupport.IndexOf("true") >0 && subframesupport.IndexOf("true")<5)
                            {
                                SupportsSubframe = true;
                            }
                            else
                            {
                                SupportsSubframe = false;
                            }
                        }
                        // Both list keys are searched in the raw reply, which still has its
                        // quotes, unlike the keys above.
                        int ISOloc = response.Content.IndexOf("IsoValues");
                        int Gainloc = response.Content.IndexOf("GainValues");
                        if (Gainloc > 0)  // contained by Merlin if option for a drop down is shown on View menu, show Gain
                        {
                            
                            // The offset is taken from the raw response, where ':' and '[' follow
                            // the key's closing quote.
                            string gainstr = response.Content.Substring(Gainloc + 12);
                            gainstr = gainstr.Replace("\"", "");
                            int GainArrayindx = gainstr.IndexOf("[");
                            // The "[" must appear within the first 9 characters, and the start
                            // then moves past it. For example, "[Low,High]" gives start 1, end 9
                            // and range 8, so the list is "Low,High". If no "[" is found or the
                            // range is too short, GainStrings keeps its previous value.
                            if (GainArrayindx >= 0 && GainArrayindx < 9)
                            {
                                if(gainstr.Length>1)
                                    GainArrayindx ++;
                                int GainArraylength = gainstr.IndexOf("]");
                                int GainRange = GainArraylength - GainArrayindx;
                                if (GainRange > GainArrayindx)
                                {
                                    string gottenGainstring = gainstr.Substring(GainArrayindx, GainRange);
                                    gottenGainstring = gottenGainstring.Replace("\"", "");
                                    GainStrings=gottenGainstring;
                                }
                            }


                            

                        }
                        else
                        {
                            // A reply without a gain key clears the list, so no gain choices carry
                            // over.
                            GainStrings = "";
                        }
                        if (ISOloc > 0)  // contained by Merlin if option for a drop down is shown on View menu, show ISO
                        {

                            string IsoStr = response.Content.Substring(ISOloc + 12);
                            IsoStr = IsoStr.Replace("\"", "");
                            int ISOArrayindx = IsoStr.IndexOf("[");
                            // Same bracket parse as for gain, except the "[" may lie up to index
                            // 12.
                            if (ISOArrayindx >= 0 && ISOArrayindx < 13)
                            {
                                if(IsoStr.Length>1)
                                    ISOArrayindx ++;
                                int ISOArraylength = IsoStr.IndexOf("]");
                                int ISORange = ISOArraylength - ISOArrayindx;
                                if (ISORange > ISOArrayindx)
                                {
                                    string gottenIsostring = IsoStr.Substring(ISOArrayindx, ISORange);
                                    gottenIsostring = gottenIsostring.Replace("\"", "");
                                    ISOStrings = gottenIsostring;
                                }
                            }

                            
                        }
                        else
                        {
                            ISOStrings = "";
                        }


                        return true;
                    }
                    else
                    {
                        SGPCamState = CameraStates.cameraError;
                        return false;
                    }

                }
            }
            catch
            {
                SGPCamState = CameraStates.cameraError;
                return false;
            }

            return true;

        }

        /// <summary>
        /// Makes sure the frame size is known, deletes any old file at PathName, chooses an ISO,
        /// builds the image request and posts it. It then starts the watcher thread. A true result
        /// means only that the server accepted the request; the image outcome arrives later in
        /// Wait4ImageResponse.
        /// </summary>
        internal static bool TakeSGPImage(float ExposureTime, string FrmType,  string PathName, string ISOValString = "", bool UseSubFrame = false, float SubFrameStartX = 0.0F, float SubFrameStartY = 0.0F, float SubFrameLenX = 100.0F, float SubFrameLenY = 100.0F)
        {

            // have to make sure we know the number of pixels each camera supports
            if (FrameSizeNoBinningOrSubFrameWidth <= -1 )
            {
                if ( !GetCameraProperties())
                {
                    return false;
                }
            }
            //Delete the file
            try
            {
                if (System.IO.File.Exists(PathName))
                {
                    // While the file is locked it waits 100 ms per pass, at most 19 times (about
                    // 1.9 s), and then tries to delete the file anyway.
                    int iter = 20;
                    System.IO.FileInfo fi = new FileInfo(PathName);
                    while (MyUtil.IsFileLocked(fi))
                    {
                        if(--iter <= 0)
                            break;
                        System.Threading.Thread.Sleep(100);
                    }
                    System.IO.File.Delete(PathName);

                }
            }
            catch (Exception ex)
            {
                // A failed check or delete stops here, before any request is sent.
                Console.WriteLine("exception Deleting Old Fits file! Ex=" + ex.Message);
                return false;
            }

            int BeginX = 0;
            int BeginY = 0;
            int Lenx = 0, Leny = 0;
            string ISOVal = null;

            //Make some image parameters
            if (ISOStrings != null && ISOStrings.Length >= 2)
            {
                //there are really settings for iso, let's see what we are given with this command
                if (ISOValString != null && ISOValString.Length >= 2)
                {
                    // A caller value of two or more characters is used as given.
                    ISOVal = ISOValString;
                }
                else
                {
                    //we were passed an incomplete one, let's just select the middle val.  The final fits
                    //header values could be normal, high, low or something else.
                    string[] isomode = ISOStrings.Split(',');
                    if (isomode.Length >= 1)
                    {
                        // Picks the middle entry: "100,200,400,800" has 4 entries, 4/2 = 2, so
                        // "400" is chosen.
                        int WhichISOMode = (int)((isomode.Length) / 2);
                        ISOVal = isomode[WhichISOMode];
                    }
                }
            }
            else
                ISOVal = null;//doesn't seem this camera shoots off ISO modes via its pro software.

            if (UseSubFrame && SupportsSubframe)
            {

                // The percentages are stored in the static Saved fields, so they persist after
                // this call.
                SavedBegX = SubFrameStartX;
                SavedBegY = SubFrameStartY;
                SavedLenX = SubFrameLenX;
                SavedLenY = SubFrameLenY;

                // Percent of the binned frame, in pixels: a width of 4000 with Binning 2 is 2000,
                // so 25% start and 50% length give X = 500 and Width = 1000.
                BeginX = (int)((FrameSizeNoBinningOrSubFrameWidth / Binning) * (SavedBegX / 100.0F));
                BeginY = (int)((FrameSizeNoBinningOrSubFrameHeight / Binning) * (SavedBegY / 100.0F));

                Lenx = (int)((FrameSizeNoBinningOrSubFrameWidth / Binning) * (SavedLenX / 100.0F));
                Leny = (int)((FrameSizeNoBinningOrSubFrameHeight / Binning) * (SavedLenY / 100.0F));
                img = new SgImage
                {
                    BinningMode = Binning,
                    ExposureLength = ExposureTime,
                    FrameType = FrmType,
                    Path = PathName,
                    Iso = ISOVal,
                    UseSubframe = true,
                    X = BeginX,
                    Y = BeginY,
                    Width = Lenx,
                    Height = Leny
                };

            }
            else
            {
                // For a full frame, X, Y, Width and Height stay 0.
                img = new SgImage
                {
                    BinningMode = Binning,
                    ExposureLength = ExposureTime,
                    FrameType = FrmType,
                    Path = PathName,
                    Iso = ISOVal,
                    UseSubframe = false
                };
            }
            ImageStartTime = System.DateTime.Now.Ticks;
            if (TakeImage(img))
            {

                //If a previous wait for image is still running, break it and wait for it to finish before starting a new one
                if (Inw4i)
                {
                    // The old watcher checks this flag only after each pair of 250 ms sleeps, so
                    // this loop can spin for up to about half a second.
                    Wait4ImageBreak = true;
                    while (Inw4i)
                    {
                        // The watcher clears Inw4i as it ends, whatever result it leaves.
                        Wait4ImageResponse = WaitForImageResults.ImageWaiting;
                        System.Threading.Thread.Sleep(15);
                    }
                    Wait4ImageBreak = false;

                }
                // The new watcher reads the img just assigned above.
                Wait4ImageThread = new Thread(Wait4Image);
                Wait4ImageThread.Start();
            }

            else
                return false;
            return true;


        }

        /// <summary>
        /// ImageBreak shares the value 4 with ImageError, so the two compare equal.
        /// </summary>
        internal enum WaitForImageResults { ImageIdle, ImageWaiting, ImageFinished, ImageTimedOut, ImageError, ImageBreak = 4}

        /// <summary>
        /// Polls for the file at img.Path. Each pass sleeps 250 ms twice but takes only 250 from
        /// the countdown, which starts at the exposure length and may fall to minus the download
        /// time. For example, a 30 s exposure with 10100 ms allowed gives up after 161 passes,
        /// about 80 s of waiting.
        /// </summary>
        private static void Wait4Image()
        {
            Inw4i = true;
            Wait4ImageResponse = WaitForImageResults.ImageWaiting;
            float millisSinceExpLenCalced = img.ExposureLength * 1000.0F;
            int DwnLoadTime = (int)(DownloadTime * 1000);
            if (FrameSizeNoBinningOrSubFrameWidth <= 1 || FrameSizeNoBinningOrSubFrameHeight <= 1)
            {
                // With an unknown frame size, a fixed 10 s replaces DownloadTime.
                DwnLoadTime = 10000;
            }
            Console.WriteLine("DownloadTime_mS="+DwnLoadTime);
            try
            {
                while (!File.Exists(img.Path))
                {
                    System.Threading.Thread.Sleep(250);
                    millisSinceExpLenCalced -= 250.0F;
                    if (millisSinceExpLenCalced < (0 - DwnLoadTime))
                    {
                        break;
                        
                    }
                    System.Threading.Thread.Sleep(250);
                    if (Wait4ImageBreak)
                    {
                        //Just set return code to error in an abort image pass and let the Getimagestate code sort out what happens with this return code
                        break;
                    }

                }
                // The timeout test comes first, so a timeout wins over a break raised in the same
                // pass.
                if (millisSinceExpLenCalced < (0 - DwnLoadTime))
                {
                    // means we timed out, no image ever appeared

                    Wait4ImageResponse = WaitForImageResults.ImageTimedOut;

                }
                else if (Wait4ImageBreak)
                {
                    Wait4ImageResponse = WaitForImageResults.ImageError;

                }
                else
                {
                    Wait4ImageResponse = WaitForImageResults.ImageFinished;

                }

            }
            catch (Exception ex)
            {
                if (ex.Message.Length > 9)
                    Wait4ImageResponse = WaitForImageResults.ImageError;
                else
                    Wait4ImageResponse = WaitForImageResults.ImageError;
            }
            // Cleared last, so TakeSGPImage's wait loop ends only after a result has been written.
            Inw4i = false;
        }

        /// <summary>
        /// Posts the SgImage to "image" and treats any "true" in the reply as acceptance; an
        /// exception during the request gives false.
        /// </summary>
        private static bool TakeImage(SgImage img)
        {
            var client = new RestClient(uriBase);
            RestRequest request = new RestRequest(Method.POST);
            request.Resource = "image";
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Accept", "application/json");
            request.AddBody(img);
            IRestResponse response;
            try
            {
                response = client.Execute(request);
            }
            catch (Exception ex)
            {
                
                return false;
            }
            if (response.Content != null)
            {
                if (response.Content.IndexOf("true") >= 0)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Gets imagepath/&lt;receipt&gt; with a client that has no base address, so the full URL
        /// goes into Resource. The reply text itself is taken as the path, with up to about 11
        /// polls of 250 ms for that file to appear, and it is returned when it is non-empty.
        /// </summary>
        private static bool GetImagePath(Guid receipt, out string path)
        {
            var client = new RestClient();
            RestRequest request = new RestRequest(Method.GET);
            request.Resource = uriBase + "imagepath/" + receipt.ToString();
            request.RequestFormat = DataFormat.Json;
            request.AddHeader("Accept", "application/json");
            IRestResponse response = client.Execute(request);
            String content = response.Content;
            int trycountspop = 0;
            while (content != null && content.Length > 0)
            {
                content = response.Content;
                path = content;
                if (System.IO.File.Exists(path))
                    break;
                else
                    System.Threading.Thread.Sleep(250);
                if (++trycountspop > 10)
                    break;
            }
            if (response.Content.Length > 0)
            {
                path = response.Content;
                return true;
            }
            else
            {
                path = null;
                return false;
            }

        }





    }
}
