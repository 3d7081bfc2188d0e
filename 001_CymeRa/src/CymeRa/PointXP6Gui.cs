using System;
using System.Drawing;
using System.Windows.Forms;

using ConfigCntrl;
using TelControlns;

namespace Cymera
{
	/// <summary>
	/// The window of the PointXP6 pointing model (the "use PointXP" setting), the twin of
	/// PointXPDisplay for the program's own model: it lists the calibration points with their
	/// errors, switches points in and out of the fit, removes the last or all points, chooses the
	/// terms, and loads and saves model files.
	/// </summary>
	public class PointXP6Gui : System.Windows.Forms.Form
	{
		private TelControl TelCon;
		private Config cfg;
		private ListBox LBPoints = new ListBox();
		private Label LBErrors = new Label();
		private Timer timer1 = new Timer();
		private int LastCount = -1;

		internal PointXP6Gui(TelControl t, Config c)
		{
			TelCon = t;
			cfg = c;
			Text = "PointXP6 Calibration Points";
			ClientSize = new Size(520, 380);
			LBPoints.SetBounds(8, 8, 380, 330);
			LBPoints.Font = new Font(FontFamily.GenericMonospace, 9);
			LBErrors.SetBounds(8, 344, 500, 30);
			Controls.AddRange(new Control[] { LBPoints, LBErrors });
			AddButton("Used On/Off", 8, ToggleUsed);
			AddButton("Remove Last", 40, () => TelCon.RemoveLastCalPoint());
			AddButton("Clear All", 72, () => TelCon.ClearAllPXPPoints());
			AddButton("All Terms", 116, () => TelCon.PointXP.TermsEnableAll());
			AddButton("Alt-Az Terms", 148, () => TelCon.PointXP.TermsForAltAz());
			AddButton("Equatorial Terms", 180, () => TelCon.PointXP.TermsForEquatorial());
			AddButton("Load...", 224, LoadModel);
			AddButton("Save...", 256, SaveModel);
			AddButton("Show PointXP", 300, () => TelCon.PointXP.ShowPointXP());
			FormClosed += (s, e) => TelCon.pxpUp6 = false;
			timer1.Interval = 1000;
			timer1.Tick += (s, e) => { if (LastCount != TelCon.PointXP.NumCalPoints) UpdateList(); };
			timer1.Enabled = true;
			UpdateList();
		}

		private void AddButton(string text, int y, Action act)
		{
			Button b = new Button();
			b.Text = text;
			b.SetBounds(396, y, 116, 26);
			b.Click += (s, e) => { act(); UpdateList(); };
			Controls.Add(b);
		}

		/// <summary>
		/// One line per point as MakeErrFile writes them: number, azimuth and altitude in degrees,
		/// error in arcminutes, and whether the fit uses it.
		/// </summary>
		private void UpdateList()
		{
			MyMonoPointXP pxp = TelCon.PointXP;
			LastCount = pxp.NumCalPoints;
			LBPoints.Items.Clear();
			if (pxp.PXP6 == null)
			{
				LBErrors.Text = "PointXP6 is not available!";
				return;
			}
			for (int i = 0; i < LastCount; i++)
			{
				PointXP6.CalPointType p = pxp.PXP6.pxp.CalPoint[i];
				LBPoints.Items.Add(string.Format("{0,3} Az {1,8:F3} Alt {2,7:F3} Err {3,8:F2}' {4}", i + 1,
					(6.28318530718 - p.Azimuth) * 57.29577951308, (1.570796326795 - p.ZenithDist) * 57.29577951308,
					p.DistErrRad * 3437.7467707849, p.Used ? "Used" : "Not Used"));
			}
			double maxSel = 0, rmsSel = 0, maxAll = 0, rmsAll = 0;
			pxp.GetErrors(ref maxSel, ref rmsSel, ref maxAll, ref rmsAll);
			LBErrors.Text = string.Format("Used points: RMS {0:F2}'  Max {1:F2}'     All points: RMS {2:F2}'  Max {3:F2}'",
				rmsSel * 3437.7467707849, maxSel * 3437.7467707849, rmsAll * 3437.7467707849, maxAll * 3437.7467707849);
		}

		private void ToggleUsed()
		{
			int i = LBPoints.SelectedIndex;
			if (i < 0 || TelCon.PointXP.PXP6 == null) return;
			TelCon.PointXP.PXP6.pxp.CalPoint[i].Used = !TelCon.PointXP.PXP6.pxp.CalPoint[i].Used;
			TelCon.PointXP.CalibrateAll();
			TelCon.MakeErrFile(false);
		}

		private void LoadModel()
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Filter = "PointXP files (*.pxp)|*.pxp;*.PXP";
			fd.InitialDirectory = MyUtils.CNST.DataPath;
			if (fd.ShowDialog() == DialogResult.OK) TelCon.PointXP.LoadFile(fd.FileName);
		}

		private void SaveModel()
		{
			SaveFileDialog fd = new SaveFileDialog();
			fd.Filter = "PointXP files (*.pxp)|*.pxp";
			fd.InitialDirectory = MyUtils.CNST.DataPath;
			if (fd.ShowDialog() == DialogResult.OK) TelCon.PointXP.SaveFile(fd.FileName);
		}
	}
}
