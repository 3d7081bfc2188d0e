/*
 * Event handlers for the setup dialog that move values between form controls and the shared
 * settings object scfg. Check boxes and radio buttons set or clear single bits in scfg.OptionBits,
 * Option2Bits and Option3Bits. Text boxes are parsed when focus leaves them, range-checked and
 * stored, then rewritten from scfg, so rejected input reverts to the stored value. Unit toggles
 * keep scfg in one unit (meters, Celsius, mBar) and convert only what is displayed. A timer
 * handler refreshes the live scope readout, the horizon button highlights and the horizon chart,
 * and pulls colors from the color window cs when it reports a change.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Windows;
using System.Windows.Forms;
using MyUtils;

namespace CymeRa
{
    internal partial class SetupDia : Form
    {
        private void CBElFeet_MouseUp(object sender, MouseEventArgs e)
        {
            // Feet checked means not metric. UpdateElMetrics then rewrites both boxes, so exactly
            // one of the pair ends up checked whatever state the click left them in.
            Metric = !CBElFeet.Checked;
            UpdateElMetrics();
        }//********************************************************

        private void CBElMeters_MouseUp(object sender, MouseEventArgs e)
        {
            // Mirror of the feet handler. Clicking an already checked Meters box unchecks it,
            // which makes Metric false, and the pair then flips to feet.
            Metric = CBElMeters.Checked;
            UpdateElMetrics();
        }//********************************************************

        private void RBTelInfInches_MouseUp(object sender, MouseEventArgs e)
        {
            // GlassMetric covers the optics lengths only and is separate from Metric, which covers
            // site elevation. The two toggles can differ.
            GlassMetric = !RBTelInfInches.Checked;
            UpdateMetrics();
        }//********************************************************

        private void RBTelInfMeters_MouseUp(object sender, MouseEventArgs e)
        {
            GlassMetric = RBTelInfMeters.Checked;
            UpdateMetrics();
        }//********************************************************

        /// <summary>
        /// Fills the focal length, aperture and area boxes from scfg, which holds them in meters
        /// and square meters. Each value is converted to inches only for display when GlassMetric
        /// is false. The status label is always written in meters. UpdateCheckBoxes runs after the
        /// boxes are filled.
        /// </summary>
        void UpdateMetrics()
        {
            double dum = scfg.FocalLength;
            // 0.0254 is meters per inch. For example, a 1.2 m focal length shows as 1.2 / 0.0254 ≈
            // 47.24.
            if (!GlassMetric) dum /= 0.0254;
            TBFocalLength.Text = MyConvertToString(dum);

            // Rounded to three places and always labelled in meters, even when the box above shows
            // inches.
            dum = Math.Round(scfg.FocalLength, 3);
            LBTelFocalLen.Text = "Telescope Focal Length = " + MyConvertToString(dum) + " Meters";

            dum = scfg.ApertureDiameter;
            if (!GlassMetric) dum /= 0.0254;
            TBAperture.Text = MyConvertToString(dum);

            // Area is divided by the square of 0.0254, since the linear factor used for lengths
            // applies twice to an area.
            dum = scfg.ApertureArea;
            // Example: an area of 0.05 m² divided by 0.00064516 shows as about 77.5.
            if (!GlassMetric) dum /= (0.0254 * 0.0254);
            TBArea.Text = MyConvertToString(dum);

            UpdateCheckBoxes();
        }//********************************************************

        /// <summary>
        /// Elevation is stored in meters. In metric mode it is shown rounded to 2 places, otherwise
        /// it is converted to feet and rounded to 1 place. Both check boxes are forced to match the
        /// mode, which makes the pair act as a two-way choice.
        /// </summary>
        void UpdateElMetrics()
        {
            double dum = scfg.SiteElevation;
            if (Metric)
            {
                dum = Math.Round(dum, 2);
                // Convert.ToString formats with the current culture, so the decimal separator
                // follows the system settings.
                TBElevation.Text = Convert.ToString(dum);
                CBElMeters.Checked = true;
                CBElFeet.Checked = false;
            }
            else
            {
                // 3.28084 is feet per meter. For example, 1500 m gives 4921.26, which rounds to
                // 4921.3.
                dum = Math.Round(dum * 3.28084, 1);
                TBElevation.Text = Convert.ToString(dum);
                CBElMeters.Checked = false;
                CBElFeet.Checked = true;
            }
        }//********************************************************

        private void tbCommTime_TextChanged(object sender, EventArgs e)
        {
            // Pressing Enter in this box adds a line break, which shows up as a second line. The
            // first two lines are joined back into one, so "1" then "00" becomes "100". Any third
            // line is dropped.
            if (tbCommTime.Lines.Length > 1)
            {
                string s = tbCommTime.Lines[0] + tbCommTime.Lines[1];
                tbCommTime.Lines[1] = "";
                // Setting Text raises TextChanged again, but the text now has one line, so the
                // branch is not re-entered.
                tbCommTime.Text = s;
                // Moving focus raises this box's Leave event, which validates the joined text.
                // Enter therefore steps through tbCommTime, TBAltLimit, TBSlewSettling and back to
                // tbCommTime.
                TBAltLimit.Focus();
            }
        }//********************************************************

        /// <summary>
        /// Accepts whole values from 50 to 1000 inclusive. Non-numeric or out-of-range text leaves
        /// scfg.TimeInterval as it was. The box is always rewritten from scfg, so a rejected entry
        /// such as 20 snaps back to the previous interval.
        /// </summary>
        private void tbCommTime_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(tbCommTime.Text))
            {
                // Text that StringIsNum accepts but that is no number (such as "1.2.") reads as
                // -infinity and fails the range test; "100.5" is taken as 100.
                int dum = (int)MyUtil.MyConvertToDouble(tbCommTime.Text);

                if (dum >= 50 && dum <= 1000)
                {
                    scfg.TimeInterval = dum;
                }
            }
            int ddd = scfg.TimeInterval;
            tbCommTime.Text = MyConvertToString(ddd);
        }//********************************************************

        private void CBLogAscomGets_CheckedChanged(object sender, EventArgs e)
        {
            // Enum values are bit indexes: 1 << index builds the mask, |= sets the bit and &=
            // ~mask clears it. An index of 3, for example, gives mask 8, and the other bits in the
            // word are left alone.
            if (CBLogAscomGets.Checked) scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.PERSISTLOGASCOMGETS); else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.PERSISTLOGASCOMGETS));
        }//********************************************************

        private void TBAltLimit_TextChanged(object sender, EventArgs e)
        {
            if (TBAltLimit.Lines.Length > 1)
            {
                string s = TBAltLimit.Lines[0] + TBAltLimit.Lines[1];
                TBAltLimit.Lines[1] = "";
                TBAltLimit.Text = s;
                // Enter here moves focus on to the slew settling box, which triggers this box's
                // Leave validation.
                TBSlewSettling.Focus();
            }
        }//********************************************************

        /// <summary>
        /// The text must pass StringIsDegs. Degs2Rads returns radians, and multiplying by
        /// 57.29577951308 (180/π) turns that back into degrees, the unit scfg.AltitudeLowLimit is
        /// stored in. Values from -0.001 up to, but not including, 45 are stored; 45 itself is
        /// rejected.
        /// </summary>
        private void TBAltLimit_Leave(object sender, EventArgs e)
        {
            if (MyUtils.ToStrings.StringIsDegs(TBAltLimit.Text))
            {
                double dum = MyUtils.ToStrings.Degs2Rads(TBAltLimit.Text) * 57.29577951308;

                if (dum >= (-0.001) && dum < 45.0)
                {
                    scfg.AltitudeLowLimit = dum;
                }
            }

            double dddd = scfg.AltitudeLowLimit;
            // The stored degrees are turned into radians by multiplying by 0.01745329251994
            // (π/180), because Rads2Degs takes radians. For example, 10 degrees becomes 0.1745 rad
            // and is shown as 10 degrees again.
            TBAltLimit.Text = MyUtils.ToStrings.Rads2Degs(dddd * 0.01745329251994, 0);
        }//********************************************************

        private void TBSlewSettling_TextChanged(object sender, EventArgs e)
        {
            if (TBSlewSettling.Lines.Length > 1)
            {
                string s = TBSlewSettling.Lines[0] + TBSlewSettling.Lines[1];
                TBSlewSettling.Lines[1] = "";
                TBSlewSettling.Text = s;
                // Enter here sends focus back to tbCommTime, closing the three-box cycle.
                tbCommTime.Focus();
            }
        }//********************************************************

        private void TBSlewSettling_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBSlewSettling.Text))
            {
                double dum = MyUtil.MyConvertToDouble(TBSlewSettling.Text);

                // Accepts from 0 up to, but not including, 100. Anything else keeps the stored
                // settling time, which is written back to the box below.
                if (dum >= 0 && dum < 100)
                {
                    scfg.SlewSettlingTime = dum;
                }
            }
            double ddd = scfg.SlewSettlingTime;
            TBSlewSettling.Text = MyConvertToString(ddd);

        }//********************************************************

        private void cbAutoGFlip_CheckedChanged(object sender, EventArgs e)
        {
            // A checked box sets the AUTOGEMFLIP bit in OptionBits. Each single-flag handler below
            // follows the same set-or-clear pattern.
            if (cbAutoGFlip.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.AUTOGEMFLIP); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.AUTOGEMFLIP));
        }//********************************************************

        private void cbRefract_CheckedChanged(object sender, EventArgs e)
        {
            // The sense is inverted: the bit records refraction being off, so a checked box clears
            // REFRACTION_OFF and an unchecked box sets it.
            if (!cbRefract.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.REFRACTION_OFF); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.REFRACTION_OFF));
        }//********************************************************

        private void CBMute_CheckedChanged(object sender, EventArgs e)
        {
            if (CBMute.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.MUTE); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.MUTE));
        }//********************************************************

        private void CBRates2RADec_CheckedChanged(object sender, EventArgs e)
        {
            if (CBRates2RADec.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.RATES_MODIFY_RADEC); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.RATES_MODIFY_RADEC));
        }//********************************************************

        private void CBLockDec_CheckedChanged(object sender, EventArgs e)
        {
            if (CBLockDec.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.LOCKDEC); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.LOCKDEC));
        }//********************************************************

        private void CBAutoTrack_CheckedChanged(object sender, EventArgs e)
        {
            if (CBAutoTrack.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.AUTOTRACK); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.AUTOTRACK));
        }//********************************************************

        private void CBGEMFlipOnTrackEnd_CheckedChanged(object sender, EventArgs e)
        {
            if (CBGEMFlipOnTrackEnd.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.TRACKENDGEMFLIP); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.TRACKENDGEMFLIP));
        }//********************************************************

        private void CBDebugMode_CheckedChanged(object sender, EventArgs e)
        {
            if (CBDebugMode.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.DEBUGMODE); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.DEBUGMODE));
        }//********************************************************

        private void CBAllRed_CheckedChanged(object sender, EventArgs e)
        {
            if (CBAllRed.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.ALLRED); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.ALLRED));
            // Unlike the other flags, this one also takes effect at once. The dialog recolors
            // through AllRedC instead of waiting for the settings to be applied.
            if (CBAllRed.Checked) AllRedC.MakeAllRed(); else AllRedC.RestoreColors();
        }//********************************************************

        private void BTSetColors_Click(object sender, EventArgs e)
        {
            // The color window's edits come back through the timer handler, which polls
            // cs.Changed.
            cs.Show();
        }//********************************************************

        /// <summary>
        /// Runs on each timer tick. The whole body is wrapped in try/catch, so an exception on one
        /// tick is only written to the console and the next tick tries again.
        /// </summary>
        private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // SelectCommStart counts ticks only while it is positive; zero keeps it stopped.
                if (SelectCommStart > 0) SelectCommStart++;

                if (TelCon != null)
                {
                    LBPrimaryRaw.Text = TelCon.AzMotEncRaw.ToString();

                    // Visible on odd counts, so the label blinks once per tick while counting: 1
                    // shows, 2 hides, 3 shows. At zero it stays hidden.
                    LBScrollCommPortUp.Visible = (SelectCommStart & 0x01) == 0x01;

                    // Each horizon edit button is brightened while its mode flag is on and
                    // otherwise matches the Clear button's color. That color is used as the common
                    // base.
                    if (HorizonPointDelete)
                    {
                        BTDeleteHorizonPoint.BackColor = MyUtil.MakeBrighter(BTClearHorizonFile.BackColor);
                    }
                    else
                    {
                        BTDeleteHorizonPoint.BackColor = BTClearHorizonFile.BackColor;
                    }

                    if (HorizonPointAdd)
                    {
                        BTAddHorizonPoint.BackColor = MyUtil.MakeBrighter(BTClearHorizonFile.BackColor);
                    }
                    else
                    {
                        BTAddHorizonPoint.BackColor = BTClearHorizonFile.BackColor;
                    }

                    // ScopeAl, ScopeAz and the horizon limit at the current azimuth are all
                    // radians, formatted as degree text, one per line.
                    LBCurAltAz.Text = "ScpAlt=" + MyUtils.ToStrings.Rads2Degs(TelCon.ScopeAl, 0) +
                    "\nScpAz=" + MyUtils.ToStrings.Rads2Degs(TelCon.ScopeAz, 0) +
                    "\nAltLimit=" + MyUtils.ToStrings.Rads2Degs(scfg.HorFile.GetCurrentAlLimit(TelCon.ScopeAz), 0);

                    UpdateAltGraphics();
                }
                // Without the engine (opened from RTelescope before it exists) the horizon chart
                // is still shown; the scope mark is skipped by its own catch.
                else UpdateAltGraphics();

                if (cs != null)
                {
                    // Changed is reset before the twelve colors are copied, so each change in the
                    // color window is applied once, by one UpdateColors call.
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
            catch (Exception ex)
            {
                Console.WriteLine("Exception in Config Timer :-(  Exc=" + ex.Message);
            }
        }//********************************************************

        /// <summary>
        /// CheckFileExists is false, so a new .clr name can be typed as well as an existing file
        /// picked. Only the file name, without its folder, is kept in scfg and CNST. The colors are
        /// then read and the all-red setup is rebuilt from them. Cancelling changes nothing.
        /// </summary>
        private void BTColorFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDlg1 = new OpenFileDialog();
            openFileDlg1.CheckFileExists = false;
            openFileDlg1.InitialDirectory = CNST.DataPath;
            openFileDlg1.Title = "Color File Name:";
            openFileDlg1.Filter = "Color File Name (*.clr)|*.clr";
            openFileDlg1.RestoreDirectory = true;

            if (openFileDlg1.ShowDialog() == DialogResult.OK)
            {
                string s = MyUtil.GetFileFromPath(openFileDlg1.FileName);
                scfg.ColorFileName = s;
                CNST.ColorFileName = s;
                BTColorFile.Text = "ColorFile=" + s;
                cs.ReadColorsFromFile();
                SetupAllRedC();
            }

        }//********************************************************

        /// <summary>
        /// Part of the altitude encoder mode group. ClearAllEncoderOptionsAl runs before this
        /// button's own bit is set, so the set is the last write. Radio buttons raise
        /// CheckedChanged both on the button gaining the check and on the one losing it, and the
        /// losing side clears only its own bit.
        /// </summary>
        private void RBIgnoreScopeEncAl_CheckedChanged(object sender, EventArgs e)
        {
            if (RBIgnoreScopeEncAl.Checked)
            {
                ClearAllEncoderOptionsAl();
                scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.IGNORE_SCOPE_ENC_AL);
            }
            else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.IGNORE_SCOPE_ENC_AL));
        }//********************************************************

        private void RBPreciseEncAl_CheckedChanged(object sender, EventArgs e)
        {
            if (RBPreciseEncAl.Checked)
            {
                ClearAllEncoderOptionsAl();
                scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.PRECISE_ENC_AL);

            }
            else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.PRECISE_ENC_AL));
        }//********************************************************

        private void RBPoliteModeAl_CheckedChanged(object sender, EventArgs e)
        {
            if (RBPoliteModeAl.Checked)
            {
                ClearAllEncoderOptionsAl();
                scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.POLITE_MODE_AL);
            }
            else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.POLITE_MODE_AL));
        }//********************************************************

        /// <summary>
        /// Manual altitude ticks are the only mode that enables the two Dec tick-count boxes.
        /// Leaving the mode clears both Dec tick bits and unchecks and disables the boxes, so no
        /// stale tick count stays selected.
        /// </summary>
        private void RBAlTickMan_CheckedChanged(object sender, EventArgs e)
        {
            if (RBAlTickMan.Checked)
            {
                ClearAllEncoderOptionsAl();
                scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.ALT_TICK_MANUAL);
                CBGerInt320Dec.Enabled = true;
                CBGerInt500Dec.Enabled = true;
            }
            else
            {
                scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.ALT_TICK_MANUAL));
                scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.ALT_TICK_MANUAL));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.DECMOTTICKS500));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.DECMOTTICKS320));
                // Unchecking these raises their own CheckedChanged handlers, whose else branches
                // clear the same Option2Bits bits again.
                CBGerInt500Dec.Checked = false;
                CBGerInt320Dec.Checked = false;
                CBGerInt320Dec.Enabled = false;
                CBGerInt500Dec.Enabled = false;
            }
        }//********************************************************

        private void CBxNutate_CheckedChanged(object sender, EventArgs e)
        {
            if (CBxNutate.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.NUTATION); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.NUTATION));
        }//********************************************************

        private void CBxAberrate_CheckedChanged(object sender, EventArgs e)
        {
            if (CBxAberrate.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.ABERRATION); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.ABERRATION));
        }//********************************************************

        /// <summary>
        /// Changes only the labels and the displayed values; scfg keeps Celsius and mBar either
        /// way. Examples: 20 C × 1.8 + 32 = 68 F, and 1013.25 mBar × 0.02953 ≈ 29.921 InHg.
        /// </summary>
        private void CBxMetricPT_CheckedChanged(object sender, EventArgs e)
        {
            if (CBxMetricPT.Checked)
            {
                PressLabel.Text = "Pressure mBar";
                TempLabel.Text = "Temperature C";
                TBTemperature.Text = Math.Round(scfg.SiteTemperature, 3).ToString();
                TBPressure.Text = Math.Round(scfg.SitePressure, 3).ToString();
            }
            else
            {
                PressLabel.Text = "Pressure InHg";
                TempLabel.Text = "Temperature F";

                double dum = scfg.SiteTemperature;
                dum = (dum * 1.8) + 32.0;
                dum = Math.Round(dum, 3);
                TBTemperature.Text = dum.ToString();

                TBPressure.Text = Math.Round((scfg.SitePressure * 0.02953), 3).ToString();
            }
        }//********************************************************

        private void TBTemperature_TextChanged(object sender, EventArgs e)
        {
            if (TBTemperature.Lines.Length > 1)
            {
                string s = TBTemperature.Lines[0] + TBTemperature.Lines[1];
                TBTemperature.Lines[1] = "";
                TBTemperature.Text = s;
                // Enter in the temperature box moves to pressure, and Enter in pressure moves back
                // to temperature.
                TBPressure.Focus();
            }
        }//********************************************************

        /// <summary>
        /// The range -30 to under 130 is checked on the typed number before any unit conversion, so
        /// the same numeric bounds apply in both C and F. For example, 100 F passes and is stored
        /// as (100 - 32) × 5/9 ≈ 37.78 C, while 140 F is rejected.
        /// </summary>
        private void TBTemperature_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBTemperature.Text))
            {
                double dum = MyUtil.MyConvertToDouble(TBTemperature.Text);

                if (dum >= (-30.0) && dum < 130.0)
                {
                    if (!CBxMetricPT.Checked) dum = (dum - 32.0) * (5.0 / 9.0);
                    scfg.SiteTemperature = dum;
                }
            }
            // Converts the stored Celsius back to Fahrenheit for display when the metric box is
            // off.
            double tempTemp = scfg.SiteTemperature;
            if (!CBxMetricPT.Checked) tempTemp = (tempTemp * 1.8) + 32.0;
            TBTemperature.Text = MyConvertToString(tempTemp);
        }//********************************************************

        private void TBPressure_TextChanged(object sender, EventArgs e)
        {
            if (TBPressure.Lines.Length > 1)
            {
                string s = TBPressure.Lines[0] + TBPressure.Lines[1];
                TBPressure.Lines[1] = "";
                TBPressure.Text = s;
                TBTemperature.Focus();
            }
        }//********************************************************

        /// <summary>
        /// Unlike temperature, the InHg entry is converted to mBar before the range test, so the
        /// bounds are always 500 to under 1500 mBar. For example, 29.92 InHg gives about 1013.2 and
        /// is stored, while 14.7 InHg gives about 497.8 and is rejected.
        /// </summary>
        private void TBPressure_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBPressure.Text))
            {
                double dum = MyUtil.MyConvertToDouble(TBPressure.Text);
                if (!CBxMetricPT.Checked) dum /= 0.02953;
                if (dum >= 500.0 && dum < 1500.0)
                {
                    scfg.SitePressure = dum;
                }
            }
            double dum2 = scfg.SitePressure;
            if (!CBxMetricPT.Checked) dum2 *= 0.02953;
            TBPressure.Text = MyConvertToString(Math.Round(dum2, 3));
        }//********************************************************

        private void CBAzNoWrap_CheckedChanged(object sender, EventArgs e)
        {
            if (CBAzNoWrap.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.AZNOWRAP); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.AZNOWRAP));
        }//********************************************************

        private void CBReversePotAz_CheckedChanged(object sender, EventArgs e)
        {
            if (CBReversePotAz.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.REVERSEPOT_AZ); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.REVERSEPOT_AZ));
        }//********************************************************

        private void CBReversePotAl_CheckedChanged(object sender, EventArgs e)
        {
            if (CBReversePotAl.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.REVERSEPOT_AL); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.REVERSEPOT_AL));
        }//********************************************************

        private void CBUsePotAz_CheckedChanged(object sender, EventArgs e)
        {
            if (CBUsePotAz.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.POTAZ_ENABLED); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.POTAZ_ENABLED));
        }//********************************************************

        private void CBUsePotAl_CheckedChanged(object sender, EventArgs e)
        {
            // Addition binds tighter than <<, so the mask is 1 << (POTAZ_ENABLED + 1), the bit
            // just above the azimuth pot bit. An index of 10, for example, gives mask 2048.
            if (CBUsePotAl.Checked) scfg.OptionBits |= (int)(1 << (int)OPTIONBITS.POTAZ_ENABLED + 1); else scfg.OptionBits &= (~(int)(1 << (int)OPTIONBITS.POTAZ_ENABLED + 1));
        }//********************************************************

        private void TBAzGain_TextChanged(object sender, EventArgs e)
        {
            if (TBAzGain.Lines.Length > 1)
            {
                string s = TBAzGain.Lines[0] + TBAzGain.Lines[1];
                TBAzGain.Lines[1] = "";
                TBAzGain.Text = s;
                // The two gain boxes send Enter-focus to each other, so pressing Enter in either
                // one validates it.
                TBAlGain.Focus();
            }
        }//********************************************************

        private void TBAlGain_TextChanged(object sender, EventArgs e)
        {
            if (TBAlGain.Lines.Length > 1)
            {
                string s = TBAlGain.Lines[0] + TBAlGain.Lines[1];
                TBAlGain.Lines[1] = "";
                TBAlGain.Text = s;
                TBAzGain.Focus();
            }
        }//********************************************************

        /// <summary>
        /// The gain is stored only when it is from 0.1 to 10.01 inclusive. The small margin over 10
        /// lets a typed 10.01 through.
        /// </summary>
        private void TBAlGain_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBAlGain.Text))
            {
                double dum = MyUtil.MyConvertToDouble(TBAlGain.Text);
                if (dum >= 0.1 && dum <= 10.01)
                {
                    scfg.AlErrorGain = dum;
                }
            }
            double dd = scfg.AlErrorGain;
            TBAlGain.Text = MyConvertToString(dd);
        }//********************************************************

        /// <summary>
        /// Same rule as the altitude gain, applied to AzErrorGain.
        /// </summary>
        private void TBAzGain_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBAzGain.Text))
            {
                double dum = MyUtil.MyConvertToDouble(TBAzGain.Text);
                if (dum >= 0.1 && dum <= 10.01)
                {
                    scfg.AzErrorGain = dum;
                }
            }
            double dd = scfg.AzErrorGain;
            TBAzGain.Text = MyConvertToString(dd);
        }//********************************************************

        private void CBLogASCOM_CheckedChanged(object sender, EventArgs e)
        {
            if (CBLogASCOM.Checked) scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.LOGASCOM); else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.LOGASCOM));
        }//********************************************************

        private void CBLogComm_CheckedChanged(object sender, EventArgs e)
        {
            if (CBLogComm.Checked) scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.LOGCOMM); else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.LOGCOMM));
        }//********************************************************

        /// <summary>
        /// Above-normal and high priority exclude each other, but both can be off. Checking this
        /// box clears the high bit and unchecks the other box, whose handler then clears that bit
        /// again through its else branch.
        /// </summary>
        private void CBPriorityAboveNormal_CheckedChanged(object sender, EventArgs e)
        {
            if (CBPriorityAboveNormal.Checked)
            {
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.PRIORITYABOVENORMAL);
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.PRIORITYHIGH));
                CBPriorityHigh.Checked = false;
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.PRIORITYABOVENORMAL));
        }//********************************************************

        private void CBPriorityHigh_CheckedChanged(object sender, EventArgs e)
        {
            if (CBPriorityHigh.Checked)
            {
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.PRIORITYHIGH);
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.PRIORITYABOVENORMAL));
                CBPriorityAboveNormal.Checked = false;
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.PRIORITYHIGH));
        }//********************************************************

        /// <summary>
        /// The 320 and 500 RA tick counts exclude each other in the same way as the priority pair;
        /// either one, or neither, may be set.
        /// </summary>
        private void CBGerInt320RA_CheckedChanged(object sender, EventArgs e)
        {
            if (CBGerInt320RA.Checked)
            {
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.AZTICKS320);
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.AZTICKS500));
                CBGerInt500RA.Checked = false;
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.AZTICKS320));
        }//********************************************************

        private void CBGerInt500RA_CheckedChanged(object sender, EventArgs e)
        {
            if (CBGerInt500RA.Checked)
            {
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.AZTICKS500);
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.AZTICKS320));
                CBGerInt320RA.Checked = false;
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.AZTICKS500));
        }//********************************************************

        /// <summary>
        /// The Dec tick pair follows the same exclusion rule. These boxes are enabled only while
        /// manual altitude ticks are selected.
        /// </summary>
        private void CBGerInt320Dec_CheckedChanged(object sender, EventArgs e)
        {
            if (CBGerInt320Dec.Checked)
            {
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.DECMOTTICKS320);
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.DECMOTTICKS500));
                CBGerInt500Dec.Checked = false;
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.DECMOTTICKS320));
        }//********************************************************

        private void CBGerInt500Dec_CheckedChanged(object sender, EventArgs e)
        {
            if (CBGerInt500Dec.Checked)
            {
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.DECMOTTICKS500);
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.DECMOTTICKS320));
                CBGerInt320Dec.Checked = false;
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.DECMOTTICKS500));
        }//********************************************************

        /// <summary>
        /// Every tab has its own OK and Cancel buttons. All OK buttons close through CloseMe and
        /// all Cancel buttons through CancelMe, so closing behaves the same from any tab.
        /// </summary>
        private void OK2_Click(object sender, EventArgs e)
        {
            CloseMe();
        }//********************************************************

        private void OK3_Click(object sender, EventArgs e)
        {
            CloseMe();
        }//********************************************************

        private void OK4_Click(object sender, EventArgs e)
        {
            CloseMe();
        }//********************************************************

        private void OK5_Click(object sender, EventArgs e)
        {
            CloseMe();
        }//********************************************************

        private void OK6_Click(object sender, EventArgs e)
        {
            CloseMe();
        }//********************************************************

        private void OK7_Click(object sender, EventArgs e)
        {
            CloseMe();
        }//********************************************************

        private void Cancel2_Click(object sender, EventArgs e)
        {
            CancelMe();
        }//********************************************************

        private void Cancel3_Click(object sender, EventArgs e)
        {
            CancelMe();
        }//********************************************************

        private void Cancel4_Click(object sender, EventArgs e)
        {
            CancelMe();
        }//********************************************************

        private void Cancel5_Click(object sender, EventArgs e)
        {
            CancelMe();
        }//********************************************************

        private void Cancel6_Click(object sender, EventArgs e)
        {
            CancelMe();
        }//********************************************************

        private void Cancel7_Click(object sender, EventArgs e)
        {
            CancelMe();
        }//********************************************************

        private void BT_OK_ParmsII_Click(object sender, EventArgs e)
        {
            CloseMe();
        }//********************************************************

        private void BT_Cancel_ParmsII_Click(object sender, EventArgs e)
        {
            CancelMe();
        }//********************************************************

        private void BT_Help_ParmsII_Click(object sender, EventArgs e)
        {
            // The help window is given the current ALLRED bit, so it can open in the same red mode
            // as the dialog. It is shown only when the help file proved valid.
            Cymera.DisplayHelp s = new Cymera.DisplayHelp(MyUtils.CNST.DataPath + "HelpFiles\\HelpSetupMount.rtf", "CymeRa Telescope Setup Mount Parms Tab Help...", ((scfg.OptionBits & (1 << (int)OPTIONBITS.ALLRED)) != 0));
            if (s.ValidFile)
            {
                s.Show();
            }
        }//********************************************************

        /// <summary>
        /// Camera choice group. Each selected button clears the other camera bits, which are spread
        /// over Option2Bits and Option3Bits, then sets its own; a deselected button clears only its
        /// own bit. USENOCAM marks the no-camera choice.
        /// </summary>
        private void RBCameraNone_CheckedChanged(object sender, EventArgs e)
        {
            if (RBCameraNone.Checked)
            {
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEMAXIMCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEATLASCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENEBULOSITY));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USENEBULOSITY3));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.CAMERAFILE));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEIPCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEDSSCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEATLASCAM));
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.USENOCAM);
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENOCAM));
        }//********************************************************

        private void RBCameraMaxim_CheckedChanged(object sender, EventArgs e)
        {
            if (RBCameraMaxim.Checked)
            {
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENOCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEATLASCAM));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USENEBULOSITY3));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENEBULOSITY));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.CAMERAFILE));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEIPCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEDSSCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEATLASCAM));
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.USEMAXIMCAM);
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEMAXIMCAM));
        }//********************************************************

        /// <summary>
        /// This button owns OPT2BITS.USEATLASCAM, while RBUseAtlasCam owns OPT3BITS.USEATLASCAM.
        /// These are separate bits in separate words.
        /// </summary>
        private void RBCameraAstroArt_CheckedChanged(object sender, EventArgs e)
        {
            if (RBCameraAstroArt.Checked)
            {
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENOCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEMAXIMCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENEBULOSITY));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USENEBULOSITY3));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.CAMERAFILE));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEIPCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEDSSCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEATLASCAM));
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.USEATLASCAM);
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEATLASCAM));
        }//********************************************************

        private void RBCameraNebulosity_CheckedChanged(object sender, EventArgs e)
        {
            if (RBCameraNebulosity.Checked)
            {
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENOCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEMAXIMCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEATLASCAM));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USENEBULOSITY3));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.CAMERAFILE));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEIPCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEDSSCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEATLASCAM));
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.USENEBULOSITY);
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENEBULOSITY));
        }//********************************************************

        private void RBCameraNebulosity3_CheckedChanged(object sender, EventArgs e)
        {
            if (RBCameraNebulosity3.Checked)
            {
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENOCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEMAXIMCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEATLASCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENEBULOSITY));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.CAMERAFILE));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEIPCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEDSSCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEATLASCAM));
                scfg.Option3Bits |= (int)(1 << (int)OPT3BITS.USENEBULOSITY3);
            }
            else scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USENEBULOSITY3));
        }//********************************************************

        private void RBUseIPCamera_CheckedChanged(object sender, EventArgs e)
        {
            if (RBUseIPCamera.Checked)
            {
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENOCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEMAXIMCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEATLASCAM));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USENEBULOSITY3));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENEBULOSITY));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.CAMERAFILE));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEDSSCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEATLASCAM));
                scfg.Option3Bits |= (int)(1 << (int)OPT3BITS.USEIPCAMERA);
            }
            else scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEIPCAMERA));
        }//********************************************************

        private void RBUseAtlasCam_CheckedChanged(object sender, EventArgs e)
        {
            if (RBUseAtlasCam.Checked)
            {
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENOCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEMAXIMCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEATLASCAM));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USENEBULOSITY3));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENEBULOSITY));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.CAMERAFILE));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEIPCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEDSSCAMERA));
                scfg.Option3Bits |= (int)(1 << (int)OPT3BITS.USEATLASCAM);
            }
            else scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEATLASCAM));
        }//********************************************************

        private void RBUseDSSCamera_CheckedChanged(object sender, EventArgs e)
        {
            if (RBUseDSSCamera.Checked)
            {
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENOCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEMAXIMCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEATLASCAM));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USENEBULOSITY3));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENEBULOSITY));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.CAMERAFILE));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEIPCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEDSSCAMERA));
                scfg.Option3Bits |= (int)(1 << (int)OPT3BITS.USEDSSCAMERA);
            }
            else scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEDSSCAMERA));
        }//********************************************************

        private void RBCameraFile_CheckedChanged(object sender, EventArgs e)
        {
            if (RBCameraFile.Checked)
            {
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENOCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEMAXIMCAM));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEATLASCAM));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USENEBULOSITY3));
                scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USENEBULOSITY));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEIPCAMERA));
                scfg.Option3Bits &= (~(int)(1 << (int)OPT3BITS.USEDSSCAMERA));
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.CAMERAFILE);
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.CAMERAFILE));
        }//********************************************************

        private void CBReverseGuideRA_CheckedChanged(object sender, EventArgs e)
        {
            // Inverted sense: the stored bit means "do not reverse", so a checked box clears
            // NOREVERSEGUIDERA.
            if (CBReverseGuideRA.Checked) scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.NOREVERSEGUIDERA)); else scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.NOREVERSEGUIDERA);
        }//********************************************************

        private void CBReverseGuideDec_CheckedChanged(object sender, EventArgs e)
        {
            // Same inverted sense for Dec.
            if (CBReverseGuideDec.Checked) scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.NOREVERSEGUIDEDEC)); else scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.NOREVERSEGUIDEDEC);
        }//********************************************************

        private void CBLogGurley_CheckedChanged(object sender, EventArgs e)
        {
            if (CBLogGurley.Checked) scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.LOGGURLEY); else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.LOGGURLEY));
        }//********************************************************

        private void CBInvertGurlInt_CheckedChanged(object sender, EventArgs e)
        {
            if (CBInvertGurlInt.Checked) scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.INVERTGURLINT); else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.INVERTGURLINT));
        }//********************************************************

        private void CBIsPulseGuideFalse_CheckedChanged(object sender, EventArgs e)
        {
            // A checked box sets IGNOREPULSEGUIDING in Option2Bits.
            if (CBIsPulseGuideFalse.Checked)
            {
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.IGNOREPULSEGUIDING);
            }
            else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.IGNOREPULSEGUIDING));
        }//********************************************************

        private void CBEnableAscomHoming_CheckedChanged(object sender, EventArgs e)
        {
            if (CBEnableAscomHoming.Checked) scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.ENABLEASCOMHOME); else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.ENABLEASCOMHOME));
        }//********************************************************

        private void RBCascadeRA_CheckedChanged(object sender, EventArgs e)
        {
            // The mask is bits 0, 1, 2 and 22, which is 0x400007. These bits are cleared on every
            // change, whether this button is gaining or losing the check.
            int tempbits = (1 << 22) | (1 << 0) | (1 << 1) | (1 << 2);
            scfg.OptionBits &= ~tempbits;

            if (RBCascadeRA.Checked)
            {
                scfg.OptionBits &= ~(1 << 0);
                scfg.OptionBits &= ~(1 << 2);
                scfg.OptionBits &= ~(1 << 1);
                // Selecting cascaded RA also clears manual altitude ticks in OptionBits.
                scfg.OptionBits &= ~((int)(1 << (int)OPTIONBITS.ALT_TICK_MANUAL));
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.CASCADEDRA); // Cascaded is set for RA
            }
            else scfg.Option2Bits &= ~((int)(1 << (int)OPT2BITS.CASCADEDRA));
        }//********************************************************

        private void RBCascadeDec_CheckedChanged(object sender, EventArgs e)
        {
            // Runs before the checked test, so it happens both when cascaded Dec is selected and
            // when it is deselected.
            ClearAllEncoderOptionsAl();

            if (RBCascadeDec.Checked)
            {
                // Selecting cascaded Dec also clears the four altitude encoder mode bits in
                // OptionBits.
                scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.CASCADEDDEC); // Cascaded is set for Dec
                scfg.OptionBits &= ~((int)(1 << (int)OPTIONBITS.IGNORE_SCOPE_ENC_AL));
                scfg.OptionBits &= ~((int)(1 << (int)OPTIONBITS.ALT_TICK_MANUAL));
                scfg.OptionBits &= ~((int)(1 << (int)OPTIONBITS.PRECISE_ENC_AL));
                scfg.OptionBits &= ~((int)(1 << (int)OPTIONBITS.POLITE_MODE_AL));
            }
            else scfg.Option2Bits &= ~((int)(1 << (int)OPT2BITS.CASCADEDDEC));
        }//********************************************************

        private void CBBrushless_CheckedChanged(object sender, EventArgs e)
        {
            if (CBBrushless.Checked) scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.USEBRUSHLESSMOTOR); else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.USEBRUSHLESSMOTOR));
        }//********************************************************

        private void CBApproachDecSameDirection_CheckedChanged(object sender, EventArgs e)
        {
            if (CBApproachDecSameDirection.Checked) scfg.Option2Bits |= (int)(1 << (int)OPT2BITS.APPROACHDECSAMEDIR); else scfg.Option2Bits &= (~(int)(1 << (int)OPT2BITS.APPROACHDECSAMEDIR));
        }//********************************************************

        /// <summary>
        /// Uses Convert.ToInt32, which accepts only whole numbers. Text such as "10.5" throws a
        /// FormatException, and the catch falls back to the stored value. Values from 0 up to, but
        /// not including, 3000 are stored, and the box is then rewritten from scfg.
        /// </summary>
        private void TBInitWindowTimeout_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBInitWindowTimeout.Text))
            {
                int dum;

                try
                {
                    dum = Convert.ToInt32(TBInitWindowTimeout.Text);
                }
                catch
                {
                    dum = scfg.InitWindowTimeout;
                    TBInitWindowTimeout.Text = MyConvertToString(dum);
                }
                if (dum >= 0 && dum < 3000)
                {
                    scfg.InitWindowTimeout = dum;
                }
            }
            
            int ddd = scfg.InitWindowTimeout;
            TBInitWindowTimeout.Text = MyConvertToString(ddd);
        }//********************************************************

        private void TBInitWindowTimeout_TextChanged(object sender, EventArgs e)
        {
            if (TBInitWindowTimeout.Lines.Length > 1)
            {
                string s = TBInitWindowTimeout.Lines[0] + TBInitWindowTimeout.Lines[1];
                TBInitWindowTimeout.Lines[1] = "";
                TBInitWindowTimeout.Text = s;
                // Enter here moves focus to the temperature box, which triggers this box's Leave
                // validation.
                TBTemperature.Focus();
            }
        }//********************************************************

        private void BTAddAltAzToHorizonFile_Click(object sender, EventArgs e)
        {
            // Adding a point needs a connected, initialized scope, because the point is the
            // scope's current azimuth and altitude.
            if (TelCon == null) return;
            if (!TelCon.ScopeInitialized) return;
            bool dum = MyUtil.YesNo("Do you want to add your current alt/az to Horizon File?", "Make your Decision....", 20, false, false);

            if (dum)
            {
                // Adds the current azimuth and altitude to the horizon data, then raises
                // UpdateHorizon.
                scfg.HorFile.addLine(TelCon.ScopeAz, TelCon.ScopeAl);
                UpdateHorizon = true;
            }
        }//********************************************************

        private void BTClearHorizonFile_Click(object sender, EventArgs e)
        {
            // Clearing checks only that TelCon exists; it does not need an initialized scope.
            if (TelCon == null) return;
            bool dum = MyUtil.YesNo("Do you want to Clear out your current alt/az to Horizon File?", "Make your Decision....Start from scratch!", 20, false, false);

            if (dum)
            {
                scfg.HorFile.ClearHorizonFile();
                UpdateHorizon = true;
            }
        }//********************************************************

        private void BTReLoadHorizonFile_Click(object sender, EventArgs e)
        {
            // Reloads without a scope check, from DataPath plus the stored horizon file name. The
            // points are sorted before UpdateHorizon is raised.
            scfg.HorFile.LoadHorizonFile(CNST.DataPath + scfg.HorFile.HorizonFileName);
            scfg.HorFile.SortHoriz();
            UpdateHorizon = true;
        }//********************************************************

        private void PBAltLimit_Paint(object sender, PaintEventArgs e)
        {
            // All drawing of the altitude chart goes through DoHorizonScreen, with AltGraph as its
            // argument.
            DoHorizonScreen(AltGraph);
        }//********************************************************
    }
}
