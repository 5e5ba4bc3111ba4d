/*
 * Shows a monster's name and cost, and raises one event for each button so the presenter decides
 * what they do.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Buy.View
{
	public class BuyModalView : Shared.View.View
	{
		[SerializeField] private Text monsterName;
		[SerializeField] private Text cost;
		[SerializeField] private Button confirmButton;
		[SerializeField] private Button closeButton;

		/// <summary>
		/// Starting with an empty handler lets a button raise its event before anyone has
		/// subscribed.
		/// </summary>
		public event Action OnConfirmAction = () => { };
		public event Action OnCloseAction = () => { };

		private void Awake()
		{
			// Hidden from the start; only Show activates it.
			Desactivate();
			confirmButton.OnClickAsObservable().Subscribe(_ => OnConfirmAction());
			closeButton.OnClickAsObservable().Subscribe(_ => OnCloseAction());
		}

		public void Show(string name, int amount)
		{
			monsterName.text = name;
			cost.text = amount.ToString();
			Activate();
		}
	}
}
