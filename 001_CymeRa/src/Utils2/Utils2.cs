using System.Windows.Forms;
using ZedGraph;

namespace Utils2
{
    // Define the main menu items.
    internal enum menuItem { File, Chart, Xtra, Window, Help }

    // Define the sub-item menu items for the Chart.
    internal enum menuSubitemChart
    {
        /// <summary>
        /// These enums follow the order of their menu items, so inserting or reordering values
        /// shifts every item that follows.
        /// </summary>
        ShowSkyChart,
        RaDecGrid,
        Ecliptic,
        CelestialEquator,
        AltAzGrid,
        Meridian,
        Zenith,
        /// <summary>
        /// Mirror the chart horizontally, and below vertically, for optics that flip the image.
        /// </summary>
        ReverseEastWest, 
        ReverseNorthSouth,
        ShowCompass,
    }

    // Define the sub-item menu items for the File.
    internal enum menuSubitemFile
    {
        SetStiDefault,
        Exit
    }

    // Define the sub-item menu items for the Help submenu.
    internal enum menuSubitemHelp
    {
        Help,
        About
    }

    // Define the sub-item menu items for the Window submenu.
    internal enum menuSubitemWindow
    {
        KeepOnTop
    }

    // Define the sub-item menu items for the Xtra.
    internal enum menuSubitemXtra
    {
        TelescopeIsPointedEastSyncNow,
        StartDemo,
        ShowPulseGuideDebug,
        LogPulseGuide,
        /// <summary>
        /// Separate reversal flags for each pier side, because guide directions on one axis swap
        /// when the telescope points the other way.
        /// </summary>
        ReverseDecPulseGuideCommandsPointingWest,
        ReverseRaPulseGuideCommandsPointingWest,
        ReverseDecPulseGuideCommandsPointingEast,
        ReverseRaPulseGuideCommandsPointingEast
    }
}
