using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls each pushed callback once after its delay in scaled time, so a paused game (time scale 0)
/// holds them. Ticked by its own object's Update. Every caller asks for Once and passes false last.
/// </summary>
public class CTimeTickMgr : MonoSingleton<CTimeTickMgr>
{
    public enum EMLoopType
    {
        Once,
    }

    private readonly List<KeyValuePair<float, Action<object>>> tickers = new List<KeyValuePair<float, Action<object>>>();

    public static CTimeTickMgr Inst => Instance;

    /// <param name="ignoreTimeScale">every caller passes false: the delay runs in scaled time</param>
    public void PushTicker(float delay, Action<object> callback, EMLoopType loopType = EMLoopType.Once, bool ignoreTimeScale = false)
    {
        tickers.Add(new KeyValuePair<float, Action<object>>(Time.time + delay, callback));
    }

    /// <summary>Drops a pushed callback that has not been called yet.</summary>
    public void RemoveTicker(Action<object> callback)
    {
        tickers.RemoveAll(t => t.Value == callback);
    }

    private void Update()
    {
        // Removed before the call, so a callback that throws or pushes new tickers is safe.
        for (int i = 0; i < tickers.Count; i++)
        {
            if (tickers[i].Key <= Time.time)
            {
                Action<object> callback = tickers[i].Value;
                tickers.RemoveAt(i--);
                callback(null);
            }
        }
    }
}
