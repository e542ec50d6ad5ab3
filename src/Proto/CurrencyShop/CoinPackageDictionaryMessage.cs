using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// The coin packages of the currency shop.
    /// </summary>
    [ProtoContract]
    public class CoinPackageDictionaryMessage : ProtobufMessage
    {
    }
}
