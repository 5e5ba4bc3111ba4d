using UniRx;
using UnityEngine;

namespace Game.View
{
    /// <summary>
    /// One source of the user's moves on the match screen.
    /// </summary>
    public abstract class Input : MonoBehaviour
    {
        public abstract IObservable<Unit> OnLeft();

        public abstract IObservable<Unit> OnRight();

        public abstract IObservable<Unit> OnCycle();

        public abstract IObservable<Unit> OnFastDrop();

        public abstract IObservable<Unit> OnSpecialPower();
    }
}
