/*
 * Drives the buy modal for one monster at a time: Present stores the monster and shows its name
 * and cost, confirming spends that cost from the gold and unlocks the monster's type, and closing
 * only hides the view.
 */
using AmplitudeMetrics;
using Buy.View;
using Inventories.Service;
using Monsters.Model;
using Monsters.Services;

namespace Buy.Presentation
{
	/// <summary>
	/// Confirms a purchase: the gold is spent and the monster unlocked.
	/// </summary>
	public class BuyModalPresenter
	{
		private readonly BuyModalView view;
		private readonly MonsterService monsterService;
		private readonly InventoryService inventoryService;
		/// <summary>
		/// Set by Present and read by Buy, so Present must run before the confirm button is
		/// pressed.
		/// </summary>
		private Monster monster;

		public BuyModalPresenter(BuyModalView view, MonsterService monsterService, InventoryService inventoryService)
		{
			this.view = view;
			this.monsterService = monsterService;
			this.inventoryService = inventoryService;
			view.OnConfirmAction += Buy;
			view.OnCloseAction += view.Desactivate;
		}

		public void Present(Monster monster)
		{
			this.monster = monster;
			view.Show(monster.GetName(), monster.GetCost());
			Metrics.NavigateBuyModal();
		}

		private void Buy()
		{
			view.Desactivate();
			inventoryService.Spend(monster.GetCost());
			monsterService.Unlock(monster.GetType());
			Metrics.UnlockMonster(monster.GetName());
		}
	}
}
