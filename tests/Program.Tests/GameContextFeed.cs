using System.Collections.Generic;
using System.IO;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using Server;

/// <summary>Hands the models of a key a message as a server answer does.</summary>
public static class GameContextFeed
{
    public static void Feed(string key, ProtobufMessage message)
    {
        var stream = new MemoryStream();
        GameServer.WriteGameContext(new BinaryWriter(stream), new[] { new KeyValuePair<string, ProtobufMessage>(key, message) });
        stream.Position = 0;
        GameContextController.Instance.ApplyGameContext(new BinaryReader(stream));
    }
}
