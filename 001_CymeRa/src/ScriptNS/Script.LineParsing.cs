/*
 * Moves script text between the TBScriptFile editor and the fixed 2048-entry SLines buffer, and
 * splits single script lines into a command word plus up to three numbers (p1..p3) and two strings
 * (s1, s2). WindowToLines fills the buffer from the editor and, on the way, looks for a DefaultPS
 * plate-file reference, which sets HasPastPlate and FitsFileNumber. LinesToWindow writes the
 * buffer back and bolds line LinePtr. ParseLine strips comments, collapses spaces and then picks
 * parameters by command. WriteScriptLog appends to the script log, and UpdateAnchor makes the
 * current position the new reference for relative moves.
 */
using System;
using System.Windows.Forms;
using System.IO;
using MyUtils;
using System.Net.Sockets;
using TelControlns;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;

namespace ScriptNS
{
    public partial class Script : Form
    {
        /// <summary>
        /// Copying stops at the first empty entry, so with SLines "a", "", "b" only "a" is shown,
        /// and the text ends with a CRLF after its last line.
        /// </summary>
        private void LinesToWindow()
        {
            string rslt = "";
            TBScriptFile.Clear();
            for (int i = 0; i < 2048; i++)
            {
                if (SLines[i].Length < 1) break;
                rslt += SLines[i] + "\r\n";
            }
            TBScriptFile.Text = rslt;
            TBScriptFile.BoldLine(LinePtr);
        }

        /// <summary>
        /// Every one of the 2048 entries is cleared first, so lines left from a longer earlier
        /// script can't survive. Editor lines past 2048 are dropped.
        /// </summary>
        private bool WindowToLines()
        {
            bool HasPastPlate = false;
            // returns true if we have a DefaultPS in the file
            for (int i = 0; i < 2048; i++) SLines[i] = "";

            HasPastPlate = false;
            FitsFileNumber = -1;
            string rslt = TBScriptFile.Text;
            // Splitting on "\n" alone keeps a trailing '\r' on each line, so it is trimmed when
            // the line is stored.
            string[] SLns = rslt.Split("\n".ToCharArray());
            for (int i = 0; i < SLns.Length; i++)
            {
                if (i >= 2048) break;
                SLines[i] = SLns[i].TrimEnd('\r');
                if (!HasPastPlate)
                {
                    // Lets recall Past Plates 
                    if (SLines[i].Length < PastOrLoadStart)
                        continue;
                    // The search starts at index 1, so a line that begins with DefaultPS at index
                    // 0 is not matched.
                    if (SLines[i].IndexOf("DefaultPS", 1) < 1)
                        continue;
                    // Only the first '_' and the first '.' after index 1 count, and exactly three
                    // characters must lie between them. For "load C:\DefaultPS_042.fits" this
                    // gives "042", so FN is 42.
                    int StPos = SLines[i].IndexOf("_", 1);
                    int NumLen = SLines[i].IndexOf(".", 1);
                    if (StPos < 1 || NumLen < 1)
                        continue;
                    NumLen = NumLen - StPos - 1;
                    if (NumLen != 3)
                        continue;
                    string FileNumStr = SLines[i].Substring(StPos + 1, NumLen);

                    try
                    {
                        int FN = Convert.ToInt32(FileNumStr);
                        // FitsFileNumber is set to 0, not to FN. For "000", FN is 0, so
                        // HasPastPlate still becomes true while FitsFileNumber stays -1. After the
                        // first match, later lines are copied but not checked.
                        if (FN > 0 && FN < 1000)
                            FitsFileNumber = 0;
                        HasPastPlate = true;
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            return HasPastPlate;
        }

        string GetFilePathNameFromString(string fs)
        {
            // Steps back one character so the drive letter comes before the colon, e.g. "camera x
            // C:\img.fits" gives "C:\img.fits". With no colon the path starts at the first '/'
            // ("camera x /tmp/img.fits"); with neither the result is empty.
            int pos = fs.IndexOf(":");
            // this is for the drive letter
            if (pos > 1) pos--;
            if (pos < 0) pos = fs.IndexOf("/");
            if (pos < 0) return "";
            fs = fs.Substring(pos);
            return fs;
        }

        /// <summary>
        /// Returns the whole cleaned line for camera, slewaltaz, panaltaz, synctoplate and for
        /// lines of a single word. It returns the command word for runprogram and for the other
        /// commands. Outputs start at 0 or "" and keep those values when a token is missing or
        /// can't be converted.
        /// </summary>
        private string ParseLine(string ln, out double p1, out double p2, out double p3, out string s1, out string s2)
        {
            s1 = ""; s2 = "";
            // Everything from the first ';' on is a comment.
            if (ln.IndexOf(";") >= 0) ln = ln.Substring(0, ln.IndexOf(";"));
            string Delim = " ;\t";
            char[] Delimiter = Delim.ToCharArray();
            ln = ln.TrimEnd(Delimiter);

            string lastln = ln;
            // Each pass shrinks runs of spaces, and the loop ends once a pass changes nothing.
            // After the loop lastln holds the collapsed line, which runprogram uses below.
            for (int i = 0; i < 20; i++)
            {
                ln = ln.Replace("  ", " ");
                if (ln == lastln) break;
                lastln = ln;
            }

            // if possible, get parameters 1 and 2 with reasonable defaults
            p1 = 0.0;
            p2 = 0.0;
            p3 = 0.0;
            Delim = " ,";
            Delimiter = Delim.ToCharArray();
            string[] Parms = ln.Split(Delimiter, StringSplitOptions.RemoveEmptyEntries);
            int pcount = Parms.GetLength(0);

            if (pcount <= 1) return ln;

            if (Parms[0].ToLower() == "camera")
            {
                if (pcount > 1)
                {
                    try
                    {
                        s1 = Parms[1];
                        s1 = s1.ToLower();
                    }
                    catch { s1 = ""; }
                }
                if (pcount > 2)
                {
                    // s2 is set before the number is converted. So if the third token is a path, a
                    // conversion failure leaves p1 at 0 but keeps the path in s2.
                    try
                    {
                        s2 = GetFilePathNameFromString(ln);
                        p1 = MyUtil.MyConvertToDouble(Parms[2]);
                    }
                    catch { }
                }
                return ln;
            }

            if (Parms[0].ToLower() == "slewaltaz")
            {
                if (pcount > 2)
                {
                    // Both angles are given as degree strings and stored in radians.
                    p1 = ToStrings.Degs2Rads(Parms[1]);
                    p2 = ToStrings.Degs2Rads(Parms[2]);
                }
                return ln;
            }

            if (Parms[0].ToLower() == "panaltaz")
            {
                if (pcount > 2)
                {
                    p1 = ToStrings.Degs2Rads(Parms[1]);
                    p2 = ToStrings.Degs2Rads(Parms[2]);
                    // Without a fourth token the speed falls back to LastSpeed.
                    p3 = LastSpeed;
                    if (pcount > 3)
                    {
                        // Optional speed specified
                        try
                        {
                            p3 = MyUtil.MyConvertToDouble(Parms[3]);
                        }
                        catch { }
                    }
                }
                return ln;
            }

            if (Parms[0].ToLower() == "synctoplate")
            {
                if (pcount > 1)
                    s1 = GetFilePathNameFromString(ln);
                return ln;
            }

            if (Parms[0].ToLower() == "runprogram")
            {
                if (pcount <= 1)
                    return "";
                s1 = Parms[1];
                string rslt = Parms[0];
                // Replace removes every occurrence of the command and program text, not just the
                // first. For "runprogram app.exe a,b" the rest is "a,b", which gives s2 "a b".
                lastln = lastln.Replace(Parms[0], "");
                lastln = lastln.Replace(Parms[1], "");
                Delim = " ,";
                Delimiter = Delim.ToCharArray();
                lastln = lastln.TrimStart(Delimiter);
                Delim = ",";
                Delimiter = Delim.ToCharArray();
                Parms = lastln.Split(Delimiter);
                pcount = Parms.GetLength(0);
                s2 = Parms[0];
                for (int i = 1; i < pcount; i++) s2 += " " + Parms[i];
                return rslt;
            }

            // this one is for the regular commands pertaining to objects, and in this case we have our alternate NameOnly signifying p1 is a name
            bool AltName = false;
            if (Parms[0].ToLower() == "slew" || Parms[0].ToLower() == "pan" || Parms[0].ToLower() == "panrel" || Parms[0].ToLower() == "slewj2k")
                AltName = true;

            int Extra = 0;
            if (AltName)
            {
                if (Parms[1][0] == 'M' || Parms[1][0] == 'N' || Parms[1][0] == 'I' || Parms[1][0] == 'm' || Parms[1][0] == 'n' || Parms[1][0] == 'i')
                {
                    // A split name such as "M 31" is joined to "M31". Extra then shifts the index
                    // of the following parameter by one.
                    if (MyUtil.NoNumsInString(Parms[1]) && Parms.Length > 2 && MyUtil.StringIsNum(Parms[2]))
                    {
                        Parms[1] = Parms[1] + Parms[2];
                        Extra++;
                    }

                    Coordinates Lnk = new Coordinates();
                    string Alt = "";
                    bool GotIt = MyUtil.GetNGCICOrM(Parms[1], Lnk, ref Alt);
                    // If the name can't be resolved, the command word is returned with p1 and p2
                    // still 0.
                    if (!GotIt) return Parms[0];
                    p1 = Lnk.HrAz;
                    p2 = Lnk.DecAlt;
                    if (pcount > 2 + Extra)
                    {
                        // A colon marks a sexagesimal value, converted to radians; a plain number
                        // is taken as it is; a key=value token leaves p3 at 0.
                        if (Parms[2 + Extra].IndexOf(":") > 0) p3 = ToStrings.Degs2Rads(Parms[2 + Extra]);
                        else if (ToStrings.StringIsNum(Parms[2 + Extra])) p3 = MyUtil.MyConvertToDouble(Parms[2 + Extra]);
                        else if (Parms[2 + Extra].IndexOf("=") > 0)
                            // just skip like default w/o a result
                            p3 = 0.0;
                    }
                    return Parms[0];
                }
                else p1 = ToStrings.Time2Rads(Parms[1]);
            }
            else
            {
                // For commands other than slew, pan, panrel and slewj2k, p1 is read as a plain
                // number, or 0 if it isn't one.
                if (ToStrings.StringIsNum(Parms[1]))
                    p1 = MyUtil.MyConvertToDouble(Parms[1]);
                else p1 = 0.0;
            }

            if (pcount == 2) return (Parms[0]);
            // For slew-type commands the second coordinate is a degree string converted to
            // radians. For other commands it is a plain number.
            if (AltName) p2 = ToStrings.Degs2Rads(Parms[2]);
            else if (ToStrings.StringIsNum(Parms[2]))
                p2 = MyUtil.MyConvertToDouble(Parms[2]);
            else
                p2 = 0.0;

            if (pcount == 3) return (Parms[0]);

            // The fourth token follows the same rules as the optional parameter after a catalog
            // name.
            if (Parms[3].IndexOf(":") > 0) p3 = ToStrings.Degs2Rads(Parms[3]);
            else if (ToStrings.StringIsNum(Parms[3]))
                p3 = MyUtil.MyConvertToDouble(Parms[3]);
            else
                if (Parms[3].IndexOf("=") > 0)
                    p3 = 0.0;                // default is just skip if specified, alt is to just not have 4th.

            return (Parms[0]);
        }

        private void WriteScriptLog(string LogStrg)
        {
            try
            {
                // Each entry carries the 1-based script line number and the local date and time.
                // BTReadLog is enabled only after a write succeeds, and any failure is ignored.
                StreamWriter log = System.IO.File.AppendText(ScriptLogFileNamePath);
                log.WriteLine(LogStrg + " LineNumber=" + (LinePtr + 1).ToString() + " " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString());
                log.Close();
                BTReadLog.Enabled = true;
            }
            catch { }
        }
    
        /// <summary>
        /// The current coordinates become the anchor, and the accumulated relative offsets are set
        /// back to zero.
        /// </summary>
        void UpdateAnchor()
        {
            AnchorRa = CurRa;
            AnchorDe = CurDec;
            TotalRelDe = TotalRelRa = 0.0;
        }
    }
}
