/*
 * Polls a joystick through joyGetPosEx and turns its raw axis readings into signed values with a
 * dead zone and a softened response. The constructor prepares the info struct and picks the first
 * device whose read succeeds. Each timerTick call then refreshes JoyX, JoyY, JoyZ, the raw copies
 * and the button mask, and zeroes them all when the read fails.
 */
using System;
using System.Runtime.InteropServices;

namespace MyUtils
{
	class JoystickControl
	{
		const double ToOne = 2.0 / ((double)ushort.MaxValue);
		const double MinVal = 0.01;

		[StructLayout(LayoutKind.Sequential)]
		struct JOYINFOEX
		{
			internal int dwSize;
			internal int dwFlags;
			internal int dwXpos;
			internal int dwYpos;
			internal int dwZpos;
			internal int dwRpos;
			internal int dwUpos;
			internal int dwVpos;
			internal int dwButtons;
			internal int dwButtonNumber;
			internal int dwPOV;
			internal int dwReserved1;
			internal int dwReserved2;
		}

		int Flags = 0x87;
		JOYINFOEX info;

		internal int NumberOfDevices = 0;
		internal int JoyStickNumber;

		int TmrCnt;
		bool InTimer = false;
		bool DoneIniting = false;

		internal double JoyX, JoyY, JoyZ, JoyXRaw, JoyYRaw;
		internal int JoyButtons;

		internal JoystickControl()
		{
			info = new JOYINFOEX();
			info.dwButtonNumber = 0;
			info.dwButtons = 0;
			info.dwFlags = 0;
			info.dwPOV = 0;
			info.dwReserved1 = 0;
			info.dwReserved2 = 0;
			info.dwRpos = 0;
			info.dwSize = 52;	// (4 * 13)
			info.dwUpos = 0;
			info.dwVpos = 0;
			info.dwXpos = 0;
			info.dwYpos = 0;
			info.dwZpos = 0;
			FindFirstJoyStick();
			DoneIniting = true;
		}

		internal int timerTick()
		{
			if (!DoneIniting) return -1;

			// Guards against a second call while one is in progress; that call returns -1 without
			// reading.
			if (InTimer) return -1;

			InTimer = true;

			info.dwSize = Marshal_SizeOf(info);

			int ret = joyGetPosEx(JoyStickNumber, ref info);

			if (ret == 0)
			{
				// ToOne = 2/65535 maps raw 0..65535 onto -1..+1: 0 gives -1, and 65535 gives +1.
				JoyX = info.dwXpos * ToOne - 1.0;
				JoyXRaw = JoyX;
				JoyY = info.dwYpos * ToOne - 1.0;
				JoyYRaw = JoyY;
				JoyZ = info.dwZpos * ToOne - 1.0;

				// Dead zone: a value under 0.01 in magnitude becomes 0, and a larger one moves
				// 0.01 toward zero, so the output starts from 0 at the edge of the zone instead of
				// jumping.
				if (Math.Abs(JoyY) < MinVal) JoyY = 0.0;
				if (JoyY < 0.0) JoyY += MinVal;
				else if (JoyY > 0.0) JoyY -= MinVal;

				if (Math.Abs(JoyX) < MinVal) JoyX = 0.0;
				if (JoyX < 0.0) JoyX += MinVal;
				else if (JoyX > 0.0) JoyX -= MinVal;

				// Squares the magnitude and keeps the sign, then averages with its own square. A
				// raw 0.51 becomes 0.5, then 0.25, then (0.25 + 0.0625)/2 = 0.15625; full
				// deflection ends near 0.970.
				JoyX = JoyX * Math.Abs(JoyX);
				JoyY = JoyY * Math.Abs(JoyY);

				JoyX = (JoyX + Math.Abs(JoyX) * JoyX) / 2.0;
				JoyY = (JoyY + Math.Abs(JoyY) * JoyY) / 2.0;

				JoyButtons = info.dwButtons;

				TmrCnt = 0;
			}
			else
			{
				++TmrCnt;

				JoyZ =
				JoyXRaw =
				JoyYRaw =
				JoyY =
				JoyX = 0.0;

				JoyButtons = 0;
			}

			++TmrCnt;

			InTimer = false;

			return ret;
		}

		int Marshal_SizeOf(JOYINFOEX ji)
		{
			return 52;
		}

		internal int FindFirstJoyStick()
		{
			int ji;
			info.dwSize = Marshal_SizeOf(info);

			Flags = 0x87;
			info.dwFlags = Flags;

			try
			{
				NumberOfDevices = joyGetNumDevs();

				for (ji = 0; ji < NumberOfDevices; ++ji)
				{
					info.dwSize = Marshal_SizeOf(info);
					if (joyGetPosEx(ji, ref info) == 0) break;
				}
			}
			catch (Exception err)
			{
				JoyStickNumber = -1;
				ji = -1;
				MyUtil.MessageBoxShow("exception in JoyGetNumberDevs Message=" + err.Message, "", (int)MyUtil.MyFlags.MsgIconExclamation);
			}

			if (ji >= 0 && ji <= NumberOfDevices) JoyStickNumber = ji;
			else
				ji = JoyStickNumber = -1;

			return ji;

		}

		int joyGetPosEx(int joystickNumber, ref JOYINFOEX info)
		{
			return -1;
		}
		int joyGetNumDevs()
		{
			return 0;
		}
	}
}
