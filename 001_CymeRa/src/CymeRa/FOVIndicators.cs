/*
 * Edits a table of ten field-of-view definitions and keeps them in a semicolon-delimited text
 * file. Each definition holds a main camera frame (X and Y widths, angle) and a guide camera frame
 * (widths, distance, two angles), plus active and associate flags. The constructor builds the ten
 * rows of controls, then the fixed labels and buttons, lays the headings out against row 0,
 * creates the FOV objects and loads them from the file, writing a default set when no file exists.
 * Fovs is the shared model: DataToWindow and WindowToData copy it to and from the controls, and
 * LineToFOV and FOVToLine copy it to and from file lines.
 */
using System;
using System.Windows.Forms;

using MyUtils;

namespace Cymera 
{
  internal class FOVIndicators : Form
  {
    #region global
    // window globals

    internal const Int32 NoFOVs = 10;
    /// <summary>
    /// Row r sits at Y = FirstLineY + LineSpacing * r, so row 0 is at 60 and row 9 at 294.
    /// </summary>
    const Int32 LineSpacing = 26;
    /// <summary>
    /// Numeric columns start at NameStart + NameWidth + TBoxSpacing = 228 and step by AngWidth; the
    /// step equals the box width of 40, so the boxes sit edge to edge.
    /// </summary>
    private const int NameWidth = 150;
    private const int NameStart = 68;
    private const int AngWidth = 40;
    private const int TBoxSpacing = 10;
    private const int FirstLineY = 60;

    private Label LBName;
    private Label LBWidthX;
    private Label LBWidthY;
    private Label LBWidthXT;
    private Label LBWidthGXT;
    private Label LBWidthGY;
    private Label LBWidthGX;
    private Label LBC2C;
    private Button BTOK;
    private Button BTCancel;
    private Label LBCamAngle;
    private Button BTFOVHelp;
    private Label LBGuideCameraAngle;
    private Label LBGuideFromMainAngle;
    private Label LBInfo;

    /// <summary>
    /// The single path that is both read and written; set once in the constructor.
    /// </summary>
    private string FileName = "";

    /// <summary>
    /// One index selects a row throughout: Fovs[i] and element i of every control array below
    /// belong to the same table row.
    /// </summary>
    internal FOV[] Fovs = new FOV[NoFOVs];
    TextBox[] TBName = new TextBox[NoFOVs];
    TextBox[] TBMainX = new TextBox[NoFOVs];
    TextBox[] TBMainY = new TextBox[NoFOVs];
    TextBox[] TBGuideX = new TextBox[NoFOVs];
    TextBox[] TBGuideY = new TextBox[NoFOVs];
    TextBox[] TBC2C = new TextBox[NoFOVs];
    TextBox[] TBAngle = new TextBox[NoFOVs];
    TextBox[] TBGuideFromMainAngle = new TextBox[NoFOVs];
    TextBox[] TBGuideCameraAngle = new TextBox[NoFOVs];

    CheckBox[] CBActive = new CheckBox[NoFOVs];
    CheckBox[] CBAssociate = new CheckBox[NoFOVs];

    /// <summary>
    /// Incremented once per row control, eleven per row, so the rows take tab indices 1 through 110
    /// in row-by-row order.
    /// </summary>
    private Int32 TabIdx = 1;

    private System.ComponentModel.IContainer components = null;
    #endregion


    // Constructor
    internal FOVIndicators(String fn)
    {
      FileName = fn;

      // Both calls must come before the relocations below, which read the positions of row 0
      // controls and of the labels and buttons made in InitializeComponent.
      MakeFOVLines();
      InitializeComponent();

      // relocate the buttons
      BTFOVHelp.Location = new System.Drawing.Point(TBMainX[0].Location.X + 20, 330);
      // Buttons are chained left to right with gaps of 20 and 10, at Y 330, just below row 9 (294
      // + 20).
      BTOK.Location = new System.Drawing.Point(BTFOVHelp.Location.X + BTFOVHelp.Size.Width + 20, 330);
      BTCancel.Location = new System.Drawing.Point(BTOK.Location.X + BTOK.Size.Width + 10, 330);
      LBInfo.Location = new System.Drawing.Point(10, 330);


      // size the form to fit the lines
      this.Width = CBAssociate[0].Location.X + CBAssociate[0].Width + 20;
      // 330 + 23 + 60 gives 413.
      this.Height = BTOK.Location.Y + BTOK.Height + FirstLineY;

      // move the label headings
      LBWidthXT.Location = new System.Drawing.Point(TBMainX[0].Location.X - 1, LBWidthXT.Location.Y);
      // Both banner headings share LBWidthXT's Y of 7, above the column headings at LBName's Y.
      LBWidthGXT.Location = new System.Drawing.Point(TBGuideX[0].Location.X + 2, LBWidthXT.Location.Y);

      LBWidthX.Location = new System.Drawing.Point(TBMainX[0].Location.X + 1, LBName.Location.Y);
      // The text set in InitializeComponent holds a literal backslash and n; this replaces it with
      // a real line break so the heading wraps onto two lines.
      LBWidthX.Text = "X\nWidth";
      LBWidthY.Location = new System.Drawing.Point(TBMainY[0].Location.X + 1, LBName.Location.Y);
      LBWidthY.Text = "Y\nWidth";
      LBCamAngle.Location = new System.Drawing.Point(TBAngle[0].Location.X + 1, LBName.Location.Y);
      LBCamAngle.Text = "Cam\nAngle";
      LBWidthGX.Location = new System.Drawing.Point(TBGuideX[0].Location.X + 1, LBName.Location.Y);
      LBWidthGX.Text = "X\nWidth";
      LBWidthGY.Location = new System.Drawing.Point(TBGuideY[0].Location.X + 1, LBName.Location.Y);
      LBWidthGY.Text = "Y\nWidth";
      LBC2C.Location = new System.Drawing.Point(TBC2C[0].Location.X + 1, LBName.Location.Y);
      LBC2C.Text = "Guide\nDist";
      // Lifted 4 pixels because this heading has three lines instead of two.
      LBGuideFromMainAngle.Location = new System.Drawing.Point(TBGuideFromMainAngle[0].Location.X - 1, LBName.Location.Y-4);
      LBGuideFromMainAngle.Text = "Cam2\nCam\nAngle";
      LBGuideCameraAngle.Location = new System.Drawing.Point(TBGuideCameraAngle[0].Location.X + 3, LBName.Location.Y);
      LBGuideCameraAngle.Text = "Cam\nAngle";

      // InitFOVs must come first: LineToFOV and LoadDefaultDataToFOVArray only assign fields of
      // FOV objects that already exist in the array.
      InitFOVs();
      LoadFOVsFromFile();
    }



    #region form loading stuff

    /// <summary>
    /// Fills the array with new objects and zeroes every field, so the initial values declared
    /// inside FOV never reach the form.
    /// </summary>
    private void InitFOVs()
    {
      for(Int32 i=0;i<NoFOVs;i++)
      {
        Fovs[i] = new FOV();
        Fovs[i].IsUsed = false;
        Fovs[i].Name = "";
        Fovs[i].MainX = 0;
        Fovs[i].MainY = 0;
        Fovs[i].Angle = 0;
        Fovs[i].GuideX = 0;
        Fovs[i].GuideY = 0;
        Fovs[i].C2C = 0;
        Fovs[i].GuideFromMainAngle = 0;
        Fovs[i].GuideCameraAngle = 0;
        Fovs[i].Associate = false;
      }
    }

    /// <summary>
    /// Creates the eleven controls of each row, adds them to the form and numbers their tab order.
    /// Row r is placed at Y 60 + 26r.
    /// </summary>
    private void MakeFOVLines()
    {
      Int32 innerLoopCount = 0;

      for (int whi = 0; whi < NoFOVs; whi++)
      {
        // the active checkbox
        #region buttons
        CBActive[whi] = new CheckBox();
        CBActive[whi].AutoSize = false;
        CBActive[whi].Location = new System.Drawing.Point(5, FirstLineY + LineSpacing * whi);
        CBActive[whi].Name = "CBActive" + whi.ToString();
        CBActive[whi].RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        CBActive[whi].Size = new System.Drawing.Size(56, 20);
        CBActive[whi].Text = "Active";
        CBActive[whi].TabIndex = TabIdx++;
        CBActive[whi].UseVisualStyleBackColor = true;
        this.Controls.Add(CBActive[whi]);
        #endregion


        // the textboxes
        #region textboxes

        TBName[whi] = new TextBox();
        TBName[whi].Name = "TBName" + whi.ToString();
        TBName[whi].Location = new System.Drawing.Point(NameStart, FirstLineY + LineSpacing * whi);
        TBName[whi].Size = new System.Drawing.Size(NameWidth, 20);
        TBName[whi].Text = "";
        TBName[whi].TabIndex = TabIdx++;
        this.Controls.Add(TBName[whi]);

        TBMainX[whi] = new TextBox();
        TBMainX[whi].Name = "TBMainX" + whi.ToString();
        // innerLoopCount++ is the column number k and gives X = 228 + 40k. MainX is at 228, MainY
        // 268, Angle 308, GuideX 348, GuideY 388, C2C 428, the two guide angles 468 and 508, and
        // Associate 548.
        TBMainX[whi].Location = new System.Drawing.Point(NameStart + NameWidth + (AngWidth * innerLoopCount++ + TBoxSpacing), FirstLineY + LineSpacing * whi);
        TBMainX[whi].Size = new System.Drawing.Size(AngWidth, 20);
        TBMainX[whi].Text = "0";
        TBMainX[whi].TabIndex = TabIdx++;
        this.Controls.Add(TBMainX[whi]);

        TBMainY[whi] = new TextBox();
        TBMainY[whi].Name = "TBMainY" + whi.ToString();
        TBMainY[whi].Location = new System.Drawing.Point(NameStart + NameWidth + (AngWidth * innerLoopCount++ + TBoxSpacing), FirstLineY + LineSpacing * whi);
        TBMainY[whi].Size = new System.Drawing.Size(AngWidth, 20);
        TBMainY[whi].Text = "0";
        TBMainY[whi].TabIndex = TabIdx++;
        this.Controls.Add(TBMainY[whi]);

        TBAngle[whi] = new TextBox();
        TBAngle[whi].Name = "TBAngle" + whi.ToString();
        TBAngle[whi].Location = new System.Drawing.Point(NameStart + NameWidth + (AngWidth * innerLoopCount++ + TBoxSpacing), FirstLineY + LineSpacing * whi);
        TBAngle[whi].Size = new System.Drawing.Size(AngWidth, 20);
        TBAngle[whi].Text = "0";
        TBAngle[whi].TabIndex = TabIdx++;
        this.Controls.Add(TBAngle[whi]);

        TBGuideX[whi] = new TextBox();
        TBGuideX[whi].Name = "TBGuideX" + whi.ToString();
        TBGuideX[whi].Location = new System.Drawing.Point(NameStart + NameWidth + (AngWidth * innerLoopCount++ + TBoxSpacing), FirstLineY + LineSpacing * whi);
        TBGuideX[whi].Size = new System.Drawing.Size(AngWidth, 20);
        TBGuideX[whi].Text = "0";
        TBGuideX[whi].TabIndex = TabIdx++;
        this.Controls.Add(TBGuideX[whi]);

        TBGuideY[whi] = new TextBox();
        TBGuideY[whi].Name = "TBGuideY" + whi.ToString();
        TBGuideY[whi].Location = new System.Drawing.Point(NameStart + NameWidth + (AngWidth * innerLoopCount++ + TBoxSpacing), FirstLineY + LineSpacing * whi);
        TBGuideY[whi].Size = new System.Drawing.Size(AngWidth, 20);
        TBGuideY[whi].Text = "0";
        TBGuideY[whi].TabIndex = TabIdx++;
        this.Controls.Add(TBGuideY[whi]);

        TBC2C[whi] = new TextBox();
        TBC2C[whi].Name = "TBC2C" + whi.ToString();
        TBC2C[whi].Location = new System.Drawing.Point(NameStart + NameWidth + (AngWidth * innerLoopCount++ + TBoxSpacing), FirstLineY + LineSpacing * whi);
        TBC2C[whi].Size = new System.Drawing.Size(AngWidth, 20);
        TBC2C[whi].Text = "0";
        TBC2C[whi].TabIndex = TabIdx++;
        this.Controls.Add(TBC2C[whi]);

        TBGuideFromMainAngle[whi] = new TextBox();
        TBGuideFromMainAngle[whi].Name = "TBGuideFromMainAngle" + whi.ToString();
        TBGuideFromMainAngle[whi].Location = new System.Drawing.Point(NameStart + NameWidth + (AngWidth * innerLoopCount++ + TBoxSpacing), FirstLineY + LineSpacing * whi);
        TBGuideFromMainAngle[whi].Size = new System.Drawing.Size(AngWidth, 20);
        TBGuideFromMainAngle[whi].Text = "0";
        TBGuideFromMainAngle[whi].TabIndex = TabIdx++;
        this.Controls.Add(TBGuideFromMainAngle[whi]);

        TBGuideCameraAngle[whi] = new TextBox();
        TBGuideCameraAngle[whi].Name = "TBGuideCameraAngle" + whi.ToString();
        TBGuideCameraAngle[whi].Location = new System.Drawing.Point(NameStart + NameWidth + (AngWidth * innerLoopCount++ + TBoxSpacing), FirstLineY + LineSpacing * whi);
        TBGuideCameraAngle[whi].Size = new System.Drawing.Size(AngWidth, 20);
        TBGuideCameraAngle[whi].Text = "0";
        TBGuideCameraAngle[whi].TabIndex = TabIdx++;
        this.Controls.Add(TBGuideCameraAngle[whi]);

        CBAssociate[whi] = new CheckBox();
        CBAssociate[whi].AutoSize = false;
        CBAssociate[whi].Location = new System.Drawing.Point(NameStart + NameWidth + (AngWidth * innerLoopCount++ + TBoxSpacing), FirstLineY + LineSpacing * whi);
        CBAssociate[whi].Name = "CBAssociate" + whi.ToString();
        CBAssociate[whi].RightToLeft = System.Windows.Forms.RightToLeft.No;
        CBAssociate[whi].Size = new System.Drawing.Size(120, 20);
        CBAssociate[whi].Text = "Assoc With Main";
        CBAssociate[whi].TabIndex = TabIdx++;
        CBAssociate[whi].UseVisualStyleBackColor = true;
        this.Controls.Add(CBAssociate[whi]);
        #endregion

        // Reset so the next row's columns start again at k = 0.
        innerLoopCount = 0;
      }

    }

    private void ReadDataFromFile()
    {
      // File Format, semicolon delimited
      //   "true or false" (for active)
      //   Name
      //   MainX
      //   MainY
      //   Angle
      //   GuideX
      //   GuideY
      //   C2C
      //   GuideFromMainAngle
      //   GuideCameraAngle
      //   Associate

      // read the file
      System.IO.StreamReader srdr = new System.IO.StreamReader(FileName);
      string inline = "";
      // Reads at most NoFOVs lines and ignores the rest. If the file is shorter, the remaining
      // rows keep whatever Fovs already holds.
      for (int whi = 0; whi < NoFOVs; whi++)
      {
        if ((inline=srdr.ReadLine()) != null)
        {
          LineToFOV(inline, whi);
        }
      }
      srdr.Close();
    }

    /// <summary>
    /// Overwrites the file with exactly NoFOVs lines, one per row, inactive rows included, so a
    /// later read finds a line for every row.
    /// </summary>
    private void WriteDataToFile()
    {
      // File Format, semicolon delimited
      //   "true or false" (for active)
      //   Name
      //   MainX
      //   MainY
      //   Angle
      //   GuideX
      //   GuideY
      //   C2C
      //   GuideFromMainAngle
      //   GuideCameraAngle
      //   Associate

      // write the file
      System.IO.StreamWriter swrt = new System.IO.StreamWriter(FileName);
      for (int whi = 0; whi < NoFOVs; whi++)
      {
        String fovl = FOVToLine(whi);
        swrt.WriteLine(fovl);
      }
      swrt.Close();
    }

    /// <summary>
    /// Runs at startup and again from Cancel. A missing file gets the default set, which is then
    /// written out, creating the file.
    /// </summary>
    private void LoadFOVsFromFile()
    {
      if (System.IO.File.Exists(FileName))
      {
        ReadDataFromFile();
      }
      else
      {
        // overwrite with "default" file
        LoadDefaultDataToFOVArray();
        // write out the file
        WriteDataToFile();
      }
      // The controls are refreshed from Fovs on both branches.
      DataToWindow();
    }
    #endregion

    #region data transfer

    private void DataToWindow()
    {
      for (int whi = 0; whi < NoFOVs; whi++)
      {
        // An exception ends only this row's copy, silently; the loop goes on to the next row.
        try
        {
          CBActive[whi].Checked = Fovs[whi].IsUsed;
          TBName[whi].Text = Fovs[whi].Name;
          TBMainX[whi].Text = Fovs[whi].MainX.ToString();
          TBMainY[whi].Text = Fovs[whi].MainY.ToString();
          TBAngle[whi].Text = Fovs[whi].Angle.ToString();
          TBGuideX[whi].Text = Fovs[whi].GuideX.ToString();
          TBGuideY[whi].Text = Fovs[whi].GuideY.ToString();
          TBC2C[whi].Text = Fovs[whi].C2C.ToString();
          TBGuideFromMainAngle[whi].Text = Fovs[whi].GuideFromMainAngle.ToString();
          TBGuideCameraAngle[whi].Text = Fovs[whi].GuideCameraAngle.ToString();
          CBAssociate[whi].Checked = Fovs[whi].Associate;

        }
        catch
        {
          // do nothing
        }
      }
    }

    private void WindowToData()
    {
      for (int whi = 0; whi < NoFOVs; whi++)
      {
        // If a conversion throws, fields earlier in this row are already overwritten and later
        // ones keep their old values. The message names the zero-based row index, and the loop
        // continues with the next row.
        try
        {
          Fovs[whi].IsUsed = CBActive[whi].Checked;
          Fovs[whi].Name = TBName[whi].Text;
          Fovs[whi].MainX = MyUtil.MyConvertToDouble(TBMainX[whi].Text);
          Fovs[whi].MainY = MyUtil.MyConvertToDouble(TBMainY[whi].Text);
          Fovs[whi].Angle = MyUtil.MyConvertToDouble(TBAngle[whi].Text);
          Fovs[whi].GuideX = MyUtil.MyConvertToDouble(TBGuideX[whi].Text);
          Fovs[whi].GuideY = MyUtil.MyConvertToDouble(TBGuideY[whi].Text);
          Fovs[whi].C2C = MyUtil.MyConvertToDouble(TBC2C[whi].Text);
          Fovs[whi].GuideFromMainAngle = MyUtil.MyConvertToDouble(TBGuideFromMainAngle[whi].Text);
          Fovs[whi].GuideCameraAngle = MyUtil.MyConvertToDouble(TBGuideCameraAngle[whi].Text);
          Fovs[whi].Associate = CBAssociate[whi].Checked;
        }
        catch
        {
          MyUtil.MessageBoxShow("Couldn't Convert Numbers in line " + whi + ". Please Fix Values", "Problems, problems, problems....");
        }
      }
    }


    /// <summary>
    /// Field order matches FOVToLine exactly: position in the split line, not any label, decides
    /// which FOV field a value fills.
    /// </summary>
    private void LineToFOV(String LineIn, Int32 whi)
    {
      // File Format v2, semicolon delimited
      //   "true or false" (for active)
      //   Name
      //   MainX
      //   MainY
      //   Angle
      //   GuideX
      //   GuideY
      //   C2C
      //   GuideFromMainAngle
      //   GuideCameraAngle
      //   Associate

      // convert line to structure
      String delimStr = ";";
      char[] delims = delimStr.ToCharArray();
      String[] inFields = LineIn.Split(delims);
      Int32 fieldLen = inFields.Length;

      // new format is 11 fields
      // tried to catch formatting problems
      try
      {
        // The loop always asks for 11 fields. A line with fewer fields throws at the first missing
        // index, which is caught below, so fields read so far stay set and the rest keep their
        // previous values. Fields beyond the eleventh are ignored.
        for(Int32 i=0;i<11;i++)
        {
          if (i==0)
            Fovs[whi].IsUsed = (inFields[i].IndexOf("true") >= 0);
          else if (i==1)
            Fovs[whi].Name = inFields[i];
          else if (i==2)
            Fovs[whi].MainX = MyUtil.MyConvertToDouble(inFields[i]);
          else if (i==3)
            Fovs[whi].MainY = MyUtil.MyConvertToDouble(inFields[i]);
          else if (i==4)
            Fovs[whi].Angle = MyUtil.MyConvertToDouble(inFields[i]);
          else if (i==5)
            Fovs[whi].GuideX = MyUtil.MyConvertToDouble(inFields[i]);
          else if (i==6)
            Fovs[whi].GuideY = MyUtil.MyConvertToDouble(inFields[i]);
          else if (i==7)
            Fovs[whi].C2C = MyUtil.MyConvertToDouble(inFields[i]);
          else if (i==8)
            Fovs[whi].GuideFromMainAngle = MyUtil.MyConvertToDouble(inFields[i]);
          else if (i==9)
            Fovs[whi].GuideCameraAngle = MyUtil.MyConvertToDouble(inFields[i]);
          else if (i==10)
            Fovs[whi].Associate = (inFields[i].IndexOf("true") >= 0);
        }
      }
      catch
      {
        // do nothing for now
      }
    }

    /// <summary>
    /// Builds 11 fields joined by semicolons, with no trailing one. For an inactive row named A
    /// with MainX 30 and everything else zero, it gives "false;A;30;0;0;0;0;0;0;0;false".
    /// </summary>
    private String FOVToLine(Int32 whi)
    {
      String readLine = "";

      // make the checkbox line
      if(Fovs[whi].IsUsed)
        readLine += "true;";
      else
        readLine += "false;";
      // Name
      readLine += Fovs[whi].Name + ";";
      // MainX
      readLine += Fovs[whi].MainX.ToString() + ";";
      // MainY
      readLine += Fovs[whi].MainY.ToString() + ";";
      // Angle
      readLine += Fovs[whi].Angle.ToString() + ";";
      // GuideX
      readLine += Fovs[whi].GuideX.ToString() + ";";
      // GuideY
      readLine += Fovs[whi].GuideY.ToString() + ";";
      // C2C
      readLine += Fovs[whi].C2C.ToString() + ";";
      // GuideFromMainAngle
      readLine += Fovs[whi].GuideFromMainAngle.ToString() + ";";
      // GuideCameraAngle
      readLine += Fovs[whi].GuideCameraAngle.ToString() + ";";
      // Associate
      if(Fovs[whi].Associate)
        readLine += "true";
      else
        readLine += "false";

      return readLine;
    }


    /// <summary>
    /// Clears all ten rows, then fills three sample rows. Rows 0 and 1 are active. Row 2 is fully
    /// filled in, with Associate set, but left inactive.
    /// </summary>
    private void LoadDefaultDataToFOVArray()
    {
      // set them all to default
      for (int whi = 0; whi < NoFOVs; whi++)
      {
        Fovs[whi].IsUsed = false;
        Fovs[whi].Name = "";
        Fovs[whi].MainX = 0;
        Fovs[whi].MainY = 0;
        Fovs[whi].Angle = 0;
        Fovs[whi].GuideX = 0;
        Fovs[whi].GuideY = 0;
        Fovs[whi].C2C = 0;
        Fovs[whi].GuideFromMainAngle = 0;
        Fovs[whi].GuideCameraAngle = 0;
        Fovs[whi].Associate = false;
      }
      Fovs[0].Name = "Telrad Inner/Middle";
      Fovs[0].MainX = 30;
      Fovs[0].GuideX = 120;
      Fovs[0].IsUsed = true;
      Fovs[1].Name = "Telrad Outer";
      Fovs[1].MainX = 240;
      Fovs[1].IsUsed = true;
      Fovs[2].Name = "SBigST8WithGuider";
      Fovs[2].MainX = 30;
      Fovs[2].MainY = 20;
      Fovs[2].GuideX = 8;
      Fovs[2].GuideY = 5;
      Fovs[2].C2C = 25;
      Fovs[2].Associate = true;
      Fovs[2].IsUsed = false;
    }

    #endregion

    #region buttons
    private void BTOK_Click(System.Object sender, System.EventArgs e)
    {
      // WindowToData must run first so the file reflects the controls. It reports conversion
      // problems itself and returns nothing, so the write and the close follow in every case.
      WindowToData();
      WriteDataToFile();

      Close();
    }

    private void BTCancel_Click(System.Object sender, System.EventArgs e)
    {
      // Fovs changes only through WindowToData, which Cancel never calls. Rereading the file into
      // Fovs and the controls discards edits made in the controls; if the file is gone, the
      // defaults are written again.
      LoadFOVsFromFile();
      Close();
    }
    private void BTFOVHelp_Click(System.Object sender, System.EventArgs e)
    {
      DisplayHelp dh = new DisplayHelp(CNST.HelpFilePath + "HelpFOV.rtf", "CymeRa Telescope Driver FOV Help...", false);
      // The help window is shown only when ValidFile is true; otherwise the click does nothing
      // visible.
      if (dh.ValidFile)
        dh.Show();
    }
    #endregion

    #region form designer

    /// <summary>
    /// Disposes the component container only on an explicit dispose, then lets the base form
    /// release its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the fixed headings and buttons. The constructor later replaces many of the positions
    /// and texts set here, and the form size, to fit the generated rows.
    /// </summary>
    private void InitializeComponent()
    {
      LBName = new Label();
      LBWidthX = new Label();
      LBWidthY = new Label();
      LBWidthXT = new Label();
      LBWidthGXT = new Label();
      LBWidthGY = new Label();
      LBWidthGX = new Label();
      LBC2C = new Label();
      BTOK = new Button();
      BTCancel = new Button();
      LBCamAngle = new Label();
      BTFOVHelp = new Button();
      LBGuideCameraAngle = new Label();
      LBGuideFromMainAngle = new Label();
      LBInfo = new Label();
      this.SuspendLayout();
      // 
      // LBName
      // 
      LBName.AutoSize = true;
      LBName.Location = new System.Drawing.Point(89, 25);
      LBName.Name = "LBName";
      LBName.Size = new System.Drawing.Size(35, 13);
      LBName.TabIndex = 0;
      LBName.Text = "Name";
      // 
      // LBWidthX
      // 
      LBWidthX.AutoSize = true;
      LBWidthX.Location = new System.Drawing.Point(134, 25);
      LBWidthX.Name = "LBWidthX";
      LBWidthX.Size = new System.Drawing.Size(53, 13);
      LBWidthX.TabIndex = 4;
      LBWidthX.Text = "X\\nWidth";
      LBWidthX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // LBWidthY
      // 
      LBWidthY.AutoSize = true;
      LBWidthY.Location = new System.Drawing.Point(193, 26);
      LBWidthY.Name = "LBWidthY";
      LBWidthY.Size = new System.Drawing.Size(45, 13);
      LBWidthY.TabIndex = 5;
      LBWidthY.Text = "Y Width";
      LBWidthY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // LBWidthXT
      // 
      LBWidthXT.AutoSize = true;
      LBWidthXT.Location = new System.Drawing.Point(142, 7);
      LBWidthXT.Name = "LBWidthXT";
      LBWidthXT.Size = new System.Drawing.Size(121, 13);
      LBWidthXT.TabIndex = 7;
      LBWidthXT.Text = "|<<<<Main Camera>>>>|";
      // 
      // LBWidthGXT
      // 
      LBWidthGXT.AutoSize = true;
      LBWidthGXT.Location = new System.Drawing.Point(427, 7);
      LBWidthGXT.Name = "LBWidthGXT";
      LBWidthGXT.Size = new System.Drawing.Size(270, 13);
      LBWidthGXT.TabIndex = 12;
      LBWidthGXT.Text = "|<<<<<<<<<<<<<<<<Guide Camera>>>>>>>>>>>>>>>>|";
      // 
      // LBWidthGY
      // 
      LBWidthGY.AutoSize = true;
      LBWidthGY.Location = new System.Drawing.Point(377, 25);
      LBWidthGY.Name = "LBWidthGY";
      LBWidthGY.Size = new System.Drawing.Size(45, 13);
      LBWidthGY.TabIndex = 10;
      LBWidthGY.Text = "Y Width";
      LBWidthGY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // LBWidthGX
      // 
      LBWidthGX.AutoSize = true;
      LBWidthGX.Location = new System.Drawing.Point(326, 25);
      LBWidthGX.Name = "LBWidthGX";
      LBWidthGX.Size = new System.Drawing.Size(45, 13);
      LBWidthGX.TabIndex = 9;
      LBWidthGX.Text = "X Width";
      LBWidthGX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // LBC2C
      // 
      LBC2C.AutoSize = true;
      LBC2C.Location = new System.Drawing.Point(427, 25);
      LBC2C.Name = "LBC2C";
      LBC2C.Size = new System.Drawing.Size(27, 13);
      LBC2C.TabIndex = 13;
      LBC2C.Text = "C2C";
      LBC2C.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // BTOK
      // 
      BTOK.Location = new System.Drawing.Point(112, 428);
      BTOK.Name = "BTOK";
      BTOK.Size = new System.Drawing.Size(75, 23);
      BTOK.TabIndex = 79;
      BTOK.Text = "OK";
      BTOK.UseVisualStyleBackColor = true;
      BTOK.Click += new System.EventHandler(BTOK_Click);
      // 
      // BTCancel
      // 
      BTCancel.Location = new System.Drawing.Point(285, 427);
      BTCancel.Name = "BTCancel";
      BTCancel.Size = new System.Drawing.Size(75, 23);
      BTCancel.TabIndex = 80;
      BTCancel.Text = "Cancel";
      BTCancel.UseVisualStyleBackColor = true;
      BTCancel.Click += new System.EventHandler(BTCancel_Click);
      // 
      // LBCamAngle
      // 
      LBCamAngle.AutoSize = true;
      LBCamAngle.Location = new System.Drawing.Point(244, 25);
      LBCamAngle.Name = "LBCamAngle";
      LBCamAngle.Size = new System.Drawing.Size(58, 13);
      LBCamAngle.TabIndex = 81;
      LBCamAngle.Text = "Cam Angle";
      LBCamAngle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // BTFOVHelp
      // 
      BTFOVHelp.Location = new System.Drawing.Point(12, 428);
      BTFOVHelp.Name = "BTFOVHelp";
      BTFOVHelp.Size = new System.Drawing.Size(75, 23);
      BTFOVHelp.TabIndex = 82;
      BTFOVHelp.Text = "HelpFOV";
      BTFOVHelp.UseVisualStyleBackColor = true;
      BTFOVHelp.Click += new System.EventHandler(BTFOVHelp_Click);
      // 
      // LBGuideCameraAngle
      // 
      LBGuideCameraAngle.AutoSize = true;
      LBGuideCameraAngle.Location = new System.Drawing.Point(583, 25);
      LBGuideCameraAngle.Name = "LBGuideCameraAngle";
      LBGuideCameraAngle.Size = new System.Drawing.Size(104, 13);
      LBGuideCameraAngle.TabIndex = 83;
      LBGuideCameraAngle.Text = "Guide Camera Angle";
      LBGuideCameraAngle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // LBGuideFromMainAngle
      // 
      LBGuideFromMainAngle.AutoSize = true;
      LBGuideFromMainAngle.Location = new System.Drawing.Point(460, 25);
      LBGuideFromMainAngle.Name = "LBGuideFromMainAngle";
      LBGuideFromMainAngle.Size = new System.Drawing.Size(117, 13);
      LBGuideFromMainAngle.TabIndex = 84;
      LBGuideFromMainAngle.Text = "Guide From Main Angle";
      LBGuideFromMainAngle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // LBInfo
      // 
      LBInfo.AutoSize = true;
      LBInfo.Location = new System.Drawing.Point(386, 432);
      LBInfo.Name = "LBInfo";
      LBInfo.Size = new System.Drawing.Size(214, 13);
      LBInfo.TabIndex = 85;
      LBInfo.Text = "Distance in Arc Minutes.  Angles in Degrees";
      // 
      // FOVIndicators
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(784, 462);
      this.Controls.Add(LBInfo);
      this.Controls.Add(LBGuideFromMainAngle);
      this.Controls.Add(LBGuideCameraAngle);
      this.Controls.Add(BTFOVHelp);
      this.Controls.Add(LBCamAngle);
      this.Controls.Add(BTCancel);
      this.Controls.Add(BTOK);
      this.Controls.Add(LBC2C);
      this.Controls.Add(LBWidthGXT);
      this.Controls.Add(LBWidthGY);
      this.Controls.Add(LBWidthGX);
      this.Controls.Add(LBWidthXT);
      this.Controls.Add(LBWidthY);
      this.Controls.Add(LBWidthX);
      this.Controls.Add(LBName);
      this.Name = "FOVIndicators";
      this.Text = "FOVIndicators";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region class definitions

    /// <summary>
    /// One table row. The initial values declared here are replaced by InitFOVs. Per the LBInfo
    /// text, widths and distance are in arc minutes and angles in degrees.
    /// </summary>
    internal class FOV
    {
      // constructor
      public FOV()
      {

      }

      internal string Name = "";
      internal double MainX = 20;
      internal double MainY = 10;
      internal double GuideX = 10;
      internal double GuideY = 10;
      internal double C2C = 15;
      internal double Angle = 0;
      internal double GuideCameraAngle = 0;
      internal double GuideFromMainAngle = 0;
      internal bool IsUsed = false;
      internal bool Associate = false;
    }
    #endregion
  }
}
