/*
 * Remembers the original fore and back colors of each registered WinForms control so that all of
 * them can be switched together: to red on black, to one color pair, or by control type, and later
 * put back. AddObject has to run before any color change, because RestoreColors restores exactly
 * the colors captured at registration.
 */
using System.Collections;

namespace MyUtils
{
	class AllRedStuff
	{
		internal ArrayList AllRedArr = new ArrayList();

		internal void AddObject(System.Windows.Forms.Control gadg)
		{
			AllRedItem ari;
			ari.OBackColor = gadg.BackColor;
			ari.OForeColor = gadg.ForeColor;
			ari.Cntl = gadg;
			AllRedArr.Add(ari);
		}

		internal void ClearObjects()
		{
			AllRedArr.Clear();
		}

		internal void MakeAllRed()
		{
			for (int i = 0; i < AllRedArr.Count; ++i)
			{
				AllRedItem ariL = (AllRedItem)AllRedArr[i];
				ariL.Cntl.ForeColor = System.Drawing.Color.Red;
				ariL.Cntl.BackColor = System.Drawing.Color.Black;
			}
		}

		internal void RestoreColors()
		{
			for (int i = 0; i < AllRedArr.Count; ++i)
			{
				AllRedItem ariL = (AllRedItem)AllRedArr[i];
				ariL.Cntl.ForeColor = ariL.OForeColor;
				ariL.Cntl.BackColor = ariL.OBackColor;
			}
		}

		internal void SetAllColors(System.Drawing.Color BG, System.Drawing.Color FG)
		{
			for (int i = 0; i < AllRedArr.Count; ++i)
			{
				AllRedItem ariL = (AllRedItem)AllRedArr[i];
				ariL.Cntl.ForeColor = FG;
				ariL.Cntl.BackColor = BG;
			}
		}

		/// <summary>
		/// The match is on the full runtime type name, so only controls of exactly g's type change;
		/// controls of derived types are left alone.
		/// </summary>
		internal void SetTypeColors(object g, System.Drawing.Color BG, System.Drawing.Color FG)
		{
			string t = g.GetType().ToString();

			for (int i = 0; i < AllRedArr.Count; ++i)
			{
				AllRedItem ariL = (AllRedItem)AllRedArr[i];
				string L = ariL.Cntl.GetType().ToString();
				if (L == t)
				{
					ariL.Cntl.ForeColor = FG;
					ariL.Cntl.BackColor = BG;
				}
			}
		}
	}

}
