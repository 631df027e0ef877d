/*
 * Editor mode that places devices of the chosen type. A preview DeviceItem, kept outside
 * DeviceManager's list, follows the touch. On release the type is applied to the touched cell
 * through DeviceManager, or the landing point is moved for PlayerLand.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh.LayoutEditor
{
    public class DeviceTypeMode : ModeAction
    {
        private DeviceType selectedType = DeviceType.None;
        /// <summary>
        /// Changing the type retypes the existing preview, or creates it on first use, and switches
        /// status-capable previews on.
        /// </summary>
        public DeviceType SelectedType
        {
            get
            {
                return selectedType;
            }
            set
            {
                if (selectedType != value)
                {
                    selectedType = value;
                    if (ItemPrefab != null)
                    {
                        ItemPrefab.ChangeType(selectedType);
                    }
                    else
                    {
                        ItemPrefab = DeviceItem.CreateItem(selectedType, lastCoor);
                    }
                    ItemPrefab.ChangeStatus(true);
                }
            }
        }

        private DeviceItem itemPrefab = null;
        /// <summary>
        /// Replacing the preview destroys the previous preview's GameObject.
        /// </summary>
        public DeviceItem ItemPrefab
        {
            get { return itemPrefab; }
            protected set
            {
                if (itemPrefab != value)
                {
                    if (itemPrefab != null)
                    {
                        Object.Destroy(itemPrefab.gameObject);
                    }
                    itemPrefab = value;
                }
            }
        }

        private Coordinate lastCoor = Coordinate.zero;

        public override void OnTouchDown(Coordinate coor)
        {
            SetPrefabActive(true);
            MovePrefabTo(coor);
        }

        public override void OnTouch(Coordinate coor)
        {
            MovePrefabTo(coor);
        }

        /// <summary>
        /// For PlayerLand no item is created, the preview stays visible and active is not updated;
        /// other types store the placed or retyped item in active and hide the preview.
        /// </summary>
        public override void OnTouchUp(Coordinate coor)
        {
            MovePrefabTo(coor);
            var type = SelectedType;
            if (type == DeviceType.PlayerLand)
            {
                DeviceManager.Instance.LandCoor = coor;
            }
            else
            {
                active = DeviceManager.CreateDevice(type, coor);
                SetPrefabActive(false);
            }
        }


        public override void OnCancel()
        {
            SetPrefabActive(false);
        }

        protected void MovePrefabTo(Coordinate coor)
        {
            if (ItemPrefab != null)
            {
                // Passes ignoreRepeat so the preview can overlap existing items.
                ItemPrefab.MoveTo(coor, true);
            }
        }

        protected void SetPrefabActive(bool targetActive)
        {
            if (ItemPrefab != null)
            {
                ItemPrefab.gameObject.SetActive(targetActive);
            }
        }
    }
}
