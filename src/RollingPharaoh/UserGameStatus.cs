using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Counts how often the game was launched and how often the select (main) scene was entered,
    /// in PlayerPrefs. Put one in the first scene (a launch) and one in the select scene with
    /// isMainScene set.
    /// </summary>
    public class UserGameStatus : MonoBehaviour
    {
        const string EnterGameKeyName = "UserGameStatus_EnterGameCount";
        const string EnterMainSceneKeyName = "UserGameStatus_EnterMainSceneCount";

        [SerializeField]
        private bool isMainScene;

        public static int EnterGameCount
        {
            get
            {
                return PlayerPrefs.GetInt(EnterGameKeyName);
            }
        }

        public static int EnterMainSceneCount
        {
            get
            {
                return PlayerPrefs.GetInt(EnterMainSceneKeyName);
            }
        }

        void Awake()
        {
            string keyName = isMainScene ? EnterMainSceneKeyName : EnterGameKeyName;
            PlayerPrefs.SetInt(keyName, PlayerPrefs.GetInt(keyName) + 1);
            PlayerPrefs.Save();
        }
    }
}
