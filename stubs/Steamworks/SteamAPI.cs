// Stand-in for Steamworks.NET's SteamAPI, Packsize and callback types (Steam client start-up and callback pump).
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static bool initialized;
        static readonly Queue<Action> pending = new Queue<Action>();

        public static bool Init()
        {
            // Always succeeds and sets the flag SteamManager and SteamRemoteStorage read;
            // Steamworks.NET returns false when Steam cannot be started, for one when the client
            // is not running.
            return initialized = true;
        }

        public static bool RestartAppIfNecessary(AppId_t appId)
        {
            return false;
        }

        public static void RunCallbacks()
        {
            for (int n = pending.Count; n > 0; n--)
            {
                pending.Dequeue()();
            }
        }

        internal static void Post<T>(T data)
        {
            pending.Enqueue(() => Callback<T>.Dispatch(data));
        }
    }

    public static class Packsize
    {
        public static bool Test()
        {
            return true;
        }
    }

    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> registered = new List<Callback<T>>();
        DispatchDelegate func;

        public static Callback<T> Create(DispatchDelegate func)
        {
            var c = new Callback<T> { func = func };
            registered.Add(c);
            return c;
        }

        public void Unregister()
        {
            registered.Remove(this);
        }

        internal static void Dispatch(T data)
        {
            foreach (var c in registered.ToArray())
            {
                c.func(data);
            }
        }
    }

    public struct GetTicketForWebApiResponse_t
    {
        public EResult m_eResult;
        public byte[] m_rgubTicket;
    }

    public struct GetAuthSessionTicketResponse_t
    {
    }

    public enum EResult
    {
        k_EResultOK = 1,
    }
}
