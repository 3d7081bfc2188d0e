/*
 * Reads the first 6400 bytes of a FITS file as ASCII text and pulls the image size, pixel size,
 * focal length and RA/Dec out of it by text search. Both lookup methods search the sFitsHeader
 * string that GetFitsHeader fills; GetValuesFromHeader fills it before reading any key. A failed
 * lookup returns a negative code: -9999.99 when the key is absent, -9999.98 when the value has no
 * terminator, and -9999.97 when a number won't parse.
 */
using System;
using System.IO;
using System.Text;

namespace MyUtils
{
	class FitsHeader
	{
		string sFitsHeader;

		internal double FitsXLen = 640;
		internal double FitsYLen = 480;
		internal double FitsXPixelWidth = 9;
		internal double FitsYPixelWidth = 9;
		internal double FitsFocalLen = 1500;
		internal double FitsRA = 1;
		internal double FitsDec = 1;

		string FitsFN = @"C:\Default.fit";

		internal FitsHeader() { }

		internal bool GetValuesFromHeader(string fn)
		{
			GetFitsHeader(fn);
			// An unreadable file, or one shorter than 6400 bytes, makes GetString throw and leaves
			// the header empty. The method then fails here, and the fields keep their previous
			// values.
			if (sFitsHeader.Length < 100) return false;

			FitsXLen = GetDoubleFromHeader("NAXIS1");
			FitsYLen = GetDoubleFromHeader("NAXIS2");
			FitsXPixelWidth = GetDoubleFromHeader("XPIXSZ");
			FitsYPixelWidth = GetDoubleFromHeader("YPIXSZ");
			double d;
			FitsRA = d = GetAngleFromHeader("OBJCTRA", true);
			// The test <= -9999.98 catches both the absent code and the unterminated code. The
			// trailing space in "RA " keeps it from matching keys such as RADECSYS.
			if (d <= -9999.98)
				FitsRA = GetAngleFromHeader("RA ", true);
			FitsDec = d = GetAngleFromHeader("OBJCTDEC", false);
			if (d <= -9999.98)
				FitsDec = GetAngleFromHeader("DEC ", false);

			FitsFocalLen = GetDoubleFromHeader("FOCALLEN");

			return true;
		}

		internal string GetFitsHeader(string fn)
		{
			FitsFN = fn;

			try
			{
				FileStream fs = new FileStream(fn, FileMode.Open, FileAccess.Read);
				BinaryReader br = new BinaryReader(fs);
				byte[] hdrBytes = new byte[6401];

				hdrBytes = br.ReadBytes(6400);
				sFitsHeader = System.Text.Encoding.ASCII.GetString(hdrBytes, 0, 6400);

				br.Close();
			}
			catch { sFitsHeader = ""; }

			return sFitsHeader;
		}

		internal double GetDoubleFromHeader(string namStr)
		{
			double ret;

			// IndexOf finds the first occurrence anywhere in the text, not only at a keyword
			// position. The value is the token after '=' and its following spaces, ending at the
			// next space: "NAXIS1  =   1024 / width" gives 1024.
			int m = sFitsHeader.IndexOf(namStr, 0);
			if (m >= 0)
			{
				int l = sFitsHeader.IndexOf("=", m);

				if (l >= 0)
				{
					++l;
					for (; l < sFitsHeader.Length; ++l) if (sFitsHeader[l] != ' ') break;
				}

				if (l < sFitsHeader.Length)
				{
					int l2 = l + 1;
					for (; l2 < sFitsHeader.Length; ++l2)
					{
						if (sFitsHeader[l2] == ' ') break;
					}

					if (l2 < sFitsHeader.Length)
					{
						string val = sFitsHeader.Substring(l, l2 - l);
						try { ret = MyUtil.MyConvertToDouble(val); }
						catch { ret = -9999.97; }
					}
					else
						ret = -9999.98;
				}
				else
					ret = -9999.98;
			}

			else ret = -9999.99;

			return ret;
		}

		internal double GetAngleFromHeader(string namStr, bool hms)
		{
			int m = sFitsHeader.IndexOf(namStr, 0);
			if (m >= 0)
			{
				// The value is read between the first pair of single quotes after '=': "OBJCTRA =
				// '12 34 56.7'" passes "12 34 56.7" to Time2Rads.
				int l = sFitsHeader.IndexOf("=", m);

				if (l >= 0)
				{
					++l;
					for (; l < sFitsHeader.Length; ++l) if (sFitsHeader[l] == '\'') break;
				}

				if (l < sFitsHeader.Length)
				{
					++l;
					int l2 = l;
					for (; l2 < sFitsHeader.Length; ++l2)
					{
						if (sFitsHeader[l2] == '\'') break;
					}

					if (l2 < sFitsHeader.Length)
					{
						string val = sFitsHeader.Substring(l, l2 - l);
						// An empty quoted value ('') is treated as malformed.
						if (val.Length == 0) return -9999.98;
						if (val[0] == '+') val = val.Substring(1);
						double radval;
						if (hms) radval = ToStrings.Time2Rads(val); else radval = ToStrings.Degs2Rads(val);
						return radval;
					}
					else
						return -9999.98;
				}
				else
					return -9999.98;
			}
			else return -9999.99;
		}
	}
}
