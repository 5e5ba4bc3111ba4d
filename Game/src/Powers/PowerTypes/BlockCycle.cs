using System;

namespace Powers.PowerTypes
{
    /// <summary>
    /// While active, the piece cannot be cycled.
    /// </summary>
    public class BlockCycle : Power
    {
        public BlockCycle(Action onStart, Action onEnd) : base(onStart, onEnd)
        {
        }

        public void Execute()
        {
            Activate();
        }

        protected override void End()
        {
        }
    }
}
