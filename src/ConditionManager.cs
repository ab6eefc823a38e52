using System.Collections.Generic;
using UnityEngine;

public class ConditionManager : ManagerBase
{
    public bool CheckCondition(List<int> conditionid)
    {
        foreach (var id in conditionid)
        {
            if (!CheckSingleCondition(id))
            {
                return false;
            }
        }
        return true;
    }

    public bool CheckSingleCondition(int conditionId)
    {
        var conditionConfig = ConditionInfoCfgMgr.Instance.GetDataByID(conditionId);
        if (conditionConfig.Condition != string.Empty)
        {
            if(conditionConfig.Condition[0] == 'I')
            {
                return DataManager.Instance.HasItem(int.Parse(conditionConfig.Condition.Replace("I", string.Empty)));
            }
            else if(conditionConfig.Condition[0] == 'Q')
            {
                var conditionStr = conditionConfig.Condition.Replace("Q", string.Empty);
                // After the Q is removed, the first character is the character id and the rest is
                // the percentage, so Q350 gives character 3 and 50 percent.
                int charId = int.Parse(conditionStr[0].ToString());
                int percentage = int.Parse(conditionStr.Substring(1, conditionStr.Length - 1));
                var dict = CharacterLoveCfgMgr.Instance.Dict;
                int allLoveValue = 0;
                foreach(var chat in dict.Values)
                {
                    if(chat.CharacterID == charId)
                    {
                        allLoveValue += chat.LoveValue;
                    }
                }

                // The character's love so far is divided by the sum of LoveValue over all rows for
                // that character; 30 of 60 gives 0.5, which meets 50 percent.
                float characterAlreadyLoveValue = (float)MonoSingleton<GlobalManager>.Instance.videoManager.GetLoveById(charId) /(float) allLoveValue;
                if(characterAlreadyLoveValue >= percentage / 100f)
                {
                    return true;
                }
                return false;
            }
        }
        else
        {
            return DataManager.Instance.conditionCheckDict[conditionId];
        }
        Debug.Log("未知条件");
        return false;
    }


}
