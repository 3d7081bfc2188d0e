using System;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using STelescopeDef;

namespace CymeRa
{
	/// <summary>
	/// ASCOM Telescope Driver for CymeRa
	/// </summary>
	/// 
	[Guid("562C981A-868A-4422-AFDD-CA39146C81D0")]
	public class Telescope : ITelescope
	{
		/// <summary>
		/// Shared by all instances.
		/// </summary>
		private static int Instance=0;
		// for remoting object
		private static STelescopeDef.ISTelescope remoteScope = null;
		/// for keeping old object to fall back on
		private static STelescopeDef.ISTelescope OldRemoteScope = null;

		private static bool AlreadyTried;

		~Telescope()
		{
		}


		/// <summary>
		/// Constructor - Initialize the object
		/// </summary>
		public Telescope()
		{
			Instance++;
			TestConnection();
		}

		/// <summary>
		/// Test Remoting Connection to the appropriate CymeRa Process
		/// </summary>
		private void TestConnection()
		{
			System.Diagnostics.Process[] prs;
			// make sure CymeRaExe is running before trying to communicate
			prs = System.Diagnostics.Process.GetProcessesByName("CymeRaExe");
			// With no process, both properties report 0.
			if (prs.Length == 0) // must be one
			{
				System.Windows.Forms.MessageBox.Show("CymeRa is not running!!!");
				remoteScope = null;
				return;
			}
			// create telescope object, use remote if in LAN configuration
			else if (AlreadyTried==false) // do this only once
			{
				try
				{
					AlreadyTried=true;
					System.Runtime.Remoting.Channels.ChannelServices.
						RegisterChannel(new TcpClientChannel());
					// The proxy is built without contacting the server, so a dead link only shows
					// when a property is read.
					remoteScope = (STelescopeDef.ISTelescope)System.Activator.GetObject
						(typeof(STelescopeDef.ISTelescope), "tcp://localhost:8000/STelescope");
					OldRemoteScope = remoteScope;// keep for later in case connection is lost
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show("Couldn't reach CymeRa: " + ex.Message);
					remoteScope = null;
				}
			}
			else if (OldRemoteScope != null)
				remoteScope = OldRemoteScope; // restore the lost connection
		}

		public double RightAscension
		{
			get
			{
				// 0 is also a valid coordinate, so it doesn't mark a lost connection.
				if (remoteScope != null)
					return remoteScope.RightAscension;
				else return 0;
			}
		}
		public double Declination
		{
			get
			{
				if (remoteScope != null)
					return remoteScope.Declination;
				else return 0;
			}
		}



	}
}
