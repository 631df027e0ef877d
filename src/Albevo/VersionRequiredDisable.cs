/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Albevo {
    public class VersionRequiredDisable : MonoBehaviour {
    }
}
