/*
 * Ends a match for the user: Present adds the coin rewards to the gold, plays a sound and shows
 * the translated result; continue returns to the selector.
 */
using System.Linq;
using AmplitudeMetrics;
using GameEndedModal.View;
using Inventories.Service;
using Shared;
using Shared.Infraestructure;
using Shared.Model;
using Translator;

namespace GameEndedModal.Presentation
{
	/// <summary>
	/// Shows the result, pays its rewards and leads back to the selector.
	/// </summary>
	public class GameEndedPresenter
	{
		private readonly GameEndedView view;
		private readonly InventoryService inventoryService;

		public GameEndedPresenter(GameEndedView view, InventoryService inventoryService, Navigator navigator)
		{
			this.view = view;
			this.inventoryService = inventoryService;
			view.OnContinueAction += navigator.ReturnToSelector;
		}

		public void Present(GameResult result)
		{
			// Only COINS rewards count; with none the sum is 0 and the view shows +0.
			var coins = result.GetRewards()
				.Where(reward => reward.GetType() == RewardsType.COINS)
				.Sum(reward => reward.GetAmount());
			inventoryService.Add(coins);

			if (result.DidWin()) SoundManager.PlayWin();
			else SoundManager.PlayGameEnded();

			// The status name lowercased is the translation key: WIN becomes win.
			view.Show(TranslatorService.Get(result.GetStatus().ToString().ToLower()), coins);
			Metrics.EndGame(result);
		}

		public void Hide()
		{
			view.Desactivate();
		}
	}
}
