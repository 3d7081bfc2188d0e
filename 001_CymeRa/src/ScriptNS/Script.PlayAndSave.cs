/*
 * Runs the script window: play, pause and stop, loading and saving script text, buttons that add
 * commands built from the telescope's current position, and the pan routine that drives both
 * motors toward a target. Script lines live in SLines, which holds 2048 entries. WindowToLines and
 * LinesToWindow move text between the text box and that array, and LinesChanged marks the array as
 * altered. PlayItSam resets the run state and sets ScriptRunning with LinePtr at zero. PanTo keeps
 * state across calls: the first call sets the motor goals, and later calls test for arrival and
 * then advance LinePtr.
 */
namespace ScriptNS
{
	using System;
	using System.Threading;
	using MyUtils;
	using MyClipboard=MyUtils.MyClipboard;
	using System.Drawing;
	using System.Windows.Forms;
	using System.IO;
	using Microsoft.Win32;
	using ConfigCntrl;
	using System.Runtime.Serialization.Formatters.Binary;




	public partial class Script : System.Windows.Forms.Form
	{
		// ------------------------------------------------------------------------------------------

		private void TBUnPause_Click(object sender, System.EventArgs e)
		{
			// UnPauseIt is set along with clearing ScriptPaused, and focus goes back to the script
			// box.
			ScriptPaused = false;
			UnPauseIt = true;
			TBScriptFile.Focus();
		}

		// ------------------------------------------------------------------------------------------

		private void BTPlay_Click(object sender, System.EventArgs e)
		{
			PlayItSam();
		}

		void	PlayItSam()
		{
			// The result of copying the box into SLines decides the starting file number: 0 when
			// WindowToLines returns true, -1 otherwise.
			if(WindowToLines())
				FitsFileNumber = 0;
			else
				FitsFileNumber = -1;
			LinesToWindow();
			// In noalt mode the count of existing points comes from PointXP.NumCalPoints instead
			// of the pxpW star count.
			int NumCalStars = mTelCon.pxpW.PointXP.NumCalStars;
			if((cfg.Option2Bits & (int)Option2Vals.noalt) > 0)	// no calstars in noalt mode.
				NumCalStars = mTelCon.PointXP.NumCalPoints;

			// Only a match that starts at character index 2 or later counts, because the test is
			// IndexOf greater than 1.
			if(TBScriptFile.Text.ToLower().IndexOf("platesolve")>1)
			{
				if (NumCalStars > 0)
				{
					if (MyUtil.YesNo ( "You already have calibration points.  Do you want to clear them before continuing?", "You already have calpoints", 0, mTelCon.AllRed, false))
					{
						mTelCon.ClearAllPXPPoints();
					}
				}
			}

			// MyEnter is refreshed from mTelCon.KEnter at every start.
			MyEnter = mTelCon.KEnter;
			TotalRelRa = TotalRelDe = 0;
			ScriptPaused = false;
			BTPause.Text = "Pause";
			TotalRelRa = TotalRelDe = 0;
			ScriptRunning = true;
			TBScriptFile.ReadOnly = true;

			TBScriptFile.Focus();
			// Playback always restarts at the first line, and NoOfCommands is counted once here as
			// the upper limit that PanTo checks before moving LinePtr forward.
			LinePtr = 0;
			WriteScriptLog("");
			WriteScriptLog("*********************Starting to play the script!****************");
			NoOfCommands = HowManyCommands();

		}

		void PanToAltAz( double az, double al, double speed, bool Rel)
		{
			TelControlns.Coordinates Target = new TelControlns.Coordinates();
			// The latitude is turned from degrees to radians with pi/180. The local sidereal time
			// is then added to the HrAz result, and the sum is brought down below 2π before
			// panning.
			mTelCon.Altaz2Radec(al, az, cfg.SiteLatitude*0.01745329251994, Target);
			Target.HrAz += mTelCon.LocalSiderealTime;
			while(Target.HrAz > 2*TelControlns.TelControl.pi)
				Target.HrAz -= 2*TelControlns.TelControl.pi;
			PanTo(Target.HrAz, Target.DecAlt, speed, Rel);
		}
		void PanTo(double ra, double de, double speed, bool Rel)
		{
			// pra and pde keep the last requested target on every call, whether this call starts
			// the move or only checks it.
			pra = ra;
			pde = de;

			// The first call (IsNotFirstPanLoop false) plans the move and starts the motors; every
			// later call runs the arrival test in the else branch.
			if(!IsNotFirstPanLoop)
			{
				pnLpCtr = 0;
				TelControlns.Coordinates Destination = new TelControlns.Coordinates();
				TelControlns.Coordinates CurAltAz = new TelControlns.Coordinates();
				Destination.HrAz = ra;
				Destination.DecAlt = de;
				CurAltAz.HrAz = (double)CurRa; ;
				CurAltAz.DecAlt = (double)CurDec;

				mTelCon.RealRADecGoal.DecAlt = de;
				mTelCon.RealRADecGoal.HrAz = ra;

				// The distance is in radians, so multiplying by 180/π and dividing by the
				// degrees-per-second speed gives seconds. For example, 0.1745 rad (10°) at 2 deg/s
				// gives 5 s.
				double Distance = mTelCon.Distance(CurAltAz, Destination);

				double ETASecs = Distance * 57.29577951308/speed;

				// Lead the destination by the travel time so the pan ends where the target will be.

				double SecsPerDay = 60*60*24;
				// Seconds are turned into the sky's rotation angle as secs/86400·2π, so 5 s gives
				// about 3.64e-4 rad. A zero, negative or NaN ETA fails the test and gives no lead.
				double EtaRads = (ETASecs > 0 && !double.IsInfinity(ETASecs)) ? ETASecs/SecsPerDay * TelControlns.TelControl.twopi : 0;
				// The led RA is wrapped back into range by adding 2π when the subtraction goes
				// below zero.
				double SmNum = ra - EtaRads;
				if(SmNum < 0)
					SmNum += 2*MyUtil.pi;		// OverFlow
	

				Destination.HrAz = SmNum;
				// The distance and ETA are worked out again for the led target, and these values
				// set the axis speeds further down.
				Distance = mTelCon.Distance(CurAltAz, Destination);

				ETASecs = Distance * 57.29577951308/speed;


				// Lets do some timing here....
				long Dif = DateTime.Now.Ticks;

				// Lets add the other slew overhead
				mTelCon.HrDec2AltAz(CurRa, CurDec, CurAltAz, true);		// Returns cur alt/az
				// Both calls overwrite CurAltAz and Destination with azimuth and altitude, so the
				// differences below are in motor-axis angles and not in RA/Dec.
				mTelCon.HrDec2AltAz(SmNum, de, Destination, true); //This call returns the final Az/Alt
				// At southern latitudes every negative altitude is moved up by 2π. In the north
				// only values below -π are moved, so the two sites compare on different ranges.
				if(cfg.SiteLatitude < 0)
				{
					if(CurAltAz.DecAlt < 0)
						CurAltAz.DecAlt += 2*MyUtil.pi;
					if(Destination.DecAlt < 0)
						Destination.DecAlt += 2*MyUtil.pi;
				}
				else
				{
					if(CurAltAz.DecAlt < -MyUtil.pi)
						CurAltAz.DecAlt += 2*MyUtil.pi;
					if(Destination.DecAlt < -MyUtil.pi)
						Destination.DecAlt += 2*MyUtil.pi;

				}
					
				Dif = DateTime.Now.Ticks - Dif;
				if(Dif >= 0)
					Dif++;


				double AzDif = Destination.HrAz - CurAltAz.HrAz;
				double AlDif = Destination.DecAlt - CurAltAz.DecAlt;

				// Each difference is folded to the short way around. For example, Dest 6.0 and Cur
				// 0.2 give 5.8, which becomes -(2π-5.8) ≈ -0.483. The 2π adder is then added to
				// the current angle in the arrival test so it can be compared with GoalCheck.
				if(AzDif > TelControlns.TelControl.pi)
				{
					LocationAdderForCrossingRa = TelControlns.TelControl.twopi;
					AzDif = -(TelControlns.TelControl.twopi - AzDif);
				}
				else if( AzDif < -TelControlns.TelControl.pi)
				{
					LocationAdderForCrossingRa = -TelControlns.TelControl.twopi;
					AzDif = (TelControlns.TelControl.twopi + AzDif);
				}		
				else
					LocationAdderForCrossingRa = 0.0;
		
				if(AlDif > TelControlns.TelControl.pi)
				{
					LocationAdderForCrossingDec = TelControlns.TelControl.twopi;
					AlDif = -(TelControlns.TelControl.twopi - AlDif);
				}
				else if( AlDif < -TelControlns.TelControl.pi)
				{
					LocationAdderForCrossingDec = -TelControlns.TelControl.twopi;
					AlDif = (TelControlns.TelControl.twopi + AlDif);
				}		
				else
					LocationAdderForCrossingDec = 0.0;


			

				if(cfg.SiteLatitude < 0)
				{
					// The altitude difference changes sign at southern latitudes to match the
					// altitude ranges chosen above.
					AlDif = 0-AlDif;
				}



				// Arrival is tested on the axis with the larger move, and a tie goes to the
				// primary (azimuth) axis.
				if(Math.Abs(AzDif) >= Math.Abs(AlDif))
					UsePrimAxis = true;
				else
					UsePrimAxis = false;

				if(UsePrimAxis)
				{
					if(AzDif < 0 )
						NegGoal = true;
					else
						NegGoal = false;
				}
				else
				{
					if(AlDif < 0)
						NegGoal = true;
					else
						NegGoal = false;
					// At southern latitudes the altitude direction is flipped a second time,
					// because AlDif was already negated above.
					if(cfg.SiteLatitude < 0)
						NegGoal = !NegGoal;
				}

				// GoalCheck is the destination angle in radians on the chosen axis. It does not
				// include the extension added below, so the test is passed before the motors reach
				// their extended goal.
				if(UsePrimAxis)
					GoalCheck = Destination.HrAz;
				else
					GoalCheck= Destination.DecAlt;

				// scScriptPanning stays true until a pan that is not extended arrives, or until a
				// stop, clear or paste.
				mTelCon.scScriptPanning = true;

				// Each axis gets its own speed so both cover their difference in ETASecs and
				// arrive together. When ETASecs is zero or not finite, the pan speed is used
				// directly.
				double AzDiffDegPerSec = (ETASecs > 0 && !double.IsInfinity(ETASecs)) ? Math.Abs((AzDif*57.29577951308)/ETASecs) : Math.Abs(speed);
				double AzTicksPerSec, AlTicksPerSec;
				AzTicksPerSec = MyUtil.DegsPerSec2MotorSpeed(AzDiffDegPerSec, mTelCon.AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri);

				double AlDiffDegPerSec = (ETASecs > 0 && !double.IsInfinity(ETASecs)) ? Math.Abs((AlDif*57.29577951308)/ETASecs) : Math.Abs(speed);
				AlTicksPerSec = MyUtil.DegsPerSec2MotorSpeed(AlDiffDegPerSec, mTelCon.AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec);			 


				// Extend the goal a little past the mark: a lot when another pan follows,
				// only a touch otherwise.


				if(LinePtr < (TBScriptFile.Lines.Length - 1))
				{
					// The next line is read from the text box, not from SLines, after trimming
					// spaces, semicolons and tabs. Because only the prefix is matched, PanRel and
					// PanToAnchor also count as a following pan.
					string NextL = TBScriptFile.Lines[LinePtr+1];
					char [] rem = " ;\t".ToCharArray(0, 3);
					NextL = NextL.Trim(rem);
					NextL = NextL.ToLower();
					if(NextL.StartsWith("pan"))
					{
						// The extension is added after the speeds are set, so it only lengthens
						// the goal. 0.01745·speed radians is "speed" degrees: at speed 2 that is
						// 2°, while the small case below gives 0.02°.
						if(AzDif < 0)
							AzDif -= 0.01745329251994 *  speed;
						else
							AzDif += 0.01745329251994 *  speed;
			
						if(AlDif < 0)
							AlDif -= 0.01745329251994 *  speed;
						else
							AlDif += 0.01745329251994 *  speed;
						// Extended tells the arrival branch to leave scScriptPanning set and the
						// setpoint alone, so the next pan can carry on without a stop.
						Extended = true;
					}
					else
					{
						if(AzDif < 0)
							AzDif -= 0.0001745329251994 *  speed;
						else
							AzDif += 0.0001745329251994 *  speed;

						if(AlDif < 0)
							AlDif -= 0.0001745329251994 *  speed;
						else
							AlDif += 0.0001745329251994 *  speed;
						Extended = false;

					}
			
				}
				else
					Extended = false;

				double AlMot = mTelCon.CurrentAl;
				if(mTelCon.AltOpposite)
				{
				}
			 

				// Do directly, not with the bullshit.
				AlDif = AlDif/(2*TelControlns.TelControl.pi) * mTelCon.AlMotorTicksPerRev;

				// Radians become encoder ticks as dif/2π·ticksPerRev. For example, π/2 with
				// 1,000,000 ticks per revolution gives 250,000 ticks, added to the current encoder
				// position.
				AlGoalTicks = mTelCon.scAlMotEncLoc + AlDif;

				AzDif = AzDif/(2*TelControlns.TelControl.pi) * mTelCon.AzMotorTicksPerRev;

				AzGoalTicks = mTelCon.scAzMotEncLoc + AzDif;


				// The location and speed for each axis are stored before its Move flag is set.
				mTelCon.scMoveAzLocation = AzGoalTicks;
				mTelCon.scAzMotSpeed = AzTicksPerSec;
				mTelCon.MoveAzMot = true;

				mTelCon.scMoveAlLocation = AlGoalTicks;
				mTelCon.scAlMotSpeed = AlTicksPerSec;
				mTelCon.MoveAlMot = true;

				// After this point, calls go to the arrival test until the goal is reached or the
				// script is stopped or cleared.
				IsNotFirstPanLoop = true;


			}
			else
			{
				// pnLpCtr counts arrival checks. Once it passes one million it drops back to
				// 100000 so it never overflows.
				pnLpCtr++;
				if(pnLpCtr > 1000000)
					pnLpCtr = 100000;


					bool GoalPos;

				if(UsePrimAxis)		// Test here for Goal primaxis position.
				{
					// The crossing adder from the planning step is added so the current angle
					// lines up with GoalCheck when the move wraps through zero.
					double CurrentQQQ = LocationAdderForCrossingRa + mTelCon.CurrentAz;

					if(NegGoal)
						GoalPos = (CurrentQQQ < GoalCheck);	// Primary Axis move.
					else
						GoalPos = (CurrentQQQ > GoalCheck);	// Primary Axis move.

					//See if we've passed the go and move on.
					//Allow for slow motion and for some error on timing etc.
					if(!GoalPos)
					{

						// Being within 100 encoder ticks of the axis goal also counts as arrival,
						// which covers slow moves that stop just short of the angle test.
						if(Math.Abs(mTelCon.scAzMotEncLoc - AzGoalTicks)<100)
							GoalPos = true;
						
					}



				}
				else
				{
					double CurrentQQQ = LocationAdderForCrossingDec + mTelCon.CurrentAl;

					if(NegGoal)
						GoalPos = (CurrentQQQ < GoalCheck);
					else
						GoalPos = (CurrentQQQ > GoalCheck);



					if(!GoalPos)
					{
						if(Math.Abs(mTelCon.scAlMotEncLoc - AlGoalTicks)<100)
							GoalPos = true;
						
					}

				}
	
				// On arrival the state is reset for the next pan command. LinePtr moves on while
				// it is below NoOfCommands; otherwise Rewind is called.
				if(GoalPos)
				{
					DoingPanRel = false;

					IsNotFirstPanLoop = false;

					if(LinePtr < NoOfCommands)
						LinePtr++;
					else
						Rewind();

				
					if(!Extended)
					{
						mTelCon.scScriptPanning = false;
					
						// Only a pan that is not extended gives up script panning and sets the
						// RA/Dec setpoint to the current position.
						mTelCon.RADecSetpoint2Here(14);

					}

				}

			}

		}

		private void BTLoadScript_Click(object sender, System.EventArgs e)
		{

			string line;

			OpenFileDialog fd = new OpenFileDialog();
			fd.InitialDirectory = CNST.DataPath;
			fd.Title = "Load a Script File:";
			fd.Filter = "Load Script Files (*.Script)|*.Script";
			fd.RestoreDirectory = true;
			if (fd.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					StreamReader sr = File.OpenText(fd.FileName);
					int x = 0;
					// At most 2048 lines are stored, and any further lines are read and dropped.
					// The remaining slots are blanked so no text from an earlier script is left,
					// and the box itself is refreshed from LinesChanged rather than here.
					PastedOrLoaded = PastOrLoadStart;
					while((line = sr.ReadLine()) != null)
					{
						if(x<2048)
						{
							SLines[x++] = line;
						}
					}
					sr.Close();
					PastedOrLoaded = PastOrLoadStart;
					for(;x< 2048; x++)
						SLines[x] = "";
					LinesChanged = true;
				}
				catch
				{
					MyUtil.MessageBoxShow("Script Load File Failed", "", 8);
				}
			}
		}

		/// <summary>
		/// Works like the load button but takes a path directly, returns false after showing an
		/// error, and on success pushes the lines into the box and pumps pending window messages.
		/// </summary>
		bool LoadScript(string fn)
		{
			try
			{
				string line;

				StreamReader sr = File.OpenText(fn);
				int x = 0;
				while((line = sr.ReadLine()) != null)
				{
					if(x<2048)
					{
						SLines[x++] = line;
					}
				}
				sr.Close();
				for(;x< 2048; x++)
					SLines[x] = "";
				LinesChanged = true;
			}
			catch
			{
				MyUtil.MessageBoxShow("Script Load File Failed", "", 8);
				return false;
			}
			LinesToWindow();
			Application.DoEvents();
			return true;
		}
		void LoadJunk()
		{
			try
			{
				// A missing file is not an error. ClearScript runs before reading, which also
				// stops any running script and resets the setpoint, and any exception is
				// swallowed.
				if(!File.Exists(CNST.DataPath + "Junk.Script"))
				{
					return;
				}
				string line;

				StreamReader sr = File.OpenText(CNST.DataPath + "Junk.Script");
				int x = 0;
				ClearScript();
				while((line = sr.ReadLine()) != null)
				{
					if(x<2048)
					{
						SLines[x++] = line;
					}
				}
				for(;x< 2048; x++)
					SLines[x] = "";
				PastedOrLoaded = PastOrLoadStart;
				sr.Close();
				LinesChanged = true;
			}
			catch
			{
			}
		}
		void SaveJunk()
		{
			try
			{
				StreamWriter sw;

				// The box is copied into SLines only when no script is running, while the box is
				// read-only.
				if(!ScriptRunning) WindowToLines();
				sw = File.CreateText(CNST.DataPath + "Junk.Script");
				for(int x = 0; x < SLines.Length; x++)
				{
					// Writing stops at the first empty line, so any lines after a blank line are
					// not saved.
					if(SLines[x].Length < 1)
					{
						break;
					}
					sw.WriteLine(SLines[x]);
				}
				sw.Close();
			}
			catch
			{
			}
		}

		private void BTSaveScript_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.InitialDirectory = CNST.DataPath;
			fd.Title = "Save a Script File:";
			fd.Filter = "Save Script Files (*.Script)|*.Script";
			fd.RestoreDirectory = true;
			// An open dialog is used for saving, and CheckFileExists is turned off so a new name
			// can be typed. File.CreateText overwrites an existing file.
			fd.CheckFileExists = false;
			if (fd.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					StreamWriter sw;

					if(!ScriptRunning) WindowToLines();
					sw = File.CreateText(fd.FileName);
					for(int x = 0; x < SLines.Length; x++)
					{
						if(SLines[x].Length < 1)
						{
							break;
						}
						sw.WriteLine(SLines[x]);
					}
					sw.Close();
				}
				catch
				{
					MyUtil.MessageBoxShow("Script Save File Failed", "", 8);
				}
			}
		}

		private void TBScriptFile_TextChanged(object sender, System.EventArgs e)
		{
			if(PastedOrLoaded > 0)
			{
			}
		}

		int HowManyCommands()
		{
			int HMC = 0;
			for( int i = 0; i < 2048; i++)
			{
				// Only lines longer than one character are counted, so blank or one-character
				// lines in the middle make this count smaller than the index of the last line.
				if(SLines[i].Length > 1)
					HMC++;
			}

			return HMC;

		

		}

		private void BTClearScript_Click(object sender, System.EventArgs e)
		{
			if(MyUtil.YesNo("Do you really wanna clear the Script?", "ScriptClear", 0, mTelCon.AllRed, false))
			{
				ClearScript();
			}

		}

		/// <summary>
		/// Resets all run state, empties every line, and sets the RA/Dec setpoint to here with
		/// argument 15. The clear button, LoadJunk and the PointXP builder all rely on this.
		/// </summary>
		void ClearScript()
		{
			PastedOrLoaded = PastOrLoadStart;

			mTelCon.scScriptPanning = false;
			IsNotFirstPanLoop = false;
			ScriptRunning = false;
			TBScriptFile.ReadOnly = false;
			LinePtr = 0;
			for(int i = 0; i < 2048; i++)
				SLines[i] = "";
			LinesChanged = true;
			TotalRelDe = TotalRelRa = 0;
			mTelCon.RADecSetpoint2Here(15);
		}

		// ------------------------------------------------------------------------------------------

		private void BTStop_Click(object sender, System.EventArgs e)
		{
			StopScript();
		}

		/// <summary>
		/// Unlike ClearScript, the script lines are kept, so playing again starts from the first
		/// line of the same script.
		/// </summary>
		void StopScript()
		{
			mTelCon.scScriptPanning = false;
			IsNotFirstPanLoop = false;
			ScriptRunning = false;
			TBScriptFile.ReadOnly = false;
			ScriptPaused = false;
			Pause = false;
			TotalRelDe = TotalRelRa = 0;
			LinePtr = 0;
			mTelCon.RADecSetpoint2Here(16);
		}

		// ------------------------------------------------------------------------------------------

		private void BTAddSlew_Click(object sender, System.EventArgs e)
		{
		  // ClickedRA and ClickedDec become the reference for the next movement check and for
		  // PanRel offsets.
		  if(!TelescopeMoved())
			  return;
			ClickedRA = CurRa;
			ClickedDec = CurDec;
			AddLineToLines("Slew " + ToStrings.Rads2Time(CurRa, 0) + " " + ToStrings.Rads2Degs(CurDec, 0));
		}

		private void BTAddPan_Click(object sender, System.EventArgs e)
		{
			if(!TelescopeMoved())
				return;
		
			// Get the speed
			string Speed = GetSpeedString();
			if(Speed == "")
				return;

			ClickedRA = CurRa;
			ClickedDec = CurDec;
			// this.Speed was set by GetSpeedString, so LastSpeed becomes the default offered the
			// next time.
			LastSpeed = this.Speed;

			AddLineToLines("Pan " + ToStrings.Rads2Time(CurRa, 0) + " " + ToStrings.Rads2Degs(CurDec, 0) + " " + Speed);
		}

		private void BTAddAnchor_Click(object sender, System.EventArgs e)
		{
			UpdateAnchor();
			ClickedRA = CurRa;
			ClickedDec = CurDec;	
			AddLineToLines("Anchor");
		}

		private void BTAddPause_Click(object sender, System.EventArgs e)
		{
			AddLineToLines("Pause");
		}

		private void BTAddLoop_Click(object sender, System.EventArgs e)
		{
			AddLineToLines("Loop");
		}

		private void BTAddWait_Click(object sender, System.EventArgs e)
		{
			string SWait = "";
			SWait = MyUtil.GetString(LastWait.ToString(), "Enter the Wait Time in Seconds...", mTelCon.AllRed);
			if(SWait == "")
				return;
			double Wait;
			try
			{
				Wait = MyUtil.MyConvertToDouble(SWait);
			}
			catch
			{
				return;
			}
			// Only waits from 0 up to but not including 1000 seconds are added, rounded to two
			// decimals; a value that does not parse adds nothing.
			if((Wait < 1000)&&(Wait >= 0))
			{
				LastWait = Wait;
				AddLineToLines("Wait " + Math.Round(Wait,2));
			}
		}

		bool TelescopeMoved()
		{
			bool InMotion = false;
			// Either axis moving by more than thold radians counts as motion; otherwise the user
			// is asked whether to go on anyway.
			if(Math.Abs((ClickedRA -CurRa)) > thold)
				InMotion = true;
			if(Math.Abs((ClickedDec - CurDec)) > thold)
				InMotion = true;
			if(!InMotion)
			{
				if(MyUtil.YesNo("Scope Hasn't moved much, proceed with script command anyway?", "Did you forget to move the telescope?", 0, mTelCon.AllRed, false))
					InMotion = true;
			}
			return InMotion;

		}

		private void BTAddPanRel_Click(object sender, System.EventArgs e)
		{
			// Get the speed
			string Speed = GetSpeedString();
			if(Speed == "")
				return;

			// A zero sum of the clicked RA and Dec is treated as no anchor having been set yet.
			if(ClickedRA + ClickedDec == 0.0)
			{
				MyUtil.MessageBoxShow( "You must click on Anchor before adding a Pan Relative command....", "Need to Anchor the situation", 8);
				return;
			}
		
			if(!TelescopeMoved())
				return;
			
			// it's relative to anchor
			double RaGoal = CurRa - ClickedRA; 
			double DecGoal = CurDec - ClickedDec;

			AddLineToLines("PanRel " + ToStrings.Rads2Time(RaGoal, 0) + " " + ToStrings.Rads2Degs(DecGoal, 0) + " " + Speed);
			ClickedRA = CurRa;
			ClickedDec = CurDec;	

		}

		int AddLineToLines(string NewLine)
		{
			if(!ScriptRunning) WindowToLines();		// keep what was typed in the box
			int x = 0;
			for(; x < 2048; x++)
			{
				// Any slot shorter than three characters counts as free and is overwritten. When
				// all 2048 slots are full, nothing is written and 2048 is returned.
				if(SLines[x].Length < 3)
				{
					break;
				}
			}
			if(x<2048)
				SLines[x] = NewLine;
			LinesChanged = true;
			return x;
		}

		private void BTAddSound_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.InitialDirectory = CNST.DataPath;
			fd.Title = "Load a Wav File:";
			fd.Filter = "Load Wav Files (*.wav)|*.wav";
			fd.RestoreDirectory = true;
			if (fd.ShowDialog(this) == DialogResult.OK)
			{
				AddLineToLines("Sound " + fd.FileName );
			}
		}

		private void BTSlewToAnchor_Click(object sender, System.EventArgs e)
		{
			AddLineToLines("SlewToAnchor");
		}

		string GetSpeedString()
		{
			string TheSpeed, SpeedString;

			// Get the speed
			if(LastSpeedEquals)
				TheSpeed = "=";
			else
				TheSpeed = LastSpeed.ToString();

			// Returns "=" when the user keeps "=" and a previous speed exists. Otherwise it parses
			// the input, stores it in Speed and LastSpeed, and returns it as text. Empty input or
			// a parse failure returns "", which callers take as cancel.
			SpeedString = MyUtil.GetString(TheSpeed, "Enter the Pan Speed in Deg's Per Second '=' for previous", mTelCon.AllRed);
			if(SpeedString == "")
				return SpeedString;
			else
			if((SpeedString == "=")&&(LastSpeed != 0.0))
			{
				LastSpeedEquals = true;
				Speed = LastSpeed;
				TheSpeed = "=";
			}
			else
			{
				LastSpeedEquals = false;
				try
				{
					Speed = MyUtil.MyConvertToDouble(SpeedString);
				}
				catch
				{
					return "";
				}
				TheSpeed = Speed.ToString();		
				LastSpeed = this.Speed;
			}

			return TheSpeed;

		

		}

		private void BTPanToAnchor_Click(object sender, System.EventArgs e)
		{
			// Get the speed
			string Speed = GetSpeedString();
			if(Speed == "")
				return;
		
			LastSpeed = this.Speed;

			AddLineToLines("PanToAnchor " + Speed);
		}

		private void BTAddWhile_Click(object sender, System.EventArgs e)
		{
			// While is set to the slot after the newly added While line.
			While = AddLineToLines("While") + 1;
		}

		private void BTPrompt_Click(object sender, System.EventArgs e)
		{
			string Prompt = MyUtil.GetString("", "Enter the Prompt you want displayed:", mTelCon.AllRed);
			if(Prompt == "")
				return;
			AddLineToLines("Prompt " + Prompt);
		}

		private void BTSetColors_Click(object sender, System.EventArgs e)
		{
		}

		private void BTClearPaste_Click(object sender, System.EventArgs e)
		{
			// Get the script from the clipboard first
			IDataObject iData;
			iData = Clipboard.GetDataObject();

			// Determine if there is any text in the Clipboard to paste into the RichTextBox.
			if (!(iData.GetDataPresent(DataFormats.Text)))
			{
				GetStringWind.GetStringWin gs = new GetStringWind.GetStringWin("Clipboard is Empty or wrong format!", "Clipboard Problem...", mTelCon, true, mTelCon.AllRed);
			gs.ShowDialog();
			}
			else
			{
				if(MyUtil.YesNo("Do you really wanna clear, then paste a new Script?", "ScriptClearPaste", 0, mTelCon.AllRed, false))
				{
					// Performs the same reset as ClearScript but uses setpoint argument 17, then
					// loads the clipboard text into the box and copies it into SLines.
					PastedOrLoaded = PastOrLoadStart;
					mTelCon.scScriptPanning = false;
					IsNotFirstPanLoop = false;
					ScriptRunning = false;
					TBScriptFile.ReadOnly = false;
					LinePtr = 0;
					for(int i = 0; i < 2048; i++)
						SLines[i] = "";
					LinesChanged = true;
					TotalRelDe = TotalRelRa = 0;
					mTelCon.RADecSetpoint2Here(17);
					this.TBScriptFile.Text = iData.GetData(DataFormats.Text).ToString();
					WindowToLines();
					PastedOrLoaded = PastOrLoadStart;
				}
			}
		}

		// This routene will remove the decimal from the alt and az of the hor file coordintes
		void RemoveDecimalsFromHorFile(string hf)
		{
			// Reads at most 1000 "az,alt" lines, rounds azimuth to the nearest whole number and
			// altitude up, and writes them back over the same file. For example, "123.4,5.2"
			// becomes "123,6"; Math.Round rounds halves to even, so 122.5 becomes 122.
			string[] HorFile = new string[1000];
			StreamReader s = new StreamReader(hf);
			string commas = ",";
			char [] ccc = commas.ToCharArray(0, 1);
			int x = 0;
			while(true)
			{
				string Stuff = "";
				if((Stuff = s.ReadLine())== null)
					break;
				string [] Strs = Stuff.Split(ccc);
				double Az = MyUtil.MyConvertToDouble(Strs[0]);
				double Al = MyUtil.MyConvertToDouble(Strs[1]);

				Az = Math.Round(Az, 0);
				Al = Math.Ceiling(Al);
				int a1 = (int)Az;
				int a2 = (int)Al;
				HorFile[x] = a1.ToString() + "," + a2.ToString();
				x++;
				if(x>=1000)
					break;
			}
			s.Close();
			StreamWriter sw = new StreamWriter(hf);
			for(int i = 0; i < x; i++)
			{
				sw.WriteLine(HorFile[i]);
			}
			sw.Close();
		}

		private void BTMakePointXPScript_Click(object sender, System.EventArgs e)
		{
			int w3 = 5;
			int h3 = 5;
			if(!IPCam)
			if(CBUseJPG.Checked)
				FitsFileNameStr = "DefaultPS.jpg";
			else
				FitsFileNameStr = "DefaultPS.fit";
			// Numbering starts at 0 when any camera source is set and -1 when none is, and it is
			// forced to -1 unless every image is to be saved.
			if((!((mCamera == null)&&(!ACam)&&(!NCam)&&(!FileCam) &&(!httpCam) &&(!DSSCam)&&(!IPCam)))||SGPCam)
				FitsFileNumber = 0;
			else
				FitsFileNumber = -1;
			if(!CBSaveAllFits.Checked)
				FitsFileNumber = -1;
			CalPointsSTNS.CalPointsST cp = new CalPointsSTNS.CalPointsST(mTelCon, cfg);
			double ExcZone = 2;
			double PoleDist = MyUtil.pi/16;
			PoleDist = ((double)cfg.CalPointsPoleDistance)*TelControlns.TelControl.deg;

			int NoOfPointsDesired = (int)NUPCalPointsToDo.Value;

			string CallPointStatus = "";
			int ActualNoOfStarsCollected = 0;
			cp.CalPointsCal(NoOfPointsDesired,  MyUtil.pi/18, PoleDist, ExcZone, ref ActualNoOfStarsCollected, ref CallPointStatus);

			// With no points collected, no script files are written.
			if(ActualNoOfStarsCollected < 1)
			{
				MyUtil.MessageBoxShow("Couldn't make Calibration Points! Mess=" + CallPointStatus, "Problemo, ...", 8);
				return;
			}
			StreamWriter sw = null;
			StreamWriter swra = null;
			StreamWriter swaa = null;
			TelControlns.Coordinates temp = null;
			bool AltAzScript = true;
			bool RAScript = true;

			int CommandLine = 0;
			try
			{
				// Three files are written: the runnable script, an RA/Dec list in degrees and an
				// alt/az list in degrees. Both flags are always true here.
				sw = new StreamWriter( CNST.DataPath + "PointXPRun.Script");
				if(RAScript)
				{
					swra = new StreamWriter(CNST.DataPath + "PointXPRunRA.Script");
					temp = new TelControlns.Coordinates();

				}
				if(AltAzScript)
				{
					swaa = new StreamWriter( CNST.DataPath + "PointXPRunAltAz.Script");

				}
				// Every script line ends with "#" followed by a running command count.
				if(((mCamera != null)||(ACam)||(NCam)||(FileCam) || (SGPCam)))
					sw.WriteLine("Camera Bin " + NUDBinning.Value.ToString() + " #" + (++CommandLine).ToString());
				for(int i = 0; i < ActualNoOfStarsCollected; i++)
				{
					double Az =  mTelCon.FutureCalPointsAltAzArray[i,0];
					double alt =  mTelCon.FutureCalPointsAltAzArray[i,1];
					if(RAScript)
					{
						mTelCon.Altaz2Radec(alt, Az, (double)cfg.SiteLatitude*TelControlns.TelControl.deg, temp);
						temp.HrAz += mTelCon.LocalSiderealTime;
						// Example: point 4 is shifted by 180 seconds of time, which is about
						// 0.01309 rad or 0.75°.
						double BOHBOH2 = (double)i * 45;	// We do this to spread the stars out even
						BOHBOH2 *= 7.27220521664304e-05;	// seconds of time to radians
						temp.HrAz += BOHBOH2;
						while(temp.HrAz > 2*TelControlns.TelControl.pi)
							temp.HrAz -= (2*TelControlns.TelControl.pi);

						temp.HrAz =  Math.Round(temp.HrAz * 57.29577951308,5);
						temp.DecAlt = Math.Round(temp.DecAlt * 57.29577951308,5);
						swra.WriteLine(temp.HrAz.ToString() + " " + temp.DecAlt.ToString());
					}
					if(AltAzScript)
					{
						swaa.WriteLine(Math.Round(Az*57.29577951308,6).ToString() + " " + 
							Math.Round(alt*57.29577951308,6).ToString());
					}
					sw.WriteLine("#" + (++CommandLine).ToString());
					sw.WriteLine("#************Calibration Point " + (i+1).ToString() + "****************" + (++CommandLine).ToString());
						bool FastSlew = false;
					sw.WriteLine("SlewAltAz " + ToStrings.Rads2Degs(Az,0) + " " + ToStrings.Rads2Degs(alt,0) + " #" + (++CommandLine).ToString());
				
					// A settling wait is written only when the delay is above zero and a camera
					// that exposes is in use; FileCam is not in this list.
					if(NUDSettlingDelay.Value > 0)
					{
						if((mCamera != null)||(ACam)||(NCam) || (httpCam) || (DSSCam) || (IPCam) || (SGPCam))
						{
							sw.WriteLine("Wait " + NUDSettlingDelay.Value.ToString() + " #" + ++CommandLine);
						}
					}
					if((mCamera != null)||(ACam)||(NCam)||(httpCam) || (DSSCam) || (IPCam) || (SGPCam))
					{
						// The file number is increased before the name is built, so when every
						// image is saved each point gets its own image name.
						if(CBSaveAllFits.Checked)
							FitsFileNumber++;
						sw.WriteLine("Camera Expose " + NUDExposure.Value.ToString() + " #" + ++CommandLine);
						sw.WriteLine("Camera SaveImage " + CNST.DataPath + GetFitsFileName(0) + " #" + ++CommandLine);
					}
					else
						if(FileCam)
					{
						// A file camera gets a fixed 120 s wait, and with no camera at all the
						// script pauses for a manual star init.
						sw.WriteLine("Wait 120  #Waiting for Image: " + CNST.DataPath + FitsFileNameStr + " " +  ++CommandLine);
					}
					else
					{
						sw.WriteLine("Pause Please Init on a nearby Star #" +  ++CommandLine);
					}
					// Visual scripts leave out the plate-solve step.
					if(!VisualScript)
					{
						sw.WriteLine("RunProgram PlateSolve2.exe " + CNST.DataPath + GetFitsFileName(0) + " #" + ++CommandLine);
					}
				
				}
				sw.Close();
				if(RAScript)
				{
					swra.Close();
				}
				if(AltAzScript)
				{
					swaa.Close();
				}
				// The finished script replaces the current one in the window. The file number is
				// reset so the run numbers images from the start again.
				ClearScript();
				LoadScript(CNST.DataPath + "PointXPRun.Script");
				if(((mCamera != null)||(ACam)||(NCam)||(FileCam) ||(httpCam) ||(DSSCam) || (IPCam) || (SGPCam)))
					FitsFileNumber = 0;
				else
					FitsFileNumber = -1;
				if(!CBSaveAllFits.Checked)
					FitsFileNumber = -1;
			}
			catch(Exception ee)
			{
				if (sw != null)
					sw.Close();
				if (swra != null)
					swra.Close();
				MyUtil.MessageBoxShow("Couldn't read the CalPointsXP file! Mess=" + ee.Message, "", 8);
			}

		}

		private void Script_SizeChanged(object sender, System.EventArgs e)
		{
			// WindowChanged counts resize events, and the boxes are resized each time.
			WindowChanged++;
			SizeRichBox();

		}

		void SizeRichBox()
		{
			// Set the size of the richbox window to resize when resizing and to at least 245 x 289
			if(((this.Width - this.TBScriptFile.Location.X)- 12) > rtbwidth)
			{
				// Each box follows the form's size but never shrinks below rtbwidth, rtbheight or
				// TBCamInfoHeight.
				this.TBScriptFile.Width = (this.Width - this.TBScriptFile.Location.X) - 16;
			}
			else
				this.TBScriptFile.Width = rtbwidth;

			if(((this.Height - this.TBScriptFile.Location.Y)- 40) > rtbheight)
			{
				this.TBScriptFile.Height = (this.Height - this.TBScriptFile.Location.Y) - 40;
			}
			else
				this.TBScriptFile.Height = rtbheight;



			// Size the Camera Info Box
			if(((this.Height - this.TBCameraInfo.Location.Y)- 40) > TBCamInfoHeight)
			{
				this.TBCameraInfo.Height = (this.Height - this.TBCameraInfo.Location.Y) - 40;
			}
			else
				this.TBCameraInfo.Height = TBCamInfoHeight;


		}

		bool SetTheBinning()
		{
			try
			{
				// The binning goes by camera type. A direct or IP camera only stores ScriptBin,
				// SGP gets it through a static property, AstroArt gets a remote command, and
				// Nebulosity gets a command through the clipboard.
				if(mCamera != null)
				{
					ScriptBin = (int)NUDBinning.Value;
				}
				else
					if(SGPCam)
				{
					SGPClientCameraNS.SGPClientCamera.Binning = (int)NUDBinning.Value;
				}
				else if(ACam)
				{

					// See if AstroArt is running..
					if(!Cymera.AArtDll.IsAArtRunning())
					{
							// When AstroArt is not running, the photo-init state is cleared and
							// false is returned so the caller can stop.
							MyUtil.MessageBoxShow("AstroArt must be running!!!", "Woops....", 8);
							mTelCon.DoAPhotoInitAscom = 0;
							PhotoInitState = 0;
							return false;
					}
					string AA = "Camera.Binning(" + NUDBinning.Value.ToString() + ")\r\n";

					Cymera.AArtDll.AstroartRemote(10,AA);

				}
				else if(NCam)				// nebulosity4
				{
					int BinningToSend = (int)NUDBinning.Value;
					// Nebulosity is sent 0 in place of a binning of 1; other values are sent
					// unchanged.
					if(BinningToSend == 1)
						BinningToSend = 0;
					string StringToSend = "/NEB SetBinning " + BinningToSend.ToString() + "\r\n";
					MyClipboard.CopyToClipboard(StringToSend);	// New Jul 26 2013 Code for Win8 Nebulosity
					Thread.Sleep(150);
				}
				else if (IPCam)
				{	
					ScriptBin = (int)NUDBinning.Value;

				}
				// Every branch that does not fail ends with a 400 ms pause before true is
				// returned.
				Thread.Sleep(400);
			}
			catch(Exception E)
			{
				MyUtil.MessageBoxShow("Couldn't change Binning! We'll try to expose at default binning..." + E.ToString(), "", 8);
				return false;
			}
			return true;
		}
	}
}
