/*
 * Pairs a Windows Forms control with two Color values, one fore and one back.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MyUtils;

internal struct AllRedItem
{
    internal Control Cntl;

    internal Color OForeColor;

    internal Color OBackColor;
}
