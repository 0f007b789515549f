// Stand-in for the device haptics plugins (Vibration, TapticPlugin): no device; Vibrate logs
// "Vibrate <milliseconds> <feedback>".
namespace TapticPlugin
{
    public enum ImpactFeedback
    {
        Light
    }
}

public static class Vibration
{
    public static void Vibrate(long milliseconds, TapticPlugin.ImpactFeedback feedback)
    {
        UnityEngine.Debug.Log("Vibrate " + milliseconds + " " + feedback);
    }
}
