// Stand-in for the ASCOM Platform's chooser (ASCOM.Utilities.Chooser): on Windows a dialog that
// lists the installed ASCOM drivers of one device type and returns the ProgID picked. There is
// no ASCOM Platform here, so Choose shows nothing and keeps the choice it is given ("" for none).
namespace ASCOM.Utilities
{
    public class Chooser
    {
        /// <summary>
        /// The kind of driver to list: "Telescope", "Focuser", "Dome", "Rotator"...
        /// </summary>
        public string DeviceType { get; set; } = "Telescope";

        public string Choose(string CurrentDriverID)
        {
            return CurrentDriverID ?? "";
        }
    }
}
