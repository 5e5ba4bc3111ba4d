using Game.Presentation;
using UniRx;

namespace Powers
{
    /// <summary>
    /// Crushes the falling piece of the board it is queued on.
    /// </summary>
    public class CrushFalling : IPower
    {
        private readonly PlayerPresenter presenter;

        public CrushFalling(PlayerPresenter presenter)
        {
            this.presenter = presenter;
        }

        public IObservable<Unit> Execute()
        {
            return presenter.CrushFalling();
        }
    }
}
