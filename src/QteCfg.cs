/*
 * Defines quick-time-event rows that link a movie clip to success and failure targets, with
 * timing, screen position, input settings and types. The rows are loaded into a shared dictionary
 * through QteCfgMgr.Instance. Each row reads its own fields from the packet after the manager
 * reads the row count.
 */
using UnityEngine;
using System.Collections.Generic;

public class QteCfg
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 上一个游戏片段节点
    /// </summary>
    public int MovieClipID;
    /// <summary>
    /// 成功后前往的节点
    /// </summary>
    public int SuccessID;
    /// <summary>
    /// 失败去到的节点
    /// </summary>
    public int FailureID;
    /// <summary>
    /// 小游戏作答时间
    /// </summary>
    public float Time;
    /// <summary>
    /// 操作按钮显示时间
    /// </summary>
    public float OperationTime;
    /// <summary>
    /// 小游戏坐标位置x
    /// </summary>
    public float X;
    /// <summary>
    /// 小游戏坐标位置y
    /// </summary>
    public float Y;
    /// <summary>
    /// 是否暂停视频
    /// </summary>
    public int PauseVideo;
    /// <summary>
    /// 点击次数
    /// </summary>
    public int MouseClickCount;
    /// <summary>
    /// 小游戏类型 1点击 2拖拽 3放大染脸 4打电话 5打枪
    /// </summary>
    public string Design;
    /// <summary>
    /// EasyTouch手势ID
    /// </summary>
    public string GustureID;
    /// <summary>
    /// 按钮旋转角度
    /// </summary>
    public float Rotation_Z;
    /// <summary>
    /// 提示类型 1点击2拖拽等/通话各种
    /// </summary>
    public int TipsType;
    /// <summary>
    /// qte类型 1yes or no,2 timeout
    /// </summary>
    public int QteType;
    /// <summary>
    /// QCE生效的阈值，需要视频播放到该值后QTE才能生效
    /// </summary>
    public int IsVideoFinishSwitch;
    /// <summary>
    /// Ints, floats and strings are read in a fixed mix; Time, OperationTime, X, Y and Rotation_Z
    /// use PackReadFloat, so those slots must hold floats in the packet.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        // MovieClipID, SuccessID and FailureID are plain Int32 values; nothing here checks them
        // against the movie-clip table.
        MovieClipID = packet.PackReadInt32();
        SuccessID = packet.PackReadInt32();
        FailureID = packet.PackReadInt32();
        Time = packet.PackReadFloat();
        OperationTime = packet.PackReadFloat();
        X = packet.PackReadFloat();
        Y = packet.PackReadFloat();
        PauseVideo = packet.PackReadInt32();
        MouseClickCount = packet.PackReadInt32();
        // Design and GustureID are read as strings, not ints, so callers get the raw text.
        Design = packet.PackReadString();
        GustureID = packet.PackReadString();
        Rotation_Z = packet.PackReadFloat();
        TipsType = packet.PackReadInt32();
        QteType = packet.PackReadInt32();
        // Read as an Int32; it is the last value in the row.
        IsVideoFinishSwitch = packet.PackReadInt32();
    }
}
public class QteCfgMgr
{
    private static QteCfgMgr mInstance;
    public static QteCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new QteCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, QteCfg> mDict = new Dictionary<int, QteCfg>();
    public Dictionary<int, QteCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// An ID read twice keeps the later row; a count of zero or less changes nothing.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new QteCfg();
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
    /// Returns null for an unknown QTE ID.
    /// </summary>
    public QteCfg GetDataByID(int id)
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
