/*
 * Runs a second servo controller over a serial port so that its secondary motor axis follows the
 * master axis angle kept in TelControl. A background thread started by the constructor and by
 * OpenPort works in a fixed order. It first requests a version string, then retries the
 * configuration read until it succeeds. After that, whenever a flag is raised, it sends a binary
 * position and speed command and splits incoming bytes into either a fixed-length binary reply or
 * a CRLF-ended text line. ServoData.DoBinaryResponse decodes each binary reply into encoder
 * counts, angles, handpad and limit bits. UpdateSlaveController compares the slave motor angle
 * with the master angle and turns the difference into a speed correction. All state is static and
 * shared between the comm thread and callers, and RcvBytesExpected2 and RxBufferPtr2 decide how
 * each incoming byte is framed.
 */
using System;
using System.IO.Ports;
using System.IO;
using System.Text;
using System.Threading;

namespace ServoCommNS
{
    /// <summary>
    /// Every member is static, so all instances share one port, one comm thread and one set of
    /// buffers. Constructing another instance re-reads the config file, replaces SPort2 and starts
    /// one more loop on the same state.
    /// </summary>
    internal class CymeRaServo
    {
        internal static int SlewSpeedPri = 0;
        internal static int SlewSpeedSec = 0;

        /// <summary>
        /// Stays null until OpenPort creates it. The comm loop, both Send overloads and
        /// ReadCymeRaConfig check it for null and for IsOpen before using it.
        /// </summary>
        private static SerialPort SPort2 = null;
        private const int RxBufferLen = 1024;	// largest is binary @514
        private const int TxBufferLen = 1024;
        /// <summary>
        /// This is the exit condition of the do-while in DoCommThreadBackground2. Close sets it
        /// true, so the loop ends after the pass it is in. OpenPort clears it before it starts a
        /// fresh thread.
        /// </summary>
        private static bool KillMe = false;
        /// <summary>
        /// Counts exceptions caught while opening, sending, closing and in the comm loop; it is
        /// only ever incremented.
        /// </summary>
        private static int Errors = 0;
        private static bool DidBinaryData = false;

        /// <summary>
        /// Holds the last complete text line. The CR is kept and the LF is dropped, because the
        /// loop copies bytes up to but not including the LF slot.
        /// </summary>
        private static string RxString2 = "";
        private static bool Sending2 = false;



        /// <summary>
        /// Holds a text command that is queued for the comm loop. The loop sends it after draining
        /// the input buffer and then empties it, so the write happens on the comm thread and not
        /// inside reply parsing.
        /// </summary>
        private static string SendExtraString = "";

        private static byte[] RxBuffer2 = null;
        private static byte[] TxBuffer2 = null;

        /// <summary>
        /// Framing switch for the receive loop. A nonzero value means the next that many bytes form
        /// one binary reply. Zero means bytes are gathered until a CR LF pair. Send(byte[],...)
        /// sets it, and a finished binary reply or Send(string) clears it.
        /// </summary>
        internal static uint RcvBytesExpected2 = 0;
        /// <summary>
        /// Index where the next received byte is stored in RxBuffer2, for both binary and text
        /// replies. Both Send overloads reset it to 0 so that a new reply starts at the head of the
        /// buffer.
        /// </summary>
        internal static uint RxBufferPtr2 = 0;

        internal static string ReceiveString = "";


        private static ConfigCntrl.Config cfg;

        /// <summary>
        /// Callers raise either flag to make the comm loop send one position command on its next
        /// pass. UpdateSlaveController clears both after writing, so one raise gives one command.
        /// </summary>
        internal static bool SendPositionCommandToSlave = false;
        internal static bool GetSlaveInfo = false;

        internal static double MasterPositionGoalPri = 0;
        internal static double MasterPositionGoalSec = 0;

        internal static double MasterVelocityPri = 0;
        internal static double MasterVelocitySec = 0;
        private static double VelocityAdderPri = 0;
        internal static double VelocityAdderSec = 0;

        internal static double PositionErrorFromOtherPri = 0;
        internal static double PositionErrorFromOtherSec = 0;

        /// <summary>
        /// Multiplies the master velocity in UpdateSlaveController before the error correction is
        /// subtracted. The value 1.0 passes the master velocity through unchanged.
        /// </summary>
        internal static double CorrectionFactorPri = 1.0;
        internal static double CorrectionFactorSec = 1.0;

        internal static string PortName2S = "COM1";

        /// <summary>
        /// ErrorGainSec is read from SecondServo.cfg and defaults to 2.0. It is passed to Function
        /// as one end of the range, with 0.1 as the other end, to produce DynamicErrorGainSec.
        /// </summary>
        internal static double ErrorGainPri = 0.0;
        internal static double ErrorGainSec = 0.0;

        internal static double DynamicErrorGainSec = 0.0;

        /// <summary>
        /// Error in degrees, taken as slave motor angle minus master angle. A positive value means
        /// the slave is ahead, and the correction then lowers its commanded speed.
        /// </summary>
        internal static double PositionErrorPri = 0;
        internal static double PositionErrorSec = 0;

        internal static double NewVelPri = 0;
        internal static double NewVelSec = 0;

        /// <summary>
        /// Goal position in slave motor encoder ticks, packed into bytes 4 to 7 of each command.
        /// </summary>
        internal static int movTicksSec = 0;

        internal static bool Reversing = false;

        /// <summary>
        /// The same position error as PositionErrorSec, converted from degrees to arcseconds by
        /// multiplying by 3600.
        /// </summary>
        internal static double PositionErrorSecsSec = 0;

        /// <summary>
        /// Despite its name, this holds AngleMotorSec in degrees as it was before the latest frame
        /// was decoded. DoReceiveBytes compares it with the new angle to tell whether the motor has
        /// stopped.
        /// </summary>
        private static double LastVelocityDPSSec = 0;

        /// <summary>
        /// Set while any handpad direction button is seen. While it is true, UpdateSlaveController
        /// drops the error correction. It is cleared, and the axes are resynced to the master, once
        /// the buttons are released and the motor has settled.
        /// </summary>
        private static bool SlaveHandpadWasPressed = false;

        private static double LastAngleMotorSec = 0;

        /// <summary>
        /// Progress of the version handshake: 0 means not yet requested, 1 means "XV" has been sent
        /// and a 'V' line is awaited, and 2 means the version has been parsed.
        /// </summary>
        private static int GotVersion = 0;
        /// <summary>
        /// While this is 0, the comm loop retries the configuration read on every pass. Any nonzero
        /// value stops the retries.
        /// </summary>
        private static int GotConfig = 0;
        private static Thread CommThread;
        /// <summary>
        /// Keeps the loop body from running in two comm threads at once. A second loop that finds
        /// it true skips that pass. The flag is claimed under InThreadLock, but it is released
        /// without the lock at the end of the pass.
        /// </summary>
        private static bool InThread = false;
        private static readonly object InThreadLock = new object();

        /// <summary>
        /// A stored value of exactly 0 counts as "no sample yet", so CalculateMasterVelocity
        /// restarts its measurement whenever the master angle is exactly 0.
        /// </summary>
        private static double LastMasterAngle = 0;
        internal static double VelocityMaster = 0;

        private static long LastTicks = 0;

        /// <summary>
        /// DoBinaryResponse only ever sets Slew, Pan or Guide, using the bits described there.
        /// </summary>
        internal enum HandpadMode
        {
            Slew,
            Pan,
            Guide,
            Tweak,
        };
        /// <summary>
        /// DoBinaryResponse checks this. Force1 and Force2 read bytes 31 to 38 as motor telemetry,
        /// and every other type reads them as two encoder positions latched at a tick.
        /// </summary>
        internal enum ControllerType
        {
            Servo1,
            ServoII,
            Force1,
            Force2,
            StepDirection,
            Force0,
        };

        /// <summary>
        /// Static store for the latest values decoded from the slave controller. Binary replies
        /// fill the telemetry fields, and ReadCymeRaConfig fills the tuning and
        /// ticks-per-revolution fields. The angle maths depends on those tick counts, so angles are
        /// meaningful only after the config has been read.
        /// </summary>
        internal class ServoData
        {
            internal static float Version = 0;

            internal static int VelocitySlewPri = 0;
            internal static int VelocitySlewSec = 0;

            internal static int VelocityPanPri = 0;
            internal static int VelocityPanSec = 0;

            internal static int VelocityGuidePri = 0;
            internal static int VelocityGuideSec = 0;

            internal static int VelocityTweakPri = 0;
            internal static int VelocityTweakSec = 0;

            internal static float VelocityPri;
            internal static float VelocitySec;

            internal static bool AsciiChecksum = false;

            internal static int AccelerationPri = 0;
            internal static int AccelerationSec = 0;
            internal static int ServoLoopCountUpSec = 0;
            internal static int ServoLoopCountUpPri = 0;

            internal static int PlatformSpeed = 0;
            internal static int PlatformUpDown = 0;
            internal static int PlatformGoal = 0;
            internal static int Latitude = 0;


            internal static int CommTimeout = 0;
            internal static int BaudRate = 0;
            internal static int ArgoNavisBits = 0;
            internal static int SpiralDistance = 0;
            internal static int SpiralRate = 0;
            internal static int BacklashRate = 0;
            internal static int Spare1 = 0;
            internal static int Spare2 = 0;

            internal static int AccelerationFeedFwdSec = 0;
            internal static int ErrorLimitSec = 0;
            internal static int PropSec = 0;
            internal static int IntSec = 0;
            internal static int DerSec = 0;
            internal static int OutLimSec = 0;
            internal static int CurLimSec = 0;
            internal static int Bits_Sec = 0;
            internal static int IntLimSec = 0;
            internal static int MotorLoc270Sec = 0;
            internal static int TicksMotorAngleSec = 0;
            internal static int MotorEncoderTicksRevSec = 0;
            internal static int ScopeEncoderTicksRevSec = 0;
            internal static int SpeedFeedFwdSec = 0;

            internal static int SixPoleDataSec = 0;

            internal static int DefaultFlashSec = 0;

            internal static int PropSlewSec = 0;
            internal static int IntSlewSec = 0;
            internal static int DerSlewSec = 0;
            internal static int PIDDeadBandSec = 0;

            internal static int InitWindingPWMSec = 0;
            internal static int InitWindingLowPWMSec = 0;
            internal static int BrakeRlsThrshldSec = 0;

            internal static int AccelerationFeedFwdPri = 0;
            internal static int ErrorLimitPri = 0;
            internal static int PropPri = 0;
            internal static int IntPri = 0;
            internal static int DerPri = 0;
            internal static int OutLimPri = 0;
            internal static int CurLimPri = 0;
            internal static int Bits_Pri = 0;
            internal static int Key_Bits = 0;
            internal static int IntLimPri = 0;
            internal static int MotorLoc270Pri = 0;
            internal static int TicksMotorAnglePri = 0;
            internal static int MotorEncoderTicksRevPri = 0;
            internal static int ScopeEncoderTicksRevPri = 0;
            internal static int SpeedFeedFwdPri = 0;

            internal static int SixPoleDataPri = 0;

            internal static int DefaultFlashPri = 0;

            internal static int PropSlewPri = 0;
            internal static int IntSlewPri = 0;
            internal static int DerSlewPri = 0;
            internal static int PIDDeadBandPri = 0;

            internal static int InitWindingPWMPri = 0;
            internal static int InitWindingLowPWMPri = 0;
            internal static int BrakeRlsThrshldPri = 0;


            internal static int BLPositionErrorPri = 0;
            internal static float BLPIDOutPri = 0.0f;
            internal static int BLCPUTempPri = 0;
            internal static float BLMotorVoltsPri = 0.0f;
            internal static int BLErrorBitsPri = 0;
            internal static int BLPositionErrorSec = 0;
            internal static float BLPIDOutSec = 0.0f;
            internal static int BLCPUTempSec = 0;
            internal static int BLMotorVoltsSec = 0;
            internal static int BLErrorBitsSec = 0;


            internal static int EncoderPositionMotorRawPri = 0;
            internal static int EncoderPositionMotorRawSec = 0;
            internal static int EncoderPositionScopeRawPri = 0;
            internal static int EncoderPositionScopeRawSec = 0;

            internal static int EncoderPositionMotorPri = 0;
            internal static int EncoderPositionMotorSec = 0;
            internal static int EncoderPositionScopePri = 0;
            internal static int EncoderPositionScopeSec = 0;

            internal static int EncoderPositionMotorOffsetPri = 0;
            internal static int EncoderPositionMotorOffsetSec = 0;
            internal static int EncoderPositionScopeOffsetPri = 0;
            internal static int EncoderPositionScopeOffsetSec = 0;

            internal static int EncoderPositionMotorAtTickPri = 0;
            internal static int EncoderPositionMotorAtTickSec = 0;

            internal static double AngleMotorPri = 0;
            internal static double AngleMotorSec = 0;
            internal static double AngleScopePri = 0;
            internal static double AngleScopeSec = 0;
            internal static bool HandpadButtonPressedLeft = false;
            internal static bool HandpadButtonPressedRight = false;
            internal static bool HandpadButtonPressedUp = false;
            internal static bool HandpadButtonPressedDown = false;
            internal static bool HandpadButtonPressedRtn = false;
            internal static bool HandpadButtonPressedEsc = false;
            internal static bool KeyPadPressed = false;
            internal static HandpadMode Handpad_Mode = HandpadMode.Slew;

            internal static ControllerType ServoType = ControllerType.ServoII;
            internal static uint mS_Clock = 0;
           
  
            internal static bool PositionLimitPlusPri = false;
            internal static bool PositionLimitMinusPri = false;
            internal static bool PositionLimitPlusSec = false;
            internal static bool PositionLimitMinusSec = false;

            internal static bool InBlinkyPri = false;
            internal static bool InBlinkySec = false;

            internal static bool HomeInputPri = false;
            internal static bool HomeInputSec = false;
            internal static bool PECInputPri = false;
            internal static bool PECInputSec = false;

            internal static int AnalogInputPri = 0;
            internal static int AnalogInputSec = 0;
            internal static float CPU_Temperature = 0.0F;

            internal static int TimeoutCnt = 0;
            internal static bool TimeOutComms = false;
            internal static int BadChecksums = 0;
            internal static int BinCommsRecCnt = 0;
            internal static bool AltAzInSouth = false;
            internal static bool FirstGoodBinaryResponse = false;
            internal static bool UsingAbsoluteEncoders = false;
            internal static bool MotorStoppedPri = false;
            internal static bool MotorStoppedSec = false;

            internal static bool PECInputOSPri = false;
            internal static bool PECInputOSSec = false;

            internal static bool LastPECInputPri = false;
            internal static bool LastPECInputSec = false;
            /// <summary>
            /// Length of the ring buffers that smooth the two analog inputs. One shared index,
            /// PotAvgBuffPtr, walks both buffers together.
            /// </summary>
            const int AverageBuffSize = 12;
            static float[] PotAvgBuffPri = new float[AverageBuffSize];
            static float[] PotAvgBuffSec = new float[AverageBuffSize];
            static int PotAvgBuffPtr = 0;
            internal static float AverageAnalogInPri = 0;
            internal static float AverageAnalogInSec = 0;

            internal static float VoltsCPU = 0;
            internal static float VoltsMotorPri = 0;
            internal static float VoltsMotorSec = 0;
            internal static float MotorCurrPri = 0;
            internal static float MotorCurrSec = 0.0F;
            internal static float TemperatureHBridgePri = 0.0F;
            internal static float TemperatureHBridgeSec = 0.0F;


            internal static int OptionBits = 0;


            internal static bool NeedToResetServoClock = false;
            internal static int mSecClockRolledOver = 0;


            internal static float CurrentZero = 0;
            internal static float CurrentSpan = 0;
            internal const float CurrentZeroServo1 = 0F;
            internal const float CurrentSpanServo1 = 0F;
            internal const float CurrentZeroServo1A = 0F;
            internal const float CurrentSpanServo1A = 0F;
            internal const float CurrentZeroServoII = 0F;
            internal const float CurrentSpanServoII = 0F;
            internal const float CurrentZeroForce1 = 0F;
            internal const float CurrentSpanForce1 = 0F;
            internal const float CurrentZeroForce2 = 0F;
            internal const float CurrentSpanForce2 = 0F;
            internal const float VoltsSpanServo1 = 0F;
            internal const float VoltsSpanServo1A = 0F;
            internal const float VoltsSpanServoII = 0F;
            internal const float VoltsSpanForce1 = 0F;
            internal const float VoltsSpanForce2 = 0F;
            internal static float VoltsSpan = 0F;

            internal static string ConfigStringPri = "";
            internal static string ConfigStringSec = "";

            internal static int ControllerAddress = 1;



            /// <summary>
            /// Decodes one 41-byte reply: byte 0 is a marker, bytes 1 to 38 are data, and bytes 39
            /// and 40 are a checksum. Returns false and changes nothing except the counters when
            /// the marker or checksum is wrong. On success it updates positions, angles, handpad,
            /// limit, analog, clock and telemetry fields.
            /// </summary>
            internal static bool DoBinaryResponse(byte[] RxBuffer2)
            {
                // The timeout counters are cleared before validation, so even a frame that fails
                // its checksum counts as the controller being alive.
                TimeoutCnt = 0;
                TimeOutComms = false;
                int ChkSum = 0;
                // The sum covers bytes 0 to 38. Byte 39 must hold its low 8 bits and byte 40 must
                // hold the inverted high bits. For a sum of 0x1234, byte 39 is 0x34 and byte 40 is
                // 0xED, because ~0xED is 0x12.
                for (int i = 0; i < 39; i++) ChkSum += RxBuffer2[i];
                byte cksum2 = (byte)~RxBuffer2[40];
                int cksum = (int)(RxBuffer2[39] + (cksum2 << 8));
                if ((ChkSum != cksum) || (RxBuffer2[0] != 0xa9))
                {
                    // The first failure raises BadChecksums straight to 1555555, and each later
                    // failure adds one.
                    if (BadChecksums < 1555555) BadChecksums = 1555555; else BadChecksums++;
                    return false;
                }
                BinCommsRecCnt++;
                // Each 32-bit count is little-endian. Bytes 0x10 0x27 0x00 0x00 give 10000. Motor
                // Sec is in bytes 1 to 4, motor Pri in 5 to 8, scope Sec in 9 to 12, and scope Pri
                // in 13 to 16.
                EncoderPositionMotorRawSec = RxBuffer2[1] + (RxBuffer2[2] << 8) + (RxBuffer2[3] << 16) + (RxBuffer2[4] << 24);
                // Mirrors the Sec motor count within one revolution. With 4000 ticks per
                // revolution, a raw count of 1000 becomes 3000.
                if (AltAzInSouth) EncoderPositionMotorRawSec = MotorEncoderTicksRevSec - EncoderPositionMotorRawSec;
                EncoderPositionMotorRawPri = RxBuffer2[5] + (RxBuffer2[6] << 8) + (RxBuffer2[7] << 16) + (RxBuffer2[8] << 24);
                EncoderPositionScopeRawSec = RxBuffer2[9] + (RxBuffer2[10] << 8) + (RxBuffer2[11] << 16) + (RxBuffer2[12] << 24);
                EncoderPositionScopeRawPri = RxBuffer2[13] + (RxBuffer2[14] << 8) + (RxBuffer2[15] << 16) + (RxBuffer2[16] << 24);

                // Offsets written by SyncAxis are added to the raw counts, so a sync only takes
                // effect from the next decoded frame.
                EncoderPositionMotorPri = EncoderPositionMotorRawPri + EncoderPositionMotorOffsetPri;
                EncoderPositionMotorSec = EncoderPositionMotorRawSec + EncoderPositionMotorOffsetSec;
                EncoderPositionScopePri = EncoderPositionScopeRawPri + EncoderPositionScopeOffsetPri;
                EncoderPositionScopeSec = EncoderPositionScopeRawSec + EncoderPositionScopeOffsetSec;

                // Converts ticks to degrees as a fraction of one revolution. For example, 1000
                // ticks out of 4000 gives 90 degrees. Before the config is read, the ticks per
                // revolution are 0, and this double division then yields infinity or NaN without
                // throwing.
                AngleMotorPri = ((double)EncoderPositionMotorPri / (double)MotorEncoderTicksRevPri) * 360.0;
                AngleMotorSec = ((double)EncoderPositionMotorSec / (double)MotorEncoderTicksRevSec) * 360.0;

                AngleScopePri = ((double)EncoderPositionScopePri / (double)ScopeEncoderTicksRevPri) * 360.0;
                AngleScopeSec = ((double)EncoderPositionScopeSec / (double)ScopeEncoderTicksRevSec) * 360.0;

                // FirstGoodBinaryResponse becomes true on the first valid frame and is never reset
                // here.
                if (!FirstGoodBinaryResponse)
                {
                    FirstGoodBinaryResponse = true;
                    if ((Math.Abs(EncoderPositionMotorRawSec) < 8) && (Math.Abs(EncoderPositionMotorRawPri) < 8)
                            && (Math.Abs(EncoderPositionScopeRawSec) < 8) && (Math.Abs(EncoderPositionScopeRawPri) < 8)
                            && !UsingAbsoluteEncoders)
                    {

                    }
                }

                // Byte 17 holds the handpad keys, and bytes 18 and 19 hold the status bits for Sec
                // and Pri.
                Key_Bits = RxBuffer2[17];
                Bits_Sec = RxBuffer2[18];
                Bits_Pri = RxBuffer2[19];
                // KeyPadPressed is only ever set here, never cleared, so it stays true after the
                // first key frame.
                if ((Key_Bits & 0x80) != 0) KeyPadPressed = true;
                // Bit 0x80 of the Sec status byte wins and selects Guide. Otherwise key bit 0x10
                // selects Pan. With neither bit set the mode is Slew. Frames are decoded in that
                // order.
                if ((Bits_Sec & 0x80) > 0) Handpad_Mode = HandpadMode.Guide;
                else if ((Key_Bits & 0x10) > 0) Handpad_Mode = HandpadMode.Pan;
                else Handpad_Mode = HandpadMode.Slew;
                // Key bits 0 to 3 are the four direction buttons. Each frame recomputes them, so a
                // button reads false as soon as a frame arrives without its bit.
                HandpadButtonPressedLeft = ((Key_Bits & 0x1) > 0);
                HandpadButtonPressedRight = ((Key_Bits & 0x02) > 0);
                HandpadButtonPressedUp = ((Key_Bits & 0x04) > 0);
                HandpadButtonPressedDown = ((Key_Bits & 0x08) > 0);

                // In the option byte, bit 0 and bit 4 mark the Sec and Pri motors as stopped. Bit
                // 1 and bit 5 are the blinky flags. Bit 2 and bit 3 are decoded into locals only.
                OptionBits = RxBuffer2[20];
                if ((OptionBits & 1) == 0) MotorStoppedSec = false; else MotorStoppedSec = true;
                if ((OptionBits & 16) == 0) MotorStoppedPri = false; else MotorStoppedPri = true;

                InBlinkySec = ((OptionBits & 2) != 0);
                InBlinkyPri = ((OptionBits & 32) != 0);
                bool PosErrSec = ((OptionBits & 4) != 0);
                bool PosErrPri = ((OptionBits & 8) != 0);


                // for Porta Push-On Dec PEC QS input, therefore: open = do nothing closed is start play back at major clock so as to be repeatable, quickly
                if (PECInputPri && !LastPECInputPri) PECInputOSPri = true;
                // Each PECInputOS flag is a one-shot that is set on a rising edge and not cleared
                // here. The edge test runs before this frame's PEC bits are decoded from bytes 21
                // to 24 further down, so it compares the values from the previous two frames.
                if (PECInputSec && !LastPECInputSec) PECInputOSSec = true;
                LastPECInputPri = PECInputPri;
                LastPECInputSec = PECInputSec;

                // Two little-endian 16-bit words carry four flag bits each plus an analog reading.
                // Pri is in bytes 21 and 22, Sec is in bytes 23 and 24.
                int EncAlarmPri = RxBuffer2[21] + (RxBuffer2[22] << 8);
                int EncAlarmSec = RxBuffer2[23] + (RxBuffer2[24] << 8);

                // Bit 0x8000 is the plus limit and bit 0x4000 the minus limit. On Force
                // controllers the mode-0 error bits further down can overwrite these flags.
                if ((EncAlarmSec & 0x8000) > 0) PositionLimitPlusSec = true; else PositionLimitPlusSec = false;
                if ((EncAlarmSec & 0x4000) > 0) PositionLimitMinusSec = true; else PositionLimitMinusSec = false;

                if ((EncAlarmPri & 0x8000) > 0) PositionLimitPlusPri = true; else PositionLimitPlusPri = false;
                if ((EncAlarmPri & 0x4000) > 0) PositionLimitMinusPri = true; else PositionLimitMinusPri = false;

                if ((EncAlarmPri & 0x1000) != 0) PECInputPri = true; else PECInputPri = false;
                if ((EncAlarmSec & 0x1000) != 0) PECInputSec = true; else PECInputSec = false;

                if ((EncAlarmSec & 0x2000) != 0) HomeInputSec = true; else HomeInputSec = false;
                if ((EncAlarmPri & 0x2000) != 0) HomeInputPri = true; else HomeInputPri = false;

                // Only the low 12 bits are averaged. Bits 0x1000 to 0x8000 are the PEC, home and
                // limit flags decoded above, so they are masked off.
                AnalogInputPri = EncAlarmPri;
                AnalogInputSec = EncAlarmSec;
                if (ServoType == ControllerType.Force1 || ServoType == ControllerType.Force2)
                {
                }
                // This is a 12-slot running mean with the pointer wrapping to 0 at 12. The
                // unfilled slots start at zero, so right after start a steady reading of 1200
                // averages 100, then 200, and reaches 1200 only after 12 frames.
                PotAvgBuffPri[PotAvgBuffPtr] = (float)(AnalogInputPri & 0xfff);
                PotAvgBuffSec[PotAvgBuffPtr] = (float)(AnalogInputSec & 0xfff);
                PotAvgBuffPtr++;
                if (PotAvgBuffPtr >= AverageBuffSize) PotAvgBuffPtr = 0;
                float avgPri = 0;
                float avgSec = 0;
                for (int i = 0; i < AverageBuffSize; i++)
                {
                    avgPri += PotAvgBuffPri[i];
                    avgSec += PotAvgBuffSec[i];
                }
                AverageAnalogInPri = avgPri / (float)AverageBuffSize;
                AverageAnalogInSec = avgSec / (float)AverageBuffSize;

                // Little-endian 32-bit millisecond clock taken from bytes 25 to 28.
                mS_Clock = (uint)(RxBuffer2[25] + (RxBuffer2[26] << 8) + (RxBuffer2[27] << 16) + (RxBuffer2[28] << 24));
          
                // Past this threshold the controller clock is reset by queuing "XY10000000\r" for
                // the comm loop. The local copy is set to 10,000,000 plus the correction, so code
                // reading mS_Clock sees no jump back toward 0.
                if (mS_Clock > 0xFFFF8ACF)
                {
                    uint CorrectOverflow = 21000;//20 second = 20,000+some from roll over time to now - guess
                    CymeRaServo.SendExtraString = "XY10000000\r";
                    mS_Clock = (10000000 + CorrectOverflow);
                    NeedToResetServoClock = true;
                    mSecClockRolledOver = 1;
                }
                bool AddZero = true;

                // For Force controllers, bytes 31 to 38 form two multiplexed slots. The low nibble
                // of byte 31, and later of byte 35, says which quantity the neighbouring bytes
                // carry in this frame, so each quantity refreshes only on frames of its own mode.
                if (ServoType == ControllerType.Force1 || ServoType == ControllerType.Force2)
                {
                    byte MC_ModePri = (byte)(RxBuffer2[31] & 0x0f);

                    if (MC_ModePri == 0)
                    {
                        // alarm bits
                        BLErrorBitsSec = (ushort)(RxBuffer2[32] << 4);
                        // Byte 32 shifted left by four, plus byte 33, forms the error bits. Bit
                        // 0x40 is the minus limit and bit 0x80 the plus limit, and they overwrite
                        // the flags taken from the alarm word.
                        BLErrorBitsSec += RxBuffer2[33];
                        if ((BLErrorBitsSec & 0x40) != 0) PositionLimitMinusSec = true; else PositionLimitMinusSec = false;
                        if ((BLErrorBitsSec & 0x80) != 0) PositionLimitPlusSec = true; else PositionLimitPlusSec = false;
                    }
                    else if (MC_ModePri == 1)
                    {
                        // Builds a signed 12-bit value from eight high bits and one high nibble.
                        // Bytes 0xFF and 0xF0 give 0xFFF. Bit 0x800 is set, so the value is
                        // extended to 0xFFFF, which is -1, before CurrentZero and CurrentSpan
                        // scale it.
                        ushort current = (ushort)(RxBuffer2[34] << 4);
                        ushort current2 = (ushort)(((RxBuffer2[35] & 0xF0) >> 4) | current);
                        if ((current2 & 0x800) != 0) current2 |= 0xF000;// fill in sign
                        short current3 = (short)current2;
                        MotorCurrPri = (float)(Math.Round(((float)(current3 - CurrentZero) * CurrentSpan), 1));
                    }
                    else if (MC_ModePri == 2)
                    {
                        // Unsigned 12-bit reading: byte 32 supplies the high eight bits and the
                        // top nibble of byte 31 the low four. It is scaled by VoltsSpan and
                        // rounded to one decimal place.
                        ushort volts = (ushort)(RxBuffer2[32] << 4);
                        ushort volts2 = (ushort)(((RxBuffer2[31] & 0xF0) >> 4) | volts);
                        BLMotorVoltsPri = (float)(Math.Round((volts2 * VoltsSpan), 1));
                    }
                    else if (MC_ModePri == 3)
                    {
                        BLCPUTempPri = RxBuffer2[32];//?
                    }

                    else if (MC_ModePri == 4)
                    {
                        // A 12-bit two's-complement PID output is scaled so that 2048 maps to 100.
                        // For 0xC00, which is 3072, the value above 2047 becomes -1024, and -1024
                        // / 20.48 gives -50.0.
                        ushort outpri = (ushort)(RxBuffer2[32] << 4);
                        ushort outpri2 = (ushort)(((RxBuffer2[31] & 0xF0) >> 4) | outpri);
                        float outfloat = (float)outpri2;
                        if (outfloat > 2047.0) outfloat = -(4096.0F - outfloat);
                        BLPIDOutPri = (float)(Math.Round((double)(outfloat / 20.48F), 1));
                    }
                    // Bytes 31 and 34 form a signed 16-bit error whose sign is then inverted. The
                    // value 0xFFFE is 65534, above 32767, so it becomes -2 and BLPositionErrorSec
                    // is stored as 2.
                    int MessageTypePosErrPri = (int)(RxBuffer2[31] + (RxBuffer2[34] << 8));
                    if (MessageTypePosErrPri > 32767) MessageTypePosErrPri = 0 - (65536 - MessageTypePosErrPri);
                    BLPositionErrorSec = -MessageTypePosErrPri;

                    // The second slot takes its mode from the low nibble of byte 35 and its data
                    // from bytes 35 and 36, using the same mode numbers as the first slot.
                    MC_ModePri = (byte)(RxBuffer2[35] & 0x0f);

                    if (MC_ModePri == 0)
                    {

                        BLErrorBitsPri = (ushort)(RxBuffer2[35] << 4);
                        BLErrorBitsPri += RxBuffer2[36];
                        if ((BLErrorBitsPri & 0x40) != 0) PositionLimitMinusPri = true; else PositionLimitMinusPri = false;
                        if ((BLErrorBitsPri & 0x80) != 0) PositionLimitPlusPri = true; else PositionLimitPlusPri = false;
                    }
                    else if (MC_ModePri == 1)
                    {
                        ushort current = (ushort)(RxBuffer2[36] << 4);
                        ushort current2 = (ushort)(((RxBuffer2[35] & 0xF0) >> 4) | current);
                        if ((current2 & 0x800) != 0) current2 |= 0xF000;// fill in sign
                        short current3 = (short)current2;
                        MotorCurrPri = (float)(Math.Round(((float)(current3 - CurrentZero) * CurrentSpan), 1));
                    }
                    else if (MC_ModePri == 2)
                    {
                        ushort volts = (ushort)(RxBuffer2[36] << 4);
                        ushort volts2 = (ushort)(((RxBuffer2[35] & 0xF0) >> 4) | volts);
                        BLMotorVoltsPri = (float)(Math.Round((volts2 * VoltsSpan), 1));
                    }
                    else if (MC_ModePri == 3)
                    {
                        BLCPUTempPri = RxBuffer2[36];//?
                    }

                    else if (MC_ModePri == 4)
                    {
                        ushort outpri = (ushort)(RxBuffer2[36] << 4);
                        ushort outpri2 = (ushort)(((RxBuffer2[35] & 0xF0) >> 4) | outpri);
                        float outfloat = (float)outpri2;
                        if (outfloat > 2047.0) outfloat = -(4096.0F - outfloat);
                        BLPIDOutPri = (float)(Math.Round((double)(outfloat / 20.48F), 1));
                    }
                    // Same signed 16-bit rule as the first slot, taken from bytes 37 and 38.
                    int MessageTypePosErrPo = (int)(RxBuffer2[37] + (RxBuffer2[38] << 8));
                    if (MessageTypePosErrPo > 32767) MessageTypePosErrPo = 0 - (65536 - MessageTypePosErrPo);
                    BLPositionErrorPri = -MessageTypePosErrPo;
                }
                else
                {// used by servo 1 and 2, spiraling starts at QS pulse, last value saved int clk=index
                    // For controllers other than Force1 and Force2, bytes 31 to 34 and 35 to 38
                    // are little-endian 32-bit motor positions latched at a tick, Sec first and
                    // then Pri.
                    EncoderPositionMotorAtTickSec = (RxBuffer2[31] + (RxBuffer2[32] << 8) + (RxBuffer2[33] << 16) + (RxBuffer2[34] << 24));
                    EncoderPositionMotorAtTickPri = (RxBuffer2[35] + (RxBuffer2[36] << 8) + (RxBuffer2[37] << 16) + (RxBuffer2[38] << 24));
                }

                // The offset-adjusted positions are computed again after all the bit decoding,
                // using the same raw counts and offsets as above.
                EncoderPositionMotorPri = EncoderPositionMotorRawPri + EncoderPositionMotorOffsetPri;
                EncoderPositionMotorSec = EncoderPositionMotorRawSec + EncoderPositionMotorOffsetSec;
                EncoderPositionScopePri = EncoderPositionScopeRawPri + EncoderPositionScopeOffsetPri;
                EncoderPositionScopeSec = EncoderPositionScopeRawSec + EncoderPositionScopeOffsetSec;


                // Marks that at least one valid binary frame has been decoded; nothing in this
                // class clears it.
                DidBinaryData = true;
                return true;
            }

        }



        /// <summary>
        /// Called by the comm loop when a full binary reply has arrived. It decodes the reply from
        /// RxBuffer2 and then runs the handpad sync logic. While a direction button is held, the
        /// slave moves under its own handpad. Once it is released and the motor is still, the slave
        /// encoders are re-zeroed to the master angles.
        /// </summary>
        private static void DoReceiveBytes(byte[] buff, uint len)
        {
            // Captured before decoding, so after DoBinaryResponse this holds the previous frame's
            // motor angle for the stillness test.
            LastVelocityDPSSec = ServoData.AngleMotorSec;
            if (ServoData.DoBinaryResponse(RxBuffer2) == true)
            {
                if (SlaveHandpadWasPressed == true)
                {
                    // The sync waits until the motor angle changes by less than this many degrees
                    // between two frames, so it is not taken while the axis is still coasting.
                    if ((Math.Abs(LastVelocityDPSSec - ServoData.AngleMotorSec)) < 0.008333333333332995)
                    {
                        if (ServoData.HandpadButtonPressedLeft == false &&
                         ServoData.HandpadButtonPressedRight == false &&
                            ServoData.HandpadButtonPressedUp == false &&
                         ServoData.HandpadButtonPressedDown == false)
                        {
                            SlaveHandpadWasPressed = false;

                            // Degrees are multiplied by pi/180 because SyncAxis expects radians
                            // and divides by 2 pi. The Pri and Sec encoder offsets are set to
                            // match the master's two axis angles.
                            SyncAxis(TelControlns.TelControl.AxisAngleDegsPri * 0.01745329251994, TelControlns.TelControl.AxisAngleDegsSec * 0.01745329251994);

                        }
                    }
                }

                // Any one of the four direction buttons arms the sync. The flag also zeroes the
                // error correction in UpdateSlaveController until the sync runs.
                if ((ServoData.HandpadButtonPressedLeft == true ||
                          ServoData.HandpadButtonPressedRight == true ||
                            ServoData.HandpadButtonPressedUp == true) ||
                          ServoData.HandpadButtonPressedDown == true)
                {
                    SlaveHandpadWasPressed = true;
                }
            }
        }

        /// <summary>
        /// Handles one text line that the comm loop has split at CR LF. The line is a single
        /// character or longer and still ends in CR. Only a version reply is acted on, and every
        /// line is published in ReceiveString.
        /// </summary>
        private static void DoReceiveString(string recStg)
        {
            if (GotVersion == 1)
            {
                // The version is parsed only while the "XV" request is outstanding, that is when
                // GotVersion is 1. A 'V' line at any other time is just stored.
                if (recStg[0] == 'V')
                {
                    // The number is divided by ten. If GetNumberFromString returns 125, Version
                    // becomes 12.5, which selects the 514-byte config layout in ReadCymeRaConfig.
                    ServoData.Version = (float)(MyUtils.MyUtil.GetNumberFromString(recStg));
                    ServoData.Version = ServoData.Version / 10.0F;
                    GotVersion = 2;
                }
            }
            // Overwritten by every line, so readers see only the most recent reply.
            ReceiveString = recStg;
        }

        // Used by slave to bump velocity, or position (depends if position in format) to adjust position!
        internal static double Function(double Input, double ZeroOut, double SpanOut)
        {
            // When ZeroOut is at most SpanOut, the result is Input clamped to that range: the
            // final formula works back to Input unchanged. When ZeroOut is larger, the range is
            // flipped. Inputs past either end return the opposite end, and inputs inside are
            // mirrored to ZeroOut plus SpanOut minus Input. With ZeroOut 2.0 and SpanOut 0.1,
            // inputs 0.05, 1.0 and 3.0 give 2.0, 1.1 and 0.1.
            bool Flipped = false;


            double ret;
            // After this swap, ZeroOut is always the smaller bound, and Flipped records that the
            // mapping must be mirrored.
            if (ZeroOut > SpanOut)
            {
                Flipped = true;
                double hold = ZeroOut;
                ZeroOut = SpanOut;
                SpanOut = hold;
            }

            // Out-of-range inputs return at once. In the flipped case they return the opposite
            // bound: too high gives the low bound, and too low gives the high bound.
            if (Input > SpanOut)
            {
                if (Flipped) Input = ZeroOut;
                else Input = SpanOut;
                return Input;
            }
            if (Input < ZeroOut)
            {
                if (Flipped) Input = SpanOut;
                else Input = ZeroOut;
                return Input;
            }
            // This is the normalised position inside the range, from 0 to 1. Flipping turns it
            // into 1 minus that value, and the last line maps it back into the range.
            ret = (Input - ZeroOut) / (SpanOut - ZeroOut);
            if (Flipped) ret = (1.0 - ret);
            if (ret > 1.0) ret = 1.0;
            if (ret < 0) ret = 0;
            return ((SpanOut - ZeroOut) * ret + ZeroOut);

        }

        /// <summary>
        /// Sets up the shared state and starts communication. ReadConfig runs before OpenPort, so
        /// if SecondServo.cfg exists, its PortName2S replaces the PortName argument. A comm thread
        /// starts here even when OpenPort fails, and the loop then idles because SPort2 is not
        /// open.
        /// </summary>
        internal CymeRaServo(string PortName, ConfigCntrl.Config cnf)
        {
            PortName2S = PortName;
            cfg = cnf;
            RxBuffer2 = new byte[RxBufferLen];
            for (int i = 0; i < RxBufferLen; i++)
            {
                RxBuffer2[i] = 0;
            }
            TxBuffer2 = new byte[TxBufferLen];
            for (int i = 0; i < TxBufferLen; i++)
            {
                TxBuffer2[i] = 0;
            }
            ReadConfig();

            OpenPort();
            CommThread = new Thread(new ThreadStart(DoCommThreadBackground2));
            CommThread.Start();

        }

        /// <summary>
        /// Loads the two error gains and the port name from SecondServo.cfg in the data path.
        /// Returns true only when an existing file is read without an exception.
        /// </summary>
        private static bool ReadConfig()
        {

            string filename = MyUtils.CNST.DataPath + "SecondServo.cfg";
            // With no file, the defaults are applied to the fields, written to a new file and
            // false is returned. The next run then reads the file.
            if (!System.IO.File.Exists(filename))
            {
                System.IO.StreamWriter SW = null;
                try
                {
                    ErrorGainPri = 2.0;
                    ErrorGainSec = 2.0;
                    PortName2S = "COM1";
                    SW = new System.IO.StreamWriter(filename);
                    SW.WriteLine("PortName2S=COM1");
                    SW.WriteLine("ErrorGainPri=2.0");
                    SW.WriteLine("ErrorGainSec=2.0");
                    SW.Close();
                    return false;
                }
                catch
                {
                    if (SW != null) SW.Close();
                    return false;
                }
            }
            try
            {
                // A failure on any key jumps to the catch and returns false. Keys read before the
                // failure keep their new values, and later keys keep their old ones.
                ErrorGainPri = MyUtils.MyUtil.GetDoubleFromFile("ErrorGainPri=", filename);
                ErrorGainSec = MyUtils.MyUtil.GetDoubleFromFile("ErrorGainSec=", filename);
                PortName2S = MyUtils.MyUtil.GetStringFromFile("PortName2S", filename);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Estimates the master Sec axis speed in degrees per second from the change in
        /// AxisAngleDegsSec since the previous call. It uses DateTime ticks of 100 ns for the
        /// interval. The first call only records a baseline and reports 0.
        /// </summary>
        private static void CalculateMasterVelocity()
        {
            if ((LastMasterAngle == 0) || (LastTicks == 0))
            {
                LastMasterAngle = TelControlns.TelControl.AxisAngleDegsSec;
                LastTicks = System.DateTime.Now.Ticks;
                VelocityMaster = 0;
                return;
            }
            long now = System.DateTime.Now.Ticks;
            long interval = now - LastTicks;
            double dtSec = (double)interval / (1e7);//100ns ticks to seconds
            // Two calls with the same DateTime tick leave the velocity unchanged and just refresh
            // the baseline, which avoids dividing by zero.
            if (dtSec == 0)
            {
                LastMasterAngle = TelControlns.TelControl.AxisAngleDegsSec;
                LastTicks = System.DateTime.Now.Ticks;
                return;
            }
            double dAngle = TelControlns.TelControl.AxisAngleDegsSec - LastMasterAngle;
            LastTicks = now;
            // Each new rate is averaged with the previous result. Take a previous result of 0.004,
            // with the master moving 0.001 degrees in 0.5 s, an instant rate of 0.002. The new
            // result is (0.004 + 0.002) / 2 = 0.003 deg/s.
            VelocityMaster = (VelocityMaster + dAngle / dtSec) / 2.0; // average with last, not ideal
            LastMasterAngle = TelControlns.TelControl.AxisAngleDegsSec;
        }

        /// <summary>
        /// Body of the comm thread. Every millisecond or so it runs one pass: it first requests the
        /// version, then retries the config read until it succeeds, then sends a command if one of
        /// the flags is raised. After that it splits every waiting byte into binary or text
        /// replies, and finally sends any queued text command.
        /// </summary>
        private static void DoCommThreadBackground2()
        {
            do
            {
                Thread.Sleep(1);

                // Claiming InThread under the lock means only one comm loop runs the body at a
                // time. A loop that finds it taken skips to the loop test without touching the
                // flag.
                lock (InThreadLock)
                {
                    if (InThread == true)
                    {
                        continue;
                    }
                    InThread = true;
                }
                if (SPort2 != null)
                {
                    try
                    {
                        if (SPort2.IsOpen)
                        {
                            try
                            {
                                // Only "XV" and a CR are written; bytes 3 and 4 are set but not
                                // sent. Waiting 16 ms and resetting the framing first means the
                                // 'V' reply is parsed as text from the start of the buffer.
                                if (GotVersion == 0)
                                {
                                    TxBuffer2[0] = (byte)'X';	// Get Version
                                    TxBuffer2[1] = (byte)'V';
                                    TxBuffer2[2] = 0x0d;
                                    TxBuffer2[3] = (byte)'D';
                                    TxBuffer2[4] = 0x0;

                                    try
                                    {
                                        Thread.Sleep(16);// give time for binary responses to finish
                                        RxBufferPtr2 = 0;
                                        RcvBytesExpected2 = 0;
                                        // GotVersion becomes 1 only after a successful write. A
                                        // write that throws leaves it at 0, so the request is
                                        // repeated on the next pass.
                                        SPort2.Write(TxBuffer2, 0, 3);
                                        GotVersion = 1;
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (GotConfig == 0)
                                {
                                    // This is a synchronous exchange that reads the reply itself.
                                    // It starts on the pass after the version request and is
                                    // retried on every pass until it returns true.
                                    if (ReadCymeRaConfig() == false) GotConfig = 0; else GotConfig = 1;
                                }
                                // A command is sent either when a position command is wanted or
                                // when slave info is wanted. Both cases send the same command, and
                                // UpdateSlaveController clears both flags.
                                if (SendPositionCommandToSlave)
                                {
                                    UpdateSlaveController();

                                }
                                else if (GetSlaveInfo)
                                {
                                    UpdateSlaveController();
                                    GetSlaveInfo = false;
                                }
                                // Every byte already waiting is consumed in this pass. The framing
                                // mode is checked byte by byte, because a finished binary reply
                                // switches the mode back to text partway through the data.
                                while (SPort2.BytesToRead > 0)
                                {	// handle responses
                                    int R = (byte)SPort2.ReadByte();
                                    if (R < 0) continue;
                                    // In binary mode, bytes are stored until RcvBytesExpected2 of
                                    // them have arrived. With 41 expected, the reply is complete
                                    // when the byte at index 40 is stored. It is then decoded, and
                                    // the loop falls back to text mode.
                                    if (RcvBytesExpected2 > 0)
                                    {	// Binary
                                        RxBuffer2[RxBufferPtr2] = (byte)(R & 0xff);
                                        if (RxBufferPtr2 >= (RcvBytesExpected2 - 1))
                                        {
                                            RcvBytesExpected2 = 0;
                                            DoReceiveBytes(RxBuffer2, (RxBufferPtr2 + 1));
                                            RxBufferPtr2 = 0;
                                        }
                                        else
                                        {
                                            if (RxBufferPtr2 < RxBuffer2.Length) RxBufferPtr2++;
                                        }
                                        continue;
                                    }
                                    byte last = 0;
                                    // The previous byte is read only once at least two bytes are
                                    // buffered. A CR at index 0 followed by an LF is therefore
                                    // caught only by the special case below.
                                    if (RxBufferPtr2 > 1) last = RxBuffer2[RxBufferPtr2 - 1];

                                    RxBuffer2[RxBufferPtr2] = (byte)(R & 0xff);

                                    if (R == 10 && RxBufferPtr2 == 1)
                                    {	// no carriage return received for version string 'V'+crlf only!, Now seems to be other, too, hack
                                        last = 13;
                                    }
                                    // A CR LF pair ends a line. For "V125\r\n", the LF lands at
                                    // index 5, so the five bytes "V125\r" are decoded and the
                                    // pointer returns to 0 for the next line.
                                    if (R == 0x0a && last == 0x0d)
                                    {
                                        lock (RxString2)
                                        {
                                            RxString2 = System.Text.Encoding.ASCII.GetString(RxBuffer2, 0, (int)RxBufferPtr2);
                                            RxBufferPtr2 = 0;
                                        }
                                        DoReceiveString(RxString2);
                                        continue;
                                    }

                                    // The pointer advances for every stored byte that did not end
                                    // a line.
                                    if (RxBufferPtr2 < RxBuffer2.Length) RxBufferPtr2++;
                                }
                                // This runs after the read loop, so a clock reset queued while a
                                // binary reply was being decoded is written only once that reply
                                // has been consumed.
                                if (SendExtraString.Length > 0)
                                {
                                    Send(SendExtraString);
                                    SendExtraString = "";
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        DoLogString("InThreadBGioIsOp", Ex.Message);
                        Errors++;
                    }
                }
                // Releasing the guard at the end of the pass lets the next pass, or another comm
                // loop, take it.
                InThread = false;
            }
            while (KillMe == false);
        }
        /// <summary>
        /// Builds and sends the slave command: "YXR" and a CR, then 32 data bytes at offsets 4 to
        /// 35, then a two-byte checksum, and it expects a 41-byte binary reply. The Sec speed is
        /// the master velocity scaled by CorrectionFactorSec, minus the position error times a gain
        /// that shrinks as the error grows.
        /// </summary>
        private static void UpdateSlaveController()
        {
            TxBuffer2[0] = (byte)'Y';
            TxBuffer2[1] = (byte)'X';
            TxBuffer2[2] = (byte)'R';
            TxBuffer2[3] = 0x0d;
            // Master Sec angle in degrees converted to Pri motor ticks, plus the Pri offset. For
            // example, 90 degrees with 4000 ticks per revolution gives 1000 plus the offset. It is
            // sent in bytes 12 to 15.
            int PositionSec = (int)Math.Round(((TelControlns.TelControl.AxisAngleDegsSec / 360.0) * (double)(ServoData.MotorEncoderTicksRevPri))) + ServoData.EncoderPositionMotorOffsetPri;
            PositionErrorSec = ServoData.AngleMotorSec - TelControlns.TelControl.AxisAngleDegsSec;

            CalculateMasterVelocity();//VelocityMaster will represent the master's

            PositionErrorSecsSec = PositionErrorSec * 3600;
            // Half the absolute error is mapped through Function between ErrorGainSec and 0.1.
            // With the default gain of 2.0 the range is flipped. An error of 0.1 degrees gives
            // 0.05, below 0.1, so the gain is 2.0. An error of 2 degrees gives 1.0 and a gain of
            // 1.1. Above 4 degrees the gain is 0.1.
            DynamicErrorGainSec = Function(Math.Abs(PositionErrorSec * 0.5), ErrorGainSec, 0.1);//PosErr max .5 degree swell if don't have a radian conversion first

            // No correction is applied while the handpad is moving the slave, so manual motion is
            // not fought.
            if (SlaveHandpadWasPressed)
            {
                VelocityAdderSec = 0;
            }
            else
            {
                VelocityAdderSec = PositionErrorSec * DynamicErrorGainSec;
            }

            // For example, a master speed of 0.004 deg/s with a factor of 1.0, and the slave 0.01
            // degrees ahead with a gain of 2.0, gives an adder of 0.02 and NewVelSec = 0.004 -
            // 0.02 = -0.016. That is a reverse move at 0.016 deg/s.
            NewVelSec = VelocityMaster * CorrectionFactorSec - VelocityAdderSec;

            // The speed is sent as a magnitude, and the direction is carried by the goal position:
            // it is placed on the side of the current position that the motor must move toward.
            if (NewVelSec < 0)
            {	// motor requires negative direction
                Reversing = true;
                NewVelSec = -NewVelSec;
                // The goal is the current Sec motor position minus two revolutions measured in Pri
                // ticks. The positive branch adds the same amount.
                movTicksSec = ServoData.EncoderPositionMotorSec - ServoData.MotorEncoderTicksRevPri * 2;// sec is motor on mount, pri is "master"	
            }
            else
            {	// motor requires positive direction
                movTicksSec = ServoData.EncoderPositionMotorSec + ServoData.MotorEncoderTicksRevPri * 2;
                Reversing = false;
            }

            // The speed is converted to controller units for Sec ticks per revolution and capped
            // at the configured Sec slew speed. It is sent in bytes 8 to 11.
            int bass = (int)Math.Round(MyUtils.MyUtil.DegsPerSec2MotorSpeed(NewVelSec, (double)(ServoData.MotorEncoderTicksRevSec)));
            if (bass > ServoData.VelocitySlewSec) bass = ServoData.VelocitySlewSec;

            NewVelPri = 0;
            // NewVelPri is forced to 0, so the Pri speed in bytes 16 to 19 depends only on the
            // negated VelocityAdderPri.
            int tre = (int)Math.Round(MyUtils.MyUtil.DegsPerSec2MotorSpeed(NewVelPri - VelocityAdderPri, (double)(ServoData.MotorEncoderTicksRevPri)));
            int ofs = 0;
            // Each 32-bit value is packed little-endian, low byte first, matching the layout
            // DoBinaryResponse decodes.
            TxBuffer2[ofs + 4] = (byte)(movTicksSec & 0xff);			// Position Sec
            TxBuffer2[ofs + 5] = (byte)((movTicksSec & 0x0000ff00) >> 8);
            TxBuffer2[ofs + 6] = (byte)((movTicksSec & 0x00ff0000) >> 16);
            TxBuffer2[ofs + 7] = (byte)((movTicksSec & 0xff000000) >> 24);
            TxBuffer2[ofs + 8] = (byte)(bass & 0xff);			//bass is speed is max of current and simple (kind of) speed computation max from server
            TxBuffer2[ofs + 9] = (byte)((bass & 0x0000ff00) >> 8);
            TxBuffer2[ofs + 10] = (byte)((bass & 0x00ff0000) >> 16);
            TxBuffer2[ofs + 11] = (byte)((bass & 0xff000000) >> 24);
            TxBuffer2[ofs + 12] = (byte)(PositionSec & 0xff);
            TxBuffer2[ofs + 13] = (byte)((PositionSec & 0x0000ff00) >> 8);
            TxBuffer2[ofs + 14] = (byte)((PositionSec & 0x00ff0000) >> 16);
            TxBuffer2[ofs + 15] = (byte)((PositionSec & 0xff000000) >> 24);
            TxBuffer2[ofs + 16] = (byte)(tre & 0xff);			//same as bass but for x
            TxBuffer2[ofs + 17] = (byte)((tre & 0x0000ff00) >> 8);
            TxBuffer2[ofs + 18] = (byte)((tre & 0x00ff0000) >> 16);
            TxBuffer2[ofs + 19] = (byte)((tre & 0xff000000) >> 24);
            // Bytes 20 to 35 are always sent as zeros.
            for (int i = ofs + 20; i < ofs + 36; i++) TxBuffer2[(int)i] = 0;
            // The loop sums bytes 4 to 29, because its bound is 30. The low 8 bits go into byte 36
            // and the inverted high bits into byte 37. A sum of 0x0345 gives 0x45 and 0xFC.
            int ChkSum = 30;
            int ChkSum2 = 0;
            for (int i = ofs + 4; i < ChkSum; i++) ChkSum2 += TxBuffer2[(int)i];
            TxBuffer2[ofs + 36] = (byte)(ChkSum2 & 0xff);		// Checksum
            ChkSum2 = ChkSum2 >> 8;
            ChkSum2 = ~ChkSum2;
            TxBuffer2[ofs + 37] = (byte)(ChkSum2 & 0xff);		// Checksum2

            // Sends 38 bytes and sets the receive loop to expect a 41-byte binary reply.
            Send(TxBuffer2, (uint)(ofs + 38), 41);
            SendPositionCommandToSlave = false;
            GetSlaveInfo = false;
        }
        /// <summary>
        /// Sets all four encoder offsets so that raw count plus offset equals the given angle,
        /// which is in radians for both axes. A quarter turn, pi/2, with 4000 ticks per revolution
        /// targets 1000 ticks. A raw count of 250 then gives an offset of 750. Positions and angles
        /// change on the next decoded frame.
        /// </summary>
        internal static void SyncAxis(double AnglePri, double AngleSec)
        { // zeros  after slewit syncs radians from 'master'
            int LocationTicks = (int)Math.Round((AnglePri / 6.28318530718) * ServoData.MotorEncoderTicksRevPri);
            ServoData.EncoderPositionMotorOffsetPri = LocationTicks - ServoData.EncoderPositionMotorRawPri;// need adding back to motor or scope encoder raw

            LocationTicks = (int)Math.Round((AngleSec / 6.28318530718) * ServoData.MotorEncoderTicksRevSec);
            ServoData.EncoderPositionMotorOffsetSec = LocationTicks - ServoData.EncoderPositionMotorRawSec;

            LocationTicks = (int)Math.Round((AnglePri / 6.28318530718) * ServoData.ScopeEncoderTicksRevPri);
            ServoData.EncoderPositionScopeOffsetPri = LocationTicks - ServoData.EncoderPositionScopeRawPri;

            LocationTicks = (int)Math.Round((AngleSec / 6.28318530718) * ServoData.ScopeEncoderTicksRevSec);
            ServoData.EncoderPositionScopeOffsetSec = LocationTicks - ServoData.EncoderPositionScopeRawSec;
        }
        private static void DoLogString(string message, string mess2)
        {
            System.Console.WriteLine(message + mess2);
        }
        /// <summary>
        /// Creates the serial port, opens it at 19200 baud with 8 data bits and no parity, and
        /// starts a high-priority comm thread if none is alive. Returns false with a log line when
        /// creation, the Linux device check or the open fails.
        /// </summary>
        internal static bool OpenPort() // opens secondary port!
        {

            int hCase = 0;
            try
            {
                SPort2 = new SerialPort();
            }
            catch (Exception Ex)
            {
                Errors++;
                DoLogString("Couldn't create Serial Port: " + PortName2S, Ex.Message);
                return false;
            }
            try
            {	// timeouts,databits,parity,bps, handshaking,#threadpriority
                string pn = PortName2S;
                // Everything from the first ':' or space onward is dropped, so "COM3: USB" becomes
                // "COM3". A separator at index 0 is kept.
                int ix = pn.IndexOf(":");
                if (ix > 0) pn = pn.Substring(0, ix);
                ix = pn.IndexOf(" ");
                if (ix > 0) pn = pn.Substring(0, ix);
                // On Linux the port name is a device path. A missing file is reported and false is
                // returned before any open is attempted.
                if (MyUtils.MyUtil.IsLinux)
                {
                    if (System.IO.File.Exists(pn) == false)
                    {
                        DoLogString("Couldn't find serial port! Port=" + pn.ToString(), "");
                        return false;
                    }
                }
                SPort2.PortName = pn;
                hCase = 1;
                SPort2.ErrorReceived += new SerialErrorReceivedEventHandler(OnErrorReceived);
                SPort2.Parity = Parity.None;//ori servo
                SPort2.BaudRate = 19200;
                SPort2.DataBits = 8;
                // If the first open fails, it is tried once more after 700 ms. A second failure
                // goes to the outer catch and makes the method return false.
                try
                {
                    SPort2.Open();
                }
                catch
                {
                    try
                    {	// msft bug recovery
                        Thread.Sleep(700);
                        SPort2.Open();
                    }
                    catch (Exception E)
                    {
                        throw (E);
                    }
                }
                hCase = 9;
                // A comm thread is only started here when none is alive. The constructor still
                // starts one of its own after this returns. A thread still ending after Close is
                // waited for, so the reopened port gets a thread.
                if (CommThread != null && KillMe) CommThread.Join();
                if (CommThread == null || CommThread.IsAlive == false)
                {
                    KillMe = false;
                    hCase = 10;
                    CommThread = new Thread(new ThreadStart(DoCommThreadBackground2));
                    hCase = 11;
                    ThreadPriority defPri = CommThread.Priority;
                    hCase = 12;
                    DoLogString("1DefaultThreadPriority=" + defPri.ToString(), "");
                    hCase = 13;
                    if (MyUtils.MyUtil.IsLinux)
                    {
                        try
                        {
                            // Raising the priority may throw on Linux. The exception is swallowed
                            // and the thread starts at its default priority.
                            CommThread.Priority = ThreadPriority.Highest;
                        }
                        catch (Exception E)
                        {
                            if (E.Message[0] == ' ') hCase++;
                        }

                    }
                    else
                    {
                        CommThread.Priority = ThreadPriority.Highest;
                    }
                    hCase = 14;
                    DoLogString("2DefaultThreadPriority=" + defPri.ToString(), "");
                    CommThread.Start();
                    defPri = CommThread.Priority;
                    hCase = 15;
                }
            }
            catch (Exception Ex)
            {
                Errors++;
                DoLogString("Couldn't Open Port!", Ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes a binary command of cnt bytes and switches the receive loop to expect a reply of
        /// BExpected bytes. Bytes still pending are logged, and they are discarded unless they
        /// drain within 1 ms.
        /// </summary>
        internal static void Send(byte[] b, uint cnt, uint BExpected)
        {
            try
            {
                if (SPort2 != null && SPort2.IsOpen)
                {
                    Sending2 = true;
                    if (RxBufferPtr2 != 0)
                    {
                        DoLogString("Send(b cnt exp) CLobberingReceivedBytes1", "No Exception though");
                    }
                    // A single 1 ms wait gives a reply already in flight one chance to be read
                    // before the input buffer is cleared. Either outcome is only logged.
                    int k = SPort2.BytesToRead;
                    if (k > 0)
                    {
                        Thread.Sleep(1);
                        k = SPort2.BytesToRead;
                        if (k > 0) DoLogString("Send(b cnt exp) CLobberingReceivedBytes2! BTR=" + k.ToString(), " No Exception though");
                        else DoLogString("Would have clobbered but waited a mS!", "No Exception");
                    }
                    // Buffers are cleared and the expected count is set before the write. That way
                    // a fast reply is framed as binary from its first byte and cannot land on
                    // stale data.
                    RxBufferPtr2 = 0;
                    SPort2.DiscardInBuffer();
                    SPort2.DiscardOutBuffer();
                    RcvBytesExpected2 = BExpected;
                    Sending2 = true;
                    SPort2.Write(b, 0, (int)cnt);
                }
            }
            catch (Exception Ex)
            {
                DoLogString("Send(b cnt exp).", Ex.Message);
                Errors++;
            }
            Sending2 = false;
        }
        /// <summary>
        /// Sends a text command and puts the receive loop back into text mode so the reply is read
        /// as a CR LF line. Exceptions are logged and never thrown.
        /// </summary>
        internal static void Send(String s)
        {
            RxBufferPtr2 = 0;
            RcvBytesExpected2 = 0;
            try
            {
                if (SPort2 != null && SPort2.IsOpen)
                {
                    Sending2 = true;
                    if (RxBufferPtr2 != 0)
                    {
                        DoLogString("Send(Str2) CLobberingReceivedBytes1", "No Exception though");
                        RxBufferPtr2 = 0;
                    }
                    if (SPort2.BytesToRead > 0)
                    {
                        DoLogString("Send(Str2) CLobberingReceivedBytes2", "No Exception though");
                    }
                    try
                    {
                        // WriteLine adds the port's NewLine, which is "\n" by default, after the
                        // text. A command that ends in "\r", such as the clock reset, therefore
                        // goes out ending in CR LF.
                        SPort2.WriteLine(s);
                        Sending2 = true;
                    }
                    catch (Exception Ex)
                    {
                        DoLogString("Send(str)", Ex.Message);
                        Errors++;
                    }
                }
            }
            catch (Exception Ex)
            {
                DoLogString("Send(str)io", Ex.Message);
            }
            Sending2 = false;
        }

        /// <summary>
        /// Logs the serial error type; the comm loop keeps running.
        /// </summary>
        private static void OnErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            Exception Ex = new Exception(e.EventType.ToString());
            DoLogString(Ex.Message, "");
        }

        /// <summary>
        /// Closes and disposes the port, then sets KillMe so the comm loop exits after its current
        /// pass. An exception while closing is logged, and KillMe is still set.
        /// </summary>
        internal static void Close()
        {
            try
            {
                if (SPort2 != null)
                {
                    SPort2.Close();
                    SPort2.Dispose();
                }
            }
            catch (Exception Ex)
            {
                Errors++;
                DoLogString("Couldn't Close Port", Ex.Message);
            }
            KillMe = true;
        }
        /// <summary>
        /// Requests the controller's configuration block and reads it synchronously on the calling
        /// thread, the comm loop, without going through the receive loop. It decodes one of two
        /// layouts chosen by the firmware version. Returns false on a closed port, timeout, bad
        /// checksum or exception.
        /// </summary>
        private static bool ReadCymeRaConfig()
        {
            if (SPort2 == null) return false;
            if (SPort2.IsOpen == false) return false;

            byte[] CmndStr = new byte[4];
            for (uint i = 0; i < CmndStr.Length; i++)
            {
                CmndStr[i] = 0;
            }

            CmndStr[0] = (byte)'S';
            CmndStr[1] = (byte)'C';
            CmndStr[2] = (byte)0x0d;
            CmndStr[3] = (byte)'\\';	//cksum

            try
            {
                // From version 12 on, the request includes the fourth byte and expects 514 bytes.
                // Older versions get three bytes and expect 130. GotVersion must be 2 first, or
                // Version is still 0 and the old size is used.
                uint RcvBytes = 130;
                if (ServoData.Version >= 12)
                {
                    RcvBytes = 514;
                    Send(CmndStr, 4, RcvBytes);
                }
                else
                {
                    Send(CmndStr, 3, RcvBytes);
                }

                long TOut = System.DateTime.Now.Ticks;
                while (SPort2.BytesToWrite > 0)
                {
                    Thread.Sleep(1);
                    // 10000 ticks is 1 ms of DateTime time, so this waits at most about 100 ms for
                    // the output to drain. TOut set to 0 marks the timeout.
                    if ((System.DateTime.Now.Ticks - TOut) > 1000000L)
                    {
                        TOut = 0;
                        break;
                    }
                }
                if (TOut == 0)
                {
                    return false;
                }


                // Waits up to 700 ms, measured in Environment.TickCount milliseconds, for the
                // whole reply to be buffered. A partial reply fails the read, and the comm loop
                // retries on its next pass.
                int BiggerTimeout = System.Environment.TickCount;
                bool BiggerTimed = false;
                while (true)
                {
                    if (SPort2.BytesToRead >= (int)RcvBytes) break;
                    if ((System.Environment.TickCount - BiggerTimeout) > 700)
                    {
                        BiggerTimed = true;
                        break;
                    }
                    Thread.Sleep(1);
                }
                if (BiggerTimed)
                {
                    return false;
                }
                // The reply overwrites the start of RxBuffer2, the same buffer the receive loop
                // uses.
                SPort2.Read(RxBuffer2, 0, (int)RcvBytes);

                // The sum covers everything except the last two bytes. These hold its low byte and
                // then its next byte, so a sum of 0x1A2B must end in 0x2B and then 0x1A.
                int ChkSum = 0;
                for (int i = 0; i < RcvBytes - 2; i++)
                {
                    ChkSum += RxBuffer2[i];
                }

                // A block whose bytes sum to zero is rejected, even though its checksum bytes of
                // zero would otherwise match.
                if (ChkSum == 0) return false; // only valid ZERO is in command
                if ((byte)(ChkSum & 0xff) != RxBuffer2[RcvBytes - 2]) return false;
                if ((byte)((ChkSum >> 8) & 0xff) != RxBuffer2[RcvBytes - 1]) return false;

                // In the version 12 layout, the Sec block starts at offset 0 and the Pri block at
                // offset 100. Each block has the same field order, so both are parsed the same
                // way, with only the start offset changing.
                if (ServoData.Version >= 12)
                {
                    string ConfigdisplayY = "";
                    string ConfigdisplayX = "";
                    int ptr = 0;
                    ServoData.AccelerationSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "AccelX=" + ServoData.AccelerationSec + "\r\n";


                    ServoData.ServoLoopCountUpSec = GetuInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "ServoLpCountup=" + ServoData.ServoLoopCountUpSec + "\r\n";

                    ServoData.AccelerationFeedFwdSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "AccelFF=" + ServoData.AccelerationFeedFwdSec + "\r\n";
                    ServoData.ErrorLimitSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "ErrorLimX=" + ServoData.ErrorLimitSec + "\r\n";

                    ServoData.PropSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "PropTrkX=" + ServoData.PropSec + "\r\n";

                    ServoData.IntSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "IntTrkX=" + ServoData.IntSec + "\r\n";

                    ServoData.DerSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "DerTrkX=" + ServoData.DerSec + "\r\n";

                    ServoData.OutLimSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "OutLimX=" + ServoData.OutLimSec + "\r\n";

                    // The current limit is a single byte followed by one padding byte, so the
                    // pointer moves by two.
                    ServoData.CurLimSec = RxBuffer2[ptr++];
                    ptr++;
                    ConfigdisplayX += "CurLimX=" + ServoData.CurLimSec + "\r\n";

                    ServoData.Bits_Sec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "BitsX=" + ServoData.Bits_Sec + "\r\n";

                    ServoData.IntLimSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "IntLimX=" + ServoData.IntLimSec + "\r\n";

                    ServoData.MotorLoc270Sec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "MotLoc270X=" + ServoData.MotorLoc270Sec + "\r\n";

                    ServoData.VelocitySlewSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "SlewSpdX=" + ServoData.VelocitySlewSec + "\r\n";

                    ServoData.VelocityPanSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "PanSpdX=" + ServoData.VelocityPanSec + "\r\n";

                    ServoData.VelocityTweakSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "TweakSpdX=" + ServoData.VelocityTweakSec + "\r\n";

                    ServoData.VelocityGuideSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "GuideSpdX=" + ServoData.VelocityGuideSec + "\r\n";

                    ServoData.TicksMotorAngleSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "TicksMotAngX=" + ServoData.TicksMotorAngleSec + "\r\n";

                    ServoData.MotorEncoderTicksRevSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "MotorTPRX=" + ServoData.MotorEncoderTicksRevSec + "\r\n";//encoder config data

                    ServoData.ScopeEncoderTicksRevSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "ScopeTPR=" + ServoData.ScopeEncoderTicksRevSec + "\r\n";//encoder config data

                    ServoData.SpeedFeedFwdSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "SpdFFX=" + ServoData.SpeedFeedFwdSec + "\r\n";

                    ServoData.SixPoleDataSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "SixPoleDataX=" + ServoData.SixPoleDataSec + "\r\n";

                    ServoData.DefaultFlashSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "DfltFlashX=" + ServoData.DefaultFlashSec + "\r\n";

                    ServoData.PropSlewSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "PropSlewX=" + ServoData.PropSlewSec + "\r\n";

                    ServoData.IntSlewSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "IntSlewX=" + ServoData.IntSlewSec + "\r\n";

                    ServoData.DerSlewSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "DerSlewX=" + ServoData.DerSlewSec + "\r\n";

                    ServoData.PIDDeadBandSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "PIDDeadBndX=" + ServoData.PIDDeadBandSec + "\r\n";

                    ServoData.InitWindingPWMSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "InitWindX=" + ServoData.InitWindingPWMSec + "\r\n";

                    ServoData.InitWindingLowPWMSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "InitWIndLowX=" + ServoData.InitWindingLowPWMSec + "\r\n";

                    ServoData.BrakeRlsThrshldSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "BrakeThreshX=" + ServoData.BrakeRlsThrshldSec + "\r\n";

                    // The Pri block starts at a fixed offset, whatever length the Sec block parsed
                    // to.
                    ptr = 100;
                    ServoData.AccelerationPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "AccelY=" + ServoData.AccelerationPri + "\r\n";


                    ServoData.ServoLoopCountUpPri = GetuInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "ServoLpCountup=" + ServoData.ServoLoopCountUpPri + "\r\n";

                    ServoData.AccelerationFeedFwdPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "AccelFF=" + ServoData.AccelerationFeedFwdPri + "\r\n";
                    ServoData.ErrorLimitPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "ErrorLimY=" + ServoData.ErrorLimitPri + "\r\n";

                    ServoData.PropPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "PropTrkY=" + ServoData.PropPri + "\r\n";

                    ServoData.IntPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "IntTrkY=" + ServoData.IntPri + "\r\n";

                    ServoData.DerPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "DerTrkY=" + ServoData.DerPri + "\r\n";

                    ServoData.OutLimPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "OutLimY=" + ServoData.OutLimPri + "\r\n";

                    ServoData.CurLimPri = RxBuffer2[ptr++];
                    ptr++;
                    ConfigdisplayY += "CurLimY=" + ServoData.CurLimPri + "\r\n";

                    ServoData.Bits_Pri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "BitsY=" + ServoData.Bits_Pri + "\r\n";

                    ServoData.IntLimPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "IntLimY=" + ServoData.IntLimPri + "\r\n";

                    ServoData.MotorLoc270Pri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "MotLoc270Y=" + ServoData.MotorLoc270Pri + "\r\n";

                    ServoData.VelocitySlewPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "SlewSpdY=" + ServoData.VelocitySlewPri + "\r\n";

                    ServoData.VelocityPanPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "PanSpdY=" + ServoData.VelocityPanPri + "\r\n";

                    ServoData.VelocityTweakPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "TweakSpdY=" + ServoData.VelocityTweakPri + "\r\n";

                    ServoData.VelocityGuidePri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "GuideSpdY=" + ServoData.VelocityGuidePri + "\r\n";

                    ServoData.TicksMotorAnglePri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "TicksMotAngY=" + ServoData.TicksMotorAnglePri + "\r\n";

                    ServoData.MotorEncoderTicksRevPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "MotorTPRY=" + ServoData.MotorEncoderTicksRevPri + "\r\n";//encoder config data

                    ServoData.ScopeEncoderTicksRevPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "ScopeTPR=" + ServoData.ScopeEncoderTicksRevPri + "\r\n";//encoder config data

                    ServoData.SpeedFeedFwdPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "SpdFFY=" + ServoData.SpeedFeedFwdPri + "\r\n";

                    ServoData.SixPoleDataPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "SixPoleDataY=" + ServoData.SixPoleDataPri + "\r\n";

                    ServoData.DefaultFlashPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "DfltFlashY=" + ServoData.DefaultFlashPri + "\r\n";

                    ServoData.PropSlewPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "PropSlewY=" + ServoData.PropSlewPri + "\r\n";

                    ServoData.IntSlewPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "IntSlewY=" + ServoData.IntSlewPri + "\r\n";

                    ServoData.DerSlewPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "DerSlewY=" + ServoData.DerSlewPri + "\r\n";

                    ServoData.PIDDeadBandPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "PIDDeadBndY=" + ServoData.PIDDeadBandPri + "\r\n";

                    ServoData.InitWindingPWMPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "InitWindY=" + ServoData.InitWindingPWMPri + "\r\n";

                    ServoData.InitWindingLowPWMPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "InitWIndLowY=" + ServoData.InitWindingLowPWMPri + "\r\n";

                    ServoData.BrakeRlsThrshldPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "BrakeThreshY=" + ServoData.BrakeRlsThrshldPri + "\r\n";
                    ServoData.ControllerAddress = 1;//OBSOLETE 
                    ServoData.ConfigStringPri = ConfigdisplayY;
                    ServoData.ConfigStringSec = ConfigdisplayX;

                }
                else
                {

                    // The older layout is one sequential record: Sec tuning, Pri tuning, then
                    // platform and latitude values. After that come four ticks-per-revolution
                    // counts stored big-endian, then slew, pan and guide speeds as alternating Sec
                    // and Pri values, and finally the comm and spiral settings.
                    string ConfigdisplayY = "";
                    string ConfigdisplayX = "";
                    int ptr = 0;
                    ServoData.AccelerationSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "AccelX=" + ServoData.AccelerationSec + "\r\n";

                    ServoData.VelocitySec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "VelocityX=" + ServoData.VelocitySec + "\r\n";

                    ServoData.ErrorLimitSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "ErrorLimX=" + ServoData.ErrorLimitSec + "\r\n";

                    ServoData.PropSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "PropX=" + ServoData.PropSec + "\r\n";

                    ServoData.IntSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "IntegX=" + ServoData.IntSec + "\r\n";

                    ServoData.DerSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "DerivX=" + ServoData.DerSec + "\r\n";

                    ServoData.OutLimSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "OutLimX=" + ServoData.OutLimSec + "\r\n";

                    ServoData.CurLimSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "CurLimX=" + ServoData.CurLimSec + "\r\n";

                    ServoData.IntLimSec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "IntLimX=" + ServoData.IntLimSec + "\r\n";

                    ServoData.Bits_Sec = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "BitsX=" + ServoData.Bits_Sec + "\r\n";


                    ServoData.AccelerationPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "AccelY=" + ServoData.AccelerationPri + "\r\n";

                    ServoData.VelocityPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "VelocityY=" + ServoData.VelocityPri + "\r\n";

                    ServoData.ErrorLimitPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "ErrorLimY=" + ServoData.ErrorLimitPri + "\r\n";

                    ServoData.PropPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "PropY=" + ServoData.PropPri + "\r\n";

                    ServoData.IntPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "IntegY=" + ServoData.IntPri + "\r\n";

                    ServoData.DerPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "DerivY=" + ServoData.DerPri + "\r\n";

                    ServoData.OutLimPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "OutLimY=" + ServoData.OutLimPri + "\r\n";

                    ServoData.CurLimPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "CurLimY=" + ServoData.CurLimPri + "\r\n";

                    ServoData.IntLimPri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "IntLimY=" + ServoData.IntLimPri + "\r\n";

                    ServoData.Bits_Pri = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "BitsY=" + ServoData.Bits_Pri + "\r\n";
                    ServoData.ControllerAddress = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ServoData.PlatformSpeed = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ServoData.PlatformUpDown = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ServoData.PlatformGoal = GetIntFromByteArray(RxBuffer2, ref ptr);
                    // The latitude and the four tick counts use the Back readers, which take the
                    // high byte first; the rest of the record is low byte first.
                    ServoData.Latitude = GetInt16FromByteBackArray(RxBuffer2, ref ptr);

                    ServoData.ScopeEncoderTicksRevPri = GetIntFromByteBackArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "ScopeTPRY=" + ServoData.ScopeEncoderTicksRevPri + "\r\n";

                    ServoData.ScopeEncoderTicksRevSec = GetIntFromByteBackArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "ScopeTPRX=" + ServoData.ScopeEncoderTicksRevSec + "\r\n";

                    ServoData.MotorEncoderTicksRevPri = GetIntFromByteBackArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "MotorTPRY=" + ServoData.MotorEncoderTicksRevPri + "\r\n";

                    ServoData.MotorEncoderTicksRevSec = GetIntFromByteBackArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "MotorTPRX=" + ServoData.MotorEncoderTicksRevSec + "\r\n";

                    ServoData.VelocitySlewSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "SlewRateX=" + ServoData.VelocitySlewSec + "\r\n";

                    ServoData.VelocitySlewPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "SlewRateY=" + ServoData.VelocitySlewPri + "\r\n";

                    ServoData.VelocityPanSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "PanRateX=" + ServoData.VelocityPanSec + "\r\n";

                    ServoData.VelocityPanPri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "PanRateX=" + ServoData.VelocityPanPri + "\r\n";

                    ServoData.VelocityGuideSec = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayX += "GuideRateX=" + ServoData.VelocityGuideSec + "\r\n";

                    ServoData.VelocityGuidePri = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "GuideRateY=" + ServoData.VelocityGuidePri + "\r\n";

                    ConfigdisplayY += "\r\nPlatFrmSpd=" + ServoData.PlatformSpeed + "\r\n";
                    ConfigdisplayY += "PlatFrmUpDn=" + ServoData.PlatformUpDown + "\r\n";
                    ConfigdisplayY += "PlatFrmUpGoal=" + ServoData.PlatformGoal + "\r\n";
                    ConfigdisplayY += "Latitude=" + ServoData.Latitude + "\r\n";

                    ServoData.CommTimeout = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "CommTimeout=" + ServoData.CommTimeout + "\r\n";
                    ServoData.BaudRate = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "BaudRate=" + ServoData.BaudRate + "\r\n";
                    ServoData.ArgoNavisBits = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "ArgoNavisBits=" + ServoData.ArgoNavisBits + "\r\n";
                    ServoData.SpiralDistance = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "SpiralDistance=" + ServoData.SpiralDistance + "\r\n";
                    ServoData.SpiralRate = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "SpiralRate=" + ServoData.SpiralRate + "\r\n";
                    ServoData.BacklashRate = GetIntFromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "BacklashRate=" + ServoData.BacklashRate + "\r\n";
                    ServoData.Spare1 = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "Spare1=" + ServoData.Spare1 + "\r\n";
                    ServoData.Spare2 = GetInt16FromByteArray(RxBuffer2, ref ptr);
                    ConfigdisplayY += "Spare2=" + ServoData.Spare2 + "\r\n";
                    ServoData.ConfigStringSec = ConfigdisplayX;
                    ServoData.ConfigStringPri = ConfigdisplayY;

                }
            }
            catch (Exception Ex)
            {
                // The exception is logged only when its message contains "ime" past the first
                // character. Either way the method returns false, and the comm loop retries.
                if (Ex.Message.IndexOf("ime") > 0) DoLogString("Exception Reading Configuration! ex=", Ex.Message);
                return false;
            }

            // GotConfig is set to 2 here, but the comm loop sets it to 1 when this returns true.
            // Either value stops the retries.
            GotConfig = 2;
            return true;
        }
        /// <summary>
        /// Reads a little-endian 32-bit int and moves the cursor on by 4. Bytes 0x10 0x27 0x00 0x00
        /// give 10000, and a top byte of 0x80 or more gives a negative result.
        /// </summary>
        static private int GetIntFromByteArray(byte[] b, ref int strt)
        {
            int ret = (int)(b[(int)strt] + (b[(int)(strt + 1)] << 8) + (b[(int)strt + 2] << 16) + (b[(int)strt + 3] << 24));
            strt = strt + 4;
            return ret;
        }
        /// <summary>
        /// Same as GetIntFromByteArray but unsigned, so four 0xFF bytes give 4294967295 rather than
        /// -1.
        /// </summary>
        static private uint GetuIntFromByteArray(byte[] b, ref int strt)
        {
            uint ret = (uint)(b[strt] + ((uint)b[(int)(strt + 1)] << 8) + ((uint)b[strt + 2] << 16) + ((uint)b[strt + 3] << 24));
            strt = strt + 4;
            return ret;
        }
        /// <summary>
        /// Reads a little-endian 16-bit value as unsigned, from 0 to 65535, and moves the cursor on
        /// by 2.
        /// </summary>
        static private ushort GetuInt16FromByteArray(byte[] b, ref int strt)
        {
            ushort ret = (ushort)((b[(int)strt] + (b[(int)(strt + 1)] << 8)));
            strt = strt + 2;
            return ret;
        }
        /// <summary>
        /// Reads a big-endian 32-bit int, high byte first. Bytes 0x00 0x00 0x27 0x10 give 10000.
        /// The cursor moves on by 4.
        /// </summary>
        static private int GetIntFromByteBackArray(byte[] b, ref int strt)
        {
            int ret = (int)((b[(int)strt] << 24) + (b[(int)(strt + 1)] << 16) + (b[(int)strt + 2] << 8) + (b[(int)strt + 3]));
            strt = strt + 4;
            return ret;
        }
        /// <summary>
        /// Reads a little-endian 16-bit value. The cast to Int16 makes it signed, so 0xFF 0xFF
        /// gives -1 and 0x10 0x27 gives 10000. The cursor moves on by 2.
        /// </summary>
        static private Int16 GetInt16FromByteArray(byte[] b, ref int strt)
        {
            Int16 ret = (Int16)((b[(int)strt] + (b[(int)(strt + 1)] << 8)));
            strt = strt + 2;
            return ret;
        }
        /// <summary>
        /// Big-endian counterpart of GetInt16FromByteArray: 0x27 0x10 gives 10000 and 0xFF 0xFE
        /// gives -2.
        /// </summary>
        static private Int16 GetInt16FromByteBackArray(byte[] b, ref int strt)
        {
            Int16 ret = (Int16)((b[(int)strt] << 8) + (b[(int)(strt + 1)]));
            strt = strt + 2;
            return ret;
        }
    }
}
