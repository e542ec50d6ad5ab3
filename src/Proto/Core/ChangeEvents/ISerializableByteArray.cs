namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// An object that writes itself to bytes and reads itself back from them.
    /// </summary>
    public interface ISerializableByteArray
    {
        byte[] Serialize();

        void Deserialize(byte[] data);
    }
}
