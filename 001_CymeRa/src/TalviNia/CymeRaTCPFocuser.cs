/*
 * Keeps a TCP link to a focuser and tertiary controller and polls it from a background thread. The
 * constructor connects once on the caller's thread and then starts DoSend. Every 250 ms DoSend
 * sends either a queued command from DoSendString or the status request GetFocuserTertiaryData,
 * reads one reply and passes it to ParseResponse, which unpacks it into the status flags and
 * position fields that other code reads. MoveTo, SyncTo and DoAutoFocus only queue a command
 * string for the loop, and DoAutoFocus then blocks until the autofocus flag clears. DidConnect is
 * state shared by the connect, disconnect and loop code.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;


using MyUtils;

namespace TalviNia
{
    public class CymeRaTCPFocuser
    {
        private Thread TCPThread;

        internal string ipAddressS;

        private IPAddress ipAddress;

        internal int PortNumber;

        private IPEndPoint remoteEP;

        /// <summary>
        /// The one socket, opened by ConnectToTCP and used by the polling thread for every send and
        /// receive.
        /// </summary>
        private Socket senderTCP;

        /// <summary>
        /// Receive buffer. A reply longer than 1024 bytes is only partly read by a single Receive
        /// call, and only that part is parsed.
        /// </summary>
        private byte[] bytes = new byte[1024];

        private DateTime SendTime;

        private int SendCnt = 0;
        private int RecCnt = 0;
        /// <summary>
        /// Link state: 1 means connected, 0 means not connected (the loop will try to connect), and
        /// -1 is set after a connect or disconnect failure.
        /// </summary>
        internal int DidConnect = 0;

        /// <summary>
        /// Set by the finalizer. The DoSend loop exits when it checks this flag at the end of a
        /// pass.
        /// </summary>
        internal bool KillMe = false;

        /// <summary>
        /// One-shot command slot. The loop takes it and clears it on its next pass, and an empty
        /// value means poll for status instead.
        /// </summary>
        internal string DoSendString = "";

        internal string LogString = "";

        /// <summary>
        /// Raw status word from the first field of the last parsed reply. ParseResponse splits it
        /// into the flags below, and DoAutoFocus tests bit 5 directly.
        /// </summary>
        internal int BitInformation = 0;
        internal double FPosition = 0d;
        internal double TertPosition = 0d;

        /// <summary>
        /// Count of failed sends and receives. Any reply with data clears it, and once it exceeds 5
        /// the loop drops the link and reconnects.
        /// </summary>
        internal int Exceptions = 0;
        internal bool DidResponse = false;

        internal string messageFromFocuser = "";

        // These are vars parsed from BitInformation
        internal bool IsMovingFocuser = false;
        internal bool IsMovingTertiary = false;
        internal bool IsInAutoFocuser = false;
        internal bool IsInAutoTertiary = false;
        internal bool AtLimitFocuser = false;
        internal bool AutoFocusState = false;
        internal bool AtLeftPositionTertiary = false;
        internal bool AtRightPositionTertiary = false;
        internal bool BadCommunicator = false;
        internal bool BadSerialCommsFocuserTertiary = false;



        /// <summary>
        /// Closes a link that is open and tells the polling loop to stop.
        /// </summary>
        ~CymeRaTCPFocuser()
        {
            if (DidConnect > 0)
            {
                this.DisconnectFromTCP();
            }
            KillMe = true;
        }


        /// <summary>
        /// The first connect happens here, synchronously, so the thread starts with DidConnect
        /// already at 1 or -1. The thread's culture is assigned after Start.
        /// </summary>
        internal CymeRaTCPFocuser(string IPAdS, int PrtNm)
        {

            ipAddressS = IPAdS;

            PortNumber = PrtNm;

            // Connect the socket to the remote endpoint. Catch any errors.
            bool Ok = ConnectToTCP();

            TCPThread = new Thread(new ThreadStart(this.DoSend));

            TCPThread.Start();

            TCPThread.CurrentCulture = new CultureInfo("en-us");

            if (!Ok)
            {
                System.Console.WriteLine(
                        "Connected to Focuser failed... IP=" + IPAdS + " Port=" + PrtNm);
            }

        }


        /// <summary>
        /// Builds and connects a new socket only when DidConnect is 0. For any other state it makes
        /// no socket, sets the connected message and returns true. On failure it sets DidConnect to
        /// -1 and returns false.
        /// </summary>
        private bool ConnectToTCP()
        {
            int Whr = 0;

            try
            {
                if (DidConnect == 0)
                {
                    ipAddress = IPAddress.Parse(ipAddressS);

                    remoteEP = new IPEndPoint(ipAddress, Convert.ToInt32(PortNumber));

                    senderTCP = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    // With these 2 s timeouts, a silent focuser makes Send or Receive throw. The
                    // loop counts that in Exceptions instead of blocking.
                    senderTCP.SendTimeout = 2000;
                    senderTCP.ReceiveTimeout = 2000;

                    // Connect the socket to the remote endpoint. Catch any errors.
                    senderTCP.Connect(remoteEP);
                    System.Console.WriteLine("ok2, connected to CymeRaFocuser....");

                    DidConnect = 1;
                }
                LogString = "Focuser...  Connected!  Click to disconnect.";
            }
            catch (Exception e)
            {

                System.Console.WriteLine(
                    "Woops.....Ex=" + e.Message);

                DidConnect = -1;
                this.LogString = "Focuser1..  Exception while connecting! Whr=" + Whr + " ex=" + e.Message;

                return false;
            }

            return true;
        }


        private void DisconnectFromTCP()
        {
            // Only an open link (DidConnect 1) is torn down, and the state is cleared first.
            if (DidConnect < 1)
                return;

            DidConnect = 0;

            try
            {
                System.Console.WriteLine(
                    "Disconnecting from Focuser...");
            }
            catch { ; }


            // Each step has its own try, so a failed shutdown still lets Disconnect and Close run.
            // The final message replaces any error message set here.
            if (senderTCP != null)
            {
                try
                {
                    senderTCP.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                }
                catch (Exception e)
                {
                    DidConnect = -1;
                    this.LogString = "Focuser...  Exception Shuting down socket! ex=" + e.Message;
                }

                try
                {
                    senderTCP.Disconnect(false);
                    DidConnect = 0;
                }
                catch (Exception e)
                {
                    DidConnect = -1;
                    this.LogString = "Focuser...  Exception Disconnecting! ex=" + e.Message;
                }


                try
                {
                    senderTCP.Close();
                }
                catch (Exception e)
                {
                    DidConnect = -1;
                    this.LogString = "Focuser...  Exception Closing Socket! ex=" + e.Message;
                }

                this.LogString = "Focuser...  Disconnected!  Click to Connect.";
            }
        }

        private void DoSend()
        {
            do
            {
                // After more than five send/receive failures the link is dropped and marked
                // not connected, so the loop reconnects.
                if (this.Exceptions > 5)
                {
                    DisconnectFromTCP();
                    DidConnect = 0;
                    Exceptions = 0;
                }

                Thread.Sleep(250);

                if (this.DidConnect == 0)
                {
                    // Reconnects only while the failure count is 0. A negative state is left
                    // unchanged on this path, and the pass is skipped.
                    if (Exceptions == 0)
                        ConnectToTCP();
                    continue;
                }
                else if (DidConnect < 0)
                {
                    continue;
                }


                try
                {
                    byte[] msg;

                    string DoSend = "";
                    // A queued command takes priority over the periodic status request.
                    if (DoSendString.Length > 0)
                    {
                        DoSend = this.DoSendString;
                        DoSendString = "";
                    }
                    else
                    {
                        DoSend = "GetFocuserTertiaryData";
                    }

                    if (DoSend.Length > 1)
                    {
                        msg = System.Text.Encoding.ASCII.GetBytes(DoSend + "\r\n");

                        // Send the data through the socket.
                        SendCnt++;
                        SendTime = DateTime.Now;

                        int bytesSent = 0;
                        int bytesRec = 0;

                        try
                        {
                            bytesSent = senderTCP.Send(msg);
                        }
                        catch (Exception e)
                        {
                            this.LogString = "Focuser...  Exception Sending Bytes! ex=" + e.Message;
                            Exceptions++;
                        }

                        // Receive is tried even after a failed send, so one bad pass can add 2 to
                        // Exceptions.
                        bytesRec = 0;

                        try
                        {
                            // Receive the repsonse from the remote device.
                            bytesRec = senderTCP.Receive(bytes);
                            RecCnt++;
                            string messageFromTelescope = System.Text.Encoding.ASCII.GetString(bytes, 0, bytesRec);

                            // Adds a line break after each closing brace. ParseResponse itself
                            // splits only on ';'.
                            messageFromTelescope = Regex.Replace(messageFromTelescope.ToString(), "}", "}\r\n");

                            ParseResponse(messageFromTelescope);
                            // Only a non-empty reply clears the failure count, and a 0-byte
                            // receive leaves it unchanged.
                            if (bytesRec > 0) Exceptions = 0;
                        }
                        catch (Exception e)
                        {
                            this.LogString = "Focuser...  Exception Receiving Bytes! ex=" + e.Message;
                            Exceptions++;
                        }

                    }

                }
                catch (ArgumentNullException ane)
                {
                    this.LogString = "Focuser...  Exception Sending or Receiving Bytes! ex=" + ane.Message;
                    Exceptions++;
                }
            } while (!KillMe);

        }

        private void ParseResponse(string resp)
        {
            // A reply without an underscore is ignored and leaves every field unchanged.
            if (resp.IndexOf("_") < 0)
                return;

            try
            {
                string[] Resp = resp.Split(";".ToCharArray());

                int cnt = Resp.Length;

                // The reply needs at least four ';'-separated fields: status bits, focuser
                // position, tertiary position and message.
                if (cnt < 4)
                    return;

                BitInformation = Convert.ToInt32(Resp[0]);

                // Each of the ten low bits maps to one flag, starting with bit 0. For example, 33
                // (0b100001) sets IsMovingFocuser and AutoFocusState and clears the other eight.
                IsMovingFocuser = ((BitInformation & 0b0000000001) > 0);
                IsMovingTertiary = ((BitInformation & 0b0000000010) > 0);
                IsInAutoFocuser = ((BitInformation & 0b0000000100) > 0);
                IsInAutoTertiary = ((BitInformation & 0b0000001000) > 0);
                AtLimitFocuser = ((BitInformation & 0b0000010000) > 0);
                AutoFocusState = ((BitInformation & 0b0000100000) > 0);
                AtLeftPositionTertiary = ((BitInformation & 0b0001000000) > 0);
                AtRightPositionTertiary = ((BitInformation & 0b0010000000) > 0);
                BadCommunicator = ((BitInformation & 0b0100000000) > 0);
                BadSerialCommsFocuserTertiary = ((BitInformation & 0b1000000000) > 0);

                // A value at or below -99999999 is skipped and the previous position is kept. The
                // focuser value is scaled by 25400 and rounded to one decimal, so 0.5 gives
                // 12700.0.
                double dp = MyUtil.MyConvertToDouble(Resp[1]);
                if (dp > -99999999.0d)
                    this.FPosition = Math.Round(dp * 25400.0d, 1);

                dp = MyUtil.MyConvertToDouble(Resp[2]);
                if (dp > -99999999.0d)
                    this.TertPosition = dp;

                // A message of three characters or fewer keeps the previous message.
                if (Resp[3].Length > 3)
                    this.messageFromFocuser = Resp[3];


                DidResponse = true;
            }
            catch

            {
                // A malformed reply, such as a non-numeric first field, still sets DidResponse.
                // Flags assigned before the failure keep their new values.
                DidResponse = true;
            }
        }

        /// <summary>
        /// Queues the autofocus command, then blocks the caller while polling the shared status
        /// word every 250 ms.
        /// </summary>
        internal string DoAutoFocus()
        {
            this.DoSendString = "DoAutoFocus";


            long TI = DateTime.Now.Ticks;

            // This initial 1.25 s wait lets the loop send the command and read a status with bit 5
            // set. Without it, the status word from before the command could end the wait at once.
            Thread.Sleep(1250);

            while (true)
            {
                Thread.Sleep(250);

                // The autofocus counts as finished when bit 5 (AutoFocusState) is clear.
                bool itsDone = ((this.BitInformation & 0b0000100000) == 0);
                if (itsDone)
                {
                    return "AutoFocus finished Success!...";
                }
                // 1,200,000,000 ticks of 100 ns is 120 seconds, measured from the start of the
                // call.
                if ((DateTime.Now.Ticks - TI) > 1200000000L)
                    break;
            }

            return "AutoFocus Timed out....";
        }

        internal void MoveTo(double fp)
        {
            // The number is formatted with the invariant culture; the loop also appends CR LF
            // after this CR.
            this.DoSendString = "MoveFocuserTo " + fp.ToString(CultureInfo.InvariantCulture) + "\r";
        }

        /// <summary>
        /// Like MoveTo, this overwrites any command still waiting in DoSendString.
        /// </summary>
        internal void SyncTo(double fp)
        {
            this.DoSendString = "SyncFocuserTo " + fp.ToString(CultureInfo.InvariantCulture) + "\r";
        }

    }
}
