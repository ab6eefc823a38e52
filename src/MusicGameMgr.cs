/*
 * Runs a one-key rhythm mini game on a UI canvas. A "MiniGamePrepare" message resets state,
 * measures the spawn-to-judger distance and loads the timing, scoring and chart tables.
 * "MiniGameInit" then starts the music, so the prepare message must come first. Each frame, Update
 * advances a clock tied to the music, spawns the next chart note once its travel time is due,
 * ticks the FIFO queue of live notes and sends Space presses to the front note. Notes report back
 * through JudgeTiming and HandleResult, which update score, combo and bar state, and EndGame
 * grades the total once the clock passes the song length plus musicEndOffset.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class MusicGameMgr : MonoBehaviour
{
    [SerializeField] private MusicGamePanel musicGamePanel;
    
    [Header("是否高难度")]
    [SerializeField] private bool isEasyMode;
    
	/// <summary>
	/// Points for each judgement. They are hidden from the Inspector because ReadCheckCfg fills
	/// them from config IDs 1–4 on each prepare.
	/// </summary>
	[HideInInspector] public int perfectScore;
	[HideInInspector] public int greatScore;
	[HideInInspector] public int goodScore;
	[HideInInspector] public int badScore;
	
    [Header("音效播放器")]
    [SerializeField] private MusicGameSoundEffectPlayer soundEffectPlayer;
    public MusicGameSoundEffectPlayer SoundEffectPlayer => soundEffectPlayer;
    [Header("音符父物体")]
    [SerializeField] private RectTransform noteParent;
    
    [Header("销毁位置")]
    [SerializeField] public RectTransform farAwayTarget;
    
	
	[Header("滚动条")] 
	[SerializeField] private MusicGameBar scrollBar;
	
    [Header("音符判定器")]
    public NoteJudger noteJudger;
    
    [Header("音符生成点")]
    [SerializeField] private Transform noteSpawnPoint;
    /// <summary>
    /// Index into noteDatas of the next chart entry to spawn. CheckAndSpawnNextNote advances it by
    /// one per spawn, and Reset sets it back to 0.
    /// </summary>
    private int nextNoteIndex;
    /// <summary>
    /// Set in OnMiniGameEnter and used by GetSpawnTime. It is measured in anchored UI units when
    /// both ends are RectTransforms and in world units otherwise, so noteSpeed in the chart must be
    /// in the same unit per second.
    /// </summary>
    private float distanceFromSpawnToJudger;
    
	[Header("音乐")] 
	[SerializeField] private AudioClip music;
	[Header("乐队人物")] 
	[SerializeField] private GameObject bandChara;
	[Header("视频播放UI")] 
	[SerializeField] public DisplayUGUI mediaPlayer;
	
	/// <summary>
	/// Default judge windows, in seconds of absolute timing error, which config IDs 5–8 replace.
	/// JudgeTiming uses perfect, great and good; only ShouldDequeue uses bad.
	/// </summary>
	[HideInInspector] public float perfectWindow = 0.1f;
	[HideInInspector] public float greatWindow = 0.2f;
	[HideInInspector] public float goodWindow = 0.3f;
	[HideInInspector] public float badWindow = 0.4f;
	private float judgerRadius = 0.5f;
	
	/// <summary>
	/// Combo count at which the scroll bar switches to its magnificent look. Config ID 12 replaces
	/// the default of 10.
	/// </summary>
	private int comboToMagnificentBar = 10;
	
	[Header("配置表起始ID(后续ID应连续)")]
	[SerializeField] private int configTableId = 1;
	
    [Header("音符飞回点")]
    [SerializeField] private RectTransform noteFlyBackPoint;
    
    [Header("音频播放器")]
    [SerializeField] private AudioSource musicSource;
    
    // 音符工厂
    private TapNoteFactory tapNoteFactory;
    private HoldNoteFactory holdNoteFactory;
    private ComboNoteFactory comboNoteFactory;
    /// <summary>
    /// Backing field of ComboHits. Writing it directly, as Reset does, skips the bar switching in
    /// the setter.
    /// </summary>
    private int comboHits = 0;

    /// <summary>
    /// Running score. sScore, aScore and bScore are the minimum totals for grades S, A and B in
    /// EndGame, replaced by config IDs 9–11, or by 13–15 in easy mode.
    /// </summary>
    private int point = 0;
    private int sScore = 10000;
    private int aScore = 3000;
    private int bScore = 1000;
    
    public int ComboHits
    {
        get => comboHits;
        // Switches the bar only when the value crosses the threshold in either direction. With the
        // default 10, going from 9 to 10 turns it magnificent and dropping to 0 turns it normal; a
        // value on the same side leaves it untouched.
        set
        {
            comboHits = value;
            if (scrollBar.isMagnificent == false && comboHits >= comboToMagnificentBar)
            {
                scrollBar.TurnToMagnificent();
            }
            else if(scrollBar.isMagnificent && comboHits < comboToMagnificentBar)
            {
                scrollBar.TurnToNormal();
            }
        }
    }

    private string videoPath = "MusicGame/MusicGame.mp4";
    
    /// <summary>
    /// Chooses which key edge HandleInput forwards: false sends presses to Hit, true sends releases
    /// to End. This class only reads it.
    /// </summary>
    public bool isHandlingNote = false;
    private List<MusicNoteData> noteDatas = new();
    /// <summary>
    /// Live notes in spawn order. Only the front note is judged by input and miss checks, so spawn
    /// order must match judge order.
    /// </summary>
    private Queue<MusicGameNote> spawnedNotes = new();

    /// <summary>
    /// Song clock in seconds. Update advances it only while the game runs, and before the song's
    /// length is reached only while musicSource plays.
    /// </summary>
    private float musicTimer;
    private float musicLength;
    
    public float MusicTime => musicTimer;

    [Header("音符生成时间偏移量(相对表中时间)")]
    [SerializeField] private float noteSpawnTimeOffset;
    [Header("音游结束与音乐时间偏差")]
    [SerializeField] private float musicEndOffset;
	
    private CanvasGroup _canvasGroup;

    private int judgetimes;
	
    private void Awake()
    {
        tapNoteFactory = new TapNoteFactory();
        holdNoteFactory = new HoldNoteFactory();
        comboNoteFactory = new ComboNoteFactory();
        _canvasGroup = GetComponentInParent<CanvasGroup>();
    }

    private void OnEnable()
    {
        MessageCenter.AddMsgListener("MiniGamePrepare",OnMiniGameEnter);
        MessageCenter.AddMsgListener("MiniGameInit", StartGame);
        MessageCenter.AddMsgListener("OnGameEnd", OnGameEnd);
    }

    private void OnDisable()
    {
        MessageCenter.RemoveMsgListener("MiniGamePrepare",OnMiniGameEnter);
        MessageCenter.RemoveMsgListener("MiniGameInit", StartGame);
        MessageCenter.RemoveMsgListener("OnGameEnd", OnGameEnd);
        tapNoteFactory.ClearPool();
        holdNoteFactory.ClearPool();
        comboNoteFactory.ClearPool();
    }

    /// <summary>
    /// Prepares a round. Reset first clears notes and audio, then the distance is measured so that
    /// GetSpawnTime has it before any note spawns. Setting isPlaying at the end lets Update resume
    /// the video and unpause the music on a later frame if the video is not already playing.
    /// </summary>
    private void OnMiniGameEnter(params object[] kv)
    {
        Reset();
        if (noteSpawnPoint is RectTransform noteSpawnPointRect && noteJudger.transform is RectTransform noteJudgerRect)
        {
            distanceFromSpawnToJudger = Vector2.Distance(noteSpawnPointRect.anchoredPosition, noteJudgerRect.anchoredPosition);
        }
        else
        {
            distanceFromSpawnToJudger = Vector3.Distance(noteSpawnPoint.position, noteJudger.transform.position);
        }

        bandChara.GetComponent<Animator>().speed = 0;
        
        // PreloadRes sets musicLength and primes audio and video; ReadGameInfos then refills
        // noteDatas and the config values.
        PreloadRes();
        ReadGameInfos();
        GlobalManager.Instance.miniGameManager.isPlaying = true;
    }
    
    private void OnGameEnd(params object[] kv)
    {
        GlobalManager.Instance.miniGameManager.isPlaying = false;
    }

    /// <summary>
    /// Returns the round to its start: clock, score, combo and spawn index go to zero, the clip is
    /// loaded and left paused, and queued notes go back to their pools.
    /// </summary>
    public void Reset()
    {
        musicTimer = 0f;
        point = 0;
        comboHits = 0;
        nextNoteIndex = 0;
        musicGamePanel.SetScoreText(0);
        musicGamePanel.SetComboText(0);
        
		// Stop, then Play followed at once by Pause, leaves the clip loaded and paused near its
		// start, ready for a later UnPause.
		musicSource.Stop();
        musicSource.clip = music;
        musicSource.Play();
        musicSource.Pause();
        
        // Notes still on screen go back to their pools before the queue is emptied.
        while (spawnedNotes.Count > 0)
        {
            MusicGameNote note1 = spawnedNotes.Dequeue();
            DestroyNote(note1);
        }
        spawnedNotes.Clear();
        
        bandChara.GetComponent<Animator>().speed = 0;
        // comboHits was set through its field above, which skipped the setter, so the bar is reset
        // here by hand.
        if (scrollBar.isMagnificent)
        {
            scrollBar.TurnToNormal();
        }
    }

    /// <summary>
    /// Pausing on the first decoded frame leaves the video showing that frame until it is played.
    /// </summary>
    private void OnMediaPlayerEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorCode)
    {
        if (et == MediaPlayerEvent.EventType.FirstFrameReady)
        {
            Debug.Log("First frame ready, pausing video.");
            mp.Pause();
        }
    }
    
    /// <summary>
    /// Runs the per-frame loop in a fixed order: sync the volume, follow the global play and pause
    /// state, advance the clock, spawn, tick notes, read input, then check for the end.
    /// </summary>
    private void Update()
    {
        musicSource.volume = AudioManager.Instance.bgmVolume;
        // When the game is stopped or globally paused, video, music and band animation are paused
        // together, once, because of the IsPlaying check, and no note logic runs.
        if (!GlobalManager.Instance.miniGameManager.isPlaying || GlobalManager.Instance.miniGameManager.isPauseGameGlobal)
        {
            if (MediaPlayerManager.Instance.MainMediaPlayer.Control.IsPlaying())
            {
                MediaPlayerManager.Instance.MainMediaPlayer.Control.Pause();
                musicSource.Pause();
                bandChara.GetComponent<Animator>().speed = 0f;
            }

            return;
        }
        else
        {
            // On resume the same three restart together, keyed off the video's play state rather
            // than the music's.
            if (MediaPlayerManager.Instance.MainMediaPlayer.Control.IsPlaying() == false)
            {
                MediaPlayerManager.Instance.MainMediaPlayer.Control.Play();
                musicSource.UnPause();
                bandChara.GetComponent<Animator>().speed = 1f;
            }
        }
        
        // The clock freezes whenever the music is not playing before the song has run its length,
        // which keeps note timing tied to audible playback; after the end it runs on to the offset.
        if(!musicSource.isPlaying && musicTimer < musicLength) return;
        

        musicTimer += Time.deltaTime;
        
        CheckAndSpawnNextNote();
        
        UpdateNotes();

        HandleInput();
        
        // With a 120 s clip and musicEndOffset 1, EndGame runs on the first frame the clock
        // reaches 121. It clears isPlaying, so the early return above keeps it from running again.
        if (musicTimer >= (musicLength + musicEndOffset))
        {
            EndGame();
        }
    }

    /// <summary>
    /// Ticks every live note, then checks only the front note for a miss. At most one note is ended
    /// per frame, and the queue itself is not changed here.
    /// </summary>
    private void UpdateNotes()
    {
        foreach (var note in spawnedNotes)
        {
            note.Tick();
        }
        
        if(spawnedNotes.Count == 0) return;
        var firstNote = spawnedNotes.Peek();
        if (ShouldDequeue(firstNote))
        {
            spawnedNotes.Peek().End();
        }
    }

    private void HandleInput()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            noteJudger.OnPress();
            if (isHandlingNote == false)
            {
                HandleKeyDown();
            }
        }else if (Input.GetKeyUp(KeyCode.Space))
        {
            noteJudger.OnRelease();
            if (isHandlingNote)
            {
                HandleKeyUp();
            }   
        }
    }
    
    /// <summary>
    /// With no live notes a press only logs; otherwise the front note handles its own hit.
    /// </summary>
    private void HandleKeyDown()
    {
        if (spawnedNotes.Count == 0)
        {
            Debug.Log("No note to hit");
            return;
        }
        
        spawnedNotes.Peek().Hit();
    }

    private void HandleKeyUp()
    {
        if (spawnedNotes.Count == 0)
        {
            Debug.Log("No note to hit");
            return;
        }
        
        spawnedNotes.Peek().End();
    }
    
    public enum JudgeResult
    {
        Perfect,
        Nice,
        Good,
        Bad,
        None
    }
    
    /// <summary>
    /// Grades the absolute gap between a note's check time and the clock against inclusive windows.
    /// With the defaults, checkTime 5.0 and clock 5.15 give 0.15, which is over 0.1 but within 0.2,
    /// so Nice. Any gap over goodWindow is Bad.
    /// </summary>
    public JudgeResult JudgeTiming(float noteCheckTime)
    {
        float timeDifference = Mathf.Abs(noteCheckTime - MusicTime);

        if (timeDifference <= perfectWindow)
        {
            return JudgeResult.Perfect;
        }
        else if (timeDifference <= greatWindow)
        {
            return JudgeResult.Nice;
        }
        else if (timeDifference <= goodWindow)
        {
            return JudgeResult.Good;
        }
        else
        {
            return JudgeResult.Bad;
        }
    }

    /// <summary>
    /// 处理判定结果
    /// </summary>
    /// <param name="result">判定结果</param>
    /// <param name="note">希望处理的note,可为空,为空时处理当前第一个</param>
    public void HandleResult(JudgeResult result, MusicGameNote note = null)
    {
        // With no note given, the front note is taken off the queue, which throws if the queue is
        // empty. A Bad note drops away; any other result flies it back.
        if (note == null)
        {
            note = spawnedNotes.Dequeue();
            if (result == JudgeResult.Bad)
            {
                SingleNoteFailure(note);
            }
            else
            {
                NoteFlyBack(note);
            }
        }
        else
        {
            // A given note stays in the queue. Only a combo note with inCombo set gets a fly-back
            // effect; other given notes change only score and combo.
            if (note.TypeOfNote == MusicGameNote.NoteType.Combo && ((ComboNote)note).inCombo)
            {
                NoteFlyBack(note);
            }
        }

        // Perfect and Nice extend the combo, while Good and Bad break it. None also extends it and
        // scores goodScore. ComboHits is set before the text so the bar switches on the same
        // value.
        switch (result)
        {
            case JudgeResult.Perfect:
                var nextCombo = ComboHits + 1;
                ComboHits = nextCombo;
                SetCombo(nextCombo);
                AddPoint(perfectScore);
                break;
            case JudgeResult.Nice:
                nextCombo = ComboHits + 1;
                ComboHits = nextCombo;
                SetCombo(nextCombo);
                AddPoint(greatScore);
                break;
            case JudgeResult.Good:
                SetCombo(0);
                ComboHits = 0;
                AddPoint(goodScore);
                break;
            case JudgeResult.Bad:
                SetCombo(0);
                ComboHits = 0;
                AddPoint(badScore);
                break;
            default:
                nextCombo = ComboHits + 1;
                ComboHits = nextCombo;
                SetCombo(nextCombo);
                AddPoint(goodScore);
                break;
        }
        // A None result shows no judgement sprite.
        SetComboSprite(result);
    }
    
    public void SetCombo(int combo)
    {
        musicGamePanel.SetComboText(combo);
    }

    /// <summary>
    /// The parameter shadows the field, so this.point is the running total.
    /// </summary>
    public void AddPoint(int point)
    {
        this.point += point;
        musicGamePanel.SetScoreText(this.point);
    }
    
    private void SetComboSprite(JudgeResult result)
    {
        if(result == JudgeResult.None) return;
        musicGamePanel.SetComboSprite(result);
    }
    
    /// <summary>
    /// Reads the song length that bounds the clock and primes the source with Play then Pause
    /// before preparing the video.
    /// </summary>
    public void PreloadRes()
    {
        musicTimer = 0f;
        musicLength = music.length;
        
        musicSource.clip = music;
        
        musicSource.Play();
        musicSource.Pause();
        
        PreloadVideo();
    }

    /// <summary>
    /// Unpauses the primed source when a display is assigned, makes the canvas group interactive,
    /// starts the band animation and then calls Play on the clip.
    /// </summary>
    public void StartGame(params object[] kv)
    {
        if (mediaPlayer != null)
        {
            musicSource.UnPause();
        }
        GlobalManager.Instance.miniGameManager.isPlaying = true;
        _canvasGroup.interactable = true;
        
        bandChara.GetComponent<Animator>().speed = 1f;
        
        musicSource.clip = music;
        musicSource.Play();
    }
    
    /// <summary>
    /// Stops play and maps the total to a grade by descending thresholds. With the defaults, 2500
    /// points is under 3000 but at least 1000, so B. The grade picks both the result sound and the
    /// finish panel.
    /// </summary>
    public void EndGame()
    {
        GlobalManager.Instance.miniGameManager.isPlaying = false;
        musicSource.Stop();
        bandChara.GetComponent<Animator>().speed = 0f;

        MusicGamePanel.PerformanceLevel level;
        if (point >= sScore)
        {
            level = MusicGamePanel.PerformanceLevel.S;
        }else if (point >= aScore)
        {
            level = MusicGamePanel.PerformanceLevel.A;
        }else if (point >= bScore)
        {
            level = MusicGamePanel.PerformanceLevel.B;
        }
        else
        {
            level = MusicGamePanel.PerformanceLevel.C;
        }
        soundEffectPlayer.PlayResultSound(level);
        musicGamePanel.OpenFinishPanel(point, 0, level);
    }
    
    /// <summary>
    /// Restarts only the clock and the clip; score, combo, spawn index and live notes stay as they
    /// are.
    /// </summary>
    public void RestartGame()
    {
        musicTimer = 0f;
        musicSource.Stop();
        
        musicSource.Play();
    }

    /// <summary>
    /// A note counts as missed once the clock is more than badWindow past its end time. For
    /// example, endTime 8.0 with badWindow 0.4 is missed from 8.4 s on.
    /// </summary>
    private bool ShouldDequeue(MusicGameNote note)
    {
        if (MusicTime > (note.endTime + badWindow))
        {
            Debug.Log(note.name + "Missed");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Works back from the check time so the note reaches the judger on it. A distance of 600 at
    /// speed 300 takes 2 s, so checkTime 10 gives a spawn time of 8. A speed of 0 makes the spawn
    /// time negative infinity, so the note spawns at once.
    /// </summary>
    public float GetSpawnTime(MusicNoteData noteData)
    {
        float distance = distanceFromSpawnToJudger;
        float speed = noteData.noteSpeed;
        float timeToReachJudger = distance / speed;
        float spawnTime = noteData.checkTime - timeToReachJudger;
        return spawnTime;
    }

    /// <summary>
    /// Only the next index is checked and at most one note spawns per frame, so noteDatas must be
    /// ordered by spawn time; a later entry that is due earlier waits behind it.
    /// noteSpawnTimeOffset shifts every spawn by the same amount.
    /// </summary>
    private void CheckAndSpawnNextNote()
    {
        if (nextNoteIndex < noteDatas.Count)
        {
            MusicNoteData nextNote = noteDatas[nextNoteIndex];
            float spawnTime = GetSpawnTime(nextNote);

            if (MusicTime >= (spawnTime + noteSpawnTimeOffset))
            {
                nextNoteIndex++;
                SpawnNote(nextNote);
            }
        }
    }

    /// <summary>
    /// Loads the video through the media manager and pauses it at once, so it is ready when Update
    /// resumes play.
    /// </summary>
    private void PreloadVideo()
    {
        Debug.Log("preload video");
        
        MediaPlayerManager.Instance.PlayVideo(videoPath, mediaPlayer, false, 0,
            MediaPlayerShowType.Fixed, TransitionType.None, 0.01f);
        
        StopVideo();
    }

    private void PlayVideo()
    {
        Debug.Log("Video Play once");
        MediaPlayerManager.Instance.StartVideo();
    }

    private void StopVideo()
    {
        Debug.Log("Video Stop once");
        MediaPlayerManager.Instance.PauseVideo();
    }
    
    /// <summary>
    /// Takes an instance from the pool of the matching type, gives it the chart data and this
    /// manager, places it at the spawn point and queues it last.
    /// </summary>
    private void SpawnNote(MusicNoteData noteData)
    {
        MusicGameNote newNote = null;
        switch (noteData.noteType)
        {
                case MusicGameNote.NoteType.Tap:
                newNote = tapNoteFactory.CreateNote<TapNote>(noteParent);
                break;
                case MusicGameNote.NoteType.Hold:
                newNote = holdNoteFactory.CreateNote<HoldNote>(noteParent);
                break;
                case MusicGameNote.NoteType.Combo:
                newNote = comboNoteFactory.CreateNote<ComboNote>(noteParent);
                break;
                default:
                throw new ArgumentOutOfRangeException();
        }
        newNote.InitializeNote(noteData, this);
        
        newNote.transform.position = noteSpawnPoint.position;
        spawnedNotes.Enqueue(newNote);
    }
    [Header("连击音符红色图片")]
    [SerializeField] private Sprite redComboSprite;
    [Header("普通音符黄色图片")]
    [SerializeField] private Sprite yellowTapSprite;
    /// <summary>
    /// Builds an effect-only tap note at the judger from the shared tap pool, with the red sprite,
    /// scaling it from 0 to 1 over 0.3 s. It is never queued, so input and miss checks ignore it.
    /// </summary>
    private TapNote SpawnTempNote()
    {
        TapNote newNote = tapNoteFactory.CreateNote<TapNote>(noteParent) as TapNote;
        newNote.isForEffect = true;
        newNote.transform.position = noteJudger.transform.position;
        newNote.GetComponent<Image>().sprite = redComboSprite;
        newNote.transform.localScale = Vector3.zero;
        newNote.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        return newNote;
    }

    /// <summary>
    /// Timing and scoring values load first; then the chart for the selected mode replaces
    /// noteDatas.
    /// </summary>
    public void ReadGameInfos()
    {
        ReadCheckCfg();
        if (isEasyMode)
        {
            ReadEasyGameInfos();
        }
        else
        {
            ReadHardGameInfos();
        }
        Debug.Log("notenums: " + noteDatas.Count);
    }

    /// <summary>
    /// Walks consecutive IDs from configTableId until a lookup returns null, so a gap in the IDs
    /// ends the chart there. A Type outside the three note kinds is cast without a check and throws
    /// later in SpawnNote.
    /// </summary>
    public void ReadEasyGameInfos()
    {
        MusicGame_EasyCfgMgr mgr = MusicGame_EasyCfgMgr.Instance;
        MusicGame_EasyCfg data = mgr.GetDataByID(configTableId);
        noteDatas.Clear();
        if (data != null)
        {
            while (data != null)
            {
                MusicNoteData noteData = new MusicNoteData
                {
                    checkTime = data.Time,
                    noteType = (MusicGameNote.NoteType)data.Type,
                    noteSpeed = data.Speed,
                    endTime = data.EndTime
                };
                noteDatas.Add(noteData);
                data = mgr.GetDataByID(data.ID + 1);
            }
        }
        else
        {
            Debug.LogError("No music game configuration found for ID: " + configTableId);
        }
    }
    
    /// <summary>
    /// Same walk as ReadEasyGameInfos, over the other chart table.
    /// </summary>
    public void ReadHardGameInfos()
    {
        MusicGameCfgMgr mgr = MusicGameCfgMgr.Instance;
        MusicGameCfg data = mgr.GetDataByID(configTableId);
        noteDatas.Clear();
        if (data != null)
        {
            while (data != null)
            {
                MusicNoteData noteData = new MusicNoteData
                {
                    checkTime = data.Time,
                    noteType = (MusicGameNote.NoteType)data.Type,
                    noteSpeed = data.Speed,
                    endTime = data.EndTime
                };
                noteDatas.Add(noteData);
                data = mgr.GetDataByID(data.ID + 1);
            }
        }
        else
        {
            Debug.LogError("No music game configuration found for ID: " + configTableId);
        }
    }

    /// <summary>
    /// Walks consecutive rows from configTableId, switching on each row's own ID, so only IDs 1–16
    /// set a value. Rows run in ascending order, so in easy mode IDs 13–15 overwrite the thresholds
    /// from 9–11. Integer fields truncate; for example, 99.9 becomes 99.
    /// </summary>
    public void ReadCheckCfg()
    {
        MusicGameCheckDatasCfgMgr mgr = MusicGameCheckDatasCfgMgr.Instance;
        MusicGameCheckDatasCfg data = mgr.GetDataByID(configTableId);
        if(data != null)
        {
            while (data != null)
            {
                float value = data.Value;
                switch (data.ID)
                {
                    case 1:
                        perfectScore = (int)value;
                        break;
                    case 2: 
                        greatScore = (int)value;
                        break;
                    case 3:
                        goodScore = (int)value;
                        break;
                    case 4:
                        badScore = (int)value;
                        break;
                    case 5:
                        perfectWindow = value;
                        break;
                    case 6:
                        greatWindow = value;
                        break;
                    case 7:
                        goodWindow = value;
                        break;
                    case 8:
                        badWindow = value;
                        break;
                    case 9:
                        sScore = (int)value;
                        break;
                    case 10:
                        aScore = (int)value;
                        break;
                    case 11:
                        bScore = (int)value;
                        break;
                    case 12:
                        comboToMagnificentBar = (int)value;
                        break;
                    case 13:
                        if (isEasyMode)
                        {
                            sScore = (int)value;
                        }
                        break;
                    case 14: 
                        if (isEasyMode)
                        {
                            aScore = (int)value;
                        }
                        break;
                    case 15:
                        if (isEasyMode)
                        {
                            bScore = (int)value;
                        }
                        break;
                    case 16:
                        noteSpawnTimeOffset = value;
                        break;
                    default:
                        break;
                }
                data = mgr.GetDataByID(data.ID + 1);
            }
        }
        else
        {
            Debug.LogError("No music game configuration found for ID: " + configTableId);
        }
    }

    /// <summary>
    /// Plays a miss animation on the note's anchored position: up 50 over 0.2 s, then down to 300
    /// below its start over 0.5 s. When it finishes, the note returns to its pool.
    /// </summary>
    public void SingleNoteFailure(MusicGameNote note)
    {
        if (note == null)
        {
            Debug.LogError("NoteFailure: note is null");
            return;
        }

        RectTransform noteRectTransform = note.GetComponent<RectTransform>();
        Sequence sequence = DOTween.Sequence();

        Vector2 startPos = noteRectTransform.anchoredPosition;
        Vector2 upPos = startPos + new Vector2(0, 50f); // 向上移动50
        Vector2 downPos = startPos + new Vector2(0, -300f); // 向下移动300

        sequence.Append(noteRectTransform.DOAnchorPos(upPos, 0.2f).SetEase(Ease.OutQuad));
        sequence.Append(noteRectTransform.DOAnchorPos(downPos, 0.5f).SetEase(Ease.InQuad));
        sequence.OnComplete(() => { DestroyNote(note); });
    }

    /// <summary>
    /// Tap and hold notes fly back themselves. A combo note stays where it is, and a temporary tap
    /// note is spawned at the judger to fly back in its place.
    /// </summary>
    public void NoteFlyBack(MusicGameNote note)
    {
        switch (note.TypeOfNote)
        {
            case MusicGameNote.NoteType.Tap:
                SingleTapNoteFlayBack(note);
                break;
            case MusicGameNote.NoteType.Hold:
                SingleTapNoteFlayBack(note);
                break;
            case MusicGameNote.NoteType.Combo:
                SpawnATapNoteAndFlyItBack(note);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Moves the note to the fly-back point in world space over 0.5 s and pools it on arrival.
    /// </summary>
    private void SingleTapNoteFlayBack(MusicGameNote note, bool isTempNoteOfCombo = false)
    {
        if (note == null || noteFlyBackPoint == null)
        {
            Debug.LogError("NoteFlyBack: note or noteFlyBackPoint is null");
            return;
        }
        
        note.transform.DOMove(noteFlyBackPoint.position, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            // The effect note was given the red sprite and the effect flag, so both are reset before
            // pooling, since tap pools are shared with normal tap notes.
            if (isTempNoteOfCombo) note.GetComponent<Image>().sprite = yellowTapSprite;
            if (isTempNoteOfCombo) ((TapNote)note).isForEffect = false;
            DestroyNote(note);
        });
    }
    
    private void SpawnATapNoteAndFlyItBack(MusicGameNote note)
    {
        if (note == null || noteFlyBackPoint == null)
        {
            Debug.LogError("NoteFlyBack: note or noteFlyBackPoint is null");
            return;
        }
        
        var tempNote =  SpawnTempNote();
        SingleTapNoteFlayBack(tempNote, true);
    }

    /// <summary>
    /// Chooses the pool by note type, so each note must go back to the factory that made it;
    /// temporary effect notes are taps and return to the tap pool.
    /// </summary>
    private void DestroyNote(MusicGameNote note)
    {
        INoteFactory noteFactory;
        switch (note.TypeOfNote)
        {
            case MusicGameNote.NoteType.Tap:
                noteFactory = tapNoteFactory;
                break;
            case MusicGameNote.NoteType.Hold:
                noteFactory = holdNoteFactory;
                break;
            case MusicGameNote.NoteType.Combo:
                noteFactory = comboNoteFactory;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        noteFactory.RecycleNote(note);
    }

    /// <summary>
    /// Plays the named state on the band character's Animator; the name must match a state in its
    /// controller.
    /// </summary>
    private void BandCharaGuitar()
    {
        bandChara.GetComponent<Animator>().Play("吉他手动画");
    }
    private void BandCharaDrum()
    {
        bandChara.GetComponent<Animator>().Play("鼓手动画");
    }
}
