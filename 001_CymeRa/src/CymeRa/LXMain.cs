/*
 * Runs a TCP server that takes LX200-style text commands such as ":GR#" from network clients and
 * turns them into calls on a shared RTelescope, announcing connection changes by speech. LXMain's
 * constructor opens the server once and starts a 250 ms UI timer. A listener thread accepts
 * sockets and hands each one to a handler thread. The handler splits incoming text on '#' and
 * passes each command to DoLX200Command, which reads or changes static state in LXMain. Sync
 * commands only bump a counter; timer2_Tick performs the sync three seconds after the last one,
 * using a target RA and Dec that earlier "Sr" and "Sd" commands must both have set.
 */
namespace Cymera
{
	using System.Data;
	using System.Windows.Forms;
	using System;
	using System.Globalization;
	using System.Net.Sockets;
	using System.Net;
	using System.Threading;
	using CymeRa;
	using MyUtils;
	using System.IO;
	using TelControlns;

	/// <summary>
	/// Owns the static telescope reference, the single server instance and the target, rate and
	/// precision state that the LX200 command handler and the timer share.
	/// </summary>
	class LXMain
	{

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Static so the nested server and the static helpers can reach it; the server constructor
		/// assigns it.
		/// </summary>
		internal static RTelescope MyTel;

		private static TCP_LX200Server LX200Server;

		internal static double p1;
		internal static double p2;

		/// <summary>
		/// Same value as the sentinel GetDouble returns when it cannot parse a number.
		/// </summary>
		private const double BadDoubleVal = -9.9999999e+06;

		private System.Windows.Forms.Timer timer2 = null;

		/// <summary>
		/// Opening the server first means MyTel is assigned before the timer can tick and reach the
		/// sync helpers.
		/// </summary>
		internal LXMain(RTelescope FromTelly)
		{
			OpenLX200Server( FromTelly );

			timer2 = new System.Windows.Forms.Timer();
			// The timer raises Tick on the UI thread every 250 ms; timer2_Tick relies on that
			// cadence to time syncs and to detect a silent client.
			timer2.Interval = 250;
			timer2.Tick += new EventHandler(TCP_LX200Server.timer2_Tick);
			timer2.Enabled = true;

			string mystring = MyUtils.MyUtil.GetWlan0IpAddress();
			Console.WriteLine( mystring );
			// The address counts as valid only when its first '.' is at index 1 to 3, meaning a
			// first octet of one to three digits; a result with no dot gives IndexOf -1 and is
			// reported as not valid.
			if ( mystring.IndexOf('.') < 1 || mystring.IndexOf('.') > 3 )
			{
				MyUtils.MyUtil.PlayString( "wireless Lan I P is not valid" );
			}
		
			else
			{
				mystring = mystring.Replace( ".", " " );
				mystring = "Wireless Lan I P = " + mystring;
				Console.WriteLine( mystring );
				MyUtils.MyUtil.PlayString( mystring );
			}

		}


		/// <summary>
		/// Clears the pending-sync flag and marks the telescope busy before syncing, and sets
		/// TelCon.DoingInit only after the sync call returns. Returns the telescope's result, or 0
		/// when the sync throws; the exception text is then kept in eMess and Busy is cleared.
		/// </summary>
		private static int SyncToCoordinates( double RightAscension, double Declination, int TypeOfSync )
		{
			RTelescope.AscomCounts = 0;

			MyTel.DoSyncToCoordinates = false;

			try
			{
				MyTel.eMess = "";
				MyTel.Busy = true;
				
				int len = MyTel.SyncToCoordinates( RightAscension, Declination, TypeOfSync );

				RTelescope.TelCon.DoingInit = true;
				
				return len;

			}
			catch( Exception er )
			{
				MyTel.eMess = er.Message;
				MyTel.Busy = false;
				return 0;
			}

		}


		/// <summary>
		/// Alt/az version of SyncToCoordinates with the same flag handling; a thrown exception is
		/// absorbed into eMess and Busy is cleared.
		/// </summary>
		private static void SyncToAltAz( double Az, double Al )
		{
			RTelescope.AscomCounts = 0;

			MyTel.DoSyncToAltAz = false;
			try
			{
				MyTel.eMess = "";
				MyTel.Busy = true;
				MyTel.SyncToAltAz( Az, Al );
				RTelescope.TelCon.DoingInit = true;
			}
			catch( Exception er )
			{
				MyTel.eMess = er.Message;
				MyTel.Busy = false;
			}

		}

		internal static bool KillMe = false;
		internal static bool DoingLX200 = false;
		private static bool LastDoingLX200 = false;

		/// <summary>
		/// Overwritten from RTelescope.cfg.LX200PortNum when the server is opened.
		/// </summary>
		private static int LX200Port = 5050;

		internal static int TypeOfSync = 0;


		static StreamWriter swLX = null;
		static string LXWrtStg = "";

		
		/// <summary>
		/// Chooses the reply format for coordinates: when false, GetHrStg gives "HH:MM.T" and
		/// GetDegStg gives "sDD*MM"; when true, they give "HH:MM:SS" and "sDD*MM:SS". Toggled by
		/// ":U#" and ":P#".
		/// </summary>
		private static bool HighPrec = false;
		private static bool DoingModel = false;
		
		private static bool ScopeOn = false;
		/// <summary>
		/// Target altitude and azimuth in degrees, set by ":Sa" and ":Sz" and used by ":CA" and
		/// ":MA".
		/// </summary>
		private static double TargetAz = 180.0;
		private static double TargetAl = 45.0;
		private static double TargetRightAscension = 0;
		private static double TargetDeclination = 0;
		/// <summary>
		/// Target right ascension in hours and declination in degrees, set by ":Sr" and ":Sd";
		/// slews and timed syncs read them.
		/// </summary>
		private static double DataBaseRightAscension = 0;
		private static double DataBaseDeclination = 0;
		
		/// <summary>
		/// Rates passed to MoveAxis for ":Mn/:Ms/:Me/:Mw"; the ":R" commands replace them with a
		/// Cfg rate or a parsed number.
		/// </summary>
		private static double AzRAMoveRate = 0.2;
		private static double AlDecMoveRate = 0.2;
		
		private static double PGuideRate = 7.0;

		// helper functions

		private static void logLX( string sdat, string retStg )
		{
			// Opens, appends one line and closes for every command, so no handle stays open
			// between writes.
			swLX = File.AppendText(CNST.DataPath + "LX_Log.txt" );
			LXWrtStg = sdat + "  " + retStg;

			swLX.WriteLine(LXWrtStg);
			swLX.Close();
		}

		private static string[] split3;

		private static string RStg;

		/// <summary>
		/// Expects at least three space-separated fields, e.g. "x 2 500" gives i1 = 2 and i2 = 500;
		/// fails if a number does not parse or i1 is outside 0..3 or i2 is outside -20000..20000.
		/// </summary>
		private static bool GetPulseGuideCommands( string sData, ref int i1, ref int i2 )
		{
			string[] parms;

			parms = sData.Split( " ".ToCharArray() );
			if ( parms.Length < 3 )
				return false;

			try
			{
				i1 = Convert.ToInt32( parms[1] );
				i2 = Convert.ToInt32( parms[2] );
			}
			catch
			{
				return false;
			}

			if ( i1 < 0 || i1 > 3 || i2 < -20000 || i2 > 20000 )
				return false;

			return true;

		}

		/// <summary>
		/// Needs at least three space-separated fields; a fourth gives the sync type, defaulting to
		/// 0 when it is missing or not an integer. Succeeds only when azimuth is in [0,360) and
		/// altitude in [0,90); Convert2doublefault marks a field that did not convert.
		/// </summary>
		private static bool GetAltAzParms( string pStg, ref double az, ref double al, ref int typeOfSync )
		{
			split3 = pStg.Split( " ".ToCharArray() );
			if ( split3.Length >= 3 )
			{
				if( split3.Length >= 4 )
				{
					try 
					{
						typeOfSync = Convert.ToInt32( split3[3] );
					}
					catch
					{
						typeOfSync = 0;
					}
				}
				else
				{
					typeOfSync = 0;
				}

				az = MyUtils.MyUtil.MyConvertToDouble( split3[1] );
				al = MyUtils.MyUtil.MyConvertToDouble( split3[2] );
				if ( az != MyUtils.MyUtil.Convert2doublefault && al != MyUtils.MyUtil.Convert2doublefault )
				{
					if( az >= 0.0 && az < 360.0 && al >= 0.0 && al < 90.0 )
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Takes either exactly three fields, or four or more with an integer sync type in the
		/// fourth. RA must lie in [0,24) hours and Dec strictly inside (-90,90); i1 is reset to 0
		/// first, so a failed parse still leaves it at 0.
		/// </summary>
		private static bool GetRADecParms( string pStg, ref double p1, ref double p2, ref int i1 )
		{

			i1 = 0;

			split3 = pStg.Split( " ".ToCharArray() );
			if ( split3.Length == 3 )
			{
				p1 = MyUtils.MyUtil.MyConvertToDouble( split3[1] );
				p2 = MyUtils.MyUtil.MyConvertToDouble( split3[2] );
				if ( p1 != MyUtils.MyUtil.Convert2doublefault && p2 != MyUtils.MyUtil.Convert2doublefault )
				{
					if( p1 >= 0.0 && p1 < 24.0 && p2 > -90.0 && p2 < 90.0 )
					{
						return true;
					}
				}
			}
			else if ( split3.Length >= 4 )
			{
				p1 = MyUtils.MyUtil.MyConvertToDouble( split3[1] );
				p2 = MyUtils.MyUtil.MyConvertToDouble( split3[2] );
				p2 = MyUtils.MyUtil.MyConvertToDouble( split3[2] );
				try
				{
					i1 = Convert.ToInt32( split3[3] );
				}
				catch
				{
					i1 = 0;
				}

				if ( p1 != MyUtils.MyUtil.Convert2doublefault && p2 != MyUtils.MyUtil.Convert2doublefault )
				{
					if( p1 >= 0.0 && p1 < 24.0 && p2 > -90.0 && p2 < 90.0 )
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Needs exactly three fields; the first value is checked in [Min1,Max1) and the second
		/// strictly between Min2 and Max2.
		/// </summary>
		private static bool GetTwoParms( string pStg, double Min1, double Max1, double Min2, double Max2, ref double p1, ref double p2 )
		{

			split3 = pStg.Split( " ".ToCharArray() );
			if ( split3.Length == 3 )
			{
				p1 = MyUtils.MyUtil.MyConvertToDouble( split3[1] );
				p2 = MyUtils.MyUtil.MyConvertToDouble( split3[2] );
				if ( p1 != MyUtils.MyUtil.Convert2doublefault && p2 != MyUtils.MyUtil.Convert2doublefault )
				{
					if( p1 >= Min1 && p1 < Max1 && p2 > Min2 && p2 < Max2 )
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true whenever a second field exists, without comparing the converted value to
		/// Convert2doublefault.
		/// </summary>
		private static bool GetOneParms( string pStg, ref double p1 )
		{
			split3 = pStg.Split( " ".ToCharArray() );
			if ( split3.Length >= 2 )
			{
				p1 = MyUtils.MyUtil.MyConvertToDouble( split3[1] );
				return true;
			}
			return false;
		}

		/// <summary>
		/// Needs exactly five fields and fails if any converted value equals negative infinity.
		/// </summary>
		private static bool GetFourParms( string pStg, ref double p1, ref double p2, ref double p3, ref double p4 )
		{

			split3 = pStg.Split( " ".ToCharArray() );
			if ( split3.Length == 5 )
			{
				p1 = MyUtils.MyUtil.MyConvertToDouble( split3[1] );
				p2 = MyUtils.MyUtil.MyConvertToDouble( split3[2] );
				p3 = MyUtils.MyUtil.MyConvertToDouble( split3[3] );
				p4 = MyUtils.MyUtil.MyConvertToDouble( split3[4] );
				if ( p1 == double.NegativeInfinity )
					return false;
				if ( p2 == double.NegativeInfinity )
					return false;
				if ( p3 == double.NegativeInfinity )
					return false;
				if ( p4 == double.NegativeInfinity )
					return false;

				return true;
			}
			return false;
		}


		/// <summary>
		/// Returns false only when reading Tracking throws; it returns true whether or not the
		/// scope is tracking.
		/// </summary>
		private static bool CheckTrack()
		{
			try
			{
				if ( MyTel.Tracking )
					return true;
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Parses "sDD*MM" or "sDD*MM:SS" into signed degrees. E.g. "Sd-45*30": the leading command
		/// letters are trimmed to "-45*30", the first field gives -45, the '-' flips it to 45 and
		/// sets neg, 30/60 is added to make 45.5, and the result is -45.5.
		/// </summary>
		private static double GetDegs( string degs )
		{
			string split = "0123456789+-:*";
			char[] splitchar = split.ToCharArray( 0 , split.Length  );

			//eat separators
			degs = degs.Substring( degs.IndexOfAny( splitchar ) );
			// Drops any trailing characters after the last digit or separator, such as a stray
			// space.
			degs = degs.Substring( 0 , degs.LastIndexOfAny( splitchar ) + 1 );

			bool neg = false;

			split = ":*";
			splitchar = split.ToCharArray( 0 , split.Length  );

			string[] DegStgSplit = degs.Split( splitchar , 3);

			// A first field that does not parse throws out of this method to the caller; failures
			// in the later fields are caught below and return -361.
			double tempVal = Convert.ToDouble( DegStgSplit[0] );

			// The sign is removed before the minutes and seconds are added, so they increase the
			// magnitude, and it is put back afterwards.
			if( DegStgSplit[0].IndexOf( "-" ) >= 0 ) 
			{
				tempVal = -tempVal;
				neg = true;
			}

			try
			{
				if( DegStgSplit.Length > 2 )
				{
					tempVal += Convert.ToDouble( DegStgSplit[1] )/60.0 + 
						Convert.ToDouble( DegStgSplit[2] ) / 3600.0;
					if( neg )
						tempVal = -tempVal;
					return tempVal;
						
				}
				else 
				{
					// With only degrees and no minutes, DegStgSplit[1] does not exist, so the
					// method returns -361, which callers reject as out of range.
					double d1 = Convert.ToDouble( DegStgSplit[1] )/60.0;
					tempVal += d1;
					if( neg )
						tempVal = -tempVal;
					return tempVal;
				}
			}
			catch
			{
				return -361;
			}
		}

		/// <summary>
		/// Formats signed degrees for replies. Low precision rounds to whole minutes, e.g. -45.5
		/// gives "-45*30". High precision floors minutes and rounds seconds, e.g. 12.25 gives
		/// "+12*15:00". A rounded value of 60 carries into the next unit.
		/// </summary>
		private static string GetDegStg( double da )
		{
			string degString = "";
			if ( da >= 0 )
				degString = "+";
			else 
			{
				da = -da;
				degString = "-";
			}

			double tempDeg = System.Math.Floor( da );
			double tempMin = da - tempDeg;

			if ( HighPrec )
			{
				double mins = tempMin * 60.0;
				mins = System.Math.Floor( mins );
				double secs = (tempMin * 60.0) - mins;

				//round numbers and fill with zeros
				secs = System.Math.Round( (secs) * 60.0 );
				if ( secs == 60 ) { secs = 0; mins++; }
				if ( mins == 60 ) { mins = 0; tempDeg++; }

				string deg2 = tempDeg.ToString();
				if ( deg2.Length < 2) deg2 = "0" + deg2;
				string min2 = mins.ToString();
				if ( min2.Length < 2 ) min2 = "0" + min2;
				string sec2 = secs.ToString();
				if ( sec2.Length < 2 ) sec2 = "0" + sec2;

				return degString + deg2 + "*" + min2 + ":" + sec2;
			}
			else
			{
				tempMin *= 60;
				tempMin = System.Math.Round( tempMin );
				if ( tempMin == 60 ) { tempMin = 0; tempDeg++; }
				
				string deg2 = tempDeg.ToString();
				string min2 = tempMin.ToString();
				if ( deg2.Length < 2) deg2 = "0" + deg2;
				if ( min2.Length < 2 ) min2 = "0" + min2;

				return degString + deg2 + "*" + min2;

			}

		}

		/// <summary>
		/// Parses "HH:MM" or "HH:MM:SS" into hours; minutes may carry a fraction. E.g. "Sr12:30:45"
		/// gives 12 + 30/60 + 45/3600 = 12.5125, and "Sr12:30.5" gives 12 + 30.5/60. Any parse
		/// failure in the try returns -1.0, which ":Sr" rejects.
		/// </summary>
		private static double GetHours( string hrs )
		{
			if ( ScopeOn )
				ScopeOn = true;

			string split = "0123456789:";
			char[] splitchar = split.ToCharArray( 0 , split.Length  );

			//eat separators
			hrs = hrs.Substring( hrs.IndexOfAny( splitchar ) );
			hrs = hrs.Substring( 0 , hrs.LastIndexOfAny( splitchar ) + 1 );

			split = ":";
			splitchar = split.ToCharArray( 0 , split.Length  );

			string[] raSplit = hrs.Split( splitchar , 3);

			double tempVal = 0;
			try
			{
				if( raSplit.Length > 2 )
				{
					tempVal = Convert.ToDouble( raSplit[0] ) + Convert.ToDouble( raSplit[1] )/60.0 + Convert.ToDouble( raSplit[2] ) / 3600.0;
					return tempVal;
				}

				double tempInt = Convert.ToDouble( raSplit[0] );
				double tempMin = Convert.ToDouble( raSplit[1] )/60.0;
				tempVal = tempInt + tempMin;
				return tempVal;
			}
			catch
			{
				return -1.0;
			}
		}

		/// <summary>
		/// Low precision RA reply "HH:MM.T". E.g. 5.25 gives minutes 15, then ".0" is appended
		/// because the value is whole, giving "05:15.0". For 5.125 the minutes are 7.5, padded to
		/// "07.5", giving "05:07.5". 60.0 minutes rolls the hour forward modulo 24.
		/// </summary>
		private static string GetHrStg(  double ra )
		{
			if( HighPrec )
				return GetHPHours(ra);

			double tempDeg = System.Math.Floor( ra );
			double tempMin = ra - tempDeg;

			tempMin *= 60;

			tempMin = System.Math.Round( tempMin , 1 );
			if ( tempMin == 60 ) { tempMin = 0; tempDeg = ( tempDeg + 1 ) % 24; }

			string period=  "";

			// Appends ".0" only for whole minutes; the ToString of a fractional value already
			// contains its one decimal.
			if(  tempMin-System.Math.Round(tempMin) == 0 )
				period = ".0";
			else
				period = "";

			string deg2 = tempDeg.ToString();
			if (deg2.Length < 2) deg2 = "0" + deg2;

			string min2 = tempMin.ToString();

			min2 += period;

			// The minute text is padded to four characters, so "7.5" becomes "07.5".
			if ( min2.Length < 4 ) min2 = "0" + min2;

			return deg2 + ":" + min2;

		}
		
		/// <summary>
		/// High precision "HH:MM:SS", e.g. 5.125 gives 7.5 minutes, floored to 7, with the
		/// remaining 0.5 minute becoming 30 s, so "05:07:30". Carries from seconds to minutes to
		/// hours, with hours wrapping modulo 24.
		/// </summary>
		private static string GetHPHours( double ra )
		{

			double tempDeg = System.Math.Floor( ra );
			double tempMin = ra - tempDeg;
			double mins = tempMin * 60;
			mins = System.Math.Floor( mins );

			double secs = ( tempMin * 60 ) - mins;

			secs = System.Math.Round( secs * 60.0 );
			if ( secs == 60 ) { secs = 0; mins++; }
			if ( mins == 60 ) { mins = 0; tempDeg = ( tempDeg + 1 ) % 24; }

			string min2 = mins.ToString();
			if ( min2.Length < 2 ) 
				min2 = "0" + min2;

			string sec2 = secs.ToString();
			if ( sec2.Length < 2 ) 
				sec2 = "0" + sec2; 

			string deg2 = tempDeg.ToString();
			if ( deg2.Length < 2 ) 
				deg2 = "0" + deg2;
			
			return deg2 + ":" + min2 + ":" + sec2;

		}


	/// <summary>
	/// Takes the span from the first to the last digit or sign and parses it, e.g. "RA2.5" gives
	/// 2.5 and "Rg15" gives 15. An empty or unparsable span returns -9.9999999e+6, which callers
	/// compare against.
	/// </summary>
	private static double GetDouble( string dbl )
	{

		string mydbl = "0123456789+-";
		char[] splitchar = mydbl.ToCharArray( 0 , mydbl.Length  );

		//eat separators
		dbl = dbl.Substring( dbl.IndexOfAny( splitchar ) );
		dbl = dbl.Substring( 0 , dbl.LastIndexOfAny( splitchar ) + 1 );

		try
		{
			if( dbl.Length > 0 )
			{
				
				return  Convert.ToDouble( dbl );
			}
		}
		catch
		{
		}
		return -9.9999999e+6;
	}

	/// <summary>
	/// Returns UTC hour minus local hour, wrapped into -12..12. E.g. UTC 14 and local 9 give 5; UTC
	/// 1 and local 20 give -19, which becomes 5.
	/// </summary>
	private static int GetCurrentTimeZone()
	{
		DateTime gmtTime = new DateTime();
		gmtTime = DateTime.UtcNow;
		DateTime localTime = new DateTime();
		localTime = DateTime.Now;

		int timeZone = gmtTime.Hour - localTime.Hour ;

		if ( timeZone > 12 )
			timeZone -= 24;
		
		if( timeZone < -12 )
			timeZone += 24;

	return	timeZone;
	}

		/// <summary>
		/// True only when the current local time lies strictly between this year's daylight-saving
		/// start and end.
		/// </summary>
		private bool GetDaylightSavings()
		{
			DateTime dstStartDateTime = new DateTime();
			DateTime dstEndDateTime = new DateTime();
			
			TimeZone tz = TimeZone.CurrentTimeZone;
			DaylightTime daylight = tz.GetDaylightChanges( DateTime.Now.Year );

			dstStartDateTime = daylight.Start;
			dstEndDateTime = daylight.End;
			bool dst = DateTime.Now > dstStartDateTime && DateTime.Now < dstEndDateTime;
			return dst;
		}

		/// <summary>
		/// Only the first call creates a server, because the static field is then set; later LXMain
		/// instances reuse that server and the telescope it was given.
		/// </summary>
		private void OpenLX200Server( RTelescope fromTelly )
		{
			LX200Port = RTelescope.cfg.LX200PortNum;
			if( LX200Server == null )
			{
				LX200Server = new TCP_LX200Server( RTelescope.cfg.LX200PortNum, fromTelly );
			}

		}

		/// <summary>
		/// Listens on all interfaces. The accept loop runs on its own thread, and a single handler
		/// thread serves one client at a time. Status text for each connection slot is kept in
		/// arrays of size MaxConns.
		/// </summary>
		private class TCP_LX200Server
		{
			TcpListener _serverListener;
			
			static TcpClient newClient = null;
			
			const int MaxConns = 10;

			byte[] WriteBuff;
			
			string ModelFilename = "";
			
			internal string[] ClientStringFrom = new string[ MaxConns ];
			internal string[] ClientStringTo	= new string[ MaxConns ];
			internal string[] ClientStringError= new string[ MaxConns ];
			internal string[] ClientStringIPAddress = new string[ MaxConns ];

			internal int Connections = -1;
			
			RTelescope MyScope = null;
			
			internal bool StoppedListener = false;
			internal bool StoppedAllClients = true;
			
			internal string ExceptionString = "";
			
			internal int ClientCounter = 0;

			/// <summary>
			/// MyTel is assigned before the listener starts, so it is set even when Start throws.
			/// In that case the message goes to ExceptionString and no accept thread is started.
			/// </summary>
			internal TCP_LX200Server( int port, RTelescope myScope )
			{
				MyTel =  myScope;

				try 
				{
					_serverListener = new TcpListener( IPAddress.Any, port);
					_serverListener.Start();

					MyScope = myScope;

					Thread myThead = new Thread( new ThreadStart( LoopClients ) );
					myThead.Start();

				}
				catch( Exception ex )
				{
					ExceptionString = "Exception in ScopeServerConstructor! Mess=" + ex.Message;
				}

			}

			/// <summary>
			/// Polls Pending every 30 ms instead of blocking in Accept, so the loop can see KillMe.
			/// It keeps running until KillMe is set and StoppedAllClients is true, and then stops
			/// the listener and sets StoppedListener.
			/// </summary>
			internal void LoopClients( )
			{
				while( !KillMe || !StoppedAllClients )
				{
					try 
					{
						if( _serverListener.Pending() )
						{
							newClient = _serverListener.AcceptTcpClient();
							Connections++;

							RTelescope.STW.TCPConnections = Connections;

							// When a handler thread is already alive, the new socket is handed
							// over through clientNew and StartNewClient, and that thread switches
							// to it at the top of its loop.
							if( HandleClientThread != null && HandleClientThread.IsAlive )
							{
								clientNew = newClient;
								StartNewClient = true;
							}
							else
							{
								// Cleared so that the new thread takes its client from the start
								// argument in HandleClient.
								HandleClientThreadFirst = false;
                                HandleClientThread = new Thread( new ParameterizedThreadStart( HandleClient ) );
							}
							
							HandleClientThread.Start( newClient );
						}
						else
						{
							Thread.Sleep( 30 );
						}
					}
					catch( Exception ex )
					{
						ExceptionString = "Exception in LoopClients! Mess=" + ex.Message;
					}

				}

				try 
				{
					_serverListener.Stop();
				}
				catch( Exception ex )
				{
					ExceptionString = "Exception in ClosingLoopClients! Mess=" + ex.Message;
				}

				StoppedListener = true;

			}

			static TcpClient client = null;
			static TcpClient clientNew = null;
			static bool StartNewClient = false;
			static bool HandleClientThreadFirst = false;

			static Thread HandleClientThread = null;

			
			static IPEndPoint ep = null;
			static string IPAdd = "";

			/// <summary>
			/// Each connection slot index is clamped to 0..MaxConns-1 and used only for the status
			/// arrays. The loop reads at most 32 bytes at a time, runs every command ended by '#',
			/// and writes each reply back at once.
			/// </summary>
			internal void HandleClient( object obj )
			{
				int currentConnection = Connections;

				if( currentConnection < 0 )
					currentConnection = 0;

				if( currentConnection >= MaxConns-1 )
					currentConnection = MaxConns-1;

				string	tcpStg = "";
				long millisecondLast = System.DateTime.Now.Ticks;

				try
				{
					// Only the first start after HandleClientThreadFirst is cleared takes the
					// socket from obj; clients handed over later arrive through clientNew.
					if ( !HandleClientThreadFirst )
					{
						HandleClientThreadFirst = true;
						client = (TcpClient)obj;
					}

					StoppedAllClients = false;

					//get ip address of client
					ep = client.Client.RemoteEndPoint as IPEndPoint;
					if (ep == null)
						IPAdd = "unknown";
					else
						IPAdd = ep.Address.ToString();

					ClientStringIPAddress[ currentConnection ] = IPAdd;

					client.SendTimeout = 2000;
					// The 100 ms receive timeout and 2 s send timeout keep a stalled socket from
					// blocking the loop for long.
					client.ReceiveTimeout = 100;

				}
				catch( Exception ex )
				{
					ExceptionString = "Exception in SettingUpClient! Mess=" + ex.Message;
				}

				while ( !KillMe )
				{
					// Takes over a socket passed in by LoopClients; any partial command from the
					// previous client is thrown away.
					if( StartNewClient )
					{
						StartNewClient = false;
						tcpStg = "";

						try 
						{
							client = clientNew;
							ep = client.Client.RemoteEndPoint as IPEndPoint;
							if (ep == null)
								IPAdd = "unknown";
							else
								IPAdd = ep.Address.ToString();
							ClientStringIPAddress[ currentConnection ] = IPAdd;

							client.SendTimeout = 2000;
							client.ReceiveTimeout = 100;
						}
						catch( Exception ex )
						{
							Console.WriteLine( "Exception Setting Up New Client! Ex=" + ex.Message );
						}

					}

					try
					{
						if( !client.Connected )
						{
							break;
						}

							//get the number of bytes availible
							int readNum = Math.Min( client.Available, ReadBuff.Length );
							if( readNum > 0 )
							{
								//read the stream
								client.GetStream().Read(ReadBuff, 0 , readNum );

								// The whole 32-byte buffer is decoded, but only the first readNum
								// characters are appended below, so older bytes left in the buffer
								// are ignored.
								ReadStrg = System.Text.Encoding.ASCII.GetString(ReadBuff);

								if ( ReadStrg.Length > 0 )
								{
									millisecondLast = System.DateTime.Now.Ticks;

									
									tcpStg += ReadStrg.Substring( 0, readNum );

									ClientStringFrom[ currentConnection ] = tcpStg;

									if ( tcpStg.Length == 0 )
										continue;

									// Only the first command after a silence is announced by
									// speech; timer2_Tick clears the flag after 10 s with no
									// commands.
									if( !LXMain.LastDoingLX200 )
									{
										LXMain.LastDoingLX200 = true;
										MyUtils.MyUtil.PlayString( "L,X,200, device, connected." );
									}

									LXMain.DoingLX200 = true;

									// Refreshed on every read that carries data; timer2_Tick
									// measures the silence timeout from this value.
									LastCommTime = System.DateTime.Now;
			
									string retStg = "";

									// The last piece after the final '#' is incomplete. E.g.
									// ":GR#:GD#:G" splits into ":GR", ":GD" and ":G", so the first
									// two are run and answered in order.
									string[] sStrings = tcpStg.Split( "#".ToCharArray() );
									for( int i1 = 0; i1 < sStrings.Length - 1; i1++ )
									{
										retStg = DoLX200Command( sStrings[ i1 ] );
										WriteBuff = System.Text.Encoding.ASCII.GetBytes( retStg );
											
										client.GetStream().Write( WriteBuff, 0, WriteBuff.Length );
										client.GetStream().Flush();

										ClientStringTo[ currentConnection ] =  retStg;

									}
									// The trailing fragment is kept for the next read only if it
									// contains ':', i.e. it has the start of a command; other
									// leftover text is dropped.
									tcpStg = sStrings[ sStrings.Length - 1 ].Contains( ":" ) ? sStrings[ sStrings.Length - 1 ] : "";

								}

								continue;
							}

						if( !client.Connected )
						{
							break;
						}

						Thread.Sleep(1);

						if( KillMe )
						{
							break;
						}

					}
					catch( Exception ex )
					{
						Console.WriteLine( "exception in HandleClient. EX=" + ex.Message );
						ExceptionString = "Processing Client! Mess=" + ex.Message;
						ClientStringTo[ currentConnection ] = "Client Thread Closed";
						ClientStringFrom[ currentConnection ] = "Client Thread Closed";
						ClientStringError[ currentConnection ] = "Exception! in Connection. Number=" + currentConnection.ToString() + "  Error=" + ex.Message;
						break;
					}

				}

				// Reached when the client disconnects, a socket error occurs or KillMe is set; the
				// slot's status text is then reset.
				if ( client != null )
					client.Close();

				if ( Connections >= 0)
					Connections --;

				ClientStringTo[ currentConnection ] = "Exiting The Client Thread";
				ClientStringFrom[ currentConnection ] = "Exiting The Client Thread";
				ClientStringError[ currentConnection ] = "";

				// During shutdown, the last handler to exit sets StoppedAllClients, which lets
				// LoopClients leave its loop and stop the listener.
				if ( KillMe )
				{
					if( Connections < 0 )
						StoppedAllClients = true;
				}
			}

			int FindAllNums( string recStg )
			{
				string[] FindOutSplit3 = recStg.Split( "#".ToCharArray() );
				Console.WriteLine( FindOutSplit3.Length );
				return FindOutSplit3.Length;
			}


			static int ReadNum = 0;
			/// <summary>
			/// The read size is capped at this 32-byte length, so longer input arrives over several
			/// reads and is joined in tcpStg.
			/// </summary>
			byte[] ReadBuff = new byte[ 32 ];
			string ReadStrg = "";

			/// <summary>
			/// Time of the last received command, compared in timer2_Tick against a 10 s limit.
			/// </summary>
			static DateTime LastCommTime = System.DateTime.Now;

			internal static int MoveAxisCntPri = 0;
			internal static int MoveAxisCntSec = 0;
			internal static int MoveAxisCntBoth = 0;

			// set once a target right ascension / declination has been received
			static bool SetDataBaseRtAsc = false;
			static bool SetDataBaseDec = false;

			// vars for timer2
			static DateTime LastSyncTime = System.DateTime.Now;
			static int SyncCounter = 0;
			// 3 second wait for sync, based on tick counts
			static long SyncWaitTime = 3000 * 10000;
			static bool inTimer2 = false;
			/// <summary>
			/// Set when an offset sync (type 1) runs while calibration points exist; while it is
			/// set, a calibration sync (type 2) is refused until a triple ":CM" clears the model.
			/// </summary>
			static bool DidOffsetAfterModel = false; // no calibration points once an offset sync is done

		
			/// <summary>
			/// Runs every 250 ms on the UI thread. Once ":Sr" and ":Sd" have both set a target, the
			/// number of ":CM" commands is acted on 3 s after the last one: one means an offset
			/// sync, two means adding a calibration point, three means clearing all points. Waiting
			/// lets a client send two or three ":CM" in a row before any sync happens.
			/// </summary>
			internal static void timer2_Tick( object sender, EventArgs e )
			{
				// don't prempt the thread that was before us
				if ( inTimer2 )
					return;

				if ( SyncCounter >0 && SetDataBaseRtAsc && SetDataBaseDec )
				{

					if ( SyncCounter == 1 )
					{
						if ( System.DateTime.Now.Ticks > (LastSyncTime.Ticks + SyncWaitTime) )
						{
							// Both target flags are cleared, so the next timed sync or ":MS" needs
							// a new ":Sr" and ":Sd".
							SetDataBaseDec = SetDataBaseRtAsc = false;
							SyncCounter = 0;
							DidOffsetAfterModel = RTelescope.TelCon.PointXP.NumCalPoints > 0;
							LXMain.SyncToCoordinates( LXMain.DataBaseRightAscension, LXMain.DataBaseDeclination, 1 );
						}
						inTimer2 = false;
						return;
						
					}
					if ( SyncCounter == 2 )
					{
						// E.g. two ":CM" sent 0.5 s apart give SyncCounter = 2, and the sync runs
						// on the first tick that comes 3 s after the second one.
						if ( System.DateTime.Now.Ticks > (LastSyncTime.Ticks + SyncWaitTime) )
						{
							SetDataBaseDec = SetDataBaseRtAsc = false;
							SyncCounter = 0;
							if ( !DidOffsetAfterModel || RTelescope.TelCon.PointXP.NumCalPoints <= 0 )
							{
								LXMain.SyncToCoordinates( LXMain.DataBaseRightAscension, LXMain.DataBaseDeclination, 2 );
							}
							else
							{
								MyUtils.MyUtil.PlayString("You can not add a calibration point after an offset sync");
							}
						}
						inTimer2 = false;
						return;
						
					}
					if ( SyncCounter == 3 )
					{
						SetDataBaseDec = SetDataBaseRtAsc = false;
						SyncCounter = 0;
						// Clearing takes effect at once, without the 3 s wait.
						DidOffsetAfterModel = false; // just cleared the model so reset
						RTelescope.TelCon.ClearAllPXPPoints();
						inTimer2 = false;
						return;
					}

				}

				// 100,000,000 ticks is 10 s; past that with no command, the link counts as dropped
				// and the next command is announced as a new connection.
				if ( System.DateTime.Now.Ticks > LastCommTime.Ticks + (100000000L) && DoingLX200 )
				{
					LastCommTime = System.DateTime.Now;
					LXMain.LastDoingLX200 = false;
					DoingLX200 = false;

					MyUtils.MyUtil.PlayString( "L,X,200, device, disconnected." );
				}

				inTimer2 = false;
			}

			// all the LX setting stuff
			private string DoLX200Command( string sData )
			{
				// Only text starting with ':' is treated as a command, and the ':' and anything
				// from a '#' onward are removed. Exact-match commands are tested before prefix
				// ones, so, for example, "RG" is handled before the "R" prefix checks and "Ms"
				// before "Mgs". Unknown commands return an empty reply.
				if ( sData.Length > 0 && sData[0] == ':' )
				{
					sData = sData.Substring( 1 );
					int ipos = sData.IndexOf( '#' );
					if ( ipos > 0 )
					{
						sData = sData.Substring( 0 , ipos );
					}

					// Toggle precision mode
					if ( sData == "U" )
					{
						HighPrec = !HighPrec;
						logLX( sData, HighPrec.ToString() );
						return "";
					}

					// Toggle precision mode
					if ( sData == "P" )
					{
						HighPrec = !HighPrec;
						if ( HighPrec )
						{
							RStg = "HIGH PRECISION";
						}
						else
						{
							RStg = "LOW PRECISION";
						}
						logLX( sData, RStg );
						return RStg;
					}

					// Set start modeling
					if ( sData == "$QU+" )
					{
						DoingModel = true;
						logLX( sData, DoingModel.ToString() );
						return "";
					}

					// Set stop modeling
					if ( sData == "$QU-" )
					{
						DoingModel = false;
						logLX( sData, DoingModel.ToString() );
						return "";
					}

					// Sync general topocentric
					if ( sData == "CM" )
					{
						// Replies at once with a fixed string; the sync itself happens later in
						// timer2_Tick.
						LastSyncTime = System.DateTime.Now;
						SyncCounter++;
						RStg = "SkySaFairy#";
						logLX( sData, RStg );
						return RStg;
					}

					// Sync altaz
					if ( sData == "CA" )
					{
						SyncToAltAz( TargetAz, TargetAl );
						logLX( sData, "SyncToAltAz" );
						return "UnKnown#";
					}

					// get right ascension
					if ( sData == "GR" )
					{
						// CurRa is in radians, and 12/π converts radians to hours.
						double raHours = RTelescope.TelCon.CurRa * 3.8197186342054;
						RStg = GetHrStg ( raHours ) + "#";
						logLX( sData, RStg );
						return RStg;
					}
					// get declination
					if ( sData == "GD" )
					{
						// 180/π converts radians to degrees.
						double decDegs = RTelescope.TelCon.CurDec * 57.29577951308;
						RStg = GetDegStg( decDegs ) + "#";
						logLX( sData, RStg );
						return RStg;
					}
					// get scope altitude
					if ( sData == "GA" )
					{
						double altDegs = RTelescope.TelCon.ScopeAl * 57.29577951308;
						RStg = GetDegStg( altDegs ) + "#";
						logLX( sData, RStg );
						return RStg;
					}
					// get scope azimuth
					if ( sData == "GZ" )
					{
						double azDegs = RTelescope.TelCon.ScopeAz * 57.29577951308;
						RStg = GetDegStg( azDegs ) + "#";
						logLX( sData, RStg );
						return RStg;
					}
					
					// get sidereal time
					if ( sData == "GS" )
					{
						double siderealHours = RTelescope.TelCon.LocalSiderealTime * 3.8197186342054;
						RStg = GetHPHours( siderealHours ) + "#";
						logLX( sData, RStg );
						return RStg;
					}

					// get time
					if ( sData == "GL" )
					{
						DateTime localTime = new DateTime();
						localTime = System.DateTime.Now;
						string hour = localTime.Hour.ToString();
						if ( hour.Length < 2 ) hour = "0" + hour;
						string minute = localTime.Minute.ToString();
						if ( minute.Length < 2 ) minute = "0" + minute;
						string second = localTime.Second.ToString();
						if ( second.Length < 2 ) second = "0" + second;
						RStg = hour + ":" + minute + ":" + second + "#";
						logLX( sData, RStg );
						return RStg;
					}

					// get timezone
					if ( sData == "GG" )
					{
						RStg = GetCurrentTimeZone().ToString() + "#";
						// Pads a single digit, e.g. "5#" becomes "05#"; a negative value such as
						// "-5#" is already three characters and stays as it is.
						if( RStg.Length < 3 )
						{
							RStg = "0" + RStg;
						}
						logLX( sData, RStg );
						return RStg;
					}

					// get site longitude
					if ( sData == "Gg" )
					{
						// The degrees are padded to three digits, and the sign is written the
						// opposite way to the configured value. E.g. 7.5 gives "-007*30#", and
						// -71.25 gives "071*15#".
						double longitude = RTelescope.cfg.SiteLongitude;
						bool negative = false;

						if ( longitude < 0 )
						{
							longitude = -longitude;
							negative = true;
						}

						double degrees = Math.Floor( longitude );
						string degStg = degrees.ToString();
						for(; degStg.Length < 3; degStg = "0" + degStg ) {}
						string minStg = Math.Round((longitude - degrees ) *60).ToString();
						if ( minStg.Length < 2 ) minStg = "0" + minStg;
						if( !negative ) degStg = "-" + degStg;
						RStg = degStg + "*" + minStg + "#";
						logLX( sData, RStg );
						return RStg;
					}
						// get site latitude
					if ( sData == "Gt" )
					{
						// E.g. -33.5 gives "-33*30#" and 5.25 gives "05*15#"; the minutes are
						// rounded to whole numbers.
						double latitude = RTelescope.cfg.SiteLatitude;
						bool negative = false;
						if ( latitude < 0 )
						{
							latitude = -latitude;
							negative = true;
						}

						double degrees = Math.Floor( latitude );
						string degStg = degrees.ToString();
						if ( degStg.Length < 2 ) degStg = "0" + degStg;
						string minStg = Math.Round((latitude - degrees ) *60).ToString();
						if ( minStg.Length < 2 ) minStg = "0" + minStg;
						if( negative ) degStg = "-" + degStg;
						RStg = degStg + "*" + minStg + "#";
						logLX( sData, RStg );
						return RStg;
					}

					// park
					if ( sData == "hP" )
					{
						MyTel.Park();
						logLX( sData, "Park()" );
						return "";
					}
					// set park
					if ( sData == "hS" )
					{
						MyTel.SetPark();
						logLX( sData, "SetPark()" );
						return "";
					}
					// unpark
					if ( sData == "hW" || sData == "hU" )
					{
						MyTel.Unpark();
						logLX( sData, "UnPark()" );
						return "";
					}

					// find home
					if ( sData == "hF" )
					{
						MyTel.FindHome();
						logLX( sData, "FindHome()" );
						return "";
					}

					// at home
					if ( sData == "h?" )
					{
						// Replies "2" while either axis is still homing and "0" once after a
						// failed home, clearing the failure flag, and otherwise "1".
						if( RTelescope.TelCon.PrimHomeState > 0 ||  RTelescope.TelCon.SecHomeState > 0 )
						{
							logLX( sData, "Finding Home");
							return "2";
						}
						
						if( Homing.HomeFailed )
						{
							logLX( sData, "Home Failed");
							Homing.HomeFailed = false;
							return "0";
						}

						logLX( sData, "Not homing now");
						return "1";
					}

					// Stop slewing and telescope movement
					if ( sData.IndexOf( "Q" ) == 0 )
					{
						try 
						{
							// Motion is stopped by turning tracking off and zeroing both rates;
							// after 250 ms the earlier tracking state is restored. Any exception
							// is ignored and the reply is still empty.
							bool trk = MyTel.Tracking;
							MyTel.Tracking = false;
							MyTel.RightAscensionRate = 0.0;
							MyTel.DeclinationRate = 0.0;
							Thread.Sleep( 250 );
							MyTel.Tracking = trk;
							logLX( sData, "Trk-" + MyTel.Tracking );
							RStg = "Trk-" + MyTel.Tracking;
						}
						catch
						{
						}
						
						return "";
					}

					if( sData.IndexOf( "Sr" ) == 0 ) // Set target object RA to n
					{
						double SetRa = GetHours( sData );
						// GetHours returns -1 on a parse failure, which is caught here and
						// answered with "0"; only "1" sets the RA target flag.
						if ( SetRa < 0 || SetRa > 24 )
						{
							RStg = "0";
							logLX( sData, RStg );
						}
						else
						{
							RStg = "1";
							SetDataBaseRtAsc = true;
							DataBaseRightAscension = SetRa;
							logLX( sData, "GetHours=" + SetRa.ToString() );
						}
						return RStg;
					}

					if ( sData.IndexOf( "Sd" ) == 0 || sData.IndexOf( "Sds" ) == 0 )	// Set target object declination to sDD
					{
						double SetDec = GetDegs( sData );
						// GetDegs returns -361 when it cannot parse the minutes, so that case is
						// answered with "0" here.
						if ( SetDec < -90 || SetDec > 90 )
						{
							RStg = "0";
							logLX( sData, RStg );
						}
						else
						{
							RStg = "1";
							DataBaseDeclination = SetDec;
							SetDataBaseDec = true;
							logLX( sData, RStg );
						}
						return RStg;
					}

					if ( sData.IndexOf( "Sa" ) == 0 )		// is alt above 
					{
						// The parsed value becomes TargetAl, but the reply depends on the stored
						// RA/Dec target. Hours times π/12 and degrees times π/180 convert to
						// radians for RaDec2AltAz, and the result is "0" when cfg.IsAbove holds
						// for that position and "1" otherwise.
						double SetAl = TargetAl = GetDegs( sData );
						Coordinates theCoords = new Coordinates();
						RTelescope.TelCon.RaDec2AltAz( RTelescope.TelCon.GetHourAngle( DataBaseRightAscension * 0.26179938779916 , System.DateTime.Now ) , DataBaseDeclination * 0.01745329251994 , RTelescope.cfg.SiteLatitude * 0.01745329251994 , theCoords );
						if ( RTelescope.cfg.IsAbove( theCoords.DecAlt , theCoords.HrAz ) )
						{
							logLX( sData, "IsAbove" );
							return "0";
						}
						else
						{
							logLX( sData, "IsBelow" );
							return "1";
						}
					}


					// set azimuth
					if ( sData.IndexOf( "Sz" ) == 0 )
					{
						double SetAz = GetDegs( sData );
						if ( SetAz < -0 || SetAz >= 360 )
						{
							logLX( sData, "Target Azimuth is out of range. SetAzim=" + SetAz.ToString());
							return "0";
						}
						else
						{
							RStg = "1";
							TargetAz = SetAz;
							logLX( sData, "Set Target Azimuth=" + SetAz.ToString() );
							return RStg;
						}
					}

					// set max slew speed
					if ( sData.IndexOf( "Sw" ) == 0 )
					{
						double setRate=  GetDouble( sData );
						// Values outside 0.5..22.2 are refused; accepted values are lowered to the
						// fastest speed either axis motor reaches before being stored in
						// Cfg.SlewRate.
						if ( setRate < 0.5 || setRate > 22.2 )
						{
							logLX( sData, "setMaxSlewSpd=" + setRate.ToString());
							return "0";
						}
						else
						{
							double azRateMax = MyUtils.MyUtil.MotorSpeed2DegsPerSec( RTelescope.TelCon.AzSlewRate, RTelescope.TelCon.AzMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri );
							double alRateMax = MyUtils.MyUtil.MotorSpeed2DegsPerSec( RTelescope.TelCon.AlSlewRate, RTelescope.TelCon.AlMotorTicksPerRev, MyUtils.MyUtil.ServoLoopFreqPri );

							if ( setRate > azRateMax )
								setRate = azRateMax;

							if ( setRate > alRateMax )
								setRate = alRateMax;
							logLX( sData, "setMaxSlewSpd=" + setRate.ToString());
							Cfg.SlewRate = setRate;
							return "1";
						}
					}

					// do slews

					// Slew to target
					if ( sData == "MS" )
					{
						RStg = "0";

						try 
						{
							// A slew starts only when both ":Sr" and ":Sd" were accepted since the
							// last slew or timed sync; the reply is "0" either way.
							if( SetDataBaseRtAsc && SetDataBaseDec )
							{
								SetDataBaseDec = SetDataBaseRtAsc = false;
								MyTel.SlewToCoordinatesAsync( DataBaseRightAscension , DataBaseDeclination );
								logLX( sData, "SlewToCoord" );
							}
						}
						catch
						{
							logLX( sData, "SlewToCoord Failed" );
						}

						return "0";
					}
					// Slew to AltAz
					if ( sData == "MA" )
					{
						RStg = "0";

						try 
						{
							// Uses the targets from ":Sz" and ":Sa"; when the slew call throws,
							// the reply is "1 Below Horizon".
							MyTel.SlewToAltAzAsync( TargetAz , TargetAl );
						}
						catch
						{
							RStg = "1 Below Horizon";
						}
						logLX( sData, RStg );
						return RStg;
					}
				
					// set move rate to center
					if ( sData == "RC" )
					{
						AzRAMoveRate = AlDecMoveRate = Cfg.CenterRate;
						logLX( sData, "CntrRate" );
						return "";
					}
					// set move rate to guide
					if ( sData == "RG" )
					{
						AzRAMoveRate = AlDecMoveRate = Cfg.GuideRate;
						logLX( sData, "GuidRate" );
						return "";
					}
					// set move rate to find
					if ( sData == "RM" )
					{
						AzRAMoveRate = AlDecMoveRate = Cfg.FindRate;
						logLX( sData, "FindRate" );
						return "";
					}
					// set move rate to slew
					if ( sData == "RS" )
					{
						AzRAMoveRate = AlDecMoveRate = Cfg.SlewRate;
						logLX( sData, "MoveRate" );
						return "";
					}

					// report distance to target
					if ( sData == "D" )
					{
						if ( MyTel.Slewing )
						{
							// The RA difference in hours is capped at 12, and ×15 turns it into
							// degrees. The larger of the RA and Dec gaps, divided by 10 and
							// rounded, gives the number of '-' characters. E.g. a 2 h gap (30°)
							// and a 10° gap give "---"; at least one '-' is always sent while
							// slewing.
							double raDist = Math.Abs( DataBaseRightAscension - MyTel.RightAscension );
							if ( raDist > 12 )
								raDist = 12;
							raDist = raDist * 15.0;
							double decDist = Math.Abs(DataBaseDeclination - MyTel.Declination );
							double largerDist;
							if ( raDist > decDist )
								largerDist = raDist;
							else
								largerDist = decDist;

							largerDist = largerDist / ( 2* 5 );
							largerDist = Math.Round( largerDist );

							RStg = "";

							for (int i1 = 0; i1 < largerDist; i1++ )
								RStg += "-";

							if ( RStg.Length == 0 )
								RStg = "-";

							logLX( sData, "SLewDistance=" + RStg );

							return RStg;
						}
						else
						{
						
							RStg = "#";
							logLX( sData, "SLewDistance=0" );
							return "";
						}
					}

					// Set azimuth (RA) move rate to n .n degrees per second for slewing
					if ( sData.IndexOf( "RA" ) == 0 )
					{
						double reading = GetDouble( sData );
						// Only a parsed number replaces the rate; the sentinel leaves it unchanged
						// but is still logged.
						if ( reading != -9.9999999e+6 )
							AzRAMoveRate = reading;
						logLX( sData, "AzMvRt" + reading.ToString() );
						return "";
					}
					// Set altitude (dec) move rate to n .n degrees per second for slewing
					if ( sData.IndexOf( "RE" ) == 0 )
					{
						double reading = GetDouble( sData );
						if ( reading != -9.9999999e+6 )
							AlDecMoveRate = reading;

						logLX( sData, "AlMvRt" + reading.ToString() );
						return "";
					}

					// set guide rate, given in arcseconds
					if ( sData.IndexOf( "Rg" ) == 0 )
					{
						double dbl = GetDouble( sData );
						if ( dbl != -9.9999999e+6 )
						{
							PGuideRate = dbl;
							// The value is treated as arcseconds, and /3600 converts it to degrees
							// for both guide rates.
							MyTel.GuideRateDeclination = dbl / 3600;
							MyTel.GuideRateRightAscension = dbl / 3600;
						}

						logLX( sData, "GdRt=" + dbl.ToString() );

						return "";
					}


#region movements

					// Move N in declination
					if ( sData == "Mn" )
					{
						// The last argument differs for each direction; east and west use the
						// negated and plain RA rate on axis 0, and north and south do the same
						// with the Dec rate on axis 1.
						MyTel.MoveAxis( 1 , AlDecMoveRate , false , 9 );
						logLX( sData, "MovAx" +  AlDecMoveRate.ToString() );
						return "";
					}
					// Move S in declination
					if ( sData == "Ms" )
					{
						MyTel.MoveAxis( 1 , -AlDecMoveRate , false , 10 );
						logLX( sData, "MovAx" + AlDecMoveRate.ToString() );
						return "";
					}
					// Move E in RA
					if ( sData == "Me" )
					{
						MyTel.MoveAxis( 0 , -AzRAMoveRate , false , 11 );
						logLX( sData, "MovAx" + (-AzRAMoveRate).ToString() );
						return "";
					}
					// Move W in RA
					if ( sData == "Mw" )
					{
						MyTel.MoveAxis( 0 , AzRAMoveRate , false , 12 );
						logLX( sData, "MovAx" + AzRAMoveRate.ToString() );
						return "";
					}
					// Guide North
					if ( sData.IndexOf( "Mgn" ) == 0 )
					{
						// Directions 0 to 3 are north, south, east and west; the parsed number is
						// truncated to an int and passed as the pulse argument.
						double dbl = GetDouble( sData );
						if ( dbl != -9.9999999e+6 )
							MyTel.PulseGuide( 0 , (int)dbl );
						logLX( sData, "GuidNrth" + dbl.ToString() );
						return "";
					}
					// Guide South
					if ( sData.IndexOf( "Mgs" ) == 0 )
					{
						double dbl = GetDouble( sData );
						if ( dbl != -9.9999999e+6 )
							MyTel.PulseGuide( 1 , (int)dbl );
						logLX( sData, "GuidSth" + dbl.ToString() );
						return "";
					}
					// Guide East
					if ( sData.IndexOf( "Mge" ) == 0 )
					{
						double dbl = GetDouble( sData );
						if ( dbl != -9.9999999e+6 )
							MyTel.PulseGuide( 2 , (int)dbl );
						logLX( sData, "GuidEst" + dbl.ToString() );
						return "";
					}
					// Guide West
					if ( sData.IndexOf( "Mgw" ) == 0 )
					{
						double dbl = GetDouble( sData );
						if ( dbl != -9.9999999e+6 )
							MyTel.PulseGuide( 3 , (int)dbl );
						logLX( sData, "GuidWst" + dbl.ToString() );
						return "";
					}
#endregion //movements


					// focus
					if( sData.IndexOf( "F" ) == 0 )
					{
						// The command text, with "FocusC" in front, is forwarded to the telescope;
						// the client always gets an empty reply.
						RStg = MyTel.CommandString( "FocusC" + sData );
						logLX( sData, "GuidWst" + RStg );
						return "";
					}

					return "";
				}
				return "";
			}
		}

		/// <summary>
		/// Rates and settings kept in LXTToCymeRa.cfg under CNST.DataPath; the command handler
		/// reads the four rates from here.
		/// </summary>
		internal class Cfg
		{
			internal static int Logging = 0;
			internal static double SlewRate = 2.0;
			internal static double FindRate = 0.2;
			internal static double CenterRate = 0.05;
			internal static double GuideRate = 0.00222;
			internal static int ComPort = 5;
			internal static int RealComPort = 0;
			internal static bool HighAccuracyProtocol;

			internal static string Path2HW_VSP = MyUtils.CNST.DataPath ;

			/// <summary>
			/// If the file exists, every key is read from it; otherwise the current defaults are
			/// written out as a new file, so the next start reads them back.
			/// </summary>
			internal static void ReadCfg()
			{
				string fname = MyUtils.CNST.DataPath + "LXTToCymeRa.cfg";

				if ( System.IO.File.Exists( fname ) )
				{
					SlewRate		= MyUtils.MyUtil.GetDoubleFromFile( "SlewRate=" , fname );
					FindRate		= MyUtils.MyUtil.GetDoubleFromFile( "FindRate=" , fname );
					CenterRate		= MyUtils.MyUtil.GetDoubleFromFile( "CenterRate=" , fname );
					GuideRate		= MyUtils.MyUtil.GetDoubleFromFile( "GuideRate=" , fname );
					ComPort			= (int)MyUtils.MyUtil.GetDoubleFromFile( "ComPort=" , fname );
					RealComPort		= (int)MyUtils.MyUtil.GetDoubleFromFile( "RealComPort=" , fname );
					Logging			= (int)MyUtils.MyUtil.GetDoubleFromFile( "Logging=" , fname );
					Path2HW_VSP		= MyUtils.MyUtil.GetStringFromFile( "Path2HW_VSP=" , fname );
					// Stored as a number; any nonzero value means true.
					double tmp = MyUtils.MyUtil.GetDoubleFromFile( "HighAccuracyProtocol=" , fname );
					HighAccuracyProtocol = false;
					if ( tmp != 0 )
						HighAccuracyProtocol = true;
				}
				else
				{
					StreamWriter SW = new StreamWriter( fname );
					
					SW.WriteLine( "SlewRate={0}", 			SlewRate );
					SW.WriteLine( "FindRate={0}", 			FindRate );
					SW.WriteLine( "CenterRate={0}", 		CenterRate );
					SW.WriteLine( "GuideRate={0}", 			GuideRate );
					SW.WriteLine( "ComPort={0}", 			ComPort );
					SW.WriteLine( "RealComPort={0}", 		RealComPort );
					SW.WriteLine( "Logging={0}", 			Logging );
					SW.WriteLine( "Path2HW_VSP={0}", 		Path2HW_VSP );
					double tmp = 0;
					if ( HighAccuracyProtocol )
						tmp = 1;
					SW.WriteLine( "HighAccuracyProtocol={0}", 			tmp );

					SW.Close();
				}
			}

			/// <summary>
			/// Rewrites the whole file with the current values in the same key=value format that
			/// ReadCfg reads.
			/// </summary>
			internal static void WriteConfig()
			{
				string fname = MyUtils.CNST.DataPath + "LXTToCymeRa.cfg";
				StreamWriter SW = new StreamWriter( fname );

				SW.WriteLine( "SlewRate={0}", 			SlewRate );
				SW.WriteLine( "FindRate={0}", 			FindRate );
				SW.WriteLine( "CenterRate={0}", 		CenterRate );
				SW.WriteLine( "GuideRate={0}", 			GuideRate );
				SW.WriteLine( "ComPort={0}", 			ComPort );
				SW.WriteLine( "RealComPort={0}", 		RealComPort );
				SW.WriteLine( "Logging={0}", 			Logging );
				SW.WriteLine( "Path2HW_VSP={0}", 		Path2HW_VSP );
				double tmp = 0;
				if ( HighAccuracyProtocol )
					tmp = 1;
				SW.WriteLine( "HighAccuracyProtocol={0}", 			tmp );

				SW.Close();

			}
		}
	}
}
