using System.Windows.Forms;
using System.IO.Ports;
using MyUtils;


namespace TelControlns
    {
    #region Board 32 Odds
    /// <summary>
    /// A coordinate pair whose meaning (hour angle or azimuth, declination or altitude) depends on
    /// the mount; J2000 marks the epoch.
    /// </summary>
    class Coordinates
        {
        internal double HrAz;
        internal double DecAlt;
        internal bool J2000;
        }   //End of class Coordinates ///////

    // the convention is that the computer is looking at the back of scope and the telescope is sitting behind the computer facing north.
    // For this reason, the Azimuth in this program is reversed in orientation to true North.
    class StarReading
        {
        internal double Ra;
        internal double Hr;
        internal double Dec;
        internal double Alt;
        internal double Az;
        }    //End of class StarReading //////////



    class MyRotator
        {
        internal bool Connected = false;
        internal bool IsMoving = false;
        internal double Position = 0.0;
        internal string Name = "DummyRotator";
        internal MyRotator(string NameOfRotator)
            {
            Name = NameOfRotator;
            }   //End of default Constructor ///////

        internal void MoveAbsolute(double moveTo)
            {

            }   //End of void MoveAbsolute(double moveTo) ///////

        internal void Dispose()
            {

            }   //End of void Dispose() ///////

        internal void Move(double moveTo)
            {

            }   //End of void Move(double moveTo) ///////
        }   //End of class MyRotator ////////

    class MyFocuser
        {
        internal bool Connected = false;
        internal bool IsMoving = false;
        internal double Position = 0.0;
        internal double MaxStep = 0.0;
        internal string Name = "DummyFocuser";
        internal double Temperature = 0.0;
        internal bool TempComp = false;
        internal bool TempCompAvailable = false;
        internal MyFocuser(string NameOfFocuser)
            {
            Name = NameOfFocuser;
            }   //End of default Constructor ///////

        internal void Dispose()
            {

            }   //End of void Dispose() ///////

        internal void Move(double moveTo)
            {

            }   //End of void Move() ///////

        internal void MoveAbsolute(double moveTo)
            {

            }   //End of void MoveAbsolute(double moveTo) ///////
        }    //End of class MyFocuser //////////
    #endregion
    }
