/*
 * Applies a rule's X-axis location to joins at member ends. Apply clears ConnectionDirection when
 * the location is start/end full but single-sided. The direction provider yields a side vector
 * only when the location is double-sided and start/end full. Because the double-sided checks are
 * opposite, one location never both clears directions and yields vectors.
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

public class ButJoinsPlaceDetailsOnSingleSideRule : IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
{
    private readonly SDRule _rule;

    public ButJoinsPlaceDetailsOnSingleSideRule(SDRule rule)
    {
        _rule = rule;
    }

    public List<ConnectionData> Apply(List<ConnectionData> joins)
    {
        try
        {
            if (LocationEnumUtils.IsStartEndFull(_rule.XAxis.Location) &&
                !LocationEnumUtils.IsDoubleSidedLocation(_rule.XAxis.Location) && joins != null)
            {
                // Changes the join objects in place; the same list is returned, and a null list
                // comes back as null.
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
        if (_rule.IsEndPointRule() || _rule.IsEndLineRule())
        {
            return GetSearchingDirection;
        }

        // Rules that are neither end-point nor end-line rules get a provider that returns null for
        // every input.
        return (l1, l2, p, h) => null;
    }

    private XYZ GetSearchingDirection(Line mainLine, Line otherElementLine, XYZ endPoint, ElementHost elementHost)
    {
        if (LocationEnumUtils.IsDoubleSidedLocation(_rule.XAxis.Location) &&
            LocationEnumUtils.IsStartEndFull(_rule.XAxis.Location))
        {
            // Points from the middle of the member's length curve toward the joint end; PickVector
            // then receives it together with the location line direction, and its result is
            // returned as is.
            var sideVectorDir = VectorUtils.GetVector(elementHost.LengthCurve.GetCenter(), endPoint);
            sideVectorDir = VectorUtils.PickVector(elementHost.GetLocationLineDirection(), sideVectorDir);

            return sideVectorDir;
        }

        return null;
    }
}
