/*
 * Describes further phone entries, each with a type, parent ID, link ID, priority, character card
 * ID, name and cover, and loads them into a shared dictionary through PhoneOtherCfgMgr.Instance.
 * Pare holds another ID, but nothing here checks that it refers to a loaded row.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhoneOtherCfg
{
    /// <summary>
    /// 序号
    /// </summary>
    public int ID;
    /// <summary>
    /// 描述
    /// </summary>
    public string Desc;
    /// <summary>
    /// 类型
    /// </summary>
    public int Type;
    /// <summary>
    /// 父id
    /// </summary>
    public int Pare;
    /// <summary>
    /// http/ui跳转id(手机App界面id)
    /// </summary>
    public int LinkId;
    /// <summary>
    /// 优先级
    /// </summary>
    public int Priority;
    /// <summary>
    /// ScriptableObj：CharacterList
    /// </summary>
    public int CharacterCardID;
    /// <summary>
    /// 名字（聊天页面）
    /// </summary>
    public string Name;
    /// <summary>
    /// 封面
    /// </summary>
    public string Cover;
    /// <summary>
    /// Six Int32 reads and three string reads follow a fixed interleaving, with Name and Cover
    /// ending each row.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Desc = packet.PackReadString();
        Type = packet.PackReadInt32();
        Pare = packet.PackReadInt32();
        LinkId = packet.PackReadInt32();
        Priority = packet.PackReadInt32();
        CharacterCardID = packet.PackReadInt32();
        Name = packet.PackReadString();
        Cover = packet.PackReadString();
    }
}
public class PhoneOtherCfgMgr
{
    private static PhoneOtherCfgMgr mInstance;
    public static PhoneOtherCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new PhoneOtherCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, PhoneOtherCfg> mDict = new Dictionary<int, PhoneOtherCfg>();
    /// <summary>
    /// Live dictionary, not a copy.
    /// </summary>
    public Dictionary<int, PhoneOtherCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// Rows merge into the dictionary: an existing ID is replaced, others are added and none are
    /// removed. With count 2 and IDs 8 and 9 on an empty table, two entries result.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new PhoneOtherCfg();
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
    /// Returns null for an unknown ID.
    /// </summary>
    public PhoneOtherCfg GetDataByID(int id)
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
