namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>Which height of an element's bounding box an elevation is taken at.</summary>
    public enum ElevationPositionType
    {
        Bottom,
        Center,
        Top
    }
}
