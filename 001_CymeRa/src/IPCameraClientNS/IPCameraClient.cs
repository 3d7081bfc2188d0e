/*
 * Drives a camera server over one TCP connection by sending single-line ASCII commands and reading
 * length-framed replies, and tracks the camera's condition as a set of combinable flag bits.
 * Callers queue a command by putting it in DoSendString, a one-slot mailbox. The DoSend thread,
 * started by the constructor, sends that command, reads one framed reply, and either saves the
 * reply as the image file or parses it as a status. The DoSaveImageProcess thread watches the
 * GotStatus counter that parsing bumps; when a remote camera reports an image in its buffer it
 * queues TransferTheImage itself, and it flags a timeout when an exposure runs too long. Both
 * threads run until the static KillMe is set, and they share CamStat, receivingImageFile and the
 * timing fields without locking.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Runtime;
using System.Threading;

namespace IPCameraClientNS
{
    internal class IPCameraClient
    {
		/// <summary>
		/// Gates ConsoleWriteLine, and so also every console echo that CamLog makes.
		/// </summary>
		private static bool ConsoleDebugMode = true;	//console output....
		/// <summary>
		/// When false, CamLog still forwards messages to the camera info box but writes neither the
		/// log file nor the console.
		/// </summary>
		private static bool LogCamera = true;		//  Don't Log may cause performance if constant reading/writing.
		private static string camLogFilename = "";

		internal static bool IsLocal = false; //Local or TCP/IP Camera
		/// <summary>
		/// Static, so all instances share one connection status. DoSend reconnects on 0 and, after
		/// a pause, turns -1 back into 0 so a failed connect is retried on the next pass;
		/// DisconnectFromTCP acts only on 1.
		/// </summary>
		internal static int DidConnect = 0;	// 0=no, 1=yes  -1=tryingButUnable

		/// <summary>
		/// Static stop flag checked at the end of each pass of both worker loops; the constructor
		/// clears it, so a new instance loops again.
		/// </summary>
		internal static bool KillMe = false;

        /// <summary>
        /// Each member is a distinct bit, so one value can hold several states at once; for
        /// example, Exposing|ImageInBuffer is 0x804. This numeric form may also arrive as the first
        /// field of a server reply.
        /// </summary>
        internal enum CameraStates
		{
			cameraIdle = 0x00000001,
			cameraWaiting = 0x00000002,
			cameraExposing = 0x00000004,
			cameraReading = 0x00000008,
			cameraDownload = 0x00000010,
			cameraImageReady = 0x00000020,
			cameraError = 0x00000040,
			cameraTransferring = 0x00000080,
			cameraTransferred = 0x00000100,
			cameraTransferError = 0x00000200,
			cameraNotConnected = 0x00000400,
			cameraImageInBuffer = 0x00000800,
			cameraTCPError = 0x00001000
		};

		internal static void ConsoleWriteLine( string cwls)
		{
			if(!ConsoleDebugMode) return;
			Console.WriteLine(cwls);
		}

		/// <summary>
		/// Builds a list of the names of every set bit, in bit order, each followed by a space;
		/// 0x24 yields "Exposing ImageReady ", and a value with no known bits yields "Cam Idle".
		/// </summary>
		internal static string CameraStateToString(CameraStates cstt)
		{
			string retStg = "";
			if( ((int)cstt & (int)CameraStates.cameraIdle) > 0 ) retStg += "Idle ";
			if ( ((int)cstt & (int)CameraStates.cameraWaiting) > 0 ) retStg += "Waiting ";
			if ( ((int)cstt & (int)CameraStates.cameraExposing) > 0 ) retStg += "Exposing ";
			if ( ((int)cstt & (int)CameraStates.cameraReading) > 0 ) retStg += "Reading ";
			if ( ((int)cstt & (int)CameraStates.cameraDownload) > 0 ) retStg += "Downloading ";
			if ( ((int)cstt & (int)CameraStates.cameraImageReady) > 0 ) retStg += "ImageReady ";
			if ( ((int)cstt & (int)CameraStates.cameraError) > 0 ) retStg += "Error ";
			if ( ((int)cstt & (int)CameraStates.cameraTransferring) > 0 ) retStg += "Transferring ";
			if ( ((int)cstt & (int)CameraStates.cameraTransferred) > 0 ) retStg += "Transferred ";
			if ( ((int)cstt & (int)CameraStates.cameraTransferError) > 0 ) retStg += "TransferError ";
			if ( ((int)cstt & (int)CameraStates.cameraNotConnected) > 0 ) retStg += "NotConnected ";
			if ( ((int)cstt & (int)CameraStates.cameraImageInBuffer) > 0 ) retStg += "ImageInBuffer ";
			if ( ((int)cstt & (int)CameraStates.cameraTCPError) > 0 ) retStg += "TCPError ";
			if ( retStg.Length < 2 ) retStg = "Cam Idle";
			return retStg;
		}

		/// <summary>
		/// Reverses CameraStateToString by substring search, so names overlap: "TransferError" and
		/// "TCPError" both contain "Error" and therefore also set cameraError, and "Cam Idle" sets
		/// cameraIdle. A null string throws.
		/// </summary>
		internal static CameraStates StringToCameraState(string SttStrg)
		{
			CameraStates retCs;
			retCs = 0;
			if ( ! ( SttStrg.IndexOf("Idle") < 0 ) ) 
			{
				retCs |= CameraStates.cameraIdle;
			}
			if ( ! ( SttStrg.IndexOf("Waiting") < 0 ) ) 
			{
				retCs |= CameraStates.cameraWaiting;
			}
			if ( ! ( SttStrg.IndexOf("Exposing") < 0 ) ) 
			{
				retCs |= CameraStates.cameraExposing;
			}
			if ( ! ( SttStrg.IndexOf("Reading") < 0 ) ) 
			{
				retCs |= CameraStates.cameraReading;
			}
			if ( ! ( SttStrg.IndexOf("Downloading") < 0 ) ) 
			{
				retCs |= CameraStates.cameraDownload;
			}
			if ( ! ( SttStrg.IndexOf("ImageReady") < 0 ) ) 
			{
				retCs |= CameraStates.cameraImageReady;
			}
			if ( ! ( SttStrg.IndexOf("Error") < 0 ) ) 
			{
				retCs |= CameraStates.cameraError;
			}
			if ( ! ( SttStrg.IndexOf("Transferring") < 0 ) ) 
			{
				retCs |= CameraStates.cameraTransferring;
			}
			if ( ! ( SttStrg.IndexOf("Transferred") < 0 ) ) 
			{
				retCs |= CameraStates.cameraTransferred;
			}
			if ( ! ( SttStrg.IndexOf("TransferError") < 0 ) ) 
			{
				retCs |= CameraStates.cameraTransferError;
			}
			if ( ! ( SttStrg.IndexOf("NotConnected") < 0 ) ) 
			{
				retCs |= CameraStates.cameraNotConnected;
			}
			if ( ! ( SttStrg.IndexOf("ImageInBuffer") < 0 ) ) 
			{
				retCs |= CameraStates.cameraImageInBuffer;
			}
			// cameraTCPError is never read from the text; it is added whenever the shared
			// DidConnect is below 1.
			if(DidConnect < 1)
			{
				retCs  |= CameraStates.cameraTCPError;
			}

			return retCs;
		}


		Thread TCPThread;
		Thread DoSaveImageThread;
		string ipAddressS;
		internal System.Net.IPAddress ipAddress;
		internal int PortNumber;
		private System.Net.IPEndPoint remoteEP;
		private System.Net.Sockets.TcpClient senderTCP = null;
		internal bool NotConnected = true;
		/// <summary>
		/// Allocated once at recBufSize by ConnectToTCP; replies themselves are collected in
		/// memStream.
		/// </summary>
		byte [] receiveBytes = null;
		private const int recBufSize = 65536;
		int SendCnt = 0;
		int RecCnt = 0;
		/// <summary>
		/// One-slot command mailbox: a non-empty value is the next command DoSend will send, and
		/// DoSend empties it once the command is handled. The setters wait a bounded time for it to
		/// empty and then overwrite it regardless.
		/// </summary>
		internal string DoSendString = "";
		/// <summary>
		/// Used both as the starting value of StopGettingInfo and as the sleep in milliseconds
		/// between file-lock checks in DoSend.
		/// </summary>
		const int GetInfoCnt = 20;

		System.IO.StreamWriter sWriter = null;
		System.IO.BinaryReader brStream = null;

		System.IO.MemoryStream memStream;
		internal bool GotImage = false;
		/// <summary>
		/// Marker that starts every reply frame. It is followed by a 4-byte length counted from the
		/// marker's start, so the payload is that length minus 16 bytes.
		/// </summary>
		string PacketHeaderString = "PacketHeader";
		/// <summary>
		/// Image transfer progress: 0 none, 1 TransferTheImage queued, 2 image file written, -1
		/// transfer or write failure, -2 timeout. addTransferStatusToCameraStatus turns this into
		/// the transfer bits of CamStat.
		/// </summary>
		int receivingImageFile = 0;
		/// <summary>
		/// Failure counter bumped by send, receive and timeout errors. A value over 100 makes
		/// DoSend drop and reopen the connection, and each ConnectToTCP call resets it.
		/// </summary>
		int Exceptions = 0;
		int StopGettingInfo = 0;
		bool LastGotImage = false;

		/// <summary>
		/// Number of socket reads made by the most recent ReceiveAPacket call; DoSaveImageProcess
		/// compares it with LastTCPCamReads.
		/// </summary>
		internal int TCPCamReads = 0;

		byte[] FirstBuff = new byte[65536];
		/// <summary>
		/// Counts parsed status replies; DoSaveImageProcess acts only after this moves past its
		/// copy in LGotStatus.
		/// </summary>
		internal int GotStatus = 0;

		double LastExposureTime = 0;
		internal string imageFilename = "";
		int expCnt = 0;
		internal CameraStates CamStat = CameraStates.cameraIdle;
		internal bool NeedCamStat = false;
		int LastTCPCamReads = 0;

		long CaptureStartTime = 0;
		long LastResponseTime = 0;
		/// <summary>
		/// Number of 100 ms waits the setters allow for the mailbox to empty.
		/// </summary>
		const int TimeOutB4Send = 15; //1.5s

		/// <summary>
		/// Keeps DoSaveImageProcess to one transfer request per exposure; StartExposure clears it.
		/// </summary>
		bool TCPCamDidTransferImageCommand = false;
		private int LGotStatus = 0;
		private bool LastImageInBuffer = false;

		/// <summary>
		/// Resets the static flags, deletes the previous client log, connects, then starts the
		/// send/receive thread and the watcher thread. If the first connect fails, DoSend keeps
		/// retrying on its own.
		/// </summary>
		internal IPCameraClient(string IPAdS, int PrtNm, bool isLocal )
		{
			IsLocal = isLocal;
			KillMe = false;
			DidConnect = 0;		// a new client (the script window opened again) makes its own connection

			camLogFilename = MyUtils.CNST.DataPathLogActions + "CamLogClient.txt";
			try
			{
				if(System.IO.File.Exists(camLogFilename)) System.IO.File.Delete(camLogFilename);
			}
			catch
			{
			}
			OK_Connect(IPAdS, PrtNm);
			
			TCPThread = new Thread(new ThreadStart(this.DoSend));		//Prepares Send String and Sends it.
			TCPThread.Start();
			TCPThread.CurrentCulture = new CultureInfo("en-us");

			DoSaveImageThread = new Thread(new ThreadStart(this.DoSaveImageProcess));
			DoSaveImageThread.Start();
			DoSaveImageThread.CurrentCulture = new CultureInfo("en-us");

			ConsoleWriteLine("Connected to CymeRaCam Server and CamClient Started Threads");
		}

		/// <summary>
		/// Closes the socket only if the shared status says the client is connected.
		/// </summary>
		~IPCameraClient()									//destructor
		{
			if(DidConnect == 1)
			{ 
				DisconnectFromTCP();
			}
		}

		/// <summary>
		/// Stores the address and port so that later reconnects from DoSend reuse them.
		/// </summary>
		internal bool OK_Connect(string IPStg, int PortNum)
		{
			ipAddressS = IPStg;
			PortNumber = PortNum;

			if(ConnectToTCP())
			{ 
				NotConnected = false;
				return true;  
			}
			else
			{
				NotConnected = true;
				CamLog("couldn't connect to IP Camera. IP=" + IPStg + " Port=" + PortNumber.ToString(),true, true);
				return false;
			}
		}

		/// <summary>
		/// Opens the socket and both stream wrappers only when not already connected, so a repeated
		/// call reuses the existing connection and still returns true. Any exception, such as an
		/// unparsable address or a refused connection, sets DidConnect to -1 and returns false.
		/// </summary>
		private bool ConnectToTCP()
		{
			ConsoleWriteLine("ConnectToTCP_01");
			Exceptions = 0;
			try
			{
				if(receiveBytes == null) receiveBytes = new Byte[recBufSize];
				if( DidConnect != 1 )
				{
					ipAddress = System.Net.IPAddress.Parse( ipAddressS );
					remoteEP = new IPEndPoint( ipAddress, Convert.ToInt32(PortNumber)); 
					ConsoleWriteLine("ConnectToTCP_02_ " + ipAddressS + " " + PortNumber.ToString() );
					CamLog("ConnectToTCP_02_ " + ipAddressS + " " + PortNumber.ToString(), false, false);
					// This TcpClient constructor already connects, so the Connect call below runs
					// only if the socket is left unconnected.
					senderTCP = new TcpClient(ipAddressS, Convert.ToInt32(PortNumber));
					senderTCP.NoDelay = true;
					senderTCP.ReceiveBufferSize = recBufSize;
					// increase this for slower networks
					senderTCP.SendTimeout = 1000;
					senderTCP.ReceiveTimeout = 1000;
					if ( !senderTCP.Connected ) senderTCP.Connect(remoteEP);
					// Replies are read as raw bytes through brStream and commands go out as ASCII
					// lines through sWriter, both over the same network stream.
					brStream = new BinaryReader(senderTCP.GetStream(), System.Text.Encoding.UTF8);
					sWriter = new System.IO.StreamWriter(senderTCP.GetStream(), System.Text.Encoding.ASCII);
					DidConnect = 1;
				}
				CamLog("IPCamera....  Connected!.", true, true);
			}
			catch(Exception ex)
			{
				DidConnect = -1;
				CamLog("IPCamera...Exception while connecting! ex=" + ex.Message, true, true);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Marks the connection down before closing anything, and closes each wrapper in its own
		/// try so one failure does not stop the rest. Only a failure closing the socket itself sets
		/// -1, which makes DoSend retry.
		/// </summary>
		private void DisconnectFromTCP()
		{
			if(DidConnect <= 0) return;
			DidConnect = 0;
			if (senderTCP == null) return;
			try
			{
				if(brStream != null) brStream.Close();
			}
			catch
			{
			}
			try
			{
				if(sWriter != null) sWriter.Close();
			}
			catch
			{
			}
			try
			{
				if(senderTCP != null) senderTCP.Close();
			}

			catch(Exception ex)
			{
				DidConnect = -1;
				CamLog("IPCamera... Exception Shutting down socket! ex=" + ex.Message, true, true);
			}

			CamLog("IPCamera.. Disconnected! ",false, true);
		}

		internal void SetSubFrame(string startx, string starty, string lenx, string leny)
		{
			//Values passed 1 = .01
			double x = Convert.ToDouble(startx)/100;
			double y = Convert.ToDouble(starty)/100;
			double lx = Convert.ToDouble(lenx)/100;
			double ly = Convert.ToDouble(leny)/100;
			SendString("SetSubFrame " + x.ToString() + " " + y.ToString() + " " + lx.ToString() + " " + ly.ToString());
		}

		internal void SetSubFrameFull()
		{
			SendString("SetSubFrame Full");
		}

		/// <summary>
		/// Worker loop, one pass about every 100 ms. It reconnects when needed; otherwise it takes
		/// at most one command from the mailbox, sends it and waits for that command's single
		/// framed reply.
		/// </summary>
		private void DoSend()
		{
			CamLog("Starting TCP Process",false, false);
			do
			{
				Thread.Sleep(100);
				if(DidConnect == 0)
				{
					ConnectToTCP();
				}
				else if (DidConnect != 1)
				{
					Thread.Sleep(100);
					DidConnect = 0;		// unable to connect: the next pass tries again
				}
				else
				{
					// More than 100 accumulated failures force a full disconnect, so the next pass
					// reconnects.
					if(Exceptions > 100)
					{
						DisconnectFromTCP();
						Exceptions = 0;
						DidConnect = 0;
					}
				
					try
					{
						// Works on a snapshot, so a command a caller writes during this pass is
						// not lost: the slot is cleared only if it still holds the snapshot.
						string sending = DoSendString;
						if (sending.Length == 0)
						{
							// Reading CameraStatus only sets NeedCamStat. The status query is sent
							// here when no other command is waiting, but it is skipped while a
							// transfer is in progress so it does not interrupt the image reply.
							if(NeedCamStat)	
							{
								NeedCamStat = false;
								if( ((int)CamStat & (int)CameraStates.cameraTransferring) > 0 )  // Dont want to interrupt transfer, but want to get status.
								{
									CamLog("someone wants camera status, but we're transferring, and we don't want to interrupt...", true, true);
									DoSendString = "";
									continue;
								}
								CamLog("Sending  GetCameraStatus", false, false);
								sending = DoSendString = "GetCameraStatus";
							}
						}
						if(sending.Length > 0)
						{
							byte[] rBytes;
							try
							{
								SendCnt++;
								// Status polls are frequent, so only other commands are echoed to
								// the console.
								if(sending.IndexOf("GetCameraStatus") < 0)
								{
									ConsoleWriteLine("sndCnt=" + SendCnt.ToString() + " sndStg=" + sending);
								}
								if(sWriter == null)
								{
									ConsoleWriteLine("sWriter=Null when sending=" + sending);
								}
								else
								{
									sWriter.WriteLine(sending);
									sWriter.Flush();
									CamLog("We Sent:[" + sending + "]",true, false);
								}
							}
							catch(Exception ex)
							{
								ConsoleWriteLine("Exc while sending=" + ex.Message);
								CamStat |= CameraStates.cameraError;
								Exceptions++;
								CamLog("IPCamera.. Exception Sending Transfer Bytes! ex=" + ex.Message, true, true);
								if (DoSendString == sending) DoSendString = "";	// a command queued meanwhile stays
								continue;
							}

							//  Here check to see if filename exists previously, and whether it is "done" being written, then put image read here
							if(IsLocal && System.IO.File.Exists(imageFilename))
							{
								// In local mode the image is a file that the server writes
								// directly. While the file is locked it is polled up to 29 times,
								// GetInfoCnt ms apart. If it is still locked, the pass ends with
								// the command left in the mailbox, so the command is sent again on
								// the next pass.
								System.IO.FileInfo fileinfo = new System.IO.FileInfo(imageFilename);
								int waitCount = 30;
								while(MyUtils.MyUtil.IsFileLocked(fileinfo))
								{
									if((waitCount = waitCount - 1) == 0) 
										break;
									Thread.Sleep(GetInfoCnt);
								}
								if(waitCount == 0)
								{
									continue;
								}
								else
								{
									Thread.Sleep(25);
									GotImage = true;
									if(!LastGotImage)
									{
										CamLog("Received image: " + imageFilename, true, true);
										LastGotImage = true;
									}
									receivingImageFile = 2;
									CamStat = CameraStates.cameraIdle;
									if (DoSendString == sending) DoSendString = "";	// a command queued meanwhile stays
								}
							}
							// The reply is read in both modes; a null result means a timeout, no
							// connection or a bad frame.
							rBytes = ReceiveAPacket(senderTCP);
							if(rBytes != null)
							{			
									int PBL = rBytes.Length;
								if(PBL > 45) PBL = 45;
								string SttS = System.Text.Encoding.ASCII.GetString(rBytes, 0, PBL);
								RecCnt++;
							
								// The reply to TransferTheImage is the image itself. The payload
								// bytes are written as the whole file at imageFilename, replacing
								// any old one, and receivingImageFile becomes 2 on success or -1
								// if writing fails.
								if(sending.IndexOf("TransferTheImage") >= 0)
								{
									// Save Bytes as image file

									if(rBytes.Length < 255)
									{
										string TransferBytes  = System.Text.Encoding.ASCII.GetString(rBytes, 0, rBytes.Length);
										CamLog("ReceivedBytes=" + TransferBytes, false,false);
									}
									System.IO.BinaryWriter bw = null;
									try
									{
										if(System.IO.File.Exists(imageFilename)) System.IO.File.Delete(imageFilename);
										bw = new BinaryWriter( System.IO.File.Open(imageFilename, FileMode.Create));
										if(bw != null)
										{
											bw.Write(rBytes);
											bw.Close();
										}
										GotImage = true;
										CamLog("Transfered the image, TotalBytes=" + rBytes.Length.ToString(),false, true);
										receivingImageFile = 2;
										CamStat |= CameraStates.cameraTransferred;
									}
									catch(Exception ex)
									{
										if(bw != null) bw.Close();
										CamLog("Writing Image File Error! Ex=" + ex.Message, false, true);
										receivingImageFile = -1;
									}
								}
								else 
								{
									// Replies to any other command are treated as ASCII status
									// text.
									string RecString  = System.Text.Encoding.ASCII.GetString(rBytes, 0, rBytes.Length);
									CamLog("ReceivedBytes=" + RecString, true, false);
									ParseResponse(RecString);
								}
								if (DoSendString == sending) DoSendString = "";	// a command queued meanwhile stays
							}
							else
							{
								ConsoleWriteLine(" We didn't receive a response from the camera.");
								// A missing reply to a transfer marks the transfer as failed, so
								// the status overlay reports TransferError.
								if(sending.IndexOf("TransferTheImage") >= 0)
								{
									receivingImageFile = -1;
									CamStat |= CameraStates.cameraTransferError;
									CamLog("Something went wrong with the Image Transfer!", false, true); 

								}
								else
								{
									CamLog("Something went wrong with the TCPRead!", false, true); 
								}

							}
							// Clears the slot even when no reply came, so a failed command is not
							// repeated.
							if (DoSendString == sending) DoSendString = "";
							sending = "";
						}
					}
					catch(System.ArgumentNullException ane)
					{
						DoSendString = "";
						Exceptions++;
						CamLog("IPCamera... Exception Sending or Receiving Bytes! ex=" + ane.Message, true, true);
					}
				}
			} while (!KillMe);
			CamLog("Stopping TCP Process", false, false);
		}
		
		/// <summary>
		/// Returns the offset of the first match of needle in hayStack, comparing each byte with
		/// the character code, which suits ASCII markers such as PacketHeaderString. Returns -1
		/// when there is no match or when hayStack is shorter than needle.
		/// </summary>
		private int StringInByteArray(byte[] hayStack, string needle)
		{
			int l_needleLength   = needle.Length;
			int l_hayStackLength = hayStack.Length;
			if(l_hayStackLength < l_needleLength)
				return -1;
			int l_max = (l_hayStackLength - l_needleLength);
			for(int i = 0; i < l_max; i++)
			{
				int j;
				for(j = 0; j < l_needleLength; j++)
				{
					if(hayStack[i + j] != needle[j])
						break;
				}
				if(j == l_needleLength)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Reads one reply frame into a fresh memStream. It first reads until the marker and its
		/// 4-byte length are present, then keeps reading until the whole frame has arrived, and
		/// returns the payload after the 16-byte header. Example: a marker at offset 0 with length
		/// 1016 gives a 1000-byte payload taken from offset 16. Every failure returns null and
		/// bumps Exceptions.
		/// </summary>
		private byte[] ReceiveAPacket(TcpClient senderTCP)
		{
			int pktLen = -1;
			long readTime = DateTime.Now.Ticks;
			int index = -1;
            int BytesRead = 0;
			int available = 0;

			TCPCamReads = 0;

			try
			{
				if(senderTCP == null) 
				{
					CamLog("In ReceiveAPacket: SenderTCP=null!", false, false);
					Exceptions++;
					ConsoleWriteLine("In ReceiveAPacket: SenderTCP=null!");

					return null;
				}
				// Header phase: the 1 s limit counts from entry and is not reset between reads, so
				// the whole search for the marker must finish within about a second.
				while(pktLen < 0)
				{
					available = senderTCP.Available;
					while(available <= 0)
					{
						available = senderTCP.Available;
						// Ticks are 100 ns, so 1000*10000 ticks is one second.
						if((DateTime.Now.Ticks - readTime) > (1000 * 10000))  //1s
						{
							break;
						}
						System.Threading.Thread.Sleep(10);
					}
					if(available <= 0)  //timeout
					{
						Exceptions++;
						CamLog("Timeout while receiving a ReceiveAPacket! Exceptions=" + Exceptions.ToString(), true, true);
						return null;        // return back
					}
					// A new buffer for each call, so bytes from an earlier reply are not carried
					// over.
					if(TCPCamReads == 0) memStream = new System.IO.MemoryStream();     

					byte[] rBytes = brStream.ReadBytes(available);
					TCPCamReads++;
					memStream.Write(rBytes, 0, (int)rBytes.Length);
					BytesRead = rBytes.Length;

					// At least 16 bytes, marker plus length, must be present before searching.
					if(memStream.Length >= (PacketHeaderString.Length + 4))
					{
						byte[] targ = memStream.ToArray();
						if((index = StringInByteArray(targ, PacketHeaderString)) >= 0)
						{
							// BitConverter reads the 4-byte length in the machine's byte order.
							pktLen = BitConverter.ToInt32(targ, index + PacketHeaderString.Length);
						}
						// If the whole frame arrived with the header, the payload is returned at
						// once. Otherwise the loop exits with pktLen known, and the body phase
						// below finishes the frame.
						if((index >=0) && ((targ.Length - index) >= (pktLen)))
						{
							int BytesInPkt = pktLen - (PacketHeaderString.Length + 4);
							// A length of 16 or less leaves no payload.
							if(BytesInPkt < 1)
							{
								CamLog("Didn't receive enough bytes in ReceiveAPacket! Exceptions=" + Exceptions.ToString(),true,true);
								Exceptions++;
								memStream.Close();
								memStream.Dispose();
								return null;
							}
							memStream.Seek(index + PacketHeaderString.Length + 4, SeekOrigin.Begin);
							byte[] returnBytes = new byte[BytesInPkt];
							memStream.Read(returnBytes, 0, BytesInPkt);
							memStream.Close();
							memStream.Dispose();
							
							return returnBytes;
						}
					}
				}
				// Body phase: unlike the header phase, the 1 s timeout restarts before each read,
				// so a slow but steady transfer of a large image is not cut off.
				while(memStream.Length < index + pktLen)
				{
					readTime = DateTime.Now.Ticks;  // Reset readTime for timeout count
					available = senderTCP.Available;
					while (available <= 0)  //Loop if Nothing from MCP
					{
						available = senderTCP.Available;
						if ((DateTime.Now.Ticks - readTime) > (1000 * 10000))  //let this idle for 1s 
						{
							break;
						}
						System.Threading.Thread.Sleep(10);   //pause a little
					}
					if(available <= 0)  //timeout
					{
						Exceptions++;
						CamLog("Timeout Receiving Bytes in ReceiveAPacket! Exceptions=" + Exceptions.ToString(), true, true);
						return null;        // return back
					}
					byte[] rBytes = brStream.ReadBytes(available);
					TCPCamReads++;
					BytesRead += rBytes.Length;
					memStream.Write(rBytes, 0, rBytes.Length);
				}
				int BytesInPkt2 = pktLen - (PacketHeaderString.Length + 4);
				if(BytesInPkt2 < 1)
				{
					Exceptions++;
					CamLog("not enough Bytes received in ReceiveAPacket! Exceptions=" + Exceptions.ToString(), true, true);
					return null;
				}
				byte[] returnBytes2 = new byte[BytesInPkt2];
				memStream.Seek(index + PacketHeaderString.Length + 4, SeekOrigin.Begin);
				memStream.Read(returnBytes2, 0, BytesInPkt2);
				memStream.Close();
				memStream.Dispose();
				return returnBytes2;
			}
			catch(Exception ex)
			{
				CamLog("ExceptionReceivingPacket! Exceptions=" + Exceptions.ToString() + " Ex=" + ex.Message, true, true);
				Exceptions++;
				return null;
			}
		}

		/// <summary>
		/// Static logger. TextBoxToo sends the message to the script's camera info box even when
		/// file logging is off. The line is then appended with a timestamp to the client log,
		/// opening and closing the file for each message, and file errors are ignored.
		/// </summary>
		internal static void CamLog(string lgMsg, bool ConsoleToo = false, bool TextBoxToo = false)
		{
			if(TextBoxToo) ScriptNS.Script.AddLineToCameraInfo(lgMsg);
			
			if(!LogCamera) return;
			if(ConsoleToo && ConsoleDebugMode) ConsoleWriteLine(lgMsg);
			System.IO.StreamWriter fileWriter = null;
			try
			{
				fileWriter = System.IO.File.AppendText(camLogFilename);
				fileWriter.WriteLine(MyUtils.MyUtil.MakeTimeStamp(DateTime.Now, true) + " " + lgMsg);
				fileWriter.Close();
			}
			catch
			{
				if(fileWriter != null) fileWriter.Close();
				return;
			}
		}

		internal void SetTemp(double degsC)
		{
			
			// Like the other setters, this waits at most about 1.7 s (17 waits of 100 ms) for the
			// mailbox to empty and then overwrites it, replacing any command still pending.
			WaitForDoSendDone();
			DoSendString = "SetCoolerTemp " + degsC.ToString();
		}

		internal void SetCooler(bool On)
		{
			WaitForDoSendDone();
			if(On)
			{
				DoSendString = "SetCoolerON";
			}
			else
			{
				DoSendString = "SetCoolerOFF";
			}
		}

		internal bool StartExposure(string FitsFileName, double Seconds, bool Dark, int Binning)
		{
			string FitsFN = FitsFileName;
			if(System.IO.File.Exists(FitsFN)) System.IO.File.Delete(FitsFN);
			CaptureStartTime = DateTime.Now.Ticks;
			StopGettingInfo = GetInfoCnt;
			LastImageInBuffer = false;

			LastExposureTime = Seconds;
			imageFilename = FitsFileName;
			int isDark = 0;
			if (Dark) isDark = 1;
			receivingImageFile = 0;
			LGotStatus = GotStatus;
			CamStat |= CameraStates.cameraExposing;

			if(!IsLocal) FitsFN = "XFR";

			WaitForDoSendDone();
			CamLog("StartingExposureTCP", true, true);
			DoSendString = "StartExposure " + FitsFN + " " + Seconds.ToString() + " " + isDark.ToString() + " " + Binning.ToString();
			// Timing restarts after the mailbox wait, so the timeout in DoSaveImageProcess counts
			// from when the command was queued.
			CaptureStartTime = DateTime.Now.Ticks;
			// CamStat is overwritten to exactly cameraExposing, dropping any earlier bits.
			CamStat = CameraStates.cameraExposing;
			TCPCamDidTransferImageCommand = false;
			ConsoleWriteLine("Started Exposure...." + DoSendString + "  ExpCnt=" + ++expCnt);
			LastGotImage = false;
			return true;
		}

		private void WaitForDoSendDone()
		{
			int waitCount = 0;
			while(DoSendString.Length > 0)
			{
				Thread.Sleep(100);
				if(waitCount++ > TimeOutB4Send) return;
			}
		}

		/// <summary>
		/// Same bounded wait as WaitForDoSendDone, written out inline.
		/// </summary>
		internal void SetFocuserPosition(int FocusPosition)
		{
			int waitCount = 0;
			while(DoSendString.Length > 0)
			{
				Thread.Sleep(100);
				if(waitCount++ > TimeOutB4Send) break;
			}
			DoSendString = "SetFocuserPosition " + FocusPosition.ToString();
		}

		internal void SetFocuserPositionStart(int FocusPositionStart)
		{
			int waitCount = 0;
			while(DoSendString.Length > 0)
			{
				Thread.Sleep(100);
				if(waitCount++ > TimeOutB4Send) break;
			}
			DoSendString = "SetStartFocuserPosition " + FocusPositionStart.ToString();
		}

		internal void SetBothFocuserPositions(int FocusPosition, int FocusPositionStart)
		{
			int waitCount = 0;
			while(DoSendString.Length > 0)
			{
				Thread.Sleep(100);
				if(waitCount++ > TimeOutB4Send) break;
			}
			DoSendString = "SetBothFocuserPositions " + FocusPosition.ToString() + " " + FocusPositionStart.ToString();
		}

		internal void TransferImage()
		{
			// Above imagefilename is set when exposure is started..
			WaitForDoSendDone();
			// Marks the transfer as started before queuing it, so later status replies show
			// Transferring and DoSend writes the next reply to imageFilename.
			receivingImageFile = 1;
			DoSendString = "TransferTheImage";
		}

		/// <summary>
		/// Returns the last known status without waiting; reading it only asks DoSend to query the
		/// camera on a later idle pass.
		/// </summary>
		internal CameraStates CameraStatus
		{
			get
			{
				NeedCamStat = true;
				return CamStat;
			}
		}

		/// <summary>
		/// Status replies are ';'-separated, with the state in the first field given either as a
		/// number of flag bits ("36" is Exposing|ImageReady) or as names. A reply with no ';' is
		/// ignored. Each accepted reply bumps GotStatus, which DoSaveImageProcess watches.
		/// </summary>
		private void ParseResponse(string resp)
		{
			string[] tok = resp.Split(";".ToCharArray());
			int ntok = tok.Length;
			if(ntok > 1)
			{
				GotStatus++;
				CameraStates csReceived;
				try
				{
					if(MyUtils.MyUtil.StringIsInt(tok[0]))
					{
						csReceived = (CameraStates)(Convert.ToInt32(tok[0]));	
						CamStat = addTransferStatusToCameraStatus(csReceived);
					}
					else
					{
						csReceived = StringToCameraState(tok[0]);
						CamStat = addTransferStatusToCameraStatus(csReceived);
					}
				}
				catch
				{
					 // When the first field is bad, CamStat keeps its old value and only the log
					 // shows TCPError.
					 csReceived = CameraStates.cameraTCPError;
				}
				CamLog("IPCam Status=" + CameraStateToString(csReceived), true, true);
			}
			else
			{
			}

			// When the camera is finished (Transferred set, or CamStat exactly Idle) or in error,
			// and the exposure time has passed since capture start, StopGettingInfo counts down
			// toward 0.
			if( !((((int)CamStat & (int)CameraStates.cameraTransferred) <= 0)
				&& CamStat != CameraStates.cameraIdle) || 
				((int)CamStat & (int)CameraStates.cameraError) > 0)
			{ 
				if(((DateTime.Now.Ticks - CaptureStartTime) > LastExposureTime * 10000000 ) && StopGettingInfo > 0) StopGettingInfo--;

			}
		}

		/// <summary>
		/// For remote cameras, overlays the client's own transfer progress on the server's status:
		/// 1 sets Transferring, 2 sets Transferred, a negative value sets TransferError and clears
		/// Transferring, and 0 clears all three. For local cameras the status is returned
		/// unchanged.
		/// </summary>
		private CameraStates addTransferStatusToCameraStatus(CameraStates cs)
		{
			if(IsLocal) return cs;   //  This will keep local Camera from seeing transfer possibilities.

			if(receivingImageFile == 1) 
			{
				cs |= CameraStates.cameraTransferring;
				cs &= ~CameraStates.cameraTransferred; 
				cs &= ~CameraStates.cameraTransferError;
			}
			else if(receivingImageFile == 2) 
			{
				cs |= CameraStates.cameraTransferred;
				cs &= ~CameraStates.cameraTransferring; 
				cs &= ~CameraStates.cameraTransferError;
			}
			else if(receivingImageFile < 0) 
			{
				cs |= CameraStates.cameraTransferError;
				cs &= ~CameraStates.cameraTransferring; 
			}
			else
			{
				cs &= ~CameraStates.cameraTransferred; 
				cs &= ~CameraStates.cameraTransferring; 
				cs &= ~CameraStates.cameraTransferError;
				ConsoleWriteLine("  AddTransCS_0=" + cs.ToString());
			}
			return cs;
		}

		/// <summary>
		/// Shorter wait than the setters: gives up after 7 waits of 100 ms and then overwrites the
		/// slot. Always returns true.
		/// </summary>
		internal bool SendString(string SendS)
		{
			int waitCount = 0;
			while(DoSendString.Length > 0)
			{
				Thread.Sleep(100);
				if(waitCount++ > 5) break;
			}
			DoSendString = SendS;
			return true;
		}

		/// <summary>
		/// Watcher loop, every 30 ms, acting only after a new status reply has been parsed. It
		/// fails an exposure that runs too long, and for a remote camera it requests the image once
		/// the server reports ImageInBuffer and no file exists yet.
		/// </summary>
		private void DoSaveImageProcess()  //started in constructor
		{
			do
			{
				System.Threading.Thread.Sleep(30);
				if(GotStatus > LGotStatus)
				{
					LGotStatus = GotStatus;
					LastResponseTime = DateTime.Now.Ticks;
					// Idle with no image waiting means there is nothing to do.
					if( ((int)CamStat & (int)CameraStates.cameraIdle) > 0 
						&& ((int)CamStat & (int)CameraStates.cameraImageInBuffer) == 0
						)
					{
						continue;
					}
					// Until the transfer is done, a capture running longer than the exposure
					// rounded up plus 40 s (4000*100000 ticks) is failed; a 30.2 s exposure allows
					// 71 s from CaptureStartTime.
					if((CamStat & CameraStates.cameraTransferred) == 0)
					{
						// An image file that is already written needs no timeout check.
						if(receivingImageFile == 2) 
						{
							continue;
						}
						if( DateTime.Now.Ticks - CaptureStartTime > (long)(Math.Ceiling(LastExposureTime) * 10000000 + (4000 * 100000)))    //LastExposureTime + 40s = time out
						{
							receivingImageFile = -2;
							CamStat |= CameraStates.cameraError;
							CamLog("Timeout, no response from TCP Camera", true, true); 
							continue;
						}
					}
					// Still busy: waiting, exposing, reading out or downloading.
					if( ((int)CamStat & (int)CameraStates.cameraWaiting) > 0 )
					{
						continue;
					}

					if( ((int)CamStat & (int)CameraStates.cameraExposing) > 0 )
					{
						continue;
					}
					if( ((int)CamStat & (int)CameraStates.cameraReading) > 0 )
					{
						continue;
					}
					if( ((int)CamStat & (int)CameraStates.cameraDownload) > 0 )
					{
						continue;
					}
					// Once the file exists, the buffered-image bit is cleared locally. Otherwise
					// the first sighting of that bit triggers the transfer, and
					// TCPCamDidTransferImageCommand keeps it to one request per exposure.
					// TransferImage may block this thread for about 1.7 s while waiting on the
					// mailbox.
					if( ((int)CamStat & (int)CameraStates.cameraImageInBuffer) > 0 )
					{
						//Check to see if we have it.....
						if(System.IO.File.Exists(imageFilename))
						{
							CamStat &= ~CameraStates.cameraImageInBuffer;
						}
						else
						{
							if(!LastImageInBuffer)
							{
								if(!IsLocal)
								{
									ConsoleWriteLine("ImageReady, now xfering.....");
									if(!TCPCamDidTransferImageCommand)
									{
										ConsoleWriteLine("ImageReady, now xfering.....222");
										TransferImage();
										TCPCamDidTransferImageCommand = true;
									}
								}
							}
							LastImageInBuffer = true;
						}
					}
					else if(TCPCamReads != LastTCPCamReads)
					{
						// While a transfer is running, a change in the read count pushes
						// CaptureStartTime forward, so the 40 s timeout counts from the latest
						// received data instead of the exposure start.
						if(receivingImageFile == 1) 
							CaptureStartTime = LastResponseTime = DateTime.Now.Ticks;  //reset it, so timeout takes into account transfer
						LastTCPCamReads = TCPCamReads;
					}
				}
				else
				{
				}
			} while (!KillMe);
		}
	}
}
