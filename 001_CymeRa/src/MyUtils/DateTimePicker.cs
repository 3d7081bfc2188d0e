/*
 * Gathers Windows Forms helpers: a date-and-time dialog, a see-through overlay form and control
 * that let mouse input pass through, a RichTextBox that bolds lines by editing its RTF text, a
 * clipboard copy run on its own STA thread, and a sound player wrapper. Callers build the dialog
 * and overlays once and then show, hide or resize them. The dialog hides instead of closing, so
 * the same instance can be shown again and its ClickedOK and RetDateTime read afterwards. The
 * overlays copy the size of the form or control they cover only when SetTransparentWindowSize
 * runs, so callers must call it again after that target moves or resizes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MyUtils
{

    /// <summary>
    /// OK merges the date picker's day with the time picker's time of day into RetDateTime and sets
    /// ClickedOK; Cancel and the close box only hide. ClickedOK is never set back to false here, so
    /// a reused instance keeps reporting true after the first OK.
    /// </summary>
    internal class DateTimePick : Form
    {
        internal DateTimePicker timePicker;
        internal DateTimePicker datePicker;
        Button BTOK = new Button();
        Button BTCancel = new Button();
        Button BTSetToNow = new Button();
        internal bool ClickedOK = false;
        internal DateTime RetDateTime = DateTime.Now;
        internal DateTimePick()
        {
            InitializeTimePicker();
        }
        /// <summary>
        /// Only the constructor calls this, with no argument, so the title is always
        /// "DateTimePicker".
        /// </summary>
        void  InitializeTimePicker( string NameString = "")
        {
            if (NameString.Length > 0)
                this.Text = NameString;
            else
                this.Text = "DateTimePicker";

            // Every close request is turned into a hide, so the pickers and their values survive
            // for the next showing.
            this.FormClosing +=new FormClosingEventHandler(_FormClosing);

            datePicker = new DateTimePicker();
            datePicker.Location = new Point(10,10);
            this.Controls.Add(datePicker);

            timePicker = new DateTimePicker();
            timePicker.Format = DateTimePickerFormat.Time;
            timePicker.ShowUpDown = true;
            timePicker.Location = new Point(10,30);
            timePicker.Width = datePicker.Width = 200;
            // Both pickers are 200 wide at x 10, so the form becomes 10 + 200 + 20 = 230 pixels
            // wide.
            this.Width = datePicker.Right + 20;
            this.Controls.Add(timePicker);

            BTCancel.Click += new EventHandler(BTCancel_Click);
            BTOK.Click += new EventHandler(BTOK_Click);
            BTSetToNow.Click += new EventHandler(BTSetToNow_Click);

            BTCancel.Location = new Point(10,90);
            BTOK.Location = new Point(88, 90);
            BTSetToNow.Location = new Point(55, 60);
            BTOK.Text = "OK...";
            BTCancel.Text = "Cancel";
            BTSetToNow.Text = "Set To 'Now'";

            this.Controls.Add(BTCancel);
            this.Controls.Add(BTOK);
            this.Controls.Add(BTSetToNow);
            // OK sits at y 90, so the form height becomes 90 + 70 = 160.
            this.Height = BTOK.Location.Y + 70;
            this.ShowInTaskbar = false;
            this.BackColor = Color.Black;
            BTOK.ForeColor = BTCancel.ForeColor = BTSetToNow.ForeColor = Color.AntiqueWhite;

            RetDateTime = DateTime.Now;
            TopMost = true;
        }
        /// <summary>
        /// Both pickers receive the full value, but when OK merges them only the date part of one
        /// and the time of day of the other count. RetDateTime is set at once, so a Cancel
        /// afterwards leaves dt as the result.
        /// </summary>
        internal void SetToDateTime(DateTime dt)
        {
            RetDateTime = dt;
            datePicker.Value = dt;
            timePicker.Value = dt;
        }
        /// <summary>
        /// Each DateTime.Now is read separately, so the three values can differ slightly; OK
        /// recomputes RetDateTime from the pickers anyway.
        /// </summary>
        void BTSetToNow_Click(object sender, EventArgs e)
        {
            datePicker.Value = DateTime.Now;
            timePicker.Value = DateTime.Now;
            RetDateTime = DateTime.Now;
        }
        void BTCancel_Click(object sender, EventArgs e)
        {
            Visible = false;
        }
        void BTOK_Click(object sender, EventArgs e)
        {
            ClickedOK = true;
            GetReturnTime();
            Visible = false;
        }
        /// <summary>
        /// The date picker's value is cut to midnight and the time picker's time of day is added,
        /// e.g. a time of 14:30:00 adds 14 h 30 min to that midnight; any time of day held in the
        /// date picker is dropped.
        /// </summary>
        void GetReturnTime()
        {
            TimeSpan ts = timePicker.Value.TimeOfDay;
            RetDateTime = datePicker.Value.Date;
            RetDateTime = RetDateTime.Add(ts);
        }

        /// <summary>
        /// Cancels the close for every close reason and hides the form instead.
        /// </summary>
        void _FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Visible = false;
        }
    }

    /// <summary>
    /// A borderless owned window laid over the owner's client area. Its background is made
    /// invisible through TransparencyKey and it lets mouse input through, so things can be drawn on
    /// it above the owner without blocking the owner. Constructing it shows it at once.
    /// </summary>
    class TranspForm : Form
    {
        internal Font ThisFont;

        Form MomF = null;
        /// <summary>
        /// ExcCnt and ExcMess record exceptions swallowed by OnPaint; exc marks how far the last
        /// paint got, 1 after the clear and 2 after the base paint.
        /// </summary>
        internal int ExcCnt = 0;
        internal int exc = 0;
        internal string ExcMess = "";

        internal TranspForm(Form f)
        {
            if (f != null)
            {
                Owner = f;
                MomF = f;
            }
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            UpdateStyles();
            // Assigning Color.Empty makes BackColor fall back to its default colour;
            // TransparencyKey then takes that effective colour, so pixels that OnPaint clears to
            // BackColor show through.
            BackColor = Color.Empty;
            TransparencyKey = BackColor;

            // Sizing happens before Show, so the window first appears already over the owner.
            SetTransparentWindowSize();

            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            Show();
            BringToFront();

            ThisFont = new System.Drawing.Font("Times New Roman", 10f);
        }
        /// <summary>
        /// With no owner this does nothing. On Linux the overlay is hidden instead. Elsewhere it is
        /// moved to the screen position of the owner's client origin and given the client size,
        /// which must be redone whenever the owner moves or resizes.
        /// </summary>
        internal void SetTransparentWindowSize()
        {
            if (MomF != null)
            {
                if (MyUtil.IsLinux)
                    this.Visible = false;
                else
                {
                    Location = MomF.PointToScreen(new Point(0, 0));
                    Height = MomF.ClientRectangle.Size.Height;
                    Width = MomF.ClientRectangle.Size.Width;
                }
            }
        }
        /// <summary>
        /// Background erasing is skipped; OnPaint clears the surface itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { }
        internal void InvalidateEx()
        {
            Invalidate();
        }
        /// <summary>
        /// 0x84 is the Win32 WM_NCHITTEST message; answering -1 (HTTRANSPARENT) makes hit-testing
        /// fall through to the window underneath.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x84)
                m.Result = (IntPtr)(-1);
            else
                base.WndProc(ref m);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Extended style 0x20 is WS_EX_TRANSPARENT, applied when the window handle is
                // created.
                cp.ExStyle = cp.ExStyle | 0x20;
                return cp;
            }
        }
        /// <summary>
        /// Exceptions from painting are caught and counted rather than raised, so a failing paint
        /// does not stop the form.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                e.Graphics.Clear(BackColor);
                exc = 1;
                base.OnPaint(e);
                exc = 2;
                e.Graphics.Dispose();
            }
            catch (Exception exc)
            {
                ExcCnt++;
                ExcMess = exc.Message != null ? exc.Message : "";
            }
        }

    }

    /// <summary>
    /// A child control of Mom placed over Cover's bounds. Cover's Location is read in its own
    /// parent's coordinates, so the overlay lines up only when Cover lies in Mom's coordinate
    /// space. Mom must not be null because the constructor adds the control to it.
    /// </summary>
    class TranspCtrl : Control
    {
        Control MomC = null;
        Control MomCvr = null;
        internal TranspCtrl(Control Mom, Control Cover)
        {

            MomC = Mom;
            MomCvr = Cover;
            Mom.Controls.Add(this);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            UpdateStyles();
            // With SupportsTransparentBackColor enabled, Color.Transparent makes the control show
            // its parent's background.
            BackColor = Color.Transparent;
            SetTransparentWindowSize();
            BringToFront();
        }
        protected override void OnPaintBackground(PaintEventArgs pevent) { }
        /// <summary>
        /// With a parent, the parent region under this control is invalidated along with its
        /// children, so what shows through is repainted before this control draws over it.
        /// </summary>
        internal void InvalidateEx()
        {
            if (Parent == null)
                Invalidate();
            else
            {
                Rectangle rc = new Rectangle(Location, Size);
                Parent.Invalidate(rc, true);
            }
        }
        internal void SetTransparentWindowSize()
        {
            if (MomCvr != null)
            {
                Rectangle rc = new Rectangle(MomCvr.Location, MomCvr.Size);
                Left = rc.Left;
                Top = rc.Top;
                Height = rc.Height;
                Width = rc.Width;
            }
        }
        /// <summary>
        /// Same hit-test pass-through as TranspForm.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x84)
                m.Result = (IntPtr)(-1);
            else
                base.WndProc(ref m);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle = cp.ExStyle | 0x20;
                return cp;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Dispose();
        }

    }

    /// <summary>
    /// A RichTextBox whose bold helpers edit the Rtf string and assign it back, clearing ReadOnly
    /// for the assignment and restoring it afterwards.
    /// </summary>
    internal class RTBPlus : RichTextBox
    {
        // outline view
        string[] MirrorStrings;
        const int VisibleLines = 2048;
        internal RTBPlus()
        {
            // One slot more than VisibleLines, so 2049 strings; Lines2Window reads from the start
            // of this array.
            MirrorStrings = new string[VisibleLines + 1];
        }
        internal void MakeAllNormalLines()
        {
            string txt;

            // Removal goes from the longest form to the shortest, so "\b0 " and "\b " go with
            // their trailing space and no stray "0" is left.
            txt = Rtf;
            txt = txt.Replace(@"\b0 ", "");
            txt = txt.Replace(@"\b0", "");
            txt = txt.Replace(@"\b ", "");
            txt = txt.Replace(@"\b", "");

            bool ro = ReadOnly;
            ReadOnly = false;
            Rtf = txt;
            ReadOnly = ro;
        }
        internal void BoldLine2(int line)
        {
            string txt;
            string Ltxt = "";
            txt = Rtf;

            if (line < Lines.Length)
                Ltxt = Lines[line];
            else
                return;

            if (Ltxt.IndexOf(@"\b0 ") < 3)
                Ltxt = Ltxt.Replace(@"\b0 ", @"\b ");

            bool ro = ReadOnly;
            ReadOnly = false;
            Rtf = txt;
            ReadOnly = ro;
        }
        internal void NormalLine2(int line)
        {
            string txt;
            string Ltxt = "";
            txt = Rtf;

            if (line < Lines.Length)
                Ltxt = Lines[line];
            else
                return;

            if (Ltxt.IndexOf(@"\b ") < 3)
                Ltxt = Ltxt.Replace(@"\b ", @"\b0 ");

            bool ro = ReadOnly;
            ReadOnly = false;
            Rtf = txt;
            ReadOnly = ro;
        }
        /// <summary>
        /// Clears all bold, then bolds one zero-based line by finding its text in the RTF after
        /// skipping that many \par words past the first \fs. If there is no \fs or the line text is
        /// not found, it returns before assigning, so earlier bold stays.
        /// </summary>
        internal void BoldLine(int line)
        {
            string txt;
            int idx;
            int idxSearchfrom = 0;
            int temp = 0;
            string Ltxt = "";
            txt = Rtf;

            // A line index past the last line returns without touching the text.
            if (line < Lines.Length)
                Ltxt = Lines[line];
            else
                return;

            // remove all bolded lines
            txt = txt.Replace(@"\b0 ", "");
            txt = txt.Replace(@"\b0", "");
            txt = txt.Replace(@"\b ", "");
            txt = txt.Replace(@"\b", "");

            idxSearchfrom = txt.IndexOf(@"\fs");

            if (idxSearchfrom < 0)
                return;

            // moves along lines to search from
            for (int ln = 0; ln < line; ln++)
            {
                // Searching from 5 past the last hit skips the \par just found; a miss leaves the
                // position unchanged, so a line past the last \par is searched from the final one.
                temp = txt.IndexOf(@"\par", idxSearchfrom + 5);
                if (temp >= idxSearchfrom)
                    idxSearchfrom = temp;
            }

            // Backslashes are doubled to match how RTF writes them; text with other RTF-escaped
            // characters will not be found.
            Ltxt = Ltxt.Replace(@"\", @"\\");
            idx = txt.IndexOf(Ltxt, idxSearchfrom);

            if (idx < 0)
                return;

            txt = txt.Insert(idx, @"\b ");
            // The first insert shifts the line text 3 characters right. For example, text "abc" at
            // 500 ends at 505 once "\b " goes in, so "\b0 " is placed at 500 + 3 + 3 = 506.
            txt = txt.Insert(idx + Ltxt.Length + 3, @"\b0 ");

            txt = RemoveTrailingPars(txt);

            bool ro = ReadOnly;
            ReadOnly = false;
            Rtf = txt;
            ReadOnly = ro;
        }
        /// <summary>
        /// Returns rt unchanged when the control has no lines; a match at index 0 counts as not
        /// found.
        /// </summary>
        string RemoveTrailingPars(string rt)
        {
            if (this.Lines.Length < 1)
                return rt;
            int counter = 0;
            bool UsesN = false;

            // Each pass drops a doubled \par that has only closing text after it and puts back one
            // line break before that text. Once "\n" is seen, every later pass uses "\n".
            while (true)
            {
                int idx = rt.LastIndexOf("\\par\r\n\\par");
                int len = "\\par\r\n\\par".Length;

                if (idx < 1)
                {
                    idx = rt.LastIndexOf("\\par\n\\par");
                    len = "\\par\n\\par".Length;
                    if (idx < 1)
                    {
                        break;
                    }
                    else
                        UsesN = true;
                }
                string tail = rt.Substring(idx + len);
                // For example, "text\par\r\n\par\r\n}" has the tail "\r\n}", which trims to
                // nothing, so both \par words are cut and the result is "text\r\n}". Anything
                // other than line breaks, spaces, '}' or NUL after the pair stops the loop.
                if (tail.Trim('\r', '\n', ' ', '}', '\0').Length > 0)
                    break;
                counter++;
                rt = rt.Substring(0, idx);
                if (UsesN)
                    rt += "\n";
                else
                    rt += "\r\n";
                rt += tail.TrimStart('\r', '\n');
            }
            return rt;

        }
        /// <summary>
        /// Removes bold markers from the whole text, the same edits MakeAllNormalLines makes.
        /// </summary>
        internal void NormalLine(int line)
        {
            string txt;
            txt = Rtf;

            txt = txt.Replace(@"\b0 ", "");
            txt = txt.Replace(@"\b0", "");
            txt = txt.Replace(@"\b ", "");
            txt = txt.Replace(@"\b", "");

            bool ro = ReadOnly;
            ReadOnly = false;
            Rtf = txt;
            ReadOnly = ro;
        }
        /// <summary>
        /// Clears the box and appends the first howmany MirrorStrings, each followed by CRLF; a
        /// null entry gives an empty line.
        /// </summary>
        void Lines2Window(int howmany)
        {
            // sets window to mirror strings
            Clear();

            if (howmany < 0)
                howmany++;

            for (int i = 0; i < howmany; i++)
            {
                AppendText(MirrorStrings[i] + "\r\n");

            }

        }
        /// <summary>
        /// The client point maps to the nearest character, then to that character's zero-based
        /// line.
        /// </summary>
        internal int CurrentLineNumber(int x, int y)
        {
            Point pt = new Point(x, y);
            int i = GetCharIndexFromPosition(pt);
            i = GetLineFromCharIndex(i);
            return i;
        }
        /// <summary>
        /// visible_lines is how many text lines fit, e.g. Height 300 and FontHeight 15 give 19. If
        /// the text has fewer lines than that, nothing scrolls. Near the start the caret goes to
        /// the top; near the end it goes to the last character.
        /// </summary>
        internal void MakeLineCentered(int line)
        {
            Focus();
            int visible_lines = Height / FontHeight - 1;
            int target_line = visible_lines / 2 + line - 1 - 1;
            int first_line_used = line - visible_lines / 2;

            if (first_line_used < 0)
                first_line_used = 0;

            if (Lines.Length < visible_lines)
                return;

            if (line < visible_lines / 2)       // too close to the beginning
            {
                Select(0, 0);
                ScrollToCaret();
            }
            else if (line >= Lines.Length - visible_lines / 2)    // too close to the end
            {
                Select(Text.Length - 1, 0);
                ScrollToCaret();

            }
            else                            // can do it normally
            {
                int guess = target_line;

                int next_attempt = (target_line - first_line_used) / 2 + first_line_used;

                guess = next_attempt;
                if (next_attempt < line)
                    guess = first_line_used;

                int idx = Text.Length / 2;

                int divisor = idx / 2;
                int lin;
                int attempts = 0;

                // A binary search for a character on line guess. The step halves from a quarter of
                // the text length down to 1, and after 79 passes the search stops and uses
                // whatever index it reached.
                while (true)
                {
                    lin = GetLineFromCharIndex(idx);
                    if (lin == guess)
                        break;
                    if (lin > guess)
                        idx -= divisor;
                    if (lin < guess)
                        idx += divisor;
                    divisor /= 2;
                    if (divisor < 1)
                        divisor = 1;
                    if (attempts++ > 77)
                        break;
                }
                Select(idx, 0);
                ScrollToCaret();
            }
        }
    }



    /// <summary>
    /// Clipboard calls need a single-threaded apartment thread, so each copy runs on a new STA
    /// thread, and a previous copy thread that is still running is aborted first. The text is
    /// passed to that thread through the static CpyStg.
    /// </summary>
    public class MyClipboard
    {
        internal static System.Threading.Thread mcThread;
        private static string CpyStg;
        private MyClipboard()
        { }
        internal static void CopyToClipboard(string cpytxt)
        {
            if (mcThread != null)
                if (mcThread.IsAlive)
                    mcThread.Abort();

            CpyStg = cpytxt;
            mcThread = new System.Threading.Thread(new System.Threading.ThreadStart(CopySTA));
            mcThread.SetApartmentState(System.Threading.ApartmentState.STA);
            // The copied data is left on the clipboard when the thread ends; as a background thread
            // it does not hold the process open at exit.
            mcThread.IsBackground = true;
            mcThread.Start();
        }
        private static void CopySTA()
        {
            var SwitchName = System.Threading.Thread.CurrentThread.GetApartmentState().ToString();
            System.Windows.Forms.Clipboard.SetDataObject(CpyStg, true);
        }
    }

    internal class Sound
    {
        /// <summary>
        /// A new SoundPlayer is made for each call; Play returns without waiting for playback to
        /// end.
        /// </summary>
        public static void Play(string strFileName)
        {

            System.Media.SoundPlayer sp = new System.Media.SoundPlayer(strFileName);
            sp.Play();
        }

    }

}
