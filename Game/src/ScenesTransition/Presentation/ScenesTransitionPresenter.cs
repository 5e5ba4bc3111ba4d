using Shared.View;

namespace ScenesTransition.Presentation
{
	/// <summary>
	/// Covers the screens while they change.
	/// </summary>
	public class ScenesTransitionPresenter
	{
		private readonly FadeView view;

		public ScenesTransitionPresenter(FadeView view)
		{
			this.view = view;
		}

		public void Show()
		{
			view.FadeIn();
		}

		public void Hide()
		{
			view.FadeOut();
		}
	}
}
