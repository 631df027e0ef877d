using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Animation curves kept as an asset in Resources.
    /// </summary>
    [CreateAssetMenu(menuName = "My Resources/CurveData")]
    public class CurveData : ScriptableObject
    {
        const string ResourcesInstancePath = "Data/CurveData";
        static CurveData instance = null;
        public static CurveData Instance
        {
            get
            {
                return instance ?? (instance = Resources.Load<CurveData>(ResourcesInstancePath));
            }
        }

        /// <summary>
        /// The share of a quarter turn done (0..1) against the share of the roll time.
        /// </summary>
        [SerializeField]
        private AnimationCurve playerRollCurve;

        public AnimationCurve PlayerRollCurve
        {
            get { return playerRollCurve; }
        }
    }
}
