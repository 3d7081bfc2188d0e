using System;
using System.Runtime.InteropServices;

namespace MyUtils
{
    /// <summary>
    /// Helper class containing Win32 and other 
    /// useful methods
    /// </summary>
    internal class Helpers
    {
        [DllImport("winmm.dll")]
        public static extern bool PlaySound(
            string szSound,
            IntPtr hMod,
            PlaySoundFlags flags);
       
        /// <summary>
        /// Used with PlaySound to specify playback options
        /// </summary>
        [Flags]
        public enum PlaySoundFlags : int
        {
            /// <summary>
            /// This value is zero, so HasFlag(SND_SYNC) is true for every value. Synchronous play
            /// just means SND_ASYNC is absent.
            /// </summary>
            SND_SYNC            = 0x0000,   // play synchronously (default) 
            SND_ASYNC           = 0x0001,   // play asynchronously 
            SND_NODEFAULT       = 0x0002,   // silence (!default) if sound not found 
            SND_MEMORY          = 0x0004,   // pszSound points to a memory file
            SND_LOOP            = 0x0008,   // loop the sound until next sndPlaySound 
            SND_NOSTOP          = 0x0010,   // don't stop any currently playing sound 
            SND_NOWAIT          = 0x00002000, // don't wait if the driver is busy 
            SND_ALIAS           = 0x00010000, // name is a registry alias 
            /// <summary>
            /// Shares the SND_ALIAS bit, so a mask test for SND_ALIAS also matches this.
            /// </summary>
            SND_ALIAS_ID        = 0x00110000, // alias is a predefined id
            SND_FILENAME        = 0x00020000, // name is file name 
            /// <summary>
            /// Includes the SND_MEMORY bit, so a mask test for SND_MEMORY also matches this.
            /// </summary>
            SND_RESOURCE        = 0x00040004, // name is resource name or atom 
        } 
    }
}
