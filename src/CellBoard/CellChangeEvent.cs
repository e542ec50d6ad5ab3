using Belsavel.Core.ChangeEvents;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Wraps a change event message of a cell action (crafting, serving, building, ingredients) in
    /// the change queue. It is sent as the wrapped message: same serialization key, same bytes.
    /// </summary>
    public class CellChangeEvent : IChangeEventWrapper<IChangeEvent>
    {
        private IChangeEvent _changeEvent;

        public ChangeEventMessage ChangeEventMessage
        {
            get { return _changeEvent.ChangeEventMessage; }
        }

        public void SetChangeEvent(IChangeEvent changeEvent)
        {
            _changeEvent = changeEvent;
        }

        public string GetSerializationKey()
        {
            return _changeEvent.GetSerializationKey();
        }

        public byte[] Serialize()
        {
            return ((ISerializableByteArray)_changeEvent).Serialize();
        }

        public void Deserialize(byte[] data)
        {
            ((ISerializableByteArray)_changeEvent).Deserialize(data);
        }
    }
}
