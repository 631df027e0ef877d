/*
 * Serializable records pair a DeviceType with one scene object or with several prefabs, and a
 * prefab asset loaded from Resources on first use holds the table of prefab lists.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    [System.Serializable]
    public class ObjectDeviceType
    {
        public DeviceType type;
        public GameObject sceneObj;
    }

    [System.Serializable]
    public class DeviceToType
    {
        public DeviceType type;
        public GameObject[] prefabs;
    }

    public class OldDevicePrefab : MonoBehaviour
    {
        public const string OldDevicePrefabPath = "Prefabs/OldDevice/OldDevicePrefab";

        static OldDevicePrefab instance;
        public static OldDevicePrefab Instance
        {
            // The first access loads the asset at OldDevicePrefabPath and caches it; if the load
            // returns null, nothing is cached and the next access loads again.
            get { return instance ?? (instance = Resources.Load<OldDevicePrefab>(OldDevicePrefabPath)); }
        }

        [SerializeField]
        private DeviceToType[] devicePrefabs;
    }
}
