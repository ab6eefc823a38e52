/*
 * High messages go to Unity's console as errors, and every other level is logged plainly.
 */
using UnityEngine;

public static class Log
{
    public enum Level
    {
        Normal,
        High,
    }

    public static void Write(string msg, Level level)
    {
        if (level == Level.High)
        {
            Debug.LogError(msg);
        }
        else
        {
            Debug.Log(msg);
        }
    }
}
