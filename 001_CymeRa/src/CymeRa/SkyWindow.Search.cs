/*
 * Resolves a designation typed by the user or handed over from the ASCOM side to a catalog record.
 * For an interactive search it passes the record's coordinates and text to DoGotoSyncWithParms;
 * for an ASCOM request it returns a formatted result string. DoSearch first sorts the text by its
 * catalog prefix into at most one numeric or name key, then scans the fixed-size records of the
 * deep-sky file (DeepSkyFileName2) or the star file (StarsFileName2) for that key. Text that fits
 * no numbered catalog range falls through to a free-text name search across planets, deep-sky
 * names and star names. The hits are collected in RecordsForMultipleObjectsFound, with
 * RecordObjPtr as the count. SearchString2 is the hand-off from the ASCOM side and is cleared once
 * taken, while SearchString keeps the last text used.
 */
using MyUtils;
using System;
using System.IO;
using System.Windows.Forms;

namespace Cymera
{
    public partial class SkyWindow : Form
    {
        /// <summary>
        /// Every interactive path returns "", whether an object went to DoGotoSyncWithParms, a
        /// timed message was shown or the pick list was filled; the one non-empty interactive
        /// return is the too-short message. On the ASCOM path the return value carries the result:
        /// text from MakeStringForAscomSearch, a not-found message or a "-1, 0, ..." error line.
        /// Each return that follows opening a BinaryReader closes it first.
        /// </summary>
        private string DoSearch() {
			var searchText = "";
			var message = "";
			var fromAscom = false;
			// A non-empty SearchString2 marks an ASCOM request. It is cleared after being copied,
			// so the next call without a new request prompts the user instead. On this path the
			// pick lists are left untouched, and a too-short text gets the "-1, 0," error form.
			if (SearchString2.Length > 0) {
				if (SearchString2.Length < 2) {
					return "-1, 0, Search String Too Short";
				}
				searchText = SearchString2;
				fromAscom = true;
				SearchString2 = "";
			}
			else {
				// Both pick lists are cleared together, so if the name search fills them later
				// their items line up by index.
				LBxWhichObject.Items.Clear();
				LBxObjectMirror.Items.Clear();
				// The previous SearchString is passed to the prompt, and it is overwritten with
				// the accepted text just below.
				searchText = MyUtil.GetString(SearchString, "Please enter your search.", TelCon.AllRed);
				if (searchText.Length < 2) {
					return "Search String Too Short";
				}
			}
			// The text is stored for both the ASCOM and the interactive path, so an ASCOM search
			// also changes what the next interactive prompt receives.
			SearchString = searchText;
			// The prefix chain below sets at most one of these keys because each branch is an
			// else-if. A key left at 0, or an empty name, means "not this catalog", and every
			// range check further down rejects 0. HIP and SAO input both fill starNumber.
			var colNumber = 0;
			var esoNumber = 0;
			var starNumber = 0;
			var messierNumber = 0;
			var ngcNumber = 0;
			var pgcNumber = 0;
			var icNumber = 0;
			var hdNumber = 0;
			var hrNumber = 0;
			var palNumber = 0;
			var pkName = "";
			var ugcName = "";
			var terNumber = 0;
			// Each three-way test is true when the text begins with any of the three listed
			// spellings: upper case, lower case or capitalized. The double negation reduces to a
			// == 0 || b == 0 || c == 0. "MES" is tested before bare "M", and the same order holds
			// for NGC/N and IC/I, so the longer prefix is stripped when present. The second
			// argument to atoi matches the length of the prefix being skipped.
			if (!(searchText.IndexOf("mes") != 0 && searchText.IndexOf("MES") != 0) || searchText.IndexOf("Mes") == 0) {
				messierNumber = MyUtil.atoi(searchText, 3, 0);
			}
			else if (searchText[0] == 'M' || searchText[0] == 'm') {
				messierNumber = MyUtil.atoi(searchText, 1, 0);
			}
			else if (!(searchText.IndexOf("NGC") != 0 && searchText.IndexOf("ngc") != 0) || searchText.IndexOf("Ngc") == 0) {
				ngcNumber = MyUtil.atoi(searchText, 3, 0);
			}
			else if (searchText[0] == 'n' || searchText[0] == 'N') {
				ngcNumber = MyUtil.atoi(searchText, 1, 0);
			}
			else if (!(searchText.IndexOf("IC") != 0 && searchText.IndexOf("ic") != 0) || searchText.IndexOf("Ic") == 0) {
				icNumber = MyUtil.atoi(searchText, 2, 0);
			}
			else if (searchText[0] == 'i' || searchText[0] == 'I') {
				icNumber = MyUtil.atoi(searchText, 1, 0);
			}
			else if (!(searchText.IndexOf("COL") != 0 && searchText.IndexOf("col") != 0) || searchText.IndexOf("Col") == 0) {
				colNumber = MyUtil.atoi(searchText, 3, 0);
			}
			else if (!(searchText.IndexOf("PGC") != 0 && searchText.IndexOf("pgc") != 0) || searchText.IndexOf("Pgc") == 0) {
				pgcNumber = MyUtil.atoi(searchText, 3, 0);
			}
			else if (!(searchText.IndexOf("PAL") != 0 && searchText.IndexOf("Pal") != 0) || searchText.IndexOf("pal") == 0) {
				palNumber = MyUtil.atoi(searchText, 3, 0);
			}
			else if (!(searchText.IndexOf("PK") != 0 && searchText.IndexOf("Pk") != 0) || searchText.IndexOf("pk") == 0) {
				// Matching against the id fields below is a case-sensitive substring test, so the
				// key is reduced to upper case with no spaces.
				pkName = searchText.Replace(" ", "");
				pkName = pkName.ToUpper();
				// The key is kept only if it has a '-' or '+' after index 1 and a '.' after index
				// 3. For example "PK 205+14.1" becomes "PK205+14.1", with '+' at index 5 and '.'
				// at index 8, so it is kept. Anything else clears pkName, and the search then
				// falls through to the name search.
				if ((pkName.IndexOf("-") > 1 || pkName.IndexOf("+") > 1) && pkName.IndexOf(".") > 3) {
				}
				else {
					pkName = "";
				}
			}
			else if (!(searchText.IndexOf("TER") != 0 && searchText.IndexOf("Ter") != 0) || searchText.IndexOf("ter") == 0) {
				terNumber = MyUtil.atoi(searchText, 3, 0);
			}
			else if (!(searchText.IndexOf("UGC") != 0 && searchText.IndexOf("Ugc") != 0) || searchText.IndexOf("ugc") == 0) {
				ugcName = searchText.Replace(" ", "");
				ugcName = ugcName.ToUpper();
				// Zeros are inserted right after the three-letter prefix until the key is eight
				// characters long. So "UGC 12" becomes "UGC12", then "UGC012", "UGC0012" and
				// finally "UGC00012", and that padded key is matched as a substring of the id
				// fields. A key already eight or more characters long is left as typed.
				while (ugcName.Length < 8) {
					ugcName = ugcName.Insert(3, "0");
				}
			}
			else if (!(searchText.IndexOf("HIP") != 0 && searchText.IndexOf("hip") != 0) || searchText.IndexOf("Hip") == 0) {
				starNumber = MyUtil.atoi(searchText, 3, 0);
			}
			else if (!(searchText.IndexOf("ESO") != 0 && searchText.IndexOf("eso") != 0) || searchText.IndexOf("Eso") == 0) {
				esoNumber = MyUtil.atoi(searchText, 3, 0);
			}
			else if (!(searchText.IndexOf("SAO") != 0 && searchText.IndexOf("sao") != 0) || searchText.IndexOf("Sao") == 0) {
				// SAO input fills the same starNumber as HIP, so both are compared with the
				// integer read 36 bytes into each star record.
				starNumber = MyUtil.atoi(searchText, 3, 0);
			}
			else if (!(searchText.IndexOf("HD") != 0 && searchText.IndexOf("hd") != 0) || searchText.IndexOf("Hd") == 0) {
				hdNumber = MyUtil.atoi(searchText, 2, 0);
			}
			else if (!(searchText.IndexOf("HR") != 0 && searchText.IndexOf("hr") != 0) || searchText.IndexOf("Hr") == 0) {
				hrNumber = MyUtil.atoi(searchText, 2, 0);
			}

			// Each scan below opens its own reader on a catalog file. searchDec and searchRA are
			// filled by reference through the GetDeepSkyFromBinFile, GetStarFromBinFile and
			// GetPlanetData calls.
			BinaryReader binaryReader = null;
			var idField = "";
			var idNumber = "";
			var mirrorText = "";
			var searchDec = 0.0;
			var searchRA = 0.0;
			// NGC numbers 1 to 7840 take the final else branch. Every other input, including an
			// NGC number outside that range, goes through the checks in this branch in order, and
			// text matching none of them ends in the name search. For example "NGC 9000" is
			// searched by name.
			if (ngcNumber <= 0 || ngcNumber > 7840) {
				// Each catalog check has fixed bounds, here IC 1 to 5385. A number outside its
				// bounds is not searched by catalog and falls through the later checks, so "M150"
				// is in the end searched as a name.
				if (icNumber > 0 && icNumber < 5386)
				{
					binaryReader = new BinaryReader(File.Open(this.DeepSkyFileName2, FileMode.Open, FileAccess.Read));
					// Deep-sky records are 92 bytes each and 227284 of them are scanned. The first
					// 11-character id field sits 60 bytes into a record, so record 3 starts at 276
					// and its id field at 336.
					for (var i = 0; i < 227284; i++)
					{
						var offset = (long)(92 * i);
						_ = binaryReader.BaseStream.Seek(offset + 60L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						// "IC" may appear anywhere in the field, and the number parsed from the
						// text right after it is compared.
						if (idField.IndexOf("IC") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("IC") + 2);
							// atoi stops at the '~' padding and gives 0 for text that is not a
							// number, which never equals a searched number.
							if (MyUtil.atoi(idNumber) == icNumber)
							{
								// GetDeepSkyFromBinFile is given the open reader and the record
								// start, so it has to run before Close. It returns the display
								// text and fills searchDec and searchRA.
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					// A second pass repeats the scan over the next 11-character id field, at
					// record offset 71. It runs only when no record matched in the first id field,
					// so a first-field match anywhere in the file wins over a second-field match
					// earlier in the file.
					for (var j = 0; j < 227284; j++)
					{
						var offset = (long)(92 * j);
						_ = binaryReader.BaseStream.Seek(offset + 60L + 11L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("IC") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("IC") + 2);
							if (MyUtil.atoi(idNumber) == icNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					// When nothing matches, an ASCOM request gets the plain message back, while
					// the interactive path shows it in a timed dialog and returns "".
					binaryReader.Close();
					message = "IC Object: " + searchText + " is not found....";
					if (fromAscom)
					{
						return message;
					}
					MyUtil.OKWithTimer(message, " iiiiiccccc ", 8, TelCon.AllRed);
					return "";
				}
				else if (messierNumber > 0 && messierNumber <= 110)
				{
					// Messier numbers 1 to 110 are searched. The first 'M' in the id field is
					// located and the text after it is parsed.
					binaryReader = new BinaryReader(File.Open(this.DeepSkyFileName2, FileMode.Open, FileAccess.Read));
					for (var k = 0; k < 227284; k++)
					{
						var offset = (long)(92 * k);
						_ = binaryReader.BaseStream.Seek(offset + 60L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("M") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("M") + 1);
							if (MyUtil.atoi(idNumber) == messierNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					for (var l = 0; l < 227284; l++)
					{
						var offset = (long)(92 * l);
						_ = binaryReader.BaseStream.Seek(offset + 60L + 11L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("M") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("M") + 1);
							// In this pass the number is parsed with Convert.ToInt32 after
							// stripping the '~' padding. Text that does not convert becomes -1,
							// which never equals a Messier number in 1 to 110, so such a record is
							// skipped and the scan goes on.
							int messierInRecord;
							try
							{
								messierInRecord = Convert.ToInt32(idNumber.Replace("~", ""));
							}
							catch
							{
								messierInRecord = -1;
							}
							if (messierInRecord == messierNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					binaryReader.Close();
					message = "Messier Object: " + searchText + " is not found....";
					if (fromAscom)
					{
						return message;
					}
					MyUtil.OKWithTimer(message, " mmmm ", 8, TelCon.AllRed);
					return "";
				}
				else if (colNumber > 0 && colNumber < 459)
				{
					// Collinder-style "Col" numbers 1 to 458 use the same two-pass scan, with the
					// 3-letter prefix skipped in the field.
					binaryReader = new BinaryReader(File.Open(DeepSkyFileName2, FileMode.Open, FileAccess.Read));
					for (var m = 0; m < 227284; m++)
					{
						var offset = (long)(92 * m);
						_ = binaryReader.BaseStream.Seek(offset + 60L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("Col") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("Col") + 3);
							if (MyUtil.atoi(idNumber) == colNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					for (var n = 0; n < 227284; n++)
					{
						var offset = (long)(92 * n);
						_ = binaryReader.BaseStream.Seek(offset + 60L + 11L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("Col") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("Col") + 3);
							if (MyUtil.atoi(idNumber) == colNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					binaryReader.Close();
					message = "Col Object: " + searchText + " is not found....";
					if (fromAscom)
					{
						return message;
					}
					MyUtil.OKWithTimer(message, " col col col ", 8, TelCon.AllRed);
					return "";
				}
				else if (pgcNumber > 0)
				{
					// PGC has only a lower bound, so any positive PGC number is scanned for in
					// both id fields.
					binaryReader = new BinaryReader(File.Open(this.DeepSkyFileName2, FileMode.Open, FileAccess.Read));
					for (var i = 0; i < 227284; i++)
					{
						var offset = (long)(92 * i);
						_ = binaryReader.BaseStream.Seek(offset + 60L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("PGC") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("PGC") + 3);
							if (MyUtil.atoi(idNumber) == pgcNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					for (var j = 0; j < 227284; j++)
					{
						var offset = (long)(92 * j);
						_ = binaryReader.BaseStream.Seek(offset + 60L + 11L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("PGC") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("PGC") + 3);
							if (MyUtil.atoi(idNumber) == pgcNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					binaryReader.Close();
					message = "PGC Object: " + searchText + " is not found....";
					if (fromAscom)
					{
						return message;
					}
					MyUtil.OKWithTimer(message, "pgc pgc pgc", 8, TelCon.AllRed);
					return "";
				}
				else if (palNumber > 0 && palNumber < 16)
				{
					// Pal numbers 1 to 15 use the same two-pass scan.
					binaryReader = new BinaryReader(File.Open(this.DeepSkyFileName2, FileMode.Open, FileAccess.Read));
					for (var i = 0; i < 227284; i++)
					{
						var offset = (long)(92 * i);
						_ = binaryReader.BaseStream.Seek(offset + 60L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("Pal") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("Pal") + 3);
							if (MyUtil.atoi(idNumber) == palNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					for (var j = 0; j < 227284; j++)
					{
						var offset = (long)(92 * j);
						_ = binaryReader.BaseStream.Seek(offset + 60L + 11L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("Pal") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("Pal") + 3);
							if (MyUtil.atoi(idNumber) == palNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					binaryReader.Close();
					message = "Pal Object: " + searchText + " is not found....";
					if (fromAscom)
					{
						return message;
					}
					MyUtil.OKWithTimer(message, "  pal pal pal ", 8, TelCon.AllRed);
					return "";
				}
				else if (terNumber > 0 && terNumber < 12)
				{
					// Ter numbers 1 to 11 use the same two-pass scan.
					binaryReader = new BinaryReader(File.Open(this.DeepSkyFileName2, FileMode.Open, FileAccess.Read));
					for (var i = 0; i < 227284; i++)
					{
						var offset = (long)(92 * i);
						_ = binaryReader.BaseStream.Seek(offset + 60L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("Ter") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("Ter") + 3);
							if (MyUtil.atoi(idNumber) == terNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					for (var j = 0; j < 227284; j++)
					{
						var offset = (long)(92 * j);
						_ = binaryReader.BaseStream.Seek(offset + 60L + 11L, SeekOrigin.Begin);
						idField = new string(binaryReader.ReadChars(11));
						if (idField.IndexOf("Ter") >= 0)
						{
							idNumber = idField.Substring(idField.IndexOf("Ter") + 3);
							if (MyUtil.atoi(idNumber) == terNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
					}
					binaryReader.Close();
					message = "Ter Object: " + searchText + " is not found....";
					if (fromAscom)
					{
						return message;
					}
					MyUtil.OKWithTimer(message, "ter ter ter", 8, TelCon.AllRed);
					return "";
				}
				else
				{
					// PK and UGC keys are matched as whole substrings of the id field rather than
					// by parsed number, so they rely on the normalized forms built above.
					if (pkName.Length > 0)
					{
						binaryReader = new BinaryReader(File.Open(this.DeepSkyFileName2, FileMode.Open, FileAccess.Read));
						for (var i = 0; i < 227284; i++)
						{
							var offset = (long)(92 * i);
							_ = binaryReader.BaseStream.Seek(offset + 60L, SeekOrigin.Begin);
							idField = new string(binaryReader.ReadChars(11));
							if (idField.IndexOf(pkName) >= 0)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
						for (var j = 0; j < 227284; j++)
						{
							var offset = (long)(92 * j);
							_ = binaryReader.BaseStream.Seek(offset + 60L + 11L, SeekOrigin.Begin);
							idField = new string(binaryReader.ReadChars(11));
							if (idField.IndexOf(pkName) >= 0)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
						binaryReader.Close();
						message = "PK Object: " + searchText + " is not found....";
						if (fromAscom)
						{
							return message;
						}
						MyUtil.OKWithTimer(message, " pk pk pk ", 8, TelCon.AllRed);
						return "";
					}
					else if (ugcName.Length > 0)
					{
						binaryReader = new BinaryReader(File.Open(DeepSkyFileName2, FileMode.Open, FileAccess.Read));
						for (var i = 0; i < 227284; i++)
						{
							var offset = (long)(92 * i);
							_ = binaryReader.BaseStream.Seek(offset + 60L, SeekOrigin.Begin);
							idField = new string(binaryReader.ReadChars(11));
							if (idField.IndexOf(ugcName) >= 0)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
						for (var j = 0; j < 227284; j++)
						{
							var offset = (long)(92 * j);
							_ = binaryReader.BaseStream.Seek(offset + 60L + 11L, SeekOrigin.Begin);
							idField = new string(binaryReader.ReadChars(11));
							if (idField.IndexOf(ugcName) >= 0)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
						binaryReader.Close();
						message = "UGC Object: " + searchText + " is not found....";
						if (fromAscom)
						{
							return message;
						}
						MyUtil.OKWithTimer(message, " ugc ugc ugc", 8, TelCon.AllRed);
						return "";
					}
					else if (starNumber > 0 && starNumber <= 120405)
					{
						// Star records are 135 bytes each, and the count comes from the file
						// length divided by 135, so a partial trailing record is never read.
						// starNumber is compared with the little-endian 32-bit integer 36 bytes
						// into each record; for record 2 that is offset 306.
						binaryReader = new BinaryReader(File.Open(StarsFileName2, FileMode.Open, FileAccess.Read));
						for (var i = 0; i < binaryReader.BaseStream.Length / 135; i++)
						{
							var offset = (long)(135 * i);
							_ = binaryReader.BaseStream.Seek(offset + 36L, SeekOrigin.Begin);
							var catalogNumber = binaryReader.ReadInt32();
							if (starNumber == catalogNumber)
							{
								var objectText = GetStarFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
						binaryReader.Close();
						message = "HIP Star: " + searchText + " is not found....";
						if (fromAscom)
						{
							return message;
						}
						MyUtil.OKWithTimer(message, "hip, hip, horray", 8, TelCon.AllRed);
						return "";
					}
					else if (hdNumber > 0 && hdNumber <= 358432)
					{
						// HD numbers up to 358432 are compared with the integer at record offset
						// 40, so record 2 is read at 310.
						binaryReader = new BinaryReader(File.Open(StarsFileName2, FileMode.Open, FileAccess.Read));
						for (var i = 0; i < binaryReader.BaseStream.Length / 135; i++)
						{
							var offset = (long)(135 * i);
							_ = binaryReader.BaseStream.Seek(offset + 40L, SeekOrigin.Begin);
							var catalogNumber = binaryReader.ReadInt32();
							if (hdNumber == catalogNumber)
							{
								var objectText = GetStarFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
						binaryReader.Close();
						message = "HD Star: " + searchText + " is not found....";
						if (fromAscom)
						{
							return message;
						}
						MyUtil.OKWithTimer(message, " hd hd hd", 8, TelCon.AllRed);
						return "";
					}
					else if (hrNumber > 0 && hrNumber <= 9111)
					{
						// HR numbers up to 9111 are compared with the integer at record offset 44,
						// so record 2 is read at 314.
						binaryReader = new BinaryReader(File.Open(StarsFileName2, FileMode.Open, FileAccess.Read));
						for (var i = 0; i < binaryReader.BaseStream.Length / 135; i++)
						{
							var offset = (long)(135 * i);
							_ = binaryReader.BaseStream.Seek(offset + 44L, SeekOrigin.Begin);
							var catalogNumber = binaryReader.ReadInt32();
							if (hrNumber == catalogNumber)
							{
								var objectText = GetStarFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
						binaryReader.Close();
						message = "HR Star: " + searchText + " is not found....";
						if (fromAscom)
						{
							return message;
						}
						MyUtil.OKWithTimer(message, "hr hr hr", 8, TelCon.AllRed);
						return "";
					}
					else
					{
						if (binaryReader != null)
						{
							binaryReader.Close();
						}
						// The name search ignores case: the search text is uppercased here, and
						// each name field is stripped of '~' padding and uppercased before the
						// substring test. RecordObjPtr is reset so the hit list starts empty.
						searchText = searchText.ToUpper();
						this.RecordObjPtr = 0;
						// Planets are checked first. For an ASCOM request a planet hit returns at
						// once, and the catalog names are never searched. Interactively the planet
						// is recorded as -1, so it is listed alongside any catalog hits.
						var planetData = GetPlanetData(searchText, ref searchDec, ref searchRA);
						if (planetData.Length > 0)
						{
							if (fromAscom)
							{
								return MakeStringForAscomSearch(searchDec, searchRA, planetData);
							}
							// The hit list holds at most 31 entries, and every add checks the
							// count before writing.
							if (this.RecordObjPtr < 31)
							{
								this.RecordsForMultipleObjectsFound[this.RecordObjPtr++] = -1;
							}
						}
						// Deep-sky names are the 24 characters at record offset 36. The index i of
						// each matching record is stored unchanged, and the scan stops as soon as
						// the list is full.
						binaryReader = new BinaryReader(File.Open(this.DeepSkyFileName2, FileMode.Open, FileAccess.Read));
						for (var i = 0; i < 227284; i++)
						{
							var offset = (long)(92 * i);
							_ = binaryReader.BaseStream.Seek(offset + 36L, SeekOrigin.Begin);
							var nameField = new string(binaryReader.ReadChars(24));
							nameField = nameField.Replace("~", "");
							nameField = nameField.ToUpper();
							if (nameField.IndexOf(searchText) >= 0)
							{
								if (this.RecordObjPtr >= 31)
								{
									break;
								}
								this.RecordsForMultipleObjectsFound[this.RecordObjPtr++] = i;
							}
						}
						binaryReader.Close();
						// Star hits are stored as index plus 1000000 so one list can hold every
						// kind of hit: star record 42 is stored as 1000042, deep-sky record 42
						// stays 42, and a planet is -1. The star scan covers a fixed 119613
						// records with names at offset 91. It is skipped when the deep-sky scan
						// has already filled the list.
						binaryReader = new BinaryReader(File.Open(StarsFileName2, FileMode.Open, FileAccess.Read));
						if (this.RecordObjPtr < 31)
						{
							for (var i = 0; i < 119613; i++)
							{
								var offset = (long)(135 * i);
								_ = binaryReader.BaseStream.Seek(offset + 91L, SeekOrigin.Begin);
								var nameField = new string(binaryReader.ReadChars(24));
								nameField = nameField.Replace("~", "");
								nameField = nameField.ToUpper();
								if (nameField.IndexOf(searchText) >= 0)
								{
									if (this.RecordObjPtr >= 31)
									{
										break;
									}
									this.RecordsForMultipleObjectsFound[this.RecordObjPtr++] = i + 1000000;
								}
							}
						}
						binaryReader.Close();
						// With no hits, an ASCOM request gets a "-1, 0," error line and the user
						// gets a timed dialog.
						if (this.RecordObjPtr <= 0)
						{
							if (fromAscom)
							{
								return "-1, 0, Object " + searchText + " Not Found";
							}
							MyUtil.OKWithTimer("Sorry...: " + searchText + " is not found....", "So Sorry", 8, TelCon.AllRed);
							return "";
						}
						else if (this.RecordObjPtr == 1)
						{
							// A single hit is decoded by its tag. A negative value means the
							// planet, 1000000 or more means a star record, and anything else means
							// a deep-sky record. The right file is reopened and the record read
							// directly at its offset.
							var recordNumber = this.RecordsForMultipleObjectsFound[0];
							if (recordNumber < 0)
							{
								planetData = GetPlanetData(searchText, ref searchDec, ref searchRA);
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, planetData);
								}
								this.DoGotoSyncWithParms(searchDec, searchRA, planetData, false, 0.0, 0.0, 0);
								return "";
							}
							else if (recordNumber >= 1000000)
							{
								// Removing the tag gives the star record index; for a stored
								// 1000042 that is record 42, read at 135 * 42 = 5670.
								recordNumber -= 1000000;
								binaryReader = new BinaryReader(File.Open(StarsFileName2, FileMode.Open, FileAccess.Read));
								var offset = (long)(135 * recordNumber);
								var objectText = this.GetStarFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								this.DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
							else
							{
								binaryReader = new BinaryReader(File.Open(this.DeepSkyFileName2, FileMode.Open, FileAccess.Read));
								// A deep-sky index is read at 92 bytes per record; for record 42
								// that is offset 3864.
								var offset = (long)(92 * recordNumber);
								var objectText = this.GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								this.DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
						else
						{
							if (binaryReader != null)
							{
								binaryReader.Close();
							}
							// With several hits, an ASCOM request gets them all in one string only
							// when there are at most five. With more, it gets a "-1, 0," error
							// asking for more specific text.
							if (fromAscom)
							{
								if (this.RecordObjPtr > 5)
								{
									return "-1, 0, More than 5 objects found, " + searchText + " is not specific enough.";
								}
								var result = "";
								var entry = "";
								// Each catalog hit is formatted by MakeStringForAscomSearch, its
								// CRLF line breaks are turned into ';', and entries are joined by
								// '~' with none after the last. A planet entry skips that
								// formatting and always ends with ";~". GetSearchObject receives
								// the stored number with its tag intact.
								for (var i = 0; i < this.RecordObjPtr; i++)
								{
									var objDec = 0.0;
									var objRA = 0.0;
									var recordNumber = this.RecordsForMultipleObjectsFound[i];
									if (recordNumber < 0)
									{
										entry = this.GetPlanetData(searchText, ref objDec, ref objRA) + ";~";
									}
									else
									{
										entry = this.GetSearchObject(recordNumber, ref objDec, ref objRA);
										entry = this.MakeStringForAscomSearch(objDec, objRA, entry);
										entry = entry.Replace("\r\n", ";");
										if (this.RecordObjPtr - i > 1)
										{
											entry += "~";
										}
									}
									result += entry;
								}
								return result;
							}
							else
							{
								// Interactively each hit becomes one LBxWhichObject item, with
								// CRLF replaced by '_' to keep it on one line. LBxObjectMirror
								// gets one item per hit, so the two lists stay aligned by index.
								// LBXWhichFromSearch is set before the list is shown, and
								// DoGotoSyncWithParms is not called on this path.
								for (var i = 0; i < RecordObjPtr; i++)
								{
									var objDec = 0.0;
									var objRA = 0.0;
									var entry = "";
									var recordNumber = RecordsForMultipleObjectsFound[i];
									if (recordNumber < 0)
									{
										entry = GetPlanetData(searchText, ref objDec, ref objRA);
									}
									else
									{
										entry = GetSearchObject(recordNumber, ref objDec, ref objRA);
										entry = entry.Replace("\r\n", "_");
									}
									_ = LBxWhichObject.Items.Add(entry);
									_ = LBxObjectMirror.Items.Add(mirrorText);
								}
								this.LBXWhichFromSearch = true;
								this.LBxWhichObject.Visible = true;
								return "";
							}
						}
					}
				}
			}
			else
			{
				// NGC numbers 1 to 7840 land here. The text after "NGC" in each id field is
				// reduced with TrimStringToNumber and then converted with Convert.ToInt32.
				binaryReader = new BinaryReader(File.Open(this.DeepSkyFileName2, FileMode.Open, FileAccess.Read));
				for (var i = 0; i < 227284; i++)
				{
					var offset = (long)(92 * i);
					_ = binaryReader.BaseStream.Seek(offset + 60L, SeekOrigin.Begin);
					idField = new string(binaryReader.ReadChars(11));
					if (idField.IndexOf("NGC") >= 0)
					{
						idNumber = idField.Substring(idField.IndexOf("NGC") + 3);
						try
						{
							if (Convert.ToInt32(MyUtil.TrimStringToNumber(idNumber)) == ngcNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
						catch (Exception ex)
						{
							// A conversion failure ends the whole search. The reader is closed, a
							// dialog shows the field text and the exception message, and "" is
							// returned, for an ASCOM request as well.
							binaryReader.Close();
							MyUtil.OKWithTimer("Exception converting ID1=" + idNumber.ToString() + " Ex=" + ex.Message, "what'sUp", 8, TelCon.AllRed);
							return "";
						}
					}
				}
				// The second id-field pass reuses idNumber: it first holds the whole field and is
				// then cut to the text after "NGC".
				for (var j = 0; j < 227284; j++)
				{
					var offset = (long)(92 * j);
					_ = binaryReader.BaseStream.Seek(offset + 60L + 11L, SeekOrigin.Begin);
					idNumber = new string(binaryReader.ReadChars(11));
					if (idNumber.IndexOf("NGC") >= 0)
					{
						idNumber = idNumber.Substring(idNumber.IndexOf("NGC") + 3);
						try
						{
							if (Convert.ToInt32(MyUtil.TrimStringToNumber(idNumber)) == ngcNumber)
							{
								var objectText = GetDeepSkyFromBinFile(offset, binaryReader, ref searchDec, ref searchRA, fromAscom);
								binaryReader.Close();
								if (fromAscom)
								{
									return MakeStringForAscomSearch(searchDec, searchRA, objectText);
								}
								DoGotoSyncWithParms(searchDec, searchRA, objectText, false, 0.0, 0.0, 0);
								return "";
							}
						}
						catch (Exception ex2)
						{
							binaryReader.Close();
							MyUtil.OKWithTimer("Exception converting ID2=" + idNumber.ToString() + " Ex=" + ex2.Message, "what'sUp", 8, TelCon.AllRed);
							return "";
						}
					}
				}
				// When neither pass finds the NGC number, an ASCOM request gets the message and
				// the user gets a timed dialog.
				binaryReader.Close();
				message = "NGC Object: " + searchText + " is not found....";
				if (fromAscom)
				{
					return message;
				}
				MyUtil.OKWithTimer(message, " ????? ", 8, TelCon.AllRed);
				return "";
			}
		}
    }
}
