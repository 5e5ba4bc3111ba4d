/*
 * Spends a full magic-point store on an attack: below MagicPointsRepository.MAX it does nothing,
 * otherwise it resets the points to 0, plays the bottle sound and queues a CrushFalling on the
 * opponent's presenter, which crushes that board's falling piece when the power runs.
 */
using Game.Presentation;
using MagicPointsDir.Model;

namespace Powers.Actions
{
    /// <summary>
    /// With a full magic bottle, spends it to crush the opponent's falling piece.
    /// </summary>
    public class SpecialPowerAction
    {
        private readonly PlayerPresenter opponent;
        private readonly MagicPointsRepository magicPointsRepository;

        public SpecialPowerAction(PlayerPresenter own, PlayerPresenter opponent, MagicPointsRepository magicPointsRepository)
        {
            this.opponent = opponent;
            this.magicPointsRepository = magicPointsRepository;
        }

        public void Execute()
        {
            if (magicPointsRepository.Get() < MagicPointsRepository.MAX) return;

            magicPointsRepository.Set(0);
            SoundManager.PlayDrinkBottle();
            opponent.AddSpecialPower(new CrushFalling(opponent));
        }
    }
}
