using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Currency;

namespace Belsavel.Items
{
    /// <summary>
    /// One thing a construction needs: a quantity of a part item, which the player keeps in the
    /// board's storage, or an amount of a currency. A currency part stands for the item of id
    /// ConstructablePartFactory.CurrencyItemId(currency), whose data gives its image.
    /// </summary>
    public class ConstructablePart
    {
        private readonly CurrencyType? _currencyType;

        public ConstructablePart(int partId, int quantityNeeded, CurrencyType? currencyType = null)
        {
            PartId = partId;
            QuantityNeeded = quantityNeeded;
            _currencyType = currencyType;
        }

        public int PartId { get; private set; }

        public int QuantityNeeded { get; private set; }

        public bool IsCurrency
        {
            get { return _currencyType.HasValue; }
        }

        /// <summary>
        /// How much of it the player lacks: 0 when they have enough.
        /// </summary>
        public int QuantityMissing
        {
            get
            {
                if (IsCurrency)
                {
                    return CurrencyManager.Instance.CurrencyMissing(QuantityNeeded, _currencyType.Value);
                }
                return Math.Max(0, QuantityNeeded - BoardStorageManager.Instance.GetNumberInStorage(PartId));
            }
        }

        /// <summary>
        /// How much of it the player has, counted up to the quantity needed.
        /// </summary>
        public int QuantityTowardProgress
        {
            get { return QuantityNeeded - QuantityMissing; }
        }

        public bool HasEnoughQuantity
        {
            get { return QuantityMissing == 0; }
        }

        /// <summary>
        /// The level that unlocks the part item; 0 for a currency or an item without board data.
        /// </summary>
        public int MinLevel
        {
            get
            {
                ICellBoardItemMessage item = IsCurrency ? null : GameContextModel<ItemDictionaryMessage, CellBoardItemList>.Instance.LoadById(PartId);
                return item == null || item.CellBoardItem == null ? 0 : item.CellBoardItem.minLevel;
            }
        }

        /// <summary>
        /// Unlocked by the player's level, or for the player ahead of it.
        /// </summary>
        public bool IsUnlocked
        {
            get { return MinLevel <= UserInfo.Instance.Level || UserInfo.Instance.HasUnlockedItem(PartId.ToString()); }
        }

        /// <summary>
        /// The gems that buy what is missing: each missing part item at its gem price (favorCost), a
        /// currency shortfall at the price of the currency package that covers it.
        /// </summary>
        public int BuyMissingCost
        {
            get
            {
                int missing = QuantityMissing;
                if (missing == 0)
                {
                    return 0;
                }
                if (IsCurrency)
                {
                    return CurrencyManager.Instance.currencyPackageConverter.FavorCostForCurrency(missing, _currencyType.Value);
                }
                ICellBoardItemMessage item = GameContextModel<ItemDictionaryMessage, CellBoardItemList>.Instance.LoadById(PartId);
                return missing * (item == null || item.CellBoardItem == null ? 0 : item.CellBoardItem.favorCost);
            }
        }

        /// <summary>
        /// What buying the missing quantity gives: the missing part items, or the currency package
        /// that covers the shortfall (which may give more than is missing).
        /// </summary>
        public int BuyMissingAmount
        {
            get
            {
                int missing = QuantityMissing;
                if (IsCurrency && missing > 0)
                {
                    return CurrencyManager.Instance.currencyPackageConverter.RewardAmountForCurrency(missing, _currencyType.Value);
                }
                return missing;
            }
        }

        /// <summary>
        /// Gives the player what buying the missing quantity gives (the gems are spent by the caller).
        /// </summary>
        public void GrantMissing()
        {
            int amount = BuyMissingAmount;
            if (IsCurrency)
            {
                CurrencyManager.Instance.AddCurrency(amount, _currencyType.Value);
                return;
            }
            for (int i = 0; i < amount; ++i)
            {
                BoardStorageManager.Instance.StoreBoardItem(PartId);
            }
        }

        /// <summary>
        /// Uses up the quantity needed: the currency is spent, the part items leave the storage.
        /// </summary>
        public void Spend()
        {
            if (IsCurrency)
            {
                CurrencyManager.Instance.SpendCurrency(QuantityNeeded, _currencyType.Value);
                return;
            }
            BoardStorageManager.Instance.TakeBoardItems(PartId, QuantityNeeded);
        }
    }
}
