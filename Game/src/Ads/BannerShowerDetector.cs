/*
 * Each frame, takes the highest-priority active child screen of this object, skipping blacklisted
 * types, and only when that screen differs from last frame's, raises OnShow with its placement if
 * its IBannerShower wants a banner, or OnHide otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using Inventories.View;
using UnityEngine;
using UnityEngine.UI;

namespace Ads
{
    public class BannerShowerDetector: MonoBehaviour
    {
        private static readonly List<Type> blacklist = new List<Type>{
            typeof(InventoryView), typeof(Image)
        };
        /// <summary>
        /// No-op defaults let Update raise both events before anyone subscribes.
        /// </summary>
        public Action<BannerPlacement> OnShow = _ => { };
        public Action OnHide = () => { };
        private GameObject lastActiveScreen;

        private void Update()
        {
            var screensSortedByPriority = ChildrenProvider.GetActiveChildrenSortedByPriority(gameObject, blacklist);
            var firstActiveScreen = screensSortedByPriority.First();

            // Events fire once per change of top screen, not every frame; the first frame always
            // passes because nothing is recorded yet.
            if (lastActiveScreen != null && lastActiveScreen == firstActiveScreen)
            {
                return;
            }

            lastActiveScreen = firstActiveScreen;

            GetBannerShower(firstActiveScreen)
                .Do(ShowOrHideBannerForScreen)
                .DoWhenAbsent(HideBanner);
        }

        private static Maybe<IBannerShower> GetBannerShower(GameObject gameObject)
        {
            // Takes the first component implementing IBannerShower; a screen with none yields an
            // empty Maybe, which hides the banner.
            return gameObject.GetComponents<MonoBehaviour>()
                .Select(monoBehaviour => monoBehaviour as IBannerShower)
                .FirstMaybe(bannerShower => bannerShower != null);
        }

        private void HideBanner()
        {
            OnHide();
        }

        /// <summary>
        /// When ShouldShowBanner is false, the banner is hidden, as for a screen with no shower.
        /// </summary>
        private void ShowOrHideBannerForScreen(IBannerShower screen)
        {
            if (screen.ShouldShowBanner())
            {
                OnShow(screen.GetPlacement());
            }
            else
            {
                HideBanner();
            }
        }
    }
}
