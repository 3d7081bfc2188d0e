/*
 * Runs the autofocus sequence as a timer-driven state machine on the script form, plus plate-solve
 * start helpers, an exposure spinner handler, script-start-at-cursor and settings file I/O. Each
 * tick of TimerAutoFocus_Tick first refreshes the status labels and buttons, then advances
 * mTelCon.AutoFocusState by at most one step: step size and binning setup, a sweep of exposures
 * across focuser positions, a PlateSolve2 run, parsing its CSV result, and a final move and
 * exposure at best focus. Requests with mTelCon.DoAnAutofocus above zero are remote, so their
 * errors go to RemoteAutoFocusMessage and clear the request instead of showing a message box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyMessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using System.Threading;
using MaximCamNS;
using Cymera;
using ConfigCntrl;
using MyUtils;
using ScriptNS;
using PointXP6;
using TelControlns;
using TalviNia;
using SGPClientCameraNS;

namespace ScriptNS
{
	public partial class Script : System.Windows.Forms.Form
	{
		/// <summary>
		/// The part before the inAutoFocusTimer guard runs on every tick, so labels stay current
		/// even while a step is busy. The part after it runs one state step and then returns, and
		/// every exit path clears inAutoFocusTimer so the next tick can run. States: 0 idle, 1
		/// setup, 2 wait for start position, 3 exposure sweep, 4 launch PlateSolve2, 5 poll its
		/// result, 6 move to best focus, 7 wait for that move, 8 final exposure and finish.
		/// </summary>
		private void TimerAutoFocus_Tick(object sender, System.EventArgs e)
		{
			string SIMsg = "";
			string test2 = "";
			string test3 = "";
			string test4 = "";
                            
            // With no ASCOM platform and no TCP focuser port configured there is nothing to read,
            // so the tick does nothing.
            if(TelControlns.TelControl.ASCOMNotInstalled && cfg.FocuserTCP_Port == 0)
                return;
            
			if((cfg.FocuserTCP_Port == 0 || !CymeRaTCPFocuserConnected) && mTelCon.AFocuser == null)
				return;// huh!? not connected??? not likely but possible

			// show the update
			
			if(MyFocuserEngUnits == 25.4)
			{
				// The display rounding depends on the unit factor: 2 decimals for 25.4, whole
				// numbers for 25400, and 4 decimals for any other factor. For example, a raw
				// position of 1.23456 with factor 25.4 shows as 31.36.
				test2 = Math.Round(GetFocuserPosition()*MyFocuserEngUnits, 2).ToString();
			}
			else if(MyFocuserEngUnits == 25400)
			{
				test2 = Math.Round(GetFocuserPosition()*MyFocuserEngUnits).ToString();
			}
			else
			{
				test2 = Math.Round(GetFocuserPosition()*MyFocuserEngUnits, 4).ToString();
			}


			// Only one start button is active at a time, which keeps a second run from starting
			// while a sweep is in progress.
			if(mTelCon.AutoFocusState > 0)
			{
				BTGoAutoFocus.Text = "AutoFocus is Running";
				BTGoAutoFocus.Enabled = false;
				BTStopAutoFocus.Text = "Stop AutoFocus";
				BTStopAutoFocus.Enabled = true;
			}
			else
			{
				BTGoAutoFocus.Text = "Start AutoFocus";
				BTGoAutoFocus.Enabled = true;
				BTStopAutoFocus.Text = "Cancel AutoFocus";
				BTStopAutoFocus.Enabled = false;
			}

			if(DidFocus)
			{
				if(MyFocuserEngUnits == 25.4)
				{
					test2 = Math.Round(GetFocuserPosition()*MyFocuserEngUnits, 2).ToString();
					test3 = Math.Round(FocuserDesiredPosition*MyFocuserEngUnits, 2).ToString();
					// ToleranceBestFocus is divided by 10000 here because PlateSolve2 reports
					// values 10000 times the raw focuser position, the same scale used to build
					// the focus file names.
					test4 = Math.Round((ToleranceBestFocus/10000.0)*MyFocuserEngUnits, 2).ToString();
				}
				else if(MyFocuserEngUnits == 25400)
				{
					test2 = Math.Round(GetFocuserPosition()*MyFocuserEngUnits).ToString();
					test3 = Math.Round(FocuserDesiredPosition*MyFocuserEngUnits).ToString();
					test4 = Math.Round((ToleranceBestFocus/10000.0)*MyFocuserEngUnits).ToString();
				}
				else
				{
					test2 = Math.Round(GetFocuserPosition()*MyFocuserEngUnits, 4).ToString();
					test3 = Math.Round(FocuserDesiredPosition*MyFocuserEngUnits, 4).ToString();
					test4 = Math.Round((ToleranceBestFocus/10000.0)*MyFocuserEngUnits, 4).ToString();
				}

				SIMsg = "Done! Best Focus=" + test3 + " RMSDiamBest=" +	RMSDiameterBestFocus.ToString() +
					" Tolerance=" + test4 + " FPos=" + test2;
			}
			else
			{
				if(mTelCon.AutoFocusState == 0)
				{
					AutoFocusExposureState = 0;
					SIMsg = "Idle...";
					BTGoAutoFocus.Text = "Do AutoFocus";
				}
				else if(mTelCon.AutoFocusState == 1)
				{
					// FocusStartCnt is copied during setup so that the image counter further down
					// can be worked out from how many exposures are left.
					FocusStartCnt = FocusExposureCnt;
					SIMsg = "Preliminary Focus Items..";
				}
				else if(mTelCon.AutoFocusState == 2)
					SIMsg = "Focus to start position..";
				else if(mTelCon.AutoFocusState == 3)		
				{
					if(AutoFocusExposureState == 0)
						SIMsg = "Focusing Next position...";
					else if(AutoFocusExposureState == 1)
						SIMsg = "Waiting For Focuser......";
					else if(AutoFocusExposureState == 2)
						SIMsg = "TelControlng Image.............";
					else if(AutoFocusExposureState == 3)
						SIMsg = "Downloading..............";
					else if(AutoFocusExposureState == 4)
						SIMsg = "Ready to Run Platesolve2.";
				}
				else if(mTelCon.AutoFocusState == 4)
					SIMsg = "Starting Platesolve2.....";
					

				// Current image number = images planned minus images remaining plus one, capped at
				// the planned count. With 9 planned: 9 remaining shows 1, 4 remaining shows 6, and
				// 0 remaining would give 10 but is capped to 9.
				double OnPicCnt = FocusStartCnt-FocusExposureCnt+1;
				if(OnPicCnt > FocusStartCnt)
					OnPicCnt = FocusStartCnt;
				SIMsg += "IMG=" + OnPicCnt.ToString();

				SIMsg += " FPos=" + test2;
			}
			
			LBAutoFocusStatus.Text = SIMsg;

			// focuserStopped counts consecutive ticks on which the focuser was idle and resets to
			// zero whenever it moves.
			if(cfg.FocuserTCP_Port > 0 && CymeRaTCPFocuserConnected)
			{
				if(TCPFocuser.IsMovingFocuser)
					focuserStopped = 0;
				else
					focuserStopped++;
			}
			else if(mTelCon.AFocuser != null)
            {
                try
                {
                    if (IsFocuserMoving())
                        focuserStopped = 0;
                    else
                        focuserStopped++;

                    // Temperature compensation is turned back on only after the run is idle and
                    // the focuser has stayed still for more than 15 ticks.
                    if (mTelCon.AutoFocusState == 0 && FocuserIsInTempCompOnStart)
                    {
                        if (focuserStopped > 15)
                        {
                            FocuserIsInTempCompOnStart = false;
                            mTelCon.AFocuser.TempComp = true;
                        }
                    }
                }
                catch
                {
                    ExcFromFocuser();
                }
			}
			
			if(cfg.FocuserTCP_Port > 0 && CymeRaTCPFocuserConnected)
			{
				LBFocuserStatus.Text = "Focuser=" + "CymeRaTCPFocuser" + "\nPosition=" + test2 + "  Temp=??";
			}
            else if(!TelControlns.TelControl.ASCOMNotInstalled && mTelCon.AFocuser != null)
            {
                try
                {
                    // A placeholder name containing "NoF" is replaced once by the ASCOM driver's
                    // name; after that the cached name is reused.
                    if(FocuserName.IndexOf("NoF") != -1)
                        FocuserName = mTelCon.AFocuser.Name;
                }
                catch
                {
                    ExcFromFocuser();
                }

                LBFocuserStatus.Text = "Focuser=" + FocuserName + "\nPosition=" + test2 + "  Temp=" + Math.Round(GetFocuserTemp(), 1).ToString();
            }
			
			if(inAutoFocusTimer)
				return;
			// Re-entry guard: a tick that arrives while a step is still inside the state machine
			// returns above without doing anything.
			inAutoFocusTimer = true;

			if(mTelCon.AutoFocusState > 0)
				AFTTick++;

			if(AFTTick/1 != AFTTick)
			{
				inAutoFocusTimer = false;
				return;
			}

			// In the idle state the exposure sub-state is also reset, so the next run starts its
			// sweep from sub-state 0.
			if(mTelCon.AutoFocusState == 0)
			{
				AutoFocusExposureState = 0;
				inAutoFocusTimer = false;
				return;
			}

			

			if(mTelCon.AutoFocusState == 1)
			{
				// start autofocus routine
				double t;
				try
				{
					// The box holds the step in display units. Dividing by MyFocuserEngUnits gives
					// raw focuser units, and any parse exception cancels the run below.
					t = MyUtil.MyConvertToDouble(TBFocusStepSize.Text);
					t /= MyFocuserEngUnits;
					// Clamps the step to plus or minus MaxFocusStepSize and then raises it to at
					// least MinFocusStepSize, keeping the sign. The minimum test uses the raw
					// entered value divided by the units. The corrected value is written back to
					// the box in engineering units.
					if(t <= MaxFocusStepSize && t >= -MaxFocusStepSize)
						FocuserStepSize = t;
					else
					{
						// Example with MaxFocusStepSize 0.1: an entry of -0.5 becomes -0.1, and
						// 0.05 is kept as it is.
						if(t < 0)
							FocuserStepSize = -MaxFocusStepSize;
						else
							FocuserStepSize = MaxFocusStepSize;
					}

					// The minimum check takes the sign from the value already clamped above, so a
					// tiny negative entry becomes -MinFocusStepSize.
					if(Math.Abs(t) < MinFocusStepSize)
					{
						if(FocuserStepSize < 0.0)
							FocuserStepSize = -MinFocusStepSize;
						else
							FocuserStepSize = MinFocusStepSize;
					}
					TBFocusStepSize.Text = (FocuserStepSize*MyFocuserEngUnits).ToString();
				}
				catch
				{
					// Both state variables are reset together so the status display falls back to
					// idle.
					mTelCon.AutoFocusState = AutoFocusExposureState = 0;
					if(mTelCon.DoAnAutofocus > 0)
					{
						mTelCon.RemoteAutoFocusMessage = "StepSize text is not a valid number, please correct!";
						mTelCon.DoAnAutofocus = 0;
						inAutoFocusTimer = false;
						return;
					}
					MyUtil.MessageBoxShow("StepSize text is not a valid number, please correct!", "Problem with Stepsize Textbox", MyMessageBoxIcon.Error);
				
					
					inAutoFocusTimer = false;
					return;
				}


				TBFocusMoveTo.Text = Math.Round(GetFocuserPosition(), 4).ToString();
				FocuserStartPosition = GetFocuserPosition();
				FocusLogAddLine("Starting AutoFocus, Start Position=" + FocuserStartPosition.ToString());

				// The sweep is centred on the current position: it starts half the exposure count
				// of steps below it. Example: position 2.0, 10 exposures, step 0.01 gives a start
				// of 2.0 + (10/-2)*0.01 = 1.95.
				FocuserDesiredPosition = GetFocuserPosition() + ((double)FocusExposureCnt/-2.0)*FocuserStepSize;
				MoveFocusTo(FocuserDesiredPosition);

				// delete all the old focus images first!
				DeleteAllFiles(CNST.FocusImageFilePath, "FOCUS*.*");

				// need to change binning if one of the cameras
				try
				{
					// Nothing is done here when mCamera is set; the other camera types are checked
					// in turn.
					if(mCamera != null)
					{
					}
                    else if(SGPCam)
                    {
                        SGPClientCamera.CameraStates state = SGPClientCamera.GetCamStatus();
                        // The state is a flag set, so the error bit is tested with a mask rather
                        // than with equality.
                        if ((state & SGPClientCamera.CameraStates.cameraError) == SGPClientCamera.CameraStates.cameraError)
                        {
                            // This path resets only AutoFocusState, and for remote requests it
                            // clears them without setting RemoteAutoFocusMessage.
                            mTelCon.AutoFocusState = 0;
                            if (mTelCon.DoAnAutofocus > 0)
                            {
                                mTelCon.DoAnAutofocus = 0;
                                inAutoFocusTimer = false;
                                return;
                            }
                            MyUtil.MessageBoxShow("SGPPro must be running and camera connected!", "Woops....", MyMessageBoxIcon.Error);
                            inAutoFocusTimer = false;
                            return;
                        }
                    }
					else if(ACam)
					{
                        if (Cymera.AArtDll.IsAArtRunning() == false)
                        {
                            mTelCon.AutoFocusState = 0;
                            if (mTelCon.DoAnAutofocus > 0)
                            {
                                mTelCon.RemoteAutoFocusMessage = "AstroArt must be running! Apparently, it's not!";
                                mTelCon.DoAnAutofocus = 0;
                                inAutoFocusTimer = false;
                                return;
                            }
                            MyUtil.MessageBoxShow("AstroArt must be running!!!", "Woops....", MyMessageBoxIcon.Error);
                            inAutoFocusTimer = false;
                            return;
                        }
                        // Binning is sent to AstroArt as a script line ending in CRLF.
                        string toClip = "Camera.Binning(" + FocusExposureBin.ToString() + ")\r\n";
                        Cymera.AArtDll.AstroartRemote(PastOrLoadStart, toClip);
					}
					else if(NCam)
					{
						int newBin;
						newBin = FocusExposureBin;
						// Binning 1 is sent as 0 for this camera, and the command goes through the
						// clipboard. The sleeps give the external program time to pick it up
						// before the next step.
						if(newBin==1) // no binning
							newBin = 0; // nebula has no binning
						string s = "/NEB SetBinning " + newBin.ToString() + "\r\n";
						MyClipboard.CopyToClipboard(s);
						Thread.Sleep(150);
					}
					Thread.Sleep(400);	
				}
				catch(Exception exc)
				{
					mTelCon.AutoFocusState = AutoFocusExposureState = 0;
					if(mTelCon.DoAnAutofocus > 0)
					{
						mTelCon.RemoteAutoFocusMessage = "Couldn't set binning!!!";
						mTelCon.DoAnAutofocus = 0;
						inAutoFocusTimer = false;
						return;
					}
					MyUtils.MyUtil.MessageBoxShow("Couldn't change Binning! ..." + exc.ToString(), "", MyMessageBoxIcon.Error);
					inAutoFocusTimer = false;
					return;
				}
				
				// The move to the start position was already issued, so state 2 only has to wait
				// for it to finish.
				mTelCon.AutoFocusState = 2; // next wait till you get there

				inAutoFocusTimer = false;
				return;
			}

			if(mTelCon.AutoFocusState == 2)
			{
				// Both branches clear the guard, so state 2 just polls once per tick until the
				// focuser stops, then enters the sweep at sub-state 0.
				if(IsFocuserMoving())
				{
					inAutoFocusTimer = false;
				}
				else
				{
					mTelCon.AutoFocusState = 3;
					AutoFocusExposureState = 0;
				}
				inAutoFocusTimer = false;
				return;
			}

			if(mTelCon.AutoFocusState == 3)
			{
				// Sub-states inside state 3 repeat for each exposure: 0 issue the move, 1 wait for
				// it, 2 start the exposure, 3 save the image, then back to 0.
				if(FocusExposureCnt > 0)
				{
					if(AutoFocusExposureState == 0)
					{
						MoveFocusTo(FocuserDesiredPosition);
						AutoFocusExposureState = 1;
						inAutoFocusTimer = false;
						return;

					}
					else if(AutoFocusExposureState == 1)
					{
						if(!IsFocuserMoving())
						{
							// The focuser must be stopped and within 1.1 raw units of the target;
							// otherwise this sub-state is tried again on the next tick.
							if(Math.Abs(FocuserDesiredPosition-GetFocuserPosition()) <= 1.1)
								AutoFocusExposureState = 2;
						}
						inAutoFocusTimer = false;
						return;
					}

					else if(AutoFocusExposureState == 2)
					{
						// The file name encodes the position times 10000, zero-padded to at least
						// 4 digits and prefixed with "-" or "0". For example, 0.0123 gives "00123"
						// (FOCUS00123.fit) and -0.5 gives "-5000".
						double tipi = Math.Round((GetFocuserPosition()*10000));
						bool neg = false;
						if(tipi < 0)
						{
							tipi = -tipi;
							neg = true;
						}
						string test = tipi.ToString();
						while(test.Length < 4)
						{
							test = "0" + test;
						}

						if(neg)
							test = "-" + test;
						else
							test = "0" + test;

						string ext = ".fit";
						if(CBUseJPG.Checked)
							ext = ".jpg";	

						FocusFileName = CNST.FocusImageFilePath + "FOCUS" + test + ext;
						double ExposureLen = FocusExposureLen;
						// Remote requests use their own exposure length; local runs use the form's
						// setting.
						if(mTelCon.DoAnAutofocus > 0)
							ExposureLen = mTelCon.AutoFocusExposeLen;
						DoExposure(ExposureLen, FocusFileName, FocusBin);
						AutoFocusExposureState = 3;
						Thread.Sleep(100);
						inAutoFocusTimer = false;
						return;
					}
					else if(AutoFocusExposureState == 3)
					{
						Thread.Sleep(100);
						// If saving fails, the sub-state stays at 3 and execution falls through to
						// the end of the method, so the save is tried again on the next tick.
						bool DidSave = DoSaveImage(FocusFileName, FocusExposureLen);
						if(DidSave)
						{
							// Each saved image uses up one exposure and moves the target one step
							// along. A count at or below zero makes the next tick go to state 4.
							FocusExposureCnt--;
							FocuserDesiredPosition += FocuserStepSize;
							if(FocusExposureCnt <= 0)
							{
								FocusExposureCnt = 0;
							}
							AutoFocusExposureState = 0;
 							inAutoFocusTimer = false;
							return;
						}
					}
				}
				else
				{
					AutoFocusExposureState = 0;
					mTelCon.AutoFocusState = 4; // next start platesolve2
					inAutoFocusTimer = false;
					return;
				}
			}

			if(mTelCon.AutoFocusState == 4)
			{
				// The result CSV path is the focus image name cut at its first "." with ".csv"
				// added. Any old copy is deleted first so that state 5 only picks up a fresh
				// result.
				string tmp = FocusFileName.Substring(0, FocusFileName.IndexOf("."));
				tmp += ".csv";
				if(System.IO.File.Exists(tmp))
					System.IO.File.Delete(tmp);

				FocusResultFile = tmp;

				// PlateSolve2 is given "image,csv" as a single argument string and is started
				// without being waited on; state 5 polls for the CSV instead.
				string test = FocusFileName + "," + tmp;

				prc1 = new System.Diagnostics.Process();
				// fire and forget as the old ps2 sucks!!
				string psFileName = "";

				try
				{
					psFileName = PlateSolveFileNamePath;
					// A missing executable stops the run, but only remote requests get a message.
					if(!System.IO.File.Exists(psFileName))
					{
						mTelCon.AutoFocusState = 0;
						if(mTelCon.DoAnAutofocus > 0)
						{
							mTelCon.RemoteAutoFocusMessage = "PlateSolve2.exe doesn't exist in CymeRa Program Folder!";
							mTelCon.DoAnAutofocus = 0;
							inAutoFocusTimer = false;
							return;
						}
						inAutoFocusTimer = false;
						return;
					}

					prc1.StartInfo.FileName = psFileName;

					prc1.StartInfo.Arguments = test;
					prc1.Start();
				}
				catch
				{
					prc1 = null;
					mTelCon.AutoFocusState = 0;
					if(mTelCon.DoAnAutofocus > 0)
					{
						mTelCon.RemoteAutoFocusMessage = "Couldn't run Platesolve2 for some reason.  Here's the path:" + psFileName;
						mTelCon.DoAnAutofocus = 0;
						inAutoFocusTimer = false;
						return;
					}
					MyUtils.MyUtil.MessageBoxShow("Couldn't run Platesolve2 for some reason.  Here's the path:" + psFileName, "Couldn't run Platesolve2 for some reason!", MyMessageBoxIcon.Error);
					inAutoFocusTimer = false;
					return;
				}
				mTelCon.AutoFocusState = 5;
				inAutoFocusTimer = false;
				return;
			}

			if(mTelCon.AutoFocusState == 5)
			{
				// Until PlateSolve2 writes the CSV this state just returns and polls again on the
				// next tick.
				if(System.IO.File.Exists(FocusResultFile))
				{
					try
					{
						// for reading the focus file
						System.IO.StreamReader sr = System.IO.File.OpenText(FocusResultFile);
						string str = sr.ReadLine();
						sr.Close();

						// The first line is split on spaces and commas and must give exactly 3
						// fields: position, RMS diameter and tolerance. Any "N" in the line
						// cancels the run.
						string delim = " ,";
						char[] delimiter = delim.ToCharArray();
						string[] resArr = str.Split(delimiter);
						if(resArr.Length == 3)
						{
							// good format
							try
							{
								if(str.IndexOf("N") >= 0)
								{
									// PS2 couldn't  figure out good focus position
									RMSDiameterBestFocus = 0;
									ToleranceBestFocus = 0;
									FocusLogAddLine("Illegal Result From PlateSolve2: " + str);
									CancelAutoFocus();
									inAutoFocusTimer = false;
									return;
								}


								// The reported position is divided by 10000 to get back to raw
								// focuser units. It is used only when there is no ASCOM focuser or
								// the value is within the focuser's MaxStep; otherwise the
								// previous target is kept.
								double v = MyUtils.MyUtil.MyConvertToDouble(resArr[0])/10000;
								if(mTelCon.AFocuser == null || v <= mTelCon.AFocuser.MaxStep)
									FocuserDesiredPosition = v;
								if(resArr[1].IndexOf("N") < 0)
									RMSDiameterBestFocus = MyUtils.MyUtil.MyConvertToDouble(resArr[1]);
								else
									RMSDiameterBestFocus = 0;

								if(resArr[1].IndexOf("N") < 0)
									ToleranceBestFocus = MyUtils.MyUtil.MyConvertToDouble(resArr[2]);
								else
									ToleranceBestFocus = 0;
								// State 6 then moves the focuser to FocuserDesiredPosition.
								mTelCon.AutoFocusState = 6;
							}
							catch
							{
								mTelCon.AutoFocusState = 0;
								if(mTelCon.DoAnAutofocus > 0)
								{
									mTelCon.RemoteAutoFocusMessage = "Illegal Result from Platesolve2! " + str;
									mTelCon.DoAnAutofocus = 0;
									inAutoFocusTimer = false;
									return;
								}
								MyUtils.MyUtil.MessageBoxShow("IllegaL Result from PlateSolve2: " + str, "", MyMessageBoxIcon.Error);
								FocusLogAddLine("Illegal Result From PlateSolve2: " + str);
								inAutoFocusTimer = false;
								return;
							}
						}
						else
						{
							mTelCon.AutoFocusState = 0;
							if(mTelCon.DoAnAutofocus > 0)
							{
								mTelCon.RemoteAutoFocusMessage = "Illegal Result from Platesolve2! " + str;
								mTelCon.DoAnAutofocus = 0;
								inAutoFocusTimer = false;
								return;
							}
							MyUtils.MyUtil.MessageBoxShow("Illegal Result from PlateSolve2: " + str, "", MyMessageBoxIcon.Error);
							FocusLogAddLine("Illegal Result From PlateSolve2: " + str);

							inAutoFocusTimer = false;
							return;
						}
					}
					catch
					{
						// maybe it couldn't deal with an open file or something
						Thread.Sleep(500);
						inAutoFocusTimer = false;
						return;
					}
				}
					
				inAutoFocusTimer = false;
				return;
			}

			if(mTelCon.AutoFocusState == 6)
			{
				MoveFocusTo(FocuserDesiredPosition);
				mTelCon.AutoFocusState = 7;
				inAutoFocusTimer = false;
				return;
			}

			// Like state 2, this polls once per tick until the focuser stops.
			if(mTelCon.AutoFocusState == 7)
			{
				if(!IsFocuserMoving())
					mTelCon.AutoFocusState = 8;
				inAutoFocusTimer = false;
				return;
			}

			if(mTelCon.AutoFocusState == 8)
			{
				string bestFocusPath;
				if(CBUseJPG.Checked)
					bestFocusPath = CNST.DataPath + "BestFocus.jpg";
				else
					bestFocusPath = CNST.DataPath + "BestFocus.fit";


				double ExposureLen = FocusExposureLen;
				if(mTelCon.DoAnAutofocus > 0)
					ExposureLen = mTelCon.AutoFocusExposeLen;
				// The final exposure is taken after reaching best focus. DidFocus then switches
				// the status label to the result summary.
				DoExposure(ExposureLen, FocusFileName, FocusBin);
				mTelCon.AutoFocusState = 0;
				DidFocus = true;
				BTGoAutoFocus.Text = "Do AutoFocus";
				string tmp = GetFocuserTemp().ToString();
				string rslt = "BestFocus=" + FocuserDesiredPosition.ToString() + 
					" RMSDiamBestFocus=" + RMSDiameterBestFocus.ToString() + 
					" Tolerance=" + ToleranceBestFocus.ToString() + "  Temp=" +
					tmp;
				FocusLogAddLine(rslt);
				// A remote requester is told of success through RemoteAutoFocusMessage, and the
				// request is cleared.
				if(mTelCon.DoAnAutofocus > 0)
				{
					mTelCon.RemoteAutoFocusMessage = "Successful AutoFocus! " + rslt;
					mTelCon.DoAnAutofocus = 0;
				}
				inAutoFocusTimer = false;
				return;
			}

			// This is reached when no state branch returned, for example after a failed save in
			// state 3, and it releases the guard.
			inAutoFocusTimer= false;
		}

		private void FileDeleteExeption(Exception exc)
		{
			MyUtil.AddDebugLine("Couldn't Delete File..Ex=" + exc.Message);
		}

		/// <summary>
		/// Starts a plate solve of the current FITS file near the mount's current RA/Dec. On Linux
		/// the astrometry solver is used unless ForcePlateSolve3 is set; otherwise PS3 is used.
		/// </summary>
		private void StartPS3()
		{
			if(!ForcePlateSolve3 && MyUtils.MyUtil.IsLinux)	// Under Mono
			{
				astrometry.SetStartCoordinates(mTelCon.CurRa, mTelCon.CurDec, false);
				// SBIG fov=.57, =.39
				double fovX = cfg.CamFOVX * CNST.M2R;
				double fovY = cfg.CamFOVY * CNST.M2R;
				try
				{
					if(this.CBUseSubFrame.Checked)
					{
						fovX *= Convert.ToDouble(TBWidthX.Text) * .01;
						fovY *= Convert.ToDouble(TBHeightY.Text) * .01;
					}
				}
				catch
				{
					fovX = cfg.CamFOVX * CNST.M2R;
					fovY = cfg.CamFOVY * CNST.M2R;
				}
				// The astrometry solver gets the field divided back by CNST.M2R, in the units of
				// the config values; PS3 below is given the scaled values.
				astrometry.SetStartFOV(fovX / CNST.M2R, fovY / CNST.M2R); // in arc minutes
				astrometry.LoadImageFileName(CNST.DataPath + GetFitsFileName(0));
				astrometry.PlateSolveStart();
			}
			else//Not Linux
			{
				PS3.SetStartCoordinates(mTelCon.CurRa, mTelCon.CurDec, false);
				// SBIG fov=.57, =.39 1.25=3deg .7=1.5deg
				double fovX = cfg.CamFOVX * CNST.M2R;
				double fovY = cfg.CamFOVY * CNST.M2R;
				try
				{
					if(this.CBUseSubFrame.Checked)
					{
						fovX *= Convert.ToDouble(TBWidthX.Text) * .01;
						fovY *= Convert.ToDouble(TBHeightY.Text) * .01;
					}
				}
				catch
				{
					fovX = cfg.CamFOVX * CNST.M2R;
					fovY = cfg.CamFOVY * CNST.M2R;
				}
				PS3.SetStartFOV(fovX, fovY); 
				PS3.LoadImageFileName(CNST.DataPath + GetFitsFileName(0));
				PS3.PlateSolveStart();
			}
		}
		/// <summary>
		/// Overload that solves a given file at given coordinates and field of view, passed to PS3
		/// unchanged.
		/// </summary>
		private void StartPS3(string FileName, double RA, double Dec, double FOVX, double FOVY)
		{
			PS3.SetStartCoordinates(RA, Dec, false);
			// SBIG fov=.57, =.39
			PS3.SetStartFOV(FOVX, FOVY); 
			PS3.LoadImageFileName(FileName);
			PS3.PlateSolveStart();
		}
		/// <summary>
		/// Same sequence as the PS3 overload, but using the astrometry solver.
		/// </summary>
		private void StartAstrometry(string FileName, double RA, double Dec, double FOVX, double FOVY)
		{
			astrometry.SetStartCoordinates(RA, Dec, false);
			// SBIG fov=.57, =.39
			astrometry.SetStartFOV(FOVX, FOVY); 
			astrometry.LoadImageFileName(FileName);
			astrometry.PlateSolveStart();
		}
		/// <summary>
		/// Custom stepping for clicks on the right third of the spinner: the upper half steps up
		/// and the lower half steps down, using 1.0 steps above 1 s and 0.1 steps below it, with a
		/// floor of 0.1.
		/// </summary>
		private void NUDExposure_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			double Value = (double)NUDExposure.Value;

			if(e.X > (NUDExposure.Width-NUDExposure.Width/3))
			{
				if(e.Y < ((NUDExposure.Height/2)-2))
				{
					// Going up from below 1 moves in tenths and stops at exactly 1.0, so 0.95
					// becomes 1.0 rather than 1.05.
					if(Value >= 1.0)
						Value += 1.0;
					else
					{
						Value += .1;
						if(Value > 1.0)
							Value = 1.0;
					}
				}
				else
				{
					// Going down from 2 or more subtracts 1, anything between 1 and 2 snaps to
					// 1.0, and at 1 or below it subtracts 0.1. For example, 1.5 goes to 1.0 and
					// 0.3 goes to 0.2.
					if(Value >= 2.0)
					{
						Value -= 1.0;
						if(Value < 1.0)
							Value = 1.0;
					}
					else if(Value > 1.0)
						Value = 1.0;
					else
						Value -= .1;

					if(Value < .1)
						Value = .1;
				}
				NUDExposure.Value = (decimal)Value;
			}
		}


		private void BTTestImage_Click(object sender, System.EventArgs e)
		{
			TestImage = true;
			DoAPhotoInit();
		}

		
		private void TBScriptFile_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(ScriptRunning)
				return;
			// Records which script line was clicked, for PlayCursorSam to start from. Clicks are
			// ignored while a script is running.
			MouseLineNumber = TBScriptFile.CurrentLineNumber(e.X, e.Y);
		}

        private void BTPlayCursor_Click(object sender, EventArgs e)
        {
            PlayCursorSam();
        }

        /// <summary>
        /// Starts the script at the last clicked line rather than at the top: the script box is
        /// locked, the old highlight is cleared, and the start line is bolded.
        /// </summary>
        private void PlayCursorSam()
		{
			// WindowToLines decides the starting FITS file number: 0 when it returns true, -1
			// otherwise.
			if(WindowToLines())
				FitsFileNumber = 0;
			else
				FitsFileNumber = -1; 
			MyEnter = mTelCon.KEnter;
			TotalRelRa = TotalRelDe = 0;
			ScriptPaused = false;
			BTPause.Text = "Pause";
			TotalRelRa = TotalRelDe = 0;
			ScriptRunning = true;
			TBScriptFile.ReadOnly = true;
			TBScriptFile.Focus();
			TBScriptFile.NormalLine(LastLinePtr);
			// LastLinePtr is set together with LinePtr so that the next highlight change can
			// un-bold this line.
			LastLinePtr = LinePtr = MouseLineNumber;
			TBScriptFile.BoldLine(LinePtr);

            if (MyUtils.MyUtil.IsLinux)
			{
			}
			else
			{
				TBScriptFile.MakeLineCentered(LinePtr);
			}

			NoOfCommands = HowManyCommands();
		}

		/// <summary>
		/// Cancelling is requested only while a run is active.
		/// </summary>
		private void BTStopAutoFocus_Click(object sender, System.EventArgs e)
		{
			if(mTelCon.AutoFocusState != 0)
				CancelAutoFocus();
		}

		/// <summary>
		/// Saves the autofocus settings as key=value lines. The step size is stored in raw focuser
		/// units, divided by the current unit factor, so it survives a change of display units.
		/// </summary>
		void WriteAutoFocusConfig()
		{
			try
			{
				System.IO.StreamWriter sw = new System.IO.StreamWriter(CNST.DataPath + "AutoFocusSettings.cfg");
				sw.WriteLine("FocusExposureLength=" + NUDFocusExposure.Value.ToString());
				sw.WriteLine("FocusBinning=" + NUDFocusBinning.Value.ToString());
				sw.WriteLine("HowManyFocusExposures=" + NUDHowManyExposures.Value.ToString());
				double t = .01;
				try
				{
					t = MyUtil.MyConvertToDouble(TBFocusStepSize.Text);
					t /= MyFocuserEngUnits;
					sw.WriteLine("FocuserStepSize=" + t.ToString());
				}
				catch
				{
					MyUtil.MessageBoxShow("Please fix the Focuser Step Size box.  Needs to be a valid floating point number!", 
						"Please fix the Focuser Step Size box.  Needs to be a valid floating point number!", MyMessageBoxIcon.Error);
				}
				sw.Close();
			}
			catch
			{
				MyUtil.MessageBoxShow("Can't Create AutoFocusSettings.cfg file!", "Can't Create AutoFocusSettings.cfg file!", MyMessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Loads the settings and applies each one only if it is in range. Exposure must be above
		/// 0.1 and at most the control's maximum, binning from 1 to its maximum, and the exposure
		/// count above 4 and strictly below its maximum.
		/// </summary>
		void ReadAutoFocusConfig()
		{
			if(!System.IO.File.Exists(CNST.DataPath + "AutoFocusSettings.cfg"))
				return;
			try
			{
				double t = 0;
				int j = 0;
				t = MyUtil.GetDoubleFromFile("FocusExposureLength=", CNST.DataPath + "AutoFocusSettings.cfg");
				if(t > .1 && t <= (double)NUDFocusExposure.Maximum)
					NUDFocusExposure.Value = Convert.ToDecimal(t);
				j = MyUtil.GetIntFromFile("FocusBinning", CNST.DataPath + "AutoFocusSettings.cfg");
				if(j > 0 && j <= (int)NUDFocusBinning.Maximum)
					NUDFocusBinning.Value = Convert.ToDecimal(j);
				j = MyUtil.GetIntFromFile("HowManyFocusExposures", CNST.DataPath + "AutoFocusSettings.cfg");
				if(j > 4 && j < (int)NUDHowManyExposures.Maximum)
					NUDHowManyExposures.Value = Convert.ToDecimal(j);
				t = MyUtil.GetDoubleFromFile("FocuserStepSize=", CNST.DataPath + "AutoFocusSettings.cfg");
				try
				{
					// The stored raw step is converted back to display units; values of 50000 or
					// more in size are ignored.
					t *= MyFocuserEngUnits;
					if(t > -50000.0 && t < 50000.0)
						TBFocusStepSize.Text = t.ToString();
				}
				catch
				{
					MyUtil.MessageBoxShow("Please fix the Focuser Step Size box.  Needs to be a valid floating point number!", 
						"Please fix the Focuser Step Size box.  Needs to be a valid floating point number!", MyMessageBoxIcon.Error);
				}
			}
			catch
			{
				MyUtil.MessageBoxShow("Can't Read AutoFocusSettings.cfg file!", "Can't read AutoFocusSettings.cfg file!", MyMessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Saves the calibration script settings. ReadSubFrameFromTextBoxes runs first so that the
		/// subframe fields written here match the boxes.
		/// </summary>
		void WritePointXPScriptSettings()
		{
			try
			{
				System.IO.StreamWriter sw = new System.IO.StreamWriter(CNST.DataPath + "PointXPScriptSettings.cfg");
				sw.WriteLine("PXPScriptNumCalPointsToDo=" + ((int)NUPCalPointsToDo.Value).ToString());
				sw.WriteLine("PXPScriptExposure=" + NUDExposure.Value.ToString());
				sw.WriteLine("PXPScriptBinning=" + ((int)NUDBinning.Value).ToString());
				sw.WriteLine("PXPScriptSettlingDelay=" + ((int)NUDSettlingDelay.Value).ToString());

				ReadSubFrameFromTextBoxes();

				sw.WriteLine("SubFrameOffsetX=" + SubFrameOffsetX.ToString());
				sw.WriteLine("SubFrameOffsetY=" + SubFrameOffsetY.ToString());
				sw.WriteLine("SubFrameWidthX=" + SubFrameWidthX.ToString());
				sw.WriteLine("SubFrameHeightY=" + SubFrameHeightY.ToString());
				// The checkbox states are stored in their fields as 1 or 0 as well as written to
				// the file.
				if(this.CBUseSubFrame.Checked)
					UseSubFrame = 1;
				else
					UseSubFrame = 0;
				sw.WriteLine("UseSubFrame=" + UseSubFrame.ToString());
				if(this.CBWaitForRotator.Checked)
					WaitForRotator = 1;
				else
					WaitForRotator = 0;
				sw.WriteLine("WaitForRotator=" + WaitForRotator.ToString());
				sw.Close();
			}
			catch
			{
				MyUtil.MessageBoxShow("Can't Create PointXPScriptSettings.cfg file!", "Can't Create PointXPScriptSettings.cfg file!", MyMessageBoxIcon.Error);

			}
		}
	}
}
