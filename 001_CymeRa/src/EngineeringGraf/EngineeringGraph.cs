/*
 * Draws a multi-line engineering chart onto a supplied System.Drawing Graphics and handles the
 * mouse actions that zoom, select and remove its lines. Layout is kept in graph units (an 8 by 4
 * plot box plus margins), and InitializeGraph turns it into pixels through XScale and YScale,
 * which every other drawing and hit-test method relies on. Lines live in fixed PData slots, named
 * and contiguous from slot 0; each holds its full data range and a screen window that zooming
 * narrows and ResetZoom restores. One slot, WhichPointUsedOnLeft, drives the axis range and label.
 * MouseDown stores a start point, MouseMove draws feedback and the legend onto a second surface,
 * and MouseUp changes the state and sets PaintMeGraph so that Paint redraws everything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EngineeringGraf
{
    /// <summary>
    /// Keeps all graph state in fields shared by its drawing, zoom and mouse methods; none take the
    /// layout as arguments, so each uses XScale and YScale from the most recent InitializeGraph
    /// call.
    /// </summary>
    class EngineeringGraph
    {
        /// <summary>
        /// One slot per possible line, GConst.MaxLines long. Every loop that walks lines stops at
        /// the first slot whose PointName is empty, and RemoveLineFromGraph shifts later slots down
        /// so the named ones stay contiguous from 0.
        /// </summary>
        internal PointData[] PData;  // the array of points that will be plotted
        internal Color GridColor;  // general grid color
        /// <summary>
        /// Multiplier applied to horizontal values only where they are shown: the bottom scale
        /// labels and MouseXVal. Data indexing and GraphLeftEU/GraphRightEU themselves are not
        /// scaled by it.
        /// </summary>
        internal float XDoubler=1.0f;

        const float GraphW = 8f;  // these 2 are dictated by the size
        const float GraphH = 4f;  // of the HMI screen (800x480)
        
        /// <summary>
        /// Pixels per graph unit, set by InitializeGraph from the visible clip size and never below
        /// 10. Example: on an 800x480 surface XScale = 800 / 11.6 ≈ 68.97 and YScale = 480 / 5 =
        /// 96, so the plot box spans x ≈ 69 to 621 and y = 48 to 432.
        /// </summary>
        float XScale;             // horizontal screen pixels per graph unit
        float YScale;             // ditto vertically        
        
        Color VerticalScaleColor = Color.Goldenrod;
        internal Color HorizontalScaleColor = Color.Thistle;
        internal Color VerticalLabelColor = Color.HotPink;
        internal Color GraphBackColor = Color.Black;
        internal Color HorizontalLabelColor = Color.Aqua;
        internal Color TitleColor = Color.Chartreuse;
        internal Color OutlineColor = Color.Blue;
        internal float CurWidthPoints = 2.0f;
        internal float CurWidthGrid = 2.0f;
        internal String TitleString = "This is the Graph Title";
        internal String VerticalLabel = "Vertical Data";
        internal String HorizontalLabel = "Worm Angle";
        internal String HorizontalScale = "Horizontal Scale";
        internal string GFont="Arial";

        /// <summary>
        /// Text sizes are in graph units; each font is built as size times a factor times YScale
        /// (XScale for the vertical label), so text grows with the surface. Example: PointTextSize
        /// 0.25 × 0.5 × 96 gives a 12-point legend font.
        /// </summary>
        float VerticalLabelTextSize = 0.25f;
        float HorizontalLabelTextSize = 0.25f;
        float TitleStringSize = 0.3f;
        float HorizontalScaleTextSize = 0.1f;
        float VerticalScaleTextSize = 0.1f;
        float PointTextSize = 0.25f;
        
        float GraphWidth = GraphW;
        float GraphHeight = GraphH;
        /// <summary>
        /// The canvas is 11.6 units wide (1 + 8 + 2.6) and 5 units tall (0.5 + 4 + 0.5), the
        /// divisors InitializeGraph uses; the wide right margin holds the legend drawn just right
        /// of the plot box.
        /// </summary>
        float SpaceLeft = 1f;
        float SpaceRight = 2.6f;
        float SpaceBottom = 0.5f;
        float SpaceTop = 0.5f;
        /// <summary>
        /// These are grid divisions, not line counts: 6 horizontal divisions give 5 interior lines
        /// and 7 vertical scale labels, and 10 vertical divisions give 9 interior lines and 11
        /// horizontal scale labels.
        /// </summary>
        float HorizontalGridLines = 6.0f;
        float VerticalGridLines = 10.0f;
        internal float ZoomLeft = 0f;
        internal float ZoomRight = GraphW;
        internal float ZoomTop = 0f;
        internal float ZoomBot = GraphH;
        internal float Perc = 1;
        /// <summary>
        /// Number of slots in use. AddLineToGraph writes into PData[NoOfLines], so it is also the
        /// next free slot, and it never goes past MaxLines.
        /// </summary>
        internal int NoOfLines = 0;
        /// <summary>
        /// Longest data length copied by any AddLineToGraph since the last ClearGraph; DrawTickMark
        /// and MouseMove do nothing while it is below 1.
        /// </summary>
        internal int ThisDataLen = 0;
        /// <summary>
        /// Pixel X last computed by DrawTickMark, or -1 after that computation threw.
        /// </summary>
        internal int LastXLine = -1;
        /// <summary>
        /// Records which step last threw: each catch block stores its own code from 1 to 15, for
        /// example 3 for the sparse line draw, 11 for the title and 15 for scale setup. Nothing
        /// here resets it.
        /// </summary>
        internal int ExcNum = 0;
        /// <summary>
        /// Pixel sizes measured during a redraw and used as offsets by the axis labels drawn after
        /// them: the widest vertical scale number pushes the rotated vertical label left, and the
        /// scale text height pushes the horizontal label down.
        /// </summary>
        float LongestVerticalScaleText = 22;
        float TallestHorizontalScaleText = 22;
        /// <summary>
        /// Axis range the scales and mouse readout show. Horizontal values are data indexes.
        /// Vertical values come from the screen span and zero of slot WhichPointUsedOnLeft and are
        /// copied from it whenever that slot is zoomed, reset or selected.
        /// </summary>
        internal float GraphLeftEU = 100;
        internal float GraphRightEU = 0;
        internal float GraphTopEU = 100;
        internal float GraphBottomEU = 0;
        /// <summary>
        /// Decimal places used when rounding the vertical and horizontal scale labels.
        /// </summary>
        internal int EUVertDecPoints = 2;
        internal int EUHorzDecPoints = 0;
        internal double HighestDataPoint = 100;
        /// <summary>
        /// Index of the line that owns the vertical axis. Its range and name drive the left scale
        /// and label, it is drawn last so it sits on top, and MouseMove uses its screen window and
        /// decimal places.
        /// </summary>
        internal int WhichPointUsedOnLeft = 0;
        /// <summary>
        /// Title rectangle in pixels from the last DrawGraphName, tested by ClickOnGraphTitle.
        /// </summary>
        int TitleLenX=0, TitleLenY=0, TitleX=0, TitleY=0;
        /// <summary>
        /// Set to true here whenever zoom, reset or line selection changes what should be shown;
        /// nothing in this class clears it.
        /// </summary>
        internal bool PaintMeGraph = false;
        // variables for mouse movement
        int MouDownX=0, MouDownY=0;
        /// <summary>
        /// Engineering values under the cursor, computed by MouseMove and shown by
        /// DrawPointNamesCurrent; both are 0 while the cursor is outside the plot box.
        /// </summary>
        internal float MouseXVal=0.0f, MouseYVal=0.0f;
        internal int MouseIntoArray=0;


        // constructor for this class.
        internal EngineeringGraph(Graphics EngGraph)
        {
            // The slots are created and filled by InitializeData before InitializeGraph runs,
            // because the first draw reads each slot's PointName until it finds an empty one.
            PData = new PointData[GConst.MaxLines];
            GridColor = Color.FromArgb(0x16, 0x2c, 0x16);
            InitializeData();
            InitializeGraph(EngGraph);
        }
        internal void NOTUpdateGraphics(Graphics EngGraph, Graphics NumbersGraph)
        {
        }

        /// <summary>
        /// Puts every slot's screen window back to its full data, indexes 0 to DataLen and values
        /// PointZero to PointSpan, and copies those to the axis range for the left-axis slot. It
        /// only marks the graph for repainting and draws nothing itself.
        /// </summary>
        internal void ResetZoom()
        {
            for (int i = 0; i < GConst.MaxLines; i++)
            {
                PData[i].ScreenStart = 0;
                PData[i].ScreenEnd = PData[i].DataLen;
                PData[i].ScreenSpan = PData[i].PointSpan;
                PData[i].ScreenZero = PData[i].PointZero;
                if (i == WhichPointUsedOnLeft)
                {
                    GraphBottomEU = PData[i].ScreenZero;
                    GraphTopEU = PData[i].ScreenSpan;
                    GraphLeftEU = PData[i].ScreenStart;
                    GraphRightEU = PData[i].ScreenEnd;
                }
            }
            PaintMeGraph = true;
        }
        // a mouse up or down defines a rectangle on the screen. Convert the screen
        // variables here to get a start, end, top and bot values represented by the
        // screen. This function accepts screen coordinates.
        internal void FindZoomVars(int MouX1, int MouY1, int MouX2, int MouY2,
                                   int WhichLine)
        {
            // Turns a drag rectangle in pixels into a new screen window. Each affected slot is
            // narrowed relative to its current window, so repeated drags zoom further in instead
            // of starting again from the full data.
            int a, b;

            // Drags under 10 pixels in either direction count as clicks and change nothing;
            // MouseUp relies on this so that a plain click on the legend does not zoom.
            if (Math.Abs(MouX1 - MouX2) < 10) return;
            if (Math.Abs(MouY1 - MouY2) < 10) return;
            // do this for all variables
            if (WhichLine < 0)
            {
                a = 0;
                b = GConst.MaxLines;
            }
            else
            {
                a = WhichLine;
                b = WhichLine + 1;
            }
            int i = a;

            // Ordering the corners makes MouX1/MouY1 the left and top edges whatever way the user
            // dragged, so the new start never lies past the new end.
            if (MouX2 < MouX1)
            {
                int temp = MouX1;
                MouX1 = MouX2;
                MouX2 = temp;
            }
            if (MouY2 < MouY1)
            {
                int temp = MouY1;
                MouY1 = MouY2;
                MouY2 = temp;
            }

            for (; i < b; i++)
            {
                // The old window is held in locals because both the new start/end and the new
                // span/zero must come from the window before this zoom, not from a half-updated
                // one.
                int iStart = PData[i].ScreenStart;  // start and end need to be stretched as they change the period
                int iEnd = PData[i].ScreenEnd;
                float fSpan = PData[i].ScreenSpan;
                float fZero = PData[i].ScreenZero;
                PData[i].ScreenStart = FindDataPointX(MouX1, iStart, iEnd);
                PData[i].ScreenEnd = FindDataPointX(MouX2, iStart, iEnd);

                // Screen Y grows downward, so the top edge (the smaller MouY1) gives the new span,
                // the upper value, and the bottom edge gives the new zero.
                PData[i].ScreenSpan = FindDataPointY(MouY1, fZero, fSpan);
                PData[i].ScreenZero = FindDataPointY(MouY2, fZero, fSpan);
                float ftemp = fSpan;
                float fzero = fZero;
                fSpan = FindDataPointY(MouY1, fzero, ftemp);
                fZero = FindDataPointY(MouY2, fzero, ftemp);

                if (i == WhichPointUsedOnLeft)
                {
                    GraphTopEU = PData[i].ScreenSpan;
                    GraphBottomEU = PData[i].ScreenZero;
                    GraphLeftEU = PData[i].ScreenStart;
                    GraphRightEU = PData[i].ScreenEnd;
                }

            }
            PaintMeGraph = true;  // helps event-based graphs not paint too much
        }
        // a lot like the next function.
        private float FindDataPointY(int MouY, float Zero, float Span)
        {
            // Maps a pixel row to a value between Zero and Span. The row is converted to graph
            // units from the top of the plot box, clamped to 0..1 and flipped because screen Y
            // grows downward. Example with YScale 96: MouY 144 gives 144 / 96 - 0.5 = 1, then / 4
            // = 0.25, flipped to 0.75, so with Zero 0 and Span 100 the result is 75.
            float MouPerc = ((float)MouY / YScale - SpaceTop);
            MouPerc /= GraphHeight;
            if (MouPerc > 1f) MouPerc = 1f;
            if (MouPerc < 0) MouPerc = 0f;
            MouPerc = 1f - MouPerc;
            float datMax = Span - Zero;
            float tempVar = datMax * MouPerc;
            tempVar = tempVar + Zero;
            return tempVar;
        }

        /// <summary>
        /// Maps a pixel column to a data index between Start and End, clamped to the plot box edges
        /// and rounded to the nearest index. Example with XScale 50: MouX 250 gives 250 / 50 - 1 =
        /// 4, then / 8 = 0.5, so with Start 200 and End 1000 the result is 200 + round(800 × 0.5) =
        /// 600.
        /// </summary>
        private int FindDataPointX(int MouX, int Start, int End)
        {
            float MouPerc = ((float)MouX / XScale - SpaceLeft);
            MouPerc /= GraphWidth;
            if (MouPerc > 1f) MouPerc = 1f;
            if (MouPerc < 0) MouPerc = 0f;
            float datMax = (float)End - (float)Start;
            datMax = (float)Math.Round(datMax * MouPerc);
            return (int)datMax + Start;
        }

        // by default, all data lines are 0.  All names are blank.  Start and end
        // indexes are 0 and MaxDataPoints -1.  All descriptions are blank.  Colors cycle
        // green, blue, red.
        private void InitializeData()
        {
            // The starting color is red, so the first pass through the branches turns it green.
            // Slots 0, 1 and 2 therefore get green, blue and red, and the cycle repeats, always
            // with one channel at 255 and the other two at 64.
            byte Full = 255;
            byte Some = 64;
            byte red = Full;
            byte green = Some;
            byte blue = Some;

            for (int i = 0; i < GConst.MaxLines; i++)
            {
                PData[i] = new PointData();
                PData[i].PointName = "";
                PData[i].ScreenStart = 0;
                // Every slot starts with a full window of MaxDataPoints - 1 points, although it
                // stays undrawn while its name is empty.
                PData[i].ScreenEnd = PData[i].DataLen = GConst.MaxDataPoints - 1;
                PData[i].PointDescription = "";

                if (red == Full)
                {
                    red = Some;
                    green = Full;
                    blue = Some;
                }
                else if (green == Full)
                {
                    red = Some;
                    green = Some;
                    blue = Full;
                }
                else
                {
                    red = Full;
                    green = Some;
                    blue = Some;
                }

                PData[i].PointColor = Color.FromArgb(red, green, blue);
                PData[i].DecimalPoints = 3;
                PData[i].LineWidth = 1.5f;
                PData[i].PointSpan = 100f;
                PData[i].PointZero = 0f;
                PData[i].PointSpacingEU = 3;  // bottom of non-default array is 3.0F so OK

                for (int j = 0; j < GConst.MaxDataPoints; j++)
                {
                    PData[i].DatArr[j].Value = 0f;
                }
            }
        }
        // adds a new line to the graph to be displayed in the next free slot; when
        // all slots are used, the last one is overwritten.  No check on color
        // repetition is done.  Always returns true.
        internal bool AddLineToGraph(Graphics G, string Name, string Description, Color Col,
                                     float LineWidth, float Span, float Zero, 
                                     double PointSpacingEU, 
                                     float[] DataArray, int dp, int length)
        {
            // The new line becomes the left-axis line, so the axis range and vertical label switch
            // to it first. GraphRightEU from length only affects the draw inside InitializeGraph
            // below; ResetZoom afterwards sets the horizontal range to 0 through this slot's
            // DataLen.
            GraphTopEU = Span;
            GraphBottomEU = Zero;

            VerticalLabel = Name;
            VerticalLabelColor = Col;

            GraphLeftEU = 0;
            GraphRightEU = (float)length;

            // When every slot is in use, the write goes into the last slot and replaces that line.
            if (NoOfLines >= GConst.MaxLines)
                NoOfLines = GConst.MaxLines - 1;  // too many graph lines, reuse the last

            // establish everything but the data
            PData[NoOfLines].ScreenStart = 0;
            // ScreenEnd and DataLen take the input length clipped to MaxDataPoints - 1, the same
            // limit the copy below uses.
            PData[NoOfLines].ScreenEnd = PData[NoOfLines].DataLen = Math.Min(DataArray.Length, GConst.MaxDataPoints - 1);
            PData[NoOfLines].PointName = Name;
            PData[NoOfLines].PointDescription = Description;
            PData[NoOfLines].PointColor = Col;
            if (dp > -1) PData[NoOfLines].DecimalPoints = dp;
            PData[NoOfLines].LineWidth = LineWidth;
            PData[NoOfLines].PointSpan = Span;
            PData[NoOfLines].PointZero = Zero;
            PData[NoOfLines].ScreenSpan = Span;	// copy over so zoom stuff works
            PData[NoOfLines].ScreenZero = Zero;

            PData[NoOfLines].PointSpacingEU = PointSpacingEU;

            // Max applies the same clip as DataLen above, so ThisDataLen, the copy and DataLen all
            // agree.
            int Max = DataArray.Length;   // make sure the length doesn't run away
            if (Max > (GConst.MaxDataPoints - 1)) Max = (GConst.MaxDataPoints - 1);
            if (Max > ThisDataLen) ThisDataLen = Max;

            int i;
            for (i = 0; i < Max; i++)
            {
                PData[NoOfLines].DatArr[i].Value = DataArray[i];
            }
            // After the loop i equals Max, so index Max gets a repeat of the last value.
            // DrawGraphLine's dense path reads DatArr[ScreenEnd], which at full zoom is index
            // DataLen (= Max). DataArray must hold at least one value, since this reads index Max
            // - 1. Example: 5 values fill indexes 0 to 4, index 5 repeats value 4, and 6 onward
            // are zeroed.
            PData[NoOfLines].DatArr[i].Value = DataArray[i - 1];

            // Zeroing starts after the repeated value and clears any longer data that an earlier
            // line left in this slot.
            for (i++; i < GConst.MaxDataPoints; i++)
            {
                PData[NoOfLines].DatArr[i].Value = 0.0f;
            }

            WhichPointUsedOnLeft = NoOfLines;

            // After the clamp above NoOfLines is at most MaxLines - 1, so it always increments
            // here. Once every slot is full it rests at MaxLines, and the next add clamps it
            // again.
            if (NoOfLines < GConst.MaxLines)
                NoOfLines++;

            // The redraw happens before ResetZoom, so it still shows any zoom the other lines had;
            // ResetZoom then restores all windows and sets PaintMeGraph for the next paint.
            InitializeGraph(G);
            ResetZoom();

            return true;
        }

        // remove a line
        internal void RemoveLineFromGraph(Graphics G, string Name)
        {
            // Removes each slot whose name matches and closes the gap, so named slots stay
            // contiguous from 0.
            for (int i = 0; i < GConst.MaxLines; i++)
            {
                // This is an exact name match, so only lines with that very name are removed.
                // An empty Name matches every empty slot.
                if (PData[i].PointName == Name)
                {
                    // Removing the last counted line clears the whole graph and returns before the
                    // shift below.
                    if (NoOfLines > 0)
                        NoOfLines--;
                    if (NoOfLines == 0)
                    {
                        ClearGraph(G);
                        return;
                    }
                    WhichPointUsedOnLeft = 0;   // point at something everything the array is copied

                    PData[i].PointName = "";  // get rid of that one

                    int j = i;  // start j at i, copy forward
                    for (; j < GConst.MaxLines - 1; j++)
                    {
                        // A following slot moves down only while its name is longer than one
                        // character, and the shift stops at the first slot that is not. j ends on
                        // the slot the last line moved from (or on i if nothing moved), so
                        // blanking it removes the leftover copy. Example: removing B from A, B, C
                        // moves C into slot 1 and blanks slot 2.
                        if (PData[j + 1].PointName.Length > 1)
                        {
                            CopyPData(j, j + 1);  // copy from j+1 to j (destination)
                        }
                        else
                        {
                            break;
                        }
                    }
                    PData[j].PointName = "";  // deletes the last data point (the one at MaxLines - 1
                }                             // or the first unused in this contiguous list)
            }
            // After any removal slot 0 takes the vertical axis. Only the vertical range, label and
            // color are refreshed; GraphLeftEU and GraphRightEU keep their previous values.
            WhichPointUsedOnLeft = 0;
            GraphBottomEU = PData[WhichPointUsedOnLeft].ScreenZero;
            GraphTopEU = PData[WhichPointUsedOnLeft].ScreenSpan;
            VerticalLabel = PData[WhichPointUsedOnLeft].PointName;
            VerticalLabelColor = PData[WhichPointUsedOnLeft].PointColor;

            InitializeGraph(G);
        }

        // this supplies a mark on the bottom axis to show current location
        internal void DrawTickMark(Graphics g, int IndexIntoLog)
        {
            try
            {
                // No drawing happens here. It computes the pixel column for data index
                // IndexIntoLog within the current horizontal range and stores it in LastXLine.
                // Both branches divide the plot width by the range length; the first truncates
                // that length to an integer first. Example: range 0 to 500 on a 552-pixel plot
                // starting at x 69 gives 1.104 pixels per index, so index 250 lands at 69 + 276 =
                // 345.
                float X = 0;
                float Top = 0;
                float Bot = 0;
                if (ThisDataLen < 1)
                    return;    // no worry

                    // The range length is taken as absolute, so the result is the same whichever
                    // of left and right is larger.
                    float DataLen = GraphLeftEU - GraphRightEU;
                    if (DataLen < 0f) DataLen = -DataLen;
                    int DataIndex = (int)DataLen;   // has to be at least 1

                    float vWid = GraphWidth * XScale;// visible width on the screen
                    if (DataLen <= vWid)    // if less data than pixels
                    {
                        DataIndex = (int)((float)DataIndex);
                        float Size = vWid / (float)DataIndex;
                        X = SpaceLeft * XScale + (IndexIntoLog-GraphLeftEU) * Size;
                    }
                    else
                    {
                        float Size = vWid / (float)DataLen;
                        X = SpaceLeft * XScale + (IndexIntoLog - GraphLeftEU) * Size;
                    }
                    Top = SpaceTop * YScale;
                    Bot = (SpaceTop + GraphHeight) * YScale;

                    LastXLine = (int)X;
                 
            }
            catch
            {
                ExcNum = 14;
                LastXLine = -1;
            }
        }
        /// <summary>
        /// Full redraw: clears to the background, derives the scales from the surface, then draws
        /// every part. Scale labels come before their axis labels because they measure
        /// TallestHorizontalScaleText and LongestVerticalScaleText, which the axis labels use as
        /// offsets. The grid is drawn before the data lines so the lines sit on top, and the
        /// outline comes last. The legend is not drawn here.
        /// </summary>
        internal void InitializeGraph(Graphics G)
        {
            try
            {
                G.Clear(GraphBackColor);
                    XScale = G.VisibleClipBounds.Width / (GraphWidth + SpaceLeft + SpaceRight);
                    YScale = G.VisibleClipBounds.Height / (GraphHeight + SpaceTop + SpaceBottom);
            }
            catch
            {
                // If the surface cannot be cleared or measured, the scales fall back to 10 pixels
                // per unit and ExcNum becomes 15; the draw calls below still run and each catches
                // its own failure.
                ExcNum = 15;
                XScale = 10;
                YScale = 10;
            }
            // The 10-pixel floor keeps the fonts and pixel arithmetic usable on a tiny or empty
            // surface.
            if (XScale < 10) XScale = 10;
            if (YScale < 10) YScale = 10;

            DrawGraphName(G);
            DrawHorizontalGrid(G);
            DrawVerticalGrid(G);
            DrawHorizontalScaleText(G);
            DrawHorizontalText(G);
            DrawGraphLines(G);
            DrawVerticalScaleText(G);
            DrawVerticalText(G);
            DrawOutline(G);
           
        }
        // Draw point names down the right-hand side.
        void DrawPointNames(Graphics G)
        {
            try
            {
                if (G == null)
                    return;

                // Legend of each line's name and its ScreenAverage from the last DrawGraphLine,
                // rounded to that line's decimal places and stacked down the right margin. Row f
                // sits at SpaceTop + f × (measured text height in units + 0.01); ClickOnDataLabel
                // uses the same rows to find which name was clicked.
                float ts1 = PointTextSize * 0.5f * YScale;
                Font F = new Font(GFont, (float)ts1);
                // The text starts 0.01 unit to the right of the plot box.
                float Xx = SpaceLeft + GraphWidth + 0.01f;
                float Yy;
                SizeF TextBounds = new SizeF(); ;
                TextBounds = G.MeasureString("HELLO", F);
                float f;
                for (f = 0f; f < GConst.MaxLines; f++)
                {
                    if (PData[(int)f].PointName.Length < 1)
                    {
                        break;  // no more points
                    }
                    SolidBrush BlueBrush = new SolidBrush(PData[(int)f].PointColor);	// for the strings

                    Yy = SpaceTop + (TextBounds.Height / YScale + 0.01f) * f;
                    G.DrawString(PData[(int)f].PointName + " Avg=" + Math.Round(PData[(int)f].ScreenAverage, PData[(int)f].DecimalPoints).ToString(),
                        F, BlueBrush, Xx * XScale, Yy * YScale);
                    BlueBrush.Dispose();
                }
                F.Dispose();
            }
            catch
            {
                ExcNum = 1;
            }
        }

        // GRAF SPECIFIC.
        internal void PrintString(Graphics G, string s, float x, float y)
        {
            // Writes white 15-point text after filling a background-colored box 1.2 times the text
            // width behind it, so the previous string at that spot is covered.
            Font F = new Font(GFont, 15f);
            SolidBrush gcB = new SolidBrush(GraphBackColor);	// for the strings
            SolidBrush BlueBrush = new SolidBrush(Color.White);	// for the strings
            SizeF TextBounds = new SizeF(); ;
            TextBounds = G.MeasureString(s, F);
            G.FillRectangle(gcB, x, y, TextBounds.Width*1.2f, TextBounds.Height);
            G.DrawString(s, F, BlueBrush, x, y);
            gcB.Dispose();
            BlueBrush.Dispose();
            F.Dispose();
        }
        // Draw point names with their current values down the right-hand side,
        // followed by the mouse X, Y values.
        void DrawPointNamesCurrent(Graphics G, int ingg)
        {
            try
            {
                if (G == null)
                    return;

                // Uses the same rows as DrawPointNames, but each line shows its value at data
                // index ingg. ingg is clamped into DatArr's bounds, and the clamped value carries
                // over to the following lines.
                float ts1 = PointTextSize * 0.5f * YScale;
                Font F = new Font(GFont, (float)ts1);
                float Xx = SpaceLeft + GraphWidth + 0.1f;
                float Yy;
                SizeF TextBounds = new SizeF(); ;
                TextBounds = G.MeasureString("HELLO", F);
                float Ht = TextBounds.Height;
                float f;
                SolidBrush BlueBrush;
                for (f = 0f; f < GConst.MaxLines; f++)
                {
                    if (PData[(int)f].PointName.Length < 1)
                    {
                        break;  // no more points
                    }
                    BlueBrush = new SolidBrush(PData[(int)f].PointColor);	// for the strings
                    Yy = SpaceTop + (TextBounds.Height / YScale + 0.01f) * f;

                    if (ingg > PData[(int)f].DatArr.Length - 1) ingg = PData[(int)f].DatArr.Length - 1;
                    if (ingg < 0) ingg = 0;
                    string val = Math.Round((double)PData[(int)f].DatArr[ingg].Value,
                                     PData[(int)f].DecimalPoints).ToString();
                    G.DrawString(PData[(int)f].PointName + "=" + val, F, BlueBrush, 
                                 Xx * XScale, Yy * YScale);
                    BlueBrush.Dispose();
                }
                // After the loop f is the number of named lines. One row is left blank, the
                // heading goes on the next row and the mouse values on the one after. Example:
                // with 3 lines, rows 0 to 2 hold values, row 3 is blank, row 4 has the heading and
                // row 5 the numbers.
                f++;
                BlueBrush = new SolidBrush(Color.WhiteSmoke);	// for the strings
                Yy = SpaceTop + (TextBounds.Height / YScale + 0.01f) * f;
                f++;
                G.DrawString("Mouse X, Y Values", F, BlueBrush, 
                    Xx * XScale, Yy * YScale);
                Yy = SpaceTop + (TextBounds.Height / YScale + 0.01f) * f;
                // Both mouse values are rounded to the decimal places of the left-axis line,
                // because MouseMove computes them from that line's axis range.
                G.DrawString(Math.Round((double)MouseXVal, PData[WhichPointUsedOnLeft].DecimalPoints).ToString() + ", "
                    + Math.Round((double)MouseYVal, PData[WhichPointUsedOnLeft].DecimalPoints).ToString(),
                    F, BlueBrush, Xx * XScale, Yy * YScale);
                F.Dispose();
                BlueBrush.Dispose();
            }
            catch
            {
                ExcNum = 2;
            }
        }
        /// <summary>
        /// Draws named slots from 0 up to the first unnamed one, skipping the left-axis slot, then
        /// draws that slot last so it is painted over the others.
        /// </summary>
        void DrawGraphLines(Graphics G)
        {
            int i = 0;
            while (i < GConst.MaxLines)
            {
                if (PData[i].PointName.Length < 1)
                {
                    break;  // no more points
                }
                if (i == WhichPointUsedOnLeft)
                {
                    // don't draw it here, it is drawn last
                }
                else
                    DrawGraphLine(G, PData[i]);

                i++;
            }
            // do the other one!
            if (WhichPointUsedOnLeft >= GConst.MaxLines) return;
            if (PData[WhichPointUsedOnLeft].PointName.Length > 0)
                DrawGraphLine(G, PData[WhichPointUsedOnLeft]);
        }

        // draw line graph here.
        void DrawGraphLine(Graphics G, PointData P)
        {
            try
            {
                // Plots the slot's screen window from right to left: the newest indexes, near
                // ScreenEnd, are at the right edge and ScreenStart is at the left edge.
                float DataLen = GraphLeftEU - GraphRightEU;
                if (DataLen < 0f) DataLen = -DataLen;
                // dlen is the number of samples in the window; whether it exceeds the plot width
                // in pixels decides between one point per sample and one point per pixel column.
                float dlen = P.ScreenEnd - P.ScreenStart;
                float vWid = GraphWidth * XScale;// visible width on the screen
                Pen BlackPen = new Pen(P.PointColor, P.LineWidth);

                // Sparse path: one point per sample, evenly spaced across the plot width, with
                // point i taking sample ScreenEnd - i - 1. Example: window 0 to 100 on a 552-pixel
                // plot gives a spacing of 552 / 99 ≈ 5.58, with sample 99 at the right edge and
                // sample 0 at the left.
                if (dlen <= vWid)    // if less data than pixels
                {
                    dlen = (int)(dlen);
                    PointF[] PathPoints = new PointF[(int)dlen];
                    float xSpacing = vWid / (dlen - 1);

                    for (int i = 0; i < dlen; i++)
                        PathPoints[i].X = (SpaceLeft + GraphWidth) * XScale - i * xSpacing;

                    double Average = 0;
                    for (int i = 0; i < dlen; i++)
                    {
                        float tempVar2 = P.DatArr[P.ScreenEnd - i - 1].Value;
                        Average += tempVar2;
                        // Values are clamped into ScreenZero..ScreenSpan, scaled to 0..1 as (v -
                        // zero) / (span - zero), and then to pixels of plot height measured up
                        // from the bottom edge. Example: zero 0, span 100 and v 25 on a
                        // 384-pixel-tall plot give 96 pixels, so y = 432 - 96 = 336.
                        if (tempVar2 > P.ScreenSpan) tempVar2 = P.ScreenSpan;
                        if (tempVar2 < P.ScreenZero) tempVar2 = P.ScreenZero;
                        // now make tempVar2 into a number from 0 to 1, scale
                        tempVar2 = tempVar2 / (P.ScreenSpan - P.ScreenZero) - P.ScreenZero
                            / (P.ScreenSpan - P.ScreenZero);
                        tempVar2 *= GraphHeight * YScale;

                        PathPoints[i].Y = (SpaceTop + GraphHeight) * YScale - tempVar2;
                    }
                    // The average covers the raw, unclamped samples that were drawn and is stored
                    // on P for the legend.
                    Average /= dlen;
                    P.ScreenAverage = Average;

                    try
                    {
                        // A failure from DrawLines is recorded as ExcNum 3 and the method carries
                        // on, so the pen is still disposed below.
                        G.DrawLines(BlackPen, PathPoints);
                    }
                    catch
                    {
                        ExcNum = 3;
                    }
                }
                else
                {
                    // Dense path: one point per pixel column. Column jj reads sample ScreenEnd -
                    // floor(jj × dlen / vWid), so samples between columns are skipped rather than
                    // combined, and column 0 reads DatArr[ScreenEnd] itself. Example: 2000 samples
                    // on 552 pixels give a step of about 3.62, so column 1 reads ScreenEnd - 3.
                    int max = (int)(GraphWidth * XScale);
                    PointF[] PathPoints = new PointF[max];
                    float xSpacing = dlen / vWid;

                    double Average = 0;
                    float Steps;

                    for (int i = 0; i < max; i++)
                        PathPoints[i].X = (SpaceLeft + GraphWidth) * XScale - i;

                    Steps = 0f;
                    int jj = 0;
                    float tempVar2 = 0f;
                    for (jj = 0; jj < max; jj++)
                    {
                        Steps = jj * xSpacing;
                        Steps = (int)Steps;

                        tempVar2 = P.DatArr[P.ScreenEnd - (int)Steps].Value;
                        Average += tempVar2;
                        if (tempVar2 > P.ScreenSpan) tempVar2 = P.ScreenSpan;
                        if (tempVar2 < P.ScreenZero) tempVar2 = P.ScreenZero;
                        // now make tempVar2 into a number from 0 to 1, scale
                        tempVar2 = tempVar2 / (P.ScreenSpan - P.ScreenZero) - P.ScreenZero
                            / (P.ScreenSpan - P.ScreenZero);
                        tempVar2 *= GraphHeight * YScale;

                        PathPoints[jj].Y = (SpaceTop + GraphHeight) * YScale - tempVar2;
                    }
                    // Averaged over the columns, so this is the mean of the sampled values only.
                    Average /= max;
                    P.ScreenAverage = Average;

                    // Failures of DrawLines in this path are ignored without setting ExcNum.
                    try
                    {
                        G.DrawLines(BlackPen, PathPoints);
                    }
                    catch
                    {

                    }
                }

                BlackPen.Dispose();
            }
            catch
            {
                ExcNum = 4;
            }
        }


        // sets all lines to zero value and redraws the graph.
        internal void ClearGraph(Graphics G)
        {
            // Blanks every name, so all line lists stop at slot 0, but leaves the stored values in
            // place. ResetZoom then sets the axis from slot 0's window fields, and the graph is
            // redrawn with no lines.
            WhichPointUsedOnLeft = 0;   // point at something everything the array is copied
            for (int i = 0; i < GConst.MaxLines; i++)
                PData[i].PointName = "";
            NoOfLines = 0;
            WhichPointUsedOnLeft = 0;
            ThisDataLen = 0;
            ResetZoom();
            InitializeGraph(G);
        }

        // Horizontal AXIS LABEL.  This is in the center of the horizontal
        // axis and it says something like 'WORM ANGLE'
        private void DrawHorizontalText(Graphics G)
        {
            try
            {
                // Centered under the middle of the plot box and pushed down by the label height
                // that DrawHorizontalScaleText measured earlier in the same redraw.
                float fTextSize = HorizontalLabelTextSize * 0.5f * YScale;
                Font F = new System.Drawing.Font(GFont, fTextSize);
                SolidBrush BlueBrush = new SolidBrush(HorizontalLabelColor);
                System.Drawing.StringFormat StrFormat = new System.Drawing.StringFormat();
                StrFormat.Alignment = StringAlignment.Center;
                float x = SpaceLeft + GraphWidth / 2f;
                float y = SpaceTop + GraphHeight + 0.01f;

                G.DrawString(HorizontalLabel, F, BlueBrush, x * XScale, y * YScale + TallestHorizontalScaleText,
                    StrFormat);
                StrFormat.Dispose();
                BlueBrush.Dispose();
                F.Dispose();
            }
            catch
            {
                ExcNum = 5;
            }
        }

        // HORIZONTAL AXIS SCALE MARKINGS.  This paints the text that is at the bottom of
        // the vertical scale lines (left to right),.
        private void DrawHorizontalScaleText(Graphics G)
        {
            try
            {
                // Labels each vertical grid position from left edge to right edge,
                // VerticalGridLines + 1 labels in all. Label i is GraphLeftEU × XDoubler minus i
                // steps, where a step is (left - right) / divisions × XDoubler. Example: range 0
                // to 500 with XDoubler 1 gives a step of -50, so the labels read 0, 50 … 500.
                float ts3 = HorizontalScaleTextSize * 0.9f * YScale;
                Font F = new System.Drawing.Font(GFont, ts3);
                SizeF TextBounds = new SizeF();
                SolidBrush BlueBrush = new SolidBrush(HorizontalScaleColor);
                float x, y;
                float dataStep = (GraphLeftEU - GraphRightEU) / VerticalGridLines * XDoubler;

                string StringToDraw = "EUS";
                TextBounds = G.MeasureString(StringToDraw, F);
                // The height measured here becomes the downward offset DrawHorizontalText uses for
                // the axis label.
                TallestHorizontalScaleText = TextBounds.Height;
                for (float i = 0; i <= VerticalGridLines; i++)
                {
                    float curStep = GraphLeftEU * XDoubler - dataStep * i;
                    curStep = (float)Math.Round((double)curStep, EUHorzDecPoints);
                    StringToDraw = curStep.ToString();
                    // need to set alignment to center
                    StringFormat StrFormat = new System.Drawing.StringFormat();
                    StrFormat.Alignment = StringAlignment.Center;
                    x = (GraphWidth / VerticalGridLines * (float)i) + SpaceLeft;		// if at left, where does he start
                    y = GraphHeight + SpaceTop + 0.08f;
                    G.DrawString(StringToDraw, F, BlueBrush, x * XScale, y * YScale, StrFormat);
                    StrFormat.Dispose();
                }
                F.Dispose();
                BlueBrush.Dispose();
            }
            catch
            {
                ExcNum = 6;
            }
        }

        /// <summary>
        /// Draws VerticalLabel rotated by StringFormatFlags.DirectionVertical, centered on the
        /// plot's mid height. Its X sits one text height left of the plot and moves further left by
        /// the widest scale number from DrawVerticalScaleText. Unlike the other texts, its font
        /// scales with XScale.
        /// </summary>
        void DrawVerticalText(Graphics G)
        {
            try
            {
                float ts2 = VerticalLabelTextSize * 0.5f * XScale;
                Font F = new System.Drawing.Font(GFont, ts2);
                SizeF TextBounds = new SizeF();
                TextBounds = G.MeasureString(VerticalLabel, F);
                SolidBrush BlueBrush = new SolidBrush(VerticalLabelColor);
                System.Drawing.StringFormat StrFormat = new System.Drawing.StringFormat();
                StrFormat.FormatFlags = StringFormatFlags.DirectionVertical;
                StrFormat.Alignment = StringAlignment.Center;
                float x = SpaceLeft - TextBounds.Height / XScale;
                float y = GraphHeight / 2 + SpaceTop;

                G.DrawString(VerticalLabel, F, BlueBrush, x * XScale - LongestVerticalScaleText,
                             y * YScale, StrFormat);
                StrFormat.Dispose();
                BlueBrush.Dispose();
                F.Dispose();
            }
            catch
            {
                ExcNum = 7;
            }
        }

        // this is to the right of the vertical left EU scale markings,
        // it is the EU number to the left of the vertical gridlines
        void DrawVerticalScaleText(Graphics G)
        {
            try
            {
                // Draws HorizontalGridLines + 1 numbers from GraphBottomEU at the bottom line to
                // GraphTopEU at the top. Each is right-aligned against the plot's left edge by
                // subtracting its measured width and is raised 0.08 units. Example: 0 to 100 over
                // 6 divisions steps by 16.666…, shown as 16.67 with 2 decimals.
                float ts3 = VerticalScaleTextSize * 0.9f * YScale;
                Font F = new System.Drawing.Font(GFont, ts3);
                SizeF TextBounds = new SizeF();
                SolidBrush BlueBrush = new SolidBrush(VerticalScaleColor);
                float x, y;
                string StringToDraw;
                float dataStep = (GraphTopEU - GraphBottomEU) / HorizontalGridLines;
                // Reset so that the recorded width is the widest of this pass only, even when the
                // new labels are shorter.
                LongestVerticalScaleText = 0;
                for (float i = 0; i <= HorizontalGridLines; i++)
                {
                    float curStep = GraphBottomEU + dataStep * i;
                    curStep = (float)Math.Round((double)curStep, EUVertDecPoints);
                    StringToDraw = curStep.ToString();

                    TextBounds = G.MeasureString(StringToDraw, F);
                    if (LongestVerticalScaleText < TextBounds.Width) LongestVerticalScaleText = TextBounds.Width;
                    x = (SpaceLeft - 0) * XScale - TextBounds.Width;
                    y = GraphHeight / HorizontalGridLines * (HorizontalGridLines - i);
                    y = (SpaceTop + y - 0.08f) * YScale;
                    G.DrawString(StringToDraw, F, BlueBrush, x, y);
                }
                F.Dispose();
                BlueBrush.Dispose();
            }
            catch
            {
                ExcNum = 8;
            }
        }

        // Draw the horizontal gridlines inside the box that serves as the graph
        private void DrawHorizontalGrid(Graphics G)
        {
            try
            {
                Pen DarkPen = new System.Drawing.Pen(GridColor, CurWidthGrid);	// supply color and width
                float x1 = SpaceLeft * XScale;
                float x2 = (SpaceLeft + GraphWidth) * XScale;
                // For 6 divisions i runs from 5 down to 1, leaving the top and bottom edges to the
                // outline; row i sits at (4 / 6 × i + 0.5) × YScale.
                for (float i = HorizontalGridLines - 1f; i > 0f; i--)	// don't draw bottom and top lines
                {
                    float y1 = (GraphHeight / HorizontalGridLines * i + SpaceTop) * YScale;
                    float y2 = y1;
                    G.DrawLine(DarkPen, x1, y1, x2, y2);
                }
                DarkPen.Dispose();
            }
            catch
            {
                ExcNum = 9;
            }
        }

        // draw the vertical gridlines inside the box.
        private void DrawVerticalGrid(Graphics G)
        {
            try
            {
                Pen DarkPen = new System.Drawing.Pen(GridColor, CurWidthGrid);	// supply color and width
                float y1 = SpaceTop * YScale;
                float y2 = (SpaceTop + GraphHeight) * YScale;
                for (float i = 1f; i < VerticalGridLines; i++)	// don't draw left and right lines
                {
                    float x1 = (GraphWidth / VerticalGridLines * i + SpaceLeft) * XScale;
                    G.DrawLine(DarkPen, x1, y1, x1, y2);
                }
                DarkPen.Dispose();
            }
            catch
            {
                ExcNum = 10;
            }
        }

        // draw the Graph title on the screen.
        private void DrawGraphName(Graphics G)
        {
            try
            {
                // Centers the title over the plot box and sets it just above the box in the top
                // margin. The font never drops below 6 points, and the drawn rectangle is kept for
                // ClickOnGraphTitle.
                if (YScale == 0) YScale = 1f;
                float ts4 = TitleStringSize * 0.6f * YScale;
                if (ts4 <= 6) ts4 = 6f;
                Font F = new System.Drawing.Font(GFont, ts4);
                SizeF TextBounds = new SizeF();

                TextBounds = G.MeasureString(TitleString, F);
                SolidBrush BlueBrush = new SolidBrush(TitleColor);
                float x = TextBounds.Width / XScale;
                x = (GraphWidth - x) / 2 + SpaceLeft;// x in inches to print point
                x = x * XScale;    // for device driver
                float y = TextBounds.Height / YScale;
                y = (SpaceTop - y - 0.01f) * YScale;
                G.DrawString(TitleString, F, BlueBrush, x, y);

                TitleX = (int)x;
                TitleY = (int)y;
                TitleLenX = (int)TextBounds.Width;
                TitleLenY = (int)TextBounds.Height;

                BlueBrush.Dispose();
                F.Dispose();
            }
            catch
            {
                ExcNum = 11;
            }
        }

        /// <summary>
        /// Rectangle 2 pixels outside the plot box on every side, covering the edges the grid
        /// methods leave out.
        /// </summary>
        private void DrawOutline(Graphics G)
        {
            try
            {
                Pen BluePen = new System.Drawing.Pen(OutlineColor, CurWidthPoints);
                G.DrawRectangle(BluePen, SpaceLeft * XScale - 2f, SpaceTop * YScale - 2f, GraphWidth * XScale + 4f, GraphHeight * YScale + 4f);
                BluePen.Dispose();
            }
            catch
            {
                ExcNum = 12;
            }
        }

        /// <summary>
        /// Repaints by running the whole InitializeGraph sequence on the given surface.
        /// </summary>
        internal void Paint(Graphics e)
        {
            int xghu = LastXLine;
            InitializeGraph(e);
        }

        // a function to analyze mouse down and mouse up events and 
        // get them all done.
        internal void MouseDown(int X, int Y)
        {
            // Only stores the press point; MouseMove and MouseUp use it as the drag start.
            MouDownX = X;
            MouDownY = Y;
        }
        /// <summary>
        /// Left button: zooms every line to the dragged rectangle, which short drags leave
        /// unchanged, and a release on a legend row makes that line the left-axis line. Right
        /// button: outside the plot, a legend row under the cursor removes its line; inside the
        /// plot, the full view is restored.
        /// </summary>
        internal void MouseUp(Graphics G, MouseButtons But, int X, int Y)
        {
            if (But == MouseButtons.Left)
            {
                FindZoomVars(MouDownX, MouDownY, X, Y, -1);

                // ClickOnDataLabel returns -1 when no row is hit and -2 on error, so only i >= 0
                // selects a line.
                int i = ClickOnDataLabel(G, X, Y);
                if (i >= 0)
                {  // if a left click on an array occurs
                    if(i < GConst.MaxLines) WhichPointUsedOnLeft = i;
                    GraphBottomEU = PData[WhichPointUsedOnLeft].ScreenZero;
                    GraphTopEU = PData[WhichPointUsedOnLeft].ScreenSpan;
                    VerticalLabel = PData[WhichPointUsedOnLeft].PointName;
                    VerticalLabelColor = PData[WhichPointUsedOnLeft].PointColor;
                    PaintMeGraph = true;

                }
                else
                {
                    // nothing
                }
            }
            else if (But == MouseButtons.Right)
            {
                if (!MouInGraphArea(X, Y))
                {
                    int i = ClickOnDataLabel(G, X, Y);
                    if (i >= 0)
                    {
                        RemoveLineFromGraph(G, PData[i].PointName);
                        PaintMeGraph = true;
                    }

                }
                else
                {
                    ResetZoom();    // put it back to normal

                }


            }
        }
        /// <summary>
        /// Converts pixels to graph units and tests them against the plot box; points on the edges
        /// count as inside.
        /// </summary>
        bool MouInGraphArea(int X, int Y) 
        {
            float x = (float)X / XScale;
            if (x < SpaceLeft) return false;
            else if (x > SpaceLeft + GraphWidth) return false;
            else
            {
                x = (float)Y / YScale;
                if (x < SpaceTop) return false;
                else if (x > SpaceTop + GraphHeight) return false;
                else return true;
            }
        }

        /// <summary>
        /// Returns the legend row under the point, -1 when there is none or when X is left of the
        /// plot's right edge, and -2 if measuring fails. Rows are computed as in DrawPointNames, a
        /// hit needs MouY strictly inside a row's height, and there is no right-hand limit on X.
        /// </summary>
        internal int ClickOnDataLabel(Graphics G, int MouX, int MouY)
        {
            try
            {
                // Shifting by the right edge and adding 2, then testing against 2, rejects any
                // point left of the plot's right edge before the rows are checked.
                MouX = MouX - (int)((GraphWidth+SpaceLeft) * XScale) + 2;
                if (MouX < 2) return -1;
                float ts1 = PointTextSize * 0.5f * YScale;
                Font F = new Font(GFont, (float)ts1);
                float Y;
                SizeF TextBounds = new SizeF();
                TextBounds = G.MeasureString("HELLO", F);
                float i;

                for (i = 0f; i < GConst.MaxLines; i++)
                {
                    if (PData[(int)i].PointName.Length < 1)
                    {
                        break;  // no more points
                    }
                    Y = (SpaceTop + (TextBounds.Height / YScale + 0.01f) * i) * YScale;
                    if (MouY < (Y + TextBounds.Height) && MouY > Y)
                        return (int)i;
                }
                F.Dispose();
                return -1;
            }
            catch
            {
                ExcNum = 13;
                return -2;
            }
        }
        /// <summary>
        /// Inclusive test against the title rectangle recorded by the last DrawGraphName; before
        /// any title is drawn that rectangle is all zero.
        /// </summary>
        internal bool ClickOnGraphTitle(int X, int Y)
        {
            if (X < TitleX) return false;
            else if (X > (TitleX + TitleLenX)) return false;
            else if (Y < TitleY) return false;
            else if (Y > (TitleY + TitleLenY)) return false;
            else return true;
        }

        // mouse tracking routine
        internal int MouseMove(Graphics NumGrf, MouseButtons But, int MouX, int MouY,
                                int IndexForVerticleLine)
        {
            // Draws onto NumGrf, a separate surface from the main graph. Returns -1 for a null
            // surface or when no data has been added, otherwise 0.
            if (NumGrf == null) return -1;

            // While the left button is held, only a rubber-band rectangle from the press point is
            // drawn, and only while the cursor is inside the plot.
            if (But == MouseButtons.Left)
            {
                Pen Magenta = new Pen(Color.Green);
                if (MouInGraphArea(MouX, MouY))
                {
                    Rectangle Rect = new Rectangle(MouDownX, MouDownY,
                        MouX - MouDownX, MouY - MouDownY);
                    NumGrf.DrawRectangle(Magenta, Rect);
                }
                Magenta.Dispose();
                return 0;
            }
            else
            {
                float X = 0;
                float Top = 0;
                float Bot = 0;
                if (ThisDataLen < 1)
                    return -1;    // no worry

                // The vertical tracking line at IndexForVerticleLine is placed with the same
                // arithmetic as DrawTickMark and inset 10 pixels from the plot's top and bottom.
                float DataLen = GraphLeftEU - GraphRightEU;
                if (DataLen < 0f) DataLen = -DataLen;
                int DataIndex = (int)DataLen;   // has to be at least 1

                float vWid = GraphWidth * XScale;// visible width on the screen
                if (DataLen <= vWid)    // if less data than pixels
                {
                    DataIndex = (int)((float)DataIndex);
                    float Size = vWid / (float)DataIndex;
                    X = SpaceLeft * XScale + (IndexForVerticleLine - GraphLeftEU) * Size;
                }
                else
                {
                    float Size = vWid / (float)DataLen;
                    X = SpaceLeft * XScale + (IndexForVerticleLine - GraphLeftEU) * Size;
                }
                Top = SpaceTop * YScale + 10;
                Bot = (SpaceTop + GraphHeight) * YScale - 10;
                if (Top >= Bot)
                {
                    Top -= 10;
                    Bot += 10;
                }
                if (NumGrf != null)
                {
                    Pen BluePen = new Pen(Color.Bisque);
                    NumGrf.DrawLine(BluePen,
                                X, Top,
                                X, Bot);
                    BluePen.Dispose();
                }
                // calculate value of vertical screen location.
                bool Res = MouInGraphArea(MouX, MouY);
                if (Res)
                {
                    // The cursor's fraction across the plot maps linearly onto the horizontal
                    // range, both scaled by XDoubler. Example: on the 552-pixel plot starting at
                    // 69, MouX 345 is halfway, so a range of 0 to 500 gives 250.
                    float LeftData = (GraphRightEU-GraphLeftEU) * XDoubler; // width of data
                    float LeftEU = GraphLeftEU * XDoubler;
                    MouseXVal = ((float)MouX - SpaceLeft * XScale) / (GraphWidth * XScale) * LeftData + LeftEU;

                    // same for Y but reverse orientation
                    float YData = GraphTopEU - GraphBottomEU;
                    // Y is inverted: the pixel offset from Top is subtracted from the plot height
                    // so values rise toward the top, then scaled onto GraphBottomEU..GraphTopEU.
                    DataLen = GraphHeight * YScale;
                    MouseYVal = (DataLen - (MouY - Top)) / DataLen * YData + GraphBottomEU;
                }
                else
                {
                    MouseXVal = 0f;
                    MouseYVal = 0f;
                }

                // got here, print some things. Calculate which line thing to look at
                float yy = ((float)MouX - SpaceLeft * XScale);
                // Picks the data index under the cursor from the left-axis line's screen window,
                // ScreenStart at the left edge and ScreenEnd at the right, rounded. Only negatives
                // are clamped here; DrawPointNamesCurrent clamps the upper end. Example: window
                // 100 to 300 with the cursor halfway gives 200.
                if (yy < 0) yy = 0;
                yy = yy / (GraphWidth * XScale);
                yy = (PData[WhichPointUsedOnLeft].ScreenEnd - PData[WhichPointUsedOnLeft].ScreenStart) * yy
                    + PData[WhichPointUsedOnLeft].ScreenStart;
                yy = (float)Math.Round(yy);
                // Inside the plot the legend shows each line's value at that index; outside it
                // shows the window averages instead.
                if (Res)
                {   // in graph area
                    DrawPointNamesCurrent(NumGrf, (int)yy);
                }
                else
                {
                    DrawPointNames(NumGrf);
                }
                return 0;
            } // end of else which is trapping a left mouse click
        }

        /// <summary>
        /// Copies every field of slot src into slot dest, including the data values element by
        /// element, so dest keeps its own DatArr rather than sharing the one in src.
        /// </summary>
        private void CopyPData(int dest, int src)
        {
            PData[dest].ScreenStart = PData[src].ScreenStart;
            PData[dest].ScreenEnd = PData[src].ScreenEnd;
            PData[dest].ScreenSpan = PData[src].ScreenSpan;
            PData[dest].ScreenZero = PData[src].ScreenZero;
            PData[dest].DataLen = PData[src].DataLen;
            PData[dest].DecimalPoints = PData[src].DecimalPoints;
            PData[dest].PointColor = PData[src].PointColor;
            PData[dest].LineWidth = PData[src].LineWidth;
            PData[dest].PointName = PData[src].PointName;
            PData[dest].PointDescription = PData[src].PointDescription;
            PData[dest].PointSpan = PData[src].PointSpan;
            PData[dest].PointZero = PData[src].PointZero;
            PData[dest].ScreenAverage = PData[src].ScreenAverage;
            PData[dest].PointSpacingEU = PData[src].PointSpacingEU;

            for (int k = 0; k < GConst.MaxDataPoints; k++)
            {
                PData[dest].DatArr[k].Value = PData[src].DatArr[k].Value;
            }
        }
    }
}
