/*
 * Resolves a typed object name into sky coordinates and details for the telescope controller. The
 * Sun, Moon and planets come from the controller's live ephemeris and are checked against the
 * horizon. Deep-sky objects and stars are found in fixed-length binary catalogues through compact
 * index files, which are built from those catalogues when missing. SetupFindThings must run before
 * any search, because it stores the controller and configuration that the planet and horizon code
 * read. SearchCommentIndex chooses a catalogue and a match mode from the query's prefix, scans the
 * index bytes, and turns each hit's record number into a text line by seeking into the full data
 * file. Hits are joined with "~", misses and read errors are reported as text containing "Failed",
 * and the last object's fields live in static state shared by all calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using TelControlns;
using MyUtils;
using FindThingsNS;
using ConfigCntrl;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView;

namespace FindThingsNS
{
    /// <summary>
    /// Holds all state in static fields, so every search reuses and overwrites the same buffers and
    /// result fields.
    /// </summary>
    static class FindThings
    {

        /// <summary>
        /// Byte offsets inside one 40-byte star index record. The star's record number in the data
        /// file is at 0, the HIP, HD and HR numbers are little-endian ints at 4, 8 and 12, and the
        /// upper-cased proper name runs from 16 to 39. MakeStarIndexFile writes this layout and the
        /// star search reads it.
        /// </summary>
        const int StarIndexFileIndexNum = 0; //0-3
        const int StarIndexFileHipNum = 4; //4-7
        const int StarIndexFileHDNum = 8; //8-11
        const int StarIndexFileHRNum = 12; //12-15
        const int StarIndexFileProperNameNum = 16; //16-39
        //     
        const int DSOFileRecordLen = 92;      // This is the record length in bytes (not offset). For C#, we usually drop the 'Entry' nomenclature.
        /// <summary>
        /// Record count of dso.bin, used as the default upper bound of the DSO index scan; that
        /// scan also stops at the end of the loaded index buffer.
        /// </summary>
        const int DSOFileRecords = 227284;     // This is the total number of DSO records in the file
        /// <summary>
        /// Text fields of a DSO record, all padded with '~': name at 36 (24 bytes), NGC/IC id at
        /// 60, second catalogue id at 71 (11 bytes each), equivalent id at 82 (10 bytes); 82 + 10 =
        /// 92 fills the record. The index builder copies the 56 bytes from 36 to 91 as one block.
        /// </summary>
        const int DSProperNameStart = 36;     // Proper Name (Same position in both) This pulls from "Name           [36]byte" above
        const int DSProperNameLen = 24; // length =24 bytes
        const int DSConstLen = 3;            // constellation length
        const int ID1Len = 11;               // NGCIC name length  [60]byte;
        const int ID1Start = 60;            //  NGCICName starts
        const int ID2Start = 71;            // Settimg's Catalog name start 
        const int ID2Len = 11;              //  Settimg's Catalog name length 
        const int DupIDStart = 82;           // 'Equiv in      [82]byte' (UGC, PGC ...) start
        const int DupIDLen = 10;             // length

        /// <summary>
        /// One DSO index record is the 4-byte record number written by BinaryWriter plus the 56
        /// copied text bytes, 4 + 56 = 60.
        /// </summary>
        const int DSO_IndexRecordLen = 60;

        // This index file will contain 1 record of type:  Total 60 bytes.
        // int Num;           //This is the number of the record in the Database like DSO ID bytes (4 bytes)
        // string Name;     // Proper Name 24 bytes (24 bytes)
        // string NGCIC;    // NGCIC Num (11 bytes) starting at byte 28 (like NGC6765  or IC1023) or 0xFF
        // string OtherCatalog; //Settings Catalog name  (11 bytes) starting at byte number 39 (like 9P) or 0xFF
        // string AltCatalog;//Alternate name  (10 bytes) starting at byte number 50 (like HCG34  or 1025) or 0xFF

        const int DSO_ProperNameIndexStart = 4;    //  Proper Name 24 bytes  starting at byte number 4
        /// <summary>
        /// Each index offset is the data-file offset minus 36 plus 4: NGC/IC 60 gives 28, second id
        /// 71 gives 39, equivalent id 82 gives 50, and the name 36 gives 4.
        /// </summary>
        const int DSO_ID1IndexStart = 28;            //  NGCIC name 11 bytes starting at byte number 28
        const int DSO_ID2IndexStart = 39;            //   settings catalog name
        const int DSO_DupIDIndexStart = 50;            //   duplicate catalog name 10 bytes

        /// <summary>
        /// One star index record is the 4-byte record number, 12 bytes of HIP/HD/HR copied from
        /// offset 36 of the star record, and 24 name bytes: 4 + 12 + 24 = 40.
        /// </summary>
        const int StarIndexRecordLength = 40;

        // This index file will contain 1 record of type:  Total 40 bytes.

        // int starNum;    // record number of field in the database (bytes 0-3) 4 bytes
        // int HIPNum;     //(4 bytes)
        // int HDNum;      // (4 bytes)
        // int HRNum;      // (4 bytes)
        // string ProperName; // 24 bytes *************

        const int StarFileRecordLen = 135;
        /// <summary>
        /// Record count of the star data file; bounds the star index scan, which also stops at the
        /// end of the loaded index.
        /// </summary>
        const int StarFileRecords = 119613;

        /// <summary>
        /// Offsets of the little-endian int HIP, HD and HR numbers in a 135-byte star record; the
        /// index builder copies the 12 bytes starting at HipEntry in one block.
        /// </summary>
        const int HipEntry = 36;
        const int HDEntry = 40;
        const int HREntry = 44;
        const int GLEntry = 72; // string gl;              // 9 bytes    
        const int GLLen = 9;
        /// <summary>
        /// The proper name occupies bytes 91 to 114 of a star record, '~'-padded; an all-'~' name
        /// marks an unnamed star.
        /// </summary>
        const int ProperNameEntry = 91;
        const int ProperNameEntryLen = 24; // string proper;           // 24 bytes           91-115

        /// <summary>
        /// RadsToHrs is 12/π, so an RA of π radians becomes 12 hours; rad2deg is 180/π and deg2rad
        /// is π/180.
        /// </summary>
        const double RadsToHrs = 3.8197186342054;
        const double rad2deg = 57.29577951308;
        const double deg2rad = 0.01745329251994;

        /// <summary>
        /// Coordinates of the last object in radians, overwritten by each planet lookup and by each
        /// MakeStarString or MakeDSOString call; output converts them to hours and degrees.
        /// </summary>
        private static double RtAsc, Declin;
        private static float Mag;
        /// <summary>
        /// Text pieces of the last star that MakeStarString formats; the HIP, HD, HR, distance and
        /// colour strings carry their own label inside the value.
        /// </summary>
        private static string Constellation, Name, Distance, HIP_Num, HD_Num, HR_Num, SpectType, ColorIdx;
        private static string PlanetName;
        /// <summary>
        /// Data and index files all sit under the configured database directory; the index files
        /// are derived from the data files and rebuilt only when missing.
        /// </summary>
        private static string DSOFileName = MyUtils.CNST.DataBasePath + "dso.bin";
        private static string StarsFileName = MyUtils.CNST.DataBasePath + "hygdata_v3.bin";
        private static string DSOIndexFileName = MyUtils.CNST.DataBasePath + "dsoIndex.bin";
        private static string StarIndexFileName = MyUtils.CNST.DataBasePath + "StarIndex.bin";
        /// <summary>
        /// Set by SetupFindThings; the planet branches and IsAbove dereference these, so setup has
        /// to come first.
        /// </summary>
        static TelControl telCon = null;
        static Config cfg;
        /// <summary>
        /// Record numbers of up to three DSO hits from the current search, with -1 marking an empty
        /// slot; reset at each catalogue search.
        /// </summary>
        private static int[] FoundDSOs;
        /// <summary>
        /// Result text built up by a search; MakeStarString also puts it in front of its own
        /// read-error message.
        /// </summary>
        private static string Search_ReturnString = "";
        /// <summary>
        /// Counts proper-name star hits of the current search; reset before each star scan.
        /// </summary>
        private static int StarsFound = 0;
        /// <summary>
        /// 40-byte scratch copy of the star index record being tested, allocated fresh on each
        /// catalogue search.
        /// </summary>
        private static byte[] StarLine;
        private static string StarString;


        /// <summary>
        /// Stores the controller and configuration and generates either index file from its data
        /// file when it does not exist yet, which costs a full pass over that data file. Must be
        /// called before any search.
        /// </summary>
        internal static void SetupFindThings(TelControl telcon, Config cg)
        {
            telCon = telcon;
            cfg = cg;
            FoundDSOs = new int[4];
            for (int i = 0; i > FoundDSOs.Length; i++)
            {
                FoundDSOs[i] = 0;
            }


            // Building reads the whole data file, so it only happens when the index file is
            // absent; deleting an index file forces a rebuild after its data file changes.
            if (!File.Exists(DSOIndexFileName))
            {
                MakeDSOIndexFile();
            }
            if (!File.Exists(StarIndexFileName))
            {
                MakeStarIndexFile();
            }

            ReadBinaryFile(DSOIndexFileName);
            ReadBinaryFile(StarIndexFileName);
        }


        /// <summary>
        /// Main lookup. Upper-cases the query, answers a Sun, Moon or planet name at the start of
        /// the query from the live ephemeris, and otherwise classifies the prefix (NGC, IC, N, I,
        /// M, PGC, UGC, ESO, PK, PAL, TER at the start, HD, HIP or HR anywhere) to pick which index
        /// to scan, how far to scan and whether to match ids exactly or the proper name as a
        /// substring. Returns "RA hours,Dec degrees,..." lines joined by "~", or text containing
        /// "Failed".
        /// </summary>
        internal static string SearchCommentIndex(string search)
        {
            // All index text is stored upper-cased, so upper-casing the query makes both id and
            // name matching case-insensitive.
            search = search.ToUpper();
            Search_ReturnString = "";

            long startTicks;

            // Each body is read from a fixed slot of the controller's planet table: 0 Sun, 1
            // Mercury, 2 Venus, 4 Mars, 5 Jupiter, 6 Saturn, 7 Uranus, 8 Neptune, 9 Pluto, 10
            // Moon.
            if (search.IndexOf("SUN") == 0)
            {
                PlanetName = "Sun";
                RtAsc = telCon.TCPlanets.planets.All.Plan[0].RANow;
                Declin = telCon.TCPlanets.planets.All.Plan[0].DecNow;
                // RA is rounded to 6 places in hours and Dec to 5 places in degrees; for example
                // RA π/2 and Dec 0.5 radians give "6,28.64789".
                string L = Math.Round(RtAsc * RadsToHrs, 6) + "," + Math.Round(Declin * rad2deg, 5);
                // The trailing ":" closes the name; below the horizon the same coordinates are
                // still returned, with " Failed BelowHorizon" appended.
                if (IsAbove(RtAsc, Declin)) return L + "," + PlanetName + ":";
                else return L + "," + PlanetName + ": Failed BelowHorizon";
            }
            else if (search.IndexOf("MOON") == 0)
            {
                PlanetName = "Moon";
                RtAsc = telCon.TCPlanets.planets.All.Plan[10].RANow;
                Declin = telCon.TCPlanets.planets.All.Plan[10].DecNow;
                string L = Math.Round(RtAsc * RadsToHrs, 6) + "," + Math.Round(Declin * rad2deg,5);
                if (IsAbove(RtAsc, Declin)) return L + "," + PlanetName + ":";
                else return L + "," + PlanetName + ": Failed BelowHorizon";
            }
            else if (search.IndexOf("MERCURY") == 0)
            {
                PlanetName = "Mercury";
                RtAsc = telCon.TCPlanets.planets.All.Plan[1].RANow;
                Declin = telCon.TCPlanets.planets.All.Plan[1].DecNow;
                string L = Math.Round(RtAsc * RadsToHrs, 6) + "," + Math.Round(Declin * rad2deg, 5);
                if (IsAbove(RtAsc, Declin)) return L + "," + PlanetName + ":";
                else return L + "," + PlanetName + ": Failed BelowHorizon";
            }
            else if (search.IndexOf("VENUS") == 0)
            {
                PlanetName = "Venus";
                RtAsc = telCon.TCPlanets.planets.All.Plan[2].RANow;
                Declin = telCon.TCPlanets.planets.All.Plan[2].DecNow;
                string L = Math.Round(RtAsc * RadsToHrs, 6) + "," + Math.Round(Declin * rad2deg, 5);
                if (IsAbove(RtAsc, Declin)) return L + "," + PlanetName + ":";
                else return L + "," + PlanetName + ": Failed BelowHorizon";
            }
            else if (search.IndexOf("MARS") == 0)
            {
                PlanetName = "Mars";
                RtAsc = telCon.TCPlanets.planets.All.Plan[4].RANow;
                Declin = telCon.TCPlanets.planets.All.Plan[4].DecNow;
                string L = Math.Round(RtAsc * RadsToHrs, 6) + "," + Math.Round(Declin * rad2deg, 5);
                if (IsAbove(RtAsc, Declin)) return L + "," + PlanetName + ":";
                else return L + "," + PlanetName + ": Failed BelowHorizon";
            }
            else if (search.IndexOf("JUPITER") >= 0)
            {
                // Unlike the other bodies, JUPITER may appear anywhere in the query. Only when
                // GHOST is found after the first character is the query rewritten to the NGC id;
                // it then falls through to the catalogue search, whose prefix positions are
                // computed after this rewrite.
                if (search.IndexOf("GHOST")>0)
                {
                    search = "NGC3242"; // "Ghost Of Jupiter" is the PlanetaryNebula NGC 3242
                }
                else
                {
                    PlanetName = "Jupiter";
                    RtAsc = telCon.TCPlanets.planets.All.Plan[5].RANow;
                    Declin = telCon.TCPlanets.planets.All.Plan[5].DecNow;
                    string L = Math.Round(RtAsc * RadsToHrs, 6) + "," + Math.Round(Declin * rad2deg, 5);
                    if (IsAbove(RtAsc, Declin)) return L + "," + PlanetName + ":";
                    else return L + "," + PlanetName + ": Failed BelowHorizon";
                }
            }
            else if (search.IndexOf("SATURN") == 0)
            {
                PlanetName = "Saturn";
                RtAsc = telCon.TCPlanets.planets.All.Plan[6].RANow;
                Declin = telCon.TCPlanets.planets.All.Plan[6].DecNow;
                string L = Math.Round(RtAsc * RadsToHrs, 6) + "," + Math.Round(Declin * rad2deg, 5);
                if (IsAbove(RtAsc, Declin)) return L + "," + PlanetName + ":";
                else return L + "," + PlanetName + ": Failed BelowHorizon";
            }
            else if (search.IndexOf("URANUS") == 0)
            {
                PlanetName = "Uranus";
                RtAsc = telCon.TCPlanets.planets.All.Plan[7].RANow;
                Declin = telCon.TCPlanets.planets.All.Plan[7].DecNow;
                string L = Math.Round(RtAsc * RadsToHrs, 6) + "," + Math.Round(Declin * rad2deg, 5);
                if (IsAbove(RtAsc, Declin)) return L + "," + PlanetName + ":";
                else return L + "," + PlanetName + ": Failed BelowHorizon";
            }
            else if (search.IndexOf("NEPTUNE") == 0)
            {
                PlanetName = "Neptune";
                RtAsc = telCon.TCPlanets.planets.All.Plan[8].RANow;
                Declin = telCon.TCPlanets.planets.All.Plan[8].DecNow;
                string L = Math.Round(RtAsc * RadsToHrs, 6) + "," + Math.Round(Declin * rad2deg, 5);
                if (IsAbove(RtAsc, Declin)) return L + "," + PlanetName + ":";
                else return L + "," + PlanetName + ": Failed BelowHorizon";
            }
            else if (search.IndexOf("PLUTO") == 0)
            {
                PlanetName = "Pluto";
                RtAsc = telCon.TCPlanets.planets.All.Plan[9].RANow;
                Declin = telCon.TCPlanets.planets.All.Plan[9].DecNow;
                string L = Math.Round(RtAsc * RadsToHrs, 6) + "," + Math.Round(Declin * rad2deg, 5);
                if (IsAbove(RtAsc, Declin)) return L + "," + PlanetName + ":";
                else return L + "," + PlanetName + ": Failed BelowHorizon";
            }

            {
                StarLine = new byte[StarIndexRecordLength];
                // A tick is 100 ns, so dividing a tick difference by 10 gives the microseconds
                // shown in the timing logs.
                startTicks = DateTime.Now.Ticks;

                if (!File.Exists(DSOIndexFileName))
                {
                    Console.WriteLine("Couldn't find file DSOIndexFileName.bin.");
                    return "Failed Bad DSOIndexFileName";
                }
                // Both index files are read in full on every catalogue search, so an index rebuilt
                // on disk is used by the next search.
                DSO_CommentIndexBuff = ReadBinaryFile(DSOIndexFileName);
                Console.WriteLine("DSO_IndexReadTime=" + ((DateTime.Now.Ticks - startTicks) / 10) + " uSecs");
                startTicks = DateTime.Now.Ticks;

                if (!File.Exists(StarIndexFileName))
                {
                    Console.WriteLine("Couldn't find file StarIndex.bin.");
                    return ("Couldn't find file StarIndex.bin.");
                }
                Star_IndexBuff = ReadBinaryFile(StarIndexFileName);
                Console.WriteLine("STAR_BinaryReadTime=" + ((DateTime.Now.Ticks - startTicks) / 10) + " uSecs");

                // Defaults cover every DSO index record. Each prefix branch below narrows
                // EndRecord, chooses the file to scan and sets CatWNum, which switches from
                // proper-name substring matching to exact id matching.
                int StartRec = 0, EndRecord = DSOFileRecords;
                int FIndex;
                // Most branches require their prefix at position 0, while HD, HIP and HR are
                // accepted anywhere in the query. A branch only applies if a digit follows the
                // prefix; otherwise WhichFileToSearch stays Neither, nothing is scanned and the
                // not-found text is returned.
                int ngcLoc=search.IndexOf("NGC");
                int icLoc = search.IndexOf("IC");
                int pgcLoc = search.IndexOf("PGC");
                int ugcLoc = search.IndexOf("UGC");
                int esoLoc = search.IndexOf("ESO");
                int pkLoc = search.IndexOf("PK");
                int palLoc = search.IndexOf("PAL");
                int terLoc = search.IndexOf("TER");
                int hdLoc = search.IndexOf("HD");
                int hipLoc = search.IndexOf("HIP");
                int hrLoc = search.IndexOf("HR");
                int OffsetFromStartInRecord = 0;
                bool CatWNum = false;
                DataFileWhich WhichFileToSearch = DataFileWhich.Neither;

                if (ngcLoc==0)
                {
                    // The length check keeps search[3] in range; "NGC" alone, or "NGC 224" with a
                    // space, does not qualify.
                    if (search.Length > ngcLoc + 3 && IsNum(search[ngcLoc + 3]))
                    {
                        // NGC, IC and M ids are only looked for among the first 13234 index
                        // records.
                        EndRecord = 13234;
                        WhichFileToSearch = DataFileWhich.DeepSky;
                        CatWNum = true;
                    }
                }
                else if (icLoc == 0)
                {
                    if (search.Length > icLoc + 2 && IsNum(search[icLoc + 2]))
                    {
                        EndRecord = 13234;
                        WhichFileToSearch = DataFileWhich.DeepSky;
                        CatWNum = true;
                    }
                }
                else if (search.Length > 1 && search[0]=='N' && IsNum(search[1]))
                {
                    search = "NGC" + search.Substring(1);
                    EndRecord = 13234;
                    WhichFileToSearch = DataFileWhich.DeepSky;
                    CatWNum = true;
                }
                else if (search.Length > 1 && search[0] == 'I' && IsNum(search[1]))
                {
                    search = "IC" + search.Substring(1);
                    EndRecord = 13234;
                    WhichFileToSearch = DataFileWhich.DeepSky;
                    CatWNum = true;
                }
                else if (search.Length > 1 && search[0] == 'M' && IsNum(search[1]))
                {
                    // Messier ids are matched exactly as typed, for example "M31", against the
                    // three stored id fields.
                    EndRecord = 13234;
                    CatWNum = true;
                    WhichFileToSearch = DataFileWhich.DeepSky;
                    CatWNum = true;
                }
                else if (pgcLoc == 0)
                {
                    if (search.Length > pgcLoc + 3 && IsNum(search[pgcLoc + 3]))
                    {
                        StartRec = 0;
                        // PGC, UGC and ESO ids are searched up to index record 226650, while PK,
                        // PAL and TER scan the whole index.
                        EndRecord = 226650;
                        WhichFileToSearch = DataFileWhich.DeepSky;
                        CatWNum = true;
                    }
                }
                else if (ugcLoc == 0)
                {
                    if (search.Length > ugcLoc + 3 && IsNum(search[ugcLoc + 3]))
                    {
                        StartRec = 0;
                        EndRecord = 226650;
                        WhichFileToSearch = DataFileWhich.DeepSky;
                        CatWNum = true;
                    }
                }
                else if (esoLoc == 0)
                {
                    if (search.Length > esoLoc + 3 && IsNum(search[esoLoc + 3]))
                    {
                        StartRec = 0;
                        EndRecord = 226650;
                        WhichFileToSearch = DataFileWhich.DeepSky;
                        CatWNum = true;
                    }
                }
                else if (pkLoc == 0)
                {
                    if (search.Length > pkLoc + 2 && IsNum(search[pkLoc + 2]))
                    {
                        StartRec = 0;
                        EndRecord = DSOFileRecords;
                        WhichFileToSearch = DataFileWhich.DeepSky;
                        CatWNum = true;
                    }
                }
                else if (palLoc == 0)
                {
                    if (search.Length > palLoc + 3 && IsNum(search[palLoc + 3]))
                    {
                        StartRec = 0;
                        EndRecord = DSOFileRecords;
                        WhichFileToSearch = DataFileWhich.DeepSky;
                        CatWNum = true;
                    }
                }
                else if (terLoc == 0)
                {
                    if (search.Length > terLoc + 3 && IsNum(search[terLoc + 3]))
                    {
                        StartRec = 0;
                        EndRecord = DSOFileRecords;
                        WhichFileToSearch = DataFileWhich.DeepSky;
                        CatWNum = true;
                    }
                }
                else if (hdLoc >= 0)
                {
                    // HD, HIP and HR queries go to the star index. The location variable is reused
                    // to hold the parsed catalogue number ("HD48915" gives 48915), and its sign
                    // later selects the matching comparison in the star loop. Neither (0) plus 2
                    // yields Stars.
                    if (search.Length > hdLoc + 2 && IsNum(search[hdLoc + 2]))
                    {
                        hdLoc = GetIntFromString(search.Substring(hdLoc + 2));
                        StartRec = 0;
                        EndRecord = StarFileRecords;
                        OffsetFromStartInRecord = HDEntry;
                        WhichFileToSearch = WhichFileToSearch + 2;
                        CatWNum = true;
                    }
                }
                else if (hipLoc >= 0)
                {
                    if (search.Length > hipLoc + 3 && IsNum(search[hipLoc + 3]))
                    {
                        hipLoc = GetIntFromString(search.Substring(hipLoc + 3));
                        StartRec = 0;
                        EndRecord = StarFileRecords;
                        OffsetFromStartInRecord = HipEntry;
                        WhichFileToSearch = WhichFileToSearch + 2;
                        CatWNum = true;
                    }
                }
                else if (hrLoc >= 0)
                {
                    if (search.Length > hrLoc + 2 && IsNum(search[hrLoc + 2]))
                    {
                        hrLoc = GetIntFromString(search.Substring(hrLoc + 2));
                        StartRec = 0;
                        EndRecord = StarFileRecords;
                        OffsetFromStartInRecord = HREntry;
                        WhichFileToSearch = WhichFileToSearch + 2;
                        CatWNum = true;
                    }
                }
                else
                {
                    // Any other query is treated as a proper name and searched as a substring in
                    // both indexes. Reaching here means hdLoc, hipLoc and hrLoc are all -1, so the
                    // star loop takes its name branch.
                    StartRec = 0;
                    EndRecord = StarFileRecords; // Hip and HD both make it to File index 119612
                    WhichFileToSearch = DataFileWhich.Both;
                    CatWNum = false;
                }

                int index = 0;
                int FoundCount = 0;

                // -1 marks an empty slot; the result builder below tests each of the first three
                // slots for a value of at least 0.
                FoundDSOs[0] = FoundDSOs[1] = FoundDSOs[2] = -1;

                {
                    // This is where you put in the DEEPSKYfind

                    if (WhichFileToSearch == DataFileWhich.DeepSky || WhichFileToSearch == DataFileWhich.Both) //deepsky only or both
                    {
                        startTicks = DateTime.Now.Ticks;
                        Console.WriteLine("SearchDSO=" + search + "  Start=" + StartRec + "  finish=" + EndRecord);
                        int Found_IndexDSO = 0;

                        // Record i starts at byte i * 60. With a null index buffer the ?.
                        // comparison is false, so the loop is skipped.
                        for (int i = StartRec; i < EndRecord && i * DSO_IndexRecordLen < DSO_CommentIndexBuff?.Length; i++) // this is size of the dso database index file 
                        {
                            // Gives the matched record's data-file number, or -1; the loop then
                            // decodes the same number from the record's first three bytes.
                            Found_IndexDSO = FindStringInBufferDSO(DSO_CommentIndexBuff, i * DSO_IndexRecordLen, DSO_IndexRecordLen, search, CatWNum);

                            if (Found_IndexDSO >= 0)
                            {
                                // Record numbers are three little-endian bytes, e.g. 0x10, 0x27,
                                // 0x00 gives 16 + 39 * 256 = 10000. The fourth byte of the written
                                // int is ignored, which covers numbers up to 16777215.
                                index = DSO_CommentIndexBuff[i * DSO_IndexRecordLen];
                                index += DSO_CommentIndexBuff[(i * DSO_IndexRecordLen) + 1] * 256;
                                index += DSO_CommentIndexBuff[(i * DSO_IndexRecordLen) + 2] * 65536;
                                Console.WriteLine("found in line " + Found_IndexDSO + "  DSOIndex=" + index + "  SearchStg=" + search);
                                FoundDSOs[FoundCount++] = index;
                                // At most three hits are kept. A hit found after index record 150
                                // is kept and then ends the scan, so such a match can stop the
                                // search before a third hit is found.
                                if (FoundCount > 2)
                                {
                                    break;
                                }
                                else if (i > 150)
                                {
                                    break;
                                }
                            }
                        }

                        Console.WriteLine("Search took " + ((DateTime.Now.Ticks - startTicks) / 10) + " uSecs");

                        if (FoundDSOs[0] >= 0) // Found One Here
                        {
                            byte[] DSOBuff;
                            try
                            {
                                DSOBuff = GetRecordFromBinaryFile(DSOFileName, FoundDSOs[0], DSOFileRecordLen);
                            }
                            catch (Exception x)
                            {
                                Console.WriteLine("Exc in GetRecordFromBinaryFile. Ex=" + x.Message);
                                return"Search Failed. Ex=" + x.Message;
                            }

                            Console.WriteLine("Found Index=" + index + "  String=" + search + "  Search took " + ((DateTime.Now.Ticks - startTicks) / 10) + " uSecs");

                            // Each hit becomes one MakeDSOString line, and later hits are appended
                            // after "~" in index order.
                            Search_ReturnString = MakeDSOString(FoundDSOs[0]);
                            if (FoundDSOs[1] >= 0) Search_ReturnString = Search_ReturnString + "~" + MakeDSOString(FoundDSOs[1]);
                            if (FoundDSOs[2] >= 0) Search_ReturnString = Search_ReturnString + "~" + MakeDSOString(FoundDSOs[2]);
                        }
                        else
                        {
                            // When both files are searched, a DSO miss leaves the result empty so
                            // the star search can still supply hits or the final not-found text.
                            if (WhichFileToSearch != DataFileWhich.Both) Search_ReturnString = "" + search + " Not Found in DSO. Failed";
                            Console.WriteLine("Couldn't find " + search + " in DSO.  Search took " + ((DateTime.Now.Ticks - startTicks) / 10) + " uSecs");
                        }
                    }

                    // Here you run the search in the Star File Index

                    if (WhichFileToSearch == DataFileWhich.Stars || WhichFileToSearch == DataFileWhich.Both)
                    {
                        // Star scan over the 40-byte index records: numeric queries stop at the
                        // first matching number, while name queries collect every record whose
                        // name contains the query.
                        StarsFound = 0;
                        startTicks = DateTime.Now.Ticks;
                        Console.WriteLine("\r\nSearchStars=" + search + "  Start=0 finish=" + StarFileRecords);
                        int StarIndex = -1;
                        string Target = "";
                        // With a null index buffer the loop still starts once, so the first pass
                        // can return whatever DSO text was already built.
                        for (int i = 0; i < StarFileRecords && (Star_IndexBuff == null || i * StarIndexRecordLength < Star_IndexBuff.Length); i++) // this is size of the star database index file 
                        {
                            {
                                if (Star_IndexBuff == null)
                                {
                                    Console.WriteLine("StarIndexRecord is null");
                                    return Search_ReturnString;
                                }

                                // Copies record i into StarLine so the number fields can be read
                                // at their fixed offsets.
                                Array.Copy(Star_IndexBuff, i * StarIndexRecordLength, StarLine, 0, StarIndexRecordLength);

                                // hdLoc now holds the parsed HD number, so a value of at least 0
                                // selects this comparison; HD is read from bytes 8 to 10 of the
                                // record.
                                if (hdLoc >= 0) // search for HD number
                                {
                                    int tempNum = StarLine[StarIndexFileHDNum];
                                    tempNum += (256 * StarLine[StarIndexFileHDNum+1]);
                                    tempNum += (65536 * StarLine[StarIndexFileHDNum + 2]);
                                    // The query is parsed again from its digits; for a query like
                                    // "HD48915" this gives 48915, the same number the prefix
                                    // branch parsed.
                                    int hipNumber = GetIntFromString(search);
                                    if (tempNum == hipNumber)
                                    {
                                        Target = "HD" + tempNum;

                                        int tempStarIndex = StarLine[StarIndexFileIndexNum];
                                        tempStarIndex += (256 * StarLine[1]);
                                        tempStarIndex += (65536 * StarLine[2]);
                                        StarIndex = tempStarIndex;
                                        // MakeStarString reads the full star record by its number
                                        // and formats it. The numeric branches replace the result
                                        // text instead of appending, since they stop at one hit.
                                        Search_ReturnString = MakeStarString(StarIndex, search, startTicks);
                                        FoundCount = 1;
                                        break;
                                    }
                                }
                                else if (hipLoc >= 0) // search for the HIP number
                                {
                                    // HIP number from bytes 4 to 6, only three bytes wide.
                                    int tempNum = StarLine[StarIndexFileHipNum];
                                    tempNum += (256 * StarLine[5]);
                                    tempNum += (65536 * StarLine[6]);
                                    int hipNumber = GetIntFromString(search);
                                    if (tempNum == hipNumber)
                                    {
                                        Target = "HIP" + tempNum;

                                        int tempStarIndex = StarLine[StarIndexFileIndexNum];
                                        tempStarIndex += (256 * StarLine[1]);
                                        tempStarIndex += (65536 * StarLine[2]);
                                        StarIndex = tempStarIndex;
                                        Search_ReturnString = MakeStarString(StarIndex, search, startTicks);
                                        FoundCount = 1;
                                        break;
                                    }
                                }
                                else if (hrLoc >= 0) // search for the HR number
                                {
                                    // HR number from bytes 12 to 14.
                                    int tempNum = StarLine[StarIndexFileHRNum];
                                    tempNum += (256 * StarLine[13]);
                                    tempNum += (65536 * StarLine[14]);
                                    int hdNumber = GetIntFromString(search);
                                    if (tempNum == hdNumber)
                                    {
                                        Target = "HR" + tempNum;

                                        int tempStarIndex = StarLine[StarIndexFileIndexNum];
                                        tempStarIndex += (256 * StarLine[1]);
                                        tempStarIndex += (65536 * StarLine[2]);
                                        StarIndex = tempStarIndex;
                                        Search_ReturnString = MakeStarString(StarIndex, search, startTicks);
                                        FoundCount = 1;
                                        break;
                                    }
                                }
                                else // search as normal?
                                {
                                    // Tests the 24 name bytes of record i for the query as a
                                    // substring. A result of at least 0 means a hit; its value
                                    // comes from the first searched bytes, so here it only serves
                                    // as a hit flag and in the log.
                                    FoundCount = FindStringInBufferStar(Star_IndexBuff, i * StarIndexRecordLength + StarIndexFileProperNameNum, 24, search, CatWNum);
                                    if (FoundCount >= 0)
                                    {
                                        StarsFound++;

                                        try
                                        {
                                            // The star's record number is taken from the first
                                            // three bytes of the index record, not from the search
                                            // result.
                                            byte[] indexBuff = new byte[4];
                                            Buffer.BlockCopy(Star_IndexBuff, i * StarIndexRecordLength, indexBuff, 0, indexBuff.Length);

                                            int tempStarIndex = indexBuff[StarIndexFileIndexNum];
                                            tempStarIndex += (256 * indexBuff[1]);
                                            tempStarIndex += (65536 * indexBuff[2]);
                                            StarIndex = tempStarIndex;

                                            Console.WriteLine("StarFound_Index=" + StarIndex + "   foundIndexStar=" + FoundCount);
                                            StarString = MakeStarString(StarIndex, search, startTicks);
                                            Console.WriteLine("StarString=" + StarString);
                                            // Text longer than 3 characters is taken to hold
                                            // earlier hits, either DSO lines from a combined
                                            // search or earlier stars, so the new star is appended
                                            // after "~".
                                            if (Search_ReturnString.Length>3)
                                            {
                                                Search_ReturnString = Search_ReturnString + "~" + StarString;
                                            }
                                            else
                                            {
                                                Search_ReturnString = StarString;
                                            }
                                        }
                                        catch (Exception x1)
                                        {
                                            string strg = "Exception in FindThings BlockCopy! ex=" + x1.Message;
                                            Console.WriteLine(strg);
                                            return Search_ReturnString + strg + " Exc=" + x1.Message;
                                        }
                                    }
                                }

                                if (FoundCount > 0)
                                {
                                    Console.WriteLine("foundIndex=" + FoundCount + "  found Index=" + StarIndex + " " + search);
                                }
                            }
                        }
                    }
                    // The same length test decides success: empty text gets the not-found message,
                    // while DSO failure text is already longer and is returned unchanged.
                    if (Search_ReturnString.Length>3)
                    {
                        return Search_ReturnString;
                    }
                    else
                    {
                        return Search_ReturnString + search + " Not Found in StarDatabase. Failed";
                    }
                }
            }
        }


        /// <summary>
        /// Fetches star record RecordNum (135 bytes) from the star data file and formats RA in
        /// hours, Dec in degrees, magnitude, HIP, HD and HR numbers, spectral type, colour index,
        /// constellation, distance and name. startTicksy only feeds the timing log.
        /// </summary>
        private static string MakeStarString(int RecordNum, string Searchy, long startTicksy)
        {
            byte[] StarBuff;
            try
            {
                StarBuff = GetRecordFromBinaryFile(StarsFileName, RecordNum, StarFileRecordLen);
            }
            catch (Exception x)
            {
                Console.WriteLine("Exc in GetRecordFromBinaryFile. Ex=" + x.Message);
                return Search_ReturnString+"Exception in Reading StarIndexFile.  Failed";
            }

            Console.WriteLine("Found Index=" + RecordNum + "  String=" + Searchy + "  Search took " + ((DateTime.Now.Ticks - startTicksy) / 10) + " uSecs");

            try
            {
                // Record layout: float magnitude at 0, then RA and Dec doubles at 4 and 12 (12 is
                // the value of StarIndexFileHRNum), both in radians for epoch 2000.
                Mag = BitConverter.ToSingle(StarBuff, 0);
                // Any magnitude below -1 is reported as 19.99.
                if (Mag < -1) Mag = 19.99f;
                RtAsc = BitConverter.ToDouble(StarBuff, 4);
                Declin = BitConverter.ToDouble(StarBuff, StarIndexFileHRNum);
                MyUtil.FullyCookFrom2000toNow(RtAsc, Declin, ref RtAsc, ref Declin); // All cooked in 0-2pi and radians. Needs to convert to hours for outside
                // Three-letter constellation at 127; the HIP, HD and HR ints follow at 36, 40 and
                // 44, distance is a double at 48 rounded to one decimal, and the colour index is a
                // float at 60.
                Constellation = ReadBufferSectionAsString(StarBuff, 127, 3);

                HIP_Num = ",HIP=" + BitConverter.ToInt32(StarBuff, 36);
                HD_Num = ",HD=" + BitConverter.ToInt32(StarBuff, 40);
                HR_Num = ",HR=" + BitConverter.ToInt32(StarBuff, 44);

                Distance = ",Distance=" + Math.Round(BitConverter.ToDouble(StarBuff, 48), 1) + "L.Y.";
                ColorIdx = "ColorIdx(B-V_)=" + BitConverter.ToSingle(StarBuff, 60);

                // '~' pads the unused characters of the name (91 to 114) and the spectral type
                // (115 to 126), so it is removed before output.
                Name = ReadBufferSectionAsString(StarBuff, 91, 24);
                Name = Name.Replace("~", "");
                SpectType = ReadBufferSectionAsString(StarBuff, 115, 12);
                SpectType = SpectType.Replace("~", "");


                string tempString = Math.Round(RtAsc* RadsToHrs, 6) + "," + Math.Round(Declin* rad2deg, 5) + ",Mag=" + Mag + HIP_Num + HD_Num + HR_Num + "," + SpectType + ColorIdx + ",Constellation=" + Constellation + Distance + "," + Name;
                return tempString;
            }
            catch (Exception x)
            {
                // GetRecordFromBinaryFile returns null or a short array when a read fails;
                // BitConverter then throws, which ends here and yields "Failed. Ex=...".
                Console.WriteLine("Exception interpreting HygData String. Ex=" + x.Message);
                return ("Failed. Ex=" + x.Message);
            }
        }



        /// <summary>
        /// DSO counterpart of MakeStarString: reads the 92-byte record and returns RA in hours, Dec
        /// in degrees, proper name, magnitude, type, the three catalogue ids and the size in arc
        /// minutes, with '~' padding removed from the text fields.
        /// </summary>
        private static string MakeDSOString(int RecordNum)
        {
            try
            {
                byte[] DSOBuff = GetRecordFromBinaryFile(DSOFileName, RecordNum, DSOFileRecordLen);
                if (DSOBuff == null)
                {
                    return "Couldn't read RecordNum from dso.bin. Search Failed.";
                }


                // Magnitude, RA and Dec sit at the same offsets as in a star record; byte 20 holds
                // the object type code, and the floats at 21 and 25 hold the two dimensions.
                Mag = BitConverter.ToSingle(DSOBuff, 0);
                if (Mag < -1) Mag = 19.99f;
                RtAsc = BitConverter.ToDouble(DSOBuff, 4);
                Declin = BitConverter.ToDouble(DSOBuff, StarIndexFileHRNum);
                MyUtil.FullyCookFrom2000toNow(RtAsc, Declin, ref RtAsc, ref Declin);
                // The type byte is 0 to 255; codes 0 to 7 and 100 to 115 have names and any other
                // code gives "?".
                string objTypeString = GetObjectType((ObjectType)DSOBuff[20]);

                float DSODimension1 = BitConverter.ToSingle(DSOBuff, 21);
                float DSODimension2 = BitConverter.ToSingle(DSOBuff, 25);

                string constell = ReadBufferSectionAsString(DSOBuff, 33, 3); // constellation
                string properName = ReadBufferSectionAsString(DSOBuff, 36, 24); // "Proper Name (Same position in both) This pulls from "Name           [36]byte" above"
                properName = properName.Replace("~", "");
                string NGC_IC_Name = ReadBufferSectionAsString(DSOBuff, 60, 11); // "NGCIC name length  [60]byte;"
                NGC_IC_Name = NGC_IC_Name.Replace("~", "");
                string SecondName = ReadBufferSectionAsString(DSOBuff, ID2Start, 11); // " Settimg's Catalog name" 
                SecondName = SecondName.Replace("~", "");
                string ThirdName = ReadBufferSectionAsString(DSOBuff, DupIDStart, DupIDLen); // " 'Equiv in      [82]byte' (UGC, PGC ...)"  
                ThirdName = ThirdName.Replace("~", "");

                string tempString = Math.Round(RtAsc* RadsToHrs, 6) + "," + Math.Round(Declin* rad2deg, 5) +
                    "," + properName + ",Mag=" + Mag + ",Type=" + objTypeString + "," + NGC_IC_Name + "," + SecondName + "," + ThirdName + "Size=" + DSODimension1 + " x " + DSODimension2 + " ArcMins";

                Console.WriteLine(tempString);
                return tempString;
            }
            catch (Exception x)
            {
                Console.WriteLine("Exception interpreting DSO_Data String. Ex=" + x.Message);
                return ("Failed. Ex=" + x.Message);
            }
        }

        /// <summary>
        /// Neither means no search; Stars is reached as Neither + 2 by the HD, HIP and HR branches,
        /// so the order of these members matters.
        /// </summary>
        private enum DataFileWhich { Neither, DeepSky, Stars, Both }

        /// <summary>
        /// Names for type codes 0 to 7, indexed directly by the code.
        /// </summary>
        private static string[] TypeArray1 = { "Star", "Galaxy", "Open Cluster", "Globular Cluster", "Planetary Nebula", "Nebula", "Planetoid", "CalPoint", "?", "?", "OtherType" };


        /// <summary>
        /// Object type codes; the values from 100 up are mapped through TypeArray2 by subtracting
        /// 100.
        /// </summary>
        internal enum ObjectType
        {
            STAR = 0,
            GALAXY = 1,
            OPENCLUSTER = 2,
            GLOBCLUSTER = 3,
            PLANETARY = 4,
            NEBULA = 5,
            PLANETOID = 6,
            CALPOINT = 7,
            CALPOINTFUTURE = 8,
            FOVINDICATOR = 9,
            OTHERTYPE = 10,
            ASTEROIDS = 11,
            COMETS = 12,
            Nothing = 100,
            SingleStar = 102,
            DoubleStar = 103,
            TripleStar = 104,
            Asterism = 105,
            GalaxyCloud = 107,
            HIIRegion = 109,
            SupernovaRemnant = 114,
            MilkyWayCloud = 115
        }

        /// <summary>
        /// Indexed by code minus 100, so 109 gives index 9, "HIIRegion", and 114 gives "SuperNova
        /// Remnant"; "?" fills codes with no member.
        /// </summary>
        private static string[] TypeArray2 = 
        { "Nothing", "?", "Single Star", "Double Star", "Triple Star", "Asterism", "?", "Galaxy Cloud", "?", "HIIRegion", "?", "?", "?", "?", "SuperNova Remnant", "MilkyWay Cloud" }; // NASA/IPAC types

        /// <summary>
        /// For example, code 3 returns "Globular Cluster" from the first table.
        /// </summary>
        private static string GetObjectType(ObjectType typ)
        {
            if ((int)typ < 0) return "?";
            else if ((int)typ >= 0 && (int)typ <= 7)
            {
                return TypeArray1[(int)typ];
            }
            else if ((int)typ >= 100 && (int)typ <= 115)
            {
                return TypeArray2[(int)typ - 100];
            }
            else return "?";
        }



        /// <summary>
        /// DSOBuffer and StarBufferFullFile hold whole data files only while indexes are built; the
        /// two index buffers are reloaded at every catalogue search.
        /// </summary>
        private static byte[] DSOBuffer = null;
        private static byte[] StarBufferFullFile = null;
        private static byte[] DSO_CommentIndexBuff = null;
        private static byte[] Star_IndexBuff = null;
        /// <summary>
        /// Random access to one fixed-length record by seeking to recordNumber * recordLengthBytes,
        /// e.g. record 10 of 92-byte records starts at byte 920. Returns null for a record past the
        /// last whole one or on any I/O exception, and a shorter array after a short read, so
        /// callers must allow for both.
        /// </summary>
        private static byte[] GetRecordFromBinaryFile(string filePath, long recordNumber, int recordLengthBytes)
        {
            byte[] recordBuffer = null; // Will hold the data read from the file

            try
            {
                // 1. Open the file for reading using FileStream
                // We use FileAccess.Read and FileMode.Open to only allow read operations
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    // 2. Calculate the total number of records in the file to check for overflow
                    long fileSize = fs.Length;
                    // Integer division drops a trailing partial record, e.g. a 200-byte file of
                    // 92-byte records counts as 2 records.
                    long totalRecords = fileSize / recordLengthBytes;

                    // Basic validation: check if the requested record exists
                    if (recordNumber >= totalRecords)
                    {
                        Console.WriteLine($"Record number {recordNumber} is out of bounds. Total records available: {totalRecords}.");
                        return null;
                    }

                    // 3. Calculate the byte offset for seeking
                    // Offset = record number * record length
                    long offset = recordNumber * recordLengthBytes;

                    // 4. Move the file pointer (seek) to the calculated position
                    fs.Seek(offset, SeekOrigin.Begin);

                    // 5. Initialize the buffer and read the specific record
                    recordBuffer = new byte[recordLengthBytes];
                    // A single Read call may return fewer bytes than asked; that case is handled
                    // just below.
                    int bytesRead = fs.Read(recordBuffer, 0, recordLengthBytes);

                    // Check if we actually read the expected number of bytes (e.g., if we read past EOF)
                    if (bytesRead != recordLengthBytes)
                    {
                        Console.WriteLine($"Warning: Expected to read {recordLengthBytes} bytes for record {recordNumber}, but only read {bytesRead} bytes.");
                        // For a partial read, return only the valid bytes:
                        if (bytesRead > 0 && bytesRead < recordLengthBytes)
                        {
                            byte[] partialBuffer = new byte[bytesRead];
                            Buffer.BlockCopy(recordBuffer, 0, partialBuffer, 0, bytesRead);
                            return partialBuffer;
                        }
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return null;
            }

            return recordBuffer; // Return the read record
        }


        /// <summary>
        /// Horizon test. The hour angle is local sidereal time minus RA, raised into non-negative
        /// radians by adding 2π (LST 1.0 and RA 6.0 give -5.0, then 1.2832). The latitude from the
        /// config, in degrees, is converted for the alt/az conversion, and the decision is handed
        /// to IsAbove on the configuration object under CymeRa.RTelescope.
        /// </summary>
        internal static bool IsAbove(double RA, double Dec)
        {
            double alt = 0, az = 0;
            double HA = telCon.LocalSiderealTime - RA;
            while (HA < 0) HA += Math.PI * 2;
            MyUtil.RaDec2AltAz(HA, Dec, cfg.SiteLatitude * deg2rad, ref alt, ref az);

            return CymeRa.RTelescope.cfg.IsAbove(alt, az);
        }


        /// <summary>
        /// Decodes a byte slice as ASCII, clamping the length at the buffer end. Returns empty for
        /// a null buffer, a start outside the buffer, or a negative or zero length. Bytes above 127
        /// decode as '?', and the '~' padding is left for callers to strip.
        /// </summary>
        private static string ReadBufferSectionAsString(byte[] buffer, int startIndex, int length)
        {
            // 1. Initial validation for null/empty buffer
            if (buffer == null)
            {
                return string.Empty;
            }

            // 2. Validate startIndex
            if (startIndex < 0 || startIndex >= buffer.Length)
            {
                return string.Empty;
            }

            // 3. Validate length
            if (length < 0) // Length can be 0 if you want an empty string
            {
                return string.Empty;
            }

            // 4. Ensure we don't read past the end of the buffer
            if (startIndex + length > buffer.Length)
            {
                // For example, a 100-byte buffer with start 90 and length 24 is cut to length 10.
                length = buffer.Length - startIndex;
                Console.WriteLine("Warning: Requested length extends beyond buffer end. Adjusted length.");
            }

            // Handle the case where length becomes zero after adjustment
            if (length == 0)
            {
                return string.Empty;
            }

            // Use Encoding.ASCII.GetString for ASCII-like data (NGC, IC, Proper Names)
            return System.Text.Encoding.ASCII.GetString(buffer, startIndex, length);
        }


        /// <summary>
        /// Loads a whole file into memory; returns null when the file is missing or the read
        /// throws, and the catalogue scans above test for a null buffer before use.
        /// </summary>
        private static byte[] ReadBinaryFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                try
                {
                    // Read all bytes from the file into a new byte array
                    byte[] ret = File.ReadAllBytes(filePath);
                    return ret;
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error reading binary file: {ex.Message}");
                    return null;
                }
            }
            Console.WriteLine($"the file: " + filePath + "  is Not Found!");
            return null;
        }


        /// <summary>
        /// Builds the DSO index by taking the record number plus the 56 text bytes from offset 36
        /// (name, NGC/IC, second catalogue, equivalent ID). The text is upper-cased in memory
        /// before it is written.
        /// </summary>
        private static void MakeDSOIndexFile()
        {
            // Requires dso.bin to be readable, and File.Open with Create truncates any old index
            // first. The first pass writes records whose name field is not all '~', and the second
            // pass writes the rest, so each record appears exactly once and named objects come
            // first in the index.
            BinaryWriter writer = new BinaryWriter(File.Open(DSOIndexFileName, FileMode.Create));
            DSOBuffer = ReadBinaryFile(DSOFileName);
            MemoryStream ReadingMemDSOFile = new MemoryStream(DSOBuffer);

            byte[] FullBuffer = new byte[46];
            string buffer;
            string Buf12 = "";
            string Buf33 = "";
            string bufKey40 = "";
            bool IsVal = false;
            // The record count comes from the loaded size, so a trailing partial record is
            // skipped.
            for (int i = 0; i < DSOBuffer.Length / DSOFileRecordLen; i++) // 227284 records in the full file
            {
                // Reads the 56 bytes starting at byte 36 of record i: name, NGC/IC id, second id
                // and equivalent id.
                buffer = ReadBufferSectionAsString(DSOBuffer, i * DSOFileRecordLen + DSProperNameStart, 56);
                buffer = buffer.ToUpper();
                IsVal = false;
                for (int j = 0; j < 24; j++)
                {
                    if (buffer[j] != '~')
                    {
                        IsVal = true;
                        break;
                    }
                }
                if (IsVal)
                {
                    Console.WriteLine(buffer);
                    // BinaryWriter writes the int as 4 little-endian bytes, which is why readers
                    // take the record number from index bytes 0 to 2.
                    writer.Write(i);
                    for (int j = 0; j < 56; j++)
                    {
                        // The upper-cased characters are written back into DSOBuffer so that the
                        // block write below emits upper-case text.
                        DSOBuffer[i * DSOFileRecordLen + DSProperNameStart + j] = (byte)(buffer[j]);
                    }
                    writer.Write(DSOBuffer, i * DSOFileRecordLen + DSProperNameStart, 56);
                }
            }
            // Second pass: same extraction, but only records whose name field is all '~' are
            // written.
            for (int i = 0; i < DSOBuffer.Length / DSOFileRecordLen; i++) // this is size of the dso database file 
            {
                buffer = ReadBufferSectionAsString(DSOBuffer, i * DSOFileRecordLen + DSProperNameStart, 56);
                buffer = buffer.ToUpper();
                IsVal = false;
                for (int j = 0; j < 24; j++)
                {
                    if (buffer[j] != '~')
                    {
                        IsVal = true;
                        break;
                    }
                }
                if (IsVal == false)
                {
                    Console.WriteLine(buffer);
                    writer.Write(i);
                    for (int j = 0; j < 56; j++)
                    {
                        DSOBuffer[i * DSOFileRecordLen + DSProperNameStart + j] = (byte)(buffer[j]);
                    }
                    writer.Write(DSOBuffer, i * DSOFileRecordLen + DSProperNameStart, 56);
                }
            }


            writer.Close();
        }

        /// <summary>
        /// Builds the 40-byte star index from the star data file. Named stars (name bytes not all
        /// '~') are written in the first pass and unnamed ones in the second, each with its record
        /// number, the 12 bytes of HIP, HD and HR from offset 36, and its name upper-cased byte by
        /// byte.
        /// </summary>
        private static void MakeStarIndexFile()
        {
            BinaryWriter writer = new BinaryWriter(File.Open(StarIndexFileName, FileMode.Create));
            StarBufferFullFile = ReadBinaryFile(StarsFileName);
            byte[] fullLine = new byte[135];
            int i = 0;
            bool found = false;
            for (i = 0; i < StarBufferFullFile.Length / StarFileRecordLen; i++) // 119,613 records in the full file
            {
                found = false;

                Buffer.BlockCopy(StarBufferFullFile, i * StarFileRecordLen, fullLine, 0, StarFileRecordLen);
                // Look for proper names
                for (int j = ProperNameEntry; j < 115; j++)
                {
                    if (fullLine[j] != '~')
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    continue;
                }
                // Find number, HIP, HD, HR and proper name
                writer.Write(i);
                // The third argument is a count: StarIndexFileHRNum equals 12, which covers the
                // three 4-byte ints at 36, 40 and 44.
                writer.Write(fullLine, 36, StarIndexFileHRNum);
                // Upper-cases only ASCII a to z by subtracting 32, the gap between 'a' and 'A',
                // e.g. 'v' (118) becomes 'V' (86); other bytes are unchanged.
                byte diff = (byte)('a' - 'A');
                for (int j = ProperNameEntry; j < 115; j++)
                {
                    byte temp = fullLine[j];
                    if ((temp >= 'a') && (temp <= 'z'))
                    {
                        fullLine[j] = (byte)(temp - diff);
                    }
                }
                writer.Write(fullLine, ProperNameEntry, ProperNameEntryLen);
                if (i % 100 == 0)
                {
                    Console.WriteLine("i=" + i);
                }
            }
            for (i = 0; i < StarBufferFullFile.Length / StarFileRecordLen; i++) // 119,613 records in the full file
            {
                found = false;

                Buffer.BlockCopy(StarBufferFullFile, i * StarFileRecordLen, fullLine, 0, StarFileRecordLen);
                // Look for proper names
                for (int j = ProperNameEntry; j < 115; j++)
                {
                    if (fullLine[j] != '~')
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    continue;
                }
                // Find number, HIP, HD, HR and proper name
                writer.Write(i);
                writer.Write(fullLine, 36, StarIndexFileHRNum);
                byte diff = (byte)('a' - 'A');
                for (int j = ProperNameEntry; j < 115; j++)
                {
                    byte temp = fullLine[j];
                    if ((temp >= 'a') && (temp <= 'z'))
                    {
                        fullLine[j] = (byte)(temp - diff);
                    }
                }
                writer.Write(fullLine, ProperNameEntry, ProperNameEntryLen);
                if (i % 100 == 0)
                {
                    Console.WriteLine("i=" + i);
                }
            }
            writer.Close();

            // After the loop i equals the number of whole records in the star data file.
            Console.WriteLine("Finished... i=" + i);
        }

        /// <summary>
        /// Accepts only the ASCII digits 0 to 9.
        /// </summary>
        private static bool IsNum(char num)
        {
            if (num >= '0' && num <= '9') return true;
            else return false;
        }

        /// <summary>
        /// Tests one 60-byte DSO index record. With IsCatWithNum the query must equal one of the
        /// three id fields after its '~' padding is removed, e.g. "NGC224" equals a stored
        /// "NGC224~~~~~"; otherwise the query is looked for anywhere in the 24-byte name. Returns
        /// the record number from bytes 0 to 2, or -1 on a miss or on an exception such as a slice
        /// past the buffer end.
        /// </summary>
        internal static int FindStringInBufferDSO(byte[] buffer, int startIndex, int length, string searchString, bool IsCatWithNum = false)
        {
            try
            {
                byte[] subArray = new byte[length];
                Array.Copy(buffer, startIndex, subArray, 0, length);

                //Offset ID1Start, ID1Len
                //Offset ID2Start, ID2Len
                //Offset DupIDStart, DupIDLen

                if (IsCatWithNum)
                {
                    // The id fields sit at 28, 39 and 50 in the index record; the second field is
                    // 11 bytes, the same as ID1Len.
                    string id1 = Encoding.ASCII.GetString(subArray).Substring(DSO_ID1IndexStart, ID1Len);
                    string id2 = Encoding.ASCII.GetString(subArray).Substring(DSO_ID2IndexStart, ID1Len);
                    string id3 = Encoding.ASCII.GetString(subArray).Substring(DSO_DupIDIndexStart, DupIDLen);
                    id1 = id1.Replace("~", "");
                    id2 = id2.Replace("~", "");
                    id3 = id3.Replace("~", "");
                    // Equality, not containment, so "NGC22" does not match "NGC224".
                    if (searchString == id1 || searchString == id2 || searchString == id3)
                    {
                        int index = subArray[0];
                        index += subArray[1] * 256;
                        index += subArray[2] * 65536;

                        return index;
                    }
                    else
                    { 
                        return -1;
                    }
                }
                else
                {
                    // Name mode ignores the id fields and matches the query anywhere in the proper
                    // name.
                    string testStg = Encoding.ASCII.GetString(subArray).Substring(DSO_ProperNameIndexStart, DSProperNameLen);
                    if (testStg.IndexOf(searchString) >= 0) // Only uses Proper Name now
                    {
                        int index = subArray[0];
                        index += subArray[1] * 256;
                        index += subArray[2] * 65536;

                        return index;
                    }
                    else
                    { 
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error searching buffer: " + ex.Message);
                return -1; // Search string or an error occurred  
            }
        }

        /// <summary>
        /// Tests a slice for the query as a substring. Returns -1 on a miss, or when the slice is
        /// shorter than 24 bytes because Substring then throws; on a hit it returns a number of at
        /// least 0 built from the slice's first three bytes.
        /// </summary>
        internal static int FindStringInBufferStar(byte[] buffer, int startIndex, int length, string searchString, bool IsCatWithNum = false)
        {
            try
            {
                // Extract a subarray from the buffer (using Array.Copy and fixed size)
                byte[] subArray = new byte[length];
                Array.Copy(buffer, startIndex, subArray, 0, length);

                // Convert the subarray to a string
                string testStg = Encoding.ASCII.GetString(subArray);
                testStg = testStg.Substring(0, ProperNameEntryLen);
                // Check if the subarray contains the search string
                if (testStg.IndexOf(searchString) >= 0)
                {
                    int index = subArray[0];
                    index += subArray[1] * 256;
                    index += subArray[2] * 65536;
                    return index;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error searching buffer: " + ex.Message);
                return -1; // Search string or an error occurred
            }
        }

        // Helper method to find a byte pattern within a byte array
        static int FindBytePattern(byte[] source, byte[] pattern)
        {
            // Plain scan that returns the first offset where every pattern byte matches, or -1. An
            // empty pattern matches at 0, and a pattern longer than the source returns -1 without
            // entering the loop.
            for (int i = 0; i <= source.Length - pattern.Length; i++)
            {
                bool match = true;
                for (int j = 0; j < pattern.Length; j++)
                {
                    if (source[i + j] != pattern[j])
                    {
                        match = false;
                        break;
                    }
                }
                if (match)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Takes everything from the first to the last ASCII digit and converts it, e.g. "HIP
        /// 32349" gives 32349 and "-12" gives 12. A non-digit between those digits, as in "12A3",
        /// overflow, or a string with no digit all give -99999999.
        /// </summary>
        internal static int GetIntFromString(string numStg)
        {
            try
            {
                string digits = "0123456789";
                char[] digitChars = digits.ToCharArray();
                int start = numStg.IndexOfAny(digitChars);
                int end = numStg.LastIndexOfAny(digitChars);
                string NumberPart = "";

                if (start >= 0 && end >= start)
                {
                    NumberPart = numStg.Substring(start, end - start + 1);
                    return Convert.ToInt32(NumberPart);
                }
                return (-99999999);
            }
            catch
            {
                return (-99999999);
            }
        }


    }

}
