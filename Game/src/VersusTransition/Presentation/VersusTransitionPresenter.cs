/*
 * Fills the versus screen with both players' usernames and monster names, current player first,
 * and hides it again by deactivating the view.
 */
using Shared.Model;
using VersusTransition.View;

namespace VersusTransition.Presentation
{
	public class VersusTransitionPresenter
	{
		private readonly VersusTransitionView view;

		public VersusTransitionPresenter(VersusTransitionView view)
		{
			this.view = view;
		}

		public void Show(Player current, Player opponent)
		{
			view.Show(current.GetUser().GetUsername(), current.GetMonster().GetName(),
				opponent.GetUser().GetUsername(), opponent.GetMonster().GetName());
		}

		public void Hide()
		{
			view.Desactivate();
		}
	}
}
