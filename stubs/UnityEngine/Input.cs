// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keys and touches that the host sets (EngineHost.PressKey, SetTouch).</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        internal static void BeginFrame()
        {
            keysDown.Clear();
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        // After a frame has seen them, Began and Moved touches rest, Ended and Canceled ones lift.
        internal static void EndFrame()
        {
            keysDown.Clear();
            touches.RemoveAll(t => t.m_Phase == TouchPhase.Ended || t.m_Phase == TouchPhase.Canceled);
            for (int i = 0; i < touches.Count; i++)
            {
                Touch t = touches[i];
                t.m_Phase = TouchPhase.Stationary;
                t.m_DeltaPosition = Vector2.zero;
                touches[i] = t;
            }
        }

        internal static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = touches.FindIndex(t => t.m_FingerId == fingerId);
            var touch = new Touch
            {
                m_FingerId = fingerId,
                m_Position = position,
                m_DeltaPosition = i >= 0 ? position - touches[i].m_Position : Vector2.zero,
                m_Phase = phase
            };
            if (i >= 0)
            {
                touches[i] = touch;
            }
            else
            {
                touches.Add(touch);
            }
        }

        internal static void Clear()
        {
            pendingKeys.Clear();
            keysDown.Clear();
            touches.Clear();
        }
    }

    /// <summary>
    /// Unity's Touch has more members, such as tapCount and deltaTime, and lets its properties be
    /// set; this one carries only these four, and they are read-only outside this assembly.
    /// </summary>
    public struct Touch
    {
        internal int m_FingerId;
        internal Vector2 m_Position;
        internal Vector2 m_DeltaPosition;
        internal TouchPhase m_Phase;

        public int fingerId
        {
            get { return m_FingerId; }
        }

        public Vector2 position
        {
            get { return m_Position; }
        }

        public Vector2 deltaPosition
        {
            get { return m_DeltaPosition; }
        }

        public TouchPhase phase
        {
            get { return m_Phase; }
        }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// Only Escape is defined, with Unity's value 27; Unity's KeyCode names many more keys.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27
    }
}
