/*
 * Shows the user's gold: Present sets the current amount and opens the view, and every later
 * OnChange from InventoryService updates it, even while hidden.
 */
using Inventories.Service;
using Inventories.View;

namespace Inventories.Presentation
{
	public class InventoryPresenter
	{
		private readonly InventoryView view;
		private readonly InventoryService inventoryService;

		public InventoryPresenter(InventoryView view, InventoryService inventoryService)
		{
			this.view = view;
			this.inventoryService = inventoryService;
			inventoryService.OnChange += view.SetGold;
		}

		public void Present()
		{
			view.SetGold(inventoryService.GetAmount());
			view.Activate();
		}

		public void Hide()
		{
			view.Desactivate();
		}
	}
}
