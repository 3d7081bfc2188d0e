/*
 * Keeps a table of satellite entries in one static array that every instance shares, then fills a
 * ListBox with them sorted by a chosen field. Callers reset the table with Initialize, append
 * entries with AddLine, and then call Sort or AddToBox. OrderByExl sorts the whole array but keeps
 * only the first Length results. The sentinel values that Initialize writes make unused slots sort
 * after real entries, so Initialize must run before entries are added.
 */
using System;
using System.Windows.Forms;
using System.Linq;

namespace Cymera
{
    class SatelliteInfo
    {
        class SatInfo
        {
            internal int NoradNumber { get; set; }
            internal int DistanceMean { get; set; }
            internal string Description = "zz";
            internal float Alt = -99999;
            internal float Az = 99999;
            internal Boolean InSun = false;
        }
        private const int MaxSats = 20000;
        /// <summary>
        /// Static, so every SatelliteInfo instance reads and writes the same entries.
        /// </summary>
        static SatInfo[] StrArr = new SatInfo[MaxSats];
        internal int Order = 0;
        internal int Length = 0;

        /// <summary>
        /// Each construction replaces all 20000 shared entries, discarding any data they held.
        /// </summary>
        internal SatelliteInfo()
        {
            for (int i = 0; i < MaxSats; i++)
            {
                StrArr[i] = new SatInfo();
            }
        }
        /// <summary>
        /// Writes at index Length. Once Length reaches MaxSats - 1 it stops growing, so later calls
        /// overwrite that last slot.
        /// </summary>
        internal void AddLine(string lbl, float Az, float Al, int Dist, int NoradNum, Boolean InSunn)
        {
            StrArr[Length].Description = lbl;
            StrArr[Length].Az = Az;
            StrArr[Length].Alt = Al;
            StrArr[Length].DistanceMean = Dist;
            StrArr[Length].NoradNumber = NoradNum;
            StrArr[Length].InSun = InSunn;

            if (Length < MaxSats - 1) Length++;
        }

        /// <summary>
        /// Sentinels are chosen to sort last for each key: Alt is lowest for the descending sort,
        /// and Az, NoradNumber and DistanceMean are highest for the ascending sorts.
        /// </summary>
        internal void Initialize()
        {
            Length = 0;

            for (int i = 0; i < MaxSats; i++)
            {
                StrArr[i].Description = "zzzz";
                StrArr[i].Alt = -99999;
                StrArr[i].Az = 99999;
                StrArr[i].NoradNumber = 99999;
                StrArr[i].DistanceMean = 999999;
                StrArr[i].InSun = false;
            }
        }
        /// <summary>
        /// Order picks the sort key: 1 Alt, 2 Az, 3 DistanceMean, 4 NoradNumber, anything else
        /// Description.
        /// </summary>
        internal void OrderByExl(ListBox lb)
        {
            long AA = DateTime.Now.Ticks;
            lb.Items.Clear();

            IOrderedEnumerable<SatInfo> A;
            switch (Order)
            {
                case 1: //Altitude
                    A = StrArr.OrderByDescending(SI => SI.Alt);
                    break;
                case 2://Azimuth
                    A = StrArr.OrderBy(SI => SI.Az);
                    break;
                case 3://Distance
                    A = StrArr.OrderBy(SI => SI.DistanceMean);
                    break;
                case 4://NORAD
                    A = StrArr.OrderBy(SI => SI.NoradNumber);
                    break;
                default://Alpha
                    A = StrArr.OrderBy(SI => SI.Description);
                    break;
            }
            int I = 0;
            SatInfo SII = new SatInfo();
            string[] SB = new string[Length];
            foreach (SatInfo SI in A)
            {
                // Only the first Length items are formatted, which drops the sentinel-filled tail.
                if (I < Length) SB[I] = AddItemToLB(lb, SI);
                else break;
                I++;
            }
            lb.Items.AddRange(SB);
            AA = (DateTime.Now.Ticks - AA) / 10000;
        }

        internal void Sort(ListBox lb, int field)
        {
            Order = field;
            OrderByExl(lb);

        }

        internal void AddToBox(ListBox lb)
        {
            OrderByExl(lb);            
        }

        private string AddItemToLB(ListBox lb, SatInfo SI)
        {
            // Alt is converted from radians to degrees and rounded to one decimal, for example 0.5
            // becomes 28.6.
            double Elevation = (Math.Round((SI.Alt) * (180 / Math.PI), 1));
            string Lbl = SI.Description;
            if (Lbl.Length > 18) Lbl = Lbl.Substring(0, 18);
            while (Lbl.Length < 18) Lbl += " ";
            string str = " " + Elevation.ToString();
            while (str.Length < 6) str += " ";
            Lbl += str;
            double q = SI.Az * (180 / Math.PI);
            string Dir = "";
            // Each compass sector is 45 degrees wide and centred on its direction, so 57.3 degrees
            // gives " NE". Only NaN fails every test and gets " UK".
            if (q >= 337.5 || q <= 22.5) Dir = " N ";
            else if (q > 22.5 && q <= 67.5) Dir = " NE";
            else if (q > 67.5 && q <= 112.5) Dir = " E ";
            else if (q > 112.5 && q <= 157.5) Dir = " SE";
            else if (q > 157.5 && q <= 202.5) Dir = " S ";
            else if (q > 247.5 && q <= 292.5) Dir = " W ";
            else if (q > 202.5 && q <= 247.5) Dir = " SW";
            else if (q > 292.5 && q <= 337.5) Dir = " NW";
            else Dir = " UK";
            Lbl += Dir;

            if (SI.InSun) Lbl += "*";
            else Lbl += "-";

            string sDist = SI.DistanceMean.ToString();
            // Right-aligns the distance in five characters.
            while (sDist.Length < 5)
            {
                sDist = " " + sDist;
            }
            Lbl += " " + sDist;

            Dir = SI.NoradNumber.ToString();
            // Zero-pads the number to five digits, so 123 becomes "00123".
            while (Dir.Length < 5)
            {
                Dir = "0" + Dir;
            }            
            Lbl += " Nrd=" + Dir;

            return(Lbl);
        }
    }
}
