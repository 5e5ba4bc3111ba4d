/*
 * Keeps a bottle view in step with its points by polling: every frame it reads the points and,
 * when they differ from those shown, redraws the view, with a fill sound only when they rose.
 */
using MagicPointsDir.Actions;
using MagicPointsDir.View;
using UniRx;
using Utils;

namespace MagicPointsDir.Presentation
{
    /// <summary>
    /// Keeps the bottle at the player's points, with a sound as it fills.
    /// </summary>
    public class MagicBottlePresenter
    {
        private readonly MagicBottleView view;
        private readonly GetMagicPoints getMagicPoints;
        /// <summary>
        /// What the view shows now; it starts at 0, so Init first draws an empty bottle.
        /// </summary>
        private int shownPoints;

        public MagicBottlePresenter(MagicBottleView view, GetMagicPoints getMagicPoints)
        {
            this.view = view;
            this.getMagicPoints = getMagicPoints;
        }

        public void Init(Subscriptions subscriptions)
        {
            view.SetPoints(shownPoints);
            // The caller's Subscriptions holds this subscription, so polling lasts as long as that
            // holder keeps it.
            subscriptions.Add(Observable.EveryUpdate()
                .Select(_ => getMagicPoints.Execute())
                .Where(points => points != shownPoints)
                .Do(points =>
                {
                    // No sound when points drop: a clear from 100 to 0 redraws silently.
                    if (points > shownPoints) SoundManager.PlayFillBottle();
                    shownPoints = points;
                    view.SetPoints(points);
                })
                .Subscribe());
        }
    }
}
