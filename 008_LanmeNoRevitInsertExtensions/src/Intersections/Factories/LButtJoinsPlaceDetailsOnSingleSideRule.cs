/*
 * Handles L-butt joins by the rule's X-axis location. Apply clears ConnectionDirection for
 * left/right full, single-sided locations. The provider is picked by rule kind: side rules get a
 * vector along the other member, and end rules get the center-to-end vector used by the butt
 * rules. Each provider returns null unless its location is double-sided and full on its own axis.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace LanmeNo.Revit.InsertExtensions.Intersections.Factories;

public class LButtJoinsPlaceDetailsOnSingleSideRule : IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
{
    private readonly SDRule _rule;

    public LButtJoinsPlaceDetailsOnSingleSideRule(SDRule rule)
    {
        _rule = rule;
    }

    public List<ConnectionData> Apply(List<ConnectionData> joins)
    {
        try
        {
            if (LocationEnumUtils.IsLeftRightFull(_rule.XAxis.Location) &&
                !LocationEnumUtils.IsDoubleSidedLocation(_rule.XAxis.Location) && joins != null)
            {
                joins.Where(x => x.ConnectionDirection.HasValue)
                    .ForEachExt(x => { x.ConnectionDirection = null; });
            }
        }
        catch
        {
            //Ignored
        }

        return joins;
    }

    public Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
    {
        // Side rules are checked first, so a rule that counts as both a side rule and an end rule
        // gets the left/right provider.
        if (_rule.IsSideRule())
        {
            return GetSearchingDirectionLeftOrRightFromLButPerspective;
        }

        if (_rule.IsEndRule())
        {
            return GetSearchingDirectionStartEndFromLButPerspective;
        }

        return (l1, l2, p, h) => null;
    }

    private XYZ GetSearchingDirectionLeftOrRightFromLButPerspective(Line mainLine, Line otherElementLine, XYZ endPoint,
        ElementHost elementHost)
    {
        if (LocationEnumUtils.IsDoubleSidedLocation(_rule.XAxis.Location) &&
            LocationEnumUtils.IsLeftRightFull(_rule.XAxis.Location))
        {
            // Offset from the length-curve center to the joint end; the width curve is moved by
            // this offset and then tested against the other member's first end point.
            var sideVectorDir = endPoint - elementHost.LengthCurve.GetCenter();

            var isPointInLine0 = elementHost.WidthCurve.MoveLine(sideVectorDir).IsPointInLine(otherElementLine.GetEndPoint(0));
            // Whichever end of the other line lies on the moved width line becomes indexPoint0.
            // Math.Abs(indexPoint0 - 1) maps 0 to 1 and 1 to 0. For example, if end 0 touches, the
            // direction is end 1 minus end 0, pointing away from the joint.
            var indexPoint0 = isPointInLine0 ? 0 : 1;
            var indexPoint1 = Math.Abs(indexPoint0 - 1);

            var direction = (otherElementLine.GetEndPoint(indexPoint1) - otherElementLine.GetEndPoint(indexPoint0))
                .Normalize();

            // This connection-type setting flips the vector so the detail goes to the other side
            // of the joint.
            if (_rule.ConnTypeSettings.PlaceDetailOnOppositeSideWhenLButt)
            {
                direction = direction.Negate();
            }

            return direction;
        }

        return null;
    }

    public XYZ GetSearchingDirectionStartEndFromLButPerspective(Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost)
    {
        if (LocationEnumUtils.IsDoubleSidedLocation(_rule.XAxis.Location) &&
            LocationEnumUtils.IsStartEndFull(_rule.XAxis.Location))
        {
            var sideVectorDir = VectorUtils.GetVector(elementHost.LengthCurve.GetCenter(), endPoint);
            sideVectorDir = VectorUtils.PickVector(elementHost.GetLocationLineDirection(), sideVectorDir);

            return sideVectorDir;
        }

        return null;
    }
}
