/*
 * Flips a board for the power's duration: Execute keeps the given object and sets its z rotation
 * to 180 before Activate, and End, called when the timer fires, sets it back to 0.
 */
using System;
using UnityEngine;

namespace Powers.PowerTypes
{
    /// <summary>
    /// Turns the board upside down for a while.
    /// </summary>
    public class RotateScreen : Power
    {
        private GameObject field;

        public RotateScreen(Action onStart, Action onEnd) : base(onStart, onEnd)
        {
        }

        public void Execute(GameObject field)
        {
            this.field = field;
            field.transform.localEulerAngles = new Vector3(0, 0, 180);
            Activate();
        }

        protected override void End()
        {
            field.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }
}
