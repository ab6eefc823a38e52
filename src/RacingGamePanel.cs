/*
 * Runs a racing minigame in which the player's distance grows with player.Speed and an opponent's
 * grows at a fixed 10 units per second along roadLength. MiniGamePrepare resets distances, flags
 * and pooled items. MiniGameInit then builds layouts of barriers, nitrogen pickups and decorations
 * and spawns the first few of each from a shared pool, and each RecycleBarrier message with its
 * miss flag set spawns the next item of the same kind. OnUpdate moves the minimap pointers and the
 * opponent, sends OnGameEnd when either side finishes, and plays a one-off event video when the
 * lead changes. OnGameEnd stops the run and shows the result panel.
 */
using System;
using System.Collections.Generic;
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RacingGamePanel : SUIFW.BaseUIForms
{
    public enum Situation
    {
        Surpass, //超越
        Upsides, //并肩
        Backward, //落后
    }
    [Header("挂载组件")]
    public TMP_Text progressText;
    public Button backBtn;
    public RacingGamePlayer player;
    public RoadCtrl roadCtrl;
    public GameCountDown countDown;
    public Transform miniMapPointer_Me;
    public Transform miniMapPointer_Opponent;
    public Transform startMePointer;
    public Transform endMePonter;
    public Transform startOppoPointer;
    public Transform endOppoPointer;
    public GameObject triggerItemPrefab;
    public Transform triggerItemRoot;
    public Transform opponentGameObject;
    /// <summary>
    /// Shared by all three item kinds, since Init(id) sets the kind each time an object is reused.
    /// </summary>
    private ILSimplePoolMgr<RacingGameTrigger> triggerPool = new ILSimplePoolMgr<RacingGameTrigger>();
    public DisplayUGUI videoPanel;
    [Header("赛道总长度")]
    public float roadLength = 720;

    public List<ItemInfo> barrierInfos = new List<ItemInfo>();
    public List<ItemInfo> nitrogenInfos = new List<ItemInfo>();
    public List<ItemInfo> decorationInfos = new List<ItemInfo>();
    private float curBarrierDistance;
    /// <summary>
    /// Captured in Display and restored by ResetTriggerItems, so items placed in root-local space
    /// start from the recorded root position.
    /// </summary>
    private Vector3 itemRootPosRecord;

    /// <summary>
    /// Barrier layout state: barrierTypeCount counts repeats of lastBarrierId, and isRandomBarrier
    /// turns off once a run of the same id grows too long.
    /// </summary>
    private int barrierTypeCount;
    private int lastBarrierId;
    private bool isRandomBarrier;
    private int curCreateBarrierIdx;
    private int curCreateNitrogenIdx;
    private float curNitrogenDistance;
    public int curCreateDecorationIdx;

    private bool isPlaying = false;

    //本次配速游戏是否播放过
    private bool isPlayedSurpassVideo = false;
    private bool isPlayedOvertakenVideo = false;
    private bool isPlayedHitBarrierVideo = false;

    /// <summary>
    /// Starting at -100 means the 10-second video cooldown has already passed when a race begins.
    /// </summary>
    private float lastPlayVideoTime = -100f;

    public int numberOfDecorations = 10; // 特效数量
    public float minimumDistance = 5f; // 最小间距

    private List<float> usedPositions = new List<float>();

    private int score;
    private void Awake()
    {
        CurrentUIType.UIForms_Type = SUIFW.UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = SUIFW.UIFormsLucencyType.Penetrate;
        // Added in Awake rather than OnEnable, so the listener is not added again each time the
        // panel is re-enabled.
        backBtn.onClick.AddListener(OnClickBackButton);
    }

    /// <summary>
    /// Message listeners follow the enabled state, so these messages are ignored while the panel is
    /// inactive.
    /// </summary>
    public void OnEnable()
    {
        MessageCenter.AddMsgListener("MiniGameInit", OnMiniGameInit);
        MessageCenter.AddMsgListener("RecycleBarrier", RecycleBarrier);
        MessageCenter.AddMsgListener("MiniGamePrepare", OnMiniGamePrepare);
        MessageCenter.AddMsgListener("OnGameEnd", OnGameEnd);
        MessageCenter.AddMsgListener("MediaPlayerEvent", OnMediaPlayerEvent);
    }

    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("MiniGameInit", OnMiniGameInit);
        MessageCenter.RemoveMsgListener("RecycleBarrier", RecycleBarrier);
        MessageCenter.RemoveMsgListener("MiniGamePrepare", OnMiniGamePrepare);
        MessageCenter.RemoveMsgListener("OnGameEnd", OnGameEnd);
        MessageCenter.RemoveMsgListener("MediaPlayerEvent", OnMediaPlayerEvent);
    }

    /// <summary>
    /// Returns the race to its starting state: the opponent is set level with the player, distances
    /// are zeroed, pointers go back to their start marks, video flags and cooldown are reset, and
    /// every pooled item is recycled without respawning. The layout is not rebuilt here; that
    /// happens in MiniGameInit.
    /// </summary>
    private void OnMiniGamePrepare(params object[] obj)
    {
        videoPanel.gameObject.SetActive(false);
        SUIFW.UIManager.Instance.ShowUIForms("TimeCountdownPanel", 3);
        Vector3 pos = opponentGameObject.position;
        pos.y = player.transform.position.y;
        opponentGameObject.position = pos;
        countDown.transform.parent.gameObject.SetActive(false);
        curPlayerDistance = 0;
        curOpponentDistance = 0;
        miniMapPointer_Me.position = startMePointer.position;
        miniMapPointer_Opponent.position = startOppoPointer.position;
        lastPlayVideoTime = -100;
        isPlaying = false;
        isPlayedHitBarrierVideo = false;
        isPlayedOvertakenVideo = false;
        isPlayedSurpassVideo = false;
        ResetTriggerItems();
    }

    /// <summary>
    /// Builds fresh layouts, then spawns the first 3 barriers and 6 each of nitrogen and
    /// decorations. Later items appear only as these are recycled. Nitrogen has to be generated
    /// after the barriers because it fills the gaps between them.
    /// </summary>
    private void OnMiniGameInit(params object[] kv)
    {
        countDown.transform.parent.gameObject.SetActive(true);
        countDown.Init(0, null);
        InitBarrierInfo();
        InitNitrogenInfo();
        InitDecorationsInfo();

        for (int i = 0; i < 3; i++)
        {
            CreateBarrier();
        }
        for (int i = 0; i < 6; i++)
        {
            CreateNitrogen();
        }
        for (int i = 0; i < 6; i++)
        {
            CreateDecoration();
        }

        AudioManager.Instance.PlayBGM(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format(GameConst.MiniGameAudio_ResPath, "Racing", "Sound_Game_BGM_Bike")));
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        // Recorded before OnMiniGamePrepare, because its reset moves the root back to this
        // position.
        itemRootPosRecord = triggerItemRoot.position;
        OnMiniGamePrepare();
        // An optional non-empty string in list[0] selects the player's car.
        if (list.Length > 0 && !string.IsNullOrEmpty((string)list[0]))
        {
            player.CurCar = (string)list[0];
        }
    }

    public override void Hiding()
    {
        base.Hiding();
        ResetTriggerItems();
    }
    private void ResetTriggerItems()
    {
        triggerItemRoot.position = itemRootPosRecord;
        // Relies on RecycleObj removing the item from the active list, or this loop would not end.
        // Passing false recycles without spawning replacements.
        while (triggerPool.GetActiveInfos().Count > 0)
        {
            RecycleBarrier(triggerPool.GetActiveInfos()[0], false);
        }
    }
    //当前玩家行进的距离
    private float curPlayerDistance;
    //当前对手行进的距离
    private float curOpponentDistance;
    public Situation situation;
    public override void OnUpdate()
    {
        if (!GlobalManager.Instance.miniGameManager.isPlaying || GlobalManager.Instance.miniGameManager.isPauseGameGlobal)
        {
            return;
        }
        // rate is the player's share of the road, clamped to 0..1, and reaching 1 sends
        // EventTrigger. Once OnGameEnd clears the manager's isPlaying flag, later frames return at
        // the guard above.
        curPlayerDistance += Time.deltaTime * player.Speed;
        float rate = Mathf.Clamp01(curPlayerDistance / roadLength);
        if (rate == 1)
        {
            MessageCenter.SendMessage("OnGameEnd", GameEndType.EventTrigger);
        }
        Vector3 scale = startMePointer.position + (endMePonter.position - startMePointer.position) * rate;
        miniMapPointer_Me.position = scale;
        // The opponent moves at a constant 10 units per second. With the default roadLength of 720
        // it finishes after 72 seconds of unpaused play, which ends the race with TimeOut.
        curOpponentDistance += Time.deltaTime * 10;

        float enemyRate = Mathf.Clamp01(curOpponentDistance / roadLength);
        Vector3 scale2 = startOppoPointer.position + (endOppoPointer.position - startOppoPointer.position) * enemyRate;
        miniMapPointer_Opponent.position = scale2;

        Vector3 pos = opponentGameObject.position;
        // While both sides are short of the road end, this offset equals the distance gap. An
        // opponent at 100 and a player at 90 puts the opponent 10 units above the player. Clamping
        // freezes the gap once either side finishes.
        pos.y = player.transform.position.y + (enemyRate - rate) * roadLength;
        opponentGameObject.position = pos;

        if (enemyRate >= 1)
        {
            MessageCenter.SendMessage("OnGameEnd", GameEndType.TimeOut);
        }

        // A gap of more than 0.005 of the road, which is 3.6 units at length 720, counts as ahead
        // or behind, and anything closer counts as side by side. Each video plays at most once per
        // race, only on entering its state, only while no video is playing, and only 10 seconds or
        // more after the last one finished.
        float intervalRate = rate - enemyRate;
        if (intervalRate > 0.005f)
        {
            if (situation != Situation.Surpass && !isPlayedSurpassVideo && Time.time - lastPlayVideoTime > 10 && !isPlaying)
            {
                isPlayedSurpassVideo = true;
                PlayEventVideo("RaceGame/SurpassOpponent.mp4");
            }
            situation = Situation.Surpass;
        }
        else if (intervalRate < -0.005f)
        {
            if (situation != Situation.Backward && !isPlayedOvertakenVideo && Time.time - lastPlayVideoTime > 10 && !isPlaying)
            {
                isPlayedOvertakenVideo = true;
                PlayEventVideo("RaceGame/OvertakenByOpponent.mp4");
            }
            situation = Situation.Backward;
        }
        else
        {
            situation = Situation.Upsides;
        }
    }

    /// <summary>
    /// Places barriers 24 to 40 units apart until within 40 of the road end, so the last one stays
    /// below roadLength. Ids are random until one id has repeated three times, after which
    /// isRandomBarrier stays false and ids alternate for the rest of the road. For example, ids
    /// 1,1,1,1 give counts 0,1,2,3, so alternation starts and the next id is 0.
    /// </summary>
    void InitBarrierInfo()
    {
        barrierTypeCount = 0;
        lastBarrierId = -1;
        barrierInfos.Clear();
        isRandomBarrier = true;
        curCreateBarrierIdx = 0;
        curBarrierDistance = 0;
        while (curBarrierDistance < roadLength - 40)
        {
            float distance = curBarrierDistance + UnityEngine.Random.Range(24f, 40f);
            int Id = 0;
            if (isRandomBarrier)
                Id = SUIFW.UnityHelper.GetRandom(0, 1);
            else
                Id = lastBarrierId == 0 ? 1 : 0;
            if (Id == lastBarrierId)
            {
                barrierTypeCount++;
                if (barrierTypeCount >= 3)
                {
                    isRandomBarrier = false;
                }
            }
            else
            {
                barrierTypeCount = 0;
            }
            lastBarrierId = Id;
            ItemInfo info = new ItemInfo();
            info.Id = Id;
            info.Distance = distance;
            // Integer Random.Range excludes its maximum, so the lane is RacePostion value 0, 1 or
            // 2.
            info.RacePos = (RacePostion)UnityEngine.Random.Range(0, 3);
            barrierInfos.Add(info);
            curBarrierDistance = distance;
        }
    }

    /// <summary>
    /// Spawns the next barrier in layout order and does nothing once the list is used up. A new
    /// instance is created only when the pool has nothing to reuse.
    /// </summary>
    void CreateBarrier()
    {
        if (curCreateBarrierIdx >= barrierInfos.Count)
        {
            return;
        }
        ItemInfo info = barrierInfos[curCreateBarrierIdx++];
        RacingGameTrigger Item = triggerPool.Pop();
        if (Item == null)
        {
            Item = Instantiate(triggerItemPrefab, triggerItemRoot).GetComponent<RacingGameTrigger>();
            triggerPool.AddActiveObj(Item);
        }
        int v = 0;
        // Side lanes sit 220 local units either side of centre, and y converts road distance to
        // local units through roadCtrl.unitSpeed.
        switch (info.RacePos)
        {
            case RacePostion.Right:
                v = 220;
                break;
            case RacePostion.Left:
                v = -220;
                break;
            case RacePostion.Mid:
                v = 0;
                break;
        }
        Item.gameObject.SetActive(true);
        Item.transform.localPosition = new Vector3(v, info.Distance * roadCtrl.unitSpeed, 0);
        Item.Init(info.Id);
    }

    /// <summary>
    /// Fills each gap between consecutive barriers, keeping 4 units clear of both ends, with
    /// pickups spaced 4 to 8 apart. Barriers at 30 and 60 give a range of 34 to 56 and pickups near
    /// 40, 46 and 52. No pickups fall before the first barrier or after the last.
    /// </summary>
    void InitNitrogenInfo()
    {
        nitrogenInfos.Clear();
        curCreateNitrogenIdx = 0;
        curNitrogenDistance = 0;
        for (int i = 0; i < barrierInfos.Count - 1; i++)
        {
            float lastDis = barrierInfos[i].Distance + 4;
            float nextDis = barrierInfos[i + 1].Distance - 4;
            curNitrogenDistance = lastDis + UnityEngine.Random.Range(4f, 8f);
            while (curNitrogenDistance < nextDis)
            {
                ItemInfo info = new ItemInfo();
                info.Id = 2;
                info.Distance = curNitrogenDistance;
                info.RacePos = (RacePostion)UnityEngine.Random.Range(0, 3);
                nitrogenInfos.Add(info);
                curNitrogenDistance += UnityEngine.Random.Range(4f, 8f);
            }
        }
    }

    void CreateNitrogen()
    {
        if (curCreateNitrogenIdx >= nitrogenInfos.Count)
        {
            return;
        }
        ItemInfo info = nitrogenInfos[curCreateNitrogenIdx++];
        RacingGameTrigger Item = triggerPool.Pop();
        if (Item == null)
        {
            Item = Instantiate(triggerItemPrefab, triggerItemRoot).GetComponent<RacingGameTrigger>();
            triggerPool.AddActiveObj(Item);
        }
        Item.gameObject.SetActive(true);

        int v = 0;
        switch (info.RacePos)
        {
            case RacePostion.Right:
                v = 220;
                break;
            case RacePostion.Left:
                v = -220;
                break;
            case RacePostion.Mid:
                v = 0;
                break;
        }
        Item.transform.localPosition = new Vector3(v, info.Distance * roadCtrl.unitSpeed, 0);
        Item.Init(info.Id);
    }

    /// <summary>
    /// Picks numberOfDecorations random positions by rejection, keeping every pair at least
    /// minimumDistance apart. The loop only ends if that many positions fit in roadLength; the
    /// defaults of 10 × 5 fit within 720. The list is sorted afterwards so spawning in index order
    /// goes from nearest to farthest.
    /// </summary>
    void InitDecorationsInfo()
    {
        decorationInfos.Clear();
        usedPositions.Clear();
        curCreateDecorationIdx = 0;

        while (usedPositions.Count < numberOfDecorations)
        {
            float curPos = UnityEngine.Random.Range(0f, roadLength);
            bool isValidPosition = !usedPositions.Exists(pos => Mathf.Abs(pos - curPos) < minimumDistance);
            if (isValidPosition)
            {
                ItemInfo info = new ItemInfo();
                info.Id = 3;
                info.Distance = curPos;
                info.RacePos = (RacePostion)UnityEngine.Random.Range(0, 3);
                decorationInfos.Add(info);
                usedPositions.Add(curPos);
            }
        }

        // 按照数值大小进行排序
        decorationInfos.Sort((d1, d2) => d1.Distance.CompareTo(d2.Distance));
    }

    /// <summary>
    /// Spawns the next decoration in sorted order, using the same lane and distance mapping as
    /// barriers.
    /// </summary>
    void CreateDecoration()
    {
        if (curCreateDecorationIdx >= decorationInfos.Count)
        {
            return;
        }
        ItemInfo info = decorationInfos[curCreateDecorationIdx++];
        RacingGameTrigger Item = triggerPool.Pop();
        if (Item == null)
        {
            Item = Instantiate(triggerItemPrefab, triggerItemRoot).GetComponent<RacingGameTrigger>();
            triggerPool.AddActiveObj(Item);
        }
        Item.gameObject.SetActive(true);
        int v = 0;
        switch (info.RacePos)
        {
            case RacePostion.Right:
                v = 220;
                break;
            case RacePostion.Left:
                v = -220;
                break;
            case RacePostion.Mid:
                v = 0;
                break;
        }
        Item.transform.localPosition = new Vector3(v, info.Distance * roadCtrl.unitSpeed, 0);
        Item.Init(info.Id);
    }

    /// <summary>
    /// p[0] is the trigger and p[1] its miss flag. When the flag is set, the next item of the same
    /// kind is spawned, which keeps each kind's stream refilling as items are recycled.
    /// </summary>
    void RecycleBarrier(params object[] p)
    {
        RacingGameTrigger target = p[0] as RacingGameTrigger;
        bool hasMiss = (bool)p[1];
        triggerPool.RecycleObj(target);
        target.gameObject.SetActive(false);
        if (hasMiss)
        {
            // Ids 0 and 1 are both barrier kinds, so either one refills the barrier stream.
            if (target.id == 1 || target.id == 0)
                CreateBarrier();
            else if (target.id == 2)
                CreateNitrogen();
            else if (target.id == 3)
                CreateDecoration();
        }
    }


    /// <summary>
    /// isPlaying is set before the video starts so OnUpdate starts no other video over it. It is
    /// cleared only by the FinishedPlaying event.
    /// </summary>
    public void PlayEventVideo(string path)
    {
        isPlaying = true;
        videoPanel.gameObject.SetActive(true);
        MediaPlayerManager.Instance.PlayVideo(path, videoPanel, false);
    }

    private void OnMediaPlayerEvent(params object[] kv)
    {
        MediaPlayerEvent.EventType ty = (MediaPlayerEvent.EventType)kv[0];
        DisplayUGUI ui = (DisplayUGUI)kv[1];
        // Player events from other displays are ignored.
        if (ui != videoPanel)
            return;
        if (ty == MediaPlayerEvent.EventType.FinishedPlaying)
        {
            isPlaying = false;
            videoPanel.gameObject.SetActive(false);
            // Stamps the finish time, which starts the 10-second cooldown before the next event
            // video.
            lastPlayVideoTime = Time.time;

        }
    }

    private void OnClickBackButton()
    {
        SUIFW.UIManager.Instance.ShowUIForms("MiniGameBackConfirmPanel");
    }

    /// <summary>
    /// TimeOut, sent when the opponent finishes, scores 0. EventTrigger, sent when the player
    /// reaches the end, scores 1. Both open the result panel with the score and this panel's name.
    /// ClickExit only stops play and the music.
    /// </summary>
    private void OnGameEnd(params object[] obj)
    {
        GameEndType endType = (GameEndType)obj[0];
        GlobalManager.Instance.miniGameManager.isPlaying = false;
        AudioManager.Instance.StopBGM();
        if (endType.Equals(GameEndType.TimeOut))
        {
            score = 0;
            SUIFW.UIManager.Instance.ShowUIForms("MiniGameOverPanel", score, "RacingGamePanel");
        }
        else if (endType.Equals(GameEndType.EventTrigger))
        {
            score = 1;
            SUIFW.UIManager.Instance.ShowUIForms("MiniGameOverPanel", score, "RacingGamePanel");
        }
        else if (endType.Equals(GameEndType.ClickExit))
        {

        }
    }
}
