/*
 * Pairs an ingredient's static item data with the user's saved record for it at one grocer, and
 * derives stock and restock state from the two. Stock is kept as a count of units bought plus a
 * restock start time. InventoryUsed and GetTimeUntilRestock read these together with
 * TimeUtils.Now, and GetRestockingCost turns the time left into a gem cost. Setters write straight
 * into the user record object, so changes reach the record held in the user grocer data.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    using System;

    using UnityEngine;
    using Belsavel.Core.Protobuf;

    [Serializable]
    public class GrocerItem 
    {
        /// <summary>
        /// Copied from the item's base name at construction; GetRestockingNotifications passes it
        /// as the notification argument.
        /// </summary>
        public string name;

        [SerializeField]
        private UserGrocerItemMessage _grocerItem;

        [SerializeField]
        private AppItemMessage _item;

        private bool _isSelectionEnabled = true;

        public GrocerItem(AppItemMessage item, UserGrocerItemMessage grocerItem)
        {
            _item = item;
            _grocerItem = grocerItem;
            name = _item.BaseItem.name;
        }

        public int ItemId
        {
            get { return _item.BaseItem.itemId; }
        }

        public long LastRestockTime
        {
            get { return _grocerItem.lastRestockTime; }
            set { _grocerItem.lastRestockTime = value; }
        }

        /// <summary>
        /// Covers three cases. During a restock wait it reads int.MaxValue, so every stock check
        /// fails. Once the wait has passed but LastRestockTime is still set, it reads 0, meaning
        /// full stock. Otherwise it reads the stored count. The setter writes only the stored
        /// count.
        /// </summary>
        public int InventoryUsed
        {
            get 
            {
                if (GetTimeUntilRestock() > 0)
                {
                    return int.MaxValue;
                }

                if (LastRestockTime > 0)
                {
                    return 0;
                }

                return _grocerItem.inventoryUsed;
            }
            set
            {
                _grocerItem.inventoryUsed = value;
            }
        }

        public int MinLevel
        {
            get { return _item.CellBoardItem.minLevel; }
        }

        public int Maturity
        {
            get { return _item.IngredientItem.BuildMaturity; }
        }

        // Cost in Cash
        public int Cost
        {
            get
            {
                return _item.CellBoardItem.sellingPrice;
            }
        }

        // Cost in Gems
        public int FavorCost
        {
            get 
            {
                return _item.IngredientItem.BuildFertilizeCost;
            }
        }

        // Unlock Cost in Cash
        public int UnlockCost
        {
            get 
            {
                return _item.UnlockCost;
            }
        }

        // Unlock Cost in Gems
        public int UnlockFavorCost
        {
            get 
            {
                return _item.UnlockFavorCost;
            }
        }

        // Unlock Cost in Food
        public int UnlockFoodCost
        {
            get 
            {
                return _item.UnlockFoodCost;
            }
        }
        
        public bool IsUnlocked
        {
            get 
            {
                return _item.IsUnlocked();
            }
        }

        public bool IsSelectionEnabled
        {
            get 
            {
                return _isSelectionEnabled;
            }
            set
            {
                _isSelectionEnabled = value;
            }
        }

        public bool IsLimitedTimeItem
        {
            get 
            {
                return _item.IsLimitedTimeItem;
            }
        }

        public string Thumbnail
        {
            get 
            {
                return _item.CellBoardItem.thumbnail;
            }
        }

        public long GetTimeUntilRestock()
        {
            // Example: Maturity 600, LastRestockTime 1000 and Now 1300 give 300. With
            // LastRestockTime 0 the sum is Maturity minus Now, which is clamped to 0 unless Now is
            // below Maturity.
            long timeUntilRestock = Convert.ToInt64(this.Maturity) + this.LastRestockTime - TimeUtils.Now;
            if (timeUntilRestock < 0)
            {
                return 0L;
            }
            else
            {
                return timeUntilRestock;
            }
        }

        public long RestockTimeElapsed
        {
            get 
            {
                // With a LastRestockTime of 0 this is Now itself.
                return TimeUtils.Now - this.LastRestockTime;
            }
        }

        /// <summary>
        /// The per-unit prorated cost times maxStock. The cost is 0 when the item has no gem cost
        /// or no maturity time.
        /// </summary>
        public int GetRestockingCost(int maxStock)
        {
            var baseFertilizeCost = FavorCost;
            int maturity = Maturity;

            if (baseFertilizeCost > 0 && maturity > 0)
            {
                return ProratedFertilizeCost(maturity, baseFertilizeCost, LastRestockTime, TimeUtils.Now, 1L) * maxStock;
            }

            return 0;
        }

        private int ProratedFertilizeCost(int maturity, int baseFertilizeCost, long lastRestockTime, long now, long timeInterval)
        {
            // The time since the last restock. If it is negative, the cost is 0.
            double timeElapsed = now - lastRestockTime;

            if (timeElapsed < 0)
            {
                return 0;
            }

            if (timeInterval <= 0)
            {
                return 1;
            }
            
            // The time still remaining. It can go negative once maturity has passed, and the
            // final clamp then gives 0.
            double timeRemaining = maturity - timeElapsed;
            
            // With a timeInterval of 1, as GetRestockingCost passes, intervals equals maturity.
            // Example: maturity 80, base cost 20 and 20 elapsed give 60 remaining; 20 / 80 = 0.25,
            // and 0.25 × 60 = 15. GetRestockingCost with maxStock 4 then returns 60.
            int intervals = Mathf.CeilToInt((float) maturity / (float) timeInterval);
            if (intervals == 0)
            {
                return 0;
            }
            
            float spentFerts = (float) baseFertilizeCost / (float) intervals;
            float prorated = spentFerts * ((float) timeRemaining / timeInterval);
            
            return Mathf.Max(0, Mathf.CeilToInt(prorated));
        }
    }
}
