/*
 * Builds a fixed folder path under the common program files directory, ending in a backslash, for
 * internal use.
 */
using System;

namespace CymeRa
{
	/// <summary>
	/// Summary description for Utils.
	/// </summary>
	public class Utils
	{
		private static string commonFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
		internal static string HomeDir = commonFiles + @"\ASCOM\Telescope\CymeRa\";
		
		public Utils()
		{

		}
	}
}
