/*
 * Keeps each character's progress through a branching video story and decides what plays after
 * each clip. InitData loads saved progress from ES3, rebuilds every character's clip graph from
 * the NextPoints config, and takes the unlocked clip with the highest weight as that character's
 * current clip. SetInfo runs when a clip starts: it sets curVideoId, movieClipCfg and win, unlocks
 * the clip and saves it. CheckNext runs when the clip ends and reads that same state to choose an
 * ending, a wait, an item or phone panel, a mini game, a forced link, a jump back or a branch
 * choice, so SetInfo must run first. A clip's owning character is its id divided by 100000, and
 * love totals are kept and saved apart from the character data.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;
using SUIFW;
using System;
/// <summary>
/// Runs through the ManagerBase hooks: OnCreate loads data, RegisterMessage wires the mini game
/// loading message, and OnUpdate polls the Escape key each frame.
/// </summary>
public class VideoManager : ManagerBase
{
    #region 路线数据
    /// <summary>
    /// 所有角色的数据
    /// </summary>
    public Dictionary<int, CharacterData> characterDataDic = new Dictionary<int, CharacterData>();
    /// <summary>
    /// 角色好感度
    /// </summary>
    public Dictionary<int, int> characterLoveDic = new Dictionary<int, int>();
    /// <summary>
    /// 当前角色ID
    /// </summary>
    public int curCharacterId = 1;
    /// <summary>
    /// Config of the clip last passed to SetInfo. CheckNext, NextIsSelect, BackToLast,
    /// CheckSelectItemNeedJump, SetUnlockedVideoDic and OnUpdate all read it, so it describes the
    /// clip now playing.
    /// </summary>
    public MovieClipCfg movieClipCfg;
    /// <summary>
    /// When the clip that just ended has this ID and more than one branch is open, CheckNext shows
    /// SpecialChoosePanel instead of the normal choice buttons.
    /// </summary>
    private int specialID = 101507;
    /// <summary>
    /// 解锁好感
    /// </summary>
    public int LoveState;
    #endregion

    #region 视频
    /// <summary>
    /// Window passed to SetInfo. PlayNext reuses it while it is shown, and CheckNext,
    /// SelectItemLinkNext and PhoneLineNext call it directly. It is set to null when PlayNext
    /// routes a clip that is not Type 0 through SetInfo.
    /// </summary>
    public GameWin win;
    /// <summary>
    /// Integer division by 100000 gives the owning character, e.g. 101507 / 100000 = 1.
    /// </summary>
    public int curVideoId;
    #endregion

    #region 小游戏
    /// <summary>
    /// Set in OnMiniGameLoadingFinish. MiniGameReturn, GetLoveValueByScore and
    /// CheckMiniGameResultLove read it afterwards.
    /// </summary>
    public MiniGameCfg miniGameCfg;
    #endregion

    public int showSubtitlesType;
    /// <summary>
    /// Set to 1 only in a frame where Escape was pressed, and passed on to PhoneViewPanel when
    /// OnUpdate opens it.
    /// </summary>
    private int inputType;

    /// <summary>
    /// Subtitle mode is restored before InitData runs. The unlock-all save runs after InitData,
    /// because InitData is what marks every clip as played in that mode.
    /// </summary>
    public override void OnCreate()
    {
        base.OnCreate();
        if (ES3.KeyExists("SubtitlesType"))
        {
            showSubtitlesType = ES3.Load<int>("SubtitlesType");
        }
        InitData();
    if (GlobalConfig.Instance.unlockAllVideo)
        {
            //只播放其中一条走向，修改isIsEnding，修改好感度
            SaveUnlockAllVideoData();
        }
    }

    /// <summary>
    /// Writes a save copy of each character with isUnlocked and isEnd forced to true. The graph
    /// fields are left null or empty because InitData rebuilds them from config. The current clip
    /// id is saved last.
    /// </summary>
    public void SaveUnlockAllVideoData()
    {
        foreach (var data in characterDataDic.Values)
        {
            CharacterData saveData = new CharacterData();
            saveData.characterID = data.characterID;
            saveData.isUnlocked = true;
            saveData.UnlockedInfoDic = data.UnlockedInfoDic;
            saveData.pipelineData = null;
            saveData.nodeDic = new Dictionary<int, PipelineNode>();
            saveData.weight = data.weight;
            saveData.startId = data.startId;
            print(saveData.startId);
            saveData.curMovieClipId = data.curMovieClipId;
            saveData.isEnd = true;
            saveData.isHide = data.isHide;
            saveData.loveValue = data.loveValue;
            saveData.doubtValue = data.doubtValue;
            saveData.oldLoveValue = data.oldLoveValue;
            saveData.oldDoubtValue = data.oldDoubtValue;
            saveData.resultCount = data.resultCount;
            saveData.firstResultTime = data.firstResultTime;
            saveData.curSelectPoints = data.curSelectPoints;

            ES3.Save<CharacterData>("CharacterDataDic" + saveData.characterID.ToString(), saveData);
        }
        DataManager.Instance.SaveData<int>("MovieClipID", curVideoId);
    }

    /// <summary>
    /// The listener must exist before EnterMiniGame is used, because the mini game form only opens
    /// when LoadingPanel sends "MiniGameLoadingFinish".
    /// </summary>
    public override void RegisterMessage()
    {
        base.RegisterMessage();
        AddMsgListener("MiniGameLoadingFinish", OnMiniGameLoadingFinish);
    }

    /// <summary>
    /// Saves the mode and broadcasts "ShowSubtitles" so open views can refresh.
    /// </summary>
    public void SetSubtitlesType(int type)
    {
        showSubtitlesType = type;
        DataManager.Instance.SaveData<int>("SubtitlesType", type);
        MessageCenter.SendMessage("ShowSubtitles");
    }
        


    /// <summary>
    /// 删除角色存档许
    /// </summary>
    public void ClearCharacterData()
    {
        // Removes every character's save key. The reset then clears achievements, items, love,
        // archive conditions and video unlocks, and rebuilds the default state through InitData.
        foreach (CharacterData character in characterDataDic.Values)
        {
            if (ES3.KeyExists("CharacterDataDic" + character.characterID.ToString()))
            {
                ES3.DeleteKey("CharacterDataDic" + character.characterID.ToString());
            }
        }

        //剧情解锁清空
        DataManager.Instance.getAchievementTime = new Dictionary<int, string>();
        //成就解锁清空
        DataManager.Instance.unlockAchievementList = new List<int>();
        DataManager.Instance.SaveUnlockAchievementList();
        // Must be emptied before InitData at the end, because InitData calls Add for each
        // character card and Add throws on a key that is already there.
        characterDataDic.Clear();
        //影片id
        if (ES3.KeyExists("MovieClipID"))
        {
            ES3.DeleteKey("MovieClipID");
        }
        //物品
        if (ES3.KeyExists("GotItemList"))
        {
            DataManager.Instance.GotItemList = new List<int>();
            ES3.Save<List<int>>("GotItemList", DataManager.Instance.GotItemList); ;
        }
        //好感值
        if (ES3.KeyExists("CharacterLoveDic"))
        {
            ES3.DeleteKey("CharacterLoveDic");
            // Love is reset to zero for characters 1 to 4, and only when a love save existed.
            characterLoveDic = new Dictionary<int, int>() { { 1, 0 }, { 2, 0 }, { 3, 0 }, { 4, 0 } };
            ES3.Save<Dictionary<int, int>>("CharacterLoveDic", characterLoveDic);
        }
        //档案
        if (ES3.KeyExists("ConditionCheck"))
        {
            DataManager.Instance.conditionCheckDict = new Dictionary<int, bool>();
            foreach (var data in ConditionInfoCfgMgr.Instance.Dict)
            {
                // Only conditions whose Condition text is empty get an entry, and each one starts
                // as false.
                if (data.Value.Condition == string.Empty)
                {
                    DataManager.Instance.conditionCheckDict.Add(data.Key, false);
                }
            }
            ES3.Save<Dictionary<int, bool>>("ConditionCheck", DataManager.Instance.conditionCheckDict);
        }
        //视频解锁
        if (ES3.KeyExists("ArchivesInfos"))
        {
            DataManager.Instance.archivesInfoList = new Dictionary<int, bool[]>();
            foreach (var data in CharacterArchiveCfgMgr.Instance.Dict.Values)
            {
                // One false flag per UnlockVideos entry, so every archive video starts locked.
                bool[] unlockForoo = new bool[data.UnlockVideos.Count];
                DataManager.Instance.archivesInfoList.Add(data.ID, unlockForoo);
            }
            DataManager.Instance.SaveArchivesInfosList();
        }
        // The saved keys are gone, so InitData builds fresh defaults with only the first storyline
        // clip unlocked.
        InitData();
        // Writes those defaults back, in the same trimmed form that SaveDataToES uses.
        foreach (var data in characterDataDic.Values)
        {
            CharacterData saveData = new CharacterData();
            saveData.characterID = data.characterID;
            saveData.isUnlocked = data.isUnlocked;
            saveData.UnlockedInfoDic = data.UnlockedInfoDic;
            saveData.pipelineData = null;
            saveData.nodeDic = new Dictionary<int, PipelineNode>();
            saveData.weight = data.weight;
            saveData.startId = data.startId;
            print(saveData.startId);
            saveData.curMovieClipId = data.curMovieClipId;
            saveData.isEnd = data.isEnd;
            saveData.isHide = data.isHide;
            saveData.loveValue = data.loveValue;
            saveData.doubtValue = data.doubtValue;
            saveData.oldLoveValue = data.oldLoveValue;
            saveData.oldDoubtValue = data.oldDoubtValue;
            saveData.resultCount = data.resultCount;
            saveData.firstResultTime = data.firstResultTime;
            saveData.curSelectPoints = data.curSelectPoints;
            ES3.Save<CharacterData>("CharacterDataDic" + saveData.characterID.ToString(), saveData);
        }
    }

    /// <summary>
    /// Does work only in a frame where Escape went down. Every other frame returns at once.
    /// </summary>
    public override void OnUpdate()
    {
        inputType = 0;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            inputType = 1;
        }
        else
        {
            return;
        }
        // While the current clip opens the phone (OpenPhone == 1), Escape is ignored here.
        if (movieClipCfg != null && movieClipCfg.OpenPhone == 1)
        {//彩蛋检测到按了esc会关掉所有窗口
            return;
        }
        var lastform = UIManager.Instance.GetLastOpenedUIForm();
        // If the newest form is the phone panel, Escape closes it and goes no further.
        if (lastform.uifoms[0].formName == "PhoneViewPanel")
        {//如果打开的面板是手机面板，则关闭
            UIManager.Instance.CloseOrReturnUIForms("PhoneViewPanel");
            return;
        }
        // Forms with isUseESC off ignore Escape.
        if (!lastform.uifoms[0].isUseESC) { return; }//判断这个界面是否可以由esc返回手机下滑界面
        if (UIManager.Instance.PhonePanelIsOpen()) return;
        // Opens the phone panel when allowed. Otherwise Escape closes the last UI, since inputType
        // is always 1 at this point.
        if (UIManager.Instance.IsCanShowPhonePanel())
        {
            UIManager.Instance.ShowUIForms("PhoneViewPanel", inputType);
        }
        else
        {
            if (inputType == 1)
                    UIManager.Instance.CloseLastUI();
        }
    }

    private void SetCurCharacterId()
    {
        // Integer division keeps the leading digits, e.g. 300702 / 100000 = 3. The message lets
        // the start button text refresh.
        curCharacterId = curVideoId / 100000;
        MessageCenter.SendMessage("StartGameBtnTxt", true);
    }

    #region 角色数据

    /// <summary>
    /// 初始化角色解锁的影片数据
    /// </summary>
    public void InitData()
    {
        // The start clip comes from the saved MovieClipID first. Without it, the existence of
        // ConfigLevel_LockPath picks card 1's storyline, and its absence picks card 4's.
        if (ES3.KeyExists("MovieClipID"))
        {
            curVideoId = ES3.Load<int>("MovieClipID");
        }
        else if (File.Exists(GameConst.ConfigLevel_LockPath))
        {
            curVideoId = CharacterCardCfgMgr.Instance.GetDataByID(1).StorylineID;
        }
        else
        {
            curVideoId = CharacterCardCfgMgr.Instance.GetDataByID(4).StorylineID;
        }
        // Loads saved love values. Otherwise it fills characters 1 to 4 with 0 and leaves any
        // existing entries as they are.
        if (ES3.KeyExists("CharacterLoveDic"))
        {
            characterLoveDic = ES3.Load<Dictionary<int, int>>("CharacterLoveDic");
        }
        else
        {
            for (int i = 1; i < 5; i++)
            {
                if (characterLoveDic != null && !characterLoveDic.ContainsKey(i))
                {
                    characterLoveDic.Add(i, 0);
                }
            }
        }

        // Must follow the curVideoId choice above, because the character id is derived from it.
        SetCurCharacterId();
        var list = CharacterCardCfgMgr.Instance.Dict;
        // First pass: load each card's saved data, or create it with nothing unlocked except the
        // start clip of card 1 or card 4, using the same file test as above.
        foreach (var data in list.Values)
        {
            CharacterData characterData;
            if (ES3.KeyExists("CharacterDataDic" + data.ID.ToString()))
            {
                characterData = ES3.Load<CharacterData>("CharacterDataDic" + data.ID.ToString());
            }
            else
            {
                characterData = new CharacterData();
                //缓存显示第一个
                if (File.Exists(GameConst.ConfigLevel_LockPath))
                {
                    //解锁xz
                    if (data.ID == 1)
                    {
                        UnlockedInfo newUnlockInfo = new UnlockedInfo();
                        newUnlockInfo.id = CharacterCardCfgMgr.Instance.GetDataByID(1).StorylineID;
                        characterData.UnlockedInfoDic.Add(CharacterCardCfgMgr.Instance.GetDataByID(1).StorylineID, newUnlockInfo);
                    }
                }
                else
                {
                    //解锁yhm
                    if (data.ID == 4)
                    {
                        UnlockedInfo newUnlockInfo = new UnlockedInfo();
                        newUnlockInfo.id = CharacterCardCfgMgr.Instance.GetDataByID(4).StorylineID;
                        characterData.UnlockedInfoDic.Add(CharacterCardCfgMgr.Instance.GetDataByID(4).StorylineID, newUnlockInfo);
                    }
                }
            }
            // Add throws on duplicates. Callers must make sure characterDataDic is empty first, as
            // ClearCharacterData does.
            characterDataDic.Add(data.ID, characterData);
        }
        // Second pass: rebuilds each graph from config so saved data never carries stale nodes. In
        // unlock-all mode it also marks the character ended.
        foreach (var data in list.Values)
        {
            var characterData = characterDataDic[data.ID];
            if (GlobalConfig.Instance.unlockAllVideo)
            {
                characterData.isEnd = true;
            }
            characterData.characterID = data.ID;
            // Cleared so a reloaded character does not mix old nodes into the walk.
            // BuildPipelineRecursive uses nodeDic to find revisits.
            characterData.nodeDic.Clear();
            characterData.pipelineData = BuildPipeline(data.StorylineID, characterData.nodeDic, characterData);
            
            characterData.isHide = data.HideCharacter == 1 ? true : false;
            characterData.startId = CharacterCardCfgMgr.Instance.GetDataByID((int)data.ID).StorylineID;
            print("起始ID"+ characterData.startId);


        }
        // Picks the unlocked clip with the highest weight as the current clip. Example: weights
        // A=3, B=7, C=5 give curMovieClipId B and weight 7. Ties keep the first clip found, and
        // when every weight is 0 the loaded values stay.
        foreach (var data in characterDataDic.Values)
        {
            int maxWeight = 0;
            foreach (var info in data.UnlockedInfoDic.Values)
            {
                if (info.weight > maxWeight)
                {
                    data.weight = info.weight;
                    data.curMovieClipId = info.id;
                    maxWeight = info.weight;
                }
            }
        }
    }

    /// <summary>
    /// Creates the root for the storyline's first clip and walks the config from it. nodeDic ends
    /// up holding every clip reachable under the branch rules.
    /// </summary>
    public PipelineNode BuildPipeline(int startMovieClipId, Dictionary<int, PipelineNode> nodeDic, CharacterData cd)
    {
        // 1. 构建节点树
        PipelineNode structureTree = new PipelineNode { ID = startMovieClipId };
        BuildPipelineRecursive(structureTree, null, nodeDic, cd);

        return structureTree;
    }

    /// <summary>
    /// 递归创建路线节点
    /// </summary>
    /// <param name="node"></param>
    /// <param name="parentNode"></param>
    /// <param name="nodeDic"></param>
    private void BuildPipelineRecursive(PipelineNode node, PipelineNode parentNode, Dictionary<int, PipelineNode> nodeDic, CharacterData cd)
    {
        // A clip with no config ends this branch and is not recorded in nodeDic.
        var movieClipCfg = MovieClipCfgMgr.Instance.GetDataByID(node.ID);
        if (movieClipCfg == null)
        {
            return;
        }

        // 2. 防止重复遍历
        bool isContain = nodeDic.Keys.Contains(node.ID);
        if (!isContain)
        {
            nodeDic.Add(node.ID, node);
            if (GlobalConfig.Instance.unlockAllVideo && !cd.UnlockedInfoDic.ContainsKey(node.ID))
            {
                UnlockedInfo newInfo = new UnlockedInfo();
                newInfo.id = node.ID;
                newInfo.isPlayEnd = true;
                cd.UnlockedInfoDic.Add(node.ID, newInfo);
                UnlockedLoveValue(node.ID);
            }
        }
        // ParentIds collects each distinct parent id, so a clip reached from several branches
        // lists all of them.
        if (parentNode != null && !nodeDic[node.ID].ParentIds.Contains(parentNode.ID))
        {
            nodeDic[node.ID].ParentIds.Add(parentNode.ID);
        }

        // 4. 读取路线位移数据
        if (movieClipCfg.Coordinate.Count > 0)
        {
            node.Coordinate = new Vector2Int(movieClipCfg.Coordinate[0], movieClipCfg.Coordinate[1]);
        }
        if (movieClipCfg.CustomLine.Count > 0)
        {
            node.HasCustomLine = true;
        }


        // 3. 往下构建路线节点
        if (isContain)
            return;
        for (int i = 0; i < movieClipCfg.NextPoints.Count; i++)
        {
            // The root follows all its next points. Below the root, a next point is followed only
            // when its id / 100000 equals the parent's, e.g. parent 101500 with next point 201000
            // is skipped.
            if (parentNode == null || movieClipCfg.NextPoints[i] / 100000 ==
                parentNode.ID / 100000)
            {
                PipelineNode childNode = new PipelineNode { ID = movieClipCfg.NextPoints[i] };
                // The child takes the cover of the clip that links to it, not its own.
                childNode.CoverPath = movieClipCfg.Cover;
                node.Branches.Add(movieClipCfg.NextPoints[i].ToString(), childNode);
                BuildPipelineRecursive(childNode, node, nodeDic,cd);
            }
        }
    }

    /// <summary>
    /// 获取角色数据
    /// </summary>
    public CharacterData GetCurCharacterData()
    {
        // Never returns null: a missing current character gets an empty CharacterData inserted.
        if (!characterDataDic.ContainsKey(curCharacterId))
        {
            characterDataDic.Add(curCharacterId, new CharacterData());
        }
        return characterDataDic[curCharacterId];
    }

    /// <summary>
    /// 通过id获取角色数据
    /// </summary>
    public CharacterData GetCharacterDataById(int characterId)
    {
        // Unlike GetCurCharacterData, returns null for an unknown id and adds nothing.
        if (characterDataDic.ContainsKey(characterId))
        {
            return characterDataDic[characterId];
        }
        return null;
    }
    #endregion

    #region 视频播放管理

    /// <summary>
    /// 通过id读取信息
    /// </summary>
    public void SetInfo(int id, GameWin win, bool showTask = true)
    {
        // Order matters: movieClipCfg is set before SetUnlockedVideoDic reads IsEnding, and the
        // character id is updated before the unlock lands on that character.
        curVideoId = id;
        print(curVideoId);
        movieClipCfg = MovieClipCfgMgr.Instance.GetDataByID(curVideoId);
        // Only Type 0 clips are saved as the resume point for InitData.
        if(movieClipCfg.Type == 0)
        {
            DataManager.Instance.SaveData<int>("MovieClipID", id);
        }
        SetCurCharacterId();
        this.win = win;
        if (movieClipCfg == null)
        {
            Debug.LogError($"找不到影片 ID = {curVideoId}");
        }

            //解锁
            MonoSingleton<GlobalManager>.Instance.videoManager.SetUnlockedVideoDic(id);
            // Task and QTE managers get the same id, so their state matches the clip now playing.
            MonoSingleton<GlobalManager>.Instance.TaskManager.SetData(id,showTask);
        MonoSingleton<GlobalManager>.Instance.qteManager.SetData(id);
    }

    /// <summary>
    /// 解锁影片
    /// </summary>
    /// <param name="id">当前播放id</param>
    /// <param name="selectId">选择id</param>
    public void SetUnlockedVideoDic(int playID, int selectID = 0)
    {
        // Weight goes up twice per call, e.g. 4 becomes 5, the clip is stamped 5, and the
        // character is left at 6. A later clip always gets a higher stamp, which
        // IsStrongConnection and CheckSelectPointIsLocked use to tell which clip was played more
        // recently.
        var curCharacterData = GetCurCharacterData();
        curCharacterData.weight++;
        // Love is granted only on the first unlock of a clip, so replays add nothing.
        if (!curCharacterData.UnlockedInfoDic.ContainsKey(playID))
        {
            UnlockedInfo newInfo = new UnlockedInfo();
            newInfo.id = playID;
            curCharacterData.UnlockedInfoDic.Add(playID, newInfo);
            UnlockedLoveValue(playID);
        }

        curCharacterData.UnlockedInfoDic[playID].weight = curCharacterData.weight++;
        curCharacterData.curMovieClipId = playID;
        curCharacterData.SetCurSelectPoints();
        curCharacterData.SetCurDiscoverAndSpeedValue();
        // Checks the current movieClipCfg, set by SetInfo, not the config of playID.
        if (movieClipCfg.IsEnding == 1)
        {

            curCharacterData.isEnd = true;//end:前传和番外

        }
        SaveDataToES(curCharacterData);
    }

    /// <summary>
    /// 解锁后增加好感值
    /// </summary>
    /// <param name="id"></param>
    private void UnlockedLoveValue(int id)
    {
        // Adds the LoveValue of every love row tied to this clip to that row's character, then
        // saves the whole dictionary. The character key must already exist, or the indexer throws.
        foreach(var data in CharacterLoveCfgMgr.Instance.Dict.Values)
        {
            if(data.MovieClipId == id)
            {
                characterLoveDic[data.CharacterID] += data.LoveValue;
                if(data.CharacterID == 1)
                {
                    print("韩梅梅+1");
                }
            }
        }
        ES3.Save<Dictionary<int, int>>("CharacterLoveDic", characterLoveDic);
    }

    /// <summary>
    /// 储存数据到ES
    /// </summary>
    public void SaveDataToES(CharacterData curCharacterData)
    {
        // Builds a trimmed copy: the graph is left out because InitData rebuilds it.
        CharacterData characterData = new CharacterData();
        characterData.characterID = curCharacterData.characterID;
        characterData.isUnlocked = curCharacterData.isUnlocked;
        characterData.UnlockedInfoDic = curCharacterData.UnlockedInfoDic;
        characterData.pipelineData = null;
        characterData.nodeDic = new Dictionary<int, PipelineNode>();
        characterData.weight = curCharacterData.weight;
        characterData.startId = curCharacterData.startId;
        print(characterData.startId);
        characterData.curMovieClipId = curCharacterData.curMovieClipId;
        characterData.isEnd = curCharacterData.isEnd;
        characterData.isHide = curCharacterData.isHide;
        characterData.loveValue = curCharacterData.loveValue;
        characterData.doubtValue = curCharacterData.doubtValue;
        characterData.oldLoveValue = curCharacterData.oldLoveValue;
        characterData.oldDoubtValue = curCharacterData.oldDoubtValue;
        characterData.resultCount = curCharacterData.resultCount;
        characterData.firstResultTime = curCharacterData.firstResultTime;
        characterData.curSelectPoints = curCharacterData.curSelectPoints;

        // The save key comes from the current character, which is the one SetUnlockedVideoDic
        // passes in.
        DataManager.Instance.SaveData<CharacterData>("CharacterDataDic" + GetCurCharacterData().characterID.ToString(), characterData);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id with no love entry.
    /// </summary>
    public int GetLoveById(int characterId)
    {
        return characterLoveDic[characterId];
    }

    /// <summary>
    /// 获得当前选择的总疑心
    /// </summary>
    /// <returns></returns>
    public int GetDoubt()
    {
        // Sums DoubtValue over every pair of a chosen clip (any character's curSelectPoints) and a
        // doubt row for that clip. Example: two chosen clips with rows worth 2 and 3 give 5.
        int doubt = 0;
        foreach (var characterData in characterDataDic.Values)
        {
            foreach (var selectPoint in characterData.curSelectPoints)
            {
                foreach (var scoreData in CharacterDoubtCfgMgr.Instance.Dict.Values)
                {
                    if (selectPoint == scoreData.MovieClipId)
                    {
                        doubt += scoreData.DoubtValue;

                    }
                }
            }
        }
        return doubt;
    }
    #endregion


    /// <summary>
    /// In unlock-all mode every clip counts as finished. Otherwise a clip never unlocked is
    /// unfinished.
    /// </summary>
    public bool GetIsFinish(int id)
    {
        if (GlobalConfig.Instance.unlockAllVideo)
        {
            return true;
        }

        if (!GetCurCharacterData().UnlockedInfoDic.ContainsKey(id))
        {
            return false;

        }
        return GetCurCharacterData().UnlockedInfoDic[id].isPlayEnd;
    }
    public void SetFinish(int id)
    {
        // Does nothing for a clip the current character has not unlocked.
        if (GetCurCharacterData().UnlockedInfoDic.ContainsKey(id))
            GetCurCharacterData().UnlockedInfoDic[id].isPlayEnd = true;

    }
    /// <summary>
    /// Type 0 targets play in GameWin: the shown window is reused, otherwise the form is opened.
    /// Other types only go through SetInfo, which makes them current and unlocks them with no
    /// window.
    /// </summary>
    public void PlayNext(int curId, int connectId, bool isFade = true)
    {
        if (MovieClipCfgMgr.Instance.GetDataByID(connectId).Type == 0)
        {
            if (win != null && win.isShow)
            {
                win.ShowUI(connectId, isFade);
            }
            else
            {
                UIManager.Instance.ShowUIForms("GameWin", connectId, isFade);
            }
        }
        else
        {
            MonoSingleton<GlobalManager>.Instance.videoManager.SetInfo(connectId, null);
        }
    }
    /// <summary>
    /// Requires win to be set. Both this and PhoneLineNext just show the child in the current
    /// window.
    /// </summary>
    public void SelectItemLinkNext(int parentId, int childId)
    {
        win.ShowUI(childId);
    }

    public void PhoneLineNext(int parentId, int childId)
    {
        win.ShowUI(childId);
    }
    /// <summary>
    /// Sets the clip and character and opens GameWin. It does not call SetInfo, so nothing is
    /// unlocked here.
    /// </summary>
    public void LinkNextPlayer(int Id, int type = 0)
    {
        curVideoId = Id;
        SetCurCharacterId();
        UIManager.Instance.ShowUIForms("GameWin", Id);
    }

    /// <summary>
    /// Type 0 candidates found by the latest NextIsSelect call and returned by GetNextIds. It is
    /// cleared at the start of each call.
    /// </summary>
    private List<MovieClipCfg> nextIds = new List<MovieClipCfg>();

    /// <summary>
    /// 检测下一条是否像链接数量跳转
    /// </summary>
    /// <returns></returns>
    public bool NextIsSelect()
    {
        // Goes through the same routes as CheckNext in the same order. It returns false whenever
        // CheckNext would take a path other than a choice, and true only when more than one next
        // clip passes the unlock filters. Only ending types 1 to 3 count as endings here.
        nextIds.Clear();
        if (movieClipCfg.IsEnding == 1|| movieClipCfg.IsEnding == 2|| movieClipCfg.IsEnding == 3)
        {
            return false;
        }
        //有qte事件之外的分支、且播放结束后跳转到波
        if (MonoSingleton<GlobalManager>.Instance.qteManager.IsWaitQteResult())
        {
            return false;
        }

     

        //有特殊节点
        if (CheckNeedSelectItem(movieClipCfg))
        {
            return false;
        }

      
        if (CheckEnterPhonePanel(movieClipCfg))
        {
            return false;
        }

        if (movieClipCfg.MiniGameId != 0)
        {
            return false;
        }

        if (IsStrongConnection(movieClipCfg))
        {
            return false;
        }

        // BackToLast is evaluated only when BackID is set, as in CheckNext.
        if (movieClipCfg.BackID != 0 && BackToLast())
        {
            return false;
        }
        
        //检测该章节某节点下所有的枚举


        var index = new List<int>();

        if (movieClipCfg.NextPoints.Count > 0)
        {

            var list = movieClipCfg.NextPoints;
            for (int i = 0; i < list.Count; i++)
            {
                MovieClipCfg nextCfg = MovieClipCfgMgr.Instance.GetDataByID(list[i]);
                


                if (nextCfg is null)
                    continue;
                    
                // UnlockType 4 clips are never offered. Types 5, 6 and 7 must pass their own
                // checks, and every other type passes. Example: next points A, B, C with B of type
                // 4 give index A, C and a result of true.
                if (nextCfg != null && nextCfg.UnlockType != 4 && CheckDiscoverValueIsUnlocked(nextCfg) && CheckSpeedValueIsUnlocked(nextCfg) && CheckSelectPointIsLocked(nextCfg))
                {
                  
                    index.Add(nextCfg.ID);                    
                    // nextIds can be shorter than index, because only Type 0 candidates are kept
                    // for GetNextIds.
                    if (nextCfg.Type == 0)
                    {
                        nextIds.Add(nextCfg);
                      
                    }
                }

            }

            if (index.Count > 1)
            {
                return true;
            }
        }
        return false;
    }
    public List<MovieClipCfg> GetNextIds()
    {
        return nextIds;
    }

    /// <summary>
    /// 解锁成就并且创建相册
    /// </summary>
    /// <param name="progress"></param>
    public void UnlockAchievement(float progress)
    {
        // Goes through achievements of type key 2 tied to the current character. Those with reward
        // of 50 or less unlock at once, and higher ones need full progress. Each unlock also
        // unlocks that character's photo album.
        foreach (AchievementInfo info in MonoSingleton<GlobalManager>.Instance.achievementManager.achievementTypeToInfoDic[2])
        {
            if(info.reward <= 50 && info.Param.Contains(curCharacterId))
            {
                MonoSingleton<GlobalManager>.Instance.achievementManager.UnlockAchievement(info.AchievementId);
                DataManager.Instance.UnlockPhotoAlbum(curCharacterId);

            }
                if (info.reward > 50 && progress >= 1 && info.Param.Contains(curCharacterId))
                {
                    MonoSingleton<GlobalManager>.Instance.achievementManager.UnlockAchievement(info.AchievementId);
                    DataManager.Instance.UnlockPhotoAlbum(curCharacterId);
                }

        }

        foreach (var data in characterDataDic.Values)
        {
            if (!data.isEnd && data.characterID <= 8)
            {
                return;
            }
        }
    }

    /// <summary>
    /// 影片播放结束后判断下一段
    /// </summary>
    public void CheckNext()
    {
        //获取当前角色数据
        CharacterData curCharacterData = GetCurCharacterData();
        // Progress is unlocked clips divided by graph nodes, e.g. 12 of 16 gives 0.75. At 1 or
        // more, album curCharacterId + 8 unlocks.
        float curProgress = (float)curCharacterData.UnlockedInfoDic.Count / (float)curCharacterData.nodeDic.Count;
        if (curProgress >= 1)
        {
            DataManager.Instance.UnlockPhotoAlbum(curCharacterId + 8);
        } 
        // Ending types 1 to 7 and 9 mark the character ended and award achievements. Type 1 shows
        // the chapter end panel, and the others play end credits through the window.
        if (movieClipCfg.IsEnding == 1)
        {
                GetCurCharacterData().isEnd = true;
                UIManager.Instance.ShowUIForms(UIConst.ChapterEndPanel);
            Debug.Log("判断1的时候：" + movieClipCfg.IsEnding);
            UnlockAchievement(curProgress);
        }
        else if (movieClipCfg.IsEnding == 2)
        {
            GetCurCharacterData().isEnd = true;
            win.ShowEndCredits("Main/6/65.mp4", "Main\\6\\600623.mp4");
            Debug.Log("判断2的时候：" + movieClipCfg.IsEnding);
            UnlockAchievement(curProgress);
        }
        else if (movieClipCfg.IsEnding == 3)
        {
            GetCurCharacterData().isEnd = true;
            win.ShowEndCredits("Main/6/61.mp4", "Main\\6\\600323.mp4");
            Debug.Log("判断3的时候：" + movieClipCfg.IsEnding);
            UnlockAchievement(curProgress);
        }
        else if (movieClipCfg.IsEnding == 4)
        {
            GetCurCharacterData().isEnd = true;
            win.ShowEndCredits("Main/6/62.mp4", "Main\\6\\600223.mp4");
            Debug.Log("判断4的时候：" + movieClipCfg.IsEnding);
            UnlockAchievement(curProgress);
        }
        else if (movieClipCfg.IsEnding == 5)
        {
            GetCurCharacterData().isEnd = true;
            win.ShowEndCredits("Main/6/63.mp4", "Main\\6\\600523.mp4");
            Debug.Log("判断5的时候：" + movieClipCfg.IsEnding);
            UnlockAchievement(curProgress);
        }
        else if (movieClipCfg.IsEnding == 6)
        {
            GetCurCharacterData().isEnd = true;
            win.ShowEndCredits("Main/6/64.mp4", "Main\\6\\600423.mp4");
        Debug.Log("判断6的时候：" + movieClipCfg.IsEnding);
        UnlockAchievement(curProgress);
    }
        else if (movieClipCfg.IsEnding == 7)
        {
            GetCurCharacterData().isEnd = true;
            win.ShowEndCredits("Main/6/65.mp4", "Main\\6\\600723.mp4");
        Debug.Log("判断6的时候：" + movieClipCfg.IsEnding);
        UnlockAchievement(curProgress);
    }
        else if (movieClipCfg.IsEnding == 8)
        {
            // Types 8 and 10 return to the storyline detail panel without marking the character
            // ended.
            Debug.Log("判断8的时候：" + movieClipCfg.IsEnding);
        win.SetPlayBackRate(1f);
            UIManager.Instance.CloseOrReturnUIForms("GameWin");
            CharacterCardCfg characterCfg = CharacterCardCfgMgr.Instance.GetDataByID(MonoSingleton<GlobalManager>.Instance.videoManager.GetCurCharacterData().characterID);
            UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel, characterCfg);
        }

        else if (movieClipCfg.IsEnding == 9)
        {
            GetCurCharacterData().isEnd = true;
            win.ShowEndCredits("Main/6/600623.mp4");
            Debug.Log("判断9的时候：" + movieClipCfg.IsEnding);
            UnlockAchievement(curProgress);
        }
        else if (movieClipCfg.IsEnding == 10)
        {
            Debug.Log("判断10的时候：" + movieClipCfg.IsEnding);
            win.SetPlayBackRate(1f);
            UIManager.Instance.CloseOrReturnUIForms("GameWin");
            CharacterCardCfg characterCfg = CharacterCardCfgMgr.Instance.GetDataByID(MonoSingleton<GlobalManager>.Instance.videoManager.GetCurCharacterData().characterID);
            UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel, characterCfg);
        }
        //等待qte结果
        else if (MonoSingleton<GlobalManager>.Instance.qteManager.IsWaitQteResult())
        {
            // Does nothing here while a QTE result is pending.
            return;
        }
        //有特殊节点
        else if (CheckNeedSelectItem(movieClipCfg))
        {
            // The remaining routes follow the same order as in NextIsSelect: item choice, phone
            // panel, mini game, forced link, then a jump back.
            win.ShowItemInfoPanel();
        }
        //打开手机界面
        else if (CheckEnterPhonePanel(movieClipCfg))
        {
            UIManager.Instance.ShowUIForms("PhoneViewPanel",2);
        }
        //小游戏入口
        else if (movieClipCfg.MiniGameId != 0)
        {
            EnterMiniGame(movieClipCfg.MiniGameId, movieClipCfg.MiniGameParm);
        }
        //强制连接
        else if (IsStrongConnection(movieClipCfg))
        {
            //播放下一条强连接路线
            PlayNext(movieClipCfg.ID, movieClipCfg.ConnectIDs[0]);
        }
        //回到上一节点
        else if (movieClipCfg.BackID != 0 && BackToLast())
        {
            win.ShowUI(movieClipCfg.BackID);
        }
        //出现分支选择
        else
        {
            var index = new List<int>();
            if (movieClipCfg.NextPoints.Count > 0)
            {
                //剔除勿忘我
              var list = movieClipCfg.NextPoints;
            for (int i = 0; i < list.Count; i++)
            {
                // These three ids are never offered as branch candidates here. NextIsSelect does
                // not drop them.
                if (list[i] == 500427 || list[i] == 500226 ||list[i] == 500428 )
                {
                    continue;
                }
                    MovieClipCfg cfg1 = MovieClipCfgMgr.Instance.GetDataByID(list[i]);
                    if (cfg1 == null)
                        continue;
                    if (cfg1 != null && cfg1.UnlockType != 4 &&  CheckDiscoverValueIsUnlocked(cfg1) && CheckSpeedValueIsUnlocked(cfg1) && CheckSelectPointIsLocked(cfg1))
                        {
                    index.Add(cfg1.ID);
                }
                }
            }
            // With exactly one open branch it plays directly; with none, because there are no next
            // points or every one is filtered out, the storyline ends as below.
            if (index.Count > 0)
            {
                if (index.Count > 1)
                {
                    // Hides the forward button's parent so only choices are left, then shows the
                    // choice buttons, or SpecialChoosePanel for specialID.
                    win.ForwardBtn.transform.parent.gameObject.SetActive(false);
                    if (movieClipCfg.ID != specialID)
                    {
                    win.ShowChooseBtn(index);
                    }
                    else
                    {
                        UIManager.Instance.ShowUIForms("SpecialChoosePanel");
                    }
                }
                else
                {
                    PlayNext(movieClipCfg.ID, index[0]);
                }
            }
            else
            {
                print("没下一章");
                // No branch left: close the player and show the current character's storyline
                // detail, with the window's play speed reset to 1.
                UIManager.Instance.CloseOrReturnUIForms("GameWin");

                CharacterCardCfg characterCfg = CharacterCardCfgMgr.Instance.GetDataByID(MonoSingleton<GlobalManager>.Instance.videoManager.GetCurCharacterData().characterID);
                UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel, characterCfg);

                win.playSpeed = 1;

            }

        }
    }

    public void EndCheck()
    {
        // Three routes in order: play 101307 once at least 7 characters other than character 1
        // have ended, if character 1 has not unlocked it; open GameWin at 101003 when a call is
        // pending; otherwise link straight to 101003.
        if(EndNum() >= 7 && !characterDataDic[1].UnlockedInfoDic.ContainsKey(101307))
        {
            MonoSingleton<GlobalManager>.Instance.videoManager.PlayNext(0, 101307);
        }
        else if (CheckHaveCall())
        {
            UIManager.Instance.ShowUIForms("GameWin", 101003);
        }
        else
        {
            LinkNextPlayer(101003);
        }
    }

    /// <summary>
    /// 检验路线逻辑
    /// </summary>
    /// <param name="Id"></param>
    private bool IsStrongConnection(MovieClipCfg cfg)
    {
        // Only ConnectType 1 applies. ConnectParm holds pairs like "a&b_c&d", and the first pair
        // where a or b is not unlocked, or a's weight is not above b's, returns true. Example:
        // weights a=9, b=4 with that pair alone give false, so CheckNext goes on to later checks.
        if (cfg.ConnectType != 1) return false;
        //满足强连接条件
        var cutStr = cfg.ConnectParm.Split(new Char[] { '_' });
        List<int[]> ints = new List<int[]>();
        foreach (var item in cutStr)
        {
            var cut = item.Split(new Char[] { '&' });
            int[] x = Array.ConvertAll<string, int>(cut, int.Parse);
            ints.Add(x);
            var dic = GetCurCharacterData().UnlockedInfoDic;
            if (!dic.ContainsKey(x[0]) || !dic.ContainsKey(x[1]) || dic[x[0]].weight <= dic[x[1]].weight)
            {
                return true;
            }
        }
        return false;
    }
    
    public bool BackToLast()
    {
        // This BackID always counts as a jump back.
        if (movieClipCfg.BackID == 100203) return true;
        // If the target was unlocked, jump back while any of its next points is still locked, and
        // stop once all are unlocked. A target never unlocked always returns true.
        if (GetCurCharacterData().UnlockedInfoDic.ContainsKey(movieClipCfg.BackID))
        {
            var deafult = MovieClipCfgMgr.Instance.GetDataByID(movieClipCfg.BackID);
            for (int i = 0; i < deafult.NextPoints.Count; i++)
            {
                if (!GetCurCharacterData().UnlockedInfoDic.ContainsKey(deafult.NextPoints[i]))
                {
                    return true;
                }
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 检验路线解锁逻辑
    /// </summary>
    /// <returns>true 为解锁</returns>
    public bool CheckIsUnlocked(MovieClipCfg cfg,out string currentLoveValue,out string requiredLoveValue)
    {
        // On success both out strings stay empty. Only UnlockType 1 is tested, and every other
        // type passes.
        currentLoveValue = "";
        requiredLoveValue = "";
        if (cfg.UnlockType == 1)
        {
            // Totals the highest love each of characters 1 to 4 can reach, from every love row.
            Dictionary<int, int> dic = new Dictionary<int, int>() { { 1, 0 }, { 2, 0 }, { 3, 0 }, { 4, 0 } };

            foreach (var love in CharacterLoveCfgMgr.Instance.Dict.Values)
            {
                if (dic.ContainsKey(love.CharacterID))
                {
                    dic[love.CharacterID] += love.LoveValue;
                }
            }

            // UnlockParm is "character_ratio". Character 0 means each of characters 1 to 4 must
            // reach the ratio, and the first that fails is reported.
            float[] unlockNum = cfg.UnlockParm.Split(new Char[] { '_' }).Select(float.Parse).ToArray();

            //为0 判断所有角色
            if (unlockNum[0] == 0)
            {
                for (int i = 1; i < 5; i++)
                {                    
                    float a = (float)characterLoveDic[i] / (float)dic[i];
                    if ((float)characterLoveDic[i] / (float)dic[i] < unlockNum[1])
                    {
                        currentLoveValue = Math.Floor(a * 100) + "%";
                        requiredLoveValue = Math.Floor(unlockNum[1] * 100) + "%";
                        return false;
                    }
                }
            }
            else
            {
                // Example: 30 of a possible 60 gives 0.5. Against "2_0.6" it fails with current
                // "50%" and required "60%".
                float a = (float)characterLoveDic[(int)unlockNum[0]] / (float)dic[(int)unlockNum[0]];
                if (a < unlockNum[1])
                {
                    currentLoveValue = Math.Floor(a * 100) + "%";
                    requiredLoveValue = Math.Floor(unlockNum[1] * 100) + "%";
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 判断解锁分歧值是否大于解锁值
    /// </summary>
    /// <param name="cfg"></param>
    /// <returns></returns>
    private bool CheckDiscoverValueIsUnlocked(MovieClipCfg cfg)
    {
        
        // UnlockParm is "mode_threshold": mode 1 needs discoverValue at or above the threshold,
        // and mode 2 needs it at or below. Any other mode fails. Example: "1_5" with value 7
        // passes.
        if (cfg.UnlockType != 5) return true;
        int[] unlockNum = cfg.UnlockParm.Split(new Char[] { '_' }).Select(int.Parse).ToArray();
        //解锁值大于，输入值
        if (unlockNum[0] == 1 && GetCurCharacterData().discoverValue >= unlockNum[1])
        {
            return true;
        }
        //解锁值小于，输入值
        if (unlockNum[0] == 2 && GetCurCharacterData().discoverValue <= unlockNum[1])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断解锁速度值是否大于解锁值
    /// </summary>
    /// <param name="cfg"></param>
    /// <returns></returns>
    private bool CheckSpeedValueIsUnlocked(MovieClipCfg cfg)
    {
        // Same rule as the discover check, using speedValue.
        if (cfg.UnlockType != 6) return true;
        int[] unlockNum = cfg.UnlockParm.Split(new Char[] { '_' }).Select(int.Parse).ToArray();
        //解锁值大于，输入值
        if (unlockNum[0] == 1 && GetCurCharacterData().speedValue >= unlockNum[1])
        {
            return true;
        }
        //解锁值小于，输入值
        if (unlockNum[0] == 2 && GetCurCharacterData().speedValue <= unlockNum[1])
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 判断分支解锁需要的锁
    /// </summary>
    /// <param name="cfg"></param>
    /// <returns></returns>
    private bool CheckSelectPointIsLocked(MovieClipCfg cfg)
    {
        // Example: "a_b" with weights a=8 and b=3 passes, and with a=3 and b=8 it fails.
        if (cfg.UnlockType != 7) return true;
        int[] unlockNum = cfg.UnlockParm.Split(new Char[] { '_' }).Select(int.Parse).ToArray();
        var dic = GetCurCharacterData().UnlockedInfoDic;
        // Rule for type 7: the branch is open if the first clip was reached and the second was
        // not, or both were reached with the first more recent.
        if (dic.ContainsKey(unlockNum[0]) && !dic.ContainsKey(unlockNum[1]))
        {
            return true;
        }
        else if(!dic.ContainsKey(unlockNum[0]))
        {
            return false;
        }
        else if (dic[unlockNum[0]].weight > dic[unlockNum[1]].weight)
        {
            return true;
        }
        return false;

    }

    #region 小游戏管理

    /// <summary>
    /// Stored by EnterMiniGame and read when the loading message arrives, since the game form opens
    /// only after loading.
    /// </summary>
    int miniGameId;
    string miniGameParm;
    /// <summary>
    /// Stops the video music and shows the loading panel. The game itself opens in
    /// OnMiniGameLoadingFinish.
    /// </summary>
    public void EnterMiniGame(int id,string miniGameParm = null)
    {
        miniGameId = id;
        this.miniGameParm= miniGameParm;
        AudioManager.Instance.StopVideoBGM();
        UIManager.Instance.ShowUIForms(UIConst.LoadingPanel,true);
    }

    /// <summary>
    /// Opens the form named by GameInfo with the stored parameter, then a tip panel chosen by mini
    /// game id.
    /// </summary>
    private void OnMiniGameLoadingFinish(object[] kv)
    {
        miniGameCfg = MiniGameCfgMgr.Instance.GetDataByID(miniGameId);
        UIManager.Instance.ShowUIForms(miniGameCfg.GameInfo, miniGameParm);
        if (miniGameId==3||miniGameId==9)
        {
            UIManager.Instance.ShowUIForms("MusicGameTipPanel");
        }
       else if (miniGameId==1|| miniGameId==10)
        {
            UIManager.Instance.ShowUIForms("EliminateGameTipPanel", miniGameCfg);
        }
        else
            UIManager.Instance.ShowUIForms("MiniGameTipPanel", miniGameCfg);
    }

    //小游戏结束之后检测需不需要选择道具
    /// <summary>
    /// 检测需不需要选择道具
    /// </summary>
    /// <param name="cfg"></param>
    /// <returns></returns>
    public bool CheckNeedSelectItem(MovieClipCfg cfg)
    {
        // True when the clip lists any items.
        return (cfg.ItemIds.Count == 0) ? false : true;
    }

    //选择道具后跳转剧情
    public bool CheckSelectItemNeedJump()
    {
        // True only when every next point of the current clip is unlocked and has played to the
        // end. A clip with no next points also returns true.
        foreach (var id in movieClipCfg.NextPoints)
        {
            if (!GetCurCharacterData().UnlockedInfoDic.ContainsKey(id) || !GetCurCharacterData().UnlockedInfoDic[id].isPlayEnd)
            { 
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 检测需要进入手机界面
    /// </summary>
    /// <param name="cfg"></param>
    /// <returns></returns>
    public bool CheckEnterPhonePanel(MovieClipCfg cfg)
    {
        return (cfg.OpenPhone == 1 ) ? true : false;
    }

    public void MiniGameReturn(int score)
    {
        // GameResult entries are "high-low" ranges, and the first range holding the score picks
        // the index. Example: "100-60", "59-0" with score 75 picks 0 and with 30 picks 1. No match
        // falls back to index 0.
        int index = 0;
        for (int i = 0; i < miniGameCfg.GameResult.Count; i++)
        {
            var cut = miniGameCfg.GameResult[i].Split(new Char[] { '-' });
            if (score <= int.Parse(cut[0]) && score >= int.Parse(cut[1]))
            {
                index = i;
                break;
            }
        }
        //返回连接id
        int resultId = miniGameCfg.NextPoints[index];
        //是否给好感度
        CheckMiniGameResultLove(index);

        PlayNext(curVideoId, resultId);
    }

    /// <summary>
    /// 通过成绩获得增加的好感数值
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    public int GetLoveValueByScore(int score)
    {
        // Uses the same range matching as MiniGameReturn. Returns 0 when LoveValue is empty or no
        // range holds the score.
        for(int i = 0; i < miniGameCfg.GameResult.Count; i++)
        {
            if(miniGameCfg.LoveValue.Count < 1)
            {
                return 0;
            }
            var cut = miniGameCfg.GameResult[i].Split(new Char[] { '-' });
            if(score <= int.Parse(cut[0]) && score >= int.Parse(cut[1]))
            {
                return miniGameCfg.LoveValue[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// 检测是否给小游戏好感值
    /// </summary>
    private void CheckMiniGameResultLove( int index)
    {
        // Requires curVideoId to be unlocked for the current character, which SetInfo has done, or
        // the indexer throws.
        if(miniGameCfg.LoveValue.Count != 0)
        {
            UnlockedInfo thisInfo = GetCurCharacterData().UnlockedInfoDic[curVideoId];
            thisInfo.miniGameId = miniGameCfg.ID;
            thisInfo.miniGameResultIndex = index;
        }
    }

    #endregion


    /// <summary>
    /// Counts characters marked ended, leaving out character 1.
    /// </summary>
    public int EndNum()
    {
        int num = 0;
        foreach(var data in characterDataDic.Values)
        {
            if(data.characterID != 1 && data.isEnd == true)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Like EndNum but also leaves out character 4.
    /// </summary>
    public int XMEndNum()
    {
        int num = 0;
        foreach (var data in characterDataDic.Values)
        {
            if (data.characterID != 1 && data.characterID != 4 && data.isEnd == true)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Checks phone rows by ascending Priority. Type 1 matches when enough characters have ended
    /// and character 1 lacks LinkId. Other types match when character Pare has ended and the
    /// character owning LinkId has unlocked nothing. Same rule as IsCallingAllowed.
    /// </summary>
    public bool CheckHaveCall()
    {
        List<PhoneOtherCfg>  all = new List<PhoneOtherCfg> ();
        foreach (var data in PhoneOtherCfgMgr.Instance.Dict.Values)
        {
            all.Add(data);
        }

        all = all.OrderBy(p => p.Priority).ToList();
        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].Type == 1)
            {
                if (EndNum() >= all[i].Pare && !characterDataDic[1].UnlockedInfoDic.ContainsKey(all[i].LinkId))
                {
                    return true;
                }
                else
                    continue;
            }
            else
            {
                if (characterDataDic[all[i].Pare].isEnd && characterDataDic[all[i].LinkId / 100000].UnlockedInfoDic.Count == 0)
                {
                    return true;
                }
                else
                    continue;
            }
        }
        return false;
    }


    //有陪伴用一种打组方式没有用另外一种
    public int GetBallTeamType()
    {
        // Returns 1 when character 3 chose clip 300702, otherwise 2.
        if (MonoSingleton<GlobalManager>.Instance.videoManager.characterDataDic[3].curSelectPoints.Contains(300702))
        {
            return 1;
        }
        return 2;
    }
    private List<int> StrToListInt(string str)
    {
        List<int> thisList = new List<int>();
        var ms = str.Split(new Char[] { '_' });
        foreach (var m in ms)
        {
            if (!string.IsNullOrEmpty(m))
            {
                thisList.Add(int.Parse(m));
            }
        }
        return thisList;
    }

    public List<string> AnalysisStr(string originStr)
    {
        string[] cut ;
        // Needs at least three backslash-separated parts, e.g. "a\\b\\c.mp4" gives b and c.
        cut = originStr.Split(new Char[] { '\\' });
        string CFolderName = cut[1];
        string CFileName = Path.GetFileNameWithoutExtension(cut[2]);
        List<string> list2 = new List<string>();
        list2.Add(CFolderName);
        list2.Add(CFileName);

        return list2;
    }
    public PhoneOtherCfg IsCallingAllowed()
    {
       
        // Returns the first phone row by Priority that matches, using the same rule as
        // CheckHaveCall, or null when none match.
        Dictionary<int , CharacterData> all = MonoSingleton<GlobalManager>.Instance.videoManager.characterDataDic;
        List<PhoneOtherCfg> all1 = new List<PhoneOtherCfg>();
        foreach (var data in PhoneOtherCfgMgr.Instance.Dict.Values)
        {
            all1.Add(data);
        }

        all1 = all1.OrderBy(p => p.Priority).ToList();
        for (int i = 0; i < all1.Count; i++)
        {
            if (all1[i].Type == 1 )
            {
                if (EndNum() >= all1[i].Pare && !all[1].UnlockedInfoDic.ContainsKey(all1[i].LinkId))//表示module未播放
                    return all1[i];
            }
            else
            {
                if (all[all1[i].Pare].isEnd && all[all1[i].LinkId / 100000].UnlockedInfoDic.Count == 0)//表示module未播放
                    return all1[i];
                
            }
        }
        return null;
    }

    public void EnterGame(int id)
    {
        MovieClipCfg cfg = MovieClipCfgMgr.Instance.GetDataByID(id);
        // Only Type 0 clips open GameWin. A missing config gives null, which is not 0, so nothing
        // opens.
        if (cfg?.Type == 0)
        {
            UIManager.Instance.ShowUIForms("GameWin",id);
        }
    }
}
