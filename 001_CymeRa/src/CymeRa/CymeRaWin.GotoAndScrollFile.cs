/*
 * Handles much of the telescope main window: the setup dialog, help pages, target entry,
 * scroll-file browsing, and the GoTo and Sync buttons. SetUpDiaP edits a separate copy of the
 * configuration and, after a save, re-reads the live cfg and pushes the changes into TelCon, the
 * serial port and the colour scheme. Targets come from Messier, named-star, NGC and IC lookups or
 * from lines of a user scroll file, and all of them pass through UpdateStuff. UpdateStuff fills
 * the RA/Dec boxes and CurrentRADec, which GoTo and Init later read back. The J2000 checkbox
 * decides whether the boxes hold J2000 or of-date coordinates, and GoTo and Init convert to
 * of-date before slewing or syncing.
 */
using System;
using Microsoft.Win32;

using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Text;

using System.Runtime.InteropServices  ;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Lifetime;




namespace CymeRa
{
	internal partial class CymeRaWin : System.Windows.Forms.Form
	{
		/// <summary>
		/// Opens the setup dialog on a fresh config object, not the live cfg, so edits only reach
		/// the running driver when the dialog sets Save. It snapshots latitude, longitude,
		/// alignment mode, colour file and port before the dialog so it can react only to what
		/// changed.
		/// </summary>
		void SetUpDiaP()
		{
			bool AlreadyUsingJoyStick = false ;
			// The joystick state is captured before the dialog, so a joystick object is created
			// further down only when this bit goes from off to on.
			if ( ( cfg.OptionBits & 1073741824 ) > 0 )
				AlreadyUsingJoyStick = true ;
			ConfigCntrl.Config cfgP = null ;
			double X = 0.0, Y = 0.0 ;
			int AlMode = 0 ;
			string ColorFileName ;
			string PortString ;
			int IndiPort = 7624 ;
			try
			{
				if ( cfgP == null )
					cfgP = new ConfigCntrl.Config( StartingDecimalSeparator ) ;
				cfgP.ReadConfig() ;
			}
			catch
			{
				MyException e = new MyException( "Problem Reading Configuration!", 2147746821u ) ;
			}
			// Old values are kept so they can be compared after the dialog returns; cfg is re-read
			// from disk after a save, so these snapshots are the only record of the previous
			// settings.
			X =  cfgP.SiteLatitude ;
			Y =  cfgP.SiteLongitude ;
			AlMode = cfgP.AlignmentMode ;
			ColorFileName = cfgP.ColorFileName ;

			SetupDia SetWin = new SetupDia( cfgP ) ;
		
			PortString = cfgP.ComPort ;
			IndiPort = cfgP.IndiPortNum ;

			SetWin.MyShow( TelCon )  ;
 
			// Nothing is applied if the dialog did not ask to save; cfg and TelCon keep their
			// previous settings.
			if ( cfgP.Save ) // if the setup window wants to save the info
			{
				// Save is cleared before writing, and then the live cfg re-reads the file just
				// written, so cfg and cfgP hold the same settings afterwards.
				cfgP.Save = false ;
				cfgP.WriteConfig() ;
				cfg.ReadConfig() ;
				cfg.HorFile.LoadHorizonFile( MyUtils.CNST.DataPath + cfg.HorFile.HorizonFileName ) ;

				TelCon.scSetupCfg( cfg ) ;
				TelCon.RARateAdder =  cfg.RightAscensionRate * 4.84813681109536e-06 ;
				TelCon.DecRateAdder = cfg.DeclinationRate * 4.84813681109536e-06  ;
 
				TelCon.Logging = ( cfg.OptionBits & 8192 ) != 0 ;
				ServoCommNS.CommPort.LogComms = ( cfg.Option2Bits & 8 ) !=0 ;
 
				ServoCommNS.CommPort.DebugMode = ( cfg.OptionBits & 8192 ) != 0 ;

				TelCon.Gurl.OptionBits = cfg.OptionBits ; 
				TelCon.Gurl.Option2Bits = cfg.Option2Bits ;

				TelCon.SetProcessPriority() ;
				if ( ( cfg.OptionBits & 1073741824 ) > 0 && ! AlreadyUsingJoyStick )
				{
					if ( TelCon.MyJoy == null )
						TelCon.MyJoy = new MyUtils.JoystickControl( ) ;
				}
				// A change of site or alignment mode makes the current pointing model invalid, so
				// the scope is marked uninitialised, tracking is dropped and the motors are
				// stopped before the latitude is recomputed.
				if ( cfg.SiteLongitude != Y || cfg.SiteLatitude != X ||
					cfg.AlignmentMode != AlMode ) // if we move sites or change alignment modes,
					// we better go to a stop and follow up with a tracking off.
				{
					TelCon.ScopeInitialized = false ;
					if ( TelCon.Logging && TelCon.Tracking )
						MyUtils.MyUtil.AddDebugLine( "Tracking Off 'cuz new config" ) ;
					TelCon.Tracking = false ;
					TelCon.StopScopeMotors( 20 ) ;
					// The latitude is converted from degrees to radians. Mode 0 uses it directly,
					// and mode 3 uses its complement, so a site at 40° gives (90 − 40) × π/180 ≈
					// 0.873 rad. Every other mode uses ±π/2, with the sign taken from the
					// hemisphere.
					if ( cfg.AlignmentMode == 0  )
						TelCon.ScopeLatitude = cfg.SiteLatitude * 0.01745329251994 ;
					else if ( cfg.AlignmentMode == 3   )
						TelCon.ScopeLatitude = ( 90 - cfg.SiteLatitude ) * 0.01745329251994 ;
					else
					{
						if ( cfg.SiteLatitude < 0 )
							TelCon.ScopeLatitude = - 1.5707963267946 ;
						else
							TelCon.ScopeLatitude = 1.5707963267946 ;
					}
				}
				TelCon.DoesRefraction = ( cfg.OptionBits & 256 ) == 0 ;

				// Colours are reloaded and re-registered only when the colour file name changed.
				if ( cfg.ColorFileName != ColorFileName  ) 
				{
					cs.ReadColorsFromFile() ;
					SetupAllRed() ;
				}

				TelCon.AllRed = ( cfg.OptionBits & 4096 ) != 0 ;

				// SetupPointXP runs in both branches, but the stored PointXP points are cleared
				// only when the alignment mode changed.
				if ( cfg.AlignmentMode != AlMode ) // if we changed Alignment modes,
				{
					TelCon.SetupPointXP() ;
					TelCon.ClearAllPXPPoints() ; // if we changed align modes, clear the PointXP data
				}
				else
				{
					TelCon.SetupPointXP() ;
				}

                // Bit 1 (2) of Option4Bits sets the default of the J2000 checkbox.
                CBJ2000.Checked  = ( cfg.Option4Bits & 2 ) > 0 ;

				bool PortOK = false ;
				// The port is reopened only when its name changed. The old port is disabled and
				// the pause runs before enabling the new one.
				if ( cfg.ComPort != PortString )
				{
					RTelescope.TelCon.ResetAGots() ;
					RTelescope.TelCon.scDisablePort() ;
					TelCon.scSCPort = cfg.ComPort ;
					RTelescope.TelCon.scsp.Sleep( 300 ) ;
					try
					{
						PortOK = RTelescope.TelCon.scEnablePort() ;
					}
					catch
					{
						PortOK = false ;
						if ( ( cfg.OptionBits & 8192 ) != 0 )
						{
							MyUtils.MyUtil.AddDebugLine( "Error Connecting Port " + cfg.ComPort ) ;
						}
					}
					RTelescope.bConnected = PortOK ;
					// On a failed open the method returns early, so the timer interval below is
					// not updated for this save.
					if ( ! PortOK )
					{
						MyUtils.MyUtil.MessageBoxShow( "Couldn't Open Comm " + cfg.ComPort.ToString() + ".", "", 8 ) ;
						return ;
					}
				}
				RTelescope.TelCon.scsp.Sleep( 300 ) ;
				RTelescope.TelCon.SetTimerInterval( cfg.TimeInterval ) ;
			}

		}
		/// <summary>
		/// Before opening setup, the motor and scope offsets and the current GoTo target are
		/// written to the config file. This happens only if the scope is initialised, is not faked
		/// and has the controller configuration. SetUpDiaP then reads that file, so the saved
		/// offsets are carried through the dialog.
		/// </summary>
		private void BTChangeConfig_Click(object sender, System.EventArgs e)
		{
			if ( TelCon.ScopeInitialized && ! TelCon.scFakeA && TelCon.scGotControllerConfig )
			{
				cfg.AlOffsetSaved = TelCon.scAlMotOffset ;
				cfg.AzOffsetSaved = TelCon.scAzMotOffset ;
				cfg.AlScpOffsetSaved = TelCon.scAlScpOffset ;
				cfg.AzScpOffsetSaved = TelCon.scAzScpOffset ;
				cfg.AzScpGurlOffsetSaved = TelCon.scAzScpGurlOffset ;
				cfg.AlScpGurlOffsetSaved = TelCon.scAlScpGurlOffset ;

				cfg.GoToSyncRA = CurrentRADec.HrAz ;
				cfg.GoToSyncDec = CurrentRADec.DecAlt ;
				cfg.WriteConfig() ;
			}
			SetUpDiaP() ;
		}

		private void BTHelpScope_Click(object sender, System.EventArgs e)
		{
            // The viewer is shown only when the help file was found valid; otherwise the click
            // does nothing visible.
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp( MyUtils.CNST.HelpFilePath + "HelpScope.rtf", "CymeRa Telescope Driver Main Screen Help...", TelCon.AllRed  ) ;
			if ( dh.ValidFile )
				dh.Show() ;
		}

		private void BTHelpFeatures_Click(object sender, System.EventArgs e)
		{
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp(  MyUtils.CNST.HelpFilePath + "HelpFeatures.rtf", "CymeRa Telescope Driver Features Help...", TelCon.AllRed  ) ;
			if ( dh.ValidFile )
				dh.Show() ;
		}

		private void BTHelpCnf_Click(object sender, System.EventArgs e)
		{
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp( MyUtils.CNST.HelpFilePath + "HelpConfig.rtf", "CymeRa Telescope Driver Setup Help...", TelCon.AllRed  ) ;
			if ( dh.ValidFile )
				dh.Show() ;
		}

		private void BTNumbersHelp_Click(object sender, System.EventArgs e)
		{
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp( MyUtils.CNST.HelpFilePath + "HelpNumbers.rtf", "CymeRa Telescope Driver Numbers Help...", TelCon.AllRed  ) ;
			if ( dh.ValidFile )
				dh.Show() ;
		}

		/// <summary>
		/// Only acts in alignment mode 2 and after a Yes answer. It merely raises DoManualFlip, and
		/// TelCon is left to carry out the flip.
		/// </summary>
		private void BTDoGEMFlip_Click(object sender, System.EventArgs e)
		{
			if ( cfg.AlignmentMode == 2 )
			{
				if ( MyUtils.MyUtil.YesNo ( "Do you really want to GEM Flip?", "Please make your decision"  , 0 , TelCon.AllRed, false ) )
					TelCon.DoManualFlip = true ;
			}
		}

		/// <summary>
		/// Rebuilds the list of controls that AllRedC recolours from scratch. It is called after a
		/// new colour file is loaded in SetUpDiaP, so any control added to the form must also be
		/// added here to follow the colour scheme.
		/// </summary>
		private void SetupAllRed()
		{
			AllRedC.ClearObjects() ;
			AllRedC.AddObject( BTSetColors ) ;
			AllRedC.AddObject( this ) ;
			AllRedC.AddObject( TBRA ) ;
			AllRedC.AddObject( BTClose ) ;
			AllRedC.AddObject( ButStop ) ;
			AllRedC.AddObject( ButDown ) ;
			AllRedC.AddObject( ButCW ) ;
			AllRedC.AddObject( ButCCW ) ;
			AllRedC.AddObject( ButUpZ ) ;
			AllRedC.AddObject( btGuide ) ;
			AllRedC.AddObject( ButDwnSlw ) ;
			AllRedC.AddObject( ButUpSlw ) ;
			AllRedC.AddObject( ButCWSlw ) ;
			AllRedC.AddObject( ButCCWSlw ) ;
			AllRedC.AddObject( btSetPark ) ;
			AllRedC.AddObject( btUnPark ) ;
			AllRedC.AddObject( btPark ) ;
			AllRedC.AddObject( BTScript ) ;
			AllRedC.AddObject( BTUpdatePositions ) ;
			AllRedC.AddObject( BTPECControl ) ;
			AllRedC.AddObject( BTOffsetRates ) ;
			AllRedC.AddObject( BTChangeConfig ) ;
			AllRedC.AddObject( BTHelpScope ) ;
			AllRedC.AddObject( BTHelpCnf ) ;
			AllRedC.AddObject( BTNumbersHelp ) ;
			AllRedC.AddObject( BT ) ;
			AllRedC.AddObject( BTDoGEMFlip ) ;
			AllRedC.AddObject( ButTracking ) ;
			AllRedC.AddObject( PolarAlign2 ) ;
			AllRedC.AddObject( Status ) ;
			AllRedC.AddObject( TBAlError ) ;
			AllRedC.AddObject( TBAzError ) ;
			AllRedC.AddObject( PriMotorTicks ) ;
			AllRedC.AddObject( PriScopeTicks ) ;
			AllRedC.AddObject( SecScopeTicks ) ;
			AllRedC.AddObject( SecPanSpd ) ;
			AllRedC.AddObject( PriPanSpd ) ;
			AllRedC.AddObject( SecSlewSpd ) ;
			AllRedC.AddObject( PriSlewSpd ) ;
			AllRedC.AddObject( SecGuideSpd ) ;
			AllRedC.AddObject( PriGuideSpd ) ;
			AllRedC.AddObject( TBScopeLongitude ) ;
			AllRedC.AddObject( SecMotorTicks ) ;
			AllRedC.AddObject( TBCMode ) ;
			AllRedC.AddObject( TBMoveAz2 ) ;
			AllRedC.AddObject( TBMoveAl2 ) ;
			AllRedC.AddObject( TBRestore ) ;
			AllRedC.AddObject( TBRA ) ;
			AllRedC.AddObject( TBHrAng );
			AllRedC.AddObject( TBDecZ );
			AllRedC.AddObject( TBAlAng );
			AllRedC.AddObject( TBAzAng ) ;
			AllRedC.AddObject( TBScopeAz );
			AllRedC.AddObject( TBScopeAl );
			AllRedC.AddObject( TBScopeLatitude );
			AllRedC.AddObject( tbFocusPosition ) ;
			AllRedC.AddObject( label4 ) ;
			AllRedC.AddObject( tabControl1 );
			AllRedC.AddObject( tabPage1 ) ;
			AllRedC.AddObject( tabPage2 ) ;
			AllRedC.AddObject( tabPage3 ) ;
			AllRedC.AddObject( tabPage4 ) ;
			AllRedC.AddObject( label1 ) ;
			AllRedC.AddObject( tabPage5 ) ;
			AllRedC.AddObject( BTPrevious ) ;
			AllRedC.AddObject( TBScrollLineNum ) ;
			AllRedC.AddObject( BTNext ) ;
			AllRedC.AddObject( BTHelpGoTo ) ;
			AllRedC.AddObject( BTScrollFileName ) ;
			AllRedC.AddObject( BTStar ) ;
			AllRedC.AddObject( BTMessier) ;
			AllRedC.AddObject( TBNGCNum ) ;
			AllRedC.AddObject( TBICNum ) ;
			AllRedC.AddObject( TBDescription ) ;
			AllRedC.AddObject( TBNewRA ) ;
			AllRedC.AddObject( label2 ) ;
			AllRedC.AddObject( TBNewDec ) ;
			AllRedC.AddObject( label3 ) ;
			AllRedC.AddObject( LBAltAz ) ;
			AllRedC.AddObject( BTInit ) ;
			AllRedC.AddObject( BTGoTo ) ;
			AllRedC.AddObject( BTInit ) ;
			AllRedC.AddObject( TBRefract ) ;
			AllRedC.AddObject( TBGenPurp ) ;
			AllRedC.AddObject( BTPointXP ) ;
			AllRedC.AddObject( TBAirMass ) ;
			AllRedC.AddObject( TBTimeInterval ) ;
			AllRedC.AddObject( BTResetBlinky ) ;
			AllRedC.AddObject( CBJog ) ;
			AllRedC.AddObject( TBJogDistance ) ;
			AllRedC.AddObject( TBAlLimit ) ;
			AllRedC.AddObject( TBParallacticRate ) ;
            AllRedC.AddObject( CBJ2000 ) ;
		}

		/// <summary>
		/// Only shows the colour settings window; the colours are applied from SetUpDiaP when the
		/// colour file name changes.
		/// </summary>
		private void BTSetColors_Click(object sender, System.EventArgs e)
		{
			cs.Show() ;
		}

		private void BTClose_Click(object sender, System.EventArgs e)
		{
			Close() ;
		}
		/// <summary>
		/// Closes the CymeRa App
		/// </summary>
		internal void CloseCymeRa()
		{
			Close() ;
		}
		/// <summary>
		/// Resets the MinimizeCtr countdown to 2500 whenever the user clicks the tabs, keeping the
		/// window from counting down while in use.
		/// </summary>
		private void tabControl1_Click(object sender, System.EventArgs e)
		{
			MinimizeCtr = 2500 ;
		}

		/// <summary>
		/// A picked line shorter than 7 characters, including the empty result of a cancelled
		/// dialog, is ignored. Otherwise the line is parsed into coordinates and comment, and focus
		/// moves to GoTo.
		/// </summary>
		private void BTMessier_Click(object sender, System.EventArgs e)
		{
				Cymera.SelectLots SL = new Cymera.SelectLots( MyUtils.CNST.DataBasePath + "Messier.dat", TelCon.AllRed ) ;
				SL.ShowDialog() ;
				string FL = SL.FileLine ;
				if ( FL.Length < 7 )
					return ;
				TelControlns.Coordinates Coords = new TelControlns.Coordinates() ;
				string st = "" ;
				MyUtils.MyUtil.GetCoordFromString( FL, Coords, ref st ) ;
				UpdateStuff( Coords, st ) ;
				BTGoTo.Focus() ;
		}

		/// <summary>
		/// Central sink for every target source. When J2000 is unchecked, it moves the incoming
		/// J2000 coordinates to the current date with precession, nutation and aberration, so the
		/// boxes show of-date values. When J2000 is checked, they stay J2000 and BTGoTo converts
		/// them later.
		/// </summary>
		private void UpdateStuff( TelControlns.Coordinates c, string Comment )
		{
			TBScrollLineNum.Text = CurrentScrollFileLine.ToString() ;
			TBDescription.Text = "" ;
			if ( ! CBJ2000.Checked  )
			{
				DateTime B1950 = new DateTime(2000, 1, 1 ) ;
				DateTime NewTime ;
				NewTime = new DateTime() ;

				NewTime = System.DateTime.Now ;
				MyUtils.MyUtil.Precess( c, c, B1950, NewTime ) ;
				MyUtils.MyUtil.Nutate( c, TelControlns.TelControl.CenturiesSince ) ;
				MyUtils.MyUtil.Aberrate( c, TelControlns.TelControl.CenturiesSince ) ;
			}

            // CurrentRADec is set here from the possibly converted values; Init and GoTo rely on
            // it when the boxes are not re-parsed.
            CurrentRADec.DecAlt = c.DecAlt  ;
            CurrentRADec.HrAz = c.HrAz ;
            TBNewRA.Text = MyUtils.ToStrings.Rads2Timedp( c.HrAz, 0 ) ;
            TBNewDec.Text = MyUtils.ToStrings.Rads2Degs( c.DecAlt, 0 ) ;
            // Line breaks are flattened so a multi-line comment fits the single-line description
            // box.
            Comment = Comment.Replace( '\r', ' ' ) ;
            Comment = Comment.Replace( '\n', ' ' ) ;
			TBDescription.Text = Comment ;
			// OriginalComment is only replaced for scroll-file entries; catalogue lookups clear
			// CommentIsFromScrollFile first.
			if ( CommentIsFromScrollFile )
				OriginalComment = Comment ;
			// RaDec2AltAz writes altitude and azimuth back into c, overwriting its RA/Dec. That is
			// why CurrentRADec and the text boxes are filled before this call.
			TelCon.RaDec2AltAz( TelCon.GetHourAngleScpTm( c.HrAz, TelCon.ScopeTime ) ,  c.DecAlt , cfg.SiteLatitude * 0.01745329251994  , c ) ;
			LBAltAz.Text = "Alt=" + MyUtils.ToStrings.Rads2Degs( c.DecAlt , 0 ) + "\nAz=" + MyUtils.ToStrings.Rads2Degs( c.HrAz, 0 ) ;
		}

		/// <summary>
		/// Validates the IC box. It must be digits only and in 1..5386, so "IC100" gives "Illegal
		/// Format", an empty box gives "Need IC Number" and 6000 is out of range. Only a successful
		/// lookup reaches UpdateStuff.
		/// </summary>
		private void DoICThing()
		{
			CommentIsFromScrollFile = false ;
			if ( MyUtils.MyUtil.StringIsNum( TBICNum.Text ) )
			{
				int NGCNum = Convert.ToInt32( TBICNum.Text ) ;
				if ( NGCNum > 0 && NGCNum <= 5386 )
				{
					TelControlns.Coordinates Coords = new TelControlns.Coordinates() ;
					string st = "" ;
					if ( MyUtils.MyUtil.GetIC( NGCNum, Coords , ref st ) )
					{
						string stP = "IC" + NGCNum.ToString() + " " + st ;
						// The catalogue lookup precesses to the date; UpdateStuff takes J2000.
						MyUtils.MyUtil.Precess( Coords, Coords, DateTime.Now, new DateTime( 2000, 1, 1 ) ) ;
						UpdateStuff( Coords, stP ) ;
						BTGoTo.Focus( ) ;
					}
					else
					{
						TBDescription.Text = "Not Found" ;
					}
				}
				else
				{
					TBDescription.Text = "IC number out of range" ;
				}
			}
			else
			{
				if ( TBICNum.Text.Length > 0 )
					TBDescription.Text = "Illegal Format (no letters)" ;
				else
					TBDescription.Text = "Need IC Number" ;
			}
		}

		/// <summary>
		/// Same flow as DoICThing with the NGC range 1..7840. For example, 224 is looked up and
		/// shown with the description prefixed "NGC224 ".
		/// </summary>
		private void DoNGCThing()
		{
			CommentIsFromScrollFile = false ;
			if ( MyUtils.MyUtil.StringIsNum( TBNGCNum.Text ) )
			{
				int NGCNum = Convert.ToInt32( TBNGCNum.Text ) ;
				if ( NGCNum > 0 && NGCNum <= 7840 )
				{
					TelControlns.Coordinates Coords = new TelControlns.Coordinates() ;
					string st = "" ;
					if ( MyUtils.MyUtil.GetNGC( NGCNum, Coords , ref st ) )
					{
						string stP = "NGC" + NGCNum.ToString() + " " + st ;
						// The catalogue lookup precesses to the date; UpdateStuff takes J2000.
						MyUtils.MyUtil.Precess( Coords, Coords, DateTime.Now, new DateTime( 2000, 1, 1 ) ) ;
						UpdateStuff( Coords, stP ) ;
						BTGoTo.Focus( ) ;
					}
					else
					{
						TBDescription.Text = "Not Found" ;
					}
				}
				else
				{
					TBDescription.Text = "NGC number out of range" ;
				}
			}
			else
			{
				if ( TBNGCNum.Text.Length > 0 )
					TBDescription.Text = "Illegal Format (no letters)" ;
				else
					TBDescription.Text = "Need NGC Number" ;
			}
		}


		/// <summary>
		/// Pressing Enter in the box adds a second line. The text is rebuilt from the first two
		/// lines, and focus moves to GoTo, which fires the Leave handler and so the lookup.
		/// </summary>
		private void TBNGCNum_TextChanged(object sender, System.EventArgs e)
		{
			if ( TBNGCNum.Lines.Length > 1 )
			{
				string st = TBNGCNum.Lines[0] + TBNGCNum.Lines[1]  ;
				TBNGCNum.Lines[1] = "" ;
				TBNGCNum.Text = st ;
				BTGoTo.Focus( ) ;
			}
		}

		private void TBICNum_TextChanged(object sender, System.EventArgs e)
		{
			if ( TBICNum.Lines.Length > 1 )
			{
				string st = TBICNum.Lines[0] + TBICNum.Lines[1]  ;
				TBICNum.Lines[1] = "" ;
				TBICNum.Text = st ;
				BTGoTo.Focus( ) ;
			}
		}

		/// <summary>
		/// Leaving the box is what triggers the catalogue lookup, whether by Tab, a click or the
		/// Enter handling above.
		/// </summary>
		private void TBNGCNum_Leave(object sender, System.EventArgs e)
		{
			DoNGCThing() ;
		}

		private void TBICNum_Leave(object sender, System.EventArgs e)
		{
			DoICThing() ;
		}
		/// <summary>
		/// Will Slew to the requested Coordinates. Will give message 
		/// boxes for mistakes.
		/// </summary>
		/// <param name="RightAscension"></param>
		/// <param name="Declination"></param>
		private void SlewToCoordinates( double RightAscension, double Declination )
		{
			// A parked scope is rejected before any coordinate work.
			if ( RTelescope.TelCon.Parked )
			{
				MyUtils.MyUtil.MessageBoxShow( "Can't Slew When Parked!", "", 8 ) ;
				return ;
			}
			TelControlns.Coordinates Coords = new TelControlns.Coordinates() ;
			// The target's altitude and azimuth are computed only to test the altitude limit; the
			// slew itself is given the RA/Dec.
			TelCon.RaDec2AltAz( TelCon.GetHourAngle( RightAscension, 0L ) ,  Declination , cfg.SiteLatitude * 0.01745329251994  , Coords ) ;
			if ( cfg.IsBelow( Coords.DecAlt, Coords.HrAz ) )
			{
				MyUtils.MyUtil.MessageBoxShow( "Can't Slew below Altitude Low Limit!", "", 8 ) ;
				return ;
			}
			else
			{
				// Slew result 1 means a meridian flip is needed and 2 means a motor is in blinky
				// mode. Any other value produces no message.
				int Ret = TelCon.Slew( RightAscension, Declination ) ;
				if ( Ret == 1 )
					MyUtils.MyUtil.MessageBoxShow( "Slew Requires Meridian Flip!", "", 8 ) ;
				else if ( Ret == 2 )
					MyUtils.MyUtil.MessageBoxShow( "Motor(s) in Blinky Mode!", "", 8 ) ;
			}
		}
		/// <summary>
		/// Re-reads both boxes, so hand-typed values are used even if Leave never fired. With J2000
		/// checked, the values are converted to the current date through C1 and copied back.
		/// CurrentRADec.J2000 ends false in both branches because it then holds of-date
		/// coordinates.
		/// </summary>
		private void BTGoTo_Click(object sender, System.EventArgs e)
		{
			CurrentRADec.HrAz = MyUtils.ToStrings.Time2Rads( TBNewRA.Text ) ;
			CurrentRADec.DecAlt = MyUtils.ToStrings.Degs2Rads( TBNewDec.Text ) ;
			if ( CBJ2000.Checked )
			{
				CurrentRADec.J2000 = true ;
				DateTime B1950 = new DateTime(2000, 1, 1 ) ;
				DateTime NewTime ;
				NewTime = new DateTime() ;
				NewTime = System.DateTime.Now ;
				TelControlns.Coordinates C1 = new TelControlns.Coordinates() ;
				MyUtils.MyUtil.Precess( CurrentRADec, C1, B1950, NewTime ) ;
				MyUtils.MyUtil.Nutate( C1, TelControlns.TelControl.CenturiesSince ) ;
				MyUtils.MyUtil.Aberrate( C1, TelControlns.TelControl.CenturiesSince ) ;
				CurrentRADec.DecAlt = C1.DecAlt ;
				CurrentRADec.HrAz = C1.HrAz ;
				CurrentRADec.J2000 = false ;
			}
			else
			{
				CurrentRADec.J2000 = false ;
			}
			SlewToCoordinates( CurrentRADec.HrAz, CurrentRADec.DecAlt ) ;
		}

		/// <summary>
		/// Syncs on the target. With J2000 checked, it re-parses and converts the boxes like GoTo.
		/// Otherwise it uses CurrentRADec as last set by UpdateStuff or the Leave handlers, without
		/// re-reading the text.
		/// </summary>
		private void BTInit_Click(object sender, System.EventArgs e)
		{
			TelControlns.Coordinates C1 = new TelControlns.Coordinates() ;
			double Temp, Temp1 ;
			if ( CBJ2000.Checked )
			{
				CurrentRADec.HrAz = MyUtils.ToStrings.Time2Rads( TBNewRA.Text ) ;
				CurrentRADec.DecAlt = MyUtils.ToStrings.Degs2Rads( TBNewDec.Text ) ;
				CurrentRADec.J2000 = true ;
				DateTime B1950 = new DateTime(2000, 1, 1 ) ;
				DateTime NewTime ;
				NewTime = new DateTime() ;
				NewTime = System.DateTime.Now ;
				MyUtils.MyUtil.Precess( CurrentRADec, C1, B1950, NewTime ) ;
				MyUtils.MyUtil.Nutate( C1, TelControlns.TelControl.CenturiesSince ) ;
				MyUtils.MyUtil.Aberrate( C1, TelControlns.TelControl.CenturiesSince ) ;
				CurrentRADec.DecAlt = C1.DecAlt ;
				CurrentRADec.HrAz = C1.HrAz ;
				CurrentRADec.J2000 = false ;
			}
			Temp = CurrentRADec.HrAz ;
			Temp1 = CurrentRADec.DecAlt ;
			if ( TelCon == null || TelCon.ShutDown )
				return ;
			// C1 is reused here to hold altitude and azimuth for the limit test, so its converted
			// RA/Dec is no longer needed past this point.
			TelCon.RaDec2AltAz( TelCon.GetHourAngle( Temp , 0L ), Temp1, cfg.SiteLatitude * 0.01745329251994 , C1 ) ;
			if ( ! cfg.IsBelow( C1.DecAlt, C1.HrAz ) )
			{
				InFm.DoInit( Temp, Temp1, 0, TelCon, cfg ) ;
			}
			else
			{
				// Unlike a slew, a sync below the altitude limit is allowed after a Yes answer.
				if ( MyUtils.MyUtil.YesNo( "Do you really want to Sync below Altitude Low Limit?" , "Sync location is below Altitude Limit...." , 0, TelCon.AllRed, false ) )
				{
					InFm.DoInit( Temp, Temp1, 0, TelCon, cfg ) ;
				}
			}
		}

		/// <summary>
		/// Same flow as the Messier button, using the named-star database.
		/// </summary>
		private void BTStar_Click(object sender, System.EventArgs e)
		{
				Cymera.SelectLots SL = new Cymera.SelectLots( MyUtils.CNST.DataBasePath + "NamedStars.dat", TelCon.AllRed  ) ;
				SL.ShowDialog() ;
				string FL = SL.FileLine ;
				if ( FL.Length < 7 )
					return ;
				TelControlns.Coordinates Coords = new TelControlns.Coordinates() ;
				string st = "" ;
				MyUtils.MyUtil.GetCoordFromString( FL, Coords, ref st ) ;
				UpdateStuff( Coords, st ) ;
				BTGoTo.Focus() ;
		}

		private void TBNewRA_TextChanged(object sender, System.EventArgs e)
		{
			if ( TBNewRA.Lines.Length > 1 )
			{
				string st = TBNewRA.Lines[0] + TBNewRA.Lines[1]  ;
				TBNewRA.Lines[1] = "" ;
				TBNewRA.Text = st ;
				BTGoTo.Focus( ) ;
			}
		}

		private void TBNewDec_TextChanged(object sender, System.EventArgs e)
		{
			if ( TBNewDec.Lines.Length > 1 )
			{
				string st = TBNewDec.Lines[0] + TBNewDec.Lines[1]  ;
				TBNewDec.Lines[1] = "" ;
				TBNewDec.Text = st ;
				BTGoTo.Focus( ) ;
			}
		}
		/// <summary>
		/// Keeps CurrentRADec in step with typed RA, so BTInit without J2000 sees the edit.
		/// </summary>
		private void TBNewRA_Leave(object sender, System.EventArgs e)
		{
			CurrentRADec.HrAz = MyUtils.ToStrings.Time2Rads( TBNewRA.Text ) ;
		}

		private void TBNewDec_Leave(object sender, System.EventArgs e)
		{
			CurrentRADec.DecAlt = MyUtils.ToStrings.Degs2Rads( TBNewDec.Text ) ;
		}

		/// <summary>
		/// The line counter is reset to 1 before the dialog, even if it is cancelled.
		/// CheckFileExists is off so a new file name can be typed, and the user is then offered an
		/// empty file of that name.
		/// </summary>
		private void BTScrollFileName_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog od = new OpenFileDialog() ; 
			od.CheckFileExists = false ;
			od.InitialDirectory = MyUtils.CNST.DataBasePath  ;
			od.Title = "Load A Data File" ;
			od.Filter = "Load A Data File (*.dat)|*.dat" ;
			od.RestoreDirectory = true ;
			CurrentScrollFileLine = 1 ;
			if ( od.ShowDialog() == DialogResult.OK)
			{
				ScrollFileName = od.FileName ;
				BTScrollFileName.Text = MyUtils.MyUtil.GetFileFromPath( ScrollFileName ) ;
				string st ;
				if ( ! System.IO.File.Exists( ScrollFileName ) )
				{
					string Msg = "The file: " + ScrollFileName + " Does Not exist!  Create?";
                    if ( MyUtils.MyUtil.YesNo( Msg, Msg, 15, TelCon.AllRed, false ) )
					{
						StreamWriter SW = null  ;
						try
						{
							SW = new StreamWriter( ScrollFileName ) ;
							SW.Close() ;
						}
						catch
						{
							if ( SW != null )
								SW.Close() ;
						}
					}
				}
				// The first line of the chosen file is shown at once.
				st = MyUtils.MyUtil.GetLineFromFile( ScrollFileName, CurrentScrollFileLine ) ;
				DoTheLine( st ) ;
			}
		}

		/// <summary>
		/// Advances one line. If the new line cannot be shown, for example past the end of a
		/// five-line file (5 → 6), it steps back to 5 and shows that line again.
		/// </summary>
		private void BTNext_Click(object sender, System.EventArgs e)
		{
			CurrentScrollFileLine++ ;
			string st = MyUtils.MyUtil.GetLineFromFile( ScrollFileName, CurrentScrollFileLine ) ;
			if ( ! DoTheLine( st ) )
			{
				if ( CurrentScrollFileLine > 1 )
					CurrentScrollFileLine -- ;
				TBScrollLineNum.Text = CurrentScrollFileLine.ToString() ;
				st = MyUtils.MyUtil.GetLineFromFile( ScrollFileName, CurrentScrollFileLine ) ;
				DoTheLine( st ) ;
			}
		}

		/// <summary>
		/// Moves back one line, not below 1, and restores the old number if the line cannot be
		/// shown.
		/// </summary>
		private void BTPrevious_Click(object sender, System.EventArgs e)
		{
			int Save = CurrentScrollFileLine ;
			if ( CurrentScrollFileLine > 1 )
				CurrentScrollFileLine -- ;
			string st = MyUtils.MyUtil.GetLineFromFile( ScrollFileName, CurrentScrollFileLine ) ;
			if ( ! DoTheLine( st ) )
				CurrentScrollFileLine = Save ;
		}


		/// <summary>
		/// Parses one scroll-file line and shows it; callers treat a false return as a line that
		/// could not be shown and restore their line number. Lines under 9 characters are treated
		/// as a catalogue designation (NGC, IC or M), and longer ones as a full coordinate line.
		/// </summary>
		private bool DoTheLine( string FL)
		{
			TelControlns.Coordinates Coords = new TelControlns.Coordinates() ;
			string t = "" ;
			TBDescription.Text = "" ;

			// A line number of 0 is raised to 1 so the counter and box never show 0.
			if ( CurrentScrollFileLine == 0 )
			{
				CurrentScrollFileLine = 1 ;
				TBScrollLineNum.Text = "1" ;
			}
			bool BadCoords = false ;
			if ( FL.Length < 9 )
				BadCoords = MyUtils.MyUtil.GetNGCICOrM( FL, Coords, ref t ) ;
			else
				BadCoords = MyUtils.MyUtil.GetCoordFromString( FL, Coords, ref t ) ;
			// The catalogue lookup precesses to the date; UpdateStuff takes J2000.
			if ( FL.Length < 9 )
				MyUtils.MyUtil.Precess( Coords, Coords, DateTime.Now, new DateTime( 2000, 1, 1 ) ) ;
			if ( BadCoords )
			{
				if ( t[ 0 ] != 'M' && t[ 0 ] != 'N' && t[ 0 ] != 'I' )
					if ( FL[ 0 ] > '9' )
						t = FL + " " + t ;
				// Set before UpdateStuff so the comment is saved as OriginalComment; it is set
				// again afterwards so it is true on both paths.
				CommentIsFromScrollFile = true ;
				UpdateStuff( Coords, t ) ;
				BTGoTo.Focus( ) ;
			}
			CommentIsFromScrollFile = true ;
			return BadCoords ;
		}

		/// <summary>
		/// Enter in the line box is folded into one line, and focus moves to GoTo, which fires the
		/// Leave handler below.
		/// </summary>
		private void TBScrollLineNum_TextChanged(object sender, System.EventArgs e)
		{
			if ( TBScrollLineNum.Lines.Length > 1 )
			{
				string st = TBScrollLineNum.Lines[0] + TBScrollLineNum.Lines[1]  ;
				TBScrollLineNum.Lines[1] = "" ;
				TBScrollLineNum.Text = st ;
				BTGoTo.Focus( ) ;
			}
		}

		/// <summary>
		/// Jumps to a typed line number. Text that is not an integer throws inside Convert and is
		/// silently ignored. Lines shorter than 7 characters are not displayed, but the counter
		/// still keeps the typed number.
		/// </summary>
		private void TBScrollLineNum_Leave(object sender, System.EventArgs e)
		{
			try
			{
				CurrentScrollFileLine = Convert.ToInt32( TBScrollLineNum.Text ) ;
				string st = MyUtils.MyUtil.GetLineFromFile( ScrollFileName, CurrentScrollFileLine ) ;
				if ( st.Length < 7 )
					return ;
				DoTheLine( st ) ;
			}
			catch
			{
			}
		}

		private void BTHelpGoTo_Click(object sender, System.EventArgs e)
		{
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp( MyUtils.CNST.HelpFilePath + "HelpDataGoto.rtf", "CymeRa Telescope Driver Database Help...", TelCon.AllRed  ) ;
            dh.Show() ;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Clears both axis stop-error flags and then lets TelCon return the motors to automatic
		/// mode.
		/// </summary>
		private void BTResetBlinky_Click(object sender, System.EventArgs e)
		{
			{
				TelCon.StopAlAxisError = TelCon.StopAzAxisError = false ;
				TelCon.scSetToAutoIfNecessary() ;
			}
		}

		private void CymeRaWin_MouseEnter(object sender, System.EventArgs e)
		{
			MinimizeCtr = 2500 ;
		}

		/// <summary>
		/// Runs the photo initialisation through the script window, which must already be open.
		/// </summary>
		private void BTDBG_Click(object sender, System.EventArgs e)
		{
            if ( ScriptWin != null )
            {
                ScriptWin.DoAPhotoInit() ;
            }
            else
            {
                MyUtils.MyUtil.YesNo( "You have to open the script window first", "/Features/Run Script", 5, false, false ) ;
            }
		}

		/// <summary>
		/// Adds the scope's current position, converted back to J2000, as a new scroll-file line
		/// with a typed description. If no scroll file exists, the user picks or names one and an
		/// empty file is created. An empty description adds nothing.
		/// </summary>
		private void BTAddLineToFile_Click(object sender, System.EventArgs e)
		{
			string StringToInsert ;
			if ( ! System.IO.File.Exists( ScrollFileName ) )
			{
				OpenFileDialog od = new OpenFileDialog() ; 
				od.CheckFileExists = false ;
				od.InitialDirectory = MyUtils.CNST.DataBasePath  ;
				od.Title = "Load A Data File" ;
				od.Filter = "Load A Data File (*.dat)|*.dat" ;
				od.RestoreDirectory = true ;
				if ( od.ShowDialog() == DialogResult.OK)
				{
					ScrollFileName = od.FileName ;
					BTScrollFileName.Text = MyUtils.MyUtil.GetFileFromPath( ScrollFileName ) ;
				}
				CurrentScrollFileLine = 1 ;
				if ( ! System.IO.File.Exists( ScrollFileName ) )
				{
					StreamWriter s1 = new StreamWriter( ScrollFileName ) ;
					s1.Close() ;
				}
			}

			StringToInsert = MyUtils.MyUtil.GetString( "Type In Your Description...", "Type In Your Description...", TelCon.AllRed );
			if ( StringToInsert.Length > 0 )
			{
				double RA=0.0, Dec=0.0 ;
				MyUtils.MyUtil.UnCookFromNowTo2000( TelCon.CurRa, TelCon.CurDec, ref RA, ref Dec ) ;
				string RAString, DecString ;
				RAString = MyUtils.ToStrings.Rads2Timedp( RA, 0 ) ;
				DecString = MyUtils.ToStrings.Rads2Degs( Dec, 0 ) ;
				string[] RAStrings ;
				RAStrings = RAString.Split( ":".ToCharArray() ) ;

				// Each RA field loses one leading zero and is left-padded into fixed columns.
				// Fields "05", "34" and "32" become "  5", "  34" and "  32", giving "  5  34
				// 32".
				if ( RAStrings[ 0 ].IndexOf( "0" ) == 0 )
					RAStrings[ 0 ] = RAStrings[ 0 ].Substring( 1 );
				if ( RAStrings[ 1 ].IndexOf( "0" ) == 0 )
					RAStrings[ 1 ] = RAStrings[ 1 ].Substring( 1 );
				if ( RAStrings[ 2 ].IndexOf( "0" ) == 0 )
					RAStrings[ 2 ] = RAStrings[ 2 ].Substring( 1 );

				while ( RAStrings[ 0 ].Length < 3 )
					RAStrings[ 0 ] = " " + RAStrings[ 0 ] ;
				while ( RAStrings[ 1 ].Length < 4 )
					RAStrings[ 1 ] = " " + RAStrings[ 1 ] ;
				// A four-character seconds field, such as one with a decimal, widens the column to
				// 5. The Dec degree column then shrinks from 6 to 5, so the Dec columns stay
				// aligned.
				int NumCntr = 4 ;
				if ( RAStrings[ 2 ].Length == 4 )
					NumCntr = 5 ;
				while ( RAStrings[ 2 ].Length < NumCntr )
					RAStrings[ 2 ] = " " + RAStrings[ 2 ] ;
				RAString = RAStrings[ 0 ] + RAStrings[ 1 ] + RAStrings[ 2 ] ;

				RAStrings = DecString.Split( ":".ToCharArray() ) ;

				if ( RAStrings[ 0 ].IndexOf( "0" ) == 0 )
					RAStrings[ 0 ] = RAStrings[ 0 ].Substring( 1 );
				// A negative degree such as "-05" loses its zero after the sign and becomes "-5",
				// padded to "    -5" when NumCntr is 4.
				if ( RAStrings[ 0 ].IndexOf( "-" ) == 0 && RAStrings[ 0 ].IndexOf( "0" ) == 1 )
					RAStrings[ 0 ] = "-" + RAStrings[ 0 ].Substring( 2 );
				if ( RAStrings[ 1 ].IndexOf( "0" ) == 0 )
					RAStrings[ 1 ] = RAStrings[ 1 ].Substring( 1 );
				if ( RAStrings[ 2 ].IndexOf( "0" ) == 0 )
					RAStrings[ 2 ] = RAStrings[ 2 ].Substring( 1 );

				while ( RAStrings[ 0 ].Length < ( 6 - ( NumCntr - 4 )))
					RAStrings[ 0 ] = " " + RAStrings[ 0 ] ;
				while ( RAStrings[ 1 ].Length < 4 )
					RAStrings[ 1 ] = " " + RAStrings[ 1 ] ;
				while ( RAStrings[ 2 ].Length < 4 )
					RAStrings[ 2 ] = " " + RAStrings[ 2 ] ;


				DecString = RAStrings[ 0 ] + RAStrings[ 1 ] + RAStrings[ 2 ] ;

				// Three spaces separate the coordinates from the description.
				StringToInsert = RAString + DecString + "   " + StringToInsert ;
				if ( CurrentScrollFileLine < 1 )
					CurrentScrollFileLine = 1 ;

				// The line is inserted before the current line, at index CurrentScrollFileLine −
				// 1. The returned number becomes the current line and is then displayed.
				CurrentScrollFileLine =	MyUtils.MyUtil.InsertLineInFile( ScrollFileName, StringToInsert, CurrentScrollFileLine - 1 ) ;

				string st = MyUtils.MyUtil.GetLineFromFile( ScrollFileName, CurrentScrollFileLine ) ;
				DoTheLine( st ) ;
			}

		}

		/// <summary>
		/// Lets the user pick a line of the current scroll file. A picked LineNo of 0 or less keeps
		/// the current line, and the old number is restored if the line cannot be shown.
		/// </summary>
		private void BTSelFileLine_Click(object sender, System.EventArgs e)
		{
			if ( ! System.IO.File.Exists( ScrollFileName ) )
			{
				MyUtils.MyUtil.MessageBoxShow( "No Such Scroll file! " + ScrollFileName, "", 8 ) ;
				return ;
			}
			int Save = CurrentScrollFileLine ;
			Cymera.SelectLots SL = new Cymera.SelectLots( ScrollFileName, TelCon.AllRed ) ;
			SL.ShowDialog() ;
            int LineNumber = SL.LineNo ;
            if ( LineNumber > 0 )
	            CurrentScrollFileLine = LineNumber ;
			string st = MyUtils.MyUtil.GetLineFromFile( ScrollFileName, CurrentScrollFileLine ) ;
			if ( ! DoTheLine( st ) )
				CurrentScrollFileLine = Save ;
		}

		private void TBAlError_TextChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Posts a command through scASCOMString and busy-waits up to 1500 ms of TickCount for a
		/// non-empty scASCOMReturnString. On timeout it returns "Timeout...".
		/// </summary>
		private string SendString( string Command )
		{
			TelCon.scASCOMString = Command ;
			long TS = System.Environment.TickCount ;
			do
			{
				if ( System.Environment.TickCount > TS + 1500 )
				{
					return( "Timeout..." ) ;
				}

			}
			while ( TelCon.scASCOMReturnString.Length < 1 ) ;

			string StringToReturn ;

			StringToReturn = TelCon.scASCOMReturnString ;
			
			// The reply is cleared after reading, so the next call waits for a fresh answer and
			// does not reuse this one.
			TelCon.scASCOMReturnString = "" ;

			return( StringToReturn )  ;
		}

		/// <summary>
		/// Creates the homing window once, reuses it on later clicks and makes it visible again.
		/// </summary>
		private void BTHome_Click_1(object sender, System.EventArgs e)
		{
			if ( HomeWin == null )
			{
				HomeWin = new Cymera.Homing( TelCon, cfg ) ;
				HomeWin.Show() ;
			}
			HomeWin.Visible = true ;
		}
    }
}
