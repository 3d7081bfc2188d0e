/*
 * Runs plate solving of an image file on a polling background loop and hands the results back
 * through shared fields. SetUpStartingValues stores the image name, field of view, RA, Dec,
 * rotation and plate list. The loop in DoPlateSolveBackground acts on its next 250 ms pass once
 * PSState is 1 or 11: it calls SRSLib.MatchLib.PlateSolveFilePlateList, averages star shape
 * statistics and moves PSState to a success or failure value. GetReturnValues then copies the
 * solved values out. The same loop also starts an external viewer when RunPlateSolve3 is set.
 * SRSLibFake and PlateListTypeFake mirror the library's calls and plate list with do-nothing
 * methods and fixed defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Cymera
{
    /// <summary>
    /// State is shared between the background loop thread and callers through plain fields.
    /// </summary>
    class DoPlateSolve
    {
        /// <summary>
        /// When true, the next loop pass clears it and starts the external viewer on
        /// RunPlateSolve3FileName.
        /// </summary>
        internal bool RunPlateSolve3 = false;
        internal bool SolveResult = false;
        double AvgElongAng = 0.0;
        double AvgRMSPix = 0.0;
        double AvgAspRat = 0.0;
        SRSLib.MatchLib.PlateListType PLZ;
        /// <summary>
        /// Solve state: 1 or 11 requests a solve, 2 or 12 means it is running, 3 or 13 means
        /// success, and -1 or -2 means failure.
        /// </summary>
        internal int PSState = 0;
        Process PlateSolve3Exe;
        internal string RunPlateSolve3FileName = "";
        string ImageFileNameZ = "";
        double psFovXZ = 0.0;
        double psFovYZ = 0.0;
        double psRaZ = 0.0;
        double psDecZ = 0.0;
        double rotZ = 0.0;
        /// <summary>
        /// Duration of the last solve in tenths of a second.
        /// </summary>
        internal long TimeDiff = 0;
        long StartTime = 0;
        /// <summary>
        /// Counts passes of the background loop, about four per second given the 250 ms sleep.
        /// </summary>
        internal int BGCntr = 0;
        /// <summary>
        /// Progress marker updated step by step during a state-1 solve, so after a failure it shows
        /// the last step reached.
        /// </summary>
        internal string FailedPSResult = "";

        /// <summary>
        /// Returns only the executable name; DoPlateSolveBackground prefixes
        /// PlateSolve3.ProgramPath by plain concatenation, so that path must end with a directory
        /// separator.
        /// </summary>
        internal static string FitsViewerName()
        {
            if (IsLinux)
                return "ds9";
            else
                return "PlateSolve.exe";
        }
        internal static bool IsLinux
        {
            get
            {
                PlatformID platformID = Environment.OSVersion.Platform;
                // Treats Unix, MacOSX and the raw platform value 128 as Linux when choosing the
                // viewer.
                return (platformID == PlatformID.Unix) || (platformID == PlatformID.MacOSX) || ((int)platformID == 128);
            }
        }
        SRSLibFake SRSLibF2 = new SRSLibFake();
        internal DoPlateSolve()
        {
        }

        internal void KillSolve()
        {
            // Hands the stored plate list to KillPlateList by reference, so whatever it does to
            // the list is seen by later solves and by GetReturnValues.
            SRSLib.MatchLib.KillPlateList(ref PLZ);
        }

        /// <summary>
        /// Stores the inputs for the next solve; PlateSolveFilePlateList later takes them by ref
        /// and overwrites them with solved values, which GetReturnValues reads back.
        /// </summary>
        internal void SetUpStartingValues(string ImageFileName, double psFovX, double psFovY, double psRa, double psDec,
          double rot, SRSLib.MatchLib.PlateListType PL)
        {
            PLZ = PL;
            psFovXZ = psFovX;
            psFovYZ = psFovY;
            psRaZ = psRa;
            psDecZ = psDec;
            rotZ = rot;
            ImageFileNameZ = ImageFileName;
        }


        internal bool Solving()
        {
            // True for every positive state, which includes the finished success states 3 and 13
            // as well as requested and running solves.
            return PSState > 0;
        }

        internal void DoPlateSolveBackground()
        {
            // Never returns; every exception inside a pass is swallowed by the outer catch, so the
            // loop keeps polling.
            while (true)
            {
                Thread.Sleep(250);
                BGCntr++;
                try
                {
                    if (RunPlateSolve3)
                    {
                        RunPlateSolve3 = false;
                        PlateSolve3Exe = new Process();
                        PlateSolve3Exe.StartInfo.FileName = PlateSolve3.ProgramPath + FitsViewerName();
                        // Quotes the file name so a path with spaces reaches the viewer as one
                        // argument.
                        PlateSolve3Exe.StartInfo.Arguments = "\"" + RunPlateSolve3FileName + "\"";
                        PlateSolve3Exe.Start();
                        Thread.Sleep(66);
                    }

                    if (PSState > 0)
                    {
                        if (PSState == 1)
                        {
                            // Marks the solve as running for callers polling PSState; later passes
                            // see 2 and do nothing until a new request is set.
                            PSState = 2;
                            bool resultXX = false;
                            try
                            {
                                // We wait until the file has been recorded we are looking for
                                int cnt = 20;
                                // Waits up to about 2 s (20 tries of 100 ms) for the image to
                                // appear, then continues even if it has not.
                                while (!File.Exists(ImageFileNameZ))
                                {
                                    if (--cnt <= 0)
                                        break;
                                    Thread.Sleep(100);
                                }
                                FileInfo testThis = new FileInfo(ImageFileNameZ);
                                cnt = 20;
                                // Second wait of up to about 2 s while the file is still locked,
                                // so the solver reads the finished file; on timeout the solve is
                                // attempted anyway.
                                while (PlateSolve3.IsFileLocked(testThis))
                                {
                                    if (--cnt <= 0)
                                        break;
                                    Thread.Sleep(100);
                                }
                                // Timing starts after the waits, so TimeDiff covers only catalog
                                // setup and solving.
                                StartTime = DateTime.Now.Ticks;

                                FailedPSResult = " -1 ";
                                SRSLib.GenLib.IsLinux = MyUtils.MyUtil.IsLinux;
                                SRSLib.MatchLib.SetCatalogLocation(PlateSolve3.PlateSolveCatPath);

                                PlateSolve3.ConsoleWriteLine("catDepth=" + SRSLib.MatchLib.CatalogDepth.ToString());
                                FailedPSResult = " 0 [" + ImageFileNameZ + "]";
                                // Solves in place: the ref arguments come in as starting guesses
                                // and return the solved field, position, rotation and star list.
                                resultXX = SRSLib.MatchLib.PlateSolveFilePlateList(ImageFileNameZ, ref psFovXZ, ref psFovYZ, ref psRaZ, ref psDecZ, ref rotZ, ref PLZ);
                                FailedPSResult = "[2]";
                                if (resultXX)
                                {
                                    FailedPSResult = " 2 ";
                                    double AvgRMS = 0.0;
                                    double AvgElongA = 0.0;
                                    double AvgAspR = 0.0;
                                    int NumMatch = 0;
                                    int j = 0;
                                    // Averages shape statistics over stars with SNR above 60 that
                                    // have a catalog magnitude (UC4Mag > 0); aspect ratio is
                                    // summed as AR - 1, so a round star gives 0, and matched stars
                                    // with AR 1.2 and 1.4 average to 0.3.
                                    for (j = 0; j < PLZ.NumPlate; j++)
                                    {
                                        if (PLZ.Plate[j].SNR > 60)
                                        {
                                            if (PLZ.Plate[j].UC4Mag > 0)
                                            {
                                                NumMatch++;
                                                AvgAspR += (PLZ.Plate[j].AR - 1);
                                                AvgElongA += PLZ.Plate[j].Theta;
                                                AvgRMS += PLZ.Plate[j].RMS;
                                            }
                                        }
                                    }
                                    FailedPSResult = " 3 ";
                                    // With no qualifying stars the sums stay 0 and are stored as
                                    // 0, avoiding a divide by zero.
                                    if (NumMatch > 0)
                                    {
                                        AvgAspR /= NumMatch;
                                        AvgElongA /= NumMatch;
                                        AvgRMS /= NumMatch;
                                    }
                                    FailedPSResult = " 4 ";
                                    AvgAspRat = AvgAspR;
                                    AvgElongAng = AvgElongA;
                                    AvgRMSPix = AvgRMS;
                                }
                                else
                                {
                                    FailedPSResult = " 5 ";
                                };
                                TimeDiff = DateTime.Now.Ticks - StartTime;
                                // Ticks are 100 ns, so dividing by 1,000,000 gives tenths of a
                                // second: 25,000,000 ticks (2.5 s) becomes 25.
                                TimeDiff = TimeDiff / 1000000;
                            }
                            catch (Exception exc)
                            {
                                PlateSolve3.ConsoleWriteLine("Exc=" + exc.Message);
                                PlateSolve3.ConsoleWriteLine("StackTrace=" + exc.StackTrace);
                                // Adds the exception text, the plate count and the average
                                // background rounded to three decimals to the progress marker.
                                FailedPSResult += ("\r\nExc=" + exc.Message + "\r\n" + PLZ.NumPlate.ToString() + "  AvgBG=" + Math.Round(PLZ.AveBG, 3).ToString());
                                PSState = 0;
                            }
                            // Runs after the catch as well, so an exception before the solve
                            // returns leaves resultXX false and ends in state -1.
                            SolveResult = resultXX;
                            if (resultXX)
                                PSState = 3;
                            else
                                PSState = -1;
                        }
                        else if (PSState == 11)
                        {
                            // Same solve path as state 1, but without waiting for the file or
                            // recording progress markers.
                            PSState = 12;

                            bool resultXX = false;
                            try
                            {
                                StartTime = DateTime.Now.Ticks;
                                SRSLib.MatchLib.SetCatalogLocation(PlateSolve3.PlateSolveCatPath);
                                resultXX = SRSLib.MatchLib.PlateSolveFilePlateList(ImageFileNameZ, ref psFovXZ, ref psFovYZ, ref psRaZ, ref psDecZ, ref rotZ, ref PLZ);
                                if (resultXX)
                                {
                                    double AvgRMS = 0.0;
                                    double AvgElongA = 0.0;
                                    double AvgAspR = 0.0;
                                    int NumMatch = 0;
                                    int j = 0;
                                    // Only SNR above 80.6 is checked here, with no catalog
                                    // magnitude test, and the 1 is subtracted after averaging: AR
                                    // values 1.2 and 1.4 still give 0.3, but with no qualifying
                                    // stars AvgAspRat becomes -1.0 rather than 0.
                                    for (j = 0; j < PLZ.NumPlate; j++)
                                    {
                                        if (PLZ.Plate[j].SNR > 80.6)
                                        {
                                            NumMatch++;
                                            AvgAspR += PLZ.Plate[j].AR;
                                            AvgElongA += PLZ.Plate[j].Theta;
                                            AvgRMS += PLZ.Plate[j].RMS;
                                        }
                                    }
                                    if (NumMatch > 0)
                                    {
                                        AvgAspR /= NumMatch;
                                        AvgElongA /= NumMatch;
                                        AvgRMS /= NumMatch;
                                    }
                                    AvgAspRat = AvgAspR - 1.0;
                                    AvgElongAng = AvgElongA;
                                    AvgRMSPix = AvgRMS;
                                }
                                TimeDiff = DateTime.Now.Ticks - StartTime;
                                TimeDiff = TimeDiff / 1000000;
                            }
                            catch
                            {
                                PSState = 0;
                            }
                            SolveResult = resultXX;
                            if (resultXX)
                            {
                                // States 13 and -2 keep the results of this path apart from the
                                // state-1 path's 3 and -1.
                                PSState = 13;
                            }
                            else
                            {
                                PSState = -2;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Copies the last stored inputs or solved values, together with the three averages, out to
        /// the caller.
        /// </summary>
        internal void GetReturnValues(string ImageFileName, ref double psFovX, ref double psFovY, ref double psRa, ref double psDec,
          ref double rot, ref double AvgElongAngle, ref double AvgRMSPixels, ref double AvgAspectRatio, ref SRSLib.MatchLib.PlateListType PL)
        {
            PL = PLZ;
            psFovX = psFovXZ;
            psFovY = psFovYZ;
            psRa = psRaZ;
            psDec = psDecZ;
            rot = rotZ;
            ImageFileName = ImageFileNameZ;
            AvgElongAngle = AvgElongAng;
            AvgRMSPixels = AvgRMSPix;
            AvgAspectRatio = AvgAspRat;
        }
    }

    /// <summary>
    /// Mirrors the method shapes of SRSLib.MatchLib with bodies that do nothing; its solve always
    /// reports failure by returning false.
    /// </summary>
    class SRSLibFake
    {
        internal class MatchLib
        {
            internal static void KillPlate(ref PlateListTypeFake plt)
            { }
            internal static void KillPlateList(ref PlateListTypeFake plt)
            { }
            internal static void SetCatalogLocation(string psp)
            { }
            internal static bool PlateSolveFilePlateList(string ImageFileNameZ, ref double psFovXZ, ref double psFovYZ, 
                ref double psRaZ, ref double psDecZ, ref double rotZ, ref PlateListTypeFake plz)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Plate list with fixed defaults: a 1024 by 768 image size and a NumPlate of 9; the Plate
    /// array has ten slots whose entries this class does not create.
    /// </summary>
    class PlateListTypeFake
    {
        internal PlateClass[] Plate = new PlateClass[10];
        internal int NumPlate = 9;
        internal int Px = 0;
        internal int Py = 0;
        internal int NumMatched = 0;
        internal double AveBG = 0.0;
        internal double RelFlux = 0.0;
        internal double WElongation = 0.0;
        internal double XSize = 1024.0;
        internal double YSize = 768.0;
        /// <summary>
        /// Per-star values read by the averaging in DoPlateSolveBackground, defaulting to magnitude
        /// 10, RMS 2, SNR 40 and AR 0.
        /// </summary>
        internal class PlateClass
        {
            internal double UC4Mag = 10.0;
            internal double RMS = 2.0;
            internal double SNR = 40.0;
            internal double Theta = 0.0;
            internal double AR = 0.0;
        }
    }
}
