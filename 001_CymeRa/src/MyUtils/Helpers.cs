/*
 * Wraps the Windows winmm PlaySound function for P/Invoke, with a flags enum whose values are
 * combined bitwise to say how the sound argument is read and played.
 */
using System;
using System.Runtime.InteropServices;


namespace MyUtils
{
    class Helpers
    {
        [Flags]
        public enum PlaySoundFlags : int
        {
            SND_SYNC = 0x0000,
            SND_ASYNC = 0x0001,
            SND_NODEFAULT = 0x0002,
            SND_MEMORY = 0x0004,
            SND_LOOP = 0x0008,
            SND_NOSTOP = 0x0010,
            SND_NOWAIT = 0x00002000,
            SND_ALIAS = 0x00010000,
            SND_ALIAS_ID = 0x00110000,
            SND_FILENAME = 0x00020000,
            SND_RESOURCE = 0x00040004
        }

        /// <summary>
        /// The flags argument is marshalled as the int behind PlaySoundFlags.
        /// </summary>
        [DllImport("winmm.dll")]
        public static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);
    }
}
