/*
 * Draws the telescope, its camera fields of view, goto targets, a keep-above route and satellite
 * markers and trajectories onto the all-sky view, and handles the form closing. Every marker uses
 * the same projection. RA/Dec becomes an hour angle against ScreenSiderealTime, and
 * TelCon.RaDec2AltAz turns that into altitude and azimuth. The zenith distance times the cosine
 * and sine of the azimuth is then scaled so the zenith lands at SkyLenDiv2 and the horizon at
 * radius SkyLenDiv2, mirrored when ReverseLeftRight is set, and shifted by ScreenOffsetX/Y.
 * DrawScope also turns mouse drags on the rotator ring into rotator commands and records that ring
 * in RotatorCenterX/Y and RotatorRadiusIn/Out. Satellite position is stored by DrawSat or
 * DrawSatAltAz and painted later by DrawTheSat.
 */
using MyUtils;
using System;
using System.Drawing;
using System.Windows.Forms;
using TelControlns;

namespace Cymera
{
    public partial class SkyWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Draws either the scope's current field or a field at a given RA/Dec, returning true only
        /// when the centre falls inside the visible client area; below the horizon, or when drawing
        /// throws, it returns false.
        /// </summary>
        private bool DrawScope(Graphics ee, double RA = 0, double Dec = 0)
        {
            // Counts down one step per redraw after a TCP rotator command sets it to 4 further
            // down, and stops at zero.
            if (TelCon.TCPRotatorMoveToCommandAngle > 0)
                TelCon.TCPRotatorMoveToCommandAngle--;
            bool InTheOrb = false;
            int trcx, trcy;
            int MyScopeR = 10;
            int hh = MyScopeR * 2;
            double sst = 0;

            Coordinates coord = new Coordinates();
            Pen MyPen = null;
            // A marked position needs both a positive RA and a nonzero Dec; any other pair falls
            // back to the scope's own position. sst is the sky rotation that the rotator angles
            // are measured against: minus the hour angle for a given position, or TelCon.CurHr for
            // the scope itself.
            if ((RA > 0) && (Dec != 0))
            {
                sst = -GetHourAngle(RA);
                TelCon.RaDec2AltAz(GetHourAngle(RA), Dec, cfg.SiteLatitude * 0.01745329251994, coord);
                MyPen = PenFOVIndicator;
            }
            else
            {
                sst = TelCon.CurHr;
                TelCon.RaDec2AltAz(GetHourAngle(ScopeRA), ScopeDE, cfg.SiteLatitude * 0.01745329251994, coord);
                MyPen = PenFOVBox;
            }


            // Bit 0x0400 turns on the keep-above route overlay, which is drawn only while either
            // axis is slewing or a flip is pending.
            if ((cfg.Option3Bits & 0x0400) != 0)
            { //Keep the scope above a certain altitude
                if (!(!TelCon.SlewingAl && !TelCon.SlewingAz) || (TelCon.NeedFlip))
                {
                    // Spins until TelCon finishes copying the route, so DrawKeepUpRoute never
                    // reads a half-updated KeepAboveArray.
                    while (TelCon.KeepAboveArrayCopying)
                    {
                    }
                    DrawKeepUpRoute(ee);
                }
            }

            try
            {
                // Below the horizon nothing is drawn, although the keep-above route above may
                // already have been painted.
                if (coord.DecAlt < 0.0)
                {
                    return false;
                }

                if (ee != null)
                {
                    float y, x;

                    // Zenith distance (π/2 minus altitude) is the radius of the projection. For
                    // example, altitude π/2 gives xx = yy = 0, so x and y both become SkyLenDiv2,
                    // the centre of the sky disc.
                    double xx = (float)(Math.Cos(coord.HrAz)) * (1.570796326795 - coord.DecAlt);
                    double yy = (float)(Math.Sin(-coord.HrAz)) * (1.570796326795 - coord.DecAlt);

                    // Dividing by −π/2 maps a zenith distance of π/2 (the horizon) to ±SkyLenDiv2.
                    // For azimuth 0 at the horizon, xx = π/2 and y = −S + S = 0, the top edge. For
                    // azimuth π/2, yy = −π/2 and x = 2·S, the right edge before mirroring.
                    y = (((float)xx / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                    x = (((float)yy / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                    y += ScreenOffsetY;
                    // Mirroring happens before the screen offset, so it flips within the sky
                    // square and not within the window.
                    if (ReverseLeftRight) x = SkyLen - x;
                    x += ScreenOffsetX;
                    trcx = (int)Math.Round(x) - (MyScopeR / 2);
                    trcy = (int)Math.Round(y) - (MyScopeR / 2);




                    // Only the default call (both zero) gets the full reticle, a circle with four
                    // arms from radius 10 to 20. Every other call marks its centre with a single
                    // pixel.
                    if ((RA == 0) && (Dec == 0))
                    {
                        ee.DrawEllipse(PenScope, trcx, trcy, MyScopeR, MyScopeR);
                        ee.DrawLine(PenScope, x - hh, y, x - MyScopeR, y);
                        ee.DrawLine(PenScope, x + MyScopeR, y, x + hh, y);
                        ee.DrawLine(PenScope, x, y - hh, x, y - MyScopeR);
                        ee.DrawLine(PenScope, x, y + MyScopeR, x, y + hh);
                    }
                    else
                    {
                        MyUtils.MyUtil.MySetPixel(ee, PenScope, x, y);
                    }

                    // Cleared on each draw; the FOV loop below sets it again only when it draws a
                    // rotator handle.
                    RotatorCenterX = 0;

                    // The 5-pixel margin and MenuHeight keep a centre that sits on the window edge
                    // or under the menu from counting as visible.
                    if (x > 5 && x < this.Width - 5 && y > 5 && y < this.Height - MenuHeight - 5)
                        InTheOrb = true;
                    else InTheOrb = false;

                    // Walks all ten FOV slots and draws each one in use at the same centre, so
                    // slots drawn later can overwrite BAngle and the rotator ring set by earlier
                    // ones.
                    for (int i = 0; i < 10; i++)
                    {
                        if (FOVi.Fovs[i].IsUsed)
                        {

                            // Converts the main-camera width to pixels. The fixed factor gives
                            // radians, and SkyLen/π gives pixels per radian, which matches the
                            // projection where π/2 of zenith distance spans SkyLenDiv2 pixels.
                            double efl = FOVi.Fovs[i].MainX * 0.00029088820866572 / 3.14159265359 * SkyLen;

                            // Fields of 10 pixels or less are not drawn as boxes. The else branch
                            // below marks them with a small square and circle instead.
                            if (efl > 10)
                            {
                                double BoxY = FOVi.Fovs[i].MainY * 0.00029088820866572 / 3.14159265359 * SkyLen;

                                double GuideY = FOVi.Fovs[i].GuideY * 0.00029088820866572 / 3.14159265359 * SkyLen;
                                double GuideX = FOVi.Fovs[i].GuideX * 0.00029088820866572 / 3.14159265359 * SkyLen;
                                double GuideC2C = FOVi.Fovs[i].C2C * 0.00029088820866572 / 3.14159265359 * SkyLen;

                                // While the rotator ring is being dragged, the box angle follows
                                // the mouse. For an associated guider, the offset between the
                                // guider and the main camera is added. For example, with
                                // MouseAngle 1.0 and GuideFromMainAngle 90°, 1.0 − (6.283 − 1.571)
                                // = −3.712, and wrapping gives 2.571.
                                if (LockMouseInCircle)
                                {
                                    if (FOVi.Fovs[i].Associate)
                                    {
                                        BAngle = MouseAngle - (6.28318530718 - FOVi.Fovs[i].GuideFromMainAngle * 0.01745329251994);
                                        if (BAngle > 6.28318530718)
                                            BAngle -= 6.28318530718;
                                        if (BAngle < 0)
                                            BAngle += 6.28318530718;
                                    }
                                    else
                                        BAngle = MouseAngle;

                                }
                                else if (MouseInCircleDropped)
                                {
                                    // One-shot: the flag is cleared at once, so the rotator is
                                    // commanded only on the redraw right after the drop.
                                    MouseInCircleDropped = false;
                                    {
                                        double ba = 0;
                                        if (FOVi.Fovs[i].Associate)
                                        {
                                            ba = MouseAngle - (6.28318530718 - FOVi.Fovs[i].GuideFromMainAngle * 0.01745329251994);
                                            if (ba > 6.28318530718)
                                                ba -= 6.28318530718;
                                            if (ba < (double)0)
                                                ba += 6.28318530718;
                                        }
                                        else
                                            ba = MouseAngle;

                                        // This is the inverse of the display transform in the
                                        // branch below, which computes 2π − a + π + sst. For a
                                        // dropped mouse angle m, a = 3π − m + sst, and feeding
                                        // that back gives m again, so the box stays where it was
                                        // dropped.
                                        ba -= sst;
                                        ba -= 3.14159265359;

                                        ba = 6.28318530718 - ba;
                                        while (ba < 0)
                                            ba += 6.28318530718;
                                        while (ba > 6.28318530718)
                                            ba -= 6.28318530718;

                                        // There are three targets in order: the TCP rotator
                                        // (setting the redraw countdown and a target in degrees),
                                        // the stored FOV angle when no rotator object exists, or a
                                        // direct MoveAbsolute. If MoveAbsolute throws, the rotator
                                        // is disconnected with the exception message.
                                        if (TelCon.TCPRotator)
                                        {
                                            TelCon.TCPRotatorMoveToCommandAngle = 4;
                                            TelCon.TCPRotatorCommandAngleToRotator = ba * 57.29577951308;
                                        }
                                        else if (TelCon.ARotator == null)
                                        {
                                            FOVi.Fovs[i].Angle = ba * 57.29577951308;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                TelCon.ARotator.MoveAbsolute((float)(ba * 57.29577951308));
                                            }
                                            catch (Exception ex)
                                            {
                                                TelCon.DisconnectRotator(ex.Message);
                                            }
                                        }


                                    }
                                }
                                else
                                {
                                    // When not dragging, the current angle in degrees comes from
                                    // the TCP rotator (the right or left report, chosen by which
                                    // side is tracking), from ARotator.Position, or from the
                                    // stored FOV angle. It is then converted to radians. If
                                    // reading Position fails, the rotator is disconnected and
                                    // BAngle keeps its previous value.
                                    if (TelCon.TCPRotator)
                                    {
                                        if (TelCon.TCPIsTrackingFromRotatorRight)
                                        {
                                            BAngle = (double)TelCon.TCPRotatorAngleFromRotatorRight * 0.01745329251994;
                                        }
                                        else
                                        {
                                            BAngle = (double)TelCon.TCPRotatorAngleFromRotatorLeft * 0.01745329251994;
                                        }
                                    }
                                    else if (TelCon.ARotator != null)
                                    {
                                        try
                                        {
                                            BAngle = (double)TelCon.ARotator.Position * 0.01745329251994;
                                        }
                                        catch (Exception ex)
                                        {
                                            TelCon.DisconnectRotator(ex.Message);
                                        }
                                    }
                                    else
                                        BAngle = FOVi.Fovs[i].Angle * 0.01745329251994;

                                    // Mirrors the rotator angle, turns it half a turn and adds the
                                    // sky rotation, then wraps it into [0, 2π]. This is the angle
                                    // used to draw the box on screen.
                                    BAngle = 6.28318530718 - BAngle;
                                    BAngle += 3.14159265359;


                                    BAngle += sst;


                                    while (BAngle < 0)
                                        BAngle += 6.28318530718;
                                    while (BAngle > 6.28318530718)
                                        BAngle -= 6.28318530718;
                                }
                                // A MainY of zero means a round field with a diameter of efl
                                // pixels. Otherwise a rotated box is drawn, with its angle
                                // mirrored in the same way as the x coordinate.
                                if (FOVi.Fovs[i].MainY == 0)
                                {
                                    ee.DrawEllipse(PenFOVCircle, x - (float)(efl / 2), y - (float)(efl / 2), (float)efl, (float)efl);
                                }
                                else
                                {
                                    double bbba = BAngle;
                                    if (ReverseLeftRight)
                                        bbba = 6.28318530718 - BAngle;
                                    DrawBox(x, y, (float)efl, (float)BoxY, bbba, ee, MyPen);
                                }
                                // GuideX > 0 and GuideY > 0 gives a rectangular guide camera.
                                // GuideX > 0 with GuideY ≤ 0 gives a round guide field centred on
                                // the main field. GuideX ≤ 0 means no guider, and only the
                                // main-camera handle is drawn.
                                if (FOVi.Fovs[i].GuideX > 0)
                                {
                                    if (FOVi.Fovs[i].GuideY > 0)
                                    {
                                        double tb = BAngle;

                                        // The guide camera's own rotation goes through the same 2π
                                        // − a + π flip as the main angle, so both boxes share one
                                        // convention.
                                        double cama2 = (FOVi.Fovs[i].GuideCameraAngle) * 0.01745329251994;
                                        cama2 = 6.28318530718 - cama2;
                                        cama2 += 3.14159265359;

                                        // An associated guider turns with the main camera, so both
                                        // its position angle (tb) and its own rotation (cama2) add
                                        // BAngle. A guider that is not associated uses sst instead
                                        // and ignores the main rotator.
                                        if (FOVi.Fovs[i].Associate)
                                        {
                                            tb += ((6.28318530718) - (FOVi.Fovs[i].GuideFromMainAngle * 0.01745329251994));

                                            cama2 += BAngle;

                                            while (tb > 6.28318530718)
                                                tb -= 6.28318530718;
                                            while (tb < 0)
                                                tb += 6.28318530718;

                                            while (cama2 > 6.28318530718)
                                                cama2 -= 6.28318530718;
                                            while (cama2 < 0)
                                                cama2 += 6.28318530718;

                                            RotatorCenterX = x;
                                            RotatorCenterY = y;


                                            // This is the guide camera's rotation relative to its
                                            // offset direction, wrapped once. Both inputs are
                                            // converted from degrees, so a difference of up to one
                                            // turn is brought into [0, 2π].
                                            double gcrot = (FOVi.Fovs[i].GuideCameraAngle * 0.01745329251994);
                                            gcrot -= (FOVi.Fovs[i].GuideFromMainAngle * 0.01745329251994);

                                            if (gcrot > 6.28318530718)
                                                gcrot -= 6.28318530718;
                                            if (gcrot < 0)
                                                gcrot += 6.28318530718;

                                            // The swept rings are drawn only for the scope's own
                                            // field (Dec == 0). DrawGuideCameraPath also
                                            // overwrites RotatorRadiusIn/Out with those ring
                                            // radii, which makes the guide camera's path the grab
                                            // ring.
                                            if (Dec == 0)
                                                DrawGuideCameraPath(ee, PenFOVGuiderPath, x, y, GuideX, GuideY, gcrot, BAngle, GuideC2C);

                                            double tb2, cama3;

                                            if (ReverseLeftRight)
                                            {
                                                tb2 = 6.28318530718 - tb;
                                                cama3 = 6.28318530718 - cama2;
                                            }
                                            else
                                            {
                                                tb2 = tb;
                                                cama3 = cama2;
                                            }

                                            // The guide box centre sits GuideC2C pixels from the
                                            // main centre along tb2, and the box is turned by
                                            // cama3.
                                            DrawGuideCamera(ee, MyPen, x, y, GuideX, GuideY, tb2, GuideC2C, cama3);
                                        }
                                        else
                                        {
                                            tb = ((6.28318530718) - (FOVi.Fovs[i].GuideFromMainAngle * 0.01745329251994)) + 3.14159265359;
                                            tb += sst;
                                            cama2 += sst;

                                            while (tb > 6.28318530718)
                                                tb -= 6.28318530718;
                                            while (tb < 0)
                                                tb += 6.28318530718;

                                            while (cama2 > 6.28318530718)
                                                cama2 -= 6.28318530718;
                                            while (cama2 < 0)
                                                cama2 += 6.28318530718;

                                            RotatorCenterX = x;
                                            RotatorCenterY = y;


                                            double gcrot = (FOVi.Fovs[i].GuideCameraAngle * 0.01745329251994);
                                            gcrot -= (FOVi.Fovs[i].GuideFromMainAngle * 0.01745329251994);

                                            if (gcrot > 6.28318530718)
                                                gcrot -= 6.28318530718;
                                            if (gcrot < 0)
                                                gcrot += 6.28318530718;


                                            // These rings use the no-control pen because a guider
                                            // that is not associated cannot be turned by the
                                            // rotator. The radius assignments that follow
                                            // overwrite the ones this call stores.
                                            if (Dec == 0)
                                                DrawGuideCameraPath(ee, PenFOVGuiderPathNoControl, x, y, GuideX, GuideY, gcrot, BAngle, GuideC2C);


                                            // The grab ring for the main camera lies between 0.55
                                            // and 0.65 of the box height, with the handle line
                                            // drawn to 0.6, right on the ring's middle.
                                            RotatorRadiusOut = (float)(BoxY * 0.65f);
                                            RotatorRadiusIn = (float)(BoxY * 0.55f);
                                            double lineangle;
                                            if (ReverseLeftRight) lineangle = 6.28318530718 - BAngle;
                                            else lineangle = BAngle;
                                            DrawCamLine(ee, MyPen, x, y, (BoxY * 0.6), lineangle);

                                            if (Dec == 0)
                                                DrawGuideCameraPath(ee, PenFOVGuiderPath, x, y, RotatorRadiusOut, RotatorRadiusIn);

                                            double tb2, cama3;

                                            if (ReverseLeftRight)
                                            {
                                                tb2 = 6.28318530718 - tb;
                                                cama3 = 6.28318530718 - cama2;
                                            }
                                            else
                                            {
                                                tb2 = tb;
                                                cama3 = cama2;
                                            }

                                            DrawGuideCamera(ee, MyPen, x, y, GuideX, GuideY, tb2, GuideC2C, cama3);
                                        }
                                    }
                                    else
                                    {
                                        // A round guide field is drawn centred on the main field
                                        // with a diameter of GuideX pixels, without offset or
                                        // rotation.
                                        ee.DrawEllipse(PenFOVCircle, x - (float)(GuideX / 2), y - (float)(GuideX / 2), (float)(GuideX), (float)(GuideX));
                                    }
                                }
                                else
                                {
                                    // Without a guider, the grab ring and the handle line belong
                                    // to the main camera, with the same 0.55–0.65 proportions as
                                    // above.
                                    RotatorRadiusOut = (float)(BoxY * 0.65f);
                                    RotatorRadiusIn = (float)(BoxY * 0.55f);
                                    RotatorCenterX = x;
                                    RotatorCenterY = y;

                                    double bbbb = BAngle;
                                    if (ReverseLeftRight)
                                        bbbb = 6.28318530718 - BAngle;

                                    DrawCamLine(ee, MyPen, x, y, BoxY * 0.6, bbbb);

                                    if (Dec == 0)
                                        DrawGuideCameraPath(ee, PenFOVGuiderPath, x, y, RotatorRadiusOut, RotatorRadiusIn);
                                }
                            }
                            else
                            {
                                // Non-default calls mark an undrawably small field with a square
                                // and a circle of side 10 around the centre, and clear the rotator
                                // centre so no ring is offered.
                                if ((RA != 0) || (Dec != 0))
                                {
                                    ee.DrawRectangle(PenScope, trcx, trcy, MyScopeR, MyScopeR);
                                    ee.DrawEllipse(PenScope, trcx, trcy, MyScopeR, MyScopeR);
                                }

                                RotatorCenterX = 0;
                            }
                        }
                    }
                }
            }
            catch { }

            // Exceptions inside the drawing are swallowed, so the result is whatever InTheOrb held
            // when drawing stopped.
            return InTheOrb;
        }

        /// <summary>
        /// Tests whether the mouse lies in a ring, using squared distances to avoid a square root.
        /// Both edges count as inside. For example, with centre (100,100), mouse (110,100),
        /// RadiusOut 12 and RadiusIn 8, d² = 100, which is ≤ 144 and ≥ 64, so the result is true.
        /// </summary>
        private bool MouseInCircle(float CenterX, float CenterY, float RadiusOut, float RadiusIn, float MouX, float MouY)
        {
            float dx, dy;

            dx = CenterX - MouX;
            dy = CenterY - MouY;
            if (dx * dx + dy * dy > RadiusOut * RadiusOut)
                return false;
            else if (dx * dx + dy * dy < RadiusIn * RadiusIn)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Atan2 is given the x difference first, so the angle is measured from the vertical axis.
        /// After subtracting π and wrapping into [0, 2π), a mouse straight below the centre gives
        /// 0, to the right gives π/2, and straight above gives π.
        /// </summary>
        private double GetMouseAngle(double xc, double yc)
        {
            double ydif, xdif;

            xdif = xc - MouseX;
            ydif = yc - MouseY;

            double bbb = Math.Atan2(xdif, ydif);
            bbb -= 3.14159265359;
            while (bbb < 0)
                bbb += 6.28318530718;
            while (bbb >= 6.28318530718)
                bbb -= 6.28318530718;


            return bbb;
        }

        /// <summary>
        /// Computes and draws the two circles that bound the area a rotating guide camera sweeps,
        /// then stores them as RotatorRadiusIn and RotatorRadiusOut. CamX must be nonzero for the
        /// ratio below; its only callers pass GuideX after checking it is positive.
        /// </summary>
        private void DrawGuideCameraPath(Graphics g, Pen p, float x, float y, double CamX, double CamY, double GuideCamAngle, double MainCamAngle, double CamC2C)
        {

            // Half sizes give the half-diagonal: Angle1 is its slope and c is its length. For a
            // 20×10 box, the halves are 10 and 5, Angle1 = atan(0.5) ≈ 0.464, and c ≈ 11.18.
            CamY /= 2;
            CamX /= 2;
            double cony = (CamY / CamX);
            double Angle1 = Math.Atan(cony);
            double c = Math.Sqrt(CamX * CamX + CamY * CamY);

            // Folds angles in (π/2, π) and (3π/2, 2π) back into (0, π/2). Angles from π to 3π/2
            // pass through unchanged; Abs on the sine and cosine below covers that quadrant.
            if (GuideCamAngle > (3.14159265359 / 2) && GuideCamAngle < 3.14159265359)
                GuideCamAngle = (3.14159265359 / 2) - (GuideCamAngle - (3.14159265359 / 2));

            if (GuideCamAngle > ((3 * 3.14159265359) / 2) && GuideCamAngle < 6.28318530718)
                GuideCamAngle = 6.28318530718 - GuideCamAngle;

            double Angle2 = Angle1 + GuideCamAngle;

            double sinAngle2 = Math.Abs(Math.Sin(Angle2));
            double cosAngle2 = Math.Abs(Math.Cos(Angle2));

            // omegaY is the box's extent along the offset line and omegaX is its extent across it.
            // In the 20×10 example at angle 0, omegaX = 10 and omegaY = 5. With CamC2C = 50, the
            // inner radius is √(45² + 10²) ≈ 46.1 and the outer is √(55² + 10²) ≈ 55.9.
            double omegaX = c * cosAngle2;
            double omegaY = c * sinAngle2;

            double innerX = CamC2C - omegaY;
            double innerR = Math.Sqrt(innerX * innerX + omegaX * omegaX);

            double outterX = CamC2C + omegaY;
            double outterR = Math.Sqrt(outterX * outterX + omegaX * omegaX);

            // The rings use the given pen's colour at half brightness in each channel, so they
            // read as a dimmer companion of that pen.
            Pen p2 = new Pen(Color.FromArgb(p.Color.R / 2, p.Color.G / 2, p.Color.B / 2));
            g.DrawEllipse(p2, x - (float)innerR, y - (float)innerR, (float)innerR * 2, (float)innerR * 2);

            g.DrawEllipse(p2, x - (float)outterR, y - (float)outterR, (float)outterR * 2, (float)outterR * 2);


            RotatorRadiusIn = (float)innerR;
            RotatorRadiusOut = (float)outterR;
        }

        /// <summary>
        /// Draws two concentric rings of the given radii in the half-brightness colour, and leaves
        /// the rotator fields untouched.
        /// </summary>
        private void DrawGuideCameraPath(Graphics g, Pen p, float x, float y, float radius1, float radius2)
        {
            Pen p2 = new Pen(Color.FromArgb(p.Color.R / 2, p.Color.G / 2, p.Color.B / 2));
            g.DrawEllipse(p2, x - radius1, y - radius1, radius1 * 2, radius1 * 2);
            g.DrawEllipse(p2, x - radius2, y - radius2, radius2 * 2, radius2 * 2);
        }

        /// <summary>
        /// Draws a handle line from the centre outward; its end offset comes from
        /// MyUtil.GetXYFromAngleAndOpposite for the given length and angle.
        /// </summary>
        private void DrawCamLine(Graphics g, Pen p, double CenterX, double CenterY, double LineLen, double angle)
        {
            double a = 0, o = 0;
            MyUtil.GetXYFromAngleAndOpposite(LineLen, angle, ref a, ref o);
            float x = (float)CenterX, y = (float)CenterY;
            x += (float)a;
            y += (float)o;
            g.DrawLine(p, (float)CenterX, (float)CenterY, x, y);
        }

        /// <summary>
        /// Places the guide box Radius pixels from the centre along angle, then draws it rotated by
        /// BoxAngle and returns DrawBox's result.
        /// </summary>
        private double DrawGuideCamera(Graphics g, Pen p, double CenterX, double CenterY, double LenX, double LenY, double angle, double Radius, double BoxAngle)
        {
            double a = 0, o = 0;
            float x, y;
            // With option bit 26 set and TelCon.AltOpposite true, the offset direction turns half
            // a turn. The box's own rotation is left unchanged.
            if ((cfg.Option3Bits & (1 << 26)) > 0 && TelCon.AltOpposite)
            { //IN ALP/AZ
                angle += 3.14159265359;
            }

            MyUtil.GetXYFromAngleAndOpposite(Radius, angle, ref a, ref o);
            x = (float)CenterX; y = (float)CenterY;
            x += (float)a;
            y += (float)o;

            return DrawBox(x, y, (float)LenX, (float)LenY, BoxAngle, g, p);
        }

        /// <summary>
        /// Draws a light crosshair at a candidate RA/Dec, with a 2-pixel gap at the centre and arms
        /// out to 10 pixels, and no circle. Positions below the horizon are skipped.
        /// </summary>
        private void DrawMaybeDestination(Graphics ee, double RA, double Dec)
        {
            int MyScopeR = 2;
            int hh = 10;

            Coordinates coord = new Coordinates();
            TelCon.RaDec2AltAz(GetHourAngle(RA), Dec, cfg.SiteLatitude * 0.01745329251994, coord);
            try
            {
                if (coord.DecAlt < 0.0)
                {
                    return;
                }

                if (ee != null)
                {
                    float y, x;

                    double xx = (float)(Math.Cos(coord.HrAz)) * (1.570796326795 - coord.DecAlt);
                    double yy = (float)(Math.Sin(-coord.HrAz)) * (1.570796326795 - coord.DecAlt);

                    y = (((float)xx / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                    x = (((float)yy / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;

                    y += ScreenOffsetY;
                    if (ReverseLeftRight) x = SkyLen - x;
                    x += ScreenOffsetX;
                    ee.DrawLine(PenMaybeDestination, x - hh, y, x - MyScopeR, y);
                    ee.DrawLine(PenMaybeDestination, x + MyScopeR, y, x + hh, y);
                    ee.DrawLine(PenMaybeDestination, x, y - hh, x, y - MyScopeR);
                    ee.DrawLine(PenMaybeDestination, x, y + MyScopeR, x, y + hh);

                }
            }
            catch { }
        }

        /// <summary>
        /// Marks the last goto goal with the same reticle as the scope. RealRADecGoal holds the
        /// goal's RA in HrAz and its Dec in DecAlt, so HrAz goes through GetHourAngle like any RA.
        /// </summary>
        private void DrawDestination(Graphics ee)
        {
            int trcx, trcy;
            int MyScopeR = 10;
            int hh = MyScopeR * 2;

            Coordinates coord = new Coordinates();
            TelCon.RaDec2AltAz(GetHourAngle(TelCon.RealRADecGoal.HrAz), TelCon.RealRADecGoal.DecAlt, cfg.SiteLatitude * 0.01745329251994, coord);
            try
            {
                if (coord.DecAlt < 0.0)
                {
                    return;
                }

                if (ee != null)
                {
                    if (TelCon.Tracking)
                    { //Only draw last goto when tracking
                        float y, x;

                        double xx = (float)(Math.Cos(coord.HrAz)) * (1.570796326795 - coord.DecAlt);
                        double yy = (float)(Math.Sin(-coord.HrAz)) * (1.570796326795 - coord.DecAlt);

                        y = (((float)xx / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                        x = (((float)yy / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;

                        y += ScreenOffsetY;
                        if (ReverseLeftRight) x = SkyLen - x;
                        x += ScreenOffsetX;
                        trcx = (int)Math.Round(x) - (MyScopeR / 2);
                        trcy = (int)Math.Round(y) - (MyScopeR / 2);
                        ee.DrawEllipse(PenDestination, trcx, trcy, MyScopeR, MyScopeR);
                        ee.DrawLine(PenDestination, x - hh, y, x - MyScopeR, y);
                        ee.DrawLine(PenDestination, x + MyScopeR, y, x + hh, y);
                        ee.DrawLine(PenDestination, x, y - hh, x, y - MyScopeR);
                        ee.DrawLine(PenDestination, x, y + MyScopeR, x, y + hh);
                    }
                }
            }
            catch { }
        }

        //Reference
        //http://en.wikipedia.org/wiki/Julian_day


        private System.DateTime JulDayToUT(double JD)
        {
            // Julian Days below this threshold are not converted; a fixed fallback is stored in UT
            // and returned instead.
            if (JD < 2455900)
            {
                UT = new System.DateTime(2012, 1, 1, 1, 1, 1);
                return (UT
                    );
            }

            double Y;
            // Day boundaries fall at noon in Julian Days, so 0.5 is added before taking the floor.
            // The fraction is split into whole hours, minutes and seconds by truncation, for
            // example Frac 0.75 gives 18:00:00.
            Y = Math.Floor(JD + 0.5);
            double Frac = JD + 0.5 - Y;
            int yHour = (int)(24 * Frac);
            int yMin = (int)((24 * Frac - yHour) * 60);
            int ySec = (int)((((24 * Frac - yHour) * 60) - yMin) * 60);

            int a;
            int b, c, d;



            // Integer-only conversion from the day number to a Gregorian day, month and year. Each
            // division truncates, and the steps must run in this order because a is reused.
            a = (int)Y + 68569;
            b = 4 * a / 146097;
            a = a - (146097 * b + 3) / 4;
            c = 4000 * (a + 1) / 1461001;
            a = a - 1461 * c / 4 + 31;
            d = 80 * a / 2447;
            int day = a - 2447 * d / 80;
            a = d / 11;
            int month = d + 2 - SpectralTypeLen * a;
            int year = 100 * (b - 49) + c + a;


            // The result is also kept in the UT field, so callers and later code see the same
            // value.
            UT = new System.DateTime(year, month, day, yHour, yMin, ySec);
            return (UT);

        }

        /// <summary>
        /// Paints the satellite from SatAlt/SatAz as a circle 14 pixels wide, in PenSatSun when
        /// SatInSun is set. There is no horizon check here, so the stored position is drawn
        /// whatever its altitude.
        /// </summary>
        private void DrawTheSat(Graphics ee)
        {
            int trcx, trcy;
            int MyScopeR = 14;

            Pen p = PenSat;
            if (SatInSun) p = PenSatSun;

            try
            {
                if (ee != null)
                {
                    float y, x;

                    double xx = (float)(Math.Cos(SatAz)) * (1.570796326795 - SatAlt);
                    double yy = (float)(Math.Sin(-SatAz)) * (1.570796326795 - SatAlt);

                    y = (((float)xx / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                    x = (((float)yy / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;

                    y += ScreenOffsetY;
                    if (ReverseLeftRight) x = SkyLen - x;
                    x += ScreenOffsetX;
                    trcx = (int)Math.Round(x) - (MyScopeR / 2);
                    trcy = (int)Math.Round(y) - (MyScopeR / 2);
                    ee.DrawEllipse(p, trcx, trcy, MyScopeR, MyScopeR);
                }
            }
            catch { }
        }

        /// <summary>
        /// Only stores the satellite's horizontal position and sunlight flag. The marker appears on
        /// the next DrawTheSat.
        /// </summary>
        internal void DrawSatAltAz(double Alt, double Az, bool InSun)
        {

            SatAlt = Alt;
            SatAz = Az;
            SatInSun = InSun;
        }

        /// <summary>
        /// Keeps the RA/Dec and converts them once to altitude and azimuth against the current
        /// screen sidereal time. A later change of ScreenSiderealTime does not move the marker
        /// until this is called again.
        /// </summary>
        internal void DrawSat(double RA, double Dec, bool InSun)
        {
            SatRA = RA;
            SatDec = Dec;
            SatInSun = InSun;
            Coordinates coord = new Coordinates();
            TelCon.RaDec2AltAz(GetHourAngle(RA), Dec, cfg.SiteLatitude * 0.01745329251994, coord);
            SatAlt = coord.DecAlt;
            SatAz = coord.HrAz;
        }

        /// <summary>
        /// Hour angle in [0, 2π) against the screen's sidereal time, which is loaded from TelCon
        /// the first time it is found to be zero. For example, LST 0.5 with RA 6.0 gives −5.5; %
        /// leaves it at −5.5, and adding 2π gives about 0.783.
        /// </summary>
        internal double GetHourAngle(double Ra)
        {
            if (ScreenSiderealTime == 0)
                ScreenSiderealTime = TelCon.LocalSiderealTime;

            double zz = ScreenSiderealTime - Ra;
            zz %= 6.28318530718;

            while (zz < 0)
                zz += 6.28318530718;

            return zz;
        }

        /// <summary>
        /// Adds 2π only while the difference is negative; there is no % step, so a positive
        /// difference is returned as it is.
        /// </summary>
        internal double GetHourAngle(double SideTime, double Ra)
        {
            double zz = SideTime - Ra;
            while (zz < 0)
                zz += 6.28318530718;

            return zz;
        }

        /// <summary>
        /// Draws the keep-above route as line segments between consecutive rows of KeepAboveArray
        /// (column 0 RA, column 1 Dec). A zero RA in the next row ends the list.
        /// </summary>
        private void DrawKeepUpRoute(Graphics sgm)
        {
            int trcx, trcy;
            int MyScopeR = 6;
            int i = 0;
            Coordinates coord = new Coordinates();
            Coordinates coord2 = new Coordinates();

            // The loop stops at the first row whose RA is exactly 0. It also returns after segment
            // 61, so at most 62 rows are read.
            while (TelCon.KeepAboveArray[i + 1, 0] != 0)
            {
                float y, x, y2, x2;
                double hrang1 = ScreenSiderealTime - TelCon.KeepAboveArray[i, 0];
                double hrang2 = ScreenSiderealTime - TelCon.KeepAboveArray[i + 1, 0];
                if (hrang1 < 0) hrang1 += 6.28318530718;
                if (hrang2 < 0) hrang2 += 6.28318530718;
                TelCon.RaDec2AltAz(hrang1, TelCon.KeepAboveArray[i, 1], cfg.SiteLatitude * 0.01745329251994, coord);
                TelCon.RaDec2AltAz(hrang2, TelCon.KeepAboveArray[i + 1, 1], cfg.SiteLatitude * 0.01745329251994, coord2);
                // Any point within 1° of the horizon stops the whole route, not just that segment.
                if (coord.DecAlt < 0.01745329251994)
                {  //If it's behind the mount then don't bother
                    return;
                }
                else if
                    (coord2.DecAlt < 0.01745329251994)
                {  //If it's behind the mount then don't bother
                    return;
                }
                else
                {
                    double xx = (float)(Math.Cos(coord.HrAz)) * (1.570796326795 - coord.DecAlt);
                    double yy = (float)(Math.Sin(-coord.HrAz)) * (1.570796326795 - coord.DecAlt);

                    x = (((float)yy / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                    y = (((float)xx / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                    xx = (float)(Math.Cos(coord2.HrAz)) * (1.570796326795 - coord2.DecAlt);
                    yy = (float)(Math.Sin(-coord2.HrAz)) * (1.570796326795 - coord2.DecAlt);

                    x2 = (((float)yy / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                    y2 = (((float)xx / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;


                    if (ReverseLeftRight)
                    {
                        x = SkyLen - x;
                        x2 = SkyLen - x2;
                    }
                    y += ScreenOffsetY;
                    y2 += ScreenOffsetY;
                    x += ScreenOffsetX;
                    x2 += ScreenOffsetX;
                    sgm.DrawLine(PenHorizon, x, y, x2, y2);

                    // The first segment also gets a small circle at its start and a white circle
                    // of radius 6 at KeepAboveGoal. If the goal is too low, continue skips to the
                    // next segment, passing over the end-marker check below.
                    if (i == 0)
                    {
                        trcx = (int)Math.Round(x) - (MyScopeR / 2);
                        trcy = (int)Math.Round(y) - (MyScopeR / 2);

                        sgm.DrawEllipse(PenHorizon, trcx, trcy, MyScopeR, MyScopeR);

                        hrang1 = ScreenSiderealTime - TelCon.KeepAboveGoal.HrAz;
                        if (hrang1 < 0) hrang1 += 6.28318530718;



                        TelCon.RaDec2AltAz(hrang1, TelCon.KeepAboveGoal.DecAlt, cfg.SiteLatitude * 0.01745329251994, coord);
                        if (coord.DecAlt < 0.01745329251994)
                        {  //If it's behind the mount then don't bother
                            i++;
                            continue;
                        }

                        xx = (float)(Math.Cos(coord.HrAz)) * (1.570796326795 - coord.DecAlt);
                        yy = (float)(Math.Sin(-coord.HrAz)) * (1.570796326795 - coord.DecAlt);

                        y = (((float)xx / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                        x = (((float)yy / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;

                        if (ReverseLeftRight)
                        {
                            x = SkyLen - x;
                        }
                        y += ScreenOffsetY;
                        x += ScreenOffsetX;
                        trcx = (int)Math.Round(x) - (MyScopeR);
                        trcy = (int)Math.Round(y) - (MyScopeR);
                        sgm.DrawEllipse(PenWhite, trcx, trcy, MyScopeR * 2, MyScopeR * 2);
                    }
                    // If the row after next is the terminator, this segment is the last one, and
                    // its end point gets a circle of radius 6.
                    if (TelCon.KeepAboveArray[i + 2, 0] == 0)
                    {
                        trcx = (int)Math.Round(x2) - (MyScopeR);
                        trcy = (int)Math.Round(y2) - (MyScopeR);

                        sgm.DrawEllipse(PenHorizon, trcx, trcy, MyScopeR * 2, MyScopeR * 2);

                    }
                    i++;
                    if (i > 60) return;
                }
            }
        }

        /// <summary>
        /// Draws a satellite pass from TrajectoryInfo (column 3 RA, column 4 Dec, column 5 sunlight
        /// flag) onto SkyGraf. When the first cell still holds TrajDefaultValue, nothing is drawn.
        /// </summary>
        private void DrawSatTraj()
        {
            Coordinates coord = new Coordinates();
            Coordinates coord2 = new Coordinates();

            if (TrajectoryInfo[0, 0] == TrajDefaultValue) return;



            // Draws 255 segments, reading rows 0 to 255. Unlike the keep-above route, a low
            // segment is only skipped and the loop goes on.
            for (int i = 0; i < 255; i++)
            {
                float y, x, y2, x2;

                double hrang2 = ScreenSiderealTime - TrajectoryInfo[i, 3];
                double hrang3 = ScreenSiderealTime - TrajectoryInfo[i + 1, 3];
                if (hrang2 < 0) hrang2 += 6.28318530718;
                if (hrang3 < 0) hrang3 += 6.28318530718;
                TelCon.RaDec2AltAz(hrang2, TrajectoryInfo[i, 4], cfg.SiteLatitude * 0.01745329251994, coord);
                TelCon.RaDec2AltAz(hrang3, TrajectoryInfo[i + 1, 4], cfg.SiteLatitude * 0.01745329251994, coord2);
                if (coord.DecAlt < 0.1745329251994)//Note 0 is in the horizontal plane, Don't bother if it's below zero..., Or if below 10
                {  //If it's behind the mount then don't bother
                }
                else if (coord2.DecAlt < 0.1745329251994)
                {  //If it's behind the mount then don't bother
                }
                else
                {
                    double xx = (float)(Math.Cos(coord.HrAz)) * (1.570796326795 - coord.DecAlt);
                    double yy = (float)(Math.Sin(-coord.HrAz)) * (1.570796326795 - coord.DecAlt);

                    y = (((float)xx / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                    x = (((float)yy / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                    xx = (float)(Math.Cos(coord2.HrAz)) * (1.570796326795 - coord2.DecAlt);
                    yy = (float)(Math.Sin(-coord2.HrAz)) * (1.570796326795 - coord2.DecAlt);

                    y2 = (((float)xx / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;
                    x2 = (((float)yy / -1.5707964f) * SkyLenDiv2) + SkyLenDiv2;


                    if (ReverseLeftRight)
                    {
                        x = SkyLen - x;
                        x2 = SkyLen - x2;
                    }
                    y += ScreenOffsetY;
                    y2 += ScreenOffsetY;
                    x += ScreenOffsetX;
                    x2 += ScreenOffsetX;
                    // A positive sunlight flag at the segment's start picks the in-sun colour for
                    // the whole segment.
                    if (TrajectoryInfo[i, 5] > 0)
                        SkyGraf.DrawLine(TrajColorInSun, x, y, x2, y2);
                    else
                        SkyGraf.DrawLine(TrajColor, x, y, x2, y2);
                }
            }
        }



        /// <summary>
        /// Draws a line between two altitude/azimuth points on SkyGraf, skipping it when either
        /// point is below the horizon. The mirror is applied before the offsets, as in the other
        /// projections.
        /// </summary>
        private void DrawAltAzLine(Pen p, double Al1, double Az1, double Al2, double Az2)
        {
            if (Al2 < 0 || Al1 < 0)
                return;

            float y, x, y2, x2;

            double xx = (float)(Math.Cos(Az1)) * (1.570796326795 - Al1);
            double yy = (float)(Math.Sin(-Az1)) * (1.570796326795 - Al1);

            x = (((float)yy) / -1.5707964f) * SkyLenDiv2 + SkyLenDiv2;
            y = (((float)xx) / -1.5707964f) * SkyLenDiv2 + SkyLenDiv2;

            xx = (float)(Math.Cos(Az2)) * (1.570796326795 - Al2);
            yy = (float)(Math.Sin(-Az2)) * (1.570796326795 - Al2);

            x2 = (((float)yy) / -1.5707964f) * SkyLenDiv2 + SkyLenDiv2;
            y2 = (((float)xx) / -1.5707964f) * SkyLenDiv2 + SkyLenDiv2;

            y += ScreenOffsetY;
            y2 += ScreenOffsetY;
            if (ReverseLeftRight)
            {
                x = SkyLen - x;
                x2 = SkyLen - x2;
            }
            x2 += ScreenOffsetX;
            x += ScreenOffsetX;
            try
            {
                SkyGraf.DrawLine(p, x, y, x2, y2);
            }
            catch { }
        }


        /// <summary>
        /// Same projection and horizon check as the overload above, but it draws on the Graphics it
        /// is given instead of SkyGraf.
        /// </summary>
        private void DrawAltAzLine(Graphics g, Pen p, double Al1, double Az1, double Al2, double Az2)
        {
            if (Al2 < 0 || Al1 < 0)
                return;

            float y, x, y2, x2;

            double xx = (float)(Math.Cos(Az1)) * (1.570796326795 - Al1);
            double yy = (float)(Math.Sin(-Az1)) * (1.570796326795 - Al1);

            x = (((float)yy) / -1.5707964f) * SkyLenDiv2 + SkyLenDiv2;
            y = (((float)xx) / -1.5707964f) * SkyLenDiv2 + SkyLenDiv2;

            xx = (float)(Math.Cos(Az2)) * (1.570796326795 - Al2);
            yy = (float)(Math.Sin(-Az2)) * (1.570796326795 - Al2);

            x2 = (((float)yy) / -1.5707964f) * SkyLenDiv2 + SkyLenDiv2;
            y2 = (((float)xx) / -1.5707964f) * SkyLenDiv2 + SkyLenDiv2;

            y += ScreenOffsetY;
            y2 += ScreenOffsetY;
            if (ReverseLeftRight)
            {
                x = SkyLen - x;
                x2 = SkyLen - x2;
            }
            x2 += ScreenOffsetX;
            x += ScreenOffsetX;
            try
            {
                g.DrawLine(p, x, y, x2, y2);
            }
            catch { }
        }

        /// <summary>
        /// A close only happens when reallyClose is set. Then the planetoid rates and tracking
        /// state are zeroed, the timer stops, the asteroid background task is told to exit, and the
        /// menu is disposed. Any other close is cancelled, so the window is only hidden.
        /// </summary>
        private void SkyWindow_FormClosing(object sender, FormClosingEventArgs e)
        {

            if (reallyClose)
            {
                MyPlanetoidRateDec = TelCon.PlanetoidRateDec = 0;
                MyPlanetoidRateRA = TelCon.PlanetoidRateRA = 0;
                TelCon.PlanetoidPositionInUse = false;
                WhichOrbitWereTracking = 0;
                SkyTimer.Enabled = false;
                AstClass.ExitAsteroidBGT = true;
                menuStrip1.Dispose();
            }
            else
                e.Cancel = true;
            // Runs for both a real and a cancelled close, so the date/time setter and the window
            // are always hidden.
            DateTimeSetter.Visible = false;
            this.Visible = false;
        }
    }
}
