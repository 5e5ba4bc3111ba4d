using Game.View;
using Powers.Actions;
using UniRx;

namespace Game.Presentation
{
    /// <summary>
    /// Hands the user's input to their board. Fast drop lasts until the next piece.
    /// </summary>
    public class UserController
    {
        public UserController(PlayerPresenter presenter, SpecialPowerAction specialPowerAction, InputManager input)
        {
            presenter.StartOfLoop = (falling, storage) => presenter.SetSlowSpeed();

            input.OnLeft().Subscribe(_ => presenter.MoveLeft());
            input.OnRight().Subscribe(_ => presenter.MoveRight());
            input.OnCycle().Subscribe(_ => presenter.Cycle());
            input.OnFastDrop().Subscribe(_ => presenter.SetFastSpeed());
            input.OnSpecialPower().Subscribe(_ => specialPowerAction.Execute());
        }
    }
}
