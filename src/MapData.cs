/*
 * Holds serializable records for a character's branching clip graph and its unlock state, and
 * finds a highlighted path through that graph. CharacterData keeps graph nodes by id in nodeDic
 * and unlock records in UnlockedInfoDic. SetCurSelectPoints walks from startId toward
 * curMovieClipId, taking at each node the heaviest unlocked branch that can still reach it.
 * SetCurDiscoverAndSpeedValue totals config values along that list, so it should run after the
 * path is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class LineInfo
{
    public int parentId;
    public int id;
    public UnlockStatus status;
    public LineInfo()
    {

    }
    public int weight;
}



[System.Serializable]
public class PipelineNode
{

	public string CoverPath;
	public bool HasCustomLine;
	/// <summary>
	/// 在map中的坐标
	/// </summary>
	public Vector2Int Coordinate;

    public int ID { get; set; }
    public List<int> ParentIds = new List<int>();

	// 该剧情可以走向的分支
	public Dictionary<string, PipelineNode> Branches { get; set; } = new Dictionary<string, PipelineNode>();
}

[System.Serializable]
public class CharacterDataDictionary
{
   public List<CharacterData> dataList=new List<CharacterData>(); //角色列表
}

public class UnlockedInfo
{
    public int id;
    public List<int> childId = new List<int>();
    public int miniGameId;
    public int miniGameResultIndex;
    public int weight;
    public bool isPlayEnd;

}
[System.Serializable] 
public class CharacterData
{
    public int characterID;
    public bool isUnlocked;
    public PipelineNode pipelineData; // The pipeline data for the character
    public int weight; // Add this field to store the weight of the current pipeline node
    public int startId;
    public int curMovieClipId;
    public bool isEnd;
    public bool isHide;

    public int loveValue;
    public int doubtValue;

    public int oldLoveValue;
    public int oldDoubtValue;
    public int resultCount;
    public float firstResultTime; //第一次触发结局点的时间
    public int discoverValue;
    public int speedValue;
    public Dictionary<int, UnlockedInfo> UnlockedInfoDic = new Dictionary<int, UnlockedInfo>();
    public Dictionary<int,PipelineNode> nodeDic = new Dictionary<int, PipelineNode>();
    public List<int> curSelectPoints =new List<int>();
    List<int> notFind = new List<int>();
    /// <summary>
    /// The getter also writes its result into isUnlocked. With the global unlock-all switch on, a
    /// character counts as unlocked unless its card config has Shield 1; otherwise it is unlocked
    /// when its start clip has an unlock record.
    /// </summary>
    public bool IsUnlocked
    {
        get
        {
            if (GlobalConfig.Instance.unlockAllVideo)
            {
                isUnlocked = true;

                if (CharacterCardCfgMgr.Instance.GetDataByID(characterID).Shield == 1)
                {
                    isUnlocked = false;
                }
            }
            else
            {
                isUnlocked = UnlockedInfoDic.ContainsKey(startId);
            }

            return  isUnlocked;
        }
    }
    /// <summary>
    /// notFind is cleared first because CanFind uses it as a cache of dead ends for the current
    /// target only.
    /// </summary>
    public void SetCurSelectPoints()
    {
        curSelectPoints.Clear();
        notFind.Clear();
        Debug.Log("qsID"+this.startId);
        FindPath(startId, curMovieClipId , curSelectPoints);
    }


    /// <summary>
    /// Clip ids with no MovieClipCfg add nothing, so an empty path leaves both values at zero.
    /// </summary>
    public void SetCurDiscoverAndSpeedValue()
    {
        discoverValue = 0;
        speedValue = 0;
        foreach(var item in curSelectPoints)
        {
            MovieClipCfg cfg = MovieClipCfgMgr.Instance.GetDataByID(item);
            if (cfg != null)
            {
                discoverValue += cfg.Discover;
                speedValue += cfg.Speed;
            }
        }
    }


    /// <summary>
    /// Returns the field itself, so the caller's list is cleared and refilled by the next
    /// SetCurSelectPoints.
    /// </summary>
    public List<int> GetCurSelectPoints()
    {
        return curSelectPoints;
    }
    /// <summary>
    /// Adds startId, then recurses into the branch that can reach curMovieClipId with the largest
    /// unlock weight; the walk stops at a node with no such branch. From node 1 with branches 2
    /// (weight 5) and 3 (weight 8) that both reach the target, the path continues 1, 3. Because the
    /// comparison is &gt;= from 0, a tie goes to the later branch.
    /// </summary>
    void FindPath(int startId,int endId, List<int> highLightPoints)
    {
        PipelineNode pipelineNode = nodeDic[startId];
        UnlockedInfo unlockedInfo = null;
        int weight = 0;
        foreach (var item in pipelineNode.Branches.Values)
        {
            if (CanFind(item.ID, curMovieClipId)&& UnlockedInfoDic[item.ID].weight >= weight)
            {
                weight = UnlockedInfoDic[item.ID].weight;
                unlockedInfo = UnlockedInfoDic[item.ID];
            }
        }
        if (highLightPoints.Contains(startId) == false)
            highLightPoints.Add(startId);

        if (unlockedInfo != null)
        {
            FindPath(unlockedInfo.id, endId, highLightPoints);
        }

    }

    /// <summary>
    /// Depth-first search that is true when parentid is the target, or is an unlocked node with a
    /// branch that reaches it. Locked nodes fail at once, and so do unlocked ids already in
    /// notFind.
    /// </summary>
    bool CanFind(int parentid, int childId)
    {
        if (parentid == childId)
            return true;

        if(UnlockedInfoDic.ContainsKey(parentid))
        {
            if (notFind.Contains(parentid))
                return false;
            foreach (var item in nodeDic[parentid].Branches.Values)
            {
                if (CanFind(item.ID, childId))
                    return true;
                else
                {
                    notFind.Add(item.ID);
                }
            }

        }
        return false;
    }
}
