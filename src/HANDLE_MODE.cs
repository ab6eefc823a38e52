/// <summary>
/// 操作模式 (GlobalConfig.handleMode)
/// </summary>
public enum HANDLE_MODE
{
    KeyboardAndMouse,
    Gamepad,
}
