/*
 * A clickable point on the item-selection screen, placed and given a stroke image from its
 * SelectItemClipCfg. Init must run before Start, because Start reads the config loaded by Init. A
 * click plays the config's movie clip, runs the callback from Init and, for some item IDs, unlocks
 * an achievement. The point pulses in a looping tween. The highlighted state swaps the point for
 * the stroke and tips, fading the stroke in with a sound, and the normal state swaps them back.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemPoint : MonoBehaviour
{
    public AudioClip StrokeSound;//点击点出现时的音效
    public AudioClip BaskBallBlackogg;//点击点出现时的音效

    public int movieId;
    public Button btn;
    public GameObject pointObj;
    public Image strokeObj;

    private System.Action<int> callback;
    private SelectItemClipCfg cfg;
    public bool isPlay;
    public GameObject tipsObj;
    public TextMeshProUGUI tipsTitleTxt;
    public TextMeshProUGUI tipsContentTxt;


    /// <summary>
    /// Start runs only once per component, so the sprite and position come from the config present
    /// at the first Start, while a later Init still changes movieId and the callback.
    /// </summary>
    public void Init(int id, System.Action<int> _callback)
    {
        callback = _callback;
        isPlay = false;
        movieId = id;
        gameObject.SetActive(true);
        cfg = SelectItemClipCfgMgr.Instance.GetDataByID(id);
    }

    void Start()
    {
        btn.onClick.AddListener(() =>
        {
            // The config is looked up again by movieId at click time, so the click follows the ID
            // from the latest Init.
            SelectItemClipCfg cfg = SelectItemClipCfgMgr.Instance.GetDataByID(movieId);
            MonoSingleton<GlobalManager>.Instance.videoManager.PlayNext(0, cfg.MovieClipID, true);
            // The callback is invoked without a null check, so Init must supply one before the
            // first click.
            callback(cfg.MovieClipID);
            
            // This maps item IDs to achievements; for example, movieId 3 unlocks achievement 1.
            // IDs not listed unlock nothing.
            switch (movieId)
            {
                case 3:
                    MonoSingleton<GlobalManager>.Instance.achievementManager.UnlockAchievement(1);
                    break;
                case 6:
                    MonoSingleton<GlobalManager>.Instance.achievementManager.UnlockAchievement(2);
                    break;
                case 4:
                    MonoSingleton<GlobalManager>.Instance.achievementManager.UnlockAchievement(3);
                    break;
                case 5:
                    MonoSingleton<GlobalManager>.Instance.achievementManager.UnlockAchievement(4);
                    break;
                case 2:
                    MonoSingleton<GlobalManager>.Instance.achievementManager.UnlockAchievement(5);
                    break;

            }
        });

        // SetLoops(-1) with Yoyo loops forever, scaling between the current size and 0.6 over one
        // second each way.
        pointObj.transform.DOScale(0.6f, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        // The button must carry a UIStateExpansion component, or GetComponent returns null here.
        btn.GetComponent<UIStateExpansion>().OnUIStateChange += OnUIStateChange;

        strokeObj.sprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite(cfg.ImgPath);
        strokeObj.SetNativeSize();
        transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(cfg.X, cfg.Y);

        ChooseBtnNormalState();
    }

    private void ShowStroke()
    {
        Color color = strokeObj.color;
        // Alpha is set to 0 first, so each highlight fades the stroke from transparent to opaque
        // over one second.
        color.a = 0;
        strokeObj.color = color;
        strokeObj.DOColor(new Color(color.r, color.g, color.b, 1), 1f);

        // Item 1 plays its own sound, and every other item plays the shared stroke sound.
        if (movieId == 1)
        {
            AudioManager.Instance.PlaySFX(BaskBallBlackogg);
        }
        else
        {
            AudioManager.Instance.PlaySFX(StrokeSound);
        }

    }

    void OnUIStateChange(UIState state, Transform owner)
    {
        switch (state)
        {
            case UIState.Normal:
                ChooseBtnNormalState();
                break;
            // The Pressed and Locked states leave the current display unchanged.
            case UIState.Pressed:
                break;
            case UIState.Highlight:
                ChooseBtnHightlightedState();
                break;
            case UIState.Locked:
                break;
        }
    }

    void ChooseBtnNormalState()
    {
        pointObj.transform.parent.gameObject.SetActive(true);
        strokeObj.gameObject.SetActive(false);
        tipsObj.gameObject.SetActive(false);
    }

    void ChooseBtnHightlightedState()
    {
        pointObj.transform.parent.gameObject.SetActive(false);
        strokeObj.gameObject.SetActive(true);
        tipsObj.gameObject.SetActive(true);
        ShowStroke();

    }
}
