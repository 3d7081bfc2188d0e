// Stand-in for the pointing model of PointXP6.dll (the outside PointXP 6 library, not to be had).
// It holds calibration points (encoder angles with the J2000 star they pointed at), fits a
// six-term model by least squares (index offsets of both axes, collimation,
// non-perpendicularity, and the tilt of the mount's pole about the two horizontal axes), and
// converts between encoder angles and J2000 RA/Dec with precession and refraction.
// Units: radians (encoders 2π per turn, RA, Dec, LST), Julian days; Latitude and Longitude in
// degrees, Pressure in mbar, Temperature in °C. Calibration points are numbered from 0.
// Frames follow the program's own model: horizon X north, Y west, Z zenith; the mount frame has
// its Z along the primary axis; the secondary encoder reads the angle above the primary axis's
// equator, the primary encoder the angle clockwise from north (PhiPosCW, ThetaPosUp).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SRSLib;

namespace PointXP6
{
    public class CalPointType
    {
        public string Name = "", TimeStr = "", DateStr = "";
        public double RA, Dec, ThetaEnc, PhiEnc, LSTMark, JDMark;
        /// <summary>Where the star stood: azimuth from north through west, zenith distance; and the
        /// point's error left by the fitted model.</summary>
        public double Azimuth, ZenithDist, DistErrRad;
        public bool Used = true;
    }

    public class PXPModel
    {
        const double HalfPi = Math.PI / 2, TwoPi = 2 * Math.PI, D2R = Math.PI / 180, R2S = 206264.806;
        public List<CalPointType> CalPoint = new List<CalPointType>();
        public int NumCalPoints { get { return CalPoint.Count; } }
        public double Pressure = 1010, Temperature = 10, Latitude = 45, Longitude, MaxSensitivity = 299;
        public PXPLib.MountType Mount = PXPLib.MountType.mtGEM;
        public bool PhiPosCW = true, ThetaPosUp = true, EnableRefraction = true;
        /// <summary>Terms 1..22 as the calibration file numbers them; this model has terms 1..6.</summary>
        public bool[] Enable = new bool[23];
        public string FileName = "";
        /// <summary>Fitted values of terms 1..6, radians.</summary>
        public double[] Term = new double[7];
        double maxSel, rmsSel, maxAll, rmsAll;

        public double ErrorNorth { get { return Term[5]; } }
        public double ErrorWest { get { return Term[6]; } }

        public void InitPointXP() { CalPoint.Clear(); Array.Clear(Term, 0, Term.Length); EnableAllTerms(); }
        public void EnableAllTerms() { for (int i = 1; i < Enable.Length; i++) Enable[i] = true; }
        public void DisableAllTerms() { for (int i = 1; i < Enable.Length; i++) Enable[i] = false; }
        /// <summary>In the mount frame the same six terms serve both kinds of mount.</summary>
        public void EnableTermsForAltAz() { DisableAllTerms(); for (int i = 1; i <= 6; i++) Enable[i] = true; }
        public void EnableTermsForEquatorial() { EnableTermsForAltAz(); }

        public void AddCalPoint(double PhiEnc, double ThetaEnc, double RA, double Dec, double LST, double JD)
        {
            var c = new CalPointType { Name = "Star" + (CalPoint.Count + 1), PhiEnc = PhiEnc, ThetaEnc = ThetaEnc, RA = RA, Dec = Dec, LSTMark = LST, JDMark = JD };
            CalPoint.Add(c);
            Place(c);
        }

        public void GetCalPoint(int i, ref double PhiEnc, ref double ThetaEnc, ref double RA, ref double Dec, ref double LST, ref double JD, ref bool Used)
        {
            CalPointType c = CalPoint[i];
            PhiEnc = c.PhiEnc; ThetaEnc = c.ThetaEnc; RA = c.RA; Dec = c.Dec; LST = c.LSTMark; JD = c.JDMark; Used = c.Used;
        }

        public void RemoveCalPoint(int i)
        {
            if (i >= 0 && i < CalPoint.Count) CalPoint.RemoveAt(i);
        }

        // ---- Conversions ----------------------------------------------------------------------

        public void J2000toEnc(double LST, double JD, double RARad2000, double DecRad2000, short Tsign, ref double ThetaEnc, ref double PhiEnc)
        {
            double p, e, dp, de;
            Ideal(RARad2000, DecRad2000, LST, JD, Tsign, out p, out e);
            Correction(p, e, out dp, out de);
            ThetaEnc = Wrap(ThetaPosUp ? e + de : -(e + de));
            PhiEnc = Wrap(PhiPosCW ? -(p + dp) : p + dp);
        }

        public void EnctoJ2000(double LST, double JD, double ThetaEnc, double PhiEnc, ref double RARad2000, ref double DecRad2000)
        {
            double pe, ee, dp, de;
            FromEnc(ThetaEnc, PhiEnc, out pe, out ee);
            double p = pe, e = ee;
            for (int i = 0; i < 20; i++)
            {
                Correction(p, e, out dp, out de);
                p = pe - dp; e = ee - de;
            }
            Sky(RotY(new[] { Math.Cos(e) * Math.Cos(p), Math.Cos(e) * Math.Sin(p), Math.Sin(e) }, Tilt), LST, JD, out RARad2000, out DecRad2000);
        }

        /// <summary>Angle at the star from the direction of the celestial pole to that of the
        /// mount's pole (0 for an equatorial mount, the parallactic angle for an alt-az).</summary>
        public double GetFieldAngle(double LST, double JD, double RA, double Dec, int Tsign)
        {
            double lat = Latitude * D2R;
            double[] s = RotY(Horizon(RA, Dec, LST, JD), -Tilt), n = RotY(new[] { Math.Cos(lat), 0, Math.Sin(lat) }, -Tilt), m = { 0, 0, 1 };
            double[] tn = Along(n, s), tm = Along(m, s);
            double a = Math.Atan2(Dot(Cross(tn, tm), s), Dot(tn, tm));
            return Tsign < 0 ? Norm(a + Math.PI) : a;
        }

        /// <summary>Change of the field angle in radians per second of time.</summary>
        public double GetFieldAngleRate(double LST, double JD, double RA, double Dec, int Tsign)
        {
            const double dt = 10.0, SiderealRate = 7.2921159e-5;
            return Norm(GetFieldAngle(LST + dt * SiderealRate, JD, RA, Dec, Tsign) - GetFieldAngle(LST, JD, RA, Dec, Tsign)) / dt;
        }

        // ---- Fit ----------------------------------------------------------------------------

        /// <summary>Fits the enabled terms to the used points; fewer points fit fewer terms (two
        /// per point, in term order).</summary>
        public void Calibrate()
        {
            Array.Clear(Term, 0, Term.Length);
            var pts = CalPoint.Where(c => c.Used).ToList();
            int[] on = Enumerable.Range(1, 6).Where(i => Enable[i]).Take(2 * pts.Count).ToArray();
            int n = on.Length;
            if (n == 0) return;
            double[,] a = new double[n, n + 1];
            double[] dp = new double[7], de = new double[7];
            foreach (var c in pts)
            {
                double p, e, rp, re;
                Residual(c, out p, out e, out rp, out re);
                Basis(p, e, dp, de);
                double w = Math.Cos(e);     // primary-axis errors shrink on the sky by cos e
                for (int r = 0; r < n; r++)
                {
                    for (int k = 0; k < n; k++) a[r, k] += w * w * dp[on[r]] * dp[on[k]] + de[on[r]] * de[on[k]];
                    a[r, n] += w * w * dp[on[r]] * rp + de[on[r]] * re;
                }
            }
            for (int r = 0; r < n; r++) a[r, r] = a[r, r] * (1 + 1e-10) + 1e-16;      // keeps terms the points can't tell apart finite
            for (int r = 0; r < n; r++)
            {
                int piv = Enumerable.Range(r, n - r).OrderByDescending(i => Math.Abs(a[i, r])).First();
                for (int k = 0; k <= n; k++) { double t = a[r, k]; a[r, k] = a[piv, k]; a[piv, k] = t; }
                for (int i = 0; i < n; i++)
                {
                    if (i == r) continue;
                    double f = a[i, r] / a[r, r];
                    for (int k = r; k <= n; k++) a[i, k] -= f * a[r, k];
                }
            }
            for (int r = 0; r < n; r++) Term[on[r]] = a[r, n] / a[r, r];
        }

        /// <summary>Each point's error left by the model, and the max and RMS over the used
        /// points and over all points.</summary>
        public void CalPointErrors()
        {
            double[] dp = new double[7], de = new double[7];
            double sSel = 0, sAll = 0;
            int nSel = 0;
            maxSel = maxAll = 0;
            foreach (var c in CalPoint)
            {
                double p, e, rp, re, cp, ce;
                Place(c);
                Residual(c, out p, out e, out rp, out re);
                Correction(p, e, out cp, out ce);
                double err = Math.Sqrt(Math.Pow(Math.Cos(e) * (rp - cp), 2) + Math.Pow(re - ce, 2));
                c.DistErrRad = err;
                sAll += err * err; maxAll = Math.Max(maxAll, err);
                if (c.Used) { sSel += err * err; nSel++; maxSel = Math.Max(maxSel, err); }
            }
            rmsSel = nSel > 0 ? Math.Sqrt(sSel / nSel) : 0;
            rmsAll = CalPoint.Count > 0 ? Math.Sqrt(sAll / CalPoint.Count) : 0;
        }

        public void GetErrors(ref double MaxErrSel, ref double RMSErrSel, ref double MaxErAl, ref double RMSErAl)
        {
            MaxErrSel = maxSel; RMSErrSel = rmsSel; MaxErAl = maxAll; RMSErAl = rmsAll;
        }

        /// <summary>Reads the calibration file that the program writes (MyMonoPointXP.WritePXP):
        /// points, site, mount kind, weather and the refraction flag.</summary>
        public bool ReadOldCalFile(string FullFileName)
        {
            string[] L = File.ReadAllLines(FullFileName);
            Func<string, int> at = h => Array.FindIndex(L, l => l.Trim() == h);
            Func<int, double> num = i => double.Parse(L[i].Trim(), CultureInfo.CurrentCulture);
            CalPoint.Clear();
            int n = (int)num(at("Number of Cal Stars:") + 1);
            for (int i = 0; i < n; i++)
            {
                int k = at("Cal Star " + (i + 1) + ":");
                CalPoint.Add(new CalPointType
                {
                    Name = L[k + 1], RA = num(k + 3), Dec = num(k + 4), ThetaEnc = num(k + 6), PhiEnc = num(k + 7),
                    LSTMark = num(k + 9), JDMark = num(k + 10), TimeStr = L[k + 12], DateStr = L[k + 13]
                });
            }
            int s = at("Latitude, Longitude, TimeZone, DST:");
            Latitude = num(s + 1); Longitude = num(s + 2);
            s = at("IsAltAz, IsGEM:");
            Mount = L[s + 1].Contains("True") ? PXPLib.MountType.mtAltAzm : L[s + 2].Contains("True") ? PXPLib.MountType.mtGEM : PXPLib.MountType.mtEquatorial;
            s = at("Temperature, Pressure:");
            Temperature = num(s + 1); Pressure = num(s + 2);
            s = at("Enable Refraction:");
            if (s >= 0) EnableRefraction = L[s + 1].Trim() == "1";
            foreach (var c in CalPoint) Place(c);
            return true;
        }

        public string Report()
        {
            var sb = new StringBuilder();
            double a = 0, b = 0, c = 0, d = 0;
            GetErrors(ref a, ref b, ref c, ref d);
            sb.AppendLine(Mount + "   Latitude " + Latitude + "   " + NumCalPoints + " points   RMS " + (b * R2S).ToString("F1") + "\"   Max " + (a * R2S).ToString("F1") + "\"");
            string[] names = { "", "Index primary", "Index secondary", "Collimation", "Non-perpendicularity", "Pole tilt north", "Pole tilt west" };
            for (int i = 1; i <= 6; i++) sb.AppendLine(names[i].PadRight(22) + (Enable[i] ? "on " : "off") + (Term[i] * R2S).ToString("F1").PadLeft(10) + "\"");
            for (int i = 0; i < CalPoint.Count; i++)
            {
                CalPointType p = CalPoint[i];
                sb.AppendLine((i + 1).ToString().PadLeft(3) + "  Az " + ((TwoPi - p.Azimuth) / D2R).ToString("F2").PadLeft(7) + "  Alt " + ((HalfPi - p.ZenithDist) / D2R).ToString("F2").PadLeft(6)
                    + "  Err " + (p.DistErrRad * R2S).ToString("F1").PadLeft(8) + "\"" + (p.Used ? "" : "  not used"));
            }
            return sb.ToString();
        }

        // ---- Geometry -----------------------------------------------------------------------

        double Tilt { get { return Mount == PXPLib.MountType.mtAltAzm ? 0 : Mount == PXPLib.MountType.mtAltAlt ? HalfPi - 1e-6 : HalfPi - Latitude * D2R; } }

        void Place(CalPointType c)
        {
            double[] h = Horizon(c.RA, c.Dec, c.LSTMark, c.JDMark);
            c.Azimuth = Wrap(Math.Atan2(h[1], h[0]));
            c.ZenithDist = Math.Acos(Clamp(h[2]));
        }

        /// <summary>The point's ideal mount angles (pier side from its secondary encoder) and what
        /// its encoders read beyond them.</summary>
        void Residual(CalPointType c, out double p, out double e, out double rp, out double re)
        {
            double pe, ee;
            FromEnc(c.ThetaEnc, c.PhiEnc, out pe, out ee);
            Ideal(c.RA, c.Dec, c.LSTMark, c.JDMark, (short)(Math.Abs(ee) <= HalfPi ? 1 : -1), out p, out e);
            rp = Norm(pe - p); re = Norm(ee - e);
        }

        void FromEnc(double ThetaEnc, double PhiEnc, out double p, out double e)
        {
            e = Norm(ThetaPosUp ? ThetaEnc : -ThetaEnc);
            p = PhiPosCW ? -PhiEnc : PhiEnc;
        }

        void Ideal(double ra, double dec, double lst, double jd, int tsign, out double p, out double e)
        {
            double[] m = RotY(Horizon(ra, dec, lst, jd), -Tilt);
            p = Math.Atan2(m[1], m[0]);
            e = Math.Asin(Clamp(m[2]));
            if (tsign < 0) { p += Math.PI; e = Math.PI - e; }
        }

        static void Basis(double p, double e, double[] dp, double[] de)
        {
            double t = Math.Tan(e), sp = Math.Sin(p), cp = Math.Cos(p);
            dp[1] = 1; dp[2] = 0; dp[3] = 1 / Math.Cos(e); dp[4] = t; dp[5] = -sp * t; dp[6] = cp * t;
            de[1] = 0; de[2] = 1; de[3] = 0; de[4] = 0; de[5] = -cp; de[6] = -sp;
        }

        void Correction(double p, double e, out double dp, out double de)
        {
            double[] bp = new double[7], be = new double[7];
            Basis(p, e, bp, be);
            dp = de = 0;
            for (int i = 1; i <= 6; i++) { dp += Term[i] * bp[i]; de += Term[i] * be[i]; }
        }

        /// <summary>Apparent direction in the horizon frame of a J2000 position.</summary>
        double[] Horizon(double ra2000, double dec2000, double lst, double jd)
        {
            double ra, dec, lat = Latitude * D2R;
            Precess(ra2000, dec2000, jd, false, out ra, out dec);
            double ha = lst - ra;
            return Refract(new[] { -Math.Cos(ha) * Math.Cos(dec) * Math.Sin(lat) + Math.Sin(dec) * Math.Cos(lat), Math.Sin(ha) * Math.Cos(dec),
                Math.Sin(dec) * Math.Sin(lat) + Math.Cos(ha) * Math.Cos(dec) * Math.Cos(lat) }, true);
        }

        void Sky(double[] v, double lst, double jd, out double ra2000, out double dec2000)
        {
            v = Refract(v, false);
            double lat = Latitude * D2R;
            double dec = Math.Asin(Clamp(v[0] * Math.Cos(lat) + v[2] * Math.Sin(lat)));
            double ha = Math.Atan2(v[1], v[2] * Math.Cos(lat) - v[0] * Math.Sin(lat));
            Precess(lst - ha, dec, jd, true, out ra2000, out dec2000);
        }

        double Refraction(double trueAlt)
        {
            double h = Math.Max(trueAlt / D2R, -1.0);
            return 1.02 / Math.Tan((h + 10.3 / (h + 5.11)) * D2R) / 60 * D2R * Pressure / 1010 * 283 / (273 + Temperature);
        }

        /// <summary>Lifts a true direction to where it appears (up) or lowers an apparent one.</summary>
        double[] Refract(double[] v, bool up)
        {
            if (!EnableRefraction) return v;
            double alt = Math.Asin(Clamp(v[2])), az = Math.Atan2(v[1], v[0]), t = alt;
            if (up) alt += Refraction(alt);
            else { for (int i = 0; i < 5; i++) t = alt - Refraction(t); alt = t; }
            return new[] { Math.Cos(alt) * Math.Cos(az), Math.Cos(alt) * Math.Sin(az), Math.Sin(alt) };
        }

        /// <summary>IAU 1976 precession from J2000 to the date jd, or back.</summary>
        static void Precess(double ra, double dec, double jd, bool toJ2000, out double ra2, out double dec2)
        {
            double T = (jd - 2451545.0) / 36525.0, S = D2R / 3600;
            double zeta = (2306.2181 + (0.30188 + 0.017998 * T) * T) * T * S;
            double z = (2306.2181 + (1.09468 + 0.018203 * T) * T) * T * S;
            double th = (2004.3109 - (0.42665 + 0.041833 * T) * T) * T * S;
            if (toJ2000) { double t = zeta; zeta = -z; z = -t; th = -th; }
            double a = ra + zeta;
            double A = Math.Cos(dec) * Math.Sin(a), B = Math.Cos(th) * Math.Cos(dec) * Math.Cos(a) - Math.Sin(th) * Math.Sin(dec);
            dec2 = Math.Asin(Clamp(Math.Sin(th) * Math.Cos(dec) * Math.Cos(a) + Math.Cos(th) * Math.Sin(dec)));
            ra2 = Wrap(Math.Atan2(A, B) + z);
        }

        static double[] RotY(double[] v, double a) { return new[] { v[0] * Math.Cos(a) + v[2] * Math.Sin(a), v[1], -v[0] * Math.Sin(a) + v[2] * Math.Cos(a) }; }
        static double Dot(double[] a, double[] b) { return a[0] * b[0] + a[1] * b[1] + a[2] * b[2]; }
        static double[] Cross(double[] a, double[] b) { return new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] }; }
        static double[] Along(double[] a, double[] s) { double k = Dot(a, s); return new[] { a[0] - k * s[0], a[1] - k * s[1], a[2] - k * s[2] }; }
        static double Clamp(double x) { return Math.Max(-1.0, Math.Min(1.0, x)); }
        static double Wrap(double a) { a %= TwoPi; return a < 0 ? a + TwoPi : a; }
        static double Norm(double a) { a = Wrap(a); return a > Math.PI ? a - TwoPi : a; }
    }
}
