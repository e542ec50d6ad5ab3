using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.CurrencyShop
{
    /// <summary>
    /// The coin packages of the currency shop, by package id.
    /// </summary>
    [ProtoContract]
    public class CoinPackageDictionaryMessage : ProtobufMessage
    {
        [ProtoMember(1)] public Dictionary<int, CoinPackageMessage> data = new Dictionary<int, CoinPackageMessage>();
    }
}
