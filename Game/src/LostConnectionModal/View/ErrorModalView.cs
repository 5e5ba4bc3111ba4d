/*
 * The error modal: hidden from Awake until Show sets its message; its accept button raises
 * OnAcceptAction, which ErrorModalPresenter passes to the caller's action.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace LostConnectionModal.View
{
	public class ErrorModalView : Shared.View.View
	{
		[SerializeField] private Text message;
		[SerializeField] private Button acceptButton;

		public event Action OnAcceptAction = () => { };

		private void Awake()
		{
			Desactivate();
			acceptButton.OnClickAsObservable().Subscribe(_ => OnAcceptAction());
		}

		public void Show(string text)
		{
			message.text = text;
			Activate();
		}
	}
}
