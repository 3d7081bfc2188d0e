using System;

namespace SatOrbit
{
    /// <summary>
    /// A position in km from the earth's centre, used by the satellite windows' sun and shadow
    /// test. subtract and add write their result into this vector.
    /// </summary>
    internal struct Vector3
    {
        internal double X;
        internal double Y;
        internal double Z;

        internal Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        internal double Length
        {
            get { return Math.Sqrt(X * X + Y * Y + Z * Z); }
        }

        internal void subtract(Vector3 a, Vector3 b)
        {
            X = a.X - b.X;
            Y = a.Y - b.Y;
            Z = a.Z - b.Z;
        }

        internal void add(Vector3 a, Vector3 b)
        {
            X = a.X + b.X;
            Y = a.Y + b.Y;
            Z = a.Z + b.Z;
        }

        internal void multiply(double s)
        {
            X *= s;
            Y *= s;
            Z *= s;
        }

        internal static double DotProduct(Vector3 a, Vector3 b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }
    }
}
