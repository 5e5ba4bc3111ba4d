using Game.Presentation;
using UniRx;

namespace Powers.Actions
{
    /// <summary>
    /// Removes every crush bar from the board it is given: the player's own.
    /// </summary>
    public class CrushHealAction
    {
        private readonly PlayerPresenter presenter;

        public CrushHealAction(PlayerPresenter presenter)
        {
            this.presenter = presenter;
        }

        public IObservable<Unit> Execute()
        {
            SoundManager.PlayCrushBarHeal();
            return presenter.HealAll();
        }
    }
}
