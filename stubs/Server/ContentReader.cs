// Part of the game-server stand-in: reads the content files (src/Resources/Content/<Key>.json) and
// the player's start file into message objects. A JSON object's "$type" names the concrete message
// type (full name); its other properties are the type's fields and properties by their C# names.
// Dictionary keys are property names, enums are given by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Belsavel.Core.Protobuf;

namespace Server
{
    public static class ContentReader
    {
        private const BindingFlags kMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Assembly _messages = typeof(ProtobufMessage).Assembly;

        /// <summary>
        /// One message from a JSON object that names its type.
        /// </summary>
        public static ProtobufMessage ReadMessage(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return (ProtobufMessage)ReadValue(document.RootElement, typeof(ProtobufMessage), "");
            }
        }

        /// <summary>
        /// A message per key from a JSON object of the form { "Key": { "$type": ..., ... }, ... }.
        /// </summary>
        public static Dictionary<string, ProtobufMessage> ReadKeys(string json)
        {
            var keys = new Dictionary<string, ProtobufMessage>();
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    keys[property.Name] = (ProtobufMessage)ReadValue(property.Value, typeof(ProtobufMessage), property.Name);
                }
            }
            return keys;
        }

        private static object ReadValue(JsonElement json, Type type, string path)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string))
            {
                return json.GetString();
            }
            if (type.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
            }
            if (type == typeof(bool))
            {
                return json.GetBoolean();
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Convert.ChangeType(json.GetRawText(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray)
            {
                var items = json.EnumerateArray().Select((e, i) => ReadValue(e, type.GetElementType(), path + "[" + i + "]")).ToList();
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            Type dictionary = GenericInterface(type, typeof(IDictionary<,>));
            if (dictionary != null)
            {
                Type[] arguments = dictionary.GetGenericArguments();
                var result = (IDictionary)Activator.CreateInstance(type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(arguments) : type);
                foreach (JsonProperty entry in json.EnumerateObject())
                {
                    object key = arguments[0].IsEnum ? Enum.Parse(arguments[0], entry.Name) : Convert.ChangeType(entry.Name, arguments[0], CultureInfo.InvariantCulture);
                    result[key] = ReadValue(entry.Value, arguments[1], path + "." + entry.Name);
                }
                return result;
            }
            Type collection = GenericInterface(type, typeof(ICollection<>));
            if (collection != null)
            {
                Type elementType = collection.GetGenericArguments()[0];
                object result = Activator.CreateInstance(type.IsInterface ? typeof(List<>).MakeGenericType(elementType) : type);
                MethodInfo add = result.GetType().GetMethod("Add", new[] { elementType });
                int i = 0;
                foreach (JsonElement element in json.EnumerateArray())
                {
                    add.Invoke(result, new[] { ReadValue(element, elementType, path + "[" + i++ + "]") });
                }
                return result;
            }
            return ReadObject(json, type, path);
        }

        private static object ReadObject(JsonElement json, Type declaredType, string path)
        {
            Type type = declaredType;
            JsonElement typeName;
            if (json.TryGetProperty("$type", out typeName))
            {
                type = _messages.GetType(typeName.GetString());
                if (type == null || !declaredType.IsAssignableFrom(type))
                {
                    throw new FormatException(path + ": " + typeName.GetString() + " is not a " + declaredType.Name);
                }
            }
            if (type.IsAbstract || type.IsInterface)
            {
                throw new FormatException(path + ": a " + type.Name + " needs a \"$type\"");
            }
            object result = Activator.CreateInstance(type, true);
            foreach (JsonProperty property in json.EnumerateObject())
            {
                if (property.Name == "$type")
                {
                    continue;
                }
                string memberPath = path + "." + property.Name;
                FieldInfo field = type.GetField(property.Name, kMembers);
                PropertyInfo member = field == null ? type.GetProperty(property.Name, kMembers) : null;
                if (field != null)
                {
                    field.SetValue(result, ReadValue(property.Value, field.FieldType, memberPath));
                }
                else if (member != null && member.CanWrite)
                {
                    member.SetValue(result, ReadValue(property.Value, member.PropertyType, memberPath));
                }
                else
                {
                    throw new FormatException(memberPath + ": " + type.Name + " has no such field or settable property");
                }
            }
            return result;
        }

        private static Type GenericInterface(Type type, Type definition)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == definition)
            {
                return type;
            }
            return type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == definition);
        }
    }
}
