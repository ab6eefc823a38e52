using UnityEngine;

public class FootballTest : MonoBehaviour
{
    public FootballGameMgr footballMgr;
    // Start is called before the first frame update
    void Start()
    {
        // Sets the team before any input on start; relies on footballMgr being assigned in the
        // Inspector.
        footballMgr.Team = FootballGameMgr.EPlayerTeam.Argentina;
    }

    private void OnGUI()
    {
        GUILayout.Button("打开游戏");
    }
}
