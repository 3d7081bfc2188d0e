/*
 * Plans and drives the two telescope axes. It covers coordinated straight-line moves, a route
 * planner that keeps a slew above an altitude limit that depends on azimuth, a two-stage slew for
 * each axis, settle detection and tracking at sidereal rate. Find_KeepAbove_Route and
 * KeepAboveMoveStraightUp do not command motors; they fill KeepAboveArray, KeepAboveGoal,
 * KeepAboveAxis and the KeepAboveSlewRate fields and set KeepAboveUseRatesAndGoals.
 * KeepAboveArrayCopy mirrors the route into KeepAboveArrayForDisplay. Each call to SlewAzimuth or
 * SlewAltitude advances a stage held in the SlewingSeg1/SlewingSeg2 flags and hands off to
 * TrackAzNoError or TrackAl once the axis arrives. Angles are radians; configuration values are
 * scaled with the constants for π/180, arcminutes and arcseconds, and RA is logged in hours via
 * 12/π.
 */
namespace TelControlns
{
	using System;
	using System.IO;
	using System.Windows.Forms;
	using MyUtils;
	using ConfigCntrl;

	partial class TelControl:ServoCommNS.ServoComm
	{
		#region Coordinated and Manual Slew System
		/// <summary>
		/// Moves both axes to the given axis angles in radians so that they arrive together, and
		/// records a two-point route from the current RA/Dec to the target's equatorial form. The
		/// axis with the longer distance runs at its full slew rate and the other is scaled by the
		/// distance ratio. For example, PriDist 0.4, SecDist 0.1 and AzSlewRate 1000 give priSpeed
		/// 1000 and secSpeed 250. Each speed is then clamped to its own axis limit, because the
		/// scaled rate was derived from the other axis's limit.
		/// </summary>
		bool CoordinatedMoveAzAlt(double AxisAnglePri, double AxisAngleSec)
		{
			Coordinates Temp = new Coordinates();
			Coordinates AxisGoal = new Coordinates();

			AltAz2HrDec( AxisAnglePri, AxisAngleSec, AltOpposite, Temp);
			KeepAboveArray[0, 0] = CurRa;
			KeepAboveArray[0, 1] = CurDec;

			KeepAboveArray[1, 0] = Temp.HrAz;
			KeepAboveArray[1, 1] = Temp.DecAlt;
			// A zero RA in column 0 marks the end of the route for KeepAboveArrayCopy.
			KeepAboveArray[2, 0] = 0;

			KeepAboveArrayCopy();

			// Clearing the segment flags makes the next SlewAzimuth/SlewAltitude call start again
			// at stage 1, and the settle timers are reset to now.
			SlewingSeg2Az = SlewingSeg2Al = SlewingSeg1Az = SlewingSeg1Al = false;
			TrackingAfterSlewPri = TrackingAfterSlewSec = DateTime.Now.Ticks;

			// Compute the slew rates...
			double PriPos = GetPrimaryRads();
			double SecPos = GetSecondaryRads();
			HrDec2AltAz(Temp.HrAz, Temp.DecAlt, AxisGoal, true);
			double PriGoal = AxisGoal.HrAz;
			double SecGoal = AxisGoal.DecAlt;
			double PriDist = FindSlewDiffPri(AxisAnglePri, PriPos);
			double SecDist = FindSlewDiffSec(AxisAngleSec, SecPos);
			double priSpeed;
			double secSpeed;
			if (Math.Abs(PriDist) > Math.Abs(SecDist))
			{
				priSpeed = AzSlewRate;
				secSpeed = Math.Abs(AzSlewRate * (SecDist / PriDist));
			}
			else
			{
				secSpeed = AlSlewRate;
				priSpeed = Math.Abs(AlSlewRate * (PriDist / SecDist));
			}
			if (priSpeed > AzSlewRate) priSpeed = AzSlewRate;
			if (secSpeed > AlSlewRate) secSpeed = AlSlewRate;

			// Radians become motor ticks relative to the current encoder count: a quarter turn
			// (π/2) on a 1,000,000-tick axis adds 250,000 ticks.
			scMoveAzMotLoc(PriDist
				/ (2 * Math.PI) * AzMotorTicksPerRev + scAzMotEncLoc, priSpeed, 0, 247);

			scMoveAlMotLoc(SecDist
				/ (2 * Math.PI) * AlMotorTicksPerRev + scAlMotEncLoc, secSpeed, 0);


			KeepAboveUseRatesAndGoals = true;
			return true;

		}

		/// <summary>
		/// Builds a route straight up from the current azimuth to the given altitude and works out
		/// the matching proportional rates. It only stores the results in KeepAboveGoal,
		/// KeepAboveAxis and KeepAboveSlewRatePri/Sec and does not command the motors. StartPri and
		/// StartSec are the axis angles that the distances are measured from.
		/// </summary>
		bool KeepAboveMoveStraightUp(double altitude, double StartPri, double StartSec)
		{
			// SiteLatitude is in degrees. The result is offset by LocalSiderealTime and wrapped by
			// a single subtraction of 2π, so a sum up to 4π lands in range, but a negative one is
			// left as it is.
			Altaz2Radec(altitude, ScopeAz, cfg.SiteLatitude*0.01745329251994, KeepAboveGoal);
			KeepAboveGoal.HrAz += LocalSiderealTime;
			if (KeepAboveGoal.HrAz > 6.28318530718) KeepAboveGoal.HrAz -= 6.28318530718;

			KeepAboveArray[0, 0] = CurRa;
			KeepAboveArray[0, 1] = CurDec;

			KeepAboveArray[1, 0] = KeepAboveGoal.HrAz;
			KeepAboveArray[1, 1] = KeepAboveGoal.DecAlt;
			KeepAboveArray[2, 0] = 0;

			KeepAboveArrayCopy();

			HrDec2AltAz(KeepAboveGoal.HrAz, KeepAboveGoal.DecAlt, KeepAboveAxis, true);
			double PriGoal = KeepAboveAxis.HrAz;
			double SecGoal = KeepAboveAxis.DecAlt;

			double PriDist = FindSlewDiffPri(PriGoal, StartPri);
			double SecDist = FindSlewDiffSec(SecGoal, StartSec);
			// Same rate split as CoordinatedMoveAzAlt: the longer axis gets its full slew rate and
			// the other is scaled so both finish together.
			if (Math.Abs(PriDist) > Math.Abs(SecDist))
			{
				KeepAboveSlewRatePri = AzSlewRate;
				KeepAboveSlewRateSec = Math.Abs(AzSlewRate * (SecDist / PriDist));
			}
			else
			{
				KeepAboveSlewRateSec = AlSlewRate;
				KeepAboveSlewRatePri = Math.Abs(AlSlewRate * (PriDist / SecDist));
			}
			if (KeepAboveSlewRatePri > AzSlewRate) KeepAboveSlewRatePri = AzSlewRate;
			if (KeepAboveSlewRateSec > AlSlewRate) KeepAboveSlewRateSec = AlSlewRate;

			KeepAboveUseRatesAndGoals = true;
			return true;

		}

		/// <summary>
		/// Plans a slew from the current axis position to RealRADecGoal that stays above
		/// cfg.CurrentAlLimit at every sampled point. It walks the straight line in axis space in
		/// steps of roughly 5°. If any step dips below the limit, it retries with a goal raised a
		/// further 5° in altitude at the goal's azimuth. Past 65° it orders a straight-up climb and
		/// returns instead.
		/// </summary>
		void Find_KeepAbove_Route()
		{
			// Cannot do these calculations when close to the pole.
			if (NeedFlip)
			{
				return;
			}

			int Segments;
			double PriDist;
			double SecDist;
			double AltRaised = 0;
			bool OKtoStayAboveLimit;

			// Only the first call after a slew starts a fresh log file and zeroes every row; later
			// calls overwrite rows in place. A failure to delete the file is ignored.
			if (KeepAboveFirstFromSlew)
			{
				// Write a clean array.
				try
				{
					if (System.IO.File.Exists(CNST.DataPath + "KeepAbove.txt"))
					{
						System.IO.File.Delete(CNST.DataPath + "KeepAbove.txt");
					}
				}
				catch
				{
				}

				for (i = 0; i < KeepAboveArrayMaxLen; i++)
				{
					KeepAboveArray[i, 0] = 0.0;
					KeepAboveArray[i, 1] = 0.0;
				}
			}

			Coordinates Axis = new Coordinates();
			Coordinates Eq = new Coordinates();
			Coordinates AltAz = new Coordinates();
			Coordinates EqGoal = new Coordinates();
			Coordinates SegAltAz = new Coordinates();

			AltRaised = 0;

			EqGoal.HrAz = RealRADecGoal.HrAz;
			EqGoal.DecAlt = RealRADecGoal.DecAlt;

			System.IO.StreamWriter logfile = null;
			// The writer is opened in append mode and is non-null only when LogRoute is set, so
			// every write below is guarded by LogRoute, and each return path closes it.
			if ((LogRoute)) logfile = new System.IO.StreamWriter(MyUtils.CNST.DataPath + "KeepAbove.txt", true);
			double Start_Pri = GetPrimaryRads();
			double Start_Sec = GetSecondaryRads();

			if ((KeepAboveFirstFromSlew))
			{
				if ((LogRoute))
				{
					logfile.WriteLine(
						"\r\n\r\n" + MyUtil.MakeTimeStamp(DateTime.Now, true) + "**********************************************************");
					logfile.WriteLine("Starting Find_KeepAbove_Route.  First From Slew! *********");
				}
				KeepAboveFirstFromSlew = false;
			}
			else if ((LogRoute))
			{
				logfile.WriteLine(
					"\r\n\r\n" + MyUtil.MakeTimeStamp(DateTime.Now, true) + "****************************");
				logfile.WriteLine("Starting Find_KeepAbove_Route");
			}
			if ((LogRoute))
			{
				logfile.WriteLine(
					"StartGoalRA=" + (Math.Round(RealRADecGoal.HrAz * 3.8197186342054, 2)).ToString() +
						" StartGoalDec=" + (Math.Round(RealRADecGoal.DecAlt * 57.29577951308, 2)).ToString());
				logfile.WriteLine(
					"StrtPri=" + (Math.Round(Start_Pri * 57.29577951308, 2)).ToString() +
						" StrtSec=" + (Math.Round(Start_Sec * 57.29577951308, 2)).ToString());
			}

			// Each pass tries one candidate goal. The loop ends only by a return or by the break
			// once a route passes, and Start_Pri/Start_Sec are not re-read between passes.
			while ((true))
			{
				if (IsBelowHorizon)
				{
					double CurALLimit = cfg.CurrentAlLimit(ScopeAz);
					// Climbs to 7° above the limit at the current azimuth and clears
					// TemporaryAltLimit, so the next call does not wait on an older climb target.
					KeepAboveMoveStraightUp(CurALLimit + 7 * 0.01745329251994, Start_Pri, Start_Sec);
					if ((LogRoute))
					{
						logfile.WriteLine("Starting below Horizon Limit.... We're moving straight up");
						logfile.WriteLine(
							MyUtil.MakeTimeStamp(DateTime.Now, true) +
								" CurAlLmt=" + (Math.Round(CurALLimit * 57.29577951308, 2)).ToString() + " ScpAl=" + (Math.Round(ScopeAl * 57.29577951308, 2)).ToString() +
								" ScpAz=" + (Math.Round(ScopeAz * 57.29577951308, 2)).ToString());
						logfile.Close();
					}
					TemporaryAltLimit = 0;
					return;

				}
				// While the scope is still below the temporary limit, the straight-up move
				// is still in progress, so route planning is skipped.
				if (ScopeAl < TemporaryAltLimit)
				{
					if ((LogRoute))
					{
						logfile.WriteLine("Starting below Temporary Altitude Limit.... We're moving straight up");
						logfile.WriteLine(
							MyUtil.MakeTimeStamp(DateTime.Now, true) +
								" tmpAlLmt=" + (Math.Round(TemporaryAltLimit * 57.29577951308, 2)).ToString() +
								" ScpAl=" + (Math.Round(ScopeAl * 57.29577951308, 2)).ToString());
						logfile.Close();
					}
					return;

				}
				// Guess whether there is a problem. To do so, calculate the path in axis coordinates then calculate the altitude
				// of the points in between.
				HrDec2AltAz(EqGoal.HrAz, EqGoal.DecAlt, Axis, true);
				double AxGoalPri = Axis.HrAz;
				double AxGoalSec = Axis.DecAlt;
				// Reaching here means the scope is at or above any earlier climb target, so that
				// target no longer blocks planning.
				TemporaryAltLimit = 0;

				// AltAz holds the goal's azimuth and altitude; each raised goal keeps this azimuth
				// and adds AltRaised to this altitude.
				RaDec2AltAz(GetHourAngle(EqGoal.HrAz, 0), EqGoal.DecAlt, cfg.SiteLatitude * 0.01745329251994, AltAz);

				PriDist = FindSlewDiffPri(AxGoalPri, Start_Pri);
				SecDist = FindSlewDiffSec(AxGoalSec, Start_Sec);
				// At southern latitudes the secondary distance is negated before it is used for
				// segments, interpolation and rates.
				if (cfg.SiteLatitude < 0) SecDist = 0 - SecDist;
				if ((LogRoute))
				{
					logfile.WriteLine(
						"DistPri=" + (Math.Round(PriDist * 57.29577951308, 2)).ToString() +
							" DistSec=" + (Math.Round(SecDist * 57.29577951308, 2)).ToString());
				}

				// If we are already very close to the goal, don't worry about route checking...
				if ((Math.Abs(PriDist) < (3 * 0.01745329251994) &&
					Math.Abs(SecDist) < (3 * 0.01745329251994)))
				{
					KeepAboveUseRatesAndGoals = false;
					if ((LogRoute))
					{
						logfile.WriteLine(
							MyUtil.MakeTimeStamp(DateTime.Now, true) + "CloseEnough, returning...");
						logfile.Close();
					}
					KeepAboveArrayCopy();
					return;
				}

				double MinAlt = 0;
				bool HigherPriDist = (Math.Abs(PriDist) > Math.Abs(SecDist));
				// Segment count is the larger distance divided by 5°, rounded and made positive,
				// so 40° gives 8 steps. The early return leaves at least one distance of 3° or
				// more, so the count is at least 1 (0.6 rounds to 1). The count is capped at
				// KeepAboveArrayMaxLen-2 so that the goal row and the terminator still fit.
				if ((HigherPriDist)) Segments = (int)Math.Round(PriDist / (5 * 0.01745329251994));
				else Segments = (int)Math.Round(SecDist / (5 * 0.01745329251994));
				if (Segments < 0) Segments = 0 - Segments;
				if (Segments > KeepAboveArrayMaxLen - 2) Segments = KeepAboveArrayMaxLen - 2;
				double PriPortion = (PriDist / Segments);
				double SecPortion = (SecDist / Segments);

				OKtoStayAboveLimit = true;
				if ((LogRoute))
				{
					logfile.WriteLine();
				}
				// i is a class field, so after the loop it equals Segments and is reused below as
				// the goal row. Points are sampled from the start up to one step short of the
				// goal, and each write places a terminator after the newest point.
				for (i = 0; i < Segments; i++)
				{
					AltAz2HrDec(PriPortion * i + Start_Pri, SecPortion * i + Start_Sec, AltOpposite, Eq);
					KeepAboveArray[i, 0] = Eq.HrAz;
					KeepAboveArray[i, 1] = Eq.DecAlt;
					KeepAboveArray[i + 1, 0] = 0.0;
					if ((LogRoute))
						logfile.WriteLine(
							"Seg=" + (i).ToString() + " ra=" + (Math.Round(Eq.HrAz * 3.8197186342054, 2)).ToString() + " Dec=" + (Math.Round(Eq.DecAlt * 57.29577951308, 2)).ToString());
					// Check for altitude...
					RaDec2AltAz(GetHourAngle(Eq.HrAz, 0), Eq.DecAlt, cfg.SiteLatitude * 0.01745329251994, SegAltAz);
					// The altitude limit is looked up at each point's own azimuth.
					MinAlt = cfg.CurrentAlLimit(SegAltAz.HrAz);
					if (SegAltAz.DecAlt < MinAlt)
					{
						OKtoStayAboveLimit = false;
					}
				}
				if ((OKtoStayAboveLimit))
				{
					if ((LogRoute))
					{
						logfile.WriteLine(
							"Full route is above horizon limit. PriGT=" + HigherPriDist.ToString() + " AltRaised=" + AltRaised.ToString());
					}

					// Same proportional rate split as CoordinatedMoveAzAlt, using SecDist as it
					// stands after any southern-latitude negation.
					if ((HigherPriDist))
					{
						KeepAboveSlewRatePri = AzSlewRate;
						KeepAboveSlewRateSec = Math.Abs(AzSlewRate * (SecDist / PriDist));
					}
					else
					{
						KeepAboveSlewRateSec = AlSlewRate;
						KeepAboveSlewRatePri = Math.Abs(AlSlewRate * (PriDist / SecDist));
					}
					if (KeepAboveSlewRatePri > AzSlewRate) KeepAboveSlewRatePri = AzSlewRate;
					if (KeepAboveSlewRateSec > AlSlewRate) KeepAboveSlewRateSec = AlSlewRate;
					// With a raised goal, Eq still holds the last sampled point, one step short of
					// the raised goal, and that point becomes KeepAboveGoal.
					if (AltRaised == 0)
					{
						// We need to go after the original goal...
						KeepAboveGoal.HrAz = RealRADecGoal.HrAz;
						KeepAboveGoal.DecAlt = RealRADecGoal.DecAlt;
					}
					else		// Otherwise go after the Eq. point in Eq coordinates, not in Axis coordinates.
					{
						KeepAboveGoal.HrAz = Eq.HrAz;
						KeepAboveGoal.DecAlt = Eq.DecAlt;
					}
					// Segments is at most KeepAboveArrayMaxLen-2, so rows i and i+1 both lie
					// within the array.
					KeepAboveArray[i, 0] = KeepAboveGoal.HrAz;
					KeepAboveArray[i, 1] = KeepAboveGoal.DecAlt;
					KeepAboveArray[i + 1, 0] = 0.0;
					KeepAboveArray[i + 1, 1] = 0.0;
					HrDec2AltAz(KeepAboveGoal.HrAz, KeepAboveGoal.DecAlt, KeepAboveAxis, true);
					KeepAboveUseRatesAndGoals = true;
					if ((LogRoute))
					{
						logfile.WriteLine(
							"Break! KeepAbGoalRA=" + (Math.Round(KeepAboveGoal.HrAz * 3.8197186342054, 2)).ToString() +
								" KeepAbGoalDec=" + (Math.Round(KeepAboveGoal.DecAlt * 57.29577951308, 2)).ToString());
						logfile.WriteLine(
							"RatePri=" + KeepAboveSlewRatePri.ToString() + " RateSec=" + KeepAboveSlewRateSec.ToString());
						logfile.WriteLine(
							"AxisPri=" + (Math.Round(KeepAboveAxis.HrAz * 57.29577951308, 2)).ToString() +
								" AxisSec=" + (Math.Round(KeepAboveAxis.DecAlt * 57.29577951308, 2)).ToString());
					}
					break;
				}

				// If we couldn't solve the above-horizon problem, raise altitude a little bit.
				AltRaised += (5 * 0.01745329251994);
				// For example, a goal at 52° altitude is retried at 57° and then 62°. The next
				// raise would reach 67°, which exceeds 65°, so the planner gives up and climbs
				// instead.
				if (AltAz.DecAlt + AltRaised > 65 * 0.01745329251994)
				{
					AltRaised = 0;
					// The climb target is 10° above the current altitude, capped at 70°. The move
					// aims 1° past it, so the scope ends above the limit that later calls wait on.
					TemporaryAltLimit = ScopeAl + 10 * 0.01745329251994;
					if (TemporaryAltLimit > 70 * 0.01745329251994) TemporaryAltLimit = 70 * 0.01745329251994;
					KeepAboveMoveStraightUp(TemporaryAltLimit + 1 * 0.01745329251994, Start_Pri, Start_Sec);
					if ((LogRoute))
					{
						logfile.WriteLine(
							MyUtil.MakeTimeStamp(DateTime.Now, true) + "Raised Altitude too much...We'll move up instead.");
						logfile.Close();
					}
					KeepAboveArrayCopy();
					return;
				}
				TemporaryAltLimit = 0;

				// Each raised goal is derived from the original goal's altitude plus the total
				// raise, not from the previous raised goal.
				Altaz2Radec(AltAz.DecAlt + AltRaised, AltAz.HrAz, cfg.SiteLatitude*0.01745329251994, EqGoal);
				EqGoal.HrAz += LocalSiderealTime;
				if (EqGoal.HrAz > 6.28318530718) EqGoal.HrAz -= 6.28318530718;

				if ((LogRoute))
				{
					logfile.WriteLine(
						"Raising Alt. NewRA=" + (Math.Round(EqGoal.HrAz * 3.8197186342054, 2)).ToString() +
							" NewDec=" + (Math.Round(EqGoal.DecAlt * 57.29577951308, 2)).ToString());
				}
			}
			LastNumOfSegments = Segments;
			KeepAboveArrayCopy();
			if (!(OKtoStayAboveLimit))
			{
				if ((LogRoute))
				{
					logfile.WriteLine("Couldn't find solution! Regular Slew....");
				}
				KeepAboveGoal.HrAz = RealRADecGoal.HrAz;
				KeepAboveGoal.DecAlt = RealRADecGoal.DecAlt;
				KeepAboveUseRatesAndGoals = false;
				HrDec2AltAz(KeepAboveGoal.HrAz, KeepAboveGoal.DecAlt, KeepAboveAxis, true);
			}

			if ((LogRoute))
			{
				logfile.WriteLine(MyUtil.MakeTimeStamp(DateTime.Now, true) + "Returning... A_OK ");
				logfile.Close();
			}
		}
		/// <summary>
		/// Mirrors the route into KeepAboveArrayForDisplay row by row, including the first row
		/// whose RA is 0.0, which marks the end; display rows after it keep their old values. At
		/// most KeepAboveArrayMaxLen-2 rows are copied. KeepAboveArrayCopying is true only while
		/// the copy runs.
		/// </summary>
		void KeepAboveArrayCopy()
		{
			KeepAboveArrayCopying = true;
			for (int k=0; k<KeepAboveArrayMaxLen-2; k++)
			{
				KeepAboveArrayForDisplay[k, 0] = KeepAboveArray[k, 0];
				KeepAboveArrayForDisplay[k, 1] = KeepAboveArray[k, 1];
				if (KeepAboveArray[k, 0] == 0.0)			// End of route.
				{
					break;
				}
			}
			KeepAboveArrayCopying = false;
		}

		#endregion
		#region Slew/Track Methods
		/// <summary>
		/// Both axes must settle. Because &amp;&amp; short-circuits, the secondary error history
		/// only advances on calls where the primary reports settled.
		/// </summary>
		bool IsTrackingSettled()
		{
			return(IsTrackingSettledPri() && IsTrackingSettledSec());
		}

		/// <summary>
		/// Reports the primary axis settled only when the current error and the three before it are
		/// all under SmartSlewSettleDist arcseconds; 10 arcseconds is about 4.85e-5 rad. Each call
		/// shifts the history. After the 88 rad seed written at the start of a slew, the fourth
		/// consecutive good call is the first that can return true.
		/// </summary>
		bool IsTrackingSettledPri()
		{

			double DegFromGoal = 0.0;
			bool RetVal = false;

			if (scBrushlessController)
			{
				// With a brushless controller, its position error is converted from motor ticks to
				// radians and subtracted from GAzError; otherwise GAzError is used alone. All
				// values are in radians.
				DegFromGoal = ((double)BLPositionErrorAz / cfg.AzMotTicksPerRev) * 2.0 * Math.PI;
			}

			DegFromGoal = Math.Abs(GAzError - DegFromGoal);

			double MaxError = (cfg.SmartSlewSettleDist * 0.000004848136811095);

			if ((DegFromGoal < MaxError) && (Last1ErrorAz < MaxError) && (Last2ErrorAz < MaxError) && (Last3ErrorAz < MaxError))
			{
				RetVal = true;
			}

			Last3ErrorAz = Last2ErrorAz;
			Last2ErrorAz = Last1ErrorAz;
			Last1ErrorAz = DegFromGoal;
			return (RetVal);
		}

		/// <summary>
		/// Same four-sample settle test as the primary axis, using the altitude errors and history.
		/// </summary>
		bool IsTrackingSettledSec()
		{
			double DegFromGoal = 0.0;
			bool RetVal = false;

			if (scBrushlessController)
			{
				DegFromGoal = ((double)BLPositionErrorAl / cfg.AlMotTicksPerRev) * 2.0 * Math.PI;
			}

			DegFromGoal = Math.Abs(GAlError - DegFromGoal);
			double MaxError = (cfg.SmartSlewSettleDist * 0.000004848136811095);

			if ((DegFromGoal < MaxError) && (Last1ErrorAl < MaxError) && (Last2ErrorAl < MaxError) && (Last3ErrorAl < MaxError))
			{
				RetVal = true;
			}
			Last3ErrorAl = Last2ErrorAl;
			Last2ErrorAl = Last1ErrorAl;
			Last1ErrorAl = DegFromGoal;
			return (RetVal);
		}

		/// <summary>
		/// Advances the azimuth slew by one step per call. Stage 1 aims at a point SlewB4Az degrees
		/// short of the goal, on the side the axis comes from. Within SlewEndTrackOrMovePri
		/// arcseconds of that point, the call re-reads the position, may resync the motor count and
		/// starts the settle timer. Stage 2 runs at Rate, in sidereal multiples, and hands off to
		/// TrackAzNoError once the axis is close and the timer has run out.
		/// </summary>
		void SlewAzimuth(double Rate, Coordinates desAxisPos)
		{
			// If either motor is under manual control, both motors stop and the step is abandoned.
			if (AlMotorMan || AzMotorMan)
			{
				StopScopeMotors(12);
				return;
			}
			double tmp;

			// If the goal has moved more than twice the end tolerance since the last call, the
			// slew restarts from stage 1.
			if (SlewingSeg2Az && Math.Abs(MyUtil.Distance(desAxisPos.HrAz, LastSlewGoalPri)) > (cfg.SlewEndTrackOrMovePri * 2 * 0.000004848136811095))
			{
				// Safety... This prevents problems when we are in seg2 and move too far off the original slew goal.
				// Possibly the new goal is between, so it is OK to let it slew rather than keep tracking, even though
				// the new position is _almost_ away from the old goal...
				SlewingSeg1Az = SlewingSeg2Az = false;
				TrackingAfterSlewPri = DateTime.Now.Ticks;
			}
			LastSlewGoalPri = desAxisPos.HrAz;

			// CurrentAz is wrapped into 0..2π for the distance tests.
			double ActualRA = CurrentAz;

			while ((ActualRA > 6.28318530718)) ActualRA = ActualRA - 6.28318530718;
			while ((ActualRA < 0)) ActualRA = ActualRA + 6.28318530718;

			// Return the Distance to the goal

			double Dist = Math.Abs(MyUtil.Distance(ActualRA, desAxisPos.HrAz));

			SlewingNow = SlewingAz = true;
			double precision = Math.Abs(RARateAdder) + Math.Abs(DecRateAdder);			// The more we move in any direction, the more we want to do precision.
			// Quartering the summed rate adders and flooring the result at 1 widens the stage-2
			// arrival window: adders of 6 and 2 give precision 2, which doubles the window.
			precision /= 4;
			if (precision < 1) precision = 1;

			// A negative rate places the stage-1 goal above the final goal and a positive rate
			// places it below, so the last stretch is covered at the stage-2 rate in the direction
			// of Rate.
			if ((Rate < 0)) AzSlewGoal = desAxisPos.HrAz + (cfg.SlewB4Az) * 0.01745329251994; else AzSlewGoal = desAxisPos.HrAz - (cfg.SlewB4Az) * 0.01745329251994;

			if ((!SlewingSeg1Az))
			{
				// We are at stage 1, slew just below goal.
				// Spelled out to set LOC and set Rate
				SlewingSeg1Az = true;
				MoveRaAz(AzSlewGoal);
				// Initialize this now, so we won't have to compare with the localsidereal...
				Last1ErrorAz = 88;
				Last2ErrorAz = 88;
				Last3ErrorAz = 88;
				return;
			}
			else if ((!SlewingSeg2Az))
			{
				// It is Seg. 2, just below goal.

				if (Math.Abs(MyUtil.Distance(ActualRA, AzSlewGoal))
					< (cfg.SlewEndTrackOrMovePri * 4.848136811095e-06))
				{
					// The position is re-read according to the option bits. The sources are Gurl,
					// fed from the raw motor and scope encoders, for the GOTO bits; the scope
					// encoder plus motor travel since scAzMotAtAzTick; the scope encoder alone; or
					// the motor encoder plus any brushless error. The result is then wrapped into
					// -2π..2π.
					if ((cfg.OptionBits & MyUtil.OptionBits.AzEncRawUsed) > 0)
					{
						if ((cfg.Option2Bits & MyUtil.Option2Bits.AzGOTO) > 0 ||
							(cfg.Option2Bits & MyUtil.Option2Bits.AzGOTONew) > 0)
						{
							ActualRA = Gurl.GetRAPosition(AzMotEncRaw, scAzMotAtAzTick, AzScpEncRaw, scAzScpGurlOffset);
						}
						else
						{
							ActualRA = ((scAzScpEncLoc) / (double)AzScopeTicksPerRev) * 6.28318530718;
							ActualRA += ((AzMotEncRaw - scAzMotAtAzTick) / (double)AzMotorTicksPerRev) * 6.28318530718;
						}
					}
					else if ((cfg.Option2Bits & MyUtil.Option2Bits.AzEncDirect) > 0)
					{
						ActualRA = ((scAzScpEncLoc) / (double)AzScopeTicksPerRev) * 6.28318530718;
					}
					else if ((cfg.OptionBits & MyUtil.OptionBits.AzEncDirect) > 0)
					{
						double AzEncFactor = scAzMotEncLoc;
						if (scBrushlessController) AzEncFactor += BLPositionErrorAz;
						ActualRA = (AzEncFactor / (double)AzMotorTicksPerRev) * 6.28318530718;
					}
					else
						ActualRA = ((scAzScpEncLoc) / (double)AzScopeTicksPerRev) * 6.28318530718;

					while ((ActualRA > 6.28318530718)) ActualRA -= 6.28318530718;
					while ((ActualRA < -6.28318530718)) ActualRA += 6.28318530718;

					// Unless the motor encoder is the direct position source, the motor count is
					// reset to that position. This happens every time when the AlEncRawUsed bit is
					// set, and otherwise, with ForceSlewsAz or UseSupAz, only when the two differ
					// by more than AzEncSupervisory arcminutes.
					if ((cfg.OptionBits & MyUtil.OptionBits.AzEncDirect) == 0)
					{
						if ((cfg.OptionBits & MyUtil.OptionBits.AlEncRawUsed) > 0)
						{
							scSetNewAzMotLoc((double)AzMotorTicksPerRev
								* (ActualRA / 6.28318530718), false, 8);
						}
						else if ((((cfg.OptionBits & MyUtil.OptionBits.ForceSlewsAz) > 0) ||
							 ((cfg.OptionBits & MyUtil.OptionBits.UseSupAz) > 0)))
						{
							double TempRA = (scAzMotEncLoc) /
								(double)AzMotorTicksPerRev * 6.28318530718;
							if ((Math.Abs(TempRA - ActualRA) >
								(cfg.AzEncSupervisory * 0.00029088820866572)))
							{
								scSetNewAzMotLoc((double)AzMotorTicksPerRev
									* (ActualRA / 6.28318530718), false, 9);
							}
						}
					}
					SlewStartTimeAz = DateTime.Now.Ticks;
					// .NET ticks are 100 ns, so TrackingAfterSlewTimePri seconds times 10,000,000
					// sets the time before which stage 2 will not declare arrival.
					TrackingAfterSlewPri = (long)(DateTime.Now.Ticks + cfg.TrackingAfterSlewTimePri * 10000000);
					SlewingSeg2Az = true;
					return;
				}
				else
				{
					MoveRaAz(AzSlewGoal);
					return;
				}
			}

			// we are at stage 2 - approaching actual goal.
			double NewRate;
			// Rate, in sidereal multiples, becomes a motor speed, and only the positive side is
			// capped at AzSlewRate. The axis is sent toward a point scFarEnoughAwayAz ticks away
			// in the sign of Rate, at the absolute speed.
			NewRate = MyUtil.TicksPerRev2SiderealRate(AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri) * Rate;
			if ((NewRate > AzSlewRate)) NewRate = AzSlewRate;

			if ((NewRate < 0))
			{
				NewRate = 0 - NewRate;
				scMoveAzMotLoc(scAzMotEncLoc - scFarEnoughAwayAz, NewRate, 0, 41);
			}
			else
			{
				scMoveAzMotLoc(scAzMotEncLoc + scFarEnoughAwayAz, NewRate, 0, 42);
			}
			// Dist uses ActualRA as read at the start of this call.
			Dist = Math.Abs(MyUtil.Distance(ActualRA, desAxisPos.HrAz));
			double test = cfg.SlewEndTrackOrMovePri * 0.000004848136811095;
			
			// The arrival tolerance is SlewEndTrackOrMovePri arcseconds, scaled by the tangent of
			// the goal's secondary angle, floored at one arcminute and then multiplied by
			// precision. The angle is clamped between 45° and just under 90° so the tangent stays
			// finite. For example, 30 arcseconds at 60° gives about 52 arcseconds, which the floor
			// raises to 60.
			double use_dec = desAxisPos.DecAlt;
			if (use_dec > 1.570796316795)
				use_dec = 1.570796316795;
			if (use_dec < Math.PI / 4.0)
				use_dec = Math.PI / 4.0;
			test = Math.Tan(use_dec) * test;
			if ((test < 0.0002908882086657))
				test = 0.0002908882086657;

			if ((Dist < (test * precision)))		// If close...
			{
				// Inside the window but before the settle time, the call does nothing more, and
				// the stage-2 command issued above stays in effect.
				if (DateTime.Now.Ticks < TrackingAfterSlewPri)
				{
					// Don't move, just wait and see...
				}
				else
				{
					// On arrival the flags clear so the next slew restarts at stage 1, and
					// tracking continues at Rate with a target relative to the current encoder
					// count.
					SlewingAz = SlewingSeg1Az = SlewingSeg2Az = ForceSlew = false;
					doneSlewingCnt++;
					TestCntP = 0;
					TrackAzNoError(Rate);
					// Bit 2 of StopAfterSlew belongs to this axis; the motors stop only when no
					// bits remain set.
					if ((StopAfterSlew & 2) > 0)
					{
						StopAfterSlew = StopAfterSlew & ~2;
						if ((StopAfterSlew == 0))
							StopScopeMotors(13);
					}
				}
				return;
			}
		}


		/// <summary>
		/// Altitude counterpart of SlewAzimuth. SlewingNow and SlewingAl are set even when a manual
		/// motor aborts the call, and the NegFlipNorth option always puts the stage-1 goal below
		/// the target. In stage 2 the speed is clamped in both directions and reversed at southern
		/// latitudes, and the settle timer is checked before the distance. The arrival tolerance is
		/// a fixed SlewEndTrackOrMoveSec arcseconds, and a call that is not yet close also commands
		/// MoveDeAlt toward the goal.
		/// </summary>
		void SlewAltitude(double Rate, Coordinates desAxisPos)
		{
			double actual = CurrentAl;

			SlewingNow = SlewingAl = true;
			if (AlMotorMan || AzMotorMan)
			{
				StopScopeMotors(14);
				return;
			}

			if (SlewingSeg2Al && Math.Abs(MyUtil.Distance(desAxisPos.DecAlt, LastSlewGoalSec)) > (cfg.SlewEndTrackOrMoveSec * 2 * 0.000004848136811095))
			{
				// Safety... Not sure why we need this in Declination.
				SlewingSeg1Al = SlewingSeg2Al = false;
				TrackingAfterSlewSec = DateTime.Now.Ticks;
			}
			LastSlewGoalSec = desAxisPos.DecAlt;

			if (!(SlewingSeg1Al))
			{
				if ((cfg.Option2Bits & MyUtil.Option2Bits.NegFlipNorth)>0)
				{
					AlSlewGoal = desAxisPos.DecAlt - (cfg.SlewB4Al) * 0.01745329251994;
				}
				else
				{
					if ((Rate < 0)) AlSlewGoal = desAxisPos.DecAlt + (cfg.SlewB4Al) * 0.01745329251994; else AlSlewGoal = desAxisPos.DecAlt - (cfg.SlewB4Al) * 0.01745329251994;
				}
				// We are at stage 1, slew just below goal.
				SlewingSeg1Al = true;
				double ActualAl = (scAlMotEncLoc) /
					(double)AlMotorTicksPerRev * 6.28318530718;
				MoveDeAlt(AlSlewGoal);
				// Initialize this now, so we won't have to compare with the localsidereal...
				Last1ErrorAl = 88;
				Last2ErrorAl = 88;
				Last3ErrorAl = 88;
				return;
			}
			else if ((!(SlewingSeg2Al)))
			{
				// It is Seg. 2, just below goal.

				if (Math.Abs(MyUtil.Distance(actual, AlSlewGoal))
						< (cfg.SlewEndTrackOrMoveSec * 4.848136811095e-06))
				{
					// Same position re-read and motor-count resync as at the end of azimuth stage
					// 1, using the altitude encoders and AlEncSupervisory. Here the resync that
					// happens every time depends on the AzEncRawUsed bit, and the position is not
					// wrapped.
					if ((cfg.OptionBits & MyUtil.OptionBits.AlEncRawUsed) > 0)
					{
						if ((cfg.Option2Bits & MyUtil.Option2Bits.AlGOTO)>0 ||
							(cfg.Option2Bits & MyUtil.Option2Bits.AlGOTONew)>0)
						{
							actual = Gurl.GetDecPosition(AlMotEncRaw, scAlMotAtAlTick, AlScpEncRaw, scAlScpGurlOffset);
						}
						else
						{
							double AlEncFactor = scAlScpEncLoc;
							actual = (AlEncFactor /
								(double)AlScopeTicksPerRev) * 6.28318530718;
							actual += ((AlMotEncRaw - scAlMotAtAlTick) / (double)AlMotorTicksPerRev) * 6.28318530718;
						}
					}
					else if ((cfg.Option2Bits & MyUtil.Option2Bits.AlEncDirect) > 0)
					{
						actual = ((scAlScpEncLoc) /
							(double)AlScopeTicksPerRev) * 6.28318530718;
					}
					else if ((cfg.OptionBits & MyUtil.OptionBits.AlEncDirect) > 0)
					{
						double AlEncFactor = scAlMotEncLoc;
						if (scBrushlessController) AlEncFactor += BLPositionErrorAl;
						actual = (AlEncFactor /
							(double)AlMotorTicksPerRev) * 6.28318530718;
					}
					else
						actual = ((scAlScpEncLoc) / (double)AlScopeTicksPerRev) * 6.28318530718;

					if ((cfg.OptionBits & MyUtil.OptionBits.AlEncDirect) == 0)
					{
						if ((cfg.OptionBits & MyUtil.OptionBits.AzEncRawUsed) > 0)
						{
							SetNewAlMotLoc((double)AlMotorTicksPerRev
								* (actual / 6.28318530718), false, 20);
						}
						else if ((cfg.OptionBits & MyUtil.OptionBits.ForceSlewsAl) > 0 ||
							(cfg.OptionBits & MyUtil.OptionBits.UseSupAl) > 0)
						{
							double TempAl = (scAlMotEncLoc) /
									(double)AlMotorTicksPerRev * 6.28318530718;
							if ((Math.Abs(TempAl - actual) >
								(cfg.AlEncSupervisory * 0.00029088820866572)))
							{
								scSetNewAlMotLoc((double)AlMotorTicksPerRev
									* (actual / 6.28318530718), false, 21);
							}
						}
					}
					SlewingSeg2Al = true;
					TrackingAfterSlewSec = (long)(DateTime.Now.Ticks + cfg.TrackingAfterSlewTimeSec * 10000000);
					return;
				}
				else
				{
					MoveDeAlt(AlSlewGoal);
					return;
				}
			}

			// we are at stage 2 - approaching actual goal.
			double NewRate;
			NewRate = MyUtil.TicksPerRev2SiderealRate(AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec) * Rate;
			if ((NewRate > AlSlewRate)) NewRate = AlSlewRate;
			if ((NewRate < -AlSlewRate)) NewRate = -AlSlewRate;

			// At southern latitudes the direction flips after clamping, as SecDist does in
			// Find_KeepAbove_Route and MinAl does in TrackAl.
			if (cfg.SiteLatitude < 0)
			{
				NewRate = 0 - NewRate;
			}

			if ((NewRate < 0))
			{
				NewRate = 0 - NewRate;
				scMoveAlMotLoc(scAlMotEncLoc - scFarEnoughAwayAl, NewRate, 0);
			}
			else
			{
				scMoveAlMotLoc(scAlMotEncLoc + scFarEnoughAwayAl, NewRate, 0);
			}
			actual = CurrentAl;
			double Dist = Math.Abs(MyUtil.Distance(actual, desAxisPos.DecAlt));

			if (DateTime.Now.Ticks < TrackingAfterSlewSec)
			{
				// Don't move. Just wait and see...
				return;
			}
			if ((Dist < Math.Abs((cfg.SlewEndTrackOrMoveSec * 4.848136811095e-06))))
			{
				SlewingAl = SlewingSeg1Al = SlewingSeg2Al = ForceSlew = false;
				LastSlewGoalSec = 0;
				TestCntS = -10;
				TrackAl(Rate);
				// Bit 1 of StopAfterSlew belongs to this axis; the motors stop once neither axis
				// bit remains.
				if ((StopAfterSlew & 1) > 0)
				{
					StopAfterSlew = StopAfterSlew & ~1;
					if ((StopAfterSlew == 0))
						StopScopeMotors(15);
				}
				return;
			}

			MoveDeAlt(desAxisPos.DecAlt);
		}

		/// <summary>
		/// Returns sin(lat) + tan(alt)·cos(π−Az)·cos(lat) for angles in radians. At 40° latitude
		/// and altitude 0 the tangent term vanishes and the result is sin 40°, about 0.643. The
		/// tangent term grows without bound as the altitude nears 90°.
		/// </summary>
		double GetAzRate(double Lat, double Alt, double Az)
		{
			return (Math.Sin((double)Lat) + Math.Tan((double)Alt) * Math.Cos((double)(Math.PI - Az)) * Math.Cos((double)Lat));
		}

		/// <summary>
		/// Returns sin(π−Az)·cos(lat); at Az = π/2 and 40° latitude this is cos 40°, about 0.766.
		/// </summary>
		double GetAlRate(double Lat, double Az)
		{
			return (Math.Sin((double)(Math.PI - Az))) * Math.Cos((double)(Lat));
		}

		/// <summary>
		/// Converts Rate from sidereal multiples to a motor speed and commands a fixed target of
		/// 1.5e9 ticks in the sign of Rate, independent of the current position.
		/// </summary>
		void TrackAz(double Rate)
		{
			double VirtualGoal = 1500000000;

			if ((Rate < 0))
			{
				Rate = 0 - Rate;
				VirtualGoal = 0 - VirtualGoal;
			}
			Rate = MyUtil.TicksPerRev2SiderealRate(AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri) * Rate;
			scMoveAzMotLoc(VirtualGoal, Rate, 0, 23);
		}

		/// <summary>
		/// Same conversion as TrackAz, but the target is only scFarEnoughAwayAz ticks past the
		/// current encoder count, so the command is relative to where the axis is now.
		/// </summary>
		void TrackAzNoError(double Rate)
		{
			double MinAz = scFarEnoughAwayAz;
			if ((Rate < 0))
			{
				Rate = 0 - Rate;
				MinAz = 0 - MinAz;
			}
			Rate = MyUtil.TicksPerRev2SiderealRate(AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri) * Rate;
			scMoveAzMotLoc(scAzMotEncLoc + MinAz, Rate, 0, 24);
		}

		/// <summary>
		/// Altitude version of TrackAzNoError: at southern latitudes the target side is flipped
		/// while the speed stays positive.
		/// </summary>
		void TrackAl(double Rate)
		{
			double MinAl = scFarEnoughAwayAl;
			if ((Rate < 0))
			{
				Rate = 0 - Rate;
				MinAl = 0 - MinAl;
			}
			Rate = MyUtil.TicksPerRev2SiderealRate(AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec) * Rate;
			if (cfg.SiteLatitude < 0) MinAl = 0 - MinAl;
			scMoveAlMotLoc(scAlMotEncLoc + MinAl, Rate, 0);
		}
		#endregion
	}
}
