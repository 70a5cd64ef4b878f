/*
 * Which elements a numbering step marks: structural framing or structural connections.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// Sorts numbering steps by the elements they mark. The id, wall-mark and assembly-name steps
    /// count as framing, and only the connections step counts as connections. The CNC-position and
    /// start-to-end steps are neither.
    /// </summary>
    public static class SortAndNumberingTypeExtensions
    {
        public static bool IsStrFramingRelated(this SortAndNumberingType type)
        {
            // Steps added to the enum later count as framing only if they are listed here.
            return type == SortAndNumberingType.SortStrFramingById
                   || type == SortAndNumberingType.SortStrFramingByWallMark
                   || type == SortAndNumberingType.SortStrFramingByAssemblyName;
        }

        public static bool IsStrConnectionsRelated(this SortAndNumberingType type)
        {
            return type == SortAndNumberingType.SortStrConnectionsByMark;
        }
    }
}
