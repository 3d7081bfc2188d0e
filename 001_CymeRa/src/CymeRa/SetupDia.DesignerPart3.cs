/*
 * Positions, labels and wires event handlers for the setup dialog's tab controls.
 */
using System;
using System.Drawing;
using System.IO;

namespace CymeRa
{
	internal partial class SetupDia : System.Windows.Forms.Form
	{
		private void InitializeComponentPart3()
		{
			this.RBAlTickMan.CheckedChanged += new System.EventHandler(this.RBAlTickMan_CheckedChanged);
			this.RBPoliteModeAl.Location = new System.Drawing.Point(8, 64);
			this.RBPoliteModeAl.Name = "RBPoliteModeAl";
			this.RBPoliteModeAl.Size = new System.Drawing.Size(115, 20);
			this.RBPoliteModeAl.TabIndex = 61;
			this.RBPoliteModeAl.Text = "Polite Mode";
			this.RBPoliteModeAl.CheckedChanged += new System.EventHandler(this.RBPoliteModeAl_CheckedChanged);
			this.RBPreciseEncAl.Location = new System.Drawing.Point(8, 40);
			this.RBPreciseEncAl.Name = "RBPreciseEncAl";
			this.RBPreciseEncAl.Size = new System.Drawing.Size(115, 21);
			this.RBPreciseEncAl.TabIndex = 59;
			this.RBPreciseEncAl.Text = "Precise Mode";
			this.RBPreciseEncAl.CheckedChanged += new System.EventHandler(this.RBPreciseEncAl_CheckedChanged);
			this.RBIgnoreScopeEncAl.Location = new System.Drawing.Point(8, 16);
			this.RBIgnoreScopeEncAl.Name = "RBIgnoreScopeEncAl";
			this.RBIgnoreScopeEncAl.Size = new System.Drawing.Size(115, 21);
			this.RBIgnoreScopeEncAl.TabIndex = 60;
			this.RBIgnoreScopeEncAl.Text = "Ignore";
			this.RBIgnoreScopeEncAl.CheckedChanged += new System.EventHandler(this.RBIgnoreScopeEncAl_CheckedChanged);
			this.CBGerInt500Dec.Location = new System.Drawing.Point(8, 160);
			this.CBGerInt500Dec.Name = "CBGerInt500Dec";
			this.CBGerInt500Dec.Size = new System.Drawing.Size(240, 16);
			this.CBGerInt500Dec.TabIndex = 3;
			this.CBGerInt500Dec.Text = "Gurley Interpolation Correction 500K TPR";
			this.CBGerInt500Dec.CheckedChanged += new System.EventHandler(this.CBGerInt500Dec_CheckedChanged);
			this.CBGerInt320Dec.Location = new System.Drawing.Point(8, 136);
			this.CBGerInt320Dec.Name = "CBGerInt320Dec";
			this.CBGerInt320Dec.Size = new System.Drawing.Size(240, 16);
			this.CBGerInt320Dec.TabIndex = 2;
			this.CBGerInt320Dec.Text = "Gurley Interpolation Correction 320K TPR";
			this.CBGerInt320Dec.CheckedChanged += new System.EventHandler(this.CBGerInt320Dec_CheckedChanged);
			// 
			// TBAlEncSuper
			// 
			this.TBAlEncSuper.AcceptsReturn = true;
			this.TBAlEncSuper.Location = new System.Drawing.Point(8, 200);
			this.TBAlEncSuper.Multiline = true;
			this.TBAlEncSuper.Name = "TBAlEncSuper";
			this.TBAlEncSuper.Size = new System.Drawing.Size(60, 19);
			this.TBAlEncSuper.TabIndex = 36;
			this.TBAlEncSuper.Text = "12345";
			this.TBAlEncSuper.TextChanged += new System.EventHandler(this.TBAlEncSuper_TextChanged);
			this.TBAlEncSuper.Leave += new System.EventHandler(this.TBAlEncSuper_Leave);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(80, 200);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(120, 21);
			this.label13.TabIndex = 65;
			this.label13.Text = "Supervisory Threshold";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.RBCascadeRA);
			this.groupBox7.Controls.Add(this.CBGerInt500RA);
			this.groupBox7.Controls.Add(this.CBGerInt320RA);
			this.groupBox7.Controls.Add(this.RBAzTickMan);
			this.groupBox7.Controls.Add(this.RBPoliteMode);
			this.groupBox7.Controls.Add(this.RBPreciseEnc);
			this.groupBox7.Controls.Add(this.RBIgnoreScopeEnc);
			this.groupBox7.Controls.Add(this.TBAzEncSuper);
			this.groupBox7.Controls.Add(this.label21);
			this.groupBox7.Location = new System.Drawing.Point(16, 32);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(278, 232);
			this.groupBox7.TabIndex = 62;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "Azimuth/RA";
			// 
			// RBCascadeRA
			// 
			this.RBCascadeRA.Location = new System.Drawing.Point(133, 88);
			this.RBCascadeRA.Name = "RBCascadeRA";
			this.RBCascadeRA.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.RBCascadeRA.Size = new System.Drawing.Size(120, 21);
			this.RBCascadeRA.TabIndex = 65;
			this.RBCascadeRA.Text = "Cascade Mode";
			this.RBCascadeRA.CheckedChanged += new System.EventHandler(this.RBCascadeRA_CheckedChanged);
			// 
			// CBGerInt500RA
			// 
			this.CBGerInt500RA.Location = new System.Drawing.Point(0, 160);
			this.CBGerInt500RA.Name = "CBGerInt500RA";
			this.CBGerInt500RA.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBGerInt500RA.Size = new System.Drawing.Size(232, 16);
			this.CBGerInt500RA.TabIndex = 1;
			this.CBGerInt500RA.Text = "Gurley Interpolation Correction 500K TPR";
			this.CBGerInt500RA.CheckedChanged += new System.EventHandler(this.CBGerInt500RA_CheckedChanged);
			// 
			// CBGerInt320RA
			// 
			this.CBGerInt320RA.Location = new System.Drawing.Point(0, 136);
			this.CBGerInt320RA.Name = "CBGerInt320RA";
			this.CBGerInt320RA.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBGerInt320RA.Size = new System.Drawing.Size(232, 16);
			this.CBGerInt320RA.TabIndex = 0;
			this.CBGerInt320RA.Text = "Gurley Interpolation Correction 320K TPR";
			this.CBGerInt320RA.CheckedChanged += new System.EventHandler(this.CBGerInt320RA_CheckedChanged);
			// 
			// RBAzTickMan
			// 
			this.RBAzTickMan.Location = new System.Drawing.Point(160, 112);
			this.RBAzTickMan.Name = "RBAzTickMan";
			this.RBAzTickMan.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.RBAzTickMan.Size = new System.Drawing.Size(93, 21);
			this.RBAzTickMan.TabIndex = 64;
			this.RBAzTickMan.Text = "Tick Mngmnt";
			this.RBAzTickMan.CheckedChanged += new System.EventHandler(this.RBAzTickMan_CheckedChanged);
			// 
			// RBPoliteMode
			// 
			this.RBPoliteMode.Location = new System.Drawing.Point(133, 64);
			this.RBPoliteMode.Name = "RBPoliteMode";
			this.RBPoliteMode.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.RBPoliteMode.Size = new System.Drawing.Size(120, 21);
			this.RBPoliteMode.TabIndex = 39;
			this.RBPoliteMode.Text = "Polite Mode";
			this.RBPoliteMode.CheckedChanged += new System.EventHandler(this.RBPoliteMode_CheckedChanged);
			// 
			// RBPreciseEnc
			// 
			this.RBPreciseEnc.Location = new System.Drawing.Point(133, 40);
			this.RBPreciseEnc.Name = "RBPreciseEnc";
			this.RBPreciseEnc.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.RBPreciseEnc.Size = new System.Drawing.Size(120, 21);
			this.RBPreciseEnc.TabIndex = 40;
			this.RBPreciseEnc.Text = "Precise Mode";
			this.RBPreciseEnc.CheckedChanged += new System.EventHandler(this.RBPreciseEnc_CheckedChanged);
			// 
			// RBIgnoreScopeEnc
			// 
			this.RBIgnoreScopeEnc.Location = new System.Drawing.Point(133, 16);
			this.RBIgnoreScopeEnc.Name = "RBIgnoreScopeEnc";
			this.RBIgnoreScopeEnc.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.RBIgnoreScopeEnc.Size = new System.Drawing.Size(120, 20);
			this.RBIgnoreScopeEnc.TabIndex = 38;
			this.RBIgnoreScopeEnc.Text = "Ignore";
			this.RBIgnoreScopeEnc.CheckedChanged += new System.EventHandler(this.RBIgnoreScopeEnc_CheckedChanged);
			// 
			// TBAzEncSuper
			// 
			this.TBAzEncSuper.AcceptsReturn = true;
			this.TBAzEncSuper.Location = new System.Drawing.Point(200, 200);
			this.TBAzEncSuper.Multiline = true;
			this.TBAzEncSuper.Name = "TBAzEncSuper";
			this.TBAzEncSuper.Size = new System.Drawing.Size(53, 19);
			this.TBAzEncSuper.TabIndex = 35;
			this.TBAzEncSuper.Text = "12345";
			this.TBAzEncSuper.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.TBAzEncSuper.TextChanged += new System.EventHandler(this.TBAzEncSuper_TextChanged);
			this.TBAzEncSuper.Leave += new System.EventHandler(this.TBAzEncSuper_Leave);
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(48, 200);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(120, 21);
			this.label21.TabIndex = 37;
			this.label21.Text = "Supervisory Threshold";
			this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// TCMountParms
			// 
			this.TCMountParms.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.TCMountParms.Controls.Add(this.groupBox11);
			this.TCMountParms.Controls.Add(this.label10);
			this.TCMountParms.Controls.Add(this.label37);
			this.TCMountParms.Controls.Add(this.CBAPECWormAngleToPempro);
			this.TCMountParms.Controls.Add(this.TBAlGain);
			this.TCMountParms.Controls.Add(this.CBTrackOnlySidereal);
			this.TCMountParms.Controls.Add(this.label36);
			this.TCMountParms.Controls.Add(this.CBDeActivateDecCosines);
			this.TCMountParms.Controls.Add(this.label35);
			this.TCMountParms.Controls.Add(this.CBSlewAboveHorizon);
			this.TCMountParms.Controls.Add(this.TBAzGain);
			this.TCMountParms.Controls.Add(this.CBUsingAbsoluteEncoders);
			this.TCMountParms.Controls.Add(this.TBSlewB4Al);
			this.TCMountParms.Controls.Add(this.TBAltLimit);
			this.TCMountParms.Controls.Add(this.TBSlewB4Az);
			this.TCMountParms.Controls.Add(this.tbFuzzyMeridianWest);
			this.TCMountParms.Controls.Add(this.RBAltAlt);
			this.TCMountParms.Controls.Add(this.CBMotors2ManOnPark);
			this.TCMountParms.Controls.Add(this.CBJoystickEnable);
			this.TCMountParms.Controls.Add(this.CBUseCymeraHRZ);
			this.TCMountParms.Controls.Add(this.CBApproachDecSameDirection);
			this.TCMountParms.Controls.Add(this.BTHelp4);
			this.TCMountParms.Controls.Add(this.OK4);
			this.TCMountParms.Controls.Add(this.Cancel4);
			this.TCMountParms.Controls.Add(this.label30);
			this.TCMountParms.Controls.Add(this.CBAzNoWrap);
			this.TCMountParms.Controls.Add(this.CBAutoTrack);
			this.TCMountParms.Controls.Add(this.CBLockDec);
			this.TCMountParms.Controls.Add(this.cbAutoGFlip);
			this.TCMountParms.Controls.Add(this.RBEquatorial);
			this.TCMountParms.Controls.Add(this.RBGermEquatorial);
			this.TCMountParms.Controls.Add(this.RBAltAz);
			this.TCMountParms.Controls.Add(this.CBGEMFlipOnTrackEnd);
			this.TCMountParms.Controls.Add(this.label2);
			this.TCMountParms.Controls.Add(this.groupBox4);
			this.TCMountParms.Location = new System.Drawing.Point(4, 22);
			this.TCMountParms.Name = "TCMountParms";
			this.TCMountParms.Size = new System.Drawing.Size(702, 381);
			this.TCMountParms.TabIndex = 3;
			this.TCMountParms.Text = "Mount Parms I";
			// 
			// groupBox11
			// 
			this.groupBox11.Controls.Add(this.LBPrimaryRaw);
			this.groupBox11.Controls.Add(this.BTMemorizeLimitCW);
			this.groupBox11.Controls.Add(this.BTMemorizeLimitCCW);
			this.groupBox11.Controls.Add(this.label54);
			this.groupBox11.Controls.Add(this.label55);
			this.groupBox11.Controls.Add(this.TBLimitAnglePrimaryCCW);
			this.groupBox11.Controls.Add(this.TBLimitAnglePrimaryCW);
			this.groupBox11.Location = new System.Drawing.Point(358, 135);
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.Size = new System.Drawing.Size(299, 100);
			this.groupBox11.TabIndex = 107;
			this.groupBox11.TabStop = false;
			this.groupBox11.Text = "Primary Axis Limits";
			// 
			// LBPrimaryRaw
			// 
			this.LBPrimaryRaw.Location = new System.Drawing.Point(111, 16);
			this.LBPrimaryRaw.Name = "LBPrimaryRaw";
			this.LBPrimaryRaw.Size = new System.Drawing.Size(63, 21);
			this.LBPrimaryRaw.TabIndex = 112;
			this.LBPrimaryRaw.Text = "CCW";
			this.LBPrimaryRaw.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// BTMemorizeLimitCW
			// 
			this.BTMemorizeLimitCW.Location = new System.Drawing.Point(179, 68);
			this.BTMemorizeLimitCW.Name = "BTMemorizeLimitCW";
			this.BTMemorizeLimitCW.Size = new System.Drawing.Size(114, 21);
			this.BTMemorizeLimitCW.TabIndex = 111;
			this.BTMemorizeLimitCW.Text = "Memorize CW";
			this.BTMemorizeLimitCW.Click += new System.EventHandler(this.BTMemorizeLimitCW_Click);
			// 
			// BTMemorizeLimitCCW
			// 
			this.BTMemorizeLimitCCW.Location = new System.Drawing.Point(6, 68);
			this.BTMemorizeLimitCCW.Name = "BTMemorizeLimitCCW";
			this.BTMemorizeLimitCCW.Size = new System.Drawing.Size(114, 21);
			this.BTMemorizeLimitCCW.TabIndex = 110;
			this.BTMemorizeLimitCCW.Text = "Memorize CCW";
			this.BTMemorizeLimitCCW.Click += new System.EventHandler(this.BTMemorizeLimitCCW_Click);
			// 
			// label54
			// 
			this.label54.Location = new System.Drawing.Point(195, 22);
			this.label54.Name = "label54";
			this.label54.Size = new System.Drawing.Size(63, 21);
			this.label54.TabIndex = 109;
			this.label54.Text = "CW";
			this.label54.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label55
			// 
			this.label55.Location = new System.Drawing.Point(11, 22);
			this.label55.Name = "label55";
			this.label55.Size = new System.Drawing.Size(63, 21);
			this.label55.TabIndex = 108;
			this.label55.Text = "CCW";
			this.label55.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// TBLimitAnglePrimaryCCW
			// 
			this.TBLimitAnglePrimaryCCW.Location = new System.Drawing.Point(6, 43);
			this.TBLimitAnglePrimaryCCW.Multiline = true;
			this.TBLimitAnglePrimaryCCW.Name = "TBLimitAnglePrimaryCCW";
			this.TBLimitAnglePrimaryCCW.Size = new System.Drawing.Size(114, 19);
			this.TBLimitAnglePrimaryCCW.TabIndex = 109;
			this.TBLimitAnglePrimaryCCW.Text = "12345";
			this.TBLimitAnglePrimaryCCW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.TBLimitAnglePrimaryCCW.TextChanged += new System.EventHandler(this.TBLimitAnglePrimaryCCW_TextChanged);
			this.TBLimitAnglePrimaryCCW.Leave += new System.EventHandler(this.TBLimitAnglePrimaryCCW_Leave);
			// 
			// TBLimitAnglePrimaryCW
			// 
			this.TBLimitAnglePrimaryCW.Location = new System.Drawing.Point(179, 43);
			this.TBLimitAnglePrimaryCW.Multiline = true;
			this.TBLimitAnglePrimaryCW.Name = "TBLimitAnglePrimaryCW";
			this.TBLimitAnglePrimaryCW.Size = new System.Drawing.Size(114, 19);
			this.TBLimitAnglePrimaryCW.TabIndex = 108;
			this.TBLimitAnglePrimaryCW.Text = "12345";
			this.TBLimitAnglePrimaryCW.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.TBLimitAnglePrimaryCW.TextChanged += new System.EventHandler(this.TBLimitAnglePrimaryCW_TextChanged);
			this.TBLimitAnglePrimaryCW.Leave += new System.EventHandler(this.TBLimitAnglePrimaryCW_Leave);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(435, 269);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(114, 21);
			this.label10.TabIndex = 70;
			this.label10.Text = "  Gain   ";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label37
			// 
			this.label37.Location = new System.Drawing.Point(435, 291);
			this.label37.Name = "label37";
			this.label37.Size = new System.Drawing.Size(114, 21);
			this.label37.TabIndex = 92;
			this.label37.Text = "Slew Before Amount";
			this.label37.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// CBAPECWormAngleToPempro
			// 
			this.CBAPECWormAngleToPempro.Location = new System.Drawing.Point(191, 7);
			this.CBAPECWormAngleToPempro.Name = "CBAPECWormAngleToPempro";
			this.CBAPECWormAngleToPempro.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBAPECWormAngleToPempro.Size = new System.Drawing.Size(139, 42);
			this.CBAPECWormAngleToPempro.TabIndex = 106;
			this.CBAPECWormAngleToPempro.TabStop = false;
			this.CBAPECWormAngleToPempro.Text = "Return APEC Worm Angle to PemPro";
			this.CBAPECWormAngleToPempro.CheckedChanged += new System.EventHandler(this.CBAPECWormAngleToPempro_CheckedChanged);
			// 
			// TBAlGain
			// 
			this.TBAlGain.Location = new System.Drawing.Point(559, 269);
			this.TBAlGain.Multiline = true;
			this.TBAlGain.Name = "TBAlGain";
			this.TBAlGain.Size = new System.Drawing.Size(60, 19);
			this.TBAlGain.TabIndex = 71;
			this.TBAlGain.Text = "12345";
			this.TBAlGain.TextChanged += new System.EventHandler(this.TBAlGain_TextChanged);
			this.TBAlGain.Leave += new System.EventHandler(this.TBAlGain_Leave);
			// 
			// CBTrackOnlySidereal
			// 
			this.CBTrackOnlySidereal.Location = new System.Drawing.Point(516, 29);
			this.CBTrackOnlySidereal.Name = "CBTrackOnlySidereal";
			this.CBTrackOnlySidereal.Size = new System.Drawing.Size(183, 22);
			this.CBTrackOnlySidereal.TabIndex = 105;
			this.CBTrackOnlySidereal.TabStop = false;
			this.CBTrackOnlySidereal.Text = "Track Only Sidereal (No PXP)";
			this.CBTrackOnlySidereal.CheckedChanged += new System.EventHandler(this.CBTrackWithPointXP_CheckedChanged);
			this.CBTrackOnlySidereal.MouseEnter += new System.EventHandler(this.CBTrackOnlySidereal_MouseEnter);
			// 
			// label36
			// 
			this.label36.Location = new System.Drawing.Point(556, 248);
			this.label36.Name = "label36";
			this.label36.Size = new System.Drawing.Size(63, 21);
			this.label36.TabIndex = 90;
			this.label36.Text = "Al/Dec";
			this.label36.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// CBDeActivateDecCosines
			// 
			this.CBDeActivateDecCosines.Location = new System.Drawing.Point(25, 345);
			this.CBDeActivateDecCosines.Name = "CBDeActivateDecCosines";
			this.CBDeActivateDecCosines.Size = new System.Drawing.Size(315, 25);
			this.CBDeActivateDecCosines.TabIndex = 104;
			this.CBDeActivateDecCosines.TabStop = false;
			this.CBDeActivateDecCosines.Text = "Disable Dec(Alt) Cosines for Pan/Guide (Relay guiding only)";
			this.CBDeActivateDecCosines.CheckedChanged += new System.EventHandler(this.CBDeActivateDecCosines_CheckedChanged);
			// 
			// label35
			// 
			this.label35.Location = new System.Drawing.Point(372, 248);
			this.label35.Name = "label35";
			this.label35.Size = new System.Drawing.Size(63, 21);
			this.label35.TabIndex = 89;
			this.label35.Text = "Az/Ra";
			this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// CBSlewAboveHorizon
			// 
			this.CBSlewAboveHorizon.Location = new System.Drawing.Point(516, 69);
			this.CBSlewAboveHorizon.Name = "CBSlewAboveHorizon";
			this.CBSlewAboveHorizon.Size = new System.Drawing.Size(168, 36);
			this.CBSlewAboveHorizon.TabIndex = 103;
			this.CBSlewAboveHorizon.TabStop = false;
			this.CBSlewAboveHorizon.Text = "Keep Above Horizon Limit while SLewing";
			this.CBSlewAboveHorizon.CheckedChanged += new System.EventHandler(this.CBSlewAboveHorizon_CheckedChanged);
			// 
			// TBAzGain
			// 
			this.TBAzGain.Location = new System.Drawing.Point(375, 269);
			this.TBAzGain.Multiline = true;
			this.TBAzGain.Name = "TBAzGain";
			this.TBAzGain.Size = new System.Drawing.Size(60, 19);
			this.TBAzGain.TabIndex = 72;
			this.TBAzGain.Text = "12345";
			this.TBAzGain.TextChanged += new System.EventHandler(this.TBAzGain_TextChanged);
			this.TBAzGain.Leave += new System.EventHandler(this.TBAzGain_Leave);
			// 
			// CBUsingAbsoluteEncoders
			// 
			this.CBUsingAbsoluteEncoders.Location = new System.Drawing.Point(516, 52);
			this.CBUsingAbsoluteEncoders.Name = "CBUsingAbsoluteEncoders";
			this.CBUsingAbsoluteEncoders.Size = new System.Drawing.Size(168, 20);
			this.CBUsingAbsoluteEncoders.TabIndex = 102;
			this.CBUsingAbsoluteEncoders.TabStop = false;
			this.CBUsingAbsoluteEncoders.Text = "Using Absolute Encoders";
			this.CBUsingAbsoluteEncoders.CheckedChanged += new System.EventHandler(this.CBUsingAbsoluteEncoders_CheckedChanged);
			// 
			// TBSlewB4Al
			// 
			this.TBSlewB4Al.Location = new System.Drawing.Point(559, 291);
			this.TBSlewB4Al.Multiline = true;
			this.TBSlewB4Al.Name = "TBSlewB4Al";
			this.TBSlewB4Al.Size = new System.Drawing.Size(60, 19);
			this.TBSlewB4Al.TabIndex = 93;
			this.TBSlewB4Al.Text = "12345";
			this.TBSlewB4Al.TextChanged += new System.EventHandler(this.TBSlewB4Al_TextChanged);
			this.TBSlewB4Al.Leave += new System.EventHandler(this.TBSlewB4Al_Leave);
			// 
			// TBAltLimit
			// 
			this.TBAltLimit.AcceptsReturn = true;
			this.TBAltLimit.Location = new System.Drawing.Point(454, 3);
			this.TBAltLimit.Multiline = true;
			this.TBAltLimit.Name = "TBAltLimit";
			this.TBAltLimit.Size = new System.Drawing.Size(53, 19);
			this.TBAltLimit.TabIndex = 74;
			this.TBAltLimit.Text = "12345";
			this.TBAltLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.TBAltLimit.TextChanged += new System.EventHandler(this.TBAltLimit_TextChanged);
			this.TBAltLimit.Leave += new System.EventHandler(this.TBAltLimit_Leave);
			// 
			// TBSlewB4Az
			// 
			this.TBSlewB4Az.Location = new System.Drawing.Point(375, 291);
			this.TBSlewB4Az.Multiline = true;
			this.TBSlewB4Az.Name = "TBSlewB4Az";
			this.TBSlewB4Az.Size = new System.Drawing.Size(60, 19);
			this.TBSlewB4Az.TabIndex = 94;
			this.TBSlewB4Az.Text = "12345";
			this.TBSlewB4Az.TextChanged += new System.EventHandler(this.TBSlewB4Az_TextChanged);
			this.TBSlewB4Az.Leave += new System.EventHandler(this.TBSlewB4Az_Leave);
			// 
			// tbFuzzyMeridianWest
			// 
			this.tbFuzzyMeridianWest.AcceptsReturn = true;
			this.tbFuzzyMeridianWest.Location = new System.Drawing.Point(23, 206);
			this.tbFuzzyMeridianWest.Multiline = true;
			this.tbFuzzyMeridianWest.Name = "tbFuzzyMeridianWest";
			this.tbFuzzyMeridianWest.Size = new System.Drawing.Size(60, 19);
			this.tbFuzzyMeridianWest.TabIndex = 34;
			this.tbFuzzyMeridianWest.Text = "12345";
			this.tbFuzzyMeridianWest.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbFuzzyMeridianWest.TextChanged += new System.EventHandler(this.tbFuzzyMeridianWest_TextChanged);
			this.tbFuzzyMeridianWest.Leave += new System.EventHandler(this.tbFuzzyMeridianWest_Leave);
			// 
			// RBAltAlt
			// 
			this.RBAltAlt.Location = new System.Drawing.Point(24, 27);
			this.RBAltAlt.Name = "RBAltAlt";
			this.RBAltAlt.Size = new System.Drawing.Size(142, 22);
			this.RBAltAlt.TabIndex = 91;
			this.RBAltAlt.Text = "Altitude / Altitude";
			this.RBAltAlt.CheckedChanged += new System.EventHandler(this.RBAltAlt_CheckedChanged);
			// 
			// CBMotors2ManOnPark
			// 
			this.CBMotors2ManOnPark.Location = new System.Drawing.Point(341, 75);
			this.CBMotors2ManOnPark.Name = "CBMotors2ManOnPark";
			this.CBMotors2ManOnPark.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBMotors2ManOnPark.Size = new System.Drawing.Size(168, 24);
			this.CBMotors2ManOnPark.TabIndex = 85;
			this.CBMotors2ManOnPark.TabStop = false;
			this.CBMotors2ManOnPark.Text = "Motors to Manual on Park";
			this.CBMotors2ManOnPark.CheckedChanged += new System.EventHandler(this.CBMotors2ManOnPark_CheckedChanged);
			// 
			// CBJoystickEnable
			// 
			this.CBJoystickEnable.Location = new System.Drawing.Point(341, 50);
			this.CBJoystickEnable.Name = "CBJoystickEnable";
			this.CBJoystickEnable.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBJoystickEnable.Size = new System.Drawing.Size(168, 24);
			this.CBJoystickEnable.TabIndex = 84;
			this.CBJoystickEnable.TabStop = false;
			this.CBJoystickEnable.Text = "Enable Joystick Control";
			this.CBJoystickEnable.CheckedChanged += new System.EventHandler(this.CBJoystickEnable_CheckedChanged);
			// 
			// CBUseCymeraHRZ
			// 
			this.CBUseCymeraHRZ.Location = new System.Drawing.Point(341, 28);
			this.CBUseCymeraHRZ.Name = "CBUseCymeraHRZ";
			this.CBUseCymeraHRZ.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBUseCymeraHRZ.Size = new System.Drawing.Size(168, 24);
			this.CBUseCymeraHRZ.TabIndex = 82;
			this.CBUseCymeraHRZ.TabStop = false;
			this.CBUseCymeraHRZ.Text = "Use Horizon File CymeRa.hrz";
			this.CBUseCymeraHRZ.CheckedChanged += new System.EventHandler(this.CBUseCymeraHRZ_CheckedChanged);
			// 
			// CBApproachDecSameDirection
			// 
			this.CBApproachDecSameDirection.Location = new System.Drawing.Point(178, 314);
			this.CBApproachDecSameDirection.Name = "CBApproachDecSameDirection";
			this.CBApproachDecSameDirection.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBApproachDecSameDirection.Size = new System.Drawing.Size(134, 36);
			this.CBApproachDecSameDirection.TabIndex = 80;
			this.CBApproachDecSameDirection.TabStop = false;
			this.CBApproachDecSameDirection.Text = "Approach Declination from Same Direction";
			this.CBApproachDecSameDirection.CheckedChanged += new System.EventHandler(this.CBApproachDecSameDirection_CheckedChanged);
			// 
			// BTHelp4
			// 
			this.BTHelp4.Location = new System.Drawing.Point(555, 336);
			this.BTHelp4.Name = "BTHelp4";
			this.BTHelp4.Size = new System.Drawing.Size(73, 28);
			this.BTHelp4.TabIndex = 77;
			this.BTHelp4.Text = "Help";
			this.BTHelp4.Click += new System.EventHandler(this.BTHelp4_Click);
			// 
			// OK4
			// 
			this.OK4.Location = new System.Drawing.Point(385, 336);
			this.OK4.Name = "OK4";
			this.OK4.Size = new System.Drawing.Size(80, 28);
			this.OK4.TabIndex = 75;
			this.OK4.Text = "OK";
			this.OK4.Click += new System.EventHandler(this.OK4_Click);
			// 
			// Cancel4
			// 
			this.Cancel4.Location = new System.Drawing.Point(471, 336);
			this.Cancel4.Name = "Cancel4";
			this.Cancel4.Size = new System.Drawing.Size(78, 28);
			this.Cancel4.TabIndex = 76;
			this.Cancel4.Text = "Cancel";
			this.Cancel4.Click += new System.EventHandler(this.Cancel4_Click);
			// 
			// label30
			// 
			this.label30.Location = new System.Drawing.Point(338, 3);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(107, 20);
			this.label30.TabIndex = 73;
			this.label30.Text = "Altitude Limit";
			this.label30.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// CBAzNoWrap
			// 
			this.CBAzNoWrap.Location = new System.Drawing.Point(201, 287);
			this.CBAzNoWrap.Name = "CBAzNoWrap";
			this.CBAzNoWrap.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBAzNoWrap.Size = new System.Drawing.Size(134, 29);
			this.CBAzNoWrap.TabIndex = 61;
			this.CBAzNoWrap.TabStop = false;
			this.CBAzNoWrap.Text = "Azim/RA NoWrap";
			this.CBAzNoWrap.CheckedChanged += new System.EventHandler(this.CBAzNoWrap_CheckedChanged);
			// 
			// CBAutoTrack
			// 
			this.CBAutoTrack.Location = new System.Drawing.Point(25, 307);
			this.CBAutoTrack.Name = "CBAutoTrack";
			this.CBAutoTrack.Size = new System.Drawing.Size(147, 37);
			this.CBAutoTrack.TabIndex = 59;
			this.CBAutoTrack.TabStop = false;
			this.CBAutoTrack.Text = "Track on Start (Equatorial only)";
			this.CBAutoTrack.CheckedChanged += new System.EventHandler(this.CBAutoTrack_CheckedChanged);
			// 
			// CBLockDec
			// 
			this.CBLockDec.Location = new System.Drawing.Point(26, 280);
			this.CBLockDec.Name = "CBLockDec";
			this.CBLockDec.Size = new System.Drawing.Size(142, 30);
			this.CBLockDec.TabIndex = 58;
			this.CBLockDec.TabStop = false;
			this.CBLockDec.Text = "Freeze Declination (Equatorial only)";
			this.CBLockDec.CheckedChanged += new System.EventHandler(this.CBLockDec_CheckedChanged);
			// 
			// cbAutoGFlip
			// 
			this.cbAutoGFlip.Location = new System.Drawing.Point(24, 104);
			this.cbAutoGFlip.Name = "cbAutoGFlip";
			this.cbAutoGFlip.Size = new System.Drawing.Size(224, 17);
			this.cbAutoGFlip.TabIndex = 56;
			this.cbAutoGFlip.TabStop = false;
			this.cbAutoGFlip.Text = "GEM Auto Flip GoTo";
			this.cbAutoGFlip.CheckedChanged += new System.EventHandler(this.cbAutoGFlip_CheckedChanged);
			// 
			// RBEquatorial
			// 
			this.RBEquatorial.Location = new System.Drawing.Point(24, 48);
			this.RBEquatorial.Name = "RBEquatorial";
			this.RBEquatorial.Size = new System.Drawing.Size(142, 20);
			this.RBEquatorial.TabIndex = 33;
			this.RBEquatorial.Text = "Equatorial";
			this.RBEquatorial.CheckedChanged += new System.EventHandler(this.RBEquatorial_CheckedChanged);
			// 
			// RBGermEquatorial
			// 
			this.RBGermEquatorial.Location = new System.Drawing.Point(24, 84);
			this.RBGermEquatorial.Name = "RBGermEquatorial";
			this.RBGermEquatorial.Size = new System.Drawing.Size(199, 17);
			this.RBGermEquatorial.TabIndex = 33;
			this.RBGermEquatorial.Text = "German Equ";
			this.RBGermEquatorial.CheckedChanged += new System.EventHandler(this.RBGermEquatorial_CheckedChanged);
			// 
			// RBAltAz
			// 
			this.RBAltAz.Location = new System.Drawing.Point(24, 7);
			this.RBAltAz.Name = "RBAltAz";
			this.RBAltAz.Size = new System.Drawing.Size(142, 22);
			this.RBAltAz.TabIndex = 33;
			this.RBAltAz.Text = "Alt/Az";
			this.RBAltAz.CheckedChanged += new System.EventHandler(this.RBAltAz_CheckedChanged);
			// 
			// CBGEMFlipOnTrackEnd
			// 
			this.CBGEMFlipOnTrackEnd.Location = new System.Drawing.Point(24, 124);
			this.CBGEMFlipOnTrackEnd.Name = "CBGEMFlipOnTrackEnd";
			this.CBGEMFlipOnTrackEnd.Size = new System.Drawing.Size(206, 17);
			this.CBGEMFlipOnTrackEnd.TabIndex = 60;
			this.CBGEMFlipOnTrackEnd.TabStop = false;
			this.CBGEMFlipOnTrackEnd.Text = "GEM Auto Flip Track";
			this.CBGEMFlipOnTrackEnd.CheckedChanged += new System.EventHandler(this.CBGEMFlipOnTrackEnd_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(86, 202);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(177, 28);
			this.label2.TabIndex = 55;
			this.label2.Text = "---Meridian Limit West (Degs)---";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.LBAltOppositeHysteresis);
			this.groupBox4.Controls.Add(this.TBAltOppositeHysteresis);
			this.groupBox4.Controls.Add(this.TBFuzzyMeridianWestUnder);
			this.groupBox4.Controls.Add(this.label42);
			this.groupBox4.Controls.Add(this.label41);
			this.groupBox4.Controls.Add(this.tbFuzzyMeridianEast);
			this.groupBox4.Controls.Add(this.tbFuzzyMeridianEastUnder);
			this.groupBox4.Controls.Add(this.CBReverseGuideDec);
			this.groupBox4.Controls.Add(this.tbTrackPastMeridianOverlap);
			this.groupBox4.Controls.Add(this.label40);
			this.groupBox4.Controls.Add(this.CBReverseGuideRA);
			this.groupBox4.Controls.Add(this.label39);
			this.groupBox4.Location = new System.Drawing.Point(15, 69);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(320, 208);
			this.groupBox4.TabIndex = 79;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "German Equatorial Parameters";
			// 
			// LBAltOppositeHysteresis
			// 
			this.LBAltOppositeHysteresis.Location = new System.Drawing.Point(214, 6);
			this.LBAltOppositeHysteresis.Name = "LBAltOppositeHysteresis";
			this.LBAltOppositeHysteresis.Size = new System.Drawing.Size(106, 39);
			this.LBAltOppositeHysteresis.TabIndex = 110;
			this.LBAltOppositeHysteresis.Text = "Alt Opposite Hysteresis Degs";
			this.LBAltOppositeHysteresis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TBAltOppositeHysteresis
			// 
			this.TBAltOppositeHysteresis.AcceptsReturn = true;
			this.TBAltOppositeHysteresis.Location = new System.Drawing.Point(274, 48);
			this.TBAltOppositeHysteresis.Multiline = true;
			this.TBAltOppositeHysteresis.Name = "TBAltOppositeHysteresis";
			this.TBAltOppositeHysteresis.Size = new System.Drawing.Size(45, 19);
			this.TBAltOppositeHysteresis.TabIndex = 111;
			this.TBAltOppositeHysteresis.Text = "0";
			this.TBAltOppositeHysteresis.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.TBAltOppositeHysteresis.TextChanged += new System.EventHandler(this.TBAltOppositeHysteresis_TextChanged);
			this.TBAltOppositeHysteresis.Leave += new System.EventHandler(this.TBAltOppositeHysteresis_Leave);
			// 
			// TBFuzzyMeridianWestUnder
			// 
			this.TBFuzzyMeridianWestUnder.AcceptsReturn = true;
			this.TBFuzzyMeridianWestUnder.Location = new System.Drawing.Point(254, 138);
			this.TBFuzzyMeridianWestUnder.Multiline = true;
			this.TBFuzzyMeridianWestUnder.Name = "TBFuzzyMeridianWestUnder";
			this.TBFuzzyMeridianWestUnder.Size = new System.Drawing.Size(60, 19);
			this.TBFuzzyMeridianWestUnder.TabIndex = 108;
			this.TBFuzzyMeridianWestUnder.Text = "12345";
			this.TBFuzzyMeridianWestUnder.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.TBFuzzyMeridianWestUnder.TextChanged += new System.EventHandler(this.TBFuzzyMeridianWestUnder_TextChanged);
			this.TBFuzzyMeridianWestUnder.Leave += new System.EventHandler(this.TBFuzzyMeridianWestUnder_Leave);
			// 
			// label42
			// 
			this.label42.Location = new System.Drawing.Point(254, 117);
			this.label42.Name = "label42";
			this.label42.Size = new System.Drawing.Size(61, 20);
			this.label42.TabIndex = 107;
			this.label42.Text = "Under Pole";
			this.label42.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label41
			// 
			this.label41.Location = new System.Drawing.Point(7, 116);
			this.label41.Name = "label41";
			this.label41.Size = new System.Drawing.Size(61, 24);
			this.label41.TabIndex = 106;
			this.label41.Text = "Over Pole";
			this.label41.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbFuzzyMeridianEast
			// 
			this.tbFuzzyMeridianEast.AcceptsReturn = true;
			this.tbFuzzyMeridianEast.Location = new System.Drawing.Point(8, 162);
			this.tbFuzzyMeridianEast.Multiline = true;
			this.tbFuzzyMeridianEast.Name = "tbFuzzyMeridianEast";
			this.tbFuzzyMeridianEast.Size = new System.Drawing.Size(60, 19);
			this.tbFuzzyMeridianEast.TabIndex = 103;
			this.tbFuzzyMeridianEast.Text = "12345";
			this.tbFuzzyMeridianEast.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbFuzzyMeridianEast.TextChanged += new System.EventHandler(this.tbFuzzyMeridianEast_TextChanged);
			this.tbFuzzyMeridianEast.Leave += new System.EventHandler(this.tbFuzzyMeridianEast_Leave);
			// 
			// tbFuzzyMeridianEastUnder
			// 
			this.tbFuzzyMeridianEastUnder.AcceptsReturn = true;
			this.tbFuzzyMeridianEastUnder.Location = new System.Drawing.Point(254, 163);
			this.tbFuzzyMeridianEastUnder.Multiline = true;
			this.tbFuzzyMeridianEastUnder.Name = "tbFuzzyMeridianEastUnder";
			this.tbFuzzyMeridianEastUnder.Size = new System.Drawing.Size(60, 19);
			this.tbFuzzyMeridianEastUnder.TabIndex = 104;
			this.tbFuzzyMeridianEastUnder.Text = "12345";
			this.tbFuzzyMeridianEastUnder.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbFuzzyMeridianEastUnder.TextChanged += new System.EventHandler(this.tbFuzzyMeridianEastUnder_TextChanged);
			this.tbFuzzyMeridianEastUnder.Leave += new System.EventHandler(this.tbFuzzyMeridianEastUnder_Leave);
			// 
			// CBReverseGuideDec
			// 
			this.CBReverseGuideDec.Location = new System.Drawing.Point(8, 76);
			this.CBReverseGuideDec.Name = "CBReverseGuideDec";
			this.CBReverseGuideDec.Size = new System.Drawing.Size(277, 18);
			this.CBReverseGuideDec.TabIndex = 78;
			this.CBReverseGuideDec.TabStop = false;
			this.CBReverseGuideDec.Text = "Reverse Guide Mode when Looking East (Dec)";
			this.CBReverseGuideDec.CheckedChanged += new System.EventHandler(this.CBReverseGuideDec_CheckedChanged);
			// 
			// tbTrackPastMeridianOverlap
			// 
			this.tbTrackPastMeridianOverlap.AcceptsReturn = true;
			this.tbTrackPastMeridianOverlap.Location = new System.Drawing.Point(8, 186);
			this.tbTrackPastMeridianOverlap.Multiline = true;
			this.tbTrackPastMeridianOverlap.Name = "tbTrackPastMeridianOverlap";
			this.tbTrackPastMeridianOverlap.Size = new System.Drawing.Size(60, 19);
			this.tbTrackPastMeridianOverlap.TabIndex = 101;
			this.tbTrackPastMeridianOverlap.Text = "12345";
			this.tbTrackPastMeridianOverlap.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbTrackPastMeridianOverlap.TextChanged += new System.EventHandler(this.tbTrackPastMeridianOverlap_TextChanged);
			this.tbTrackPastMeridianOverlap.Leave += new System.EventHandler(this.tbTrackPastMeridianOverlap_Leave);
			// 
			// label40
			// 
			this.label40.Location = new System.Drawing.Point(71, 158);
			this.label40.Name = "label40";
			this.label40.Size = new System.Drawing.Size(177, 28);
			this.label40.TabIndex = 104;
			this.label40.Text = "---Meridian Limit East (Degs)---";
			this.label40.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// CBReverseGuideRA
			// 
			this.CBReverseGuideRA.Location = new System.Drawing.Point(10, 95);
			this.CBReverseGuideRA.Name = "CBReverseGuideRA";
			this.CBReverseGuideRA.Size = new System.Drawing.Size(275, 18);
			this.CBReverseGuideRA.TabIndex = 80;
			this.CBReverseGuideRA.TabStop = false;
			this.CBReverseGuideRA.Text = "Reverse RA Guide Mode when Looking East (RA)";
			this.CBReverseGuideRA.CheckedChanged += new System.EventHandler(this.CBReverseGuideRA_CheckedChanged);
			// 
			// label39
			// 
			this.label39.Location = new System.Drawing.Point(78, 182);
			this.label39.Name = "label39";
			this.label39.Size = new System.Drawing.Size(209, 28);
			this.label39.TabIndex = 102;
			this.label39.Text = "Track Past Meridian Overlap (Degrees)";
			this.label39.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// CBDontReverseCrossing
			// 
			this.CBDontReverseCrossing.Location = new System.Drawing.Point(86, 20);
			this.CBDontReverseCrossing.Name = "CBDontReverseCrossing";
			this.CBDontReverseCrossing.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBDontReverseCrossing.Size = new System.Drawing.Size(252, 24);
			this.CBDontReverseCrossing.TabIndex = 112;
			this.CBDontReverseCrossing.TabStop = false;
			this.CBDontReverseCrossing.Text = "Don't Reverse Slew Direction Crossing Pole";
			this.CBDontReverseCrossing.CheckedChanged += new System.EventHandler(this.CBDontReverseCrossing_CheckedChanged);
			// 
			// label56
			// 
			this.label56.Location = new System.Drawing.Point(9, 21);
			this.label56.Name = "label56";
			this.label56.Size = new System.Drawing.Size(173, 21);
			this.label56.TabIndex = 110;
			this.label56.Text = "Cal Points Pole Distance (degs)";
			this.label56.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TBCalPointsPoleDistance
			// 
			this.TBCalPointsPoleDistance.AcceptsReturn = true;
			this.TBCalPointsPoleDistance.Location = new System.Drawing.Point(188, 23);
			this.TBCalPointsPoleDistance.Multiline = true;
			this.TBCalPointsPoleDistance.Name = "TBCalPointsPoleDistance";
			this.TBCalPointsPoleDistance.Size = new System.Drawing.Size(60, 19);
			this.TBCalPointsPoleDistance.TabIndex = 109;
			this.TBCalPointsPoleDistance.Text = "12.0";
			this.TBCalPointsPoleDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.TBCalPointsPoleDistance.TextChanged += new System.EventHandler(this.TBCalPointsPoleDistance_TextChanged);
			this.TBCalPointsPoleDistance.Leave += new System.EventHandler(this.TBCalPointsPoleDistance_Leave);
			// 
			// CBAutoLoadPXPFile
			// 
			this.CBAutoLoadPXPFile.Location = new System.Drawing.Point(205, 49);
			this.CBAutoLoadPXPFile.Name = "CBAutoLoadPXPFile";
			this.CBAutoLoadPXPFile.Size = new System.Drawing.Size(168, 22);
			this.CBAutoLoadPXPFile.TabIndex = 101;
			this.CBAutoLoadPXPFile.TabStop = false;
			this.CBAutoLoadPXPFile.Text = "Load AutoLoad.pxp on Start";
			this.CBAutoLoadPXPFile.CheckedChanged += new System.EventHandler(this.CBAutoLoadPXPFile_CheckedChanged);
			// 
			// CBUseAxtiveXPXP
			// 
			this.CBUseAxtiveXPXP.Location = new System.Drawing.Point(31, 48);
			this.CBUseAxtiveXPXP.Name = "CBUseAxtiveXPXP";
			this.CBUseAxtiveXPXP.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBUseAxtiveXPXP.Size = new System.Drawing.Size(168, 24);
			this.CBUseAxtiveXPXP.TabIndex = 83;
			this.CBUseAxtiveXPXP.TabStop = false;
			this.CBUseAxtiveXPXP.Text = "Use ActiveX PointXP";
			this.CBUseAxtiveXPXP.CheckedChanged += new System.EventHandler(this.CBUseAxtiveXPXP_CheckedChanged);
			// 
			// TCTelescopeInfo
			// 
			this.TCTelescopeInfo.Controls.Add(this.BTOpenDataFolder);
			this.TCTelescopeInfo.Controls.Add(this.BTViewReadMe);
			this.TCTelescopeInfo.Controls.Add(this.label25);
			this.TCTelescopeInfo.Controls.Add(this.TBFolderForPrograms);
			this.TCTelescopeInfo.Controls.Add(this.TBFolderForCymeRaCFG);
			this.TCTelescopeInfo.Controls.Add(this.TBDescription);
			this.TCTelescopeInfo.Controls.Add(this.TBName);
			this.TCTelescopeInfo.Controls.Add(this.label33);
			this.TCTelescopeInfo.Controls.Add(this.label32);
			this.TCTelescopeInfo.Controls.Add(this.groupBox3);
			this.TCTelescopeInfo.Controls.Add(this.groupBox2);
			this.TCTelescopeInfo.Controls.Add(this.BTHelp);
			this.TCTelescopeInfo.Controls.Add(this.ButOk);
			this.TCTelescopeInfo.Controls.Add(this.Cancel);
			this.TCTelescopeInfo.Controls.Add(this.label18);
			this.TCTelescopeInfo.Controls.Add(this.label17);
			this.TCTelescopeInfo.Location = new System.Drawing.Point(4, 22);
			this.TCTelescopeInfo.Name = "TCTelescopeInfo";
			this.TCTelescopeInfo.Size = new System.Drawing.Size(702, 381);
			this.TCTelescopeInfo.TabIndex = 2;
			this.TCTelescopeInfo.Text = "Scope Info";
			// 
			// BTOpenDataFolder
			// 
			this.BTOpenDataFolder.Location = new System.Drawing.Point(193, 282);
			this.BTOpenDataFolder.Name = "BTOpenDataFolder";
			this.BTOpenDataFolder.Size = new System.Drawing.Size(173, 30);
			this.BTOpenDataFolder.TabIndex = 64;
			this.BTOpenDataFolder.Text = "Open Data Folder";
			this.BTOpenDataFolder.Click += new System.EventHandler(this.BTOpenDataFolder_Click);
			// 
			// BTViewReadMe
			// 
			this.BTViewReadMe.Location = new System.Drawing.Point(14, 282);
			this.BTViewReadMe.Name = "BTViewReadMe";
			this.BTViewReadMe.Size = new System.Drawing.Size(173, 30);
			this.BTViewReadMe.TabIndex = 63;
			this.BTViewReadMe.Text = "View Installation Readme File";
			this.BTViewReadMe.Click += new System.EventHandler(this.BTViewReadMe_Click);
			// 
			// label25
			// 
			this.label25.Location = new System.Drawing.Point(225, 58);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(307, 19);
			this.label25.TabIndex = 62;
			this.label25.Text = "Click on the above Path(s) to open a file browser.";
			this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// TBFolderForPrograms
			// 
			this.TBFolderForPrograms.Location = new System.Drawing.Point(160, 35);
			this.TBFolderForPrograms.Name = "TBFolderForPrograms";
			this.TBFolderForPrograms.ReadOnly = true;
			this.TBFolderForPrograms.Size = new System.Drawing.Size(518, 20);
			this.TBFolderForPrograms.TabIndex = 60;
			this.TBFolderForPrograms.WordWrap = false;
			this.TBFolderForPrograms.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TBFolderForPrograms_MouseUp);
			// 
			// TBFolderForCymeRaCFG
			// 
			this.TBFolderForCymeRaCFG.Location = new System.Drawing.Point(160, 10);
			this.TBFolderForCymeRaCFG.Name = "TBFolderForCymeRaCFG";
			this.TBFolderForCymeRaCFG.ReadOnly = true;
			this.TBFolderForCymeRaCFG.Size = new System.Drawing.Size(518, 20);
			this.TBFolderForCymeRaCFG.TabIndex = 58;
			this.TBFolderForCymeRaCFG.WordWrap = false;
			this.TBFolderForCymeRaCFG.TextChanged += new System.EventHandler(this.TBFolderForCymeRaCFG_TextChanged);
			this.TBFolderForCymeRaCFG.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TBFolderForCymeRaCFG_MouseUp);
			// 
			// TBDescription
			// 
			this.TBDescription.Location = new System.Drawing.Point(120, 124);
			this.TBDescription.Multiline = true;
			this.TBDescription.Name = "TBDescription";
			this.TBDescription.Size = new System.Drawing.Size(300, 19);
			this.TBDescription.TabIndex = 2;
			this.TBDescription.Text = "Has Mirror or lens, Can look through it, no problem.";
			this.TBDescription.TextChanged += new System.EventHandler(this.TBDescription_TextChanged);
			this.TBDescription.Leave += new System.EventHandler(this.TBDescription_Leave);
			// 
			// TBName
			// 
			this.TBName.Location = new System.Drawing.Point(120, 96);
			this.TBName.Multiline = true;
			this.TBName.Name = "TBName";
			this.TBName.Size = new System.Drawing.Size(120, 19);
			this.TBName.TabIndex = 1;
			this.TBName.Text = "Orion";
			this.TBName.TextChanged += new System.EventHandler(this.TBName_TextChanged);
			this.TBName.Leave += new System.EventHandler(this.TBName_Leave);
			// 
			// label33
			// 
			this.label33.Location = new System.Drawing.Point(7, 34);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(156, 19);
			this.label33.TabIndex = 61;
			this.label33.Text = "Folder forProgram Files=";
			this.label33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label32
			// 
			this.label32.Location = new System.Drawing.Point(27, 10);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(136, 19);
			this.label32.TabIndex = 59;
			this.label32.Text = "Folder for CymeRa.cfg=";
			this.label32.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.TBLatitudeDecimal);
			this.groupBox3.Controls.Add(this.CBElMeters);
			this.groupBox3.Controls.Add(this.TBLongitudeDecimal);
			this.groupBox3.Controls.Add(this.CBElFeet);
			this.groupBox3.Controls.Add(this.CBNorth);
			this.groupBox3.Controls.Add(this.CBEast);
			this.groupBox3.Controls.Add(this.TBElevation);
			this.groupBox3.Controls.Add(this.CBSouth);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.TBLongitude);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.TBLatitude);
			this.groupBox3.Controls.Add(this.CBWest);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Location = new System.Drawing.Point(273, 154);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(405, 120);
			this.groupBox3.TabIndex = 57;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Geographical Information";
			// 
			// TBLatitudeDecimal
			// 
			this.TBLatitudeDecimal.Location = new System.Drawing.Point(299, 55);
			this.TBLatitudeDecimal.Name = "TBLatitudeDecimal";
			this.TBLatitudeDecimal.ReadOnly = true;
			this.TBLatitudeDecimal.Size = new System.Drawing.Size(100, 20);
			this.TBLatitudeDecimal.TabIndex = 66;
			this.TBLatitudeDecimal.WordWrap = false;
			// 
			// CBElMeters
			// 
			this.CBElMeters.Location = new System.Drawing.Point(233, 84);
			this.CBElMeters.Name = "CBElMeters";
			this.CBElMeters.Size = new System.Drawing.Size(60, 21);
			this.CBElMeters.TabIndex = 51;
			this.CBElMeters.TabStop = false;
			this.CBElMeters.Text = "Meters";
			this.CBElMeters.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CBElMeters_MouseUp);
			// 
			// TBLongitudeDecimal
			// 
			this.TBLongitudeDecimal.Location = new System.Drawing.Point(299, 30);
			this.TBLongitudeDecimal.Name = "TBLongitudeDecimal";
			this.TBLongitudeDecimal.ReadOnly = true;
			this.TBLongitudeDecimal.Size = new System.Drawing.Size(100, 20);
			this.TBLongitudeDecimal.TabIndex = 65;
			this.TBLongitudeDecimal.WordWrap = false;
			// 
			// CBElFeet
			// 
			this.CBElFeet.Location = new System.Drawing.Point(80, 84);
			this.CBElFeet.Name = "CBElFeet";
			this.CBElFeet.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBElFeet.Size = new System.Drawing.Size(53, 21);
			this.CBElFeet.TabIndex = 54;
			this.CBElFeet.TabStop = false;
			this.CBElFeet.Text = "Feet";
			this.CBElFeet.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CBElFeet_MouseUp);
			// 
			// CBNorth
			// 
			this.CBNorth.Location = new System.Drawing.Point(80, 56);
			this.CBNorth.Name = "CBNorth";
			this.CBNorth.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBNorth.Size = new System.Drawing.Size(53, 20);
			this.CBNorth.TabIndex = 53;
			this.CBNorth.TabStop = false;
			this.CBNorth.Text = "North";
			this.CBNorth.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CBNorth_MouseUp);
			// 
			// CBEast
			// 
			this.CBEast.Location = new System.Drawing.Point(233, 28);
			this.CBEast.Name = "CBEast";
			this.CBEast.Size = new System.Drawing.Size(60, 21);
			this.CBEast.TabIndex = 52;
			this.CBEast.TabStop = false;
			this.CBEast.Text = "East";
			this.CBEast.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CBEast_MouseUp);
			// 
			// TBElevation
			// 
			this.TBElevation.AcceptsReturn = true;
			this.TBElevation.Location = new System.Drawing.Point(139, 84);
			this.TBElevation.Multiline = true;
			this.TBElevation.Name = "TBElevation";
			this.TBElevation.Size = new System.Drawing.Size(88, 19);
			this.TBElevation.TabIndex = 46;
			this.TBElevation.Text = "12345";
			this.TBElevation.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.TBElevation.TextChanged += new System.EventHandler(this.TBElevation_TextChanged);
			this.TBElevation.Leave += new System.EventHandler(this.TBElevation_Leave);
			// 
			// CBSouth
			// 
			this.CBSouth.Location = new System.Drawing.Point(233, 56);
			this.CBSouth.Name = "CBSouth";
			this.CBSouth.Size = new System.Drawing.Size(60, 20);
			this.CBSouth.TabIndex = 55;
			this.CBSouth.TabStop = false;
			this.CBSouth.Text = "South";
			this.CBSouth.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CBSouth_MouseUp);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(20, 28);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 20);
			this.label3.TabIndex = 47;
			this.label3.Text = "Longitude:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TBLongitude
			// 
			this.TBLongitude.AcceptsReturn = true;
			this.TBLongitude.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
			this.TBLongitude.Location = new System.Drawing.Point(139, 28);
			this.TBLongitude.Multiline = true;
			this.TBLongitude.Name = "TBLongitude";
			this.TBLongitude.Size = new System.Drawing.Size(88, 19);
			this.TBLongitude.TabIndex = 44;
			this.TBLongitude.Text = "12345";
			this.TBLongitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.TBLongitude.TextChanged += new System.EventHandler(this.TBLongitude_TextChanged);
			this.TBLongitude.Leave += new System.EventHandler(this.TBLongitude_Leave);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(20, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 19);
			this.label4.TabIndex = 48;
			this.label4.Text = "Latitude:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TBLatitude
			// 
			this.TBLatitude.AcceptsReturn = true;
			this.TBLatitude.Location = new System.Drawing.Point(139, 56);
			this.TBLatitude.Multiline = true;
			this.TBLatitude.Name = "TBLatitude";
			this.TBLatitude.Size = new System.Drawing.Size(88, 19);
			this.TBLatitude.TabIndex = 45;
			this.TBLatitude.Text = "12345";
			this.TBLatitude.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.TBLatitude.TextChanged += new System.EventHandler(this.TBLatitude_TextChanged);
			this.TBLatitude.Leave += new System.EventHandler(this.TBLatitude_Leave);
			// 
			// CBWest
			// 
			this.CBWest.Location = new System.Drawing.Point(80, 28);
			this.CBWest.Name = "CBWest";
			this.CBWest.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBWest.Size = new System.Drawing.Size(53, 21);
			this.CBWest.TabIndex = 50;
			this.CBWest.TabStop = false;
			this.CBWest.Text = "West";
			this.CBWest.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CBWest_MouseUp);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(20, 84);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(60, 20);
			this.label5.TabIndex = 49;
			this.label5.Text = "Elevation:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.TBAperture);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.TBFocalLength);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.RBTelInfMeters);
			this.groupBox2.Controls.Add(this.RBTelInfInches);
			this.groupBox2.Controls.Add(this.TBArea);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Location = new System.Drawing.Point(14, 152);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(248, 124);
			this.groupBox2.TabIndex = 56;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Optical Info";
			// 
			// TBAperture
			// 
			this.TBAperture.Location = new System.Drawing.Point(104, 32);
			this.TBAperture.Multiline = true;
			this.TBAperture.Name = "TBAperture";
			this.TBAperture.Size = new System.Drawing.Size(60, 19);
			this.TBAperture.TabIndex = 37;
			this.TBAperture.Text = "12345";
			this.TBAperture.TextChanged += new System.EventHandler(this.TBAperture_TextChanged);
			this.TBAperture.Leave += new System.EventHandler(this.TBAperture_Leave);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(22, 58);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(73, 20);
			this.label1.TabIndex = 43;
			this.label1.Text = "Optical Area";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TBFocalLength
			// 
			this.TBFocalLength.Location = new System.Drawing.Point(104, 86);
			this.TBFocalLength.Multiline = true;
			this.TBFocalLength.Name = "TBFocalLength";
			this.TBFocalLength.Size = new System.Drawing.Size(60, 19);
			this.TBFocalLength.TabIndex = 39;
			this.TBFocalLength.Text = "12345";
			this.TBFocalLength.TextChanged += new System.EventHandler(this.TBFocalLength_TextChanged);
			this.TBFocalLength.Leave += new System.EventHandler(this.TBFocalLength_Leave);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(22, 84);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(73, 20);
			this.label7.TabIndex = 40;
			this.label7.Text = "Focal Length";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// RBTelInfMeters
			// 
			this.RBTelInfMeters.Location = new System.Drawing.Point(168, 84);
			this.RBTelInfMeters.Name = "RBTelInfMeters";
			this.RBTelInfMeters.Size = new System.Drawing.Size(79, 21);
			this.RBTelInfMeters.TabIndex = 42;
			this.RBTelInfMeters.Text = "Meters";
			this.RBTelInfMeters.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RBTelInfMeters_MouseUp);
			// 
			// RBTelInfInches
			// 
			this.RBTelInfInches.Location = new System.Drawing.Point(168, 32);
			this.RBTelInfInches.Name = "RBTelInfInches";
			this.RBTelInfInches.Size = new System.Drawing.Size(79, 21);
			this.RBTelInfInches.TabIndex = 41;
			this.RBTelInfInches.Text = "Inches";
			this.RBTelInfInches.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RBTelInfInches_MouseUp);
			// 
			// TBArea
			// 
			this.TBArea.Location = new System.Drawing.Point(104, 60);
			this.TBArea.Multiline = true;
			this.TBArea.Name = "TBArea";
			this.TBArea.Size = new System.Drawing.Size(60, 19);
			this.TBArea.TabIndex = 38;
			this.TBArea.Text = "12345";
			this.TBArea.TextChanged += new System.EventHandler(this.TBArea_TextChanged);
			this.TBArea.Leave += new System.EventHandler(this.TBArea_Leave);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(22, 30);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(73, 20);
			this.label8.TabIndex = 36;
			this.label8.Text = "Aperture";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// BTHelp
			// 
			this.BTHelp.Location = new System.Drawing.Point(548, 279);
			this.BTHelp.Name = "BTHelp";
			this.BTHelp.Size = new System.Drawing.Size(74, 30);
			this.BTHelp.TabIndex = 26;
			this.BTHelp.Text = "Help";
			this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
			// 
			// ButOk
			// 
			this.ButOk.Location = new System.Drawing.Point(378, 279);
			this.ButOk.Name = "ButOk";
			this.ButOk.Size = new System.Drawing.Size(76, 30);
			this.ButOk.TabIndex = 24;
			this.ButOk.Text = "OK";
			this.ButOk.Click += new System.EventHandler(this.ButOk_Click);
			// 
			// Cancel
			// 
			this.Cancel.Location = new System.Drawing.Point(467, 279);
			this.Cancel.Name = "Cancel";
			this.Cancel.Size = new System.Drawing.Size(65, 30);
			this.Cancel.TabIndex = 25;
			this.Cancel.Text = "Cancel";
			this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(36, 122);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(73, 19);
			this.label18.TabIndex = 19;
			this.label18.Text = "Description";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(36, 94);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(73, 20);
			this.label17.TabIndex = 18;
			this.label17.Text = "Name";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.TCTelescopeInfo);
			this.tabControl1.Controls.Add(this.TCMountParms);
			this.tabControl1.Controls.Add(this.MountParmsII);
			this.tabControl1.Controls.Add(this.TCScopeEncoders);
			this.tabControl1.Controls.Add(this.TCMiscellaneous);
			this.tabControl1.Controls.Add(this.TCCameraStuff);
			this.tabControl1.Controls.Add(this.TCHorizonFile);
			this.tabControl1.Controls.Add(this.TCAscom);
			this.tabControl1.Controls.Add(this.TCPotentiometers);
			this.tabControl1.Controls.Add(this.PrecessCalc);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(710, 407);
			this.tabControl1.TabIndex = 77;
			// 
			// MountParmsII
			// 
			this.MountParmsII.Controls.Add(this.groupBox14);
			this.MountParmsII.Controls.Add(this.groupBox13);
			this.MountParmsII.Controls.Add(this.groupBox12);
			this.MountParmsII.Controls.Add(this.BT_Help_ParmsII);
			this.MountParmsII.Controls.Add(this.BT_Cancel_ParmsII);
			this.MountParmsII.Controls.Add(this.BT_OK_ParmsII);
			this.MountParmsII.Location = new System.Drawing.Point(4, 22);
			this.MountParmsII.Name = "MountParmsII";
			this.MountParmsII.Size = new System.Drawing.Size(702, 381);
			this.MountParmsII.TabIndex = 12;
			this.MountParmsII.Text = "Mount Parms II";
			this.MountParmsII.UseVisualStyleBackColor = true;
			// 
			// groupBox14
			// 
			this.groupBox14.Controls.Add(this.CBSmartSlewSettling);
			this.groupBox14.Controls.Add(this.label22);
			this.groupBox14.Controls.Add(this.TBSmartSlewSettleDist);
			this.groupBox14.Controls.Add(this.TBSlewSettling);
			this.groupBox14.Controls.Add(this.label31);
			this.groupBox14.Location = new System.Drawing.Point(393, 4);
			this.groupBox14.Name = "groupBox14";
			this.groupBox14.Size = new System.Drawing.Size(301, 135);
			this.groupBox14.TabIndex = 118;
			this.groupBox14.TabStop = false;
			this.groupBox14.Text = "Smart Slew Settling Parameters";
			// 
			// groupBox13
			// 
			this.groupBox13.Controls.Add(this.label77);
			this.groupBox13.Controls.Add(this.TBSlewEndTrackOrMoveSec);
			this.groupBox13.Controls.Add(this.label78);
			this.groupBox13.Controls.Add(this.TBSlewEndTrackOrMovePri);
			this.groupBox13.Controls.Add(this.label75);
			this.groupBox13.Controls.Add(this.TBSlewThresholdSec);
			this.groupBox13.Controls.Add(this.label76);
			this.groupBox13.Controls.Add(this.TBSlewThresholdPri);
			this.groupBox13.Controls.Add(this.label74);
			this.groupBox13.Controls.Add(this.label73);
		}
	}
}
