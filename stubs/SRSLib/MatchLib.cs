// Stand-in for SRSLib.dll's MatchLib, the outside plate-solve engine behind PlateSolve3 (not to be
// had). It reads the image (FITS, or JPEG/PNG/BMP through System.Drawing), finds the stars and
// measures them itself, and hands the matching against the star catalogue and the fit of centre,
// scale and rotation to Debian's astrometry.net (solve-field, with an index package such as
// astrometry-data-tycho2-10-19).
// Units: RA, Dec, FOV and rotation in radians; a hint below -12 (the caller's -12.566) is unknown.
// Rotation is the position angle of the image's +Y axis (FITS rows upward), from north through east.
// Catalogue folder: <SetCatalogLocation>/UC4/Index.UC4. When that file holds "add_path" lines it is
// handed to solve-field as its config file (the folders of the index files); otherwise the
// system's own config (/etc/astrometry.cfg) is used.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SRSLib
{
    public static class MatchLib
    {
        /// <summary>A value, as the callers keep it (never null, passed by ref).</summary>
        public struct PlateListType
        {
            public int NumPlate, NumMatched, Px, Py;
            public double AveBG, XSize, YSize;
            public PlateType[] Plate;
        }

        public class PlateType
        {
            public double X, Y, Flux, SNR, AR, Theta, RMS;
            /// <summary>Catalogue magnitude of the matched star; 0 when not matched.</summary>
            public double UC4Mag;
        }

        public static int CatalogDepth;
        static string CatalogPath = "";
        static Process Running;
        static bool Killed;

        public static void SetCatalogLocation(string dir)
        {
            CatalogPath = dir ?? "";
            CatalogDepth = IndexFolders().Sum(d => Directory.Exists(d) ? Directory.GetFiles(d, "index-*.fits").Length : 0);
        }

        /// <summary>Releases the list and stops a solve that is running.</summary>
        public static void KillPlateList(ref PlateListType p)
        {
            Killed = true;
            try { if (Running != null && !Running.HasExited) Running.Kill(); } catch { }
            p = new PlateListType();
        }

        static string ConfigFile()
        {
            string f = Path.Combine(Path.Combine(CatalogPath, "UC4"), "Index.UC4");
            return File.Exists(f) && File.ReadAllText(f).Contains("add_path") ? f : "/etc/astrometry.cfg";
        }

        static IEnumerable<string> IndexFolders()
        {
            string cfg = ConfigFile();
            if (!File.Exists(cfg)) return new string[0];
            return File.ReadAllLines(cfg).Select(l => l.Trim()).Where(l => l.StartsWith("add_path "))
                .Select(l => l.Substring(9).Trim()).ToList();
        }

        public static bool PlateSolveFilePlateList(string file, ref double fovX, ref double fovY, ref double ra, ref double dec,
            ref double rot, ref PlateListType pl)
        {
            Killed = false;
            PlateListType list = new PlateListType { Plate = new PlateType[0] };
            string dir = Path.Combine(Path.GetTempPath(), "srslib-" + Guid.NewGuid().ToString("N"));
            try
            {
                int w, h;
                float[] img = ReadImage(file, out w, out h);
                list.Px = w; list.Py = h;
                FindStars(img, w, h, ref list);
                if (list.NumPlate < 5) return false;

                Directory.CreateDirectory(dir);
                string xy = Path.Combine(dir, "field.xyls");
                WriteXyList(xy, list.Plate.Take(300).ToArray());
                var args = new List<string> { xy, "--width", w.ToString(), "--height", h.ToString(), "--x-column", "X", "--y-column", "Y",
                    "--no-plots", "--overwrite", "--crpix-center", "--tag-all", "--dir", dir, "--temp-dir", dir, "--cpulimit", "60",
                    "--new-fits", "none", "--index-xyls", "none", "--rdls", "none", "--match", "none", "--config", ConfigFile() };
                const double R2D = 180.0 / Math.PI;
                if (fovX > 0.0)
                    args.AddRange(new[] { "--scale-units", "degwidth", "--scale-low", F(fovX * R2D * 0.7), "--scale-high", F(fovX * R2D * 1.3) });
                if (ra >= 0.0 && ra < 2 * Math.PI && Math.Abs(dec) <= Math.PI / 2)
                    args.AddRange(new[] { "--ra", F(ra * R2D), "--dec", F(dec * R2D), "--radius", F(Math.Max(5.0, 3 * Math.Max(fovX, fovY) * R2D)) });
                if (!RunSolveField(args)) return false;

                string wcs = Path.Combine(dir, "field.wcs");
                if (!File.Exists(wcs)) return false;
                Dictionary<string, string> hd = ReadHeader(wcs, 0);
                double cd11 = D(hd, "CD1_1"), cd12 = D(hd, "CD1_2"), cd21 = D(hd, "CD2_1"), cd22 = D(hd, "CD2_2");
                double scale = Math.Sqrt(Math.Abs(cd11 * cd22 - cd12 * cd21)) / R2D;     // radians per pixel
                ra = D(hd, "CRVAL1") / R2D;
                dec = D(hd, "CRVAL2") / R2D;
                fovX = list.XSize = w * scale;
                fovY = list.YSize = h * scale;
                rot = Math.Atan2(cd12, cd22);
                if (rot < 0) rot += 2 * Math.PI;

                Dictionary<string, double[]> corr = ReadTable(Path.Combine(dir, "field.corr"));
                double[] ids, mags = corr.Where(c => c.Key.StartsWith("MAG")).Select(c => c.Value).FirstOrDefault();
                if (corr.TryGetValue("FIELD_ID", out ids))
                {
                    for (int i = 0; i < ids.Length; i++)
                    {
                        PlateType s = list.Plate[(int)ids[i]];
                        if (s.UC4Mag > 0) continue;
                        // Without a catalogue magnitude a matched star still counts as matched.
                        s.UC4Mag = mags != null && mags[i] > 0 ? mags[i] : 99.0;
                        list.NumMatched++;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                pl = list;
                try { if (Directory.Exists(dir)) Directory.Delete(dir, true); } catch { }
            }
        }

        static string F(double v) { return v.ToString("R", CultureInfo.InvariantCulture); }

        static double D(Dictionary<string, string> hd, string key)
        {
            string v;
            return hd.TryGetValue(key, out v) ? double.Parse(v, CultureInfo.InvariantCulture) : 0.0;
        }

        static bool RunSolveField(List<string> args)
        {
            var psi = new ProcessStartInfo(GenLib.IsLinux ? "solve-field" : "solve-field.exe",
                string.Join(" ", args.Select(a => "\"" + a + "\"")))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true };
            using (Process p = new Process { StartInfo = psi })
            {
                p.OutputDataReceived += (s, e) => { };
                p.ErrorDataReceived += (s, e) => { };
                if (Killed) return false;
                p.Start();
                Running = p;
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
                if (!p.WaitForExit(120000)) { try { p.Kill(); } catch { } return false; }
                Running = null;
                return !Killed && p.ExitCode == 0;
            }
        }

        // ---- Images -------------------------------------------------------------------------

        /// <summary>Pixels row by row with row 0 at the bottom (the FITS order).</summary>
        static float[] ReadImage(string file, out int w, out int h)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".fit" || ext == ".fits" || ext == ".fts") return ReadFits(file, out w, out h);
            using (var bmp = new System.Drawing.Bitmap(file))
            {
                w = bmp.Width; h = bmp.Height;
                var r = new System.Drawing.Rectangle(0, 0, w, h);
                var bd = bmp.LockBits(r, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                byte[] raw = new byte[bd.Stride * h];
                System.Runtime.InteropServices.Marshal.Copy(bd.Scan0, raw, 0, raw.Length);
                bmp.UnlockBits(bd);
                float[] img = new float[w * h];
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                    {
                        int o = y * bd.Stride + 3 * x;
                        img[(h - 1 - y) * w + x] = 0.114f * raw[o] + 0.587f * raw[o + 1] + 0.299f * raw[o + 2];
                    }
                return img;
            }
        }

        static float[] ReadFits(string file, out int w, out int h)
        {
            int dataStart;
            Dictionary<string, string> hd = ReadHeader(file, 0, out dataStart);
            int bitpix = (int)D(hd, "BITPIX");
            w = (int)D(hd, "NAXIS1"); h = (int)D(hd, "NAXIS2");
            double bzero = D(hd, "BZERO"), bscale = hd.ContainsKey("BSCALE") ? D(hd, "BSCALE") : 1.0;
            int bytes = Math.Abs(bitpix) / 8;
            byte[] raw = new byte[(long)w * h * bytes];
            using (var fs = File.OpenRead(file))
            {
                fs.Position = dataStart;
                int got = 0, n;
                while (got < raw.Length && (n = fs.Read(raw, got, raw.Length - got)) > 0) got += n;
            }
            float[] img = new float[w * h];
            for (int i = 0; i < img.Length; i++)
                img[i] = (float)(bzero + bscale * BigEndian(raw, i * bytes, bitpix));
            return img;
        }

        static double BigEndian(byte[] b, int o, int code)
        {
            switch (code)
            {
                case 8: return b[o];
                case 16: return (short)(b[o] << 8 | b[o + 1]);
                case 32: return b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3];
                case 64: return BitConverter.ToInt64(Swap(b, o, 8), 0);
                case -32: return BitConverter.ToSingle(Swap(b, o, 4), 0);
                default: return BitConverter.ToDouble(Swap(b, o, 8), 0);
            }
        }

        static byte[] Swap(byte[] b, int o, int n)
        {
            byte[] r = new byte[n];
            for (int i = 0; i < n; i++) r[i] = b[o + n - 1 - i];
            return r;
        }

        static Dictionary<string, string> ReadHeader(string file, int hdu)
        {
            int dummy;
            return ReadHeader(file, hdu, out dummy);
        }

        /// <summary>Keyword values of header unit hdu (quotes and comments stripped); dataStart is
        /// the byte offset of its data.</summary>
        static Dictionary<string, string> ReadHeader(string file, int hdu, out int dataStart)
        {
            byte[] all = File.ReadAllBytes(file);
            int pos = 0;
            for (; ; )
            {
                var hd = new Dictionary<string, string>();
                bool end = false;
                while (!end)
                {
                    for (int c = 0; c < 36; c++, pos += 80)
                    {
                        string card = System.Text.Encoding.ASCII.GetString(all, pos, 80);
                        string key = card.Substring(0, 8).Trim();
                        if (key == "END") end = true;
                        if (end || card.Length < 10 || card[8] != '=') continue;
                        string v = card.Substring(10);
                        if (v.TrimStart().StartsWith("'")) v = v.Substring(v.IndexOf('\'') + 1).Split('\'')[0];
                        else if (v.IndexOf('/') >= 0) v = v.Substring(0, v.IndexOf('/'));
                        hd[key] = v.Trim();
                    }
                }
                dataStart = pos;
                if (hdu-- == 0) return hd;
                long size = 1;
                for (int i = 1; i <= (int)D(hd, "NAXIS"); i++) size *= (long)D(hd, "NAXIS" + i);
                if (D(hd, "NAXIS") == 0) size = 0;
                size = (size * Math.Abs((int)D(hd, "BITPIX")) / 8 + (long)D(hd, "PCOUNT") + 2879) / 2880 * 2880;
                pos += (int)size;
            }
        }

        /// <summary>The numeric scalar columns of the first binary table, by upper-case name.</summary>
        static Dictionary<string, double[]> ReadTable(string file)
        {
            var cols = new Dictionary<string, double[]>();
            if (!File.Exists(file)) return cols;
            int start;
            Dictionary<string, string> hd = ReadHeader(file, 1, out start);
            byte[] all = File.ReadAllBytes(file);
            int rowLen = (int)D(hd, "NAXIS1"), rows = (int)D(hd, "NAXIS2"), off = 0;
            var sizes = new Dictionary<char, int> { { 'L', 1 }, { 'B', 1 }, { 'A', 1 }, { 'I', 2 }, { 'J', 4 }, { 'K', 8 }, { 'E', 4 }, { 'D', 8 } };
            var codes = new Dictionary<char, int> { { 'B', 8 }, { 'I', 16 }, { 'J', 32 }, { 'K', 64 }, { 'E', -32 }, { 'D', -64 } };
            for (int c = 1; c <= (int)D(hd, "TFIELDS"); c++)
            {
                string form = hd["TFORM" + c].Trim();
                int digits = form.TakeWhile(char.IsDigit).Count();
                int repeat = digits > 0 ? int.Parse(form.Substring(0, digits)) : 1;
                char t = form[digits];
                if (repeat == 1 && codes.ContainsKey(t))
                {
                    double[] v = new double[rows];
                    for (int r = 0; r < rows; r++) v[r] = BigEndian(all, start + r * rowLen + off, codes[t]);
                    cols[hd["TTYPE" + c].Trim().ToUpperInvariant()] = v;
                }
                off += repeat * (sizes.ContainsKey(t) ? sizes[t] : 1);
            }
            return cols;
        }

        static void WriteXyList(string file, PlateType[] stars)
        {
            var o = new List<byte>();
            Action<string[]> header = cards =>
            {
                foreach (string c in cards.Concat(new[] { "END" })) o.AddRange(System.Text.Encoding.ASCII.GetBytes(c.PadRight(80)));
                while (o.Count % 2880 != 0) o.AddRange(System.Text.Encoding.ASCII.GetBytes(" "));
            };
            Func<string, object, string> card = (k, v) => k.PadRight(8) + "= " + (v is string ? ("'" + v + "'").PadRight(20) : (v is bool ? ((bool)v ? "T" : "F") : v.ToString()).PadLeft(20));
            header(new[] { card("SIMPLE", true), card("BITPIX", 8), card("NAXIS", 0), card("EXTEND", true) });
            header(new[] { card("XTENSION", "BINTABLE"), card("BITPIX", 8), card("NAXIS", 2), card("NAXIS1", 12), card("NAXIS2", stars.Length),
                card("PCOUNT", 0), card("GCOUNT", 1), card("TFIELDS", 3), card("TTYPE1", "X"), card("TFORM1", "E"),
                card("TTYPE2", "Y"), card("TFORM2", "E"), card("TTYPE3", "FLUX"), card("TFORM3", "E") });
            foreach (PlateType s in stars)
                foreach (double v in new[] { s.X + 1, s.Y + 1, s.Flux })       // FITS pixels count from 1
                    o.AddRange(BitConverter.GetBytes((float)v).Reverse());
            while (o.Count % 2880 != 0) o.Add(0);
            File.WriteAllBytes(file, o.ToArray());
        }

        // ---- Stars --------------------------------------------------------------------------

        /// <summary>Local maxima 5 sigma over the background, measured by moments within 6 px;
        /// the list is sorted by flux, brightest first.</summary>
        static void FindStars(float[] img, int w, int h, ref PlateListType list)
        {
            int step = Math.Max(1, img.Length / 200000);
            float[] sample = Enumerable.Range(0, img.Length / step).Select(i => img[i * step]).OrderBy(v => v).ToArray();
            double bg = sample[sample.Length / 2];
            double sigma = 1.4826 * sample.Select(v => Math.Abs(v - bg)).OrderBy(v => v).ElementAt(sample.Length / 2);
            if (sigma <= 0) sigma = Math.Max(1e-6, (sample[sample.Length - 1] - bg) * 0.001);
            list.AveBG = bg;
            const int R = 6;
            var stars = new List<PlateType>();
            for (int y = R; y < h - R; y++)
                for (int x = R; x < w - R; x++)
                {
                    float v = img[y * w + x];
                    if (v < bg + 5 * sigma) continue;
                    bool peak = true;
                    int lit = 0;
                    for (int dy = -3; dy <= 3 && peak; dy++)
                        for (int dx = -3; dx <= 3; dx++)
                        {
                            float n = img[(y + dy) * w + x + dx];
                            if (n > v || (n == v && (dy < 0 || (dy == 0 && dx < 0)))) { peak = false; break; }
                            if (Math.Abs(dx) <= 1 && Math.Abs(dy) <= 1 && n > bg + 2 * sigma) lit++;
                        }
                    if (!peak || lit < 3) continue;      // single hot pixels are not stars
                    double f = 0, sx = 0, sy = 0, sxx = 0, syy = 0, sxy = 0;
                    int np = 0;
                    for (int dy = -R; dy <= R; dy++)
                        for (int dx = -R; dx <= R; dx++)
                        {
                            if (dx * dx + dy * dy > R * R) continue;
                            np++;
                            double a = img[(y + dy) * w + x + dx] - bg;
                            if (a <= 0) continue;
                            f += a; sx += a * dx; sy += a * dy; sxx += a * dx * dx; syy += a * dy * dy; sxy += a * dx * dy;
                        }
                    double mx = sx / f, my = sy / f;
                    double vxx = sxx / f - mx * mx, vyy = syy / f - my * my, vxy = sxy / f - mx * my;
                    double tr = (vxx + vyy) / 2, dif = Math.Sqrt((vxx - vyy) * (vxx - vyy) / 4 + vxy * vxy);
                    stars.Add(new PlateType
                    {
                        X = x + mx, Y = y + my, Flux = f,
                        SNR = f / Math.Sqrt(np * sigma * sigma + f),
                        RMS = Math.Sqrt(Math.Max(tr, 0)),
                        AR = tr - dif > 0 ? Math.Sqrt((tr + dif) / (tr - dif)) : 1.0,
                        Theta = 0.5 * Math.Atan2(2 * vxy, vxx - vyy)
                    });
                }
            list.Plate = stars.OrderByDescending(s => s.Flux).Take(1000).ToArray();
            list.NumPlate = list.Plate.Length;
        }
    }
}
