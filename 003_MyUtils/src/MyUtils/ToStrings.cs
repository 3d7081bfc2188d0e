/*
 * Converts angles between radians and sexagesimal text: hours:minutes:seconds for time angles and
 * degrees:minutes:seconds for arc. The Rads2 methods strip the sign, remove full turns, split the
 * magnitude into whole units, minutes and seconds, then zero-pad each field. The parsing methods
 * split a string into up to three fields and rebuild radians. They use StringIsNum to screen the
 * leading field.
 */
using System;

namespace MyUtils
{
	/// <summary>
	/// Summary description for ToStrings.
	/// </summary>
	internal class ToStrings
	{
		/// <summary>
		/// Truncates every field, so 1.0 radian is 3.8197 hours: h=3, m=49, seconds 10.99 floored
		/// to 10, giving "03:49:10"; a negative input gets a leading minus.
		/// </summary>
		internal static string Rads2Time(double ts)
		{
			string sgn;
			if (ts < 0)
			{
				ts = -ts;
				sgn = "-";
			}
			else
				sgn = "";
			// Subtracts 2π until the magnitude is no more than one full turn.
			while (ts > 6.28318530718)
				ts -= 6.28318530718;

			// Multiplying by 12/π turns radians into hours.
			double h = Math.Floor(ts*3.8197186342054);		//hours
			double m = Math.Floor((ts*3.8197186342054-h)*60);		//minutes
			// Catches a floating minute value that lands on 60 and carries it into the hour.
			if (m > 59.99999)
			{
				m = 0;
				h++;
			}
			double s = (ts*3.8197186342054*60-h*60-m);		//seconds
			s = Math.Floor(s*60);

			string strMin;
			string strSec; 
			if (h < 10)
				sgn += "0";
			sgn += Convert.ToString(h);
			sgn += ":";
			if (m < 10)
				strMin = "0";
			else strMin = "";
			strMin += Convert.ToString(m);
			strMin += ":";
			if (s < 10)
				strSec = "0";
			else strSec = "";
			strSec += Convert.ToString(s);
			return sgn + strMin + strSec;		//xx:xx:xx 
		}

		/// <summary>
		/// Same steps as Rads2Time, but seconds are rounded to one decimal, so rounding can reach
		/// 60 and needs a carry.
		/// </summary>
		internal static string Rads2Timedp(double ts)
		{
			string sgn;
			if (ts < 0)
			{
				ts = -ts;
				sgn = "-";
			}
			else
				sgn = "";
			while (ts > 6.28318530718)
				ts -= 6.28318530718;

			double h = Math.Floor(ts*3.8197186342054);		//hours
			double m = Math.Floor((ts*3.8197186342054-h)*60);		//minutes
			if (m > 59.99999)
			{
				m = 0;
				h++;
			}
			double s = (ts*3.8197186342054*60-h*60-m);		//seconds
			s = Math.Round(s*60.0, 1);
			// For example 59.96 seconds rounds to 60.0; it becomes 0 and adds a minute, which may
			// roll the hour, and 24 hours wraps to 0.
			if (s >= 60)
			{
				s = 0;
				m = m + 1;
				if (m > 59.99999)
				{
					m = 0;
					h = h + 1;
				}
				if (h >= 24) h=0;
			}

			string strMin;
			string strSec; 
			if (h < 10)
				sgn += "0";
			sgn += Convert.ToString(h);
			sgn += ":";
			if (m < 10)
				strMin = "0";
			else strMin = "";
			strMin += Convert.ToString(m);
			strMin += ":";
			if (s < 10)
				strSec = "0";
			else strSec = "";
			strSec += Convert.ToString(s);
			// Whole seconds print without a decimal, so ".0" is added to keep one decimal place,
			// as in "07.0".
			if (s == Math.Floor(s)) strSec+=".0";
			return sgn + strMin + strSec;		//xx:xx:xx			
		}

		/// <summary>
		/// Uses 180/π for degrees and rounds arc seconds to whole numbers, carrying into minutes
		/// and degrees; degrees are not wrapped.
		/// </summary>
		internal static string Rads2Degs(double ds)
		{
			string sgn;
			if (ds < 0)
			{
				ds = -ds;
				sgn = "-";
			}
			else
				sgn = "";
			while (ds > 6.28318530718)
				ds -= 6.28318530718;

			double d = Math.Floor(ds*57.29577951308);		//degrees
			double m = Math.Floor((ds*57.29577951308-d)*60);		//arc minutes
			if (m > 59.99999)
			{
				m = 0;
				d ++;
			}
			double s = (ds*57.29577951308*60-d*60-m);		//arc seconds
			s = Math.Round(s*60, 0);
			if (s > 59.99999)
			{
				s = 0;
				m ++;
				if (m > 59.99999)
				{
					m = 0;
					d ++;
				}
			}
			string strMin;
			string strSec; 
			if (d < 10 )
				sgn += "0";
			sgn += Convert.ToString(d);
			sgn += ":";
			if (m < 10)
				strMin = "0";
			else strMin = "";
			strMin += Convert.ToString(m);
			strMin += ":";
			if (s < 10)
				strSec = "0";
			else strSec = "";
			strSec += Convert.ToString(s);
			return sgn + strMin +strSec;		//xx:xx:xx
		}

		/// <summary>
		/// Positive results start with a space instead of a minus, so signed and unsigned strings
		/// have the same width.
		/// </summary>
		internal static string Rads2Degsdp(double ds)
		{
			string sgn;
			if (ds < 0)
			{
				ds = -ds;
				sgn = "-";
			}
			else sgn = " ";
			while (ds > 6.28318530718)
				ds -= 6.28318530718;

			double d = Math.Floor(ds*57.29577951308);		//degrees
			double m = Math.Floor((ds*57.29577951308-d)*60);		//arc minutes
			if (m > 59.99999)
			{
				m = 0;
				d ++;
			}
			double s = (ds*57.29577951308*60-d*60-m);		//arc seconds
			s = Math.Round(s * 60, 1);
			if (s > 59.99999)
			{
				s = 0;
				m ++;
				if (m > 59.99999)
				{
					m = 0;
					d ++;
				}
			}
			string strMin;
			string strSec; 
			if (d < 10 )
				sgn += "0";
			sgn += Convert.ToString(d);
			sgn += ":";
			if (m < 10)
				strMin = "0";
			else strMin = "";
			strMin += Convert.ToString(m);
			strMin += ":";
			if (s < 10)
				strSec = "0";
			else strSec = "";
			strSec += Convert.ToString(s);
			// A whole seconds value prints as two characters such as "05" or "10", which becomes
			// "05.0"; fractional values are already longer.
			if (strSec.Length < 3) strSec+=".0";
			return sgn + strMin +strSec;		//xx:xx:xx
		}	//adds decimal point

		/// <summary>
		/// Takes up to three fields split on space, comma, colon or semicolon: "-12:30:00" gives 12
		/// + 30/60 = 12.5 degrees, times π/180 = 0.2182, returned as -0.2182. A minutes or seconds
		/// field that fails to parse gives 0.
		/// </summary>
		internal static double Degs2Rads(string degs)
		{
			bool small = false;
			string c = " ,:;";
			char[] delimit = c.ToCharArray();
			string[] parts = null;
			// The limit of 3 leaves any further delimiters inside the seconds field, where
			// TryParse then rejects it.
			parts = degs.Split(delimit, 3);	//split the string into its parts
			if (!StringIsNum(parts[0]))
				return 0;
				
			double r = Convert.ToDouble(parts[0]);
			// The sign is kept in a flag because "-00" parses to 0 and would lose it; r is made
			// positive here and the flag restores the sign on each return.
			if (parts[0].StartsWith("-"))
			{
				r = -r;	//we want "-00:00:00" to be negative
				small = true;
			}
			if (parts.GetLength(0) <= 1)	//only whole degrees are specified
			{
				if (small)
					return -r*0.01745329251994;
				else
					return r*0.01745329251994;	
			}
			double m;		//arc minutes are specified,
			if (!double.TryParse(parts[1], out m))
				return 0;
			if (parts.GetLength(0) <= 2)	//no seconds are specified
			{
				r = (r + m/60)*0.01745329251994;	//don't add the S
				if (small)
					return -r;
				else
					return r;
			}
			double s;		//convert the portions
			if (!double.TryParse(parts[2], out s))
				return 0;
			r = (r + m/60 + s/3600)*0.01745329251994;		//figure the total of all three
			if (small)
				r = -r;	 //we want -(00:00:00) to be negative
			return r;
		}

		/// <summary>
		/// Same parsing as Degs2Rads with π/12 per hour, so "06:00:00" returns 6 × 0.2618 = 1.5708.
		/// </summary>
		internal static double Time2Rads(string time)
		{
			bool small = false;
			string c = " ,:;";
			char[] delimit = c.ToCharArray();
			string[] parts = null;
			parts = time.Split(delimit, 3);	//split the string into its parts
			if (!StringIsNum(parts[0]))
				return 0;
				
			double r = Convert.ToDouble(parts[0]);
			if (parts[0].StartsWith("-"))
			{
				r = -r;	//we want "-00:00:00" to be negative
				small = true;
			}
			if (parts.GetLength(0) <= 1)	//only whole hours are specified
			{
				if (small)
					return -r*0.26179938779916;
				else
					return r*0.26179938779916;
			}
			double m;		//minutes are specified,
			if (!double.TryParse(parts[1], out m))
				return 0;
			if (parts.GetLength(0) <= 2)	//no seconds are specified
			{
				r = (r + m/60)*0.26179938779916;	//don't add the S
				if (small)
					return -r;
				else
					return r;
			}
			double s;		//seconds are too
			if (!double.TryParse(parts[2], out s))
				return 0;
			r = (r + m/60 + s/3600)*0.26179938779916;		//figure the total of all three
			if (small)
				r = -r;	 //we want -(00:00:00) to be negative
			return r;
		}

		/// <summary>
		/// False for an empty string; otherwise true only when every character is a digit, '-' or
		/// '.', whatever their order.
		/// </summary>
		internal static bool StringIsNum(string s)
		{
			if(s.Length < 1)
				return false;
			for (int i=0; i<s.Length; i++)
				if (!IsNum(s[i]))
					return false;
			return true;
		}

		/// <summary>
		/// Like StringIsNum, but ':', ';' and space also pass.
		/// </summary>
		internal static bool StringIsDegs(string s)
		{
			if(s.Length < 1)
				return false;
			for (int i=0; i<s.Length; i++)
				if (!IsNumOrDelim(s[i]))
					return false;
			return true;
		}

		/// <summary>
		/// '-' and '.' sort below '0', so they are accepted before the lower bound rejects
		/// everything else.
		/// </summary>
		static private bool IsNum(char c)
		{
			if (c > '9')		//57
				return false;
			if (c == '-')
				return true;
			if (c == '.')
				return true;
			if (c < '0'	)	//48
				return false;
			return true;
		}

		static private bool IsNumOrDelim(char c)
		{
			// The upper bound ';' admits ':' and ';', which follow '9'.
			if (c > ';')		//59
				return false;
			if (c == '-')
				return true;
			if (c == '.')
				return true;
			if (c == ' ')
				return true;
			if (c < '0'	)	//48
				return false;
			return true;
		}
	}
}
