using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.Mastery
{
    /// <summary>
    /// The player's mastery of the items they cook: the number of servings made of each item, by
    /// item id, from the player's "ItemMastery" key.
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
