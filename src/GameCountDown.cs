/*
 * Drives an on-screen game timer that counts down each frame, or up when isAdd is set, and shows
 * it as minutes and seconds. Init arms the timer, sets the starting seconds, shows them at once
 * and stores the end callback. Update advances the time only while both this component and the
 * global mini-game manager report playing. A "GoldGameAddTime" message adds whole seconds while
 * the component is enabled. When the time reaches zero it is clamped there, the timer stops and
 * the end callback runs once per Init.
 */
using TMPro;
using UnityEngine;

public class GameCountDown : MonoBehaviour
{
    bool isPlaying = false;

    public TMP_Text uiTimeShow;
    /// <summary>
    /// Starting value of 300 seconds, used only until Init replaces it.
    /// </summary>
    private float fCurGameTime = 5 * 60;

    public bool isAdd = false;

    /// <summary>
    /// The timer invokes this with no arguments.
    /// </summary>
    public delegate void DelegateOFuncCall(params System.Object[] value);
    DelegateOFuncCall timeEndCall;

    public const int Second = 1;

    public const int Minute = 60;

    /// <summary>
    /// 3600 seconds; TimeToDesc uses it to drop whole hours.
    /// </summary>
    public const int Hour = Minute * 60;

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled timer ignores add-time
        // messages.
        MessageCenter.AddMsgListener("GoldGameAddTime", OnAddTime);
    }

    private void OnDisable()
    {
        MessageCenter.RemoveMsgListener("GoldGameAddTime", OnAddTime);
    }

    public void Init(float totalTime, DelegateOFuncCall call)
    {
        isPlaying = true;

        fCurGameTime = totalTime;
        // Rounding up makes 4.2 seconds left show as 00:05, so 00:00 appears only at the very end.
        uiTimeShow.text = string.Format("{0}", TimeToDesc(Mathf.CeilToInt(fCurGameTime)));

        timeEndCall = call;
    }

    private void Update()
    {
        if (!isPlaying
            || !MonoSingleton<GlobalManager>.Instance.miniGameManager.isPlaying)
        {
            return;
        }

        CheckGameTimeEnumerator();
    }

    private void OnAddTime(params object[] kv)
    {
        // The first argument must be a boxed int, or the unboxing cast throws; a negative value
        // takes time away.
        int value = (int)kv[0];
        fCurGameTime += value;
    }




    private void CheckGameTimeEnumerator()
    {
        {
            if (isAdd)
            {
                fCurGameTime += Time.deltaTime;
            }
            else
            {
                fCurGameTime -= Time.deltaTime;
            }
            // Zero is a floor in either direction, and once isPlaying is false Update stops
            // calling this.
            if (fCurGameTime <= 0)
            {
                fCurGameTime = 0;
                isPlaying = false;

                timeEndCall?.Invoke();
            }

            uiTimeShow.text = string.Format("{0}", TimeToDesc(Mathf.CeilToInt(fCurGameTime)));
        }

    }

    //格式化描述：格式"分：秒"
    public static string TimeToDesc(int time, bool bChgText = false)
    {
        int second = 0;
        int minute = 0;

        int timeTemp = time;
        // Example: 3725 gives second = 5 and minute = 125 / 60 = 2, so the result is "02:05" or
        // "2分5秒"; the whole hour is dropped.
        second = timeTemp % Minute;
        minute = (timeTemp % Hour) / Minute;

        string characterTime = string.Empty;
        if (bChgText)
        {
            // In text form a zero part is left out, so 0 becomes an empty string.
            if (minute > 0)
            {
                characterTime += minute + "分";
            }

        }
        else
        {
            // Pads the minutes to two digits.
            if (minute >= 10)
            {
                characterTime += minute + ":";
            }
            else
            {
                characterTime += "0" + minute + ":";
            }
        }

        if (bChgText)
        {
            if (second > 0)
            {
                characterTime += second + "秒";
            }
        }
        else
        {
            if (second >= 10)
            {
                characterTime += second;
            }
            else
            {
                characterTime += "0" + second;
            }
        }


        return characterTime;
    }
}
