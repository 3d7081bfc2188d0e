/*
 * Refreshes the main telescope window on each timer tick and supervises the shared TelCon
 * controller object. OnSTimedEvent first handles one-shot request flags; each flag is cleared
 * before its action runs. Once TelCon.FullyBuilt is true, it steps through a startup sequence
 * keyed on the FirstTimer tick counter: absolute encoder init, config reload and APEC load. It
 * then watches for motors in manual, lost comms and controller resets, and answers with prompts,
 * sounds or an error program. Last it rewrites the status text and button colours. UpdateTCPLabel
 * keeps a ten-line rolling history of TCP commands for LBTCPCommands.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;

using MyUtils;

namespace CymeRa {
	internal partial class CymeRaWin : System.Windows.Forms.Form
	{
//--------------------------------------------------------------------------------------

		private void UpdateTCPLabel()
		{
			// Adds TCPCommandNew to the ten-slot TCPLabelStrings history and redraws the label.
			// Slots fill in order while TCPStringPtr advances, capped at 9. A pointer of 0 means
			// nothing is shown yet, so the label is cleared first.
			if(TCPStringPtr == 0) LBTCPCommands.Text = "";
			// An empty slot at the pointer means the history is not full yet, so the command is
			// stored and appended. After nine commands the pointer is 9 and slot 9 is empty: the
			// tenth goes there and the pointer stays 9. The eleventh finds slot 9 filled and takes
			// the scroll branch.
			if(TCPLabelStrings[TCPStringPtr].Length < 1)//length at init is 0
			{
				TCPLabelStrings[TCPStringPtr] = TCPCommandNew;
				if(TCPStringPtr < 9) TCPStringPtr++;
				LBTCPCommands.Text += TCPCommandNew + "\r\n";
				// Clearing the pending command stops OnSTimedEvent calling this again until a new
				// command arrives, since it calls only when TCPCommandNew is non-empty.
				TCPCommandNew = "";
			}
			else
			{
				// The history is full. Slots 1..9 move down to 0..8, which drops the oldest, and
				// the new command goes in slot 9. The label text is rebuilt from scratch so it
				// shows the ten newest lines in order.
				LBTCPCommands.Text = "";
				string tstr = "";
				for(int i = 0;i < 9;i++)
				{
					tstr = TCPLabelStrings[i+1];
					TCPLabelStrings[i] = tstr;//1 to 0
					LBTCPCommands.Text += tstr + "\r\n";
				}
				TCPLabelStrings[9] = TCPCommandNew;
				LBTCPCommands.Text += TCPCommandNew;
				TCPCommandNew = "";
			}
		}

//--------------------------------------------------------------------------------------

		private void OnSTimedEvent()   
		{
			int i;

			// xtm counts every tick, including ticks that return early just below.
			xtm++;
			if(TelCon == null) return;//geez...
			if(TelCon.ShutDown) return;
			// Close is requested, but the rest of this tick still runs afterwards.
			if(ForceClose)
			{
				this.Close();
			}
			// Windows are opened through flags handled here. Each flag is cleared before the
			// window starts so the request is acted on once.
			if(DoScriptFilename)
			{
				DoScriptFilename = false;
				this.StartScriptWin(ScriptFilename);
			}
			TelCon.JogMode = CBJog.Checked;
			if(OpenSatWinFlag)
			{
				OpenSatWinFlag = false;
				this.InitSatTrackWinDo(1);
			}
			// LBConnections stays hidden, but its dome position and moving text is still refreshed
			// each tick.
			LBConnections.Visible = false;
			LBConnections.Text = "DomePos=" + TelCon.TCPDomeAngleFromDome.ToString() + "\r\n" +
				"DmIsMv=" + TelCon.TCPIsMovingFromDome.ToString();
			if(TBDeBug1.Visible)
			{
				TBDeBug1.Text = TelCon.Debug1;
				TBDeBug2.Text = TelCon.Debug2;
				TBDeBug3.Text = TelCon.Debug3;
				TBDeBug4.Text = TelCon.Debug4;
			}
			// The pink highlight on TBAlError lasts TCPMaxStrings ticks. tbalfunky counts ticks
			// while it is pink, then the colour is restored from TBAzAng. This check runs before
			// SentNewAl is handled below, so a fresh highlight starts counting on the next tick.
			if(TBAlError.BackColor == Color.LightPink)
			{
				tbalfunky++;
				if(tbalfunky > TCPMaxStrings)
				{
					TBAlError.BackColor = TBAzAng.BackColor;
					tbalfunky = 0;
				}
			}
			if(TelCon.CycleComms > 0) BTCycleCommPort.BackColor = MyUtils.MyUtil.MakeBrighter(this.BTChangeConfig.BackColor);
			else BTCycleCommPort.BackColor = this.BTChangeConfig.BackColor;
			if(TelCon.SentNewAl)
			{
				tbalfunky = 0;
				TelCon.SentNewAl = false;
				TBAlError.BackColor = Color.LightPink;
			}
			// Photo-init and autofocus requests need the script window, so one is opened with no
			// script file if none exists.
			if(((TelCon.DoAPhotoInitAscom > 0) || (TelCon.DoAnAutofocus > 0)))
			{
				if(ScriptWin == null)
				{
					StartScriptWin("");
				}
			}
			// Automatic recovery from manual ("Blinky") motors, active only when cfg.TimeToAuto is
			// above zero seconds. ToManualTime marks when either motor went manual. It is reset
			// while both motors are automatic, which also lifts the lockout.
			if(cfg.TimeToAuto > 0)
			{
				if((TelCon.AlMotorMan || TelCon.AzMotorMan) && (!WentToManual))
				{
					ToManualTime = DateTime.Now;
					WentToManual = true;
				}
				if(!(TelCon.AlMotorMan || TelCon.AzMotorMan))
				{
					AutoAutoLockout = false;
					ToManualTime = DateTime.Now;
					WentToManual = false;
				}
				// Fires once the motors have been manual longer than TimeToAuto seconds, compared
				// in DateTime ticks. For example, TimeToAuto = 30 gives 30 × 10,000,000 =
				// 300,000,000 ticks. InAutoManualDecision stops a second prompt if this handler
				// runs again while the dialog is open.
				if((WentToManual) && ((DateTime.Now.Ticks - ToManualTime.Ticks) > (cfg.TimeToAuto * TimeSpan.TicksPerSecond)) &&
					(!InAutoManualDecision) && (!AutoAutoLockout))
				{
					InAutoManualDecision = true;
                    bool answer = MyUtils.MyUtil.YesNo("Motor(s) went to Blinky mode....  After Countdown, we'll try to 'Auto' them...",
						"Make your Decision....",20,false,false);
					// Yes restarts the clock, so motors that stay manual bring the prompt back
					// after another TimeToAuto seconds. No sets the lockout, which holds until
					// both motors leave manual.
					if(answer)
					{
						SendString("XA\rYA\r");//autos
						ToManualTime = DateTime.Now;
					}
					else AutoAutoLockout = true;//don't bother me
					InAutoManualDecision = false;
				}
			}
			// Keeps the sky view fed with the current RA/Dec and shares it with the satellite
			// tracking window.
			if(SWin != null)
			{
				if(SatTrackWin != null) SatTrackWin.SWin = SWin;
				SWin.ScopeRA = TelCon.CurRa;
				SWin.ScopeDE = TelCon.CurDec;
			}
			
			if(!TelCon.FullyBuilt) return;//not much to do if we're not ready to really even run
			ltctr = TelCon.TelControlCtr;
			FlashCntr++;
			// Absolute-encoder init runs at most once, guarded by DidAbsoluteInit. It is first
			// tried here from tick 4 on, for a real controller whose config has arrived. For each
			// axis enabled in Option2Bits, the motor position is set to scope encoder ticks /
			// scope ticks per rev × motor ticks per rev. The 2π factors cancel, and the motor is
			// aligned to the absolute encoder.
			if((FirstTimer > 3) && (!TelCon.scFakeA) && TelCon.scGotControllerConfig && !DidAbsoluteInit && ((cfg.Option3Bits & CNST.ABSOLUTEINIT) != 0))
			{
				DidAbsoluteInit = true;
				ReadOffsetsFromConfig();

				if((cfg.Option2Bits & CNST.TOABSOLUTEENCODERONINIT_AZ) != 0)
				{
					double df = (TelCon.scAzScpEncLoc / TelCon.AzScopeTicksPerRev) * MyUtils.CNST.TWOPI;
					double dg = df / MyUtils.CNST.TWOPI * TelCon.AzMotorTicksPerRev;
					TelCon.scSetNewAzMotLoc(dg,false,1);
				}
				if((cfg.Option2Bits & CNST.TOABSOLUTEENCODERONINIT_AL) != 0)
				{
					double dh = (TelCon.scAlScpEncLoc / TelCon.AlScopeTicksPerRev) * MyUtils.CNST.TWOPI;//absolute...
					double di = dh / MyUtils.CNST.TWOPI * TelCon.AlMotorTicksPerRev;//ignore neg al
					TelCon.SetNewAlMotLoc(di,false,1);
				}
				TelCon.scSetToAutoIfNecessary();
				TelCon.Initialize();
			}
			// At tick 5 the config is reread and the startup options run. FirstTimer is
			// incremented here and again below, so it jumps from 5 to 7 and this block runs once.
			if(FirstTimer == 5)//need to wait for the stuff in the initialization process
			{
				FirstTimer++;
                ReadAndUpdateConfig(RTelescope.Instance);
				if((cfg.Option3Bits & CNST.AUTOLOADPXP) != 0) TelCon.AutoLoadPXP();
				// Same absolute init as above, but without the scFakeA check and passing 2 rather
				// than 1. It runs only if the earlier block has not already done it.
				if(!DidAbsoluteInit && TelCon.scGotControllerConfig && ((cfg.Option3Bits & CNST.ABSOLUTEINIT) != 0))
				{
					DidAbsoluteInit = true;
					ReadOffsetsFromConfig();

					if((cfg.Option2Bits & CNST.TOABSOLUTEENCODERONINIT_AZ) != 0)
					{
						double df = (TelCon.scAzScpEncLoc / TelCon.AzScopeTicksPerRev) * MyUtils.CNST.TWOPI;
						double dg = df / MyUtils.CNST.TWOPI * TelCon.AzMotorTicksPerRev;
						TelCon.scSetNewAzMotLoc(dg,false,2);
					}
					if((cfg.Option2Bits & CNST.TOABSOLUTEENCODERONINIT_AL) != 0)
					{
						double dh = (TelCon.scAlScpEncLoc / TelCon.AlScopeTicksPerRev) * MyUtils.CNST.TWOPI;//absolute...
						double di = dh / MyUtils.CNST.TWOPI * TelCon.AlMotorTicksPerRev;//ignore neg al
						TelCon.SetNewAlMotLoc(di,false,2);//2 -ignores failsafes(for now)
					}
					TelCon.scSetToAutoIfNecessary();
					TelCon.Initialize();
				}
				if((cfg.Option3Bits & CNST.AUTOLOADSKYVIEWONSTARTUP) != 0)
				{
					StartSkyView();//which loads params from config
				}
			}
			FirstTimer++;
			// A sky view start requested through LetsStartSkyView is honoured only after tick 5.
			if((FirstTimer > 5) && (LetsStartSkyView))
			{//have to wait for sktrkwin to start
				if(SWin == null) StartSkyView();
				LetsStartSkyView = false;
			}
			if(MinimizeSoon) MinimizeCtr++;
			// At tick 8, the azimuth APEC table is loaded from AutoLoad.APEC if APEC.cfg sets
			// AutoLoadPECFileOnStart above zero. If AutoPlayOnStart is non-zero, playback status
			// is set and BumplessIndex is found from the averaged table and current index.
			if(FirstTimer == 8)
			{//try and load Azimuth APEC table
				string str = MyUtils.CNST.PECFilesFolder + "APEC.cfg";
				int i1 = MyUtils.MyUtil.GetIntFromFile("AutoLoadPECFileOnStart",str);
				if(i1 > 0)
				{
					TelCon.APECAz.LoadAPECFile(CNST.PECFilesFolder + "AutoLoad.APEC");
					int aplay = MyUtils.MyUtil.GetIntFromFile("AutoPlayOnStart",str);
					if(aplay != 0)
					{
						TelCon.APECAz.APECStatus = 4;
						TelCon.APECAz.BumplessIndex = Cymera.AutoPEC.FindNextBumplessCell(TelCon.APECAz.APECTableAveraged,TelCon.APECAz.ThisIDX);
					}
				}
			}
			// The homing window is created once and reused for later requests.
			if(SetHomeWindow)
			{
				SetHomeWindow = false;
				if(HomeWin == null)
				{
					HomeWin = new Cymera.Homing(TelCon,cfg);
				}
				HomeWin.Visible = true;
			}
			if(TCPCommandNew.Length > 0)
			{
					UpdateTCPLabel();
			}

			TBRefract.Text = "Refract=" + MyUtils.ToStrings.Rads2Degs(TelCon.RefractAmt,0);
			TBTimeInterval.Text = "commdif=" + System.Math.Round(TelCon.scCommTime,3).ToString();
			TBGenPurp.Text = "LST=" + MyUtils.ToStrings.Rads2Time(TelCon.LocalSiderealTime,0);
			// Airmass is computed from apparent altitude, which is scope altitude plus refraction.
			// birds = 1/cos(90° − alt) is the secant of zenith distance, then scaled by 1 −
			// 0.0012(sec² − 1). For example, alt 30° gives sec 2, and 2 × (1 − 0.0036) = 1.9928,
			// shown as 1.993.
			double alt = TelCon.ScopeAl + TelCon.Refraction(TelCon.ScopeAl,cfg.SitePressure,cfg.SiteTemperature);
			double birds = 1.0 / Math.Cos(MyUtils.CNST.TWOPI / 4 - alt);
			TelCon.AirMass = System.Math.Round(birds * (1 - 0.0012 * (birds * birds - 1)),3);
			if(alt < 0.0872664625997)TBAirMass.Text = "AirMass is > 10";//5 degrees
			else TBAirMass.Text = "AirMass=" + TelCon.AirMass.ToString();
			// Horizon altitude limit at the scope's current azimuth, read from the configured
			// horizon file.
			double al = cfg.HorFile.GetCurrentAlLimit(TelCon.ScopeAz);
			TBAlLimit.Text = "AlLim=" + MyUtils.ToStrings.Rads2Degs(al,0);
			double pr = System.Math.Round(TelCon.ParRate,5);
			TBParallacticRate.Text = "ParRt=" + pr.ToString();
			// The slew-end sound plays once per SlewEnded flag, which is cleared here.
			if(TelCon.SlewEnded)
			{
				TelCon.SlewEnded = false;
				if((cfg.OptionBits & CNST.NOMP3S) == 0) MyUtils.MyUtil.PlaySound(CNST.SoundFilePath + "SlewEnded.wav");//doit
			}
			// Error-program countdown, ignored until tick 20. It starts on a controller reset,
			// lost comms, or a motor in manual that was not set deliberately. While any of these
			// holds, SecondsForErrorScript drops by one on each tick whose wall-clock second
			// differs from the last one seen. Otherwise it is reloaded from ScriptErrorStartDelay.
			if((TelCon.ControllerDidReset || TelCon.scTimeOutA ||
				((TelCon.AlMotorMan || TelCon.AzMotorMan) && !TelCon.scIntentionalBlinky)) && FirstTimer > 20)
			{
				if((cfg.Option3Bits & CNST.ERRORSCRIPTVALID) > 0)
				{//for the controller side, i hope..
					if(ErrorForScriptTimeSec != DateTime.Now.Second)//measures total number of seconds...
					{
						ErrorForScriptTimeSec = DateTime.Now.Second;
						SecondsForErrorScript--;
						// On reaching −1 the counter is pushed to −2 so the program starts once
						// per episode; a delay of 10 fires about 11 seconds in. The arguments join
						// a tag for each active fault, such as "LostComms_ControllerReset_".
						// Launch failures are only logged.
						if(SecondsForErrorScript == -1)
						{
							SecondsForErrorScript--;
							ErrorForScriptTimeSec = DateTime.Now.Second;
							try
							{
								string str = cfg.ScriptOnError;
								if(System.IO.File.Exists(str))
								{
									if((cfg.OptionBits & CNST.DEBUG_OUTPUT) != 0) MyUtils.MyUtil.AddDebugLine("Running Program on Blinky Or LostComms: " + str); 
									SlewOnErrorProcess = new Process();
									SlewOnErrorProcess.StartInfo.FileName = str;
									string args = "";
									if(TelCon.scTimeOutA) args += "LostComms_";
									if(TelCon.AlMotorMan) args += "SecondaryAxisMotorInBlinky_";
									if(TelCon.AzMotorMan) args += "PrimaryAxisMotorInBlinky_";
									if(TelCon.ControllerDidReset) args += "ControllerReset_";
									SlewOnErrorProcess.StartInfo.Arguments = args;
									SlewOnErrorProcess.Start();
								}
								else
								{
									if((cfg.OptionBits & CNST.DEBUG_OUTPUT) != 0) MyUtils.MyUtil.AddDebugLine("RunProgram on Error FileNotFound " + str);
								}
							}
							catch(Exception e)
							{
								if((cfg.OptionBits & CNST.DEBUG_OUTPUT) != 0) MyUtils.MyUtil.AddDebugLine("RunProgram on Error! File=" + cfg.ScriptOnError +
									" Error=" + e.Message);
							}
							// ControllerDidReset is cleared here, after the launch attempt, so a
							// reset keeps the countdown condition true until the program has been
							// tried.
							TelCon.ControllerDidReset = false;
						}
					}
				}
			}
			else
			{
				SecondsForErrorScript = cfg.ScriptErrorStartDelay;
			}
			// sctoa counts ticks of lost comms. Past 8 ticks, one warning is given: through
			// PlayString when LX200 is active, otherwise LostComm.wav unless NOMP3S is set. With
			// ASCII control enabled, the controller is also stopped and comms cycling requested.
			// Past 22 ticks, that stop is done once regardless of ASCII mode. Counters and
			// one-shot flags reset when comms return.
			if(TelCon.scTimeOutA)
			{
				sctoa++;
				if((!PlayedTimeout) && (sctoa > 8))
				{
					PlayedTimeout = true;
					if(TelCon.AsciiCSEnabled)
					{
						if(!TelCon.scBrushlessController) TelCon.scToggleACSMode = true;//shut em off
						TelCon.Tracking = false;//stop the recalcs
						TelCon.CycleComms = 1;//let it cycle on startsky
					}
					if((cfg.OptionBits & CNST.DEBUG_OUTPUT) != 0)
					{
						MyUtils.MyUtil.AddDebugLine("Lost Communication (Playing Wave Now) ");
					}
					if(Cymera.LXMain.DoingLX200)
					{
						MyUtils.MyUtil.PlayString("Lost Communication with Servo Controller!");
					}
					else
					{
						if((cfg.OptionBits & CNST.NOMP3S) == 0) MyUtils.MyUtil.PlaySound(CNST.SoundFilePath + "LostComm.wav");//doit
					}
				}
				if((!ResetCommsTimout) && (sctoa > 22))//11 sec = 60 sec waitperiod from console above
				{
					if(!TelCon.scBrushlessController) TelCon.scToggleACSMode = true;//shut em off
					TelCon.Tracking = false;//stop the recalcs
					TelCon.CycleComms = 1;//let it cycle on startsky
					ResetCommsTimout = true;//only do it once
				}
			}
			else
			{
				ResetCommsTimout = false;
				sctoa = 0;
				PlayedTimeout = false;
			}
			try
			{
				// All-red colouring is applied or restored only when TelCon.AllRed differs from
				// the last applied state.
				if(!(MyAllRed == TelCon.AllRed))
				{
					MyAllRed = TelCon.AllRed;
					if(TelCon.AllRed) AllRedC.MakeAllRed();
					else AllRedC.RestoreColors();
				}

				// A changed colour scheme is copied into the form's colour fields and applied.
				// Changed is cleared so this runs once per change.
				if(cs != null)
				{
					if(cs.Changed)
					{
						cs.Changed = false;
						FGTextColor = cs.FGTextColor;
						BGTextColor = cs.BGTextColor;
						FGTextBoxColor = cs.FGTextBoxColor;
						BGTextBoxColor = cs.BGTextBoxColor;
						FGButtColor = cs.FGButtColor;
						BGButtColor = cs.BGButtColor;
						FGWinColor = cs.FGWinColor;
						BGWinColor = cs.BGWinColor;
						FGGroupBoxColor = cs.FGGroupBoxColor;
						BGGroupBoxColor = cs.BGGroupBoxColor;
						FGCheckBoxColor = cs.FGCheckBoxColor;
						BGCheckBoxColor = cs.BGCheckBoxColor;
						UpdateColors();
					}
				}

				// Open sub-windows get their timer step from here, only while their Up flags are
				// set.
				UpdateStatusBox();
				if(TelCon.AutoPECWinUp) AutoPECWin.APECTimer();
				if(TelCon.PECUp) PECG.PECTimer();
				if(TelCon.RateWinUp) RateWin.RateTimer();
				if(TelCon.AdjustAnglesWinUp) AdAng.AATimer();
				// The meridian warning sound plays once per approach. PlayedNearMFlip rearms when
				// NearMFlip clears.
				if(TelCon.NearMFlip)
				{
					if(!PlayedNearMFlip)
					{
						PlayedNearMFlip = true;
						if((cfg.OptionBits & CNST.NOMP3S) == 0)//also nomp3s
						{
							if((cfg.OptionBits & CNST.NO1MINUTEWARNINGS) != 0) MyUtils.MyUtil.PlaySound(CNST.SoundFilePath + "MFlip1Min.wav");//doit
							else MyUtils.MyUtil.PlaySound(CNST.SoundFilePath + "NearingMeridianLimit.wav");//doit
						}
					}
				}
				else PlayedNearMFlip = false;
				string dummy;
				// Bit 1 of FlashCntr flips every two ticks, so the button blinks with a four-tick
				// period while either motor is manual.
				if(TelCon.AlMotorMan || TelCon.AzMotorMan)
				{
					BTResetBlinky.Enabled = true;
					BTResetBlinky.Text = "Motor(s) in Blinky";
					BTResetBlinky.Visible = true;
					if((FlashCntr & 2) != 0) BTResetBlinky.BackColor = MyUtils.MyUtil.MakeBrighter(this.BTSetColors.BackColor);
					else BTResetBlinky.BackColor = this.BTSetColors.BackColor;
				}
				else
				{
					BTResetBlinky.Text = "Motors Automatic";
					BTResetBlinky.Enabled = false;
				}
				// Each direction button lights while its key flag or motion flag is set.
				if(TelCon.KUp || TelCon.Up) this.ButUpZ.BackColor = MyUtils.MyUtil.MakeBrighter(this.BTSetColors.BackColor);
				else this.ButUpZ.BackColor = this.BTSetColors.BackColor;
				if(TelCon.KDown || TelCon.Down) this.ButDown.BackColor = MyUtils.MyUtil.MakeBrighter(this.BTSetColors.BackColor);
				else this.ButDown.BackColor = this.BTSetColors.BackColor;
				if(TelCon.KLeft || TelCon.CCW) this.ButCCW.BackColor = MyUtils.MyUtil.MakeBrighter(this.BTSetColors.BackColor);
				else this.ButCCW.BackColor = this.BTSetColors.BackColor;
				if(TelCon.KRight || TelCon.CW) this.ButCW.BackColor = MyUtils.MyUtil.MakeBrighter(this.BTSetColors.BackColor);
				else this.ButCW.BackColor = this.BTSetColors.BackColor;
				if(TelCon.scGuiding || ((TelCon.scXBits & CNST.XBITS_GUIDEMODE) != 0))
				{
					btGuide.BackColor = MyUtils.MyUtil.MakeBrighter(this.BTSetColors.BackColor);
				}
				else
				{
					btGuide.BackColor = this.BTSetColors.BackColor;
				}
				// Controller mode comes from status bits: guide mode wins over pan, and slew is
				// the default.
				if((TelCon.scXBits & CNST.XBITS_GUIDEMODE) != 0)
				{
					TelCon.CntrlrMode = CNST.GUIDEMODE;
					TBCMode.Text = "GUIDE";
				}
				else
				{
					if((TelCon.scKeyBits & CNST.P_I_P_MODE_BIT) != 0)
					{
						TelCon.CntrlrMode = CNST.PANMODE;
						TBCMode.Text = "PAN";
					}
					else
					{
						TelCon.CntrlrMode = CNST.SLEWMODE;
						TBCMode.Text = "SLEW";
					}
				}
				
				// Azimuth slow buttons turn red at a limit flag. They turn orange within a margin
				// of the configured angle, where the InLimitAz counters count ticks and are zeroed
				// outside it. The margin is AzMotTicksPerRev / 43200 ticks, so 1 tick at 43200
				// ticks per rev. The normal colour is copied from ButCW, already set earlier this
				// tick.
				if(TelCon.LimitMinusAz)
				{
					this.ButCCWSlw.BackColor = Color.FromArgb(255,0,0);
				}
				else
				{
					if(TelCon.AzMotEncRaw <= cfg.LimitAnglePrimaryCCW + cfg.AzMotTicksPerRev * (1.0 / 43200.0))
					{
						TelCon.InLimitAzTimerMinus++;
						this.ButCCWSlw.BackColor = Color.Orange;
					}
					else
					{
						TelCon.InLimitAzTimerMinus = 0;
						this.ButCCWSlw.BackColor = this.ButCW.BackColor;
					}
				}
				if(TelCon.LimitPlusAz)
				{
					this.ButCWSlw.BackColor = Color.FromArgb(255,0,0);
				}
				else
				{
					if(TelCon.AzMotEncRaw >= cfg.LimitAnglePrimaryCW - cfg.AzMotTicksPerRev * (1.0 / 43200.0))
					{
						TelCon.InLimitAzTimerPlus++;
						this.ButCWSlw.BackColor = Color.Orange;
					}
					else
					{
						TelCon.InLimitAzTimerPlus = 0;
						this.ButCWSlw.BackColor = this.ButCW.BackColor;
					}
				}
				// With AltOpposite set and REVERSEDIRECTIONS clear, the plus limit marks the down
				// button. With both set, or AltOpposite clear, the minus limit marks down and plus
				// marks up.
				if(TelCon.AltOpposite)
				{
					if((cfg.Option3Bits & CNST.REVERSEDIRECTIONS) == 0)
					{
						if(TelCon.LimitPlusAl) this.ButDwnSlw.BackColor = Color.FromArgb(255,0,0);
						else this.ButDwnSlw.BackColor = this.ButDown.BackColor;//original...
						if(TelCon.LimitMinusAl) this.ButUpSlw.BackColor = Color.FromArgb(255,0,0);
						else this.ButUpSlw.BackColor = this.ButUpZ.BackColor;
					}
					else
					{
						if(TelCon.LimitMinusAl) this.ButDwnSlw.BackColor = Color.FromArgb(255,0,0);
						else this.ButDwnSlw.BackColor = this.ButDown.BackColor;
						if(TelCon.LimitPlusAl) this.ButUpSlw.BackColor = Color.FromArgb(255,0,0);
						else this.ButUpSlw.BackColor = this.ButUpZ.BackColor;
					}
				}
				else//normal
				{
					if(TelCon.LimitMinusAl) this.ButDwnSlw.BackColor = Color.FromArgb(255,0,0);
					else this.ButDwnSlw.BackColor = this.ButDown.BackColor;
					if(TelCon.LimitPlusAl) this.ButUpSlw.BackColor = Color.FromArgb(255,0,0);
					else this.ButUpSlw.BackColor = this.ButUpZ.BackColor;
				}
				// A mode change plays its sound, except on the first pass, so the initial mode is
				// not announced.
				if(LCntrlrMode != TelCon.CntrlrMode)
				{
					LCntrlrMode = TelCon.CntrlrMode;
					if(!first)
					{
						if((cfg.OptionBits & CNST.NOMP3S) == 0)//also nomp3s
						{
							if(TelCon.CntrlrMode == CNST.SLEWMODE)//doit
								MyUtils.MyUtil.PlaySound(CNST.SoundFilePath + "Slew.wav");//doit
							else if(TelCon.CntrlrMode == CNST.PANMODE)//doit
								MyUtils.MyUtil.PlaySound(CNST.SoundFilePath + "Pan.wav");//doit
							else if(TelCon.CntrlrMode == CNST.GUIDEMODE)//doit
								MyUtils.MyUtil.PlaySound(CNST.SoundFilePath + "Guide.wav");//doit
						}
					}
				}

				// The tracking button label goes in this order: tracking (or "Slewing" if an axis
				// slews), slewing, then blind or start-up tracking before init and unless Stop was
				// pressed, else "Start". Only the last case resets the fore colour.
				if(TelCon.Tracking)
				{
					if(TelCon.SlewingAz || TelCon.SlewingAl) dummy = "Slewing";
					else dummy = "Tracking";
					this.ButTracking.BackColor = MyUtils.MyUtil.MakeBrighter(this.BTSetColors.BackColor);
				}
				else if(TelCon.SlewingAz || TelCon.SlewingAl)
				{
					this.ButTracking.BackColor = MyUtils.MyUtil.MakeBrighter(this.BTSetColors.BackColor);
					dummy = "Slewing";
				}
				else if((((cfg.OptionBits & CNST.USEBLIND) != 0) || TelCon.BlindTracking) && 
					(!TelCon.ScopeInitialized) && (!TelCon.StopPushed))//this so press blind then stop
				{
					this.ButTracking.BackColor = MyUtils.MyUtil.MakeBrighter(this.BTSetColors.BackColor);
					if(TelCon.BlindTracking)
						dummy = "BlindTrkg";
					else
						dummy = "StrtUpTrkg";
				}
				else
				{
					this.ButTracking.ForeColor = this.BTSetColors.ForeColor;
					this.ButTracking.BackColor = this.BTSetColors.BackColor;
					dummy = "Start";
				}
				// Text is written only when the new string differs from the cached copy, so
				// unchanged boxes are not redrawn.
				if(dummy != ButTrackingCopy)
				{
					ButTrackingCopy = dummy;
					this.ButTracking.Text = dummy;
				}
				TCnt++;
				dummy = "Ra=" + MyUtils.ToStrings.Rads2Timedp(TelCon.CurRaReal,0);
				if(TBRACopy != dummy)
				{
					TBRA.Text = dummy;
					TBRACopy = dummy;
				}
				double rms = 0,maxres = 0,piav = 0,pianti = 0;
				string instr,outstr;
				// Calibration count and errors come from TelCon.PointXP when DONT_USE_POINTXP_DLL
				// is set, otherwise from pxpW.PointXP.
				if((cfg.Option2Bits & CNST.DONT_USE_POINTXP_DLL) > 0)
				{
					i = TelCon.PointXP.NumCalPoints;
					TelCon.PointXP.GetErrors(ref maxres,ref rms,ref pianti,ref piav);
					outstr = " RMS=" + MyUtils.ToStrings.Rads2Degs(rms,0);
					instr = " Peak=" + MyUtils.ToStrings.Rads2Degs(maxres,0);
				}
				else
				{
					i = TelCon.pxpW.PointXP.NumCalStars;
					outstr = "RMS=" + MyUtils.ToStrings.Rads2Degs(TelCon.pxpW.PointXP.RMSErrorRad,0);
					instr = "Peak=" + MyUtils.ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MaxErrorRad,0);
				}
				dummy = "PointXP " + i.ToString() + " CalPoints.\n" + outstr + "\n" + instr;
				BTPointXP.Text = dummy;
				// The exception count is appended only when above one.
				if(TelCon.PointXP.PXPExceptions > 1)
				{
					BTPointXP.Text += " E=" + TelCon.PointXP.PXPExceptions.ToString();
				}
				if(TelCon.InFuzzy(TelCon.CurHr,false)) this.TBRA.BackColor = Color.Aquamarine;
				else this.TBRA.BackColor = this.TBDecZ.BackColor;
				// Hour angle is 2π − CurHr, and values above π are wrapped negative. CurHr 0.5
				// gives 5.783, over π, so −0.5. CurHr 4 gives 2.283 and stays.
				double temphr = TelCon.CurHr;
				double HrAng = MyUtils.CNST.TWOPI - temphr;
				if(HrAng > MyUtils.CNST.TWOPI / 2) HrAng -= MyUtils.CNST.TWOPI;

				// The hour-angle box colour follows AltOpposite, but is skipped in all-red mode so
				// the red scheme stays.
				if(!TelCon.AllRed)
				{
					if(TelCon.AltOpposite)
						TBHrAng.BackColor = Color.LightBlue;//RIGHT ON
					else
						TBHrAng.BackColor = Color.LightGreen;//RIGHT
				}

				dummy = "HrAng=" + Rads2Time(HrAng);
				if(TBHrAngCopy != dummy)
				{
					TBHrAng.Text = dummy;
					TBHrAngCopy = dummy;
				}
				dummy = "Dec=" + Rads2Degs(TelCon.CurDeReal);
				if(dummy != TBDecZCopy)
				{
					TBDecZ.Text = dummy;
					TBDecZCopy = dummy;
				}
				if(TelCon.AltOpposite) dummy = "SAxis=(" + Rads2Degs(TelCon.CurrentAl) + ")";
				else dummy = "SAxis=" + Rads2Degs(TelCon.CurrentAl);
				if(dummy != TBAlAngCopy)
				{
					TBAlAng.Text = dummy;
					TBAlAngCopy = dummy;
				}
				dummy = "PAxis=" + Rads2Degs(TelCon.CurrentAz);
				if(TBAzAngCopy != dummy)
				{
					TBAzAng.Text = dummy;
					TBAzAngCopy = dummy;
				}
				TBScopeAz.Text = "ScopeAz=" + Rads2Degs(TelCon.ScopeAz);
				TBScopeAl.Text = "ScopeAl=" + Rads2Degs(TelCon.ScopeAl);
				// With a brushless controller, the position error in motor ticks is turned into
				// radians (ticks / ticks per rev × 2π) and subtracted from the axis error. For
				// example, 100 ticks at 1,000,000 per rev is about 0.000628 rad. The azimuth pass
				// zeroes estimateterr because the variable is reused.
				double estimateterr = 0;
				if(TelCon.scBrushlessController) estimateterr = (TelCon.BLPositionErrorAl / (double)(cfg.AlMotTicksPerRev)) * MyUtils.CNST.TWOPI;
				LogErrorAl = TelCon.GAlError - estimateterr;
				dummy = "SAxisErr=" + MyUtils.ToStrings.Rads2Degsdp(LogErrorAl,0);
				if(TBAlError.Text != dummy)
				{
					TBAlError.Text = dummy;
					TBAlErrorCopy = dummy;
				}
				if(TelCon.scBrushlessController) estimateterr = (TelCon.BLPositionErrorAz / (double)(cfg.AzMotTicksPerRev)) * MyUtils.CNST.TWOPI;
				else estimateterr = 0;
				LogErrorAz = TelCon.GAzError - estimateterr;
				dummy = "PAxisErr=" + MyUtils.ToStrings.Rads2Degsdp(LogErrorAz,0);
				if(TBAzError.Text != dummy)
				{
					TBAzError.Text = dummy;
					TBAzErrorCopy = dummy;
				}
				dummy = "ScpLat " + Rads2Degs(TelCon.ScopeLatitude);
				if(TBScopeLatitudeCopy != dummy)
				{
					TBScopeLatitude.Text = dummy;
					TBScopeLatitudeCopy = dummy;
				}
				dummy = "ScpLong " + Rads2Degs(TelCon.ScopeLongitude);
				if(TBScopeLongitudeCopy != dummy)
				{
					TBScopeLongitude.Text = dummy;
					TBScopeLongitudeCopy = dummy;
				}
				dummy = "ParAng=" + MyUtils.ToStrings.Rads2Degsdp(TelCon.ParAngle,0);
				if(tbFocusPositionCopy != dummy)
				{
					tbFocusPositionCopy = dummy;
					tbFocusPosition.Text = dummy;
				}
				// When LogSatTrack is on, one CSV row is appended per tick. RA, Dec, both axis
				// errors and scope Az/Al are converted from radians to degrees (× 57.2958), and
				// the two rates are written as-is. File errors are swallowed.
				if(TelCon.LogSatTrack == true)
				{
					try
					{
						StreamWriter sw = File.AppendText(CNST.DataPathLogActions + "TrackingInfo.csv");

						sw.WriteLine((TelCon.CurRa * 57.29577951308).ToString() + ","
							+ (TelCon.CurDec * 57.29577951308).ToString() + ","
							+ (TelCon.GAzError * 57.29577951308).ToString() + ","
							+ (TelCon.GAlError * 57.29577951308).ToString() + ","
							+ (TelCon.GAzRate).ToString() + ","
							+ (TelCon.GAlRate).ToString() + ","

						 	+ (TelCon.ScopeAz * 57.29577951308).ToString() + ","
							+  (TelCon.ScopeAl * 57.29577951308).ToString());
						sw.Close();
					}
					catch{}
				}
				// Park is enabled only when not parked, and GEM flip only when AlignmentMode is 2.
				if(TelCon.Parked)
				{
					btPark.Enabled = false;
				}
				else
				{
					btPark.Enabled = true;
				}
				if(cfg.AlignmentMode == 2)
				{
					BTDoGEMFlip.Enabled = true;
				}
				else
				{
					BTDoGEMFlip.Enabled = false;
				}
				PolarAlign2.Enabled = true;
				TBMoveAl2.Enabled = true;
				TBMoveAz2.Enabled = true;
				// Pointing hints need more than one calibration star. Each error's sign picks the
				// direction word, and its magnitude is shown.
				i = TelCon.pxpW.PointXP.NumCalStars;
				if((cfg.Option2Bits & CNST.DONT_USE_POINTXP_DLL) > 0) i = TelCon.PointXP.NumCalPoints;
				if(i > 1)
				{
					string t1,t2;
					if((cfg.Option2Bits & CNST.DONT_USE_POINTXP_DLL) > 0)
					{
						if(TelCon.PointXP.ErrorNorth >= 0) t1 = "Move Up " + MyUtils.ToStrings.Rads2Degs(TelCon.PointXP.ErrorNorth,0);
						else t1 = "Move Down " + MyUtils.ToStrings.Rads2Degs(System.Math.Abs(TelCon.PointXP.ErrorNorth),0);
						if(TelCon.PointXP.ErrorWest >= 0) t2 = "Move Right " + MyUtils.ToStrings.Rads2Degs(TelCon.PointXP.ErrorWest,0);
						else t2 = "Move Left " + MyUtils.ToStrings.Rads2Degs(System.Math.Abs(TelCon.PointXP.ErrorWest),0);
					}
					else
					{
						if(TelCon.pxpW.PointXP.ErrorNorth >= 0) t1 = "Move Up " + MyUtils.ToStrings.Rads2Degs(TelCon.pxpW.PointXP.ErrorNorth,0);
						else t1 = "Move Down " + MyUtils.ToStrings.Rads2Degs(System.Math.Abs(TelCon.pxpW.PointXP.ErrorNorth),0);
						if(TelCon.pxpW.PointXP.ErrorWest >= 0) t2 = "Move Right " + MyUtils.ToStrings.Rads2Degs(TelCon.pxpW.PointXP.ErrorWest,0);
						else t2 = "Move Left " + MyUtils.ToStrings.Rads2Degs(System.Math.Abs(TelCon.pxpW.PointXP.ErrorWest),0);
					}
					TBMoveAl2.Text = t1;
					TBMoveAz2.Text = t2;
				}
				else
				{
					TBMoveAl2.Text = "Add Stars: find AlOffset";
					TBMoveAz2.Text = "Add Stars: find AzOffset";
				}
				// first is cleared after a complete pass, which enables mode-change sounds.
				first = false;
			}
			catch
			{
                // Any exception ends this tick's display update, logged only with debug output on.
                // The next tick runs the whole block again.
                if ((cfg.OptionBits & CNST.DEBUG_OUTPUT) != 0)
                {
                    MyUtils.MyUtil.AddDebugLine("Exception in CymeRaWin Timer ");
                }
			}
			
		}

	}
}
