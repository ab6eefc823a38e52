/*
 * Lets the player rebind game actions to keys, with separate lists for keyboard-and-mouse and
 * gamepad. KeyBindingControl rows add themselves to the two dictionaries in their Start and then
 * call OnBindingRegistered, which applies any list saved with ES3 under "KeyBindings" plus the
 * mode name. A row click calls StartKeyBinding. Update then polls every KeyCode until one is
 * pressed, and CheckRepetition asks before taking a key that another row of the current mode
 * already uses. SetKeyBinding applies the key and saves both modes. The dropdown chooses which
 * mode's view is shown and which dictionary the duplicate check searches.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using SUIFW;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Its member names form the ES3 keys, "KeyBindingsKeyboardAndMouse" and "KeyBindingsGamepad", so
/// renaming a member leaves bindings saved under the old name unread.
/// </summary>
public enum InputMode
{
    KeyboardAndMouse,
    Gamepad
}

/// <summary>
/// One saved entry: an action and its key. SaveKeyBindings writes lists of these, and
/// ReadInputsBounding applies them.
/// </summary>
public class KeyBinding
{
    public EGameAction GameAction;
    public KeyCode Key;
}

public class ControlSettingPanel : MonoBehaviour
{
    /// <summary>
    /// Defaults to KeyboardAndMouse (0) until the dropdown changes it. Awake shows the view for
    /// that value.
    /// </summary>
    private InputMode inputMode;
    [SerializeField]
    [Header("输入模式")]
    private TMP_Dropdown inputModeDropdown;
    [SerializeField]
    [Header("重置按钮")]
    private Button resetAllBtn;
    [SerializeField]
    [Header("键鼠绑定界面")]
    private GameObject keyboardAndMouseBindingView;
    [SerializeField]
    [Header("手柄绑定界面")]
    private GameObject gamepadBindingView;

    /// <summary>
    /// The row waiting for a key. StartKeyBinding sets it, and it is cleared once a key is applied
    /// or a duplicate is refused.
    /// </summary>
    private KeyBindingControl currentKeyBindingControl;

    [HideInInspector]
    public Dictionary<EGameAction, KeyBindingControl> keyboardAndMouseBindingControls = new Dictionary<EGameAction, KeyBindingControl>();

    [HideInInspector]
    public Dictionary<EGameAction, KeyBindingControl> gamepadBindingControls = new Dictionary<EGameAction, KeyBindingControl>();

    /// <summary>
    /// While true, Update scans for a key press each frame. It is cleared before the duplicate
    /// dialog opens, so no further press is taken while the dialog is up.
    /// </summary>
    private bool isAwaitingKeyInput = false;

    /// <summary>
    /// Each row's key as it was before any saved binding was applied; ResetAllBindings restores
    /// these.
    /// </summary>
    private readonly Dictionary<KeyBindingControl, KeyCode> startKeys = new Dictionary<KeyBindingControl, KeyCode>();

    void Awake()
    {
        resetAllBtn.onClick.AddListener(ResetAllBindings);
        inputModeDropdown.onValueChanged.AddListener(OnInputModeChanged);
        // Syncs the views with the default mode, since the dropdown only fires on a change.
        OnInputModeChanged((int)inputMode);
    }

    void Start()
    {
    }

    void Update()
    {
        CheckBinding();
    }

    /// <summary>
    /// A row that has registered keeps its starting key for "reset all" and shows its saved key.
    /// </summary>
    public void OnBindingRegistered(KeyBindingControl control, InputMode mode)
    {
        startKeys[control] = control.currentKey;
        control.SetKeyBinding(control.currentKey);
        // Every registration reloads the whole saved list and reapplies it to all rows of that
        // mode registered so far, so each row ends with its saved key whatever order the rows
        // register in.
        if (ES3.KeyExists("KeyBindings" + mode))
        {
            ReadInputsBounding(ES3.Load<List<KeyBinding>>("KeyBindings" + mode), Controls(mode));
        }
    }

    Dictionary<EGameAction, KeyBindingControl> Controls(InputMode mode)
    {
        return mode == InputMode.Gamepad ? gamepadBindingControls : keyboardAndMouseBindingControls;
    }

    /// <summary>
    /// 读取玩家绑定
    /// </summary>
    public void ReadInputsBounding(List<KeyBinding> curbindings, Dictionary<EGameAction, KeyBindingControl> controls)
    {
        foreach (var binding in curbindings)
        {
            // Saved entries for actions with no registered row are skipped.
            if (controls.ContainsKey(binding.GameAction))
            {
                controls[binding.GameAction].SetKeyBinding(binding.Key);
            }
        }
    }

    /// <summary>
    /// 检查是否已绑定键位
    /// </summary>
    void CheckBinding()
    {
        if (isAwaitingKeyInput)
        {
            // Enum order decides which key wins when several go down in the same frame; only the
            // first one found is taken.
            foreach (KeyCode keyCode in Enum.GetValues(typeof(KeyCode)))
            {
                if(Input.GetKeyDown(keyCode))
                {
                    CheckRepetition(keyCode);
                    break;
                }
            }
        }

    }

    /// <summary>
    /// 设置当前绑定按钮
    /// </summary>
    /// <param name="keyBindingControl"></param>
    public void StartKeyBinding(KeyBindingControl keyBindingControl)
    {
        currentKeyBindingControl = keyBindingControl;
        isAwaitingKeyInput = true;
    }

    /// <summary>
    /// 设置键位绑定
    /// </summary>
    /// <param name="newKeyCode">键码</param>
    void SetKeyBinding(KeyCode newKeyCode)
    {
        if (currentKeyBindingControl is null)
        {
            Debug.LogError("当前没有设置键位的控件");
            return;
        }
        
        currentKeyBindingControl.SetKeyBinding(newKeyCode);

        // Await mode ends before the save, and the save writes every registered row of both modes,
        // not only this one.
        isAwaitingKeyInput = false;
        currentKeyBindingControl = null;

        SaveKeyBindings();
    }

    /// <summary>
    /// 重置键位
    /// </summary>
    /// <param name="gameAction">游戏功能</param>
    void ResetBinding(EGameAction gameAction)
    {
        keyboardAndMouseBindingControls.TryGetValue(gameAction, out var keyBindingControl);
    }

    /// <summary>
    /// 重置全部. The saved bindings of both lists are dropped, so a list whose rows have not
    /// registered yet shows its starting keys when first shown.
    /// </summary>
    void ResetAllBindings()
    {
        // Each row goes back to its starting key. Then both saved lists are deleted, so the save
        // below rewrites only the modes that have rows.
        foreach (var kv in startKeys)
        {
            kv.Key.SetKeyBinding(kv.Value);
        }
        foreach (InputMode mode in Enum.GetValues(typeof(InputMode)))
        {
            ES3.DeleteKey("KeyBindings" + mode);
        }
        SaveKeyBindings();
        Debug.Log("恢复默认");
    }

    /// <summary>
    /// 保存键位绑定
    /// </summary>
    void SaveKeyBindings()
    {
        foreach (InputMode mode in Enum.GetValues(typeof(InputMode)))
        {
            var list = new List<KeyBinding>();
            foreach (var control in Controls(mode).Values)
            {
                list.Add(new KeyBinding { GameAction = control.gameAction, Key = control.currentKey });
            }
            // A mode with no registered rows writes nothing, so any earlier saved list for it is
            // left as it is.
            if (list.Count > 0)
            {
                ES3.Save("KeyBindings" + mode, list);
            }
        }
        Debug.Log("绑定成功");
    }

    /// <summary>
    /// 检查是否重键
    /// </summary>
    /// <param name="newKeyCode">新绑定键码</param>
    void CheckRepetition(KeyCode newKeyCode)
    {
        Dictionary<EGameAction, KeyBindingControl> dic=new Dictionary<EGameAction, KeyBindingControl>();
        // Only rows of the mode currently shown are checked for a duplicate.
        switch (inputMode)
        {
            case InputMode.KeyboardAndMouse:
                dic = keyboardAndMouseBindingControls;
                break;
            case InputMode.Gamepad:
                dic = gamepadBindingControls;
                break;
        }

        foreach (var kv in dic)
        {
            var control = kv.Value;

            // Pressing the key the waiting row already has matches that row itself and is accepted
            // without asking.
            if (control.currentKey == newKeyCode && currentKeyBindingControl != control)
            {
                isAwaitingKeyInput = false;
                // Confirming clears the other row to KeyCode.None, which shows as empty text, then
                // binds the waiting row and saves. Cancelling drops the waiting row and leaves
                // both rows unchanged.
                ShowConfirmationDialog(
                    "此键位已被其他功能占用,是否修改？",
                    () =>
                    {
                        control.SetKeyBinding(KeyCode.None);
                        SetKeyBinding(newKeyCode);
                    },
                    () =>
                    {
                        currentKeyBindingControl = null;
                    });
                return;
            }
        }
        SetKeyBinding(newKeyCode);
    }

    /// <summary>
    /// 显示确认提示框
    /// </summary>
    /// <param name="message">提示信息</param>
    /// <param name="onConfirm">确定回调</param>
    /// <param name="onCancel">取消回调</param>
    private void ShowConfirmationDialog(string message, Action onConfirm, Action onCancel)
    {
        UIManager.Instance.ShowUIForms("PopUpPanel", message, onConfirm, onCancel);
    }

    /// <summary>
    /// 输入模式切换
    /// </summary>
    /// <param name="option"></param>
    private void OnInputModeChanged(int option)
    {
        // Option 0 shows keyboard-and-mouse and option 1 shows gamepad; any other index changes
        // nothing.
        switch (option)
        {
            case 0:
                SwitchKMMode();
                break;
            case 1:
                SwitchGamepadMode();
                break;
        }
    }

    void SwitchKMMode()
    {
        inputMode = InputMode.KeyboardAndMouse;
        keyboardAndMouseBindingView.SetActive(true);
        gamepadBindingView.SetActive(false);
    }

    void SwitchGamepadMode()
    {
        inputMode = InputMode.Gamepad;
        keyboardAndMouseBindingView.SetActive(false);
        gamepadBindingView.SetActive(true);
    }
}
