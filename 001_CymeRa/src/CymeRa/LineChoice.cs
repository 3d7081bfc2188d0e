/*
 * Lists selectable plot lines: azimuth and altitude series, two timing series, and None for no
 * selection.
 */
using System.Windows.Forms;
using System.Runtime.Remoting;
using ZedGraph;


namespace Cymera
{
    internal enum LineChoice { None, AzError, AzTarget, AzBaseRate, AzRateAdder,
        AzMotor, AzEncoder, AltError, AltTarget, AltBaseRate, AltRateAdder,
        AltMotor, AltEncoder, CommTime, RateAdderTime }

}
