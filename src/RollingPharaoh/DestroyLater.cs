/*
 * Destroys its own game object existTime seconds after Start.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// 延时删掉自己
    /// </summary>
    public class DestroyLater : MonoBehaviour
    {

        [SerializeField]
        float existTime;

        void Start()
        {
            Destroy(this.gameObject, existTime);
        }
    }
}
