/*
 * Setup dialog handlers that copy typed text into the shared settings object scfg and back again.
 * Text boxes follow one pattern: TextChanged catches a line break (from Enter or a paste), joins
 * the first two lines and usually moves focus to a partner box, which fires this box's Leave or
 * MouseLeave handler. That handler stores the text in scfg only if it is a number inside the
 * field's range, then rewrites the box from scfg, so a bad entry reverts. Check boxes set or clear
 * one bit in an scfg option word, or a 0/1 flag.
 */
using ConfigCntrl;
using MyUtils;
using System;
using System.Windows.Forms;
using static MyUtils.MyUtil;

namespace CymeRa
{
  partial class SetupDia : System.Windows.Forms.Form
  {
    #region "Variables"
    /// <summary>
    /// Static, so one value is shared by every SetupDia instance rather than held per dialog.
    /// </summary>
    static private float SmallCircle = 60;
    #endregion //"Variables"

    #region "Additional Setup Dialog Events"

    /// <summary>
    /// Accepts 0 up to but not including 200, so "0" is stored while "200" is rejected and is
    /// overwritten below by the stored value.
    /// </summary>
    private void TBCameraDownloadTime_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBCameraDownloadTime.Text))
      {
        double dummy = MyConvertToDouble(TBCameraDownloadTime.Text);
        if (dummy >= 0 && dummy < 200)
        {
          scfg.CameraDownloadTime = dummy;
        }
      }
      // Formats with double.ToString(), so the shown text follows the current culture's default
      // double format.
      TBCameraDownloadTime.Text = scfg.CameraDownloadTime.ToString();
    }

    private void TBFocuserTCP_IP_TextChanged(object sender, EventArgs e)
    {
      if (TBFocuserTCP_IP.Lines.Length > 1)
      {
        string sDummy = TBFocuserTCP_IP.Lines[0] + TBFocuserTCP_IP.Lines[1];
        TBFocuserTCP_IP.Lines[1] = "";
        // Setting Text raises TextChanged again, but the joined text is a single line, so the
        // nested call does nothing and the recursion stops.
        TBFocuserTCP_IP.Text = sDummy;
        // Moving focus to the port box fires this box's Leave handler, which commits or reverts
        // the joined address.
        TBFocuserTCP_Port.Focus();
      }
    }

    private void TBFocuserTCP_IP_Leave(object sender, EventArgs e)
    {
      if (TBFocuserTCP_IP.Text.Length >= 8) scfg.FocuserTCP_IP = TBFocuserTCP_IP.Text;
      TBFocuserTCP_IP.Text = scfg.FocuserTCP_IP;
    }

    /// <summary>
    /// Same join-and-move pattern as the address box; focus goes back to the address box, so Enter
    /// toggles between the two fields.
    /// </summary>
    private void TBFocuserTCP_Port_TextChanged(object sender, EventArgs e)
    {
      if (TBFocuserTCP_Port.Lines.Length > 1)
      {
        string sDummy = TBFocuserTCP_Port.Lines[0] + TBFocuserTCP_Port.Lines[1];
        TBFocuserTCP_Port.Lines[1] = "";
        TBFocuserTCP_Port.Text = sDummy;
        TBFocuserTCP_IP.Focus();
      }
    }

    private void TBFocuserTCP_Port_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBFocuserTCP_Port.Text))
      {
        // StringIsNum is checked first; text that still is no number reads as -infinity and
        // fails the range test.
        int dummy = (int)MyConvertToDouble(TBFocuserTCP_Port.Text);
        // Range 1 to 65000 inclusive; the cast above truncates toward zero, so "8080.9" is stored
        // as 8080 and "0.5" becomes 0 and is rejected.
        if (dummy >= 1 && dummy <= 65000)
        {
          scfg.FocuserTCP_Port = dummy;
        }
      }
      int i = scfg.FocuserTCP_Port;
      // Written back from scfg even when nothing was stored, so the box ends showing the port that
      // scfg holds.
      TBFocuserTCP_Port.Text = MyConvertToString(i);
    }

    /// <summary>
    /// Join-and-move handler for the Az pot voltage; the Az and Al voltage boxes send focus to each
    /// other.
    /// </summary>
    private void TBPotVoltsAz_TextChanged(object sender, EventArgs e)
    {
      if (TBPotVoltsAz.Lines.Length > 1)
      {
        string sDummy = TBPotVoltsAz.Lines[0] + TBPotVoltsAz.Lines[1];
        TBPotVoltsAz.Lines[1] = "";
        TBPotVoltsAz.Text = sDummy;
        TBPotVoltsAl.Focus();
      }
    }
    private void TBPotVoltsAl_TextChanged(object sender, EventArgs e)
    {
      if (TBPotVoltsAl.Lines.Length > 1)
      {
        string sDummy = TBPotVoltsAl.Lines[0] + TBPotVoltsAl.Lines[1];
        TBPotVoltsAl.Lines[1] = "";
        TBPotVoltsAl.Text = sDummy;
        TBPotVoltsAz.Focus();
      }
    }

    private void TBPotResAz_TextChanged(object sender, EventArgs e)
    {
      if (TBPotResAz.Lines.Length > 1)
      {
        string sDummy = TBPotResAz.Lines[0] + TBPotResAz.Lines[1];
        TBPotResAz.Lines[1] = "";
        TBPotResAz.Text = sDummy;
        // Focus jumps from the Az resistance box to the Al voltage box, so leaving fires
        // TBPotResAz_Leave.
        TBPotVoltsAl.Focus();
      }
    }
    private void TBPotResAl_TextChanged(object sender, EventArgs e)
    {
      if (TBPotResAl.Lines.Length > 1)
      {
        string sDummy = TBPotResAl.Lines[0] + TBPotResAl.Lines[1];
        TBPotResAl.Lines[1] = "";
        TBPotResAl.Text = sDummy;
        // Focus is set to this same box, so no Leave event fires here; the joined text is checked
        // only when the user later moves away.
        TBPotResAl.Focus();
      }
    }
    private void TBPotMotionAz_TextChanged(object sender, EventArgs e)
    {
      if (TBPotMotionAz.Lines.Length > 1)
      {
        string sDummy = TBPotMotionAz.Lines[0] + TBPotMotionAz.Lines[1];
        TBPotMotionAz.Lines[1] = "";
        TBPotMotionAz.Text = sDummy;
        // Focus stays in this box as well, while the Al motion box sends its focus here, so
        // TBPotMotionAz_Leave runs only when the user moves on.
        TBPotMotionAz.Focus();
      }
    }
    private void TBPotMotionAl_TextChanged(object sender, EventArgs e)
    {
      if (TBPotMotionAl.Lines.Length > 1)
      {
        string sDummy = TBPotMotionAl.Lines[0] + TBPotMotionAl.Lines[1];
        TBPotMotionAl.Lines[1] = "";
        TBPotMotionAl.Text = sDummy;
        TBPotMotionAz.Focus();
      }
    }
    private void TBPotInputOhmsAz_TextChanged(object sender, EventArgs e)
    {
      if (TBPotInputOhmsAz.Lines.Length > 1)
      {
        string sDummy = TBPotInputOhmsAz.Lines[0] + TBPotInputOhmsAz.Lines[1];
        TBPotInputOhmsAz.Lines[1] = "";
        TBPotInputOhmsAz.Text = sDummy;
        TBPotInputOhmsAl.Focus();
      }
    }
    private void TBPotInputOhmsAl_TextChanged(object sender, EventArgs e)
    {
      if (TBPotInputOhmsAl.Lines.Length > 1)
      {
        string sDummy = TBPotInputOhmsAl.Lines[0] + TBPotInputOhmsAl.Lines[1];
        TBPotInputOhmsAl.Lines[1] = "";
        TBPotInputOhmsAl.Text = sDummy;
        TBPotInputOhmsAl.Focus();
      }
    }
    private void TBPotPullDownOhmsAz_TextChanged(object sender, EventArgs e)
    {
      if (TBPotPullDownOhmsAz.Lines.Length > 1)
      {
        string sDummy = TBPotPullDownOhmsAz.Lines[0] + TBPotPullDownOhmsAz.Lines[1];
        TBPotPullDownOhmsAz.Lines[1] = "";
        TBPotPullDownOhmsAz.Text = sDummy;
        TBPotPullDownOhmsAl.Focus();
      }
    }
    private void TBPotPullDownOhmsAl_TextChanged(object sender, EventArgs e)
    {
      if (TBPotPullDownOhmsAl.Lines.Length > 1)
      {
        string sDummy = TBPotPullDownOhmsAl.Lines[0] + TBPotPullDownOhmsAl.Lines[1];
        TBPotPullDownOhmsAl.Lines[1] = "";
        TBPotPullDownOhmsAl.Text = sDummy;
        TBPotPullDownOhmsAz.Focus();
      }
    }
    private void TBPotGainAz_TextChanged(object sender, EventArgs e)
    {
      if (TBPotGainAz.Lines.Length > 1)
      {
        string sDummy = TBPotGainAz.Lines[0] + TBPotGainAz.Lines[1];
        TBPotGainAz.Lines[1] = "";
        TBPotGainAz.Text = sDummy;
        TBPotGainAl.Focus();
      }
    }
    private void TBPotGainAl_TextChanged(object sender, EventArgs e)
    {
      if (TBPotGainAl.Lines.Length > 1)
      {
        string sDummy = TBPotGainAl.Lines[0] + TBPotGainAl.Lines[1];
        TBPotGainAl.Lines[1] = "";
        TBPotGainAl.Text = sDummy;
        TBPotGainAz.Focus();
      }
    }
    private void TBPotOffsetAz_TextChanged(object sender, EventArgs e)
    {
      if (TBPotOffsetAz.Lines.Length > 1)
      {
        string sDummy = TBPotOffsetAz.Lines[0] + TBPotOffsetAz.Lines[1];
        TBPotOffsetAz.Lines[1] = "";
        TBPotOffsetAz.Text = sDummy;
        TBPotOffsetAl.Focus();
      }
    }
    private void TBPotOffsetAl_TextChanged(object sender, EventArgs e)
    {
      if (TBPotOffsetAl.Lines.Length > 1)
      {
        string sDummy = TBPotOffsetAl.Lines[0] + TBPotOffsetAl.Lines[1];
        TBPotOffsetAl.Lines[1] = "";
        TBPotOffsetAl.Text = sDummy;
        TBPotOffsetAz.Focus();
      }
    }
    private void TBPotAtoDCounts_TextChanged(object sender, EventArgs e)
    {
      if (TBPotAtoDCounts.Lines.Length > 1)
      {
        string sDummy = TBPotAtoDCounts.Lines[0] + TBPotAtoDCounts.Lines[1];
        TBPotAtoDCounts.Lines[1] = "";
        TBPotAtoDCounts.Text = sDummy;
        // The A-to-D counts and reference voltage boxes send focus to each other.
        TBPotAtoDVoltRef.Focus();
      }
    }
    private void TBPotAtoDVoltRef_TextChanged(object sender, EventArgs e)
    {
      if (TBPotAtoDVoltRef.Lines.Length > 1)
      {
        string sDummy = TBPotAtoDVoltRef.Lines[0] + TBPotAtoDVoltRef.Lines[1];
        TBPotAtoDVoltRef.Lines[1] = "";
        TBPotAtoDVoltRef.Text = sDummy;
        TBPotAtoDCounts.Focus();
      }
    }

    /// <summary>
    /// Each Leave handler below has this shape: parse only if StringIsNum passes, store only within
    /// the field's inclusive range, then show the scfg value whatever happened.
    /// </summary>
    private void TBPotVoltsAz_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotVoltsAz.Text))
      {
        double dummy = MyConvertToDouble(TBPotVoltsAz.Text);
        // Voltage range 4 to 6 inclusive: "5" is stored, "3.3" leaves the old voltage in place.
        if (dummy >= 4 && dummy <= 6)
        {
          scfg.PotVoltsAz = dummy;
        }
      }
      double d = scfg.PotVoltsAz;
      TBPotVoltsAz.Text = MyConvertToString(d);
    }
    private void TBPotVoltsAl_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotVoltsAl.Text))
      {
        double dummy = MyConvertToDouble(TBPotVoltsAl.Text);
        if (dummy >= 4 && dummy <= 6)
        {
          scfg.PotVoltsAl = dummy;
        }
      }
      double d = scfg.PotVoltsAl;
      TBPotVoltsAl.Text = MyConvertToString(d);
    }
    private void TBPotResAz_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotResAz.Text))
      {
        double dummy = MyConvertToDouble(TBPotResAz.Text);
        // Resistance range 0.1 to 599999.9 inclusive; "600000" is rejected.
        if (dummy >= 0.1 && dummy <= 599999.9)
        {
          scfg.PotResAz = dummy;
        }
      }
      double d = scfg.PotResAz;
      TBPotResAz.Text = MyConvertToString(d);
    }
    private void TBPotResAl_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotResAl.Text))
      {
        double dummy = MyConvertToDouble(TBPotResAl.Text);
        if (dummy >= 0.1 && dummy <= 599999.9)
        {
          scfg.PotResAl = dummy;
        }
      }
      double d = scfg.PotResAl;
      TBPotResAl.Text = MyConvertToString(d);
    }
    private void TBPotMotionAz_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotMotionAz.Text))
      {
        double dummy = MyConvertToDouble(TBPotMotionAz.Text);
        // Motion range 20 to 720 inclusive, so "19.9" reverts and "720" is kept.
        if (dummy >= 20 && dummy <= 720)
        {
          scfg.PotMotionAz = dummy;
        }
      }
      double d = scfg.PotMotionAz;
      TBPotMotionAz.Text = MyConvertToString(d);
    }
    private void TBPotMotionAl_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotMotionAl.Text))
      {
        double dummy = MyConvertToDouble(TBPotMotionAl.Text);
        if (dummy >= 20 && dummy <= 720)
        {
          scfg.PotMotionAl = dummy;
        }
      }
      double d = scfg.PotMotionAl;
      TBPotMotionAl.Text = MyConvertToString(d);
    }
    private void TBPotInputOhmsAz_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotInputOhmsAz.Text))
      {
        double dummy = MyConvertToDouble(TBPotInputOhmsAz.Text);
        // Input resistance range 1000 to 100000 inclusive; "999" reverts.
        if (dummy >= 1000 && dummy <= 100000)
        {
          scfg.PotInputOhmsAz = dummy;
        }
      }
      double d = scfg.PotInputOhmsAz;
      TBPotInputOhmsAz.Text = MyConvertToString(d);
    }
    private void TBPotInputOhmsAl_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotInputOhmsAl.Text))
      {
        double dummy = MyConvertToDouble(TBPotInputOhmsAl.Text);
        if (dummy >= 1000 && dummy <= 100000)
        {
          scfg.PotInputOhmsAl = dummy;
        }
      }
      double d = scfg.PotInputOhmsAl;
      TBPotInputOhmsAl.Text = MyConvertToString(d);
    }
    private void TBPotPullDownOhmsAz_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotPullDownOhmsAz.Text))
      {
        double dummy = MyConvertToDouble(TBPotPullDownOhmsAz.Text);
        // Pull-down resistance uses the same 1000 to 100000 range as the input resistance.
        if (dummy >= 1000 && dummy <= 100000)
        {
          scfg.PotPullDownOhmsAz = dummy;
        }
      }
      double d = scfg.PotPullDownOhmsAz;
      TBPotPullDownOhmsAz.Text = MyConvertToString(d);
    }
    private void TBPotPullDownOhmsAl_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotPullDownOhmsAl.Text))
      {
        double dummy = MyConvertToDouble(TBPotPullDownOhmsAl.Text);
        if (dummy >= 1000 && dummy <= 100000)
        {
          scfg.PotPullDownOhmsAl = dummy;
        }
      }
      double d = scfg.PotPullDownOhmsAl;
      TBPotPullDownOhmsAl.Text = MyConvertToString(d);
    }
    private void TBPotGainAz_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotGainAz.Text))
      {
        double dummy = MyConvertToDouble(TBPotGainAz.Text);
        // Gain range 0.1 to 10 inclusive; "0" and "0.05" are rejected.
        if (dummy >= 0.1 && dummy <= 10)
        {
          scfg.PotGainAz = dummy;
        }
      }
      double d = scfg.PotGainAz;
      TBPotGainAz.Text = MyConvertToString(d);
    }
    private void TBPotGainAl_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotGainAl.Text))
      {
        double dummy = MyConvertToDouble(TBPotGainAl.Text);
        if (dummy >= 0.1 && dummy <= 10)
        {
          scfg.PotGainAl = dummy;
        }
      }
      double d = scfg.PotGainAl;
      TBPotGainAl.Text = MyConvertToString(d);
    }
    private void TBPotOffsetAz_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotOffsetAz.Text))
      {
        double dummy = MyConvertToDouble(TBPotOffsetAz.Text);
        // Offset is the only pot value allowed below zero: -350 to 350 inclusive, so "-120" is
        // stored.
        if (dummy >= -350 && dummy <= 350)
        {
          scfg.PotOffsetAz = dummy;
        }
      }
      double d = scfg.PotOffsetAz;
      TBPotOffsetAz.Text = MyConvertToString(d);
    }
    private void TBPotOffsetAl_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotOffsetAl.Text))
      {
        double dummy = MyConvertToDouble(TBPotOffsetAl.Text);
        if (dummy >= -350 && dummy <= 350)
        {
          scfg.PotOffsetAl = dummy;
        }
      }
      double d = scfg.PotOffsetAl;
      TBPotOffsetAl.Text = MyConvertToString(d);
    }
    private void TBPotAtoDCounts_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotAtoDCounts.Text))
      {
        double dummy = MyConvertToDouble(TBPotAtoDCounts.Text);
        // Counts range 2000 to 4097 inclusive; no rounding happens here, so fractional text such
        // as "4095.5" also passes the range test.
        if (dummy >= 2000 && dummy <= 4097)
        {
          scfg.PotAtoDCounts = dummy;
        }
      }
      double d = scfg.PotAtoDCounts;
      TBPotAtoDCounts.Text = MyConvertToString(d);
    }
    private void TBPotAtoDVoltRef_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBPotAtoDVoltRef.Text))
      {
        double dummy = MyConvertToDouble(TBPotAtoDVoltRef.Text);
        // Reference voltage range 1 to 3 inclusive; "3.3" reverts.
        if (dummy >= 1 && dummy <= 3)
        {
          scfg.PotAtoDVoltRef = dummy;
        }
      }
      double d = scfg.PotAtoDVoltRef;
      TBPotAtoDVoltRef.Text = MyConvertToString(d);
    }

    private void LBAscomFocuser_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// OR with the mask sets bit 0x20000000 and AND with its complement clears it; every other bit
    /// of Option3Bits is kept.
    /// </summary>
    private void CBDontReverseCrossing_CheckedChanged(object sender, EventArgs e)
    {
      if (CBDontReverseCrossing.Checked)
        scfg.Option3Bits |= 0x20000000;
      else
        scfg.Option3Bits &= ~0x20000000;
    }
    /// <summary>
    /// Reads the state of CBOpenLoopTrackingDuringSlewEndPri and sets or clears bit 0x40000000 of
    /// Option3Bits.
    /// </summary>
    private void CBOpenLoopTrackingDuringSlewEnd_CheckedChanged(object sender, EventArgs e)
    {
      if (CBOpenLoopTrackingDuringSlewEndPri.Checked)
      {
        scfg.Option3Bits |= 0x40000000;
      }
      else
      {
        scfg.Option3Bits &= ~0x40000000;
      }
    }
    /// <summary>
    /// The Sec box maps to bit 0x00000001 of Option4Bits rather than to a bit of Option3Bits.
    /// </summary>
    private void CBOpenLoopTrackingDuringSlewEndSec_CheckedChanged(object sender, EventArgs e)
    {
      if (CBOpenLoopTrackingDuringSlewEndSec.Checked)
      {
        scfg.Option4Bits |= 0x00000001;
      }
      else
      {
        scfg.Option4Bits &= ~0x00000001;
      }
    }

    /// <summary>
    /// The Pri and Sec slew threshold boxes send focus to each other.
    /// </summary>
    private void TBSlewThresholdPri_TextChanged(object sender, EventArgs e)
    {
      if (TBSlewThresholdPri.Lines.Length > 1)
      {
        string sDummy = TBSlewThresholdPri.Lines[0] + TBSlewThresholdPri.Lines[1];
        TBSlewThresholdPri.Lines[1] = "";
        TBSlewThresholdPri.Text = sDummy;
        TBSlewThresholdSec.Focus();
      }
    }

    private void TBSlewThresholdPri_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBSlewThresholdPri.Text))
      {
        double dummy = MyConvertToDouble(TBSlewThresholdPri.Text);
        // Threshold range 0.01 to 5 inclusive; "0.005" reverts.
        if (dummy >= .01 && dummy <= 5)
        {
          scfg.SlewThresholdPri = dummy;
        }
      }
      double d = scfg.SlewThresholdPri;
      TBSlewThresholdPri.Text = MyConvertToString(d);
    }

    private void TBSlewThresholdSec_TextChanged(object sender, EventArgs e)
    {
      if (TBSlewThresholdSec.Lines.Length > 1)
      {
        string sDummy = TBSlewThresholdSec.Lines[0] + TBSlewThresholdSec.Lines[1];
        TBSlewThresholdSec.Lines[1] = "";
        TBSlewThresholdSec.Text = sDummy;
        TBSlewThresholdPri.Focus();
      }
    }

    /// <summary>
    /// Runs on MouseLeave, when the pointer leaves the box, not when focus leaves it; the check and
    /// write-back match the Pri handler with the same 0.01 to 5 range.
    /// </summary>
    private void TBSlewThresholdSec_MouseLeave(object sender, EventArgs e)
    {
      if (StringIsNum(TBSlewThresholdSec.Text))
      {
        double dummy = MyConvertToDouble(TBSlewThresholdSec.Text);
        if (dummy >= .01 && dummy <= 5)
        {
          scfg.SlewThresholdSec = dummy;
        }
      }
      double d = scfg.SlewThresholdSec;
      TBSlewThresholdSec.Text = MyConvertToString(d);
    }

    private void TBSlewEndTrackOrMovePri_TextChanged(object sender, EventArgs e)
    {
      if (TBSlewEndTrackOrMovePri.Lines.Length > 1)
      {
        string sDummy = TBSlewEndTrackOrMovePri.Lines[0] + TBSlewEndTrackOrMovePri.Lines[1];
        TBSlewEndTrackOrMovePri.Lines[1] = "";
        TBSlewEndTrackOrMovePri.Text = sDummy;
        TBSlewEndTrackOrMoveSec.Focus();
      }
    }

    private void TBSlewEndTrackOrMovePri_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBSlewEndTrackOrMovePri.Text))
      {
        double dummy = MyConvertToDouble(TBSlewEndTrackOrMovePri.Text);
        // Range 0.1 to 500 inclusive, shared by both SlewEndTrackOrMove boxes.
        if (dummy >= .1 && dummy <= 500)
        {
          scfg.SlewEndTrackOrMovePri = dummy;
        }
      }
      double d = scfg.SlewEndTrackOrMovePri;
      TBSlewEndTrackOrMovePri.Text = MyConvertToString(d);
    }

    private void TBSlewEndTrackOrMoveSec_TextChanged(object sender, EventArgs e)
    {
      if (TBSlewEndTrackOrMoveSec.Lines.Length > 1)
      {
        string sDummy = TBSlewEndTrackOrMoveSec.Lines[0] + TBSlewEndTrackOrMoveSec.Lines[1];
        TBSlewEndTrackOrMoveSec.Lines[1] = "";
        TBSlewEndTrackOrMoveSec.Text = sDummy;
        TBSlewEndTrackOrMovePri.Focus();
      }
    }

    private void TBSlewEndTrackOrMoveSec_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBSlewEndTrackOrMoveSec.Text))
      {
        double dummy = MyConvertToDouble(TBSlewEndTrackOrMoveSec.Text);
        if (dummy >= .1 && dummy <= 500)
        {
          scfg.SlewEndTrackOrMoveSec = dummy;
        }
      }
      double d = scfg.SlewEndTrackOrMoveSec;
      TBSlewEndTrackOrMoveSec.Text = MyConvertToString(d);
    }
    private void CBDoNonLinearAltitude_CheckedChanged(object sender, EventArgs e)
    {
      // Stored as the integer 1 or 0 rather than as a bit in an option word.
      if (CBDoNonLinearAltitude.Checked)
        scfg.DoNonLinearAltitude = 1;
      else
        scfg.DoNonLinearAltitude = 0;
    }
    /// <summary>
    /// Enter walks a loop of boxes: LengthA, LengthB, LengthC, AngleOffset, LengthHorizon,
    /// LengthZenith and back to LengthA.
    /// </summary>
    private void TBLengthA_TextChanged(object sender, EventArgs e)
    {
      if (TBLengthA.Lines.Length > 1)
      {
        string sDummy = TBLengthA.Lines[0] + TBLengthA.Lines[1];
        TBLengthA.Lines[1] = "";
        TBLengthA.Text = sDummy;
        TBLengthB.Focus();
      }
    }
    private void TBLengthA_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBLengthA.Text))
      {
        double dummy = MyConvertToDouble(TBLengthA.Text);
        // Lengths A, B and C, like the horizon and zenith lengths, accept 0.1 to 500 inclusive;
        // "0" reverts.
        if (dummy >= .1 && dummy <= 500)
        {
          scfg.LengthA = dummy;
        }
      }
      double d = scfg.LengthA;
      TBLengthA.Text = MyConvertToString(d);
    }

    private void TBLengthB_TextChanged(object sender, EventArgs e)
    {
      if (TBLengthB.Lines.Length > 1)
      {
        string sDummy = TBLengthB.Lines[0] + TBLengthB.Lines[1];
        TBLengthB.Lines[1] = "";
        TBLengthB.Text = sDummy;
        TBLengthC.Focus();
      }
    }
    private void TBLengthB_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBLengthB.Text))
      {
        double dummy = MyConvertToDouble(TBLengthB.Text);
        if (dummy >= .1 && dummy <= 500)
        {
          scfg.LengthB = dummy;
        }
      }
      double d = scfg.LengthB;
      TBLengthB.Text = MyConvertToString(d);
    }

    private void TBLengthC_TextChanged(object sender, EventArgs e)
    {
      if (TBLengthC.Lines.Length > 1)
      {
        string sDummy = TBLengthC.Lines[0] + TBLengthC.Lines[1];
        TBLengthC.Lines[1] = "";
        TBLengthC.Text = sDummy;
        TBAngleOffset.Focus();
      }
    }

    private void TBLengthC_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBLengthC.Text))
      {
        double dummy = MyConvertToDouble(TBLengthC.Text);
        if (dummy >= .1 && dummy <= 500)
        {
          scfg.LengthC = dummy;
        }
      }
      double d = scfg.LengthC;
      TBLengthC.Text = MyConvertToString(d);
    }
    private void TBAngleOffset_TextChanged(object sender, EventArgs e)
    {
      if (TBAngleOffset.Lines.Length > 1)
      {
        string sDummy = TBAngleOffset.Lines[0] + TBAngleOffset.Lines[1];
        TBAngleOffset.Lines[1] = "";
        TBAngleOffset.Text = sDummy;
        TBLengthHorizon.Focus();
      }
    }

    private void TBAngleOffset_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBAngleOffset.Text))
      {
        double dummy = MyConvertToDouble(TBAngleOffset.Text);
        // Angle range -90 to 90 inclusive; "-90" is stored, "95" reverts.
        if (dummy >= -90 && dummy <= 90)
        {
          scfg.AngleOffset = dummy;
        }
      }
      double d = scfg.AngleOffset;
      TBAngleOffset.Text = MyConvertToString(d);
    }
    private void TBLengthHorizon_TextChanged(object sender, EventArgs e)
    {
      if (TBLengthHorizon.Lines.Length > 1)
      {
        string sDummy = TBLengthHorizon.Lines[0] + TBLengthHorizon.Lines[1];
        TBLengthHorizon.Lines[1] = "";
        TBLengthHorizon.Text = sDummy;
        TBLengthZenith.Focus();
      }
    }

    private void TBLengthHorizon_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBLengthHorizon.Text))
      {
        double dummy = MyConvertToDouble(TBLengthHorizon.Text);
        if (dummy >= .1 && dummy <= 500)
        {
          scfg.LengthHorizon = dummy;
        }
      }
      double d = scfg.LengthHorizon;
      TBLengthHorizon.Text = MyConvertToString(d);
    }

    private void TBLengthZenith_TextChanged(object sender, EventArgs e)
    {
      if (TBLengthZenith.Lines.Length > 1)
      {
        string sDummy = TBLengthZenith.Lines[0] + TBLengthZenith.Lines[1];
        TBLengthZenith.Lines[1] = "";
        TBLengthZenith.Text = sDummy;
        // Closes the loop by returning focus to LengthA.
        TBLengthA.Focus();
      }
    }

    private void TBLengthZenith_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBLengthZenith.Text))
      {
        double dummy = MyConvertToDouble(TBLengthZenith.Text);
        if (dummy >= .1 && dummy <= 500)
        {
          scfg.LengthZenith = dummy;
        }
      }
      double d = scfg.LengthZenith;
      TBLengthZenith.Text = MyConvertToString(d);
    }

    private void TBAltOppositeHysteresis_TextChanged(object sender, EventArgs e)
    {
      if (TBAltOppositeHysteresis.Lines.Length > 1)
      {
        string sDummy = TBAltOppositeHysteresis.Lines[0] + TBAltOppositeHysteresis.Lines[1];
        TBAltOppositeHysteresis.Lines[1] = "";
        TBAltOppositeHysteresis.Text = sDummy;
        // Focus leaves this group for TBAzGain.
        TBAzGain.Focus();
      }
    }
    private void TBAltOppositeHysteresis_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBAltOppositeHysteresis.Text))
      {
        double dummy = MyConvertToDouble(TBAltOppositeHysteresis.Text);
        // Range 0 to 5 inclusive, so zero is an accepted value.
        if (dummy >= 0 && dummy <= 5)
        {
          scfg.AltOppositeHysteresis = dummy;
        }
      }
      double d = scfg.AltOppositeHysteresis;
      TBAltOppositeHysteresis.Text = MyConvertToString(d);
    }

    /// <summary>
    /// Enter moves from the LX200 port box to the SiPi port box, which in turn moves on to
    /// TBIndiPortNum.
    /// </summary>
    private void TBLX200PortNum_TextChanged(object sender, EventArgs e)
    {
      if (TBLX200PortNum.Lines.Length > 1)
      {
        string sDummy = TBLX200PortNum.Lines[0] + TBLX200PortNum.Lines[1];
        TBLX200PortNum.Lines[1] = "";
        TBLX200PortNum.Text = sDummy;
        TBSiPiPortNum.Focus();
      }
    }

    private void TBLX200PortNum_Leave(object sender, EventArgs e)
    {
      if (StringIsNum(TBLX200PortNum.Text))
      {
        int dummy = (int)MyConvertToDouble(TBLX200PortNum.Text);
        // Same 1 to 65000 range and truncating cast as the focuser port; "4030" is stored, "70000"
        // reverts.
        if (dummy >= 1 && dummy <= 65000)
        {
          scfg.LX200PortNum = dummy;
        }
      }
      int i = scfg.LX200PortNum;
      TBLX200PortNum.Text = MyConvertToString(i);
    }

    private void TBSiPiPortNum_TextChanged(object sender, EventArgs e)
    {
      if (TBSiPiPortNum.Lines.Length > 1)
      {
        string sDummy = TBSiPiPortNum.Lines[0] + TBSiPiPortNum.Lines[1];
        TBSiPiPortNum.Lines[1] = "";
        TBSiPiPortNum.Text = sDummy;
        TBIndiPortNum.Focus();
      }
    }

    /// <summary>
    /// Also runs on MouseLeave; the int cast truncates, so "5000.7" is stored as 5000.
    /// </summary>
    private void TBSiPiPortNum_MouseLeave(object sender, EventArgs e)
    {
      if (StringIsNum(TBSiPiPortNum.Text))
      {
        int dummy = (int)MyConvertToDouble(TBSiPiPortNum.Text);
        if (dummy >= 1 && dummy <= 65000)
        {
          scfg.SiPiPortNum = dummy;
        }
      }
      int i = scfg.SiPiPortNum;
      TBSiPiPortNum.Text = MyConvertToString(i);
    }
    #endregion
  }
}
