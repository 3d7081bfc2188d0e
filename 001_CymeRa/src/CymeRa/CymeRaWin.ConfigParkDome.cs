/*
 * Connects the main CymeRa window to the telescope controller and to the shared cfg configuration
 * object. Its handlers reload settings and reconnect the serial link, jog the mount from the
 * keyboard, park and unpark, and open the satellite, sky, auto-PEC and selector windows. Other
 * handlers rewrite scroll-file comments, convert coordinate text files and remember the window
 * position. Most methods read or set fields on TelCon, which is also reached as RTelescope.TelCon.
 * ReadAndUpdateConfig runs a fixed order: reread cfg, restart the port, wait for first data, then
 * optionally call ReadOffsetsFromConfig before setting normalized motor and scope positions back
 * into TelCon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using MyUtils;
using SatSelector;
using ConfigCntrl;
using ScriptNS;
using Cymera;
using TelControlns;


namespace CymeRa
{
	internal partial class CymeRaWin : System.Windows.Forms.Form
	{


		//++++ Beginning of CymeRaWin Class

        private void ReadOffsetsFromConfig()
		{
			// This reads the Offsets from Config and puts them in TelCon.
			// They are then moved out to the Telescope if everything lines up.

			if((cfg.Option2Bits & 64) == 0)
			{
				// When bit 64 of Option2Bits is set, the saved offsets are not loaded and TelCon
				// keeps whatever offsets it already holds.
				RTelescope.TelCon.scAlMotOffset = cfg.AlOffsetSaved;
				RTelescope.TelCon.scAzMotOffset = cfg.AzOffsetSaved;
				RTelescope.TelCon.scAlScpOffset = cfg.AlScpOffsetSaved;
				RTelescope.TelCon.scAzScpOffset = cfg.AzScpOffsetSaved;
				RTelescope.TelCon.scAzScpGurlOffset = cfg.AzScpGurlOffsetSaved;
				RTelescope.TelCon.scAlScpGurlOffset = cfg.AlScpGurlOffsetSaved;
			}

			// Location is the raw encoder count plus its offset, for example raw 1000 with offset
			// -200 gives 800. It is recomputed even when no offsets were loaded. The two Gurl
			// offsets are loaded above but play no part here.
			TelCon.scAzMotEncLoc = TelCon.AzMotEncRaw+ TelCon.scAzMotOffset;
			TelCon.scAlMotEncLoc = TelCon.AlMotEncRaw+TelCon.scAlMotOffset;

			TelCon.scAzScpEncLoc = TelCon.AzScpEncRaw +TelCon.scAzScpOffset;
			TelCon.scAlScpEncLoc =TelCon.AlScpEncRaw + TelCon.scAlScpOffset;
		}
		/// <summary>
		/// When Instance is 1 or less, the saved offsets are loaded from config. Larger values skip
		/// that step, so repeated calls keep the offsets already live in TelCon.
		/// </summary>
		private void ReadAndUpdateConfig(int Instance)
		{
			// Site and alignment are saved before ReadConfig so that a change can be detected
			// after the reread.
			OldLat = cfg.SiteLatitude;
			OldLon = cfg.SiteLongitude;
			OldAlign = cfg.AlignmentMode;

			cfg.ReadConfig();

			// Config rates are multiplied by radians per arcsecond, so a rate of 15 becomes about
			// 7.27e-5.
			TelCon.RARateAdder = cfg.RightAscensionRate*4.84813681109536e-06;
			TelCon.DecRateAdder = cfg.DeclinationRate*4.84813681109536e-06;

			TelCon.AzMotorTicksPerRev = cfg.AzMotTicksPerRev;
			TelCon.AlMotorTicksPerRev = cfg.AlMotTicksPerRev;
			TelCon.Logging = (cfg.OptionBits & 8192) != 0;				// For writing Debug Data File
			ServoCommNS.CommPort.LogComms = (cfg.Option2Bits & 8) != 0;	// For logging serial commands
			ServoCommNS.CommPort.DebugMode = (cfg.OptionBits & 8192) != 0;// For time testing of the 2 cmd set differences

			// A new site or alignment clears ScopeInitialized, stops tracking and stops the motors
			// before the latitude is recomputed.
			if(cfg.SiteLongitude !=OldLon || cfg.SiteLatitude != OldLat || cfg.AlignmentMode != OldAlign)
			{
				TelCon.ScopeInitialized = false;
				if(TelCon.Logging && TelCon.Tracking)MyUtil.AddDebugLine("Tracking Off 'cuz new config2");
				TelCon.Tracking = false;

				TelCon.StopScopeMotors(21);


				// ScopeLatitude is in radians. Mode 0 uses the site latitude. Mode 3 uses its
				// complement, so 40 degrees gives 50 degrees, about 0.873 rad. Any other mode
				// fixes it at plus or minus pi/2 by hemisphere, and a latitude of exactly 0 counts
				// as north.
				if(cfg.AlignmentMode == 0)
					TelCon.ScopeLatitude = cfg.SiteLatitude*0.01745329251994;
				else if(cfg.AlignmentMode == 3)
					TelCon.ScopeLatitude = (90.0-cfg.SiteLatitude)*0.01745329251994;
				else
				{
					if(cfg.SiteLatitude < 0.0)
						TelCon.ScopeLatitude = -1.5707963267946;
					else
						TelCon.ScopeLatitude = 1.5707963267946;
				}
			}

			while(!TelCon.IsInitialized);			// Wait for required data before connecting. 

			// This line is reached only after the loop above sees IsInitialized; that loop spins
			// without sleeping.
			TelCon.scRestoreControllers = TelCon.scRestoreControllersTrack = false;

			// Any nonzero WasParked value restores the parked state.
			TelCon.Parked = cfg.WasParked != 0;		

			bool i = false;
		
			// The port number is set before the disable/enable cycle so that the reopen uses the
			// configured port.
			TelCon.scSCPort = cfg.ComPort;

			// The received-data flags are reset and the port is closed, then the code pauses, so
			// the enable below starts from a closed port.
			RTelescope.TelCon.ResetGots();
			RTelescope.TelCon.scDisablePort();
			RTelescope.TelCon.scsp.Sleep(300);

			try
			{
				// An exception while opening counts as a failed open instead of propagating.
				i =RTelescope.TelCon.scEnablePort();
			}
			catch
			{
				i =false;
			}
			
			RTelescope.bConnected =i;

			TelCon.scsp.Sleep(300);
			TelCon.SetTimerInterval(cfg.TimeInterval);

			RTelescope.TelCon.scsp.Sleep(200);


			// The counter and timeout flag are cleared first, so a stale timeout cannot end the
			// wait below at once.
			RTelescope.TelCon.TimerCntA =0;
			RTelescope.TelCon.scTimeOutA =false;

			// Environment.TickCount is in milliseconds, so the wait limit is 10 s after a
			// successful open and 3 s otherwise.
			long lticks = Environment.TickCount;
			long lmax;
			if(i)
				lmax = 10000;			// Wait even longer if it did actually connect
			else 
				lmax = 3000;

			// The loop polls every 50 ms and stops at the first of: first data received, the
			// timeout flag, or the limit passing. It does not record which one ended it.
			while(true)
			{
				if(RTelescope.TelCon.scReceivedFirst)
				{
					break;
				}
				if(RTelescope.TelCon.scTimeOutA)
				{
					break;
				}

				if((Environment.TickCount - lticks) > lmax)
				{
					break;
				}
				RTelescope.TelCon.scsp.Sleep(50);
			}
			RTelescope.TelCon.scsp.Sleep(150);

			// bConnected ends up true after the wait whatever the open returned.
			RTelescope.bConnected =true;

			// On a real connection, TelCon's ticks-per-revolution values win, and config is
			// rewritten once if any of the four differ. On a fake connection, the config values
			// are copied into TelCon instead.
			if(!RTelescope.TelCon.scFakeA)			// Fake connection, won't get Init Data
			{
				if(Instance <= 1)					// Don't just keep reading the Offsets from config
				{
					ReadOffsetsFromConfig();
				}
				// See if Ticks Per Revolution <> here and in config
				if( cfg.AlMotTicksPerRev != RTelescope.TelCon.AlMotorTicksPerRev ||
					cfg.AzMotTicksPerRev != RTelescope.TelCon.AzMotorTicksPerRev ||
					cfg.AlScpTicksPerRev != RTelescope.TelCon.AlScopeTicksPerRev ||
					cfg.AzScpTicksPerRev != RTelescope.TelCon.AzScopeTicksPerRev)
				{
					// Update the config
					MinimizeSoon = false;
					// All four counts are copied before the single WriteConfig, so the file
					// matches TelCon.
					cfg.AlMotTicksPerRev = RTelescope.TelCon.AlMotorTicksPerRev;
					cfg.AzMotTicksPerRev = RTelescope.TelCon.AzMotorTicksPerRev;
					cfg.AlScpTicksPerRev = RTelescope.TelCon.AlScopeTicksPerRev;
					cfg.AzScpTicksPerRev = RTelescope.TelCon.AzScopeTicksPerRev;
					cfg.WriteConfig();
				}
					
			}
			else
			{
				RTelescope.TelCon.AlMotorTicksPerRev = cfg.AlMotTicksPerRev;
				RTelescope.TelCon.AzMotorTicksPerRev= cfg.AzMotTicksPerRev;
				RTelescope.TelCon.AlScopeTicksPerRev= cfg.AlScpTicksPerRev;
				RTelescope.TelCon.AzScopeTicksPerRev= cfg.AzScpTicksPerRev;
			}

			// The altitude angle is ticks divided by ticks per revolution times 2*pi, folded into
			// [-2*pi, 2*pi] so its sign is kept. For example, -1500 ticks at 1000 per rev gives
			// -3*pi, which folds to -pi and becomes -500 ticks below.
			double d = ((TelCon.scAlMotEncLoc/TelCon.AlMotorTicksPerRev) * 6.28318530718);
			while(d >6.28318530718)d -= 6.28318530718;
			while(d < -6.28318530718)d += 6.28318530718;

			// Azimuth is folded into [0, 2*pi] instead. For example, 2500 ticks at 1000 per rev
			// gives 5*pi, which folds to pi and is set back as 500 ticks.
			double e = ((RTelescope.TelCon.scAzMotEncLoc/RTelescope.TelCon.AzMotorTicksPerRev) * 6.28318530718);
			while(e>6.28318530718)e -= 6.28318530718;
			while(e < 0.0)e += 6.28318530718;

			// The folded angles are converted back to ticks, so each motor position is reduced to
			// within one revolution.
			RTelescope.TelCon.scSetNewAzMotLoc(	RTelescope.TelCon.AzMotorTicksPerRev * (e / 6.28318530718) , false,3);
			TelCon.SetNewAlMotLoc(TelCon.AlMotorTicksPerRev	* (d / 6.28318530718) ,false,3);

			// A scope encoder is re-seated only when its ticks per revolution exceed 1000. Smaller
			// values leave that scope location as it is.
			if(RTelescope.TelCon.AzScopeTicksPerRev > 1000)
			{
				e = ((RTelescope.TelCon.scAzScpEncLoc/RTelescope.TelCon.AzScopeTicksPerRev) * 6.28318530718);
				while(e>6.28318530718)e -= 6.28318530718;
				while(e < 0.0)e += 6.28318530718;
				RTelescope.TelCon.scSetNewAzScpLoc(RTelescope.TelCon.AzScopeTicksPerRev * (e / 6.28318530718) , false);
			}
			if(RTelescope.TelCon.AlScopeTicksPerRev > 1000)
			{
				d =	((RTelescope.TelCon.scAlScpEncLoc /RTelescope.TelCon.AlScopeTicksPerRev)* 6.28318530718);
				while(d>6.28318530718)d -= 6.28318530718;
				while(d < -6.28318530718)d += 6.28318530718;
				RTelescope.TelCon.scSetNewAlScpLoc(RTelescope.TelCon.AlScopeTicksPerRev  * (d / 6.28318530718) , false);

			}

		}

		/// <summary>
		/// The tab text is refreshed on mouse down, before the new selection is known.
		/// </summary>
		private void tabControl1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// We won't know about it until afterwards, so call Update
			UpdateTabText();
		}

		private void BTAddAltAzToHorizonFile_Click(object sender, System.EventArgs e)
		{

			if(!TelCon.ScopeInitialized)		// Keeps you from spamming the File with Dummys
				return;

			bool b = MyUtil.YesNo("Do you want to add your current alt/az to Horizon File?","Make your Decision....",20,false,false);
			if(b)
			{
				// The horizon file gets the current scope azimuth and altitude, in that order.
				cfg.HorFile.addLine(TelCon.ScopeAz,TelCon.ScopeAl);
			}
		}


		private void BTCycleCommPort_Click(object sender, System.EventArgs e)
		{
			// A CycleComms value outside 1..TCPMaxStrings, including 0, restarts the cycle at 1. A
			// value already in range is left alone, so a click in the middle of a cycle changes
			// nothing.
			if(TelCon.CycleComms <1 || TelCon.CycleComms > TCPMaxStrings)
			{
				TelCon.CycleComms = 1;
			}
		}
		private void ATimer_Tick(object sender, System.EventArgs e)
		{
			OnSTimedEvent();
		}

		private void BTPointXP_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				bool jj = MyUtil.YesNo("Do you want to clear all PXP Calibration points?","Whatcha want??",0,false,false);
				if(jj)
				{
					TelCon.ClearAllPXPPoints();
				}
			}
		}

		private void BTSatTrack_Click(object sender, System.EventArgs e)
		{
			InitSatTrackWinDo(3);
		}
		/// <summary>
		/// Only OpenSatWinFlag is set here, and a status message is returned. The window itself is
		/// not created by this method.
		/// </summary>
		internal string InitSatTrackWin()
		{

			OpenSatWinFlag = true;
			return "Opening Satellite Window";
		}
		/// <summary>
		/// The first call creates the tracking window and spins until its constructor reports done
		/// before Show. Later calls only make the existing window visible.
		/// </summary>
		private void InitSatTrackWinDo(int FromC)
		{
			if(TelCon == null || TelCon.ShutDown)return;
	
			if(!TelCon.scSatTrackingWinUp)
			{
				SatTrackWin = new Cymera.SatTracking(TelCon, cfg, InFm);
				while(SatTrackWin.DoneWithConstructor == 0);
				SatTrackWin.Show();
			}
			else
			{
				SatTrackWin.Visible = true;
			}

			TelCon.scSatTrackingWinUp = true;
		}

		/// <summary>
		/// Each input line must hold two RA (hours) / Dec (degrees) pairs. Each endpoint is written
		/// as space-separated sexagesimal text tagged ConstLine, and each input line is followed by
		/// a blank line. A line that does not split into exactly four fields stops the loop and
		/// appends Bad!!!.
		/// </summary>
		private void ODansButton_Click(object sender, System.EventArgs e)
		{
			StreamReader sr = new StreamReader("C:\\Share\\DefaultConstL.txt");
			StreamWriter sw = new StreamWriter("C:\\Share\\DefaultConstL2.txt");
			string Line;
			bool Bad = false;

			while( (Line = sr.ReadLine()) != null)
			{
				// Up to three leading spaces are stripped. Each Replace halves runs of spaces, so
				// 8 spaces end as 1, but 9 end as 2 and then split into an empty field.
				if(Line.IndexOf(" ") == 0)Line = Line.Substring(1);
				if(Line.IndexOf(" ") == 0)Line = Line.Substring(1);
				if(Line.IndexOf(" ") == 0)Line = Line.Substring(1);

				Line = Line.Replace("  "," ");
				Line = Line.Replace("  "," ");
				Line = Line.Replace("  "," ");
				string[] s = Line.Split(" \t".ToCharArray());
				if(s.Length != 4)
				{
					Bad = true;
					break;
				}

				// Hours times pi/12 give radians, so 6 h becomes pi/2. Degrees times pi/180 give
				// radians.
				double r1 = MyUtil.MyConvertToDouble(s[0])*0.26179938779916;
				double d1 = MyUtil.MyConvertToDouble(s[1]) * 0.01745329251994;

				double r2 = MyUtil.MyConvertToDouble(s[2])*0.26179938779916;
				double d2 = MyUtil.MyConvertToDouble(s[3]) * 0.01745329251994;

				string Rs1 = ToStrings.Rads2Time(r1,0);
				string Ds1 = ToStrings.Rads2Degs(d1,0);
		
				string Rs2 = ToStrings.Rads2Time(r2,0);
				string Ds2 = ToStrings.Rads2Degs(d2,0);

				// Colons are swapped for spaces so the output fields are separated by spaces only.
				Rs1 = Rs1.Replace(":"," ");
				Ds1 = Ds1.Replace(":"," ");

				Rs2 = Rs2.Replace(":"," ");
				Ds2 = Ds2.Replace(":"," ");

				sw.WriteLine(Rs1 + " " + Ds1 + " ConstLine");
				sw.WriteLine(Rs2 + " " + Ds2 + " ConstLine");
				sw.WriteLine("");
			}

			if(Bad)sw.WriteLine("Bad!!!");
			sr.Close();
			sw.Close();
		
		}

		/// <summary>
		/// Uses the same parsing as the handler above, but each line must have exactly three
		/// fields: RA, Dec and a trailing name. The name is appended after the ConstStar tag.
		/// </summary>
		private void zDansButton_Click(object sender, System.EventArgs e)
		{
			StreamReader sr = new StreamReader("C:\\Share\\constb.txt");
			StreamWriter sw = new StreamWriter("C:\\Share\\constbL2.txt");
			string Line;
			bool Bad = false;

			while( (Line = sr.ReadLine()) != null)
			{
				if(Line.IndexOf(" ") == 0)Line = Line.Substring(1);
				if(Line.IndexOf(" ") == 0)Line = Line.Substring(1);
				if(Line.IndexOf(" ") == 0)Line = Line.Substring(1);

				Line = Line.Replace("  "," ");
				Line = Line.Replace("  "," ");
				Line = Line.Replace("  "," ");
				string[] s = Line.Split(" \t".ToCharArray());
				if(s.Length != 3)
				{
					Bad = true;
					break;
				}

				double r1 = MyUtil.MyConvertToDouble(s[0])*0.26179938779916;
				double d1 = MyUtil.MyConvertToDouble(s[1]) * 0.01745329251994;

				string Rs1 = ToStrings.Rads2Time(r1,0);
				string Ds1 = ToStrings.Rads2Degs(d1,0);
		
				Rs1 = Rs1.Replace(":"," ");
				Ds1 = Ds1.Replace(":"," ");

				sw.WriteLine(Rs1 + " " + Ds1 + " ConstStar " + s[2]);

			}

			if(Bad)sw.WriteLine("Bad!!!");
			sr.Close();
			sw.Close();
		
		}

		private void PriPanSpd_Click(object sender, System.EventArgs e)
		{
			// CurrentAlLimit's result is converted from radians to degrees by multiplying by
			// 57.29577951308.
			double al = cfg.CurrentAlLimit(4.546498070520047) * 57.29577951308;

			if(al > 90.0)
			{
				al -= 1.0;
			}

		}



		private void BTAutoPEC_Click(object sender, System.EventArgs e)
		{

            if(e.ToString()[1] == '#')
            {
                MyUtil.MessageBoxShow("Alex is currently working on this project!", "Please check back with Alex", 8);
            }
            else
            {
                // The window is created once and AutoPECWinUp is set before Show. Later clicks
                // only make it visible.
                if (!TelCon.AutoPECWinUp)
                {
                    AutoPECWin = new AutoPEC(TelCon, cfg);
                    TelCon.AutoPECWinUp = true;
                    AutoPECWin.Show();
                }
                if (AutoPECWin != null)
                    AutoPECWin.Visible = true;
            }
		}


		/// <summary>
		/// The keys are ignored while CBJog is checked. Modifiers must match exactly, so
		/// Ctrl+Shift+arrow does nothing. Ctrl+arrow sets a direction flag with Pan false, and
		/// Alt+arrow sets the same flag with Pan true. ArrowKey remembers that motion started so
		/// KeyUp can stop it.
		/// </summary>
		private void CymeRaWin_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(CBJog.Checked)return;

			if(e.Modifiers == Keys.Control)
			{
				if(e.KeyCode == Keys.Left)
				{

					ArrowKey = true;
					TelCon.CCW = true;
					TelCon.Pan = false;
				}
				else if(e.KeyCode == Keys.Right)
				{
					ArrowKey = true;
					TelCon.CW = true;
					TelCon.Pan = false;
				}
				else if(e.KeyCode == Keys.Up)
				{
					ArrowKey = true;
					TelCon.Up = true;
					TelCon.Pan = false;
				}
				else if(e.KeyCode == Keys.Down)
				{
					ArrowKey = true;
					TelCon.Down = true;
					TelCon.Pan = false;
				}
			}
			else if(e.Modifiers == Keys.Alt)
			{
				// Alt+Home moves the main, sky and script windows back to fixed positions.
				if(e.KeyCode == Keys.Home)
				{
					Location = new Point(20 ,20);
					if(SWin != null)
						SWin.Location = new Point(TCPMaxStrings,10);

					if(ScriptWin != null)
					{
						ScriptWin.Location = new Point(60,20);
						if(ScriptWin.PS3 != null)
						{
							ScriptWin.PS3.Location =new  Point(50,TCPMaxStrings);
						}
					}
				}
				else if(e.KeyCode == Keys.Left)
				{

					ArrowKey = true;
					TelCon.CCW = true;
					TelCon.Pan = true;
				}
				else if(e.KeyCode == Keys.Right)
				{
					ArrowKey = true;
					TelCon.CW = true;
					TelCon.Pan = true;
				}
				else if(e.KeyCode == Keys.Up)
				{
					ArrowKey = true;
					TelCon.Up = true;
					TelCon.Pan = true;
				}
				else if(e.KeyCode == Keys.Down)
				{
					ArrowKey = true;
					TelCon.Down = true;
					TelCon.Pan = true;
				}
			}
		}

		private void CymeRaWin_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Releasing any key after a motion key calls VButtonUp once and clears the flag.
			if(ArrowKey)
			{
				ArrowKey = false;
				VButtonUp();	
			}

		}

		private void ButCCW_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// InStartSkyView blocks re-entry while a call is running. The first call creates and shows
		/// the sky window. Later calls toggle its visibility and pass the same instance to the
		/// satellite window.
		/// </summary>
		internal void StartSkyView()
		{
			if(TelCon == null || TelCon.ShutDown)return;
				
			if(InStartSkyView)return;
			InStartSkyView = true;

			if(TelCon.Logging)MyUtil.AddDebugLine("Opening the SkyView....");
			if(SWin == null)
			{
				SWin = new SkyWindow(cfg, TelCon, InFm);
				SWin.Show();
				if(SatTrackWin != null)SatTrackWin.SWin = SWin;
			}
			else
			{
				if(SWin.Visible)
				{
					SWin.Visible = false;
				}
				else
				{
					SWin.Visible = true;
				}
				if(SatTrackWin != null)SatTrackWin.SWin = SWin;
				SWin.Invalidate();

			}

			InStartSkyView = false;
		}
		private void BTSkyWin_Click(object sender, System.EventArgs e)
		{
			StartSkyView();
		}

        private void btPark_Click_1(object sender, EventArgs e)
        {
            // GoToPark(0) returning false means no park location is set up.
            if (!TelCon.GoToPark(0))
            {
                MyUtil.MessageBoxShow("You need to set up a Park location!", "Maybe you just upgraded.....", 8);
            }
        }

        private void btUnPark_Click_1(object sender, EventArgs e)
        {
            MinimizeCtr = 2500;								// 5 Second

            // The loop spins until FullyBuilt or until 3000 DateTime ticks pass; DateTime ticks
            // are 100 ns units.
            long ticks = DateTime.Now.Ticks;
            while (!TelCon.FullyBuilt)
            {
                if (DateTime.Now.Ticks - ticks > 3000L)
                {
                    break;
                }
            }

            if ((cfg.OptionBits & 8192) != 0) MyUtil.AddDebugLine("ClickUnparked");

            // A scope recorded as parked gets the verified unpark command. Otherwise the user must
            // confirm, and the plain DoUnPark command is sent.
            if (TelCon.Parked)
                TelCon.DoUnPark = TelControlns.CommandFlagStates.DoUnParkVerified;
            else
            {
                if (MyUtil.YesNo("Scope is not officially parked, do you want to unpark anyway?", "What to do, What to do?", 0, TelCon.AllRed, false))
                {
                    RTelescope.TelCon.DoUnPark = TelControlns.CommandFlagStates.DoUnPark;
                }
            }
        }

        private void btSetPark_Click_1(object sender, EventArgs e)
        {
            // Setting a park position is refused while the scope is tracking or slewing on either
            // axis.
            if (TelCon.Tracking || TelCon.SlewingAl || TelCon.SlewingAz)
                MyUtil.MessageBoxShow("You've gotta be stopped to perform a Set Park!", "", 8);
            else
            {
                if (MyUtil.YesNo("You wanna save current location to be the Parked Location?", "Here = Parked?", 0, TelCon.AllRed, false))
                {
                    TelCon.SetPark(0);
                }
            }
        }

        private void btPark_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A return of 1 goes to GoToPark(1), 2 to GoToPark(2) and 4 to GoToPark(3). Any
                // other value matches no case and nothing happens. The left-click handler uses
                // slot 0 instead.
                int i = MyUtil.ThreeWithTimer("Goto Normal Park Location, Goto Park 2 Location, Goto Park 3 Location or Cancel?", "", "Park", "Park2", "Cancel", "Park3",0, "", TelCon.AllRed);

                switch (i)
                {
                    case 1:
                    case 2:
                    case 4:
                        {
                            if (i == 1)
                            {
                                if (!TelCon.GoToPark(1))
                                    MyUtil.MessageBoxShow("You Didn't set up a Park location!", "You Didn't set up a Park location!", 8);
                            }
                            else if (i == 2)
                            {
                                if (!TelCon.GoToPark(2))
                                    MyUtil.MessageBoxShow("You Didn't set up a Park 2 location!", "You Didn't set up a Park 2 location!", 8);
                            }
                            else if (i == 4)
                            {
                                if (!TelCon.GoToPark(3))
                                    MyUtil.MessageBoxShow("You Didn't set up a Park 3 location!", "You Didn't set up a Park 3 location!", 8);
                            }
                            break;
                        }
                }
            }
        }

        private void btSetPark_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A return of 1 saves to slot 0, the same slot the left-click handler uses, 2
                // saves to slot 2 and 4 to slot 3. The motion check runs only after a choice is
                // made.
                int i = MyUtil.ThreeWithTimer("Remember Scope Normal Park Location, Park 2 Location, Park 3 Location or Cancel?",
                    "Remember Normal Park Location, Remember Park 2 Location, Remember Park 3 Location or Cancel?",
                    "Park", "Park2", "Cancel", "Park3",
                    0, "", TelCon.AllRed);
                switch (i)
                {
                    case 1:
                    case 2:
                    case 4:
                        {
                            if (TelCon.Tracking || TelCon.SlewingAl || TelCon.SlewingAz)
                                MyUtil.MessageBoxShow("You've gotta be stopped to perform a Set Park!", "", 8);
                            else
                            {
                                if (i == 1)
                                {
                                    if (MyUtil.YesNo("You wanna save current location to be the NORMAL Parked Location?", "Here = Normal Parked?", 0, TelCon.AllRed, false))
                                    {
                                        TelCon.SetPark(0);
                                    }
                                }
                                else if (i == 2)
                                {
                                    if (MyUtil.YesNo("You wanna save current location to be the Number2 Parked Location?", "Here = Number2 Parked?", 0, TelCon.AllRed, false))
                                    {
                                        TelCon.SetPark(2);
                                    }
                                }
                                else if (i == 4)
                                {
                                    if (MyUtil.YesNo("You wanna save current location to be the Number3 Parked Location?", "Here = Number3 Parked?", 0, TelCon.AllRed, false))
                                    {
                                        TelCon.SetPark(3);
                                    }
                                }
                            }
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Builds a fixed-column line: RA, then Dec, three spaces and the comment. For an RA string
        /// such as 05:07:09.3, leading zeros are dropped and the parts padded to "  5", "   7" and
        /// " 9.3".
        /// </summary>
        private string MakeCompatableScrollFileString(TelControlns.Coordinates c, string Cmnt)
		{
			// Remove any terminators from new comment.
			Cmnt = Cmnt.Replace('\n',' ');
			Cmnt = Cmnt.Replace('\r',' ');
			// Format the new front
			string Lnn = ToStrings.Rads2Timedp(c.HrAz,0);

			string placeholder= ToStrings.Rads2Degs(c.DecAlt, 0);

			string[] stringarray = Lnn.Split(":".ToCharArray());
			
			if(stringarray[0].IndexOf("0") == 0)stringarray[0] = stringarray[0].Substring(1);
			if(stringarray[1].IndexOf("0") == 0)stringarray[1] = stringarray[1].Substring(1);
			if(stringarray[2].IndexOf("0") == 0)stringarray[2] = stringarray[2].Substring(1);

			while(stringarray[0].Length < 3)stringarray[0] = " " + stringarray[0];
			while(stringarray[1].Length < 4)stringarray[1] = " " + stringarray[1];
			int len = 4;
			// A 4-character seconds part widens its column to 5. The Dec degree column then
			// shrinks from 6 to 5 so the total width stays the same.
			if(stringarray[2].Length == 4)len = 5;
			while(stringarray[2].Length < len)stringarray[2] = " " + stringarray[2];
			
			Lnn = stringarray[0] + stringarray[1] + stringarray[2];

			stringarray = placeholder.Split(":".ToCharArray());

			if(stringarray[0].IndexOf("0") == 0)stringarray[0] = stringarray[0].Substring(1);
			// A negative degree with a leading zero loses the zero, so -05 becomes -5.
			if(stringarray[0].IndexOf("-") == 0 && stringarray[0].IndexOf("0") == 1)stringarray[0] = "-" + stringarray[0].Substring(2);
			if(stringarray[1].IndexOf("0") == 0)stringarray[1] = stringarray[1].Substring(1);
			if(stringarray[2].IndexOf("0") == 0)stringarray[2] = stringarray[2].Substring(1);

			while(stringarray[0].Length < 6-(len-4))stringarray[0] = " " + stringarray[0];
			while(stringarray[1].Length < 4)stringarray[1] = " " + stringarray[1];
			while(stringarray[2].Length < 4)stringarray[2] = " " + stringarray[2];
			Cmnt = Lnn + stringarray[0] + stringarray[1] + stringarray[2] + "   " + Cmnt;
			return Cmnt;
		}
		private void SaveCommentFromDescription()
		{

			// This runs only when the description came from a scroll-file line and has been
			// edited. The original line is parsed to get its coordinates and its old comment.
			if(CommentIsFromScrollFile && OriginalComment != TBDescription.Text)
			{
				string OriginalLine = MyUtil.GetLineFromFile(ScrollFileName, CurrentScrollFileLine);

				Coordinates c = new Coordinates();
				string TmpCmnt = "";
				MyUtil.GetCoordFromString(OriginalLine, c, ref TmpCmnt);
				// Remove any CRLFs
				TBDescription.Text = TBDescription.Text.Replace('\r',' ');
				TBDescription.Text = TBDescription.Text.Replace('\n',' ');

				if(MyUtil.YesNo("Do you want to Update the comment on this Scroll File Line? \r\nOld Comment="+TmpCmnt+"\r\nNew Comment="+ 
					TBDescription.Text, "Make up thy mind...",0,TelCon.AllRed,false))
				{
					OriginalComment = TBDescription.Text;
					string sss = MakeCompatableScrollFileString(c, TBDescription.Text);
					// GetLineFromFile gets CurrentScrollFileLine as it is, but ReplaceLineInFile
					// gets it minus one. A value of 0 or below is refused with a message.
					if(CurrentScrollFileLine > 0)
						MyUtil.ReplaceLineInFile(ScrollFileName, sss, CurrentScrollFileLine - 1);
					else
						MyUtil.MessageBoxShow("This didn't seem to work!", "ScrollFileLine Number was not > 0", 8);

					// The flag is cleared after a save, so later edits do not prompt again until
					// another scroll-file comment is loaded.
					CommentIsFromScrollFile = false;
				}
			}

		}

		private void TBDescription_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				SaveCommentFromDescription();
			}
		}

		private void TBDescription_TextChanged(object sender, System.EventArgs e)
		{
			// Every text change, while the box has at least one line, runs the save check.
			if(TBDescription.Lines.Length != 0)
			{
				SaveCommentFromDescription();
			}
		}

		private void TBDescription_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				SaveCommentFromDescription();
			}
		}
		/// <summary>
		/// The file holds left, top, width and height, one per line. The position is applied only
		/// when both coordinates are above -31000 and the stored rectangle intersects some screen,
		/// so an off-screen position is ignored. A missing file sets WindowChanged to 1. Read or
		/// parse errors are silently ignored.
		/// </summary>
		private void SetWindowLocation()
		{
			WindowChanged = 0;

			try
			{
				if(File.Exists(this.WindowLocationData))
				{
					StreamReader sr = new StreamReader(this.WindowLocationData);
					int l = Convert.ToInt32(sr.ReadLine());
					int t = Convert.ToInt32(sr.ReadLine());
					int w = Convert.ToInt32(sr.ReadLine());
					int h = Convert.ToInt32(sr.ReadLine());
					sr.Close();
					if(l > -31000 && t > -31000)
					{

						Rectangle rr = new Rectangle(l,t,w,h);

						bool b = false;
						foreach (Screen s in Screen.AllScreens)
						{
							if(!b)b = s.Bounds.IntersectsWith(rr);
						}

						if(b)
						{
							Point pp = new Point(l, t);
							Location = pp;
						}
					}
				}
				else
					WindowChanged = 1;
			}
			catch
			{
			}

		}

		internal void SaveWindowLocation()
		{
			// Saving needs WindowChanged above 1. That is two moves since the last reset, or a
			// single move when no location file existed at load.
			if(WindowChanged > 1)
			{
				WindowChanged = 0;

				try
				{
					// Positions at or below -31000 on either axis are not saved.
					if(Location.X > -31000 && Location.Y > -31000)
					{
						StreamWriter sw = new StreamWriter(this.WindowLocationData);
						sw.WriteLine(Location.X.ToString());
						sw.WriteLine(Location.Y.ToString());
						sw.WriteLine(Width.ToString());
						sw.WriteLine(Height.ToString());
						sw.Close();
					}
				}
				catch
				{
				}
			}

		}


		private void CymeRaWin_Load(object sender, System.EventArgs e)
		{
			// Get stored window location from Last time you closed this window
			// This way you can access the menus easily.
			SetWindowLocation();
		}

		private void CymeRaWin_LocationChanged(object sender, System.EventArgs e)
		{
			// The count is read by SaveWindowLocation to decide whether the position is worth
			// writing.
			WindowChanged++;
		}

		private void CBJ2000_CheckedChanged(object sender, System.EventArgs e)
		{
			double r = 0.0;
			double d = 0.0;

			TelCon.CBJ2000Checked = CBJ2000.Checked;

			Coordinates c = new Coordinates();

			// The current text-box values are parsed into CurrentRADec before the conversion.
			CurrentRADec.HrAz = r = ToStrings.Time2Rads(TBNewRA.Text);
			CurrentRADec.DecAlt= d =ToStrings.Degs2Rads(TBNewDec.Text);

			if(CBJ2000.Checked)
			{
				// Changing from Now to J2000 coordinates
				CurrentRADec.J2000 = true;
				// Checked converts the current coordinates to J2000. Unchecked precesses from the
				// 2000 epoch to now, then applies nutation and aberration.
				MyUtil.UnCookFromNowTo2000(r,d,ref r,ref d);
				CurrentRADec.HrAz = r;
				CurrentRADec.DecAlt = d;
			}
			else
			{
				// Changing from J2000 to Now 
				CurrentRADec.J2000 = false;
				DateTime dT2000 = new DateTime(2000, 1, 1);
				DateTime dTn = DateTime.Now;
				MyUtil.Precess(CurrentRADec,c, dT2000, dTn);
				MyUtil.Nutate(c, TelControl.CenturiesSince);
				MyUtil.Aberrate(c, TelControl.CenturiesSince);
				CurrentRADec.DecAlt = c.DecAlt;
				CurrentRADec.HrAz = c.HrAz;
				CurrentRADec.J2000 = false;
				r = CurrentRADec.HrAz;
				d = CurrentRADec.DecAlt;
			}

			// The text boxes are rewritten in the newly chosen epoch.
			TBNewRA.Text = ToStrings.Rads2Timedp(r,0);
			TBNewDec.Text = ToStrings.Rads2Degs(d,0);

		}

		private void BTFromScope_Click(object sender, System.EventArgs e)
		{
			double r = TelCon.CurRa;
			double d = TelCon.CurDec;

			// The scope's current RA/Dec is converted to J2000 only when the J2000 box is checked,
			// so CurrentRADec's J2000 flag matches the values stored.
			if(CBJ2000.Checked)
			MyUtil.UnCookFromNowTo2000(r,d,ref r,ref d);
				
			TBNewRA.Text = ToStrings.Rads2Timedp(r,0);
			TBNewDec.Text = ToStrings.Rads2Degs(d,0);
			CurrentRADec.HrAz = r;
			CurrentRADec.DecAlt = d;
			CurrentRADec.J2000 = CBJ2000.Checked;
		}
		private void BTMainHelpDoc_Click(object sender, System.EventArgs e)
		{
			// Process.Start opens the document with the program the system associates with .rtf
			// files.
			System.Diagnostics.Process.Start(CNST.HelpFilePath + "CymeRaTelescopeDriverDocument.rtf");
		}
		private void BTSatSel_Click(object sender, System.EventArgs e)
		{
			// Each click creates and shows a new selector window.
			satSel = new SatSelector.SatelliteSelector(cfg);
			satSel.Show();
		}

		private void BTConnectDome_Click(object sender, System.EventArgs e)
		{
		}

		private void BTDisconnectDome_Click(object sender, System.EventArgs e)
		{
		}

		private void BTGoDome_Click(object sender, System.EventArgs e)
		{
		}

		private void CBDomeSlave_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		private void BTDomeAbortSlew_Click(object sender, System.EventArgs e)
		{
		}

		private void BTHelpScope_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				// A right-click reveals the BTDBG button.
				BTDBG.Visible = true;
			}

		}

		private void BTShuttersClose_Click(object sender, System.EventArgs e)
		{
		}
		private void BTShuttersOpen_Click(object sender, System.EventArgs e)
		{
		}


		private void BTCycleCommPort_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				// A right-click only raises the request flag, and the clock reset happens later.
				TelCon.scNeedToResetServoClock = true;
			}
		}

		private void BTCTIOOverride_Click(object sender, System.EventArgs e)
		{
			// Stores the current time in DateTime ticks as the override time.
			TelCon.TELNELIXFloorOverrideTime = DateTime.Now.Ticks;
		}

		private void CBFakePECInput_CheckedChanged(object sender, System.EventArgs e)
		{
			TelCon.FakePECAl = CBFakePECInput.Checked;
		}

		//---- End of CymeRaWin Class
	}

	//-------- End of namespace CymeRa
}
