/*
 * An ItemsLayout whose items are pharaoh models from PharaohButtonGroup, each wrapped in a copy of
 * pharaohParentPrefab. The layout moves and scales the wrapper, while the model keeps its own
 * local offset and scale. The default stop is the pharaoh in use, and each index change selects
 * that pharaoh in the button group and plays audioName when it is set.
 */
using Dalrero.Generic;

using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class PharaohLayout : ItemsLayout
    {
        [HeaderAttribute("Pharaoh Layout")]
        [SerializeField] PharaohButtonGroup pharaohButtonGroup;
        [SerializeField] Transform pharaohParentPrefab;
        [SerializeField] string audioName;

        [SerializeField]
        Vector3 pharaohLocalPos = Vector3.zero;
        [SerializeField]
        Vector3 pharaohLocalScale = Vector3.one;

        void Awake()
        {
            // Awake runs before OnEnable on the same object, so the items exist when the first
            // scroll value is set.
            InstItems(pharaohButtonGroup.CreateAllPharaohs());
        }

        protected override int GetDefaultIndex()
        {
            return pharaohButtonGroup.LockedIndex;
        }

        protected override void OnIndexChanged(int index)
        {
            base.OnIndexChanged(index);
            pharaohButtonGroup.SetIndex(index);
            if (!string.IsNullOrEmpty(audioName))
            {
                AudioData.PlayAudio(audioName);
            }
        }

        public override void InstItems(Transform[] trans)
        {
            int transNum = trans.Length;
            var parentTrans = new Transform[transNum];
            for (int i = 0; i < transNum; i++)
            {
                var tran = trans[i];
                var parent = GameObject.Instantiate(pharaohParentPrefab, transform);
                // Activated explicitly in case the prefab is saved inactive.
                parent.gameObject.SetActive(true);
                parent.name = tran.name;
                parent.localPosition = Vector3.zero;
                tran.SetParent(parent);
                tran.localPosition = pharaohLocalPos;
                tran.localRotation = Quaternion.identity;
                tran.localScale = pharaohLocalScale;
                parentTrans[i] = parent;
            }
            // The wrappers, not the models, become the layout's items.
            this.itemTrans = parentTrans;
        }
    }
    
}
