// Stand-in for the game server. It listens on 127.0.0.1 and holds one player's state in memory,
// starting from player.json next to the binaries. It serves the game context (the system content
// of Resources/Content and the player's data), applies the change events it receives to the
// player's data (QuestRules, ChangeEventRules) and answers API requests (ApiRequests).
//
// Wire format (BinaryWriter, lengths as Int32): a game-context block is a count, then per key the
// key, the message's full type name and its protobuf-net bytes.
//   GET  /gamecontext?keys=A,B   -> block of the keys found (player data first, then content)
//   POST /changeevents           <- count, then per event its serialization key and bytes
//                                -> count, then per event (applied, reason); block of the keys the events touched
//   POST /api/NAME               <- the request message's bytes
//                                -> success, error text, response type name and bytes; block
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Belsavel.Core.API;
using Belsavel.Core.Protobuf;
using Belsavel.Quests.ChangeEvents;

namespace Server
{
    public class GameServer
    {
        private static readonly Dictionary<string, Type> _messageTypes = typeof(ProtobufMessage).Assembly.GetTypes()
            .Where(t => typeof(ProtobufMessage).IsAssignableFrom(t) && !t.IsAbstract)
            .GroupBy(t => t.Name)
            .ToDictionary(g => g.Key, g => g.First());

        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private Thread _thread;

        public int Port { get; private set; }

        /// <summary>
        /// The system content by key, from Resources/Content/KEY.json.
        /// </summary>
        public Dictionary<string, ProtobufMessage> Content { get; private set; }

        /// <summary>
        /// The player's data by key, from player.json and changed by the change events.
        /// </summary>
        public Dictionary<string, ProtobufMessage> Player { get; private set; }

        public GameServer(int port)
        {
            Port = port;
            Content = new Dictionary<string, ProtobufMessage>();
            string contentDirectory = Path.Combine(AppContext.BaseDirectory, "Resources", "Content");
            if (Directory.Exists(contentDirectory))
            {
                foreach (string file in Directory.GetFiles(contentDirectory, "*.json"))
                {
                    Content[Path.GetFileNameWithoutExtension(file)] = Read(file, ContentReader.ReadMessage);
                }
            }
            Player = Read(Path.Combine(AppContext.BaseDirectory, "player.json"), ContentReader.ReadKeys);
            QuestRules.StartQuests(Player);
        }

        public void Start()
        {
            _listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Close();
            _thread.Join();
        }

        private static T Read<T>(string file, Func<string, T> read)
        {
            try
            {
                return read(File.ReadAllText(file));
            }
            catch (Exception e) when (!(e is IOException))
            {
                throw new FormatException(file + ": " + e.Message, e);
            }
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            byte[] answer;
            try
            {
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                string path = context.Request.Url.AbsolutePath;
                lock (_lock)
                {
                    if (path == "/gamecontext")
                    {
                        answer = Answer(w => WriteGameContext(w, (context.Request.QueryString["keys"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)));
                    }
                    else if (path == "/changeevents")
                    {
                        answer = Answer(w => ApplyChangeEvents(new BinaryReader(new MemoryStream(body.ToArray())), w));
                    }
                    else if (path.StartsWith("/api/"))
                    {
                        answer = Answer(w => AnswerRequest(path.Substring("/api/".Length), body.ToArray(), w));
                    }
                    else
                    {
                        status = 404;
                        answer = Encoding.UTF8.GetBytes("no such path: " + path);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("GameServer: " + e.Message);
                status = 400;
                answer = Encoding.UTF8.GetBytes(e.Message);
            }
            try
            {
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
            }
        }

        private static byte[] Answer(Action<BinaryWriter> write)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                write(writer);
                writer.Flush();
                return stream.ToArray();
            }
        }

        private void WriteGameContext(BinaryWriter writer, IEnumerable<string> keys)
        {
            var found = new List<KeyValuePair<string, ProtobufMessage>>();
            foreach (string key in keys.Distinct())
            {
                ProtobufMessage message;
                if (Player.TryGetValue(key, out message) || Content.TryGetValue(key, out message))
                {
                    found.Add(new KeyValuePair<string, ProtobufMessage>(key, message));
                }
            }
            WriteGameContext(writer, found);
        }

        /// <summary>A game-context block: the count, then each key, its message's type name and protobuf bytes.</summary>
        public static void WriteGameContext(BinaryWriter writer, ICollection<KeyValuePair<string, ProtobufMessage>> entries)
        {
            writer.Write(entries.Count);
            foreach (var pair in entries)
            {
                byte[] bytes = pair.Value.Serialize();
                writer.Write(pair.Key);
                writer.Write(pair.Value.GetType().FullName);
                writer.Write(bytes.Length);
                writer.Write(bytes);
            }
        }

        private void ApplyChangeEvents(BinaryReader reader, BinaryWriter writer)
        {
            var touchedKeys = new List<string>();
            int count = reader.ReadInt32();
            var names = new string[count];
            var events = new ProtobufMessage[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = reader.ReadString();
                events[i] = ReadMessage(names[i], reader.ReadBytes(reader.ReadInt32()));
            }
            // A quest is completed after the rest of the batch: the game completes it on its own
            // count, which can come before the event that fills its last task in the same batch.
            var refusals = new string[count];
            foreach (bool questCompletions in new[] { false, true })
            {
                for (int i = 0; i < count; i++)
                {
                    if (events[i] is CompleteQuestChangeEventMessage == questCompletions)
                    {
                        refusals[i] = QuestRules.Apply(Player, Content, events[i], touchedKeys);
                        Console.WriteLine("GameServer: " + names[i] + (refusals[i] == null ? " applied" : " refused: " + refusals[i]));
                    }
                }
            }
            writer.Write(count);
            foreach (string refusal in refusals)
            {
                writer.Write(refusal == null);
                writer.Write(refusal ?? "");
            }
            WriteGameContext(writer, touchedKeys);
        }

        private void AnswerRequest(string name, byte[] bytes, BinaryWriter writer)
        {
            var touchedKeys = new List<string>();
            var response = new ResponseMessage();
            string error = ApiRequests.Answer(Player, Content, ReadMessage(name, bytes), touchedKeys);
            Console.WriteLine("GameServer: " + name + (error == null ? " answered" : " failed: " + error));
            byte[] responseBytes = response.Serialize();
            writer.Write(error == null);
            writer.Write(error ?? "");
            writer.Write(response.GetType().FullName);
            writer.Write(responseBytes.Length);
            writer.Write(responseBytes);
            WriteGameContext(writer, touchedKeys);
        }

        private static ProtobufMessage ReadMessage(string name, byte[] bytes)
        {
            Type type;
            if (!_messageTypes.TryGetValue(name, out type))
            {
                throw new FormatException("unknown message " + name);
            }
            var message = (ProtobufMessage)Activator.CreateInstance(type);
            message.Deserialize(bytes);
            return message;
        }
    }
}
