// Stand-in for the Unity engine: Debug and Time. Log lines go to the console and to
// Standin.Engine.Log; time runs a fixed 1/30 s a frame.
using System;
using Standin;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Record(Convert.ToString(message));
        }

        public static void LogError(object message)
        {
            Engine.Record("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Engine.Record("Exception: " + exception.GetType().Name + ": " + exception.Message, exception.ToString());
        }
    }

    public static class Time
    {
        /// <summary>Game seconds since boot: frames times the fixed step.</summary>
        public static float time
        {
            get { return (float)Runtime.Now; }
        }

        public static float deltaTime
        {
            get { return Runtime.Step; }
        }
    }
}
