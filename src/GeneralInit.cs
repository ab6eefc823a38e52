/*
 * Scene bootstrap. Only the first GeneralInit to wake in the process picks the static gameplay
 * mode from its sceneEnum. Every instance then waits for GlobalManager to finish initialising
 * before broadcasting "Scene_Init" with its scene. Because count is static and only grows, later
 * scenes keep the mode chosen by the first one unless something else assigns gamePlayEnum.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GeneralInit : SerializedMonoBehaviour
{
    public SceneEnum sceneEnum;

    static int count;

    public static GamePlayEnum gamePlayEnum;
    private void Awake()
    {
        count++;
        if (count == 1)
        {
            switch (sceneEnum)
            {

                case SceneEnum.Game:
                    gamePlayEnum = GamePlayEnum.WalkControl;
                    break;
                case SceneEnum.UserGuide:
                    gamePlayEnum = GamePlayEnum.WalkControl;
                    // Only the user-guide scene also records itself on GlobalManager.
                    GlobalManager.Instance.sceneEnum = SceneEnum.UserGuide;
                    break;
                default:
                    gamePlayEnum = GamePlayEnum.Normal;
                    break;
            }
           
        }
        // When Application.isPlaying is false, the mode is Editor regardless of what the switch
        // chose.
        if(!Application.isPlaying)
            gamePlayEnum = GamePlayEnum.Editor;

        StartCoroutine(SceneInit());
    }

    IEnumerator SceneInit()
    {

        // Polled once per frame, so the message goes out on the first frame after isInitFinish
        // turns true.
        while (!GlobalManager.Instance.isInitFinish)
        {
            yield return null;
        }


        MessageCenter.SendMessage("Scene_Init",sceneEnum);
    }
  
    private void Destroy()
    {

    }


    private void Update()
    {

        switch (gamePlayEnum)
        {
            case GamePlayEnum.Normal:
                break;
            case GamePlayEnum.Screen_5v5_Defense:
                break;
            case GamePlayEnum.Screen_5v5_Attack:
                break;
            case GamePlayEnum.Base_1v1:
                break;
            case GamePlayEnum.Camp:
                break;
            case GamePlayEnum.Window:
                break;
            case GamePlayEnum.WalkControl:
                break;
            case GamePlayEnum.Normal_2:
                break;
            case GamePlayEnum.Editor:
                break;
            case GamePlayEnum.TEST:
              
                break;
            default:
                break;
        }
    }

    void OnApplicationQuit()
    {

    }
}
