/*
 * Copies the scope configuration held in scfg into the dialog's controls, and writes the user's
 * edits back into scfg. UpdateCheckBoxes decodes the OptionBits, Option2Bits, Option3Bits and
 * Option4Bits flag words, the alignment mode and the site values into check boxes, radio buttons
 * and unit-converted text. The text-box handlers share one pattern: TextChanged joins a two-line
 * entry into one line and moves focus on, and Leave checks the range, converts to stored units,
 * saves, then shows the stored value again. CloseMe fixes the signs of the coordinates from the
 * East and North flags and rebuilds the encoder and camera bits from the radio buttons before
 * closing with Save set; CancelMe clears Save and restores the horizon backup.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using MyUtils;

namespace CymeRa
{
	internal partial class SetupDia : System.Windows.Forms.Form
	{
	    /// <summary>
	    /// Tests each flag with a bitwise AND against one power of two. Many radio-button branches
	    /// only set Checked to true when the bit is on, so a button whose bit is clear keeps
	    /// whatever state it already had. The check-box branches set both states.
	    /// </summary>
	    private void UpdateCheckBoxes()
	    {
	        // a is read once here. Any later change to OptionBits made while the controls are
	        // being set does not affect the tests that use a. The tests from the alignment switch
	        // onward read scfg.OptionBits afresh.
	        int a = this.scfg.OptionBits;
	        if ((a & 1) != 0)
	        {
	            this.RBIgnoreScopeEnc.Checked = true;
	        }

	        if ((a & 2) != 0)
	        {
	            this.RBPreciseEnc.Checked = true;
	        }

	        if ((a & 4) != 0)
	        {
	            this.RBPoliteMode.Checked = true;
	        }

	        // The two cascade options live in Option2Bits, not OptionBits.
	        // ClearAllEncoderOptionsAz clears 8388608 and ClearAllEncoderOptionsAl clears 4194304,
	        // so these two belong to the Az and Al encoder groups.
	        if ((this.scfg.Option2Bits & 8388608) != 0)
	        {
	            this.RBCascadeRA.Checked = true;
	        }

	        if ((this.scfg.Option2Bits & 4194304) != 0)
	        {
	            this.RBCascadeDec.Checked = true;
	        }

	        if ((this.scfg.Option2Bits & 16777216) != 0)
	        {
	            this.CBLogAscomGets.Checked = true;
	        }

	        // The same values 4194304 and 8388608 test different options in OptionBits than they
	        // do in Option2Bits above, because each flag word has its own bit layout.
	        if ((a & 4194304) != 0)
	        {
	            this.RBAzTickMan.Checked = true;
	        }

	        if ((a & 131072) != 0)
	        {
	            this.RBIgnoreScopeEncAl.Checked = true;
	        }

	        if ((a & 262144) != 0)
	        {
	            this.RBPreciseEncAl.Checked = true;
	        }

	        if ((a & 524288) != 0)
	        {
	            this.RBPoliteModeAl.Checked = true;
	        }

	        if ((a & 8388608) != 0)
	        {
	            this.RBAlTickMan.Checked = true;
	        }

	        if ((a & 8) != 0)
	        {
	            this.CBDragMode.Checked = true;
	        }

	        // a is reused for AlignmentMode. Values 0 to 3 pick one of four mount buttons, the
	        // same numbers the mount CheckedChanged handlers write. Any other value leaves all
	        // four buttons unchanged.
	        a = this.scfg.AlignmentMode;
	        switch (a)
	        {
	            case 0:
	                this.RBAltAz.Checked = true;
	                break;
	            case 1:
	                this.RBEquatorial.Checked = true;
	                break;
	            case 2:
	                this.RBGermEquatorial.Checked = true;
	                break;
	            case 3:
	                this.RBAltAlt.Checked = true;
	                break;
	        }

	        if ((this.scfg.OptionBits & 128) != 0)
	        {
	            this.cbAutoGFlip.Checked = true;
	        }
	        else
	        {
	            this.cbAutoGFlip.Checked = false;
	        }

	        // Inverted sense: the refraction box is checked when bit 256 is clear, and a set bit
	        // unchecks it.
	        if ((this.scfg.OptionBits & 256) == 0)
	            this.cbRefract.Checked = true;
	        else
	            cbRefract.Checked = false;

	        if ((this.scfg.OptionBits & 32768) != 0)
	        {
	            this.CBMute.Checked = true;
	        }
	        else
	        {
	            this.CBMute.Checked = false;
	        }

	        if ((this.scfg.OptionBits & 65536) != 0)
	        {
	            this.CBRates2RADec.Checked = true;
	        }
	        else
	        {
	            this.CBRates2RADec.Checked = false;
	        }

	        if ((this.scfg.OptionBits & 1048576) != 0)
	            this.CBxNutate.Checked = true;
	        else
	            CBxNutate.Checked = false;

	        if ((this.scfg.OptionBits & 2097152) != 0)
	            this.CBxAberrate.Checked = true;
	        else
	            CBxAberrate.Checked = false;

	        if ((this.scfg.Option2Bits & 131072) != 0)
	        {
	            this.CBIsPulseGuideFalse.Checked = true;
	        }
	        else
	        {
	            this.CBIsPulseGuideFalse.Checked = false;
	        }

	        if ((this.scfg.Option2Bits & 4) != 0)
	        {
	            this.CBLogASCOM.Checked = true;
	        }
	        else
	        {
	            this.CBLogASCOM.Checked = false;
	        }

	        if ((this.scfg.Option2Bits & 8) != 0)
	        {
	            this.CBLogComm.Checked = true;
	        }
	        else
	        {
	            this.CBLogComm.Checked = false;
	        }

	        if ((this.scfg.Option2Bits & 16384) != 0)
	            this.CBLogGurley.Checked = true;
	        else
	            this.CBLogGurley.Checked = false;

	        if ((this.scfg.Option2Bits & 32768) != 0)
	            this.CBInvertGurlInt.Checked = true;
	        else
	            this.CBInvertGurlInt.Checked = false;

	        if ((this.scfg.Option2Bits & 1) != 0)
	        {
	            this.CBPriorityHigh.Checked = true;
	        }
	        else
	        {
	            this.CBPriorityHigh.Checked = false;
	        }

	        if ((this.scfg.Option2Bits & 2) != 0)
	        {
	            this.CBPriorityAboveNormal.Checked = true;
	        }
	        else
	        {
	            this.CBPriorityAboveNormal.Checked = false;
	        }

	        if ((this.scfg.Option2Bits & 512) != 0)
	        {
	            CBGerInt320RA.Checked = true;
	        }
	        else
	        {
	            this.CBGerInt320RA.Checked = false;
	        }

	        if ((this.scfg.Option2Bits & 1024) != 0)
	        {
	            CBGerInt500RA.Checked = true;
	        }
	        else
	        {
	            this.CBGerInt500RA.Checked = false;
	        }

	        if ((this.scfg.Option2Bits & 2048) != 0)
	        {
	            CBGerInt320Dec.Checked = true;
	        }
	        else
	        {
	            this.CBGerInt320Dec.Checked = false;
	        }

	        if ((this.scfg.Option2Bits & 4096) != 0)
	        {
	            CBGerInt500Dec.Checked = true;
	        }
	        else
	        {
	            this.CBGerInt500Dec.Checked = false;
	        }

	        // Camera choices are spread over Option2Bits (16, 32, 64, 128, 256) and Option3Bits
	        // (1, 524288, 8388608, 16777216, 134217728). UpdateEncoderOptions clears and rewrites
	        // exactly these bits.
	        if ((this.scfg.Option2Bits & 16) != 0)

	        {
	            RBCameraNone.Checked = true;
	        }

	        if ((this.scfg.Option2Bits & 32) != 0)

	        {
	            RBCameraMaxim.Checked = true;
	        }

	        // Unlike the other camera buttons, SGP is also explicitly unchecked when its bit is
	        // clear.
	        if ((this.scfg.Option3Bits & 134217728) != 0)
	        {
	            RBCameraSGP.Checked = true;
	        }
	        else
	        {
	            RBCameraSGP.Checked = false;
	        }

	        if ((this.scfg.Option2Bits & 64) != 0)
	        {
	            RBCameraAstroArt.Checked = true;
	        }

	        if ((this.scfg.Option2Bits & 128) != 0)
	        {
	            RBCameraNebulosity.Checked = true;
	        }

	        if ((this.scfg.Option3Bits & 1) != 0)
	        {
	            RBCameraNebulosity3.Checked = true;
	        }

	        if ((this.scfg.Option3Bits & 524288) != 0)
	        {
	            RBUseIPCamera.Checked = true;
	        }

	        if ((this.scfg.Option3Bits & 8388608) != 0)
	        {
	            RBUseDSSCamera.Checked = true;
	        }

	        if ((this.scfg.Option3Bits & 16777216) != 0)
	        {
	            RBUseAtlasCam.Checked = true;
	        }

	        if ((this.scfg.Option2Bits & 256) != 0)
	        {
	            RBCameraFile.Checked = true;
	        }

	        if ((this.scfg.Option2Bits & 1048576) != 0)
	            this.CBEnableAscomHoming.Checked = true;
	        else
	            this.CBEnableAscomHoming.Checked = false;

	        if ((this.scfg.Option2Bits & 134217728) != 0)
	            this.CBBrushless.Checked = true;
	        else
	            this.CBBrushless.Checked = false;

	        if ((this.scfg.Option2Bits & 268435456) != 0)
	            this.CBApproachDecSameDirection.Checked = true;
	        else
	            this.CBApproachDecSameDirection.Checked = false;

	        if ((this.scfg.Option2Bits & 536870912) != 0)
	            this.CBUseCymeraHRZ.Checked = true;
	        else
	            this.CBUseCymeraHRZ.Checked = false;

	        if ((this.scfg.Option3Bits & 262144) != 0)
	            this.CBIgnoreSetPark.Checked = true;
	        else
	            this.CBIgnoreSetPark.Checked = false;

	        if ((this.scfg.Option2Bits & 1073741824) != 0)
	            this.CBUseAxtiveXPXP.Checked = true;
	        else
	            this.CBUseAxtiveXPXP.Checked = false;

	        if ((this.scfg.OptionBits & 1073741824) != 0)
	            CBJoystickEnable.Checked = true;
	        else
	            CBJoystickEnable.Checked = false;

	        if ((this.scfg.Option3Bits & 2) != 0)
	            this.CBMotors2ManOnPark.Checked = true;
	        else
	            this.CBMotors2ManOnPark.Checked = false;

	        if ((this.scfg.Option3Bits & 16) != 0)
	            this.CBScriptOnSlewEnd.Checked = true;
	        else
	            this.CBScriptOnSlewEnd.Checked = false;
	        if ((this.scfg.Option3Bits & 32768) != 0)
	            this.CBRunScriptOnError.Checked = true;
	        else
	            this.CBRunScriptOnError.Checked = false;
	        if ((this.scfg.Option3Bits & 32) != 0)
	            this.CBAutoLoadPXPFile.Checked = true;
	        else
	            this.CBAutoLoadPXPFile.Checked = false;

	        if ((this.scfg.Option3Bits & 64) != 0)
	            CBUsingAbsoluteEncoders.Checked = true;
	        else
	            CBUsingAbsoluteEncoders.Checked = false;

	        if ((this.scfg.Option3Bits & 67108864) != 0)
	            CBDrawGuideCamera180IfFlipped.Checked = true;
	        else
	            CBDrawGuideCamera180IfFlipped.Checked = false;

	        if ((this.scfg.Option3Bits & 536870912) != 0)
	            CBDontReverseCrossing.Checked = true;
	        else
	            CBDontReverseCrossing.Checked = false;

	        if ((this.scfg.Option3Bits & 1073741824) != 0)
	            CBOpenLoopTrackingDuringSlewEndPri.Checked = true;
	        else
	            CBOpenLoopTrackingDuringSlewEndPri.Checked = false;

	        // This is the only flag here read from Option4Bits.
	        if ((this.scfg.Option4Bits & 1) != 0)
	            CBOpenLoopTrackingDuringSlewEndSec.Checked = true;
	        else
	            CBOpenLoopTrackingDuringSlewEndSec.Checked = false;

	        if ((this.scfg.Option3Bits & 1048576) != 0)
	            CBTrackOnlySidereal.Checked = true;
	        else
	            CBTrackOnlySidereal.Checked = false;

	        if ((this.scfg.Option3Bits & 2097152) != 0)
	            CBLogTrackingInfo.Checked = true;
	        else
	            CBLogTrackingInfo.Checked = false;

	        if ((this.scfg.Option3Bits & 4194304) != 0)
	            CBAPECWormAngleToPempro.Checked = true;
	        else
	            CBAPECWormAngleToPempro.Checked = false;

	        if ((this.scfg.Option3Bits & 1024) != 0)
	            CBSlewAboveHorizon.Checked = true;
	        else
	            CBSlewAboveHorizon.Checked = false;

            // Only the exact value 1 checks this box. Any other value, including 2, leaves it
            // unchecked.
            CBDoNonLinearAltitude.Checked = scfg.DoNonLinearAltitude == 1;

	        // Plate-solver choice. Bit 128 selects Platesolve3 and bit 33554432 selects
	        // Astrometry. The Astrometry block runs second, so if both bits are set, Astrometry
	        // wins and Platesolve3 is cleared.
	        if ((this.scfg.Option3Bits & 128) != 0)
	        {
	            RBUsePlatesolve3.Checked = true;
	            RBUsePlatesolve2.Checked = false;
	            RBUseAstrometry.Checked = false;
	        }
	        else
	        {
	            RBUsePlatesolve3.Checked = false;
	        }

	        if ((this.scfg.Option3Bits & 33554432) != 0)
	        {
	            RBUseAstrometry.Checked = true;
	            RBUsePlatesolve2.Checked = false;
	            RBUsePlatesolve3.Checked = false;
	        }
	        else
	        {
	            // On Linux, when Astrometry is not chosen, Platesolve3 is forced and bit 128 is
	            // written into scfg. Simply displaying the dialog can therefore change the stored
	            // configuration.
	            if (MyUtils.MyUtil.IsLinux)
	            {
	                RBUsePlatesolve3.Checked = true;
	                scfg.Option3Bits |= 128;
	            }
	            RBUseAstrometry.Checked = false;
	        }

	        // Platesolve2 is the fallback only off Linux and only when neither other solver is
	        // checked. Example: with neither bit set, Windows shows Platesolve2 while Linux shows
	        // Platesolve3.
	        if (RBUsePlatesolve3.Checked == false &&
	            RBUseAstrometry.Checked == false && !
	            MyUtil.IsLinux
	            )
	            RBUsePlatesolve2.Checked = true;
	        else
	            RBUsePlatesolve2.Checked = false;

	        if ((this.scfg.Option3Bits & 16384) != 0)
	            this.CBSmartSlewSettling.Checked = true;
	        else
	            this.CBSmartSlewSettling.Checked = false;

	        if ((this.scfg.Option3Bits & 65536) != 0)
	            CBDisableFakingServos.Checked = true;
	        else
	            CBDisableFakingServos.Checked = false;
	        if ((scfg.OptionBits & 16777216) != 0)
	            CBAzNoWrap.Checked = true;
	        else
	            CBAzNoWrap.Checked = false;

	        if ((scfg.OptionBits & 134217728) != 0)
	            CBReversePotAz.Checked = true;
	        else
	            CBReversePotAz.Checked = false;

	        if ((scfg.OptionBits & 268435456) != 0)
	            CBReversePotAl.Checked = true;
	        else
	            CBReversePotAl.Checked = false;

	        if ((scfg.OptionBits & 33554432) != 0)
	            CBUsePotAz.Checked = true;
	        else
	            CBUsePotAz.Checked = false;

	        if ((scfg.OptionBits & 67108864) != 0)
	            CBUsePotAl.Checked = true;
	        else
	            CBUsePotAl.Checked = false;

	        if ((scfg.OptionBits & 512) != 0)
	            CBLockDec.Checked = true;
	        else
	            CBLockDec.Checked = false;

	        if ((scfg.OptionBits & 1024) != 0)
	            CBAutoTrack.Checked = true;
	        else
	            CBAutoTrack.Checked = false;

	        if ((scfg.OptionBits & 2048) != 0)
	            CBGEMFlipOnTrackEnd.Checked = true;
	        else
	            CBGEMFlipOnTrackEnd.Checked = false;

	        // Inverted sense for both guide-reversal boxes: a set bit (8192 here, 2097152 for RA)
	        // leaves the box unchecked.
	        if ((scfg.Option2Bits & 8192) != 0)
	            CBReverseGuideDec.Checked = false;
	        else
	            CBReverseGuideDec.Checked = true;

	        if ((scfg.Option2Bits & 2097152) != 0)
	            CBReverseGuideRA.Checked = false;
	        else
	            CBReverseGuideRA.Checked = true;

	        if ((scfg.OptionBits & 4096) != 0)
	            CBAllRed.Checked = true;
	        else
	            CBAllRed.Checked = false;

	        if ((scfg.OptionBits & 8192) != 0)
	            CBDebugMode.Checked = true;
	        else
	            CBDebugMode.Checked = false;

	        if ((scfg.Option3Bits & 2048) != 0)
	            CBLogControllerStuff.Checked = true;
	        else
	            CBLogControllerStuff.Checked = false;

	        if ((scfg.Option3Bits & 131072) != 0)
	            CBLogActions.Checked = true;
	        else
	            CBLogActions.Checked = false;

	        if ((scfg.Option3Bits & 4096) != 0)
	            CBDeActivateDecCosines.Checked = true;
	        else
	            CBDeActivateDecCosines.Checked = false;

	        if ((scfg.Option3Bits & 8192) != 0)
	            CBAutoOpenSkyView.Checked = true;
	        else
	            CBAutoOpenSkyView.Checked = false;

	        // Temperature and pressure are stored in metric. When the metric box is off, the
	        // temperature is shown as Fahrenheit, e.g. 20 becomes 20*1.8+32 = 68, and the pressure
	        // is scaled by 0.02953, e.g. 1013.25 becomes about 29.92.
	        if (CBxMetricPT.Checked)
	        {
	            TBTemperature.Text = scfg.SiteTemperature.ToString();
	            TBPressure.Text = scfg.SitePressure.ToString();
	        }
	        else
	        {
	            double A_1;
	            A_1 = scfg.SiteTemperature;
	            A_1 = A_1 * 1.8 + 32.0;
	            TBTemperature.Text = A_1.ToString();
	            TBPressure.Text = (scfg.SitePressure * 0.02953).ToString();
	        }

	        // Elevation is stored in meters and shown in feet when Metric is false, e.g. 1000 m
	        // becomes 3280.84. The paired unit boxes are set opposite to each other.
	        double A_2;
	        A_2 = scfg.SiteElevation;
	        if (this.Metric)
	        {
	            TBElevation.Text = System.Convert.ToString(A_2);
	            CBElMeters.Checked = true;
	            CBElFeet.Checked = false;
	        }
	        else
	        {
	            TBElevation.Text = System.Convert.ToString((A_2 * 3.28084));
	            CBElMeters.Checked = false;
	            CBElFeet.Checked = true;
	        }

	        // East and North drive mutually exclusive pairs of boxes, so exactly one box of each
	        // pair ends up checked.
	        if (East)
	        {
	            CBEast.Checked = true;
	            CBWest.Checked = false;
	        }
	        else
	        {
	            CBEast.Checked = false;
	            CBWest.Checked = true;
	        }

	        if (North)
	        {
	            CBNorth.Checked = true;
	            CBSouth.Checked = false;
	        }
	        else
	        {
	            CBNorth.Checked = false;
	            CBSouth.Checked = true;
	        }
	    }

	    /// <summary>
	    /// Enables the mount-specific options for whichever alignment button is checked. Only the
	    /// German equatorial branch enables guide reversal and both flip options. That branch also
	    /// disables and unchecks CBAzNoWrap, which matches CloseMe clearing bit 24 (16777216) when
	    /// AlignmentMode is 2. The final else covers the case where no mount button is checked.
	    /// </summary>
	    private void UpdateEnables()
		{
			if (RBAltAz.Checked)
			{
				CBReverseGuideDec.Enabled = false;
				CBReverseGuideRA.Enabled = false;
				CBGEMFlipOnTrackEnd.Enabled = false;
				cbAutoGFlip.Enabled = false;

				CBLockDec.Enabled = false;
				CBAutoTrack.Enabled = false;
			}
			else if (RBEquatorial.Checked)
			{
				CBReverseGuideDec.Enabled = false;
				CBReverseGuideRA.Enabled = false;
				CBGEMFlipOnTrackEnd.Enabled = false;
				cbAutoGFlip.Enabled = false;

				CBLockDec.Enabled = true;
				CBAutoTrack.Enabled = true;
			}
			else if (RBGermEquatorial.Checked)
			{
				CBReverseGuideRA.Enabled = true;
				CBReverseGuideDec.Enabled = true;
				CBGEMFlipOnTrackEnd.Enabled = true;
				cbAutoGFlip.Enabled = true;

				CBLockDec.Enabled = true;
				CBAutoTrack.Enabled = true;

				CBAzNoWrap.Enabled = false;
				CBAzNoWrap.Checked = false;
			}
			else if (RBAltAlt.Checked)
			{
				CBReverseGuideDec.Enabled = false;
				CBReverseGuideRA.Enabled = false;
				CBGEMFlipOnTrackEnd.Enabled = false;
				cbAutoGFlip.Enabled = false;

				CBLockDec.Enabled = false;
				CBAutoTrack.Enabled = false;
			}
			else
			{
				CBGEMFlipOnTrackEnd.Enabled = false;
				cbAutoGFlip.Enabled = false;

				CBLockDec.Enabled = true;
				CBAutoTrack.Enabled = true;
			}


		}

		/// <summary>
		/// Handles a second line typed into the box, e.g. by pressing Enter. The lines are joined
		/// into one, and focus moves to the next field, which raises Leave on this box. Setting
		/// Text raises TextChanged again, but the text is then a single line, so the block does not
		/// repeat. The other TextChanged handlers work the same way.
		/// </summary>
		private void TBLongitude_TextChanged(object sender, System.EventArgs e)
		{
			if (TBLongitude.Lines.Length > 1)
			{
				string parseThis = TBLongitude.Lines[0]+TBLongitude.Lines[1];
				TBLongitude.Lines[1] = "";
				TBLongitude.Text = parseThis;
				TBLatitude.Focus();
			}
		}
		/// <summary>
		/// Degs2Rads yields radians, and multiplying by 57.29577951308 gives degrees. Only a
		/// magnitude strictly between 0 and 180 is accepted, and its sign comes from East. Example:
		/// 75.5 entered with East false stores -75.5. Rejected text is replaced by the previous
		/// value.
		/// </summary>
		private void TBLongitude_Leave(object sender, System.EventArgs e)
		{
			if(ToStrings.StringIsDegs(TBLongitude.Text))
			{
				double longitude = ToStrings.Degs2Rads(TBLongitude.Text) * 57.29577951308;
				if(longitude>0 && longitude<180)
				{
					if(!East)
						longitude = -1.0 * longitude;
					scfg.SiteLongitude = longitude;
				}
			}

			// convert back from rads.
			double temp;

			// The display always shows the magnitude. It is converted back to radians for the
			// degree-string formatter and also shown as decimal degrees rounded to 6 places.
			temp = (scfg.SiteLongitude);
			if(temp<0)
				temp = -temp;
			TBLongitude.Text = ToStrings.Rads2Degs(temp * 0.01745329251994,0);
			TBLongitudeDecimal.Text = System.Math.Round(temp,6).ToString();
		}

		private void TBLatitude_TextChanged(object sender, System.EventArgs e)
		{
			if (TBLatitude.Lines.Length > 1)
			{
				string parseThis = TBLatitude.Lines[0]+TBLatitude.Lines[1];
				TBLatitude.Lines[1] = "";
				TBLatitude.Text = parseThis;
				TBElevation.Focus();
			}
		}
		/// <summary>
		/// Same flow as longitude, but the accepted range is strictly between 0 and 90 and the sign
		/// comes from North. An entry of 0 or 90 is rejected and the old latitude is shown again.
		/// </summary>
		private void TBLatitude_Leave(object sender, System.EventArgs e)
		{
			if(ToStrings.StringIsDegs(TBLatitude.Text))
			{
				double lat = ToStrings.Degs2Rads(TBLatitude.Text) * 57.29577951308;
				if(lat>0 && lat<90)
				{
					if(!North)
						lat = -1.0 * lat;
					scfg.SiteLatitude = lat;
				}
			}

			// convert back from rads.
			double temp;

			temp = (scfg.SiteLatitude);
			if(temp<0)
				temp = -temp;
			TBLatitude.Text = ToStrings.Rads2Degs(temp * 0.01745329251994,0);
			TBLatitudeDecimal.Text = System.Math.Round(temp,6).ToString();
		}

		private void TBElevation_TextChanged(object sender, System.EventArgs e)
		{
			if (TBElevation.Lines.Length > 1)
			{
				string parseThis = TBElevation.Lines[0]+TBElevation.Lines[1];
				TBElevation.Lines[1] = "";
				TBElevation.Text = parseThis;
				TBAperture.Focus();
			}
        }
		/// <summary>
		/// Input in feet is converted to meters with 0.3048 before the range test. Storage needs
		/// more than -300 and less than 10000 meters, e.g. 5000 ft becomes 1524 m and is kept.
		/// UpdateElMetrics runs whether or not the value was accepted.
		/// </summary>
		private void TBElevation_Leave(object sender, System.EventArgs e)
		{
			if(StringIsNum(TBElevation.Text))
			{
				double elev = MyUtils.MyUtil.MyConvertToDouble(TBElevation.Text);
				if(!Metric)
					elev = elev * 0.3048;
				if(elev>-300 && elev<10000)
				{
					scfg.SiteElevation = elev;
				}
			}
			UpdateElMetrics();
		}

		private void Cancel_Click(object sender, System.EventArgs e)
		{
			CancelMe();
		}

		/// <summary>
		/// Marks the configuration as not to be saved. If a .bak copy of the horizon file exists,
		/// it is copied back over the horizon file with overwrite enabled. Any copy failure is
		/// swallowed so the dialog still closes.
		/// </summary>
		private void CancelMe()
		{
			scfg.Save = false;
			if(File.Exists(MyUtils.CNST.DataPath + scfg.HorFile.HorizonFileName + ".bak"))
			{
				try
				{
					File.Copy(MyUtils.CNST.DataPath + scfg.HorFile.HorizonFileName + ".bak",MyUtils.CNST.DataPath + scfg.HorFile.HorizonFileName,true);
				}
				catch{};
			}
			Close();
		}

		private void ButOk_Click(object sender, System.EventArgs e)
		{
			CloseMe();
		}

		/// <summary>
		/// The dialog closes only after the background serial-port scan has finished or has run for
		/// more than 5 seconds. Before 5 seconds it shows a message and returns without closing.
		/// After 5 seconds it warns the user, cancels the worker if it is still running, and goes
		/// on closing.
		/// </summary>
		private void CloseMe()
		{
			// Stop the thread that is finding com ports and do not wait

			if(!WorkIsDone)
			{
				TimeSpan T1 = new TimeSpan(System.DateTime.Now.Ticks - StartReadingSerialTime.Ticks);
				if (T1.TotalSeconds > 5.0)
				{
					MyUtil.MessageBoxShow("Reading of your serial ports has taken too long....\r\nYou may have to edit the CymeRa.cfg file by NotePad after exiting CalreBex.\r\nLook for \"ComPort=\" ","Something wrong with Serial Port Reads....");
					if(!GetAvailableSerialPorts2.Done)
						BackWorkerFindSerialPorts.CancelAsync();
				}
				else
				{
					MyUtil.MessageBoxShow("We're Still Reading the Available Serial Ports!  Try again later...","Woops....");
					return; // don't close!
				}
			}

			// For German equatorial mounts (mode 2), bit 24, the value 16777216 that CBAzNoWrap
			// reads, is cleared before saving.
			if (scfg.AlignmentMode==2)
				scfg.OptionBits &= ~(1<<24);

			// The sign of each coordinate is re-derived here because East or North may have been
			// toggled after the value was entered. East or North gives a positive value and West
			// or South a negative one, e.g. a stored -75.5 with East true becomes 75.5.
			if(East && scfg.SiteLongitude<0)
				scfg.SiteLongitude = -1.0 * scfg.SiteLongitude;
			else if(!East && scfg.SiteLongitude>0)
				scfg.SiteLongitude = -1.0 * scfg.SiteLongitude;
			if(North && scfg.SiteLatitude<0)
				scfg.SiteLatitude = -1.0 * scfg.SiteLatitude;
			else if(!North && scfg.SiteLatitude>0)
				scfg.SiteLatitude = -1.0 * scfg.SiteLatitude;

			// Save is set before the encoder and camera bits are rebuilt from the radio buttons,
			// so the saved flags match what the dialog shows.
			scfg.Save = true;
            UpdateEncoderOptions();

            Close();
		}

		/// <summary>
		/// Each hemisphere handler sets North or East from the box just clicked, then redraws
		/// everything so the opposite box of the pair flips. The redraw also rewrites the
		/// temperature, pressure and elevation text. The stored coordinate signs change only in
		/// CloseMe.
		/// </summary>
		private void CBNorth_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			North = CBNorth.Checked;
			UpdateCheckBoxes();
		}

		private void CBSouth_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			North = !CBSouth.Checked;
			UpdateCheckBoxes();
		}

		private void CBEast_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			East = CBEast.Checked;
			UpdateCheckBoxes();
		}

		private void CBWest_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			East = !CBWest.Checked;
			UpdateCheckBoxes();
		}

		/// <summary>
		/// CheckedChanged fires both for the button being checked and for the one being unchecked.
		/// Only the checked one writes AlignmentMode, and UpdateEnables runs both times. Each mount
		/// handler writes its own mode number: 0 AltAz, 1 equatorial, 2 German equatorial, 3
		/// AltAlt.
		/// </summary>
		private void RBAltAlt_CheckedChanged(object sender, System.EventArgs e)
		{
			if(RBAltAlt.Checked)
				scfg.AlignmentMode = 3;
			UpdateEnables();
		}

		private void RBAltAz_CheckedChanged(object sender, System.EventArgs e)
		{
			if(RBAltAz.Checked)
				scfg.AlignmentMode = 0;
			UpdateEnables();
		}

		private void RBEquatorial_CheckedChanged(object sender, System.EventArgs e)
		{
			if(RBEquatorial.Checked)
				scfg.AlignmentMode = 1;
			UpdateEnables();
		}

		private void RBGermEquatorial_CheckedChanged(object sender, System.EventArgs e)
		{
			if(RBGermEquatorial.Checked)
				scfg.AlignmentMode = 2;
			UpdateEnables();
		}

		/// <summary>
		/// Empty text is not stored. The box is then refilled with the stored name, so clearing it
		/// restores the previous value. The description handler follows the same rule.
		/// </summary>
		private void TBName_Leave(object sender, System.EventArgs e)
		{
			if(TBName.Text.Length>0)
				scfg.Name = TBName.Text;
			TBName.Text = scfg.Name;
		}

		private void TBName_TextChanged(object sender, System.EventArgs e)
		{
			if (TBName.Lines.Length > 1)
			{
				string parseThis = TBName.Lines[0]+TBName.Lines[1];
				TBName.Lines[1] = "";
				TBName.Text = parseThis;
				TBDescription.Focus();
			}
		}

		private void TBDescription_Leave(object sender, System.EventArgs e)
		{
			if(TBDescription.Text.Length>0)
				scfg.Description  = TBDescription.Text;
			TBDescription.Text = scfg.Description;
		}

		private void TBDescription_TextChanged(object sender, System.EventArgs e)
		{
			if (TBDescription.Lines.Length > 1)
			{
				string parseThis = TBDescription.Lines[0]+TBDescription.Lines[1];
				TBDescription.Lines[1] = "";
				TBDescription.Text = parseThis;
				TBLongitude.Focus();
			}
		}

		private void TBFocalLength_TextChanged(object sender, System.EventArgs e)
		{
			if (TBFocalLength.Lines.Length > 1)
			{
				string parseThis = TBFocalLength.Lines[0]+TBFocalLength.Lines[1];
				TBFocalLength.Lines[1] = "";
				TBFocalLength.Text = parseThis;
				TBArea.Focus();
			}
		}

		/// <summary>
		/// Non-metric input is treated as inches and converted to meters, e.g. 80 becomes 2.032.
		/// The stored value must be at least 0 and below 1000. The box shows the value back in the
		/// user's units, while the label always reports meters rounded to 3 places.
		/// </summary>
		private void TBFocalLength_Leave(object sender, System.EventArgs e)
		{
			if(StringIsNum(TBFocalLength.Text))
			{
				double temp = MyUtils.MyUtil.MyConvertToDouble(TBFocalLength.Text);
				if(!GlassMetric)
					temp = temp * 0.0254;
				if(temp>=0 && temp<1000)
				{
					scfg.FocalLength = temp;
				}
			}

			// convert back from meters
			double temp2;

			temp2 = (scfg.FocalLength);
			if(!GlassMetric)
				temp2 = temp2 / 0.0254;
			TBFocalLength.Text = MyConvertToString(temp2);
			temp2 = System.Math.Round(scfg.FocalLength,3);
			LBTelFocalLen.Text = "Telescope Focal Length = " + MyConvertToString(temp2) + " Meters";
		}

		private void TBArea_TextChanged(object sender, System.EventArgs e)
		{
			if (TBArea.Lines.Length > 1)
			{
				string parseThis = TBArea.Lines[0]+TBArea.Lines[1];
				TBArea.Lines[1] = "";
				TBArea.Text = parseThis;
				TBFocalLength.Focus();
			}
		}

		/// <summary>
		/// Area is converted with the square of 0.0254, e.g. 100 becomes 0.064516. The limits (more
		/// than -0.001, less than 10000) let 0 through. The display divides by the same factor to
		/// show the stored area in the user's units.
		/// </summary>
		private void TBArea_Leave(object sender, System.EventArgs e)
		{
			if(StringIsNum(TBArea.Text))
			{
				double temp = MyUtils.MyUtil.MyConvertToDouble(TBArea.Text);
				if(!GlassMetric)
					temp = temp * 0.0254 * 0.0254;
				if(temp>-.001 && temp<10000)
				{
					scfg.ApertureArea = temp;
				}
			}

			// convert back (ApertureArea is converted in ScopeConfig
			double temp2;

			temp2 = (scfg.ApertureArea);
			if(!GlassMetric)
				temp2 = temp2 / (0.0254 * 0.0254);
			TBArea.Text = MyConvertToString(temp2);

		}

		private void TBAperture_TextChanged(object sender, System.EventArgs e)
		{
			if (TBAperture.Lines.Length > 1)
			{
				string parseThis = TBAperture.Lines[0]+TBAperture.Lines[1];
				TBAperture.Lines[1] = "";
				TBAperture.Text = parseThis;
				TBArea.Focus();
			}
		}

		/// <summary>
		/// Diameter uses the same inch-to-meter conversion as focal length, but the limit is below
		/// 100 rather than below 1000.
		/// </summary>
		private void TBAperture_Leave(object sender, System.EventArgs e)
		{
			if(StringIsNum(TBAperture.Text))
			{
				double temp = MyUtils.MyUtil.MyConvertToDouble(TBAperture.Text);
				if(!GlassMetric)
					temp = temp * 0.0254;
				if(temp>-.001 && temp<100)
				{
					scfg.ApertureDiameter = temp;
				}
			}

			// convert back from meters

			double temp2;

			temp2 = (scfg.ApertureDiameter);
			if(!GlassMetric)
				temp2 = temp2 / 0.0254;
			TBAperture.Text = this.MyConvertToString(temp2);
		}

		private void TBAzEncSuper_TextChanged(object sender, System.EventArgs e)
		{
			if (TBAzEncSuper.Lines.Length > 1)
			{
				string parseThis = TBAzEncSuper.Lines[0]+TBAzEncSuper.Lines[1];
				TBAzEncSuper.Lines[1] = "";
				TBAzEncSuper.Text = parseThis;
				TBAlEncSuper.Focus();
			}
		}

		/// <summary>
		/// The entered angle, in radians from Degs2Rads, must be at least 0 and under
		/// 0.7853981633973, so under 45 degrees. It is stored as degrees times 60, e.g. 0.5 degrees
		/// is stored as 30. The display reverses this: divide by 60, then convert to radians for
		/// formatting. The altitude handler below does the same.
		/// </summary>
		private void TBAzEncSuper_Leave(object sender, System.EventArgs e)
		{

			if(ToStrings.StringIsDegs(TBAzEncSuper.Text))
			{
				double temp = ToStrings.Degs2Rads(TBAzEncSuper.Text);
				if(temp>=0 && temp<0.7853981633973)
				{
					scfg.AzEncSupervisory = (temp*57.29577951308) * 60;
				}
			}

			//convert back from degrees * 60
			TBAzEncSuper.Text = ToStrings.Rads2Degs((scfg.AzEncSupervisory/60) * 0.01745329251994,0);
		}

		private void TBAlEncSuper_TextChanged(object sender, System.EventArgs e)
		{
			if (TBAlEncSuper.Lines.Length > 1)
			{
				string parseThis = TBAlEncSuper.Lines[0]+TBAlEncSuper.Lines[1];
				TBAlEncSuper.Lines[1] = "";
				TBAlEncSuper.Text = parseThis;
				ButOk.Focus();
			}
		}

		private void TBAlEncSuper_Leave(object sender, System.EventArgs e)
		{
			if(ToStrings.StringIsDegs(TBAlEncSuper.Text))
			{
				double temp = ToStrings.Degs2Rads(TBAlEncSuper.Text);
				if(temp>=0 && temp<0.7853981633973)
				{
					scfg.AlEncSupervisory = (temp*57.29577951308) * 60;
				}
			}

			//convert back from degrees * 60
			TBAlEncSuper.Text = ToStrings.Rads2Degs((scfg.AlEncSupervisory/60) * 0.01745329251994,0);
		}

		/// <summary>
		/// Checking an Az encoder mode first clears every Az encoder bit, then sets its own bit, so
		/// only one mode bit remains. Unchecking ANDs with the complement, written as a negative
		/// literal: -2 is ~1 and -3 is ~2 in two's complement.
		/// </summary>
		private void RBIgnoreScopeEnc_CheckedChanged(object sender, System.EventArgs e)
		{
			if(RBIgnoreScopeEnc.Checked)
			{
				ClearAllEncoderOptionsAz();
				scfg.OptionBits |= 1;
			}
			else
			{
				scfg.OptionBits &= -2;
			}
		}

		private void RBPreciseEnc_CheckedChanged(object sender, System.EventArgs e)
		{
			if(RBPreciseEnc.Checked)
			{
				ClearAllEncoderOptionsAz();
				scfg.OptionBits |= 2;
			}
			else
			{
				scfg.OptionBits &= -3;
			}
		}

		private void RBPoliteMode_CheckedChanged(object sender, System.EventArgs e)
		{
			if(RBPoliteMode.Checked)
			{
				ClearAllEncoderOptionsAz();
				scfg.OptionBits |= 4;
			}
			else
			{
				scfg.OptionBits &= -5;
			}
		}

		/// <summary>
		/// Tick-managed Az mode also controls the two RA interval boxes. Unchecking clears its own
		/// bit and both Option2Bits interval bits (512 and 1024), then unchecks and disables those
		/// boxes so no stale interval remains.
		/// </summary>
		private void RBAzTickMan_CheckedChanged(object sender, System.EventArgs e)
		{
			if(RBAzTickMan.Checked)
			{
				ClearAllEncoderOptionsAz();
				scfg.OptionBits  |= 4194304;
				CBGerInt320RA.Enabled = true;
				CBGerInt500RA.Enabled = true;
			}
			else
			{
				scfg.OptionBits &= -4194305;      //~4194304;
				scfg.Option2Bits &= -513;         //~512;
				scfg.Option2Bits &= -1025;        //~1024;
				CBGerInt500RA.Checked = false;
				CBGerInt320RA.Checked = false;
				CBGerInt320RA.Enabled = false;
				CBGerInt500RA.Enabled = false;
			}
		}

		private void CBDragMode_CheckedChanged(object sender, System.EventArgs e)
		{
			if(CBDragMode.Checked)
			{
				scfg.OptionBits |= 8;
			}
			else
				scfg.OptionBits &= -9;
		}

		/// <summary>
		/// Opens the file dialog with CheckFileExists off so that a new file name can be typed. The
		/// encoder and camera bits are rebuilt from the buttons before writing, so the backup
		/// matches the dialog. This does not set Save.
		/// </summary>
		private void BTSaveBU_Click(object sender, System.EventArgs e)
		{
			DialogResult dr;
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.InitialDirectory = MyUtils.CNST.DataPath ;
			openFileDialog1.Title = "Make a backup of your configuration:" ;
			openFileDialog1.CheckFileExists = false;
			openFileDialog1.Filter = "Current Config files (*.cfg)|*.cfg";
			openFileDialog1.RestoreDirectory = true ;

			dr = openFileDialog1.ShowDialog();

			if(dr == DialogResult.OK)
			{
				UpdateEncoderOptions();
				scfg.WriteConfig(openFileDialog1.FileName);
			}
		}

		//********************** HARDWARE SETUP

		private void ClearAllEncoderOptions()
		{
			ClearAllEncoderOptionsAl();
			ClearAllEncoderOptionsAz();
		}
		/// <summary>
		/// Clears the Az encoder group, which includes the RA cascade bit in Option2Bits and four
		/// OptionBits modes. Each negative literal is the complement of the value shown in its
		/// comment.
		/// </summary>
		private void ClearAllEncoderOptionsAz()
		{

			//Az
			scfg.Option2Bits &= -8388609;       // ~8388608;
			scfg.OptionBits &= -2;              // ~1;
			scfg.OptionBits &= -3;              // ~2;
			scfg.OptionBits &= -5;              // ~4;
			scfg.OptionBits &= -4194305;        //~4194304;
		}
		/// <summary>
		/// Clears the Al encoder group, which includes the Dec cascade bit 4194304 in Option2Bits.
		/// OptionBits 4194304 belongs to the Az group instead.
		/// </summary>
		private void ClearAllEncoderOptionsAl()
		{
			//Al
			scfg.Option2Bits &= -4194305;       //~4194304;
			scfg.OptionBits &= -131073;         // ~131072;
			scfg.OptionBits &= -262145;         // ~262144;
			scfg.OptionBits &= -524289;         // ~524288;
			scfg.OptionBits &= -8388609;        // ~8388608;
		}

		/// <summary>
		/// Rebuilds the flags from scratch: it clears every encoder bit, then the five Option2Bits
		/// and five Option3Bits camera bits, then sets one bit for each checked button. Clearing
		/// first stops the bit of a previously chosen camera or mode from surviving alongside the
		/// new choice.
		/// </summary>
		private void UpdateEncoderOptions()
		{
			//********************** HARDWARE SETUP

			ClearAllEncoderOptions();

			scfg.Option2Bits &= ~(256 + 128 + 64 + 32 + 16);

			scfg.Option3Bits &= (~(134217728 + 16777216 + 8388608 + 524288 + 1));

			if (RBCameraNone.Checked)
			{
				scfg.Option2Bits |= 16;

			}
			if (RBCameraMaxim.Checked)
			{
				scfg.Option2Bits |= 32;

			}
			if (RBCameraSGP.Checked)
			{
				scfg.Option3Bits |= 134217728;

			}
			if (RBCameraAstroArt.Checked)
			{
				scfg.Option2Bits |= 64;

			}
			if (RBCameraNebulosity.Checked)
			{
				scfg.Option2Bits |= 128;

			}
			if (RBCameraNebulosity3.Checked)
			{
				scfg.Option3Bits |= 1;

			}
			if (RBUseIPCamera.Checked)
			{
				scfg.Option3Bits |= 524288;

			}
			if (RBUseAtlasCam.Checked)
			{
				scfg.Option3Bits |= 16777216;

			}
			if (RBUseDSSCamera.Checked)
			{
				scfg.Option3Bits |= 8388608;

			}
			if (RBCameraFile.Checked)
			{
				scfg.Option2Bits |= 256;
			}
			if (RBAlTickMan.Checked)
			{
				scfg.OptionBits |= 8388608;
			}
			if (RBPoliteModeAl.Checked)
			{
				scfg.OptionBits |= 524288;
			}
			if (RBPreciseEncAl.Checked)
			{
				scfg.OptionBits |= 262144;
			}
			if (RBIgnoreScopeEncAl.Checked)
			{
				scfg.OptionBits |= 131072;
			}
			if (RBAzTickMan.Checked)
			{
				scfg.OptionBits |= 4194304;
			}
			if (RBPoliteMode.Checked)
			{
				scfg.OptionBits |= 4;
			}
			if (RBPreciseEnc.Checked)
			{
				scfg.OptionBits |= 2;
			}
			if (RBIgnoreScopeEnc.Checked)
			{
				scfg.OptionBits |= 1;
			}
			if (RBCascadeRA.Checked)
			{
				scfg.Option2Bits |= 8388608;
			}
			if (RBCascadeDec.Checked)
			{
				scfg.Option2Bits |= 4194304;
			}
		}

		/// <summary>
		/// ReadConfig runs only when a file is chosen. UpdateAll runs even after Cancel, which just
		/// redisplays the current values.
		/// </summary>
		private void BTLoadBU_Click(object sender, System.EventArgs e)
		{
			DialogResult dr;
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.InitialDirectory = MyUtils.CNST.DataPath ;
			openFileDialog1.Title = "Load a Configuration file:" ;
			openFileDialog1.Filter = "Current Config files (*.cfg)|*.cfg";
			openFileDialog1.RestoreDirectory = true ;

			dr = openFileDialog1.ShowDialog();

			if(dr == DialogResult.OK)
			{
				scfg.ReadConfig(openFileDialog1.FileName);

			}
			UpdateAll();
		}

		/// <summary>
		/// Multiplying by 39.37008 is the inverse of dividing by 0.0254, so it converts meters to
		/// inches, and squaring it converts area, e.g. 0.2 m becomes about 7.874016. These boxes
		/// are filled with Convert.ToString, while the Leave handlers use MyConvertToString. The
		/// focal-length label is always in meters.
		/// </summary>
		private void UpdateGlass()
		{
			// convert back from meters

			double temp2;

			temp2 = (scfg.ApertureDiameter);
			if(!GlassMetric)
				temp2 = temp2 * 39.37008;
			TBAperture.Text = System.Convert.ToString(temp2);

			temp2 = (scfg.ApertureArea);
			if(!GlassMetric)
				temp2 = temp2 * 39.37008 * 39.37008;
			TBArea.Text = System.Convert.ToString(temp2);

			temp2 = (scfg.FocalLength);
			if(!GlassMetric)
				temp2 = temp2 * 39.37008;
			TBFocalLength.Text = System.Convert.ToString(temp2);

			temp2 = System.Math.Round(scfg.FocalLength,3);
			LBTelFocalLen.Text = "Telescope Focal Length = " + MyConvertToString(temp2) + " Meters";
		}

	}
}
