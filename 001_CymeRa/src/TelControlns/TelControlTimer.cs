/*
 * Runs one periodic control tick for a two-axis servo-driven telescope mount, from reading the
 * current position to commanding both motors. The tick first does housekeeping, such as a re-entry
 * guard, a timeout on the slew-end program, sidereal time and logging. It then checks in turn for
 * cancel, unpark, settle-after-stop, park, homing, controller reset, manual buttons, an interlock,
 * uninitialized, not tracking, keypad and step slews; each of these ends the tick early with
 * InTimer and NoServoLoopCnt cleared. If none ends the tick, it advances the RA/Dec goal by the
 * rate adjustments and handles meridian flips or azimuth wrap. It then gets axis rates and desired
 * positions from GetOffsetRates or GetSatelliteRates and, for each axis, either slews or tracks.
 * Last, it finishes slew-end and settling state; any exception is counted, together with the stage
 * it happened at.
 */
using MyUtils;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace TelControlns
{
    internal partial class TelControl : ServoCommNS.ServoComm
    {
        /// <summary>
        /// When forced is true, the tick zeroes both slew distances (Crude), so an axis slews only
        /// if it is already slewing or ForceSlew is set. It also leaves a pending SetupRADecGoals
        /// request for a later unforced tick. The flag is passed on to CalculateScopeTime and
        /// GetOffsetRates.
        /// </summary>
        internal override void TelControlTimer(Boolean forced)
        {
            // EquatorialScope is true for every alignment mode except 0 and 3.
            EquatorialScope = cfg.AlignmentMode != 0;
            if (cfg.AlignmentMode == 3) EquatorialScope=false;

            NoServoLoopCnt = 0;
            // InTimer is set to 1 once a tick gets past its early checks, and it is cleared on
            // every exit. A call that arrives while it is nonzero only bumps the count and
            // returns, until the count reaches 50; that call runs anyway, so a flag left set
            // cannot block ticks for good. For example, if InTimer was left at 1, the next 48
            // calls raise it to 2 through 49 and return, and the 49th call makes it 50 and
            // proceeds.
            if (InTimer != 0)
            {
                InTimer++;
                if (InTimer < 50) return;
            }

            DateTime s;
            double TotalTimeSinceLastTick, Crude;
            Coordinates TrackingRates;
            Coordinates UseGoal, NoOffsetPos, GoalAzAlt;
            double AzRate, AltRate, AzAddTicks, PriRate, SecRate, UseAz, UseAlt;
            double CurrentVelocityErr, CurrentRotation;
            int iUpDown;
            double HrAng, NearFlipHrAng, FlipHrAng, MoveToHA, EndingAlt, AlDistance;
            bool PierWest;
            string Export;

            try
            {
                if (MyUtil.FromSiPi)
                {
                    // The error file is rebuilt whenever the calibration point count differs from
                    // the count seen last, or when PointEnableChanged is set. Only the count is
                    // recorded here.
                    if((LastNumOfCalPoints != PointXP.NumCalPoints) || PointEnableChanged)
                    { MakeErrFile(false); LastNumOfCalPoints = PointXP.NumCalPoints; }
                }

                // SlewEndedScriptRunning holds the DateTime.Now.Ticks value from when the slew-end
                // program started, and 0 when none is running. DateTime ticks are 100 ns, so
                // seconds × 10,000,000 converts the limit to ticks. With a 30 s limit, the process
                // is killed once 300,000,000 ticks have passed; a null or exited process just
                // clears the marker.
                if(SlewEndedScriptRunning > 0)
                {
                    if(SlewEndedProcess == null) SlewEndedScriptRunning = 0;
                    else
                    {
                        if (SlewEndedProcess.HasExited) SlewEndedScriptRunning = 0;
                        else
                        {
                            if (DateTime.Now.Ticks - SlewEndedScriptRunning > cfg.ScriptOnSlewEndMaxSeconds * 10000000)
                            {
                                SlewEndedProcess.Kill();
                                SlewEndedScriptRunning = 0;
                            }
                        }
                    }
                }

                // Longitude is converted to radians before computing local sidereal time.
                LocalSiderealTime = SiderealTime(cfg.SiteLongitude * Deg2Rad, 0);

                // On the first data received from the controller, the encoder difference and the
                // servo clock are synced once; lrec1st latches so this does not repeat.
                if (scReceivedFirst && !lrec1st) { UpdateAlAzEncDiff(); lrec1st = true; ResetServoClock(true); }
                if (ScopeInitialized) BlindTracking = false;

                // Here records the stage the tick has reached; the catch block copies it into
                // Caught, so a logged exception shows where it happened.
                Here = 1;
                if ((cfg.Option3Bits & (int)config.Option3Bit.EnableExtremeActionsLogging) > 0)
                { Export = CollectLogActionData(); if(Export.Length>0) MyUtil.LogActions(Export); }

                // A cancel request stops tracking and the motors, clears the one-shot flag and
                // ends the tick. The PXP points are cleared unless bit 64 of Option3Bits is set.
                if (scCancelAlign)
                {
                    if (Logging && Tracking) MyUtil.AddDebugLine("Tracking Off 'cuz CancelAlignment");
                    Tracking = false;
                    StopScopeMotors(5);
                    scCancelAlign = false;
                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0f;
                    if((cfg.Option3Bits & 64)!=0)
                    {
                    }
                    else
                    {
                        ClearAllPXPPoints();
                    }
                    InTimer = 0;
                    NoServoLoopCnt = 0;
                    return;
                }

                Here = 2;
                // Unpark runs only once FullyBuilt is set, and only if fake servos are active (and
                // not disabled) or scScpBinDone is set.
                if (DoUnPark != 0 && FullyBuilt)
                {
                    if ((scFakeA && !scDisableFakeServos) || scScpBinDone) 
                    {
                        if ((cfg.OptionBits & (int)config.OptionsA.EnableDebugLogging) != 0) MyUtil.AddDebugLine("Here2");
                        TUnPark();
                    }
                }

                Here = 3;
                // From here on a re-entrant call is turned away by the guard at the top of the
                // method.
                InTimer = 1;
                StartedTimer = true;
                Here = 4;

                scAltitudeReverse = AltOpposite;

                Here = 5;
                TelControlCtr++; //(I'm using this to watch CPU usage)
                UpdateConfigurationFromController();

                Here = 6;
                try
                {
                    // The worm-angle updates, the scope time and the current location are read
                    // only when both APEC objects exist. Any exception in this block is swallowed,
                    // so the rest of the tick uses whatever CurRa and CurDec already held.
                    if (APECAz != null && APECAl != null)
                    {
                        APECAz.UpdateWormAngleAndDataPoint(0);
                        APECAl.UpdateWormAngleAndDataPoint(100);

                        CalculateScopeTime(forced);
                        GetCurrentLocation();

                        scRightAscension = CurRa;
                        scDeclination = CurDec;

                        Debug1 = ToStrings.Rads2Timedp(CurRa, 0);
                        Debug2 = ToStrings.Rads2Degs(CurDec, 0);
                    }
                }
                catch
                {
                }

                // LogDebug switches itself off after 21 ticks: LogCnt counts up and resets when it
                // passes 20.
                if (LogDebug)
                {
                    LogCnt++;
                    if (LogCnt > 20)
                    {
                        LogDebug = false;
                        LogCnt = 0;
                    }
                }

                // A goal setup request copies the current RA/Dec into the goal once. Forced ticks
                // leave the flag pending.
                if ((!forced) && SetupRADecGoals)
                {
                    SetupRADecGoals = false;
                    if ((cfg.OptionBits & (int)config.OptionsA.EnableDebugLogging) != 0) MyUtil.AddDebugLine("Setting up ra/dec goals");
                    RealRADecGoal.HrAz = CurRa;
                    RealRADecGoal.DecAlt = CurDec;
                }

                CurRaReal = CurRa;
                CurDeReal = CurDec;

                Here = 7;
                // An axis counts as settled when it moved less than 30 arcsec (30/3600 degrees,
                // about 1.454e-4 rad) since the last tick. Both axes must settle, or both must
                // report stopped.
                if (SlowThenTrack > 0 || scTrackFromHere == 2)// extra processing if we just slowed down so we let it track from here.
                {
                    bool AzSettled = false;
                    bool AlSettled = false;

                    if (Math.Abs(LCurrentAz - CurrentAz) < 30.0 / 3600.0 * Deg2Rad) AzSettled = true;
                    if (Math.Abs(LCurrentAl - CurrentAl) < 30.0 / 3600.0 * Deg2Rad) AlSettled = true;

                    AzSettled = AzSettled && AlSettled;
                    LCurrentAl = CurrentAl;
                    LCurrentAz = CurrentAz;

                    if ((scAlStopped && scAzStopped) || AzSettled)
                    {
                        // The code passed to RADecSetpoint2Here depends on who asked for the stop.
                        // SlowThenTrack above 1 together with track-from-here gives 38,
                        // SlowThenTrack alone gives 3, and track-from-here alone gives 39.
                        if (SlowThenTrack > 1 && scTrackFromHere == 2) RADecSetpoint2Here(38);
                        else if (SlowThenTrack > 1) RADecSetpoint2Here(3);
                        else if (scTrackFromHere == 2) RADecSetpoint2Here(39);
                        SlowThenTrack = 0;
                    }
                    else //either one of the axes are moving
                    {
                        // While either axis is still moving, zero-rate moves are sent again and
                        // the tick ends. This repeats every tick until the settle test passes.
                        scMoveAzMotLoc(0f, 0f, 0f, 11);
                        scMoveAlMotLoc(0f, 0f, 0f);
                        InTimer = 0;
                        LowErrorAWhile = 0;
                        FreezeDecSetpoint = 0f;
                        NoServoLoopCnt=InTimer = 0;
                        return; // continue to try and slow down
                    }
                }

                // The last positions are refreshed on every tick, so the settle test always
                // compares against the previous tick only.
                LCurrentAl = CurrentAl;
                LCurrentAz = CurrentAz;

                Here = 8;
                if (Parking > 0)
                {
                    // Any of the four arrow bits (the low nibble of scKeyBits) aborts a park in
                    // progress. Otherwise Move2Park is called on each tick until it returns true.
                    if ((scKeyBits & 0x0f) != 0)
                    {
                        Parking = 0;
                        Parked = false;
                        StopScopeMotors(6);
                    }
                    else
                    {
                        if (Move2Park())
                        {
                            cfg.WriteConfig("WasParked", 1);
                            // Only park position 0 marks the mount as Parked; every park writes
                            // WasParked to the config.
                            if (WhichPark == 0)
                            {
                                Parked = true;
                            }
                            Parking = 0;
                        }
                    }
                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0f;
                    NoServoLoopCnt=InTimer = 0;
                    return;
                }
                else
                    if (Parked)
                {
                    // The counter stops at 550, so the test for 50 fires exactly once per parked
                    // stretch. Leaving the parked state resets it to 0, so the next park fires the
                    // message again.
                    if (ParkedLoopCounter < 550) ParkedLoopCounter++;  //to stop parked messages every loop
                    if (ParkedLoopCounter == 50)
                    {
                        if ((cfg.Option3Bits & (int)config.Option3Bit.EnableParkStateMessages) > 0)
                        {
                            scIntentionalBlinky = true;
                            scASCOMBlindString = "XM\rYM\r";
                        }
                    }
                }
                else ParkedLoopCounter = 0;

                // While either axis is homing, the tick does nothing else.
                if (PrimHomeState > 0 || SecHomeState > 0)
                {
                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0f;
                    InTimer = 0;
                    NoServoLoopCnt=InTimer = 0;
                    return;
                }

                Here = 9;
                NoOffsetPos = new Coordinates();

                // The upgrade message is shown at most once per run, and only for a reported
                // version between 0 and 1.8.
                if (scCymeRaVersion > 0 && scCymeRaVersion < 1.8 && !ShowedVersionMessageS)
                {
                    ShowedVersionMessageS = true;
                    MyUtil.MessageBoxShow("The CymeRa Scope Servo Controller firmware version is less than 1.8.  Please Upgrade.....", "", 8);
                }
                if (ScopeInitialized)
                {
                    // The scope counts as moved once either raw motor encoder goes beyond ±10
                    // ticks.
                    if (AzMotEncRaw > 10 || AzMotEncRaw < -10 || AlMotEncRaw > 10 || AlMotEncRaw < -10) ScopesBeenMoved = true;
                }

                // A controller reset is assumed when the controller's millisecond clock is below
                // 18000 and has changed since the last tick, on an initialized, moved, non-fake
                // scope. RecoveredFromReset keeps this from firing on every tick: it is set when a
                // reset is handled and cleared on the next tick where the condition is false. If
                // sc_mSecClockRolledOver is set, nothing is restored, but the tick still ends
                // here.
                if (ScopeInitialized && !scFakeA && ScopesBeenMoved && scScpMilliseconds < 18000 && !RecoveredFromReset && !(scScpMilliseconds == LstScpMilSec))
                {
                    //18000 is about 3sec after a reset, give time for everything  to settle down.
                    if(sc_mSecClockRolledOver> 0)
                    {
                        //we don't know what happened, but saving the scope encoder positions in the old position source
                        //will help.
                    }
                    else
                    {

                        if ((cfg.Option3Bits & (int)config.Option3Bit.EnableSaveePositionOnReset) > 0 )
                        {
                            if ((cfg.Option2Bits & (Int32)config.Option2Bit.UsesaveMotEncoderonReset) > 0)
                            {
                                // The saved scope encoder position is turned into motor ticks;
                                // multiplying by Rev2Rad and then dividing by it cancels out, so
                                // the result is AlMotorTicksPerRev × scAlScpEncLoc /
                                // AlScopeTicksPerRev. For example, 1000 of 4000 scope ticks with
                                // 100000 motor ticks per rev gives 25000.
                                double temp = (scAlScpEncLoc / AlScopeTicksPerRev) * Rev2Rad;
                                SetNewAlMotLoc((double)AlMotorTicksPerRev * (temp / Rev2Rad), false, 20);
                            }
                            if ((cfg.Option2Bits & (Int32)config.Option2Bit.UsesaveScopeEncoderonReset) > 0)
                            {
                                // The same conversion is done for azimuth, using the azimuth scope
                                // and motor ticks per revolution.
                                double temp = (scAzScpEncLoc / AzScopeTicksPerRev) * Rev2Rad;
                                scSetNewAzMotLoc((double)AzMotorTicksPerRev * (temp / Rev2Rad), false, 20);
                            }
                        }
                        else
                        {
                            // Without the save-position option, the scope is marked uninitialized
                            // instead.
                            ScopeInitialized = false; // resync which will happen on main window shown event.
                        }

                        // Each axis is commanded to one tick past its current encoder location at
                        // rate 1.0e4. The goal state is then reset and the motors stopped.
                        scMoveAzMotLoc(scAzMotEncLoc + 1, 1.0e4, 0, 15);
                        scMoveAlMotLoc(scAlMotEncLoc + 1, 1.0e4, 0);
                        LowErrorAWhile = 0;
                        FreezeDecSetpoint = 0f;
                        UpdateAlAzEncDiff();
                        ResetAGots();
                        if ((cfg.OptionBits & (int)config.OptionsA.EnableDebugLogging) != 0) MyUtil.AddDebugLine("Detected Controller Reset!!");
                        scNeedToResetServoClock = true;
                        StopScopeMotors(7);
                        ControllerDidReset = true; //this should cause a full initialization at the next timer loop (0.5sec?)
                        RecoveredFromReset = true;

                    }

                    // Both exits record the clock value, so the test for a changed clock compares
                    // against the previous tick.
                    LstScpMilSec = scScpMilliseconds;
                    NoServoLoopCnt=InTimer = 0;
                    return;
                }
                else
                {
                    RecoveredFromReset = false;
                }

                LstScpMilSec = scScpMilliseconds;
                Here = 10;

                // The altitude is sent to the controller again once it has drifted more than 10°
                // from the value last sent. This happens only when not slewing, not tracking by
                // rate, and with the summed axis errors below 0.2 * Rad2Deg.
                if (Math.Abs(CurrentAl - scLastSetAltitude) > 10 * Deg2Rad)
                
                {
                    if (!SlewingNow)
                    {
                        if (!TrackingByRate)
                        {
                            if (Math.Abs(GAlError) + Math.Abs(GAzError) < 0.2 * Rad2Deg)
                                scSetControllerAltitude(CurrentAl);
                        }
                    }

                }

                s = ScopeTime;
                // The elapsed time comes from ScopeTime ticks times 1e-7, which gives seconds. For
                // example, 5,000,000 ticks gives 0.5 s. The result is used below to advance the
                // goal.
                TotalTimeSinceLastTick = s.Ticks - LastDateTime;
                LastDateTime = ScopeTime.Ticks;
                TotalTimeSinceLastTick *= 0.0000001;
                Here = 11;

                // The rate adjustments are rebuilt from scratch on every tick: the base adders,
                // plus the offset-axis adders, plus a fixed RA amount for tracking rate 2 or 1.
                RARateAdjust = RARateAdder;
                DecRateAdjust = DecRateAdder;

                RARateAdjust += RAOffsetAxisRateAdder;
                DecRateAdjust += DecOffsetAxisRateAdder;

                if (iTrackingRate == 2) RARateAdjust += 1.991830034696e-07;
                else if (iTrackingRate == 1) RARateAdjust += 1.7869478091033305e-06;

                // IsRAPulseGuiding is a countdown of ticks. With proximity detection enabled,
                // after more than two loops and a maximum position error under 0.2 arcsec it is
                // forced to 1, so the decrement below ends the pulse on this tick. The loop count
                // resets when the countdown reaches zero.
                if (IsRAPulseGuiding > 0)
                {
                    PulseGuidingLoopsRA++;
                    if((cfg.Option2Bits & (Int32)config.Option2Bit.EnableDoEndPulseGuideProximityDetection)!=0)
                    {
                        //if we are within 0.2arcsec of where we want to be, then call it done!
                        if(PulseGuidingLoopsRA > 2 && GetMaxPositionError() < (0.2 * Asec2Rad))
                        {
                            IsRAPulseGuiding = 1;
                        }
                    }
                    IsRAPulseGuiding -= 1; // SimpleMovement and individual RA funcitons should start this counter
                    if (IsRAPulseGuiding == 0) PulseGuidingLoopsRA = 0;
                }
                // The Dec pulse countdown works the same way as the RA one, with its own loop
                // counter.
                if (IsDecPulseGuiding > 0)
                {
                    PulseGuidingLoopsDec++;
                    if ((cfg.Option2Bits & (Int32)config.Option2Bit.EnableDoEndPulseGuideProximityDetection) != 0)
                    {
                        if (PulseGuidingLoopsDec > 2 && GetMaxPositionError() < (0.2 * Asec2Rad))
                        {
                            IsDecPulseGuiding = 1;
                        }
                    }
                    IsDecPulseGuiding -= 1;
                    if (IsDecPulseGuiding == 0) PulseGuidingLoopsDec = 0;
                }
                if (TCPlanets != null && TCPlanets.TrackingPlanetMoonSun)
                {
                    // After a planet recalculation, the goal jumps to the new setpoint, and the
                    // rate adjustments are zeroed for this tick so they are not added on top of
                    // it.
                    if (TCPlanets.DidPlanetReCalc)
                    {
                        RARateAdjust = DecRateAdjust = 0.0;
                        RealRADecGoal.HrAz = TCPlanets.SetpointRtAsc;
                        RealRADecGoal.DecAlt = TCPlanets.SetpointDec;
                        TCPlanets.DidPlanetReCalc = false;
                        TCPlanetTrackingSunMoonPlanetCnt = 0;
                    }
                    else
                    {
                        // Between recalculations, the planet's rates (converted from arcsec to
                        // rad) are added, and the goal is advanced by rate × elapsed seconds. For
                        // example, 1e-6 rad/s over 0.5 s moves HrAz by 5e-7 rad.
                        DecRateAdjust += TCPlanets.RateDec * Asec2Rad;
                        RARateAdjust += TCPlanets.RateRtAsc * Asec2Rad;
                        RealRADecGoal.HrAz += RARateAdjust * TotalTimeSinceLastTick;
                        RealRADecGoal.DecAlt += DecRateAdjust * TotalTimeSinceLastTick;
                    }
                }
                else if (PlanetoidPositionInUse)
                {
                    // Orbit positions replace the goal outright; the rate adjustments are not
                    // applied to the goal in this branch.
                    UpdateOrbitRADec();

                    RealRADecGoal.HrAz = PlanetoidPositionNowRA;
                    RealRADecGoal.DecAlt = PlanetoidPositionNowDec;
                }
                else
                {
                    // In the default case, the planetoid rates are added and the goal is advanced
                    // by rate × elapsed time. The adjusted rates are also passed to GetOffsetRates
                    // below.
                    DecRateAdjust += PlanetoidRateDec;
                    RARateAdjust += PlanetoidRateRA;
                    RealRADecGoal.HrAz += RARateAdjust * TotalTimeSinceLastTick;
                    RealRADecGoal.DecAlt += DecRateAdjust * TotalTimeSinceLastTick;
                }

                if (TCPlanets != null)
                {
                    LastTCPlanetsTracking = TCPlanets.TrackingPlanetMoonSun;
                }

                if (UpdateJogAmountEW)
                {
                    UpdateJogAmountEW = false;
                }

                if (UpdateJogAmountNS)
                {
                    UpdateJogAmountNS = false;
                }

                // Joystick axes turn into directions only while button state 1 is held. The sign
                // of JoyY or JoyX picks the direction and zero clears it; with no joystick or
                // button, all four directions are cleared.
                if (MyJoy != null)
                {
                    MyJoy.timerTick();
                    if (MyJoy.JoyButtons == 1)
                    {
                        if (MyJoy.JoyY > 0) { JUp = true; JDown = false; }
                        if (MyJoy.JoyY < 0) { JUp = false; JDown = true; }
                        if (MyJoy.JoyY == 0) JDown = JUp = false;
                        if (MyJoy.JoyX > 0) { JCW = true; JCCW = false; }
                        if (MyJoy.JoyX < 0) { JCW = false; JCCW = true; }
                        if (MyJoy.JoyX == 0) JCCW = JCW = false;
                    }
                    else JDown = JCCW = JCW = JUp = false;
                }
                else JDown = JCCW = JCW = JUp = false;

                // The keypad bits map as bit 0 left, bit 1 right, bit 2 up, bit 3 down, bit 4
                // speed, bit 5 enter and bit 6 escape.
                KLeft = (scKeyBits & 0x01) != 0;
                KRight = (scKeyBits & 0x02) != 0;
                KUp = (scKeyBits & 0x04) != 0;
                KDown = (scKeyBits & 0x08) != 0;
                KSpeed = (scKeyBits & 0x10) != 0;
                KEnter = (scKeyBits & 0x20) != 0;
                KEscape = (scKeyBits & 0x40) != 0;

                // LastAltOpp is updated only while neither Up nor Down is pressed, so the
                // direction mirror stays fixed for the whole of a press.
                if (!Down && !Up) LastAltOpp = AltOpposite;
                if (Up || Down || CW || CCW || JUp || JDown || JCCW || JCW)
                {
                    VButtonPressed = true;

                    // Manual motion drives toward a location ±1.5e9 ticks away. Each tick re-sends
                    // this while a button is held, so the axis keeps moving at the chosen rate.
                    AzAddTicks = 1.5e9;
                    // The altitude direction is reversed for an opposite-side mount unless the
                    // mirror option is set. The reversal at AltAzInSouth can undo it: if both
                    // apply, ×(−1) twice leaves +1.5e9.
                    if (LastAltOpp && (cfg.Option3Bits & (int)config.Option3Bit.EnableAltOppMirrorGEM) == 0)
                    {
                        AzAddTicks = AzAddTicks * -1.0;
                    }

                    if (MyJoy != null && MyJoy.JoyButtons == 1)
                    {
                        UseGoal = new Coordinates();
                        TrackingRates = new Coordinates();
                        GetOffsetRates(CurrentLoc, RealRADecGoal, 0.0, 0.0, 10000, UseGoal, false, TrackingRates);

                        // Joystick rate = |deflection × slew rate| + the motor sidereal rate × the
                        // goal rate that GetOffsetRates returns in UseGoal. Tracking motion is
                        // therefore kept while the stick moves the axis.
                        AltRate = Math.Abs(MyJoy.JoyY * AlSlewRate) + MyUtil.TicksPerRev2SiderealRate(AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec) * UseGoal.DecAlt;
                        AzRate = Math.Abs(MyJoy.JoyX * AzSlewRate) + MyUtil.TicksPerRev2SiderealRate(AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri) * UseGoal.HrAz;

                    }
                    else if (!Pan)
                    {
                        AltRate = AlSlewRate;
                        AzRate = AzSlewRate;
                    }
                    else
                    {
                        AltRate = AlPanRate;
                        AzRate = AzPanRate;
                    }


                    if (AltAzInSouth && (cfg.Option3Bits & (int)config.Option3Bit.EnableAltOppMirrorGEM)==0)
                    {
                        AzAddTicks = AzAddTicks * -1.0;  // if Alt is running Az also runs in opposite direction
                    }

                    // Up and Down drive the altitude axis, using the signed value held in
                    // AzAddTicks.
                    if (Up || JUp)
                    {
                        scMoveAlMotLoc(AzAddTicks, AltRate, 0);
                        MovingAxisPrimary = false;
                    }
                    if (Down || JDown)
                    {
                        scMoveAlMotLoc(-AzAddTicks, AltRate, 0);
                        MovingAxisPrimary = false;
                    }
                    if (CW || JCW)
                    {
                        scMoveAzMotLoc(1.5e9, AzRate, 0, 16);
                        MovingAxisSecondary = false;
                    }
                    if (CCW || JCCW)
                    {
                        scMoveAzMotLoc(-1.5e9, AzRate, 0, 17);
                        MovingAxisSecondary = false;
                    }

                    FreezeDecSetpoint = 0;
                    LowErrorAWhile = 0;
                    NoServoLoopCnt=InTimer = 0;
                    // The tick ends on every tick while any direction is held; VButtonPressed
                    // remembers the press for the release step below.
                    return;
                }
                // On release, both axes get zero-rate moves, and SlowThenTrack is set to 5. The
                // settle branch near the top then calls RADecSetpoint2Here(3) once the axes stop,
                // which re-anchors the goal where the mount ended up.
                if (VButtonPressed)
                {
                    SlowThenTrack = 5;
                    VButtonPressed = false;
                    scNeedTrackFromHere = true;
                    scMoveAzMotLoc(0f, 0f, 0f, 11);
                    scMoveAlMotLoc(0f, 0f, 0f);

                    NoServoLoopCnt=InTimer = 0;
                    return;
                }

                Here = 13;
                if (TELNELIX_1Meter)
                {
                    // When scTimeOutA is set, scXPECSync takes the value of FakePECAl.
                    if (scTimeOutA) scXPECSync = FakePECAl;
                    // While sync is false, a tick counter runs. Past 100 ticks, and once the
                    // override time is older than FloorDownOverrideMaxTime, every tick clears all
                    // motion and tracking, sends zero-rate moves and ends. A true sync resets both
                    // the counter and the override time.
                    if (!scXPECSync)
                    {
                        TELNELIXFloorDownTimer++;
                        if (TELNELIXFloorDownTimer > 100)
                        {
                            if (DateTime.Now.Ticks - TELNELIXFloorOverrideTime > FloorDownOverrideMaxTime)
                            {
                                CW = CCW = Down = Up = false;
                                Tracking = false;
                                SlewingAz = false;
                                SlewingAl = false;
                                Parking = 0;
                                RAOffsetAxisRateAdder = DecOffsetAxisRateAdder = 0;
                                scMoveAzMotLoc(0f, 0f, 0f, 11);
                                scMoveAlMotLoc(0f, 0f, 0f);
                                MovingAxisPrimary = false;
                                MovingAxisSecondary = false;
                                NoServoLoopCnt=InTimer = 0;
                                return;
                            }
                        }
                    }
                    else
                    {
                        TELNELIXFloorOverrideTime = 0;
                        TELNELIXFloorDownTimer = 0;
                    }
                }

                // An uninitialized scope does nothing else. For equatorial modes (not 0 or 3) with
                // blind tracking enabled, azimuth is driven at the motor sidereal rate toward a
                // far target, unless StopPushed is set.
                if (!ScopeInitialized)
                {
                    if (cfg.AlignmentMode != 0 && cfg.AlignmentMode != 3 && (((cfg.OptionBits & (int)config.OptionsA.EnableBlindTracking) != 0 || BlindTracking)))
                    {
                        double AzSaidRate = MyUtil.TicksPerRev2SiderealRate(AzMotorTicksPerRev,MyUtil.ServoLoopFreqPri);
                        Parked = false;
                        if (!StopPushed) scMoveAzMotLoc(scAzMotEncLoc + scFarEnoughAwayAz, AzSaidRate, 0, 18);
                    }
                    FreezeDecSetpoint = 0;
                    LowErrorAWhile = 0;
                    NoServoLoopCnt=InTimer = 0;
                    return;
                }

                if (!Tracking)
                {
                    GAzError = GAlError = 0.0;
                    // On the first tick after tracking stops, both axes are held at their current
                    // encoder locations at zero rate. LTracking is updated so the hold is sent
                    // only once.
                    if (LTracking)
                    {
                        scMoveAlMotLoc(scAlMotEncLoc, 0, 0);
                        scMoveAzMotLoc(scAzMotEncLoc, 0, 0, 11);
                    }
                    LTracking = Tracking;
                    StopScopeMotors(8);
                    SlewingAz = SlewingAl = SlewingNow = false;
                    SlewStarted = SlewEnded = false;
                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0;
                    NoServoLoopCnt=InTimer = 0;
                    return;
                }

                // When tracking has just started or track-from-here is requested, the goal is
                // reset to the current position. Both calls can run on the same tick.
                if (!LTracking || scTrackFromHere == 1)
                {
                    //we just started tracking, so get to where we really want to go.
                    if (!LTracking)
                    {
                        RADecSetpoint2Here(61);
                    }
                    if (scTrackFromHere == 1)
                    {
                        RADecSetpoint2Here(62);
                    }
                }
                LTracking = Tracking;

                //hand controller movement...
                if (scKeyPadPressed)
                {
                    // KeyStppedIt stops the log line from repeating; the tick ends on every tick
                    // while the keypad is pressed.
                    if (!KeyStppedIt && (cfg.OptionBits & (int)config.OptionsA.EnableDebugLogging) != 0) MyUtil.AddDebugLine("Keypad Pressed Stopped Slew");
                    KeyStppedIt = true;
                    MovingAxisPrimary = false;
                    MovingAxisSecondary = false;
                    MovingAxisTertiary = false;
                    if (SlewingAl || SlewingAz)
                    {
                        // A slew interrupted by the keypad gets SlowThenTrack = 6. The settle
                        // branch at the top then re-anchors with code 3, or 38 if track-from-here
                        // is also set.
                        SlowThenTrack = 6;
                        scMoveAzMotLoc(0f, 0f, 0f, 19);
                        scMoveAlMotLoc(0f, 0f, 0f);
                    }

                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0;
                    NoServoLoopCnt=InTimer = 0;
                    return;
                }
                KeyStppedIt = false;

                Here = 14;
                if (DoingStepSlewToAltitude)
                {
                    // A stepped slew starts its final leg once the altitude passes the configured
                    // threshold.
                    if (ScopeAl > FirstSlewAltitudeToStartFinalSlew)
                    {
                        DoingStepSlewToAltitude = false;
                        Slew(FinalSlewRA, FinalSlewDec);

                        NoServoLoopCnt=InTimer = 0;
                        return;
                    }
                }
                // The primary axis angle is in degrees and not wrapped. For example, 50000 ticks
                // at 200000 ticks per rev gives 90°. The CCW limit angle includes the motor offset
                // and is rounded to 3 decimals.
                CurrentAxisAngleNotChoppedDegsPri = scAzMotEncLoc / cfg.AzMotTicksPerRev * 360.0;
                CCWAngleLimitDegs = Math.Round((double)((cfg.LimitAnglePrimaryCCW + scAzMotOffset) / cfg.AzMotTicksPerRev * 360.0), 3);
                // While tracking at or beyond the CCW limit (raw encoder at or below it) with the
                // slew-past-limit option, a slew to the current goal starts once. An ILLEGAL
                // result is turned back to NONE.
                if (Tracking && !SlewingAl && !SlewingAz &&
                    (cfg.OptionBits & (int)config.OptionsA.SlewPastLimitToOtherSide) > 0
                    && AzMotEncRaw <= cfg.LimitAnglePrimaryCCW)
                {
                    if (SlewOtherSideOfLimit == MotionDirection.NONE)
                    {
                        Slew(RealRADecGoal.HrAz, RealRADecGoal.DecAlt);
                        if (SlewOtherSideOfLimit == MotionDirection.ILLEGAL) SlewOtherSideOfLimit = MotionDirection.NONE;//Slew does not slew past the limit, makes transition smoother from fake to real encoders
                    }
                }
                if (SlewOtherSideOfLimit > MotionDirection.NONE)
                {
                    //See if we're slewing back home (or towards the pole as appropriate).
                    GoalAzAlt = new Coordinates();
                    HrDec2AltAz(RealRADecGoal.HrAz, RealRADecGoal.DecAlt, GoalAzAlt, true);
                    if (SlewOtherSideOfLimit == MotionDirection.MOTION_CCW)
                    {
                        // CurrentVelocityErr holds the unlimited motor angle in radians here. When
                        // the goal azimuth is less than 30° ahead of it, the goal is restored from
                        // TempRtDecGoal, a slew back starts and the tick ends.
                        CurrentVelocityErr = (scAzMotEncLoc / AzMotorTicksPerRev) * Twopi; //(unlimited 'virtual' motor position.
                        if (GoalAzAlt.HrAz - CurrentVelocityErr < 30.0 * Deg2Rad)
                        {
                            //OK, By the time this julime date hits the Earth, we'll be slewing back
                            //towards home
                            RealRADecGoal.HrAz = TempRtDecGoal.HrAz;
                            RealRADecGoal.DecAlt = TempRtDecGoal.DecAlt;
                            Slew(TempRtDecGoal.HrAz, TempRtDecGoal.DecAlt);
                            SlewOtherSideOfLimit = MotionDirection.NONE;
                            NoServoLoopCnt=InTimer = 0;
                            return;
                        }
                    }
                    else
                    {
                        // In the other direction, the tick ends on every tick while the scope
                        // azimuth is less than 30° past the goal azimuth. All steps below are
                        // skipped on those ticks.
                        if (ScopeAz - GoalAzAlt.HrAz < 30.0 * Deg2Rad)
                        {
                            //OK, By the time this julime date hits the Earth, we'll be slewing back
                            //towards home
                            NoServoLoopCnt=InTimer = 0;
                            return;
                        }
                    }
                }

                if (cfg.AlignmentMode == 2) //EQUATORIAL2FORK
                {
                    HrAng = CurHr;
                    if (SlewingAl || SlewingAz)
                    {
                        SlewingAl = true; // simulator blacks out when slewingAz is true
                    }
                    if (!SlewingAz && !SlewingAl && Tracking)
                    {
                        // The near-flip window runs from 15 arcmin (0.25°) before the flip hour
                        // angle up to it. For example, a fuzzy west of 5° and an overlap of 2°
                        // give 7° and 6.75°. AltOpposite picks the normal or the under-pole fuzzy
                        // value.
                        if (AltOpposite)
                        {
                            NearFlipHrAng = (cfg.FuzzyMeridianWest + cfg.TrackPastMeridianOverlap) * Deg2Rad - (15.0 / 60.0 * Deg2Rad);
                            FlipHrAng = (cfg.FuzzyMeridianWest + cfg.TrackPastMeridianOverlap) * Deg2Rad;
                            NearMFlip = IsBetween(HrAng, FixHrAngle(FlipHrAng), FixHrAngle(NearFlipHrAng));
                        }
                        else
                        {
                            NearFlipHrAng = (cfg.FuzzyMeridianWestUnder + cfg.TrackPastMeridianOverlap) * Deg2Rad - (15.0 / 60.0 * Deg2Rad);
                            FlipHrAng = (cfg.FuzzyMeridianWestUnder + cfg.TrackPastMeridianOverlap) * Deg2Rad;
                            NearMFlip = IsBetween(HrAng, FixHrAngle(FlipHrAng), FixHrAngle(NearFlipHrAng));
                        }
                    }
                    else NearMFlip = false;


                    Here = 15;
                    // A manual flip starts on the rising edge of DoManualFlip; LastNoManFlip holds
                    // the previous value.
                    if (DoManualFlip && !LastNoManFlip)
                    {
                        SlewingSeg1Al = SlewingSeg2Al = SlewingSeg1Az = SlewingSeg2Az = false;
                        SlewingAl = SlewingAz = SlewingNow = true;

                        iUpDown = InFuzzyUpDown(CurHr, true);
                        // Inside the fuzzy zone, or on the up/down side matching the mount side,
                        // the target hour angle is 2° beyond the fuzzy boundary on the other side.
                        // AltOpposite and iUpDown pick which boundary is used.
                        if (InFuzzy(CurHr, false) || (iUpDown == 1 && AltOpposite) ||
                            (iUpDown == 2 && !AltOpposite))
                        {
                            DoingManualFlip = true;
                            PreManMFlipRA = RealRADecGoal.HrAz;
                            NewFlipSide = !AltOpposite;
                            DoingManualFlip = true;
                            if (AltOpposite)
                            {
                                if (iUpDown == 2)
                                {
                                    MoveToHA = (-cfg.FuzzyMeridianEastUnder + 2.0) * Deg2Rad;
                                }
                                else
                                {
                                    MoveToHA = (-cfg.FuzzyMeridianWest - 2.0) * Deg2Rad;
                                }
                            }
                            else
                            {
                                if (iUpDown == 2)
                                {
                                    MoveToHA = (-cfg.FuzzyMeridianWestUnder - 2.0) * Deg2Rad;
                                }
                                else
                                {
                                    MoveToHA = (-cfg.FuzzyMeridianEast + 2.0) * Deg2Rad;
                                }
                            }
                            // The hour-angle offset becomes an RA by adding sidereal time, wrapped
                            // into 0..2π. For example, a sidereal time of 1.0 rad and a fuzzy west
                            // of 5° give an offset of −7° (−0.1222 rad), so the goal is 0.8778
                            // rad.
                            MoveToHA = ScopeSiderealTime + MoveToHA;
                            if (MoveToHA > Twopi) MoveToHA -= Twopi;
                            if (MoveToHA < 0.0) MoveToHA += Twopi;

                            RealRADecGoal.HrAz = MoveToHA;


                            if (Logging) { MyUtil.AddDebugLine("PreFlipRa=" + Math.Round(PreManMFlipRA * Rad2Hrs, 5).ToString() + "NewFlipRa=" + Math.Round(MoveToHA * Rad2Hrs, 5).ToString()); }
                        }
                        else
                        {
                            // Otherwise the goal RA becomes sidereal time + (2π − CurHr), which
                            // mirrors the current hour angle; the flip request is cleared at once.
                            MoveToHA = Twopi - CurHr;
                            MoveToHA = ScopeSiderealTime + MoveToHA;
                            if (MoveToHA > Twopi) MoveToHA -= Twopi;
                            if (MoveToHA < 0.0) MoveToHA += Twopi;
                            RealRADecGoal.HrAz = MoveToHA;
                            if (Logging) { MyUtil.AddDebugLine("PreFlipRa=" + Math.Round(PreManMFlipRA * Rad2Hrs, 5).ToString() + "OppositeHAFlipRa=" + Math.Round(MoveToHA * Rad2Hrs, 5).ToString()); }
                            DoingManualFlip = DoManualFlip = false;
                        }
                    }
                    if (DoingManualFlip)
                    {
                        // A flip ends when the mount side matches NewFlipSide, and the pre-flip RA
                        // is then restored as the goal. If slewing stops first, the flip ends
                        // without restoring it.
                        if (NewFlipSide == AltOpposite)
                        {
                            RealRADecGoal.HrAz = PreManMFlipRA;
                            DoManualFlip = false;
                            DoingManualFlip = false;
                        }
                        else if (!SlewingAl && !SlewingAz)
                        {
                            DoManualFlip = false;
                            DoingManualFlip = false;
                        }
                    }
                    LastNoManFlip = DoManualFlip;
                    if (SlewingAl || SlewingAz)
                    {
                        // Pier side is predicted with the second argument false while slewing, and
                        // !SatelliteStopFlip while tracking. The will* counters only tally the
                        // results.
                        PierWest = WillPierBeWestLookingEast((RealRADecGoal.HrAz), false);
                        if (PierWest)
                        {
                            willbetrue++;
                        }
                        else willbefalse++;
                        willbeTrue1++;
                    }
                    else
                    {
                        PierWest = WillPierBeWestLookingEast((RealRADecGoal.HrAz), (!SatelliteStopFlip));
                        if (PierWest)
                        {
                            willbetrue++;
                        }
                        else willbefalse++;
                        willbeTrue2++;
                    }

                    Here = 16;
                    // A mismatch between the predicted pier side and the current one needs a flip.
                    if (PierWest != AltOpposite)
                    {
                        //(Math.Abs(testgoalx - CurRa) > 0.5*Deg2Rad||Math.Abs(RealRADecGoal.DecAlt - CurDec) > Deg2Rad*0.5)  was added to prevent fake hangup when clicking on map during simul ( i think).
                        if (((((Math.Abs(RealRADecGoal.HrAz - CurRa) > 0.5 * Deg2Rad || Math.Abs(RealRADecGoal.DecAlt - CurDec) > Deg2Rad * 0.5) && (cfg.OptionBits & (int)config.OptionsA.KeepaboveMeridianPoint) != 0) ||
                             ((cfg.OptionBits & (int)config.OptionsA.SlewPastLimitToOtherSide) != 0))) && !SatelliteStopFlip)
                        {
                            SlewingSeg1Al = SlewingSeg2Al = SlewingSeg1Az = SlewingSeg2Az = false;

                            // The move goes to azimuth 270° with an altitude 10° from the pole
                            // reference. In the north that gives 100° for pier west and 80°
                            // otherwise; in the south, 260° for pier west and 280° otherwise.
                            if (cfg.SiteLatitude < 0) EndingAlt = 270.0 * Deg2Rad;
                            else EndingAlt = 90.0 * Deg2Rad;
                            if (PierWest)
                            {
                                if (cfg.SiteLatitude < 0) CoordinatedMoveAzAlt(270.0 * Deg2Rad, EndingAlt + (-10.0 * Deg2Rad));
                                else CoordinatedMoveAzAlt(270.0 * Deg2Rad, EndingAlt + (10.0 * Deg2Rad));
                            }
                            else
                            {
                                if (cfg.SiteLatitude < 0) CoordinatedMoveAzAlt(270.0 * Deg2Rad, EndingAlt + (10.0 * Deg2Rad));
                                else CoordinatedMoveAzAlt(270.0 * Deg2Rad, EndingAlt - (10.0 * Deg2Rad));
                            }

                            SlewingNow = SlewingAz = SlewingAl = true;
                            LowErrorAWhile = 0;
                            FreezeDecSetpoint = 0;
                            NoServoLoopCnt=InTimer = 0;
                            return;
                        }
                        FreezeDecSetpoint = 0;
                        LowErrorAWhile = 0;
                        if (Logging && Tracking) MyUtil.AddDebugLine("Tracking Off 'cuz Reached Meridian");
                        Tracking = false;
                        NeedFlip = true;
                    }
                    else
                    {
                        NeedFlip = false;
                    }
                }
                else
                {
                    NeedFlip = false;
                    // With the no-wrap option, tracking stops once CurrentAz comes within 30
                    // arcsec of a full turn (2π).
                    if ((cfg.OptionBits & (int)config.OptionsA.AzimuthNoWrap) > 0)
                    {
                        if (CurrentAz > Twopi - 30.0 / 3600.0 * Deg2Rad)
                        {
                            if (Logging && Tracking) MyUtil.AddDebugLine("Tracking Off 'cuz Configured for AzimuthNoWrap.");
                            Tracking = false;
                        }
                    }
                }
                LastAzForNoWrap = CurrentAz;

                Here = 17;
                UseGoal = new Coordinates();
                if (SlewCommanded)
                {
                    SlewCommanded = false;
                }

                // The keep-above route is computed only while slewing or just after a slew starts.
                // Without the option, its rates and goals are disabled.
                if ((cfg.Option3Bits & (int)config.Option3Bit.NewMeridianCondition) != 0)
                {
                    if ((SlewingAz || SlewingAl) || SlewStarted)
                    {
                        Find_KeepAbove_Route();
                    }
                }
                else KeepAboveUseRatesAndGoals = false;

                TrackingRates = new Coordinates();
                Coordinates TmpUseGoal = new Coordinates();
                // The goal used for rates includes the manual jog offsets, which are kept apart
                // from RealRADecGoal.
                TmpUseGoal.HrAz = RealRADecGoal.HrAz + JogAmountEW;
                TmpUseGoal.DecAlt = RealRADecGoal.DecAlt + JogAmountNS;
                if(TrackingSat && SatTrackClass!=null )
                {
                    GetSatelliteRates(CurrentLoc, TmpUseGoal, TrackingRates, NoOffsetPos);
                }
                else
                {
                    DestinationOffsetRtAsc = DestinationOffsetDec = 0;
                    if (KeepAboveUseRatesAndGoals && ((SlewingAz || SlewingAl) || SlewStarted))
                    {
                        // A KeepAboveGoal.HrAz of exactly 0.123456 selects the keep-above goal;
                        // any other value uses the jogged goal. The rates and the desired axis
                        // position are read below from TrackingRates and NoOffsetPos.
                        if (KeepAboveGoal.HrAz == 0.123456)
                        {
                            GetOffsetRates(CurrentLoc, KeepAboveGoal, RARateAdjust, DecRateAdjust, 10000, TrackingRates, forced, NoOffsetPos);
                        }
                        else
                        {
                            GetOffsetRates(CurrentLoc, TmpUseGoal, RARateAdjust, DecRateAdjust, 10000, TrackingRates, forced, NoOffsetPos);

                        }
                    }
                    else
                    {
                        GetOffsetRates(CurrentLoc, TmpUseGoal, RARateAdjust, DecRateAdjust, 10000, TrackingRates, forced, NoOffsetPos);
                    }
                }
                if ((cfg.Option3Bits & (int)config.Option3Bit.EnableExtremeActionsLogging) > 0)
                {
                    Export = "curLocPri=" + (CurrentLoc.HrAz * Rad2Deg).ToString() +
                        " curLocSec=" + (CurrentLoc.DecAlt * Rad2Deg).ToString() +
                        " DesAxPosPri=" + (NoOffsetPos.HrAz * Rad2Deg).ToString() +
                        " DesAxPosSec=" + (NoOffsetPos.DecAlt * Rad2Deg).ToString() +
                        " RAGoal=" + (RealRADecGoal.HrAz * Rad2Hrs).ToString() +
                        " DecGoal=" + (RealRADecGoal.DecAlt * Rad2Deg).ToString();
                    MyUtil.LogActions(Export);
                }
                // From here on UseGoal names the desired axis position, with no offset.
                UseGoal = NoOffsetPos;


                PriRate = TrackingRates.HrAz;
                SecRate = TrackingRates.DecAlt;



                scTimerTickHappened = true; //this flag gets checked elsewhere to ensure a tick happened before advancing DONTTOUCH


                // LowErrorAWhile counts consecutive steady-tracking ticks with both axis errors
                // under 0.7 arcsec, up to 100000. Any other tick resets it.
                if (Tracking && !SlewingNow && Math.Abs(GAlError) < 0.7 * Asec2Rad && Math.Abs(GAzError) < 0.7 * Asec2Rad)
                {
                    if (LowErrorAWhile < 100000) LowErrorAWhile++;
                }
                else
                {
                    LowErrorAWhile = 0;
                }
                // Crude is the azimuth distance that decides whether to slew. It is |GAzError|
                // reduced below 2π, or, with chopped slewing, the distance from goal to current,
                // zeroed below the threshold. It is then folded into 0..π, so 350° becomes 10°.
                Crude = Math.Abs(GAzError);
                while (Crude >= Twopi) Crude -= Twopi;
                if ((cfg.OptionBits & (int)config.OptionsA.ChopSlewing) != 0)
                {
                    Crude = Math.Abs(UseGoal.HrAz - CurrentAz);
                    if (Crude < cfg.SlewThresholdPri * Deg2Rad) Crude = 0.0;
                }

                if (Crude > Pi) Crude = Math.Abs(Twopi - Crude);
                else Crude = Math.Abs(Crude);

                // Forced ticks, and an RA rate adjustment above 150 arcsec in its units while not
                // slewing, zero Crude, so distance alone will not start a slew.
                if (forced) Crude = 0.0;
                if (!SlewingAz)
                {
                    if (Math.Abs(RARateAdjust) > 150.0 * Asec2Rad) Crude = 0.0;
                }
                // Below the horizon, the offset-axis rates and the moving-axis flags are cleared.
                if (IsBelowHorizon)
                {
                    DecOffsetAxisRateAdder = RAOffsetAxisRateAdder = 0;
                    MovingAxisSecondary = MovingAxisPrimary = false;
                }

                // If either motor is in manual, the motors are stopped once; tracking is switched
                // off on every tick while this lasts.
                if (AlMotorMan || AzMotorMan)
                {
                    if (!StoppedOnManual)
                    {
                        StoppedOnManual = true;
                        StopScopeMotors(9);
                    }
                    if (Logging && Tracking) MyUtil.AddDebugLine("Tracking Off 'cuz MotorsInManual");
                    Tracking = false;
                }
                else
                    StoppedOnManual = false;

                Here = 18;
                // The desired azimuth in motor ticks is its fraction of a turn × ticks per rev.
                // For example, π rad at 200000 ticks per rev gives 100000.
                UseAz = NoOffsetPos.HrAz / Twopi * AzMotorTicksPerRev;

                // MovingAxisPrimary keeps the slew flags set, unless below the horizon, where the
                // motion is stopped instead.
                if (MovingAxisPrimary)
                {
                    if (IsBelowHorizon)
                    {
                        MovingAxisSecondary = MovingAxisPrimary = false;
                        StopScopeMotors(10);
                    }
                    else
                    {
                        SlewingAz = true; //i hate having to do this.
                        SlewingNow = true;
                    }
                }
                else
                {
                    // Azimuth slews when the distance exceeds the primary threshold (not rate
                    // tracking, not chopped), or when it is already slewing or a slew is forced,
                    // as long as SlewOtherSideOfLimit is not below NONE.
                    if ((((Crude > cfg.SlewThresholdPri * Deg2Rad && !TrackingByRate && (cfg.OptionBits & (int)config.OptionsA.ChopSlewing) == 0) || (SlewingAz || ForceSlew)))
                        && SlewOtherSideOfLimit >= MotionDirection.NONE)
                    {
                        if ((cfg.Option3Bits & (int)config.Option3Bit.NewMeridianCondition) != 0)
                        {
                            if (KeepAboveUseRatesAndGoals)
                            {
                                // With the new meridian condition, the keep-above axis target is
                                // used when its rates and goals are active.
                                SlewAzimuth(PriRate, KeepAboveAxis);
                            }
                            else
                            {
                                SlewAzimuth(PriRate, NoOffsetPos);
                            }
                        }
                        else
                        {
                            SlewAzimuth(PriRate, NoOffsetPos);
                        }
                    }
                    else
                    {
                        if (!scKeyPadPressed && !(MovingAxisPrimary == true))
                        {
                            // PriRate is turned from a sidereal multiple into a motor rate via the
                            // sidereal tick rate of the axis.
                            PriRate = MyUtil.TicksPerRev2SiderealRate(AzMotorTicksPerRev, MyUtil.ServoLoopFreqPri) * PriRate;

                            if (SlewingAz)
                            {
                                // The slew goal stops SlewB4Az degrees short on the side it is
                                // approached from. A negative rate aims above the goal and a
                                // positive rate below it.
                                if (PriRate < 0) AzSlewGoal = UseGoal.HrAz + cfg.SlewB4Az * Deg2Rad;
                                else AzSlewGoal = UseGoal.HrAz - cfg.SlewB4Az * Deg2Rad;

                                MoveRaAz(AzSlewGoal);
                            }

                            else
                            {
                                // Tracking drives toward a far target in the direction of the
                                // rate, at |rate| capped at the slew rate. For example, a rate of
                                // −300 sends the axis to loc − scFarEnoughAwayAz at 300, or at
                                // AzSlewRate if that is smaller.
                                if (PriRate < 0)
                                {
                                    PriRate = -PriRate;
                                    if (PriRate > AzSlewRate) PriRate = AzSlewRate;
                                    scMoveAzMotLoc(scAzMotEncLoc - scFarEnoughAwayAz, PriRate, 0, 21);
                                }
                                else
                                {
                                    if (PriRate > AzSlewRate) PriRate = AzSlewRate;
                                    scMoveAzMotLoc(scAzMotEncLoc + scFarEnoughAwayAz, PriRate, 0, 22);
                                }
                            }
                        }
                    }
                }
                // The desired azimuth ticks are kept in LastAzTicks; the altitude value goes to
                // LastAltTicks below.
                LastAzTicks = UseAz;

                Here = 19;
                //Do the Altitude...

                Crude = Math.Abs(UseGoal.DecAlt - CurrentAl);
                // The altitude distance is folded into 0..π the same way as azimuth. Chopped
                // slewing and forced ticks zero it.
                if (Crude >= Twopi) Crude -= Twopi;
                if (Crude > Pi) Crude = Math.Abs(Twopi - Crude);
                Crude = Math.Abs(Crude);
                Here = 20;
                if ((cfg.OptionBits & (Int32)config.OptionsA.ChopSlewing) != 0) Crude = 0.0;
                if (forced) Crude = 0.0;
                // The desired altitude in motor ticks uses the same fraction-of-a-turn conversion
                // as UseAz.
                UseAlt = NoOffsetPos.DecAlt / Twopi * AlMotorTicksPerRev;
                if (!SlewingAl)
                {
                    if (Math.Abs(DecRateAdjust) > 150.0 * Asec2Rad) Crude = 0.0;
                }

                Here = 21;
                // MovingAxisSecondary forces altitude slewing, unless below the horizon, where the
                // motion is stopped instead.
                if (MovingAxisSecondary)
                {
                    if (IsBelowHorizon)
                    {
                        MovingAxisSecondary = MovingAxisPrimary = false;
                        StopScopeMotors(11);
                    }
                    else
                    {
                        SlewingAl = true;
                        SlewingNow = true;
                    }
                }

                else
                {
                    // The altitude slew test has no limit-side check; chopped slewing was already
                    // handled by zeroing Crude.
                    if ((Crude > cfg.SlewThresholdSec * Deg2Rad &&
                        !TrackingByRate) ||
                        (SlewingAl || ForceSlew))
                    {
                        if ((cfg.Option3Bits & (int)config.Option3Bit.NewMeridianCondition) != 0)
                        {
                            if (KeepAboveUseRatesAndGoals)
                            {
                                SlewAltitude(SecRate, KeepAboveAxis);
                            }
                            else
                            {
                                SlewAltitude(SecRate, NoOffsetPos);
                            }
                        }
                        else
                        {
                            SlewAltitude(SecRate, NoOffsetPos);
                        }
                    }
                    else
                    {
                        if (!scKeyPadPressed)
                        {
                            SlewingAl = false;
                            // The altitude rate is turned from a sidereal multiple into a motor
                            // rate, just as PriRate was.
                            SecRate = MyUtil.TicksPerRev2SiderealRate(AlMotorTicksPerRev, MyUtil.ServoLoopFreqSec) * SecRate;

                            if (DecRateAdjust == 0.0 && cfg.AlignmentMode != 0 && cfg.AlignmentMode != 3 && (cfg.OptionBits & (int)config.OptionsA.EQFreezeDecServo) != 0 &&
                                ((cfg.OptionBits & (int)config.OptionsA.ChopSlewing) == 0))
                            {   //Equatorial mounts have no business letting the servo fight against a nondesirable Dec position.
                                // FreezeDecSetpoint at 0 means no Dec has been captured yet. Every
                                // early return and every slew clears it, so the hold point is
                                // captured again from DesiredNow after any break.
                                if (FreezeDecSetpoint == 0.0) FreezeDecSetpoint = DesiredNow.DecAlt;
                                // The Dec error is turned into motor ticks and its sign flipped
                                // for southern sites. For example, 1e-5 rad at 200000 ticks per
                                // rev is about 0.318 ticks. The brushless position error is added
                                // to the base location.
                                CurrentVelocityErr = (FreezeDecSetpoint - CurrentAl) / Twopi * AlMotorTicksPerRev;
                                if (cfg.SiteLatitude < 0) CurrentVelocityErr = -CurrentVelocityErr;

                                CurrentRotation = scAlMotEncLoc;
                                if (scBrushlessController) CurrentRotation += BLPositionErrorAl;
                                if (!DoingInit) scMoveAlMotLoc(CurrentRotation + CurrentVelocityErr, InternalPulldown, 0);
                            }
                            else
                            {
                                // Otherwise altitude goes toward a far target. A negative rate
                                // reverses the direction, a southern latitude reverses it again,
                                // and the rate is capped at the slew rate.
                                AlDistance = scFarEnoughAwayAl;
                                if (SecRate < 0)
                                {
                                    SecRate = -SecRate;
                                    AlDistance = -scFarEnoughAwayAl;
                                }
                                if (cfg.SiteLatitude < 0) AlDistance = -AlDistance;
                                if (SecRate > AlSlewRate) SecRate = AlSlewRate;
                                scMoveAlMotLoc(scAlMotEncLoc + AlDistance, SecRate, 0);
                            }
                        }
                    }
                }
                LastAltTicks = UseAlt;

                Here = 22;

                if (!SlewingAz && !SlewingAl && IsBelowHorizon)
                {
                    // Below the horizon and not slewing, tracking stops only when the altitude
                    // limit for the current azimuth is under 90°. Any larger value is only logged.
                    double azlim = cfg.CurrentAlLimit(ScopeAz) * Rad2Deg;
                    if (azlim < 90)
                    {
                        if (Logging && Tracking)
                        {
                            MyUtil.AddDebugLine("Tracking Off 'cuz Reached Altitude Limit. Al=" + (ScopeAl * Rad2Deg).ToString() +
                                " Az=" + (ScopeAz * Rad2Deg).ToString() +
                                " ra=" + (CurRa * Rad2Deg).ToString() + " Dec=" + (CurDec * Rad2Deg).ToString() +
                                " CurAlLim=" + azlim.ToString());
                        }
                        Tracking = false;
                    }
                    else
                    {
                        if (Logging)
                        {
                            MyUtil.AddDebugLine("Math Error in Altitude limit check Al=" + (ScopeAl * Rad2Deg).ToString() +
                                " Az=" + (ScopeAz * Rad2Deg).ToString() +
                                " ra=" + (CurRa * Rad2Deg).ToString() + " Dec=" + (CurDec * Rad2Deg).ToString() +
                                " CurAlLim=" + azlim.ToString());
                        }
                    }
                }

                //Have we completed a slew yet....?

                if (SlewStarted && !SlewingAl && !SlewingAz)
                {
                    SlewStarted = false;
                    SlewEnded = true;
                    if ((cfg.Option3Bits & (int)config.Option3Bit.EnableRunProgramOnSlewEnd) > 0)
                    {
                        if (SlewEndedScriptRunning > 0) { NoServoLoopCnt = InTimer = 0; return; }

                        try
                        {
                            // The program is started only if its file exists; any failure while
                            // starting it is ignored.
                            if (System.IO.File.Exists(cfg.ScriptOnSlewEnd))
                            {
                                if ((cfg.OptionBits & (int)config.OptionsA.EnableDebugLogging)!=0) MyUtil.AddDebugLine("RunProgram on SlewEnd: " + cfg.ScriptOnSlewEnd);
                               
                                    SlewEndedProcess = new System.Diagnostics.Process(); 
                                    SlewEndedProcess.StartInfo.FileName = cfg.ScriptOnSlewEnd;
                                    SlewEndedProcess.StartInfo.Arguments = "";
                                    SlewEndedProcess.Start();
                                    SlewEndedScriptRunning = DateTime.Now.Ticks;
                            }
                        }
                        catch { }
                    }
                }

                // TrackingAfterSlewPri and TrackingAfterSlewSec hold DateTime tick deadlines. With
                // the no-backlash option, a settled axis pulls its deadline in to now. The
                // secondary deadline is checked only once the primary one has passed.
                IsSettledPri = IsTrackingSettledPri();
                IsSettledSec = IsTrackingSettledSec();
                if(DateTime.Now.Ticks < TrackingAfterSlewPri)
                {
                    if((cfg.Option3Bits & (int)config.Option3Bit.UseNoBacklashOnSettleCheck)>0)
                    {
                        if (IsSettledPri)
                        {
                            TrackingAfterSlewPri = DateTime.Now.Ticks;
                        }
                    }
                }else if(DateTime.Now.Ticks < TrackingAfterSlewSec)
                {
                    if ((cfg.Option3Bits & (int)config.Option3Bit.UseNoBacklashOnSettleCheck) > 0)
                    {
                        if(IsSettledSec)
                        {
                            TrackingAfterSlewSec = DateTime.Now.Ticks;
                        }
                    }
                }

                // Any slewing keeps SlewingNow set and restarts the NotSlewing count.
                if (SlewingAz || SlewingAl)
                {
                    LowErrorAWhile = 0;
                    FreezeDecSetpoint = 0;
                    SlewingNow = true;
                    NotSlewing = 0.0;
                }
                else
                {
                    // NotSlewing counts changes of the ScopeTime second, up to 1e7. SlewingNow
                    // clears after SlewSettlingTime of them; for example, a setting of 3 clears it
                    // on the third change. With the no-backlash option, it clears as soon as both
                    // axes settle.
                    if (s.Second != LastSecond) NotSlewing++;
                    if (NotSlewing > 1.0E7) NotSlewing = 1.0E7;
                    if (NotSlewing >= (int)cfg.SlewSettlingTime) SlewingNow = false;
                    if (SlewingNow)
                    {
                        if((cfg.Option3Bits & (int)config.Option3Bit.UseNoBacklashOnSettleCheck)>0)
                        {
                            if (IsSettledPri && IsSettledSec)
                            {
                                NotSlewing = cfg.SlewSettlingTime + 1;
                                SlewingNow = false;
                            }
                        }
                    }
                }
                LastSecond = s.Second;
                Here = 12;
        }

            catch (Exception e)
            {
                // A failed tick is counted and tagged with the stage reached. InTimer is cleared
                // so the guard does not block the next tick.
                Catched++;
                Caught = Here;
                InTimer = 0;
                if ((cfg.OptionBits & (Int32)config.OptionsA.EnableDebugLogging) != 0) MyUtil.AddDebugLine(" exception in ScopeTimer! Catched = " + Catched.ToString() + " Exc=" + e.Message + " Caught = " + Caught.ToString());
            }



            // Every path that reaches the end leaves the guard and the loop counter cleared.
            NoServoLoopCnt = 0;
            InTimer = 0;
        }
    }
}
