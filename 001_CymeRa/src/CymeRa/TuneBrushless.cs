/*
 * Reads and adjusts the PID gains and zero-crossing filter of two motor axes through the shared
 * TelControl command strings. A background thread sends one X-prefixed and one Y-prefixed query
 * per 100 ms pass, and stores each accepted reply in both a current field and a start field. A
 * Windows Forms timer copies the current fields into the track bars and labels on the UI thread.
 * Once every value has been read, moving a track bar writes the new value back without waiting for
 * a reply, and right-clicking a track bar resends its start value. Closing the window only hides
 * it and stops the reader; the Read button clears the flags and starts a new reader if the old one
 * has ended.
 */
using System;
using MyUtils;
using ConfigCntrl;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using TelControlns;

namespace Cymera
{
	/// <summary>
	/// Summary description for TuneBrushless.
	/// </summary>
	public class TuneBrushless : System.Windows.Forms.Form
	{
		/// <summary>
		/// A Thread object can run only once, so BTReadParameters_Click replaces this one after it
		/// has ended.
		/// </summary>
		Thread ReadParms;	// Thread to read the parameters from the the PointXP

		/// <summary>
		/// Enabled in InitializeComponent with no Interval set, so it ticks at the Timer default of
		/// 100 ms; its Tick handler pushes the fields into the controls.
		/// </summary>
		System.Windows.Forms.Timer TuneTimer;
		System.Windows.Forms.Button BTReadPIDParms;
		System.Windows.Forms.Label LBOutputHysterAl;
		System.Windows.Forms.TrackBar TkBOutputDeadbandAl;

		private System.Windows.Forms.Label LBDerivSlewingAl;
		private System.Windows.Forms.Label LBDerivTrackingAl;
		private System.Windows.Forms.TrackBar TkBDerivSlewingAl;
		private System.Windows.Forms.TrackBar TkBDerivTrackingAl;
		private System.Windows.Forms.Label LBIntegSlewingAl;
		private System.Windows.Forms.Label LBIntegTrackingAl;
		private System.Windows.Forms.TrackBar TkBIntegSlewingAl;
		private System.Windows.Forms.TrackBar TkBIntegTrackingAl;
		private System.Windows.Forms.Label LBPropSlewingAl;
		private System.Windows.Forms.Label LBPropTrackingAl;
		private System.Windows.Forms.TrackBar TkBPropSlewingAl;
		private System.Windows.Forms.TrackBar TkBPropTrackingAl;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;

		/// <summary>
		/// Only TimeInterval is read from it, to size the reply timeout in SendAndWaitForResponse.
		/// </summary>
		ConfigCntrl.Config cfg=null;
		/// <summary>
		/// Commands go out either through scASCOMString, with the answer polled from
		/// scASCOMReturnString, or through scASCOMBlindString, where no answer is awaited.
		/// </summary>
		TelControlns.TelControl TelCon=null;
		/// <summary>
		/// Set by closing the window and cleared by ReadAllParms; the reader loop tests it after
		/// each 100 ms sleep.
		/// </summary>
		internal bool StopThread=false;
	
		/// <summary>
		/// Set true by ReadAllParms and never cleared in this class, so after the first call the
		/// reader queries on every pass until its values are in.
		/// </summary>
		private bool ReadingParms=false;

		/// <summary>
		/// One flag per Y-axis value. While a flag is false the reader keeps asking for that value,
		/// and it turns true only after a reply starting with the expected letter has been parsed.
		/// </summary>
		private bool GotPropTrackAz=false;
		private bool GotPropSlewAz=false;
		private bool GotIntTrackAz=false;
		private bool GotIntSlewAz=false;
		private bool GotDerTrackAz=false;
		private bool GotDerSlewAz=false;
		private bool GotZeroFilterAz=false;

		/// <summary>
		/// The same rule for the X axis; GotZeroFilterAl is the last X flag and is tested again in
		/// the reader's final branch.
		/// </summary>
		private bool GotPropTrackAl=false;
		private bool GotPropSlewAl=false;
		private bool GotIntTrackAl=false;
		private bool GotIntSlewAl=false;
		private bool GotDerTrackAl=false;
		private bool GotDerSlewAl=false;
		private bool GotZeroFilterAl=false;
		/// <summary>
		/// Gates every Scroll handler. It is set once the reader has all fourteen values, and
		/// ReadAllParms does not clear it.
		/// </summary>
		private bool GotAll=false;

		/// <summary>
		/// Current Az values, which go with Y commands and the Primary Axis group. The reader
		/// thread and the Scroll and MouseUp handlers write them, and the timer reads them each
		/// tick.
		/// </summary>
		private int PropTrackAz=0;
		private int PropSlewAz=0;
		private int IntTrackAz=0;
		private int IntSlewAz=0;
		private int DerTrackAz=0;
		private int DerSlewAz=0;
		private int ZeroXFilterAz=0;

		/// <summary>
		/// Current Al values, which go with X commands and the Secondary Axis group.
		/// </summary>
		private int PropTrackAl=0;
		private int PropSlewAl=0;
		private int IntTrackAl=0;
		private int IntSlewAl=0;
		private int DerTrackAl=0;
		private int DerSlewAl=0;
		private int ZeroXFilterAl=0;


		/// <summary>
		/// Values as last read from the controller. Only the reader writes them and the right-click
		/// handlers send them back; they stay 0 until a value has been read.
		/// </summary>
		private int StartPropTrackAz=0;
		private int StartPropSlewAz=0;
		private int StartIntTrackAz=0;
		private int StartIntSlewAz=0;
		private int StartDerTrackAz=0;
		private int StartDerSlewAz=0;
		private int StartZeroXFilterAz=0;

		private int StartPropTrackAl=0;
		private int StartPropSlewAl=0;
		private int StartIntTrackAl=0;
		private int StartIntSlewAl=0;
		private int StartDerTrackAl=0;
		private int StartDerSlewAl=0;
		private int StartZeroXFilterAl=0;

		private bool RestoreStartingParms=false;

		private System.Windows.Forms.Label LBPropTrackingAz;
		private System.Windows.Forms.Label LBOutputHysterAz;
		private System.Windows.Forms.Label LBDerivSlewingAz;
		private System.Windows.Forms.Label LBPropSlewingAz;
		private System.Windows.Forms.Label LBDerivTrackingAz;
		private System.Windows.Forms.TrackBar TkBIntegTrackingAz;
		private System.Windows.Forms.TrackBar TkBDerivSlewingAz;
		private System.Windows.Forms.TrackBar TkBPropSlewingAz;
		private System.Windows.Forms.TrackBar TkBIntegSlewingAz;
		private System.Windows.Forms.TrackBar TkBDerivTrackingAz;
		private System.Windows.Forms.TrackBar TkBPropTrackingAz;
		private System.Windows.Forms.TrackBar TkBOutputDeadbandAz;
		private System.Windows.Forms.Label LBIntegTrackingAz;
		private System.Windows.Forms.Label LBIntegSlewingAz;
		private System.Windows.Forms.Button BTWritePIDParms;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// TelCon and cfg are stored before the thread exists because the reader uses both at once.
		/// ReadAllParms runs before Start so the first pass already sees ReadingParms true and
		/// every flag cleared.
		/// </summary>
		internal TuneBrushless(ConfigCntrl.Config c, TelControlns.TelControl tc)
		{
			InitializeComponent();
			TelCon=tc;
			cfg=c;

			ReadParms=new Thread(
				new ThreadStart(ReadParameters));
			ReadAllParms();
			ReadParms.Start();
			this.Text="Tune Brushless... Right Click on TrackBar to Restore Original Setting.";

		}

		/// <summary>
		/// Each pass sends at most one X query and one Y query, picking the first value in the
		/// order P, PP, I, II, D, DD, PH whose flag is still false. A reply counts only if it has
		/// at least two characters and starts with its query's letter (P, I, D or H). Otherwise the
		/// flag stays false, including after a timeout's empty string, and the same query is
		/// repeated on the next pass. The number is taken out with ToStrings.GetNumberFromString
		/// and Convert.ToInt32.
		/// </summary>
		void ReadParameters()
		{
			string s="";

			do
			{
				if(ReadingParms)
				{
					if(!GotPropTrackAl)
					{
						s=SendAndWaitForResponse("XP\r");
						if(s.Length>1)
							if(s[0]=='P')
							{
								PropTrackAl=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartPropTrackAl=PropTrackAl;
								GotPropTrackAl=true;
							}
					}
					else if(!GotPropSlewAl)
					{
						s=SendAndWaitForResponse("XPP\r");
						if(s.Length>1)
							if(s[0]=='P')
							{
								PropSlewAl=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartPropSlewAl=PropSlewAl;
								GotPropSlewAl=true;
							}
					}
					else if(!GotIntTrackAl)
					{
						s=SendAndWaitForResponse("XI\r");
						if(s.Length>1)
							if(s[0]=='I')
							{
								IntTrackAl=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartIntTrackAl=IntTrackAl;
								GotIntTrackAl=true;
							}
					}
					else if(!GotIntSlewAl)
					{
						s=SendAndWaitForResponse("XII\r");
						if(s.Length>1)
							if(s[0]=='I')
							{
								IntSlewAl=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartIntSlewAl=IntSlewAl;
								GotIntSlewAl=true;
							}
					}
					else if(!GotDerTrackAl)
					{
						s=SendAndWaitForResponse("XD\r");
						if(s.Length>1)
							if(s[0]=='D')
							{
								DerTrackAl=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartDerTrackAl=DerTrackAl;
								GotDerTrackAl=true;
							}
					}
					else if(!GotDerSlewAl)
					{
						s=SendAndWaitForResponse("XDD\r");
						if(s.Length>1)
							if(s[0]=='D')
							{
								DerSlewAl=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartDerSlewAl=DerSlewAl;
								GotDerSlewAl=true;
							}
					}
					else if(!GotZeroFilterAl)
					{
						s=SendAndWaitForResponse("XPH\r");
						if(s.Length>1)
							if(s[0]=='H')
							{
								ZeroXFilterAl=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartZeroXFilterAl=ZeroXFilterAl;
								GotZeroFilterAl=true;
							}
					}

					// The Y chain runs in the same pass as the X chain. Its last branch ends the
					// thread only once the X filter flag is in as well. With every reply accepted,
					// both axes finish on pass 7 and the thread ends on pass 8.
					if(!GotPropTrackAz)
					{
						s=SendAndWaitForResponse("YP\r");
						if(s.Length>1)
							if(s[0]=='P')
							{
								PropTrackAz=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartPropTrackAz=PropTrackAz;
								GotPropTrackAz=true;
							}
					}
					else if(!GotPropSlewAz)
					{
						s=SendAndWaitForResponse("YPP\r");
						if(s.Length>1)
							if(s[0]=='P')
							{
								PropSlewAz=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartPropSlewAz=PropSlewAz;
								GotPropSlewAz=true;
							}
					}
					else if(!GotIntTrackAz)
					{
						s=SendAndWaitForResponse("YI\r");
						if(s.Length>1)
							if(s[0]=='I')
							{
								IntTrackAz=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartIntTrackAz=IntTrackAz;
								GotIntTrackAz=true;
							}
					}
					else if(!GotIntSlewAz)
					{
						s=SendAndWaitForResponse("YII\r");
						if(s.Length>1)
							if(s[0]=='I')
							{
								IntSlewAz=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartIntSlewAz=IntSlewAz;
								GotIntSlewAz=true;
							}
					}
					else if(!GotDerTrackAz)
					{
						s=SendAndWaitForResponse("YD\r");
						if(s.Length>1)
							if(s[0]=='D')
							{
								DerTrackAz=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartDerTrackAz=DerTrackAz;
								GotDerTrackAz=true;
							}
					}
					else if(!GotDerSlewAz)
					{
						s=SendAndWaitForResponse("YDD\r");
						if(s.Length>1)
							if(s[0]=='D')
							{
								DerSlewAz=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartDerSlewAz=DerSlewAz;
								GotDerSlewAz=true;
							}
					}
					else if(!GotZeroFilterAz)
					{
						s=SendAndWaitForResponse("YPH\r");
						if(s.Length>1)
							if(s[0]=='H')
							{
								ZeroXFilterAz=Convert.ToInt32(ToStrings.GetNumberFromString(s));
								StartZeroXFilterAz=ZeroXFilterAz;
								GotZeroFilterAz=true;
							}
					}
					else if(GotZeroFilterAl)
					{
						// GotAll is set only in this branch, when every X and Y value is in. It
						// lets the sliders send changes. The break ends the thread, so a later Read
						// has to start a new one.
						GotAll=true;
						break;
					}
				}
				// The sleep also runs while ReadingParms is false, so the loop idles at about ten
				// passes a second until StopThread is set.
				Thread.Sleep(100);
			}
			while(!StopThread);
		}
	

		string SendAndWaitForResponse(string SendString)
		{

			// Clearing the reply first keeps a leftover answer from being taken as this one's. The
			// deadline is cfg.TimeInterval*4 milliseconds of Environment.TickCount, checked every
			// 20 ms. For example, TimeInterval 250 gives up after about 1000 ms and returns an
			// empty string, which callers treat as no answer.
			TelCon.scASCOMReturnString="";
			TelCon.scASCOMString=SendString;

			long TickCount=Environment.TickCount;

			// wait for a response
			do
			{
				if(Environment.TickCount>(TickCount+cfg.TimeInterval*4)) 
				{
					return "";
				}
				Thread.Sleep(20);

			}while(TelCon.scASCOMReturnString.Length<1);

			// The reply is cleared after copying so the next call starts with an empty string.
			string ReturnString=TelCon.scASCOMReturnString;
			TelCon.scASCOMReturnString="";
			return ReturnString;
		}

		/// <summary>
		/// ReadAllParms comes first, so a reader that is still running just re-reads every value on
		/// its next passes. Start on a finished Thread throws ThreadStateException, so the catch
		/// block is what builds and starts a fresh reader. Any failure there is swallowed.
		/// </summary>
		void BTReadParameters_Click(object sender, System.EventArgs e)
		{
			ReadAllParms();
			try
			{
				if(ReadParms!=null)
					if(ReadParms.ThreadState==ThreadState.Stopped)
					ReadParms.Start();
			}
			catch
			{
				try
				{
					ReadParms = new Thread(
						new ThreadStart(ReadParameters));
					ReadParms.Start();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Clearing the fourteen Got flags makes the reader query every value again, overwriting
		/// both the current and the start fields.
		/// </summary>
		void ReadAllParms()
		{
			GotPropTrackAz=GotPropSlewAz=GotIntTrackAz=GotIntSlewAz=GotDerTrackAz=GotDerSlewAz=GotZeroFilterAz=GotPropTrackAl=GotPropSlewAl=GotIntTrackAl=GotIntSlewAl=GotDerTrackAl=GotDerSlewAl=GotZeroFilterAl=false;

			ReadingParms=true;
			StopThread=false;	// closing the window stopped the reader
		}



		/// <summary>
		/// Only a Yes answer sends XW. It goes on the reply channel but nothing waits for it;
		/// SendAndWaitForResponse clears any reply before its next query.
		/// </summary>
		void BTWritePIDParms_Click(object sender, System.EventArgs e)
		{
			// put them into manual mode...

			if(MyUtil.YesNo("This will put motors into Manual Mode. Is this ok?","What do you think?",0,false,false))
			{
				TelCon.scASCOMString="XW\r";
			}
		}

		/// <summary>
		/// Cancelling the close keeps the form and its fields alive so it can be shown again.
		/// StopThread makes the reader leave its loop after the current pass, which may include
		/// waiting out a reply timeout.
		/// </summary>
		void TuneBrushless_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			e.Cancel=true;
			StopThread=true;
			this.Visible=false;

		}

		/// <summary>
		/// Runs on the UI thread, so all control updates happen here rather than on the reader
		/// thread. TrackBar.Value accepts only values inside the bar's range, 0 to 32767 for the
		/// gains and 0 to 255 for the filters. Setting it from code does not raise Scroll, so this
		/// refresh never sends a command.
		/// </summary>
		void TuneTimer_Tick(object sender, System.EventArgs e)
		{

			if(RestoreStartingParms)
			{
				RestoreStartingParms=false;
			}

			TkBPropTrackingAl.Value=PropTrackAl;
			LBPropTrackingAl.Text="Proportional Tracking="+PropTrackAl.ToString();
			TkBPropSlewingAl.Value=PropSlewAl;
			LBPropSlewingAl.Text="Proportional Slewing="+PropSlewAl.ToString();
			TkBIntegTrackingAl.Value=IntTrackAl;
			LBIntegTrackingAl.Text="Integral Tracking="+IntTrackAl.ToString();
			TkBIntegSlewingAl.Value=IntSlewAl;
			LBIntegSlewingAl.Text="Integral Slewing="+IntSlewAl.ToString();
			TkBDerivTrackingAl.Value=DerTrackAl;
			LBDerivTrackingAl.Text="Derivative Tracking="+DerTrackAl.ToString();
			TkBDerivSlewingAl.Value=DerSlewAl;
			LBDerivSlewingAl.Text="Derivative Slewing="+DerSlewAl.ToString();
			TkBOutputDeadbandAl.Value=ZeroXFilterAl;
			LBOutputHysterAl.Text="Zero Crossing Filter="+ZeroXFilterAl.ToString();


			TkBPropTrackingAz.Value=PropTrackAz;
			LBPropTrackingAz.Text="Proportional Tracking="+PropTrackAz.ToString();
			TkBPropSlewingAz.Value=PropSlewAz;
			LBPropSlewingAz.Text="Proportional Slewing="+PropSlewAz.ToString();
			TkBIntegTrackingAz.Value=IntTrackAz;
			LBIntegTrackingAz.Text="Integral Tracking="+IntTrackAz.ToString();
			TkBIntegSlewingAz.Value=IntSlewAz;
			LBIntegSlewingAz.Text="Integral Slewing="+IntSlewAz.ToString();
			TkBDerivTrackingAz.Value=DerTrackAz;
			LBDerivTrackingAz.Text="Derivative Tracking="+DerTrackAz.ToString();
			TkBDerivSlewingAz.Value=DerSlewAz;
			LBDerivSlewingAz.Text="Derivative Slewing="+DerSlewAz.ToString();
		    TkBOutputDeadbandAz.Value=ZeroXFilterAz;
			LBOutputHysterAz.Text="Zero Crossing Filter="+ZeroXFilterAz.ToString();
		}

		/// <summary>
		/// Ignored until GotAll, so nothing is sent before the controller's own values are loaded.
		/// The field is updated first so the next tick keeps the slider where the user left it. The
		/// command is the read query with the value appended; 1500 gives "XP1500\r", sent blind.
		/// </summary>
		void TkBPropTrackingAl_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBPropTrackingAl.Value;

			PropTrackAl=Value;
			TelCon.scASCOMBlindString="XP"+Value.ToString()+"\r";

		}


		void TkBIntegTrackingAl_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBIntegTrackingAl.Value;

			IntTrackAl=Value;
			TelCon.scASCOMBlindString="XI"+Value.ToString()+"\r";
		}

		void TkBDerivTrackingAl_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBDerivTrackingAl.Value;

			DerTrackAl=Value;
			TelCon.scASCOMBlindString="XD"+Value.ToString()+"\r";

		}

		void TkBPropSlewingAl_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBPropSlewingAl.Value;

			PropSlewAl=Value;
			// Slewing commands double the letter (XPP, XII, XDD), matching the read queries.
			TelCon.scASCOMBlindString="XPP"+Value.ToString()+"\r";
		}


		void TkBIntegSlewingAl_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBIntegSlewingAl.Value;

			IntSlewAl=Value;
			TelCon.scASCOMBlindString="XII"+Value.ToString()+"\r";
		}

		void TkBDerivSlewingAl_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBDerivSlewingAl.Value;

			DerSlewAl=Value;
			TelCon.scASCOMBlindString="XDD"+Value.ToString()+"\r";
		}

		/// <summary>
		/// The filter bar runs from 0 to 255 and uses the PH command.
		/// </summary>
		void TkBOutputDeadbandAl_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBOutputDeadbandAl.Value;

			ZeroXFilterAl=Value;
			TelCon.scASCOMBlindString="XPH"+Value.ToString()+"\r";
		}

		/// <summary>
		/// The Az handlers mirror the Al ones, with a Y prefix in place of X.
		/// </summary>
		void TkBPropTrackingAz_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBPropTrackingAz.Value;

			PropTrackAz=Value;
			TelCon.scASCOMBlindString="YP"+Value.ToString()+"\r";

		}


		void TkBIntegTrackingAz_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBIntegTrackingAz.Value;

			IntTrackAz=Value;
			TelCon.scASCOMBlindString="YI"+Value.ToString()+"\r";
		}

		void TkBDerivTrackingAz_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBDerivTrackingAz.Value;

			DerTrackAz=Value;
			TelCon.scASCOMBlindString="YD"+Value.ToString()+"\r";

		}

		void TkBPropSlewingAz_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBPropSlewingAz.Value;

			PropSlewAz=Value;
			TelCon.scASCOMBlindString="YPP"+Value.ToString()+"\r";
		}


		void TkBIntegSlewingAz_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBIntegSlewingAz.Value;

			IntSlewAz=Value;
			TelCon.scASCOMBlindString="YII"+Value.ToString()+"\r";
		}

		void TkBDerivSlewingAz_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBDerivSlewingAz.Value;

			DerSlewAz=Value;
			TelCon.scASCOMBlindString="YDD"+Value.ToString()+"\r";
		}

		void TkBOutputDeadbandAz_Scroll(object sender, System.EventArgs e)
		{
			if(!GotAll)
				return;

			Int32 Value=TkBOutputDeadbandAz.Value;

			ZeroXFilterAz=Value;
			TelCon.scASCOMBlindString="YPH"+Value.ToString()+"\r";
		}

		/// <summary>
		/// A right-click restores the value from the last read. It is not gated by GotAll, so
		/// before any read it sends 0. The timer moves the slider on its next tick.
		/// </summary>
		void TkBPropTrackingAl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (e.Button == MouseButtons.Right)
            {
				PropTrackAl=StartPropTrackAl;
				TelCon.scASCOMBlindString="XP"+StartPropTrackAl.ToString()+"\r";
			}
		}

		void TkBPropSlewingAl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				PropSlewAl=StartPropSlewAl;
				TelCon.scASCOMBlindString="XPP"+StartPropSlewAl.ToString()+"\r";
			}
		}

		void TkBIntegTrackingAl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (e.Button == MouseButtons.Right)
			{
				IntTrackAl=StartIntTrackAl;
				TelCon.scASCOMBlindString="XI"+StartIntTrackAl.ToString()+"\r";
			}
		}

		void TkBIntegSlewingAl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				IntSlewAl=StartIntSlewAl;
				TelCon.scASCOMBlindString="XII"+StartIntSlewAl.ToString()+"\r";
			}
		}

		void TkBDerivTrackingAl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (e.Button == MouseButtons.Right)
            {
				DerTrackAl=StartDerTrackAl;
				TelCon.scASCOMBlindString="XD"+StartDerTrackAl.ToString()+"\r";
			}
		}

		void TkBDerivSlewingAl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				DerSlewAl=StartDerSlewAl;
				TelCon.scASCOMBlindString="XDD"+StartDerSlewAl.ToString()+"\r";
			}
		}

		void TkBOutputDeadbandAl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				ZeroXFilterAl=StartZeroXFilterAl;
				TelCon.scASCOMBlindString="XPH"+StartZeroXFilterAl.ToString()+"\r";
			}
		}

		/// <summary>
		/// The same restore for the Y-axis values.
		/// </summary>
		void TkBPropTrackingAz_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				PropTrackAz=StartPropTrackAz;
				TelCon.scASCOMBlindString="YP"+StartPropTrackAz.ToString()+"\r";
			}
		}

		void TkBPropSlewingAz_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				PropSlewAz=StartPropSlewAz;
				TelCon.scASCOMBlindString="YPP"+StartPropSlewAz.ToString()+"\r";
			}
		}

		void TkBIntegTrackingAz_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				IntTrackAz=StartIntTrackAz;
				TelCon.scASCOMBlindString="YI"+StartIntTrackAz.ToString()+"\r";
			}
		}

		void TkBIntegSlewingAz_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				IntSlewAz=StartIntSlewAz;
				TelCon.scASCOMBlindString="YII"+StartIntSlewAz.ToString()+"\r";
			}
		}

		void TkBDerivTrackingAz_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				DerTrackAz=StartDerTrackAz;
				TelCon.scASCOMBlindString="YD"+StartDerTrackAz.ToString()+"\r";
			}
		}

		void TkBDerivSlewingAz_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				DerSlewAz=StartDerSlewAz;
				TelCon.scASCOMBlindString="YDD"+StartDerSlewAz.ToString()+"\r";
			}
		}

		void TkBOutputDeadbandAz_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				ZeroXFilterAz=StartZeroXFilterAz;
				TelCon.scASCOMBlindString="YPH"+StartZeroXFilterAz.ToString()+"\r";
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container's components are disposed here; the reader thread is
			// ended through StopThread, not by Dispose.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.TuneTimer = new System.Windows.Forms.Timer(this.components);
            this.BTReadPIDParms = new System.Windows.Forms.Button();
            this.LBOutputHysterAl = new System.Windows.Forms.Label();
            this.TkBOutputDeadbandAl = new System.Windows.Forms.TrackBar();
            this.LBDerivSlewingAl = new System.Windows.Forms.Label();
            this.LBDerivTrackingAl = new System.Windows.Forms.Label();
            this.TkBDerivSlewingAl = new System.Windows.Forms.TrackBar();
            this.TkBDerivTrackingAl = new System.Windows.Forms.TrackBar();
            this.LBIntegSlewingAl = new System.Windows.Forms.Label();
            this.LBIntegTrackingAl = new System.Windows.Forms.Label();
            this.TkBIntegSlewingAl = new System.Windows.Forms.TrackBar();
            this.TkBIntegTrackingAl = new System.Windows.Forms.TrackBar();
            this.LBPropSlewingAl = new System.Windows.Forms.Label();
            this.LBPropTrackingAl = new System.Windows.Forms.Label();
            this.TkBPropSlewingAl = new System.Windows.Forms.TrackBar();
            this.TkBPropTrackingAl = new System.Windows.Forms.TrackBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.TkBPropTrackingAz = new System.Windows.Forms.TrackBar();
            this.LBOutputHysterAz = new System.Windows.Forms.Label();
            this.TkBPropSlewingAz = new System.Windows.Forms.TrackBar();
            this.TkBOutputDeadbandAz = new System.Windows.Forms.TrackBar();
            this.LBPropTrackingAz = new System.Windows.Forms.Label();
            this.LBDerivSlewingAz = new System.Windows.Forms.Label();
            this.LBPropSlewingAz = new System.Windows.Forms.Label();
            this.LBDerivTrackingAz = new System.Windows.Forms.Label();
            this.TkBIntegTrackingAz = new System.Windows.Forms.TrackBar();
            this.TkBDerivSlewingAz = new System.Windows.Forms.TrackBar();
            this.TkBIntegSlewingAz = new System.Windows.Forms.TrackBar();
            this.TkBDerivTrackingAz = new System.Windows.Forms.TrackBar();
            this.LBIntegTrackingAz = new System.Windows.Forms.Label();
            this.LBIntegSlewingAz = new System.Windows.Forms.Label();
            this.BTWritePIDParms = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.TkBOutputDeadbandAl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBDerivSlewingAl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBDerivTrackingAl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBIntegSlewingAl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBIntegTrackingAl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBPropSlewingAl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBPropTrackingAl)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TkBPropTrackingAz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBPropSlewingAz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBOutputDeadbandAz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBIntegTrackingAz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBDerivSlewingAz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBIntegSlewingAz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBDerivTrackingAz)).BeginInit();
            this.SuspendLayout();
            // 
            // TuneTimer
            // 
            this.TuneTimer.Enabled = true;
            this.TuneTimer.Tick += new System.EventHandler(this.TuneTimer_Tick);
            // 
            // BTReadPIDParms
            // 
            this.BTReadPIDParms.Location = new System.Drawing.Point(12, 529);
            this.BTReadPIDParms.Name = "BTReadPIDParms";
            this.BTReadPIDParms.Size = new System.Drawing.Size(372, 26);
            this.BTReadPIDParms.TabIndex = 0;
            this.BTReadPIDParms.Text = "Read PID Parameters";
            this.BTReadPIDParms.UseVisualStyleBackColor = true;
            this.BTReadPIDParms.Click += new System.EventHandler(this.BTReadParameters_Click);
            // 
            // LBOutputHysterAl
            // 
            this.LBOutputHysterAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBOutputHysterAl.Location = new System.Drawing.Point(230, 179);
            this.LBOutputHysterAl.Name = "LBOutputHysterAl";
            this.LBOutputHysterAl.Size = new System.Drawing.Size(386, 18);
            this.LBOutputHysterAl.TabIndex = 42;
            this.LBOutputHysterAl.Text = "Zero Crossing Filter";
            this.LBOutputHysterAl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TkBOutputDeadbandAl
            // 
            this.TkBOutputDeadbandAl.Location = new System.Drawing.Point(216, 204);
            this.TkBOutputDeadbandAl.Maximum = 255;
            this.TkBOutputDeadbandAl.Name = "TkBOutputDeadbandAl";
            this.TkBOutputDeadbandAl.Size = new System.Drawing.Size(386, 45);
            this.TkBOutputDeadbandAl.TabIndex = 41;
            this.TkBOutputDeadbandAl.TickFrequency = 16;
            this.TkBOutputDeadbandAl.Scroll += new System.EventHandler(this.TkBOutputDeadbandAl_Scroll);
            this.TkBOutputDeadbandAl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBOutputDeadbandAl_MouseUp);
            // 
            // LBDerivSlewingAl
            // 
            this.LBDerivSlewingAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBDerivSlewingAl.Location = new System.Drawing.Point(410, 136);
            this.LBDerivSlewingAl.Name = "LBDerivSlewingAl";
            this.LBDerivSlewingAl.Size = new System.Drawing.Size(386, 18);
            this.LBDerivSlewingAl.TabIndex = 36;
            this.LBDerivSlewingAl.Text = "Slewing Derivative Gain";
            this.LBDerivSlewingAl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBDerivTrackingAl
            // 
            this.LBDerivTrackingAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBDerivTrackingAl.Location = new System.Drawing.Point(22, 136);
            this.LBDerivTrackingAl.Name = "LBDerivTrackingAl";
            this.LBDerivTrackingAl.Size = new System.Drawing.Size(386, 18);
            this.LBDerivTrackingAl.TabIndex = 35;
            this.LBDerivTrackingAl.Text = "Tracking Derivative Gain";
            this.LBDerivTrackingAl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TkBDerivSlewingAl
            // 
            this.TkBDerivSlewingAl.LargeChange = 100;
            this.TkBDerivSlewingAl.Location = new System.Drawing.Point(410, 152);
            this.TkBDerivSlewingAl.Maximum = 32767;
            this.TkBDerivSlewingAl.Name = "TkBDerivSlewingAl";
            this.TkBDerivSlewingAl.Size = new System.Drawing.Size(386, 45);
            this.TkBDerivSlewingAl.SmallChange = 10;
            this.TkBDerivSlewingAl.TabIndex = 34;
            this.TkBDerivSlewingAl.TickFrequency = 3200;
            this.TkBDerivSlewingAl.Scroll += new System.EventHandler(this.TkBDerivSlewingAl_Scroll);
            this.TkBDerivSlewingAl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBDerivSlewingAl_MouseUp);
            // 
            // TkBDerivTrackingAl
            // 
            this.TkBDerivTrackingAl.LargeChange = 10;
            this.TkBDerivTrackingAl.Location = new System.Drawing.Point(22, 152);
            this.TkBDerivTrackingAl.Maximum = 32767;
            this.TkBDerivTrackingAl.Name = "TkBDerivTrackingAl";
            this.TkBDerivTrackingAl.Size = new System.Drawing.Size(386, 45);
            this.TkBDerivTrackingAl.SmallChange = 100;
            this.TkBDerivTrackingAl.TabIndex = 33;
            this.TkBDerivTrackingAl.TickFrequency = 3200;
            this.TkBDerivTrackingAl.Scroll += new System.EventHandler(this.TkBDerivTrackingAl_Scroll);
            this.TkBDerivTrackingAl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBDerivTrackingAl_MouseUp);
            // 
            // LBIntegSlewingAl
            // 
            this.LBIntegSlewingAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBIntegSlewingAl.Location = new System.Drawing.Point(410, 78);
            this.LBIntegSlewingAl.Name = "LBIntegSlewingAl";
            this.LBIntegSlewingAl.Size = new System.Drawing.Size(386, 18);
            this.LBIntegSlewingAl.TabIndex = 32;
            this.LBIntegSlewingAl.Text = "Slewing Integral Gain";
            this.LBIntegSlewingAl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBIntegTrackingAl
            // 
            this.LBIntegTrackingAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBIntegTrackingAl.Location = new System.Drawing.Point(22, 78);
            this.LBIntegTrackingAl.Name = "LBIntegTrackingAl";
            this.LBIntegTrackingAl.Size = new System.Drawing.Size(386, 18);
            this.LBIntegTrackingAl.TabIndex = 31;
            this.LBIntegTrackingAl.Text = "Tracking Integral Gain";
            this.LBIntegTrackingAl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TkBIntegSlewingAl
            // 
            this.TkBIntegSlewingAl.LargeChange = 1;
            this.TkBIntegSlewingAl.Location = new System.Drawing.Point(410, 98);
            this.TkBIntegSlewingAl.Maximum = 32767;
            this.TkBIntegSlewingAl.Name = "TkBIntegSlewingAl";
            this.TkBIntegSlewingAl.Size = new System.Drawing.Size(386, 45);
            this.TkBIntegSlewingAl.TabIndex = 30;
            this.TkBIntegSlewingAl.TickFrequency = 3200;
            this.TkBIntegSlewingAl.Scroll += new System.EventHandler(this.TkBIntegSlewingAl_Scroll);
            this.TkBIntegSlewingAl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBIntegSlewingAl_MouseUp);
            // 
            // TkBIntegTrackingAl
            // 
            this.TkBIntegTrackingAl.LargeChange = 1;
            this.TkBIntegTrackingAl.Location = new System.Drawing.Point(22, 98);
            this.TkBIntegTrackingAl.Maximum = 32767;
            this.TkBIntegTrackingAl.Name = "TkBIntegTrackingAl";
            this.TkBIntegTrackingAl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TkBIntegTrackingAl.Size = new System.Drawing.Size(386, 45);
            this.TkBIntegTrackingAl.TabIndex = 29;
            this.TkBIntegTrackingAl.TickFrequency = 3200;
            this.TkBIntegTrackingAl.Scroll += new System.EventHandler(this.TkBIntegTrackingAl_Scroll);
            this.TkBIntegTrackingAl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBIntegTrackingAl_MouseUp);
            // 
            // LBPropSlewingAl
            // 
            this.LBPropSlewingAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBPropSlewingAl.Location = new System.Drawing.Point(410, 15);
            this.LBPropSlewingAl.Name = "LBPropSlewingAl";
            this.LBPropSlewingAl.Size = new System.Drawing.Size(386, 18);
            this.LBPropSlewingAl.TabIndex = 28;
            this.LBPropSlewingAl.Text = "Slewing Proportional Gain";
            this.LBPropSlewingAl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBPropTrackingAl
            // 
            this.LBPropTrackingAl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBPropTrackingAl.Location = new System.Drawing.Point(22, 15);
            this.LBPropTrackingAl.Name = "LBPropTrackingAl";
            this.LBPropTrackingAl.Size = new System.Drawing.Size(386, 18);
            this.LBPropTrackingAl.TabIndex = 27;
            this.LBPropTrackingAl.Text = "Tracking Proportional Gain";
            this.LBPropTrackingAl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TkBPropSlewingAl
            // 
            this.TkBPropSlewingAl.LargeChange = 10;
            this.TkBPropSlewingAl.Location = new System.Drawing.Point(410, 35);
            this.TkBPropSlewingAl.Maximum = 32767;
            this.TkBPropSlewingAl.Name = "TkBPropSlewingAl";
            this.TkBPropSlewingAl.Size = new System.Drawing.Size(386, 45);
            this.TkBPropSlewingAl.SmallChange = 100;
            this.TkBPropSlewingAl.TabIndex = 26;
            this.TkBPropSlewingAl.TickFrequency = 3200;
            this.TkBPropSlewingAl.Scroll += new System.EventHandler(this.TkBPropSlewingAl_Scroll);
            this.TkBPropSlewingAl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBPropSlewingAl_MouseUp);
            // 
            // TkBPropTrackingAl
            // 
            this.TkBPropTrackingAl.LargeChange = 10;
            this.TkBPropTrackingAl.Location = new System.Drawing.Point(22, 35);
            this.TkBPropTrackingAl.Maximum = 32767;
            this.TkBPropTrackingAl.Name = "TkBPropTrackingAl";
            this.TkBPropTrackingAl.Size = new System.Drawing.Size(386, 45);
            this.TkBPropTrackingAl.SmallChange = 100;
            this.TkBPropTrackingAl.TabIndex = 25;
            this.TkBPropTrackingAl.TickFrequency = 3200;
            this.TkBPropTrackingAl.Scroll += new System.EventHandler(this.TkBPropTrackingAl_Scroll);
            this.TkBPropTrackingAl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBPropTrackingAl_MouseUp);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.TkBPropTrackingAl);
            this.groupBox1.Controls.Add(this.LBOutputHysterAl);
            this.groupBox1.Controls.Add(this.TkBPropSlewingAl);
            this.groupBox1.Controls.Add(this.TkBOutputDeadbandAl);
            this.groupBox1.Controls.Add(this.LBPropTrackingAl);
            this.groupBox1.Controls.Add(this.LBDerivSlewingAl);
            this.groupBox1.Controls.Add(this.LBPropSlewingAl);
            this.groupBox1.Controls.Add(this.LBDerivTrackingAl);
            this.groupBox1.Controls.Add(this.TkBIntegTrackingAl);
            this.groupBox1.Controls.Add(this.TkBDerivSlewingAl);
            this.groupBox1.Controls.Add(this.TkBIntegSlewingAl);
            this.groupBox1.Controls.Add(this.TkBDerivTrackingAl);
            this.groupBox1.Controls.Add(this.LBIntegTrackingAl);
            this.groupBox1.Controls.Add(this.LBIntegSlewingAl);
            this.groupBox1.Location = new System.Drawing.Point(12, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(809, 261);
            this.groupBox1.TabIndex = 43;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Secondary Axis PID Parameters";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.TkBPropTrackingAz);
            this.groupBox2.Controls.Add(this.LBOutputHysterAz);
            this.groupBox2.Controls.Add(this.TkBPropSlewingAz);
            this.groupBox2.Controls.Add(this.TkBOutputDeadbandAz);
            this.groupBox2.Controls.Add(this.LBPropTrackingAz);
            this.groupBox2.Controls.Add(this.LBDerivSlewingAz);
            this.groupBox2.Controls.Add(this.LBPropSlewingAz);
            this.groupBox2.Controls.Add(this.LBDerivTrackingAz);
            this.groupBox2.Controls.Add(this.TkBIntegTrackingAz);
            this.groupBox2.Controls.Add(this.TkBDerivSlewingAz);
            this.groupBox2.Controls.Add(this.TkBIntegSlewingAz);
            this.groupBox2.Controls.Add(this.TkBDerivTrackingAz);
            this.groupBox2.Controls.Add(this.LBIntegTrackingAz);
            this.groupBox2.Controls.Add(this.LBIntegSlewingAz);
            this.groupBox2.Location = new System.Drawing.Point(12, 269);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(809, 254);
            this.groupBox2.TabIndex = 44;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Primary Axis PID Parameters";
            // 
            // TkBPropTrackingAz
            // 
            this.TkBPropTrackingAz.LargeChange = 10;
            this.TkBPropTrackingAz.Location = new System.Drawing.Point(22, 35);
            this.TkBPropTrackingAz.Maximum = 32767;
            this.TkBPropTrackingAz.Name = "TkBPropTrackingAz";
            this.TkBPropTrackingAz.Size = new System.Drawing.Size(386, 45);
            this.TkBPropTrackingAz.SmallChange = 100;
            this.TkBPropTrackingAz.TabIndex = 25;
            this.TkBPropTrackingAz.TickFrequency = 3200;
            this.TkBPropTrackingAz.Scroll += new System.EventHandler(this.TkBPropTrackingAz_Scroll);
            this.TkBPropTrackingAz.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBPropTrackingAz_MouseUp);
            // 
            // LBOutputHysterAz
            // 
            this.LBOutputHysterAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBOutputHysterAz.Location = new System.Drawing.Point(230, 179);
            this.LBOutputHysterAz.Name = "LBOutputHysterAz";
            this.LBOutputHysterAz.Size = new System.Drawing.Size(386, 18);
            this.LBOutputHysterAz.TabIndex = 42;
            this.LBOutputHysterAz.Text = "Zero Crossing Filter";
            this.LBOutputHysterAz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TkBPropSlewingAz
            // 
            this.TkBPropSlewingAz.LargeChange = 10;
            this.TkBPropSlewingAz.Location = new System.Drawing.Point(410, 35);
            this.TkBPropSlewingAz.Maximum = 32767;
            this.TkBPropSlewingAz.Name = "TkBPropSlewingAz";
            this.TkBPropSlewingAz.Size = new System.Drawing.Size(386, 45);
            this.TkBPropSlewingAz.SmallChange = 100;
            this.TkBPropSlewingAz.TabIndex = 26;
            this.TkBPropSlewingAz.TickFrequency = 3200;
            this.TkBPropSlewingAz.Scroll += new System.EventHandler(this.TkBPropSlewingAz_Scroll);
            this.TkBPropSlewingAz.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBPropSlewingAz_MouseUp);
            // 
            // TkBOutputDeadbandAz
            // 
            this.TkBOutputDeadbandAz.Location = new System.Drawing.Point(216, 204);
            this.TkBOutputDeadbandAz.Maximum = 255;
            this.TkBOutputDeadbandAz.Name = "TkBOutputDeadbandAz";
            this.TkBOutputDeadbandAz.Size = new System.Drawing.Size(386, 45);
            this.TkBOutputDeadbandAz.TabIndex = 41;
            this.TkBOutputDeadbandAz.TickFrequency = 16;
            this.TkBOutputDeadbandAz.Scroll += new System.EventHandler(this.TkBOutputDeadbandAz_Scroll);
            this.TkBOutputDeadbandAz.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBOutputDeadbandAz_MouseUp);
            // 
            // LBPropTrackingAz
            // 
            this.LBPropTrackingAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBPropTrackingAz.Location = new System.Drawing.Point(22, 15);
            this.LBPropTrackingAz.Name = "LBPropTrackingAz";
            this.LBPropTrackingAz.Size = new System.Drawing.Size(386, 18);
            this.LBPropTrackingAz.TabIndex = 27;
            this.LBPropTrackingAz.Text = "Tracking Proportional Gain";
            this.LBPropTrackingAz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBDerivSlewingAz
            // 
            this.LBDerivSlewingAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBDerivSlewingAz.Location = new System.Drawing.Point(410, 136);
            this.LBDerivSlewingAz.Name = "LBDerivSlewingAz";
            this.LBDerivSlewingAz.Size = new System.Drawing.Size(386, 18);
            this.LBDerivSlewingAz.TabIndex = 36;
            this.LBDerivSlewingAz.Text = "Slewing Derivative Gain";
            this.LBDerivSlewingAz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBPropSlewingAz
            // 
            this.LBPropSlewingAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBPropSlewingAz.Location = new System.Drawing.Point(410, 15);
            this.LBPropSlewingAz.Name = "LBPropSlewingAz";
            this.LBPropSlewingAz.Size = new System.Drawing.Size(386, 18);
            this.LBPropSlewingAz.TabIndex = 28;
            this.LBPropSlewingAz.Text = "Slewing Proportional Gain";
            this.LBPropSlewingAz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBDerivTrackingAz
            // 
            this.LBDerivTrackingAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBDerivTrackingAz.Location = new System.Drawing.Point(22, 136);
            this.LBDerivTrackingAz.Name = "LBDerivTrackingAz";
            this.LBDerivTrackingAz.Size = new System.Drawing.Size(386, 18);
            this.LBDerivTrackingAz.TabIndex = 35;
            this.LBDerivTrackingAz.Text = "Tracking Derivative Gain";
            this.LBDerivTrackingAz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TkBIntegTrackingAz
            // 
            this.TkBIntegTrackingAz.LargeChange = 1;
            this.TkBIntegTrackingAz.Location = new System.Drawing.Point(22, 98);
            this.TkBIntegTrackingAz.Maximum = 32767;
            this.TkBIntegTrackingAz.Name = "TkBIntegTrackingAz";
            this.TkBIntegTrackingAz.Size = new System.Drawing.Size(386, 45);
            this.TkBIntegTrackingAz.TabIndex = 29;
            this.TkBIntegTrackingAz.TickFrequency = 3200;
            this.TkBIntegTrackingAz.Scroll += new System.EventHandler(this.TkBIntegTrackingAz_Scroll);
            this.TkBIntegTrackingAz.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBIntegTrackingAz_MouseUp);
            // 
            // TkBDerivSlewingAz
            // 
            this.TkBDerivSlewingAz.LargeChange = 100;
            this.TkBDerivSlewingAz.Location = new System.Drawing.Point(410, 152);
            this.TkBDerivSlewingAz.Maximum = 32767;
            this.TkBDerivSlewingAz.Name = "TkBDerivSlewingAz";
            this.TkBDerivSlewingAz.Size = new System.Drawing.Size(386, 45);
            this.TkBDerivSlewingAz.SmallChange = 10;
            this.TkBDerivSlewingAz.TabIndex = 34;
            this.TkBDerivSlewingAz.TickFrequency = 3200;
            this.TkBDerivSlewingAz.Scroll += new System.EventHandler(this.TkBDerivSlewingAz_Scroll);
            this.TkBDerivSlewingAz.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBDerivSlewingAz_MouseUp);
            // 
            // TkBIntegSlewingAz
            // 
            this.TkBIntegSlewingAz.LargeChange = 1;
            this.TkBIntegSlewingAz.Location = new System.Drawing.Point(410, 98);
            this.TkBIntegSlewingAz.Maximum = 32767;
            this.TkBIntegSlewingAz.Name = "TkBIntegSlewingAz";
            this.TkBIntegSlewingAz.Size = new System.Drawing.Size(386, 45);
            this.TkBIntegSlewingAz.TabIndex = 30;
            this.TkBIntegSlewingAz.TickFrequency = 3200;
            this.TkBIntegSlewingAz.Scroll += new System.EventHandler(this.TkBIntegSlewingAz_Scroll);
            this.TkBIntegSlewingAz.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBIntegSlewingAz_MouseUp);
            // 
            // TkBDerivTrackingAz
            // 
            this.TkBDerivTrackingAz.LargeChange = 10;
            this.TkBDerivTrackingAz.Location = new System.Drawing.Point(22, 152);
            this.TkBDerivTrackingAz.Maximum = 32767;
            this.TkBDerivTrackingAz.Name = "TkBDerivTrackingAz";
            this.TkBDerivTrackingAz.Size = new System.Drawing.Size(386, 45);
            this.TkBDerivTrackingAz.SmallChange = 100;
            this.TkBDerivTrackingAz.TabIndex = 33;
            this.TkBDerivTrackingAz.TickFrequency = 3200;
            this.TkBDerivTrackingAz.Scroll += new System.EventHandler(this.TkBDerivTrackingAz_Scroll);
            this.TkBDerivTrackingAz.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TkBDerivTrackingAz_MouseUp);
            // 
            // LBIntegTrackingAz
            // 
            this.LBIntegTrackingAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBIntegTrackingAz.Location = new System.Drawing.Point(22, 78);
            this.LBIntegTrackingAz.Name = "LBIntegTrackingAz";
            this.LBIntegTrackingAz.Size = new System.Drawing.Size(386, 18);
            this.LBIntegTrackingAz.TabIndex = 31;
            this.LBIntegTrackingAz.Text = "Tracking Integral Gain";
            this.LBIntegTrackingAz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LBIntegSlewingAz
            // 
            this.LBIntegSlewingAz.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBIntegSlewingAz.Location = new System.Drawing.Point(410, 78);
            this.LBIntegSlewingAz.Name = "LBIntegSlewingAz";
            this.LBIntegSlewingAz.Size = new System.Drawing.Size(386, 18);
            this.LBIntegSlewingAz.TabIndex = 32;
            this.LBIntegSlewingAz.Text = "Slewing Integral Gain";
            this.LBIntegSlewingAz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BTWritePIDParms
            // 
            this.BTWritePIDParms.Location = new System.Drawing.Point(422, 529);
            this.BTWritePIDParms.Name = "BTWritePIDParms";
            this.BTWritePIDParms.Size = new System.Drawing.Size(399, 26);
            this.BTWritePIDParms.TabIndex = 45;
            this.BTWritePIDParms.Text = "Write PID Parameters";
            this.BTWritePIDParms.UseVisualStyleBackColor = true;
            this.BTWritePIDParms.Click += new System.EventHandler(this.BTWritePIDParms_Click);
            // 
            // TuneBrushless
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(824, 562);
            this.Controls.Add(this.BTWritePIDParms);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.BTReadPIDParms);
            this.Name = "TuneBrushless";
            this.Text = "TuneBrushless";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TuneBrushless_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.TkBOutputDeadbandAl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBDerivSlewingAl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBDerivTrackingAl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBIntegSlewingAl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBIntegTrackingAl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBPropSlewingAl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBPropTrackingAl)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TkBPropTrackingAz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBPropSlewingAz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBOutputDeadbandAz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBIntegTrackingAz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBDerivSlewingAz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBIntegSlewingAz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TkBDerivTrackingAz)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
