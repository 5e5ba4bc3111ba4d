/*
 * Shows and hides a panel through its Animator, starting it deactivated in Awake. Show and Hide
 * return cold observables that do nothing until subscribed, then emit one Unit after a half-second
 * delay, with Hide deactivating only once that delay has passed.
 */
using System;
using UniRx;
using UnityEngine;

namespace Search.View {
    public class SearchView : Shared.View.View {
        void Awake() {
            Desactivate();
        }


        public IObservable<Unit> Show() {
            return Observable.Return(Unit.Default)
                .Do(_ => Activate())
                .Do(_ => GetComponent<Animator>().SetTrigger("show"))
                .Delay(TimeSpan.FromSeconds(0.5f));
        }

        public IObservable<Unit> Hide() {
            return Observable.Return(Unit.Default)
                .Do(_ => GetComponent<Animator>().SetTrigger("hide"))
                .Delay(TimeSpan.FromSeconds(0.5f))
                .Do(_ => Desactivate());
        }
    }
}
