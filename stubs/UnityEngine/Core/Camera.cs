// Stand-in for the Unity engine: Camera and Canvas. Screen space is world space here.
using Standin;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>One camera that is not part of the scene (it is not dumped or found).</summary>
        public static Camera main
        {
            get
            {
                if (Runtime.MainCamera == null)
                {
                    Runtime.MainCamera = new GameObject("Main Camera", null, true).AddComponent<Camera>();
                }
                return Runtime.MainCamera;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
