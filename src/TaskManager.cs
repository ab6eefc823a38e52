/*
 * Shows timed overlays over the main video clip. SetData collects, for one clip id, the task,
 * death-panel, love and doubt configs, sorting the last two by Time. The MediaPlayerEvent listener
 * turns checking on and off. While playing, LateUpdate samples the player's current time and tests
 * each overlay against it. OnCreate must run before any popup is created, because it loads the
 * popup prefab and finds its parent.
 */
using System.Collections.Generic;
using RenderHeads.Media.AVProVideo;
using SUIFW;
using UnityEngine;

public class TaskManager : ManagerBase
{
    public override void OnCreate()
    {
        base.OnCreate();
        numericalEffectsPanelObj = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadGameObject("UI/GameWin/NumericalEffectsPanel.prefab");
        effectParent = GameObject.Find("/UIRoot(Clone)/Canvas/Fixed").transform;
    }

    float time;
    bool isPlaying = false;
    TaskCfg _taskCfg;
    DeadPanelCfg _deadPanelCfg;
    List<CharacterLoveCfg> _characterLoveCfgs;
    List<CharacterDoubtCfg> _characterDoubtCfgs;
    GameObject numericalEffectsPanelObj;
    Transform effectParent;
    /// <summary>
    /// Limits the task panel to one showing per clip chosen by SetData.
    /// </summary>
    bool isShowTaskPanel = false;
    /// <summary>
    /// Each lookup scans the whole config table for this clip id; for the task and the death panel,
    /// the last match enumerated wins. An open SignaturePanel is closed so that it does not carry
    /// over from the previous clip. Checks then stay off until FirstFrameReady or Unpaused arrives.
    /// </summary>
    public void SetData(int id,bool showTask = true)
    {

        _taskCfg = null;
        foreach (var item in TaskCfgMgr.Instance.Dict.Values)
        {
            if (item.MovieClipID == id)
            {
                _taskCfg = item;
                isShowTaskPanel = false;
            }
        }
        if (UIManager.Instance.GetUIForms("SignaturePanel") != null && UIManager.Instance.GetUIForms("SignaturePanel").isShow)
        {
            UIManager.Instance.CloseOrReturnUIForms("SignaturePanel");
        }
        _deadPanelCfg = null;
        foreach (var item in DeadPanelCfgMgr.Instance.Dict.Values)
        {
            if (item.MovieClipID == id)
            {
                _deadPanelCfg = item;
            }
        }
        _characterLoveCfgs = new List<CharacterLoveCfg>();
        foreach (var item in CharacterLoveCfgMgr.Instance.Dict.Values)
        {
            if(item.MovieClipId == id)
            {
                _characterLoveCfgs.Add(item);
            }
        }
        _characterLoveCfgs.Sort((a, b) => { return a.Time.CompareTo(b.Time); });
        _characterDoubtCfgs = new List<CharacterDoubtCfg>();
        foreach (var item in CharacterDoubtCfgMgr.Instance.Dict.Values)
        {
            if (item.MovieClipId == id)
            {
                _characterDoubtCfgs.Add(item);
            }
        }
        // After sorting, index 0 holds the earliest doubt entry, which is the only one ChackDoubt
        // checks.
        _characterDoubtCfgs.Sort((a, b) => { return a.Time.CompareTo(b.Time); });
        isPlaying = false;
    }

    /// <summary>
    /// The lists are emptied rather than replaced, so SetData must have run at least once before
    /// Reset.
    /// </summary>
    public void Reset()
    {
        if (UIManager.Instance.GetUIForms("SignaturePanel") != null && UIManager.Instance.GetUIForms("SignaturePanel").isShow)
        {
            UIManager.Instance.CloseOrReturnUIForms("SignaturePanel");
        }
        
        _taskCfg = null;
        _deadPanelCfg = null;
        _characterLoveCfgs.Clear();
        _characterDoubtCfgs.Clear();
    }


    public override void RegisterMessage()
    {
        AddMsgListener("MediaPlayerEvent", OnMediaPlayerEvent);
    }

     /// <summary>
     /// kv[0] carries the AVPro event type. Seeking and pausing stop the checks. FirstFrameReady
     /// restarts the clock at 0, and FinishedSeeking resamples it so the checks resume from the new
     /// position.
     /// </summary>
     void OnMediaPlayerEvent(params object[] kv)
    {
        var type = (MediaPlayerEvent.EventType)kv[0];
        switch (type)
        {
            case MediaPlayerEvent.EventType.FirstFrameReady:
                isPlaying = true;
                time = 0;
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
                {
                    isPlaying = true;
                    time = (float)MediaPlayerManager.Instance.MainMediaPlayer.Control.GetCurrentTime();
                }
                break;
            case MediaPlayerEvent.EventType.FinishedPlaying:
                isPlaying = false;
               break;
            default:
                break;

        }
    }
    Vector3 effectPos = new Vector3(0, 0, 500);
    /// <summary>
    /// Time is sampled before the checks so all four see the same position in this frame.
    /// </summary>
    public void LateUpdate()
    {
        if (isPlaying)
        {
            time = (float)MediaPlayerManager.Instance.MainMediaPlayer.Control.GetCurrentTime();
            ChackTask();
            DeadPanel();
            ChackLove();
            ChackDoubt();
        }

    }

    void ChackTask()
    {
        if (_taskCfg == null || isShowTaskPanel)
        {
            return;
        }
        isShowTaskPanel = true;
        UIManager.Instance.ShowUIForms("TaskPanel", _taskCfg);
    }
    /// <summary>
    /// The signature panel follows the playhead. With a Time of 30, it opens at 31 and closes again
    /// after a seek back to 20.
    /// </summary>
    void DeadPanel()
    {
        if (_deadPanelCfg == null) return;
        if (time > _deadPanelCfg.Time)
        {
            if (UIManager.Instance.GetUIForms("SignaturePanel") == null || UIManager.Instance.GetUIForms("SignaturePanel").isShow == false)
            {
                UIManager.Instance.ShowUIForms("SignaturePanel", new object[] { _deadPanelCfg });
            }
        }
        else
        {
            if(UIManager.Instance.GetUIForms("SignaturePanel")!=null && UIManager.Instance.GetUIForms("SignaturePanel").isShow == true)
            {
                UIManager.Instance.CloseOrReturnUIForms("SignaturePanel");
            }
        }
    }

    /// <summary>
    /// Each entry fires within two seconds after its Time. Outside that window CDTime is forced to
    /// 2, so the first frame inside shows a popup at once and resets CDTime to 0. It then gathers
    /// frame time, and at normal playback speed the window usually closes before it reaches 2
    /// again. While one entry cools down, the method returns, so later entries are skipped that
    /// frame.
    /// </summary>
    void ChackLove()
    {
        if (_characterLoveCfgs.Count > 0)
        {
            for(int i = 0;i< _characterLoveCfgs.Count;i++)
            {
                if (time > _characterLoveCfgs[i].Time  && time < _characterLoveCfgs[i].Time + 2)
                {
                    if(_characterLoveCfgs[i].CDTime < 2)
                    {
                        _characterLoveCfgs[i].CDTime += Time.deltaTime;
                        return;
                    }
                    GameObject go = GameObject.Instantiate(numericalEffectsPanelObj, effectParent);
                    go.GetComponent<NumericalEffectsPanel>().Show(new object[] { _characterLoveCfgs[i], (int)NumericalEffectsPanel.Type.Love });
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = effectPos;
                    _characterLoveCfgs[i].CDTime = 0;
                }
                else
                {
                    _characterLoveCfgs[i].CDTime = 2;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same two-second window and cooldown as ChackLove, but only for the earliest doubt
    /// entry.
    /// </summary>
    void ChackDoubt()
    {
        if (_characterDoubtCfgs.Count > 0)
        {
            if (time > _characterDoubtCfgs[0].Time && time < _characterDoubtCfgs[0].Time + 2)
            {
                if (_characterDoubtCfgs[0].CDTime < 2)
                {
                    _characterDoubtCfgs[0].CDTime +=Time.deltaTime;
                    return;
                }
                GameObject go = GameObject.Instantiate(numericalEffectsPanelObj, effectParent);
                go.GetComponent<NumericalEffectsPanel>().Show(new object[] { _characterDoubtCfgs[0], (int)NumericalEffectsPanel.Type.Doubt });
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = effectPos;
                _characterDoubtCfgs[0].CDTime = 0;
            }
            else
            {
                _characterDoubtCfgs[0].CDTime = 2;
            }
        }
    }

    /// <summary>
    /// Returns the last sampled position, which changes only while playing or on FirstFrameReady
    /// and FinishedSeeking.
    /// </summary>
    public float GetCurrentTime()
    {
        return time;
    }
}
