using System;
using UnityEngine;

namespace Inventories.Service
{
	/// <summary>
	/// The user's gold, kept in PlayerPrefs; a new player starts with enough for the first buy.
	/// </summary>
	public class InventoryService
	{
		private const int STARTING_GOLD = 100;

		public event Action<int> OnChange = _ => { };

		public int GetAmount()
		{
			return PlayerPrefs.GetInt("gold", STARTING_GOLD);
		}

		public void Add(int amount)
		{
			PlayerPrefs.SetInt("gold", GetAmount() + amount);
			OnChange(GetAmount());
		}

		public void Spend(int amount)
		{
			Add(-amount);
		}
	}
}
