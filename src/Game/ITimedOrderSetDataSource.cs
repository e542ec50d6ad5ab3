using UnityEngine;

namespace Belsavel.Game {
    /// <summary>
    /// An interface to handle the view for a timeOrderSetCell 
    /// Will return the current data for an individual time order cell.
    /// </summary>
    public interface ITimedOrderSetDataSource
    {
        // Returns whether the current state of the order set is deliverable
        bool IsDeliverable { get; }

        // Returns whether the current state of the order set is buyable
        bool CanBuyAll { get; }

        // Returns whether the current state of the order set is on cooldown
        bool OnCooldown { get; }
        
        // Returns whether the current state of the timed order set is due to expire
        bool IsExpired { get; }

        // Returns whether the current state of the order set is ready for delivery
        bool IsOrderSetReady { get; }

        // Returns the FavorCost for buying all
        int BuyAllFavorCost { get; }

        /// <summary>
        /// Time left before the set expires, shown while ShouldShowTimerContainer is true.
        /// </summary>
        long TimeLeft { get; }

        // Returns the time left of the cooldown timer
        long CooldownTimeLeft { get; }

        // Returns the Header copy for the Timed Order Set View
        string HeaderLabel { get; }

        // Returns the Cooldown Description copy for the timed order set view
        string CooldownDescription { get; }

        // Returns the cost of using Favor to speed up the cooldown timer
        int FavorCostToSpeedUpCooldown { get; }

        // Returns whether the submit button is on "Wait to Submit" or "Ready to Submit" state
        bool ShouldShowCooldownOverlay { get; }

        // Returns whether the timer container should be visible
        bool ShouldShowTimerContainer { get; }

        /*
         *  Functions to handle the interaction with the TimerOrderSetView
         */
        void HandleCooldownComplete();

        /// <summary>
        /// View callbacks for timers reaching zero: cooldown above, expiry here.
        /// </summary>
        void HandleExpireComplete();

        void ClosePressed();

        void ShowPrizes();

        /// <summary>
        /// Gate the buy-all button on CanBuyAll. BuyAllFavorCost gives the price shown on it.
        /// </summary>
        void BuyAll();

        /// <summary>
        /// Meant for when IsDeliverable is true.
        /// </summary>
        void SendOrders();

        void Upgrade();

        void RefreshOrders();

        void ShowInfo();

        /// <summary>
        /// FavorCostToSpeedUpCooldown is the price of this action.
        /// </summary>
        void SpeedUpCooldown();

        // Passes the Prefab Container for rewards to be populated
        void PresentRewardCells(GameObject rewardContainer);

        // Passes the Prefab Container for itemcollection to be populated
        void PresentItemCollectionView(TimedOrderSetItemCollectionView data);
    }
}
