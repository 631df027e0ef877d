using System.Collections.Generic;
using UnityEngine;
using Dalrero.Generic;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    /// <summary>
    /// Shows the tags of the active item: an active tag over the item and a target tag over each
    /// of its targets, by trigger status for triggers. The tags are children of this object.
    /// </summary>
    public class TargetTagsManager : Singleton<TargetTagsManager>
    {
        private readonly List<TargetTagsObject> tags = new List<TargetTagsObject>();

        /// <summary>
        /// The item whose tags are shown; null when the last shown cell was empty.
        /// </summary>
        public DeviceItem ActiveItem { get; private set; }

        /// <summary>
        /// Makes the item at the cell active and shows its tags; an empty cell clears them.
        /// </summary>
        public void ShowTags(Coordinate coor)
        {
            ActiveItem = DeviceManager.Instance.Find(coor);
            ShowTags();
        }

        /// <summary>
        /// Redraws the tags of the active item, so changed targets show.
        /// </summary>
        public void ShowTags()
        {
            HideTags();
            if (ActiveItem == null)
            {
                return;
            }

            AddTag(TargetTagsObject.CreateActiveTag(transform), ActiveItem.CurCoor);
            if (ActiveItem.TargetsInfo != null)
            {
                foreach (var info in ActiveItem.TargetsInfo)
                {
                    AddTag(TargetTagsObject.CreateTag(ActiveItem.CurType, info.status, transform), info.CurCoor);
                }
            }
        }

        /// <summary>
        /// Removes the tags but keeps the active item, so ShowTags() can bring them back.
        /// </summary>
        public void HideTags()
        {
            tags.ForEach(tag => tag.Clear());
            tags.Clear();
        }

        void AddTag(TargetTagsObject tag, Coordinate coor)
        {
            tag.SetPosition(coor);
            tags.Add(tag);
        }
    }
}
