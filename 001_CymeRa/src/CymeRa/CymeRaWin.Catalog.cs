namespace CymeRa
{
    internal partial class CymeRaWin
    {
        /// <summary>
        /// Catalogue index handed to TelControl.AddInitPoint; NONEINDEX (-1) appends a new point.
        /// </summary>
        internal enum Catalog
        {
            NONEINDEX = -1,
        }
    }
}
