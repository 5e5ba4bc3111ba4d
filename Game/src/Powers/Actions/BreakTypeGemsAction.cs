using System.Linq;
using Game.Presentation;
using Model;
using UniRx;

namespace Powers.Actions
{
    /// <summary>
    /// Breaks every stored gem of the type the magic stone landed on; on the floor, nothing.
    /// </summary>
    public class BreakTypeGemsAction
    {
        private readonly PlayerPresenter presenter;

        public BreakTypeGemsAction(PlayerPresenter presenter)
        {
            this.presenter = presenter;
        }

        public IObservable<Unit> Execute(Gem magicGem)
        {
            var gems = presenter.GetStorage().GetGems();
            var landedOn = gems.FirstOrDefault(gem => gem.GetX() == magicGem.GetX() && gem.GetY() == magicGem.GetY() - 1);
            var sameType = landedOn == null
                ? new System.Collections.Generic.List<Gem>()
                : gems.Where(gem => gem.GetType() == landedOn.GetType() && gem.IsBreakable()).ToList();

            return presenter.BreakGems(sameType).AsUnitObservable();
        }
    }
}
