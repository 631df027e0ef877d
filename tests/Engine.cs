// The stand-in engine as the tests' host: a fresh data folder and a clean engine for each test,
// the host's scene builders, and no parallel tests (the engine is one static world).
using Dalrero.RollingPharaoh;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "pharaoh-test-" + Guid.NewGuid().ToString("N"));
        protected readonly List<string> Log = new List<string>();

        protected EngineTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
            EngineHost.EchoLog = false;
            EngineHost.Reset();
            Scenes.RegisterAll();
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            if (Directory.Exists(DataPath))
            {
                Directory.Delete(DataPath, true);
            }
        }

        /// <summary>Loads a scene as the host does.</summary>
        protected void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Wait(0.5f);
        }

        /// <summary>Starts a level of the classical mode in the Game scene and lets it settle.</summary>
        protected void Play(int level)
        {
            GameController.CurModeType = GameModeType.Classical;
            ClassicalModeOrder.CurLevel = level;
            Load("Game");
            Wait(1.5f);
        }

        /// <summary>Runs frames and keeps the log lines they wrote.</summary>
        protected void Wait(float seconds)
        {
            EngineHost.Wait(seconds);
            Log.AddRange(EngineHost.TakeLog());
        }

        /// <summary>A typed host command (click, swipe, key, touch, type, wait).</summary>
        protected void Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Program.Run(command);
                Log.AddRange(EngineHost.TakeLog());
            }
        }

        protected static bool Active(string name)
        {
            return EngineHost.Find(name) != null;
        }

        protected static string TextOf(string name)
        {
            return EngineHost.Find(name).GetComponent<UnityEngine.UI.Text>().text;
        }
    }
}
