/*
 * Base component for managers. Create registers messages, then calls OnCreate. Unity's Update
 * calls OnUpdate through Tick when isUseUpdate holds, FixedUpdate calls OnFixedUpdate, and Clear
 * calls OnClear. AddMsgListener sends each listener both to MessageCenter and to a static
 * per-message registry shared by all managers, which OnDestroy uses to remove this instance's
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// 管理器基类
/// </summary>
public class ManagerBase : SerializedMonoBehaviour
{
    /// <summary>
    /// Shared by every manager; a handler appears at most once per message type here.
    /// </summary>
    public static Dictionary<string, List<MessageCenter.DelMessageDelivery>> dicMessages =
        new Dictionary<string, List<MessageCenter.DelMessageDelivery>>();

    /// <summary>
    /// Override to return false to stop OnUpdate from running each frame.
    /// </summary>
    protected virtual bool isUseUpdate => true;

    public static void AddMsgListener(string messageType, MessageCenter.DelMessageDelivery handler)
    {
        if (!dicMessages.ContainsKey(messageType))
        {
            dicMessages.Add(messageType, new List<MessageCenter.DelMessageDelivery>());
        }

        if (!dicMessages[messageType].Contains(handler))
        {
            dicMessages[messageType].Add(handler);
        }

        MessageCenter.AddMsgListener(messageType, handler);
    }


    public virtual void RegisterMessage()
    {
    }

    /// <summary>
    /// Removes from the shared registry only the handlers of this manager, so the other managers
    /// keep their listeners.
    /// </summary>
    void UnregisterMessage()
    {
        foreach (var pair in dicMessages)
        {
            string key = pair.Key;
            List<MessageCenter.DelMessageDelivery> list = pair.Value;
            // FindAll returns a separate list, so removing from list inside this loop is allowed.
            foreach (var handler in list.FindAll(h => h.Target == (object)this))
            {
                MessageCenter.RemoveMsgListener(key, handler);
                list.Remove(handler);
            }
        }
    }

    protected virtual void OnDestroy()
    {
        UnregisterMessage();
    }

    public void Create()
    {
        RegisterMessage();
        OnCreate();
    }

    public virtual void OnCreate()
    {
    }


    public void Update()
    {
        if (isUseUpdate)
        {
            Tick();
        }
    }

    public void Tick()
    {
        OnUpdate();
    }

    public virtual void OnUpdate()
    {
    }

    public virtual void FixedUpdate()
    {
        OnFixedUpdate();
    }

    public virtual void OnFixedUpdate()
    {
    }


    public void Clear()
    {
        OnClear();
    }

    public virtual void OnClear()
    {
    }
}
