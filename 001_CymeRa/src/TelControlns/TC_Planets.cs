/*
 * Wraps a Planets calculator set up for the configured site. A low-priority background thread
 * refreshes positions every second it wakes up. Callers pick a body with the one-argument
 * CalculatePlanet and turn on TrackingPlanetMoonSun. From then on the thread keeps SetpointRtAsc,
 * SetpointDec, RateRtAsc and RateDec current for PlanetName and sets DidPlanetReCalc after each
 * refresh. These fields are shared between the thread and its callers. Setting KillPlanetThread
 * ends the loop.
 */
using System.Threading;
using System.Windows.Forms;
using ConfigCntrl;
using PlanetsNS;
using MyUtils;

namespace TelControlns
    {
    class TC_Planets
        {
        internal Planets planets = null;
        internal double PlanetoidUpdateJD = 0.0;
        internal double RateRtAsc = 0.0;
        internal double RateDec = 0.0;
        internal double SetpointRtAsc = 0.0;
        internal double SetpointDec = 0.0;
        internal double LastPlanetoidUpdateJD = 0.0;
        internal double LastPlanetoidAllUpdateJD;
        internal bool TrackingPlanetMoonSun = false;
        /// <summary>
        /// Both intervals are in days: 60 seconds and 300 seconds, built from OneSecondInJD.
        /// </summary>
        internal double CalculateRatesPeriod = CNST.OneSecondInJD * 60.0;
        internal double CalculateRatesPeriodAll = CNST.OneSecondInJD * 300.0;
        private Thread PlanetThread = null;
        internal bool DidPlanetReCalc = false;
        internal PlanetNames PlanetName = PlanetNames.Pluto;
        internal bool KillPlanetThread = false;

        internal TC_Planets(Config pCnf)
            {
            planets = new Planets(pCnf.SiteLatitude, pCnf.SiteLongitude, pCnf.SiteElevation, MyUtils.CNST.DataBasePath);
            //
            PlanetoidUpdateJD = MyUtils.MyUtil.GetCurrentJulDay();
            planets.All.SetGeo(pCnf.SiteLatitude * MyUtils.CNST.DEG_to_RAD,
                pCnf.SiteLongitude * MyUtils.CNST.DEG_to_RAD,
                pCnf.SiteElevation,
                MyUtils.CNST.DataBasePath);
            // Positions are computed for ten seconds ago and then for now, so the last calculation
            // is for the current time.
            LastPlanetoidUpdateJD = PlanetoidUpdateJD - CNST.OneSecondInJD * 10.0;
            planets.CalculateAllPositions(LastPlanetoidUpdateJD);
            planets.CalculateAllPositions(PlanetoidUpdateJD);
            // The thread is started from the constructor, so it runs from construction on.
            PlanetThread = new Thread(new ThreadStart(planetThread));
            PlanetThread.Priority = ThreadPriority.Lowest;
            PlanetThread.Start();
            }   //End of Constructor //////////////

        /// <summary>
        /// A jd of 0.0 means now. The method calculates 30 seconds before the target time and then
        /// at it, so the values read afterwards come from the later call. Results go out through
        /// the ref parameters, and the tracking setpoints are left untouched.
        /// </summary>
        internal void CalculatePlanet(PlanetNames plnNm, ref double RtAsc, ref double Dec, ref double rateRtAsc, ref double rateDec, double jd = 0.0)
            {
            double dt;
            if(jd == 0.0)
                dt = MyUtils.MyUtil.GetCurrentJulDay();
            else
                dt = jd;
            planets.CalculatePlanetPosition(plnNm, dt - CNST.OneSecondInJD * 30.0);
            planets.CalculatePlanetPosition(plnNm, dt);
            RtAsc = planets.All.Plan[(int)plnNm].RANow;
            Dec = planets.All.Plan[(int)plnNm].DecNow;
            rateRtAsc = planets.All.Plan[(int)plnNm].RARate;
            rateDec = planets.All.Plan[(int)plnNm].DecRate;
            }   //End of void CalculatePlanet(int plnNm, ref double RtAsc, ref double Dec, ref double rateRtAsc, ref double rateDec)

        /// <summary>
        /// Same calculation at the current time, but the results become the tracking setpoint and
        /// rates, and plnNm becomes the body the background thread follows.
        /// </summary>
        internal void CalculatePlanet(PlanetNames plnNm)
            {
            PlanetName = plnNm;
            double dt = MyUtils.MyUtil.GetCurrentJulDay();
            planets.CalculatePlanetPosition(plnNm, dt - CNST.OneSecondInJD * 30.0);
            planets.CalculatePlanetPosition(plnNm, dt);
            SetpointRtAsc = planets.All.Plan[(int)plnNm].RANow;
            SetpointDec = planets.All.Plan[(int)plnNm].DecNow;
            RateRtAsc = planets.All.Plan[(int)plnNm].RARate;
            RateDec = planets.All.Plan[(int)plnNm].DecRate;
            }   //End of void CalculatePlanet(int plnNm)

        // This thread should be run at low priority.
        private void planetThread()
            {
            do
                {
                double CurrentJD = MyUtils.MyUtil.GetCurrentJulDay();
                // Every 300 seconds all positions are recomputed, and the tracked body's values
                // are copied only while tracking is on. Otherwise, while tracking, only the
                // tracked body is recomputed once 60 seconds have passed, with a single call
                // instead of the pair used above. DidPlanetReCalc is set here but never cleared.
                if (CurrentJD - LastPlanetoidUpdateJD > CalculateRatesPeriodAll)
                    {
                    planets.CalculateAllPositions(CurrentJD);
                    LastPlanetoidUpdateJD = LastPlanetoidAllUpdateJD = CurrentJD;
                    if (TrackingPlanetMoonSun)
                        {
                        SetpointRtAsc = planets.All.Plan[(int)PlanetName].RANow;
                        SetpointDec = planets.All.Plan[(int)PlanetName].DecNow;
                        RateRtAsc = planets.All.Plan[(int)PlanetName].RARate;
                        RateDec = planets.All.Plan[(int)PlanetName].DecRate;
                        DidPlanetReCalc = true;
                        }
                    }   //End of if (CurrentJD - LastPlanetoidUpdateJD > CalculateRatesPeriodAll) ////
                else if(TrackingPlanetMoonSun && CurrentJD - LastPlanetoidUpdateJD > CalculateRatesPeriod) // Once a minute ////
                    {
                    LastPlanetoidUpdateJD = CurrentJD;
                    planets.CalculatePlanetPosition(PlanetName, CurrentJD);
                    SetpointRtAsc = planets.All.Plan[(int)PlanetName].RANow;
                    SetpointDec = planets.All.Plan[(int)PlanetName].DecNow;
                    RateRtAsc = planets.All.Plan[(int)PlanetName].RARate;
                    RateDec = planets.All.Plan[(int)PlanetName].DecRate;
                    DidPlanetReCalc = true;
                    }
                // Because of the one-second sleep, KillPlanetThread stops the loop within about a
                // second plus the time of one calculation.
                Thread.Sleep(1000);//Wait a second
                }
            while (!KillPlanetThread);
            }   //End of void thread ///////

        }   //End of class TC_Planets  //////////
    }
