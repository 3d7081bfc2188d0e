/*
 * A Windows Forms panel that runs periodic error correction for the Az worm through TelCon.APECAz.
 * Buttons set or clear bits in its APECStatus word, and each call to APECTimer reads that word
 * back to relabel the buttons, color the worm-angle bar and refresh the status text. Bits 1 and 4
 * mean waiting to learn and waiting to correct, and bits 2 and 8 mean learning and correcting, as
 * UpdateLearningAndCorrecting decodes them. Correction tables of 180 cells per worm turn hold
 * values in radians, which are converted to arcseconds for an optional DataGraph window that
 * DisplayGraphTables redraws only while it is visible. Settings live in APEC.cfg: they are read
 * once after the controls are built and written back from the controls on request.
 */
namespace Cymera
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using ConfigCntrl;
    using DataGraphNS;
    using MyUtils;
    using TelControlns;

    /// <summary>
    /// Keeps no tables or status of its own. Every handler reads or writes TelCon.APECAz, and the
    /// cached Learning, Correcting and Waiting flags are only as fresh as the last
    /// UpdateLearningAndCorrecting call.
    /// </summary>
    internal class AutoPEC : Form
    {
        private System.Windows.Forms.Button BTAlignWorm;
        private System.Windows.Forms.CheckBox CBAutoSensorAlignWorm;
        private System.Windows.Forms.Label LBAutoPECWormAngle;
        private System.Windows.Forms.Label LBAutoPECOffset;
        private System.Windows.Forms.Button BTAutoPECHelp;
        private System.Windows.Forms.CheckBox CBAutoLoadOnStart;
        private System.Windows.Forms.Button BTLoadAPec;
        private System.Windows.Forms.Button BTSaveAPec;
        private System.Windows.Forms.Label LBDeBugStuff;
        private System.Windows.Forms.Button BTLearnCorrect;
        private System.Windows.Forms.Button BTStartLearning;
        private System.Windows.Forms.Button BTStartCorrection;
        private System.Windows.Forms.Button BDDisplayGraph;
        private System.Windows.Forms.Button BTClearTables;
        private System.Windows.Forms.CheckBox CBDisplayCurrentRecording;
        private System.Windows.Forms.CheckBox CBDisplayLastRecording;
        private System.Windows.Forms.CheckBox CBDisplayCurrentAveragedPECTable;
        private System.Windows.Forms.CheckBox CBDisplayAllAveragedTables;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ProgressBar PrGBarWormAngle;
        private System.Windows.Forms.TextBox TBLagVal;
        private System.Windows.Forms.ComboBox CBxDeleteAveragedLine;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox CBAutoPlayOnStart;
        private System.Windows.Forms.CheckBox CBAutoDriftCorrection;
        private System.Windows.Forms.Button BTSavePECConfiguration;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button BTSaveAutoLoadAPEC;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button BTWormSensor;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox TBTicksPerWormRevAz;
        private System.Windows.Forms.Button BTLoadPemProFile;
        private System.Windows.Forms.Label LBTest1;
        private System.Windows.Forms.CheckBox CBInvertPemProFile;
        /// <summary>
        /// Stays null until OpenDataGraph creates it, so every graph call in the class checks for
        /// null first.
        /// </summary>
        private DataGraph DatGraf = null;
        private TelControl TelCon = null;
        private Config cfg = null;
        /// <summary>
        /// Built once from the folder constant when the form is constructed; ReadPECConfig and
        /// WritePECConfig both use this path.
        /// </summary>
        private string APECConfigFileName = CNST.PECFilesFolder + "APEC.cfg";

        /// <summary>
        /// These four colors are picked in APECTimer for the worm-angle bar by combining learning
        /// and correcting: red for learning only, green for correcting only, yellow for both, blue
        /// for idle.
        /// </summary>
        private Color RecordingOnlyColor = Color.FromArgb(255, 0, 0);
        private Color PlayingOnlyColor = Color.FromArgb(0, 255, 0);
        private Color PlayingAndRecordingColor = Color.FromArgb(255, 255, 0);
        private Color IdleColor = Color.FromArgb(0, 0, 255);

        /// <summary>
        /// Counts APECTimer calls. StartBlock is released on the third call, and
        /// TBTicksPerWormRevAz_TextChanged ignores edits until the count reaches 10.
        /// </summary>
        private int TimerCnt = 0;

        /// <summary>
        /// Are we learning?
        /// </summary>
        private bool Learning = false;
        /// <summary>
        /// Are we Correcting?
        /// </summary>
        private bool Correcting = false;

        /// <summary>
        /// Cached copies of status bits 1 and 4, refreshed on every timer tick by
        /// UpdateLearningAndCorrecting.
        /// </summary>
        private bool WaitingToLearn = false;
        private bool WaitingToCorrect = false;

        private bool StartBlock = true;
        /// <summary>
        /// Starts false, so the four scrap series stay out of both the scale search and the plotted
        /// lines in DisplayGraphTables while it stays false.
        /// </summary>
        private bool CBDisplayScrapTables_Checked = false;
        /// <summary>
        /// Colors for the per-table averaged lines; the index is masked with &amp; 7, so any table
        /// number wraps into these eight entries.
        /// </summary>
        private Color[] ColorArray = new Color[]
             { Color.DarkRed, Color.DarkGreen, Color.DarkBlue, Color.Brown,
            Color.BurlyWood, Color.BlueViolet, Color.Purple, Color.Plum };

        /// <summary>
        /// load the last set file automatically on startup
        /// </summary>
        private int AutoLoadPECFileOnStart = 0;

        /// <summary>
        /// Sensor align the worm to the 'anchor' worm position.
        /// </summary>
        private int SensorAlignWorm = 0;

        /// <summary>
        /// Auto start playback
        /// </summary>
        private int AutoPlayOnStart = 0;
        /// <summary>
        /// Like the other start-up options, this holds 0 or 1 from APEC.cfg; any nonzero value
        /// checks its box in APECConfigToCheckboxes.
        /// </summary>
        private int AutoDriftCorrectionOnStart = 0;
        /// <summary>
        /// Lag in seconds. ReadPECConfig and TBLagVal_TextChanged accept only values from 0 up to
        /// but not including 12, and keep the previous value otherwise.
        /// </summary>
        private double LagVal = 2.0;

        private System.ComponentModel.IContainer components = null;

        internal AutoPEC(TelControl TTelCon, Config c)
        {
            this.TelCon = TTelCon;
            this.cfg = c;

            // The controls must exist before ReadPECConfig runs, because it writes the checkboxes
            // and text boxes through APECConfigToCheckboxes.
            this.InitializeComponent();
            this.ReadPECConfig();
        }

        /// <summary>
        /// Periodic refresh. It updates the debug status line, recomputes the lag in table cells,
        /// moves the graph cursor and rebuilds the delete list when asked. It then refreshes the
        /// cached flags and uses them for button texts and bar color, consumes the sensor sync
        /// one-shots, and draws the worm angle.
        /// </summary>
        internal void APECTimer()
        {
            this.TimerCnt++;
            // StartBlock turns false on the third call and stays false, because the counter only
            // grows.
            if (this.TimerCnt == 3)
                this.StartBlock = false;

            LBDeBugStuff.Text = "Status=" + TelCon.APECAz.APECStatus.ToString() +
                ", WormCrossCnt=" + TelCon.APECAz.WormCrossedZip.ToString() +
                ", PulsesLastCycle=" + TelCon.APECAz.GuidePulsesLastCycle.ToString() +
                ", PulsesThisCycle=" + TelCon.APECAz.GuidePulsesThisCycle.ToString();

            // Cleared on every tick, so a TweakTable request set elsewhere lasts at most until the
            // next call here.
            TelCon.APECAz.TweakTable = false;

            // Calculate lag value in table cells:
            double sec = 86164.0916 / (TelCon.AzMotorTicksPerRev / TelCon.APECAz.TicksPerWormRevAz);
            sec = 180.0 / sec;
            sec = sec * LagVal;
            TelCon.APECAz.LagValInt = (int)Math.Round(sec);
            label4.Text = "LagVal Secs!  Cells=" + Math.Round(sec,1).ToString();
            //align the graph bar with the index
            if (DatGraf != null)
            {
                if (DatGraf.Visible)
                {
                    // Moves the graph's vertical cursor to the cell APECAz is at now; this only
                    // happens while the graph is shown.
                    DatGraf.IndexForVerticleLine = TelCon.APECAz.ThisIDX;
                    DatGraf.MouseMoveIt();
                }
            }

            // Handshake flag set on the APECAz side. It is cleared only after the combo box and
            // graph have been rebuilt, so a request is handled once.
            if (TelCon.APECAz.NeedToUpdateCombo)
            {
                this.UpdateComboBox();
                TelCon.APECAz.NeedToUpdateCombo = false;
                if (DatGraf != null)
                    this.DisplayGraphTables();
            }

            // The flags must be refreshed before the button texts below are chosen, so the labels
            // match this tick's status word.
            this.UpdateLearningAndCorrecting();

            // The combined button's text depends first on which waiting bits are set and then on
            // whether learning or correcting has become active.
            if (this.WaitingToLearn && this.WaitingToCorrect)
            {
                if (this.Learning && this.Correcting)
                {
                    BTLearnCorrect.Text = "Learning and Correcting. Click to stop Learning...";
                }
                else if (this.Learning && !this.Correcting)
                {
                    BTLearnCorrect.Text = "Learning and Waiting to Correct. Click to stop Learning...";
                }
                else if (this.Learning)
                {
                    BTLearnCorrect.Text = "Learning. Click to stop Correcting...";
                }
                else
                {
                    BTLearnCorrect.Text = "Waiting for Worm to Learn. Click to stop Learning...";
                }
            }
            else if (this.WaitingToLearn)
            {
                if (this.Learning)
                {
                    BTLearnCorrect.Text = "Learning. Click To Stop";
                }
                else
                {
                    BTLearnCorrect.Text = "Learn, Then Correct";
                }
            }
            else if (this.WaitingToCorrect)
            {
                if (this.Correcting)
                {
                    BTLearnCorrect.Text = "Correcting!  Click To Stop";
                }
                else
                {
                    BTLearnCorrect.Text = "Waiting to Correct!  Click To Stop";
                }
            }
            else
            {
                BTLearnCorrect.Text = "Learn... Correct";
            }

            // When bit 1 is cleared while bit 2 is still set, the button shows that learning ends
            // only when the worm comes around.
            if (this.WaitingToLearn)
            {
                if (this.Learning)
                {
                    BTStartLearning.Text = "Learning, click to Stop Learning";
                }
                else
                {
                    BTStartLearning.Text = "Waiting For Worm to Start Learning, Click to stop";
                }
            }
            else
            {
                if (this.Learning)
                {
                    BTStartLearning.Text = "Waiting for worm to STOP Learning....";
                }
                else
                {
                    BTStartLearning.Text = "Start Learning";
                }
            }

            // Reads bit 8 straight from the status word; this is the same value just cached in
            // Correcting.
            if ((TelCon.APECAz.APECStatus & 8) != 0) // if Now Correcting
            {
                this.BTStartCorrection.Text = "Correcting! Click to stop";
            }
            else
            {
                BTStartCorrection.Text = "Click to Start Correcting the Average PECTable";
            }

            // Both active takes precedence, then learning alone, then correcting alone, and
            // otherwise idle.
            if (this.Learning && this.Correcting)
            {
                PrGBarWormAngle.ForeColor = this.PlayingAndRecordingColor;
            }
            else if (this.Learning) // One recording
            {
                this.PrGBarWormAngle.ForeColor = this.RecordingOnlyColor;
            }
            else if (this.Correcting) // One playing
            {
                PrGBarWormAngle.ForeColor = PlayingOnlyColor;
            }
            else // idle
            {
                this.PrGBarWormAngle.ForeColor = this.IdleColor;
            }

            // The averaged table entry at the current cell is converted from radians to arcseconds
            // and rounded to 0.1; UsedIDX is shown beside it.
            LBAutoPECOffset.Text = "Current Offset=" +
                Math.Round(TelCon.APECAz.APECTableAveraged[TelCon.APECAz.ThisIDX] * 206264.80624711167, 1).ToString() +
                " idx=" + TelCon.APECAz.UsedIDX.ToString();

            // One-shot flag raised by the worm sensor. It is cleared here so that each sensor
            // event moves WormStartPos at most once, and only while auto sensor align is checked.
            if (this.TelCon.scYPECSyncOS)
            {
                this.TelCon.scYPECSyncOS = false;
                if (this.CBAutoSensorAlignWorm.Checked)
                {
                    this.TelCon.APECAz.WormStartPos = this.TelCon.AzMotEncRaw;
                }
            }

            // The X one-shot is only acknowledged here; nothing acts on it in this class.
            if (this.TelCon.scXPECSyncOS)
            {
                this.TelCon.scXPECSyncOS = false;
            }


            // Handle sensor logic for the worm
            if (TelCon.scYPECSync)
            {
                // The sensor indicator takes the align button's color, brightened while the sensor
                // reads on, so the two buttons stay matched.
                BTWormSensor.Text = "Worm Sensor is: ON";
                BTWormSensor.BackColor = MyUtils.MyUtil.MakeBrighter(BTAlignWorm.BackColor);
            }
            else
            {
                BTWormSensor.Text = "Worm Sensor is: OFF";
                BTWormSensor.BackColor = BTAlignWorm.BackColor;
            }

            // Manual alignment is switched off while the sensor aligns the worm automatically.
            if (CBAutoSensorAlignWorm.Checked)
                BTAlignWorm.Enabled = false;
            else
                BTAlignWorm.Enabled = true;

            LBAutoPECWormAngle.Text = " WormCycle=" + TelCon.APECAz.WormCycle.ToString() + 
                " WormAngle=" + Math.Round(TelCon.APECAz.WormAngle * 57.29577951308, 1).ToString();

            // The angle in radians is converted to tenths of a degree, which matches the bar's
            // Maximum of 3600. For example, 1.5708 rad becomes 90.0 degrees, so Value is 900.
            PrGBarWormAngle.Value = (int)Math.Round(TelCon.APECAz.WormAngle * 57.29577951308 * 10);

        }

        /// <summary>
        /// Decodes the status word into the four cached flags: bit 1 waiting to learn, bit 4
        /// waiting to correct, bit 2 learning, bit 8 correcting.
        /// </summary>
        private void UpdateLearningAndCorrecting()
        {
            // Update Learning and Correcting flags:

            // if any is true, we are 'looking' for a setup state.
            this.WaitingToLearn = (((TelCon.APECAz.APECStatus & 1) != 0));
            this.WaitingToCorrect = (((TelCon.APECAz.APECStatus & 4) != 0));

            this.Learning = (((TelCon.APECAz.APECStatus & 2) != 0)); // Learning if in the right place
            this.Correcting = (((TelCon.APECAz.APECStatus & 8) != 0)); // Correcting if in the right place
        }

        /// <summary>
        /// Adds one 180-point series to the graph and brings the graph window to the front. It
        /// returns false without drawing when no graph exists; otherwise it returns whatever
        /// AddLine2Graph reports.
        /// </summary>
        private bool AddDataPoint(string labelx, string Desc, float[] fa, float zero, float span, int dp, System.Drawing.Color clr)
        {
            if (DatGraf != null)
            {
                DatGraf.Visible = true;
                DatGraf.BringToFront();
                return DatGraf.AddLine2Graph(labelx, Desc, fa, 180, zero, span, dp, clr);
            }
            else
                return false;
        }

        /// <summary>
        /// Lists one entry per averaged table whose DidTable flag is set, numbered from 1. With
        /// only tables 0 and 2 done, the entries are "AveragedLine 1" and "AveragedLine 3".
        /// </summary>
        private void UpdateComboBox()
        {
            CBxDeleteAveragedLine.Items.Clear();

            for (int i = 0; i < 3; i++)
            {
                if (TelCon.APECAz.DidTable[i])
                    CBxDeleteAveragedLine.Items.Add("AveragedLine " + (i + 1).ToString());
            }
        }

        /// <summary>
        /// Removes one of the three averaged tables and re-averages. Table 2 is simply zeroed,
        /// while deleting table 0 or 1 shifts the later tables down one slot. AverageTablePtr is
        /// then set to the first free slot, and the combo box and graph are rebuilt.
        /// </summary>
        private void DeleteAveragedLine(int line)
        {
            // Deletes a table (or clears a single table)
            if (line >= 2)
            {
                // clear this table.
                for (int a = 0; a < 180; a++)
                    TelCon.APECAz.APECTables[line, a] = 0;
                // For the last table, the pointer goes to the slot just cleared, so the next
                // recording fills it.
                TelCon.APECAz.DidTable[line] = false;
                TelCon.APECAz.AverageTablePtr = line;
                TelCon.APECAz.AverageTables();
                if (DatGraf != null)
                    DisplayGraphTables();
                UpdateComboBox();
                return;
            }

            // deleting any other line (line 0 or 1 out of 0,1,2)
            // copy tables starting with table + 1 to table

            for (int a = line; a < 2; a++)
            {
                // copy line+1 into line. Set line + 1 to zeros.
                for (int b = 0; b < 180; b++)
                {
                    // Each step copies table a+1 into a and zeroes a+1. Deleting table 0 moves 1
                    // into 0, then 2 into 1, leaving table 2 all zeros.
                    TelCon.APECAz.APECTables[a, b] = TelCon.APECAz.APECTables[a + 1, b];
                    TelCon.APECAz.APECTables[a + 1, b] = 0; // clean 
                }
                // DidTable[2] is not changed by the shift; it is reset after the scan below.
                TelCon.APECAz.DidTable[a] = TelCon.APECAz.DidTable[a + 1];
            }

            // Now reaverage from line 0 or 1:
            int firstin = -1;
            // Looks for the first free slot at or after the deleted one. Example: for DidTable
            // {T,T,F}, deleting 0 leaves {T,F,F}, so firstin becomes 1.
            for (int i = line; i < 2; i++)
            {
                if (!TelCon.APECAz.DidTable[i])
                {
                    firstin = i;
                    break;
                }
            }


            // When both scanned slots are in use, for example after deleting from a full {T,T,T},
            // the pointer falls back to slot 0.
            if (firstin < 0)
                firstin = 0;

            TelCon.APECAz.AverageTablePtr = firstin; // Starting at zero if none of the two are true (just a default)
            // Table 2 always ends up marked unused here, because its data was moved down or was
            // already zero.
            TelCon.APECAz.DidTable[2] = false; // this one cleared to default state

            TelCon.APECAz.AverageTables(); // average the tables
            if (this.DatGraf != null)
                this.DisplayGraphTables();
            UpdateComboBox();
        }

        private void BTAutoPECHelp_Click(object sender, EventArgs e)
        {
            // The help window is shown only when the help file was found valid.
            DisplayHelp DH = new DisplayHelp(
                CNST.HelpFilePath + "HelpAutoPEC.rtf",
                "CymeRa Telescope Driver AutoPEC Help...", TelCon.AllRed);

            if (DH.ValidFile)
                DH.Show();
        }

        private void OpenDataGraph()
        {
            if (DatGraf == null)
            {
                // The graph is created once, shown and then hidden straight away, so the window
                // exists but stays invisible until BDDisplayGraph_Click shows it. Every call
                // clears its lines.
                this.DatGraf = new DataGraph(2F);
                this.DatGraf.Show();
                this.DatGraf.Visible = false;
                this.BDDisplayGraph.Text = "Refresh Graph";
            }
            this.DatGraf.ClearGraph();
        }

        private void AutoPEC_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close keeps this form and its graph alive, so they can be shown again
            // with their state intact; both are only hidden.
            e.Cancel = true; // Cancel the close, and make the window invisible instead
            if (this.DatGraf != null)
                this.DatGraf.Visible = false;
            this.Visible = false;
        }

        private void BTLoadAPec_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.InitialDirectory = CNST.PECFilesFolder;
            openFileDialog.Title = "Load an AutoPEC File:";
            openFileDialog.Filter = "Load AutoPEC Files (*.APEC)|*.APEC";
            openFileDialog.RestoreDirectory = false;

            // After loading, the delete list and graph are rebuilt, because the loaded file may
            // change which tables are marked done.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.TelCon.APECAz.LoadAPECFile(openFileDialog.FileName);
                this.UpdateComboBox();
                if (DatGraf != null)
                    DisplayGraphTables();
            }
        }

        private void BTSaveAPec_Click(object sender, EventArgs e)
        {
            try
            {
                // A failure here is reported in a dialog, but the save dialog is still opened
                // afterwards.
                if (!Directory.Exists(CNST.PECFilesFolder))
                {
                    Directory.CreateDirectory(CNST.PECFilesFolder);
                }
            }
            catch (Exception E)
            {
                MyUtil.OKWithTimer("Couldn't Create the PEC Folder for some reason! Ex=\r\n" + E.Message,
                    "Problem Creating PEC Folder", 7, TelCon.AllRed);
            }

            // An open dialog is used for saving; turning off CheckFileExists lets a new file name
            // be typed.
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.InitialDirectory = CNST.PECFilesFolder;
            openFileDialog.Title = "Save an AutoPEC File:";
            openFileDialog.Filter = "Save AutoPEC Files (*.APEC)|*.APEC";
            openFileDialog.RestoreDirectory = false;
            openFileDialog.CheckFileExists = false;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.TelCon.APECAz.SaveAPECFile(openFileDialog.FileName);
            }
        }

        private void BTAlignWorm_Click(object sender, EventArgs e)
        {
            // Manual alignment is refused while auto sensor align is checked, or while fake servos
            // are active and not disabled. Otherwise, after confirmation, the current raw encoder
            // count becomes the worm start.
            if (this.CBAutoSensorAlignWorm.Checked || (TelCon.scFakeA && !TelCon.scDisableFakeServos))
            {
                MyUtil.OKWithTimer("Can't Align Worm, There's No Communication with ServoController!",
                    "Problem here....", 5, false);
            }
            else
                if (MyUtil.YesNo("Click 'Yes' to align worm...", "Ready to align?", 300, TelCon.AllRed, true))
                this.TelCon.APECAz.WormStartPos = this.TelCon.AzMotEncRaw;
        }

        /// <summary>
        /// Toggles combined learn-and-correct. If it is active in any form, the click stops it, and
        /// when both run only learning stops. When idle, the click asks for confirmation, clears
        /// the tables and arms both waits.
        /// </summary>
        private void BTLearnCorrect_Click(object sender, EventArgs e)
        {

            if (this.Learning && this.Correcting)
            {
                // 12 is bits 4 and 8, so correction keeps running and the learning bits 1 and 2
                // are dropped.
                this.TelCon.APECAz.APECStatus = 12; // stop learning, keep correcting //
            }
            else if (this.Correcting)
            {
                this.TelCon.APECAz.APECStatus = 0; // neither learning or correcting //
            }
            else if (this.Learning)
            {
                this.TelCon.APECAz.APECStatus = 0; // neither learning or correcting //
            }
            else if (this.WaitingToLearn || this.WaitingToCorrect)
            {
                this.TelCon.APECAz.APECStatus = 0; // neither learning or correcting //
            }
            else
            {
                if (MyUtil.YesNo("Click 'Yes' Clear Tables and start Learning/Correcting...",
                    "Ready to LearnCorrect?", 12, TelCon.AllRed, true))
                {
                    this.TelCon.APECAz.ClearPECTables();
                    this.DisplayGraphTables();
                    // 5 is bits 1 and 4: wait for the worm to start learning and also wait to
                    // start correcting.
                    this.TelCon.APECAz.APECStatus = 5; // listen to the worm and Learn and Correct.
                }
            }
        }

        private void BTStartLearning_Click(object sender, EventArgs e)
        {
            if (this.Learning || this.WaitingToLearn)
            {
                // Only the learning bits are cleared, so any correction bits stay as they were.
                TelCon.APECAz.APECStatus &= ~(1);
                TelCon.APECAz.APECStatus &= ~(2);
            }
            else
            {
                if (MyUtil.YesNo("Click 'Yes' Clear Tables and start Learning...",
                    "Ready to Learn?", 12, TelCon.AllRed, true))
                {
                    this.TelCon.APECAz.ClearPECTables();
                    this.DisplayGraphTables();
                    // Assigning 1 replaces the whole word, so any correction bits are dropped as
                    // well.
                    this.TelCon.APECAz.APECStatus = 1; // Just learning, non correcting
                }
            }
        }

        private void BTStartCorrection_Click(object sender, EventArgs e)
        {
            // While any learning is pending or running, this button cancels every mode.
            if (this.WaitingToLearn || this.Learning) // cancel everything when clicked.
            {
                this.TelCon.APECAz.APECStatus = 0;
            }
            else
            {
                TelCon.APECAz.APECStatus &= ~(1);
                TelCon.APECAz.APECStatus &= ~(2);

                // The status becomes exactly bit 4 (wait to correct). Playback then starts at the
                // cell chosen by FindNextBumplessCell, searching the averaged table from the
                // current cell.
                TelCon.APECAz.APECStatus = 4;
                // Find the cell to start correcting from without a bump
                TelCon.APECAz.BumplessIndex = FindNextBumplessCell(TelCon.APECAz.APECTableAveraged,
                    TelCon.APECAz.ThisIDX);
            }
        }

        private void BTSaveAutoLoadAPEC_Click(object sender, EventArgs e)
        {
            // Writes to the fixed AutoLoad.APEC name in the PEC folder, so it overwrites any
            // earlier auto-load file without asking.
            this.TelCon.APECAz.SaveAPECFile(CNST.PECFilesFolder + "AutoLoad.APEC");
            MyUtil.OKWithTimer(CNST.PECFilesFolder + "AutoLoad.APEC saved", "Cool...", 5, TelCon.AllRed);
        }

        /// <summary>
        /// Walks all 180 cells in a circle from ThisIdx. It returns the first cell whose magnitude
        /// is below the threshold, or else the first cell with the smallest magnitude. Example:
        /// from 178 with |values| 3e-5, 1e-5 and 1e-6 at 178, 179 and 0, cell 0 passes the
        /// threshold and is returned. PlayArray must hold at least 180 entries.
        /// </summary>
        internal static int FindNextBumplessCell(double[] PlayArray, int ThisIdx)
        {

            int idx = ThisIdx;

            // find next low position to correct to in this cycle       
            double smallest1 = 1000.0;
            // Cell 0 is returned when no magnitude is under the starting limit of 1000.
            int walker1 = 0;

            double Smalol = 0.0;
            for (int i = 0; i < 180; i++)
            {
                Smalol = Math.Abs(PlayArray[idx]);

                // A cell close enough to zero ends the search at once, so correction can begin
                // there without a jump.
                if (Smalol < 0.000001939254724438)
                {
                    walker1 = idx;
                    break;
                }
                else if (Smalol < smallest1)
                {
                    smallest1 = Math.Abs(PlayArray[idx]);
                    walker1 = idx;
                }
                // Wraps from 179 back to 0, so cells before ThisIdx are checked last.
                idx++;
                if (idx >= 180)
                    idx = 0;
            }
            return walker1;
        }



        /// <summary>
        /// Empty handlers; checking these boxes does nothing by itself.
        /// </summary>
        private void CBAlignWormWithSensor_CheckedChanged(object sender, EventArgs e)
        { }
        private void CBAlignWormWithSensorAl_CheckedChanged(object sender, EventArgs e)
        { }

        /// <summary>
        /// The graph must be made visible before DisplayGraphTables runs, because that method
        /// returns early while the graph is hidden.
        /// </summary>
        private void BDDisplayGraph_Click(object sender, EventArgs e)
        {
            if (DatGraf != null)
            {
                DatGraf.Visible = true;
            }
            else
            {
                this.OpenDataGraph();
                this.BDDisplayGraph.Text = "Refresh Graph";
                DatGraf.Visible = true;
            }
            DisplayGraphTables();
        }

        private void BTClearTables_Click(object sender, EventArgs e)
        {
            // Bits 2 and 8 are cleared, and the waiting bits 1 and 4 are left as they were.
            TelCon.APECAz.APECStatus &= ~(2); // If we're trying to learn, stop learning...
            TelCon.APECAz.APECStatus &= ~(8); // If we're trying to correct, stop Correcting...

            TelCon.APECAz.ClearPECTables();
            // This button clears the tables for both axes, not just Az.
            TelCon.APECAl.ClearPECTables();
            MyUtil.OKWithTimer("APEC Tables are cleared....", "Cool...", 5, TelCon.AllRed);
        }

        /// <summary>
        /// Redraws all selected series on one scale that is symmetric around zero. The first pass
        /// finds the extreme value among the selected tables, the value is converted to arcseconds
        /// and snapped, and then each series is converted and added. Nothing happens without a
        /// visible graph.
        /// </summary>
        private void DisplayGraphTables()
        {
            if (this.DatGraf != null)
            {
                if (!this.DatGraf.Visible)
                    return;
            }
            else
                return;

            this.DatGraf.ClearGraph();

            // One buffer is refilled for each series before that series is passed to AddDataPoint.
            float[] fz = new float[180];

            // These starting bounds set a minimum span, so a table of near-zero values still gets
            // a readable scale.
            double minval = -0.000024240684055475;
            double maxval = 0.000024240684055475;

            for (int i = 0; i < 180; i++)
            {

                if (this.CBDisplayCurrentRecording.Checked)
                {
                    if (minval > this.TelCon.APECAz.APECTableCurrentRecord[i])
                        minval = this.TelCon.APECAz.APECTableCurrentRecord[i];
                    if (maxval < this.TelCon.APECAz.APECTableCurrentRecord[i])
                        maxval = this.TelCon.APECAz.APECTableCurrentRecord[i];
                }

                if (this.CBDisplayLastRecording.Checked)
                {
                    if (minval > this.TelCon.APECAz.APECTableLastRecord[i])
                        minval = this.TelCon.APECAz.APECTableLastRecord[i];
                    if (maxval < this.TelCon.APECAz.APECTableLastRecord[i])
                        maxval = this.TelCon.APECAz.APECTableLastRecord[i];
                }


                //Check mininum for the scrap and averaged displays.
                if (this.CBDisplayScrapTables_Checked)
                {
                    if (minval > this.TelCon.APECAz.APECScrap0[i])
                        minval = TelCon.APECAz.APECScrap0[i];
                    if (maxval < this.TelCon.APECAz.APECScrap0[i])
                        maxval = TelCon.APECAz.APECScrap0[i];

                    if (minval > this.TelCon.APECAz.APECScrap1[i])
                        minval = TelCon.APECAz.APECScrap1[i];
                    if (maxval < this.TelCon.APECAz.APECScrap1[i])
                        maxval = TelCon.APECAz.APECScrap1[i];

                    if (minval > this.TelCon.APECAz.APECScrap2[i])
                        minval = TelCon.APECAz.APECScrap2[i];
                    if (maxval < this.TelCon.APECAz.APECScrap2[i])
                        maxval = TelCon.APECAz.APECScrap2[i];


                    if (minval > this.TelCon.APECAz.APECScrap3[i])
                        minval = TelCon.APECAz.APECScrap3[i];
                    if (maxval < this.TelCon.APECAz.APECScrap3[i])
                        maxval = TelCon.APECAz.APECScrap3[i];
                }

                if (this.CBDisplayCurrentAveragedPECTable.Checked)
                {
                    if (minval > this.TelCon.APECAz.APECTableAveraged[i])
                        minval = this.TelCon.APECAz.APECTableAveraged[i];
                    if (maxval < this.TelCon.APECAz.APECTableAveraged[i])
                        maxval = this.TelCon.APECAz.APECTableAveraged[i];
                }
            }

            // All three averaged tables are checked across their full 180 cells.
            if (this.CBDisplayAllAveragedTables.Checked)
            {
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 180; j++)
                    {
                        if (minval > this.TelCon.APECAz.APECTables[i, j])
                            minval = TelCon.APECAz.APECTables[i, j];
                        if (maxval < this.TelCon.APECAz.APECTables[i, j])
                            maxval = TelCon.APECAz.APECTables[i, j];
                    }
                }
            }

            //we need absolute maximum & min

            if (Math.Abs(minval) > maxval)
                maxval = Math.Abs(minval);

            // convert to arcsec.
            maxval = maxval * 206264.80624711167;

            // The half-range is snapped upward. Example: a largest magnitude of 7 arcsec gives a
            // plot range of -10 to 10, while 30 arcsec is kept as it is.
            if ((maxval > 5) && (maxval <= 10))
                maxval = 10;

            if ((maxval > 10) && (maxval <= 20))
                maxval = 20;


            // minval is made the negative of maxval, so the scale is symmetric around zero.
            minval = -maxval;
            if (this.CBDisplayCurrentRecording.Checked)
            {
                for (int i = 0; i < 180; i++)
                {
                    fz[i] = (float)(TelCon.APECAz.APECTableCurrentRecord[i] * 206264.80624711167);
                }
                this.AddDataPoint("RecordTable", "Record PEC Table", fz, (float)minval, (float)maxval, 1, Color.Red);
            }

            if (this.CBDisplayLastRecording.Checked)
            {
                for (int i = 0; i < 180; i++)
                {
                    fz[i] = (float)(TelCon.APECAz.APECTableLastRecord[i] * 206264.80624711167);
                }
                this.AddDataPoint("LastRecordTable", "Last Record PEC Table", fz, (float)minval, (float)maxval, 1, Color.DarkBlue);
            }

            if (this.CBDisplayScrapTables_Checked)
            {
                for (int i = 0; i < 180; i++)
                {
                    fz[i] = (float)(TelCon.APECAz.APECScrap0[i] * 206264.80624711167);
                }
                this.AddDataPoint("Scrap0", "Scrap0", fz, (float)minval, (float)maxval, 1, Color.Red);

                for (int i = 0; i < 180; i++)
                {
                    fz[i] = (float)(TelCon.APECAz.APECScrap1[i] * 206264.80624711167);
                }
                this.AddDataPoint("Scrap1", "Scrap1", fz, (float)minval, (float)maxval, 1, Color.Green);

                for (int i = 0; i < 180; i++)
                {
                    fz[i] = (float)(TelCon.APECAz.APECScrap2[i] * 206264.80624711167);
                }
                this.AddDataPoint("Scrap2", "Scrap2", fz, (float)minval, (float)maxval, 1, Color.Blue);

                for (int i = 0; i < 180; i++)
                {
                    fz[i] = (float)(TelCon.APECAz.APECScrap3[i] * 206264.80624711167);
                }
                this.AddDataPoint("Scrap3", "Scrap3", fz, (float)minval, (float)maxval, 1, Color.HotPink);
            }


            if (this.CBDisplayAllAveragedTables.Checked)
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int i = 0; i < 180; i++)
                    {
                        fz[i] = (float)(TelCon.APECAz.APECTables[j, i] * 206264.80624711167);
                    }
                    // Each averaged table gets its own color from ColorArray.
                    this.AddDataPoint("AverageTable" + j.ToString(), "Averaged PEC Table " + j.ToString(), fz, (float)minval, (float)maxval, 1, ColorArray[j & 7]);
                }
            }

            if (this.CBDisplayCurrentAveragedPECTable.Checked)
            {
                for (int i = 0; i < 180; i++)
                {
                    fz[i] = (float)(TelCon.APECAz.APECTableAveraged[i] * 206264.80624711167);
                }
                this.AddDataPoint("AveragedTable", "Averaged PEC Table", fz, (float)minval, (float)maxval, 1, Color.Yellow);
            }

        }

        // Read the configuration file to configure autopec
        private void ReadPECConfig()
        {
            //The fist time I run this on a new machine, I want to properly create the PEC folder
            if (!Directory.Exists(CNST.PECFilesFolder))
            {
                // The folder is created first, so that writing the default config below does not
                // fail for lack of it.
                Directory.CreateDirectory(CNST.PECFilesFolder);
            }


            if (!File.Exists(APECConfigFileName))
            {
                try
                {
                    // When no config exists, the default keys are written and pushed to the
                    // controls, and the method returns. The field defaults, such as LagVal 2.0 and
                    // the current tick counts, stay in use.
                    StreamWriter sw = new StreamWriter(APECConfigFileName);

                    sw.WriteLine("AutoLoadPECFileOnStart=0"); // Load last file on startup
                    sw.WriteLine("SensorAlignWorm=0");
                    sw.WriteLine("AutoPlayOnStart=0");
                    sw.WriteLine("AutoDriftCorrectionOnStart=0");
                    sw.WriteLine("LagValue=2"); // Number of seconds to "Lag"
                    sw.WriteLine("TicksPerWormRevAz=39948");
                    sw.WriteLine("TicksPerWormRevAl=39948");
                    sw.Close();

                    this.APECConfigToCheckboxes();
                    return;
                }
                catch
                {
                    // If writing the defaults fails, execution falls through and the keys are
                    // still read from the path.
                    MyUtil.OKWithTimer("Couldn't Create Default APEC Configuration file!",
                        "Problem writing PEC Config File", 5, false);
                }
            }

            this.AutoLoadPECFileOnStart = MyUtil.GetIntFromFile("AutoLoadPECFileOnStart", APECConfigFileName);
            this.SensorAlignWorm = MyUtil.GetIntFromFile("SensorAlignWorm", APECConfigFileName);
            this.AutoPlayOnStart = MyUtil.GetIntFromFile("AutoPlayOnStart", APECConfigFileName);
            this.AutoDriftCorrectionOnStart = MyUtil.GetIntFromFile("AutoDriftCorrectionOnStart", APECConfigFileName);
            // The lag is read with the key plus "=", unlike the integer keys. A value outside 0 up
            // to 12 keeps the current LagVal.
            double d = MyUtil.GetDoubleFromFile("LagValue=", APECConfigFileName);
            if ((d >= 0) && (d < 12))
                this.LagVal = d;

            int i = MyUtil.GetIntFromFile("TicksPerWormRevAz", APECConfigFileName);
            // Tick counts outside 500 to 20000000 (exclusive) are ignored, and the existing values
            // remain.
            if ((i > 500) && (i < 20000000))
            {
                this.TelCon.APECAz.TicksPerWormRevAz = this.TelCon.APECAz.TicksPerWormRev = i;
            }

            int j = MyUtil.GetIntFromFile("TicksPerWormRevAl", APECConfigFileName);
            if ((j > 500) && (j < 20000000))
            {
                // The Al count is stored both on the Az object's TicksPerWormRevAl and on the Al
                // object's TicksPerWormRev.
                this.TelCon.APECAz.TicksPerWormRevAl = this.TelCon.APECAl.TicksPerWormRev = j;
            }


            this.APECConfigToCheckboxes();
        }

        private void APECConfigToCheckboxes()
        {
            this.CBAutoLoadOnStart.Checked = this.AutoLoadPECFileOnStart != 0;
            this.CBAutoSensorAlignWorm.Checked = this.SensorAlignWorm != 0;
            this.CBAutoPlayOnStart.Checked = this.AutoPlayOnStart != 0;
            this. CBAutoDriftCorrection.Checked = this.AutoDriftCorrectionOnStart != 0;
            // The drift checkbox is set from the file and then unchecked again, so it always ends
            // unchecked.
            this.CBAutoDriftCorrection.Checked = false;

            this.TBLagVal.Text = this.LagVal.ToString();
            // Setting this text raises TBTicksPerWormRevAz_TextChanged, which ignores the change
            // during the first ten timer ticks.
            this.TBTicksPerWormRevAz.Text = TelCon.APECAz.TicksPerWormRevAz.ToString();
        }

        /// <summary>
        /// Used to write the 'configuration' file.
        /// </summary>
        private void WritePECConfig()
        {
            try
            {
                // Overwrites APEC.cfg with the four checkbox states as 0 or 1, the lag and the Az
                // tick count. A write failure is reported in a dialog and nothing more happens.
                StreamWriter sw = new StreamWriter(this.APECConfigFileName);
                int i;
                if (this.CBAutoLoadOnStart.Checked)
                    i = 1;
                else
                    i = 0;
                sw.WriteLine("AutoLoadPECFileOnStart=" + i.ToString());
                if (CBAutoSensorAlignWorm.Checked)
                    i = 1;
                else
                    i = 0;
                sw.WriteLine("SensorAlignWorm=" + i.ToString());
                if (this.CBAutoPlayOnStart.Checked)
                    i = 1;
                else
                    i = 0;
                sw.WriteLine("AutoPlayOnStart=" + i.ToString());
                if (this.CBAutoDriftCorrection.Checked)
                    i = 1;
                else
                    i = 0;
                sw.WriteLine("AutoDriftCorrectionOnStart=" + i.ToString());
                sw.WriteLine("LagValue=" + this.LagVal.ToString());
                sw.WriteLine("TicksPerWormRevAz=" + TelCon.APECAz.TicksPerWormRevAz.ToString());
                sw.Close();
            }
            catch
            {
                MyUtil.OKWithTimer("Couldn't Write APEC Configuration file!",
                    "Problem writing PEC Config File", 5, false);
            }
        }

        /// <summary>
        /// Each display checkbox redraws straight away; the redraw does nothing while the graph is
        /// hidden.
        /// </summary>
        private void CBDisplayCurrentRecording_CheckedChanged(object sender, EventArgs e)
        {
            DisplayGraphTables();
        }

        private void CBDisplayLastRecording_CheckedChanged(object sender, EventArgs e)
        {
            DisplayGraphTables();
        }

        private void CBDisplayCurrentAveragedPECTable_CheckedChanged(object sender, EventArgs e)
        {
            DisplayGraphTables();
        }

        private void CBDisplayAllAveragedTables_CheckedChanged(object sender, EventArgs e)
        {
            DisplayGraphTables();
        }

        private void CBDisplayScrapTables_CheckedChanged(object sender, EventArgs e)
        {
            DisplayGraphTables();
        }

        private void TBLagVal_TextChanged(object sender, EventArgs e)
        {
            double d = 0;
            try
            {
                // Text that fails to parse, or falls outside 0 up to 12, leaves LagVal unchanged.
                d = MyUtil.MyConvertToDouble(this.TBLagVal.Text);
                if ((d < 12) && (d >= 0))
                    this.LagVal = d;
            }
            catch
            {

            }
        }

        private void TBTicksPerWormRevAz_TextChanged(object sender, EventArgs e)
        {
            // Edits during the first ten timer ticks, such as the value loaded at start-up, do not
            // mark the tick count as changed.
            if (TimerCnt < 10)
                return;
            BTSavePECConfiguration.Text = "Update TicksPerWormRev";
            BTSavePECConfiguration.BackColor = Color.MistyRose;
        }

        private void CBxDeleteAveragedLine_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected list index is passed on as a table number.
            DeleteAveragedLine(CBxDeleteAveragedLine.SelectedIndex);
        }

        private void BTSavePECConfiguration_Click(object sender, EventArgs e)
        {
            // The button works in two modes. While it reads "Update", a click applies the typed
            // tick count and restores the label but does not write the file. Only a later click
            // saves the configuration.
            if (BTSavePECConfiguration.Text.IndexOf("Update") >= 0)
            {
                BTSavePECConfiguration.Text = "Save PEC Configuration";
                BTSavePECConfiguration.BackColor = BTSaveAPec.BackColor;
                int i = 0;
                try
                {
                    i = System.Convert.ToInt32(this.TBTicksPerWormRevAz.Text);
                    // The value is applied only from 2000 up to but not including 10000000, which
                    // is narrower than the range ReadPECConfig accepts. Bad text is ignored.
                    if ((i < 10000000) && (i >= 2000))
                    {
                        TelCon.APECAz.TicksPerWormRevAz = i;
                        TelCon.APECAz.TicksPerWormRev = i;
                    }
                }
                catch
                {
                }
                return;
            }

            this.WritePECConfig();
        }

        private void BTLoadPemProFile_Click(object sender, EventArgs e)
        {

            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Title = "Load a PemPro File:";
            openFileDialog.Filter = "Load PemPro Files (*.ppc)|*.ppc";
            openFileDialog.RestoreDirectory = false;


            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;


            double[] ppc = new double[180];
            // The file is parsed into 180 cells first; if parsing fails, nothing else changes.
            if (!TelCon.APECAz.APecLoadPemProFile(openFileDialog.FileName, ppc))
            {
                return;
            }

            // The first ten lines of the file are echoed to a label, with an empty line for each
            // one past the end of the file.
            StreamReader sr1 = new StreamReader(openFileDialog.FileName);
            LBTest1.Text = "";
            for (int i = 0; i < 10; i++)
                LBTest1.Text += sr1.ReadLine() + "\r\n";

            sr1.Close();

            // Clear & setup the tables.

            TelCon.APECAz.APECStatus &= ~(2); // If we're trying to learn, stop learning...
            // Learning and correcting stop before the tables are replaced; the waiting bits are
            // left as they were.
            TelCon.APECAz.APECStatus &= ~(8); // If we're trying to correct, stop Correcting...

            TelCon.APECAz.ClearPECTables();
            TelCon.APECAz.AverageTablePtr = 0;
            // The loaded values go into table 0, so the averaging pointer is reset to 0 after the
            // clear. UnSlopeTable works on ppc before it is copied.
            TelCon.APECAz.UnSlopeTable(ppc);

            double q;


            for (int i = 0; i < 180; i++)
                {
                    if (CBInvertPemProFile.Checked)
                        q = -ppc[i];
                    else
                        q = ppc[i];
                    // The same value fills table 0, the averaged table and the current record.
                    // Example: 3e-6 with Invert checked stores -3e-6 in all three.
                    TelCon.APECAz.APECTables[0, i] =
                        TelCon.APECAz.APECTableAveraged[i] =
                        TelCon.APECAz.APECTableCurrentRecord[i] = q;
                    

                }

            if (this.DatGraf != null)
                this.DisplayGraphTables();
        }

        /// <summary>
        /// Only the designer container is disposed here; DatGraf is not touched.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires their events. The worm-angle bar's Maximum of
        /// 3600 matches the tenths of a degree set in APECTimer, and three of the display
        /// checkboxes start checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.BTAlignWorm = new System.Windows.Forms.Button();
            this.CBAutoSensorAlignWorm = new System.Windows.Forms.CheckBox();
            this.LBAutoPECWormAngle = new System.Windows.Forms.Label();
            this.LBAutoPECOffset = new System.Windows.Forms.Label();
            this.BTAutoPECHelp = new System.Windows.Forms.Button();
            this.CBAutoLoadOnStart = new System.Windows.Forms.CheckBox();
            this.BTLoadAPec = new System.Windows.Forms.Button();
            this.BTSaveAPec = new System.Windows.Forms.Button();
            this.LBDeBugStuff = new System.Windows.Forms.Label();
            this.BTLearnCorrect = new System.Windows.Forms.Button();
            this.BTStartLearning = new System.Windows.Forms.Button();
            this.BTStartCorrection = new System.Windows.Forms.Button();
            this.BDDisplayGraph = new System.Windows.Forms.Button();
            this.BTClearTables = new System.Windows.Forms.Button();
            this.CBDisplayCurrentRecording = new System.Windows.Forms.CheckBox();
            this.CBDisplayLastRecording = new System.Windows.Forms.CheckBox();
            this.CBDisplayCurrentAveragedPECTable = new System.Windows.Forms.CheckBox();
            this.CBDisplayAllAveragedTables = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.PrGBarWormAngle = new System.Windows.Forms.ProgressBar();
            this.TBLagVal = new System.Windows.Forms.TextBox();
            this.CBxDeleteAveragedLine = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.CBAutoPlayOnStart = new System.Windows.Forms.CheckBox();
            this.CBAutoDriftCorrection = new System.Windows.Forms.CheckBox();
            this.BTSavePECConfiguration = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.TBTicksPerWormRevAz = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.BTSaveAutoLoadAPEC = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.CBInvertPemProFile = new System.Windows.Forms.CheckBox();
            this.BTLoadPemProFile = new System.Windows.Forms.Button();
            this.BTWormSensor = new System.Windows.Forms.Button();
            this.LBTest1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTAlignWorm
            // 
            this.BTAlignWorm.Location = new System.Drawing.Point(7, 154);
            this.BTAlignWorm.Name = "BTAlignWorm";
            this.BTAlignWorm.Size = new System.Drawing.Size(146, 23);
            this.BTAlignWorm.TabIndex = 1;
            this.BTAlignWorm.Text = "Align Worm";
            this.BTAlignWorm.UseVisualStyleBackColor = true;
            this.BTAlignWorm.Click += new System.EventHandler(this.BTAlignWorm_Click);
            // 
            // CBAutoSensorAlignWorm
            // 
            this.CBAutoSensorAlignWorm.AutoSize = true;
            this.CBAutoSensorAlignWorm.Location = new System.Drawing.Point(12, 20);
            this.CBAutoSensorAlignWorm.Name = "CBAutoSensorAlignWorm";
            this.CBAutoSensorAlignWorm.Size = new System.Drawing.Size(141, 17);
            this.CBAutoSensorAlignWorm.TabIndex = 4;
            this.CBAutoSensorAlignWorm.Text = "Auto Sensor Align Worm";
            this.CBAutoSensorAlignWorm.UseVisualStyleBackColor = true;
            // 
            // LBAutoPECWormAngle
            // 
            this.LBAutoPECWormAngle.AutoSize = true;
            this.LBAutoPECWormAngle.Location = new System.Drawing.Point(157, 231);
            this.LBAutoPECWormAngle.Name = "LBAutoPECWormAngle";
            this.LBAutoPECWormAngle.Size = new System.Drawing.Size(105, 13);
            this.LBAutoPECWormAngle.TabIndex = 5;
            this.LBAutoPECWormAngle.Text = "AutoPECWormAngle";
            // 
            // LBAutoPECOffset
            // 
            this.LBAutoPECOffset.AutoSize = true;
            this.LBAutoPECOffset.Location = new System.Drawing.Point(7, 210);
            this.LBAutoPECOffset.Name = "LBAutoPECOffset";
            this.LBAutoPECOffset.Size = new System.Drawing.Size(78, 13);
            this.LBAutoPECOffset.TabIndex = 6;
            this.LBAutoPECOffset.Text = "AutoPECOffset";
            // 
            // BTAutoPECHelp
            // 
            this.BTAutoPECHelp.Location = new System.Drawing.Point(330, 287);
            this.BTAutoPECHelp.Name = "BTAutoPECHelp";
            this.BTAutoPECHelp.Size = new System.Drawing.Size(94, 23);
            this.BTAutoPECHelp.TabIndex = 7;
            this.BTAutoPECHelp.Text = "AutoPECHelp";
            this.BTAutoPECHelp.UseVisualStyleBackColor = true;
            this.BTAutoPECHelp.Click += new System.EventHandler(this.BTAutoPECHelp_Click);
            // 
            // CBAutoLoadOnStart
            // 
            this.CBAutoLoadOnStart.AutoSize = true;
            this.CBAutoLoadOnStart.Location = new System.Drawing.Point(12, 45);
            this.CBAutoLoadOnStart.Name = "CBAutoLoadOnStart";
            this.CBAutoLoadOnStart.Size = new System.Drawing.Size(215, 17);
            this.CBAutoLoadOnStart.TabIndex = 8;
            this.CBAutoLoadOnStart.Text = "Load 'AutoLoad.APEC' PEC File on start";
            this.CBAutoLoadOnStart.UseVisualStyleBackColor = true;
            // 
            // BTLoadAPec
            // 
            this.BTLoadAPec.Location = new System.Drawing.Point(2, 287);
            this.BTLoadAPec.Name = "BTLoadAPec";
            this.BTLoadAPec.Size = new System.Drawing.Size(75, 23);
            this.BTLoadAPec.TabIndex = 10;
            this.BTLoadAPec.Text = "Load APEC file";
            this.BTLoadAPec.UseVisualStyleBackColor = true;
            this.BTLoadAPec.Click += new System.EventHandler(this.BTLoadAPec_Click);
            // 
            // BTSaveAPec
            // 
            this.BTSaveAPec.Location = new System.Drawing.Point(83, 287);
            this.BTSaveAPec.Name = "BTSaveAPec";
            this.BTSaveAPec.Size = new System.Drawing.Size(75, 23);
            this.BTSaveAPec.TabIndex = 11;
            this.BTSaveAPec.Text = "Save APec";
            this.BTSaveAPec.UseVisualStyleBackColor = true;
            this.BTSaveAPec.Click += new System.EventHandler(this.BTSaveAPec_Click);
            // 
            // LBDeBugStuff
            // 
            this.LBDeBugStuff.AutoSize = true;
            this.LBDeBugStuff.Location = new System.Drawing.Point(2, 320);
            this.LBDeBugStuff.Name = "LBDeBugStuff";
            this.LBDeBugStuff.Size = new System.Drawing.Size(62, 13);
            this.LBDeBugStuff.TabIndex = 13;
            this.LBDeBugStuff.Text = "DeBugStuff";
            // 
            // BTLearnCorrect
            // 
            this.BTLearnCorrect.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTLearnCorrect.Location = new System.Drawing.Point(6, 23);
            this.BTLearnCorrect.Name = "BTLearnCorrect";
            this.BTLearnCorrect.Size = new System.Drawing.Size(287, 51);
            this.BTLearnCorrect.TabIndex = 14;
            this.BTLearnCorrect.Text = "Learn, Correct";
            this.BTLearnCorrect.UseVisualStyleBackColor = true;
            this.BTLearnCorrect.Click += new System.EventHandler(this.BTLearnCorrect_Click);
            // 
            // BTStartLearning
            // 
            this.BTStartLearning.Location = new System.Drawing.Point(5, 87);
            this.BTStartLearning.Name = "BTStartLearning";
            this.BTStartLearning.Size = new System.Drawing.Size(288, 23);
            this.BTStartLearning.TabIndex = 15;
            this.BTStartLearning.Text = "Start Learning";
            this.BTStartLearning.UseVisualStyleBackColor = true;
            this.BTStartLearning.Click += new System.EventHandler(this.BTStartLearning_Click);
            // 
            // BTStartCorrection
            // 
            this.BTStartCorrection.Location = new System.Drawing.Point(7, 116);
            this.BTStartCorrection.Name = "BTStartCorrection";
            this.BTStartCorrection.Size = new System.Drawing.Size(286, 23);
            this.BTStartCorrection.TabIndex = 16;
            this.BTStartCorrection.Text = "Start Correction";
            this.BTStartCorrection.UseVisualStyleBackColor = true;
            this.BTStartCorrection.Click += new System.EventHandler(this.BTStartCorrection_Click);
            // 
            // BDDisplayGraph
            // 
            this.BDDisplayGraph.Location = new System.Drawing.Point(18, 28);
            this.BDDisplayGraph.Name = "BDDisplayGraph";
            this.BDDisplayGraph.Size = new System.Drawing.Size(94, 23);
            this.BDDisplayGraph.TabIndex = 19;
            this.BDDisplayGraph.Text = "Display Graph";
            this.BDDisplayGraph.UseVisualStyleBackColor = true;
            this.BDDisplayGraph.Click += new System.EventHandler(this.BDDisplayGraph_Click);
            // 
            // BTClearTables
            // 
            this.BTClearTables.Location = new System.Drawing.Point(311, 59);
            this.BTClearTables.Name = "BTClearTables";
            this.BTClearTables.Size = new System.Drawing.Size(121, 23);
            this.BTClearTables.TabIndex = 20;
            this.BTClearTables.Text = "Clear Tables";
            this.BTClearTables.UseVisualStyleBackColor = true;
            this.BTClearTables.Click += new System.EventHandler(this.BTClearTables_Click);
            // 
            // CBDisplayCurrentRecording
            // 
            this.CBDisplayCurrentRecording.AutoSize = true;
            this.CBDisplayCurrentRecording.Checked = true;
            this.CBDisplayCurrentRecording.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBDisplayCurrentRecording.Location = new System.Drawing.Point(18, 62);
            this.CBDisplayCurrentRecording.Name = "CBDisplayCurrentRecording";
            this.CBDisplayCurrentRecording.Size = new System.Drawing.Size(149, 17);
            this.CBDisplayCurrentRecording.TabIndex = 21;
            this.CBDisplayCurrentRecording.Text = "Display Current Recording";
            this.CBDisplayCurrentRecording.UseVisualStyleBackColor = true;
            this.CBDisplayCurrentRecording.CheckedChanged += new System.EventHandler(this.CBDisplayCurrentRecording_CheckedChanged);
            // 
            // CBDisplayLastRecording
            // 
            this.CBDisplayLastRecording.AutoSize = true;
            this.CBDisplayLastRecording.Checked = true;
            this.CBDisplayLastRecording.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBDisplayLastRecording.Location = new System.Drawing.Point(18, 85);
            this.CBDisplayLastRecording.Name = "CBDisplayLastRecording";
            this.CBDisplayLastRecording.Size = new System.Drawing.Size(135, 17);
            this.CBDisplayLastRecording.TabIndex = 22;
            this.CBDisplayLastRecording.Text = "Display Last Recording";
            this.CBDisplayLastRecording.UseVisualStyleBackColor = true;
            this.CBDisplayLastRecording.CheckedChanged += new System.EventHandler(this.CBDisplayLastRecording_CheckedChanged);
            // 
            // CBDisplayCurrentAveragedPECTable
            // 
            this.CBDisplayCurrentAveragedPECTable.AutoSize = true;
            this.CBDisplayCurrentAveragedPECTable.Checked = true;
            this.CBDisplayCurrentAveragedPECTable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBDisplayCurrentAveragedPECTable.Location = new System.Drawing.Point(18, 108);
            this.CBDisplayCurrentAveragedPECTable.Name = "CBDisplayCurrentAveragedPECTable";
            this.CBDisplayCurrentAveragedPECTable.Size = new System.Drawing.Size(200, 17);
            this.CBDisplayCurrentAveragedPECTable.TabIndex = 24;
            this.CBDisplayCurrentAveragedPECTable.Text = "Display Current Averaged PEC Table";
            this.CBDisplayCurrentAveragedPECTable.UseVisualStyleBackColor = true;
            this.CBDisplayCurrentAveragedPECTable.CheckedChanged += new System.EventHandler(this.CBDisplayCurrentAveragedPECTable_CheckedChanged);
            // 
            // CBDisplayAllAveragedTables
            // 
            this.CBDisplayAllAveragedTables.AutoSize = true;
            this.CBDisplayAllAveragedTables.Location = new System.Drawing.Point(18, 131);
            this.CBDisplayAllAveragedTables.Name = "CBDisplayAllAveragedTables";
            this.CBDisplayAllAveragedTables.Size = new System.Drawing.Size(182, 17);
            this.CBDisplayAllAveragedTables.TabIndex = 25;
            this.CBDisplayAllAveragedTables.Text = "Display All Averaged PEC Tables";
            this.CBDisplayAllAveragedTables.UseVisualStyleBackColor = true;
            this.CBDisplayAllAveragedTables.CheckedChanged += new System.EventHandler(this.CBDisplayAllAveragedTables_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 228);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(13, 13);
            this.label2.TabIndex = 28;
            this.label2.Text = "0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(407, 231);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(25, 13);
            this.label3.TabIndex = 29;
            this.label3.Text = "360";
            // 
            // PrGBarWormAngle
            // 
            this.PrGBarWormAngle.BackColor = System.Drawing.Color.FromArgb(0, 44, 44);
            this.PrGBarWormAngle.ForeColor = System.Drawing.Color.Red;
            this.PrGBarWormAngle.Location = new System.Drawing.Point(7, 248);
            this.PrGBarWormAngle.Maximum = 3600;
            this.PrGBarWormAngle.Name = "PrGBarWormAngle";
            this.PrGBarWormAngle.Size = new System.Drawing.Size(425, 12);
            this.PrGBarWormAngle.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.PrGBarWormAngle.TabIndex = 84;
            // 
            // TBLagVal
            // 
            this.TBLagVal.Location = new System.Drawing.Point(11, 92);
            this.TBLagVal.Name = "TBLagVal";
            this.TBLagVal.Size = new System.Drawing.Size(76, 20);
            this.TBLagVal.TabIndex = 87;
            this.TBLagVal.Text = "2";
            this.TBLagVal.TextChanged += new System.EventHandler(this.TBLagVal_TextChanged);
            // 
            // CBxDeleteAveragedLine
            // 
            this.CBxDeleteAveragedLine.FormattingEnabled = true;
            this.CBxDeleteAveragedLine.Location = new System.Drawing.Point(311, 32);
            this.CBxDeleteAveragedLine.Name = "CBxDeleteAveragedLine";
            this.CBxDeleteAveragedLine.Size = new System.Drawing.Size(121, 21);
            this.CBxDeleteAveragedLine.TabIndex = 90;
            this.CBxDeleteAveragedLine.SelectedIndexChanged += new System.EventHandler(this.CBxDeleteAveragedLine_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(322, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 13);
            this.label1.TabIndex = 91;
            this.label1.Text = "Delete Averaged Line";
            // 
            // CBAutoPlayOnStart
            // 
            this.CBAutoPlayOnStart.AutoSize = true;
            this.CBAutoPlayOnStart.Location = new System.Drawing.Point(12, 71);
            this.CBAutoPlayOnStart.Name = "CBAutoPlayOnStart";
            this.CBAutoPlayOnStart.Size = new System.Drawing.Size(197, 17);
            this.CBAutoPlayOnStart.TabIndex = 92;
            this.CBAutoPlayOnStart.Text = "Auto Play 'AutoLoad.APEC' On Start";
            this.CBAutoPlayOnStart.UseVisualStyleBackColor = true;
            // 
            // CBAutoDriftCorrection
            // 
            this.CBAutoDriftCorrection.AutoSize = true;
            this.CBAutoDriftCorrection.Location = new System.Drawing.Point(7, 186);
            this.CBAutoDriftCorrection.Name = "CBAutoDriftCorrection";
            this.CBAutoDriftCorrection.Size = new System.Drawing.Size(121, 17);
            this.CBAutoDriftCorrection.TabIndex = 93;
            this.CBAutoDriftCorrection.Text = "Auto Drift Correction";
            this.CBAutoDriftCorrection.UseVisualStyleBackColor = true;
            this.CBAutoDriftCorrection.Visible = false;
            // 
            // BTSavePECConfiguration
            // 
            this.BTSavePECConfiguration.Location = new System.Drawing.Point(11, 151);
            this.BTSavePECConfiguration.Name = "BTSavePECConfiguration";
            this.BTSavePECConfiguration.Size = new System.Drawing.Size(154, 23);
            this.BTSavePECConfiguration.TabIndex = 94;
            this.BTSavePECConfiguration.Text = "Save PEC Configuration";
            this.BTSavePECConfiguration.UseVisualStyleBackColor = true;
            this.BTSavePECConfiguration.Click += new System.EventHandler(this.BTSavePECConfiguration_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.BDDisplayGraph);
            this.groupBox1.Controls.Add(this.CBDisplayCurrentRecording);
            this.groupBox1.Controls.Add(this.CBDisplayLastRecording);
            this.groupBox1.Controls.Add(this.CBDisplayCurrentAveragedPECTable);
            this.groupBox1.Controls.Add(this.CBDisplayAllAveragedTables);
            this.groupBox1.Location = new System.Drawing.Point(452, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(227, 157);
            this.groupBox1.TabIndex = 95;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Graph Control";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.TBTicksPerWormRevAz);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.BTSavePECConfiguration);
            this.groupBox2.Controls.Add(this.CBAutoSensorAlignWorm);
            this.groupBox2.Controls.Add(this.CBAutoLoadOnStart);
            this.groupBox2.Controls.Add(this.TBLagVal);
            this.groupBox2.Controls.Add(this.CBAutoPlayOnStart);
            this.groupBox2.Location = new System.Drawing.Point(452, 169);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(230, 179);
            this.groupBox2.TabIndex = 96;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "PEC Parameters";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(93, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(106, 13);
            this.label5.TabIndex = 99;
            this.label5.Text = "Ticks Per Worm Rev";
            // 
            // TBTicksPerWormRevAz
            // 
            this.TBTicksPerWormRevAz.Location = new System.Drawing.Point(11, 120);
            this.TBTicksPerWormRevAz.Name = "TBTicksPerWormRevAz";
            this.TBTicksPerWormRevAz.Size = new System.Drawing.Size(76, 20);
            this.TBTicksPerWormRevAz.TabIndex = 98;
            this.TBTicksPerWormRevAz.Text = "39948";
            this.TBTicksPerWormRevAz.TextChanged += new System.EventHandler(this.TBTicksPerWormRevAz_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(93, 95);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 13);
            this.label4.TabIndex = 97;
            this.label4.Text = "Lag Value (seconds)";
            // 
            // BTSaveAutoLoadAPEC
            // 
            this.BTSaveAutoLoadAPEC.Location = new System.Drawing.Point(165, 287);
            this.BTSaveAutoLoadAPEC.Name = "BTSaveAutoLoadAPEC";
            this.BTSaveAutoLoadAPEC.Size = new System.Drawing.Size(159, 23);
            this.BTSaveAutoLoadAPEC.TabIndex = 97;
            this.BTSaveAutoLoadAPEC.Text = "Save 'AutoLoad.APEC'  file";
            this.BTSaveAutoLoadAPEC.UseVisualStyleBackColor = true;
            this.BTSaveAutoLoadAPEC.Click += new System.EventHandler(this.BTSaveAutoLoadAPEC_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.CBInvertPemProFile);
            this.groupBox3.Controls.Add(this.BTLoadPemProFile);
            this.groupBox3.Controls.Add(this.BTWormSensor);
            this.groupBox3.Controls.Add(this.BTLearnCorrect);
            this.groupBox3.Controls.Add(this.BTStartLearning);
            this.groupBox3.Controls.Add(this.BTStartCorrection);
            this.groupBox3.Controls.Add(this.BTAlignWorm);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.PrGBarWormAngle);
            this.groupBox3.Controls.Add(this.CBAutoDriftCorrection);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.LBAutoPECOffset);
            this.groupBox3.Controls.Add(this.CBxDeleteAveragedLine);
            this.groupBox3.Controls.Add(this.BTClearTables);
            this.groupBox3.Controls.Add(this.LBAutoPECWormAngle);
            this.groupBox3.Location = new System.Drawing.Point(5, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(441, 274);
            this.groupBox3.TabIndex = 98;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "APEC Control";
            // 
            // CBInvertPemProFile
            // 
            this.CBInvertPemProFile.AutoSize = true;
            this.CBInvertPemProFile.Location = new System.Drawing.Point(311, 163);
            this.CBInvertPemProFile.Name = "CBInvertPemProFile";
            this.CBInvertPemProFile.Size = new System.Drawing.Size(109, 17);
            this.CBInvertPemProFile.TabIndex = 96;
            this.CBInvertPemProFile.Text = "Invert PemProFile";
            this.CBInvertPemProFile.UseVisualStyleBackColor = true;
            // 
            // BTLoadPemProFile
            // 
            this.BTLoadPemProFile.Location = new System.Drawing.Point(311, 127);
            this.BTLoadPemProFile.Name = "BTLoadPemProFile";
            this.BTLoadPemProFile.Size = new System.Drawing.Size(121, 23);
            this.BTLoadPemProFile.TabIndex = 95;
            this.BTLoadPemProFile.Text = "Load Pempro File";
            this.BTLoadPemProFile.UseVisualStyleBackColor = true;
            this.BTLoadPemProFile.Click += new System.EventHandler(this.BTLoadPemProFile_Click);
            // 
            // BTWormSensor
            // 
            this.BTWormSensor.Enabled = false;
            this.BTWormSensor.Location = new System.Drawing.Point(165, 154);
            this.BTWormSensor.Name = "BTWormSensor";
            this.BTWormSensor.Size = new System.Drawing.Size(128, 23);
            this.BTWormSensor.TabIndex = 94;
            this.BTWormSensor.Text = "Worm Sensor=Off";
            this.BTWormSensor.UseVisualStyleBackColor = true;
            // 
            // LBTest1
            // 
            this.LBTest1.AutoSize = true;
            this.LBTest1.Location = new System.Drawing.Point(2, 362);
            this.LBTest1.Name = "LBTest1";
            this.LBTest1.Size = new System.Drawing.Size(62, 13);
            this.LBTest1.TabIndex = 99;
            this.LBTest1.Text = "DeBugStuff";
            // 
            // AutoPEC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(687, 554);
            this.Controls.Add(this.LBTest1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.BTSaveAutoLoadAPEC);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.LBDeBugStuff);
            this.Controls.Add(this.BTSaveAPec);
            this.Controls.Add(this.BTLoadAPec);
            this.Controls.Add(this.BTAutoPECHelp);
            this.Name = "AutoPEC";
            this.Text = "AutoPEC Right Asc Axis";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoPEC_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
