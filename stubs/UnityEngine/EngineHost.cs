// Stand-in for the engine's own driver (engine not available here): the host-only members that run frames and set input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does on its own, in the host's hands: scenes, frames, input and inspection.
    /// Only host/ and tests/ call it.
    /// </summary>
    public static partial class EngineHost
    {
        /// <summary>Raised once a frame after the Updates and coroutine steps.</summary>
        internal static event Action FrameTick;

        /// <summary>Raised at the end of a frame, after OnGUI.</summary>
        internal static event Action FrameEnded;

        /// <summary>Raised by Reset, after every object is gone: stand-ins clear their state.</summary>
        internal static event Action Resetting;

        /// <summary>Whether the game has quit (Application.Quit, then the end of that frame).</summary>
        public static bool HasQuit
        {
            get { return EngineCore.hasQuit; }
        }

        /// <summary>Whether Debug lines are also written to the console as they come (default true).</summary>
        public static bool EchoLog { get; set; } = true;

        /// <summary>A scene that SceneManager can load by name or build index; build creates its objects.</summary>
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            EngineCore.scenes.RemoveAll(s => s.name == name || s.index == buildIndex);
            EngineCore.scenes.Add((name, buildIndex, build));
        }

        /// <summary>
        /// One frame of 1/60 s: time; pending Start; Update; coroutines; FrameTick; OnGUI;
        /// FrameEnded; deferred Destroy; pending scene load. Host input between frames belongs to
        /// the frame before, so what it destroyed is gone before this frame's Start calls.
        /// </summary>
        public static void Step()
        {
            EngineCore.DestroyDue();
            EngineCore.BeginFrame();
            EngineCore.RunStarts();
            EngineCore.RunMessage("Update");
            EngineCore.StepCoroutines();
            Raise(FrameTick);
            EngineCore.RunMessage("OnGUI");
            Raise(FrameEnded);
            EngineCore.EndFrame();
        }

        /// <summary>Runs frames for the given seconds (rounded up to whole frames).</summary>
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / EngineCore.FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pendingKeys.Add(key);
        }

        /// <summary>
        /// Puts a touch (by finger id) at a screen point with a phase, seen from the next frame.
        /// After one frame a Began or Moved touch becomes Stationary, an Ended or Canceled one is lifted.
        /// </summary>
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            Input.SetTouch(fingerId, position, phase);
        }

        /// <summary>Sets a field (any access, inherited too; else a writable property) by name, as a scene file does.</summary>
        public static void Set(object target, string field, object value)
        {
            ObjectCopier.SetMember(target, field, value);
        }

        /// <summary>The first active object of that name, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineCore.objects)
            {
                if (!go.destroyed && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>Destroys every object (OnDisable/OnDestroy run) and clears scenes, time, input, prefs and resource caches.</summary>
        public static void Reset()
        {
            EngineCore.Clear();
            Input.Clear();
            PlayerPrefs.Forget();
            Resources.Forget();
            Application.Clear();
            Raise(Resetting);
            Debug.Take();
        }

        /// <summary>The log lines since the last call.</summary>
        public static IEnumerable<string> TakeLog()
        {
            return Debug.Take();
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action handler in handlers.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    EngineCore.LogException(e);
                }
            }
        }
    }
}
