/*
 * Writes each nogging's XDistance setting as the distance, measured with the stored x direction,
 * from the earliest start point in its row.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Services;

internal class DistanceFromStartSetter
{
    private readonly XYZ _xDirection;

    public DistanceFromStartSetter(XYZ xDirection)
    {
        _xDirection = xDirection;
    }

    public void Set(List<HorizontalFrameSegment> oneRowNoggings)
    {
        // Start points are sorted by the direction comparer, and the first one is the row origin.
        // An empty list gives null here, but the loop below then never runs.
        var firstNoggingInRow = oneRowNoggings
            .Select(x => x.ProfileCurve.GetStartPoint())
            .OrderBy(x => x, new XYZ_ByDirectionComparer(_xDirection))
            .FirstOrDefault();

        foreach (var nogging in oneRowNoggings)
        {
            var xDist = PointUtils.GetDistance(firstNoggingInRow, nogging.ProfileCurve.GetStartPoint(), _xDirection);
            nogging.SetSetting(GLOBAL_PARAMETERS.XDistance, xDist);
        }
    }
}
