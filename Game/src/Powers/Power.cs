using System;
using UniRx;

namespace Powers
{
    /// <summary>
    /// An effect that lasts a while on a board. The active flag is set before the start callback
    /// and cleared before the end one, which is what the callbacks read.
    /// </summary>
    public abstract class Power
    {
        private static readonly TimeSpan DURATION = TimeSpan.FromSeconds(5);

        private readonly Action onStart;
        private readonly Action onEnd;
        private IDisposable timer;
        private bool active;

        protected Power(Action onStart, Action onEnd)
        {
            this.onStart = onStart;
            this.onEnd = onEnd;
        }

        public bool IsActive()
        {
            return active;
        }

        /// <summary>
        /// A second start while active starts the time again.
        /// </summary>
        protected void Activate()
        {
            timer?.Dispose();
            active = true;
            onStart();
            timer = Observable.ReturnUnit()
                .Delay(DURATION)
                .Subscribe(_ =>
                {
                    active = false;
                    End();
                    onEnd();
                });
        }

        protected abstract void End();
    }
}
