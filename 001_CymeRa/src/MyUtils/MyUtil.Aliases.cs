using System.Windows.Forms;

namespace MyUtils
{
    internal partial class MyUtil
    {
        internal const double pi = CNST.pi;
        internal const double RadToDeg = CNST.R2D;

        /// <summary>
        /// Bits of Config.OptionBits read by the slew end of TelControl. The Al modes are the Az
        /// ones moved up by 16 places.
        /// </summary>
        internal static class OptionBits
        {
            internal const int AzEncDirect = CNST.IgnoreEncoders;
            internal const int UseSupAz = CNST.PreciseMode;
            internal const int ForceSlewsAz = CNST.PoliteMode;
            internal const int AlEncDirect = CNST.IgnoreEncodersAl;
            internal const int UseSupAl = CNST.PreciseModeAl;
            internal const int ForceSlewsAl = CNST.PoliteModeAl;
            internal const int AzEncRawUsed = CNST.AzTickMan;
            internal const int AlEncRawUsed = CNST.AlTickMan;
        }

        /// <summary>
        /// Bits of Config.Option2Bits read by the slew end of TelControl.
        /// </summary>
        internal static class Option2Bits
        {
            internal const int AzGOTO = CNST.GurleyRA320;
            internal const int AzGOTONew = CNST.GurleyRA500;
            internal const int AlGOTO = CNST.GurleyDec320;
            internal const int AlGOTONew = CNST.GurleyDec500;
            internal const int AlEncDirect = CNST.CascadeModeAl;
            internal const int AzEncDirect = CNST.CascadeModeAz;
            internal const int NegFlipNorth = CNST.SlewDecFromSameDirection;
        }

        /// <summary>
        /// Passed as the countdown seconds of MessageBoxShow, as MessageBoxIcon.Exclamation is.
        /// </summary>
        internal enum MyFlags
        {
            MsgIconExclamation = MessageBoxIcon.Exclamation
        }

        /// <summary>
        /// Passed as the countdown seconds of MessageBoxShow: 0 shows no countdown, so the window
        /// waits for its OK button.
        /// </summary>
        internal static class MessageBoxButtons
        {
            internal const int OK = 0;
        }

        internal static void MessageBoxShow(string TitleString, string MessageString, MessageBoxIcon Icon)
        {
            MessageBoxShow(TitleString, MessageString);
        }

        internal static bool YesNo(string Prompt, string Name)
        {
            return YesNo(Prompt, Name, 0, false);
        }

        internal static bool YesNo(string Prompt, string Name, MessageBoxIcon Icon, bool Red, bool ReturnFalseIfTimeout)
        {
            return YesNo(Prompt, Name, 0, Red, ReturnFalseIfTimeout);
        }
    }

    internal static class MyMessageBoxIcon
    {
        internal const MessageBoxIcon Error = MessageBoxIcon.Error;
    }
}
