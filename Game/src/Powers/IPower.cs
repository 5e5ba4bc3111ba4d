using UniRx;

namespace Powers
{
    /// <summary>
    /// A power queued on a board, played between two steps of its piece.
    /// </summary>
    public interface IPower
    {
        IObservable<Unit> Execute();
    }
}
