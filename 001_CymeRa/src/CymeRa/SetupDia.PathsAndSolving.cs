/*
 * These handlers let the setup dialog copy user edits into the shared settings object scfg.
 * Single-line text boxes follow one pattern: a TextChanged handler joins a stray second line back
 * into one and moves focus away. Moving focus fires the matching Leave handler, which checks and
 * range-limits the entry, stores it only if it passes, and then always shows the stored value
 * again. Check boxes and radio buttons each set or clear one bit in scfg.Option3Bits. Other
 * buttons pick ASCOM devices, open help, folders and files, work out the camera's field of view
 * and convert coordinates between J2000 and JNow.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using MyUtils;
using Cymera;
using CymeRa;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace CymeRa
{
	internal partial class SetupDia : System.Windows.Forms.Form
	{
        /// <summary>
        /// Parses the entry as degrees and keeps it only if it is in degrees and lies in (-270,
        /// 270]; otherwise the box reverts to the stored value.
        /// </summary>
        private void tbFuzzyMeridianEastUnder_Leave(object sender, System.EventArgs e)
        {
            {
                if (MyUtils.ToStrings.StringIsDegs(tbFuzzyMeridianEastUnder.Text))
                {
                    // Degs2Rads returns radians, and multiplying by 180/π turns that back into
                    // degrees for storage; for example "15" becomes about 0.2618 rad, which comes
                    // back as 15.0.
                    double newFuzz = (MyUtils.ToStrings.Degs2Rads(tbFuzzyMeridianEastUnder.Text)) * 57.29577951308;
                    // The lower bound is exclusive and the upper one inclusive, so -270 is refused
                    // while 270 is kept; a value such as 300 leaves the stored setting as it was.
                    if ((newFuzz > -270.0) && (newFuzz <= 270.0))
                    {
                        scfg.FuzzyMeridianEastUnder = newFuzz;
                    }
                }
                // The stored degrees are turned back into radians (π/180) because Rads2Degs
                // formats a radian value. As a result the box shows the canonical form of whatever
                // was kept, or of the old value if the entry was refused.
                double tempD = scfg.FuzzyMeridianEastUnder;
                tbFuzzyMeridianEastUnder.Text = MyUtils.ToStrings.Rads2Degs(tempD * 0.01745329251994, 0);
            }
        }

        private void LBAscomRotator_Click(object sender, System.EventArgs e)
        {

        }

        private void CBSlewAboveHorizon_CheckedChanged(object sender, System.EventArgs e)
        {
            // Each of these check boxes owns one bit of Option3Bits. Checking ORs the bit in and
            // unchecking masks it out, so the other bits stay as they were.
            if (CBSlewAboveHorizon.Checked == true) scfg.Option3Bits |= 0x400;
            else scfg.Option3Bits &= ~0x400;

        }

        /// <summary>
        /// The ASCOM Chooser is used only when the program is not running on Linux; on Linux the
        /// button does nothing.
        /// </summary>
        private void BTASCOMFocusChooser_Click_1(object sender, System.EventArgs e)
        {
            if (MyUtils.MyUtil.IsLinux == false)
            {
                ASCOM.Utilities.Chooser SMChooser = new ASCOM.Utilities.Chooser();
                SMChooser.DeviceType = "Focuser";
                // The string that Choose returns is stored as the focuser setting without any
                // check, and the label is then refreshed from that stored value.
                scfg.AscomFocuser = SMChooser.Choose("");
                LBAscomFocuser.Text = "Focuser=" + scfg.AscomFocuser;
            }
        }

        private void BTASCOMDomeChooser_Click(object sender, System.EventArgs e)
        {
            if (MyUtils.MyUtil.IsLinux == false)
            {
                ASCOM.Utilities.Chooser SMChooser = new ASCOM.Utilities.Chooser();
                SMChooser.DeviceType = "Dome";
                scfg.AscomDome = SMChooser.Choose("");
                // The dome and rotator labels put a line break after the "=" before the chosen ID,
                // while the focuser label keeps the ID on the same line.
                LBAscomDome.Text = "Dome=\n" + scfg.AscomDome;
            }
        }

        private void BTASCOMRotatorChooser_Click_1(object sender, System.EventArgs e)
        {
            if (MyUtils.MyUtil.IsLinux == false)
            {
                ASCOM.Utilities.Chooser SMChooser = new ASCOM.Utilities.Chooser();
                SMChooser.DeviceType = "Rotator";
                scfg.AscomRotator = SMChooser.Choose("");
                LBAscomRotator.Text = "Rotator=\n" + scfg.AscomRotator;
            }
        }

        private void CBLogControllerStuff_CheckedChanged(object sender, System.EventArgs e)
        {
            if (CBLogControllerStuff.Checked == true) scfg.Option3Bits |= 0x800;
            else scfg.Option3Bits &= ~0x800;
        }

        private void CBDeActivateDecCosines_CheckedChanged(object sender, System.EventArgs e)
        {
            if (CBDeActivateDecCosines.Checked == true) scfg.Option3Bits |= 0x1000;
            else scfg.Option3Bits &= ~0x1000;
        }

        private void CBAutoOpenSkyview_CheckedChanged(object sender, System.EventArgs e)
        {
            if (CBAutoOpenSkyView.Checked == true) scfg.Option3Bits |= 0x2000;
            else scfg.Option3Bits &= ~0x2000;
        }
        private void CBSmartSlewSettling_CheckedChanged(object sender, System.EventArgs e)
        {
            if (CBSmartSlewSettling.Checked == true)
            {
                scfg.Option3Bits |= 0x4000;
            }
            else
            {
                scfg.Option3Bits &= ~0x4000;
            }
        }

        /// <summary>
        /// A second line in the box comes from Enter in a multiline text box. The first two lines
        /// are joined into one and written back as the whole text, and focus then moves to
        /// TBSlewSettling.
        /// </summary>
        private void TBSmartSlewSettleDist_TextChanged(object sender, System.EventArgs e)
        {
            if (TBSmartSlewSettleDist.Lines.Length > 1)
            {
                string templins = TBSmartSlewSettleDist.Lines[0] + TBSmartSlewSettleDist.Lines[1];
                TBSmartSlewSettleDist.Lines[1] = "";
                TBSmartSlewSettleDist.Text = templins;
                // Moving focus away fires TBSmartSlewSettleDist_Leave, so pressing Enter both ends
                // the edit and runs the range check.
                TBSlewSettling.Focus();
            }
        }

        /// <summary>
        /// The entry is accepted only if it is numeric and lies in [0.1, 10). The box then shows
        /// scfg.SmartSlewSettleDist, so an entry of 0.05 or 10 quietly reverts to the old value.
        /// </summary>
        private void TBSmartSlewSettleDist_Leave(object sender, System.EventArgs e)
        {
            if (MyUtils.MyUtil.StringIsNum(TBSmartSlewSettleDist.Text))
            {
                double newval = MyUtils.MyUtil.MyConvertToDouble(TBSmartSlewSettleDist.Text);
                if ((newval >= 0.1) && (newval < 10))
                {
                    scfg.SmartSlewSettleDist = newval;
                }
            }
            TBSmartSlewSettleDist.Text = scfg.SmartSlewSettleDist.ToString();
        }

        private void CBRunScriptOnError_CheckedChanged(object sender, System.EventArgs e)
        {
            if (CBRunScriptOnError.Checked == true) scfg.Option3Bits |= 0x8000;
            else scfg.Option3Bits &= ~0x8000;

        }

        /// <summary>
        /// The dialog opens in the data folder and lists only .exe, .vbs, .bat and .js files.
        /// RestoreDirectory puts the process's current directory back after the dialog closes.
        /// </summary>
        private void BTBrowseToScriptOnError_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = CNST.DataPath;
            openFileDialog1.Title = "Script To Run On Blinky or LostComms:";
            openFileDialog1.Filter = "Programs  (*.exe, *.vbs, *.bat, *.js) |*.exe;*.vbs;*.bat;*.js";
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen path is stored and also shown. Setting the text box fires
                // TBScriptOnError_TextChanged, but a path from the dialog has no line break, so
                // nothing else happens.
                scfg.ScriptOnError = openFileDialog1.FileName;
                TBScriptOnError.Text = openFileDialog1.FileName;
            }
        }

        private void TBScriptOnError_TextChanged(object sender, System.EventArgs e)
        {
            if (TBScriptOnError.Lines.Length > 1)
            {
                string templins = TBScriptOnError.Lines[0] + TBScriptOnError.Lines[1];
                TBScriptOnError.Lines[1] = "";
                TBScriptOnError.Text = templins;
                TBScriptOnSlewEnd.Focus();
            }
        }

        private void TBScriptOnError_Leave(object sender, System.EventArgs e)
        {
            // A string's length is never negative, so whatever text the box holds, including an
            // empty string, is stored as the script path.
            if (TBScriptOnError.Text.Length >= 0)
            {
                scfg.ScriptOnError = TBScriptOnError.Text;
            }
            TBScriptOnError.Text = scfg.ScriptOnError;
        }

        private void TBScriptErrorStartDelay_TextChanged(object sender, System.EventArgs e)
        {
            if (TBScriptErrorStartDelay.Lines.Length > 1)
            {
                string templins = TBScriptErrorStartDelay.Lines[0] + TBScriptErrorStartDelay.Lines[1];
                TBScriptErrorStartDelay.Lines[1] = "";
                TBScriptErrorStartDelay.Text = templins;
                TBScriptMaxRuntime.Focus();
            }
        }

        private void TBScriptErrorStartDelay_Leave(object sender, System.EventArgs e)
        {
            // StringIsInt guards the parse so that Convert.ToInt32 sees integer text. Values from
            // 1 to 299 are kept, and 0 or 300 revert to the stored delay.
            if (MyUtils.MyUtil.StringIsInt(TBScriptErrorStartDelay.Text))
            {
                int newval = Convert.ToInt32(TBScriptErrorStartDelay.Text);
                if ((newval >= 1) && (newval < 300))
                {
                    scfg.ScriptErrorStartDelay = newval;
                }
            }
            int updatedVal = scfg.ScriptErrorStartDelay;
            TBScriptErrorStartDelay.Text = updatedVal.ToString();
        }

        private void CBDisableFakingServos_CheckedChanged(object sender, System.EventArgs e)
        {
            // This setting gets its own bit, 0x10000, in Option3Bits, the same way as the
            // single-line check box handlers above it.
            if (CBDisableFakingServos.Checked == true)
            {
                scfg.Option3Bits |= 0x10000;
            }
            else
            {
                scfg.Option3Bits &= ~0x10000;
            }
        }
        private void BTHelp_Click(object sender, System.EventArgs e)
        {
            // Each help button opens its own RTF file from the HelpFiles folder under the data
            // path. Bit 0x1000 of OptionBits (not Option3Bits) is passed through as the third
            // argument. The window appears only when DisplayHelp reports that the file is valid.
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp(MyUtils.CNST.DataPath + "HelpFiles\\HelpSetupScope.rtf", "CymeRa Telescope Setup Scope Info Tab Help...", (scfg.OptionBits & 0x1000) != 0);
            if (dh.ValidFile) dh.Show();
        }

        private void BTHelp4_Click(object sender, System.EventArgs e)
        {
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp(MyUtils.CNST.DataPath + "HelpFiles\\HelpSetupMount.rtf", "CymeRa Telescope Setup Mount Parms Tab Help...", (scfg.OptionBits & 0x1000) != 0);
            if (dh.ValidFile) dh.Show();
        }

        private void BTHelp2_Click(object sender, System.EventArgs e)
        {
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp(MyUtils.CNST.DataPath + "HelpFiles\\HelpSetupScopeEncoders.rtf", "CymeRa Telescope Setup Scope Encoders Tab  Help...", (scfg.OptionBits & 0x1000) != 0);
            if (dh.ValidFile) dh.Show();
        }

        private void BTHelp7_Click(object sender, System.EventArgs e)
        {
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp(MyUtils.CNST.DataPath + "HelpFiles\\HelpSetupMisc.rtf", "CymeRa Telescope Setup Misc Tab  Help...", (scfg.OptionBits & 0x1000) != 0);
            if (dh.ValidFile) dh.Show();
        }

        private void BTHelpHorFile_Click(object sender, System.EventArgs e)
        {
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp(MyUtils.CNST.DataPath + "HelpFiles\\HelpSetupHorizon.rtf", "CymeRa Telescope Setup Horizon File Help...", (scfg.OptionBits & 0x1000) != 0);
            if (dh.ValidFile) dh.Show();
        }
        private void BTHelp3_Click(object sender, System.EventArgs e)
        {
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp(MyUtils.CNST.DataPath + "HelpFiles\\HelpSetupAscomLogging.rtf", "CymeRa Telescope Setup ASCOM & Logging Tab  Help...", (scfg.OptionBits & 0x1000) != 0);
            if (dh.ValidFile) dh.Show();
        }

        private void BTHelp6_Click(object sender, System.EventArgs e)
        {
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp(MyUtils.CNST.DataPath + "HelpFiles\\HelpSetupPotentiometers.rtf", "CymeRa Telescope Setup Potentiometers Help...", (scfg.OptionBits & 0x1000) != 0);
            if (dh.ValidFile) dh.Show();
        }

        private void TBFolderForCymeRaCFG_TextChanged(object sender, EventArgs e)
        {

        }

        private void TBFolderForCymeRaCFG_MouseUp(object sender, MouseEventArgs e)
        {
            // A mouse click on the read-only path box opens that folder through the shell.
            Process.Start(CNST.DataPath);
        }

        private void TBFolderForPrograms_MouseUp(object sender, MouseEventArgs e)
        {
            Process.Start(CNST.ProgramPath);
        }

        private void CBLogActions_CheckedChanged(object sender, EventArgs e)
        {
            if (CBLogActions.Checked == true) scfg.Option3Bits |= 0x20000;
            else scfg.Option3Bits &= ~0x20000;
        }

        /// <summary>
        /// Bit 0x40000 belongs to the Ignore Set Park check box.
        /// </summary>
        private void CBIgnoreSetPark_CheckedChanged(object sender, EventArgs e)
        {
            if (CBIgnoreSetPark.Checked == true) scfg.Option3Bits |= 0x40000;
            else scfg.Option3Bits &= ~0x40000;
        }

        private void BTViewReadMe_Click(object sender, EventArgs e)
        {
            string fname = MyUtils.CNST.DataPath + "CymeRaReadme.txt";
            try
            {
                // Starting a .txt file through the shell opens it in its associated program. If
                // the file is missing or no program is associated, the exception is caught and a
                // message box names the path.
                Process.Start(fname);
            }
            catch
            {
                MyUtils.MyUtil.MessageBoxShow("Couldn't open ReadMe file: " + fname + " !", "Bad Readme file?", 8);
            }
        }

        private void BTOpenDataFolder_Click(object sender, EventArgs e)
        {
            // The data folder opens first, and CancelMe then runs, the same call that the camera
            // tab's Cancel button makes.
            Process.Start(CNST.DataPath);
            CancelMe();
        }

        private void TBURLToComets_TextChanged(object sender, EventArgs e)
        {
            if (TBURLToComets.Lines.Length > 1)
            {
                string templins = TBURLToComets.Lines[0] + TBURLToComets.Lines[1];
                TBURLToComets.Lines[1] = "";
                TBURLToComets.Text = templins;
                TBURLToAsteroids.Focus();
            }
        }

        private void TBURLToComets_Leave(object sender, EventArgs e)
        {
            // Entries shorter than 8 characters are refused and the old URL comes back. That
            // includes an empty box, so the comet URL can't be cleared from here.
            if (TBURLToComets.Text.Length >= 8)
            {
                scfg.URLToComets = TBURLToComets.Text;
            }
            TBURLToComets.Text = scfg.URLToComets;
        }

        private void TBURLToAsteroids_TextChanged(object sender, EventArgs e)
        {
            if (TBURLToAsteroids.Lines.Length > 1)
            {
                string templins = TBURLToAsteroids.Lines[0] + TBURLToAsteroids.Lines[1];
                TBURLToAsteroids.Lines[1] = "";
                TBURLToAsteroids.Text = templins;
                TBURLToComets.Focus();
            }
        }

        private void TBURLToAsteroids_Leave(object sender, EventArgs e)
        {
            if (TBURLToAsteroids.Text.Length >= 8)
            {
                scfg.URLToAsteroids = TBURLToAsteroids.Text;
            }
            TBURLToAsteroids.Text = scfg.URLToAsteroids;
        }

        private void TBCameraWebAddress_TextChanged(object sender, EventArgs e)
        {
            if (TBCameraWebAddress.Lines.Length > 1)
            {
                string templins = TBCameraWebAddress.Lines[0] + TBCameraWebAddress.Lines[1];
                TBCameraWebAddress.Lines[1] = "";
                TBCameraWebAddress.Text = templins;
                // Both the camera web address and camera IP address boxes send focus to the port
                // box when Enter is pressed.
                TBCameraPortNum.Focus();
            }
        }

        private void TBCameraWebAddress_Leave(object sender, EventArgs e)
        {
            if (TBCameraWebAddress.Text.Length >= 8)
            {
                scfg.CameraWebAddress = TBCameraWebAddress.Text;
            }
            TBCameraWebAddress.Text = scfg.CameraWebAddress;
        }

        private void TBCameraIPAddress_TextChanged(object sender, EventArgs e)
        {
            if (TBCameraIPAddress.Lines.Length > 1)
            {
                string templins = TBCameraIPAddress.Lines[0] + TBCameraIPAddress.Lines[1];
                TBCameraIPAddress.Lines[1] = "";
                TBCameraIPAddress.Text = templins;
                // Moving focus fires TBCameraIPAddress_Leave, where the 8-character minimum is
                // checked.
                TBCameraPortNum.Focus();
            }
        }

        private void TBCameraIPAddress_Leave(object sender, EventArgs e)
        {
            if (TBCameraIPAddress.Text.Length >= 8)
            {
                scfg.CameraIPAddress = TBCameraIPAddress.Text;
            }
            TBCameraIPAddress.Text = scfg.CameraIPAddress;
        }

        private void TBSolveFieldCommand_TextChanged(object sender, EventArgs e)
        {
            if (TBSolveFieldCommand.Lines.Length > 1)
            {
                string templins = TBSolveFieldCommand.Lines[0] + TBSolveFieldCommand.Lines[1];
                TBSolveFieldCommand.Lines[1] = "";
                TBSolveFieldCommand.Text = templins;
                // The solve command box also sends focus to the camera port box, and needs at
                // least 8 characters in its Leave handler before it is stored.
                TBCameraPortNum.Focus();
            }
        }

        private void TBSolveFieldCommand_Leave(object sender, EventArgs e)
        {
            if (TBSolveFieldCommand.Text.Length >= 8)
            {
                scfg.SolveFieldCommand = TBSolveFieldCommand.Text;
            }
            TBSolveFieldCommand.Text = scfg.SolveFieldCommand;
        }

        private void TBCameraPortNum_TextChanged(object sender, EventArgs e)
        {
            if (TBCameraPortNum.Lines.Length > 1)
            {
                string templins = TBCameraPortNum.Lines[0] + TBCameraPortNum.Lines[1];
                TBCameraPortNum.Lines[1] = "";
                TBCameraPortNum.Text = templins;
                // After Enter, focus goes back to the web address box, which starts that box's
                // Leave handler when focus later moves on.
                TBCameraWebAddress.Focus();
            }
        }

        /// <summary>
        /// Ports 1 to 9999 are accepted; text that StringIsNum accepts but that is no number reads
        /// as -infinity and is refused.
        /// </summary>
        private void TBCameraPortNum_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBCameraPortNum.Text))
            {
                // The parsed double is cast to int, which cuts off the fraction, so "80.9" is
                // stored as port 80.
                int newval = (int)MyUtil.MyConvertToDouble(TBCameraPortNum.Text);
                if ((newval >= 1) && (newval <= 9999))
                {
                    scfg.CameraPortNum = newval;
                }
            }
            int updatedVal = scfg.CameraPortNum;
            TBCameraPortNum.Text = MyConvertToString(updatedVal);

        }

        /// <summary>
        /// The camera tab has its own OK and Cancel buttons, which call the same CloseMe and
        /// CancelMe used elsewhere in the dialog.
        /// </summary>
        private void BTOKCam_Click(object sender, EventArgs e)
        {
            CloseMe();
        }

        private void BTCancelCam_Click(object sender, EventArgs e)
        {
            CancelMe();
        }

        private void BTHelpCam_Click(object sender, EventArgs e)
        {
            // The camera tab help button shows the same Misc help file and title as BTHelp7.
            Cymera.DisplayHelp dh = new Cymera.DisplayHelp(MyUtils.CNST.DataPath + "HelpFiles\\HelpSetupMisc.rtf", "CymeRa Telescope Setup Misc Tab  Help...", (scfg.OptionBits & 0x1000) != 0);
            if (dh.ValidFile) dh.Show();
        }

        /// <summary>
        /// Field of view per axis is pixel count × pixel size ÷ focal length, taken as a small
        /// angle in radians and then given in arcminutes. Each axis is worked out separately, and
        /// the results and their inputs are stored in scfg.
        /// </summary>
        private void BTCalcFOV_Click(object sender, EventArgs e)
        {
            double FOVX, FOVY;
            // mum = 1000 * spatial pixel size (microns) / fl(mm)   per side
            double FL = scfg.FocalLength * 1000.0;
            double XPix, XMicPix;
            double YPix, YMicPix;
            try
            {
                XPix = MyUtils.MyUtil.MyConvertToDouble(TBXPixels.Text);
                XMicPix = MyUtils.MyUtil.MyConvertToDouble(TBXMicPix.Text);
                // Example: FocalLength 1.0 gives FL 1000. With 4000 pixels of 5 µm, 4000 × 0.005 /
                // 1000 = 0.02 rad, which shows as 68.8.
                FOVX = XPix * (XMicPix / 1000.0) / FL;  // in radians
                // 3437.7467707849 is 60·180/π, the number of arcminutes in one radian. The rounded
                // value is both shown and stored, so the box and scfg.CamFOVX agree.
                TBFOVX.Text = Math.Round(FOVX * 3437.7467707849, 1).ToString();
                // This path writes CamFOVX directly, so it does not go through the 1–1250 range
                // that TBFOVX_Leave applies to typed values.
                scfg.CamFOVX = Math.Round(FOVX * 3437.7467707849, 1);
                // The pixel count is cast to int, so a fractional entry is truncated.
                scfg.CameraXPixels = (int)XPix;
                scfg.CamXPixelSize = XMicPix;
            }
            catch
            {
                // If parsing throws, the box shows "Fault" and none of the X settings change,
                // because every scfg write comes after the conversions.
                TBFOVX.Text = "Fault";
            }
            // Y has its own try block, so a bad X entry doesn't stop Y from being worked out, and
            // the reverse is also true.
            try
            {
                YPix = MyUtils.MyUtil.MyConvertToDouble(TBYPixels.Text);
                YMicPix = MyUtils.MyUtil.MyConvertToDouble(TBYMicPix.Text);
                FOVY = YPix * (YMicPix / 1000.0) / FL;  // in radians
                TBFOVY.Text = Math.Round(FOVY * 3437.7467707849, 1).ToString();
                scfg.CamFOVY = Math.Round(FOVY * 3437.7467707849, 1);
                scfg.CameraYPixels = (int)YPix;
                scfg.CamYPixelSize = YMicPix;
            }
            catch
            {
                TBFOVY.Text = "Fault";
            }
        }
        private void TBFOVX_TextChanged(object sender, System.EventArgs e)
        {
            if (TBFOVX.Lines.Length > 1)
            {
                string templins = TBFOVX.Lines[0] + TBFOVX.Lines[1];
                TBFOVX.Lines[1] = "";
                TBFOVX.Text = templins;
                TBFOVY.Focus();
            }
        }

        private void TBFOVX_Leave(object sender, System.EventArgs e)
        {
            // A typed field of view is kept only if it lies between 1.0 and 1250.0 inclusive. The
            // box is then rewritten from scfg through MyConvertToString.
            if (StringIsNum(TBFOVX.Text))
            {
                double newval = MyUtils.MyUtil.MyConvertToDouble(TBFOVX.Text);
                if ((newval >= 1.0) && (newval <= 1250.0))
                {
                    scfg.CamFOVX = newval;
                }
            }
            double updatedVal = scfg.CamFOVX;
            TBFOVX.Text = MyConvertToString(updatedVal);
        }

        private void TBFOVY_TextChanged(object sender, System.EventArgs e)
        {
            if (TBFOVY.Lines.Length > 1)
            {
                string templins = TBFOVY.Lines[0] + TBFOVY.Lines[1];
                TBFOVY.Lines[1] = "";
                TBFOVY.Text = templins;
                TBFOVX.Focus();
            }
        }

        private void TBFOVY_Leave(object sender, System.EventArgs e)
        {
            if (StringIsNum(TBFOVY.Text))
            {
                double newval = MyUtils.MyUtil.MyConvertToDouble(TBFOVY.Text);
                if ((newval >= 1.0) && (newval <= 1250.0))
                {
                    scfg.CamFOVY = newval;
                }
            }
            double updatedVal = scfg.CamFOVY;
            TBFOVY.Text = MyConvertToString(updatedVal);
        }

        private void RBUsePlatesolve3_CheckedChanged(object sender, EventArgs e)
        {
            // Bit 0x80 is shared by the PlateSolve3 and PlateSolve2 buttons. Checking PlateSolve3
            // sets it and unchecking it clears it.
            if (RBUsePlatesolve3.Checked == true)
            {
                scfg.Option3Bits |= 0x80;
            }
            else scfg.Option3Bits &= ~0x80;
        }
        private void RBUseAstrometry_CheckedChanged(object sender, EventArgs e)
        {
            if (RBUseAstrometry.Checked == true)
            {
                // Astrometry has its own bit, 0x2000000, separate from the bit that PlateSolve3
                // and PlateSolve2 share.
                scfg.Option3Bits |= 0x2000000;
            }
            else scfg.Option3Bits &= ~0x2000000;
        }

        private void RBUsePlatesolve2_CheckedChanged(object sender, EventArgs e)
        {
            // This handler works the other way round on bit 0x80: checking PlateSolve2 clears it
            // and unchecking sets it. Switching between PlateSolve2 and PlateSolve3 therefore
            // leaves the bit set for 3 and clear for 2, whichever handler runs first.
            if (RBUsePlatesolve2.Checked == true)
            {
                scfg.Option3Bits &= ~0x80;
            }
            else scfg.Option3Bits |= 0x80;
        }

        private void TBPlateSolve2Regions_TextChanged(object sender, EventArgs e)
        {
            if (TBPlateSolve2Regions.Lines.Length > 1)
            {
                string templins = TBPlateSolve2Regions.Lines[0] + TBPlateSolve2Regions.Lines[1];
                TBPlateSolve2Regions.Lines[1] = "";
                TBPlateSolve2Regions.Text = templins;
                TBFOVX.Focus();
            }
        }

        private void TBPlateSolve2Regions_Leave(object sender, EventArgs e)
        {
            // The count is truncated to int and kept when it lies from 0 to 2999, so 0 is allowed
            // and 3000 is refused.
            if (StringIsNum(TBPlateSolve2Regions.Text))
            {
                int newval = (int)MyUtil.MyConvertToDouble(TBPlateSolve2Regions.Text);
                if ((newval >= 0) && (newval < 3000))
                {
                    scfg.PlateSolve2Regions = newval;
                }
            }
            int updatedVal = scfg.PlateSolve2Regions;
            TBPlateSolve2Regions.Text = MyConvertToString(updatedVal);
        }

        /// <summary>
        /// The JNow RA (as time) and Dec (as degrees) are parsed into radians and converted to
        /// J2000. The result is written, formatted, into the read-only boxes.
        /// </summary>
        private void BTConvert2J2000_Click(object sender, EventArgs e)
        {
            // ok, convert from jnow to j2000...
            double tra = ToStrings.Time2Rads(TBRightAscJNow.Text);
            double tdec = ToStrings.Degs2Rads(TBDecJNow.Text);
            double newra = 0.0, newdec = 0.0;
            // The converted coordinates come back through the ref parameters; the 0.0 initial
            // values are only placeholders until the call fills them.
            MyUtil.UnCookFromNowTo2000(tra, tdec, ref newra, ref newdec);
            TBRightAscJ2000RO.Text = ToStrings.Rads2Timedp(newra, 0);
            TBDecJ2000RO.Text = ToStrings.Rads2Degsdp(newdec, 0);
        }

        private void BTConvert2Now_Click(object sender, EventArgs e)
        {
            // ok, convert from j2000 to jnow...
            double tra = ToStrings.Time2Rads(TBRightAscJ2000.Text);
            double tdec = ToStrings.Degs2Rads(TBDecJ2000.Text);
            double newra = 0.0, newdec = 0.0;
            // This is the opposite direction: J2000 input goes through FullyCookFrom2000toNow, and
            // the JNow result goes into its own read-only boxes.
            MyUtil.FullyCookFrom2000toNow(tra, tdec, ref newra, ref newdec);
            TBRightAscJNowRO.Text = ToStrings.Rads2Timedp(newra, 0);
            TBDecJNowRO.Text = ToStrings.Rads2Degsdp(newdec, 0);
        }

        /// <summary>
        /// This handler runs for CBTrackOnlySidereal. Unchecking always clears bit 0x100000.
        /// Checking asks for confirmation only if EnableMessageAboutTrackingSiderealOnly is true;
        /// while it is false, checking leaves the bit as it was.
        /// </summary>
        private void CBTrackWithPointXP_CheckedChanged(object sender, EventArgs e)
        {
            if (CBTrackOnlySidereal.Checked == true)
            {
                if (EnableMessageAboutTrackingSiderealOnly == true)
                {
                    bool okrslt;
                    okrslt = MyUtils.MyUtil.YesNo("This option will disable Offset Tracking Rates, and Pulse Guide ASCOM methods.",
                                   "Are you really sure you want to do this?", 20, TelCon != null && TelCon.AllRed, true);
                    if (okrslt == true)
                    {
                        scfg.Option3Bits |= 0x100000;
                    }
                    else
                    {
                        // If the user declines, the box is unchecked. That fires this handler
                        // again with Checked false, which also clears the bit, so the clear is
                        // done twice and both agree.
                        CBTrackOnlySidereal.Checked = false;
                        scfg.Option3Bits &= ~0x100000;
                    }
                }
            }
            else scfg.Option3Bits &= ~0x100000;
        }

        private void CBLogTrackingInfo_CheckedChanged(object sender, EventArgs e)
        {
            if (CBLogTrackingInfo.Checked == true) scfg.Option3Bits |= 0x200000;
            else scfg.Option3Bits &= ~0x200000;
        }

        private void CBAPECWormAngleToPempro_CheckedChanged(object sender, EventArgs e)
        {
            if (CBAPECWormAngleToPempro.Checked == true) scfg.Option3Bits |= 0x400000;
            else scfg.Option3Bits &= ~0x400000;
        }

        private void TBAzPotWindow_TextChanged(object sender, EventArgs e)
        {
            // Handler names say Az and Al, but they act on TBPotWindowAz and TBPotWindowAl. Enter
            // in one box sends focus to the other.
            if (TBPotWindowAz.Lines.Length > 1)
            {
                string templins = TBPotWindowAz.Lines[0] + TBPotWindowAz.Lines[1];
                TBPotWindowAz.Lines[1] = "";
                TBPotWindowAz.Text = templins;
                TBPotWindowAl.Focus();
            }

        }

        private void TBAzPotWindow_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBPotWindowAz.Text))
            {
                double newval = MyUtils.MyUtil.MyConvertToDouble(TBPotWindowAz.Text);
                // Pot windows are accepted from 0.1 to 720.0 inclusive; 0 is refused.
                if ((newval >= 0.1) && (newval <= 720.0))
                {
                    scfg.PotWindowAz = newval;
                }
            }
            double updatedVal = scfg.PotWindowAz;
            TBPotWindowAz.Text = MyConvertToString(updatedVal);
        }

        private void TBAlPotWindow_TextChanged(object sender, EventArgs e)
        {
            if (TBPotWindowAl.Lines.Length > 1)
            {
                string templins = TBPotWindowAl.Lines[0] + TBPotWindowAl.Lines[1];
                TBPotWindowAl.Lines[1] = "";
                TBPotWindowAl.Text = templins;
                TBPotWindowAz.Focus();
            }
        }

        private void TBAlPotWindow_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBPotWindowAl.Text))
            {
                double newval = MyUtils.MyUtil.MyConvertToDouble(TBPotWindowAl.Text);
                if ((newval >= 0.1) && (newval <= 720.0))
                {
                    scfg.PotWindowAl = newval;
                }
            }
            double updatedVal = scfg.PotWindowAl;
            TBPotWindowAl.Text = MyConvertToString(updatedVal);
        }

        private void TBIndiPortNum_TextChanged(object sender, EventArgs e)
        {
            if (TBIndiPortNum.Lines.Length > 1)
            {
                string templins = TBIndiPortNum.Lines[0] + TBIndiPortNum.Lines[1];
                TBIndiPortNum.Lines[1] = "";
                TBIndiPortNum.Text = templins;
                TBLX200PortNum.Focus();
            }
        }

        private void TBIndiPortNum_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBIndiPortNum.Text))
            {
                // The INDI port is truncated to int and accepted from 1 to 65000 inclusive.
                int newval = (int)MyUtil.MyConvertToDouble(TBIndiPortNum.Text);
                if ((newval >= 1) && (newval <= 65000))
                {
                    scfg.IndiPortNum = newval;
                }
            }
            int updatedVal = scfg.IndiPortNum;
            TBIndiPortNum.Text = MyConvertToString(updatedVal);
        }

        private void CBTrackOnlySidereal_MouseEnter(object sender, EventArgs e)
        {
            // Entering the check box with the mouse sets this flag. Once it is set, checking the
            // box asks for confirmation in CBTrackWithPointXP_CheckedChanged.
            EnableMessageAboutTrackingSiderealOnly = true;
        }

        private void BTMemorizeLimitCCW_Click(object sender, EventArgs e)
        {
            // The null test comes first and && stops there, so without TelCon no dialog appears
            // and AzMotEncRaw is never read. The prompt shows the raw azimuth motor encoder value.
            if (TelCon != null && MyUtil.YesNo("Do you want to Put CCW Limit of " + TelCon.AzMotEncRaw.ToString() + " Into CCW Limit?", "Ok, let's see...", 10, false, false))
            {
                // The raw encoder value is cast to int before it is stored. The text box is
                // refreshed from scfg so it shows exactly what was saved.
                scfg.LimitAnglePrimaryCCW = (int)TelCon.AzMotEncRaw;
                TBLimitAnglePrimaryCCW.Text = scfg.LimitAnglePrimaryCCW.ToString();
            }
        }

        private void BTMemorizeLimitCW_Click(object sender, EventArgs e)
        {
            // Same as the CCW button, but the value goes into LimitAnglePrimaryCW. The encoder is
            // read once for the prompt and again when storing, so the stored value is the one at
            // the moment of confirmation.
            if (TelCon != null && MyUtil.YesNo("Do you want to Put CW Limit of " + TelCon.AzMotEncRaw.ToString() + " Into CW Limit?", "Ok, let's see...", 10, false, false))
            {
                scfg.LimitAnglePrimaryCW = (int)TelCon.AzMotEncRaw;
                TBLimitAnglePrimaryCW.Text = scfg.LimitAnglePrimaryCW.ToString();
            }
        }

        private void TBCalPointsPoleDistance_TextChanged(object sender, EventArgs e)
        {
            if (TBCalPointsPoleDistance.Lines.Length > 1)
            {
                string templins = TBCalPointsPoleDistance.Lines[0] + TBCalPointsPoleDistance.Lines[1];
                TBCalPointsPoleDistance.Lines[1] = "";
                TBCalPointsPoleDistance.Text = templins;
                TBTrackingAfterSlewTimePri.Focus();
            }
        }

        private void TBCalPointsPoleDistance_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBCalPointsPoleDistance.Text))
            {
                double newval = MyUtils.MyUtil.MyConvertToDouble(TBCalPointsPoleDistance.Text);
                // Calibration pole distance is accepted from 1.5 to 20.0 inclusive.
                if ((newval >= 1.5) && (newval <= 20.0))
                {
                    scfg.CalPointsPoleDistance = newval;
                }
            }
            double updatedVal = scfg.CalPointsPoleDistance;
            TBCalPointsPoleDistance.Text = MyConvertToString(updatedVal);
        }


        private void TBTrackingAfterSlewTime_TextChanged(object sender, EventArgs e)
        {
            if (TBTrackingAfterSlewTimePri.Lines.Length > 1)
            {
                string templins = TBTrackingAfterSlewTimePri.Lines[0] + TBTrackingAfterSlewTimePri.Lines[1];
                TBTrackingAfterSlewTimePri.Lines[1] = "";
                TBTrackingAfterSlewTimePri.Text = templins;
                TBTrackingAfterSlewTimeSec.Focus();
            }
        }

        private void TBTrackingAfterSlewTime_Leave(object sender, EventArgs e)
        {
            if (StringIsNum(TBTrackingAfterSlewTimePri.Text))
            {
                double newval = 0.0;
                // If the conversion throws, newval becomes 0.0. That lies inside the accepted 0–25
                // range, so the setting is then stored as 0.
                try
                {
                    newval = MyUtils.MyUtil.MyConvertToDouble(TBTrackingAfterSlewTimePri.Text);
                }
                catch
                {
                    newval = 0.0;
                }
                // The accepted range is 0 to 25.0 inclusive; anything else leaves
                // TrackingAfterSlewTimePri as it was.
                if ((newval >= 0) && (newval <= 25.0))
                {
                    scfg.TrackingAfterSlewTimePri = newval;
                }
            }
            TBTrackingAfterSlewTimePri.Text = MyConvertToString(scfg.TrackingAfterSlewTimePri);
        }


        private void TBTrackingAfterSlewTimeSec_TextChanged(object sender, EventArgs e)
        {
            if (TBTrackingAfterSlewTimeSec.Lines.Length > 1)
            {
                string templins = TBTrackingAfterSlewTimeSec.Lines[0] + TBTrackingAfterSlewTimeSec.Lines[1];
                TBTrackingAfterSlewTimeSec.Lines[1] = "";
                TBTrackingAfterSlewTimeSec.Text = templins;
                TBTrackingAfterSlewTimePri.Focus();
            }
        }

        private void TBTrackingAfterSlewTimeSec_Leave(object sender, EventArgs e)
        {
            // This does the same as the primary-axis handler, with the same 0–25 range and the
            // same fallback to 0.0 on a failed conversion, but for TrackingAfterSlewTimeSec.
            if (StringIsNum(TBTrackingAfterSlewTimeSec.Text))
            {
                double newval = 0.0;
                try
                {
                    newval = MyUtils.MyUtil.MyConvertToDouble(TBTrackingAfterSlewTimeSec.Text);
                }
                catch
                {
                    newval = 0.0;
                }
                if ((newval >= 0) && (newval <= 25.0))
                {
                    scfg.TrackingAfterSlewTimeSec = newval;
                }
            }
            TBTrackingAfterSlewTimeSec.Text = MyConvertToString(scfg.TrackingAfterSlewTimeSec);
        }

        private void CBDrawGuideCamera180IfFlipped_CheckedChanged(object sender, EventArgs e)
        {
            // Bit 0x4000000 belongs to the option for drawing the guide camera turned 180° when
            // the mount is flipped.
            if (CBDrawGuideCamera180IfFlipped.Checked == true) scfg.Option3Bits |= 0x4000000;
            else scfg.Option3Bits &= ~0x4000000;
        }

        private void BTOpenLogFolder_Click(object sender, EventArgs e)
        {
            // This opens the action log folder, which has its own path constant separate from the
            // data folder.
            Process.Start(CNST.DataPathLogActions);
        }

        private void TBSGPCameraName_TextChanged(object sender, EventArgs e)
        {
            if (TBSGPCameraName.Lines.Length > 1)
            {
                string templins = TBSGPCameraName.Lines[0] + TBSGPCameraName.Lines[1];
                TBSGPCameraName.Lines[1] = "";
                TBSGPCameraName.Text = templins;
                TBCameraIPAddress.Focus();
            }
        }

        private void TBSGPCameraName_Leave(object sender, EventArgs e)
        {
            // SGP camera names shorter than 8 characters are refused and the stored name comes
            // back.
            if (TBSGPCameraName.Text.Length >= 8)
            {
                scfg.SGPCameraName = TBSGPCameraName.Text;
            }
            TBSGPCameraName.Text = scfg.SGPCameraName;
        }

        /// <summary>
        /// Enter here joins the lines and sends focus to the SGP camera name box.
        /// </summary>
        private void TBCameraDownloadTime_TextChanged(object sender, System.EventArgs e)
        {
            if (TBCameraDownloadTime.Lines.Length > 1)
            {
                string templins = TBCameraDownloadTime.Lines[0] + TBCameraDownloadTime.Lines[1];
                TBCameraDownloadTime.Lines[1] = "";
                TBCameraDownloadTime.Text = templins;
                TBSGPCameraName.Focus();
            }
        }
    }
}
