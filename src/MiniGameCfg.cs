/*
 * Holds mini-game rows and loads them into a shared dictionary keyed by ID through
 * MiniGameCfgMgr.Instance. Scalar columns are read directly. List columns arrive as one string
 * each and are turned into lists by SheetGenCommonFunc with '&' as the separator. Lookups return
 * null for IDs that no loaded packet contained.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniGameCfg
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 输赢的下一节点
    /// </summary>
    public List<int> NextPoints;
    /// <summary>
    /// 输赢的剧情点展示
    /// </summary>
    public List<string> GameResult;
    /// <summary>
    /// 游戏2,3,4输赢影响的亲密度
    /// </summary>
    public List<int> LoveValue;
    /// <summary>
    /// 人物ID
    /// </summary>
    public int CharacterCard;
    /// <summary>
    /// 游戏2小游戏ID
    /// </summary>
    public int Parameter;
    /// <summary>
    /// 提示
    /// </summary>
    public string GameInfo;
    /// <summary>
    /// 游戏结束时提示UI
    /// </summary>
    public List<string> GameOverTip;
    /// <summary>
    /// 提示确认按钮语言包ID
    /// </summary>
    public List<int> GameOverTipLID;
    /// <summary>
    /// 教程图
    /// </summary>
    public List<string> TipsImage;
    /// <summary>
    /// 教程文本
    /// </summary>
    public List<string> TipsText;
    /// <summary>
    /// 教程文本语言包ID
    /// </summary>
    public List<int> TipsLanguageId;
    /// <summary>
    /// 图标
    /// </summary>
    public string IconPath;
    /// <summary>
    /// Field reads run in packet order: an int ID, then list strings and scalars in a fixed mix,
    /// ending with IconPath. Inserting or moving a read shifts every following value and every
    /// following row.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        // NextPoints, LoveValue, GameOverTipLID and TipsLanguageId go through GetListInt and the
        // other lists through GetListString; the method chosen must match what each column holds.
        NextPoints = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        GameResult = SheetGenCommonFunc.GetListString(packet.PackReadString(), '&');
        LoveValue = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        CharacterCard = packet.PackReadInt32();
        Parameter = packet.PackReadInt32();
        GameInfo = packet.PackReadString();
        GameOverTip = SheetGenCommonFunc.GetListString(packet.PackReadString(), '&');
        GameOverTipLID = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        TipsImage = SheetGenCommonFunc.GetListString(packet.PackReadString(), '&');
        TipsText = SheetGenCommonFunc.GetListString(packet.PackReadString(), '&');
        TipsLanguageId = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        IconPath = packet.PackReadString();
    }
}
public class MiniGameCfgMgr
{
    private static MiniGameCfgMgr mInstance;
    public static MiniGameCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MiniGameCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, MiniGameCfg> mDict = new Dictionary<int, MiniGameCfg>();
    public Dictionary<int, MiniGameCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// Later Deserialize calls add to or overwrite entries without clearing, so rows missing from a
    /// new packet stay loaded. For example, count 3 with IDs 10, 11, 10 leaves two entries, and 10
    /// holds the third row.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new MiniGameCfg();
            data.Deserialize(packet);
            if (mDict.ContainsKey(data.ID))
            {
                mDict[data.ID] = data;
            }
            else
            {
                mDict.Add(data.ID, data);
            }
        }
    }
    /// <summary>
    /// Returns null when the ID is absent, so callers must check before use.
    /// </summary>
    public MiniGameCfg GetDataByID(int id)
    {
        if (mDict.ContainsKey(id))
            return mDict[id];
        return null;
    }
    public bool TableContainID(int id)
    {
        if (mDict.ContainsKey(id))
            return true;
        return false;
    }
}
