/*
 * Runs the telescope initialization dialog. DoInit fills it with a target RA/Dec. A 333 ms timer
 * then counts down and, unless the user steps in, either makes a simple offset init or loads a
 * calibration star through TelControl. The form is built once and reused: closing is cancelled,
 * and the closed, CloseInit and BadInit flags make the timer hide it and stay idle until the next
 * DoInit. Most buttons first call CancelAutoInit, which sets StopCnt and freezes the countdown.
 * AlreadyLoaded, DidOffset, StarLoaded and Locked record what this session has done, so OK and the
 * timeout do not repeat or force an init.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MyUtils;
using PointXP6;
using ConfigCntrl;
using TelControlns;
namespace CymeRa
{
    internal class InitForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Fires every 333 ms on the form's own thread, because SynchronizingObject is the form. It
        /// is enabled from construction on, so the state flags below decide whether a tick does any
        /// work.
        /// </summary>
        private System.Timers.Timer timer1;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Target passed to DoInit, shown through Rads2Time/Rads2Degs. In the locked case it is
        /// replaced by the scope's current position.
        /// </summary>
        private double InitRA;
        private double InitDec;
        /// <summary>
        /// A value of 1 makes the next active tick do an offset init at once, and 2 makes it load a
        /// cal star at once. Any other value leaves the choice to the user or the countdown.
        /// </summary>
        private int InitType;
        private TelControlns.TelControl TelCon; 
        private Cymera.ColorSelection cs = null;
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
		/// Holds the controls listed by SetupAllRed, so they can be switched to all-red colors and
		/// restored.
		/// </summary>
		private  MyUtils.AllRedStuff AllRedC = new MyUtils.AllRedStuff();
        /// <summary>
        /// True while the dialog is idle; the timer then hides the form and skips all work. Only
        /// DoInit clears it.
        /// </summary>
        private bool closed=false;
        /// <summary>
        /// Set by DoInit in AlignmentMode 2 when InitOk returns false; the timer then treats the
        /// session as finished and hides the form.
        /// </summary>
        internal bool BadInit=false;
        /// <summary>
        /// Set from outside to let the form really close; it also turns every timer tick into a
        /// short sleep.
        /// </summary>
        internal bool MakeItClose = false;
        private ConfigCntrl.Config cfg;
        private ToolTip TT1 = new ToolTip();
        /// <summary>
        /// Point count when DoInit started; zero makes the offset init the default action.
        /// </summary>
        private int StartingInitPoints;
        /// <summary>
        /// Target used by the offset and load actions; it is not overwritten when InitRA/InitDec
        /// are replaced in the locked case.
        /// </summary>
        private double InFrmRAReal;
        private double InFrmDecReal;
        /// <summary>
        /// Set after an offset init so OK and the timeout do not run another default action this
        /// session.
        /// </summary>
        private bool DidOffset = false;
        private int CurrentInit4;
        /// <summary>
        /// Set when the user answers no to the large-error question; like closed, it makes the next
        /// tick hide the form.
        /// </summary>
        private bool CloseInit = false;
        /// <summary>
        /// -1 until LoadNewInit succeeds. After that it holds the point count after loading, and it
        /// is passed back to AddInitPoint so a second press replaces that point instead of adding
        /// one.
        /// </summary>
        private int AlreadyLoaded = -1;
        /// <summary>
        /// Set when a star was added without calculations; it blocks the OK auto-init and keeps
        /// BTCalcOffsets from adding the same star twice.
        /// </summary>
        private bool StarLoaded = false;
        /// <summary>
        /// Freezes the countdown while InitOk's question is open.
        /// </summary>
        private bool PauseTimer = false;
        private System.Windows.Forms.Label LBRMSErrAll;
        private System.Windows.Forms.Label LBPeakErrAll;
        private System.Windows.Forms.Button BTOnlyLoadCalStar;
        private System.Windows.Forms.Button BTCalcOffsets;
        private System.Windows.Forms.CheckBox CBSaveAbsoluteOffsets;
        private System.Windows.Forms.TextBox TBInitRA;
        private System.Windows.Forms.Button BTHelp;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.TextBox TBAltOffset;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.TextBox TBScopeLongitude;
		private System.Windows.Forms.TextBox TBHowManyInits;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Button BTKeepUp;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button ButOffset;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox TBScopeLatitude;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox TBInitAlt;
		private System.Windows.Forms.TextBox TBInitAz;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox TBInitDec;
		private System.Windows.Forms.TextBox TBInitHrAng;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button BTLoadNewInit;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton RBLookingWest;
		private System.Windows.Forms.RadioButton RBLookingEast;
        private System.Windows.Forms.Button EStop;
        private System.Windows.Forms.Button ButCancel;
        private System.Windows.Forms.Button ButOK;
        private System.Windows.Forms.Button BTSetColors;
        /// <summary>
        /// True when DoInit got RA and Dec both zero; the offset and load actions are then disabled
        /// and their handlers return early.
        /// </summary>
        private bool Locked=false;

		/// <summary>
		/// Builds the form once for reuse by DoInit. It ends with closed and CloseInit set, so the
		/// timer, already running from InitializeComponent, keeps the form hidden until DoInit is
		/// called.
		/// </summary>
		internal InitForm(TelControlns.TelControl T, Config c)
		{
            //
            // Required for Windows Form Designer support
            //
            cfg = c;
            TelCon = T;
            InitializeComponent();

            TT1.SetToolTip(this.TBInitRA, "Current Init Point Right Ascension");
            TT1.SetToolTip(this.TBInitHrAng, "Current Hour Angle of Init Point");
            TT1.SetToolTip(this.ButCancel, "If you don't really want to do an init, then click this before performing an offset or Load Init point.");
            TT1.SetToolTip(this.TBInitAz, "The Current init point Primary Axis (RA/Azimuth ) location");
            TT1.SetToolTip(this.TBInitAlt, "The Current init point Secondary Axis (Dec/Altitude) location");
            TT1.SetToolTip(this.TBScopeLatitude, "This is the Latitude as calculated by the init points (if more than 2 init points loaded)");
            TT1.SetToolTip(this.BTLoadNewInit, "This button loads an init point into the point matrix.");
            TT1.SetToolTip(this.ButOffset, "This button is a simple offset init, Same as 'moving the sky' to bring the star or object to center of field");
            TT1.SetToolTip(this.BTKeepUp, "Keeps the window up, from the auto-initialize happening (this is to comply with ASCOM for leaving a window up being illegal.");
            TT1.SetToolTip(this.TBInitDec, "Current init point Declination");
            TT1.SetToolTip(this.TBHowManyInits, "How many init points are loaded");
            TT1.SetToolTip(this.TBScopeLongitude, "Calculated longitude as by opinion of the current matrix.  This can be very wrong without meaning things are bad.");
            TT1.SetToolTip(this.TBAltOffset, "The current Altitude offset (MeThinks it's Obsolete!)");
            TT1.SetToolTip(this.EStop, "If things go wrong, your telescope could 'TelCone off'.  Click here to stop!");
            TT1.SetToolTip(this.RBLookingWest, "If using a GEM mount, use this to overide the default side of meridian the scope is on.");
            TT1.SetToolTip(this.RBLookingEast, "If using a GEM mount, use this to overide the default side of meridian the scope is on.");
            TT1.SetToolTip(this.ButOK, "OK dude (or dudette)!");


            // Per-form color settings. They are copied into the color fields here and copied again
            // by the timer whenever cs.Changed is set.
            cs = new Cymera.ColorSelection("InitForm");
            SetupAllRed();

			FGTextColor = cs.FGTextColor;
			BGTextColor =  cs.BGTextColor;
			FGTextBoxColor = cs.FGTextBoxColor;
			BGTextBoxColor =  cs.BGTextBoxColor;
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
            // Leaves the form idle; the first tick hides it.
            closed = true;
            CloseInit = true;

		}
        /// <summary>
        /// All-red state last applied by the timer. Comparing it with TelCon.AllRed on each tick
        /// makes colors change only when that setting flips.
        /// </summary>
        private bool MyAllRed = false;
        /// <summary>
        /// Starts one init session. It resets per-session state, shows the target RA, hour angle
        /// and Dec, picks the pier side, decides whether the form is locked, and may ask about
        /// pointing error. It must run before the timer acts, because it is what clears closed and
        /// CloseInit.
        /// </summary>
        internal void DoInit(double ra, double de, int TypeOfInit, TelControlns.TelControl T, Config c)
        {
            cfg = c;
            TelCon = T;
            TimerCnt = 0;
            AlreadyLoaded = -1;
            BTKeepUp.Text = "Keep Window Up! (Manual  Control)";
            ButOffset.BackColor = BGButtColor;
            BTLoadNewInit.BackColor = BGButtColor;

            // Hidden and unchecked each session, so OffsetClick passes false for saving absolute
            // encoder offsets.
            this.CBSaveAbsoluteOffsets.Visible = false;
            CBSaveAbsoluteOffsets.Checked = false;
            DidOffset = false;

            ButOffset.Enabled = BTLoadNewInit.Enabled=true;

            InitRA = ra;
            InitDec = de;
            InitType = TypeOfInit;
            closed = CloseInit = false;
            this.Visible = true;
            InFrmRAReal = InitRA;
            InFrmDecReal = InitDec;
            TelControlns.Coordinates tmpCrds = new Coordinates();
            tmpCrds.HrAz = InFrmRAReal;
            tmpCrds.DecAlt = InFrmDecReal;

            TBInitRA.Text = ToStrings.Rads2Time(InitRA, 0);
            TBInitHrAng.Text = ToStrings.Rads2Time(TelCon.GetHourAngle(InitRA, DateTime.Now), 0);
            TBInitDec.Text = ToStrings.Rads2Degs(InitDec, 0);
            // Counts come from pxpW.PointXP.NumCalStars, or from PointXP.NumCalPoints when bit
            // 0x40000000 of Option2Bits is set. The same switch is repeated wherever this form
            // reads a count.
            StartingInitPoints = TelCon.pxpW.PointXP.NumCalStars;
            if ((cfg.Option2Bits & 0x40000000) > 0) StartingInitPoints = TelCon.PointXP.NumCalPoints;
            CurrentInit4 = StartingInitPoints;
            DisplayCurrent();
            TimerCnt = 0;
            StopCnt = false;
            // With no points loaded, the default action becomes an offset init.
            if (StartingInitPoints == 0)
            {
                TelCon.DefaultIsOffsetInit = true;
            }
            // AlignmentMode 2 is the only mode in which the side radios stay enabled. Before the
            // scope is initialized, the side is predicted from the target RA and stored in
            // AltOpposite. Afterwards the existing AltOpposite picks the radio, and other modes
            // show West.
            if (!TelCon.ScopeInitialized && cfg.AlignmentMode == 2)
            {
                bool WillBeWestLooking = TelCon.WillPierBeWestLookingEast(InFrmRAReal, false);
                RBLookingWest.Checked = !WillBeWestLooking;
                RBLookingEast.Checked = WillBeWestLooking;
                TelCon.AltOpposite = WillBeWestLooking;
            }
            else
                if (TelCon.AltOpposite && cfg.AlignmentMode == 2)
                {
                    RBLookingWest.Checked = false;
                    RBLookingEast.Checked = true;
                }
                else
                {
                    RBLookingWest.Checked = true;
                    RBLookingEast.Checked = false;
                }
            // Both zero is treated as no usable target. Auto-init is cancelled, the actions are
            // greyed out, and the scope's current position is used instead.
            if (InitRA == 0 && InitDec == 0)
            {
                BadInit = false;
                CancelAutoInit();
                Locked = true;
                ButOffset.BackColor = System.Drawing.Color.Gray;
                BTLoadNewInit.BackColor = System.Drawing.Color.Gray;
                InitRA = TelCon.CurRa;
                InitDec = TelCon.CurDec;
            }
            else
            {

                Locked = false;

            }

            // Runs the side-of-pier check; a no answer ends the session on the next tick.
            if (cfg.AlignmentMode == 2)
            {
                BadInit = !InitOk();
            }

            if (Locked) 
            {
                BTLoadNewInit.Enabled = ButOffset.Enabled = false;
            }

            StarLoaded = false;

            if(TelCon.AllRed)
            {
                AllRedC.MakeAllRed();
           
            }
            // Set for the whole session; every path that hides the form clears it again.
            TelCon.NotPolite = true;
            // A timeout of zero means no countdown at all.
            if (cfg.InitWindowTimeout == 0) CancelAutoInit();
            // This runs only when the default is to load a star and either axis error exceeds the
            // threshold. The countdown is stopped while the question is open. Yes resumes it,
            // unless the timeout is zero. No sets CloseInit, so the next tick hides the form.
            if (!TelCon.DefaultIsOffsetInit && (Math.Abs(TelCon.GAzError) > 2.908882086656667e-05 ||
                     Math.Abs(TelCon.GAlError) > 2.908882086656667e-05))
            {
                StopCnt = true;
                if (MyUtils.MyUtil.YesNo("You have a fair amount of error between where the scope is and where it should be.  This could mess up the init.  Do you want to continue?", "Yes automatically in 10 secs...", 10, TelCon.AllRed, false))
                {
                    StopCnt = false;
                    if (cfg.InitWindowTimeout == 0) CancelAutoInit();
                }
                else
                {
                    CloseInit = true;
                }
            }
            // Reset again so time spent in the question is not counted against the timeout.
            TimerCnt = 0;
        }
        /// <summary>
        /// Passes the general text colors to AllRedC, then one control of each kind (button, the
        /// form, text box, radio button) with that kind's colors.
        /// </summary>
        private void UpdateColors()
        {
            AllRedC.SetAllColors(BGTextColor, FGTextColor);
            AllRedC.SetTypeColors(BTSetColors, BGButtColor, FGButtColor);
            AllRedC.SetTypeColors(this, BGWinColor, FGWinColor);
            AllRedC.SetTypeColors(TBHowManyInits, BGTextBoxColor, FGTextBoxColor);
            AllRedC.SetTypeColors(RBLookingWest, BGCheckBoxColor, this.FGCheckBoxColor);
 
        }

        /// <summary>
        /// Clears and rebuilds the list of controls AllRedC recolors. A control added to the form
        /// must also be added here to follow all-red mode.
        /// </summary>
        private void SetupAllRed()
        {
            AllRedC.ClearObjects();
            AllRedC.AddObject(this);
            AllRedC.AddObject(LBRMSErrAll);
            AllRedC.AddObject(LBPeakErrAll);
            AllRedC.AddObject(BTSetColors);
            AllRedC.AddObject(ButOK);
            AllRedC.AddObject(TBInitRA);
            AllRedC.AddObject(label1);
            AllRedC.AddObject(TBInitHrAng);
            AllRedC.AddObject(label2);
            AllRedC.AddObject(label3);
            AllRedC.AddObject(label5);
            AllRedC.AddObject(label6);
            AllRedC.AddObject(label7);
            AllRedC.AddObject(ButCancel);
            AllRedC.AddObject(TBInitAz);
            AllRedC.AddObject(TBInitAlt);
            AllRedC.AddObject(TBScopeLatitude);
            AllRedC.AddObject(BTLoadNewInit);
            AllRedC.AddObject(ButOffset);
            AllRedC.AddObject(BTKeepUp);
            AllRedC.AddObject(TBInitDec);
            AllRedC.AddObject(TBHowManyInits);
            AllRedC.AddObject(label27);
            AllRedC.AddObject(label28);
            AllRedC.AddObject(TBScopeLongitude);
            AllRedC.AddObject(TBAltOffset);
            AllRedC.AddObject(label29);
            AllRedC.AddObject(EStop);
            AllRedC.AddObject(RBLookingWest);
            AllRedC.AddObject(RBLookingEast);
            AllRedC.AddObject(BTHelp);
            AllRedC.AddObject(BTCalcOffsets);
            AllRedC.AddObject(BTOnlyLoadCalStar);
        }

        /// <summary>
        /// Refreshes latitude, longitude, current axis positions, error figures and point count. It
        /// is called from DoInit, from each active tick and after a load. In modes other than 2 the
        /// side radios are forced to West and disabled.
        /// </summary>
        private void DisplayCurrent()
        {
            TBScopeLatitude.Text = ToStrings.Rads2Degs(TelCon.ScopeLatitude, 0);
            TBScopeLongitude.Text = ToStrings.Rads2Degs(TelCon.ScopeLongitude, 0);
            TBInitAlt.Text = ToStrings.Rads2Degs(TelCon.GetSecondaryRads(), 0);
            TBInitAz.Text = ToStrings.Rads2Degs(TelCon.GetPrimaryRads(), 0);
            if ((cfg.Option2Bits & 0x40000000) > 0)
            {
                // GetErrors fills four values; only the secondary minimum and maximum are shown,
                // labelled RMS and Peak.
                double MaxPrErrRd=0, MinPrErrRd=0, MaxScErrRd=0, MinScErrRd=0;
                TelCon.PointXP.GetErrors(ref MaxPrErrRd, ref MinPrErrRd, ref  MaxScErrRd, ref MinScErrRd);
                this.LBRMSErrAll.Text = "RMS=" + ToStrings.Rads2Degs(MinScErrRd, 0);
                this.LBPeakErrAll.Text = "Peak=" + ToStrings.Rads2Degs(MaxScErrRd, 0);
                TBHowManyInits.Text = TelCon.PointXP.NumCalPoints.ToString();
            }
            else
            {
                this.LBRMSErrAll.Text = "RMS=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.RMSErrorAllRad, 0);
                this.LBPeakErrAll.Text = "Peak=" + ToStrings.Rads2Degs(TelCon.pxpW.PointXP.MaxErrorAllRad, 0);
                TBHowManyInits.Text = TelCon.pxpW.PointXP.NumCalStars.ToString();
            }
            if (cfg.AlignmentMode != 2)
            {
                RBLookingWest.Checked = true;
                RBLookingEast.Checked = false;
                RBLookingWest.Enabled = false;
                RBLookingEast.Enabled = false;
            }


        }

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.timer1 = new System.Timers.Timer();
            this.BTHelp = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.TBAltOffset = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.TBScopeLongitude = new System.Windows.Forms.TextBox();
            this.TBHowManyInits = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.BTKeepUp = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ButOffset = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.TBScopeLatitude = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.TBInitAlt = new System.Windows.Forms.TextBox();
            this.TBInitAz = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.TBInitDec = new System.Windows.Forms.TextBox();
            this.TBInitHrAng = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.BTLoadNewInit = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.RBLookingWest = new System.Windows.Forms.RadioButton();
            this.RBLookingEast = new System.Windows.Forms.RadioButton();
            this.EStop = new System.Windows.Forms.Button();
            this.ButCancel = new System.Windows.Forms.Button();
            this.ButOK = new System.Windows.Forms.Button();
            this.BTSetColors = new System.Windows.Forms.Button();
            this.TBInitRA = new System.Windows.Forms.TextBox();
            this.LBRMSErrAll = new System.Windows.Forms.Label();
            this.LBPeakErrAll = new System.Windows.Forms.Label();
            this.BTOnlyLoadCalStar = new System.Windows.Forms.Button();
            this.BTCalcOffsets = new System.Windows.Forms.Button();
            this.CBSaveAbsoluteOffsets = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 333D;
            this.timer1.SynchronizingObject = this;
            this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
            // 
            // BTHelp
            // 
            this.BTHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTHelp.Location = new System.Drawing.Point(368, 216);
            this.BTHelp.Name = "BTHelp";
            this.BTHelp.Size = new System.Drawing.Size(60, 21);
            this.BTHelp.TabIndex = 102;
            this.BTHelp.Text = "Help";
            this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
            // 
            // label29
            // 
            this.label29.Location = new System.Drawing.Point(247, 111);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(93, 20);
            this.label29.TabIndex = 101;
            this.label29.Text = "Altitude Offset";
            this.label29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TBAltOffset
            // 
            this.TBAltOffset.Location = new System.Drawing.Point(173, 111);
            this.TBAltOffset.Name = "TBAltOffset";
            this.TBAltOffset.ReadOnly = true;
            this.TBAltOffset.Size = new System.Drawing.Size(67, 20);
            this.TBAltOffset.TabIndex = 100;
            this.TBAltOffset.Text = "AltOffset";
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(247, 83);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(93, 20);
            this.label28.TabIndex = 97;
            this.label28.Text = "Scope Longitude";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TBScopeLongitude
            // 
            this.TBScopeLongitude.Location = new System.Drawing.Point(173, 83);
            this.TBScopeLongitude.Name = "TBScopeLongitude";
            this.TBScopeLongitude.ReadOnly = true;
            this.TBScopeLongitude.Size = new System.Drawing.Size(67, 20);
            this.TBScopeLongitude.TabIndex = 96;
            this.TBScopeLongitude.Text = "Scope Longitude";
            // 
            // TBHowManyInits
            // 
            this.TBHowManyInits.Location = new System.Drawing.Point(329, 14);
            this.TBHowManyInits.Name = "TBHowManyInits";
            this.TBHowManyInits.ReadOnly = true;
            this.TBHowManyInits.Size = new System.Drawing.Size(20, 20);
            this.TBHowManyInits.TabIndex = 95;
            this.TBHowManyInits.Text = "00";
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(356, 14);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(113, 20);
            this.label27.TabIndex = 94;
            this.label27.Text = "How Many Cal Star(s)";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BTKeepUp
            // 
            this.BTKeepUp.Location = new System.Drawing.Point(7, 139);
            this.BTKeepUp.Name = "BTKeepUp";
            this.BTKeepUp.Size = new System.Drawing.Size(100, 69);
            this.BTKeepUp.TabIndex = 93;
            this.BTKeepUp.Text = "Keep Window Up! (Manual  Control)";
            this.BTKeepUp.Click += new System.EventHandler(this.BTKeepUp_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(20, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 20);
            this.label1.TabIndex = 76;
            this.label1.Text = "Init Right Asc";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ButOffset
            // 
            this.ButOffset.Location = new System.Drawing.Point(113, 139);
            this.ButOffset.Name = "ButOffset";
            this.ButOffset.Size = new System.Drawing.Size(74, 69);
            this.ButOffset.TabIndex = 92;
            this.ButOffset.Text = "Simple Offset Init";
            this.ButOffset.Click += new System.EventHandler(this.ButOffset_Click);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(247, 55);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 20);
            this.label7.TabIndex = 90;
            this.label7.Text = "Scope Latitude";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TBScopeLatitude
            // 
            this.TBScopeLatitude.Location = new System.Drawing.Point(173, 55);
            this.TBScopeLatitude.Name = "TBScopeLatitude";
            this.TBScopeLatitude.ReadOnly = true;
            this.TBScopeLatitude.Size = new System.Drawing.Size(67, 20);
            this.TBScopeLatitude.TabIndex = 89;
            this.TBScopeLatitude.Text = "Scope Latitude";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(33, 111);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(60, 20);
            this.label6.TabIndex = 88;
            this.label6.Text = "Init Altitude";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TBInitAlt
            // 
            this.TBInitAlt.Location = new System.Drawing.Point(100, 111);
            this.TBInitAlt.Name = "TBInitAlt";
            this.TBInitAlt.ReadOnly = true;
            this.TBInitAlt.Size = new System.Drawing.Size(67, 20);
            this.TBInitAlt.TabIndex = 87;
            this.TBInitAlt.Text = "Init Altitude";
            // 
            // TBInitAz
            // 
            this.TBInitAz.Location = new System.Drawing.Point(100, 83);
            this.TBInitAz.Name = "TBInitAz";
            this.TBInitAz.ReadOnly = true;
            this.TBInitAz.Size = new System.Drawing.Size(67, 20);
            this.TBInitAz.TabIndex = 83;
            this.TBInitAz.Text = "Init Azimuth";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(27, 83);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 20);
            this.label5.TabIndex = 82;
            this.label5.Text = "Init Azimuth";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TBInitDec
            // 
            this.TBInitDec.Location = new System.Drawing.Point(100, 55);
            this.TBInitDec.Name = "TBInitDec";
            this.TBInitDec.ReadOnly = true;
            this.TBInitDec.Size = new System.Drawing.Size(67, 20);
            this.TBInitDec.TabIndex = 80;
            this.TBInitDec.Text = "Init Dec";
            // 
            // TBInitHrAng
            // 
            this.TBInitHrAng.Location = new System.Drawing.Point(173, 28);
            this.TBInitHrAng.Name = "TBInitHrAng";
            this.TBInitHrAng.ReadOnly = true;
            this.TBInitHrAng.Size = new System.Drawing.Size(67, 20);
            this.TBInitHrAng.TabIndex = 77;
            this.TBInitHrAng.Text = "Hr Angle";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(249, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 20);
            this.label2.TabIndex = 78;
            this.label2.Text = "Init Hour Angle";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BTLoadNewInit
            // 
            this.BTLoadNewInit.Location = new System.Drawing.Point(193, 139);
            this.BTLoadNewInit.Name = "BTLoadNewInit";
            this.BTLoadNewInit.Size = new System.Drawing.Size(74, 69);
            this.BTLoadNewInit.TabIndex = 91;
            this.BTLoadNewInit.Text = "Load Cal Star";
            this.BTLoadNewInit.Click += new System.EventHandler(this.BTLoadNewInit_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(13, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 20);
            this.label3.TabIndex = 79;
            this.label3.Text = "Init Declination";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RBLookingWest
            // 
            this.RBLookingWest.Location = new System.Drawing.Point(8, 216);
            this.RBLookingWest.Name = "RBLookingWest";
            this.RBLookingWest.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RBLookingWest.Size = new System.Drawing.Size(174, 22);
            this.RBLookingWest.TabIndex = 74;
            this.RBLookingWest.Text = "GEM Scope is looking West";
            // 
            // RBLookingEast
            // 
            this.RBLookingEast.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.RBLookingEast.Location = new System.Drawing.Point(208, 216);
            this.RBLookingEast.Name = "RBLookingEast";
            this.RBLookingEast.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RBLookingEast.Size = new System.Drawing.Size(167, 22);
            this.RBLookingEast.TabIndex = 81;
            this.RBLookingEast.Text = "GEM Scope is looking East";
            this.RBLookingEast.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // EStop
            // 
            this.EStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EStop.Location = new System.Drawing.Point(273, 139);
            this.EStop.Name = "EStop";
            this.EStop.Size = new System.Drawing.Size(67, 69);
            this.EStop.TabIndex = 98;
            this.EStop.Text = "E-STOP";
            this.EStop.Click += new System.EventHandler(this.EStop_Click);
            // 
            // ButCancel
            // 
            this.ButCancel.Location = new System.Drawing.Point(413, 139);
            this.ButCancel.Name = "ButCancel";
            this.ButCancel.Size = new System.Drawing.Size(63, 69);
            this.ButCancel.TabIndex = 84;
            this.ButCancel.Text = "Cancel";
            this.ButCancel.Click += new System.EventHandler(this.ButCancel_Click);
            // 
            // ButOK
            // 
            this.ButOK.Location = new System.Drawing.Point(347, 139);
            this.ButOK.Name = "ButOK";
            this.ButOK.Size = new System.Drawing.Size(62, 69);
            this.ButOK.TabIndex = 73;
            this.ButOK.Text = "OK";
            this.ButOK.Click += new System.EventHandler(this.ButOK_Click);
            // 
            // BTSetColors
            // 
            this.BTSetColors.Location = new System.Drawing.Point(432, 216);
            this.BTSetColors.Name = "BTSetColors";
            this.BTSetColors.Size = new System.Drawing.Size(47, 21);
            this.BTSetColors.TabIndex = 99;
            this.BTSetColors.Text = "Colors";
            this.BTSetColors.Click += new System.EventHandler(this.BTSetColors_Click);
            // 
            // TBInitRA
            // 
            this.TBInitRA.Location = new System.Drawing.Point(100, 28);
            this.TBInitRA.Name = "TBInitRA";
            this.TBInitRA.ReadOnly = true;
            this.TBInitRA.Size = new System.Drawing.Size(67, 20);
            this.TBInitRA.TabIndex = 75;
            this.TBInitRA.Text = "Rt Asc";
            // 
            // LBRMSErrAll
            // 
            this.LBRMSErrAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBRMSErrAll.Location = new System.Drawing.Point(336, 35);
            this.LBRMSErrAll.Name = "LBRMSErrAll";
            this.LBRMSErrAll.Size = new System.Drawing.Size(133, 14);
            this.LBRMSErrAll.TabIndex = 85;
            this.LBRMSErrAll.Text = "RMSErrAll";
            // 
            // LBPeakErrAll
            // 
            this.LBPeakErrAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LBPeakErrAll.Location = new System.Drawing.Point(333, 55);
            this.LBPeakErrAll.Name = "LBPeakErrAll";
            this.LBPeakErrAll.Size = new System.Drawing.Size(134, 14);
            this.LBPeakErrAll.TabIndex = 86;
            this.LBPeakErrAll.Text = "PeakErrAll";
            // 
            // BTOnlyLoadCalStar
            // 
            this.BTOnlyLoadCalStar.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTOnlyLoadCalStar.Location = new System.Drawing.Point(336, 80);
            this.BTOnlyLoadCalStar.Name = "BTOnlyLoadCalStar";
            this.BTOnlyLoadCalStar.Size = new System.Drawing.Size(152, 24);
            this.BTOnlyLoadCalStar.TabIndex = 103;
            this.BTOnlyLoadCalStar.Text = "Just Load Star (No Terms)";
            this.BTOnlyLoadCalStar.Click += new System.EventHandler(this.BTOnlyLoadCalStar_Click);
            // 
            // BTCalcOffsets
            // 
            this.BTCalcOffsets.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BTCalcOffsets.Location = new System.Drawing.Point(336, 109);
            this.BTCalcOffsets.Name = "BTCalcOffsets";
            this.BTCalcOffsets.Size = new System.Drawing.Size(152, 24);
            this.BTCalcOffsets.TabIndex = 104;
            this.BTCalcOffsets.Text = "Calc Only Offsets/Align";
            this.BTCalcOffsets.Click += new System.EventHandler(this.BTCalcOffsets_Click);
            // 
            // CBSaveAbsoluteOffsets
            // 
            this.CBSaveAbsoluteOffsets.AutoSize = true;
            this.CBSaveAbsoluteOffsets.Location = new System.Drawing.Point(16, 8);
            this.CBSaveAbsoluteOffsets.Name = "CBSaveAbsoluteOffsets";
            this.CBSaveAbsoluteOffsets.Size = new System.Drawing.Size(174, 17);
            this.CBSaveAbsoluteOffsets.TabIndex = 105;
            this.CBSaveAbsoluteOffsets.Text = "Save Absolute Encoder Offsets";
            this.CBSaveAbsoluteOffsets.UseVisualStyleBackColor = true;
            // 
            // InitForm
            // 
            this.ClientSize = new System.Drawing.Size(486, 246);
            this.ControlBox = false;
            this.Controls.Add(this.CBSaveAbsoluteOffsets);
            this.Controls.Add(this.BTCalcOffsets);
            this.Controls.Add(this.BTOnlyLoadCalStar);
            this.Controls.Add(this.BTHelp);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.TBAltOffset);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.TBScopeLongitude);
            this.Controls.Add(this.TBHowManyInits);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.BTKeepUp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ButOffset);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.TBScopeLatitude);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.TBInitAlt);
            this.Controls.Add(this.TBInitAz);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.TBInitDec);
            this.Controls.Add(this.TBInitHrAng);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.BTLoadNewInit);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.RBLookingWest);
            this.Controls.Add(this.RBLookingEast);
            this.Controls.Add(this.EStop);
            this.Controls.Add(this.ButCancel);
            this.Controls.Add(this.ButOK);
            this.Controls.Add(this.BTSetColors);
            this.Controls.Add(this.TBInitRA);
            this.Controls.Add(this.LBRMSErrAll);
            this.Controls.Add(this.LBPeakErrAll);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InitForm";
            this.Text = "InitPoint";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.InitForm_Closing);
            this.Deactivate += new System.EventHandler(this.InitForm_Deactivate);
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion


        /// <summary>
        /// OK runs the default action only if this session has not loaded, offset or star-only
        /// loaded, and the form is not locked. It then ends the session by hiding the form.
        /// </summary>
        private void ButOK_Click(object sender, System.EventArgs e)
        {
            CancelAutoInit();
            if (AlreadyLoaded < 0 && !DidOffset && !Locked && !StarLoaded) DoAutoInit(1);
            TelCon.NotPolite = false;               
            closed = true;
 			this.Visible=false;
 		}

        /// <summary>
        /// Runs the action chosen by TelCon.DefaultIsOffsetInit, and returns without acting when
        /// TelCon is null or not initialized. StopCnt is set afterwards so the countdown ends.
        /// </summary>
        private void DoAutoInit(int From)
        {
            if (TelCon == null)
            {
                return;
            }
            if (!TelCon.IsInitialized)
            {
                return;
            }
            CancelAutoInit();
            if (TelCon.DefaultIsOffsetInit)
            {
                OffsetClick();
            }
            else
            {
                LoadNewInit();
            }
            StopCnt = true;
        }
		/// <summary>
		/// Ends the session without an init and also clears TelCon.DoingInit.
		/// </summary>
		private void ButCancel_Click(object sender, System.EventArgs e)
		{
            CancelAutoInit();
            TelCon.NotPolite = false;    
            closed = true;
            TelCon.DoingInit = false;
            this.Visible = false;
		}

        int TmrCnt = 0;
        /// <summary>
        /// Last step reached in the current tick, written to the debug log when the tick's catch
        /// block runs.
        /// </summary>
        int Where = 0;
        /// <summary>
        /// On each tick, an idle form is hidden. An active one runs any immediate InitType action,
        /// reacts to TelCon.KEnter, advances or resets the countdown labels, and performs the
        /// default action on timeout. It then refreshes the display, all-red state and colors.
        /// </summary>
        private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            TmrCnt++;
            if (MakeItClose)
            {
                System.Threading.Thread.Sleep(15);
                return;
            }
            try
            {
                if (TelCon == null || TelCon.ShutDown) return;
            }
            catch(Exception exc)
            {
                Console.WriteLine("TelCon Exc in InitFrm! exc="+ exc.Message);
                System.Threading.Thread.Sleep(15);
                return;
            }
            Where = 1;
            // Active only while a session is open and not refused; otherwise the else branch hides
            // the form.
            if (!BadInit && !CloseInit && !closed && Visible) 
            {
                Where = 2;
                // InTimer is 1 from just before the sleep until the end of a tick. A tick that
                // finds it set bumps it and returns, and from 50 on it proceeds anyway. If it were
                // left at 1, ticks at 2 through 49 are skipped, 48 ticks or about 16 s.
                if (InTimer != 0)
                {
                    InTimer++;
                    if (InTimer < 50)
                    {
                        System.Threading.Thread.Sleep(15);
                        return;
                    }
                    Console.WriteLine("InTimerWhenInTimer ");
                }
                try
                {
                    Where = 3;
                    // The form is hidden, but the rest of this tick still runs.
                    if (InitType == 1)
                    {
                        Where = 4;
                        OffsetClick();
                            TelCon.NotPolite = false;  
                            closed = true;
                        this.Visible = false;
                    }
                    else if (InitType == 2)
                    {
                        Where = 5;
                        LoadNewInit();
                            TelCon.NotPolite = false;  
                            closed = true;
                        this.Visible = false;
                    }
                    Where = 6;
                    // KEnter forces the offset init as default, runs it unless locked, and ends
                    // the session.
                    if (TelCon.KEnter)
                    {
                        if (this.Visible)
                        {
                            TelCon.DefaultIsOffsetInit = true;
                            if (!Locked) DoAutoInit(2);
                                closed = true;
                            this.Visible = false;
                        }
                    }
                    else
                    {
                        bool escapePressed = TelCon.KEscape;
                    }
                    Where = 7;
                    InTimer = 1;
                    System.Threading.Thread.Sleep(10);
                    // Remaining time is timeout minus counted ticks times 0.333, rounded to 0.1.
                    // For example, timeout 10 and TimerCnt 6 give 10 - 1.998 = 8.002, shown as 8.
                    if (!StopCnt)
                    {
                        Where = 8;
                        if(!PauseTimer) TimerCnt++;
                        double cnt = cfg.InitWindowTimeout - TimerCnt * 0.333;
                        cnt = Math.Round(cnt, 1);
                        if (TelCon.DefaultIsOffsetInit)
                        {
                            ButOffset.Text = "Simple Offset Init (automatic in " + cnt.ToString() + " seconds)";
                        }
                        else
                        {
                            int num = TelCon.pxpW.PointXP.NumCalStars;
                            if ((cfg.Option2Bits & 0x40000000) > 0) num = TelCon.PointXP.NumCalPoints;
                            BTLoadNewInit.Text = "Load Cal Star No. " + (num + 1).ToString() + " (automatic in " + cnt.ToString() + " seconds)";
                        }
                        Where = 9;
                        // With timeout 10, tick 30 gives 9.99, not more than 10, and tick 31 gives
                        // 10.323, so the action fires on the 31st counted tick. A zero timeout
                        // never fires.
                        if (TimerCnt * 0.333 > cfg.InitWindowTimeout && cfg.InitWindowTimeout != 0)
                        {
                            try
                            {
                                // Exceptions from the action are dropped so the form still hides
                                // and InTimer is cleared.
                                if (AlreadyLoaded < 0 && !DidOffset && !Locked) DoAutoInit(4);
                            }
                            catch
                            {

                            }
                            TelCon.NotPolite = false;  
                            closed = true;
                            this.Visible = false;
                            System.Threading.Thread.Sleep(15);
                            InTimer = 0;
                            return;
                        }
                        Where = 10;
                    }
                    else
                    {
                        // Labels lose the countdown. After a load, AlreadyLoaded is set, and the
                        // count already includes that point, so the label offers to re-load that
                        // same number.
                        Where = 11;
                        int num = TelCon.pxpW.PointXP.NumCalStars;
                        if ((cfg.Option2Bits & 0x40000000) > 0) num = TelCon.PointXP.NumCalPoints;
                        ButOffset.Text = "Simple Offset Init";
                        if (AlreadyLoaded < 0)
                            BTLoadNewInit.Text = "Load Cal Star No. " + (num + 1).ToString();
                        else
                            BTLoadNewInit.Text = "Re-Load Cal Star No. " + (num).ToString();
                    }
                    Where = 12;
                    DisplayCurrent();
                    Where = 13;
                    // Applies or restores all-red colors only when TelCon.AllRed has changed since
                    // the last tick.
                    if (!(MyAllRed == TelCon.AllRed))
                    {
                        MyAllRed = TelCon.AllRed;
                        if (TelCon.AllRed) AllRedC.MakeAllRed();
                        else AllRedC.RestoreColors();
                    }
                    if (cs != null)
                    {
                        Where = 14;
                        // Picks up edits made in the color dialog opened by BTSetColors.
                        if (cs.Changed)
                        {
                            cs.Changed=false;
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
                        Where = 15;
                    }
                    System.Threading.Thread.Sleep(15);
                    InTimer = 0;
                    Where = 16;
                }
                catch
                {
                    // The debug line is written only when bit 0x2000 of OptionBits is set; InTimer
                    // is cleared so the next tick is not skipped.
                    if ((this.cfg.OptionBits & 0x2000) != 0) MyUtil.AddDebugLine("InitTimer Exception! Where=" + Where.ToString());
                    System.Threading.Thread.Sleep(15);
                    InTimer = 0;
                }
            }
            else
            {
                // Idle or refused session: keep the form hidden and clear NotPolite.
                closed = true;
                InTimer = 0;
                if(TelCon != null )TelCon.NotPolite = false; 
                this.Visible = false;
                System.Threading.Thread.Sleep(15);
            }
        }

        /// <summary>
        /// Returns true outside AlignmentMode 2 or when locked. Otherwise it warns when the stored
        /// side (AltOpposite) differs from the side predicted for the target and returns the user's
        /// answer.
        /// </summary>
        private bool InitOk()
        {
            if (cfg.AlignmentMode != 2) return true;
            if (Locked) return true;
            bool retval = true;
            if (TelCon.AltOpposite != TelCon.WillPierBeWestLookingEast(InFrmRAReal, true))
            {
                // Stops the countdown from advancing while the question is open.
                PauseTimer = true;
                string Mess;
                if(TelCon.AltOpposite)
                    Mess = "CymeRa thinks your scope is 'Looking East', but you're initing on the West side.  Are you sure you want to do this?";
                else
                    Mess = "CymeRa thinks your scope is 'Looking West', but you're initing on the East side.  Are you sure you want to do this?";

                retval =MyUtil.YesNo(Mess,
                    "Suspect Bad GEM Init!", 14, MyAllRed, false);
                PauseTimer = false;
                // A YesNoCount of zero after the question counts as yes; a positive count cancels
                // auto-init.
                if (MyUtil.YesNoCount == 0) retval = true;
                if (MyUtil.YesNoCount > 0) CancelAutoInit();
            }
            return retval;
        }

		/// <summary>
		/// Cancels auto-init even when the form is locked, then does nothing more if it is.
		/// </summary>
		private void ButOffset_Click(object sender, System.EventArgs e)
		{
            CancelAutoInit();
            if (Locked) return;
            OffsetClick();

        }
        /// <summary>
        /// Makes an offset init at the target and records it. It also sets offset as the default
        /// action for later auto-inits in this session and beyond.
        /// </summary>
        private void OffsetClick()
        {
            this.TelCon.DefaultIsOffsetInit = true;
            StarReading tmpRd = new StarReading();
            // Hour angle uses the scope's own time, not DateTime.Now as the displayed hour angle
            // does.
            tmpRd.Hr = TelCon.GetHourAngleScpTm(InFrmRAReal, TelCon.ScopeTime);
            tmpRd.Dec = this.InFrmDecReal;
            tmpRd.Ra = this.InFrmRAReal;
            TelCon.InitLookingEast = this.RBLookingEast.Checked;
            TelCon.OffsetInit(tmpRd, this.RBLookingEast.Checked,true,this.CBSaveAbsoluteOffsets.Checked);
            DidOffset = true;
        }
        /// <summary>
        /// The locked check comes before CancelAutoInit, so a locked form keeps its countdown
        /// state. A load makes star loading the default action from then on.
        /// </summary>
        private void BTLoadNewInit_Click(object sender, System.EventArgs e)
        {

            if (Locked) return;
            CancelAutoInit();

            
            LoadNewInit();
            TelCon.DefaultIsOffsetInit = false;

        }
        /// <summary>
        /// Adds or replaces a pointing point at the target. For example, with 3 points, the first
        /// call passes -1, the count becomes 4 and AlreadyLoaded is 4. The next call passes index 4
        /// to replace it. If AddInitPoint returns false, AlreadyLoaded goes back to -1 so the next
        /// call adds a new point.
        /// </summary>
        private void LoadNewInit()
        {
            StarReading rd = new StarReading();

            
            TelCon.InitLookingEast = this.RBLookingEast.Checked;

            rd.Ra = InFrmRAReal;
            rd.Dec = InFrmDecReal;
            // The hour angle comes from TelCon.RealRADecGoal.HrAz, while Ra and Dec come from the
            // form's target.
            rd.Hr = TelCon.GetHourAngleScpTm(TelCon.RealRADecGoal.HrAz, TelCon.ScopeTime);
            bool retVal = true;
            if (AlreadyLoaded < 0)
            {
                retVal = TelCon.AddInitPoint(rd, -1,this.RBLookingEast.Checked);
            }
            else
              retVal = TelCon.AddInitPoint(rd, AlreadyLoaded, RBLookingEast.Checked);
            AlreadyLoaded = TelCon.pxpW.PointXP.NumCalStars;
            if ( (cfg.Option2Bits & 0x40000000) > 0) AlreadyLoaded = TelCon.PointXP.NumCalPoints;
            if (!retVal)
            {
                AlreadyLoaded = -1;
            }
            DisplayCurrent();
        }

        /// <summary>
        /// Clears every point, then at once makes an offset init at the current target.
        /// </summary>
        private void BTClearInits_Click(object sender, System.EventArgs e)
        {
            if (Locked) return; 
            ClearInits(true);
            OffsetClick();
        }

        /// <summary>
        /// Removes all points, stops tracking, marks the scope uninitialized and resets latitude
        /// and longitude from the site config.
        /// </summary>
        private void ClearInits(bool both)
        {
            TelCon.ClearAllPXPPoints();
            AlreadyLoaded = -1;
            TelCon.DefaultIsOffsetInit = true;
            StartingInitPoints = 0;
            if (TelCon.Logging && TelCon.Tracking)
                MyUtil.AddDebugLine("Tracking Off 'cuz Cleared Inits");
            TelCon.Tracking = false;
            TelCon.ScopeInitialized = false;

            // Mode 0 uses the site latitude and mode 3 uses 90 minus it; for example, site 40
            // gives 50 before scaling by DTOR. Other modes use +90, or -90 for a southern site.
            if (cfg.AlignmentMode == 0)
                TelCon.ScopeLatitude = cfg.SiteLatitude * MyUtils.CNST.DTOR;
            else
                if (cfg.AlignmentMode == 3)
                    TelCon.ScopeLatitude = (90 - cfg.SiteLatitude) * MyUtils.CNST.DTOR;
                else
                {
                    if (cfg.SiteLatitude < 0)
                        TelCon.ScopeLatitude = -90 * MyUtils.CNST.DTOR;
                    else
                        TelCon.ScopeLatitude = 90 * MyUtils.CNST.DTOR;
                } 
            TelCon.ScopeLongitude = cfg.SiteLongitude * MyUtils.CNST.DTOR;
        }

        private void BTKeepUp_Click(object sender, System.EventArgs e)
        {
            CancelAutoInit();
        }

        /// <summary>
        /// Sets StopCnt, so ticks stop counting and show plain labels.
        /// </summary>
        private void CancelAutoInit()
        {
            StopCnt = true;
            BTKeepUp.BackColor = BGButtColor;
            BTKeepUp.Text = "Auto Init has been Canceled!";
        }

        private void EStop_Click(object sender, System.EventArgs e)
        {
            CancelAutoInit();
            // Stops the motors through TelCon after cancelling auto-init.
            TelCon.StopScopeMotors(24);
        }

        private void BTHelp_Click(object sender, System.EventArgs e)
        {
            CancelAutoInit();
            // The help window is shown only if its file was found valid.
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp(MyUtils.CNST.HelpFilePath + "HelpInit.rtf",
                "CymeRa Telescope Driver Initialize Help...", TelCon.AllRed);
            if (dh.ValidFile) dh.Show();
        }

        private void BTSetColors_Click(object sender, System.EventArgs e)
        {
            CancelAutoInit();
            cs.Show();
        }
        /// <summary>
        /// Counted ticks of about 0.333 s since DoInit, compared with cfg.InitWindowTimeout in
        /// seconds.
        /// </summary>
        private double TimerCnt = 0;
        /// <summary>
        /// When set, the timer neither counts nor fires the automatic action.
        /// </summary>
        private bool StopCnt = false;
        /// <summary>
        /// Non-zero while a tick is in progress; see the guard in timer1_Elapsed.
        /// </summary>
        private int InTimer = 0;
        /// <summary>
        /// Pulls focus straight back, so the dialog stays in front while it is up.
        /// </summary>
        private void InitForm_Deactivate(object sender, EventArgs e)
        {
            Activate();
        }

        /// <summary>
        /// Close is cancelled so the form can be reused, unless MakeItClose is set. In that case
        /// the timer is turned off and the close goes ahead.
        /// </summary>
        private void InitForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (MakeItClose)
                {
                    timer1.Enabled = false;
                    return;
                }
                TelCon.NotPolite = false;   
                e.Cancel = true;
            }
            catch
            {
            }
		
        }

        /// <summary>
        /// Adds the target as a cal star without recalculating the model. It sets StarLoaded, so OK
        /// will not also auto-init.
        /// </summary>
        private void BTOnlyLoadCalStar_Click(object sender, System.EventArgs e)
        {
            CancelAutoInit();
            if (Locked) return;
            TelCon.Wait4NextComm();
            TelCon.RealRADecGoal.HrAz = InFrmRAReal;
            TelCon.RealRADecGoal.DecAlt = InFrmDecReal;
            int num = TelCon.pxpW.PointXP.NumCalStars;
            if ((cfg.Option2Bits & 0x40000000) > 0) num = TelCon.PointXP.NumCalPoints;
            // With no points yet, an offset init is made first.
            if (num < 1)
            {
                OffsetClick();
            }
            double LST = TelCon.ScopeSiderealTime;
            double caldRa = TelCon.RealRADecGoal.HrAz;
            double caldDec = TelCon.RealRADecGoal.DecAlt;
            // The cal point stores coordinates converted by UnCookFromNowTo2000, while
            // pxpW.AddStar gets the unconverted goal values.
            MyUtil.UnCookFromNowTo2000(caldRa, caldDec, ref caldRa, ref caldDec);
            TelCon.PointXP.AddCalPoint(TelCon.GetPrimaryRads(),
                TelCon.GetSecondaryRads(),
                caldRa, caldDec,
                LST, TelCon.JulDay, DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
            TelCon.pxpW.AddStar("", TelCon.RealRADecGoal.HrAz, TelCon.RealRADecGoal.DecAlt,
                TelCon.GetSecondaryRads(), TelCon.GetPrimaryRads(), LST, TelCon.JulDay);

            StarLoaded = TelCon.StarLoadedWithoutCalculations = true;

            TelCon.pxpW.Changed = true;
        }

        /// <summary>
        /// Loads the star as in BTOnlyLoadCalStar if that has not been done, then recalibrates
        /// offset and PA. The recalibration runs only when pxpW holds more than one star.
        /// </summary>
        private void BTCalcOffsets_Click(object sender, System.EventArgs e)
        {
            CancelAutoInit();
            if (Locked) return;
            TelCon.Wait4NextComm();
            if (!StarLoaded)
            {
                TelCon.RealRADecGoal.HrAz = InFrmRAReal;
                TelCon.RealRADecGoal.DecAlt = InFrmDecReal;
                double LST = TelCon.ScopeSiderealTime;
                double caldRa = TelCon.RealRADecGoal.HrAz;
                double caldDec = TelCon.RealRADecGoal.DecAlt;
                MyUtil.UnCookFromNowTo2000(caldRa, caldDec, ref caldRa, ref caldDec);
                TelCon.PointXP.AddCalPoint(TelCon.GetPrimaryRads(),
                    TelCon.GetSecondaryRads(),
                    caldRa, caldDec,
                    LST, TelCon.JulDay, DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
                TelCon.pxpW.AddStar("", TelCon.RealRADecGoal.HrAz, TelCon.RealRADecGoal.DecAlt,
                    TelCon.GetSecondaryRads(), TelCon.GetPrimaryRads(), LST, TelCon.JulDay);

                StarLoaded = TelCon.StarLoadedWithoutCalculations = true;
            }
            if (TelCon.pxpW.PointXP.NumCalStars > 1)
            {
                TelCon.pxpW.CalibrateOffsetAndPA();
            }
            TelCon.pxpW.Changed = true;
        }

    }
}
