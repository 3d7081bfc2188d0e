// SkiWindow.cs
// Sky Chart and Telescope control program

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using TelControlns; 
using MyUtils;

using ConfigCntrl;



namespace Cymera
{
	// The SkyWindow form definition
	public partial class SkyWindow : System.Windows.Forms.Form
	{

        // Draw calibration point
        void DrawCalPoint(double Al, double Az, float Used, ref float xx, ref float yy, bool XYOnly)
		{
			// The position outputs start at 1 so that any early return (below the horizon, or no
			// graphics surface) still hands the caller a non-zero screen position.
			float x = 1;
			float y = 1;
			xx = (float) 1;
			yy = (float) 1; // outvalues on error

			// ignore stars below horizon
			if (Al < 0)
				return;

			// A local copy of ReverseLeftRight is taken so the XYOnly path can turn mirroring off
			// for this call without touching the shared setting.
			bool TmpLeftRight = ReverseLeftRight;
			try
			{
				// Make sure there is a graphics device

				if (SkyGraf != null)
				{
					Pen cp;

					// Draw star

					if (XYOnly == true)
					{
						// In XYOnly mode the Al and Az arguments are already pixel coordinates: Az
						// becomes y and Al becomes x, and no projection or screen offset is
						// applied. The Al < 0 test above still applies, so a negative x is
						// skipped.
						y = (float) Az;
						x = (float) Al;
						TmpLeftRight = false;
					}
					else
					{
						// The projection places the zenith at the chart centre and makes radius
						// grow in step with zenith distance (pi/2 minus altitude). Cos(Az) gives
						// the vertical part and -sin(Az) the horizontal part. Azimuth 0 lands at
						// the top and pi/2 at the right edge before mirroring. Example: SkyLen 800
						// (SkyLenDiv2 400), Al = pi/4, Az = 0 gives DistFromCenter = pi/4 and y =
						// -(0.5)*400 + 400 = 200, halfway between the top and the centre.
						double DistFromCenter = (float) Math.Cos(Az) * (1.570796326795 - Al);
						double AngleFromVert = (float) Math.Sin(-Az) * (1.570796326795 - Al);
						//
						y  = (float) DistFromCenter / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
						x = (float)  AngleFromVert  / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
						y += ScreenOffsetY;
						if (x == 0) x = 1;
						// Mirroring is done inside the 0..SkyLen chart space, before ScreenOffsetX
						// is added, so the offset always shifts the finished chart rather than
						// being reflected with it.
						if (TmpLeftRight) x = SkyLen - x;
						x += ScreenOffsetX;

	                }

					// determine color

					if (Used < 0)
						cp = PenCalPointNotUsed; // don't use for calculation
					else
						cp = PenCalPointUsed; // use for calculation

					// draw cal point
					SkyGraf.DrawEllipse(cp, x - 4, y - 4, 8, 8);
					// The vertical and horizontal strokes together with the 8-pixel circle make a
					// crosshair centred on the point. A negative Used selects the not-used pen;
					// zero or more selects the used pen.
					SkyGraf.DrawLine(cp, x, y - 4, x, y + 4);
					SkyGraf.DrawLine(cp, x - 4, y, x + 4, y);
				}
			}
			catch
			{
				if (xx == 0)
					xx = (float) 1;
				if (yy == 0)
					yy = (float) 1;
			}

			// Whatever happened in the try block, the caller receives the computed x and y. These
			// are the initial 1,1 if SkyGraf was null.
			xx = x;
			yy = y;

		}

		// Draw Star symbol on screen

		void DrawStar (double Al, double Az, double Magnitude, string Color, ref float xx, ref float yy)
		{
 			// Stars use the same zenith-centred projection as DrawCalPoint, but there is no XYOnly
 			// mode, and mirroring always follows ReverseLeftRight.
 			float x = 1;
			float y = 1;
			xx = (float) 1;
			yy = (float) 1; // outvalues on error

			// ignore stars below horizon
			if (Al < 0)
				return;

			try
			{
				// Make sure there is a graphics device

				if (SkyGraf != null)
				{
					// Draw star

					double DistFromCenter = (float) Math.Cos(Az) * (1.570796326795 - Al);
					double AngleFromVert = (float) Math.Sin(-Az) * (1.570796326795 - Al);
					//
					y  = (float) DistFromCenter / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					x = (float) AngleFromVert / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					y += ScreenOffsetY;
					if (ReverseLeftRight) x = SkyLen - x;
					x += ScreenOffsetX;

					// don't let x be zero due to superimpose settings
					if (x == 0) x = 1;

					// determine magnitude

					float TmpLimit;
					// The effective magnitude limit is the fainter-cutoff of the two settings,
					// taking whichever number is smaller. Example: a screen limit of 6.5 and a
					// MaxMagStar of 5.0 means only stars of magnitude 5.0 or brighter are drawn.
					if (ScreenStarMagLimit < MaxMagStar)
						TmpLimit = ScreenStarMagLimit;
					else
						TmpLimit = MaxMagStar;
					// A star is drawn and counted only if it passes the magnitude limit and its
					// offset position lies inside the form width and the height above the menu.
					// NoOfStars therefore counts stars actually drawn in this pass, not stars that
					// were projected.
					if (Magnitude <= TmpLimit && x >= 0 && x <= (float) Width && y >= 0  && y <= (float) Height - MenuHeight )
					{
						NoOfStars ++;
						// The bitmap index is twice the magnitude, rounded and clamped to 0..29,
						// so each StarMag array must hold at least 30 entries. Example: magnitude
						// 3.2 gives 6.4, which rounds to index 6. Magnitude -1.5 gives -3, which
						// is clamped to 0, and magnitude 16 is clamped to 29.
						int j = (int) Math.Round((Magnitude * 2));
						if (j > 29) j = 29;
						if (j < 0) j = 0;

						// determine star color (B-V)
						if (Color == "O")
							DrawStarImage(SkyGraf, StarMagO[j], x, y); // default to white
						else if (Color == "B")
							DrawStarImage(SkyGraf, StarMagO[j], x, y); // default to white if no data
						else if (Color == "A")
							DrawStarImage(SkyGraf, StarMagA[j], x, y);	// blue/white
						else if (Color == "F")
                            DrawStarImage(SkyGraf, StarMagF[j], x, y); // yellow/white
                        else if (Color == "G")
                            DrawStarImage(SkyGraf, StarMagG[j], x, y); // yellow/white
                        else if (Color == "K")
							DrawStarImage(SkyGraf, StarMagK[j], x, y); // orange
						else if (Color == "M" || Color == "C" || Color == "R" || Color == "N")
                            DrawStarImage(SkyGraf, StarMagM[j], x, y); // red
                        else DrawStarImage(SkyGraf, StarMagG[j], x, y); // default if no data
					}
				}
			}
			catch
			{
				if (xx == 0)
					xx = (float) 1;
				if (yy == 0)
					yy = (float) 1;
			}

			xx = x;
			yy = y;

		}

		// Method for drawing images
		void DrawStarImage (Graphics g, Image i, float x, float y)
		{
			if (i == null)
				return;

			// adjust x and y
			float Adjust = i.Width / 2;

			// The image is shifted by half its width on both axes so its centre sits on x,y. The
			// half is integer division, so a 9-pixel image is shifted by 4. The same width is used
			// for the vertical shift, so centring is exact only for square images.
			g.DrawImage( i, x - Adjust, y - Adjust); 
		}

		// Draw DeepSky Objects
		void DrawGalaxy (double Al, double Az, double Magnitude,
						 float Size1, float Size2, float Angle,
						ref float xx, ref float yy, bool XYOnly)
		{
			// Objects below the horizon and objects whose Size1 is below MinSizeDeepSky return
			// before anything is drawn, and the caller then gets 1,1 back.
			float Size;
			float x = 1;
			float y = 1;
			float MinGSize = 8;
			Size = MinGSize;
			float Size2LowLim = 4;
			float Size2Calc = Size2LowLim;
			xx = (float) 1;
			yy = (float) 1; // outvalues on error

			// ignore stars below horizon
			if (Al < 0)
				return;

			if (Size1 < MinSizeDeepSky)
				return; // size below lim

			try
			{

				// Make sure there is a graphics device

				if (SkyGraf != null)
				{
					// In XYOnly mode Al and Az are used directly as pixel x and y, and a fixed 8
					// by 4 ellipse is drawn. Size data, angle and ReverseLeftRight are all
					// ignored.
					if (XYOnly == true)
					{
						y = (float) Az;
						x = (float) Al;
						SkyGraf.DrawEllipse(PenGalaxyColor, x - Size/2, y - Size2LowLim / 2,
							Size, Size2LowLim); // draw image 
						xx = x;
						yy = y;
						return;
					}

					double DistFromCenter = (float) Math.Cos(Az) * (1.570796326795 - Al);
					double AngleFromVert = (float) Math.Sin(-Az) * (1.570796326795 - Al);
					//
					y  = (float) DistFromCenter / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					x = (float) AngleFromVert / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					y += ScreenOffsetY;
					if (ReverseLeftRight) x = SkyLen - x;
					x += ScreenOffsetX;
					// The outputs are set before any drawing, so the caller gets the projected
					// position even if a later draw call throws.
					xx = x;
					yy = y;

					// draw image

					if (Size1 * 0.00029088820866572 / 3.14159265359 * SkyLen > MinGSize)
					{
						// This branch runs only when the scaled size is larger than MinGSize (8
						// pixels). Dividing by pi turns an angle in radians into a fraction of
						// SkyLen, because the projection spreads pi radians across SkyLen. The
						// centre pixel is set first so the object's position stays marked inside
						// the outline.
						int k = (int) Math.Round(x); // work with pixels
						int l = (int) Math.Round(y);
						MyUtil.MySetPixel (SkyGraf, PenGalaxyColor, k ,
							l ); // draw point
						// Example: Size1 = 120 and SkyLen = 800 gives 120 * 0.00029088822 /
						// 3.1415927 * 800, about 8.9 pixels, which just exceeds 8. With Size1 =
						// 100 the size is about 7.4, so the object falls through to the fixed
						// small ellipse.
						Size = Size1 * 0.00029088822F / 3.1415927F * SkyLen;
						// When no second dimension is given (Size2 zero or negative), the ellipse
						// becomes a circle of the major size.
						if (Size2 > 0)
							Size2Calc = Size2 * 0.00029088822F / 3.1415927F * SkyLen;
						else
							Size2Calc = Size;
						// The translate and rotate are wrapped in a container so the transform
						// ends at EndContainer and does not carry over to later drawing on
						// SkyGraf. Angle is taken as degrees, as RotateTransform expects, and the
						// ellipse is drawn centred on the new origin.
						GraphicsContainer MyState = SkyGraf.BeginContainer();
						SkyGraf.TranslateTransform( x, y );
						SkyGraf.RotateTransform(Angle);
						SkyGraf.DrawEllipse(PenGalaxyColor, Size / -2, Size2Calc / -2,
											Size, Size2Calc);
						SkyGraf.EndContainer(MyState);
						return;
					}
					else
						Size = MinGSize; // small object
					// Objects too small to scale get a fixed, unrotated 8 by 4 ellipse centred on
					// the point.
					SkyGraf.DrawEllipse(PenGalaxyColor, x - Size/2, y - Size2LowLim / 2,
						Size, Size2LowLim); // draw image 
				}
			}
			catch
			{
				if (xx == 0)
					xx = (float) 1;
				if (yy == 0)
					yy = (float) 1;
			}

		}

		// Draw DeepSky Objects
		void DrawOpenCluster (double Al, double Az, double Magnitude,
						   float Size1, float Size2, float Angle,
						   ref float xx, ref float yy, bool XYOnly)
		{
			// Works the same way as DrawGalaxy, but the minimum symbol is a 6 by 6 circle and it
			// uses the open-cluster pen.
			float Size;
			float x = 1;
			float y = 1;
			float MinGSize = 6;
			Size = MinGSize;
			float Size2LowLim = MinGSize;
			float Size2Calc = Size2LowLim;
			xx = (float) 1;
			yy = (float) 1; // outvalues on error

			// ignore stars below horizon
			if (Al < 0)
				return;

			if (Size1 < MinSizeDeepSky)
				return; // size below lim

			try
			{
				// Make sure there is a graphics device

				if (SkyGraf != null)
				{
					// In XYOnly mode the raw pixel coordinates get only the fixed 6-pixel circle.
					if (XYOnly == true)
					{
						y = (float) Az;
						x = (float) Al;
						SkyGraf.DrawEllipse(PenOpenClusterColor, x - Size/2, y - Size2LowLim / 2,
							Size, Size2LowLim); // draw image 
						xx = x;
						yy = y;
						return;
					}

					// caluclate point

					double DistFromCenter = (float) Math.Cos(Az) * (1.570796326795 - Al);
					double AngleFromVert = (float) Math.Sin(-Az) * (1.570796326795 - Al);
					//
					y  = (float) DistFromCenter / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					x  = (float) AngleFromVert  / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					y += ScreenOffsetY;
					if (ReverseLeftRight) x = SkyLen - x;
					x += ScreenOffsetX;
					xx = x;
					yy = y;

					// draw image

					if (Size1 * 0.00029088820866572 / 3.14159265359 * SkyLen > MinGSize)
					{
						int k = (int) Math.Round(x); // work with pixels
						int l = (int) Math.Round(y);
						MyUtil.MySetPixel (SkyGraf, PenOpenClusterColor, k ,
							l ); // draw point
						// The scale factor is the same as for galaxies. Here the threshold is 6
						// pixels, so Size1 = 90 at SkyLen 800 (about 6.7 pixels) is drawn at its
						// true size and rotated.
						Size = Size1 * 0.00029088822F / 3.1415927F * SkyLen;
						if (Size2 > 0)
							Size2Calc = Size2 * 0.00029088822F / 3.1415927F * SkyLen;
						else
							Size2Calc = Size;
						GraphicsContainer MyState = SkyGraf.BeginContainer();
						SkyGraf.TranslateTransform( x, y );
						SkyGraf.RotateTransform(Angle);
						SkyGraf.DrawEllipse(PenOpenClusterColor, Size / -2, Size2Calc / -2,
											Size, Size2Calc);
						SkyGraf.EndContainer(MyState);
						return;
					}
					else
						Size = MinGSize; // small object
					SkyGraf.DrawEllipse(PenOpenClusterColor, x - Size/2, y - Size2LowLim / 2,
						Size, Size2LowLim); // draw image 
				}
			}
			catch
			{
				if (xx == 0)
					xx = (float) 1;
				if (yy == 0)
					yy = (float) 1;
			}
		}

		

		// Draw DeepSky Objects
		void DrawNebula (double Al, double Az, double Magnitude,
						 float Size1, float Size2, float Angle,
						 ref float xx, ref float yy, bool XYOnly)
		{
			// Follows the same flow as DrawGalaxy but draws rectangles. The fixed symbol is 6 by
			// 6, and larger objects get a rotated rectangle of their scaled size.
			float Size;
			float x = 1;
			float y = 1;
			// make bigger objects graph proper size, make smaller objects a minimum size
			float MinNSize = 6;
			Size = MinNSize;
			float Size2LowLim = MinNSize;
			float Size2Calc = Size2LowLim;
			xx = (float) 1;
			yy = (float) 1; // outvalues on error

			// ignore stars below horizon
			if (Al < 0)
				return;

			if (Size1 < MinSizeDeepSky)
				return; // size below lim

			try
			{
				// Make sure there is a graphics device

				if (SkyGraf != null)
				{
					// The XYOnly path draws the fixed 6-pixel square at the raw Al/Az pixel
					// position.
					if (XYOnly == true)
					{
						y = (float) Az;
						x = (float) Al;
						SkyGraf.DrawRectangle(PenNebulaColor, x - Size/2, y - Size2LowLim / 2,
							Size, Size2LowLim); // draw image 
						xx = x;
						yy = y;
						return;
					}

					double DistFromCenter = (float) Math.Cos(Az) * (1.570796326795 - Al);
					double AngleFromVert = (float) Math.Sin(-Az) * (1.570796326795 - Al);
					//
					y  = (float) DistFromCenter / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					x = (float) AngleFromVert / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					y += ScreenOffsetY;
					if (ReverseLeftRight) x = SkyLen - x;
					x += ScreenOffsetX;
					xx = x;
					yy = y;

					// draw image

					if (Size1 * 0.00029088820866572 / 3.14159265359 * SkyLen > MinNSize)
					{
						int k = (int) Math.Round(x); // work with pixels
						int l = (int) Math.Round(y);
						MyUtil.MySetPixel (SkyGraf, PenNebulaColor, k ,
							l ); // draw point
                        Size = Size1 * 0.00029088822F / 3.1415927F * SkyLen;
                        if (Size2 > 0)
                            Size2Calc = Size2 * 0.00029088822F / 3.1415927F * SkyLen;
                        else
                            Size2Calc = Size;
                        GraphicsContainer MyState = SkyGraf.BeginContainer();
						SkyGraf.TranslateTransform( x, y );
						SkyGraf.RotateTransform(Angle);
						// The rectangle is centred on the translated origin, so the rotation turns
						// it about the object's position.
						SkyGraf.DrawRectangle(PenNebulaColor, Size / -2, Size2Calc / -2,
											Size, Size2Calc);
						SkyGraf.EndContainer(MyState);
						return;
					}
					else
						Size = MinNSize; // small object
					SkyGraf.DrawRectangle(PenNebulaColor, x - Size/2, y - Size2LowLim / 2,
						Size, Size2LowLim); // draw image 
				}
			}
			catch
			{
				if (xx == 0)
					xx = (float) 1;
				if (yy == 0)
					yy = (float) 1;
			}

		}

		/// <summary>
		/// Planetary nebulae always get a fixed marker: an X with arms reaching 4 pixels along each
		/// diagonal axis plus a 5-pixel circle. A rotated scaled ellipse is added when the object
		/// is larger than 5 pixels. Unlike the other deep-sky methods, the large case adds to the
		/// marker instead of replacing it.
		/// </summary>
		void DrawPlanNebula (double Al, double Az, double Magnitude,
						   float Size1, float Size2, float Angle,
						   ref float xx, ref float yy, bool XYOnly)
		{
			float Size; // for drawing ellipse
			float x = 1;
			float y = 1;
			// make bigger objects graph proper size, make smaller objects a minimum size
			float MinNSize = 4;
			// MinSizeAdjustment starts as the fixed 5-pixel circle size and serves as the
			// threshold. It is then reused to hold the scaled major size.
			float MinSizeAdjustment = (float) 5;
			Size = MinSizeAdjustment;
			float Size2LowLim = Size;
			float Size2Calc = Size2LowLim;
			xx = (float) 1;
			yy = (float) 1; // outvalues on error

			// ignore stars below horizon
			if (Al < 0)
				return;

			if (Size1 < MinSizeDeepSky)
				return; // size below lim

			try
			{
				// Make sure there is a graphics device

				if (SkyGraf != null)
				{
					// In XYOnly mode only the fixed X and circle are drawn at the raw pixel
					// position, with no scaling.
					if (XYOnly == true)
					{
						y = (float) Az;
						x = (float) Al;
						// draw X
						SkyGraf.DrawLine(PenPlanNebulaColor, x - MinNSize, y - MinNSize,
							 x + MinNSize, y + MinNSize);
						SkyGraf.DrawLine(PenPlanNebulaColor, x + MinNSize, y - MinNSize,
							 x - MinNSize, y + MinNSize);
						// draw circle
						SkyGraf.DrawEllipse(PenPlanNebulaColor, x - MinSizeAdjustment / 2,
							y - Size2LowLim / 2, Size, Size2LowLim); 
						xx = x;
						yy = y;
						return;
					}

					double DistFromCenter = (float) Math.Cos(Az) * (1.570796326795 - Al);
					double AngleFromVert = (float) Math.Sin(-Az) * (1.570796326795 - Al);
					//
					y  = (float) DistFromCenter / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					x  = (float) AngleFromVert  / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					y += ScreenOffsetY;
					if (ReverseLeftRight) x = SkyLen - x;
					x += ScreenOffsetX;
					xx = x;
					yy = y;

					// draw X

					SkyGraf.DrawLine(PenPlanNebulaColor, x - MinNSize, y - MinNSize,
							x + MinNSize, y + MinNSize);
					// The second diagonal completes the X. Both strokes run from -4 to +4 pixels
					// around the centre.
					SkyGraf.DrawLine(PenPlanNebulaColor, x + MinNSize, y - MinNSize,
						x - MinNSize, y + MinNSize);

					// draw circle
					SkyGraf.DrawEllipse(PenPlanNebulaColor, x - MinSizeAdjustment / 2,
						y - Size2LowLim / 2, MinSizeAdjustment, Size2LowLim); 

					// draw image

					if (Size1 * 0.00029088820866572 / 3.14159265359 * SkyLen > MinSizeAdjustment)
					{
						// Example: Size1 = 60 at SkyLen 800 gives about 4.4 pixels, which does not
						// exceed 5, so only the fixed marker shows. Size1 = 120 gives about 8.9,
						// so an ellipse is added around the marker.
						MinSizeAdjustment = Size1 * 0.00029088822F / 3.1415927F * SkyLen;
						if (Size2 > 0)
							Size2Calc = Size2 * 0.00029088822F / 3.1415927F * SkyLen;
						else
							Size2Calc = MinSizeAdjustment;
						GraphicsContainer MyState = SkyGraf.BeginContainer();
						SkyGraf.TranslateTransform( x, y );
						SkyGraf.RotateTransform(Angle);
						SkyGraf.DrawEllipse(PenPlanNebulaColor, MinSizeAdjustment / -2, Size2Calc / -2,
							MinSizeAdjustment, Size2Calc);
						SkyGraf.EndContainer(MyState);
					}
				}
			}
			catch
			{
				if (xx == 0)
					xx = (float) 1;
				if (yy == 0)
					yy = (float) 1;
			}
		}

		/// <summary>
		/// Globular clusters get a nine-pixel star pattern (the centre, four points 3 pixels out on
		/// the axes, and four diagonal neighbours) inside a 6-pixel circle. A larger circle is
		/// added when the scaled size exceeds 6. Size2 and Angle are not used, because the outline
		/// is always round.
		/// </summary>
		void DrawGlobularCluster (double Al, double Az, double Magnitude,
						   float Size1, float Size2, float Angle,
						   ref float xx, ref float yy, bool XYOnly)
		{
			float Size;
			float x = 1;
			float y = 1;
            int xint = 1;
            int yint = 1;
            xx = (float) 1;
			yy = (float) 1; // outvalues on error
			float MinGCSize = 6;
			Size = MinGCSize;

			// ignore stars below horizon
			if (Al < 0)
				return;

			if (Size1 < MinSizeDeepSky)
				return; // size below lim

			try
			{
				// Make sure there is a graphics device

				if (SkyGraf != null)
				{
					double DistFromCenter = (float) Math.Cos(Az) * (1.570796326795 - Al);
					double AngleFromVert = (float) Math.Sin(-Az) * (1.570796326795 - Al);
					//
					y  = (float) DistFromCenter / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					x = (float) AngleFromVert / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					y += ScreenOffsetY;
					if (ReverseLeftRight) x = SkyLen - x;
					x += ScreenOffsetX;
					xx = x;
					yy = y;

					// The projected position is already stored in xx/yy at this point. The XYOnly
					// branch then replaces x,y with the raw Al/Az pixels and overwrites xx/yy with
					// the rounded integers.
					if (XYOnly == true)
					{
						y = (float) Az;
						x = (float) Al;
                        xint = (int)Math.Round(x); // work with pixels
                        yint = (int)Math.Round(y);
                        MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint, yint); // center
                        MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint + 3, yint);
                        MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint - 3, yint);
                        MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint, yint + 3);
                        MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint, yint - 3);
                        MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint + 1, yint + 1);
                        MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint + 1, yint - 1);
                        MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint - 1, yint + 1);
                        MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint - 1, yint - 1);
                        SkyGraf.DrawEllipse(PenGlobClusterColor, x - Size/2, y - Size/2,
							Size, Size); // draw image 
						xx = xint;
						yy = yint;
						return;
					}

					// draw image

					xint = (int)Math.Round(x); // work with pixels
					yint = (int)Math.Round(y);
					// The pixel pattern uses rounded integer coordinates, while the circles use
					// the unrounded floats, so the two can differ by up to half a pixel.
					MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint, yint); // center
					MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint + 3, yint);
					MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint - 3, yint);
					MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint, yint + 3);
					MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint, yint - 3);
					MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint + 1, yint + 1);
					MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint + 1, yint - 1);
					MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint - 1, yint + 1);
					MyUtil.MySetPixel(SkyGraf, PenGlobClusterColor, xint - 1, yint - 1);
					// The fixed 6-pixel circle is always drawn, so small clusters keep a visible
					// outline.
					SkyGraf.DrawEllipse(PenGlobClusterColor, x - MinGCSize / 2, y - MinGCSize/2,
						MinGCSize, MinGCSize); // draw image 
					if (Size1 * 0.00029088820866572 / 3.14159265359 * SkyLen > MinGCSize)
					{
						// The scaled circle is drawn concentric with the fixed one. Example: Size1
						// = 120 at SkyLen 800 gives a circle of about 8.9 pixels around the
						// 6-pixel one.
						Size = Size1 * 0.00029088822F / 3.1415927F * SkyLen;

						SkyGraf.DrawEllipse(PenGlobClusterColor, x - Size/2, y - Size/2,
							Size, Size);
					}
				}
			}
			catch
			{
				if (xx == 0)
					xx = (float) 1;
				if (yy == 0)
					yy = (float) 1;
			}

		}

		// Draw Deep Sky Objects

		void DrawComet (double Al, double Az, double Magnitude,
			ref float xx, ref float yy)
		{
			// There is no reset of xx/yy here, so if the comet is below the horizon or SkyGraf is
			// null, the caller's values stay unchanged. Size limits do not apply.
			float x = 1;
			float y = 1;
			float Comet = (float) 4;
			float d = 2.1F;
			float CometLength = 8;

			// ignore stars below horizon
			if (Al < 0)
				return;

			try
			{
				// Make sure there is a graphics device

				if (SkyGraf != null)
				{
					double DistFromCenter = (float) Math.Cos(Az) * (1.570796326795 - Al);
					double AngleFromVert = (float) Math.Sin(-Az) * (1.570796326795 - Al);
					//
					y  = (float) DistFromCenter / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					x = (float) AngleFromVert / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					y += ScreenOffsetY;
					if (ReverseLeftRight) x = SkyLen - x;
					x += ScreenOffsetX;
					xx = x;
					yy = y;

					// draw image

					SkyGraf.DrawLine(PenCometColor, x, y, x +
						CometLength, y - d);
					// Two 8-pixel strokes spread 2.1 pixels above and below form a tail pointing
					// screen-right from the head. The direction is fixed in screen space and does
					// not depend on the sky position.
					SkyGraf.DrawLine(PenCometColor, x, y, x +
						CometLength, y + d);
					// draw point
					SkyGraf.FillEllipse(new SolidBrush(PenCometColor.Color), x - Comet / 2, y - Comet / 2,
						Comet, Comet); // draw image 
				}
			}
			catch
			{
				if (xx == 0)
					xx = (float) 1;
				if (yy == 0)
					yy = (float) 1;
			}
		}

		// Draw Deep Sky Objects

		void DrawAsteroid (double Al, double Az, double Magnitude,
			ref float xx, ref float yy)
		{
			// The asteroid is drawn as a filled 4-pixel dot at the projected position, using the
			// asteroid pen's colour. As with comets, xx/yy are left untouched on early return.
			float x = 1;
			float y = 1;
			float Asteroid = (float) 4;

			// ignore stars below horizon
			if (Al < 0)
				return;

			try
			{
				// Make sure there is a graphics device

				if (SkyGraf != null)
				{
					double DistFromCenter = (float) Math.Cos(Az) * (1.570796326795 - Al);
					double AngleFromVert = (float) Math.Sin(-Az) * (1.570796326795 - Al);
					//
					y  = (float) DistFromCenter / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					x = (float) AngleFromVert / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					y += ScreenOffsetY;
					if (ReverseLeftRight) x = SkyLen - x;
					x += ScreenOffsetX;
					xx = x;
					yy = y;

					// draw point
					SkyGraf.FillEllipse(new SolidBrush(PenAsteroidColor.Color), x - Asteroid / 2, y - Asteroid / 2,
						Asteroid, Asteroid); // draw image 
				}
			}
			catch
			{
				if (xx == 0)
					xx = (float) 1;
				if (yy == 0)
					yy = (float) 1;
			}
		}

		// Draw Deep Sky Objects

		void DrawOtherObject (double Al, double Az, double Magnitude,
							float Size1, float Size2, float Angle,
							ref float xx, ref float yy, bool XYOnly)
		{
			// Unclassified objects always get an X with arms of 4 pixels. A rotated rectangle of
			// the scaled size is added only when it exceeds 4 pixels, and small objects show the X
			// alone.
			float Size;
			float x = 1;
			float y = 1;
			float MinGCSize = 4;
			Size = MinGCSize;
			float Size2LowLim = MinGCSize;
			float Size2Calc = Size2LowLim;
			xx = (float) 1;
			yy = (float) 1; // outvalues on error

			// ignore stars below horizon
			if (Al < 0)
				return;

			if (Size1 < MinSizeDeepSky)
				return; // size below lim

			try
			{
				// Make sure there is a graphics device

				if (SkyGraf != null)
				{
					if (XYOnly == true)
					{
						y = (float) Az;
						x = (float) Al;
						// draw X
						SkyGraf.DrawLine(PenUnknownObjColor, x - MinGCSize, y - MinGCSize,
							 x + MinGCSize, y + MinGCSize);
						SkyGraf.DrawLine(PenUnknownObjColor, x + MinGCSize, y - MinGCSize,
							x - MinGCSize, y + MinGCSize);
						xx = x;
						yy = y;
						return;
					}

					double DistFromCenter = (float) Math.Cos(Az) * (1.570796326795 - Al);
					double AngleFromVert = (float) Math.Sin(-Az) * (1.570796326795 - Al);
					//
					y  = (float) DistFromCenter / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					x = (float) AngleFromVert / - ((float) Math.PI / 2) * SkyLenDiv2 + SkyLenDiv2; // math for left right
					y += ScreenOffsetY;
					if (ReverseLeftRight) x = SkyLen - x;
					x += ScreenOffsetX;
					xx = x;
					yy = y;

					// draw X
					SkyGraf.DrawLine(PenUnknownObjColor, x - MinGCSize, y - MinGCSize,
						x + MinGCSize, y + MinGCSize);
					// The X is drawn before the size test, so it stays visible inside any
					// rectangle added below.
					SkyGraf.DrawLine(PenUnknownObjColor, x + MinGCSize, y - MinGCSize,
						x - MinGCSize, y + MinGCSize);

					// draw image

					if (Size1 * 0.00029088820866572 / 3.14159265359 * SkyLen > MinGCSize)
					{
						// The size scale is the same as for the other deep-sky methods. When Size2
						// is zero or negative, the rectangle becomes a square.
						Size = Size1 * 0.00029088822F / 3.1415927F * SkyLen;
						if (Size2 > 0)
							Size2Calc = Size2 * 0.00029088822F / 3.1415927F * SkyLen;
						else
							Size2Calc = Size;
						GraphicsContainer MyState = SkyGraf.BeginContainer();
						SkyGraf.TranslateTransform( x, y );
						SkyGraf.RotateTransform(Angle);
						SkyGraf.DrawRectangle(PenUnknownObjColor, Size / -2, Size2Calc / -2,
							Size, Size2Calc);
						SkyGraf.EndContainer(MyState);
						return;
					}
				}
			}
			catch
			{
				if (xx == 0)
					xx = (float) 1;
				if (yy == 0)
					yy = (float) 1;
			}
		}

		// Draw Ecliptic

		private void DrawEcliptic()
		{
			// draw array if caculated

			if (DoneWithEcliptic)
			{
				// Both Coordinates objects are reused as scratch output for every segment, so only
				// their values right after each RaDec2AltAz call matter.
				TelControlns.Coordinates MyCoords = new Coordinates(); // work pad
				TelControlns.Coordinates MyCoords1 = new Coordinates();
				// Segment j joins point j to point j+1, so EclipticArray must hold
				// EclipticSegments + 1 rows. Column 0 is turned into an hour angle through
				// GetHourAngle, and column 1 is passed as declination.
				for (int j = 0; j < EclipticSegments; j ++)
				{
					// Site latitude is stored in degrees and converted to radians for the
					// conversion. The resulting altitude/azimuth pair is then passed to
					// DrawAltAzLine.
					TelCon.RaDec2AltAz(GetHourAngle(EclipticArray[j, 0]), 
						EclipticArray[j, 1], 
						cfg.SiteLatitude * 0.01745329251994, 
						MyCoords);

					TelCon.RaDec2AltAz(GetHourAngle(EclipticArray[j + 1, 0]), 
						EclipticArray[j + 1, 1], 
						cfg.SiteLatitude * 0.01745329251994, 
						MyCoords1);

					DrawAltAzLine (PenEcliptic, MyCoords.DecAlt, MyCoords.HrAz,  
							MyCoords1.DecAlt, MyCoords1.HrAz); 
				}
			}
		}

		// Draw Declination lines
		private void DrawDeclinationline (double Dec)
		{
			// Dec is compared against 0.001745329251994 (0.1 degree in radians), so it is expected
			// in radians.
			TelControlns.Coordinates MyCoords = new Coordinates(); // work pad
			TelControlns.Coordinates MyCoords1 = new Coordinates();
			// Each 5-degree step draws only DecDiv degrees: 3 degrees drawn and 2 left blank gives
			// a dashed line. Within 0.1 degree of the equator, DecDiv is 5, so the steps join into
			// a solid line.
			double DecDiv = 3;
			if (Math.Abs(Dec) <= 0.001745329251994)
				DecDiv = 5;
			// The loop angle goes straight in as the first argument to RaDec2AltAz without passing
			// through GetHourAngle. Because the circle is traced over the full 0 to 355 degrees,
			// the starting point does not change the drawn line.
			for (double i = 0; i < 360; i += 5)
			{
				TelCon.RaDec2AltAz(i * 0.01745329251994, 
					Dec, 
					cfg.SiteLatitude * 0.01745329251994, 
					MyCoords);

				TelCon.RaDec2AltAz((i + DecDiv) * 0.01745329251994, 
					Dec,
					cfg.SiteLatitude * 0.01745329251994, 
					MyCoords1);

				// The equator pen is used only when Dec is exactly zero. Values that are merely
				// near zero get the solid spacing but the ordinary grid pen.
				if (Dec == 0) // equator
					DrawAltAzLine (PenEquator, MyCoords.DecAlt, MyCoords.HrAz,  
						MyCoords1.DecAlt, MyCoords1.HrAz); 
				else

					DrawAltAzLine (PenGridLines, MyCoords.DecAlt, MyCoords.HrAz,  
						MyCoords1.DecAlt, MyCoords1.HrAz); 
	
			}
		}

		// Draw Right Ascension Lines

		private void DrawRightAscensionline (double RA, Pen p)
		{
			// The line runs from declination -90 to 85 degrees in 5-degree steps at a fixed hour
			// angle. The last segment ends at 88 degrees, or at 90 when RA is within 0.1 degree of
			// zero.
			TelControlns.Coordinates MyCoords = new Coordinates(); // work pad
			TelControlns.Coordinates MyCoords1 = new Coordinates();
			double DecDiv = 3;
			if (Math.Abs(RA) <= 0.001745329251994)
				DecDiv = 5;
			// RA is converted to an hour angle once, before the loop, since every segment of the
			// line shares it.
			RA = GetHourAngle(RA);
			for (double i = -90; i < 90; i += 5)
			{
				TelCon.RaDec2AltAz(RA, 
					i * 0.01745329251994,  
					cfg.SiteLatitude * 0.01745329251994, 
					MyCoords);

				TelCon.RaDec2AltAz(RA, 
					(i + DecDiv) * 0.01745329251994, 
					cfg.SiteLatitude * 0.01745329251994, 
					MyCoords1);
				
				DrawAltAzLine (p, MyCoords.DecAlt, MyCoords.HrAz,  
					MyCoords1.DecAlt, MyCoords1.HrAz); 
			}
		}

		/// <summary>
		/// The loop angle (0 to 175 degrees) goes in the slot where the other callers pass
		/// altitude, and the parameter goes in the slot where they pass azimuth. The traced line
		/// therefore keeps the second value fixed while the first sweeps. The dash logic matches
		/// DrawDeclinationline.
		/// </summary>
		private void DrawAltitudeline (double Altitude)
		{
			double DecDiv = 3;
			if (Math.Abs(Altitude) <= 0.001745329251994)
				DecDiv = 5;
			for (double i = 0; i < 180; i += 5)
			{
				// Each segment covers DecDiv degrees out of every 5, so the line is dashed unless
				// the parameter is within 0.1 degree of zero.
				DrawAltAzLine (PenGridLines, i * 0.01745329251994, 
					Altitude, 
					(i + DecDiv) * 0.01745329251994, 
					Altitude); 
			}
		}

		/// <summary>
		/// This mirrors DrawAltitudeline with the slots swapped. The parameter fills the first
		/// (altitude) slot, and the loop angle sweeps the second from -180 to 175 degrees, which
		/// traces a full circle.
		/// </summary>
		private void DrawAzimuthline (double Azimuth)
		{
			double DecDiv = 3;
			if (Math.Abs(Azimuth) <= 0.001745329251994)
				DecDiv = 5;
			for (double i = -180; i < 180; i += 5)
			{
				// The dashed/solid rule is the same: 3 degrees of every 5 are drawn, or all 5 when
				// the parameter is within 0.1 degree of zero.
				DrawAltAzLine (PenGridLines, Azimuth, 
					i * 0.01745329251994, 
					Azimuth, 
					(i + DecDiv) * 0.01745329251994); 
			}
		}

		/// <summary>
		/// The pole's vertical position comes from the projection: at azimuth 0 a point at altitude
		/// equal to the latitude lands at SkyLen * latitude / 180 from the top. Example: latitude
		/// 40 and SkyLen 800 give 177.8 pixels down. The cross is drawn at the horizontal centre
		/// with arms of LenMark.
		/// </summary>
		private void DrawPole()
		{
			// show true pole
			float PoleOffset = SkyLen * (float) (cfg.SiteLatitude / 180);
			// For a southern latitude the pole is below the zenith, so the offset is measured up
			// from the bottom. Example: latitude -40 gives 800 - 177.8 = 622.2.
			if (PoleOffset < 0)
				PoleOffset = SkyLen + PoleOffset;
			// draw as a sky feature
			SkyGraf.DrawLine(PoleColor, 
				SkyLenDiv2 + ScreenOffsetX, PoleOffset - LenMark + ScreenOffsetY,
				SkyLenDiv2 + ScreenOffsetX, PoleOffset + LenMark + ScreenOffsetY); 
			SkyGraf.DrawLine(PoleColor, SkyLenDiv2 - LenMark + ScreenOffsetX, PoleOffset + ScreenOffsetY,
				SkyLenDiv2 + LenMark + ScreenOffsetX, PoleOffset + ScreenOffsetY); 
		}

		/// <summary>
		/// The zenith is always the chart centre (SkyLenDiv2 on both axes plus the screen offsets),
		/// marked with a cross of arm LenMark in the pole colour.
		/// </summary>
		private void DrawZenith()
		{
			SkyGraf.DrawLine(PoleColor, 
				SkyLenDiv2 + ScreenOffsetX, SkyLenDiv2 - LenMark + ScreenOffsetY,
				SkyLenDiv2 + ScreenOffsetX, SkyLenDiv2 + LenMark + ScreenOffsetY); 
			SkyGraf.DrawLine(PoleColor, SkyLenDiv2 - LenMark + ScreenOffsetX, SkyLenDiv2 + ScreenOffsetY,
				SkyLenDiv2 + LenMark + ScreenOffsetX, SkyLenDiv2 + ScreenOffsetY); 
		}

		/// <summary>
		/// The horizon limit is traced by sampling cfg.CurrentAlLimit every 5 degrees of azimuth
		/// and joining consecutive samples. The first sample is at 0.01 degree rather than 0.
		/// </summary>
		private void DrawHorizon()
		{
			double TempAz = 0.01;
			double TempAt = cfg.CurrentAlLimit(TempAz * 0.01745329251994);
			double Dummy = 0;
			double FirstAt = 0.01;
			// Despite their names, FirstAz holds the altitude limit at the starting azimuth and
			// FirstAt holds that starting azimuth (0.01 degree). The closing segment uses them in
			// that order.
			double FirstAz = TempAt;
			double GraphIncr = 5;
			double Az;
			for (Az = GraphIncr; Az < 360; Az += GraphIncr)
			{
				Dummy = cfg.CurrentAlLimit(Az * 0.01745329251994);
				DrawAltAzLine (PenHorizon, TempAt, TempAz * 0.01745329251994,
					Dummy, Az * 0.01745329251994); 
				TempAt = Dummy;
				TempAz = Az;
			}
			// When the loop ends, Az is 360, so Az - GraphIncr is 355, the azimuth of the last
			// sample in Dummy. This segment joins that sample back to the first one and closes the
			// outline.
			DrawAltAzLine (PenHorizon, Dummy, (Az - GraphIncr) * 0.01745329251994, 
				FirstAz,  FirstAt * 0.01745329251994); 
		}



        #region Events

        // Called immediately after changing the window size; the timer picks up the change

        private void SkyWindow_SizeChanged(System.Object sender, System.EventArgs e)
        {
            // Only the tick count is recorded here. No surfaces are rebuilt in this handler, so
            // repeated size events during a drag each just overwrite the same value.
            SizeChangedTimerCntr = SkyTimerTickCntr;
        }

        // Rebuild drawing surfaces and rescale the view after a window size change

        private void AdjustWindowsFromSizeChange()
        {
            try
            {
                WindowChanged++;
                // Create defaults
                if (MainScreenImage != null)
                    MainScreenImage.Dispose();
                // Every existing surface and bitmap is disposed before new ones are created at the
                // new size. SkyGraf and SkyGrafMerge are disposed before MainBitMap is replaced.
                if (MainScreenImageMerge != null)
                    MainScreenImageMerge.Dispose();
                if (SkyGraf != null)
                    SkyGraf.Dispose();
                if (SkyWinGraf != null)
                    SkyWinGraf.Dispose();
                if (SkyGrafMerge != null)
                    SkyGrafMerge.Dispose();
                if (MainBitMap != null)
                    MainBitMap.Dispose();

                // The drawing area is the full form width by the height less the menu strip.
                // MainBitMap here only supplies those dimensions for the two 32-bit images below.
                MainBitMap = new Bitmap(Width, Height - (int) MenuHeight);

                SkyWinGraf = CreateGraphics();
                MainScreenImage = new Bitmap(MainBitMap.Width, MainBitMap.Height, PixelFormat.Format32bppRgb);
                // SkyGraf draws into the off-screen MainScreenImage, so every Draw method in this
                // class renders there rather than directly to the window.
                SkyGraf = Graphics.FromImage(MainScreenImage);
                SkyGraf.Clear(BackColor);
                MainScreenImageMerge = new Bitmap(MainBitMap.Width, MainBitMap.Height, PixelFormat.Format32bppRgb);
                SkyGrafMerge = Graphics.FromImage(MainScreenImageMerge);
                SkyGrafMerge.Clear(BackColor);

                // Scale for dynamic settings
                if (MyUtil.IsLinux)
                {
                    // On Linux an extra ForMonoSub is taken off the usable height. In both
                    // branches SkyLen becomes the smaller of the usable height and the visible
                    // width, so the round chart fits.
                    if (SkyWinGraf.VisibleClipBounds.Height - (int) MenuHeight - ForMonoSub <=
                        SkyWinGraf.VisibleClipBounds.Width)
                        SkyLen = SkyWinGraf.VisibleClipBounds.Height - (int) MenuHeight - ForMonoSub;
                    else
                        SkyLen = SkyWinGraf.VisibleClipBounds.Width;
                }
                else
                {
                    if (SkyWinGraf.VisibleClipBounds.Height - (int) MenuHeight <=
                        SkyWinGraf.VisibleClipBounds.Width)
                        SkyLen = SkyWinGraf.VisibleClipBounds.Height - (int) MenuHeight;
                    else
                        SkyLen = SkyWinGraf.VisibleClipBounds.Width;
                }

                // Example: visible area 1000 by 800 with MenuHeight 24 on Windows gives 776, which
                // is not more than 1000, so SkyLen is 776 and then 775 after this step.
                SkyLen -= 1;
                SkyLenDiv2 = SkyLen / 2;
                // SkyLenOrig and SkyLenPrevious keep the unzoomed size, taken before ZoomFactor is
                // applied below.
                SkyLenOrig = SkyLen;
                SkyLenPrevious = SkyLen;

                // scale
                SkyLen = (SkyLen * ZoomFactor) - 1;
                // Continuing the example, ZoomFactor 2 gives SkyLen = 775 * 2 - 1 = 1549 and
                // SkyLenDiv2 = 774.5. All projection math then uses these zoomed values.
                SkyLenDiv2 = SkyLen / 2;

                // The info labels are kept 15 pixels inside the right edge, and the object data
                // label 15 pixels plus LBObjDataMinusVal above the bottom, so they follow the new
                // size.
                LBSkyInfo.Left = Width - LBSkyInfo.Width - 15;
                LBObjData.Left = Width - LBObjData.Width - 15;
                LBObjData.Top = Height - LBObjData.Height - LBObjDataMinusVal - 15;
                // fix LB moveup after more recent height shrink
                SkyInfoHeight = LBSkyInfo.Height;

                // A reload repaint is requested so the deep-sky data is redrawn onto the new
                // surfaces.
                MyInvalidate(true);
            }
            catch
            {
                // The repaint is requested even if rebuilding fails, so the window still asks for
                // a redraw.
                MyInvalidate(true);
            }

        }

        #endregion

        // my implementation of Invalidate to allow for asynch restarts
        internal void MyInvalidate (bool ReLoad)
		{
			// Passing true also marks the deep-sky data as changed before the normal repaint
			// request.
			if (ReLoad)
				DeepSkyDataChanged = true;
			MyInvalidate();
		}

		internal void MyInvalidate ()
		{
			// Until SkyTimerTickCntr reaches 10, repaint requests are dropped entirely.
			if (SkyTimerTickCntr < 10)
				return; // don't start the program on an invalidate until it is loaded

            // While DoingWork is set, ImpendingPaint is set to 2 regardless of its previous value.
            if (DoingWork)
            {
                ImpendingPaint = 2;
            }
            else
            {
                try
                {
                    // When idle, ImpendingPaint is set to -1 only if it is 0, so a pending value
                    // of 2 left from a busy period is not overwritten.
                    if (ImpendingPaint == 0)
                        ImpendingPaint = -1;
                }
                catch
                {
                }
            }
        }

    }
}
