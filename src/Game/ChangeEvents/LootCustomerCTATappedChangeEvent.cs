/*
 * Wraps a protobuf message for a tapped loot customer so that it can serve as a change event, a
 * byte-serializable object and a loot drop source. Serialization, the key and the change-event
 * header all pass through to the wrapped message. The message constructor or SetChangeEvent must
 * run before any member is used, because the parameterless constructor leaves it null.
 */
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game.ChangeEvents
{
	[ProtoContract]
	public class LootCustomerCTATappedChangeEvent : IChangeEvent, ISerializableByteArray, Loot.IItemIdLootConditionChangeEvent, Loot.ILootDropChangeEvent, IChangeEventWrapper<LootCustomerCTATappedChangeEventMessage>
	{
		private LootCustomerCTATappedChangeEventMessage _message;

		public LootCustomerCTATappedChangeEvent()
		{
		}

		public LootCustomerCTATappedChangeEvent(LootCustomerCTATappedChangeEventMessage message)
		{
			SetChangeEvent(message);
		}

		#region Protobuf

		public ChangeEventMessage ChangeEventMessage
		{
			get
			{
				return _message.ChangeEventMessage;
			}
		}

		#region IChangeEventWrapper implementation
		public void SetChangeEvent(LootCustomerCTATappedChangeEventMessage changeEventMessage)
		{
			_message = changeEventMessage;
		}
		#endregion

		#region ISerializableByteArray implementation

		public byte[] Serialize()
		{
			return _message.Serialize();
		}

		public void Deserialize(byte[] message)
		{
			_message.Deserialize(message);
		}

		#endregion

		public string GetSerializationKey()
		{
			return _message.GetSerializationKey();
		}

		#endregion


		public string LootHashPrefix()
		{
			// Joins version, event time, customer item id and message type name with no
			// separators, e.g. version 3, time 1000 and item 42 give "3100042" followed by the
			// type name.
			return ChangeEventMessage.version.ToString() + _message.ChangeEventMessage.time.ToString() + _message.lootCustomerItemId.ToString() + _message.GetType().Name;
		}

		public string EventName()
		{
			return _message.GetType().Name;
		}

		public Vector3 DropPosition()
		{
			return _message.dropPosition;
		}

		#region IItemIdLootConditionChangeEvent implementation

		public int ItemId
		{
			get {
				return _message.lootCustomerItemId;
			}
		}

		public int SecondaryItemId
		{
			get {
				// This event carries only a primary item id, so the secondary id is fixed at zero.
				return 0;
			}
		}

		#endregion

	}
}
