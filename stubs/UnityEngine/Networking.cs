// Stand-in for Unity's UnityEngine.Networking namespace (engine not available here): the game imports it but uses none of its types.
namespace UnityEngine.Networking
{
    // Only makes the namespace exist.
    internal static class NamespaceMarker
    {
    }
}
