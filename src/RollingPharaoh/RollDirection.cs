namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Parsed by name from UI events. Up is +y on the grid, Right is +x.
    /// </summary>
    public enum RollDirection
    {
        None,
        Up,
        Down,
        Left,
        Right,
    }
}
