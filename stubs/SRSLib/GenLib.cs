// Stand-in for SRSLib.dll (the outside plate-solve library, not to be had): the small members
// that the program uses besides MatchLib.
namespace SRSLib
{
    public static class GenLib
    {
        /// <summary>Set by the caller; MatchLib then names solve-field without ".exe".</summary>
        public static bool IsLinux = true;
    }

    public static class PXPLib
    {
        /// <summary>Mount kinds with the values of Config.AlignmentMode (0 alt-az, 1 fork
        /// equatorial, 2 German equatorial, 3 alt-alt), as the program maps them one to one.</summary>
        public enum MountType { mtAltAzm = 0, mtEquatorial = 1, mtGEM = 2, mtAltAlt = 3 }
    }
}
