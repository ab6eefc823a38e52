/*
 * Implements one rebindable row: a button showing the key bound to one game action in one input
 * mode. Clicking it hands the row to ControlSettingPanel, which waits for a key and calls
 * SetKeyBinding back; the panel also calls it when applying saved or starting keys. SetKeyBinding
 * stores the key and chooses how to show it. Keys listed in the
 * ReplaceableImageAndTextForBoundKeys tables get a short text or a sprite, and any other key shows
 * its enum name.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KeyBindingControl : SerializedMonoBehaviour
{
    [Header("输入模式")][SerializeField]
    private InputMode inputMode;

    [Header("设置键位")]
    public Button KeySettingButton;
    [Header("文本")]
    public TextMeshProUGUI KeySettingText;
    [Header("图片")]
    public Image KeySettingImage;
    
    [Header("键位设置控制面板")]
    public ControlSettingPanel controlSettingPanel;

    
    [Header("功能")]
    public EGameAction gameAction;
    
    [Header("键位")]
    public KeyCode currentKey;
    void Awake()
    {
        KeySettingButton.onClick.AddListener(OnKeySettingButtonClick);
    }

    /// <summary>
    /// Registration happens in Start, so the panel's dictionaries are empty during Awake;
    /// Dictionary.Add throws if two rows share an action in the same mode. The panel then applies
    /// the saved key.
    /// </summary>
    private void Start()
    {
        switch (inputMode)
        {
            case InputMode.KeyboardAndMouse:
                controlSettingPanel.keyboardAndMouseBindingControls.Add(gameAction,this);
                break;
            case InputMode.Gamepad:
                controlSettingPanel.gamepadBindingControls.Add(gameAction,this);
                break;
        }
        controlSettingPanel.OnBindingRegistered(this, inputMode);
    }

    /// <summary>
    /// 根据键码设置显示
    /// </summary>
    /// <param name="keyCode">键码</param>
    /// <param name="color">图标颜色（选填）</param>
    public void SetKeyBinding(KeyCode keyCode, Color color = default)
    {
        currentKey = keyCode;
        // A listed key must also appear in ReplaceTypeDic and in the text or sprite table for its
        // type, or these lookups throw.
        if (ReplaceableImageAndTextForBoundKeys.ReplaceableKeyCodesList.Contains(keyCode))
        {
            var replaceType = ReplaceableImageAndTextForBoundKeys.ReplaceTypeDic[keyCode];
            switch (replaceType)
            {
                case ReplaceableImageAndTextForBoundKeys.ReplaceType.Text:
                    //需要替换为文本
                    SetImageTransparent(0);
                    SetKeySettingText(ReplaceableImageAndTextForBoundKeys.ReplaceTextDic[keyCode]);
                    break;
                case ReplaceableImageAndTextForBoundKeys.ReplaceType.Image:
                    //需要替换为图片
                    SetKeySettingText("");
                    SetKeySettingImage(ReplaceableImageAndTextForBoundKeys.ReplaceSpriteDic[keyCode],color,1);
                    break;
            }
        }
        else
        {
            //直接改变文字
            SetImageTransparent(0);
            // Any other key shows its enum name; for example, KeyCode.Space shows as "Space".
            SetKeySettingText(keyCode.ToString());
        }
    }

    /// <summary>
    /// 当按键设置按钮点击后
    /// </summary>
    public void OnKeySettingButtonClick()
    {
        Debug.Log("等待输入");
        controlSettingPanel.StartKeyBinding(this);
    }
    /// <summary>
    /// 设置键位设置按钮的文本
    /// </summary>
    public void SetKeySettingText(string text)
    {
        KeySettingText.text = text;
    }
    /// <summary>
    /// 设置键位设置按钮的图片
    /// </summary>
    public void SetKeySettingImage(string spritePath,Color color,float alpha)
    {
        // A default color is all zero, so it is replaced with white. The alpha is then forced to 1
        // so the image shows.
        if (color == default)
            color = Color.white;
        
        KeySettingImage.color = color;
        SetImageTransparent(1);
    }

    public void SetImageTransparent(float alpha)
    {
        // Only the alpha changes; the color's RGB is kept.
        KeySettingImage.color = new Color(KeySettingImage.color.r,KeySettingImage.color.g,KeySettingImage.color.b,alpha);
    }
}
