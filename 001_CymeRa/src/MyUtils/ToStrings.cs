/*
 * Converts angles between radians and sexagesimal text. It writes hours as hh:mm:ss or degrees as
 * dd:mm:ss, each with a whole-second and a tenth-second variant, and parses such strings back to
 * radians. The parsers split on spaces, commas, colons or semicolons and check the leading field
 * with StringIsNum, which shares IsNum's character rules with GetNumberFromString.
 */
using System;

namespace MyUtils
{
	class ToStrings
	{
		public ToStrings()
		{
		}
		internal static string GetNumberFromString(string ns)
		{
			string ValidNumber = "0123456789-+."; char[] sep_ch = ValidNumber.ToCharArray();
			// Takes the first run of number characters: "abc-12.5xyz" gives "-12.5", and a string
			// with no such character gives "".
			int IdxFirst = ns.IndexOfAny(sep_ch);

			if (IdxFirst < 0) return "";

			int i = IdxFirst;
			for (; i<ns.Length; ++i) { if (!IsNum(ns[i])) break; }
			int IdxLast = i;

			string ret = "";

			if (IdxFirst >= 0 && IdxLast >= IdxFirst)
				ret = ns.Substring(IdxFirst, IdxLast - IdxFirst);

			return ret;

		}

		internal static string Rads2Time(double ts, int round = 0)
		{
			// C#'s % keeps the sign of ts, so negative angles stay negative and print with a
			// leading minus. A positive round returns decimal hours instead: π/2 with round 2
			// gives 6.
			ts %= CNST.PT2;
			if (round > 0) return (Math.Round(ts * CNST.R2H, round)).ToString();

			string ss, ms, hs; double s, m, h;
			if (ts < 0.0) { ts = -ts; ss = "-"; } else ss = "";

			h = Math.Floor(ts * CNST.R2H);
			m = Math.Floor((ts * CNST.R2H - h) * 60.0);

			if (m > 59.99999) { m = 0; ++h; }

			// Seconds are truncated, not rounded: 1.0 rad is 3.8197 h, so h = 3, m = 49, and 10.99
			// s is floored, giving "03:49:10".
			s = (ts * CNST.R2H) * 60.0 - h * 60.0 - m;
			s = Math.Floor(s * 60.0);

			if (h < 10.0) ss += "0";
			ss += Convert.ToString(h);
			ss += ":";

			if (m < 10.0) ms = "0"; else ms = "";
			ms += Convert.ToString(m);
			ss += ms;
			ss += ":";

			if (s < 10.0) hs = "0"; else hs = "";
			hs += Convert.ToString(s);
			ss += hs;

			return ss;
		}

		internal static string Rads2Timedp(double ts, int round = 0)
		{
			ts %= CNST.PT2;
			if (round > 0) return (Math.Round(ts * CNST.R2H, round)).ToString();

			string ss, ms, hs; double s, m, h;
			if (ts < 0.0) { ts = -ts; ss = "-"; } else ss = "";

			h = Math.Floor(ts * CNST.R2H);
			m = Math.Floor((ts * CNST.R2H - h) * 60.0);

			if (m > 59.99999) { m = 0; ++h; }

			s = (ts * CNST.R2H) * 60.0 - h * 60.0 - m;
			s = s * 60.0;

			// Rounds to tenths and carries: 1.0 rad gives 10.99 s, rounded to 11.0 ("03:49:11.0").
			// A result of 60.0 s rolls into the next minute, and an hour of 24 wraps to 0.
			s = Math.Round(s, 1);

			if (s >= 60)
			{
				s = 0;
				m++;
				if (m > 59.99999) { m = 0; ++h; }
				if (h >= 24) h = 0;
			}

			if (h < 10.0) ss += "0";
			ss += Convert.ToString(h);
			ss += ":";

			if (m < 10.0) ms = "0"; else ms = "";
			ms += Convert.ToString(m);
			ss += ms;
			ss += ":";

			if (s < 10.0) hs = "0"; else hs = "";
			hs += Convert.ToString(s);
			ss += hs;

			// Whole seconds print without a decimal part, so ".0" is added to keep one format.
			if (s == Math.Floor(s))
				ss += ".0";

			return ss;
		}

		internal static string Rads2Degs(double ds, int round = 0)
		{
			ds %= CNST.PT2;
			if (round > 0) return (Math.Round(ds * CNST.R2D, round)).ToString();

			string ds1, ms1, ss1; double s1, m1, d1;
			if (ds < 0.0) { ds = -ds; ds1 = "-"; } else ds1 = "";

			d1 = Math.Floor(ds * CNST.R2D);
			m1 = Math.Floor((ds * CNST.R2D - d1) * 60.0);

			if (m1 > 59.99999) { m1 = 0; ++d1; }

			s1 = (ds * CNST.R2D) * 60.0 - d1 * 60.0 - m1;
			// Seconds round to whole numbers, and 60 carries into minutes and degrees: 1.0 rad is
			// 57.2958°, giving "57:17:45". Degrees of 100 or more print as three digits with no
			// extra padding.
			s1 = Math.Round(s1 * 60.0, 0);

			if (s1 > 59.99999) { s1 = 0; ++m1; if (m1 > 59.99999) { m1 = 0; ++d1; } }

			if (d1 < 10.0) ds1 += "0";
			ds1 += Convert.ToString(d1);
			ds1 += ":";

			if (m1 < 10.0) ms1 = "0"; else ms1 = "";
			ms1 += Convert.ToString(m1);
			ds1 += ms1;
			ds1 += ":";

			if (s1 < 10.0) ss1 = "0"; else ss1 = "";
			ss1 += Convert.ToString(s1);
			ds1 += ss1;

			return ds1;
		}

		internal static string Rads2Degsdp(double ds, int round = 0)
		{
			ds %= CNST.PT2;
			if (round > 0) return Math.Round(ds * CNST.R2D, round).ToString();

			string ds1, ms1, ss1;
			double s1, m1, d1;
			// Positive values get a leading space so they line up with negative ones.
			if (ds < 0.0) { ds = -ds; ds1 = "-"; } else ds1 = " ";

			d1 = Math.Floor(ds * CNST.R2D);
			m1 = Math.Floor((ds * CNST.R2D - d1) * 60.0);

			if (m1 > 59.99999) { m1 = 0; ++d1; }

			s1 = (ds * CNST.R2D) * 60.0 - d1 * 60.0 - m1;
			s1 = Math.Round(s1 * 60.0, 1);

			if (s1 > 59.99999) { s1 = 0; ++m1; if (m1 > 59.99999) { m1 = 0; ++d1; } }

			if (d1 < 10.0) ds1 += "0";
			ds1 += Convert.ToString(d1);
			ds1 += ":";

			if (m1 < 10.0) ms1 = "0"; else ms1 = "";
			ms1 += Convert.ToString(m1);
			ds1 += ms1;
			ds1 += ":";

			if (s1 < 10.0) ss1 = "0"; else ss1 = "";
			ss1 += Convert.ToString(s1);
			ds1 += ss1;

			// Whole seconds such as "45" are two characters, so ".0" is appended; "44.8" already
			// has its decimal.
			if (ss1.Length < 3)
				ds1 += ".0";

			return ds1;
		}

		internal static double Degs2Rads(string degs)
		{
			bool nm;
			string ValidNumber = " ,:;"; char[] sep_ch = ValidNumber.ToCharArray();
			string[] si = null;

			// The split keeps at most three fields; anything past the second separator stays in
			// the last one. A first field with other characters, such as "12d", makes the result
			// 0.
			si = degs.Split(sep_ch, 3);

			double d = 0.0f;

			if (!StringIsNum(si[0]))
				return 0.0;

			d = MyUtil.MyConvertToDouble(si[0]);

			// The sign is taken from the text, so "-0:30:00" still comes out negative: the minutes
			// and seconds add to the magnitude, and nm puts the sign back, giving -0.5° in
			// radians.
			if (si[0].StartsWith("-")) { d = -d; nm = true; }
			else nm = false;

			if (si[0].StartsWith("+"))
				si[0] = si[0].Replace("+", "");

			if (si.GetLength(0) > 1)
			{
				double m = MyUtil.MyConvertToDouble(si[1]);

				if (si.GetLength(0) > 2)
				{
					double s = MyUtil.MyConvertToDouble(si[2]);

					d = (d + (m / 60.0) + (s / 3600.0)) * CNST.D2R;

					if (nm) d = -d;
					return d;
				}

				d = (d + ((m) / 60.0)) * CNST.D2R;

				if (nm) return -d;

				return d;
			}

			if (nm) { return (-d) * CNST.D2R; }

			return d * CNST.D2R;
		}

		internal static double Time2Rads(string time)
		{
			bool nm;
			string ValidNumber = " ,:;"; char[] sep_ch = ValidNumber.ToCharArray();
			string[] si = null;

			si = time.Split(sep_ch, 3);

			double d = 0.0f;

			if (!StringIsNum(si[0]))
				return 0.0;

			d = MyUtil.MyConvertToDouble(si[0]);


			if (si[0].StartsWith("-")) { d = -d; nm = true; }
			else nm = false;

			if (si[0].StartsWith("+"))
				si[0] = si[0].Replace("+", "");

			if (si.GetLength(0) > 1)
			{
				double m = MyUtil.MyConvertToDouble(si[1]);

				if (si.GetLength(0) > 2)
				{
					double s = MyUtil.MyConvertToDouble(si[2]);

					// Same steps as Degs2Rads but scaled by H2R, so "06:00:00" gives 6 × π/12 =
					// π/2.
					d = (d + (m / 60.0) + (s / 3600.0)) * CNST.H2R;

					if (nm) d = -d;
					return d;
				}

				d = (d + ((m) / 60.0)) * CNST.H2R;

				if (nm) return -d;

				return d;
			}

			if (nm) { return (-d) * CNST.H2R; }

			return d * CNST.H2R;
		}

		internal static bool StringIsNum(string s)
		{
			if (s.Length < 1) return false;
			for (int i = 0; i < s.Length; ++i)
				if (!IsNum(s[i])) return false;
			return true;
		}

		internal static bool StringIsDegs(string s)
		{
			if (s.Length < 1) return false;
			for (int i = 0; i < s.Length; ++i)
				if (!IsNumOrDelim(s[i])) return false;
			return true;
		}

		/// <summary>
		/// Accepts digits, '-', '+' and '.'; the early c &gt; '9' test rejects letters before the
		/// sign checks run.
		/// </summary>
		static bool IsNum(char c)
		{
			if (c > '9') return false;
			if (c == '-') return true;
			if (c == '+') return true;
			if (c == '.') return true;
			if (c < '0') return false;
			return true;
		}

		static bool IsNumOrDelim(char c)
		{
			// Accepts digits, ':' and ';' (which sort just above '9'), '-', '.' and space; unlike
			// IsNum, it rejects '+' and commas.
			if (c > ';') return false;
			if (c == '-') return true;
			if (c == '.') return true;
			if (c == ' ') return true;
			if (c < '0') return false;
			return true;
		}

	}

}
