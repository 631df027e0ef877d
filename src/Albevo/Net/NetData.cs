/*
 * Reply envelope: status 0 means success with data as the payload; statuses 1 to 3 are logged as
 * errors.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace Albevo.Net
{
    [System.Serializable]
    public class NetData
    {
        public int status;
        public object data;
    }
}
