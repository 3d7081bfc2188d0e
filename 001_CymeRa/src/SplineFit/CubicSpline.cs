using System;

namespace SplineFit
{
    /// <summary>
    /// Cubic spline interpolation through a set of points, solved with TriDiagonalMatrixF.
    /// </summary>
    internal class CubicSpline
    {
        /// <summary>
        /// Fits a curve through the points (x[i], y[i]) in their order, which need not be sorted in
        /// x, and returns nOutputPoints points spaced evenly along it. The curve is parametrised
        /// by the chord length between the points, and x and y are each a cubic spline of that
        /// length. The end slopes (firstDx, firstDy) and (lastDx, lastDy) give the direction of the
        /// curve at its two ends; NaN in either of a pair leaves that end natural (no curvature).
        /// Points that repeat the one before them are skipped.
        /// </summary>
        internal static void FitParametric(float[] x, float[] y, int nOutputPoints, out float[] xs, out float[] ys,
            float firstDx = Single.NaN, float firstDy = Single.NaN, float lastDx = Single.NaN, float lastDy = Single.NaN)
        {
            int n = 0;
            float[] px = new float[x.Length];
            float[] py = new float[x.Length];
            float[] t = new float[x.Length];
            for (int i = 0; i < x.Length; i++)
            {
                float d = n == 0 ? 0f : (float)Math.Sqrt((x[i] - px[n - 1]) * (x[i] - px[n - 1]) + (y[i] - py[n - 1]) * (y[i] - py[n - 1]));
                if (n > 0 && d == 0f) continue;
                px[n] = x[i];
                py[n] = y[i];
                t[n] = n == 0 ? 0f : t[n - 1] + d;
                n++;
            }

            xs = new float[nOutputPoints];
            ys = new float[nOutputPoints];
            if (n == 0) return;
            if (n == 1)
            {
                for (int k = 0; k < nOutputPoints; k++)
                {
                    xs[k] = px[0];
                    ys[k] = py[0];
                }
                return;
            }
            Array.Resize(ref px, n);
            Array.Resize(ref py, n);
            Array.Resize(ref t, n);

            // The slopes are taken per unit of chord length, so only their direction counts.
            float sx0 = Single.NaN, sy0 = Single.NaN, sx1 = Single.NaN, sy1 = Single.NaN;
            float len = (float)Math.Sqrt(firstDx * firstDx + firstDy * firstDy);
            if (!Single.IsNaN(len) && len > 0f)
            {
                sx0 = firstDx / len;
                sy0 = firstDy / len;
            }
            len = (float)Math.Sqrt(lastDx * lastDx + lastDy * lastDy);
            if (!Single.IsNaN(len) && len > 0f)
            {
                sx1 = lastDx / len;
                sy1 = lastDy / len;
            }

            float[] mx = SecondDerivatives(t, px, sx0, sx1);
            float[] my = SecondDerivatives(t, py, sy0, sy1);

            float total = t[n - 1];
            int seg = 0;
            for (int k = 0; k < nOutputPoints; k++)
            {
                float tk = nOutputPoints > 1 ? total * k / (nOutputPoints - 1) : 0f;
                while (seg < n - 2 && tk > t[seg + 1]) seg++;
                xs[k] = Eval(t, px, mx, seg, tk);
                ys[k] = Eval(t, py, my, seg, tk);
            }
        }

        /// <summary>
        /// Second derivatives of the spline through (t[i], v[i]) at each t[i]. A NaN end slope
        /// makes that end natural (second derivative 0); otherwise the first derivative there is
        /// the given slope.
        /// </summary>
        private static float[] SecondDerivatives(float[] t, float[] v, float startSlope, float endSlope)
        {
            int n = t.Length;
            TriDiagonalMatrixF m = new TriDiagonalMatrixF(n);
            float[] r = new float[n];

            float h0 = t[1] - t[0];
            if (Single.IsNaN(startSlope))
            {
                m.B[0] = 1f;
            }
            else
            {
                m.B[0] = 2f * h0;
                m.C[0] = h0;
                r[0] = 6f * ((v[1] - v[0]) / h0 - startSlope);
            }

            for (int i = 1; i < n - 1; i++)
            {
                float hl = t[i] - t[i - 1];
                float hr = t[i + 1] - t[i];
                m.A[i] = hl;
                m.B[i] = 2f * (hl + hr);
                m.C[i] = hr;
                r[i] = 6f * ((v[i + 1] - v[i]) / hr - (v[i] - v[i - 1]) / hl);
            }

            float hn = t[n - 1] - t[n - 2];
            if (Single.IsNaN(endSlope))
            {
                m.B[n - 1] = 1f;
            }
            else
            {
                m.A[n - 1] = hn;
                m.B[n - 1] = 2f * hn;
                r[n - 1] = 6f * (endSlope - (v[n - 1] - v[n - 2]) / hn);
            }

            return m.Solve(r);
        }

        /// <summary>
        /// Value at tk of the cubic between the points seg and seg + 1.
        /// </summary>
        private static float Eval(float[] t, float[] v, float[] m, int seg, float tk)
        {
            float h = t[seg + 1] - t[seg];
            float a = t[seg + 1] - tk;
            float b = tk - t[seg];
            return m[seg] * a * a * a / (6f * h) + m[seg + 1] * b * b * b / (6f * h)
                + (v[seg] / h - m[seg] * h / 6f) * a + (v[seg + 1] / h - m[seg + 1] * h / 6f) * b;
        }
    }
}
