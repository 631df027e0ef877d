// The Game scene's play records: BreakMinStepNB, which PlayerController finds to send a victory's
// best steps or a death's play process; on enable it resends any queue still pending.
using Albevo.Net;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void AddRecords(Transform parent)
        {
            Build.Add<BreakMinStepNB>(Build.Obj("BreakMinStepNB", parent));
        }
    }
}
