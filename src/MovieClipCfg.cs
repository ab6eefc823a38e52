/*
 * Holds movie-clip rows for branching story playback and loads them into a shared dictionary
 * through MovieClipCfgMgr.Instance. Each row's Deserialize begins with the same read sequence as
 * MoveClipCfg and then reads nine more values, so a packet built for one of the two tables cannot
 * be loaded by the other. The manager reads a count and lets each new row advance the shared
 * packet cursor. Lookups see whatever rows the most recent packets supplied.
 */
using UnityEngine;
using System.Collections.Generic;

public class MovieClipCfg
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
    /// 向上练能返回到此片段节点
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
    /// 除了NextPoints,需要额外连接的分支节点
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
    /// Read as an Int32 between Speed and IsEnding; that order fixes its slot in the packet.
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
    /// Read with PackReadFloat right after CloseFixed.
    /// </summary>
    public float GetItemDelayTime;
    /// <summary>
    /// Parsed as an int list with '&amp;' as the separator, like the other list columns.
    /// </summary>
    public List<int> GetItemIds;
    /// <summary>
    /// 对话类型的解锁前置条件
    /// </summary>
    public List<int> Condition;
    /// <summary>
    /// 前置条件完成后触发的条件
    /// </summary>
    public int CompleteConditon;
    /// <summary>
    /// 在没有条件的情况解锁该分支后，下一节点的NextEdge是否需要重置
    /// </summary>
    public int NoConditionNext;
    /// <summary>
    /// PosX, PosY, PosZ and Scale are floats read in this order, followed by SetPos as an Int32;
    /// these five values close every row.
    /// </summary>
    public float PosX;
    public float PosY;
    public float PosZ;
    public float Scale;
    public int SetPos;
    /// <summary>
    /// The order and read type of each call define the row layout; moving, adding or dropping one
    /// read misaligns all later fields and every following row in the packet.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Desc = packet.PackReadString();
        Type = packet.PackReadInt32();
        EndType = packet.PackReadInt32();
        DescLanguageID = packet.PackReadInt32();
        // NextPoints, Coordinate, ConnectIDs, ItemIds and CustomLine each come from a single
        // packet string parsed with '&' as the separator; int lists and string lists use different
        // SheetGenCommonFunc methods.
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
        GetItemDelayTime = packet.PackReadFloat();
        GetItemIds = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        // Condition is parsed as an int list, while CompleteConditon and NoConditionNext are
        // single Int32 values read straight after it.
        Condition = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        CompleteConditon = packet.PackReadInt32();
        NoConditionNext = packet.PackReadInt32();
        PosX = packet.PackReadFloat();
        PosY = packet.PackReadFloat();
        PosZ = packet.PackReadFloat();
        Scale = packet.PackReadFloat();
        SetPos = packet.PackReadInt32();
    }
}
public class MovieClipCfgMgr
{
    private static MovieClipCfgMgr mInstance;
    public static MovieClipCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new MovieClipCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, MovieClipCfg> mDict = new Dictionary<int, MovieClipCfg>();
    /// <summary>
    /// Returns the live dictionary, not a copy, so edits by callers affect every later lookup.
    /// </summary>
    public Dictionary<int, MovieClipCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// Rows are merged in: an existing ID is overwritten, new IDs are added and nothing is removed.
    /// For example, a first packet with IDs 1 and 2 followed by a second with IDs 2 and 3 leaves
    /// three entries, and 2 holds the row from the second packet.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new MovieClipCfg();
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
    /// Returns null when the ID was never loaded.
    /// </summary>
    public MovieClipCfg GetDataByID(int id)
    {
        if (mDict.ContainsKey(id))
            return mDict[id];
        return null;
    }
    /// <summary>
    /// Tests only whether the key is present, the same test GetDataByID makes.
    /// </summary>
    public bool TableContainID(int id)
    {
        if (mDict.ContainsKey(id))
            return true;
        return false;
    }
}
