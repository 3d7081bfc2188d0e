using System;
using MyUtils;

namespace TelControlns
{
    /// <summary>
    /// Values for TelControl.DoUnPark. TUnPark restores the encoders on DoUnPark (2) even when
    /// the scope was not officially parked.
    /// </summary>
    internal static class CommandFlagStates
    {
        internal const int DoUnParkVerified = 1;
        internal const int DoUnPark = 2;
    }

    /// <summary>
    /// The pointing model as TelControl holds it in its field PointXP, so that the mount type
    /// codes read as PointXP.MountTypes.X. The codes are the values of Config.AlignmentMode:
    /// TelControl takes code 0 with the site latitude and code 3 with its co-latitude, as
    /// CymeRaWin does for those modes.
    /// </summary>
    internal class PointXP : MyMonoPointXP
    {
        internal enum MountTypes
        {
            eqGEM = 0,
            fkAltAz = 1,
            fkPushMount = 2,
            fkSouthPole = 3
        }
    }

    internal partial class TelControl
    {
        #region Math constants
        internal const double Pi = CNST.PI;
        internal const double HalfPI = CNST.PD2;
        internal const double TwoPI = CNST.PT2;
        internal const double Twopi = CNST.PT2;
        internal const double Rev2Rad = CNST.PT2;
        internal const double Deg2Rad = CNST.D2R;
        internal const double Rad2Deg = CNST.R2D;
        internal const double RadToDeg = CNST.R2D;
        internal const double Rad2Hrs = CNST.R2H;
        internal const double Asec2Rad = CNST.AS2R;

        internal const double pi = CNST.PI;
        internal const double twopi = CNST.PT2;
        internal const double deg = CNST.D2R;
        internal const double degtorads = CNST.D2R;
        internal const double radsToDegs = CNST.R2D;
        internal const double hrsToRads = CNST.H2R;
        internal const double secondsofArcToRadians = CNST.AS2R;

        // Read through an instance (TelCon.DegRad), so these are fields.
        internal readonly double DegRad = CNST.D2R;
        internal readonly double twoPi = CNST.PT2;
        internal readonly double Arc2Rad = CNST.AS2R;
        #endregion

        /// <summary>
        /// The angle between the sides a and c of a triangle whose third side is b.
        /// </summary>
        internal double LawOfCosines(double a, double b, double c)
        {
            return Math.Acos((a * a + c * c - b * b) / (2.0 * a * c));
        }

        /// <summary>
        /// The side opposite the given angle between the sides a and c; the inverse of
        /// LawOfCosines.
        /// </summary>
        internal double LawOfCosinesReverse(double a, double angle, double c)
        {
            return Math.Sqrt(a * a + c * c - 2.0 * a * c * Math.Cos(angle));
        }

        /// <summary>
        /// Hour angle of Ra now.
        /// </summary>
        internal double GetHourAngle(double Ra)
        {
            return GetHourAngle(Ra, 0L);
        }

        /// <summary>
        /// Values of Config.AlignmentMode.
        /// </summary>
        internal enum AXISMODE
        {
            ALTAZIMUTH = CNST.AltAz,
            GEM = CNST.GEM,
            FORK = CNST.AltAlt
        }

        /// <summary>
        /// The return codes of Slew that callers report.
        /// </summary>
        internal enum USSSLEWError
        {
            REQUIRES_MERIDIAN_FLIP = 1,
            MOTORS_ARE_IN_BLINKY_MODE = 2
        }

        /// <summary>
        /// Values for SlowThenTrack. All are above 1, so the loop makes the stopped position the
        /// new goal; the loop itself uses 5 (buttons) and 6 (hand pad).
        /// </summary>
        internal enum MoveSlow
        {
            BOTH = 2,
            TRACK = 3,
            SECONDARY = 4
        }

        /// <summary>
        /// Pulse guide directions, numbered as the driver interface numbers them.
        /// </summary>
        internal enum PULSEGUIDE_SN
        {
            NORTH = 0,
            SOUTH = 1
        }

        /// <summary>
        /// Sync kinds: an offset init, or a calibration point (as LXMain asks for them).
        /// </summary>
        internal enum INITTYPE
        {
            BASE = 1,
            STANDARD = 2
        }

        /// <summary>
        /// Values for PrimHomeState and SecHomeState; 0 is not homing.
        /// </summary>
        internal enum HOME
        {
            STANDARD_HOMING = 1
        }

        /// <summary>
        /// Park slots for SetPark.
        /// </summary>
        internal enum SPECIAL
        {
            SIMPLE = 0
        }

        /// <summary>
        /// Pier side as the driver interface reports it.
        /// </summary>
        internal enum AltOppositeSets
        {
            ALT_OPP_EAST = 0,
            ALT_OPP_WEST = 1
        }

        /// <summary>
        /// Values for DoAPhotoInitAscom; the script window acts on the low two bits.
        /// </summary>
        internal enum AscomPhotoInit
        {
            DO_PLAIN_INIT = 1,
            DO_PH_OFFSETINIT = 2,
            DO_PH_CALIBRATIONINIT = 3
        }

        /// <summary>
        /// FromHence tags for RADecSetpoint2Here.
        /// </summary>
        internal enum TurnTracking
        {
            CANCEL_TRACK = 4
        }

        #region Option bits
        internal enum Option
        {
            // Set, the refraction is left out (the setup's refraction box unticked).
            OptionBitTpointDoesRefraction = 0x100,
            OptionBitRed = CNST.AllRed,
            OptionBitLog = CNST.DebugMode,
            OptionBitNoSound = CNST.NOMP3S,
            OptionBitJolt = CNST.JoystickEnable
        }

        internal enum Option2Bit
        {
            OptionBit2PointXPpntError = CNST.UseActiveXPXP
        }

        /// <summary>
        /// Bits of the Config option words, by word.
        /// </summary>
        internal static class config
        {
            internal enum OptionsA
            {
                ChopSlewing = CNST.DragMode,
                KeepaboveMeridianPoint = CNST.AutoGEMFlip,
                EQFreezeDecServo = CNST.FreezeDec,
                EnableBlindTracking = CNST.USEBLIND,
                SlewPastLimitToOtherSide = CNST.AutoGEMTrackFlip,
                EnableDebugLogging = CNST.DebugMode,
                AzimuthNoWrap = CNST.AzNoWrap
            }

            internal enum Option2Bit
            {
                EnableDoEndPulseGuideProximityDetection = CNST.IsPulseGuidingFalse,
                UsesaveMotEncoderonReset = CNST.TOABSOLUTEENCODERONINIT_AL,
                UsesaveScopeEncoderonReset = CNST.TOABSOLUTEENCODERONINIT_AZ
            }

            internal enum Option3Bit
            {
                EnableParkStateMessages = CNST.MotorsToManualOnPark,
                EnableRunProgramOnSlewEnd = CNST.CallScriptOnSlewEnd,
                EnableSaveePositionOnReset = CNST.UsingAbsoluteEncoders,
                NewMeridianCondition = CNST.SlewAboveHorizon,
                UseNoBacklashOnSettleCheck = CNST.SmartSlewSettling,
                EnableExtremeActionsLogging = CNST.LogActions,
                EnableAltOppMirrorGEM = CNST.DontReverseCrossing
            }
        }

        /// <summary>
        /// Option bits read when the axis angles are taken from the encoders.
        /// </summary>
        internal static class MyConstants
        {
            internal enum AlignMode
            {
                AltAz = CNST.AltAz
            }

            internal enum Option
            {
                FreshPolite = CNST.IgnoreEncoders,
                EncoderSupervisory = CNST.PreciseMode,
                UseStepper = CNST.DragMode,
                TagDateTimeToDebugLines = CNST.DebugMode,
                UseSetec = CNST.IgnoreEncodersAl,
                EncoderSupervisorySec = CNST.PreciseModeAl,
                GurleyCalcs = CNST.AzTickMan,
                GurleyCalcsSec = CNST.AlTickMan
            }

            internal enum Option2
            {
                GurleyCalcsAz = CNST.GurleyRA320,
                GurleyCalcsAlt = CNST.GurleyRA500,
                GurleyCalcsAzSec = CNST.GurleyDec320,
                GurleyCalcsAltSec = CNST.GurleyDec500,
                FreshPolite = CNST.CascadeModeAl,
                GurleyCalcsAltSelect = CNST.CascadeModeAz
            }
        }
        #endregion
    }
}
