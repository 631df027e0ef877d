// Builder of the First scene.
namespace Host
{
    public static partial class Scenes
    {
        static void BuildFirst()
        {
        }
    }
}
