/*
 * Holds character profile rows that pair each display string with a language ID, plus image paths
 * and Order and StorylineID values. The rows are loaded into a shared dictionary through
 * PhoneCharacterInfoCfgMgr.Instance. The manager reads a count, and each row consumes its own
 * fields from the packet cursor, so the row layout must match the writer exactly.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhoneCharacterInfoCfg
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 人物名字
    /// </summary>
    public string Name;
    /// <summary>
    /// 人物名字语言ID
    /// </summary>
    public int NameLanguageID;
    /// <summary>
    /// Read as an Int32 straight after NameLanguageID.
    /// </summary>
    public int Order;
    /// <summary>
    /// 人物签名
    /// </summary>
    public string Signature;
    /// <summary>
    /// 签名语言包id
    /// </summary>
    public int SignatureLID;
    /// <summary>
    /// 人物年龄
    /// </summary>
    public int Age;
    /// <summary>
    /// 人物职业名字
    /// </summary>
    public string Occupation;
    /// <summary>
    /// 职业语言ID
    /// </summary>
    public int OccupationLID;
    /// <summary>
    /// 人物星座
    /// </summary>
    public string StarSign;
    /// <summary>
    /// 星座语言ID
    /// </summary>
    public int StarSignLID;
    /// <summary>
    /// 人物标签
    /// </summary>
    public List<string> Labels;
    /// <summary>
    /// 标签语言id
    /// </summary>
    public List<int> LabelLIDs;
    /// <summary>
    /// 封面图片（长条）
    /// </summary>
    public string Cover;
    /// <summary>
    /// 头像
    /// </summary>
    public string Head;
    /// <summary>
    /// 头像
    /// </summary>
    public string SelectHead;
    /// <summary>
    /// 人设图
    /// </summary>
    public string Introduction;
    /// <summary>
    /// Read as an Int32; it is the last value of each row.
    /// </summary>
    public int StorylineID;
    /// <summary>
    /// Text fields and their language IDs alternate in the packet (a string, then an Int32), except
    /// Age, which sits between SignatureLID and Occupation; keep that interleaving when adding
    /// columns.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Name = packet.PackReadString();
        NameLanguageID = packet.PackReadInt32();
        Order = packet.PackReadInt32();
        Signature = packet.PackReadString();
        SignatureLID = packet.PackReadInt32();
        Age = packet.PackReadInt32();
        Occupation = packet.PackReadString();
        OccupationLID = packet.PackReadInt32();
        StarSign = packet.PackReadString();
        StarSignLID = packet.PackReadInt32();
        // Labels is parsed as a string list and LabelLIDs as an int list, both with '&' as the
        // separator.
        Labels = SheetGenCommonFunc.GetListString(packet.PackReadString(), '&');
        LabelLIDs = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        Cover = packet.PackReadString();
        // Head and SelectHead are two separate path strings read one after the other.
        Head = packet.PackReadString();
        SelectHead = packet.PackReadString();
        Introduction = packet.PackReadString();
        StorylineID = packet.PackReadInt32();
    }
}
public class PhoneCharacterInfoCfgMgr
{
    private static PhoneCharacterInfoCfgMgr mInstance;
    public static PhoneCharacterInfoCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new PhoneCharacterInfoCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, PhoneCharacterInfoCfg> mDict = new Dictionary<int, PhoneCharacterInfoCfg>();
    /// <summary>
    /// Returns the live dictionary rather than a copy.
    /// </summary>
    public Dictionary<int, PhoneCharacterInfoCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// A row whose ID is already present replaces the old row; rows are never removed here.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new PhoneCharacterInfoCfg();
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
    /// Returns null for an unknown character ID.
    /// </summary>
    public PhoneCharacterInfoCfg GetDataByID(int id)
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
