/*
 * Each value is a separate bit, so outputs can be combined with OR; for example, goPlusX | goPlusY
 * gives 5.
 */
using System.Runtime.InteropServices;

namespace MaxIm
{
  [Guid("6A2050DB-C81F-4584-8DA9-7EAB8BE67066")]
  public enum GuiderOutputEnableType
  {
    goPlusX = 1,
    goMinusX = 2,
    goPlusY = 4,
    goMinusY = 8
  }
}
