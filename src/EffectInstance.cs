/*
 * A pooled effect that takes its lifetime from its config entry and ends once fCurTime passes it;
 * a lifetime of zero or less never expires here. Ending queues the instance into the effect
 * manager's death pool.
 */
using UnityEngine;

/// <summary>
/// 效果实例 用于特效类型
/// </summary>
public class EffectInstance:PoolInstanceCtrl<EffectData>
{
    float time;
    public override void OnInit(EffectData t)
    {
        base.OnInit(t);

        var cfg = EffectCfgMgr.Instance.GetDataByID(t.cfgID);
        fCurTime = 0;

        time = cfg.Time;
    }

    public override void OnUpdate()
    {
        if (time>0 && fCurTime > time)
        {
            DoEnd();
        }
    }

    public override void OnEnd()
    {
        isEnd = true;
        GlobalManager.Instance.effectManager.AddDeathPool(this.instanceID);
    }
}
