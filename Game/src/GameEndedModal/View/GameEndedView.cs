/*
 * The end-of-match modal: hidden from Awake until Show fills the result and coin texts; its
 * continue button raises OnContinueAction.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace GameEndedModal.View
{
	public class GameEndedView : Shared.View.View
	{
		[SerializeField] private Text result;
		[SerializeField] private Text coins;
		[SerializeField] private Button continueButton;

		public event Action OnContinueAction = () => { };

		private void Awake()
		{
			Desactivate();
			continueButton.OnClickAsObservable().Subscribe(_ => OnContinueAction());
		}

		public void Show(string resultText, int coinsWon)
		{
			result.text = resultText;
			// Coins get a plus sign: 30 shows as +30.
			coins.text = "+" + coinsWon;
			Activate();
		}
	}
}
