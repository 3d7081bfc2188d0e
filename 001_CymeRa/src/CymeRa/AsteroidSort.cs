/*
 * A Windows Forms dialog that lists a supplied array of asteroids, lets the user reorder them by
 * name, altitude, magnitude, motion, distance or file order, and reports the chosen asteroid's
 * WhichLine value. The constructor computes each asteroid's larger absolute rate and its current
 * altitude and azimuth through the telescope controller, then fills the first page. Sorting never
 * moves the asteroid array; it only permutes IndexArr. The list box shows the slice
 * IndexArr[Start..Finish), at most MaxListBoxItems rows, so each selection handler adds Start to
 * the row before looking up IndexArr. The result is left in ReturnVal: -1 while nothing is chosen,
 * -2 if the form closed without a choice.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cymera
{
	public class AsteroidSort : System.Windows.Forms.Form
	{
		private int AstArrLen = 0;
		private double Lat,Long;
		/// <summary>
		/// Indexed by the asteroid's original position, not by display order; the altitude is in
		/// degrees to 0.1 and the azimuth in whole degrees.
		/// </summary>
		private double[] Altitudes,Azimuths;
		/// <summary>
		/// DoubleArr is only scratch sort keys, refilled before every numeric sort.
		/// </summary>
		private double[] Rates, DoubleArr;
		/// <summary>
		/// Maps a display position to an original asteroid index; every page and every selection
		/// goes through it.
		/// </summary>
		private int[] IndexArr;
		private Orbits.Asteroid[] OriginalAsteroid;
		private TelControlns.TelControl telCon = null;
		internal int ReturnVal = -1;
		private const int MaxListBoxItems = 10000;
		private int HeightDiff = 100;
		internal int AsteroidIndex = -1;
		/// <summary>
		/// Start and Finish form a half-open window into IndexArr, at most MaxListBoxItems wide and
		/// never past AstArrLen.
		/// </summary>
		private int Start = 0;
		private int Finish = MaxListBoxItems;
		internal bool IsFocused = false;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button BTSortFileOrder;
		private System.Windows.Forms.Button BTSortDistance;
		private System.Windows.Forms.Button BTSortMotion;
		private System.Windows.Forms.Button BTSortMag;
		private System.Windows.Forms.Button BTSortAlt;
		private System.Windows.Forms.Button BTSortDesc;
		private System.Windows.Forms.ListBox LBxAsteroidList;
		private System.Windows.Forms.Button BTPageUp;
		private System.Windows.Forms.Button BTPageDown;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button BTStart;
		private System.Windows.Forms.Button BTEnd;
		private System.Windows.Forms.Button BTMiddle;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button BT75P;
		private System.Windows.Forms.Button BT25P;
		private System.Windows.Forms.Button BTOK;
		private System.Windows.Forms.Button BTCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		// An empty dialog that is never shown; the selection menu replaces it with a filled one.
		internal AsteroidSort()
		{
			InitializeComponent();
		}

		internal AsteroidSort(Orbits.Asteroid[] AstArr,TelControlns.TelControl telcn,double Latit,double Longit,int len)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Text = "Selection and Sorting of " + len + " Asteroids";
			AstArrLen = len;
			DoubleArr = new double[AstArrLen];
			Rates = new double[AstArrLen];
			Altitudes = new double[AstArrLen];
			Azimuths= new double[AstArrLen];
			IndexArr = new int[AstArrLen];
			OriginalAsteroid = AstArr;
			TelControlns.Coordinates C=new TelControlns.Coordinates();
			double size = 0.0;

			OriginalAsteroid = AstArr;
			telCon = telcn;
			Lat = Latit;
			Long = Longit;
			label2.Text = "There are " + MaxListBoxItems + "\r\nAsteroids\nPer page.\r\nUse the Slider for\r\nthe" + MaxListBoxItems + "\r\n and the buttons\r\nfor the full\r\n" + AstArrLen + "!";
			label3.Text = "Top of ListBox=0";

			for(int i = 0; i < len; i++)
			{
				IndexArr[i] = i;
				// The motion figure is the larger of the absolute RA and Dec rates, so a fast
				// mover in either axis sorts high.
				size = Math.Abs(AstArr[i].RARate);
				if(Math.Abs(AstArr[i].DecRate)  > size) size = Math.Abs(AstArr[i].DecRate);
				Rates[i]= size;
				// C is reused for every asteroid; its values are copied out before the next
				// iteration overwrites them. 57.29577951308 is degrees per radian.
				telCon.RaDec2AltAz(telCon.GetHourAngle(AstArr[i].RightAsc,0),AstArr[i].Declination,Lat,C);
				Altitudes[i] = Math.Round(C.DecAlt * 57.29577951308,1);
				Azimuths[i] = Math.Round(C.HrAz * 57.29577951308,0);
			}
			// A monospace font keeps the fixed-width columns built by MakeAsteroidLine aligned.
			LBxAsteroidList.Font = new System.Drawing.Font(FontFamily.GenericMonospace, LBxAsteroidList.Font.Size); 
			if(Finish > AstArrLen) Finish = AstArrLen;
			LoadAsteroidsToListBox();
			// Measured after layout so the resize handler keeps the same margin below and above
			// the list box.
			HeightDiff = this.Height - LBxAsteroidList.Height;
		}
		/// <summary>
		/// Takes an original asteroid index, not a display position, and formats one fixed-width
		/// row.
		/// </summary>
		private String MakeAsteroidLine(int i)
		{
			string R;
			string SubR;
			string TempStr;

			// 3437.7467707849 is arcminutes per radian, so a rate of 0.001 radian shows as
			// 3.43775.
			SubR = string.Format("{0,7:0.00000}",Rates[i] * 3437.7467707849);
			TempStr = string.Format("{0,5:0.0}",Altitudes[i]);
			TempStr += string.Format("{0,4:0}",Azimuths[i]);
			string TempStr2 = OriginalAsteroid[i].Name;
			while(TempStr2.Length < 20) TempStr2 += " ";
			string TempStr3 = string.Format("{0,4:0.0}",OriginalAsteroid[i].Mag);
			string TempStr4 = string.Format("{0,6:0.0000}",OriginalAsteroid[i].EarthDistance);
			// Column order is padded name, altitude and azimuth, magnitude, motion, distance, then
			// the 1-based file position (i + 1).
			R = TempStr2 + " " + TempStr + ", " + TempStr3 + ", " +  SubR + ", " + TempStr4 + ", " + string.Format("{0,6}",i + 1);
			return R;
		}
		private void LoadAsteroidsToListBox()
		{
			// With an empty asteroid array, Finish equals Start, so the list is simply cleared.
			string[] temp = new string[Finish - Start];
			LBxAsteroidList.Items.Clear();
			int j = 0;
			for(int i = Start;i < Finish;i++)
			{
				temp[j++] = MakeAsteroidLine(IndexArr[i]);
			}
			LBxAsteroidList.Items.AddRange(temp);
			label3.Text = "Top of ListBox=" + (Start+1);
		}
		/// <summary>
		/// Codes 0–5 mean name, altitude, magnitude, motion, distance and file order. Every sort
		/// restarts IndexArr from identity and resets the view to the first page.
		/// </summary>
		private void SortAsteroids(int SortBy)
		{
			Start = 0;
			Finish = MaxListBoxItems;
			if(Finish > AstArrLen) Finish = AstArrLen;
			if(SortBy == 0)
			{
				String[] strArr = new String[AstArrLen];
				for(int i = 0; i < AstArrLen;i++)
				{
					IndexArr[i] = i;
					// Upper-casing makes the name sort ignore case.
					strArr[i] = OriginalAsteroid[i].Name.ToUpper();
				}
				// Array.Sort with a second array moves IndexArr entries together with their keys,
				// leaving IndexArr in key order.
				Array.Sort(strArr,IndexArr);
			}
			else if(SortBy == 1)
			{
				for(int i = 0; i < AstArrLen;i++)
				{
					IndexArr[i] = i;
					DoubleArr[i] = Altitudes[i];
				}
				Array.Sort(DoubleArr,IndexArr);
				// Only IndexArr is reversed, which turns the ascending sort into highest altitude
				// first; DoubleArr stays ascending and is not read again.
				Array.Reverse(IndexArr);

			}
			else if(SortBy == 2)
			{
				for(int i = 0; i < AstArrLen;i++)
				{
					IndexArr[i] = i;
					DoubleArr[i] = OriginalAsteroid[i].Mag;
				}
				Array.Sort(DoubleArr,IndexArr);
			}
			else if(SortBy == 3)
			{
				for(int i = 0; i < AstArrLen;i++)
				{
					IndexArr[i] = i;
					DoubleArr[i] = Rates[i];
				}
				Array.Sort(DoubleArr,IndexArr);
				// Reversed so the fastest movers come first, while magnitude and distance stay
				// ascending.
				Array.Reverse(IndexArr);
			}
			else if(SortBy == 4)
			{
				for(int i = 0; i < AstArrLen;i++)
				{
					IndexArr[i] = i;
					DoubleArr[i] = OriginalAsteroid[i].EarthDistance;
				}
				Array.Sort(DoubleArr,IndexArr);
			}
			else if(SortBy == 5)
			{
				for(int i = 0; i < AstArrLen;i++)
				{
					IndexArr[i] = i;
				}
			}

		}
		private void BTSortDesc_Click(object sender, System.EventArgs e)
		{
			SortAsteroids(0);
			LoadAsteroidsToListBox();
		}

		private void BTSortAlt_Click(object sender, System.EventArgs e)
		{
			SortAsteroids(1);
			LoadAsteroidsToListBox();
		}

		private void BTSortMag_Click(object sender, System.EventArgs e)
		{
			SortAsteroids(2);
			LoadAsteroidsToListBox();
		}

		private void BTSortMotion_Click(object sender, System.EventArgs e)
		{
			SortAsteroids(3);
			LoadAsteroidsToListBox();
		}

		private void BTSortDistance_Click(object sender, System.EventArgs e)
		{
			SortAsteroids(4);
			LoadAsteroidsToListBox();
		}

		private void BTSortFileOrder_Click(object sender, System.EventArgs e)
		{
			SortAsteroids(5);
			LoadAsteroidsToListBox();
		}

		private void LBxAsteroidList_DoubleClick(object sender, System.EventArgs e)
		{
			if(LBxAsteroidList.SelectedIndex < 0) return;
			// Turns the visible row into a position in IndexArr; without adding Start every page
			// after the first would pick the wrong asteroid.
			int index = LBxAsteroidList.SelectedIndex + Start;

			index = OriginalAsteroid[IndexArr[index]].WhichLine;
			ReturnVal = index;
		}

		private void LBxAsteroidList_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyData == Keys.Return)
			{
				if(LBxAsteroidList.SelectedIndex < 0) return;
				int index = LBxAsteroidList.SelectedIndex + Start;
				// Enter selects like OK, setting ReturnVal without closing the form.
				ReturnVal = OriginalAsteroid[IndexArr[index]].WhichLine;
			}
			else if(e.KeyData == Keys.Escape)
			{
				Close();
			}
		}

		private void LBxAsteroidList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(LBxAsteroidList.SelectedIndex < 0) return;
			int index = LBxAsteroidList.SelectedIndex + Start;
			// Records the highlighted asteroid on every selection change, separately from
			// ReturnVal.
			AsteroidIndex = OriginalAsteroid[IndexArr[index]].WhichLine;
			IsFocused = true;
		}

		private void AsteroidSort_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if(ReturnVal == -1) ReturnVal = -2;//Indicate that come other means than a selection was used to close this form.
		}

		private void BTStart_Click(object sender, System.EventArgs e)
		{
			Start = 0;
			Finish = MaxListBoxItems;
			if(Finish > AstArrLen) Finish = AstArrLen;
			LoadAsteroidsToListBox();
		}
		private void BTPageUp_Click(object sender, System.EventArgs e)
		{
			// Clamping Start first means a partial final page still yields a full window from 0
			// when fewer than MaxListBoxItems precede it.
			Start -= MaxListBoxItems;
			if(Start < 0) Start = 0;
			Finish = Start + MaxListBoxItems;
			if(Finish > AstArrLen) Finish = AstArrLen;
			LoadAsteroidsToListBox();
		}

		private void BT25P_Click(object sender, System.EventArgs e)
		{
			// Example with 100000 asteroids: Finish = 25000 - 5000 = 20000, Start = 10000. With
			// 3000 asteroids Finish rises to 10000, is capped at 3000, and Start becomes 0.
			Finish = AstArrLen/4 - MaxListBoxItems/2;
			if(Finish < MaxListBoxItems) Finish = MaxListBoxItems;
			if(Finish > AstArrLen) Finish = AstArrLen;
			Start = Finish - MaxListBoxItems;
			if(Start < 0) Start = 0;
			LoadAsteroidsToListBox();
		}

		private void BTMiddle_Click(object sender, System.EventArgs e)
		{
			// With 100000 asteroids this gives Finish 45000 and Start 35000.
			Finish = AstArrLen/2 - MaxListBoxItems/2;
			if(Finish < MaxListBoxItems) Finish = MaxListBoxItems;
			if(Finish > AstArrLen) Finish = AstArrLen;
			Start = Finish - MaxListBoxItems;
			if(Start < 0) Start = 0;
			LoadAsteroidsToListBox();
		}

		private void BT75P_Click(object sender, System.EventArgs e)
		{
			// With 100000 asteroids this gives Finish 70000 and Start 60000.
			Finish = AstArrLen/2 + AstArrLen/4 - MaxListBoxItems/2;
			if(Finish < MaxListBoxItems) Finish = MaxListBoxItems;
			if(Finish > AstArrLen) Finish = AstArrLen;
			Start = Finish - MaxListBoxItems;
			if(Start < 0) Start = 0;
			LoadAsteroidsToListBox();
		}

		private void BTPageDown_Click(object sender, System.EventArgs e)
		{
			// Example with 25000 asteroids from the first page: Finish 20000 and Start 10000, then
			// Finish 25000 and Start 15000, so the last page overlaps the one before it.
			Finish += MaxListBoxItems;
			if(Finish > AstArrLen) Finish = AstArrLen;
			Start = Finish - MaxListBoxItems;
			if(Start < 0) Start = 0;
			LoadAsteroidsToListBox();
		}

		private void BTEnd_Click(object sender, System.EventArgs e)
		{
			Finish = AstArrLen;
			// The last page always ends at the final asteroid, starting at 0 if fewer than
			// MaxListBoxItems exist.
			Start = Finish - MaxListBoxItems;
			if(Start < 0) Start = 0;
			LoadAsteroidsToListBox();
		}

		private void AsteroidSort_SizeChanged(object sender, System.EventArgs e)
		{
			// Only the height follows the form; the width stays fixed.
			LBxAsteroidList.Height = Height - HeightDiff;
		}

		private void LBxAsteroidList_MouseEnter(object sender, System.EventArgs e)
		{
			IsFocused = true;
		}

		private void LBxAsteroidList_MouseLeave(object sender, System.EventArgs e)
		{
			IsFocused = false;
		}

		private void BTOK_Click(object sender, System.EventArgs e)
		{
			// Sets ReturnVal but does not close the form.
			if(LBxAsteroidList.SelectedIndex < 0) return;
			int index = LBxAsteroidList.SelectedIndex + Start;
			index = OriginalAsteroid[IndexArr[index]].WhichLine;
			ReturnVal = index;
		}

		private void BTCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            this.label1 = new System.Windows.Forms.Label();
            this.BTSortFileOrder = new System.Windows.Forms.Button();
            this.BTSortDistance = new System.Windows.Forms.Button();
            this.BTSortMotion = new System.Windows.Forms.Button();
            this.BTSortMag = new System.Windows.Forms.Button();
            this.BTSortAlt = new System.Windows.Forms.Button();
            this.BTSortDesc = new System.Windows.Forms.Button();
            this.LBxAsteroidList = new System.Windows.Forms.ListBox();
            this.BTPageUp = new System.Windows.Forms.Button();
            this.BTPageDown = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.BTStart = new System.Windows.Forms.Button();
            this.BTEnd = new System.Windows.Forms.Button();
            this.BTMiddle = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.BT75P = new System.Windows.Forms.Button();
            this.BT25P = new System.Windows.Forms.Button();
            this.BTOK = new System.Windows.Forms.Button();
            this.BTCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(110, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 69;
            this.label1.Text = "<SORT BY: >";
            // 
            // BTSortFileOrder
            // 
            this.BTSortFileOrder.Location = new System.Drawing.Point(452, 32);
            this.BTSortFileOrder.Name = "BTSortFileOrder";
            this.BTSortFileOrder.Size = new System.Drawing.Size(83, 22);
            this.BTSortFileOrder.TabIndex = 68;
            this.BTSortFileOrder.Text = "File Order";
            this.BTSortFileOrder.UseVisualStyleBackColor = true;
            this.BTSortFileOrder.Click += new System.EventHandler(this.BTSortFileOrder_Click);
            // 
            // BTSortDistance
            // 
            this.BTSortDistance.Location = new System.Drawing.Point(381, 32);
            this.BTSortDistance.Name = "BTSortDistance";
            this.BTSortDistance.Size = new System.Drawing.Size(65, 22);
            this.BTSortDistance.TabIndex = 67;
            this.BTSortDistance.Text = "Distance";
            this.BTSortDistance.UseVisualStyleBackColor = true;
            this.BTSortDistance.Click += new System.EventHandler(this.BTSortDistance_Click);
            // 
            // BTSortMotion
            // 
            this.BTSortMotion.Location = new System.Drawing.Point(322, 32);
            this.BTSortMotion.Name = "BTSortMotion";
            this.BTSortMotion.Size = new System.Drawing.Size(53, 22);
            this.BTSortMotion.TabIndex = 66;
            this.BTSortMotion.Text = "Motion";
            this.BTSortMotion.UseVisualStyleBackColor = true;
            this.BTSortMotion.Click += new System.EventHandler(this.BTSortMotion_Click);
            // 
            // BTSortMag
            // 
            this.BTSortMag.Location = new System.Drawing.Point(263, 32);
            this.BTSortMag.Name = "BTSortMag";
            this.BTSortMag.Size = new System.Drawing.Size(47, 22);
            this.BTSortMag.TabIndex = 65;
            this.BTSortMag.Text = "Mag.";
            this.BTSortMag.UseVisualStyleBackColor = true;
            this.BTSortMag.Click += new System.EventHandler(this.BTSortMag_Click);
            // 
            // BTSortAlt
            // 
            this.BTSortAlt.Location = new System.Drawing.Point(182, 32);
            this.BTSortAlt.Name = "BTSortAlt";
            this.BTSortAlt.Size = new System.Drawing.Size(78, 22);
            this.BTSortAlt.TabIndex = 64;
            this.BTSortAlt.Text = "Altitude (az)";
            this.BTSortAlt.UseVisualStyleBackColor = true;
            this.BTSortAlt.Click += new System.EventHandler(this.BTSortAlt_Click);
            // 
            // BTSortDesc
            // 
            this.BTSortDesc.Location = new System.Drawing.Point(12, 31);
            this.BTSortDesc.Name = "BTSortDesc";
            this.BTSortDesc.Size = new System.Drawing.Size(92, 22);
            this.BTSortDesc.TabIndex = 63;
            this.BTSortDesc.Text = "Description";
            this.BTSortDesc.UseVisualStyleBackColor = true;
            this.BTSortDesc.Click += new System.EventHandler(this.BTSortDesc_Click);
            // 
            // LBxAsteroidList
            // 
            this.LBxAsteroidList.Font = new System.Drawing.Font("DejaVu Sans Mono", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBxAsteroidList.FormattingEnabled = true;
            this.LBxAsteroidList.ItemHeight = 15;
            this.LBxAsteroidList.Location = new System.Drawing.Point(12, 57);
            this.LBxAsteroidList.Name = "LBxAsteroidList";
            this.LBxAsteroidList.ScrollAlwaysVisible = true;
            this.LBxAsteroidList.Size = new System.Drawing.Size(523, 409);
            this.LBxAsteroidList.TabIndex = 62;
            this.LBxAsteroidList.SelectedIndexChanged += new System.EventHandler(this.LBxAsteroidList_SelectedIndexChanged);
            this.LBxAsteroidList.DoubleClick += new System.EventHandler(this.LBxAsteroidList_DoubleClick);
            this.LBxAsteroidList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LBxAsteroidList_KeyUp);
            this.LBxAsteroidList.MouseEnter += new System.EventHandler(this.LBxAsteroidList_MouseEnter);
            this.LBxAsteroidList.MouseLeave += new System.EventHandler(this.LBxAsteroidList_MouseLeave);
            // 
            // BTPageUp
            // 
            this.BTPageUp.Location = new System.Drawing.Point(541, 171);
            this.BTPageUp.Name = "BTPageUp";
            this.BTPageUp.Size = new System.Drawing.Size(92, 33);
            this.BTPageUp.TabIndex = 70;
            this.BTPageUp.Text = "Page Up";
            this.BTPageUp.UseVisualStyleBackColor = true;
            this.BTPageUp.Click += new System.EventHandler(this.BTPageUp_Click);
            // 
            // BTPageDown
            // 
            this.BTPageDown.Location = new System.Drawing.Point(541, 381);
            this.BTPageDown.Name = "BTPageDown";
            this.BTPageDown.Size = new System.Drawing.Size(92, 35);
            this.BTPageDown.TabIndex = 71;
            this.BTPageDown.Text = "Page Down";
            this.BTPageDown.UseVisualStyleBackColor = true;
            this.BTPageDown.Click += new System.EventHandler(this.BTPageDown_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(548, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 72;
            this.label2.Text = "label2";
            // 
            // BTStart
            // 
            this.BTStart.Location = new System.Drawing.Point(541, 117);
            this.BTStart.Name = "BTStart";
            this.BTStart.Size = new System.Drawing.Size(92, 35);
            this.BTStart.TabIndex = 73;
            this.BTStart.Text = "Start";
            this.BTStart.UseVisualStyleBackColor = true;
            this.BTStart.Click += new System.EventHandler(this.BTStart_Click);
            // 
            // BTEnd
            // 
            this.BTEnd.Location = new System.Drawing.Point(541, 434);
            this.BTEnd.Name = "BTEnd";
            this.BTEnd.Size = new System.Drawing.Size(92, 31);
            this.BTEnd.TabIndex = 74;
            this.BTEnd.Text = "End";
            this.BTEnd.UseVisualStyleBackColor = true;
            this.BTEnd.Click += new System.EventHandler(this.BTEnd_Click);
            // 
            // BTMiddle
            // 
            this.BTMiddle.Location = new System.Drawing.Point(541, 276);
            this.BTMiddle.Name = "BTMiddle";
            this.BTMiddle.Size = new System.Drawing.Size(92, 31);
            this.BTMiddle.TabIndex = 75;
            this.BTMiddle.Text = "50%";
            this.BTMiddle.UseVisualStyleBackColor = true;
            this.BTMiddle.Click += new System.EventHandler(this.BTMiddle_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(342, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 13);
            this.label3.TabIndex = 76;
            this.label3.Text = "TopLine";
            // 
            // BT75P
            // 
            this.BT75P.Location = new System.Drawing.Point(541, 328);
            this.BT75P.Name = "BT75P";
            this.BT75P.Size = new System.Drawing.Size(92, 35);
            this.BT75P.TabIndex = 77;
            this.BT75P.Text = "75%";
            this.BT75P.UseVisualStyleBackColor = true;
            this.BT75P.Click += new System.EventHandler(this.BT75P_Click);
            // 
            // BT25P
            // 
            this.BT25P.Location = new System.Drawing.Point(541, 221);
            this.BT25P.Name = "BT25P";
            this.BT25P.Size = new System.Drawing.Size(92, 35);
            this.BT25P.TabIndex = 78;
            this.BT25P.Text = "25%";
            this.BT25P.UseVisualStyleBackColor = true;
            this.BT25P.Click += new System.EventHandler(this.BT25P_Click);
            // 
            // BTOK
            // 
            this.BTOK.Location = new System.Drawing.Point(12, 5);
            this.BTOK.Name = "BTOK";
            this.BTOK.Size = new System.Drawing.Size(92, 20);
            this.BTOK.TabIndex = 79;
            this.BTOK.Text = "OK";
            this.BTOK.UseVisualStyleBackColor = true;
            this.BTOK.Click += new System.EventHandler(this.BTOK_Click);
            // 
            // BTCancel
            // 
            this.BTCancel.Location = new System.Drawing.Point(110, 5);
            this.BTCancel.Name = "BTCancel";
            this.BTCancel.Size = new System.Drawing.Size(92, 20);
            this.BTCancel.TabIndex = 80;
            this.BTCancel.Text = "Cancel";
            this.BTCancel.UseVisualStyleBackColor = true;
            this.BTCancel.Click += new System.EventHandler(this.BTCancel_Click);
            // 
            // AsteroidSort
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(667, 477);
            this.Controls.Add(this.BTCancel);
            this.Controls.Add(this.BTOK);
            this.Controls.Add(this.BT25P);
            this.Controls.Add(this.BT75P);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.BTMiddle);
            this.Controls.Add(this.BTEnd);
            this.Controls.Add(this.BTStart);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.BTPageDown);
            this.Controls.Add(this.BTPageUp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BTSortFileOrder);
            this.Controls.Add(this.BTSortDistance);
            this.Controls.Add(this.BTSortMotion);
            this.Controls.Add(this.BTSortMag);
            this.Controls.Add(this.BTSortAlt);
            this.Controls.Add(this.BTSortDesc);
            this.Controls.Add(this.LBxAsteroidList);
            this.Name = "AsteroidSort";
            this.Text = "AsteroidSort";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AsteroidSort_FormClosing);
            this.SizeChanged += new System.EventHandler(this.AsteroidSort_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
