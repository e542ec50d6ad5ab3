using Belsavel.Core;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The data every cell of the board has. While a building is under way startTime holds the time it
    /// finishes (seconds as TimeUtils.Now); a constructable cell waits for its parts before it is built.
    /// x and y are the board square the cell stands on, orientation its quarter turns (CellOrientation).
    /// </summary>
    [ProtoContract]
    public class BaseCellMessage : ProtobufMessage
    {
        [ProtoMember(1)] public ulong cellId;
        [ProtoMember(2)] public int itemId;
        [ProtoMember(3)] public int craftId;
        [ProtoMember(4)] public long startTime;
        [ProtoMember(5)] public bool isConstructable;
        [ProtoMember(6)] public int x;
        [ProtoMember(7)] public int y;
        [ProtoMember(8)] public int orientation;
        /// <summary>Servings of food waiting on a counter; craftId made them.</summary>
        [ProtoMember(9)] public int servings;

        /// <summary>
        /// The cell waits for its construction parts.
        /// </summary>
        public bool IsUnderConstruction()
        {
            return isConstructable;
        }

        /// <summary>
        /// The parts are in and the building time has not passed yet.
        /// </summary>
        public bool IsBeingBuilt()
        {
            return !isConstructable && startTime > TimeUtils.Now;
        }

        /// <summary>
        /// Built: neither waiting for parts nor being built.
        /// </summary>
        public bool IsReady()
        {
            return !IsUnderConstruction() && !IsBeingBuilt();
        }

        public void SetIsConstructable(bool constructable)
        {
            isConstructable = constructable;
        }
    }
}
