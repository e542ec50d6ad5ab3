using Belsavel.Items;
using Belsavel.Rewards;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// UI appers only (order screen, owen, grocer) when the user spends enough coin to serve multiple timed orders.
    /// </summary>
    public interface IAppTimedOrderSetUI
    {
        /// <summary>
        /// Thumbnail only for game using timed order (to be part of the spec + the app chef avatar)
        /// </summary>
        string GuideThumbnail { get; }

        /// <summary>
        /// True when all orders are completed but prize is not claimed yet.
        /// locally scoped.
        /// </summary>
        /// <returns>True if all orders are completed but prizes are not claimed yet. Hides yellow exclaimation mark in the map.</returns>
        bool IsComplete();
        /// <summary>
        /// Cooldown is tracked separately from completion. CooldownTimeLeft gives how long it
        /// lasts.
        /// </summary>
        bool IsOnCooldown();

        /// <summary>
        /// Claim prize + next order set
        /// </summary>
        bool CompleteOrderSet();

        /// <summary>
        /// Completes one order, identified by its Key, by paying in Favor. Returns whether it went
        /// through.
        /// </summary>
        bool CompleteOrderWithFavor(string key);

        bool CompleteOrdersetWithFavor();


        /// <summary>
        /// Missing item price when the user spends one Favor Coin.
        /// </summary>
        int GetMissingFavorSpeedupCostForOrder(string key);

        /// <summary>
        /// The Missing variants price only what is still lacking. The others price the whole order
        /// or set.
        /// </summary>
        int GetMissingFavorSpeedupCostForOrderSet();

        int GetFavorSpeedupCostForOrder(string key);

        int GetFavorSpeedupCostForOrderSet();

        /// <summary>
        /// One or more orders depending on the app type (0 for grocer)
        /// </summary>
        List<IAppTimedOrder> GetCurrentOrders();

        /// <summary>
        /// any first time? Dialog sequence
        /// </summary>
        bool IsOrderSetReady();

        bool IsExpired();

        long TimeLeft();
        long CooldownTimeLeft();

        List<IReward> GetLootRewards();
        List<string> GetLootRewardIcons();
        int GetFavorSpeedupCostRefreshOrderset();
        int GetPrizeShopCategoryIndex();

        bool RefreshOrderSet();
        bool RequestNewTimedOrderSetIfNecessary();
        int GetScheduleIndex();

        /// <summary>
        /// Pass Detach the same delegate that was given to Attach.
        /// </summary>
        void AttachOrderSetRefreshedEvent(Action callback);
        void DetachOrderSetRefreshedEvent(Action callback);

        /// <summary>
        /// Activated when the timer is refreshed
        /// </summary>
        bool IsFirstTimeAfterTimerRefresh { get; set; }
    }
}
