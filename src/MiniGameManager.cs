/*
 * Holds mini game flags; a "PauseGame" message sets the global pause flag and sets Unity time
 * scale to 0 or back to 1.
 */
using UnityEngine;

public class MiniGameManager : ManagerBase
{
    public bool isPlaying = false;
    public bool isPauseGameGlobal = false;
    public void Init()
    {
    }
    public override void RegisterMessage()
    {
        AddMsgListener("PauseGame", PauseGame);
    }

    private void PauseGame(object[] kv)
    {
        bool pause = (bool)kv[0];
        isPauseGameGlobal = pause;
        Time.timeScale = pause ? 0 : 1;
    }
}
