/*
 * Pops up a love or suspicion change. Show takes a config object and an int flag, 1 for love and
 * any other value for suspicion. It picks one of four indicator objects and its text, spawns the
 * config's effect prefab with its sound, and destroys itself after the config's duration. When
 * that time ends for suspicion, the video manager's total is compared with the threshold in
 * DoubtJumpCfg 1, and the jump panel opens if that clip is not unlocked. The first time each
 * effect type appears, a tip pauses the game until any key or click. The text is rebuilt when the
 * language changes, and a "DistroyLoveEffect" message destroys the panel early.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NumericalEffectsPanel : MonoBehaviour
{
    public enum Type
    {
        Love = 1,
        Doubt = 2,
    }

    public GameObject loveAddObj;
    public GameObject loveReduceObj;
    public GameObject doubtAddObj;
    public GameObject doubtReduceObj;
    public TextMeshProUGUI numbeTxt;
    /// <summary>
    /// 暂停文本
    /// </summary>
    public GameObject goOnTxt;
    /// <summary>
    /// 是否暂停
    /// </summary>
    bool isStop;
    /// <summary>
    /// 好感度配置
    /// </summary>
    CharacterLoveCfg _characterLoveCfg;
    /// <summary>
    /// 质疑度配置
    /// </summary>
    CharacterDoubtCfg _characterDoubtCfg;
    /// <summary>
    /// 当前角色名字ID
    /// </summary>
    private int _curName;
    /// <summary>
    /// 当前显示的对象
    /// </summary>
    GameObject curShowObj;
    /// <summary>
    /// 特效持续时间
    /// </summary>
    float duration;
    /// <summary>
    /// 类型标记
    /// </summary>
    int aniType;

    /// <summary>
    /// These are Show's arguments: [0] is the config and [1] a boxed int flag. They are kept so
    /// Refresh can rebuild the text after a language change.
    /// </summary>
    private object[] _list;

    private void OnEnable()
    {
        MessageCenter.AddMsgListener("DistroyLoveEffect", OnDistroyLoveEffect);
        // Refresh reads the arguments stored by Show.
        LocalizationMgr.Instance.RefreshHander += Refresh;
    }

    private void OnDisable()
    {
        MessageCenter.RemoveMsgListener("DistroyLoveEffect", OnDistroyLoveEffect);
        LocalizationMgr.Instance.RefreshHander -= Refresh;
    }

    private void Refresh()
    {
        // The flag must be a boxed int, or this cast throws.
        if ((int) _list[1] == 1)
        {
            _characterLoveCfg = (CharacterLoveCfg) _list[0];
            _curName=PhoneCharacterInfoCfgMgr.Instance.GetDataByID(_characterLoveCfg.CharacterID).NameLanguageID;
            duration = _characterLoveCfg.Duration;
            // A love value of 0 counts as a decrease, and its text has no sign.
            if (_characterLoveCfg.LoveValue>0)
            {
                aniType=1;
                curShowObj = loveAddObj;
                loveAddObj.SetActive(true);
                // For a love value of 5, the text is the character name, a localized label, then
                // "+5".
                numbeTxt.text = LocalizationMgr.GetWordByDirect(_curName)+" "+ LocalizationMgr.GetWordByDirect(1320) + " +" + _characterLoveCfg.LoveValue;
                print(_curName);
            }
            else
            {
                aniType = 2;
                curShowObj = loveReduceObj;
                loveReduceObj.SetActive(true);
                numbeTxt.text = LocalizationMgr.GetWordByDirect(_curName) + " " + LocalizationMgr.GetWordByDirect(1320) + " " + _characterLoveCfg.LoveValue;
            }
        }
        else
        {
            // aniType runs 1 and 2 for love increase and decrease, and 3 and 4 for suspicion
            // increase and decrease; Show uses it in the tip save key.
            aniType = 3;
            _characterDoubtCfg = (CharacterDoubtCfg) _list[0];
            _curName = PhoneCharacterInfoCfgMgr.Instance.GetDataByID(_characterDoubtCfg.CharacterID).NameLanguageID;
            duration = _characterDoubtCfg.Duration;
            // A negative suspicion value shows the decrease object, with the value's own sign.
            if (_characterDoubtCfg.DoubtValue < 0)
            {
                aniType = 4;
                numbeTxt.text = LocalizationMgr.GetWordByDirect(_curName) + " " + LocalizationMgr.GetWordByDirect(1321) + " " + _characterDoubtCfg.DoubtValue;
                doubtReduceObj.SetActive(true);
                curShowObj = doubtReduceObj;
                // The return skips the increase branch below.
                return;
            }
            numbeTxt.text = LocalizationMgr.GetWordByDirect(_curName) + " " + LocalizationMgr.GetWordByDirect(1321) + " +" + _characterDoubtCfg.DoubtValue;
            doubtAddObj.SetActive(true);
            curShowObj = doubtAddObj;
        }
    }

    private GameObject _effectObj;
    private void OnDistroyLoveEffect(object[] kv)
    {
        Destroy(this.gameObject);
    }

    public void Show(params object[] list)
    {
        // All four indicators are hidden first, so only the one Refresh activates is visible.
        isStop = false;
        loveAddObj.SetActive(false);
        loveReduceObj.SetActive(false);
        doubtAddObj.SetActive(false);
        doubtReduceObj.SetActive(false);
        _list = list;
        // Refresh must run before ShowEffect and the tip check, because it sets the configs,
        // duration, aniType and curShowObj they use.
        Refresh();
       
        goOnTxt.SetActive(false);

        ShowEffect();
        StartCoroutine(MyCoroutine());

        // The first time each effect type (1 to 4) appears, it shows a tutorial tip once, and a
        // save key remembers it.
        if (!ES3.KeyExists("NumericalEffects" + aniType))
        {
            ES3.Save<bool>("NumericalEffects" + aniType, true);
            StartCoroutine(ShowTips());
        }
        else
        {
            // Child 0 of the shown indicator is the tip, and it is hidden once that type has been
            // seen.
            curShowObj.transform.GetChild(0).gameObject.SetActive(false);
        }

        // The panel's parent shifts up 70 units per character ID; for example, ID 2 moves it up
        // 140.
        int characterId = (int)_list[1] == 1 ? _characterLoveCfg.CharacterID : _characterDoubtCfg.CharacterID;
        var rectTran = loveAddObj.transform.parent.GetComponent<RectTransform>();
        rectTran.anchoredPosition =
            new Vector2(rectTran.anchoredPosition.x, rectTran.anchoredPosition.y + characterId * 70);
    }
    //提示的延迟时间0.5秒
    private IEnumerator ShowTips()
    {
        // The half-second wait comes before the pause, so the effect starts playing first.
        yield return new WaitForSeconds(0.5f);
        curShowObj.transform.GetChild(0).gameObject.SetActive(true);
        isStop = true;
        MessageCenter.SendMessage("PauseGame", true);
        // A time scale of 0 also stalls the scaled wait in MyCoroutine, so the panel stays until
        // the player resumes.
        Time.timeScale = 0;
        goOnTxt.SetActive(true);
    }

    private void ShowEffect()
    {
        GameObject load;
        if ((int)_list[1] == 1)
        {
            load = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadPrefab(_characterLoveCfg.Path);

            _effectObj = Instantiate(load, this.gameObject.transform);

            _effectObj.transform.localPosition = new Vector3(_characterLoveCfg.PosX, _characterLoveCfg.PosY, _characterLoveCfg.PosZ);
            // The config scale multiplies the prefab's own scale rather than replacing it.
            _effectObj.transform.localScale = _characterLoveCfg.Scale * _effectObj.transform.localScale;

            AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format("AudioClip/{0}", _characterLoveCfg.AudioPath)));
        }
        else
        {
            load =
                MonoSingleton<GlobalManager>.Instance.resourceManager.LoadPrefab(_characterDoubtCfg.Path);
            _effectObj = Instantiate(load, this.gameObject.transform);

            _effectObj.transform.localPosition = new Vector3(_characterDoubtCfg.PosX, _characterDoubtCfg.PosY, _characterDoubtCfg.PosZ);
            _effectObj.transform.localScale = _characterDoubtCfg.Scale * _effectObj.transform.localScale;

            AudioManager.Instance.PlaySFX(MonoSingleton<GlobalManager>.Instance.resourceManager.LoadAudioClip(string.Format("AudioClip/{0}", _characterDoubtCfg.AudioPath)));
        }

    }

    private IEnumerator MyCoroutine()
    {
        // This wait uses scaled time, so the countdown stops while a tip has the game paused.
        yield return new WaitForSeconds(duration);
        if ((int)_list[1] != 1)
        {
            int val = MonoSingleton<GlobalManager>.Instance.videoManager.GetDoubt();
            DoubtJumpCfg doubtJumpCfg = DoubtJumpCfgMgr.Instance.GetDataByID(1);
            // The threshold is inclusive: a total equal to it opens the jump panel.
            if (val >= doubtJumpCfg.DoubtValue)
            {
                // The unlock check always uses character 1's data, whatever character the config
                // names.
                if (!MonoSingleton<GlobalManager>.Instance.videoManager.characterDataDic[1].UnlockedInfoDic.ContainsKey(doubtJumpCfg.MovieClipId))
                {
                    SUIFW.UIManager.Instance.ShowUIForms(UIConst.JumpFinalPanel);
                }
            }
        }

        // The effect prefab is a child of this object, so it is destroyed along with it.
        Destroy(gameObject);
    }

    void Update()
    {
        if (isStop)
        {
            // Update still runs at a time scale of 0, so this input check can resume the game.
            if (Input.anyKeyDown || Input.GetMouseButtonDown(0))
            {
                curShowObj.transform.GetChild(0).gameObject.SetActive(false);
                isStop = false;
                MessageCenter.SendMessage("PauseGame", false);
                Time.timeScale = 1;
                goOnTxt.SetActive(false);
            }
        }
    }

}
