using System;
using ConfigCntrl;
using MyUtils;

namespace ServoCommNS
{
    /// <summary>
    /// Comm layer of the engine: holds what the servo controller reports (encoders, bits, clock,
    /// limits, config) and the commands queued for it, and runs the exchange with the controller
    /// over CommPort (ServoCommCycle.cs). When the port can't be opened it fakes the servos.
    /// X is the secondary (Alt/Dec) axis, Y the primary (Az/RA) axis. Loc = raw count + offset.
    /// </summary>
    internal partial class ServoComm
    {
        /// <summary>
        /// The engine's control pass, called after every controller reply with forced false.
        /// </summary>
        internal virtual void TelControlTimer(bool forced)
        {
        }

        #region port and session
        internal static int Instnce = 0;
        internal CommPort scsp;
        internal string scSCPort = "";
        internal int BaudRate = 19200;
        internal volatile bool scIsInitialized = false;
        internal bool ExceptionHappened = false;
        internal int NAnsweredScope = 0;
        internal int scDisplay = 0;
        internal int sct2counter = 0;
        internal GurleyInterpolationErrorCorrection Gurl = new GurleyInterpolationErrorCorrection();
        internal bool scFakeA = false;
        internal bool scDisableFakeServos = false;
        internal bool scTimeOutA = false;
        internal long scTelControlTimerTO = 0;
        internal int TimerCntA = 0;         // comm ticks without a status frame
        internal bool scReceivedFirst = false;
        internal bool scScpBinDone = false;
        internal bool scReceivedButNotEncoderUpdated = false;
        internal int scGifb = 0;            // status frames taken
        internal int scBadFrames = 0;
        internal bool scGotControllerConfig = false;
        internal bool scDidTelControlTimer = false;
        internal bool scTimerTickHappened = false;
        internal double scCommTime = 0;     // ms from request to status frame
        internal double scCommTimeAve = 0;
        internal bool scRestoreControllers = false;
        internal bool scRestoreControllersTrack = false;
        internal int CycleComms = 0;
        internal bool AsciiCSEnabled = false;
        internal bool scToggleACSMode = false;
        internal DateTime scScpSentTime = DateTime.Now;
        internal DateTime scScpReceiveTime = DateTime.Now;
        #endregion

        #region what the controller reports
        internal double AlMotEncRaw, AzMotEncRaw, AlScpEncRaw, AzScpEncRaw;
        internal double scAlMotEncLoc, scAzMotEncLoc, scAlScpEncLoc, scAzScpEncLoc;
        internal double scAlMotOffset, scAzMotOffset, scAlScpOffset, scAzScpOffset;
        internal double scAlScpGurlOffset, scAzScpGurlOffset;
        internal double scAlTempMotOffset, scAzTempMotOffset, scAlTempScpOffset, scAzTempScpOffset;
        internal bool UpdatedAlMotOff, UpdatedAzMotOff, UpdatedAlScpOff, UpdatedAzScpOff;
        internal int scAlMotAtAlTick, scAzMotAtAzTick;
        internal int scKeyBits = 0;
        internal bool scKeyPadPressed = false;
        internal int scXBits = 0;
        internal int scControllerBits = 0;  // frame byte 20, or-ed until the tracking log clears it
        internal bool scAlStopped = true, scAzStopped = true;
        internal bool AlMotorMan = false, AzMotorMan = false;
        internal int scScopeMotorsAreStoppedStatus = 1;
        internal uint scScpMilliseconds = 0;
        internal int sc_mSecClockRolledOver = 0;
        internal bool scNeedToResetServoClock = false;
        internal double scAvgAIn0, scAvgAIn1;   // pot A/D averages, Az then Al
        internal double scScpTemp = 0, scScpVolts = 0;
        internal double scCymeRaVersion = 0;
        internal bool scBrushlessController = false;
        internal double BLPositionErrorAl, BLPositionErrorAz;
        internal int BLErrorBitsAl, BLErrorBitsAz;
        internal double BLPIDOutAl, BLPIDOutAz, BLMotorCurrAl, BLMotorCurrAz;
        internal double BLMotorVoltsAl, BLMotorVoltsAz, BLCPUTempAl, BLCPUTempAz;
        internal bool LimitPlusAl, LimitPlusAz, LimitMinusAl, LimitMinusAz, HomingAl, HomingAz;
        internal bool scXPECSync, scYPECSync, scXPECSyncOS, scYPECSyncOS;
        internal bool scAzPECPlaying, scAzPECRecording;
        internal bool FakePECAl = false;
        internal bool AltAzInSouth = false;
        #endregion

        #region parameters (controller config, else cfg)
        internal double AlMotorTicksPerRev, AzMotorTicksPerRev, AlScopeTicksPerRev, AzScopeTicksPerRev;
        internal double AlSlewRate, AzSlewRate, AlPanRate, AzPanRate, AlGuideRate, AzGuideRate;
        internal bool SendAzGuideRate = false, SendAlGuideRate = false;
        internal int AccelerationRawPri = 500, AccelerationRawSec = 500;
        internal double scFarEnoughAwayAz = CNST.FarFarAway, scFarEnoughAwayAl = CNST.FarFarAway;
        internal bool IgnoreKeypad = false;
        #endregion

        #region commands and state the engine sets
        internal double scMoveAzLocation, scMoveAlLocation, scAzMotSpeed, scAlMotSpeed;
        internal bool MoveAzMot = false, MoveAlMot = false;
        internal bool scStopAzAxis = false, scStopAlAxis = false;
        internal bool scCancelAlign = false;
        internal int scTrackFromHere = 0;   // 2: settle after the hand pad, then track from here
        internal bool scNeedTrackFromHere = false;
        internal bool scAltitudeReverse = false;
        internal bool scLookingEast = false;
        internal double scRightAscension, scDeclination;
        internal double scLastSetAltitude = 0;
        /// <summary>Sent next cycle, its reply in scASCOMReturnString; posting drops an older reply that nobody read.</summary>
        internal string scASCOMString
        {
            get { return ascomString; }
            set { ascomString = value; if (value.Length > 0) scASCOMReturnString = ""; }
        }
        string ascomString = "";
        internal string scASCOMReturnString = "";
        internal string scASCOMBlindString = "";    // sent next cycle, reply dropped
        internal string scASCOMBoolString = "";
        internal bool scIntentionalBlinky = false;
        internal bool scGuide = false, scSetGuide = false, scGuiding = false;
        internal bool scScriptPanning = false;
        internal bool scSatTrackingWinUp = false;
        internal bool SentNewAl = false;
        internal bool SlewingAl = false, SlewingAz = false;
        internal bool ShutDown = false;
        internal DateTime LastTimerTime = DateTime.Now;
        internal int LowErrorAWhile = 0;
        internal bool ReceivingPECTable = false;
        internal string NextString = "";
        internal bool NextStringReady = false;
        #endregion

        private Config sccfg;

        /// <summary>
        /// Takes ticks per revolution, saved offsets, option bits and baud rate from the config.
        /// The controller's own config block later replaces the ticks and rates.
        /// </summary>
        internal void scSetupCfg(Config c)
        {
            sccfg = c;
            AlMotorTicksPerRev = c.AlMotTicksPerRev;
            AzMotorTicksPerRev = c.AzMotTicksPerRev;
            AlScopeTicksPerRev = c.AlScpTicksPerRev;
            AzScopeTicksPerRev = c.AzScpTicksPerRev;
            if ((c.Option2Bits & 64) == 0)
            {
                scAlMotOffset = c.AlOffsetSaved;
                scAzMotOffset = c.AzOffsetSaved;
                scAlScpOffset = c.AlScpOffsetSaved;
                scAzScpOffset = c.AzScpOffsetSaved;
                scAlScpGurlOffset = c.AlScpGurlOffsetSaved;
                scAzScpGurlOffset = c.AzScpGurlOffsetSaved;
            }
            UpdateLocs();
            if (c.BaudRate > 0) BaudRate = c.BaudRate;
            scSCPort = c.ComPort;
            AccelerationRawPri = c.AccelerationRawPri;
            AccelerationRawSec = c.AccelerationRawSec;
            scBrushlessController = (c.Option2Bits & CNST.BrushlessController) != 0;
            scDisableFakeServos = (c.Option3Bits & CNST.DisableFakingServos) != 0;
            Gurl.OptionBits = c.OptionBits;
            Gurl.Option2Bits = c.Option2Bits;
            Gurl.SetUpTPR(AlMotorTicksPerRev, AlScopeTicksPerRev, AzMotorTicksPerRev, AzScopeTicksPerRev);
            Gurl.InitGurleyIntErrorAvgBuffs();
            // Until a controller config says otherwise: slew 2 deg/s, pan 0.25 deg/s, guide half sidereal.
            if (AzSlewRate <= 0) AzSlewRate = MyUtil.DegsPerSec2MotorSpeed(2.0, AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri);
            if (AlSlewRate <= 0) AlSlewRate = MyUtil.DegsPerSec2MotorSpeed(2.0, AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec);
            if (AzPanRate <= 0) AzPanRate = MyUtil.DegsPerSec2MotorSpeed(0.25, AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri);
            if (AlPanRate <= 0) AlPanRate = MyUtil.DegsPerSec2MotorSpeed(0.25, AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec);
            if (AzGuideRate <= 0) AzGuideRate = MyUtil.DegsPerSec2MotorSpeed(0.5 / 240.0, AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri);
            if (AlGuideRate <= 0) AlGuideRate = MyUtil.DegsPerSec2MotorSpeed(0.5 / 240.0, AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec);
        }

        /// <summary>
        /// Opens the port (or falls back to fake servos) and starts the comm cycle.
        /// </summary>
        internal void scInitPort(string ComPort, int OptionBits, int TimeInterval)
        {
            scSCPort = ComPort;
            SetTimerInterval(TimeInterval);
            scEnablePort();
            StartCommThread();
            scIsInitialized = true;
        }

        /// <summary>
        /// Opens scSCPort under a new session number. When it can't be opened and faking is not
        /// disabled, the fake servos take over.
        /// </summary>
        internal bool scEnablePort()
        {
            if (scsp != null && scsp.PortOpen) scsp.ClosePort();
            scsp = new CommPort(this, ++Instnce);
            bool ok = false;
            try
            {
                ok = !string.IsNullOrEmpty(scSCPort) && scsp.OpenPort(scSCPort);
            }
            catch (Exception e)
            {
                MyUtil.AddDebugLine("Couldn't open " + scSCPort + " " + e.Message);
            }
            TimerCntA = 0;
            scTimeOutA = false;
            AwaitingFrame = false;
            scFakeA = !ok && !scDisableFakeServos;
            if (scFakeA) FakeStart();
            return ok;
        }

        internal void scDisablePort()
        {
            // A new session number makes late data from the closed port be dropped.
            Instnce++;
            AwaitingFrame = false;
            if (scsp != null) scsp.ClosePort();
        }

        internal void SetTimerInterval(int TimeInterval)
        {
            CommInterval = TimeInterval > 10 ? TimeInterval : 100;
        }

        internal void ResetGots()
        {
            ResetAGots();
        }

        /// <summary>
        /// Asks for version and config again and waits for a fresh first frame.
        /// </summary>
        internal void ResetAGots()
        {
            GotVersion = VersionTries = 0;
            scGotControllerConfig = false;
            ConfigTries = 0;
            scReceivedFirst = false;
            scScpBinDone = false;
        }

        /// <summary>
        /// Keeps the comm layer's own logs under 10 MB.
        /// </summary>
        internal void scLogMaintenance()
        {
            foreach (string f in new string[] { "SerialIOTrap.txt", MyUtil.GetLogFileName("SerialIOX_" + scSCPort, ".txt") })
            {
                try
                {
                    string fn = f.IndexOf('/') >= 0 || f.IndexOf('\\') >= 0 ? f : CNST.DataPathLogActions + f;
                    if (System.IO.File.Exists(fn) && new System.IO.FileInfo(fn).Length > 10000000) System.IO.File.Delete(fn);
                }
                catch
                {
                }
            }
        }

        private void UpdateLocs()
        {
            scAlMotEncLoc = AlMotEncRaw + scAlMotOffset;
            scAzMotEncLoc = AzMotEncRaw + scAzMotOffset;
            scAlScpEncLoc = AlScpEncRaw + scAlScpOffset;
            scAzScpEncLoc = AzScpEncRaw + scAzScpOffset;
        }

        /// <summary>
        /// Moves the primary axis toward Target (Loc ticks) at Speed (controller speed units,
        /// MyUtil.MotorSpeed2DegsPerSec); Speed 0 stops it. Sent with the next cycle.
        /// </summary>
        internal void scMoveAzMotLoc(double Target, double Speed, double ErrRad = 0, int FromHence = 0)
        {
            if (scScriptPanning && Speed != 0) return;  // a script pan drives the axes itself (MoveAzMot); stops pass
            scMoveAzLocation = Target;
            scAzMotSpeed = Math.Abs(Speed);
            if (scsp != null) scsp.AzError = ErrRad;
        }

        internal void scMoveAlMotLoc(double Target, double Speed, double ErrRad = 0)
        {
            if (scScriptPanning && Speed != 0) return;
            scMoveAlLocation = Target;
            scAlMotSpeed = Math.Abs(Speed);
            if (scsp != null) scsp.AlError = ErrRad;
        }

        /// <summary>
        /// Software sync: the offset is set so that the location reads NewLoc.
        /// </summary>
        internal void scSetNewAzMotLoc(double NewLoc, bool DoAbsoluteOffsets, int FromHence = 0)
        {
            scAzMotOffset = NewLoc - AzMotEncRaw;
            scAzMotEncLoc = NewLoc;
            UpdatedAzMotOff = true;
        }

        internal void scSetNewAlMotLoc(double NewLoc, bool DoAbsoluteOffsets, int FromHence = 0)
        {
            scAlMotOffset = NewLoc - AlMotEncRaw;
            scAlMotEncLoc = NewLoc;
            UpdatedAlMotOff = true;
            SentNewAl = true;
        }

        internal void scSetNewAzScpLoc(double NewLoc, bool DoAbsoluteOffsets)
        {
            scAzScpOffset = NewLoc - AzScpEncRaw;
            scAzScpEncLoc = NewLoc;
            UpdatedAzScpOff = true;
        }

        internal void scSetNewAlScpLoc(double NewLoc, bool DoAbsoluteOffsets)
        {
            scAlScpOffset = NewLoc - AlScpEncRaw;
            scAlScpEncLoc = NewLoc;
            UpdatedAlScpOff = true;
        }

        /// <summary>
        /// Records the altitude (rad) the engine last gave the controller.
        /// </summary>
        internal void scSetControllerAltitude(double AltRad)
        {
            scLastSetAltitude = AltRad;
        }

        /// <summary>
        /// Puts an axis that is in manual ("blinky") mode back under servo control.
        /// </summary>
        internal void scSetToAutoIfNecessary()
        {
            string s = "";
            if (AlMotorMan) s += "XA\r";
            if (AzMotorMan) s += "YA\r";
            if (s.Length > 0)
            {
                scIntentionalBlinky = false;
                scASCOMBlindString += s;
            }
        }

        /// <summary>
        /// Writes the 256 PEC entries to the controller, one "YXE,index,value" command each (the
        /// form the PEC files keep).
        /// </summary>
        internal bool scSendPECTable(double[] PTable)
        {
            if (PTable == null || PTable.Length < 256) return false;
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < 256; i++) sb.Append("YXE," + i.ToString() + "," + Math.Round(PTable[i]).ToString() + "\r");
            string cmds = sb.ToString();
            return RunJob(delegate { return AsciiExchange(cmds, 256, 8000).Count == 256; });
        }

        /// <summary>
        /// Reads the controller's PEC table: "YXE" asks for all 256 entries, one line each,
        /// "E index,value".
        /// </summary>
        internal double[] scReceivePECTable()
        {
            double[] t = new double[256];
            bool ok = RunJob(delegate
            {
                int got = 0;
                NextStringReady = false;
                ReceivingPECTable = true;
                try
                {
                    scsp.SendString("YXE\r", AsciiCSEnabled);
                    long st = Environment.TickCount;
                    while (got < 256 && Environment.TickCount - st < 5000)
                    {
                        if (!NextStringReady)
                        {
                            System.Threading.Thread.Sleep(1);
                            continue;
                        }
                        string s = NextString.Trim();
                        NextStringReady = false;
                        int c = s.LastIndexOf(',');
                        try
                        {
                            t[got] = MyUtil.MyConvertToDouble(s.Substring(c + 1));
                            got++;
                        }
                        catch
                        {
                        }
                    }
                }
                finally
                {
                    ReceivingPECTable = false;
                }
                return got == 256;
            });
            return ok ? t : null;
        }
    }
}
