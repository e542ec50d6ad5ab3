using System.Collections.Generic;
using Belsavel.Market;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// A shop category slot of the game. itemIds, when set, lists the slot's items instead of its
    /// categories.
    /// </summary>
    [ProtoContract]
    public class AppCategorySlotMessage : CategorySlotMessage
    {
        [ProtoMember(1)] public List<int> itemIds = new List<int>();

        public int[] Category
        {
            get { return BaseCategorySlot.category; }
        }
    }
}
