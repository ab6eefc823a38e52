using System.Collections.Generic;

/// <summary>
/// One AchievementCfg row as AchievementManager groups it by type.
/// </summary>
public class AchievementInfo
{
    public List<int> Param;
    public int AchievementId;
    public List<float> TriggerTime;
    public int reward;
}
