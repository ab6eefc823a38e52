/// <summary>
/// Ten members, valued 0 to 9 by declaration order, so inserting one shifts every later value.
/// </summary>
public enum GamePlayEnum
{
    Normal,
    Screen_5v5_Defense,
    Screen_5v5_Attack,
    Base_1v1,
    Camp,
    Window,
    WalkControl,
    Normal_2,
    Editor,
    TEST,
}
