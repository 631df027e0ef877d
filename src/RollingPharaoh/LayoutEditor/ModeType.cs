namespace Dalrero.RollingPharaoh.LayoutEditor
{
    /// <summary>
    /// The editor's modes, each a key of Selection's mode table: place a device type, flip a
    /// status, select a device, set the selected device's targets.
    /// </summary>
    public enum ModeType
    {
        SetType,
        Status,
        Select,
        Targets,
    }
}
