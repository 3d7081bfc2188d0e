using MyUtils;

namespace ConfigCntrl
{
    partial class Config
    {
        /// <summary>
        /// Values of AlignmentMode: a pole-aligned mount is the German equatorial, whose pier side
        /// matters.
        /// </summary>
        internal enum AlignmentTypes
        {
            Alt = CNST.AltAz,
            EqAlignNonPole = CNST.Equatorial,
            EqAlignPole = CNST.GEM
        }

        internal enum Opt2Mask
        {
            HorizonFileLowCal = CNST.UseCymeRaHRZ
        }

        /// <summary>
        /// Process priority bits of Option2Bits.
        /// </summary>
        internal enum Opt2Bits : uint
        {
            TPK_PROCESS_REAL_TIME = CNST.PriorityHigh,
            TPK_PROCESS_NORMAL = CNST.PriorityAboveNormal
        }
    }
}
