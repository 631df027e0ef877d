// Stand-in for Standard Assets' Blur image effect (not available here): a plain behaviour, nothing is blurred.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Blur : MonoBehaviour
    {
    }
}
