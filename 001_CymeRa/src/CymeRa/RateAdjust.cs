using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyUtils;

namespace Cymera
{
    /// <summary>
    /// Dialog for viewing and setting the telescope's extra tracking rates in RA and Dec; it edits
    /// TelCon's RARateAdder and DecRateAdder directly, so each change takes effect on the shared
    /// TelControl object at once, not on close.
    /// </summary>
    public class RateAdjust : Form
    {
        /// <summary>
        /// One arcsecond in radians (pi / 648000); TelCon holds rates in radians per second, while
        /// every box, slider and saved value here is in arcseconds per second.
        /// </summary>
        private const double ARCSECS_TO_RADIANS = 4.84813681109536e-06;
        private TrackBar TBarRARate;
        private TrackBar TBarDecRate;
        private Button BTDEC2Zero;
        private Button BTRA2Zero;
        private TextBox TBDecRate;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Button button1;
        private Button BTHelp;
        private Button BTColors;
        private TextBox TBRARate;
        private GroupBox groupBox1;
        private Label label9;
        private TextBox TBDriftTimeDec;
        private Label label10;
        private TextBox TBDriftDistDec;
        private Label label11;
        private Button BTCalcDec;
        private Label label12;
        private TextBox TBDriftDistRA;
        private Label label13;
        private Label label14;
        private TextBox TBDriftTimeRA;
        private Button BTCalcRA;
        private Button BTSaveRates;
        private Label LBScopeTime;
        Button BTUpdateClockCal;
        private Label LBPlanetoidRateDec;
        private Label LBPlanetoidRateRa;
        private TextBox TBClockCal;
        private Label label6;
        private Color FGTextColor;
        private Color BGTextColor;
        private Color FGTextBoxColor;
        private Color BGTextBoxColor;
        private Color FGButtColor;
        private Color BGButtColor;
        private Color FGWinColor;
        private Color BGWinColor;
        private Color FGGroupBoxColor;
        private Color BGGroupBoxColor;
        private Color FGCheckBoxColor;
        private Color BGCheckBoxColor;
        /// <summary>
        /// Shared telescope controller passed in by the constructor; every handler reads and writes
        /// its rate, calibration and AllRed fields.
        /// </summary>
        private TelControlns.TelControl TelCon = null;
        private ConfigCntrl.Config cfg = null;
        /// <summary>
        /// Holds the controls registered by SetupAllRed so they can be switched to red night colors
        /// and back as a group.
        /// </summary>
        private MyUtils.AllRedStuff AllRedC = new MyUtils.AllRedStuff();
        /// <summary>
        /// Last AllRed state this window applied; RateTimer compares it with TelCon.AllRed so it
        /// recolors only when the state changes.
        /// </summary>
        private bool MyAllRed;
        /// <summary>
        /// Color settings for this window under the key "RateAdjust"; its Changed flag is polled by
        /// RateTimer to pick up edits made in the color window.
        /// </summary>
        private ColorSelection cs = null;
        private int PCnt = 0;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must run first because the color and AllRed setup below need the
        /// controls to exist. The sliders use 1000 steps per arcsecond per second, clamped to
        /// -1000..1000, so a stored 0.5 arcsec/s shows as 500, and 2.5 arcsec/s shows as 2.5 in the
        /// text box but pins the slider at 1000.
        /// </summary>
        internal RateAdjust(TelControlns.TelControl TTelCon, ConfigCntrl.Config c)
        { 
            InitializeComponent();
            TelCon = TTelCon;
            cfg = c;
            cs = new ColorSelection("RateAdjust");
            SetupAllRed();
            FGTextColor = cs.FGTextColor;    //use the ColorSelection temporary storage for color during initialization.
            BGTextColor = cs.BGTextColor;
            FGTextBoxColor = cs.FGTextBoxColor;
            BGTextBoxColor = cs.BGTextBoxColor;
            FGButtColor = cs.FGButtColor;
            BGButtColor = cs.BGButtColor;
            FGWinColor = cs.FGWinColor;
            BGWinColor = cs.BGWinColor;
            FGGroupBoxColor = cs.FGGroupBoxColor;
            BGGroupBoxColor = cs.BGGroupBoxColor;
            FGCheckBoxColor = cs.FGCheckBoxColor;
            BGCheckBoxColor = cs.BGCheckBoxColor;
            UpdateColors();
            SetupAllRed();
            // MyAllRed is still false here, so if AllRed is on, the first RateTimer tick also sees
            // a change and applies red mode again.
            if (TelCon.AllRed)
            {
                AllRedC.MakeAllRed();
            }
            TBDecRate.Text = "0";
            TBRARate.Text = (TelCon.RARateAdder / ARCSECS_TO_RADIANS).ToString();
            TBDecRate.Text = (TelCon.DecRateAdder / ARCSECS_TO_RADIANS).ToString();
            // Text boxes show the exact stored rate, but the slider holds only its clamped
            // thousandths.
            int i = (int)((TelCon.RARateAdder / ARCSECS_TO_RADIANS)*1000.0);
            if (i > 1000) i = 1000;
            if (i < -1000) i = -1000;
            TBarRARate.Value = i;
            i = (int)((TelCon.DecRateAdder / ARCSECS_TO_RADIANS) * 1000.0);
            if (i > 1000) i = 1000;
            if (i < -1000) i = -1000;
            TBarDecRate.Value = i;
            // When the value-8 bit of cfg.OptionBits is set, manual slider and text entry are
            // locked; the drift Calculate buttons and Save Rates stay enabled and can still change
            // the rates.
            if ((cfg.OptionBits & 8) != 0)
            {
                TBarDecRate.Enabled = false;
                TBDecRate.Enabled = false;
                BTDEC2Zero.Enabled = false;
                BTRA2Zero.Enabled = false;
                TBarRARate.Enabled = false;
                TBRARate.Enabled = false;
            }
            // Shows the current servo calibration so BTUpdateLST_Click has a valid value to fall
            // back to.
            TBClockCal.Text = TelCon.ServoCalibrationFactor.ToString();
        }

        /// <summary>
        /// Sends the stored color pairs to AllRedC: first the general text colors, then per-type
        /// colors keyed by a sample control of each kind (button, text box, group box, form).
        /// </summary>
        private void UpdateColors()
        {
            AllRedC.SetAllColors(BGTextColor, FGTextColor);
            AllRedC.SetTypeColors(BTDEC2Zero, BGButtColor, FGButtColor);
            AllRedC.SetTypeColors(TBRARate, BGTextBoxColor, FGTextBoxColor);
            AllRedC.SetTypeColors(groupBox1, BGTextBoxColor, FGTextBoxColor);
            AllRedC.SetTypeColors(this, BGWinColor, FGWinColor);
        }

        /// <summary>
        /// Clears the list before adding, so calling this again does not register controls twice.
        /// Only the controls listed here are recolored by MakeAllRed and RestoreColors.
        /// </summary>
        private void SetupAllRed()
        {
            AllRedC.ClearObjects();
            AllRedC.AddObject(BTColors);
            AllRedC.AddObject(TBarRARate);
            AllRedC.AddObject(TBarDecRate);
            AllRedC.AddObject(BTDEC2Zero);
            AllRedC.AddObject(BTRA2Zero);
            AllRedC.AddObject(TBRARate);
            AllRedC.AddObject(TBDecRate);
            AllRedC.AddObject(label1);
            AllRedC.AddObject(label2);
            AllRedC.AddObject(label3);
            AllRedC.AddObject(label4);
            AllRedC.AddObject(label5);
            AllRedC.AddObject(button1);
            AllRedC.AddObject(BTHelp);
            AllRedC.AddObject(this);
            AllRedC.AddObject(TBDriftTimeDec);
            AllRedC.AddObject(TBDriftDistDec);
            AllRedC.AddObject(TBDriftTimeRA);
            AllRedC.AddObject(TBDriftDistRA);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.TBarRARate = new System.Windows.Forms.TrackBar();
            this.TBarDecRate = new System.Windows.Forms.TrackBar();
            this.BTDEC2Zero = new System.Windows.Forms.Button();
            this.BTRA2Zero = new System.Windows.Forms.Button();
            this.TBDecRate = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.BTHelp = new System.Windows.Forms.Button();
            this.BTColors = new System.Windows.Forms.Button();
            this.TBRARate = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.LBPlanetoidRateRa = new System.Windows.Forms.Label();
            this.LBPlanetoidRateDec = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.TBDriftDistRA = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.TBDriftTimeRA = new System.Windows.Forms.TextBox();
            this.BTCalcRA = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.TBDriftDistDec = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.TBDriftTimeDec = new System.Windows.Forms.TextBox();
            this.BTCalcDec = new System.Windows.Forms.Button();
            this.BTSaveRates = new System.Windows.Forms.Button();
            this.LBScopeTime = new System.Windows.Forms.Label();
            this.BTUpdateClockCal = new System.Windows.Forms.Button();
            this.TBClockCal = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.TBarRARate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TBarDecRate)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TBarRARate
            // 
            this.TBarRARate.LargeChange = 100;
            this.TBarRARate.Location = new System.Drawing.Point(81, 304);
            this.TBarRARate.Maximum = 1000;
            this.TBarRARate.Minimum = -1000;
            this.TBarRARate.Name = "TBarRARate";
            this.TBarRARate.Size = new System.Drawing.Size(318, 56);
            this.TBarRARate.SmallChange = 10;
            this.TBarRARate.TabIndex = 0;
            this.TBarRARate.Scroll += new System.EventHandler(this.TBarRARate_Scroll);
            // 
            // TBarDecRate
            // 
            this.TBarDecRate.LargeChange = 200;
            this.TBarDecRate.Location = new System.Drawing.Point(97, 24);
            this.TBarDecRate.Maximum = 1000;
            this.TBarDecRate.Minimum = -1000;
            this.TBarDecRate.Name = "TBarDecRate";
            this.TBarDecRate.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.TBarDecRate.Size = new System.Drawing.Size(56, 286);
            this.TBarDecRate.SmallChange = 50;
            this.TBarDecRate.TabIndex = 1;
            this.TBarDecRate.Scroll += new System.EventHandler(this.TBarDecRate_Scroll);
            // 
            // BTDEC2Zero
            // 
            this.BTDEC2Zero.Location = new System.Drawing.Point(8, 165);
            this.BTDEC2Zero.Name = "BTDEC2Zero";
            this.BTDEC2Zero.Size = new System.Drawing.Size(74, 38);
            this.BTDEC2Zero.TabIndex = 2;
            this.BTDEC2Zero.Text = "Rate To Zero";
            this.BTDEC2Zero.Click += new System.EventHandler(this.BTDEC2Zero_Click);
            // 
            // BTRA2Zero
            // 
            this.BTRA2Zero.Location = new System.Drawing.Point(202, 252);
            this.BTRA2Zero.Name = "BTRA2Zero";
            this.BTRA2Zero.Size = new System.Drawing.Size(74, 38);
            this.BTRA2Zero.TabIndex = 3;
            this.BTRA2Zero.Text = "Rate To Zero";
            this.BTRA2Zero.Click += new System.EventHandler(this.BTRA2Zero_Click);
            // 
            // TBDecRate
            // 
            this.TBDecRate.Location = new System.Drawing.Point(3, 137);
            this.TBDecRate.Multiline = true;
            this.TBDecRate.Name = "TBDecRate";
            this.TBDecRate.Size = new System.Drawing.Size(90, 19);
            this.TBDecRate.TabIndex = 5;
            this.TBDecRate.Text = "Dec Rate";
            this.TBDecRate.TextChanged += new System.EventHandler(this.TBDecRate_TextChanged);
            this.TBDecRate.Leave += new System.EventHandler(this.TBDecRate_Leave);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(141, 95);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 27);
            this.label1.TabIndex = 6;
            this.label1.Text = "Declination";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(155, 221);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(154, 28);
            this.label2.TabIndex = 7;
            this.label2.Text = "Right Ascension";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(185, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(218, 32);
            this.label3.TabIndex = 8;
            this.label3.Text = "Offset Tracking Rates";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(181, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(199, 22);
            this.label4.TabIndex = 9;
            this.label4.Text = "(Arc Seconds Per Second)";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(181, 74);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(215, 18);
            this.label5.TabIndex = 10;
            this.label5.Text = "Works on Alt/Az scopes with RA/Dec too.";
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(413, 17);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(82, 38);
            this.button1.TabIndex = 11;
            this.button1.Text = "Dismiss";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // BTHelp
            // 
            this.BTHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTHelp.Location = new System.Drawing.Point(413, 60);
            this.BTHelp.Name = "BTHelp";
            this.BTHelp.Size = new System.Drawing.Size(82, 55);
            this.BTHelp.TabIndex = 63;
            this.BTHelp.Text = "HELP ME SPOCK!";
            this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
            // 
            // BTColors
            // 
            this.BTColors.Location = new System.Drawing.Point(426, 121);
            this.BTColors.Name = "BTColors";
            this.BTColors.Size = new System.Drawing.Size(47, 21);
            this.BTColors.TabIndex = 92;
            this.BTColors.Text = "Colors";
            this.BTColors.Click += new System.EventHandler(this.BTSetColors_Click);
            // 
            // TBRARate
            // 
            this.TBRARate.Location = new System.Drawing.Point(288, 265);
            this.TBRARate.Multiline = true;
            this.TBRARate.Name = "TBRARate";
            this.TBRARate.Size = new System.Drawing.Size(112, 21);
            this.TBRARate.TabIndex = 4;
            this.TBRARate.Text = "R/A Rate";
            this.TBRARate.TextChanged += new System.EventHandler(this.TBRARate_TextChanged);
            this.TBRARate.Leave += new System.EventHandler(this.TBRARate_Leave);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.LBPlanetoidRateRa);
            this.groupBox1.Controls.Add(this.LBPlanetoidRateDec);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.TBDriftDistRA);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.TBDriftTimeRA);
            this.groupBox1.Controls.Add(this.BTCalcRA);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.TBDriftDistDec);
            this.groupBox1.Controls.Add(this.TBRARate);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.TBDriftTimeDec);
            this.groupBox1.Controls.Add(this.BTCalcDec);
            this.groupBox1.Controls.Add(this.BTSaveRates);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.BTRA2Zero);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.TBarRARate);
            this.groupBox1.Location = new System.Drawing.Point(2, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(405, 365);
            this.groupBox1.TabIndex = 66;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "If you Don\'t use the \"DRAG\" mode";
            // 
            // LBPlanetoidRateRa
            // 
            this.LBPlanetoidRateRa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBPlanetoidRateRa.Location = new System.Drawing.Point(156, 334);
            this.LBPlanetoidRateRa.Name = "LBPlanetoidRateRa";
            this.LBPlanetoidRateRa.Size = new System.Drawing.Size(183, 17);
            this.LBPlanetoidRateRa.TabIndex = 135;
            this.LBPlanetoidRateRa.Text = "Planetoid Rate";
            // 
            // LBPlanetoidRateDec
            // 
            this.LBPlanetoidRateDec.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBPlanetoidRateDec.Location = new System.Drawing.Point(7, 235);
            this.LBPlanetoidRateDec.Name = "LBPlanetoidRateDec";
            this.LBPlanetoidRateDec.Size = new System.Drawing.Size(97, 51);
            this.LBPlanetoidRateDec.TabIndex = 134;
            this.LBPlanetoidRateDec.Text = "Planetoid Rate";
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(348, 210);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(51, 18);
            this.label12.TabIndex = 133;
            this.label12.Text = "Arc Secs";
            // 
            // TBDriftDistRA
            // 
            this.TBDriftDistRA.Location = new System.Drawing.Point(315, 209);
            this.TBDriftDistRA.Multiline = true;
            this.TBDriftDistRA.Name = "TBDriftDistRA";
            this.TBDriftDistRA.Size = new System.Drawing.Size(29, 19);
            this.TBDriftDistRA.TabIndex = 132;
            this.TBDriftDistRA.Text = "2";
            // 
            // label13
            // 
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new System.Drawing.Point(319, 190);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(81, 17);
            this.label13.TabIndex = 131;
            this.label13.Text = "Mins, Drifted";
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(319, 169);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(20, 17);
            this.label14.TabIndex = 128;
            this.label14.Text = "IN";
            // 
            // TBDriftTimeRA
            // 
            this.TBDriftTimeRA.Location = new System.Drawing.Point(344, 167);
            this.TBDriftTimeRA.Multiline = true;
            this.TBDriftTimeRA.Name = "TBDriftTimeRA";
            this.TBDriftTimeRA.Size = new System.Drawing.Size(56, 19);
            this.TBDriftTimeRA.TabIndex = 129;
            this.TBDriftTimeRA.Text = "10";
            // 
            // BTCalcRA
            // 
            this.BTCalcRA.Location = new System.Drawing.Point(317, 231);
            this.BTCalcRA.Name = "BTCalcRA";
            this.BTCalcRA.Size = new System.Drawing.Size(82, 21);
            this.BTCalcRA.TabIndex = 130;
            this.BTCalcRA.Text = "Calculate";
            this.BTCalcRA.Click += new System.EventHandler(this.BTCalcRA_Click);
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(38, 75);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(52, 17);
            this.label11.TabIndex = 127;
            this.label11.Text = "Arc Secs";
            // 
            // TBDriftDistDec
            // 
            this.TBDriftDistDec.Location = new System.Drawing.Point(5, 73);
            this.TBDriftDistDec.Multiline = true;
            this.TBDriftDistDec.Name = "TBDriftDistDec";
            this.TBDriftDistDec.Size = new System.Drawing.Size(28, 19);
            this.TBDriftDistDec.TabIndex = 126;
            this.TBDriftDistDec.Text = "2";
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(8, 54);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(82, 17);
            this.label10.TabIndex = 125;
            this.label10.Text = "Mins, Drifted";
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(8, 33);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(20, 17);
            this.label9.TabIndex = 124;
            this.label9.Text = "IN";
            // 
            // TBDriftTimeDec
            // 
            this.TBDriftTimeDec.Location = new System.Drawing.Point(33, 31);
            this.TBDriftTimeDec.Multiline = true;
            this.TBDriftTimeDec.Name = "TBDriftTimeDec";
            this.TBDriftTimeDec.Size = new System.Drawing.Size(57, 19);
            this.TBDriftTimeDec.TabIndex = 124;
            this.TBDriftTimeDec.Text = "10";
            // 
            // BTCalcDec
            // 
            this.BTCalcDec.Location = new System.Drawing.Point(7, 95);
            this.BTCalcDec.Name = "BTCalcDec";
            this.BTCalcDec.Size = new System.Drawing.Size(81, 21);
            this.BTCalcDec.TabIndex = 124;
            this.BTCalcDec.Text = "Calculate";
            this.BTCalcDec.Click += new System.EventHandler(this.BTCalcDec_Click);
            // 
            // BTSaveRates
            // 
            this.BTSaveRates.Location = new System.Drawing.Point(181, 179);
            this.BTSaveRates.Name = "BTSaveRates";
            this.BTSaveRates.Size = new System.Drawing.Size(94, 32);
            this.BTSaveRates.TabIndex = 124;
            this.BTSaveRates.Text = "Save Rates";
            this.BTSaveRates.Click += new System.EventHandler(this.BTSaveRates_Click);
            // 
            // LBScopeTime
            // 
            this.LBScopeTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBScopeTime.Location = new System.Drawing.Point(4, 381);
            this.LBScopeTime.Name = "LBScopeTime";
            this.LBScopeTime.Size = new System.Drawing.Size(485, 18);
            this.LBScopeTime.TabIndex = 134;
            this.LBScopeTime.Text = "Scope Time";
            // 
            // BTUpdateClockCal
            // 
            this.BTUpdateClockCal.Location = new System.Drawing.Point(413, 320);
            this.BTUpdateClockCal.Name = "BTUpdateClockCal";
            this.BTUpdateClockCal.Size = new System.Drawing.Size(74, 75);
            this.BTUpdateClockCal.TabIndex = 136;
            this.BTUpdateClockCal.Text = "Update Servo Clock Cal";
            this.BTUpdateClockCal.Click += new System.EventHandler(this.BTUpdateLST_Click);
            // 
            // TBClockCal
            // 
            this.TBClockCal.Location = new System.Drawing.Point(413, 294);
            this.TBClockCal.Multiline = true;
            this.TBClockCal.Name = "TBClockCal";
            this.TBClockCal.Size = new System.Drawing.Size(82, 20);
            this.TBClockCal.TabIndex = 135;
            this.TBClockCal.Text = "1.0";
            this.TBClockCal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(413, 255);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(81, 34);
            this.label6.TabIndex = 136;
            this.label6.Text = "Servo Clock Cal";
            this.label6.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // RateAdjust
            // 
            this.ClientSize = new System.Drawing.Size(499, 407);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.BTUpdateClockCal);
            this.Controls.Add(this.TBClockCal);
            this.Controls.Add(this.LBScopeTime);
            this.Controls.Add(this.TBDecRate);
            this.Controls.Add(this.BTColors);
            this.Controls.Add(this.BTHelp);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.BTDEC2Zero);
            this.Controls.Add(this.TBarDecRate);
            this.Controls.Add(this.groupBox1);
            this.Name = "RateAdjust";
            this.Text = "RateAdjust";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.RateAdjust_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.TBarRARate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TBarDecRate)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Called repeatedly from outside this form. Each call applies or removes red mode only on
        /// a state change, then refreshes the timing label and the planetoid rates, converted to
        /// arcsec/s and rounded to 5 places.
        /// </summary>
        internal void RateTimer()
        { 
            PCnt++;
            if (MyAllRed != TelCon.AllRed)
            {
                MyAllRed = TelCon.AllRed;
                if (TelCon.AllRed) AllRedC.MakeAllRed();
                else AllRedC.RestoreColors();
            }
            LBScopeTime.Text = "Diff between ComputerTime and ScopeTime=" + Math.Round(TelCon.TimeDiffBetweenScopeAndSent.TotalMilliseconds,1).ToString()
                + "," + Math.Round(TelCon.TimeDiffBetweenSentAndReceived.TotalMilliseconds,1).ToString()
                + "mS. mSOffset=" + TelCon.MillisecondsOffset.ToString();
            LBPlanetoidRateDec.Text = "Planetoid\nRate Dec=\n" + Math.Round(TelCon.PlanetoidRateDec / ARCSECS_TO_RADIANS, 5).ToString();
            LBPlanetoidRateRa.Text = "Planetoid Rate RA=" + Math.Round(TelCon.PlanetoidRateRA / ARCSECS_TO_RADIANS, 5).ToString();
            if (cs != null)
            {
                if (cs.Changed)
                {
                    // The flag is cleared before the colors are copied, so each change in the
                    // color window is applied once.
                    cs.Changed = false;
                    FGTextColor = cs.FGTextColor;    //use the ColorSelection temporary storage for color during initialization.
                    BGTextColor = cs.BGTextColor;
                    FGTextBoxColor = cs.FGTextBoxColor;
                    BGTextBoxColor = cs.BGTextBoxColor;
                    FGButtColor = cs.FGButtColor;
                    BGButtColor = cs.BGButtColor;
                    FGWinColor = cs.FGWinColor;
                    BGWinColor = cs.BGWinColor;
                    FGGroupBoxColor = cs.FGGroupBoxColor;
                    BGGroupBoxColor = cs.BGGroupBoxColor;
                    FGCheckBoxColor = cs.FGCheckBoxColor;
                    BGCheckBoxColor = cs.BGCheckBoxColor;
                    UpdateColors();
                }
            }
        }
        /// <summary>
        /// Slider value is thousandths of an arcsec/s: 250 becomes 0.25 arcsec/s, stored as 0.25 ×
        /// 4.848e-6 ≈ 1.212e-6 rad/s.
        /// </summary>
        private void TBarDecRate_Scroll(object sender, EventArgs e)
        {
            double d1 = (double)(TBarDecRate.Value) / 1000.0;
            TBDecRate.Text = d1.ToString();
            TelCon.DecRateAdder = d1 * ARCSECS_TO_RADIANS;
        }

        private void TBarRARate_Scroll(object sender, EventArgs e)
        {
            double d1=(double)(TBarRARate.Value)/1000.0;
            TBRARate.Text=d1.ToString();
            TelCon.RARateAdder=d1*ARCSECS_TO_RADIANS;
        }

        /// <summary>
        /// Zeroing Dec also clears TelCon's planetoid Dec rate, not only the offset rate.
        /// </summary>
        private void BTDEC2Zero_Click(object sender, EventArgs e)
        {
            TBarDecRate.Value = 0;
            TelCon.DecRateAdder = 0.0;
            TBDecRate.Text = "0";
            TelCon.PlanetoidRateDec = TelCon.PlanetoidRateDec = 0.0;

        }

        /// <summary>
        /// Zeroing RA also clears the planetoid RA rate along with the offset rate.
        /// </summary>
        private void BTRA2Zero_Click(object sender, EventArgs e)
        {
            TBarRARate.Value = 0;
            TelCon.PlanetoidRateRA = 0.0;
            TelCon.RARateAdder = 0.0;
            TBRARate.Text = "0";
        }

        /// <summary>
        /// Accepts only digits, '-' and '.', and returns false for an empty string. It does not
        /// check their order, so "-0.5" and "1-2" both pass and the actual parse is left to
        /// MyConvertToDouble; "+1", "1e3" or text with spaces are rejected.
        /// </summary>
        private bool StringIsNum(string s)
        {
            if (s.Length < 1) return false;
            for (int i = 0; i < s.Length; i++)
            {
                if (!IsNum(s[i])) return false;
            }
            return true;
        }
        /// <summary>
        /// '-' and '.' sort below '0', so they must be tested before the c &lt; '0' rejection.
        /// </summary>
        private bool IsNum(char c)
        {
            if (c > '9') return false;
            if (c == '-') return true;
            if (c == '.') return true;
            if (c < '0') return false;
            return true;
        }

        /// <summary>
        /// The box is multiline, so pressing Enter adds a second line. This joins the first two
        /// lines back into one and moves focus to the RA box, which fires TBDecRate_Leave to commit
        /// the value. Setting Text re-enters this handler, but the text then has one line, so it
        /// stops there.
        /// </summary>
        private void TBDecRate_TextChanged(object sender, EventArgs e)
        {
            if (TBDecRate.Lines.Length > 1)
            {
                string s = TBDecRate.Lines[0] + TBDecRate.Lines[1];
                TBDecRate.Lines[1] = "";
                TBDecRate.Text = s;
                TBRARate.Focus();
            }
        }

        /// <summary>
        /// Stores the typed rate only if every character passes StringIsNum and the value is within
        /// ±30000 arcsec/s. Otherwise the previous rate stays. In both cases the box is rewritten
        /// from TelCon, so rejected text is replaced by the stored rate. Example: typing 5 stores 5
        /// arcsec/s, the box shows 5, and the slider pins at 1000.
        /// </summary>
        private void TBDecRate_Leave(object sender, System.EventArgs e)
        {
            int i;
            if (StringIsNum(TBDecRate.Text))//see if a reasonable rate
            {
                double d = MyUtils.MyUtil.MyConvertToDouble(TBDecRate.Text);
                if (d >= -30000.0 && d <= 30000.0)
                {
                    TelCon.DecRateAdder = d * ARCSECS_TO_RADIANS;
                }
            }
            TBDecRate.Text = Convert.ToString(TelCon.DecRateAdder / ARCSECS_TO_RADIANS);
            i = (int)((TelCon.DecRateAdder / ARCSECS_TO_RADIANS) * 1000.0);
            if (i > 1000) i = 1000;
            if (i < -1000) i = -1000;
            TBarDecRate.Value = i;
        }

        /// <summary>
        /// Same Enter handling as the Dec box, sending focus to the Dec box so TBRARate_Leave
        /// commits.
        /// </summary>
        private void TBRARate_TextChanged(object sender, EventArgs e)
        {
            if (TBRARate.Lines.Length > 1)
            {
                string s = TBRARate.Lines[0] + TBRARate.Lines[1];
                TBRARate.Lines[1] = "";
                TBRARate.Text = s;
                TBDecRate.Focus();
            }
        }

        /// <summary>
        /// Same validation and redisplay as TBDecRate_Leave, applied to the RA rate.
        /// </summary>
        private void TBRARate_Leave(object sender, System.EventArgs e)
        {
            int i;
            if (StringIsNum(TBRARate.Text))//see if a reasonable rate
            {
                double d = MyUtils.MyUtil.MyConvertToDouble(TBRARate.Text);
                if (d >= -30000.0 && d <= 30000.0)
                {
                    TelCon.RARateAdder = d * ARCSECS_TO_RADIANS;
                }
            }
            TBRARate.Text = Convert.ToString(TelCon.RARateAdder / ARCSECS_TO_RADIANS);
            i = (int)((TelCon.RARateAdder / ARCSECS_TO_RADIANS) * 1000.0);
            if (i > 1000) i = 1000;
            if (i < -1000) i = -1000;
            TBarRARate.Value = i;
        }
        /// <summary>
        /// Close raises the Closing event, so RateAdjust_Closing also runs on this path.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The help window is shown only if DisplayHelp found a valid file at the help path.
        /// </summary>
        private void BTHelp_Click(object sender, EventArgs e)
        {
            DisplayHelp DH = new DisplayHelp(MyUtils.CNST.HelpFilePath+"HelpTrackingRates.rtf", "CymeRa Telescope Driver RATES Help...", TelCon.AllRed);
            if (DH.ValidFile) DH.Show();
        }

        private void BTSetColors_Click(object sender, EventArgs e)
        {
            // Opens the shared ColorSelection window; its edits reach this form through cs.Changed
            // in RateTimer.
            cs.Show();
        }

        private void BTSyncTimes_Click(object sender, EventArgs e)
        {

        }

        private void BTSaveServoCal_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Derives a correction from an observed drift: minutes are converted to seconds, the
        /// distance is in arcseconds, and the result is negated to oppose the drift. Example: 2
        /// arcsec in 10 min gives t = 600 s and r = 0.003333 arcsec/s, so the stored rate is
        /// -0.003333 (shown as -0.0033 and slider -3). Any exception ends the click without a
        /// message.
        /// </summary>
        private void BTCalcDec_Click(object sender, EventArgs e)
        {
            try
            {
                if (MyUtils.MyUtil.StringIsNum(TBDriftTimeDec.Text) && MyUtils.MyUtil.StringIsNum(TBDriftDistDec.Text))
                {
                    double t = 60.0*MyUtils.MyUtil.MyConvertToDouble(TBDriftTimeDec.Text);
                    double a = MyUtils.MyUtil.MyConvertToDouble(TBDriftDistDec.Text);
                    // A zero time would divide by zero, so the click does nothing.
                    if (t == 0) return;
                    double r = a / t;
                    // Drift rates beyond ±1000 arcsec/s are ignored without changing anything.
                    if (r < -1000.0 || r > 1000.0) return;

                    // If a Dec rate is already set, the user chooses whether to add the correction
                    // to it or replace it; with no existing rate it is simply set.
                    if (TelCon.DecRateAdder != 0)
                    {
                        if (MyUtils.MyUtil.YesNo("If this is a correction on a correction, select yes.", "Add to Existing Dec Rate?", (int)MessageBoxDefaultButton.Button1, TelCon.AllRed, false))
                            TelCon.DecRateAdder += r * (ARCSECS_TO_RADIANS*-1.0);
                        else TelCon.DecRateAdder = r * (ARCSECS_TO_RADIANS*-1.0);
                    }
                    else
                    {
                        TelCon.DecRateAdder = r * (ARCSECS_TO_RADIANS*-1.0);
                    }
                    TBDecRate.Text = Convert.ToString(System.Math.Round(TelCon.DecRateAdder / ARCSECS_TO_RADIANS, 4));
                    int i = (int)((TelCon.DecRateAdder / ARCSECS_TO_RADIANS) * 1000.0);
                    if (i > 1000) i = 1000;
                    if (i < -1000) i = -1000;
                    TBarDecRate.Value = i;

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same drift-to-rate calculation as BTCalcDec_Click, using the RA boxes and adding to or
        /// replacing RARateAdder.
        /// </summary>
        private void BTCalcRA_Click(object sender, EventArgs e)
        {

            try
            {
                if (MyUtils.MyUtil.StringIsNum(TBDriftTimeRA.Text) && MyUtils.MyUtil.StringIsNum(TBDriftDistRA.Text))
                {
                    double t = 60.0 * MyUtils.MyUtil.MyConvertToDouble(TBDriftTimeRA.Text);
                    double a = MyUtils.MyUtil.MyConvertToDouble(TBDriftDistRA.Text);
                    if (t == 0) return;
                    double r = a / t;
                    if (r < -1000.0 || r > 1000.0) return;

                    if (TelCon.RARateAdder != 0)
                    {
                        if (MyUtils.MyUtil.YesNo("If this is a correction on a correction, select yes.", "Add to Existing R/A Rate?", (int)MessageBoxDefaultButton.Button1, TelCon.AllRed, false))
                            TelCon.RARateAdder += r * (ARCSECS_TO_RADIANS*-1.0);
                        else TelCon.RARateAdder = r * (ARCSECS_TO_RADIANS*-1.0);
                    }
                    else
                    {
                        TelCon.RARateAdder = r * (ARCSECS_TO_RADIANS*-1.0);
                    }
                    TBRARate.Text = Convert.ToString(System.Math.Round(TelCon.RARateAdder / ARCSECS_TO_RADIANS, 4));
                    int i = (int)((TelCon.RARateAdder / ARCSECS_TO_RADIANS) * 1000.0);
                    if (i > 1000) i = 1000;
                    if (i < -1000) i = -1000;
                    TBarRARate.Value = i;
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Clears TelCon.RateWinUp so TelCon's RateWinUp flag shows this window is no longer open.
        /// </summary>
        private void RateAdjust_Closing(object sender, CancelEventArgs e)
        {
            TelCon.RateWinUp = false;
        }

        /// <summary>
        /// Saves both rates in arcseconds per second, converted back from radians, under fixed
        /// config keys.
        /// </summary>
        private void BTSaveRates_Click(object sender, EventArgs e)
        {
            cfg.WriteConfig("RightAscensionRate", TelCon.RARateAdder / ARCSECS_TO_RADIANS);
            cfg.WriteConfig("DeclinationRate", TelCon.DecRateAdder / ARCSECS_TO_RADIANS);
        }

        /// <summary>
        /// Accepts a calibration only from 0.9 to 1.1. Values outside that range, including
        /// negative or unparsable ones, restore the box to the current factor. Example: 1.05 is
        /// applied, while 1.2 or -1 revert.
        /// </summary>
        private void BTUpdateLST_Click(object sender, EventArgs e)
        {            
            double cal = MyUtils.MyUtil.GetDoubleFromString(TBClockCal.Text);
            if (System.Math.Abs(cal) > 1.1 || cal < 0.9)
            {
                TBClockCal.Text=TelCon.ServoCalibrationFactor.ToString();
            }
            else
            {
                TelCon.ServoCalibrationFactor = cal;
                TBClockCal.Text = TelCon.ServoCalibrationFactor.ToString();
            }

        }
    }
}
