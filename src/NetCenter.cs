/*
 * Keeps one multicast delegate per message id: subscribing combines into it, unsubscribing removes
 * from it, and dispatch invokes it with the parsed reply.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Hands each game-server reply to the handlers subscribed under its message id.
/// </summary>
public static class NetCenter
{
    static readonly Dictionary<int, Action<JSONNode>> handlers = new Dictionary<int, Action<JSONNode>>();

    public static void SubscribeHttpResponse(int msgId, Action<JSONNode> handler)
    {
        handlers.TryGetValue(msgId, out var list);
        // For a new id, list is null, and null + handler is just handler.
        handlers[msgId] = list + handler;
    }

    public static void UnSubscribeHttpResponse(int msgId, Action<JSONNode> handler)
    {
        if (handlers.TryGetValue(msgId, out var list))
        {
            // Removing the last handler stores null, which dispatch skips.
            handlers[msgId] = list - handler;
        }
    }

    public static void DispatchHttpResponse(int msgId, JSONNode response)
    {
        if (handlers.TryGetValue(msgId, out var list))
        {
            list?.Invoke(response);
        }
    }
}
