/*
 * Computes elevations and point coordinates for Revit elements. All elevation methods go through
 * GetZ, which takes a height from the bounding box, or from the base level plus an offset. The
 * level-relative variants then subtract a reference level's elevation in FromLevel; GetLevel and
 * GetLevelAbove choose that level. CalculateCoordinatess reads the location curve or point and
 * converts it to shared coordinates when asked, then to the document's units. The constructor
 * keeps no state, so calls can come in any order, and a missing box or level yields NaN rather
 * than an exception.
 */
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Elevations of elements, from their bounding box: in project coordinates, in shared coordinates,
    /// or relative to their level (or the level above it). NaN when an element has no bounding box.
    /// </summary>
    public class CalculateCoordinates
    {
        /// <summary>The elevations are read from the elements' own documents; neither argument changes them.</summary>
        public CalculateCoordinates(UIApplication uiApp, bool initProgress)
        {
        }

        /// <summary>The elevation in the project's (internal) coordinates.</summary>
        public double CalculateProjectElevation(Element element, BoundingBoxXYZ precalculatedBBox, ElevationPositionType position)
        {
            // A null precalculatedBBox makes GetZ read the element's own bounding box; passing one
            // saves that lookup when several heights of one element are wanted.
            return GetZ(element, precalculatedBBox, position);
        }

        /// <summary>The elevation in shared coordinates: the project elevation plus the elevation of the shared base point.</summary>
        public double CalculateSharedElevation(Element element, BoundingBoxXYZ precalculatedBBox, ElevationPositionType position)
        {
            // The position of the internal origin gives the shared elevation offset, so a project
            // Z of 3.0 with an origin elevation of 100.0 yields 103.0.
            return GetZ(element, precalculatedBBox, position) + LocationUtils.GetProjectPositionForPoint(element.Document, XYZ.Zero).Elevation;
        }

        /// <summary>
        /// A null level falls back to the element's own level; if the element has none, FromLevel
        /// returns NaN.
        /// </summary>
        public double CalculateLevelElevationTopBoundingBox(Element element, Level level, bool useProjectElevation, BoundingBoxXYZ precalculatedBBox) =>
            FromLevel(element, level ?? GetLevel(element), useProjectElevation, precalculatedBBox, ElevationPositionType.Top);

        public double CalculateLevelElevationCenterBoundingBox(Element element, Level level, bool useProjectElevation, BoundingBoxXYZ precalculatedBBox) =>
            FromLevel(element, level ?? GetLevel(element), useProjectElevation, precalculatedBBox, ElevationPositionType.Center);

        public double CalculateLevelElevationBottomBoundingBox(Element element, Level level, bool useProjectElevation, BoundingBoxXYZ precalculatedBBox) =>
            FromLevel(element, level ?? GetLevel(element), useProjectElevation, precalculatedBBox, ElevationPositionType.Bottom);

        /// <summary>Relative to the level above the given level (or the element's level).</summary>
        public double CalculateLevelAboveElevationTopBoundingBox(Element element, Level level, bool useProjectElevation, BoundingBoxXYZ precalculatedBBox) =>
            FromLevel(element, GetLevelAbove(level ?? GetLevel(element)), useProjectElevation, precalculatedBBox, ElevationPositionType.Top);

        /// <summary>
        /// When there is no level above (the element sits on the topmost level), the result is NaN.
        /// </summary>
        public double CalculateLevelAboveElevationCenterBoundingBox(Element element, Level level, bool useProjectElevation, BoundingBoxXYZ precalculatedBBox) =>
            FromLevel(element, GetLevelAbove(level ?? GetLevel(element)), useProjectElevation, precalculatedBBox, ElevationPositionType.Center);

        public double CalculateLevelAboveElevationBottomBoundingBox(Element element, Level level, bool useProjectElevation, BoundingBoxXYZ precalculatedBBox) =>
            FromLevel(element, GetLevelAbove(level ?? GetLevel(element)), useProjectElevation, precalculatedBBox, ElevationPositionType.Bottom);

        /// <summary>
        /// The coordinates of the element's start, middle or end ("x; y; z", in the document's
        /// length unit, rounded): in shared coordinates east/west, north/south and elevation, in
        /// project coordinates as they are. A point-based element has one point for all three;
        /// an element without a location gives an empty text.
        /// </summary>
        public string CalculateCoordinatess(Element element, CurveCalculationtype pointType)
        {
            XYZ point;
            // A location curve lets the three point types pick different points; a location point
            // does not.
            if (element.Location is LocationCurve locationCurve && locationCurve.Curve != null)
            {
                Curve curve = locationCurve.Curve;
                switch (pointType)
                {
                    case CurveCalculationtype.SharedStartPoint:
                    case CurveCalculationtype.ProjectStartPoint:
                        point = curve.GetEndPoint(0);
                        break;
                    case CurveCalculationtype.SharedEndPoint:
                    case CurveCalculationtype.ProjectEndPoint:
                        point = curve.GetEndPoint(1);
                        break;
                    // Both middle-point types land here: normalized parameter 0.5 is halfway along
                    // the curve's parameter range.
                    default:
                        point = curve.Evaluate(0.5, true);
                        break;
                }
            }
            else if (element.Location is LocationPoint locationPoint)
            {
                // A point-based element gives this one point for start, middle and end alike.
                point = locationPoint.Point;
            }
            else
            {
                return string.Empty;
            }

            // The point type decides only the coordinate system here; which point was chosen
            // above.
            bool shared = pointType == CurveCalculationtype.SharedStartPoint || pointType == CurveCalculationtype.SharedMiddlePoint || pointType == CurveCalculationtype.SharedEndPoint;
            double[] values;
            if (shared)
            {
                ProjectPosition position = LocationUtils.GetProjectPositionForPoint(element.Document, point);
                values = new[] { position.EastWest, position.NorthSouth, position.Elevation };
            }
            else
            {
                values = new[] { point.X, point.Y, point.Z };
            }
            // Each value is converted from internal units and rounded, then formatted in the
            // current culture, so the decimal separator follows the user's settings; "; " keeps it
            // apart from a decimal comma.
            return string.Join("; ", values.Select(v => MyUnit.CovertFromApiWithRoundingLengthOnly(v, element.Document).ToString(CultureInfo.CurrentCulture)));
        }

        private static double FromLevel(Element element, Level level, bool useProjectElevation, BoundingBoxXYZ precalculatedBBox, ElevationPositionType position)
        {
            if (level == null)
            {
                return double.NaN;
            }
            // Example: a box top at 12.0 over a level whose chosen elevation is 10.0 gives 2.0.
            // useProjectElevation picks ProjectElevation instead of Elevation.
            return GetZ(element, precalculatedBBox, position) - (useProjectElevation ? level.ProjectElevation : level.Elevation);
        }

        private static double GetZ(Element element, BoundingBoxXYZ precalculatedBBox, ElevationPositionType position)
        {
            // BaseLevelOffset ignores any bounding box: the offset comes from the instance
            // elevation parameter, else the wall base offset, else 0.
            if (position == ElevationPositionType.BaseLevelOffset)
            {
                Level baseLevel = GetLevel(element);
                Parameter offset = element.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM) ?? element.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET);
                return baseLevel == null ? double.NaN : baseLevel.ProjectElevation + (offset?.AsDouble() ?? 0);
            }
            // get_BoundingBox(null) gives the model bounding box, not the one of a view.
            BoundingBoxXYZ box = precalculatedBBox ?? element.get_BoundingBox(null);
            if (box == null)
            {
                return double.NaN;
            }
            switch (position)
            {
                // Bottom and BottomOfBoundingBox give the same height; the default branch serves
                // Center, because BaseLevelOffset has already returned.
                case ElevationPositionType.Bottom:
                case ElevationPositionType.BottomOfBoundingBox:
                    return box.Min.Z;
                case ElevationPositionType.Top:
                    return box.Max.Z;
                default:
                    return (box.Min.Z + box.Max.Z) / 2;
            }
        }

        private static Level GetLevel(Element element)
        {
            // An element without a level has an invalid LevelId, which yields null here.
            return element.Document.GetElement(element.LevelId) as Level;
        }

        private static Level GetLevelAbove(Level level)
        {
            if (level == null)
            {
                return null;
            }
            // Only levels strictly higher by Elevation count, and the lowest of them is taken, so
            // a level at the same elevation is skipped.
            return new FilteredElementCollector(level.Document).OfClass(typeof(Level)).Cast<Level>()
                .Where(l => l.Elevation > level.Elevation).OrderBy(l => l.Elevation).FirstOrDefault();
        }
    }
}
