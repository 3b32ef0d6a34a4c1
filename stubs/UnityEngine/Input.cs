// Stand-in for the Unity engine (UnityEngine.Input, KeyCode, Touch, TouchPhase): headless - no key is ever down; the one finger
// (touch 0, also mouse button 0) is down only when the player puts it on the screen (StandInTouch), for the frames it gives.
namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52 }

    public static class Input
    {
        // The finger is down from frame s_Down (Began, button down) to frame s_Up (Ended, button up), at s_Position.
        static int s_Down = -1, s_Up = -1, s_Pending;
        static Vector3 s_Position;
        static bool Down => Time.frameCount >= s_Down && Time.frameCount <= s_Up;

        /// <summary>Stand-in (not in the engine API): the player puts the finger on the screen at position for the given
        /// number of frames (2 or more), from the next frame its scripts run.</summary>
        public static void StandInTouch(Vector2 position, int frames) { s_Position = position; s_Pending = frames; }
        internal static void NextFrame()
        {
            if (s_Pending > 0) { s_Down = Time.frameCount; s_Up = s_Down + s_Pending - 1; s_Pending = 0; }
        }
        internal static void Reset() { s_Down = s_Up = -1; s_Pending = 0; s_Position = Vector3.zero; }

        public static Vector3 mousePosition => s_Position;
        public static int touchCount => Down ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (index != 0 || !Down) throw new System.ArgumentException("Index out of bounds.");
            return new Touch { position = s_Position, phase = Time.frameCount == s_Down ? TouchPhase.Began : Time.frameCount == s_Up ? TouchPhase.Ended : TouchPhase.Stationary };
        }
        public static bool GetKey(string name) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyDown(string name) => false;
        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && Time.frameCount == s_Up;
    }
}
