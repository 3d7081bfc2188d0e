/*
 * Adds lunar, solar and earth-resonance effects to the SGP4 mean elements of orbits that the
 * constructor marks deep, those with a period of 225 minutes or more. InitDeepSpace runs once from
 * the constructor, after mdot, argpdot and nodedot are set. It builds a BodyTerms for the sun and
 * one for the moon, then stores their periodic coefficients, secular rates and any resonance
 * coefficients in this instance's fields. Position then calls DeepSecular, which drifts the mean
 * elements and, when irez is nonzero, replaces the mean motion and mean anomaly. After that it
 * calls DeepPeriodics, which adds the periodics; both read these fields but write only their
 * parameters.
 */
using System;

namespace SatOrbit
{
    /// <summary>
    /// The deep-space (SDP4) part of the model: lunar and solar secular rates and periodics, and
    /// the earth-resonance terms for 12-hour and 24-hour orbits, integrated from the epoch in
    /// 720-minute steps on every call so that no state is kept between calls.
    /// </summary>
    internal sealed partial class Sgp4Model
    {
        /// <summary>
        /// Rate in radians per minute at which DeepPeriodics advances the solar angle zmos; it also
        /// scales the solar secular rates in InitDeepSpace.
        /// </summary>
        private const double Zns = 1.19459e-5;
        /// <summary>
        /// Used as the eccentricity in the solar step zf = zm + 2·Zes·sin(zm), and in the sl4 and
        /// sgh4 coefficients.
        /// </summary>
        private const double Zes = 0.01675;
        /// <summary>
        /// Znl and Zel play the same roles for the moon: Znl advances zmol and scales the lunar
        /// rates, and Zel enters the lunar zf step and xl4 and xgh4.
        /// </summary>
        private const double Znl = 1.5835218e-4;
        private const double Zel = 0.05490;
        /// <summary>Earth rotation in radians per minute.</summary>
        private const double Rptim = 4.37526908801129966e-3;
        /// <summary>
        /// Integration step of the resonance loop in DeepSecular; its sign follows t, so negative
        /// times step backwards.
        /// </summary>
        private const double StepP = 720.0;
        /// <summary>
        /// Factor of the second-derivative term in each Taylor step: 720·720/2 = 259200.
        /// </summary>
        private const double Step2 = StepP * StepP / 2.0;

        // Coefficients of the lunar (x.., e3, ee2) and solar (s..) periodics.
        private double e3, ee2, se2, se3, sgh2, sgh3, sgh4, sh2, sh3, si2, si3, sl2, sl3, sl4;
        private double xgh2, xgh3, xgh4, xh2, xh3, xi2, xi3, xl2, xl3, xl4, zmol, zmos;
        // Secular rates from the moon and sun.
        private double dedt, didt, dmdt, dnodt, domdt;
        // Resonance: 0 none, 1 one-day (synchronous), 2 half-day (Molniya-like).
        private int irez;
        /// <summary>
        /// Amplitudes of the ten half-day resonance terms, set only when irez is 2 and read by
        /// ResonanceRates.
        /// </summary>
        private double d2201, d2211, d3210, d3222, d4410, d4422, d5220, d5232, d5421, d5433;
        /// <summary>
        /// del1..del3 are the one-day amplitudes; xlamo is the resonance angle at epoch, and xfact
        /// is the constant added to the integrated mean motion to give that angle's rate.
        /// </summary>
        private double del1, del2, del3, xfact, xlamo;

        /// <summary>Lunar or solar terms for one perturbing body (the s and z values of the model).</summary>
        private struct BodyTerms
        {
            internal double s1, s2, s3, s4, s5, s6, s7;
            internal double z1, z2, z3, z11, z12, z13, z21, z22, z23, z31, z32, z33;

            /// <summary>
            /// The z inputs give the body's orbit orientation relative to the satellite's node. The
            /// a values combine them with the satellite's inclination, and the x values rotate them
            /// by its argument of perigee.
            /// </summary>
            internal BodyTerms(double zcosg, double zsing, double zcosi, double zsini, double zcosh, double zsinh, double cc,
                double cosim, double sinim, double cosomm, double sinomm, double em, double emsq, double xnoi)
            {
                // emsq must be below 1 because rtemsq divides s2; Create rejects eccentricities of
                // 1 or more before the constructor runs.
                double betasq = 1.0 - emsq;
                double rtemsq = Math.Sqrt(betasq);
                double a1 = zcosg * zcosh + zsing * zcosi * zsinh;
                double a3 = -zsing * zcosh + zcosg * zcosi * zsinh;
                double a7 = -zcosg * zsinh + zsing * zcosi * zcosh;
                double a8 = zsing * zsini;
                double a9 = zsing * zsinh + zcosg * zcosi * zcosh;
                double a10 = zcosg * zsini;
                double a2 = cosim * a7 + sinim * a8;
                double a4 = cosim * a9 + sinim * a10;
                double a5 = -sinim * a7 + cosim * a8;
                double a6 = -sinim * a9 + cosim * a10;

                double x1 = a1 * cosomm + a2 * sinomm;
                double x2 = a3 * cosomm + a4 * sinomm;
                double x3 = -a1 * sinomm + a2 * cosomm;
                double x4 = -a3 * sinomm + a4 * cosomm;
                double x5 = a5 * sinomm;
                double x6 = a6 * sinomm;
                double x7 = a5 * cosomm;
                double x8 = a6 * cosomm;

                // The constructor computes these second-order terms first because z1..z3 use them
                // twice: through emsq just below and through betasq in the doubling step.
                z31 = 12.0 * x1 * x1 - 3.0 * x3 * x3;
                z32 = 24.0 * x1 * x2 - 6.0 * x3 * x4;
                z33 = 12.0 * x2 * x2 - 3.0 * x4 * x4;
                z1 = 3.0 * (a1 * a1 + a2 * a2) + z31 * emsq;
                z2 = 6.0 * (a1 * a3 + a2 * a4) + z32 * emsq;
                z3 = 3.0 * (a3 * a3 + a4 * a4) + z33 * emsq;
                z11 = -6.0 * a1 * a5 + emsq * (-24.0 * x1 * x7 - 6.0 * x3 * x5);
                z12 = -6.0 * (a1 * a6 + a3 * a5) + emsq * (-24.0 * (x2 * x7 + x1 * x8) - 6.0 * (x3 * x6 + x4 * x5));
                z13 = -6.0 * a3 * a6 + emsq * (-24.0 * x2 * x8 - 6.0 * x4 * x6);
                z21 = 6.0 * a2 * a5 + emsq * (24.0 * x1 * x5 - 6.0 * x3 * x7);
                z22 = 6.0 * (a4 * a5 + a2 * a6) + emsq * (24.0 * (x2 * x5 + x1 * x6) - 6.0 * (x4 * x7 + x3 * x8));
                z23 = 6.0 * a4 * a6 + emsq * (24.0 * x2 * x6 - 6.0 * x4 * x8);
                // Doubles the first-pass value and adds the betasq part; this overwrites z1..z3
                // and needs them to still hold the earlier results.
                z1 = z1 + z1 + betasq * z31;
                z2 = z2 + z2 + betasq * z32;
                z3 = z3 + z3 + betasq * z33;
                // s3 = cc/n scales every s value, so each body's strength is set by its constant
                // cc and the satellite's mean motion.
                s3 = cc * xnoi;
                s2 = -0.5 * s3 / rtemsq;
                s4 = s3 * rtemsq;
                s1 = -15.0 * em * s4;
                s5 = x1 * x3 + x2 * x4;
                s6 = x2 * x3 + x1 * x4;
                s7 = x2 * x4 - x1 * x3;
            }
        }

        /// <summary>Deep-space set-up at epoch (epoch in days since 1949 December 31 0h UT).</summary>
        private void InitDeepSpace(double epoch, double xpidot)
        {
            double snodm = Math.Sin(nodeo), cnodm = Math.Cos(nodeo);
            double sinomm = Math.Sin(argpo), cosomm = Math.Cos(argpo);
            double sinim = Math.Sin(inclo), cosim = Math.Cos(inclo);
            double em = ecco;
            double emsq = em * em;
            // nm is the Brouwer mean motion in radians per minute from UnKozai, not the
            // element-set value.
            double nm = noUnkozai;

            // The moon's node, inclination and longitude at epoch.
            double day = epoch + 18261.5;
            // C#'s % keeps the dividend's sign, so once the linear term exceeds 4.5236020 the
            // angle goes negative; only its sine and cosine are used.
            double xnodce = (4.5236020 - 9.2422029e-4 * day) % TwoPi;
            double stem = Math.Sin(xnodce), ctem = Math.Cos(xnodce);
            // zcosil is at most 0.91375164 + 0.03568096 = 0.9494, so zsinil is at least about 0.31
            // and the division below cannot be by zero.
            double zcosil = 0.91375164 - 0.03568096 * ctem;
            double zsinil = Math.Sqrt(1.0 - zcosil * zcosil);
            double zsinhl = 0.089683511 * stem / zsinil;
            double zcoshl = Math.Sqrt(1.0 - zsinhl * zsinhl);
            double gam = 5.8351514 + 0.0019443680 * day;
            double zx = Math.Atan2(0.39785416 * stem / zsinil, zcoshl * ctem + 0.91744867 * zsinhl * stem);
            zx = gam + zx - xnodce;

            // The sun takes fixed orientation values and the satellite's own node. The moon's node
            // enters through cos and sin of the difference between the satellite node and the
            // lunar node.
            BodyTerms sun = new BodyTerms(0.1945905, -0.98088458, 0.91744867, 0.39785416, cnodm, snodm, 2.9864797e-6,
                cosim, sinim, cosomm, sinomm, em, emsq, 1.0 / nm);
            BodyTerms moon = new BodyTerms(Math.Cos(zx), Math.Sin(zx), zcosil, zsinil,
                zcoshl * cnodm + zsinhl * snodm, snodm * zcoshl - cnodm * zsinhl, 4.7968065e-7,
                cosim, sinim, cosomm, sinomm, em, emsq, 1.0 / nm);

            // Starting angles for DeepPeriodics, which advances them by Znl·t and Zns·t.
            zmol = (4.7199672 + 0.22997150 * day - gam) % TwoPi;
            zmos = (6.2565837 + 0.017201977 * day) % TwoPi;

            // In DeepPeriodics, the coefficients ending in 2 multiply f2, those ending in 3
            // multiply f3, and those ending in 4 multiply sin(zf).
            se2 = 2.0 * sun.s1 * sun.s6;
            se3 = 2.0 * sun.s1 * sun.s7;
            si2 = 2.0 * sun.s2 * sun.z12;
            si3 = 2.0 * sun.s2 * (sun.z13 - sun.z11);
            sl2 = -2.0 * sun.s3 * sun.z2;
            sl3 = -2.0 * sun.s3 * (sun.z3 - sun.z1);
            sl4 = -2.0 * sun.s3 * (-21.0 - 9.0 * emsq) * Zes;
            sgh2 = 2.0 * sun.s4 * sun.z32;
            sgh3 = 2.0 * sun.s4 * (sun.z33 - sun.z31);
            sgh4 = -18.0 * sun.s4 * Zes;
            sh2 = -2.0 * sun.s2 * sun.z22;
            sh3 = -2.0 * sun.s2 * (sun.z23 - sun.z21);

            // Lunar counterparts use the same formulas with Zel in place of Zes.
            ee2 = 2.0 * moon.s1 * moon.s6;
            e3 = 2.0 * moon.s1 * moon.s7;
            xi2 = 2.0 * moon.s2 * moon.z12;
            xi3 = 2.0 * moon.s2 * (moon.z13 - moon.z11);
            xl2 = -2.0 * moon.s3 * moon.z2;
            xl3 = -2.0 * moon.s3 * (moon.z3 - moon.z1);
            xl4 = -2.0 * moon.s3 * (-21.0 - 9.0 * emsq) * Zel;
            xgh2 = 2.0 * moon.s4 * moon.z32;
            xgh3 = 2.0 * moon.s4 * (moon.z33 - moon.z31);
            xgh4 = -18.0 * moon.s4 * Zel;
            xh2 = -2.0 * moon.s2 * moon.z22;
            xh3 = -2.0 * moon.s2 * (moon.z23 - moon.z21);

            // Secular rates. The node terms are dropped within 3° of an equatorial orbit.
            bool nearEquatorial = inclo < 5.2359877e-2 || inclo > Math.PI - 5.2359877e-2;
            // shs becomes a node rate only after division by sin i, and the perigee rate sgs is
            // the combined term minus cos i times that node rate.
            double ses = sun.s1 * Zns * sun.s5;
            double sis = sun.s2 * Zns * (sun.z11 + sun.z13);
            double sls = -Zns * sun.s3 * (sun.z1 + sun.z3 - 14.0 - 6.0 * emsq);
            double sghs = sun.s4 * Zns * (sun.z31 + sun.z33 - 6.0);
            double shs = nearEquatorial ? 0.0 : -Zns * sun.s2 * (sun.z21 + sun.z23);
            // sin i is exactly zero only at 0 or π, where nearEquatorial has already set shs to 0.
            if (sinim != 0.0) shs /= sinim;
            double sgs = sghs - cosim * shs;

            // Each total adds a lunar term, built like the solar one but with Znl, to the solar
            // rate.
            dedt = ses + moon.s1 * Znl * moon.s5;
            didt = sis + moon.s2 * Znl * (moon.z11 + moon.z13);
            dmdt = sls - Znl * moon.s3 * (moon.z1 + moon.z3 - 14.0 - 6.0 * emsq);
            double sghl = moon.s4 * Znl * (moon.z31 + moon.z33 - 6.0);
            double shll = nearEquatorial ? 0.0 : -Znl * moon.s2 * (moon.z21 + moon.z23);
            domdt = sgs + sghl;
            dnodt = shs;
            // The lunar node term is converted as for the sun and split between the perigee and
            // node rates.
            if (sinim != 0.0)
            {
                domdt -= cosim / sinim * shll;
                dnodt += shll / sinim;
            }

            // One-day band: 0.0034906585 < n < 0.0052359877 rad/min, periods 1200 to 1800 minutes.
            // Half-day band: n from 8.26e-3 to 9.24e-3, about 680 to 761 minutes, and only with e
            // ≥ 0.5. The bands do not overlap.
            irez = 0;
            if (nm < 0.0052359877 && nm > 0.0034906585) irez = 1;
            if (nm >= 8.26e-3 && nm <= 9.24e-3 && em >= 0.5) irez = 2;
            // Non-resonant orbits leave every resonance field at zero, and DeepSecular returns
            // before reading them.
            if (irez == 0) return;

            double theta = gsto % TwoPi;
            // aonv is 1/a in earth radii: n = 0.00875 gives n/Xke ≈ 0.1177, so aonv ≈ 0.240 and a
            // ≈ 4.16.
            double aonv = Math.Pow(nm / Xke, X2o3);
            if (irez == 2)
            {
                // Half-day resonance: tesseral harmonics of the geopotential (G functions of e).
                double cosisq = cosim * cosim;
                double eoc = em * emsq;
                double g201 = -0.306 - (em - 0.64) * 0.440;
                double g211, g310, g322, g410, g422, g520, g521, g532, g533;
                // The eccentricity functions are piecewise: one set applies up to e = 0.65 and
                // another above it, with g520 split again at 0.715.
                if (em <= 0.65)
                {
                    g211 = 3.616 - 13.2470 * em + 16.2900 * emsq;
                    g310 = -19.302 + 117.3900 * em - 228.4190 * emsq + 156.5910 * eoc;
                    g322 = -18.9068 + 109.7927 * em - 214.6334 * emsq + 146.5816 * eoc;
                    g410 = -41.122 + 242.6940 * em - 471.0940 * emsq + 313.9530 * eoc;
                    g422 = -146.407 + 841.8800 * em - 1629.014 * emsq + 1083.4350 * eoc;
                    g520 = -532.114 + 3017.977 * em - 5740.032 * emsq + 3708.2760 * eoc;
                }
                else
                {
                    g211 = -72.099 + 331.819 * em - 508.738 * emsq + 266.724 * eoc;
                    g310 = -346.844 + 1582.851 * em - 2415.925 * emsq + 1246.113 * eoc;
                    g322 = -342.585 + 1554.908 * em - 2366.899 * emsq + 1215.972 * eoc;
                    g410 = -1052.797 + 4758.686 * em - 7193.992 * emsq + 3651.957 * eoc;
                    g422 = -3581.690 + 16178.110 * em - 24462.770 * emsq + 12422.520 * eoc;
                    g520 = em > 0.715 ? -5149.66 + 29936.92 * em - 54087.36 * emsq + 31324.56 * eoc
                        : 1464.74 - 4664.75 * em + 3763.64 * emsq;
                }
                if (em < 0.7)
                {
                    g533 = -919.22770 + 4988.6100 * em - 9064.7700 * emsq + 5542.21 * eoc;
                    g521 = -822.71072 + 4568.6173 * em - 8491.4146 * emsq + 5337.524 * eoc;
                    g532 = -853.66600 + 4690.2500 * em - 8624.7700 * emsq + 5341.4 * eoc;
                }
                else
                {
                    g533 = -37995.780 + 161616.52 * em - 229838.20 * emsq + 109377.94 * eoc;
                    g521 = -51752.104 + 218913.95 * em - 309468.16 * emsq + 146349.42 * eoc;
                    g532 = -40023.880 + 170470.89 * em - 242699.48 * emsq + 115605.82 * eoc;
                }
                double sini2 = sinim * sinim;
                double f220 = 0.75 * (1.0 + 2.0 * cosim + cosisq);
                double f221 = 1.5 * sini2;
                double f321 = 1.875 * sinim * (1.0 - 2.0 * cosim - 3.0 * cosisq);
                double f322 = -1.875 * sinim * (1.0 + 2.0 * cosim - 3.0 * cosisq);
                double f441 = 35.0 * sini2 * f220;
                double f442 = 39.3750 * sini2 * sini2;
                double f522 = 9.84375 * sinim * (sini2 * (1.0 - 2.0 * cosim - 5.0 * cosisq) + 0.33333333 * (-2.0 + 4.0 * cosim + 6.0 * cosisq));
                double f523 = sinim * (4.92187512 * sini2 * (-2.0 - 4.0 * cosim + 10.0 * cosisq) + 6.56250012 * (1.0 + 2.0 * cosim - 3.0 * cosisq));
                double f542 = 29.53125 * sinim * (2.0 - 8.0 * cosim + cosisq * (-12.0 + 8.0 * cosim + 10.0 * cosisq));
                double f543 = 29.53125 * sinim * (-2.0 - 8.0 * cosim + cosisq * (12.0 + 8.0 * cosim - 10.0 * cosisq));
                // temp1 starts as 3n²/a² and gains a factor aonv before each later group, so
                // d2201/d2211, d3210/d3222, d4410/d4422 and the four d5 amplitudes carry 1/a²,
                // 1/a³, 1/a⁴ and 1/a⁵.
                double temp1 = 3.0 * nm * nm * aonv * aonv;
                double temp = temp1 * 1.7891679e-6;
                d2201 = temp * f220 * g201;
                d2211 = temp * f221 * g211;
                temp1 *= aonv;
                temp = temp1 * 3.7393792e-7;
                d3210 = temp * f321 * g310;
                d3222 = temp * f322 * g322;
                temp1 *= aonv;
                temp = 2.0 * temp1 * 7.3636953e-9;
                d4410 = temp * f441 * g410;
                d4422 = temp * f442 * g422;
                temp1 *= aonv;
                temp = temp1 * 1.1428639e-7;
                d5220 = temp * f522 * g520;
                d5232 = temp * f523 * g532;
                temp = 2.0 * temp1 * 2.1765803e-9;
                d5421 = temp * f542 * g521;
                d5433 = temp * f543 * g533;
                // Resonance angle M + 2Ω − 2θ; DeepSecular inverts this same combination to
                // recover the mean anomaly.
                xlamo = (mo + nodeo + nodeo - theta - theta) % TwoPi;
                // Makes xldot = xni + xfact the rate of that angle: at xni = noUnkozai it equals
                // mdot + dmdt + 2(nodedot + dnodt − Rptim).
                xfact = mdot + dmdt + 2.0 * (nodedot + dnodt - Rptim) - noUnkozai;
            }
            else
            {
                // One-day (synchronous) resonance.
                double g200 = 1.0 + emsq * (-2.5 + 0.8125 * emsq);
                double g310 = 1.0 + 2.0 * emsq;
                double g300 = 1.0 + emsq * (-6.0 + 6.60937 * emsq);
                double f220 = 0.75 * (1.0 + cosim) * (1.0 + cosim);
                double f311 = 0.9375 * sinim * sinim * (1.0 + 3.0 * cosim) - 0.75 * (1.0 + cosim);
                double f330 = 1.0 + cosim;
                f330 = 1.875 * f330 * f330 * f330;
                // del1 first holds 3n²/a², and del2 and del3 are built from that value, so del1
                // must be overwritten last.
                del1 = 3.0 * nm * nm * aonv * aonv;
                del2 = 2.0 * del1 * f220 * g200 * 1.7891679e-6;
                del3 = 3.0 * del1 * f330 * g300 * 2.2123015e-7 * aonv;
                del1 = del1 * f311 * g310 * 2.1460748e-6 * aonv;
                // One-day angle M + ω + Ω − θ; xfact adds the passed perigee-plus-node rate xpidot
                // in the same way.
                xlamo = (mo + nodeo + argpo - theta) % TwoPi;
                xfact = mdot + xpidot - Rptim + dmdt + domdt + dnodt - noUnkozai;
            }
        }

        /// <summary>Lunar-solar secular changes and, for resonant orbits, the integrated mean motion.</summary>
        private void DeepSecular(double t, ref double em, ref double argpm, ref double inclm, ref double mm, ref double nodem, ref double nm)
        {
            // Linear lunar-solar drift added to the caller's values, which already carry the J2
            // and drag terms.
            em += dedt * t;
            inclm += didt * t;
            argpm += domdt * t;
            nodem += dnodt * t;
            mm += dmdt * t;
            if (irez == 0) return;

            // Sidereal angle at t, used below to turn the integrated angle back into a mean
            // anomaly.
            double theta = (gsto + t * Rptim) % TwoPi;
            // Each call restarts the integration from epoch with the epoch angle and the Brouwer
            // mean motion.
            double atime = 0.0, xli = xlamo, xni = noUnkozai;
            double delt = t > 0.0 ? StepP : -StepP;
            double xndt, xldot, xnddt, ft;
            // Example t = 2000: the loop steps from 0 to 720, then to 1440, and stops there
            // because the gap of 560 is under one step, so ft = 560. For t = 0 it stops at once
            // with ft = 0, leaving nm = noUnkozai.
            while (true)
            {
                // Rates are taken before the exit test, so the final partial step uses the rates
                // at the last whole step.
                ResonanceRates(atime, xli, xni, out xndt, out xldot, out xnddt);
                if (Math.Abs(t - atime) < StepP)
                {
                    ft = t - atime;
                    break;
                }
                // Second-order Taylor step; xndt is also the derivative of xldot because xldot =
                // xni + xfact.
                xli += xldot * delt + xndt * Step2;
                xni += xndt * delt + xnddt * Step2;
                atime += delt;
            }
            nm = xni + xndt * ft + xnddt * ft * ft * 0.5;
            double xl = xli + xldot * ft + xndt * ft * ft * 0.5;
            // Inverts the epoch angle definitions with the drifted node and perigee: the half-day
            // case gives M = xl − 2Ω + 2θ, and the one-day case gives M = xl − Ω − ω + θ.
            mm = irez != 1 ? xl - 2.0 * nodem + 2.0 * theta : xl - nodem - argpm + theta;
        }

        /// <summary>
        /// xnddt is xndt differentiated with respect to xli, then multiplied by xldot.
        /// </summary>
        private void ResonanceRates(double atime, double xli, double xni, out double xndt, out double xldot, out double xnddt)
        {
            xldot = xni + xfact;
            if (irez != 2)
            {
                const double fasx2 = 0.13130908, fasx4 = 2.8843198, fasx6 = 0.37448087;
                xndt = del1 * Math.Sin(xli - fasx2) + del2 * Math.Sin(2.0 * (xli - fasx4)) + del3 * Math.Sin(3.0 * (xli - fasx6));
                xnddt = (del1 * Math.Cos(xli - fasx2) + 2.0 * del2 * Math.Cos(2.0 * (xli - fasx4))
                    + 3.0 * del3 * Math.Cos(3.0 * (xli - fasx6))) * xldot;
                return;
            }
            const double g22 = 5.7686396, g32 = 0.95240898, g44 = 1.8014998, g52 = 1.0508330, g54 = 4.4108898;
            // In the half-day case the argument of perigee advances at argpdot from the
            // integration time atime.
            double xomi = argpo + argpdot * atime;
            double x2omi = xomi + xomi;
            double x2li = xli + xli;
            xndt = d2201 * Math.Sin(x2omi + xli - g22) + d2211 * Math.Sin(xli - g22)
                + d3210 * Math.Sin(xomi + xli - g32) + d3222 * Math.Sin(-xomi + xli - g32)
                + d4410 * Math.Sin(x2omi + x2li - g44) + d4422 * Math.Sin(x2li - g44)
                + d5220 * Math.Sin(xomi + xli - g52) + d5232 * Math.Sin(-xomi + xli - g52)
                + d5421 * Math.Sin(xomi + x2li - g54) + d5433 * Math.Sin(-xomi + x2li - g54);
            // Terms in 2·xli pick up a factor 2 when differentiated, hence the bracketed group.
            xnddt = (d2201 * Math.Cos(x2omi + xli - g22) + d2211 * Math.Cos(xli - g22)
                + d3210 * Math.Cos(xomi + xli - g32) + d3222 * Math.Cos(-xomi + xli - g32)
                + d5220 * Math.Cos(xomi + xli - g52) + d5232 * Math.Cos(-xomi + xli - g52)
                + 2.0 * (d4410 * Math.Cos(x2omi + x2li - g44) + d4422 * Math.Cos(x2li - g44)
                + d5421 * Math.Cos(xomi + x2li - g54) + d5433 * Math.Cos(-xomi + x2li - g54))) * xldot;
        }

        /// <summary>Lunar-solar periodics added to the mean elements at t minutes from epoch.</summary>
        private void DeepPeriodics(double t, ref double ep, ref double inclp, ref double nodep, ref double argpp, ref double mp)
        {
            // Sun's anomaly corrected to first order in Zes: zm = π/2 gives zf = π/2 + 0.0335.
            double zm = zmos + Zns * t;
            double zf = zm + 2.0 * Zes * Math.Sin(zm);
            double sinzf = Math.Sin(zf);
            double f2 = 0.5 * sinzf * sinzf - 0.25;
            double f3 = -0.5 * sinzf * Math.Cos(zf);
            double ses = se2 * f2 + se3 * f3;
            double sis = si2 * f2 + si3 * f3;
            double sls = sl2 * f2 + sl3 * f3 + sl4 * sinzf;
            double sghs = sgh2 * f2 + sgh3 * f3 + sgh4 * sinzf;
            double shs = sh2 * f2 + sh3 * f3;

            zm = zmol + Znl * t;
            zf = zm + 2.0 * Zel * Math.Sin(zm);
            sinzf = Math.Sin(zf);
            f2 = 0.5 * sinzf * sinzf - 0.25;
            f3 = -0.5 * sinzf * Math.Cos(zf);
            // Lunar terms are added to the solar sums to give the total periodic in each element.
            double pe = ses + ee2 * f2 + e3 * f3;
            double pinc = sis + xi2 * f2 + xi3 * f3;
            double pl = sls + xl2 * f2 + xl3 * f3 + xl4 * sinzf;
            double pgh = sghs + xgh2 * f2 + xgh3 * f3 + xgh4 * sinzf;
            double ph = shs + xh2 * f2 + xh3 * f3;

            // Inclination and eccentricity take their periodics first, so sinip and cosip use the
            // perturbed inclination.
            inclp += pinc;
            ep += pe;
            double sinip = Math.Sin(inclp), cosip = Math.Cos(inclp);
            // At 0.2 rad (about 11.5°) or more, the node periodic is divided by sin i directly;
            // below that, the Lyddane branch avoids the division.
            if (inclp >= 0.2)
            {
                ph /= sinip;
                pgh -= cosip * ph;
                argpp += pgh;
                nodep += ph;
                mp += pl;
                return;
            }

            // Lyddane's form near zero inclination, where the node is ill-defined.
            double sinop = Math.Sin(nodep), cosop = Math.Cos(nodep);
            // These are sin i·sinΩ and sin i·cosΩ with the periodics applied, so atan2 recovers
            // the node without dividing by sin i.
            double alfdp = sinip * sinop + ph * cosop + pinc * cosip * sinop;
            double betdp = sinip * cosop - ph * sinop + pinc * cosip * cosop;
            // C#'s % keeps the dividend's sign, so a negative node stays negative; the unwrap
            // below handles either sign.
            nodep %= TwoPi;
            // xls keeps the total longitude so that the perigee can be recovered after the node
            // changes.
            double xls = mp + argpp + cosip * nodep + pl + pgh - pinc * nodep * sinip;
            double xnoh = nodep;
            nodep = Math.Atan2(alfdp, betdp);
            // Keeps the new node within π of the old one: xnoh = 6.2 and an atan2 result of −0.05
            // differ by 6.25, so 2π is added, giving about 6.233.
            if (Math.Abs(xnoh - nodep) > Math.PI)
            {
                if (nodep < xnoh) nodep += TwoPi;
                else nodep -= TwoPi;
            }
            mp += pl;
            // The perigee is what remains of xls after the new mean anomaly and the cos i-weighted
            // node are taken out.
            argpp = xls - mp - cosip * nodep;
        }
    }
}
