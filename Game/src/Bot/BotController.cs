using System;
using Bot.Behaviours;
using Bot.Model.Profiles;
using Bot.Model.Profiles.Behaviours;
using Game.Presentation;
using Game.Service;
using MagicPointsDir.Actions;
using MagicPointsDir.Model;
using Powers.Actions;
using UniRx;
using Utils;

namespace Bot
{
    /// <summary>
    /// Plays the opponent's board: for each new piece it picks a play, may first go a wrong way,
    /// then moves and turns the piece into place and drops it; a full bottle is spent at once.
    /// </summary>
    public class BotController
    {
        private readonly PlayerPresenter presenter;
        private readonly SpecialPowerAction specialPowerAction;
        private readonly Subscriptions subscriptions;
        private readonly GetMagicPoints getMagicPoints;
        private readonly PlaySelector playSelector;
        private readonly MovementBehaivor movementBehaivor;
        private readonly RotationBehaivor rotationBehaivor;
        private readonly SpeedBehaviour speedBehaviour;
        private IDisposable currentPlay;
        private int rotations;

        public BotController(PlayerPresenter presenter, SpecialPowerAction specialPowerAction, Subscriptions subscriptions, GetMagicPoints getMagicPoints, int opponentScore)
        {
            this.presenter = presenter;
            this.specialPowerAction = specialPowerAction;
            this.subscriptions = subscriptions;
            this.getMagicPoints = getMagicPoints;

            var profile = BotProfile.ForScore(opponentScore);
            playSelector = new PlaySelector(new BestMovesService(), profile.BestPlays);
            movementBehaivor = new MovementBehaivor(this, profile.ReactionTime, profile.FailRatio);
            rotationBehaivor = new RotationBehaivor(this, profile.ReactionTime, profile.FailRatio);
            speedBehaviour = new SpeedBehaviour(this, profile.ReactionTime);

            presenter.StartOfLoop = PlayPiece;
        }

        private void PlayPiece(Falling falling, Storage storage)
        {
            if (getMagicPoints.Execute() >= MagicPointsRepository.MAX)
            {
                specialPowerAction.Execute();
            }

            var play = playSelector.Execute(falling, storage);
            rotations = 0;

            // A play still running from the last piece would move this one.
            currentPlay?.Dispose();
            currentPlay = speedBehaviour.Setup()
                .SelectMany(_ => movementBehaivor.MoveToWrongColumn(play, falling))
                .SelectMany(_ => rotationBehaivor.DoWrongRotations(play.Rotations))
                .SelectMany(_ => movementBehaivor.MoveToRightColumn(play, falling))
                .SelectMany(_ => rotationBehaivor.DoRotations(RemainingRotations(play)))
                .SelectMany(_ => speedBehaviour.Acelerate())
                .Subscribe();
            subscriptions.Add(currentPlay);
        }

        /// <summary>
        /// Three turns bring a piece back, so a wrong turn is mended by going round.
        /// </summary>
        private int RemainingRotations(Play play)
        {
            return ((play.Rotations - rotations) % 3 + 3) % 3;
        }

        public void MoveLeft()
        {
            presenter.MoveLeft();
        }

        public void MoveRight()
        {
            presenter.MoveRight();
        }

        public void Rotate()
        {
            rotations++;
            presenter.Cycle();
        }

        public void SetNormalSpeed()
        {
            presenter.SetSlowSpeed();
        }

        public void SetFastSpeed()
        {
            presenter.SetFastSpeed();
        }
    }
}
