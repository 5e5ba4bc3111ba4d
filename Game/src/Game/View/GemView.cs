/*
 * Shows one gem on a 58 by 58 unit grid by turning grid coordinates into anchored positions.
 * Create loads a prefab per gem type, and the move, fall, store and material methods then act on
 * that instance. Once the destroyed flag is set or the image is missing, every later instance call
 * does nothing.
 */
using System;
using Model;
using Standard_Assets.Assets.Package;
using UniRx;
using Garvotor.Utilities;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Utils.Extensions;

namespace Game.View
{
    public class GemView : MonoBehaviour
    {
        [SerializeField]
        Image image;
        
        [SerializeField]
        Animator animator;
        
        [SerializeField]
        Material greyScaleMaterial;

        bool destroyed;

        /// <summary>
        /// Cell size in units. Grid x and y are multiplied by it, so grid (2, 3) sits at (116,
        /// 174).
        /// </summary>
        static readonly int width = 58;
        static readonly int height = 58;

        public static GemView Create(int x, int y, string type, bool flashEffect)
        {
            var original = (GemView) Resources.Load($"Prefabs/Gems/{type}", typeof(GemView));
            // The prefab path is built from the type string, so each type needs a prefab under
            // Prefabs/Gems.
            var gem = Instantiate(original, new Vector2(x * width, y * height), Quaternion.identity);
            if (flashEffect)
            {
                gem.Flash();
            }

            return gem;
        }

        public void SetX(int x)
        {
            if (isDestroyed()) return;
            var position = GetComponent<RectTransform>().anchoredPosition;
            GetComponent<RectTransform>().anchoredPosition = new Vector2(x * width, position.y);
        }

        public void SetY(int y)
        {
            if (isDestroyed()) return;
            var position = GetComponent<RectTransform>().anchoredPosition;
            GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x, y * height);
        }

        public IObservable<Unit> MoveY(int y)
        {
            if (isDestroyed()) return Observable.ReturnUnit();
            return Observable.ReturnUnit()
                .Do(_ => { SetY(y); });
        }

        public IObservable<Unit> Fall(int emptySpaces)
        {
            if (isDestroyed()) return Observable.ReturnUnit();
            // The gem falls 58 units per empty space, taking 0.04 s for each: 3 spaces move it 174
            // units down in 0.12 s.
            var fallVector = new Vector3(0, -emptySpaces * height, 0);
            return Translate(fallVector, TimeSpan.FromSeconds(0.04 * emptySpaces));
        }

        public void Store(Storage storage)
        {
            if (isDestroyed()) return;
            transform.SetParent(storage.gameObject.transform, false);
        }

        public IObservable<Unit> Destroy(string animation)
        {
            if (isDestroyed()) return Observable.ReturnUnit();
            // The flag is set on subscription, before the animation, so other calls stop at once.
            // The object is destroyed after the trigger wait ends.
            return Observable.ReturnUnit()
                .Do(_ => { destroyed = true; })
                .SelectMany(_ => animator.SetTriggerAndWait(animation, 1))
                .Do(_ => Destroy(gameObject));
        }

        public void DestroyNoAnimation()
        {
            if (isDestroyed()) return;
            destroyed = true;
            Destroy(gameObject);
        }

        void Flash()
        {
            if (isDestroyed()) return;
            animator.SetTrigger("flash");
        }

        public void AddGreyScale()
        {
            if (isDestroyed()) return;
            if (image)
            {
                image.material = greyScaleMaterial;
            }
        }

        public void RemoveGreyScale()
        {
            if (isDestroyed()) return;
            if (image)
            {
                // A null material makes the Image fall back to its default material.
                image.material = null;
            }
        }

        bool isDestroyed()
        {
            // Unity's == on a destroyed or unassigned Image is true, which also catches objects
            // removed without going through this class.
            return destroyed || image == null;
        }

        IObservable<Unit> Translate(Vector2 direction, TimeSpan duration)
        {
            // The start point is read when Translate is called, not on subscription. Last makes
            // the result emit once, at the end of the tween.
            var origin = GetComponent<RectTransform>().anchoredPosition;
            return RxTween.Make(origin, origin + direction, (float) duration.TotalSeconds, Easings.SineOut)
                .Do(position => GetComponent<RectTransform>().anchoredPosition = position)
                .Last()
                .AsUnitObservable();
        }
        
    }
}
