// Builder of the Editor scene.
namespace Host
{
    public static partial class Scenes
    {
        static void BuildEditor()
        {
        }
    }
}
