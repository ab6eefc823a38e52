/*
 * Builds and lays out a character's story-line map. It places one pooled StoryPoint card per
 * visible node and pooled line objects between nodes, plus chapter-jump buttons that open other
 * characters' maps. ShowUI is the entry point: it destroys the old jump buttons and returns pooled
 * cards and lines through OnDisable. It then reads the character's data, creates the nodes and
 * lines while growing the grid bounds, highlights the saved path, sizes the content and moves the
 * current node into view. createdUIs, keyed by node ID, and lineObjs, keyed by parent and child
 * IDs, link the node, line and highlight steps.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using SUIFW;
using TMPro;

public class StoryLineStruct : MonoBehaviour {
    /// <summary>
    /// Scale for each node card's root, while nodeScale applies only to the card's circle.
    /// </summary>
    public float frameScale = 0.6f;
    public float nodeScale = 1f;
    public float transitionDuration = 0.5f;
    public GameObject CardObj;
    public GameObject chapterJumpPrefab;
    public Transform contentTransform;
    public Transform lineTransform;
    public Transform highLightlineTransform;
    public Transform cardContainer;

    /// <summary>
    /// Still zero when GenerateNodes adds it to node positions; it is set afterwards for content
    /// and layer offsets and for centring.
    /// </summary>
    private Vector2 startOffset = new Vector2(0f, 0f);
    /// <summary>
    /// bound_x holds the minimum (x) and maximum (y) grid column and bound_y the same for rows,
    /// both restarting at zero in InitData.
    /// </summary>
    private Vector2 bound_x; //上下边界
    private Vector2 bound_y; //左右边界
    public float chapterSpacing = 400f;//线的间距，
    private float horizontalSpacing = 500f;
    private float verticalSpacing = 450f;
    /// <summary>
    /// Node cards by node ID; a node already present is not placed again within one build.
    /// </summary>
    private Dictionary<int, StoryPoint> createdUIs = new Dictionary<int, StoryPoint> ();
    private List<GameObject> chapterJumpObjs = new List<GameObject>();//保存章节跳转按钮引用，用以退出时回收。

    /// <summary>
    /// Lines keyed as "parentID-childID", or the node ID, "-" and the custom line name for chapter
    /// lines, so RefreshLineUI can find them to highlight.
    /// </summary>
    Dictionary<string, LineObj> lineObjs = new Dictionary<string, LineObj> ();
    private GameObject lineRes;
    private int characterID;
    private int storyLineId;
    ObjectPool cardObjPool;
    ObjectPool lineResPool;
    private CharacterData characterData;
    
    private void Awake() {
        lineRes = GlobalManager.Instance.resourceManager.LoadResource<GameObject>("UI/StoryLinePanel/LineObj.prefab");
        // Cards and lines are taken from these pools with Get and given back in OnDisable.
        cardObjPool = new ObjectPool(CardObj, 30);
        lineResPool = new ObjectPool (lineRes, 30);
    }
    
    public void ShowUI(int _characterID,int _storylineID) {
        characterID = _characterID;
        storyLineId = _storylineID;
        //清空
        foreach (var obj in chapterJumpObjs)
        {
            Destroy(obj);
        }
        chapterJumpObjs.Clear();
        // Called directly so that every card and line from the previous character goes back to its
        // pool before the rebuild.
        OnDisable();
        startOffset = new Vector2(0f, 0f);
        
        InitData();//初始化数据
        GenerateNodes(); // 生成节点
        RefreshLineUI();//根据存档，刷新连线上UI

        CardObj.SetActive(false);
        // Content spans the column and row range plus one cell: columns -1 to 3 give (3 + 1 + 1) ×
        // 500 + 100 = 2600 wide.
        var contentSizeDilta = new Vector2((bound_x.y - bound_x.x + 1) * horizontalSpacing + 100,
            (bound_y.y - bound_y.x + 1) * verticalSpacing);
        contentTransform.GetComponent<RectTransform>().sizeDelta = contentSizeDilta;
        // Horizontal offset is half the width minus half a column; vertical offset is the middle
        // row times the spacing, so rows 0 to 2 give (2 − 1) × 450 = 450.
        startOffset = new Vector2(contentSizeDilta.x / 2f - horizontalSpacing/2f, (bound_y.y - (bound_y.y - bound_y.x) / 2f) * verticalSpacing);
        
        var lineAndcardPos = lineTransform.GetComponent<RectTransform>().anchoredPosition = highLightlineTransform.GetComponent<RectTransform>().anchoredPosition = -startOffset;
        var cardContainerRect = cardContainer.GetComponent<RectTransform>();
        cardContainerRect.anchoredPosition = lineAndcardPos;
            
        contentTransform.GetComponent<RectTransform>().anchoredPosition = startOffset;
        // Zoom is reset to 1 before centring because SetNodeToScreenCenter multiplies its target
        // by curScale.
        contentTransform.localScale = Vector3.one;
        contentTransform.GetComponent<UIZoom>().curScale = 1f;
        SetNodeToScreenCenter();
    }
    void InitData() {
        VideoManager _videoManager = GlobalManager.Instance.videoManager;
        // A character without data gets an empty CharacterData, so later lookups by characterID
        // find an entry.
        if (!_videoManager.characterDataDic.ContainsKey(characterID)) {
            _videoManager.characterDataDic[characterID] = new CharacterData();
        }
        characterData = _videoManager.characterDataDic[characterID];
        bound_x = Vector2.zero;
        bound_y = Vector2.zero;
    }

    //根据存档，刷新连线上UI
    private void RefreshLineUI() {
        var selectPoints = characterData.GetCurSelectPoints();
        // Each point on the saved path is lit, and each consecutive pair lights its line: path 5,
        // 8, 9 lights "5-8" and "8-9".
        for (int i = 0; i < selectPoints.Count; i++) {
            if (createdUIs.ContainsKey(selectPoints[i])) {
                createdUIs[selectPoints[i]].SetHighLightPoint(true);
            }
            if (i < selectPoints.Count - 1) {
                var key = selectPoints[i] + "-" + selectPoints[i + 1];
                if (lineObjs.ContainsKey(key)) {
                lineObjs[key].ShowHighLight();
                }
            }
        }
    }

    // 检测父节点中是否有已解锁的节点，用来显示为上锁的id节点
    private bool CheckParentUnLocked(PipelineNode pn) {
        // True only if some parent is unlocked and at least one of that parent's branches is
        // unlocked; a node with no parents gives false.
        for (var i = 0; i < pn.ParentIds.Count; ++i)
        {
            if (characterData.UnlockedInfoDic.ContainsKey(pn.ParentIds[i])) {
                var preNodes = characterData.nodeDic[pn.ParentIds[i]].Branches;
                foreach (var j in preNodes.Values)
                {
                    if (characterData.UnlockedInfoDic.ContainsKey(j.ID)) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    //生成时间线节点
    private void GenerateNodes() {
        print("节点数"+characterData.nodeDic.Count);
        // Unless unlockAllVideo is set, a node is skipped when it is neither unlocked itself nor
        // passes CheckParentUnLocked.
        foreach(var pn in characterData.nodeDic.Values) {
            //检测是否可显示
            if(!GlobalConfig.Instance.unlockAllVideo)
            { 
                UnlockedInfo info = new UnlockedInfo();
                if (!characterData.UnlockedInfoDic.TryGetValue(pn.ID,out info)) { 
                    if (!CheckParentUnLocked(pn)) {
                        continue;
                    }
                }
            }
            GameObject go;
            //获取对应的章节ui
            StoryPoint sp;
            if (!createdUIs.TryGetValue(pn.ID, out sp)) {
                go = cardObjPool.Get();
                go.name = pn.ID.ToString();
                go.transform.SetParent(cardContainer);
                go.transform.localScale = frameScale * Vector2.one;
                // Grid coordinates are scaled by the spacings: coordinate (2, -1) lands at (1000,
                // -450) plus startOffset.
                Vector3 UIPosition = new Vector2(pn.Coordinate.x * horizontalSpacing, pn.Coordinate.y * verticalSpacing) + startOffset;
                go.GetComponent<RectTransform>().localPosition = UIPosition;
                //更新边界
                if (pn.Coordinate.x < bound_x.x) bound_x.x = pn.Coordinate.x;
                if (pn.Coordinate.x > bound_x.y) bound_x.y = pn.Coordinate.x;
                if (pn.Coordinate.y < bound_y.x) bound_y.x = pn.Coordinate.y;
                if (pn.Coordinate.y > bound_y.y) bound_y.y = pn.Coordinate.y;
                
                sp = go.GetComponent<StoryPoint>();
                sp.circleObj.transform.localScale = nodeScale * Vector2.one;
                createdUIs.Add(pn.ID, sp);
            }
            else {
                go = sp.gameObject;
            }
            

            //对需要有线的节点生成跳转按钮
            if (pn.HasCustomLine) {
                MovieClipCfg cfg = MovieClipCfgMgr.Instance.GetDataByID(pn.ID);
                // A jump line is built only when the first CustomLine entry contains "Chapter" and
                // HaveOpenNext reports that the target is unlocked.
                if (cfg.CustomLine[0].Contains("Chapter") && HaveOpenNext(pn)) {
                    var _lineGO = Instantiate(lineRes, lineTransform);
                    _lineGO.GetComponent<RectTransform>().anchoredPosition =
                        createdUIs[pn.ID].GetComponent<RectTransform>().anchoredPosition + horizontalSpacing * Vector2.right / 2f;
                    var tempoStr = 1 + "&" + 0;
                    _lineGO.GetComponent<LineObj>().Init(characterData,tempoStr,highLightlineTransform);
                    lineObjs.Add(pn.ID + "-" + cfg.CustomLine[0], _lineGO.GetComponent<LineObj>());//存储线，方便后续重新高亮
                    _lineGO.GetComponent<LineObj>().name = pn.ID + "-" + cfg.CustomLine[0];//给线重命名，方便后续路径查找

                    //跳转角色按钮
                    var chapterJumpBtn = Instantiate(chapterJumpPrefab, cardContainer);
                    chapterJumpObjs.Add(chapterJumpBtn);
                    chapterJumpBtn.SetActive(true);
                    chapterJumpBtn.name = cfg.CustomLine[0];//jump命名，方便后续路径查找
                    // The jump button sits chapterSpacing units right of the node, which is 400 by
                    // default.
                    chapterJumpBtn.GetComponent<RectTransform>().anchoredPosition = createdUIs[pn.ID].GetComponent<RectTransform>().anchoredPosition + chapterSpacing * Vector2.right;
                    // The text left after removing "Chapter" must parse as an integer; that
                    // integer is both the character config ID and the value passed for the button
                    // label's text.
                    var str = cfg.CustomLine[0].Replace("Chapter", "");

                    var characterCfg = CharacterCardCfgMgr.Instance.GetDataByID(int.Parse(str));
                    LocalizationMgr.AddTextNotfication(chapterJumpBtn.GetComponentInChildren<TMP_Text>().gameObject,int.Parse(str));
                    chapterJumpBtn.GetComponent<Button>().onClick.AddListener(()=>{
                        JumpToOtherStoryLine(characterCfg);
                    }); 

                    // Bounds grow by one column and one row so the content size also accounts for
                    // the jump button.
                    if (pn.Coordinate.x + 1 > bound_x.y) {
                        // 也需增加边框长度
                        bound_x.y = pn.Coordinate.x + 1;
                    }
                    //增加竖直方向的边界
                    if (pn.Coordinate.y + 1 > bound_y.y) {
                        bound_y.y = pn.Coordinate.y + 1;
                    }
                }
            }
            go.gameObject.SetActive (true);
            sp.DisplayCharacterCard(characterData,pn.ID);
        }

        //创建线
        foreach (var pn in characterData.nodeDic.Values)
        {
            // Lines start only from unlocked nodes (or from any node when unlockAllVideo is set)
            // and end only at nodes that received a card above.
            if(GlobalConfig.Instance.unlockAllVideo || characterData.UnlockedInfoDic.ContainsKey(pn.ID)) {
                foreach (var cl in pn.Branches) {
                    //如果创建了UI，则说明可以解锁，则创建对应的线
                    if (createdUIs.ContainsKey(cl.Value.ID)) {
                        LineObj line;
                        //判断线是否存储过
                        if (!lineObjs.TryGetValue(pn.ID.ToString()+"-"+cl.Value.ID.ToString(), out line)) {
                            //生成表达式的解析字符串
                            var y = cl.Value.Coordinate - pn.Coordinate;
                            // The grid step from parent to child becomes a "dx&dy" string, so a
                            // step of (1, -1) gives "1&-1", unless a custom line applies.
                            string exprressionStr="";
                            if (pn.HasCustomLine) {
                                MovieClipCfg cfg = MovieClipCfgMgr.Instance.GetDataByID(pn.ID);
                                //此线为自定义线
                                string ID = string.Format("{0}_{1}", pn.ID, cl.Value.ID);
                                // A custom line is used only when CustomLine lists the exact
                                // "parentID_childID" pair, such as "12_13".
                                if (cfg.CustomLine.Contains(ID)) {
                                    
                                    exprressionStr=ID;
                                }
                                else {
                                    exprressionStr=string.Format("{0}&{1}", y.x, y.y);
                                }
                            }
                            else {
                                exprressionStr=string.Format("{0}&{1}", y.x, y.y);
                            }
                            //生成并添加生成的线
                            var lineGO = lineResPool.Get();
                            lineGO.transform.SetParent(lineTransform);
                            lineGO.transform.localPosition = Vector3.zero;
                            lineGO.transform.localScale = Vector3.one;
                            // Each line is centred midway between the parent and child cards.
                            lineGO.GetComponent<RectTransform>().anchoredPosition = (createdUIs[cl.Value.ID].GetComponent<RectTransform>().anchoredPosition + createdUIs[pn.ID].GetComponent<RectTransform>().anchoredPosition) / 2f;
                            lineGO.GetComponent<LineObj>().Init(characterData,exprressionStr,highLightlineTransform);
                            lineObjs.Add(pn.ID.ToString()+"-"+cl.Value.ID.ToString(), lineGO.GetComponent<LineObj>());
                            lineGO.GetComponent<LineObj>().name = pn.ID + "-" + cl.Value.ID;
                        }
                    }
                }
            }
        }
    }

    private bool HaveOpenNext(PipelineNode pn) {
        MovieClipCfg cfg = MovieClipCfgMgr.Instance.GetDataByID(pn.ID);
        // The integer quotient of the first NextPoints entry by 100000 is the key into
        // characterDataDic, and that entry's isUnlocked decides the result.
        return GlobalManager.Instance.videoManager.characterDataDic[cfg.NextPoints[0] / 100000].isUnlocked;
    }
    
    //跳转到其他角色的剧情线
    private void JumpToOtherStoryLine(CharacterCardCfg characterCfg)
    {
        System.Action sureEvent = delegate
        {
            UIManager.Instance.ShowUIForms(UIConst.StoryLineDetailPanel,characterCfg);
        };
        //打开关闭弹窗
        UIManager.Instance.ShowUIForms("PopUpPanel",
            string.Format(LocalizationMgr.GetWordByDirect(15001),LocalizationMgr.GetWordByDirect(characterCfg.NameLID)),sureEvent,null);
    }

    //把当前时间线节点传送到屏幕正中间
    public void SetNodeToScreenCenter() {
        //防止数据未初始化
        if (!characterData.nodeDic.ContainsKey(characterData.curMovieClipId)) {
            // When the current clip is not among this character's nodes, the method returns early
            // and leaves both the position and the sound untouched.
            return;
        }
        var curZoom = contentTransform.GetComponent<UIZoom>();
        var pn = characterData.nodeDic[characterData.curMovieClipId];
        var coordinate = pn.Coordinate;

        // The target moves the content opposite to the node, shifted 150 left and scaled by the
        // zoom: node (2, 1) with startOffset.y 450 at scale 1 gives (-1150, 0).
        var pos = new Vector2(-coordinate.x * horizontalSpacing - 150f, startOffset.y - coordinate.y * verticalSpacing)
                  * curZoom.curScale;
        var contentRect = contentTransform.GetComponent<RectTransform>();
        // Nodes beyond column 5 are tweened on unscaled time, and nearer ones are placed at once;
        // the slide sound plays in both cases.
        if (coordinate.x > 5) {
            contentRect.DOAnchorPos(pos, transitionDuration).SetEase(Ease.InOutQuad).SetUpdate(true);
        }
        else {
            contentRect.anchoredPosition = pos;
        }
        AudioManager.Instance.PlaySFX(GlobalManager.Instance.resourceManager.LoadAudioClip("AudioClip/UI/Sound_UI_Storyline_Slide.ogg"));
    }

    private void OnDisable() {
        // Returns every card and line to its pool and clears both maps. Line highlights are reset
        // first so a reused line starts unlit.
        foreach (var cad in createdUIs.Values) {
            cardObjPool.ReturnToPool(cad.gameObject);
        }
        createdUIs.Clear();

        foreach (var line in lineObjs.Values) {
            line.ResetHighLight();
            lineResPool.ReturnToPool(line.gameObject);
        }
        lineObjs.Clear();
    }
}
