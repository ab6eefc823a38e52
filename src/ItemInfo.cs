using System;

/// <summary>
/// One racing item: kind id, distance along the road and lane.
/// </summary>
[Serializable]
public class ItemInfo
{
    public int Id;
    public float Distance;
    public RacePostion RacePos;
}
