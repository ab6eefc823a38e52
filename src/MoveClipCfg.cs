/*
 * Holds story-clip rows, each with branching targets, media paths, and unlock and connection
 * settings, and loads them into a shared dictionary through MoveClipCfgMgr.Instance. The manager
 * reads a row count, then each MoveClipCfg pulls its own fields off the same packet cursor, so one
 * row's reads decide where the next row starts. List columns are stored as strings and parsed by
 * SheetGenCommonFunc with '&' as the separator. All other columns are plain ints or strings, plus
 * one trailing float.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveClipCfg
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 片段描述
    /// </summary>
    public string Desc;
    /// <summary>
    /// 片段类型
    /// </summary>
    public int Type;
    /// <summary>
    /// 结束方式
    /// </summary>
    public int EndType;
    /// <summary>
    /// 步骤含义
    /// </summary>
    public int DescLanguageID;
    /// <summary>
    /// 下一分支节点
    /// </summary>
    public List<int> NextPoints;
    /// <summary>
    /// 上练能返回到此片段节点
    /// </summary>
    public int BackID;
    /// <summary>
    /// 片段在进度线左右的坐标
    /// </summary>
    public List<int> Coordinate;
    /// <summary>
    /// 剧情图资源路径
    /// </summary>
    public string Film;
    /// <summary>
    /// 音频资源路径
    /// </summary>
    public string AudioPath;
    /// <summary>
    /// 循环次数
    /// </summary>
    public int Loop;
    /// <summary>
    /// 播放第几秒的前进层
    /// </summary>
    public List<string> CustomLine;
    /// <summary>
    /// 除了NextPoint指定的分支，它的上下节点
    /// </summary>
    public int ConnectType;
    /// <summary>
    /// 连接类型的参数
    /// </summary>
    public string ConnectParm;
    /// <summary>
    /// 除了NextPoints，需要额外连接的分支节点
    /// </summary>
    public List<int> ConnectIDs;
    /// <summary>
    /// 解锁类型
    /// </summary>
    public int UnlockType;
    /// <summary>
    /// 解锁类型的参数
    /// </summary>
    public string UnlockParm;
    /// <summary>
    /// 首次触发剧情时显示的文字
    /// </summary>
    public int Discover;
    /// <summary>
    /// 循环播放速度，1为正常速度
    /// </summary>
    public int Speed;
    /// <summary>
    /// Read as an Int32 between Speed and IsEnding, so its position in the packet is fixed even
    /// though nothing here documents its meaning.
    /// </summary>
    public int Repeat;
    /// <summary>
    /// 结束标识
    /// </summary>
    public int IsEnding;
    /// <summary>
    /// 战力板显示的图片
    /// </summary>
    public string Cover;
    /// <summary>
    /// 战力板显示的标题
    /// </summary>
    public string Title;
    /// <summary>
    /// 标题语言包
    /// </summary>
    public int TitleLanguageId;
    /// <summary>
    /// 小游戏类型1，游戏23选1游戏,2跑屏小人行为的游戏,
    /// </summary>
    public int MiniGameId;
    /// <summary>
    /// 小游戏难易度参数
    /// </summary>
    public string MiniGameParm;
    /// <summary>
    /// 该剧情点选择后获得到的物品id（图鉴）
    /// </summary>
    public List<int> ItemIds;
    /// <summary>
    /// 是否打开手机界面
    /// </summary>
    public int OpenPhone;
    /// <summary>
    /// 解锁隐藏角色时是否显示隐藏角色
    /// </summary>
    public int UnlockedHideCharacter;
    /// <summary>
    /// 该片段结束是否暂停
    /// </summary>
    public int CloseFixed;
    /// <summary>
    /// Read with PackReadFloat as the last value of each row; it is the only float in this record,
    /// so the writer must emit a float in that slot.
    /// </summary>
    public float getItemDelayTime;
    /// <summary>
    /// Reads must stay in this exact order and type; a mismatch shifts every later field and row
    /// onto the wrong bytes.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Desc = packet.PackReadString();
        Type = packet.PackReadInt32();
        EndType = packet.PackReadInt32();
        DescLanguageID = packet.PackReadInt32();
        // NextPoints, Coordinate, ConnectIDs and ItemIds are parsed as int lists and CustomLine as
        // a string list, each from one packet string with '&' as the separator.
        NextPoints = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        BackID = packet.PackReadInt32();
        Coordinate = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        Film = packet.PackReadString();
        AudioPath = packet.PackReadString();
        Loop = packet.PackReadInt32();
        CustomLine = SheetGenCommonFunc.GetListString(packet.PackReadString(), '&');
        ConnectType = packet.PackReadInt32();
        ConnectParm = packet.PackReadString();
        ConnectIDs = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        UnlockType = packet.PackReadInt32();
        UnlockParm = packet.PackReadString();
        Discover = packet.PackReadInt32();
        Speed = packet.PackReadInt32();
        Repeat = packet.PackReadInt32();
        IsEnding = packet.PackReadInt32();
        Cover = packet.PackReadString();
        Title = packet.PackReadString();
        TitleLanguageId = packet.PackReadInt32();
        MiniGameId = packet.PackReadInt32();
        MiniGameParm = packet.PackReadString();
        ItemIds = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        OpenPhone = packet.PackReadInt32();
        UnlockedHideCharacter = packet.PackReadInt32();
        CloseFixed = packet.PackReadInt32();
        getItemDelayTime = packet.PackReadFloat();
    }
}
public class MoveClipCfgMgr
{
    private static MoveClipCfgMgr mInstance;
    public static MoveClipCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MoveClipCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, MoveClipCfg> mDict = new Dictionary<int, MoveClipCfg>();
    /// <summary>
    /// Exposes the live dictionary, so callers that add or remove entries change what every lookup
    /// sees.
    /// </summary>
    public Dictionary<int, MoveClipCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// Repeated IDs overwrite earlier rows and nothing is cleared first, so a second packet merges
    /// into the table; a count of zero or less leaves it unchanged.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new MoveClipCfg();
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
    /// Returns null for an unknown ID rather than throwing.
    /// </summary>
    public MoveClipCfg GetDataByID(int id)
    {
        if (mDict.ContainsKey(id))
            return mDict[id];
        return null;
    }
    /// <summary>
    /// Makes the same key check as GetDataByID without fetching the row.
    /// </summary>
    public bool TableContainID(int id)
    {
        if (mDict.ContainsKey(id))
            return true;
        return false;
    }
}
