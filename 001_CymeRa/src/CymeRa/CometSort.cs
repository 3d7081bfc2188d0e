/*
 * Shows a list of comets in a resizable dialog and lets the user reorder it by name, altitude,
 * magnitude, motion, Earth distance or array order. It reports the chosen comet back through
 * public fields. The constructor precomputes each comet's fastest rate and its current altitude
 * and azimuth from the telescope controller, then fills the list box. Sorting never moves the
 * comet data: it only permutes IndexArr, and each list row k shows and selects comet IndexArr[k].
 * Choosing a row by double-click, Enter or OK puts that comet's WhichLine into ReturnVal; closing
 * without a choice leaves -2 there, so a caller reads ReturnVal once the form has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cymera
{
    public class CometSort : Form
    {
        /// <summary>
        /// Observer position as passed in; Lat is the one given to the altitude and azimuth
        /// conversion.
        /// </summary>
        private double Lat, Long;
        /// <summary>
        /// Per-comet values indexed by position in OriginalComet and never reordered: altitude in
        /// degrees to 2 decimals, azimuth in whole degrees, and the larger of the absolute RA and
        /// Dec rates.
        /// </summary>
        private double[] Altitudes, Azimuths, Rates;
        /// <summary>
        /// Scratch keys for Array.Sort, which reorders its key array in place; copying into it
        /// keeps Altitudes and Rates in input order for MakeCometLine.
        /// </summary>
        private double[] DoubleArr;
        /// <summary>
        /// Display order: list row k shows the comet at OriginalComet[IndexArr[k]].
        /// </summary>
        private int[] IndexArr;
        private Orbits.Comet[] OriginalComet;
        private int ComArrLen = 0;
        private TelControlns.TelControl telCon = null;
        internal bool IsFocused = false;
        /// <summary>
        /// Result for the caller: -1 while nothing is chosen, -2 if the form closed without a
        /// choice, otherwise the WhichLine of the chosen comet.
        /// </summary>
        internal int ReturnVal = -1;
        /// <summary>
        /// Form height not covered by the list box, measured at the end of the filling constructor
        /// and used on resize; it is 100 only until then.
        /// </summary>
        private int HeightDiff = 100;
        /// <summary>
        /// WhichLine of the highlighted row, updated on every selection change, while ReturnVal
        /// needs a confirmed choice.
        /// </summary>
        internal int CometIndex = -1;
        private Button BTSortDistance;
        private Button BTSortMotion;
        private Button BTSortMag;
        private Button BTSortAlt;
        private Button BTSortDesc;
        private ListBox LBxCometList;
        private Button BTSortFileOrder;
        private Label label1;
        private Button BTCancel;
        private Button BTOK;
        private IContainer components = null;

        // An empty dialog that is never shown; the selection menu replaces it with a filled one.
        internal CometSort()
        {
            InitializeComponent();
        }

        internal CometSort(Orbits.Comet[] ComArr, TelControlns.TelControl telcn, double Latit, double Longit,
            int len)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            IsFocused = true;
            // Every array and loop below uses len - 1 entries.
            ComArrLen = len-1;
            Text = ("Selection and Sorting of " + len.ToString() + " Comets");
            DoubleArr = new double[ComArrLen];
            Rates = new double[ComArrLen];
            Altitudes = new double[ComArrLen];
            Azimuths = new double[ComArrLen];
            IndexArr = new int[ComArrLen];
            OriginalComet = ComArr;
            // One Coordinates object is reused, and RaDec2AltAz fills it for each comet in turn
            // before its values are read.
            TelControlns.Coordinates coord = new TelControlns.Coordinates();
            double rate = 0;
            OriginalComet = ComArr;
            telCon = telcn;
            Lat = Latit;
            Long = Longit;
            for (int i = 0; i < ComArrLen; i++)
            {
                IndexArr[i] = i;
                // The motion rate is the larger of the absolute RA and Dec rates; e.g. RARate
                // -0.002 and DecRate 0.001 give 0.002.
                rate = Math.Abs(ComArr[i].RARate);
                if (Math.Abs(ComArr[i].DecRate) > rate) rate = Math.Abs(ComArr[i].DecRate);
                Rates[i] = rate;
                telCon.RaDec2AltAz(telCon.GetHourAngle(ComArr[i].RightAsc, 0),
                    ComArr[i].Declination, Lat, coord);
                // Converts radians to degrees; e.g. 0.5 radians gives 28.65 after rounding.
                Altitudes[i] = (Math.Round(coord.DecAlt * (180 / Math.PI), 2));
                Azimuths[i] = (Math.Round(coord.HrAz * (180 / Math.PI), 0));
            }
            // Swaps in the generic monospace font at the designer's size so the space-padded
            // fields of each row line up as columns.
            LBxCometList.Font = new Font(FontFamily.GenericMonospace, LBxCometList.Font.Size);
            LoadCometsToListBox();
            // Measured after the list is filled so SizeChanged can keep the list box stretched to
            // the form height.
            HeightDiff = this.Height - LBxCometList.Height;
        }

        /// <summary>
        /// Builds one fixed-width row for the comet at input index i: name padded to 46 characters,
        /// altitude and azimuth, magnitude, rate, distance and the 1-based input position.
        /// </summary>
        private string MakeCometLine(int i)
        {
            // 10800/π converts radians to arcminutes (180 × 60 / π), so a rate of 0.001 radians
            // shows as 3.43775.
            string RateStr1 = string.Format("{0,7:0.00000}", Rates[i] * (10800.0 / Math.PI));
            string strLine1 = string.Format("{0,5:0.0}", Altitudes[i]);
            strLine1 += string.Format("{0,4:0}", Azimuths[i]);
            string name = OriginalComet[i].Name;
            while (name.Length < 46) name += " "; // pad it out for sorting
            string mag = string.Format("{0,4:0.0}", OriginalComet[i].Mag);
            string dist = string.Format("{0,7:0.0000}", OriginalComet[i].EarthDistance);
            // The trailing number is i + 1, so it keeps showing the input position whatever the
            // current sort.
            return (name + " " + strLine1 + ", " + mag + ", " + RateStr1 + ", " + dist + ", " 
                + string.Format("{0,4}", i + 1));
        }

        private void LoadCometsToListBox()
        {
            // Rows are built through IndexArr, so the list order is the current sort order.
            string[] CometLines = new string[ComArrLen];
            LBxCometList.Items.Clear();
            for (int i = 0; i < ComArrLen; i++)
            {
                CometLines[i] = MakeCometLine(IndexArr[i]);
            }
            LBxCometList.Items.AddRange(CometLines);
        }

        /// <summary>
        /// Rebuilds IndexArr for a sort key: 0 name, 1 altitude, 2 magnitude, 3 motion, 4 distance,
        /// 5 input order; other values leave it as it was. Each branch first resets IndexArr to
        /// 0..n-1 because Array.Sort(keys, items) permutes it alongside the keys. Callers reload
        /// the list box afterwards.
        /// </summary>
        private void SortComets(int SortBy)
        {
            if(SortBy == 0)   // Descriptions
            {
                string[] SortDesc = new string[ComArrLen];
                for(int i = 0; i < ComArrLen; i++)
                {
                    IndexArr[i] = i;
                    // Upper-casing makes names that differ only in case sort together.
                    SortDesc[i] = OriginalComet[i].Name.ToUpper();
                }
                Array.Sort(SortDesc, IndexArr);
            }
            else if(SortBy == 1) // Altitude
            {
                for(int i = 0; i < ComArrLen; i++)
                {
                    IndexArr[i] = i;
                    DoubleArr[i] = Altitudes[i];
                }
                Array.Sort(DoubleArr, IndexArr);
                // Reversal turns ascending altitude into highest first; e.g. altitudes 10, 45, 30
                // give IndexArr 0, 2, 1 after sorting, then 1, 2, 0.
                Array.Reverse(IndexArr);
            }
            else if (SortBy == 2) // Magnitudes
            {
                for (int i = 0; i < ComArrLen; i++)
                {
                    IndexArr[i] = i;
                    DoubleArr[i] = OriginalComet[i].Mag;
                }
                // Ascending, so the smallest magnitude number comes first.
                Array.Sort(DoubleArr, IndexArr);
            }
            else if (SortBy == 3) // Motion
            {
                for (int i = 0; i < ComArrLen; i++)
                {
                    IndexArr[i] = i;
                    DoubleArr[i] = Rates[i];
                }
                Array.Sort(DoubleArr, IndexArr);
                // Reversed so the fastest-moving comets come first.
                Array.Reverse(IndexArr);
            }
            else if (SortBy == 4) // Distance
            {
                for (int i = 0; i < ComArrLen; i++)
                {
                    IndexArr[i] = i;
                    DoubleArr[i] = OriginalComet[i].EarthDistance;
                }
                // Ascending, so the nearest comet comes first.
                Array.Sort(DoubleArr, IndexArr);
            }
            else if (SortBy == 5) // Unsorted
            {
                for (int i = 0; i < ComArrLen; i++)
                {
                    IndexArr[i] = i;
                }
            }
        }

        private void BTSortDesc_Click(object sender, EventArgs e)
        {
            SortComets(0);
            LoadCometsToListBox();
        }

        private void BTSortAlt_Click(object sender, EventArgs e)
        {
            SortComets(1);
            LoadCometsToListBox();
        }

        private void BTSortMag_Click(object sender, EventArgs e)
        {
            SortComets(2);
            LoadCometsToListBox();
        }

        private void BTSortMotion_Click(object sender, EventArgs e)
        {
            SortComets(3);
            LoadCometsToListBox();
        }

        private void BTSortDistance_Click(object sender, EventArgs e)
        {
            SortComets(4);
            LoadCometsToListBox();
        }

        private void BTSortFileOrder_Click(object sender, EventArgs e)
        {
            SortComets(5);
            LoadCometsToListBox();
        }

        private void LBxCometList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = LBxCometList.SelectedIndex;
            if (i < 0) return;
            // Row i maps to its comet through IndexArr; what is stored is that comet's WhichLine,
            // not its array index.
            CometIndex = OriginalComet[IndexArr[i]].WhichLine;
        }

        private void LBxCometList_DoubleClick(object sender, EventArgs e)
        {
            int i = LBxCometList.SelectedIndex;
            if (i < 0) return;
            i = OriginalComet[IndexArr[i]].WhichLine;
            // Records the choice; the form itself stays open.
            ReturnVal = i;
        }

        private void LBxCometList_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter confirms the highlighted row as a double-click does; Escape closes the form,
            // which FormClosing turns into -2 if nothing was chosen.
            if (e.KeyData == Keys.Enter)
            {
                int i = LBxCometList.SelectedIndex;
                if (i < 0) return;
                i = OriginalComet[IndexArr[i]].WhichLine;
                ReturnVal = i;
            }
            else if (e.KeyData == Keys.Escape) Close();
        }

        private void CometSort_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Marks a close without any confirmed choice as -2, while a choice already made is
            // kept.
            if (ReturnVal == -1) ReturnVal = -2;
        }

        private void CometSort_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the space above the list box constant; e.g. with HeightDiff 96, a form 600
            // high gets a list 504 high.
            LBxCometList.Height = this.Height - HeightDiff;
        }

        private void LBxCometList_MouseEnter(object sender, EventArgs e)
        {
            // IsFocused tracks whether the mouse is over the list box; the filling constructor
            // starts it as true.
            IsFocused = true;
        }

        private void LBxCometList_MouseLeave(object sender, EventArgs e)
        {
            IsFocused = false;

        }

        private void BTOK_Click(object sender, EventArgs e)
        {
            int i = LBxCometList.SelectedIndex;
            if (i < 0) return;
            i = OriginalComet[IndexArr[i]].WhichLine;
            ReturnVal = i;
        }

        private void BTCancel_Click(object sender, EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            BTSortDistance = new Button();
            BTSortMotion = new Button();
            BTSortMag = new Button();
            BTSortAlt = new Button();
            BTSortDesc = new Button();
            LBxCometList = new ListBox();
            BTSortFileOrder = new Button();
            label1 = new Label();
            BTCancel = new Button();
            BTOK = new Button();
            SuspendLayout();
            // 
            // BTSortDistance
            // 
            BTSortDistance.Location = new Point(576, 29);
            BTSortDistance.Name = "BTSortDistance";
            BTSortDistance.Size = new Size(76, 23);
            BTSortDistance.TabIndex = 59;
            BTSortDistance.Text = "Distance";
            BTSortDistance.UseVisualStyleBackColor = true;
            BTSortDistance.Click += BTSortDistance_Click;
            // 
            // BTSortMotion
            // 
            BTSortMotion.Location = new Point(517, 28);
            BTSortMotion.Name = "BTSortMotion";
            BTSortMotion.Size = new Size(53, 23);
            BTSortMotion.TabIndex = 58;
            BTSortMotion.Text = "Motion";
            BTSortMotion.UseVisualStyleBackColor = true;
            BTSortMotion.Click += BTSortMotion_Click;
            // 
            // BTSortMag
            // 
            BTSortMag.Location = new Point(454, 29);
            BTSortMag.Name = "BTSortMag";
            BTSortMag.Size = new Size(54, 23);
            BTSortMag.TabIndex = 57;
            BTSortMag.Text = "Mag.";
            BTSortMag.UseVisualStyleBackColor = true;
            BTSortMag.Click += BTSortMag_Click;
            // 
            // BTSortAlt
            // 
            BTSortAlt.Location = new Point(363, 29);
            BTSortAlt.Name = "BTSortAlt";
            BTSortAlt.Size = new Size(58, 23);
            BTSortAlt.TabIndex = 56;
            BTSortAlt.Text = "Altitude";
            BTSortAlt.UseVisualStyleBackColor = true;
            BTSortAlt.Click += BTSortAlt_Click;
            // 
            // BTSortDesc
            // 
            BTSortDesc.Location = new Point(9, 28);
            BTSortDesc.Name = "BTSortDesc";
            BTSortDesc.Size = new Size(199, 23);
            BTSortDesc.TabIndex = 55;
            BTSortDesc.Text = "Description";
            BTSortDesc.UseVisualStyleBackColor = true;
            BTSortDesc.Click += BTSortDesc_Click;
            // 
            // LBxCometList
            // 
            LBxCometList.Font = new Font("DejaVu Sans Mono", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            LBxCometList.FormattingEnabled = true;
            LBxCometList.ItemHeight = 15;
            LBxCometList.Location = new Point(0, 57);
            LBxCometList.Name = "LBxCometList";
            LBxCometList.ScrollAlwaysVisible = true;
            LBxCometList.Size = new Size(725, 394);
            LBxCometList.TabIndex = 54;
            LBxCometList.SelectedIndexChanged += LBxCometList_SelectedIndexChanged;
            LBxCometList.DoubleClick += LBxCometList_DoubleClick;
            LBxCometList.KeyUp += LBxCometList_KeyUp;
            LBxCometList.MouseEnter += LBxCometList_MouseEnter;
            LBxCometList.MouseLeave += LBxCometList_MouseLeave;
            // 
            // BTSortFileOrder
            // 
            BTSortFileOrder.Location = new Point(658, 29);
            BTSortFileOrder.Name = "BTSortFileOrder";
            BTSortFileOrder.Size = new Size(65, 23);
            BTSortFileOrder.TabIndex = 60;
            BTSortFileOrder.Text = "File Order";
            BTSortFileOrder.UseVisualStyleBackColor = true;
            BTSortFileOrder.Click += BTSortFileOrder_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(231, 32);
            label1.Name = "label1";
            label1.Size = new Size(105, 13);
            label1.TabIndex = 61;
            label1.Text = "<<<<SORT BY >>>>";
            // 
            // BTCancel
            // 
            BTCancel.Location = new Point(107, 2);
            BTCancel.Name = "BTCancel";
            BTCancel.Size = new Size(92, 20);
            BTCancel.TabIndex = 82;
            BTCancel.Text = "Cancel";
            BTCancel.UseVisualStyleBackColor = true;
            BTCancel.Click += BTCancel_Click;
            // 
            // BTOK
            // 
            BTOK.Location = new Point(9, 2);
            BTOK.Name = "BTOK";
            BTOK.Size = new Size(92, 20);
            BTOK.TabIndex = 81;
            BTOK.Text = "OK";
            BTOK.UseVisualStyleBackColor = true;
            BTOK.Click += BTOK_Click;
            // 
            // CometSort
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(728, 454);
            Controls.Add(BTCancel);
            Controls.Add(BTOK);
            Controls.Add(label1);
            Controls.Add(BTSortFileOrder);
            Controls.Add(BTSortDistance);
            Controls.Add(BTSortMotion);
            Controls.Add(BTSortMag);
            Controls.Add(BTSortAlt);
            Controls.Add(BTSortDesc);
            Controls.Add(LBxCometList);
            Name = "CometSort";
            Text = "CometSort";
            FormClosing += CometSort_FormClosing;
            SizeChanged += CometSort_SizeChanged;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
