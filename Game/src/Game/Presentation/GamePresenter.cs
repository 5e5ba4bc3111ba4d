/*
 * Runs one match between the local player and a bot-driven opponent. Present builds the view and
 * two PlayerPresenters and wires the magic bottles and cross-player actions. A delayed start
 * sequence then hooks up end-game callbacks, the five-minute timer, the controllers and the
 * connection and background watchers. Every exit path (a board ending the game, the timer running
 * out, a lost connection, the app going to background) disposes the shared Subscriptions bag
 * first. Only a normal end plays the staged board animation before reporting the result and match
 * duration to the navigator.
 */
using System;
using System.Collections.Generic;
using AmplitudeMetrics;
using Bot;
using Functional;
using Functional.Maybe;
using MagicPointsDir.Factory;
using Monsters.Model;
using Powers.Actions;
using Shared.Infraestructure;
using Shared.Model;
using UniRx;
using Unit = UniRx.Unit;
using Utils;
using Game.Model;
using Game.Infraestructure;
using Utils.Extensions;

namespace Game.Presentation
{
    public class GamePresenter
    {
        private readonly GameViewFactory       gameViewFactory;
        private readonly Navigator             navigator;
        private readonly InternetStatus        status;
        private readonly MagicBottlePresenterFactory magicBottlePresenterFactoryP1;
        private readonly MagicBottlePresenterFactory magicBottlePresenterFactoryP2;
        
        private readonly MagicPointsActionsFactory magicPointsActionsFactoryP1;
        private readonly MagicPointsActionsFactory magicPointsActionsFactoryP2;

        /// <summary>
        /// Shared bag for the timer, connection watcher, magic bottles, bot and both player
        /// presenters; one Dispose in EndSubscriptions stops them all.
        /// </summary>
        private readonly Subscriptions          subscriptions = new Subscriptions();
        private          Game.View.GameView     view;
        private          PlayerPresenter    userPlayerPresenter;
        private          PlayerPresenter    opponentPlayerPresenter;
        /// <summary>
        /// Seconds counted by the timer; reported as the match duration in GameResult.
        /// </summary>
        private          int                timeElapsed;

        /// <summary>
        /// Leaves every field null, so Present cannot run on an instance built this way.
        /// </summary>
        protected GamePresenter() { }
        
        public GamePresenter(GameViewFactory gameViewFactory, Navigator navigator, InternetStatus status, MagicBottlePresenterFactory magicBottlePresenterFactoryP1, MagicBottlePresenterFactory magicBottlePresenterFactoryP2, MagicPointsActionsFactory magicPointsActionsFactoryP1, MagicPointsActionsFactory magicPointsActionsFactoryP2)
        {
            this.navigator             = navigator;
            this.gameViewFactory       = gameViewFactory;
            this.status                = status;
            
            this.magicPointsActionsFactoryP1 = magicPointsActionsFactoryP1;
            this.magicPointsActionsFactoryP2 = magicPointsActionsFactoryP2;
            
            this.magicBottlePresenterFactoryP1 = magicBottlePresenterFactoryP1;
            this.magicBottlePresenterFactoryP2 = magicBottlePresenterFactoryP2;
        }

        public void Present(Player currentPlayer, Player opponentPlayer)
        {
            view = gameViewFactory.Create();
            view.Activate();
            
            SetPlayer(currentPlayer);
            SetOpponent(opponentPlayer);
            
            // DoStart is called before the presenters below exist. Its closure only reads them
            // after the one-second delay and ShowReady, by which time Present has returned and
            // assigned both fields.
            DoStart(opponentPlayer);
            
            // The P1 factories always go with the user board and the P2 factories with the
            // opponent. This pairing must stay consistent with the magic bottles and the special
            // power repositories.
            userPlayerPresenter = new PlayerPresenter(view.userBoard, magicPointsActionsFactoryP1.CreateAddMagicPointsByMatchingGems());
            opponentPlayerPresenter = new PlayerPresenter(view.opponentBoard, magicPointsActionsFactoryP2.CreateAddMagicPointsByMatchingGems());
            
            magicBottlePresenterFactoryP1.Create(userPlayerPresenter.GetMagicBottleView()).Init(subscriptions);
            magicBottlePresenterFactoryP2.Create(opponentPlayerPresenter.GetMagicBottleView()).Init(subscriptions);
            
            // Attacks are aimed at the other player's presenter, while heal and break-gems act on
            // the player's own presenter.
            userPlayerPresenter.SetCrushAttackAction(new CrushAttackAction(opponentPlayerPresenter));
            opponentPlayerPresenter.SetCrushAttackAction(new CrushAttackAction(userPlayerPresenter));
            userPlayerPresenter.SetCrushHealAction(new CrushHealAction(userPlayerPresenter));
            opponentPlayerPresenter.SetCrushHealAction(new CrushHealAction(opponentPlayerPresenter));
            userPlayerPresenter.SetBreakTypeGemsAction(new BreakTypeGemsAction(userPlayerPresenter));
            opponentPlayerPresenter.SetBreakTypeGemsAction(new BreakTypeGemsAction(opponentPlayerPresenter));

            Metrics.StartGame(currentPlayer.GetMonster().GetName());
        }

        private void DoStart(Player opponentPlayer)
        {
            // Stops the current music, waits one second, starts gameplay music and waits for the
            // ready animation before wiring input and callbacks, so neither side can act during
            // the intro.
            Observable.ReturnUnit()
                .Do(_ => SoundManager.StopMusic().Subscribe())
                .Delay(TimeSpan.FromSeconds(1))
                .Do(_ => SoundManager.PlayGameplayMusic())
                .SelectMany(_ => view.ShowReady())
                .Do(_ =>
                {
                    subscriptions.Add(status.OnConnectionLost().Subscribe(__ => NoInternet()));
                    view.onApplicationBackground = ApplicationOnBackground;
                    // The game ends from the perspective of the local user, so the user's board
                    // ending means LOSE and the opponent's board ending means WIN.
                    userPlayerPresenter.EndGame = () => End(GameStatus.LOSE);
                    opponentPlayerPresenter.EndGame = () => End(GameStatus.WIN);

                    // A player's break-flashing event disrupts the other player's board, not its
                    // own.
                    userPlayerPresenter.BreakFlashing = () => BreakFlashing(opponentPlayerPresenter);
                    opponentPlayerPresenter.BreakFlashing = () => BreakFlashing(userPlayerPresenter);

                    userPlayerPresenter.OpponentFalling = () => opponentPlayerPresenter.GetFalling();
                    opponentPlayerPresenter.OpponentFalling = () => userPlayerPresenter.GetFalling();
                    
                    StartTimer();

                    var opponentScore = opponentPlayer.GetUser().GetScore();
                    
                    var ownSpecialPowerAction = new SpecialPowerAction(userPlayerPresenter, opponentPlayerPresenter, magicPointsActionsFactoryP1.GetMagicPointsRepository());
                    var opponentSpecialPowerAction = new SpecialPowerAction(opponentPlayerPresenter, userPlayerPresenter, magicPointsActionsFactoryP2.GetMagicPointsRepository());

                    new UserController(userPlayerPresenter, ownSpecialPowerAction, view.GetInput());
                    
                    // The bot receives the shared subscriptions, so its activity is disposed
                    // together with the rest of the match.
                    new BotController(opponentPlayerPresenter, opponentSpecialPowerAction, subscriptions, magicPointsActionsFactoryP2.CreateGetMagicPoints(), opponentScore);
                            
                    userPlayerPresenter.AddSubscriptions(subscriptions);
                    opponentPlayerPresenter.AddSubscriptions(subscriptions);

                    // Players start only after their subscriptions are registered, so anything
                    // they subscribe to is covered by the shared Dispose.
                    userPlayerPresenter.DoStart();
                    opponentPlayerPresenter.DoStart();
                }).Subscribe();
        }

        private void BreakFlashing(PlayerPresenter playerPresenter)
        {
            var actions = new List<Action>();
            actions.Add(playerPresenter.RotateScreen);
            actions.Add(playerPresenter.BlockCycle);
            actions.Add(playerPresenter.GreyScale);
            
            // Applies one of the three disruptions, as picked by the Random extension on the list.
            actions.Random().Invoke();
        }

        /// <summary>
        /// Counts down 300 one-second ticks. On each tick the Do updates the view before TakeWhile
        /// checks the predicate. At tick 300, remainingTime becomes 0 and the view shows 0.
        /// TakeWhile then completes, and Last emits the value from tick 299, which triggers
        /// End(DRAW) with timeElapsed at 300. If the bag is disposed earlier, Last never emits, so
        /// no draw is reported.
        /// </summary>
        private void StartTimer()
        {
            timeElapsed = 0;
            var remainingTime = 300;

            var disposable = Observable.Interval(TimeSpan.FromSeconds(1))
                .Do(_ =>
                {
                    timeElapsed++;
                    remainingTime--;
                    view.SetTime(remainingTime);
                })
                .TakeWhile(_ => remainingTime > 0)
                .Last()
                .Do(_ => End(GameStatus.DRAW))
                .Subscribe();
            
            subscriptions.Add(disposable);
        }
        
        private int GetMatchDuration()
        {
            return timeElapsed;
        }

        /// <summary>
        /// Also detaches the background callback, so a later background event cannot call GameLeft
        /// after the match has ended.
        /// </summary>
        private void EndSubscriptions()
        {
            subscriptions.Dispose();
            view.onApplicationBackground = null;
        }
        
        private void SetPlayer(Player player)
        {
            string       playerName  = player.GetUser().GetUsername();
            // GetType here returns a MonsterType, so it is the monster's own method rather than
            // Object.GetType.
            MonsterType  monsterType = player.GetMonster().GetType();
            
            view.SetPlayer(playerName, monsterType);
        }

        private void SetOpponent(Player player)
        {
            string       playerName  = player.GetUser().GetUsername();
            MonsterType  monsterType = player.GetMonster().GetType();
            
            view.SetOpponent(playerName, monsterType);
        }

        public void Hide()
        {
            // After this, view is null, so any later call that uses the view would fail.
            view.Destroy();
            view = null;
        }

        /// <summary>
        /// Subscriptions are disposed first, so the timer, bot, connection watcher and player
        /// callbacks cannot trigger a second end while the animation runs. The result modal is
        /// shown only after the whole end animation has emitted.
        /// </summary>
        private void End(GameStatus gameStatus)
        {
            EndSubscriptions();
            SoundManager.StopMusic().Subscribe();
            CleanPlayersMagicPoints();

            EndOfGameAnimation(gameStatus).Subscribe(_ =>
            {
                navigator.ShowEndModal(new GameResult(gameStatus, GetMatchDuration()));
            });
        }

        private void CleanPlayersMagicPoints()
        {
            // Both players' magic point stores are emptied at every normal end, whatever the
            // result.
            magicPointsActionsFactoryP1.CreateClearMagicPoints().Execute();
            magicPointsActionsFactoryP2.CreateClearMagicPoints().Execute();
        }

        private IObservable<Unit> EndOfGameAnimation(GameStatus gameStatus)
        {
            // Runs four stages in sequence; each stage starts only when the previous one emits.
            return Observable.ReturnUnit()
                .SelectMany(_ => CrushFallings())
                .SelectMany(_ => FillBoardWithBlocks(gameStatus))
                .SelectMany(_ => DestroyRemainingGems())
                .SelectMany(_ => UnFillBoardWithBlocks());
        }

        private IObservable<Unit> CrushFallings()
        {
            var crushOwnFalling = userPlayerPresenter.CrushFalling();
            var crushOpponentFalling = opponentPlayerPresenter.CrushFalling();
            
            // Merge followed by Last emits once, after both boards have completed. It needs at
            // least one value from either side; Rx's Last fails on an empty sequence.
            return Observable.Merge(crushOwnFalling, crushOpponentFalling).Last();
        }

        private IObservable<Unit> FillBoardWithBlocks(GameStatus gameStatus)
        {
            // The 0.4 s pause separates the two boards' fills for a win or loss and follows the
            // simultaneous fill for a draw.
            var defaultDelay = TimeSpan.FromSeconds(0.4);

            IObservable<Unit> blockSelection = Observable.ReturnUnit();

            switch (gameStatus)
            {
                // The loser's board fills first: for LOSE the user's board fills, then after the
                // pause the opponent's. WIN is the mirror case.
                case GameStatus.LOSE:
                    blockSelection = userPlayerPresenter.FillBoardWithBlocks()
                        .Delay(defaultDelay)
                        .SelectMany(_ => opponentPlayerPresenter.FillBoardWithBlocks());
                    break;
                case GameStatus.WIN:
                    blockSelection = opponentPlayerPresenter.FillBoardWithBlocks()
                        .Delay(defaultDelay)
                        .SelectMany(_ => userPlayerPresenter.FillBoardWithBlocks());
                    break;
                // In a draw both boards fill at once, then the pause follows.
                case GameStatus.DRAW:
                    blockSelection = Observable.Merge(opponentPlayerPresenter.FillBoardWithBlocks(), userPlayerPresenter.FillBoardWithBlocks())
                        .Last()
                        .Delay(defaultDelay);
                    break;
            }

            // Any other status leaves the single immediate unit, so the animation moves straight
            // on.
            return blockSelection;
        }
        
        private IObservable<Unit> DestroyRemainingGems()
        {
            var destroyOwnGems = userPlayerPresenter.DestroyRemainingGems();
            var destroyOpponentGems = opponentPlayerPresenter.DestroyRemainingGems();
            
            return Observable.Merge(destroyOwnGems, destroyOpponentGems).Last();
        }

        private IObservable<Unit> UnFillBoardWithBlocks()
        {
            var unfillOwnBlocks = userPlayerPresenter.UnFillBoardOfBlocks();
            var unfillOpponentBlocks = opponentPlayerPresenter.UnFillBoardOfBlocks();
            
            return Observable.Merge(unfillOwnBlocks, unfillOpponentBlocks).Last();
        }
        
        private void ApplicationOnBackground()
        {
            // Leaving the app only abandons the match when this feature flag is on; otherwise the
            // background event is ignored.
            var enableBackgroundListener = DevTools.ApplicationProperties.GetBool("feature.background_checker.enabled");

            if (enableBackgroundListener)
            {
                GameLeft();
            }
        }

        /// <summary>
        /// Unlike End, this path skips the end animation and the result modal and does not clear
        /// magic points.
        /// </summary>
        private void GameLeft()
        {
            EndSubscriptions();
            SoundManager.StopMusic().Subscribe();
            navigator.GameLeft();
        }

        /// <summary>
        /// Same teardown as GameLeft, but the navigator shows the in-game no-internet screen
        /// instead.
        /// </summary>
        private void NoInternet()
        {
            EndSubscriptions();
            SoundManager.StopMusic().Subscribe();
            navigator.NoInternetInsideGame();
        }
    }
}
