/*
 * Sprite marker that follows a target transform every frame, tagHeight above it. Appear sets the
 * target, shows the marker with the arrow sprite from ColorManager and shows the menu manager's
 * switch button; Disappear hides both. If there is no menu manager, only the marker changes.
 */
namespace Dalrero.RollingPharaoh
{
    using UnityEngine;

    [RequireComponent(typeof(SpriteRenderer))]
    public class SplitTag : MonoBehaviour
    {
        [SerializeField]
        private float tagHeight = 1f;

        private Transform targetTran;

        private MenuManager menuManager;

        public void SetTarget(Transform p_targetTran)
        {
            targetTran = p_targetTran;
        }

        void Awake()
        {
            menuManager = MenuManager.Instance;
        }

        void Update()
        {
            // Reads targetTran every frame, so a target must be set through SetTarget or Appear
            // before the object is active.
            transform.position = targetTran.position + new Vector3(0, tagHeight, 0);
        }

        public void Appear(Transform p_targetTran)
        {
            SetTarget(p_targetTran);
            // If the object has never been active, this call runs Awake, so menuManager is filled
            // in before the check below.
            gameObject.SetActive(true);

            GetComponent<SpriteRenderer>().sprite = ColorManager.GetArrow();

            if (menuManager != null)
            {
                if (menuManager.SwitchButtonObj != null)
                {
                    menuManager.SwitchButtonObj.SetActive(true);
                }
            }
        }

        public void Disappear()
        {
            gameObject.SetActive(false);

            if (menuManager != null)
            {
                if (menuManager.SwitchButtonObj != null)
                {
                    menuManager.SwitchButtonObj.SetActive(false);
                }
            }
        }
    }
}
