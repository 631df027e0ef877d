using System;
using System.Collections.Generic;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// A switch pressed by the block in any pose. Each press moves every linked lift: per link,
    /// info "TF" only raises it, "FT" only lowers it, "FF" (or no info) toggles it.
    /// </summary>
    public class SingleTriggerDevice : BaseDevice
    {
        protected virtual bool CanPress(PlayerStatus status)
        {
            return true;
        }

        protected override Action Enter(PlayerStatus status)
        {
            if (!CanPress(status) || Targets == null)
            {
                return null;
            }

            List<LiftDevice> lifts = new List<LiftDevice>();
            List<bool> lastStatus = new List<bool>();
            for (int i = 0; i < Targets.Length; i++)
            {
                LiftDevice lift = SceneMap.Instance.GetDevice(Targets[i]) as LiftDevice;
                if (lift == null)
                {
                    continue;
                }

                string link = Info != null && Info.Length >= i * 2 + 2 ? Info.Substring(i * 2, 2) : "FF";
                bool newStatus = link == "TF" ? true : (link == "FT" ? false : !lift.CurStatus);
                lifts.Add(lift);
                lastStatus.Add(lift.CurStatus);
                lift.Switch(newStatus);
            }

            return () =>
            {
                for (int i = lifts.Count - 1; i >= 0; i--)
                {
                    lifts[i].ChangeStatus(lastStatus[i]);
                }
            };
        }
    }
}
