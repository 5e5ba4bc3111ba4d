/*
 * Rotates the bot's piece through a delayed observable chain: a first reaction delay, then for
 * each rotation another random delay followed by one Rotate call.
 */
using System;
using System.Linq;
using UniRx;
using Utils;
using Utils.Extensions;

namespace Bot.Model.Profiles.Behaviours
{
    public class RotationBehaivor
    {
        private readonly BotController botController;
        private readonly Domain.ReactionTime reactionTime;
        private readonly Domain.FailRatio failRatio;

        public RotationBehaivor(BotController botController, Domain.ReactionTime reactionTime, Domain.FailRatio failRatio)
        {
            this.botController = botController;
            this.reactionTime = reactionTime;
            this.failRatio = failRatio;
        }

        public IObservable<Unit> DoRotations(int rotations)
        {
            return Rotate(rotations);
        }

        public IObservable<Unit> DoWrongRotations(int rotations)
        {
            // On a reported failure the wrong rotation is skipped entirely. Otherwise one extra
            // rotation is made, so 2 correct rotations become 3.
            if(failRatio.Failed())
            {
                return Observable.ReturnUnit();
            }
            return Rotate(rotations + 1);
        }

        private IObservable<Unit> Rotate(int rotations)
        {
            var movement = AddReactionTime();
            // Delays are drawn while the chain is built, not per subscription. With zero
            // rotations, only the first delay remains.
            Enumerable
                .Range(0, rotations)
                .ForEach(_ => movement = movement
                    .Delay(TimespanUtils.RandomMiliseconds(reactionTime.MinTime, reactionTime.MaxTime))
                    .Do(__ => botController.Rotate())
            );
            return movement;
        }

        private IObservable<Unit> AddReactionTime()
        {
            return Observable.ReturnUnit()
                   .Delay(TimespanUtils.RandomMiliseconds(reactionTime.MinTime, reactionTime.MaxTime));
        }
    }
}
