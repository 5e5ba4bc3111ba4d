/*
 * The gold counter; it starts hidden and shows whatever amount it is given.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Inventories.View
{
	public class InventoryView : Shared.View.View
	{
		[SerializeField] private Text gold;

		private void Awake()
		{
			Desactivate();
		}

		public void SetGold(int amount)
		{
			gold.text = amount.ToString();
		}
	}
}
