/*
 * Shows a window that plots periodic-error-correction tables held by the shared TelCon object (the
 * controller buffer, the file buffer, the averaged buffer and entries of the PTables collective)
 * and sends commands that clear, record, play, store and stop the controller's table. Button
 * handlers fill or change those buffers, call AverageCollection when the collective changes, and
 * then call Refresh. PBPecGraph_Paint draws each checked buffer through ScaleYData, which can
 * widen TelCon.PECScale and make the paint loop redraw everything at the new scale. PECTimer is
 * called from outside the form to update status text, the auto-sync button, the all-red mode and
 * the colors. Most command handlers set DoingCommand so that a second click cannot start another
 * one until the first returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace Cymera
{
	/// <summary>
	/// Summary description for PECGraph.
	/// </summary>
	public class PECGraph : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox PBPecGraph;
		private System.Windows.Forms.TextBox TBPECStatus;
		private System.Windows.Forms.Button BTStopPEC;
		private System.Windows.Forms.Button ArmPECManualPlay;
		private System.Windows.Forms.Button BTSendPECTable;
		private System.Windows.Forms.Button BTSavePEC2Flash;
		private System.Windows.Forms.Button BTClearTable;
		private System.Windows.Forms.Button BTArmPECManRec;
		private System.Windows.Forms.Button BTDismiss;
		private System.Windows.Forms.Button BTReadNSave;
		private System.Windows.Forms.Button BTSendAverage;
		private System.Windows.Forms.Button BTClearCollection;
		private System.Windows.Forms.Button BTSaveCollection;
		private System.Windows.Forms.Button BTLoadPECCollection;
		private System.Windows.Forms.ComboBox CBGraphScale;
		private System.Windows.Forms.CheckBox CBShowAverage;
		private System.Windows.Forms.CheckBox CBShowLatestRead;
		private System.Windows.Forms.CheckBox CBShowFile;
		private System.Windows.Forms.CheckBox CBShowCollection;
		private System.Windows.Forms.NumericUpDown udSetpoint1;
		private System.Windows.Forms.CheckBox CBShow5Collections;
		private System.Windows.Forms.Button BTLoadPECFile;
		private System.Windows.Forms.Button BTLoadCollectionItemFromFileBuff;
		private System.Windows.Forms.Button BTDeleteCollectionItem;
		private System.Windows.Forms.Button BTReadControllerPECTable;
		private System.Windows.Forms.TextBox TBFileBuffStatus;
		private System.Windows.Forms.TextBox TBControllerBuffStatus;
		private System.Windows.Forms.TextBox TBHowManyCollections;
		private System.Windows.Forms.Button BTCollectFromControllerBuff;
		private System.Windows.Forms.Button BTSaveCollectionItem;
		private System.Windows.Forms.Button BTSaveAverage2File;
		private System.Windows.Forms.PictureBox SampleLines;
		private System.Windows.Forms.Button BTHelp;
		private System.Windows.Forms.CheckBox CBUseAutoSync;
		private System.Windows.Forms.Button BTSetColors;
		private System.Windows.Forms.Button BTAutoSync;
		private System.Windows.Forms.Button BTLoadPemPro;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Copies the display state out of TelCon into the controls. Setting SelectedIndex, Value
		/// and Checked here fires their change handlers, which write the same values straight back
		/// into TelCon, so loading the state leaves it as it was.
		/// </summary>
		internal PECGraph (TelControlns.TelControl TTelCon)
		{
			//
			// Required for Windows Form Designer support
			//
			TelCon=TTelCon;
			InitializeComponent();
			// The sensor flag is cleared when the window opens, so the auto-sync button reads OFF
			// until the controller reports the sensor again.
			TelCon.scYPECSync=false;
			// Only the four scales in the combo box are mapped, so any other PECScale leaves the
			// combo with no selection.
			if(TelCon.PECScale==10)
				CBGraphScale.SelectedIndex=0;
			else if(TelCon.PECScale==20)
				CBGraphScale.SelectedIndex=1;
			else if(TelCon.PECScale==50)
				CBGraphScale.SelectedIndex=2;
			else if(TelCon.PECScale==100)
				CBGraphScale.SelectedIndex=3;

			// The up/down control counts from 1 while PTables.Selected counts from 0.
			udSetpoint1.Value=(Decimal)(TelCon.PTables.Selected+1);
			// WhichDisplayed keeps one bit per checkbox: 32 auto sync, 16 five items, 8 current
			// item, 4 average, 2 controller, 1 file. For example, a value of 13 (8+4+1) checks
			// current item, average and file, and clears the rest.
			CBUseAutoSync.Checked=(TelCon.PTables.WhichDisplayed&32)!=0;
			CBShow5Collections.Checked=(TelCon.PTables.WhichDisplayed&16)!=0;
			CBShowCollection.Checked=(TelCon.PTables.WhichDisplayed&8)!=0;
			CBShowAverage.Checked=(TelCon.PTables.WhichDisplayed&4)!=0;
			CBShowLatestRead.Checked=(TelCon.PTables.WhichDisplayed&2)!=0;
			CBShowFile.Checked=(TelCon.PTables.WhichDisplayed&1)!=0;

			TT1.SetToolTip(BTClearTable,"Click here to clear the PEC Table in the controller.");
			TT1.SetToolTip(BTArmPECManRec,"Click here to arm Automatic or Manual Record, then when the worm lines up, press the Top Left button on handpad.");
			TT1.SetToolTip(ArmPECManualPlay,"Click here to arm Automatic or Manual PEC Playback.  After armed, when worm is lined up, press the Top Left Button on handpad.");
			TT1.SetToolTip(BTReadControllerPECTable,"Click here to read the controller PEC table in RAM to the Controller PEC Buffer.");
			TT1.SetToolTip(BTSendPECTable,"Click here to Send File Buffer to the controller PEC Table.");
			TT1.SetToolTip(BTSendAverage,"Click here to Send the Average Buffer to the controller PEC Table.");
			TT1.SetToolTip(BTSavePEC2Flash,"Saves the PEC Table in the controller to Flash Rom");
			TT1.SetToolTip(BTStopPEC,"Stops PEC Playback");
			TT1.SetToolTip(BTClearCollection,"Clears all data in the Collective of PEC Tables");
			TT1.SetToolTip(BTCollectFromControllerBuff,"Adds the PEC Table from the Controller buffer to the Collective.");
			TT1.SetToolTip(BTLoadCollectionItemFromFileBuff,"Adds the PEC Table from the File Buffer to the Collective.");
			TT1.SetToolTip(BTLoadPECCollection,"Loads a Collective previously Saved.");
			TT1.SetToolTip(BTSaveCollection,"Saves the current Collective to a file.");
			TT1.SetToolTip(BTDeleteCollectionItem,"Deletes the current Collective Item.");
			TT1.SetToolTip(BTSaveCollectionItem,"Saves the Current Collective item to a file.");
			TT1.SetToolTip(BTLoadPECFile,"Loads a PEC File to the File Buffer.");
			TT1.SetToolTip(BTSaveAverage2File,"Saves the Averaged PEC Buffer to a file.");
			TT1.SetToolTip(BTReadNSave,"Saves the Controller Buffer to a file.");
			TT1.SetToolTip(BTLoadPemPro,"Load a PemPro file you've made");
			FilePen.DashStyle=System.Drawing.Drawing2D.DashStyle.Dash;
			AvgBuffLoaded=false;
			FileBuffLoaded=false;
			// A buffer counts as loaded when any of its 256 entries is nonzero, so a table of all
			// zeros is treated as empty.
			for(int i=0;i<256;i++)
			{
				if(TelCon.PEAverageTable.PTable[i]!=0)
					AvgBuffLoaded=true;
				if(TelCon.PEFileTable.PTable[i]!=0)
					FileBuffLoaded=true;
			}


			cs = new ColorSelection("PECGraph");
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
			// UpdateColors has to run before MakeAllRed, which then takes over the colors it set
			// when TelCon.AllRed is on.
			UpdateColors();
			SetupAllRed();

			MyBlack = Color.Black;
			if (TelCon.AllRed)
			{
				AllRedC.MakeAllRed();
				// In all-red mode the graph labels and the selected-item pen are drawn in white
				// instead of black.
				MyBlack = Color.White;
			}
			SelectedPen = new Pen(MyBlack, 3.0F);
		}
		private System.Windows.Forms.ToolTip TT1  = new ToolTip();
		/// <summary>
		/// Applies the twelve stored colors. The collective buttons are then tinted bluer and the
		/// file buttons greener, both derived from the color that the Colors button ended up with.
		/// </summary>
		private void UpdateColors()
		{
			AllRedC.SetAllColors(BGTextColor, FGTextColor);
			PBPecGraph.BackColor=System.Drawing.Color.LightGray;
			SampleLines.BackColor=BGWinColor;
			AllRedC.SetTypeColors(BTSetColors,BGButtColor,FGButtColor);
			AllRedC.SetTypeColors(TBPECStatus,BGTextBoxColor,FGTextBoxColor);
			AllRedC.SetTypeColors(this,BGWinColor,FGWinColor);
			AllRedC.SetTypeColors(CBShowFile,BGCheckBoxColor,FGCheckBoxColor);

			BTClearCollection.BackColor=BrighterBlue(BTSetColors.BackColor);
			BTCollectFromControllerBuff.BackColor=BrighterBlue(BTSetColors.BackColor);
			BTLoadCollectionItemFromFileBuff.BackColor=BrighterBlue(BTSetColors.BackColor);
			BTLoadPECCollection.BackColor=BrighterBlue(BTSetColors.BackColor);
			BTSaveCollection.BackColor=BrighterBlue(BTSetColors.BackColor);
			BTDeleteCollectionItem.BackColor=BrighterBlue(BTSetColors.BackColor);
			BTSaveCollectionItem.BackColor=BrighterBlue(BTSetColors.BackColor);

			BTLoadPECFile.BackColor=BrighterGreen(BTSetColors.BackColor);
			BTSaveAverage2File.BackColor=BrighterGreen(BTSetColors.BackColor);
			BTReadNSave.BackColor=BrighterGreen(BTSetColors.BackColor);
			BTLoadPemPro.BackColor=BrighterGreen(BTSetColors.BackColor);
		}
		/// <summary>
		/// Registers every control with AllRedC, so that MakeAllRed and RestoreColors work on this
		/// list. ClearObjects first means that calling it again never adds a control twice.
		/// </summary>
		private void SetupAllRed()
		{
			AllRedC.ClearObjects();

			AllRedC.AddObject(BTSetColors);
			AllRedC.AddObject(PBPecGraph);
			AllRedC.AddObject(TBPECStatus);
			AllRedC.AddObject(BTStopPEC);
			AllRedC.AddObject(ArmPECManualPlay);
			AllRedC.AddObject(BTSendPECTable);
			AllRedC.AddObject(BTSavePEC2Flash);
			AllRedC.AddObject(BTClearTable);
			AllRedC.AddObject(BTArmPECManRec);
			AllRedC.AddObject(BTDismiss);
			AllRedC.AddObject(BTReadNSave);
			AllRedC.AddObject(BTSendAverage);
			AllRedC.AddObject(BTClearCollection);
			AllRedC.AddObject(BTSaveCollection);
			AllRedC.AddObject(BTLoadPECCollection);
			AllRedC.AddObject(CBGraphScale);
			AllRedC.AddObject(CBShowAverage);
			AllRedC.AddObject(CBShowLatestRead);
			AllRedC.AddObject(CBShowFile);
			AllRedC.AddObject(CBShowCollection);
			AllRedC.AddObject(udSetpoint1);
			AllRedC.AddObject(CBShow5Collections);
			AllRedC.AddObject(BTLoadPECFile);
			AllRedC.AddObject(BTLoadCollectionItemFromFileBuff);
			AllRedC.AddObject(BTDeleteCollectionItem);
			AllRedC.AddObject(BTReadControllerPECTable);
			AllRedC.AddObject(TBFileBuffStatus);
			AllRedC.AddObject(TBControllerBuffStatus);
			AllRedC.AddObject(TBHowManyCollections);
			AllRedC.AddObject(BTCollectFromControllerBuff);
			AllRedC.AddObject(BTSaveCollectionItem);
			AllRedC.AddObject(BTSaveAverage2File);
			AllRedC.AddObject(SampleLines);
			AllRedC.AddObject(BTHelp);
			AllRedC.AddObject(BTLoadPemPro);
			AllRedC.AddObject(CBUseAutoSync);
			AllRedC.AddObject(this);
		}
		/// <summary>
		/// Raises blue by 50 and caps it at 255, with alpha always 255. For example, (100,100,230)
		/// becomes (100,100,255).
		/// </summary>
		private Color BrighterBlue(Color c)
		{
			int red=c.R;
			int green=c.G;
			int blue=c.B;
			blue+=50;
			if(blue>255)
				blue=255;
			return Color.FromArgb(red,green,blue);
		}
		/// <summary>
		/// Same as BrighterBlue, but for the green channel.
		/// </summary>
		private Color BrighterGreen(Color c)
		{
			int red=c.R;
			int green=c.G;
			int blue=c.B;
			green+=50;
			if(green>255)
				green=255;
			return Color.FromArgb(red,green,blue);
		}
		private TelControlns.TelControl TelCon=null;

		/// <summary>
		/// Color for labels and the selected-item pen: black, or white in all-red mode.
		/// </summary>
		private Color MyBlack;
		/// <summary>
		/// The all-red state last applied by PECTimer, so the controls are recolored only when
		/// TelCon.AllRed changes.
		/// </summary>
		private bool MyAllRed;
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
		private ColorSelection cs = null;
		private MyUtils.AllRedStuff AllRedC = new MyUtils.AllRedStuff();

		private Pen CollectionPen=new Pen(Color.Magenta,3.0F);
		private Pen AveragedPen=new Pen(Color.DarkBlue,3.0F);
		private Pen ControllerPen=new Pen(Color.DarkCyan,3.0F);
		private Pen FilePen=new Pen(Color.Red,3.0F);
		private Pen WormPen=new Pen(Color.DarkRed,1.0F);
		private Pen BGPen=new Pen(Color.LightGray,1.0F);
		private Pen SelectedPen;

		/// <summary>
		/// Guard against a second command starting while a handler is still waiting on the
		/// controller or a dialog.
		/// </summary>
		private bool DoingCommand;
		private bool FileBuffLoaded=false;
		/// <summary>
		/// Stop the same file buffer or controller buffer from being added to the collective twice.
		/// A fresh file load or controller read clears them.
		/// </summary>
		private bool LoadedFileBuff2Collection=false;
		private bool LoadedControllerBuff2Collection=false;
		private bool AvgBuffLoaded=false;
		private int PCnt;

		/// <summary>
		/// The scScpTemp value at the last PECTimer call. The graph is repainted only when it
		/// changes.
		/// </summary>
		private double LastAngle;
		/// <summary>
		/// True after the user picks a scale in the combo. It stops ScaleYData from changing the
		/// scale, until a checkbox, a load or a selection change clears it again.
		/// </summary>
		private bool ManualRange=false;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PECGraph));
			this.PBPecGraph = new System.Windows.Forms.PictureBox();
			this.TBPECStatus = new System.Windows.Forms.TextBox();
			this.BTStopPEC = new System.Windows.Forms.Button();
			this.ArmPECManualPlay = new System.Windows.Forms.Button();
			this.BTSendPECTable = new System.Windows.Forms.Button();
			this.BTCollectFromControllerBuff = new System.Windows.Forms.Button();
			this.BTSavePEC2Flash = new System.Windows.Forms.Button();
			this.BTClearTable = new System.Windows.Forms.Button();
			this.BTArmPECManRec = new System.Windows.Forms.Button();
			this.BTDismiss = new System.Windows.Forms.Button();
			this.BTSaveCollection = new System.Windows.Forms.Button();
			this.BTLoadPECCollection = new System.Windows.Forms.Button();
			this.BTReadNSave = new System.Windows.Forms.Button();
			this.BTSendAverage = new System.Windows.Forms.Button();
			this.BTClearCollection = new System.Windows.Forms.Button();
			this.CBGraphScale = new System.Windows.Forms.ComboBox();
			this.CBShowAverage = new System.Windows.Forms.CheckBox();
			this.CBShowLatestRead = new System.Windows.Forms.CheckBox();
			this.CBShowFile = new System.Windows.Forms.CheckBox();
			this.CBShowCollection = new System.Windows.Forms.CheckBox();
			this.BTLoadPECFile = new System.Windows.Forms.Button();
			this.BTReadControllerPECTable = new System.Windows.Forms.Button();
			this.BTLoadCollectionItemFromFileBuff = new System.Windows.Forms.Button();
			this.TBFileBuffStatus = new System.Windows.Forms.TextBox();
			this.TBControllerBuffStatus = new System.Windows.Forms.TextBox();
			this.BTDeleteCollectionItem = new System.Windows.Forms.Button();
			this.CBShow5Collections = new System.Windows.Forms.CheckBox();
			this.udSetpoint1 = new System.Windows.Forms.NumericUpDown();
			this.TBHowManyCollections = new System.Windows.Forms.TextBox();
			this.BTSaveCollectionItem = new System.Windows.Forms.Button();
			this.BTSaveAverage2File = new System.Windows.Forms.Button();
			this.SampleLines = new System.Windows.Forms.PictureBox();
			this.BTHelp = new System.Windows.Forms.Button();
			this.CBUseAutoSync = new System.Windows.Forms.CheckBox();
			this.BTSetColors = new System.Windows.Forms.Button();
			this.BTAutoSync = new System.Windows.Forms.Button();
			this.BTLoadPemPro = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.PBPecGraph)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udSetpoint1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SampleLines)).BeginInit();
			this.SuspendLayout();
			// 
			// PBPecGraph
			// 
			this.PBPecGraph.Location = new System.Drawing.Point(2, 2);
			this.PBPecGraph.Name = "PBPecGraph";
			this.PBPecGraph.Size = new System.Drawing.Size(822, 263);
			this.PBPecGraph.TabIndex = 0;
			this.PBPecGraph.TabStop = false;
			this.PBPecGraph.Paint += new System.Windows.Forms.PaintEventHandler(this.PBPecGraph_Paint);
			this.PBPecGraph.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PBPecGraph_MouseMove);
			// 
			// TBPECStatus
			// 
			this.TBPECStatus.Location = new System.Drawing.Point(5, 270);
			this.TBPECStatus.Name = "TBPECStatus";
			this.TBPECStatus.Size = new System.Drawing.Size(230, 20);
			this.TBPECStatus.TabIndex = 21;
			this.TBPECStatus.Text = "PECStatus";
			// 
			// BTStopPEC
			// 
			this.BTStopPEC.Location = new System.Drawing.Point(3, 487);
			this.BTStopPEC.Name = "BTStopPEC";
			this.BTStopPEC.Size = new System.Drawing.Size(232, 23);
			this.BTStopPEC.TabIndex = 20;
			this.BTStopPEC.Text = "Stop PEC Record or Playback";
			this.BTStopPEC.Click += new System.EventHandler(this.BTStopPEC_Click);
			// 
			// ArmPECManualPlay
			// 
			this.ArmPECManualPlay.Location = new System.Drawing.Point(3, 366);
			this.ArmPECManualPlay.Name = "ArmPECManualPlay";
			this.ArmPECManualPlay.Size = new System.Drawing.Size(232, 22);
			this.ArmPECManualPlay.TabIndex = 18;
			this.ArmPECManualPlay.Text = "Arm PEC Playback";
			this.ArmPECManualPlay.Click += new System.EventHandler(this.ArmPECManualPlay_Click);
			// 
			// BTSendPECTable
			// 
			this.BTSendPECTable.Location = new System.Drawing.Point(3, 414);
			this.BTSendPECTable.Name = "BTSendPECTable";
			this.BTSendPECTable.Size = new System.Drawing.Size(232, 23);
			this.BTSendPECTable.TabIndex = 17;
			this.BTSendPECTable.Text = "Send PEC Table From File Buff to Controller";
			this.BTSendPECTable.Click += new System.EventHandler(this.BTSendPECTable_Click);
			// 
			// BTCollectFromControllerBuff
			// 
			this.BTCollectFromControllerBuff.Location = new System.Drawing.Point(240, 317);
			this.BTCollectFromControllerBuff.Name = "BTCollectFromControllerBuff";
			this.BTCollectFromControllerBuff.Size = new System.Drawing.Size(222, 23);
			this.BTCollectFromControllerBuff.TabIndex = 15;
			this.BTCollectFromControllerBuff.Text = "Load Collective Item from Controller Buffer";
			this.BTCollectFromControllerBuff.Click += new System.EventHandler(this.BTCollectFromControllerBuff_Click);
			// 
			// BTSavePEC2Flash
			// 
			this.BTSavePEC2Flash.Location = new System.Drawing.Point(3, 463);
			this.BTSavePEC2Flash.Name = "BTSavePEC2Flash";
			this.BTSavePEC2Flash.Size = new System.Drawing.Size(232, 22);
			this.BTSavePEC2Flash.TabIndex = 14;
			this.BTSavePEC2Flash.Text = "Save Table in Controller RAM to Flash";
			this.BTSavePEC2Flash.Click += new System.EventHandler(this.BTSavePEC2Flash_Click);
			// 
			// BTClearTable
			// 
			this.BTClearTable.Location = new System.Drawing.Point(3, 317);
			this.BTClearTable.Name = "BTClearTable";
			this.BTClearTable.Size = new System.Drawing.Size(232, 23);
			this.BTClearTable.TabIndex = 13;
			this.BTClearTable.Text = "Clear PEC Table in Controller";
			this.BTClearTable.Click += new System.EventHandler(this.BTClearTable_Click);
			// 
			// BTArmPECManRec
			// 
			this.BTArmPECManRec.Location = new System.Drawing.Point(3, 341);
			this.BTArmPECManRec.Name = "BTArmPECManRec";
			this.BTArmPECManRec.Size = new System.Drawing.Size(232, 23);
			this.BTArmPECManRec.TabIndex = 11;
			this.BTArmPECManRec.Text = "Arm PEC Record";
			this.BTArmPECManRec.Click += new System.EventHandler(this.BTArmPECManRec_Click);
			// 
			// BTDismiss
			// 
			this.BTDismiss.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTDismiss.Location = new System.Drawing.Point(240, 494);
			this.BTDismiss.Name = "BTDismiss";
			this.BTDismiss.Size = new System.Drawing.Size(93, 40);
			this.BTDismiss.TabIndex = 22;
			this.BTDismiss.Text = "Dismiss Window";
			this.BTDismiss.Click += new System.EventHandler(this.BTDismiss_Click);
			// 
			// BTSaveCollection
			// 
			this.BTSaveCollection.Location = new System.Drawing.Point(240, 390);
			this.BTSaveCollection.Name = "BTSaveCollection";
			this.BTSaveCollection.Size = new System.Drawing.Size(222, 23);
			this.BTSaveCollection.TabIndex = 23;
			this.BTSaveCollection.Text = "Save PEC Collective";
			this.BTSaveCollection.Click += new System.EventHandler(this.BTSaveCollection_Click);
			// 
			// BTLoadPECCollection
			// 
			this.BTLoadPECCollection.Location = new System.Drawing.Point(240, 366);
			this.BTLoadPECCollection.Name = "BTLoadPECCollection";
			this.BTLoadPECCollection.Size = new System.Drawing.Size(222, 22);
			this.BTLoadPECCollection.TabIndex = 24;
			this.BTLoadPECCollection.Text = "Load PEC Collective";
			this.BTLoadPECCollection.Click += new System.EventHandler(this.BTLoadPECCollection_Click);
			// 
			// BTReadNSave
			// 
			this.BTReadNSave.Location = new System.Drawing.Point(467, 470);
			this.BTReadNSave.Name = "BTReadNSave";
			this.BTReadNSave.Size = new System.Drawing.Size(220, 22);
			this.BTReadNSave.TabIndex = 25;
			this.BTReadNSave.Text = "Save Controller Buffer to File";
			this.BTReadNSave.Click += new System.EventHandler(this.BTReadNSave_Click);
			// 
			// BTSendAverage
			// 
			this.BTSendAverage.Location = new System.Drawing.Point(3, 439);
			this.BTSendAverage.Name = "BTSendAverage";
			this.BTSendAverage.Size = new System.Drawing.Size(232, 22);
			this.BTSendAverage.TabIndex = 26;
			this.BTSendAverage.Text = "Send Averaged Table Buff to Controller";
			this.BTSendAverage.Click += new System.EventHandler(this.BTSendAverage_Click);
			// 
			// BTClearCollection
			// 
			this.BTClearCollection.Location = new System.Drawing.Point(240, 293);
			this.BTClearCollection.Name = "BTClearCollection";
			this.BTClearCollection.Size = new System.Drawing.Size(222, 22);
			this.BTClearCollection.TabIndex = 27;
			this.BTClearCollection.Text = "Clear Collective";
			this.BTClearCollection.Click += new System.EventHandler(this.BTClearCollection_Click);
			// 
			// CBGraphScale
			// 
			this.CBGraphScale.Items.AddRange(new object[] {
															  "10 Arc Seconds",
															  "20 Arc Seconds",
															  "50 Arc Seconds",
															  "100 Arc Seconds"});
			this.CBGraphScale.Location = new System.Drawing.Point(562, 269);
			this.CBGraphScale.Name = "CBGraphScale";
			this.CBGraphScale.Size = new System.Drawing.Size(123, 21);
			this.CBGraphScale.TabIndex = 28;
			this.CBGraphScale.Text = "GraphScale (Arc Secs)";
			this.CBGraphScale.SelectedIndexChanged += new System.EventHandler(this.CBGraphScale_SelectedIndexChanged);
			// 
			// CBShowAverage
			// 
			this.CBShowAverage.Checked = true;
			this.CBShowAverage.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CBShowAverage.Location = new System.Drawing.Point(592, 347);
			this.CBShowAverage.Name = "CBShowAverage";
			this.CBShowAverage.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBShowAverage.Size = new System.Drawing.Size(93, 20);
			this.CBShowAverage.TabIndex = 29;
			this.CBShowAverage.Text = "Show Average";
			this.CBShowAverage.CheckedChanged += new System.EventHandler(this.CBShowAverage_CheckedChanged);
			// 
			// CBShowLatestRead
			// 
			this.CBShowLatestRead.Checked = true;
			this.CBShowLatestRead.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CBShowLatestRead.Location = new System.Drawing.Point(523, 373);
			this.CBShowLatestRead.Name = "CBShowLatestRead";
			this.CBShowLatestRead.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBShowLatestRead.Size = new System.Drawing.Size(162, 20);
			this.CBShowLatestRead.TabIndex = 30;
			this.CBShowLatestRead.Text = "Show Latest From Controller";
			this.CBShowLatestRead.CheckedChanged += new System.EventHandler(this.CBShowLatestRead_CheckedChanged);
			// 
			// CBShowFile
			// 
			this.CBShowFile.Checked = true;
			this.CBShowFile.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CBShowFile.Location = new System.Drawing.Point(555, 399);
			this.CBShowFile.Name = "CBShowFile";
			this.CBShowFile.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBShowFile.Size = new System.Drawing.Size(130, 20);
			this.CBShowFile.TabIndex = 31;
			this.CBShowFile.Text = "Show PEC File Buffer";
			this.CBShowFile.CheckedChanged += new System.EventHandler(this.CBShowFile_CheckedChanged);
			// 
			// CBShowCollection
			// 
			this.CBShowCollection.Checked = true;
			this.CBShowCollection.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CBShowCollection.Location = new System.Drawing.Point(520, 321);
			this.CBShowCollection.Name = "CBShowCollection";
			this.CBShowCollection.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBShowCollection.Size = new System.Drawing.Size(165, 20);
			this.CBShowCollection.TabIndex = 32;
			this.CBShowCollection.Text = "Show Current Collective Item";
			this.CBShowCollection.CheckedChanged += new System.EventHandler(this.CBShowCollection_CheckedChanged);
			// 
			// BTLoadPECFile
			// 
			this.BTLoadPECFile.Location = new System.Drawing.Point(467, 423);
			this.BTLoadPECFile.Name = "BTLoadPECFile";
			this.BTLoadPECFile.Size = new System.Drawing.Size(220, 22);
			this.BTLoadPECFile.TabIndex = 33;
			this.BTLoadPECFile.Text = "Load File Buffer from PEC File";
			this.BTLoadPECFile.Click += new System.EventHandler(this.BTLoadPECFile_Click);
			// 
			// BTReadControllerPECTable
			// 
			this.BTReadControllerPECTable.Location = new System.Drawing.Point(3, 390);
			this.BTReadControllerPECTable.Name = "BTReadControllerPECTable";
			this.BTReadControllerPECTable.Size = new System.Drawing.Size(232, 23);
			this.BTReadControllerPECTable.TabIndex = 34;
			this.BTReadControllerPECTable.Text = "Read Cntrler PEC Table into Cntrler Buffer";
			this.BTReadControllerPECTable.Click += new System.EventHandler(this.BTReadControllerPECTable_Click);
			// 
			// BTLoadCollectionItemFromFileBuff
			// 
			this.BTLoadCollectionItemFromFileBuff.Location = new System.Drawing.Point(240, 341);
			this.BTLoadCollectionItemFromFileBuff.Name = "BTLoadCollectionItemFromFileBuff";
			this.BTLoadCollectionItemFromFileBuff.Size = new System.Drawing.Size(222, 23);
			this.BTLoadCollectionItemFromFileBuff.TabIndex = 35;
			this.BTLoadCollectionItemFromFileBuff.Text = "Load Collective Item from File Buffer";
			this.BTLoadCollectionItemFromFileBuff.Click += new System.EventHandler(this.BTLoadCollectionItemFromFileBuff_Click);
			// 
			// TBFileBuffStatus
			// 
			this.TBFileBuffStatus.Location = new System.Drawing.Point(240, 270);
			this.TBFileBuffStatus.Name = "TBFileBuffStatus";
			this.TBFileBuffStatus.Size = new System.Drawing.Size(175, 20);
			this.TBFileBuffStatus.TabIndex = 36;
			this.TBFileBuffStatus.Text = "File Buffer: Empty";
			// 
			// TBControllerBuffStatus
			// 
			this.TBControllerBuffStatus.Location = new System.Drawing.Point(418, 270);
			this.TBControllerBuffStatus.Name = "TBControllerBuffStatus";
			this.TBControllerBuffStatus.Size = new System.Drawing.Size(137, 20);
			this.TBControllerBuffStatus.TabIndex = 37;
			this.TBControllerBuffStatus.Text = "Cntrlr Buff Status: Empty";
			// 
			// BTDeleteCollectionItem
			// 
			this.BTDeleteCollectionItem.Location = new System.Drawing.Point(240, 442);
			this.BTDeleteCollectionItem.Name = "BTDeleteCollectionItem";
			this.BTDeleteCollectionItem.Size = new System.Drawing.Size(130, 23);
			this.BTDeleteCollectionItem.TabIndex = 42;
			this.BTDeleteCollectionItem.Text = "Delete Collective Item";
			this.BTDeleteCollectionItem.Click += new System.EventHandler(this.BTDeleteCollectionItem_Click);
			// 
			// CBShow5Collections
			// 
			this.CBShow5Collections.Location = new System.Drawing.Point(543, 295);
			this.CBShow5Collections.Name = "CBShow5Collections";
			this.CBShow5Collections.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBShow5Collections.Size = new System.Drawing.Size(142, 20);
			this.CBShow5Collections.TabIndex = 43;
			this.CBShow5Collections.Text = "Show 5 Collective Items";
			this.CBShow5Collections.CheckedChanged += new System.EventHandler(this.CBShow5Collections_CheckedChanged);
			// 
			// udSetpoint1
			// 
			this.udSetpoint1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.udSetpoint1.Location = new System.Drawing.Point(373, 442);
			this.udSetpoint1.Maximum = new System.Decimal(new int[] {
																		32,
																		0,
																		0,
																		0});
			this.udSetpoint1.Name = "udSetpoint1";
			this.udSetpoint1.Size = new System.Drawing.Size(40, 23);
			this.udSetpoint1.TabIndex = 57;
			this.udSetpoint1.Value = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.udSetpoint1.ValueChanged += new System.EventHandler(this.udSetpoint1_ValueChanged);
			// 
			// TBHowManyCollections
			// 
			this.TBHowManyCollections.Location = new System.Drawing.Point(240, 421);
			this.TBHowManyCollections.Name = "TBHowManyCollections";
			this.TBHowManyCollections.Size = new System.Drawing.Size(130, 20);
			this.TBHowManyCollections.TabIndex = 58;
			this.TBHowManyCollections.Text = "How Many in Collective";
			// 
			// BTSaveCollectionItem
			// 
			this.BTSaveCollectionItem.Location = new System.Drawing.Point(240, 466);
			this.BTSaveCollectionItem.Name = "BTSaveCollectionItem";
			this.BTSaveCollectionItem.Size = new System.Drawing.Size(155, 23);
			this.BTSaveCollectionItem.TabIndex = 59;
			this.BTSaveCollectionItem.Text = "Save Collective Item to File";
			this.BTSaveCollectionItem.Click += new System.EventHandler(this.BTSaveCollectionItem_Click);
			// 
			// BTSaveAverage2File
			// 
			this.BTSaveAverage2File.Location = new System.Drawing.Point(467, 447);
			this.BTSaveAverage2File.Name = "BTSaveAverage2File";
			this.BTSaveAverage2File.Size = new System.Drawing.Size(220, 23);
			this.BTSaveAverage2File.TabIndex = 60;
			this.BTSaveAverage2File.Text = "Save Average Buffer to File";
			this.BTSaveAverage2File.Click += new System.EventHandler(this.BTSaveAverage2File_Click);
			// 
			// SampleLines
			// 
			this.SampleLines.Location = new System.Drawing.Point(467, 295);
			this.SampleLines.Name = "SampleLines";
			this.SampleLines.Size = new System.Drawing.Size(138, 124);
			this.SampleLines.TabIndex = 61;
			this.SampleLines.TabStop = false;
			this.SampleLines.Paint += new System.Windows.Forms.PaintEventHandler(this.SampleLines_Paint);
			// 
			// BTHelp
			// 
			this.BTHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BTHelp.Location = new System.Drawing.Point(343, 494);
			this.BTHelp.Name = "BTHelp";
			this.BTHelp.Size = new System.Drawing.Size(107, 40);
			this.BTHelp.TabIndex = 62;
			this.BTHelp.Text = "What the heck is all this?";
			this.BTHelp.Click += new System.EventHandler(this.BTHelp_Click);
			// 
			// CBUseAutoSync
			// 
			this.CBUseAutoSync.Location = new System.Drawing.Point(3, 293);
			this.CBUseAutoSync.Name = "CBUseAutoSync";
			this.CBUseAutoSync.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.CBUseAutoSync.Size = new System.Drawing.Size(232, 21);
			this.CBUseAutoSync.TabIndex = 63;
			this.CBUseAutoSync.Text = "Use Auto PEC Sync";
			this.CBUseAutoSync.CheckedChanged += new System.EventHandler(this.CBUseAutoSync_CheckedChanged);
			// 
			// BTSetColors
			// 
			this.BTSetColors.Location = new System.Drawing.Point(640, 517);
			this.BTSetColors.Name = "BTSetColors";
			this.BTSetColors.Size = new System.Drawing.Size(47, 20);
			this.BTSetColors.TabIndex = 64;
			this.BTSetColors.Text = "Colors";
			this.BTSetColors.Click += new System.EventHandler(this.BTSetColors_Click);
			// 
			// BTAutoSync
			// 
			this.BTAutoSync.Location = new System.Drawing.Point(18, 513);
			this.BTAutoSync.Name = "BTAutoSync";
			this.BTAutoSync.Size = new System.Drawing.Size(199, 21);
			this.BTAutoSync.TabIndex = 65;
			this.BTAutoSync.Text = "Auto Sync Sensor is ON";
			this.BTAutoSync.Click += new System.EventHandler(this.BTAutoSync_Click);
			// 
			// BTLoadPemPro
			// 
			this.BTLoadPemPro.Location = new System.Drawing.Point(467, 492);
			this.BTLoadPemPro.Name = "BTLoadPemPro";
			this.BTLoadPemPro.Size = new System.Drawing.Size(220, 23);
			this.BTLoadPemPro.TabIndex = 66;
			this.BTLoadPemPro.Text = "Load Pempro File";
			this.BTLoadPemPro.Click += new System.EventHandler(this.BTLoadPemPro_Click);
			// 
			// PECGraph
			// 
			this.ClientSize = new System.Drawing.Size(826, 618);
			this.Controls.Add(this.BTLoadPemPro);
			this.Controls.Add(this.BTAutoSync);
			this.Controls.Add(this.BTSetColors);
			this.Controls.Add(this.CBUseAutoSync);
			this.Controls.Add(this.BTHelp);
			this.Controls.Add(this.BTSaveAverage2File);
			this.Controls.Add(this.BTSaveCollectionItem);
			this.Controls.Add(this.TBHowManyCollections);
			this.Controls.Add(this.TBControllerBuffStatus);
			this.Controls.Add(this.TBFileBuffStatus);
			this.Controls.Add(this.CBShowCollection);
			this.Controls.Add(this.CBShowFile);
			this.Controls.Add(this.CBShowLatestRead);
			this.Controls.Add(this.CBShowAverage);
			this.Controls.Add(this.TBPECStatus);
			this.Controls.Add(this.udSetpoint1);
			this.Controls.Add(this.CBShow5Collections);
			this.Controls.Add(this.BTDeleteCollectionItem);
			this.Controls.Add(this.BTLoadCollectionItemFromFileBuff);
			this.Controls.Add(this.BTReadControllerPECTable);
			this.Controls.Add(this.BTLoadPECFile);
			this.Controls.Add(this.CBGraphScale);
			this.Controls.Add(this.BTClearCollection);
			this.Controls.Add(this.BTSendAverage);
			this.Controls.Add(this.BTReadNSave);
			this.Controls.Add(this.BTLoadPECCollection);
			this.Controls.Add(this.BTSaveCollection);
			this.Controls.Add(this.BTDismiss);
			this.Controls.Add(this.BTStopPEC);
			this.Controls.Add(this.ArmPECManualPlay);
			this.Controls.Add(this.BTSendPECTable);
			this.Controls.Add(this.BTCollectFromControllerBuff);
			this.Controls.Add(this.BTSavePEC2Flash);
			this.Controls.Add(this.BTClearTable);
			this.Controls.Add(this.BTArmPECManRec);
			this.Controls.Add(this.PBPecGraph);
			this.Controls.Add(this.SampleLines);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PECGraph";
			this.Text = "PECGraph";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PECGraph_Closing);
			((System.ComponentModel.ISupportInitialize)(this.PBPecGraph)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udSetpoint1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SampleLines)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Draws the legend: one line every 30 pixels starting at y=12, in the same top-to-bottom
		/// order as the checkboxes beside it. It then colors each checkbox's text to match its pen.
		/// </summary>
		private void SampleLines_Paint(object sender, PaintEventArgs e)
		{
			int yPos=12;
			e.Graphics.DrawLine(CollectionPen, 1, yPos, SampleLines.Width, yPos);
			yPos+=30;
			e.Graphics.DrawLine(SelectedPen, 1, yPos, SampleLines.Width, yPos);
			yPos+=30;
			e.Graphics.DrawLine(AveragedPen, 1, yPos, SampleLines.Width, yPos);
			yPos+=30;
			e.Graphics.DrawLine(ControllerPen, 1, yPos, SampleLines.Width, yPos);
			yPos+=30;
			e.Graphics.DrawLine(FilePen, 1, yPos, SampleLines.Width, yPos);
			yPos+=30;
			SetTextColorOfLines();
		}
		private void SetTextColorOfLines()
		{
			CBShow5Collections.ForeColor=CollectionPen.Color;
			CBShowCollection.ForeColor=SelectedPen.Color;
			CBShowAverage.ForeColor=AveragedPen.Color;
			CBShowLatestRead.ForeColor=ControllerPen.Color;
			CBShowFile.ForeColor=FilePen.Color;
		}
		/// <summary>
		/// Draws the graph. The border, the grid and each checked curve are drawn in a loop that
		/// repeats whenever ScaleYData changes the scale. Curves drawn earlier at the old scale
		/// would not fit the new labels, so a rescale blanks the plot and draws everything again.
		/// </summary>
		private void PBPecGraph_Paint(object sender, PaintEventArgs e)
		{
			//PEC display
			double h = PBPecGraph.ClientSize.Height;
			SetTextColorOfLines();
			Pen GridPen = new Pen(System.Drawing.Color.DarkGray, 3);
			Pen BorderPen = new Pen(System.Drawing.Color.DarkBlue, 1);
			BorderPen.Width=2;
			e.Graphics.DrawRectangle(BorderPen, 1, 1, 770, (int)(h-2)); 
			// Leaves room for the border. The curves then get h-4 as their drawable height.
			h-=4;
			Point[] p = new Point[256];
			bool Redo=false;
			do
			{
				if(Redo)
				{
					//clear the graph to blank.
					SolidBrush Brush = new System.Drawing.SolidBrush(System.Drawing.SystemColors.Control);
					// Blanks only the area inside the border before redrawing.
					e.Graphics.FillRectangle(Brush, 2, 2, 768, (int)(h+2));
				}


				GridPen.Width=1;
				Redo=false;
				//horizontal lines.
				int CurrY=(int)Math.Round((h/2)+2);
				e.Graphics.DrawLine(GridPen, 0, CurrY, 778, CurrY);
				CurrY=(int)Math.Round((h/4)+2);
				e.Graphics.DrawLine(GridPen, 0, CurrY, 778, CurrY);
				CurrY=(int)Math.Round((h/4)*3+2);
				e.Graphics.DrawLine(GridPen, 0, CurrY, 778, CurrY);
					
				//border.
				GridPen.Width=2;
				e.Graphics.DrawLine(GridPen, 770, 1, 778, 1);
				CurrY=(int)h+3;
				e.Graphics.DrawLine(GridPen, 770, CurrY, 778, CurrY);

				//ScaleYData can return true, and it means we need to redraw it, because the data was out of range, so we changed scale to fit it, and Redo=true
				//first, controller buffer.
				if(CBShowLatestRead.Checked)
				{
					// Curves are drawn in this order: controller, other collective items, selected
					// item, average, file. Later curves overdraw earlier ones where they cross.
					Redo=Redo|ScaleYData(TelCon.PEControllerTable.PTable, p, h-4);
					e.Graphics.DrawLines(ControllerPen, p);
				}
				// now, the 5 other collections if checked
				if(CBShow5Collections.Checked)
				{
					int i;
					// graph 5 collections if we can....
					int NumberToDisplay=0;
					int AddOneIfCurrentIsDisplayed;
					if(CBShowCollection.Checked)
						AddOneIfCurrentIsDisplayed=1;
					else
						AddOneIfCurrentIsDisplayed=0;
					// Draws up to ten collective items, capped by HowMany. They start after the
					// selected one when it has its own curve, and wrap past the end of the list.
					// For example, with HowMany=4, Selected=2 and the current item shown, it draws
					// items 3, 0, 1, 2. Item 2 is then overdrawn by SelectedPen.
					for(i=0;i<10;i++)
					{
						//is there another item to graph???
						if(!(i<TelCon.PTables.HowMany))
							break;
						// now graph it, selected+i if nothing wraps around the top...
						NumberToDisplay=TelCon.PTables.Selected+i+AddOneIfCurrentIsDisplayed;
						// One subtraction is always enough, because Selected+i+1 is never more
						// than 2*HowMany-1.
						if(!(NumberToDisplay<TelCon.PTables.HowMany))
						{
							NumberToDisplay=NumberToDisplay-TelCon.PTables.HowMany;
						}

						Redo=Redo|ScaleYData(TelCon.PTables.ReturnTable(NumberToDisplay), p, h-4);
						e.Graphics.DrawLines(CollectionPen, p);
					}
				}
				// now the currently selected collection if checked
				if(CBShowCollection.Checked)
				{
					Redo=Redo|ScaleYData(TelCon.PTables.ReturnTable(TelCon.PTables.Selected), p, h-4);
					e.Graphics.DrawLines(SelectedPen, p);
				}
				//the averaged data.
				if(CBShowAverage.Checked)
				{
					Redo=Redo|ScaleYData(TelCon.PEAverageTable.PTable, p, h-4);
					e.Graphics.DrawLines(AveragedPen, p);
				}
				//file data
				if (CBShowFile.Checked)
				{
					Redo=Redo|ScaleYData(TelCon.PEFileTable.PTable, p, h-4);
					e.Graphics.DrawLines(FilePen, p);
				}
				// if manual range, need to ignore redo, to prevent infinite loop...
				if(ManualRange)
					Redo=false;
			}while(Redo);
			
			// labels
			Font MF = new Font("Arial", 10);
			SolidBrush Bru = new SolidBrush(MyBlack);
			// Labels show the current scale in arc seconds. For a scale of 50 they read +50, +25,
			// 0, -25 and -50 from top to bottom.
			string s1 = "+"+TelCon.PECScale.ToString();
			string s2 = "+"+((double)TelCon.PECScale/2).ToString();
			string s3 = "-"+((double)TelCon.PECScale/2).ToString();
			string s4 = "-"+TelCon.PECScale.ToString();
			e.Graphics.DrawString(s1, MF, Bru, 780, 0);
			e.Graphics.DrawString(s2, MF, Bru, 780, (float)(h/4)-7);
			e.Graphics.DrawString("0", MF, Bru, 780, (float)(h/2)-7);
			e.Graphics.DrawString(s3, MF, Bru, 780, (float)(h/4)*3-7);
			e.Graphics.DrawString(s4, MF, Bru, 780, (float)(h-11));
			float Middle=(float)(h / 2.0)-4;	// middle top of graph.
			// The vertical marker uses the same 3-pixel step per table index as the curves.
			float xPos= (float)TelCon.scScpTemp*3;
			e.Graphics.DrawLine(WormPen, xPos, 5, xPos, (float)h-5);
		}

		/// <summary>
		/// Builds the 256 plot points for one table. Each point's Y is the running sum of entries
		/// up to it, changed from motor ticks to arc seconds through AzMotorTicksPerRev, so the
		/// curve shows accumulated error and not single entries. It returns true if it had to widen
		/// the scale. Paint then redraws every curve.
		/// </summary>
		private bool ScaleYData(double[] arr, Point[] p, double h)
		{
			bool ReScale=false;
			double Sum=0;
			bool OldManualRange=ManualRange;
			for(int i=0; i<256; i++)
			{
				// y should ideally be 512 large, so we can use 512 of the 770
				// valid pixels for X.  this is 1.5 arc minute per pixel.
				p[i].X=i*3+3;
				Sum+=arr[i];
				double Temp = Sum / TelCon.AzMotorTicksPerRev * 360 * 60 * 60;
				// Out of range but under 100 arc seconds: the scale steps up to the smallest one
				// that fits, and the scan restarts at index 0 (i=-1 with Sum reset). For example,
				// with 1,296,000 ticks per revolution, one tick is one arc second. A running sum
				// of 15 at scale 10 moves the scale to 20 and starts over. The scale only grows
				// here, and 100 or more is left to clamping.
				if(Temp>TelCon.PECScale && Temp<100 && !OldManualRange)
				{
					ReScale=true;
					if(Temp>50)
					{
						TelCon.PECScale=100;
						// The combo is not focused while this runs, so the SelectedIndexChanged
						// handler does not set ManualRange.
						CBGraphScale.SelectedIndex=3;
					}
					else if(Temp>20)
					{
						TelCon.PECScale=50;
						CBGraphScale.SelectedIndex=2;
					}
					else if(Temp>10)
					{
						TelCon.PECScale=20;
						CBGraphScale.SelectedIndex=1;
					}
					i=-1;
					Sum=0;
				}
				else if(Temp<-TelCon.PECScale && Temp>-100 && !OldManualRange)
				{
					ReScale=true;
					if(Temp<-50)
					{
						TelCon.PECScale=100;
						CBGraphScale.SelectedIndex=3;
					}
					else if(Temp<-20)
					{
						TelCon.PECScale=50;
						CBGraphScale.SelectedIndex=2;
					}
					else if(Temp<-10)
					{
						TelCon.PECScale=20;
						CBGraphScale.SelectedIndex=1;
					}
					i=-1;
					Sum=0;
				}
				else
				{
					// Maps +scale to the top and -scale to the bottom. For an h of 255 and Temp=0:
					// -0+127.5+2=129.5, which rounds to 130, plus 2 gives 132. Values past the
					// scale are clamped to the border.
					double y= -Temp / TelCon.PECScale * (h/2) + h / 2 +2;
					y=Math.Round(y);
					y+=2;			// account for 1 wide border around graph, and 1 high border around graph....
					if(y>h+2)
						y=h+2;
					if(y<2)
						y=2;
					p[i].Y=(int)y; 
				}
				
			}
			return ReScale;
		}
		/// <summary>
		/// Passes a command to TelCon through scASCOMString, then polls scASCOMReturnString for up
		/// to 1500 ms while blocking the UI thread. The reply is cleared after reading, so the next
		/// command waits for its own reply. The timeout text starts with 'T', which matches none of
		/// the echo letters the callers check.
		/// </summary>
		private string SendString(string Command)
		{
			TelCon.scASCOMString=Command;
			long Start = System.Environment.TickCount;
            do
			{
				if(Environment.TickCount > (Start+1500))
				{
					return "Timeout...";
				}
			} while (TelCon.scASCOMReturnString.Length < 1);

			string ReturnValue;
			ReturnValue = TelCon.scASCOMReturnString;
			TelCon.scASCOMReturnString = "";
			return ReturnValue;
		}
		private void BTClearTable_Click(object sender, EventArgs e)
		{
			if(DoingCommand)
				return;
			string Return;
			Return = SendString("YXM\r"); //clear
			// A reply whose first character echoes the command letter ('M' here) counts as
			// success. The same check is used for every command below.
			if(Return[0]=='M')
				MyUtils.MyUtil.MessageBoxShow("Success, PEC table erased!", "PEC Success Message!", 8);
			else
				MyUtils.MyUtil.MessageBoxShow("Couldn't Clear PEC Table!", "PEC Comm Error!", 8);
			DoingCommand=false;
		}
		private void BTArmPECManRec_Click(object sender, EventArgs e)
		{
			if(DoingCommand)
				return;
			DoingCommand=true;

			// With auto sync checked, the auto record command is sent and expects an 'L' echo;
			// otherwise the manual one is sent and expects an 'I' echo. On success the matching
			// Armed flag in TelCon is set, and PECTimer shows it until recording starts.
			if(CBUseAutoSync.Checked)
			{
				string Return;
				Return = SendString("YXL\r");	//arm auto record
				if(Return[0]=='L')
					MyUtils.MyUtil.MessageBoxShow("PEC Automatic Record is now Armed!", "PEC Success Message!", 8);
				else
				{
					MyUtils.MyUtil.MessageBoxShow("Couldn't Arm Auto PEC Record Sync!", "PEC Comm Error!", 8);
					DoingCommand=false;
					return;
				}
				TelCon.AutoPECRecordArmed = true;
			}
			else
			{
				string Return;
				Return = SendString("YXI\r");	//arm manual record
				if(Return[0]=='I')
					MyUtils.MyUtil.MessageBoxShow("PEC Manual Record is now Armed! Press Top Left button on handpad when worm is aligned....", "PEC Success Message!", 8);
				else
				{
					MyUtils.MyUtil.MessageBoxShow("Couldn't Arm Manual PEC Record Sync!", "PEC Comm Error!", 8);
					DoingCommand=false;
					return;
				}
				TelCon.ManualPECRecordArmed = true;
			}
			DoingCommand=false;
		}
		/// <summary>
		/// Adds the controller buffer to the collective once per read, refusing an all-zero buffer.
		/// It then recomputes the average and lets the graph rescale itself.
		/// </summary>
		private void BTCollectFromControllerBuff_Click(object sender, EventArgs e)
		{
			//add to the collection....
			if(DoingCommand)
				return;
			DoingCommand=true;
			// check for empty controller buffer...
			bool Empty=true;
			for(int i=0;i<256;i++)
			{
				if(TelCon.PEControllerTable.PTable[i]!=0)
					Empty=false;
			}
			if(Empty)
			{
				MyUtils.MyUtil.MessageBoxShow("The Controller PEC Buffer is empty! ", "Can't Load Collective!", 8);
				DoingCommand=false;
				return;
			}
			if(LoadedControllerBuff2Collection)
			{
				MyUtils.MyUtil.MessageBoxShow("You already loaded this file to collective! ", "Can't Load Collective!", 8);
				DoingCommand=false;
				return;
			}
			LoadedControllerBuff2Collection=true;
			TelCon.PTables.AddTable(TelCon.PEControllerTable);
			AverageCollection();
			ManualRange = false;
			this.Refresh();
			DoingCommand=false;
		}
		private void BTSendPECTable_Click(object sender, EventArgs e)
		{
			if(DoingCommand)
				return;
			if(!FileBuffLoaded)
			{
				MyUtils.MyUtil.MessageBoxShow("File Buffer is Empty, please load a PEC file!","File Buff Empty Error", 8);
				return;
			}
			DoingCommand=true;
			TBControllerBuffStatus.Text="File Buff to Cntrl: Sending...";
			TBControllerBuffStatus.Refresh();
			// After a successful send, the table is read back into the controller buffer, so the
			// graph shows what the controller now holds.
			if(!TelCon.scSendPECTable(TelCon.PEFileTable.PTable))
			{
				TBControllerBuffStatus.Text="File Buff to Cntrl: Failed";
				TBControllerBuffStatus.Refresh();
				MyUtils.MyUtil.MessageBoxShow("Send File Failed!", "PEC Comm Error!", 8);
				DoingCommand=false;
				return;
			}
			ReadControllerPECTable();
			DoingCommand=false;
		}
		private void BTSavePEC2Flash_Click(object sender, EventArgs e)
		{
			if(DoingCommand)
				return;
			DoingCommand=true;
			string Return;
			Return = SendString("YXG\r");	// flash rom table
			if(Return[0]=='G')
				MyUtils.MyUtil.MessageBoxShow("Table in controller Ram has been saved to Controller Flash","PEC Table Saved:", 8);
			else
				MyUtils.MyUtil.MessageBoxShow("Couldn't Save Table to Flash!", "PEC Comm Error!", 8);
			DoingCommand=false;
		}
		private void ArmPECManualPlay_Click(object sender, EventArgs e)
		{
			if(DoingCommand)
				return;
			DoingCommand=true;

			if(CBUseAutoSync.Checked)
			{
				string Return;
				// Two commands are sent in one string. Only the reply's first character is checked
				// against 'J'.
				Return = SendString("XXJ1\rXXJ\r");	//enable pec sync
				if(Return[0]=='J')
					MyUtils.MyUtil.MessageBoxShow("PEC Automatic Playback is Armed! Playback will start when Worm Synch is detected....", "PEC Success Message!", 8);
				else
					MyUtils.MyUtil.MessageBoxShow("Couldn't Arm Auto Playback!", "PEC Comm Error!", 8);
			}
			else
			{
				string Return;
				Return = SendString("YXK\r");	//arm manual playback
				if(Return[0]=='K')
					MyUtils.MyUtil.MessageBoxShow("PEC ManualPlayback is Armed! Press Top Left Button on handpad when worm is aligned, or wait for segment 0", "PEC Success Message!", 8);
				else
					MyUtils.MyUtil.MessageBoxShow("Couldn't Arm Manual Playback!", "PEC Comm Error!", 8);
				// Set even when arming failed, so the status can read armed after an error
				// message.
				TelCon.ManualPECPlayArmed=true;
			}
			DoingCommand=false;
		}
		private void ArmPECAutoPlay_Click(object sender, System.EventArgs e)
		{
			if(DoingCommand)
				return;
			DoingCommand=true;
			DoingCommand=false;
		}
		private void BTStopPEC_Click(object sender, System.EventArgs e)
		{
			if(DoingCommand)
				return;
			DoingCommand=true;

			string Return;
			Return = SendString("XXJ0\rXXJ\r");	//disable pec sync tracking
			if(Return[0]=='J')
				MyUtils.MyUtil.MessageBoxShow("PEC ManualPlayback is Stopped! ", "PEC Success Message!", 8);
			else
				MyUtils.MyUtil.MessageBoxShow("Couldn't Stop PEC Playback!", "PEC Comm Error!", 8);
			DoingCommand=false;
			// All three armed flags are cleared even if the stop command got no 'J' reply.
			TelCon.ManualPECPlayArmed=TelCon.AutoPECRecordArmed=TelCon.ManualPECRecordArmed=false;
		}

		/// <summary>
		/// Does the periodic work of the window. It repaints the graph only when scScpTemp has
		/// moved, and shows the sensor state on the auto-sync button. It builds the status line
		/// with playing and recording taking priority over the armed states, and picks up all-red
		/// and color changes.
		/// </summary>
		internal void PECTimer()
		{
			if(LastAngle!=TelCon.scScpTemp)
			{
				PBPecGraph.Refresh();
			}

			if(TelCon.scYPECSync)
			{
				BTAutoSync.Text="PEC AutoSync Sensor: ON";
				BTAutoSync.BackColor=MyUtils.MyUtil.MakeBrighter(BTSetColors.BackColor);
			}
			else
			{
				BTAutoSync.BackColor=BTSetColors.BackColor;
				BTAutoSync.Text="PEC AutoSync Sensor: OFF";
			}
			//update status with current info...
			string Mess="";
			if(TelCon.scAzPECPlaying)
			{
				Mess+="PEC is Playing";
				// Once playing or recording has started, the record-armed flags are cleared, so
				// the status no longer reports armed.
				TelCon.AutoPECRecordArmed=TelCon.ManualPECRecordArmed=false;
			}
			else if(TelCon.scAzPECRecording)
			{
				Mess+="PEC is Recording";
				TelCon.AutoPECRecordArmed=TelCon.ManualPECRecordArmed=false;
			}
			else if(TelCon.ManualPECRecordArmed)
				Mess+="Armed for Record: Manual (or timed)";
			else if(TelCon.AutoPECRecordArmed)
				Mess+="Armed for Record: Auto Sync";
			else if(TelCon.ManualPECPlayArmed)
				Mess+="Armed for Play: Manual (or timed)";
			else
				Mess+="PEC is Idle";
			TBFileBuffStatus.Text=MyUtils.ToStrings.Rads2Degs(TelCon.CurRa, 0);
			TBPECStatus.Text=Mess+" "+TelCon.scScpTemp.ToString()+" "+TelCon.scScpVolts.ToString();
			TBHowManyCollections.Text="You have "+TelCon.PTables.HowMany.ToString()+" in Collective.";
			PCnt++;
			if(TelCon.scAzPECPlaying || TelCon.scAzPECRecording)
			{
				// pecSynched is only ever set here, never cleared.
				TelCon.pecSynched=true;
			}
			if(!(MyAllRed == TelCon.AllRed))
			{
				MyAllRed = TelCon.AllRed;
				if(TelCon.AllRed)
					AllRedC.MakeAllRed();
				else
					AllRedC.RestoreColors();
			}

			// cs.Changed is set by the color dialog. It is cleared before the colors are copied,
			// so each change is applied once.
			if(cs!=null)
			{
				if(cs.Changed)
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
			}
			LastAngle = TelCon.scScpTemp;
		}
		private void BTDismiss_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		private void BTSaveCollection_Click(object sender, System.EventArgs e)
		{
			string FileSpec;
			FileSpec=GetFileName(false, "Save Collective File", "pecc");
			if(FileSpec!=null)
			{
				TelCon.PTables.SaveTables(FileSpec);
			}
		}
		private void BTLoadPECCollection_Click(object sender, System.EventArgs e)
		{
			string FileSpec;
			FileSpec=GetFileName(true, "Load Collective File", "pecc");
			if(FileSpec!=null)
			{
				// The average is rebuilt from the loaded collective, and ManualRange is cleared so
				// the graph can pick a fitting scale.
				TelCon.PTables.LoadTables(FileSpec);
				AverageCollection();
				ManualRange = false;
				this.Refresh();
			}
		}

		private void BTReadNSave_Click(object sender, System.EventArgs e)
		{
			if(DoingCommand)
				return;
			DoingCommand=true;
			string FileSpec;
			// GetFileName returns null on cancel, and nothing is written then.
			FileSpec=GetFileName(false, "File to save Controller Buffer to:", "pec");
			if(FileSpec!=null)
			{
				StreamWriter SW;
				try
				{
					SW = File.CreateText(FileSpec);
				}
				catch (Exception)
				{
					SW = null;
				}
				if(SW==null)
				{
					MyUtils.MyUtil.MessageBoxShow("Can't open file for writing...","Can't Save Controller Buffer", 8);
					DoingCommand=false;
					return;
				}
				for(int i=0;i<256;i++)
				{
					// Writes 256 lines, one per entry, as "YXE,index,value". For example, entry 5
					// holding 12.5 is written as "YXE,5,12.5".
					SW.WriteLine("YXE,"+i.ToString()+","+TelCon.PEControllerTable.PTable[i].ToString());
				}
				SW.Close();
			}
			DoingCommand=false;
		}

		private void BTSendAverage_Click(object sender, System.EventArgs e)
		{
			if(DoingCommand)
				return;
			if(!(AvgBuffLoaded))
			{
				MyUtils.MyUtil.MessageBoxShow("Average Buffer is Empty, please load something in the collective first!","Average Buff Empty Error", 8);
			}
			else
			{

				DoingCommand=true;
				TBControllerBuffStatus.Text="Sending Table to Cntrl: Sending...";
				TBControllerBuffStatus.Refresh();
				if(!TelCon.scSendPECTable(TelCon.PEAverageTable.PTable))
				{
					TBControllerBuffStatus.Text="Sending Table to Cntrl: Failed...";
					TBControllerBuffStatus.Refresh();
					MyUtils.MyUtil.MessageBoxShow("Send File Failed!", "PEC Comm Error!", 8);
					DoingCommand=false;
					return;
				}
				ReadControllerPECTable();
			}
			DoingCommand=false;
		}

		private void BTClearCollection_Click(object sender, System.EventArgs e)
		{
			// The collective is cleared only after the user confirms. The selector then goes back
			// to item 1.
			if(MyUtils.MyUtil.YesNo("Are you sure you want to delete the Collective?", "Wanna Delete The Collective?", 0, TelCon.AllRed))
			{
				TelCon.PTables.ClearPECTables();
				udSetpoint1.Value=1;
				ManualRange = false;
				this.Refresh();
			}
		}

		private void CBGraphScale_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (CBGraphScale.SelectedIndex==0)
				TelCon.PECScale=10;
			else if (CBGraphScale.SelectedIndex==1)
				TelCon.PECScale=20;
			else if (CBGraphScale.SelectedIndex==2)
				TelCon.PECScale=50;
			else if (CBGraphScale.SelectedIndex==3)
				TelCon.PECScale=100;
			// Only a change the user makes in the combo counts as manual. Changes made by code
			// happen while the combo is unfocused, and those leave ManualRange alone.
			if(CBGraphScale.Focused)
				ManualRange=true;
			this.Refresh();
		}

		private void CBUseAutoSync_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the bit is stored here. The arm handlers read the checkbox itself when they
			// pick auto or manual commands.
			if (CBUseAutoSync.Checked)
				TelCon.PTables.WhichDisplayed|=32;
			else
				TelCon.PTables.WhichDisplayed&=~32;
		}

		private void CBShow5Collections_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each display checkbox sets or clears its own WhichDisplayed bit and clears
			// ManualRange, so the newly visible set of curves can rescale.
			if (CBShow5Collections.Checked)
				TelCon.PTables.WhichDisplayed|=16;
			else
				TelCon.PTables.WhichDisplayed&=~16;
			ManualRange = false;
			this.Refresh();
		}

		private void CBShowCollection_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CBShowCollection.Checked)
				TelCon.PTables.WhichDisplayed|=8;
			else
				TelCon.PTables.WhichDisplayed&=~8;
			ManualRange = false;
			this.Refresh();
		}

		private void CBShowAverage_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CBShowAverage.Checked)
				TelCon.PTables.WhichDisplayed|=4;
			else
				TelCon.PTables.WhichDisplayed&=~4;
			ManualRange = false;
			this.Refresh();
		}

		private void CBShowLatestRead_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CBShowLatestRead.Checked)
				TelCon.PTables.WhichDisplayed|=2;
			else
				TelCon.PTables.WhichDisplayed&=~2;
			ManualRange = false;
			this.Refresh();
		}

		private void CBShowFile_CheckedChanged(object sender, System.EventArgs e)
		{
			if (CBShowFile.Checked)
				TelCon.PTables.WhichDisplayed|=1;
			else
				TelCon.PTables.WhichDisplayed&=~1;
			ManualRange = false;
			this.Refresh();
		}

		private void BTLoadCollectionItemFromFileBuff_Click(object sender, System.EventArgs e)
		{
			//add to the collection....
			if(DoingCommand)
				return;
			DoingCommand=true;
			// check for empty file buffer...
			bool Empty=true;
			for(int i=0;i<256;i++)
			{
				if(TelCon.PEFileTable.PTable[i]!=0)
					Empty=false;
			}
			if(Empty)
			{
				// Same checks as the controller-buffer version, but run on the file buffer.
				MyUtils.MyUtil.MessageBoxShow("The Controller PEC Buffer is empty! ", "Can't Load Collective!", 8);
				DoingCommand=false;
				return;
			}
			if(LoadedFileBuff2Collection)
			{
				MyUtils.MyUtil.MessageBoxShow("You already loaded this file to collective! ", "Can't Load Collective!", 8);
				DoingCommand=false;
				return;
			}
			LoadedFileBuff2Collection=true;
			TelCon.PTables.AddTable(TelCon.PEFileTable);
			AverageCollection();
			ManualRange = false;
			this.Refresh();
			DoingCommand=false;
		}

		private void BTLoadPECFile_Click(object sender, System.EventArgs e)
		{
			string FileSpec;
			FileSpec=GetFileName(true, "File to load in the File Buffer:", "pec");
			if(FileSpec!=null)
			{
				// The file is read into the file buffer's own array, which replaces its contents.
				TelCon.PTables.LoadTable(FileSpec, TelCon.PEFileTable.PTable);
				ManualRange = false;
				this.Refresh();
				int LastSlash;
				// Trims the path to the file name, using the separator for the platform, for
				// display. A separator at index 0 or none at all leaves the full path.
				if(MyUtils.MyUtil.IsLinux)
					LastSlash=FileSpec.LastIndexOf("/");
				else
					LastSlash=FileSpec.LastIndexOf("\\");
				if(LastSlash>0)
					FileSpec=FileSpec.Substring(LastSlash+1);
				TBFileBuffStatus.Text="File Buf: "+FileSpec;
				FileBuffLoaded=true;
				// A newly loaded file may be added to the collective again.
				LoadedFileBuff2Collection=false;
			}
		}

		private void BTReadControllerPECTable_Click(object sender, System.EventArgs e)
		{
			if(DoingCommand)
				return;
			DoingCommand=true;
			ReadControllerPECTable();
			DoingCommand=false;
		}

		/// <summary>
		/// Shared by the Read button and both send handlers. A null result from scReceivePECTable
		/// leaves the old controller buffer as it was. On success, all 256 entries are copied and
		/// the buffer may be added to the collective once more.
		/// </summary>
		private void ReadControllerPECTable()
		{
			TBControllerBuffStatus.Text="Cntrl Buff: Loading...";
			TBControllerBuffStatus.Refresh();

			double[] Temp = TelCon.scReceivePECTable();
			if (Temp == null)
			{
				TBControllerBuffStatus.Text="Cntrl Buff: Load FAILED!";
				TBControllerBuffStatus.Refresh();
				MyUtils.MyUtil.MessageBoxShow("Couldn't Read the NEW PEC Table", "PEC Comm Error!", 8);
			}
			else
			{
				for (int i=0; i<256; i++)
				{
					TelCon.PEControllerTable.PTable[i] = Temp[i];
				}
				TBControllerBuffStatus.Text="Cntrl Buff Status: Loaded";
				LoadedControllerBuff2Collection=false;
			}
			ManualRange = false;
			this.Refresh();
		}

		private void BTSaveCollectionItem_Click(object sender, System.EventArgs e)
		{
			string FileSpec;
			FileSpec=GetFileName(false, "File to save a Collective Item to:", "pec");
			if(FileSpec!=null)
			{
				TelCon.PTables.SaveTable(FileSpec, TelCon.PTables.Selected);
			}
		}

		/// <summary>
		/// Uses an open dialog for loads and saves alike. With cfe false the user may type a name
		/// that does not exist yet. Title and extension build the filter, for example "Save
		/// Collective File(*.pecc)|*.pecc". It returns the path, or null if the dialog was not
		/// confirmed.
		/// </summary>
		private string GetFileName(bool cfe, string Title, string WildCard)
		{
			OpenFileDialog objFDlg;
			string FileSpec;

			objFDlg= new OpenFileDialog ();
			objFDlg.InitialDirectory = MyUtils.CNST.DataPath;
			objFDlg.Title=Title;
			objFDlg.Filter = Title+"(*."+WildCard+")|*."+WildCard;
			objFDlg.RestoreDirectory=true;
			objFDlg.CheckFileExists=cfe;
			if(objFDlg.ShowDialog(this)==DialogResult.OK)
			{
				FileSpec = objFDlg.FileName;
				return FileSpec;
			}
			return null;
		}

		private void BTDeleteCollectionItem_Click(object sender, System.EventArgs e)
		{
			if(MyUtils.MyUtil.YesNo("Are you sure you want to delete item "+(TelCon.PTables.Selected+1).ToString()+" ?", "Wanna Delete Collective item?", 0, TelCon.AllRed))
				TelCon.PTables.DeleteTable(TelCon.PTables.Selected);
			// The average is recomputed and the graph redrawn whether or not the item was deleted.
			AverageCollection();
			ManualRange = false;
			this.Refresh();
		}

		/// <summary>
		/// The selector counts from 1 and wraps. For example, with HowMany=3, moving to 0 jumps to
		/// 3 and moving to 4 jumps to 1. Each jump sets Value, which runs this handler again and
		/// reaches the last branch (Selected=2, then Selected=0). With an empty collective it stays
		/// at 1.
		/// </summary>
		private void udSetpoint1_ValueChanged(object sender, System.EventArgs e)
		{
			if (TelCon.PTables.HowMany==0)
				udSetpoint1.Value=1;
			else if (udSetpoint1.Value==0)
				udSetpoint1.Value=TelCon.PTables.HowMany;
			else if (udSetpoint1.Value > TelCon.PTables.HowMany && udSetpoint1.Value !=1)
				udSetpoint1.Value=1;
			else
			{
				TelCon.PTables.Selected=Convert.ToInt32(udSetpoint1.Value-1);
				ManualRange = false;
				this.Refresh();
			}
		}
	
		/// <summary>
		/// Copies the collective's average into PEAverageTable entry by entry. An all-zero result
		/// leaves AvgBuffLoaded false, and the Send Average button then refuses to send.
		/// </summary>
		private void AverageCollection()
		{
			TelControlns.PECTable Temp;
			Temp=TelCon.PTables.AverageTables();
			AvgBuffLoaded=false;
			for (int i=0;i<256;i++)
			{
				TelCon.PEAverageTable.PTable[i]=Temp.PTable[i];
				if(TelCon.PEAverageTable.PTable[i]!=0)
					AvgBuffLoaded=true;
			}
		}

		private void BTSaveAverage2File_Click(object sender, System.EventArgs e)
		{
			if(DoingCommand)
				return;
			DoingCommand=true;
			string FileSpec;
			FileSpec=GetFileName(false, "File to save Average Buffer to:", "pec");
			if(FileSpec!=null)
			{
				StreamWriter SW;
				try
				{
					SW = File.CreateText(FileSpec);
				}
				catch (Exception)
				{
					SW = null;
				}
				if(SW==null)
				{
					MyUtils.MyUtil.MessageBoxShow("Can't open file for writing...","Can't Save Controller Buffer", 8);
					DoingCommand=false;
					return;
				}
				for(int i=0;i<256;i++)
				{
					// Same line format as the controller buffer save.
					SW.WriteLine("YXE,"+i.ToString()+","+TelCon.PEAverageTable.PTable[i].ToString());
				}
				SW.Close();
			}
			DoingCommand=false;
		}

		private void BTHelp_Click(object sender, System.EventArgs e)
		{
			DisplayHelp H = new DisplayHelp(MyUtils.CNST.HelpFilePath+"HelpPEC.rtf", "CymeRa Telescope Driver PEC Help...", TelCon.AllRed);
			if(H.ValidFile)
				H.Show();
		}

		private void BTSetColors_Click(object sender, System.EventArgs e)
		{
			cs.Show();
		}

		private void BTLoadPemPro_Click(object sender, System.EventArgs e)
		{
			string FileSpec;
			FileSpec=GetFileName(true, "PemPro File to load in the File Buffer:", "ppc");
			if(FileSpec!=null)
			{
				// The PemPro file is read into the file buffer, with AzMotorTicksPerRev passed in
				// for the conversion, and is then handled like a loaded PEC file.
				TelCon.PTables.LoadPemProFile(FileSpec, TelCon.PEFileTable.PTable, TelCon.AzMotorTicksPerRev, true);
				ManualRange = false;
				this.Refresh();
				int LastSlash;
				if(MyUtils.MyUtil.IsLinux)
					LastSlash=FileSpec.LastIndexOf("/");
				else
					LastSlash=FileSpec.LastIndexOf("\\");
				if(LastSlash>0)
					FileSpec=FileSpec.Substring(LastSlash+1);
				TBFileBuffStatus.Text="File Buf: "+FileSpec;
				FileBuffLoaded=true;
				LoadedFileBuff2Collection=false;
			}
		}

		private void PECGraph_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Tells TelCon that this window is no longer open.
			TelCon.PECUp=false;
		}

		private void PBPecGraph_MouseMove(object sender, MouseEventArgs e)
		{
			float h=PBPecGraph.ClientSize.Height;
			float w=PBPecGraph.ClientSize.Width;
			// e.X/3 is integer division. It gives the table index under the cursor, using the same
			// 3-pixel step as the plot.
			float Xpos=e.X/3;
			float TempErr=e.Y-h/2;
			// For a height of 263, a cursor at the top gives (-131.5)/263/2 = -0.25, then times
			// scale*4, which reads as -PECScale. The center reads as 0.
			TempErr=TempErr/h/2;
			TempErr=(float)Math.Round(TempErr*TelCon.PECScale*2*2, 1);
			TBControllerBuffStatus.Text="WP="+Xpos.ToString()+" Err="+TempErr.ToString();
		}

		private void BTAutoSync_Click(object sender, System.EventArgs e)
		{
		}
	}

}
