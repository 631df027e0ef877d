using System;
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A mover: a block resting on it on a single cell (standing, or a split half) is moved to
    /// its target, the neighbouring cell it points at.
    /// </summary>
    public class TranslationDevice : BaseDevice
    {
        public override void Init(DeviceInfo deviceInfo)
        {
            base.Init(deviceInfo);
            if (Targets != null && Targets.Length > 0)
            {
                // Faces away from the target, as the layout editor shows it.
                transform.rotation = Quaternion.LookRotation(CurCoor.ToVector3() - Targets[0].ToVector3(), Vector3.up);
            }
        }

        protected override Action Enter(PlayerStatus status)
        {
            if (status != PlayerStatus.Lying && Targets != null && Targets.Length > 0)
            {
                PlayerController.Instance.Translate(CurCoor, Targets[0]);
            }

            return null;
        }
    }
}
