/*
 * Shows a falling piece as a prefab instance; gem views are reparented under it, and Destroy hides
 * it before removing it.
 */
using System;
using System.Collections.Generic;
using Game.Model;
using Model;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game.View
{

    public class FallingView : MonoBehaviour
    {
        public static FallingView Create(Transform gameObjectTransform)
        {
            // Loaded from Resources. Passing false to SetParent keeps the prefab's local layout
            // instead of its world position.
            var original = (FallingView) Resources.Load("Prefabs/Falling", typeof(FallingView));
            var falling = Instantiate(original);
            falling.transform.SetParent(gameObjectTransform, false);
            return falling;
        }

        public void SetGems(List<GemView> gems)
        {
            gems.ForEach(gem => gem.transform.SetParent(transform, false));
        }

        public void Destroy()
        {
            // Hides the object at once and destroys it one second later. The subscription starts
            // here and is not returned.
            Observable.ReturnUnit()
                .Do(_ => { gameObject.SetActive(false);})
                .Delay(TimeSpan.FromSeconds(1))
                .Do(_ => { Destroy(gameObject);})
                .Subscribe();

        }

    }

}
