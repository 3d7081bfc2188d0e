/*
 * Provides a window for driving a telescope focuser through the Taki object, and keeps up to five
 * named preset positions plus limits, reversal and jog distance in a per-focuser .cfg file. Every
 * motor action is a call to Tak.FocuserControl with one of the command codes below and a value.
 * The constructor builds the controls, picks and loads the settings file through InitFocuser, then
 * applies colours. From then on the owner is expected to call FocTimer repeatedly to refresh the
 * position, status and colours. Values travel from file to fields to controls through DisplayData,
 * and back from controls to fields (and on to Tak) through GetDataFromDooflatchees.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using MyUtils;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Ixrerel;

namespace Cymera
{
    /// <summary>
    /// The form holds no focuser state of its own beyond the presets; position, moving and handpad
    /// state all live on the Taki instance passed to the constructor.
    /// </summary>
    internal class FocuserControl : System.Windows.Forms.Form
    {
        /// <summary>
        /// Command codes passed as the first argument of Tak.FocuserControl; the second argument is
        /// ignored by the calls here that pass 0 (moves and stop).
        /// </summary>
        private const int FocFastOut = 1;
        private const int FocFastIn = 2;
        private const int FocSlowOut = 3;
        private const int FocSlowIn = 4;
        private const int FocTo = 7;
        private const int FocStop = 8;
        private const int FocSetLoc = 9;
        private const int FocInVal = 10;
        private const int FocOutVal = 11;
        private const int FocRevVal = 12;

        private Label label7;
        private Button BTHide;
        private Label label1;
        internal TextBox tbFocusPosition;
        private Button btBadComm;
        private Button btInFast;
        private Button btOutFast;
        private Button btInSlow;
        private Button btOutSlow;
        private Button btInCreep;
        private Button btStop;
        private Button btOutCreep;
        private Button btInitializeAt1;
        private Button btInitializeAt2;
        private Button btSave;
        private Button btInitializeAt3;
        private Button btInitializeAt4;
        private Button btInitializeAt5;
        private Label label2;
        private Button btSetpoint1;
        private Button btSetpoint2;
        private Button btSetpoint3;
        private Button btSetpoint4;
        private Button btSetpoint5;
        private NumericUpDown udSetpoint1;
        private NumericUpDown udSetpoint2;
        private NumericUpDown udSetpoint3;
        private NumericUpDown udSetpoint4;
        private NumericUpDown udSetpoint5;
        private NumericUpDown udOutLimit;
        private NumericUpDown udInLimit;
        private Label btOutLimit;
        private Label btInLimit;
        private ComboBox InitSelector;
        private Label label3;
        private Label label4;
        private Label label5;
        private Button JogIn;
        private Button JogOut;
        private NumericUpDown udJogAmount;
        private Label label6;
        private Label label9;
        private Button BTHelp;
        private Button BTSetColors;
        private Button BTFocuser1;
        private Button BTFocuser2;
        private NumericUpDown udReversalAmount;
        /// <summary>
        /// Set true in the constructor and cleared when the window is hidden or closing, so the
        /// owner can tell the form is still in use.
        /// </summary>
        internal bool NotDone;
        private Taki Tak;
        /// <summary>
        /// Settings file path for the focuser currently selected; InitFocuser sets it before any
        /// load or save.
        /// </summary>
        private string TFileName;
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
        /// Last AllRed state applied by FocTimer, so the red scheme is only switched on a change
        /// rather than on every tick.
        /// </summary>
        private bool MyAllRed = false;
        /// <summary>
        /// Working copies of the preset values; they can lag behind the number boxes until
        /// GetDataFromDooflatchees copies the boxes back.
        /// </summary>
        private double Setpoint1 = 0;
        private double Setpoint2 = 0;
        private double Setpoint3 = 0;
        private double Setpoint4 = 0;
        private double Setpoint5 = 0;
        private double OutLimit = 0;
        private double InLimit = 0;
        private double Reversal = 0;
        private double JogAmount = 0;

        //Just some simple display routines here
        //one for the display
        private void DisplayData()
        {
            // Preset names live on the setpoint buttons while the form is open, which is why
            // GetDataFromDooflatchees reads them back from the button text.
            btSetpoint1.Text = Name1;
            btSetpoint2.Text = Name2;
            btSetpoint3.Text = Name3;
            btSetpoint4.Text = Name4;
            btSetpoint5.Text = Name5;
            // The number boxes are built with a range of -10 to 10, so a value outside that range
            // coming from the file makes these assignments throw.
            udSetpoint1.Value = Convert.ToDecimal(Setpoint1);
            udSetpoint2.Value = Convert.ToDecimal(Setpoint2);
            udSetpoint3.Value = Convert.ToDecimal(Setpoint3);
            udSetpoint4.Value = Convert.ToDecimal(Setpoint4);
            udSetpoint5.Value = Convert.ToDecimal(Setpoint5);
            udOutLimit.Value = Convert.ToDecimal(OutLimit);
            udInLimit.Value = Convert.ToDecimal(InLimit);
            udReversalAmount.Value = Convert.ToDecimal(Reversal);

            udJogAmount.Value = Convert.ToDecimal(JogAmount);

            //first will be code= 0, display "Zero It"
            InitSelector.Items.Clear();
            // Index 0 is "Zero It" and indexes 1 to 5 match Setpoint1 to Setpoint5;
            // InitSelector_SelectedIndexChanged relies on this order.
            InitSelector.Items.Add("Zero It");
            InitSelector.Items.Add(Name1);
            InitSelector.Items.Add(Name2);
            InitSelector.Items.Add(Name3);
            InitSelector.Items.Add(Name4);
            InitSelector.Items.Add(Name5);
        }

        //one for the Get
        private void GetDataFromDooflatchees()
        {
            // Copies every on-screen value into the fields so a move or save uses what is shown,
            // not what was last loaded.
            Name1 = btSetpoint1.Text;
            Name2 = btSetpoint2.Text;
            Name3 = btSetpoint3.Text;
            Name4 = btSetpoint4.Text;
            Name5 = btSetpoint5.Text;
            Setpoint1 = Convert.ToDouble(udSetpoint1.Value);
            Setpoint2 = Convert.ToDouble(udSetpoint2.Value);
            Setpoint3 = Convert.ToDouble(udSetpoint3.Value);
            Setpoint4 = Convert.ToDouble(udSetpoint4.Value);
            Setpoint5 = Convert.ToDouble(udSetpoint5.Value);

            OutLimit = Convert.ToDouble(udOutLimit.Value);
            InLimit = Convert.ToDouble(udInLimit.Value);
            Reversal = Convert.ToDouble(udReversalAmount.Value);

            JogAmount = Convert.ToDouble(udJogAmount.Value);
            // Reversal and both limits are pushed to the focuser here as well as in FocTimer, so
            // they take effect before a move is sent.
            Tak.FocuserControl(FocRevVal, Reversal);
            Tak.FocuserControl(FocOutVal, OutLimit);
            Tak.FocuserControl(FocInVal, InLimit);

        }

        //Just here if need more stuff when first instantiated
        private void InitFocuser()
        {
            // Runs at construction and again after switching focusers; it refreshes buttons and
            // title, selects the matching file, and overwrites all fields and controls from that
            // file.
            DoFocusers();
            if (Tak.scFocuser2) TFileName = CNST.HomeDir + "Focuser2.cfg";
            else TFileName = CNST.HomeDir + "Focuser.cfg";
            // A missing file gets defaults first, so LoadSetpoints always has keys to read.
            if (!File.Exists(TFileName)) CreateNewFocusFile();
            LoadSetpoints();

            DisplayData();
        }

        private void DoFocusers()
        {
            // With two focusers available, only the button for the focuser not in use is enabled,
            // and both are disabled while the focuser is moving, so the selection cannot change
            // mid-move.
            if (Tak.CanUse2Focusers)
            {
                BTFocuser1.Enabled = Tak.scFocuser2;
                BTFocuser2.Enabled = !Tak.scFocuser2;
                if (Tak.scFocuser2) this.Text = "Foc II  II  II  II";
                else this.Text = "Foc  I   I   I   I";
                if (!Tak.scFocStopped)
                {
                    BTFocuser1.Enabled = false;
                    BTFocuser2.Enabled = false;
                }

            }
            else
            {
                BTFocuser1.Enabled = false;
                BTFocuser2.Enabled = false;
                this.Text = "Focuser I";
            }

        }

        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Colour chooser for this window; FocTimer polls its Changed flag to pick up new colours.
        /// </summary>
        private ColorSelection cs = null;
        private AllRedStuff AllRedC = new AllRedStuff();
        private string Name1 = "Eyepiece1";//max length will vary, 16 seems to fit
        private string Name2 = "Eyepiece2";//max length will vary, 16 seems to fit
        private string Name3 = "Eyepiece3";//max length will vary, 16 seems to fit
        private string Name4 = "Eyepiece4";//max length will vary, 16 seems to fit
        private string Name5 = "Eyepiece5";//max length will vary, 16 seems to fit
        /// <summary>
        /// Last position string written to the text box; FocTimer compares against it so the box is
        /// only rewritten when the shown value really changes.
        /// </summary>
        private string tbFocusPositionCopy = "";

        internal FocuserControl(Taki T)
        {
            // Controls must exist before InitFocuser, because it writes into them through
            // DoFocusers and DisplayData.
            InitializeComponent();
            Tak = T;
            NotDone = true;
            InitFocuser();
            this.Focus();
            cs = new ColorSelection("Focuser");
            SetupAllRed();
            FGTextColor = cs.FGTextColor;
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
            // Starts red if the rest of the program already is; FocTimer handles later switches.
            if (Tak.AllRed) { AllRedC.MakeAllRed(); }

        }

        private void UpdateColors()
        {
            // Sets general colours, then passes one control of each kind with that kind's colours.
            AllRedC.SetAllColors(BGTextColor, FGTextColor);
            AllRedC.SetTypeColors(BTSetColors, BGButtColor, FGButtColor);
            AllRedC.SetTypeColors(tbFocusPosition, BGCheckBoxColor, FGCheckBoxColor);
            AllRedC.SetTypeColors(this, BGWinColor, FGWinColor);
            AllRedC.SetTypeColors(udSetpoint1, BGTextBoxColor, FGTextBoxColor);
        }

        private void SetupAllRed()
        {
            // Clears first so repeated calls do not register controls twice.
            AllRedC.ClearObjects();
            AllRedC.AddObject(this);
            AllRedC.AddObject(BTSetColors);
            AllRedC.AddObject(label7);
            AllRedC.AddObject(BTHide);
            AllRedC.AddObject(label1);
            AllRedC.AddObject(tbFocusPosition);
            AllRedC.AddObject(btBadComm);
            AllRedC.AddObject(btInFast);
            AllRedC.AddObject(btOutFast);
            AllRedC.AddObject(btInSlow);
            AllRedC.AddObject(btOutSlow);
            AllRedC.AddObject(btInCreep);
            AllRedC.AddObject(btStop);
            AllRedC.AddObject(btOutCreep);
            AllRedC.AddObject(btInitializeAt1);
            AllRedC.AddObject(btInitializeAt2);
            AllRedC.AddObject(btSave);
            AllRedC.AddObject(btInitializeAt3);
            AllRedC.AddObject(btInitializeAt4);
            AllRedC.AddObject(btInitializeAt5);
            AllRedC.AddObject(label2);
            AllRedC.AddObject(btSetpoint1);
            AllRedC.AddObject(btSetpoint2);
            AllRedC.AddObject(btSetpoint3);
            AllRedC.AddObject(btSetpoint4);
            AllRedC.AddObject(btSetpoint5);
            AllRedC.AddObject(udSetpoint1);
            AllRedC.AddObject(udSetpoint2);
            AllRedC.AddObject(udSetpoint3);
            AllRedC.AddObject(udSetpoint4);
            AllRedC.AddObject(udSetpoint5);
            AllRedC.AddObject(udOutLimit);
            AllRedC.AddObject(udInLimit);
            AllRedC.AddObject(btOutLimit);
            AllRedC.AddObject(btInLimit);
            AllRedC.AddObject(InitSelector);
            AllRedC.AddObject(label3);
            AllRedC.AddObject(label4);
            AllRedC.AddObject(label5);
            AllRedC.AddObject(JogIn);
            AllRedC.AddObject(JogOut);
            AllRedC.AddObject(udJogAmount);
            AllRedC.AddObject(label6);
            AllRedC.AddObject(label9);
            AllRedC.AddObject(BTHelp);
            AllRedC.AddObject(BTFocuser1);
            AllRedC.AddObject(BTFocuser2);
            AllRedC.AddObject(udReversalAmount);
        }


        private void LoadSetpoints()
        {
            double temp;
            // Setpoint lines hold "key=name=value", so the number is read as the second value
            // after the key, while the limits, reversal and jog lines hold a single value.
            temp = MyUtil.Get2ndDoubleFromFile("Setpoint3=", TFileName);
            Setpoint3 = temp;
            temp = MyUtil.Get2ndDoubleFromFile("Setpoint1=", TFileName);
            Setpoint1 = temp;

            temp = MyUtil.Get2ndDoubleFromFile("Setpoint2=", TFileName);
            Setpoint2 = temp;

            temp = MyUtil.Get2ndDoubleFromFile("Setpoint3=", TFileName);
            Setpoint3 = temp;

            temp = MyUtil.Get2ndDoubleFromFile("Setpoint4=", TFileName);
            Setpoint4 = temp;

            temp = MyUtil.Get2ndDoubleFromFile("Setpoint5=", TFileName);
            Setpoint5 = temp;

            temp = MyUtil.GetDoubleFromFile("OutLimit=", TFileName);
            OutLimit = temp;

            temp = MyUtil.GetDoubleFromFile("InLimit=", TFileName);
            InLimit = temp;

            temp = MyUtil.GetDoubleFromFile("Reversal=", TFileName);
            Reversal = temp;

            temp = MyUtil.GetDoubleFromFile("JogAmount=", TFileName);
            JogAmount = temp;

            // Names are read with the key and no trailing '=', from the same setpoint lines that
            // hold the numbers.
            Name1 = MyUtil.GetStringFromFile("Setpoint1", TFileName);
            Name2 = MyUtil.GetStringFromFile("Setpoint2", TFileName);
            Name3 = MyUtil.GetStringFromFile("Setpoint3", TFileName);
            Name4 = MyUtil.GetStringFromFile("Setpoint4", TFileName);
            Name5 = MyUtil.GetStringFromFile("Setpoint5", TFileName);
        }



        private void CreateNewFocusFile()
        {
            // Writes defaults in the same layout SaveFocusFile uses, each preset named after its
            // own key with value 0.0; the limits are ±9.9, within the ±10 range of the number
            // boxes.
            StreamWriter FocusWriter = File.CreateText(TFileName);
            FocusWriter.WriteLine("Setpoint1=Setpoint1=0.0");
            FocusWriter.WriteLine("Setpoint2=Setpoint2=0.0");
            FocusWriter.WriteLine("Setpoint3=Setpoint3=0.0");
            FocusWriter.WriteLine("Setpoint4=Setpoint4=0.0");
            FocusWriter.WriteLine("Setpoint5=Setpoint5=0.0");
            FocusWriter.WriteLine("OutLimit=9.9");
            FocusWriter.WriteLine("InLimit=-9.9");
            FocusWriter.WriteLine("Reversal=0.1");
            FocusWriter.WriteLine("JogAmount=0.01");
            FocusWriter.Close();

        }
        private void SaveFocusFile()
        {
            // Reads the controls first so the file matches the screen; File.CreateText replaces
            // any earlier file completely.
            GetDataFromDooflatchees();
            StreamWriter FocusWriter = File.CreateText(TFileName);
            // '=' separates fields on each line, so any '=' inside a name is written as '~' to
            // keep the line splitting into key, name and value.
            string TheName = Name1.Replace("=", "~");
            FocusWriter.WriteLine("Setpoint1=" + TheName + "=" + Setpoint1.ToString());
            FocusWriter.WriteLine("Setpoint2=" + Name2.Replace("=", "~") + "=" + Setpoint2.ToString());
            FocusWriter.WriteLine("Setpoint3=" + Name3.Replace("=", "~") + "=" + Setpoint3.ToString());
            FocusWriter.WriteLine("Setpoint4=" + Name4.Replace("=", "~") + "=" + Setpoint4.ToString());
            FocusWriter.WriteLine("Setpoint5=" + Name5.Replace("=", "~") + "=" + Setpoint5.ToString());
            FocusWriter.WriteLine("OutLimit=" + OutLimit.ToString());
            FocusWriter.WriteLine("InLimit=" + InLimit.ToString());
            FocusWriter.WriteLine("Reversal=" + Reversal.ToString());
            FocusWriter.WriteLine("JogAmount=" + JogAmount.ToString());
            FocusWriter.Close();

        }

        /// <summary>
        /// Standard designer disposal of the component container before the base form.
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FocuserControl));
            this.label7 = new System.Windows.Forms.Label();
            this.btSetpoint1 = new System.Windows.Forms.Button();
            this.tbFocusPosition = new System.Windows.Forms.TextBox();
            this.BTHide = new System.Windows.Forms.Button();
            this.btBadComm = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btInFast = new System.Windows.Forms.Button();
            this.btOutFast = new System.Windows.Forms.Button();
            this.btInSlow = new System.Windows.Forms.Button();
            this.btOutSlow = new System.Windows.Forms.Button();
            this.btInCreep = new System.Windows.Forms.Button();
            this.btStop = new System.Windows.Forms.Button();
            this.btOutCreep = new System.Windows.Forms.Button();
            this.udSetpoint1 = new System.Windows.Forms.NumericUpDown();
            this.udInLimit = new System.Windows.Forms.NumericUpDown();
            this.udOutLimit = new System.Windows.Forms.NumericUpDown();
            this.btSetpoint2 = new System.Windows.Forms.Button();
            this.btInitializeAt1 = new System.Windows.Forms.Button();
            this.btInitializeAt2 = new System.Windows.Forms.Button();
            this.udSetpoint2 = new System.Windows.Forms.NumericUpDown();
            this.btInitializeAt3 = new System.Windows.Forms.Button();
            this.udSetpoint3 = new System.Windows.Forms.NumericUpDown();
            this.btSetpoint3 = new System.Windows.Forms.Button();
            this.btInitializeAt4 = new System.Windows.Forms.Button();
            this.udSetpoint4 = new System.Windows.Forms.NumericUpDown();
            this.btSetpoint4 = new System.Windows.Forms.Button();
            this.btInitializeAt5 = new System.Windows.Forms.Button();
            this.udSetpoint5 = new System.Windows.Forms.NumericUpDown();
            this.btSetpoint5 = new System.Windows.Forms.Button();
            this.btSave = new System.Windows.Forms.Button();
            this.udReversalAmount = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.btOutLimit = new System.Windows.Forms.Label();
            this.btInLimit = new System.Windows.Forms.Label();
            this.InitSelector = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.JogIn = new System.Windows.Forms.Button();
            this.JogOut = new System.Windows.Forms.Button();
            this.udJogAmount = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.BTHelp = new System.Windows.Forms.Button();
            this.BTSetColors = new System.Windows.Forms.Button();
            this.BTFocuser1 = new System.Windows.Forms.Button();
            this.BTFocuser2 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.udSetpoint1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udInLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOutLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSetpoint2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSetpoint3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSetpoint4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSetpoint5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udReversalAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udJogAmount)).BeginInit();
            this.SuspendLayout();
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(67, 59);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 20);
            this.label7.TabIndex = 52;
            this.label7.Text = "---Slow--";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btSetpoint1
            // 
            this.btSetpoint1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btSetpoint1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetpoint1.Location = new System.Drawing.Point(7, 211);
            this.btSetpoint1.Name = "btSetpoint1";
            this.btSetpoint1.Size = new System.Drawing.Size(86, 24);
            this.btSetpoint1.TabIndex = 51;
            this.btSetpoint1.Text = "Setpoint1:";
            this.btSetpoint1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetpoint1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btSetpoint1_MouseUp);
            // 
            // tbFocusPosition
            // 
            this.tbFocusPosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbFocusPosition.Location = new System.Drawing.Point(13, 7);
            this.tbFocusPosition.Name = "tbFocusPosition";
            this.tbFocusPosition.Size = new System.Drawing.Size(80, 23);
            this.tbFocusPosition.TabIndex = 49;
            this.tbFocusPosition.Text = "Position";
            // 
            // BTHide
            // 
            this.BTHide.Location = new System.Drawing.Point(7, 461);
            this.BTHide.Name = "BTHide";
            this.BTHide.Size = new System.Drawing.Size(53, 31);
            this.BTHide.TabIndex = 45;
            this.BTHide.Text = "Hide Window";
            this.BTHide.Click += new System.EventHandler(this.BTHide_Click);
            // 
            // btBadComm
            // 
            this.btBadComm.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btBadComm.Location = new System.Drawing.Point(107, 7);
            this.btBadComm.Name = "btBadComm";
            this.btBadComm.Size = new System.Drawing.Size(60, 20);
            this.btBadComm.TabIndex = 44;
            this.btBadComm.Text = "Bad Comm";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(67, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 20);
            this.label1.TabIndex = 39;
            this.label1.Text = "--Fast--";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btInFast
            // 
            this.btInFast.Location = new System.Drawing.Point(20, 35);
            this.btInFast.Name = "btInFast";
            this.btInFast.Size = new System.Drawing.Size(47, 20);
            this.btInFast.TabIndex = 38;
            this.btInFast.Text = "IN";
            this.btInFast.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btInFast_MouseDown);
            this.btInFast.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btInFast_MouseUp);
            // 
            // btOutFast
            // 
            this.btOutFast.Location = new System.Drawing.Point(127, 35);
            this.btOutFast.Name = "btOutFast";
            this.btOutFast.Size = new System.Drawing.Size(46, 20);
            this.btOutFast.TabIndex = 37;
            this.btOutFast.Text = "OUT";
            this.btOutFast.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btOutFast_MouseDown);
            this.btOutFast.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btOutFast_MouseUp);
            // 
            // btInSlow
            // 
            this.btInSlow.Location = new System.Drawing.Point(20, 59);
            this.btInSlow.Name = "btInSlow";
            this.btInSlow.Size = new System.Drawing.Size(47, 20);
            this.btInSlow.TabIndex = 35;
            this.btInSlow.Text = "IN";
            this.btInSlow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btInSlow_MouseDown);
            this.btInSlow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btInSlow_MouseUp);
            // 
            // btOutSlow
            // 
            this.btOutSlow.Location = new System.Drawing.Point(127, 59);
            this.btOutSlow.Name = "btOutSlow";
            this.btOutSlow.Size = new System.Drawing.Size(46, 20);
            this.btOutSlow.TabIndex = 34;
            this.btOutSlow.Text = "OUT";
            this.btOutSlow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btOutSlow_MouseDown);
            this.btOutSlow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btOutSlow_MouseUp);
            // 
            // btInCreep
            // 
            this.btInCreep.Location = new System.Drawing.Point(20, 87);
            this.btInCreep.Name = "btInCreep";
            this.btInCreep.Size = new System.Drawing.Size(47, 20);
            this.btInCreep.TabIndex = 33;
            this.btInCreep.Text = "Slow";
            this.btInCreep.Click += new System.EventHandler(this.btInCreep_Click);
            // 
            // btStop
            // 
            this.btStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btStop.Location = new System.Drawing.Point(13, 166);
            this.btStop.Name = "btStop";
            this.btStop.Size = new System.Drawing.Size(60, 42);
            this.btStop.TabIndex = 31;
            this.btStop.Text = "Stop";
            this.btStop.Click += new System.EventHandler(this.BTStop_Click);
            // 
            // btOutCreep
            // 
            this.btOutCreep.Location = new System.Drawing.Point(127, 87);
            this.btOutCreep.Name = "btOutCreep";
            this.btOutCreep.Size = new System.Drawing.Size(46, 20);
            this.btOutCreep.TabIndex = 29;
            this.btOutCreep.Text = "Fast";
            this.btOutCreep.Click += new System.EventHandler(this.btOutCreep_Click);
            // 
            // udSetpoint1
            // 
            this.udSetpoint1.DecimalPlaces = 4;
            this.udSetpoint1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udSetpoint1.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udSetpoint1.Location = new System.Drawing.Point(100, 211);
            this.udSetpoint1.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udSetpoint1.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.udSetpoint1.Name = "udSetpoint1";
            this.udSetpoint1.Size = new System.Drawing.Size(67, 23);
            this.udSetpoint1.TabIndex = 56;
            this.udSetpoint1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // udInLimit
            // 
            this.udInLimit.DecimalPlaces = 3;
            this.udInLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udInLimit.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.udInLimit.Location = new System.Drawing.Point(100, 378);
            this.udInLimit.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udInLimit.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.udInLimit.Name = "udInLimit";
            this.udInLimit.Size = new System.Drawing.Size(67, 23);
            this.udInLimit.TabIndex = 58;
            this.udInLimit.Tag = "Out Limit";
            this.udInLimit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // udOutLimit
            // 
            this.udOutLimit.DecimalPlaces = 3;
            this.udOutLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udOutLimit.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.udOutLimit.Location = new System.Drawing.Point(100, 350);
            this.udOutLimit.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udOutLimit.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.udOutLimit.Name = "udOutLimit";
            this.udOutLimit.Size = new System.Drawing.Size(67, 23);
            this.udOutLimit.TabIndex = 60;
            this.udOutLimit.Tag = "In Limit";
            this.udOutLimit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btSetpoint2
            // 
            this.btSetpoint2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btSetpoint2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetpoint2.Location = new System.Drawing.Point(7, 239);
            this.btSetpoint2.Name = "btSetpoint2";
            this.btSetpoint2.Size = new System.Drawing.Size(86, 24);
            this.btSetpoint2.TabIndex = 61;
            this.btSetpoint2.Text = "Setpoint2:";
            this.btSetpoint2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetpoint2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btSetpoint2_MouseUp);
            // 
            // btInitializeAt1
            // 
            this.btInitializeAt1.Location = new System.Drawing.Point(173, 211);
            this.btInitializeAt1.Name = "btInitializeAt1";
            this.btInitializeAt1.Size = new System.Drawing.Size(17, 24);
            this.btInitializeAt1.TabIndex = 62;
            this.btInitializeAt1.Text = "M";
            this.btInitializeAt1.Click += new System.EventHandler(this.btInitializeAt1_Click);
            // 
            // btInitializeAt2
            // 
            this.btInitializeAt2.Location = new System.Drawing.Point(173, 239);
            this.btInitializeAt2.Name = "btInitializeAt2";
            this.btInitializeAt2.Size = new System.Drawing.Size(17, 24);
            this.btInitializeAt2.TabIndex = 64;
            this.btInitializeAt2.Text = "M";
            this.btInitializeAt2.Click += new System.EventHandler(this.btInitializeAt2_Click);
            // 
            // udSetpoint2
            // 
            this.udSetpoint2.DecimalPlaces = 4;
            this.udSetpoint2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udSetpoint2.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udSetpoint2.Location = new System.Drawing.Point(100, 239);
            this.udSetpoint2.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udSetpoint2.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.udSetpoint2.Name = "udSetpoint2";
            this.udSetpoint2.Size = new System.Drawing.Size(67, 23);
            this.udSetpoint2.TabIndex = 63;
            this.udSetpoint2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btInitializeAt3
            // 
            this.btInitializeAt3.Location = new System.Drawing.Point(173, 267);
            this.btInitializeAt3.Name = "btInitializeAt3";
            this.btInitializeAt3.Size = new System.Drawing.Size(17, 23);
            this.btInitializeAt3.TabIndex = 67;
            this.btInitializeAt3.Text = "M";
            this.btInitializeAt3.Click += new System.EventHandler(this.btInitializeAt3_Click);
            // 
            // udSetpoint3
            // 
            this.udSetpoint3.DecimalPlaces = 4;
            this.udSetpoint3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udSetpoint3.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udSetpoint3.Location = new System.Drawing.Point(100, 267);
            this.udSetpoint3.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udSetpoint3.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.udSetpoint3.Name = "udSetpoint3";
            this.udSetpoint3.Size = new System.Drawing.Size(67, 23);
            this.udSetpoint3.TabIndex = 66;
            this.udSetpoint3.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btSetpoint3
            // 
            this.btSetpoint3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btSetpoint3.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetpoint3.Location = new System.Drawing.Point(7, 267);
            this.btSetpoint3.Name = "btSetpoint3";
            this.btSetpoint3.Size = new System.Drawing.Size(86, 23);
            this.btSetpoint3.TabIndex = 65;
            this.btSetpoint3.Text = "Setpoint3:";
            this.btSetpoint3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetpoint3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btSetpoint3_MouseUp);
            // 
            // btInitializeAt4
            // 
            this.btInitializeAt4.Location = new System.Drawing.Point(173, 295);
            this.btInitializeAt4.Name = "btInitializeAt4";
            this.btInitializeAt4.Size = new System.Drawing.Size(17, 23);
            this.btInitializeAt4.TabIndex = 70;
            this.btInitializeAt4.Text = "M";
            this.btInitializeAt4.Click += new System.EventHandler(this.btInitializeAt4_Click);
            // 
            // udSetpoint4
            // 
            this.udSetpoint4.DecimalPlaces = 4;
            this.udSetpoint4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udSetpoint4.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udSetpoint4.Location = new System.Drawing.Point(100, 295);
            this.udSetpoint4.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udSetpoint4.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.udSetpoint4.Name = "udSetpoint4";
            this.udSetpoint4.Size = new System.Drawing.Size(67, 23);
            this.udSetpoint4.TabIndex = 69;
            this.udSetpoint4.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btSetpoint4
            // 
            this.btSetpoint4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btSetpoint4.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetpoint4.Location = new System.Drawing.Point(7, 295);
            this.btSetpoint4.Name = "btSetpoint4";
            this.btSetpoint4.Size = new System.Drawing.Size(86, 23);
            this.btSetpoint4.TabIndex = 68;
            this.btSetpoint4.Text = "Setpoint4:";
            this.btSetpoint4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetpoint4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btSetpoint4_MouseUp);
            // 
            // btInitializeAt5
            // 
            this.btInitializeAt5.Location = new System.Drawing.Point(173, 322);
            this.btInitializeAt5.Name = "btInitializeAt5";
            this.btInitializeAt5.Size = new System.Drawing.Size(17, 24);
            this.btInitializeAt5.TabIndex = 73;
            this.btInitializeAt5.Text = "M";
            this.btInitializeAt5.Click += new System.EventHandler(this.btInitializeAt5_Click);
            // 
            // udSetpoint5
            // 
            this.udSetpoint5.DecimalPlaces = 4;
            this.udSetpoint5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udSetpoint5.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udSetpoint5.Location = new System.Drawing.Point(100, 322);
            this.udSetpoint5.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udSetpoint5.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.udSetpoint5.Name = "udSetpoint5";
            this.udSetpoint5.Size = new System.Drawing.Size(67, 23);
            this.udSetpoint5.TabIndex = 72;
            this.udSetpoint5.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btSetpoint5
            // 
            this.btSetpoint5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btSetpoint5.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetpoint5.Location = new System.Drawing.Point(7, 322);
            this.btSetpoint5.Name = "btSetpoint5";
            this.btSetpoint5.Size = new System.Drawing.Size(86, 24);
            this.btSetpoint5.TabIndex = 71;
            this.btSetpoint5.Text = "Setpoint5:";
            this.btSetpoint5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btSetpoint5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btSetpoint5_MouseUp);
            // 
            // btSave
            // 
            this.btSave.Location = new System.Drawing.Point(63, 461);
            this.btSave.Name = "btSave";
            this.btSave.Size = new System.Drawing.Size(50, 31);
            this.btSave.TabIndex = 74;
            this.btSave.Text = "Save Presets";
            this.btSave.Click += new System.EventHandler(this.btSave_Click);
            // 
            // udReversalAmount
            // 
            this.udReversalAmount.DecimalPlaces = 3;
            this.udReversalAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udReversalAmount.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.udReversalAmount.Location = new System.Drawing.Point(113, 406);
            this.udReversalAmount.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udReversalAmount.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.udReversalAmount.Name = "udReversalAmount";
            this.udReversalAmount.Size = new System.Drawing.Size(60, 23);
            this.udReversalAmount.TabIndex = 76;
            this.udReversalAmount.Tag = "Out Limit";
            this.udReversalAmount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(7, 406);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.TabIndex = 77;
            this.label2.Text = "Reversal Amt";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btOutLimit
            // 
            this.btOutLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btOutLimit.Location = new System.Drawing.Point(20, 350);
            this.btOutLimit.Name = "btOutLimit";
            this.btOutLimit.Size = new System.Drawing.Size(73, 20);
            this.btOutLimit.TabIndex = 78;
            this.btOutLimit.Text = "Out Limit";
            this.btOutLimit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btInLimit
            // 
            this.btInLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btInLimit.Location = new System.Drawing.Point(20, 378);
            this.btInLimit.Name = "btInLimit";
            this.btInLimit.Size = new System.Drawing.Size(73, 20);
            this.btInLimit.TabIndex = 79;
            this.btInLimit.Text = "In Limit";
            this.btInLimit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // InitSelector
            // 
            this.InitSelector.Location = new System.Drawing.Point(80, 187);
            this.InitSelector.MaxDropDownItems = 6;
            this.InitSelector.Name = "InitSelector";
            this.InitSelector.Size = new System.Drawing.Size(100, 21);
            this.InitSelector.TabIndex = 80;
            this.InitSelector.Text = "Zero It";
            this.InitSelector.SelectedIndexChanged += new System.EventHandler(this.InitSelector_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(87, 166);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 20);
            this.label3.TabIndex = 81;
            this.label3.Text = "Init Focuser To:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(67, 114);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 20);
            this.label4.TabIndex = 84;
            this.label4.Text = "---JOG---";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // JogIn
            // 
            this.JogIn.Location = new System.Drawing.Point(20, 114);
            this.JogIn.Name = "JogIn";
            this.JogIn.Size = new System.Drawing.Size(47, 20);
            this.JogIn.TabIndex = 83;
            this.JogIn.Text = "IN";
            this.JogIn.Click += new System.EventHandler(this.JogIn_Click);
            // 
            // JogOut
            // 
            this.JogOut.Location = new System.Drawing.Point(127, 114);
            this.JogOut.Name = "JogOut";
            this.JogOut.Size = new System.Drawing.Size(46, 20);
            this.JogOut.TabIndex = 82;
            this.JogOut.Text = "OUT";
            this.JogOut.Click += new System.EventHandler(this.JogOut_Click);
            // 
            // udJogAmount
            // 
            this.udJogAmount.DecimalPlaces = 4;
            this.udJogAmount.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udJogAmount.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.udJogAmount.Location = new System.Drawing.Point(100, 139);
            this.udJogAmount.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udJogAmount.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.udJogAmount.Name = "udJogAmount";
            this.udJogAmount.Size = new System.Drawing.Size(67, 23);
            this.udJogAmount.TabIndex = 85;
            this.udJogAmount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(20, 139);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(73, 20);
            this.label5.TabIndex = 86;
            this.label5.Text = "Jog Dist";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(100, 7);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 20);
            this.label6.TabIndex = 87;
            this.label6.Text = "Focus Position";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(67, 87);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 24);
            this.label9.TabIndex = 89;
            this.label9.Text = "Enable Handpad";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BTHelp
            // 
            this.BTHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTHelp.Location = new System.Drawing.Point(163, 461);
            this.BTHelp.Name = "BTHelp";
            this.BTHelp.Size = new System.Drawing.Size(27, 31);
            this.BTHelp.TabIndex = 90;
            this.BTHelp.Text = "H";
            this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
            // 
            // BTSetColors
            // 
            this.BTSetColors.Location = new System.Drawing.Point(117, 465);
            this.BTSetColors.Name = "BTSetColors";
            this.BTSetColors.Size = new System.Drawing.Size(43, 27);
            this.BTSetColors.TabIndex = 94;
            this.BTSetColors.Text = "Colors";
            this.BTSetColors.Click += new System.EventHandler(this.BTSetColors_Click);
            // 
            // BTFocuser1
            // 
            this.BTFocuser1.Location = new System.Drawing.Point(7, 433);
            this.BTFocuser1.Name = "BTFocuser1";
            this.BTFocuser1.Size = new System.Drawing.Size(83, 20);
            this.BTFocuser1.TabIndex = 95;
            this.BTFocuser1.Text = "Use Focuser I";
            this.BTFocuser1.Click += new System.EventHandler(this.BTFocuser1_Click);
            // 
            // BTFocuser2
            // 
            this.BTFocuser2.Location = new System.Drawing.Point(97, 433);
            this.BTFocuser2.Name = "BTFocuser2";
            this.BTFocuser2.Size = new System.Drawing.Size(90, 20);
            this.BTFocuser2.TabIndex = 96;
            this.BTFocuser2.Text = "Use Focuser II ";
            this.BTFocuser2.Click += new System.EventHandler(this.BTFocuser2_Click);
            // 
            // FocuserControl
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(232, 576);
            this.Controls.Add(this.BTFocuser2);
            this.Controls.Add(this.BTFocuser1);
            this.Controls.Add(this.BTSetColors);
            this.Controls.Add(this.BTHelp);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.udJogAmount);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.JogIn);
            this.Controls.Add(this.JogOut);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.InitSelector);
            this.Controls.Add(this.btInLimit);
            this.Controls.Add(this.btOutLimit);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.udReversalAmount);
            this.Controls.Add(this.btSave);
            this.Controls.Add(this.btInitializeAt5);
            this.Controls.Add(this.udSetpoint5);
            this.Controls.Add(this.btSetpoint5);
            this.Controls.Add(this.btInitializeAt4);
            this.Controls.Add(this.udSetpoint4);
            this.Controls.Add(this.btSetpoint4);
            this.Controls.Add(this.btInitializeAt3);
            this.Controls.Add(this.udSetpoint3);
            this.Controls.Add(this.btSetpoint3);
            this.Controls.Add(this.btInitializeAt2);
            this.Controls.Add(this.udSetpoint2);
            this.Controls.Add(this.btInitializeAt1);
            this.Controls.Add(this.btSetpoint2);
            this.Controls.Add(this.udOutLimit);
            this.Controls.Add(this.udInLimit);
            this.Controls.Add(this.udSetpoint1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btSetpoint1);
            this.Controls.Add(this.tbFocusPosition);
            this.Controls.Add(this.BTHide);
            this.Controls.Add(this.btBadComm);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btInFast);
            this.Controls.Add(this.btOutFast);
            this.Controls.Add(this.btInSlow);
            this.Controls.Add(this.btOutSlow);
            this.Controls.Add(this.btInCreep);
            this.Controls.Add(this.btStop);
            this.Controls.Add(this.btOutCreep);
            this.Controls.Add(this.label6);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FocuserControl";
            this.Text = "Focuser";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Focuser_Closing);
            this.Load += new System.EventHandler(this.Focuser_Load);
            ((System.ComponentModel.ISupportInitialize)(this.udSetpoint1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udInLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udOutLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSetpoint2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSetpoint3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSetpoint4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSetpoint5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udReversalAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udJogAmount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Meant to be called repeatedly by the owner; each call refreshes position, focuser
        /// buttons, status colours and the limit values, and applies pending colour or red-mode
        /// changes.
        /// </summary>
        internal void FocTimer()
        {

            //Display focuser position
            double dTemp = Taki.FocusLocation;
            // Four decimals matches the setpoint boxes; for example 1.23456 is shown as 1.2346.
            dTemp = Math.Round(dTemp, 4);
            string sTemp = dTemp.ToString();
            if (tbFocusPositionCopy != sTemp)
            {
                tbFocusPosition.Text = sTemp;
                tbFocusPositionCopy = sTemp;
            }
            // Re-run on every call so the focuser switch buttons follow the moving/stopped state.
            DoFocusers();


            // The fast OUT button is shown brighter whenever the focuser reports it is not
            // stopped.
            if (!Tak.scFocStopped) btOutFast.BackColor = MyUtil.MakeBrighter(BGButtColor);
            else btOutFast.BackColor = BGButtColor;

            //always Update the Reversal Amount
            OutLimit = Convert.ToDouble(udOutLimit.Value);
            // Limit and reversal edits reach the focuser on the next call without needing Save;
            // the jog distance is only copied to its field.
            InLimit = Convert.ToDouble(udInLimit.Value);
            Reversal = Convert.ToDouble(udReversalAmount.Value);
            JogAmount = Convert.ToDouble(udJogAmount.Value);
            Tak.FocuserControl(FocRevVal, Reversal);
            Tak.FocuserControl(FocOutVal, OutLimit);
            Tak.FocuserControl(FocInVal, InLimit);

            //Check the time out for communications
            if (Tak.scTimeOutB) btBadComm.Show();
            else btBadComm.Hide();

            // Handpad state is shown on the creep buttons: fast mode brightens the "Fast" (out
            // creep) button, slow mode brightens the "Slow" (in creep) button.
            if (Tak.FocHandFast)
            {
                btInCreep.BackColor = BTSetColors.BackColor;
                btOutCreep.BackColor = MyUtil.MakeBrighter(BTSetColors.BackColor);
            }

            // Runs after the fast check, so if both flags were set the slow display would win.
            if (Tak.FocHandSlow)
            {
                btOutCreep.BackColor = BTSetColors.BackColor;
                btInCreep.BackColor = MyUtil.MakeBrighter(BTSetColors.BackColor);
            }

            // With no handpad mode active both buttons return to the base button colour.
            if (!Tak.FocHandFast && !Tak.FocHandSlow)
            {
                btInCreep.BackColor = BTSetColors.BackColor;
                btOutCreep.BackColor = BTSetColors.BackColor;
            }
            // Only a change in Tak.AllRed triggers the switch, so per-control colours are not
            // reapplied on every call.
            if (MyAllRed != Tak.AllRed)
            {
                MyAllRed = Tak.AllRed;
                if (Tak.AllRed) AllRedC.MakeAllRed(); else AllRedC.RestoreColors();
            }

            if (cs != null)
            {
                // The flag is cleared before copying so one change is applied once.
                if (cs.Changed)
                {
                    cs.Changed = false;
                    FGTextColor = cs.FGTextColor;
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

        private void BTStop_Click(object sender, System.EventArgs e)
        {
            // Stop is sent for the focuser Tak currently has selected.
            Tak.FocuserControl(FocStop, 0);
        }

        private void btSave_Click(object sender, System.EventArgs e)
        {
            // Saves to the file of the currently selected focuser only.
            SaveFocusFile();
        }

        private void btSetpoint1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Right button renames the preset; left button moves to it.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                string TempName = MyUtil.GetString(Name1, "Enter the new Location Description", Tak.AllRed);
                // An empty answer keeps the old name.
                if (TempName.Length > 0) Name1 = TempName;
                // Besides the button text and selector list, DisplayData also rewrites the number
                // boxes from the stored fields.
                DisplayData();
            }
            else
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // The controls are read before the move so the target is the value currently shown
                // in udSetpoint1, even if not yet saved.
                GetDataFromDooflatchees();
                Tak.FocuserControl(FocTo, Setpoint1);
            }
        }

        private void btSetpoint2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Same right-rename, left-move handling as btSetpoint1_MouseUp, for preset 2.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                string TempName = MyUtil.GetString(Name2, "Enter the new Location Description", Tak.AllRed);
                if (TempName.Length > 0) Name2 = TempName;
                DisplayData();
            }
            else
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                GetDataFromDooflatchees();
                Tak.FocuserControl(FocTo, Setpoint2);
            }
        }

        private void btSetpoint3_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Same right-rename, left-move handling as btSetpoint1_MouseUp, for preset 3.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                string TempName = MyUtil.GetString(Name3, "Enter the new Location Description", Tak.AllRed);
                if (TempName.Length > 0) Name3 = TempName;
                DisplayData();
            }
            else
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                GetDataFromDooflatchees();
                Tak.FocuserControl(FocTo, Setpoint3);
            }
        }

        private void btSetpoint4_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Same right-rename, left-move handling as btSetpoint1_MouseUp, for preset 4.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                string TempName = MyUtil.GetString(Name4, "Enter the new Location Description", Tak.AllRed);
                if (TempName.Length > 0) Name4 = TempName;
                DisplayData();
            }
            else
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                GetDataFromDooflatchees();
                Tak.FocuserControl(FocTo, Setpoint4);
            }
        }

        private void btSetpoint5_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Same right-rename, left-move handling as btSetpoint1_MouseUp, for preset 5.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                string TempName = MyUtil.GetString(Name5, "Enter the new Location Description", Tak.AllRed);
                if (TempName.Length > 0) Name5 = TempName;
                DisplayData();
            }
            else
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                GetDataFromDooflatchees();
                Tak.FocuserControl(FocTo, Setpoint5);
            }

        }

        //Tooltips for focuser
        private void Focuser_Load(object sender, System.EventArgs e)
        {
            // Tooltips are attached on Load; the names shown are the fixed "Setpoint" labels, not
            // the user's preset names.
            ToolTip TT = new ToolTip();
            TT.SetToolTip((Control)(this.btInitializeAt1), "Initializes Position 1 to Current Focuser Location");
            TT.SetToolTip((Control)(this.btInitializeAt2), "Initializes Position 2 to Current Focuser Location");
            TT.SetToolTip((Control)(this.btInitializeAt3), "Initializes Position 3 to Current Focuser Location");
            TT.SetToolTip((Control)(this.btInitializeAt4), "Initializes Position 4 to Current Focuser Location");
            TT.SetToolTip((Control)(this.btInitializeAt5), "Initializes Position 5 to Current Focuser Location");
            TT.SetToolTip((Control)(this.btSetpoint1), "Left Click to Focus to Setpoint1. Right Click to change Setpoint 1 Name");
            TT.SetToolTip((Control)(this.btSetpoint2), "Left Click to Focus to Setpoint2. Right Click to change Setpoint 2 Name");
            TT.SetToolTip((Control)(this.btSetpoint3), "Left Click to Focus to Setpoint3. Right Click to change Setpoint 3 Name");
            TT.SetToolTip((Control)(this.btSetpoint4), "Left Click to Focus to Setpoint4. Right Click to change Setpoint 4 Name");
            TT.SetToolTip((Control)(this.btSetpoint5), "Left Click to Focus to Setpoint5. Right Click to change Setpoint 5 Name");
        }
        private void BTHide_Click(object sender, System.EventArgs e)
        {
            // Both handpad modes are cleared before closing so the focuser is not left in a
            // handpad mode with no window to turn it off.
            Tak.FocHandFast = false; //make sure no bad things
            Tak.FocHandSlow = false;  //will happen
            btOutCreep.BackColor = System.Drawing.Color.Thistle;
            btInCreep.BackColor = System.Drawing.Color.Thistle;
            NotDone = false;
            this.Close();
        }

        private void Focuser_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Covers closes that do not go through the Hide button, such as the title-bar close
            // box.
            NotDone = false;
        }

        private void InitSelector_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int TempType;
            // A SelectedIndex of 0 ("Zero It") or -1 matches none of the checks below, so
            // NewLocation stays 0.
            TempType = InitSelector.SelectedIndex;
            GetDataFromDooflatchees();
            double NewLocation = 0;
            if (TempType == 1) NewLocation = Setpoint1;
            if (TempType == 2) NewLocation = Setpoint2;
            if (TempType == 3) NewLocation = Setpoint3;
            if (TempType == 4) NewLocation = Setpoint4;
            if (TempType == 5) NewLocation = Setpoint5;
            // Nothing is sent unless the user confirms; FocSetLoc gives the focuser a new value
            // for its current position rather than a target to move to.
            bool IsOkay = MyUtil.YesNo("Do you really want to initialize the Focuser to the value: " + NewLocation.ToString() + " ???", "Want to Init Focuser?", 0, Tak.AllRed);
            if (IsOkay) Tak.FocuserControl(FocSetLoc, NewLocation);
        }


        private void btInitializeAt1_Click(object sender, System.EventArgs e)
        {
            // After confirmation the current position is copied into the field and box; it reaches
            // the file only when Save Presets is pressed.
            if (!MyUtil.YesNo("You want to Make " + Name1 + " equal to current location?", "Location Capture 1", 0, Tak.AllRed)) return;

            Setpoint1 = Taki.FocusLocation;
            udSetpoint1.Value = Convert.ToDecimal(Setpoint1);
        }

        private void btInitializeAt2_Click(object sender, System.EventArgs e)
        {
            // Same capture as preset 1, into Setpoint2.
            if (!MyUtil.YesNo("You want to Make " + Name2 + " equal to current location?", "Location Capture 2", 0, Tak.AllRed)) return;
            Setpoint2 = Taki.FocusLocation;
            udSetpoint2.Value = Convert.ToDecimal(Setpoint2);
        }

        private void btInitializeAt3_Click(object sender, System.EventArgs e)
        {
            // Same capture as preset 1, into Setpoint3.
            if (!MyUtil.YesNo("You want to Make " + Name3 + " equal to current location?", "Location Capture 3", 0, Tak.AllRed)) return;
            Setpoint3 = Taki.FocusLocation;
            udSetpoint3.Value = Convert.ToDecimal(Setpoint3);
        }

        private void btInitializeAt4_Click(object sender, System.EventArgs e)
        {
            // Same capture as preset 1, into Setpoint4.
            if (!MyUtil.YesNo("You want to Make " + Name4 + " equal to current location?", "Location Capture 4", 0, Tak.AllRed)) return;
            Setpoint4 = Taki.FocusLocation;
            udSetpoint4.Value = Convert.ToDecimal(Setpoint4);
        }

        private void btInitializeAt5_Click(object sender, System.EventArgs e)
        {
            // Same capture as preset 1, into Setpoint5.
            if (!MyUtil.YesNo("You want to Make " + Name5 + " equal to current location?", "Location Capture 5", 0, Tak.AllRed)) return;
            Setpoint5 = Taki.FocusLocation;
            udSetpoint5.Value = Convert.ToDecimal(Setpoint5);
        }



        private void btInCreep_Click(object sender, System.EventArgs e)
        {
            // Toggles slow handpad mode; the rotator handpad flags and focuser fast mode are
            // cleared so at most one handpad mode is active.
            Tak.RotHandSlow = false; //make sure no bad things
            Tak.RotHandFast = false;  //will happen
            Tak.FocHandFast = false; //make sure no bad things
            if (Tak.FocHandSlow) Tak.FocHandSlow = false; else Tak.FocHandSlow = true;
        }

        private void btOutCreep_Click(object sender, System.EventArgs e)
        {
            // Toggles fast handpad mode, clearing the rotator flags and focuser slow mode for the
            // same reason.
            Tak.RotHandSlow = false; //make sure no bad things
            Tak.RotHandFast = false;  //will happen
            if (Tak.FocHandFast) Tak.FocHandFast = false; else Tak.FocHandFast = true;
            Tak.FocHandSlow = false; //make sure no bad things
        }

        private void JogIn_Click(object sender, System.EventArgs e)
        {
            // Jogs are relative moves to the current position minus the jog distance; for example
            // position 2.5 with jog 0.01 sends a move to 2.49.
            double CurrentPosition = Ixrerel.Taki.FocusLocation;
            JogAmount = Convert.ToDouble(udJogAmount.Value);
            Tak.FocuserControl(FocTo, CurrentPosition - JogAmount);
        }

        private void JogOut_Click(object sender, System.EventArgs e)
        {
            // Outward jog adds the distance: position 2.5 with jog 0.01 moves to 2.51.
            double CurrentPosition = Ixrerel.Taki.FocusLocation;
            JogAmount = Convert.ToDouble(udJogAmount.Value);
            Tak.FocuserControl(FocTo, CurrentPosition + JogAmount);
        }

        private void BTHelp_Click(object sender, System.EventArgs e)
        {
            // The help text is read from FocusHelp.rtf in the program's home directory.
            DisplayHelp TakHelp = new DisplayHelp((MyUtils.CNST.HomeDir + "FocusHelp.rtf"), "CymeRa Telescope Driver Focuser Help...", Tak.AllRed);
            TakHelp.Show();
        }

        private void BTSetColors_Click(object sender, System.EventArgs e)
        {
            // Shows the shared chooser; FocTimer applies its changes once cs.Changed is set.
            cs.Show();
        }

        private void BTFocuser1_Click(object sender, System.EventArgs e)
        {
            if (Tak.CanUse2Focusers)
            {
                // Switching is refused while the focuser is moving; InitFocuser then reloads
                // everything from the other focuser's file, so unsaved edits on screen are
                // replaced.
                if (Tak.FocuserIsMoving) return;
                Tak.scFocuser2 = false;
                this.Text = "Focuser I";
                InitFocuser();
            }
        }

        private void BTFocuser2_Click(object sender, System.EventArgs e)
        {
            if (Tak.CanUse2Focusers)
            {
                // Same guard and reload as BTFocuser1_Click, selecting focuser II and
                // Focuser2.cfg.
                if (Tak.FocuserIsMoving) return;
                Tak.scFocuser2 = true;
                this.Text = "Focuser II";
                InitFocuser();
            }
        }

        private void btInFast_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Press and hold: mouse down starts a fast inward move and the matching MouseUp sends
            // stop.
            Tak.FocuserControl(FocFastIn, 0);
        }

        private void btInFast_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Releasing the button stops the motor, so motion lasts only while the button is held.
            Tak.FocuserControl(FocStop, 0);
        }

        private void btInSlow_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Slow inward move while the button is held.
            Tak.FocuserControl(FocSlowIn, 0);
        }

        private void btInSlow_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stop on release of the slow IN button.
            Tak.FocuserControl(FocStop, 0);
        }

        private void btOutSlow_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Slow outward move while the button is held.
            Tak.FocuserControl(FocSlowOut, 0);
        }

        private void btOutSlow_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stop on release of the slow OUT button.
            Tak.FocuserControl(FocStop, 0);
        }

        private void btOutFast_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Fast outward move while the button is held.
            Tak.FocuserControl(FocFastOut, 0);
        }

        private void btOutFast_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stop on release of the fast OUT button.
            Tak.FocuserControl(FocStop, 0);
        }

    }
}
