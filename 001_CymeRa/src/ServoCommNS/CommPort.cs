/*
 * Wraps a line-oriented serial port for a servo controller owned by ServoComm. It sends ASCII
 * commands, with or without a one-byte checksum, or raw bytes, and routes replies back into
 * ServoComm or into its interpolation-table object. OpenPort sets LF as the receive terminator, so
 * text replies arrive through OnRxLine and counted binary replies through OnRxCnt. Every receive
 * and send path drops its work when this port's instance number no longer matches
 * ServoComm.Instnce. Sends and receives stamp ServoComm's sent and receive times using ten
 * bit-times per byte at the current baud rate. Optional logging appends to a per-port text file,
 * and DebugMode keeps a 150-entry ring of recent traffic that WriteTrap dumps.
 */
using System;

using static MyUtils.CNST;

namespace ServoCommNS
{
    /// <summary>
    /// Each instance keeps the number it was built with, and ServoComm.Instnce decides which
    /// instance may still act, so a port left from an earlier open goes quiet.
    /// </summary>
    internal class CommPort : ZALRERIX.CommBase.CommLine
    {
        /// <summary>
        /// Owner that receives parsed replies, the exception flag and the sent and receive time
        /// stamps.
        /// </summary>
        private ServoComm sc;
        /// <summary>
        /// Static, so the logging and trap switches apply to every CommPort at once.
        /// </summary>
        internal static bool LogComms;
        internal static bool DebugMode;
        /// <summary>
        /// Last text line received; the Get methods clear RStringReady and RBytesReady once they
        /// hand a reply out.
        /// </summary>
        private string RString;
        private bool RStringReady, RBytesReady;
        /// <summary>
        /// Set only from Open's result and cleared first in ClosePort; every send method returns
        /// early while it is false.
        /// </summary>
        internal bool PortOpen = false;
        private ZALRERIX.CommBase.CommLine.CommLineSettings cls;
        private uint RBytesLen = 0;
        /// <summary>
        /// Each counted binary reply is copied into RBytes and its length into RBytesLen;
        /// GetRecieveBytes returns this same array, so its contents change with the next reply.
        /// </summary>
        private byte[] RBytes = new byte[1024];
        /// <summary>
        /// Used here only in the DebugMode trap text, shown in degrees after conversion from
        /// radians.
        /// </summary>
        internal double AlError;
        internal double AzError;

        protected override void OnTxDone()
        {
        }

        protected override void OnRxException(Exception e)
        {
            // The flag is raised before logging, so it is set even when both log attempts fail.
            sc.ExceptionHappened = true;
            // Up to two attempts to append the exception to a separate SerialIOX log; a failed
            // attempt retries at once and a success breaks out.
            for (int ccnt = 0; ccnt < 2; ccnt++)
            {
                try
                {
                    String fName = MyUtils.MyUtil.GetLogFileName("SerialIOX_" + MyPort.ToString(), ".txt");
                    System.IO.StreamWriter sw = System.IO.File.AppendText(fName);
                    string open = " Port=Open.";
                    // online belongs to the base line, so the log records the line's own state
                    // rather than PortOpen.
                    if (!online) open = " Port=Closed.";
                    sw.WriteLine(MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " Exception! Ex=" + e.Message + open);
                    sw.Close();
                }
                catch { continue; }
                break;
            }
        }
        
        internal bool OpenPort(String port)
        {
            MyPort = port;
            // Fresh settings on every open: standard settings at ServoComm's baud rate, with LF as
            // terminator so the base line hands each text reply to OnRxLine.
            cls = new ZALRERIX.CommBase.CommLine.CommLineSettings();
            cls.SetStandard(port, sc.BaudRate);
            cls.rxTerminator = ZALRERIX.CommBase.CommLine.ASCII.LF;
            // Setup must come before Open; PortOpen takes Open's result, so a failed open makes
            // every send return early.
            Setup(cls);
            PortOpen = Open();
            if (LogComms)
            {
                String fName = MyUtils.MyUtil.GetLogFileName("SerialIO_" + MyPort.ToString(), ".txt");
                // Two attempts, pausing 30 ms after a failure, as in the other log writers.
                for (int ccnt = 0; ccnt < 2; ccnt++)
                {
                    try
                    {
                        System.IO.StreamWriter sw = System.IO.File.AppendText(fName);
                        sw.WriteLine(MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " Opened Port");
                        sw.Close();
                    }
                    catch { Sleep(30); continue; }
                    break;
                }
            }
            return PortOpen;
        }

        /// <summary>
        /// Instance number given to the constructor and compared with ServoComm.Instnce by the
        /// receive and send paths.
        /// </summary>
        private int instnce = 0;
        internal String MyPort = "COM1";
        /// <summary>
        /// Ring size for IOTrap; the write pointer wraps at 150, so the array's last two slots are
        /// never written.
        /// </summary>
        private const int TrapCnt = 150;
        private int TrapPtr = 0;
        private String[] IOTrap = new String[152];
        internal int LastXmtWasAddress = 0;  // no checksum (0), address (1), GetPEC(2) or ASCII(3)

        /// <summary>
        /// Assembly buffer filled by StringToByteArrayWithCS and sent by SendString(s, CSForce).
        /// </summary>
        private byte[] AsciiCSBuff = new byte[8192];
        private String SerialIOTrapFileName = DataPathLogActions + "SerialIOTrap.txt";
        /// <summary>
        /// Copy of the last text reply, set before ServoComm.SaveParameterResult is called.
        /// </summary>
        internal String RcvString;

        internal CommPort(ServoComm s, int inst)
        {
            sc = s;
            instnce = inst;
            // MyPort still holds its initial value here because OpenPort sets it later, so this
            // header goes to the log named after that value.
            if (LogComms)
            {
                try
                {
                    String fName2 = MyUtils.MyUtil.GetLogFileName("SerialIO_" + MyPort.ToString(), ".txt");
                    System.IO.StreamWriter sw = null;
                    if (System.IO.File.Exists(fName2))
                    {
                        System.IO.FileInfo FInfo = new System.IO.FileInfo(fName2);
                        // A log over 10,000,000 bytes is restarted, because CreateText replaces
                        // the old content; smaller logs get a session marker appended.
                        if (FInfo.Length > 10000000)
                        {
                            sw = System.IO.File.CreateText(fName2);
                            sw.WriteLine(MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " Serial Log File Created");
                        }
                        else
                        {
                            sw = System.IO.File.AppendText(fName2);
                            sw.WriteLine("\r\n" + MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " New Session Started");
                        }
                    }
                    else
                    {
                        sw = System.IO.File.CreateText(fName2);
                        sw.WriteLine(MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " Serial Log File Created");
                    }
                    if (sw != null) sw.Close();
                }
                catch { }
            }
        }

        internal void ClosePort()
        {
            // PortOpen is cleared before Close so send calls made during or after closing return
            // early; wasOpen limits the close log line to ports that were open.
            bool wasOpen = PortOpen;
            PortOpen = false;
            try
            {
                // A failure to close is only noted in the debug lines, and logging still runs
                // afterwards.
                Close();
            }
            catch (Exception e2)
            {
                MyUtils.MyUtil.AddDebugLine("Exception while closing port! Mess=" + e2.Message);
            }

            if (LogComms)
            {
                try
                {
                    if (wasOpen)
                    {
                        System.IO.StreamWriter sw = System.IO.File.AppendText(MyUtils.MyUtil.GetLogFileName("SerialIO_" + 
                            MyPort.ToString(), ".txt"));
                        sw.WriteLine("\r\n" + MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " Closed Port");
                        sw.Close();
                    }
                }
                catch { }
            }
        }  //also see OnRxException

        /// <summary>
        /// The base line calls this for each LF-terminated text reply. During a PEC table transfer
        /// each line goes to ServoComm one at a time through NextString; otherwise the line is
        /// taken as the reply to the last command.
        /// </summary>
        protected override void OnRxLine(string s)
        {
            if (instnce != ServoComm.Instnce)
            {
                // this is just because after closing the port the last command may seep through
            }
            else if (sc.ReceivingPECTable)
            {
                // One slot: the next table line waits until the reader has taken the last one.
                while (sc.NextStringReady && sc.ReceivingPECTable) System.Threading.Thread.Sleep(1);
                sc.NextString = s;
                // One leading LF is removed, and NextStringReady is raised only after NextString
                // holds its final value.
                if (sc.NextString[0] == '\n') sc.NextString = sc.NextString.Remove(0, 1);
                sc.NextStringReady = true;
                // The receive pointer and text flag are reset so the next table line starts from
                // an empty buffer.
                RxBufferP = 0;
                RStringReady = false;
            }
            else
            {
                RString = s;
                // Any text reply resets ServoComm's unanswered counter.
                sc.NAnsweredScope = 0;
                // GetRecieveString logs the line and clears RStringReady; RcvString is set before
                // SaveParameterResult runs.
                RcvString = GetRecieveString();
                sc.SaveParameterResult(this);
                RStringReady = false;
            }
        }

        /// <summary>
        /// Called with a counted binary reply. It stamps the receive time and copies the bytes into
        /// RBytes. A table reply that is expected goes to the interpolation-table parser, and
        /// anything else goes to ServoComm's binary parser.
        /// </summary>
        protected override void OnRxCnt(byte[] b, uint cnt)
        {
            if (instnce != ServoComm.Instnce)
            {
                // this is just because after closing the port the last command may seep through
            }
            else
            {
                // Replies over 20 bytes move the receive time back by their transfer time at ten
                // bits per byte: at 9600 baud, 48 bytes give 48 / 960 * 1000 = 50 ms, or 500,000
                // ticks of 100 ns.
                if (cnt > 20)
                {
                    double d = (double)cnt * (1.0 / (sc.BaudRate / 10)) * 1000.0;
                    sc.scReceivedButNotEncoderUpdated = true;
                    sc.scScpReceiveTime = DateTime.Now - (new TimeSpan((long)(d * 10000)));
                }

                // RBytes holds 1024 bytes, room for the 514-byte config block.
                Buffer.BlockCopy(b, 0, RBytes, 0, (int)cnt);
                RBytesReady = true;
                RBytesLen = cnt;
                sc.scDisplay = sc.sct2counter;
                // The RA flag is tested before Dec; GetInfoFromGurleyResponse clears both flags,
                // so each table reply is parsed once.
                if (sc.Gurl.ExpectingRA)
                {
                    sc.Gurl.GetInfoFromGurleyResponse(GetRecieveBytes(), true);
                }
                else if (sc.Gurl.ExpectingDec)
                {
                    sc.Gurl.GetInfoFromGurleyResponse(GetRecieveBytes(), false);
                }
                else
                {
                    sc.GetInfoFromBinaryResponse(GetRecieveBytes());
                    // After an ordinary binary reply the last-transmit kind returns to 0, no
                    // checksum.
                    LastXmtWasAddress = 0;
                }

            }
        }

        internal bool RecBytesReady()
        {
            return RBytesReady;
        }


        internal bool RecieveReady()
        {
            return RStringReady;
        }

        internal String GetRecieveString()
        {
            if (instnce != ServoComm.Instnce)
            {
                // this is just because after closing the port the last command may seep through
                RString = "";
                return RString;
            }
            if (LogComms)
            {
                for (int ccnt = 0; ccnt < 2; ccnt++)
                {
                    try
                    {
                        System.IO.StreamWriter sw = System.IO.File.AppendText(MyUtils.MyUtil.GetLogFileName("SerialIO_"
                            + MyPort.ToString(), ".txt"));
                        sw.WriteLine(MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " RecString:" + RString);
                        sw.Close();
                    }
                    catch { Sleep(30); continue; }
                    break;
                }
            }
            if (CommPort.DebugMode)
            {
                try
                {
                    // Ring write: the pointer advances and wraps to 0 at TrapCnt, so the oldest
                    // entry is overwritten.
                    IOTrap[TrapPtr++] = MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " RecString:" + RString;
                    if (TrapPtr >= TrapCnt) TrapPtr = 0;
                }
                catch { Sleep(30); }
            }

            // Cleared on every read, so RecieveReady reports false until the flag is set again.
            RStringReady = false;
            return RString;
        }

        internal byte[] GetRecieveBytes()
        {
            if (instnce != ServoComm.Instnce)
            {
                // this is just because after closing the port the last command may seep through
                RBytes[0] = 0;
                // With RBytes[0] zeroed and the length set to 0, a stale instance hands back an
                // empty-looking reply instead of received data.
                RBytesLen = 0;
                return RBytes;

            }
            if (LogComms)
            {
                for (int ccnt = 0; ccnt < 2; ccnt++)
                {
                    try
                    {
                        System.IO.StreamWriter sw = System.IO.File.AppendText(MyUtils.MyUtil.GetLogFileName("SerialIO_" 
                            + MyPort.ToString(), ".txt"));
                        string msg = MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " RecBytes:";
                        // Only the first RBytesLen bytes are logged, each as unpadded uppercase
                        // hex, so 0x0A prints as A.
                        for (int i = 0; i < (uint)RBytesLen; ++i)
                        {
                            msg = msg + " " + (RBytes[i].ToString("X"));
                        }
                        string open = " OPEN";
                        if (!online) open = " CLOSED";
                        msg = msg + open;
                        sw.WriteLine(msg);
                        sw.Close();
                    }
                    catch { Sleep(30); continue; }
                    break;
                }
            }
            if (CommPort.DebugMode)
            {
                try
                {
                    string msg = MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " RecBytes:";
                    for (int i = 0; i < (uint)RBytesLen; ++i)
                    {
                        msg = msg + " " + (RBytes[i].ToString("X"));
                    }
                    IOTrap[TrapPtr++] = msg;
                    if (TrapPtr >= TrapCnt) TrapPtr = 0;
                }
                catch { Sleep(30); }
            }
            // Cleared on every read, as for text replies.
            RBytesReady = false;
            return RBytes;
        }

        /// <summary>
        /// Sends one or more CR-separated commands, each with an optional checksum, by assembling
        /// them in AsciiCSBuff and passing them to SendBytes. While the fake or timeout flag is
        /// set, the sent and receive times are both pushed ten byte-times ahead, about 10.4 ms at
        /// 9600 baud.
        /// </summary>
        internal void SendString(String s, bool CSForce)
        {
            LastXmtWasAddress = 1;
            if (instnce != ServoComm.Instnce)
            {
                // this is just because after closing the port the last command may seep through
                return;
            }
            if (sc.scFakeA || sc.scTimeOutA)
            {
                double d = 10 * (1.0 / (sc.BaudRate / 10)) * 1000.0;  // im ms
                sc.scScpSentTime = DateTime.Now + (new TimeSpan((long)(d * 10000)));
                sc.scScpReceiveTime = sc.scScpSentTime;
            }
            // The timing above is updated even when the port is closed; nothing is logged or sent
            // in that case.
            if (!PortOpen) return;
            if (LogComms)
            {
                for (int ccnt = 0; ccnt < 2; ccnt++)
                {
                    try
                    {
                        System.IO.StreamWriter sw = System.IO.File.AppendText(MyUtils.MyUtil.GetLogFileName("SerialIO_" 
                            + MyPort.ToString(), ".txt"));
                        sw.WriteLine(MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " SentString:" + s);
                        sw.Close();
                    }
                    catch { Sleep(30); continue; }
                    break;
                }
            }
            if (CommPort.DebugMode)
            {
                try
                {
                    IOTrap[TrapPtr++] = MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " SentString:" + s;
                    if (TrapPtr >= TrapCnt) TrapPtr = 0;
                }
                catch { Sleep(30); }
            }
            // A text command expects no counted binary reply.
            RcvBytesExpected = 0;
            uint tss = StringToByteArrayWithCS(s, CSForce);
            // The receive pointer is reset so leftover bytes do not join the reply.
            RxBufferP = 0;

            //figure out the offset
            int off = 1;
            // off becomes LastXmtWasAddress in SendBytes: 3 for commands starting with T or U and
            // 1 otherwise, the kinds named at that field.
            if (AsciiCSBuff[0] == (byte)'T' || AsciiCSBuff[0] == (byte)'U') off = 3;

            // BExpected is 0, so no counted binary reply is set up.
            SendBytes(AsciiCSBuff, tss, 0, off);
        }

        internal void SendString(String s)  //binary handled elsewhere - non-checksummed go through here
        {
            LastXmtWasAddress = 1;
            if (instnce != ServoComm.Instnce)
            {
                // this is just because after closing the port the last command may seep through
                return;
            }
            if (sc.scFakeA || sc.scTimeOutA)
            {
                double d = 10 * (1.0 / (sc.BaudRate / 10)) * 1000.0;  // im ms
                sc.scScpSentTime = DateTime.Now + (new TimeSpan((long)(d * 10000)));
                sc.scScpReceiveTime = sc.scScpSentTime;
            }
            if (!PortOpen) return;
            if (LogComms)
            {
                for (int ccnt = 0; ccnt < 2; ccnt++)
                {
                    try
                    {
                        System.IO.StreamWriter sw = System.IO.File.AppendText(MyUtils.MyUtil.GetLogFileName("SerialIO_" 
                            + MyPort.ToString(), ".txt"));
                        sw.WriteLine(MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " SentString:" + s);
                        sw.Close();
                    }
                    catch { Sleep(30); continue; }
                    break;
                }
            }
            if (CommPort.DebugMode)
            {
                try
                {
                    IOTrap[TrapPtr++] = MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " SentString:" + s;
                    if (TrapPtr >= TrapCnt) TrapPtr = 0;
                }
                catch { Sleep(30); }
            }
            RcvBytesExpected = 0;
            // The string goes out unchanged through the base line, without checksum assembly and
            // without the stray-byte wait in SendBytes.
            Send(s);
        }

        /// <summary>
        /// Splits tss at CR and encodes into AsciiCSBuff each command that a CR follows, returning
        /// the byte count. Text after the last CR is dropped, so a string with no CR yields 0. A
        /// tilde anywhere in the following piece forces a checksum for the current command and is
        /// removed before that piece is encoded.
        /// </summary>
        internal uint StringToByteArrayWithCS(String tss, bool DoAsciiCS)
        {
            String s1 = "\r";
            char[] cs = s1.ToCharArray();
            String[] cmds = tss.Split(cs);  //so multiple commands can be concatenated
            byte[] s;
            uint totallen = 0;
            if (cmds.Length > 1)
            {
                for (int icmd = 0; icmd < cmds.Length - 1; icmd++)
                {
                    bool forceBits = ((cmds[icmd + 1].IndexOf('~')) >= 0);
                    if (forceBits) cmds[icmd + 1] = cmds[icmd + 1].Replace("~", "");

                    // T and U commands with a forced checksum add 4 to the sum: T1 sums 84 + 49 +
                    // 13 + 4 = 150 (0x96), and the inverted low byte 0x69 is sent after the CR.
                    if ((cmds[icmd].Length > 0 && (cmds[icmd][0] == 'T' || cmds[icmd][0] == 'U'))
                        & forceBits)
                    {
                        // The trailing underscore is never copied, because the loop stops after
                        // writing the CR and its checksum.
                        cmds[icmd] += "\r_";
                        s = System.Text.Encoding.ASCII.GetBytes(cmds[icmd]);

                        int sum = 0;
                        for (uint i = 0; i < s.Length; ++i)
                        {
                            byte b = s[i];
                            sum = sum + (int)b;
                            if (i == 0) sum = sum + 4;  //byte counter was not involved
                            AsciiCSBuff[totallen++] = b;
                            if (s[i] == 13)
                            {
                                byte cs1 = (byte)sum;
                                cs1 = (byte)~cs1;
                                AsciiCSBuff[totallen++] = cs1;
                                LastXmtWasAddress = 3;
                                break;
                            }
                        }
                    }

                    else if (DoAsciiCS | forceBits)
                    {
                        cmds[icmd] += "\r_";
                        s = System.Text.Encoding.ASCII.GetBytes(cmds[icmd]);
                        int sum = 0;
                        for (uint i = 0; i < s.Length; ++i)
                        {
                            byte b = s[i];
                            sum = sum + (int)b;
                            AsciiCSBuff[totallen++] = b;
                            if (s[i] == 13)
                            {
                                byte cs1 = (byte)sum;
                                cs1 = (byte)~cs1;
                                AsciiCSBuff[totallen++] = cs1;
                                LastXmtWasAddress = 1;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Without a checksum the command and its CR are copied as they are.
                        cmds[icmd] += "\r";
                        s = System.Text.Encoding.ASCII.GetBytes(cmds[icmd]);
                        for (uint i = 0; i < s.Length; ++i)
                        {
                            byte b = s[i];
                            AsciiCSBuff[totallen++] = b;
                        }
                    }
                }
            }
            return totallen;
        }

        /// <summary>
        /// Arms the base line for a counted binary reply of howmany bytes and empties the receive
        /// buffer.
        /// </summary>
        internal void SetupRecieveBytes(uint howmany)
        {
            RcvBytesExpected = howmany;
            RxBufferP = 0;
        }

        /// <summary>
        /// Sends cnt bytes of b, expecting BExpected reply bytes, and records addr as the
        /// last-transmit kind. Stray received bytes are waited on and discarded first. The sent
        /// time becomes now plus the transfer time of cnt bytes.
        /// </summary>
        internal void SendBytes(byte[] b, uint cnt, uint BExpected, int addr)
        {
            if (instnce != ServoComm.Instnce)
            {
                // this is just because after closing the port the last command may seep through
                return;
            }
            if (!PortOpen) return;
            double d = 0;
            if (LogComms && PortOpen)
            {
                for (int ccnt = 0; ccnt < 2; ccnt++)
                {
                    try
                    {
                        String fName = MyUtils.MyUtil.GetLogFileName("SerialIO_" + MyPort.ToString(), ".txt");

                        System.IO.StreamWriter sw = System.IO.File.AppendText(fName);
                        string msg = MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " SentBytes:";
                        for (int i = 0; i < cnt; ++i)
                        {
                            msg = msg + " " + (b[i].ToString("X"));
                        }
                        string open = " OPEN";
                        if (!online) open = " CLOSED";
                        msg = msg + open;
                        // Stray bytes already in RxBuffer are listed after the sent bytes.
                        if (RxBufferP != 0)
                        {
                            msg = msg + " ExtraRecievedChar.  This Buffer won't be sent!";
                            for (int i = 0; i < RxBufferP; ++i)
                            {
                                msg = msg + "." + (RxBuffer[i].ToString("X"));
                            }
                        }

                        sw.WriteLine(msg);
                        sw.Close();
                    }
                    catch { Sleep(30); continue; }
                    break;
                }
            }
            if (CommPort.DebugMode)
            {
                try
                {
                    string msg = MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " AlErr=" + 
                        MyUtils.ToStrings.Rads2Degs(AlError, 0) + " AzError=" + MyUtils.ToStrings.Rads2Degs(AzError, 0) + " SentBytes:";
                    for (int i = 0; i < cnt; ++i)
                    {
                        msg = msg + " " + (b[i].ToString("X"));
                    }
                    IOTrap[TrapPtr++] = msg;
                    if (TrapPtr >= TrapCnt) TrapPtr = 0;
                }
                catch { Sleep(30); }
            }
            // When bytes arrived unasked, the loop waits in 2 ms steps, at most ten steps (about
            // 20 ms), and stops early once another byte arrives. The bytes are then discarded so
            // they are not read as part of the reply.
            if (RxBufferP != 0)
            {
                uint x = RxBufferP;
                int timeOut = 10;
                for (; ; )
                {
                    System.Threading.Thread.Sleep(2);
                    if (RxBufferP > x) break;
                    if (--timeOut < 1) break;
                }
                RxBufferP = 0;
                RcvBytesExpected = 0;
            }
            // Set before Send, since a reply handled by OnRxCnt resets it to 0.
            LastXmtWasAddress = addr;
            if (PortOpen) Send(b, cnt, BExpected);
            RxBufferP = 0;

            // The sent time is pushed ahead by the transfer time: 8 bytes at 9600 baud give 8 /
            // 960 * 1000, about 8.3 ms.
            d = (double)cnt * (1.0 / (sc.BaudRate / 10)) * 1000.0;  // im ms
            sc.scScpSentTime = DateTime.Now + (new TimeSpan((long)(d * 10000)));


        }

        /// <summary>
        /// Appends the trap ring, oldest entry first. k starts at TrapPtr and jumps to -i once
        /// TrapPtr + i reaches TrapCnt, so with TrapPtr = 148 it writes slots 148 and 149, then 0
        /// through 147. Slots never filled come out as empty lines.
        /// </summary>
        internal void WriteTrap()
        {
            try
            {
                System.IO.StreamWriter sw = System.IO.File.AppendText(SerialIOTrapFileName);
                sw.WriteLine("\r\n************New Trapped Data*****************");
                int k = TrapPtr;
                for (int i = 0; i < TrapCnt; ++i)
                {
                    if (k + i >= TrapCnt) k = -i;
                    sw.WriteLine(IOTrap[i + k]);
                }
                sw.Close();
            }
            catch { Sleep(30); }
        }
    }
}
