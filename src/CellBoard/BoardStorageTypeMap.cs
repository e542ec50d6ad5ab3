using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The board storage type of each item kind, from the "BoardStorageTypeMap" key.
    /// </summary>
    public class BoardStorageTypeMap : GameContextModel<StringToIntDictionaryMessage, BoardStorageTypeMap>
    {
    }
}
