using System;
using System.IO;
using System.Windows.Forms;
using MyUtils;
using TelControlns;

namespace Cymera
{
    /// <summary>
    /// Type codes of the objects placed on the chart (ScreenObject.Type). They match
    /// SkyWindow.ObjectType: 0-5 are the deep-sky kinds of dso.bin, 12 (comets) is also written
    /// as SpectralTypeLen by the loaders.
    /// </summary>
    internal static class CCfg
    {
        internal enum EnumSkyObjectTypes
        {
            Stars = 0, Galaxy = 1, OpenCluster = 2, GlobularCluster = 3, PlanetaryNebulae = 4, Nebula = 5,
            Planet = 6, CalPoints = 7, FutureCalPoints = 8, FOVIndicator = 9, OtherDSO = 10, Asteroids = 11, Comets = 12
        }
    }

    public partial class SkyWindow : Form
    {
        static class Coords
        {
            internal const double Deg2Rad = CNST.D2R;
        }

        static class MyMath
        {
            internal const double PIOVER180 = CNST.D2R;
            internal const double PIOVER2 = CNST.PD2;
            internal const double PI2 = CNST.PT2;
        }

        /// <summary>
        /// Shows the target as a blinking mark and asks Goto, Sync or Cancel. Goto slews there,
        /// with the rates (arcsec per second) and the orbit code when the Track box is ticked. Sync
        /// hands the position to the init form.
        /// </summary>
        private void DoGotoSyncWithParms(double ra, double dec, string text, bool track,
            double raRate = 0, double decRate = 0, int whichOrbit = 0)
        {
            DrawMaybeRA = ra;
            DrawMaybeDec = dec;
            DrawMaybe = 1;
            int answer = MyUtil.ThreeWithTimer(text, "Goto or Sync?", "Goto", "Sync", "Cancel", "", 0,
                track ? "Track" : "", TelCon.AllRed);
            DrawMaybe = 0;
            if (answer == 1)
            {
                bool trackIt = track && MyUtil.ThreeWithTimerBoolOption;
                MyPlanetoidRateRA = trackIt ? raRate * CNST.AS2R : 0;
                MyPlanetoidRateDec = trackIt ? decRate * CNST.AS2R : 0;
                SlewToCoordinates(ra, dec, trackIt, trackIt ? whichOrbit : 0);
            }
            else if (answer == 2)
            {
                infm.DoInit(ra, dec, 0, TelCon, cfg);
            }
            MyInvalidate();
        }

        /// <summary>
        /// Text for the codes of TelControl.Slew and SlewToCoordinates; "" when the slew started.
        /// </summary>
        private string GetSlewFailReason(int code)
        {
            switch (code)
            {
                case 0: return "";
                case 1: return "Slew Requires Meridian Flip!";
                case 2: return "Motor(s) in Blinky Mode!";
                case 3: return "Below the Altitude Limit!";
                case 4: return "Scope is not Initialized!";
                case 5: return "Can't Slew When Parked!";
                default: return "Slew failed, code " + code;
            }
        }

        /// <summary>
        /// Counts the loaded stars brighter than each half magnitude: entry q holds the number
        /// brighter than q / 2. Nothing is counted before the star file is loaded.
        /// </summary>
        private void UpdateStarsBrighterThanMagLimit()
        {
            if (!StarsLoaded) return;
            for (int q = 0; q < StarsBrighterThan.Length; q++)
            {
                int n = 0;
                foreach (StarStruct s in StarData)
                    if (s != null && s.Mag < q / 2.0f) n++;
                StarsBrighterThan[q] = n;
            }
        }

        /// <summary>
        /// Reads the hygdata_v3.bin record at offset (135-byte layout, as LoadStarsFromFile) and
        /// returns its description; ra and dec get the position of date in radians.
        /// </summary>
        private string GetStarFromBinFile(long offset, BinaryReader br, ref double ra, ref double dec, bool fromAscom = false)
        {
            br.BaseStream.Seek(offset, SeekOrigin.Begin);
            float mag = br.ReadSingle();
            Coordinates c = new Coordinates();
            c.HrAz = br.ReadDouble();
            c.DecAlt = br.ReadDouble();
            double pmRA = br.ReadDouble();
            double pmDec = br.ReadDouble();
            MyUtil.Precess(c, c, new DateTime(2000, 1, 1), DateTime.Now, pmRA, pmDec);
            MyUtil.Nutate(c, TelControl.CenturiesSince);
            MyUtil.Aberrate(c, TelControl.CenturiesSince);
            ra = c.HrAz;
            dec = c.DecAlt;
            int hip = br.ReadInt32();
            int hd = br.ReadInt32();
            int hr = br.ReadInt32();
            double dist = br.ReadDouble();
            br.ReadSingle();                                 // absolute magnitude
            float colorIdx = br.ReadSingle();
            br.ReadSingle();                                 // variable min and max
            br.ReadSingle();
            br.ReadChars(GlIdLen);
            br.ReadChars(BayFlamLen);
            string name = new string(br.ReadChars(STProperNameLen)).Replace("~", "");
            string spectral = new string(br.ReadChars(SpectralTypeLen)).Replace("~", "");
            string constel = new string(br.ReadChars(STConstLen)).Replace("~", "");

            string s = "Mag=" + mag + "\r\nHIP=" + hip + "\r\nHD=" + hd + "\r\nHR=" + hr;
            if (spectral.Length > 0) s += "\r\nSpectralType=" + spectral;
            if (colorIdx > 0) s += "\r\nColorIdx(B-V)=" + colorIdx;
            if (constel.Length > 0) s += "\r\nConstel=" + constel;
            s += "\r\nDistance=" + Math.Round(dist * 3.262, 1) + "L.Y.";
            if (name.Length > 0) s += "\r\nName=" + name;
            return fromAscom ? s.Replace("\r\n", ", ") : s;
        }

        /// <summary>
        /// Reads the dso.bin record at offset (92-byte layout, as LoadDeepSkyFromFile) and returns
        /// its description; ra and dec get the position of date in radians.
        /// </summary>
        private string GetDeepSkyFromBinFile(long offset, BinaryReader br, ref double ra, ref double dec, bool fromAscom = false)
        {
            br.BaseStream.Seek(offset, SeekOrigin.Begin);
            float mag = br.ReadSingle();
            if (mag < 0) mag = 19.99f;
            Coordinates c = new Coordinates();
            c.HrAz = br.ReadDouble();
            c.DecAlt = br.ReadDouble();
            MyUtil.Precess(c, c, new DateTime(2000, 1, 1), DateTime.Now);
            MyUtil.Nutate(c, TelControl.CenturiesSince);
            MyUtil.Aberrate(c, TelControl.CenturiesSince);
            ra = c.HrAz;
            dec = c.DecAlt;
            byte type = br.ReadByte();
            float size1 = br.ReadSingle();
            float size2 = br.ReadSingle();
            br.ReadSingle();                                 // position angle
            br.ReadChars(DSConstLen);
            string name = new string(br.ReadChars(DSProperNameLen)).Replace("~", "");
            string id1 = new string(br.ReadChars(ID1Len)).Replace("~", "");
            string id2 = new string(br.ReadChars(ID2Len)).Replace("~", "");
            string dup = new string(br.ReadChars(DupIDLen)).Replace("~", "");

            string s = "Mag=" + mag + "\r\n" + name + "\r\nType=" + GetObjectType((ObjectType)type) + "\r\n" + id1;
            if (id2.Length > 0) s += "\r\n" + id2;
            if (dup.Length > 0) s += "\r\nDuplicate=" + dup;
            if (size2 > 0) s += "\r\nSize=" + size1 + "x" + size2 + " '";
            else if (size1 > 0) s += "\r\nSize=" + size1 + " ArcMins";
            return fromAscom ? s.Replace("\r\n", ", ") : s;
        }

        /// <summary>
        /// Remote reply: RA in hours, Dec in degrees, then the text.
        /// </summary>
        private string MakeStringForAscomSearch(double ra, double dec, string text)
        {
            return Math.Round(ra * 3.8197186342054, 6) + ", " + Math.Round(dec * 57.29577951308, 6) + ", " + text;
        }

        /// <summary>
        /// The driver's "SearchDatabase" command: DoSearch on the given text, answered as text.
        /// With closeAfter the window is closed (hidden) afterwards.
        /// </summary>
        internal string SearchDatabase(string searchString, bool closeAfter)
        {
            if (searchString.Length < 2) return "-1, 0, Search String Too Short";
            SearchString2 = searchString;
            string r = DoSearch();
            if (closeAfter)
            {
                if (InvokeRequired) BeginInvoke(new MethodInvoker(Close));
                else Close();
            }
            return r;
        }

        /// <summary>
        /// A pick from the list of several objects: from a search, the stored record; from a
        /// click, the chart object whose index heads the mirror entry.
        /// </summary>
        private void LBxWhichObject_SelectedIndexChanged(object sender, EventArgs e)
        {
            int idx = LBxWhichObject.SelectedIndex;
            if (!LBxWhichObject.Visible || idx < 0) return;
            LBxWhichObject.Visible = false;
            if (LBXWhichFromSearch)
            {
                LBXWhichFromSearch = false;
                double ra = 0, dec = 0;
                int rec = RecordsForMultipleObjectsFound[idx];
                string text = rec < 0 ? GetPlanetData(SearchString, ref ra, ref dec) : GetSearchObject(rec, ref ra, ref dec);
                DoGotoSyncWithParms(ra, dec, text, false, 0, 0, 0);
            }
            else
            {
                DoGotoSync(MyUtil.atoi(LBxObjectMirror.Items[idx].ToString()), "", false);
            }
            LBxWhichObject.Items.Clear();
            LBxObjectMirror.Items.Clear();
            MyInvalidate();
        }
    }
}
