/*
 * Handles two kinds of effects. Pooled prefab effects are built from EffectCfg, popped from the
 * PoolManager base, then parented and placed according to their mount type. Sequence-frame effects
 * are kept in one ILSimplePoolMgr per config ID: they are created through the resource manager
 * when the pool has nothing to reuse, and are deactivated on recycle.
 */
using System.Collections.Generic;
using SUIFW;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace IE
{
    public class EffectManager : PoolManager<EffectInstance, EffectData>
    {
        /// <summary>
        /// A new EffectData is returned on every call. If the ID has no config, prefab and is2D
        /// stay at their defaults.
        /// </summary>
        public EffectData GetEffectData(int effectID)
        {
            EffectData effectData = new EffectData();
            effectData.cfgID = effectID;
            effectData.name = effectID.ToString();
            EffectCfg data = EffectCfgMgr.Instance.GetDataByID(effectID);
            if (data != null)
            {
                effectData.prefab = data.Prefab;
                effectData.is2D = data.MountType == 3;
            }
            return effectData;
        }

        /// <summary>
        /// Every created instance is given a RectTransform through GetOrAddComponent, so it can sit
        /// under the UI transform used by mount type 3.
        /// </summary>
        public override EffectInstance CreateInstance(EffectData bulletData)
        {
            EffectInstance effectInstance = base.CreateInstance(bulletData);
            if (effectInstance != null)
            {
                effectInstance.gameObject.GetOrAddComponent<RectTransform>();
            }
            return effectInstance;
        }

        public uint CreateEffect(EffectData data)
        {
            uint instanceID = Pop(data);
            EffectCfg cfg = EffectCfgMgr.Instance.GetDataByID(data.cfgID);

            Transform transform = null;
            // Mount type 2 parents the effect to the player instance, if one is set. Mount type 3
            // parents it to UIManager's CanTransformEffect. Any other type leaves the parent as
            // popped.
            switch (cfg.MountType)
            {
                case 2:{
                    if (data.playerInstance)
                    {
                        transform = data.playerInstance.transform;
                    }
                }break;
                case 3:{
                    transform = UIManager.Instance.CanTransformEffect;
                }break;
            }
            

            EffectInstance instance = GetInstanceByID(instanceID);
            if(transform != null)
                instance.transform.SetParent(transform);
            // Local rotation is reset first. An explicit world rotation, applied below, then
            // overrides it.
            instance.transform.localRotation = Quaternion.identity;
            if(data.scale.HasValue)
                instance.transform.localScale = data.scale.Value;
            else
                instance.transform.localScale = Vector3.one;
            // A given position is in world space. Without one, the effect sits at its parent's
            // origin.
            if (data.position.HasValue)
                instance.transform.position = data.position.Value;
            else
                instance.transform.localPosition = Vector3.zero;

            if (data.rotation.HasValue)
            {
                instance.transform.rotation = data.rotation.Value;
            }
            
            return instanceID;
        }

        public override string GetPrefabPath(EffectData data)
        {
            // A prefab value of Hit01, for example, becomes Effect/prefabs/Hit01.prefab.
            return $"Effect/prefabs/{data.prefab}.prefab";
        }

        #region 序列帧特效

        /// <summary>
        /// Keyed by sequence effect config ID. Each pool holds the items for that ID.
        /// </summary>
        public Dictionary<int, ILSimplePoolMgr<SequenceEffectItem>> effectPool = new Dictionary<int, ILSimplePoolMgr<SequenceEffectItem>>();

        public GameObject CreateSequenceEffect(int id,Vector3 pos,string addPath = null)
        {
            var data = SequenceEffectCfgMgr.Instance.GetDataByID(id);
            if (data == null)
            {
                // An unknown config ID creates nothing and returns null.
                return null;
            }
            SequenceEffectItem item = null;
            if (effectPool.ContainsKey(id))
            {
                item = effectPool[id].Pop();
                // A null Pop means nothing in the pool could be reused. A new item is then created
                // and registered as active in the same pool.
                if (item == null)
                {
                    item = MonoSingleton<GlobalManager>.Instance.resourceManager.CreateEffect(data.Prefab).GetComponent<SequenceEffectItem>();
                    effectPool[id].AddActiveObj(item);
                }
            }
            else
            {
                // The first request for an ID creates its pool along with its first item.
                ILSimplePoolMgr<SequenceEffectItem> pool = new ILSimplePoolMgr<SequenceEffectItem>();
                effectPool.Add(id,pool);
                item = MonoSingleton<GlobalManager>.Instance.resourceManager.CreateEffect(data.Prefab).GetComponent<SequenceEffectItem>();
                effectPool[id].AddActiveObj(item);
            }
            // Items are reactivated here because recycling deactivates them.
            item.gameObject.SetActive(true);
            item.transform.position = pos;
            item.Play(id,addPath);
            return item.gameObject;
        }

        public void RecycleSequenceEffect(int id, SequenceEffectItem item)
        {
           // Items whose ID has no pool are not deactivated. Only an error is logged.
           if(effectPool.ContainsKey(id))
           {
               effectPool[id].RecycleObj(item);
               item.gameObject.SetActive(false);
           }
           else
           {
               Debug.LogErrorFormat("回收失败，未包含此特效名:{0}",id);
           }
        }

        #endregion
    }
}
