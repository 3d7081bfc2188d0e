/*
 * Fills the setup dialog's controls from the settings object scfg and applies the dialog's colour
 * theme through AllRedC. MyShow stores the telescope controller and clears the ASCOM device names
 * when ASCOM is flagged as not installed, then shows the form modally. SetupAllRed registers the
 * themed controls with AllRedC, and SetupAllRedC copies twelve colours from cs and applies them
 * through UpdateColors. UpdateAll converts angles stored in degrees to radians before formatting
 * them, and writes doubles with a dot as the decimal separator. Small helpers pick a COM port
 * entry by its name and test whether text holds only digits, minus signs and dots.
 */
using System;

namespace CymeRa
{
  partial class SetupDia : System.Windows.Forms.Form
  {
    internal void MyShow(TelControlns.TelControl t)
    {
      // Set before ShowDialog, which blocks until the dialog closes, so TelCon already holds the
      // controller for the whole time the form is open.
      TelCon = t;

      // The device names are blanked in scfg itself, not only on screen, so the cleared values
      // stay in that settings object after the dialog closes.
      if (TelControlns.TelControl.ASCOMNotInstalled)
      {
        BTASCOMFocusChooser.Enabled = BTASCOMRotatorChooser.Enabled = false;
        scfg.AscomFocuser = "";
        scfg.AscomRotator = "";
        scfg.AscomDome = "";
      }
      // Modal call; MyShow returns only after the user closes the form.
      ShowDialog();
    }


    /// <summary>
    /// Any existing items are removed first, so the box always ends with exactly six identical
    /// placeholder entries.
    /// </summary>
    void DefaultCBList(System.Windows.Forms.ComboBox cb)
    {
      cb.Items.Clear();
      for (int i = 0; i < 6; i++)
      {
        cb.Items.Add("Currently Reading Ports");
      }
    }

    /// <summary>
    /// SetupAllRed runs first so AllRedC holds the registered controls when UpdateColors applies
    /// the copied colours. It runs again afterwards, and because it starts with ClearObjects, that
    /// second call rebuilds the same list instead of adding every control twice.
    /// </summary>
    void SetupAllRedC()
    {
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
      LBDirections.Text =
        "Left Drag Red Dot to move Point\n" +
        "RightClick to GoTo";
    }

    /// <summary>
    /// The general text colours are applied first and the per-control calls follow. Every call
    /// passes the background colour before the foreground colour.
    /// </summary>
    void UpdateColors()
    {
      AllRedC.SetAllColors(BGTextColor, FGTextColor);
      AllRedC.SetTypeColors(ButOk, BGButtColor, FGButtColor);
      AllRedC.SetTypeColors(this, BGWinColor, FGWinColor);
      AllRedC.SetTypeColors(tabControl1, BGGroupBoxColor, FGGroupBoxColor);
      AllRedC.SetTypeColors(CBWest, BGCheckBoxColor, FGCheckBoxColor);
      AllRedC.SetTypeColors(RBAltAz, BGCheckBoxColor, FGCheckBoxColor);
      AllRedC.SetTypeColors
        (CommPortSelector, BGTextBoxColor, FGTextBoxColor);
    }


    /// <summary>
    /// ClearObjects comes first, so calling this repeatedly never registers a control twice. A
    /// control that should follow the theme must be added here, because only the objects listed are
    /// handed to AllRedC.
    /// </summary>
    void SetupAllRed()
    {
      AllRedC.ClearObjects();
      AllRedC.AddObject(BTSetColors);
      AllRedC.AddObject(this);

      AllRedC.AddObject(groupBox1);
      AllRedC.AddObject(groupBox2);
      AllRedC.AddObject(groupBox3);
      AllRedC.AddObject(groupBox4);
      AllRedC.AddObject(groupBox5);
      AllRedC.AddObject(groupBox9);
      AllRedC.AddObject(groupBox7);

      AllRedC.AddObject(TCAscom);
      AllRedC.AddObject(TCHorizonFile);
      AllRedC.AddObject(TCMiscellaneous);
      AllRedC.AddObject(TCMountParms);
      AllRedC.AddObject(TCPotentiometers);
      AllRedC.AddObject(TCScopeEncoders);
      AllRedC.AddObject(TCTelescopeInfo);
      AllRedC.AddObject(TBFolderForCymeRaCFG);
      AllRedC.AddObject(TBFolderForPrograms);
      AllRedC.AddObject(TBXPixels);
      AllRedC.AddObject(TBYPixels);
      AllRedC.AddObject(TBXMicPix);
      AllRedC.AddObject(TBYMicPix);
      AllRedC.AddObject(TBFOVX);
      AllRedC.AddObject(TBFOVY);
      AllRedC.AddObject(TBInitWindowTimeout);
      AllRedC.AddObject(ButOk);
      AllRedC.AddObject(label3);
      AllRedC.AddObject(label4);
      AllRedC.AddObject(label5);
      AllRedC.AddObject(label8);
      AllRedC.AddObject(label7);
      AllRedC.AddObject(label17);
      AllRedC.AddObject(label18);
      AllRedC.AddObject(TBLatitude);
      AllRedC.AddObject(TBLongitude);
      AllRedC.AddObject(Cancel);
      AllRedC.AddObject(TBElevation);
      AllRedC.AddObject(RBEquatorial);
      AllRedC.AddObject(RBAltAz);
      AllRedC.AddObject(RBTelInfMeters);
      AllRedC.AddObject(RBTelInfInches);
      AllRedC.AddObject(TBArea);
      AllRedC.AddObject(TBAperture);
      AllRedC.AddObject(BTColorFile);
      AllRedC.AddObject(TBName);
      AllRedC.AddObject(TBDescription);
      AllRedC.AddObject(CBWest);
      AllRedC.AddObject(CBEast);
      AllRedC.AddObject(CBSouth);
      AllRedC.AddObject(CBNorth);
      AllRedC.AddObject(CBElFeet);
      AllRedC.AddObject(CBElMeters);
      AllRedC.AddObject(TBFocalLength);
      AllRedC.AddObject(CommPortSelector);
      AllRedC.AddObject(TBAzEncSuper);
      AllRedC.AddObject(TBAlEncSuper);
      AllRedC.AddObject(label21);
      AllRedC.AddObject(RBIgnoreScopeEnc);
      AllRedC.AddObject(RBPoliteMode);
      AllRedC.AddObject(RBPreciseEnc);
      AllRedC.AddObject(RBIgnoreScopeEncAl);
      AllRedC.AddObject(RBPoliteModeAl);
      AllRedC.AddObject(RBPreciseEncAl);
      AllRedC.AddObject(RBGermEquatorial);
      AllRedC.AddObject(label29);
      AllRedC.AddObject(label30);
      AllRedC.AddObject(label31);
      AllRedC.AddObject(BTHelp);
      AllRedC.AddObject(TBSlewSettling);
      AllRedC.AddObject(TBAltLimit);
      AllRedC.AddObject(BTSaveBU);
      AllRedC.AddObject(BTLoadBU);
      AllRedC.AddObject(label1);
      AllRedC.AddObject(cbAutoGFlip);
      AllRedC.AddObject(tbFuzzyMeridianWest);
      AllRedC.AddObject(tbTrackPastMeridianOverlap);
      AllRedC.AddObject(label2);
      AllRedC.AddObject(tbCommTime);
      AllRedC.AddObject(label6);
      AllRedC.AddObject(cbRefract);
      AllRedC.AddObject(CBDebugMode);
      AllRedC.AddObject(CBLockDec);
      AllRedC.AddObject(CBAutoTrack);
      AllRedC.AddObject(CBDragMode);
      AllRedC.AddObject(CBGEMFlipOnTrackEnd);
      AllRedC.AddObject(CBAllRed);
      AllRedC.AddObject(CBMute);
      AllRedC.AddObject(CBxNutate);
      AllRedC.AddObject(CBxAberrate);
      AllRedC.AddObject(TempLabel);
      AllRedC.AddObject(PressLabel);
      AllRedC.AddObject(TBTemperature);
      AllRedC.AddObject(TBPressure);
      AllRedC.AddObject(CBxMetricPT);
      AllRedC.AddObject(CBRates2RADec);
      AllRedC.AddObject(CBReversePotAz);
      AllRedC.AddObject(CBReversePotAl);
      AllRedC.AddObject(CBUsePotAz);
      AllRedC.AddObject(CBUsePotAl);
      AllRedC.AddObject(RBAzTickMan);
      AllRedC.AddObject(RBAlTickMan);
      AllRedC.AddObject(CBAzNoWrap);
      AllRedC.AddObject(label9);
      AllRedC.AddObject(TBPotWindowAz);
      AllRedC.AddObject(TBPotWindowAl);
      AllRedC.AddObject(label10);
      AllRedC.AddObject(TBAzGain);
      AllRedC.AddObject(TBAlGain);
      AllRedC.AddObject(CBLogASCOM);
      AllRedC.AddObject(CBLogComm);
      AllRedC.AddObject(CBPriorityHigh);
      AllRedC.AddObject(CBPriorityAboveNormal);
      AllRedC.AddObject(tabControl1);
      AllRedC.AddObject(tbFuzzyMeridianEast);
      AllRedC.AddObject(TBFuzzyMeridianWestUnder);
      AllRedC.AddObject(tbFuzzyMeridianEastUnder);
      AllRedC.AddObject(TBScriptOnSlewEnd);
      AllRedC.AddObject(TBScriptMaxRuntime);
      AllRedC.AddObject(TBScriptErrorStartDelay);
      AllRedC.AddObject(TBScriptOnError);
      AllRedC.AddObject(TBSlewB4Az);
      AllRedC.AddObject(TBSlewB4Al);
      AllRedC.AddObject(TBPlateSolve2Regions);
      AllRedC.AddObject(TBSmartSlewSettleDist);
    }

    /// <summary>
    /// Copies values one way, from scfg into the controls, and reads nothing back. Strings are
    /// assigned directly, some ints use ToString, and most numeric values go through
    /// MyConvertToString so their decimal separator is a dot.
    /// </summary>
    internal void UpdateAll()
    {
      LBAscomFocuser.Text = "Focuser=\n" +
        scfg.AscomFocuser;

      LBAscomRotator.Text = "Rotator=\n" +
        scfg.AscomRotator;

      LBAscomDome.Text = "Dome=\n" +
        scfg.AscomDome;

      TBDescription.Text = scfg.Description;
      TBName.Text = scfg.Name;
      TBScriptOnSlewEnd.Text = scfg.ScriptOnSlewEnd;
      TBScriptOnError.Text = scfg.ScriptOnError;

      TBXPixels.Text = scfg.CameraXPixels.ToString();
      TBYPixels.Text = scfg.CameraYPixels.ToString();
      TBXMicPix.Text = scfg.CamXPixelSize.ToString();
      TBYMicPix.Text = scfg.CamYPixelSize.ToString();
      TBInitWindowTimeout.Text = scfg.InitWindowTimeout.ToString();
      TBPlateSolve2Regions.Text = scfg.PlateSolve2Regions.ToString();

      // The sign selects the hemisphere and the text boxes show only the magnitude. For example,
      // -71.5 becomes 71.5 with East false. Zero counts as East.
      double deg = scfg.SiteLongitude;
      if (deg < 0)
      {
        deg = -deg;
        // Multiplying by pi/180 turns degrees into radians, the input Rads2Degs is given here. For
        // example, 71.5 becomes about 1.2479.
        TBLongitude.Text = MyUtils.ToStrings.Rads2Degs(deg*0.01745329251994, 0);
        // Rounded to six places, so 71.1234567 is shown as 71.123457.
        TBLongitudeDecimal.Text = Math.Round(deg, 6).ToString();
        East = false;
      }
      else
      {
        TBLongitude.Text = MyUtils.ToStrings.Rads2Degs(deg*0.01745329251994, 0);
        TBLongitudeDecimal.Text = Math.Round(deg, 6).ToString();
        East = true;
      }

      // Same scheme as longitude. A negative latitude shows its magnitude with North false, and
      // zero counts as North.
      deg = scfg.SiteLatitude;
      if (deg < 0)
      {
        deg = -deg;
        TBLatitude.Text = MyUtils.ToStrings.Rads2Degs(deg*0.01745329251994, 0);
        TBLatitudeDecimal.Text = Math.Round(deg, 6).ToString();
        North = false;
      }
      else
      {
        TBLatitude.Text = MyUtils.ToStrings.Rads2Degs(deg*0.01745329251994, 0);
        TBLatitudeDecimal.Text = Math.Round(deg, 6).ToString();
        North = true;
      }

      // The meters button is forced on each time before UpdateCheckBoxes and UpdateGlass run, so
      // the unit choice always starts from meters whatever was selected before.
      RBTelInfMeters.Checked = true;
      UpdateCheckBoxes();
      UpdateGlass();
      BTColorFile.Text = "ColorFile=" + scfg.ColorFileName;

      // The stored value is divided by 60 before the degree-to-radian factor, so it is held in
      // sixtieths of a degree. For example, 30 becomes 0.5 degrees, about 0.008727 rad.
      TBAzEncSuper.Text = MyUtils.ToStrings.Rads2Degs(scfg.AzEncSupervisory / 60.0 * 
        0.01745329251994, 0);
      TBAlEncSuper.Text = MyUtils.ToStrings.Rads2Degs(scfg.AlEncSupervisory / 60.0 *
        0.01745329251994, 0);
      // Routed through the double overload of MyConvertToString, so the text uses a dot whatever
      // the current culture is.
      TBSlewSettling.Text = MyConvertToString(scfg.SlewSettlingTime);
      TBCameraDownloadTime.Text = MyConvertToString(scfg.CameraDownloadTime);


      TBSmartSlewSettleDist.Text = MyConvertToString(scfg.SmartSlewSettleDist);
      // The altitude limit and the meridian settings below are stored in degrees and converted to
      // radians only for formatting, like the site coordinates.
      TBAltLimit.Text = MyUtils.ToStrings.Rads2Degs(scfg.AltitudeLowLimit * 0.01745329251994, 0);
      tbFuzzyMeridianWest.Text = MyUtils.ToStrings.Rads2Degs(scfg.FuzzyMeridianWest * 0.01745329251994, 0);
      tbFuzzyMeridianEast.Text = MyUtils.ToStrings.Rads2Degs(scfg.FuzzyMeridianEast * 0.01745329251994, 0);
      TBFuzzyMeridianWestUnder.Text = MyUtils.ToStrings.Rads2Degs(scfg.FuzzyMeridianWestUnder * 0.01745329251994, 0);
      tbFuzzyMeridianEastUnder.Text = MyUtils.ToStrings.Rads2Degs(scfg.FuzzyMeridianEastUnder * 0.01745329251994, 0);
      tbTrackPastMeridianOverlap.Text =
        MyUtils.ToStrings.Rads2Degs(scfg.TrackPastMeridianOverlap * 0.01745329251994, 0);
      TBLimitAnglePrimaryCCW.Text = scfg.LimitAnglePrimaryCCW.ToString();
      TBLimitAnglePrimaryCW.Text = scfg.LimitAnglePrimaryCW.ToString();
      TBScriptMaxRuntime.Text = scfg.ScriptOnSlewEndMaxSeconds.ToString();
      TBScriptErrorStartDelay.Text = scfg.ScriptErrorStartDelay.ToString();
      TBSlewB4Az.Text = MyUtils.ToStrings.Rads2Degs(scfg.SlewB4Az * 0.01745329251994, 0);
      TBSlewB4Al.Text = MyUtils.ToStrings.Rads2Degs(scfg.SlewB4Al * 0.01745329251994, 0);
      tbCommTime.Text = MyConvertToString(scfg.TimeInterval);
      TBCameraWebAddress.Text = scfg.CameraWebAddress;
      TBCameraIPAddress.Text = scfg.CameraIPAddress;
      TBSGPCameraName.Text = scfg.SGPCameraName;
      TBSolveFieldCommand.Text = scfg.SolveFieldCommand;
      TBCameraPortNum.Text = MyConvertToString(scfg.CameraPortNum);
      TBIndiPortNum.Text = MyConvertToString(scfg.IndiPortNum);
      TBLX200PortNum.Text = MyConvertToString(scfg.LX200PortNum);
      TBSiPiPortNum.Text = MyConvertToString(scfg.SiPiPortNum);
      TBPotGainAl.Text = MyConvertToString(scfg.PotGainAl);
      TBPotGainAz.Text = MyConvertToString(scfg.PotGainAz);
      TBPotInputOhmsAl.Text = MyConvertToString(scfg.PotInputOhmsAl);
      TBPotInputOhmsAz.Text = MyConvertToString(scfg.PotInputOhmsAz);
      TBPotMotionAl.Text = MyConvertToString(scfg.PotMotionAl);
      TBPotMotionAz.Text = MyConvertToString(scfg.PotMotionAz);
      TBPotOffsetAl.Text = MyConvertToString(scfg.PotOffsetAl);
      TBPotOffsetAz.Text = MyConvertToString(scfg.PotOffsetAz);
      TBPotPullDownOhmsAl.Text = MyConvertToString(scfg.PotPullDownOhmsAl);
      TBPotPullDownOhmsAz.Text = MyConvertToString(scfg.PotPullDownOhmsAz);
      TBPotResAl.Text = MyConvertToString(scfg.PotResAl);
      TBPotResAz.Text = MyConvertToString(scfg.PotResAz);
      TBPotVoltsAl.Text = MyConvertToString(scfg.PotVoltsAl);
      TBPotVoltsAz.Text = MyConvertToString(scfg.PotVoltsAz);
      TBPotWindowAl.Text = MyConvertToString(scfg.PotWindowAl);
      TBPotWindowAz.Text = MyConvertToString(scfg.PotWindowAz);
      TBPotAtoDCounts.Text = MyConvertToString(scfg.PotAtoDCounts);
      TBPotAtoDVoltRef.Text = MyConvertToString(scfg.PotAtoDVoltRef);
      TBURLToAsteroids.Text = scfg.URLToAsteroids;
      TBURLToComets.Text = scfg.URLToComets;
      TBAlGain.Text = MyConvertToString(scfg.AlErrorGain);
      TBAzGain.Text = MyConvertToString(scfg.AzErrorGain);
      TBAltOppositeHysteresis.Text = MyConvertToString(scfg.AltOppositeHysteresis);
      TBFOVX.Text = MyConvertToString(scfg.CamFOVX);
      TBFOVY.Text = MyConvertToString(scfg.CamFOVY);
      TBCalPointsPoleDistance.Text = MyConvertToString(scfg.CalPointsPoleDistance);
      TBTrackingAfterSlewTimePri.Text = MyConvertToString(scfg.TrackingAfterSlewTimePri);
      TBTrackingAfterSlewTimeSec.Text = MyConvertToString(scfg.TrackingAfterSlewTimeSec);
      TBSlewThresholdPri.Text = MyConvertToString(scfg.SlewThresholdPri);
      TBSlewThresholdSec.Text = MyConvertToString(scfg.SlewThresholdSec);
      TBSlewEndTrackOrMovePri.Text = MyConvertToString(scfg.SlewEndTrackOrMovePri);
      TBSlewEndTrackOrMoveSec.Text = MyConvertToString(scfg.SlewEndTrackOrMoveSec);
      TBLengthA.Text = MyConvertToString(scfg.LengthA);
      TBLengthB.Text = MyConvertToString(scfg.LengthB);
      TBLengthC.Text = MyConvertToString(scfg.LengthC);
      TBAngleOffset.Text = MyConvertToString(scfg.AngleOffset);
      TBLengthHorizon.Text = MyConvertToString(scfg.LengthHorizon);
      TBLengthZenith.Text = MyConvertToString(scfg.LengthZenith);
      TBFocuserTCP_IP.Text = scfg.FocuserTCP_IP;
      TBFocuserTCP_Port.Text = MyConvertToString(scfg.FocuserTCP_Port);
      TBSGPCameraName.Text = scfg.SGPCameraName;
    }

    /// <summary>
    /// Convert.ToString follows the current culture, so a culture with a comma separator gives
    /// "2,5" for 2.5. The Replace call turns that into "2.5".
    /// </summary>
    string MyConvertToString(double d)
    {
      string s = Convert.ToString(d);
      s = s.Replace(",", ".");
      return s;
    }

    /// <summary>
    /// Integer text carries no decimal separator, so no replacement is needed here.
    /// </summary>
    string MyConvertToString(int i)
    {
      string s = Convert.ToString(i);
      return s;
    }


    /// <summary>
    /// Selects the entry whose port name matches whichPort. Text after the first space, and a colon
    /// before it, are ignored, so "COM3 (USB)" and "COM3: Missing" match "COM3". The space is only
    /// cut when it comes after index 1. Only the first 99 entries are searched.
    /// </summary>
    internal void GetComPortSelection(System.Windows.Forms.ComboBox cb,
      string whichPort)
    {
      // The loop bound is fixed at 99, but the Count check skips indices past the end, so shorter
      // lists are safe and longer ones are cut off.
      for (int i = 0; i < 99; i++)
      {
        if (i < cb.Items.Count)
        {
          string s = cb.Items[i].ToString();
          if (s.Length > 1)
          {
            // When there is no space, IndexOf returns -1 and the whole entry is compared
            // unchanged, colon included. So "COM3:" on its own does not match "COM3".
            int indx = s.IndexOf(" ");
            if (indx > 1)
            {
              s = s.Substring(0, indx).TrimEnd(':');
            }
          }
          // The == comparison is ordinal and case-sensitive, so "com3" does not match "COM3". The
          // first matching entry wins.
          if (s == whichPort)
          {
            cb.SelectedIndex = i;
            return;
          }
        }
      }
      // With no match, the first entry is selected. cb must hold at least one item, because
      // setting SelectedIndex to 0 on an empty list throws ArgumentOutOfRangeException.
      cb.SelectedIndex = 0;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
      }
      // base.Dispose runs for both values of disposing, letting Form release its own resources.
      base.Dispose(disposing);
    }


    /// <summary>
    /// Only characters are checked, not their arrangement, so "-", "1.2.3" and "--5" all return
    /// true. An empty string returns false, and s must not be null because Length is read directly.
    /// </summary>
    bool StringIsNum(string s)
    {
      if (s.Length < 1) return false;
      for (int i = 0; i < s.Length; i++) if (!IsNum(s[i])) return false;
      return true;
    }

    /// <summary>
    /// The order of the tests matters. Anything above '9' is rejected first, then '-' and '.',
    /// which sort below '0', are accepted before the check that rejects everything else below '0'.
    /// The result is that only 0-9, '-' and '.' pass, and digits from other scripts, which sort
    /// above '9', are rejected.
    /// </summary>
    bool IsNum(char c)
    {
      if (c > '9') return false;
      if (c == '-') return true;
      if (c == '.') return true;
      if (c < '0') return false;
      return true;
    }
  }

}
