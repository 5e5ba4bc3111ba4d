/*
 * Base for every gem, holding its column, row and kind string plus an optional view that mirrors
 * changes. Model fields update at once. The view only follows when CreateView has run, and without
 * a view the observable moves complete at once with a single Unit. Kind checks test the runtime
 * type against the subclasses and the Breakable interface.
 */
using System.Linq;
using Functional.Maybe;
using Game.View;
using UniRx;
using static Functional.Maybe.MaybeReturns;
using static Functional.Maybe.MaybeConvertions;
using static Functional.Maybe.MaybeLinq;
using static Functional.Maybe.MaybeSideEffects;

namespace Model
{
    public abstract class Gem
    {
        protected int x, y;
        protected readonly string type;
        private Maybe<GemView> view;

        public abstract Gem Clone();

        protected Gem(int x, int y, string type)
        {
            this.x = x;
            this.y = y;
            this.type = type;
        }

        public int GetX()
        {
            return x;
        }

        public int GetY()
        {
            return y;
        }

        public bool IsFlashing()
        {
            return this is FlashingGem;
        }

        public bool IsMagicGem()
        {
            return this is MagicGem;
        }

        public bool IsBreakable()
        {
            return this is Game.Model.Breakable;
        }

        /// <summary>
        /// Snaps the view to the new column without animation. MoveY is the animated counterpart
        /// for rows.
        /// </summary>
        public void SetX(int x)
        {
            this.x = x;
            GetView().Do(view => view.SetX(x));
        }

        public void SetY(int y)
        {
            this.y = y;
            GetView().Do(view => view.SetY(y));
        }

        /// <summary>
        /// Sets the row to an absolute value and returns the view's move animation.
        /// </summary>
        public IObservable<Unit> MoveY(int y)
        {
            this.y = y;
            return GetView()
                .Select(view => view.MoveY(y))
                .OrElse(Observable.ReturnUnit());
        }

        public IObservable<Unit> Fall(int fallDistance)
        {
            // A distance of zero leaves the row unchanged. Otherwise the row drops by the
            // distance, so a row of 5 with distance 2 becomes 3.
            if (fallDistance == 0) return Observable.ReturnUnit();
            this.y = GetY() - fallDistance;
            return GetView()
                .Select(view => view.Fall(fallDistance))
                .OrElse(Observable.ReturnUnit());
        }

        /// <summary>
        /// Hides object.GetType and returns the kind string, not the runtime type.
        /// </summary>
        public string GetType()
        {
            return type;
        }

        public void Store(Storage storage)
        {
            GetView().Do(view => view.Store(storage));
        }

        /// <summary>
        /// Flashing and magic gems get a view with the magic flag. Calling this again replaces the
        /// stored view reference.
        /// </summary>
        public Gem CreateView()
        {
            var isMagic = IsFlashing() || IsMagicGem();
            view = GemView.Create(x, y, type, isMagic).ToMaybe();
            return this;
        }

        public Maybe<GemView> GetView()
        {
            return view;
        }

        /// <summary>
        /// Leaves the view field set, so later view calls still reach the same view.
        /// </summary>
        public void DestroyNoAnimation()
        {
            view.Do(view => view.DestroyNoAnimation());
        }

        public IObservable<Unit> Destroy()
        {
            // Uses the fixed animation name "destroy". Crush lets the caller pick the animation.
            return view
                .Select(view => view.Destroy("destroy"))
                .OrElse(Observable.ReturnUnit());
        }

        public IObservable<Unit> Crush(string animation)
        {
            return view
                .Select(view => view.Destroy(animation))
                .OrElse(Observable.ReturnUnit());
        }
    }
}
