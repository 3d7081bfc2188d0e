namespace Cymera
{
  public partial class PlateSolve3
  {
    /// <summary>
    /// The values GetSolvingState returns.
    /// </summary>
    internal enum SolveState
    {
      PS3STATE_CANT_MATCH = 0,
      PS3STATE_PERFECT_MATCH = 1,
      PS3STATE_STILL_RUNNING = 2,
    }
  }
}
