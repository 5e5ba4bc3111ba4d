/*
 * Feeds the match from on-screen buttons: each of the five streams is one button's click stream,
 * so every press gives one Unit, and InputManager merges these with any other Input sources.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Game.View
{
    /// <summary>
    /// The on-screen buttons.
    /// </summary>
    public class ButtonsInput : Input
    {
        [SerializeField] private Button moveLeftButton;
        [SerializeField] private Button moveRightButton;
        [SerializeField] private Button cycleButton;
        [SerializeField] private Button dropButton;
        [SerializeField] private Button powerButton;

        public override IObservable<Unit> OnLeft()
        {
            return moveLeftButton.OnClickAsObservable();
        }

        public override IObservable<Unit> OnRight()
        {
            return moveRightButton.OnClickAsObservable();
        }

        public override IObservable<Unit> OnCycle()
        {
            return cycleButton.OnClickAsObservable();
        }

        /// <summary>
        /// A press only asks for fast drop; UserController keeps it on until the next piece sets
        /// the speed back to slow.
        /// </summary>
        public override IObservable<Unit> OnFastDrop()
        {
            return dropButton.OnClickAsObservable();
        }

        public override IObservable<Unit> OnSpecialPower()
        {
            return powerButton.OnClickAsObservable();
        }
    }
}
