using System;
using System.IO.Ports;
using System.Threading;
using System.Text;

namespace ZALRERIX.CommBase
{
	/// <summary>
	/// Summary description for CommLine
	/// </summary>
	internal abstract class CommLine
	{
		#region Port Configuration
		/// <summary>
		/// Port settings; Setup copies only baud, data bits, parity and port name from these, plus
		/// the buffer size.
		/// </summary>
		internal class CommLineSettings
		{
			internal void SetStandard(string Port, int Baud)
			{
				dataBits = 8;
				stopBits = StopBits.One;
				parity = Parity.None;
				port = Port;
				baudRate = Baud;
			}

			internal string port = "COM1:";
			internal int baudRate = 2400;
			internal Parity parity = Parity.None;
			internal int dataBits = 8;
			internal StopBits stopBits = StopBits.One;
			internal int rxStringBufferSize = 8192;
			internal ASCII rxTerminator = ASCII.CR;
			internal ASCII[] rxFilter = null;
			internal int transactTimeout = 500;
			internal ASCII[] txTerminator = null;
		}
		#endregion

		#region Data Conversion
		internal enum ASCII : byte
		{
			NULL = 0,
			SOH = 1,
			STX = 2,
			ETX = 3,
			EOT = 4,
			ENQ = 5,
			ACK = 6,
			BELL = 7,
			BS = 8,
			HT = 9,
			LF = 10,
			VT = 11,
			FF = 12,
			CR = 13,
			SO = 14,
			SI = 15,
			DC1 = 17,
			DC2 = 18,
			DC3 = 19,
			DC4 = 20,
			NAK = 21,
			SYN = 22,
			ETB = 23,
			CAN = 24,
			EM = 25,
			SUB = 26,
			ESC = 27,
			FS = 28,
			GS = 29,
			RS = 30,
			US = 31,
			SP = 32,
			DEL = 127
		}
		#endregion

		#region Fields
		SerialPort SPort = null;
   		protected uint RcvBytesExpected = 0;
		Thread CommThread;
		internal byte[] RxBuffer;
		protected uint RxBufferP = 0;
		private string RxString = "";
        internal bool    online = false, Sending = false;
        internal int     Errors = 0;
		internal string LogString = "";
		int seconds = 0;
		internal bool OutOfThread = false;
		string[] Ports;

		#endregion

		#region Public Methods
		internal CommLineSettings CLS = new CommLineSettings();

		internal CommLine()
		{

		}

		/// <summary>
		/// Starts a fixed-length exchange: OnRxCnt fires after BExpected bytes arrive. Waiting
		/// input is discarded first so late bytes from an earlier reply are not taken as this
		/// answer.
		/// </summary>
		internal void Send(byte[] b, uint cnt, uint BExpected)
		{
			try
			{
				if (RxBufferP != 0) 
				{
					DoLogString("Send(b cnt exp) CLobberingReceivedBytes1", "No Exception though");
				}

				//try any to clear the receive
				int i = SPort.BytesToRead;
				if (i > 0)
				{
					// Waits 1 ms and checks again, to log whether the leftover bytes would really
					// be lost.
					System.Threading.Thread.Sleep(1);
					i = SPort.BytesToRead;
					if (i > 0)
						DoLogString("Send(b cnt exp) CLobberingReceivedBytes2! BTR=" + i.ToString(), " No Exception though");
					else
						DoLogString("Would have clobbered but waited a mS!", "No Exception");
				}

				RxBufferP = 0;
				SPort.DiscardInBuffer();
				SPort.DiscardOutBuffer();
				RcvBytesExpected = BExpected;
				Sending = true;
				SPort.Write(b, 0, (int)cnt);
			}
			catch (Exception ex)
			{
				DoLogString("Send(b cnt exp).", ex.Message); 
				Errors++;
			}
		}

		/// <summary>
		/// Line-mode send: RcvBytesExpected of 0 makes OnRxChar assemble CR/LF-terminated lines.
		/// </summary>
		internal void Send(string s)
		{
			RxBufferP = 0;
			RcvBytesExpected = 0;
			try 
			{
				if (SPort.IsOpen)
				{
					if (RxBufferP != 0) 
					{
						DoLogString("Send(Str) CLobberingReceivedBytes1", "No Exception though");
						RxBufferP = 0;
					}

					if (SPort.BytesToRead > 0) 
					{
						DoLogString("Send(Str) CLobberingReceivedBytes2", "No Exception though");
					}

					try
					{
						SPort.WriteLine(s);
						Sending = true;
					}
					catch(Exception ex)
					{
						DoLogString("Send(str)", ex.Message); 
						Errors++;
					}
				}
			} 
			catch (Exception ex)
			{
				DoLogString("Send(str)io", ex.Message); 
			}
		} 

		private void DoLogString(string ls, string em)
		{
			// Logs are appended without limit; past 1000 characters the entries are only marked as
			// shortened.
			if (LogString.Length < 1000) 
				LogString = LogString + "PortProblemo! " + ls + " EC=" + Errors.ToString() +  " msg=" + em;
			else
				LogString = LogString + ">PortProblemo! " + ls + " Shrtend! EC=" + Errors.ToString() +  " msg=" + em;
			return;		
		}

		/// <summary>
		/// Polling receive loop that runs until OutOfThread is set, feeding bytes one at a time to
		/// OnRxChar.
		/// </summary>
		private void DoCommThreadBackground()
		{
		    do 
		    {
				Thread.Sleep(1);
				if (SPort != null)
				{
					try
					{
						if (SPort.IsOpen)
						{
							try
							{
								while (SPort.BytesToRead > 0)
								{
									int Ch1 = 0;

									Ch1 = (Byte)(SPort.ReadByte());
									if (Ch1 >= 0) 
									{ 
										OnRxChar((byte)Ch1);
									}
								}
							}
							catch (Exception ex)
							{
								// Logs at most once per clock second so a failing port does not
								// flood the log.
								if (seconds != DateTime.Now.Second)
								{
									Errors++;
									DoLogString("InThreadBG", ex.Message);

									seconds = DateTime.Now.Second;
								}
							}

						}

					}
					catch (Exception ex)
					{
						DoLogString("InThreadBGioIsOp", ex.Message);
						Errors++;
					}
				}
			} while (!OutOfThread);
		}

		/// <summary>
		///	USER METHOD
		///		( protected )
		///		Triggered when the port receive buffer generates an error.
		/// </summary>
		/// <param name="e">Event data passed from OnErrorReceived()</param>
		protected virtual void OnRxException( Exception e )
		{
		}

		/// <summary>
		/// USER METHOD
		///		( protected )
		///		Triggered when all outgoing data has been sent
		/// </summary>
		protected virtual void OnTxDone()
		{
		}

		/// <summary>
		///	USER METHOD
		///		( protected )
		///		Triggered when a completed ASCII line has been received
		/// </summary>
		/// <param name="s">Event data passed from OnRxChar(), the completed string</param>
		protected virtual void OnRxLine( string s )
		{
		}

		protected virtual void OnRxCnt( byte[] b, uint cnt )
		{
		}

		
		/// <summary>
		/// 		?, not used
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			
		}

		/// <summary>
		///	SYSTEM METHOD
		///		( protected )
		///		Collects received bytes into fixed length responses or lines
		/// </summary>
		protected void OnRxChar( byte ch )
		{
				// are we receiving a fixed length response?
				if ( RcvBytesExpected != 0 ) 
				{
					//add received byte to buffer
					RxBuffer[RxBufferP] = ch;
					
					// if we have received the expected # of bytes
					if ( RxBufferP >= ( RcvBytesExpected - 1 ) )
					{ 
						RcvBytesExpected = 0;
						this.OnRxCnt( RxBuffer, RxBufferP + 1 );
						RxBufferP = 0;
					}
					else 
					{
						//advance pointer
						if (RxBufferP < RxBuffer.Length) RxBufferP++;
					}
					 
				}
				// variable length response expected
				else 
				{
					// track last character received
					byte PrevChar = 0;
					// With fewer than two bytes in the buffer there is no earlier character to
					// read.
					if (RxBufferP > 1) PrevChar = RxBuffer[RxBufferP - 1];

					// add received byte to buffer
					RxBuffer[RxBufferP] = ch;

					// check for special condition where we have a blank received line
					if (ch == (byte)ASCII.LF && RxBufferP == 1) 
					{
						PrevChar = (byte)ASCII.CR;
					}

					// if last two received chars are CR/LF store completed "line"
					if ( ch == (byte)ASCII.LF && PrevChar == (byte)ASCII.CR )
					{
						lock(RxString)
						{
							// The string stops before index RxBufferP, so the line's LF is
							// dropped; its CR is kept at the end.
							RxString = System.Text.Encoding.ASCII.GetString( RxBuffer, 0, (int)RxBufferP );
							RxBufferP = 0;
						}

						this.OnRxLine( RxString );
					}
					else 
					{
						// otherwise, just keep adding bytes to buffer
						//advance pointer
						if (RxBufferP < RxBuffer.Length) RxBufferP++;
						if (RxBufferP == 9) 
						{
							RxBufferP = 9;
						}
					}
				}
		}

		/// <summary>
		///	SYSTEM METHOD
		///		Called by ( SerialPort ), triggers OnRxException()
		/// </summary>
		/// <param name="e">Event data passed from SerialPort</param>
		private void OnErrorReceived(object sender, SerialErrorReceivedEventArgs e)
		{
			Exception ex = new Exception( e.EventType.ToString() );
			this.OnRxException( ex );
		}

		/// <summary>
		/// SYSTEM METHOD
		///		Called by ( SerialPort )
		/// </summary>
		/// <param name="e">Event data passed from SerialPort</param>
		private void OnPinChanged( object sender, SerialPinChangedEventArgs e )
		{
		}

		/// <summary>
		/// EXTENSION METHOD
		/// </summary>
		/// <param name="milliseconds"></param>
		internal void Sleep( int milliseconds )
		{
			Thread.Sleep( milliseconds );
		}

		/// <returns>An array that contains the names of all the serial port resources
		/// on the current computer.</returns>
		internal string[] GetAvailableSerialPorts()
		{
			Ports = SerialPort.GetPortNames();
			int i = 0;
			SerialPort sP = null;
			foreach (string Port in Ports)
			{
				try
				{
					sP = new SerialPort(Port);
					if (sP.IsOpen) Ports[i] += " InUse";
				}
				catch (Exception ex)
				{
					Ports[i] += " " + ex.Message;
					Errors++;
					DoLogString("GetAvailSP1", ex.Message);
				}

				try
				{
					sP.PortName = Port;
					sP.Open();
					Thread.Sleep(10);
					sP.Close();
				}
				catch (Exception ex)
				{
					Ports[i] += " " + ex.Message;
					Errors++;
					DoLogString("GetAvailSP2", ex.Message);
				}

				if (sP != null)
					sP.Dispose();
				i++;
			}
			return Ports;
		}

		/// <summary>
		/// USER METHOD
		///		( internal non listed )
		///		Updates outgoing parameters for the port
		/// </summary>
		internal void Setup( CommLineSettings cls )
		{
			// A fresh buffer also drops any partial reply collected before.
			RxBuffer = new byte[cls.rxStringBufferSize];

			CLS.baudRate = cls.baudRate;
			CLS.dataBits = cls.dataBits;
			CLS.parity	 = cls.parity;
			CLS.port	 = cls.port;
		}

		private void OnDataReceivedNotTested(object sender, SerialDataReceivedEventArgs e)
		{
			SerialPort spTmp = (SerialPort)sender; // just in case a bad sender ever sends...
			try 
			{
				if (spTmp.IsOpen)
				{
					try
					{
						while (spTmp.BytesToRead > 0)
						{
							int Ch1 = 0;

							Ch1 = (Byte)(spTmp.ReadByte());
							if (Ch1 >= 0) OnRxChar((byte)Ch1);
						}
					}
					catch (Exception ex)
					{
						Errors++;
						DoLogString("OnDatRec", ex.Message);
					}

				}

			}
			catch (Exception ex)
			{
				DoLogString("OnDatRecIsOpn", ex.Message);
				Errors++;
			}
		}
		
		/// <summary>
		/// Creates the port, opens it with one retry, and starts the receive thread if none is
		/// running. Returns false on any failure.
		/// </summary>
		internal bool Open()
		{
			int dbg = 0;
			try
			{
				SPort = new SerialPort();
				SPort.DataReceived += new SerialDataReceivedEventHandler(OnDataReceived);
				
			} 
			catch (Exception ex) 
			{
				Errors++;
				DoLogString("Couldn't create Serial Port: " + CLS.port, ex.Message);
				return false;
			}

			try 
			{
				// Drops any ":" suffix and anything after a space, so "COM3:" or "COM3 InUse" give
				// "COM3".
				string s = CLS.port;
				int i = s.IndexOf(":");
				if (i > 0) s = s.Substring(0, i);
                i = s.IndexOf(" ");
                if (i > 0) s = s.Substring(0, i);
                if (MyUtils.MyUtil.IsLinux)
                {
                    // don't allow USB, should be ttyS or ttyUSB, or symlinks, which will redirect to either, docs say ACM, buts thats not right
                    if (!System.IO.File.Exists(s))
                    {
                        DoLogString("Couldn't find serial port! Port=" + s.ToString(), "");
                        return false;
                    }
                }

                SPort.PortName = s;
				dbg = 1;
                SPort.ErrorReceived += new SerialErrorReceivedEventHandler(OnErrorReceived);
				dbg = 2;
				SPort.PinChanged += new SerialPinChangedEventHandler(OnPinChanged);
				dbg = 3;
				SPort.DataReceived += new SerialDataReceivedEventHandler(OnDataReceived);
				dbg = 4;

				dbg = 5;
				SPort.Parity = CLS.parity;

				dbg = 6;
				SPort.BaudRate = CLS.baudRate;

				dbg = 7;
				SPort.DataBits = CLS.dataBits;

				dbg = 8;

				try
				{
					SPort.Open();

				}
				catch 
				{ 
					try
					{
						// One retry after 700 ms, for a port that is still being released.
						Thread.Sleep(700);
						SPort.Open();
					}
					catch (Exception ex)
					{
						throw ex;
					}
				}

				dbg = 9;
				// Keeps a live receive thread rather than starting a second reader on the same
				// port.
				if (CommThread != null && OutOfThread) CommThread.Join();
				if (CommThread == null || !CommThread.IsAlive)
				{ 
					OutOfThread = false;
					dbg = 10;
					CommThread = new Thread(new ThreadStart(DoCommThreadBackground));
					dbg = 11;
					ThreadPriority ThrPr =  CommThread.Priority;
					dbg = 12;
					DoLogString("1DefaultThreadPriority=" + ThrPr.ToString(), "");
					dbg = 13;
					if (MyUtils.MyUtil.IsLinux)
					{
						try
						{
							CommThread.Priority = ThreadPriority.Highest;
						}
						catch (Exception ex)
						{
							// We require permission to do this.
							if (ex.Message[0] == ' ') dbg++;
						}
					}
					else
					{
						CommThread.Priority = ThreadPriority.Highest;
					}
					dbg = 14;
					DoLogString("2DefaultThreadPriority=" + ThrPr.ToString(), "");
					CommThread.Start();
					ThrPr = CommThread.Priority;
					dbg = 15;
				}

				if (dbg == 10)
				{
					dbg = 10;
				}

			} 
			catch (Exception ex)
			{
				Errors++;
				DoLogString("Couldn't Open Port!", ex.Message);
				return false;
			}
			online = true;
			return true;
		}
        
		internal void Close()
		{
			try
			{
                if (SPort != null)
                {
                    SPort.Close();
                    SPort.Dispose();
                }
			}
			catch (Exception ex)
			{
				Errors++;
				DoLogString("Couldn't Close Port", ex.Message);
			}
			online = false;
			// Ends the receive loop after its current pass; Close does not wait for the thread.
			OutOfThread = true;
		}

		#endregion
	}
}
