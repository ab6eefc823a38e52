/*
 * Asset holding one level's layout for the football minigame: whether an obstacle appears, its
 * position and type, and the keeper, keeper-area and perfect-hit-zone positions and sizes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "FootballLevelInfo", menuName = "MiniGameLevel/FootballLevelInfo", order = 0)]
public class FootballLevelInfo : ScriptableObject
{
    [Header("是否启用障碍")]
    public bool ifObstacleEnable = false;
    [Header("障碍物位置")]
    public Vector2 obstaclePos;
    /// <summary>
    /// The 0 and 1 codes line up with FootballObstacle.ObstacleType, Cream then Dummy.
    /// </summary>
    [Header("障碍物类型(0:雪糕筒 1:假人)")]
    public int obstacleType;
    [Header("守门员位置")]
    public Vector2 goalKeeperPos;
    [Header("守门员区长宽")]
    public Vector2 goalKeeperAreaSize;
    [Header("守门员区位置")]
    public Vector2 goalKeeperAreaPos;
    [Header("完美击球区位置")]
    public Vector2 perfectHitPos;   
    [Header("完美击球区长宽")]
    public Vector2 perfectHitSize;
}
