/*
 * Plain data for one character's popularity rank and unlock state.
 */
using Sirenix.OdinInspector;
using SUIFW;
using UnityEngine;
public class RankInfo
{
    public int Id; //角色id
    public string Name;
    public int AllPopularityValue;
    public int Rank;
    public int MyPopularityValue;
    public bool IsUnlock;
}
