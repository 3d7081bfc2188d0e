using System;
using System.Globalization;
using System.Threading;

namespace SatOrbit
{
    /// <summary>
    /// Satellite positions from two-line element sets: parsing (TLEStrings), SGP4/SDP4
    /// propagation (Sgp4Model) and the topocentric place for an observer. The satellite window,
    /// its background list loader and the mount's rate loop call one instance from three threads:
    /// the model cache is locked, and CurPos is kept per calling thread.
    /// </summary>
    internal class SatOrbits
    {
        private const double MinutesPerDay = 1440.0;
        private const double DegToRad = Math.PI / 180.0;
        /// <summary>WGS-72 flattening, the figure the model's constants come from.</summary>
        private const double Flattening = 1.0 / 298.26;

        private readonly object modelLock = new object();
        private bool haveModel;
        private tle_t modelTle;
        private Sgp4Model model;
        private readonly ThreadLocal<double[]> lastPosition = new ThreadLocal<double[]>(() => new double[3]);

        /// <summary>
        /// Geocentric position in km (equator and equinox of date, the frame of RA/Dec) from the
        /// last GetPosition made on the calling thread; zeros when that call found no position.
        /// </summary>
        internal double[] CurPos
        {
            get { return lastPosition.Value; }
        }

        /// <summary>
        /// Propagates the element set to jdUtc and returns the topocentric range in km for an
        /// observer at latDeg/lonDeg (degrees, east positive) and elevM metres. ra and dec are the
        /// topocentric place in radians on the equator and equinox of date, so that the local mean
        /// sidereal time minus ra is the hour angle; dist is the range again. Model 1 is SGP4/SDP4;
        /// models 0 (SGP) and 2 (SGP8/SDP8) are computed with SGP4/SDP4 as well. An element set
        /// that cannot be propagated to that time gives 0 for everything.
        /// </summary>
        internal double GetPosition(int model, tle_t tle, double latDeg, double lonDeg, double elevM, double jdUtc,
            ref double ra, ref double dec, ref double dist)
        {
            double[] r = CurPos;
            Sgp4Model m = ModelFor(tle);
            if (m == null || !m.Position((jdUtc - tle.epoch) * MinutesPerDay, r))
            {
                r[0] = r[1] = r[2] = 0.0;
                ra = dec = dist = 0.0;
                return 0.0;
            }

            // The observer on the ellipsoid, turned with the earth by the sidereal angle.
            double lat = latDeg * DegToRad;
            double e2 = Flattening * (2.0 - Flattening);
            double sinLat = Math.Sin(lat), cosLat = Math.Cos(lat);
            double c = Sgp4Model.EarthRadiusKm / Math.Sqrt(1.0 - e2 * sinLat * sinLat);
            double h = elevM / 1000.0;
            double theta = Sgp4Model.Gmst(jdUtc) + lonDeg * DegToRad;
            double dx = r[0] - (c + h) * cosLat * Math.Cos(theta);
            double dy = r[1] - (c + h) * cosLat * Math.Sin(theta);
            double dz = r[2] - (c * (1.0 - e2) + h) * sinLat;

            dist = Math.Sqrt(dx * dx + dy * dy + dz * dz);
            ra = Math.Atan2(dy, dx);
            if (ra < 0.0) ra += 2.0 * Math.PI;
            dec = Math.Asin(dz / dist);
            return dist;
        }

        internal static void CopyTLE(ref tle_t TLE, tle_t TLE2)
        {
            TLE = TLE2;
        }

        /// <summary>The model for these elements, built again only when they differ from the last ones.</summary>
        private Sgp4Model ModelFor(tle_t tle)
        {
            lock (modelLock)
            {
                if (!haveModel || tle.epoch != modelTle.epoch || tle.xno != modelTle.xno || tle.eo != modelTle.eo
                    || tle.xincl != modelTle.xincl || tle.xnodeo != modelTle.xnodeo || tle.omegao != modelTle.omegao
                    || tle.xmo != modelTle.xmo || tle.bstar != modelTle.bstar)
                {
                    model = Sgp4Model.Create(tle);
                    modelTle = tle;
                    haveModel = true;
                }
                return model;
            }
        }

        internal static class TLEStrings
        {
            /// <summary>
            /// Reads the two element lines into TLE. Returns 0 when both lines check, 1, 2 or 3
            /// when the checksum of line 1, line 2 or both is wrong (the elements are still filled),
            /// -1 when a line is missing or shorter than 69 characters, -2 when the lines are not a
            /// line 1 and a line 2 of one satellite, and -3 when a field is not a number. On a
            /// negative result TLE is left as it was.
            /// </summary>
            internal static int parse_elements(string TLELine1, string TLELine2, ref tle_t TLE)
            {
                if (TLELine1 == null || TLELine2 == null || TLELine1.Length < 69 || TLELine2.Length < 69) return -1;
                int norad1, norad2;
                if (TLELine1[0] != '1' || TLELine2[0] != '2' || !Int(TLELine1, 2, 5, out norad1)
                    || !Int(TLELine2, 2, 5, out norad2) || norad1 != norad2) return -2;

                tle_t t = new tle_t();
                int year, elset, revs;
                double day, ndot, nddot, bstar, incl, node, ecc, argp, ma, revsPerDay;
                if (!Int(TLELine1, 18, 2, out year) || !Real(TLELine1, 20, 12, out day) || !Real(TLELine1, 33, 10, out ndot)
                    || !Exponent(TLELine1, 44, out nddot) || !Exponent(TLELine1, 53, out bstar)
                    || !Real(TLELine2, 8, 8, out incl) || !Real(TLELine2, 17, 8, out node)
                    || !Real(TLELine2, 26, 7, out ecc) || !Real(TLELine2, 34, 8, out argp)
                    || !Real(TLELine2, 43, 8, out ma) || !Real(TLELine2, 52, 11, out revsPerDay) || !(revsPerDay > 0.0))
                    return -3;
                Int(TLELine1, 64, 4, out elset);
                Int(TLELine2, 63, 5, out revs);

                // Two-digit years 57-99 are 1957-1999; 00-56 are 2000-2056.
                year += year < 57 ? 2000 : 1900;
                t.epoch = new DateTime(year, 1, 1).Ticks / (double)TimeSpan.TicksPerDay + 1721425.5 + day - 1.0;
                double radPerRev = 2.0 * Math.PI;
                t.xno = revsPerDay * radPerRev / MinutesPerDay;
                t.xndt2o = ndot * radPerRev / (MinutesPerDay * MinutesPerDay);
                t.xndd6o = nddot * radPerRev / (MinutesPerDay * MinutesPerDay * MinutesPerDay);
                t.bstar = bstar;
                t.xincl = incl * DegToRad;
                t.xnodeo = node * DegToRad;
                t.eo = ecc / 1.0e7;
                t.omegao = argp * DegToRad;
                t.xmo = ma * DegToRad;
                t.norad_number = norad1;
                t.bulletin_number = elset;
                t.revolution_number = revs;
                t.classification = TLELine1[7];
                t.ephemeris_type = TLELine1[62];
                // Columns 10-17 as written, so it is never empty for a parsed set.
                t.intl_desig = TLELine1.Substring(9, 8);

                // Derived values as the satellite windows read them: the mean height above the
                // equatorial radius from the element-set semi-major axis, the period in days (in
                // DaysPerRev; callers show 1/DaysPerRev as revolutions per day), and the deep-space
                // flag for periods of 225 minutes or more.
                double re = Sgp4Model.EarthRadiusKm;
                t.DistanceMeanFromEarth = Math.Pow(Sgp4Model.Xke / t.xno, 2.0 / 3.0) * re - re;
                t.DaysPerRev = 1.0 / revsPerDay;
                t.IsDeep = 2.0 * Math.PI / Sgp4Model.UnKozai(t.xno, t.eo, t.xincl) >= 225.0;
                TLE = t;

                return (Checksum(TLELine1) ? 0 : 1) + (Checksum(TLELine2) ? 0 : 2);
            }

            /// <summary>Column 69 holds the sum of the digits of columns 1-68 (a minus sign counts 1) modulo 10.</summary>
            private static bool Checksum(string line)
            {
                int sum = 0;
                for (int i = 0; i < 68; i++)
                {
                    if (char.IsDigit(line[i])) sum += line[i] - '0';
                    else if (line[i] == '-') sum++;
                }
                return line[68] - '0' == sum % 10;
            }

            private static bool Int(string line, int start, int length, out int value)
            {
                return int.TryParse(line.Substring(start, length).Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
            }

            private static bool Real(string line, int start, int length, out double value)
            {
                return double.TryParse(line.Substring(start, length).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            }

            /// <summary>A field such as " 28098-4" (sign, five digits with the point before them, exponent).</summary>
            private static bool Exponent(string line, int start, out double value)
            {
                value = 0.0;
                double mantissa;
                int exponent;
                string digits = line.Substring(start + 1, 5).Trim();
                if (digits.Length == 0) return true;
                if (!double.TryParse("0." + digits, NumberStyles.Float, CultureInfo.InvariantCulture, out mantissa)
                    || !Int(line, start + 6, 2, out exponent)) return false;
                value = (line[start] == '-' ? -mantissa : mantissa) * Math.Pow(10.0, exponent);
                return true;
            }
        }
    }
}
