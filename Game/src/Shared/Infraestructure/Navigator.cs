/*
 * Holds one presenter for each screen and modal, registered through the AddPresenter overloads,
 * and turns their show and hide calls into screen changes. Timed changes are Rx chains with
 * delays, so the steps after a Delay run later rather than inside the call. Each navigation uses
 * the presenters it needs, so those must be added before it is called.
 */
using System;
using Buy.Presentation;
using Game.Presentation;
using GameEndedModal.Presentation;
using Inventories.Presentation;
using LostConnectionModal.Presentation;
using Monsters.Model;
using ScenesTransition.Presentation;
using Selector.Presentation;
using Shared.Model;
using Tutorial;
using UniRx;
using VersusTransition.Presentation;

namespace Shared.Infraestructure
{

	public class Navigator
	{
		private GamePresenter gamePresenter;
		private TutorialPresenter tutorialPresenter;
		private VersusTransitionPresenter versusTransitionPresenter;
		private SelectorPresenter selectorPresenter;
		private ScenesTransitionPresenter scenesTransitionPresenter;
		private GameEndedPresenter gameEndedPresenter;
		private InventoryPresenter inventoryPresenter;
		private BuyModalPresenter buyModalPresenter;
		private ErrorModalPresenter errorModalPresenter;

		public void AddPresenter(GamePresenter gamePresenter)
		{
			this.gamePresenter = gamePresenter;
		}

		public void AddPresenter(TutorialPresenter tutorialPresenter)
		{
			this.tutorialPresenter = tutorialPresenter;
		}

		public void AddPresenter(VersusTransitionPresenter versusTransitionPresenter)
		{
			this.versusTransitionPresenter = versusTransitionPresenter;
		}

		public void AddPresenter(SelectorPresenter selectorPresenter)
		{
			this.selectorPresenter = selectorPresenter;
		}

		public void AddPresenter(ScenesTransitionPresenter scenesTransitionPresenter)
		{
			this.scenesTransitionPresenter = scenesTransitionPresenter;
		}

		public void AddPresenter(GameEndedPresenter gameEndedPresenter)
		{
			this.gameEndedPresenter = gameEndedPresenter;
		}

		public void AddPresenter(InventoryPresenter inventoryPresenter)
		{
			this.inventoryPresenter = inventoryPresenter;
		}

		public void AddPresenter(BuyModalPresenter buyModalPresenter)
		{
			this.buyModalPresenter = buyModalPresenter;
		}

		public void AddPresenter(ErrorModalPresenter errorModalPresenter)
		{
			this.errorModalPresenter = errorModalPresenter;
		}

		public void GoToTutorial()
		{
			tutorialPresenter.Present();
		}

		public void GoToSelector()
		{
			// The inventory is presented one second after the selector.
			selectorPresenter.Present();
			
			Observable.ReturnUnit()
				.Delay(TimeSpan.FromSeconds(1))
				.Do(_ => inventoryPresenter.Present())
				.Subscribe();
		}

		public void GoToGame(Player current, Player opponent)
		{
			// Timeline: the versus transition shows at once, and the selector hides one second
			// later. After two more seconds the inventory hides, the game is presented and the
			// versus transition hides.
			Observable.ReturnUnit()
				.Do(_ => versusTransitionPresenter.Show(current, opponent))
				.Delay(TimeSpan.FromSeconds(1))
				.Do(_ => selectorPresenter.Hide())
				.Delay(TimeSpan.FromSeconds(2))
				.Do(_ => inventoryPresenter.Hide())
				.Do(_ => gamePresenter.Present(current, opponent))
				.Do(_ => versusTransitionPresenter.Hide())
				.Subscribe();
		}

		public void ReturnToSelector()
		{
			// Timeline: the end modal hides and the scene transition shows at once. After one
			// second the game hides and the selector and inventory are presented, and one second
			// later the transition hides.
			Observable.ReturnUnit()
				.Do(_ => gameEndedPresenter.Hide())
				.Do(_ => scenesTransitionPresenter.Show())
				.Delay(TimeSpan.FromSeconds(1))
				.Do(_ => gamePresenter.Hide())
				.Do(_ => selectorPresenter.Present())
				.Do(_ => inventoryPresenter.Present())
				.Delay(TimeSpan.FromSeconds(1))
				.Do(_ => scenesTransitionPresenter.Hide())
				.Subscribe();
		}

		public void ShowEndModal(GameResult gameResult)
		{
			Observable.ReturnUnit().Do(_ => { gameEndedPresenter.Present(gameResult); })
				.Subscribe();
		}

		public void ShowBuyModal(Monster monster)
		{
			Observable.ReturnUnit().Do(_ => { buyModalPresenter.Present(monster); })
				.Subscribe();
		}

		public void NoInternet()
		{
			// Dismissing this error only hides the modal, while the in-game variant below also
			// returns to the selector.
			errorModalPresenter.Show(ErrorType.INTERNET_ERROR, () => { errorModalPresenter.Hide(); });
		}

		public void NoInternetInsideGame()
		{
			errorModalPresenter.Show(ErrorType.INTERNET_ERROR, () =>
			{
				errorModalPresenter.Hide();
				ReturnToSelector();
			});
		}

		public void GameLeft()
		{
			// Leaving the game sends the player back to the selector once the modal is dismissed.
			errorModalPresenter.Show(ErrorType.GAME_LEFT_ERROR, () =>
			{
				errorModalPresenter.Hide();
				ReturnToSelector();
			});
		}
	}

}
