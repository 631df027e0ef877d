using System;
using System.Collections.Generic;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A fragile tile. The block standing upright on it breaks it and the fragile tiles it links,
    /// and falls; lying on it, or a split half, is safe. A broken tile is no floor.
    /// </summary>
    public class FallDevice : BaseDevice, IMachine
    {
        private bool isBroken;

        public bool CurStatus
        {
            get { return !isBroken; }
        }

        protected override Action Enter(PlayerStatus status)
        {
            if (isBroken)
            {
                KillPlayer();
                return null;
            }

            if (status != PlayerStatus.Standing)
            {
                return null;
            }

            List<FallDevice> broken = new List<FallDevice>();
            Break(broken);
            if (Targets != null)
            {
                foreach (Coordinate target in Targets)
                {
                    FallDevice linked = SceneMap.Instance.GetDevice(target) as FallDevice;
                    if (linked != null && !linked.isBroken)
                    {
                        linked.Break(broken);
                    }
                }
            }

            KillPlayer();
            return () =>
            {
                broken.ForEach(item => item.SetBroken(false));
            };
        }

        private void Break(List<FallDevice> broken)
        {
            SetBroken(true);
            broken.Add(this);
        }

        /// <summary>
        /// A broken tile drops out of sight; it stays on the map as a switched-off machine.
        /// </summary>
        private void SetBroken(bool broken)
        {
            isBroken = broken;
            gameObject.SetActive(!broken);
        }
    }
}
