/*
 * Fades a view's CanvasGroup alpha linearly over the given duration.
 */
using Standard_Assets.Assets.Package;
using UniRx;
using UnityEngine;
using Garvotor.Utilities;

namespace Shared.View
{
	public class FadeView : View
	{
		public void FadeIn(float duration = 1)
		{
			// The view is activated before the tween so the fade in is visible from its first
			// value.
			Activate();
			var canvasGroup = GetComponent<CanvasGroup>();
			RxTween.Make(0, 1, duration, Easings.Linear)
				.Do(alpha => canvasGroup.alpha = alpha)
				.Last()
				.Subscribe();
		}

		public void FadeOut(float duration = 1)
		{
			var canvasGroup = GetComponent<CanvasGroup>();
			// Deactivation waits for Last, so the view hides only after the tween's final value is
			// applied.
			RxTween.Make(1, 0, duration, Easings.Linear)
				.Do(alpha => canvasGroup.alpha = alpha)
				.Last()
				.Do(_ => Desactivate())
				.Subscribe();
		}
	}
}
