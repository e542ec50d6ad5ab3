using System.Collections.Generic;
using System.Linq;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.Currency;

namespace Belsavel.Items
{
    /// <summary>
    /// What a construction (a repair or an upgrade) needs: part items from the board's storage and
    /// currencies. The missing ones can be bought all at once with gems.
    /// </summary>
    public class ConstructablePartList
    {
        private readonly List<ConstructablePart> _parts = new List<ConstructablePart>();

        public int Count
        {
            get { return _parts.Count; }
        }

        public ConstructablePart this[int index]
        {
            get { return _parts[index]; }
        }

        public void AppendParts(List<CraftPartMessage> parts)
        {
            foreach (CraftPartMessage part in parts)
            {
                _parts.Add(ConstructablePartFactory.GetFactory().MakeConstructablePart(part.itemId, part.quantity));
            }
        }

        public void AppendCurrencyPart(CurrencyType currencyType, int amount)
        {
            _parts.Add(ConstructablePartFactory.GetFactory().MakeCurrencyPart(currencyType, amount));
        }

        /// <summary>
        /// Something is still missing.
        /// </summary>
        public bool NeedsParts
        {
            get { return _parts.Any(part => !part.HasEnoughQuantity); }
        }

        /// <summary>
        /// Only currencies are missing: every part item is there.
        /// </summary>
        public bool NeedsOnlyCurrency
        {
            get { return NeedsParts && _parts.All(part => part.IsCurrency || part.HasEnoughQuantity); }
        }

        public bool AllPartsUnlocked
        {
            get { return _parts.All(part => part.IsUnlocked); }
        }

        /// <summary>
        /// The gems that buy everything missing.
        /// </summary>
        public int BuyAllCost
        {
            get { return _parts.Sum(part => part.BuyMissingCost); }
        }

        /// <summary>
        /// The change event of buying everything missing, for source (an
        /// AppBuyAllItemsChangeEventSource, 0 for a repair) and the item being built or upgraded (0
        /// for none): the gems it costs and the parts and coins it gives. Made before GrantAll, while
        /// the parts are still missing.
        /// </summary>
        public BuyAllItemsChangeEventMessage CreateBuyAllItemsChangeEventMessage(int source, int targetItemId)
        {
            var change = new BuyAllItemsChangeEventMessage(source, targetItemId);
            change.gemCost = BuyAllCost;
            change.parts = new Dictionary<int, int>();
            foreach (ConstructablePart part in _parts.Where(part => !part.HasEnoughQuantity))
            {
                if (!part.IsCurrency)
                {
                    change.parts[part.PartId] = part.QuantityMissing;
                }
                else if (part.PartId == ConstructablePartFactory.CurrencyItemId(CurrencyType.Coins))
                {
                    change.coins += part.BuyMissingAmount;
                }
            }
            return change;
        }

        /// <summary>
        /// Gives the player everything missing; the caller has spent BuyAllCost in gems.
        /// </summary>
        public void GrantAll()
        {
            foreach (ConstructablePart part in _parts)
            {
                part.GrantMissing();
            }
        }

        /// <summary>
        /// Uses up every part and currency; refused (false, nothing used) while something is missing.
        /// </summary>
        public bool SpendAll()
        {
            if (NeedsParts)
            {
                return false;
            }
            foreach (ConstructablePart part in _parts)
            {
                part.Spend();
            }
            return true;
        }
    }
}
