/*
 * Records one client-side simulation result in four plain fields at tags 2 to 5, beside the
 * required change event header. The four-argument constructor fills all of them in one step.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
    /// <summary>
    /// The cash earned while the game was away, simulated by the client.
    /// </summary>
    [ProtoContract]
    public class FastSimulationChangeEventMessage : SelfDescribingProtobufMessage, IChangeEvent
    {
        [ProtoMember(1, IsRequired = true)] public ChangeEventMessage ChangeEventMessage { get; set; } = new ChangeEventMessage();
        [ProtoMember(2)] public int cashEarned;
        [ProtoMember(3)] public int peopleServed;
        [ProtoMember(4)] public int timeElapsed;
        [ProtoMember(5)] public bool fromLogin;

        /// <summary>
        /// Needed for deserialization, since declaring the four-argument constructor removes the
        /// implicit parameterless one.
        /// </summary>
        public FastSimulationChangeEventMessage()
        {
        }

        public FastSimulationChangeEventMessage(int cashEarned, int peopleServed, int timeElapsed, bool fromLogin)
        {
            this.cashEarned = cashEarned;
            this.peopleServed = peopleServed;
            this.timeElapsed = timeElapsed;
            this.fromLogin = fromLogin;
        }
    }
}
