/// <summary>
/// Why a mini-game ended; sent with "OnGameEnd".
/// </summary>
public enum GameEndType
{
    TimeOut,
    ClickExit,
    EventTrigger,
}
