using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;
using Belsavel.Core.ChangeEvents;

namespace Belsavel.Core.Protobuf
{
    /// <summary>
    /// Base of the game's messages. The wire format is the protobuf-net contract of the concrete
    /// type ([ProtoContract] and [ProtoMember] on it); a subclass that stands in a dictionary of its
    /// base type is reached through the base's [ProtoInclude].
    /// </summary>
    public abstract class ProtobufMessage : ISerializableByteArray
    {
        public byte[] Serialize()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                RuntimeTypeModel.Default.Serialize(stream, this);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads the bytes into this message. Members present in the bytes replace the current
        /// values, lists and dictionaries get the entries added.
        /// </summary>
        public void Deserialize(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                RuntimeTypeModel.Default.Deserialize(stream, (object)this, GetType());
            }
        }

        /// <summary>
        /// A new message of type T (or of the subclass the bytes name) read from the bytes.
        /// </summary>
        public static T Deserialize<T>(byte[] data) where T : ProtobufMessage
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }
    }
}
