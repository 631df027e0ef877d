/*
 * Keeps the object active only if the current level's best star count is at least minStars.
 */
namespace Dalrero.RollingPharaoh
{
    using Albevo;
    using UnityEngine;

    public class PassTimeController : MonoBehaviour
    {
        [SerializeField]
        private int minStars = 1;

        void Start()
        {
            int level = ClassicalModeOrder.CurLevel;
            int stars = UserData.GetBestStar(level);
            gameObject.SetActive(stars >= minStars);
        }
    }
}
