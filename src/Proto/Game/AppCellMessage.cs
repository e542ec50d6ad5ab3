using Belsavel.CellBoard;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    /// <summary>
    /// A cell of the game. needsTap: the building has finished and waits for the player's tap.
    /// </summary>
    [ProtoContract]
    public class AppCellMessage : CellMessage
    {
        [ProtoMember(1)] public bool needsTap;
    }
}
