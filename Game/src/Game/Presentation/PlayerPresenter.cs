/*
 * Runs one player's board as a chain of Rx steps. Each loop checks for game over, builds a falling
 * piece from the previewed next block and steps it down on a timer. On collision it either stores
 * the piece's gems or plays a magic-stone effect, then matches, cascades and starts the next loop.
 * Queued special powers play between steps, and the class also exposes board operations such as
 * breaking gems, adding or removing rows of block gems and crushing the falling piece. Every
 * subscription goes into the shared Subscriptions object, so AddSubscriptions must run before
 * DoStart, and the crush and break actions must be set before a magic stone lands.
 */
using Model;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Functional.Maybe;
using Game.View;
using MagicPointsDir.Actions;
using MagicPointsDir.View;
using Powers;
using Powers.Actions;
using Powers.PowerTypes;
using Game.Infraestructure;
using NextBlocks.Presentation;
using Services.Domain;
using Services;
using Utils.Extensions;
using Utils;
using DevTools;

namespace Game.Presentation
{
    public class PlayerPresenter
    {
        private readonly RotateScreen rotateScreen;
        private readonly BlockCycle blockCycle;
        private readonly GreyScale greyScale;
        private readonly List<Power> powers;
        private readonly BoardView view;
        private readonly AddMagicPointsByMatchingGems addMagicPointsByMatchingGems;
        private readonly SpecialPowerAction specialPowerAction;
        private readonly NextBlockPresenter nextBlockPresenter;
        /// <summary>
        /// Queue of powers played between steps of the falling piece; AddSpecialPower keeps at most
        /// one CrushFalling in it.
        /// </summary>
        private readonly List<IPower> specialPowers;

        private CrushAttackAction crushAttackAction;
        private CrushHealAction crushHealAction;
        private BreakTypeGemsAction breakTypeGemsAction;
        private Falling falling;
        private Subscriptions subscriptions;
        /// <summary>
        /// Number of 30 ms ticks to wait before each step down: 15 at slow speed and 1 at fast.
        /// </summary>
        private int skipLimits;

        /// <summary>
        /// Board height in rows and the width of a row; columns run from -3 to 3, the same range
        /// CanMove allows.
        /// </summary>
        private int BOARD_ROWS = 16;
        private int NUMBER_OF_BLOCKS_PER_LINE = 7;
        private int MAGIC_CRUSH_ATTACK_INTENSITY = 2;

        private readonly CombosService combosService = new CombosService();
        /// <summary>
        /// Starts at -1 so the first StartLoop brings it to 0. With an interval of 5, loops one to
        /// five count 0 to 4, and the sixth reaches 5, flags the next block as magic and resets to
        /// 0.
        /// </summary>
        private int lapsCount = -1;

        /// <summary>
        /// These callbacks are invoked without a null check, so each one must be assigned before
        /// its path runs: StartOfLoop on every loop, EndGame when a gem reaches the top,
        /// BreakFlashing when a flashing gem breaks, and OpponentFalling through
        /// GetOpponentFalling.
        /// </summary>
        public Action<Falling, Storage> StartOfLoop;
        public Action EndGame;
        public Action BreakFlashing;
        public Func<Maybe<Falling>> OpponentFalling;

        public PlayerPresenter(BoardView view, AddMagicPointsByMatchingGems addMagicPointsByMatchingGems)
        {
            this.view = view;
            this.addMagicPointsByMatchingGems = addMagicPointsByMatchingGems;
            specialPowers = new List<IPower>();

            rotateScreen = new RotateScreen(OnStartEffect, OnEndEffect);
            blockCycle = new BlockCycle(OnStartEffect, OnEndEffect);
            greyScale = new GreyScale(OnStartEffect, OnEndEffect);

            powers = new List<Power> { rotateScreen, blockCycle, greyScale };
            nextBlockPresenter = new NextBlockPresenter(view.GetNextBlock());

            SetSlowSpeed();
        }

        public MagicBottleView GetMagicBottleView()
        {
            return view.GetMagicBottleView();
        }

        public void DoStart()
        {
            // The preview must be filled before StartLoop, which builds the falling piece from the
            // preview's gems.
            PopulateNextBlock();
            StartLoop();
        }

        public void SetCrushAttackAction(CrushAttackAction crushAttackAction)
        {
            this.crushAttackAction = crushAttackAction;
        }

        public void SetCrushHealAction(CrushHealAction crushHealAction)
        {
            this.crushHealAction = crushHealAction;
        }

        public void SetBreakTypeGemsAction(BreakTypeGemsAction breakTypeGemsAction)
        {
            this.breakTypeGemsAction = breakTypeGemsAction;
        }

        public Maybe<Falling> GetOpponentFalling()
        {
            return OpponentFalling();
        }

        private void PopulateNextBlock()
        {
            nextBlockPresenter.Present();

            // While the grey-scale power is active, newly shown preview gems are registered with
            // it too.
            if (greyScale.IsActive())
            {
                SetGrayscale(nextBlockPresenter.GetGems());
            }
        }

        private void StartLoop()
        {
            // Game over is checked once per loop, before a new piece is created.
            if (GameEnded()) EndGame();
            else
            {
                lapsCount++;

                if(lapsCount == ApplicationProperties.GetInt("stone.magic.interval"))
                {
                    nextBlockPresenter.nextBlockIsMagicBlock = true;
                    lapsCount = 0;
                }

                // The piece copies the current preview's gems, so this must come before
                // PopulateNextBlock refreshes the preview.
                falling = CreateFalling(nextBlockPresenter.GetGems());
                PopulateNextBlock();
                NotifyStartOfLoop();
                MoveDown();
            }
        }

        private bool GameEnded()
        {
            return view.GetStorage().SomeGemReachsTop();
        }

        private void MoveDown()
        {
            // One step waits for the tick count and tries to move down. If the piece moved, queued
            // powers play; if not, the collision is handled. The power handler calls MoveDown
            // again, which keeps the piece falling step by step.
            var subscription = TryMoveDown()
                .DoOnTrue(SpecialPowerEffect)
                .DoOnFalse(CollideFalling)
                .Subscribe();

            subscriptions.Add(subscription);
        }

        private void SpecialPowerEffect()
        {
            // Checked before the powers play, since the played powers are removed afterwards.
            bool fallingCrushed = SpecialPowerHasCrushFalling();
            
            // Powers play one after another, and those played leave the queue only after all of
            // them finish; one added meanwhile plays on the next step. If a CrushFalling ran, the
            // piece is gone, so a new loop starts instead of another step down.
            var playedPowers = specialPowers.ToList();
            var subscription = PowerAnimations()
                .Subscribe(_ => {
                    specialPowers.RemoveAll(playedPowers.Contains);

                    if(fallingCrushed) StartLoop();
                    else MoveDown();
                });

            subscriptions.Add(subscription);
        }

        private bool SpecialPowerHasCrushFalling()
        {
            return specialPowers.Any(specialPower => specialPower is CrushFalling);
        }

        private IObservable<Unit> PowerAnimations()
        {
            // Starts with a unit, so an empty queue completes at once and the step goes on.
            var powerAnimations = Observable.ReturnUnit();
            specialPowers.ForEach(power => powerAnimations = powerAnimations.SelectMany(_ => power.Execute()));

            return powerAnimations;
        }

        private IObservable<bool> TryMoveDown()
        {
            // The counter is local to this step, so each call starts from zero. skipLimits is read
            // on every tick, so a speed change takes effect mid-wait. At 15 ticks of 30 ms a slow
            // step waits about 450 ms, while a fast step waits one tick.
            var skipedIntervals = 0;
            
            return Observable.Interval(TimeSpan.FromMilliseconds(30))
                .Do(_ => skipedIntervals++)
                .First(_ => skipedIntervals >= skipLimits)
                .SelectMany(_ => falling.MoveDown());
        }

        private void CollideFalling()
        {
            falling.MarkAsCollided();
            SoundManager.PlayCollideFalling();

            // The lowest gem of the piece (smallest Y) decides whether it lands as a magic stone.
            Gem collisionGem = GetCollisionGem();

            // A magic stone is not stored; its effect runs and the piece breaks instead, and then
            // the same matching flow follows.
            if(collisionGem.IsMagicGem()) CollideMagicStone(collisionGem);
            else CollideNormalStone();
        }

        private void CollideNormalStone()
        {
            StoreGems();
            ContinueFlow();
        }

        private void CollideMagicStone(Gem gem)
        {
            var subscription = MagicStoneEffects(gem)
                .Do(_ => ContinueFlow())
                .Subscribe();

            subscriptions.Add(subscription);
        }

        private void ContinueFlow()
        {
            // Matching and cascades finish first, then the character mood updates, and after half
            // a second the next loop starts.
            subscriptions.Add(MatchGems()
                .Do(_ => UpdateMonsterMood())
                .Delay(TimeSpan.FromSeconds(0.5))
                .Do(_ => StartLoop())
                .Subscribe()
            );
        }

        private Gem GetCollisionGem()
        {
            return falling.GetGems().OrderBy(gem => gem.GetY()).First();
        }

        private IObservable<Unit> MagicStoneEffects(Gem collisionGem)
        {
            var effect = Observable.ReturnUnit();
             // These are independent ifs with no else, so a gem of none of these types yields the
             // plain unit and the flow still continues. Heal and attack run alongside the piece
             // breaking and wait for both to end; crush heal breaks the piece only after its
             // action emits.
             if(collisionGem.GetType() == Game.Model.GemType.MAGIC_GEMS_HEAL)
             {
                effect = breakTypeGemsAction.Execute(collisionGem).Merge(falling.Break()).Last();
             }
             if(collisionGem.GetType() == Game.Model.GemType.MAGIC_CRUSH_ATTACK)
             {
                effect = crushAttackAction.Execute(MAGIC_CRUSH_ATTACK_INTENSITY).Merge(falling.Break()).Last();
             }
             if(collisionGem.GetType() == Game.Model.GemType.MAGIC_CRUSH_HEAL)
             {
                effect = crushHealAction.Execute().SelectMany(_ => falling.Break());
             }
             return effect;
        }

        public Storage GetStorage()
        {
            return view.GetStorage();
        }

        public IObservable<bool> BreakGems(List<Gem> gemsToDestroy)
        {
            // Each gem leaves storage before its destroy animation starts, so matching or falling
            // computed later no longer sees it. The result emits true once after all animations,
            // or false for an empty list, and the break sound plays only in the true case.
            return gemsToDestroy
                .ToObservable()
                .Do(view.GetStorage().Remove)
                .Do(NotifyBreakFlashing)
                .SelectMany(gem => gem.Destroy())
                .Select(_ => true)
                .DefaultIfEmpty(false)
                .Last()
                .DoOnTrue(SoundManager.PlayGemBreak);
        }

        public void AddSpecialPower(IPower power)
        {
            // A second CrushFalling is dropped while one is queued, so the piece is crushed at
            // most once per step.
            if(IsCrushFalling(power) && SpecialPowerHasCrushFalling()) return;
            specialPowers.Add(power);
        }

        private static bool IsCrushFalling(IPower power)
        {
            return power is CrushFalling;
        }

        public IObservable<Unit> CrushFalling()
        {
            // A piece that is already destroyed is left alone, and the call completes at once.
            if(falling.destroyed) return Observable.ReturnUnit();

            // The highest gem gets the middle crush animation and the next two get the left and
            // right ones, so the piece needs at least three gems. The piece is destroyed only
            // after all three animations end.
            var gems = falling.GetGems()
                .OrderByDescending(gem => gem.GetY())
                .ToList();

            var middleCrush = gems[0].Crush("crush_middle");
            var leftCrush = gems[1].Crush("crush_left");
            var rightCrush = gems[2].Crush("crush_right");

            return middleCrush.Merge(leftCrush, rightCrush).Last()
                        .Do(_ => falling.Destroy());
        }

        private Falling CreateFalling(List<Gem> gems)
        {
            // Clones keep the preview's own gems apart from the ones that fall; each clone is
            // raised by the configured spawn offset.
            var clonedGems = gems.Select(gem => gem.Clone()).ToList();

            clonedGems.ForEach(gem => gem.SetY(gem.GetY() + ApplicationProperties.GetInt("stone.falling.y")));

            var falling = new Falling(clonedGems)
                .Create(view.GetField().transform);

            // The piece gets CanMove as its movement check, which ties its bounds to this board's
            // storage.
            falling.CanMove = CanMove;

            if (greyScale.IsActive())
            {
                SetGrayscale(clonedGems);
            }

            return falling;
        }

        private void StoreGems()
        {
            view.GetStorage().Store(falling);
        }

        private void SetGrayscale(List<Gem> gems)
        {
            gems.ForEach(gem =>
            {
                if (gem is GreyScaleAble)
                {
                    greyScale.AddItem(gem as GreyScaleAble);
                }
            });
        }

        public void MoveLeft()
        {
            GetFalling().Do(falling => falling.MoveLeft());
        }

        public void MoveRight()
        {
            GetFalling().Do(falling => falling.MoveRight());
        }

        public Maybe<Falling> GetFalling()
        {
            // Returns Nothing when no piece exists yet or it was crushed, so the move and cycle
            // commands do nothing then.
            return falling != null && !falling.destroyed
                ? falling.ToMaybe()
                : Maybe<Falling>.Nothing;
        }

        private void NotifyStartOfLoop()
        {
            StartOfLoop(falling, view.GetStorage());
        }

        public void SetFastSpeed()
        {
            skipLimits = 1;
        }

        public void SetSlowSpeed()
        {
            skipLimits = 15;
        }

        public void RotateScreen()
        {
            rotateScreen.Execute(view.GetField());
        }

        public void BlockCycle()
        {
            blockCycle.Execute();
        }

        public void Cycle()
        {
            // While the block-cycle power is active, cycling the piece is ignored.
            if (blockCycle.IsActive())
            {
                return;
            }

            GetFalling().Do(falling => falling.Cycle());
        }

        public void GreyScale()
        {
            greyScale.Execute();

            // Registers every gem on the board, in the falling piece and in the preview, so the
            // effect also covers gems already shown; a falling piece must already exist.
            SetGrayscale(new List<Gem>()
                .Concat(view.GetStorage().GetGems())
                .Concat(falling.GetGems())
                .Concat(nextBlockPresenter.GetGems())
                .ToList());
        }

        private void OnStartEffect()
        {
            // The alert view shows while at least one of the three powers runs. The normal view
            // returns only after all have ended, so overlapping effects keep the alert.
            if(powers.Any(power => power.IsActive()))
            {
                view.SetAlert();
            }
        }

        private void OnEndEffect()
        {
            if(powers.All(power => !power.IsActive()))
            {
                view.SetNormal();
            }
        }

        private bool CanMove(Vector2 vector)
        {
            // Allows columns -3 to 3 and rows from 0 up; there is no upper row bound here.
            if(vector.x > 3) return false;
            if(vector.x < -3) return false;
            if(vector.y < 0) return false;

            return FreeSpace(vector);
        }

        private bool FreeSpace(Vector2 vector)
        {
            // A cell is used when any stored gem has those integer coordinates. The falling
            // piece's own gems are not in storage, so they never block it.
            var used = view.GetStorage().GetGems()
                      .Any(gem => gem.GetX().Equals((int) vector.x) && gem.GetY().Equals((int) vector.y));

            return !used;
        }

        private IObservable<Unit> MatchGems(int chainNumber = 0)
        {
            // When the cascade reaches the configured chain count, the next preview block is
            // flagged to flash.
            if(chainNumber == ApplicationProperties.GetInt("stone.flashing.chains")) 
            {
                nextBlockPresenter.nextBlockHasFlash = true;
            }

            List<Gem> matchedGems = new List<Gem>();

            // Each round drops gems into gaps, finds matches and breaks them. It then awards magic
            // points unless the current piece is a magic block, and recurses with the next chain
            // number while matches were found. A round with no matches ends the cascade.
            return Observable.ReturnUnit()
                .SelectMany(_ => FallGems())
                .Do(_ => matchedGems = MatchedGems())
                .SelectMany(_ => BreakGems(matchedGems))
                .DoOnFalse(IsMagicBlock, _ =>
                {
                    addMagicPointsByMatchingGems.Execute(matchedGems.Count, chainNumber);
                })
                .SelectMany(_ => { 
                    if(matchedGems.Count > 0) return MatchGems(chainNumber += 1);
                    return Observable.ReturnUnit();
                });
        }

        private IObservable<Unit> FallGems()
        {
            // Gems are handled from the lowest row up, so each lower gem is dealt with before
            // those above it; an empty board still emits one unit.
            return view.GetStorage().GetGems().OrderBy(gem => gem.GetY()).ToObservable()
                .SelectMany(gem => gem.Fall(FallDistance(new Vector2(gem.GetX(), gem.GetY()))))
                .DefaultIfEmpty(Unit.Default)
                .Last();
        }

        private bool IsMagicBlock()
        {
            return falling.IsMagicBlock();
        }
        
        private void UpdateMonsterMood()
        {
            // The highest occupied row decides the mood; an empty storage gives 0 through
            // DefaultIfEmpty, so the winning character shows.
            var lastRow = view.GetStorage().GetGems().Select(gem => gem.GetY()).DefaultIfEmpty().Max();
            
            if(lastRow >= 10) view.SetLosingCharacter();
            else view.SetWinningCharacter();
        }
        
        private int FallDistance(Vector2 vector)
        {
            var distance = 0;

            // Counts every free cell below in the column, not only those directly under the gem.
            // For a gem at y 3 with only y 1 used, cells 2 and 0 are free, so it falls 2 rows.
            for(var i = 0; i < vector.y; i++)
            {
                if(FreeSpace(new Vector2(vector.x, vector.y - (i + 1))))
                {
                    distance++;
                }
            }

            return distance;
        }
        
        private void NotifyBreakFlashing(Gem gem) 
        {
            if (gem.IsFlashing())
            {
                BreakFlashing();
            }
        }

        private List<Gem> MatchedGems()
        {
            // Empty storage returns early, before a field is built from it.
            if (view.GetStorage().GetGems().Count == 0)
            {
                return new List<Gem>();
            }

            var field = FieldFactory.Build(view.GetStorage().GetGems());
            // Combo results that are not breakable stay on the board.
            return combosService.GetBreaks(field)
                .Where(gem => gem.IsBreakable())
                .ToList();
        }

        public void AddSubscriptions(Subscriptions subscriptions)
        {
            this.subscriptions = subscriptions;
        }
        
        public IObservable<Unit> HealAll() {
            IObservable<Unit> animations = Observable.ReturnUnit();
            // The bar count is read once, when the chain is built; for example, 15 block gems give
            // 2 rounds. Each round clears row 0, shifts every stored gem down one row, moves the
            // piece down one step and waits 50 ms. Nothing runs until the result is subscribed.
            for(var i = 0; i < GetCrushBars() ; i++) {
                animations = animations.Do(_ => CrushBarHeal()).Do(_ => MoveGemsDown()).SelectMany(_ => MoveFallingDown()).Delay(TimeSpan.FromMilliseconds(50)).AsUnitObservable();
            }
            return animations;
        }

        public void CrushBarHeal() {
            // Removes every gem in row 0, whatever its type, without animation.
            GetBottomGems().ForEach(gem => DestroyGem(gem));
        }

        public void MoveGemsDown() {
            view.GetStorage().GetGems().ForEach(gem => gem.SetY(gem.GetY() - 1));
        }

        public IObservable<Unit> MoveFallingDown() {
            return GetFalling().SelectOrElse(falling => falling.MoveDown().AsUnitObservable(), () => Observable.ReturnUnit());
        }

        public List<Gem> GetBottomGems() {
            return view.GetStorage().GetGems().Where(gem => gem.GetY() == 0).ToList();
        }

        public IObservable<Unit> CreateCrushBars(int intensity)
        {
            IObservable<Unit> animation = Observable.ReturnUnit();

            // CreateCrushBar is called inside SelectMany, so each bar is added only after the
            // previous bar's delay ends.
            intensity.ForEach(() => animation = animation.SelectMany(_ => CreateCrushBar()));

            return animation;
        }

        private IObservable<Unit> CreateCrushBar() {
            // Raises the whole stack one row first, so row 0 is free for the new bar of seven
            // block gems at columns -3 to 3.
            MoveGemsUp();
            Enumerable.Range(-3,NUMBER_OF_BLOCKS_PER_LINE).ForEach(x => 
                {
                    var gem = GemFactory.CreateBlock(x, 0);
                    view.GetStorage().Store(gem);
                }
            );

            return Observable.ReturnUnit().Do(_ => SoundManager.PlayCrushBarAttack()).Delay(TimeSpan.FromMilliseconds(80));
        }
        public int GetCrushBars() {
            // Integer division, so 15 block gems count as 2 bars.
            return view.GetStorage().GetGemsByType(Game.Model.GemType.BLOCK).Count / NUMBER_OF_BLOCKS_PER_LINE;
        }

        private void MoveGemsUp() {
            view.GetStorage().GetGems().ForEach(gem => gem.SetY(gem.GetY() + 1));
        }

        public void DestroyGem(Gem gem) {
            view.GetStorage().Remove(gem);
            gem.DestroyNoAnimation();
        }

        public IObservable<Unit> FillBoardWithBlocks() {
            var crushBars = GetCrushBars();
            // Tops up to the full board height: with 3 bars already present, 13 more are added to
            // reach 16.
            var remainingBars = BOARD_ROWS - crushBars;
            return CreateCrushBars(remainingBars);
        }
        
        public IObservable<Unit> DestroyRemainingGems()
        {
            // Copies the gem list first, since gems are removed from storage while the sequence
            // runs. Only breakable gems go, and an empty result still emits once.
            var gems = GetStorage().GetGems().ToList();
            
            return gems
                .ToObservable()
                .Where(gem => gem.IsBreakable())
                .Do(view.GetStorage().Remove)
                .SelectMany(gem => gem.Destroy())
                .DefaultIfEmpty()
                .Last()
            ;
        }

        public IObservable<Unit> UnFillBoardOfBlocks() {
            // Removing the rows is the same as healing every crush bar.
            return HealAll();
        }
    }
}
