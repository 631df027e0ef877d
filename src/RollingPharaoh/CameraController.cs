/*
 * Stores the current camera view mode in a private static field that starts as Classic and is
 * exposed read-only.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class CameraController : MonoBehaviour
    {
        public enum ViewType
        {
            Classic,
            FollowPlayer,
            LookDown,
        }

        static ViewType curType = ViewType.Classic;
        public static ViewType CurType
        {
            get { return curType; }
        }
    }
}
