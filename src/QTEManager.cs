/*
 * Runs quick-time events for a movie clip: SetData collects the clip's configs sorted by time,
 * playback state comes from the rebroadcast "MediaPlayerEvent" messages, and LateUpdate shows
 * QTEPanel once the main player's time passes the current config's time. A "QTEEnd" message
 * reports the result; success either plays the success clip at once or stores it as jumpID for a
 * later IsQteJump/QtePlayNext call, failure plays the failure clip, and curIndex then moves on.
 * isShowQTEPanel allows one panel at a time and is cleared when the panel is found closed.
 */
using System.Collections.Generic;
using RenderHeads.Media.AVProVideo;
using SUIFW;
using UnityEngine;

public class QTEManager : ManagerBase
{
    public List<QteCfg> _qteCfgs = new List<QteCfg>();
    private float time;
    private bool isPlaying;
    private bool isShowQTEPanel;
    private int curIndex;

    private int jumpID;
    public override void OnCreate()
    {
        base.OnCreate();
    }

    public bool isQte()
    {
        return _qteCfgs.Count != 0;
    }

    /// <summary>
    /// 设置QTE数据
    /// </summary>
    /// <param name="id"></param>
    public void SetData(int id)
    {
        // Keeps only configs whose MovieClipID matches, then orders them by Time ascending; the
        // comparator never returns 0, so configs with equal times have no fixed order.
        _qteCfgs.Clear();
        curIndex = 0;
        jumpID = 0;
        var dict = QteCfgMgr.Instance.Dict;
        foreach (var item in dict.Values)
        {
            if (item.MovieClipID == id)
            {
                _qteCfgs.Add(item);
            }
        }

        _qteCfgs.Sort((a, b) => { return a.Time > b.Time ? 1 : -1; });
        isShowQTEPanel = false;
        isPlaying = false;
        time = 0f;
    }

    /// <summary>
    /// curIndex is clamped to the last config, so with 3 configs and curIndex 3 the third config is
    /// checked; true means that config has a success clip.
    /// </summary>
    public bool IsWaitQteResult()
    {
        if (_qteCfgs.Count == 0)
            return false;

        int idx = curIndex;
        if (idx > _qteCfgs.Count - 1)
            idx = _qteCfgs.Count - 1;

        return _qteCfgs[idx].SuccessID != 0;
    }

    public bool IsQte()
    {
        return _qteCfgs.Count > 0;
    }

    public void Reset()
    {
        // Closes the panel only if it exists and is shown.
        if (UIManager.Instance != null && UIManager.Instance.GetUIForms("QTEPanel") != null && UIManager.Instance.GetUIForms("QTEPanel").isShow)
            UIManager.Instance.CloseOrReturnUIForms("QTEPanel");
        _qteCfgs.Clear();
        curIndex = 0;
        isShowQTEPanel = false;
        isPlaying = false;
        time = 0f;

        jumpID = 0;
    }
    public override void RegisterMessage()
    {
        AddMsgListener("MediaPlayerEvent", OnMediaPlayerEvent);
        AddMsgListener("QTEEnd", OnQTEEndEvent);
    }

    private void OnMediaPlayerEvent(object[] kv)
    {
        if (kv == null || kv.Length == 0) return;
        MediaPlayerEvent.EventType type = (MediaPlayerEvent.EventType)kv[0];

        // isPlaying gates LateUpdate; events from any player change it.
        switch (type)
        {
            // A new clip restarts the cached time at 0.
            case MediaPlayerEvent.EventType.FirstFrameReady:
                isPlaying = true;
                time = 0f;
                break;
            case MediaPlayerEvent.EventType.StartedSeeking:
                isPlaying = false;
                break;
            case MediaPlayerEvent.EventType.Paused:
                isPlaying = false;
                break;
            case MediaPlayerEvent.EventType.Unpaused:
                isPlaying = true;
                break;
            case MediaPlayerEvent.EventType.FinishedSeeking:
                isPlaying = true;
                if (MediaPlayerManager.Instance != null &&
                    MediaPlayerManager.Instance.MainMediaPlayer != null &&
                    MediaPlayerManager.Instance.MainMediaPlayer.Control != null)
                {
                    // Refreshes the cached time after a seek, since LateUpdate updates it only
                    // while playing.
                    time = (float)MediaPlayerManager.Instance.MainMediaPlayer.Control.GetCurrentTime();
                }
                break;
        }
    }
    private void OnQTEEndEvent(object[] kv)
    {
        if (kv == null || kv.Length == 0) return;
        bool isSuccess = (bool)kv[0];

        // Guards against a result arriving after every config was handled or before SetData.
        if (curIndex < 0 || curIndex >= _qteCfgs.Count)
        {
            isShowQTEPanel = false;
            Debug.LogWarning("[QTE] OnQTEEndEvent curIndex out of range");
            return;
        }

        QteCfg cfg = _qteCfgs[curIndex];

        if (isSuccess)
        {
            Debug.Log("[QTE] 进入成功");
            if (cfg.SuccessID != 0)
            {
                // With IsVideoFinishSwitch 1 the success clip is deferred to QtePlayNext;
                // otherwise it plays at once.
                if (cfg.IsVideoFinishSwitch == 1)
                {
                    jumpID = cfg.SuccessID;
                    
                }
                else
                {
                    MonoSingleton<GlobalManager>.Instance.videoManager.PlayNext(0, cfg.SuccessID);
                }
            }
        }
        else
        {
            Debug.Log("[QTE] 进入失败");
            if (cfg.FailureID != 0)
            {
                MonoSingleton<GlobalManager>.Instance.videoManager.PlayNext(0, cfg.FailureID);
            }
        }

        isShowQTEPanel = false;
        // Advances whatever the outcome, so each config is answered once.
        curIndex++;

    }

    public bool IsQteJump()
    {
        return jumpID != 0;
    }

    /// <summary>
    /// Plays the deferred success clip; jumpID stays set until SetData or Reset.
    /// </summary>
    public void QtePlayNext()
    {
        MonoSingleton<GlobalManager>.Instance.videoManager.PlayNext(0, jumpID);
    }

    public void LateUpdate()
    {
        if (_qteCfgs.Count == 0)
        {
            return;
        }

        if (!isPlaying)
        {
            return;
        }

        if (MediaPlayerManager.Instance == null ||
            MediaPlayerManager.Instance.MainMediaPlayer == null ||
            MediaPlayerManager.Instance.MainMediaPlayer.Control == null)
            return;

        time = (float)MediaPlayerManager.Instance.MainMediaPlayer.Control.GetCurrentTime();
        // A panel closed elsewhere frees the flag so the next config can show.
        if (isShowQTEPanel && UIManager.Instance != null)
        {
            BaseUIForms ui = UIManager.Instance.GetUIForms("QTEPanel");
            if (ui == null || !ui.isShow)
            {
                isShowQTEPanel = false;
            }
        }

        if (curIndex >= _qteCfgs.Count) 
        {
            return;
        }

        // Strictly greater: a config with Time 12.5 shows on the first frame whose time exceeds
        // 12.5, and the config is passed to the panel.
        if (!isShowQTEPanel && time > _qteCfgs[curIndex].Time && UIManager.Instance != null)
        {
            UIManager.Instance.ShowUIForms("QTEPanel", _qteCfgs[curIndex]);
            isShowQTEPanel = true;
        }
    }

    /// <summary>
    /// Returns the last cached time, refreshed in LateUpdate while playing and after seeks.
    /// </summary>
    public float GetCurrentTime()
    {
        return time;
    }
}
