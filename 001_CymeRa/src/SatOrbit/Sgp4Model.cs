using System;

namespace SatOrbit
{
    /// <summary>
    /// SGP4 propagation of one element set, written from the published model: Spacetrack Report #3
    /// (Hoots and Roehrich, 1980) as revised by Vallado, Crawford, Hujsak and Kelso (2006), with
    /// WGS-72 constants and the IAU-82 sidereal time. Sets with a period of 225 minutes or more take
    /// the deep-space (SDP4) terms in Sgp4Model.Deep.cs. Everything is worked out in the
    /// constructor; Position writes no field, so one instance can serve several threads at once.
    /// </summary>
    internal sealed partial class Sgp4Model
    {
        internal const double EarthRadiusKm = 6378.135;
        private const double Mu = 398600.8;
        /// <summary>sqrt(GM) in earth radii^1.5 per minute, 0.0743669161.</summary>
        internal static readonly double Xke = 60.0 / Math.Sqrt(EarthRadiusKm * EarthRadiusKm * EarthRadiusKm / Mu);
        private const double J2 = 0.001082616;
        private const double J3 = -0.00000253881;
        private const double J4 = -0.00000165597;
        private const double J3oJ2 = J3 / J2;
        private const double TwoPi = 2.0 * Math.PI;
        private const double X2o3 = 2.0 / 3.0;

        // Mean elements at epoch (radians, radians per minute, earth radii).
        private double ecco, inclo, nodeo, argpo, mo, bstar, noUnkozai;
        private bool isimp, deep;
        private double gsto;

        // Secular and drag coefficients.
        private double aycof, con41, cc1, cc4, cc5, d2, d3, d4, delmo, eta, argpdot, omgcof, sinmao;
        private double t2cof, t3cof, t4cof, t5cof, x1mth2, x7thm1, mdot, nodedot, xlcof, xmcof, nodecf;

        /// <summary>
        /// The model for an element set, or null when the elements cannot be propagated (no mean
        /// motion, an eccentricity outside 0..1, or a failure already at epoch).
        /// </summary>
        internal static Sgp4Model Create(tle_t tle)
        {
            if (!(tle.xno > 0.0) || !(tle.eo >= 0.0) || !(tle.eo < 1.0)) return null;
            Sgp4Model m = new Sgp4Model(tle);
            return m.Position(0.0, new double[3]) ? m : null;
        }

        /// <summary>
        /// Removes the first-order J2 part that the element sets fold into the mean motion (Kozai
        /// mean motion to Brouwer mean motion), in radians per minute.
        /// </summary>
        internal static double UnKozai(double noKozai, double ecc, double incl)
        {
            double cosio = Math.Cos(incl);
            double omeosq = 1.0 - ecc * ecc;
            double ak = Math.Pow(Xke / noKozai, X2o3);
            double d1 = 0.75 * J2 * (3.0 * cosio * cosio - 1.0) / (Math.Sqrt(omeosq) * omeosq);
            double del = d1 / (ak * ak);
            double adel = ak * (1.0 - del * del - del * (1.0 / 3.0 + 134.0 * del * del / 81.0));
            del = d1 / (adel * adel);
            return noKozai / (1.0 + del);
        }

        /// <summary>Greenwich mean sidereal time (IAU-82) in radians for a Julian day in UT.</summary>
        internal static double Gmst(double jdUt)
        {
            double tut1 = (jdUt - 2451545.0) / 36525.0;
            double seconds = -6.2e-6 * tut1 * tut1 * tut1 + 0.093104 * tut1 * tut1
                + (876600.0 * 3600.0 + 8640184.812866) * tut1 + 67310.54841;
            double g = (seconds * Math.PI / 180.0 / 240.0) % TwoPi;
            return g < 0.0 ? g + TwoPi : g;
        }

        private Sgp4Model(tle_t tle)
        {
            ecco = tle.eo;
            inclo = tle.xincl;
            nodeo = tle.xnodeo;
            argpo = tle.omegao;
            mo = tle.xmo;
            bstar = tle.bstar;
            // Days since 1949 December 31 0h UT, the model's time origin.
            double epoch = tle.epoch - 2433281.5;

            double eccsq = ecco * ecco;
            double omeosq = 1.0 - eccsq;
            double rteosq = Math.Sqrt(omeosq);
            double cosio = Math.Cos(inclo);
            double cosio2 = cosio * cosio;
            double sinio = Math.Sin(inclo);
            noUnkozai = UnKozai(tle.xno, ecco, inclo);
            double ao = Math.Pow(Xke / noUnkozai, X2o3);
            double po = ao * omeosq;
            double con42 = 1.0 - 5.0 * cosio2;
            con41 = -con42 - cosio2 - cosio2;
            double posq = po * po;
            double rp = ao * (1.0 - ecco);
            gsto = Gmst(epoch + 2433281.5);

            // The atmosphere model: density parameter s and (q0 - s)^4, lowered for perigees under
            // 156 km. Perigees under 220 km use the simplified drag terms.
            isimp = rp < (220.0 / EarthRadiusKm + 1.0);
            double sfour = 78.0 / EarthRadiusKm + 1.0;
            double qzms24 = Math.Pow((120.0 - 78.0) / EarthRadiusKm, 4);
            double perige = (rp - 1.0) * EarthRadiusKm;
            if (perige < 156.0)
            {
                sfour = perige < 98.0 ? 20.0 : perige - 78.0;
                qzms24 = Math.Pow((120.0 - sfour) / EarthRadiusKm, 4);
                sfour = sfour / EarthRadiusKm + 1.0;
            }
            double pinvsq = 1.0 / posq;
            double tsi = 1.0 / (ao - sfour);
            eta = ao * ecco * tsi;
            double etasq = eta * eta;
            double eeta = ecco * eta;
            double psisq = Math.Abs(1.0 - etasq);
            double coef = qzms24 * Math.Pow(tsi, 4);
            double coef1 = coef / Math.Pow(psisq, 3.5);
            double cc2 = coef1 * noUnkozai * (ao * (1.0 + 1.5 * etasq + eeta * (4.0 + etasq))
                + 0.375 * J2 * tsi / psisq * con41 * (8.0 + 3.0 * etasq * (8.0 + etasq)));
            cc1 = bstar * cc2;
            double cc3 = 0.0;
            if (ecco > 1.0e-4) cc3 = -2.0 * coef * tsi * J3oJ2 * noUnkozai * sinio / ecco;
            x1mth2 = 1.0 - cosio2;
            cc4 = 2.0 * noUnkozai * coef1 * ao * omeosq * (eta * (2.0 + 0.5 * etasq) + ecco * (0.5 + 2.0 * etasq)
                - J2 * tsi / (ao * psisq) * (-3.0 * con41 * (1.0 - 2.0 * eeta + etasq * (1.5 - 0.5 * eeta))
                + 0.75 * x1mth2 * (2.0 * etasq - eeta * (1.0 + etasq)) * Math.Cos(2.0 * argpo)));
            cc5 = 2.0 * coef1 * ao * omeosq * (1.0 + 2.75 * (etasq + eeta) + eeta * etasq);

            // Secular rates of mean anomaly, argument of perigee and node from J2 and J4.
            double cosio4 = cosio2 * cosio2;
            double temp1 = 1.5 * J2 * pinvsq * noUnkozai;
            double temp2 = 0.5 * temp1 * J2 * pinvsq;
            double temp3 = -0.46875 * J4 * pinvsq * pinvsq * noUnkozai;
            mdot = noUnkozai + 0.5 * temp1 * rteosq * con41 + 0.0625 * temp2 * rteosq * (13.0 - 78.0 * cosio2 + 137.0 * cosio4);
            argpdot = -0.5 * temp1 * con42 + 0.0625 * temp2 * (7.0 - 114.0 * cosio2 + 395.0 * cosio4)
                + temp3 * (3.0 - 36.0 * cosio2 + 49.0 * cosio4);
            double xhdot1 = -temp1 * cosio;
            nodedot = xhdot1 + (0.5 * temp2 * (4.0 - 19.0 * cosio2) + 2.0 * temp3 * (3.0 - 7.0 * cosio2)) * cosio;
            omgcof = bstar * cc3 * Math.Cos(argpo);
            xmcof = ecco > 1.0e-4 ? -X2o3 * coef * bstar / eeta : 0.0;
            nodecf = 3.5 * omeosq * xhdot1 * cc1;
            t2cof = 1.5 * cc1;
            xlcof = Xlcof(sinio, cosio);
            aycof = -0.5 * J3oJ2 * sinio;
            delmo = Math.Pow(1.0 + eta * Math.Cos(mo), 3);
            sinmao = Math.Sin(mo);
            x7thm1 = 7.0 * cosio2 - 1.0;

            if (TwoPi / noUnkozai >= 225.0)
            {
                deep = true;
                isimp = true;
                InitDeepSpace(epoch, argpdot + nodedot);
            }

            if (!isimp)
            {
                double cc1sq = cc1 * cc1;
                d2 = 4.0 * ao * tsi * cc1sq;
                double temp = d2 * tsi * cc1 / 3.0;
                d3 = (17.0 * ao + sfour) * temp;
                d4 = 0.5 * temp * ao * tsi * (221.0 * ao + 31.0 * sfour) * cc1;
                t3cof = d2 + 2.0 * cc1sq;
                t4cof = 0.25 * (3.0 * d3 + cc1 * (12.0 * d2 + 10.0 * cc1sq));
                t5cof = 0.2 * (3.0 * d4 + 12.0 * cc1 * d3 + 6.0 * d2 * d2 + 15.0 * cc1sq * (2.0 * d2 + cc1sq));
            }
        }

        /// <summary>Long-period J3 coefficient of the mean longitude, kept finite at 180° inclination.</summary>
        private static double Xlcof(double sini, double cosi)
        {
            double den = Math.Abs(cosi + 1.0) > 1.5e-12 ? 1.0 + cosi : 1.5e-12;
            return -0.25 * J3oJ2 * sini * (3.0 + 5.0 * cosi) / den;
        }

        /// <summary>
        /// Position in km in the TEME frame (true equator, mean equinox of date) at tsince minutes
        /// from the epoch. False when the orbit has decayed or its elements left the model's range.
        /// </summary>
        internal bool Position(double tsince, double[] r)
        {
            double t = tsince;
            double xmdf = mo + mdot * t;
            double argpdf = argpo + argpdot * t;
            double nodedf = nodeo + nodedot * t;
            double argpm = argpdf;
            double mm = xmdf;
            double t2 = t * t;
            double nodem = nodedf + nodecf * t2;
            double tempa = 1.0 - cc1 * t;
            double tempe = bstar * cc4 * t;
            double templ = t2cof * t2;
            if (!isimp)
            {
                double delomg = omgcof * t;
                double delm = xmcof * (Math.Pow(1.0 + eta * Math.Cos(xmdf), 3) - delmo);
                double temp = delomg + delm;
                mm = xmdf + temp;
                argpm = argpdf - temp;
                double t3 = t2 * t;
                double t4 = t3 * t;
                tempa = tempa - d2 * t2 - d3 * t3 - d4 * t4;
                tempe = tempe + bstar * cc5 * (Math.Sin(mm) - sinmao);
                templ = templ + t3cof * t3 + t4 * (t4cof + t * t5cof);
            }

            double nm = noUnkozai;
            double em = ecco;
            double inclm = inclo;
            if (deep) DeepSecular(t, ref em, ref argpm, ref inclm, ref mm, ref nodem, ref nm);
            if (nm <= 0.0) return false;

            double am = Math.Pow(Xke / nm, X2o3) * tempa * tempa;
            nm = Xke / Math.Pow(am, 1.5);
            em -= tempe;
            if (em >= 1.0 || em < -0.001) return false;
            if (em < 1.0e-6) em = 1.0e-6;
            mm += noUnkozai * templ;
            double xlm = mm + argpm + nodem;
            nodem %= TwoPi;
            argpm %= TwoPi;
            xlm %= TwoPi;
            mm = (xlm - argpm - nodem) % TwoPi;

            // Lunar-solar periodics (deep space only).
            double ep = em, xincp = inclm, argpp = argpm, nodep = nodem, mp = mm;
            double sinip = Math.Sin(inclm), cosip = Math.Cos(inclm);
            double aycofNow = aycof, xlcofNow = xlcof, con41Now = con41, x1mth2Now = x1mth2, x7thm1Now = x7thm1;
            if (deep)
            {
                DeepPeriodics(t, ref ep, ref xincp, ref nodep, ref argpp, ref mp);
                if (xincp < 0.0)
                {
                    xincp = -xincp;
                    nodep += Math.PI;
                    argpp -= Math.PI;
                }
                if (ep < 0.0 || ep > 1.0) return false;
                sinip = Math.Sin(xincp);
                cosip = Math.Cos(xincp);
                aycofNow = -0.5 * J3oJ2 * sinip;
                xlcofNow = Xlcof(sinip, cosip);
                double cosisq = cosip * cosip;
                con41Now = 3.0 * cosisq - 1.0;
                x1mth2Now = 1.0 - cosisq;
                x7thm1Now = 7.0 * cosisq - 1.0;
            }

            // Long-period periodics.
            double axnl = ep * Math.Cos(argpp);
            double tmp = 1.0 / (am * (1.0 - ep * ep));
            double aynl = ep * Math.Sin(argpp) + tmp * aycofNow;
            double xl = mp + argpp + nodep + tmp * xlcofNow * axnl;

            // Kepler's equation for the eccentric longitude.
            double u = (xl - nodep) % TwoPi;
            double eo1 = u;
            double sineo1 = 0.0, coseo1 = 0.0;
            double tem5 = 9999.9;
            for (int ktr = 1; Math.Abs(tem5) >= 1.0e-12 && ktr <= 10; ktr++)
            {
                sineo1 = Math.Sin(eo1);
                coseo1 = Math.Cos(eo1);
                tem5 = 1.0 - coseo1 * axnl - sineo1 * aynl;
                tem5 = (u - aynl * coseo1 + axnl * sineo1 - eo1) / tem5;
                if (Math.Abs(tem5) >= 0.95) tem5 = tem5 > 0.0 ? 0.95 : -0.95;
                eo1 += tem5;
            }

            // Short-period periodics.
            double ecose = axnl * coseo1 + aynl * sineo1;
            double esine = axnl * sineo1 - aynl * coseo1;
            double el2 = axnl * axnl + aynl * aynl;
            double pl = am * (1.0 - el2);
            if (pl < 0.0) return false;
            double rl = am * (1.0 - ecose);
            double betal = Math.Sqrt(1.0 - el2);
            double temp0 = esine / (1.0 + betal);
            double sinu = am / rl * (sineo1 - aynl - axnl * temp0);
            double cosu = am / rl * (coseo1 - axnl + aynl * temp0);
            double su = Math.Atan2(sinu, cosu);
            double sin2u = (cosu + cosu) * sinu;
            double cos2u = 1.0 - 2.0 * sinu * sinu;
            double temp1 = 0.5 * J2 / pl;
            double temp2 = temp1 / pl;

            double mrt = rl * (1.0 - 1.5 * temp2 * betal * con41Now) + 0.5 * temp1 * x1mth2Now * cos2u;
            su -= 0.25 * temp2 * x7thm1Now * sin2u;
            double xnode = nodep + 1.5 * temp2 * cosip * sin2u;
            double xinc = xincp + 1.5 * temp2 * cosip * sinip * cos2u;

            // Unit vector toward the satellite, scaled to km.
            double sinsu = Math.Sin(su), cossu = Math.Cos(su);
            double snod = Math.Sin(xnode), cnod = Math.Cos(xnode);
            double sini = Math.Sin(xinc), cosi = Math.Cos(xinc);
            double xmx = -snod * cosi;
            double xmy = cnod * cosi;
            r[0] = mrt * (xmx * sinsu + cnod * cossu) * EarthRadiusKm;
            r[1] = mrt * (xmy * sinsu + snod * cossu) * EarthRadiusKm;
            r[2] = mrt * (sini * sinsu) * EarthRadiusKm;
            // Below the earth's surface: the satellite has decayed.
            return mrt >= 1.0;
        }
    }
}
