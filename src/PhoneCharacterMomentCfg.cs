/*
 * Defines phone feed posts tied to a character, with unlock conditions, text, an image, like and
 * reply content, and the story IDs they trigger. The posts are loaded into a shared dictionary
 * through PhoneCharacterMomentCfgMgr.Instance. Each row reads its fields from the packet in a
 * fixed order, so the count read first must match the rows that follow.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhoneCharacterMomentCfg
{
    /// <summary>
	/// ID
	/// </summary>
	public int ID;
    /// <summary>
    /// 关联人物名字
    /// </summary>
    public string Name;
    /// <summary>
    /// 关联人物ID
    /// </summary>
    public int CharacterId;
    /// <summary>
    /// 解锁条件
    /// </summary>
    public List<int> Condition;
    /// <summary>
    /// 动态文本
    /// </summary>
    public string Signature;
    /// <summary>
    /// 文本语言包
    /// </summary>
    public int SignatureLID;
    /// <summary>
    /// 动态图片
    /// </summary>
    public string ImgPath;
    /// <summary>
    /// 点赞评论内容
    /// </summary>
    public List<string> Comment;
    /// <summary>
    /// 点赞评论语言包
    /// </summary>
    public int CommentLID;
    /// <summary>
    /// 动态评论内容
    /// </summary>
    public List<string> Reply;
    /// <summary>
    /// 动态评论语言包
    /// </summary>
    public int ReplyLID;
    /// <summary>
    /// 头像
    /// </summary>
    public string Head;
    /// <summary>
    /// 点赞事件触发剧情ID
    /// </summary>
    public int LikeTrigger;
    /// <summary>
    /// 动态评论事件触发剧情，逗号分离
    /// </summary>
    public List<int> ReplyTriggle;
    /// <summary>
    /// Scalar and list reads interleave: Comment and Reply are string lists, while CommentLID and
    /// ReplyLID are single Int32 values, each read right after its list.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Name = packet.PackReadString();
        CharacterId = packet.PackReadInt32();
        // Condition comes from one packet string parsed into ints with '&' as the separator.
        Condition = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        Signature = packet.PackReadString();
        SignatureLID = packet.PackReadInt32();
        ImgPath = packet.PackReadString();
        Comment = SheetGenCommonFunc.GetListString(packet.PackReadString(), '&');
        CommentLID = packet.PackReadInt32();
        Reply = SheetGenCommonFunc.GetListString(packet.PackReadString(), '&');
        ReplyLID = packet.PackReadInt32();
        Head = packet.PackReadString();
        LikeTrigger = packet.PackReadInt32();
        // ReplyTriggle is parsed with '&' as the separator, the same as every other list column
        // here, and is the last value of the row.
        ReplyTriggle = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
    }
}
public class PhoneCharacterMomentCfgMgr
{
    private static PhoneCharacterMomentCfgMgr mInstance;
    public static PhoneCharacterMomentCfgMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new PhoneCharacterMomentCfgMgr();
            }
            return mInstance;
        }
    }
    private Dictionary<int, PhoneCharacterMomentCfg> mDict = new Dictionary<int, PhoneCharacterMomentCfg>();
    public Dictionary<int, PhoneCharacterMomentCfg> Dict
    {
        get { return mDict; }
    }
    /// <summary>
    /// Duplicate IDs overwrite, and earlier entries survive later calls; a count of zero or less
    /// adds nothing.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        var count = packet.PackReadInt32();
        for (int i = 0; i < count; i++)
        {
            var data = new PhoneCharacterMomentCfg();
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
    /// Returns null when no post with that ID was loaded.
    /// </summary>
    public PhoneCharacterMomentCfg GetDataByID(int id)
    {
        if (mDict.ContainsKey(id))
            return mDict[id];
        return null;
    }
    /// <summary>
    /// Checks key presence only.
    /// </summary>
    public bool TableContainID(int id)
    {
        if (mDict.ContainsKey(id))
            return true;
        return false;
    }
}
