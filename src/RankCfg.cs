/*
 * Defines one rank row, with its name, language ID, avatar path and three list columns, read from
 * a DynamicPacket.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankCfg
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;
    /// <summary>
    /// Name
    /// </summary>
    public string Name;
    /// <summary>
    /// 段位名称的翻译ID
    /// </summary>
    public int NameLanguageId;
    /// <summary>
    /// 段位头像
    /// </summary>
    public string RankAvatar;
    /// <summary>
    /// 支持段位的图片
    /// </summary>
    public List<string> SupportPictureList;
    /// <summary>
    /// 支持该段位所需要的贡献数量
    /// </summary>
    public List<int> NeedContribution;
    /// <summary>
    /// 支持该段位后解锁的视频（PhotoAlbumES）
    /// </summary>
    public List<int> UnlockVideos;
    /// <summary>
    /// Reads ID, Name, NameLanguageId and RankAvatar directly, then three list strings parsed with
    /// '&amp;' as the separator: pictures as strings, contributions and video IDs as ints.
    /// </summary>
    public void Deserialize(DynamicPacket packet)
    {
        ID = packet.PackReadInt32();
        Name = packet.PackReadString();
        NameLanguageId = packet.PackReadInt32();
        RankAvatar = packet.PackReadString();
        SupportPictureList = SheetGenCommonFunc.GetListString(packet.PackReadString(), '&');
        NeedContribution = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
        UnlockVideos = SheetGenCommonFunc.GetListInt(packet.PackReadString(), '&');
    }
}
