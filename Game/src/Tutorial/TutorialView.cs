/*
 * Relays the tutorial's two buttons as plain events and shows one step's text; Awake hides the
 * view, and the first ShowStep makes it visible.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Tutorial
{
	public class TutorialView : Shared.View.View
	{
		[SerializeField] private Text stepText;
		[SerializeField] private Button nextButton;
		[SerializeField] private Button skipButton;

		public event Action OnNextAction = () => { };
		public event Action OnSkipAction = () => { };

		private void Awake()
		{
			Desactivate();
			nextButton.OnClickAsObservable().Subscribe(_ => OnNextAction());
			skipButton.OnClickAsObservable().Subscribe(_ => OnSkipAction());
		}

		public void ShowStep(string text)
		{
			stepText.text = text;
			Activate();
		}
	}
}
