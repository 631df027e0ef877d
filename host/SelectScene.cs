// Builder of the Select scene.
namespace Host
{
    public static partial class Scenes
    {
        static void BuildSelect()
        {
        }
    }
}
