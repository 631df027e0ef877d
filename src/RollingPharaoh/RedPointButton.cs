/*
 * Shows a notification dot until the button is clicked once, and stores the click in PlayerPrefs
 * under redPointKeyName. At start the dot appears only if the button was never clicked and the
 * player meets the minimum game launches, map scene entries and highest passed level. Subclasses
 * can override that condition.
 */
namespace Dalrero.RollingPharaoh
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class RedPointButton : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private GameObject redPointObj;

        [SerializeField]
        private int minEnterGame;

        [SerializeField]
        private int minPassLevel;

        [SerializeField]
        private int minEnterSceneMap;

        /// <summary>
        /// The key is the only thing that tells buttons apart, so buttons left on the default share
        /// one clicked state.
        /// </summary>
        [SerializeField]
        private string redPointKeyName = "RedPoint_";
        
        public bool HasClick
        {
            get
            {
                // A missing key counts as not clicked.
                return PlayerPrefs.HasKey(redPointKeyName) ? PlayerPrefs.GetInt(redPointKeyName) != 0 : false;
            }
            private set
            {
                PlayerPrefs.SetInt(redPointKeyName, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        void Start()
        {
            redPointObj.SetActive(!HasClick && CanShowRedPoint());
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The click is recorded while the dot is showing; with the dot hidden and this object
            // active, a click changes nothing.
            if (redPointObj.activeInHierarchy || !gameObject.activeInHierarchy)
            {
                redPointObj.SetActive(false);
                HasClick = true;
            }
        }

        protected virtual bool CanShowRedPoint()
        {
            if (UserGameStatus.EnterGameCount < minEnterGame)
                return false;

            if (UserGameStatus.EnterMainSceneCount < minEnterSceneMap)
                return false;

            if (UserData.Data.GetMaxPassLevel() < minPassLevel)
                return false;

            return true;
        }
    }
}
