using System.Collections.Generic;

/// <summary>
/// Messages by name between parts of the game that do not know each other.
/// </summary>
public static class MessageCenter
{
    public delegate void DelMessageDelivery(params object[] kv);

    private static readonly Dictionary<string, DelMessageDelivery> listeners = new Dictionary<string, DelMessageDelivery>();

    public static void AddMsgListener(string msgType, DelMessageDelivery handler)
    {
        listeners.TryGetValue(msgType, out DelMessageDelivery current);
        listeners[msgType] = current + handler;
    }

    public static void RemoveMsgListener(string msgType, DelMessageDelivery handler)
    {
        if (listeners.TryGetValue(msgType, out DelMessageDelivery current))
        {
            listeners[msgType] = current - handler;
        }
    }

    /// <summary>
    /// Delegates are immutable, so a handler that adds or removes listeners while a message is
    /// sent changes only later sends.
    /// </summary>
    public static void SendMessage(string msgType, params object[] kv)
    {
        if (listeners.TryGetValue(msgType, out DelMessageDelivery current) && current != null)
        {
            current(kv);
        }
    }
}
