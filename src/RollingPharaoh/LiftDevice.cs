using System;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A lift that triggers raise and lower. Raised it is floor; lowered it is no floor, and a
    /// lift lowered under the block kills it. Its start status is info "T" (raised) or "F".
    /// </summary>
    public class LiftDevice : BaseDevice, IStatus, IMachine
    {
        /// <summary>
        /// The part that goes down, by lowerDepth (local units) when lowered.
        /// </summary>
        [SerializeField]
        private Transform model;

        [SerializeField]
        private float lowerDepth = 3f;

        private bool isRaised;

        public bool CurStatus
        {
            get { return isRaised; }
        }

        public override void Init(DeviceInfo deviceInfo)
        {
            base.Init(deviceInfo);
            ChangeStatus(Info == "T");
        }

        public void ChangeStatus(bool status)
        {
            isRaised = status;
            model.localPosition = new Vector3(0f, status ? 0f : -lowerDepth, 0f);
        }

        /// <summary>
        /// Moved by a trigger: lowering it under a block kills that block.
        /// </summary>
        public void Switch(bool status)
        {
            ChangeStatus(status);
            if (!status && IsPlayerOn)
            {
                KillPlayer();
            }
        }

        protected override Action Enter(PlayerStatus status)
        {
            if (!isRaised)
            {
                KillPlayer();
            }

            return null;
        }
    }
}
