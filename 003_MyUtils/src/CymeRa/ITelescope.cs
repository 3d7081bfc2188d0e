using System;
using System.Runtime.InteropServices;
namespace CymeRa
{
	/// <summary>
	/// ITelescope is an interface used by client software to access the scope.
	/// It is compiled with a fixed GUID to be consistent across GoTo implementations.
	/// 
	/// Note: Use this code unchanged in any ASCOM compliant driver, compile it, but
	/// do NOT change it at all.
	/// </summary>
	[Guid("9ACC3D6D-DF2A-46b3-B3CF-A1536D3C6FD1")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ITelescope
	{
		/// <summary>
		/// Clients call through IDispatch by member name, so renaming these breaks callers even if
		/// the GUID stays.
		/// </summary>
		double RightAscension {get;}
		double Declination {get;}
	}
}
