/*
 * Gives PointXPDisplay short names for angle constants kept in MyUtils.CNST.
 */
using MyUtils;

namespace Cymera
{
	public partial class PointXPDisplay
	{
		internal static class MathE
		{
			internal const double PI = CNST.PI;
			internal const double TwoPI = CNST.PT2;
			internal const double HalfPI = CNST.PD2;
			internal const double D2R = CNST.D2R;
		}
	}
}
