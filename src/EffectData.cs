using UnityEngine;

/// <summary>
/// 效果数据
/// </summary>
public class EffectData : PoolInstanceData
{
    public PlayerUnit playerInstance;

    /// <summary>
    /// Nullable so an unset value can be told apart from zero.
    /// </summary>
    public Vector3? scale;

    public Vector3? position;

    public Quaternion? rotation;

    /// <summary>
    /// 是否是2D
    /// </summary>
    public bool is2D;
}
