namespace CymeRa
{
    internal partial class SetupDia
    {
        /// <summary>
        /// Bit numbers in Config.OptionBits, used as 1 &lt;&lt; (int)X. They are the bits that
        /// UpdateCheckBoxes reads back (the masks of MyUtils.CNST); the Al pot is POTAZ_ENABLED + 1.
        /// </summary>
        internal enum OPTIONBITS
        {
            AUTOGEMFLIP = 7,
            REFRACTION_OFF = 8,
            LOCKDEC = 9,
            AUTOTRACK = 10,
            TRACKENDGEMFLIP = 11,
            ALLRED = 12,
            DEBUGMODE = 13,
            MUTE = 15,
            RATES_MODIFY_RADEC = 16,
            IGNORE_SCOPE_ENC_AL = 17,
            PRECISE_ENC_AL = 18,
            POLITE_MODE_AL = 19,
            NUTATION = 20,
            ABERRATION = 21,
            ALT_TICK_MANUAL = 23,
            AZNOWRAP = 24,
            POTAZ_ENABLED = 25,
            REVERSEPOT_AZ = 27,
            REVERSEPOT_AL = 28,
        }

        /// <summary>
        /// Bit numbers in Config.Option2Bits, used as 1 &lt;&lt; (int)X. NOREVERSEGUIDE* are set when
        /// the "reverse guide" box is cleared. USEATLASCAM is the AstroArt camera bit (0x40).
        /// </summary>
        internal enum OPT2BITS
        {
            PRIORITYHIGH = 0,
            PRIORITYABOVENORMAL = 1,
            LOGASCOM = 2,
            LOGCOMM = 3,
            USENOCAM = 4,
            USEMAXIMCAM = 5,
            USEATLASCAM = 6,
            USENEBULOSITY = 7,
            CAMERAFILE = 8,
            AZTICKS320 = 9,
            AZTICKS500 = 10,
            DECMOTTICKS320 = 11,
            DECMOTTICKS500 = 12,
            NOREVERSEGUIDEDEC = 13,
            LOGGURLEY = 14,
            INVERTGURLINT = 15,
            IGNOREPULSEGUIDING = 17,
            ENABLEASCOMHOME = 20,
            NOREVERSEGUIDERA = 21,
            CASCADEDDEC = 22,
            CASCADEDRA = 23,
            PERSISTLOGASCOMGETS = 24,
            USEBRUSHLESSMOTOR = 27,
            APPROACHDECSAMEDIR = 28,
        }

        /// <summary>
        /// Bit numbers in Config.Option3Bits, used as 1 &lt;&lt; (int)X (the camera bits that
        /// UpdateEncoderOptions writes).
        /// </summary>
        internal enum OPT3BITS
        {
            USENEBULOSITY3 = 0,
            USEIPCAMERA = 19,
            USEDSSCAMERA = 23,
            USEATLASCAM = 24,
        }
    }
}
