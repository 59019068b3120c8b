// Stand-in for the Unity engine: Input (keys and touches that the host sets for the coming frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<Touch> current = new List<Touch>();
        static readonly Dictionary<int, Vector2> lastPositions = new Dictionary<int, Vector2>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static int touchCount
        {
            get { return current.Count; }
        }

        public static Touch[] touches
        {
            get { return current.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return current[index];
        }

        // Host side: the key reads as pressed down during the next frame.
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        // Host side: a touch for the next frame, in screen pixels (0,0 bottom left; Screen.width x Screen.height).
        public static void SetTouch(Vector2 position, TouchPhase phase, int fingerId = 0)
        {
            current.RemoveAll(t => t.fingerId == fingerId);
            Vector2 delta = phase != TouchPhase.Began && lastPositions.TryGetValue(fingerId, out Vector2 last) ? position - last : Vector2.zero;
            current.Add(new Touch { fingerId = fingerId, position = position, deltaPosition = delta, phase = phase });
            if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
                lastPositions.Remove(fingerId);
            else
                lastPositions[fingerId] = position;
        }

        // Called by the player loop at the end of each frame.
        public static void EndFrame()
        {
            keysDown.Clear();
            current.Clear();
        }
    }
}
