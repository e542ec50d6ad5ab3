using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.Mastery
{
    /// <summary>
    /// The player's mastery progress in the items they cook, by item id, from the player's
    /// "ItemMastery" key: one for each cook.
    /// </summary>
    public class ItemMasteryManager : GameContextModel<IntToIntDictionaryMessage, ItemMasteryManager>
    {
        private const string kItemMasteryKey = "ItemMastery";

        protected override string DefaultKey
        {
            get { return kItemMasteryKey; }
        }

        public int GetMasteryProgress(int itemId)
        {
            int progress;
            return Data != null && Data.data.TryGetValue(itemId, out progress) ? progress : 0;
        }

        public void AddMasteryProgress(int itemId)
        {
            if (Data != null)
            {
                Data.data[itemId] = GetMasteryProgress(itemId) + 1;
            }
        }
    }
}
