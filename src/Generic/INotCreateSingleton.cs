namespace Dalrero.Generic
{
    /// <summary>
    /// Marks a singleton that is never created on demand: Instance stays null when none is in the
    /// scene.
    /// </summary>
    public interface INotCreateSingleton
    {
    }
}
