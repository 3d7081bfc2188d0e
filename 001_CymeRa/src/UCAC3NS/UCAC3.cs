/*
 * Plain field holders with no behaviour: one record of int and short fields, a vector of three
 * doubles, and a list entry of five doubles.
 */
namespace UCAC3NS
{
    class UCAC3PSType
    {
        internal int RAMas;
        internal int SPDMas;
        internal short Mag;
        internal short PMRAmas;
        internal short PMDECmas;
    }

    class Vect3
    {
        internal double X;
        internal double Y;
        internal double Z;
    }

    class StarListType
    {
        internal double RARad;
        internal double DecRad;
        internal double Intensity;
        internal double Xcen;
        internal double Ycen;
    }
}
