/*
 * Loads every config table from one binary file. LoadConfig, run as a Unity coroutine, downloads
 * the file with WWW, drops its first four bytes and hands the rest to Deserialize, which passes
 * one DynamicPacket through each table manager's singleton in turn. Each manager reads its row
 * count and rows and leaves the packet where the next one begins. The managers never clear their
 * dictionaries, so a second load overwrites rows with matching IDs and keeps the rest.
 */
using System.Collections;
using UnityEngine;

public class ConfigManager
{
    /// <summary>
    /// Tables share one sequential stream, so this call order must match the file's table order
    /// (the table list in tools/ConfigPack) exactly. Adding, removing or reordering a call misreads
    /// every table after it. The mini-game tables come last.
    /// </summary>
    public static void Deserialize(DynamicPacket dynamicPacket)
    {
        AchievementCfgMgr.Instance.Deserialize(dynamicPacket);
        CharacterArchiveCfgMgr.Instance.Deserialize(dynamicPacket);
        CommonPoolCfgMgr.Instance.Deserialize(dynamicPacket);
        ConditionInfoCfgMgr.Instance.Deserialize(dynamicPacket);
        DeadPanelCfgMgr.Instance.Deserialize(dynamicPacket);
        EffectCfgMgr.Instance.Deserialize(dynamicPacket);
        GameResultCfgMgr.Instance.Deserialize(dynamicPacket);
        GiftCfgMgr.Instance.Deserialize(dynamicPacket);
        InventoryInfoCfgMgr.Instance.Deserialize(dynamicPacket);
        CharacterDoubtCfgMgr.Instance.Deserialize(dynamicPacket);
        CharacterLoveCfgMgr.Instance.Deserialize(dynamicPacket);
        DoubtJumpCfgMgr.Instance.Deserialize(dynamicPacket);
        PhotoAlbumCfgMgr.Instance.Deserialize(dynamicPacket);
        QteCfgMgr.Instance.Deserialize(dynamicPacket);
        RankCfgMgr.Instance.Deserialize(dynamicPacket);
        SequenceEffectCfgMgr.Instance.Deserialize(dynamicPacket);
        DialogueContentCfgMgr.Instance.Deserialize(dynamicPacket);
        TaskCfgMgr.Instance.Deserialize(dynamicPacket);
        UIPrefabCfgMgr.Instance.Deserialize(dynamicPacket);
        PhoneCharacterInfoCfgMgr.Instance.Deserialize(dynamicPacket);
        PhoneCharacterMomentCfgMgr.Instance.Deserialize(dynamicPacket);
        PhoneOtherCfgMgr.Instance.Deserialize(dynamicPacket);
        LanguageItemCfgMgr.Instance.Deserialize(dynamicPacket);
        LanguageTypeCfgMgr.Instance.Deserialize(dynamicPacket);
        LanguageImgCfgMgr.Instance.Deserialize(dynamicPacket);
        MovieClipCfgMgr.Instance.Deserialize(dynamicPacket);
        SelectItemClipCfgMgr.Instance.Deserialize(dynamicPacket);
        CharacterCardCfgMgr.Instance.Deserialize(dynamicPacket);
        MiniGameCfgMgr.Instance.Deserialize(dynamicPacket);
        MusicGameCfgMgr.Instance.Deserialize(dynamicPacket);
        MusicGame_EasyCfgMgr.Instance.Deserialize(dynamicPacket);
        MusicGameCheckDatasCfgMgr.Instance.Deserialize(dynamicPacket);
        GoldGameCfgMgr.Instance.Deserialize(dynamicPacket);
        ColorFillingGameCfgMgr.Instance.Deserialize(dynamicPacket);
    }

    /// <summary>
    /// Does nothing until iterated, so it must be started as a coroutine, such as with
    /// StartCoroutine; no table is read until then.
    /// </summary>
    public static IEnumerator LoadConfig(string path)
    {
        Debug.Log("Config path: " + path);
        var www = new WWW(path);
        // Yielding the request suspends the coroutine until the download ends; the loop below then
        // waits frame by frame in case isDone is still false.
        yield return www;
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        try
        {
            // Example: a 104-byte download gives a 100-byte array of bytes 4 to 103; fewer than
            // four bytes gives a negative length, which throws before any table is read.
            var newBytes = new byte[www.bytes.Length - 4];
            System.Array.Copy(www.bytes, 4, newBytes, 0, www.bytes.Length - 4);

            // Tables fill here, after the download completes; the request is disposed even when
            // parsing throws.
            Deserialize(new DynamicPacket(newBytes));
        }
        finally
        {
            www.Dispose();
        }
    }
}
