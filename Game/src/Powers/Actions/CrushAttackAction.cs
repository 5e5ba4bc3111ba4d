using Game.Presentation;
using UniRx;

namespace Powers.Actions
{
    /// <summary>
    /// Raises crush bars under the board it is given: the opponent's.
    /// </summary>
    public class CrushAttackAction
    {
        private readonly PlayerPresenter presenter;

        public CrushAttackAction(PlayerPresenter presenter)
        {
            this.presenter = presenter;
        }

        public IObservable<Unit> Execute(int intensity)
        {
            return presenter.CreateCrushBars(intensity);
        }
    }
}
