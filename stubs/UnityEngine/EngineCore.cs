// Stand-in for the engine's player loop (engine not available here): objects, life cycle, coroutines, destruction and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class EngineCore
    {
        /// <summary>
        /// Each frame adds exactly this much to the clock here, whereas Unity's frame time follows
        /// the real time each frame takes.
        /// </summary>
        internal const float FrameTime = 1f / 60f;

        // Scene objects (not assets), live, in creation order; scripts likewise.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static readonly List<(string name, int index, Action build)> scenes = new List<(string, int, Action)>();
        internal static int activeScene = -1;
        private static (string name, int index, Action build)? pendingScene;

        internal static int frame;
        // Application.Quit asks; the game ends at the end of that frame.
        internal static bool quitRequested;
        internal static bool hasQuit;
        // While above zero (a scene builder or an Instantiate copy runs), Awake and OnEnable wait.
        private static int suspended;
        // While above zero (a scene builder runs), UnityEvent listeners count as stored in the scene.
        internal static int building;

        internal static Component AddComponent(GameObject go, Type type, bool withRequired)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.m_Transform is RectTransform))
                {
                    UseRectTransform(go);
                }
                return go.m_Transform;
            }
            if (withRequired)
            {
                foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    if (go.FindComponent(r.requiredComponent) == null)
                    {
                        AddComponent(go, r.requiredComponent, true);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            ObjectCopier.InitNulls(c);
            go.components.Add(c);
            if (c is MonoBehaviour mb && !go.isAsset)
            {
                behaviours.Add(mb);
                Refresh(mb);
            }
            return c;
        }

        // Unity swaps the Transform for a RectTransform when one is added.
        private static void UseRectTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            var rt = new RectTransform
            {
                m_GameObject = go,
                m_Parent = old.m_Parent,
                m_LocalPosition = old.m_LocalPosition,
                m_LocalRotation = old.m_LocalRotation,
                m_LocalScale = old.m_LocalScale
            };
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            go.m_Transform = rt;
            go.components[0] = rt;
            old.destroyed = true;
        }

        internal static void Suspend()
        {
            suspended++;
        }

        // Once the outermost builder or copy is done, the scripts it made wake as a loaded scene does.
        internal static void Resume()
        {
            suspended--;
            if (suspended == 0)
            {
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    Refresh(mb);
                }
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Refresh(mb);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                RefreshTree(child.m_GameObject);
            }
        }

        /// <summary>
        /// Brings a script's life cycle in line with its state: Awake the first time its object is
        /// active, OnEnable/OnDisable when it becomes (in)active and enabled; Start is queued.
        /// </summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (suspended > 0 || mb.destroyed || mb.m_GameObject.isAsset)
            {
                return;
            }
            GameObject go = mb.m_GameObject;
            bool active = go.activeInHierarchy && !mb.m_Dying;
            if (!active)
            {
                StopCoroutines(mb);
            }
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
                active = go.activeInHierarchy && !mb.m_Dying;
            }
            bool want = active && mb.m_Enabled;
            if (want && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                if (!mb.m_Started && !mb.m_StartQueued)
                {
                    mb.m_StartQueued = true;
                    pendingStart.Add(mb);
                }
                Call(mb, "OnEnable");
            }
            else if (!want && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methods[(type, name, parameters)] = found;
            return found;
        }

        // An engine message; an exception is logged and the frame goes on.
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null ? null : Invoke(mb, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.StackTrace ?? "");
        }

        internal static void BeginFrame()
        {
            frame++;
            Time.s_Time += FrameTime;
            Input.BeginFrame();
        }

        internal static void RunStarts()
        {
            while (true)
            {
                var ready = pendingStart.FindAll(mb => mb.m_OnEnableCalled);
                if (ready.Count == 0)
                {
                    return;
                }
                foreach (MonoBehaviour mb in ready)
                {
                    if (!mb.m_OnEnableCalled)
                    {
                        // Turned off by an earlier Start: it starts when it is next enabled.
                        continue;
                    }
                    pendingStart.Remove(mb);
                    mb.m_Started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
        }

        // Update or OnGUI on started scripts that are enabled on active objects.
        internal static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.m_Started && mb.m_OnEnableCalled && !mb.destroyed)
                {
                    Call(mb, name);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.m_GameObject.activeInHierarchy || owner.m_Dying)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == mb)
                {
                    c.stopped = true;
                }
            }
        }

        // Runs a coroutine to its next yield; a yielded IEnumerator runs nested, to its end, first.
        private static void Advance(Coroutine c)
        {
            c.lastFrame = frame;
            c.wait = null;
            while (!c.stopped)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.stopped = true;
                    return;
                }
                if (c.stopped)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.stopped = true;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is WWW))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = y;
                // WaitForSecondsRealtime reads the same stepped clock as WaitForSeconds here;
                // Unity measures it in unscaled real time.
                if (y is WaitForSeconds w)
                {
                    c.resumeAt = Time.s_Time + w.seconds;
                }
                else if (y is WaitForSecondsRealtime r)
                {
                    c.resumeAt = Time.s_Time + r.seconds;
                }
                return;
            }
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _:
                case WaitForSecondsRealtime _:
                    return Time.s_Time >= c.resumeAt - 1e-6;
                case WWW www:
                    return www.isDone;
                case Coroutine other:
                    return other.stopped;
                default:
                    // Any other yield, null included, resumes at the next frame's coroutine step;
                    // Unity resumes WaitForEndOfFrame later in the same frame instead.
                    return true;
            }
        }

        internal static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.stopped && c.lastFrame != frame && Ready(c))
                {
                    Advance(c);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (!Object.IsNull(obj))
            {
                destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
            }
        }

        internal static void EndFrame()
        {
            DestroyDue();
            if (quitRequested)
            {
                // As the player quits: PlayerPrefs are written and every object is destroyed.
                quitRequested = false;
                // No OnApplicationQuit message is sent here; Unity sends it to the scripts before
                // the player quits.
                hasQuit = true;
                pendingScene = null;
                PlayerPrefs.Save();
                DestroyRoots(true);
            }
            if (pendingScene.HasValue)
            {
                var scene = pendingScene.Value;
                pendingScene = null;
                LoadNow(scene);
            }
            Input.EndFrame();
        }

        internal static void DestroyDue()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = destroyQueue.FindAll(d => d.Value <= Time.s_Time + 1e-6);
                if (due.Count == 0)
                {
                    break;
                }
                destroyQueue.RemoveAll(d => d.Value <= Time.s_Time + 1e-6);
                foreach (KeyValuePair<Object, double> d in due)
                {
                    DestroyNow(d.Key);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            // Destroying a Transform is silently ignored here; Unity also keeps the Transform but
            // logs an error saying the game object should be destroyed instead.
            if (Object.IsNull(obj) || obj is Transform)
            {
                return;
            }
            if (obj is GameObject go)
            {
                // Destroy on an asset does nothing here; Unity refuses it too but logs an error
                // that destroying assets is not permitted.
                if (!go.isAsset)
                {
                    DestroyGameObject(go);
                }
            }
            else if (obj is Component c)
            {
                if (!c.m_GameObject.isAsset)
                {
                    DestroyComponent(c);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var tree = new List<GameObject>();
            Collect(root, tree);
            var scripts = new List<MonoBehaviour>();
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        scripts.Add(mb);
                    }
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                Disable(mb);
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.m_Awoken)
                {
                    Call(mb, "OnDestroy");
                }
            }
            Transform parent = root.m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(root.m_Transform);
            }
            foreach (GameObject go in tree)
            {
                objects.Remove(go);
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                behaviours.Remove(mb);
                pendingStart.Remove(mb);
            }
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, tree);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                if (mb.m_Awoken)
                {
                    Call(mb, "OnDestroy");
                }
                behaviours.Remove(mb);
                pendingStart.Remove(mb);
            }
            c.m_GameObject.components.Remove(c);
            c.destroyed = true;
        }

        private static void Disable(MonoBehaviour mb)
        {
            mb.m_Dying = true;
            StopCoroutines(mb);
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void RequestScene(string name, int index)
        {
            foreach (var scene in scenes)
            {
                // Only an exact registered name or build index matches here; Unity's LoadScene
                // also accepts a scene's path.
                if (name != null ? scene.name == name : scene.index == index)
                {
                    pendingScene = scene;
                    return;
                }
            }
            Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
        }

        // Destroys what is not kept with DontDestroyOnLoad, then builds the new scene.
        private static void LoadNow((string name, int index, Action build) scene)
        {
            DestroyRoots(false);
            activeScene = scene.index;
            Build(scene.build);
        }

        internal static void Build(Action build)
        {
            Suspend();
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
                Resume();
            }
        }

        // Every root object with its hierarchy; those kept with DontDestroyOnLoad only if all.
        private static void DestroyRoots(bool all)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.m_Transform.m_Parent == null && (all || !go.dontDestroy))
                {
                    DestroyNow(go);
                }
            }
        }

        internal static void Clear()
        {
            DestroyRoots(true);
            objects.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            activeScene = -1;
            pendingScene = null;
            frame = 0;
            quitRequested = false;
            hasQuit = false;
            suspended = 0;
            building = 0;
            Time.s_Time = 0;
        }
    }
}
