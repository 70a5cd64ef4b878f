namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>Which height of an element's bounding box an elevation is taken at.</summary>
    public enum ElevationPositionType
    {
        Bottom,
        Center,
        Top,
        /// <summary>The bottom of the bounding box, as Bottom.</summary>
        BottomOfBoundingBox,
        /// <summary>The element's base: its level's elevation plus its offset from that level, not its bounding box.</summary>
        BaseLevelOffset
    }
}
