using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global messages without arguments. Listeners subscribe to a MessageType. A message broadcast by
/// name (as animator states do) reaches the listeners of the MessageType of that name; a name that
/// is no MessageType is reported and dropped.
/// </summary>
public static class Messenger
{
    public enum MessageType
    {
        CellReenterEditMode,
    }

    private static readonly Dictionary<MessageType, Action> _listeners = new Dictionary<MessageType, Action>();

    public static void AddListener(MessageType messageType, Action handler)
    {
        Action current;
        _listeners.TryGetValue(messageType, out current);
        _listeners[messageType] = current + handler;
    }

    public static void RemoveListener(MessageType messageType, Action handler)
    {
        Action current;
        if (_listeners.TryGetValue(messageType, out current))
        {
            current -= handler;
            if (current == null)
            {
                _listeners.Remove(messageType);
            }
            else
            {
                _listeners[messageType] = current;
            }
        }
    }

    /// <summary>
    /// Listeners added or removed by a listener take effect from the next broadcast.
    /// </summary>
    public static void Broadcast(MessageType messageType)
    {
        Action handlers;
        if (_listeners.TryGetValue(messageType, out handlers))
        {
            handlers();
        }
    }

    public static void Broadcast(string message)
    {
        MessageType messageType;
        if (Enum.TryParse(message, false, out messageType) && Enum.IsDefined(typeof(MessageType), messageType))
        {
            Broadcast(messageType);
        }
        else
        {
            Debug.LogWarning("Messenger: no message type named " + message);
        }
    }
}
