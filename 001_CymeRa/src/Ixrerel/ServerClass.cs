using System;
using System.Windows.Forms;
using ZedGraph;
using Utils2;
using Ixrerel;

namespace Ixrerel
{
    /// <summary>
    /// One calibration reading pairs raw mount encoder angles with the star's catalog position, so
    /// the pointing model can fit the difference.
    /// </summary>
    internal struct CalStarType
    {
        internal string Name;		// Name of the observed position
        internal bool Used;		// Use it to calculate the corrections?
        /// <summary>
        /// Raw readings are kept so the model can be refitted with different error terms without
        /// stale corrections.
        /// </summary>
        internal double AltEnc;	// The observed Alt mount encoder's reading when this
        //		star position was observed. These are "raw" readings, 
        //		not corrected for mount flexure, etc.
        internal double AzEnc;	// The observed Az mount encoder's reading when this
        //		star position was observed
        internal double RA;		// The current J2000 position of the star (hours)
        internal double Dec;	// The current J2000 position of the star  (degs)

        internal double LSTmark;	// LST when the star image is marked for this cal star
        internal double JDmark;	// JD when the star image is marked for this cal star
        internal string TimeStr;	// Time when this star reading was marked. Used for displaying the list
        internal string DateStr;	// Date when this star reading was marked. Used for displaying the list
        /// <summary>
        /// These three are outputs of BuildPointingModel, in radians, and hold meaning only after a
        /// fit.
        /// </summary>
        internal double DistErrRad; // For BuildPointingModel, the angular distance from marked star to star

        internal double RAErrRad; // For BuildPointingModel, the angular RA diff from marked star to star
        internal double DecErrRad; // For BuildPointingModel, the angular Dec diff from marked star to star
    }

    internal struct PECTable
    {
        internal bool InUse;		// Do we do PEC for this motor and axis?
        /// <summary>
        /// Null until the table is loaded; check InUse before indexing.
        /// </summary>
        internal double[] PTable;
    }

    internal struct PointType
    {
        internal bool EnableCone, EnableHub, EnableDecDroop, EnableRADroop;
        internal bool EnableDec1, EnableRA1, EnableDDCP, EnableDDSP;
        internal bool EnableAltSin2, EnableAltCos2, EnableAltSin3, EnableAltCos3;
        internal bool IsAltAz;	// Otherwise, isEquatorial
        internal bool IsGEM;
        /// <summary>
        /// Encoder readings are in the same angular units as AltEnc and AzEnc of the calibration
        /// stars.
        /// </summary>
        internal double AzEnc0, AltEnc0;// Alt, Az encoders after AzRef, AltRef subtracted
        internal double ErrorNorth;	// Error in camera alignment (degrees)
        internal double ErrorWest;	// Error in camera alignment (degrees)
        internal bool DST;
        internal double TimeZone;
        internal double Longitude;
        internal double Latitude;
        /// <summary>
        /// UseError and MountErrors are indexed by error term and need at least MaxErrorTerms
        /// entries.
        /// </summary>
        internal int MaxErrorTerms;
        internal bool[] UseError;
        internal double[] MountErrors;
        internal double Instability;		// arcsec rms mount instability
        internal int NumCalStars;			// How many stars used in the fit
        internal double MaxErrorRad;		// Largest star error (from fit)
        internal double RMSErrorRad;		// RMS star error (from fit)
        /// <summary>
        /// The All values also include stars excluded from the fit, so they can exceed MaxErrorRad
        /// and RMSErrorRad.
        /// </summary>
        internal double MaxErrorAllRad;		// Largest star error (used or not)
        internal double RMSErrorAllRad;		// RMS star error (used or not)
        internal double Pressure;		//  For the correction for refraction
        internal double Temperature;	//  to J2000
        internal bool PolarAlignActive;	// Do we use the PolarAlign corrections?
    }

    // Vector of three doubles, X, Y, Z. Used for encoders, direction cosine vecs
    // and sundry other uses.
    internal struct Vect3
    {
        /// <summary>
        /// As a direction cosine vector it should have unit length, for example (0, 0, 1).
        /// </summary>
        internal double X, Y, Z;
    }
}
