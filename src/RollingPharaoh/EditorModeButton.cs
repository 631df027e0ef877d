/*
 * Sets SceneEditor.CurMode to the LayoutEditor mode chosen in the Inspector whenever the button on
 * this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalrero.RollingPharaoh
{
    public class EditorModeButton : MonoBehaviour
    {
        [SerializeField]
        private LayoutEditor.ModeType mode;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnSelect);
        }

        public void OnSelect()
        {
            SceneEditor.CurMode = mode;
        }
    }
}
