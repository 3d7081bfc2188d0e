using System;
using System.Collections.Generic;
using System.Threading;
using MyUtils;

namespace ServoCommNS
{
    /// <summary>
    /// The comm cycle: every CommInterval ms it sends the queued ASCII commands, asks for the
    /// version and the config block until it has them, then sends the binary move request built
    /// from the last scMove*MotLoc goals. The 41-byte status frame that answers it comes back
    /// through CommPort.OnRxCnt into GetInfoFromBinaryResponse, which runs the engine's pass.
    /// </summary>
    internal partial class ServoComm
    {
        internal const int StatusFrameLen = 41;
        private int CommInterval = 100;
        private Thread CommThread;
        private volatile bool AwaitingFrame = false;
        private volatile bool AwaitingConfig = false;
        private uint ConfigLen = 0;
        private int GotVersion = 0;         // 0 ask, 2 got (or given up)
        private int VersionTries = 0;
        private int ConfigTries = 0;
        private DateTime FrameSentTime = DateTime.Now;
        private string ExtraString = "";    // clock reload, queued by the frame decoder
        private readonly List<string> AsciiReplies = new List<string>();
        private Func<bool> Job;
        private bool JobResult;
        private readonly ManualResetEvent JobDone = new ManualResetEvent(false);
        private readonly float[] AInBuf0 = new float[12], AInBuf1 = new float[12];
        private int AInPtr = 0;
        private bool LastKeyPad = false;

        /// <summary>
        /// Missed status frames in a row before the link counts as lost: 2 s worth, at least 5.
        /// </summary>
        private int TimeOutTicks
        {
            get { return Math.Max(5, 2000 / CommInterval); }
        }

        private void StartCommThread()
        {
            if (CommThread != null && CommThread.IsAlive) return;
            CommThread = new Thread(CommLoop);
            CommThread.IsBackground = true;
            CommThread.Name = "ServoComm";
            CommThread.Start();
        }

        private void CommLoop()
        {
            long next = Environment.TickCount;
            for (; ; )
            {
                next += CommInterval;
                long wait = next - Environment.TickCount;
                if (wait > 0) Thread.Sleep((int)wait);
                else next = Environment.TickCount;
                sct2counter++;
                try
                {
                    CommTick();
                }
                catch (Exception e)
                {
                    Console.WriteLine("ServoComm cycle: " + e.Message);
                }
            }
        }

        private void CommTick()
        {
            Func<bool> job = Job;
            if (CycleComms > 0)
            {
                // Close, wait about a second, open again.
                if (CycleComms == 1) scDisablePort();
                if (++CycleComms > 10)
                {
                    CycleComms = 0;
                    scEnablePort();
                }
                return;
            }
            if (scFakeA)
            {
                if (job != null) FinishJob(false);
                FakeTick();
                return;
            }
            if (AwaitingFrame || scsp == null || !scsp.PortOpen)
            {
                // The last request got no status frame.
                scTelControlTimerTO++;
                if (++TimerCntA > TimeOutTicks) scTimeOutA = true;
            }
            AwaitingFrame = false;
            if (scsp == null || !scsp.PortOpen)
            {
                if (job != null) FinishJob(false);
                return;
            }
            ExceptionHappened = false;
            if (job != null)
            {
                bool r = false;
                try
                {
                    r = job();
                }
                finally
                {
                    FinishJob(r);
                }
            }
            SendQueuedStrings();
            if (GotVersion < 2)
            {
                // Every 5th cycle, at most 10 times.
                if (VersionTries++ % 5 == 0) AsciiExchange("XV\r", 1, 200);
                if (VersionTries > 50) GotVersion = 2;
            }
            else if (!scGotControllerConfig && ConfigTries++ % 20 == 0)
            {
                RequestConfig();
            }
            SendMoveRequest();
        }

        private void FinishJob(bool r)
        {
            JobResult = r;
            Job = null;
            JobDone.Set();
        }

        /// <summary>
        /// Runs work that needs the line to itself on the comm thread, between two cycles.
        /// </summary>
        private bool RunJob(Func<bool> job)
        {
            if (scFakeA || scsp == null || !scsp.PortOpen) return false;
            JobDone.Reset();
            Job = job;
            if (!JobDone.WaitOne(15000)) return false;
            return JobResult;
        }

        private void SendQueuedStrings()
        {
            if (scToggleACSMode)
            {
                scToggleACSMode = false;
                AsciiExchange(AsciiCSEnabled ? "YXY0\r" : "YXY1\r", 1, 200);
                AsciiCSEnabled = !AsciiCSEnabled;
            }
            if (scSetGuide)
            {
                // X bit 0x80 is the hand pad's guide mode.
                scSetGuide = false;
                int xb = scGuide ? (scXBits | 0x80) : (scXBits & ~0x80);
                AsciiExchange("XXN" + xb.ToString() + "\r", 1, 200);
                scGuiding = scGuide;
            }
            if (SendAzGuideRate)
            {
                SendAzGuideRate = false;
                AsciiExchange("YG" + ((int)AzGuideRate).ToString() + "\r", 1, 200);
            }
            if (SendAlGuideRate)
            {
                SendAlGuideRate = false;
                AsciiExchange("XG" + ((int)AlGuideRate).ToString() + "\r", 1, 200);
            }
            if (ExtraString.Length > 0)
            {
                string s = ExtraString;
                ExtraString = "";
                AsciiExchange(s, 1, 200);
            }
            string a = scASCOMString;
            if (a.Length > 0)
            {
                scASCOMString = "";
                List<string> r = AsciiExchange(a, CountCommands(a), 600);
                // A command posted meanwhile waits for its own reply, not this one.
                if (r.Count > 0 && scASCOMString.Length == 0) scASCOMReturnString = r[r.Count - 1];
            }
            a = scASCOMBlindString;
            if (a.Length > 0)
            {
                scASCOMBlindString = "";
                AsciiExchange(a, CountCommands(a), 300);
            }
            a = scASCOMBoolString;
            if (a.Length > 0)
            {
                scASCOMBoolString = "";
                AsciiExchange(a, CountCommands(a), 300);
            }
        }

        private static int CountCommands(string s)
        {
            int n = 0;
            foreach (char c in s) if (c == '\r') n++;
            return n;
        }

        /// <summary>
        /// Sends CR-terminated commands and waits up to timeoutMs for one reply line each.
        /// </summary>
        private List<string> AsciiExchange(string cmds, int replies, int timeoutMs)
        {
            lock (AsciiReplies) AsciiReplies.Clear();
            scsp.SendString(cmds, AsciiCSEnabled);
            long st = Environment.TickCount;
            for (; ; )
            {
                lock (AsciiReplies)
                {
                    if (AsciiReplies.Count >= replies) return new List<string>(AsciiReplies);
                }
                if (Environment.TickCount - st > timeoutMs) break;
                Thread.Sleep(2);
            }
            lock (AsciiReplies) return new List<string>(AsciiReplies);
        }

        /// <summary>
        /// Called by CommPort for each reply line ("V125\r": letter, number, CR).
        /// </summary>
        internal void SaveParameterResult(CommPort p)
        {
            string s = p.RcvString;
            if (string.IsNullOrEmpty(s)) return;
            if (GotVersion == 0 && s[0] == 'V')
            {
                scCymeRaVersion = MyUtil.GetNumberFromString(s) / 10.0;
                GotVersion = 2;
            }
            lock (AsciiReplies) AsciiReplies.Add(s);
        }

        /// <summary>
        /// "SC" asks for the config block: 514 bytes from version 12 on (the request then carries
        /// its checksum byte), 130 before.
        /// </summary>
        private void RequestConfig()
        {
            byte[] cmd = { (byte)'S', (byte)'C', 0x0d, (byte)'\\' };
            ConfigLen = scCymeRaVersion >= 12 ? 514u : 130u;
            AwaitingConfig = true;
            scsp.SendBytes(cmd, ConfigLen == 514 ? 4u : 3u, ConfigLen, 0);
            long st = Environment.TickCount, wait = ConfigLen * 10000L / BaudRate + 300;
            while (AwaitingConfig && Environment.TickCount - st < wait) Thread.Sleep(2);
            AwaitingConfig = false;
        }

        /// <summary>
        /// "YXR" + CR, then X target, X speed, Y target, Y speed, X and Y rate adders and adder
        /// times (int32 LE each), then the 16-bit sum of those 32 bytes, low byte first and the
        /// high byte inverted. The controller answers with the status frame.
        /// </summary>
        private void SendMoveRequest()
        {
            if (scStopAzAxis)
            {
                scStopAzAxis = false;
                scMoveAzMotLoc(scAzMotEncLoc, 0);
            }
            if (scStopAlAxis)
            {
                scStopAlAxis = false;
                scMoveAlMotLoc(scAlMotEncLoc, 0);
            }
            if (MoveAzMot)
            {
                MoveAzMot = false;
                scMoveAzMotLoc(scMoveAzLocation, scAzMotSpeed);
            }
            if (MoveAlMot)
            {
                MoveAlMot = false;
                scMoveAlMotLoc(scMoveAlLocation, scAlMotSpeed);
            }
            if (scRestoreControllers)
            {
                // Hand the mount back stopped; with scRestoreControllersTrack the last motion stays.
                scRestoreControllers = false;
                scMoveAzMotLoc(scAzMotEncLoc, 0);
                scMoveAlMotLoc(scAlMotEncLoc, 0);
            }
            byte[] tx = new byte[38];
            tx[0] = (byte)'Y';
            tx[1] = (byte)'X';
            tx[2] = (byte)'R';
            tx[3] = 0x0d;
            PutInt(tx, 4, ToInt(scMoveAlLocation - scAlMotOffset));
            PutInt(tx, 8, ToInt(scAlMotSpeed));
            PutInt(tx, 12, ToInt(scMoveAzLocation - scAzMotOffset));
            PutInt(tx, 16, ToInt(scAzMotSpeed));
            int sum = 0;
            for (int i = 4; i < 36; i++) sum += tx[i];
            tx[36] = (byte)(sum & 0xff);
            tx[37] = (byte)(~(sum >> 8) & 0xff);
            AwaitingFrame = true;
            FrameSentTime = DateTime.Now;
            scsp.SendBytes(tx, 38, StatusFrameLen, 0);
        }

        private static int ToInt(double d)
        {
            if (d > int.MaxValue) return int.MaxValue;
            if (d < int.MinValue) return int.MinValue;
            return (int)Math.Round(d);
        }

        private static void PutInt(byte[] b, int at, int v)
        {
            for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (8 * i));
        }

        private static int GetInt(byte[] b, int at)
        {
            return b[at] | (b[at + 1] << 8) | (b[at + 2] << 16) | (b[at + 3] << 24);
        }

        private static int GetIntBack(byte[] b, int at)
        {
            return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
        }

        /// <summary>
        /// Takes a binary reply from CommPort: the config block when one was asked for, else the
        /// 41-byte status frame. A frame with a bad checksum or start byte is dropped whole.
        /// </summary>
        internal void GetInfoFromBinaryResponse(byte[] b)
        {
            if (AwaitingConfig)
            {
                if (ParseConfig(b, ConfigLen)) scGotControllerConfig = true;
                AwaitingConfig = false;
                return;
            }
            int sum = 0;
            for (int i = 0; i < 39; i++) sum += b[i];
            if (b[0] != 0xa9 || sum != b[39] + (((byte)~b[40]) << 8))
            {
                scBadFrames++;
                return;
            }
            AlMotEncRaw = GetInt(b, 1);
            AzMotEncRaw = GetInt(b, 5);
            AlScpEncRaw = GetInt(b, 9);
            AzScpEncRaw = GetInt(b, 13);
            UpdateLocs();

            // [17] hand pad (0x80 in use, low bits the keys), [18]/[19] X/Y bits.
            scKeyBits = IgnoreKeypad ? 0 : b[17];
            bool pad = (scKeyBits & 0x8f) != 0;
            if (LastKeyPad && !pad) scTrackFromHere = 2;
            scKeyPadPressed = LastKeyPad = pad;
            scXBits = b[18];
            // Y bits 0x01/0x02: PEC playing/recording.
            scAzPECPlaying = (b[19] & 0x01) != 0;
            scAzPECRecording = (b[19] & 0x02) != 0;
            // [20]: 1/16 X/Y stopped, 2/32 X/Y manual ("blinky"), 4/8 X/Y position error.
            int eb = b[20];
            scControllerBits |= eb;
            scAlStopped = (eb & 1) != 0;
            scAzStopped = (eb & 16) != 0;
            scScopeMotorsAreStoppedStatus = scAlStopped && scAzStopped ? 1 : 0;
            AlMotorMan = (eb & 2) != 0;
            AzMotorMan = (eb & 32) != 0;

            // Alarm words, Y then X: 0x8000 +limit, 0x4000 -limit, 0x2000 home, 0x1000 PEC index,
            // low 12 bits the pot A/D.
            int wy = b[21] | (b[22] << 8);
            int wx = b[23] | (b[24] << 8);
            LimitPlusAz = (wy & 0x8000) != 0;
            LimitMinusAz = (wy & 0x4000) != 0;
            LimitPlusAl = (wx & 0x8000) != 0;
            LimitMinusAl = (wx & 0x4000) != 0;
            HomingAz = (wy & 0x2000) != 0;
            HomingAl = (wx & 0x2000) != 0;
            bool ys = (wy & 0x1000) != 0, xs = (wx & 0x1000) != 0;
            if (ys && !scYPECSync) scYPECSyncOS = true;
            if (xs && !scXPECSync) scXPECSyncOS = true;
            scYPECSync = ys;
            scXPECSync = xs;
            AInBuf0[AInPtr] = wy & 0xfff;
            AInBuf1[AInPtr] = wx & 0xfff;
            if (++AInPtr >= AInBuf0.Length) AInPtr = 0;
            float a0 = 0, a1 = 0;
            for (int i = 0; i < AInBuf0.Length; i++)
            {
                a0 += AInBuf0[i];
                a1 += AInBuf1[i];
            }
            scAvgAIn0 = a0 / AInBuf0.Length;
            scAvgAIn1 = a1 / AInBuf1.Length;

            scScpMilliseconds = (uint)GetInt(b, 25);
            if (scScpMilliseconds > 0xFFFF8ACF)
            {
                // Near rollover the controller clock is reloaded; about 21 s pass meanwhile.
                ExtraString = "XY10000000\r";
                scScpMilliseconds = 10000000 + 21000;
                scNeedToResetServoClock = true;
                sc_mSecClockRolledOver = 1;
            }
            scScpTemp = b[29];      // PEC worm segment 0-255 (the temperature on brushless controllers)
            scScpVolts = b[30];     // worm phase, shown beside the PEC state
            if (scBrushlessController)
            {
                BrushlessTelemetry(b, 31, true);
                BrushlessTelemetry(b, 35, false);
            }
            else
            {
                scAlMotAtAlTick = GetInt(b, 31);
                scAzMotAtAzTick = GetInt(b, 35);
            }

            scScpReceiveTime = DateTime.Now;
            scCommTime = (scScpReceiveTime - FrameSentTime).TotalMilliseconds;
            scCommTimeAve = scCommTimeAve == 0 ? scCommTime : scCommTimeAve * 0.9 + scCommTime * 0.1;
            scReceivedButNotEncoderUpdated = false;
            AwaitingFrame = false;
            TimerCntA = 0;
            scTimeOutA = false;
            NAnsweredScope = 0;
            scGifb++;
            scReceivedFirst = true;
            scScpBinDone = true;
            RunPass();
        }

        /// <summary>
        /// One axis of brushless telemetry: [at] low nibble selects what the 12-bit value
        /// ([at+1] then the high nibble of [at]) is: 0 error bits, 1 current, 2 volts,
        /// 3 temperature, 4 PID output; [at+2..at+3] is the position error (int16).
        /// </summary>
        private void BrushlessTelemetry(byte[] b, int at, bool al)
        {
            int v = (b[at + 1] << 4) | (b[at] >> 4);
            int sv = v > 2047 ? v - 4096 : v;
            double pe = -(short)(b[at + 2] | (b[at + 3] << 8));
            switch (b[at] & 0x0f)
            {
                case 0:
                    if (al) BLErrorBitsAl = v; else BLErrorBitsAz = v;
                    break;
                case 1:
                    if (al) BLMotorCurrAl = sv / 100.0; else BLMotorCurrAz = sv / 100.0;
                    break;
                case 2:
                    if (al) BLMotorVoltsAl = v / 10.0; else BLMotorVoltsAz = v / 10.0;
                    break;
                case 3:
                    if (al) BLCPUTempAl = v; else BLCPUTempAz = v;
                    break;
                case 4:
                    if (al) BLPIDOutAl = Math.Round(sv / 20.48, 1); else BLPIDOutAz = Math.Round(sv / 20.48, 1);
                    break;
            }
            if (al) BLPositionErrorAl = pe; else BLPositionErrorAz = pe;
        }

        private void RunPass()
        {
            try
            {
                TelControlTimer(false);
            }
            catch (Exception e)
            {
                Console.WriteLine("TelControlTimer: " + e.Message);
            }
            scDidTelControlTimer = true;
        }

        /// <summary>
        /// Reads ticks per revolution and slew/pan/guide speeds from the config block, whose last
        /// two bytes are the sum of the others (low byte first, not inverted). From version 12 the
        /// X block starts at 0 and the Y block at 100, little-endian; the older 130-byte block
        /// has the ticks big-endian.
        /// </summary>
        private bool ParseConfig(byte[] b, uint len)
        {
            int sum = 0;
            for (int i = 0; i < len - 2; i++) sum += b[i];
            if (sum == 0 || (sum & 0xff) != b[len - 2] || ((sum >> 8) & 0xff) != b[len - 1]) return false;
            int xMot, xScp, yMot, yScp;
            if (len == 514)
            {
                AccelerationRawSec = GetInt(b, 0);
                AlSlewRate = GetInt(b, 30);
                AlPanRate = GetInt(b, 34);
                AlGuideRate = GetInt(b, 42);
                xMot = GetInt(b, 50);
                xScp = GetInt(b, 54);
                AccelerationRawPri = GetInt(b, 100);
                AzSlewRate = GetInt(b, 130);
                AzPanRate = GetInt(b, 134);
                AzGuideRate = GetInt(b, 142);
                yMot = GetInt(b, 150);
                yScp = GetInt(b, 154);
            }
            else
            {
                AccelerationRawSec = GetInt(b, 0);
                AccelerationRawPri = GetInt(b, 24);
                yScp = GetIntBack(b, 64);
                xScp = GetIntBack(b, 68);
                yMot = GetIntBack(b, 72);
                xMot = GetIntBack(b, 76);
                AlSlewRate = GetInt(b, 80);
                AzSlewRate = GetInt(b, 84);
                AlPanRate = GetInt(b, 88);
                AzPanRate = GetInt(b, 92);
                AlGuideRate = GetInt(b, 96);
                AzGuideRate = GetInt(b, 100);
            }
            if (xMot > 0) AlMotorTicksPerRev = xMot;
            if (xScp > 0) AlScopeTicksPerRev = xScp;
            if (yMot > 0) AzMotorTicksPerRev = yMot;
            if (yScp > 0) AzScopeTicksPerRev = yScp;
            Gurl.SetUpTPR(AlMotorTicksPerRev, AlScopeTicksPerRev, AzMotorTicksPerRev, AzScopeTicksPerRev);
            Gurl.InitGurleyIntErrorAvgBuffs();
            return true;
        }

        #region fake servos
        private double FakeAz, FakeAl, FakeAzScp, FakeAlScp;
        private DateTime FakeLast;

        private void FakeStart()
        {
            FakeLast = DateTime.Now;
            FakeAz = AzMotEncRaw;
            FakeAl = AlMotEncRaw;
            FakeAzScp = AzScpEncRaw;
            FakeAlScp = AlScpEncRaw;
            if (scScpMilliseconds < 100000) scScpMilliseconds = 100000;
            scMoveAzMotLoc(scAzMotEncLoc, 0);
            scMoveAlMotLoc(scAlMotEncLoc, 0);
        }

        /// <summary>
        /// With no controller, the axes move toward the commanded targets at the commanded speeds
        /// and the scope encoders follow in their own ticks; then the engine's pass runs.
        /// Commands for the controller are dropped.
        /// </summary>
        private void FakeTick()
        {
            DateTime now = DateTime.Now;
            double dt = (now - FakeLast).TotalSeconds;
            FakeLast = now;
            scASCOMString = scASCOMBlindString = scASCOMBoolString = "";
            scToggleACSMode = scSetGuide = SendAzGuideRate = SendAlGuideRate = false;
            if (MoveAzMot)
            {
                MoveAzMot = false;
                scMoveAzMotLoc(scMoveAzLocation, scAzMotSpeed);
            }
            if (MoveAlMot)
            {
                MoveAlMot = false;
                scMoveAlMotLoc(scMoveAlLocation, scAlMotSpeed);
            }
            if (scStopAzAxis || scRestoreControllers) scAzMotSpeed = 0;
            if (scStopAlAxis || scRestoreControllers) scAlMotSpeed = 0;
            scStopAzAxis = scStopAlAxis = scRestoreControllers = false;
            double az = FakeAz, al = FakeAl;
            scAzStopped = FakeAxis(ref FakeAz, scMoveAzLocation - scAzMotOffset, scAzMotSpeed, AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri, dt);
            scAlStopped = FakeAxis(ref FakeAl, scMoveAlLocation - scAlMotOffset, scAlMotSpeed, AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec, dt);
            if (AzMotorTicksPerRev > 0) FakeAzScp += (FakeAz - az) * AzScopeTicksPerRev / AzMotorTicksPerRev;
            if (AlMotorTicksPerRev > 0) FakeAlScp += (FakeAl - al) * AlScopeTicksPerRev / AlMotorTicksPerRev;
            AzMotEncRaw = Math.Round(FakeAz);
            AlMotEncRaw = Math.Round(FakeAl);
            AzScpEncRaw = Math.Round(FakeAzScp);
            AlScpEncRaw = Math.Round(FakeAlScp);
            UpdateLocs();
            scScopeMotorsAreStoppedStatus = scAlStopped && scAzStopped ? 1 : 0;
            AlMotorMan = AzMotorMan = false;
            scScpMilliseconds += (uint)Math.Round(dt * 1000);
            scScpSentTime = scScpReceiveTime = now;
            scTimeOutA = false;
            TimerCntA = 0;
            scReceivedFirst = true;
            scScpBinDone = true;
            RunPass();
        }

        /// <summary>
        /// Steps one axis; returns true when it stands (speed 0 or target reached).
        /// </summary>
        private static bool FakeAxis(ref double pos, double target, double speed, double tpr, double freq, double dt)
        {
            if (speed <= 0 || tpr <= 0) return true;
            double step = MyUtil.MotorSpeed2DegsPerSec(speed, tpr, freq) / 360.0 * tpr * dt;
            double d = target - pos;
            if (Math.Abs(d) <= step)
            {
                pos = target;
                return true;
            }
            pos += Math.Sign(d) * step;
            return false;
        }
        #endregion
    }
}
