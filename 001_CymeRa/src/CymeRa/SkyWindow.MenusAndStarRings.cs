/*
 * Handles the sky chart window's menu and key events, saves and restores the window's placement,
 * and builds the small star images and comet data the chart draws. Most menu handlers flip a
 * display flag or limit, mark star and deep-sky data as changed, and ask for a repaint through
 * MyInvalidate or the ImpendingPaint field. The star-image helpers write a 9 by 9 pixel pattern
 * around pixel (4,4), and PointSpreadFunction turns a magnitude and a pixel position into a 0 to
 * 255 level. Comet data is downloaded asynchronously into CometFileName, checked and reloaded,
 * single orbit lines are read back from that file, and comet positions are advanced to the chart's
 * time. Window placement is read at startup and written only after the LocationChanged counter
 * passes 1.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using MyUtils;
using ScriptNS;

namespace Cymera
{
    public partial class SkyWindow : Form
    {
        /// <summary>
        /// Escape hides the object picker list, empties it and its mirror list, and marks star and
        /// deep-sky data changed so both are rebuilt for the repaint.
        /// </summary>
        private void LBxWhichObject_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                LBxWhichObject.Visible = false;
                LBxWhichObject.Items.Clear();
                LBxObjectMirror.Items.Clear();
                MyInvalidate();
                StarDataChanged = true;
                DeepSkyDataChanged = true;
                try
                {
                    // Only the idle value 0 is turned into -1, so a paint already pending with
                    // another value is left as it is; any exception here is ignored.
                    if (ImpendingPaint == 0)
                    {
                        ImpendingPaint = -1;
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Draws a Wide by Tall rectangle centred on (xLoc, yLoc) and turned by angle radians, and
        /// returns half its diagonal. Each corner comes from that half diagonal and the corner's
        /// angle, so rotation only shifts ang_a and ang_b.
        /// </summary>
        private double DrawBox(float xLoc, float yLoc, float Wide, float Tall, double angle, Graphics g, Pen p)
        {
            // Half the diagonal; Wide 6 and Tall 8 give hyp 5.
            var hyp = Math.Sqrt(Wide * Wide + Tall * Tall) / 2;
            var ang_a = Math.Acos(Wide / 2 / hyp) - angle;
            var ang_b = Math.Acos(-Wide / 2 / hyp) - angle;
            // With angle 0 and the 6 by 8 box, ang_a = acos(0.6) gives offsets (3, 4) and ang_b =
            // acos(-0.6) gives (-3, 4), so the corners are (x-3,y-4), (x+3,y-4), (x-3,y+4) and
            // (x+3,y+4).
            var x = (float)Math.Cos(ang_a);
            var y = (float)Math.Sin(ang_a);
            var dx_pos = x * (float)hyp;
            var dy_pos = y * (float)hyp;
            x = (float)Math.Cos(ang_b);
            y = (float)Math.Sin(ang_b);
            var dx_neg = x * (float)hyp;
            var dy_neg = y * (float)hyp;
            // The four lines join those corners as top, left, bottom and right edges in the
            // unrotated case; opposite corners come from flipping the sign of one offset pair.
            g.DrawLine(p, (xLoc - dx_pos), (yLoc - dy_pos), (xLoc - dx_neg), (yLoc - dy_neg));
            g.DrawLine(p, (xLoc - dx_pos), (yLoc - dy_pos), (xLoc + dx_neg), (yLoc + dy_neg));
            g.DrawLine(p, (xLoc + dx_neg), (yLoc + dy_neg), (xLoc + dx_pos), (yLoc + dy_pos));
            g.DrawLine(p, (xLoc + dx_pos), (yLoc + dy_pos), (xLoc - dx_neg), (yLoc - dy_neg));
            return hyp;
        }
        /// <summary>
        /// Restores the form's position and size from four integer lines in WindowLocationData (x,
        /// y, width, height), and resets the move counter that SaveWindowLocation reads.
        /// </summary>
        private void SetWindowLocation()
        {
            // The counter starts at 0 when a saved file exists and at 1 when it doesn't, so with
            // no file a single later move already lets SaveWindowLocation write one.
            WindowChanged = 0;
            // Unreadable or non-numeric lines make Convert throw; the exception is swallowed and
            // the form keeps its current placement.
            try
            {
                if (File.Exists(WindowLocationData))
                {
                    var SR = new StreamReader(WindowLocationData);
                    var x = Convert.ToInt32(SR.ReadLine());
                    var y = Convert.ToInt32(SR.ReadLine());
                    var wid = Convert.ToInt32(SR.ReadLine());
                    var high = Convert.ToInt32(SR.ReadLine());
                    SR.Close();
                    // Far-negative coordinates, such as the -32000 Windows reports for a minimized
                    // form, are not restored.
                    if (x > -31000 && y > -31000)
                    {
                        var r = new Rectangle(x, y, wid, high);
                        var ShowIt = false;
                        // The saved rectangle is applied only if it overlaps at least one attached
                        // screen, so a layout saved on a monitor that is now gone leaves the
                        // current position in place.
                        foreach (var screen in Screen.AllScreens)
                        {
                            if (!ShowIt)
                                ShowIt = screen.Bounds.IntersectsWith(r);
                        }
                        if (ShowIt)
                        {
                            var p = new Point(x, y);
                            Location = p;
                            Width = wid;
                            Height = high;
                        }
                    }
                }
                else
                    WindowChanged = 1;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Writes position and size in the same four-line order SetWindowLocation reads, but only
        /// once WindowChanged is above 1. The counter is reset first, so the next save again needs
        /// new moves. A minimized, far-negative position is not written, and write errors are
        /// ignored.
        /// </summary>
        internal void SaveWindowLocation()
        {
            if (WindowChanged > 1)
            {
                WindowChanged = 0;
                try
                {
                    if (Location.X > -31000 && Location.Y > -31000)
                    {
                        var SW = new StreamWriter(WindowLocationData);
                        SW.WriteLine(Location.X.ToString());
                        SW.WriteLine(Location.Y.ToString());
                        SW.WriteLine(Width.ToString());
                        SW.WriteLine(Height.ToString());
                        SW.Close();
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Each move raises the counter that SaveWindowLocation tests against 1.
        /// </summary>
        private void SkyWindow_LocationChanged(object sender, EventArgs e)
        {
            WindowChanged += 1;
        }
        private void SkyWindow_Load(object sender, EventArgs e)
        {
            // The layout is fitted to the current size before the zoom settings are saved.
            AdjustWindowsFromSizeChange();
            SaveZoomSettings();
        }
        /// <summary>
        /// Builds an opaque 9 by 9 star image centred on pixel (4,4). Each ring level scales the
        /// RGB channels of clr by level/255, so a lower level gives a darker pixel of the same hue.
        /// A level above 255 can push a channel past 255, where Color.FromArgb throws.
        /// </summary>
        private void MakeStarRingsLin(Bitmap bm, int Center, int ring1, int ring2, int ring3, int ring4, Color clr)
        {
            // Example: clr.R 200 with Center 128 gives 200*128/255 = 100.39, truncated to red 100.
            var newr = clr.R * (float)Center / 255;
            var newg = clr.G * (float)Center / 255;
            var newb = clr.B * (float)Center / 255;
            var clr1 = Color.FromArgb((int)newr, (int)newg, (int)newb);
            bm.SetPixel(4, 4, clr1);
            newr = clr.R * (float)ring1 / 255;
            newg = clr.G * (float)ring1 / 255;
            newb = clr.B * (float)ring1 / 255;
            var clr2 = Color.FromArgb((int)newr, (int)newg, (int)newb);
            bm.SetPixel(4, 3, clr2);
            bm.SetPixel(3, 4, clr2);
            bm.SetPixel(4, 5, clr2);
            bm.SetPixel(5, 4, clr2);
            // ring1 + ring2 is halved in integer arithmetic before becoming a float, so 101 and
            // 100 give 100, not 100.5; the diagonal neighbours of the centre take this in-between
            // level.
            float middleRing = (ring1 + ring2) / 2;
            newr = clr.R * middleRing / 255;
            newg = clr.G * middleRing / 255;
            newb = clr.B * middleRing / 255;
            var clr25 = Color.FromArgb((int)newr, (int)newg, (int)newb);
            bm.SetPixel(3, 3, clr25);
            bm.SetPixel(5, 3, clr25);
            bm.SetPixel(3, 5, clr25);
            bm.SetPixel(5, 5, clr25);
            newr = clr.R * (float)ring2 / 255;
            newg = clr.G * (float)ring2 / 255;
            newb = clr.B * (float)ring2 / 255;
            var clr3 = Color.FromArgb((int)newr, (int)newg, (int)newb);
            bm.SetPixel(2, 4, clr3);
            bm.SetPixel(4, 2, clr3);
            bm.SetPixel(4, 6, clr3);
            bm.SetPixel(6, 4, clr3);
            // The same integer midpoint, between ring2 and ring3, colours the eight pixels lying
            // between the second and third rings.
            middleRing = (ring2 + ring3) / 2;
            newr = clr.R * middleRing / 255;
            newg = clr.G * middleRing / 255;
            newb = clr.B * middleRing / 255;
            var clr35 = Color.FromArgb((int)newr, (int)newg, (int)newb);
            bm.SetPixel(2, 3, clr35);
            bm.SetPixel(3, 2, clr35);
            bm.SetPixel(2, 5, clr35);
            bm.SetPixel(3, 6, clr35);
            bm.SetPixel(5, 2, clr35);
            bm.SetPixel(6, 3, clr35);
            bm.SetPixel(6, 5, clr35);
            bm.SetPixel(5, 6, clr35);
            newr = clr.R * (float)ring3 / 255;
            newg = clr.G * (float)ring3 / 255;
            newb = clr.B * (float)ring3 / 255;
            var clr4 = Color.FromArgb((int)newr, (int)newg, (int)newb);
            // The third ring is the outline about three pixels out from the centre.
            bm.SetPixel(4, 1, clr4);
            bm.SetPixel(3, 1, clr4);
            bm.SetPixel(2, 2, clr4);
            bm.SetPixel(1, 3, clr4);
            bm.SetPixel(1, 4, clr4);
            bm.SetPixel(1, 5, clr4);
            bm.SetPixel(2, 6, clr4);
            bm.SetPixel(3, 7, clr4);
            bm.SetPixel(4, 7, clr4);
            bm.SetPixel(5, 7, clr4);
            bm.SetPixel(6, 6, clr4);
            bm.SetPixel(7, 5, clr4);
            bm.SetPixel(7, 4, clr4);
            bm.SetPixel(7, 3, clr4);
            bm.SetPixel(6, 2, clr4);
            bm.SetPixel(5, 1, clr4);
            middleRing = (ring3 + ring4) / 2;
            newr = clr.R * middleRing / 255;
            newg = clr.G * middleRing / 255;
            newb = clr.B * middleRing / 255;
            var clr45 = Color.FromArgb((int)newr, (int)newg, (int)newb);
            bm.SetPixel(2, 1, clr45);
            bm.SetPixel(1, 2, clr45);
            bm.SetPixel(1, 6, clr45);
            bm.SetPixel(2, 7, clr45);
            bm.SetPixel(6, 7, clr45);
            bm.SetPixel(7, 6, clr45);
            bm.SetPixel(7, 2, clr45);
            bm.SetPixel(6, 1, clr45);
            newr = clr.R * (float)ring4 / 255;
            newg = clr.G * (float)ring4 / 255;
            newb = clr.B * (float)ring4 / 255;
            var clr5 = Color.FromArgb((int)newr, (int)newg, (int)newb);
            // The outer ring reaches the image edges, so the bitmap must be at least 9 by 9 or
            // SetPixel throws for x or y of 8.
            bm.SetPixel(4, 0, clr5);
            bm.SetPixel(3, 0, clr5);
            bm.SetPixel(1, 1, clr5);
            bm.SetPixel(0, 3, clr5);
            bm.SetPixel(0, 4, clr5);
            bm.SetPixel(0, 5, clr5);
            bm.SetPixel(1, 7, clr5);
            bm.SetPixel(3, 8, clr5);
            bm.SetPixel(4, 8, clr5);
            bm.SetPixel(5, 8, clr5);
            bm.SetPixel(8, 5, clr5);
            bm.SetPixel(8, 4, clr5);
            bm.SetPixel(8, 3, clr5);
            bm.SetPixel(7, 1, clr5);
            bm.SetPixel(5, 0, clr5);
            // The far corner pixels get an eighth of ring4; ring4 200 gives 25.
            middleRing = ring4 * 0.25f / 2;
            newr = clr.R * middleRing / 255;
            newg = clr.G * middleRing / 255;
            newb = clr.B * middleRing / 255;
            var clr55 = Color.FromArgb((int)newr, (int)newg, (int)newb);
            bm.SetPixel(2, 0, clr55);
            bm.SetPixel(0, 2, clr55);
            bm.SetPixel(0, 6, clr55);
            bm.SetPixel(2, 8, clr55);
            bm.SetPixel(6, 8, clr55);
            bm.SetPixel(8, 6, clr55);
            bm.SetPixel(8, 2, clr55);
            bm.SetPixel(6, 0, clr55);
        }
        /// <summary>
        /// Writes the same 9 by 9 pattern as MakeStarRingsLin, but each level becomes the alpha of
        /// the full-strength clr. Pixels therefore fade by transparency rather than by darkening.
        /// Levels must stay within 0 to 255 for Color.FromArgb, and the in-between weights differ
        /// from the linear version.
        /// </summary>
        private void MakeStarRings(Bitmap bm, int Center, int ring1, int ring2, int ring3, int ring4, Color clr)
        {
            var clr1 = Color.FromArgb(Center, clr.R, clr.G, clr.B);
            bm.SetPixel(4, 4, clr1);
            var clr2 = Color.FromArgb(ring1, clr.R, clr.G, clr.B);
            bm.SetPixel(4, 3, clr2);
            bm.SetPixel(3, 4, clr2);
            bm.SetPixel(4, 5, clr2);
            bm.SetPixel(5, 4, clr2);
            // An integer midpoint as in the linear version: 101 and 100 give 100.
            float middleRing = (ring1 + ring2) / 2;
            var clr25 = Color.FromArgb((int)middleRing, clr.R, clr.G, clr.B);
            bm.SetPixel(3, 3, clr25);
            bm.SetPixel(5, 3, clr25);
            bm.SetPixel(3, 5, clr25);
            bm.SetPixel(5, 5, clr25);
            var clr3 = Color.FromArgb(ring2, clr.R, clr.G, clr.B);
            bm.SetPixel(2, 4, clr3);
            bm.SetPixel(4, 2, clr3);
            bm.SetPixel(4, 6, clr3);
            bm.SetPixel(6, 4, clr3);
            // This level leans toward ring3: ring2 200 and ring3 100 give 60 + 70 = 130.
            middleRing = ring2 * 0.3f + ring3 * 0.7f;
            var clr35 = Color.FromArgb((int)middleRing, clr.R, clr.G, clr.B);
            bm.SetPixel(2, 3, clr35);
            bm.SetPixel(3, 2, clr35);
            bm.SetPixel(2, 5, clr35);
            bm.SetPixel(3, 6, clr35);
            bm.SetPixel(5, 2, clr35);
            bm.SetPixel(6, 3, clr35);
            bm.SetPixel(6, 5, clr35);
            bm.SetPixel(5, 6, clr35);
            var clr4 = Color.FromArgb(ring3, clr.R, clr.G, clr.B);
            bm.SetPixel(4, 1, clr4);
            bm.SetPixel(3, 1, clr4);
            bm.SetPixel(2, 2, clr4);
            bm.SetPixel(1, 3, clr4);
            bm.SetPixel(1, 4, clr4);
            bm.SetPixel(1, 5, clr4);
            bm.SetPixel(2, 6, clr4);
            bm.SetPixel(3, 7, clr4);
            bm.SetPixel(4, 7, clr4);
            bm.SetPixel(5, 7, clr4);
            bm.SetPixel(6, 6, clr4);
            bm.SetPixel(7, 5, clr4);
            bm.SetPixel(7, 4, clr4);
            bm.SetPixel(7, 3, clr4);
            bm.SetPixel(6, 2, clr4);
            bm.SetPixel(5, 1, clr4);
            // Here the in-between level is a plain average; ring3 100 and ring4 50 give 75.
            middleRing = ring3 * 0.5f + ring4 * 0.5f;
            var clr45 = Color.FromArgb((int)middleRing, clr.R, clr.G, clr.B);
            bm.SetPixel(2, 1, clr45);
            bm.SetPixel(1, 2, clr45);
            bm.SetPixel(1, 6, clr45);
            bm.SetPixel(2, 7, clr45);
            bm.SetPixel(6, 7, clr45);
            bm.SetPixel(7, 6, clr45);
            bm.SetPixel(7, 2, clr45);
            bm.SetPixel(6, 1, clr45);
            var clr5 = Color.FromArgb(ring4, clr.R, clr.G, clr.B);
            bm.SetPixel(4, 0, clr5);
            bm.SetPixel(3, 0, clr5);
            bm.SetPixel(1, 1, clr5);
            bm.SetPixel(0, 3, clr5);
            bm.SetPixel(0, 4, clr5);
            bm.SetPixel(0, 5, clr5);
            bm.SetPixel(1, 7, clr5);
            bm.SetPixel(3, 8, clr5);
            bm.SetPixel(4, 8, clr5);
            bm.SetPixel(5, 8, clr5);
            bm.SetPixel(8, 5, clr5);
            bm.SetPixel(8, 4, clr5);
            bm.SetPixel(8, 3, clr5);
            bm.SetPixel(7, 1, clr5);
            bm.SetPixel(5, 0, clr5);
            // The far corner pixels get a quarter of ring4; ring4 200 gives alpha 50.
            middleRing = ring4 * 0.25f;
            var clr55 = Color.FromArgb((int)middleRing, clr.R, clr.G, clr.B);
            bm.SetPixel(2, 0, clr55);
            bm.SetPixel(0, 2, clr55);
            bm.SetPixel(0, 6, clr55);
            bm.SetPixel(2, 8, clr55);
            bm.SetPixel(6, 8, clr55);
            bm.SetPixel(8, 6, clr55);
            bm.SetPixel(8, 2, clr55);
            bm.SetPixel(6, 0, clr55);
        }
        /// <summary>
        /// Maps a magnitude to a brightness factor falling from 1 to 0 linearly over 0 to 15.
        /// Magnitude 6 gives 6/15 = 0.4 and returns 0.6; 15 or more returns 0; a negative magnitude
        /// is clamped and returns 1.
        /// </summary>
        private double ConvertMag(double mMag)
        {
            if (mMag > 15d)
                mMag = 15d;
            mMag = mMag / 15d;
            if (mMag < 0d)
                mMag = 0d;
            if (mMag > 1d)
                mMag = 1d;
            mMag = 1d - mMag;
            return mMag;
        }
        /// <summary>
        /// Returns the 0 to 255 level of pixel (x, y) in a 9 by 9 star image for magnitude Mag. The
        /// table is 0 at the centre (4,4), rises to 1 at the corners, and is mirrored about row and
        /// column 4. An x or y outside 0..8 keeps newMag at 1 and so yields 0.
        /// </summary>
        private int PointSpreadFunction(double Mag, int x, int y)
        {
            double newMag = 1;
            double Intensity = 0;
            {
                if (x == 0)
                {
                    if (y == 0 || y == 8)
                        newMag = 1;
                    else if (y == 1 || y == 7)
                        newMag = 0.884;
                    else if (y == 2 || y == 6)
                        newMag = 0.791;
                    else if (y == 3 || y == 5)
                        newMag = 0.729;
                    else if (y == 4)
                        newMag = 0.707;
                }
                else if (x == 1)
                {
                    if (y == 0)
                        newMag = 0.884;
                    else if (y == 1)
                        newMag = 0.75;
                    else if (y == 2)
                        newMag = 0.637;
                    else if (y == 3)
                        newMag = 0.559;
                    else if (y == 4)
                        newMag = 0.53;
                    else if (y == 5)
                        newMag = 0.559;
                    else if (y == 6)
                        newMag = 0.637;
                    else if (y == 7)
                        newMag = 0.75;
                    else if (y == 8)
                        newMag = 0.884;
                }
                else if (x == 2)
                {
                    if (y == 0)
                        newMag = 0.791;
                    else if (y == 1)
                        newMag = 0.637;
                    else if (y == 2)
                        newMag = 0.5;
                    else if (y == 3)
                        newMag = 0.395;
                    else if (y == 4)
                        newMag = 0.354;
                    else if (y == 5)
                        newMag = 0.395;
                    else if (y == 6)
                        newMag = 0.5;
                    else if (y == 7)
                        newMag = 0.637;
                    else if (y == 8)
                        newMag = 0.791;
                }
                else if (x == 3)
                {
                    if (y == 0)
                        newMag = 0.729;
                    else if (y == 1)
                        newMag = 0.559;
                    else if (y == 2)
                        newMag = 0.395;
                    else if (y == 3)
                        newMag = 0.25;
                    else if (y == 4)
                        newMag = 0.177;
                    else if (y == 5)
                        newMag = 0.25;
                    else if (y == 6)
                        newMag = 0.395;
                    else if (y == 7)
                        newMag = 0.559;
                    else if (y == 8)
                        newMag = 0.729;
                }
                else if (x == 4)
                {
                    if (y == 0)
                        newMag = 0.707;
                    else if (y == 1)
                        newMag = 0.53;
                    else if (y == 2)
                        newMag = 0.354;
                    else if (y == 3)
                        newMag = 0.177;
                    else if (y == 4)
                        newMag = 0;
                    else if (y == 5)
                        newMag = 0.177;
                    else if (y == 6)
                        newMag = 0.354;
                    else if (y == 7)
                        newMag = 0.53;
                    else if (y == 8)
                        newMag = 0.707;
                }
                else if (x == 5)
                {
                    if (y == 0)
                        newMag = 0.729;
                    else if (y == 1)
                        newMag = 0.559;
                    else if (y == 2)
                        newMag = 0.395;
                    else if (y == 3)
                        newMag = 0.25;
                    else if (y == 4)
                        newMag = 0.177;
                    else if (y == 5)
                        newMag = 0.25;
                    else if (y == 6)
                        newMag = 0.395;
                    else if (y == 7)
                        newMag = 0.559;
                    else if (y == 8)
                        newMag = 0.729;
                }
                else if (x == 6)
                {
                    if (y == 0)
                        newMag = 0.791;
                    else if (y == 1)
                        newMag = 0.637;
                    else if (y == 2)
                        newMag = 0.5;
                    else if (y == 3)
                        newMag = 0.395;
                    else if (y == 4)
                        newMag = 0.354;
                    else if (y == 5)
                        newMag = 0.395;
                    else if (y == 6)
                        newMag = 0.5;
                    else if (y == 7)
                        newMag = 0.637;
                    else if (y == 8)
                        newMag = 0.791;
                }
                else if (x == 7)
                {
                    if (y == 0)
                        newMag = 0.884;
                    else if (y == 1)
                        newMag = 0.75;
                    else if (y == 2)
                        newMag = 0.637;
                    else if (y == 3)
                        newMag = 0.559;
                    else if (y == 4)
                        newMag = 0.53;
                    else if (y == 5)
                        newMag = 0.559;
                    else if (y == 6)
                        newMag = 0.637;
                    else if (y == 7)
                        newMag = 0.75;
                    else if (y == 8)
                        newMag = 0.884;
                }
                else if (x == 8)
                {
                    if (y == 0)
                        newMag = 1;
                    else if (y == 1)
                        newMag = 0.884;
                    else if (y == 2)
                        newMag = 0.791;
                    else if (y == 3)
                        newMag = 0.729;
                    else if (y == 4)
                        newMag = 0.707;
                    else if (y == 5)
                        newMag = 0.729;
                    else if (y == 6)
                        newMag = 0.791;
                    else if (y == 7)
                        newMag = 0.884;
                    else if (y == 8)
                        newMag = 1;
                }
            }

            // Inverting and taking the sine maps a table value of 0 to intensity 1 and a table
            // value of 1 to 0.
            newMag = 1d - newMag;
            Intensity = Math.Sin(newMag * Math.PI / 2);
            var idx0 = 0;
            var loopTo = idx0 + 1;
            // loopTo is 1, so the loop runs twice and raises the value to the fourth power,
            // steepening the fall-off; 0.5 becomes 0.0625.
            for (var kk = 0; kk <= loopTo; kk++)
                Intensity *= Intensity;
            // The centre pixel is boosted by 1.4 before everything is doubled: at (4,4) with Mag 0
            // this gives 1 * 1.4 * 2 * 1 * 255 = 714, which is clamped to 255.
            if (x == 4 && y == 4)
                Intensity *= 1.4;
            Intensity = Intensity * 2;
            {
                var m = Mag;
                var NormedMag = ConvertMag(m);
                Intensity = Intensity * NormedMag;
                Intensity = Math.Round(Intensity * 255d);
                if (Intensity > 255d)
                    Intensity = 255d;
                // Levels under 21 become 0, so faint outer pixels and dim stars add nothing.
                if (Intensity < 21d)
                    Intensity = 0d;
            }
            return (int)Intensity;
        }
        private void searchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoSearch();
        }
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The help window is shown only when DisplayHelp reports its file as valid.
            var D = new DisplayHelp(MyUtils.CNST.HelpFilePath + "HelpSkyView.rtf", "CymeRa SkyView Help...", TelCon.AllRed);
            if (D.ValidFile)
                D.Show();
        }
        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Builds the about text with a line stating whether telescope control was built with
            // ASCOM, then shows it through OKWithTimer.
            var DispStr = "";
            DispStr += "SkyView by Alex Rivers\n";
            if (TelControlns.TelControl.ASCOMNotInstalled)
                DispStr += "------------------Compiled WITHOUT ASCOM------------------\n";
            else
                DispStr += "------------------Compiled for use with ASCOM------------------\n";
            MyUtil.OKWithTimer(DispStr, "CymeRa SkyView version " + CNST.Version, 10, TelCon.AllRed);
        }
        private void constellationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each display-layer item from here on passes itself and its label to
            // MenuItemProcessing, which toggles it.
            MenuItemProcessing(constellationsToolStripMenuItem, "Constellation Lines");
        }


        private void openClustersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(openClustersToolStripMenuItem, "Open Clusters");
        }
        private void planetaryNebulaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(planetaryNebulaToolStripMenuItem, "Planetary Nebula");
        }
        private void globularClustersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(globularClustersToolStripMenuItem, "Globular Clusters");
        }
        private void galaxiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(galaxiesToolStripMenuItem, "Galaxies");
        }
        private void nebulaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(nebulaToolStripMenuItem, "Nebula");
        }
        private void solarSystemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(solarSystemToolStripMenuItem, "Solar System");
        }
        private void otherToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(otherToolStripMenuItem, "Other Types");
        }
        private void equatorialGridToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(equatorialGridToolStripMenuItem, "Equatorial Grid");
        }
        private void altAzGridToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(altAzGridToolStripMenuItem, "AltAz Grid");
        }
        private void calibrationPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(calibrationPointsToolStripMenuItem, "Calibration Points");
        }
        private void futureCalibrationPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(futureCalibrationPointsToolStripMenuItem, "Future Calibration Points");
        }
        private void asteroidsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(asteroidsToolStripMenuItem, "Asteroids");
        }
        private void cometsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItemProcessing(cometsToolStripMenuItem, "Comets");
        }
        /// <summary>
        /// Flips the item's check mark and rewrites its text as "ON--" or "OFF--" plus LableString,
        /// so the label matches the new state. AddMoreStuffToScreen takes the new state whichever
        /// layer was toggled, and then a repaint is requested.
        /// </summary>
        private void MenuItemProcessing(ToolStripMenuItem mi, string LableString)
        {
            mi.Checked = !mi.Checked;
            if (mi.Checked==true)
                mi.Text = "ON--" + LableString;
            else
                mi.Text = "OFF--" + LableString;
            AddMoreStuffToScreen = mi.Checked;
            MyInvalidate();
            if (keepUpObjectsMenu)
                ObjectsMenuPerformClick = 2;
        }
        private void refreshDisplayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RefreshAll();
        }
        private void panToScopeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Centres the chart on the telescope's current ScopeRA and ScopeDE.
            Pan2RADec(ScopeRA, ScopeDE);
            MyInvalidate();
        }
        private void lockToScopeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // After the toggle, the check mark mirrors LockToScope.
            LockToScope = !LockToScope;
            lockToScopeToolStripMenuItem.Checked = LockToScope;
        }
        /// <summary>
        /// After the east-west mirror flips, a repaint is requested through ImpendingPaint. It is
        /// set to 2 while DoingWork is set; otherwise it becomes -1, but only from the idle value
        /// 0, so a request already pending stays.
        /// </summary>
        private void swapEastWestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ReverseLeftRight = !ReverseLeftRight;
            swapEastWestToolStripMenuItem.Checked = ReverseLeftRight;
            try
            {
                if (DoingWork)
                {
                    ImpendingPaint = 2;
                }
                else
                {
                    if (ImpendingPaint == 0)
                    {
                        ImpendingPaint = -1;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Switches the chart back to live time. The pickers and the returned time are reset to
        /// now, the setter is hidden, and both sidereal times come from the telescope control. This
        /// item is checked and the static-time item unchecked, so the two act as a pair.
        /// </summary>
        private void useStaticTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A repaint is requested only if the chart was on static time, the case where the
            // shown time changes.
            if (UseStaticTime)
                MyInvalidate();
            DateTimeSetter.datePicker.Value = DateTimeSetter.timePicker.Value = DateTimeSetter.RetDateTime = DateTime.Now;
            DateTimeSetter.Visible = false;
            UseStaticTime = false;
            LScreenSiderealTime = ScreenSiderealTime = TelCon.LocalSiderealTime;
            useStaticTimeToolStripMenuItem.Checked = true;
            useStaticTimeToolStripMenuItem1.Checked = false;
        }
        /// <summary>
        /// Switches to static time by loading StaticTime into the pickers and showing the setter
        /// for editing; no repaint is requested here.
        /// </summary>
        private void useStaticTimeToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            UseStaticTime = true;
            DateTimeSetter.datePicker.Value = DateTimeSetter.timePicker.Value = DateTimeSetter.RetDateTime = StaticTime;
            DateTimeSetter.Visible = true;
            useStaticTimeToolStripMenuItem.Checked = false;
            useStaticTimeToolStripMenuItem1.Checked = true;
        }
        private void fieldOfViewSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FOVi.ShowDialog();
        }
        private void zoom1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The zoom items pass factors 1, 2, 5, 10, 20 and 35 to ZoomByButtons.
            ZoomByButtons(1f, true);
        }
        private void zoom2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomByButtons(2f, true);
        }
        private void zoom3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomByButtons(5f, true);
        }
        private void zoom4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomByButtons(10, true);
        }
        private void zoom5ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomByButtons(20f, true);
        }
        private void zoom6ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomByButtons(35f, true);
        }
        /// <summary>
        /// Asks for a new star magnitude limit, prefilled with the current one. Accepted values lie
        /// strictly between 0 and 20.9999 and are rounded to one decimal, so 7.46 becomes 7.5 and
        /// 20.99 becomes 21. On success the label changes and star and deep-sky data are marked for
        /// rebuilding.
        /// </summary>
        private void starsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            {
                var withBlock = Convert.ToString(MaxMagStar);
                var GS = MyUtil.GetString(withBlock, "Minimum Magnitude for Stars", TelCon.AllRed);
                // Text that Convert.ToSingle can't parse throws and is swallowed; that and an
                // out-of-range value both leave the limit unchanged without a message.
                try
                {
                    var tempF = Convert.ToSingle(GS);
                    if (tempF > 0.0f && tempF < 20.9999)
                    {
                        tempF = (float)Math.Round(tempF, 1);
                        MaxMagStar = tempF;
                        starsToolStripMenuItem.Text = MaxMagStar.ToString() + " Stars";
                        StarDataChanged = true;
                        DeepSkyDataChanged = true;
                        MyInvalidate();
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Runs the same flow for the deep-sky magnitude limit, with the same range and rounding.
        /// </summary>
        private void deepSkyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            {
                var withBlock = Convert.ToString(MaxMagDeepSky);
                var GS = MyUtil.GetString(withBlock, " Minimum Magnitude for Deep Sky Objects", TelCon.AllRed);
                try
                {
                    var tempF = Convert.ToSingle(GS);
                    if (tempF > 0.0f && tempF < 20.9999)
                    {
                        tempF = (float)Math.Round(tempF, 1);
                        MaxMagDeepSky = tempF;
                        deepSkyToolStripMenuItem.Text = MaxMagDeepSky.ToString() + " Deep Sky Objects";
                        StarDataChanged = true;
                        DeepSkyDataChanged = true;
                        MyInvalidate();
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Sets the minimum deep-sky size in arc minutes. Unlike the magnitude limits, 0 is
        /// accepted; the range runs from 0 up to but not including 100.
        /// </summary>
        private void deepSkyMinimumSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            {
                var withBlock = Convert.ToString(MinSizeDeepSky);
                var GS = MyUtil.GetString(withBlock, "Minimum Size for Deep Sky Objects", TelCon.AllRed);
                try
                {
                    var tempF = Convert.ToSingle(GS);
                    if (tempF >= 0.0f && tempF < 100.0f)
                    {
                        tempF = (float)Math.Round(tempF, 1);
                        MinSizeDeepSky = tempF;
                        deepSkyMinimumSizeToolStripMenuItem.Text = MinSizeDeepSky.ToString() + " Deep Sky Minimum Size (arc mins)";
                        StarDataChanged = true;
                        DeepSkyDataChanged = true;
                        MyInvalidate();
                    }
                }
                catch
                {
                }
            }
        }
        private void zoom1ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ZoomByButtons(1f, true);
        }
        private void zoomInToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomIn(true);
        }
        private void zoomOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomOut(true);
        }
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RefreshAll();
        }
        private void placeFOVIndicatorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only raises PlacingFOV; nothing is drawn here.
            PlacingFOV = true;
        }
        private void zoomPreviousToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomPrevious();
        }
        private void placeFOVIndicatorOnScopeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Puts the field-of-view indicator on the telescope position and repaints.
            FOVIndPlacedRA = ScopeRA;
            FOVIndPlacedDec = ScopeDE;
            MyInvalidate();
        }
        private void closeSkyViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Moves each comet linearly from the time its position was calculated to the chart's time,
        /// using rates per minute. For a comet calculated 2 hours before, RA grows by 120 * RARate. Only the *Cur
        /// fields change, and the base position stays as it was.
        /// </summary>
        private void UpdateCometsRADec()
        {
            if (CometsLoaded)
            {
                // CurrTime and JulDayOfCalc are Julian days, and the static time is used whenever
                // UseStaticTime is on.
                var CurrTime = UseStaticTime ? MyUtil.GetCurrentJulDay(StaticTime) : MyUtil.GetJulDayFromTime(DateTime.Now);
                for (var i = 0; i < NumOfComets; i++)
                {
                    // Multiplying the Julian-day difference by 1440 gives minutes; half a day
                    // gives 720 minutes.
                    var deltaMin = (CurrTime - CometArray[i].JulDayOfCalc) * 24.0d * 60.0d;
                    CometArray[i].RightAscCur = CometArray[i].RightAsc + deltaMin * CometArray[i].RARate;
                    CometArray[i].DeclinationCur = CometArray[i].Declination + deltaMin * CometArray[i].DecRate;
                }
            }
        }
        /// <summary>
        /// Reads the line at zero-based index LineNum from CometFileName, since the loop first
        /// discards LineNum lines; LineNum 0 reads the first line. The orbit is computed for the
        /// chart's time and site and copied into CometArray at WhichInCometArray. If the file has
        /// fewer lines, ReadLine returns null and that slot is left as it was.
        /// </summary>
        private void GetCometOrbitByLineNumber(int LineNum, int WhichInCometArray)
        {
            // LineNum is actual number of line up from file to be processed
            // WhichInCometArray is the index in comet array to put the result
            StreamReader sr = null;
            string OrbString = "";
            var StartTime = 0.0d;
            var E = new Orbits.ELEMENTS();
            try
            {
                var i = 0;
                sr = new StreamReader(CometFileName);
                for (i = 0; i < LineNum; i++) // skip up to line LineNum
                {
                    OrbString = sr.ReadLine();
                }
                OrbString = sr.ReadLine();
                if (OrbString is object)
                {
                    if (UseStaticTime)
                    {
                        StartTime = MyUtil.GetCurrentJulDay(StaticTime);
                    }
                    else
                    {
                        StartTime = MyUtil.GetJulDayFromTime(DateTime.Now);
                    }
                    if (OrbString is object)
                    {
                        // Site latitude and longitude are turned from degrees to radians (pi/180)
                        // before DoOrbit.
                        Orbits.Ephem.DoOrbit(OrbString, StartTime, cfg.SiteLatitude * 0.01745329251994, cfg.SiteLongitude * 0.01745329251994, cfg.SiteElevation, true, true, ref E);
                        CopyElemToArray(CometArray, WhichInCometArray, E);
                    }
                }
                sr.Close();
            }
            catch
            {
                // Any failure while reading or computing closes the reader and leaves the slot as
                // it was.
                if (sr is object)
                  sr.Close();
            }
        }

        /// <summary>
        /// Starts an asynchronous download of the comet list from cfg.URLToComets. Progress and
        /// completion arrive through DownloadCometsProgressChanged and DownloadCometCompleted,
        /// which update DownloadCometsMessage and CometMessageTimer. Each click creates a new
        /// client.
        /// </summary>
        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // download comet file with data from minorplanetcenter
                HTTPCometClient = new MyWebClient();
                HTTPCometClient.Timeout = CometTimeOutSecs * MaxStars;
                HTTPCometClient.DownloadDataCompleted += DownloadCometCompleted;
                HTTPCometClient.DownloadProgressChanged += DownloadCometsProgressChanged;

                string my_url = cfg.URLToComets;
                // The http address of that one host is rewritten to https only when the string
                // starts with it; other addresses pass through unchanged.
                if (my_url.IndexOf("http://www.minorplanetcenter.net") == 0)
                {
                    my_url = my_url.Replace("http://www.minorplanetcenter.net", "https://www.minorplanetcenter.net");
                }
                // Sets TLS 1.2 for the whole process, so it affects every later connection made
                // through ServicePointManager, not only this client.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                HTTPCometClient.DownloadDataAsync(new Uri(my_url));
                DownloadCometsMessage = "DownloadLoading\r\nCometsFrom INet";
                CometMessageTimer = DateTime.Now.Ticks;
            }
            catch (Exception ex)
            {
                // A failure while starting the download, such as a malformed address, is reported
                // in the on-screen message and a timed dialog.
                DownloadCometsMessage = "Download Comets\r\nFrom INet\r\nDidn't Work 1";
                MyUtil.OKWithTimer("Exception Getting Comets!  Mess=" + ex.Message, " comets ... ", 8, TelCon.AllRed);
                CometMessageTimer = DateTime.Now.Ticks;
            }
        }
        private void DownloadCometsProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            // Each progress event writes the percentage into the message and restamps the timer.
            int percent_complete = e.ProgressPercentage;
            CometMessageTimer = DateTime.Now.Ticks;
            DownloadCometsMessage = "DownloadLoading\r\nCometsFrom INet\r\n" + percent_complete.ToString() + "%";
        }
        /// <summary>
        /// Saves the downloaded comet data only if it passes a plain check: more than 10000 bytes
        /// and containing the ASCII text "LINEAR". found_at starts at -2, so shorter payloads fail.
        /// A good file replaces CometFileName, and LoadCometsFromFile then reads it.
        /// </summary>
        private void DownloadCometCompleted(object sender, System.Net.DownloadDataCompletedEventArgs e)
        {
            BinaryWriter file_stream = null;
            try
            {
                // Reading e.Result throws when the download failed or was cancelled, which lands
                // in the catch below.
                Byte[] bytes = (Byte[])e.Result;
                byte[] search_str = System.Text.Encoding.ASCII.GetBytes("LINEAR");
                int found_at = -2;
                if (bytes.Length > 10000)
                   found_at = MyUtil.SearchByteArray(bytes, search_str);
                if (found_at >= 0)
                {
                    // create a writer and open the file
                    FileStream fs = File.Open(CometFileName, FileMode.Create);
                    // The file was opened with FileMode.Create, so an existing comet file is
                    // truncated; closing the writer also closes that stream.
                    file_stream = new BinaryWriter(fs);
                    file_stream.Write(bytes);
                    file_stream.Close();
                    HTTPCometClient.Dispose();

                    DownloadCometsMessage = "Download Comets\r\nFrom INet\r\nComplete";
                    CometMessageTimer = DateTime.Now.Ticks;
                    LoadCometsFromFile();
                }
                else
                {
                    DownloadCometsMessage = "Download Comets\r\nFrom INet\r\nBadFile";
                    CometMessageTimer = DateTime.Now.Ticks;
                    MyUtil.OKWithTimer("Bad File while Getting Comets!!! ", "Invalid Comet File", 8, TelCon.AllRed);
                }
            }
            catch (Exception ex)
            {
                // The writer is closed only if the exception came after it was opened.
                if (file_stream is object)
                {
                    file_stream.Close();
                }

                DownloadCometsMessage = "Download Comets\r\nFrom INet\r\nDidn't Work 2";
                CometMessageTimer = DateTime.Now.Ticks;
                MyUtil.OKWithTimer("Exception while Getting Comets!!! Ex=" + ex.Message, "Exception while getting comets from internet", 8, TelCon.AllRed);
            }
        }

        private void loadAsteroidsFromToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles the asteroid download only through flags on AstClass. The first click sets
            // DoDownload; a click while DoDownload is still true sets CancelDownload and restores
            // the label. This handler starts no download itself.
            if (AstClass.DoDownload==false)
            {
                loadAsteroidsFromToolStripMenuItem.Text = "Downloading astorb.dat. Select to cancel Download.";
                AstClass.DoDownload = true;
            }
            else
            {
                AstClass.CancelDownload = true;
                loadAsteroidsFromToolStripMenuItem.Text = "Load Asteroids from Internet:  astorb.dat";
            }
        }
    }
}
