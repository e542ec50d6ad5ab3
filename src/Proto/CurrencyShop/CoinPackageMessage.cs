using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// A coin package: the coins it gives, its price in gems and its image.
    /// </summary>
    [ProtoContract]
    public class CoinPackageMessage : ProtobufMessage
    {
        [ProtoMember(1)] public int coins;
        [ProtoMember(2)] public int gemPrice;
        [ProtoMember(3)] public string image;
    }
}
