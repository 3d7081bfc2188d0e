/*
 * Computes the rates each axis must move at to follow a target, and keeps the scope's time base.
 * GetSatelliteRates works from a predicted satellite path. GetOffsetRates handles a fixed or
 * offset sky goal, or uses analytic alt-az formulas; both write the shared GAzRate/GAlRate and
 * GAzError/GAlError fields. CalculateScopeTime derives ScopeTime and ScopeSiderealTime from the
 * servo's millisecond counter when available, and otherwise from the send time or the PC clock.
 * ResetServoClock re-bases that counter. GetHADiff and IsBetween are angle helpers that handle
 * wrap-around at 2π.
 */
using System;
using MyUtils;

namespace TelControlns
{
    internal partial class TelControl : ServoCommNS.ServoComm // TelControl
    {
        #region  Log-related stuff
        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        private string CollectLogActionData()
        {
            string logdata = "";

            return logdata;
        }
        #endregion

        #region  Common functions
        /// <summary>
        /// Both angles are first wrapped into 0..2π. The result is the shorter way round, from 0 to
        /// π, and never negative.
        /// </summary>
        private double GetHADiff(double ha1, double ha2)
        {
            while (ha1 < 0)
                ha1 += MyUtils.CNST.TWO_PI;
            while (ha1 > MyUtils.CNST.TWO_PI)
                ha1 -= MyUtils.CNST.TWO_PI;
            while (ha2 < 0)
                ha2 += MyUtils.CNST.TWO_PI;
            while (ha2 > MyUtils.CNST.TWO_PI)
                ha2 -= MyUtils.CNST.TWO_PI;
            // For example, ha1 = 0.1 and ha2 = 6.2 differ by 6.1, which is not under π, so the
            // result is 2π − 6.2 + 0.1 ≈ 0.183.
            if (ha1 >= ha2)
            {
                if (ha1 - ha2 < MyUtils.CNST.PI)
                    return ha1 - ha2;
                else
                    return (MyUtils.CNST.TWO_PI - ha1 + ha2);
            }
            else
            {
                if (ha2 - ha1 < MyUtils.CNST.PI)
                    return ha2 - ha1;
                else
                    return ((MyUtils.CNST.TWO_PI) - ha2 + ha1);
            }
        }
        #endregion

        #region RotationRate Core Functions
        /// <summary>
        /// Builds axis rates from the satellite's predicted position now and one second later. It
        /// adds a correction proportional to the gap between Here and the current satellite
        /// position, and returns the position and rates through its Coordinates arguments.
        /// </summary>
        private void GetSatelliteRates(Coordinates Here, Coordinates RealRaDecGoalc,
            Coordinates Rates, Coordinates DesAxisPos)
        {
            // nah and dt are both 1/86400 of a day, i.e. one second.
            double nah = 0.00001157407407407407407407407407407;

            const double dt = 0.0000115740740740740740740740740740740740740740740740740740740740740740740743333333333333;
            // Sid is 2π/86400 ≈ 7.27e-5 rad, the turn of a full circle spread over one second of a
            // day.
            const double Sid = 6.28318530718 * dt;
            double RA = 0;
            double Dec = 0;
            double RA2 = 0;
            double Dec2 = 0;
            double Dis = 0;

            double difRA, difDec;
            double DifAzimuthRate, DifAltitudeRate, ErrAzimuth, ErrAltitude;

            Dis = SatTrackClass.GetCurrentPositionOfSatellite(0.0d,
                JulDayForSat, ref RA, ref Dec);

            RA += DestinationOffsetRtAsc;
            Dec += DestinationOffsetDec;

            Dis = SatTrackClass.GetCurrentPositionOfSatellite(nah,  // nah = 1 second to the day
                JulDayForSat, ref RA2, ref Dec2);
            RA2 += DestinationOffsetRtAsc;
            Dec2 += DestinationOffsetDec;
            // Dis is the value returned for the later position. Multiplied by 4, it scales the
            // error terms below.
            Dis = Dis * 4.0d;
            RealRaDecGoalc.HrAz = RA;
            RealRaDecGoalc.DecAlt = Dec;
            HrDec2AltAz(RA, Dec, SatCurAxisPos, true);
            // Sid is taken off the later RA before conversion, so the one-second change measured
            // next excludes that rotation.
            HrDec2AltAz(RA2 - Sid, Dec2, SatFutureAxisPos, true);

            // where the satellite is now and where it will be in one second:

            // Azimuth differences are taken the short way round, across the axis's 0/2π too.
            DifAzimuthRate = Math.IEEERemainder(SatFutureAxisPos.HrAz - SatCurAxisPos.HrAz, MyUtils.CNST.TWO_PI);
            DifAltitudeRate = SatFutureAxisPos.DecAlt - SatCurAxisPos.DecAlt;

            // Dividing by Sid expresses each one-second change as a multiple of Sid; a change of
            // 2·Sid in azimuth gives a rate of 2.
            DifAzimuthRate = DifAzimuthRate / Sid;
            DifAltitudeRate = DifAltitudeRate / Sid;

            DesAxisPos.HrAz = SatCurAxisPos.HrAz;
            DesAxisPos.DecAlt = SatCurAxisPos.DecAlt;

            // where the sky says we are now, in az-alt:
            HrDec2AltAz(Here.HrAz, Here.DecAlt, SatHereAxisPos, true);

            // calculating the rate necessary to turn Here to the desired position:

            ErrAzimuth = Math.IEEERemainder(SatCurAxisPos.HrAz - SatHereAxisPos.HrAz, MyUtils.CNST.TWO_PI) / Sid;
            ErrAltitude = (SatCurAxisPos.DecAlt - SatHereAxisPos.DecAlt) / Sid;

            ErrAzimuth = ErrAzimuth * Dis;
            ErrAltitude = ErrAltitude * Dis;

            // Each final rate is the satellite's own motion plus the scaled position error. The
            // results go into both Rates and the G*Rate fields.
            Rates.HrAz = GAzRate = DifAzimuthRate + ErrAzimuth;
            Rates.DecAlt = GAlRate = DifAltitudeRate + ErrAltitude;

            difRA = RA - Here.HrAz;
            difDec = Dec - Here.DecAlt;

            // Raw RA/Dec differences go to the satellite tracker, while the G*Error fields are
            // zeroed for this mode.
            SatTrackClass.SetupTrackErrors(difRA, difDec);
            GAlError = GAzError = 0.0d;

            DoneSatelliteRates = true;
        }

        /// <summary>
        /// Produces tracking rates for RealRADecGoalc, with per-second RA/Dec offsets, in one of
        /// three ways chosen by option bits. RetCo receives the goal's current axis position
        /// whichever way is used.
        /// </summary>
        private void GetOffsetRates(Coordinates Here, Coordinates RealRADecGoalc,
            double RAOffset, double DEOffset, double ErrorGain,
            Coordinates Rates, bool Forced, Coordinates RetCo)
        {
            Coordinates HereAxis = new Coordinates();
            Coordinates DesiredFuture = new Coordinates();
            double difDec, difRA;
            double DifRate, ErrAzimuth, ErrAltitude;

            // The look-ahead is 3 seconds. Here 7.292124E-05 is the sky's rotation in rad/s, so
            // each look-ahead spans 3 × 7.292124E-05 rad.
            double SIDEREALDAY = 3.0f;

            HrDec2AltAz(RealRADecGoalc.HrAz,
                        RealRADecGoalc.DecAlt, DesiredNow, true);
            RetCo.HrAz = DesiredNow.HrAz;
            RetCo.DecAlt = DesiredNow.DecAlt;

            // Analytic rates with no error term. In mode 0, with A' = π − azimuth wrapped to
            // 0..2π: altitude rate = sin A'·cos φ, and azimuth rate = sin φ + tan(alt)·cos A'·cos
            // φ.
            if ((cfg.Option3Bits & 1048576) > 0)
            {
                GAlError = GAzError = 0.0d;
                if (cfg.AlignmentMode == 0)
                {
                    double tcurraz = MyUtils.CNST.PI - CurrentAz;
                    if (tcurraz < 0) tcurraz += MyUtils.CNST.TWO_PI;
                    Rates.DecAlt = (GAlRate = Math.Sin(tcurraz) * Math.Cos(ScopeLatitude));
                    Rates.HrAz = (GAzRate = Math.Sin(ScopeLatitude) +
                        Math.Tan(CurrentAl) * Math.Cos(tcurraz) *
                        Math.Cos(ScopeLatitude));
                }
                else if (cfg.AlignmentMode == 3)
                {
                    string exString = "";
                    double tyolat, tcurraz;
                    // Mode 3 uses the same formulas with the latitude shifted by 90°.
                    tyolat = cfg.SiteLatitude * MyUtils.CNST.DEG_RAD + MyUtils.CNST.PI / 2.0d;
                    tcurraz = MyUtils.CNST.PI - CurrentAz;
                    if (tcurraz < 0) tcurraz += MyUtils.CNST.TWO_PI;
                    try
                    {
                        Rates.DecAlt = (GAlRate = Math.Sin(tcurraz) * Math.Cos(tyolat));
                        Rates.HrAz = (GAzRate = Math.Sin(tyolat) + Math.Tan(CurrentAl) * Math.Cos(tcurraz) * Math.Cos(tyolat));
                    }
                    catch (Exception e)
                    {
                        exString = e.Message;
                    }

                    if (exString.Length > 0)
                    {
                        Rates.HrAz = (GAzRate = 0.0d);
                    }
                }
                else
                {
                    // In any other mode, only the primary axis moves, at rate 1.
                    Rates.DecAlt = GAlRate = 0.0d;
                    Rates.HrAz = GAzRate = 1.0d;
                }
            }
            else if ((cfg.OptionBits & 8) != 0)
            {
                // Projects Here 3 seconds ahead, so the rate is the axis change divided by the sky
                // rotation over that span, with no error correction.
                HrDec2AltAz(Here.HrAz, Here.DecAlt, HereAxis, false);
                HrDec2AltAz(Here.HrAz - SIDEREALDAY * (7.292124E-05), Here.DecAlt,
                            DesiredFuture, true);

                difRA = DesiredFuture.HrAz - HereAxis.HrAz;
                difDec = DesiredFuture.DecAlt - HereAxis.DecAlt;

                Rates.DecAlt = (GAlRate = difDec / ((7.292124E-05) * SIDEREALDAY));
                Rates.HrAz = (GAzRate = difRA / ((7.292124E-05) * SIDEREALDAY));

                GAlError = GAzError = 0.0d;
            }
            else
            {
                HrDec2AltAz(Here.HrAz, Here.DecAlt, HereAxis, true);

                // The goal moves back by 3 seconds of sky rotation and forward by 3 seconds of
                // each offset.
                HrDec2AltAz(RealRADecGoalc.HrAz - SIDEREALDAY * (7.292124E-05) + RAOffset * SIDEREALDAY,
                    RealRADecGoalc.DecAlt + DEOffset * SIDEREALDAY, DesiredFuture, true);

                // some quickfix handling for what seems to be an azimuth problem ranging from 270~0(359.987)
                if (DesiredFuture.HrAz >= (MyUtils.CNST.PI * 2 - MyUtils.CNST.PI / 2) && HereAxis.HrAz < (MyUtils.CNST.PI / 2))
                {
                    // For example, DesiredFuture 6.2 with HereAxis 0.05 becomes 6.2 − 2π ≈ −0.083,
                    // so the difference is −0.133 instead of 6.15.
                    DesiredFuture.HrAz -= MyUtils.CNST.PI * 2;
                }
                else
                {
                    if (DesiredFuture.HrAz < (MyUtils.CNST.PI / 2) && HereAxis.HrAz >= (MyUtils.CNST.PI * 2 - MyUtils.CNST.PI / 2))
                    {
                        DesiredFuture.HrAz += MyUtils.CNST.PI * 2;
                    }
                }

                if (DesiredNow.HrAz >= (MyUtils.CNST.PI * 2 - MyUtils.CNST.PI / 2) && HereAxis.HrAz < (MyUtils.CNST.PI / 2))
                {
                    DesiredNow.HrAz -= MyUtils.CNST.PI * 2;
                }
                else
                {
                    if (DesiredNow.HrAz < (MyUtils.CNST.PI / 2) && HereAxis.HrAz >= (MyUtils.CNST.PI * 2 - MyUtils.CNST.PI / 2))
                    {
                        DesiredNow.HrAz += MyUtils.CNST.PI * 2;
                    }
                }

                // The position errors are the goal's current axis position minus Here. They are
                // kept in the G*Error fields.
                GAzError = DesiredNow.HrAz - HereAxis.HrAz;
                GAlError = DesiredNow.DecAlt - HereAxis.DecAlt;

                double xdifAl = 0;
                // The modified-angle difference is only printed for comparison; difDec is
                // recomputed from the plain angles right after.
                if (cfg.DoNonLinearAltitude == 1)
                {
                    xdifAl = DesiredFuture.DecAlt - HereAxis.DecAlt;
                    difDec = GetModifiedAngle(DesiredFuture.DecAlt) - GetModifiedAngle(HereAxis.DecAlt);
                    Console.WriteLine("tmpDifAl=" + Math.Round(xdifAl, 7).ToString() + "  difAl=" + Math.Round(difDec, 7).ToString() + "  Diff=" + Math.Round(difDec - xdifAl, 7).ToString());
                }

                difDec = DesiredFuture.DecAlt - HereAxis.DecAlt;
                difRA = DesiredFuture.HrAz - HereAxis.HrAz;

                // Each error term is scaled by ErrorGain and that axis's configured gain, then
                // clamped to ±15.
                DifRate = 15.0d;
                // While the after-slew time stamp is still in the future, measured in DateTime
                // ticks, the altitude error is held at 0. The azimuth check below works the same
                // way.
                if ((cfg.Option4Bits & 1) > 0 && (TrackingAfterSlewSec > System.DateTime.Now.Ticks))
                {
                    ErrAltitude = 0;
                }
                else
                {
                    ErrAltitude = GAlError * ErrorGain * cfg.AlErrorGain;
                    if (ErrAltitude > DifRate) ErrAltitude = DifRate;
                    if (ErrAltitude < -DifRate) ErrAltitude = -DifRate;
                }
                if ((cfg.Option3Bits & 1073741824) > 0 && (TrackingAfterSlewPri > System.DateTime.Now.Ticks))
                {
                    ErrAzimuth = 0;
                }
                else
                {
                    ErrAzimuth = GAzError * ErrorGain * cfg.AzErrorGain;
                    if (ErrAzimuth > DifRate) ErrAzimuth = DifRate;
                    if (ErrAzimuth < -DifRate) ErrAzimuth = -DifRate;
                }

                // If the goal moves exactly with the sky, the 3-second difference is 3 ×
                // 7.292124E-05 and the feed-forward part is 1.
                Rates.DecAlt = difDec / ((7.292124E-05) * SIDEREALDAY) + ErrAltitude;
                Rates.HrAz = difRA / ((7.292124E-05) * SIDEREALDAY) + ErrAzimuth;

                GAzRate = Rates.HrAz;
                GAlRate = Rates.DecAlt;
            }
        }
        #endregion

        #region Time Funcs
        /// <summary>
        /// Sets ScopeTime, and then ScopeSiderealTime from it and the site longitude, on every
        /// path. It uses the PC clock on timeout or when forced, the servo millisecond counter when
        /// scCymeRaVersion &gt; 1.9, and otherwise the last sent time.
        /// </summary>
        private void CalculateScopeTime(bool forced)
        {
            if (scTimeOutA)
            {
                ScopeTime = System.DateTime.Now;
                ScopeSiderealTime = LocalSiderealTimeScpTm(cfg.SiteLongitude * MyUtils.CNST.DEG_RAD, ScopeTime);
            }
            else if (scCymeRaVersion > 1.9 && !forced)
            {
                // When tracking has just been switched on and more than 4 hours (14,400,000 ms)
                // have passed on the servo clock since the base time, a clock reset is requested.
                if (Tracking && !LLTracking) // we've just enabled tracking
                {
                    if (scScpMilliseconds - ScopeMillisecondsAtBaseTime > 4 * 60 * 60 * 1000)
                    {
                        scNeedToResetServoClock = true;
                        MyUtils.MyUtil.AddDebugLine("We just reset the ServoClock");
                    }
                }
                LLTracking = Tracking;
                if (scNeedToResetServoClock)
                {
                    ResetServoClock();
                    ScopeSiderealTime = LocalSiderealTimeScpTm(cfg.SiteLongitude * MyUtils.CNST.DEG_RAD, ScopeTime);
                }
                else if (sc_mSecClockRolledOver > 0)
                // we are missing a packet - so reset servoclock after 3 packets go by
                {
                    // Past 2 on this counter the clock is re-based. Until then, ScopeTime is taken
                    // from the PC clock.
                    sc_mSecClockRolledOver++;
                    if (sc_mSecClockRolledOver > 2)
                    {
                        // at this point ScopeTime is out of date and needs to be reset
                        ResetServoClock();
                        sc_mSecClockRolledOver = 0;
                        ScopeSiderealTime = LocalSiderealTimeScpTm(cfg.SiteLongitude * MyUtils.CNST.DEG_RAD, ScopeTime);
                        return;
                    }
                    ScopeTime = DateTime.Now; // this will prevent the time straying to far off.
                    ScopeSiderealTime = LocalSiderealTimeScpTm(cfg.SiteLongitude * MyUtils.CNST.DEG_RAD, ScopeTime);
                }
                else
                {
                    // we have a valid packet of information
                    double xTemp = (double)scScpMilliseconds - ScopeMillisecondsAtBaseTime;
                    // ScopeTime = BaseTime + (servo ms since base × calibration factor +
                    // MillisecondsOffset).
                    xTemp *= ServoCalibrationFactor;
                    xTemp += (double)MillisecondsOffset;
                    TempDT = BaseTime;
                    ScopeTime = TempDT.AddMilliseconds(xTemp);
                    TimeDiffBetweenScopeAndSent = ScopeTime - scScpSentTime;
                    TimeDiffBetweenSentAndReceived = scScpReceiveTime - scScpSentTime;

                    // Each call stores the sent time minus ScopeTime in DateTime ticks. The buffer
                    // is evaluated only when the pointer wraps.
                    TicksDiffAvg[TicksAvgBufPtr] = scScpSentTime.Ticks - ScopeTime.Ticks;
                    if (++TicksAvgBufPtr >= TicksAvgBufLen)
                    {
                        TicksAvgBufPtr = 0;
                        long midx = 0;
                        for (int midy = 0; midy < TicksAvgBufLen; midy++) midx += TicksDiffAvg[midy];
                        // The sum is divided by 10 and then by 10,000 ticks per millisecond. Ten
                        // entries totalling 300,000 ticks give 3 ms.
                        midx /= 10;
                        AverageTicksDiffScopeComputer = midx / 10000;

                        // A positive average means ScopeTime runs behind the sent time, so the
                        // offset moves by 1 ms per full buffer toward it.
                        if (AverageTicksDiffScopeComputer > 1) MillisecondsOffset++;
                        else if (AverageTicksDiffScopeComputer < -1) MillisecondsOffset--;
                    }
                }
                ScopeSiderealTime = LocalSiderealTimeScpTm(cfg.SiteLongitude * MyUtils.CNST.DEG_RAD, ScopeTime);
            }
            else if (!forced)
            {
                // Without a usable servo counter, the base and ScopeTime follow the last sent time
                // and the offset is zeroed.
                BaseTime = scScpSentTime;
                ScopeTime = scScpSentTime;
                TimeDiffBetweenScopeAndSent = ScopeTime - scScpSentTime;
                MillisecondsOffset = 0;
                ScopeSiderealTime = LocalSiderealTimeScpTm(cfg.SiteLongitude * MyUtils.CNST.DEG_RAD, ScopeTime);
            }
            else
            {
                ScopeTime = System.DateTime.Now;
                ScopeSiderealTime = LocalSiderealTimeScpTm(cfg.SiteLongitude * MyUtils.CNST.DEG_RAD, ScopeTime);
            }
        }

        /// <summary>
        /// Re-bases ScopeTime on the last sent time. Outside timeout mode, it also records the
        /// servo counter as the new base, zeroes the offset and clears the reset request.
        /// </summary>
        private void ResetServoClock(bool ForceReset = false)
        {
            LastTimerTime = System.DateTime.Now;
            if (scTimeOutA)
            {
                BaseTime = scScpSentTime;
                ScopeTime = scScpSentTime;
            }
            else
            {
                MillisecondsOffset = 0;
                ScopeMillisecondsAtBaseTime = scScpMilliseconds;
                BaseTime = scScpSentTime;
                ScopeTime = scScpSentTime;
                scNeedToResetServoClock = false;
            }
        }
        #endregion

        /// <summary>
        /// Uses strict comparisons, so the endpoints never count. When sp1 − sp2 exceeds π, the
        /// range wraps past 0: sp1 = 6.0, sp2 = 0.5 and val = 0.2 gives true.
        /// </summary>
        private bool IsBetween(double val, double sp1, double sp2)
        {
            // takes into account when sp1 and sp2 result in a path of >180degrees
            if (sp1 - sp2 > MyUtils.CNST.PI)
            {
                if (val > sp1) return true;
                if (val < sp2) return true;
                return false;
            }

            // In this case the range runs from sp1 up to sp2. When sp1 > sp2 by π or less, the
            // result is always false.
            if (val < sp2 && val > sp1) return true;
            return false;
        }
    }
}
