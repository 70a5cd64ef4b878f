/*
 * Groups the connection types of a smart detail rule: none or a valid connection, the L/T joins of
 * one host category, the joins within a single category, connections by element faces, virtual
 * intersections, placement between elements without intersection, own nested connections and the
 * connections found at intersection points. Also gives the L/T join a configuration category uses.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static partial class ConnectionTypeExtensions
    {
        public static bool IsValidConnection(this ConnectionType connectionType)
            => connectionType != ConnectionType.none;

        public static bool IsLtJoins(this ConnectionType connectionType)
            => connectionType is ConnectionType.WallJoins or ConnectionType.PartJoins
                or ConnectionType.StrFramingJoins or ConnectionType.StrColumnToStrFramingJoins;

        /// <summary>
        /// Joins between elements of one category; column to framing joins span two.
        /// </summary>
        public static bool IsSingleCategoryJoins(this ConnectionType connectionType)
            => connectionType is ConnectionType.WallJoins or ConnectionType.PartJoins or ConnectionType.StrFramingJoins;

        public static bool IsFacesConnection(this ConnectionType connectionType)
            => connectionType is ConnectionType.TopAndBottomFaces or ConnectionType.StartAndEndFaces;

        public static bool IsVirtualIntersectionType(this ConnectionType connectionType)
            => connectionType is ConnectionType.Vertical or ConnectionType.Horizontal or ConnectionType.StartEndVirtualIntersection;

        public static bool IsNonIntersectionConnectionType(this ConnectionType connectionType)
            => connectionType is ConnectionType.VerticalNoIntersection or ConnectionType.HorizontalNoIntersection;

        public static bool IsOwnNestedConnection(this ConnectionType connectionType)
            => connectionType is ConnectionType.VerticalOwnNestedConnections or ConnectionType.HorizontalOwnNestedConnections;

        public static bool IsVertical(this ConnectionType connectionType)
            => connectionType is ConnectionType.Vertical or ConnectionType.VerticalNoIntersection
                or ConnectionType.VerticalOwnNestedConnections or ConnectionType.VerticalConnections
                or ConnectionType.VerticalParallelElementBelowAbove;

        public static bool IsHorizontal(this ConnectionType connectionType)
            => connectionType is ConnectionType.Horizontal or ConnectionType.HorizontalNoIntersection
                or ConnectionType.HorizontalOwnNestedConnections or ConnectionType.HorizontalConnections
                or ConnectionType.HorizontalRealIntersection or ConnectionType.HorizontalGapIntersection
                or ConnectionType.HorizontalParallelElement;

        /// <summary>
        /// Connections that search the connected element from the intersection point of a point
        /// based detail: the virtual and real intersections and the T &amp; B, L &amp; R and
        /// Start &amp; End connections.
        /// </summary>
        public static bool IsConnectedByIntersectionPointBased(this ConnectionType connectionType)
            => connectionType.IsVirtualIntersectionType()
               || connectionType is ConnectionType.HorizontalRealIntersection or ConnectionType.VerticalConnections
                   or ConnectionType.HorizontalConnections or ConnectionType.StartEndConnections;

        /// <summary>
        /// The L/T join that configurations of the category may use, or null when the category
        /// has none.
        /// </summary>
        public static ConnectionType? GetLtJoinFromCategory(BuiltInCategory configurationCategory)
        {
            switch (configurationCategory)
            {
                case BuiltInCategory.OST_Walls:
                    return ConnectionType.WallJoins;
                case BuiltInCategory.OST_Parts:
                    return ConnectionType.PartJoins;
                case BuiltInCategory.OST_StructuralFraming:
                    return ConnectionType.StrFramingJoins;
                case BuiltInCategory.OST_StructuralColumns:
                    return ConnectionType.StrColumnToStrFramingJoins;
                default:
                    return null;
            }
        }

        public static bool IsConfigurationOfCategoryIsAllowedToHaveEndConnections(this BuiltInCategory configurationCategory)
            => GetLtJoinFromCategory(configurationCategory).HasValue;
    }
}
