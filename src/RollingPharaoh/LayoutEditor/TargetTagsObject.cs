/*
 * Marker for the layout editor, loaded as a prefab from Resources under TagDir and instantiated
 * under a given root. CreateTag picks a status-specific target tag for the two trigger device
 * types and the plain target tag otherwise; SetPosition places it ShowHeight above a coordinate.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    /// <summary>
    /// 目标标签
    /// </summary>
    public class TargetTagsObject : MonoBehaviour
    {
        public const string TagDir = "LayoutEditor/Prefabs/Tags/";
        public const string ActiveTagName = "ActiveTag";
        public const string TargetTagName = "TargetTag";

        public const float ShowHeight = 1.5f;

        /// <summary>
        /// activeType: 当前激活的类型；
        /// status: 如果激活的类型是"灭活"and"广域灭活"的话，表示该灭活的状态；
        /// </summary>
        public static TargetTagsObject CreateTag(DeviceType activeType, int status, Transform tagsRoot)
        {
            // For these types the status is appended to the prefab name, e.g. status 2 loads
            // LayoutEditor/Prefabs/Tags/TargetTag2; other types ignore status.
            if (activeType == DeviceType.SingleTrigger ||
                activeType == DeviceType.StandTrigger)
            {
                return CreateTargetTag(tagsRoot, status);
            }
            else
            {
                return CreateTargetTag(tagsRoot);
            }
        }
        public void SetPosition(Coordinate coor)
        {
            transform.position = coor.ToVector3() + new Vector3(0, ShowHeight);
        }

        public void Clear()
        {
            // Destroys the whole tag object, not only this component.
            Destroy(gameObject);
        }

        #region Create
        public static TargetTagsObject CreateActiveTag(Transform tagsRoot)
        {
            return UnityEngine.Object.Instantiate<TargetTagsObject>(GetTagPrefab(ActiveTagName), tagsRoot);
        }
        static TargetTagsObject CreateTargetTag(Transform tagsRoot)
        {
            return UnityEngine.Object.Instantiate<TargetTagsObject>(GetTagPrefab(TargetTagName), tagsRoot);
        }
        static TargetTagsObject CreateTargetTag(Transform tagsRoot, int status)
        {
            var prefab = GetTagPrefab(TargetTagName + status);
            return UnityEngine.Object.Instantiate<TargetTagsObject>(prefab, tagsRoot);
        }
        #endregion

        static TargetTagsObject GetTagPrefab(string tagName)
        {
            // Resources.Load returns null when no prefab is at the path, so a missing status
            // variant makes the Instantiate call fail.
            return Resources.Load<TargetTagsObject>(TagDir + tagName);
        }
    }
}
