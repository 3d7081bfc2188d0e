/*
 * Loads every line of the file into a list; OK, Enter and double-click share one handler that
 * records the selection, while Cancel or Escape close with Cancel and leave the result fields at
 * their defaults.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Cymera
{
	/// <summary>
	/// Modal picker of one line of a text file (a catalogue or an observing list). After
	/// ShowDialog, FileLine is the chosen line and LineNo its 1-based number; with nothing chosen
	/// FileLine is "" and LineNo 0.
	/// </summary>
	internal class SelectLots : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox LBLines;
		private System.Windows.Forms.Button BTOK;
		private System.Windows.Forms.Button BTCancel;
		private System.ComponentModel.Container components = null;

		internal string FileLine = "";
		internal int LineNo = 0;

		internal SelectLots(string fileName, bool allRed)
		{
			InitializeComponent();
			this.Text = Path.GetFileName(fileName);
			try
			{
				LBLines.Items.AddRange(File.ReadAllLines(fileName));
			}
			catch (Exception e)
			{
				// A read failure leaves the list empty and shows the reason in the title bar
				// instead of throwing.
				this.Text = "Can't read " + fileName + ": " + e.Message;
			}
			// Preselecting the first line lets Enter return it at once; an empty list stays
			// unselected.
			if (LBLines.Items.Count > 0) LBLines.SelectedIndex = 0;
			if (allRed)
			{
				this.BackColor = Color.Black;
				this.ForeColor = Color.Red;
				foreach (Control ctl in this.Controls)
				{
					ctl.BackColor = Color.Black;
					ctl.ForeColor = Color.Red;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.LBLines = new System.Windows.Forms.ListBox();
			this.BTOK = new System.Windows.Forms.Button();
			this.BTCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LBLines
			// 
			this.LBLines.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LBLines.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LBLines.HorizontalScrollbar = true;
			this.LBLines.IntegralHeight = false;
			this.LBLines.Location = new System.Drawing.Point(8, 8);
			this.LBLines.Name = "LBLines";
			this.LBLines.Size = new System.Drawing.Size(560, 360);
			this.LBLines.TabIndex = 0;
			this.LBLines.DoubleClick += new System.EventHandler(this.BTOK_Click);
			// 
			// BTOK
			// 
			this.BTOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BTOK.Location = new System.Drawing.Point(8, 376);
			this.BTOK.Name = "BTOK";
			this.BTOK.Size = new System.Drawing.Size(75, 28);
			this.BTOK.TabIndex = 1;
			this.BTOK.Text = "OK";
			this.BTOK.Click += new System.EventHandler(this.BTOK_Click);
			// 
			// BTCancel
			// 
			this.BTCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BTCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BTCancel.Location = new System.Drawing.Point(96, 376);
			this.BTCancel.Name = "BTCancel";
			this.BTCancel.Size = new System.Drawing.Size(75, 28);
			this.BTCancel.TabIndex = 2;
			this.BTCancel.Text = "Cancel";
			// 
			// SelectLots
			// 
			this.AcceptButton = this.BTOK;
			this.CancelButton = this.BTCancel;
			this.ClientSize = new System.Drawing.Size(576, 412);
			this.Controls.Add(this.BTCancel);
			this.Controls.Add(this.BTOK);
			this.Controls.Add(this.LBLines);
			this.MinimizeBox = false;
			this.Name = "SelectLots";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select";
			this.ResumeLayout(false);

		}
		#endregion

		private void BTOK_Click(object sender, EventArgs e)
		{
			if (LBLines.SelectedIndex >= 0)
			{
				LineNo = LBLines.SelectedIndex + 1;
				FileLine = (string)LBLines.SelectedItem;
			}
			// The result is OK even with nothing selected, so callers must test LineNo rather than
			// DialogResult.
			DialogResult = DialogResult.OK;
		}
	}
}
