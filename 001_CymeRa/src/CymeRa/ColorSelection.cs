/*
 * A color-setup form lets the user pick foreground and background colors for the window, buttons,
 * labels, text boxes, group boxes and check boxes, and previews them on sample controls. The
 * constructor does three things in order: it records the designer colors as defaults, registers
 * the controls with AllRedC, and loads the saved colors from a file. Each color button opens a
 * ColorDialog through GetNewColor, stores the result in one field and repaints through UpdateAll.
 * OK saves all twelve colors; Cancel and closing reload them from the file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymera
{
	public class ColorSelection : Form
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Prepended to every key read or written, so different prefixes address different entries
		/// in the same color file.
		/// </summary>
		private readonly string myPrefix;

		private MyUtils.AllRedStuff AllRedC = new MyUtils.AllRedStuff();
 
		private TextBox textBox1;
		private Label label1;
		private CheckBox checkBox1;
		private GroupBox groupBox1;
		private Button BTTextBoxFG;
		private Button BTLabelFG;
		private Button BTMainWindowFG;
		private Button BTMainWindowBG;
		private Button BTLabelBG;
		private Button BTTextBoxBG;
		private Button BTGroupBG;
		private Button BTGroupFG;
		private Button BTCheckBG;
		private Button BTCheckFG;
		private Button BTButtBG;
		private Button BTButtFG;
		private Button button13;
		private Button BTOK;
		private Button BTCancel;
 
		/// <summary>
		/// Current selections, kept in step with the preview and readable by other code through
		/// internal access.
		/// </summary>
		internal Color FGTextColor;
		internal Color BGTextColor;
		internal Color FGTextBoxColor;
		internal Color BGTextBoxColor;
		
		internal Color FGButtColor;
		internal Color BGButtColor;
		internal Color FGWinColor;
		internal Color BGWinColor;

		internal Color FGGroupBoxColor;
		internal Color BGGroupBoxColor;
		
		internal Color FGCheckBoxColor;
		internal Color BGCheckBoxColor;

		/// <summary>
		/// Designer colors captured in the constructor; GetColorFromFile falls back on them when a
		/// key reads as -1.
		/// </summary>
		private Color FGTextColorDef;
		private Color BGTextColorDef;
		private Color FGTextBoxColorDef;
		private Color BGTextBoxColorDef;

		private Color FGButtColorDef;
		private Color BGButtColorDef;
		private Color FGWinColorDef;
		private Color BGWinColorDef;

		private Color FGGroupBoxColorDef;
		private Color BGGroupBoxColorDef;
		
		private Color FGCheckBoxColorDef;
		private Color BGCheckBoxColorDef;

		/// <summary>
		/// Set true by an accepted dialog pick and by OK, Cancel and closing; nothing in this class
		/// sets it back to false.
		/// </summary>
		internal bool Changed;

		/// <summary>
		/// GetNewColor opens the dialog at the current color while First is 0, and otherwise at
		/// LastColor.
		/// </summary>
		private Color LastColor = Color.Red;
		private int First = 0; 

		private Label Sample;
		private TextBox textBox2;

		internal ColorSelection(string Prefix)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			myPrefix = Prefix;
			// Must run after InitializeComponent, so the controls exist, and before
			// ReadColorsFromFile, which needs these defaults.
			BGTextColorDef = label1.BackColor;
			FGTextColorDef = label1.ForeColor;

			BGTextBoxColorDef = textBox1.BackColor;
			FGTextBoxColorDef = textBox1.ForeColor;
			
			FGButtColorDef = button13.ForeColor;
			BGButtColorDef = button13.BackColor;
			FGWinColorDef = this.ForeColor;
			BGWinColorDef = this.BackColor;

			FGGroupBoxColorDef = groupBox1.ForeColor;
			BGGroupBoxColorDef = groupBox1.BackColor;
			
			FGCheckBoxColorDef = checkBox1.ForeColor;
			BGCheckBoxColorDef = checkBox1.BackColor;
			
			SetupAllRed();
			
			ReadColorsFromFile();
			
			UpdateAll();
		}
		
		private void UpdateAll()
		{
			// SetAllColors receives the label colors first; the SetTypeColors calls follow, so
			// their per-control colors are applied last.
			AllRedC.SetAllColors(BGTextColor,FGTextColor);

			AllRedC.SetTypeColors(this,BGWinColor, FGWinColor);
			AllRedC.SetTypeColors(BTButtBG, BGButtColor, FGButtColor);

			AllRedC.SetTypeColors(label1, BGTextColor, FGTextColor);
			AllRedC.SetTypeColors(textBox1, BGTextBoxColor, FGTextBoxColor);
			AllRedC.SetTypeColors(groupBox1, BGGroupBoxColor, FGGroupBoxColor);
			AllRedC.SetTypeColors(checkBox1, BGCheckBoxColor, FGCheckBoxColor);
	  }
	  private void SetupAllRed()
		{
			// Starts from an empty set, so every control is registered once per call.
			AllRedC.ClearObjects();
			AllRedC.AddObject(this);
			AllRedC.AddObject(textBox1);
			AllRedC.AddObject(label1);
			AllRedC.AddObject(checkBox1);
			AllRedC.AddObject(groupBox1);

			AllRedC.AddObject(BTTextBoxFG); 
			AllRedC.AddObject(BTLabelFG); 
			AllRedC.AddObject(BTMainWindowFG); 
			AllRedC.AddObject(BTMainWindowBG); 
			AllRedC.AddObject(BTLabelBG); 
			AllRedC.AddObject(BTTextBoxBG); 
			AllRedC.AddObject(BTGroupBG); 
			AllRedC.AddObject(BTGroupFG); 
			AllRedC.AddObject(BTCheckBG); 
			AllRedC.AddObject(BTCheckFG); 
			AllRedC.AddObject(BTButtBG); 
			AllRedC.AddObject(BTButtFG); 
			AllRedC.AddObject(button13); 
			AllRedC.AddObject(BTOK); 
			AllRedC.AddObject(BTCancel);

			AllRedC.AddObject(Sample);
			AllRedC.AddObject(textBox2);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.BTTextBoxFG = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.Sample = new System.Windows.Forms.Label();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.BTLabelFG = new System.Windows.Forms.Button();
			this.BTMainWindowFG = new System.Windows.Forms.Button();
			this.BTMainWindowBG = new System.Windows.Forms.Button();
			this.BTLabelBG = new System.Windows.Forms.Button();
			this.BTTextBoxBG = new System.Windows.Forms.Button();
			this.BTGroupBG = new System.Windows.Forms.Button();
			this.BTGroupFG = new System.Windows.Forms.Button();
			this.BTCheckBG = new System.Windows.Forms.Button();
			this.BTCheckFG = new System.Windows.Forms.Button();
			this.BTButtBG = new System.Windows.Forms.Button();
			this.BTButtFG = new System.Windows.Forms.Button();
			this.button13 = new System.Windows.Forms.Button();
			this.BTOK = new System.Windows.Forms.Button();
			this.BTCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// BTTextBoxFG
			// 
			this.BTTextBoxFG.Location = new System.Drawing.Point(24, 216);
			this.BTTextBoxFG.Name = "BTTextBoxFG";
			this.BTTextBoxFG.Size = new System.Drawing.Size(170, 23);
			this.BTTextBoxFG.TabIndex = 4;
			this.BTTextBoxFG.Text = "TextBox ForeGround";
			this.BTTextBoxFG.Click += new System.EventHandler(this.BTTextBoxFG_Click);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(206, 230);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(116, 22);
			this.textBox1.TabIndex = 5;
			this.textBox1.Text = "This is a TextBox";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(208, 166);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(106, 18);
			this.label1.TabIndex = 6;
			this.label1.Text = "This is a Label";
			// 
			// checkBox1
			// 
			this.checkBox1.Location = new System.Drawing.Point(208, 370);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.TabIndex = 7;
			this.checkBox1.Text = "checkBox1";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.Sample);
			this.groupBox1.Controls.Add(this.textBox2);
			this.groupBox1.Location = new System.Drawing.Point(204, 284);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(222, 66);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "This is a Group Box";
			// 
			// Sample
			// 
			this.Sample.Location = new System.Drawing.Point(8, 34);
			this.Sample.Name = "Sample";
			this.Sample.Size = new System.Drawing.Size(82, 18);
			this.Sample.TabIndex = 24;
			this.Sample.Text = "Sample Text";
			// 
			// textBox2
			// 
			this.textBox2.Location = new System.Drawing.Point(100, 30);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(116, 22);
			this.textBox2.TabIndex = 24;
			this.textBox2.Text = "Sample TextBox";
			// 
			// BTLabelFG
			// 
			this.BTLabelFG.Location = new System.Drawing.Point(24, 150);
			this.BTLabelFG.Name = "BTLabelFG";
			this.BTLabelFG.Size = new System.Drawing.Size(170, 23);
			this.BTLabelFG.TabIndex = 10;
			this.BTLabelFG.Text = "Label ForeGround";
			this.BTLabelFG.Click += new System.EventHandler(this.BTLabelFG_Click);
			// 
			// BTMainWindowFG
			// 
			this.BTMainWindowFG.Location = new System.Drawing.Point(26, 14);
			this.BTMainWindowFG.Name = "BTMainWindowFG";
			this.BTMainWindowFG.Size = new System.Drawing.Size(170, 23);
			this.BTMainWindowFG.TabIndex = 11;
			this.BTMainWindowFG.Text = "Main Window ForeGround";
			this.BTMainWindowFG.Click += new System.EventHandler(this.BTMainWindowFG_Click);
			// 
			// BTMainWindowBG
			// 
			this.BTMainWindowBG.Location = new System.Drawing.Point(24, 44);
			this.BTMainWindowBG.Name = "BTMainWindowBG";
			this.BTMainWindowBG.Size = new System.Drawing.Size(171, 23);
			this.BTMainWindowBG.TabIndex = 12;
			this.BTMainWindowBG.Text = "Main Window BackGround";
			this.BTMainWindowBG.Click += new System.EventHandler(this.BTMainWindowBG_Click);
			// 
			// BTLabelBG
			// 
			this.BTLabelBG.Location = new System.Drawing.Point(24, 178);
			this.BTLabelBG.Name = "BTLabelBG";
			this.BTLabelBG.Size = new System.Drawing.Size(170, 23);
			this.BTLabelBG.TabIndex = 13;
			this.BTLabelBG.Text = "Label BackGround";
			this.BTLabelBG.Click += new System.EventHandler(this.BTLabelBG_Click);
			// 
			// BTTextBoxBG
			// 
			this.BTTextBoxBG.Location = new System.Drawing.Point(24, 246);
			this.BTTextBoxBG.Name = "BTTextBoxBG";
			this.BTTextBoxBG.Size = new System.Drawing.Size(170, 23);
			this.BTTextBoxBG.TabIndex = 14;
			this.BTTextBoxBG.Text = "TextBox BackGround";
			this.BTTextBoxBG.Click += new System.EventHandler(this.BTTextBoxBG_Click);
			// 
			// BTGroupBG
			// 
			this.BTGroupBG.Location = new System.Drawing.Point(24, 318);
			this.BTGroupBG.Name = "BTGroupBG";
			this.BTGroupBG.Size = new System.Drawing.Size(170, 23);
			this.BTGroupBG.TabIndex = 16;
			this.BTGroupBG.Text = "GroupBox BackGround";
			this.BTGroupBG.Click += new System.EventHandler(this.BTGroupBG_Click);
			// 
			// BTGroupFG
			// 
			this.BTGroupFG.Location = new System.Drawing.Point(24, 288);
			this.BTGroupFG.Name = "BTGroupFG";
			this.BTGroupFG.Size = new System.Drawing.Size(170, 23);
			this.BTGroupFG.TabIndex = 15;
			this.BTGroupFG.Text = "GroupBox ForeGround";
			this.BTGroupFG.Click += new System.EventHandler(this.BTGroupFG_Click);
			// 
			// BTCheckBG
			// 
			this.BTCheckBG.Location = new System.Drawing.Point(22, 388);
			this.BTCheckBG.Name = "BTCheckBG";
			this.BTCheckBG.Size = new System.Drawing.Size(170, 23);
			this.BTCheckBG.TabIndex = 18;
			this.BTCheckBG.Text = "CheckBox BackGround";
			this.BTCheckBG.Click += new System.EventHandler(this.BTCheckBG_Click);
			// 
			// BTCheckFG
			// 
			this.BTCheckFG.Location = new System.Drawing.Point(22, 358);
			this.BTCheckFG.Name = "BTCheckFG";
			this.BTCheckFG.Size = new System.Drawing.Size(170, 23);
			this.BTCheckFG.TabIndex = 17;
			this.BTCheckFG.Text = "CheckBox ForeGround";
			this.BTCheckFG.Click += new System.EventHandler(this.BTCheckFG_Click);
			// 
			// BTButtBG
			// 
			this.BTButtBG.Location = new System.Drawing.Point(22, 112);
			this.BTButtBG.Name = "BTButtBG";
			this.BTButtBG.Size = new System.Drawing.Size(170, 23);
			this.BTButtBG.TabIndex = 20;
			this.BTButtBG.Text = "Button BackGround";
			this.BTButtBG.Click += new System.EventHandler(this.BTButtBG_Click);
			// 
			// BTButtFG
			// 
			this.BTButtFG.Location = new System.Drawing.Point(22, 84);
			this.BTButtFG.Name = "BTButtFG";
			this.BTButtFG.Size = new System.Drawing.Size(170, 23);
			this.BTButtFG.TabIndex = 19;
			this.BTButtFG.Text = "Button ForeGround";
			this.BTButtFG.Click += new System.EventHandler(this.BTButtFG_Click);
			// 
			// button13
			// 
			this.button13.BackColor = System.Drawing.SystemColors.Control;
			this.button13.Location = new System.Drawing.Point(206, 102);
			this.button13.Name = "button13";
			this.button13.Size = new System.Drawing.Size(170, 23);
			this.button13.TabIndex = 21;
			this.button13.Text = "This is a Button";
			// 
			// BTOK
			// 
			this.BTOK.Location = new System.Drawing.Point(226, 36);
			this.BTOK.Name = "BTOK";
			this.BTOK.Size = new System.Drawing.Size(74, 38);
			this.BTOK.TabIndex = 22;
			this.BTOK.Text = "OK";
			this.BTOK.Click += new System.EventHandler(this.BTOK_Click);
			// 
			// BTCancel
			// 
			this.BTCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BTCancel.Location = new System.Drawing.Point(312, 36);
			this.BTCancel.Name = "BTCancel";
			this.BTCancel.Size = new System.Drawing.Size(74, 38);
			this.BTCancel.TabIndex = 23;
			this.BTCancel.Text = "Cancel";
			this.BTCancel.Click += new System.EventHandler(this.BTCancel_Click);
			// 
			// ColorSelection
			// 
			this.CancelButton = this.BTCancel;
			this.ClientSize = new System.Drawing.Size(434, 420);
			this.ControlBox = false;
			this.Controls.Add(this.BTCancel);
			this.Controls.Add(this.BTOK);
			this.Controls.Add(this.button13);
			this.Controls.Add(this.BTButtBG);
			this.Controls.Add(this.BTButtFG);
			this.Controls.Add(this.BTCheckBG);
			this.Controls.Add(this.BTCheckFG);
			this.Controls.Add(this.BTGroupBG);
			this.Controls.Add(this.BTGroupFG);
			this.Controls.Add(this.BTTextBoxBG);
			this.Controls.Add(this.BTLabelBG);
			this.Controls.Add(this.BTMainWindowFG);
			this.Controls.Add(this.BTLabelFG);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.BTTextBoxFG);
			this.Controls.Add(this.BTMainWindowBG);
			this.Name = "ColorSelection";
			this.Text = "ColorSelection";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ColorSelection_Closing);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private Color GetNewColor(Color oc)
		{
			ColorDialog dlg = new ColorDialog();
			dlg.AllowFullOpen= false;
			dlg.ShowHelp = true;
			// Picks the color the dialog opens with: oc while First is 0, otherwise LastColor.
			if ( First == 0)
				dlg.Color = oc;
			else
				dlg.Color = LastColor;

			dlg.AnyColor=true;
			dlg.AllowFullOpen= true;
			dlg.FullOpen = true;
		
//preset colors
			int cl = oc.ToArgb();
			// ColorDialog.CustomColors takes ints with blue in the high byte, so red and blue are
			// swapped and alpha is dropped by the mask. Example: Red is 0xFFFF0000, so c1 is 0xFF,
			// c2 is 0, the 0xff00 mask keeps green as 0, and the result is 0x000000FF.
			int cl2 = LastColor.ToArgb();
			//swap red and blue channels
			int c1,c2,c3;
			c1 = ((cl2>>16)&0xff);
			c2 = ((cl2)&0xff);
			c2 = (c2<<16);
			cl2 = cl2 & 0xff00;
			cl2 = cl2 | c2;
			cl2 = cl2 | c1;

			c1 = ((cl>>16)&0xff);
			c2 = ((cl)&0xff);
			c2 = (c2<<16);
			cl = cl & 0xff00;
			cl = cl | c2;
			cl = cl | c1;

			
			// The last color picked in this form fills the first custom slot, and the color being
			// edited fills the second.
			int[] Mk = { cl2, cl};
			dlg.CustomColors =  Mk;
			// On OK the pick is returned and remembered in LastColor; on any other result oc comes
			// back, so the caller's field keeps its value.
			if ( dlg.ShowDialog() == DialogResult.OK)
			{
				Changed = true;
				LastColor = dlg.Color;
				return dlg.Color;
			}
			return oc;
		}
		//a Bunch of button press events
		private void BTMainWindowFG_Click(object sender, EventArgs e)
		{
			// Each handler replaces one color field and repaints the preview, even when the dialog
			// was cancelled.
			FGWinColor = GetNewColor(FGWinColor);
			UpdateAll();
		}

		private void BTMainWindowBG_Click(object sender, EventArgs e)
		{
			BGWinColor = GetNewColor(BGWinColor);
			UpdateAll();
		}

		private void BTButtFG_Click(object sender, EventArgs e)
		{
			FGButtColor = GetNewColor(FGButtColor);
			UpdateAll();
		}

		private void BTButtBG_Click(object sender, EventArgs e)
		{
			BGButtColor= GetNewColor(BGButtColor);
			UpdateAll();
		}

		private void BTLabelFG_Click(object sender, EventArgs e)
		{
			FGTextColor = GetNewColor(FGTextColor);
			UpdateAll();
		}

		private void BTLabelBG_Click(object sender, EventArgs e)
		{
			BGTextColor = GetNewColor(BGTextColor);
			UpdateAll();
		}

		private void BTTextBoxFG_Click(object sender, EventArgs e)
		{
			FGTextBoxColor = GetNewColor(FGTextBoxColor);
			UpdateAll();
		}

		private void BTTextBoxBG_Click(object sender, EventArgs e)
		{
			BGTextBoxColor = GetNewColor(BGTextBoxColor);
			UpdateAll();
		}

		private void BTGroupFG_Click(object sender, EventArgs e)
		{
			FGGroupBoxColor = GetNewColor(FGGroupBoxColor);
			UpdateAll();
		}

		private void BTGroupBG_Click(object sender, EventArgs e)
		{
			BGGroupBoxColor = GetNewColor(BGGroupBoxColor);
			UpdateAll();
		}

		private void BTCheckFG_Click(object sender, EventArgs e)
		{
			FGCheckBoxColor = GetNewColor(FGCheckBoxColor);
			UpdateAll();
		}

		private void BTCheckBG_Click(object sender, EventArgs e)
		{
			BGCheckBoxColor = GetNewColor(BGCheckBoxColor);
			UpdateAll();
		}
		private void BTCancel_Click(object sender, EventArgs e)
		{
			// Discards unsaved picks by reading the file again; any key without a value falls back
			// to its default. Hide keeps the instance, so it can be shown again.
			ReadColorsFromFile();
			UpdateAll();
			Changed = true;
			this.Hide();
		}

		private void BTOK_Click(object sender, EventArgs e)
		{
			// Saves the current colors under the prefixed keys before hiding the form.
			WriteColorsToFile();
			Changed = true;
			this.Hide();
		}

		internal void ReadColorsFromFile()
		{
			FGTextColor = GetColorFromFile("FGTextColor", FGTextColorDef);
			BGTextColor = GetColorFromFile("BGTextColor", BGTextColorDef);
			FGTextBoxColor = GetColorFromFile("FGTextBoxColor", FGTextBoxColorDef);
			BGTextBoxColor = GetColorFromFile("BGTextBoxColor", BGTextBoxColorDef);
			FGButtColor = GetColorFromFile("FGButtColor", FGButtColorDef);
			BGButtColor = GetColorFromFile("BGButtColor", BGButtColorDef);
			FGWinColor = GetColorFromFile("FGWinColor", FGWinColorDef);
			BGWinColor = GetColorFromFile("BGWinColor", BGWinColorDef);
			FGGroupBoxColor = GetColorFromFile("FGGroupBoxColor", FGGroupBoxColorDef);
			BGGroupBoxColor = GetColorFromFile("BGGroupBoxColor", BGGroupBoxColorDef);
			FGCheckBoxColor = GetColorFromFile("FGCheckBoxColor", FGCheckBoxColorDef);
			BGCheckBoxColor = GetColorFromFile("BGCheckBoxColor", BGCheckBoxColorDef);
		}

		internal Color GetColorFromFile(string nm, Color defaltCol)
		{
			string FileName =  MyUtils.CNST.DataPath +  MyUtils.CNST.ColorFileName;
			// A value of -1 returns the default. Otherwise the int is read as 0xRRGGBB; for
			// 0x336699, r = 0x33, g = 0x66 and b = 0x99. FromArgb with three arguments gives full
			// alpha.
			int c = MyUtils.MyUtil.GetIntFromFile(myPrefix+ nm, FileName);
			
			if(c == -1)
				return defaltCol;
			else
			{
				int r = (c >> 16) & 0xff;
				int g = (c >> 8) & 0xff;
				int b = (c) & 0xff;
				return Color.FromArgb(r,g,b);
			}
		}
		internal void WriteColorsToFile()
		{
			WriteColorToFile(BGTextColor,"BGTextColor");
			WriteColorToFile(FGTextColor,"FGTextColor");

			WriteColorToFile(BGTextBoxColor,"BGTextBoxColor");
			WriteColorToFile(FGTextBoxColor,"FGTextBoxColor");

			WriteColorToFile(BGButtColor,"BGButtColor");
			WriteColorToFile(FGButtColor,"FGButtColor");

			WriteColorToFile(BGWinColor,"BGWinColor");
			WriteColorToFile(FGWinColor,"FGWinColor");

			WriteColorToFile(BGGroupBoxColor,"BGGroupBoxColor");
			WriteColorToFile(FGGroupBoxColor,"FGGroupBoxColor");

			WriteColorToFile(BGCheckBoxColor,"BGCheckBoxColor");
			WriteColorToFile(FGCheckBoxColor,"FGCheckBoxColor");
		}
		internal void WriteColorToFile(Color c, string nm)
		{
		    					// Reads ColorFileName again from CymeRa.cfg on each write and
		    					// stores it in the shared CNST field, so later reads through
		    					// GetColorFromFile use the same file name.
		    					MyUtils.CNST.ColorFileName= MyUtils.MyUtil.GetStringFromFile("ColorFileName",  MyUtils.CNST.DataPath + "CymeRa.cfg");
							string FileName = MyUtils.CNST.DataPath +  MyUtils.CNST.ColorFileName;

			// Packs the color as 0xRRGGBB, the layout GetColorFromFile reads back; R=0x33, G=0x66,
			// B=0x99 gives 3342336 + 26112 + 153 = 3368601. Alpha is not stored, and the result is
			// never negative.
			int cc = c.R*65536+ c.G*256 + c.B;
			MyUtils.MyUtil.WriteIntToFile(cc, myPrefix + nm, FileName);
		}

		/// <summary>
		/// Closing is not cancelled; the form hides, drops unsaved picks by reloading from the file
		/// and repaints, like Cancel.
		/// </summary>
		private void ColorSelection_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.Hide();
			ReadColorsFromFile();
			UpdateAll();
			Changed = true;
		}
	}
}
