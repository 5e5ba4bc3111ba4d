/*
 * Joins several Input sources into one stream per move: each method takes that move's stream from
 * every source and merges them, so a press from any source comes out once.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Game.View
{
    /// <summary>
    /// Every input of the match screen as one.
    /// </summary>
    public class InputManager
    {
        /// <summary>
        /// Read each time a method is called, so a stream covers the sources in the list at that
        /// moment; with no sources it emits nothing.
        /// </summary>
        private readonly List<Input> inputs;

        public InputManager(List<Input> inputs)
        {
            this.inputs = inputs;
        }

        public IObservable<Unit> OnLeft()
        {
            return inputs.Select(input => input.OnLeft()).Merge();
        }

        public IObservable<Unit> OnRight()
        {
            return inputs.Select(input => input.OnRight()).Merge();
        }

        public IObservable<Unit> OnCycle()
        {
            return inputs.Select(input => input.OnCycle()).Merge();
        }

        public IObservable<Unit> OnFastDrop()
        {
            return inputs.Select(input => input.OnFastDrop()).Merge();
        }

        public IObservable<Unit> OnSpecialPower()
        {
            return inputs.Select(input => input.OnSpecialPower()).Merge();
        }
    }
}
