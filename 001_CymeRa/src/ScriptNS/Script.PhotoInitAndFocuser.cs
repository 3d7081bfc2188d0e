/*
 * Runs a photo-based telescope init as a state machine that advances one step per timer tick.
 * DoAPhotoInit resets the state and sets PhotoInitState to 1. Each PhotoTimer_Tick then sets the
 * binning, starts an exposure, polls the active camera type until the image is ready or a timeout
 * passes, saves the image, plate-solves it, and applies the solved RA/Dec according to the low two
 * bits of mTelCon.DoAPhotoInitAscom. A running script, a failure or an exception resets
 * PhotoInitState to 0. The focuser helpers start and cancel autofocus and read position, movement
 * and temperature. They use the TCP focuser when cfg.FocuserTCP_Port is positive and otherwise
 * mTelCon.AFocuser, and a focuser exception disconnects the focuser and cancels autofocus.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Policy;
using System.Timers;
using System.Windows.Forms;
using MyUtils;
using ConfigCntrl;
using TelControlns;
using IPCameraClientNS;
using MaximCamNS;
using Cymera;
using SGPClientCameraNS;
using TalviNia;


namespace ScriptNS
{
	public partial class Script : Form
	{
		/// <summary>
		/// Every exit path clears InPhotoTimer. A path that skipped this would leave the guard set,
		/// and every later tick would return at once.
		/// </summary>
		private void PhotoTimer_Tick(object sender, EventArgs e)
		{
			PhotoTimerCnt++;
			if (InPhotoTimer) return; // re-entrancy....
			InPhotoTimer = true;
			if (PhotoInitState == 0)
			{
				InPhotoTimer = false;
				return;
			}
			try
			{
				// check first for an abort....
				if (ScriptRunning)
				{
					// A running script abandons the photo init and clears the pending Ascom
					// request.
					PhotoInitState = 0;
					mTelCon.DoAPhotoInitAscom = 0;
					InPhotoTimer = false;
					return;

				}

				if (PhotoInitState == 1)
				{
					// start it rolling...
					PhotoInitState = 2;
					// State 1 only sets the binning, so the exposure starts on the next tick.
					SetTheBinning();
					InPhotoTimer = false;
					return;
				}
				if (PhotoInitState == 2)
				{
					// start a capture...
					DoExposure((double)NUDExposure.Value, CNST.DataPath + GetFitsFileName(0), ScriptBin);
					// On later ticks, state 3 measures elapsed time from CaptureStartTime and
					// polls the camera.
					PhotoInitState = 3;
					InPhotoTimer = false;
					return;
				}
				if (PhotoInitState == 3)
				{
					// wait for capture to finish...
					long d = DateTime.Now.Ticks - CaptureStartTime.Ticks;
					long ExpMS;
					// Ticks are 100 ns, so one second is 10,000,000. For a 10 s exposure with
					// CamTimeout 20 on a non-MCam camera, the limit is 100e6 + 30e6 + 200e6 =
					// 330e6 ticks, which is 33 s. The cast to long drops any fractional seconds of
					// exposure.
					if (MCam) ExpMS = (long)NUDExposure.Value * 10000000L + 30000000; // add 3 seconds
					else ExpMS = (long)NUDExposure.Value * 10000000L + 30000000 + cfg.CamTimeout * 10000000;
					if (d > ExpMS)
					{
						// After the timeout the save in state 4 is attempted whether or not the
						// camera reported ready.
						PhotoInitState = 4;
						WriteScriptLog("A Long Time! going to PhotInitState 4");
					}
					else
					{
						if (mCamera != null)
						{
							if (mCamera.ImageReady) PhotoInitState = 4;
						}
						else if (SGPCam)
						{
							// Dividing by 10000 turns ticks into milliseconds, so the SGP result
							// is only checked once 1000 ms have passed since the image start.
							if (((DateTime.Now.Ticks - SGPClientCamera.ImageStartTime) / 10000) > 1000) // 1 second is plenty -- more like 15 ms, but alust in case...
							{
								if (SGPClientCamera.Wait4ImageResponse != SGPClientCamera.WaitForImageResults.ImageWaiting)
									PhotoInitState = 4;
							}
						}
						else if (ACam)
						{
							int st = Cymera.AArtDll.AstroartRemote(12, "");

							// Any return other than 163 from query 12 counts as finished.
							if (st != 163) PhotoInitState = 4;
						}
						else if (NCam)
						{
							if (File.Exists(CNST.DataPath + FitsFileNameStr))
							{
								try
								{
									// Opening and at once closing a reader tests whether the file
									// can be opened yet. If it throws, the state stays 3 and the
									// check repeats on the next tick.
									StreamReader s8 = new StreamReader(CNST.DataPath + FitsFileNameStr);
									s8.Close();
									PhotoInitState = 4;
								}
								catch (Exception ie) { FileDeleteExeption(ie); }
							}
						}
						else if (httpCam || DSSCam)
						{
							if (httpCamera.ImageReady)
							{
								if (httpCamera.ErrorNum != 0)
								{
									MyUtil.YesNo("Problem reading the httpCamera image ", "Is the URL correct?", 5, mTelCon.AllRed);
									mTelCon.DoAPhotoInitAscom = 0;
									PlateSolveState = PhotoInitState = 0;
									InPhotoTimer = false;
									return;
								}
								PhotoInitState = 4;

							}
						}
						else if (IPCam)
						{
							// Because && binds tighter than ||, this reads as (IsLocal and
							// GotImage) or StatusDone set.
							if (IPCameraClient.IsLocal && IPCamera.GotImage || (IPCamera.CameraStatus & IPStatus.StatusDone) > 0)
							{
								if ((IPCamera.CameraStatus & IPStatus.StatusError) > 0)
								{
									MyUtil.YesNo("Problem reading the IPCamera image ", "Port Number OK?", 5, mTelCon.AllRed);
									mTelCon.DoAPhotoInitAscom = 0;
									PlateSolveState = PhotoInitState = 0;
									InPhotoTimer = false;
									return;
								}
								PhotoInitState = 4;
							}
						}
					}
					InPhotoTimer = false;
					return;
				}
				if (PhotoInitState == 4)
				{
					// If the save returns false, control falls through with the state still 4, so
					// the save is retried on the next tick.
					bool IsOK = DoSaveImage(CNST.DataPath + FitsFileNameStr, (double)NUDExposure.Value);
					if (IsOK)
					{
						if (BadCapture)
						{
							WriteScriptLog("BadCapture. Stopping PhotoInit.....");
							mTelCon.DoAPhotoInitAscom = 0;
							PhotoInitState = 0;
						}
						else
						{
							PhotoInitState = 5;
						}
						InPhotoTimer = false;
						return;
					}
				}
				else if (PhotoInitState == 5)
				{
					// do the PlateSolve
					int huh = DoPlateSolve(CNST.DataPath + FitsFileNameStr);
					// A negative result cancels and 1 means solved. Any other value leaves the
					// state at 5, so DoPlateSolve runs again on the next tick.
					if (huh < 0)
					{
						WriteScriptLog("Bad PlateSolve.  Cancelling PhotoInit");
						mTelCon.DoAPhotoInitAscom = 0;
						PlateSolveState = PhotoInitState = 0;
						InPhotoTimer = false;
						return;
					}
					if (huh == 1)
					{
						// The state is cleared first, so every early return below leaves the
						// machine idle.
						PhotoInitState = 0;
						bool IsOK = false;
						// Bit 33554432 selects the astrometry solver, bit 128 selects PS3, and
						// otherwise the result is read from the file. In PossibleFalseSolve, bit 1
						// flags an image-size mismatch and bit 2 a coordinate mismatch, and the
						// user chooses to continue or cancel.
						if ((cfg.Option3Bits & 33554432) > 0)
						{
							if (astrometry.PossibleFalseSolve > 0)
							{
								string s2 = "Possible False Platesolve\r\n";
								if ((astrometry.PossibleFalseSolve & 1) > 0) s2 += "Starting Image Size <> Solved Image Size.\r\n";
								if ((astrometry.PossibleFalseSolve & 2) > 0) s2 += "Beginning and solved coordinates are different!\r\n";
								// Note that plate scale error would get caught by image size error.... 
								if (MyUtil.YesNo(s2 + "\r\n Do you want to continue? ", "Possible False PlateSolve!", 5, mTelCon.AllRed))
								{
									IsOK = GetRADecFromPlateSolveDll();
								}
								else
								{
									mTelCon.DoAPhotoInitAscom = 0;
									PlateSolveState = PhotoInitState = 0;
									InPhotoTimer = false;
									return;
								}
							}
							else IsOK = GetRADecFromPlateSolveDll();
						}
						else if ((cfg.Option3Bits & 128) > 0)
						{
							if (PS3.PossibleFalseSolve > 0)
							{
								string s2 = "Possible False Platesolve\r\n";
								if ((PS3.PossibleFalseSolve & 1) > 0) s2 += "Starting Image Size <> Solved Image Size.\r\n";
								if ((PS3.PossibleFalseSolve & 2) > 0) s2 += "Beginning and solved coordinates are different!\r\n";
								// Note that plate scale error would get caught by image size error.... 
								if (MyUtil.YesNo(s2 + "\r\n Do you want to continue? ", "Possible False PlateSolve!", 5, mTelCon.AllRed))
								{
									IsOK = GetRADecFromPlateSolveDll();
								}
								else
								{
									mTelCon.DoAPhotoInitAscom = 0;
									PlateSolveState = PhotoInitState = 0;
									InPhotoTimer = false;
									return;
								}
							}
							else IsOK = GetRADecFromPlateSolveDll();
						}
						else
						{
							IsOK = GetRADecFromPlateSolve(CNST.DataPath + FitsFileNameStr);
						}

						StarReading PhotoReading = new StarReading();
						PhotoReading.Ra = FitsPSRA;
						PhotoReading.Dec = FitsPSDec;
						Coordinates tcd = new Coordinates();
						if (!IsOK)
						{
							WriteScriptLog("Bad Solve from PlateSolve... Cancelling Photoinit....");
							PhotoInitState = 0;
							mTelCon.DoAPhotoInitAscom = 0;
							InPhotoTimer = false;
							return;
						}
						// 0.01745329251994 is pi/180, which turns latitude degrees into radians.
						// The solved RA becomes an hour angle at the current time, then alt/az, so
						// that a solution below the horizon limit is rejected.
						mTelCon.RaDec2AltAz(mTelCon.GetHourAngleScpTm(PhotoReading.Ra, DateTime.Now), PhotoReading.Dec,
							cfg.SiteLatitude * 0.01745329251994, tcd);
						if (cfg.IsBelow(tcd.DecAlt, tcd.HrAz))
						{
							MyUtil.YesNo("Possible False PlateSolve, Returned Coordinates Below Horizon Limit\n Canceling.... ", "Possible False PlateSolve!", 5, mTelCon.AllRed);
							mTelCon.DoAPhotoInitAscom = 0;
							PlateSolveState = PhotoInitState = 0;
							InPhotoTimer = false;
							return;
						}
						// TestImage suppresses applying the solution, and it is cleared afterwards
						// either way.
						if (!TestImage)
						{
							int num = mTelCon.pxpW.PointXP.NumCalStars;
							// num counts calibration stars, or calibration points when Option2Bits
							// bit 1073741824 is set. It is only used in the button-press branch.
							if ((cfg.Option2Bits & 1073741824) > 0) num = mTelCon.PointXP.NumCalPoints;
							// In the low two bits, 1 selects a full init, 2 an offset init, 3 an
							// added init point, and 0 the button-press path.
							if ((mTelCon.DoAPhotoInitAscom & 3) == 1)
							{
								// do a full init.....
								infm.DoInit(PhotoReading.Ra, PhotoReading.Dec, 0, mTelCon, cfg);
							}
							else if ((mTelCon.DoAPhotoInitAscom & 3) == 2)
							{
								// do an offset init.....
								mTelCon.OffsetInit(PhotoReading, mTelCon.AltOpposite, true, false);
							}
							else if ((mTelCon.DoAPhotoInitAscom & 3) == 3)
							{
								// add an init point...
								mTelCon.AddInitPoint(PhotoReading, -1, mTelCon.AltOpposite);
							}
							else
							{
								// button press...
								if (num == 0) mTelCon.OffsetInit(PhotoReading, mTelCon.AltOpposite, false, false);
								// In the button-press path, an offset init runs before the full
								// init when there is no calibration data yet.
								infm.DoInit(PhotoReading.Ra, PhotoReading.Dec, 0, mTelCon, cfg);
							}
						}
						TestImage = false;
						PlateSolveState = PhotoInitState = 0;
						InPhotoTimer = false;
						return;
					}
					if (huh == -1)
					{
						WriteScriptLog("Bad PlateSolve-1.  Cancelling PhotoInit");
						mTelCon.DoAPhotoInitAscom = 0;
						PhotoInitState = 0;
						InPhotoTimer = false;
						return;
					}
					InPhotoTimer = false;
					return;
				}
			}
			catch (Exception e1)
			{
				WriteScriptLog("Exc while PhotoIniting.  Ex=" + e1.Message);
				mTelCon.DoAPhotoInitAscom = 0;
				PhotoInitState = 0;
				InPhotoTimer = false;
				return;
			}
			// This is reached when a save in state 4 fails.
			InPhotoTimer = 
				false;
		}
		private void BTPhotoInit_Click(object sender, EventArgs e)
		{
			DoAPhotoInit();
		}
		/// <summary>
		/// When no script is running and no photo init is active, this arms state 1. It also
		/// deletes the previous output file, so the NCam existence check in state 3 cannot pick up
		/// an old image. When a script is running, it cancels instead.
		/// </summary>
		internal void DoAPhotoInit()
		{
			if (PS3 != null) { PS3.Show(); }
			else if (astrometry != null)
			{
				if (astrometry.IsHidden) { astrometry.IsHidden = false; astrometry.Visible = true; }
			}

			// JPG is used only when the checkbox is set and the camera is not IPCam.
			if (CBUseJPG.Checked && !IPCam) FitsFileNameStr = "DefaultPS.jpg"; else FitsFileNameStr = "DefaultPS.fit";
			if (ScriptRunning)
			{
				mTelCon.DoAPhotoInitAscom = 0;
				PhotoInitState = 0;
			}
			else
			{
				// A photo init that is already in progress is not restarted.
				if (PhotoInitState != 0) return;
				BadCapture = false;
				PlateSolveState = 0;
				PhotoInitState = 1;
				FitsFileNumber = -1;
				if (File.Exists(CNST.DataPath + FitsFileNameStr))
				{
					try
					{
						// A failed delete is ignored and the init still starts.
						File.Delete(CNST.DataPath + FitsFileNameStr);
					}
					catch
					{
					}
				}
			}
		}

		private void ExcFromFocuser()
		{
			mTelCon.DisconnectFocuser("Exception From Focuser");
			CancelAutoFocus();
		}

		/// <summary>
		/// Temperature compensation is read and then switched off before focusing, and
		/// FocuserIsInTempCompOnStart keeps the earlier setting. If autofocus is already running, a
		/// pending remote request is answered with a message and cleared.
		/// </summary>
		private void DoARemoteAutoFocus()
		{
			if (mTelCon.AFocuser != null)
			{
				BTMoveFocuserTo.Enabled = BTGoAutoFocus.Enabled = BTStopAutoFocus.Enabled = true;
				if (mTelCon.AFocuser != null && mTelCon.AutoFocusState == 0)
				{
					try { TempCompAvailable = mTelCon.AFocuser.TempCompAvailable; }
					catch { ExcFromFocuser(); }
					if (TempCompAvailable)
					{
						try
						{
							FocuserIsInTempCompOnStart = mTelCon.AFocuser.TempComp;
							mTelCon.AFocuser.TempComp = false;
						}
						catch { ExcFromFocuser(); }
					}
					else
					{
						FocuserIsInTempCompOnStart = false;
					}
					DidFocus = false;
					mTelCon.DoAPhotoInitAscom = 0;
					PhotoInitState = PlateSolveState = 0;
					mTelCon.AutoFocusState = 1;
					FocusExposureCnt = (int)NUDHowManyExposures.Value;
					FocusBin = FocusExposureBin = (int)NUDFocusBinning.Value;
					FocusExposureLen = (double)NUDFocusExposure.Value;
					BTGoAutoFocus.Text = "Focusing...";
				}
				else
				{
					if (mTelCon.DoAnAutofocus > 0)
					{
						mTelCon.RemoteAutoFocusMessage = "AutoFocus is already running!";
						mTelCon.DoAnAutofocus = 0;
					}
				}
			}
		}

		private void BTGoAutoFocus_Click(object sender, EventArgs e)
		{
			// Autofocus starts only when a connected TCP focuser or an ASCOM focuser exists and
			// autofocus is idle; otherwise it is cancelled. A TCP focuser is treated as having no
			// temperature compensation. Any pending photo init is cleared before AutoFocusState
			// becomes 1.
			if (((cfg.FocuserTCP_Port > 0 && CymeRaTCPFocuserConnected) || mTelCon.AFocuser != null) && mTelCon.AutoFocusState == 0)
			{
				if (CymeRaTCPFocuserConnected) { TempCompAvailable = false; }
				else
				{
					try { TempCompAvailable = mTelCon.AFocuser.TempCompAvailable; }
					catch { TempCompAvailable = false; ExcFromFocuser(); return; }
				}
				if (TempCompAvailable)
				{
					FocuserIsInTempCompOnStart = mTelCon.AFocuser.TempComp;
					mTelCon.AFocuser.TempComp = false;
				}
				else
				{
					FocuserIsInTempCompOnStart = false;
				}
				DidFocus = false;
				mTelCon.DoAPhotoInitAscom = 0;
				PhotoInitState = PlateSolveState = 0;
				mTelCon.AutoFocusState = 1;
				FocusExposureCnt = (int)NUDHowManyExposures.Value;
				FocusBin = FocusExposureBin = (int)NUDFocusBinning.Value;
				FocusExposureLen = (double)NUDFocusExposure.Value;
				BTGoAutoFocus.Text = "Focusing...";
			}
			else CancelAutoFocus(); // this is more just a failsafe....
		}

		/// <summary>
		/// The focuser returns to FocuserStartPosition unless that position is 0.0, in which case
		/// it is not moved.
		/// </summary>
		private void CancelAutoFocus()
		{
			DidFocus = false;
			mTelCon.AutoFocusState = AutoFocusExposureState = 0;
			mTelCon.DoAnAutofocus = 0;
			BTGoAutoFocus.Text = "Do AutoFocus";
			FocuserDesiredPosition = FocuserStartPosition;
			if (FocuserDesiredPosition != 0.0d) MoveFocusTo(FocuserDesiredPosition);

		}
		private void DeleteAllFiles(string FolderPath, string SearchPattern)
		{
			// Only paths containing "FOCUS" in any letter case are cleared. The first failed
			// delete ends the loop and shows a message, and files already deleted stay deleted.
			if (FolderPath.ToUpper().IndexOf("FOCUS") < 0) return;
			try
			{
				string[] FileList = Directory.GetFiles(FolderPath, SearchPattern);
				if (FileList.Length == 0) return;
				for (int i = 0; i < FileList.Length; i++)
				{
					var ThisFile = FileList[i];
					File.Delete(ThisFile);
				}
			}
			catch (Exception e)
			{
				MyUtil.MessageBoxShow("Couldn't delete files: " + FolderPath + " Pattern=" + SearchPattern + " E=" + e.Message, strs[100], 8);
			}
		}

		/// <summary>
		/// The position comes from the TCP focuser when it is configured and connected, otherwise
		/// from the ASCOM Position. It is 0.0 when there is no focuser or the read throws.
		/// </summary>
		private double GetFocuserPosition()
		{
			double fp;
			if (cfg.FocuserTCP_Port > 0 && CymeRaTCPFocuserConnected)
			{
				fp = TCPFocuser.FPosition;
			}
			else
			{
				fp = 0.0d;
				if (mTelCon.AFocuser != null)
				{
					try { fp = mTelCon.AFocuser.Position; }
					catch { ExcFromFocuser(); fp = 0.0d; }
				}
			}
			return fp;
		}

		private bool IsFocuserMoving()
		{
			// This branch depends only on the port setting, not on the connection, and an
			// exception reports not moving.
			if (cfg.FocuserTCP_Port > 0)
			{
				try { return TCPFocuser.IsMovingFocuser; }
				catch { return false; }
			}
			else
			{
				if (mTelCon.AFocuser != null)
				{
					try
					{
						if (mTelCon.AFocuser != null) return mTelCon.AFocuser.IsMoving;
					}
					catch { ExcFromFocuser(); }
				}
			}
			return false;
		}

		private void MoveFocusTo(double MoveTo)
		{
			if (cfg.FocuserTCP_Port > 0)
			{
				if (TCPFocuser == null) return;
				if (CymeRaTCPFocuserConnected)
				{
					// The target is sent divided by 25400 as text, so 50800 becomes "MoveFocuserTo
					// 2". The ASCOM path below truncates the target to an int.
					TCPFocuser.DoSendString = "MoveFocuserTo " + (MoveTo / 25400d);
				}
			}
			else
			{
				if (mTelCon.AFocuser != null)
				{
					try { mTelCon.AFocuser.Move((int)MoveTo); }
					catch { ExcFromFocuser(); }
				}
			}
		}
		/// <summary>
		/// The TCP focuser returns 0. Once a read has thrown, CanReadFocuserTemp is false and every
		/// later call returns 42 without trying the focuser.
		/// </summary>
		private double GetFocuserTemp()
		{
			double temp;
			if (cfg.FocuserTCP_Port > 0) temp = 0; // we don't know.......
			else if (!CanReadFocuserTemp) temp = 42d;
			else
			{
				temp = 0;
				if (mTelCon.AFocuser != null)
				{
					try
					{
						temp = mTelCon.AFocuser.Temperature;
					}
					catch { CanReadFocuserTemp = false; temp = 0; }
				}
			}
			return temp;
		}
	}
}
