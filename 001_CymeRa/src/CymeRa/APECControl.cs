using System;
using System.Windows.Forms;

using System.IO;

namespace Cymera
{
	internal class APECControl
	{
		private bool LogPECStuff = false;
		private StreamWriter LogPEC = null;
		private string LogPECFileName;

		private ConfigCntrl.Config cfg = null;
		private TelControlns.TelControl TelCon = null;

		#region begin APECStatus Enumeration
		internal enum APECStat
		{
			StartRecord=0x01,	//User has asked for recording to begin
			Recording=0x02,		//Recording is underway
			StartPlay=0x04,		//User is asking for playback to begin
			Playing=0x08,		//Plaback is underway
			RecordAndPlay=0x10, //There's a record and there's a play
		}
		#endregion enduration APECStatus Enumeration

		#region begin APEc Variable Declarations
		internal int APECStatus;
		internal double WormAngle=0.0;
		internal double WormStartPos=0.0;
		internal int WormCycle=0;
		internal bool IsAlDec;
		internal int TicksPerWormRev;
		internal const int MaxAPECTables=3;
		internal const int MaxAPECTableEntries=180;
		private const double ReallySmallNudge=0.0000000001;
		internal int APECNumberOfTables=0;
		internal double[,] APECTables=new double[MaxAPECTables,MaxAPECTableEntries];
		internal double[] APECTableLastRecord=new double[MaxAPECTableEntries];
		internal double[] APECTableCurrentRecord=new double[MaxAPECTableEntries];
		internal double[] APECTableAveraged=new double[MaxAPECTableEntries];

		//Really only for debugging
		internal double[] APECTableAveragedCopy=new double[MaxAPECTableEntries];
		internal double[] APECScrap0=new double[180];
		internal double[] APECScrap1=new double[180];
		internal double[] APECScrap2=new double[180];
		internal double[] APECScrap3=new double[180];

		internal double[] APECTableLastRecordCurvedB4Filter=new double[MaxAPECTableEntries];

		internal bool[] DidTable=new bool[MaxAPECTables];

		internal int UsedIDX; //The data point index used for playback

		internal int BumplessIndex=0; //What is this index, where there's not to be a bump....

		internal double CurrentOffsetValue=0.0;
		internal double CurrentOffsetAdder=0.0;
		internal double LatestCorrectionAdder=0.0;
		internal int ThisIDX=0;
		internal bool TweakTable=false; //add values to the averaged table instead of new stuff
		private int LastIDX=0;
		internal int TicksPerWormRevAl=39948; 
		internal int TicksPerWormRevAz=39948; 
		internal int GuidePulsesThisCycle=0;
		internal int GuidePulsesLastCycle=0;
		private int RecordingRecords=0;
		internal int LagValInt=-2; //So data point applied is not the one coming in.. but effects much later.. (it's MaxAPECTableEntries-this number)
		private bool FinishedLastCurve=false;
		private int azVal=0;
		private int WormCrossedZero=0; //Needs to be away from zero for a while before we do anything IDX
		internal int WormCrossedZip=0; //Just always incrementing number to count times around worm
		internal int AverageTablePtr=0;
		private bool InMakeNewTable=false;
		private int LastIndexInRecordTable=0;
		private bool InFinishLastCurve=false;
		internal bool NeedToUpdateCombo=false;
		private double[] TempTable=new double[MaxAPECTableEntries];
		internal bool AverageHasATableInIt=false;

		#endregion end APEC Variable Declarations

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>

		#region begin APECControl Constructor
		
		internal APECControl(TelControlns.TelControl tc,ConfigCntrl.Config c,bool IsAl)
		{
			TelCon=tc;
			cfg=c;
			IsAlDec=IsAl;
			
			// The worm period in encoder ticks is chosen per axis. CalcWormAngle divides by it, so
			// it must not be zero.
			if(IsAl) TicksPerWormRev=TicksPerWormRevAl;
			else TicksPerWormRev=TicksPerWormRevAz;

			ClearPECTables();
		}
		#endregion end APECControl Constructor

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>

		#region begin NewDataPoint Function
		internal void NewDataPoint(double NudgeDistance)
		{
			if(LogPECStuff)
			{
				try
				{
					LogPECFileName=MyUtils.MyUtil.GetLogFileName("A_PECLog",".csv");
					LogPEC=File.AppendText(LogPECFileName);
					// Logged as angle;index;arcseconds, converted from radians.
					LogPEC.WriteLine(WormAngle.ToString()+";"+ThisIDX.ToString()+";"+(NudgeDistance*206264.80624711167).ToString());
					LogPEC.Close();
				}
				catch{}
			}


			// A zero correction is stored as a tiny nonzero value, because ConvertPulsesToPECTable
			// treats an exact 0.0 slot as "no pulse here" and fills it by interpolation.
			if(NudgeDistance==0.0) NudgeDistance=ReallySmallNudge; //So that records recording turns on and off properly

			//DistanceValue - (+/-) Nudge Offset in radians needed to bring image back to exact center

			GuidePulsesThisCycle++;

			//Calculate the actual value based on the lag
			int CVI=ThisIDX + LagValInt;
			// The lag can push the index out of 0..179. One add or subtract of 180 brings it back,
			// which holds only while |LagValInt| < 180. With ThisIDX=1 and lag -2, CVI=-1+180=179.
			if(CVI < 0) CVI+=MaxAPECTableEntries;
			if(CVI >= MaxAPECTableEntries) CVI-=MaxAPECTableEntries;

			if(TweakTable)
			{
				APECTableAveraged[CVI]+=NudgeDistance;
			}
			else
			{
				APECTableCurrentRecord[ThisIDX]=NudgeDistance;
				if(RecordingRecords>0)
				{
					// FinishLastCurve runs once per turn, early in the next turn (index below 90),
					// while recording has run for at least one crossing. It rebuilds the table
					// just stored by MakeNewTableFromRecordTable, now extended to the first point
					// of the new turn.
					if(WormCrossedZero<90)
					{
						if(FinishedLastCurve==false)
						{
							FinishedLastCurve=true;
							FinishLastCurve(ThisIDX,NudgeDistance);
						}
					}
				}
			}


		}
		#endregion end NewDataPoint Function

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>

		#region begin UpdateWormAngleAndDataPoint Function
		internal void UpdateWormAngleAndDataPoint(int AzVal)
		{
			azVal=AzVal;
			//Calculate the angle, then get the correction

			CalculateWormAngle();

			if((APECStatus & (int)APECStat.Playing) > 0)
			{
				//Get the current index's value for the offset, taking the lag into account

				UsedIDX=ThisIDX + LagValInt;
				if(UsedIDX < 0) UsedIDX+=MaxAPECTableEntries;
				if(UsedIDX>=MaxAPECTableEntries) UsedIDX-=MaxAPECTableEntries;

				// The table holds the accumulated guide corrections, so playback applies the
				// negative to cancel the error before guiding has to.
				CurrentOffsetValue=-APECTableAveraged[UsedIDX];

			}
			else
			{
				CurrentOffsetValue=0.0; //There's nothing there to use

				if((APECStatus & (int)APECStat.StartPlay) > 0)
				{

					if(AverageHasATableInIt) 
					{
						// Playback may start only at a clean point. That is either right after a
						// worm crossing (WormCrossedZero is 0 there) or when the index steps from
						// below BumplessIndex to at or past it. Starting mid-turn would jump the
						// offset from 0 to some table value.
						if( !(WormCrossedZero !=0 && ThisIDX != BumplessIndex) || LastIDX<BumplessIndex && ThisIDX>=BumplessIndex)
						{
							//Start the playback when the worm crosses zero or reaches the BumplessIndex
							APECStatus|=(int)APECStat.Playing; //Turn the feature on
							UsedIDX=ThisIDX + LagValInt;
							if(UsedIDX < 0) UsedIDX+=MaxAPECTableEntries;
							if(UsedIDX>=MaxAPECTableEntries) UsedIDX-=MaxAPECTableEntries;
							CurrentOffsetValue=-APECTableAveraged[UsedIDX];						
						}
					}
				}
			}

			LastIDX=ThisIDX; //So we can see the effects

		}
		#endregion end UpdateWormAngleAndDataPoint Function

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>

		#region begin CalculateWormAngle Function
		private void CalculateWormAngle()
		{
			if(TelCon.scFakeA)
			{
				if(IsAlDec) 
				{
					CalcWormAngle(TelCon.scAlMotEncLoc);
				}
				else 
				{
					CalcWormAngle(TelCon.scAzMotEncLoc);
				}
			}
			else
			{
				if(IsAlDec) CalcWormAngle(TelCon.AlMotEncRaw);
				else CalcWormAngle(TelCon.AzMotEncRaw);
			}
		}
		#endregion end CalculateWormAngle Function

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin CalcWormAngle Function
		private double CalcWormAngle(double CurPos)
		{
			double D=CurPos-WormStartPos;
			WormCycle=(int)(D/TicksPerWormRev);
			// Integer division truncates toward zero, so for negative D this gives floor. For
			// example D=-10 with 39948 ticks gives cycle -1, not 0.
			if(D < 0) WormCycle--;

			double A=(D % TicksPerWormRev);
			A=(A/TicksPerWormRev) * 6.28318530718; //Gets you to worm angle radians

			// The C# % keeps the sign of D. A negative remainder gives a negative angle, so one
			// full turn is added to land in 0..2pi.
			if(A<0.0) A=6.28318530718 + A;

			WormAngle=A;

			//Set IDX
			int ii=(int)Math.Round((WormAngle/6.28318530718)*180.0);
			if(ii==180) ii=0;


			ThisIDX=ii; //the IDX of where we are now.....

			//Set WormCrossedZero
			int MidPoint=45; //Number of Values before you the sense of direction matters  one way or another
			// A wrap is a jump from the first quarter of slots (below 45) straight into the last
			// quarter (above 135), or back. Ordinary stepping never makes that jump, so this
			// catches crossing zero in either direction of worm travel.
			if((ThisIDX<MidPoint && LastIDX>MidPoint*3) || (ThisIDX>MidPoint*3 && LastIDX<MidPoint))
			{
				//Worm just crossed zero
				//Clear All Variables appropriately
				WormCrossedZero=0;
				GuidePulsesLastCycle=GuidePulsesThisCycle;
				GuidePulsesThisCycle=0;
				WormCrossedZip++;
				// Order matters here. The finished turn is turned into a table first, and only
				// then is Recording turned on or off for the turn that is starting.
				if((APECStatus & (int)APECStat.Recording)>0)
				{  
					if(!TweakTable) //Normal Operations
					{
						MakeNewTableFromRecordTable(); 
					}

					FinishedLastCurve=false;
					//When you turn on recording, it clears clock, clears variables, has been clearing the currentrecordtable,
					//And that would be when guide monitor gets reset so no pulses should come in to the first POintIndex!
					//The thing you don't want to do is to change it here and recalc the table here... affects the data...
					RecordingRecords++;
				}
				else RecordingRecords=0;

				if((APECStatus & (int)APECStat.StartRecord)>0)
				{  
					// Recording starts only at a crossing, and only if the turn just ended
					// received guide pulses. Without any pulses there is nothing to record.
					if(GuidePulsesLastCycle>0) APECStatus|=(int)APECStat.Recording;
				}
				else
				{
					APECStatus&=~(int)APECStat.Recording;
				}
			}
			else
			{
				WormCrossedZero=ThisIDX;
			}

			return A;
		}
		#endregion end CalcWormAngle Function

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>

		#region begin ClearRecordTable
		internal void ClearRecordTable()
		{
			//Used By the RecordButton_Click after the first click
			for(int i=0;i<MaxAPECTableEntries;i++)
			{
				APECTableCurrentRecord[i]=0.0;
			}
		}
		#endregion end ClearRecordTable

		//---------------------FinishLastCurve----------------------->>>>>>>>>>>>>>>>>
		#region begin FinishLastCurve
		private void FinishLastCurve(int IDX,double Nudge)
		{
			//It's called when the new IDX indicates that the wormangle has started over again.... 
			InFinishLastCurve=true;
			int TotalMissingPulses;
			int Extrapolator;
			double Nudger;
			int NewTablePtr;


			//Save a copy of the table
			for(int j=0;j<MaxAPECTableEntries;j++) APECScrap0[j]=APECTableLastRecordCurvedB4Filter[j];

			double LastVal=APECTableLastRecordCurvedB4Filter[LastIndexInRecordTable];

			// Adding 180 makes IDX larger than LastIndexInRecordTable (which is at most 179), so
			// the gap count stays positive across the wrap. For example, last data at 175 and new
			// point at 3 gives 183-175=8 steps.
			IDX+=MaxAPECTableEntries; //Then we won't worry about wrapping or negative value subtractions
			//Extrapolate to 180
			TotalMissingPulses=(IDX-LastIndexInRecordTable); 

			if(TotalMissingPulses>1)
			{
				Nudger=(Nudge-APECTableLastRecordCurvedB4Filter[LastIndexInRecordTable])/(double)TotalMissingPulses;
				Extrapolator=1;
				// Only the tail after the last recorded slot, up to 179, is filled by a straight
				// line toward the new turn's first value.
				for(int i=LastIndexInRecordTable+1;i<MaxAPECTableEntries;i++)
				{
					APECTableLastRecordCurvedB4Filter[i]=LastVal+Nudger*(double)Extrapolator++;
				}
			}

			UnSlopeTable(APECTableLastRecordCurvedB4Filter);	//Need to get rid of the slope! 

			//Save a copy of the table
			for(int j=0;j<MaxAPECTableEntries;j++) APECScrap1[j]=APECTableLastRecordCurvedB4Filter[j];

			AverageTable3(APECTableLastRecordCurvedB4Filter);

			//Save a copy of the table
			for(int j=0;j<MaxAPECTableEntries;j++) APECScrap2[j]=APECTableLastRecordCurvedB4Filter[j];

			//Add the averaged copy when playing
			if((APECStatus & (int)APECStat.Playing) > 0)
			{
				for(int P=0;P<MaxAPECTableEntries;P++)
				{
					// APECTableAveragedCopy holds the average as it stood before the last
					// MakeNewTableFromRecordTable. It is added back just as that method added the
					// average it had then.
					APECTableLastRecordCurvedB4Filter[P]=APECTableAveragedCopy[P] + APECTableLastRecordCurvedB4Filter[P];
				}
			}			
			
			//Save a copy of the table
			for(int j=0;j<MaxAPECTableEntries;j++) APECScrap3[j]=APECTableLastRecordCurvedB4Filter[j];


			//Do the usual set up the new table
			NewTablePtr=AverageTablePtr-1; //AverageTablePtr has already been incremented so....
			if(NewTablePtr<0) NewTablePtr=MaxAPECTables-1;

			for(int p=0;p<MaxAPECTableEntries;p++) 
			{
				APECTables[NewTablePtr,p]=APECTableLastRecordCurvedB4Filter[p];
			}

			NeedToUpdateCombo=true;
			AverageTables();
			InFinishLastCurve=false;
		}
		#endregion end FinishLastCurve

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin MakeNewTableFromRecordTable Function
		private void MakeNewTableFromRecordTable()
		{

			// Reentry guards. A crossing that arrives while either rebuild is running is dropped,
			// not queued.
			if(InMakeNewTable) return;
			if(InFinishLastCurve) return;
			try
			{
				InMakeNewTable=true;

				//Got 180 values, convert the pulses into the pec table
				double Tmp=0.0;
				for(int i=0;i<MaxAPECTableEntries;i++)
				{
					APECTableLastRecord[i]=APECTableCurrentRecord[i]; //Just for display and debugging
					Tmp+=Math.Abs(APECTableCurrentRecord[i]);
				}

				// Pulses are turned into a running sum first, then leveled, then smoothed.
				// UnSlopeTable expects a cumulative curve, not single pulses.
				ConvertPulsesToPECTable(APECTableCurrentRecord);

				UnSlopeTable(APECTableCurrentRecord);
				for(int i=0;i<MaxAPECTableEntries;i++)
				{
					APECTableLastRecordCurvedB4Filter[i]=APECTableCurrentRecord[i];
					APECTableAveragedCopy[i]=APECTableAveraged[i];
				}

				AverageTable3(APECTableCurrentRecord);

				//When playing, the averaged values are added in
				if((APECStatus & (int)APECStat.Playing) > 0)
				{
					for(int P=0;P<MaxAPECTableEntries;P++)
					{
						// During playback the guider only sees the error left over, so the played
						// average is added back to get the full curve.
						APECTableCurrentRecord[P]=APECTableAveraged[P] + APECTableCurrentRecord[P];
					}
				}			


				for(int i=0;i<MaxAPECTableEntries;i++)
				{
					APECTables[AverageTablePtr,i]=APECTableCurrentRecord[i];
					APECTableCurrentRecord[i]=0.0; //Get the CurrentRecord ready to go ....
				}

				// The ring of tables is filled 0, 1, 2, then wraps, overwriting the oldest.
				// DidTable marks slots that have ever been written.
				DidTable[AverageTablePtr++]=true;
				NeedToUpdateCombo=true;
				if(AverageTablePtr>=MaxAPECTables) AverageTablePtr=0;

				AverageTables();
				InMakeNewTable=false;
			}
			catch
			{
				InMakeNewTable=false;
			}
		}
		#endregion end MakeNewTableFromRecordTable Function

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin ConvertPulsesToPECTableSpline (not in use, used first, left in during debug)
		private void ConvertPulsesToPECTableSpline(double[] T)
		{ //This is the place where we try to set things up to extend and interpolate the raw data 
			int N=0;

			for(int i=0;i<MaxAPECTableEntries;i++)
			{
				if(T[i]!=0.0)
				{ 
					N++;	//This is how many are over zero
					LastIndexInRecordTable=i;
				}
			}
			if(N==0) return;

			float[] X=new float[N];
			float[] Y=new float[N];
			int Ptr=0;
			double yy=0.0;

			for(int i=0;i<MaxAPECTableEntries;i++)
			{
				if(T[i]!=0.0)
				{
					yy+=T[i];
					X[Ptr]=i;
					Y[Ptr]=(float)yy;
					Ptr++;
				}
			}

			int xptr=0;
			float[] Xres,Yres;

			SplineFit.CubicSpline.FitParametric(X,Y,MaxAPECTableEntries,out Xres,out Yres
				,Single.NaN,Single.NaN,Single.NaN,Single.NaN);

			int ri=0;
			for(;ri<MaxAPECTableEntries;ri++)
			{ 
				xptr=(int)Math.Round(Xres[ri]);
				T[xptr]=Yres[ri];
			}

			if(xptr < MaxAPECTableEntries)
			{
				for(;xptr<MaxAPECTableEntries;xptr++)
					T[xptr]=Yres[ri-1]; //Should be that last val
			}

			//Result is T is always 180 long, no more, no less...
		}
		#endregion end ConvertPulsesToPECTableSpline Function

		//---------------------------------- Convert PulsesToPECTable---------->>>>>>>>
		#region begin ConvertPulsesToPECTable
		private void ConvertPulsesToPECTable(double[] T)
		{ //This is the place where we try to set things up to extend and interpolate the raw data 

			// Non-zero slots become a running sum. Zero slots stay zero so the second pass can
			// tell gaps apart. For example, pulses 1,0,2 become 1,0,3 and later 1,2,3.
			double LastPulsesFlexRequired=0.0;

			//Level One - accumulate the pulses
			for(int i=0;i<MaxAPECTableEntries;i++)
			{
				if(T[i]!=0.0)
				{ 
					LastPulsesFlexRequired+=T[i]; //This is how many there are during the recording....
					T[i]=LastPulsesFlexRequired;
				}
                //leave zeros in as is
			}


			// A sum of exactly zero leaves the table as it is and does not update
			// LastIndexInRecordTable.
			if(LastPulsesFlexRequired==0.0) return;
			//bail out because this is not in a good place

			//Second pass through to fill the gaps....
			int LastNonZeroPtr=0;
			int Ptr=0;

			double Y1,Y2,Diff,Nudger;
			int Inc;


			//Check really quick to make sure that T[0] isn't zero and set the start if it is not...
			if(!(T[0]==0.0))
			{	Y1=T[0];
				Ptr=1;
				}
			else 
			{
					Y1=0.0;
					Ptr=0;
			}


			for(;Ptr<MaxAPECTableEntries;Ptr++)
			{
				if(T[Ptr]!=0.0)
				{ //Level 2 getting rid of those entries missed in the first stab at collecting pulses
					
					// LastNonZeroPtr starts at 0 even when T[0] is zero. In that case Y1=0 acts as
					// the starting anchor for the first gap.
					if(Ptr==LastNonZeroPtr+1)
					{
						//WE've got two pulses next to each other, do nothing...
						Y1=T[Ptr]; //Get out new starting value 
						LastNonZeroPtr=Ptr;
						continue;		//Go around again
					}

					Y2=T[Ptr];			//New one to connect to
					Inc=Ptr-LastNonZeroPtr;
					Diff=(Y2-Y1)/(double)Inc;  
					Nudger=1.0;			//Counts how far we've extrapolated

					// This fills slots strictly between the two anchors, Inc-1 of them, on a
					// straight line.
					for(int p=LastNonZeroPtr+1;p<((LastNonZeroPtr+Inc));p++)
					{
						T[p]=(Y1 + (Diff * Nudger++));
					}	
					//Move on to next pulse...
					Y1=Y2;
					LastNonZeroPtr=Ptr;

				}
			}

			// When the last slot has no pulse, the trailing slots keep the last cumulative value.
			if(T[(MaxAPECTableEntries-1)]==0.0)
			{
				//We need to take care of the end...
				for(int i=LastNonZeroPtr+1;i<MaxAPECTableEntries;i++)
				{
					T[i]=T[LastNonZeroPtr];
				}
			}

			LastIndexInRecordTable=LastNonZeroPtr;
		}
		#endregion end ConvertPulsesToPECTable Function

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin AverageTable5

		private void AverageTable5(double[] T)
		{
			double[] B=new double[MaxAPECTableEntries];
			for(int i=0;i<MaxAPECTableEntries;i++)
			{
				B[i]=T[i];
			}
			T[0]=B[0];
			T[1]=(B[0]+B[1]+B[2])/3.0;
			T[2]=(B[0]+B[1]+B[2]+B[3])/4.0;
			for(int i=3;i<(MaxAPECTableEntries-3);i++)
			{
				T[i]=(B[i-2]+B[i-1]+B[i]+B[(i+1)]+B[(i+2)])/5.0;
			}
			// The edge slots use fewer neighbours, so the table stays 180 long with no
			// wrap-around.
			T[177]=(B[179]+B[178]+B[177]+B[176])/4.0;
			T[178]=(B[179]+B[178]+B[177])/3.0;
			T[179]=B[179];
		}
		#endregion end AverageTable5

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin AverageTable3
		private void AverageTable3(double[] T)
		{ //Applies a 3-Element Moving Average
			double[] B=new double[MaxAPECTableEntries];
			for(int i=0;i<MaxAPECTableEntries;i++)
			{
				B[i]=T[i];
			}
			// The end slots are copied unsmoothed, so the endpoints UnSlopeTable set stay as they
			// are.
			T[0]=B[0];
			for(int i=1;i<(MaxAPECTableEntries-1);i++)
			{
				T[i]=(B[i-1]+B[i]+B[i+1])/3.0;

			}
			T[179]=B[179];
		}
		#endregion end AverageTable3

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin AverageTables
		internal void AverageTables()
		{
			double Tmp=0.0,Count=0.0;
			if(DidTable[0]==false) 
			{
				//There are no tables in memmory that have ever had data.. don't make a table to play
				AverageHasATableInIt=false;
				return;
			}

			for(int i=0;i<MaxAPECTableEntries;i++)
			{ //For each value in the tables get an average of them...
				Tmp=0.0;
				Count=0.0;
				for(int j=0;j<MaxAPECTables;j++)
				{
					// Slots fill in order 0, 1, 2, so the first unused one ends the scan. Count is
					// at least 1 because DidTable[0] was checked above.
					if(DidTable[j]==false) break;
					Tmp+=APECTables[j,i];
					Count++;
				}
				Tmp/=Count;
				APECTableAveraged[i]=Tmp;
			}

			AverageHasATableInIt=true;
		}

		#endregion end AverageTables

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin UnSlopeTable - So There's not a change in value to the next index as it should be continous values
		internal void UnSlopeTable(double[] T)
		{
			//Used By RecordButton_Click After creating a PEC table
			double Diff=T[0] - T[179];
			// This shifts the curve so T[0] is 0 and tilts it linearly by (T0-T179)/180 per slot,
			// so the last slot ends near zero and the curve joins smoothly at the wrap. For
			// example, T0=0 and T179=9 give a slope of -0.05 per slot, and T179 becomes
			// 9-8.95=0.05.
			double OffSet=T[0];
			double Nudger=Diff/(double)MaxAPECTableEntries;

			for(int i=0;i<MaxAPECTableEntries;i++)
			{
				T[i]-=OffSet;
				T[i]+=(Nudger*(double)i);
			}	

		}
		#endregion end UnSlopeTable

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin ClearPECTables

		internal void ClearPECTables()
		{
			AverageTablePtr=0;
			AverageHasATableInIt=false;
			for(int i=0;i<MaxAPECTableEntries;i++)
			{
				APECTableAveragedCopy[i]=0.0;
				APECScrap0[i]=0.0;
				APECScrap1[i]=0.0;
				APECScrap2[i]=0.0;
				APECScrap3[i]=0.0;
				APECTableCurrentRecord[i]=0.0;
				APECTableAveraged[i]=0.0;
				APECTableLastRecord[i]=0.0;
				APECTableLastRecordCurvedB4Filter[i]=0.0;
			}

			for(int i=0;i<MaxAPECTables;i++)
			{
				DidTable[i]=false;
				for(int j=0;j<MaxAPECTableEntries;j++) APECTables[i,j]=0.0;
			}
		}
		#endregion end ClearPECTables

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin SaveAPECFile Function
		internal void SaveAPECFile(string FileNm)
		{
			StreamWriter AFile=null;
			try
			{
				 AFile=new StreamWriter(FileNm);
				for(int i=0;i<MaxAPECTables;i++)
				{
					for(int j=0;j<MaxAPECTableEntries;j++)
					{
						// Saved in arcseconds (206264.8 arcsec per radian), rounded to 0.01. All
						// three ring slots are written, even unused ones.
						AFile.Write(Math.Round(APECTables[i,j] * 206264.80624711167,2).ToString());
						if(j<MaxAPECTableEntries-1) AFile.Write(";");
						else AFile.WriteLine("");
					}
				}
				AFile.Close();
			}
			catch(Exception E)
			{
				if(AFile!=null) AFile.Close();
				MyUtils.MyUtil.OKWithTimer("Couldn't Save PEC File for some reason! Ex=\r\n"
					+E.Message,"Problem Saving PEC File",7, TelCon.AllRed);
			}
		}

		#endregion end SaveAPECFile Function

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin LoadAPECFile Function
		internal void LoadAPECFile(string FileNm)
		{
			StreamReader SR=null;
			try
			{
				SR=new StreamReader(FileNm);
				// The tables are cleared before reading, so a file that is rejected later leaves
				// them empty, not mixed.
				ClearPECTables();
				for(int i=0;i<3;i++)
				{
					string S=SR.ReadLine();
					if(S==null) break;
                    // Each line must hold exactly 180 semicolon-separated values.
                    string[] V=S.Split(";".ToCharArray());
					if(V.Length!=MaxAPECTableEntries)
					{
						if(SR!=null) SR.Close();
						MyUtils.MyUtil.OKWithTimer("Couldn't Read PEC File, There needs to be "
							+MaxAPECTableEntries.ToString()+" records.  This file has "+V.Length.ToString()+" records!"
							," Wrong number of records....",8, TelCon.AllRed);
						return; //Bail out with nothing
					}
					double Bob=0.0;
					bool HasVals=false;
					for(int j=0;j<V.Length;j++)
					{
						// Arcseconds are converted back to radians. A row of all zeros is not
						// marked as used and so is left out of the average.
						Bob=System.Convert.ToDouble(V[j])*0.000004848136811095;
						APECTables[i,j]=Bob;
						if(Bob!=0.0) HasVals=true;
					}
					if(HasVals) 
					{
						DidTable[i]=true;
					}
				}

				SR.Close();
				AverageTables();
			}
			catch(Exception E)
			{
				if(SR!=null) SR.Close();
				ClearPECTables();
				MyUtils.MyUtil.OKWithTimer("Couldn't Load PEC File for some reason! Ex=\r\n"
					+E.Message,"Problem Loading PEC File",7, TelCon.AllRed);
			}
		}
		#endregion end LoadAPECFile Function

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin APecLoadPemProFile
		internal bool APecLoadPemProFile(string fn,double[] Arr)
		{
			StreamReader SR=null;

			try
			{
				SR=System.IO.File.OpenText(fn);

				string A="";


				double P1=0.0,Prd=0.0,InCur=0.0;
				double[] Val;
				int ai;
				double Div;

				while(true)
				{
					try
					{
						A=SR.ReadLine();
						A=A.ToUpper();
						A=A.TrimStart("\t\t".ToCharArray()); //Sometimes there's an initial whitespace issue... 

						// Header lines start with '#'. The first line without one, or with
						// FUNDAMENTALS in it, ends the header scan. A null line throws on ToUpper,
						// which returns false.
						if(A.IndexOf("FUNDAMENTALS")>=0) break; //Break out cause we're done with the setup file
						if(A.IndexOf("#")<0) break;  //Past the hashmarked header
						if(A.IndexOf("INITIALWORMPHASE")>=0)
						{ //Worm starting postion & initial worm current position 
							P1=MyUtils.MyUtil.GetDoubleFromString(A);
							continue;
						}
						if(A.IndexOf("WORMPERIOD")>=0)
						{
							Prd=MyUtils.MyUtil.GetDoubleFromString(A);
							continue;
						}

						if(A.IndexOf("PECCURVE")>=0)
						{
							//Cast them as numbers of cells...
							InCur=(int)MyUtils.MyUtil.GetDoubleFromString(A);
							continue;
						}

					}
					catch //Unexpected problem
					{
						return false;
					}
				}
				
				//You're there
				Val=new double[(int)InCur];
				try
				{
					for(int i=0;i<InCur;i++)
					{
						A=SR.ReadLine();
						double S=MyUtils.MyUtil.GetDoubleFromString(A); //Read in arcsec, convert to radians
						Val[i]=(S*0.000004848136811095);
					}	
					
				}
				catch //Unexpected problem
				{
					return false;
				}


				SR.Close();

				ai=0;
				Div=0.0;
				if(Prd>0.0)
				{
					// The phase offset in curve cells is InCur minus round(InCur*P1/Prd). For
					// example, with 360 cells, phase 0.25 and period 1, the offset is 270.
					Div=P1/Prd; //worm position / Period
				}
				else
				{
					//If Prd==0.0, P1 is Bad!
					return false;
				}

				Div=System.Math.Round((double)InCur*Div);
				Div=(double)InCur-Div;//InCUr = lengthe
				for(ai=0;ai<MaxAPECTableEntries;ai++)
				{
					// Each of the 180 slots takes the nearest source cell, shifted by the phase
					// offset and wrapped once. For example, with 360 cells, slot 1 maps to cell
					// 2+offset.
					double Di=((((double)InCur)/180.0)*(double)ai); //get's the number of points into the APEC Profile
					Di=System.Math.Round(Di);
					Di+=Div;										//add the phase offset
					// Only one wrap is done. Di can still reach InCur when rounding lands on InCur
					// itself, and the outer catch then returns false.
					if(Di>=InCur) Di-=InCur;						//wrap around the cycle
					double S=Val[(int)Di];							//get value from source
					Arr[ai]=S;
				}

				return true;
			}

			catch
			{
				if(SR!=null) SR.Close();
				return false;
			}
		}
		#endregion end APecLoadPemProFile

		//---------------------->>>>>>>>>>>>>>>>>>>>>>>>>>>>
		#region begin FilterASignal Not Used Yet
		private double FilterASignal(double NewVal, double OldVal,double FilterGain)
		{
			double Retval;
			if(NewVal>OldVal)
			{
				// The step is limited to a fraction of the change and never overshoots NewVal.
				Retval= OldVal + ((NewVal-OldVal) * FilterGain); //filter Gain of 1/4 makes the graph smoother.
				if(Retval>NewVal) return NewVal;
				return Retval;
			}
			else
			{
				Retval= OldVal - ((OldVal-NewVal) * FilterGain);
				if(Retval<NewVal) return NewVal;
				return Retval;
			}
			
		}
		#endregion end FilterASignal
	}

}
