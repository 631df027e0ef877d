namespace Dalrero.Generic
{
    /// <summary>
    /// Marks a singleton that is loaded from Resources at "SingletonPrefabs/" plus its type name
    /// when no instance is in the scene.
    /// </summary>
    public interface IPrefabSingleton
    {
    }
}
