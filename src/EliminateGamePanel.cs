/*
 * Runs a match-three board on a UI panel. OnMiniGamePrepare lays out a gridSizeX × gridSizeY array
 * of pooled tiles. Each OnUpdate with no lock set reads a click or drag, swaps two adjacent tiles,
 * then clears matched triples, drops tiles into gaps and refills empty cells from above. The flags
 * isPlayingEffect, isBooming and isSwapping together form a lock: tweens and CTimeTickMgr tickers
 * set them and release them when their animation time has passed. Destroyed tiles that carry an
 * item id fire a bomb, a row clear or a column clear, which lead back into DestroyTile. Timings
 * and scoring stay off until the first selection, and a timer message ends the game once the lock
 * is free.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// The drag handlers let one drag across two tiles swap them. The two-click path runs in OnUpdate.
/// </summary>
public class EliminateGamePanel : SUIFW.BaseUIForms, IBeginDragHandler, IDragHandler
{
    #region UI引用
    public DisplayUGUI ugui;
    public Button backBtn;
    /// <summary>
    /// Hidden during preparation and started by InitGame with gameTotalTime.
    /// </summary>
    public GameCountDown countDown;
    public TMPro.TMP_Text scoreText;
    /// <summary>
    /// 是否强制播放背景视频
    /// </summary>
    public bool isForcePlayVideo;
    #endregion

    #region 参数
    /// <summary>
    /// 游戏时间
    /// </summary>
    public float gameTotalTime = 60f;
    /// <summary>
    /// 颜色队列
    /// </summary>
    public List<string> colors = new List<string>();
    /// <summary>
    /// 颜色配比
    /// </summary>
    public string[] colorPrevie = new[] {"red","yellow","blue","green","purple","colorful"};
    /// <summary>
    /// 全彩数量倍数
    /// </summary>
    public int colorfulMultipleRatio = 10;
    /// <summary>
    /// 特殊道具倍数
    /// </summary>
    public int itemCountRatio = 5;
    /// <summary>
    /// 道具池
    /// </summary>
    public List<int> itemPool = new List<int>();
    /// <summary>
    /// 是否是第一次进行游戏
    /// </summary>
    private bool isFirstStart = true;
    /// <summary>
    /// Awake puts item ids 0 to itemTypeCount-1 into itemPool, id 0 itemCountRatio times and each
    /// other id once. With the defaults 4 and 5 the pool is 0,0,0,0,0,1,2,3, so a new tile gets id
    /// 0 with chance 5/8 and id 1, 2 or 3 with 1/8 each.
    /// </summary>
    private int itemTypeCount = 4;
    /// <summary>
    /// 是否检查距离
    /// </summary>
    private bool isCheckDistance = true;
    #endregion

    #region 私有字段
    /// <summary>
    /// 格子对象池
    /// </summary>
    private ILSimplePoolMgr<GridTileItem> pools = new ILSimplePoolMgr<GridTileItem>();
    /// <summary>
    /// 待消除的格子
    /// </summary>
    private List<GridTileItem> waitDestroyList = new List<GridTileItem>();
    /// <summary>
    /// 当前选中的方块
    /// </summary>
    private GridTileItem selectedGrid;

    /// <summary>
    /// 当前选中的方块
    /// </summary>
    public GridTileItem SelectedGrid
    {
        get { return selectedGrid; }
        // Moves the highlight from the old tile to the new one. Assigning null only clears the
        // highlight.
        set
        {
            var old = selectedGrid;
            selectedGrid = value;
            // While isFirstStart holds, every animation time is zero and matches neither score nor
            // fire items, so the seeded board resolves without animation. The first real selection
            // switches on the configured times from the *Record fields.
            if (isFirstStart)
            {
                isFirstStart = false;
                destroyTime = destroyTimeRecord;
                swapTime = swapTimeRecord;
                clearAniTime = clearAniTimeRecord;
                boomAniTime = boomAniTimeRecord;
                falldownTime = falldownTimeRecord;
            }

            if (old != null)
            {
                old.SetSelected(false);
                isCheckDistance = true;
            }
            if (selectedGrid != null)
            {
                selectedGrid.SetSelected(true);
                AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip("AudioClip/UI/Sound_UI_Gags_Click.ogg"));
            }
        }
    }
    #endregion

    /// <summary>
    /// 格子中心坐标
    /// </summary>
    private float centerX, centerY;
    /// <summary>
    /// 是否播放特效（控制锁住操作）
    /// </summary>
    private bool isPlayingEffect;
    /// <summary>
    /// 是否正在交换
    /// </summary>
    private bool isSwapping;
    /// <summary>
    /// 是否正在爆炸中
    /// </summary>
    private bool isBooming;

    #region 游戏配置
    /// <summary>
    /// gridStartTrans marks cell (0,0). Cell (x,y) lies x tile sizes to the right of it and y tile
    /// sizes above it, as GetGridPos computes.
    /// </summary>
    [Header("游戏配置")]
    public Transform gridStartTrans;
    public int gridSizeX;
    public int gridSizeY;
    public GameObject tilePrefab;
    public float startTileScale;
    /// <summary>
    /// OnMiniGamePrepare recomputes this as startTileScale times the canvas scale, so the layout
    /// follows the current canvas. For example, 100 × 0.5 gives 50-unit steps.
    /// </summary>
    private float tileSize;

    /// <summary>
    /// 所有格子集合
    /// </summary>
    private GridTileItem[,] grid;
    /// <summary>
    /// 分数
    /// </summary>
    private int score;

    /// <summary>
    /// 两个方块交换的时间
    /// </summary>
    [Header("两个方块交换的时间")] 
    public float swapTimeRecord;
    /// <summary>
    /// World z of the tile created last. CheckNewGenerateGrid reuses it as the target z for refill
    /// tiles.
    /// </summary>
    private float gridZAxis;
    /// <summary>
    /// Working copy of swapTimeRecord, which is zero during the start phase.
    /// </summary>
    private float swapTime;
    /// <summary>
    /// 方块消除动画时间
    /// </summary>
    [Header("方块消除动画时间")] 
    public float destroyTimeRecord;
    /// <summary>
    /// 横竖消除动画时间
    /// </summary>
    [Header("横竖消除动画时间")] 
    public float clearAniTimeRecord;
    /// <summary>
    /// 炸弹爆炸动画时间
    /// </summary>
    [Header("炸弹爆炸动画时间")] 
    public float boomAniTimeRecord;
    /// <summary>
    /// 方块下落时间
    /// </summary>
    [Header("方块下落时间")] 
    public float falldownTimeRecord;
    
    /// <summary>
    /// Working copies of the *Record times. OnMiniGamePrepare zeroes them and the first
    /// SelectedGrid assignment restores them. DestroyTile and DestroyWaitListTiles test destroyTime
    /// against zero to skip effects and sounds while the board is being seeded.
    /// </summary>
    private float destroyTime;
    private float clearAniTime;
    private float boomAniTime;
    private float falldownTime;
    #endregion

    #region 拖拽
    /// <summary>
    /// 当前点击的方块
    /// </summary>
    private GridTileItem curClickGrid;
    /// <summary>
    /// OnBeginDrag sets this and a swap made by dragging clears it, so one drag gesture swaps at
    /// most once.
    /// </summary>
    private bool canDrag = false;
    #endregion
    
    /// <summary>
    /// Builds the weighted colour list. Each plain colour is added colorfulMultipleRatio times and
    /// colorful once, so with the defaults colors has 5×10+1 = 51 entries and a new tile is
    /// colorful with chance 1/51.
    /// </summary>
    private void Awake()
    {
        CurrentUIType.UIForms_Type = SUIFW.UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = SUIFW.UIFormsLucencyType.Penetrate;
        CurrentUIType.UIForms_ShowMode = SUIFW.UIFormsShowMode.ReverseChange;
        backBtn.onClick.AddListener(OnClickBackBtn);
        
        colors.Clear();
        for (var i = 0; i < colorPrevie.Length; i++)
        {
            if (colorPrevie[i].Equals("colorful"))
            {
                colors.Add("colorful");
            }
            else
            {
                for (var j = 0; j < colorfulMultipleRatio; j++)
                {
                    colors.Add(colorPrevie[i]);
                }
            }
        }

        for (var i = 0; i < itemTypeCount; i++)
        {
            if (i == 0)
            {
                for (int j = 0; j < itemCountRatio; j++)
                {
                    itemPool.Add(i);
                }
            }
            else
            {
                itemPool.Add(i);
            }
        }
    }
    
    #region 游戏初始化
    public void OnEnable()
    {
        // Listeners are added here and removed in OnDisable with the same handlers, so these
        // messages reach the panel only while it is enabled.
        MessageCenter.AddMsgListener("MiniGamePrepare", OnMiniGamePrepare);
        MessageCenter.AddMsgListener("MiniGameInit", InitGame);
        MessageCenter.AddMsgListener("OnGameEnd", OnGameEnd);
        MessageCenter.AddMsgListener("OnEliminateTimeEnd", OnEliminateTimeEnd);
    }
    
    public void OnDisable()
    {
        MessageCenter.RemoveMsgListener("MiniGamePrepare", OnMiniGamePrepare);
        MessageCenter.RemoveMsgListener("MiniGameInit", InitGame);
        MessageCenter.RemoveMsgListener("OnGameEnd", OnGameEnd);
        MessageCenter.RemoveMsgListener("OnEliminateTimeEnd", OnEliminateTimeEnd);
    }

    /// <summary>
    /// 显示时
    /// </summary>
    /// <param name="list"></param>
    public override void Display(params object[] list)
    {
        base.Display(list);
        // Prepares the board directly here, as well as when the MiniGamePrepare message arrives.
        OnMiniGamePrepare();
        MediaPlayerManager.Instance.PlayVideo("EliminateGame/Bg.mp4", ugui);
    }

    /// <summary>
    /// 准备游戏
    /// </summary>
    private void OnMiniGamePrepare(params object[] kv)
    {
        // isPlaying stays true for about 0.1 s. In that window OnUpdate's match, fall and refill
        // passes run with zero durations on the freshly seeded board. After that,
        // DelaySetPlayingFalse freezes the board until InitGame turns it back on.
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = true;
        SUIFW.UIManager.Instance.ShowUIForms("TimeCountdownPanel", 3);
        tileSize = startTileScale * DataManager.Instance.canvasScale;
        // centerX is the horizontal midpoint used to anchor row-clear effects. With 8 columns it
        // is 4 tiles minus half a tile, that is 3.5 tile sizes from gridStartTrans, halfway
        // between columns 0 and 7. centerY does the same for column clears.
        centerX = GetGridPosX(gridSizeX / 2) - tileSize / 2;
        centerY = GetGridPosY(gridSizeY / 2) - tileSize / 2;
        isForcePlayVideo = false;
        
        isFirstStart = true;
        swapTime = 0;
        destroyTime = 0;
        clearAniTime = 0;
        boomAniTime = 0;
        falldownTime = 0;
        // ClearAllGrid clears through the old array, so it must run before grid is replaced.
        // isFirstStart was set just above, so these destructions fire no items. Each ClearLine
        // call adds 800 points, which is why score is reset afterwards.
        ClearAllGrid();
        grid = new GridTileItem[gridSizeX, gridSizeY];
        GenerateGrid();
        score = 0;
        scoreText.gameObject.SetActive(false);
        countDown.gameObject.SetActive(false);
        StartCoroutine(DelaySetPlayingFalse());
    }

    /// <summary>
    /// Ends the short seeding window opened at the top of OnMiniGamePrepare.
    /// </summary>
    private IEnumerator DelaySetPlayingFalse()
    {
        yield return new WaitForSeconds(0.1f);
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = false;
    }

    /// <summary>
    /// 初始化游戏
    /// </summary>
    public void InitGame(params object[] kv)
    {
        scoreText.gameObject.SetActive(true);
        countDown.gameObject.SetActive(true);
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = true;
        // The countdown callback only broadcasts OnEliminateTimeEnd. This panel's own listener
        // then waits for the board to go idle before ending the game.
        countDown.Init(gameTotalTime, pArg => MessageCenter.SendMessage("OnEliminateTimeEnd"));
        AudioManager.Instance.PlayBGM(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format(GameConst.MiniGameAudio_ResPath, "Eliminate", "Sound_Game_BGM_Match3")));

    }
    #endregion

    /// <summary>
    /// 返回按钮
    /// </summary>
    private void OnClickBackBtn()
    {
        SUIFW.UIManager.Instance.ShowUIForms("MiniGameBackConfirmPanel");
    }
    
    #region 每帧更新游戏
    /// <summary>
    /// 游戏逻辑
    /// </summary>
    public override void OnUpdate()
    {
        // Unless the flag is forced, MiniGamePlayCheck manages the background video. After game
        // over the video is restarted whenever it stops.
        if (!isForcePlayVideo)
        {
            MediaPlayerManager.Instance.MiniGamePlayCheck();
        }
        else if (!MediaPlayerManager.Instance.MainMediaPlayer.Control.IsPlaying())
        {
            MediaPlayerManager.Instance.MainMediaPlayer.Control.Play();
        }
        // Input and all board passes stop while any lock is set, the mini game is not playing, or
        // the game is paused globally.
        if (!IsCanOperate() || !MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying || MonoSingleton<GlobalManager>.Instance.miniGameManager.isPauseGameGlobal) return;
        // A click is read from raw mouse state and matched to a UI element tagged Grid under the
        // pointer.
        if (!isSwapping && Input.GetMouseButtonDown(0))
        {
            GameObject mCurSelectedBtn = null;
            MethodTools.CompareNameWithPointerOverUI("Grid", out mCurSelectedBtn, UICompareType.Tag, null);
            if (mCurSelectedBtn != null)
            {
                curClickGrid = mCurSelectedBtn.GetComponent<GridTileItem>();
                if (SelectedGrid == null)
                {
                    SelectedGrid = curClickGrid;
                }
                else
                {
                    // The distance is exactly 1 only for horizontal or vertical neighbours. A
                    // diagonal tile gives about 1.41 and clicking the selected tile again gives 0,
                    // so both cases deselect instead of swapping.
                    if (isCheckDistance && Vector2Int.Distance(SelectedGrid.Axis, curClickGrid.Axis) != 1)
                    {
                        SelectedGrid = null;
                        return;
                    }
                    ExchangeGrid();
                }
            }
        }

        // ExchangeGrid may have just set isSwapping. This second check keeps the match scan off
        // tiles that are in mid-swap.
        if (!IsCanOperate())
        {
            return;
        }

        // Order matters. Matches leave empty cells, and CheckFalldown moves tiles into them in the
        // array straight away, so CheckNewGenerateGrid only finds the cells left empty at the tops
        // of columns.
        CheckMatches();
        CheckFalldown();
        CheckNewGenerateGrid();
    }

    private bool IsCanOperate()
    {
        return !isPlayingEffect && !isBooming && !isSwapping;
    }
    #endregion

    #region 拖拽方法

    public void OnBeginDrag(PointerEventData eventData)
    {
        canDrag = true;
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        // A drag swaps only when a tile was already selected by a click and the pointer moves onto
        // a different tile.
        if (!canDrag || !IsCanOperate())
        {
            return;
        }
        GameObject mCurSelectedBtn = null;
        MethodTools.CompareNameWithPointerOverUI("Grid", out mCurSelectedBtn, UICompareType.Tag, null);
        if (mCurSelectedBtn == null)
        {
            return;
        }
        var item = mCurSelectedBtn.GetComponent<GridTileItem>();
        if (item != null && SelectedGrid != null && item != SelectedGrid)
        {
            curClickGrid = item;
            if (isCheckDistance && Vector2Int.Distance(SelectedGrid.Axis, curClickGrid.Axis) != 1)
            {
                SelectedGrid = null;
                return;
            }

            ExchangeGrid();
            canDrag = false;
        }
    }
    #endregion

    #region 方块交换
    /// <summary>
    /// Swaps SelectedGrid and curClickGrid both in the array and in their Axis values, tweens each
    /// tile to the other's position, and holds isSwapping for swapTime.
    /// </summary>
    private void ExchangeGrid(bool isCheck = true)
    {
        // The array slots are written from the old Axis values before those values are swapped
        // below. Reversing that order would write both tiles into the same slot.
        grid[SelectedGrid.Axis.x, SelectedGrid.Axis.y] = curClickGrid;
        grid[curClickGrid.Axis.x, curClickGrid.Axis.y] = SelectedGrid;
        var axis = curClickGrid.Axis;
        curClickGrid.Axis = SelectedGrid.Axis;
        SelectedGrid.Axis = axis;
        var curPos = curClickGrid.transform.position;
        isSwapping = true;
        curClickGrid.transform.DOMove(SelectedGrid.transform.position, swapTime);
        SelectedGrid.transform.DOMove(curPos, swapTime);
        // isCheck false is the swap-back after a move that made no match. It just undoes the move
        // and releases the lock once the tiles are back, without checking again.
        if (!isCheck)
        {
            SelectedGrid = null;
            CTimeTickMgr.Inst.PushTicker(swapTime, pArg => isSwapping = false, CTimeTickMgr.EMLoopType.Once, false);
            return;
        }
        // Both fields still point at the same two tiles, whose Axis values are now swapped, so the
        // reverse call restores the layout. SelectedGrid is cleared only after that call, because
        // the reverse call needs it.
        CTimeTickMgr.Inst.PushTicker(swapTime, pArg =>
        {
            isSwapping = false;
            if (!CheckMatches())
            {
                ExchangeGrid(false);
            }

            SelectedGrid = null;
        }, CTimeTickMgr.EMLoopType.Once, false);
    }
    #endregion
    
    #region 游戏制作
    /// <summary>
    /// 阵列放置格子
    /// </summary>
    private void GenerateGrid()
    {
        // Fills each column from bottom to top. Tiles are placed directly in their cells with no
        // fall animation.
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                Vector2 tile = new Vector2(gridStartTrans.position.x + x * tileSize,
                    gridStartTrans.position.y + y * tileSize);
                CreateGrid(tile, new Vector2Int(x, y));
            }
        }
    }

    /// <summary>
    /// For example, with tileSize 50, cell (2,3) lies 100 units right of gridStartTrans and 150
    /// units above it, at the same z.
    /// </summary>
    private Vector3 GetGridPos(int x, int y)
    {
        return new Vector3(gridStartTrans.position.x + x * tileSize, gridStartTrans.position.y + y * tileSize, gridStartTrans.position.z);
    }

    private float GetGridPosX(int x)
    {
        return gridStartTrans.position.x + x * tileSize;
    }

    private float GetGridPosY(int y)
    {
        return gridStartTrans.position.y + y * tileSize;
    }

    /// <summary>
    /// 创建格子
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="axis"></param>
    /// <returns></returns>
    private GameObject CreateGrid(Vector3 startPos, Vector2Int axis)
    {
        // Colour and item are drawn independently from the weighted lists built in Awake. The int
        // overload of Random.Range excludes its upper bound, so the index stays inside the list.
        var color = colors[Random.Range(0, colors.Count)];
        var item = itemPool[Random.Range(0, itemPool.Count)];
        // Reuses a pooled tile when Pop returns one, otherwise instantiates a new tile and
        // registers it with the pool. Either way the tile is written into grid and given its Axis
        // here.
        var itemObj = pools.Pop();
        if (itemObj == null)
        {
            var obj = Instantiate(tilePrefab, startPos, Quaternion.identity);
            obj.transform.parent = gridStartTrans;
            obj.transform.localScale = Vector3.one;
            itemObj = obj.GetComponent<GridTileItem>();
            pools.AddActiveObj(itemObj);
        }
        itemObj.gameObject.SetActive(true);
        itemObj.transform.position = startPos;
        grid[axis.x, axis.y] = itemObj;
        itemObj.Init(color, axis, item);
        // Local z is zeroed so tiles sit in the parent's plane. The resulting world z is kept in
        // gridZAxis.
        var localPos = itemObj.transform.localPosition;
        localPos.z = 0;
        itemObj.transform.localPosition = localPos;
        gridZAxis = itemObj.transform.position.z;
        return itemObj.gameObject;
    }

    /// <summary>
    /// 清空所有格子
    /// </summary>
    private void ClearAllGrid()
    {
        // Before the first game grid is still null, so there is nothing to clear.
        if (grid == null)
        {
            return;
        }
        for (int y = 0; y < gridSizeY; y++)
        {
            ClearLine(y);
        }
    }
    #endregion
    
    #region 格子效果
    /// <summary>
    /// 清除一行
    /// </summary>
    /// <param name="line"></param>
    /// <param name="color"></param>
    public void ClearLine(int line, string color = null)
    {
        // When a colour is given, as from a row-clear item, this plays the row effect at centerX,
        // sets isPlayingEffect and destroys the row after clearAniTime. Without a colour, as from
        // ClearAllGrid, the row is destroyed at once unless an effect is already running. Every
        // call adds 800 points.
        if (color != null)
        {
            isPlayingEffect = true;
            MonoSingleton<GlobalManager>.Instance.effectManager.CreateSequenceEffect(1002, new Vector3(centerX, GetGridPosY(line), gridStartTrans.position.z), "/" + color + ".png");
            AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format(GameConst.MiniGameAudio_ResPath, "Eliminate", "Sound_Game_Match3_Leaf")));
        }

        score += 800;
        if (isPlayingEffect)
        {
            // Cells are read when the ticker fires, so tiles destroyed in the meantime are skipped
            // as null. Destroying the remaining tiles can fire further items.
            CTimeTickMgr.Inst.PushTicker(clearAniTime, pArg =>
            {
                isPlayingEffect = false;
                for (var x = 0; x < gridSizeX; x++)
                {
                    var t = grid[x, line];
                    if (t != null)
                    {
                        DestroyTile(t);
                    }
                }
            }, CTimeTickMgr.EMLoopType.Once, false);
            return;
        }
        for (var x = 0; x < gridSizeX; x++)
        {
            var t = grid[x, line];
            if (t != null)
            {
                DestroyTile(t);
            }
        }
    }
    
    /// <summary>
    /// 清除一列
    /// </summary>
    /// <param name="col"></param>
    /// <param name="color"></param>
    public void ClearCol(int col, string color = null)
    {
        // Works like ClearLine for column col, anchored at centerY, except that destruction is
        // deferred by clearAniTime whether or not a colour is given.
        if (color != null)
        {
            isPlayingEffect = true;
            MonoSingleton<GlobalManager>.Instance.effectManager.CreateSequenceEffect(1003, new Vector3(GetGridPosX(col), centerY, gridStartTrans.position.z), "/" + color + ".png");
            AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format(GameConst.MiniGameAudio_ResPath, "Eliminate", "Sound_Game_Match3_Leaf")));
        }

        score += 800;
        CTimeTickMgr.Inst.PushTicker(clearAniTime, pArg =>
        {
            isPlayingEffect = false;
            for (var y = 0; y < gridSizeY; y++)
            {
                var t = grid[col, y];
                if (t != null)
                {
                    DestroyTile(t);
                }
            }
        }, CTimeTickMgr.EMLoopType.Once, false);
    }
    #endregion
    
    #region 格子判断
    /// <summary>
    /// 寻找匹配格子
    /// </summary>
    /// <returns></returns>
    private bool CheckMatches()
    {
        // Checks a three-cell window to the right and another upward from each non-null cell. A
        // run of four therefore gives two overlapping windows that both score, while
        // AddToWaitDestroyList keeps each tile only once. Matched tiles are destroyed before this
        // returns whether any window matched.
        bool isMatch = false;
        waitDestroyList.Clear();
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                var currentTile = grid[x, y];
                if (currentTile != null)
                {
                    // Keeps x+2 inside the grid. With 8 columns, for example, the last horizontal
                    // window starts at x = 5.
                    if (x < gridSizeX - 2)
                    {
                        if (grid[x + 1, y] != null && grid[x + 2, y] != null)
                        {
                            CheckEliminateGrid(currentTile, grid[x + 1, y], grid[x + 2, y], ref isMatch);
                        }
                    }

                    if (y < gridSizeY - 2)
                    {
                        if (grid[x, y + 1] != null && grid[x, y + 2] != null)
                        {
                            CheckEliminateGrid(currentTile, grid[x, y + 1], grid[x, y + 2], ref isMatch);
                        }
                    }
                }
            }
        }

        scoreText.text = "Score: " + score.ToString();
        DestroyWaitListTiles();
        return isMatch;
    }

    /// <summary>
    /// 判断三个格子是否可以消除
    /// </summary>
    /// <param name="currentTile"></param>
    /// <param name="tile1"></param>
    /// <param name="tile2"></param>
    private void CheckEliminateGrid(GridTileItem currentTile, GridTileItem tile1, GridTileItem tile2, ref bool isMatch)
    {
        // Id 0 acts as a wildcard: it takes a non-zero id from the other two tiles and doubles
        // multiple. Ids (0,3,3) match for 200 points, (0,0,3) for 400, and (0,0,0) stay all zero
        // and match for 800. Ids (0,3,4) become (3,3,4) and do not match.
        var currentTileColor = currentTile.id;
        var tile1Color = tile1.id;
        var tile2Color = tile2.id;
        var multiple = 1;
        if (currentTileColor == 0)
        {
            multiple *= 2;
            currentTileColor =  tile1Color != 0 ? tile1Color : tile2Color;
        }

        if (tile1Color == 0)
        {
            multiple *= 2;
            tile1Color = currentTileColor != 0 ? currentTileColor : tile2Color;
        }

        if (tile2Color == 0)
        {
            multiple *= 2;
            tile2Color = currentTileColor != 0 ? currentTileColor : tile1Color;
        }
        if (currentTileColor == tile1Color && tile1Color == tile2Color)
        {
            AddToWaitDestroyList(currentTile);
            AddToWaitDestroyList(tile1);
            AddToWaitDestroyList(tile2);
            if (!isFirstStart)
            {
                score += 100 * multiple;
            }

            isMatch = true;
        }
    }

    /// <summary>
    /// The Contains check stops a tile from being queued twice when windows overlap.
    /// </summary>
    private void AddToWaitDestroyList(GridTileItem grid)
    {
        if (!waitDestroyList.Contains(grid))
        {
            waitDestroyList.Add(grid);
        }
    }

    /// <summary>
    /// 防止消除后，不下落。
    /// </summary>
    private void CheckFalldown()
    {
        // Scans each column from bottom to top. For each empty cell it pulls the nearest tile
        // above it down in the array at once and tweens that tile by the gap. For example, if y=2
        // and y=3 are empty and y=4 holds a tile, that tile moves down 2 tiles. isSwapping holds
        // until a fall tween completes.
        for (int x = 0; x < gridSizeX; x++)
        {
            for (int y = 0; y < gridSizeY; y++)
            {
                if (grid[x, y] == null)
                {
                    isSwapping = true;
                    for (int i = y + 1; i < gridSizeY; i++)
                    {
                        if (grid[x, i] != null)
                        {
                            grid[x, y] = grid[x, i];
                            grid[x, i] = null;
                            grid[x, y].Axis = new Vector2Int(x, y);
                            grid[x, y].transform.DOMove(grid[x, y].transform.position - new Vector3(0, tileSize * (i - y), 0), falldownTime).OnComplete(() => isSwapping = false);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each cell still empty gets a new tile created 9 rows above its slot and tweened down over
    /// falldownTime. The array entry is set when the tile is created, so the cell counts as filled
    /// before the tile arrives.
    /// </summary>
    private void CheckNewGenerateGrid()
    {
        for (var x = 0; x < gridSizeX; x++)
        {
            //找出第一个够赋值的点
            for (var y = 0; y < gridSizeY; y++)
            {
                if (grid[x, y] == null)
                {
                    isSwapping = true;
                    var pos = new Vector3(gridStartTrans.position.x + x * tileSize, gridStartTrans.position.y + y * tileSize, gridZAxis);
                    var item = CreateGrid(new Vector2(pos.x, gridStartTrans.position.y + (y + 9) * tileSize),new Vector2Int(x, y));
                    item.transform.DOMove(pos, falldownTime).OnComplete(() => isSwapping = false);
                }
            }
        }
    }
    #endregion

    #region 网格Item效果

    /// <summary>
    /// 销毁方块
    /// </summary>
    /// <param name="tile"></param>
    private void DestroyTile(GridTileItem tile)
    {
        // Frees the cell named by the tile's Axis and returns the tile to the pool. Outside the
        // start phase it also holds isPlayingEffect for destroyTime and plays a burst effect,
        // except for tiles named colorful.
        if (tile == null)
        {
            return;
        }

        if (destroyTime != 0)
        {
            isPlayingEffect = true;
            CTimeTickMgr.Inst.PushTicker(destroyTime, pArg =>
            {
                isPlayingEffect = false;
            }, CTimeTickMgr.EMLoopType.Once, false);
            if (!tile.name.Equals("colorful"))
            {
                MonoSingleton<GlobalManager>.Instance.effectManager.CreateSequenceEffect(1004, tile.transform.position, "/" + tile.name + ".png");
            }
        }
        // Once itemTrigger is set, the tile cannot fire its item again when several effects reach
        // it. Items stay dormant during the start phase.
        if (!tile.itemTrigger && !isFirstStart)
        {
            tile.itemTrigger = true;
            TriggerItemWhenDestroy(tile);
        }
        grid[tile.Axis.x, tile.Axis.y] = null;
        tile.gameObject.SetActive(false);
        pools.RecycleObj(tile);
    }

    /// <summary>
    /// 销毁消除列表的方块
    /// </summary>
    private void DestroyWaitListTiles()
    {
        // Three tiles play the primary sound, 4 to 6 tiles the middle sound, and 7 or more the
        // high sound. An L of five tiles, for example, plays the middle sound. No sound plays
        // during the start phase.
        if (waitDestroyList.Count == 0)
        {
            return;
        }

        if (destroyTime != 0)
        {
            var soundName = "";
            if (waitDestroyList.Count < 4)
            {
                soundName = "Sound_Game_Match3_Primary";
            }
            else if (waitDestroyList.Count < 7)
            {
                soundName = "Sound_Game_Match3_Middle";
            }
            else
            {
                soundName = "Sound_Game_Match3_High";
            }
            AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format(GameConst.MiniGameAudio_ResPath, "Eliminate", soundName)));
        }
        for (var i = 0; i < waitDestroyList.Count; i++)
        {
            DestroyTile(waitDestroyList[i]);
        }
        waitDestroyList.Clear();
    }

    /// <summary>
    /// 格子销毁时执行效果
    /// </summary>
    /// <param name="tile"></param>
    private void TriggerItemWhenDestroy(GridTileItem tile)
    {
        // Id 1 is a bomb, 2 clears the tile's row and 3 clears its column. Id 0 and any other id
        // do nothing. The tile's name is passed on and used to build the effect sprite path.
        switch (tile.itemId)
        {
            case 1:
                BombDestroy(tile);
                break;
            case 2:
                ClearLine(tile.Axis.y, tile.name);
                break;
            case 3:
                ClearCol(tile.Axis.x, tile.name);
                break;
        }
    }

    /// <summary>
    /// Hides the tile without freeing its cell, so the grid keeps the tile until DestroyTile runs.
    /// </summary>
    private void HideGrid(GridTileItem tile)
    {
        if (tile != null)
        {
            tile.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 炸弹
    /// </summary>
    /// <param name="tile"></param>
    private void BombDestroy(GridTileItem tile)
    {
        MonoSingleton<GlobalManager>.Instance.effectManager.CreateSequenceEffect(1001, GetGridPos(tile.Axis.x, tile.Axis.y), "/" + tile.name + ".png");
        AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format(GameConst.MiniGameAudio_ResPath, "Eliminate", "Sound_Game_Match3_Bomb")));
        // Vector2Int is a struct, so this copy keeps the position after the tile is freed and
        // returned to the pool when DestroyTile finishes.
        var gridAxis = tile.Axis;
        // isBooming blocks input and board passes until the second ticker fires.
        isBooming = true;
        // The 3×3 cells are read when the explosion lands, so the bomb itself and tiles another
        // effect has already destroyed are not hit again. Cells outside the grid come back as null,
        // which HideGrid and DestroyTile ignore.
        // Tiles are hidden 0.2 s before the explosion ends, then destroyed when it ends, and the
        // 900 points are added at that moment.
        CTimeTickMgr.Inst.PushTicker(boomAniTime - 0.2f, pArg =>
        {
            HideGrid(GetTile(gridAxis.x - 1, gridAxis.y - 1));
            HideGrid(GetTile(gridAxis.x - 1, gridAxis.y));
            HideGrid(GetTile(gridAxis.x - 1, gridAxis.y + 1));
            HideGrid(GetTile(gridAxis.x + 1, gridAxis.y - 1));
            HideGrid(GetTile(gridAxis.x + 1, gridAxis.y));
            HideGrid(GetTile(gridAxis.x + 1, gridAxis.y + 1));
            HideGrid(GetTile(gridAxis.x, gridAxis.y - 1));
            HideGrid(GetTile(gridAxis.x, gridAxis.y));
            HideGrid(GetTile(gridAxis.x, gridAxis.y + 1));
        }, CTimeTickMgr.EMLoopType.Once, false);
        CTimeTickMgr.Inst.PushTicker(boomAniTime, pArg =>
        {
            isBooming = false;
            DestroyTile(GetTile(gridAxis.x - 1, gridAxis.y - 1));
            DestroyTile(GetTile(gridAxis.x - 1, gridAxis.y));
            DestroyTile(GetTile(gridAxis.x - 1, gridAxis.y + 1));
            DestroyTile(GetTile(gridAxis.x + 1, gridAxis.y - 1));
            DestroyTile(GetTile(gridAxis.x + 1, gridAxis.y));
            DestroyTile(GetTile(gridAxis.x + 1, gridAxis.y + 1));
            DestroyTile(GetTile(gridAxis.x, gridAxis.y - 1));
            DestroyTile(GetTile(gridAxis.x, gridAxis.y));
            DestroyTile(GetTile(gridAxis.x, gridAxis.y + 1));
            score += 900;
        }, CTimeTickMgr.EMLoopType.Once, false);
    }

    /// <summary>
    /// 获取指定格子
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    private GridTileItem GetTile(int x, int y)
    {
        // Out-of-range coordinates give null, which lets the bomb address all nine cells around a
        // tile on the edge.
        if (x < 0 || x >= gridSizeX || y < 0 || y >= gridSizeY)
        {
            return null;
        }

        return grid[x, y];
    }
    #endregion

    private void OnGameEnd(params object[] kv)
    {
        MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = false;
        AudioManager.Instance.StopBGM();
    }
    
    /// <summary>
    /// 游戏结束
    /// </summary>
    private void OnEliminateTimeEnd(object[] kv)
    {
        // The game ends only after any swap, effect or bomb in progress has finished, so the
        // reported score includes it.
        StartCoroutine(CheckEffectEnd());
    }

    /// <summary>
    /// Checks every 0.5 s until IsCanOperate is true. It then opens the game-over panel with the
    /// score and this panel's name, stops the music and keeps the background video playing.
    /// </summary>
    private IEnumerator CheckEffectEnd()
    {
        while (true)
        {
            if (IsCanOperate())
            {
                SUIFW.UIManager.Instance.ShowUIForms("EliminateGameOverPanel", score, "EliminateGamePanel");
                MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying = false;
                AudioManager.Instance.StopBGM();
                isForcePlayVideo = true;
                break;
            }
            yield return new WaitForSeconds(.5f);
        }
    }
}
