/*
 * Plays a branching dialogue line by line. Display takes a starting line ID, SetCfg loads that
 * line's config and saves the ID as progress, and ShowUI either fades in a new background first or
 * goes straight to ShowOther, which types the text and sets the name, scene and portraits. A left
 * click in Update first completes a line still being typed, then follows NextID to the next line,
 * to choice buttons, or back to MainPanel.
 */
using System;
using SUIFW;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

public class StoryDialoguePanel : BaseUIForms
{
    // 打字速度
    public float typingSpeed = 0.05f;

    //基础
    public Image bg; // 背景图片
    public Image mask;
    public TMP_Text dialogueText; // 对话文本
    public TMP_Text nameTxt;

    //根据剧情需要更换场景
    public List<GameObject> bgs;

    //半身像
    public List<Image> characterImgs;

    //选择按钮
    public List<Button> selectBtns;
    public GameObject selectContent;

    private string fullText;
    private int curID=1001;
    private bool isTyping=false;    
    // 当前高亮显示的半身像位置
    private int index = 1;

    //是否可以操作，如果在播放或背景切换或选择分支是不能操作
    private bool isOperation = true;

    private DialogueContentCfg dialogueContentCfg;

    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormsType.FirstPanel;
        CurrentUIType.UIForms_LucencyType = UIFormsLucencyType.Penetrate;
    }

    public override void Display(params object[] list)
    {
        base.Display(list);
        foreach(var item in characterImgs)
            item.gameObject.SetActive(false);
        // Starting at 1 lets the SetCfg call below turn it into 0, so the first line highlights
        // portrait slot 0.
        index = 1;
        // list[0] must be a boxed int line ID, or the cast throws.
        curID = (int)list[0];
        SetCfg();
        ShowUI();
    }

    void SetCfg()
    {
      
        dialogueContentCfg = DialogueContentCfgMgr.Instance.GetDataByID(curID);
        // Saving on every line is what lets MainPanel's story button resume here.
        ES3.Save<int>("DiaLogID", curID);
        // Across successive lines the slot alternates 0, 1, 0, 1: from 0 it becomes 1, and from 1
        // it becomes 2 and is reset.
        index++;
        // index达到阈值，就重置为0.
        if (index == 2)
        {
            index = 0;
        }
    }

    public void StartDialogue(string dialogue)
    {
        fullText = dialogue;
        dialogueText.text = ""; // 清空原有内容
        StartCoroutine(TypeText());
    }

    void ShowUI()
    {
        isOperation = true;
        // When there is a background, ShowOther runs inside the fade coroutine after the mask is
        // opaque, so the scene swap stays hidden.
        if (dialogueContentCfg.BG != "")
        {
            mask.gameObject.SetActive(true);
            StartCoroutine(FadeInAndOut());
            
        }
        else
        {
            mask.gameObject.SetActive(false);
            ShowOther();
        }
    }

    void ShowOther()
    {
        StartDialogue(dialogueContentCfg.Content);
        selectContent.SetActive(false);
        nameTxt.text = dialogueContentCfg.Name;

        //处理背景
        for (int i = 0; i < bgs.Count; i++)
            bgs[i].SetActive(dialogueContentCfg.CharacterID - 1 == i);
        
        // Together with the loop above, scene object i is active only when CharacterID is i + 1;
        // IDs above 4 also turn on the first scene object.
        if (dialogueContentCfg.CharacterID > 4)
            bgs[0].SetActive(true);

        //处理半身像   
        string path = "";
        if (dialogueContentCfg.CharacterID == 1)
            path = "TextGame/老师.png";
        else if (dialogueContentCfg.CharacterID == 2)
            path = "TextGame/学生.png";
        else if (dialogueContentCfg.CharacterID == 3)
            path = "TextGame/萝莉.png";
        else if (dialogueContentCfg.CharacterID == 4)
            path = "TextGame/CharacterImage4.png";
        else if (dialogueContentCfg.CharacterID == 5)
            path = "TextGame/CharacterImage5.png";
        else if (dialogueContentCfg.CharacterID == 6)
            path = "TextGame/CharacterImage6.png";

        // Only the slot chosen by index is shown, brightened and given the new sprite; the other
        // slots keep their sprite and visibility but are tinted grey at 85/255, so the previous
        // speaker stays dimmed.
        for (int i = 0; i < characterImgs.Count; i++)
        {
            if (index == i)
            {
                characterImgs[i].gameObject.SetActive(true);
                characterImgs[i].color = Color.white;
                characterImgs[i].sprite = GlobalManager.Instance.resourceManager.LoadSprite(path);
            }
            else
            {
                characterImgs[i].color =  new Color(85 / 255f, 85 / 255f, 85 / 255f, 1);
            }
        }

    }

    IEnumerator TypeText()
    {
        isTyping = true;
        // Adds one character every typingSpeed seconds, so a 20-character line at 0.05 takes about
        // one second.
        foreach (char letter in fullText.ToCharArray())
        {
            dialogueText.text += letter.ToString();
            yield return new WaitForSeconds(typingSpeed);
        }
        isTyping = false;
    }
    void Update()
    {
        if (!isOperation)
            return;
        // During a fade isOperation is false and Update has already returned, so StopAllCoroutines
        // here only cuts the typing coroutine.
        if (Input.GetMouseButtonDown(0) && isTyping)
        {
            
            // 如果正在打字，立即显示全文
            StopAllCoroutines();
            dialogueText.text = fullText;
            isTyping = false;
        }
        else if (Input.GetMouseButtonDown(0) && !isTyping)
        {
            // 如果已经显示全文，继续下一句
            if (!selectContent.activeSelf)
            {
               
                // Several NextIDs mean a branch, exactly one means the next line, and none returns
                // to MainPanel. Clicks do nothing while the choice buttons are up, because only
                // ShowOther hides them again.
                if (dialogueContentCfg.NextID.Count > 1)
                    ShowSelectBtn();
                else if (dialogueContentCfg.NextID.Count == 1)
                {
                    curID = dialogueContentCfg.NextID[0];
                    SetCfg();
                    ShowUI();

                }
                else
                {
                    UIManager.Instance.ShowUIForms("MainPanel");
                }
            }
               
        }

    }

    void ShowSelectBtn()
    {
        selectContent.SetActive(true);
        for (int i = 0; i < selectBtns.Count; i++)
        {
            if (i < dialogueContentCfg.NextID.Count)
            {
                // Listeners are cleared first because the same buttons are reused for every
                // branch.
                selectBtns[i].onClick.RemoveAllListeners();
                selectBtns[i].gameObject.SetActive(true);
                // A copy made per iteration, shadowing the field, so each closure reads its own
                // NextID entry and not the final loop value.
                int index = i;
                selectBtns[i].onClick.AddListener(() =>
                {
                    curID = dialogueContentCfg.NextID[index];
                    SetCfg();
                    ShowUI();
                });
                // The label is the Title of the target line, written into the button's child named
                // Text (TMP).
                selectBtns[i].transform.Find("Text (TMP)").GetComponent<TMP_Text>().text = DialogueContentCfgMgr.Instance.GetDataByID(dialogueContentCfg.NextID[i]).Title;

            }
            else
            {
                selectBtns[i].gameObject.SetActive(false);
            }
               

        }
    }

 /* **************************其他函数********************************/

    #region 视频切换黑屏添加协程视频渐变
    IEnumerator FadeInAndOut()
    {
        // Input stays locked until the mask has faded out; the background swaps while the mask is
        // opaque, and text starts 0.1 real seconds later.
        isOperation = false;
        SetAlpha(1);
        bg.sprite = GlobalManager.Instance.resourceManager.LoadSprite(dialogueContentCfg.BG);
        yield return new WaitForSecondsRealtime(0.1f);
        ShowOther();
        yield return FadeTo(0f);
        mask.gameObject.SetActive(false);
        isOperation = true;
    }

    void SetAlpha(float alpha)
    {
        Color color = mask.color;
        color.a = alpha;
        mask.color = color;
    }

    IEnumerator FadeTo(float targetAlpha)
    {
        Color color = mask.color;
        float startAlpha = color.a;
        float tim = 0;

        // tim grows by frame time up to one second and is squared to ease in, so at tim 0.5 an
        // alpha going from 1 to 0 reads 0.75.
        while (tim < 1)
        {
            tim += Time.deltaTime;
            float t = tim / 1;
            t = t * t;  // 渐变过渡 防止出现黑屏等待 或者 视频瞬间播放的情况

            float alpha = Mathf.Lerp(startAlpha, targetAlpha, t);
            color.a = alpha;
            mask.color = color;

            yield return null;
        }

        color.a = targetAlpha;
        mask.color = color;
    }
    #endregion
}
