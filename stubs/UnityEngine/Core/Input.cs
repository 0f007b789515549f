// Stand-in for the Unity engine: Input. No touches and no buttons; the mouse sits mid-screen and
// the start program can turn the wheel for one frame (Standin.Engine.SetMouseWheel).
using Standin;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Vector3 mousePosition
        {
            get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }
        }

        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse ScrollWheel" ? Runtime.MouseWheel : 0f;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return false;
        }
    }
}
