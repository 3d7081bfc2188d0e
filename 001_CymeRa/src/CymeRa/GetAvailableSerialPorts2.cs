using MyUtils;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using static MyUtils.MyUtil;

namespace CymeRa
{
  /// <summary>
  /// This class builds the serial port list shown in setup. Each name is tagged " Current", "
  /// NotAvail" or " ?????", or left untagged when the port opened.
  /// </summary>
  class GetAvailableSerialPorts2
  {
    internal static bool Done = false;
    internal static string StartingPortNum = "COM1";
    /// <summary>
    /// The array has a fixed 99 slots. Slots past the number of ports found stay null, so callers
    /// get 99 entries, not one per port. Each scan starts from an empty array.
    /// </summary>
    private static string[] PortS = new string[99];
    private static void GetAvailableSerialPorts2x()
    {
      PortS = new string[99];
      string[] PortNames = SerialPort.GetPortNames();
      // On Linux the port in use may be a device link outside the names scanned (such as a
      // pseudo-terminal link); it is listed too, so it stays the selected port.
      if (IsLinux && !string.IsNullOrEmpty(StartingPortNum) && Array.IndexOf(PortNames, StartingPortNum) < 0)
        PortNames = new List<string>(PortNames) { StartingPortNum }.ToArray();
      int i = 0;
      // Names are padded, sorted, then unpadded so numbers sort by value. For example COM3 becomes
      // COM03, which sorts before COM10, and then goes back to COM3.
      MakeLeadingZeros(PortNames);
      Array.Sort(PortNames);
      RemoveLeadingZeros(PortNames);
      for (i = 0; i < PortNames.Length; i++)
      {
        string iret = "";
        try
        {
          // The port already in use is marked without opening it, since opening a port that is
          // already held would fail.
          if (PortNames[i] == StartingPortNum)
          {
            iret = " Current";
          }
          else if (IsLinux)
          {
            // On Linux the ports are not probed, so their availability is shown as unknown.
            iret = " ?????";
          }
          else
          {
            // A trial open and close tests availability. Any exception from this lands in the
            // catch and marks the port NotAvail.
            var p = new SerialPort(PortNames[i]);
            p.Open();
            p.Close();
            p.Dispose();
          }
        }
        catch
        {
          // This repeats the Current check so a failure can never relabel the port in use.
          if (PortNames[i] == StartingPortNum) iret = " Current"; else iret = " NotAvail";
        }

        PortS[i] = PortNames[i] + iret;

      }

      // The flag is set only after every name has been written.
      Done = true;
    }

    /// <summary>
    /// A zero is inserted only when the name ends in exactly one digit preceded by a non-digit. For
    /// example COM7 becomes COM07, while COM12 is left unchanged.
    /// </summary>
    private static void MakeLeadingZeros(string[] s)
    {
      for (int j = 0; j < s.Length; j++)
      {
        if (s[j].Length > 2)
        {
          // The length check above ensures the second-to-last index exists.
          if (IsNum(s[j][s[j].Length - 1]) && !IsNum(s[j][s[j].Length - 2]))
            s[j] = s[j].Insert(s[j].Length - 1, "0");
        }
      }
    }

    private static void RemoveLeadingZeros(string[] s)
    {
      for (int j = 0; j < s.Length; j++)
      {

        // This reverses the padding by removing a '0' that sits just before the final digit and
        // after a non-digit. For example COM07 becomes COM7, while COM100 stays.
        if (s[j].Length > 2 && IsNum(s[j][s[j].Length - 1]) && s[j][s[j].Length - 2] == '0' && !IsNum(s[j][s[j].Length - 3]))
        {
          if (s[j].Length > 2)
          {
            string s1 = s[j].Substring(0, s[j].Length - 2);
            string s2 = s[j].Substring(s[j].Length - 1);
            s[j] = s1 + s2;
          }
        }
      }
    }

    /// <summary>
    /// The scan runs on the calling thread, so Done is already true when the wait loop is reached.
    /// </summary>
    internal static string[] GetSerialPorts()
    {
      GetAvailableSerialPorts2x();
      while (!Done) { Thread.Sleep(0); }
      return PortS;
    }
  }
}
