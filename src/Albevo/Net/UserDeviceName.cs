using System;

namespace Albevo.Net
{
    public static class UserDeviceName
    {
        /// <summary>
        /// The device's name, shown as the player's name in the rankings.
        /// </summary>
        public static string UserName
        {
            get { return Environment.MachineName; }
        }
    }
}
