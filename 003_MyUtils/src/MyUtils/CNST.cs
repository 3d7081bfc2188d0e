/*
 * Holds shared numeric constants and builds a machine-wide folder path ending in ASCOM, Telescope
 * and CymeRa; all members are static, so they are read without creating an instance.
 */
using System;

namespace MyUtils
{
	class CNST
	{
		internal const int MAXSCRIPTLINES = 512;
		/// <summary>
		/// The conversion constants come in reciprocal pairs, e.g. R2D × D2R ≈ 57.2958 × 0.0174533
		/// ≈ 1, and likewise R2M with M2R and R2H with H2R.
		/// </summary>
		internal const double R2D = 57.29577951308;
		internal const double D2R = 0.01745329251994;
		internal const double R2M = 3437.7467707849;
		internal const double M2R = 0.00029088820866572;

		internal const double S2R = 4.848136811095e-6;
		internal const double PD2 = 1.570796326795;
		internal const double B4SetPoint = 2.9088820866572e-05;
		internal const double STWTime = 500; 
		internal const double mS2R = 7.27220521664304e-8;
		internal const double h2r = 3.819718634205;
		internal const double PT2 = 6.28318530718;
		internal const double pi = 3.14159265359; 
		internal const double PI = 3.14159265359; 
		internal const double R2H = 3.8197186342054;  // Radians to Hours
		internal const double H2R = 0.26179938779916; // Hours to Radians
		internal const double SOT2R = 7.27220521664304E-05;
		internal const double AS2R = 0.00000484813681109536;

		/// <summary>
		/// Uses CommonApplicationData when the separator is '/', as on Unix-like systems, and
		/// CommonProgramFiles otherwise; it must stay above HomeDir, since static fields initialize
		/// in text order and HomeDir reads it.
		/// </summary>
		private static string localpath = System.Environment.GetFolderPath(System.IO.Path.DirectorySeparatorChar == '/' ? System.Environment.SpecialFolder.CommonApplicationData : System.Environment.SpecialFolder.CommonProgramFiles);
		/// <summary>
		/// Ends with a separator so file names can be appended directly.
		/// </summary>
		internal static string HomeDir = System.IO.Path.Combine(localpath, "ASCOM", "Telescope", "CymeRa") + System.IO.Path.DirectorySeparatorChar;
	}
}
