using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Belsavel.Core.Initialization;

namespace Belsavel.Core.GameContext
{
    /// <summary>
    /// Holds the game context: one message per key, fetched from the game server. At start it runs
    /// the loader that GameContextModelLoaderFactory holds; once the loader calls
    /// LoadUserGameContextModels, the registered keys are fetched and handed to their models. Later
    /// server answers (change events, API requests) bring updated keys that are applied the same way.
    /// System and SDV data is fetched once and kept; User data is fetched again at each load and
    /// refreshed by each answer; a cacheOnly key is served from what is kept and not requested again;
    /// None data is handed to the models but not kept.
    /// </summary>
    public class GameContextController : Singleton<GameContextController>
    {
        public delegate void GameContextUpdatedCallback(Dictionary<string, object> updatedKeys);

        /// <summary>
        /// Raised with the keys (and their messages) of each update, after the models have the data.
        /// </summary>
        public static event GameContextUpdatedCallback OnGameContextUpdated = delegate { };

        private const float kRetrySeconds = 1f;
        private static readonly HttpClient _httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private class Registration
        {
            public string key;
            public CacheDataType cacheDataType;
            public bool cacheOnly;
            public Action<object> setData;
        }

        private readonly List<Registration> _registrations = new List<Registration>();
        private readonly Dictionary<string, object> _cache = new Dictionary<string, object>();
        private IGameContextModelLoader _modelLoader;
        private List<string> _pendingKeys;
        private float _nextAttemptTime;

        private void Start()
        {
            if (_modelLoader == null)
            {
                IGameContextModelLoader loader = GameContextModelLoaderFactory.GetGameContextModelLoader();
                if (loader == null)
                {
                    Debug.LogError("GameContextController: no game context model loader was set");
                    return;
                }
                loader.LoadModels(this);
            }
        }

        private void Update()
        {
            if (_pendingKeys != null && Time.unscaledTime >= _nextAttemptTime)
            {
                FetchPendingKeys();
            }
        }

        /// <summary>
        /// Called by a loader once it has registered its models: fetches the game context for them.
        /// Calling it again reloads the keys that are not served from the cache.
        /// </summary>
        public void LoadUserGameContextModels(IGameContextModelLoader loader)
        {
            _modelLoader = loader;
            var keys = new List<string>();
            foreach (var group in _registrations.GroupBy(r => r.key))
            {
                bool kept = _cache.ContainsKey(group.Key);
                bool refreshed = group.Any(r => !r.cacheOnly && (r.cacheDataType == CacheDataType.User || r.cacheDataType == CacheDataType.None));
                if (!kept || refreshed)
                {
                    keys.Add(group.Key);
                }
            }
            _pendingKeys = keys;
            FetchPendingKeys();
        }

        /// <summary>
        /// Binds a model's data setter to a key. The key's kept data, if any, is handed over at once.
        /// </summary>
        public void RegisterGameContextModel(string key, CacheDataType cacheDataType, bool cacheOnly, Action<object> setData)
        {
            _registrations.Add(new Registration { key = key, cacheDataType = cacheDataType, cacheOnly = cacheOnly, setData = setData });
            object data;
            if (_cache.TryGetValue(key, out data))
            {
                setData(data);
            }
        }

        public void UnregisterGameContextModel(string key, Action<object> setData)
        {
            _registrations.RemoveAll(r => r.key == key && r.setData == setData);
        }

        /// <summary>
        /// Applies the game-context block that ends each server answer: keeps the data, hands it to
        /// the models of each key, then raises OnGameContextUpdated if any key came.
        /// </summary>
        public void ApplyGameContext(BinaryReader reader)
        {
            var updatedKeys = new Dictionary<string, object>();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string key = reader.ReadString();
                string typeName = reader.ReadString();
                byte[] bytes = reader.ReadBytes(reader.ReadInt32());
                Type type = typeof(GameContextController).Assembly.GetType(typeName);
                if (type == null)
                {
                    Debug.LogError("GameContextController: unknown message type " + typeName + " for key " + key);
                    continue;
                }
                var message = (Protobuf.ProtobufMessage)Activator.CreateInstance(type);
                message.Deserialize(bytes);
                updatedKeys[key] = message;
            }
            if (updatedKeys.Count == 0)
            {
                return;
            }

            foreach (var pair in updatedKeys)
            {
                var registrations = _registrations.Where(r => r.key == pair.Key).ToList();
                if (registrations.Count == 0 || registrations.Any(r => r.cacheDataType != CacheDataType.None))
                {
                    _cache[pair.Key] = pair.Value;
                }
                foreach (var registration in registrations)
                {
                    var model = registration.setData.Target as UnityEngine.Object;
                    if (model is object && model == null)
                    {
                        _registrations.Remove(registration);
                        continue;
                    }
                    registration.setData(pair.Value);
                }
            }
            OnGameContextUpdated(updatedKeys);
        }

        /// <summary>
        /// Sends body to the server path (GET when body is null) and returns the answer's bytes.
        /// Throws when the server can't be reached or answers with an error status.
        /// </summary>
        public static byte[] SendToServer(string path, byte[] body)
        {
            var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, AppConfig.Instance.GameServerUrl + path);
            if (body != null)
            {
                request.Content = new ByteArrayContent(body);
            }
            using (HttpResponseMessage response = _httpClient.Send(request))
            {
                response.EnsureSuccessStatusCode();
                using (var stream = new MemoryStream())
                {
                    response.Content.ReadAsStream().CopyTo(stream);
                    return stream.ToArray();
                }
            }
        }

        private void FetchPendingKeys()
        {
            List<string> keys = _pendingKeys;
            byte[] answer;
            try
            {
                answer = SendToServer("/gamecontext?keys=" + string.Join(",", keys.Select(Uri.EscapeDataString)), null);
            }
            catch (Exception e)
            {
                Debug.LogWarning("GameContextController: loading the game context failed, retrying: " + e.Message);
                _nextAttemptTime = Time.unscaledTime + kRetrySeconds;
                return;
            }
            _pendingKeys = null;
            using (var reader = new BinaryReader(new MemoryStream(answer)))
            {
                ApplyGameContext(reader);
            }
        }
    }
}
