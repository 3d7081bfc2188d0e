/*
 * Reads and writes plain name=value text files line by line, plus two small string helpers. Each
 * getter opens the file, scans from the top for the first line that starts with the requested
 * name, closes the file and converts the rest of that line. A missing file, name or number gives
 * -1 or an empty string. WriteIntToFile loads the file into memory, replaces or appends one
 * name=value line and then rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MyUtils
{
	class MyUtil
	{
		internal static bool NoNumsInString(string s)
		{
			for (int i = 0; i < s.Length; i++)
				if (s[i] >= '0' && s[i] <= '9')
					return false;

			return true;
		}

		/// <summary>
		/// Which counts from 1, so Which=1 returns the first line; an out-of-range number or any
		/// read error gives an empty string.
		/// </summary>
		internal static string GetLineFromFile(string fn, int Which)
		{
			try
			{
				StreamReader TI = new StreamReader(fn);
				string strLine;
				int i = 1;
				while ((strLine = TI.ReadLine()) != null)
				{
					if (i == Which)
					{
						TI.Close();
						return strLine;
					}
					i++;
				}
				TI.Close();
				return "";
			}
			catch
			{
				return "";
			}
		}

		internal static double GetDoubleFromFile(string DoubleName, string TFileName)
		{
			StreamReader TI;
			string strLine;
			double Ang;

			if (File.Exists(TFileName) == true)
			{
				TI = File.OpenText(TFileName);
				while ((strLine = TI.ReadLine()) != null)
				{
					// Only the text after DoubleName.Length characters is converted, so on
					// "Ang=1.5" DoubleName must be "Ang=" to yield 1.5; "Ang" leaves "=1.5", which
					// fails and gives -1.
					if (string.Compare(strLine, 0, DoubleName, 0, DoubleName.Length, false) == 0)
					{
						TI.Close();
						try
						{
							Ang = Convert.ToDouble(strLine.Substring(DoubleName.Length));
						}
						catch
						{
							Ang = -1; // default
						}
						return Ang;
					}
				}
				TI.Close();
				Ang = -1; // default
			}
			else
				Ang = -1;
			return Ang;
		}

		internal static string GetFileFromPath(string PathPlusFileName)
		{
			// Splits only on a backslash: a path using '/' comes back whole, and so does one whose
			// only backslash is at index 0.
			int n = PathPlusFileName.LastIndexOf("\\");
			if (n > 0)
				return PathPlusFileName.Substring(n + 1);
			else
				return PathPlusFileName;
		}

		internal static string GetStringFromFile(string StringName, string TFileName)
		{
			StreamReader TI;
			string strLine;

			if (File.Exists(TFileName) == true)
			{
				TI = File.OpenText(TFileName);
				while ((strLine = TI.ReadLine()) != null)
				{
					if (string.Compare(strLine, 0, StringName, 0, StringName.Length, false) == 0)
					{
						TI.Close();
						// Keeps the text after the first '='; with no '=' IndexOf gives -1, so the
						// whole line is kept.
						strLine = strLine.Substring(strLine.IndexOf("=") + 1);

						int n = strLine.IndexOf("=");

						// A value of zero or one character, as in "Name=" or "Name=A", reports
						// "NoName".
						if (strLine.Length < 2) // include any trailing blanks
							return "NoName";

						// A further '=' past index 2 cuts the value there, e.g. "Name=Vega=" gives
						// "Vega".
						if (n > 2)
							strLine = strLine.Substring(0, n); // remove trailing =

						return strLine;
					}
				}
				TI.Close();
				return "";
			}
			else
				return "";
		}

		internal static int GetIntFromFile(string IntName, string TFileName)
		{
			StreamReader TheFile;
			string strLine;

			if (File.Exists(TFileName) == false)
				return -1;
			else
			{
				TheFile = File.OpenText(TFileName);
				while ((strLine = TheFile.ReadLine()) != null)
				{
					// Adding '=' to the name makes the match exact, so "Port" does not match
					// "PortB=1".
					if (string.Compare(strLine, 0, IntName + "=", 0, IntName.Length + 1, false) == 0)
					{
						TheFile.Close();
						// Skips the name and its '=', e.g. name "Port" on "Port=8000" gives 8000;
						// a value that is not a number gives -1, as a missing name does.
						try
						{
							return Convert.ToInt32(strLine.Substring(IntName.Length + 1));
						}
						catch
						{
							return -1;
						}
					}
				}
				TheFile.Close();
			}

			return -1;
		}

		internal static void WriteIntToFile(int Val, string IntName, string TFileName)
		{
			// Only the first 256 lines are read, and later lines are lost when the file is
			// rewritten.
			int Maxlines = 256;
			int NumLines = 0;
			int i;
			bool NewOne = false;
			string sss, thestring;
			int nnn, dist;
			String[] sLines = new String[Maxlines + 1];

			if (File.Exists(TFileName) == false)
			{
				StreamWriter sw = new StreamWriter(TFileName);
				sw.WriteLine(IntName + "=" + Val.ToString());
				sw.Close();
			}
			else
			{
				StreamReader sr = new StreamReader(TFileName);
				for (i = 0; i < Maxlines; i++)
				{
					thestring = "";
					if (sr.Peek() >= 0)
						thestring = sr.ReadLine();
					else
					{
						break;
					}
					// Lines of five characters or fewer are skipped, so they vanish on rewrite.
					if (thestring.Length > 5)
						sLines[NumLines] = thestring;
					else
						continue;
					NumLines++;

					sss = sLines[NumLines - 1];
					// Cutting from '=' to the end leaves the line's name; a line with '=' at index
					// 0 or no '=' keeps its full text as the name.
					nnn = sss.IndexOf("=");
					dist = 0;
					if (nnn > 0)
					{
						dist = sLines[NumLines - 1].Length - nnn;
						sss = sss.Remove(nnn, dist);
					}


					// Every line with this name is overwritten, so duplicates all get the new
					// value.
					if (string.Compare(sss, IntName) == 0)
					{
						NewOne = true;
						sLines[NumLines - 1] = IntName + "=" + Val.ToString();
					}

				}

				// When the name was not found, it is appended as a new last line.
				if (NewOne == false)
				{
					sLines[NumLines] = IntName + "=" + Val.ToString();
					NumLines++;
				}

				// The reader has to close before the StreamWriter reopens the same file to
				// overwrite it.
				sr.Close();
				// rewrite entire file
				StreamWriter sw = new StreamWriter(TFileName);
				for (i = 0; i < NumLines; i++)
					sw.WriteLine(sLines[i]);
				sw.Close();
			}

		}
	}
}
