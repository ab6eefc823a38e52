/*
 * Drives the falling-object spawns of a catch game. On the MiniGameInit message it schedules one
 * one-shot ticker per GoldGameCfg row, ordered by Time. Each ticker takes a FallObjectItem from a
 * pool, or instantiates one, and places it at a random x inside a start area. The
 * RecycleFallObject message returns objects to the pool, and OnGameEnd cancels pending tickers and
 * recycles every live object. Start builds the cumulative weight table that random-type spawns
 * read, so it must run before the first spawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

public class GoldGameManager : SerializedMonoBehaviour
{
    /// <summary>
    /// Config Type value that means "pick a data entry by weight" instead of using Type directly as
    /// an index.
    /// </summary>
    private const int RandomObjectId = 5;

    public GameObject fallObjectPrefab;
    public BoxCollider2D startCollider;
    public List<FallObjectInfo> fallObjectsDatas = new List<FallObjectInfo>();
    public List<BoxCollider2D> falldownStartBounds = new List<BoxCollider2D>();
    
    private ILSimplePoolMgr<FallObjectItem> fallObjectPool = new ILSimplePoolMgr<FallObjectItem>();
    private int totalWeight;
    /// <summary>
    /// Running sums of the fallObjectsDatas weights: weights 3, 5, 2 give 3, 8, 10 and totalWeight
    /// 10, and entry i covers rolls from the previous sum up to weightList[i].
    /// </summary>
    public List<int> weightList = new List<int>();
    private readonly List<Action<object>> spawnTickers = new List<Action<object>>();
    private void Start()
    {
        for (int i = 0; i < fallObjectsDatas.Count; i++)
        {
            totalWeight += fallObjectsDatas[i].weight;
            weightList.Add(totalWeight);
        }
    }

    public void InitGame(params object[] kv)
    {
        Dictionary<int, GoldGameCfg> copiedDict = new Dictionary<int, GoldGameCfg>();
        foreach (var item in GoldGameCfgMgr.Instance.Dict.Values)
        {
            // Add throws if two config rows share an ID.
            copiedDict.Add(item.ID, item);
        }

        var sortedArray = copiedDict.OrderBy(p => p.Value.Time);

        foreach (var info in sortedArray)
        {
            // One-shot ticker per config row; the closure reads only info.Value, so each ticker
            // keeps its own row's area and type. GameOver drops the ones still pending.
            Action<object> spawn = (p) => { CreateFallObject(info.Value.AreaId, info.Value.Type); };
            spawnTickers.Add(spawn);
            CTimeTickMgr.Inst.PushTicker(info.Value.Time, spawn, CTimeTickMgr.EMLoopType.Once);
        }
    }

    public void GameOver(params object[] kv)
    {
        // Pending tickers are removed first; otherwise a spawn could still fire and create a new
        // object after the game has ended.
        spawnTickers.ForEach(CTimeTickMgr.Inst.RemoveTicker);
        spawnTickers.Clear();
        // Always takes entry 0, and the loop ends only because RecycleObj lowers the live count.
        while (fallObjectPool.GetLifeCount() > 0)
        {
            var grp = fallObjectPool.GetLifeInfo(0);
            fallObjectPool.RecycleObj(grp);
            // Velocity is zeroed so a reused object does not carry its old speed into its next
            // fall.
            grp.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            grp.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        MessageCenter.AddMsgListener("RecycleFallObject", OnRecycleFallObject);
        MessageCenter.AddMsgListener("MiniGameInit", InitGame);
        MessageCenter.AddMsgListener("OnGameEnd", GameOver);
    }

    private void OnDisable()
    {
        MessageCenter.RemoveMsgListener("RecycleFallObject", OnRecycleFallObject);
        MessageCenter.RemoveMsgListener("MiniGameInit", InitGame);
        MessageCenter.RemoveMsgListener("OnGameEnd", GameOver);
    }

    private void OnRecycleFallObject(params object[] kv)
    {
        FallObjectItem fallObjectItem = (FallObjectItem)kv[0];
        fallObjectPool.RecycleObj(fallObjectItem);
        fallObjectItem.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        fallObjectItem.gameObject.SetActive(false);
    }

    private void CreateFallObject(int areaId, int objectId)
    {
        var nextObjective = fallObjectPool.Pop();
        // Pop gives null when no recycled object is available; the new instance is parented under
        // this manager and registered as active.
        if (nextObjective == null)
        {
            nextObjective = Instantiate(fallObjectPrefab, transform).GetComponent<FallObjectItem>();
            fallObjectPool.AddActiveObj(nextObjective);
        }

        int realObjectId = 0;

        if (objectId == RandomObjectId)
        {
            // The int overload of Random.Range excludes totalWeight, so the roll is 0 to
            // totalWeight - 1; with the table 3, 8, 10 a roll of 6 stops at i = 1.
            var randomNum = UnityEngine.Random.Range(0, totalWeight);
            for (int i = 0; i < weightList.Count; i++)
            {
                if (randomNum < weightList[i])
                {
                    realObjectId = i;
                    break;
                }
            }
        }
        else
        {
            realObjectId = objectId;
        }

        // For non-random types, objectId indexes fallObjectsDatas directly and must be in range.
        nextObjective.Init(fallObjectsDatas[realObjectId]);

        // x is uniform across the area collider's world bounds, while y and z come from the
        // collider's transform, so objects start on that line.
        var spawnPos = new Vector3(
            UnityEngine.Random.Range(falldownStartBounds[areaId].bounds.min.x,
                falldownStartBounds[areaId].bounds.max.x),
            falldownStartBounds[areaId].transform.position.y, falldownStartBounds[areaId].transform.position.z);
        nextObjective.transform.position = spawnPos;
    }
}
