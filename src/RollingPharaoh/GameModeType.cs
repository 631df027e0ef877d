namespace Dalrero.RollingPharaoh
{
    /// <summary>
    /// Empty must stay first: it is the value before any mode is chosen.
    /// </summary>
    public enum GameModeType
    {
        Empty,
        Classical,
        EditorTest,
        MoreMap,
    }
}
