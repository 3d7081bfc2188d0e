/*
 * Draws line graphs in a window through an EngineeringGraph, using off-screen images that are then
 * copied to the screen. Paint and Resize only set flags. A 250 ms timer does the real work: it
 * rebuilds the buffers once resizing has settled, and otherwise repaints the graph when one is
 * requested. The main image holds the graph alone. The second image gets a copy of it plus the
 * mouse overlay before going to the window, so cursor marks never dirty the graph image. Adding a
 * line whose name is already plotted removes that line instead, and closing the form only hides
 * it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EngineeringGraf;


namespace DataGraphNS
{//************************************************************************************************
    class DataGraph : Form
    {//********************************************************************************************
        /// <summary>
        /// Graph engine. It draws into whichever Graphics it is handed, here SkyGraf, and keeps
        /// per-line data in PData, which is searched by PointName.
        /// </summary>
        internal EngineeringGraph EG;

        /// <summary>
        /// SkyGraf draws on MainScreenImage, SkyGrafBoth on BothScreenImage and SkyGrafWin on the
        /// window. All three are disposed and recreated together in AdjustWindowsFromSizeChange.
        /// </summary>
        System.Drawing.Graphics SkyGraf = null;
        private System.Drawing.Graphics SkyGrafBoth = null;
        private System.Drawing.Graphics SkyGrafWin = null;
        Image MainScreenImage = null, BothScreenImage = null;
        Bitmap MainBitMap = null;
        /// <summary>
        /// Subtracted from the form height when sizing the buffers. Resizes with a height under
        /// MenuHeight + 10 are ignored.
        /// </summary>
        private int MenuHeight = 30;
        /// <summary>
        /// Size at the last buffer rebuild, compared with the new size to detect shrinking.
        /// </summary>
        int LWidth;
        int LHeight;
        private float XDoubler = 1;

        private Timer DataGraphTimer;

        int tticks = 0;
        /// <summary>
        /// Zero means no resize is pending. Resize sets it to 1 and each timer tick advances it.
        /// While it is nonzero, both graph repaints and overlay redraws are held off.
        /// </summary>
        int SizeChangedTimerCntr = 0;

        /// <summary>
        /// Eight-colour palette cycled by GetNextColor. ColorIndex -1 means the palette has not
        /// been filled yet.
        /// </summary>
        Color[] ca = new Color[8];
        System.ComponentModel.IContainer components = null;
        int ColorIndex = -1;
        MouseEventArgs MouseArgs = null;
        /// <summary>
        /// Last mouse state, kept so that a timer repaint can redraw the overlay where the cursor
        /// last was.
        /// </summary>
        MouseButtons Butt = MouseButtons.None;
        int MouX = 0, MouY = 0;
        private Label LBTest;

        /// <summary>
        /// Passed unchanged to every EG.MouseMove call.
        /// </summary>
        internal int IndexForVerticleLine = 0;

        /// <summary>
        /// Only the size of b is used; its pixels are not copied. Returns a new 32-bit bitmap
        /// filled entirely with c.
        /// </summary>
        private static Image ImageFromBitmap(Bitmap b, Color c)
        {
            Bitmap img = new Bitmap(b.Width, b.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            using (Graphics g = Graphics.FromImage(img)) g.Clear(c);
            return img;
        }

        //************************************************************************************************
        internal DataGraph(float XxDoubler)
        {//********************************************************************************************
            XDoubler = XxDoubler;
            // Must run first, because it sets ClientSize (766 x 421), and the buffers are sized
            // from the resulting outer Width and Height minus MenuHeight.
            InitializeComponent();
            this.MainBitMap = new Bitmap(this.Width, this.Height - MenuHeight);
            MainScreenImage = ImageFromBitmap(MainBitMap, this.BackColor);
            BothScreenImage = ImageFromBitmap(MainBitMap, this.BackColor);
            SkyGraf = System.Drawing.Graphics.FromImage(this.MainScreenImage);
            SkyGrafBoth = System.Drawing.Graphics.FromImage(this.BothScreenImage);
            SkyGrafWin = this.CreateGraphics();

            EG = new EngineeringGraph(SkyGraf);
            EG.XDoubler = XDoubler;
            EG.TitleString = "Auto PEC Graph";
            // With ColorIndex at -1, GetNextColor fills the palette. Its returned colour is not
            // used here.
            ColorIndex = -1;
            GetNextColor();
        }
        //************************************************************************************************
        private void DataGraphTimer_Tick(object sender, EventArgs e)
        {//********************************************************************************************
            tticks++;
            if (SizeChangedTimerCntr > 0)
            {//****************To allow for when the user is adjusting the graph widow 
                // size, and not fire off too many repaints meanwhile
                if (++SizeChangedTimerCntr > 4)
                {
                    // Resize sets the counter to 1 and later ticks take it to 2, 3, 4 and 5, so
                    // the rebuild runs about four ticks (roughly one second) after the last Resize
                    // event. Each further Resize starts the countdown again.
                    this.AdjustWindowsFromSizeChange();
                    SizeChangedTimerCntr = 0;
                }
            }
            else if (EG != null)
            {
                if (EG.PaintMeGraph)
                {
                    if (this.SkyGrafBoth != null && this.SkyGrafBoth != null && MainScreenImage != null && BothScreenImage != null)
                    {
                        // Order matters: the graph is drawn into the main image, that image is
                        // copied into the second buffer to erase the old overlay, the overlay is
                        // drawn on top, and the result goes to the window.
                        if (EG != null) EG.Paint(SkyGraf);
                        SkyGrafBoth.DrawImage(MainScreenImage, 0, 0);
                        EG.MouseMove(SkyGrafBoth, Butt, MouX, MouY, IndexForVerticleLine);
                        SkyGrafBoth.DrawImage(BothScreenImage, 0, 0);
                        SkyGrafWin.DrawImage(BothScreenImage, 0, 0);
                        // Cleared so that later ticks do nothing until a Paint, a rebuild or
                        // another caller asks again.
                        EG.PaintMeGraph   = false;
                    }
                }
            }
        }
        //************************************************************************************************
        private void DataGraph_Paint(object sender, PaintEventArgs e)
        {//********************************************************************************************
            // Only requests a repaint; the drawing happens on the next timer tick, up to 250 ms
            // later.
            if (EG != null) EG.PaintMeGraph = true;
        }
        //************************************************************************************************
        private void DataGraph_Resize(object sender, EventArgs e)
        {//********************************************************************************************
            SizeChangedTimerCntr = 1;
        }
        //************************************************************************************************
        private void AdjustWindowsFromSizeChange()
        {//********************************************************************************************
            if (this.Height < (MenuHeight + 10))
            {//*******supress during minimize
                // This also keeps the buffer height at 10 pixels or more, since Bitmap rejects a
                // zero or negative height.
                return;
            }
            // Graphics objects are disposed before the images they draw on.
            if (SkyGrafWin != null) SkyGrafWin.Dispose();
            if (SkyGrafBoth != null) SkyGrafBoth.Dispose();
            if (SkyGraf != null) SkyGraf.Dispose();
            if (BothScreenImage != null) BothScreenImage.Dispose();
            if (MainScreenImage != null) MainScreenImage.Dispose();
            if (MainBitMap != null) MainBitMap.Dispose();

            this.MainBitMap = new Bitmap(this.Width, this.Height - MenuHeight);
            MainScreenImage = ImageFromBitmap(MainBitMap, this.BackColor);
            BothScreenImage = ImageFromBitmap(MainBitMap, this.BackColor);
            SkyGraf = System.Drawing.Graphics.FromImage(this.MainScreenImage);
            SkyGrafBoth = System.Drawing.Graphics.FromImage(this.BothScreenImage);
            SkyGrafWin = this.CreateGraphics();
            // EG receives the current SkyGraf on each call, so the new context is used from the
            // next tick.
            EG.PaintMeGraph = true;

            if (this.Height < this.LHeight || this.Width < this.LWidth)
                this.Invalidate();

            this.LHeight = this.Height;
            this.LWidth = this.Width;
        }
        //************************************************************************************************
        internal bool AddLine2Graph(String Name, String Description, float[] NewData, int length, float zero, float span, int dp, System.Drawing.Color clr)
        {//************************************************************************************
            float TempData;
            // Check whether a line from this source is already there
            if (length < 10) return false;
            for (int i = 0; i < GConst.MaxLines; i++)
            {//**************************************************
                if (EG.PData[i].PointName == Name )
                {
                    EG.RemoveLineFromGraph(SkyGraf, Name);
                    return false;
                }
            }
            // The range is seeded from the middle sample, but the scan covers the whole NewData
            // array, not just the first length entries.
            float MaxVal = NewData[length / 2];
            float MinVal = MaxVal;
            for (int i = 0; i < NewData.Length; i++)
            {//************************************************
                TempData = NewData[i];
                if (TempData > MaxVal) MaxVal = TempData;
                if (TempData < MinVal) MinVal = TempData;
            }

            // All-zero data gets the range 0 to 0.001, so it is not rejected as flat. Constant
            // nonzero data, such as all 5s, still ends with MaxVal equal to MinVal and is not
            // added unless span widens the range.
            if (MaxVal == 0.0 && MinVal == 0.0) MaxVal = 0.001f;
            // A nonzero span widens the range to at least zero..span. For data 2..8 with zero 0
            // and span 10 the range becomes 0..10; with data reaching 12 it becomes 0..12.
            if (span != 0)
            {//********************************************
                if (MaxVal > span) span = MaxVal; else MaxVal = span;
                if (MinVal < zero) zero = MinVal; else MinVal = zero;
            }
            bool ret = false;
            if (EG != null)
                if (MaxVal != MinVal)
                    ret = EG.AddLineToGraph(SkyGraf, Name, Description, clr, 2.1f, MaxVal, MinVal, 1,
                        NewData, dp, length);
            return ret;
        }
        //************************************************************************************************
        internal bool IsLabelOnGraph(Label l, String n)
        {//********************************************************************************************
            // The label turns red when a line named n is plotted, and green otherwise, including
            // when there is no graph engine.
            if (EG == null)
            {//***************************
                l.ForeColor = Color.Green;
                return false;
            }
            for (int i = 0; i < GConst.MaxLines; i++)
            {//********************************************
                if (EG.PData[i].PointName == n)
                {//**********************************
                    l.ForeColor = Color.Red;
                    return true;
                }
            }
            l.ForeColor = Color.Green;
            return false;
        }
        //************************************************************************************************
        private void ReverseFloatArray(float[] f)
        {//************************************************************************************
            // Reverses in place through a temporary copy, so {1, 2, 3} becomes {3, 2, 1}.
            float[] temp = new float[f.Length];
            for (int i = 0; i < f.Length; i++)
            {//**************************************************
                temp[(f.Length - i) - 1] = f[i];
            }
            for (int i = 0; i < f.Length; i++)
            {//**************************************************
                f[i] = temp[i];
            }
        }
        //************************************************************************************************
        private System.Drawing.Color GetNextColor()
        {//********************************************************************************************
            int i;
            if (ColorIndex < 0)
            {//**********************************************
                for (i = 0; i < 8; i++ )
                {//**************************************************
                    ca[i] = new Color();
                }
                ca[0] = System.Drawing.Color.Red;
                ca[1] = System.Drawing.Color.Green;
                ca[2] = System.Drawing.Color.Magenta;
                ca[3] = System.Drawing.Color.MediumSeaGreen;
                ca[4] = System.Drawing.Color.Yellow;
                ca[5] = System.Drawing.Color.Turquoise;
                ca[6] = System.Drawing.Color.LightSalmon;
                ca[7] = System.Drawing.Color.LightGoldenrodYellow;
                // Setting 7 makes the increment below wrap to 0, so Red is returned first after
                // every reset.
                ColorIndex = 7;
            }
            if (++ColorIndex > 7) ColorIndex = 0;
            return (ca[ColorIndex]);
        }
        //************************************************************************************************
        private void DataGraph_FormClosing(object sender, FormClosingEventArgs e)
        {//********************************************************************************************
            // Cancelling keeps the form, EG and its buffers alive; the window is only hidden.
            e.Cancel = true;
            this.Visible = false;
        }
        //************************************************************************************************
        internal void ClearGraph()
        {//********************************************************************************************
            if (EG == null) return;
            EG.ClearGraph(SkyGraf);
            // Resets the palette, so the next colour drawn is Red again.
            ColorIndex = -1;
        }
        //************************************************************************************************
        private void DataGraph_MouseDown(object sender, MouseEventArgs e)
        {//********************************************************************************************
            EG.MouseDown(e.X, e.Y);
        }
        //************************************************************************************************
        private void DataGraph_MouseUp(object sender, MouseEventArgs e)
        {//********************************************************************************************
            // A click on the title is handled entirely by ClickOnGraphTitle. Other releases go to
            // EG.MouseUp along with the main-image Graphics.
            if (EG.ClickOnGraphTitle(e.X, e.Y))
            {//**************************
            }
            else EG.MouseUp(SkyGraf, e.Button, e.X, e.Y);
        }
        //************************************************************************************************
        private void DataGraph_MouseClick(object sender, MouseEventArgs e)
        {//********************************************************************************************
        }
        //************************************************************************************************
        private void DataGraph_MouseMove(object sender, MouseEventArgs e)
        {//********************************************************************************************
            // The position is stored before drawing so that later timer repaints reuse it.
            MouseArgs = e;
            Butt = e.Button;
            MouX = e.X;
            MouY = e.Y;
            MouseMoveIt();
        }
        //************************************************************************************************
        internal void MouseMoveIt()
        {//********************************************************************************************
            // While a resize is pending, the buffers still have the old window size and are about
            // to be replaced.
            if (SizeChangedTimerCntr > 0) return;
            // Redraws only the overlay. The unchanged graph image is copied over the second buffer
            // first, which erases the previous overlay.
            if (SkyGrafWin != null && this.SkyGrafBoth != null && SkyGrafBoth != null && MainScreenImage != null && BothScreenImage != null)
            {
                SkyGrafBoth.DrawImage(MainScreenImage, 0, 0);
                EG.MouseMove(SkyGrafBoth, Butt, MouX, MouY, IndexForVerticleLine);
                SkyGrafBoth.DrawImage(BothScreenImage, 0, 0);
                SkyGrafWin.DrawImage(BothScreenImage, 0, 0);
            }
        }
        //************************************************************************************************
        protected override void Dispose(bool disposing)
        {//********************************************************************************************
            if (disposing && (components != null))
            {//****************************
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //************************************************************************************************
        private void InitializeComponent()
        {//********************************************************************************************
            this.components = new System.ComponentModel.Container();
            this.DataGraphTimer = new System.Windows.Forms.Timer(this.components);
            this.LBTest = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // DataGraphTimer
            // 
            this.DataGraphTimer.Enabled = true;
            this.DataGraphTimer.Interval = 250;
            this.DataGraphTimer.Tick += new System.EventHandler(this.DataGraphTimer_Tick);
            // 
            // LBTest
            // 
            this.LBTest.AutoSize = true;
            this.LBTest.Location = new System.Drawing.Point(113, 9);
            this.LBTest.Name = "LBTest";
            this.LBTest.Size = new System.Drawing.Size(35, 13);
            this.LBTest.TabIndex = 0;
            this.LBTest.Text = "label1";
            this.LBTest.Visible = false;
            // 
            // DataGraph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(766, 421);
            this.Controls.Add(this.LBTest);
            this.Name = "DataGraph";
            this.Text = "DataGraph";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataGraph_FormClosing);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DataGraph_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DataGraph_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DataGraph_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DataGraph_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DataGraph_MouseUp);
            this.Resize += new System.EventHandler(this.DataGraph_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
