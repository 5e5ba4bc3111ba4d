/*
 * Builds the Main scene once at Start: each service is created a single time and handed to every
 * presenter that takes it, so the gold in one InventoryService and the unlocks in one
 * MonsterService are seen alike by the selector, buy modal, inventory and end screen.
 */
using Ads;
using AmplitudeMetrics;
using Buy.Presentation;
using Buy.View;
using Game.Infraestructure;
using Game.Presentation;
using GameEndedModal.Presentation;
using GameEndedModal.View;
using Inventories.Presentation;
using Inventories.Service;
using Inventories.View;
using LostConnectionModal.Presentation;
using LostConnectionModal.View;
using MagicPointsDir.Factory;
using MagicPointsDir.Model;
using Monsters.Services;
using ScenesTransition.Presentation;
using Search.Actions;
using Search.Infraestructure;
using Search.View;
using Selector.Presentation;
using Selector.View;
using Shared.Infraestructure;
using Shared.View;
using Tutorial;
using UnityEngine;
using Users.Model;
using Users.Service;
using VersusTransition.Presentation;
using VersusTransition.View;

/// <summary>
/// The root of the Main scene: creates the services and presenters, joins them through the
/// Navigator and shows the first screen. Every screen sits under the banner detector.
/// </summary>
public class Main : MonoBehaviour
{
	/// <summary>
	/// Parent of every screen; its show and hide signals drive the banner ads, and GameViewFactory
	/// places each match screen under its transform.
	/// </summary>
	[SerializeField] private BannerShowerDetector screens;
	[SerializeField] private TutorialView tutorialView;
	[SerializeField] private SelectorView selectorView;
	[SerializeField] private SearchView searchView;
	[SerializeField] private VersusTransitionView versusTransitionView;
	[SerializeField] private BuyModalView buyModalView;
	[SerializeField] private GameEndedView gameEndedView;
	[SerializeField] private ErrorModalView errorModalView;
	[SerializeField] private FadeView scenesTransitionView;
	[SerializeField] private InventoryView inventoryView;

	private AdsService adsService;

	private void Start()
	{
		var userService = new UserService();
		var monsterService = new MonsterService();
		var inventoryService = new InventoryService();
		var status = new InternetStatus();
		// Each player gets a separate repository, so the two bottles fill apart; the same two
		// factories go to the game presenter and to the bottle presenter factories, so each bottle
		// reads the points its match adds.
		var magicPointsActionsFactoryP1 = new MagicPointsActionsFactory(new MagicPointsRepository());
		var magicPointsActionsFactoryP2 = new MagicPointsActionsFactory(new MagicPointsRepository());

		adsService = new AdsService();
		// Metrics is given a function rather than a profile, so it can build the user's name, gold
		// and score afresh whenever it calls it.
		Metrics.Initialize(() =>
		{
			var user = userService.Load();
			return new MetricsUserProfile(user.GetUsername(), inventoryService.GetAmount(), user.GetScore());
		});
		// Banner ads follow the detector: its OnShow and OnHide go straight to AdsService.
		screens.OnShow = adsService.ShowBanner;
		screens.OnHide = adsService.HideBanner;

		// Presenters that navigate get this navigator at construction; all are registered before
		// any navigation starts.
		var navigator = new Navigator();
		navigator.AddPresenter(new GamePresenter(new GameViewFactory(screens.transform), navigator, status,
			new MagicBottlePresenterFactory(magicPointsActionsFactoryP1), new MagicBottlePresenterFactory(magicPointsActionsFactoryP2),
			magicPointsActionsFactoryP1, magicPointsActionsFactoryP2));
		navigator.AddPresenter(new TutorialPresenter(tutorialView, navigator));
		navigator.AddPresenter(new VersusTransitionPresenter(versusTransitionView));
		navigator.AddPresenter(new SelectorPresenter(selectorView, new SearchAction(searchView, new UsernameRepository(), monsterService),
			userService, monsterService, inventoryService, status, navigator));
		navigator.AddPresenter(new ScenesTransitionPresenter(scenesTransitionView));
		navigator.AddPresenter(new GameEndedPresenter(gameEndedView, inventoryService, navigator));
		navigator.AddPresenter(new InventoryPresenter(inventoryView, inventoryService));
		navigator.AddPresenter(new BuyModalPresenter(buyModalView, monsterService, inventoryService));
		navigator.AddPresenter(new ErrorModalPresenter(errorModalView));

		// The tutorial is the first screen shown, once every presenter has been added.
		navigator.GoToTutorial();
	}
}
