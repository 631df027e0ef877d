/*
 * Holds a static flag that other code reads to tell whether AR is on; it starts false and setting
 * it has no other effect.
 */
using UnityEngine;

namespace Dalrero.RollingPharaoh
{
    public class ARController
    {
        public static bool IsAROpen
        {
            get
            {
                return isAROpen;
            }

            set
            {
                isAROpen = value;
            }
        }

        private static bool isAROpen = false;
    }
}
