/*
 * Wraps one pointing-model component (PXP6) that turns telescope encoder angles into J2000
 * celestial coordinates and back, using a fit over stored calibration points. Most members check
 * that the component exists, forward the call, store a short text in LastPXPAction, and on an
 * exception hand off to DopxpExc. DopxpExc counts failures, appends them to PXPAXErrors.txt and,
 * past 100 failures, recreates the component and sets NeedsRestart. SaveFile and LoadFile set
 * PXPBusy while they run, and during that time NumCalPoints and both coordinate conversions return
 * cached values instead of calling the component. WritePXP writes a sectioned text calibration
 * file, and LoadFile reads the same section headers back after the component has read the file
 * itself.
 */
using System;
using PointXP6;
using MyUtils;

namespace TelControlns
{
/// <summary>
/// Holds a single PXP6 instance. When construction or a restart fails, PXP6 is null, and most
/// members then return a default value or do nothing.
/// </summary>
class MyMonoPointXP: object
{
    /// <summary>
    /// Null when the component failed to start. DopxpExc can replace this instance or set it to
    /// null, so a reference taken earlier can go stale.
    /// </summary>
    internal PointXP6.fPXP PXP6;
    internal string Version = "";

    /// <summary>
    /// While this is false, the constructor opens no pxpDebug.txt writer and WritePXPLog returns at
    /// once.
    /// </summary>
    bool DoPXPLog = false;
    private System.IO.StreamWriter pxpDebug;
    string PXP6String = "6.0";   // This is the PointXP 6.0 wrapper for both C# (Mono) and Windows
    /// <summary>
    /// Last count read by NumCalPoints. It is returned while busy or on failure, and ErrorNorth and
    /// ErrorWest use it as their cache key.
    /// </summary>
    int LastNumCalPoints = 0;
    /// <summary>
    /// Cached results that ErrorNorth and ErrorWest return while the point count is unchanged.
    /// </summary>
    double LastErrorNorth=0.0, LastErrorWest=0.0;
    /// <summary>
    /// Point count at which LastErrorWest was last fetched. Because it starts at 0 and
    /// LastNumCalPoints also starts at 0, ErrorWest returns 0.0 until NumCalPoints has read a
    /// different count.
    /// </summary>
    internal short LastNoOfCalPointsWest = 0;
    internal short LastNoOfCalPointsNorth = 0;
    /// <summary>
    /// Failures seen since the last restart. DopxpExc resets it to 0 when it recreates the
    /// component.
    /// </summary>
    internal int PXPExceptions = 0;
    /// <summary>
    /// Time, message and context of the most recent failure, overwritten by each call to DopxpExc.
    /// </summary>
    internal string PXPExceptionString = "";

    /// <summary>
    /// Plain copy of one calibration point. AdjustLSTInCalPoints uses it to hold each point while
    /// the component's list is emptied and rebuilt.
    /// </summary>
    class CalPoint
    {
        internal double zzPhiEnc;
        internal double zzThetaEnc;
        internal double zzRA;
        internal double zzDec;
        internal double zzLST;
        internal double zzJD;
        internal string zzTimeS;
        internal string zzDateS;
        internal bool zzUsed;
    }

    /// <summary>
    /// Plain flag set by SaveFile and LoadFile for their duration. NumCalPoints, EncoderToCelestial
    /// and CelestialToEncoder check it and return cached values while it is set.
    /// </summary>
    bool PXPBusy = false;

    internal string LoadedFileName = "";
    /// <summary>
    /// Set true by a successful LoadFile. Nothing in this class clears it.
    /// </summary>
    internal bool LoadedNewPXPFile = false;

    /// <summary>
    /// Results of the last successful conversion in each direction, handed back unchanged while
    /// PXPBusy is set.
    /// </summary>
    double LastRARad = 0.0;
    double LastDeRad = 0.0;
    double LastThetaEnc = 0.0;
    double LastPhiEnc = 0.0;
    internal bool LogEncToCel = false;
    /// <summary>
    /// Describes the latest call. Every line DopxpExc writes to PXPAXErrors.txt includes it, so
    /// each error shows what ran before it.
    /// </summary>
    string LastPXPAction = "";

    /// <summary>
    /// Set true after DopxpExc has created a new component instance. Nothing in this class clears
    /// it.
    /// </summary>
    internal bool NeedsRestart = false;
    /// <summary>
    /// Closes the debug writer only when logging is on. Exceptions are swallowed because an
    /// exception escaping a finalizer ends the process.
    /// </summary>
    ~MyMonoPointXP()
    {
        if (DoPXPLog)
        {
            if (pxpDebug != null)
            {
                try
                {
                    pxpDebug.Close();
                }
                catch { }
            }
        }
    }

    /// <summary>
    /// Deletes the previous PXPAXErrors.txt so the file holds only this run's errors, then creates
    /// and initialises the component. If any step throws, PXP6 is left null. DopxpExc then records
    /// the error, but with no component it never tries a restart.
    /// </summary>
    internal MyMonoPointXP()
    {

        LastPXPAction = "StartUp";

        try
        {
            if (System.IO.File.Exists(CNST.DataPath + "PXPAXErrors.txt"))
                System.IO.File.Delete(CNST.DataPath + "PXPAXErrors.txt");
        }
        catch (Exception ePAX)
        {
            DopxpExc(ePAX, "PXPAXErrors.txt Delete Failure");
        }

        try
        {
            if (DoPXPLog)
            {
                pxpDebug = new System.IO.StreamWriter(CNST.DataPath + "pxpDebug.txt");
                pxpDebug.WriteLine(MyUtil.MakeTimeString(System.DateTime.Now) + " Opening PointXP");
                Console.WriteLine("Made PXPLog");
            }
			// Version is set only after creation succeeds, so it stays empty when the component
			// could not be built.
			PXP6 = new PointXP6.fPXP();
            Version = PXP6String;
            PXP6.pxp.InitPointXP();

        }
        catch (Exception f)
        {
            Console.WriteLine("PXP6 failed to start. Exc=");
            Console.WriteLine(f.Message);
            if (MyUtil.IsLinux)
            {
                Console.WriteLine("Don't forget to:");
                Console.WriteLine("sudo apt-get install mono-vbnc");
            }
            WritePXPLog("PXP6 failed to start. Ex=" + f.Message);
            PXP6 = null;
            DopxpExc(f, "PXPAXConstructor");
        }
    }

    /// <summary>
    /// Rescales every point's LST distance from the first point's LST by ConversionFactor. It
    /// copies all points out, removes them, and re-adds them with the new LST. Example: first LST
    /// 1.0, another point at 1.5, factor 2 gives 1.0 + 0.5 * 2 = 2.0. With zero points nothing is
    /// copied, removed or added. No Calibrate call follows in this method.
    /// </summary>
    internal void AdjustLSTInCalPoints(double ConversionFactor)
    {
        if (PXP6 == null) return;
        int numCalPoints = (int)PXP6.pxp.NumCalPoints;
        // Slot i holds the component's point i - 1 (PointXP 6 numbers its points from 0), so
        // slot 0 stays empty.
        CalPoint[] CalPoint = new CalPoint[numCalPoints + 1];
        double PhiEnc = 0.0;
        double ThetaEnc = 0.0;
        double RA = 0.0;
        double Dec = 0.0;
        double LST = 0.0;
        double JD = 0.0;
        string TimeS = "";
        string DateS = "";
        bool Used = true;
        double MeanLST0 = 0.0;

        for (int i = 1; i < (numCalPoints + 1); i++)
        {
            CalPoint[i] = new CalPoint();
            // Reads the point through GetCalPoint, but takes the date and time strings straight
            // from the component's CalPoint entry, because GetCalPoint does not return them.
            PXP6.pxp.GetCalPoint(i - 1, ref PhiEnc, ref ThetaEnc, ref RA, ref Dec, ref LST, ref JD, ref Used);

            CalPoint[i].zzPhiEnc = PhiEnc;
            CalPoint[i].zzThetaEnc = ThetaEnc;
            CalPoint[i].zzRA = RA;
            CalPoint[i].zzDec = Dec;
            CalPoint[i].zzLST = LST;
            CalPoint[i].zzJD = JD;
            CalPoint[i].zzDateS = PXP6.pxp.CalPoint[i - 1].DateStr;
            CalPoint[i].zzTimeS = PXP6.pxp.CalPoint[i - 1].TimeStr;
            CalPoint[i].zzUsed = Used;
            // MeanLST0 takes the first point's LST despite its name. The first point's delta is
            // therefore 0, so its LST is kept exactly.
            if (i == 1) MeanLST0 = LST;
        }

        // Index 0 is removed every time because the remaining points shift down after each
        // removal. Running this numCalPoints times empties the list.
        for (int i = 0; i < numCalPoints; i++)
        {
            PXP6.pxp.RemoveCalPoint(0);
        }

        for (int i = 1; i < (numCalPoints + 1); i++)
        {
            {
                PhiEnc = CalPoint[i].zzPhiEnc;
                ThetaEnc = CalPoint[i].zzThetaEnc;
                RA = CalPoint[i].zzRA;
                Dec = CalPoint[i].zzDec;
                LST = CalPoint[i].zzLST;
                JD = CalPoint[i].zzJD;
                TimeS = CalPoint[i].zzTimeS;
                DateS = CalPoint[i].zzDateS;
                double LSTx = LST;
                // DeltaLST is measured from the first point. Only this difference is scaled, so
                // the first point's LST stays fixed.
                double DeltaLST = LST - MeanLST0;
                // Only differences larger than 0.9 in magnitude get the 1e-11 added, and that
                // addition is then scaled too. For example, with factor 2 a delta of 1.2 becomes
                // 2.40000000002.
                if (System.Math.Abs(DeltaLST) > 0.9)
                {
                    DeltaLST = DeltaLST + 0.00000000001;    // Hope this makes it go into the correct coincidence
                }
                DeltaLST = DeltaLST * ConversionFactor;
                LSTx = MeanLST0 + DeltaLST;

                // Points are re-added in their original order, so position i - 1 again holds the
                // i-th copied point before its time, date and used flag are restored.
                PXP6.pxp.AddCalPoint(PhiEnc, ThetaEnc, RA, Dec, LSTx, JD);
                PXP6.pxp.CalPoint[i - 1].TimeStr = TimeS;
                PXP6.pxp.CalPoint[i - 1].DateStr = DateS;
                PXP6.pxp.CalPoint[i - 1].Used = CalPoint[i].zzUsed;
            }
        }
    }
    /// <summary>
    /// Returns the live count and stores it in LastNumCalPoints. The stored value is returned
    /// instead while PXPBusy is set, when there is no component, or when the call throws. This
    /// getter is the only code that updates LastNumCalPoints, so ErrorNorth and ErrorWest see a new
    /// count only after it has run.
    /// </summary>
    internal int NumCalPoints
    {
        get
        {
            if (PXPBusy) return LastNumCalPoints;
            try
            {
                if (PXP6 != null)
                {
                    int NumCalPoints = (int)PXP6.pxp.NumCalPoints;
                    LastPXPAction = "NumCalPoints=" + NumCalPoints.ToString();
                    WritePXPLog(" NOCP=" + NumCalPoints.ToString());
                    LastNumCalPoints = NumCalPoints;
                    return NumCalPoints;
                }
                else return LastNumCalPoints; 
            }
            catch (Exception e)
            {
                WritePXPLog("Exception Getting NOCP. LNOCP=" + LastNumCalPoints.ToString());
                DopxpExc(e, "NumCalPoints");
                return LastNumCalPoints;
            }
        }
    }
    /// <summary>
    /// Does nothing unless DoPXPLog is on and the constructor opened the writer.
    /// </summary>
    void WritePXPLog(string S)
    {
        if (!DoPXPLog) return;
        if (pxpDebug != null)
        {
            pxpDebug.WriteLine(MyUtil.MakeTimeString(System.DateTime.Now) + " " + S);
        }
    }
    /// <summary>
    /// The getter returns 0.0 with no component or on failure. The setter drops the value when
    /// there is no component but still records "Setpressure".
    /// </summary>
    internal double Pressure
    {
        get
        {
            try
            {
                if (PXP6 != null)
                {
                    double P = PXP6.pxp.Pressure;
                    LastPXPAction = "Getpressure";
                    return P;
                }
                else return 0.0;
            }
            catch (Exception e)
            {
                DopxpExc(e, "PressureGet");
                return 0.0;
            }
        }
        set
        {
            try
            {
                {
                    if (PXP6 != null) PXP6.pxp.Pressure = value;
                    LastPXPAction = "Setpressure";
                }
            }
            catch (Exception e)
            {
                DopxpExc(e, "PressureSet");
            }
        }
    }

    /// <summary>
    /// Same pattern as Pressure. The setter also writes the exception text to the debug log before
    /// handing it to DopxpExc.
    /// </summary>
    internal double Temperature
    {
        get
        {
            if (PXP6 != null)
            {
                try
                {
                    double Temp = PXP6 != null ? PXP6.pxp.Temperature : 0.0;
                    LastPXPAction = "GetTemperature";
                    return Temp;
                }
                catch (Exception e)
                {
                    DopxpExc(e, "TemperatureGet");
                    return 0.0;
                }
            }
            else return 0.0;
        }
        set
        {
            if (PXP6 != null)
            {
                try
                {
                    {
                        PXP6.pxp.Temperature = value;
                        LastPXPAction = "SetTemperature";
                    }
                }
                catch (Exception e)
                {
                    WritePXPLog("SetTempExc=" + e.Message);
                    DopxpExc(e, "TemperatureSet");
                }
            }
        }
    }
    /// <summary>
    /// Unlike the setter, this getter has no try block, so an exception from the component reaches
    /// the caller. Longitude below follows the same pattern.
    /// </summary>
    internal double Latitude
    {
        get
        {
            double Temp = 0.0;
            if (PXP6 != null) Temp = PXP6.pxp.Latitude;
            return Temp;
        }
        set
        {
            try
            {
                {
                    if (PXP6 != null) PXP6.pxp.Latitude = value;
                    LastPXPAction = "SetLatitude";
                }
            }
            catch (Exception e)
            {
                DopxpExc(e, "LatitudeSet");
            }
        }
    }

    internal double Longitude
    {
        get
        {
            double Temp = 0.0;
            if (PXP6 != null) Temp = PXP6.pxp.Longitude;
            return Temp;
        }
        set
        {
            try
            {
                {
                    if (PXP6 != null) PXP6.pxp.Longitude = value;
                    LastPXPAction = "SetLongitude";
                }
            }
            catch (Exception e)
            {
                DopxpExc(e, "LongitudeSet");
            }
        }
    }

    /// <summary>
    /// Stored as a short and cast to the component's mount enum on set. The getter returns 0 when
    /// there is no component.
    /// </summary>
    internal short MountType
    {
        get
        {
            if (PXP6 != null) return (short)PXP6.pxp.Mount;
            return 0;
        }
        set
        {
            try
            {
                {
                    if (PXP6 != null)
                    {
                        {
                           {
                                PXP6.pxp.Mount = (SRSLib.PXPLib.MountType)value;
                            }
                        }
                    }
                    LastPXPAction = "SetMountType";
                }
            }
            catch (Exception e)
            {
                DopxpExc(e, "MountTypeSet");
            }
        }
    }
    /// <summary>
    /// A full turn is fixed at 2π, the same value WritePXP writes as the max counts. The setter
    /// discards whatever it is given. PhiCountsPerRev follows the same pattern.
    /// </summary>
    internal double ThetaCountsPerRev
    {
        get
        {
            return 2.0 * System.Math.PI;
        }
        set
        {
        }
    }

    internal double PhiCountsPerRev
    {
        get
        {
            return 2.0 * System.Math.PI;
        }
        set
        {
        }
    }

    /// <summary>
    /// Returns true when there is no component. The setter records its action only when the value
    /// actually reached the component.
    /// </summary>
    internal bool PhiPosCW
    {
        get
        {
            WritePXPLog("GetPhiPosCW");
            if (PXP6 != null) return PXP6.pxp.PhiPosCW;
            return true;
        }
        set
        {
            try
            {
                {
                    if (PXP6 != null)
                    {
                        PXP6.pxp.PhiPosCW = value;
                        LastPXPAction = "SetPhiPosCW";
                    }
                }
            }
            catch (Exception e)
            {
                DopxpExc(e, "PhiPosCW");
            }
        }
    }

    internal bool ThetaPosUp
    {
        get
        {
            WritePXPLog("GetThetaPosCW");
            if (PXP6 != null) return PXP6.pxp.ThetaPosUp;
            return true;
        }
        set
        {
            try
            {
                {
                    if (PXP6 != null)
                    {
                        PXP6.pxp.ThetaPosUp = value;
                        LastPXPAction = "SetThetaPosUp";
                    }
                }
            }
            catch (Exception e)
            {
                DopxpExc(e, "ThetaPosUp");
            }
        }
    }

    /// <summary>
    /// Fetches the error only when LastNumCalPoints differs from the count stored at the last
    /// fetch. Example: after NumCalPoints reads 5, the first call fetches and stores 5, and later
    /// calls return LastErrorNorth until NumCalPoints reads a different count. Changes that keep
    /// the count the same do not refresh the cached value.
    /// </summary>
    internal double ErrorNorth
    {
        get
        {
            try
            {
                short NoOfCalPointsNorth = (short)LastNumCalPoints;
                if (LastNoOfCalPointsNorth == NoOfCalPointsNorth) return LastErrorNorth;
                // With no component, the count is not stored and 0.0 is returned, so the next call
                // tries again.
                if (PXP6 != null)
                {
                    LastNoOfCalPointsNorth = NoOfCalPointsNorth;
                    double EN = PXP6.pxp.ErrorNorth;
                    LastPXPAction = "ErrorNorth";
                    LastErrorNorth = EN;
                    return EN;
                }
            }
            catch (Exception e)
            {
                DopxpExc(e, "ErrorNorthGet");
            }
            return 0.0;
        }
    }

    /// <summary>
    /// Mirrors ErrorNorth, with its own cached count and value.
    /// </summary>
    internal double ErrorWest
    {
        get
        {
            try
            {
                short NoOfCalPointsWest = (short)LastNumCalPoints;
                if (LastNoOfCalPointsWest == NoOfCalPointsWest) return LastErrorWest;
                if (PXP6 != null)
                {
                    LastNoOfCalPointsWest = NoOfCalPointsWest;
                    double EW = PXP6.pxp.ErrorWest;
                    LastPXPAction = "ErrorWest";
                    LastErrorWest = EW;
                    return EW;
                }
            }
            catch (Exception e)
            {
                DopxpExc(e, "ErrorWestGet");
            }
            return 0.0;
        }
    }

    /// <summary>
    /// pnt is the component's zero-based index. Unlike AddCalPoint, this does not recalibrate
    /// afterwards.
    /// </summary>
    internal void RemoveCalPoint(short pnt)
    {
        try
        {
            if (PXP6 != null)
            {
                PXP6.pxp.RemoveCalPoint(pnt);
                LastPXPAction = "RemoveCalPont=" + pnt.ToString();
            }
        }
        catch (Exception e)
        {
            DopxpExc(e, "RemoveCalPoint=" + pnt.ToString());
        }
    }
    /// <summary>
    /// Each of the four term methods changes which terms are enabled, then runs Calibrate and
    /// CalPointErrors. None of them has a try block, so component exceptions reach the caller.
    /// </summary>
    internal void TermsDisableAll()
    {
        if (PXP6 == null) return;
        PXP6.pxp.DisableAllTerms();
        PXP6.pxp.Calibrate();
        PXP6.pxp.CalPointErrors();
    }

    internal void TermsEnableAll()
    {
        if (PXP6 == null) return;
        PXP6.pxp.EnableAllTerms();
        PXP6.pxp.Calibrate();
        PXP6.pxp.CalPointErrors();
    }
    internal void TermsForAltAz()
    {
        if (PXP6 == null) return;
        PXP6.pxp.EnableTermsForAltAz();
        PXP6.pxp.Calibrate();
        PXP6.pxp.CalPointErrors();
    }
    internal void TermsForEquatorial()
    {
        if (PXP6 == null) return;
        PXP6.pxp.EnableTermsForEquatorial();
        PXP6.pxp.Calibrate();
        PXP6.pxp.CalPointErrors();
    }
    /// <summary>
    /// Refits the model with the current points and enabled terms. AdjustLSTInCalPoints and
    /// RemoveCalPoint leave this step to the caller.
    /// </summary>
    internal void CalibrateAll()
    {
        if (PXP6 == null) return;
        PXP6.pxp.Calibrate();
        PXP6.pxp.CalPointErrors();
    }

    /// <summary>
    /// Time or date strings shorter than two characters are replaced with the current local time or
    /// date. The length checks run outside the try block, so a null string throws to the caller.
    /// The point is then appended, stamped and refitted.
    /// </summary>
    internal void AddCalPoint(double PhiEnc, double ThetaEnc, double RA2000, double Dec2000, double LST, double JD, string TimeStr, string DateStr)
    {
        if (TimeStr.Length < 2)
        {
            TimeStr = System.DateTime.Now.ToLongTimeString();
        }
        if (DateStr.Length < 2)
        {
            DateStr = System.DateTime.Now.ToShortDateString();
        }
        try
        {
            if (PXP6 != null)
            {

                PXP6.pxp.AddCalPoint(PhiEnc, ThetaEnc, RA2000, Dec2000, LST, JD);
                // The new point is assumed to be last, at index count - 1. The value is clamped to
                // 0 so the index can never be negative.
                int PNT = (int)PXP6.pxp.NumCalPoints - 1;
                if (PNT < 0) PNT = 0;
                PXP6.pxp.CalPoint[PNT].DateStr = DateStr;
                PXP6.pxp.CalPoint[PNT].TimeStr = TimeStr;
                PXP6.pxp.Calibrate();
                PXP6.pxp.CalPointErrors();
                LastPXPAction = "AddCalPoint PhiEnc=" + PhiEnc.ToString() + " ThetaEnc=" + ThetaEnc.ToString() + " RA=" + RA2000.ToString() + " Dec=" + Dec2000.ToString() + " lst=" + LST.ToString() + " jd=" + JD.ToString();
            }
        }
        catch (Exception e)
        {
            DopxpExc(e, "AddCalPoint PhiEnc=" + PhiEnc.ToString() + " ThetaEnc=" + ThetaEnc.ToString() + " RA=" + RA2000.ToString() + " Dec=" + Dec2000.ToString() + " lst=" + LST.ToString() + " jd=" + JD.ToString());
        }
    }
    /// <summary>
    /// Opens the component's window. When the component is absent or the call throws, the user sees
    /// a message box.
    /// </summary>
    internal void ShowPointXP()
    {
        if (PXP6 != null)
        {
            try
            {
                WritePXPLog("ShowingPXP");
                PXP6.Show();
                LastPXPAction = "ShowPXPx";
            }
            catch (Exception e)
            {
                MyUtil.MessageBoxShow("Couldn't Show PointXP6, Version " + Version + ". Reason: " + e.ToString(), "", 8);
                DopxpExc(e, "ShowPXP");
            }
        }
        else MyUtil.MessageBoxShow("PointXP6  is not available!", "Not a good thing!", 8);
    }
    /// <summary>
    /// Waits for PXPBusy to clear, then goes ahead regardless. The loop sleeps 100 ms and breaks
    /// once count reaches 11, so the longest wait is 12 sleeps, about 1.2 s. Returns false when
    /// there is no component or an exception reaches this method.
    /// </summary>
    internal bool SaveFile(string FullFileName)
    {
        int count = 0;
        while (PXPBusy)
        {
            System.Threading.Thread.Sleep(100);
            if (count++ > 10)
            {
                break;
            }
        }
        PXPBusy = true;
        string MyTimeString = System.DateTime.Now.ToLongTimeString() + " ";

        try
        {
            if (PXP6 != null)
            {
                // WritePXP catches its own write errors, so reaching the next lines does not prove
                // that the file was fully written.
                WritePXP(FullFileName);
                PXP6.pxp.FileName = FullFileName;
                LastPXPAction = "SaveFile=" + FullFileName;
                PXPBusy = false;
                return true;
            }
        }
        catch (Exception e)
        {

            DopxpExc(e, "SaveFile=" + FullFileName);
        }
        PXPBusy = false;
        return false;
    }
    /// <summary>
    /// The component first reads the file itself, and its result is what this method returns. The
    /// same file is then scanned as text to apply its sections: term enables, per-point used flags,
    /// max sensitivity and the alt-alt mount flag. Recalibration happens last. PXPBusy stays set
    /// for the whole load.
    /// </summary>
    internal bool LoadFile(string FullFileName)
    {
        PXPBusy = true;
        try
        {
            if (PXP6 != null)
            {
                LoadedFileName = FullFileName;
                bool b = PXP6.pxp.ReadOldCalFile(FullFileName);
                PXP6.pxp.FileName = FullFileName;

                System.IO.StreamReader SRC = System.IO.File.OpenText(FullFileName);
                string line;
                // T carries across both term sections. The first section fills Enable[1] to
                // Enable[15], and the second continues at Enable[16] to Enable[22], matching the
                // ranges WritePXP writes.
                int T = 1;
                while ((line = SRC.ReadLine()) != null)
                {
                    if (line.IndexOf("Terms Enabled") >= 0)
                    {
                        for (int j = 0; j < 15; j++)
                        {
                            line = SRC.ReadLine();
                            line = line.ToLower();
                            // A line counts as enabled when it contains "1" or "true" in any case.
                            // "0" gives false, and "True" or "1" give true.
                            if (line.IndexOf("1") >= 0 || line.IndexOf("true") >= 0)
                                PXP6.pxp.Enable[T++] = true;
                            else
                                PXP6.pxp.Enable[T++] = false;
                        }
                        break;
                    }
                }
                // This loop continues from where the first one stopped, so it finds the second
                // "Terms Enabled" header, which holds the terms beyond 15.
                while ((line = SRC.ReadLine()) != null)
                {
                    if (line.IndexOf("Terms Enabled") >= 0)
                    {
                        for (int i = 0; i < 7; i++)
                        {
                            line = SRC.ReadLine();
                            line = line.ToLower();
                            if (line.IndexOf("1") >= 0 || line.IndexOf("true") >= 0)
                                PXP6.pxp.Enable[T++] = true;
                            else
                                PXP6.pxp.Enable[T++] = false;
                        }

                        break;
                    }
                }
                SRC.Close();

                // The file is reopened from the start because "Cal Points Used" comes before the
                // second "Terms Enabled" section, which the first reader has already passed.
                SRC = System.IO.File.OpenText(FullFileName);
                while ((line = SRC.ReadLine()) != null)
                {
                    T = 0;
                    if (line.IndexOf("Cal Points Used") >= 0)
                    {
                        // Reads as many lines as the component now holds points after its own file
                        // read, one used flag per point in order.
                        for (int i = 0; i < PXP6.pxp.NumCalPoints; i++)
                        {
                            line = SRC.ReadLine();
                            line = line.ToLower();
                            if (line.IndexOf("1") >= 0 || line.IndexOf("true") >= 0)
                                PXP6.pxp.CalPoint[i].Used = true;
                            else
                                PXP6.pxp.CalPoint[i].Used = false;
                        }

                        break;
                    }
                }
                // Max Sensitivity and IsAltAlt follow each other in file order, so the same reader
                // keeps scanning forward to reach them.
                while ((line = SRC.ReadLine()) != null)
                {
                    T = 0;
                    if (line.IndexOf("Max Sensitivity") >= 0)
                    {
                        line = SRC.ReadLine();
                        try
                        {
                            // The value is accepted only when it is strictly between 1 and 33333;
                            // otherwise the component keeps its current value. If reading the
                            // number throws, 299 is used instead.
                            double S = MyUtil.Get1stIntFromLine(line);
                            if (S > 1.0 && S < 33333.0)
                                PXP6.pxp.MaxSensitivity = S;
                        }
                        catch
                        {
                            PXP6.pxp.MaxSensitivity = 299.0;
                        }
                        break;
                    }
                }
                while ((line = SRC.ReadLine()) != null)
                {
                    if (line.IndexOf("IsAltAlt") >= 0)
                    {
                        line = SRC.ReadLine();
                        line = line.ToLower();
                        // Only "true" sets the alt-alt mount. Any other text leaves the mount as
                        // it is.
                        if (line.IndexOf("true") >= 0)
                        {
                            PXP6.pxp.Mount = SRSLib.PXPLib.MountType.mtAltAlt;
                        }
                        break;
                    }
                }
                SRC.Close();
                // The fit runs after all enables and used flags are applied, so it reflects the
                // settings just loaded.
                PXP6.pxp.Calibrate();
                PXP6.pxp.CalPointErrors();
                LastPXPAction = "LoadFile=" + FullFileName;
                LoadedNewPXPFile = true;
                PXPBusy = false;
                return b;
            }
        }
        catch (Exception e)
        {
            DopxpExc(e, "LoadFile=" + FullFileName);
        }
        PXPBusy = false;
        return false;
    }

    /// <summary>
    /// Returns false only when the component throws. With no component it returns true and leaves
    /// both ref values untouched.
    /// </summary>
    internal bool GetFieldAngleAndRate( double LST, double JD, double RA, double Dec, short TSign, ref double ParalacticAngle, ref double ParalacticRate)
    {
        if (PXP6 != null)
        {
            {
                try
                {
                    double PA = PXP6.pxp.GetFieldAngle(LST, JD, RA, Dec, (int)TSign);
                    double PR = PXP6.pxp.GetFieldAngleRate(LST, JD, RA, Dec, (int)TSign);     // This is in rad rev/sec, needs to be rad/sec
                    // The rate is divided by this fixed factor. For example, a component rate of
                    // 1.45444104332861e-04 gives 2.0.
                    PR = PR / 7.27220521664304e-05;
                    ParalacticAngle = PA;
                    ParalacticRate = PR;
                }
                catch
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// While PXPBusy is set, returns the last results without calling the component. On an
    /// exception both outputs are set to 0.0. With no component, the ref values are left as the
    /// caller passed them.
    /// </summary>
    internal void EncoderToCelestial(double LST, double JD, double ThetaEnc, double PhiEnc, ref double RARad2000, ref double DecRad2000)
    {
        if (PXPBusy)
        {
            RARad2000 = LastRARad;
            DecRad2000 = LastDeRad;
            LastPXPAction = "EncToCel lst=" + LST.ToString() + " JD=" + JD.ToString() + " ThetaEnc=" + ThetaEnc.ToString() + " PhiEnc=" + PhiEnc.ToString();
            return;
        }
        if (PXP6 != null)
        {
            try
            {
                PXP6.pxp.EnctoJ2000(LST, JD, ThetaEnc, PhiEnc, ref RARad2000, ref DecRad2000);
                LastRARad = RARad2000;
                LastDeRad = DecRad2000;
                LastPXPAction = "EncToCel Last Values Being Used. lst=" + LST.ToString() + " JD=" + JD.ToString() + " ThetaEnc=" + ThetaEnc.ToString() + " PhiEnc=" + PhiEnc.ToString();
            }
            catch (Exception e)
            {
                RARad2000 = DecRad2000 = 0.0;
                // Encoder angles in the error line are multiplied by 57.29577951308, so they are
                // logged in degrees.
                DopxpExc(e, "EncoderToCelestial LST=" + LST.ToString() + " JD=" + JD.ToString() + " ThetaEnc=" + (ThetaEnc * 57.29577951308).ToString() + " PhiEnc=" + (PhiEnc * 57.29577951308).ToString());
            }
        }
    }
    /// <summary>
    /// idx is zero-based. On an exception the ref values keep whatever was assigned before the
    /// failure.
    /// </summary>
    internal void GetCalPoint(short idx, ref double PhiEnc, ref double ThetaEnc, ref double RA, ref double Dec, ref double LST, ref double JD, ref string TimeS, ref string DateS, ref bool Used)
    {
        if (PXP6 != null)
        {
            try
            {
                PXP6.pxp.GetCalPoint(idx, ref PhiEnc, ref ThetaEnc, ref RA, ref Dec, ref LST, ref JD, ref Used);
                TimeS = PXP6.pxp.CalPoint[idx].TimeStr;
                DateS = PXP6.pxp.CalPoint[idx].DateStr;
                LastPXPAction = "GetCalPoint";
            }
            catch (Exception e)
            {
                DopxpExc(e, "GetCalPointx");
            }
        }
    }
    /// <summary>
    /// Mirrors EncoderToCelestial in the other direction. Tsign is passed straight through to the
    /// component.
    /// </summary>
    internal void CelestialToEncoder(double LST, double JD, double RARad2000, double DecRad2000, short Tsign, ref double ThetaEnc, ref double PhiEnc)
    {
        if (PXPBusy)
        {
            ThetaEnc = LastThetaEnc;
            PhiEnc = LastPhiEnc;
            LastPXPAction = "CelToEnc. LastValues Being Used... LST=" + LST.ToString() + " JD=" + JD.ToString() + " ra=" + RARad2000.ToString() + " Dec=" + DecRad2000.ToString() + " tsign=" + Tsign.ToString();
            return;
        }
        if (PXP6 != null)
        {
            try
            {
                PXP6.pxp.J2000toEnc(LST, JD, RARad2000, DecRad2000, Tsign, ref ThetaEnc, ref PhiEnc);
                LastThetaEnc = ThetaEnc;
                LastPhiEnc = PhiEnc;
                LastPXPAction = "CelToEnc LST=" + LST.ToString() + " JD=" + JD.ToString() + " ra=" + RARad2000.ToString() + " Dec=" + DecRad2000.ToString() + " tsign=" + Tsign.ToString();
            }
            catch (Exception e)
            {
                ThetaEnc = PhiEnc = 0.0;
                DopxpExc(e, "CelestialToEncoder=" + LST.ToString() + " JD=" + JD.ToString() + " ra=" + RARad2000.ToString() + " Dec=" + DecRad2000.ToString() + " tsign=" + Tsign.ToString());
            }
        }
    }
    /// <summary>
    /// Passes the component's four error figures through unchanged. With no component, or when the
    /// call throws, the ref values are not touched.
    /// </summary>
    internal void GetErrors(ref double MaxErrSel, ref double RMSErrSel, ref double MaxErAl, ref double RMSErAl)
    {
        if (PXP6 != null)
        {
            try
            {
                PXP6.pxp.GetErrors(ref MaxErrSel, ref RMSErrSel, ref MaxErAl, ref RMSErAl);
                LastPXPAction = "GetErrors";
            }
            catch (Exception e)
            {
                DopxpExc(e, "GetErrors");
            }
        }
    }

    /// <summary>
    /// Closes the component window, then kills the first process found under the PointXP6 name, if
    /// there is one. PXP6 keeps its reference after closing.
    /// </summary>
    internal void ClosePXPAX()
    {
        System.Diagnostics.Process[] P = null;
        try
        {
            if (PXP6 != null) PXP6.Close();
            P = System.Diagnostics.Process.GetProcessesByName("PointXP6");
            if (P.Length != 0) P[0].Kill();
        }
        catch (Exception e)
        {
            DopxpExc(e, "KillPointXP6");
        }
    }
    /// <summary>
    /// Records every failure: it bumps the counter, keeps the latest message in PXPExceptionString,
    /// and appends a line to PXPAXErrors.txt. Once more than 100 failures have built up, it closes,
    /// disposes and recreates the component.
    /// </summary>
    void DopxpExc(Exception e, string ES)
    {
        PXPExceptions++;
        PXPExceptionString = System.DateTime.Now.ToLongTimeString() + " " + e.Message + " " + ES;
        try
        {
            System.IO.StreamWriter pxpExcDbg = System.IO.File.AppendText(MyUtils.CNST.DataPath + "PXPAXErrors.txt");
            pxpExcDbg.WriteLine(System.DateTime.Now.ToLongTimeString() + "." + System.DateTime.Now.Millisecond.ToString() + "LastAct=" + LastPXPAction
                + " Exception in PXPAX! PXPAXFunction=" + ES + " ExcMess=" + e.Message);
            pxpExcDbg.Close();
        }
        catch { }

        // The 101st failure since the last reset starts a restart attempt.
        if (PXPExceptions > 100)
        {

            // With no component there is nothing to restart, so the counter keeps growing and
            // every further failure is only logged.
            if ((PXP6) != null)
            {
                // The counter is reset before the attempt, so a failed restart does not retrigger
                // on the very next exception.
                PXPExceptions = 0;
                try
                {
                    PXP6.Close();
                    PXP6.Dispose();
                }
                catch
                { }
                try
                {
                    System.IO.StreamWriter pxpExcDbg = System.IO.File.AppendText(MyUtils.CNST.DataPath + "PXPAXErrors.txt");
                    pxpExcDbg.WriteLine("Trying to Restart PXPAX.....");
                    pxpExcDbg.Close();
                    PXP6 = new PointXP6.fPXP();
                    Version = PXP6String;
                    PXP6.pxp.InitPointXP();
                    NeedsRestart = true;
                }
                catch (Exception f)
                {
                    // A failed restart leaves PXP6 null. From then on no further restart is tried,
                    // because that needs a non-null component.
                    PXP6 = null;
                    System.IO.StreamWriter pxpExcDbg = System.IO.File.AppendText(MyUtils.CNST.DataPath + "PXPAXErrors.txt");
                    pxpExcDbg.WriteLine("Tried to Restart PXPAX.  Failed!" + ES + " ExcMess=" + f.Message);
                    pxpExcDbg.Close();

                }
            }
        }
    }
    /// <summary>
    /// Writes the text calibration format: one header line per section, values padded with spaces,
    /// and a blank line after each section. The writer is created outside the try block, so a
    /// failure to open the file reaches SaveFile's catch.
    /// </summary>
    void WritePXP(string fn)
    {
        if (PXP6 == null) return;

        System.IO.StreamWriter pxpsw = new System.IO.StreamWriter(fn);
        try
        {
            pxpsw.WriteLine("Number of Cal Stars:");
            int NoOfCalStars = (int)PXP6.pxp.NumCalPoints;
            // LoadFile takes its used-flag count from the component, not from this number.
            pxpsw.WriteLine(" " + NoOfCalStars.ToString() + " ");
            pxpsw.WriteLine("");


            System.DateTime Y2000 = new System.DateTime(2000, 1, 1);
            System.DateTime MTN = default(System.DateTime);
            MTN = System.DateTime.Now;
            Coordinates RAD2000 = new Coordinates();
            for (int i = 0; i < NoOfCalStars; i++)
            {
                pxpsw.WriteLine("Cal Star " + (i + 1).ToString() + ":");
                pxpsw.WriteLine(PXP6.pxp.CalPoint[i].Name);
                pxpsw.WriteLine("RA, Dec:");
                RAD2000.HrAz = PXP6.pxp.CalPoint[i].RA;
                RAD2000.DecAlt = PXP6.pxp.CalPoint[i].Dec;
                pxpsw.WriteLine(" " + RAD2000.HrAz.ToString() + " ");
                pxpsw.WriteLine(" " + RAD2000.DecAlt.ToString() + " ");
                pxpsw.WriteLine("AltEnc, AzEnc:");
                pxpsw.WriteLine(" " + PXP6.pxp.CalPoint[i].ThetaEnc.ToString() + " ");
                pxpsw.WriteLine(" " + PXP6.pxp.CalPoint[i].PhiEnc.ToString() + " ");
                pxpsw.WriteLine("LST, JD:");
                pxpsw.WriteLine(" " + PXP6.pxp.CalPoint[i].LSTMark.ToString() + " ");
                pxpsw.WriteLine(" " + PXP6.pxp.CalPoint[i].JDMark.ToString() + " ");
                pxpsw.WriteLine("Time, Date:");
                pxpsw.WriteLine(PXP6.pxp.CalPoint[i].TimeStr);
                pxpsw.WriteLine(PXP6.pxp.CalPoint[i].DateStr);
                pxpsw.WriteLine("");
            }
            pxpsw.WriteLine("Latitude, Longitude, TimeZone, DST:");
            pxpsw.WriteLine(" " + PXP6.pxp.Latitude.ToString() + " ");
            pxpsw.WriteLine(" " + PXP6.pxp.Longitude.ToString() + " ");
            System.TimeZone localZone = System.TimeZone.CurrentTimeZone;
            // Only the whole hours of the current UTC offset are written. For example, an offset
            // of -3:30 is written as -3.
            pxpsw.WriteLine(" " + (localZone.GetUtcOffset(System.DateTime.Now)).Hours.ToString() + " ");
            int IntDST = 0;
            // Writes 1 when GetDaylightSavings returns true and 0 otherwise.
            if (PointXPByCyreren.GetDaylightSavings()) IntDST++;
            pxpsw.WriteLine(" " + IntDST.ToString() + " ");
            pxpsw.WriteLine("");

            // The direction flag and the 2π full turn are written as constants, not taken from the
            // component.
            pxpsw.WriteLine("CW Azimuth, MaxAzCounts:");
            pxpsw.WriteLine("True");
            pxpsw.WriteLine(" " + (6.28318530718).ToString() + " ");
            pxpsw.WriteLine("");

            pxpsw.WriteLine("Altitude Up, MaxAltCounts:");
            pxpsw.WriteLine("True");
            pxpsw.WriteLine(" " + (6.28318530718).ToString() + " ");
            pxpsw.WriteLine("");

            pxpsw.WriteLine("IsAltAz, IsGEM:");
            pxpsw.WriteLine((PXP6.pxp.Mount == SRSLib.PXPLib.MountType.mtAltAzm).ToString());
            pxpsw.WriteLine((PXP6.pxp.Mount == SRSLib.PXPLib.MountType.mtGEM).ToString());
            pxpsw.WriteLine("");
            pxpsw.WriteLine("Temperature, Pressure:");
            pxpsw.WriteLine(" " + PXP6.pxp.Temperature.ToString() + " ");
            pxpsw.WriteLine(" " + PXP6.pxp.Pressure.ToString() + " ");
            pxpsw.WriteLine("");

            pxpsw.WriteLine("Terms Enabled:");
            // Indices 1 to 15 here and 16 to 22 in the later section are the two ranges LoadFile
            // reads back in the same order.
            for ( int i = 1; i<16;i++)
            {
                if (PXP6.pxp.Enable[i])
                {
                    pxpsw.WriteLine("1");
                }
                else
                {
                    pxpsw.WriteLine("0");
                }
            }
            pxpsw.WriteLine("");

            // One line per point, in point order. LoadFile reads exactly as many lines as the
            // component holds points.
            pxpsw.WriteLine("Cal Points Used:");
            for (int i = 0; i < NoOfCalStars; i++)
            {
                if (PXP6.pxp.CalPoint[i].Used)
                {
                    pxpsw.WriteLine("1");
                }
                else
                {
                    pxpsw.WriteLine("0");
                }
            }
            pxpsw.WriteLine("");

            // The scale factors and clock rate error are always written as 1, 1 and 0.0.
            pxpsw.WriteLine("Scale Factors, Theta, Phi:");
            pxpsw.WriteLine(" 1");
            pxpsw.WriteLine(" 1");
            pxpsw.WriteLine("");

            pxpsw.WriteLine("Clock Rate Error:");
            pxpsw.WriteLine("0.0");
            pxpsw.WriteLine("");

            pxpsw.WriteLine("Terms Enabled:");
            for (int i = 16; i < 23; i++)
            {
                if (PXP6.pxp.Enable[i])
                {
                    pxpsw.WriteLine("1");
                }
                else
                {
                    pxpsw.WriteLine("0");
                }
            }
            pxpsw.WriteLine("");

            pxpsw.WriteLine("Enable Refraction:");
            if (PXP6.pxp.EnableRefraction)
            {
                pxpsw.WriteLine("1");
            }
            else
            {
                pxpsw.WriteLine("0");
            }
            pxpsw.WriteLine("");

            pxpsw.WriteLine("Max Sensitivity:");
            pxpsw.WriteLine(" " + PXP6.pxp.MaxSensitivity);
            pxpsw.WriteLine("");

            pxpsw.WriteLine("IsAltAlt:");
            pxpsw.WriteLine((PXP6.pxp.Mount == SRSLib.PXPLib.MountType.mtAltAlt).ToString());


            pxpsw.Close();
            // The default calibration file is deleted after every successful write, whatever file
            // name was saved.
            if (System.IO.File.Exists(TelControl.DefaultPXPFileName))
            {
                System.IO.File.Delete(TelControl.DefaultPXPFileName);
            }

        }
        catch 
        {
            // On any exception the writer is closed and the error goes no further, so SaveFile
            // still returns true.
            if (pxpsw != null) pxpsw.Close();
        }
    }
}
}
