/*
 * Supplies a camera object with the members MaximCam uses: every method returns at once, Expose
 * and SaveImage report success, and the fields start at a 1024 by 768 frame with 1x1 binning and
 * origin 0,0.
 */
namespace MaximCamNS
{
    class MaximDummyCam
    {
        internal bool SaveImage(string FilePath)
        {
            return true;
        }
        internal bool Expose(double secs, short light, int ll)
        {
            return true;
        }
        internal void SetFullFrame()
        {
            return;
        }

        internal DocumentClass Document = new DocumentClass();
        internal short CameraXSize = 1024;
        internal short CameraYSize = 768;
        internal short NumX = 1024;
        internal short NumY = 768;
        internal bool DisableAutoShutdown = false;
        internal bool LinkEnabled = false;
        internal bool ImageReady = true;
        internal short BinX = 1;
        internal short BinY = 1;
        internal short StartX = 0;
        internal short StartY = 0;
        public MaximDummyCam()
        {
            return;
        }
        /// <summary>
        /// Provides the document operations reached through Document; OpenFile and Rotate ignore
        /// their arguments, so LoadImage and RotateImage in MaximCam return true whenever their own
        /// checks pass.
        /// </summary>
        internal class DocumentClass
        {
            internal void OpenFile(string fn)
            {
                return;
            }
            internal void Rotate(float NewAngle, bool BiCubic)
            {
                return;
            }

        }
    }
}
