namespace Orbits
{
    /// <summary>
    /// One asteroid of the sky window's list. Angles in radians (RA/Dec of date), rates in radians
    /// per minute, distances in AU. A slot never filled keeps Mag 99 and an empty Name.
    /// </summary>
    internal class Asteroid
    {
        internal int WhichLine;                 // record index in astorb.dat
        internal double JulDayOfCalc;
        internal double RightAsc, Declination;
        internal double RightAscCur, DeclinationCur;
        internal double RARate, DecRate;
        internal double SunDistance, EarthDistance, PerihelionDistance;
        internal double Eccentricity, Inclination;
        internal float Mag = 99f;
        internal string Name = "";
    }

    /// <summary>
    /// One comet of the sky window's list; the same members as Asteroid.
    /// </summary>
    internal class Comet
    {
        internal int WhichLine;                 // line index in Soft00Cmt.txt
        internal double JulDayOfCalc;
        internal double RightAsc, Declination;
        internal double RightAscCur, DeclinationCur;
        internal double RARate, DecRate;
        internal double SunDistance, EarthDistance, PerihelionDistance;
        internal double Eccentricity, Inclination;
        internal float Mag = 99f;
        internal string Name = "";
    }

    /// <summary>
    /// What Ephem.DoOrbit gives back for one element line: astrometric J2000 RA/Dec (radians),
    /// their rates (radians per minute), distances (AU), inclination (radians) and magnitude
    /// (99 when the line can't be read or gives none).
    /// </summary>
    internal class ELEMENTS
    {
        internal double JulDayOfCalculation;
        internal double RightAsc, Declination;
        internal double RtAscRate, DecRate;
        internal double DistanceSun, DistanceEarth, PerihelionDistance;
        internal double Eccentricity, Inclination;
        internal double Magnitude = 99;
        internal string ElementLine = "";
    }
}
