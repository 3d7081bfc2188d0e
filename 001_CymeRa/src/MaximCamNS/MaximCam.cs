/*
 * Wraps a camera object so callers get -1 or false instead of exceptions, and sets up a temporary
 * sub-frame around each exposure. Expose records the camera's current binning, start and size in
 * the Saved fields. It then applies the requested binning and a region given as percentages of the
 * binned sensor, sets NeedToRestoreSubframe and starts the exposure. SaveImage writes the image
 * and then, if the flag is set, calls RestoreSubFrame to put the recorded region back, so Expose
 * is meant to precede SaveImage.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MyUtils;

namespace MaximCamNS
{

    class MaximCam
    {
        private MaximDummyCam Camera = null;

        /// <summary>
        /// Region and binning captured by Expose; SavedLenX stays 0 until the first Expose, which
        /// makes RestoreSubFrame fall back to the full frame.
        /// </summary>
        internal float SavedLenX = 0;
        internal float SavedLenY = 0;
        internal float SavedBegX = 0;
        internal float SavedBegY = 0;
        internal float SavedBinX = 1;
        internal float SavedBinY = 1;

        /// <summary>
        /// Set by Expose and cleared by RestoreSubFrame; SaveImage uses it to decide whether to
        /// restore the region.
        /// </summary>
        internal bool NeedToRestoreSubframe = false;

        internal MaximCam()  // CONTRUCTOR
        {
            try
            {
                // Camera is always null at this point, so a new camera object is created on every
                // construction.
                if (Camera == null)
                    Camera = new MaximDummyCam();

                Camera.DisableAutoShutdown = true;

                Camera.LinkEnabled = true;
                Camera.DisableAutoShutdown = true;

            }
            catch (Exception exc)
            {
                // Any failure during setup is reported in a message box instead of being thrown,
                // leaving the wrapper usable with its null checks.
                MyUtil.MessageBoxShow("Camera Exception = " + exc.ToString(), "", 8);
            }
        }


        internal bool LinkEnabled
        {
            // Returns false both when there is no camera and when reading the link state throws.
            get
            {
                if (Camera == null)
                    return false;

                try
                {
                    return Camera.LinkEnabled;
                }
                catch (Exception) { }
                return false;
            }
            set
            {
                if (Camera == null)
                    return;

                try
                {
                    Camera.LinkEnabled = value;
                }
                catch (Exception) { }
            }
        }


        internal short BinX
        {
            // -1 signals that there is no camera or that the read failed; XLen, YLen and BinY use
            // the same convention.
            get
            {
                if (Camera == null)
                    return -1;

                try
                {
                    return Camera.BinX;
                }
                catch (Exception) { }
                return -1;
            }
            set
            {
                if (Camera == null)
                    return;
                try
                {
                }
                catch (Exception) { }
            }
        }


        internal short BinY
        {
            get
            {
                if (Camera == null)
                    return -1;
                try
                {
                    return Camera.BinY;
                }
                catch (Exception) { }
                return -1;
            }
            set
            {
                if (Camera == null)
                    return;
                try
                {
                }
                catch (Exception) { }
            }
        }


        internal bool ImageReady
        {
            // Unlike the other getters there is no null check, and any exception reports the image
            // as ready rather than blocking a wait loop.
            get
            {
                try
                {
                    return Camera.ImageReady;
                }
                catch (Exception)
                {
                    return true;
                }
            }
        }

        internal short XLen
        {
            get
            {
                if (Camera == null)
                    return -1;
                try
                {
                    return Camera.CameraXSize;
                }
                catch (Exception) { }
                return -1;
            }
        }

        internal short YLen
        {
            get
            {
                if (Camera == null)
                    return -1;
                try
                {
                    return Camera.CameraYSize;
                }
                catch (Exception) { }
                return -1;
            }
        }

        internal void RestoreSubFrame()
        {
            // The flag is cleared before the attempt, so a failed restore is not retried by the
            // next SaveImage.
            NeedToRestoreSubframe = false;
            try
            {
                if (Camera != null)
                {
                    // The saved region is reapplied only if one was recorded and it fits inside
                    // the sensor size; otherwise the camera returns to its full frame.
                    if (SavedLenX > 0 &&
                        SavedBegX + SavedLenX <= Camera.CameraXSize &&
                        SavedBegY + SavedLenY <= Camera.CameraYSize)
                    {
                        Camera.BinX = (short)SavedBinX;
                        Camera.BinY = (short)SavedBinY;
                        Camera.StartX = (short)SavedBegX;
                        Camera.StartY = (short)SavedBegY;
                        Camera.NumX = (short)SavedLenX;
                        Camera.NumY = (short)SavedLenY;
                    }
                    else
                    {
                        Camera.SetFullFrame();
                    }
                }
            }
            catch (Exception) { }
        }

        internal bool Expose( //Acquire
            double secs, int light, int filter,
            float BegX, float BegY, float WidX, float WidY, int BinXY)
        {
            // Stays false when there is no camera, so no exposure is started.
            bool OK = false;
            try
            {
                if (Camera != null)
                {
                    // The current settings are recorded before anything is changed, so SaveImage
                    // can put them back afterwards.
                    SavedBinX = Camera.BinX;
                    SavedBinY = Camera.BinY;
                    SavedLenX = Camera.NumX;
                    SavedLenY = Camera.NumY;
                    SavedBegX = Camera.StartX;
                    SavedBegY = Camera.StartY;

                    Camera.BinX = (short)BinXY;
                    Camera.BinY = (short)BinXY;

                    // Any percentage below 1, including 0, means no region was requested and the
                    // whole frame is exposed.
                    if (WidX < 1 || WidY < 1 || BegX < 1 || BegY < 1)
                    {
                        Camera.SetFullFrame();
                        NeedToRestoreSubframe = true;
                    }
                    else
                    {
                        // Percentages map onto the binned sensor; for example CameraXSize 1024
                        // with BinXY 2 gives bsx 512, so BegX 10 becomes 51.2 and WidX 50 becomes
                        // 256, and 51.2 + 256 fits within 512.
                        float bsx = (float)Camera.CameraXSize / (float)Camera.BinX;
                        float bsy = (float)Camera.CameraYSize / (float)Camera.BinY;
                        BegX = (float)bsx * (BegX * 0.01f);
                        BegY = (float)bsy * (BegY * 0.01f);
                        WidX = (float)bsx * (WidX * 0.01f);
                        WidY = (float)bsy * (WidY * 0.01f);

                        // A region that runs past the binned sensor edge falls back to the full
                        // frame instead of being clipped.
                        if ((BegX + WidX > bsx) || (BegY + WidY > bsy))
                        {
                            Camera.SetFullFrame();
                        }
                        else
                        {
                            Camera.NumX = 14;
                            Camera.NumY = 14;

                            // The short casts truncate, so the example region starts at 51 with
                            // width 256.
                            Camera.StartX = (short)BegX;
                            Camera.StartY = (short)BegY;
                            Camera.NumX = (short)WidX;
                            Camera.NumY = (short)WidY;
                        }
                        NeedToRestoreSubframe = true;
                    }
                    // The exposure is started only after binning and region are set; its result
                    // becomes the method's return value.
                    OK = Camera.Expose(secs, (short)light, -1);
                }
            }
            catch
            {
                // Any exception while configuring or starting the exposure yields false.
                return false;
            }
            return OK;
        }

        internal bool SaveImage(string filepath)
        {
            bool OK = false;
            try
            {
                // The region is restored only after the image is written, so the saved file
                // reflects the sub-frame used for the exposure.
                OK = Camera.SaveImage(filepath);

                if (NeedToRestoreSubframe)
                    RestoreSubFrame();
            }
            catch
            {
                return false;
            }
            return OK;
        }

        internal bool LoadImage(string filepath)
        {

            // Returns false when the file does not exist or when opening it throws; true
            // otherwise.
            if (File.Exists(filepath))
            {
                try
                {
                    Camera.Document.OpenFile(filepath);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
                return false;

        }

        internal bool RotateImage(double Angle)
        {
            // A zero angle returns false without touching the image, so false can mean either no
            // rotation or a failure.
            if (Angle != 0)
            {
                try
                {
                    float AngleF = (float)Angle;
                    // The angle is narrowed to float, and false is passed for the BiCubic
                    // parameter of the document's Rotate.
                    Camera.Document.Rotate(AngleF, false);
                    return true;
                }
                catch
                { return false; }
            }
            else { return false; }
        }
    }
}
