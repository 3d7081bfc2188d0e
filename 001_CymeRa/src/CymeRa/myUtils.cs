/*
 * Converts sky angles between radians and sexagesimal degree or hour strings, measures angular
 * separation, and carries out pointing reductions: precession, nutation and aberration between
 * J2000 catalog places and apparent places now, plus sidereal time, hour angle, refraction and
 * equatorial-to-horizon conversion. Angles are radians throughout, and Coordinates carries RA,
 * hour angle or azimuth in HrAz and declination or altitude in DecAlt. SiderealTime reads the UTC
 * clock and also stores Julian centuries since J2000.0 in the static CenturiesSince.
 * FullyCookFrom2000toNow and UnCookFromNowTo2000 pass that value to Nutate and Aberrate, and call
 * SiderealTime themselves only while it is still zero, so whichever SiderealTime call ran last
 * sets their time basis.
 */
using System;
using System.Windows.Forms;

using TelControlns;
using MyUtils;

namespace Cymera
{
    /// <summary>
    /// All members are static; the only mutable state is CenturiesSince and RefractAmt, written as
    /// side effects of SiderealTime and Refraction.
    /// </summary>
    class myUtils
    {
        // for M. Meeus "Astronomical Algorithms" routines
        const double AbConst = 9.936508497453379e-005;


        /// <summary>
        /// Conversion factors named source-to-target: R2D degrees per radian, D2R radians per
        /// degree, R2M arcminutes per radian, M2D degrees per arcminute, M2R and S2R radians per
        /// arcminute and arcsecond, R2S arcseconds per radian, R2H hours per radian (12/π) and H2R
        /// its inverse; AS2R is S2R with more digits. PI, PD2 and PT2 are π, π/2 and 2π rounded to
        /// about 11 decimals.
        /// </summary>
        internal const double R2D = (57.29577951308);
        internal const double D2R = (0.01745329251994);
        internal const double R2M = 3437.7467707849;
        internal const double M2D = 0.016666666666667;
        internal const double M2R = 0.00029088820866572;
        internal const double S2R = (0.000004848136811095);
        internal const double R2S = 206264.80624711167;
        internal const double PD2 = 1.570796326795;
        internal const double PT2 = 6.28318530718;
        internal const double PI = 3.14159265359;
        internal const double R2H = 3.8197186342054;
        internal const double H2R = 0.26179938779916;
        internal const double AS2R = 0.0000048481368110953599;
        internal const Int32 UseActiveXPXP = 1 << 30;

        //============================================================================
        //
        internal static double Distance(Coordinates c1, Coordinates c2)
        {

            double cosa;

            // Spherical law of cosines, cos d = sin δ1 sin δ2 + cos δ1 cos δ2 cos(α1 − α2), with
            // DecAlt as the latitude-like angle and HrAz as the longitude-like one, so it serves
            // RA/Dec and Az/Alt pairs alike. Example: two equator points at HrAz 0 and π/2 give
            // cosa = 0 and a distance of π/2.
            cosa = (Math.Sin(c1.DecAlt) * Math.Sin(c2.DecAlt));
            cosa = cosa + (Math.Cos(c1.DecAlt) * Math.Cos(c2.DecAlt) * Math.Cos(c1.HrAz - c2.HrAz));

            // Rounding can push cosa slightly past ±1, where Math.Acos returns NaN; the clamp
            // prevents that. It also sets a floor: identical points return Acos(0.999999999999) ≈
            // 1.4e-6 rad, about 0.3 arcsec, rather than 0.
            if(cosa > 0.999999999999)
                cosa = 0.999999999999;
            if(cosa < (-0.999999999999))
                cosa = (-0.999999999999);

            return (Math.Acos(cosa));
        }


        //============================================================================
        //
        // Rads2Degsdp Rounds output to 'round' decimal places
        //
        //============================================================================
        internal static string Rads2Degsdp(double ds, int round = 0)
        {
            // Formats sign then DD:MM:SS.s, with a space for positive and "-" for negative so both
            // have the same width; degrees are padded to two digits only. Example: 1 rad gives "
            // 57:17:44.8". A positive round returns plain decimal degrees instead, e.g. round 3 on
            // 1 rad gives "57.296". ToString and Convert.ToString use the current culture, so the
            // decimal mark can be a comma.
            string sign;
            string min;
            string sec;
            double d1;
            double d2;
            double d3;

            // The remainder keeps the dividend's sign, so the angle lands in (−2π, 2π) and
            // negatives stay negative; −7 rad becomes about −0.717 rad.
            ds = ds % PT2;
            if(round > 0)
                return (Math.Round(ds*R2D, round).ToString());

            if(ds < 0)
            {
                // From here on the magnitude is used, so Floor truncates toward zero for either
                // sign.
                ds = -ds;
                sign = "-";
            }
            else
            {
                sign = " ";
            }

            d1 = Math.Floor(ds * R2D);
            d2 = Math.Floor((((ds * R2D) - d1) * 60));
            if(d2 > 59.99999)
            {
                d2 = 0;
                d1 = d1 + 1;
            }
            // Seconds are what remains of the total arcminutes after whole degrees and minutes,
            // times 60, rounded to 0.1. A round up to 60 carries into minutes and degrees:
            // 10.99999999° is 10°59'59.99996", which rounds to 60.0 and prints " 11:00:00.0".
            d3 = ((((ds * R2D) * 60) - (d1 * 60)) - d2);
            d3 = Math.Round((d3 * 60), 1);
            if(d3 > 59.99999)
            {
                d3 = 0;
                d2 = d2 + 1;
                if(d2 > 59.99999)
                {
                    d2 = 0;
                    d1 = d1 + 1;
                }
            }

            if(d1 < 10)
                sign += "0";
            sign += Convert.ToString(d1);
            sign += ":";
            if(d2 < 10)
                min = "0";
            else
                min = "";

            min += Convert.ToString(d2);
            min += ":";
            if(d3 < 10)
                sec = "0";
            else
                sec = "";

            sec += Convert.ToString(d3);
            // Whole seconds print without decimals ("05"), so ".0" is appended to keep an SS.s
            // shape; "05.3" already has length 4 and is left alone.
            if(sec.Length < 3)
                sec = sec + ".0";

            return (sign + min + sec);
        }


        //============================================================================
        //
        // Rads2Timedp Rounds output to 'round' decimal places
        //
        //============================================================================
        internal static string Rads2Timedp(double ts, int round = 0)
        {

            // Same layout as Rads2Degsdp but in hours via R2H, with no leading space for positive
            // values. Example: 1 rad is 3.8197 h and prints "03:49:11.0".
            string hr;
            string min;
            string sec;
            double d1;
            double d2;
            double d3;
            double d4;

            // Only values above 2π are reduced; a negative input is not wrapped and keeps its sign
            // through the "-" prefix below.
            while(ts > PT2)
                ts = ts - PT2;

            if(round > 0)
                return (Math.Round(ts * R2H, round).ToString());
            if(ts < 0)
            {
                ts = -ts;
                hr = "-";
            }
            else
            {
                hr = "";
            }

            d1 = Math.Floor(ts * R2H);
            d2 = Math.Floor((((ts * R2H) - d1) * 60));
            if(d2 > 59.99999)
            {
                d2 = 0;
                d1 = d1 + 1;
            }
            d3 = ((((ts * R2H) * 60) - (d1 * 60)) - d2);
            // Seconds are rounded to 0.1; a carry to 60.0 rolls into minutes and hours, and a full
            // 24 hours wraps to 0. Example: an angle just under 2π is 23h59m59.97s, which rounds
            // up and prints "00:00:00.0".
            d4 = d3 = d3 * 60;
            d3 = Math.Round(d3, 1);
            if(d3 >= 60)
            {
                d3 = 0;
                d2 = d2 + 1;
                if(d2 > 59.99999)
                {
                    d2 = 0;
                    d1 = d1 + 1;
                }
                if(d1 >= 24)
                    d1 = 0;
            }


            if(d1 < 10)
                hr += "0";
            hr += Convert.ToString(d1);
            hr += ":";
            if(d2 < 10)
                min = "0";
            else
                min = "";

            min += Convert.ToString(d2);
            min += ":";
            if(d3 < 10)
                sec = "0";
            else
                sec = "";

            sec += Convert.ToString(d3);
            // Whole seconds print without a fraction, so ".0" is appended; other values already
            // show one decimal after rounding.
            if(d3 == (int)d3)
                sec = sec + ".0";

            return (hr + min + sec);
        }


        //============================================================================
        //
        // Rads2Degs
        //
        //============================================================================
        internal static string Rads2Degs(double ds, int round = 0)
        {
            // As Rads2Degsdp, except seconds round to whole numbers with no fraction, positive
            // values get no leading space, and only values above 2π are reduced. Example: 1 rad
            // gives "57:17:45".
            string sign;
            string min;
            string sec;
            double d1;
            double d2;
            double d3;

            while(ds > PT2)
                ds = ds - PT2;

            if(round > 0)
                return (Math.Round(ds*R2D, round).ToString());

            if(ds < 0)
            {
                ds = -ds;
                sign = "-";
            }
            else
            {
                sign = "";
            }

            d1 = Math.Floor(ds * R2D);
            d2 = Math.Floor((((ds * R2D) - d1) * 60));
            if(d2 > 59.99999)
            {
                d2 = 0;
                d1 = d1 + 1;
            }
            d3 = ((((ds * R2D) * 60) - (d1 * 60)) - d2);
            // Whole-second rounding can reach 60, which carries into minutes and degrees as in
            // Rads2Degsdp.
            d3 = Math.Round((d3 * 60), 0);
            if(d3 > 59.99999)
            {
                d3 = 0;
                d2 = d2 + 1;
                if(d2 > 59.99999)
                {
                    d2 = 0;
                    d1 = d1 + 1;
                }
            }

            if(d1 < 10)
                sign += "0";
            sign += Convert.ToString(d1);
            sign += ":";
            if(d2 < 10)
                min = "0";
            else
                min = "";

            min += Convert.ToString(d2);
            min += ":";
            if(d3 < 10)
                sec = "0";
            else
                sec = "";
            sec += Convert.ToString(d3);
            return (sign + min + sec);
        }


        //============================================================================
        //
        internal static double Degs2Rads(string degs)
        {
            // Parses "D", "D:M" or "D:M:S" into radians; the sign comes from the text of the
            // degrees field and is applied to the total. Parsing calls
            // MyUtils.MyUtil.MyConvertToDouble from the imported namespace, not this class's
            // MyConvertToDouble.
            bool isNeg = false;
            string buf;
            char[] sep;
            string[] flds = null;

            buf = " ,:;";
            sep = buf.ToCharArray();

            // Space, comma, colon and semicolon all separate fields, and the limit of 3 leaves
            // anything after the second separator in the seconds field. A comma therefore never
            // acts as a decimal mark here: "12,5" reads as 12 degrees 5 minutes.
            flds = degs.Split(sep, 3);

            // Only the degrees field is checked. An empty first field, as from a leading space,
            // fails the check and the method returns 0.0, which looks the same as a real zero.
            if(!(StringIsNum(flds[0])))
                return 0.0;

            double deg = MyUtils.MyUtil.MyConvertToDouble(flds[0]);
            // The sign is read from the text rather than the number so that "-0:30" still comes
            // out negative; deg is negated here and isNeg negates the total at each return.
            if(flds[0].StartsWith("-"))
            {
                deg = -deg;
                isNeg = true;
            }
            if(flds[0].StartsWith("+"))
                flds[0] = flds[0].Replace("+", "");

            if(flds.GetLength(0) <= 1)
            {
                if(isNeg)
                    return ((-deg) * D2R);
                else
                    return (deg * D2R);
            }

            double min = MyUtils.MyUtil.MyConvertToDouble(flds[1]);

            if(flds.GetLength(0) <= 2)
            {
                deg = (deg + (min / 60)) * D2R;
                if(isNeg)
                    return (-deg);
                else
                    return (deg);
            }

            double sec = MyUtils.MyUtil.MyConvertToDouble(flds[2]);
            deg = (deg + (min / 60) + (sec / 3600)) * D2R;
            if(isNeg)
                deg = -deg;

            return (deg);
        }


        //============================================================================
        //
        internal static double Time2Rads(string time)
        {
            // Hour counterpart of Degs2Rads, converting "H", "H:M" or "H:M:S" via H2R and this
            // class's MyConvertToDouble. Example: "5:30:00" is 5.5 h, or 1.4399 rad, and
            // "-5:30:00" gives −1.4399 rad; "-0:30" gives −0.1309 rad because the sign comes from
            // the text.
            bool isNeg = false;
            string buf;
            char[] sep;
            string[] flds = null;

            buf = " ,:;";
            sep = buf.ToCharArray();

            flds = time.Split(sep, 3);

            if(!(StringIsNum(flds[0])))
                return 0.0;
            double Hrs = MyConvertToDouble(flds[0]);
            if(flds[0].StartsWith("-"))
            {
                Hrs = -Hrs;
                isNeg = true;
            }
            if(flds[0].StartsWith("+"))
                flds[0] = flds[0].Replace("+", "");

            if(flds.GetLength(0) <= 1)
            {
                if(isNeg)
                    return ((-Hrs) * H2R);
                else
                    return (Hrs * H2R);
            }
            // MyConvertToDouble returns NegativeInfinity on text it cannot parse, so a bad minutes
            // or seconds field makes the result infinite rather than throwing.
            double min = MyConvertToDouble(flds[1]);

            if(flds.GetLength(0) <= 2)
            {
                Hrs = (Hrs + (min / 60)) * H2R;
                if(isNeg)
                    return (-Hrs);
                else
                    return (Hrs);
            }

            double sec = MyConvertToDouble(flds[2]);
            Hrs = (Hrs + (min / 60) + (sec / 3600)) * H2R;
            if(isNeg)
                Hrs = -Hrs;

            return (Hrs);
        }


        //============================================================================
        //
        internal static bool StringIsNum(string s)
        {
            // True only for a non-empty string made entirely of digits, '-', '+' and '.'; their
            // positions are not checked, so "1-2" passes.
            if(s.Length < 1)
                return (false);

            for(int i = 0; i < s.Length; i++)
            {
                if(!IsNum(s[i]))
                    return (false);
            }
            return (true);
        }
        /// <summary>
        /// Accepts the range '0' through ';' (digits plus ':' and ';') and also '-', '.' and space;
        /// '+' and ',' sort below '0' and are rejected.
        /// </summary>
        private static bool IsNumOrDelim(char c)
        {
            if(c > ';')
                return (false);
            if(c == '-')
                return (true);
            if(c == '.')
                return (true);
            if(c == ' ')
                return (true);
            if(c < '0')
                return (false);
            return (true);
        }
        //============================================================================
        //
        internal static bool StringIsDegs(String s)
        {
            // True when the non-empty string holds only characters IsNumOrDelim allows, so
            // "12:30:15.5" and "-12 30" pass but "+12:30" and "12,30" do not. Order and count of
            // separators are not checked.
            if(s.Length < 1)
                return (false);

            for(int i = 0; i < s.Length; i++)
            {
                if(!IsNumOrDelim(s[i]))
                    return (false);
            }
            return (true);
        }


        //============================================================================
        //
        private static bool IsNum(char c)
        {
            // The '-', '+' and '.' tests must come before the c < '0' test, because all three sort
            // below '0' and would otherwise be rejected.
            if(c > '9')
                return (false);
            if(c == '-')
                return (true);
            if(c == '+')
                return (true);
            if(c == '.')
                return (true);
            if(c < '0')
                return (false);
            return (true);
        }
        //============================================================================
        //
        // Must do this due to different decimal spaces
        //
        //============================================================================
        internal static double MyConvertToDouble(string s)
        {
            string decimalplace = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            double val = Double.NegativeInfinity;

            if(decimalplace == ".")
            {
                s = s.Replace(",", ".");
            }
            else if(decimalplace == ",")
            {
                s = s.Replace(".", ",");
            }

            s = s.Trim();
            s = s.Replace("\r", "");
            s = s.Replace("\n", "");

            try
            {
                val = Convert.ToDouble(s);
            }
            catch
            {
                return val;
            }

            return val;

        }

        #region Meeus's Subroutines
        //============================================================================
        // Meeus's Subroutines
        //============================================================================

        //============================================================================
        // Takes RA Dec @ Epoch and Site Long ==> RA Dec @ Now
        // IE Apparent Place From Catalog Coordinates
        //============================================================================
        internal static void FullyCookFrom2000toNow(
            double RAI, double DEI, double Longitude, 
            ref double RAO, ref double DEO)
        {
            // Turns a J2000 catalog RA/Dec into apparent place by precessing from 2000-01-01 to
            // today's local date, then applying nutation and aberration in that order. Precess
            // uses only calendar dates, so time of day does not affect precession, while Nutate
            // and Aberrate use CenturiesSince from the last SiderealTime call; Longitude matters
            // only when that value is still zero.
            DateTime TDate = new DateTime(2000, 01, 01);// Epoch
            DateTime tnow;
            Coordinates EqN = new Coordinates();


            tnow = new DateTime();
            tnow = DateTime.Now;

            // EqN goes to Precess as both start and result; Precess reads its inputs into locals
            // before writing, so the update in place works.
            EqN.HrAz = RAI;
            EqN.DecAlt = DEI;

            //--- CenturiesSince
            if (CenturiesSince == 0)
                SiderealTime(Longitude, 0);

            //--- EqN at Epoch
            Precess(EqN, EqN, TDate, tnow);

            Nutate(EqN, CenturiesSince);
            Aberrate(EqN, CenturiesSince);

            RAO = EqN.HrAz;
            DEO = EqN.DecAlt;

        }

        //============================================================================
        // Takes RA Dec @ Epoch and Site Long ==> RA Dec @ Now
        // IE Mean Place From Apparent
        //============================================================================
        internal static void UnCookFromNowTo2000(
            double RAI, double DEI, double Longitude, 
            ref double RAO, ref double DEO)
        {
            // Inverse of FullyCookFrom2000toNow: an apparent RA/Dec becomes a J2000 mean place.
            // Aberration and nutation are not inverted directly; they are applied forward to a
            // copy of the input (Corr), and input minus Corr serves as the reverse shift, added
            // after precessing the input from today's date back to 2000-01-01.
            DateTime TDate = new DateTime(2000, 01, 01);// Epoch
            DateTime tnow;
            Coordinates EqN = new Coordinates();
            Coordinates Corr = new Coordinates();


            tnow = new DateTime();
            tnow = DateTime.Now;
            EqN.HrAz = RAI;
            EqN.DecAlt = DEI;
            //--- CenturiesSince
            if (CenturiesSince == 0)
                SiderealTime(Longitude, 0);


            Corr.HrAz = RAI;
            Corr.DecAlt = DEI;
            Aberrate(Corr, CenturiesSince);
            Nutate(Corr, CenturiesSince);	// clone of Corr has Total

			// this is a vector along which to displace
			Corr.HrAz = EqN.HrAz - Corr.HrAz;
			Corr.DecAlt = EqN.DecAlt - Corr.DecAlt;


            //--- EqB at Epoch
            Precess(EqN, EqN, tnow, TDate);
            // RAO is not rewrapped after adding the shift, so an RA near 0 can end slightly
            // negative or slightly above 2π.
            RAO = EqN.HrAz + Corr.HrAz;
            DEO = EqN.DecAlt + Corr.DecAlt;

        }

        //============================================================================
        // Takes RA Dec @ Epoch and Site Long ==> RA Dec @ Now
        // IE First part of FullyCook
        //============================================================================
        internal static void Precess(Coordinates Start,
            Coordinates Now,
            DateTime time1,
            DateTime time2)
        {
            // Precession between two calendar dates through the angles zeta, z and theta. Each
            // date becomes a Julian Day at 0h, T is the start epoch in centuries from JD
            // 2451545.0, and t is the interval in centuries, so swapping time1 and time2 runs the
            // rotation backwards. Start and Now may be the same object.
            double rastart;
            double destart;
            double yr;
            double mon;
            double day;
            double a;
            double m;
            double y;
            double jda;
            double jdb;
            double T;
            double T2;
            double t;
            double t2;
            double t3;
            double zeta;
            double z;
            double theta;
            double sinra;
            double cosra;
            double sinde;


            rastart = Start.HrAz;
            destart = Start.DecAlt;
            yr = time1.Year;
            mon = time1.Month;
            day = time1.Day;

            // January and February count as months 13 and 14 of the previous year. Worked:
            // 2000-01-01 gives yr 1999, mon 13, a = 2 − 19 + 4 = −13, m = 730134, y = 428, so jda
            // = 2451544.5, midnight of that date.
            if (mon <= 2)
            {
                yr -= 1;
                mon += 12;
            }

            a = Math.Floor(yr / 100);
            a = 2 - a + Math.Floor(a / 4);
            m = Math.Floor(365.25 * yr);
            y = Math.Floor(30.6001 * (mon + 1));

            jda = a + m + day + y + 1720994.5;
            yr = time2.Year;
            mon = time2.Month;
            day = time2.Day;
            if (mon <= 2)
            {
                yr -= 1;
                mon += 12;
            }
            a = Math.Floor(yr / 100);
            a = 2 - a + Math.Floor(a / 4);
            m = Math.Floor(365.25 * yr);
            y = Math.Floor(30.6001 * (mon + 1));

            jdb = a + m + day + y + 1720994.5;

            // For the 2000-01-01 epoch T = −0.5/36525 ≈ −1.4e-5, so the T terms barely matter
            // there.
            T = (jda - 2451545) / 36525;
            T2 = T * T;

            t = (jdb - jda) / 36525;
            t2 = t * t;
            t3 = t2 * t;

            // zeta, z and theta are polynomials in t with T-dependent coefficients, in arcseconds
            // until AS2R converts them.
            zeta =
                (2306.2181 + (1.39656 * T) - (0.000139 * T2)) * t +
                (0.30188 - 0.0000344 * T) * t2 + 0.017988 * t3;

            zeta = zeta * AS2R;

            z =
                (2306.2181 + (1.39656 * T) - (0.000138 * T2)) * t +
                (1.094680 + 0.000066 * T) * t2 + 0.018203 * t3;

            z = z * AS2R;

            theta =
                (2004.3109 - 0.8533 * T - 0.000217 * T2) * t -
                (0.42665 + 0.000217 * T) * t2 - 0.041833 * t3;

            theta = theta * AS2R;

            // Rotates the start position: RA shifted by zeta, the pole tilted by theta, then z
            // added to the new RA. Atan2 picks the RA quadrant from its sine and cosine parts, the
            // wrap keeps it within 0 to 2π, and declination comes from Asin.
            sinra = Math.Cos(destart) * Math.Sin(rastart + zeta);
            cosra = Math.Cos(theta) * Math.Cos(destart) * Math.Cos(rastart + zeta) - Math.Sin(theta) * Math.Sin(destart);
            sinde = Math.Sin(theta) * Math.Cos(destart) * Math.Cos(rastart + zeta) + Math.Cos(theta) * Math.Sin(destart);


            Now.HrAz = Math.Atan2(sinra, cosra) + z;

            if (Now.HrAz < 0)
                Now.HrAz = Now.HrAz + PT2;
            if (Now.HrAz > PT2)
                Now.HrAz = Now.HrAz - PT2;
            Now.DecAlt = Math.Asin(sinde);
            return;
        }


        //============================================================================
        // From Meeus's "Astronomy: Algorithms" @ MrExcel
        // Nutation in Longitude
        //============================================================================
        internal static void Nutate(Coordinates c, double T) {
            // Adds nutation to an equatorial position in place. NutationConst puts the nutation in
            // longitude in s.HrAz and in obliquity in s.DecAlt, both in radians.
            double Obl;
            double lcos, lsin, ocos, osin;
            Coordinates s = new Coordinates();

            // Obliquity in Rads
            Obl = Obliquity(T);

            Obl = Obliquity(T);
            NutationConst(T, s);

            // Below 1.54 rad of declination (about 88.2°) first-order corrections apply: Δα = (cos
            // ε + sin ε sin α tan δ)Δψ − cos α tan δ Δε and Δδ = sin ε cos α Δψ + sin α Δε. lcos
            // and lsin are taken before HrAz changes and DecAlt is updated last, so all three
            // lines use the original α and δ.
            if (Math.Abs(c.DecAlt) < 1.54)
            {
                ocos = Math.Cos(Obl);
                osin = Math.Sin(Obl);
                lcos = Math.Cos(c.HrAz);
                lsin = Math.Sin(c.HrAz);

                c.HrAz = c.HrAz + (ocos + osin * lsin * Math.Tan(c.DecAlt)) * s.HrAz;
                c.HrAz = c.HrAz - lcos * Math.Tan(c.DecAlt) * s.DecAlt;
                c.DecAlt = c.DecAlt + osin * lcos * s.HrAz + lsin * s.DecAlt;
            }
            else
            {
                // Near the poles tan δ grows too large, so the position is rotated instead:
                // EclToEqu with −Obl takes equatorial to ecliptic coordinates, then the second
                // call adds Δψ to the longitude and rotates back with ε + Δε. Each call's
                // arguments are evaluated before it overwrites c.
                EclToEqu(c.HrAz, c.DecAlt, -Obl, c);
                EclToEqu(c.HrAz + s.HrAz, c.DecAlt, Obl + s.DecAlt, c);
            }
        }

        
        /// <summary>
        /// Rotates a position about the equinox direction by Obl: ecliptic longitude and latitude
        /// in, equatorial RA and Dec out in c, RA wrapped to 0–2π. Passing −Obl gives the reverse
        /// rotation. l and b are values, so c may be the object they came from.
        /// </summary>
        private static void EclToEqu(double l, double b, double Obl, Coordinates c) {
            double SinObl, CosObl, SinL, CosL, SinB, CosB;

            SinObl = Math.Sin(Obl);
            CosObl = Math.Cos(Obl);

            SinL = Math.Sin(l);
            CosL = Math.Cos(l);

            SinB = Math.Sin(b);
            CosB = Math.Cos(b);

            c.HrAz = Math.Atan2((CosB * SinL * CosObl - SinB * SinObl), (CosB * CosL));
            if (c.HrAz < 0)
                c.HrAz = c.HrAz + PT2;

            c.DecAlt = Math.Asin(SinB * CosObl + CosB * SinObl * SinL);
        }

        //--- static Obliquity
        private static double[] OblPoly = {
			84381.448,-4680.93,-1.55,1999.25,-51.38,-249.67,
			-39.05,7.12,27.87,5.79,2.45
		};

        //--- Obliquity in Arc Secs
        private static double Obliquity(double T) {
            // OblPoly holds arcsecond coefficients of a tenth-degree polynomial in U, which is T
            // in units of 100 Julian centuries; its constant term 84381.448 arcsec is about
            // 23.44°. The sum is converted to radians.
            double U;

            U = T / 100;

            return EvalPoly(OblPoly, 10, U) * S2R;
        }

        //--- polynomial evaluation
        private static double EvalPoly(double[] P, int n, double x) {
            // Horner evaluation where n is the highest index, so P needs n + 1 entries. Example: P
            // = {1, 2, 3}, n = 2, x = 10 gives 3, then 32, then 321.
            double Result = P[n];
            while (n-- > 0)
                Result = Result * x + P[n];
            return Result;
        }

        //--- static Polynomial Terms
        private static double[] POm = { 125.0445222, -1934.1362608, 0.00207833, 2.22E-06 };
        /// <summary>
        /// Coefficients in degrees of cubic polynomials in T, evaluated by NutationConst; some
        /// cubic terms are written as reciprocals.
        /// </summary>
        private static double[] PMMoon = { 134.9629814, 477198.8673981, 0.0086972, 1.0 / 56250 };
        private static double[] PMSun = { 357.5277233, 35999.05034, -0.0001603, -3.33E-06 };
        private static double[] PF = { 93.2719103, 483202.0175381, -0.0036825, 1.0 / 327270 };
        private static double[] PD = { 297.8503631, 445267.11148, -0.0019142, 1.0 / 189474 };

        /// <summary>
        /// Reduces any angle to [0, 2π) using Floor, which also handles negatives: −1 becomes −1 +
        /// 2π ≈ 5.283.
        /// </summary>
        private static double modpi2(double x) {
            return x - Math.Floor(x / PT2) * PT2;
        }

        /// <summary>
        /// Fills c with nutation in longitude (HrAz) and in obliquity (DecAlt) for T centuries
        /// since J2000.0. The arguments are evaluated in degrees, converted to radians and reduced
        /// to one turn; each series sums periodic terms with arcsecond amplitudes, some with a
        /// linear T part, leading with about 17.2 and 9.2 arcseconds, and the closing S2R scaling
        /// turns both sums into radians.
        /// </summary>
        private static void NutationConst(double T, Coordinates c) {
            double Om, MMoon, MSun, F, D;

            Om = modpi2(EvalPoly(POm, 3, T) * D2R);
            // The series below takes MMoon as the Sun's mean anomaly and MSun as the Moon's.
            MMoon = modpi2(EvalPoly(PMSun, 3, T) * D2R);
            MSun = modpi2(EvalPoly(PMMoon, 3, T) * D2R);
            F = modpi2(EvalPoly(PF, 3, T) * D2R);
            D = modpi2(EvalPoly(PD, 3, T) * D2R);
            c.HrAz = (-0.01742 * T - 17.1996) * Math.Sin(Om) +
                    (-1.3187 - 0.00016 * T) * Math.Sin(2 * F - 2 * D + 2 * Om) +
                    (-0.2274 + -0.00002 * T) * Math.Sin(2 * F + 2 * Om) +
                    (+0.2062 + +0.00002 * T) * Math.Sin(2 * Om) +
                    (+0.1426 + -0.00034 * T) * Math.Sin(MMoon) +
                    (+0.0712 + +0.00001 * T) * Math.Sin(MSun) +
                    (-0.0517 + +0.00012 * T) * Math.Sin(MMoon + 2 * F - 2 * D + 2 * Om) +
                    (-0.0386 - 0.00004 * T) * Math.Sin(2 * F + Om) +
                    -0.0301 * Math.Sin(MSun + 2 * F + 2 * Om) +
                    (+0.0217 - 0.00005 * T) * Math.Sin(-MMoon + 2 * F - 2 * D + 2 * Om) +
                    -0.0158 * Math.Sin(MSun - 2 * D) +
                    (+0.0129 + +0.00001 * T) * Math.Sin(2 * F - 2 * D + Om) +
                    +0.0123 * Math.Sin(-MSun + 2 * F + 2 * Om) +
                    +0.0063 * Math.Sin(2 * D) +
                    (0.0063 + 0.00001 * T) * Math.Sin(MSun + Om) +
                    -0.0059 * Math.Sin(-MSun + 2 * F + 2 * D + 2 * Om) +
                    (-0.0058 - 0.00001 * T) * Math.Sin(-MSun + Om) +
                    -0.0051 * Math.Sin(MSun + 2 * F + Om) +
                    +0.0048 * Math.Sin(2 * MSun - 2 * D) +
                    +0.0046 * Math.Sin(-2 * MSun + 2 * F + Om) +
                    -0.0038 * Math.Sin(2 * F + 2 * D + 2 * Om) +
                    -0.0031 * Math.Sin(2 * MSun + 2 * F + 2 * Om) +
                    +0.0029 * Math.Sin(2 * MSun) +
                    +0.0029 * Math.Sin(MSun + 2 * F - 2 * D + 2 * Om) +
                    +0.0026 * Math.Sin(2 * F) +
                    -0.0022 * Math.Sin(2 * F - 2 * D) +
                    +0.0021 * Math.Sin(-MSun + 2 * F + Om) +
                    (+0.0017 - 0.00001 * T) * Math.Sin(2 * MMoon) +
                    +0.0016 * Math.Sin(-MSun + 2 * D + Om) +
                    (-0.0016 + 0.00001 * T) * Math.Sin(2 * MMoon + 2 * F - 2 * D + 2 * Om) +
                    -0.0015 * Math.Sin(MMoon + Om) +
                    -0.0013 * Math.Sin(MSun - 2 * D + Om) +
                    -0.0012 * Math.Sin(-MMoon + Om) +
                    +0.0011 * Math.Sin(2 * MSun - 2 * F) +
                    -0.001 * Math.Sin(-MSun + 2 * F + 2 * D + Om) +
                    -0.0008 * Math.Sin(MSun + 2 * F + 2 * D + 2 * Om) +
                    +0.0007 * Math.Sin(MMoon + 2 * F + 2 * Om) +
                    -0.0007 * Math.Sin(MSun + MMoon - 2 * D) +
                    -0.0007 * Math.Sin(-MMoon + 2 * F + 2 * Om) +
                    -0.0007 * Math.Sin(2 * F + 2 * D + Om) +
                    +0.0006 * Math.Sin(MSun + 2 * D) +
                    +0.0006 * Math.Sin(2 * MSun + 2 * F - 2 * D + 2 * Om) +
                    +0.0006 * Math.Sin(MSun + 2 * F - 2 * D + Om) +
                    -0.0006 * Math.Sin(-2 * MSun + 2 * D + Om) +
                    -0.0006 * Math.Sin(2 * D + Om) +
                    +0.0005 * Math.Sin(MSun - MMoon) +
                    -0.0005 * Math.Sin(-MMoon + 2 * F - 2 * D + Om) +
                    -0.0005 * Math.Sin(-2 * D + Om) +
                    -0.0005 * Math.Sin(2 * MSun + 2 * F + Om) +
                    -0.0003 * Math.Sin(-2 * MSun + 2 * F + 2 * Om) +
                    +0.0004 * Math.Sin(2 * MSun - 2 * D + Om) +
                    +0.0004 * Math.Sin(MMoon + 2 * F - 2 * D + Om) +
                    -0.0003 * Math.Sin(MSun - MMoon + 2 * F + 2 * Om) +
                    -0.0003 * Math.Sin(-MSun - MMoon + 2 * F + 2 * D + 2 * Om) +
                    -0.0003 * Math.Sin(3 * MSun + 2 * F + 2 * Om) +
                    -0.0003 * Math.Sin(-MMoon + 2 * F + 2 * D + 2 * Om) +
                    -0.0003 * Math.Sin(MSun - MMoon - D) +
                    -0.0004 * Math.Sin(MSun - D) +
                    -0.0004 * Math.Sin(MMoon - 2 * D) +
                    +0.0004 * Math.Sin(MSun - 2 * F) +
                    -0.0004 * Math.Sin(D) +
                    -0.0003 * Math.Sin(MSun + MMoon) +
                    +0.0003 * Math.Sin(MSun + 2 * F);
            c.DecAlt = (0.00089 * T + 9.2025) * Math.Cos(Om) +
                        (0.5736 - 0.00031 * T) * Math.Cos(2 * F - 2 * D + 2 * Om) +
                        (0.0977 - 0.00005 * T) * Math.Cos(2 * F + 2 * Om) +
                        (-0.0895 + 0.00005 * T) * Math.Cos(2 * Om) +
                        (0.0054 - 0.00001 * T) * Math.Cos(MMoon) +
                        -0.0007 * Math.Cos(MSun) +
                        (0.0224 - 0.00006 * T) * Math.Cos(MMoon + 2 * F - 2 * D + 2 * Om) +
                        +0.02 * Math.Cos(2 * F + Om) +
                        (0.0129 - 0.00001 * T) * Math.Cos(MSun + 2 * F + 2 * Om) +
                        (-0.0095 + 0.00003 * T) * Math.Cos(-MMoon + 2 * F - 2 * D + 2 * Om) +
                        -0.007 * Math.Cos(2 * F - 2 * D + Om) +
                        -0.0053 * Math.Cos(-MSun + 2 * F + 2 * Om) +
                        -0.0033 * Math.Cos(MSun + Om) +
                        +0.0026 * Math.Cos(-MSun + 2 * F + 2 * D + 2 * Om) +
                        +0.0032 * Math.Cos(-MSun + Om) +
                        +0.0027 * Math.Cos(MSun + 2 * F + Om) +
                        -0.0024 * Math.Cos(-2 * MSun + 2 * F + Om) +
                        +0.0016 * Math.Cos(2 * F + 2 * D + 2 * Om) +
                        +0.0013 * Math.Cos(2 * MSun + 2 * F + 2 * Om) +
                        -0.0012 * Math.Cos(MSun + 2 * F - 2 * D + 2 * Om) +
                        -0.001 * Math.Cos(-MSun + 2 * F + Om) +
                        +0.0009 * Math.Cos(MMoon + Om) +
                        -0.0008 * Math.Cos(-MSun + 2 * D + Om) +
                        +0.0007 * Math.Cos(2 * MMoon + 2 * F - 2 * D + 2 * Om) +
                        +0.0007 * Math.Cos(MSun - 2 * D + Om) +
                        +0.0006 * Math.Cos(-MMoon + Om) +
                        +0.0005 * Math.Cos(-MSun + 2 * F + 2 * D + Om) +
                        +0.0003 * Math.Cos(MSun + 2 * F + 2 * D + 2 * Om) +
                        -0.0003 * Math.Cos(MMoon + 2 * F + 2 * Om) +
                        +0.0003 * Math.Cos(-MMoon + 2 * F + 2 * Om) +
                        +0.0003 * Math.Cos(2 * F + 2 * D + Om) +
                        -0.0003 * Math.Cos(2 * MSun + 2 * F - 2 * D + 2 * Om) +
                        -0.0003 * Math.Cos(MSun + 2 * F - 2 * D + Om) +
                        +0.0003 * Math.Cos(-2 * MSun + 2 * D + Om) +
                        +0.0003 * Math.Cos(2 * D + Om) +
                        +0.0003 * Math.Cos(-MMoon + 2 * F - 2 * D + Om) +
                        +0.0003 * Math.Cos(-2 * D + Om) +
                        +0.0003 * Math.Cos(2 * MSun + 2 * F + Om);
            c.HrAz = c.HrAz * S2R;
            c.DecAlt = c.DecAlt * S2R;
        }

        //============================================================================
        // From Meeus's "Astronomy: Algorithms" @ MrExcel
        //============================================================================
        internal static void Aberrate(Coordinates c, double T) {
            // Adds annual aberration to an equatorial position in place. SunLonAndEcc gives a
            // longitude in s.HrAz and an eccentricity in s.DecAlt, and both corrections are
            // AbConst times trigonometric factors of the position, that longitude and the
            // obliquity.
            double OblCos, OblSin, CosL, SinL, LonMod;
            double CosRa, SinRa, CosDe, SinDe, SinLCosDe, AbDec;
            Coordinates s = new Coordinates();

            OblCos = Math.Cos(Obliquity(T));
            OblSin = Math.Sin(Obliquity(T));
            CosRa = Math.Cos(c.HrAz);
            SinRa = Math.Sin(c.HrAz);
            CosDe = Math.Cos(c.DecAlt);
            SinDe = Math.Sin(c.DecAlt);

            SunLonAndEcc(T, s);

            CosL = Math.Cos(s.HrAz);
            SinL = Math.Sin(s.HrAz);

            // LonMod is in radians; subtracting eccentricity times its cosine and sine from cos L
            // and sin L folds the eccentricity term into the same two factors used below.
            LonMod = (102.93735 + T * (1.71954 + T * 0.00046)) * D2R;
            CosL = CosL - s.DecAlt * Math.Cos(LonMod);
            SinL = SinL - s.DecAlt * Math.Sin(LonMod);

            // The RA correction divides by cos δ, so it grows without bound as declination
            // approaches ±π/2.
            c.HrAz = c.HrAz - (AbConst * ((CosRa * CosL * OblCos + SinRa * SinL) / CosDe));
            SinLCosDe = CosL * (OblSin * CosDe - SinRa * SinDe * OblCos) + CosRa * SinDe * SinL;
            AbDec = SinLCosDe;
            c.DecAlt = c.DecAlt - AbConst * AbDec;
        }



        /// <summary>
        /// Mean longitude and mean anomaly (radians) and eccentricity are polynomials in T; the
        /// longitude returned adds a series in e: (2e − e³/4) sin M + (5/4)e² sin 2M + (13/12)e³
        /// sin 3M. It is not reduced to one turn, which Aberrate does not need since it takes only
        /// sine and cosine.
        /// </summary>
        private static void SunLonAndEcc(double T, Coordinates c) {
            double MeanLon, MeanAnom, EccCorr;
            double Eccentricity;

            MeanLon = (280.46646 + T * (36000.76983 + T * 0.0003032)) * D2R;
            MeanAnom = (357.5291 + T * (35999.05028 - T * 0.0001561)) * D2R;
            Eccentricity = 0.016708617 - T * (4.204E-05 + T * 1.236E-07);
            c.DecAlt = Eccentricity;

            double e2;
            e2 = Eccentricity * Eccentricity;
            EccCorr =
                Eccentricity * (2 - 0.25 * e2) * Math.Sin(MeanAnom) +
                1.25 * e2 * Math.Sin(2 * MeanAnom) +
                1.0833333333 * Eccentricity * e2 * Math.Sin(3 * MeanAnom);

            c.HrAz = MeanLon + EccCorr;
        }
        #endregion


        //============================================================================
        // From Meeus's "Astronomy: Algorithms" @ MrExcel
        //============================================================================
        #region LST Time
        internal static double GetHourAngle(double Ra, long dtd, double Longitude)
        {
            // Hour angle is local sidereal time minus RA, raised by 2π until non-negative; with RA
            // in [0, 2π) the result lies in [0, 2π). The SiderealTime call also refreshes
            // CenturiesSince.
            double ha;

            ha = SiderealTime(Longitude, 0) - Ra;
            while (ha < 0) ha = ha + PT2;

            return ha;
        }
        //--- centuries since UT
        static double CenturiesSince = 0.0;

        /// <summary>
        /// Local sidereal time in radians for the current UTC minus dtd ticks of 100 ns. The Julian
        /// Day at 0h of that date gives t in centuries from J2000.0, stored in CenturiesSince
        /// before use; a polynomial in t plus UT hours scaled by 1.0027379093 gives hours, which
        /// become radians, and Longitude is added as an east-positive angle.
        /// </summary>
        internal static double SiderealTime(double Longitude, long dtd) {
            DateTime utc;
            double yr;
            double mon;
            double day;
            double a; 
            double m; 
            double y; 
            double jdm; 
            double t; 
            double ust;
            double hr;

            utc = DateTime.UtcNow;
            utc = utc.AddTicks(-dtd);
            yr = utc.Year;
            mon = utc.Month;
            day = utc.Day;
            if (mon <= 2)
            {
                yr -= 1;
                mon += 12;
            }
            a = Math.Floor(yr / 100);
            a = 2 - a + Math.Floor(a / 4);
            m = Math.Floor(365.25 * yr);
            y = Math.Floor(30.6001 * (mon + 1));

            jdm = a + m + day + y + 1720994.5;
            hr = utc.Hour + utc.Minute / 60.0 + utc.Second / 3600.0 + utc.Millisecond / 1000.0 / 3600.0;
            t = (jdm - 2451545) / 36525;

            CenturiesSince = t;	// used for N & A

            // Example: at 0h UT on 2000-01-01, t ≈ −1.37e-5, so ust = 6.697374558 − 0.0329 ≈
            // 6.6645 h, about 1.7448 rad before longitude. The t term adds about 2400 h per
            // century, which the loops below fold back into one turn.
            ust = 6.697374558 + 2400.051336 * t + 0.000025862 * t * t + hr * 1.0027379093;
            ust = ust * H2R;
            ust = ust + Longitude;

            while (ust < 0) ust = ust + PT2;
            while (ust >= PT2) ust = ust - PT2;

            return (ust);
        }

        #endregion

        #region Refraction
        /// <summary>
        /// Approximate refraction for an altitude in radians, returned in radians and kept in
        /// RefractAmt. SitePress is taken in hPa, per the conversion factor, and SiteTemp in °C;
        /// altitudes below the horizon are treated as 0.
        /// </summary>
        internal static double Refraction(
            double altitude, double SitePress, 
            double SiteTemp)
        {

            SitePress = SitePress * 0.750062;	// convert to torr
            altitude *= R2D;
            if (altitude < 0)
                altitude = 0.0;

            double rfrac, hbar;

            // The cotangent argument is the altitude plus 10.3(90 − h)/(95.11(h + 5.11)) degrees,
            // so the result stays finite at the horizon: at h = 0 it is about 1.907°, giving 30.6
            // arcmin (0.51°), while at 90° the tangent is huge and refraction near zero.
            hbar =
                (altitude + ((90 - altitude) * 10.3) /
                (95.11 * (altitude + 5.11))) * PI / 180.0;

            rfrac = 1.02 / Math.Tan(hbar) / 60.0;

            // Scales by pressure relative to 767.6 torr and by 283 K over the absolute site
            // temperature; at 760 torr and 10 °C the horizon value drops about 1%.
            rfrac = rfrac * (SitePress / 767.6) * (283.0 / (273.15 + SiteTemp));
            RefractAmt = rfrac * D2R;
            return RefractAmt;
        }
        /// <summary>
        /// Last value returned by Refraction, in radians.
        /// </summary>
        static double RefractAmt = 0.0;	// units rads

        #endregion

        //--- RaDec to AltAz
        internal static void RaDec2AltAz(double hr, double de, double lat, Coordinates C) 
        {
            // Converts hour angle (hr, not RA) and declination to altitude in C.DecAlt and azimuth
            // in C.HrAz, in radians. Altitude is the arcsine of x = sin δ sin φ + cos δ cos H cos
            // φ, computed as atan(x / √(1 − x²)); the else branch avoids dividing by zero when x
            // reaches ±1.
            double lt, ha;

            lt = lat;
            ha = hr;

            double aa = Math.Sin(de) * Math.Sin(lt) + Math.Cos(de) * Math.Cos(ha) * Math.Cos(lat);
            double temp, bb;
            if ((temp = 1.0 - (aa * aa)) > 0)
                aa = Math.Atan(aa / Math.Sqrt(temp));
            else
                aa = Math.Sin(aa) * 1.57079633;
            C.DecAlt = aa;

            // aas and bb are the north and east components of the direction, so azimuth runs from
            // north through east.
            double aas = Math.Cos(lat) * Math.Sin(de) - Math.Sin(lat) * Math.Cos(de) * Math.Cos(ha);
            bb = -Math.Cos(de) * Math.Sin(ha);

            // Consider +- 90 Degs of bottom of sky
            if (aas == 0)
            {
                aa = Math.Sin(bb) * 1.57079633;
            }
            else
            {
                // atan covers only −π/2 to π/2, so π is added when the north component is negative
                // and 2π when the result is still negative, giving 0 to 2π. Example: φ = 0.6, δ =
                // 0.2, H = 0 gives altitude 1.1708 rad, aas = sin(−0.4) < 0 and bb = 0, so azimuth
                // π, due south.
                aa = Math.Atan(bb / aas);
                if (aas < 0) aa = aa + 3.14159265;
            }
            if (aa < 0) aa = aa + 6.2831853;

            C.HrAz = aa;
        }
        //============================================================================
        //
        internal static bool IsLinux
        {
            // Forwards to MyUtils.MyUtil.IsLinux; nothing is computed here.
            get { return MyUtils.MyUtil.IsLinux; }
        }
    }


}
