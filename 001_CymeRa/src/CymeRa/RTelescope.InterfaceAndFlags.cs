using MyUtils;

namespace CymeRa
{
    public partial class RTelescope
    {
        // ISTelescope members that RTelescope holds under another form; the driver (003) reaches
        // them by .NET Remoting.
        int STelescopeDef.ISTelescope.OffsetSync(double RightAscension, double Declination) => SyncToCoordinates(RightAscension, Declination, (int)TelControlns.TelControl.INITTYPE.BASE);
        int STelescopeDef.ISTelescope.LoadStarSync(double RightAscension, double Declination) => SyncToCoordinates(RightAscension, Declination, (int)TelControlns.TelControl.INITTYPE.STANDARD);
        int STelescopeDef.ISTelescope.SyncToCoordinates(double RightAscension, double Declination) => SyncToCoordinates(RightAscension, Declination, 0);
        void STelescopeDef.ISTelescope.MoveAxis(int Axis, double dps) => MoveAxis(Axis, dps, false, 2);
        string STelescopeDef.ISTelescope.eMessage { get => eMess; set => eMess = value; }
        bool STelescopeDef.ISTelescope.Busy { get => Busy; set => Busy = value; }
        int STelescopeDef.ISTelescope.SetupDialog() => SetupDialog();
        double[] STelescopeDef.ISTelescope.TrackingRates() => TrackingRates;

        /// <summary>
        /// The published object lives as long as the program: the driver keeps its proxy.
        /// </summary>
        public override object InitializeLifetimeService() => null;

        /// <summary>
        /// Masks of Config.OptionBits, the same bits as the setup dialog's boxes.
        /// </summary>
        internal enum cfgOptionBits
        {
            USESMOOTHCMDLIM = CNST.AxisRatesToRADec,   // "ASCOM AxisRates to R/A and Dec"
            USELOGGING = CNST.DebugMode,
            USENUTATION = CNST.APPLYNUTATION,
            USEABERRATION = CNST.APPLYABERRATION,
        }

        /// <summary>
        /// Masks of Config.Option2Bits. ALTAZSOUTHISBAD/ALTAZNORTHISBAD keep the Dec/RA guide
        /// directions from being reversed when looking east.
        /// </summary>
        internal enum cfgOption2Bits
        {
            LOGASCOMCALLS = CNST.LogASCOM,
            DEBUGCOMMS = CNST.LogComm,
            ALTAZSOUTHISBAD = CNST.DontReverseGuide,
            USEHOMEPOSITION = CNST.EnableAscomHoming,
            ALTAZNORTHISBAD = CNST.DontReverseGuideRA,
            DEBUGCOORDS = CNST.LogAscomGets,
            USELOCALHORIZON = CNST.UseCymeRaHRZ,
            ASCOMCALSREPORTXPALIGN = CNST.UseActiveXPXP,
        }

        /// <summary>
        /// Masks of Config.Option3Bits.
        /// </summary>
        internal enum cfgOption3Bits
        {
            DONTALLOWSETPARK = CNST.IgnoreSetPark,
            USEMAXIMDLINLOG = CNST.LogTrackingInfo,
            PECALWAYSLIVE = CNST.APECWormAngleToPempro,
        }

        internal static class CONST
        {
            /// <summary>
            /// Value for TelCon.DoUnPark: any non-zero value makes the engine unpark.
            /// </summary>
            internal enum UnParked
            {
                DOCODE = 1,
            }

            /// <summary>
            /// GetAllErrors flags, at the same bits as the GetAllData status word; the number of
            /// calibration points goes above them, from bit 16.
            /// </summary>
            internal enum ErrorBits
            {
                MOTORBLINKY = 64,
                SCPTIMEOUT = 128,
                LIMITPLUSAZ = 256,
                LIMITMINUSAZ = 512,
                LIMITPLUSAL = 1024,
                LIMITMINUSAL = 2048,
            }
        }

        internal static class PMACModbus
        {
            /// <summary>
            /// Error word of a brushless controller axis (BLErrorBitsAz/Al), as AdjustAngles reads it.
            /// </summary>
            internal enum BrushlessErrorBits
            {
                GATEDRIVER = 1,
                OVERCURRENTHARDWARE = 2,
                OVERCURRENT = 4,
                MOTORCURRENT = 8,
                OVERTEMP = 16,
                NEEDSRESET = 32,
                HITSENSORNEG = 64,
                HITSENSORPOS = 128,
                TIMEDOVERCURRENT = 256,
                POSITIONERROR = 512,
                BISSENCODERERROR = 1024,
                CHECKSUMERROR = 2048,
            }
        }
    }
}
