namespace STelescopeDef
{
	/// <summary>
	/// Specifies the ISTelescope interface and its driver properties.
	/// </summary>
	public interface ISTelescope
	{
		// ISTelescope implementation
		// -------------------------
		//properties:
		double RightAscension { get;}
		/// <summary>
		/// Same members as ITelescope, but this has no GUID or COM attributes.
		/// </summary>
		double Declination { get;}
}
}
