using System;
using MyUtils;
using TelControlns;

namespace PlanetsNS
{
    /// <summary>
    /// Apparent topocentric places of date of the Sun, the Moon and the planets, to arc-minute
    /// accuracy: mean orbital elements of date with the main Jupiter, Saturn and Uranus
    /// perturbations, a truncated lunar theory, light time, nutation, aberration and parallax.
    /// Every jd taken here is a UT Julian day, as MyUtil.GetCurrentJulDay gives.
    /// </summary>
    internal class Planets
    {
        internal AllPlanets All = new AllPlanets();
        private readonly object Busy = new object();

        private const double Deg = Math.PI / 180.0;
        private const double Rad2Asec = 648000.0 / Math.PI;
        private const double AUkm = 149597870.7;
        private const double EarthRadiusKm = 6378.14;

        /// <summary>
        /// Site latitude and longitude in degrees (east positive), elevation in metres.
        /// </summary>
        internal Planets(double lat, double lon, double elev, string dataBasePath)
        {
            All.SetGeo(lat * Deg, lon * Deg, elev, dataBasePath);
        }

        internal void CalculateAllPositions(double jd)
        {
            foreach (PlanetNames p in Enum.GetValues(typeof(PlanetNames)))
                CalculatePlanetPosition(p, jd);
        }

        /// <summary>
        /// Sets RANow/DecNow of the body for jd; the rates are the change since the body's
        /// previous calculation.
        /// </summary>
        internal void CalculatePlanetPosition(PlanetNames plnNm, double jd)
        {
            // The observer's own planet has no place in its sky.
            if (plnNm == PlanetNames.Earth || plnNm == PlanetNames.EarthTopo) return;
            lock (Busy)
            {
                double ra, dec, phase;
                Apparent(plnNm, jd, out ra, out dec, out phase);
                Planet p = All.Plan[(int)plnNm];
                double secs = (jd - p.JDNow) * 86400.0;
                if (p.JDNow != 0.0 && secs != 0.0)
                {
                    double dra = ra - p.RANow;
                    if (dra > Math.PI) dra -= 2.0 * Math.PI;
                    else if (dra < -Math.PI) dra += 2.0 * Math.PI;
                    p.RARate = dra * Rad2Asec / secs;
                    p.DecRate = (dec - p.DecNow) * Rad2Asec / secs;
                }
                p.RANow = ra;
                p.DecNow = dec;
                p.Phase = phase;
                p.JDNow = jd;
            }
        }

        private void Apparent(PlanetNames body, double jd, out double ra, out double dec, out double phase)
        {
            double tt = jd + DeltaT(jd) / 86400.0;
            double T = (tt - 2451545.0) / 36525.0;
            double d = tt - 2451543.5;      // days from 2000 Jan 0.0, the elements' epoch
            double lon, lat, dist;          // geocentric ecliptic of date, dist in AU
            double sx, sy, sunLon, sunR;
            SunVector(d, out sx, out sy, out sunLon, out sunR);
            phase = 0.0;
            if (body == PlanetNames.Moon)
            {
                double distKm;
                Moon(T, out lon, out lat, out distKm);
                dist = distKm / AUkm;
                phase = Mod2Pi(lon - sunLon);
            }
            else if (body == PlanetNames.Sun)
            {
                lon = sunLon;
                lat = 0.0;
                dist = sunR;
            }
            else
            {
                double x, y, z;
                Helio(body, d, out x, out y, out z);
                dist = Math.Sqrt((x + sx) * (x + sx) + (y + sy) * (y + sy) + z * z);
                // Light time: the planet where it was when the light left it.
                Helio(body, d - 0.0057755183 * dist, out x, out y, out z);
                x += sx;
                y += sy;
                dist = Math.Sqrt(x * x + y * y + z * z);
                lon = Math.Atan2(y, x);
                lat = Math.Asin(z / dist);
            }

            // Mean ecliptic of date to mean equator, then nutation and aberration.
            double eps = (23.439291 - 0.0130042 * T) * Deg;
            Coordinates c = new Coordinates();
            c.HrAz = Math.Atan2(Math.Sin(lon) * Math.Cos(eps) - Math.Tan(lat) * Math.Sin(eps), Math.Cos(lon));
            c.DecAlt = Math.Asin(Math.Sin(lat) * Math.Cos(eps) + Math.Cos(lat) * Math.Sin(eps) * Math.Sin(lon));
            MyUtil.Nutate(c, T);
            // The Moon travels with the Earth: the annual aberration does not apply to it.
            if (body != PlanetNames.Moon) MyUtil.Aberrate(c, T);

            Topocentric(c, jd, dist);
            ra = Mod2Pi(c.HrAz);
            dec = c.DecAlt;
        }

        /// <summary>
        /// Diurnal parallax for a body dist AU away (Meeus ch. 40).
        /// </summary>
        private void Topocentric(Coordinates c, double jd, double dist)
        {
            // Mean sidereal time straight from the UT jd (MyUtil.SiderealTime wants a DateTime).
            double T = (jd - 2451545.0) / 36525.0;
            double gmst = (280.46061837 + 360.98564736629 * (jd - 2451545.0) + 0.000387933 * T * T) * Deg;
            double H = gmst + All.Longitude - c.HrAz;
            double u = Math.Atan(0.99664719 * Math.Tan(All.Latitude));
            double h = All.Elevation / (EarthRadiusKm * 1000.0);
            double rs = 0.99664719 * Math.Sin(u) + h * Math.Sin(All.Latitude);
            double rc = Math.Cos(u) + h * Math.Cos(All.Latitude);
            double sp = EarthRadiusKm / (dist * AUkm);
            double den = Math.Cos(c.DecAlt) - rc * sp * Math.Cos(H);
            double dra = Math.Atan2(-rc * sp * Math.Sin(H), den);
            c.DecAlt = Math.Atan2((Math.Sin(c.DecAlt) - rs * sp) * Math.Cos(dra), den);
            c.HrAz += dra;
        }

        /// <summary>
        /// Seconds of TT less UT; a polynomial fit good for the years 2005-2050.
        /// </summary>
        private static double DeltaT(double jd)
        {
            double t = (jd - 2451545.0) / 365.25;
            return 62.92 + 0.32217 * t + 0.005589 * t * t;
        }

        private static double Mod2Pi(double x)
        {
            return x - Math.Floor(x / (2.0 * Math.PI)) * 2.0 * Math.PI;
        }

        // Mean elements referred to the ecliptic and equinox of date, d in days from 2000 Jan 0.0:
        // N (node), i, w (argument of perihelion), a (AU), e, M, each as value + rate * d, degrees.
        // The Sun's row is its apparent orbit about the Earth. Pluto's is JPL's J2000 mean-element
        // fit for 1800-2050, carried to the equinox of date by the general precession.
        private static readonly double[][] El =
        {
            new[] { 0.0, 0.0, 0.0, 0.0, 282.9404, 4.70935E-5, 1.0, 0.0, 0.016709, -1.151E-9, 356.0470, 0.9856002585 },
            new[] { 48.3313, 3.24587E-5, 7.0047, 5.00E-8, 29.1241, 1.01444E-5, 0.387098, 0.0, 0.205635, 5.59E-10, 168.6562, 4.0923344368 },
            new[] { 76.6799, 2.46590E-5, 3.3946, 2.75E-8, 54.8910, 1.38374E-5, 0.723330, 0.0, 0.006773, -1.302E-9, 48.0052, 1.6021302244 },
            null,
            new[] { 49.5574, 2.11081E-5, 1.8497, -1.78E-8, 286.5016, 2.92961E-5, 1.523688, 0.0, 0.093405, 2.516E-9, 18.6021, 0.5240207766 },
            new[] { 100.4542, 2.76854E-5, 1.3030, -1.557E-7, 273.8777, 1.64505E-5, 5.20256, 0.0, 0.048498, 4.469E-9, 19.8950, 0.0830853001 },
            new[] { 113.6634, 2.38980E-5, 2.4886, -1.081E-7, 339.3939, 2.97661E-5, 9.55475, 0.0, 0.055546, -9.499E-9, 316.9670, 0.0334442282 },
            new[] { 74.0005, 1.3978E-5, 0.7733, 1.9E-8, 96.6612, 3.0565E-5, 19.18171, -1.55E-8, 0.047318, 7.45E-9, 142.5905, 0.011725806 },
            new[] { 131.7806, 3.0173E-5, 1.7700, -2.55E-7, 272.8461, -6.027E-6, 30.05826, 3.313E-8, 0.008606, 2.15E-9, 260.2471, 0.005995147 },
            new[] { 110.303880, 3.791538E-5, 17.140012, 1.3191E-9, 113.764981, -7.88353E-7, 39.482117, -8.6505E-9, 0.248827, 1.4155E-9, 14.854157, 0.003976685 },
        };

        private static double MeanAnomaly(PlanetNames p, double d)
        {
            double[] e = El[(int)p];
            return (e[10] + e[11] * d) * Deg;
        }

        /// <summary>
        /// Heliocentric ecliptic position of date, AU, from the elements and Kepler's equation.
        /// </summary>
        private static void Helio(PlanetNames p, double d, out double x, out double y, out double z)
        {
            double[] el = El[(int)p];
            double N = (el[0] + el[1] * d) * Deg;
            double i = (el[2] + el[3] * d) * Deg;
            double w = (el[4] + el[5] * d) * Deg;
            double a = el[6] + el[7] * d;
            double e = el[8] + el[9] * d;
            double M = Mod2Pi((el[10] + el[11] * d) * Deg);
            double E = M + e * Math.Sin(M);
            for (int k = 0; k < 10; k++)
                E -= (E - e * Math.Sin(E) - M) / (1.0 - e * Math.Cos(E));
            double xv = a * (Math.Cos(E) - e);
            double yv = a * Math.Sqrt(1.0 - e * e) * Math.Sin(E);
            double r = Math.Sqrt(xv * xv + yv * yv);
            double vw = Math.Atan2(yv, xv) + w;
            x = r * (Math.Cos(N) * Math.Cos(vw) - Math.Sin(N) * Math.Sin(vw) * Math.Cos(i));
            y = r * (Math.Sin(N) * Math.Cos(vw) + Math.Cos(N) * Math.Sin(vw) * Math.Cos(i));
            z = r * Math.Sin(vw) * Math.Sin(i);
            if (p != PlanetNames.Jupiter && p != PlanetNames.Saturn && p != PlanetNames.Uranus) return;

            // The largest mutual perturbations of the outer planets, degrees.
            double Mj = MeanAnomaly(PlanetNames.Jupiter, d);
            double Ms = MeanAnomaly(PlanetNames.Saturn, d);
            double Mu = MeanAnomaly(PlanetNames.Uranus, d);
            double dl = 0.0, db = 0.0;
            if (p == PlanetNames.Jupiter)
            {
                dl = -0.332 * Math.Sin(2 * Mj - 5 * Ms - 67.6 * Deg) - 0.056 * Math.Sin(2 * Mj - 2 * Ms + 21 * Deg)
                    + 0.042 * Math.Sin(3 * Mj - 5 * Ms + 21 * Deg) - 0.036 * Math.Sin(Mj - 2 * Ms)
                    + 0.022 * Math.Cos(Mj - Ms) + 0.023 * Math.Sin(2 * Mj - 3 * Ms + 52 * Deg)
                    - 0.016 * Math.Sin(Mj - 5 * Ms - 69 * Deg);
            }
            else if (p == PlanetNames.Saturn)
            {
                dl = 0.812 * Math.Sin(2 * Mj - 5 * Ms - 67.6 * Deg) - 0.229 * Math.Cos(2 * Mj - 4 * Ms - 2 * Deg)
                    + 0.119 * Math.Sin(Mj - 2 * Ms - 3 * Deg) + 0.046 * Math.Sin(2 * Mj - 6 * Ms - 69 * Deg)
                    + 0.014 * Math.Sin(Mj - 3 * Ms + 32 * Deg);
                db = -0.020 * Math.Cos(2 * Mj - 4 * Ms - 2 * Deg) + 0.018 * Math.Sin(2 * Mj - 6 * Ms - 49 * Deg);
            }
            else
            {
                dl = 0.040 * Math.Sin(Ms - 2 * Mu + 6 * Deg) + 0.035 * Math.Sin(Ms - 3 * Mu + 33 * Deg)
                    - 0.015 * Math.Sin(Mj - Mu + 20 * Deg);
            }
            double lon = Math.Atan2(y, x) + dl * Deg;
            double lat = Math.Asin(z / r) + db * Deg;
            x = r * Math.Cos(lat) * Math.Cos(lon);
            y = r * Math.Cos(lat) * Math.Sin(lon);
            z = r * Math.Sin(lat);
        }

        /// <summary>
        /// The Sun seen from the Earth: ecliptic x, y (AU), longitude and distance.
        /// </summary>
        private static void SunVector(double d, out double x, out double y, out double lon, out double r)
        {
            double z;
            Helio(PlanetNames.Sun, d, out x, out y, out z);
            lon = Math.Atan2(y, x);
            r = Math.Sqrt(x * x + y * y);
        }

        // Periodic terms of the Moon's longitude (1e-6 degree) and distance (metres) with their
        // multiples of D, M, M', F; and of its latitude (1e-6 degree). Truncated from Meeus,
        // Astronomical Algorithms, ch. 47; each dropped term is under 4 arc-seconds.
        private static readonly int[,] MoonLR =
        {
            { 0, 0, 1, 0, 6288774, -20905355 }, { 2, 0, -1, 0, 1274027, -3699111 },
            { 2, 0, 0, 0, 658314, -2955968 }, { 0, 0, 2, 0, 213618, -569925 },
            { 0, 1, 0, 0, -185116, 48888 }, { 0, 0, 0, 2, -114332, -3149 },
            { 2, 0, -2, 0, 58793, 246158 }, { 2, -1, -1, 0, 57066, -152138 },
            { 2, 0, 1, 0, 53322, -170733 }, { 2, -1, 0, 0, 45758, -204586 },
            { 0, 1, -1, 0, -40923, -129620 }, { 1, 0, 0, 0, -34720, 108743 },
            { 0, 1, 1, 0, -30383, 104755 }, { 2, 0, 0, -2, 15327, 10321 },
            { 0, 0, 1, 2, -12528, 0 }, { 0, 0, 1, -2, 10980, 79661 },
            { 4, 0, -1, 0, 10675, -34782 }, { 0, 0, 3, 0, 10034, -23210 },
            { 4, 0, -2, 0, 8548, -21636 }, { 2, 1, -1, 0, -7888, 24208 },
            { 2, 1, 0, 0, -6766, 30824 }, { 1, 0, -1, 0, -5163, -8379 },
            { 1, 1, 0, 0, 4987, -16675 }, { 2, -1, 1, 0, 4036, -12831 },
            { 2, 0, 2, 0, 3994, -10445 }, { 4, 0, 0, 0, 3861, -11650 },
            { 2, 0, -3, 0, 3665, 14403 }, { 0, 1, -2, 0, -2689, -7003 },
            { 2, 0, -1, 2, -2602, 0 }, { 2, -1, -2, 0, 2390, 10056 },
            { 1, 0, 1, 0, -2348, 6322 }, { 2, -2, 0, 0, 2236, -9884 },
            { 0, 1, 2, 0, -2120, 5751 }, { 0, 2, 0, 0, -2069, 0 },
            { 2, -2, -1, 0, 2048, -4950 }, { 2, 0, 1, -2, -1773, 4130 },
            { 2, 0, 0, 2, -1595, 0 }, { 4, -1, -1, 0, 1215, -3958 },
        };

        private static readonly int[,] MoonB =
        {
            { 0, 0, 0, 1, 5128122 }, { 0, 0, 1, 1, 280602 }, { 0, 0, 1, -1, 277693 },
            { 2, 0, 0, -1, 173237 }, { 2, 0, -1, 1, 55413 }, { 2, 0, -1, -1, 46271 },
            { 2, 0, 0, 1, 32573 }, { 0, 0, 2, 1, 17198 }, { 2, 0, 1, -1, 9266 },
            { 0, 0, 2, -1, 8822 }, { 2, -1, 0, -1, 8216 }, { 2, 0, -2, -1, 4324 },
            { 2, 0, 1, 1, 4200 }, { 2, 1, 0, -1, -3359 }, { 2, -1, -1, 1, 2463 },
            { 2, -1, 0, 1, 2211 }, { 2, -1, -1, -1, 2065 }, { 0, 1, -1, -1, -1870 },
            { 4, 0, -1, -1, 1828 }, { 0, 1, 0, 1, -1794 }, { 0, 0, 0, 3, -1749 },
            { 0, 1, -1, 1, -1565 }, { 1, 0, 0, 1, -1491 }, { 0, 1, 1, 1, -1475 },
            { 0, 1, 1, -1, -1410 }, { 0, 1, 0, -1, -1344 }, { 1, 0, 0, -1, -1335 },
        };

        /// <summary>
        /// Geocentric ecliptic longitude and latitude of date (radians, without nutation) and
        /// distance (km) of the Moon, T in Julian centuries of TT from J2000.
        /// </summary>
        private static void Moon(double T, out double lon, out double lat, out double distKm)
        {
            double Lp = (218.3164477 + 481267.88123421 * T - 0.0015786 * T * T) * Deg;
            double D = (297.8501921 + 445267.1114034 * T - 0.0018819 * T * T) * Deg;
            double M = (357.5291092 + 35999.0502909 * T - 0.0001536 * T * T) * Deg;
            double Mp = (134.9633964 + 477198.8675055 * T + 0.0087414 * T * T) * Deg;
            double F = (93.2720950 + 483202.0175233 * T - 0.0036539 * T * T) * Deg;
            double A1 = (119.75 + 131.849 * T) * Deg;
            double A2 = (53.09 + 479264.290 * T) * Deg;
            double A3 = (313.45 + 481266.484 * T) * Deg;
            // Terms with the Sun's anomaly shrink with the Earth's eccentricity.
            double E = 1.0 - 0.002516 * T - 0.0000074 * T * T;

            double sl = 0.0, sr = 0.0, sb = 0.0;
            for (int k = 0; k < MoonLR.GetLength(0); k++)
            {
                double arg = MoonLR[k, 0] * D + MoonLR[k, 1] * M + MoonLR[k, 2] * Mp + MoonLR[k, 3] * F;
                double f = Math.Pow(E, Math.Abs(MoonLR[k, 1]));
                sl += f * MoonLR[k, 4] * Math.Sin(arg);
                sr += f * MoonLR[k, 5] * Math.Cos(arg);
            }
            for (int k = 0; k < MoonB.GetLength(0); k++)
            {
                double arg = MoonB[k, 0] * D + MoonB[k, 1] * M + MoonB[k, 2] * Mp + MoonB[k, 3] * F;
                sb += Math.Pow(E, Math.Abs(MoonB[k, 1])) * MoonB[k, 4] * Math.Sin(arg);
            }
            // Venus, Jupiter and the Earth's flattening.
            sl += 3958 * Math.Sin(A1) + 1962 * Math.Sin(Lp - F) + 318 * Math.Sin(A2);
            sb += -2235 * Math.Sin(Lp) + 382 * Math.Sin(A3) + 175 * Math.Sin(A1 - F) + 175 * Math.Sin(A1 + F)
                + 127 * Math.Sin(Lp - Mp) - 115 * Math.Sin(Lp + Mp);

            lon = Lp + sl * 1e-6 * Deg;
            lat = sb * 1e-6 * Deg;
            distKm = 385000.56 + sr / 1000.0;
        }

        /// <summary>
        /// The site and one Planet per PlanetNames value.
        /// </summary>
        internal class AllPlanets
        {
            internal Planet[] Plan;
            internal double Latitude;   // radians
            internal double Longitude;  // radians, east positive
            internal double Elevation;  // metres
            internal string DataBasePath;

            internal AllPlanets()
            {
                Array names = Enum.GetValues(typeof(PlanetNames));
                Plan = new Planet[names.Length];
                foreach (PlanetNames n in names)
                    Plan[(int)n] = new Planet { Name = n.ToString() };
            }

            internal void SetGeo(double lat, double lon, double elev, string dataBasePath)
            {
                Latitude = lat;
                Longitude = lon;
                Elevation = elev;
                DataBasePath = dataBasePath;
            }
        }

        internal class Planet
        {
            internal string Name;
            internal double RANow;      // radians, apparent topocentric of date
            internal double DecNow;
            internal double RARate;     // arc-seconds per second
            internal double DecRate;
            internal double Phase;      // Moon: its longitude less the Sun's, 0 new, pi full
            internal double JDNow;      // UT Julian day of RANow and DecNow
        }
    }
}
