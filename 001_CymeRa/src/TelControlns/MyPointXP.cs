/*
 * Wraps one shared pointing-model component (the static PXP) and forwards calibration points, site
 * settings, file load/save and encoder-to-sky conversions to it. Most members check PXP for null,
 * fall back to a default or cached value, and route any exception to DopxpExc. DopxpExc counts
 * failures, appends them to PXPAXErrors.txt, and after more than 100 disposes and recreates the
 * component and sets NeedsRestart. SaveFile and LoadFile raise PXPBusy while they run, and during
 * that time NumCalPoints and both conversion methods return their last cached results instead of
 * calling the component.
 */
using System;
using MyUtils;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace TelControlns
{
	/// Summary description for PointXP.
	internal class MyPointXP
	{
        /// <summary>
        /// Static, so every instance shares one component. It is set to null when construction or a
        /// restart fails, and members that check for null then return defaults instead of calling
        /// it.
        /// </summary>
        internal static PXPAX531.cPointXP PXP;
        internal string Version;
        /// <summary>
        /// Fixed at false, so pxpDebug is never opened and WritePXPLog returns at once; the
        /// finalizer closes the writer only when this is true.
        /// </summary>
        bool DoPXPLog = false;
        StreamWriter pxpDebug;
        /// <summary>
        /// Count from the last successful read of the component. It is returned while busy, when
        /// PXP is null or on an exception, and it is the cache key for ErrorNorth and ErrorWest.
        /// </summary>
        private int LastNumCalPoints = 0;
        /// <summary>
        /// Set only by SaveFile and LoadFile around their component call; a plain bool, read
        /// without locking by NumCalPoints and the conversion methods.
        /// </summary>
        private bool PXPBusy = false;

		/// <summary>
		/// One calibration point's fields copied out of the component, so AdjustLSTInCalPoints can
		/// remove every point and add it back.
		/// </summary>
		private class CalPoint
		{
			internal double zzPhiEnc;
			internal double zzThetaEnc;
			internal double zzRA;
			internal double zzDec;
			internal double zzLST;
			internal double zzJD;
			internal string zzTimeS;
			internal string zzDateS;
			internal bool zzUsed;
		}

		/// <summary>
		/// Deletes the error log left by the previous run, then creates the component and sets its
		/// password, its date and time from the computer clock, and its data path. DopxpExc repeats
		/// the same setup on restart.
		/// </summary>
		internal MyPointXP()
		{
			LastPXPAction = "StartUp";
			try
			{
                // Kept in its own try so that a failed delete still lets the component start.
                if (File.Exists(CNST.DataPath + "PXPAXErrors.txt"))
					File.Delete(CNST.DataPath + "PXPAXErrors.txt");
			}
			catch (Exception e1) { DopxpExc(e1, "PXPAXErrors.txt Delete Failure"); }
            
			try
			{
                if (DoPXPLog)
                {
                    
                    pxpDebug = new StreamWriter(CNST.DataPath + "pxpDebug.txt");
                    pxpDebug.WriteLine(MyUtil.MakeTimeString(DateTime.Now) + " Opening PointXP");
                }

				PXP = new PXPAX531.cPointXP();
				PXP.Password = "PXP_PASSWORD_PLACEHOLDER";
				Version = PXP.Version;
				PXP.LoadDateFromComputer();
				PXP.LoadTimeFromComputer();
				PXP.Path = CNST.DataPath;
			}
			catch (Exception e2)
			{
				// Leaves PXP null, so later members return defaults; DopxpExc can still write this
				// failure to the freshly cleared error log.
				WritePXPLog("PXPAxFailed to start");
				PXP = null;
				DopxpExc(e2, "PXPAXConstructor");
			}
		}

        /// <summary>
        /// Closes the debug writer only when logging was enabled and the writer exists; a close
        /// error is swallowed.
        /// </summary>
        ~MyPointXP()
        {
            if (DoPXPLog)
            {
                if (pxpDebug != null)
                {
                    try
                    {
                        pxpDebug.Close();
                    }
                    catch { }
                        }
            }
        }

		/// <summary>
		/// Reads every calibration point, removes them all, then adds each back with its LST
		/// rescaled about point 1's LST. Unlike the other members it has no null check or try
		/// block, so any component error reaches the caller.
		/// </summary>
		internal void AdjustLSTInCalPoints(double ConversionFactor)
		{
			int numCalPoints = PXP.NumCalPoints;
			// Sized one larger so array indices match the 1-based point indices passed to
			// GetCalPoint; slot 0 stays unused.
			CalPoint[] Pnt = new CalPoint[numCalPoints + 1];
			double PhiEnc = 0;
			double ThetaEnc = 0;
			double RA = 0;
			double Dec = 0;
			double LST = 0;
			double JD = 0;
			string TimeS = "";
			string DateS = "";
			// The ref arguments must be initialized before the first GetCalPoint call.
			bool Used = true;
			double LSTLow = 0;

			for (int i = 1; i < (numCalPoints + 1); i++)
			{
				Pnt[i] = new CalPoint();
				PXP.GetCalPoint((short)i, ref PhiEnc, ref ThetaEnc, ref RA, ref Dec,
					ref LST, ref JD, ref TimeS, ref DateS, ref Used);
				Pnt[i].zzPhiEnc = PhiEnc;
				Pnt[i].zzThetaEnc = ThetaEnc;
				Pnt[i].zzRA = RA;
				Pnt[i].zzDec = Dec;
				Pnt[i].zzLST = LST;
				Pnt[i].zzJD = JD;
				Pnt[i].zzTimeS = TimeS;
				Pnt[i].zzDateS = DateS;
				Pnt[i].zzUsed = Used;
				// Point 1's LST is the fixed reference, so point 1 keeps its LST exactly.
				if (i == 1) LSTLow = LST;
			}

			// All points are removed before any is re-added, so the re-added points can't be hit
			// by the removals.
			for (int i = 0; i < numCalPoints; i++)
			{
				PXP.RemoveCalPoint(1);
			}

			for (int i = 1; i < (numCalPoints + 1); i++)
			{
				PhiEnc = Pnt[i].zzPhiEnc;
				ThetaEnc = Pnt[i].zzThetaEnc;
				RA = Pnt[i].zzRA;
				Dec = Pnt[i].zzDec;
				LST = Pnt[i].zzLST;
				JD = Pnt[i].zzJD;
				TimeS = Pnt[i].zzTimeS;
				DateS = Pnt[i].zzDateS;
				double newLST = LST;
				double diff = (newLST - LSTLow);
				if (Math.Abs(diff) > 0.9) diff += 0.000000000010;
				diff *= ConversionFactor;
				// Example: LSTLow 1.0, point LST 1.2, factor 1.002 gives diff 0.2, scaled to
				// 0.2004, so the new LST is 1.2004.
				newLST = LSTLow + diff;
				// The saved Used flag is not passed back, because AddCalPoint takes no such
				// argument.
				PXP.AddCalPoint(PhiEnc, ThetaEnc, RA, Dec, newLST, JD, TimeS, DateS);
			}
		}

		#region Drivers

		/// <summary>
		/// Returns the component's live count and stores it in LastNumCalPoints. While busy, when
		/// PXP is null or after an exception, it returns the stored count instead.
		/// </summary>
		internal int NumCalPoints
		{
			get
			{
				if (PXPBusy)
                {
                    WritePXPLog(" PXPBusy! NOCP=LastNOCP=" + LastNumCalPoints.ToString());
                    return LastNumCalPoints;
                }

                else
				{
					try
					{
						if (PXP != null)
						{
							int NOCP = PXP.NumCalPoints;
							LastPXPAction = "NumCalPoints=" + NOCP.ToString();
                            WritePXPLog("NoOfCalPts=" + NOCP.ToString() + " MountType=" + PXP.MountType.ToString());
                            WritePXPLog(" NOCP=" + NOCP.ToString());

                            // Refreshing this cache is what lets ErrorNorth and ErrorWest notice
                            // that the point count has changed.
                            LastNumCalPoints = NOCP;
                            return NOCP;
						}
						else return LastNumCalPoints;
					}
					catch (Exception e) { WritePXPLog("Exception Getting NOCP. LNOCP=" + LastNumCalPoints.ToString());
                        DopxpExc(e, "NumCalPoints"); return LastNumCalPoints; }
				}
			}
		}

        /// <summary>
        /// Does nothing unless logging is enabled and the writer is open.
        /// </summary>
        private void WritePXPLog(string S)
        {
            if (!DoPXPLog) return;
            if (pxpDebug != null)
            {
                pxpDebug.WriteLine(MyUtil.MakeTimeString(DateTime.Now) + " " + S);
            }
        }


		/// <summary>
		/// The getter returns 0 when there is no component or the read fails. The setter skips the
		/// write when PXP is null but still records the action.
		/// </summary>
		internal double Pressure
		{
			get
			{
				try
				{
					if (PXP != null)
					{ 
                        double P = PXP.Pressure;
                        WritePXPLog("GetPress=" + P.ToString());
						LastPXPAction ="Getpressure";
						return P;
					}
					else return 0;
				}
				catch (Exception e) { WritePXPLog("GetPress Exc=" + e.Message); DopxpExc(e, "PressureGet"); return 0; }
			}
			set
			{
				try
				{
                    WritePXPLog("SetPress=" + value.ToString());
                    if (PXP != null) PXP.Pressure = value;
					LastPXPAction = "Setpressure";
                    
				}
				catch (Exception e) { 
                    WritePXPLog("SetPressExc=" + e.Message); DopxpExc(e, "PressureSet"); 
                }
			}
		}

		/// <summary>
		/// Behaves like Pressure, except that the setter does nothing at all when PXP is null.
		/// </summary>
		internal double Temperature
		{
			get
			{
				if (PXP != null)
				{
					try
					{
                        double T;
                        if (PXP != null) T = PXP.Temperature; else T = 0;
                        WritePXPLog("GetTemp=" + T.ToString());
						LastPXPAction = "GetTemperature";
						return T;
					}
					catch (Exception e) { WritePXPLog("GetTempExc=" + e.Message); DopxpExc(e, "TemperatureGet"); return 0; }
				}
				else return 0;
			}
			set
			{
				if (PXP != null)
				{
					try
					{
                        WritePXPLog("SetTemp=" + value.ToString());
                        PXP.Temperature = value;
						LastPXPAction = "SetTemperature";
					}
					catch (Exception e) { 
                        WritePXPLog("SetTempExc=" + e.Message); DopxpExc(e, "TemperatureSet"); }
				}
			}
		}

		/// <summary>
		/// The getter returns 0 when there is no component. It has no try block, so a component
		/// error reaches the caller.
		/// </summary>
		internal double Latitude
		{
			get
			{
				double Lat = 0;
				if (PXP != null) Lat = PXP.Latitude;
				return Lat;
			}
			set
			{
				try
				{
					if (PXP != null) PXP.Latitude = value;
                    WritePXPLog("SetLat=" + value.ToString());
					LastPXPAction = "SetLatitude";
				}
				catch (Exception e) { WritePXPLog("SetLat=" + value.ToString()); DopxpExc(e, "LatitudeSet"); }
			}
		}

		/// <summary>
		/// Same pattern as Latitude.
		/// </summary>
		internal double Longitude
		{
			get
			{
				double Long = 0;
				if (PXP != null) Long = PXP.Longitude;
				return Long;
			}
			set
			{
				try
				{
					if (PXP != null) PXP.Longitude = value;
                    WritePXPLog("SetLong=" + value.ToString());
					LastPXPAction = "SetLongitude";
				}
				catch (Exception e) { WritePXPLog("SetLong=" + value.ToString()); DopxpExc(e, "LongitudeSet"); }
			}
		}

		/// <summary>
		/// The getter returns 0 when there is no component and, like Latitude, does not catch
		/// errors.
		/// </summary>
		internal short MountType
		{
			get
			{
				if (PXP != null) return PXP.MountType;
                else return 0;
			}
			set
			{
				try
				{
					if (PXP != null)
					{
                        WritePXPLog("SetMountType="+value.ToString());
						PXP.MountType = value;
					}
					LastPXPAction = "SetLatitude";
				}
                catch (Exception e) {
                    WritePXPLog("SetMountTypeExc=" + value.ToString() + " Exc=" + e.Message);
                    DopxpExc(e, "MountTypeSet"); }
			}
		}

		/// <summary>
		/// Falls back to 2π when there is no component, that is, a full turn measured in radians.
		/// </summary>
		internal double ThetaCountsPerRev
		{
			get
			{
				double D = 0;
				if (PXP != null) {
					D = PXP.ThetaCountsPerRev;
					WritePXPLog("GetThetaCPR="+D.ToString());
					return D; 
				}
				else return 2*Math.PI;
			}
			set
			{
				try
				{
					if (PXP != null)
					{
                        WritePXPLog("SetThetaCPR="+value.ToString());
						PXP.ThetaCountsPerRev = value;
						LastPXPAction = "SetThetaCountsPerRev";
					}
				} catch(Exception E) { WritePXPLog("ExcInSetThetaCPR! E=" + E.Message); DopxpExc(E, "ThetaCPRSet"); }
			}
		}

		/// <summary>
		/// Same fallback and pattern as ThetaCountsPerRev.
		/// </summary>
		internal double PhiCountsPerRev
		{
			get
			{
				double D = 0;
				if (PXP != null) { 
					D = PXP.PhiCountsPerRev;
					WritePXPLog("GetPhiCPR="+D.ToString());
					return D; 
				}
				else return 2*Math.PI;
			}
			set
			{
				try
				{
					if (PXP != null)
					{
						WritePXPLog("SetPhiCPR="+value.ToString());
						PXP.PhiCountsPerRev = value;
						LastPXPAction = "SetPhiCountsPerRev";
					}
				} catch(Exception E) { DopxpExc(E, "PhiCPRSet"); }
			}
		}

		/// <summary>
		/// Defaults to true when there is no component.
		/// </summary>
		internal bool PhiPosCW
		{
			get
			{
                WritePXPLog("GetPhiPosCW");
				if (PXP != null) return PXP.PhiPosCW;
				else return true;
			}
			set
			{
				try
				{
					if (PXP != null)
					{
						WritePXPLog("SetPhiPosCW="+value.ToString());
						PXP.PhiPosCW = value;
						LastPXPAction = "SetPhiPosCW";
					}
				} catch(Exception E) { DopxpExc(E, "PhiPosCW"); }
			}
		}

		/// <summary>
		/// Defaults to true when there is no component.
		/// </summary>
		internal bool ThetaPosUp
		{
			get
			{
                WritePXPLog("GetThetaPosCW");
                if (PXP != null) return PXP.ThetaPosUp;
				else return true;
			}
			set
			{
				try
				{
					if (PXP != null)
					{
                        WritePXPLog("SetThetaPosCW=" + value.ToString());
						PXP.ThetaPosUp = value;
						LastPXPAction = "SetThetaPosUp";
					}
				} catch(Exception E) { DopxpExc(E, "ThetaPosUp"); }
			}
		}

		/// <summary>
		/// Cached by point count: the component is queried only when LastNumCalPoints differs from
		/// the count seen at the last query. Example: once NumCalPoints reads 5, the next call
		/// queries and stores the error, and later calls return that value until the count changes.
		/// The key is set before the query, so a failed query leaves the old error cached for that
		/// count.
		/// </summary>
		internal double ErrorNorth
		{
			get
			{
				try
				{
                    // Uses the cached count, not the live one, so NumCalPoints must be read first
                    // for a new point to trigger a fresh query.
                    short NOCP = (short)LastNumCalPoints;
                    if (LastNoOfCalPointsNorth == NOCP) return LastErrorNorth;
					if (PXP != null)
					{
                        LastNoOfCalPointsNorth = NOCP;
						double E = PXP.ErrorNorth;
                        WritePXPLog("GetErrorNorth=" + ToStrings.Rads2Degs(E,0));
						LastPXPAction = "ErrorNorth";
                        LastErrorNorth = E;
						return E;
					}
				}
				catch (Exception e) { 
                    WritePXPLog("GetErrorNorthExc=" + e.Message);
                    DopxpExc(e, "ErrorNorthGet"); }
				return 0;
			}
		}
        double LastErrorNorth = 0;
        double LastErrorWest = 0;
        internal short LastNoOfCalPointsWest = 0;
        internal short LastNoOfCalPointsNorth = 0;
		/// <summary>
		/// Same count-keyed caching as ErrorNorth, with its own key and value.
		/// </summary>
		internal double ErrorWest
		{
			get
			{
				try
				{
                    short NOCP = (short)LastNumCalPoints;
                    if (LastNoOfCalPointsWest == NOCP) return LastErrorWest;
					if (PXP != null)
					{
                        LastNoOfCalPointsWest = NOCP;
						double E = PXP.ErrorWest;
						WritePXPLog("GetErrorWest=" + ToStrings.Rads2Degs(E, 0));
						LastPXPAction = "ErrorWest";
                        LastErrorWest = E;
						return E;
					}
				}
				catch (Exception e) { WritePXPLog("GetErrorWestExc=" + e.Message); DopxpExc(e, "ErrorNorthGet"); }
				return 0;
			}
		}

		/// <summary>
		/// Passes the index straight to the component; LastNumCalPoints is not updated until
		/// NumCalPoints is next read.
		/// </summary>
		internal void RemoveCalPoint(short pnt)
		{
			try
			{
				if (PXP != null)
				{
                    WritePXPLog("RemoveCalPoint=" + pnt.ToString());
					PXP.RemoveCalPoint(pnt);
					LastPXPAction = "RemoveCalPont=" + pnt.ToString();
					LastPXPAction = "RemoveCalPont....";
				}
			}
			catch (Exception e) { WritePXPLog("RemCalPointExc=" + e.Message); DopxpExc(e, "RemoveCalPoint=" + pnt.ToString()); }
		}

		/// <summary>
		/// No null check or try block, so a missing component or a failed calibration throws to the
		/// caller; LoadFile relies on its own catch for this.
		/// </summary>
		internal void CalibrateAll()
		{
			PXP.Calibrate();
		}

		/// <summary>
		/// Adds one calibration point, filling in a missing time or date string first. The log
		/// shows angles in degrees (×57.2958 per radian) and RA/LST in hours (×3.8197, that is
		/// 12/π, per radian).
		/// </summary>
		internal void AddCalPoint(double PhiEnc, double ThetaEnc, double RA2000, double Dec2000,
			double LST, double JD, string TimeStr, string DateStr)
		{
			// Strings shorter than two characters, including empty ones, are replaced with the
			// current time or date. A null string throws here, outside the try.
			if (TimeStr.Length < 2) { TimeStr = DateTime.Now.ToLongTimeString(); }
			if (DateStr.Length < 2) { DateStr = DateTime.Now.ToShortDateString(); }
			try
			{
				if (PXP != null)
				{
					WritePXPLog("AddCalPointPre.MountType=" + PXP.MountType.ToString());
					WritePXPLog("AddCalPoint: PhiEnc=" + (PhiEnc * 57.29577951308).ToString() +
						", ThetEnc=" + (ThetaEnc * 57.29577951308).ToString() + ", RA=" +
						(RA2000 * 3.8197186342054).ToString() + ", Dec=" + (Dec2000 * 57.29577951308).ToString() + 
						", lst=" + (LST * 3.8197186342054).ToString() + ", JD=" +JD.ToString());
					PXP.AddCalPoint(PhiEnc, ThetaEnc, RA2000, Dec2000, LST, JD, TimeStr, DateStr);
					LastPXPAction = "AddCalPoint PhiEnc=" + PhiEnc.ToString() +
						" ThetaEnc=" + ThetaEnc.ToString() + " RA=" + RA2000.ToString() +
						" Dec=" + Dec2000.ToString() + " lst=" + LST.ToString() + " jd=" + JD.ToString();
				}
			}
			catch (Exception e)
			{
				WritePXPLog("AddCalPointExc=" + e.Message);
				DopxpExc(e, "AddCalPoint PhiEnc=" + PhiEnc.ToString() +
					" ThetaEnc=" + ThetaEnc.ToString() + " RA=" + RA2000.ToString() +
					" Dec=" + Dec2000.ToString() + " lst=" + LST.ToString() + " jd=" + JD.ToString());
			}
		}

		/// <summary>
		/// Shows the component's window. The user is told by message box if it is missing or fails
		/// to show.
		/// </summary>
		internal void ShowPointXP()
		{
			if (PXP != null)
			{
				try
				{
					WritePXPLog("ShowingPXP");
					PXP.ShowPointXP();
					LastPXPAction = "ShowPXPx";
				}
				catch (Exception e) { WritePXPLog("ShowingPXPExc=" + e.Message);
					MyUtil.MessageBoxShow("Couldn't Show PointXP, Version " + Version + ". Reason: " + e.ToString(), "", 8); 
					DopxpExc(e, "ShowPXP"); }
			}
			else MyUtil.MessageBoxShow("PointXP Active X is not available!","Not a good thing!",8);
		}
		/// <summary>
		/// Waits briefly for another file operation to finish, then saves, retrying once after a
		/// failure. It returns the component's result, or false when PXP is null or both attempts
		/// fail.
		/// </summary>
		internal bool SaveFile(string FullFileName)
		{
			int c = 0;
			// c goes up after each 100 ms sleep and the loop breaks once c passes 10, so it gives
			// up after about 1.1 s and goes on even if still busy.
			while (PXPBusy)
			{
				Thread.Sleep(100);
				c++;
				if (c > 10) { break; }
			}
			PXPBusy = true;
			string T = System.DateTime.Now.ToLongTimeString() + " ";
			try
			{
				if (PXP != null)
				{
					WritePXPLog("SavePXPFile=" + FullFileName);
					string FileName = FullFileName;
					// The path is copied into a local because the component takes it by ref.
					bool res = PXP.SaveFile(ref FileName);
					LastPXPAction = "SaveFile=" + FullFileName;
					PXPBusy = false;
					return res;
				}
			}
			catch (Exception e)
			{
				WritePXPLog("SavePXPFile=" + e.Message);
				DopxpExc(e, "SaveFile=" + FullFileName);
				MyUtil.MessageBoxShow("Saving the PXP File: \r\n" + FullFileName +
					"\r\n Failed. We'll try one more time... ", "", 8);
				// The second attempt runs only after the user has dismissed the failure message
				// box.
				try
				{
					if (PXP != null)
					{
						string FileName = FullFileName;
						bool res = PXP.SaveFile(ref FileName);
						LastPXPAction = "SaveFile2ndTry=" + FullFileName;
						PXPBusy = false;
						return res;
					}
				}
				catch (Exception ee)
				{
					DopxpExc(ee, "SaveFile=" + FullFileName);
					MyUtil.MessageBoxShow("Saving the PXP File: \r\n" + FullFileName +
						"\r\n Failed AGAIN!! Sorry about that... ", "", 8);
				}
			}
			PXPBusy = false;
			return false;
		}

        internal string LoadedFileName = "";
		/// <summary>
		/// Sets the busy flag, records the requested name even if loading fails, deletes the
		/// default PXP file, loads, then recalibrates. It returns false when PXP is null or on an
		/// exception.
		/// </summary>
		internal bool LoadFile(string FullFileName)
		{
			PXPBusy = true;
            LoadedFileName = FullFileName;
			// The default file is deleted before the load is attempted, whatever the outcome.
			if (File.Exists(TelControl.DefaultPXPFileName))
			{ File.Delete(TelControl.DefaultPXPFileName); }

			try
			{
				if (PXP != null)
				{
					WritePXPLog("LoadFile=" + FullFileName);
					string FileName = FullFileName;
					bool res = PXP.LoadFile(ref FileName);
					LastPXPAction = "LoadFile=" + FullFileName;
					PXPBusy = false;
                    // Runs after busy is cleared. If calibration throws, the catch below makes
                    // LoadFile return false even though the file was loaded.
                    CalibrateAll();
					return res;
				}
			}
			catch (Exception e)
			{
				WritePXPLog("LoadFileExc=" + e.Message);
				DopxpExc(e, "LoadFile=" + FullFileName);
                
			}
			PXPBusy = false;
			return false;
		}
		#endregion

		#region Conversions
		internal bool GetFieldAngleAndRate(double LST, double JD, double RA, double Dec, short TSign,
			ref double ParalacticAngle, ref double ParalacticRate)
		{
			if (PXP != null)
			{
				try
				{
					double PA = 0;
					double PR = 0;

					PR /= 7.27220521664304e-05;
                    ParalacticAngle = PA;
					ParalacticRate = PR;
				}
				catch { return false; }
			}
			return true;
		}

		private double LastRARad = 0;
		private double LastDeRad = 0;
		private double LastThetaEnc = 0;
		private double LastPhiEnc = 0;
        /// <summary>
        /// Label of the last component operation, written into each PXPAXErrors.txt line so the
        /// failing context can be seen.
        /// </summary>
        private string LastPXPAction = "";
        /// <summary>
        /// Set true only by DopxpExc after a successful restart; nothing in this class clears it.
        /// </summary>
        internal bool NeedsRestart = false;
		/// <summary>
		/// Converts encoder angles to J2000 RA/Dec. While busy it returns the last converted pair.
		/// When PXP is null the ref outputs keep the caller's values. On an exception both are
		/// zeroed.
		/// </summary>
		internal void EncoderToCelestial(double LST, double JD, double ThetaEnc, double PhiEnc,
			ref double RARad2000, ref double DecRad2000)
		{
			if (PXPBusy)
			{
				RARad2000 = LastRARad;
				DecRad2000 = LastDeRad;
				LastPXPAction = "EncToCel lst=" + LST.ToString() + " JD=" + JD.ToString() + " ThetaEnc="
					+ ThetaEnc.ToString() + " PhiEnc=" + PhiEnc.ToString();
				return;
			}

			if (PXP != null)
            {
                try
                {
                    WritePXPLog("EncToCel: LST=" + (LST * 3.8197186342054).ToString() +
						  ", JD=" + JD.ToString() + ", ThetaEnc=" + (ThetaEnc * 57.29577951308).ToString() +
						  ", PhiEnc=" + (PhiEnc * 57.29577951308).ToString());
                    PXP.EncoderToCelestial(LST, JD, ThetaEnc, PhiEnc,
                       ref RARad2000, ref DecRad2000);
                    // The cache is updated only after a successful conversion, so the busy path
                    // repeats the last good result.
                    LastRARad = RARad2000;
                    LastDeRad = DecRad2000;
                    LastPXPAction = "EncToCel Last Values Being Used. lst=" + LST.ToString() + " JD=" + JD.ToString() + " ThetaEnc="
                        + ThetaEnc.ToString() + " PhiEnc=" + PhiEnc.ToString();
                }
                catch (Exception e)
                {
                    WritePXPLog("EctToCelExc=" + e.Message);
                    RARad2000 = DecRad2000 = 0;
                    DopxpExc(e, "EncoderToCelestial LST=" + LST.ToString() + " JD=" + JD.ToString() + " ThetaEnc="
                        + (ThetaEnc * 57.29577951308).ToString() + " PhiEnc=" +
                        (PhiEnc * 57.29577951308).ToString());
                }
            }
        }

		/// <summary>
		/// Index is 1-based, as in AdjustLSTInCalPoints. When PXP is null or the call fails, the
		/// ref arguments are not set here.
		/// </summary>
		internal void GetCalPoint(short idx, ref double PhiEnc,
			ref double ThetaEnc, ref double RA, ref double Dec,
			ref double LST, ref double JD, ref string TimeS, ref string DateS,
			ref bool Used)
		{
			if (PXP != null)
			{
				try
				{
                    WritePXPLog("GetCalPoint=" + idx.ToString());
                    PXP.GetCalPoint(idx, ref PhiEnc, ref ThetaEnc, ref RA, ref Dec, ref LST,
						ref JD, ref TimeS, ref DateS, ref Used);
					LastPXPAction = "GetCalPoint";
				}
				catch (Exception e) { WritePXPLog("GetCalPointExc=" + e.Message); DopxpExc(e, "GetCalPointx"); }
			}
		}

		/// <summary>
		/// Same busy fallback as EncoderToCelestial, with the last encoder pair. LastThetaEnc and
		/// LastPhiEnc are updated after each successful conversion.
		/// </summary>
		internal void CelestialToEncoder(double LST, double JD, double RARad2000,
			double DecRad2000, short Tsign,
			ref double ThetaEnc, ref double PhiEnc)
		{
			if (PXPBusy)
			{
				ThetaEnc = LastThetaEnc;
				PhiEnc = LastPhiEnc;
				LastPXPAction = "CelToEnc. LastValues Being Used... LST=" + LST.ToString() + " JD=" +
					JD.ToString() + " ra=" + RARad2000.ToString() + " Dec=" + DecRad2000.ToString() +
					" tsign=" + Tsign.ToString();
				return;
			}
			
			// When PXP is null the ref outputs keep the caller's values; on an exception both are
			// set to 0.
			if (PXP != null)
            {
                try
                {
                    WritePXPLog("CelToEnc: LST=" +
						(LST * 3.8197186342054).ToString() + ", JD=" + JD.ToString() + ", RA=" + (RARad2000 * 3.8197186342054).ToString() +
						", Dec=" + (DecRad2000 * 57.29577951308).ToString() + ", tsign=" + Tsign.ToString());
                    PXP.CelestialToEncoder(LST, JD, RARad2000, DecRad2000, 
						Tsign, ref ThetaEnc, ref PhiEnc);
                    LastThetaEnc = ThetaEnc;
                    LastPhiEnc = PhiEnc;
					LastPXPAction = "CelToEnc LST=" + LST.ToString() + " JD=" +
						JD.ToString() + " ra=" + RARad2000.ToString() + " Dec=" + DecRad2000.ToString() +
						" tsign=" + Tsign.ToString();
                }
                catch (Exception e)
                {
                    WritePXPLog("CelToEncExc=" + e.Message);
                    ThetaEnc = PhiEnc = 0;
                    DopxpExc(e, "CelestialToEncoder=" + LST.ToString() + " JD=" +
                        JD.ToString() + " ra=" + RARad2000.ToString() + " Dec=" + DecRad2000.ToString() +
                        " tsign=" + Tsign.ToString());
                }
            }
        }
		#endregion

		#region ValueReturns
		/// <summary>
		/// Passes the ref arguments straight through. The log shows the two maximum errors in
		/// arcminutes (×3437.75 per radian).
		/// </summary>
		internal void GetErrors(ref double MaxErrSel, ref double RMSErrSel,
			ref double MaxErAl, ref double RMSErAl)
		{
			if (PXP != null)
			{
				try
				{
                    PXP.GetErrors(ref MaxErrSel, ref RMSErrSel, ref MaxErAl, ref RMSErAl);
					WritePXPLog("GetErrors=" + (MaxErrSel * 3437.7467707849).ToString() + 
						" " + (MaxErAl * 3437.7467707849).ToString());
					LastPXPAction = "GetErrors";
				}
				catch (Exception e) { WritePXPLog("GetErrorsExc=" + e.Message); DopxpExc(e, "GetErrors"); }
			}
		}
		#endregion

		/// <summary>
		/// Asks the component to shut down, ignoring any error including a null PXP, then kills a
		/// leftover PXPAX531 process if one exists.
		/// </summary>
		internal void ClosePXPAX()
		{
            Process[] PPP = null;
			try
			{
                WritePXPLog("KillPXP");
                try
                {
                    PXP.KillPointXP();
                }
                catch { };
                // Only the first process with that name is killed.
                PPP = Process.GetProcessesByName("PXPAX531");
                if (PPP.Length!=0)
                PPP[0].Kill();
			}
			catch (Exception e) { WritePXPLog("KillPXPExc=" + e.Message); }
		}

		/// <summary>
		/// Counts failures since start or since the last restart attempt; it is not reset while PXP
		/// is null.
		/// </summary>
		internal int PXPExceptions=0;
		internal string PXPExceptionString;
		/// <summary>
		/// Records every component failure: it bumps the counter, stores a timestamped summary in
		/// PXPExceptionString, and appends a line to PXPAXErrors.txt. A log write failure is
		/// ignored.
		/// </summary>
		private void DopxpExc(Exception e, string ES)
		{
			PXPExceptions++;
			PXPExceptionString = System.DateTime.Now.ToLongTimeString() + " " + e.Message + " " + ES;
			try
			{
				StreamWriter SW = File.AppendText(MyUtils.CNST.DataPath + "PXPAXErrors.txt");
                SW.WriteLine(DateTime.Now.ToLongTimeString() + "." + System.DateTime.Now.Millisecond.ToString() + "LastAct=" + LastPXPAction + " Exception in PXPAX! PXPAXFunction=" + ES + " ExcMess=" + e.Message);
                SW.Close();
            }
			catch { }
            // The 101st failure triggers a restart. With PXP null the counter keeps rising and no
            // restart is tried.
            if (PXPExceptions > 100)
            {
                if (PXP != null)
                {

                    PXPExceptions = 0;
                    // The old component is disposed first; an error there does not stop the new
                    // one from being created.
                    try { PXP.Dispose(); }
                    catch { }
                    try
                    {
                        StreamWriter SW = File.AppendText(MyUtils.CNST.DataPath + "PXPAXErrors.txt");
                        SW.WriteLine("Trying to Restart PXPAX.....");
                        SW.Close();
                        // Same setup as the constructor. Callers should watch NeedsRestart, since
                        // site and calibration settings are not reapplied here.
                        PXP = new PXPAX531.cPointXP();
                        PXP.Password = "PXP_PASSWORD_PLACEHOLDER";
                        Version = PXP.Version;
                        PXP.LoadDateFromComputer();
                        PXP.LoadTimeFromComputer();
                        PXP.Path = CNST.DataPath;
                        NeedsRestart = true;
                    }
                    catch (Exception E)
                    {
                        // After a failed restart PXP stays null, so the null-checking members
                        // return defaults from then on.
                        PXP = null;
                        StreamWriter SW = File.AppendText(MyUtils.CNST.DataPath + "PXPAXErrors.txt");
                        SW.WriteLine("Tried to Restart PXPAX.  Failed!" + ES + " ExcMess=" + E.Message);
                        SW.Close();

                    }
                }
            }
		}
	}
}
