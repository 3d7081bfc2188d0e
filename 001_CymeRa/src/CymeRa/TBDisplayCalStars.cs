/*
 * Lists the telescope controller's calibration stars as a fixed-width RTF table and lets the user
 * edit that set. Each rebuild reads TelCon.pxpW.CalStar from the start until the first entry with
 * an empty name. A click on a row either toggles that star's Used flag, which reruns the
 * calibration and error computation, or toggles its deletion mark, shown as red text. The delete
 * buttons then remove the marked stars or all of them. Every change sets the Changed flag and
 * rebuilds the whole text, and a click keeps the scroll position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymera
{
    public class TBDisplayCalStars : Form
    {
        private RichTextBox RTBDisplayCalStars;
        private Button button2;
        private TelControlns.TelControl TelCon;
        private Label LBMouY;
        private Button BTDeleteSelected;
        private Button BTDeleteAll;
        private Label LBMouX;
        private Button BTHelp;
        private TextBox textBox1;
        private TextBox textBox2;
        private ConfigCntrl.Config cfg;
        /// <summary>
        /// Row count from the last rebuild; clicks below the last row are ignored.
        /// </summary>
        private int NoOfCalStars;
        /// <summary>
        /// Width every row is padded to; the click handler counts one more character per row for
        /// the line break.
        /// </summary>
        private const int LineLen = 92;
        private string RTFString;

        /// <summary>
        /// Deletion marks indexed by star position, with room for 205 stars.
        /// </summary>
        private bool[] Selected = new bool[205];

        private System.ComponentModel.Container components = null;


        internal TBDisplayCalStars(TelControlns.TelControl T, ConfigCntrl.Config c)
        {
            InitializeComponent();
            TelCon = T;
            cfg = c;
            UpdateWindow(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            RTBDisplayCalStars = new RichTextBox();
            BTDeleteSelected = new Button();
            button2 = new Button();
            LBMouY = new Label();
            BTDeleteAll = new Button();
            LBMouX = new Label();
            BTHelp = new Button();
            textBox1 = new TextBox();
            textBox2 = new TextBox();
            SuspendLayout();
            // 
            // RTBDisplayCalStars
            // 
            RTBDisplayCalStars.AcceptsTab = true;
            RTBDisplayCalStars.Font = new System.Drawing.Font("Courier New", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            RTBDisplayCalStars.Location = new System.Drawing.Point(0, 2);
            RTBDisplayCalStars.Name = "RTBDisplayCalStars";
            RTBDisplayCalStars.ReadOnly = true;
            RTBDisplayCalStars.ScrollBars = RichTextBoxScrollBars.ForcedVertical;
            RTBDisplayCalStars.Size = new Size(792, 438);
            RTBDisplayCalStars.TabIndex = 2;
            RTBDisplayCalStars.Text = "RTBDisplayCalStars";
            RTBDisplayCalStars.MouseUp += RTBDisplayCalStars_MouseUp;
            // 
            // BTDeleteSelected
            // 
            BTDeleteSelected.Location = new System.Drawing.Point(178, 454);
            BTDeleteSelected.Name = "BTDeleteSelected";
            BTDeleteSelected.Size = new Size(116, 36);
            BTDeleteSelected.TabIndex = 3;
            BTDeleteSelected.Text = "Delete Selected";
            BTDeleteSelected.Click += BTDeleteSelected_Click;
            // 
            // button2
            // 
            button2.Location = new System.Drawing.Point(8, 494);
            button2.Name = "button2";
            button2.Size = new Size(116, 36);
            button2.TabIndex = 4;
            button2.Text = "Close";
            button2.Click += button2_Click;
            // 
            // LBMouY
            // 
            LBMouY.Location = new System.Drawing.Point(516, 450);
            LBMouY.Name = "LBMouY";
            LBMouY.Size = new Size(266, 36);
            LBMouY.TabIndex = 5;
            LBMouY.Text = "Click on the \"USED\" text to disable (or re-enable) a point.";
            // 
            // BTDeleteAll
            // 
            BTDeleteAll.Location = new System.Drawing.Point(8, 452);
            BTDeleteAll.Name = "BTDeleteAll";
            BTDeleteAll.Size = new Size(116, 36);
            BTDeleteAll.TabIndex = 7;
            BTDeleteAll.Text = "Delete All";
            BTDeleteAll.Click += BTDeleteAll_Click;
            // 
            // LBMouX
            // 
            LBMouX.Location = new System.Drawing.Point(178, 496);
            LBMouX.Name = "LBMouX";
            LBMouX.Size = new Size(266, 30);
            LBMouX.TabIndex = 6;
            LBMouX.Text = "Click on the Star to Select or De-Select for deletion.";
            // 
            // BTHelp
            // 
            BTHelp.Location = new System.Drawing.Point(582, 492);
            BTHelp.Name = "BTHelp";
            BTHelp.Size = new Size(116, 36);
            BTHelp.TabIndex = 8;
            BTHelp.Text = "HELP!";
            BTHelp.Click += BTHelp_Click;
            // 
            // textBox1
            // 
            textBox1.Location = new System.Drawing.Point(364, 458);
            textBox1.Name = "textBox1";
            textBox1.TabIndex = 9;
            textBox1.Text = "textBox1";
            // 
            // textBox2
            // 
            textBox2.Location = new System.Drawing.Point(450, 500);
            textBox2.Name = "textBox2";
            textBox2.TabIndex = 10;
            textBox2.Text = "textBox2";
            // 
            // TBDisplayCalStars
            // 
            ClientSize = new System.Drawing.Size(792, 534);
            Controls.Add(textBox2);
            Controls.Add(textBox1);
            Controls.Add(BTHelp);
            Controls.Add(BTDeleteAll);
            Controls.Add(LBMouX);
            Controls.Add(LBMouY);
            Controls.Add(button2);
            Controls.Add(BTDeleteSelected);
            Controls.Add(RTBDisplayCalStars);
            Name = "TBDisplayCalStars";
            Text = "DisplayCalStars";
            ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Rebuilds the whole RTF document and replaces the box contents. Caret is a character
        /// index to scroll back to; 0 skips scrolling.
        /// </summary>
        private void UpdateWindow(int Caret)
        {
            int i = 0;
            RTFString = "";
            WriteTopLine();
            while (TelCon.pxpW.CalStar[i].Name.Length > 0) WriteNextLine(i++);
            // Closes the group opened at the start of the header in WriteTopLine.
            RTFString += "}";
            NoOfCalStars = i;
            RTBDisplayCalStars.Rtf = RTFString;
            if (Caret > 0)
            {
                RTBDisplayCalStars.Select(Caret, 0);
                RTBDisplayCalStars.ScrollToCaret();
            }
        }

        /// <summary>
        /// Pads with spaces or truncates so the result is exactly len characters; e.g. ("7", 2)
        /// gives "7 " and ("123", 2) gives "12".
        /// </summary>
        private string AdjustStringLen(string s, int len)
        {
            while (s.Length < len) s += " ";
            while (s.Length > len) s = s.Substring(0, s.Length - 1);
            return s;
        }

        /// <summary>
        /// Appends one row for star i, each field led by a bar so the columns line up under the
        /// headings of WriteTopLine.
        /// </summary>
        private void WriteNextLine(int i)
        {
            string WriteNum = AdjustStringLen((i + 1).ToString(), 2);
            // The 13 characters include the bar, so names longer than 12 characters are cut.
            string WriteName = AdjustStringLen("|" + TelCon.pxpW.CalStar[i].Name, 13);
            string DateStr = TelCon.pxpW.CalStar[i].DateStr.Substring(2);
            string WriteDate = "|" + DateStr;
            string WriteTime = "|" + TelCon.pxpW.CalStar[i].TimeStr;
            string WriteRA = "|" + MyUtils.ToStrings.Rads2Time(TelCon.pxpW.CalStar[i].RA, 0);
            string WriteDec = MyUtils.ToStrings.Rads2Degs(TelCon.pxpW.CalStar[i].Dec, 0);
            // Non-negative declinations get an explicit plus sign so signed and unsigned values
            // keep the same width.
            if (TelCon.pxpW.CalStar[i].Dec >= 0) WriteDec = "|+" + WriteDec;
            else WriteDec = "|" + WriteDec;
            // The two encoder angles and the error are right-aligned in 9 characters.
            string WriteAZ = MyUtils.ToStrings.Rads2Degs(TelCon.pxpW.CalStar[i].AzEnc, 0);
            while (WriteAZ.Length < 9) WriteAZ = " " + WriteAZ;
            string WriteAlt = MyUtils.ToStrings.Rads2Degs(TelCon.pxpW.CalStar[i].AltEnc, 0);
            while (WriteAlt.Length < 9) WriteAlt = " " + WriteAlt;
            string WriteErr = MyUtils.ToStrings.Rads2Degs(TelCon.pxpW.CalStar[i].DistErrRad, 0);
            while (WriteErr.Length < 9) WriteErr = " " + WriteErr;
            WriteAZ = "|" + WriteAZ;
            WriteAlt = "|" + WriteAlt;
            WriteErr = "|" + WriteErr;
            string WriteNotUsed;
            if (TelCon.pxpW.CalStar[i].Used) WriteNotUsed = "|Used";
            else WriteNotUsed = "|Not Used";
            string HighLight;
            // \cf1 selects colour 1 of the colour table, red, so marked stars stand out; \cf0 is
            // the default colour.
            if (Selected[i]) HighLight = "\\cf1 ";
            else HighLight = "\\cf0 ";
            WriteNum = WriteNum + WriteName + WriteDate + WriteTime + WriteRA + WriteDec + WriteAlt + WriteAZ + WriteErr + WriteNotUsed;
            while (WriteNum.Length < LineLen) WriteNum += " ";
            WriteNum = HighLight + WriteNum;
            RTFString += WriteNum + "\\par\r\n";
        }

        private void WriteTopLine()
        {
            RTBDisplayCalStars.Clear();
            // The colour table defines red as colour 1, and \fs16 sets 8-point text, matching the
            // designer font of the box.
            RTFString = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fmodern\\fprq1\\fcharset0 Courier New;}{\\f1\\fswiss\\fcharset0 Arial;}}{\\colortbl ;\\red255\\green0\\blue0;}{\\*\\generator Msftedit 5.41.15.1507;}\\viewkind4\\uc1\\pard\\f0\\fs16 ";
            string Write1, Write2;
            // Headings for the encoder columns read Alt and Az when IsAltAz is set, otherwise Dec
            // and RA.
            if (TelCon.pxpW.PointXP.IsAltAz) Write1 = "|Alt Ang  "; else Write1 = "|Dec Ang  ";
            if (TelCon.pxpW.PointXP.IsAltAz) Write2 = "|Az Ang   "; else Write2 = "|RA Ang   ";
            string WriteLine = "No|Star Name   |Date    |Time    |RA      |Dec      " + Write1 + Write2 + "|Error    |Used";
            while (WriteLine.Length < LineLen) WriteLine += " ";
            RTFString += WriteLine + "\\par\r\n";
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void RTBDisplayCalStars_MouseUp(object sender, MouseEventArgs e)
        {
            Point point;
            point = new Point();
            point.Y = e.Y;
            point.X = e.X;
            int index = RTBDisplayCalStars.GetCharIndexFromPosition(point);
            // textBox1 and textBox2 show the raw character index and the computed row of the
            // click.
            textBox1.Text = index.ToString();
            // X position of character 80, in the header row just before the Used heading; clicks
            // to the right of it act on the Used column.
            point = RTBDisplayCalStars.GetPositionFromCharIndex(80);
            int X = point.X;

            point.Y = e.Y;
            point.X = e.X;
            index = RTBDisplayCalStars.GetCharIndexFromPosition(point);
            // Each row takes LineLen plus one line-break character, 93 in all, and the header is
            // row 0; e.g. index 200 gives 200 / 93 - 1 = 1, the second star.
            int LineNo = index / 93 - 1;
            textBox2.Text = LineNo.ToString();
            if (LineNo < 0) return;
            if (LineNo >= NoOfCalStars) return;
            if (e.X > X)
            {
                // Toggling Used reruns the calibration and recomputes the per-star errors before
                // the table is redrawn.
                TelCon.pxpW.CalStar[LineNo].Used = !TelCon.pxpW.CalStar[LineNo].Used;
                TelCon.pxpW.Calibrate();
                TelCon.pxpW.CalStarErrors();
                TelCon.pxpW.Changed = true;
            }
            else Selected[LineNo] = !Selected[LineNo];
            // The character index near the bottom-left of the box becomes the caret for the
            // rebuild, so the view stays where it was; Y is kept at 1 or more.
            point.Y = RTBDisplayCalStars.Height - 15;
            point.X = 1;
            if (point.Y < 1) point.Y = 1;
            index = RTBDisplayCalStars.GetCharIndexFromPosition(point);
            UpdateWindow(index);
        }

        private void BTDeleteSelected_Click(object sender, EventArgs e)
        {
            int NoOfStars = 0;
            for (int i = 0; i < 205; i++)
            {
                try
                {
                    if (Selected[i]) NoOfStars++;
                }
                catch (Exception ex) { Console.WriteLine(("i=" + i.ToString() + "MaxInits=" + 205.ToString() + " Mess=\n" + ex.Message)); }
            }
            if (NoOfStars > 0)
            {
                string message;
                if (NoOfStars > 1) message = "You've selected " + NoOfStars.ToString() + " Cal Stars.  Do you want to delete them?";
                else message = "You've selected " + NoOfStars.ToString() + " Cal Star.  Do you want to delete it?";
                if (MyUtils.MyUtil.YesNo(message, "Really wanna delete Cal Star(s)?", 0, false, false))
                {
                    for (int i = 0; i < 205; i++)
                    {
                        while (Selected[i])
                        {
                            TelCon.pxpW.DeleteCalStar(i);
                            // After each delete the marks shift left one place, so Selected[i] now
                            // holds the mark of what was the next star; the while loop re-tests
                            // the same i, so runs of adjacent marked stars are all deleted.
                            for (int j = i; j < 204; j++) Selected[j] = Selected[j + 1];
                        }
                    }
                    // All marks are cleared once the deletions are done.
                    for (int i = 0; i < 205; i++) Selected[i] = false;
                    TelCon.pxpW.Changed = true;
                    UpdateWindow(0);
                }
            }
        }

        private void BTDeleteAll_Click(object sender, EventArgs e)
        {
            if (MyUtils.MyUtil.YesNo("Really wanna delete all Cal Star(s)?", "Just making sure...", 0, false, false))
            {
                // Marks are cleared along with the stars so none carry over.
                for (int i = 0; i < 205; i++) Selected[i] = false;
                TelCon.pxpW.ClearStars();
                TelCon.pxpW.Changed = true;
                UpdateWindow(0);
            }
        }

        private void BTHelp_Click(object sender, EventArgs e)
        {
            DisplayHelp DH = new DisplayHelp(MyUtils.CNST.HelpFilePath + "HelpDisplayCalStar.rtf",
                                             "CymeRa Telescope Driver Display Calstar Help...", TelCon.AllRed);
            // The help window opens only if its file loaded, and it follows the controller's
            // all-red setting.
            if (DH.ValidFile) DH.Show();
        }
    }
}
