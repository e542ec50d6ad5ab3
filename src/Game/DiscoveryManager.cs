using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.Currency;
using Belsavel.Game.ChangeEvents;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The crafts learned by discovery: a craft with a discovery in the content is known once the
    /// player paid it and its learning time ended (the player's discoveries). The end of a learning
    /// started here raises RecipeLearned and shows the recipe-learned dialog.
    /// </summary>
    public class DiscoveryManager : Singleton<DiscoveryManager>
    {
        public event Action RecipeLearned = delegate { };

        private readonly List<int> _learning = new List<int>();

        /// <summary>
        /// The craft's discovery; null when the craft is known from the start.
        /// </summary>
        public DiscoveryMessage GetDiscovery(AppCraftMessage craft)
        {
            DiscoveryMessage discovery;
            DiscoveryDictionaryMessage discoveries = DiscoveryGameContextModel.Instance.Data;
            return discoveries != null && discoveries.data.TryGetValue(craft.BaseCraft.craftId, out discovery) ? discovery : null;
        }

        public bool IsKnown(AppCraftMessage craft)
        {
            long end;
            return GetDiscovery(craft) == null || (Discoveries.TryGetValue(craft.BaseCraft.craftId, out end) && end <= TimeUtils.Now);
        }

        public bool IsInProgress(AppCraftMessage craft)
        {
            long end;
            return Discoveries.TryGetValue(craft.BaseCraft.craftId, out end) && end > TimeUtils.Now;
        }

        /// <summary>
        /// Pays the craft's discovery in coins and starts learning it. False, changing nothing, when
        /// the craft is known or being learned, or the coins are short.
        /// </summary>
        public bool StartDiscovery(AppCraftMessage craft)
        {
            DiscoveryMessage discovery = GetDiscovery(craft);
            if (IsKnown(craft) || IsInProgress(craft) || !CurrencyManager.Instance.SpendCurrency(discovery.cost, CurrencyType.Coins))
            {
                return false;
            }
            int craftId = craft.BaseCraft.craftId;
            Discoveries[craftId] = TimeUtils.Now + discovery.time;
            ChangeEventController.Instance.AddChangeEvent(new StartDiscoveryChangeEventMessage { craftId = craftId });
            _learning.Add(craftId);
            return true;
        }

        /// <summary>
        /// The craft, when the player learned it by its discovery; null otherwise.
        /// </summary>
        public AppCraftMessage CraftLearnedByDiscovery(int craftId)
        {
            AppCraftMessage craft = AppCraftList.Instance.LoadById(craftId);
            return craft != null && GetDiscovery(craft) != null && IsKnown(craft) ? craft : null;
        }

        private Dictionary<int, long> Discoveries
        {
            get { return AppUserInfo.Instance.Data.discoveries; }
        }

        private void Update()
        {
            foreach (int craftId in _learning.ToArray())
            {
                if (CraftLearnedByDiscovery(craftId) != null)
                {
                    _learning.Remove(craftId);
                    RecipeLearned();
                    CookingRecipeLearnedViewController.Present(new CookingRecipeLearnedViewController(craftId), ViewPresentation.Immediate);
                }
            }
        }
    }
}
