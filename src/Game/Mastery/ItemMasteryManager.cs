using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.Mastery
{
    /// <summary>
    /// The player's mastery progress in the items they cook, by item id, from the player's
    /// "ItemMastery" key.
    /// </summary>
    public class ItemMasteryManager : GameContextModel<IntToIntDictionaryMessage, ItemMasteryManager>
    {
        private const string kItemMasteryKey = "ItemMastery";

        protected override string DefaultKey
        {
            get { return kItemMasteryKey; }
        }
    }
}
