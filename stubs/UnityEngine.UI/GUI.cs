// Stand-in for Unity's immediate-mode UnityEngine.GUI, GUISkin and GUIStyle (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// Nothing is drawn. A GUI.Button answers true once for the label the host clicked
    /// (EngineHost.Click with a name no active object has), during the frame after the click;
    /// the label's trailing spaces, which a typed command cannot end in, are not compared.
    /// </summary>
    public class GUI
    {
        private static readonly GUISkin defaultSkin = new GUISkin();
        private static GUISkin currentSkin = defaultSkin;

        // Label clicked by the host, answered by the next matching Button in this frame.
        internal static string pendingLabel;

        static GUI()
        {
            EngineHost.FrameEnded += () => pendingLabel = null;
            EngineHost.Resetting += () =>
            {
                pendingLabel = null;
                currentSkin = defaultSkin;
            };
        }

        /// <summary>
        /// Setting null brings back the default skin, as in Unity.
        /// </summary>
        public static GUISkin skin
        {
            get { return currentSkin; }
            set { currentSkin = value != null ? value : defaultSkin; }
        }

        public static bool Button(Rect position, string text)
        {
            if (pendingLabel == null || pendingLabel != text.TrimEnd())
            {
                return false;
            }
            pendingLabel = null;
            return true;
        }
    }

    public class GUISkin : ScriptableObject
    {
        [SerializeField]
        private GUIStyle m_button = new GUIStyle();

        public GUIStyle button { get { return m_button; } }
    }

    [System.Serializable]
    public class GUIStyle
    {
        [SerializeField]
        private int m_FontSize;

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }
}
