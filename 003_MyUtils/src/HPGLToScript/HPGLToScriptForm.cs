/*
 * Converts an HPGL plot file into a CymeRa telescope script of Sound, Wait, Slew, Pause and Pan
 * lines, shown in a text box. ConvertPass1 reads the file once to find the bounding box of the
 * plotted points and derives a scale from the requested RA and declination widths. Only when it
 * succeeds does ConvertPass2 reread the file and map each point, centred on that box, around the
 * starting position. The two passes share the bounds, Ratio and start position through fields, so
 * Pass2 needs a fresh Pass1 first. Settings are loaded from HPGLToScript.cfg in the constructor
 * and written back when the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using CymeRa;
using MyUtils;


namespace HPGLToScript
{
	public class HPGLToScriptForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button BTBrowse1;
		private System.Windows.Forms.Button BTConvert;
		private System.Windows.Forms.TextBox TBSourceHPGLFile;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox TBSpeed;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox TBStartDec;
		private System.Windows.Forms.TextBox TBStartRA;
		private System.Windows.Forms.Button BTGetFromCymeRa;
		private System.Windows.Forms.Button BTExit;
		private System.Windows.Forms.TextBox TBOutput;
		private System.Windows.Forms.CheckBox CBXDec;
		private System.Windows.Forms.TextBox TBRAWidth;
		private System.Windows.Forms.TextBox TBDecWidth;
		private System.Windows.Forms.Button BTCopyScript;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox TBCoverDelay;
		private CymeRa.Telescope Telly;
		/// <summary>
		/// Command line arguments; element 0 is the program path, so a file name given on the
		/// command line is element 1.
		/// </summary>
		private string[] cla;
		/// <summary>
		/// Radians per HPGL unit, recomputed by ConvertPass1 before each conversion.
		/// </summary>
		private double Ratio=1.0;
		/// <summary>
		/// Bounds are in HPGL units and set by ConvertPass1; StartRA, StartDec and the widths are
		/// in radians, and CurRightAsc and CurDeclin hold the last position written by
		/// ConvertPass2.
		/// </summary>
		private double StartRA,StartDec,LowestX,HighestX,LowestY,HighestY,XWidth,YWidth,CurRightAsc,CurDeclin;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public HPGLToScriptForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.Text = "Make a CymeRa Script File from an HPGL file. V0.9B";
			cla = System.Environment.GetCommandLineArgs();
			Telly = null;
			double SRA = MyUtil.GetDoubleFromFile("StartRA=",CNST.HomeDir+"HPGLToScript.cfg");
			double SDec = MyUtil.GetDoubleFromFile("StartDec=",CNST.HomeDir+"HPGLToScript.cfg");
			double RAW = MyUtil.GetDoubleFromFile("RAWidth=",CNST.HomeDir+"HPGLToScript.cfg");
			double DecW = MyUtil.GetDoubleFromFile("DecWidth=",CNST.HomeDir+"HPGLToScript.cfg");
			double PSpeed = MyUtil.GetDoubleFromFile("PanSpeed=",CNST.HomeDir+"HPGLToScript.cfg");
			double CDelay = MyUtil.GetDoubleFromFile("CoverDelay=",CNST.HomeDir+"HPGLToScript.cfg");
			string HPGLFile = MyUtil.GetStringFromFile("HPGLFile=",CNST.HomeDir+"HPGLToScript.cfg");
			if (System.IO.File.Exists(HPGLFile)) TBSourceHPGLFile.Text = HPGLFile;
			else TBSourceHPGLFile.Text = "";
			// A file named on the command line wins over the saved one.
			if (cla.GetLength (0) > 1) TBSourceHPGLFile.Text = cla[ 1 ];
			// A delay outside 0.09 to 10.1 keeps the designer default of 0.5.
			if ((CDelay>0.09)&&(CDelay<10.1)) TBCoverDelay.Text = System.Convert.ToString( CDelay );
			// The config stores widths in degrees; multiplying by pi/180 gives radians for
			// formatting, and a width outside the accepted range falls back to a fixed default.
			if ((RAW>0.04)&&(RAW<45.0)) TBRAWidth.Text = ToStrings.Rads2Degs( RAW*0.01745329251994 );
			else TBRAWidth.Text = "02:56:00"; 
			if ((DecW>0.04)&&(DecW<45.0)) TBDecWidth.Text = ToStrings.Rads2Degs( DecW*0.01745329251994 );
			else TBDecWidth.Text = "01:56:00";
			if ((PSpeed>0.005)&&(PSpeed<1.0)) TBSpeed.Text = System.Convert.ToString( PSpeed );
			else TBSpeed.Text = "0.06";		
			// The start position is not range-checked; the stored degrees become an RA time string
			// and a declination angle.
			TBStartRA.Text = ToStrings.Rads2Time( SRA*0.01745329251994 );
			TBStartDec.Text = ToStrings.Rads2Degs( SDec*0.01745329251994 );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.TBSourceHPGLFile = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.BTBrowse1 = new System.Windows.Forms.Button();
			this.BTCopyScript = new System.Windows.Forms.Button();
			this.BTConvert = new System.Windows.Forms.Button();
			this.BTExit = new System.Windows.Forms.Button();
			this.TBRAWidth = new System.Windows.Forms.TextBox();
			this.TBDecWidth = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.TBSpeed = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.TBStartDec = new System.Windows.Forms.TextBox();
			this.TBStartRA = new System.Windows.Forms.TextBox();
			this.BTGetFromCymeRa = new System.Windows.Forms.Button();
			this.TBOutput = new System.Windows.Forms.TextBox();
			this.CBXDec = new System.Windows.Forms.CheckBox();
			this.TBCoverDelay = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// TBSourceHPGLFile
			// 
			this.TBSourceHPGLFile.Location = new System.Drawing.Point(10, 40);
			this.TBSourceHPGLFile.Name = "TBSourceHPGLFile";
			this.TBSourceHPGLFile.Size = new System.Drawing.Size(526, 22);
			this.TBSourceHPGLFile.TabIndex = 0;
			this.TBSourceHPGLFile.Text = "Source HPGL File";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(284, 22);
			this.label1.TabIndex = 1;
			this.label1.Text = "HPGL File to convert to CymeRa Script file:";
			// 
			// BTBrowse1
			// 
			this.BTBrowse1.Location = new System.Drawing.Point(568, 38);
			this.BTBrowse1.Name = "BTBrowse1";
			this.BTBrowse1.Size = new System.Drawing.Size(152, 28);
			this.BTBrowse1.TabIndex = 5;
			this.BTBrowse1.Text = "Browse for HPGL File";
			this.BTBrowse1.Click += new System.EventHandler(this.BTBrowse1_Click);
			// 
			// BTCopyScript
			// 
			this.BTCopyScript.Location = new System.Drawing.Point(286, 260);
			this.BTCopyScript.Name = "BTCopyScript";
			this.BTCopyScript.Size = new System.Drawing.Size(182, 28);
			this.BTCopyScript.TabIndex = 10;
			this.BTCopyScript.Text = "Copy Script to Clipboard";
			this.BTCopyScript.Click += new System.EventHandler(this.BTCopyScript_Click);
			// 
			// BTConvert
			// 
			this.BTConvert.Location = new System.Drawing.Point(12, 248);
			this.BTConvert.Name = "BTConvert";
			this.BTConvert.Size = new System.Drawing.Size(124, 48);
			this.BTConvert.TabIndex = 11;
			this.BTConvert.Text = "Proceed with Conversion";
			this.BTConvert.Click += new System.EventHandler(this.BTConvert_Click);
			// 
			// BTExit
			// 
			this.BTExit.Location = new System.Drawing.Point(636, 256);
			this.BTExit.Name = "BTExit";
			this.BTExit.Size = new System.Drawing.Size(124, 40);
			this.BTExit.TabIndex = 12;
			this.BTExit.Text = "Exit";
			this.BTExit.Click += new System.EventHandler(this.BTExit_Click);
			// 
			// TBRAWidth
			// 
			this.TBRAWidth.Location = new System.Drawing.Point(14, 112);
			this.TBRAWidth.Name = "TBRAWidth";
			this.TBRAWidth.Size = new System.Drawing.Size(126, 22);
			this.TBRAWidth.TabIndex = 13;
			this.TBRAWidth.Text = "00:30:00";
			// 
			// TBDecWidth
			// 
			this.TBDecWidth.Location = new System.Drawing.Point(174, 110);
			this.TBDecWidth.Name = "TBDecWidth";
			this.TBDecWidth.Size = new System.Drawing.Size(126, 22);
			this.TBDecWidth.TabIndex = 14;
			this.TBDecWidth.Text = "00:30:00";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(14, 82);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(146, 22);
			this.label2.TabIndex = 15;
			this.label2.Text = "Rt Asc Size DD:MM:SS";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(174, 82);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(134, 22);
			this.label3.TabIndex = 16;
			this.label3.Text = "Dec Size DD:MM:SS";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(328, 82);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(164, 22);
			this.label5.TabIndex = 18;
			this.label5.Text = "Speed (Deg's per second)";
			// 
			// TBSpeed
			// 
			this.TBSpeed.Location = new System.Drawing.Point(328, 110);
			this.TBSpeed.Name = "TBSpeed";
			this.TBSpeed.Size = new System.Drawing.Size(126, 22);
			this.TBSpeed.TabIndex = 17;
			this.TBSpeed.Text = "0.05";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(176, 158);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(126, 22);
			this.label6.TabIndex = 22;
			this.label6.Text = "Starting Declination";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(16, 156);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(126, 22);
			this.label7.TabIndex = 21;
			this.label7.Text = "Starting R/A";
			// 
			// TBStartDec
			// 
			this.TBStartDec.Location = new System.Drawing.Point(176, 186);
			this.TBStartDec.Name = "TBStartDec";
			this.TBStartDec.Size = new System.Drawing.Size(126, 22);
			this.TBStartDec.TabIndex = 20;
			this.TBStartDec.Text = "Starting Declination";
			// 
			// TBStartRA
			// 
			this.TBStartRA.Location = new System.Drawing.Point(16, 186);
			this.TBStartRA.Name = "TBStartRA";
			this.TBStartRA.Size = new System.Drawing.Size(126, 22);
			this.TBStartRA.TabIndex = 19;
			this.TBStartRA.Text = "Starting R/A";
			// 
			// BTGetFromCymeRa
			// 
			this.BTGetFromCymeRa.Location = new System.Drawing.Point(318, 184);
			this.BTGetFromCymeRa.Name = "BTGetFromCymeRa";
			this.BTGetFromCymeRa.Size = new System.Drawing.Size(168, 28);
			this.BTGetFromCymeRa.TabIndex = 23;
			this.BTGetFromCymeRa.Text = "Get Ra/Dec from CymeRa";
			this.BTGetFromCymeRa.Click += new System.EventHandler(this.BTGetFromCymeRa_Click);
			// 
			// TBOutput
			// 
			this.TBOutput.HideSelection = false;
			this.TBOutput.Location = new System.Drawing.Point(10, 298);
			this.TBOutput.Multiline = true;
			this.TBOutput.Name = "TBOutput";
			this.TBOutput.ScrollBars = System.Windows.Forms.ScrollBars.   Vertical;
			this.TBOutput.Size = new System.Drawing.Size(748, 302);
			this.TBOutput.TabIndex = 24;
			this.TBOutput.Text = "Output Script File";
			// 
			// CBXDec
			// 
			this.CBXDec.Location = new System.Drawing.Point(334, 148);
			this.CBXDec.Name = "CBXDec";
			this.CBXDec.Size = new System.Drawing.Size(120, 24);
			this.CBXDec.TabIndex = 25;
			this.CBXDec.Text = "X=Declination";
			// 
			// TBCoverDelay
			// 
			this.TBCoverDelay.Location = new System.Drawing.Point(512, 110);
			this.TBCoverDelay.Name = "TBCoverDelay";
			this.TBCoverDelay.Size = new System.Drawing.Size(126, 22);
			this.TBCoverDelay.TabIndex = 26;
			this.TBCoverDelay.Text = "0.5";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(512, 82);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(230, 22);
			this.label8.TabIndex = 27;
			this.label8.Text = "Delay for Covering/UnCovering scope";
			// 
			// HPGLToScriptForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(866, 608);
			this.Controls.Add(this.TBCoverDelay);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.CBXDec);
			this.Controls.Add(this.TBOutput);
			this.Controls.Add(this.TBStartDec);
			this.Controls.Add(this.TBStartRA);
			this.Controls.Add(this.TBSpeed);
			this.Controls.Add(this.TBDecWidth);
			this.Controls.Add(this.TBRAWidth);
			this.Controls.Add(this.TBSourceHPGLFile);
			this.Controls.Add(this.BTGetFromCymeRa);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.BTExit);
			this.Controls.Add(this.BTConvert);
			this.Controls.Add(this.BTCopyScript);
			this.Controls.Add(this.BTBrowse1);
			this.Controls.Add(this.label1);
			this.Name = "HPGLToScriptForm";
			this.Text = "Make a CymeRa Script File from an HPGL file";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.HPGLToScriptForm_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new HPGLToScriptForm());
		}

		private void BTBrowse1_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
		
			// The dialog does not enforce existence, but the check below does, so picking a
			// nonexistent name leaves the text box unchanged.
			openFileDialog1.CheckFileExists = false;
			openFileDialog1.Title = "Load HPGL File to convert To CymeRa Script:";
			openFileDialog1.Filter = "Load HPGL File to convert (*.hpg*)|*.hpg*"  ;
			openFileDialog1.RestoreDirectory = true ;

			if(openFileDialog1.ShowDialog() == DialogResult.OK )
				if (System.IO.File.Exists(openFileDialog1.FileName))
					TBSourceHPGLFile.Text = openFileDialog1.FileName;
		}

		private void BTCopyScript_Click(object sender, System.EventArgs e)
		{
			// Selecting everything first makes Copy put the whole script on the clipboard.
			TBOutput.SelectAll();
			TBOutput.Copy();
		}

		private void BTExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void BTConvert_Click(object sender, System.EventArgs e)
		{
			// Pass2 depends on the bounds and Ratio computed by Pass1, so it runs only when Pass1
			// found the file.
			if (ConvertPass1()) ConvertPass2();

		}


		private void ConvertPass2()
		{
			bool isDown = false;
			int curFilter = 1;
			// Only the first Pan line carries the typed speed; after that Pan is written, panOpts
			// becomes " =" for every later Pan.
			string panOpts = " " + TBSpeed.Text;

			StreamReader sr = new StreamReader(TBSourceHPGLFile.Text);
			TBOutput.Clear();
			// Every script starts by playing the cover sound, waiting 2 and slewing to the start
			// position, and it ends with the Complete sound after the loop.
			TBOutput.Text = "Sound " + CNST.HomeDir  + "Sounds\\CoverScope.wav\r\n";
			TBOutput.Text += "Wait 2\r\n";
			TBOutput.Text += "Slew " + ToStrings.Rads2Time(StartRA) + " " + ToStrings.Rads2Degs(StartDec) + "\r\n";
			CurRightAsc = StartRA;
			CurDeclin = StartDec;

			string InputLine;
			while ((InputLine=sr.ReadLine())!=null)
			{
				string[] fpArray;
				// Spaces, commas and semicolons all separate fields, so "PA 10,20;" splits into
				// PA, 10, 20 and an empty last entry.
				fpArray=InputLine.Split(" ,;".ToCharArray());

				// SP lines select a filter. "SP 3;" gives three fields and reads fpArray[1], while
				// "SP2;" gives two fields and reads the single character after SP. A parse failure
				// leaves filter 1, and a value outside 0 to 9 plays no sound.
				if (InputLine.IndexOf("SP")==0) 
				{
					int thisFilter=1;
					try {
						if (fpArray.Length>2) thisFilter=Convert.ToInt32(fpArray[1]);
						else thisFilter=Convert.ToInt32(InputLine.Substring(2,1));
					} catch {}
					if (thisFilter==1) TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Filter1.wav\r\n";
					else if (thisFilter==2) TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Filter2.wav\r\n";
					else if (thisFilter==3) TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Filter3.wav\r\n";
					else if (thisFilter==4) TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Filter4.wav\r\n";
					else if (thisFilter==5) TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Filter5.wav\r\n";
					else if (thisFilter==6) TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Filter6.wav\r\n";
					else if (thisFilter==7) TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Filter7.wav\r\n";
					else if (thisFilter==8) TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Filter8.wav\r\n";
					else if (thisFilter==9) TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Filter9.wav\r\n";
					else if (thisFilter==0) TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Filter0.wav\r\n";
					// A Pause is added only when the filter changes; curFilter starts at 1, so a
					// first SP1 adds none. The continue skips pen and coordinate handling for SP
					// lines.
					if (thisFilter!=curFilter) TBOutput.Text+="Pause\r\n";
					curFilter=thisFilter;
					continue;
				}

				// Pen state carries across lines. The uncover sound and delay are written only on
				// an up-to-down change, and the cover sound only on a down-to-up change, so
				// repeated PDs add nothing.
				if (InputLine.IndexOf("PD")>=0) 
				{
					if (!isDown) 
					{
						TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\UncoverScope.wav\r\n";
						TBOutput.Text+="Wait " + TBCoverDelay.Text + "\r\n";
					}
					isDown=true;
				}
				if (InputLine.IndexOf("PU")>=0) 
				{
					if (isDown) 
					{
						TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\CoverScope.wav\r\n";
						TBOutput.Text+="Wait " + TBCoverDelay.Text + "\r\n";
					}
					isDown=false;
				}
				// Coordinates come only from lines that begin with PU, PD or PA, and only from the
				// first pair on the line.
				if ((InputLine.IndexOf("PU")==0) || (InputLine.IndexOf("PD")==0) || (InputLine.IndexOf("PA")==0))
				{
					// "PD100,200;" carries its number right after the letters: split them off.
					if (fpArray[0].Length>2) fpArray=InputLine.Insert(2," ").Split(" ,;".ToCharArray());

					if (fpArray.Length>2) // need both elements
					{
					
						try {
							double x,y;
							// With X=Declination checked, the first number is used as y, so the
							// plot's first axis runs along declination.
							if (CBXDec.Checked) 
							{
								y=Convert.ToDouble(fpArray[1]);
								x=Convert.ToDouble(fpArray[2]);
							}
							else 
							{
								x=Convert.ToDouble(fpArray[1]);
								y=Convert.ToDouble(fpArray[2]);
							}
							// Subtracting LowestX plus half the span subtracts the midpoint, so
							// the centre of the drawing lands on the start position; Ratio then
							// turns HPGL units into radians.
							x=(x-LowestX-((HighestX-LowestX)/2.0))*Ratio;
							y=(y-LowestY-((HighestY-LowestY)/2.0))*Ratio;
							// The RA offset is divided by cos(StartDec) so that angular size on
							// the sky matches at that declination, and it is subtracted so larger
							// x gives lower RA. Example: x of 0.01 rad at StartDec 60 degrees (cos
							// 0.5) moves RA back by 0.02 rad.
							CurRightAsc=StartRA-x/Math.Cos(StartDec);
							CurDeclin=StartDec+y;
							TBOutput.Text+="Pan " + ToStrings.Rads2Time(CurRightAsc) + " " + ToStrings.Rads2Degs(CurDeclin) + panOpts + "\r\n";
							panOpts=" =";

						} catch {}
					}
				}

				
			 
			}
			sr.Close();
			TBOutput.Text+="Sound " + CNST.HomeDir  + "Sounds\\Complete.wav\r\n";
		}

		private bool ConvertPass1()
		{
			// In the first pass, we will parse the entire HPGL file to determine the extreme values on both axis.
			// Then, when we have that information, we'll convert the file on a second pass
			if (System.IO.File.Exists(TBSourceHPGLFile.Text))
			{
				StreamReader sr=new StreamReader(TBSourceHPGLFile.Text);
				string InputLine ;
				int counter=0;
				LowestX=LowestY=HighestX=HighestY=0.0;
					

				while ((InputLine=sr.ReadLine())!=null)
				{
					string[] fpArray;
					fpArray=InputLine.Split(" ,;".ToCharArray());
					
					// Lines are selected and split exactly as in ConvertPass2, so the bounds cover
					// the same points that later get panned.
					if ((InputLine.IndexOf("PD")==0) || (InputLine.IndexOf("PU")==0) || (InputLine.IndexOf("PA")==0))
					{
						if (fpArray[0].Length>2) fpArray=InputLine.Insert(2," ").Split(" ,;".ToCharArray());

						if (fpArray.Length>2) // need both elements
						{
					
							try {
								double x,y;
								if (CBXDec.Checked) 
								{
									y=Convert.ToDouble(fpArray[1]);
									x=Convert.ToDouble(fpArray[2]);
								}
								else 
								{
									x=Convert.ToDouble(fpArray[1]);
									y=Convert.ToDouble(fpArray[2]);
								}
								// The first parsed point seeds all four bounds; if no point
								// parses, they stay at 0.
								if (counter==0) 
								{
									LowestX=HighestX=x;
									LowestY=HighestY=y;
								}
								else 
								{
									if (x<LowestX) LowestX=x;
									if (x>HighestX) HighestX=x;
									if (y<LowestY) LowestY=y;
									if (y>HighestY) HighestY=y;

								}
								counter++;
							} catch {}
						}
					}
				}
				sr.Close();

				// Both widths are clamped to at most pi/2 radians (90 degrees) and at least a
				// small fixed minimum.
				XWidth=ToStrings.Degs2Rads(TBRAWidth.Text);  // in radians
				YWidth=ToStrings.Degs2Rads(TBDecWidth.Text);
				if (XWidth>1.570796326795) XWidth=1.570796326795;
				if (XWidth<0.0014544410433286001) XWidth=0.0014544410433286001;
				if (YWidth>1.570796326795) YWidth=1.570796326795;
				if (YWidth<0.0014544410433286001) YWidth=0.0014544410433286001;
				// Each axis scale is the radians available per HPGL unit of span. Example: a
				// 1000-unit X span with XWidth 0.05 gives 0.00005, and a 500-unit Y span with
				// YWidth 0.03 gives 0.00006.
				double ExtraX=Math.Abs(XWidth/(HighestX-LowestX));
				double ExtraY=Math.Abs(YWidth/(HighestY-LowestY));

				// The start position is read from the text boxes here, replacing any value set by
				// BTGetFromCymeRa, so the boxes are what count.
				StartRA=ToStrings.Time2Rads(TBStartRA.Text);
				StartDec=ToStrings.Degs2Rads(TBStartDec.Text);


				// The smaller scale is used for both axes, so the drawing keeps its proportions
				// and fits both widths; in the example, Ratio is 0.00005 and the Y span covers
				// 0.025 rad.
				if (ExtraX>ExtraY) ExtraX=ExtraY;
				Ratio=ExtraX;
				return true;
			}
			else MessageBox.Show("couldn't find file " + TBSourceHPGLFile.Text );
			return false;
		}

		private void BTGetFromCymeRa_Click(object sender, System.EventArgs e)
		{
			// The telescope object is created on first use and kept for later clicks.
			if (Telly==null) Telly=new CymeRa.Telescope();
			// RightAscension is scaled by pi/12, treating it as hours, and Declination by pi/180,
			// treating it as degrees.
			StartRA=Telly.RightAscension*0.26179938779916;
			StartDec=Telly.Declination*0.01745329251994;
			TBStartRA.Text=ToStrings.Rads2Time(StartRA);
			TBStartDec.Text=ToStrings.Rads2Degs(StartDec);
		}

		private void HPGLToScriptForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The home directory is created before writing. Angles are read back from the text
			// boxes as radians and stored in degrees, the form the constructor expects, while
			// speed, delay and file name are written as typed.
			Directory.CreateDirectory(CNST.HomeDir);
			StreamWriter outFile=new StreamWriter(CNST.HomeDir+"HPGLToScript.cfg");
			outFile.WriteLine("StartRA=" + (ToStrings.Time2Rads(TBStartRA.Text)*57.29577951308).ToString());
			outFile.WriteLine("StartDec=" + (ToStrings.Degs2Rads(TBStartDec.Text)*57.29577951308).ToString());
			outFile.WriteLine("RAWidth=" + (ToStrings.Degs2Rads(TBRAWidth.Text)*57.29577951308).ToString());
			outFile.WriteLine("DecWidth=" + (ToStrings.Degs2Rads(TBDecWidth.Text)*57.29577951308).ToString());
			outFile.WriteLine("PanSpeed=" + TBSpeed.Text);
			outFile.WriteLine("CoverDelay=" + TBCoverDelay.Text);
			outFile.WriteLine("HPGLFile=" + TBSourceHPGLFile.Text);
			outFile.Close();
		}


	}
}
