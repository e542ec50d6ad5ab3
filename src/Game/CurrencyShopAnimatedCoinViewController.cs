using System;
using UnityEngine;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Flies the currency just bought from a shop cell to the HUD: a few coin or gem icons, one
    /// after the other. OnAnimationComplete is raised when the last one lands.
    /// </summary>
    public class CurrencyShopAnimatedCoinViewController
    {
        private const string kPrefabName = "CurrencyShopFlyingIcon";
        private const string kGemIcon = "icon_gem_small.png";
        private const string kCoinIcon = "icon_coin_small.png";
        private const int kIconCount = 5;

        public static event Action OnAnimationComplete = delegate { };

        private readonly FlyingUIObjectViewControllerConfig _config;

        /// <summary>
        /// Each icon flies for duration seconds; multiplier spaces their starts by that share of the
        /// duration. The icons go on the main view manager; parent and index (the shop cell the
        /// currency comes from) are not needed for that.
        /// </summary>
        public CurrencyShopAnimatedCoinViewController(GameObject parent, bool isGem, float duration, float multiplier,
                                                      Vector3 startPosition, Vector3 targetPosition, int index)
        {
            _config = new FlyingUIObjectViewControllerConfig
            {
                count = kIconCount,
                prefabName = kPrefabName,
                startWorldPosition = startPosition,
                targetWorldPosition = targetPosition,
                duration = duration,
                delay = duration * multiplier,
                imageUrl = isGem ? kGemIcon : kCoinIcon,
                completionCallback = () => OnAnimationComplete()
            };
        }

        public static void Present(CurrencyShopAnimatedCoinViewController controller)
        {
            FlyingUIObjectViewController.Present(new FlyingUIObjectViewController(controller._config));
        }
    }
}
