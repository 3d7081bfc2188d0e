/*
 * Wraps a native remote-control entry point that takes an integer command code and an ANSI script
 * string. Constructing an instance starts the external application only when no matching process
 * is found. It then records the connection from the returned code and runs a camera-connect
 * script. The constructor throws when not connected.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Cymera
{
    public class AArtDll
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

        [DllImport("AARemote.dll", EntryPoint = "AstroartRemote", CharSet = CharSet.Ansi)]
        internal static extern int AstroartRemote(int cmd, string pscript);
        internal bool Connected = false;
        internal int response = 0;

        internal AArtDll()
        {
            // Presetting 170 means that when the application is already running, the execute call
            // is skipped and Connected still becomes true.
            response = 170;
            if (!IsAArtRunning()) response = AstroartRemote(AA_EXECUTE, "");  // Bring up Astroart
            if (response == 170) Connected = true; else Connected = false;
            // This overwrites response with the script call's result, so Connected reflects only
            // the start-up step.
            response = AstroartRemote(AA_SCRIPT_RUN, "Camera.Connect()");

            if (!Connected)
            {
                // Because of this throw, any constructed instance has Connected true.
                throw new System.ArgumentNullException();
            }
        }
        internal static bool IsAArtRunning()
        {
            bool appRunning = false;
            Process[] Procs = null;

            // If listing processes fails, Procs stays null and the method returns false, so the
            // constructor tries to start the application.
            try
            {
                Procs = Process.GetProcesses();
            }
            catch
            {
                Procs = null;
            }

            if (Procs != null)
            {
                for (int i = 0; i < Procs.Length; i++)
                {
                    // Lowercasing plus a substring search makes the match case-insensitive and
                    // partial, so any process name containing the text counts.
                    string name = Procs[i].ProcessName.ToLower();
                    if (name.IndexOf("astroart") >= 0)
                    {
                        appRunning = true;
                        break;
                    }
                }
            }

            return appRunning;
        }
    }
}
