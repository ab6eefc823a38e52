/*
 * Pools controller components by team and by name, and tracks the live ones by a numeric instance
 * ID. Pop reuses an idle object or creates one from the prefab path a subclass supplies, gives it
 * a new ID, parents it under a per-team transform and initialises it. AddDeathPool takes it back
 * by ID. WarnUP pre-creates idle objects up to a limit, and ClearBullets destroys everything when
 * the system clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Describes what to spawn: name selects the pool within a team and becomes the object name, and
/// team selects the pool group and the parent transform.
/// </summary>
public class PoolInstanceData
{
    public string name;
    public int cfgID;
    public string prefab;
    /// <summary>
    /// When true the prefab clone is wrapped in a new empty object, and the controller component
    /// goes on that wrapper.
    /// </summary>
    public bool createNewParent = true;
    public TeamEnum team = TeamEnum.NONE;
}

/// <summary>
/// 对象池实例管理器
/// </summary>
public class PoolManager<T, D> : GameSystemBase where T : PoolInstanceCtrl<D> where D : PoolInstanceData
{
    /// <summary>
    /// key = team, value = bulletName -> shieldObjs
    /// </summary>
    public  Dictionary<TeamEnum, Dictionary<string, ILSimplePoolMgr<T>>> teamPools = new Dictionary<TeamEnum, Dictionary<string, ILSimplePoolMgr<T>>>();

    /// <summary>
    /// 实例对象
    /// </summary>
    public  Dictionary<uint, T> instances = new Dictionary<uint, T>();
    /// <summary>
    /// Starts at 0 and is pre-incremented, so the first ID is 1 and 0 stays free to mean failure in
    /// Pop.
    /// </summary>
    private uint instanceID;
    uint GetNextInstanceId()
    {
        return ++instanceID;
    }

    /// <summary>
    /// Counts objects created per prefab path; only CreateInstance changes it, so returning or
    /// reusing objects does not lower it.
    /// </summary>
    Dictionary<string, int> poolInstanceCount = new Dictionary<string, int>();
    /// <summary>
    /// 实例化的对象的父对象
    /// </summary>
    public Dictionary<TeamEnum, Transform> tranCreats = new Dictionary<TeamEnum, Transform>();
    /// <summary>
    /// Created in OnCreate and kept across scene loads; every team transform is parented under it.
    /// </summary>
    private Transform root;
    public override void OnCreate()
    {
        base.OnCreate();
        root = new GameObject(typeof(T).FullName + "_Root").transform;
        GameObject.DontDestroyOnLoad(root);
    }

    public void AddLifePool(T go, D data)
    {
        if (!teamPools.ContainsKey(data.team))
        {
            teamPools.Add(data.team, new Dictionary<string, ILSimplePoolMgr<T>>());
        }
        var pools = teamPools[data.team];
        if (!pools.ContainsKey(data.name))
        {
            pools.Add(data.name, new ILSimplePoolMgr<T>());
        }
        go.gameObject.SetActive(true);
        // Moves the object into the active side of its team and name pool; pools are created on
        // first use.
        pools[data.name].AddActiveObj(go);
    }

    /// <summary>
    /// 根据实例ID获取对象
    /// </summary>
    /// <param name="instanceId"></param>
    /// <returns></returns>
    public T GetInstanceByID(uint instanceId)
    {
        if (!instances.ContainsKey(instanceId))
            return null;
        return instances[instanceId];
    }

    /// <summary>
    /// 根据实例ID回收对象到对象池
    /// </summary>
    /// <param name="instanceId"></param>
    public void AddDeathPool(uint instanceId)
    {
        // Unknown IDs are ignored, so returning the same ID twice does nothing the second time.
        if (!instances.ContainsKey(instanceId))
            return;
        var go = instances[instanceId];
        var data = go.instanceData;
        // The ID is dropped here; a reused object gets a fresh ID in Pop.
        instances.Remove(instanceId);

        if (!teamPools.ContainsKey(data.team))
        {
            teamPools.Add(data.team, new Dictionary<string, ILSimplePoolMgr<T>>());
        }
        var pools = teamPools[data.team];
        if (!pools.ContainsKey(data.name))
        {
            pools.Add(data.name, new ILSimplePoolMgr<T>());
        }
        go.gameObject.SetActive(false);
        pools[data.name].RecycleObj(go);
        if (!tranCreats.ContainsKey(data.team))
        {
            var tran = new GameObject(data.team.ToString()).transform;
            tran.SetParent(root);
            tran.localRotation = Quaternion.identity;
            tran.localPosition = Vector3.zero;
            tranCreats.Add(data.team, tran);
        }
        // Idle objects sit under their team transform, made on first need as in Pop.
        go.transform.SetParent(tranCreats[data.team]);
    }

    public virtual string GetPrefabPath(D bulletData)
    {
        // Subclasses override this to give the real prefab path.
        return "error";
    }

    /// <summary>
    /// Creates up to count idle objects but stops early, returning false, once the path's created
    /// total reaches totalCount. Example: count 3, totalCount 3 and one object already made give
    /// two new objects and false.
    /// </summary>
    public virtual bool WarnUP(D bulletData, int count, int totalCount)
    {
        var bulletPath = GetPrefabPath(bulletData);
        for(int i = 0; i < count; i++)
        {
            if (GetInstanceTotalCount(bulletPath) >= totalCount)
                return false;
            WarnUPInter(bulletData);
        }
        return true;
    }

    public int GetInstanceTotalCount(string str)
    {
        if (!poolInstanceCount.ContainsKey(str))
        {
            poolInstanceCount.Add(str, 0);
        }
        return poolInstanceCount[str];
    }

    public void WarnUPInter(D bulletData)
    {
        // A load failure yields null and nothing is registered.
        var shield = CreateInstance(bulletData);
        if (shield == null)
            return;
        shield.instanceID = GetNextInstanceId();
        instances.Add(shield.instanceID, shield);
        shield.Init(bulletData);
        AddLifePool(shield, bulletData);
        // Runs the full life cycle once, so the new object ends up idle in its pool with its ID
        // already released.
        AddDeathPool(shield.instanceID);
    }

    public virtual T CreateInstance(D bulletData)
    {
        var bulletPath = GetPrefabPath(bulletData);
        var obj = GlobalManager.Instance.resourceManager.LoadResource<GameObject>(bulletPath);

        if(obj == null)
        {
            Debug.LogError($"初始化失败---{bulletData.name}");
            return null;
        }

        var bullet = UnityEngine.Object.Instantiate(obj) as GameObject;
        var inObj = bullet.gameObject;
        // With a wrapper, the zeroed local pose below is relative to the wrapper.
        if (bulletData.createNewParent)
        {
            inObj = new GameObject(bulletData.name);
            bullet.transform.SetParent(inObj.transform, false);
        }

        var shield = GetOrAddComponent(inObj, bulletData);
        bullet.transform.localEulerAngles = Vector3.zero;
        bullet.transform.localPosition = Vector3.zero;
        if (!poolInstanceCount.ContainsKey(bulletPath))
        {
            poolInstanceCount.Add(bulletPath, 0);
        }
        poolInstanceCount[bulletPath]++;
        return shield;
    }

    public virtual T GetOrAddComponent(GameObject go, D bulletData)
    {
        return go.GetOrAddComponent<T>();
    }

    /// <summary>
    /// 取出一个实例
    /// </summary>
    /// <param name="data">实例数据，对象池中没有时据此创建</param>
    /// <returns>实例ID，创建失败返回0</returns>
    public uint Pop(D data)
    {
        if (!teamPools.ContainsKey(data.team))
        {
            teamPools.Add(data.team, new Dictionary<string, ILSimplePoolMgr<T>>());
        }
        var pools = teamPools[data.team];
        if (!pools.ContainsKey(data.name))
        {
            pools.Add(data.name, new ILSimplePoolMgr<T>());
        }
        // A null from the pool means no idle object, so one is created; a failed load returns 0.
        var bullet = pools[data.name].Pop();
        if(bullet == null)
        {
            bullet = CreateInstance(data);
            if(bullet == null)
                return 0;
            AddLifePool(bullet, data);
        }
        else
        {
            AddLifePool(bullet, data);
        }

        bullet.instanceID = GetNextInstanceId();
        instances.Add(bullet.instanceID, bullet);
        Transform tran = bullet.GetComponent<Transform>();
        if (!tranCreats.ContainsKey(data.team))
        {
            var tian = new GameObject(data.team.ToString()).transform;
            tian.SetParent(root);
            tian.localRotation = Quaternion.identity;
            tian.localPosition = Vector3.zero;
            tranCreats.Add(data.team, tian);
        }
        tran.SetParent(tranCreats[data.team]);
        // Every popped object is reset to its team transform's origin with no rotation before
        // Init; callers place it afterwards.
        tran.localRotation = Quaternion.identity;
        tran.localPosition = Vector3.zero;
        // Init runs last, after the ID and parent are set, so OnInit overrides can rely on both.
        bullet.Init(data);

        return bullet.instanceID;
    }

    public override void OnClear()
    {
        base.OnClear();
        ClearBullets();
    }

    public void ClearBullets()
    {
        // Destroys the active and pooled objects of every team, empties all pools and forgets
        // their IDs.
        foreach (var pool in teamPools)
        {
            foreach (var shieldPools in pool.Value)
            {
                var pools = shieldPools.Value.GetActiveInfos();
                if (pools != null)
                {
                    for (int i = 0; i < pools.Count; i++)
                    {
                        if (pools[i] != null)
                            GameObject.Destroy(pools[i].gameObject);
                    }
                }

                var unactivePools = shieldPools.Value.GetUnactiveInfos();
                if (pools != null)
                {
                    for (int i = 0; i < unactivePools.Count; i++)
                    {
                        if (unactivePools[i] != null)
                            GameObject.Destroy(unactivePools[i].gameObject);
                    }
                }
                // poolInstanceCount, the team transforms and the ID counter are not reset here.
                shieldPools.Value.Clear();
            }
            pool.Value.Clear();
        }
        teamPools.Clear();
        instances.Clear();
    }
}
