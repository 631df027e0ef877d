/*
 * Sets SceneEditor.CurDeviceType to the device type chosen in the Inspector whenever the button on
 * this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
    public class DeviceTypeButton : MonoBehaviour
    {
        [SerializeField]
        private DeviceType dType;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnSelect);
        }

        public void OnSelect()
        {
            SceneEditor.CurDeviceType = dType;
        }
    }
}
