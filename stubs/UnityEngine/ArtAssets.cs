// Stand-in for Unity's Sprite, Font and AudioClip assets (engine not available here): blank placeholders, nothing is drawn or heard.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }
}
