/*
 * Switches the bot between normal and fast speed through observables that fire one action when
 * subscribed. Setup applies normal speed with no wait. Acelerate and Desacelerate first wait a
 * random reaction time between the configured minimum and maximum.
 */
using System;
using UniRx;
using Utils;

namespace Bot.Behaviours
{
    public class SpeedBehaviour
    {
        private readonly BotController botController;
        private readonly Domain.ReactionTime reactionTime;

        public SpeedBehaviour(BotController botController, Domain.ReactionTime reactionTime)
        {
            this.botController = botController;
            this.reactionTime = reactionTime;
        }

        public IObservable<Unit> Setup()
        {
            return Observable.ReturnUnit()
                             .Do(_ => botController.SetNormalSpeed());
        }

        public IObservable<Unit> Desacelerate()
        {
            return AddReactionTime()
                .Do(_ => botController.SetNormalSpeed());
        }

        public IObservable<Unit> Acelerate()
        {
            return AddReactionTime()
                .Do(_ => botController.SetFastSpeed());
        }

        private IObservable<Unit> AddReactionTime()
        {
            // The delay is picked when the observable is built, so resubscribing the same
            // observable reuses it.
            var delay = TimespanUtils.RandomMiliseconds(reactionTime.MinTime, reactionTime.MaxTime);
            return Observable.ReturnUnit()
                .Delay(delay);
        }
    }
}
