/*
 * Shows one connector line as two images: a base sprite, and a highlight sprite loaded from the
 * same name with a "B" suffix (path "A1" loads A1.png and A1B.png). Init must run first; it moves
 * the highlight image under a shared transform and hides it. ShowHighLight reveals the highlight,
 * and ResetHighLight returns it under this object at zero local offset, hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineObj : MonoBehaviour
{
    MovieClipCfg cfg;
    public int Id;
    public Image Layer1;
    public Image Layer2;

    CharacterData characterData;
    public int selfId;
    public int nextId;

    public void Init(CharacterData _characterData, string path, Transform highLightlineTransform)
    {
        characterData = _characterData;
        Sprite lineSprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite($"StoryLinePanel/Lines/{path}.png");
        Sprite lineHightlightSprite = MonoSingleton<GlobalManager>.Instance.resourceManager.LoadSprite($"StoryLinePanel/Lines/{path}B.png");
        Layer1.sprite = lineSprite;
        Layer2.sprite = lineHightlightSprite;
        Layer1.SetNativeSize();
        Layer2.SetNativeSize();

        Layer2.transform.SetParent(highLightlineTransform);
        Layer2.gameObject.SetActive(false);
    }

    public void ShowHighLight()
    {
        Layer2.gameObject.SetActive(true);
    }

    public void ResetHighLight()
    {
        Layer2.transform.SetParent(transform);
        Layer2.transform.localPosition = Vector3.zero;
        Layer2.gameObject.SetActive(false);
    }
}
