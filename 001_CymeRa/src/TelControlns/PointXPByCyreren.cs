/*
 * Converts between sky coordinates (RA and Dec at a given local sidereal time), unit vectors in a
 * horizon frame, vectors in the telescope's own frame, and encoder angles, adding atmospheric
 * refraction from TelCon and a linear model of up to sixteen mount error terms. Calibration stars
 * stored in CalStar feed a least-squares fit, FindErrors or FindOffsetAndPAErrors solved through
 * GJ, that sets the encoder zero offsets, the ErrorNorth/ErrorWest axis rotations and MountErrors,
 * all kept in PointXP. Every later CtoEnc or EnctoC call reads that shared PointXP state, so
 * Calibrate or CalibrateOffsetAndPA must run after stars are added for the fit to take effect. The
 * model is loaded by ClearStars, PXPErrorsFromConfig or ReadPXP, and saved by WritePXP and
 * WritePXP2Config.
 */
namespace TelControlns
{
    using System;
    using System.IO;
    using System.Runtime.Remoting.Messaging;
    using System.Windows.Forms;
    using MyUtils;

    internal class PointXPByCyreren
    {
        //
        // INTERNAL PARTS
        //
        internal bool Changed;
        /// <summary>
        /// Fixed pool of 205 slots. Only the first PointXP.NumCalStars slots hold stars, and only
        /// slots with Used set enter the fits.
        /// </summary>
        internal CalStarType[] CalStar;
        /// <summary>
        /// Shared model state read by every conversion: mount type, site, encoder offsets, axis
        /// rotations, error terms and their enable flags.
        /// </summary>
        internal PointType PointXP;
        private ConfigCntrl.Config cfg; 
        private TelControl TelCon; //	Telcontrol tc
        /// <summary>
        /// Size of UseError, MountErrors and the derivative matrices. Loops run only up to
        /// PointXP.MaxErrorTerms (16 after ClearStars), and PartialDerivatives fills columns 0 to
        /// 15 only.
        /// </summary>
        internal const int NoOfTerms = 20;
        /// <summary>
        /// Limit on the largest absolute entry of the inverted normal matrix; WhichTermsOK drops
        /// terms while Instability is above it.
        /// </summary>
        private const int MaxAllowableInstability = 200;
        /// <summary>
        /// Added to every LST value that ReadPXP loads from a file.
        /// </summary>
        internal double LSTOffset = 0;
        /// <summary>
        /// One full turn, 2π radians; every angle here is in radians and is wrapped against this
        /// value.
        /// </summary>
        private const double OneTurn = 6.28318530718;
        private const double Pi = 3.14159265359;

        internal PointXPByCyreren(TelControl T, ConfigCntrl.Config c)
        {
            cfg = c;
            TelCon = T;
            CalStar = new CalStarType[205];
            PointXP = new PointType();

            PointXP.IsAltAlt = false;
            PointXP.UseError = new bool[NoOfTerms];
            PointXP.MountErrors = new double[NoOfTerms];

            // ClearStars writes into CalStar and MountErrors, so those arrays must be allocated
            // before this call. With a null config ClearStars returns at once and PointXP keeps
            // its default field values.
            InitPointXP();

        }//;
        private void InitPointXP()
        {
            ClearStars();
        }
        /// <summary>
        /// Splits a vector into a zenith angle Theta, measured from +Z by atan2 so it lies in [0,
        /// π], and an azimuth Phi measured from +X toward +Y. Example: P = (0, 1, 0) gives Theta =
        /// π/2 and Phi = π/2.
        /// </summary>
        internal void XtoAltAz(Vect3 P, int Tsign, out double Theta, out double Phi)
        {
            double R;
            R = Math.Sqrt(P.X * P.X + P.Y * P.Y);
            Phi = Math.Atan2(P.Y, P.X);
            // Atan2 returns (-π, π]; one added turn moves Phi into [0, 2π).
            if (Phi < 0) Phi += OneTurn;
            Theta = Math.Atan2(R, P.Z);
            // Tsign -1 selects the other angle pair for the same direction, a negated Theta and
            // Phi turned by half a turn. For (0, 1, 0) that is Theta = -π/2, Phi = 3π/2, which
            // AltAztoX maps back to (0, 1, 0).
            if (Tsign < 0)
            {
                Theta = -Theta;
                Phi += Pi;
                if (Phi > OneTurn) Phi -= OneTurn;
            }
        }


        /// <summary>
        /// Inverse of XtoAltAz: Theta = 0 gives (0, 0, 1), and Theta = π/2 with Phi = 0 gives (1,
        /// 0, 0).
        /// </summary>
        internal Vect3 AltAztoX(double Theta, double Phi)
        {
            Vect3 P = new Vect3();
            P.X = Math.Cos(Phi) * Math.Sin(Theta);
            P.Y = Math.Sin(Phi) * Math.Sin(Theta);
            P.Z = Math.Cos(Theta);
            P = Normalize(P);


            return P;
        }

        /// <summary>
        /// Maps a telescope-frame vector into the horizon frame. The ErrorNorth rotation about Y
        /// and the ErrorWest rotation about X come first, then equatorial mounts are tilted about
        /// Y. XtoT applies the same steps in reverse with negated angles, so the two must change
        /// together.
        /// </summary>
        internal Vect3 TtoX(Vect3 T)
        {
            double Th;
            Vect3 X = new Vect3();

            X = T;
            X = RotAboutY(X, PointXP.ErrorNorth);
            X = RotAboutX(X, PointXP.ErrorWest);

            // Alt-az mounts need no tilt. Other mounts tilt by the colatitude, π/2 minus Latitude;
            // alt-alt mounts use a fixed angle just short of a quarter turn.
            if (!PointXP.IsAltAz)
            {

                if (PointXP.IsAltAlt)
                {
                    Th = OneTurn / 4 - 0.000001; 
                    X = RotAboutY(X, Th);
                }
                else
                {
                    Th = OneTurn / 4 - PointXP.Latitude;
                    X = RotAboutY(X, Th);
                }
            }

            return X;
        }

        /// <summary>
        /// Exact inverse of TtoX: it undoes the mount tilt first, then the ErrorWest and ErrorNorth
        /// rotations, in the opposite order from TtoX.
        /// </summary>
        internal Vect3 XtoT(Vect3 P)
        {
            double Th;
            Vect3 X = new Vect3();

            X = P;
            if (!PointXP.IsAltAz)
            {
                if (PointXP.IsAltAlt)
                {
                    Th = OneTurn / 4 - 0.000001; 
                    X = RotAboutY(X, -Th);
                }
                else
                {
                    Th = OneTurn / 4 - PointXP.Latitude;
                    X = RotAboutY(X, -Th);
                }
            }
            // Undoing X before Y reverses TtoX, which rotates about Y first; swapping these two
            // lines would no longer give the inverse.
            X = RotAboutX(X, -PointXP.ErrorWest);
            X = RotAboutY(X, -PointXP.ErrorNorth);



            return X;
        }

 

        /// <summary>
        /// Turns RA and Dec at sidereal time LSTmark into an apparent unit vector in the horizon
        /// frame. It applies the equatorial-to-horizon rotation by hand, then lifts the star by
        /// refraction.
        /// </summary>
        internal Vect3 CtoX( double RARad0, double DecRad0, double LSTmark)
        {
            Vect3 X = new Vect3();
            double HA, Latrad, De;
            double RARad;
            double DecRad;

            RARad = RARad0;
            DecRad = DecRad0;

            HA = LSTmark - RARad;
            // The hour angle LST minus RA is shifted by a quarter turn and negated to suit the
            // axis layout of the formulas below.
            HA = -(OneTurn / 4 + HA);

            Latrad = OneTurn / 4 - PointXP.Latitude;

            // De is the angle from the celestial pole (codeclination), and Latrad above is the
            // colatitude.
            De = OneTurn / 4 - DecRad;

            // Worked case: with Dec equal to Latitude and HA = 0, the shifted HA is -π/2 and De
            // equals Latrad, so X = 0, Y = 0 and Z = cos²De + sin²De = 1, which is the zenith.
            X.Y = -Math.Cos(HA) * Math.Sin(De);
            X.X = Math.Sin(HA) * Math.Sin(De) * Math.Cos(Latrad) + Math.Cos(De) * Math.Sin(Latrad);
            X.Z = Math.Cos(De) * Math.Cos(Latrad) - Math.Sin(HA) * Math.Sin(De) * Math.Sin(Latrad);
            X = Normalize(X);


            //  To be more accurate we have to include refraction
            double Al, Az;
            // Despite its name, Al receives the zenith angle; the altitude π/2 - Al goes to
            // TelCon.Refraction.
            XtoAltAz(X, 1, out Al, out Az);
            double Ref;
            Ref = TelCon.Refraction(OneTurn / 4 - Al, PointXP.Pressure, PointXP.Temperature);
            // Subtracting the refraction from the zenith angle raises the star to where it appears
            // in the sky.
            return AltAztoX(Al - Ref, Az);
        }//;
        /// <summary>
        /// Inverse of CtoX: it removes refraction from an apparent horizon-frame vector, rotates it
        /// back by the colatitude, and reads Dec and RA from the result.
        /// </summary>
        internal void XtoC(Vect3 R, double LSTmark, out double RARad, out double DecRad)
        {
            Vect3 X = new Vect3();
            double Rsxy, Rm, Hm, De, Rn;
            double Lat;
            double Ref, Al, Az, Th; //  Refraction correction


            Lat = OneTurn / 4 - PointXP.Latitude;

            XtoAltAz(R, 1, out Al, out Az);	//Subtract the refraction to put the object where it appears to be
                                                //  Double iteration didn't help the accuracy much, but changing to this
                                                //  newthod actually made things worse. Stick with double iteration.
            Ref = TelCon.Refraction(OneTurn / 4 - Al, PointXP.Pressure, PointXP.Temperature);
            // Second refraction pass, evaluated at the zenith angle already corrected by the first
            // estimate, so the correction is computed near the true rather than the apparent
            // position.
            Ref = TelCon.Refraction(OneTurn / 4 - (Al + Ref), PointXP.Pressure, PointXP.Temperature);

            X = AltAztoX(Al + Ref, Az);
            // Rotation by the colatitude: Hm is the component along the celestial pole, and Rsxy
            // and Rm lie in the equatorial plane. Renormalizing guards against rounding drift.
            Rsxy = X.X * Math.Cos(Lat) - X.Z * Math.Sin(Lat);
            Rm = X.Y;
            Hm = X.X * Math.Sin(Lat) + X.Z * Math.Cos(Lat);
            Rn = Math.Sqrt(Rsxy * Rsxy + Rm * Rm + Hm * Hm);
            Rsxy = Rsxy / Rn;
            Rm = Rm / Rn;
            Hm = Hm / Rn;
            De = Math.Sqrt(Rsxy * Rsxy + Rm * Rm);
            // Worked case: the zenith vector (0, 0, 1) gives Hm = sin(Latitude) and Rsxy =
            // -cos(Latitude), so Dec = Latitude and Th = 0, which makes RA = LST, the reverse of
            // the CtoX example.
            DecRad = Math.Atan2(Hm, De);
            Th = Math.Atan2(-Rm, -Rsxy);
            RARad = LSTmark + Th;

            // A single wrap, so only values within one turn outside [0, 2π] end up in range.
            if (RARad > OneTurn) RARad -= OneTurn;
            if (RARad < 0) RARad += OneTurn;            
        }//;

        /// <summary>
        /// Apparent zenith angle and azimuth of a sky position, always using the Tsign +1 solution.
        /// </summary>
        internal void CtoAltAz(double LSTmark, double RA, double Dec, out double Theta, out double Phi)
        {
            Vect3 P = CtoX(RA, Dec, LSTmark);

            XtoAltAz(P, 1, out Theta, out Phi);
        }//;
        /// <summary>
        /// Full sky-to-encoder path: apparent horizon vector, telescope frame, then encoder angles
        /// solved against the mount error model. Tsign chooses which of the two angle solutions is
        /// returned.
        /// </summary>
        internal void CtoEnc(double LSTmark, double RA, double Dec, int Tsign, out double AltEnc, out double AzEnc)
        {
            Vect3 T = new Vect3();
            Vect3 X = new Vect3();
            X = CtoX(RA, Dec, LSTmark);
            T = XtoT(X);
            TtoEncwithErrors(T, Tsign, out AltEnc, out AzEnc);
        }//;

        /// <summary>
        /// Full encoder-to-sky path, the reverse of CtoEnc. No Tsign is needed because the encoder
        /// angles already fix one solution.
        /// </summary>
        internal void EnctoC(double LST, double AltEnc, double AzEnc, out double RARad, out double DecRad)
        {
            Vect3 T, X;
            X = new Vect3();
            T = new Vect3();
            T = EnctoTwithErrors(AltEnc, AzEnc);
            X = TtoX(T);
            XtoC(X, LST, out RARad, out DecRad);
        }//;

        /// <summary>
        /// Finds the ideal angles whose error-modelled vector equals R, then offsets them into
        /// encoder angles.
        /// </summary>
        internal void TtoEncwithErrors(Vect3 R, int Tsign, out double AltEnc, out double AzEnc)
        {
            double Theta, Phi;

            TtoTAAwithErrors(R, Tsign, out Theta, out Phi);

            TAAtoEnc(Theta, Phi, out AltEnc, out AzEnc);
        }//;
        /// <summary>
        /// Encoder angles from ideal angles: altitude π/2 - Theta plus AltEnc0, and the azimuth
        /// encoder running opposite to Phi plus AzEnc0, each wrapped once. Example: Theta = 0.5 and
        /// AltEnc0 = 0.1 give AltEnc = 1.5708 - 0.5 + 0.1 = 1.1708.
        /// </summary>
        internal void TAAtoEnc(double Theta, double Phi, out double AltEnc, out double AzEnc)
        {

            AltEnc = (OneTurn / 4 - Theta + PointXP.AltEnc0);
            if (AltEnc < 0) AltEnc += OneTurn;
            if (AltEnc > OneTurn) AltEnc -= OneTurn;

            // -1.0 works.  We may want to get the sign from a system parameter
            AzEnc = -1.0 * Phi + PointXP.AzEnc0;
            if (AzEnc < 0) AzEnc += OneTurn;
            if (AzEnc > OneTurn) AzEnc -= OneTurn;
        }//;
        /// <summary>
        /// Encoder angles to a telescope-frame vector. The ideal direction is displaced by the
        /// first-order sum of each enabled term's derivative column times its MountErrors value,
        /// then renormalized. TtoTAAwithErrors inverts this.
        /// </summary>
        internal Vect3 EnctoTwithErrors(double AltEnc, double AzEnc)
        {
            Vect3 P = new Vect3();
            double Theta, Phi;
            int i;
            int NP = NoOfTerms;
            double[,] PMat = new double[NoOfTerms, NoOfTerms];

            EnctoTAA(AltEnc, AzEnc, out Theta, out Phi);
            P = AltAztoX(Theta, Phi);

            PartialDerivatives(Theta, Phi, PMat);

            // Terms with UseError false add nothing, even when MountErrors holds a value for them.
            for (i = 0; i < PointXP.MaxErrorTerms; i++)
                if (PointXP.UseError[i])
                {
                    P.X += PMat[0, i] * PointXP.MountErrors[i];
                    P.Y += PMat[1, i] * PointXP.MountErrors[i];
                    P.Z += PMat[2, i] * PointXP.MountErrors[i];
                }

            P = Normalize(P);



            return P;
        }//;
        /// <summary>
        /// Exact inverse of TAAtoEnc. Phi is wrapped into [0, 2π], while Theta is left unwrapped.
        /// </summary>
        internal void EnctoTAA(double AltEnc, double AzEnc, out double Theta, out double Phi)
        {
            Theta = AltEnc - PointXP.AltEnc0;
            Theta = OneTurn / 4 - Theta;
            Phi = -1.0 * (AzEnc - PointXP.AzEnc0);
            if (Phi < 0) Phi += OneTurn;
            if (Phi > OneTurn) Phi -= OneTurn;
        }
        /// <summary>
        /// Inverts EnctoTwithErrors by fixed-point iteration. It starts from the angles of R, then
        /// repeatedly evaluates the derivative columns at the current angles, subtracts the
        /// modelled error displacement from R, renormalizes and recomputes the angles.
        /// </summary>
        internal void TtoTAAwithErrors(Vect3 R, int Tsign, out double Theta, out double Phi)
        {
            double x, y, z, x0, y0, z0, R2, R0, t;
            int i, j;
            int NP = NoOfTerms;
            double[,] PMat = new double[NoOfTerms, NoOfTerms];


            x = R.X;
            y = R.Y;
            z = R.Z;
            Phi = Math.Atan2(y, x);
            R2 = Math.Sqrt(x * x + y * y);
            Theta = Math.Atan2(R2, z);
            // Same Tsign flip as XtoAltAz, but Phi here comes straight from atan2 in (-π, π];
            // TAAtoEnc wraps the final encoder value.
            if (Tsign < 0)
            {
                Theta = -Theta;
                Phi += Pi;
                if (Phi > OneTurn) Phi -= OneTurn;
            }

            // R0 = 1 forces at least one pass. On that pass x0, y0 and z0 are the raw components
            // of R.
            R0 = 1;

            j = 0;
            // Stops after seven passes or when the squared change of the vector falls to 1E-12.
            // For a unit R with all enabled errors zero, the first pass reproduces R and the loop
            // ends.
            while ((j < 7) && (R0 > 1E-12))
            {
                j++;

                PartialDerivatives(Theta, Phi, PMat);

                x0 = x;
                y0 = y;
                z0 = z;
                x = R.X;
                y = R.Y;
                z = R.Z;
                // Unlike EnctoTwithErrors, which adds the displacement, this subtracts it from the
                // fixed target R, so each pass moves the estimate toward the angles that map onto
                // R.
                for (i = 0; i < PointXP.MaxErrorTerms; i++)
                {
                    if (PointXP.UseError[i])
                    {
                        x = x - PMat[0, i] * PointXP.MountErrors[i];
                        y = y - PMat[1, i] * PointXP.MountErrors[i];
                        z = z - PMat[2, i] * PointXP.MountErrors[i];
                    }
                }
                t = Math.Sqrt(x * x + y * y + z * z);
                x = x / t;
                y = y / t;
                z = z / t;
                Phi = Math.Atan2(y, x);
                R2 = Math.Sqrt(x * x + y * y);
                Theta = Math.Atan2(R2, z);
                if (Tsign < 0)
                {
                    Theta = -Theta;
                    Phi += Pi;
                    if (Phi > OneTurn) Phi -= OneTurn;
                }
                // Squared distance between consecutive estimates, used as the convergence test.
                R0 = (x0 - x) * (x0 - x) + (y0 - y) * (y0 - y) + (z0 - z) * (z0 - z);

            }
        }
        /// <summary>
        /// Fills the 3 x 16 block of P: row k is the x, y or z component, and column i is how the
        /// unit vector at (Theta, Phi) moves per unit of error term i. Columns 16 and up are left
        /// unchanged.
        /// </summary>
        internal void PartialDerivatives(double Theta, double Phi, double[,] P)
        {
            double stheta, sphi, ctheta, cphi;
            double ha;
            double calt, caz;
            double Lat;


            Lat = PointXP.Latitude;
            ha = OneTurn / 4 - Lat;
            // Colatitude used for the mount-dependent factors; alt-alt mounts use the same fixed
            // value as TtoX.
            if (PointXP.IsAltAlt)
                ha = OneTurn / 4 - 0.000001;


            ctheta = Math.Cos(Theta);
            stheta = Math.Sin(Theta);
            cphi = Math.Cos(Phi);
            sphi = Math.Sin(Phi);


            // calt and caz scale columns 8 and 5. For alt-az mounts they are cos Theta and sin
            // Theta; otherwise they combine Theta and Phi with the colatitude.
            if (PointXP.IsAltAz)
            {
                caz = stheta;

                calt = ctheta;
            }
            else
            {

                calt = Math.Sin(ha) * stheta * cphi - Math.Cos(ha) * ctheta;
                caz = Math.Sin(ha) * ctheta * cphi + Math.Cos(ha) * stheta;

            }

            // Standard errors
            P[0, 0] = -sphi * stheta;
            // Column 0 is the derivative of (cos Phi sin Theta, sin Phi sin Theta, cos Theta) with
            // respect to Phi, so its term acts as an azimuth encoder offset.
            P[1, 0] = cphi * stheta;
            P[2, 0] = 0;

            // Column 1 is the derivative with respect to Theta, so its term acts as an altitude
            // encoder offset.
            P[0, 1] = cphi * ctheta;
            P[1, 1] = sphi * ctheta;
            P[2, 1] = -stheta;

            // Column 2 is the derivative of a small rotation about Y, (z, 0, -x), matching the
            // ErrorNorth rotation in TtoX; Calibrate copies this term into ErrorNorth.
            P[0, 2] = ctheta;
            P[1, 2] = 0;
            P[2, 2] = -cphi * stheta;

            // Column 3 is the derivative of a small rotation about X, (0, z, -y), matching the
            // ErrorWest rotation; Calibrate copies this term into ErrorWest.
            P[0, 3] = 0;
            P[1, 3] = ctheta;
            P[2, 3] = -sphi * stheta;

            // Non-standard terms

            P[0, 4] = -sphi;
            // Column 4 is column 0 divided by sin Theta, so its effect grows near Theta = 0.
            P[1, 4] = cphi;
            P[2, 4] = 0;

            // Column 5 is column 1 scaled by caz.
            P[0, 5] = cphi * caz * ctheta;
            P[1, 5] = sphi * caz * ctheta;
            P[2, 5] = -stheta * caz;

            // Columns 6 and 9 are column 0 scaled by cos Phi and by sin Phi.
            P[0, 6] = -stheta * sphi * cphi;
            P[1, 6] = stheta * cphi * cphi;
            P[2, 6] = 0;

            // Column 7 is column 0 scaled by cos Theta over sin Theta.
            P[0, 7] = -sphi * ctheta;
            P[1, 7] = cphi * ctheta;
            P[2, 7] = 0;

            // Column 8 is column 1 scaled by calt.
            P[0, 8] = cphi * calt * ctheta;
            P[1, 8] = sphi * calt * ctheta;
            P[2, 8] = -stheta * calt;

            P[0, 9] = -stheta * sphi * sphi;
            P[1, 9] = stheta * sphi * cphi;
            P[2, 9] = 0;

            // Columns 10 and 11 are column 1 scaled by cos Phi and sin Phi; columns 12 to 15 scale
            // it by the second and third harmonics of Phi.
            P[0, 10] = cphi * ctheta * cphi;
            P[1, 10] = sphi * ctheta * cphi;
            P[2, 10] = -stheta * cphi;

            P[0, 11] = cphi * ctheta * sphi;
            P[1, 11] = sphi * ctheta * sphi;
            P[2, 11] = -stheta * sphi;

            P[0, 12] = cphi * ctheta * Math.Sin(2.0 * Phi);
            P[1, 12] = sphi * ctheta * Math.Sin(2.0 * Phi);
            P[2, 12] = -stheta * Math.Sin(2.0 * Phi);

            P[0, 13] = cphi * ctheta * Math.Cos(2.0 * Phi);
            P[1, 13] = sphi * ctheta * Math.Cos(2.0 * Phi);
            P[2, 13] = -stheta * Math.Cos(2.0 * Phi);

            P[0, 14] = cphi * ctheta * Math.Sin(3.0 * Phi);
            P[1, 14] = sphi * ctheta * Math.Sin(3.0 * Phi);
            P[2, 14] = -stheta * Math.Sin(3.0 * Phi);

            P[0, 15] = cphi * ctheta * Math.Cos(3.0 * Phi);
            P[1, 15] = sphi * ctheta * Math.Cos(3.0 * Phi);
            P[2, 15] = -stheta * Math.Cos(3.0 * Phi);


            return;
        }//;
        /// <summary>
        /// Returns -1 when TelCon reports that the pier will be west looking east for this RA,
        /// otherwise +1.
        /// </summary>
        internal int GetTsignFromRA(double RA)
        {
            if (TelCon.WillPierBeWestLookingEast(RA, true))
                return -1;   //  Was LOOKING WEST when I wrote it, but then realized non-west PB is east when pointing at west!
            else
                return 1;    //  Was LOOKING WEST *** This would normally be where PositionAngle is NOT PierEast
        }
        /// <summary>
        /// Non-GEM mounts always use +1. GEM mounts use -1 when the raw altitude encoder lies
        /// strictly between π/2 and 3π/2. Example: AltEnc = 2.0 gives -1, while exactly π/2 gives
        /// +1. AltEnc0 is not subtracted first.
        /// </summary>
        internal int GetTsignFromAltEnc(double AltEnc)
        {
            if (!PointXP.IsGEM)
                return 1;
            else
                if ((AltEnc > OneTurn / 4) && (AltEnc < OneTurn * 3 / 4))
                return -1;
            return 1;
        }

        /// <summary>
        /// Least-squares fit of all enabled error terms. For each used star it takes the catalog
        /// vector, the ideal vector from its encoders, and the derivative columns, and builds
        /// normal equations. Those are solved in place, and the solution goes back into
        /// MountErrors.
        /// </summary>
        private void FindErrors()
        {
            int i, j, k;
            int np = NoOfTerms;
            double[] b = new double[np];
            int[] ij = new int[np];
            double[] X = new double[3];
            double[] Etemp = new double[3];
            double[,] PMat = new double[np, np];
            double[,] Sigma1 = new double[np, np];
            Vect3 Q;
            double altenc, azenc, LST, RA, DEC;
            double Th, Phi;
            int l, ix, jx, n;
            double err = 0, NCS=0;

            for (i = 0; i < PointXP.NumCalStars; i++)
                if (CalStar[i].Used) NCS++;
            // With no stars or none marked Used, it returns before touching MountErrors or
            // Instability.
            if (PointXP.NumCalStars == 0 || NCS == 0) return;

            // Every term up to MaxErrorTerms is zeroed, so disabled terms end up 0 after a fit.
            for (i = 0; i < PointXP.MaxErrorTerms; i++)
            {
                PointXP.MountErrors[i] = 0;
                ij[i] = i;
                b[i] = 0;
                for (j = 0; j < PointXP.MaxErrorTerms; j++)
                    Sigma1[i, j] = 0;
            }

            jx = 0;
            // Packs the indices of enabled terms. Example: terms 0 to 3 and 5 enabled give ij =
            // {0, 1, 2, 3, 5} and jx = 5, so packed row 4 of b and Sigma1 belongs to term 5.
            for (i = 0; i < PointXP.MaxErrorTerms; i++)
            {
                if (PointXP.UseError[i])
                {
                    ij[jx++] = i;   //  Stores the error numbers that are actually in use
                }
            }
            // No enabled term: MountErrors stays zeroed and Instability keeps its old value.
            if (jx == 0) return;
            // From here, ij[0] will be ErrorNumber[0], and so on.
            // There will be just as many ij's as used error terms, and accessing b[0], Sigma1[0][0] etc, will 
            //  actually get the proper numbers.

            for (ix = 0; ix < PointXP.NumCalStars; ix++)
            {
                if (CalStar[ix].Used)
                {
                    altenc = CalStar[ix].AltEnc;
                    azenc = CalStar[ix].AzEnc;
                    LST = CalStar[ix].LSTmark;
                    RA = CalStar[ix].RA;
                    DEC = CalStar[ix].Dec;




                    // Catalog position mapped into the telescope frame. This uses the current
                    // ErrorNorth and ErrorWest, so the fit is relative to whatever rotations are
                    // already set.
                    Q = CtoX(RA, DEC, LST);
                    Q = XtoT(Q);
                    Etemp[0] = Q.X;
                    Etemp[1] = Q.Y;
                    Etemp[2] = Q.Z;

                    // Ideal vector from the encoders using the current AltEnc0 and AzEnc0, with no
                    // error terms applied.
                    EnctoTAA(altenc, azenc, out Th, out Phi);
                    Q = AltAztoX(Th, Phi);
                    X[0] = Q.X; X[1] = Q.Y; X[2] = Q.Z;

                    PartialDerivatives(Th, Phi, PMat);



                    // There are 3 axes that influence XYZ. All these lines belong to that third loop
                    for (k = 0; k < 3; k++)
                        //  There are jx error terms that must be used for parameterization
                        for (n = 0; n < jx; n++)
                        {
                            //  Get the error term number
                            i = ij[n];
                            // b accumulates the transposed derivative matrix times the residual,
                            // catalog minus encoder vector, summed over x, y and z and over stars.
                            b[n] = b[n] + (Etemp[k] - X[k]) * PMat[k, i];

                            for (l = 0; l < jx; l++)
                            {
                                //  l is the second error term number
                                j = ij[l];
                                // Sigma1 accumulates the transposed derivative matrix times
                                // itself, which is symmetric in n and l.
                                Sigma1[n, l] = Sigma1[n, l] + PMat[k, j] * PMat[k, i];
                            };//;
                        }//;

                }
            }

            // Afterwards b holds the fitted values in packed order and Sigma1 holds the inverse of
            // the normal matrix.
            GJ(Sigma1, b, jx);

            err = 0;
            for (i = 0; i < jx; i++)
            {
                for (j = 0; j < jx; j++)
                {
                    if (Math.Abs(Sigma1[i, j]) > err) err = Math.Abs(Sigma1[i, j]);
                }
            }

            // The largest absolute entry of the inverse grows when terms are nearly
            // indistinguishable for the star set. A zero pivot in GJ yields entries near 1E+12,
            // which also show up here.
            PointXP.Instability = err;

            for (l = 0; l < jx; l++)
            {
                //  j is the 0,1,2,3.... term number
                j = ij[l];
                PointXP.MountErrors[j] = b[l];
            }

        }
        /// <summary>
        /// Fits, then, while Instability exceeds the limit, disables terms from the highest index
        /// downward and refits. Indices 19 to 16 lie above MaxErrorTerms (16 after ClearStars), so
        /// those early refits give the same result.
        /// </summary>
        private void WhichTermsOK()
        {
            FindErrors();
            if (PointXP.Instability <= MaxAllowableInstability)
                return;
            // Start one past the last index; the decrement at the top of the loop makes 19 the
            // first term disabled.
            int i = NoOfTerms;
            do
            {
                if (i >= 2) i--;
                PointXP.UseError[i] = false;
                // When the walk reaches term 3, terms 3 and 2 are switched off together and the
                // loop exits without a refit; Calibrate refits afterwards. Terms 0 and 1 are never
                // disabled here.
                if (i == 3)
                {
                    i--;
                    PointXP.UseError[i] = false;
                    break;
                }
                FindErrors();
                if (i <= 1) return;
            }
            while (PointXP.Instability > MaxAllowableInstability);
        }

        /// <summary>
        /// Full calibration. It enables the four base terms plus the flagged terms, prunes unstable
        /// terms, and sets the encoder offsets from the first used star. It then fits with the axis
        /// rotations at zero, adopts fitted terms 2 and 3 as ErrorNorth and ErrorWest, and refits
        /// with those rotations in place.
        /// </summary>
        internal void Calibrate()
        {
            double Th, Phi;
            int i;
            double Al, Az, RA, DEC, lst;
            Vect3 X = new Vect3();

            double NCS = 0;
            for (i = 0; i < PointXP.NumCalStars; i++)
                if (CalStar[i].Used) NCS++;


            // Terms 0 to 3 (encoder offsets and the two axis rotations) are always enabled;
            // indices 4 to 15 follow the Enable flags.
            for (i = 0; i < 4; i++) PointXP.UseError[i] = true;

            PointXP.UseError[4] = PointXP.EnableCone;
            PointXP.UseError[5] = PointXP.EnableDecDroop;
            PointXP.UseError[6] = PointXP.EnableRADroop;
            PointXP.UseError[7] = PointXP.EnableHub;

            PointXP.UseError[8] = PointXP.EnableDec1;
            PointXP.UseError[9] = PointXP.EnableRA1;

            PointXP.UseError[10] = PointXP.EnableDDCP;
            PointXP.UseError[11] = PointXP.EnableDDSP;
            PointXP.UseError[12] = PointXP.EnableAltSin2;
            PointXP.UseError[13] = PointXP.EnableAltCos2;
            PointXP.UseError[14] = PointXP.EnableAltSin3;
            PointXP.UseError[15] = PointXP.EnableAltCos3;

            WhichTermsOK();
            // Zero the rotations so the offsets and the next fit are computed without them.
            PointXP.ErrorWest = PointXP.ErrorNorth = 0;

            if (NCS == 0)
            {
                PointXP.AltEnc0 = 0;
                PointXP.AzEnc0 = 0;
            } 
            else
            {
                // NCS above zero guarantees a used slot before NumCalStars, so this scan stops in
                // range.
                i = 0; while (!CalStar[i].Used && i<PointXP.NumCalStars) i++;

                Al = CalStar[i].AltEnc;
                Az = CalStar[i].AzEnc;
                RA = CalStar[i].RA;
                DEC = CalStar[i].Dec;
                lst = CalStar[i].LSTmark;
                X = CtoX(RA, DEC, lst);
                X = XtoT(X);

                XtoAltAz(X, GetTsignFromAltEnc(Al), out Th, out Phi);
                // TAAtoEnc gives AzEnc = -Phi + AzEnc0, so AzEnc0 = Az + Phi makes this star's
                // azimuth encoder exact.
                PointXP.AzEnc0 = Az - -1.0 * Phi; //SignTh;
                if (PointXP.AzEnc0 < 0) PointXP.AzEnc0 += OneTurn;
                if (PointXP.AzEnc0 > OneTurn) PointXP.AzEnc0 -= OneTurn;

                // Example: Al = 1.2 and Th = 0.5 give AltEnc0 = 1.2 - (1.5708 - 0.5) = 0.1292.
                PointXP.AltEnc0 = Al - (OneTurn / 4 - Th);
                if (PointXP.AltEnc0 < 0) PointXP.AltEnc0 += OneTurn;
                if (PointXP.AltEnc0 > OneTurn) PointXP.AltEnc0 -= OneTurn;

            }

            //Now we have enough to get the polar alignment ok if it is enabled
            // but the encoder offsets may be off.
            PointXP.ErrorWest = PointXP.ErrorNorth = 0;
            // This fit runs with zero rotations, so terms 2 and 3 capture the whole axis tilt,
            // which is then moved into ErrorNorth and ErrorWest.
            FindErrors();
            PointXP.ErrorNorth = PointXP.MountErrors[2];
            PointXP.ErrorWest = PointXP.MountErrors[3];

            // Refit with the rotations now applied inside XtoT, so the remaining terms are fitted
            // with the axis tilt already taken out.
            FindErrors();
        }//;

        /// <summary>
        /// For every stored star, used or not, compares the catalog position with the position the
        /// model predicts from the star's encoders, and records per-star errors and the max and RMS
        /// errors over used stars and over all stars.
        /// </summary>
        internal void CalStarErrors()
        {
            int i;
            double RA, DEC, lst, Al, Rp, Dp, Az;
            Vect3 X = new Vect3();
            Vect3 P = new Vect3();

            double MaxUsed = 0, RmsUsed = 0;
            double MaxAll = 0;
            double RmsAll = 0;
            double Ucnt = 0;
            for (i = 0; i < PointXP.NumCalStars; i++)
            {
                RA = CalStar[i].RA;
                DEC = CalStar[i].Dec;
                lst = CalStar[i].LSTmark;
                Al = CalStar[i].AltEnc;
                Az = CalStar[i].AzEnc;

                X = CtoX(RA, DEC, lst);
                X = XtoT(X);

                P = EnctoTwithErrors(Al, Az);

                // Chord length between two unit vectors, close to the angle in radians for small
                // errors.
                CalStar[i].DistErrRad = Math.Sqrt((X.X - P.X) * (X.X - P.X) + (X.Y - P.Y) * (X.Y - P.Y) + (X.Z - P.Z) * (X.Z - P.Z));

                EnctoC(lst, Al, Az, out Rp, out Dp);



                // The RA difference is scaled by cos Dec so it is measured on the sky rather than
                // along the RA axis.
                CalStar[i].RAErrRad = (Rp - RA) * Math.Cos(DEC);
                CalStar[i].DecErrRad = Dp - DEC;

                if (CalStar[i].DistErrRad > MaxAll)
                    MaxAll = CalStar[i].DistErrRad;
                RmsAll += CalStar[i].DistErrRad * CalStar[i].DistErrRad;

                if (CalStar[i].Used)
                {
                    if (CalStar[i].DistErrRad > MaxUsed) MaxUsed = CalStar[i].DistErrRad;
                    RmsUsed += CalStar[i].DistErrRad * CalStar[i].DistErrRad;
                    Ucnt++;
                }

            }
            // RMS values stay 0 when there is nothing to average over.
            if (Ucnt > 0) RmsUsed = Math.Sqrt(RmsUsed / Ucnt);
            if (PointXP.NumCalStars > 0) RmsAll = Math.Sqrt(RmsAll / PointXP.NumCalStars);

            PointXP.MaxErrorRad = MaxUsed;
            PointXP.RMSErrorRad = RmsUsed;
            PointXP.MaxErrorAllRad = MaxAll;
            PointXP.RMSErrorAllRad = RmsAll;
        }

        /// <summary>
        /// Four-term variant of FindErrors. It fits only the encoder offsets and axis rotations
        /// (terms 0 to 3) against encoder vectors that already include all higher enabled error
        /// terms.
        /// </summary>
        private void FindOffsetAndPAErrors()
        {
            int i, j, k;
            double altenc, azenc, LST, RA, DEC;
            double Al, Az;
            int NP = NoOfTerms;
            int np = 4;    // ONLY 4 TERMS!  THIS IS WHAT MAKES THIS DIFFERENT!
            double[,] PMat = new double[NP, NP];
            double[,] Sigma1 = new double[np, np];
            double[] b = new double[NP];
            double[] X = new double[3];
            double[] Etemp = new double[3];
            Vect3 Q;
            double err;
            int l;

            int num = 0;
            for (i = 0; i < PointXP.NumCalStars; i++)
                if (CalStar[i].Used) num++;
            // Needs at least two used stars; otherwise MountErrors is left as it was.
            if (num < 2) return;

            // Zeroing terms 0 to 3 first means EnctoTwithErrors below applies only the higher
            // terms, so the residual reflects offsets and tilt alone.
            for (i = 0; i < 4; i++)
            {
                PointXP.MountErrors[i] = 0;
                b[i] = 0;
                for (j = 0; j < 4; j++)
                {
                    Sigma1[i, j] = 0;
                }
            }


            for (l = 0; l < PointXP.NumCalStars; l++)
            {
                if (CalStar[l].Used)
                {
                    altenc = CalStar[l].AltEnc;
                    azenc = CalStar[l].AzEnc;
                    LST = CalStar[l].LSTmark;
                    RA = CalStar[l].RA;
                    DEC = CalStar[l].Dec;





                    Q = CtoX(RA, DEC, LST);
                    Q = XtoT(Q);
                    X[0] = Q.X;
                    X[1] = Q.Y;
                    X[2] = Q.Z;

                    // Uses the error model with the UseError flags from the last Calibrate, and
                    // the current values of terms 4 and up.
                    Q = EnctoTwithErrors(altenc, azenc);
                    EnctoTAA(altenc, azenc, out Al, out Az);
                    Etemp[0] = Q.X; Etemp[1] = Q.Y; Etemp[2] = Q.Z;

                    PartialDerivatives(Al, Az, PMat);

                    for (k = 0; k < 3; k++)
                        for (i = 0; i < 4; i++)
                        {
                            // Residual sign is catalog minus model, the same direction as in
                            // FindErrors.
                            b[i] = b[i] + (X[k] - Etemp[k]) * PMat[k, i];
                            for (j = 0; j < 4; j++)
                                Sigma1[i, j] = Sigma1[i, j] + PMat[k, j] * PMat[k, i];
                        }

                }
            }

            // Solves the 4 x 4 system in place; only the first four entries of b matter.
            GJ(Sigma1, b, 4);

            err = 0;
            for (i = 0; i < 4; i++)
                for (j = 0; j < 4; j++)
                {
                    if (Math.Abs(Sigma1[i, j]) > err) err = Math.Abs(Sigma1[i, j]);
                }

            PointXP.Instability = err;

            // Only terms 0 to 3 are written, so the higher terms keep their previous fitted or
            // loaded values.
            for (i = 0; i < 4; i++)
            {
                //  Only do the first 4!
                PointXP.MountErrors[i] = b[i];
            }


        }
        /// <summary>
        /// Recalibrates only the encoder offsets and polar axis rotations, leaving terms 4 and up
        /// as they are. The order of steps matches Calibrate.
        /// </summary>
        internal void CalibrateOffsetAndPA()
        {
            int i;
            double altenc, azenc, LST, RA, DEC;
            double Al, Az;
            Vect3 X = new Vect3();


            double NCS = 0;
            for (i = 0; i < PointXP.NumCalStars; i++)
                if (CalStar[i].Used) NCS++;
            // With fewer than two used stars, the offsets and rotations are left alone. The later
            // fit then returns early, and the current MountErrors[2] and [3] are copied into
            // ErrorNorth and ErrorWest.
            if (NCS >= 2)
            {
                PointXP.ErrorWest = PointXP.ErrorNorth = 0;

                i = 0; while (!CalStar[i].Used && i<PointXP.NumCalStars) i++;

                altenc = CalStar[i].AltEnc;
                azenc = CalStar[i].AzEnc;
                LST = CalStar[i].LSTmark;
                RA = CalStar[i].RA;
                DEC = CalStar[i].Dec;




                // Same offset derivation as in Calibrate, using the first used star and its own
                // Tsign.
                X = CtoX(RA, DEC, LST);
                X = XtoT(X);
                XtoAltAz(X, GetTsignFromAltEnc(altenc), out Al, out Az);

                PointXP.AzEnc0 = azenc - -1.0 * Az; //SignTh;
                if (PointXP.AzEnc0 < 0) PointXP.AzEnc0 += OneTurn;
                if (PointXP.AzEnc0 > OneTurn) PointXP.AzEnc0 -= OneTurn;

                PointXP.AltEnc0 = altenc - (OneTurn / 4 - Al);
                if (PointXP.AltEnc0 < 0) PointXP.AltEnc0 += OneTurn;
                if (PointXP.AltEnc0 > OneTurn) PointXP.AltEnc0 -= OneTurn;
            }





            // Fits with zero rotations, adopts terms 2 and 3 as the rotations, then refits with
            // them in place.
            FindOffsetAndPAErrors();
            PointXP.ErrorNorth = PointXP.MountErrors[2];
            PointXP.ErrorWest = PointXP.MountErrors[3];

            FindOffsetAndPAErrors();

        }//;

        /// <summary>
        /// Scales P to unit length. A zero vector comes back unchanged rather than dividing by
        /// zero.
        /// </summary>
        internal Vect3 Normalize(Vect3 P)
        {
            double r;
            r = Math.Sqrt(P.X * P.X + P.Y * P.Y + P.Z * P.Z);
            if (r > 0)
            {
                P.X = P.X / r; P.Y = P.Y / r; P.Z = P.Z / r;
            }
            return P;
        }//;
        /// <summary>
        /// Rotation in the X-Z plane; a negative Alfa undoes it. Example: Alfa = π/2 takes (1, 0,
        /// 0) to (0, 0, -1).
        /// </summary>
        internal Vect3 RotAboutY(Vect3 P, double Alfa)
        {
            double PXR;
            PXR = P.X;
            P.X = PXR * Math.Cos(Alfa) + P.Z * Math.Sin(Alfa);
            P.Z = -PXR * Math.Sin(Alfa) + P.Z * Math.Cos(Alfa);
            return P;
        }//;
        /// <summary>
        /// Rotation in the Y-Z plane. Example: Alfa = π/2 takes (0, 1, 0) to (0, 0, -1).
        /// </summary>
        internal Vect3 RotAboutX(Vect3 P, double Alfa)
        {
            double PYR;
            PYR = P.Y;
            P.Y = PYR * Math.Cos(Alfa) + P.Z * Math.Sin(Alfa);
            P.Z = -PYR * Math.Sin(Alfa) + P.Z * Math.Cos(Alfa);
            return P;
        }//;
        /// <summary>
        /// Rotation in the X-Y plane, in the opposite sense to the two above. Example: Alfa = π/2
        /// takes (1, 0, 0) to (0, 1, 0).
        /// </summary>
        internal Vect3 RotAboutZ(Vect3 P, double Alfa)
        {
            double PXR;
            PXR = P.X;
            P.X = PXR * Math.Cos(Alfa) - P.Y * Math.Sin(Alfa);
            P.Y = PXR * Math.Sin(Alfa) + P.Y * Math.Cos(Alfa);
            return P;
        }//;

        /// <summary>
        /// Gauss-Jordan elimination with full pivoting on the top-left N x N block. On return Bm
        /// holds the solution of Am x = Bm and Am holds the inverse, so larger arrays such as 20 x
        /// 20 work with a smaller N. Returns false if any pivot was zero.
        /// </summary>
        internal bool GJ(double[,] Am, double[] Bm, int N)
        {
            //	USES Am(N,N), Bm(N)

            int[] icol = new int[N];
            int[] jrow = new int[N];
            int[] ipiv = new int[N];
            int i, j;
            int irow = 0;
            int icolx = 0;
            int jp, l, ll;
            double Amx, t, pivinv, dum;
            bool SingularMatrix = false;


            // ipiv marks columns already used as pivots; each column is pivoted once.
            for (j = 0; j < N; j++) ipiv[j] = 0;

            for (i = 0; i < N; i++)
            {
                Amx = 0;
                for (j = 0; j < N; j++)
                {
                    if (ipiv[j] != 1)
                    {
                        for (l = 0; l < N; l++)
                        {
                            if (ipiv[l] == 0)
                            {
                                // Searches every row and column not yet pivoted for the largest
                                // magnitude. Because of >=, an all-zero remainder still picks a
                                // position, and it then takes the zero-pivot path.
                                if (Math.Abs(Am[j, l]) >= Amx)
                                {
                                    Amx = Math.Abs(Am[j, l]);
                                    irow = j; icolx = l;
                                }
                            }
                        }
                    }

                }

                ipiv[icolx] = ipiv[icolx] + 1;

                // Moves the pivot onto the diagonal by swapping rows of Am and Bm; the swap is
                // recorded in jrow and icol so the columns can be restored at the end.
                if (irow != icolx)
                {
                    for (j = 0; j < N; j++)
                    {
                        t = Am[irow, j]; Am[irow, j] = Am[icolx, j]; Am[icolx, j] = t;
                    }

                    t = Bm[irow]; Bm[irow] = Bm[icolx]; Bm[icolx] = t;

                }



                jrow[i] = irow;
                icol[i] = icolx;



                // On a zero pivot, a reciprocal of 1E+12 lets elimination continue. The outputs
                // become very large and the singular flag is set.
                if (Am[icolx, icolx] != 0)
                {
                    pivinv = 1 / Am[icolx, icolx];
                }
                else
                {
                    SingularMatrix = true;
                    pivinv = 1E+12;
                }
                // Storing 1 before scaling the row makes this column build up the inverse in place
                // as elimination proceeds.
                Am[icolx, icolx] = 1;

                for (l = 0; l < N; l++)
                    Am[icolx, l] = Am[icolx, l] * pivinv;

                Bm[icolx] = Bm[icolx] * pivinv;


                // Clears the pivot column from every other row, applying the same row operation to
                // Bm.
                for (ll = 0; ll < N; ll++)
                {
                    if (ll != icolx)
                    {

                        dum = Am[ll, icolx];
                        Am[ll, icolx] = 0;

                        for (l = 0; l < N; l++)
                            Am[ll, l] = Am[ll, l] - Am[icolx, l] * dum;

                        Bm[ll] = Bm[ll] - Bm[icolx] * dum;

                    }

                }

            }

            // Undoes the recorded row swaps as column swaps in reverse order, so Am ends as the
            // inverse in the original ordering.
            for (l = N - 1; l >= 0; l--)
            {
                if (jrow[l] != icol[l])
                {
                    for (jp = 0; jp < N; jp++)
                    {
                        t = Am[jp, jrow[l]]; Am[jp, jrow[l]] = Am[jp, icol[l]]; Am[jp, icol[l]] = t;
                    }

                }

            }
            return !SingularMatrix;
        }//;

        // IO of POINT DATA
        internal void WritePXP(string fn)
        {
            Int32 i;

            // Writes a labelled text file; each value sits on its own line after its label, padded
            // with spaces. The label strings must match the keys ReadPXP searches for.
            StreamWriter ts = new StreamWriter(fn);

            try
            {
                ts.WriteLine("Number of Cal Stars:");
                ts.WriteLine(" " + PointXP.NumCalStars.ToString() + " ");
                ts.WriteLine("");

                DateTime z2000 = new DateTime(2000, 1, 1);
                DateTime nowDate = new DateTime();
                nowDate = System.DateTime.Now;

                for (i = 0; i < PointXP.NumCalStars; i++)
                {
                    ts.WriteLine("Cal Star " + (i + 1).ToString() + ":");
                    ts.WriteLine(CalStar[i].Name);

                    ts.WriteLine("RA, Dec:");


                    Coordinates c = new Coordinates();
                    c.HrAz = CalStar[i].RA;
                    c.DecAlt = CalStar[i].Dec;
                    // Coordinates are precessed from the current time to the epoch 2000 date
                    // before saving; ReadPXP precesses back from epoch 2000 to each star's
                    // recorded date.
                    MyUtils.MyUtil.Precess(c, c, nowDate, z2000);

                    ts.WriteLine(" " + c.HrAz.ToString() + " ");
                    ts.WriteLine(" " + c.DecAlt.ToString() + " ");
                    ts.WriteLine("AltEnc, AzEnc:");
                    ts.WriteLine(" " + CalStar[i].AltEnc.ToString() + " ");
                    ts.WriteLine(" " + CalStar[i].AzEnc.ToString() + " ");
                    ts.WriteLine("LST, JD:");
                    ts.WriteLine(" " + CalStar[i].LSTmark.ToString() + " ");
                    ts.WriteLine(" " + CalStar[i].JDmark.ToString() + " ");
                    ts.WriteLine("Time, Date:");
                    ts.WriteLine(CalStar[i].DateStr);
                    ts.WriteLine(CalStar[i].TimeStr);
                    ts.WriteLine("");



                }
                ts.WriteLine("Latitude, Longitude, TimeZone, DST:");
                // Angles are kept in radians internally and saved in degrees.
                ts.WriteLine(" " + (PointXP.Latitude * 57.29577951308).ToString() + " ");
                ts.WriteLine(" " + (PointXP.Longitude * 57.29577951308).ToString() + " ");
                ts.WriteLine(" " + (PointXP.TimeZone).ToString() + " ");
                int daylight;
                daylight = 0;
                if (PointXP.DST) daylight++;
                ts.WriteLine(" " + (daylight).ToString() + " ");
                ts.WriteLine("");


                // Encoder values are saved in radians with OneTurn as the counts per turn, so
                // ReadPXP's scaling by value / counts × OneTurn returns them unchanged.
                ts.WriteLine("CW Azimuth, MaxAzCounts:");
                ts.WriteLine("True");
                ts.WriteLine(" " + OneTurn.ToString() + " ");
                ts.WriteLine("");


                ts.WriteLine("Altitude Up, MaxAltCounts:");
                ts.WriteLine("True");
                ts.WriteLine(" " + OneTurn.ToString() + " ");
                ts.WriteLine("");


                ts.WriteLine("IsAltAz, IsGEM:");
                ts.WriteLine(PointXP.IsAltAz.ToString());
                ts.WriteLine(PointXP.IsGEM.ToString());
                ts.WriteLine("");


                ts.WriteLine("Temperature, Pressure:");
                ts.WriteLine(" " + PointXP.Temperature.ToString() + " ");
                ts.WriteLine(" " + PointXP.Pressure.ToString() + " ");

                // Packs the twelve optional term flags as a bitmask; Enables2Int gives the bit
                // order.
                int j = Enables2Int();
                ts.WriteLine("Enables:");
                ts.WriteLine(" " + j.ToString());

                ts.WriteLine("IsAltAlt:");
                ts.WriteLine(" " + PointXP.IsAltAlt.ToString());

                ts.Close();
            }
            catch
            {
                if (ts != null) ts.Close();
            }
        } //;

        /// <summary>
        /// Hours to add to local time to get UTC, from the hour fields of UtcNow and Now, plus one
        /// while daylight saving is active, wrapped into [-12, 12]. Example: UTC 14, local 9 with
        /// daylight saving gives 5 + 1 = 6. Minutes are not compared.
        /// </summary>
        internal static int GetCurrentTimeZone()
        {
            DateTime u;
            u = new DateTime();
            u = System.DateTime.UtcNow;

            DateTime l;
            l = new DateTime();
            l = System.DateTime.Now;
            int uTZ = u.Hour - l.Hour;
            bool DLC = GetDaylightSavings();
            if (DLC) uTZ++;
            // Wrapping handles days where UTC and local time fall on different dates. Example: UTC
            // 1 and local 20 give -19, which becomes 5.
            if (uTZ > 12) uTZ -= 24;
            if (uTZ < -12) uTZ += 24;
            return uTZ;
        } //;
        /// <summary>
        /// True when now lies strictly between this year's daylight saving start and end, as
        /// reported by the current system time zone.
        /// </summary>
        internal static bool GetDaylightSavings()
        {
            DateTime start;
            start = new DateTime();
            DateTime end;
            end = new DateTime();
            TimeZone tz = TimeZone.CurrentTimeZone;
            System.Globalization.DaylightTime d = tz.GetDaylightChanges(System.DateTime.Now.Year);
            start = d.Start;
            end = d.End;
            bool DaylightSavings = (System.DateTime.Now > start && System.DateTime.Now < end);
            return DaylightSavings;
        }//;

        internal void ClearStars()
        {
            if (cfg == null) return;

            // ******************* CLEARS EVERYTHING ****************************

            for (int i = 0; i < 205; i++) ClearCalStar(i);
            // Resets every slot, then reloads site conditions, mount type and location from the
            // configuration and zeroes the fitted model. It does nothing when no configuration was
            // given.
            PointXP.Pressure = cfg.SitePressure;
            PointXP.Temperature = cfg.SiteTemperature;

            // The six flags set here are bits 0 to 5 of the enable mask, value 63, which ReadPXP
            // also uses as its fallback.
            PointXP.EnableCone=true;     //Collimation
            PointXP.EnableHub=true;
            PointXP.EnableDecDroop=true;
            PointXP.EnableRADroop=true;
            PointXP.EnableDec1=true;     //Tube is not parallel with DEC axis
            PointXP.EnableRA1=true;      //Tube is not parallel with RA axis

            PointXP.EnableDDCP=false;
            PointXP.EnableDDSP=false;
            PointXP.EnableAltSin2=false;
            PointXP.EnableAltCos2=false;
            PointXP.EnableAltSin3=false;
            PointXP.EnableAltCos3=false;

            // Alignment mode 0 means alt-az, 2 means GEM and 3 means alt-alt. Any other value
            // leaves all three flags false, so TtoX tilts by the site colatitude.
            PointXP.IsAltAz = cfg.AlignmentMode == 0;
            PointXP.IsGEM = cfg.AlignmentMode == 2;
            PointXP.IsAltAlt = cfg.AlignmentMode == 3;

            PointXP.AzEnc0 = 0;
            PointXP.AltEnc0 = 0;

            // Degrees to radians. The longitude sign is flipped, and WritePXP saves the flipped
            // value.
            PointXP.Latitude = cfg.SiteLatitude * 0.01745329251994;
            PointXP.Longitude = cfg.SiteLongitude * 0.01745329251994;
            PointXP.Longitude = -PointXP.Longitude;


            PointXP.DST = GetDaylightSavings();
            PointXP.TimeZone = GetCurrentTimeZone();
            PointXP.ErrorNorth = 0;
            PointXP.ErrorWest = 0;

            // Sixteen terms match the columns PartialDerivatives fills.
            PointXP.MaxErrorTerms = 16;
            PointXP.Instability = 0;
            PointXP.NumCalStars = 0;
            PointXP.MaxErrorRad = 0; PointXP.RMSErrorRad = 0; PointXP.MaxErrorAllRad = 0; PointXP.RMSErrorAllRad = 0;

            PointXP.PolarAlignActive = false;
            for (int i = 0; i < NoOfTerms; i++)
            {
                PointXP.MountErrors[i] = 0;
            }

        }

        /// <summary>
        /// Removes slot w by shifting every later slot down one and clearing slot 204. Example:
        /// deleting slot 2 of 5 moves slots 3 and 4 into 2 and 3, and the count becomes 4.
        /// </summary>
        internal void DeleteCalStar(int w)
        {
            int i;
            for (i = w; i < 204; i++)
            {
                CalStar[i] = CalStar[i + 1];
            }

            // After the loop i is 204 (or w when w is larger), so the freed last slot is cleared.
            ClearCalStar(i);
            if (PointXP.NumCalStars > 0) PointXP.NumCalStars--;
        }

        /// <summary>
        /// Appends a star at index NumCalStars, marks it Used, and stamps it with the local time.
        /// </summary>
        internal void AddStar(string Name, double RA, double Dec, double Al, double Az, double lst, double JD)
        {
            Changed = true;
            // Names shorter than three characters are replaced by a name that MyUtil looks up from
            // the coordinates.
            if (Name.Length<3)
            {
                Coordinates tracking = new Coordinates();
                tracking.HrAz = RA;
                tracking.DecAlt = Dec;
                Name = MyUtils.MyUtil.GetStarName("", tracking, 0);
            }
            int i = PointXP.NumCalStars;
            // When all 205 slots are full, it returns without storing anything; Changed has
            // already been set.
            if (PointXP.NumCalStars < 205)
                PointXP.NumCalStars++;
            else
                return;

            CalStar[i].Name = Name;
            CalStar[i].Used = true;
            CalStar[i].AzEnc = Az;
            CalStar[i].AltEnc = Al;
            CalStar[i].RA = RA;
            CalStar[i].Dec = Dec;
            CalStar[i].LSTmark = lst;
            CalStar[i].JDmark = JD;

            DateTime nowDate;
            nowDate = new DateTime();
            nowDate = System.DateTime.Now;
            string day;
            string month;
            string year;
            string hour;
            string min;
            string sec;

            day = nowDate.Day.ToString();
            if (day.Length < 2) day = "0" + day;
            month = nowDate.Month.ToString();
            if (month.Length < 2) month = "0" + month;
            year = nowDate.Year.ToString();

            hour = nowDate.Hour.ToString();
            if (hour.Length < 2) hour = "0" + hour;
            min = nowDate.Minute.ToString();
            if (min.Length < 2) min = "0" + min;
            sec = nowDate.Second.ToString();
            if (sec.Length < 2) sec = "0" + sec;


            // Zero-padded fields. Example: 7:05:09 becomes "07:05:09"; the date is stored year
            // first, then month, then day.
            CalStar[i].TimeStr = hour + ":" + min + ":" + sec;
            CalStar[i].DateStr = year + "/" + month + "/" + day;
            CalStar[i].DistErrRad = 0; CalStar[i].RAErrRad = 0; CalStar[i].DecErrRad = 0;
        }
        /// <summary>
        /// Overwrites slot w in place with the same handling as AddStar. NumCalStars is not
        /// changed, and w at or above 205 is ignored.
        /// </summary>
        internal void UpdateStar(int w, string Name, double RA, double Dec, double Al, double Az, double lst, double JD)
        {
            Changed = true;
            if (Name.Length < 3)
            {
                Coordinates tracking = new Coordinates();
                tracking.HrAz = RA;
                tracking.DecAlt = Dec;
                Name = MyUtils.MyUtil.GetStarName("", tracking, 0);
            }
            if (w >= 205) return;
            CalStar[w].Name = Name;
            CalStar[w].Used = true;
            CalStar[w].AzEnc = Az;
            CalStar[w].AltEnc = Al;
            CalStar[w].RA = RA;
            CalStar[w].Dec = Dec;
            CalStar[w].LSTmark = lst;
            CalStar[w].JDmark = JD;

            DateTime nowDate;
            nowDate = new DateTime();
            nowDate = System.DateTime.Now;
            string day;
            string month;
            string year;
            string hour;
            string min;
            string sec;

            day = nowDate.Day.ToString();
            if (day.Length < 2) day = "0" + day;
            month = nowDate.Month.ToString();
            if (month.Length < 2) month = "0" + month;
            year = nowDate.Year.ToString();

            hour = nowDate.Hour.ToString();
            if (hour.Length < 2) hour = "0" + hour;
            min = nowDate.Minute.ToString();
            if (min.Length < 2) min = "0" + min;
            sec = nowDate.Second.ToString();
            if (sec.Length < 2) sec = "0" + sec;


            CalStar[w].TimeStr = hour + ":" + min + ":" + sec;
            CalStar[w].DateStr = year + "/" + month + "/" + day;
            CalStar[w].DistErrRad = 0; CalStar[w].RAErrRad = 0; CalStar[w].DecErrRad = 0;
        }
        /// <summary>
        /// Resets a slot to empty and not Used, so fits and counts skip it.
        /// </summary>
        internal void ClearCalStar(int w)
        {
            CalStar[w].Name = "";
            CalStar[w].Used = false;
            CalStar[w].AzEnc = 0;
            CalStar[w].AltEnc = 0;
            CalStar[w].RA = 0;
            CalStar[w].Dec = 0;
            CalStar[w].LSTmark = 0;
            CalStar[w].TimeStr = "";
            CalStar[w].DateStr = "";
            CalStar[w].DistErrRad = 0; CalStar[w].RAErrRad = 0; CalStar[w].DecErrRad = 0;
        }
        /// <summary>
        /// Loads fitted values saved in the configuration; a value of -1 means not saved and leaves
        /// the current value. The enable mask is read last and without that check.
        /// </summary>
        internal void PXPErrorsFromConfig()
        {
            if (cfg == null) return;
            //  Read the errors from the Config system
            if (cfg.PXPEncOffAl != -1) PointXP.AltEnc0 = cfg.PXPEncOffAl;
            if (cfg.PXPEncOffAz != -1) PointXP.AzEnc0 = cfg.PXPEncOffAz;
            if (cfg.PXPErrCone != -1) PointXP.MountErrors[4] = cfg.PXPErrCone;
            if (cfg.PXPErrHub  != -1) PointXP.MountErrors[7] = cfg.PXPErrHub;
            if (cfg.PXPErrDecImbalance  != -1) PointXP.MountErrors[5] =  cfg.PXPErrDecImbalance;
            if (cfg.PXPErrRAImbalance  != -1) PointXP.MountErrors[6] = cfg.PXPErrRAImbalance;
            if (cfg.PXPErrDecTransverse  != -1) PointXP.MountErrors[8] = cfg.PXPErrDecTransverse;
            if (cfg.PXPErrRATransverse != -1) PointXP.MountErrors[9] = cfg.PXPErrRATransverse;

            if (cfg.PXPerrDroopCos !=-1) PointXP.MountErrors[10] = cfg.PXPerrDroopCos;
            if (cfg.PXPerrDroopSin  !=-1) PointXP.MountErrors[11] = cfg.PXPerrDroopSin;

            // Terms 2 and 3 also set the axis rotations, since the fit puts these two terms into
            // ErrorNorth and ErrorWest.
            if (cfg.PXPErrNorth  !=-1) PointXP.MountErrors[2] = PointXP.ErrorNorth = cfg.PXPErrNorth;
            if (cfg.PXPErrWest  !=-1) PointXP.MountErrors[3] = PointXP.ErrorWest = cfg.PXPErrWest;

            if (cfg.PXPAltSin2 != -1) PointXP.MountErrors[12] = cfg.PXPAltSin2;
            if (cfg.PXPAltCos2 !=-1) PointXP.MountErrors[13] = cfg.PXPAltCos2;
            if (cfg.PXPAltSin3 != -1) PointXP.MountErrors[14] = cfg.PXPAltSin3;
            if (cfg.PXPAltCos3 != -1) PointXP.MountErrors[15] = cfg.PXPAltCos3;

            // These run after the north and west lines, so a saved PXPTerms2 or PXPTerms3 wins for
            // MountErrors[2] and [3], while the rotations keep the values set above.
            if (cfg.PXPTerms0 != -1) PointXP.MountErrors[0] = cfg.PXPTerms0;
            if (cfg.PXPTerms1 != -1) PointXP.MountErrors[1] = cfg.PXPTerms1;
            if (cfg.PXPTerms2 != -1) PointXP.MountErrors[2] = cfg.PXPTerms2;
            if (cfg.PXPTerms3 != -1) PointXP.MountErrors[3] = cfg.PXPTerms3;

            int dw = cfg.PXPEncMountErrors;
            Int2Enables(dw);
        }

        /// <summary>
        /// Mirror of PXPErrorsFromConfig: copies offsets, rotations, terms and the enable mask into
        /// the configuration and saves it. cfg must be non-null. Returns the mask.
        /// </summary>
        internal int WritePXP2Config()
        {
            cfg.PXPEncOffAl = PointXP.AltEnc0;
            cfg.PXPEncOffAz = PointXP.AzEnc0;
            cfg.PXPErrCone = PointXP.MountErrors[4];
            cfg.PXPErrHub =  PointXP.MountErrors[7];
            cfg.PXPErrDecImbalance = PointXP.MountErrors[5];
            cfg.PXPErrRAImbalance  = PointXP.MountErrors[6];
            cfg.PXPErrDecTransverse = PointXP.MountErrors[8];
            cfg.PXPErrRATransverse = PointXP.MountErrors[9];
            cfg.PXPerrDroopCos = PointXP.MountErrors[10];
            cfg.PXPerrDroopSin = PointXP.MountErrors[11];
            cfg.PXPAltSin2 = PointXP.MountErrors[12];
            cfg.PXPAltCos2 = PointXP.MountErrors[13];
            cfg.PXPAltSin3 = PointXP.MountErrors[14];
            cfg.PXPAltCos3 = PointXP.MountErrors[15];

            cfg.PXPErrNorth = PointXP.ErrorNorth;
            cfg.PXPErrWest = PointXP.ErrorWest;
            cfg.PXPAltSin2 = PointXP.MountErrors[12];
            cfg.PXPTerms0 = PointXP.MountErrors[0];

            cfg.PXPTerms1 = PointXP.MountErrors[1];
            cfg.PXPTerms2 = PointXP.MountErrors[2];
            cfg.PXPTerms3 = PointXP.MountErrors[3];

            int dw = Enables2Int();
            cfg.PXPEncMountErrors = dw;

            cfg.WriteConfig();
            return dw;

        }//;
        /// <summary>
        /// Bits 0 to 5 are cone, hub, Dec droop, RA droop, Dec1 and RA1, which drive UseError 4, 7,
        /// 5, 6, 8 and 9. Bits 6 to 11 drive UseError 10 to 15. dw starts at 0, so the else
        /// branches leave it unchanged.
        /// </summary>
        internal int Enables2Int()
        {
            int dw = 0;
            if (PointXP.EnableCone) dw |= 1<<0;
            else dw &= ~(1 << 0);
            if (PointXP.EnableHub)      dw |= 1 << 1;
            else dw &= ~(1 << 1);
            if (PointXP.EnableDecDroop) dw |= 1 << 2;
            else dw &= ~(1 << 2);
            if (PointXP.EnableRADroop) dw |= 1 << 3;
            else dw &= ~(1 << 3);
            if (PointXP.EnableDec1)     dw |= 1 << 4;
            else dw &= ~(1 << 4);
            if (PointXP.EnableRA1)      dw |= 1 << 5;
            else dw &= ~(1 << 5);

            if (PointXP.EnableDDCP)     dw |= 1 << 6;
            else dw &= ~(1 << 6);
            if (PointXP.EnableDDSP)     dw |= 1 << 7;
            else dw &= ~(1 << 7);
            if (PointXP.EnableAltSin2)  dw |= 1 << 8;
            else dw &= ~(1 << 8);
            if (PointXP.EnableAltCos2)  dw |= 1 << 9;
            else dw &= ~(1 << 9);
            if (PointXP.EnableAltSin3)  dw |= 1 << 10;
            else dw &= ~(1 << 10);
            if (PointXP.EnableAltCos3)  dw |= 1 << 11;
            else dw &= ~(1 << 11);
            return dw;

        }//;
        /// <summary>
        /// Exact inverse of Enables2Int. Example: 63 turns on the six flags in bits 0 to 5 and
        /// turns off the six harmonic and droop flags.
        /// </summary>
        internal void Int2Enables(int i)
        {
            PointXP.EnableCone     = (i &  (1 <<  0)) != 0;
            PointXP.EnableHub      = (i &  (1 <<  1)) != 0;
            PointXP.EnableDecDroop = (i &  (1 <<  2)) != 0;
            PointXP.EnableRADroop  = (i &  (1 <<  3)) != 0;
            PointXP.EnableDec1     = (i &  (1 <<  4)) != 0;
            PointXP.EnableRA1      = (i &  (1 <<  5)) != 0;

            PointXP.EnableDDCP     = (i &  (1 <<  6)) != 0;
            PointXP.EnableDDSP     = (i &  (1 <<  7)) != 0;
            PointXP.EnableAltSin2  = (i &  (1 <<  8)) != 0;
            PointXP.EnableAltCos2  = (i &  (1 <<  9)) != 0;
            PointXP.EnableAltSin3  = (i &  (1 << 10)) != 0;
            PointXP.EnableAltCos3  = (i &  (1 << 11)) != 0;
        }

        /// <summary>
        /// Loads a file written by WritePXP. Values are fetched by their label text through MyUtil
        /// rather than by position. DoAll also replaces the site and mount settings; otherwise only
        /// the star slots are replaced. A missing file changes nothing.
        /// </summary>
        internal void ReadPXP(string fn, bool DoAll)
        {
            if (!System.IO.File.Exists(fn)) return;
            Int32 i;


            StreamReader tr = new StreamReader(fn);


            Int32 Nx;
            double SE, SA, SW;
            bool HD, IA, IG;
            double Sw, Sn;
            double Tl;
            double pr;
            Int32 e;

            int Nyear = 2006;
            int Nm = 1; int Nd = 1; int Nh = 1; int Nmin = 1; int Ns = 1;

            Int32 DST;


            // DoAll runs a full ClearStars, while the other path clears only the star slots and
            // keeps everything else.
            if (DoAll)
                ClearStars();
            else
            {
                for (i = 0; i < 205; i++)
                    ClearCalStar(i);
            }


            try
            {
                i = 0;
                // We use the MyUtils GetNextValueFromFile, since it doesn't care where
                // each value is in the file, its just based on the string preceding it, and is much more robust

                Nx = (int)MyUtils.MyUtil.GetNextValueFromFile(fn, "Number of Cal Stars", 1);
                Tl = MyUtils.MyUtil.GetNextValueFromFile(fn, "Temperature", 1);
                pr = MyUtils.MyUtil.GetNextValueFromFile(fn, "Pressure", 2);
                // A missing or failing Enables entry falls back to 63, the six default terms; a
                // negative value leaves the flags as they were.
                try
                {
                    e = (int)MyUtils.MyUtil.GetNextValueFromFile(fn, "Enables", 1);
                    if (e >= 0) Int2Enables(e);
                }
                catch
                {
                    Int2Enables(63);
                }

                SE = MyUtils.MyUtil.GetNextValueFromFile(fn, "Latitude, Longitude, TimeZone", 1);
                SA = MyUtils.MyUtil.GetNextValueFromFile(fn, "Latitude, Longitude, TimeZone", 2);
                // A timezone below -24, or one that fails to read, is replaced by the value
                // computed from this computer's clock.
                try
                {
                    SW = MyUtils.MyUtil.GetNextValueFromFile(fn, "Latitude, Longitude, TimeZone", 3);
                    if (SW < -24)
                    {
                        //'  TimeZone not on file. Calculate it from the PC!
                        SW = PointXPByCyreren.GetCurrentTimeZone();
                    }
                }
                catch
                {
                    SW = PointXPByCyreren.GetCurrentTimeZone();
                }
                try
                {
                    DST = (int)MyUtils.MyUtil.GetNextValueFromFile(fn, "Latitude, Longitude, TimeZone", 4);
                }
                catch
                {
                    if (PointXPByCyreren.GetDaylightSavings())
                        DST = 1;
                    else
                        DST = 0;
                }
                // A negative DST entry is likewise replaced by the computer's current daylight
                // saving state.
                if (DST < 0) if (PointXPByCyreren.GetDaylightSavings()) DST = 1; else DST = 0;

                // Counts per full turn for each encoder, used below to turn file encoder values
                // into radians.
                Sw = MyUtils.MyUtil.GetNextValueFromFile(fn, "MaxAzCounts", 2);
                Sn = MyUtils.MyUtil.GetNextValueFromFile(fn, "MaxAltCounts", 2);

                HD = MyUtils.MyUtil.GetNextValueFromFile(fn, "IsAltAz", 1) == 1;
                IA = MyUtils.MyUtil.GetNextValueFromFile(fn, "IsAltAz", 2) == 1;
                try
                {
                    IG = MyUtils.MyUtil.GetNextValueFromFile(fn, "IsAltAlt", 1) == 1;
                }
                catch
                {
                    IG = false;
                }
                string AzOrPhim;
                AzOrPhim = "AltEnc, AzEnc";
                // Files that use the ThetaEnc label get that key instead of AltEnc for the encoder
                // lines.
                if (MyUtils.MyUtil.IsStringInFile(fn, "ThetaEnc,")) AzOrPhim = "ThetaEnc, PhiEnc";

                for (i = 0; i < Nx; i++)
                {
                    //  Find the data in the following order:
                    //  Name
                    //  RA,Dec
                    //  AltEnc,AzEnc
                    //  LST,JD
                    // Time,Date

                    string recN, recR, recA, recL, recT;
                    recN = "Cal Star " + (i + 1).ToString();
                    recR = "RA, Dec";
                    recA = AzOrPhim;
                    recL = "LST, JD";
                    recT = "Time, Date";


                    string StarName = MyUtils.MyUtil.GetNextStringFromFile(fn, recN, 1);
                    if (StarName.Length > 0) CalStar[i].Name = StarName;
                    else CalStar[i].Name = "NoName";


                    int IsHMS;
                    double Junk;
                    Junk = MyUtils.MyUtil.GetNextNextValueFromFile(fn, recN, recR, 1, out IsHMS);

                    CalStar[i].RA = Junk * 1;

                    Junk = MyUtils.MyUtil.GetNextNextValueFromFile(fn, recN, recR, 2, out IsHMS);

                    CalStar[i].Dec = Junk * 1;

                    // We have already studied the file to see whether AltEnc or ThetaEnc are used
                    Junk = MyUtils.MyUtil.GetNextNextValueFromFile(fn, recN, recA, 1, out IsHMS);
                    // Example: a value of 1000 with 4000 counts per turn becomes a quarter turn,
                    // π/2.
                    Junk = (Junk / Sn) * OneTurn;
                    CalStar[i].AltEnc = Junk; 

                    Junk = MyUtils.MyUtil.GetNextNextValueFromFile(fn, recN, recA, 2, out IsHMS);
                    Junk = (Junk / Sw) * OneTurn;
                    CalStar[i].AzEnc = Junk;

                    Junk = MyUtils.MyUtil.GetNextNextValueFromFile(fn, recN, recL, 1, out IsHMS);
                    // LSTOffset shifts every loaded sidereal time by the same amount.
                    Junk += LSTOffset;
                    CalStar[i].LSTmark = Junk * 1;

                    double Junk2;
                    Junk2 = MyUtils.MyUtil.GetNextNextValueFromFile(fn, recN, recL, 2, out IsHMS);

                    CalStar[i].JDmark = Junk2;

                    Coordinates c = new Coordinates();
                    c.HrAz = CalStar[i].RA;
                    c.DecAlt = CalStar[i].Dec;


                    //  Get date and time to start with, then precess RA and DEC
                    DateTime calDate;
                    calDate = new DateTime();


                    string DateStringPXP = MyUtils.MyUtil.GetNextNextStringFromFile(fn, recN, recT, 1);		//  Date
                    string TimeStringPXP = MyUtils.MyUtil.GetNextNextStringFromFile(fn, recN, recT, 2);			//  TIME


                    if (TimeStringPXP.Length < 1) TimeStringPXP = "00:00:00";
                    if (DateStringPXP.Length < 1) DateStringPXP = "1999/02/03";
                    // Dates and times are split on '/', ':' and space; the first three date fields
                    // are taken as month, day and year.
                    string sep = "/: ";
                    char[] sepArray = sep.ToCharArray();
                    string[] TimeArray = DateStringPXP.Split(sepArray);
                    string[] TimeArray2 = TimeStringPXP.Split(sepArray);
                    if ((TimeArray.Length > 2) && (TimeArray2.Length > 2))
                    {
                        try
                        {
                            Nm = Convert.ToInt32(TimeArray[0]);
                            Nd = Convert.ToInt32(TimeArray[1]);
                            Nyear = Convert.ToInt32(TimeArray[2]);
                            Nh = Convert.ToInt32(TimeArray2[0]);
                            Nmin = Convert.ToInt32(TimeArray2[1]);
                            Ns = Convert.ToInt32(TimeArray2[2]);

                            // A fourth time field containing PM adds 12 hours, capped at 23.
                            // Example: "08:15:00 PM" gives hour 20, and "12:30:00 PM" gives 23.
                            if (TimeArray2.Length > 3)
                            {
                                if (TimeArray2[3].IndexOf("PM") >= 0)
                                {
                                    Nh += 12;
                                    if (Nh >= 24) Nh = 23;
                                }

                            }

                            DateTime dt = new DateTime(Nyear, Nm, Nd, Nh, Nmin, Ns);
                            calDate = dt;
                        }
                        catch
                        {
                            calDate = System.DateTime.Now;

                        }
                    }
                    else
                    {
                        calDate = System.DateTime.Now;
                    }

                    CalStar[i].DateStr = DateStringPXP;
                    CalStar[i].TimeStr = TimeStringPXP;

                    DateTime z2000 = new DateTime(2000, 1, 1);
                    // Precesses the saved epoch 2000 coordinates to the star's recorded date, or
                    // to now when the date could not be parsed.
                    MyUtils.MyUtil.Precess(c, c, z2000, calDate);
                    CalStar[i].RA = c.HrAz;
                    CalStar[i].Dec = c.DecAlt;

                    CalStar[i].Used = true;

                    // Assigned inside the loop, so the count changes only when the file lists at
                    // least one star.
                    PointXP.NumCalStars = Nx;
                }


                tr.Close();

                // The file holds the longitude with its sign already flipped, as WritePXP saved
                // it, so it is only converted to radians here.
                if (DoAll)
                {
                    PointXP.Latitude = SE * 0.01745329251994;
                    PointXP.Longitude = SA * 0.01745329251994;
                    PointXP.TimeZone = SW;

                    PointXP.Temperature = Tl;
                    PointXP.Pressure = pr;
                    PointXP.IsAltAz = HD;
                    PointXP.IsGEM = IA;
                    PointXP.IsAltAlt = IG;
                    PointXP.DST = (DST != 0);
                }

                return;
            }
            catch
            {
                // On any read failure, stars loaded before the failure stay in place and the user
                // is shown a message box.
                if (tr != null) tr.Close();
                MyUtils.MyUtil.MessageBoxShow("Couldn't read " + fn + ", a PointXP file! Must be messed up!", "", 8);
                return;
            }


        } //;


    }

}
