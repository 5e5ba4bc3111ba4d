/*
 * Drives the monster selector screen. The constructor wires the view's button events and the
 * monster service's unlock event to handlers, and Present plays music, shows the stored username
 * and focuses the current monster. Every change of focus decides from the selected monster's lock
 * state whether a buy button, with its cost and whether gold covers it, or a play button is shown.
 * It also refreshes each monster's animation and enabled look. Buy and play check connectivity
 * first and route to the no-internet screen when disconnected. Play saves the typed username,
 * builds a Player from it and the selected monster, and waits for a searched opponent before
 * opening the game.
 */
using System;
using Selector.View;
using Shared.Infraestructure;
using Utils;
using UniRx;
using Inventories.Service;
using Monsters.Model;
using Monsters.Services;
using Monsters.View;
using Search.Actions;
using Shared.Model;
using Users.Model;
using Users.Service;

namespace Selector.Presentation {
    public class SelectorPresenter {
        private readonly SelectorView view;
        private readonly SearchAction searchAction;
        private readonly UserService userService;
        private readonly MonsterService monsterService;
        private readonly InventoryService inventoryService;
        private readonly InternetStatus status;
        private readonly Navigator navigator;
        private readonly Subscriptions subscriptions;

        /// <summary>
        /// Usable only by subclasses; it leaves every field null and subscribes to no events.
        /// </summary>
        protected SelectorPresenter() {
        }

        public SelectorPresenter(SelectorView view,
            SearchAction searchAction,
            UserService userService,
            MonsterService monsterService,
            InventoryService inventoryService,
            InternetStatus status,
            Navigator navigator) {
            this.view = view;
            this.searchAction = searchAction;
            this.userService = userService;
            this.monsterService = monsterService;
            this.inventoryService = inventoryService;
            this.navigator = navigator;
            this.status = status;
            subscriptions = new Subscriptions();

            // Handlers are live from construction onward, so taps or unlocks can reach them even
            // before Present runs.
            view.OnPlayAction += OnPlay;
            view.OnLeftAction += OnLeft;
            view.OnRightAction += OnRight;
            view.OnBuyAction += OnBuy;

            monsterService.OnUnlock += OnUnlockMonster;
        }

        public void Present() {
            SoundManager.PlaySelectorMusic();
            User user = userService.Load();
            view.SetUsername(user.GetUsername());
            view.Activate();
            view.Appear();
            FocusMonster();
            view.SetButtonsEnable(true);
            AmplitudeMetrics.Metrics.NavigateSelector();
        }

        public void Hide() {
            view.HideUp();
        }

        /// <summary>
        /// Works on the currently selected view rather than looking up monsterType. SetActionButton
        /// then re-reads the lock state from the service to choose between the buy and play
        /// buttons.
        /// </summary>
        void OnUnlockMonster(MonsterType monsterType) {
            MonsterView monsterView = view.GetSelectedMonster();
            monsterView.ShowEnable(true);
            monsterView.SetAnimated(true);
            view.ShowConfettis();
            SoundManager.PlayBuyMonser();
            SetActionButton();
        }

        /// <summary>
        /// The view must move its selection before FocusMonster runs, because FocusMonster reads
        /// the selected monster from the view.
        /// </summary>
        private void OnRight() {
            SoundManager.PlaySelectorArrow();
            view.Right();
            FocusMonster();
        }

        private void OnLeft() {
            SoundManager.PlaySelectorArrow();
            view.Left();
            FocusMonster();
        }

        /// <summary>
        /// The modal opens whatever the gold amount is; the gold check only affects how the buy
        /// button is shown.
        /// </summary>
        private void OnBuy() {
            if (status.IsDisconnected()) {
                navigator.NoInternet();
                return;
            }
            Monster selectedMonster = this.monsterService.GetByType(view.GetSelectedMonster().GetType());
            navigator.ShowBuyModal(selectedMonster);
        }

        /// <summary>
        /// Buttons are disabled before the search starts so repeated taps cannot start a second
        /// search. Only Present, or a failed search, turns them back on.
        /// </summary>
        void OnPlay() {
            if (status.IsDisconnected()) {
                navigator.NoInternet();
                return;
            }
            view.SetButtonsEnable(false);
            User user = userService.Load();
            // The name typed in the view is saved before the search starts, so the Player built
            // below carries it.
            UpdateUsername(user);
            Monster selectedMonster = this.monsterService.GetByType(view.GetSelectedMonster().GetType());
            Player player = new Player(user, selectedMonster);
            SoundManager.PlayGo();
            // The search is keyed by the user's score. Subscriptions are disposed and the game
            // opens only when an opponent arrives, and an error in the search enables the buttons
            // again so the player can retry.
            Observable.Return(Unit.Default)
                .SelectMany(_ => searchAction.Execute(user.GetScore()))
                .Do(opponent => {
                    EndSubscriptions();
                    SoundManager.PlayMatch();
                    navigator.GoToGame(player, opponent);
                }).Subscribe(_ => { }, _ => view.SetButtonsEnable(true));
        }

        void UpdateUsername(User user) {
            user.SetUsername(view.GetUsername());
            userService.Save(user);
        }

        void FocusMonster() {
            SetActionButton();
            SetMonsterStatus();
        }

        void EndSubscriptions() {
            subscriptions.Dispose();
        }

        /// <summary>
        /// For a locked monster costing 100, gold 80 gives ShowBuyButton(100, false) and gold 100
        /// gives ShowBuyButton(100, true).
        /// </summary>
        void SetActionButton() {
            MonsterView selectedMonster = view.GetSelectedMonster();
            Monster monster = monsterService.GetByType(selectedMonster.GetType());
            if (monster.IsLocked()) {
                int gold = inventoryService.GetAmount();
                bool enoughGold = HasEnoughGold(gold, monster);
                view.ShowBuyButton(monster.GetCost(), enoughGold);
            }
            else {
                view.ShowPlayButton();
            }
        }

        /// <summary>
        /// The comparison is inclusive, so gold exactly equal to the cost counts as enough.
        /// </summary>
        static bool HasEnoughGold(int gold, Monster selectedMonster) {
            return gold >= selectedMonster.GetCost();
        }

        /// <summary>
        /// Only the selected monster animates, and only if it is unlocked. Locked monsters are
        /// drawn disabled.
        /// </summary>
        void SetMonsterStatus() {
            // For example, an unlocked monster that is not selected is drawn enabled but still,
            // and a selected locked one is drawn disabled and still. Picture and name are set
            // again from each view's type on every focus.
            MonsterView selectedMonsteView = view.GetSelectedMonster();
            view.GetMonsters().ForEach(monsterView => {
                Monster monster = monsterService.GetByType(monsterView.GetType());
                bool isSelected = monsterView.GetType().Equals(selectedMonsteView.GetType());
                bool animate = monster.IsUnlocked() && isSelected;
                monsterView.SetAnimated(animate);
                monsterView.ShowEnable(monster.IsUnlocked());
                monsterView.SetMonsterPicture(monsterView.GetType());
                monsterView.SetMonsterName(monsterView.GetType());
            });
        }
    }
}
