// Stand-in for the debug assets (PrettyLogger/LogColor, ScreenLogger, the FPS counter):
// PrettyLogger.Log goes to Debug.Log, ScreenLogger.Observe shows nothing, FPS is blank.
using System;
using UnityEngine;

public enum LogColor
{
    Cyan
}

public static class PrettyLogger
{
    public static void Log(string message, LogColor color)
    {
        Debug.Log(message);
    }
}

public static class ScreenLogger
{
    public static void Observe(Func<string> value)
    {
    }
}

public class FPS : MonoBehaviour
{
}
