/*
 * Gates the SearchingDirection of end connections in the same way the butt rules gate
 * ConnectionDirection, but without implementing the interface. Together, Apply and the provider
 * keep a searching direction only for a start/end full, double-sided location. For any other
 * location, Apply clears existing directions, and the provider returns null.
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

public class FreeStartEndAndEnd180ConnectionsDoublePossitonPlaceOnSingleSide
{
    private readonly SDRule _rule;

    public FreeStartEndAndEnd180ConnectionsDoublePossitonPlaceOnSingleSide(SDRule rule)
    {
        _rule = rule;
    }

    public List<EndConnectionData> Apply(List<EndConnectionData> joins)
    {
        try
        {
            // Trace: start/end full and double-sided leaves directions untouched; start/end full
            // and single-sided clears them; any location that is not start/end full clears them as
            // well.
            if (LocationEnumUtils.IsStartEndFull(_rule.XAxis.Location))
            {
                if (!LocationEnumUtils.IsDoubleSidedLocation(_rule.XAxis.Location) && joins != null)
                {
                    joins.Where(x => x.SearchingDirection != null)
                        .ForEachExt(x => { x.SearchingDirection = null; });
                }
            }
            else if (joins != null)
            {
                joins.Where(x => x.SearchingDirection != null)
                    .ForEachExt(x => { x.SearchingDirection = null; });
            }
        }
        catch
        {
            //Ignored
        }

        // If an exception occurs part-way, some joins are already cleared, and this partly changed
        // list is still returned.
        return joins;
    }

    public Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider()
    {
        if (_rule.IsEndPointRule() || _rule.IsEndLineRule())
        {
            return GetSearchingDirectionLeftOrRightFromLButPerspective;
        }

        return (l1, l2, p, h) => null;
    }

    private XYZ GetSearchingDirectionLeftOrRightFromLButPerspective(Line mainLine, Line otherElementLine, XYZ endPoint,
        ElementHost elementHost)
    {
        if (LocationEnumUtils.IsDoubleSidedLocation(_rule.XAxis.Location) &&
            LocationEnumUtils.IsStartEndFull(_rule.XAxis.Location))
        {
            // Runs from the length-curve center to the joint end, then goes to PickVector along
            // with the location line direction.
            var sideVectorDir = VectorUtils.GetVector(elementHost.LengthCurve.GetCenter(), endPoint);
            sideVectorDir = VectorUtils.PickVector(elementHost.GetLocationLineDirection(), sideVectorDir);
            return sideVectorDir;
        }

        return null;
    }
}
