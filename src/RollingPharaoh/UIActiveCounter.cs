/*
 * Adjusts a counter on each SetActive call, +1 for true and -1 for false, and keeps the object
 * active while the count is at least 0.
 */
namespace Dalrero.RollingPharaoh
{
    using UnityEngine;

    public class UIActiveCounter : MonoBehaviour
    {
        [SerializeField]
        private int count;

        public void SetActive(bool targetStatus)
        {
            count += targetStatus ? 1 : -1;
            // Starting from 0, false makes it -1 and hides the object; a later true brings it back
            // to 0 and shows it again.
            gameObject.SetActive(count >= 0);
        }
    }
}
