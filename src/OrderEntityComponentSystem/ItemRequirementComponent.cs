using System.Collections.Generic;
using Belsavel.EntityComponentSystem;
using Belsavel.Game;

namespace Belsavel.OrderEntityComponentSystem
{
    /// <summary>
    /// The item requirements of an order, one per requirement of its container's message.
    /// </summary>
    public class ItemRequirementComponent : S8Component<ItemRequirementComponentMessage>
    {
        public List<ItemRequirement> Requirements
        {
            get { return Message.requirements.ConvertAll(m => new ItemRequirement(m)); }
        }
    }
}
