/*
 * Holds two string constants, a channel ID and the page address used for sharing.
 */
using Dalrero.Generic.Payment;

namespace Dalrero.RollingPharaoh
{
    public class SDKConfig : UnityEngine.MonoBehaviour
    {
        public const string ChannelID = "10053";
        public const string SharedURL = "https://www.taptap.com/app/48466/review";
    }
}
