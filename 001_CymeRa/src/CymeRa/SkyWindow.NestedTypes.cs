using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.Remoting;
using System.Security;		// for SecureString
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Cymera{
	#region sky_Window
	public partial class SkyWindow : System.Windows.Forms.Form{
		# region REGION_declarations
		class ScreenObject{								// Screen representation of a DSO, star, or Ecliptic coordinate
			internal float Radius1 = 0;		// Semimajor
			internal float Radius2 = 0;		// Semiminor
			internal float Angle = 0;
			internal short Type = 0;
			internal double RA = 0;
			internal double Dec = 0; 
			internal float Magnitude = 20.0F;
			internal float ScreenX = 0;		// screenpoints- used when drawing
			internal float ScreenY = 0;
			internal int HIPid = 0;
			internal int HDid = 0;
			internal int HRid = 0;
			internal double Distance = 0;
			internal float AbsMag = 0;
			internal float ColorIdx = 0;
			internal float VarMin = 0;
			internal float VarMax = 0;
			internal string Descript = "";
			internal string GlID = "";
			internal string BayFlam = "";
			internal string SpectType = "";
			internal string Constellation = "";
			internal string VarStarName = "";
		}								// end of "ScreenObject" class
	
		internal class StarStruct{
			internal float Mag = 0;
			internal double HrAz = 0;
			internal double DecAlt = 0;
			internal double rapm = 0;			// proper motion
			internal double depm = 0;
			internal int HIPn = 0;
			internal int HDn = 0;
			internal int HRn = 0;
			internal double SDistance = 0.0;
			internal float AbsMag = 0;
			internal float ColorIdx = 0;
			internal float VarMinMag = 0;
			internal float VarMaxMag = 0;
			internal string Description = "";
		}								// end of "starStruct" class
	
		private class DSOClass {		// hold the arrays of DSOs
			internal short Type = 0;
			internal float Mag = 0;
			internal double HrAz = 0;
			internal double DecAlt = 0;
			internal float Radius1 = 0;
			internal float Radius2 = 0;
			internal float Angle = 0;
			internal string Description = "";
		}

		internal enum ObjectType {
			STAR=0,GALAXY,OPENCLUSTER,GLOBCLUSTER,PLANETARY,NEBULA,	// 0-5			Types of DSOs
			PLANETOID,CALPOINT,CALPOINTFUTURE,FOVINDICATOR,		// 6-9			Other stuff to display or keep track of
			OTHERTYPE,ASTEROIDS,COMETS,							// 10-12		Mostly Again, other stuff
			// more detailed star types start here
			Nothing=100,SingleStar=102,DoubleStar,TripleStar,Asterism,
			GalaxyCloud=107,HIIRegion=109,SupernovaRemnant=114,MilkyWayCloud,
			OBJTYPE_NEBULA_NOT_PN=10,OBJTYPE_GALAXY=100,OBJTYPE_BLAZAR=115	// bounds of TypeArray1 (0-10) and TypeArray2 (100-115)
		};
		static string FieldOfViewFileName = "FOV.cfg";		// place to save color and sizes of field of view Indicator
		internal static double	TrajDefaultValue = -0.1;
	#endregion				// end of "my declarations for skywindow"
	}		// end of "SkyWindow"
	#endregion
	#region	incapsulated_class:"AsteroidClass"
		internal class AsteroidClass {

			internal Orbits.Asteroid[] AsteroidArray;		// Asteroids are in plane of ecliptic, ra,dec and r,g on comet
			internal int[] AsteroidOrder;				// used for sorting
	
			internal string AsteroidFileName = MyUtils.CNST.DataBasePath + "astorb.dat";
			internal bool AsteroidsLoaded = false;
			internal bool DoDownload = false;
			internal bool ExitAsteroidBGT;
			private System.DateTime StaticTime;
			private bool UseStaticTime;
			internal bool CancelDownload = false;
			internal int DownloadProgress = 0;

			internal int NumOfAsteroids = 0;
			internal string AstMess = "";
			private int LoadingAsteroids = 0;
			private ScriptNS.MyWebClient HTTPAsteroidClient = null;
			private int AsteroidTimeOutSecs = 50;
			private int MessTimer = 0;							// Messages via SkyWindow.LblAstMess
			private int MessTimerTimeout = 50000;

			private double Latitude = 0.0;
			private double Longitude = 0.0;
			private double Elevation = 0.0;
			private string URLToAstorbDat = "ftp:////ftp.lowell.edu//pub//elgb//astorb.dat";
			private TelControlns.TelControl TelCon = null;		// Shared File - needed to know PointTo or SetTo flags

	// one time, only when asteroid window opens - could take more than 200mSec
			internal AsteroidClass(double Lat, double Long, double Elev, 
					string URLToAstorbdat, TelControlns.TelControl tc) {
				TelCon = tc;
				Latitude = Lat;
				Longitude = Long;
				Elevation = Elev;
				URLToAstorbDat = URLToAstorbdat;
			}							// end of "constructor"


	// Start Load coming from seconds timer start it only if it is not loaded	
			internal void StartLoadingAsteroids(System.DateTime staticTime, bool useStaticTime) {
				// This is ignored while a load is in progress; the static time is captured here
				// and used for every batch of this load.
				if (LoadingAsteroids > 0) return;
				StaticTime = staticTime;
				UseStaticTime = useStaticTime;
				LoadingAsteroids = 1;
				ReadAstError = false;
			}		// end of "StartLoadingAsteroids"
	
			internal void UpdateAsteroidRADec(double MyJulDay) {						// should refresh Ra, Dec of asteroids from the reference orbit date J.D. to the chart's J.D.
				if (AsteroidsLoaded) {
					for (int i=0; i < NumOfAsteroids; ++i) {
						// The difference in Julian days is converted to minutes (1440 per day), so
						// RARate and DecRate are used as change per minute. For example, 0.5 day
						// times 1440 gives 720 minutes of drift.
						double TimeOffset = (MyJulDay - AsteroidArray[i].JulDayOfCalc)*1440.0;		// minutes since 
						AsteroidArray[i].RightAscCur = AsteroidArray[i].RightAsc + (TimeOffset*AsteroidArray[i].RARate);
						AsteroidArray[i].DeclinationCur = AsteroidArray[i].Declination + (TimeOffset*AsteroidArray[i].DecRate);
					}
				}
			}		// end of "UpdateAsteroidRADec"
	
	
			// "DoAsteroidBackground" - wait here for windows? timers.
			internal void DoAsteroidBackground() {
		// This thread needs a culture so sprintf can parse the (sf) specifier
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-us");
				do {				// outer loop to exit thread
					if (AstMess.Length > 0) {
						++MessTimer;
						if (MessTimer > MessTimerTimeout) {
							MessTimer = 0;
							AstMess = "";
						}
					}
	
					// this is copied from actual front panel readout
					if (LoadingAsteroids>0) {		// wait for asteroid loading to finish before restarting 
						// While a download is writing astorb.dat, the file is not opened for
						// reading; only a message is shown, and LoadingAsteroids stays set so the
						// load runs after the download finishes.
						if (DoDownload && (DownloadProgress>0)) {
							MessTimerTimeout = 80;	// make message so soon after clicking button
							MessTimer = 0;
							AstMess = "Can't Load Asteroids!\nDownloading them now!";
						} else {
							if (LoadingAsteroids==1) {
								LoadAsteroidsFromFile();
							} else {
								ContinueLoadAsteroidsFromFile();
								Thread.Sleep(1);
								// During reading, the loop skips the 250 ms sleep and the download
								// handling so that batches follow each other quickly.
								continue;						// allow this to execute
							}
						}
					}
					// asteroid downloading - menu item sets DoDownload
					if (DoDownload && (DownloadProgress == 0)) {			//asynchronous
						// DownloadProgress is set to 1 before the asynchronous call so that this
						// branch runs only once per request. DownloadAsteroidsCompleted puts it
						// back to 0.
						DownloadProgress = 1;
						DownloadAsteroidsFromINet();
					} else if (DoDownload) {
						if (CancelDownload) {
							// Cancellation is requested on every loop pass while CancelDownload
							// stays set. DownloadAsteroidsCompleted clears the flag.
							HTTPAsteroidClient.CancelAsync();			// this might have to be executed continuously because set in MainForm
						}
					}
					Thread.Sleep(250);					// just to not hog the processor
				} while (!ExitAsteroidBGT);
			}		// end of "DoAsteroidBackground"
	
	// for AsteroidFileLoading
			int orbitsPerLoop = 1000;				// maximum number of orbits per loop - with 16,274 optimal seems to be 200, with more overhead slows down
			int WhichAsteroidToRead = 0;				// count of asteroids read this loop
			private bool ReadAstError = false;
			string AsteroidFileLine = "";			// this should be 268 characters here 4/21/18
			FileStream fs = null;					// the Astorb file, needed across calls
			BinaryReader ifile = null;
			Orbits.ELEMENTS elm = new Orbits.ELEMENTS();

			// "ContinueLoadAsteroidsFromFile"
			void ContinueLoadAsteroidsFromFile() {
			
				// LoadingAsteroids works as a phase counter: 1 means start, 2 means the file is
				// open, and higher values mean reading is in progress. Any value above 0 blocks
				// StartLoadingAsteroids and GetAsteroidOrbitByLineNumber. Each call reads at most
				// orbitsPerLoop records and returns, so the background loop keeps servicing
				// messages and downloads between batches.
				LoadingAsteroids++;					// three phase -1)start, 2)open the file, 3) reading the file
				// set up time for this calculation:
				double MyJulGecEphem;
				if (UseStaticTime)
					MyJulGecEphem = MyUtils.MyUtil.GetCurrentJulDay(StaticTime);
				else
					MyJulGecEphem = MyUtils.MyUtil.GetJulDayFromTime(DateTime.Now);
				int count = 0;
				MessTimerTimeout = 80;	// make message so soon after clicking button
				MessTimer = 0;
				AstMess = "Reading Asteroids\nRec=" + (WhichAsteroidToRead).ToString();

				try{	// to read the asteroid file
					// WhichAsteroidToRead is a field, not a local, so reading resumes on the next
					// call at the record where this batch stopped.
					for (; WhichAsteroidToRead < NumOfAsteroids; ++WhichAsteroidToRead) {
						// The test comes before DoOrbit and the post-increment counts this pass,
						// so each call processes exactly orbitsPerLoop records, or fewer at the
						// end of the file.
						if (count++ >= orbitsPerLoop) break;
						AsteroidFileLine = find_astorb_rec(WhichAsteroidToRead);
						if(AsteroidFileLine.Length >= 268) {
							// calculate J2000 record for each Asteroid and save with reference Julian DAY with CopyElemToArray
							Orbits.Ephem.DoOrbit(AsteroidFileLine, MyJulGecEphem, Latitude, Longitude, Elevation, false, true, ref elm); // asteroids all use apparent ra dec
							CopyElemToArray(AsteroidArray, WhichAsteroidToRead, elm);
						} else {
							ReadAstError = true;
							break;
						}
					}// end of "for WhichAsteroid"
					count = 0;
					// Only a complete pass sets AsteroidsLoaded. An error or exception resets the
					// position to 0 and leaves AsteroidsLoaded false, so UpdateAsteroidRADec does
					// nothing with a partly filled array.
					if (WhichAsteroidToRead >= NumOfAsteroids) {		// end of asteroids
						ifile.Close();
						LoadingAsteroids = 0;
						MessTimerTimeout = 80;	// make message so soon after clicking button
						MessTimer = 0;
						AstMess = WhichAsteroidToRead.ToString() + " Asteroids";
						WhichAsteroidToRead = 0;
						AsteroidsLoaded = true;
					} else if (ReadAstError) {
						ifile.Close();
						LoadingAsteroids = 0;
						MessTimerTimeout = 80;	// make message so soon after clicking button
						MessTimer = 0;
						AstMess = "Error Reading Asteroids\nWe did " + WhichAsteroidToRead.ToString() + " Asteroids";
						WhichAsteroidToRead = 0;		// abort load
					}
				} catch (Exception e) {
					if (ifile != null) ifile.Close();
					LoadingAsteroids = 0;
					WhichAsteroidToRead = 0;
					MessTimerTimeout = 80;	// make message so soon after clicking button
					MessTimer = 0;
					AstMess = "Exception Reading Asteroids\n" + e.Message;
				}

			}		// end of "ContinueLoadAsteroidsFromFile"
	
	
			// "LoadAsteroidsFromFile"
			void LoadAsteroidsFromFile() {
				// This is cleared before the arrays are replaced, so UpdateAsteroidRADec never
				// runs over arrays that are still being built.
				AsteroidsLoaded = false;			// so offset calculation doesn't happen
				// LoadingAsteroids is set to 2 so the next background pass calls
				// ContinueLoadAsteroidsFromFile instead of reopening the file.
				LoadingAsteroids = 2;				// message for elgb's astorb file version 2
				WhichAsteroidToRead = 0;
	
				if (!File.Exists(AsteroidFileName)) {
					LoadingAsteroids = 0;
					MessTimerTimeout = 80;	// make message so soon after clicking button
					MessTimer = 0;
					AstMess = AsteroidFileName + " Not Found!  Download???";
					
				} else {
					try {
						FileInfo AstFI = new FileInfo(AsteroidFileName);
						// The record count is the file length divided by 268 with the remainder
						// dropped, so a partial last record is never read. For example, a file of
						// 2,680,100 bytes gives 10,000 records.
						NumOfAsteroids = (int) (AstFI.Length/268);
						// The arrays get one spare slot beyond NumOfAsteroids; loops only ever
						// touch indexes 0 to NumOfAsteroids-1.
						AsteroidArray = new Orbits.Asteroid[NumOfAsteroids+1];		// exact number here
						AsteroidOrder = new int[NumOfAsteroids+1];

						int i = 0;
						fs = File.Open(AsteroidFileName,FileMode.Open,FileAccess.Read);
						ifile = new BinaryReader(fs);
						for (i=0; i<NumOfAsteroids; ++i) {
							AsteroidOrder[i] = i;
							AsteroidArray[i] = new Orbits.Asteroid();
						}
	
					} catch (Exception e) {
						LoadingAsteroids = 0;
						MessTimerTimeout = 80;	// make message so soon after clicking button
						MessTimer = 0;
						AstMess = AsteroidFileName + "Exception Opening Asteroid File\n" + e.Message;
					}
				}
			}			// end of "LoadAsteroidsFromFile"
						
			private byte[] b;
			// "find_astorb_rec"
			string find_astorb_rec(int WhichRec) {
				string retstr = "";
				if (WhichRec < NumOfAsteroids) {
					try {
						// Each astorb.dat record is a fixed 268 bytes, so record n starts at
						// n*268; the long literal keeps the product from overflowing int for large
						// record numbers.
						ifile.BaseStream.Seek(WhichRec*268L, SeekOrigin.Begin);		// should be about WhichRec*268
						b = ifile.ReadBytes(268);		// get 268 bytes
						retstr = System.Text.Encoding.UTF8.GetString(b,0,b.Length);	// make the string
					} catch {
						return "";
					}	// return blank this time after trying to read bytewise
					// Pad out the string read it if it is very close to 268 length then pad it 
					if (retstr.Length < 268) {	// this seems to be getting better and better - it is generating garbage asteroids after doing lots like 300 real ones
						int addmore = 268-retstr.Length;
						// A string more than 5 characters short is treated as a failed read, and
						// the caller then stops the load with ReadAstError.
						if (addmore > 5) return "";
		
						string str = "";
						for (int i=0; i<addmore; ++i) {
							str += " ";
						}
						// The padding spaces go into the name field, which CopyElemToArray reads
						// from columns 7 to 25, so the numeric columns after it return to their
						// fixed positions. For example, a 265-character string gets 3 spaces
						// inserted at index 23.
						retstr = retstr.Insert(26-addmore, str);					// here we are in the name of the asteroid
					}					// end of read 7 bytes or else -- 268 length means good read
					return(retstr);			// return string if able
				} else return("");		// aint none
			}		// end of "find_astorb_rec"
	
			// "DownloadAsteroidsFromINet"
			private void DownloadAsteroidsFromINet() {
				try {
					string DLFile = MyUtils.CNST.DataBasePath + "astorb.dat";
					// adding https
					HTTPAsteroidClient = new ScriptNS.MyWebClient();		// was "WebClient"
					HTTPAsteroidClient.Timeout = AsteroidTimeOutSecs*1000;				// 50 sec for DSL but not for dialup
					HTTPAsteroidClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadAsteroidsProgressChanged);
					HTTPAsteroidClient.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadAsteroidsCompleted);
					// This sets the process-wide protocol to TLS 1.2 for every ServicePointManager
					// connection, not only this client.
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
					HTTPAsteroidClient.DownloadFileAsync(new Uri(URLToAstorbDat), DLFile);
					MessTimerTimeout = 80000;	// make message WAY LONGER here 	
					MessTimer = 0;
					AstMess = "Starting Download of astorb.dat: 0%";
				} catch(Exception ex) {
					DownloadProgress = 0;		// no download started, so no completion will reset these
					DoDownload = false;
					MessTimerTimeout = 80000;	// make message WAY LONGER here 
					MessTimer = 0;
					AstMess = "Problem Loading Asteroids from I-Net.\n" + ex.Message;
				}
			}		// end of "DownloadAsteroidsFromINet"
	
			// "DownloadAsteroidsProgressChanged"
			private void DownloadAsteroidsProgressChanged( object sender, DownloadProgressChangedEventArgs e ) {
				int i = e.ProgressPercentage;
				// A 0% report keeps the previous value, so DownloadProgress never falls back to 0
				// during a download; 0 is the "idle" state that allows a new download.
				if (i != 0) DownloadProgress = i;
					
				MessTimerTimeout = 80000;	// make message so soon after clicking button
				MessTimer = 0;
				AstMess = "Downloading\r\nastorb.dat " + DownloadProgress.ToString() + "%";
			}		// end of "DownloadAsteroidsProgressChanged"
	
			// "DownloadAsteroidsCompleted"
			private void DownloadAsteroidsCompleted(object sender,AsyncCompletedEventArgs e) {
				// These fields are cleared first, so the download state is reset even if the code
				// in the try block throws.
				DownloadProgress = 0;				// Re-enable Download button
				DoDownload = false;					// this will be turned on from "DoAsteroidBackground"
				try	{
					if (CancelDownload) {
						HTTPAsteroidClient.Dispose();
						CancelDownload = false;
						MessTimerTimeout = 80;	// make message so soon after clicking button
						MessTimer = 0;
						AstMess = "Download Cancelled...";
					} else {
						if (e.Error != null) throw e.Error;		// a failed download is reported, and not read
						AstMess = "Asteroids Downloaded";
						StartLoadingAsteroids(StaticTime, UseStaticTime);		// read the new file
					}
		
				} catch (Exception ec) {
					MessTimerTimeout = 80;	// make message so soon after clicking button
					MessTimer = 0;
					AstMess = "Exception while Downloading\nAsteroids! Ex=\n" + ec.Message;
				}
			}		// end of "DownloadAsteroidsCompleted"
	
			internal string GetAsteroidOrbitByLineNumber(int WhichRec) {		// this does a kepler orbit and sets data in the AsteroidArry
				if (LoadingAsteroids>0) return "Can't get line number, Loading Asteroids!";
				try {
					string rstr;
					double MyJulGecEphem = 0;
					Orbits.ELEMENTS elm = new Orbits.ELEMENTS();
					if (WhichRec < NumOfAsteroids) {
						try {
							// The file is opened and closed again here, using the shared fs and
							// ifile fields, so this is refused while a bulk load holds them open.
							fs = File.Open(AsteroidFileName,FileMode.Open,FileAccess.Read);
							ifile = new BinaryReader(fs);
							ifile.BaseStream.Seek(WhichRec*268L, SeekOrigin.Begin);		// should be about WhichRec*268
							b = ifile.ReadBytes(268);		// get 268 bytes
							rstr = System.Text.Encoding.UTF8.GetString(b,0,b.Length);	// make the string
							ifile.Close();
							if (rstr.Length >= 268) {
								// set up time for this calculation:
								if (UseStaticTime)		// "cookfrom2000tonow"
									MyJulGecEphem = MyUtils.MyUtil.GetCurrentJulDay(StaticTime);
								else 
									MyJulGecEphem = MyUtils.MyUtil.GetJulDayFromTime(DateTime.Now);
								// very quick I think
								if(rstr != null) {	// test
									Orbits.Ephem.DoOrbit(rstr,MyJulGecEphem,Latitude,Longitude,Elevation,
										false,true,ref elm);	// asteroids all use apparent ra dec
								}
								// Precess to current time. DoOrbit gives back answers in J2000
								CopyElemToArray(AsteroidArray, WhichRec, elm);		// just leaves out a few columns for efficiency

								return rstr;
							} else {
								if (ifile != null) ifile.Close();
								return "String Too Short from astorb.dat";
							}
						} catch {
							if (ifile != null) ifile.Close();
							return "Exception while getting orbit by line number...";
						}
					}		// count
					return "Line number too big";
				} catch {
					if (ifile != null) ifile.Close();
					return "Hmmmm";
				}
			}			// end of "GetAsteroidOrbitByLineNumber"
	
			private string StripSpaces(string st) {
				string sto = st.Trim(new Char[] {' '});
				// The loop runs at most 33 times and stops as soon as no double space remains.
				for (int i=0; i<33; ++i) {					// at most 32 extra spaces
					sto = sto.Replace("  "," ");
					if (sto.IndexOf("  ") >= 0) {
					} else break;
				}
				return(sto.ToUpper());
			}		// end of "StripSpaces"
	
	//  put caltech integer back in there:
			internal string SearchForAsteroid(string AsteroidSearchStg, ref int idx) {
				string strToSearch = StripSpaces(AsteroidSearchStg);
				int i = 0;						
				int IntAstFound = -1;
				try {				// put that caltech integer back in here!!!!
					if (MyUtils.MyUtil.StringIsInt(strToSearch)) {
						// Asteroid numbers start at 1 and array indexes start at 0. An
						// out-of-range number returns an empty string with idx set to -1.
						IntAstFound = Convert.ToInt32(strToSearch) -1;	// names start at one - arrays at zero
						if ((IntAstFound >=0) && (IntAstFound < NumOfAsteroids)){
							idx = IntAstFound;
							return GetAsteroidOrbitByLineNumber(AsteroidArray[IntAstFound].WhichLine);
						} else {
							idx = -1;
							return "";
						}
					} else 
						for (i=0; i<NumOfAsteroids; ++i) {
							// This is a substring match on the upper-cased name, and the first hit
							// in file order wins. Both the stored name and the search text have
							// runs of spaces collapsed to one, so they compare alike.
							if(AsteroidArray[i].Name.ToUpper().IndexOf(strToSearch) >= 0) {
								idx = i;
								return GetAsteroidOrbitByLineNumber(AsteroidArray[i].WhichLine);
							}
						}
				} catch {
					if (ifile != null) ifile.Close();
					// An idx of -2 reports an exception, while -1 means nothing was found.
					idx = -2;
					
					return "";
				}								// end of "if caltech integer"
				idx = -1;
				return ""; 
			}		// end of "SearchForAsteroid"
	
			// "CopyElemToArray"
			internal void CopyElemToArray(Orbits.Asteroid[] AstArr, int which, Orbits.ELEMENTS elm) {
	
				// WhichLine is the record index in the file, not the asteroid number.
				AstArr[which].WhichLine = which;						// record so we can re-read the orbit if we need to -- it is the index into file NOT asteroid number
				AstArr[which].JulDayOfCalc = elm.JulDayOfCalculation;	// needed for updates since we are precessing to J2000
				double MyRA = elm.RightAsc;
				double MyDE = elm.Declination;
				// these ra and dec are precessed for current Julian Day and converted to observed (to show where they are up in the day
				MyUtils.MyUtil.FullyCookFrom2000toNow(MyRA, MyDE, ref MyRA, ref MyDE);
	
				AstArr[which].RightAsc = MyRA; 
				AstArr[which].Declination = MyDE;
				AstArr[which].RARate = elm.RtAscRate;
				AstArr[which].DecRate = elm.DecRate;
				AstArr[which].SunDistance = System.Math.Round(elm.DistanceSun,5);
				AstArr[which].EarthDistance = System.Math.Round(elm.DistanceEarth,5);
				AstArr[which].PerihelionDistance = System.Math.Round(elm.PerihelionDistance,5);
				AstArr[which].Eccentricity = System.Math.Round(elm.Eccentricity,5);
				AstArr[which].Inclination = System.Math.Round(elm.Inclination,5);
				AstArr[which].Mag = (float)System.Math.Round(elm.Magnitude,2);
	
				// Get Asteroid Name of each record and save it for listing
				string temp = elm.ElementLine.Substring(7,19);
				temp = temp.Trim(new Char[] {' '});
				for (int i=0; i<33; ++i) {					// at most 32 extra spaces
					temp = temp.Replace("  "," ");
					if (temp.IndexOf("  ") >= 0) {
					} else break;
				}
				AstArr[which].Name = temp;
				return;
			}			// end of "CopyElemToArray"
		}						// end of "AsteroidClass"
		#endregion
}						// end of namespace "Cymera"
