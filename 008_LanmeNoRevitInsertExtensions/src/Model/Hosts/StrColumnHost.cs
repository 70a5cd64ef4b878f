/*
 * Adapts a structural column as a point-based host whose dimension lines and reference directions
 * come straight from the element-host level implementations, bypassing the point-based ones.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts;

public class StrColumnHost : PointBasedHost
{
    public StrColumnHost(FamilyInstance element, Document currentProjectDocument)
        : base(element, currentProjectDocument, false)
    {
    }

    protected override void SetDimensionLines(bool calcByLocationLine)
    {
        // The calcByLocationLine argument is ignored; dimension lines are always built with false.
        SetDimensionLinesElementHostLevel(false);
    }

    protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve,
        FramingExtensions4D.Forms.SmartDetails.WorkShop.Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
    {
        return GetReferenceDirectionElementHostLevel(faceSearchingDirection, lengthCurve, heightCurve, location,
            placeOnHostSideValidator, topByProject);
    }
}
