/*
 * Builds the presenter for one bottle view from the repository behind its actions factory; Main
 * makes one factory per player, so each bottle shows its own player's points.
 */
using MagicPointsDir.Presentation;
using MagicPointsDir.View;

namespace MagicPointsDir.Factory
{
    public class MagicBottlePresenterFactory
    {
        private readonly MagicPointsActionsFactory magicPointsActionsFactory;

        public MagicBottlePresenterFactory(MagicPointsActionsFactory magicPointsActionsFactory)
        {
            this.magicPointsActionsFactory = magicPointsActionsFactory;
        }

        public MagicBottlePresenter Create(MagicBottleView view)
        {
            return new MagicBottlePresenter(view, magicPointsActionsFactory.CreateGetMagicPoints());
        }
    }
}
