using System;
using System.Globalization;

namespace Orbits
{
    /// <summary>
    /// Two-body positions of asteroids (astorb.dat records) and comets (one-line comet elements,
    /// Soft00Cmt.txt) from their J2000 ecliptic elements.
    /// </summary>
    internal static class Ephem
    {
        private const double D2R = Math.PI / 180.0;
        private const double As2R = D2R / 3600.0;
        private const double GaussK = 0.01720209895;            // AU^1.5 per day
        private const double LightDaysPerAU = 0.0057755183;
        private const double Obliquity2000 = 23.4392911 * D2R;
        private const double DeltaTDays = 69.2 / 86400.0;       // TT - UT, near enough here
        private const double RateHalfStep = 30.0 / 1440.0;      // rates over +/- 30 minutes
        private const double EarthRadiusAU = 6378.14 / 149597870.7;

        // An orbit in perihelion form: q (AU), e, time of perihelion (JD TT), unit vectors P (to
        // perihelion) and Q (90 degrees on in the motion) in J2000 equatorial axes, H and G.
        private class Orbit
        {
            internal double q, e, tp, incl, h, g;
            internal double[] P = new double[3], Q = new double[3];
        }

        // Earth at jd - step, jd, jd + step (jd UT), kept for the next line of the same load.
        private class EarthSet
        {
            internal double jd;
            internal double[][] pos;
        }
        private static EarthSet lastEarth;

        /// <summary>
        /// Reads one element line (isComet: the one-line comet format, else an astorb.dat record)
        /// and gives for jd (UT) astrometric J2000 RA/Dec, with light time, seen from the Earth's
        /// centre or, when apparent, from the site (latRad, lonRad east, elevM metres). Rates are
        /// radians per minute. A line that can't be read gives RA/Dec 0 and Magnitude 99.
        /// </summary>
        internal static void DoOrbit(string line, double jd, double latRad, double lonRad, double elevM,
            bool isComet, bool apparent, ref ELEMENTS elm)
        {
            elm.JulDayOfCalculation = jd;
            elm.ElementLine = line ?? "";
            elm.RightAsc = elm.Declination = elm.RtAscRate = elm.DecRate = 0;
            elm.DistanceSun = elm.DistanceEarth = 0;
            elm.PerihelionDistance = elm.Eccentricity = elm.Inclination = 0;
            elm.Magnitude = 99;
            try
            {
                Orbit o = isComet ? ReadComet(line) : ReadAsteroid(line);
                if (o == null)
                    return;
                double[][] earth = Earths(jd);
                double[] ra = new double[3], dec = new double[3];
                double r = 0, delta = 0;
                for (int k = 0; k < 3; k++)
                {
                    double[] obs = (double[])earth[k].Clone();
                    if (apparent)
                    {
                        double[] site = Site(jd + (k - 1) * RateHalfStep, latRad, lonRad, elevM);
                        for (int j = 0; j < 3; j++)
                            obs[j] += site[j];
                    }
                    double rk, dk;
                    Locate(o, jd + DeltaTDays + (k - 1) * RateHalfStep, obs, out ra[k], out dec[k], out rk, out dk);
                    if (k == 1)
                    {
                        r = rk;
                        delta = dk;
                        elm.Magnitude = Magnitude(o, isComet, r, delta, Length(obs));
                    }
                }
                double dra = ra[2] - ra[0];
                if (dra > Math.PI) dra -= 2 * Math.PI;
                if (dra < -Math.PI) dra += 2 * Math.PI;
                elm.RightAsc = ra[1];
                elm.Declination = dec[1];
                elm.RtAscRate = dra / 60.0;
                elm.DecRate = (dec[2] - dec[0]) / 60.0;
                elm.DistanceSun = r;
                elm.DistanceEarth = delta;
                elm.PerihelionDistance = o.q;
                elm.Eccentricity = o.e;
                elm.Inclination = o.incl;
            }
            catch
            {
                // bad date fields and the like: the slot stays blank (Magnitude 99)
                elm.RightAsc = elm.Declination = elm.RtAscRate = elm.DecRate = 0;
                elm.Magnitude = 99;
            }
        }

        // astorb.dat columns (1-based): H 43-47, G 49-53, epoch yyyymmdd 107-114, M 116-125,
        // arg. of perihelion 127-136, node 138-147, i 149-157, e 159-168, a 170-181.
        private static Orbit ReadAsteroid(string s)
        {
            double h = Field(s, 42, 5), g = Field(s, 48, 5), ep = Field(s, 106, 8), m = Field(s, 115, 10);
            double w = Field(s, 126, 10), node = Field(s, 137, 10), i = Field(s, 148, 9);
            double e = Field(s, 158, 10), a = Field(s, 169, 12);
            if (!(a > 0) || !(e >= 0 && e < 1) || double.IsNaN(ep + m + w + node + i))
                return null;
            double n = GaussK / (a * Math.Sqrt(a));                  // mean motion, rad/day
            double epoch = CalendarJD((int)(ep / 10000), (int)(ep / 100) % 100, ep % 100);
            return MakeOrbit(a * (1 - e), e, epoch - m * D2R / n, w, node, i, h, double.IsNaN(g) ? 0.15 : g);
        }

        // One-line comet columns (1-based): perihelion year 15-18, month 20-21, day 23-29 (TT),
        // q 31-39, e 42-49, arg. of perihelion 52-59, node 62-69, i 72-79, H 92-95, G 97-100.
        private static Orbit ReadComet(string s)
        {
            double y = Field(s, 14, 4), mo = Field(s, 19, 2), d = Field(s, 22, 7), q = Field(s, 30, 9);
            double e = Field(s, 41, 8), w = Field(s, 51, 8), node = Field(s, 61, 8), i = Field(s, 71, 8);
            if (!(q > 0) || !(e >= 0) || double.IsNaN(y + mo + d + w + node + i))
                return null;
            double g = Field(s, 96, 4);
            return MakeOrbit(q, e, CalendarJD((int)y, (int)mo, d), w, node, i, Field(s, 91, 4), double.IsNaN(g) ? 4.0 : g);
        }

        // A fixed-column number; NaN when the line is short or the field blank or not a number.
        private static double Field(string s, int start, int len)
        {
            double v;
            if (s == null || s.Length < start + len ||
                !double.TryParse(s.Substring(start, len), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                return double.NaN;
            return v;
        }

        // JD of a calendar date whose day may hold a fraction (time scale as given).
        private static double CalendarJD(int y, int mo, double day)
        {
            return MyUtils.MyUtil.GetCurrentJulDay(new DateTime(y, mo, 1, 0, 0, 0, DateTimeKind.Utc)) + day - 1;
        }

        // Gauss vectors from the J2000 ecliptic angles (degrees), turned to equatorial axes.
        private static Orbit MakeOrbit(double q, double e, double tp, double wDeg, double nodeDeg, double iDeg, double h, double g)
        {
            Orbit o = new Orbit { q = q, e = e, tp = tp, incl = iDeg * D2R, h = h, g = g };
            double cw = Math.Cos(wDeg * D2R), sw = Math.Sin(wDeg * D2R);
            double cn = Math.Cos(nodeDeg * D2R), sn = Math.Sin(nodeDeg * D2R);
            double ci = Math.Cos(o.incl), si = Math.Sin(o.incl);
            EclToEqu(cw * cn - sw * sn * ci, cw * sn + sw * cn * ci, sw * si, o.P);
            EclToEqu(-sw * cn - cw * sn * ci, -sw * sn + cw * cn * ci, cw * si, o.Q);
            return o;
        }

        private static void EclToEqu(double x, double y, double z, double[] v)
        {
            double ce = Math.Cos(Obliquity2000), se = Math.Sin(Obliquity2000);
            v[0] = x;
            v[1] = y * ce - z * se;
            v[2] = y * se + z * ce;
        }

        // RA/Dec (J2000) and distances of the body seen from obs (heliocentric, AU) at t (JD TT),
        // the body taken where it was when its light left it.
        private static void Locate(Orbit o, double t, double[] obs, out double ra, out double dec, out double r, out double delta)
        {
            double[] p = new double[3];
            double tau = 0;
            r = delta = 0;
            for (int pass = 0; pass < 3; pass++)
            {
                r = Helio(o, t - tau, p);
                for (int j = 0; j < 3; j++)
                    p[j] -= obs[j];
                delta = Length(p);
                tau = delta * LightDaysPerAU;
            }
            ra = Math.Atan2(p[1], p[0]);
            if (ra < 0)
                ra += 2 * Math.PI;
            dec = Math.Asin(p[2] / delta);
        }

        // Heliocentric J2000 equatorial position (AU) at t (JD TT) into p; returns r.
        private static double Helio(Orbit o, double t, double[] p)
        {
            double x, y, r, dt = t - o.tp;
            if (o.e < 0.9)
            {
                // Kepler's equation M = E - e sin E by Newton's method
                double a = o.q / (1 - o.e);
                double m = Math.IEEERemainder(GaussK * dt / (a * Math.Sqrt(a)), 2 * Math.PI);
                double ea = m + 0.85 * o.e * Math.Sign(Math.Sin(m));
                for (int n = 0; n < 50; n++)
                {
                    double de = (ea - o.e * Math.Sin(ea) - m) / (1 - o.e * Math.Cos(ea));
                    ea -= de;
                    if (Math.Abs(de) < 1e-13)
                        break;
                }
                x = a * (Math.Cos(ea) - o.e);
                y = a * Math.Sqrt(1 - o.e * o.e) * Math.Sin(ea);
                r = a * (1 - o.e * Math.Cos(ea));
            }
            else
            {
                // near-parabolic and hyperbolic: universal variable from perihelion,
                // k dt = e X^3 S(z) + q X with z = X^2 (1 - e)/q; its slope in X is r
                double alpha = (1 - o.e) / o.q, kt = GaussK * Math.Abs(dt), c, s;
                double lo = 0, hi = kt / o.q + Math.Pow(6 * kt, 1.0 / 3.0);
                for (int n = 0; n < 60 && UniversalTime(o, alpha, hi) < kt; n++)
                    hi *= 2;
                double chi = 0.5 * hi;
                for (int n = 0; n < 200; n++)
                {
                    Stumpff(alpha * chi * chi, out c, out s);
                    double f = o.e * chi * chi * chi * s + o.q * chi - kt;
                    if (f > 0) hi = chi; else lo = chi;
                    double next = chi - f / (o.q + o.e * chi * chi * c);
                    if (!(next > lo && next < hi))
                        next = 0.5 * (lo + hi);
                    bool done = Math.Abs(next - chi) < 1e-14 * (1 + chi);
                    chi = next;
                    if (done)
                        break;
                }
                double z = alpha * chi * chi;
                Stumpff(z, out c, out s);
                x = o.q - chi * chi * c;
                y = Math.Sign(dt) * chi * Math.Sqrt(o.q * (1 + o.e)) * (1 - z * s);
                r = o.q + o.e * chi * chi * c;
            }
            for (int j = 0; j < 3; j++)
                p[j] = x * o.P[j] + y * o.Q[j];
            return r;
        }

        private static double UniversalTime(Orbit o, double alpha, double chi)
        {
            double c, s;
            Stumpff(alpha * chi * chi, out c, out s);
            return o.e * chi * chi * chi * s + o.q * chi;
        }

        // Stumpff functions C(z) = (1 - cos sqrt z)/z and S(z) = (sqrt z - sin sqrt z)/z^1.5
        private static void Stumpff(double z, out double c, out double s)
        {
            if (Math.Abs(z) < 0.1)
            {
                c = 0.5 - z * (1.0 / 24 - z * (1.0 / 720 - z * (1.0 / 40320 - z / 3628800)));
                s = 1.0 / 6 - z * (1.0 / 120 - z * (1.0 / 5040 - z * (1.0 / 362880 - z / 39916800)));
            }
            else if (z > 0)
            {
                double w = Math.Sqrt(z);
                c = (1 - Math.Cos(w)) / z;
                s = (w - Math.Sin(w)) / (z * w);
            }
            else
            {
                double w = Math.Sqrt(-z);
                c = (Math.Cosh(w) - 1) / -z;
                s = (Math.Sinh(w) - w) / (-z * w);
            }
        }

        // Asteroids: H-G system; comets: H + 5 log delta + 2.5 G log r. R = Sun to observer.
        private static double Magnitude(Orbit o, bool isComet, double r, double delta, double R)
        {
            if (double.IsNaN(o.h))
                return 99;
            if (isComet)
                return o.h + 5 * Math.Log10(delta) + 2.5 * o.g * Math.Log10(r);
            double cosa = Math.Max(-1, Math.Min(1, (r * r + delta * delta - R * R) / (2 * r * delta)));
            double th = Math.Tan(Math.Acos(cosa) / 2);
            double phi1 = Math.Exp(-3.33 * Math.Pow(th, 0.63)), phi2 = Math.Exp(-1.87 * Math.Pow(th, 1.22));
            return o.h + 5 * Math.Log10(r * delta) - 2.5 * Math.Log10((1 - o.g) * phi1 + o.g * phi2);
        }

        private static double Length(double[] v)
        {
            return Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
        }

        private static double[][] Earths(double jd)
        {
            EarthSet set = lastEarth;
            if (set == null || set.jd != jd)
            {
                double tt = jd + DeltaTDays;
                set = new EarthSet { jd = jd, pos = new[] { Earth(tt - RateHalfStep), Earth(tt), Earth(tt + RateHalfStep) } };
                lastEarth = set;
            }
            return set.pos;
        }

        // Site's offset from the Earth's centre (AU, equatorial) at jd (UT).
        private static double[] Site(double jd, double lat, double lon, double elevM)
        {
            double d = jd - 2451545.0, T = d / 36525;
            double lst = (280.46061837 + 360.98564736629 * d + 0.000387933 * T * T) * D2R + lon;
            double u = Math.Atan(0.99664719 * Math.Tan(lat)), hr = elevM / 6378140.0;
            double rc = (Math.Cos(u) + hr * Math.Cos(lat)) * EarthRadiusAU;
            double rs = (0.99664719 * Math.Sin(u) + hr * Math.Sin(lat)) * EarthRadiusAU;
            return new[] { rc * Math.Cos(lst), rc * Math.Sin(lst), rs };
        }

        // Heliocentric Earth (AU, J2000 equatorial) at t (JD TT): the leading terms of the
        // VSOP87 series for the ecliptic and equinox of date, then precessed back to J2000.
        private static double[] Earth(double t)
        {
            double tau = (t - 2451545.0) / 365250;
            double l = Series(EarthL, tau), b = Series(EarthB, tau), rad = Series(EarthR, tau);
            // precession of the ecliptic (angles in arcsec, T in centuries from J2000)
            double T = tau * 10;
            double eta = (47.0029 * T - 0.03302 * T * T) * As2R;
            double capPi = 174.876384 * D2R - (869.8089 * T - 0.03536 * T * T) * As2R;
            double p = (5029.0966 * T + 1.11113 * T * T) * As2R;
            double u = l - capPi - p;
            double x = Math.Cos(b) * Math.Cos(u), y1 = Math.Cos(b) * Math.Sin(u), z1 = Math.Sin(b);
            double y = y1 * Math.Cos(eta) - z1 * Math.Sin(eta), z = y1 * Math.Sin(eta) + z1 * Math.Cos(eta);
            double[] v = new double[3];
            EclToEqu(rad * (x * Math.Cos(capPi) - y * Math.Sin(capPi)), rad * (x * Math.Sin(capPi) + y * Math.Cos(capPi)), rad * z, v);
            return v;
        }

        // sum over k of tau^k * sum(A cos(B + C tau)), A in 1e-8
        private static double Series(double[][] terms, double tau)
        {
            double sum = 0, tk = 1;
            foreach (double[] row in terms)
            {
                double part = 0;
                for (int j = 0; j < row.Length; j += 3)
                    part += row[j] * Math.Cos(row[j + 1] + row[j + 2] * tau);
                sum += part * tk;
                tk *= tau;
            }
            return sum * 1e-8;
        }

        private static readonly double[][] EarthL =
        {
            new double[] { 175347046, 0, 0, 3341656, 4.6692568, 6283.07585, 34894, 4.6261, 12566.1517,
                3497, 2.7441, 5753.3849, 3418, 2.8289, 3.5231, 3136, 3.6277, 77713.7715,
                2676, 4.4181, 7860.4194, 2343, 6.1352, 3930.2097, 1324, 0.7425, 11506.7698,
                1273, 2.0371, 529.691, 1199, 1.1096, 1577.3435, 990, 5.233, 5884.927,
                902, 2.045, 26.298, 857, 3.508, 398.149, 780, 1.179, 5223.694,
                753, 2.533, 5507.553, 505, 4.583, 18849.228, 492, 4.205, 775.523,
                357, 2.92, 0.067, 317, 5.849, 11790.629, 284, 1.899, 796.298,
                271, 0.315, 10977.079, 243, 0.345, 5486.778, 206, 4.806, 2544.314,
                205, 1.869, 5573.143, 202, 2.458, 6069.777, 156, 0.833, 213.299,
                132, 3.411, 2942.463, 126, 1.083, 20.775, 115, 0.645, 0.98,
                103, 0.636, 4694.003, 102, 0.976, 15720.839, 102, 4.267, 7.114 },
            new double[] { 628331966747, 0, 0, 206059, 2.678235, 6283.07585, 4303, 2.6351, 12566.1517,
                425, 1.59, 3.523, 119, 5.796, 26.298, 109, 2.966, 1577.344,
                93, 2.59, 18849.23, 72, 1.14, 529.69, 68, 1.87, 398.15, 67, 4.41, 5507.55,
                59, 2.89, 5223.69, 56, 2.17, 155.42, 45, 0.4, 796.3, 36, 0.47, 775.52 },
            new double[] { 52919, 0, 0, 8720, 1.0721, 6283.0758, 309, 0.867, 12566.152,
                27, 0.05, 3.52, 16, 5.19, 26.3, 16, 3.68, 155.42, 10, 0.76, 18849.23 },
            new double[] { 289, 5.844, 6283.076, 35, 0, 0, 17, 5.49, 12566.15 },
            new double[] { 114, 3.142, 0, 8, 4.13, 6283.08 },
        };

        private static readonly double[][] EarthB =
        {
            new double[] { 280, 3.199, 84334.662, 102, 5.422, 5507.553, 80, 3.88, 5223.69,
                44, 3.7, 2352.87, 32, 4, 1577.34 },
            new double[] { 9, 3.9, 5507.55, 6, 1.73, 5223.69 },
        };

        private static readonly double[][] EarthR =
        {
            new double[] { 100013989, 0, 0, 1670700, 3.0984635, 6283.07585, 13956, 3.05525, 12566.1517,
                3084, 5.1985, 77713.7715, 1628, 1.1739, 5753.3849, 1576, 2.8469, 7860.4194,
                925, 5.453, 11506.77, 542, 4.564, 3930.21, 472, 3.661, 5884.927,
                346, 0.964, 5507.553, 329, 5.9, 5223.694, 307, 0.299, 5573.143,
                243, 4.273, 11790.629, 212, 5.847, 1577.344, 186, 5.022, 10977.079,
                175, 3.012, 18849.228, 110, 5.055, 5486.778, 98, 0.89, 6069.78,
                86, 5.69, 15720.84, 86, 1.27, 161000.69, 65, 0.27, 17260.15, 63, 0.92, 529.69 },
            new double[] { 103019, 1.10749, 6283.07585, 1721, 1.0644, 12566.1517, 702, 3.142, 0,
                32, 1.02, 18849.23, 31, 2.84, 5507.55, 25, 1.32, 5223.69 },
            new double[] { 4359, 5.7846, 6283.0758, 124, 5.579, 12566.152, 12, 3.14, 0 },
            new double[] { 145, 4.273, 6283.076, 7, 3.92, 12566.15 },
            new double[] { 4, 2.56, 6283.08 },
        };
    }
}
