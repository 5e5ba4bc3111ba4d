/*
 * Drives a bot's horizontal moves as delayed observables. Both public methods turn the target
 * column into a signed offset from the falling piece's X and wait a random reaction time. They
 * then step one column at a time, each step after its own random delay. Nothing moves until the
 * returned observable is subscribed.
 */
using System;
using System.Linq;
using Game.Service;
using UniRx;
using Utils;
using Utils.Extensions;

namespace Bot.Behaviours
{
    public class MovementBehaivor
    {
        private readonly BotController botController;
        private readonly Domain.ReactionTime reactionTime;
        private readonly Domain.FailRatio failRatio;

        public MovementBehaivor(BotController botController, Domain.ReactionTime reactionTime, Domain.FailRatio failRatio)
        {
            this.botController = botController;
            this.reactionTime = reactionTime;
            this.failRatio = failRatio;
        }

        public IObservable<Unit> MoveToRightColumn(Play play, Falling falling)
        {
            int moveTo = play.Column - falling.GetX();
            return AddReactionTime()
                   .SelectMany(_ => MoveTo(moveTo));
        }

        public IObservable<Unit> MoveToWrongColumn(Play play, Falling falling)
        {
            // When the fail ratio reports failure, the wrong move is skipped and the observable
            // completes at once without moving.
            if (failRatio.Failed())
            {
                return Observable.ReturnUnit();
            }
            int moveTo = IncorrectColumn(play.Column) - falling.GetX();
            return AddReactionTime()
                   .SelectMany(_ => MoveTo(moveTo));
        }

        private int IncorrectColumn(int column)
        {
            // Draws random columns until one differs from the correct column, so the bot never
            // lands on the right column by chance.
            for (; ; )
            {
                int incorrectColumn = RandomUtils.RandomInt(-3, 3);
                if (incorrectColumn == column)
                {
                    continue;
                }
                return incorrectColumn;
            }
        }

        private IObservable<Unit> MoveTo(int moveTo)
        {
            IObservable<Unit> movement = Observable.ReturnUnit();
            if (moveTo == 0)
            {
                return movement;
            }
            // Chains |moveTo| steps, and each SelectMany calls AddReactionTime when it is reached,
            // so every step waits a fresh random delay. Example: moveTo = -2 gives delay,
            // MoveLeft, delay, MoveLeft.
            Enumerable
                .Range(0, Math.Abs(moveTo))
                .ForEach(_ => movement = movement
                            .SelectMany(__ => AddReactionTime())
                            .Do(__ => MoveHorizontal(moveTo))
                );
            return movement;
        }

        private IObservable<Unit> AddReactionTime()
        {
            var delay = TimespanUtils.RandomMiliseconds(reactionTime.MinTime, reactionTime.MaxTime);
            return Observable.ReturnUnit()
                   .Delay(delay);
        }

        private void MoveHorizontal(int diff)
        {
            // Only the sign matters. Zero would move left, but MoveTo returns before calling this
            // for a zero offset.
            if (diff > 0)
            {
                botController.MoveRight();
            }
            else
            {
                botController.MoveLeft();
            }
        }
    }
}
