/*
 * Stores a tridiagonal float matrix as three equal-length arrays and solves Ax = d for it. The
 * indexer maps (row, col) onto those arrays by the offset row - col, so entry (row, row-1) lives
 * in A[row] and (row, row+1) in C[row]; A[0] and C[N-1] lie outside the matrix. Solve runs a
 * forward sweep that builds a modified super-diagonal w and right side g, then back-substitutes
 * from the last row.
 */
using System;
using System.Diagnostics;

namespace SplineFit
{
    /// <summary>
    /// This is a Tri-Diagonal Matrix. It omits all the 0 elements and
    /// only uses three vectors to calculate (in fact) all the math.
    ///
    /// Where the following vectors are as shown:
    ///	A = sub diagonal
    ///	B = main diagonal
    ///	C = super diagonal
    /// </summary>
    internal class TriDiagonalMatrixF
    {
        internal float[] A, B, C;

        /// <summary>
        /// Size comes from A alone; the constructor gives all three arrays the same length, and a
        /// null A reads as 0.
        /// </summary>
        internal int N { get { return A != null ? A.Length : 0; } }

        internal float this[int row, int col]
        {
            get
            {
                // Reading outside the three bands returns 0, while writing there throws instead.
                int d = row - col;
                if (d == 0)
                {
                    return B[row];
                }
                else if (d == -1)
                {
                    Debug.Assert(row < N - 1);
                    return C[row];
                }
                else if (d == 1)
                {
                    Debug.Assert(row > 0);
                    return A[row];
                }
                else
                    return 0;

            }
            set
            {
                int d = row - col;
                if (d == 0)
                {
                    B[row] = value;
                }
                else if (d == -1)
                {
                    Debug.Assert(row < N - 1);
                    C[row] = value;
                }
                else if (d == 1)
                {
                    Debug.Assert(row > 0);
                    A[row] = value;
                }
                else
                {
                    throw new ArgumentException("Only the main, super, and sub diagonals can be set.");
                }
            }
        }

        internal TriDiagonalMatrixF(int n)
        {
            A = new float[n];
            B = new float[n];
            C = new float[n];
        }

        /// <summary>
        /// There is no pivoting, so a zero denominator B[i] - w[i-1]*A[i] gives infinity or NaN,
        /// not an exception. Example: B={2,2}, A={0,1}, C={1,0}, d={3,3} gives w={0.5,0},
        /// g={1.5,1}, x={1,1}.
        /// </summary>
        internal float[] Solve(float[] d)
        {
            int n = N;

            if (d.Length != n)
            {
                throw new ArgumentException("The input d is not the same size as this matrix.");
            }

            float[] w = new float[n];
            w[0] = (float)C[0] / B[0];

            for (int i = 1; i < n; i++)
            {
                w[i] = (float)C[i] / (B[i] - w[i - 1] * A[i]);
            }

            float[] g = new float[n];
            g[0] = d[0] / B[0];

            for (int i = 1; i < n; i++)
            {
                g[i] = (d[i] - g[i - 1] * A[i]) / (B[i] - w[i - 1] * A[i]);
            }

            float[] x = new float[n];
            // The last row has no super-diagonal term, so its solution is g itself and w[n-1] is
            // never used.
            x[n - 1] = g[n - 1];

            for (int i = n - 2; i >= 0; i--)
            {
                x[i] = g[i] - w[i] * x[i + 1];
            }

            return x;
        }
    }
}
