using System;
using System.Text;
using System.Net.Sockets;

using System.Windows.Forms;
using ServoCommNS;		// access to the ServoComm Class that the scope class inherits
using ConfigCntrl;		// Acess to the Config Class
using MyUtils;
using CymeRa;
using System.IO;
using Console = System.Console;
using TelControlns;


namespace TelControlns
{
	//	This file contains all the methods that do the actual hardware or system control of the telescope
# region declarations
	internal partial class TelControl : ServoComm
	{
# region Declarations

		internal const int planetStart	=	10000000;
		internal const bool IsOneMeterAltAz = false;

		internal bool InitLookingEast;
// ReSharper disable RedundantNameQualifier
		internal Cymera.APECControl APECAl, APECAz;
// ReSharper restore RedundantNameQualifier

		internal double FinalSlewRA, FinalSlewDec;
		internal double FirstSlewAltitudeToStartFinalSlew;
		internal bool DoingStepSlewToAltitude;
		internal PointXPByCyreren pxpW;
		internal PECTables PTables;
		internal bool IsInitialized;
		internal double GAzError, GAlError;

		internal bool AdjustAnglesWinUp, AutoPECWinUp;
		internal bool Up,Down,CW,CCW;
		bool JUp,JDown,JCW,JCCW;
		internal bool Pan;

		// For the debugging, we want to be able to record just a bunch of manual motion
		internal bool ManualPECRecordArmed, AutoPECRecordArmed, ManualPECPlayArmed;

		internal bool KLeft, KRight, KUp, KDown, KSpeed, KEnter, KEscape;

#endregion
		internal bool AllRed; // The optimizers working variable
		internal Coordinates TelControlAltAz;
#region More Declarations
		internal ConfigCntrl.Config cfg;
		internal bool ScopeInitialized;
		internal double ScopeLatitude,ScopeLongitude;

		internal bool DoManualFlip;

		internal double GAlScp,GAlMot;

		int TTCnt;
		private System.Timers.Timer tTimer;

		internal System.DateTime StartTime;



		internal CymeRaWin STW;



		// ReSharper disable ConvertToConstant.Global
		internal double ParRate,ParAngle;			// rate & angle where parallactic close to being in sync.

		internal bool pxpUp6, pxpUp;				// user interface of pointxp
		internal bool PECUp;
		internal bool pecSynched;
		internal bool RateWinUp;
		bool StartedTimer;
		
		// needed for pointxp (2000 calcs)
		internal double JulDay;
		internal double LocalSiderealTime;
		internal double ScopeSiderealTime;
		internal static double CenturiesSince;
		
		// needed for parallactic stuff
		internal bool SlewStarted;
		internal bool SlewEnded;
		internal bool LogSatTrack;
		
		// some satisfying constants (to eliminate everyday, boring errors)
		const double SlewAboveAltLim = .5;			// Altitude setting when doing final slew of a two-set auto type

		bool NotGotMot;
		static bool InAddDebug2;
		const int MaxFileLengthLogEncoderCompareLog = 10000000;
		long TicksStart;

		internal bool StopAlAxisError;
		internal bool StopAzAxisError;

		bool MessageBoxCTI;
		

#endregion
# endregion
		internal double ScopeAz;
		internal double ScopeAl;

		internal double CurHr;
		internal double CurDec;
		internal double CurRa;
		internal int TelControlCtr;
		internal double NotSlewing;
		internal double RARateAdder;
		internal double DecRateAdder;
		internal double RAOffsetAxisRateAdder;
		internal double DecOffsetAxisRateAdder;
		internal double CurrentAz;
		internal double CurrentAl;
		private bool ShowedVersionMessageS;

		internal double CurDeReal;
		internal double CurRaReal;
		internal int iTrackingRate;
		int LastSecond;
		internal int InTimer;

		bool LastNoManFlip;
		bool NewFlipSide;
		bool DoingManualFlip;
		double PreManMFlipRA;

		int Catched, Here;
		internal int Caught,SlowThenTrack;

		bool lrec1st;
		internal bool LogDebug;
		internal int LogCnt;
		internal bool SetupRADecGoals;
		internal double GAzRate;
		internal double GAlRate;
		internal const long FloorDownOverrideMaxTime = 432000000000L;
		internal const int KeepAboveArrayMaxLen = 64;
		const double  DegsPerStep = 5;
		double KeepAboveSlewRatePri, KeepAboveSlewRateSec;
		bool StoppedOnManual;

#region PerhapsNotNeeded
		double LastAltTicks, LastAzTicks;
		internal double AzSlewGoal;
		internal double AlSlewGoal;
		const double AtParkThreshold = 30.0; // arc secs
		const int TicksAvgBufLen = 10;
		#endregion
		#region timeStuff
		double LastDateTime;
		System.DateTime BaseTime;
		internal System.DateTime ScopeTime;
		System.DateTime TempDT;
		internal int MillisecondsOffset;
		internal TimeSpan TimeDiffBetweenScopeAndSent;
		internal TimeSpan TimeDiffBetweenSentAndReceived;
		internal const double InternalPulldown = 100000.0; // Slow speed
		#endregion
		#region BigInterTelControl
		internal double AzPotAngle, AlPotAngle;

		#endregion
// ReSharper restore UnusedMember.Global
// ----------------- ASCOM Rotator Connect ----------------
		internal bool ConnectTheRotator(String R_Name)
		{
			// Without ASCOM, the rotator is cleared and the method reports failure without
			// attempting a connection.
			if ( ASCOMNotInstalled )
			{
				ARotator = null;
				return false;
			}

			try
			{
// ReSharper disable AssignmentIsFullyDiscarded
				if (R_Name.Length < 3)
				{
					ARotator = null;
					return false;
				}
				ARotator =  new MyRotator(R_Name);
				ARotator.Connected =  true;
// ReSharper restore AssignmentIsFullyDiscarded
			}
			catch (Exception e)
			{
				// Any failure while creating the driver or setting Connected tears down the
				// partial connection and leaves ARotator null.
				DisconnectRotator("Disconnecting Rotator in Connect Process! Reason="+e.Message);
				ARotator = null;
				return false;
			}
			return true;
		}

		// ReSharper disable UnusedParameter.Global
		internal string ConnectTheDome(string F_Name)
		{
			return "";
		}

		internal string ConnectTheFocuser(string F_Name)
		{
			if ( ASCOMNotInstalled )
			{
				AFocuser = null;
				return "Ascom is Not installed on your computer!";
			}

			try
			{
// ReSharper disable AssignmentIsFullyDiscarded
				if (F_Name.Length < 3)
				{
					AFocuser = null;
					return "You haven't selected a focuser in the 'Change Config/Ascom and Logging' section!";
				}
				AFocuser =  new MyFocuser(F_Name);
				AFocuser.Connected =  true;
// ReSharper restore AssignmentIsFullyDiscarded
			}
			catch (Exception e)
			{
				// Focuser failures go through the same teardown, and the exception message is
				// returned to the caller.
				DisconnectFocuser("Disconnecting Focuser in Connect Process! Reason="+e.Message);
				AFocuser = null;
				return "Exception while trying to connect to Focuser: "+F_Name+"! Mess="+e.Message;
			}
			return "Success";
		}

		internal void DisconnectRotator(String Mess)
		{
			if ( ASCOMNotInstalled )
			{
				ARotator = null;
				return;
			}

			// Calling this again after a disconnect does nothing, because ARotator is already
			// null.
			if (ARotator == null)
				return;
			if (Logging)
				MyUtil.AddDebugLine("Disconnected Dome because of Exception="+Mess);
			ARotator.Connected = false;
			ARotator.Dispose();
			ARotator = null;
		}

		internal void DisconnectDome(String Mess)
		{
		}

		internal void DisconnectFocuser(String Mess)
		{
			if ( ASCOMNotInstalled )
			{
				AFocuser = null;
				return;
			}

			if (AFocuser == null)
				return;
			if (Logging)
				MyUtil.AddDebugLine("Disconnected Focuser because of Exception="+Mess);
			// Unlike the rotator, errors during focuser disconnect are caught and logged. If
			// Connected or Dispose throws, AFocuser is not nulled.
			try
			{
				AFocuser.Connected = false;
				AFocuser.Dispose();
				AFocuser = null;
			}
			catch(Exception e)
			{
				if (Logging)
					MyUtil.AddDebugLine("Exception while disconnecting focuser! Mess="+e.Message);
			}
		}

		// ReSharper restore UnusedParameter.Global
// -------------- End of ASCOM Rotator Connect -------------




		internal bool SetupAltOpposite(double SecondaryAngleRads)
		{
			// This routine sets the global boolean AltOpposite depending upon what side the telescope is on.
			double d = SecondaryAngleRads * MyUtil.RadToDeg;

			// The northern hemisphere counts the scope as looking East when the angle lies outside
			// plus or minus HalfPI. The southern hemisphere uses the range HalfPI to 3*HalfPI.
			if (cfg.SiteLatitude >= 0.0)
			{
				if (SecondaryAngleRads > HalfPI || SecondaryAngleRads < -HalfPI)
				// Telescope is West of the pier pointing East:                    Down  =  AltOpposite
					AltOpposite = scLookingEast = true;
				// Telescope is East of the pier pointing West:							up    = !AltOpposite
				else AltOpposite = scLookingEast = false;
			}
			else
			{
				if (SecondaryAngleRads > HalfPI*3 || SecondaryAngleRads < HalfPI)
				{
					AltOpposite = scLookingEast = false;
				}
				else
				{
					AltOpposite = scLookingEast = true;
				}
			}
			return AltOpposite;
		}

		internal double AltQuad(double Alt)
		{
			SetupAltOpposite(Alt);
			// Make sure the InitLookingEast is set for the Initialization matrix after active park or following initialization
			if (AltOpposite != InitLookingEast && cfg.AlignmentMode == (int)MyConstants.AlignMode.AltAz)
			{
				InitLookingEast = AltOpposite;
			}
			else
			{
				InitLookingEast = scLookingEast = AltOpposite;
			}
			return Alt;
		}

		internal double AzQuad(double Az)
		{
			if (AltOpposite)
			{
			}
			return Az;
		}

	

# region SlewingOperations
		// this routine returns a double representing the scope's altitude position in radians, measured along the arc of declination
		internal double GetSecondaryRads()
		{
			// updates the Alignement Matrix

			double dAP, dSP;
			double da = scAlMotEncLoc;

			if (scBrushlessController) da += BLPositionErrorAl;

			// The nonlinear altitude drive maps the motor tick count to an arm length, then turns
			// that length into an angle with the law of cosines. With a = AlMotorTicksPerRev/4, a
			// tick count of a gives an arm of LengthZenith, and a tick count of 0 gives an arm of
			// LengthHorizon.
			if(cfg.DoNonLinearAltitude > 0)
			{
				double a = AlMotorTicksPerRev/4.0;
				// The tick count is inverted against a quarter revolution. For example, with 40000
				// ticks per rev, a = 10000, so a motor at 2500 ticks gives ztop = 7500 before the
				// zenith offset is added.
				double ztop = 0 - da + a;
				double armRange = (cfg.LengthHorizon - cfg.LengthZenith);
				// This adds a zenith offset of LengthZenith/armRange quarters. The result is that
				// a zero arm length lines up with the zenith end of the threaded travel.
				ztop += cfg.LengthZenith/armRange*a;
				double armLen = ztop/a*(cfg.LengthHorizon-cfg.LengthZenith);
				double SecMotAng = LawOfCosines(cfg.LengthA,armLen,cfg.LengthC);
				double d40 = SecMotAng*57.29577951308;

				// The angle formed at LengthZenith is subtracted, so the result is measured from
				// that zenith angle. The difference is then taken from HalfPI to turn it into an
				// altitude.
				SecMotAng -= LawOfCosines(cfg.LengthA,cfg.LengthZenith,cfg.LengthC);
				SecMotAng = 1.570796326795-SecMotAng;
				d40 = SecMotAng*57.29577951308;
				d40 = SecMotAng*57.29577951308;
				dSP = SecMotAng;
			}
			else
			{
// ReSharper disable once PossibleLossOfFraction
				dSP =  (da / AlMotorTicksPerRev) * TwoPI;	// radians for this position
			}

			// dAP is the scope-encoder angle and dSP is the motor angle. The branches below choose
			// one of them, or resynchronise the motor to the encoder.
			dAP = (scAlScpEncLoc/AlScopeTicksPerRev) * TwoPI;	// TwoPI

			// In the southern hemisphere both angles are mirrored as TwoPI minus the angle. An
			// input of exactly 0 would give TwoPI, so that case is folded back to 0.
			if ( cfg.SiteLatitude < 0 )  // Southern Hemmisphere invert the axis
			{
				dAP = TwoPI - dAP;
				if (dAP >= TwoPI)
					dAP -= TwoPI;
				dSP = TwoPI - dSP;
				if (dSP >= TwoPI)
					dSP -= TwoPI;
			}

			GAlScp = dAP;
			GAlMot = dSP;

			// The option bits are checked in a fixed order, and the first flag that is set wins.
			// FreshPolite on Option2Bits takes priority over every other mode.
			if ((cfg.Option2Bits & (int)MyConstants.Option2.FreshPolite) != 0) // Try it polite
			{
				return AltQuad(GAlScp); // Encoder
			}
			else if ((cfg.OptionBits & (int)MyConstants.Option.GurleyCalcsSec) != 0)
			{
				if ((cfg.Option2Bits & ((int)MyConstants.Option2.GurleyCalcsAzSec+(int)MyConstants.Option2.GurleyCalcsAltSec)) != 0)
				{
					dAP = Gurl.GetDecPosition(AlMotEncRaw,scAlMotAtAlTick,
						AlScpEncRaw,scAlScpGurlOffset);
				}
				else
				{
					dAP = (scAlScpEncLoc/AlScopeTicksPerRev) * TwoPI;	// TwoPI
					// This adds the motor travel since scAlMotAtAlTick onto the scope-encoder
					// angle. It is in raw ticks, scaled by the motor's own ticks per revolution.
					dAP = dAP + ((AlMotEncRaw - scAlMotAtAlTick)/AlMotorTicksPerRev) * TwoPI;
				}
				
				if ( cfg.SiteLatitude < 0 )  // Southern Hemmisphere invert the axis
				{
					dAP = TwoPI - dAP;
					if (dAP >= TwoPI)
						dAP -= TwoPI;
				}
				
				return AltQuad(dAP);
			}
			else if ((cfg.OptionBits & (int)MyConstants.Option.UseSetec) != 0)  // Use just the Scope position and replace the angle if out of range
			{
				return AltQuad(dSP);
			}
			else if ((cfg.OptionBits & (int)MyConstants.Option.EncoderSupervisorySec) != 0)
			{
				// IsAlSynched - this will skip any motor steps that are missing...and rebase the stepper to
				// match the encoder angle in use at the time
				if ( Math.Abs(dSP-dAP) > (cfg.AlEncSupervisory) * .00029088820866572 ) //Arcseconds to Radians
				{
					double al;
					// This rebases the motor location so that it matches the encoder angle. The
					// sign of the correction flips in the southern hemisphere because dAP and dSP
					// were mirrored above.
					if (cfg.SiteLatitude < 0)
						al = scAlMotEncLoc - (double)AlMotorTicksPerRev * ((dAP - dSP) / TwoPI);
					else
						al = scAlMotEncLoc + (double)AlMotorTicksPerRev * ((dAP - dSP) / TwoPI);
					scSetNewAlMotLoc(al, false, 17);
					return AltQuad(dAP);
				}
				else
					return AltQuad(dSP);
			}
			else if ((cfg.OptionBits & (int) MyConstants.Option.UseStepper) != 0)
			{ // Use and adjust to the encoder position...deviations to be determined at a later date.
				if ((cfg.OptionBits & (int) MyConstants.Option.UseSetec) != 0)
					return AltQuad(dSP);
				else
					return AltQuad(dAP);
			}
			else if (SlewingAl || NotPolite)
			{
				// Unlike the supervisory branch above, this difference is scaled by
				// radians-to-arcminutes and then compared directly against AlEncSupervisory.
				double diffAsec = (dSP-dAP)*3437.7467707849;
				double epi = cfg.AlEncSupervisory;
				if (Math.Abs(diffAsec) > epi)
				{
					double al;
					if (cfg.SiteLatitude < 0)
						al = scAlMotEncLoc - (double)AlMotorTicksPerRev * ((dAP - dSP) / TwoPI);
					else
						al = scAlMotEncLoc + (double)AlMotorTicksPerRev * ((dAP - dSP) / TwoPI);
					scSetNewAlMotLoc(al, false, 18);

					return AltQuad(dAP);
				}
				else
					return AltQuad(dSP);
			}
			else
				return AltQuad(dSP);	// update our Alignment Matrix with a copy of our rotors position
		}

		/// <summary>
		/// This function is the same arm-length-to-angle mapping as the nonlinear branch in
		/// GetSecondaryRads. It is kept apart so the intermediate values can be written to the
		/// console.
		/// </summary>
		double GetThreadLen(double MotLoc)
		{
			double Counts = MotLoc;
			double QmpTix = AlMotorTicksPerRev/4.0;

			// We want the arm to start here at 45 minus the opposite length from zenith
			// We need to find our torn arm length
			double zBot = 0-Counts + QmpTix;

			// The motor should be at zero length at this point
			double totArm = cfg.LengthHorizon - cfg.LengthZenith;

			// Adjust according to the zeniths angle
			zBot = zBot + cfg.LengthZenith/totArm*QmpTix;

			// Adjust the length now to project from horizon
			double torLen = zBot/QmpTix*(cfg.LengthHorizon-cfg.LengthZenith);

			// From here, it is like dealing with a Configure type of Nonlinear all over again!
			double ArmAng = LawOfCosines((double)cfg.LengthA, torLen, (double)cfg.LengthC);

			double LOCRslt = ArmAng;
			double thDid = LawOfCosines((double)cfg.LengthA,(double)cfg.LengthZenith,(double)cfg.LengthC);
			ArmAng -= thDid;
			double SecMotAng = HalfPI-ArmAng;
			double d40 = SecMotAng*57.29577951308;
			Console.WriteLine("motang="+Math.Round(d40,3).ToString()+"   armlen="+Math.Round(torLen,4).ToString()+"  almtr="+Math.Round(Counts)+"  almtrInv="+Math.Round(zBot,2)+"  LOCRslt="+Math.Round(LOCRslt*RadToDeg,3)+" LnZn="+Math.Round(thDid*RadToDeg,3).ToString());
			return SecMotAng;
		}

		// For the initial attempt there's no use to calculate the arm
		// length because of the motor being located at 45 degrees from zenith.
		double GetModifiedMotorTicks(double Counts)
		{
			Console.WriteLine("");
			// The value of len is only computed here. The returned ticks depend only on Counts and
			// the configured lengths.
			double len = GetThreadLen(scAlMotEncLoc);
			double totArm = cfg.LengthHorizon - cfg.LengthZenith;
			double d40 =Counts/AlMotorTicksPerRev*TwoPI;
			double motAng = d40*57.29577951308;

			double LawOfCosCalc = LawOfCosines((double)cfg.LengthA,(double)cfg.LengthZenith,(double)cfg.LengthC);
			double LenFromZen = LawOfCosCalc*57.29577951308;

			d40 = HalfPI-d40;
			d40 += LawOfCosCalc;
			double threadLen = LawOfCosinesReverse((double)cfg.LengthA,d40,(double)cfg.LengthC);
			// threadLen now is the length extended from the motors torn position to actual rotated position.
			threadLen = totArm - threadLen; // Now threadLen the same as len

			// Now that we have the horizon we can calculate the QLEN by using the motors max counts
			double qlen = AlMotorTicksPerRev/4.0;
			double prcntArm = threadLen/totArm;
			// The arm fraction is scaled by a quarter revolution, and then the same zenith offset
			// used in the forward mapping is added.
			double tix = 0 + qlen*prcntArm;
			tix = tix + cfg.LengthZenith/totArm*qlen;
			Console.WriteLine("MtAng="+Math.Round(motAng,3).ToString()+" Len="+Math.Round(threadLen,3).ToString()+" TPSLen="+Math.Round(qlen,3).ToString()+" Prcnt="+Math.Round(prcntArm,3).ToString()+" NewTx="+Math.Round(tix).ToString()
				+" MtrTicks="+Math.Round(scAlMotEncLoc).ToString()+" LOCIIn="+Math.Round(d40*57.29577951308,3).ToString()+" LenZen="+Math.Round(LenFromZen,3).ToString());
			return tix;
		}

		/// <summary>
		/// This does the same inverse mapping as GetModifiedMotorTicks, but it starts from an angle
		/// in radians and returns radians instead of ticks.
		/// </summary>
		double GetModifiedAngle(double Angley)
		{
			Console.WriteLine("");
			double aax = (Angley/TwoPI)*(double)AlMotorTicksPerRev;

			double totArm = cfg.LengthHorizon - cfg.LengthZenith;
			// We determine the unwrapped thread length because we can use that angle
			double radFromVert = aax/AlMotorTicksPerRev*TwoPI;
			double bigAng = radFromVert*57.29577951308;

			double arms3 = LawOfCosines((double)cfg.LengthA,(double)cfg.LengthZenith,(double)cfg.LengthC);
			double d33 = arms3*57.29577951308;
			double motNow = radFromVert*57.29577951308;
			radFromVert = HalfPI-radFromVert;
			radFromVert += arms3;
			double threadLen = LawOfCosinesReverse((double)cfg.LengthA,radFromVert,(double)cfg.LengthC);
			threadLen = totArm - threadLen;

			// Now that we have the horizon we can calculate the QLEN by using the motors max counts
			double qlen = (double)AlMotorTicksPerRev/4;
			double prcntArm = threadLen/totArm;
			double tix = 0 + qlen*prcntArm;
			tix = tix + (cfg.LengthZenith)/totArm*qlen;
			double angled = tix/(double)AlMotorTicksPerRev*TwoPI;
			// aax = unwound ticks...used for overall length calculation from Horizon
			// threadLen = thread length based on unwound ticks from zenith
			// prcntArm = percent of thread length for unwound ticks.
			// qlen = quarter ticks based on motors total count possible
			// arms3 = Angle from zenith.

			// tix contains the corrected ticks from horizon based on zenith length and angle and angled
			// contains the corrected angle in radians.

			return angled;
		}

		internal void SetNewAlMotLoc(double Counts, bool MakeAbsoluteOffsets, int FromHence)
		{
			// The nonlinear tick conversion applies only when DoNonLinearAltitude is exactly 1 and
			// the caller's FromHence code is below 135. All other callers pass their counts
			// through unchanged.
			if (cfg.DoNonLinearAltitude == 1 && FromHence < 135)
			{
				scSetNewAlMotLoc(GetModifiedMotorTicks(Counts), MakeAbsoluteOffsets, FromHence);
			}
			else
			{
				scSetNewAlMotLoc(Counts, MakeAbsoluteOffsets, FromHence);
			}
		}

		internal double GetPrimaryRads()
		{
			double GetPos1;
			if ((cfg.OptionBits & (int)MyConstants.Option.GurleyCalcs) != 0)
			{
				if ((cfg.Option2Bits & ((int)MyConstants.Option2.GurleyCalcsAz+(int)MyConstants.Option2.GurleyCalcsAlt)) != 0)
				{
					GetPos1 = Gurl.GetRAPosition(AzMotEncRaw,scAzMotAtAzTick,
						AzScpEncRaw,scAzScpGurlOffset);
					return AzQuad(GetPos1);
				}
				else
				{
					GetPos1 = (scAzScpEncLoc/AzScopeTicksPerRev) * TwoPI;	// TwoPI
					GetPos1 = GetPos1 + ((AzMotEncRaw - scAzMotAtAzTick)/AzMotorTicksPerRev) * TwoPI;
					return AzQuad(GetPos1);
				}
			}
            else
			{
				double dAP, dSP;
				
				double as1 = scAzMotEncLoc;

				if (scBrushlessController) as1 += BLPositionErrorAz;

				dSP =  (as1 / AzMotorTicksPerRev) * TwoPI;	// radians for this position
				// The active azimuth PEC offset is subtracted from the motor angle before the
				// angle is used.
				dSP = dSP - APECAz.CurrentOffsetValue;

				dAP = (scAzScpEncLoc/AzScopeTicksPerRev) * TwoPI;	// TwoPI
				
				if ( ( cfg.OptionBits & (int)MyConstants.Option.FreshPolite ) != 0 ) // Try it polite
				{
					// These loops wrap the angle into the range 0 to TwoPI. A value of exactly
					// TwoPI is left as it is, because only values above it are reduced.
					while (dSP > TwoPI)
						dSP -= TwoPI;
					while (dSP < 0)
						dSP += TwoPI;
					return AzQuad(dSP);
				}
				else if ( ( cfg.Option2Bits & (int)MyConstants.Option2.GurleyCalcsAltSelect ) != 0 )
				{ // the Az Encoder is independent of the mount
					while (dAP > TwoPI)
						dAP -= TwoPI;
					while (dAP < 0)
						dAP += TwoPI;
					return AzQuad(dAP);
				}
				
				else if ( ( cfg.OptionBits & (int)MyConstants.Option.EncoderSupervisory ) != 0 ) 
				{
					if ( Math.Abs(dSP-dAP) > cfg.AzEncSupervisory*.00029088820866572 )
					{
						double axloc= scAzMotEncLoc+(double)AzMotorTicksPerRev * ((dAP-dSP) / TwoPI);
						scSetNewAzMotLoc(axloc, false, 4);

						while (dAP > TwoPI)
							dAP -= TwoPI;
						while (dAP < 0)
							dAP += TwoPI;
						return AzQuad(dAP);
					}
					else
					{
						while (dSP > TwoPI)
							dSP -= TwoPI;
						while (dSP < 0)
							dSP += TwoPI;
						return AzQuad(dSP);
					}
					
				}
				else if ((cfg.OptionBits & (int) MyConstants.Option.UseStepper) != 0)
				{ // Use and adjust to the encoder position...deviations to be determined at a later date.
					if ((cfg.OptionBits & (int)MyConstants.Option.FreshPolite) != 0)
						dAP = dSP;
					while (dAP > TwoPI)
						dAP -= TwoPI;
					while (dAP < 0)
						dAP += TwoPI;
					return AzQuad(dAP);
				}
				else if ( SlewingAz || NotPolite ) // Use the encoder to find the right steps to apply
				{
					// Here the angular difference is measured with AbsAngleDiff, so a wrap across
					// zero does not trigger a resynchronisation. The supervisory branch above
					// compares the raw difference instead.
					if (MyUtil.AbsAngleDiff(dAP, dSP) > cfg.AzEncSupervisory*.00029088820866572)
					{
						// Now lets bring the encoder in range from 0 to TwoPI
						while (dAP > TwoPI)
							dAP -= TwoPI;
						while (dAP < 0)
							dAP += TwoPI;
						// Let us adjust the steppers for next time seeing as we are Slewing anyways and
						// may miss some steps!
						double asloc = scAzMotEncLoc + (double)AzMotorTicksPerRev*(dAP-dSP)/TwoPI;
						scSetNewAzMotLoc(asloc, false, 5);

						return AzQuad(dAP);
					}
					else
					{
						while (dSP > TwoPI)
							dSP -= TwoPI;
						while (dSP < 0)
							dSP += TwoPI;

						return AzQuad(dSP);
					}
				}
				else
				{
					// The motor angle is recomputed from the current location here, rather than
					// reusing the earlier dSP.
					as1 = scAzMotEncLoc;
					if (scBrushlessController) as1 += BLPositionErrorAz;
					dSP =  (as1 / AzMotorTicksPerRev) * TwoPI;	// radians for this position
					dSP = dSP - APECAz.CurrentOffsetValue;

					while (dSP > TwoPI)
						dSP -= TwoPI;
					while (dSP < 0)
						dSP += TwoPI;
					return AzQuad(dSP);
				}
			}
		}



# endregion
# region PointXPCalibration
		// manually delete all calibration points
		internal int ClearAllPXPPoints()
		{
			TimerCntA = 0;
			if (pxpW == null)
			{
				Console.WriteLine("pxpW is null in ClearAllPXPPoints!");
			}
			else
			{
				Console.WriteLine("pxpW is Good, we're gonna ClearAllPXPPoints!");
				pxpW.ClearStars();
			}
			Console.WriteLine("Continuing on!");

			int np = PointXP.NumCalPoints;
			// Index 1 is removed repeatedly, so the count is captured beforehand. The removal
			// would otherwise shift the remaining points and change NumCalPoints while the loop
			// runs.
			for (int i=0;i<np;i++)
			{
				TimerCntA = 0;
				PointXP.RemoveCalPoint(1);
			}
			// Only when the version string begins with "6" is index 0 also removed.
			if (PointXP.Version.IndexOf("6") == 0)
			{
				PointXP.RemoveCalPoint(0);
			}

			PointXP.CalibrateAll();

			if (Cymera.LXMain.DoingLX200)
			{
				MyUtil.PlayString("Cleared all calibration Points");
			}

			// A failure to delete the file is only written to the console, and the points stay
			// cleared in memory.
			if (File.Exists(DefaultPXPFileName))
			{
				try
				{
					File.Delete(DefaultPXPFileName);
				}
				catch (Exception e)
				{
					Console.WriteLine("Exception Deleting "+DefaultPXPFileName+".  Ex="+e.Message);
				}

			}

			return 0;
		}

		/// <summary>
		/// This is the watchdog. Each tick counts one missed servo update, and NoServoLoopCnt is
		/// expected to be reset elsewhere when controller data arrives.
		/// </summary>
		void OnTimedTEvent(object source, System.Timers.ElapsedEventArgs e)
		{
			if (ShutDown)
				return;

			// When the warm-up counter reaches TicksAvgBufLen, the encoder difference is taken
			// once. The counter stops at 500, so this step is not repeated.
			if (otect == TicksAvgBufLen) // Skip the first angle diff due to something wrong,
			{
				UpdateAlAzEncDiff();
				FullyBuilt = true; // Skip all useless log
			}
			if (otect < 500)
				otect++; // Don't let this happen too long
			DateTime SentTime = scScpSentTime;
			TimeSpan diffSpan = DateTime.Now - SentTime;
			NoServoLoopCnt ++;

			// 1000000000 ticks is 100 seconds. A gap that large is treated as a clock change, so
			// the motors are stopped and the servo clock is reset.
			if (Math.Abs(diffSpan.Ticks)>1000000000)
			{ // Time has obviously been changed and we have to
				// restart the timer from the start.
				StopScopeMotors(0);
				scTelControlTimerTO = 0;
				System.Console.WriteLine("Time Changed! OrigDateTime="+
					MyUtil.MakeTimeStamp(SentTime,true)+"   NewDateTime="+
					MyUtil.MakeTimeStamp(System.DateTime.Now,true));
				scScpSentTime = System.DateTime.Now;
				ResetServoClock(false);
			}
			// After more than 20 missed updates, the servo loop is run from this timer instead.
			// The timeout is accumulated into the running count before it is cleared.
			if (NoServoLoopCnt > 20) 
			{
				scTelControlTimerTORunningCount += scTelControlTimerTO;
				scTelControlTimerTO = 0;
				if (scFakeA)
				{
					TelControlTimer(false);
				}
				else
				{
					string sttt = "Doing Scope Timer Manually="+MyUtil.MakeTimeStamp(System.DateTime.Now,true)+"  TTCnt="+TTCnt.ToString();

					// The timestamp is written to the debug log only on the first manual tick of a
					// run, so that each later tick does not flood the log.
					if ((cfg.OptionBits & (int)MyConstants.Option.TagDateTimeToDebugLines) != 0
						&& TTCnt == 0) 
						MyUtils.MyUtil.AddDebugLine(sttt);

					System.Console.WriteLine(sttt);
					TTCnt++;
					ScopeManualTimer = true;
					TelControlTimer(true);
				}
			}
			else
			{
				// When updates are arriving again, the manual state and counters are reset, and
				// the next stall is logged afresh.
				scTelControlTimerTORunningCount = 0;
				ScopeManualTimer = false; // No effective use for this yet
				TTCnt = 0;
			}
		}
# endregion
	}
}
