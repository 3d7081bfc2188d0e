/*
 * COM enumeration of seven histogram types, numbered 0 to 6, ending with a user-defined option.
 */
using System.Runtime.InteropServices;

namespace MaxIm
{
   [Guid("3262589A-55EE-496F-B502-FF2D554B81B2")]
   public enum HistogramType
   {
     mxUniformHS = 0,
     mxExponentialHS = 1,
     mxLogNormalHS = 2,
     mxGaussianHS = 3,
     mxRayleighHS = 4,
     mxStraightLineHS = 5,
     mxUserDefinedHS = 6
   }
}
