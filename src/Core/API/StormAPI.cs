using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.API
{
    /// <summary>
    /// Sends API requests to the game server. A request is sent on the next frame, after the
    /// change events queued before it; the game-context update in the answer is applied first,
    /// then the observer hears OnAPIRequestSuccess or OnAPIRequestError on the frame loop.
    /// </summary>
    public class StormAPI : Singleton<StormAPI>
    {
        private class APIRequest : IAPIRequest
        {
            public SelfDescribingProtobufMessage RequestMessage { get; set; }
            public IAPIRequestObserver Observer;
        }

        private readonly Queue<APIRequest> _requests = new Queue<APIRequest>();

        public void PerformRequest<T>(T request, IAPIRequestObserver observer) where T : SelfDescribingProtobufMessage
        {
            _requests.Enqueue(new APIRequest { RequestMessage = request, Observer = observer });
        }

        private void Update()
        {
            if (_requests.Count == 0)
            {
                return;
            }
            ChangeEventController.Instance.SendChangeEvents();
            while (_requests.Count > 0)
            {
                Send(_requests.Dequeue());
            }
        }

        /// <summary>
        /// The answer: success flag, error text, the response's type name and bytes, then the
        /// game-context block.
        /// </summary>
        private void Send(APIRequest request)
        {
            byte[] answer;
            try
            {
                answer = GameContextController.SendToServer("/api/" + request.RequestMessage.GetSerializationKey(), request.RequestMessage.Serialize());
            }
            catch (Exception e)
            {
                Debug.LogWarning("StormAPI: " + request.RequestMessage.GetSerializationKey() + " failed: " + e.Message);
                request.Observer.OnAPIRequestError(request, new ResponseMessage());
                return;
            }

            bool success;
            ResponseMessage response;
            using (var reader = new BinaryReader(new MemoryStream(answer)))
            {
                success = reader.ReadBoolean();
                string error = reader.ReadString();
                Type responseType = typeof(StormAPI).Assembly.GetType(reader.ReadString()) ?? typeof(ResponseMessage);
                response = (ResponseMessage)Activator.CreateInstance(responseType);
                response.Deserialize(reader.ReadBytes(reader.ReadInt32()));
                if (!success)
                {
                    Debug.LogWarning("StormAPI: " + request.RequestMessage.GetSerializationKey() + " answered an error: " + error);
                }
                GameContextController.Instance.ApplyGameContext(reader);
            }

            if (success)
            {
                request.Observer.OnAPIRequestSuccess(request, response);
            }
            else
            {
                request.Observer.OnAPIRequestError(request, response);
            }
        }
    }
}
