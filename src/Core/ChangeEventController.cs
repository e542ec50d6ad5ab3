using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
    /// <summary>
    /// Queues the changes the client makes to the player's data and sends them to the server in
    /// the order they were added, once a frame. The server applies each event or refuses it; its
    /// answer (the user keys the events touched) goes to the GameContextController. When the server
    /// can't be reached the queue is kept and sent again a second later.
    /// </summary>
    public class ChangeEventController : Singleton<ChangeEventController>
    {
        private const float kRetrySeconds = 1f;

        private readonly List<IChangeEvent> _queue = new List<IChangeEvent>();
        private uint _version;
        private float _nextAttemptTime;

        /// <summary>
        /// Wraps the event in its registered wrapper (ChangeEventFactory), stamps its header with
        /// the next version and, if unset, the current time, and queues it.
        /// </summary>
        public void AddChangeEvent(IChangeEvent changeEvent)
        {
            IChangeEvent queued = ChangeEventFactory.WrapChangeEvent(changeEvent);
            ChangeEventMessage header = queued.ChangeEventMessage;
            if (header != null)
            {
                if (header.time == 0)
                {
                    header.time = TimeUtils.Now;
                }
                header.version = ++_version;
            }
            _queue.Add(queued);
        }

        private void Update()
        {
            if (Time.unscaledTime >= _nextAttemptTime)
            {
                SendChangeEvents();
            }
        }

        /// <summary>
        /// Sends the whole queue in one request, each event as its serialization key and bytes.
        /// </summary>
        internal void SendChangeEvents()
        {
            if (_queue.Count == 0)
            {
                return;
            }
            var sent = new List<IChangeEvent>(_queue);
            byte[] answer;
            try
            {
                answer = GameContextController.SendToServer("/changeevents", Write(sent));
            }
            catch (Exception e)
            {
                Debug.LogWarning("ChangeEventController: sending change events failed, retrying: " + e.Message);
                _nextAttemptTime = Time.unscaledTime + kRetrySeconds;
                return;
            }
            _queue.RemoveRange(0, sent.Count);

            using (var reader = new BinaryReader(new MemoryStream(answer)))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    bool applied = reader.ReadBoolean();
                    string reason = reader.ReadString();
                    if (!applied)
                    {
                        Debug.LogWarning("ChangeEventController: the server refused " + sent[i].GetSerializationKey() + ": " + reason);
                    }
                }
                GameContextController.Instance.ApplyGameContext(reader);
            }
        }

        private static byte[] Write(List<IChangeEvent> changeEvents)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(changeEvents.Count);
                foreach (IChangeEvent changeEvent in changeEvents)
                {
                    byte[] bytes = ((ISerializableByteArray)changeEvent).Serialize();
                    writer.Write(changeEvent.GetSerializationKey());
                    writer.Write(bytes.Length);
                    writer.Write(bytes);
                }
                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
