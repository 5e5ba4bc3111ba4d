using AmplitudeMetrics;
using Shared.Infraestructure;
using Translator;

namespace Tutorial
{
	/// <summary>
	/// A few steps of how to play; the last one, or a skip, leads to the selector.
	/// </summary>
	public class TutorialPresenter
	{
		private const int STEPS = 3;

		private readonly TutorialView view;
		private readonly Navigator navigator;
		private int step;

		public TutorialPresenter(TutorialView view, Navigator navigator)
		{
			this.view = view;
			this.navigator = navigator;
			view.OnNextAction += Next;
			view.OnSkipAction += Skip;
		}

		public void Present()
		{
			step = 1;
			ShowStep();
		}

		private void Next()
		{
			if (step == STEPS)
			{
				Finish();
				return;
			}
			step++;
			ShowStep();
		}

		private void Skip()
		{
			Metrics.SkipTutorial(step);
			Finish();
		}

		private void ShowStep()
		{
			view.ShowStep(TranslatorService.Get("tutorial." + step));
		}

		private void Finish()
		{
			view.Desactivate();
			navigator.GoToSelector();
		}
	}
}
